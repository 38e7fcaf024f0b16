/*
 * Fills one row of the tournament results list from a placement prize and league result, choosing
 * which icons and labels are visible.
 */
using UnityEngine;

public class TournamentEndedItem : MonoBehaviour
{
    public TravelThemeIcon themeIcon;
    public GameObject[] leagueTypes;
    public GameObject[] placementIcons;
    public UILabel placementLabel;
    public GameObject background;
    public GameObject bucksIcon;
    public GameObject coinsIcon;
    public UILabel prizeLabel;

    public GameObject normalPivot;
    public GameObject messagePivot;

    /// <summary>
    /// Index 0 shows the message pivot instead of a result; every later row shows theme, league,
    /// placement and prize.
    /// </summary>
    public void UpdateUI(CompetitionPlacementPrize prize, CloudLeagueResult result, int index)
    {
        // Only even rows get the background, so the rows alternate.
        background.SetActive(index % 2 == 0);

        bool hasResult = index > 0;

        normalPivot.SetActive(hasResult);
        messagePivot.SetActive(!hasResult);

        if (hasResult)
        {
            ThemeTypes themeType = (ThemeTypes)result.Leaderboard;
            themeIcon.SetTheme(themeType);

            // The league enum value selects which leagueTypes entry is shown, so the array order
            // must follow the enum.
            int leagueIndex = (int)result.LeagueType;
            for (int i = 0; i < leagueTypes.Length; i++)
            {
                leagueTypes[i].SetActive(leagueIndex == i);
            }

            bucksIcon.SetActive(false);
            coinsIcon.SetActive(false);
            prizeLabel.gameObject.SetActive(false);

            // A place of 0 or less hides all placement icons and the label and leaves the prize
            // hidden.
            if (result.Place > 0)
            {
                // The first 3 places each have their own icon, places 4 to 10 share one,
                // and anything beyond that shows the place number in the label
                int placeIndex = result.Place < 4 ? result.Place - 1 : (result.Place <= 10 ? 3 : 4);

                for (int i = 0; i < placementIcons.Length; i++)
                {
                    placementIcons[i].SetActive(placeIndex == i);
                }

                placementLabel.gameObject.SetActive(placeIndex == 4);
                if (placeIndex == 4)
                {
                    placementLabel.text = result.Place.ToString();
                }

                if (prize != null)
                {
                    bucksIcon.SetActive(prize.Bucks > 0);
                    coinsIcon.SetActive(prize.Coins > 0);
                    // Coins take precedence: when both are positive, the label shows the coin
                    // amount while both icons stay visible.
                    prizeLabel.text = ((prize.Coins > 0) ? prize.Coins.ToString() : prize.Bucks.ToString());
                    prizeLabel.gameObject.SetActive(true);
                }
            }
            else
            {
                for (int i = 0; i < placementIcons.Length; i++)
                {
                    placementIcons[i].SetActive(false);
                }
                placementLabel.gameObject.SetActive(false);
            }
        }

    }
}
