using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on the Game prefab and owns the meta systems: the player's saved settings and the managers
/// around them, the configuration, the game events and the databases. Awake loads the settings and
/// wires everything, so it is ready before Game starts.
/// </summary>
public class GameDirector : MonoBehaviour
{
	/// <summary>
	/// The build's version, compared with LatestVersionNumber.
	/// </summary>
	public const int VersionNumber = 1;

	private const int DAILY_EVENT_MISSION_COUNT = 3;

	public static GameDirector Instance;

	private static UserSettingsManager staticUserSettings;

	public RankDatabase rankDatabase;
	public BoardDatabase boardDatabase;
	public CharacterDatabase characterDatabase;
	public MissionDatabase missionDatabase;
	public PetDatabase petDatabase;
	public TravelWorld travelWorld;
	public GameObject mainMenuCharacterPrefab;
	public SoundDatabase Sounds;
	public ParticleEffects ParticleEffects;
	public GameBackgrounds GameBackgrounds;

	/// <summary>
	/// The configuration JSON the game ships with.
	/// </summary>
	public TextAsset defaultConfiguration;

	/// <summary>
	/// The settings of the running director, for code that has no director at hand.
	/// </summary>
	public static UserSettingsManager StaticUserSettings
	{
		get { return staticUserSettings; }
	}

	public AdProviderManager AdProviderManager { get; private set; }

	public Analytics Analytics { get; private set; }

	public CloudClient CloudClient { get; private set; }

	public ConfigurationManager ConfigurationManager { get; private set; }

	public DailyLoginManager DailyLoginManager { get; private set; }

	/// <summary>
	/// The game camera, set by the loader once the camera is found.
	/// </summary>
	public GameCamera GameCamera { get; set; }

	public FacebookClient FacebookClient { get; private set; }

	public FacebookLoginNagManager FacebookLoginNagManager { get; private set; }

	public FacebookOpenGraphManager FacebookOpenGraphManager { get; private set; }

	public Game Game { get; private set; }

	public GameEventManager GameEventManager { get; private set; }

	public GameServiceClient GameServiceClient { get; private set; }

	public InAppPurchaseManager InAppPurchaseManager { get; private set; }

	/// <summary>
	/// The newest version the version check has seen; 0 until one is known.
	/// </summary>
	public int LatestVersionNumber { get; set; }

	public LeagueManager LeagueManager { get; private set; }

	public OneSignalManager OneSignalManager { get; private set; }

	public ReviewManager ReviewManager { get; private set; }

	public TournamentManager TournamentManager { get; private set; }

	public UserSettingsManager UserSettings { get; private set; }

	public XperiaGamesClubManager XperiaGamesClubManager { get; private set; }

	/// <summary>
	/// The settings last stored on the game's server, so an unchanged save isn't sent again.
	/// </summary>
	private string lastCloudSettings;

	void Awake()
	{
		Instance = this;
		HockeySDKCommon.init();
		Game = GetComponent<Game>();

		ConfigurationManager = new ConfigurationManager(defaultConfiguration != null ? defaultConfiguration.text : null);
		GameEventManager = new GameEventManager();
		UserSettings = UserSettingsManager.Load();
		staticUserSettings = UserSettings;

		characterDatabase.Initialize(ConfigurationManager);
		boardDatabase.Initialize(ConfigurationManager);
		petDatabase.Initialize(ConfigurationManager);

		UserSettings.Characters.SetMissionAndGameEventManagers(missionDatabase, GameEventManager, rankDatabase, ConfigurationManager);
		UserSettings.Characters.Initialize(characterDatabase);
		UserSettings.Boards.Initialize(boardDatabase);
		UserSettings.Pets.Initialize(petDatabase);

		// A new player starts with the first character and the first board.
		if (UserSettings.Characters.Current == null && characterDatabase.entities.Count > 0)
		{
			UserSettings.Characters.Create(characterDatabase.entities[0]);
		}
		if (UserSettings.Boards.Current == null && boardDatabase.entities.Count > 0)
		{
			UserSettings.Boards.Create(boardDatabase.entities[0]);
		}

		UserSettings.Tokens.Initialize(ConfigurationManager, UserSettings.Characters, UserSettings.Boards);

		missionDatabase.CustomMissionDefinitionLogic = travelWorld.GetMissionDefinitionFromID;
		UserSettings.Missions.Initialize(missionDatabase, GameEventManager, Game.GetCustomMissions);
		UserSettings.Achievements.Initialize(missionDatabase, GameEventManager, GetAchievements);
		UserSettings.DailyEvent.Initialize(missionDatabase, GameEventManager, GetDailyEventMissions);
		UserSettings.Travel.SetMissions(UserSettings.Missions);
		UserSettings.Travel.OnProgress += HandleTravelProgress;

		UserSettings.LeagueParticipationRewards.Initialize(() => ConfigurationManager.Config.LeagueParticipationRewards);
		UserSettings.TournamentParticipationRewards.Initialize(() => ConfigurationManager.Config.TournamentParticipationRewards);
		GameEventManager.OnEvent += HandleGameEvent;

		DailyLoginManager = new DailyLoginManager();
		FacebookLoginNagManager = new FacebookLoginNagManager();
		ReviewManager = new ReviewManager(this);

		// The online services; the tournament and league follow the current theme's leaderboard.
		gameObject.AddComponent<ActivityManager>();
		Analytics = new Analytics();
		CloudClient = new CloudClient();
		FacebookClient = new FacebookClient(CloudClient);
		FacebookOpenGraphManager = new FacebookOpenGraphManager(this);
		GameServiceClient = new GameServiceClient();
		InAppPurchaseManager = new InAppPurchaseManager(this);
		OneSignalManager = new OneSignalManager(CloudClient);
		XperiaGamesClubManager = new XperiaGamesClubManager();
		TournamentManager = new TournamentManager((int)UserSettings.Travel.CurrentTheme, CloudClient);
		LeagueManager = new LeagueManager((int)UserSettings.Travel.CurrentTheme, CloudClient);
		AdProviderManager = new AdProviderManager(Game);
	}

