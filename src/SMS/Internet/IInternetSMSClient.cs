/*
 * Internal contract for taking incoming internet messages and classifying raw message bytes.
 */
using PrimeWorks.CommonData;
using System.Windows.Forms;

namespace Valmebex.Logger.SMS.Internet
{
	internal interface IInternetSMSClient
	{
		void MessageReceived( InternetMessage msg );
		bool IsMessageBinary( byte[] msg );
		bool IsCommandResponse( byte[] msg );
	}
}
