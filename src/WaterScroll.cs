/*
 * Animates the water shader each frame by writing elapsed time multiplied by ScrollSpeed into the
 * material's _WaveOffset.
 */
using UnityEngine;

public class WaterScroll : MonoBehaviour
{
	public MeshRenderer meshRenderer;

	public float ScrollSpeed = 1f;

	private Material material;

	private void Start()
	{
		material = meshRenderer.material;
	}

	private void Update()
	{
		material.SetFloat( "_WaveOffset", Time.time * ScrollSpeed );
	}
}
