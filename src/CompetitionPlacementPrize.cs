using System;

/// <summary>
/// What one placement of a league or tournament pays.
/// </summary>
[Serializable]
public class CompetitionPlacementPrize
{
	[JsonSerializable( "coins" )]
	public int Coins { get; set; }

	[JsonSerializable( "bucks" )]
	public int Bucks { get; set; }
}