	/// <summary>
	/// Today's daily event: DAILY_EVENT_MISSION_COUNT of the missions that aren't achievements,
	/// moving on by that many each day.
	/// </summary>
	private IEnumerable<MissionDefinition> GetDailyEventMissions()
	{
		List<MissionDefinition> missions = missionDatabase.missions.FindAll(m => m.additionalIDs == null || m.additionalIDs.Length == 0);
		int count = Mathf.Min(DAILY_EVENT_MISSION_COUNT, missions.Count);
		for (int i = 0; i < count; i++)
		{
			yield return missions[(DateHelper.GetDayID() * DAILY_EVENT_MISSION_COUNT + i) % missions.Count];
		}
	}

	private IEnumerable<MissionDefinition> GetAchievements()
	{
		return missionDatabase.missions.FindAll(m => m.additionalIDs != null && m.additionalIDs.Length > 0);
	}

	/// <summary>
	/// Each run that ends counts towards the league's and the tournament's participation rewards.
	/// </summary>
	private void HandleGameEvent(GameEventManager manager, GameEventType gameEvent, int amount, bool isAbsolute, string data)
	{
		if (gameEvent == GameEventType.DieAt)
		{
			UserSettings.LeagueParticipationRewards.MarkRun();
			UserSettings.TournamentParticipationRewards.MarkRun();
		}
	}

	private void HandleTravelProgress(TravelManager travel)
	{
		UserSettings.Missions.UpdateActiveMissions();
	}

	/// <summary>
	/// Tells the player a newer version is out. False when this is the latest one.
	/// </summary>
	public bool ShowNotLatestVersion()
	{
		if (LatestVersionNumber <= VersionNumber)
		{
			return false;
		}
		Game.GameMenu.OverlayViews.PushView<MessageBoxView>().ShowMessage(Language.Get("NEW_VERSION_AVAILABLE"), Language.Get("OK_BTN"), null);
		return true;
	}

	/// <summary>
	/// Keeps the player's progress: saves the settings, and for a signed-in player stores them on
	/// the game's server when they changed since the last time (always when forced).
	/// </summary>
	public void SyncCloud(bool force)
	{
		UserSettings.Save();
		if (CloudClient.HasValidUser)
		{
			string json = JsonSerializer.ObjectToHashtable(UserSettings).toJson();
			if (force || json != lastCloudSettings)
			{
				FiberCtrl.Pool.Run(CloudClient.SaveUserSettingsCr(json, delegate(object error)
				{
					if (error == null)
					{
						lastCloudSettings = json;
					}
				}), false);
			}
		}
	}

	/// <summary>
	/// Puts the player in an owned world: the default theme is always owned, and a current theme
	/// that isn't owned goes back to it. The theme manager follows the current theme.
	/// </summary>
	public void UpdatePlayerWorld()
	{
		ThemeTypes defaultTheme = ThemeManager.DefaultTheme;
		UserSettings.Travel.BuyTheme(defaultTheme);
		if (!UserSettings.Travel.IsThemeOwned(UserSettings.Travel.CurrentTheme))
		{
			UserSettings.Travel.CurrentTheme = defaultTheme;
		}
		ThemeManager.Instance.CurrentTheme = UserSettings.Travel.CurrentTheme;
		ThemeManager.Instance.SetConfigurationManager(ConfigurationManager);
	}
}
