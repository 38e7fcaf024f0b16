// Replacement for InControl's InputControlMapping: maps one joystick input (Source) to one
// control (Target), taking the part of the input in SourceRange to TargetRange, inverted if asked.
using UnityEngine;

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

			public bool Includes(float value)
			{
				return value >= Minimum && value <= Maximum;
			}
		}

		public string Handle = "";
		public InputControlType Target;
		public InputControlSource Source;
		public Range SourceRange = Range.Complete;
		public Range TargetRange = Range.Complete;
		public bool Invert;

		/// <summary>
		/// The control's value for a source value; 0 when the value is outside SourceRange (the
		/// other half of a shared axis).
		/// </summary>
		public float MapValue(float value)
		{
			if (!SourceRange.Includes(value)) return 0f;
			float t = Mathf.InverseLerp(SourceRange.Minimum, SourceRange.Maximum, value);
			float result = Mathf.Lerp(TargetRange.Minimum, TargetRange.Maximum, t);
			return Invert ? -result : result;
		}
	}
}
