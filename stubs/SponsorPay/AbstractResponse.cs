// Replacement for Fyber's (SponsorPay) AbstractResponse: the base of the SDK's answers. The game reads none of its members.
namespace SponsorPay
{
	public class AbstractResponse
	{
	}
}
