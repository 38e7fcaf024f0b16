// Replacement for Fyber's (SponsorPay) RequestError: the error of a request. The game reads none of its members.
namespace SponsorPay
{
	public class RequestError
	{
	}
}
