/*
 * Shows one theme dot on the travel map, switching child objects for locked or unlocked, owned,
 * current and download state. Initialize must run first: it stores the game and theme, hooks the
 * purchase callback and sets the icon. UpdateUI stores the world it is given and is run again
 * after a download click, a successful purchase and a finished download. A purchase records the
 * theme, fires a BuyTheme event, saves settings, refreshes the dot and pushes a ThemeUnlockedView.
 */
using UnityEngine;

public class TravelThemeDot : MonoBehaviour {
	
	public TravelThemeIcon icon;
	public BuyButton buyButton;
	public GameObject lockedPivot;
	public GameObject unlockedPivot;
	public GameObject notPurchasedPivot;
	public GameObject purchasedPivot;
	public GameObject travelButton;
	public TransformAnimator selectedAnimator;
	public GameObject youAreHere;

	public GameObject downloadedPivot;
	public GameObject notDownloadedPivot;
	public GameObject downloadingPivot;
	public GameObject errorDownloadingPivot;

	public TravelTheme TravelTheme { get; private set; }

	private Game game;
	private TravelWorld travelWorld;

	public bool Selected {
		get { return selectedAnimator.enabled; }
		// Turning selection off also resets the scale to one, so the animation cannot stop
		// part-way through a pulse.
		set {
			selectedAnimator.enabled = value;
			if (!value) {
				selectedAnimator.transform.localScale = Vector3.one;
			}
		}
	}


	private void DownloadButtonClicked(UIEvent e) {
		ThemeManager.Instance.ThemeDownloader.StartDownload(TravelTheme.ThemeType);
		// Uses the world stored by the last UpdateUI, so UpdateUI must have run before this
		// handler.
		UpdateUI(travelWorld);
	}

	public void Initialize(Game game, TravelTheme travelTheme) {
		this.game = game;
		TravelTheme = travelTheme;

		buyButton.OnPurchase(OnPurchase);
		icon.SetTheme(travelTheme.ThemeType);
	}

	private void OnPurchase(bool succes) {
		// A failed purchase changes nothing.
		if (succes) {
			game.Director.UserSettings.Travel.BuyTheme(TravelTheme.ThemeType);
			game.Director.GameEventManager.FireEvent(GameEventType.BuyTheme, 1, true, TravelTheme.ThemeType.ToString());
			game.SaveUserSettings();
			UpdateUI(travelWorld);

			ThemeUnlockedView themeUnlockedView = game.GameMenu.OverlayViews.PushView<ThemeUnlockedView>();
			themeUnlockedView.Show(TravelTheme.ThemeType);
		}
	}

	public void StartCelebration() {
	}

	private void TravelButtonClicked(UIEvent e) {
		game.TravelToTheme(TravelTheme.ThemeType);
	}

	public void UpdateUI(TravelWorld travelWorld) {
		this.travelWorld = travelWorld;
		TravelCharacter travelCharacter;
		bool unlocked = travelWorld.IsThemeUnlocked(game.Director.UserSettings.Travel, TravelTheme, out travelCharacter);
		lockedPivot.SetActive(!unlocked);
		unlockedPivot.SetActive(unlocked);

		bool playerOwnsTheme = game.Director.UserSettings.Travel.IsThemeOwned(TravelTheme.ThemeType);
		notPurchasedPivot.SetActive(!playerOwnsTheme);
		purchasedPivot.SetActive(playerOwnsTheme);
		// The travel button and the "you are here" marker are shown exclusively, based on the
		// current theme.
		travelButton.SetActive(TravelTheme.ThemeType != ThemeManager.Instance.CurrentTheme);
		youAreHere.SetActive(TravelTheme.ThemeType == ThemeManager.Instance.CurrentTheme);

		PriceDefinition price = game.Director.ConfigurationManager.Config.ThemePrices.GetPrice(TravelTheme.ThemeType.ToString());
		// Themes without a configured price fall back to 25 normal bucks.
		if (price == null) {
			price = new PriceDefinition {
				NormalBucksPrice = 25
			};
		}

		buyButton.UpdateUI(game, price);

		// All four download pivots are cleared and then exactly one is enabled. A download record
		// that is finished while the theme is still not downloaded shows the error pivot.
		downloadedPivot.SetActive(false);
		notDownloadedPivot.SetActive(false);
		downloadingPivot.SetActive(false);
		errorDownloadingPivot.SetActive(false);
		ThemeAssetDownloader downloader = ThemeManager.Instance.ThemeDownloader;
		if (downloader.IsThemeDownloaded(TravelTheme.ThemeType)) {
			downloadedPivot.SetActive(true);
		} else {
			ThemeAssetDownloader.DownloadingTheme downloadingTheme;
			if (downloader.TryGetDownloadingTheme(TravelTheme.ThemeType, out downloadingTheme)) {
				if (downloadingTheme.isFinished) {
					errorDownloadingPivot.SetActive(true);
				} else {
					downloadingPivot.SetActive(true);
					downloadingTheme.OnFinished = () => {
						// The handler removes itself before refreshing, so it runs once; a refresh
						// that finds the download still in progress installs a new one.
						downloadingTheme.OnFinished = null;
						UpdateUI(travelWorld);
					};
					downloadingTheme.OnProgress = p => { };
				}
			} else {
				notDownloadedPivot.SetActive(true);
			}
		}
	}
}
