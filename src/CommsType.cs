/*
 * Numbers the transport kinds a logger connection can use, zero to four.
 */
namespace Valmebex.Logger
{
	public enum CommsType
	{
		Serial = 0,
		SMS = 1,
		InternetSMS = 2,
		SMSPWNet = 3,
		USB = 4
	}
}
