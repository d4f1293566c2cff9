using Utility;

namespace TalnoVex
{
    /// <summary>
    /// Class IC801StepperReagent.
    /// Implements the <see cref="TalnoVex.IC801StepperMotor" />
    /// </summary>
    /// <seealso cref="TalnoVex.IC801StepperMotor" />

    public class IC801StepperReagent : IC801StepperMotor
    {
        /// <summary>
        /// The object
        /// </summary>
        public static IC801StepperReagent Obj;


        /// <summary>
        /// Initializes a new instance of the <see cref="IC801StepperReagent"/> class.
        /// </summary>
        public IC801StepperReagent()
            : base("StepperReagent", ESpiChannel.STEPPER_REAGENT)
        {
            // Config must be assigned before SetConfiguration and Init, which read it.
            Config = BoardConfig.Obj.Reagent;
            SetConfiguration();
        }

        /// <summary>
        /// Sets the configuration.
        /// </summary>
        public void SetConfiguration()
        {
            Logger.TraceQWriteLine("**********************");
            Logger.TraceQWriteLine("Implement config Reagent");
            HomeDirection = false;
            // The reagent home sensor is inverted and ignored during relative moves, so
            // MoveRelative can cross it without stopping.
            SetConfiguration(MSP430F5310.EConfiguration.HomeSensorIsInverted, true);
            SetConfiguration(MSP430F5310.EConfiguration.HomeSensorIgnoredWhenMoveRelative, true);
            SetConfiguration(MSP430F5310.EConfiguration.RotationInverted, true);
        }


        /// <summary>
        /// Creates this instance.
        /// </summary>
        /// <returns>IC801StepperReagent.</returns>
        public static IC801StepperReagent Create()
        {
            // A lazy singleton with no lock; GPIO is created first because the motor depends on
            // it.
            if (Obj == null)
            {
                GPIO.Create();
                Obj = new IC801StepperReagent();
                Obj.Init();
            }

            return Obj;
        }

        /// <summary>
        /// Moves the reagent rack.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <param name="speed">The speed.</param>
        /// <param name="timeout">The timeout.</param>
        /// <returns>ReturnCode.</returns>
        public ReturnCode MoveReagentRack(uint position, uint speed, uint timeout)
        {
            return ReturnCode.NOT_IMPLEMENTED;
        }
    }
}
