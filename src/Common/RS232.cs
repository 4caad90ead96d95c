/*
 * The PC's serial-port driver that SerialStream drives: every call is handed on to
 * System.IO.Ports.SerialPort. Port number n opens the device that the environment variable
 * LORMERIO_SERIAL<n> names when it is set, else COM<n+1> on Windows and /dev/ttyS<n> elsewhere.
 */
using System;
using System.IO.Ports;
using System.Threading;

namespace Lormerio.Common
{
	public class RS232
	{
		/// <summary>
		/// The values of Lormerio.IO.Parity, which SerialStream casts to this type.
		/// </summary>
		public enum DataParity
		{
			None = 0x4E,
			Odd = 0x4F,
			Even = 0x45
		}

		public enum DataStopBit
		{
			One = 1,
			Two = 2
		}

		public enum RS232FlowControl
		{
			None = 0,
			Hardware = 1,
			XonXoff = 2,
			XonXoffPassCharactersToHost = 3
		}

		[Flags]
		public enum ModemStatusBits
		{
			ClearToSendOn = 1,
			DataSetReadyOn = 2,
			CarrierDetect = 4
		}

		private SerialPort m_port = new SerialPort();
		private byte[] m_inputStream;

		/// <summary>
		/// Milliseconds that a read or a write waits.
		/// </summary>
		public int Timeout
		{
			get { return m_port.ReadTimeout; }
			set { m_port.ReadTimeout = m_port.WriteTimeout = value; }
		}

		public void Open(int port, int baud, int dataBits, DataParity parity, DataStopBit stopBits, RS232FlowControl flowControl, int bufferSize)
		{
			m_port.PortName = Environment.GetEnvironmentVariable("LORMERIO_SERIAL" + port) ?? (OperatingSystem.IsWindows() ? "COM" + (port + 1) : "/dev/ttyS" + port);
			m_port.BaudRate = baud;
			m_port.DataBits = dataBits;
			m_port.Parity = parity == DataParity.Odd ? Parity.Odd : parity == DataParity.Even ? Parity.Even : Parity.None;
			m_port.StopBits = stopBits == DataStopBit.Two ? StopBits.Two : StopBits.One;
			m_port.Handshake = flowControl == RS232FlowControl.Hardware ? Handshake.RequestToSend : flowControl == RS232FlowControl.None ? Handshake.None : Handshake.XOnXOff;
			m_port.ReadBufferSize = m_port.WriteBufferSize = bufferSize;
			m_port.Open();
		}

		public bool IsOpen { get { return m_port.IsOpen; } }

		/// <summary>
		/// Reads up to count bytes into InputStream; 0 when none came within Timeout.
		/// </summary>
		public int Read(int count)
		{
			m_inputStream = new byte[count];
			try
			{
				return m_port.Read(m_inputStream, 0, count);
			}
			catch (TimeoutException)
			{
				return 0;
			}
		}

		public byte[] InputStream { get { return m_inputStream; } }

		public void Write(byte[] data)
		{
			m_port.Write(data, 0, data.Length);
		}

		public void Write(string data)
		{
			m_port.Write(data);
		}

		public void Close()
		{
			m_port.Close();
		}

		public bool DataAvailable { get { return m_port.BytesToRead > 0; } }

		public int BaudRate
		{
			get { return m_port.BaudRate; }
			set { m_port.BaudRate = value; }
		}

		public ModemStatusBits ModemStatus
		{
			get
			{
				return (m_port.CtsHolding ? ModemStatusBits.ClearToSendOn : 0) | (m_port.DsrHolding ? ModemStatusBits.DataSetReadyOn : 0) | (m_port.CDHolding ? ModemStatusBits.CarrierDetect : 0);
			}
		}

		public bool Dtr { set { m_port.DtrEnable = value; } }

		public bool Rts { set { m_port.RtsEnable = value; } }

		/// <summary>
		/// Holds the line in break for timeout milliseconds.
		/// </summary>
		public void SendBreak(int timeout)
		{
			m_port.BreakState = true;
			Thread.Sleep(timeout);
			m_port.BreakState = false;
		}

		/// <summary>
		/// Discards both buffers.
		/// </summary>
		public void Purge()
		{
			m_port.DiscardInBuffer();
			m_port.DiscardOutBuffer();
		}
	}
}
