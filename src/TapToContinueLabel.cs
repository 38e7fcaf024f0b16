using UnityEngine;

//used to determine if a label should be displaying the "tap to continue" or the
//joystick specific "press a to continue" text
[RequireComponent(typeof(UILocalize))]
[RequireComponent(typeof(UILabel))]
public class TapToContinueLabel : MonoBehaviour
{
	void Start()
	{
		if (!ControllerInputManager.Instance.IsJoystickPresent)
		{
			// UILocalize is turned off first so it does not replace the text set below.
			GetComponent<UILocalize>().enabled = false;
			GetComponent<UILabel>().text = Language.Get("TAP_TO_CONTINUE");
		}
	}
}
