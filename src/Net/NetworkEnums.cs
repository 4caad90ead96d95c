/*
 * Enumerations used by the network and socket code, covering service selectors, interface status,
 * DNS slot, IP forwarding, route type and origin, address-mapping entry type, socket error codes,
 * TCP retransmit algorithm and TCP connection state. Except for SocketErrorCode, every enum starts
 * at 1, so default(T), which is 0, names no member, and the fields of the Stack data classes
 * holding these types read 0 until they are set.
 */
using Lormerio.Common;
using System.Runtime.CompilerServices;

namespace Lormerio.Net
{
    public enum NetworkService {
	Dhcp = 1,
	Snmp = 2,
	Telnet = 3,
	Ftp = 4,
	Http = 5,
    }

    public enum IfAdminStatus {
	Up = 1,
	Down = 2,
	Testing = 3,
    }

    public enum IfOperStatus {
	Up = 1,
	Down = 2,
	Testing = 3,
	Unknown = 4,
	Dormant = 5,
	NotPresent = 6,
	LowerLayerDown = 7,
    }

    public enum DnsServer {
	DnsPrimary = 1,
	DnsSecondary = 2,
    }

    public enum IpForwarding {
	Forwarding = 1,
	NotForwarding = 2,
    }

    public enum IpCidrRouteType {
	Other = 1,
	Reject = 2,
        Local = 3,
        Remote = 4,
    }

    public enum IpCidrRouteProto {
	Other = 1,
	Local = 2,
	Netmgmt = 3,
	Icmp = 4,
	Egp = 5,
	Ggp = 6,
	Hello = 7,
	Rip = 8,
	IsIs = 9,
	EsIs = 10,
	CiscoIgrp = 11,
	BbnSpfIgp = 12,
	Ospf = 13,
	Bgp = 14,
	Idpr = 15,
	CiscoEigrp = 16,
    }

    public enum IpNetToMediaType {
	Other = 1,
	Invalid = 2,
	Dynamic = 3,
	Static = 4,
    }

    /// <summary>
    /// The values are mostly negative and have gaps, EBADF is positive and EDHCPROUTER is out of
    /// order, so match codes by name and never by a numeric range or by iterating over values.
    /// </summary>
    public enum SocketErrorCode {
	EBADF		= 6,
	EHOSTUNREACH    = -11,
	ETIMEDOUT       = -12,
	ECONNABORTED    = -14,
	ENOBUFS         = -15,
	EWOULDBLOCK     = -18,
	EMSGSIZE        = -19,
	ENOPROTOOPT     = -20,
	EWINZERO        = -22,
	EAGAIN          = -24,
	EDESTADDRREQ    = -50,
	EPROTOTYPE      = -52,
	EPROTONOSUPPORT = -54,
	ESOCKTNOSUPPORT = -55,
	EOPNOTSUPP      = -56,
	EPFNOSUPPORT    = -57,
	EAFNOSUPPORT    = -58,
	EADDRINUSE      = -59,
	EADDRNOTAVAIL   = -60,
	ENETDOWN        = -61,
	ENETUNREACH     = -62,
	ENETRESET       = -63,
	ECONNRESET      = -65,
	EISCONN         = -67,
	ENOTCONN        = -68,
	ESHUTDOWN       = -69,
	ECONNREFUSED    = -72,
	EHOSTDOWN       = -73,
	EALREADY        = -76,
	EINPROGRESS     = -77,
	EDHCPTIMEOUT    = -78,
	EDHCPROUTER     = -2,
    }

    public enum TcpRtoAlgorithm {
	Other = 1,
	Constant = 2,
	Rsre = 3,
	Vanj = 4,
    }

    /// <summary>
    /// Twelve states from 1 to 12, so a zero value from a default entry is none of them.
    /// </summary>
    public enum TcpConnState {
	Closed = 1,
	Listen = 2,
	SynSent = 3,
	SynReceived = 4,
	Established = 5,
	FinWait1 = 6,
	FinWait2 = 7,
	CloseWait = 8,
	LastAck = 9,
	Closing = 10,
	TimeWait = 11,
	DeleteTCB = 12,
    }
}
