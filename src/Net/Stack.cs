/*
 * Plain data classes hold interface, IP, ICMP, TCP and UDP counters and table rows, and the static
 * Stack class reads and writes addresses, masks, names, DNS servers, routes, DHCP client ids and
 * service switches. Each setting has a running value, kept in Stack, and a saved value in the
 * configuration store (Lormerio.CONFIG); the running value starts as the saved one. The interface
 * names eth0 and eth1 select the settings of the two interfaces, and any other name has none.
 * The statistics and tables are read from the PC's own stack through
 * System.Net.NetworkInformation, in new objects on each call; figures past uint's range are cut to
 * fit, and those that .NET can't give on Linux stay 0. A uint address or mask keeps
 * IPAddress.Address's byte order.
 */
using Lormerio.CONFIG;
using Lormerio.Net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;

namespace Lormerio.Net
{
    public class IfGroup
    {
	public uint ifNumber;
    }

    public class IfEntry
    {
	public uint ifIndex;
	public string ifDescr;
	public uint ifType;
	public uint ifMtu;
	public uint ifSpeed;
	/// <summary>
	/// Empty for an interface without one, such as loopback.
	/// </summary>
	public byte[] ifPhysAddress;
	/// <summary>
	/// Defaults to 0, which is not a declared IfAdminStatus member (they start at 1), so
	/// Enum.IsDefined gives false and ToString gives "0".
	/// </summary>
	public IfAdminStatus ifAdminStatus;
	/// <summary>
	/// Also 0 by default, outside the declared range 1 to 7.
	/// </summary>
	public IfOperStatus ifOperStatus;
	public uint ifLastChange;
	public uint ifInOctets;
	public uint ifInUcastPkts;
	public uint ifInNUcastPkts;
	public uint ifInDiscards;
	public uint ifInErrors;
	public uint ifInUnknownProtos;
	public uint ifOutOctets;
	public uint ifOutUcastPkts;
	public uint ifOutNUcastPkts;
	public uint ifOutDiscards;
	public uint ifOutErrors;
	public uint ifOutQLen;
	public string ifName;
	public uint ifInMulticastPkts;
	public uint ifInBroadcastPkts;
	public uint ifOutMulticastPkts;
	public uint ifOutBroadcastPkts;
	public uint ifLinkUpDownTrapEnable;
	public uint ifHighSpeed;
	public uint ifPromiscuousMode;
	public uint ifConnectorPresent;
	public string ifAlias;
	public uint ifCounterDicontinuityTime;
    }

    public class IpGroup
    {
	public IpForwarding ipForwarding;
	public uint ipDefaultTTL;
	public uint ipInReceives;
	public uint ipInHdrErrors;
	public uint ipInAddrErrors;
	public uint ipForwDatagrams;
	public uint ipInUnknownProtos;
	public uint ipInDiscards;
	public uint ipInDelivers;
	public uint ipOutRequests;
	public uint ipOutDiscards;
	public uint ipOutNoRoutes;
	public uint ipReasmTimeout;
	public uint ipReasmReqds;
	public uint ipReasmOKs;
	public uint ipReasmFails;
	public uint ipFragOKs;
	public uint ipFragFails;
	public uint ipFragCreates;
	public uint ipRoutingDiscards;
    }

    public class IpAddrEntry
    {
	public uint ipAdEntAddr;
	public uint ipAdEntIfIndex;
	public uint ipAdEntNetMask;
	public uint ipAdEntBcastAddr;
	public uint ipAdEntReasmMaxSize;
    }

    public class IpNetToMediaEntry
    {
	public uint ipNetToMediaIfIndex;
	public byte[] ipNetToMediaPhysAddress;
	public uint ipNetToMediaNetAddress;
	/// <summary>
	/// Reads 0 by default, which is none of the declared types 1 to 4.
	/// </summary>
	public IpNetToMediaType ipNetToMediaType;
    }

