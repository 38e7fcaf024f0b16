/*
 * Displays one participation reward tier: its run count, its coin and bucks prizes (each shown
 * only above zero), a not-reached marker and a claim button. Initialize must come before UpdateUI
 * or IsClaimable, which read the reward and manager it stores. Clicking claim hides the button and
 * raises Claimed with this item. The item itself does not change the manager.
 */
using UnityEngine;
using System;

public class ParticipationRewardItem : MonoBehaviour
{
    public UnityEngine.GameObject notReachedYetPivot;
    public UnityEngine.GameObject coinPivot;
    public UILabel coinLabel;
    public UnityEngine.GameObject bucksPivot;
    public UILabel bucksLabel;
    public UILabel runLabel;
    public UnityEngine.GameObject claimPivot;


    private ParticipationRewardManager manager;

    public event Action<ParticipationRewardItem> Claimed;

    private void ClaimClicked(UIEvent e)
    {
        // The button is hidden before any handler runs. It comes back only when UpdateUI finds
        // that the tier still needs claiming and that claiming is allowed.
        this.claimPivot.SetActive(false);
        if (this.Claimed != null)
        {
            this.Claimed(this);
        }
    }

    public void Initialize(ParticipationRewardDefinition reward, ParticipationRewardManager manager)
    {
        this.Reward = reward;
        this.manager = manager;
    }

    public void UpdateUI(bool claimButtonAllowed)
    {
        this.runLabel.text = this.Reward.RunCount.ToString();
        this.UpdateUIFromState(this.Reward, this.Reward.GetState(this.manager), claimButtonAllowed);
    }

    private void UpdateUIFromState(ParticipationRewardDefinition reward, ParticipationRewardDefinition.State state, bool claimButtonAllowed)
    {
        // The prizes are always shown, whatever the state; the not-reached pivot only until the
        // reward is reached.
        bool showPivot = true;
        this.notReachedYetPivot.SetActive(state == ParticipationRewardDefinition.State.NotReached);
        // A tier that needs claiming while claimButtonAllowed is false shows neither the marker
        // nor the button.
        this.claimPivot.SetActive(state == ParticipationRewardDefinition.State.NeedsClaiming && claimButtonAllowed);
        if (showPivot)
        {
            this.coinPivot.SetActive(reward.CoinPrize > 0);
            this.bucksPivot.SetActive(reward.BucksPrize > 0);
            if (reward.CoinPrize > 0)
            {
                this.coinLabel.text = LanguageExtensions.FormatNumber(reward.CoinPrize, true);
            }
            if (reward.BucksPrize > 0)
            {
                this.bucksLabel.text = Language.FormatNumber(reward.BucksPrize);
            }
        }
    }

    public bool IsClaimable
    {
        get
        {
            return this.Reward.GetState(this.manager) == ParticipationRewardDefinition.State.NeedsClaiming;
        }
    }

    public ParticipationRewardDefinition Reward { get; private set; }
}
