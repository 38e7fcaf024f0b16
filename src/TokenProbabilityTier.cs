/*
 * One step of a token's odds: a tier applies from AmountLimit collected tokens upward and carries
 * run and gearbox chances plus a spawn distance range.
 */
using System;

[Serializable]
public class TokenProbabilityTier
{
    [JsonSerializable("amountLimit")]
    public int AmountLimit { get; set; }

    [JsonSerializable("chance")]
    public float ChanceTokenWillSpawnNextRun { get; set; }

    [JsonSerializable("gearboxChance")]
    public float GearboxChance { get; set; }

    [JsonSerializable("maxDistance")]
    public float MaxDistance { get; set; }

    [JsonSerializable("minDistance")]
    public float MinDistance { get; set; }
}
