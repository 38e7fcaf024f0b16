using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A score board of a league or tournament: one row per user, best score first, users without a
/// score last. The owner supplies the score of each user, which one is the player, and
/// optionally the prize of each placement and the competition's end time.
/// </summary>
public class MainMenuScoreBoardYes : MonoBehaviour
{
	public UIGrid grid;

	public UILabel timerLabel;

	private Game game;

	private GameObject itemPrefab;

	private List<MainMenuScoreBoardItem> items = new List<MainMenuScoreBoardItem>();

	public Func<DateTime> EndTimerFunction { get; set; }

	public Func<CloudUser, CloudScore> GetScoreFunction { get; set; }

	public Func<int, CompetitionPlacementPrize> GetPlacementFunction { get; set; }

	public Func<CloudUser, bool> IsLocalUser { get; set; }

	/// <summary>
	/// The player's row index, 0 for the first; -1 when the player is not on the board.
	/// </summary>
	public int LocalUserPlacement { get; private set; }

	public void Initialize(Game game, GameObject itemPrefab)
	{
		this.game = game;
		this.itemPrefab = itemPrefab;
		LocalUserPlacement = -1;
	}

	private int ScoreOf(CloudUser user)
	{
		CloudScore score = GetScoreFunction(user);
		return score != null ? score.Score : -1;
	}

	private void Update()
	{
		if (EndTimerFunction != null && timerLabel != null)
		{
			TimeSpan left = EndTimerFunction() - DateTime.UtcNow;
			if (left < TimeSpan.Zero)
			{
				left = TimeSpan.Zero;
			}
			timerLabel.text = string.Format("{0}d {1:00}:{2:00}:{3:00}", left.Days, left.Hours, left.Minutes, left.Seconds);
		}
	}

	public void UpdateList(List<CloudUser> users)
	{
		for (int i = 0; i < items.Count; i++)
		{
			Destroy(items[i].gameObject);
		}
		items.Clear();
		LocalUserPlacement = -1;

		List<CloudUser> sorted = new List<CloudUser>(users);
		// A stable sort keeps users of equal score in the order given.
		for (int i = 1; i < sorted.Count; i++)
		{
			CloudUser user = sorted[i];
			int j = i - 1;
			while (j >= 0 && ScoreOf(sorted[j]) < ScoreOf(user))
			{
				sorted[j + 1] = sorted[j];
				j--;
			}
			sorted[j + 1] = user;
		}

		for (int i = 0; i < sorted.Count; i++)
		{
			GameObject go = (GameObject)Instantiate(itemPrefab);
			go.SetActive(true);
			go.transform.parent = grid.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			MainMenuScoreBoardItem item = go.GetComponent<MainMenuScoreBoardItem>();
			bool isLocal = IsLocalUser(sorted[i]);
			if (isLocal)
			{
				LocalUserPlacement = i;
			}
			item.Initialize(game, sorted[i], GetScoreFunction(sorted[i]), game.Director.FacebookClient, false);
			item.SetRank(i + 1, isLocal);
			if (GetPlacementFunction != null)
			{
				item.UpdatePrizeUI(GetPlacementFunction(i));
			}
			else
			{
				item.HidePrizeUI();
			}
			items.Add(item);
		}
		grid.Reposition();
	}
}
