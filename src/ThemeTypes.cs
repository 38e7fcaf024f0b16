/// <summary>
/// The game's themes (cities). The values run 0, 1, 2... in this order: theme names are parsed by
/// their index, and a theme's value is its leaderboard number.
/// </summary>
public enum ThemeTypes
{
	NewYork,
	Rio,
	SF,
	HA,
	XM,
	SHA,
	PAR,
	SYD,
	VEGAS,
	CAIRO,
	MONTREAL,
	HAWAII,
	TOKYO,
	HAUNTED,
	OKTOBER,
	CHRISTMAS,
	ROME
}
