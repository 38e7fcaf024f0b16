/*
 * Runs the game's start-up, theme loading and top-level state machine, and turns mission and
 * currency events into on-screen notifications. Start-up runs InitializeReferences, then
 * Initialize(1, 2), then Initialize(2, 2); the last starts the Loading fiber and sets IsLoading
 * until the theme is in. Start waits for that, builds one GameState per State and enters Intro.
 * From then on, Update steps a manual gameLoop fiber that runs the current state's logic, and the
 * CurrentState setter swaps that logic. Theme travel unloads every theme-bound object (settings,
 * spawners, environments, element pool, modules) before LoadTheme rebuilds them, so that code
 * depends on this pairing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Fibers;
using UnityEngine;

public class Game : MonoBehaviour
{
    public PrefabCache prefabCache;

    public GameObject PlayerPrefab;
    public new GameSettings settings;

    public GameObject menuPrefab;

    public BackgroundEffectsSpawner backgroundEffects;

    public GameObject HelicopterPrefab;
    public GameDirector Director;

    public MusicDatabase Music;


    public GameCamera gameCamera;


    /// <summary>
    /// Built by LoadTheme from the binary module database and unloaded, then cleared, by
    /// UnloadTheme.
    /// </summary>
    private ModuleDatabase modules;

    public PowerupDatabase Powerups;

    public UIAtlas uiAtlas;
    public UIFont uiFont;

    /// <summary>
    /// Runs PeriodicTextureCheckFlow; UnloadTheme terminates it and the end of LoadTheme starts it
    /// again, so only one check loop runs per loaded theme.
    /// </summary>
    private Fiber periodicTextureCheck = new Fiber();

    public event Action<Game> PausedChanged;

    public event Action<Game> InBoostSelectionModeChanged;

    public event Action GameEventEmitted;

    public delegate void GameEventHandler(Game game);
    public event GameEventHandler CurrentStateChanged;

    public event Action<bool> ApplicationPaused;

    public delegate void WarningEventHandler(Game game, Vector3 warningPosition);
    public event WarningEventHandler WarningEmitted;

    /// <summary>
    /// The theme in use when TravelToTheme was called; a failed or cancelled travel goes back to
    /// it.
    /// </summary>
    private ThemeTypes originalTheme;

    private bool paused;
    private GamePlayer player;

    /// <summary>
    /// Statically saved level setting, used instead of the settings' playing level when set.
    /// </summary>
    public static Level PlayThisLevel;

    /// <summary>
    /// Settable from outside through Session; this class only stores it.
    /// </summary>
    private GameSession session;
    private GameStartEnvironment startEnvironment;

    public void EmitGameEvent()
    {
        // The delegate is copied to a local first so a handler removed between the null check and
        // the call cannot leave a null to invoke.
        var callback = GameEventEmitted;

        if (callback != null)
            callback();
    }

    public void EmitWarning(Vector3 warningPosition)
    {
        // The warning sound plays on every call, even when no handler is subscribed.
        Director.Sounds.missileWarning.Play();

        var handler = WarningEmitted;
        if (handler != null)
            handler(this, warningPosition);
    }

    /// <summary>
    /// Lazily yields every travel mission whose Order equals the current travel progress. The
    /// filter runs when the sequence is enumerated, so it reflects the progress at that time, not
    /// at the call.
    /// </summary>
    public IEnumerable<MissionDefinition> GetCustomMissions()
    {
        for (int i = 0; i < Director.missionDatabase.travelMissions.Count; i++)
        {
            if (Director.missionDatabase.travelMissions[i].Order == Director.UserSettings.Travel.Progress)
                yield return Director.missionDatabase.travelMissions[i];
        }
    }

    /// <summary>
    /// Retrieves the game state given. Used to enable and disable specific game states
    /// (such as main menu vs playing)
    /// </summary>
    /// <typeparam name="T">The state type</typeparam>
    /// <param name="state">State to look for</param>
    public T GetGameState<T>(State state) where T : GameState
    {
        // Throws if gameStates is still null (before Start has built it) and yields null when the
        // stored state is not a T.
        return gameStates[state] as T;
    }

    /// <summary>
    /// The state active before the last CurrentState change; on the first change in Start it
    /// becomes Intro, since currentState starts at its default, Intro.
    /// </summary>
    private Game.State oldState;
    public static int StartingMeters = 0;

    private Vector3 startOrigin;

    private void HandleAchievementComplete(MissionManager manager, Mission mission)
    {
        GameMenu
            .Notification
            .ShowView<NotificationView>()
            .ShowNotification(Language.Get("ACHIEVEMENT_COMPLETE"), mission.Definition.FormattedTitle(this), NotificationView.MessageType.Achievement, 3.5f);

        // Percentage appears to be a 0–1 fraction and is scaled to 0–100 for the service: 0.5 is
        // sent as 50.
        Director.GameServiceClient.SubmitAchievement(mission.Definition.PlatformAchievementId, mission.Percentage * 100f);

        Director.UserSettings.Achievements.CompleteMission(mission);

        // Saved right away so the completed achievement survives a quit.
        SaveUserSettings();
    }

    private void HandleCoinsChanged(CurrencyManager currencyManager, int previous, int current)
    {
        // Only rises and unchanged totals are shown; a drop (spending) shows nothing. Going from
        // 100 to 150 shows "+50", and an equal value shows "+0".
        if (!DisableCurrecyNotification && current >= previous)
        {
            int difference = current - previous;
            GameMenu.Notification.ShowView<NotificationView>().ShowNotification(string.Format("+{0}", Language.FormatNumber(difference)), string.Empty, NotificationView.MessageType.Coins, 2f);
        }
    }

    private void HandleDailyEventComplete(MissionManager manager, Mission mission)
    {
        // Read before the notifications: when this mission finished the whole daily event, the
        // mission notice is cut to 1.5 s and a second notice about claiming the prize follows.
        var last = Director.UserSettings.DailyEvent.IsCompleted;

        GameMenu
            .Notification
            .ShowView<NotificationView>()
            .ShowNotification(Language.Get("DAILY_EVENT_MISSION_COMPLETE"), mission.Definition.FormattedTitle(this), NotificationView.MessageType.DailyEvent, last ? 1.5f : 3.5f, null);

        if (last)
            GameMenu
                .Notification
                .ShowView<NotificationView>()
                .ShowNotification(Language.Get("DAILY_EVENT_COMPLETE"), Language.Get("CLAIM_YOUR_DAILY_EVENT_PRIZE"), NotificationView.MessageType.DailyEvent, 3.5f, null);
    }

    /// <summary>
    /// Same rule as HandleCoinsChanged, shown with the Bucks message type.
    /// </summary>
    private void HandleDiamondChanged(CurrencyManager currencyManager, int previous, int current)
    {
        if (!DisableCurrecyNotification && current >= previous)
        {
            int difference = current - previous;
            GameMenu.Notification.ShowView<NotificationView>().ShowNotification(string.Format("+{0}", Language.FormatNumber(difference)), string.Empty, NotificationView.MessageType.Bucks, 2f);
        }
    }

    private void HandleDirectorUserSettingsMissionsMissionComplete(MissionManager manager, Mission mission)
    {
        GameMenu.Notification.ShowView<NotificationView>().ShowNotification(Language.Get("MISSION_COMPLETE"), mission.Definition.FormattedTitle(this));
        // Raised after the notification so listeners of the game event see the notice already
        // queued.
        Director.GameEventManager.FireEvent(GameEventType.CompleteMission);
    }

    /// <summary>
    /// Fires the "unlock every" game events when the last character or board is created. The
    /// handlers are lambdas, so they cannot be unsubscribed later.
    /// </summary>
    private void HookManagers()
    {
        Director.UserSettings.Characters.OnEntityCreated += (m, e) =>
        {
            if (m.AllEntitiesCreated())
                Director.GameEventManager.FireEvent(GameEventType.UnlockEveryCharacter);
        };

        Director.UserSettings.Boards.OnEntityCreated += (m, e) =>
        {
            if (m.AllEntitiesCreated())
                Director.GameEventManager.FireEvent(GameEventType.UnlockEveryBoard);
        };
    }

    /// <summary>
    /// True when either the current board's or the current character's definition carries the given
    /// ability.
    /// </summary>
    public bool IsSpecialAbilityActive(SpecialAbility specialAbility)
    {
        return Director.UserSettings.Boards.Current.Definition.ability == specialAbility
            || Director.UserSettings.Characters.Current.Definition.Ability == specialAbility;
    }

    /// <summary>
    /// Set by Initialize(2, 2) and cleared at the end of Loading; while true, Update does not step
    /// the game loop and Start keeps waiting.
    /// </summary>
    public bool IsLoading { get; set; }

    /// <summary>
    /// Told how far the start has come, from 0 to 1: the loading screen's bar.
    /// </summary>
    public Action<float> OnProgress;

    /// <summary>
    /// The characters the loader warms up before the first run.
    /// </summary>
    public GameCharacters Characters { get; private set; }

    /// <summary>
    /// Assigned from outside; this class does not read it.
    /// </summary>
    public SoundManager SoundManager { get; set; }

    /// <summary>
    /// The start as the loader (LoadingView) runs it; the engine never runs the body of an Awake
    /// that returns IEnumerator. LoadingUI runs the same steps one by one.
    /// </summary>
    public IEnumerator Awake()
    {
        InitializeReferences();
        Initialize(1, 2);
        Initialize(2, 2);

        // Keeps the loader's coroutine alive until the theme load and ad wait have finished.
        while (IsLoading)
            yield return null;
    }

    /// <summary>
    /// Both the engine and the loader start this: each waits for the theme to load, and the first
    /// there creates the states and enters Intro.
    /// </summary>
    public IEnumerator Start()
    {
        // loadingFiber is only set by Initialize(2, 2), so this waits both for initialization to
        // reach step two and for the load to end.
        while (loadingFiber == null || IsLoading)
            yield return null;

        // Start may run twice (engine and loader); the second run finds the states built and stops
        // here.
        if (gameStates != null)
            yield break;

        gameStates = new Dictionary<State, GameState>();
        gameStates.Add(State.Intro, new GameStateIntro());
        gameStates.Add(State.MainMenu, new GameStateMainMenu());
        gameStates.Add(State.Playing, new GameStatePlaying());
        gameStates.Add(State.GameOver, new GameStateGameOver());
        gameStates.Add(State.FallingDown, new GameStateFallingDown());

        // All states are created before any is enabled, so the CurrentState setter below can
        // switch between any pair.
        foreach (var state in gameStates.Values)
            state.Create(this);

        // Manual bucket: the fiber only advances when Update calls Step.
        gameLoop = new Fiber(FiberBucket.Manual);
        // The setter needs gameStates and gameLoop, which is why it comes after both are built.
        CurrentState = State.Intro;
    }

    /// <summary>
    /// Makes the parts the game's own code drives: the menu, the player, the helicopter, the music
    /// player and the root of the game element pool.
    /// </summary>
    public void InitializeReferences()
    {
        // Routes UI localization lookups through Language.Get.
        UILocalize.localize = Language.Get;

        // These instances exist for the whole session; theme loads and unloads do not touch them.
        gameMenu = ((GameObject)Instantiate(menuPrefab)).GetComponent<GameMenu>();
        player = ((GameObject)Instantiate(PlayerPrefab)).GetComponent<GamePlayer>();
        helicopter = ((GameObject)Instantiate(HelicopterPrefab)).GetComponent<Helicopter>();
        MusicPlayer = gameObject.AddComponent<MusicPlayer>();
        gameElementPoolRoot = new GameObject("GameElementPool");
        // Uses Director, so Director must be assigned before the start-up runs.
        Characters = new GameCharacters(Director.characterDatabase, Director.ConfigurationManager.Config);
    }

    /// <summary>
    /// Step step of steps: the first initializes the parts and hooks the game to the managers'
    /// events; the second starts loading the player's theme (IsLoading until it is done).
    /// </summary>
    public void Initialize(int step, int steps)
    {
        // Step one must run before step two: the handlers and initialized parts it sets up are
        // used once the theme is loaded.
        if (step == 1)
        {
            gameMenu.Initialize(this);
            player.Initialize(this);
            player.gameObject.SetActive(false);
            helicopter.Initialize(this);
            Director.Sounds.Initialize(this);

            HookManagers();
            Director.UserSettings.Missions.MissionComplete += HandleDirectorUserSettingsMissionsMissionComplete;
            Director.UserSettings.Achievements.MissionComplete += HandleAchievementComplete;
            Director.UserSettings.DailyEvent.MissionComplete += HandleDailyEventComplete;
            Director.UserSettings.Currency.CoinsChanged += HandleCoinsChanged;
            Director.UserSettings.Currency.DiamondsChanged += HandleDiamondChanged;
        }
        else
        {
            // Called before the load starts so the theme chosen below reflects the player's world.
            Director.UpdatePlayerWorld();
            IsLoading = true;
            // Update bucket: the engine steps the loading fiber each frame without Update's help.
            loadingFiber = new Fiber(Loading(), FiberBucket.Update);
        }

        // Gives the first 10% of the bar to initialization: step 1 of 2 reports 0.05 and step 2
        // reports 0.1.
        ReportProgress(0.1f * step / steps);
    }

    private IEnumerator Loading()
    {
        // Theme progress x in 0..1 maps to 0.1..0.9 of the bar: x = 0.5 reports 0.5, x = 1 reports
        // 0.9.
        yield return LoadTheme(ThemeManager.Instance.CurrentTheme, x => ReportProgress(0.1f + 0.8f * x), error => Debug.LogError(error));
        // The last 10% of the bar, filled over at most one second.
        yield return WaitForAdsToBeAvailable(1f, 0.9f, 1f, ReportProgress);

        // Clearing this lets Start build the states and Update step the game loop.
        IsLoading = false;
    }

    private void ReportProgress(float progress)
    {
        if (OnProgress != null)
            OnProgress(progress);
    }

    private void OnApplicationPause(bool pause)
    {
        var handler = ApplicationPaused;
        if (handler != null)
            handler(pause);
    }

    /// <summary>
    /// Every five seconds, and only while the main menu is active, reapplies the day or night
    /// element atlas; it loops until UnloadTheme terminates its fiber.
    /// </summary>
    private IEnumerator PeriodicTextureCheckFlow()
    {
        while (true)
        {
            if (CurrentState == State.MainMenu)
            {
                LoadGameElementAtlasAccordingToTime();
            }

            yield return FiberHelper.Wait(5f);
        }
    }

    public void Reset()
    {
        // The setter has no equality check, so this restarts the Playing logic even when Playing
        // is already current.
        CurrentState = State.Playing;
    }

    public void ResetCameraAroundPlayer()
    {
        // Puts the camera one unit along x from the player at the same height and depth.
        gameCamera.transform.position = player.transform.position + new Vector3(1, 0, 0);
    }

    /// <summary>
    /// Resets the spawners for a new run. With onlyLevelSpawner true, only the level layer is
    /// rebuilt and the scenery layers keep their state.
    /// </summary>
    public void ResetModules(bool onlyLevelSpawner = false)
    {
        levelSpawner.Reset();

        if (!onlyLevelSpawner)
        {
            middleGroundSpawner.Reset();

            // The background and cloud spawners are only built on devices that pass the memory and
            // performance checks in LoadTheme, so they may be null.
            if (backgroundSpawner != null)
                backgroundSpawner.Reset();

            if (cloudSpawner != null)
                cloudSpawner.Reset();
        }

        // Spawn initial module
        if (PlayThisLevel == null)
        {
            // Uses settings, so it must not run between UnloadTheme, which nulls settings, and the
            // next LoadTheme.
            if (Director.UserSettings.TutorialActive)
                levelSpawner.PushLevel(settings.TutorialLevels[0], 1);
            else
                levelSpawner.PushLevel(settings.BoostLevel, 1);
        }
    }

    public void SaveUserSettings()
    {
        Director.UserSettings.Save();
    }

    /// <summary>
    /// Uses local device time: hours 6 through 18 count as day, so 18:59 gives false and 19:00
    /// gives true.
    /// </summary>
    public bool ShouldUseNightAtlas()
    {
        var now = DateTime.Now;
        var isDay = now.Hour >= 6 && now.Hour < 19;

        return !isDay;
    }

    public IEnumerator SwitchTheme(ThemeTypes theme, Action<float> progress, Action<string> loadingFailed)
    {
        // The old theme's objects are torn down first so the new load starts from empty spawners,
        // pool and settings.
        UnloadTheme();

        yield return LoadTheme(theme, progress, loadingFailed);
    }

    /// <summary>
    /// Set when any travel step reports a load error; the ending that sends the game back to Intro
    /// is skipped while it is set.
    /// </summary>
    private bool wasAnyError;

    /// <summary>
    /// A null loadingError means travel to the theme; a non-null one only shows the error in the
    /// loading view and waits for the player to cancel.
    /// </summary>
    private IEnumerator TravellingToTheme(ThemeTypes theme, string loadingError)
    {
        var view = gameMenu.OverlayViews.PushView<ThemeLoadingView>();
        view.Show(theme, loadingError);

        if (loadingError != null)
        {
            // Marks the whole travel as failed, so the outer travel that started this one will not
            // enter Intro after its view closes.
            wasAnyError = true;

            view.OnCancelled = () =>
            {
                view.Close();

                // Cancelling travels back to the theme that was active when TravelToTheme was
                // called.
                travellingFiber.Start(TravellingToTheme(originalTheme, null));
            };
        }

        if (loadingError == null)
        {
            // Stored first so the saved choice points at the target theme.
            Director.UserSettings.Travel.CurrentTheme = theme;

            yield return FiberHelper.Wait(0.5f);
            SaveUserSettings();

            // A load failure closes this view and starts a travel back to the original theme that
            // carries the error text.
            yield return SwitchTheme(theme, x => view.SetProgress(x), error =>
            {
                view.Close();

                travellingFiber.Start(TravellingToTheme(originalTheme, error));
            });

            // Short pause so the filled progress bar is visible before the view closes.
            yield return FiberHelper.Wait(0.2f);

            view.Close();

            if (!wasAnyError)
            {
                // After a successful travel, the next main menu visit skips its pop-ups and opens
                // on the Characters tab.
                var mainMenu = GetGameState<GameStateMainMenu>(State.MainMenu);

                mainMenu.DontShowPopUpsOnNextEnable = true;
                GameMenu.GetView<MainMenuView>().TabToFocus = "Characters";

                // Intro rebuilds the flow around the newly loaded theme's objects.
                CurrentState = State.Intro;
            }
        }
        else
            for (;;)
                yield return null;
    }

    /// <summary>
    /// Created once and reused for every travel; it stays non-terminated while a travel or an error
    /// view is running.
    /// </summary>
    Fiber travellingFiber;

    public void TravelToTheme(ThemeTypes theme)
    {
        // Requests made while a travel is still running are dropped.
        if (travellingFiber == null || travellingFiber.IsTerminated)
        {
            if (travellingFiber == null)
                travellingFiber = new Fiber(FiberBucket.Update);

            // Saved before the switch so a failure can return to it.
            originalTheme = ThemeManager.Instance.CurrentTheme;
            wasAnyError = false;

            travellingFiber.Start(TravellingToTheme(theme, null));
        }
    }

    private void UnloadTheme()
    {
        // Stops the atlas check first so it cannot touch objects torn down below.
        periodicTextureCheck.Terminate();

        if (GameElements != null)
        {
            GameElements.DestroyObjects();
        }

        // The database reference is reset here; LoadTheme gets a fresh one with
        // GameElementDatabase.GetDatabase.
        GameElementDatabase.ResetDatabase();
        GameElements = null;

        if (startEnvironment != null)
        {
            Destroy(startEnvironment.gameObject);
            startEnvironment = null;
        }

        if (fallingDownEnvironment != null)
        {
            Destroy(fallingDownEnvironment.gameObject);
            fallingDownEnvironment = null;
        }

        if (backgroundEffects != null)
        {
            backgroundEffects.Deinitialize();
            Destroy(backgroundEffects.gameObject);
            backgroundEffects = null;
        }

        prefabCache.Deinitialize();
        Director.ParticleEffects.Deinitialize();

        gameCamera.Deinitialize();

        if (levelSpawner != null) levelSpawner.ModuleGameElementSpawner.DestroyStaticGeometry();
        if (middleGroundSpawner != null) middleGroundSpawner.ModuleGameElementSpawner.DestroyStaticGeometry();
        if (backgroundSpawner != null) backgroundSpawner.ModuleGameElementSpawner.DestroyStaticGeometry();
        if (cloudSpawner != null) cloudSpawner.ModuleGameElementSpawner.DestroyStaticGeometry();

        levelSpawner = null;
        middleGroundSpawner = null;
        backgroundSpawner = null;
        cloudSpawner = null;

        // After this, settings is null until LoadTheme fetches it again, so code that reads
        // settings in between fails.
        GameSettings.ResetSettings();
        settings = null;

        // Modules are unloaded last, after every spawner that used them has dropped its geometry.
        if (modules != null)
        {
            modules.Unload();
            modules = null;
        }
    }

    // This is called by Unity every frame
    private void Update()
    {
        // The loop only runs once loading has ended and Start has created it.
        if (!IsLoading && gameLoop != null)
        {
            gameLoop.Step();

            // When a state's logic runs to its end, it is started again, so each state's logic
            // repeats until the state changes.
            if (gameLoop.IsTerminated)
            {
                // Stepped in the same frame so the restarted logic does not lose one.
                gameLoop.Start(gameStates[currentState].GetLogic());
                gameLoop.Step();
            }
        }
    }

    /// <summary>
    /// Updates every spawner layer around the camera at currentPosition; each layer can be turned
    /// off through DebugView's layer flags.
    /// </summary>
    public void UpdateModulesFromCamera(Camera camera, float currentPosition, bool adjustForLevelSpawnerPosition)
    {
        if (DebugView.layers[(int)DebugView.Layer.Level])
            levelSpawner.Update(camera, currentPosition);

        // Moves the middle-ground and cloud spawn heights to the level layer's last spawned height
        // so the scenery follows the level.
        if (adjustForLevelSpawnerPosition)
        {
            middleGroundSpawner.GameElementSpawner.SetYSpawnPosition(levelSpawner.GameElementSpawner.SpawnedPosition.y);

            if (cloudSpawner != null)
                cloudSpawner.GameElementSpawner.SetYSpawnPosition(levelSpawner.GameElementSpawner.SpawnedPosition.y);
        }

        if (DebugView.layers[(int)DebugView.Layer.MiddleGround])
            middleGroundSpawner.Update(camera, currentPosition);

        if (DebugView.layers[(int)DebugView.Layer.Background])
        {
            if (backgroundSpawner != null)
                backgroundSpawner.Update(camera, currentPosition);
        }

        if (DebugView.layers[(int)DebugView.Layer.Cloud])
        {
            if (cloudSpawner != null)
                cloudSpawner.Update(camera, currentPosition);
        }

        // Keeps the effects spawn area 5 below the level layer's spawned height and 5 ahead of the
        // current position: at position 100 with spawned y 20, this sets 105 and 15.
        if (backgroundEffects != null)
        {
            // Move the background effects away if LevelSpawner spawned section is too high
            // (e.g. Playing On Moon)

            // If there is a moon spawned, the moon Y is set to x + 5
            // we want the particle spawn area begin at x - 5
            // Where we get this x from?
            // levelSpawner.GameElementSpawner.SpawnedPosition.y
            backgroundEffects.SetPosition(currentPosition + 5f, levelSpawner.GameElementSpawner.SpawnedPosition.y - 5f);
        }
    }

    /// <summary>
    /// Returns null and creates nothing when the player may not use powerups; otherwise creates the
    /// powerup from its guid and applies it.
    /// </summary>
    public Powerup UsePowerup(string guid, GamePlayer player)
    {
        if (!player.PowerupAllowed) return null;

        Powerup inst = Powerups.CreatePowerUp(guid);
        player.UsePowerup(this, inst);

        // With fewer than two active powerups no check is needed; with two or more, the event
        // fires only when at least two distinct types are active. Two of the same type give a set
        // of one, so nothing fires.
        if (player.ActivePowerups != null && player.ActivePowerups.Count > 1)
        {
            // The set is reused across calls and cleared instead of reallocated.
            if (activePowerupTypesHashSet == null)
                activePowerupTypesHashSet = new HashSet<PowerupType>();
            else
                activePowerupTypesHashSet.Clear();

            for (int i = 0, count = player.ActivePowerups.Count; i < count; ++i)
                activePowerupTypesHashSet.Add(player.ActivePowerups[i].powerupType);

            if (activePowerupTypesHashSet.Count > 1)
                Director.GameEventManager.FireEvent(GameEventType.MultiplePowerupsActivated);
        }

        return inst;
    }

    HashSet<PowerupType> activePowerupTypesHashSet;

    /// <summary>
    /// Eases progress from source to dest over maxDurationToWait seconds, then ends; with no
    /// AdProviderManager it ends at once and reports nothing.
    /// </summary>
    private IEnumerator WaitForAdsToBeAvailable(float maxDurationToWait, float source, float dest, Action<float> progress)
    {
        if (Director.AdProviderManager != null)
        {
            var timer = 0f;
            while (true)
            {
                timer += Time.deltaTime;
                // The loop exits before reporting once the timer passes the limit, so the last
                // value reported is just below dest. With max 1 s at 0.5 s it reports 0.95.
                if (timer > maxDurationToWait)
                    break;

                progress(source + (dest - source) * Mathf.Clamp01(timer / maxDurationToWait));

                yield return null;
            }
        }
    }

    public FallingDownEnvironment FallingDownEnvironment
    {
        get { return fallingDownEnvironment; }
    }

    public enum State
    {
        Intro,
        MainMenu,
        Playing,
        GameOver,
        FallingDown
    }

    private GameLevelSpawner middleGroundSpawner;

    public GameLevelSpawner BackgroundSpawner
    {
        get { return backgroundSpawner; }
    }

    public bool ControlsEnabled { get; set; }

    public State CurrentState
    {
        get { return currentState; }
        // Needs gameStates and gameLoop, so it must not be set before Start has built them. There
        // is no check for the same value: setting the current state again restarts its logic.
        set
        {
            WantedState = value;

            // The old state is disabled before the new one is enabled, so the two are never
            // enabled at the same time.
            gameStates[currentState].Enabled = false;
            oldState = currentState;

            currentState = value;
            gameStates[currentState].Enabled = true;

            // The old state's logic is stopped before the new logic starts, and one Step runs it
            // up to its first yield within this call.
            gameLoop.Terminate();
            gameLoop.Start(gameStates[currentState].GetLogic());

            gameLoop.Step();

            // Raised last, when the new state is enabled and its logic has run once.
            if (CurrentStateChanged != null)
                CurrentStateChanged(this);
        }
    }

    public bool DisableCurrecyNotification { get; set; }
    public GameMenu GameMenu
    {
        get { return gameMenu; }
    }

    public Helicopter Helicopter
    {
        get { return helicopter; }
    }

    public bool InBoostSelectionMode
    {
        get { return inBoostSelectionMode; }
        set
        {
            // The event is raised only on a real change, not on every set.
            if (inBoostSelectionMode != value)
            {
                inBoostSelectionMode = value;

                var handler = InBoostSelectionModeChanged;
                if (handler != null)
                    handler(this);
            }
        }
    }

    public GameLevelSpawner LevelSpawner
    {
        get { return levelSpawner; }
    }

    public GameLevelSpawner MiddleGroundSpawner
    {
        get { return middleGroundSpawner; }
    }

    public float MovementMultiplier { get; set; }

    public MusicPlayer MusicPlayer { get; private set; }

    public State OldState
    {
        get { return oldState; }
    }

    public bool Paused
    {
        get { return paused; }
        set
        {
            // PausedChanged fires only when the value changes.
            if (paused != value)
            {
                paused = value;

                if (PausedChanged != null)
                    PausedChanged(this);
            }
        }
    }

    public GamePlayer Player
    {
        get { return player; }
    }

    public new GameSession Session
    {
        get { return session; }
        set { session = value; }
    }

    public GameSettings Settings
    {
        get { return settings; }
    }


    public GameStartEnvironment StartEnvironment
    {
        get { return startEnvironment; }
    }

    public State WantedState { get; set; }

    public void LoadGameElementAtlasAccordingToTime()
    {

    }

    /// <summary>
    /// Builds everything tied to one theme; UnloadTheme undoes it in turn. The step order matters:
    /// settings come before the level is chosen, the element database before modules, and the start
    /// environment before the spawners that read its spawn location.
    /// </summary>
    private IEnumerator LoadTheme(ThemeTypes theme, Action<float> progress, Action<string> loadingFailed)
    {
        yield return ThemeManager.Instance.LoadTheme(theme, progress, loadingFailed);
        // Settings must come from the theme just loaded; everything below reads from them.
        settings = GameSettings.GetSettings();

        // Background effects are skipped on low-performance devices, so backgroundEffects stays
        // null there.
        if (settings.backgroundEffects != null && !SystemInfoHelper.IsLowPerformanceDevice())
        {
            var backgroundEffectsGO = Instantiate(settings.backgroundEffects) as GameObject;
            backgroundEffects = backgroundEffectsGO.GetComponent<BackgroundEffectsSpawner>();
            backgroundEffects.Initialize(this);

            backgroundEffectsGO.SetActive(true);
        }
        
        gameCamera.Initialize(this);

        // A static PlayThisLevel overrides the settings' level; if both are null, a fallback level
        // is built with one pool holding one "TestModule" item.
        currentLevel = PlayThisLevel;
        if (currentLevel == null)
            currentLevel = settings.PlayingLevel;

        if (currentLevel == null)
        {
            currentLevel = new Level();
            currentLevel.pools = new List<ModulePool>();

            var pool = new ModulePool();
            pool.modules = new List<ModulePoolItem>();

            var item = new ModulePoolItem();
            item.module = "TestModule";
            pool.modules.Add(item);

            currentLevel.pools.Add(pool);
        }

        // The element objects are placed under the pool root made in InitializeReferences; the
        // count passed is 0 in editor and player builds alike.
        GameElements = GameElementDatabase.GetDatabase();
        GameElements.CreateObjects(gameElementPoolRoot.transform,
            Application.isEditor
                ? 0
                : 0);
        
        LoadGameElementAtlasAccordingToTime();
        
        // Needs GameElements, which is why it comes after the database is created.
        modules = ModuleDatabase.LoadModuleDatabase("ModuleDatabaseBinary", GameElements);

        // Loaded from the theme; the spawners below read its ModuleSpawnLocation.
        var gameStartScene = ThemeManager.Instance.LoadAsset("BakedScenes/GameStartScene", typeof(GameObject)) as GameObject;

        if (gameStartScene != null)
        {
            var startEnvironmentGO = Instantiate(gameStartScene) as GameObject;
            startEnvironmentGO.transform.position = Vector3.zero;
            startEnvironmentGO.transform.rotation = Quaternion.identity;

            startEnvironment = startEnvironmentGO.GetComponent<GameStartEnvironment>();
            startEnvironment.Initialize(this);
            // The start camera copies the game camera's settings, then takes the idle camera's
            // position, rotation and field of view.
            startEnvironment.camera.CopyFrom(gameCamera.camera);

            startEnvironment.camera.transform.position = startEnvironment.IdleCamera.transform.position;
            startEnvironment.camera.transform.rotation = startEnvironment.IdleCamera.transform.rotation;
            startEnvironment.camera.fieldOfView = startEnvironment.IdleCamera.fieldOfView;
        }

        var fallingDownScene = ThemeManager.Instance.LoadAsset("BakedScenes/FallingDownScene", typeof(GameObject)) as GameObject;
        if (fallingDownScene != null)
        {
            var fallingDownSceneGO = Instantiate(fallingDownScene) as GameObject;
            // Placed far from the origin along x, away from the start scene at the origin.
            fallingDownSceneGO.transform.position = new Vector3(-1000, 0, 0);
            fallingDownSceneGO.transform.rotation = Quaternion.identity;

            fallingDownEnvironment = fallingDownSceneGO.GetComponent<FallingDownEnvironment>();
        }

        // LEVEL SPAWNER
        levelSpawner = new GameLevelSpawner(this, GameElements,
            currentLevel, modules, startEnvironment.ModuleSpawnLocation.position,
            new Vector2(-4f, 14f),
            0);

        // The middle-ground, background and cloud layers start 10 units along x from the level
        // layer's spawn point; their y ranges come from the theme or from fixed values.
        middleGroundSpawner = new GameLevelSpawner(this, GameElements,
            settings.MiddleGroundLevel, modules, startEnvironment.ModuleSpawnLocation.position+new Vector3(10,0,0),
            GameLevelSpawner.GetMiddlegroundMinMax(ThemeManager.Instance.CurrentTheme),
            5);


        // Low-memory devices skip the background layer, and low-performance devices skip the cloud
        // layer; the code elsewhere null-checks both.
        if (!SystemInfoHelper.IsLowMemoryDevice())
        {
            backgroundSpawner = new GameLevelSpawner(this, GameElements,
                settings.BackgroundLevel, modules, startEnvironment.ModuleSpawnLocation.position + new Vector3(10, 0, 0),
                GameLevelSpawner.GetBackgroundMinMax(ThemeManager.Instance.CurrentTheme),
                10);
            // Dont draw speedBoxes
            backgroundSpawner.GameElementSpawner.DrawBoxes = false;
        }

        if (!SystemInfoHelper.IsLowPerformanceDevice())
        {
            cloudSpawner = new GameLevelSpawner(this, GameElements,
                settings.CloudLayerLevel, modules, startEnvironment.ModuleSpawnLocation.position + new Vector3(10, 0, 0),
                new Vector2(-60, 160), 0);
        }

        // The level layer is cleared at the spawn point before ResetModules pushes the first level
        // and one spawner update runs at position 0.
        LevelSpawner.GameElementSpawner.Clear(StartEnvironment.ModuleSpawnLocation.position);
        ResetModules(false);

        UpdateModulesFromCamera(gameCamera.camera, 0, false);

        // The start environment's camera renders the menu scene until a state turns the game
        // camera back on.
        gameCamera.SetEnabled(false);
        StartEnvironment.camera.enabled = true;

        // The prefab cache is initialized before the particle effects that take it.
        prefabCache.Initialize();
        Director.ParticleEffects.Initialize(prefabCache);

        // One frame passes before the objects are hidden.
        yield return null;

        GameElements.HideAll();

        // Unload all non-used assets
        yield return Resources.UnloadUnusedAssets();
        // Unloading assets and collecting right after the old theme was dropped frees its memory
        // before play starts.
        GC.Collect();

        periodicTextureCheck.Start(PeriodicTextureCheckFlow());

        // Both leaderboards use the theme's enum value as their id.
        Director.TournamentManager.SetActiveLeaderboard((int)theme);
        Director.LeagueManager.SetActiveLeaderboard((int)theme);
    }

    private GameLevelSpawner backgroundSpawner;
    private GameLevelSpawner cloudSpawner;
    private Level currentLevel;
    /// <summary>
    /// Defaults to Intro, the first enum member, before Start's first state change.
    /// </summary>
    private State currentState;
    private FallingDownEnvironment fallingDownEnvironment;
    private GameObject gameElementPoolRoot;
    private GameElementDatabase GameElements;
    /// <summary>
    /// Created in Start; Update checks for null because frames can arrive before then.
    /// </summary>
    private Fiber gameLoop;
    private GameMenu gameMenu;
    /// <summary>
    /// Null until Start builds it, which is also Start's guard against running twice.
    /// </summary>
    private Dictionary<State, GameState> gameStates;
    private Helicopter helicopter;
    private bool inBoostSelectionMode;
    public static bool IsNight;
    private string lastLoadedSkybox;
    private GameLevelSpawner levelSpawner;
    /// <summary>
    /// Non-null once Initialize(2, 2) has run; Start waits on it.
    /// </summary>
    private Fiber loadingFiber;
}
