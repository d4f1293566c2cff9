using System;


namespace TalnoVex
{
    /// <summary>
    /// Class IC801Voltages.
    /// </summary>
    public class IC801Voltages
    {
        /// <summary>
        /// The ic801 adc
        /// </summary>
        private IC801ADC _ic801Adc;

        /// <summary>
        /// Initializes a new instance of the <see cref="IC801Voltages"/> class.
        /// </summary>
        public IC801Voltages()
        {
            // The ADC instance comes from IC801ADC.Create, and all voltage reads go through it.
            _ic801Adc = IC801ADC.Create();
        }
        /// <summary>
        /// Gets the reference voltage.
        /// </summary>
        /// <param name="average">The average.</param>
        /// <param name="time">The time.</param>
        /// <returns>ReturnCode.</returns>
        public ReturnCode GetRefVoltage(ref double average, ref UInt32 time)
        {
            // Each read returns an averaged value and a time value through its ref parameters;
            // only the command code differs between the methods.
            return _ic801Adc.GetADCValue(CommandCode.ADC_GET_REF_VOLTAGE, ref average, ref time);
        }
        /// <summary>
        /// Gets the 5 v.
        /// </summary>
        /// <param name="average">The average.</param>
        /// <param name="time">The time.</param>
        /// <returns>ReturnCode.</returns>
        public ReturnCode Get5V(ref double average, ref UInt32 time)
        {
            return _ic801Adc.GetADCValue(CommandCode.ADC_GET_5V, ref average, ref time);
        }
        /// <summary>
        /// Gets the 24 v.
        /// </summary>
        /// <param name="average">The average.</param>
        /// <param name="time">The time.</param>
        /// <returns>ReturnCode.</returns>
        public ReturnCode Get24V(ref double average, ref UInt32 time)
        {
            return _ic801Adc.GetADCValue(CommandCode.ADC_GET_24V, ref average, ref time);
        }
        /// <summary>
        /// Gets the 0 v.
        /// </summary>
        /// <param name="average">The average.</param>
        /// <param name="time">The time.</param>
        /// <returns>ReturnCode.</returns>
        public ReturnCode Get0V(ref double average, ref uint time)
        {
            return _ic801Adc.GetADCValue(CommandCode.ADC_GET_0V, ref average, ref time);
        }
    }
}
