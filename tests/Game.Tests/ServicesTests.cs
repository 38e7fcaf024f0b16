using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Servers;
using UnityEngine;
using Xunit;

public class ServicesTests
{
	// A fresh player and fresh services, and the Game prefab as the game's start loads it.
	static GameDirector LoadDirector()
	{
		ResetServices();
		TestSetup.ResetPlayer();
		GameObject game = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Game"));
		GameDirector director = game.GetComponent<GameDirector>();
		Player.Run(0.2f);
		return director;
	}

	internal static void ResetServices()
	{
		GameServer.Reset();
		FacebookService.Reset();
		BillingService.Reset();
		PushService.Reset();
		AnalyticsService.Reset();
		SocialShareService.Reset();
	}

	static void Run(IEnumerator work)
	{
		FiberCtrl.Pool.Run(work);
		Player.Run(0.5f);
	}

	// A friend who plays already, then the player logs in with Facebook.
	internal static string LogInWithFriend(GameDirector director)
	{
		string friend = FacebookService.AddPerson("Anna Lee", "female");
		FacebookService.SetInstalled(friend);
		Hashtable registration = new Hashtable();
		registration["facebookId"] = friend;
		registration["displayName"] = "Anna Lee";
		string friendCloudId = (string)((Hashtable)GameServer.Call("http://127.0.0.1:8080/users/register", registration)["user"])["_id"];
		string me = FacebookService.AddPerson("Bob Stone", "male");
		FacebookService.MakeFriends(me, friend);
		FacebookService.SignInAs(me);
		Run(FacebookUtils.EnsureLoggedInAndUserRegistered(director.Game, director.FacebookClient, director.CloudClient));
		return friendCloudId;
	}

	// J43: a Facebook login signs in on the game's server with the friends who play, and their
	// portraits load.
	[Fact]
	public void FacebookLoginSignsInWithFriendsAndPortraits()
	{
		GameDirector director = LoadDirector();
		LogInWithFriend(director);

		Assert.True(director.FacebookClient.IsSessionValid);
		Assert.Equal("Bob Stone", director.CloudClient.CachedMe.DisplayName);
		Assert.Equal("Anna Lee", director.CloudClient.CachedFriends[0].DisplayName);
		Texture2D portrait = null;
		Run(director.FacebookClient.LoadPortrait(director.CloudClient.CachedFriends[0].FacebookId, (e, t) => portrait = t));
		Assert.NotNull(portrait);
	}

	[Fact]
	public void FriendTournamentRanksSubmittedScoresWithFriends()
	{
		GameDirector director = LoadDirector();
		string friend = LogInWithFriend(director);
		Hashtable score = new Hashtable();
		score["userId"] = friend;
		score["leaderboard"] = 0;
		score["score"] = 900;
		GameServer.Call("http://127.0.0.1:8080/tournaments/submit", score);

		director.TournamentManager.SubmitScore(500);
		Player.Run(0.5f);
		director.TournamentManager.SetActiveLeaderboard(0);
		Player.Run(0.5f);

		List<CloudScore> scores = director.TournamentManager.ActiveTournament.Scores;
		Assert.Equal(new[] { 900, 500 }, scores.ConvertAll(s => s.Score).ToArray());
		Assert.Equal(friend, director.TournamentManager.GetFirstFriendScoreBetterThan(500).UserId);
	}

	[Fact]
	public void LeagueEndsWithResultsAndNotification()
	{
		GameDirector director = LoadDirector();
		LogInWithFriend(director);
		director.LeagueManager.SetActiveLeaderboard(0);
		director.LeagueManager.SubmitScore(300);
		Player.Run(0.5f);
		Assert.Equal(LeagueManager.LeagueType.Junior, director.LeagueManager.ActiveLeague.LeagueType);
		Assert.True(PushService.Scheduled.ContainsKey("leagueEnded"));

		bool ended = false;
		director.LeagueManager.PendingLeagueResultsAvailable += () => ended = true;
		GameServer.EndLeaguePeriod();
		Run(director.LeagueManager.UpdateActiveLeagueCr());

		Assert.True(ended);
		Assert.Equal(1, director.LeagueManager.PendingResults.Results[0].Place);
	}

	// J34: a player who hasn't logged in gets a league for his device: after a run, the league's
	// page shows him in it, first and marked as himself, with the run's score.
	[Fact]
	public void APlayerNotLoggedInGetsALeague()
	{
		ResetServices();
		Game game = TestSetup.BootToMainMenu();
		DirectorTests.PlayARun(game);
		TestSetup.Tap("TournamentTab");
		Player.Run(1f);

		Assert.False(game.Director.FacebookClient.IsSessionValid);
		MainMenuScoreBoardItem[] rows = game.GameMenu.GetView<MainMenuView>().tabs.GetTab<MainMenuTournamentTab>().league.scoreBoard.grid.GetComponentsInChildren<MainMenuScoreBoardItem>();
		Assert.Single(rows);
		Assert.Equal("1", rows[0].rankLabel.text);
		Assert.Equal("Me", rows[0].nameLabel.text);
		Assert.Equal(Language.FormatNumber(game.Session.ScoreDisplayValue), rows[0].scoreLabel.text);
		Assert.True(rows[0].backgroundYou.activeSelf);
	}

