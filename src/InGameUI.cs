/*
 * Drives the in-game HUD from Game and GameSession events. Initialize must run first: it stores
 * the game, subscribes to game-level events, and creates the score fiber and the StringBuilder
 * that every bonus handler uses. Begin then resets the bonus widgets, subscribes to session events
 * and starts the score animation. Update steps that fiber by hand, rewrites the distance label
 * only when it changes, keeps the running grind bonus text current, and shows the module name when
 * the developer flag is on. The bonus handlers format "+N" into the shared builder before passing
 * it to a widget.
 */
using System.Text;
using UnityEngine;

public class InGameUI : View, IGameView
{
	public UILabel scoreLabel;
	public UILabel distanceLabel;
	public InGameBonusWidget streakBonus;
	public InGameBonusWidget grindBonus;
	public InGameBonusWidget coinBonus;
	public InGameSuperSkateWord superSkateWord;
	public UILabel moduleInfo;
	public InGameTutorial tutorial;
	public GameObject distancePivot;
	public Transform pauseButton;
	public InGamePowerupIcons powerupIcons;
	public InGameMessages messages;
	public InGameMissionNotification missionNotification;
	public GamePrefabPool warningSignPool;

	Fibers.Fiber scoreFiber;
	int lastScore;
	Module lastModule;
	StringBuilder streakStringBuilder;
	readonly StringBuilder sbCache = new StringBuilder(64, 64);
	int lastDistance;
	GameMenu gameMenu;
	Game game;

	public void Begin ()
	{
		superSkateWord.Clear ();
		grindBonus.Reset ();
		streakBonus.Reset ();
		coinBonus.Reset ();

		game.Session.StreakCompleted += HandleGameSessionStreakCompleted;
		game.Session.GrindBonusActiveChanged += HandleGameSessionGrindBonusActiveChanged;
		game.Session.GrindBonusCompleted += HandleGameSessionGrindBonusCompleted;

		// Ends any running score animation before UpdateScore is started again below.
		if (scoreFiber != null) {
			scoreFiber.Terminate ();
		}

		lastScore = game.Session.ScoreDisplayValue;
		lastDistance = game.Session.SkateDistanceDisplayValue;

		superSkateWord.GameStarted (game);
		missionNotification.GameStarted (game);

		RefreshTutorial ();

		lastScore = -1;
		// The fiber was created with the Manual bucket, so it only advances when Update calls
		// Step.
		scoreFiber.Start (UpdateScore ());
	}

	void HandleGameCurrentStateChanged (Game game)
	{
		// Powerup icons stay visible only while playing or falling down.
		bool active = (game.CurrentState == Game.State.Playing || game.CurrentState == Game.State.FallingDown);
		powerupIcons.SetActive (active);
		if (game.CurrentState == Game.State.GameOver) missionNotification.GameEnded (game);

		lastScore = -1;
	}

	void HandleGameInBoostSelectionModeChanged (Game game)
	{
		if (game.InBoostSelectionMode) {
			gameMenu.MainViews.PushView<BoostView> ();
		} else {
			gameMenu.GetView<BoostView> ().Finished = true;
		}
	}

    void HandleGameSessionGrindBonusActiveChanged (GameSession session)
	{
		if (session.GrindBonusActive) {
			// Clears the shared builder, so the grind widget appears with empty text; Update fills
			// in the running value while the bonus is active.
			streakStringBuilder.Length = 0;
			grindBonus.SetTextFromStringBuilder (streakStringBuilder);
			grindBonus.Show (0.0f);
		}
	}

	void HandleGameSessionGrindBonusCompleted (GameSession session, int grindScore)
	{
		streakStringBuilder.Length = 0;
		streakStringBuilder.Append ("+");
		streakStringBuilder.AppendNoAlloc (Mathf.CeilToInt (grindScore));
		grindBonus.SetTextFromStringBuilder (streakStringBuilder);
		grindBonus.Wobble = true;
		grindBonus.Hide (0.0f);
	}

	void HandleGameSessionStreakCompleted (GameSession session, int bonusCoins, bool isCoinStreak)
	{
		streakStringBuilder.Length = 0;
		streakStringBuilder.Append ("+");
		streakStringBuilder.AppendNoAlloc (bonusCoins);

		// Coin streaks go to the coin widget; all other streaks go to the streak widget.
		if (!isCoinStreak) {
			streakBonus.Show (0.5f);
			streakBonus.SetTextFromStringBuilder (streakStringBuilder);
		} else {
			coinBonus.Show (0.5f);
			coinBonus.SetTextFromStringBuilder (streakStringBuilder);
		}
	}

	/// <summary>
	/// Always false: the HUD never reports itself as finished.
	/// </summary>
	public bool Finished {
		get {
			return false;
		}
	}

	void HandleGameWarningEmitted (Game game, Vector3 warningPosition)
	{
		ShowWarning (warningPosition);
	}