    public class IcmpGroup
    {
	public uint icmpInMsgs;
	public uint icmpInErrors;
        public uint icmpInDestUnreachs;
	public uint icmpInTimeExcds;
	public uint icmpInParmProbs;
	public uint icmpInSrcQuenchs;
	public uint icmpInRedirects;
	public uint icmpInEchos;
	public uint icmpInEchoReps;
	public uint icmpInTimestamps;
	public uint icmpInTimestampReps;
	public uint icmpInAddrMasks;
	public uint icmpInAddrMaskReps;
	public uint icmpOutMsgs;
	public uint icmpOutErrors;
	public uint icmpOutDestUnreachs;
	public uint icmpOutTimeExcds;
	public uint icmpOutParmProbs;
	public uint icmpOutSrcQuenchs;
	public uint icmpOutRedirects;
	public uint icmpOutEchos;
	public uint icmpOutEchoReps;
	public uint icmpOutTimestamps;
	public uint icmpOutTimestampReps;
	public uint icmpOutAddrMasks;
	public uint icmpOutAddrMaskReps;
    }

    public class IpForwardGroup
    {
	public uint ipCidrRouteNumber;
    }

    public class IpForwardEntry
    {
	public uint ipCidrRouteDest;
	public uint ipCidrRouteMask;
	public uint ipCidrRouteTos;
	public uint ipCidrRouteNextHop;
	public uint ipCidrRouteIfIndex;
	public IpCidrRouteType ipCidrRouteType;
	public IpCidrRouteProto ipCidrRouteProto;
	public uint ipCidrRouteAge;
	/// <summary>
	/// Null by default, like the other byte arrays in these classes.
	/// </summary>
	public byte[] ipCidrRouteInfo;
	public uint ipCidrRouteNextHopAS;
	/// <summary>
	/// The five metrics are int rather than uint, so unlike the other fields they can hold negative
	/// values.
	/// </summary>
	public int ipCidrRouteMetric1;
	public int ipCidrRouteMetric2;
	public int ipCidrRouteMetric3;
	public int ipCidrRouteMetric4;
	public int ipCidrRouteMetric5;
    }

    public class TcpGroup
    {
	/// <summary>
	/// Defaults to 0, which is not a declared TcpRtoAlgorithm member.
	/// </summary>
	public TcpRtoAlgorithm tcpRtoAlgorithm;
	public uint tcpRtoMin;
	public uint tcpRtoMax;
	public uint tcpMaxConn;
	public uint tcpActiveOpens;
	public uint tcpPassiveOpens;
	public uint tcpAttemptFails;
	public uint tcpEstabResets;
	public uint tcpCurrEstab;
	public uint tcpInSegs;
	public uint tcpOutSegs;
	public uint tcpRetransSegs;
	public uint tcpInErrs;
	public uint tcpOutRsts;
    }

    public class TcpConnEntry
    {
	/// <summary>
	/// Defaults to 0, not Closed (1), so a default entry matches no TcpConnState member.
	/// </summary>
	public TcpConnState tcpConnState;
	public uint tcpConnLocalAddress;
	public uint tcpConnLocalPort;
	public uint tcpConnRemAddress;
	public uint tcpConnRemPort;
    }

    public class UdpGroup
    {
	public uint udpInDatagrams;
	public uint udpNoPorts;
	public uint udpInErrors;
        public uint udpOutDatagrams;
    }

    public class UdpEntry
    {
	public uint udpLocalAddress;
	public uint udpLocalPort;
    }

    /// <summary>
    /// A getter with runtime true gives the running value, with runtime false the saved one; null or
    /// 0 where there is none. A setter sets the running value, and with save true the saved one too.
    /// </summary>
    public class Stack
    {
	/// <summary>
	/// The saved network settings, which SetNetFactoryDefaults deletes.
	/// </summary>
	private static readonly ConfigurationVariable[] _NetVariables = {
		ConfigurationVariable.IPAddress0, ConfigurationVariable.IPAddress1, ConfigurationVariable.IPNetmask0,
		ConfigurationVariable.IPNetmask1, ConfigurationVariable.IPGateway0, ConfigurationVariable.DNSDomain,
		ConfigurationVariable.DNS0, ConfigurationVariable.DNS1, ConfigurationVariable.HostName,
		ConfigurationVariable.DHCPClientID0, ConfigurationVariable.DHCPClientID1, ConfigurationVariable.MACAddress0,
		ConfigurationVariable.MACAddress1, ConfigurationVariable.EnableSNMPServer, ConfigurationVariable.EnableTelnetServer,
		ConfigurationVariable.EnableFTPServer, ConfigurationVariable.EnableHTTPServer, ConfigurationVariable.DisableDHCPClient };

