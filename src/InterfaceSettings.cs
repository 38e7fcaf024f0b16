 /*
  * Two inspector-editable settings: an animation curve and a duration defaulting to 0.3.
  */
 using UnityEngine;

public class InterfaceSettings : MonoBehaviour
{
	public AnimationCurve ButtonClickCurve;
	public float ButtonClickDuration = 0.3f;
}
