/*
 * Numeric identifiers for device configuration variables: hardware identity, IP and DNS settings,
 * service switches, per-port serial settings and tunnel settings. The values are explicit and not
 * contiguous, so the numbers themselves identify each variable and must not be renumbered.
 */
using Lormerio.Common;
using Lormerio.Net;

namespace Lormerio.CONFIG
{
    public enum ConfigurationVariable {
	/// <summary>
	/// default(ConfigurationVariable) is this member.
	/// </summary>
	Unknown		= 0,
	MACAddress0 = 1,
	MACAddress1 = 2,
	SerialNumber = 3,
	IPAddress0 = 100,
	IPAddress1 = 101,
	IPNetmask0 = 104,
	IPNetmask1 = 105,
	IPGateway0 = 108,
	DNSDomain = 111,
	DNS0 = 112,
	DNS1 = 116,
	HostName = 120,
	SMTPServer = 140,
	DHCPClientID0 = 145,
	DHCPClientID1 = 146,
	EnableSNMPServer = 151,
	EnableTelnetServer = 152,
	EnableFTPServer = 153,
	EnableHTTPServer = 154,
	DisableDHCPClient = 155,
	/// <summary>
	/// The two ports differ by 1 and each serial setting starts 4 higher, for example SerialParity0
	/// 504 and SerialParity1 505.
	/// </summary>
	SerialBaudRate0 = 500,
	SerialBaudRate1 = 501,
	SerialParity0 = 504,
	SerialParity1 = 505,
	SerialDataBits0 = 508,
	SerialDataBits1 = 509,
	SerialStopBits0 = 512,
	SerialStopBits1 = 513,
	SerialFlowControl0 = 516,
	SerialFlowControl1 = 517,
	/// <summary>
	/// Tunnel settings exist for port 0 only, at steps of 4 from 600 to 660.
	/// </summary>
	TunnelConnectMode0 = 600,
	TunnelAcceptMode0 = 604,
	TunnelDisconnectMode0 = 608,
	TunnelRemoteStation0 = 612,
	TunnelRemotePort0 = 616,
	TunnelLocalPort0 = 620,
	TunnelAcceptPort0 = 624,
	TunnelProtocol0 = 628,
	TunnelDisconnectTimeout0 = 632,
	TunnelStartCharacter0 = 636,
	TunnelStopCharacter0 = 640,
	TunnelPackingMode0 = 644,
	TunnelPackingTimeout0 = 648,
	TunnelPackingThreshold0 = 652,
	TunnelEchoStartChar0 = 656,
	TunnelEchoStopChar0 = 660,
    };

    public enum ConfigurationVariableUser {
	Unknown = 0,
    };

}
