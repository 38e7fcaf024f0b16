/*
 * Loads the skin's animations on start and applies an inspector-set global time scale every frame.
 */
using UnityEngine;

public class AnimationPreviewer : MonoBehaviour
{
	public GamePlayerSkin skin;

	public Camera previewCamera;

	public Quaternion rotation;

	public float distance;

	public float timeScale = 1f;

	private void Start()
	{
		skin.LoadAnimations(null);
	}

	private void Update()
	{
		Time.timeScale = timeScale;
	}
}
