/*
 * Exposes a serial port as a byte Stream by wrapping an RS232 object, kept in m_handle as a plain
 * object and cast back on each use. Port settings live in fields and only reach the port when
 * _Open builds a fresh RS232 from them, so Open must come after any setup. While the handle is
 * null, reads return 0 or -1 and writes and line controls silently do nothing. Close drops the
 * handle, and setting BaudRate on an open stream closes and reopens it.
 */
using System;
using System.IO;
using System.Threading;

using Lormerio.Common;

namespace Lormerio.IO
{
	public class SerialStream : System.IO.Stream, ISerialSettings
	{
		private object m_handle;

		private int		  m_port;
		private BaudRate	  m_baudrate;
		private DataBits	  m_databits;
		private Parity		  m_parity;
		private StopBits	  m_stopbits;
		private FlowControl m_flowControl;
		private int		  m_timeout;
		private int		  m_ReadBlockTimeout;
		private bool		  m_ReadWaitForBlockTimeout;
		private bool		  m_WriteBlocking;

		public SerialStream(int port)
		{	
			// Without a timeout argument the stream uses 1000.
			SerialStreamInit(port, 1000);
		}

		public SerialStream(int port, int timeout)
		{
			SerialStreamInit(port, timeout);
		}

		/// <summary>
		/// Defaults to 9600 baud, 8 data bits, no parity, 1 stop bit and no flow control; the read
		/// block timeout starts equal to the given timeout.
		/// </summary>
		public void	SerialStreamInit(int port, int timeout)
		{
			m_port			   = port;
			m_baudrate   	   = BaudRate.B9600;
			m_databits   	   = DataBits._8;
			m_parity	 	   = Parity.None;
			m_stopbits   	   = StopBits._1;
			m_flowControl      = FlowControl.None;
			m_timeout    	   = timeout;
			m_ReadBlockTimeout = m_timeout;
		}

		public void Open()
		{
			_Open();
		}

		/// <summary>
		/// Maps the enum to a numeric rate, with an unknown value giving 0, and passes the stored
		/// settings to a new RS232. Data bits, parity, stop bits and flow control are cast straight
		/// to RS232's own enums, so their numeric values must match.
		/// </summary>
		private void _Open()
		{
			int baud;
			switch (m_baudrate)
			{
				case BaudRate.B300:
					baud = 300;
					break;
				case BaudRate.B600:
					baud = 600;
					break;
				case BaudRate.B1200:	
					baud = 1200;
					break;
				case BaudRate.B2400:
					baud = 2400;
					break;
				case BaudRate.B4800:
					baud = 4800;
					break;
				case BaudRate.B9600:
					baud = 9600;
					break;
				case BaudRate.B19200:
					baud = 19200;
					break;
				case BaudRate.B38400:
					baud = 38400;
					break;
				case BaudRate.B57600:
					baud = 57600;
					break;
				case BaudRate.B115200:
					baud = 115200;
					break;
				case BaudRate.B230400:
					baud = 230400;
					break;
				case BaudRate.B460800:
					baud = 460800;
					break;
				case BaudRate.B921600:
					baud = 921600;
					break;
				default:
					baud = 0;
					break;
			}

			// Each call replaces m_handle, and the timeout is set before Open so it is in place
			// when the port opens.
			m_handle = new RS232();
			((RS232)m_handle).Timeout = m_timeout;
			((RS232)m_handle).Open(m_port,   baud, (int)m_databits, (RS232.DataParity)m_parity, (RS232.DataStopBit)m_stopbits, (RS232.RS232FlowControl)m_flowControl, 4096);
		}

		public bool IsOpen
		{
			get
			{
				if (m_handle == null)
					return false;
				return ((RS232)m_handle).IsOpen;
			}
		}

		public override bool CanRead	{ get { return true; } }
		public override bool CanSeek	{ get { return false; } }
		public override bool CanWrite	{ get { return true; } }
		public override void Flush()	{ }
		public override long Length		{ get { return 0; } }
		/// <summary>
		/// The stream cannot seek, so Position always reads 0 and assignments are ignored.
		/// </summary>
		public override long Position  
		{ 
			get
			{
				return 0;
			}

			set
			{
			}
		}

