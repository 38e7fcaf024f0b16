/*
 * Loading screen that survives scene loads and runs the game's startup sequence from a fiber that
 * Update steps by hand. The sequence picks quality settings, loads GameView, initializes Game in
 * two passes, flashes each character sprite one per frame while moving the progress bar, then
 * wires the camera, key forwarder, sound manager and backgrounds and starts the game. Awake also
 * builds the bucks tip by splitting a localized string at its placeholder.
 */
using UnityEngine;
using System.Collections;

public class LoadingUI : View
{
	private Fibers.Fiber fiber;
	
	// UI
	public UISprite progressBar;
	public UISprite backgroundImage;
	public Camera camera;
	public UILabel tipPreBuck;
	public UILabel tipPostBuck;
	public UISprite buckIcon;
	public UISprite tipFrame;
	public Transform tips;
	public UILabel loadingLabel;

	public float Progress
	{
		get
		{
			return progressBar.fillAmount;
		}
		set
		{
			progressBar.fillAmount = value;
		}
	}
	
	/// <summary>
	/// Enlarges one side so the size matches the screen's height-to-width ratio and never shrinks
	/// either side; a non-positive width is returned unchanged. At 1920x1080 the screen ratio is
	/// 0.5625, so (100,100) becomes about (177.8,100).
	/// </summary>
	public static Vector2 AdjustSizeForScreenAspect (Vector2 size)
	{
		if (size.x > 0.0f) {
			float screenAspect = (float)Screen.height / (float)Screen.width;
			float sizeAspect = size.y / size.x;
			if (screenAspect > sizeAspect) {
				size.y = size.x * screenAspect;
			} else if (screenAspect < sizeAspect) {
				size.x = size.y / screenAspect;
			}
		}
		return size;
	}
	
	void Awake()
	{
		// The coroutine runs one segment per Update, between yields.
		fiber = new Fibers.Fiber(Loading(), Fibers.FiberBucket.Manual);
		DontDestroyOnLoad(this.gameObject);

		var tip = Language.Get ("LOG_TO_RECEIVE_BUCKS");
		var indx = tip.IndexOf ("{0}");
		if (indx != -1) {
			// Text before "{0}" gets " 1 " appended; text after the three-character placeholder
			// goes to the second label. Without a placeholder, neither these labels nor the
			// loading label are set.
			tipPreBuck.text = tip.Substring(0, indx) + " " + 1 + " ";
			tipPostBuck.text = tip.Substring(indx + 3);

			loadingLabel.text = ThemeLocalizations.LoadingText(ThemeManager.Instance.CurrentTheme);
		}
	}

	IEnumerator Loading ()
	{
		Game game = null;

		// Defers the scene lookup until the first Step.
		yield return null;
		GameObject gameObject = GameObject.Find ("Game");
		if (gameObject != null) {
			game = gameObject.GetComponent<Game> ();
		}
		
			BasicProfilerTimer timer = null;

			BasicProfilerTimer timerTotal = null;
			try {
				timerTotal = new BasicProfilerTimer("TotalLoading", true);

				timer = new BasicProfilerTimer("VideoSettings");
				var filePath = FileUtilsEx.MapFile("videosetting.json");
				// Quality is auto-detected only when detection is supported and no saved video
				// settings file exists.
				if (VideoSettingCard.IsCanDetect() == true && FileUtilsEx.FileExists(filePath) == false) {
					int level = VideoSettingCard.DetectQualitySetting();
					QualitySettings.SetQualityLevel (level);
				}
				timer.Dispose ();

				var filePath2 = FileUtilsEx.MapFile("gamesetting.json");
				// Without a saved game settings file, level 0 replaces any level detected above.
				if (FileUtilsEx.FileExists(filePath2) == false) {
					QualitySettings.SetQualityLevel (0);
				}

                var gameView = GameObject.Find("Game").GetComponent<GameView>();
                gameView.LoadSync(delegate (float progress) {
                    Progress = 0.3f + progress;
                    });
				timer = new BasicProfilerTimer("gameView.ContinueLoading");
				gameView.ContinueLoading();
				timer.Dispose();

				timer = new BasicProfilerTimer("game.InitializeReferences");
				game.InitializeReferences();
				timer.Dispose();

				timer = new BasicProfilerTimer("game.Initialize1");
				game.Initialize(1, 2);
				timer.Dispose();

				timer = new BasicProfilerTimer("game.Initialize2");
				game.Initialize(2, 2);
				timer.Dispose();

				// Each character's share of the bar: with 4 Flipper and 6 Halloween characters it
				// is 0.1, and the loops move the bar from 0.3 to 0.57.
				var loader = 1f / (game.Characters.Flipper.Characters.Length + game.Characters.Halloween.Characters.Length);

				Progress = 0.3f + loader * 0.3f;

				for (var i = 0; i < game.Characters.Flipper.Characters.Length; i++) {
					timer = new BasicProfilerTimer("game.Characters.Flipper.Characters");
					game.Characters.Flipper.Characters[i].Sprites.Flash.Flash(1.0f, Color.clear, 30.0f);
					timer.Dispose();

					Progress = 0.3f + loader * i * 0.3f;

					// One character is flashed per frame, so the bar can redraw between them.
					yield return null;
				}
				
				for (var i = 0; i < game.Characters.Halloween.Characters.Length; i++) {
					timer = new BasicProfilerTimer("game.Characters.Halloween.Characters");
					game.Characters.Halloween.Characters[i].Sprites.Flash.Flash(1.0f, Color.clear, 30.0f);
					timer.Dispose();

					Progress = 0.3f + (loader * game.Characters.Flipper.Characters.Length + loader * i) * 0.3f;

					yield return null;
				}

				game.Director.UpdatePlayerWorld();

				gameObject = GameObject.Find ("GameCamera");
				if (gameObject != null) {
					game.Director.GameCamera = gameObject.GetComponent<GameCamera> ();
					game.Director.GameCamera.Initialize (game);
				}

				IAP.Instance.Initialize ();

				gameObject = GameObject.Find ("GameView");
				if (gameObject != null) {
					var forwarder = GameObject.Find ("GameKeyCommandForwarder");
					if (forwarder != null) {
						// Takes the first GameView found on that object or its children.
						forwarder.GetComponent<GameKeyCommandForwarder> ().GameView =
								gameObject.GetComponentsInChildren<GameView> ()[0];
					}
				}

				gameObject = GameObject.Find ("SoundManager");
				if (gameObject != null) {
					game.SoundManager = gameObject.GetComponent<SoundManager> ();
				}

				gameObject = GameObject.Find ("GameView");
				if (gameObject != null) {
					game.Director.GameBackgrounds.LoadBackgrounds (gameObject.GetComponent<GameView>().Renderer.transform);
				}
				
				game.Start();

			} finally {
				if (timerTotal != null)
					timerTotal.Dispose ();
			}
	}

	public void Unload ()
	{
		// Destroys only the UISprite component, not its GameObject, before freeing unreferenced
		// assets.
		Destroy (this.backgroundImage);
		Resources.UnloadUnusedAssets ();
	}

	void Update ()
	{
		fiber.Step ();
	}
}
