using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class FacebookUtils
{
	/// <summary>
	/// Logs the player in to Facebook when they aren't, then signs them in on the game's server with
	/// that account and their friends. A failure shows a message; the first login wins the login prize.
	/// </summary>
	public static IEnumerator EnsureLoggedInAndUserRegistered(Game game, FacebookClient facebookClient, CloudClient cloudClient)
	{
		object error = null;
		if (!facebookClient.IsSessionValid)
		{
			yield return facebookClient.LoginCr(delegate(object err) { error = err; });
		}
		if (error == null && facebookClient.IsSessionValid && (!cloudClient.HasValidUser || cloudClient.CachedMe.FacebookId != facebookClient.CachedMe.Id))
		{
			List<string> friendIds = new List<string>();
			foreach (FacebookUser friend in facebookClient.CachedFriends)
			{
				friendIds.Add(friend.Id);
			}
			yield return cloudClient.RegisterUserCr(facebookClient.CachedMe.Id, facebookClient.CachedMe.Name, friendIds, delegate(object err) { error = err; });
		}
		if (error != null)
		{
			game.GameMenu.OverlayViews.PushView<MessageBoxView>().ShowMessage(Language.Get("FACEBOOK_LOGIN_FAILED"), Language.Get("OK_BTN"), null);
		}
		else if (facebookClient.IsSessionValid && !LoginPrizeView.PersistedLoginPriceReceived)
		{
			// The first login with Facebook wins the login prize, once.
			LoginPrizeView.PersistedLoginPriceReceived = true;
			game.GameMenu.OverlayViews.PushView<LoginPrizeView>().Show();
		}
	}
}
