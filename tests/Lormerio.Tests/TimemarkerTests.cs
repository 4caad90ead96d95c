/*
 * Checks that Timemarker.ElapsedTime counts ticks across one wrap of the 32-bit counter.
 */
using Lormerio.OS;
using Xunit;

namespace Lormerio.Tests
{
	public class TimemarkerTests
	{
		[Fact]
		public void ElapsedTimeCountsOneWrapPastZero()
		{
			Assert.Equal(5u, Timemarker.ElapsedTime(10, 15));
			// 0x10 ticks reach the wrap from 0xFFFFFFF0, then 0x10 more, giving 0x20.
			Assert.Equal(0x20u, Timemarker.ElapsedTime(0xFFFFFFF0, 0x10));
		}
	}
}
