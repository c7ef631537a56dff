/*
 * Command-builder exception; only the inner-exception form gains LoggerException's localized error
 * prefix, the plain form does not.
 */
using System;

namespace Valmebex.Logger
{
	public class LoggerCommandBuilderException : LoggerException
	{
		public LoggerCommandBuilderException(string strMessage): base(strMessage) {}
		public LoggerCommandBuilderException(string strMessage, Exception innerException): base(strMessage, innerException) {}

	}
}
