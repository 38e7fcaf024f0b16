/*
 * Describes a playable character and its outfits. Prices and token IDs are looked up in the live
 * configuration by character name or outfit ID, falling back to the serialized values. A default
 * outfit is the configuration's try-out outfit for this character if there is one, otherwise the
 * outfit with the lowest minimum rank. OnInitialize must run before any Outfit.Price read, since
 * outfits reach the configuration only through their back-reference to this definition.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class CharacterDefinition : EntityDefinition<CharacterDefinition>, ITokenizable
{
	// FIELDS
	public string Name;
	public int OriginalCoinPrice;
	public int OriginalBucksPrice;
	public string PartialIAPIdentifier;
	public string SkinName;
	public SpecialAbility Ability;
	public string openGraphObjectIdDev;
	public string openGraphObjectIdProd;
	public string Motto;
	public string tokenID;
	public List<Outfit> Outfits;


	// GETTERS | SETTERS
	public string MottoLocalized
	{
		// The key is the upper-cased name plus _MOTTO, so a name of Sky reads SKY_MOTTO.
		get { return Language.Get( Name.ToUpper() + "_MOTTO" ); }
	}


	public GameObject OutfitSkin { get; set; }

	public PriceDefinition Price
	{
		get
		{
			PriceDefinition priceDefinition = ConfigurationManager.Config.CharacterPrices.GetPrice( Name );
			// An empty PriceDefinition stands in when the character has no configured price, so
			// callers never get null.
			return priceDefinition != null ? priceDefinition : new PriceDefinition();
		}
	}

	public GamePlayerSkin SkinModel { get; set; }


	public string TokenID
	{
		get
		{
			// A configured price's TokenID is returned whenever that price exists; the serialized
			// tokenID is only the fallback, and the setter writes only that fallback.
			if ( ConfigurationManager != null && ConfigurationManager.Config.CharacterPrices != null )
			{
				PriceDefinition priceDefinition = ConfigurationManager.Config.CharacterPrices.GetPrice( Name );

				if ( priceDefinition != null )
				{
					return priceDefinition.TokenID;
				}
			}

			return tokenID;
		}

		set
		{
			tokenID = value;
		}
	}


	// METHODS
	public void ApplyDefaultOutfit( Configuration configuration )
	{
		// Needs at least one outfit, since FindDefaultOutfit returns null when Outfits is empty.
		ApplyOutfit( FindDefaultOutfit( configuration ).ID );
	}


	public void ApplyOutfit( string id )
	{
		// SkinModel must be assigned first; an unknown ID falls back to the lowest-rank outfit
		// through GetOutfitFromID.
		SkinModel.ApplyOutfit( GetOutfitFromID( id ) );
	}


	public bool CanExpire( Configuration configuration )
	{
		// Always false, so HasExpired returns false whatever the configuration holds.
		return false;
	}


	public Outfit FindDefaultOutfit( Configuration configuration )
	{
		if ( configuration != null )
		{
			// A configured try-out outfit takes priority only if its ID matches one of this
			// character's outfits; otherwise the rank search below decides.
			string outfitID = configuration.TryOutOutfits.GetOutfit( Name );

			if ( outfitID != null )
			{
				for ( int i = 0; i < Outfits.Count; ++i )
				{
					if ( Outfits[i].ID == outfitID )
					{
						return Outfits[i];
					}
				}
			}
		}


		// Strict less-than keeps the first outfit among ties: minimum ranks 3, 1, 1 pick the
		// second outfit.
		int lowestMinimumRank = int.MaxValue;
		Outfit defaultOutfit = null;

		for ( int i = 0; i < Outfits.Count; ++i )
		{
			if ( Outfits[i].MinimumRank < lowestMinimumRank )
			{
				lowestMinimumRank = Outfits[i].MinimumRank;
				defaultOutfit = Outfits[i];
			}
		}

		return defaultOutfit;
	}


	public string GetOpenGraphObjectId()
	{
		return openGraphObjectIdProd;
	}


	public Outfit GetOutfitFromID( string id )
	{
		for ( int i = 0; i < Outfits.Count; ++i )
		{
			if ( Outfits[i].ID == id )
			{
				return Outfits[i];
			}
		}

		// No configuration is passed here, so try-outs are ignored and the lowest-rank outfit is
		// returned.
		return FindDefaultOutfit( null );
	}


	public TimeSpan GetTimeToExpire( Configuration configuration )
	{
		// Negative once the local time of the expiry day has passed.
		return DateHelper.GetLocalTimeFromDayID( configuration.TheoExpireDay ) - System.DateTime.Now;
	}


	public bool HasExpired( Configuration configuration )
	{
		if ( !CanExpire( configuration ) )
		{
			return false;
		}

		return DateHelper.GetDayID() >= configuration.TheoExpireDay;
	}


	protected override void OnInitialize()
	{
		for ( int i = 0; i < Outfits.Count; ++i )
		{
			// Outfit.Price reads the configuration through this reference, and the field is
			// NonSerialized, so it is set here rather than stored.
			Outfits[i].definition = this;
		}
	}


	// DATA SUB-STRUCTURES
	[Serializable]
	public class Outfit
	{
		// FIELDS
		public string ID;
		public string Name;
		public string Visual;
		public int OriginalCoinPrice;
		public int OriginalBucksPrice;
		public string PartialIAPIdentifier;
		public int MinimumRank;

		[NonSerialized]
		public CharacterDefinition definition;

		private Texture2D previewTexture;


		// GETTERS | SETTERS
		public PriceDefinition Price
		{
			get
			{
				PriceDefinition priceDefinition = definition.ConfigurationManager.Config.OutfitPrices.GetPrice( ID );
				return priceDefinition != null ? priceDefinition : new PriceDefinition();
			}
		}

		public bool IsFree
		{
			get
			{
				// Free needs both configured prices at zero and no in-app purchase identifier;
				// each Price read repeats the configuration lookup.
				return Price.CoinPrice == 0 && Price.BucksPrice == 0 && string.IsNullOrEmpty( PartialIAPIdentifier );
			}
		}


		// METHODS
		public bool CanBeEquipped( Character character, RankDatabase rankDatabase, Configuration configuration )
		{
			// A try-out outfit can be equipped regardless of rank or purchase; otherwise it must
			// be unlocked and either free or in the bought list.
			if ( CanTryOut ( character.Definition, configuration ) )
			{
				return true;
			}

			if ( !IsUnlocked( character, rankDatabase, configuration ) )
			{
				return false;
			}

			return IsFree || character.BoughtOutfits.Contains( ID );
		}


		public bool CanTryOut( CharacterDefinition characterDefinition, Configuration configuration )
		{
			return configuration != null && configuration.TryOutOutfits.GetOutfit( characterDefinition.Name ) == ID;
		}


		public Texture2D GetPreviewTexture()
		{
			if ( previewTexture == null )
			{
				// If the load finds nothing, the cache stays null and the next call tries again.
				previewTexture = Resources.Load<Texture2D>( "Outfits/" + Visual + "_thumb" );
			}

			return previewTexture;
		}


		public bool IsClaimed( Character character )
		{
			return character.ClaimedOutfits.Contains( ID );
		}


		public bool IsUnlocked( Character character, RankDatabase rankDatabase, Configuration configuration  )
		{
			// Unlocks one rank early: a MinimumRank of 5 passes once GetRank returns 4.
			return CanTryOut ( character.Definition, configuration ) ||  character.GetRank( rankDatabase ) >= ( MinimumRank - 1 );
		}


		public void UnloadPreviewTexture()
		{
			if ( previewTexture != null )
			{
				Resources.UnloadAsset( previewTexture );
				// Clearing the cache makes the next GetPreviewTexture call reload the asset.
				previewTexture = null;
			}
		}
	}
}
