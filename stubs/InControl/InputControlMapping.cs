// Replacement for InControl's InputControlMapping: the mapping of one joystick input (Source) to
// one control (Target), with its source and target ranges and inversion, as a profile declares it.
namespace InControl
{
	public class InputControlMapping
	{
		public class Range
		{
			public static readonly Range Complete = new Range(-1f, 1f);
			public static readonly Range Positive = new Range(0f, 1f);
			public static readonly Range Negative = new Range(-1f, 0f);

			public readonly float Minimum;
			public readonly float Maximum;

			public Range(float minimum, float maximum)
			{
				Minimum = minimum;
				Maximum = maximum;
			}
		}

		public string Handle = "";
		public InputControlType Target;
		public InputControlSource Source;
		public Range SourceRange = Range.Complete;
		public Range TargetRange = Range.Complete;
		public bool Invert;
	}
}