		/// <summary>
		/// The async overrides only defer to the Stream base implementations.
		/// </summary>
		public override IAsyncResult BeginRead(Byte[] buffer, Int32 offset, Int32 count, AsyncCallback callback, System.Object state)
		{
			return base.BeginRead(buffer, offset, count, callback, state);
		}

		public override int EndRead(IAsyncResult asyncResult)
		{
			return base.EndRead(asyncResult);
		}

		public override IAsyncResult BeginWrite(Byte[] buffer, Int32 offset, Int32 count, AsyncCallback callback, System.Object state)
		{
			return base.BeginWrite(buffer, offset, count, callback, state);
		}

		public override void EndWrite(IAsyncResult asyncResult)
		{
			base.EndWrite(asyncResult);
		}

		/// <summary>
		/// RS232.Read returns the byte count and leaves the bytes in InputStream from index 0. For
		/// example, count 10 with 4 bytes received copies InputStream[0..3] into
		/// buffer[offset..offset+3]. A closed stream returns 0, which Stream callers treat as end
		/// of stream.
		/// </summary>
		public override int Read(byte[] buffer, int offset, int count)
		{
			int iresult = 0;

			if (m_handle == null)
				return iresult;

			iresult = ((RS232)m_handle).Read(count);

			for (int i = 0; i < iresult; i++)
				buffer[offset + i] = ((RS232)m_handle).InputStream[i];

			return iresult;
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			if (m_handle == null)
				return;

			// The slice is copied into its own array because RS232.Write takes a whole array.
			byte[] bytes = new byte[count];
			for(int i=0; i<count; i++)
				bytes[i] = buffer[offset + i];
			((RS232)m_handle).Write(bytes);
		}	

		public void Write(String str)
		{
			if (m_handle == null)
				return;

			// Each char keeps only its low 8 bits; U+00E9 becomes 0xE9, while U+0141 becomes 0x41.
			char[] chrs = str.ToCharArray();
			byte[]  bytes = new byte[chrs.Length];
			for(int i=0; i<chrs.Length; i++)
				bytes[i] = (byte)chrs[i];
			((RS232)m_handle).Write(bytes);
		}	

		public override int  ReadByte()
		{
			if (m_handle == null)
				return -1;

			// Returns -1 both when the port is closed and when nothing arrived in time.
			if (((RS232)m_handle).Read(1) == 0)
				return -1;
			return ((RS232)m_handle).InputStream[0];
		}

		public override void WriteByte(byte val)
		{
			if (m_handle == null)
				return;

			byte[] bytes = new byte[1];
			bytes[0] = val;
			((RS232)m_handle).Write(bytes);
		}

		/// <summary>
		/// Unlike Write(String), this passes the string to RS232's own string overload, so no
		/// per-char conversion happens here.
		/// </summary>
		public void WriteString(String str)
		{
			if (m_handle == null)
				return;

			((RS232)m_handle).Write(str);
		}

		public override long Seek(long pos, SeekOrigin origin)
		{
			return 0;
		}

		public override void  SetLength(long len)
		{
		}

		public override void Close()
		{    
			// Nulling the handle makes later calls, including another Close, do nothing.
			if (m_handle != null)
			{
				((RS232)m_handle).Close();
				m_handle = null;
			}
		}

		public virtual bool DataAvailable
		{
			get
			{
				if (m_handle == null)
					return false;
				return ((RS232)m_handle).DataAvailable;
			}
		}

		// config
		public bool Configure(BaudRate baud, Parity parity, DataBits databits, StopBits stopbits, FlowControl flowcontrol)
		{
			// The values are only stored and take effect at the next Open; the method always
			// returns true.
			m_baudrate = baud;
			m_parity = parity;
			m_databits = databits;
			m_stopbits = stopbits;
			m_flowControl = flowcontrol;
			return true;
		}


