/// <summary>
/// What a prize slot gives: coins, bucks, or tokens of the token named in the slot's data.
/// </summary>
public enum DailyEventPrize
{
	Coins,
	Bucks,
	Token
}
