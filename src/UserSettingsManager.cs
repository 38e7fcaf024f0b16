/*
 * Holds the player's whole save as one object graph of managers and reads or writes it as a single
 * unit. Load reads the secured prefs string, parses the JSON into a hashtable and has
 * JsonSerializer rebuild the object from it. Save does the reverse, then flushes the prefs. A
 * missing, tampered or unparsable save gives a fresh instance, so callers always get an object.
 */
using UnityEngine;

/// <summary>
/// Everything saved for the player, kept as one JSON secured string in the prefs under
/// "UserSettings". Each part saves its JsonSerializable properties under its key here.
/// </summary>
public class UserSettingsManager
{
	/// <summary>
	/// Renaming this key orphans existing saves: Load would find nothing under the new key and
	/// start the player afresh.
	/// </summary>
	private const string PREFS_USER_SETTINGS = "UserSettings";

	public UserSettingsManager()
	{
		Boards = new BoardManager();
		Characters = new CharacterManager();
		Pets = new PetManager();
		Powerups = new PowerupManager();
		Travel = new TravelManager();
		Currency = new CurrencyManager();
		// Missions, achievements and the daily event each get their own MissionManager, saved
		// under separate keys, so their progress never mixes.
		Missions = new MissionManager();
		Achievements = new MissionManager();
		DailyEvent = new MissionManager();
		Tokens = new TokenManager();
		Attention = new AttentionManager();
		LeagueParticipationRewards = new ParticipationRewardManager();
		TournamentParticipationRewards = new ParticipationRewardManager();
		Settings = new SettingsValues();
		Welcome = new WelcomeManager();
		Stats = new StatsManager();
		// A new player starts with the tutorial on, while PayingUser and PackNumber keep their
		// defaults of false and 0.
		TutorialActive = true;
	}

	[JsonSerializable("boards", JsonOption.Embedded)]
	public BoardManager Boards { get; private set; }

	[JsonSerializable("characters", JsonOption.Embedded)]
	public CharacterManager Characters { get; private set; }

	[JsonSerializable("pets", JsonOption.Embedded)]
	public PetManager Pets { get; private set; }

	[JsonSerializable("powerups", JsonOption.Embedded)]
	public PowerupManager Powerups { get; private set; }

	[JsonSerializable("travel", JsonOption.Embedded)]
	public TravelManager Travel { get; private set; }

	[JsonSerializable("currency", JsonOption.Embedded)]
	public CurrencyManager Currency { get; private set; }

	[JsonSerializable("missions", JsonOption.Embedded)]
	public MissionManager Missions { get; private set; }

	[JsonSerializable("achievements", JsonOption.Embedded)]
	public MissionManager Achievements { get; private set; }

	[JsonSerializable("dailyEvent", JsonOption.Embedded)]
	public MissionManager DailyEvent { get; private set; }

	[JsonSerializable("tokens", JsonOption.Embedded)]
	public TokenManager Tokens { get; private set; }

	[JsonSerializable("attention", JsonOption.Embedded)]
	public AttentionManager Attention { get; private set; }

	[JsonSerializable("leagueRewards", JsonOption.Embedded)]
	public ParticipationRewardManager LeagueParticipationRewards { get; private set; }

	[JsonSerializable("tournamentRewards", JsonOption.Embedded)]
	public ParticipationRewardManager TournamentParticipationRewards { get; private set; }

	[JsonSerializable("settings", JsonOption.Embedded)]
	public SettingsValues Settings { get; private set; }

	[JsonSerializable("welcome", JsonOption.Embedded)]
	public WelcomeManager Welcome { get; private set; }

	[JsonSerializable("stats", JsonOption.Embedded)]
	public StatsManager Stats { get; private set; }

	[JsonSerializable("tutorial")]
	public bool TutorialActive { get; set; }

	[JsonSerializable("paying")]
	public bool PayingUser { get; set; }

	/// <summary>
	/// The starter packs bought; 0 while none.
	/// </summary>
	[JsonSerializable("pack")]
	public int PackNumber { get; set; }

	/// <summary>
	/// The saved settings, or fresh ones when nothing valid is saved.
	/// </summary>
	public static UserSettingsManager Load()
	{
		// GetSecuredString returns the empty default when the key is absent or the stored check no
		// longer matches the value.
		string json = SynetroPlayerPrefs.GetSecuredString(PREFS_USER_SETTINGS, string.Empty);
		UserSettingsManager settings = null;
		if (json.Length > 0)
		{
			settings = JsonSerializer.HashtableToObject<UserSettingsManager>(json.hashtableFromJson());
		}
		// A null result from the serializer also falls back to a fresh instance.
		return settings != null ? settings : new UserSettingsManager();
	}

	public void Save()
	{
		// The whole graph is written every time, and the check is recomputed over the new JSON.
		SynetroPlayerPrefs.SetSecuredString(PREFS_USER_SETTINGS, JsonSerializer.ObjectToHashtable(this).toJson());
		// Writes the prefs to disk now instead of leaving it to Unity.
		PlayerPrefs.Save();
	}
}
