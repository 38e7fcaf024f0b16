using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The player's currency, owned boards and pets, ranks and league types, as the managers keep and
// save them.
public class MetaTests
{
	// Through JSON text and back, as the user settings are saved and loaded.
	static T Reload<T>(T saved)
	{
		return JsonSerializer.HashtableToObject<T>(JsonSerializer.ObjectToHashtable(saved).toJson().hashtableFromJson());
	}

	static BoardDefinition Board(string id, string category)
	{
		BoardDefinition board = new BoardDefinition();
		board.ID = id;
		board.Name = id;
		board.category = category;
		return board;
	}

	[Fact]
	public void CoinsAndBucksEarnedAndSpentReportEachChangeAndAreSaved()
	{
		CurrencyManager currency = new CurrencyManager();
		List<string> changes = new List<string>();
		currency.CoinsChanged += (manager, previous, current) => changes.Add("coins " + previous + ">" + current);
		currency.DiamondsChanged += (manager, previous, current) => changes.Add("bucks " + previous + ">" + current);

		currency.Coins += 2000;
		currency.Coins -= 500;
		currency.Diamonds += 10;

		Assert.Equal(new[] { "coins 0>2000", "coins 2000>1500", "bucks 0>10" }, changes);
		CurrencyManager loaded = Reload(currency);
		Assert.Equal(1500, loaded.Coins);
		Assert.Equal(10, loaded.Diamonds);
	}

	[Fact]
	public void TheLeagueTypeFollowsTheLeagueIdRanges()
	{
		LeagueManager.LeagueState league = new LeagueManager.LeagueState();
		int[] ids = { 0, 19999999, 20000000, 30000000, 40000000 };
		LeagueManager.LeagueType[] types = { LeagueManager.LeagueType.Junior, LeagueManager.LeagueType.Junior, LeagueManager.LeagueType.Bronze, LeagueManager.LeagueType.Silver, LeagueManager.LeagueType.Gold };
		for (int i = 0; i < ids.Length; i++)
		{
			league.LeagueId = ids[i];
			Assert.Equal(types[i], league.LeagueType);
		}

		CloudLeagueResult result = new CloudLeagueResult();
		result.LeagueId = 25000000;
		Assert.Equal(LeagueManager.LeagueType.Bronze, result.LeagueType);
	}

	[Fact]
	public void RanksPastTheListTakeEightMedalsUpToTheMaximum()
	{
		TestSetup.ResetPlayer();
		RankDatabase ranks = new GameObject("Ranks").AddComponent<RankDatabase>();
		ranks.ranks = new List<RankDatabase.Rank>();
		ranks.ranks.Add(new RankDatabase.Rank { medals = 3 });
		ranks.ranks.Add(new RankDatabase.Rank { medals = 5 });
		Character character = new Character();
		int maxedOutEvents = 0;
		character.IsRankMaxedOutChanged += c => maxedOutEvents++;

		Assert.Equal(24, ranks.GetMedalsToReachRank(4));
		character.Medals = 10;
		Assert.Equal(2, character.GetRank(ranks));
		character.Medals = 24;
		Assert.Equal(4, character.GetRank(ranks));

		character.Medals = ranks.GetMedalsToReachRank(Character.MaxRank);
		character.CheckForMaxedOut(ranks);
		Assert.Equal(Character.MaxRank, character.GetRank(ranks));
		Assert.True(character.IsCharacterRankMaxedOutOverall(character.GetRank(ranks)));
		Assert.Equal(1, maxedOutEvents);
	}

	[Fact]
	public void OwnedBoardsKeepTheirCurrentBoardAcrossASave()
	{
		TestSetup.ResetPlayer();
		BoardDatabase database = new GameObject("Boards").AddComponent<BoardDatabase>();
		database.entities.Add(Board("Classic", "NewYork"));
		database.entities.Add(Board("Social Blast", "Special"));
		database.Initialize(new ConfigurationManager(null));
		BoardManager boards = new BoardManager();
		boards.Initialize(database);

		Board classic = boards.Create(database.GetBoardFromName("Classic"));
		Board social = boards.Create(database.GetBoardFromName("Social Blast"));
		Assert.Same(classic, boards.Current);
		boards.Current = social;
		social.Level = 2;

		BoardManager loaded = Reload(boards);
		loaded.Initialize(database);
		Assert.Same(database.GetBoardFromName("Social Blast"), loaded.Current.Definition);
		Assert.Equal(2, loaded.Current.Level);
		Assert.Equal(1, loaded.BoardsOwnedInCategory("NewYork"));
	}

	[Fact]
	public void APetBoughtComesAlongUntilDeselected()
	{
		TestSetup.ResetPlayer();
		PetDatabase database = new GameObject("Pets").AddComponent<PetDatabase>();
		PetDefinition dog = new PetDefinition();
		dog.ID = "Dog";
		dog.Prefab = new GameObject("Dog");
		database.entities.Add(dog);
		database.Initialize(new ConfigurationManager(null));
		PetManager pets = new PetManager();
		pets.Initialize(database);
		Assert.Null(pets.CurrentPet);

		Pet pet = pets.Create(dog);
		Assert.Same(pet, pets.Current);
		Assert.NotNull(pets.CurrentPet);
		Assert.NotSame(dog.Prefab, pets.CurrentPet);

		pets.Current = null;
		Assert.Null(pets.CurrentPet);
		PetManager loaded = Reload(pets);
		loaded.Initialize(database);
		Assert.Null(loaded.Current);
		Assert.Same(dog, loaded.GetEntityFromDefinition(dog).Definition);
	}
}
