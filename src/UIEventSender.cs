using UnityEngine;

/// <summary>
/// Put on a button: a click on it calls its receiver's handler with a UIEvent carrying the
/// payload. The handler is the button's name followed by "Clicked" (e.g. PlayClicked) unless
/// handler names another; without a receiver the button's parents are asked.
/// </summary>
public class UIEventSender : MonoBehaviour
{
	public GameObject receiver;
	public string handler;
	public int payload;

	void OnClick()
	{
		UIEvent e = new UIEvent();
		e.payload = payload;
		string message = string.IsNullOrEmpty(handler) ? name + "Clicked" : handler;
		if (receiver != null)
			receiver.SendMessage(message, e, SendMessageOptions.DontRequireReceiver);
		else
			SendMessageUpwards(message, e, SendMessageOptions.DontRequireReceiver);
	}
}
