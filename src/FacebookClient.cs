using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's side of Facebook: the login session, the player and their friends, portraits, app
/// request dialogs and posts. The session's token is kept in secured prefs, so a logged-in player
/// stays logged in between runs.
/// </summary>
public class FacebookClient
{
	private const string PREFS_ACCESS_TOKEN = "FacebookClientAccessToken";
	private const string APP_ID = "local-facebook-app";

	public enum AppRequestFilter
	{
		AppUsers,
		AppNonUsers
	}

	public enum AppRequestActionType
	{
		Send,
		AskFor
	}

	private string accessToken;
	private Dictionary<string, Texture2D> portraits = new Dictionary<string, Texture2D>();

	/// <summary>
	/// Raised when a login ends, whether or not it worked.
	/// </summary>
	public event Action FacebookLogin;

	public FacebookUser CachedMe { get; private set; }

	public List<FacebookUser> CachedFriends { get; private set; }

	public bool IsSessionValid
	{
		get { return !string.IsNullOrEmpty(accessToken) && CachedMe != null; }
	}

	public bool LoginInProgress { get; private set; }

	public FacebookClient(CloudClient cloudClient)
	{
		CachedFriends = new List<FacebookUser>();
		accessToken = SynetroPlayerPrefs.GetSecuredString(PREFS_ACCESS_TOKEN, string.Empty);
		if (accessToken.Length > 0)
		{
			// A stored session asks the game's server for the player's friends again, as some may
			// have started playing since the last start.
			FiberCtrl.Pool.Run(LoadMeAndFriendsCr(delegate(object error)
			{
				if (error == null && cloudClient.HasValidUser)
				{
					FiberCtrl.Pool.Run(cloudClient.RegisterUserCr(CachedMe.Id, CachedMe.Name, CachedFriends.ConvertAll(f => f.Id), delegate(object err) { }), false);
				}
			}), false);
		}
	}

	/// <summary>
	/// Shows the login dialog, then loads the player and their friends who play.
	/// </summary>
	public IEnumerator LoginCr(Action<object> callback)
	{
		if (LoginInProgress)
		{
			callback("login in progress");
			yield break;
		}
		LoginInProgress = true;
		yield return null;
		accessToken = Servers.FacebookService.LogIn(APP_ID);
		object result = null;
		if (string.IsNullOrEmpty(accessToken))
		{
			result = "login cancelled";
		}
		else
		{
			SynetroPlayerPrefs.SetSecuredString(PREFS_ACCESS_TOKEN, accessToken);
			yield return LoadMeAndFriendsCr(delegate(object error) { result = error; });
		}
		LoginInProgress = false;
		if (FacebookLogin != null)
		{
			FacebookLogin();
		}
		callback(result);
	}

	private IEnumerator LoadMeAndFriendsCr(Action<object> callback)
	{
		yield return null;
		Hashtable me = Servers.FacebookService.Get("me", accessToken) as Hashtable;
		ArrayList friends = Servers.FacebookService.Get("me/friends", accessToken) as ArrayList;
		if (me == null || friends == null)
		{
			// The stored session has expired.
			accessToken = string.Empty;
			CachedMe = null;
			callback("session expired");
			yield break;
		}
		CachedMe = JsonSerializer.HashtableToObject<FacebookUser>(me);
		CachedFriends = JsonSerializer.ArrayListToGenericList<FacebookUser>(friends);
		callback(null);
	}

	/// <summary>
	/// The portrait of a Facebook user, loaded once and then kept.
	/// </summary>
	public IEnumerator LoadPortrait(string facebookId, Action<object, Texture2D> callback)
	{
		Texture2D portrait;
		if (!string.IsNullOrEmpty(facebookId) && portraits.TryGetValue(facebookId, out portrait))
		{
			callback(null, portrait);
			yield break;
		}
		yield return null;
		int[] size = string.IsNullOrEmpty(facebookId) ? null : Servers.FacebookService.GetPicture(facebookId);
		if (size == null)
		{
			callback("no portrait", null);
			yield break;
		}
		portrait = new Texture2D(size[0], size[1]);
		portraits[facebookId] = portrait;
		callback(null, portrait);
	}

	/// <summary>
	/// The app request dialog: to the given friends, or to those the filter picks when to is null.
	/// The callback gets null once the request is sent.
	/// </summary>
	public IEnumerator ShowDialogRequestCr(List<string> to, AppRequestFilter filter, AppRequestActionType actionType, string objectId, string title, string message, string data, Action<object> callback)
	{
		yield return null;
		string requestId = Servers.FacebookService.SendRequest(accessToken, to, filter == AppRequestFilter.AppUsers, objectId, title, message, data);
		callback(requestId == null ? "request not sent" : null);
	}

	/// <summary>
	/// Posts to the Graph API: "feed" for the player's feed, "me/{namespace}:{action}" for an Open
	/// Graph action. The callback gets null once it is posted.
	/// </summary>
	public IEnumerator PostCr(string path, Hashtable fields, Action<object> callback)
	{
		yield return null;
		string postId = IsSessionValid ? Servers.FacebookService.Post(accessToken, path, fields) : null;
		callback(postId == null ? "not posted" : null);
	}
}
