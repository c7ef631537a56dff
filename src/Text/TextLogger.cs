using System;

namespace Valmebex.Logger.Text
{
	/// <summary>
	/// A logger whose commands and responses are text. The prefixes come from ITextLogger, which
	/// the concrete logger implements.
	/// </summary>
	public abstract class TextLogger : Logger
	{
		#region Construction
		public TextLogger(CommsType eCommsType)
			: base(eCommsType)
		{
		}
		#endregion

		#region Methods
		/// <summary>
		/// Sends the command text behind the logger's transmit prefix.
		/// </summary>
		public bool SendCommand(string strCommand, string strDescription, TextLoggerCommandFlags eCommandToWaitFor)
		{
			ITextLogger objTextLogger = this as ITextLogger;
			string strPrefix = objTextLogger == null ? "" : objTextLogger.LoggerTransmitPrefix;
			return SendCommand(StringToArray(strPrefix + strCommand), strDescription, (LoggerCommandFlags)eCommandToWaitFor, false);
		}

		/// <summary>
		/// True for text that starts with the response or the error response prefix.
		/// </summary>
		public override bool IsCommandResponse(byte[] arResponse)
		{
			ITextLogger objTextLogger = this as ITextLogger;
			if (objTextLogger == null)
				return base.IsCommandResponse(arResponse);
			string strResponse = ArrayToString(arResponse);
			return strResponse.StartsWith(objTextLogger.LoggerResponsePrefix)
				|| strResponse.StartsWith(objTextLogger.LoggerResponseErrorPrefix);
		}
		#endregion
	}

	public interface ITextLogger
	{
		string LoggerTransmitPrefix { get; }
		string LoggerResponsePrefix { get; }
		string LoggerResponseErrorPrefix { get; }

		string GetEEDesc(LoggerEEMemoryLocations eEEMemoryLocation);
	}

	/// <summary>
	/// Same bit values as LoggerCommandFlags, so a text logger's flags cast to it unchanged.
	/// </summary>
	[Flags()]
	public enum TextLoggerCommandFlags : ulong
	{
		None = 0
	}

	/// <summary>
	/// The locations of a logger's EEPROM that GetEEDesc describes.
	/// </summary>
	public enum LoggerEEMemoryLocations
	{
	}

	public class TextLoggerCommandBuilder : LoggerCommandBuilder
	{
		public TextLoggerCommandBuilder(TextLogger objTextLogger)
			: base(objTextLogger)
		{
		}
	}
}

namespace Valmebex.Logger.Exceptions
{
	public class TextLoggerException : LoggerException
	{
		public TextLoggerException(string strMessage) : base(strMessage) { }
		public TextLoggerException(string strMessage, Exception innerException) : base(strMessage, innerException) { }
	}
}
