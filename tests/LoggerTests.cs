/*
 * Tests the base logger through TestLogger. It checks how ProcessCommand matches a reply against
 * LoggerResponses, how SendCommand runs over the serial link, the reply-prefix check, the
 * exception messages and the byte/string conversion. Bytes feeds test text through
 * Logger.StringToArray, so messages enter in the byte form the loggers receive.
 */
using System;
using System.Linq;
using PrimeWorks.CommonLib;
using Valmebex.Logger;
using Valmebex.Logger.Text;
using Xunit;

public class LoggerTests
{
	private static byte[] Bytes(string strText)
	{
		return Logger.StringToArray(strText);
	}

	[Fact]
	public void ProcessCommand_HandsAMatchedResponseItsParsedArgs()
	{
		TestLogger objLogger = new TestLogger(CommsType.Serial);
		DateTime dtReceived = new DateTime(2026, 12, 14, 8, 30, 0);

		// "#LEVEL42" matches the response at index 1. Its args parse 42 as the level and carry the
		// site description and received time through unchanged, and Handled records that same args
		// object.
		Assert.True(objLogger.ProcessCommand("North Well", new PhoneNumber("+447700900123"), Bytes("#LEVEL42"), dtReceived));

		LevelArgs objArgs = Assert.IsType<LevelArgs>(objLogger.LoggerResponses[1].LastResponseEventArgs);
		Assert.Equal(42, objArgs.Level);
		Assert.Equal("North Well", objArgs.SiteDesc);
		Assert.Equal(dtReceived, objArgs.Received);
		Assert.Same(objArgs, objLogger.Handled.Single());
	}

	[Fact]
	public void ProcessCommand_AnswersFalseForNoMatchAShortMessageOrNoResponses()
	{
		TestLogger objLogger = new TestLogger(CommsType.Serial);

		// There are three false cases. "#NO" matches no response, "#" has nothing behind the
		// prefix, and a TestLogger built with false has no responses even for "#OK".
		Assert.False(objLogger.ProcessCommand("", null, Bytes("#NO"), DateTime.Now));
		Assert.False(objLogger.ProcessCommand("", null, Bytes("#"), DateTime.Now));
		Assert.False(new TestLogger(CommsType.Serial, false).ProcessCommand("", null, Bytes("#OK"), DateTime.Now));
		Assert.Empty(objLogger.Handled);
	}

	[Fact]
	public void SendCommand_OverTheSerialLinkProcessesTheReplyOrEndsOnTheTimeout()
	{
		TestLogger objLogger = new TestLogger(CommsType.Serial);
		// The fake serial port is given "#OK" before the send, so the reply is waiting when
		// SendCommand reads it. Written records the bytes that went out.
		objLogger.SerialPort.Answer(Bytes("#OK"));

		Assert.True(objLogger.SendCommand("STATUS", "status", TextLoggerCommandFlags.None));
		Assert.Equal("$STATUS", Logger.ArrayToString(objLogger.SerialPort.Written.Single()));
		Assert.Equal("Test site", objLogger.Handled.Single().SiteDesc);

		// With no further answer given and the timeout set to 50, the second SendCommand returns
		// false instead of processing a reply.
		objLogger.SerialPort.Settings.Timeout = 50;
		Assert.False(objLogger.SendCommand("STATUS", "status", TextLoggerCommandFlags.None));
	}

	[Fact]
	public void IsCommandResponse_TakesTextBehindTheResponseOrErrorPrefix()
	{
		ILoggerComms objLogger = new TestLogger(CommsType.Serial);

		// The "#" response prefix and the "!" error prefix both count as replies, and the "$"
		// command prefix does not.
		Assert.True(objLogger.IsCommandResponse(Bytes("#anything")));
		Assert.True(objLogger.IsCommandResponse(Bytes("!ERR")));
		Assert.False(objLogger.IsCommandResponse(Bytes("$STATUS")));
	}

	[Fact]
	public void Texts_ComeFromTheLanguageResourcesAndEveryByteRoundTrips()
	{
		Exception objInner = new TimeoutException();

		// The site-and-text constructor formats "Logger DC1: no reply". The text-and-inner
		// constructor puts a generic first line before the text.
		Assert.Equal("Logger DC1: no reply", new LoggerException("DC1", "no reply").Message);
		Assert.Equal("A logger error occurred.\nno reply", new LoggerException("no reply", objInner).Message);
		Assert.Same(objInner, new LoggerResponseException("DC1", "no reply", objInner).InnerException);

		// All 256 byte values go through ArrayToString and back unchanged, so the conversion drops
		// or alters no byte.
		byte[] arAll = Enumerable.Range(0, 256).Select(i => (byte)i).ToArray();
		Assert.Equal(arAll, Logger.StringToArray(Logger.ArrayToString(arAll)));
	}
}
