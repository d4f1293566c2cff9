using Utility;

namespace TalnoVex
{
    /// <summary>
    /// Class IC801StepperWash.
    /// Implements the <see cref="TalnoVex.IC801StepperMotor" />
    /// </summary>
    /// <seealso cref="TalnoVex.IC801StepperMotor" />

    public class IC801StepperWash : IC801StepperMotor
    {
        /// <summary>
        /// The object
        /// </summary>
        public static IC801StepperWash Obj;

        /// <summary>
        /// Initializes a new instance of the <see cref="IC801StepperWash"/> class.
        /// </summary>
        public IC801StepperWash()
            : base("StepperWash", ESpiChannel.STEPPER_WASH)
        {
            Config = BoardConfig.Obj.Wash;
            SetConfiguration();
        }
        /// <summary>
        /// Sets the configuration.
        /// </summary>
        public void SetConfiguration()
        {
            Logger.TraceQWriteLine("**********************");
            Logger.TraceQWriteLine("Implement config Wash");
            // Same setup as the syringe: the home direction is true and the position is inverted.
            HomeDirection = true;
            SetConfiguration(MSP430F5310.EConfiguration.PositionInverted, true);

        }
        /// <summary>
        /// Creates this instance.
        /// </summary>
        /// <returns>IC801StepperWash.</returns>
        public static IC801StepperWash Create()
        {
            // Creates the single instance on first use only; later calls return the same object
            // even if Init failed.
            if (Obj == null)
            {
                GPIO.Create();
                Obj = new IC801StepperWash();
                Obj.Init();
            }

            return Obj;
        }
    }
}
