/*
 * Exercises the static Configuration store: set, get, delete, save, reload and free-space
 * accounting. The store is shared process state, so each test starts from a factory reset and
 * parallel test runs are disabled for the whole assembly.
 */
using Lormerio.CONFIG;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Lormerio.Tests
{
	public class ConfigurationTests
	{
		public ConfigurationTests()
		{
			// xUnit creates a new instance for every test, so this reset runs before each one and
			// no test sees values left by another.
			Configuration.SetFactoryDefault();
		}

		[Fact]
		public void SystemAndUserVariablesAreSetReadAndDeleted()
		{
			byte[] data = new byte[8];
			Assert.True(Configuration.Set(ConfigurationVariable.HostName, new byte[] { 1, 2, 3 }, 0, 3));
			Assert.Equal(3, Configuration.GetDataLength(ConfigurationVariable.HostName));
			// Copying starts at offset 2, so the three stored bytes land at indexes 2 to 4 and the
			// rest of the buffer stays zero.
			Assert.Equal(3, Configuration.Get(ConfigurationVariable.HostName, data, 2, 6));
			Assert.Equal(new byte[] { 0, 0, 1, 2, 3, 0, 0, 0 }, data);
			Assert.True(Configuration.Delete(ConfigurationVariable.HostName));
			Assert.Equal(-1, Configuration.GetDataLength(ConfigurationVariable.HostName));

			// Offset 1 and count 1 store only the 8, which is what data[0] holds afterwards; the
			// test expects user variable 5 to be the same entry as system variable 805.
			Assert.True(Configuration.Set((ConfigurationVariableUser)5, new byte[] { 9, 8 }, 1, 1));
			Assert.Equal(1, Configuration.GetDataLength((ConfigurationVariable)805));
			Assert.Equal(1, Configuration.Get((ConfigurationVariableUser)5, data, 0, 8));
			Assert.Equal(8, data[0]);
			Assert.True(Configuration.Delete((ConfigurationVariableUser)5));
			Assert.Equal(-1, Configuration.Get((ConfigurationVariable)805, data, 0, 8));
		}

		[Fact]
		public void ReloadBringsBackOnlyTheSavedValues()
		{
			Configuration.Set(ConfigurationVariable.DNSDomain, new byte[] { 7 }, 0, 1);
			Assert.True(Configuration.Save());
			Configuration.Set(ConfigurationVariable.SMTPServer, new byte[] { 5 }, 0, 1);
			// The reset drops both values; Reload then restores only what Save stored, so
			// SMTPServer, set after saving, stays absent.
			Configuration.SetFactoryDefault();
			Assert.Equal(-1, Configuration.GetDataLength(ConfigurationVariable.DNSDomain));
			Assert.True(Configuration.Reload());
			Assert.Equal(1, Configuration.GetDataLength(ConfigurationVariable.DNSDomain));
			Assert.Equal(-1, Configuration.GetDataLength(ConfigurationVariable.SMTPServer));
		}

		[Fact]
		public void InvalidRequestsAreRefused()
		{
			byte[] data = new byte[8];
			Assert.False(Configuration.Set(ConfigurationVariable.Unknown, data, 0, 1));
			// 1023 is refused while 1022 is accepted, so 1022 is the highest id the store takes.
			Assert.False(Configuration.Set((ConfigurationVariable)1023, data, 0, 1));
			Assert.True(Configuration.Set((ConfigurationVariable)1022, data, 0, 1));
			Assert.False(Configuration.Set(ConfigurationVariable.MACAddress0, data, 0, 7));
			// Offset 4 plus count 5 runs past the end of the 8-byte buffer.
			Assert.False(Configuration.Set(ConfigurationVariable.IPAddress0, data, 4, 5));
			Assert.Equal(-1, Configuration.Get(ConfigurationVariable.IPAddress0, data, 0, 4));
			// IPAddress0 was never set after the reset, so both the read and the delete fail.
			Assert.False(Configuration.Delete(ConfigurationVariable.IPAddress0));
		}

		[Fact]
		public void SpaceAvailableCountsTheLengthHeader()
		{
			uint empty = Configuration.SpaceAvailable();
			Configuration.Set(ConfigurationVariable.HostName, new byte[30], 0, 30);
			// The figures fit a two-byte length header with padding to an even size: 30 bytes cost
			// 32, 31 bytes cost 34 for 66 in all, and shrinking HostName to 4 bytes frees its 32
			// and takes 6, leaving 40 used.
			Assert.Equal(empty - 32, Configuration.SpaceAvailable());
			Configuration.Set(ConfigurationVariable.DNSDomain, new byte[31], 0, 31);
			Assert.Equal(empty - 66, Configuration.SpaceAvailable());
			Configuration.Set(ConfigurationVariable.HostName, new byte[4], 0, 4);
			Assert.Equal(empty - 40, Configuration.SpaceAvailable());
		}
	}
}
