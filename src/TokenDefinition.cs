/*
 * Holds one token's serialized settings and picks the probability tier that applies at a given
 * token count. The two chance getters read their value from that tier and return 0 when there is
 * none.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class TokenDefinition
{
    [JsonSerializable("amount")]
    public int Amount { get; set; }

    [JsonSerializable("guaranteedTokenAfterHours")]
    public int GuaranteedTokenAfterHours { get; set; }

    [JsonSerializable("icon")]
    public string Icon { get; set; }

    [JsonSerializable("id")]
    public string ID { get; set; }

    [JsonSerializable("maxTokensPerDay")]
    public int MaxTokensPerDay { get; set; }

    [JsonSerializable("probabilitytiers", JsonOption.Container, typeof(TokenProbabilityTier))]
    public List<TokenProbabilityTier> ProbabilityTiers { get; set; }

    /// <summary>
    /// Returns 0 only when the tier list is null or empty, since GetProbabilityTier otherwise
    /// always yields a tier.
    /// </summary>
    public float GetChanceOfSpawningTokenNextRun(int tokenCount)
    {
        TokenProbabilityTier t = GetProbabilityTier(tokenCount);

        if (t == null)
            return 0;
        else
            return t.ChanceTokenWillSpawnNextRun;
    }

    public float GetChanceOfTokenInGearbox(int tokenCount)
    {
        TokenProbabilityTier t = GetProbabilityTier(tokenCount);

        if (t == null)
            return 0;
        else
            return t.GearboxChance;
    }

    /// <summary>
    /// Scanning from the end returns the last tier whose AmountLimit is at or below tokenCount:
    /// with limits 0, 3 and 6 and a count of 4, index 2 fails and index 1 is returned.
    /// </summary>
    public TokenProbabilityTier GetProbabilityTier(int tokenCount)
    {
        if (ProbabilityTiers == null)
            return null;

        if (ProbabilityTiers.Count == 0)
            return null;

        // Find the highest match
        // Loop backwards so we pick the higher one in the list in the case of ties
        for (int i = ProbabilityTiers.Count - 1; i >= 0; i--)
        {
            if (tokenCount >= ProbabilityTiers[i].AmountLimit)
                return ProbabilityTiers[i];
        }

        // A count below every limit falls back to the first tier rather than null.
        return ProbabilityTiers[0];
    }
}
