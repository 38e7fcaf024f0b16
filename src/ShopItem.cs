using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// An item of the shop, from the configuration. A Collection item (a pack) holds amounts of other
/// kinds; buying it adds the coins and bucks among them.
/// </summary>
[Serializable]
public class ShopItem
{
	/// <summary>
	/// One part of a pack: Amount of the Type.
	/// </summary>
	[Serializable]
	public class Content
	{
		[JsonSerializable( "type" )]
		public ShopItemType Type { get; set; }

		[JsonSerializable( "amount" )]
		public int Amount { get; set; }
	}

	/// <summary>
	/// Raised after every purchase, with the type of the item bought.
	/// </summary>
	public static event Action<ShopItemType> ShopItemTypePurchased;


	// GETTERS | SETTERS
	[JsonSerializable( "collection", JsonOption.Container, typeof( Content ) )]
	public List<Content> Collection { get; set; }

	/// <summary>
	/// The powerup a Powerup item levels up.
	/// </summary>
	[JsonSerializable( "powerup" )]
	public PowerupType Powerup { get; set; }

	[JsonSerializable( "price", JsonOption.Embedded )]
	public PriceDefinition Price { get; set; }

	/// <summary>
	/// The localization key of the item's name.
	/// </summary>
	[JsonSerializable( "title" )]
	public string Title { get; set; }

	[JsonSerializable( "type" )]
	public ShopItemType Type { get; set; }


	// METHODS
	public int GetActualCoinPrice( Game game )
	{
		return Price.CoinPrice;
	}


	/// <summary>
	/// The store's price of an in-app item, else the bucks or coin price.
	/// </summary>
	public string GetFormattedPrice( InAppPurchaseManager inAppPurchaseManager, Game game )
	{
		if ( !string.IsNullOrEmpty( Price.IAP ) )
		{
			return inAppPurchaseManager.GetFormattedPrice( Price.IAP );
		}

		return Price.BucksPrice > 0 ? Language.FormatNumber( Price.BucksPrice ) : Language.FormatNumber( GetActualCoinPrice( game ) );
	}


	/// <summary>
	/// Pays through the store for an in-app item, else in coins and bucks when the player has
	/// enough; then adds the contents, saves and raises ShopItemTypePurchased. done gets whether it
	/// was bought.
	/// </summary>
	public IEnumerator Purchase( Game game, Action<bool> done )
	{
		bool success = false;
		CurrencyManager currency = game.Director.UserSettings.Currency;

		if ( !string.IsNullOrEmpty( Price.IAP ) )
		{
			yield return game.Director.InAppPurchaseManager.Purchase( Price.IAP, delegate( bool purchased ) { success = purchased; } );
		}
		else if ( currency.Coins >= GetActualCoinPrice( game ) && currency.Diamonds >= Price.BucksPrice )
		{
			// Only what is spent changes: a currency written unchanged would still be reported.
			if ( GetActualCoinPrice( game ) > 0 )
			{
				currency.Coins -= GetActualCoinPrice( game );
			}
			if ( Price.BucksPrice > 0 )
			{
				currency.Diamonds -= Price.BucksPrice;
			}
			success = true;
		}

		if ( success )
		{
			for ( int i = 0; Collection != null && i < Collection.Count; ++i )
			{
				if ( Collection[i].Type == ShopItemType.Coins )
				{
					currency.Coins += Collection[i].Amount;
				}
				else if ( Collection[i].Type == ShopItemType.Bucks )
				{
					currency.Diamonds += Collection[i].Amount;
				}
			}

			game.SaveUserSettings();

			if ( ShopItemTypePurchased != null )
			{
				ShopItemTypePurchased( Type );
			}
		}

		done( success );
	}
}
