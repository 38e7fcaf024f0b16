/*
 * Shows the friends tournament scoreboard for the local player and their cached friends, and
 * switches between logged-in and logged-out layouts by Facebook session state. Initialize gives
 * the scoreboard its score, prize and local-user callbacks and subscribes to Facebook login. The
 * tournament-changed subscription holds only while the component is enabled and only once
 * Initialize has set game.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainMenuTournament : MonoBehaviour
{
	public MainMenuScoreBoardYes scoreBoard;

	public GameObject loggedInPivot;

	public GameObject loggedOutPivot;

	public GameObject ItemPrefeb;

	public GameObject youAreAwesomePivot;

	public TravelThemeIcon currentTheme;

	private Game game;

	public event Action EquipButtonClicked;

	private void ActiveTournamentChanged()
	{
		if (game.Director.CloudClient.HasValidUser)
		{
			// The list is rebuilt on every call, with the local user added after the friends.
			List<CloudUser> users = new List<CloudUser>();
			if (game.Director.CloudClient.CachedFriends != null)
			{
				users.AddRange(game.Director.CloudClient.CachedFriends);
			}
			users.Add(game.Director.CloudClient.CachedMe);
			scoreBoard.UpdateList(users);
			// youAreAwesomePivot is shown only when the scoreboard places the local user at 0.
			youAreAwesomePivot.SetActive(scoreBoard.LocalUserPlacement == 0);
		}
	}

	private void FacebookLoginButtonClicked(UIEvent e)
	{
		game.GameMenu.GetView<MainMenuView>().FacebookLoginClicked(e);
	}

	private CompetitionPlacementPrize GetPrizeFunction(int index)
	{
		// The prize tier is chosen by how many scores the active tournament holds, and the prize
		// for the given placement index is then taken from that tier.
		return game.Director.ConfigurationManager.Config.TournamentPrizes.GetPrizeTier(game.Director.TournamentManager.ActiveTournament.Scores.Count).GetPlacementPrize(index);
	}

	private CloudScore GetScoreFunction(CloudUser user)
	{
		return game.Director.TournamentManager.GetActiveTournamentScore(user.CloudId);
	}

	public void Initialize(Game game)
	{
		this.game = game;
		scoreBoard.Initialize(game, ItemPrefeb);
		scoreBoard.GetScoreFunction = GetScoreFunction;
		scoreBoard.GetPlacementFunction = GetPrizeFunction;
		scoreBoard.IsLocalUser = IsLocalUser;
		game.Director.FacebookClient.FacebookLogin += LoggedIntoFacebook;
		// Called once directly so the layout matches the current session before any login event
		// fires.
		LoggedIntoFacebook();
		ItemPrefeb.SetActive(false);
	}

	private IEnumerator InviteFriends()
	{
		// Invites need both a valid cloud user and a Facebook session; without them the coroutine
		// ends and shows no dialog.
		if (game.Director.CloudClient.HasValidUser && game.Director.FacebookClient.IsSessionValid)
		{
			FacebookInviteRequestData invite = new FacebookInviteRequestData(game.Director.CloudClient.CachedMe.CloudId, game.Director.CloudClient.CachedMe.FacebookId);
			yield return game.Director.FacebookClient.ShowDialogRequestCr(null, FacebookClient.AppRequestFilter.AppNonUsers, FacebookClient.AppRequestActionType.Send, Constants.FACEBOOK_INVITE_OBJECT_ID, Language.Get("INVITE_FRIENDS"), Language.Get("INVITE_BODY"), JsonSerializer.ObjectToHashtable(invite).toJson(), delegate(object err)
			{
			});
		}
	}

	private void InviteFriendsClicked(UIEvent e)
	{
		FiberCtrl.Pool.Run(InviteFriends(), true);
	}

	private bool IsLocalUser(CloudUser user)
	{
		return game.Director.CloudClient.CachedMe == user;
	}

	private void LoggedIntoFacebook()
	{
		loggedInPivot.SetActive(game.Director.FacebookClient.IsSessionValid);
		loggedOutPivot.SetActive(!game.Director.FacebookClient.IsSessionValid);
	}

	private void OnDisable()
	{
		// game is unset until Initialize, so enable and disable before that do nothing.
		if (game)
		{
			game.Director.TournamentManager.ActiveTournamentChanged -= ActiveTournamentChanged;
		}
	}

	private void OnEnable()
	{
		if (game)
		{
			// Removing before adding keeps a single subscription if OnEnable runs again without a
			// matching OnDisable.
			game.Director.TournamentManager.ActiveTournamentChanged -= ActiveTournamentChanged;
			game.Director.TournamentManager.ActiveTournamentChanged += ActiveTournamentChanged;
		}
	}

	public void UpdateUI()
	{
		if (game)
		{
			currentTheme.SetTheme(ThemeManager.Instance.CurrentTheme);
			LoggedIntoFacebook();
			ActiveTournamentChanged();
		}
	}
}
