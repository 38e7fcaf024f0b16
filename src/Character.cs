using System;
using System.Collections.Generic;

/// <summary>
/// An owned character: its medals (which give its rank), the outfit it wears, and the outfits
/// bought and claimed (seen once unlocked).
/// </summary>
[Serializable]
public class Character : Entity<Character, CharacterDefinition>
{
	// The highest rank a character can reach.
	public const int MaxRank = 30;

	public event Action<Character> IsRankMaxedOutChanged;


	public Character()
	{
		BoughtOutfits = new List<string>();
		ClaimedOutfits = new List<string>();
	}


	// GETTERS | SETTERS
	[JsonSerializable( "boughtOutfits", JsonOption.Container, typeof( string ) )]
	public List<string> BoughtOutfits { get; set; }

	[JsonSerializable( "claimedOutfits", JsonOption.Container, typeof( string ) )]
	public List<string> ClaimedOutfits { get; set; }

	public CharacterDefinition.Outfit CurrentOutfit
	{
		get { return Definition.GetOutfitFromID( CurrentOutfitID ); }
	}

	[JsonSerializable( "outfit" )]
	public string CurrentOutfitID { get; set; }

	public bool IsRankMaxedOut { get; private set; }

	[JsonSerializable( "medals" )]
	public int Medals { get; set; }


	// METHODS
	/// <summary>
	/// A character with no outfit yet gets the default one (a configured try-out first). The
	/// outfit is put on the skin model once it is loaded.
	/// </summary>
	public void ApplyOutfit( Configuration configuration )
	{
		if ( string.IsNullOrEmpty( CurrentOutfitID ) )
		{
			CurrentOutfitID = Definition.FindDefaultOutfit( configuration ).ID;
		}

		if ( Definition.SkinModel != null )
		{
			Definition.ApplyOutfit( CurrentOutfitID );
		}
	}


	/// <summary>
	/// IsRankMaxedOutChanged is raised only when the state changes.
	/// </summary>
	public void CheckForMaxedOut( RankDatabase rankDatabase )
	{
		bool isMaxedOut = rankDatabase.IsRankResultMaxedOut( rankDatabase.GetRank( Medals, MaxRank ) );

		if ( isMaxedOut != IsRankMaxedOut )
		{
			IsRankMaxedOut = isMaxedOut;

			if ( IsRankMaxedOutChanged != null )
			{
				IsRankMaxedOutChanged( this );
			}
		}
	}


	/// <summary>
	/// Marks the outfit as seen; true only the first time.
	/// </summary>
	public bool ClaimOutfit( string id )
	{
		if ( ClaimedOutfits.Contains( id ) )
		{
			return false;
		}

		ClaimedOutfits.Add( id );
		return true;
	}


	/// <summary>
	/// The locked outfit that unlocks first as the rank grows, or null when all are unlocked.
	/// </summary>
	public CharacterDefinition.Outfit GetNextOutfit( RankDatabase rankDatabase )
	{
		CharacterDefinition.Outfit nextOutfit = null;

		for ( int i = 0; i < Definition.Outfits.Count; ++i )
		{
			CharacterDefinition.Outfit outfit = Definition.Outfits[i];

			if ( !outfit.IsUnlocked( this, rankDatabase, null ) && ( nextOutfit == null || outfit.MinimumRank < nextOutfit.MinimumRank ) )
			{
				nextOutfit = outfit;
			}
		}

		return nextOutfit;
	}


	public int GetRank( RankDatabase rankDatabase )
	{
		return rankDatabase.GetRank( Medals, MaxRank ).rank;
	}


	public bool IsCharacterRankMaxedOutOverall( int rank )
	{
		return rank >= MaxRank;
	}


	/// <summary>
	/// True when an outfit gated by rank is unlocked and not yet claimed.
	/// </summary>
	public bool IsNewOutfitsAvailable( RankDatabase rankDatabase )
	{
		for ( int i = 0; i < Definition.Outfits.Count; ++i )
		{
			CharacterDefinition.Outfit outfit = Definition.Outfits[i];

			if ( outfit.MinimumRank > 0 && outfit.IsUnlocked( this, rankDatabase, null ) && !outfit.IsClaimed( this ) )
			{
				return true;
			}
		}

		return false;
	}
}
