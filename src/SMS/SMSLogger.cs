/*
 * Provides an abstract text logger whose commands travel as SMS text instead of over the comms
 * link. For the SMS comms type, SendBytes converts the outgoing bytes to a string and raises both
 * OnSendSMS and the SendMessage event, with LoggerPhoneNumber as the destination. Other comms
 * types fall through to the base sender. Incoming texts enter through ProcessSMSMessage:
 * ProcessCommand verifies the bytes before base processing, and the ImplementReceiveSMS hook runs
 * afterwards. Subclasses shape the behaviour through the virtual description, the binary-message
 * test and the matching pattern.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using PrimeWorks.CommonLib;
using PrimeWorks.CommonData;
using PrimeWorks.DataBaseLibrary;
using PrimeWorks.ExceptionHandler;
using Valmebex.Logger.Text;
using Valmebex.Logger.Exceptions;
using PrimeWorks.PlugIn;
using Valmebex.SerialComms;
using System.Text.RegularExpressions;


namespace Valmebex.Logger.SMS
{
    /// <summary>
    /// Summary description for SMSLogger.
    /// </summary>
    [Serializable]
    public abstract class SMSLogger : TextLogger, IATSMSClient
    {
        #region SMSLogger Inner Classes
        [FlagsAttribute]
        public enum SMSLoggerCommandFlags : ulong
        {
            InheritedCommandsStart = 0x100
        }
        #endregion


        #region Variables

        /// <summary>
        /// Signature of OnSendSMS handlers: SendBytes passes the converted message text and the
        /// current LoggerPhoneNumber.
        /// </summary>
        public delegate void SendSMSMessage(string msg,string phoneNumber);

        #endregion

        #region Class Events
        ///<summary> An event to send the SMS Message </summary>
        public event SendSMSMessage OnSendSMS;

        #endregion


        #region Readonly Properties

        /// <summary>
        /// Description of the listener plugin
        /// </summary>
        public virtual string SMSListenerDescription
        {
            // Derived loggers override this. The value labels every SendMessageEventArgs built by
            // FireMessageForSMSServer and is what GetSMSType returns.
            get
            {
                return "Unknown";
            }
        }

        #endregion

        #region Constructor
        /// <summary>
        /// Default constructor
        /// </summary>
        public SMSLogger(CommsType eCommsType)
            : this(eCommsType, true)
        {
        }

        /// <summary>
        /// Destination for outgoing texts. While it stays empty, SendCommand refuses every comms
        /// type except serial, and SendBytes would hand the empty string to OnSendSMS.
        /// </summary>
        public string LoggerPhoneNumber = "";

        /// <summary>
        /// The one-argument constructor chains here, passing true; only the comms type reaches the
        /// base constructor.
        /// </summary>
        public SMSLogger(CommsType eCommsType
            , bool a_blnConnect)
            : base(eCommsType)
        {
        }
        #endregion

        #region Destructor
        /// <summary>
        /// Destructor
        /// </summary>
        ~SMSLogger()
        {
            // m_bDisposed comes from the base class; the check keeps the finalizer from repeating
            // disposal that has already run.
            if (m_bDisposed == false)
                Dispose(true);
        }
        #endregion

        #region Methods

        /// <summary>
        /// By default no message counts as binary, so VerifyMessage accepts command responses only
        /// until a subclass overrides this.
        /// </summary>
        protected virtual bool IsBinaryMessage(byte[] arMessage)
        {
            return false;
        }


        /// <summary>
        /// Check it is a valid coded SMS message from the plugin
        /// </summary>
        /// <param name="arMessage"></param>
        /// <returns></returns>
        protected virtual bool VerifyMessage(byte[] arMessage)
        {
            // A message passes when the comms layer, reached through the ILoggerComms interface,
            // sees a command response, or when IsBinaryMessage accepts it; anything else is
            // rejected.
            bool blnValid = false;

            if (((ILoggerComms)this).IsCommandResponse(arMessage))
                blnValid = true;
            else if (IsBinaryMessage(arMessage))
                blnValid = true;

            return blnValid;
        }

        /// <summary>
        /// Pattern that CanProcessSMSMessage compiles to decide whether an incoming text belongs to
        /// this logger; derived loggers override it.
        /// </summary>
        protected virtual string GetReglularExpressionFromLogger()
        {
                return "";
        }

        /// <summary>
        /// Process command received from the DC300+.
        /// </summary>
        /// <param name="strSiteDesc"></param>
        /// <param name="arCommand"></param>
        /// <param name="dtReceived"></param>
        /// <returns></returns>
        public override bool ProcessCommand(string strSiteDesc, PhoneNumber a_objPhoneNumber, byte[] arCommand, DateTime dtReceived)
        {
            bool blnCommandProcessed = false;

            // Verification gets a copy, so whatever an override does to its array cannot change
            // the bytes given to the base processing. A rejected message returns false without
            // being processed.
            if (VerifyMessage((byte[])arCommand.Clone()))
                blnCommandProcessed = base.ProcessCommand(strSiteDesc, a_objPhoneNumber, arCommand, dtReceived);

            return blnCommandProcessed;
        }

        /// <summary>
        /// Send a command to the DC300+.
        /// </summary>
        /// <param name="arCommand"></param>
        /// <param name="strDescription"></param>
        /// <param name="eCommandToWaitFor"></param>
        /// <returns></returns>
        public override bool SendCommand(byte[] arCommand, string strDescription, LoggerCommandFlags eCommandToWaitFor, bool a_blnKnownResponseSize)
        {
            // Any comms type other than the serial link needs a target number. The send fails here,
            // before anything reaches the link.
            if (CommsType != CommsType.Serial && LoggerPhoneNumber.Length == 0)
                throw new SMSLoggerException("No logger phone number specified");

            return base.SendCommand(arCommand, strDescription, eCommandToWaitFor, a_blnKnownResponseSize);
        }

        /// <summary>
        /// The as-cast yields null when the inherited builder is not an SMSLoggerCommandBuilder.
        /// </summary>
        private SMSLoggerCommandBuilder GetLoggerCommandBuilder()
        {
            return m_objLoggerCommandBuilder as SMSLoggerCommandBuilder;
        }

        protected override bool SendBytes(byte[] arBuffer)
        {
            bool blnSuccess = false;

            try
            {
                // Only the SMS comms type is diverted to the events; serial and every other type
                // use the base sender.
                if (CommsType == CommsType.SMS)
                {
                    // Logger.ArrayToString turns the outgoing bytes into the text that subscribers
                    // receive.
                    string strMsg = Logger.ArrayToString(arBuffer);

                    // With no OnSendSMS subscriber this branch adds nothing, so the result depends
                    // on FireMessageForSMSServer alone; with neither listener attached the send
                    // reports false.
                    if (OnSendSMS != null)
                    {
                        OnSendSMS.Invoke(strMsg,LoggerPhoneNumber);
                        blnSuccess = true;
                    }

                    // A send taken by OnSendSMS stays a success when no SMS server is attached.
                    blnSuccess |= FireMessageForSMSServer(strMsg, LoggerPhoneNumber);

                }
                else
                {
                    blnSuccess = base.SendBytes(arBuffer);
                }
                
            }
            catch
            {
                // An exception from a subscriber or from the base sender is swallowed and reported
                // as a failed send.
                blnSuccess = false;
            }

            return blnSuccess;
            
        }


        /// <summary>
        /// Wraps one message and number in a single-entry list tagged with SMSListenerDescription
        /// and raises SendMessage synchronously. It returns true once any handler is attached,
        /// whatever the handlers do, and false when none is.
        /// </summary>
        public bool FireMessageForSMSServer(string msg, string phonenumber)
        {
            if (this.SendMessage != null)
            {
                List<SendMessageEventArgs.MessageDetail> lstMessages = new List<SendMessageEventArgs.MessageDetail>();
                SendMessageEventArgs.MessageDetail objMessage = new SendMessageEventArgs.MessageDetail() { PhoneNumber = phonenumber, Message = msg };
                lstMessages.Add(objMessage);
                SendMessageEventArgs objArgs = new SendMessageEventArgs(lstMessages, SMSListenerDescription);
                SendMessage(this, objArgs);
                return true;
            }
            return false;
        }


        /// <summary>
        /// Uses the same test as FireMessageForSMSServer, so true means a send through that method
        /// would reach at least one handler.
        /// </summary>
        public bool ConnectedToServer
        {
            get
            {
                return SendMessage != null;
            }
        }


        /// <summary>
        /// A null message returns false; any exception from an IsBinaryMessage override is written
        /// to the application log and also yields false.
        /// </summary>
        public bool IsBinary(byte[] message)
        {
            try
            {
                if (message != null)
                {
                    return IsBinaryMessage(message);
                }
            }
            catch (Exception ex)
            {
                ApplicationLog.Instance.Error(ex);
            }
            return false;
        }


        public bool IsSendMessage(string message)
        {
            // The prefix test applies only when the instance also implements ITextLogger;
            // otherwise the answer is false. For example, with a transmit prefix of "?", the text
            // "?ABC" returns true.
            ITextLogger textlogger = this as ITextLogger;
            if (textlogger != null)
            {
                if (message.StartsWith(textlogger.LoggerTransmitPrefix))
                    return true;
            }
            return false;
        }


        public bool CanProcessSMSMessage(string message)
        {
            // A new Regex is built from the subclass pattern on each call. A match anywhere in the
            // text counts, not only at its start, unless the pattern anchors it.
            Regex r = new Regex(GetReglularExpressionFromLogger());
            if (r.IsMatch(message))
                return true;
            return false;
        }


        public bool ProcessSMSMessage(string id, string phoneNumber, byte[] bytesMessage, System.DateTime dt)
        {
          // The sender's number serves as both the site description and the PhoneNumber passed to
          // ProcessCommand.
          bool blnSuccess =  ProcessCommand(phoneNumber, new PhoneNumber(phoneNumber), bytesMessage, dt);

          // The receive hook runs whether or not ProcessCommand accepted the bytes; only that
          // method's result is returned.
          ImplementReceiveSMS(phoneNumber, Logger.ArrayToString(bytesMessage));

          return blnSuccess;
        }


        /// <summary>
        /// Handlers attached here receive every message built by FireMessageForSMSServer, and their
        /// presence is what ConnectedToServer reports.
        /// </summary>
        public event EventHandler<SendMessageEventArgs> SendMessage;


        public string GetSMSType()
        {
            return this.SMSListenerDescription;
        }


        /// <summary>
        /// Empty by default; ProcessSMSMessage calls it with the sender's number and the message
        /// text after command processing.
        /// </summary>
        public virtual void ImplementReceiveSMS(string phoneNumber, string message)
        {
        }
         
        #endregion

    }

    #region SMSLoggerException Class
    /// <summary>
    /// Summary description for SMSLoggerException.
    /// </summary>
    public class SMSLoggerException : TextLoggerException
    {

        public SMSLoggerException(string strMessage)
            : base(strMessage)
        {
        }

        /// <summary>
        /// Prepends the localized srLoggerError text and a newline to the message before passing
        /// both to the base exception.
        /// </summary>
        public SMSLoggerException(string strMessage, Exception innerException)
            : base(string.Format("{0}\n{1}", Logger.ResourceManager.GetString("srLoggerError"), strMessage), innerException)
        {
        }

    }
    #endregion

    #region SMSLoggerCommandBuilder Class
    /// <summary>
    /// Summary description for SMSLoggerCommandBuilder.
    /// </summary>
    public class SMSLoggerCommandBuilder : TextLoggerCommandBuilder
    {

        #region Constructor
        // Constructor
        public SMSLoggerCommandBuilder(SMSLogger objTextLogger)
            : base(objTextLogger)
        {
        }
        #endregion

    }
    #endregion

}
