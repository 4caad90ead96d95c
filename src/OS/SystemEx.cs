/*
 * Offers a thread-monitoring and preemption API over the CLR of this process, which stands in for
 * the device's runtime. Thread ids are the OS ids of the process's threads, walked in rising order
 * from GetFirstThreadID until GetNextThreadID answers UnknownThreadID. BlockPreemption and
 * UnblockPreemption enter and leave one lock for the process, so sections between them never run
 * at the same time.
 */
using System.Diagnostics;
using System.Threading;

namespace Lormerio.OS
{
	/// <summary>
	/// Provides access to the modified CLR features that allow for monitoring thread runtimes and
	/// performing tasks that are atomic with respect to preemption.
	/// 
	/// Note: ThreadIDs are only assigned to threads created in Ultralite, not in the UDE.
	/// </summary>
	public class SystemEx
	{		
		/// <summary>
		/// All bits set; serves as the end-of-list marker for thread enumeration.
		/// </summary>
		public const uint UnknownThreadID = 0xffffffff;

		private static readonly object _Preemption = new object();

		/// Returns the maximum number of threads supported.
		public static uint MaximumSupportedThreads() {
			// The most worker threads the CLR will run.
			int workerThreads, completionPortThreads;
			ThreadPool.GetMaxThreads(out workerThreads, out completionPortThreads);
			return (uint)workerThreads;
		}

		/// <summary>
		/// Allows an critical section of code to be made atomic with respect to preemption, thereby
		/// obviating the need for explicit locking (for instance, when incrementing a static member
		/// variable.
		/// 
		/// DO NOT call service requests or perform any task that is not CPU-bound while in the critical
		/// section.
		/// 
		/// Be sure that every call to BlockPreemption has a corresponding call to UnblockPreemption
		/// </summary>
		public static void BlockPreemption() {
			Monitor.Enter(_Preemption);
		}
		
		/// Unblock preemption.
		public static void UnblockPreemption() {
			Monitor.Exit(_Preemption);
		}

		/// <summary>
		/// Retrieve the first threadID (which is defined as the lowest active ID, because ID values are not necessarily
		/// assigned in sequential order).  UnknownThreadID (0xffffffff) is returned if there are no threads being tracked.
		/// The firstThreadID is essentially an index into an array of idle threadIDs, and is always one less than the lowest
		/// active threadID.
		/// </summary>
		/// <returns>the lowest thread id that is currently active (actually one less, to anticipate GetNextThreadID to have a
		/// valid start point)
		/// </returns>
		public static uint GetFirstThreadID() {
			uint first = GetNextThreadID(0);
			return first == UnknownThreadID ? UnknownThreadID : first - 1;
		}

		/// <summary>
		/// The lowest active thread id above threadId, or UnknownThreadID when there is none.
		/// </summary>
		public static uint GetNextThreadID(uint threadId) {
			uint next = UnknownThreadID;
			foreach (ProcessThread thread in Process.GetCurrentProcess().Threads)
				if ((uint)thread.Id > threadId && (uint)thread.Id < next)
					next = (uint)thread.Id;
			return next;
		}

		/// <summary>
		/// The microseconds since the system, here this process, started.
		/// </summary>
		public static ulong RuntimeMicroseconds() {
			return (ulong)((System.DateTime.UtcNow - Process.GetCurrentProcess().StartTime.ToUniversalTime()).Ticks / 10);
		}
	} // end of class SystemEx
}
