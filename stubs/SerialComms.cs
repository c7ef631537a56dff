// Stand-in for the serial port library (Valmebex.SerialComms). Mono's serial port cannot open a
// pseudo-terminal here, so the line and the logger at its far end are kept in memory: what is
// written stays in Written, and what the far end answers is queued with Answer until it is read.
using System;
using System.Collections.Generic;

namespace Valmebex.SerialComms
{
	public class SerialPortSettings
	{
		/// <summary>
		/// How long to wait for a reply, in milliseconds.
		/// </summary>
		public int Timeout = 1000;
	}

	public class SerialPort
	{
		public readonly SerialPortSettings Settings = new SerialPortSettings();
		public readonly List<byte[]> Written = new List<byte[]>();
		private Queue<byte[]> m_objAnswers = new Queue<byte[]>();

		public void Write(byte[] a_arBuffer)
		{
			lock (this) Written.Add(a_arBuffer);
		}

		public void Answer(byte[] a_arBuffer)
		{
			lock (this) m_objAnswers.Enqueue(a_arBuffer);
		}

		/// <summary>
		/// The next answer from the far end, or null when none has come.
		/// </summary>
		public byte[] Read()
		{
			lock (this) return m_objAnswers.Count > 0 ? m_objAnswers.Dequeue() : null;
		}
	}

	public class TimeoutFlag
	{
		private DateTime m_dtEnd;

		public TimeoutFlag(int a_intMilliseconds)
		{
			m_dtEnd = DateTime.Now.AddMilliseconds(a_intMilliseconds);
		}

		public bool TimedOut
		{
			get { return DateTime.Now >= m_dtEnd; }
		}
	}
}
