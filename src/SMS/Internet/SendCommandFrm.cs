/*
 * Small window that sends a typed command as a message to a typed phone number through the shared
 * internet SMS interface. Both fields are read from the "SendCommand" section of a config file
 * when the form is built, and written back there when it closes, so the last entries show again
 * next time.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using PrimeWorks.CommonLib;
using Valmebex.Utilities;

namespace Valmebex.Logger.SMS.Internet
{
	public class SendCommandFrm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox m_PhoneNumber;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox m_Command;
		private System.Windows.Forms.Button m_btnSend;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Taken from the static Instance property when the form is created; every send goes
		/// through it.
		/// </summary>
		private InternetSMSInterface m_Internet = InternetSMSInterface.Instance;

		public SendCommandFrm()
		{
			InitializeComponent();
			ConfigFile cf = new ConfigFile();
			// Must follow InitializeComponent so the text boxes exist; the current box text is
			// passed as the third argument.
			m_PhoneNumber.Text = cf.GetString("SendCommand",
				"PhoneNumber", m_PhoneNumber.Text );
			m_Command.Text = cf.GetString("SendCommand", 
				"Command", m_Command.Text );
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SendCommandFrm));
			this.m_PhoneNumber = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.m_Command = new System.Windows.Forms.TextBox();
			this.m_btnSend = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// m_PhoneNumber
			// 
			this.m_PhoneNumber.AccessibleDescription = null;
			this.m_PhoneNumber.AccessibleName = null;
			resources.ApplyResources(this.m_PhoneNumber, "m_PhoneNumber");
			this.m_PhoneNumber.BackgroundImage = null;
			this.m_PhoneNumber.Font = null;
			this.m_PhoneNumber.Name = "m_PhoneNumber";
			// 
			// label1
			// 
			this.label1.AccessibleDescription = null;
			this.label1.AccessibleName = null;
			resources.ApplyResources(this.label1, "label1");
			this.label1.Font = null;
			this.label1.Name = "label1";
			// 
			// label2
			// 
			this.label2.AccessibleDescription = null;
			this.label2.AccessibleName = null;
			resources.ApplyResources(this.label2, "label2");
			this.label2.Font = null;
			this.label2.Name = "label2";
			// 
			// m_Command
			// 
			this.m_Command.AccessibleDescription = null;
			this.m_Command.AccessibleName = null;
			resources.ApplyResources(this.m_Command, "m_Command");
			this.m_Command.BackgroundImage = null;
			this.m_Command.Font = null;
			this.m_Command.Name = "m_Command";
			// 
			// m_btnSend
			// 
			this.m_btnSend.AccessibleDescription = null;
			this.m_btnSend.AccessibleName = null;
			resources.ApplyResources(this.m_btnSend, "m_btnSend");
			this.m_btnSend.BackgroundImage = null;
			this.m_btnSend.Font = null;
			this.m_btnSend.Name = "m_btnSend";
			this.m_btnSend.Click += new System.EventHandler(this.m_btnSend_Click);
			// 
			// SendCommandFrm
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.BackgroundImage = null;
			this.Controls.Add(this.label1);
			this.Controls.Add(this.m_PhoneNumber);
			this.Controls.Add(this.m_btnSend);
			this.Controls.Add(this.m_Command);
			this.Controls.Add(this.label2);
			this.Font = null;
			this.Name = "SendCommandFrm";
			this.Load += new System.EventHandler(this.SendCommandFrm_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.SendCommand_Closing);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void m_btnSend_Click(object sender, System.EventArgs e)
		{
			// Passes the box text unchanged, empty or not.
			m_Internet.SendMessage( m_PhoneNumber.Text, m_Command.Text);
		}

		private void SendCommand_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			ConfigFile cf = new ConfigFile();
			cf.SetString("SendCommand",
				"PhoneNumber", m_PhoneNumber.Text );
			cf.SetString("SendCommand", 
				"Command", m_Command.Text );
		}

		private void SendCommandFrm_Load(object sender, System.EventArgs e)
		{
		
		}
	}
}
