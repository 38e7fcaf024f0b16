using System.Collections.Generic;


public class BoardManager : EntityManager<BoardDefinition, Board>
{
	// GETTERS | SETTERS
	[JsonSerializable( "entities", JsonOption.Container, typeof( Board ) )]
	public override List<Board> Entities
	{
		get { return entities; }
		set { entities = value; }
	}


	// METHODS
	/// <summary>
	/// True when every board of the unlocked categories is owned and at its highest level. A
	/// category is unlocked when it is no theme, or a theme the player owns.
	/// </summary>
	public bool AreAllBoardsMaxedOutInUnlockedCategories( BoardDatabase boardDatabase, TravelManager travel )
	{
		for ( int i = 0; i < boardDatabase.entities.Count; ++i )
		{
			BoardDefinition boardDefinition = boardDatabase.entities[i];
			ThemeTypes theme;

			if ( ThemeLocalizations.TryGetThemeFromID( boardDefinition.category, out theme ) && !travel.IsThemeOwned( theme ) )
			{
				continue;
			}

			Board board = GetEntityFromDefinition( boardDefinition );

			if ( board == null || boardDatabase.GetUpgradePrice( boardDefinition.rarity, board.Level ) > 0 )
			{
				return false;
			}
		}

		return true;
	}


	public int BoardsOwnedInCategory( string category )
	{
		int count = 0;

		for ( int i = 0; i < entities.Count; ++i )
		{
			if ( entities[i].Definition.category == category )
			{
				count++;
			}
		}

		return count;
	}


	/// <summary>
	/// The bonus the owned boards of boardDefinition's category and bonus kind give together, each
	/// at its level.
	/// </summary>
	public float GetModifierValueOfType( Game game, BoardDefinition boardDefinition )
	{
		float total = 0f;

		for ( int i = 0; i < entities.Count; ++i )
		{
			BoardDefinition owned = entities[i].Definition;

			if ( owned.category == boardDefinition.category && owned.boardType.ModifierType == boardDefinition.boardType.ModifierType )
			{
				total += owned.GetModifierValue( game, entities[i].Level );
			}
		}

		return total;
	}


	/// <summary>
	/// While the current board can still level up, gives false with it and its level-up price.
	/// Otherwise gives true with the first board of its category that is not owned and sells for
	/// coins or bucks, and that board's price; boardDefinition stays null when there is none.
	/// </summary>
	public bool TryFindNextBuyableBoard( Board current, BoardDatabase boardDatabase, out Board board, out int nextBoardPrice, out BoardDefinition boardDefinition )
	{
		board = current;
		boardDefinition = null;
		nextBoardPrice = boardDatabase.GetUpgradePrice( current.Definition.rarity, current.Level );

		if ( nextBoardPrice > 0 )
		{
			return false;
		}

		List<BoardDefinition> boards = boardDatabase.GetBoardsInCategory( current.Definition.category );

		for ( int i = 0; i < boards.Count; ++i )
		{
			PriceDefinition price = boards[i].Price;

			if ( GetEntityFromDefinition( boards[i] ) == null && ( price.CoinPrice > 0 || price.BucksPrice > 0 ) )
			{
				boardDefinition = boards[i];
				nextBoardPrice = price.CoinPrice > 0 ? price.CoinPrice : price.BucksPrice;
				break;
			}
		}

		return true;
	}
}
