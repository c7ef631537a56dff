/*
 * Event data for a received logger response: site description, raw bytes, receive time and phone
 * number, exposed only through read-only properties. Copies come from the copy constructor through
 * Init or from Clone, and both are shallow, so the response byte array is shared with the source.
 */
using System;
using CommonLib=PrimeWorks.CommonLib;
using PrimeWorks.CommonLib;

namespace Valmebex.Logger
{
	public class LoggerResponseEventArgs : EventArgs
	{
		private byte[] m_bytResponse = null;
		private string m_strSiteDesc = "";
		/// <summary>
		/// Stays DateTime.MinValue when the parameterless constructor is used.
		/// </summary>
		private DateTime m_dtReceived = DateTime.MinValue;
		private PhoneNumber m_objPhoneNumber;

		public LoggerResponseEventArgs() { }
		
		public LoggerResponseEventArgs(LoggerResponseEventArgs objLoggerResponseEventArgs)
		{
			Init(objLoggerResponseEventArgs);
		}

		/// <summary>
		/// Being virtual and called from the copy constructor, an override runs before the derived
		/// constructor body; a null source leaves all defaults.
		/// </summary>
		public virtual void Init(LoggerResponseEventArgs objLoggerResponseEventArgs)
		{
			if (objLoggerResponseEventArgs != null)
			{
				m_strSiteDesc = objLoggerResponseEventArgs.SiteDesc;
				m_bytResponse = objLoggerResponseEventArgs.Response;
				m_dtReceived = objLoggerResponseEventArgs.Received;
				m_objPhoneNumber = objLoggerResponseEventArgs.PhoneNumber;
			}
		}

		public LoggerResponseEventArgs(string strSiteDesc, PhoneNumber a_objPhoneNumber, byte[] arResponse, DateTime dtReceived)
		{
			m_strSiteDesc = strSiteDesc;
			m_bytResponse = arResponse;
			m_dtReceived = dtReceived;
			m_objPhoneNumber = a_objPhoneNumber;
		}

		public PhoneNumber PhoneNumber
		{
			get { return m_objPhoneNumber; }
		}

		public DateTime Received
		{
			get { return m_dtReceived; }
		}

		public byte[] Response
		{
			get { return m_bytResponse; }
		}

		public string SiteDesc
		{
			get { return m_strSiteDesc; }
		}

		public LoggerResponseEventArgs Clone()
		{
			return this.MemberwiseClone() as LoggerResponseEventArgs;
		}
	}
}
