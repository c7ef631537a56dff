// Stand-in for the host program that loads the plug-ins: an IHostBI with an in-memory database
// and an SMS server. It prints what the plug-ins tell it and what its SMS server sends.
using System;
using System.Collections.Generic;
using System.Text;
using PrimeWorks.CommonData;
using PrimeWorks.DataBaseLibrary;

namespace PrimeWorks.PlugIn
{
	public class PlugInHost : IHostBI
	{
		private AppInfo m_objAppInfo = new AppInfo() { Database = new DataBase(), SMSServer = new SMSServer() };

		public AppInfo GetAppInfo()
		{
			return m_objAppInfo;
		}

		public void ErrorMessage(bool a_blnShow, string a_strMessage)
		{
			Console.WriteLine("Error: " + a_strMessage);
		}

		public void Message(string a_strMessage)
		{
			Console.WriteLine("Message: " + a_strMessage);
		}
	}

	/// <summary>
	/// Sends what its clients raise on SendMessage and offers each incoming SMS to every client
	/// that can process it.
	/// </summary>
	public class SMSServer
	{
		private List<IATSMSClient> m_lstClients = new List<IATSMSClient>();
		private int m_intLastID = 0;
		public readonly List<SendMessageEventArgs.MessageDetail> Sent = new List<SendMessageEventArgs.MessageDetail>();

		public void Add(IATSMSClient a_objClient)
		{
			m_lstClients.Add(a_objClient);
			a_objClient.SendMessage += Client_SendMessage;
		}

		public void Remove(IATSMSClient a_objClient)
		{
			a_objClient.SendMessage -= Client_SendMessage;
			m_lstClients.Remove(a_objClient);
		}

		public void Receive(string a_strPhoneNumber, string a_strMessage)
		{
			byte[] arMessage = Encoding.GetEncoding(28591).GetBytes(a_strMessage);
			foreach (IATSMSClient objClient in m_lstClients.ToArray())
			{
				if (objClient.CanProcessSMSMessage(a_strMessage))
					objClient.ProcessSMSMessage((++m_intLastID).ToString(), a_strPhoneNumber, arMessage, DateTime.Now);
			}
		}

		private void Client_SendMessage(object sender, SendMessageEventArgs e)
		{
			foreach (SendMessageEventArgs.MessageDetail objDetail in e.Messages)
			{
				Sent.Add(objDetail);
				Console.WriteLine("SMS to {0}: {1}", objDetail.PhoneNumber, objDetail.Message);
			}
		}
	}
}
