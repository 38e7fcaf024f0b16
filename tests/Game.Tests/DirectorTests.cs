using UnityEngine;
using Xunit;

public class DirectorTests
{
	// The Game prefab as the game's start loads it, in a fresh player.
	static GameDirector LoadDirector()
	{
		TestSetup.ResetPlayer();
		return StartDirector();
	}

	static GameDirector StartDirector()
	{
		GameObject game = (GameObject)Object.Instantiate(Resources.Load("Game"));
		return game.GetComponent<GameDirector>();
	}

	// Saves, reloads the prefs from the save folder as a new launch does, and starts again.
	static GameDirector Relaunch(GameDirector director)
	{
		director.UserSettings.Save();
		Player.Reset();
		return StartDirector();
	}

	static Mission ActiveMission(MissionManager missions, string id)
	{
		return missions.ActiveMissions.Find(m => m.ID == id);
	}

	[Fact]
	public void MissionsCountGameEventsAndReportCompletion()
	{
		GameDirector director = LoadDirector();
		Mission completed = null;
		director.UserSettings.Missions.MissionComplete += (manager, mission) => completed = mission;

		director.GameEventManager.FireEvent(GameEventType.PickupShield);
		director.GameEventManager.FireEvent(GameEventType.PickupShield, 2);

		Mission shield = ActiveMission(director.UserSettings.Missions, "PickupShield3");
		Assert.True(shield.IsComplete);
		Assert.Same(shield, completed);
		Assert.Equal(3, director.UserSettings.Achievements.ActiveMissions.Count);
		Assert.Equal(3, director.UserSettings.DailyEvent.ActiveMissions.Count);
	}

	[Fact]
	public void DieAtMissionCountsOnlyInsideGoalWindow()
	{
		GameDirector director = LoadDirector();
		Mission dieAt = ActiveMission(director.UserSettings.Missions, "DieAt500");

		director.GameEventManager.FireEvent(GameEventType.DieAt, 601, true);
		Assert.Equal(0, dieAt.Progress);
		director.GameEventManager.FireEvent(GameEventType.DieAt, 600, true);
		Assert.True(dieAt.IsComplete);
	}

	[Fact]
	public void ClaimedMissionsMoveTravelOn()
	{
		GameDirector director = LoadDirector();
		MissionManager missions = director.UserSettings.Missions;
		foreach (Mission mission in missions.ActiveMissions)
		{
			mission.Complete(false);
			mission.IsClaimed = true;
		}
		Assert.True(director.UserSettings.Travel.IsRankComplete);

		director.UserSettings.Travel.InvokeProgress(10);

		Assert.NotNull(ActiveMission(missions, "DieAt1000"));
		Assert.Equal(0, director.UserSettings.Travel.RankProgress);
	}

	[Fact]
	public void CharacterRanksUpWithMedals()
	{
		GameDirector director = LoadDirector();
		Character character = director.UserSettings.Characters.Current;
		int rank = character.GetRank(director.rankDatabase);

		character.Medals += director.rankDatabase.GetMedalsToReachRank(rank + 1);

		Assert.Equal(rank + 1, director.UserSettings.Characters.GetMaximumRankOfAnyCharacter(director.rankDatabase));
	}

	[Fact]
	public void TokenDailyCapStopsRunSpawns()
	{
		GameDirector director = LoadDirector();
		director.ConfigurationManager.UpdateConfiguration("{\"tokens\":[{\"id\":\"MiaToken\",\"amount\":5,\"maxTokensPerDay\":2,\"guaranteedTokenAfterHours\":0,\"probabilitytiers\":[{\"amountLimit\":0,\"chance\":0}]}]}");
		TokenManager tokens = director.UserSettings.Tokens;

		tokens.IncrementToken("MiaToken", 1);
		tokens.BeginRun(null);
		Assert.Equal("MiaToken", tokens.TokenThisRun.ID);

		tokens.PickupToken();
		tokens.BeginRun(null);
		Assert.Null(tokens.TokenThisRun);
		Assert.Equal(2, tokens.GetTokenLevel("MiaToken"));
	}

