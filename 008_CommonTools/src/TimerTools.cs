/*
 * Supplies two clocks for elapsed-time checks: milliseconds from the local system time, and 100 ns
 * ticks from one shared stopwatch. Each clock stamps a time, measures the time since a stamp and
 * tests it against a timeout.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace CommonTools
{
    public static class TimerTools
    {
        public static Dictionary<int, long> TimerList = new();
        public static Stopwatch StopwatchTimer = Stopwatch.StartNew();

        public static long GetTime()
        {
            // DateTime ticks are 100 ns units, so dividing by 10,000 gives milliseconds; 25,000
            // ticks become 2 after integer truncation.
            return System.DateTime.Now.Ticks / (10 * 1000);
        }

        public static long GetTime(long offset)
        {
            return GetTime() + offset;
        }

        public static long TimeDiff(long aTime)
        {
            return GetTime() - aTime;
        }

        public static bool IsTimeout(long aTime, long aTimeout)
        {
            // The test is strictly greater than, so an elapsed time equal to the timeout does not
            // count.
            return TimeDiff(aTime) > aTimeout;
        }

        public static long GetTimeHR()
        {
            // Counts from when the class starts the stopwatch, or from the last RestartHR.
            return StopwatchTimer.Elapsed.Ticks;
        }

        public static long GetTimeHR(long offset)
        {
            return GetTimeHR() + offset;
        }

        public static long TimeDiffHR(long aTime)
        {
            return StopwatchTimer.Elapsed.Ticks - aTime;
        }

        public static bool IsTimeoutHR(long aTime, long aTimeout)
        {
            return StopwatchTimer.Elapsed.Ticks - aTime > aTimeout;
        }

        public static void RestartHR()
        {
            // Reset followed by Start sets the shared count to zero, so HR stamps taken before
            // this call no longer match later readings.
            StopwatchTimer.Reset();
            StopwatchTimer.Start();
        }
    }
}
