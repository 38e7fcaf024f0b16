// Replacement for InControl's InputControlSource: one input of a Unity joystick, a button or an
// analog axis by number, as a device profile names them (Button0, Analog0, ...).
namespace InControl
{
	public class InputControlSource
	{
		public readonly bool isButton;
		public readonly int index;

		public InputControlSource(bool isButton, int index)
		{
			this.isButton = isButton;
			this.index = index;
		}
	}
}
