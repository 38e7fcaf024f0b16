/*
 * Keeps the player's owned characters. It rewires the maxed-out listener whenever the current
 * character changes and applies an outfit to each newly created character.
 * SetMissionAndGameEventManagers must be called first, since those hooks and
 * TryGetRankOfCharacterType read the rank database and configuration manager it stores. It also
 * answers rank queries across owned characters and grants characters bought through in-app
 * purchases.
 */
using System.Collections.Generic;
using UnityEngine;


public class CharacterManager : EntityManager<CharacterDefinition, Character>
{
	public delegate void CharacterRankedUpHandler( Character character, int currentRank );
	public event CharacterRankedUpHandler CharacterRankedUp;


	private ConfigurationManager configurationManager;
	private GameEventManager gameEventManager;
	private MissionDatabase missionDatabase;
	private RankDatabase rankDatabase;


	// GETTERS | SETTERS
	[JsonSerializable( "entities", JsonOption.Container, typeof( Character ) )]
	public override List<Character> Entities
	{
		get { return entities; }
		set { entities = value; }
	}


	// EVENT LINKS
	private void CharacterMaxedOutChanged( Character character )
	{
	}


	// METHODS
	protected override void CurrentChanged( Character current, Character old )
	{
		if ( old != null )
		{
			// Detaching from the previous character stops it from calling the handler once it is
			// no longer current.
			old.IsRankMaxedOutChanged -= CharacterMaxedOutChanged;
		}

		if ( current != null )
		{
			// The maxed-out state is refreshed before subscribing, and the handler then runs once
			// so the new character is handled without waiting for a change event.
			current.CheckForMaxedOut( rankDatabase );
			current.IsRankMaxedOutChanged += CharacterMaxedOutChanged;
			CharacterMaxedOutChanged( current );
		}
	}


	protected override void EntityCreated( Character entity )
	{
		entity.ApplyOutfit(configurationManager.Config);
	}


	public int GetMaximumRankOfAnyCharacter( RankDatabase rankDatabase )
	{
		// Starts at zero, so with no characters the result is 0.
		int highestRank = 0;

		for ( int i = 0; i < entities.Count; ++i )
		{
			highestRank = Mathf.Max( highestRank, entities[i].GetRank( rankDatabase ) );
		}

		return highestRank;
	}


	public void InvokeCharacterRankedUp( Character character, int currentRank )
	{
		if ( CharacterRankedUp != null )
		{
			CharacterRankedUp( character, currentRank );
		}
	}


	public bool IsAnyCharacterMaxedOut( RankDatabase rankDatabase )
	{
		for ( int i = 0; i < entities.Count; ++i )
		{
			int rank = entities[i].GetRank( rankDatabase );

			if ( entities[i].IsCharacterRankMaxedOutOverall( rank ) )
			{
				return true;
			}
		}

		return false;
	}


	public void SetMissionAndGameEventManagers( MissionDatabase missionDatabase, GameEventManager gameEventManager, RankDatabase rankDatabase, ConfigurationManager configurationManager )
	{
		this.missionDatabase = missionDatabase;
		this.gameEventManager = gameEventManager;
		this.rankDatabase = rankDatabase;
		this.configurationManager = configurationManager;
	}


	public bool TryGetRankOfCharacterType( CharacterType characterType, out int rank )
	{
		// Rank stays 0 when no owned character's skin model has the requested type; only the first
		// match counts.
		rank = 0;

		for ( int i = 0; i < entities.Count; ++i )
		{
			if ( entities[i].Definition.SkinModel.characterType == characterType )
			{
				rank = entities[i].GetRank( rankDatabase );
				return true;
			}
		}

		return false;
	}


	public bool TryHandleIAPPurchase( GameDirector director, InAppProduct product )
	{
		foreach ( CharacterDefinition characterDefinition in director.characterDatabase.entities )
		{
			if ( characterDefinition.PartialIAPIdentifier == product.SynetroInfo.PartialIdentifier )
			{
				// Returns true even when the character is already owned, so the product counts as
				// handled and no duplicate is made; a new character becomes current and settings
				// are saved at once.
				if ( director.UserSettings.Characters.GetEntityFromDefinition( characterDefinition ) == null )
				{
					director.Analytics.LogCharacterPurchased( characterDefinition.Name );
					director.UserSettings.Characters.Current = director.UserSettings.Characters.Create( characterDefinition );
					director.UserSettings.Save();
				}

				return true;
			}
		}

		return false;
	}
}
