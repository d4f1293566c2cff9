using Utility;
using CommonTools;

namespace TalnoVex
{
    /// <summary>
    /// Pulse Width Modulation
    /// </summary>

    public class Pwm
    {
        /// <summary>
        /// Sample is kept in period units. Set and Get convert it to and from a percentage of
        /// Period.
        /// </summary>
        uint _Sample = 0;
        uint _Period = 0;
        public uint Sample
        {
            get { return _Sample; }
            set { SetSample(value); }
        }
        public uint Period
        {
            get { return _Period; }
            set { SetPeriod(value); }
        }
        string _Name = "N/A";

        public Pwm(string devName)
        {
            _Name = devName;
        }

        /// <summary>
        /// Create a PWM
        /// </summary>
        /// <returns>True if the pwm was open successfully</returns>
        public bool Open()
        {
            return (true);
        }

        /// <summary>
        /// Create a PWM
        /// </summary>
        /// <param name="period">Time period</param>
        /// <param name="sample">Sample value</param>
        /// <returns>True if the pwm was open successfully</returns>
        public bool Open(uint period, uint sample)
        {
            // SetDivider, Open, Close, Start and Stop have no hardware effect here. Only the
            // stored Period and Sample change, apart from log lines.
            SetDivider(0);
            SetPeriod(period);
            SetSample(sample);
            return (true);
        }

        /// <summary>
        /// Closes the PWM
        /// </summary>
        public void Close() 
        {
        }

        public void SetDivider(uint divider)
        {
        }
        public void SetPeriod(uint period)
        {
            _Period = period;
        }

        public void SetSample(uint sample)
        {
            _Sample = sample;
        }

        /// <summary>
        /// Set the PWM value in int
        /// </summary>
        /// <param name="procent"></param>
        public virtual void Set(int procent)
        { 
            Set(procent,false);
        }

        /// <summary>
        /// Get the PWM value in int
        /// </summary>
        /// <returns></returns>
        public virtual int Get()
        {
            return Get(false);
        }

        /// <summary>
        /// Set the PWM value in int
        /// </summary>
        /// <param name="procent">Value</param>
        /// <param name="invert">True if need to invert the signal out</param>
        public void Set(int procent,bool invert)
        {
            // Integer arithmetic truncates. For example, Period 1000 at 33 % gives 330, or 670
            // when inverted. A procent outside 0..100 or a negative result wraps when cast to
            // uint.
            int sample;
            if(invert)
                sample = (int)_Period - (int)_Period * procent / 100;
            else 
                sample = (int)_Period * procent / 100;
            Sample = (uint)sample;
        }

        /// <summary>
        /// Get the PWM value in int
        /// </summary>
        /// <param name="invert">True if need to invert the signal out</param>
        /// <returns></returns>
        public int Get(bool invert)
        {
            // The result is the duty cycle, or 100 minus it when invert is true. For example,
            // Period 1000 and Sample 330 give 33, or 67 when inverted. A Period of 0 throws DivideByZeroException.
            int duty = (int)(_Sample * 100 / _Period);
            return invert ? (100 - duty) : duty;
        }
        /// <summary>
        /// Start the PWM output
        /// </summary>
        public void Start() 
        {
            Logger.TraceQWriteLine("StartPWM : " + _Name);
        }
     
        /// <summary>
        /// Stop the PWM output
        /// </summary>
        public void Stop() 
        {
            Logger.TraceQWriteLine("StopPWM : " + _Name);
        }
    }
}
