using Xunit;

// The English strings behind Language.Get, number formatting and the language switch.
public class LocalizationTests
{
	// J5: a known key gives its English text, a missing one its key in brackets.
	[Fact]
	public void GetGivesTheEnglishStringOfAKnownKeyAndTheKeyInBracketsOfAMissingOne()
	{
		Assert.Equal("Tap to continue", Language.Get("TAP_TO_CONTINUE"));
		Assert.Equal("Spin the wheel in Paris", string.Format(Language.Get("SPIN_THE_WHEEL_MISSION"), "Paris"));
		Assert.Equal("[NO_SUCH_KEY]", Language.Get("NO_SUCH_KEY"));
	}

	// J5: numbers are grouped by thousands, or given in thousands with a K.
	[Fact]
	public void FormatNumberGroupsThousandsAndAbbreviatesToKilo()
	{
		Assert.Equal("1,234,567", 1234567.FormatNumber());
		Assert.Equal("1,235K", 1234567.FormatNumber(true));
		Assert.Equal("12,345,678,901", Language.FormatNumber(12345678901L));
	}

	// J5: another language formats numbers its own way, and a text it lacks is the English one.
	[Fact]
	public void SwitchingLanguageChangesTheNumberFormatAndFallsBackToEnglishStrings()
	{
		int updates = 0;
		System.Action counter = delegate { updates++; };
		Language.LanguageUpdated += counter;
		try
		{
			Assert.True(Language.SwitchLanguage(Language.LanguageNameStringToCode("German")));
			Assert.Equal(LanguageCode.DE, Language.CurrentLanguage());
			Assert.Equal('.', Language.ThousandSeperator);
			Assert.Equal("1.234.567", 1234567.FormatNumber());
			Assert.Equal("OK", Language.Get("OK_BTN"));
			Assert.False(Language.SwitchLanguage("XX"));
			Assert.Equal(LanguageCode.DE, Language.CurrentLanguage());
		}
		finally
		{
			Language.SwitchLanguage(LanguageCode.EN);
			Language.LanguageUpdated -= counter;
		}
		Assert.Equal(2, updates);
		Assert.Equal("1,234,567", Language.FormatNumber(1234567));
	}
}
