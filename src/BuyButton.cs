using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A button that buys something at a price: through the store for an in-app price, else in coins
/// or bucks. The owner hears through OnPurchase whether it was bought; a disabled button or a
/// failed purchase reports false. Without enough coins or bucks the shop tab is opened on them.
/// </summary>
public class BuyButton : MonoBehaviour
{
	public UILabel priceLabel;

	public GameObject coinsIcon;

	public GameObject bucksIcon;

	private Action<bool> purchased;

	private PriceDefinition price;

	private Game game;

	private bool purchasing;

	/// <summary>
	/// A disabled button reports false when clicked and buys nothing.
	/// </summary>
	public bool Disabled { get; set; }

	private void BuyClicked(UIEvent e)
	{
		if (purchasing || game == null)
		{
			return;
		}
		if (Disabled || price == null)
		{
			Done(false);
		}
		else
		{
			FiberCtrl.Pool.Run(Purchase());
		}
	}

	private void Done(bool success)
	{
		if (purchased != null)
		{
			purchased(success);
		}
	}

	public void OnPurchase(Action<bool> purchased)
	{
		this.purchased = purchased;
	}

	private IEnumerator Purchase()
	{
		purchasing = true;
		bool success = false;
		CurrencyManager currency = game.Director.UserSettings.Currency;
		if (!string.IsNullOrEmpty(price.IAP))
		{
			yield return game.Director.InAppPurchaseManager.Purchase(price.IAP, delegate(bool bought) { success = bought; });
		}
		else if (currency.Coins >= price.CoinPrice && currency.Diamonds >= price.BucksPrice)
		{
			// Only what is spent changes: a currency written unchanged would still be reported.
			if (price.CoinPrice > 0)
			{
				currency.Coins -= price.CoinPrice;
			}
			if (price.BucksPrice > 0)
			{
				currency.Diamonds -= price.BucksPrice;
			}
			game.SaveUserSettings();
			success = true;
		}
		else if (game.CurrentState == Game.State.MainMenu)
		{
			MainMenuView mainMenuView = game.GameMenu.GetView<MainMenuView>();
			mainMenuView.tabs.ShowTab("Shop");
			mainMenuView.tabs.GetTab<MainMenuShop>().ExpandShopItemType(currency.Coins < price.CoinPrice ? ShopItemType.Coins : ShopItemType.Bucks);
		}
		purchasing = false;
		Done(success);
	}

	/// <summary>
	/// Shows the price: bucks when it has a bucks price, else coins (whole thousands as "5K"); an
	/// in-app price shows the store's price without an icon.
	/// </summary>
	public void UpdateUI(Game game, PriceDefinition price)
	{
		this.game = game;
		this.price = price;
		bool iap = !string.IsNullOrEmpty(price.IAP);
		bool bucks = !iap && price.BucksPrice > 0;
		coinsIcon.SetActive(!iap && !bucks);
		bucksIcon.SetActive(bucks);
		if (iap)
		{
			priceLabel.text = game.Director.InAppPurchaseManager.GetFormattedPrice(price.IAP);
		}
		else
		{
			priceLabel.text = bucks ? price.BucksPrice.ToString() : price.CoinPrice.FormatNumber(price.CoinPrice % 1000 == 0);
		}
	}
}
