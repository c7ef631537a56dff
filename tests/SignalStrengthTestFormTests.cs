/*
 * Drives SignalStrengthTestForm over SMS and over internet SMS. The constructor sets the test
 * length to one second, so the internet-SMS test sees the automatic results request quickly.
 * Button finds controls by name. Shows searches only the texts inside the form's single
 * SignalStrengthTestControl.
 */
using System.Linq;
using System.Windows.Forms;
using PrimeWorks.PlugIn;
using Valmebex.Logger;
using Valmebex.Logger.SMS;
using Xunit;

public class SignalStrengthTestFormTests
{
	public SignalStrengthTestFormTests()
	{
		TestSupport.WriteSettings("[SignalStrengthTest]\nSeconds=1\n");
	}

	private static Button Button(Form objForm, string strName)
	{
		return (Button)objForm.Controls[strName];
	}

	private static bool Shows(Form objForm, string strText)
	{
		// Single throws if the form holds no such control or more than one, so a layout change
		// fails the test loudly.
		return objForm.Controls.OfType<SignalStrengthTestControl>().Single().Controls.Cast<Control>().Any(c => c.Text == strText);
	}

	[Fact]
	public void OverSMS_StartsTheTestThenShowsTheResultsComeBySMS()
	{
		SMSServer objServer = new SMSServer();
		TestLogger objLogger = new TestLogger(CommsType.SMS);
		objLogger.LoggerPhoneNumber = "+447700900123";
		objServer.Add(objLogger);
		using (SignalStrengthTestForm objForm = new SignalStrengthTestForm(null, objLogger, "North Well"))
		{
			objForm.Show();
			Assert.Equal("North Well Signal Strength Test", objForm.Text);
			// Start becomes enabled only after the form has shown, so the test waits for it before
			// clicking.
			TestSupport.WaitFor(() => Button(objForm, "m_btnStart").Enabled);

			Button(objForm, "m_btnStart").PerformClick();
			// Over SMS, Start sends "$SIGTEST" through the server and the form then says the
			// results come by SMS.
			Assert.Equal("$SIGTEST", objServer.Sent.Single().Message);
			TestSupport.WaitFor(() => Shows(objForm, "The results will come back by SMS."));

			Button(objForm, "btnRequestResults").PerformClick();
			Assert.Equal("$SIGRESULT", objServer.Sent.Last().Message);
			// SetSignalStrength(75) is reflected as "Signal strength: 75%" in the control's text.
			objForm.SetSignalStrength(75);
			Assert.True(Shows(objForm, "Signal strength: 75%"));

			// The control named button1 closes the form, which the test checks through Visible.
			Button(objForm, "button1").PerformClick();
			Assert.False(objForm.Visible);
		}
	}

	[Fact]
	public void OverInternetSMS_AsksForTheResultsWhenTheTestsTimeIsUp()
	{
		using (TestLogger objLogger = new TestLogger(CommsType.InternetSMS))
		{
			objLogger.LoggerPhoneNumber = "+447700900777";
			SignalStrengthTestForm objForm = new SignalStrengthTestForm(null, objLogger, "North Well");
			objForm.Show();
			TestSupport.WaitFor(() => Button(objForm, "m_btnStart").Enabled);
			Button(objForm, "m_btnStart").PerformClick();
			Assert.Contains("+447700900777 $SIGTEST", TestSupport.Gateway.Sent);
			// No button is pressed here. The results request comes from the form itself once its
			// one-second test time runs out.
			TestSupport.WaitFor(() => TestSupport.Gateway.Sent.Contains("+447700900777 $SIGRESULT"));
			objForm.Close();
		}
	}

	[Fact]
	public void WithNoNumber_StartCannotBePressedAndRequestResultsSaysWhy()
	{
		using (SignalStrengthTestForm objForm = new SignalStrengthTestForm(null, new TestLogger(CommsType.SMS), "North Well"))
		{
			objForm.Show();
			// DoEvents lets the form finish starting up. Without a phone number Start stays
			// disabled, and Request Results reports the missing number in the control.
			Application.DoEvents();
			Assert.False(Button(objForm, "m_btnStart").Enabled);
			Button(objForm, "btnRequestResults").PerformClick();
			Assert.True(Shows(objForm, "No logger phone number specified"));
		}
	}
}
