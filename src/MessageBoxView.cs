/*
 * A two-button message box that coroutines poll. ShowMessage resets the exit code, and the first
 * button or a close press fixes it at 0 or 1 and sets Finished.
 */
using UnityEngine;

public class MessageBoxView : View, IGameView {
	public UILabel	messageLabel;
	public UILabel	button0TextLabel;
	public UILabel	button1TextLabel;
	public GameObject	button0;		// don't rename - looked up later in levelselect
	public GameObject	button1;		// don't rename - looked up later in levelselect

	/// <summary>
	/// -1 means no choice has been made yet; only the first click counts.
	/// </summary>
	int				exit = -1;
	public int		ExitCode { get { return exit; } }
	
	public void Button0Clicked()
	{
		if ( exit == -1 )
			exit = 0;
	}
	
	public void CloseClicked()
	{
		if ( exit == -1 )
			exit = 1;
	}

	public bool Finished { get { return exit != -1; } }
	
	public void Initialize( GameMenu gameMenu ) 
	{
	}

	public void ShowMessage(string message, string button0Text, string button1Text)
	{
		messageLabel.text = message;
		button0.SetActive(!string.IsNullOrEmpty(button0Text));
		button1.SetActive(!string.IsNullOrEmpty(button1Text));
		if (!string.IsNullOrEmpty(button0Text)) button0TextLabel.text = button0Text;
		if (!string.IsNullOrEmpty(button1Text)) button1TextLabel.text = button1Text;
		Vector3 btn0Pos = button0.transform.localPosition;
		// With no second button, the first is centred at x 0; otherwise it is mirrored across from
		// the second.
		btn0Pos.x = string.IsNullOrEmpty(button1Text) ? 0 : -button1.transform.localPosition.x;
		button0.transform.localPosition = btn0Pos;
		exit = -1;
		ControllerInputManager.Instance.RefreshGroups();
	}
}
