/*
 * Drives the spin-the-wheel button for a board category. UpdateUI looks up the category's wheel,
 * hides the button when there is none, and otherwise shows its price, a label and a locked or
 * unlocked state. Its out flag tells the caller whether boards in the category can be bought. A
 * successful purchase opens SpinTheWheelView for the stored category. When the view reports
 * changed boards, BoardsWereChanged is raised. Initialize must run first so the purchase handler
 * is hooked.
 */
using System;
using UnityEngine;

public class MainMenuBoardsSpinButton : MonoBehaviour
{
	public event Action BoardsWereChanged;

	public void Initialize(Game game)
	{
		this.game = game;
		this.buyButton.OnPurchase(new Action<bool>(this.OnPurchaseSpin));
	}

	private void OnPurchaseSpin(bool succeded)
	{
		if (succeded)
		{
			this.game.Director.Analytics.LogSpinWheelPurchased(this.boardCategory);
			SpinWheelDefinition wheelFromCategory = SpinWheelDefinitionExtensions.GetWheelFromCategory(this.game.Director.ConfigurationManager.Config.SpinWheels, this.boardCategory);
			// The view is given the current character and the wheel for the stored category. The
			// close callback raises BoardsWereChanged only when the view reports a change.
			this.game.GameMenu.OverlayViews.PushView<SpinTheWheelView>().Show(this.game.Director.UserSettings.Characters.Current, wheelFromCategory, delegate(SpinTheWheelView view)
			{
				if (this.BoardsWereChanged != null && view.BoardsWereChanged)
				{
					this.BoardsWereChanged();
				}
			});
		}
	}

	private void SetThemeUnlocked(bool isThemeUnlocked)
	{
		this.lockedPivot.SetActive(!isThemeUnlocked);
		this.unlockedPivot.SetActive(isThemeUnlocked);
		// The bounce animation runs only when unlocked. Its scale is reset to one so a stopped
		// bounce does not stay partly scaled.
		this.bouncer.enabled = isThemeUnlocked;
		this.bouncer.transform.localScale = Vector3.one;
		this.spinBackgroundActive = isThemeUnlocked;
	}

	private bool TryGetThemeFromCategory(string boardCategory, out ThemeTypes theme)
	{
		theme = ThemeTypes.NewYork;
		string[] names = Enum.GetNames(typeof(ThemeTypes));
		for (int i = 0; i < names.Length; i++)
		{
			// The category string must equal an enum name exactly. The index of that name in
			// Enum.GetNames is cast to ThemeTypes.
			if (names[i] == boardCategory)
			{
				theme = (ThemeTypes)i;
				return true;
			}
		}
		return false;
	}

	private void Update()
	{
	}

	public bool UpdateUI(string boardCategory, out bool isThemeUnlocked)
	{
		this.boardCategory = boardCategory;
		// The flag is set to true before any return, so a missing wheel or a non-theme category
		// counts as unlocked.
		isThemeUnlocked = true;
		ThemeTypes theme;
		SpinWheelDefinition wheelFromCategory = SpinWheelDefinitionExtensions.GetWheelFromCategory(this.game.Director.ConfigurationManager.Config.SpinWheels, boardCategory);
		if (wheelFromCategory == null)
		{
			base.gameObject.SetActive(false);
			return false;
		}
		base.gameObject.SetActive(true);
		this.buyButton.UpdateUI(this.game, wheelFromCategory.Price);
		// The label changes to "try your luck" only when the owned count equals the category's
		// total number of boards.
		bool allBoardsOwned = this.game.Director.UserSettings.Boards.BoardsOwnedInCategory(boardCategory) == this.game.Director.boardDatabase.BoardsInCategory(boardCategory);
		this.winABoardLabel.text = ((!allBoardsOwned) ? Language.Get("WIN_A_BOARD") : Language.Get("TRY_YOUR_LUCK"));
		if (this.TryGetThemeFromCategory(boardCategory, out theme))
		{
			isThemeUnlocked = this.game.Director.UserSettings.Travel.IsThemeOwned(theme);
			this.SetThemeUnlocked(isThemeUnlocked);
		}
		else
		{
			this.SetThemeUnlocked(true);
		}
		return true;
	}

	public BuyButton buyButton;

	public GameObject lockedPivot;

	public GameObject unlockedPivot;

	public TransformAnimator bouncer;

	public UILabel winABoardLabel;

	private float backgroundAngle;

	private string boardCategory;

	private Game game;

	private bool spinBackgroundActive;
}
