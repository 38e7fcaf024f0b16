/*
 * Configuration entry, read from JSON, that gives coin and bucks prices for a character name and a
 * rank.
 */
using System;


// ConfigDef
[Serializable]
public class CharacterRankGatePrice
{
	// GETTERS | SETTERS
	[JsonSerializable( "rank" )]
	public int Rank { get; set; }

	[JsonSerializable( "character" )]
	public string Character { get; set; }

	[JsonSerializable( "coinprice" )]
	public int CoinPrice { get; set; }

	[JsonSerializable( "bucksprice" )]
	public int BucksPrice { get; set; }
}
