using System;
using System.Windows.Forms;
using Valmebex.Logger.Text;
using Valmebex.SerialComms;
using Valmebex.Utilities;

namespace Valmebex.Logger.SMS
{
    /// <summary>
    /// Runs a logger's signal strength test: sends the command that starts it, counts down the
    /// test's time (the Seconds setting of section SignalStrengthTest), then says the test is
    /// complete. The results are asked for with their own command, or come back by SMS.
    /// </summary>
    public class SignalStrengthTestControl : UserControl
    {
        #region Variables
        public delegate void TestComplete(bool a_blnGetResults);
        public delegate void CanStart(bool IsOK);

        public event TestComplete evtTestComplete;
        public event CanStart evtCanStart;

        private const string m_strStartTestCommand = "SIGTEST";
        private const string m_strGetResultCommand = "SIGRESULT";

        private SMSLogger m_objSMSLogger;
        private bool m_blnCanStart;
        private int m_intSecondsLeft;
        private Timer m_objTestTimer = new Timer();
        private Label m_lblStatus = new Label();
        private Label m_lblSignalStrength = new Label();
        private ProgressBar m_pbSignalStrength = new ProgressBar();
        #endregion

        #region Constructor
        public SignalStrengthTestControl()
        {
            m_lblStatus.Dock = DockStyle.Top;
            m_lblSignalStrength.Dock = DockStyle.Top;
            m_pbSignalStrength.Dock = DockStyle.Top;
            Controls.AddRange(new Control[] { m_pbSignalStrength, m_lblSignalStrength, m_lblStatus });
            m_objTestTimer.Interval = 1000;
            m_objTestTimer.Tick += new EventHandler(m_objTestTimer_Tick);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Over the serial link the test needs the port's settings, otherwise a phone number.
        /// </summary>
        public void Init(SMSLogger a_objSMSLogger, SerialPortSettings a_objSerialPortSettings, string a_strPhoneNumber)
        {
            m_objSMSLogger = a_objSMSLogger;
            m_blnCanStart = a_objSerialPortSettings != null || a_strPhoneNumber.Length > 0;
        }

        public bool Start()
        {
            if (!SendCommand(m_strStartTestCommand, "Start signal strength test"))
                return false;
            m_intSecondsLeft = int.Parse(new ConfigFile().GetString("SignalStrengthTest", "Seconds", "60"));
            m_lblStatus.Text = string.Format(ResMan.GetString("srTestRunning"), m_intSecondsLeft);
            m_objTestTimer.Start();
            return true;
        }

        public void SendGetResultCommand(bool a_blnShowStatus)
        {
            if (SendCommand(m_strGetResultCommand, "Get signal strength test results") && a_blnShowStatus)
                m_lblStatus.Text = ResMan.GetString("srResultsRequested");
        }

        /// <summary>
        /// Sends the command through the logger; a logger error, such as no phone number, is
        /// shown instead.
        /// </summary>
        private bool SendCommand(string a_strCommand, string a_strDescription)
        {
            try
            {
                return m_objSMSLogger.SendCommand(a_strCommand, a_strDescription, TextLoggerCommandFlags.None);
            }
            catch (LoggerException ex)
            {
                m_lblStatus.Text = ex.Message;
                return false;
            }
        }

        public void GetResultPanelMode()
        {
            m_lblStatus.Text = ResMan.GetString("srResultsBySMS");
        }

        public void SetSignalStrength(int a_intSignalStrengthPercentage)
        {
            m_pbSignalStrength.Value = a_intSignalStrengthPercentage;
            m_lblSignalStrength.Text = string.Format(ResMan.GetString("srSignalStrength"), a_intSignalStrengthPercentage);
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Raised once the control is shown, when its owner listens.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (evtCanStart != null)
                evtCanStart(m_blnCanStart);
        }

        private void m_objTestTimer_Tick(object sender, EventArgs e)
        {
            if (--m_intSecondsLeft > 0)
            {
                m_lblStatus.Text = string.Format(ResMan.GetString("srTestRunning"), m_intSecondsLeft);
                return;
            }
            m_objTestTimer.Stop();
            m_lblStatus.Text = "";
            if (evtTestComplete != null)
                evtTestComplete(true);
        }
        #endregion
    }
}
