using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The active missions of the player's rank step, one MissionItem each, over the rank bar. A
/// claimed or skipped mission gives the current character a medal; the medal that completes the
/// step ranks the character up (CharacterRankUpView) and moves the player to the next step, whose
/// missions slide in. Skipping costs skipPrice bucks.
/// </summary>
public class MissionPanel : MonoBehaviour
{
	public int skipPrice = 5;

	public MissionItem[] items;

	public RankBar rankBar;

	private bool claimingEnabled;

	private bool isFromPauseMenu;

	private bool isClaiming;

	private Game game;

	private void AddHandlers()
	{
		for (int i = 0; i < items.Length; i++)
		{
			items[i].ClaimClicked -= HandleClaimClicked;
			items[i].ClaimClicked += HandleClaimClicked;
			items[i].SkipClicked -= HandleSkipClicked;
			items[i].SkipClicked += HandleSkipClicked;
		}
	}

	/// <summary>
	/// Medal, rank and step of one mission claimed (or skipped) on the item.
	/// </summary>
	private IEnumerator ClaimCr(MissionItem item, bool skipped)
	{
		isClaiming = true;
		TravelManager travel = game.Director.UserSettings.Travel;
		Character character = game.Director.UserSettings.Characters.Current;
		item.StartClaim();
		int medal = travel.RankProgress;
		if (item.Medal != null && medal < rankBar.medals.Length)
		{
			yield return item.MoveMedal(rankBar.medals[medal].transform);
		}
		item.CompleteAndClaim(skipped);
		// A mission completed by play was counted when it completed (Game); a skipped one counts
		// here.
		if (skipped)
		{
			game.Director.GameEventManager.FireEvent(GameEventType.CompleteMission);
		}

		if (travel.IsRankComplete)
		{
			// The view shows the rank being reached, before the medal that reaches it is counted.
			yield return AdProviderKiip.ShowCharacterRankUpView(game, character);
			character.Medals++;
			game.Director.UserSettings.Characters.InvokeCharacterRankedUp(character, character.GetRank(game.Director.rankDatabase));
			game.Director.GameEventManager.FireEvent(GameEventType.LevelUpCharacter);
			yield return FiberHelper.RunParallel(MoveItems(true));
			travel.InvokeProgress(MaxTravelProgress());
			game.SaveUserSettings();
			UpdateUI();
			yield return FiberHelper.RunParallel(MoveItems(false));
		}
		else
		{
			character.Medals++;
			game.SaveUserSettings();
			UpdateUI();
		}
		isClaiming = false;
	}

	private void HandleClaimClicked(MissionItem item)
	{
		if (!isClaiming && claimingEnabled)
		{
			FiberCtrl.Pool.Run(ClaimCr(item, false));
		}
	}

	private void HandleSkipClicked(MissionItem item)
	{
		CurrencyManager currency = game.Director.UserSettings.Currency;
		if (!isClaiming && currency.Diamonds >= skipPrice)
		{
			currency.Diamonds -= skipPrice;
			FiberCtrl.Pool.Run(ClaimCr(item, true));
		}
	}

	public void Initialize(Game game, bool claimingEnabled, bool isFromPauseMenu)
	{
		this.game = game;
		this.claimingEnabled = claimingEnabled;
		this.isFromPauseMenu = isFromPauseMenu;
		AddHandlers();
		for (int i = 0; i < items.Length; i++)
		{
			items[i].ResetMovement();
		}
		UpdateUI();
	}

	/// <summary>
	/// The last step of the travel missions.
	/// </summary>
	private int MaxTravelProgress()
	{
		int max = 0;
		List<MissionDefinition> travelMissions = game.Director.missionDatabase.travelMissions;
		for (int i = 0; i < travelMissions.Count; i++)
		{
			max = Mathf.Max(max, travelMissions[i].Order);
		}
		return max;
	}

	private IEnumerator[] MoveItems(bool moveOut)
	{
		IEnumerator[] moves = new IEnumerator[items.Length];
		for (int i = 0; i < items.Length; i++)
		{
			moves[i] = moveOut ? items[i].MoveOut() : items[i].MoveIn();
		}
		return moves;
	}

	private void UpdateUI()
	{
		List<Mission> missions = game.Director.UserSettings.Missions.ActiveMissions;
		for (int i = 0; i < items.Length; i++)
		{
			items[i].Initialize(game, i, i < missions.Count ? missions[i] : null, rankBar, claimingEnabled, isFromPauseMenu, skipPrice.ToString(), false);
		}
		rankBar.UpdateBar(game);
	}
}