	private static Dictionary<ConfigurationVariable, byte[]> _Running = new Dictionary<ConfigurationVariable, byte[]>();

	static Stack()
	{
		foreach (ConfigurationVariable variable in _NetVariables)
			_Running[variable] = Get(variable, false);
	}

	public static IPAddress GetIpAddress(string networkInterface, bool runtime)
	{
		return ToAddress(Get(Interface(networkInterface, ConfigurationVariable.IPAddress0, ConfigurationVariable.IPAddress1), runtime));
	}

	public static void SetIpAddress(string networkInterface, IPAddress ipAddr, bool save)
	{
		Set(Interface(networkInterface, ConfigurationVariable.IPAddress0, ConfigurationVariable.IPAddress1), ipAddr.GetAddressBytes(), save);
	}

	/// <summary>
	/// The mask keeps IPAddress.Address's byte order, so new IPAddress(mask) gives the dotted mask.
	/// </summary>
	public static uint GetIpMask(string networkInterface, bool runtime)
	{
		byte[] mask = Get(Interface(networkInterface, ConfigurationVariable.IPNetmask0, ConfigurationVariable.IPNetmask1), runtime);
		return mask == null ? 0 : BitConverter.ToUInt32(mask, 0);
	}

	public static void SetIpMask(string networkInterface, uint mask, bool save)
	{
		Set(Interface(networkInterface, ConfigurationVariable.IPNetmask0, ConfigurationVariable.IPNetmask1), new IPAddress(mask).GetAddressBytes(), save);
	}

	public static string GetHostName(bool runtime)
	{
		return ToName(Get(ConfigurationVariable.HostName, runtime));
	}

	public static void SetHostName(string hostName, bool save)
	{
		Set(ConfigurationVariable.HostName, Encoding.ASCII.GetBytes(hostName), save);
	}

	public static string GetDomainName(bool runtime)
	{
		return ToName(Get(ConfigurationVariable.DNSDomain, runtime));
	}

	public static void SetDomainName(string domainName, bool save)
	{
		Set(ConfigurationVariable.DNSDomain, Encoding.ASCII.GetBytes(domainName), save);
	}

    	/// <summary>
    	/// The primary server is DNS0 and the secondary DNS1.
    	/// </summary>
    	public static IPAddress GetDnsServerAddress(DnsServer server, bool runtime)
	{
		return ToAddress(Get(server == DnsServer.DnsPrimary ? ConfigurationVariable.DNS0 : ConfigurationVariable.DNS1, runtime));
	}

	public static void SetDnsServerAddress(DnsServer server, IPAddress dnsServer, bool save)
	{
		Set(server == DnsServer.DnsPrimary ? ConfigurationVariable.DNS0 : ConfigurationVariable.DNS1, dnsServer.GetAddressBytes(), save);
	}

	public static byte[] GetPhysAddress(string networkInterface, bool runtime)
	{
		return Get(Interface(networkInterface, ConfigurationVariable.MACAddress0, ConfigurationVariable.MACAddress1), runtime);
	}

	public static void SetPhysAddress(string networkInterface, byte[] physAddress, bool save)
	{
		Set(Interface(networkInterface, ConfigurationVariable.MACAddress0, ConfigurationVariable.MACAddress1), physAddress, save);
	}

	public static IPAddress GetDefaultRoute(bool runtime)
	{
		return ToAddress(Get(ConfigurationVariable.IPGateway0, runtime));
	}

	public static void SetDefaultRoute(IPAddress ipAddr, bool save)
	{
		Set(ConfigurationVariable.IPGateway0, ipAddr.GetAddressBytes(), save);
	}

	/// <summary>
	/// A new object on each call, so changing its fields does not affect later calls.
	/// </summary>
	public static IfGroup GetIfInfo()
	{
		return new IfGroup { ifNumber = (uint)NetworkInterface.GetAllNetworkInterfaces().Length };
	}

