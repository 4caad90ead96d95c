/*
 * Gives a 32-bit microsecond time mark taken from the PC's steady counter, which setting the clock
 * does not move, and the difference between two marks, allowing for the counter wrapping past
 * zero once between them.
 */
using System.Diagnostics;

namespace Lormerio.OS
{
	/// <summary>
	/// Provides raw speed counters.  (time marks).  Not affected by preemption.
	/// </summary>
	public class Timemarker
	{
		/// <summary>
		/// Retrieve the current time in microseconds.
		/// </summary>
		/// <returns>time in microseconds</returns>
		public static uint TimemarkMicroseconds() {
			// TimeSpan ticks are 100 ns, so dividing by 10 gives microseconds; the cast keeps the
			// low 32 bits, which wrap about every 71.6 minutes.
			return (uint) (Stopwatch.GetElapsedTime(0).Ticks / 10);
		}

		/// <summary>
		/// Compute the difference between a given mark and a recent mark, including all overflows
		/// </summary>
		/// <param name="oldMark">mark returned by Timemarker.TimemarkMicroseconds()</param>
		/// <param name="recentMark">mark returned by Timemarker.TimemarkMicroseconds()</param>
		/// <returns>The time elapsed in microseconds</returns>
		public static uint ElapsedTime (uint oldMark, uint recentMark) {
			// A recentMark smaller than oldMark is taken as exactly one wrap; more than one wrap
			// cannot be told apart.
			if (oldMark <= recentMark)
				return recentMark - oldMark;
			else {
				return 0xFFFFFFFF - (oldMark - recentMark) + 1;
			}
		}

		/// <summary>
		/// Compute the number of microseconds between a past mark and now.
		/// </summary>
		/// <param name="oldMark">mark returned by Timemarker.TimemarkMicroseconds()</param>
		/// <returns>The time elapsed in microseconds</returns>
		public static uint ElapsedTimeMicroseconds(uint oldMark) {
			return ElapsedTime(oldMark, TimemarkMicroseconds());
		}
	}
}
