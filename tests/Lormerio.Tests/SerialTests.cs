/*
 * Opens SerialStream ports on a pseudo-terminal pair made by socat and checks that bytes written
 * at one end arrive at the other, that received data can be polled, read and purged, and that line
 * settings reach the device as stty reports them. Environment variables tell the ports which
 * device paths to open.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Lormerio.Common;
using Lormerio.IO;
using Xunit;

namespace Lormerio.Tests
{
	/// <summary>
	/// Ports 0 and 1 are the two ends of a socat pseudo-terminal pair.
	/// </summary>
	public class SerialTests : IDisposable
	{
		private Process m_socat;
		private string m_a;
		private SerialStream m_port = new SerialStream(0, 200);
		private SerialStream m_other = new SerialStream(1, 200);

		public SerialTests()
		{
			string dir = Directory.CreateTempSubdirectory().FullName;
			m_a = Path.Combine(dir, "A");
			m_socat = Process.Start("socat", "pty,raw,echo=0,link=" + m_a + " pty,raw,echo=0,link=" + dir + "/B");
			// socat creates the links asynchronously, so the constructor waits for the second one
			// before mapping ports to paths.
			while (!File.Exists(dir + "/B"))
				Thread.Sleep(10);
			Environment.SetEnvironmentVariable("LORMERIO_SERIAL0", m_a);
			Environment.SetEnvironmentVariable("LORMERIO_SERIAL1", dir + "/B");
		}

		public void Dispose()
		{
			m_port.Close();
			m_other.Close();
			m_socat.Kill();
		}

		private string Stty()
		{
			// stty reports the settings of device A, which is port 0.
			Process stty = Process.Start(new ProcessStartInfo("stty", "-a -F " + m_a) { RedirectStandardOutput = true });
			return stty.StandardOutput.ReadToEnd();
		}

		private string ReadAll(SerialStream port, int count)
		{
			byte[] data = new byte[count];
			int read = 0;
			// Read may return fewer bytes than asked for, so it is called until count bytes are
			// in.
			while (read < count)
				read += port.Read(data, read, count - read);
			return Encoding.ASCII.GetString(data);
		}

		[Fact]
		public void WrittenDataArrivesAtTheOtherEnd()
		{
			m_port.Open();
			m_other.Open();
			// Offset 1 and count 2 send only "bc".
			m_port.Write(new byte[] { (byte)'a', (byte)'b', (byte)'c' }, 1, 2);
			m_port.Write("de");
			m_port.WriteString("f");
			m_port.WriteByte((byte)'g');
			Assert.Equal("bcdefg", ReadAll(m_other, 6));
		}

		[Fact]
		public void ReceivedDataIsReadOrPurged()
		{
			m_port.Open();
			m_other.Open();
			m_other.Write("xyz");
			Thread.Sleep(100);
			Assert.True(m_port.DataAvailable);
			Assert.Equal('x', m_port.ReadByte());
			Assert.Equal("yz", ReadAll(m_port, 2));
			Assert.False(m_port.DataAvailable);
			m_other.Write("abc");
			Thread.Sleep(100);
			m_port.Purge();
			Assert.False(m_port.DataAvailable);
			// After Purge nothing is left, so ReadByte gives -1 and Read gives 0.
			Assert.Equal(-1, m_port.ReadByte());
			Assert.Equal(0, m_port.Read(new byte[1], 0, 1));
			m_socat.Kill();
			m_socat.WaitForExit();
			m_port.Close();
			// Once socat has exited, Open throws, and Read on the closed port throws too.
			Assert.Throws<UnauthorizedAccessException>(() => m_port.Open());
			Assert.Throws<InvalidOperationException>(() => m_port.Read(new byte[1], 0, 1));
		}

		[Fact]
		public void SettingsReachTheOpenPort()
		{
			// Settings made before Open take effect on Open: cstopb is two stop bits and ixon is
			// XON/XOFF flow control.
			m_port.Configure(BaudRate.B38400, Parity.None, DataBits._8, StopBits._2, FlowControl.XonXoff);
			m_port.Open();
			string stty = Stty();
			Assert.Contains("speed 38400", stty);
			Assert.Contains(" cstopb", stty);
			Assert.Contains(" ixon", stty);
			// Changing the rate on an open port applies at once without closing it.
			m_port.BaudRate = BaudRate.B115200;
			Assert.True(m_port.IsOpen);
			Assert.Contains("speed 115200", Stty());
			m_port.Close();
			Assert.False(m_port.IsOpen);
		}
	}
}
