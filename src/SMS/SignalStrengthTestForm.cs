/*
 * Hosts a signal strength test for an SMS logger in a plug-in window. The constructor builds the
 * form, titles it with the site name and places a SignalStrengthTestControl within a margin above
 * the close button. It initialises the control with the logger, its serial settings or none, and
 * its phone number. Button clicks and control events switch the Start and results buttons on and
 * off around a test. Every results request goes through GetResults, which runs
 * SendGetResultCommand on the form's thread with Invoke; when a test completes, results are
 * requested at once except over SMS, where the control switches to its result panel mode.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using PrimeWorks.PlugIn;
using PrimeWorks.CommonLib;
using System.Resources;
using PrimeWorks.UI;
using Valmebex.SerialComms;

namespace Valmebex.Logger.SMS
{
    /// <summary>
    /// Form for running a signal strength test on a logger.
    /// </summary>
    public class SignalStrengthTestForm : System.Windows.Forms.Form, PrimeWorks.PlugIn.IPlugInForm
    {
        #region Variables
        private static Valmebex.Utilities.ResourceManagerEx resourceManager =
            new Valmebex.Utilities.ResourceManagerEx("Valmebex.Logger.Language",
            System.Reflection.Assembly.GetExecutingAssembly());

        private IPlugBI m_objSourcePlugIn = null;
        private ResourceManager resources = new System.Resources.ResourceManager(typeof(SignalStrengthTestForm));
        private System.Windows.Forms.Button button1;
        private SignalStrengthTestControl m_signalStrengthTestControl;
        private System.Windows.Forms.Button m_btnStart;
        private System.Windows.Forms.Button btnRequestResults;
        /// <summary>
        /// Captured from the logger at construction; evtTestComplete uses it to skip the immediate
        /// results request over SMS.
        /// </summary>
        private CommsType m_enCommsType;


        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        #endregion

        #region Constructor
        public SignalStrengthTestForm(IPlugBI a_objSourcePlugIn,
                                SMSLogger a_objSMSLogger,
                                string a_strSiteName)
        {
            m_objSourcePlugIn = a_objSourcePlugIn;

            InitializeComponent();

            // Prefixes the designer title with the site name; for example, site "North" and title
            // "Signal Test" give "North Signal Test".
            this.Text = string.Format("{0} {1}", a_strSiteName, this.Text);


            m_signalStrengthTestControl = new SignalStrengthTestControl();

            m_signalStrengthTestControl.Left = 20;
            m_signalStrengthTestControl.Top = 20;
            // Width and height reuse Top (20) as the margin. On a 400-wide form with button1 at
            // top 300, the control gets width 360 and height 260, ending 20 above the button.
            m_signalStrengthTestControl.Width = this.Width - m_signalStrengthTestControl.Top * 2;
            m_signalStrengthTestControl.Height = button1.Top - m_signalStrengthTestControl.Top * 2;

            // Anchored on all sides, so it resizes with the form after this initial placement.
            m_signalStrengthTestControl.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));

            this.Controls.Add(m_signalStrengthTestControl);
            m_enCommsType = a_objSMSLogger.CommsType;
            // Only the serial link passes the logger's serial port settings; any other comms type
            // passes null settings and relies on the phone number.
            if (a_objSMSLogger.CommsType != CommsType.Serial)
            {
                m_signalStrengthTestControl.Init(a_objSMSLogger, null, a_objSMSLogger.LoggerPhoneNumber);
            
            }
            else
            {
                m_signalStrengthTestControl.Init(a_objSMSLogger, a_objSMSLogger.SerialPort.Settings, a_objSMSLogger.LoggerPhoneNumber);
            
            }
            // These two events drive the Start and results button states in the handlers below.
            m_signalStrengthTestControl.evtTestComplete += new SignalStrengthTestControl.TestComplete(m_signalStrengthTestControl_evtTestComplete);
            m_signalStrengthTestControl.evtCanStart += new SignalStrengthTestControl.CanStart(m_signalStrengthTestControl_evtCanStart);

        }
        #endregion

        #region IPlugInForm Members
        void IPlugInForm.ApplyProperties(object sender, PrimeWorks.PlugIn.PlugInPropertiesEventArgs e)
        {
        }

        PrimeWorks.PlugIn.IPlugBI IPlugInForm.SourcePlugIn
        {
            get
            {
                return m_objSourcePlugIn;
            }
        }

        bool PrimeWorks.PlugIn.IPlugInForm.CloseAfterCreate
        {
            get
            {
                return false;
            }
        }

        PrimeWorks.PlugIn.PWStatusBarPanel[] PrimeWorks.PlugIn.IPlugInForm.StatusBarPanels
        {
            get
            {
                return null;
            }
        }

        PrimeWorks.PlugIn.PWToolBar[] PrimeWorks.PlugIn.IPlugInForm.ToolBars
        {
            get
            {
                return null;
            }
        }

        PrimeWorks.PlugIn.PWTabPage[] PrimeWorks.PlugIn.IPlugInForm.PropertyPages
        {
            get
            {
                return null;
            }
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// The designer container is disposed only on an explicit dispose; the base form's disposal
        /// runs in both cases.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Methods
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SignalStrengthTestForm));
            this.button1 = new System.Windows.Forms.Button();
            this.m_btnStart = new System.Windows.Forms.Button();
            this.btnRequestResults = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.AccessibleDescription = null;
            this.button1.AccessibleName = null;
            resources.ApplyResources(this.button1, "button1");
            this.button1.BackgroundImage = null;
            this.button1.Font = null;
            this.button1.Name = "button1";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // m_btnStart
            // 
            this.m_btnStart.AccessibleDescription = null;
            this.m_btnStart.AccessibleName = null;
            resources.ApplyResources(this.m_btnStart, "m_btnStart");
            this.m_btnStart.BackgroundImage = null;
            this.m_btnStart.Font = null;
            this.m_btnStart.Name = "m_btnStart";
            this.m_btnStart.Click += new System.EventHandler(this.m_btnStart_Click);
            // 
            // btnRequestResults
            // 
            this.btnRequestResults.AccessibleDescription = null;
            this.btnRequestResults.AccessibleName = null;
            resources.ApplyResources(this.btnRequestResults, "btnRequestResults");
            this.btnRequestResults.BackgroundImage = null;
            this.btnRequestResults.Font = null;
            this.btnRequestResults.Name = "btnRequestResults";
            this.btnRequestResults.Click += new System.EventHandler(this.btnRequestResults_Click);
            // 
            // SignalStrengthTestForm
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.btnRequestResults);
            this.Controls.Add(this.m_btnStart);
            this.Controls.Add(this.button1);
            this.Font = null;
            this.Name = "SignalStrengthTestForm";
            this.ResumeLayout(false);

        }


        public void GetResults()
        {
            // Invoke runs SendGetResultCommand on the thread that owns the form and blocks until
            // it finishes, so callers on other threads can use this; the form's handle must
            // already exist.
            GetSendResults dSendCommand = new GetSendResults(SendGetResultCommand);

            this.Invoke(dSendCommand);
        }

        private delegate void GetSendResults();

        private void SendGetResultCommand()
        {
            m_signalStrengthTestControl.SendGetResultCommand(true);
        }
        #endregion

        #region Event Handlers
        private void button1_Click(object sender, System.EventArgs e)
        {
            // button1 is the close button; its position also bounds the test control's height.
            this.Close();
        }



        private void m_btnStart_Click(object sender, System.EventArgs e)
        {
            m_btnStart.Enabled = false;
            // Start stays disabled while the test runs, until evtTestComplete; it comes back at
            // once only if the test did not start. The results button is disabled only if the
            // test started and that button is shown.
            bool blnStarted = m_signalStrengthTestControl.Start();
            if(blnStarted && btnRequestResults.Visible)
                btnRequestResults.Enabled = false;
            m_btnStart.Enabled = !blnStarted;
        }


        private void m_signalStrengthTestControl_evtCanStart(bool IsOK)
        {
            // The control decides when Start may be pressed; this overrides whatever state
            // m_btnStart_Click left.
            m_btnStart.Enabled = IsOK;
        }




        public void SetSignalStrength(int a_intSignalStrengthPercentage)
        {
            // The percentage is passed straight to the control; no range check is made here.
            m_signalStrengthTestControl.SetSignalStrength(a_intSignalStrengthPercentage);
        }




        private void btnRequestResults_Click(object sender, System.EventArgs e)
        {
            // A manual request takes the same Invoke path as the automatic one.
            GetResults();
        }



        private void m_signalStrengthTestControl_evtTestComplete(bool a_blnGetResults)
        {
            // Over SMS no request is sent here even when a_blnGetResults is true; the control
            // switches to its result panel mode instead. A serial test completing with true
            // requests results at once.
            if (a_blnGetResults && m_enCommsType != CommsType.SMS)
                GetResults();
            else
                m_signalStrengthTestControl.GetResultPanelMode();
            
            // Both buttons come back after any completion, the results button only when shown,
            // mirroring the disable rule in m_btnStart_Click.
            m_btnStart.Enabled = true;
            if (btnRequestResults.Visible)
                btnRequestResults.Enabled = true;
        }
        #endregion
        public void RequestSignalStrengthTestResults()
        {
            // Outside callers share GetResults' Invoke path, so this may be called from a thread
            // other than the form's.
            GetResults();

        }
    }
}
