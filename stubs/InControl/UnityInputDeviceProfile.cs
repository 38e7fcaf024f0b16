// Replacement for InControl's UnityInputDeviceProfile: the description of a game pad as Unity
// reports it (the joystick names it goes by, where it runs) and how its buttons and axes map to
// controls. A subclass fills it in its constructor.
namespace InControl
{
	public class UnityInputDeviceProfile
	{
		public string Name = "";
		public string Meta = "";
		public string[] SupportedPlatforms = new string[0];
		public string[] JoystickNames = new string[0];

		/// <summary>
		/// A pattern that also matches a joystick name when no name in JoystickNames does.
		/// </summary>
		public string RegexName;

		public float Sensitivity = 1f;
		public float LowerDeadZone = 0f;

		public InputControlMapping[] ButtonMappings = new InputControlMapping[0];
		public InputControlMapping[] AnalogMappings = new InputControlMapping[0];

		protected static readonly InputControlSource Button0 = new InputControlSource(true, 0);
		protected static readonly InputControlSource Button1 = new InputControlSource(true, 1);
		protected static readonly InputControlSource Button2 = new InputControlSource(true, 2);
		protected static readonly InputControlSource Button3 = new InputControlSource(true, 3);
		protected static readonly InputControlSource Button4 = new InputControlSource(true, 4);
		protected static readonly InputControlSource Button5 = new InputControlSource(true, 5);
		protected static readonly InputControlSource Button6 = new InputControlSource(true, 6);
		protected static readonly InputControlSource Button7 = new InputControlSource(true, 7);
		protected static readonly InputControlSource Button8 = new InputControlSource(true, 8);
		protected static readonly InputControlSource Button9 = new InputControlSource(true, 9);

		protected static readonly InputControlSource Analog0 = new InputControlSource(false, 0);
		protected static readonly InputControlSource Analog1 = new InputControlSource(false, 1);
		protected static readonly InputControlSource Analog2 = new InputControlSource(false, 2);
		protected static readonly InputControlSource Analog3 = new InputControlSource(false, 3);
		protected static readonly InputControlSource Analog4 = new InputControlSource(false, 4);
		protected static readonly InputControlSource Analog5 = new InputControlSource(false, 5);
		protected static readonly InputControlSource Analog6 = new InputControlSource(false, 6);
	}
}
