using System;
using PrimeWorks.PlugIn;
using Valmebex.Logger.SMS;
using Valmebex.Logger.SMS.Internet;
using Valmebex.Logger.SMS.SMSMobile;
using Valmebex.Utilities;

namespace Valmebex.Logger.Examples
{
	/// <summary>
	/// Does the host's part for the SMSMobile plug-in: loads it into the host stand-in, then reads
	/// commands from standard input:
	///   sms NUMBER TEXT      an SMS arriving at the host's SMS server
	///   apply                the plug-in's properties were changed
	///   send                 opens the Send Command form
	///   signal [NUMBER [sms]] opens the Signal Strength Test form for a logger on that number,
	///                        on the internet SMS gateway, or with sms on the host's SMS server
	///   quit
	/// The first argument is the settings file.
	/// </summary>
	class Program
	{
		[STAThread]
		static void Main(string[] args)
		{
			ConfigFile.FileName = args[0];
			PlugInHost objHost = new PlugInHost();
			SMSServer objSMSServer = objHost.GetAppInfo().SMSServer;
			SMSMobilePlugIn objPlugIn = new SMSMobilePlugIn();
			objPlugIn.Host = objHost;
			objPlugIn.Init();

			string strLine;
			while ((strLine = Console.ReadLine()) != null && strLine != "quit")
			{
				string[] arWords = strLine.Split(new char[] { ' ' }, 3);
				if (arWords[0] == "sms" && arWords.Length == 3)
					objSMSServer.Receive(arWords[1], arWords[2]);
				else if (arWords[0] == "apply")
					objPlugIn.ApplyProperties(null, new PlugInPropertiesEventArgs());
				else if (arWords[0] == "send")
					new SendCommandFrm().ShowDialog();
				else if (arWords[0] == "signal")
				{
					bool blnSMS = arWords.Length == 3 && arWords[2] == "sms";
					InternetSMSLogger objLogger = new InternetSMSLogger(blnSMS ? CommsType.SMS : CommsType.InternetSMS);
					objLogger.LoggerPhoneNumber = arWords.Length > 1 ? arWords[1] : "";
					if (blnSMS)
						objSMSServer.Add(objLogger);
					new SignalStrengthTestForm(objPlugIn, objLogger, objLogger.LoggerPhoneNumber).ShowDialog();
					if (blnSMS)
						objSMSServer.Remove(objLogger);
					objLogger.Dispose();
				}
				else
					Console.WriteLine("sms NUMBER TEXT | apply | send | signal [NUMBER [sms]] | quit");
			}
		}
	}
}
