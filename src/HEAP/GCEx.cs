/*
 * Defines a set of heap counters and a GCEx class whose methods return fixed results without
 * reading any real memory statistics. Counters hands back either a new all-zero instance or the
 * caller's own instance untouched, CheckMemory always reports success, and ClearCounters does
 * nothing.
 */
using System;

namespace Lormerio.HEAP
{
	/// <summary>
	/// Plain public fields that nothing here ever fills in, so they stay zero unless the caller
	/// sets them.
	/// </summary>
	public class GCCounters {
		/// <summary>
		/// The low level memory manager was unable to allocate memory for an object.
		/// </summary>
		public uint OutOfMemory;
		/// <summary>
		/// The CLR was unable to allocate memory for an object.
		/// </summary>
		public uint OutOfMemoryThrown;
		/// <summary>
		/// The number of garbage collections that have occurred since the system started
		/// </summary>
		public uint GarbageCollects;
		/// <summary>
		/// The number of objects currently allocated by the system.
		/// </summary>
		public uint NumberOfObjects;
		/// <summary>
		/// The maximum number of objects that were in the heap simultaneously.
		/// </summary>
		public uint NumberOfObjectsMax;
		/// <summary>
		/// The size in bytes of the largest object seen since the counters were last cleared.
		/// </summary>
		public uint MaxObjectSizeSeen;
		/// <summary>
		/// The longest time, in milliseconds, that the system has spent running garbage
		/// collection since the counters were last cleared.
		/// </summary>
		public uint GarbageCollectTimeMaxMilliseconds;
		/// <summary>
		/// The total size, in bytes, that all of the objects on the heap occupy.
		/// </summary>
		public uint TotalMemory;
		/// <summary>
		/// The amount of memory, in bytes, available for allocation.
		/// </summary>
		public uint TotalMemoryAvailable;
	}
	
	/// <summary>
	/// Provides an interface to garbage collection
	/// </summary>
	public class GCEx
	{
		/// <summary>
		/// The extensive flag is ignored.
		/// </summary>
		public static bool CheckMemory(bool extensive) {
			return true;
		}
		/// <summary>
		/// Retrieve counters.
		/// </summary>
		/// <param name="counters">container for counters</param>
		/// <returns>copy of GC memory counters</returns>
		public static GCCounters Counters(GCCounters counters) {
			// Returns the same object it was given, unchanged, not a copy.
			return counters;
		}
		
		/// <summary>
		/// Retrieve the counters.
		/// </summary>
		/// <returns>copy of GC memory counters</returns>
		public static GCCounters Counters() {
			// Every field is zero.
			return new GCCounters();
		}
		

		/// Clear counters.
		public static void ClearCounters() {
		}
	}
}
