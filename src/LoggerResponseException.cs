/*
 * Exception for logger response failures; the logger-name overloads wrap the text with the
 * srLoggerErrorFormat resource before chaining.
 */
using System;
using System.Text;

namespace Valmebex.Logger
{
	public class LoggerResponseException: LoggerException
	{
		public LoggerResponseException(string strLoggerName, string strMessage)
			: this(string.Format(Logger.ResourceManager.GetString("srLoggerErrorFormat"), 
					strLoggerName, strMessage)) {}

		/// <summary>
		/// The formatted text then passes through LoggerException's inner-exception constructor,
		/// which also adds the srLoggerError prefix.
		/// </summary>
		public LoggerResponseException(string strLoggerName, string strMessage, Exception innerException)
			: this(string.Format(Logger.ResourceManager.GetString("srLoggerErrorFormat"),
					strLoggerName, strMessage), innerException) { }

		public LoggerResponseException(string strMessage): base(strMessage) {}
				public LoggerResponseException(string strMessage, Exception innerException): base(strMessage, innerException) {}
	}
}
