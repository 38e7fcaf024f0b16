using UnityEngine;

/// <summary>
/// Marks the pivots of a character model: gamePivot, the node under the object carrying the
/// Animation, and rootPivot, the skeleton's root bone.
/// </summary>
public class AnimationAligner : MonoBehaviour
{
	public Transform gamePivot;
	public Transform rootPivot;
}
