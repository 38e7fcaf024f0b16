/*
 * Shows the player's active league on the main menu: its scoreboard, league title, whether the
 * player has a score yet, and a hint naming the next league. Initialize stores the game and gives
 * the scoreboard callbacks for the end time, each user's score, the prize per placement and the
 * local-user check, all read from the league manager's active league. ActiveLeagueChanged does the
 * refresh; it runs from UpdateUI and, while the component is enabled with a game set, on the
 * manager's change event. Initialize must come first, since every path uses the stored game.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MainMenuLeague : MonoBehaviour
{
    public MainMenuScoreBoardYes scoreBoard;
    public GameObject leagueNotAssignedYetPivot;
    public GameObject leagueAssignedPivot;

    public GameObject juniorTitle;
    public GameObject bronzeTitle;
    public GameObject silverTitle;
    public GameObject goldTitle;

    public GameObject ItemPrefeb;

    public GameObject tryToQualifyPivot;
    public GameObject bronzeLeagueTryQualify;
    public GameObject silverLeagueTryQualify;
    public GameObject goldLeagueTryQualify;

    public GameObject youAreTheBestPivot;

    private Game game;

    public GameObject noScoreYetPivot;
    public GameObject hasAScorePivot;

    public TravelThemeIcon currentTheme;

    /// <summary>
    /// With no valid league the scoreboard gets an empty list and only the not-assigned pivot stays
    /// on. The qualify hint is refreshed only once the player has a score, using the placement read
    /// from the scoreboard after it was given the league's users.
    /// </summary>
    private void ActiveLeagueChanged()
    {
        bool hasLeague = game.Director.LeagueManager.ActiveLeague.IsValid;
        if (hasLeague == true)
        {
            scoreBoard.UpdateList(game.Director.LeagueManager.ActiveLeague.Users);
            UpdateTitle(game.Director.LeagueManager.ActiveLeague.LeagueType);

            CloudScore score = game.Director.LeagueManager.GetActiveLeagueScore();
            hasAScorePivot.SetActive(score != null);
            noScoreYetPivot.SetActive(score == null);

            if (score != null)
            {
                UpdateTryToQualify(game.Director.LeagueManager.ActiveLeague.LeagueType, scoreBoard.LocalUserPlacement);
            }
        }
        else
        {
            scoreBoard.UpdateList(new List<CloudUser>());
        }

        leagueNotAssignedYetPivot.SetActive(hasLeague == false);
        leagueAssignedPivot.SetActive(hasLeague == true);
    }

    /// <summary>
    /// The league type's integer value indexes the configured LeaguePrizes list, and the tier is
    /// picked by how many scores the league holds; e.g. a type of value 2 with three prize entries
    /// uses entry 2, while value 3 with three entries returns null, so no prize is shown.
    /// </summary>
    private CompetitionPlacementPrize GetPlacementFunction(int placement)
    {
        if (game.Director.LeagueManager.ActiveLeague == null)
        {
            return null;
        }

        LeagueManager.LeagueState state = game.Director.LeagueManager.ActiveLeague;
        int prizeLevel = (int)state.LeagueType;
        CompetitionPrizes prizes = prizeLevel >= 0 && prizeLevel < game.Director.ConfigurationManager.Config.LeaguePrizes.Count ? game.Director.ConfigurationManager.Config.LeaguePrizes[prizeLevel] : null;

        if (prizes == null)
        {
            return null;
        }

        CompetitionPrizeTier tier = prizes.GetPrizeTier(state.Scores.Count);
        return tier.GetPlacementPrize(placement);
    }

    private CloudScore GetScoreFunction(CloudUser user)
    {
        return game.Director.LeagueManager.GetActiveLeagueScore(user.CloudId);
    }

    private void InfoButtonClicked(UIEvent e)
    {
        game.GameMenu.OverlayViews.PushView<LeagueInfoView>().Show();
    }

    public void Initialize(Game game)
    {
        this.game = game;

        scoreBoard.Initialize(game, ItemPrefeb);
        scoreBoard.EndTimerFunction = TimerFunction;
        scoreBoard.GetScoreFunction = GetScoreFunction;
        scoreBoard.GetPlacementFunction = GetPlacementFunction;
        scoreBoard.IsLocalUser = IsLocalUser;
    }

    /// <summary>
    /// False for every user while no league is valid; otherwise a user counts as local only when
    /// their league score exists and the manager reports it as the player's own.
    /// </summary>
    private bool IsLocalUser(CloudUser user)
    {
        if (game.Director.LeagueManager.ActiveLeague.IsValid == false)
        {
            return false;
        }

        CloudScore score = game.Director.LeagueManager.GetActiveLeagueScore(user.CloudId);
        return score != null && game.Director.LeagueManager.IsOwnScore(score);
    }


    private void OnDisable()
    {
        if (game != null)
        {
            game.Director.LeagueManager.ActiveLeagueChanged -= ActiveLeagueChanged;
        }
    }

    /// <summary>
    /// Removing before adding leaves at most one subscription when the component is enabled again;
    /// before Initialize has set the game nothing is subscribed.
    /// </summary>
    private void OnEnable()
    {
        if (game != null)
        {
            game.Director.LeagueManager.ActiveLeagueChanged -= ActiveLeagueChanged;
            game.Director.LeagueManager.ActiveLeagueChanged += ActiveLeagueChanged;
        }
    }

    private DateTime TimerFunction()
    {
        return game.Director.LeagueManager.ActiveLeague.UtcEndTime;
    }

    private void UpdateTitle(LeagueManager.LeagueType leagueType)
    {
        juniorTitle.SetActive(leagueType == LeagueManager.LeagueType.Junior);
        bronzeTitle.SetActive(leagueType == LeagueManager.LeagueType.Bronze);
        silverTitle.SetActive(leagueType == LeagueManager.LeagueType.Silver);
        goldTitle.SetActive(leagueType == LeagueManager.LeagueType.Gold);
    }

    /// <summary>
    /// Placement 0 shows the qualify hint with the next league up (Junior to Bronze, Bronze to
    /// Silver, Silver to Gold); in Gold no child is on and the you-are-the-best pivot shows too.
    /// Any other placement hides both parents and leaves the children as they were.
    /// </summary>
    private void UpdateTryToQualify(LeagueManager.LeagueType currentLeagueType, int placement)
    {
        tryToQualifyPivot.SetActive(placement == 0);
        youAreTheBestPivot.SetActive(currentLeagueType == LeagueManager.LeagueType.Gold && placement == 0);

        if (placement == 0)
        {
            bronzeLeagueTryQualify.SetActive(currentLeagueType == LeagueManager.LeagueType.Junior);
            silverLeagueTryQualify.SetActive(currentLeagueType == LeagueManager.LeagueType.Bronze);
            goldLeagueTryQualify.SetActive(currentLeagueType == LeagueManager.LeagueType.Silver);
        }
    }

    public void UpdateUI()
    {
        currentTheme.SetTheme(ThemeManager.Instance.CurrentTheme);
        ActiveLeagueChanged();
    }
}
