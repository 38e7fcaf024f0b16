// Replacement for InControl's InputControlType: the named controls of a game pad a mapping
// feeds.
namespace InControl
{
	public enum InputControlType
	{
		None,
		LeftStickX,
		LeftStickY,
		LeftStickButton,
		RightStickX,
		RightStickY,
		RightStickButton,
		DPadUp,
		DPadDown,
		DPadLeft,
		DPadRight,
		LeftTrigger,
		RightTrigger,
		LeftBumper,
		RightBumper,
		Action1,
		Action2,
		Action3,
		Action4,
		Start,
		Select,
	}
}
