/*
 * Checks the internet-SMS route end to end against the shared TestSupport.Gateway. A logger's
 * command appears on the gateway as "number command" text, and a reply arriving there reaches only
 * the live logger's Handled list. The form test drives SendCommandFrm through its named controls,
 * then opens a second form to see what it keeps. The constructor clears the settings, and xUnit
 * runs it before each test.
 */
using System.Linq;
using System.Windows.Forms;
using Valmebex.Logger;
using Valmebex.Logger.SMS.Internet;
using Valmebex.Logger.Text;
using Xunit;

public class InternetSMSTests
{
	public InternetSMSTests()
	{
		TestSupport.WriteSettings("");
	}

	[Fact]
	public void InternetSMSLogger_SendsThroughTheGatewayAndOnlyRegisteredLoggersGetReplies()
	{
		using (TestLogger objLogger = new TestLogger(CommsType.InternetSMS))
		{
			// A disposed internet-SMS logger and a disposed SMS logger are made first, so the
			// later check on objDisposed shows a reply reaches only the logger still alive.
			TestLogger objDisposed = new TestLogger(CommsType.InternetSMS);
			objDisposed.Dispose();
			new TestLogger(CommsType.SMS).Dispose();
			objLogger.LoggerPhoneNumber = "+447700900123";

			Assert.True(objLogger.SendCommand("STATUS", "status", TextLoggerCommandFlags.None));
			Assert.Contains("+447700900123 $STATUS", TestSupport.Gateway.Sent);

			TestSupport.Gateway.Arrive("+447700900123 #OK");
			// The reply is handled off the test thread, so the test waits until Handled has an
			// entry before asserting on it.
			TestSupport.WaitFor(() => objLogger.Handled.Count > 0);
			Assert.Equal("+447700900123", objLogger.Handled.Single().PhoneNumber.InternationalNumber);
			Assert.Empty(objDisposed.Handled);
		}
	}

	[Fact]
	public void SendCommandFrm_SendsAndKeepsTheNumberAndCommand()
	{
		using (SendCommandFrm objForm = new SendCommandFrm())
		{
			objForm.Show();
			Assert.Equal("Send Command", objForm.Text);
			objForm.Controls["m_PhoneNumber"].Text = "+447700900999";
			objForm.Controls["m_Command"].Text = "$RESET";
			((Button)objForm.Controls["m_btnSend"]).PerformClick();
			Assert.Contains("+447700900999 $RESET", TestSupport.Gateway.Sent);
			objForm.Close();
		}
		// A fresh form is built so the check proves the number and command are restored from the
		// previous send, not just left in the closed form's controls.
		using (SendCommandFrm objForm = new SendCommandFrm())
		{
			Assert.Equal("+447700900999", objForm.Controls["m_PhoneNumber"].Text);
			Assert.Equal("$RESET", objForm.Controls["m_Command"].Text);
		}
	}
}
