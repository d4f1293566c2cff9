using Utility;

namespace TalnoVex
{
    /// <summary>
    /// Class IC801StepperSyr.
    /// Implements the <see cref="TalnoVex.IC801StepperMotor" />
    /// </summary>
    /// <seealso cref="TalnoVex.IC801StepperMotor" />
    public class IC801StepperSyr : IC801StepperMotor
    {
        /// <summary>
        /// The object
        /// </summary>
        public static IC801StepperSyr Obj;


        /// <summary>
        /// Initializes a new instance of the <see cref="IC801StepperSyr"/> class.
        /// </summary>
        public IC801StepperSyr()
            : base("StepperSyr", ESpiChannel.STEPPER_SYR)
        {
            Config = BoardConfig.Obj.Syr;
            SetConfiguration();
        }
        /// <summary>
        /// Sets the configuration.
        /// </summary>
        public void SetConfiguration()
        {
            Logger.TraceQWriteLine("**********************");
            Logger.TraceQWriteLine("Implement config Syringe");
            // HomeDirection true: homing moves in the true direction and back-off moves in the
            // false direction.
            HomeDirection = true;
            // Only the position is inverted; rotation and sensors keep their defaults.
            SetConfiguration(MSP430F5310.EConfiguration.PositionInverted, true);

        }

        /// <summary>
        /// Creates this instance.
        /// </summary>
        /// <returns>IC801StepperSyr.</returns>
        public static IC801StepperSyr Create()
        {
            if (Obj == null)
            {
                GPIO.Create();
                Obj = new IC801StepperSyr();
                Obj.Init();
            }

            return Obj;
        }
    }
}
