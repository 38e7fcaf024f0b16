using System;
using System.Collections.Generic;

/// <summary>
/// A price in coins, bucks or an in-app purchase. A sale price above zero replaces the normal one
/// and puts the item on sale.
/// </summary>
[Serializable]
public class PriceDefinition
{
	/// <summary>
	/// The name of what is priced (a theme, character or outfit ID), as GetPrice looks it up.
	/// </summary>
	[JsonSerializable( "id" )]
	public string ID { get; set; }

	[JsonSerializable( "coinprice" )]
	public int NormalCoinPrice { get; set; }

	[JsonSerializable( "bucksprice" )]
	public int NormalBucksPrice { get; set; }

	[JsonSerializable( "salecoinprice" )]
	public int SaleCoinPrice { get; set; }

	[JsonSerializable( "salebucksprice" )]
	public int SaleBucksPrice { get; set; }

	/// <summary>
	/// The in-app product's partial identifier; empty when the price is paid in coins or bucks.
	/// </summary>
	[JsonSerializable( "iap" )]
	public string IAP { get; set; }

	[JsonSerializable( "tokenID" )]
	public string TokenID { get; set; }

	public bool IsOnSale
	{
		get { return SaleCoinPrice > 0 || SaleBucksPrice > 0; }
	}

	public int CoinPrice
	{
		get { return IsOnSale ? SaleCoinPrice : NormalCoinPrice; }
	}

	public int BucksPrice
	{
		get { return IsOnSale ? SaleBucksPrice : NormalBucksPrice; }
	}
}

public static class PriceDefinitionExtensions
{
	/// <summary>
	/// Returns the first price with this ID. A null list or no match gives null.
	/// </summary>
	public static PriceDefinition GetPrice( this List<PriceDefinition> list, string id )
	{
		if ( list != null )
		{
			for ( int i = 0; i < list.Count; i++ )
			{
				if ( list[i].ID == id )
				{
					return list[i];
				}
			}
		}

		return null;
	}
}
