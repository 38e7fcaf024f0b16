using System;

/// <summary>
/// One slot of a wheel: a prize of AmountMin to AmountMax, both included. PrizeData names the
/// token of a Token prize.
/// </summary>
[Serializable]
public class SpinWheelSlotDefinition
{
	[JsonSerializable( "prize" )]
	public DailyEventPrize Prize { get; set; }

	[JsonSerializable( "prizeData" )]
	public string PrizeData { get; set; }

	[JsonSerializable( "amountMin" )]
	public int AmountMin { get; set; }

	[JsonSerializable( "amountMax" )]
	public int AmountMax { get; set; }
}
