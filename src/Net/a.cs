/*
 * Plain data classes hold interface, IP, ICMP, TCP and UDP counters and table rows, and the static
 * Stack class reads and writes addresses, masks, names, DNS servers, routes, DHCP client ids and
 * service switches. Each setting has a running value, kept in Stack, and a saved value in the
 * configuration store (Lormerio.CONFIG); the running value starts as the saved one. The interface
 * names eth0 and eth1 select the settings of the two interfaces, and any other name has none.
 * The statistics and tables are new default-filled group objects, or one-element arrays holding
 * one default-filled entry.
 */
using Lormerio.CONFIG;
using Lormerio.Net;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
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
	/// Null in every entry GetIfTable returns, so check it before reading its Length.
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
		return new IfGroup();
	}

	/// <summary>
	/// Always one entry whose fields are all default, for example ifIndex 0 and ifDescr null, so a
	/// loop over the table runs exactly once.
	/// </summary>
	public static IfEntry[] GetIfTable()
	{
		IfEntry entry = new IfEntry();
		return new IfEntry[] {entry};
	}

	public static IpGroup GetIpInfo()
	{
		return new IpGroup();
	}

	public static IpAddrEntry[] GetIpAddrTable()
	{
		IpAddrEntry entry = new IpAddrEntry();
		return new IpAddrEntry[] {entry};
	}

	public static IpNetToMediaEntry[] GetIpNetToMediaTable()
	{
		IpNetToMediaEntry entry = new IpNetToMediaEntry();
		return new IpNetToMediaEntry[] {entry};
	}

	public static IcmpGroup GetIcmpInfo()
	{
		return new IcmpGroup();
	}

	public static IpForwardGroup GetIpForwardInfo()
	{
		return new IpForwardGroup();
	}

	public static IpForwardEntry[] GetIpForwardTable()
	{
		IpForwardEntry entry = new IpForwardEntry();
		return new IpForwardEntry[] {entry};
	}

	public static TcpGroup GetTcpInfo()
	{
		return new TcpGroup();
	}

	public static TcpConnEntry[] GetTcpConnTable()
	{
		TcpConnEntry entry = new TcpConnEntry();
		return new TcpConnEntry[] {entry};
	}

	public static UdpGroup GetUdpInfo()
	{
		return new UdpGroup();
	}

	public static UdpEntry[] GetUdpTable()
	{
		UdpEntry entry = new UdpEntry();
		return new UdpEntry[] {entry};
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