	/// <summary>
	/// One entry for each interface. An interface is administratively up unless it is down.
	/// </summary>
	public static IfEntry[] GetIfTable()
	{
		List<IfEntry> table = new List<IfEntry>();
		foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces()) {
			IPv4InterfaceStatistics stats = nic.GetIPv4Statistics();
			table.Add(new IfEntry {
				ifIndex = Index(nic), ifName = nic.Name, ifDescr = nic.Description, ifType = (uint)nic.NetworkInterfaceType,
				ifMtu = (uint)nic.GetIPProperties().GetIPv4Properties().Mtu, ifSpeed = Cut(nic.Speed),
				ifPhysAddress = nic.GetPhysicalAddress().GetAddressBytes(),
				ifAdminStatus = nic.OperationalStatus == OperationalStatus.Down ? IfAdminStatus.Down : IfAdminStatus.Up,
				ifOperStatus = (IfOperStatus)nic.OperationalStatus,
				ifInOctets = Cut(stats.BytesReceived), ifInUcastPkts = Cut(stats.UnicastPacketsReceived),
				ifInNUcastPkts = Cut(stats.NonUnicastPacketsReceived), ifInDiscards = Cut(stats.IncomingPacketsDiscarded),
				ifInErrors = Cut(stats.IncomingPacketsWithErrors), ifOutOctets = Cut(stats.BytesSent),
				ifOutUcastPkts = Cut(stats.UnicastPacketsSent), ifOutDiscards = Cut(stats.OutgoingPacketsDiscarded),
				ifOutErrors = Cut(stats.OutgoingPacketsWithErrors), ifOutQLen = Cut(stats.OutputQueueLength) });
		}
		return table.ToArray();
	}

	public static IpGroup GetIpInfo()
	{
		IPGlobalStatistics ip = IPGlobalProperties.GetIPGlobalProperties().GetIPv4GlobalStatistics();
		return new IpGroup {
			ipForwarding = ip.ForwardingEnabled ? IpForwarding.Forwarding : IpForwarding.NotForwarding,
			ipDefaultTTL = Cut(ip.DefaultTtl), ipInReceives = Cut(ip.ReceivedPackets),
			ipInHdrErrors = Cut(ip.ReceivedPacketsWithHeadersErrors), ipInAddrErrors = Cut(ip.ReceivedPacketsWithAddressErrors),
			ipForwDatagrams = Cut(ip.ReceivedPacketsForwarded), ipInUnknownProtos = Cut(ip.ReceivedPacketsWithUnknownProtocol),
			ipInDiscards = Cut(ip.ReceivedPacketsDiscarded), ipInDelivers = Cut(ip.ReceivedPacketsDelivered),
			ipOutRequests = Cut(ip.OutputPacketRequests), ipOutDiscards = Cut(ip.OutputPacketsDiscarded),
			ipOutNoRoutes = Cut(ip.OutputPacketsWithNoRoute), ipReasmTimeout = Cut(ip.PacketReassemblyTimeout),
			ipReasmReqds = Cut(ip.PacketReassembliesRequired), ipReasmOKs = Cut(ip.PacketsReassembled),
			ipReasmFails = Cut(ip.PacketReassemblyFailures), ipFragOKs = Cut(ip.PacketsFragmented),
			ipFragFails = Cut(ip.PacketFragmentFailures) };
	}

	/// <summary>
	/// Each IPv4 unicast address with its mask and its interface's index.
	/// </summary>
	public static IpAddrEntry[] GetIpAddrTable()
	{
		List<IpAddrEntry> table = new List<IpAddrEntry>();
		foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
			foreach (UnicastIPAddressInformation address in nic.GetIPProperties().UnicastAddresses)
				if (address.Address.AddressFamily == AddressFamily.InterNetwork)
					table.Add(new IpAddrEntry { ipAdEntAddr = ToUInt(address.Address), ipAdEntNetMask = ToUInt(address.IPv4Mask), ipAdEntIfIndex = Index(nic) });
		return table.ToArray();
	}

