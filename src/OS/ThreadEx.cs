/*
 * Presents per-thread name, runtime and timeslice queries about the threads of this process, by
 * their OS ids. The overloads without arguments forward thread id 0, the calling thread, to the
 * uint overloads, and an id that names no thread answers null or 0.
 */
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace Lormerio.OS
{
	/// <summary>
	/// Provides a static class to wrap functionality provided by the modified CLR.
	/// </summary>
	public class ThreadEx
	{
		////////////////////////////////////////////////////////////////////////////////
		#region Public Interface

        /// Retrieve the name/description of the thread currently executing.
		public static string Name(uint threadID) {
			// The name the OS keeps for the thread, which .NET sets from Thread.Name.
			ProcessThread thread = Find(threadID);
			return thread == null ? null : File.ReadAllText("/proc/self/task/" + thread.Id + "/comm").TrimEnd('\n');
		}

		/// Equivalent to RuntimeMicroseconds(ThreadID.CurrentThread);
		/// <seealso cref="RuntimeMicroseconds(uint)"/>
		public static ulong RuntimeMicroseconds() {
			// Passes 0 as the thread id.
			return RuntimeMicroseconds(0);
		}

		/// <summary>
		/// Retrieve a running total of the number of microseconds the specified thread has been
		/// executing.  Not including times that the specified thread was preempted or inactive.
		/// </summary>
		/// <param name="threadId">the thread to inquire about</param>
		/// <returns>total time, in microseconds, the thread has had operational control since creation (not including sleeping)</returns>
		public static ulong RuntimeMicroseconds(uint threadId) {
			ProcessThread thread = Find(threadId);
			return thread == null ? 0 : (ulong)(thread.TotalProcessorTime.Ticks / 10);
		}

		/// Equivalent to TimesliceMicroseconds(ThreadID.CurrentThread);
		/// <seealso cref="TimesliceMicroseconds(uint)"/>
		public static ulong TimesliceMicroseconds() {
			// Passes 0 as the thread id, like RuntimeMicroseconds().
			return TimesliceMicroseconds(0);
		}
		
		/// <summary>
		/// Retrieve the designated time slice for the specified thread.
		/// </summary>
		/// <param name="threadId">the thread to inquire about</param>
		/// <returns>designated timeslice in microseconds.  This is 1/100 second by default</returns>
		public static ulong TimesliceMicroseconds(uint threadId) {
			// Nothing on the PC sets another timeslice than the default.
			return Find(threadId) == null ? 0ul : 10000;
		}
		
		#endregion Public Interface

		#region Private members

		[DllImport("libc")] private static extern int gettid();

		/// <summary>
		/// The thread with the OS id threadId, where 0 is the calling thread; null when there is none.
		/// </summary>
		private static ProcessThread Find(uint threadId) {
			if (threadId == 0)
				threadId = (uint)gettid();
			foreach (ProcessThread thread in Process.GetCurrentProcess().Threads)
				if ((uint)thread.Id == threadId)
					return thread;
			return null;
		}

		#endregion Private members
	} // End of class ThreadEx
}
