using System;
using Utility;

namespace TalnoVex
{
    /// <summary>
    /// Class IC801StepperX.
    /// Implements the <see cref="TalnoVex.IC801StepperMotor" />
    /// </summary>
    /// <seealso cref="TalnoVex.IC801StepperMotor" />

    public class IC801StepperX : IC801StepperMotor
    {
        /// <summary>
        /// The object
        /// </summary>
        public static IC801StepperX Obj;


        /// <summary>
        /// Initializes a new instance of the <see cref="IC801StepperX"/> class.
        /// </summary>
        public IC801StepperX()
            : base("StepperX", ESpiChannel.STEPPER_X)
        {
            Config = BoardConfig.Obj.X;
            SetConfiguration();
        }

        /// <summary>
        /// Sets the configuration.
        /// </summary>
        public void SetConfiguration()
        {
            Logger.TraceQWriteLine("**********************");
            Logger.TraceQWriteLine("Implement config X");
            // Homing moves in the false direction, and LeaveHome backs off in the true direction.
            HomeDirection = false;
            // Order is important to keep Encoder / HomeSensor configuratation correct.
            SetConfiguration(MSP430F5310.EConfiguration.EncoderInverted, true);
            SetConfiguration(MSP430F5310.EConfiguration.RotationInverted, true);
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// <returns>ReturnCode.</returns>
        public override ReturnCode Initialize()
        {
            // The override only forwards to the base class and adds no X-specific steps.
            return base.Initialize();
        }

        /// <summary>
        /// Sets the configuration tmc389.
        /// </summary>
        /// <param name="config">The configuration.</param>
        /// <returns>ReturnCode.</returns>
        public override ReturnCode SetConfigTmc389(Byte[] config)
        {
            return base.SetConfigTmc389(config);
        }

        /// <summary>
        /// Creates this instance.
        /// </summary>
        /// <returns>IC801StepperX.</returns>
        public static IC801StepperX Create()
        {
            if (Obj == null)
            {
                // GPIO must exist before the motor is constructed and initialised.
                GPIO.Create();
                Obj = new IC801StepperX();
                Obj.Init();
            }

            return Obj;
        }


    }
}
