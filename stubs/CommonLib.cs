// Stand-in for the host's common library (PrimeWorks.CommonLib): phone numbers, and the SMS
// settings read from the settings file (section SMS of ConfigFile).
using Valmebex.Utilities;

namespace PrimeWorks.CommonLib
{
	public class PhoneNumber
	{
		private string m_strNumber;

		public PhoneNumber(string a_strNumber)
		{
			m_strNumber = a_strNumber.Replace(" ", "");
		}

		/// <summary>
		/// The number with an international "00" written as "+".
		/// </summary>
		public string InternationalNumber
		{
			get { return m_strNumber.StartsWith("00") ? "+" + m_strNumber.Substring(2) : m_strNumber; }
		}
	}

	public class SMSProperties
	{
		public bool EnableSMS;
		public bool GSM;
		/// <summary>
		/// Host and port of the internet SMS gateway.
		/// </summary>
		public string InternetSMSAddress;

		public SMSProperties()
		{
			ConfigFile cf = new ConfigFile();
			EnableSMS = cf.GetString("SMS", "EnableSMS", "false") == "true";
			GSM = cf.GetString("SMS", "GSM", "false") == "true";
			InternetSMSAddress = cf.GetString("SMS", "InternetSMSAddress", "");
		}
	}
}
