/*
 * Plain data classes hold interface, IP, ICMP, TCP and UDP counters and table rows, and the static
 * Stack class reads and writes addresses, masks, names, DNS servers, routes, DHCP client ids and
 * service switches. Every Stack getter returns a fixed value regardless of its arguments: null for
 * references, 0 or false for value types, a new default-filled group object, or a one-element
 * array holding one default-filled entry. Setters and the save and factory-default calls do
 * nothing, so a value passed to a setter is never returned by a later get. The classes share no
 * state, and each call builds new objects.
 */
using Lormerio.Net;
using System.Net;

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
    /// Only static members and no fields, so no setting survives between calls.
    /// </summary>
    public class Stack
    {
	/// <summary>
	/// Returns null for every interface, with runtime true or false, so dereference the result only
	/// after a null check.
	/// </summary>
	public static IPAddress GetIpAddress(string networkInterface, bool runtime)
	{
		return null;
	}

	/// <summary>
	/// With save true or false nothing is stored, and GetIpAddress still returns null.
	/// </summary>
	public static void SetIpAddress(string networkInterface, IPAddress ipAddr, bool save)
	{
	}

	/// <summary>
	/// Returns 0 for any interface.
	/// </summary>
	public static uint GetIpMask(string networkInterface, bool runtime)
	{
		return 0;
	}

	public static void SetIpMask(string networkInterface, uint mask, bool save)
	{
	}

	public static string GetHostName(bool runtime)
	{
		return null;
	}

	public static void SetHostName(string hostName, bool save)
	{
	}

	public static string GetDomainName(bool runtime)
	{
		return null;
	}

	public static void SetDomainName(string domainName, bool save)
	{
	}

    	/// <summary>
    	/// The primary and secondary slots both give null.
    	/// </summary>
    	public static IPAddress GetDnsServerAddress(DnsServer server, bool runtime)
	{
		return null;
	}

	public static void SetDnsServerAddress(DnsServer server, IPAddress dnsServer, bool save)
	{
	}

	public static byte[] GetPhysAddress(string networkInterface, bool runtime)
	{
		return null;
	}

	public static void SetPhysAddress(string networkInterface, byte[] physAddress, bool save)
	{
	}

	public static IPAddress GetDefaultRoute(bool runtime)
	{
		return null;
	}

	public static void SetDefaultRoute(IPAddress ipAddr, bool save)
	{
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
		return null;
	}

	public static void SetDhcpClientId(string networkInterface, byte[] clientId, bool save)
	{
	}

	/// <summary>
	/// False for every NetworkService value, including Http.
	/// </summary>
	public static bool GetNetworkService(NetworkService service)
	{
		return false;
	}

	/// <summary>
	/// Has no effect, so GetNetworkService still returns false after enable true.
	/// </summary>
	public static void SetNetworkService(NetworkService service, bool enable, bool save)
	{
	}

	/// <summary>
	/// Returns false for any destination, including null, without sending anything.
	/// </summary>
	public static bool Ping(IPAddress destination)
	{
		return false;
	}

	public static void SaveNetConfiguration()
	{
	}

	/// <summary>
	/// Changes nothing, and every getter keeps returning the same fixed values.
	/// </summary>
	public static void SetNetFactoryDefaults()
	{
	}
    }
}
