using System;
using System.Collections.Generic;

/// <summary>
/// The prize tiers of one league type, or of the friend tournament, in ascending MinParticipants
/// order.
/// </summary>
[Serializable]
public class CompetitionPrizes
{
	[JsonSerializable( "tiers", JsonOption.Container, typeof( CompetitionPrizeTier ) )]
	public List<CompetitionPrizeTier> Tiers { get; set; }

	/// <summary>
	/// Picks the last tier whose MinParticipants is at or below participants; below every tier
	/// the first is used, and null comes back only when there are no tiers.
	/// </summary>
	public CompetitionPrizeTier GetPrizeTier( int participants )
	{
		if ( Tiers == null || Tiers.Count == 0 )
		{
			return null;
		}

		for ( int i = Tiers.Count - 1; i >= 0; i-- )
		{
			if ( participants >= Tiers[i].MinParticipants )
			{
				return Tiers[i];
			}
		}

		return Tiers[0];
	}
}
