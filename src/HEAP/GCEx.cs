/*
 * Defines a set of heap counters and a GCEx class that fills them from the CLR of this process,
 * which stands in for the device's runtime. Counters fills a new instance or the caller's own,
 * CheckMemory always reports success, and ClearCounters starts the count of collections again.
 */
using System;

namespace Lormerio.HEAP
{
	/// <summary>
	/// Plain public fields that GCEx.Counters fills. The CLR keeps no count of objects, largest
	/// object, out-of-memory events or longest pause, so those stay zero.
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
		/// The number of garbage collections that have occurred since the counters were last cleared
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
		/// GC.CollectionCount(0) when the counters were last cleared.
		/// </summary>
		private static int _CollectsCleared;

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
			// Fills the object it was given and returns it, not a copy.
			GCMemoryInfo info = GC.GetGCMemoryInfo();
			counters.GarbageCollects = (uint)(GC.CollectionCount(0) - _CollectsCleared);
			counters.TotalMemory = (uint)Math.Min(GC.GetTotalMemory(false), uint.MaxValue);
			counters.TotalMemoryAvailable = (uint)Math.Min(info.TotalAvailableMemoryBytes - info.HeapSizeBytes, uint.MaxValue);
			return counters;
		}
		
		/// <summary>
		/// Retrieve the counters.
		/// </summary>
		/// <returns>copy of GC memory counters</returns>
		public static GCCounters Counters() {
			return Counters(new GCCounters());
		}
		

		/// Clear counters.
		public static void ClearCounters() {
			_CollectsCleared = GC.CollectionCount(0);
		}
	}
}
