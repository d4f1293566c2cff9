using System;
using System.Diagnostics;

namespace CommonTools
{
    /// <summary>
    /// the high resolution timer
    /// </summary>
    public class THrTimer
    {
        /// <summary>
        /// the underlying stopwatch
        /// </summary>
        private Stopwatch stopWatch;
        /// <summary>
        /// the last time we reset
        /// </summary>
        private DateTime lastReset;
        /// <summary>
        /// the last stamp
        /// </summary>
        private DateTime lastStamp;

        /// <summary>
        /// Get the true time
        /// </summary>
        public DateTime RealTime
        {
            get
            {
                // Elapsed is a TimeSpan, whose ticks are the same 100 ns units AddTicks expects.
                long ticks = stopWatch.Elapsed.Ticks;
                // One wall-clock reading plus stopwatch time, so system clock changes after Reset
                // do not move this value.
                return lastReset.AddTicks( ticks );
            }
        }

        /// <summary>
        /// get the time difference since last timestamp
        /// </summary>
        public float TimeStampDiffInSeconds {
            get
            {
                long ticks = stopWatch.Elapsed.Ticks;
                // The float cast keeps fewer significant digits as the span grows.
                return (float)((lastReset.AddTicks( ticks ))-lastStamp).TotalSeconds;
            }
        }

        /// <summary>
        /// construct the timer, and reset it
        /// </summary>
        public THrTimer()
        {
            Reset();
        }
        /// <summary>
        /// reset the stop watch
        /// </summary>
        public void Reset()
        {
            lastReset = DateTime.Now;
            // The stamp equals the reset time, so the difference starts at zero.
            lastStamp = lastReset;
            stopWatch = Stopwatch.StartNew();
        }

        /// <summary>
        /// stamp the current time
        /// </summary>
        public DateTime StampTheTime()
        {
            lastStamp = RealTime;
            return lastStamp;
        }
    }
}
