/*
 * Describes one expected logger response: the leading bytes that identify it, the command flag it
 * answers, and either a handler delegate or a description plus event-args type. Match tests a
 * received buffer against those bytes, and LastResponseEventArgs is a public writable slot for the
 * latest event arguments.
 */
using System;

namespace Valmebex.Logger
{
	public class LoggerResponse
	{

		public readonly byte[] ResponseBytes;
		/// <summary>
		/// Every constructor chains to the full one, which always overwrites this default with its
		/// argument, possibly null.
		/// </summary>
		public readonly string ResponseDescription = "";
		public readonly LoggerCommandFlags CommandFlag;
		public Delegate OnLoggerResponseReceivedHandler = null;
		public readonly Type ResponseArgsType;

		public LoggerResponseEventArgs LastResponseEventArgs = null;
		
		/// <summary>
		/// Handler form: the description becomes empty and ResponseArgsType is null.
		/// </summary>
		public LoggerResponse(byte[] arResponseBytes, LoggerCommandFlags eCommandFlag, Delegate objOnLoggerResponseReceivedHandler)
			: this(arResponseBytes, eCommandFlag, objOnLoggerResponseReceivedHandler, "", null) { }

		/// <summary>
		/// Description form: no handler delegate is attached.
		/// </summary>
		public LoggerResponse(byte[] arResponseBytes, LoggerCommandFlags eCommandFlag, string strResponseDescription, Type typResponseArgs)
			: this(arResponseBytes, eCommandFlag, null, strResponseDescription, typResponseArgs) { }
		
		public LoggerResponse(byte[] arResponseBytes, LoggerCommandFlags eCommandFlag, Delegate objOnLoggerResponseReceivedHandler, string strResponseDescription, Type typResponseArgs)
		{
			ResponseBytes = arResponseBytes;
			CommandFlag = eCommandFlag;
			OnLoggerResponseReceivedHandler = objOnLoggerResponseReceivedHandler;
			ResponseDescription = strResponseDescription;
			ResponseArgsType = typResponseArgs;
		}

		/// <summary>
		/// Compares only the first ResponseBytes.Length bytes, so trailing bytes in arBuffer are
		/// ignored; a buffer shorter than ResponseBytes does not match.
		/// </summary>
		public virtual bool Match(byte[] arBuffer)
		{
			// Example: with ResponseBytes {0x10,0x20}, buffer {0x10,0x20,0x05} matches while
			// {0x10} fails here before any indexing; empty ResponseBytes matches any buffer.
			bool blnMatched = arBuffer.Length >= ResponseBytes.Length;
			for (int i = 0; blnMatched && i < ResponseBytes.Length; ++i)
			{
				if (ResponseBytes[i] != arBuffer[i])
				{
					blnMatched = false;
					break;
				}
			}
			return blnMatched;
		}
	}
}