	/// <summary>
	/// The neighbour (ARP) cache where the OS shows it (/proc/net/arp on Linux); no entries where it
	/// does not.
	/// </summary>
	public static IpNetToMediaEntry[] GetIpNetToMediaTable()
	{
		List<IpNetToMediaEntry> table = new List<IpNetToMediaEntry>();
		if (!File.Exists("/proc/net/arp"))
			return table.ToArray();
		NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
		string[] lines = File.ReadAllLines("/proc/net/arp");
		// Past the heading: IP address, HW type, Flags (2 complete, 4 permanent), HW address, Mask, Device.
		for (int i = 1; i < lines.Length; i++) {
			string[] fields = lines[i].Split(' ', StringSplitOptions.RemoveEmptyEntries);
			int flags = Convert.ToInt32(fields[2], 16);
			table.Add(new IpNetToMediaEntry {
				ipNetToMediaIfIndex = Index(Array.Find(nics, nic => nic.Name == fields[5])),
				ipNetToMediaPhysAddress = PhysicalAddress.Parse(fields[3]).GetAddressBytes(),
				ipNetToMediaNetAddress = ToUInt(IPAddress.Parse(fields[0])),
				ipNetToMediaType = (flags & 4) != 0 ? IpNetToMediaType.Static : (flags & 2) != 0 ? IpNetToMediaType.Dynamic : IpNetToMediaType.Invalid });
		}
		return table.ToArray();
	}

	public static IcmpGroup GetIcmpInfo()
	{
		IcmpV4Statistics icmp = IPGlobalProperties.GetIPGlobalProperties().GetIcmpV4Statistics();
		return new IcmpGroup {
			icmpInMsgs = Cut(icmp.MessagesReceived), icmpInErrors = Cut(icmp.ErrorsReceived),
			icmpInDestUnreachs = Cut(icmp.DestinationUnreachableMessagesReceived), icmpInTimeExcds = Cut(icmp.TimeExceededMessagesReceived),
			icmpInParmProbs = Cut(icmp.ParameterProblemsReceived), icmpInSrcQuenchs = Cut(icmp.SourceQuenchesReceived),
			icmpInRedirects = Cut(icmp.RedirectsReceived), icmpInEchos = Cut(icmp.EchoRequestsReceived),
			icmpInEchoReps = Cut(icmp.EchoRepliesReceived), icmpInTimestamps = Cut(icmp.TimestampRequestsReceived),
			icmpInTimestampReps = Cut(icmp.TimestampRepliesReceived), icmpInAddrMasks = Cut(icmp.AddressMaskRequestsReceived),
			icmpInAddrMaskReps = Cut(icmp.AddressMaskRepliesReceived), icmpOutMsgs = Cut(icmp.MessagesSent),
			icmpOutErrors = Cut(icmp.ErrorsSent), icmpOutDestUnreachs = Cut(icmp.DestinationUnreachableMessagesSent),
			icmpOutTimeExcds = Cut(icmp.TimeExceededMessagesSent), icmpOutParmProbs = Cut(icmp.ParameterProblemsSent),
			icmpOutSrcQuenchs = Cut(icmp.SourceQuenchesSent), icmpOutRedirects = Cut(icmp.RedirectsSent),
			icmpOutEchos = Cut(icmp.EchoRequestsSent), icmpOutEchoReps = Cut(icmp.EchoRepliesSent),
			icmpOutTimestamps = Cut(icmp.TimestampRequestsSent), icmpOutTimestampReps = Cut(icmp.TimestampRepliesSent),
			icmpOutAddrMasks = Cut(icmp.AddressMaskRequestsSent), icmpOutAddrMaskReps = Cut(icmp.AddressMaskRepliesSent) };
	}

	public static IpForwardGroup GetIpForwardInfo()
	{
		return new IpForwardGroup { ipCidrRouteNumber = (uint)GetIpForwardTable().Length };
	}

