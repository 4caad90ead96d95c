/*
 * Checks LxRuntime arithmetic, comparison, shift, conversion and memory helpers against known
 * results, including where signed and unsigned behaviour differ.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;

namespace Lormerio.Tests
{
	public class LxRuntimeTests
	{
		[Fact]
		public void StandInComputesTheOperations()
		{
			Assert.Equal(5, LxRuntime.AddI4(2, 3));
			Assert.True(LxRuntime.CgtU4(-1, 1));
			Assert.False(LxRuntime.CgtI4(-1, 1));
			// Unsigned shift of -1 gives 0x7FFFFFFF, while signed -2 >> 1 keeps the sign and gives
			// -1.
			Assert.Equal(0x7FFFFFFF, LxRuntime.ShrU4(-1, 1));
			Assert.Equal(-1, LxRuntime.ShrI4(-2, 1));
			Assert.Equal(-1L, LxRuntime.DivI8(-7, 4));
			Assert.Equal(1.5f, LxRuntime.RemR4(7.5f, 2f));
			Assert.Equal(0x5678, LxRuntime.ConvI8ToI4(0x1234_0000_5678));
			Assert.Equal(0xFFFFFFFFu, LxRuntime.AddOvfU4(0xFFFFFFFEu, 1));
			Assert.Equal(-5, LxRuntime.ConvOvfI8ToI4(-5));
			Assert.Equal("text", LxRuntime.LoadString("text"));

			IntPtr memory = Marshal.AllocHGlobal(8);
			Marshal.WriteInt64(memory, -1);
			// Only the first 4 of the 8 bytes set to all ones are zeroed, as the two reads show.
			LxRuntime.InitObject(memory, 4);
			Assert.Equal(0, LxRuntime.LoadIndirectI4(memory));
			Assert.Equal(-1, LxRuntime.LoadIndirectI4(memory + 4));
			Marshal.FreeHGlobal(memory);
		}
	}
}