	// J33: the game server keeps its data in its folder, so once it has restarted a player of
	// another save folder, logged in as a friend from the Facebook data, meets the first there.
	[Fact]
	public void PlayersOfTwoSaveFoldersMeetThroughTheServersFolder()
	{
		string folder = Path.Combine(Path.GetTempPath(), "game-server-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		File.WriteAllText(Path.Combine(folder, "facebook.json"), "{\"people\": [{\"id\": \"1\", \"name\": \"Anna Lee\"}, {\"id\": \"2\", \"name\": \"Bob Stone\"}], \"friends\": [[\"1\", \"2\"]], \"login\": \"1\"}");
		Environment.SetEnvironmentVariable("GAME_SERVER_DIR", folder);
		Environment.SetEnvironmentVariable("FACEBOOK_DATA", Path.Combine(folder, "facebook.json"));
		try
		{
			GameDirector anna = LoadDirector();
			Run(FacebookUtils.EnsureLoggedInAndUserRegistered(anna.Game, anna.FacebookClient, anna.CloudClient));
			anna.TournamentManager.SubmitScore(700);
			Player.Run(0.5f);
			Environment.SetEnvironmentVariable("GAME_SERVER_DIR", null);
			GameServer.Reset();
			Environment.SetEnvironmentVariable("GAME_SERVER_DIR", folder);

			GameDirector bob = TestSetup.LoadDirector();
			FacebookService.SignInAs("2");
			Run(FacebookUtils.EnsureLoggedInAndUserRegistered(bob.Game, bob.FacebookClient, bob.CloudClient));

			Assert.Equal("Anna Lee", bob.CloudClient.CachedFriends[0].DisplayName);
			Assert.Equal(700, bob.TournamentManager.ActiveTournament.Scores[0].Score);
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_SERVER_DIR", null);
			Environment.SetEnvironmentVariable("FACEBOOK_DATA", null);
			ResetServices();
		}
	}

	// J30, J42, J48: a character's purchase is given only once the store has been paid, becomes the
	// current character, once, and is logged.
	[Fact]
	public void PurchaseNeedsPaymentThenGivesCharacterAndLogsIt()
	{
		GameDirector director = LoadDirector();
		BillingService.AddProduct("elvis", "$0.99");
		Assert.Equal("$0.99", director.InAppPurchaseManager.GetFormattedPrice("elvis"));
		bool? paid = null;
		Run(director.InAppPurchaseManager.Purchase("elvis", p => paid = p));
		Assert.False(paid.Value);
		Assert.False(director.UserSettings.PayingUser);

		BillingService.PayForPurchases = true;
		Run(director.InAppPurchaseManager.Purchase("elvis", p => paid = p));

		Assert.True(paid.Value);
		Assert.True(director.UserSettings.PayingUser);
		Assert.Equal("elvis", director.UserSettings.Characters.Current.Definition.PartialIAPIdentifier);
		Assert.Equal("characterPurchased", AnalyticsService.Events[AnalyticsService.Events.Count - 1].Name);

		// Restoring the purchases gives no second one.
		int owned = director.UserSettings.Characters.Entities.Count;
		Run(director.InAppPurchaseManager.RestoreAppPurchases(ok => { }));
		Assert.Equal(owned, director.UserSettings.Characters.Entities.Count);
	}

	[Fact]
	public void RestoreGivesBackBoughtBoard()
	{
		GameDirector director = LoadDirector();
		BillingService.AddProduct("ufo_board", "$1.99");
		BillingService.PayForPurchases = true;
		BillingService.Purchase("ufo_board");

		Run(director.InAppPurchaseManager.RestoreAppPurchases(ok => { }));

		Assert.NotNull(director.UserSettings.Boards.GetEntityFromDefinition(director.boardDatabase.FindBoardDefinitionWithPartialInAppId("ufo_board")));
	}

	// J45: back in the menu after a run, a signed-in player's settings are stored on the game's
	// server, and the menu registers the device for push.
	[Fact]
	public void ReturnToTheMenuSyncsTheCloudAndPushRegisters()
	{
		ResetServices();
		Game game = TestSetup.BootToMainMenu();
		LogInWithFriend(game.Director);
		Hashtable load = new Hashtable();
		load["userId"] = game.Director.CloudClient.CachedMe.CloudId;
		Assert.Null(GameServer.Call("http://127.0.0.1:8080/settings/load", load)["data"]);

		DirectorTests.PlayARun(game);

		Assert.NotNull(GameServer.Call("http://127.0.0.1:8080/settings/load", load)["data"]);
		Assert.True(PushService.IsRegistered("local-onesignal-app", game.Director.CloudClient.CachedDevice.DeviceId));
	}

	// J44: a new high score is tweeted, or posted as a story once logged in with Facebook.
	[Fact]
	public void SharingPostsStoryOrTweet()
	{
		GameDirector director = LoadDirector();
		bool shared = false;
		Run(SocialSharingHelper.PostGetNewHighscoreStory(director.Game, 1000, 50, SocialSharingHelper.ServiceType.Twitter, s => shared = s));
		Assert.True(shared);
		Assert.Single(SocialShareService.TwitterPosts);

		LogInWithFriend(director);
		shared = false;
		Run(SocialSharingHelper.PostGetNewHighscoreStory(director.Game, 1000, 50, SocialSharingHelper.ServiceType.Facebook, s => shared = s));
		Assert.True(shared);
		Assert.Equal("me/game:get", FacebookService.Posts[0]["path"]);
	}
}
