using System;
using System.Collections.Generic;

/// <summary>
/// The prizes that apply once a competition has at least MinParticipants scores; Placements[0] is
/// the first place.
/// </summary>
[Serializable]
public class CompetitionPrizeTier
{
	[JsonSerializable( "minParticipants" )]
	public int MinParticipants { get; set; }

	[JsonSerializable( "placements", JsonOption.Container, typeof( CompetitionPlacementPrize ) )]
	public List<CompetitionPlacementPrize> Placements { get; set; }

	/// <summary>
	/// Placement is zero-based; a placement past the list, or below zero, gets no prize (null).
	/// </summary>
	public CompetitionPlacementPrize GetPlacementPrize( int placement )
	{
		if ( Placements == null || placement < 0 || placement >= Placements.Count )
		{
			return null;
		}

		return Placements[placement];
	}
}
