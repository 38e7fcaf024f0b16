// Replacement for Fyber's (SponsorPay) SuccessfulCurrencyResponse: a successful currency transaction. The game reads none of its members.
namespace SponsorPay
{
	public class SuccessfulCurrencyResponse
	{
	}
}
