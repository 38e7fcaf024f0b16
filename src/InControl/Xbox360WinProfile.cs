/*
 * Maps an Xbox 360-style gamepad on Windows, as Unity's joystick input reports it, onto
 * InControl's standard controls. The constructor sets the matching data first: the platform list,
 * the exact joystick names and a name pattern. It then fills two tables. The button table maps
 * numbered joystick buttons to face, bumper, stick-click and menu controls. The analog table maps
 * numbered axes to sticks, D-pad directions and triggers, splitting some axes into halves.
 */
using System;


namespace InControl
{
	[AutoDiscover]
	public class Xbox360WinProfile : UnityInputDeviceProfile
	{
		public Xbox360WinProfile()
		{
			Name = "XBox 360 Controller";
			Meta = "XBox 360 Controller on Windows";

			SupportedPlatforms = new[]
			{
				"Windows"
			};

			// Exact joystick names this profile matches; one of them names an F310 pad rather than
			// a 360 pad.
			JoystickNames = new[]
			{
				"Controller (XBOX 360 For Windows)",
				"Controller (XBOX 360 Wireless Receiver for Windows)",
				"XBOX 360 For Windows (Controller)",
				"Controller (Gamepad F310)",
				"Controller (MLG GamePad for Xbox 360)",
				"Controller (Gamepad for Xbox 360)",
				"Controller (Rock Candy Gamepad for Xbox 360)",
			};
			
			// Read as a regular expression, "360" matches any name containing that substring,
			// which covers six of the seven names above but not the F310 entry.
			RegexName = "360";
			
			// Full sensitivity with a lower dead zone of 0.2 for this profile.
			Sensitivity = 1.0f;
			LowerDeadZone = 0.2f;

			// Handle is the display label and Source the numbered joystick button. Button6 and
			// Button7 are Back and Start and Button8/9 the stick clicks, so the table is not in
			// button-number order.
			ButtonMappings = new[]
			{
				new InputControlMapping
				{
					Handle = "A",
					Target = InputControlType.Action1,
					Source = Button0,
				},
				new InputControlMapping
				{
					Handle = "B",
					Target = InputControlType.Action2,
					Source = Button1
				},
				new InputControlMapping
				{
					Handle = "X",
					Target = InputControlType.Action3,
					Source = Button2
				},
				new InputControlMapping
				{
					Handle = "Y",
					Target = InputControlType.Action4,
					Source = Button3
				},
				new InputControlMapping
				{
					Handle = "Left Bumper",
					Target = InputControlType.LeftBumper,
					Source = Button4
				},
				new InputControlMapping
				{
					Handle = "Right Bumper",
					Target = InputControlType.RightBumper,
					Source = Button5
				},
				new InputControlMapping
				{
					Handle = "Left Stick Button",
					Target = InputControlType.LeftStickButton,
					Source = Button8
				},
				new InputControlMapping
				{
					Handle = "Right Stick Button",
					Target = InputControlType.RightStickButton,
					Source = Button9
				},
				new InputControlMapping
				{
					Handle = "Back",
					Target = InputControlType.Select,
					Source = Button6
				},
				new InputControlMapping
				{
					Handle = "Start",
					Target = InputControlType.Start,
					Source = Button7
				},
			};

			// Axes 5, 6 and 2 each feed two controls: the negative half of Analog5 drives DPad
			// Left and the positive half DPad Right. Analog6's positive half drives DPad Up and
			// its negative half DPad Down. Analog2's positive half drives Left Trigger and its
			// negative half Right Trigger. Every negative-half mapping also sets Invert.
			AnalogMappings = new[]
			{
				new InputControlMapping
				{
					// Both stick Y mappings set Invert, so vertical stick values read with the
					// opposite sign to the raw axis; the X axes pass through unchanged.
					Handle = "Left Stick X",
					Target = InputControlType.LeftStickX,
					Source = Analog0,
				},
				new InputControlMapping
				{
					Handle = "Left Stick Y",
					Target = InputControlType.LeftStickY,
					Source = Analog1,
					Invert = true
				},
				new InputControlMapping
				{
					Handle = "Right Stick X",
					Target = InputControlType.RightStickX,
					Source = Analog3,
				},
				new InputControlMapping
				{
					Handle = "Right Stick Y",
					Target = InputControlType.RightStickY,
					Source = Analog4,
					Invert = true
				},
				new InputControlMapping
				{
					Handle = "DPad Left",
					Target = InputControlType.DPadLeft,
					Source = Analog5,
					SourceRange = InputControlMapping.Range.Negative,
					TargetRange = InputControlMapping.Range.Negative,
					Invert = true
				},
				new InputControlMapping
				{
					Handle = "DPad Right",
					Target = InputControlType.DPadRight,
					Source = Analog5,
					SourceRange = InputControlMapping.Range.Positive,
					TargetRange = InputControlMapping.Range.Positive,
				},
				new InputControlMapping
				{
					Handle = "DPad Up",
					Target = InputControlType.DPadUp,
					Source = Analog6,
					SourceRange = InputControlMapping.Range.Positive,
					TargetRange = InputControlMapping.Range.Positive,
				},
				new InputControlMapping
				{
					Handle = "DPad Down",
					Target = InputControlType.DPadDown,
					Source = Analog6,
					SourceRange = InputControlMapping.Range.Negative,
					TargetRange = InputControlMapping.Range.Negative,
					Invert = true
				},
				new InputControlMapping
				{
					Handle = "Left Trigger",
					Target = InputControlType.LeftTrigger,
					Source = Analog2,
					SourceRange = InputControlMapping.Range.Positive,
					TargetRange = InputControlMapping.Range.Positive,
				},
				new InputControlMapping
				{
					Handle = "Right Trigger",
					Target = InputControlType.RightTrigger,
					Source = Analog2,
					SourceRange = InputControlMapping.Range.Negative,
					TargetRange = InputControlMapping.Range.Negative,
					Invert = true
				},
			};
		}
	}
}