	/// <summary>
	/// For each interface, its connected networks (Local) and its gateways as default routes (Remote).
	/// </summary>
	public static IpForwardEntry[] GetIpForwardTable()
	{
		List<IpForwardEntry> table = new List<IpForwardEntry>();
		foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces()) {
			IPInterfaceProperties ip = nic.GetIPProperties();
			foreach (UnicastIPAddressInformation address in ip.UnicastAddresses)
				if (address.Address.AddressFamily == AddressFamily.InterNetwork)
					table.Add(new IpForwardEntry { ipCidrRouteDest = ToUInt(address.Address) & ToUInt(address.IPv4Mask), ipCidrRouteMask = ToUInt(address.IPv4Mask),
						ipCidrRouteIfIndex = Index(nic), ipCidrRouteType = IpCidrRouteType.Local });
			foreach (GatewayIPAddressInformation gateway in ip.GatewayAddresses)
				if (gateway.Address.AddressFamily == AddressFamily.InterNetwork)
					table.Add(new IpForwardEntry { ipCidrRouteNextHop = ToUInt(gateway.Address), ipCidrRouteIfIndex = Index(nic), ipCidrRouteType = IpCidrRouteType.Remote });
		}
		return table.ToArray();
	}

	public static TcpGroup GetTcpInfo()
	{
		TcpStatistics tcp = IPGlobalProperties.GetIPGlobalProperties().GetTcpIPv4Statistics();
		return new TcpGroup {
			tcpMaxConn = Cut(tcp.MaximumConnections), tcpAttemptFails = Cut(tcp.FailedConnectionAttempts),
			tcpEstabResets = Cut(tcp.ResetConnections), tcpCurrEstab = Cut(tcp.CurrentConnections),
			tcpInSegs = Cut(tcp.SegmentsReceived), tcpOutSegs = Cut(tcp.SegmentsSent),
			tcpRetransSegs = Cut(tcp.SegmentsResent), tcpInErrs = Cut(tcp.ErrorsReceived) };
	}

	/// <summary>
	/// The IPv4 listeners (Listen) and connections.
	/// </summary>
	public static TcpConnEntry[] GetTcpConnTable()
	{
		IPGlobalProperties properties = IPGlobalProperties.GetIPGlobalProperties();
		List<TcpConnEntry> table = new List<TcpConnEntry>();
		foreach (IPEndPoint listener in properties.GetActiveTcpListeners())
			if (IsIPv4(listener))
				table.Add(new TcpConnEntry { tcpConnState = TcpConnState.Listen, tcpConnLocalAddress = ToUInt(listener.Address), tcpConnLocalPort = (uint)listener.Port });
		foreach (TcpConnectionInformation connection in properties.GetActiveTcpConnections())
			if (IsIPv4(connection.LocalEndPoint))
				table.Add(new TcpConnEntry {
					// TcpState numbers Closing and LastAck the other way round.
					tcpConnState = connection.State == TcpState.Closing ? TcpConnState.Closing : connection.State == TcpState.LastAck ? TcpConnState.LastAck : (TcpConnState)connection.State,
					tcpConnLocalAddress = ToUInt(connection.LocalEndPoint.Address), tcpConnLocalPort = (uint)connection.LocalEndPoint.Port,
					tcpConnRemAddress = ToUInt(connection.RemoteEndPoint.Address), tcpConnRemPort = (uint)connection.RemoteEndPoint.Port });
		return table.ToArray();
	}

	public static UdpGroup GetUdpInfo()
	{
		UdpStatistics udp = IPGlobalProperties.GetIPGlobalProperties().GetUdpIPv4Statistics();
		return new UdpGroup { udpInDatagrams = Cut(udp.DatagramsReceived), udpInErrors = Cut(udp.IncomingDatagramsWithErrors), udpOutDatagrams = Cut(udp.DatagramsSent) };
	}

	public static UdpEntry[] GetUdpTable()
	{
		List<UdpEntry> table = new List<UdpEntry>();
		foreach (IPEndPoint listener in IPGlobalProperties.GetIPGlobalProperties().GetActiveUdpListeners())
			if (IsIPv4(listener))
				table.Add(new UdpEntry { udpLocalAddress = ToUInt(listener.Address), udpLocalPort = (uint)listener.Port });
		return table.ToArray();
	}

	public static byte[] GetDhcpClientId(string networkInterface, bool runtime)
	{
		return Get(Interface(networkInterface, ConfigurationVariable.DHCPClientID0, ConfigurationVariable.DHCPClientID1), runtime);
	}

	public static void SetDhcpClientId(string networkInterface, byte[] clientId, bool save)
	{
		Set(Interface(networkInterface, ConfigurationVariable.DHCPClientID0, ConfigurationVariable.DHCPClientID1), clientId, save);
	}

	/// <summary>
	/// The running switch. The servers are off until they are enabled, and DHCP is on until it is
	/// disabled (DisableDHCPClient).
	/// </summary>
	public static bool GetNetworkService(NetworkService service)
	{
		byte[] value = Get(ServiceVariable(service), true);
		return (value != null && value[0] == 1) != (service == NetworkService.Dhcp);
	}

	public static void SetNetworkService(NetworkService service, bool enable, bool save)
	{
		Set(ServiceVariable(service), new byte[] { (byte)(enable != (service == NetworkService.Dhcp) ? 1 : 0) }, save);
	}

	/// <summary>
	/// Sends an ICMP echo and answers whether a reply came; false for null.
	/// </summary>
	public static bool Ping(IPAddress destination)
	{
		using (Ping ping = new Ping())
			return destination != null && ping.Send(destination).Status == IPStatus.Success;
	}

	/// <summary>
	/// Writes the configuration store to its file.
	/// </summary>
	public static void SaveNetConfiguration()
	{
		Configuration.Save();
	}

	/// <summary>
	/// Deletes the saved network settings; the running values stay until they are set again.
	/// </summary>
	public static void SetNetFactoryDefaults()
	{
		foreach (ConfigurationVariable variable in _NetVariables)
			Configuration.Delete(variable);
	}

	/////////////////////////////////////////////////////////////////////////////
	#region Private members

	private static uint Index(NetworkInterface nic)
	{
		return (uint)nic.GetIPProperties().GetIPv4Properties().Index;
	}

	private static uint Cut(long figure)
	{
		return (uint)Math.Clamp(figure, 0, uint.MaxValue);
	}

	/// <summary>
	/// An IPv4 address, or one mapped into IPv6, in IPAddress.Address's byte order.
	/// </summary>
	private static uint ToUInt(IPAddress address)
	{
		return BitConverter.ToUInt32(address.MapToIPv4().GetAddressBytes(), 0);
	}

	private static bool IsIPv4(IPEndPoint endPoint)
	{
		return endPoint.AddressFamily == AddressFamily.InterNetwork || endPoint.Address.IsIPv4MappedToIPv6;
	}

	private static ConfigurationVariable Interface(string networkInterface, ConfigurationVariable eth0, ConfigurationVariable eth1)
	{
		return networkInterface == "eth0" ? eth0 : networkInterface == "eth1" ? eth1 : ConfigurationVariable.Unknown;
	}

	private static ConfigurationVariable ServiceVariable(NetworkService service)
	{
		switch (service) {
			case NetworkService.Dhcp:
				return ConfigurationVariable.DisableDHCPClient;
			case NetworkService.Snmp:
				return ConfigurationVariable.EnableSNMPServer;
			case NetworkService.Telnet:
				return ConfigurationVariable.EnableTelnetServer;
			case NetworkService.Ftp:
				return ConfigurationVariable.EnableFTPServer;
			case NetworkService.Http:
				return ConfigurationVariable.EnableHTTPServer;
		}
		return ConfigurationVariable.Unknown;
	}

	/// <summary>
	/// The running value, or the saved value in the configuration store; null where there is none.
	/// </summary>
	private static byte[] Get(ConfigurationVariable variable, bool runtime)
	{
		if (runtime)
			return _Running.GetValueOrDefault(variable);
		int length = Configuration.GetDataLength(variable);
		if (length < 0)
			return null;
		byte[] value = new byte[length];
		Configuration.Get(variable, value, 0, length);
		return value;
	}

	private static void Set(ConfigurationVariable variable, byte[] value, bool save)
	{
		if (variable == ConfigurationVariable.Unknown)
			return;
		_Running[variable] = value;
		if (save)
			Configuration.Set(variable, value, 0, value.Length);
	}

	private static IPAddress ToAddress(byte[] address)
	{
		return address == null ? null : new IPAddress(address);
	}

	private static string ToName(byte[] name)
	{
		return name == null ? null : Encoding.ASCII.GetString(name);
	}
	#endregion Private members
    }
}
