using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's client of its server for the player: the signed-in user and their friends who play,
/// the saved settings, friend tournament and league scores. The user is kept in secured prefs, so a
/// player stays signed in between runs.
/// </summary>
public class CloudClient : CloudClientBase
{
	private const string PREFS_USER = "CloudClientUser";
	private const string PREFS_FRIENDS = "CloudClientFriends";

	public event Action<CloudUser> UserChanged;

	public CloudUser CachedMe { get; private set; }

	public List<CloudUser> CachedFriends { get; private set; }

	public bool HasValidUser
	{
		get { return CachedMe != null && !string.IsNullOrEmpty(CachedMe.CloudId); }
	}

	public CloudClient()
	{
		string user = SynetroPlayerPrefs.GetSecuredString(PREFS_USER, string.Empty);
		if (user.Length > 0)
		{
			CachedMe = JsonSerializer.HashtableToObject<CloudUser>(user.hashtableFromJson());
		}
		string friends = SynetroPlayerPrefs.GetSecuredString(PREFS_FRIENDS, string.Empty);
		CachedFriends = friends.Length > 0 ? JsonSerializer.ArrayListToGenericList<CloudUser>(friends.arrayListFromJson()) : new List<CloudUser>();
	}

	/// <summary>
	/// The user of that id among the player and the friends; null when it is neither.
	/// </summary>
	public CloudUser GetUserForCloudId(string cloudId)
	{
		if (CachedMe != null && CachedMe.CloudId == cloudId)
		{
			return CachedMe;
		}
		return CachedFriends.Find(u => u.CloudId == cloudId);
	}

	/// <summary>
	/// Signs the player in on the server with a Facebook account, and learns which of the given
	/// Facebook friends play. A new user raises UserChanged.
	/// </summary>
	public IEnumerator RegisterUserCr(string facebookId, string displayName, List<string> friendFacebookIds, Action<object> callback)
	{
		Hashtable request = new Hashtable();
		request["facebookId"] = facebookId;
		request["displayName"] = displayName;
		request["friendIds"] = new ArrayList(friendFacebookIds);
		request["deviceId"] = HasValidDevice ? CachedDevice.DeviceId : null;
		object result = null;
		yield return Request("users/register", request, delegate(object error, Hashtable answer)
		{
			result = error;
			if (error == null)
			{
				CloudUser old = CachedMe;
				CachedMe = JsonSerializer.HashtableToObject<CloudUser>((Hashtable)answer["user"]);
				CachedFriends = JsonSerializer.ArrayListToGenericList<CloudUser>((ArrayList)answer["friends"]);
				SynetroPlayerPrefs.SetSecuredString(PREFS_USER, JsonSerializer.ObjectToHashtable(CachedMe).toJson());
				SynetroPlayerPrefs.SetSecuredString(PREFS_FRIENDS, JsonSerializer.GenericListToArrayList(CachedFriends).toJson());
				if (old == null || old.CloudId != CachedMe.CloudId)
				{
					if (UserChanged != null)
					{
						UserChanged(CachedMe);
					}
				}
			}
		});
		callback(result);
	}

	/// <summary>
	/// Stores the player's settings on the server.
	/// </summary>
	public IEnumerator SaveUserSettingsCr(string json, Action<object> callback)
	{
		Hashtable request = new Hashtable();
		request["userId"] = CachedMe.CloudId;
		request["data"] = json;
		yield return Request("settings/save", request, delegate(object error, Hashtable answer)
		{
			callback(error);
		});
	}

	public IEnumerator TournamentSubmitScore(int leaderboard, int score, int videoId, Action<object, CloudScore> callback)
	{
		Hashtable request = ScoreRequest(leaderboard);
		request["score"] = score;
		request["videoId"] = videoId;
		yield return Request("tournaments/submit", request, delegate(object error, Hashtable answer)
		{
			callback(error, error == null ? JsonSerializer.HashtableToObject<CloudScore>((Hashtable)answer["score"]) : null);
		});
	}

