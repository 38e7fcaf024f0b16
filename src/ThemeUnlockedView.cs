/*
 * Celebrates an unlocked theme with name, icon, sound and confetti, and a share button whose
 * reward depends on the theme's price. Finished becomes true on the first close click, which also
 * stops the confetti. Initialize must run before Show, since Show uses the stored game.
 */
using System;
using UnityEngine;

public class ThemeUnlockedView : View, IGameView
{
	public UILabel themeName;

	public ParticleSystem confetti;

	public Instantiator2 shareButton;

	public TravelThemeIcon themeIcon;

	public Instantiator2 background;

	private bool finished;

	private Game game;

	public bool Finished
	{
		get
		{
			return finished;
		}
	}

	private void CloseClicked(UIEvent e)
	{
		if (!finished)
		{
			finished = true;
			confetti.Stop();
		}
	}

	public void Initialize(GameMenu gameMenu)
	{
		game = gameMenu.Game;
		shareButton.DisableAutomaticInstanceCreation = true;
		shareButton.GetInstanceAs<ShareButton>().Initialize(game);
	}

	public void Show(ThemeTypes theme)
	{
		finished = false;
		themeName.text = ThemeLocalizations.GetName(theme);
		themeIcon.SetTheme(theme);
		game.Director.Sounds.levelUp.Play();
		// Stopping, rewinding and replaying restarts the confetti from the beginning on every
		// Show.
		confetti.Stop();
		confetti.time = 0f;
		confetti.Simulate(0.001f);
		confetti.Play();
		PriceDefinition price = game.Director.ConfigurationManager.Config.ThemePrices.GetPrice(theme.ToString());
		// Themes sold through an in-app purchase offer a fixed share reward of 10 with the coin
		// flag off.
		if (!string.IsNullOrEmpty(price.IAP))
		{
			shareButton.GetInstanceAs<ShareButton>().Refresh(10, false, (SocialSharingHelper.ServiceType service, Action<bool> didShareCallback) => SocialSharingHelper.PostUnlockedThemeStory(game, theme, service, didShareCallback), true);
		}
		else
		{
			bool priceIsCoin = price.CoinPrice > 0;
			int basePrice = ((!priceIsCoin) ? price.BucksPrice : price.CoinPrice);
			// The reward is a tenth of the price: 250 coins gives 25 coins, and 12 bucks rounds
			// 1.2 to 1.
			basePrice = Mathf.RoundToInt(basePrice * 0.1f);
			shareButton.GetInstanceAs<ShareButton>().Refresh(basePrice, priceIsCoin, (SocialSharingHelper.ServiceType service, Action<bool> didShareCallback) => SocialSharingHelper.PostUnlockedThemeStory(game, theme, service, didShareCallback), true);
			ControllerInputManager.Instance.RefreshGroups();
		}
		background.GetInstanceAs<CelebrationBackground>().UpdateUI(CelebrationBackground.TabToContinueState.Left);
	}
}
