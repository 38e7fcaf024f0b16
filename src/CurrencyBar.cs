using UnityEngine;

/// <summary>
/// The main menu's bar of coins and bucks. It follows the currency's changes; its plus buttons
/// open the shop on coins or bucks, unless an overlay view is in front.
/// </summary>
public class CurrencyBar : MonoBehaviour
{
	public UILabel coinsLabel;

	public UILabel bucksLabel;

	private Game game;

	private CurrencyManager currency;

	private ViewStack overlayViews;

	private void AddBucksClicked(UIEvent e)
	{
		OpenShop(ShopItemType.Bucks);
	}

	private void AddCoinsClicked(UIEvent e)
	{
		OpenShop(ShopItemType.Coins);
	}

	private void HandleCoinsChanged(CurrencyManager currencyManager, int previous, int current)
	{
		coinsLabel.text = current.ToString();
	}

	private void HandleDiamondsChanged(CurrencyManager currencyManager, int previous, int current)
	{
		bucksLabel.text = current.ToString();
	}

	public void Initialize(Game game, CurrencyManager currency, ViewStack overlayViews)
	{
		this.game = game;
		this.currency = currency;
		this.overlayViews = overlayViews;
		currency.CoinsChanged += HandleCoinsChanged;
		currency.DiamondsChanged += HandleDiamondsChanged;
		HandleCoinsChanged(currency, currency.Coins, currency.Coins);
		HandleDiamondsChanged(currency, currency.Diamonds, currency.Diamonds);
	}

	private void OnDestroy()
	{
		if (currency != null)
		{
			currency.CoinsChanged -= HandleCoinsChanged;
			currency.DiamondsChanged -= HandleDiamondsChanged;
		}
	}

	private void OpenShop(ShopItemType type)
	{
		if (overlayViews.NoViewShown && game.CurrentState == Game.State.MainMenu)
		{
			MainMenuView mainMenuView = game.GameMenu.GetView<MainMenuView>();
			mainMenuView.tabs.ShowTab("Shop");
			mainMenuView.tabs.GetTab<MainMenuShop>().ExpandShopItemType(type);
		}
	}
}
