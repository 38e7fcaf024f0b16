/*
 * Tracks runs played and the highest run count claimed, both serialized to JSON. These are
 * compared against reward tiers that a delegate supplies on every read of Rewards. Initialize must
 * set that delegate before Rewards, GetMaxRuns or the claim checks are used. MarkRun stops
 * counting while any tier waits to be claimed, and SetClaimedRun records a claim and raises
 * ClaimingChanged.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class ParticipationRewardManager
{
    private ParticipationRewardManager.GetRewardsHandler getRewardsHandler;

    public event Action<ParticipationRewardManager> ClaimingChanged;

    public int GetMaxRuns()
    {

        List<ParticipationRewardDefinition> rewards = this.Rewards;
        if (rewards == null)
        {
            // A null list gives 0. Otherwise the result is the largest RunCount, which is also 0
            // for an empty list.
            return 0;
        }
        int result = 0;
        for (int i = 0; i < rewards.Count; i++)
        {
            if (rewards[i].RunCount > result)
            {
                result = rewards[i].RunCount;
            }
        }
        return result;
    }

    public void Initialize(ParticipationRewardManager.GetRewardsHandler getRewardsHandler)
    {
        this.getRewardsHandler = getRewardsHandler;
    }

    public bool IsThereAnythingThatNeedsClaiming()
    {
        List<ParticipationRewardDefinition> rewards = this.Rewards;
        if (rewards != null)
        {
            for (int i = 0; i < rewards.Count; i++)
            {
                if (rewards[i].GetState(this) == ParticipationRewardDefinition.State.NeedsClaiming)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public void MarkRun()
    {
        // For example, with tiers at 3 and 5 runs, the count holds at 3 after run 3 until
        // SetClaimedRun(3) or higher, and then resumes.
        if (!this.IsThereAnythingThatNeedsClaiming())
        {
            this.Runs++;
        }
    }

    public void Reset()
    {
        this.Runs = 0;
        this.ClaimedRun = 0;
    }

    public void SetClaimedRun(int runs)
    {
        this.ClaimedRun = runs;
        if (this.ClaimingChanged != null)
        {
            this.ClaimingChanged(this);
        }
    }

    public List<ParticipationRewardDefinition> Rewards
    {
        get
        {
            return this.getRewardsHandler();
        }
    }

    [JsonSerializable("claimedRun")]
    public int ClaimedRun { get; set; }

    [JsonSerializable("runs")]
    public int Runs { get; set; }

    public delegate List<ParticipationRewardDefinition> GetRewardsHandler();
}
