/*
 * A response with two settable parts: a request error and a successful currency transaction.
 */
namespace SponsorPay
{
	public class VCSResponse : AbstractResponse
	{
		public VCSResponse ()
		{
		}
        public RequestError error { get; set; }
        public SuccessfulCurrencyResponse transaction { get; set; }
    }
}
