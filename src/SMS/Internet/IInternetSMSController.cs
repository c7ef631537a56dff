/*
 * Receives error and informational text, plus a record of each message sent or received with its
 * time and number.
 */
using System;
using System.Windows.Forms;

namespace Valmebex.Logger.SMS.Internet
{
	public interface IInternetSMSController
	{
		// Error and Informational Logging
		void Error( string msg );
		void Message( string msg );

		// Flow Logging
		void SentMessage( DateTime time, string number, string message);
		void ReceivedMessage( DateTime time, string number, string message);
	}
}