	/// <summary>
	/// The scores of the player and the friends on a leaderboard, best first.
	/// </summary>
	public IEnumerator TournamentGetScores(int leaderboard, Action<object, List<CloudScore>, int> callback)
	{
		Hashtable request = ScoreRequest(leaderboard);
		ArrayList friendIds = new ArrayList();
		foreach (CloudUser friend in CachedFriends)
		{
			friendIds.Add(friend.CloudId);
		}
		request["friendIds"] = friendIds;
		yield return Request("tournaments/scores", request, delegate(object error, Hashtable answer)
		{
			callback(error, error == null ? JsonSerializer.ArrayListToGenericList<CloudScore>((ArrayList)answer["scores"]) : null, leaderboard);
		});
	}

	public IEnumerator LeagueSubmitScore(int leaderboard, int score, int videoId, Action<object, CloudScore, int, int, int, DateTime> callback)
	{
		Hashtable request = ScoreRequest(leaderboard);
		request["score"] = score;
		request["videoId"] = videoId;
		yield return Request("leagues/submit", request, delegate(object error, Hashtable answer)
		{
			if (error != null)
			{
				callback(error, null, 0, 0, 0, DateTime.UtcNow);
				return;
			}
			callback(null, JsonSerializer.HashtableToObject<CloudScore>((Hashtable)answer["score"]), Convert.ToInt32(answer["periodId"]), Convert.ToInt32(answer["leagueId"]), Convert.ToInt32(answer["endsIn"]), DateTime.UtcNow);
		});
	}

	/// <summary>
	/// The table of the player's own league.
	/// </summary>
	public IEnumerator LeagueGetScores(int leaderboard, Action<object, List<CloudScore>, List<CloudUser>, int, int, int, int, DateTime> callback)
	{
		yield return LeagueScoresRequest(ScoreRequest(leaderboard), callback);
	}

	/// <summary>
	/// The table of the league a player of this device with last week's score would join.
	/// </summary>
	public IEnumerator LeagueGetScoresForScore(int leaderboard, int score, Action<object, List<CloudScore>, List<CloudUser>, int, int, int, int, DateTime> callback)
	{
		Hashtable request = new Hashtable();
		request["leaderboard"] = leaderboard;
		request["score"] = score;
		yield return LeagueScoresRequest(request, callback);
	}

	public IEnumerator LeagueGetScoresForSpecificLeague(int leaderboard, int periodId, int leagueId, Action<object, List<CloudScore>, List<CloudUser>, int, int, int, int, DateTime> callback)
	{
		Hashtable request = new Hashtable();
		request["leaderboard"] = leaderboard;
		request["periodId"] = periodId;
		request["leagueId"] = leagueId;
		yield return LeagueScoresRequest(request, callback);
	}

	/// <summary>
	/// Where the player ended in the leagues of the last ended week, and that week's period id.
	/// </summary>
	public IEnumerator LeagueGetPendingResults(Action<object, List<CloudLeagueResult>, int> callback)
	{
		Hashtable request = new Hashtable();
		request["userId"] = HasValidUser ? CachedMe.CloudId : null;
		yield return Request("leagues/pending", request, delegate(object error, Hashtable answer)
		{
			if (error != null)
			{
				callback(error, new List<CloudLeagueResult>(), 0);
				return;
			}
			callback(null, JsonSerializer.ArrayListToGenericList<CloudLeagueResult>((ArrayList)answer["results"]), Convert.ToInt32(answer["periodId"]));
		});
	}

	private IEnumerator LeagueScoresRequest(Hashtable request, Action<object, List<CloudScore>, List<CloudUser>, int, int, int, int, DateTime> callback)
	{
		yield return Request("leagues/scores", request, delegate(object error, Hashtable answer)
		{
			if (error != null)
			{
				callback(error, null, null, 0, 0, 0, 0, DateTime.UtcNow);
				return;
			}
			callback(null, JsonSerializer.ArrayListToGenericList<CloudScore>((ArrayList)answer["scores"]), JsonSerializer.ArrayListToGenericList<CloudUser>((ArrayList)answer["users"]),
				Convert.ToInt32(answer["leaderboard"]), Convert.ToInt32(answer["periodId"]), Convert.ToInt32(answer["leagueId"]), Convert.ToInt32(answer["endsIn"]), DateTime.UtcNow);
		});
	}

	private Hashtable ScoreRequest(int leaderboard)
	{
		Hashtable request = new Hashtable();
		request["userId"] = HasValidUser ? CachedMe.CloudId : null;
		request["leaderboard"] = leaderboard;
		return request;
	}
}
