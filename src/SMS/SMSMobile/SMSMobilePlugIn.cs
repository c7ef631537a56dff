/*
 * Hosts an SMS logger that is registered with the application's SMS server. Init takes the host's
 * database and builds the logger; ApplyProperties rebuilds it, first removing any previous
 * instance from the server. A logger is created and registered only when the SMS properties enable
 * both SMS and GSM. Each text it receives is raised through OnSMSMsgReceived and handed, together
 * with the database and the logger, to a new SMSMessageProcessor. Failures in that step are
 * reported through the host's error message, and outgoing texts leave through
 * FireMessageForSMSServer.
 */
using System;
using System.Windows.Forms;
using PrimeWorks.PlugIn;
using PrimeWorks.CommonLib;
using PrimeWorks.CommonData;
using PrimeWorks.DataBaseLibrary;
using PrimeWorks.ExceptionHandler;
using PrimeWorks.UI;
using Valmebex.Logger.Text;

namespace Valmebex.Logger.SMS.SMSMobile
{
    /// <summary>
    /// Most ILogger and ITextLogger members here return fixed values. Its working role is to
    /// forward received texts to OnSMSMsgReceived and to send texts through the SendMessage event.
    /// </summary>
    internal class SMSMobileLogger : SMSLogger, ILogger, ITextLogger
    {
        #region Inner Classes

        public delegate void SMSMMsgReceived(string phoneNumber, string message);

        #endregion



        #region Class Events
        /// <summary>
        /// Raised by ImplementReceiveSMS for each text that reaches ProcessSMSMessage; the plug-in
        /// subscribes when it creates the logger.
        /// </summary>
        public event SMSMMsgReceived OnSMSMsgReceived;
        #endregion

        public SMSMobileLogger()
            : base(CommsType.SMS)
        {
        }
        #region ILogger Members

        public string LoggerDescription
        {
            get
            {
                return "SMS Mobile";
            }
        }

        public string LoggerFamilyName
        {
            get
            {
                return "SMSMobile";
            }
        }


        public LoggerResponse[] LoggerResponses
        {
            get
            {
                return null;
            }
        }

        public string SiteDesc
        {
            get
            {
                return "";
            }
        }

        public LoggerCommandBuilder CreateCommandBuilder()
        {
            return null;
        }

        #endregion

        #region ITextLogger Members

        /// <summary>
        /// The same "?" string serves as the transmit, response and error prefix, so IsSendMessage
        /// returns true for any text starting with "?".
        /// </summary>
        public string LoggerTransmitPrefix
        {
            get
            {
                return "?";
            }
        }

        public string LoggerResponsePrefix
        {
            get
            {
                return "?";
            }
        }

        public string LoggerResponseErrorPrefix
        {
            get
            {
                return "?";
            }
        }



        public string GetEEDesc(LoggerEEMemoryLocations eEEMemoryLocation)
        {
            return "";
        }
        #endregion

        #region ISMSLogger Members

        public override string SMSListenerDescription
        {
            get
            {
                return "SMS Mobile";
            }
        }

        /// <summary>
        /// Without a subscriber the received text goes no further.
        /// </summary>
        public override void ImplementReceiveSMS(string phoneNumber, string message)
        {
            if (this.OnSMSMsgReceived != null)
                this.OnSMSMsgReceived(phoneNumber, message);
        }

        /// <summary>
        /// Arguments are passed in FireMessageForSMSServer's order, message first; its true or
        /// false result is not returned.
        /// </summary>
        public void SendSMS(string phoneNumber, string msg)
        {
          FireMessageForSMSServer(msg, phoneNumber);
        }

        #endregion

    }


    public class SMSMobilePlugIn : IPlugBI
    {
        #region Variables
        /// <summary>
        /// Static, so the static LogError and LogMessage helpers can reach the host; setting Host
        /// on any instance changes it for all.
        /// </summary>
        private static IHostBI m_Host;

        /// <summary>
        /// Set in Init from the host's application info; the as-cast leaves it null when that
        /// object is not a DataBase, and the null is then passed to each SMSMessageProcessor.
        /// </summary>
        private DataBase m_Database;

        /// <summary>
        /// Null whenever the SMS properties do not enable both SMS and GSM.
        /// </summary>
        private SMSMobileLogger m_Logger;
        #endregion

        #region IPlugBI Members

        public string PlugID
        {
            get
            {
                return "SMSMobile";
            }
        }

        public string Name
        {
            get
            {
                return "SMSMobile";
            }
        }

        public string Version
        {
            get
            {
                return "1";
            }
        }

        public IHostBI Host
        {
            get
            {
                return m_Host;
            }
            set
            {
                m_Host = value;
            }
        }

        /// <summary>
        /// Host must be set before Init, since CreateLogger reaches the SMS server through it.
        /// </summary>
        public void Init()
        {
            // Get database
            if (m_Database == null && m_Host != null)
                m_Database = m_Host.GetAppInfo().Database as DataBase;


            CreateLogger();
        }

        public void Term()
        {
        }

        public bool Support(string Action)
        {
            return false;
        }

        public bool Exec(PlugCmd Cmd)
        {
            return false;
        }

        public void ApplyProperties(object sender, PlugInPropertiesEventArgs e)
        {
            // Re-reads SMSProperties through CreateLogger so the logger matches the current
            // settings.
            CreateLogger();
        }

        public IPlugInForm CreateForm(int iPlugInFormID, object objData)
        {
            return null;
        }

        public PWTabPage[] PropertyPages
        {
            get
            {
                return null;
            }
        }

        public PWStatusBarPanel[] StatusBarPanels
        {
            get
            {
                return null;
            }
        }

        public PWToolBar[] ToolBars
        {
            get
            {
                return null;
            }
        }

        public PWMenuItem[] MenuItems
        {
            get
            {
                return null;
            }
        }

        public PWContextMenuItem[] ContextMenuItems(string a_strLoggerFamily, PWObject objPWObject)
        {
            return null;
        }

        #endregion

        private void CreateLogger()
        {
            // Destroy current object if present
            if (m_Logger != null)
                m_Host.GetAppInfo().SMSServer.Remove(m_Logger);
            m_Logger = null;

            SMSProperties Properties = new SMSProperties();

            // Otherwise m_Logger stays null and nothing is registered.
            if (Properties.EnableSMS && Properties.GSM)
            {
                m_Logger = new SMSMobileLogger();
                m_Logger.OnSMSMsgReceived += new SMSMobileLogger.SMSMMsgReceived(m_Logger_OnSMSMsgReceived);
                m_Host.GetAppInfo().SMSServer.Add(m_Logger);
            }
        }

        private void m_Logger_OnSMSMsgReceived(string phoneNumber, string message)
        {
            try
            {

                // The new processor is not kept; this handler holds no reference to it after the
                // constructor returns.
                new SMSMessageProcessor(phoneNumber, message, m_Database, m_Logger);
            }
            catch (Exception ex)
            {
                // Exceptions are reported to the host rather than thrown back into the receive
                // path.
                LogError(this, ex);
            }

        }

        #region static methods
        public static void LogError(object parent, Exception ex)
        {
            // Only the exception's message reaches the host; the stack trace is not passed on.
            LogError(parent, ex.Message);
        }



        public static void LogError(object parent, string message)
        {
            // Both helpers do nothing until a host has been set.
            if (m_Host != null)
            {
                m_Host.ErrorMessage(true, message);
            }
        }

        public static void LogMessage(string message)
        {
            if (m_Host != null)
                m_Host.Message(message);
        }
        #endregion
    }
}
