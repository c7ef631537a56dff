// Stand-in for the host's common data library (PrimeWorks.CommonData): only the members that
// this library and the host stand-in call.
using System;
using System.Collections.Generic;
using PrimeWorks.CommonLib;

namespace PrimeWorks.CommonData
{
	public class PWObject { }

	/// <summary>
	/// A message that arrived through the internet SMS gateway.
	/// </summary>
	public class InternetMessage
	{
		public readonly PhoneNumber PhoneNumber;
		public readonly byte[] ReceiveRawMessage;
		public readonly DateTime Time;

		public InternetMessage(PhoneNumber a_objPhoneNumber, byte[] a_arRawMessage, DateTime a_dtTime)
		{
			PhoneNumber = a_objPhoneNumber;
			ReceiveRawMessage = a_arRawMessage;
			Time = a_dtTime;
		}
	}

	/// <summary>
	/// The SMS server's view of a client that sends and processes SMS messages.
	/// </summary>
	public interface IATSMSClient
	{
		event EventHandler<SendMessageEventArgs> SendMessage;
		bool CanProcessSMSMessage(string message);
		bool ProcessSMSMessage(string id, string phoneNumber, byte[] bytesMessage, DateTime dt);
	}

	public class SendMessageEventArgs : EventArgs
	{
		public class MessageDetail
		{
			public string PhoneNumber;
			public string Message;
		}

		public readonly List<MessageDetail> Messages;
		public readonly string SMSType;

		public SendMessageEventArgs(List<MessageDetail> a_lstMessages, string a_strSMSType)
		{
			Messages = a_lstMessages;
			SMSType = a_strSMSType;
		}
	}
}
