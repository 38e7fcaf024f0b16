using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static TestSetup;

// The player's currency, owned boards and pets, ranks and league types, as the Game prefab's
// GameDirector keeps and saves them.
public class MetaTests
{
	// J29: coins and bucks earned and spent report each change and are saved.
	[Fact]
	public void CoinsAndBucksEarnedAndSpentReportEachChangeAndAreSaved()
	{
		GameDirector director = LoadDirector();
		CurrencyManager currency = director.UserSettings.Currency;
		int coins = currency.Coins;
		int bucks = currency.Diamonds;
		List<string> changes = new List<string>();
		currency.CoinsChanged += (manager, previous, current) => changes.Add("coins " + previous + ">" + current);
		currency.DiamondsChanged += (manager, previous, current) => changes.Add("bucks " + previous + ">" + current);

		currency.Coins += 2000;
		currency.Coins -= 500;
		currency.Diamonds += 10;

		Assert.Equal(new[] { "coins " + coins + ">" + (coins + 2000), "coins " + (coins + 2000) + ">" + (coins + 1500), "bucks " + bucks + ">" + (bucks + 10) }, changes);
		currency = Relaunch(director).UserSettings.Currency;
		Assert.Equal(coins + 1500, currency.Coins);
		Assert.Equal(bucks + 10, currency.Diamonds);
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

	// J27: each step of missions (three medals, as the rank bar shows) ranks the character up once,
	// up to the maximum rank, where the character is maxed out once.
	[Fact]
	public void EachStepOfMedalsIsOneRankUpToTheMaximum()
	{
		GameDirector director = LoadDirector();
		RankDatabase ranks = director.rankDatabase;
		Character character = director.UserSettings.Characters.Current;
		int steps = director.UserSettings.Travel.RankSteps;
		int maxedOutEvents = 0;
		character.IsRankMaxedOutChanged += c => maxedOutEvents++;

		for (int rank = 1; rank <= Character.MaxRank; rank++)
		{
			character.Medals = rank * steps - 1;
			Assert.Equal(rank - 1, character.GetRank(ranks));
			character.Medals = rank * steps;
			Assert.Equal(rank, character.GetRank(ranks));
		}
		character.CheckForMaxedOut(ranks);
		Assert.True(character.IsCharacterRankMaxedOutOverall(character.GetRank(ranks)));
		Assert.Equal(1, maxedOutEvents);
	}

	// J9, J27: a character's rank raises the score of his runs by 10% a rank.
	[Fact]
	public void ARankRaisesTheRunsScoreByTenPercentARank()
	{
		Game game = TestSetup.BootToMainMenu();
		game.Director.UserSettings.Characters.Current.Medals = 2 * game.Director.UserSettings.Travel.RankSteps;
		TestSetup.Tap("Play");
		Player.Run(1f);
		int score = game.Session.ScoreDisplayValue;
		game.Session.GiveScore(100);
		Assert.Equal(score + 120, game.Session.ScoreDisplayValue);
	}

	[Fact]
	public void OwnedBoardsKeepTheirCurrentBoardAcrossASave()
	{
		GameDirector director = LoadDirector();
		BoardManager boards = director.UserSettings.Boards;
		int owned = boards.BoardsOwnedInCategory("NewYork");
		Board social = boards.Create(director.boardDatabase.GetBoardFromName("Social Blast"));
		boards.Current = social;
		social.Level = 2;

		boards = Relaunch(director).UserSettings.Boards;
		Assert.Equal("Social Blast", boards.Current.Definition.Name);
		Assert.Equal(2, boards.Current.Level);
		Assert.Equal(owned, boards.BoardsOwnedInCategory("NewYork"));
	}

	[Fact]
	public void APetBoughtComesAlongUntilDeselected()
	{
		GameDirector director = LoadDirector();
		PetManager pets = director.UserSettings.Pets;
		PetDefinition dog = director.petDatabase.entities.Find(p => p.ID == "Dog");
		Assert.Null(pets.CurrentPet);

		Pet pet = pets.Create(dog);
		Assert.Same(pet, pets.Current);
		Assert.NotNull(pets.CurrentPet);
		Assert.NotSame(dog.Prefab, pets.CurrentPet);

		pets.Current = null;
		Assert.Null(pets.CurrentPet);
		director = Relaunch(director);
		pets = director.UserSettings.Pets;
		Assert.Null(pets.Current);
		Assert.NotNull(pets.GetEntityFromDefinition(director.petDatabase.entities.Find(p => p.ID == "Dog")));
	}

	// J26: every mission's title and description read whole: no key left in brackets, no blank
	// where its data goes (the lucky spin names its city).
	[Fact]
	public void EveryMissionReadsWhole()
	{
		GameDirector director = LoadDirector();
		List<MissionDefinition> missions = new List<MissionDefinition>(director.missionDatabase.missions);
		missions.AddRange(director.missionDatabase.travelMissions);
		foreach (MissionDefinition mission in missions)
		{
			string text = mission.FormattedTitle(director.Game) + " " + mission.FormattedDescription(director.Game);
			Assert.DoesNotContain("[", text);
			Assert.False(text.EndsWith(" "), text);
		}
	}
}
