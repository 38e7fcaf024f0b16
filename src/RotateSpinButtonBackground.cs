using UnityEngine;

public class RotateSpinButtonBackground : MonoBehaviour
{
	public Renderer SpinRenderer;
	public float SpinSpeed = 2.5f;
	
	float backgroundAngle;
	Material backgroundMaterial;
	
	// Use this for initialization
	void Start () {
        // Takes the renderer's own material instance, so changing the angle does not touch other
        // renderers sharing it.
        backgroundMaterial = SpinRenderer.renderer.material;
        backgroundAngle = 0f;
	}
	
	// Update is called once per frame
	void Update () {
        // The angle grows without bound; SpinSpeed is units per second for the shader's _Angle.
        backgroundAngle += SpinSpeed*Time.deltaTime;
        backgroundMaterial.SetFloat("_Angle", backgroundAngle);
	}
}
