using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The shop page: one row per shop item of the configuration, grouped by kind. One kind is
/// expanded at a time (its section button, or ExpandShopItemType); a row's buy button buys its
/// item (ShopItem.Purchase). A powerup prepared by PrepareFocusOnPowerups is put first the next
/// time the page is shown.
/// </summary>
public class MainMenuShop : MainMenuTab
{
	/// <summary>
	/// A row: a "Title" and a "Price" label and a "Buy" button under it.
	/// </summary>
	public GameObject itemPrefab;

	public Transform itemPivot;

	public float rowHeight = 100f;

	private List<GameObject> rows = new List<GameObject>();

	private List<ShopItem> shopItems;

	private ShopItemType expandedType = ShopItemType.Coins;

	private bool hasFocusPowerup;

	private PowerupType focusPowerup;

	private bool purchasing;

	private Game game;

	private void BuyClicked(UIEvent e)
	{
		if (purchasing)
		{
			return;
		}
		purchasing = true;
		ShopItem item = shopItems[(int)e.payload];
		FiberCtrl.Pool.Run(item.Purchase(game, delegate(bool success)
		{
			purchasing = false;
			if (success)
			{
				Purchased(item);
			}
			else if (string.IsNullOrEmpty(item.Price.IAP))
			{
				// Too few coins or bucks: their kind is expanded, as a BuyButton does.
				ExpandShopItemType(game.Director.UserSettings.Currency.Coins < item.GetActualCoinPrice(game) ? ShopItemType.Coins : ShopItemType.Bucks);
			}
		}));
	}

	private void CreateRows()
	{
		shopItems = game.Director.ConfigurationManager.Config.ShopItems;
		itemPrefab.SetActive(false);
		for (int i = 0; i < shopItems.Count; i++)
		{
			GameObject row = (GameObject)Instantiate(itemPrefab);
			row.transform.parent = itemPivot;
			row.transform.localScale = Vector3.one;
			row.transform.Find("Title").GetComponent<UILabel>().text = Language.Get(shopItems[i].Title);
			row.transform.Find("Price").GetComponent<UILabel>().text = shopItems[i].GetFormattedPrice(game.Director.InAppPurchaseManager, game);
			row.transform.Find("Buy").GetComponent<UIEventSender>().payload = i;
			rows.Add(row);
		}
	}

	/// <summary>
	/// Shows the rows of this kind and hides the others.
	/// </summary>
	public void ExpandShopItemType(ShopItemType type)
	{
		expandedType = type;
		Layout();
	}

	/// <summary>
	/// Lays out the rows of the expanded kind from the top, the focused powerup first.
	/// </summary>
	private void Layout()
	{
		int index = 0;
		int focused = -1;
		for (int i = 0; i < rows.Count; i++)
		{
			if (hasFocusPowerup && shopItems[i].Type == ShopItemType.Powerup && shopItems[i].Powerup == focusPowerup)
			{
				focused = i;
				rows[i].SetActive(expandedType == ShopItemType.Powerup);
				rows[i].transform.localPosition = Vector3.zero;
				index++;
			}
		}
		for (int i = 0; i < rows.Count; i++)
		{
			if (i == focused)
			{
				continue;
			}
			bool expanded = shopItems[i].Type == expandedType;
			rows[i].SetActive(expanded);
			if (expanded)
			{
				rows[i].transform.localPosition = new Vector3(0f, -rowHeight * index, 0f);
				index++;
			}
		}
	}

	protected override void OnInitialize(Game game)
	{
		this.game = game;
		CreateRows();
		Layout();
	}

	public void PrepareFocusOnPowerups(PowerupType powerup)
	{
		hasFocusPowerup = true;
		focusPowerup = powerup;
		expandedType = ShopItemType.Powerup;
	}

	/// <summary>
	/// What the kind of item bought does beyond its contents.
	/// </summary>
	private void Purchased(ShopItem item)
	{
		if (item.Type == ShopItemType.Powerup)
		{
			game.Director.GameEventManager.FireEvent(GameEventType.LevelUpPowerup);
			game.Director.GameEventManager.FireEvent(GameEventType.LevelUpSpecificPowerup, 1, false, item.Powerup.ToString());
			FiberCtrl.Pool.Run(AdProviderKiip.ShowPowerLevelUpView(game, item), false);
		}
		else if (item.Type == ShopItemType.SuperBox)
		{
			game.Director.GameEventManager.FireEvent(GameEventType.BuySuperBox);
		}
	}

	private void SectionClicked(UIEvent e)
	{
		ExpandShopItemType((ShopItemType)(int)e.payload);
	}

	private void TabShown()
	{
		Layout();
		hasFocusPowerup = false;
	}
}
