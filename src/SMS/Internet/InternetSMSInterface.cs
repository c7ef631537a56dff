using System;
using System.Collections.Generic;
using System.Threading;
using System.Web;
using PrimeWorks.CommonData;
using PrimeWorks.CommonLib;

namespace Valmebex.Logger.SMS.Internet
{
	/// <summary>
	/// The one link to the internet SMS gateway, whose address is the InternetSMSAddress setting.
	/// Sends messages, and while clients are registered fetches each second the messages that
	/// have arrived and hands each to the clients that take it.
	/// </summary>
	public class InternetSMSInterface : HTTPInterface
	{
		#region Variables
		public static readonly InternetSMSInterface Instance = new InternetSMSInterface();

		/// <summary>
		/// Told of errors, messages and the traffic, when the caller hands one in.
		/// </summary>
		public IInternetSMSController Controller = null;

		private List<IInternetSMSClient> m_lstClients = new List<IInternetSMSClient>();
		private Timer m_objFetchTimer;
		#endregion

		#region Construction
		private InternetSMSInterface()
		{
			m_objFetchTimer = new Timer(FetchTimer_Tick, null, 1000, 1000);
		}
		#endregion

		#region Methods
		internal void Register(IInternetSMSClient a_objClient)
		{
			lock (m_lstClients)
				m_lstClients.Add(a_objClient);
		}

		/// <summary>
		/// A client that is not registered is passed over quietly.
		/// </summary>
		internal void Unregister(IInternetSMSClient a_objClient)
		{
			lock (m_lstClients)
				m_lstClients.Remove(a_objClient);
		}

		public bool SendMessage(string strNumber, string strMessage)
		{
			try
			{
				HTTPResponseEx objResponse = ResolveURL(new SMSProperties().InternetSMSAddress + "/send?number="
					+ HttpUtility.UrlEncode(strNumber) + "&message=" + HttpUtility.UrlEncode(strMessage));
				bool blnSent = objResponse != null && objResponse.m_strContent == "OK";
				if (blnSent && Controller != null)
					Controller.SentMessage(DateTime.Now, strNumber, strMessage);
				return blnSent;
			}
			catch (Exception ex)
			{
				if (Controller != null)
					Controller.Error(ex.Message);
				return false;
			}
		}

		/// <summary>
		/// Fetches the messages that have arrived, one "number text" line each.
		/// </summary>
		private void FetchTimer_Tick(object objState)
		{
			lock (m_lstClients)
			{
				if (m_lstClients.Count == 0)
					return;
			}
			try
			{
				HTTPResponseEx objResponse = ResolveURL(new SMSProperties().InternetSMSAddress + "/receive");
				if (objResponse == null)
					return;
				foreach (string strLine in objResponse.m_strContent.Split('\n'))
				{
					int intSpace = strLine.IndexOf(' ');
					if (intSpace > 0)
						MessageArrived(new InternetMessage(new PhoneNumber(strLine.Substring(0, intSpace)),
							Logger.StringToArray(strLine.Substring(intSpace + 1).TrimEnd('\r')), DateTime.Now));
				}
			}
			catch (Exception ex)
			{
				if (Controller != null)
					Controller.Error(ex.Message);
			}
		}

		private void MessageArrived(InternetMessage objMessage)
		{
			string strNumber = objMessage.PhoneNumber.InternationalNumber;
			if (Controller != null)
				Controller.ReceivedMessage(objMessage.Time, strNumber, Logger.ArrayToString(objMessage.ReceiveRawMessage));

			IInternetSMSClient[] arClients;
			lock (m_lstClients)
				arClients = m_lstClients.ToArray();
			bool blnTaken = false;
			foreach (IInternetSMSClient objClient in arClients)
			{
				if (objClient.IsCommandResponse(objMessage.ReceiveRawMessage) || objClient.IsMessageBinary(objMessage.ReceiveRawMessage))
				{
					objClient.MessageReceived(objMessage);
					blnTaken = true;
				}
			}
			if (!blnTaken && Controller != null)
				Controller.Message(string.Format(ResMan.GetString("srMessageNotTaken"), strNumber));
		}
		#endregion
	}
}