	[Fact]
	public void TokenGuaranteedDropNeedsWaitAfterLastGain()
	{
		GameDirector director = LoadDirector();
		TokenManager tokens = director.UserSettings.Tokens;
		director.ConfigurationManager.UpdateConfiguration("{\"tokens\":[{\"id\":\"MiaToken\",\"amount\":5,\"guaranteedTokenAfterHours\":1,\"probabilitytiers\":[{\"amountLimit\":0,\"gearboxChance\":0}]}]}");
		tokens.IncrementToken("MiaToken", 1);
		Assert.Null(tokens.FindRandomGearboxToken());

		director.ConfigurationManager.UpdateConfiguration("{\"tokens\":[{\"id\":\"MiaToken\",\"amount\":5,\"guaranteedTokenAfterHours\":0,\"probabilitytiers\":[{\"amountLimit\":0,\"gearboxChance\":0}]}]}");
		Assert.Equal("MiaToken", tokens.FindRandomGearboxToken().ID);
	}

	[Fact]
	public void CurrencyChangesReportAndPersist()
	{
		GameDirector director = LoadDirector();
		int reported = -1;
		director.UserSettings.Currency.CoinsChanged += (manager, previous, current) => reported = current - previous;

		director.UserSettings.Currency.Coins += 250;

		Assert.Equal(250, reported);
		Assert.Equal(250, Relaunch(director).UserSettings.Currency.Coins);
	}

	[Fact]
	public void OwnedBoardsCharactersAndPetsPersist()
	{
		GameDirector director = LoadDirector();
		Assert.Equal("Matt", director.UserSettings.Characters.Current.Definition.Name);
		BoardManager boards = director.UserSettings.Boards;
		boards.Current = boards.Create(director.boardDatabase.GetBoardFromName("Social Blast"));
		director.UserSettings.Pets.Current = director.UserSettings.Pets.Create(director.petDatabase.Get("Dog"));

		director = Relaunch(director);

		Assert.Equal("Social Blast", director.UserSettings.Boards.Current.Definition.Name);
		Assert.Equal(2, director.UserSettings.Boards.Entities.Count);
		Assert.Equal("Dog", director.UserSettings.Pets.Current.Definition.ID);
	}

	[Fact]
	public void BoughtThemeStaysOwned()
	{
		GameDirector director = LoadDirector();
		Assert.True(director.UserSettings.Travel.BuyTheme(ThemeTypes.Rio));

		Assert.True(Relaunch(director).UserSettings.Travel.IsThemeOwned(ThemeTypes.Rio));
	}

	[Fact]
	public void ParticipationRewardWaitsForClaimAfterRuns()
	{
		ParticipationRewardManager rewards = LoadDirector().UserSettings.LeagueParticipationRewards;
		for (int i = 0; i < 4; i++)
		{
			rewards.MarkRun();
		}

		Assert.Equal(3, rewards.Runs);
		Assert.True(rewards.IsThereAnythingThatNeedsClaiming());
		rewards.SetClaimedRun(3);
		Assert.False(rewards.IsThereAnythingThatNeedsClaiming());
	}

	[Fact]
	public void DailyLoginCountsOncePerDay()
	{
		GameDirector director = LoadDirector();
		Assert.True(director.DailyLoginManager.MarkLogin());
		Assert.False(director.DailyLoginManager.MarkLogin());
		Configuration config = director.ConfigurationManager.Config;
		Assert.False(director.FacebookLoginNagManager.MarkRun(config.LoginNagEveryNthRun, config.LoginNagMinInterval, config.LoginNagMaxTimes));
	}

	[Fact]
	public void SettingsAndWelcomeFlagsSurviveReload()
	{
		GameDirector director = LoadDirector();
		director.UserSettings.Settings.SoundsEnabled = false;
		director.UserSettings.Welcome.WelcomeShown = true;
		director.UserSettings.TutorialActive = false;

		director = Relaunch(director);

		Assert.False(GameDirector.StaticUserSettings.Settings.SoundsEnabled);
		Assert.True(director.UserSettings.Settings.MusicEnabled);
		Assert.True(director.UserSettings.Welcome.WelcomeShown);
		Assert.False(director.UserSettings.TutorialActive);
	}

	[Fact]
	public void AttentionIsWantedUntilMarked()
	{
		GameDirector director = LoadDirector();
		Assert.True(director.UserSettings.Attention.GroupNeedsAttention(null, "WorldTournament"));
		director.UserSettings.Attention.MarkAttention(null, "WorldTournament");

		director = Relaunch(director);

		Assert.False(director.UserSettings.Attention.GroupNeedsAttention(null, "WorldTournament"));
		Assert.True(director.UserSettings.Attention.GroupNeedsAttention(null, "FriendTournament"));
	}
}
