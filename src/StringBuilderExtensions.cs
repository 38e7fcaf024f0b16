using System.Text;

public static class StringBuilderExtensions
{
	/// <summary>
	/// Appends the decimal digits of value one char at a time, so no string is made for it.
	/// </summary>
	public static StringBuilder AppendNoAlloc(this StringBuilder builder, int value)
	{
		// Worked on the negative side, where int.MinValue also fits.
		if (value >= 0)
		{
			value = -value;
		}
		else
		{
			builder.Append('-');
		}

		int start = builder.Length;
		do
		{
			builder.Append((char)('0' - value % 10));
			value /= 10;
		}
		while (value != 0);

		// The digits came lowest first.
		for (int i = start, j = builder.Length - 1; i < j; i++, j--)
		{
			char c = builder[i];
			builder[i] = builder[j];
			builder[j] = c;
		}
		return builder;
	}
}
