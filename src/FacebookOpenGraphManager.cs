using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Story coroutines. Each one yields null once and ends, so it never invokes its callback.
/// </summary>
public class FacebookOpenGraphManager
{
	// Trophy actions
	private static string BronzeMedalInstanceId = "716015771784608";
	/// <summary>
	/// Ids kept beside the trophy actions, stored as strings rather than numbers.
	/// </summary>
	private static string DiplomaMedalInstanceId = "1422649397981625";
	private static string GoldMedalInstanceId = "1428208880755504";
	private static string NewHighscoreInstanceId = "1394519660815190";
	private static string SilverMedalInstanceId = "630708520335410";

	GameDirector director;
	public FacebookOpenGraphManager(GameDirector director)
	{
		this.director = director;
	}
	
	#region Medal ceremony stories
	public IEnumerator PostBeatFriendStory(int score, int friendScore, string friendId, Action<object> callback)
	{
		yield return null;
	}

	/// <summary>
	/// Private overload taking an explicit instanceId. Only code inside this class can call it.
	/// </summary>
	IEnumerator PostGetHighscoreStory(int score, int distance, string instanceId, Action<object> callback)
	{
		yield return null;
	}

	public IEnumerator PostGetNewHighscoreStory(int score, int distance, Action<object> callback)
	{
		yield return null;
	}
		
	public IEnumerator PostPurchaseBoardStory(string instanceId, bool isScooter, Action<object> callback)
	{
		yield return null;
	}

	public IEnumerator PostPurchaseSkaterStory(string instanceId, Action<object> callback)
	{
		yield return null;
	}

	public IEnumerator PostRankUpSkaterStory(int newRank, string instanceId, Action<object> callback)
	{
		yield return null;
	}

	public IEnumerator PostSkateSkylineStory(int score, int distance, Action<object> callback)
	{
		yield return null;
	}

	/// <summary>
	/// Same name as the public two-argument method; the extra instanceId parameter tells them
	/// apart.
	/// </summary>
	IEnumerator PostSkateSkylineStory(int score, int distance, string instanceId, Action<object> callback)
	{
		yield return null;
	}

	public IEnumerator PostUnlockPowerupStory(string instanceId, Action<object> callback)
	{
		yield return null;
	}

	public IEnumerator PostUpgradeBoardStory(int newLevel, string instanceId, bool isScooter, Action<object> callback)
	{
		yield return null;
	}
		
	public IEnumerator PostUpgradePowerupStory(int newLevel, string instanceId, Action<object> callback)
	{
		yield return null;
	}

	public IEnumerator PostWinMedalStory(int score, int position, Action<object> callback)
	{
		yield return null;
	}
	#endregion
}
