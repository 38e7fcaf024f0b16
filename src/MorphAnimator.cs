using UnityEngine;

/// <summary>
/// Holds the morph channel weights (0 to 100) of a morphed mesh; AnimationPlayer and Claw write
/// them.
/// </summary>
public class MorphAnimator : MonoBehaviour
{
	public float[] channels = new float[0];
}
