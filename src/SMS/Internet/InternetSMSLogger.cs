/*
 * Sends a logger's commands through an internet SMS service when its comms type is InternetSMS,
 * and otherwise falls back to the base SMS logger's transport. Only InternetSMS loggers register
 * with the shared interface on construction, but every instance unregisters on dispose. Outgoing
 * bytes become one text message to the logger's phone number. Incoming messages are verified
 * before being processed. Also defines event args that carry a progress type and text.
 */
using System;

using PrimeWorks.Comms;
using Valmebex.Logger.SMS;
using Valmebex.Logger.Text;

namespace Valmebex.Logger.SMS.Internet
{
  #region ProgressBarUpdateEventArgs

  // Event args for a progress update. 
  public class ProgressBarUpdateEventArgs : EventArgs
  {
    // Constructor. 
    public ProgressBarUpdateEventArgs( enProgressType a_enProgressType, String a_strProgString )
    { m_enProgressType = a_enProgressType; m_strProgString = a_strProgString; }

    private enProgressType m_enProgressType;
    public enProgressType ProgressType
    { get { return m_enProgressType; } }

    private String m_strProgString = "";
    public String ProgressValue
    { get { return m_strProgString; } }
  } // class ProgressBarUpdateEventArgs

  #endregion ProgressBarUpdateEventArgs

  /// <summary>
  /// A logger that communicates through an internet SMS service.
  /// Outgoing commands are sent as messages to the logger's phone number and 
  /// incoming messages are passed on for processing
  /// </summary>
  public class InternetSMSLogger : SMSLogger, IInternetSMSClient
  {
    /// <summary>
    /// Every instance refers to the same InternetSMSInterface.Instance object, so registration
    /// state lives there rather than in this class.
    /// </summary>
    private InternetSMSInterface m_Internet = InternetSMSInterface.Instance;

    public InternetSMSLogger(CommsType eCommsType)
      : this(eCommsType, true)
    {
    }

    public InternetSMSLogger(CommsType eCommsType, Boolean a_blnConnect)
      : base(eCommsType, a_blnConnect)
    {
      // Only InternetSMS loggers register, so loggers of other comms types never get
      // MessageReceived calls from the interface.
      if (eCommsType == CommsType.InternetSMS)
      {
        m_Internet.Register(this);
      }
    }

    ~InternetSMSLogger()
    { Dispose(false); }

    protected override void Dispose(bool disposing)
    {
      // Unregister runs for every comms type and also on the finalizer path, including for loggers
      // that never registered.
      m_Internet.Unregister(this);
      base.Dispose(disposing);
    }

    [FlagsAttribute]
    public enum InternetSMSLoggerCommandFlags : ulong
    {
      InheritedCommandsStart = 256ul,
    }

    #region Methods

    protected bool SendCommand(string strCommand, String strDescription, InternetSMSLoggerCommandFlags eCommandToWaitFor)
    {
      // Flag values pass through unchanged; only their type is cast to the base flag enum.
      return base.SendCommand(strCommand, strDescription, (TextLoggerCommandFlags)eCommandToWaitFor);
    }

    protected bool SendCommand(string strCommand, String strDescription, InternetSMSLoggerCommandFlags eCommandToWaitFor, Boolean a_blnKnownResponseSize)
    {
      return base.SendCommand(Logger.StringToArray(strCommand), strDescription, (LoggerCommandFlags)eCommandToWaitFor, a_blnKnownResponseSize);
    }

    protected override bool SendBytes(byte[] arBuffer)
    {
      Boolean blnResp = false;
      if (CommsType == CommsType.InternetSMS)
      {
        // The whole buffer is sent as one text message, and the result is whatever SendMessage
        // reports.
        String strMsg = Logger.ArrayToString(arBuffer);
        blnResp = m_Internet.SendMessage(LoggerPhoneNumber, strMsg);
      }
      else
      {
        blnResp = base.SendBytes(arBuffer);
      }
      return blnResp;
    }

    #region IInternetSMSClient Members

    public void MessageReceived(PrimeWorks.CommonData.InternetMessage msg)
    {
      // A cloned array is verified, so anything VerifyMessage does to its input cannot change the
      // bytes later passed to ProcessCommand.
      if (VerifyMessage((byte[])msg.ReceiveRawMessage.Clone()))
      { ProcessCommand(msg.PhoneNumber.InternationalNumber, msg.PhoneNumber, msg.ReceiveRawMessage, msg.Time); }
    }

    #endregion

    public bool IsCommandResponse(byte[] msg)
    {
      return ((ILoggerComms)this).IsCommandResponse(msg);
    }

    public bool IsMessageBinary(byte[] msg)
    {
      // A command response is never reported as binary, even if IsBinaryMessage would accept it.
      if (((ILoggerComms)this).IsCommandResponse(msg))
      {
        return false;
      }
      return IsBinaryMessage(msg);
    }

    #endregion Methods
  }
}
