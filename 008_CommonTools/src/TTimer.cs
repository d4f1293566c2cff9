using System;

namespace CommonTools
{
    // timer that gets time from the timer tools.
    public class TTimer : System.ICloneable
    {
        /// <summary>
        /// time stamp
        /// </summary>
        private long timeStamp;
        /// <summary>
        /// get/set timestamp
        /// </summary>
        public long TimeStamp
        {
            get {
                return timeStamp;
            }
            set {
                timeStamp = value;
            }
        }
        /// <summary>
        /// get current time and the time stamp's delta
        /// </summary>
        public long TimeDiff
        {
            get {
                return TimerTools.TimeDiff(timeStamp);
            }
        }

        /// <summary>
        /// Construct and acquire a timestamp (plus offset)
        /// </summary>
        /// <param name="offset">offset in ms</param>
        public TTimer(long offset)
        {
            Reset();
            // The offset is added after Reset, so it shifts from the current time; a negative
            // value places the stamp in the past.
            timeStamp += offset;
        }

        /// <summary>
        /// Construct the timer, fetch a timestamp
        /// </summary>
        public TTimer()
        {
            Reset();
        }

        /// <summary>
        /// See if the check time has passed since the time stamp.
        /// </summary>
        public bool IsTimeout( long aTime )
        {
            return TimerTools.IsTimeout( timeStamp, aTime );
        }

        /// <summary>
        /// reset the timestamp to NOW
        /// </summary>
        public void Reset()
        {
            timeStamp = TimerTools.GetTime();
        }
        /// <summary>
        /// reset the timestamp to NOW plus offset
        /// </summary>
        /// <param name="offset">in ms</param>
        public void Reset(long offset)
        {
            // For example, an offset of 500 puts the stamp 500 ms after now.
            timeStamp = TimerTools.GetTime() + offset;
        }

        public object Clone()
        {
            // The initializer overwrites the time fetched by the parameterless constructor, so the
            // copy starts with this timer's stamp and then runs independently.
            return new TTimer { timeStamp = this.timeStamp };
        }
    }
}
