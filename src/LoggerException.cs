/*
 * Base logger exception whose constructors build the message text from localized resource strings
 * fetched through Logger.ResourceManager before passing it to ApplicationException.
 */
using System;

namespace Valmebex.Logger
{
	public class LoggerException : ApplicationException
	{
		public LoggerException(string strLoggerName, string strMessage) : this(strLoggerName, strMessage, new byte[0]) { }

		public LoggerException(string strLoggerName, string strMessage, Exception innerException)
			: this(strLoggerName, strMessage, null, innerException) { }

		/// <summary>
		/// The message is the srLoggerErrorFormat resource formatted with the logger name as
		/// argument 0 and the message as argument 1.
		/// </summary>
		public LoggerException(string strLoggerName, string strMessage, byte[] arResponse)
			: this(string.Format(Logger.ResourceManager.GetString("srLoggerErrorFormat"), 
				strLoggerName, strMessage)) { }
		
		public LoggerException(string strLoggerName, string strMessage, byte[] arResponse, Exception innerException)
			: this(string.Format(Logger.ResourceManager.GetString("srLoggerErrorFormat"),
				strLoggerName, strMessage), innerException) { }
		
		public LoggerException(string strMessage): base(strMessage) {}
		
		/// <summary>
		/// Unlike the single-argument form, this puts the localized srLoggerError text and a
		/// newline before the message.
		/// </summary>
		public LoggerException(string strMessage, Exception innerException): 
			base(string.Format("{0}\n{1}", Logger.ResourceManager.GetString("srLoggerError"), strMessage), innerException)
		{ }
	}
}
