using System;
using System.Data;
using PrimeWorks.DataBaseLibrary;

namespace Valmebex.Logger.SMS.SMSMobile
{
    /// <summary>
    /// Stores an SMS that reached the SMSMobile logger in the host's database, in the table
    /// SMSMessages, and answers its sender.
    /// </summary>
    internal class SMSMessageProcessor
    {
        public SMSMessageProcessor(string a_strPhoneNumber, string a_strMessage, DataBase a_objDatabase, SMSMobileLogger a_objLogger)
        {
            DataTable tblMessages = a_objDatabase.Tables["SMSMessages"];
            if (tblMessages == null)
            {
                tblMessages = a_objDatabase.Tables.Add("SMSMessages");
                tblMessages.Columns.Add("PhoneNumber", typeof(string));
                tblMessages.Columns.Add("Message", typeof(string));
                tblMessages.Columns.Add("Received", typeof(DateTime));
            }
            tblMessages.Rows.Add(a_strPhoneNumber, a_strMessage, DateTime.Now);

            a_objLogger.SendSMS(a_strPhoneNumber, ResMan.GetString("srSMSMessageReceived"));
        }
    }
}
