/*
 * Shows the end-of-tournament results as a virtual scrolling list with one row per owned theme,
 * totals the prizes those rows earn and lets the player claim them. Initialize must run before
 * UpdateUI, which builds the row list, gives its count to the virtual scroll list and recomputes
 * the totals. The scroll list then calls ItemCreated to fill each visible row. The claim handler
 * reads the totals that UpdateUI left behind, clears the stored results and participation rewards,
 * and opens TournamentEndedView, which credits the currency.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class TournamentEndedMenu : MonoBehaviour
{
	public UIScrollableHorizontalPanelBase scrollPanel;
	public GameObject itemPrefab;
	public GameObject claimButtonClaimPivot;
	public GameObject claimButtonClosePivot;
	public TournamentEndedTotalRewards totalRewards;
	private Game game;
	/// <summary>
	/// Rows in display order, where index 0 is an empty header row inserted by UpdateUI; the scroll
	/// callbacks, the prize totals and GetBestPlacement all read this list.
	/// </summary>
	private List<CloudLeagueResult> items;
	/// <summary>
	/// Sum of all row prizes, recomputed by UpdateTotalPrize; when both totals are zero there is
	/// nothing to claim.
	/// </summary>
	private int totalBucks;
	private int totalCoins;
	private VirtualScrollList virtualScrollList;
	/// <summary>
	/// Raised on claim after the stored results are cleared and before the reward view opens.
	/// </summary>
	public event Action<TournamentEndedMenu> ClaimClicked;
	private void ClaimButtonClicked (UIEvent e)
	{
		// Results and participation rewards are cleared first; the totals in the fields were
		// computed earlier and stay valid for the view below.
		game.Director.LeagueManager.ClearLastResult ();
		game.Director.UserSettings.LeagueParticipationRewards.Reset ();
		game.Director.UserSettings.TournamentParticipationRewards.Reset ();
		if (this.ClaimClicked != null) {
			this.ClaimClicked (this);
		}
		// With no prize the button acts as a close, and no reward view is pushed.
		if (totalBucks > 0 || totalCoins > 0) {
			int score;
			int bestPlacement = GetBestPlacement (out score);
			// Only a first place in one of the rows counts as a tournament win.
			if (bestPlacement == 1) {
				game.Director.GameEventManager.FireEvent (GameEventType.WinTournament);
			}
			game.GameMenu.OverlayViews.PushView<TournamentEndedView> ().Show (totalBucks, totalCoins, bestPlacement, score);
		}
	}
	/// <summary>
	/// Fills the pending results with four fixed rows for leaderboards 0, 1, 8 and 2, with first
	/// place on all of them except leaderboard 8.
	/// </summary>
	public void CreateTestData ()
	{
		LeagueManager.LeagueResultState pendingResults = game.Director.LeagueManager.PendingResults;
		pendingResults.PeriodId = 1;
		List<CloudLeagueResult> results = new List<CloudLeagueResult> ();
		CloudLeagueResult cloudLeagueResult = new CloudLeagueResult ();
		cloudLeagueResult.Leaderboard = 0;
		cloudLeagueResult.LeagueId = 0;
		cloudLeagueResult.Place = 1;
		cloudLeagueResult.Score = 20321;
		results.Add (cloudLeagueResult);
		cloudLeagueResult = new CloudLeagueResult ();
		cloudLeagueResult.Leaderboard = 1;
		cloudLeagueResult.LeagueId = 0;
		cloudLeagueResult.Place = 1;
		cloudLeagueResult.Score = 5000;
		results.Add (cloudLeagueResult);
		cloudLeagueResult = new CloudLeagueResult ();
		cloudLeagueResult.Leaderboard = 8;
		cloudLeagueResult.LeagueId = 0;
		cloudLeagueResult.Place = 2;
		cloudLeagueResult.Score = 60000;
		results.Add (cloudLeagueResult);
		cloudLeagueResult = new CloudLeagueResult ();
		cloudLeagueResult.Leaderboard = 2;
		cloudLeagueResult.LeagueId = 0;
		cloudLeagueResult.Place = 1;
		cloudLeagueResult.Score = 6000;
		results.Add (cloudLeagueResult);
		pendingResults.Results = results;
	}
	/// <summary>
	/// Finds the lowest non-zero place among the rows and reports that row's score; on a tie the
	/// earlier row wins. Example: places 0, 3, 1, 1 with scores 0, 50, 70, 90 give place 1 and
	/// score 70. With no ranked row it returns 0 and score 0.
	/// </summary>
	private int GetBestPlacement (out int score)
	{
		int bestPlace = int.MaxValue;
		bool found = false;
		score = 0;
		for (int i = 0; i < items.Count; i++) {
			int place = items [i].Place;
			if (place != 0 && place < bestPlace) {
				bestPlace = place;
				score = items [i].Score;
				found = true;
			}
		}
		return found ? bestPlace : 0;
	}
	/// <summary>
	/// Place is 1-based, so place 2 reads placement prize index 1 from tier 0 of the prize set
	/// chosen by the result's league type. An unranked row, or a league type outside the configured
	/// prize list, yields null.
	/// </summary>
	private CompetitionPlacementPrize GetPrizeFromResult (CloudLeagueResult result)
	{
		if (result.Place > 0) {
			int index = (int)result.LeagueType;
			CompetitionPrizes leaguePrize = (index >= 0 && index < game.Director.ConfigurationManager.Config.LeaguePrizes.Count) ? game.Director.ConfigurationManager.Config.LeaguePrizes [index] : null;
			if (leaguePrize != null) {
				return leaguePrize.GetPrizeTier (0).GetPlacementPrize (result.Place - 1);
			}
		}
		return null;
	}
	/// <summary>
	/// Matches a theme to a result by casting the theme to its leaderboard number, and the first
	/// match wins. A theme without a result gets a new unranked row with score 0, so every owned
	/// theme still shows.
	/// </summary>
	private CloudLeagueResult GetResultFromTheme (ThemeTypes theme, List<CloudLeagueResult> results)
	{
		int leaderboard = (int)theme;
		for (int i = 0; i < results.Count; i++) {
			if (results [i].Leaderboard == leaderboard) {
				return results [i];
			}
		}
		CloudLeagueResult cloudLeagueResult = new CloudLeagueResult ();
		cloudLeagueResult.Leaderboard = leaderboard;
		cloudLeagueResult.LeagueId = 0;
		cloudLeagueResult.Place = 0;
		cloudLeagueResult.Score = 0;
		return cloudLeagueResult;
	}
	/// <summary>
	/// Must run before UpdateUI. The prefab is only a template for the scroll list, so it is
	/// hidden; rows are filled on demand by ItemCreated.
	/// </summary>
	public void Initialize (Game game)
	{
		this.game = game;
		this.items = new List<CloudLeagueResult> ();
		this.itemPrefab.SetActive (false);
		this.virtualScrollList = new VirtualScrollList ();
		this.virtualScrollList.Initialize (this.scrollPanel, this.itemPrefab, 1);
		this.virtualScrollList.ElementCreated = new VirtualScrollList.ElementInvokeHandler (ItemCreated);
		this.virtualScrollList.ElementDeleted = new VirtualScrollList.ElementInvokeHandler (ItemDeleted);
	}
	/// <summary>
	/// Called by the scroll list for each row it brings into view. Out-of-range indexes are
	/// ignored, and the row's scale is reset to one before it is filled with its prize, result and
	/// index.
	/// </summary>
	private void ItemCreated (GameObject element, int index)
	{
		if (index >= 0 && index < this.items.Count) {
			CloudLeagueResult result = this.items [index];
			TournamentEndedItem item = element.GetComponent<TournamentEndedItem> ();
			item.transform.localScale = Vector3.one;
			item.UpdateUI (GetPrizeFromResult (result), result, index);
		}
	}
	private void ItemDeleted (GameObject element, int index)
	{
	}
	/// <summary>
	/// Sums bucks and coins over the rows that have a prize, shows the totals, and switches the
	/// button between its claim and close look.
	/// </summary>
	private void UpdateTotalPrize ()
	{
		this.totalBucks = 0;
		this.totalCoins = 0;
		for (int i = 0; i < this.items.Count; i++) {
			CompetitionPlacementPrize prizeFromResult = GetPrizeFromResult (this.items [i]);
			if (prizeFromResult != null) {
				this.totalBucks += prizeFromResult.Bucks;
				this.totalCoins += prizeFromResult.Coins;
			}
		}
		totalRewards.UpdateUI (this.totalCoins, this.totalBucks);
		bool hasPrizes = totalBucks > 0 || totalCoins > 0;
		claimButtonClaimPivot.SetActive (hasPrizes);
		claimButtonClosePivot.SetActive (!hasPrizes);
	}
	/// <summary>
	/// Builds one row for the default theme and one for each other owned theme whose id resolves;
	/// the loop skips the default theme so it never gets two rows.
	/// </summary>
	public void UpdateUI (List<CloudLeagueResult> results)
	{
		this.items.Clear ();
		this.items.Add (GetResultFromTheme (ThemeManager.DefaultTheme, results));
		List<string> themesOwned = game.Director.UserSettings.Travel.ThemesOwned;
		for (int i = 0; i < themesOwned.Count; i++) {
			ThemeTypes theme;
			if (ThemeLocalizations.TryGetThemeFromID (themesOwned [i], out theme) && theme != ThemeManager.DefaultTheme) {
				this.items.Add (GetResultFromTheme (theme, results));
			}
		}
		// Orders unranked rows first, then by place from largest to smallest, so first place ends
		// at the bottom. Example: places 1, 3, 0 become 0, 3, 1.
		this.items.Sort ((CloudLeagueResult a, CloudLeagueResult b) => {
			if (a.Place == 0 && b.Place > 0) {
				return -1;
			}
			if (b.Place == 0 && a.Place > 0) {
				return 1;
			}
			// Two unranked rows compare as equal.
			if (b.Place == 0 && a.Place == 0) {
				return 0;
			}
			return b.Place.CompareTo (a.Place);
		});
		// The empty row is inserted after sorting so that it stays at index 0, above all results.
		this.items.Insert (0, new CloudLeagueResult ());
		// The scroll list is reset to the new row count and scrolled to the top, then the totals
		// are recomputed for the claim button.
		this.virtualScrollList.Clear ();
		this.virtualScrollList.SetItemsCount (this.items.Count);
		this.virtualScrollList.ScrollToTop ();
		this.UpdateTotalPrize ();
	}
}
