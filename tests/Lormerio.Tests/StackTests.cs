/*
 * Checks how Stack keeps network settings, where a boolean argument picks between the running
 * value and the saved one. The constructor restores factory defaults, and since xUnit makes a new
 * instance for each test, every test starts from the same empty configuration. The tests cover
 * host name, per-interface address and mask, network service switches, and ping.
 */
using System.Net;
using Lormerio.CONFIG;
using Lormerio.Net;
using Xunit;

namespace Lormerio.Tests
{
	public class StackTests
	{
		public StackTests()
		{
			Configuration.SetFactoryDefault();
		}

		[Fact]
		public void SettingsAreKeptRunningAndSaved()
		{
			// With false, only the running value changes; GetHostName(true) reads the running
			// value and GetHostName(false) the saved one.
			Stack.SetHostName("pc1", false);
			Assert.Equal("pc1", Stack.GetHostName(true));
			Assert.Null(Stack.GetHostName(false));
			Stack.SetHostName("pc2", true);
			Assert.Equal("pc2", Stack.GetHostName(true));
			Assert.Equal("pc2", Stack.GetHostName(false));
			Stack.SaveNetConfiguration();
			// The saved name must survive a factory reset followed by a reload, while
			// SetNetFactoryDefaults clears only the saved copy.
			Configuration.SetFactoryDefault();
			Configuration.Reload();
			Assert.Equal("pc2", Stack.GetHostName(false));
			Stack.SetNetFactoryDefaults();
			Assert.Null(Stack.GetHostName(false));
			Assert.Equal("pc2", Stack.GetHostName(true));
		}

		[Fact]
		public void EachInterfaceKeepsItsOwnSettings()
		{
			Stack.SetIpAddress("eth0", IPAddress.Parse("10.0.0.1"), true);
			Stack.SetIpAddress("eth1", IPAddress.Parse("10.0.1.1"), true);
			Stack.SetIpAddress("wlan0", IPAddress.Parse("10.0.2.1"), true);
			Assert.Equal(IPAddress.Parse("10.0.0.1"), Stack.GetIpAddress("eth0", false));
			Assert.Equal(IPAddress.Parse("10.0.1.1"), Stack.GetIpAddress("eth1", true));
			// Unlike eth0 and eth1, the address set for wlan0 is expected in neither view.
			Assert.Null(Stack.GetIpAddress("wlan0", true));
			Assert.Null(Stack.GetIpAddress("wlan0", false));

			Stack.SetIpMask("eth1", 0x00F0FFFF, true);
			Assert.Equal("255.255.240.0", new IPAddress(Stack.GetIpMask("eth1", false)).ToString());
			Assert.Equal(0u, Stack.GetIpMask("eth0", true));
		}

		[Fact]
		public void DhcpIsOnUntilDisabledAndServersOffUntilEnabled()
		{
			Assert.True(Stack.GetNetworkService(NetworkService.Dhcp));
			Assert.False(Stack.GetNetworkService(NetworkService.Http));
			// Disabling DHCP with true stores DisableDHCPClient as 1, while enabling HTTP with
			// false leaves EnableHTTPServer unset, so its length reads -1.
			Stack.SetNetworkService(NetworkService.Dhcp, false, true);
			Stack.SetNetworkService(NetworkService.Http, true, false);
			Assert.False(Stack.GetNetworkService(NetworkService.Dhcp));
			Assert.True(Stack.GetNetworkService(NetworkService.Http));
			byte[] value = new byte[1];
			Assert.Equal(1, Configuration.Get(ConfigurationVariable.DisableDHCPClient, value, 0, 1));
			Assert.Equal(1, value[0]);
			Assert.Equal(-1, Configuration.GetDataLength(ConfigurationVariable.EnableHTTPServer));
		}

		[Fact]
		public void PingOfLoopbackAnswers()
		{
			Assert.True(Stack.Ping(IPAddress.Loopback));
			// A null address must make Ping return false rather than throw.
			Assert.False(Stack.Ping(null));
		}
	}
}
