/*
 * Builds a field table for each kind of game story and hands it, with an action name, to Post.
 * Post adds the me/game: prefix and calls PostCr on the director's Facebook client. The action
 * decides the story type. Field keys such as board, scooter, skater or powerup tell apart items
 * that share one action. Each public method returns that enumerator for the caller to run.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Story coroutines: each posts one Open Graph action of the game to the player's timeline and gives
/// the callback null once it is posted, else the error.
/// </summary>
public class FacebookOpenGraphManager
{
	// Trophy actions
	private static string BronzeMedalInstanceId = "716015771784608";
	private static string DiplomaMedalInstanceId = "1422649397981625";
	private static string GoldMedalInstanceId = "1428208880755504";
	private static string NewHighscoreInstanceId = "1394519660815190";
	private static string SilverMedalInstanceId = "630708520335410";

	/// <summary>
	/// The action is appended directly, giving paths like me/game:win or me/game:rank_up.
	/// </summary>
	private const string ACTION_PATH = "me/game:";

	/// <summary>
	/// Read only in Post, where its FacebookClient is fetched on each call, so it must be set by
	/// then.
	/// </summary>
	GameDirector director;
	public FacebookOpenGraphManager(GameDirector director)
	{
		this.director = director;
	}
	
	#region Medal ceremony stories
	/// <summary>
	/// The friend id is sent as the tags field, alongside both scores.
	/// </summary>
	public IEnumerator PostBeatFriendStory(int score, int friendScore, string friendId, Action<object> callback)
	{
		Hashtable fields = new Hashtable();
		fields["score"] = score;
		fields["friend_score"] = friendScore;
		fields["tags"] = friendId;
		return Post("beat", fields, callback);
	}

	/// <summary>
	/// Private helper whose only caller is PostGetNewHighscoreStory, which passes the fixed new
	/// highscore id.
	/// </summary>
	IEnumerator PostGetHighscoreStory(int score, int distance, string instanceId, Action<object> callback)
	{
		Hashtable fields = new Hashtable();
		fields["object"] = instanceId;
		fields["score"] = score;
		fields["distance"] = distance;
		return Post("get", fields, callback);
	}

	public IEnumerator PostGetNewHighscoreStory(int score, int distance, Action<object> callback)
	{
		return PostGetHighscoreStory(score, distance, NewHighscoreInstanceId, callback);
	}
		
	public IEnumerator PostPurchaseBoardStory(string instanceId, bool isScooter, Action<object> callback)
	{
		Hashtable fields = new Hashtable();
		// The key follows isScooter: true stores the id under scooter, false under board.
		fields[isScooter ? "scooter" : "board"] = instanceId;
		return Post("purchase", fields, callback);
	}

	public IEnumerator PostPurchaseSkaterStory(string instanceId, Action<object> callback)
	{
		Hashtable fields = new Hashtable();
		fields["skater"] = instanceId;
		return Post("purchase", fields, callback);
	}

	public IEnumerator PostRankUpSkaterStory(int newRank, string instanceId, Action<object> callback)
	{
		Hashtable fields = new Hashtable();
		fields["skater"] = instanceId;
		fields["rank"] = newRank;
		return Post("rank_up", fields, callback);
	}

	public IEnumerator PostSkateSkylineStory(int score, int distance, Action<object> callback)
	{
		// Passes a null instance id, so the object field is stored with a null value.
		return PostSkateSkylineStory(score, distance, null, callback);
	}

	IEnumerator PostSkateSkylineStory(int score, int distance, string instanceId, Action<object> callback)
	{
		Hashtable fields = new Hashtable();
		fields["object"] = instanceId;
		fields["score"] = score;
		fields["distance"] = distance;
		return Post("skate", fields, callback);
	}

	public IEnumerator PostUnlockPowerupStory(string instanceId, Action<object> callback)
	{
		Hashtable fields = new Hashtable();
		fields["powerup"] = instanceId;
		return Post("unlock", fields, callback);
	}

	public IEnumerator PostUpgradeBoardStory(int newLevel, string instanceId, bool isScooter, Action<object> callback)
	{
		Hashtable fields = new Hashtable();
		fields[isScooter ? "scooter" : "board"] = instanceId;
		fields["level"] = newLevel;
		return Post("upgrade", fields, callback);
	}
		
	public IEnumerator PostUpgradePowerupStory(int newLevel, string instanceId, Action<object> callback)
	{
		Hashtable fields = new Hashtable();
		fields["powerup"] = instanceId;
		fields["level"] = newLevel;
		return Post("upgrade", fields, callback);
	}

	public IEnumerator PostWinMedalStory(int score, int position, Action<object> callback)
	{
		// Places 1 to 3 win a medal; any other place a diploma.
		string medal = position == 1 ? GoldMedalInstanceId : position == 2 ? SilverMedalInstanceId : position == 3 ? BronzeMedalInstanceId : DiplomaMedalInstanceId;
		Hashtable fields = new Hashtable();
		// The chosen id goes in the trophy field; for example, position 2 sends the silver id and
		// position 7 the diploma id.
		fields["trophy"] = medal;
		fields["score"] = score;
		return Post("win", fields, callback);
	}
	#endregion

	/// <summary>
	/// Shared by every story method; the returned enumerator comes straight from PostCr, which also
	/// gets the callback.
	/// </summary>
	IEnumerator Post(string action, Hashtable fields, Action<object> callback)
	{
		return director.FacebookClient.PostCr(ACTION_PATH + action, fields, callback);
	}
}
