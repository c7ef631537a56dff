using System;
using System.Resources;
using System.Threading;
using PrimeWorks.CommonLib;
using Valmebex.SerialComms;

namespace Valmebex.Logger
{
	/// <summary>
	/// The base of every logger: sends commands over its comms link and hands each incoming
	/// message to the matching LoggerResponse of the logger.
	/// </summary>
	public abstract class Logger : ILoggerComms, IDisposable
	{
		#region Variables
		public static readonly ResourceManager ResourceManager =
			new ResourceManager("Valmebex.Logger.Language", typeof(Logger).Assembly);

		private CommsType m_eCommsType;
		private SerialPort m_objSerialPort = new SerialPort();
		protected bool m_bDisposed = false;
		protected LoggerCommandBuilder m_objLoggerCommandBuilder = null;
		#endregion

		#region Construction
		public Logger(CommsType eCommsType)
		{
			m_eCommsType = eCommsType;
		}
		#endregion

		#region Properties
		public CommsType CommsType
		{
			get { return m_eCommsType; }
		}

		public SerialPort SerialPort
		{
			get { return m_objSerialPort; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// One char a byte, so every byte value comes back unchanged from StringToArray.
		/// </summary>
		public static string ArrayToString(byte[] arBuffer)
		{
			char[] arChars = new char[arBuffer.Length];
			for (int i = 0; i < arBuffer.Length; ++i)
				arChars[i] = (char)arBuffer[i];
			return new string(arChars);
		}

		public static byte[] StringToArray(string strBuffer)
		{
			byte[] arBuffer = new byte[strBuffer.Length];
			for (int i = 0; i < strBuffer.Length; ++i)
				arBuffer[i] = (byte)strBuffer[i];
			return arBuffer;
		}

		/// <summary>
		/// Sends the command; over the serial link the reply is then read and processed, and the
		/// result is whether it was handled.
		/// </summary>
		public virtual bool SendCommand(byte[] arCommand, string strDescription, LoggerCommandFlags eCommandToWaitFor, bool a_blnKnownResponseSize)
		{
			bool blnSuccess = SendBytes(arCommand);
			if (blnSuccess && m_eCommsType == CommsType.Serial)
			{
				TimeoutFlag objTimeoutFlag = new TimeoutFlag(m_objSerialPort.Settings.Timeout);
				byte[] arResponse = GetNextResponse(ref objTimeoutFlag, a_blnKnownResponseSize);
				ILogger objLogger = this as ILogger;
				blnSuccess = arResponse != null && ProcessCommand(objLogger == null ? "" : objLogger.SiteDesc,
					null, arResponse, DateTime.Now);
			}
			return blnSuccess;
		}

		/// <summary>
		/// Offers the message to each of the logger's responses; the first that matches gets its
		/// args built, kept and handed to its handler.
		/// </summary>
		public virtual bool ProcessCommand(string strSiteDesc, PhoneNumber a_objPhoneNumber, byte[] arCommand, DateTime dtReceived)
		{
			LoggerResponse objResponse = FindResponse(arCommand);
			if (objResponse == null)
				return false;

			LoggerResponseEventArgs objArgs = new LoggerResponseEventArgs(strSiteDesc, a_objPhoneNumber, arCommand, dtReceived);
			bool blnHandled = true;
			if (objResponse.ResponseArgsType != null)
			{
				LoggerResponseEventArgs objTypedArgs = (LoggerResponseEventArgs)Activator.CreateInstance(objResponse.ResponseArgsType);
				objTypedArgs.Init(objArgs);
				objArgs = objTypedArgs;
				if (objArgs is ILoggerResponseEventArgs)
					blnHandled = ((ILoggerResponseEventArgs)objArgs).ParseResponse(objArgs, this);
			}
			objResponse.LastResponseEventArgs = objArgs;
			if (blnHandled && objResponse.OnLoggerResponseReceivedHandler != null)
				blnHandled = (bool)objResponse.OnLoggerResponseReceivedHandler.DynamicInvoke(this, objArgs);
			return blnHandled;
		}

		/// <summary>
		/// The first of the logger's responses that matches, or null.
		/// </summary>
		private LoggerResponse FindResponse(byte[] arResponse)
		{
			ILogger objLogger = this as ILogger;
			if (objLogger != null && objLogger.LoggerResponses != null)
			{
				foreach (LoggerResponse objResponse in objLogger.LoggerResponses)
				{
					if (objResponse.Match(arResponse))
						return objResponse;
				}
			}
			return null;
		}

		/// <summary>
		/// Writes the bytes to the serial port.
		/// </summary>
		protected virtual bool SendBytes(byte[] arBuffer)
		{
			m_objSerialPort.Write(arBuffer);
			return true;
		}
		#endregion

		#region ILoggerComms Members
		/// <summary>
		/// Sends a carriage return to wake the logger.
		/// </summary>
		public bool SendLoggerWakeUp()
		{
			return SendBytes(new byte[] { 13 });
		}

		/// <summary>
		/// Reads the serial port until a reply comes or the timeout flag is set; null when none
		/// came.
		/// </summary>
		public byte[] GetNextResponse(ref TimeoutFlag objTimeoutFlag, bool a_blnKnownResponseSize)
		{
			byte[] arResponse = m_objSerialPort.Read();
			while (arResponse == null && !objTimeoutFlag.TimedOut)
			{
				Thread.Sleep(10);
				arResponse = m_objSerialPort.Read();
			}
			return arResponse;
		}

		public byte[] GetNextResponse(TimeoutFlag objTimeoutFlag)
		{
			return GetNextResponse(ref objTimeoutFlag, false);
		}

		/// <summary>
		/// True when one of the logger's responses matches.
		/// </summary>
		public virtual bool IsCommandResponse(byte[] arResponse)
		{
			return FindResponse(arResponse) != null;
		}

		/// <summary>
		/// Takes the echo of the last command written to the serial port off the front of the
		/// response; false when the response does not start with it.
		/// </summary>
		public bool RemoveSendCommand(ref byte[] arResponse)
		{
			if (m_objSerialPort.Written.Count == 0)
				return false;
			string strSent = ArrayToString(m_objSerialPort.Written[m_objSerialPort.Written.Count - 1]);
			string strResponse = ArrayToString(arResponse);
			if (!strResponse.StartsWith(strSent))
				return false;
			arResponse = StringToArray(strResponse.Substring(strSent.Length));
			return true;
		}
		#endregion

		#region IDisposable Members
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			m_bDisposed = true;
		}
		#endregion
	}
}
