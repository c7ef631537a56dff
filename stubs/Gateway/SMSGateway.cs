// Stand-in for the internet SMS gateway, a server that can't be had here: a small HTTP server on
// 127.0.0.1 whose port comes from its command line. Replies are text/plain.
//   GET /send?number=N&message=M  prints the message to send and answers "OK".
//   GET /receive                  answers the messages that have arrived, one "<number> <text>"
//                                 line each, and forgets them.
// Each line typed on standard input as "<number> <text>" is an SMS arriving from that number.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading;

namespace PrimeWorks.Gateway
{
	public class SMSGateway
	{
		private HttpListener m_objListener = new HttpListener();
		private List<string> m_lstArrived = new List<string>();
		public readonly List<string> Sent = new List<string>();

		public SMSGateway(int a_intPort)
		{
			m_objListener.Prefixes.Add("http://127.0.0.1:" + a_intPort + "/");
			m_objListener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		public void Arrive(string a_strLine)
		{
			lock (m_lstArrived) m_lstArrived.Add(a_strLine);
		}

		private void Serve()
		{
			while (true)
			{
				HttpListenerContext objContext = m_objListener.GetContext();
				string strReply = "";
				if (objContext.Request.Url.AbsolutePath == "/send")
				{
					string strSent = objContext.Request.QueryString["number"] + " " + objContext.Request.QueryString["message"];
					lock (Sent) Sent.Add(strSent);
					Console.WriteLine("Send to " + strSent);
					strReply = "OK";
				}
				else if (objContext.Request.Url.AbsolutePath == "/receive")
				{
					lock (m_lstArrived)
					{
						strReply = string.Join("\n", m_lstArrived);
						m_lstArrived.Clear();
					}
				}
				else
					objContext.Response.StatusCode = 404;
				byte[] arReply = Encoding.UTF8.GetBytes(strReply);
				objContext.Response.ContentType = "text/plain; charset=utf-8";
				objContext.Response.OutputStream.Write(arReply, 0, arReply.Length);
				objContext.Response.Close();
			}
		}

		public static void Main(string[] args)
		{
			SMSGateway objGateway = new SMSGateway(int.Parse(args[0]));
			Console.WriteLine("Gateway on 127.0.0.1:" + args[0]);
			string strLine;
			while ((strLine = Console.ReadLine()) != null)
				objGateway.Arrive(strLine);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
