using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The participation rewards of a competition: one item per reward, along a bar of the runs played
/// so far. Claiming an item pays its coins and bucks and marks the rewards up to it as claimed.
/// </summary>
public class ParticipationRewardMenu : MonoBehaviour
{
	public GameObject itemPrefab;

	public UIGrid grid;

	public UILabel runsLabel;

	private Game game;

	private ParticipationRewardManager manager;

	private List<ParticipationRewardItem> items = new List<ParticipationRewardItem>();

	private void CreateItems()
	{
		for (int i = 0; i < items.Count; i++)
		{
			Destroy(items[i].gameObject);
		}
		items.Clear();
		List<ParticipationRewardDefinition> rewards = manager.Rewards;
		for (int i = 0; rewards != null && i < rewards.Count; i++)
		{
			GameObject go = (GameObject)Instantiate(itemPrefab);
			go.SetActive(true);
			go.transform.parent = grid.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			ParticipationRewardItem item = go.GetComponent<ParticipationRewardItem>();
			item.Initialize(rewards[i], manager);
			item.Claimed += HandleClaimed;
			items.Add(item);
		}
		grid.Reposition();
	}

	private void HandleClaimed(ParticipationRewardItem item)
	{
		CurrencyManager currency = game.Director.UserSettings.Currency;
		if (item.Reward.CoinPrize > 0)
		{
			currency.Coins += item.Reward.CoinPrize;
		}
		if (item.Reward.BucksPrize > 0)
		{
			currency.Diamonds += item.Reward.BucksPrize;
		}
		manager.SetClaimedRun(item.Reward.RunCount);
		game.SaveUserSettings();
		UpdateUI(true);
	}

	public void Initialize(Game game, ParticipationRewardManager manager)
	{
		this.game = game;
		this.manager = manager;
		itemPrefab.SetActive(false);
	}

	/// <summary>
	/// Rebuilds the items when the configured rewards changed, then shows each one's state.
	/// </summary>
	public void UpdateUI(bool claimButtonAllowed)
	{
		List<ParticipationRewardDefinition> rewards = manager.Rewards;
		if (rewards == null || rewards.Count != items.Count)
		{
			CreateItems();
		}
		for (int i = 0; i < items.Count; i++)
		{
			items[i].UpdateUI(claimButtonAllowed);
		}
		runsLabel.text = string.Format("{0}/{1}", Mathf.Min(manager.Runs, manager.GetMaxRuns()), manager.GetMaxRuns());
	}
}
