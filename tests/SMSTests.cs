/*
 * Covers the two SMS routes. A logger outside any SMSServer sends by raising OnSendSMS, while a
 * logger added to a server sends through it and gets replies from Receive. The plug-in tests build
 * a PlugInHost from written settings and Init the SMSMobilePlugIn. They check that each received
 * SMS is stored in the SMSMessages table and answered, and that the GSM setting decides whether
 * any answer goes out.
 */
using System.Data;
using System.Linq;
using PrimeWorks.DataBaseLibrary;
using PrimeWorks.PlugIn;
using Valmebex.Logger;
using Valmebex.Logger.SMS;
using Valmebex.Logger.SMS.SMSMobile;
using Valmebex.Logger.Text;
using Xunit;

public class SMSTests
{
	[Fact]
	public void SMSLogger_SendsThroughTheHostsSMSServerAndTakesTheReply()
	{
		SMSServer objServer = new SMSServer();
		TestLogger objLogger = new TestLogger(CommsType.SMS);
		// The send throws SMSLoggerException until both an OnSendSMS handler and a phone number
		// are set.
		Assert.Throws<SMSLoggerException>(() => objLogger.SendCommand("STATUS", "status", TextLoggerCommandFlags.None));

		string strMessage = null, strNumber = null;
		objLogger.OnSendSMS += (msg, phoneNumber) => { strMessage = msg; strNumber = phoneNumber; };
		objLogger.LoggerPhoneNumber = "+447700900123";
		Assert.True(objLogger.SendCommand("STATUS", "status", TextLoggerCommandFlags.None));
		Assert.Equal("$STATUS", strMessage);
		Assert.Equal("+447700900123", strNumber);

		// After Add, the send shows up in the server's Sent list. Single confirms that the earlier
		// handler-route send never reached the server.
		objServer.Add(objLogger);
		Assert.True(objLogger.SendCommand("STATUS", "status", TextLoggerCommandFlags.None));
		Assert.Equal("+447700900123 $STATUS", objServer.Sent.Select(m => m.PhoneNumber + " " + m.Message).Single());

		objServer.Receive("+447700900123", "#OK");
		Assert.Equal("+447700900123", objLogger.Handled.Single().PhoneNumber.InternationalNumber);
	}

	[Fact]
	public void SMSMobilePlugIn_StoresAndAnswersEachSMSOnceAlsoAfterApplyProperties()
	{
		TestSupport.WriteSettings("EnableSMS=true\nGSM=true\n");
		PlugInHost objHost = new PlugInHost();
		SMSServer objServer = objHost.GetAppInfo().SMSServer;
		SMSMobilePlugIn objPlugIn = new SMSMobilePlugIn();
		objPlugIn.Host = objHost;
		objPlugIn.Init();

		// The international and the national form of the number are both stored as given, and each
		// gets one answer sent back to that same number.
		objServer.Receive("+447700900123", "hello");
		objServer.Receive("07700900456", "second");
		DataRowCollection objRows = ((DataBase)objHost.GetAppInfo().Database).Tables["SMSMessages"].Rows;
		Assert.Equal(new[] { "+447700900123 hello", "07700900456 second" },
			objRows.Cast<DataRow>().Select(r => r["PhoneNumber"] + " " + r["Message"]));
		Assert.Equal(new[] { "+447700900123", "07700900456" }, objServer.Sent.Select(m => m.PhoneNumber));

		// After ApplyProperties, the third message adds exactly one answer, making 3. Reapplying
		// the settings therefore does not double the replies.
		objPlugIn.ApplyProperties(null, new PlugInPropertiesEventArgs());
		objServer.Receive("+447700900123", "third");
		Assert.Equal(3, objServer.Sent.Count);
	}

	[Fact]
	public void SMSMobilePlugIn_AnswersNothingWithSMSSwitchedOff()
	{
		// SMS is enabled but GSM is false, so Receive stores the message and sends no answer.
		TestSupport.WriteSettings("EnableSMS=true\nGSM=false\n");
		PlugInHost objHost = new PlugInHost();
		SMSMobilePlugIn objPlugIn = new SMSMobilePlugIn();
		objPlugIn.Host = objHost;
		objPlugIn.Init();

		objHost.GetAppInfo().SMSServer.Receive("+447700900123", "hello");
		Assert.Empty(objHost.GetAppInfo().SMSServer.Sent);
	}
}
