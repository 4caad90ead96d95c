/*
 * Offers a thread-monitoring and preemption API in which every method returns a fixed value.
 * BlockPreemption and UnblockPreemption do nothing, so code between them gets no atomicity.
 * Because GetFirstThreadID returns 0 and GetNextThreadID always returns UnknownThreadID, a loop
 * that walks ids until it meets UnknownThreadID stops after one step.
 */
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

		/// Returns the maximum number of threads supported.
		public static uint MaximumSupportedThreads() {
			// Always 0, whatever threads are running.
			return 0;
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
		}
		
		/// Unblock preemption.
		public static void UnblockPreemption() {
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
			return 0;
		}

		/// <summary>
		/// The argument is ignored, so enumeration ends at once.
		/// </summary>
		public static uint GetNextThreadID(uint threadId) {
			return UnknownThreadID;
		}

		/// <summary>
		/// Always 1, never a measured time.
		/// </summary>
		public static ulong RuntimeMicroseconds() {
			return 1;
		}
	} // end of class SystemEx
}
