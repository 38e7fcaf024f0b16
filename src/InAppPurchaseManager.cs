using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Buys and restores in-app products through the store's billing. A paid purchase makes the player
/// a paying user; a character's product gives the character at once, a board's is given by the
/// caller, and any other product (a pack) is used up so it can be bought again.
/// </summary>
public class InAppPurchaseManager
{
	private GameDirector director;
	private bool purchaseInProgress;

	public InAppPurchaseManager(GameDirector director)
	{
		this.director = director;
	}

	/// <summary>
	/// The store's price of a product; empty when the store doesn't sell it.
	/// </summary>
	public string GetFormattedPrice(string productId)
	{
		string price = Servers.BillingService.GetPrice(productId);
		return price != null ? price : string.Empty;
	}

	/// <summary>
	/// Asks the store for the product; callback gets whether it was paid. A purchase started while
	/// another runs fails.
	/// </summary>
	public IEnumerator Purchase(string productId, Action<bool> callback)
	{
		if (purchaseInProgress)
		{
			callback(false);
			yield break;
		}
		purchaseInProgress = true;
		yield return null;
		bool paid = Servers.BillingService.Purchase(productId);
		if (paid)
		{
			director.UserSettings.PayingUser = true;
			if (!GiveProduct(productId, false))
			{
				Servers.BillingService.Consume(productId);
			}
			director.UserSettings.Save();
		}
		purchaseInProgress = false;
		callback(paid);
	}

	/// <summary>
	/// Gives back the characters and boards the player has bought and doesn't have; callback gets
	/// whether the store answered.
	/// </summary>
	public IEnumerator RestoreAppPurchases(Action<bool> callback)
	{
		yield return null;
		List<string> owned = Servers.BillingService.GetOwnedProducts();
		foreach (string productId in owned)
		{
			GiveProduct(productId, true);
		}
		if (owned.Count > 0)
		{
			director.UserSettings.PayingUser = true;
		}
		director.UserSettings.Save();
		callback(true);
	}

	/// <summary>
	/// Gives a character's product; with giveBoards also a board's. False when the product is
	/// neither.
	/// </summary>
	private bool GiveProduct(string productId, bool giveBoards)
	{
		InAppProduct product = new InAppProduct();
		product.SynetroInfo = new InAppProduct.ProductInfo();
		product.SynetroInfo.PartialIdentifier = productId;
		if (director.UserSettings.Characters.TryHandleIAPPurchase(director, product))
		{
			return true;
		}
		BoardDefinition board = director.boardDatabase.FindBoardDefinitionWithPartialInAppId(productId);
		if (board == null)
		{
			return false;
		}
		if (giveBoards && director.UserSettings.Boards.GetEntityFromDefinition(board) == null)
		{
			director.UserSettings.Boards.Create(board);
		}
		return true;
	}
}
