/// <summary>
/// Defines a reward tier read from JSON. The tier needs claiming once the manager's Runs reaches
/// RunCount, and stays that way until ClaimedRun reaches it. For example, RunCount 5 with Runs 7
/// and ClaimedRun 3 needs claiming.
/// </summary>
public class ParticipationRewardDefinition
{
    [JsonSerializable("bucksPrize")]
    public int BucksPrize { get; set; }

    [JsonSerializable("coinPrize")]
    public int CoinPrize { get; set; }

    [JsonSerializable("runCount")]
    public int RunCount { get; set; }

    public ParticipationRewardDefinition.State GetState(ParticipationRewardManager manager)
    {
        if (manager.Runs < this.RunCount)
        {
            return ParticipationRewardDefinition.State.NotReached;
        }
        return ((manager.ClaimedRun < this.RunCount) ? ParticipationRewardDefinition.State.NeedsClaiming : ParticipationRewardDefinition.State.Claimed);
    }

    public enum State
    {
        NotReached,
        NeedsClaiming,
        Claimed
    }
}
