public static class LanguageExtensions
{
	// can be configured to show K at the end when abbreviating
	public static string FormatNumber( this int number, bool showKiloPrefix = false )
	{
		// The comma before K divides by 1000, so 1234567 becomes "1,235K".
		return number.ToString( showKiloPrefix ? "#,##0,K" : "N0", Language.CultureInfo );
	}

}
