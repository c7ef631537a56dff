/*
 * Test scaffolding: a logger subclass whose two response handlers record every response they
 * handle, a response-args type that reads the number after "#LEVEL", and helpers that create one
 * shared SMS gateway on a free loopback port, point a temporary settings file at it, and pump
 * Windows Forms messages while waiting on an asynchronous condition. Tests run one at a time
 * because they share the static gateway and ConfigFile.FileName.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using PrimeWorks.Gateway;
using Valmebex.Logger;
using Valmebex.Logger.SMS.Internet;
using Valmebex.Logger.Text;
using Valmebex.Utilities;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A logger as a device's driver writes it on top of this library: commands go out behind "$",
/// responses come back behind "#", errors behind "!". "#LEVELnn" is parsed into LevelArgs.
/// </summary>
public class TestLogger : InternetSMSLogger, ILogger, ITextLogger
{
	/// <summary>
	/// Both handlers append their event args here, so a test can check which responses were
	/// dispatched and in what order.
	/// </summary>
	public readonly List<LoggerResponseEventArgs> Handled = new List<LoggerResponseEventArgs>();
	private LoggerResponse[] m_arResponses;

	public TestLogger(CommsType eCommsType, bool a_blnWithResponses = true) : base(eCommsType)
	{
		// Passing false leaves LoggerResponses null, for tests of a logger without a response
		// table.
		if (a_blnWithResponses)
			m_arResponses = new LoggerResponse[] {
				new LoggerResponse(StringToArray("#OK"), LoggerCommandFlags.InheritedCommandsStart,
					new LoggerResponseReceivedHandler((sender, e) => { Handled.Add(e); return true; })),
				new LoggerResponse(StringToArray("#LEVEL"), LoggerCommandFlags.AnyResponse,
					new LoggerResponseArgs((logger, e) => { Handled.Add(e); return true; }), "level", typeof(LevelArgs)) };
	}

	public string LoggerDescription { get { return "Test logger"; } }
	public string LoggerFamilyName { get { return "Test"; } }
	public LoggerResponse[] LoggerResponses { get { return m_arResponses; } }
	public string SiteDesc { get { return "Test site"; } }
	public LoggerCommandBuilder CreateCommandBuilder() { return null; }
	public string LoggerTransmitPrefix { get { return "$"; } }
	public string LoggerResponsePrefix { get { return "#"; } }
	public string LoggerResponseErrorPrefix { get { return "!"; } }
	public string GetEEDesc(LoggerEEMemoryLocations eEEMemoryLocation) { return ""; }
}

public class LevelArgs : LoggerResponseEventArgs, ILoggerResponseEventArgs
{
	public int Level;

	public void Clear() { Level = 0; }

	public bool ParseResponse(LoggerResponseEventArgs objArgs, Logger objLogger)
	{
		// Substring(6) skips the six characters of "#LEVEL": "#LEVEL42" gives Level 42, while a
		// non-numeric tail returns false and leaves Level at 0.
		return int.TryParse(Logger.ArrayToString(objArgs.Response).Substring(6), out Level);
	}
}

public static class TestSupport
{
	/// <summary>
	/// Static fields initialise in textual order, so the port is chosen before the gateway below is
	/// built with it.
	/// </summary>
	public static readonly int GatewayPort = FreePort();
	public static readonly SMSGateway Gateway = new SMSGateway(GatewayPort);

	/// <summary>
	/// A new settings file holding the gateway's address and the given lines.
	/// </summary>
	public static void WriteSettings(string a_strLines)
	{
		ConfigFile.FileName = Path.GetTempFileName();
		// The given lines follow the gateway address, so they can add more keys to the [SMS]
		// section or start further sections.
		File.WriteAllText(ConfigFile.FileName, "[SMS]\nInternetSMSAddress=127.0.0.1:" + GatewayPort + "\n" + a_strLines);
	}

	/// <summary>
	/// Pumps the forms' messages until the condition holds, for ten seconds at most.
	/// </summary>
	public static void WaitFor(Func<bool> a_fnDone)
	{
		DateTime dtEnd = DateTime.Now.AddSeconds(10);
		while (!a_fnDone() && DateTime.Now < dtEnd)
		{
			Application.DoEvents();
			Thread.Sleep(20);
		}
		// The condition is checked again after the loop, so a timeout fails the test instead of
		// returning quietly.
		Assert.True(a_fnDone());
	}

	private static int FreePort()
	{
		// Port 0 makes the system pick an unused port; the listener is stopped so the gateway can
		// bind that port.
		TcpListener objListener = new TcpListener(IPAddress.Loopback, 0);
		objListener.Start();
		int intPort = ((IPEndPoint)objListener.LocalEndpoint).Port;
		objListener.Stop();
		return intPort;
	}
}
