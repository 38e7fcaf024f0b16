using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Saved JSON through the game's JsonSerializable classes.
public class JsonTests
{
	// J53: a token definition and its tiers are written and read back whole.
	[Fact]
	public void TokenDefinitionSurvivesARoundTripWithItsContainerOfTiers()
	{
		TokenDefinition token = new TokenDefinition();
		token.ID = "MiaToken";
		token.Amount = 5;
		token.ProbabilityTiers = new List<TokenProbabilityTier>();
		foreach (int limit in new int[] { 0, 5, 10 })
		{
			TokenProbabilityTier tier = new TokenProbabilityTier();
			tier.AmountLimit = limit;
			tier.ChanceTokenWillSpawnNextRun = limit / 20f;
			token.ProbabilityTiers.Add(tier);
		}

		string json = JsonSerializer.ObjectToHashtable(token).toJson();
		Assert.Contains("\"probabilitytiers\":[", json);
		TokenDefinition loaded = JsonSerializer.HashtableToObject<TokenDefinition>(json.hashtableFromJson());

		Assert.Equal("MiaToken", loaded.ID);
		Assert.Equal(5, loaded.Amount);
		Assert.Equal(5, loaded.GetProbabilityTier(7).AmountLimit);
		Assert.Equal(0.5f, loaded.GetChanceOfSpawningTokenNextRun(12));
	}

	// J39, J53: the attention groups are written as a list and read back with their runs.
	[Fact]
	public void AttentionGroupsRoundTripAsAListWithTheirRuns()
	{
		List<AttentionGroup> groups = new List<AttentionGroup>();
		foreach (string id in new string[] { "a", "b" })
		{
			AttentionGroup group = new AttentionGroup();
			group.ID = id;
			group.Runs = new List<int> { 1, id.Length + 2 };
			groups.Add(group);
		}

		string json = JsonSerializer.GenericListToArrayList<AttentionGroup>(groups).toJson();
		List<AttentionGroup> loaded = JsonSerializer.ArrayListToGenericList<AttentionGroup>(json.arrayListFromJson());

		Assert.Equal(new List<int> { 1, 3 }, loaded.GetFromID("b").Runs);
		Assert.Null(loaded.GetFromID("c"));
	}

	// J43, J53: a Facebook request reads its embedded users, and only marked properties are written.
	[Fact]
	public void FacebookRequestReadsEmbeddedUsersAndWritesOnlyMarkedProperties()
	{
		string json = "{\"id\":\"42\",\"created_time\":1400000000,\"message\":\"Play!\",\"data\":{\"coins\":10},\"from\":{\"id\":\"7\",\"name\":\"Ann\"}}";
		FacebookRequest request = JsonSerializer.HashtableToObject<FacebookRequest>(json.hashtableFromJson());

		Assert.Equal(1400000000L, request.CreatedTime);
		Assert.Equal("Ann", request.From.Name);
		Assert.Null(request.To);
		Assert.Equal(10.0, request.Data["coins"]);

		request.IsConsumed = true;
		Hashtable saved = JsonSerializer.ObjectToHashtable(request);
		Assert.False(saved.ContainsKey("IsConsumed"));
		Assert.Equal("7", ((Hashtable)saved["from"])["id"]);
	}

	// J34's saved league: a score submitted offline goes into the active league and the local
	// bests, both kept as JSON in the secured prefs, and the next launch's LeagueManager reads
	// them back.
	[Fact]
	public void AnOfflineLeagueScoreComesBackAfterARestart()
	{
		TestSetup.ResetPlayer();
		Object.Instantiate(Resources.Load("Game"));
		GameDirector.Instance.LeagueManager.SubmitScore(300);

		Player.Reset();
		GameDirector director = ((GameObject)Object.Instantiate(Resources.Load("Game"))).GetComponent<GameDirector>();

		LeagueManager league = director.LeagueManager;
		Assert.Equal(300, league.GetActiveLeagueScore().Score);
		Assert.Equal("Me", league.ActiveLeague.Users[0].DisplayName);
		Assert.Equal(300, league.GetLocalScore((int)director.UserSettings.Travel.CurrentTheme).Score);
	}
}