		// baudrate
		public BaudRate BaudRate
		{
			get
			{
				return m_baudrate;
			}

			set
			{
				m_baudrate = value;

				int baud;
				switch (m_baudrate)
				{
					case BaudRate.B300:
						baud = 300;
						break;
					case BaudRate.B600:
						baud = 600;
						break;
					case BaudRate.B1200:	
						baud = 1200;
						break;
					case BaudRate.B2400:
						baud = 2400;
						break;
					case BaudRate.B4800:
						baud = 4800;
						break;
					case BaudRate.B9600:
						baud = 9600;
						break;
					case BaudRate.B19200:
						baud = 19200;
						break;
					case BaudRate.B38400:
						baud = 38400;
						break;
					case BaudRate.B57600:
						baud = 57600;
						break;
					case BaudRate.B115200:
						baud = 115200;
						break;
					case BaudRate.B230400:
						baud = 230400;
						break;
					case BaudRate.B460800:
						baud = 460800;
						break;
					case BaudRate.B921600:
						baud = 921600;
						break;
					default:
						baud = 0;
						break;
				}

				// m_baudrate is already set above, so the reopen in _Open builds the new RS232 at
				// the new rate. If the stream is closed, the value is only stored.
				if (m_handle != null)
				{
					((RS232)m_handle).BaudRate = baud;
					Close();
					_Open();
				}
			}
		}

		// data bits
		public DataBits DataBits
		{
			get
			{
				return m_databits;
			}

			set
			{
				// Data bits, parity, stop bits and flow control are only stored and do not change
				// an open port until it is reopened.
				m_databits = value;
			}
		}

		// parity
		public Parity Parity
		{
			get
			{
				return m_parity;
			}

			set
			{
				m_parity = value;
			}
		}

		// stop bits
		public StopBits StopBits
		{
			get
			{
				return m_stopbits;
			}

			set
			{
				m_stopbits = value;
			}
		}

		// Flow Control
		public FlowControl FlowControl
		{
			get
			{
				return m_flowControl;
			}

			set
			{
				m_flowControl = value;
			}
		}

		// Handshake
		public FlowControl  Handshake 
		{
			// Handshake and FlowControl share m_flowControl, so setting either one changes both.
			get
			{
				return m_flowControl;
			}

			set
			{
				m_flowControl = value;
			}
		}

		// protocol
		public SerialProtocol SerialProtocol 
		{
			get
			{
				// The protocol is fixed, and assignments are ignored.
				return Lormerio.IO.SerialProtocol.RS232;
			}

			set
			{
			}
		}

		// Timeout
		public override int ReadTimeout
		{
			get
			{
				return m_ReadBlockTimeout;
			}

			set
			{
				// ReadTimeout and WriteTimeout share the same two fields, so setting either one
				// changes both. On an open port the new value is applied at once.
				m_ReadBlockTimeout = value;
				m_timeout = value;
				if (m_handle != null)
					((RS232)m_handle).Timeout = m_timeout;
			}
		}

		public override int WriteTimeout
		{
			get
			{
				return m_ReadBlockTimeout;
			}

			set
			{
				m_ReadBlockTimeout = value;
				m_timeout = value;
				if (m_handle != null)
					((RS232)m_handle).Timeout = m_timeout;
			}
		}

		// WaitForTimeout
		public Boolean ReadWaitForTimeout 
		{
			get
			{
				return m_ReadWaitForBlockTimeout;
			}

			set
			{
				m_ReadWaitForBlockTimeout = value;
			}
		}

		// Blocking
		public bool WriteBlocking
		{
			get
			{
				return m_WriteBlocking;
			}

			set
			{
				m_WriteBlocking = value;
			}
		}

		public bool CTS
		{
			get
			{
				// clear to send
				return m_handle != null && ((RS232)m_handle).ModemStatus.HasFlag(RS232.ModemStatusBits.ClearToSendOn);
			}
		}

		public bool DCD
		{
			get
			{
				// data carrier detect
				return m_handle != null && ((RS232)m_handle).ModemStatus.HasFlag(RS232.ModemStatusBits.CarrierDetect);
			}
		}

		public bool DSR
		{
			get
			{
				// data set ready
				return m_handle != null && ((RS232)m_handle).ModemStatus.HasFlag(RS232.ModemStatusBits.DataSetReadyOn);
			}
		}

		public bool DTR
		{
			// data terminal ready
			set
			{
				// DTR and RTS are write-only and are ignored while closed.
				if (m_handle != null)
					((RS232)m_handle).Dtr = value;
			}
		}

		public bool RTS
		{
			// request to send
			set
			{
				if (m_handle != null)
					((RS232)m_handle).Rts = value;
			}
		}

		public void SendBreak(uint timeout)
		{
			if (m_handle != null)
				((RS232)m_handle).SendBreak((int)timeout);
		}

		public void Purge()
		{
			// Purging a closed stream is ignored.
			if (m_handle != null)
				((RS232)m_handle).Purge();
		}

	}
}
