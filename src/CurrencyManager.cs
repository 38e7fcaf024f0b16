/// <summary>
/// The player's coins and bucks (Diamonds). Every write raises the matching changed event with
/// the value before and after, also when the value stays the same.
/// </summary>
public class CurrencyManager
{
	public delegate void CurrencyChangedHandler( CurrencyManager currencyManager, int previous, int current );

	public event CurrencyChangedHandler CoinsChanged;
	public event CurrencyChangedHandler DiamondsChanged;

	private int coins;
	private int diamonds;


	// GETTERS | SETTERS
	[JsonSerializable( "coins" )]
	public int Coins
	{
		get { return coins; }
		set
		{
			int previous = coins;
			coins = value;

			if ( CoinsChanged != null )
			{
				CoinsChanged( this, previous, coins );
			}
		}
	}

	[JsonSerializable( "diamonds" )]
	public int Diamonds
	{
		get { return diamonds; }
		set
		{
			int previous = diamonds;
			diamonds = value;

			if ( DiamondsChanged != null )
			{
				DiamondsChanged( this, previous, diamonds );
			}
		}
	}
}
