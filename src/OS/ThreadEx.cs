/*
 * Presents per-thread name, runtime and timeslice queries that report nothing real. The overloads
 * without arguments forward thread id 0 to the uint overloads, and every numeric query returns 0
 * whatever thread is asked about.
 */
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
			// The id is ignored and the same fixed text comes back for every thread.
			return "Not Supported";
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
			// Returns 0 for every thread id, so elapsed-runtime arithmetic built on it always
			// gives 0.
			return 0;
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
			// Returns 0 for every thread; callers that divide by this value would divide by zero.
			return 0;
		}
		
		#endregion Public Interface
	} // End of class ThreadEx
}
