using System;
using System.Collections.Generic;
using UnityEngine;

public class BoardDatabase : EntityDatabase<BoardDefinition>
{
	/// <summary>
	/// The coin price of each level-up of a rarity: prices[0] takes a board from level 0 to 1.
	/// </summary>
	[Serializable]
	public class UpgradePrices
	{
		public List<int> prices;
	}

	// Indexed by BoardDefinition.rarity.
	public List<UpgradePrices> upgradePrices = new List<UpgradePrices>();


	// METHODS
	public int BoardsInCategory( string category )
	{
		return GetBoardsInCategory( category ).Count;
	}


	public BoardDefinition FindBoardDefinitionWithPartialInAppId( string partialInAppId )
	{
		for ( int i = 0; i < entities.Count; ++i )
		{
			if ( entities[i].PartialIAPIdentifier == partialInAppId )
			{
				return entities[i];
			}
		}

		return null;
	}


	public BoardDefinition GetBoardFromName( string name )
	{
		for ( int i = 0; i < entities.Count; ++i )
		{
			if ( entities[i].Name == name )
			{
				return entities[i];
			}
		}

		return null;
	}


	/// <summary>
	/// The boards of a category in database order.
	/// </summary>
	public List<BoardDefinition> GetBoardsInCategory( string category )
	{
		List<BoardDefinition> boards = new List<BoardDefinition>();

		for ( int i = 0; i < entities.Count; ++i )
		{
			if ( entities[i].category == category )
			{
				boards.Add( entities[i] );
			}
		}

		return boards;
	}


	/// <summary>
	/// The largest total bonus of this kind the boards of boardDefinition's category can give,
	/// every one of them owned and at its highest level.
	/// </summary>
	public float GetModifierTotalOfType( Game game, BoardDefinition boardDefinition, ModifierPackage.ModifierType modifierType )
	{
		float total = 0f;
		List<BoardDefinition> boards = GetBoardsInCategory( boardDefinition.category );

		for ( int i = 0; i < boards.Count; ++i )
		{
			if ( boards[i].boardType.ModifierType == modifierType )
			{
				total += boards[i].GetModifierValue( game, GetMaxLevel( boards[i].rarity ) );
			}
		}

		return total;
	}


	private int GetMaxLevel( int rarity )
	{
		return rarity >= 0 && rarity < upgradePrices.Count ? upgradePrices[rarity].prices.Count : 0;
	}


	/// <summary>
	/// The coin price of taking a board of this rarity from level to level + 1; 0 when it is at
	/// its highest level.
	/// </summary>
	public int GetUpgradePrice( int rarity, int level )
	{
		if ( level < 0 || level >= GetMaxLevel( rarity ) )
		{
			return 0;
		}

		return upgradePrices[rarity].prices[level];
	}


	/// <summary>
	/// Pays the level-up in coins and raises the board's level, saves, and shows the level-up
	/// view. done gets false, and nothing changes, when the board is at its highest level or the
	/// coins are short.
	/// </summary>
	public void UpgradeBoard( Game game, Board board, Action<bool> done )
	{
		int price = GetUpgradePrice( board.Definition.rarity, board.Level );
		CurrencyManager currency = game.Director.UserSettings.Currency;

		if ( price <= 0 || currency.Coins < price )
		{
			done( false );
			return;
		}

		currency.Coins -= price;
		board.Level++;
		game.SaveUserSettings();
		game.Director.GameEventManager.FireEvent( GameEventType.LevelUpBoard );
		FiberCtrl.Pool.Run( AdProviderKiip.ShowBoardLevelUpView( game, board, price ), false );
		done( true );
	}
}
