/*
 * Tournament tab page that switches between a league view and a friends tournament view, shows a
 * tournament-ended menu in place of both while league results are pending, and hosts a
 * participation reward menu. BadgeShouldBeShown decides the tab badge and also records which
 * attention flags are set; TabShown then uses those flags to mark attention, pick the sub-tab and
 * show messages. Badge events are subscribed from MainMenuEnter to MainMenuExit, while the
 * pending-results page refresh is subscribed from TabShown to TabHidden.
 */
using UnityEngine;

public class MainMenuTournamentTab : MainMenuTab
{
	public MainMenuTournament tournament;

	public MainMenuLeague league;

	public UITab tab;

	public TournamentEndedMenu tournamentEnded;

	public GameObject panel;

	public Instantiator2 participationRewardMenuInstantiator;

	private Game game;

	private bool leagueWantsAttention;

	private bool participationNeedsAttention;

	private ParticipationRewardMenu participationRewardMenu;

	private bool tournamentEndedNeedsAttention;

	private bool tournamentWantsAttention;

	protected override bool BadgeShouldBeShown()
	{
		leagueWantsAttention = game.Director.UserSettings.Attention.GroupNeedsAttention(game, "WorldTournament");
		// The friends tournament asks for attention only without a Facebook session and when the
		// league does not, so TabShown shows at most one of its two message boxes.
		tournamentWantsAttention = game.Director.UserSettings.Attention.GroupNeedsAttention(game, "FriendTournament") && !game.Director.FacebookClient.IsSessionValid && !leagueWantsAttention;
		participationNeedsAttention = game.Director.UserSettings.LeagueParticipationRewards.IsThereAnythingThatNeedsClaiming();
		// TabShown never resets this flag; it changes only when PendingResults is read again here.
		tournamentEndedNeedsAttention = game.Director.LeagueManager.PendingResults.IsValid;
		return participationNeedsAttention || leagueWantsAttention || tournamentWantsAttention || tournamentEndedNeedsAttention;
	}

	private void HandleClaimClicked(TournamentEndedMenu menu)
	{
		// UpdateUI skips UpdateBadge while results are still pending, so the badge is refreshed
		// again here.
		UpdateUI();
		UpdateBadge();
	}

	private void HandleClaimingChanged(ParticipationRewardManager rewards)
	{
		UpdateBadge();
	}

	private void HandlePendingLeagueResultsAvailable()
	{
		UpdateUI();
	}

	private void HandlePendingLeagueResultsAvailableBadge()
	{
		UpdateBadge();
	}

	private void HandleTabIndexChanged(int tabIndex)
	{
		UpdateTabs();
	}

	protected override void MainMenuEnter()
	{
		game.Director.UserSettings.LeagueParticipationRewards.ClaimingChanged += HandleClaimingChanged;
		game.Director.UserSettings.TournamentParticipationRewards.ClaimingChanged += HandleClaimingChanged;
		game.Director.LeagueManager.PendingLeagueResultsAvailable += HandlePendingLeagueResultsAvailableBadge;
	}

	protected override void MainMenuExit()
	{
		game.Director.UserSettings.LeagueParticipationRewards.ClaimingChanged -= HandleClaimingChanged;
		game.Director.UserSettings.TournamentParticipationRewards.ClaimingChanged -= HandleClaimingChanged;
		game.Director.LeagueManager.PendingLeagueResultsAvailable -= HandlePendingLeagueResultsAvailableBadge;
	}

	protected override void OnInitialize(Game game)
	{
		this.game = game;
		tab.TabIndexChanged += HandleTabIndexChanged;
		tournament.Initialize(game);
		league.Initialize(game);
		tournamentEnded.Initialize(game);
		tournamentEnded.ClaimClicked += HandleClaimClicked;
		participationRewardMenuInstantiator.DisableAutomaticInstanceCreation = true;
		participationRewardMenu = participationRewardMenuInstantiator.GetInstanceAs<ParticipationRewardMenu>();
		// The menu is bound to league participation rewards only, although claiming changes on
		// both league and tournament rewards refresh the badge.
		participationRewardMenu.Initialize(game, game.Director.UserSettings.LeagueParticipationRewards);
	}

	private void TabHidden()
	{
		game.Director.LeagueManager.PendingLeagueResultsAvailable -= HandlePendingLeagueResultsAvailable;
	}

	private void TabShown()
	{
		// Taken before the flags are cleared below, so the badge is refreshed only when something
		// asked for attention.
		bool anythingNeededAttention = leagueWantsAttention || tournamentWantsAttention || participationNeedsAttention || tournamentEndedNeedsAttention;
		if (leagueWantsAttention)
		{
			leagueWantsAttention = false;
			game.Director.UserSettings.Attention.MarkAttention(game, "WorldTournament");
			tab.TabIndex = 0;
			game.GameMenu.OverlayViews.PushView<MessageBoxView>().ShowMessage(Language.Get("MESSAGE_BOX_WORLD_TOURNAMENT"), Language.Get("OK_BTN"), null);
		}
		if (participationNeedsAttention)
		{
			participationNeedsAttention = false;
			// League attention and unclaimed participation rewards both open sub-tab 0; the
			// friends tournament opens sub-tab 1, and since it is checked last it wins when set
			// alongside participation rewards.
			tab.TabIndex = 0;
		}
		if (tournamentWantsAttention)
		{
			tournamentWantsAttention = false;
			game.Director.UserSettings.Attention.MarkAttention(game, "FriendTournament");
			tab.TabIndex = 1;
			game.GameMenu.OverlayViews.PushView<MessageBoxView>().ShowMessage(Language.Get("MESSAGE_BOX_FRIENDS_TOURNAMENT"), Language.Get("OK_BTN"), null);
		}
		if (anythingNeededAttention)
		{
			UpdateBadge();
		}
		UpdateUI();
		// Added after the first UpdateUI; a TabShown without a matching TabHidden would leave a
		// second handler attached.
		game.Director.LeagueManager.PendingLeagueResultsAvailable += HandlePendingLeagueResultsAvailable;
	}

	private void UpdateTabs()
	{
		league.gameObject.SetActive(tab.TabIndex == 0);
		tournament.gameObject.SetActive(tab.TabIndex == 1);
		// Index 0 shows the league and index 1 the tournament; the else branch refreshes the
		// tournament for every nonzero index.
		if (tab.TabIndex == 0)
		{
			league.UpdateUI();
		}
		else
		{
			tournament.UpdateUI();
		}
	}

	private void UpdateUI()
	{
		bool hasPendingResults = game.Director.LeagueManager.PendingResults.IsValid;
		tournamentEnded.gameObject.SetActive(hasPendingResults);
		panel.SetActive(!hasPendingResults);
		// While results are pending, the ended menu replaces the panel, and the return skips the
		// reward menu, the sub-tabs and the badge refresh.
		if (hasPendingResults)
		{
			tournamentEnded.UpdateUI(game.Director.LeagueManager.PendingResults.Results);
			return;
		}
		participationRewardMenu.UpdateUI(true);
		UpdateTabs();
		UpdateBadge();
	}
}
