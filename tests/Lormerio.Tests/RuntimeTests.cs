/*
 * Tests the runtime's preemption blocking, thread enumeration and timing, system runtime and
 * garbage-collection counters using real .NET threads.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Lormerio.HEAP;
using Lormerio.OS;
using Xunit;

namespace Lormerio.Tests
{
	public class RuntimeTests
	{
		private static int _Sum;

		/// <summary>
		/// Busy-waits rather than sleeping so the thread is running for the whole interval.
		/// </summary>
		private static void Spin(int milliseconds)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (watch.ElapsedMilliseconds < milliseconds) { }
		}

		[Fact]
		public void BlockedSectionsNeverRunAtOnce()
		{
			ThreadStart add = () => {
				for (int i = 0; i < 1000000; i++) {
					SystemEx.BlockPreemption();
					// Blocking is nested twice, so the inner unblock must not release the block;
					// two threads adding a million each reach exactly 2000000 only if no increment
					// is lost.
					SystemEx.BlockPreemption();
					_Sum = _Sum + 1;
					SystemEx.UnblockPreemption();
					SystemEx.UnblockPreemption();
				}
			};
			Thread a = new Thread(add), b = new Thread(add);
			a.Start();
			b.Start();
			a.Join();
			b.Join();
			Assert.Equal(2000000, _Sum);
		}

		[Fact]
		public void ThreadsAreWalkedNamedAndTimed()
		{
			ManualResetEventSlim done = new ManualResetEventSlim();
			Thread spinner = new Thread(() => { while (!done.IsSet) { } }) { Name = "lormerio-spin" };
			spinner.Start();
			uint id = SystemEx.GetFirstThreadID();
			// Walks the thread ids until the named spinner is found or the walk ends at
			// UnknownThreadID.
			while ((id = SystemEx.GetNextThreadID(id)) != SystemEx.UnknownThreadID && ThreadEx.Name(id) != "lormerio-spin") { }
			Assert.NotEqual(SystemEx.UnknownThreadID, id);
			ulong before = ThreadEx.RuntimeMicroseconds(id);
			Thread.Sleep(100);
			Assert.True(ThreadEx.RuntimeMicroseconds(id) > before);
			Assert.Equal(10000ul, ThreadEx.TimesliceMicroseconds(id));
			done.Set();
			spinner.Join();
			Assert.Null(ThreadEx.Name(SystemEx.UnknownThreadID));
			Assert.Equal(0ul, ThreadEx.RuntimeMicroseconds(SystemEx.UnknownThreadID));
		}

		[Fact]
		public void RuntimesGrow()
		{
			ulong thread = ThreadEx.RuntimeMicroseconds();
			ulong system = SystemEx.RuntimeMicroseconds();
			Spin(50);
			Assert.True(ThreadEx.RuntimeMicroseconds() > thread);
			Thread.Sleep(20);
			// 50 ms of spinning plus 20 ms of sleep give at least 70000 microseconds.
			Assert.True(SystemEx.RuntimeMicroseconds() >= system + 70000);
		}

		[Fact]
		public void GarbageCollectsAreCountedSinceCleared()
		{
			GCEx.ClearCounters();
			GCCounters counters = new GCCounters();
			// Passing an object fills and returns that same object.
			Assert.Same(counters, GCEx.Counters(counters));
			Assert.True(counters.TotalMemory > 0);
			GC.Collect();
			Assert.True(GCEx.Counters().GarbageCollects > counters.GarbageCollects);
			GCEx.ClearCounters();
			Assert.Equal(0u, GCEx.Counters().GarbageCollects);
		}
	}
}