	/// <summary>
	/// Must run before Begin and before Update does any work, since game, scoreFiber and
	/// streakStringBuilder are only set here; Update skips everything while game is null.
	/// </summary>
	public void Initialize (GameMenu gameMenu)
	{
		this.game = gameMenu.Game;
		game.CurrentStateChanged += HandleGameCurrentStateChanged;
		this.gameMenu = gameMenu;
		game.WarningEmitted += HandleGameWarningEmitted;
		game.InBoostSelectionModeChanged += HandleGameInBoostSelectionModeChanged;

		superSkateWord.Initialize (game);
		tutorial.Initialize (game);
		messages.Initialize (game);
		powerupIcons.Initialize (game, messages);

		// The module label's visibility is read from the developer flag once, here.
		moduleInfo.gameObject.SetActive (DeveloperMenuView.ShowModuleName);

		scoreLabel.text = "0";

		scoreFiber = new Fibers.Fiber (Fibers.FiberBucket.Manual);
		streakStringBuilder = new StringBuilder ();
	}

	public void PauseButtonClicked ()
	{
		gameMenu.OverlayViews.ShowView<PauseMenuView> ().Show ();
        CytarenSdk.Instance.ShowInterstitial();
	}

	public void RefreshTutorial ()
	{
		// The distance display and the tutorial are shown in turn, never together.
		distancePivot.SetActive (!game.Director.UserSettings.TutorialActive);
		tutorial.gameObject.SetActive (game.Director.UserSettings.TutorialActive);
	}

	void ShowWarning (Vector3 worldPosition)
	{
		var warning = warningSignPool.Get<InGameViewWarningSign> ();

		// The callback closes over this sign and returns its GameObject to the pool when the sign
		// is destroyed.
		warning.WillDestroy = () => {
			warningSignPool.Release (warning.gameObject);
		};

		warning.StartAnimate (worldPosition, gameMenu);
	}

	void Start()
	{
		// -1 makes the first Update see a change for any non-negative distance and write the
		// label.
		lastDistance = -1;
		lastScore = -1;
	}

	void Update()
	{
		if (game != null)
		{
			scoreFiber.Step();

			// The label is rebuilt only when the distance changes, so ToString runs once per new
			// value rather than every frame.
			int currentDistance = game.Session.SkateDistanceDisplayValue;
			if (currentDistance != lastDistance)
			{
				lastDistance = currentDistance;
				distanceLabel.text = lastDistance.ToString();
			}

			if (game.Session.GrindBonusActive)
			{
				// The widget wobbles only while the player is grinding at that moment.
				grindBonus.Wobble = game.Player.IsGrinding;

				streakStringBuilder.Length = 0;
				streakStringBuilder.Append("+");
				// The running bonus is rounded up: 12.1 is shown as "+13".
				streakStringBuilder.AppendNoAlloc(Mathf.CeilToInt(game.Session.CurrentGrindBonus));
				grindBonus.SetTextFromStringBuilder(streakStringBuilder);
			}

			if (DeveloperMenuView.ShowModuleName)
			{
				// Compares by reference; when the current module becomes null, the old name stays
				// on the label.
				if (lastModule != game.LevelSpawner.GameElementSpawner.CurrentModule)
				{
					lastModule = game.LevelSpawner.GameElementSpawner.CurrentModule;
					if (lastModule != null)
					{
						moduleInfo.text = lastModule.Name;
					}
				}
			}
		}
	}

	/// <summary>
	/// Endless coroutine that tweens the score label over 0.5 s from the previous target to each
	/// new display score; its local lastScore starts at 0 and is separate from the field. When the
	/// score changes in the middle of a tween, the inner loop breaks and the next tween starts from
	/// the old target. Example: 0 to 100 shows 50 at 0.25 s; if the score then becomes 150, the
	/// label jumps to 100 and tweens to 150.
	/// </summary>
	System.Collections.IEnumerator UpdateScore()
	{
		int lastScore = 0;
		float duration = 0.5f;
		int source = 0;
		int dest = 0;

		scoreLabel.text = source.ToString();

		while (true)
		{
			int currentDisplayScore = game.Session.ScoreDisplayValue;
			if (currentDisplayScore != lastScore)
			{
				source = lastScore;
				lastScore = currentDisplayScore;
				dest = lastScore;

				float timer = 0.0f;

				while (true)
				{
					float score = Mathf.Lerp(source, dest, Mathf.Clamp01(timer / duration));
					scoreLabel.text = Mathf.CeilToInt(score).ToString();

					// The check comes after drawing, so the last pass draws with progress clamped
					// to 1 and shows exactly dest.
					if (timer > duration)
						break;

					int potentialNewDisplayValue = game.Session.ScoreDisplayValue;
					if (potentialNewDisplayValue != dest)
						break;

					timer += Time.deltaTime;
					// Waits one Step, which is one Update frame.
					yield return null;
				}
			}
			else
			{
				yield return null;
			}
		}
	}
}
