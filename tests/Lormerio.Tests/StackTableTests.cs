/*
 * Checks that the TCP, UDP, interface, address and route tables read through Stack match what the
 * operating system has for real sockets opened on loopback. Each test first opens or records
 * something, then reads the matching table or counter group and looks for it. In every table,
 * addresses are compared against _Loopback and ports against the port the socket was actually
 * given.
 */
using System;
using System.Net;
using System.Net.Sockets;
using Lormerio.Net;
using Xunit;

namespace Lormerio.Tests
{
	public class StackTableTests
	{
		/// <summary>
		/// Copies the four loopback address bytes, in their wire order, into a uint, so the tests
		/// pass only if table entries store addresses in that same layout.
		/// </summary>
		private static readonly uint _Loopback = BitConverter.ToUInt32(IPAddress.Loopback.GetAddressBytes(), 0);

		[Fact]
		public void TcpListenersAndConnectionsAreListed()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			// The outgoing segment count is read before the connection exists, so the handshake
			// and close must raise it.
			uint segments = Stack.GetTcpInfo().tcpOutSegs;
			using (TcpClient client = new TcpClient("127.0.0.1", port))
			using (TcpClient server = listener.AcceptTcpClient()) {
				TcpConnEntry[] table = Stack.GetTcpConnTable();
				Assert.Contains(table, e => e.tcpConnState == TcpConnState.Listen && e.tcpConnLocalPort == port && e.tcpConnLocalAddress == _Loopback);
				// The client side of the connection is found by its remote port, which is the
				// listener's port.
				Assert.Contains(table, e => e.tcpConnState == TcpConnState.Established && e.tcpConnRemPort == port && e.tcpConnRemAddress == _Loopback);
			}
			listener.Stop();
			Assert.True(Stack.GetTcpInfo().tcpOutSegs > segments);
		}

		[Fact]
		public void LoopbackInterfaceAndAddressAreListed()
		{
			// Takes the entry with ifType 24 as the loopback interface, whose index must match the
			// loopback address entry below.
			IfEntry lo = Array.Find(Stack.GetIfTable(), e => e.ifType == 24);
			Assert.NotNull(lo);
			// The interface count in the info group must agree with the number of rows in the
			// interface table.
			Assert.Equal(Stack.GetIfInfo().ifNumber, (uint)Stack.GetIfTable().Length);
			IpAddrEntry address = Array.Find(Stack.GetIpAddrTable(), e => e.ipAdEntAddr == _Loopback);
			Assert.Equal("255.0.0.0", new IPAddress(address.ipAdEntNetMask).ToString());
			Assert.Equal(lo.ifIndex, address.ipAdEntIfIndex);
			Assert.Contains(Stack.GetIpForwardTable(), e => e.ipCidrRouteType == IpCidrRouteType.Local && new IPAddress(e.ipCidrRouteDest).ToString() == "127.0.0.0");
		}

		[Fact]
		public void UdpSocketsAndDatagramsAreCounted()
		{
			using (UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0))) {
				int port = ((IPEndPoint)udp.Client.LocalEndPoint).Port;
				Assert.Contains(Stack.GetUdpTable(), e => e.udpLocalPort == port && e.udpLocalAddress == _Loopback);
				// Counters are read after binding and before sending, so the one datagram sent to
				// itself must raise both the outgoing and incoming totals.
				UdpGroup before = Stack.GetUdpInfo();
				udp.Send(new byte[] { 1 }, 1, "127.0.0.1", port);
				IPEndPoint from = null;
				udp.Receive(ref from);
				Assert.True(Stack.GetUdpInfo().udpOutDatagrams > before.udpOutDatagrams);
				Assert.True(Stack.GetUdpInfo().udpInDatagrams > before.udpInDatagrams);
			}
		}
	}
}
