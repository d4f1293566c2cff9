using CommonTools;
using System;
using Utility;

namespace TalnoVex
{
    /// <summary>
    /// Class IC801StepperZ.
    /// Implements the <see cref="TalnoVex.IC801StepperMotor" />
    /// </summary>
    /// <seealso cref="TalnoVex.IC801StepperMotor" />
    public class IC801StepperZ : IC801StepperMotor
    {
        /// <summary>
        /// The object
        /// </summary>
        public static IC801StepperZ Obj;

        /// <summary>
        /// Initializes a new instance of the <see cref="IC801StepperZ"/> class.
        /// </summary>
        public IC801StepperZ()
            : base("StepperZ", ESpiChannel.STEPPER_Z)
        {

            Config = BoardConfig.Obj.Z;
            SetConfiguration();
        }

        /// <summary>
        /// Sets the configuration.
        /// </summary>
        public void SetConfiguration()
        {
            Logger.TraceQWriteLine("**********************");
            Logger.TraceQWriteLine("Implement config Z");
            // Z homes in the false direction; its LeaveHome uses only the small 3000-step back-off
            // moves.
            HomeDirection = false;
            // Order is important to keep Home/Other sensor configuratation correct.
            SetConfiguration(MSP430F5310.EConfiguration.RotationInverted, true);
            SetConfiguration(MSP430F5310.EConfiguration.HomeAndOtherSensorSwapped, true);
            SetConfiguration(MSP430F5310.EConfiguration.HomeSensorIsInverted, true);
        }

        /// <summary>
        /// Creates this instance.
        /// </summary>
        /// <returns>IC801StepperZ.</returns>
        public static IC801StepperZ Create()
        {
            if (Obj == null)
            {
                GPIO.Create();
                Obj = new IC801StepperZ();
                Obj.Init();
            }
            return Obj;
        }

        /// <summary>
        /// Moves the relative cannula.
        /// </summary>
        /// <param name="speed">The speed.</param>
        /// <param name="ramp">The ramp.</param>
        /// <param name="stepsize">The stepsize.</param>
        /// <returns>ReturnCode.</returns>
        public ReturnCode MoveRelativeCannula( uint speed, uint ramp, uint stepsize)
        {
            // A move toward max uses the homing command, which stops on the other sensor.
            bool directionGoToMax = true;
            Logger.TraceQWriteLine(";" + DateTime.Now.ToString("HH:mm:ss.fff") + "; GoHome for MOVING RELATIVE CANNULA .......!!");
            
            // Since home and other sensors are swapped for Z, OtherSensor here refers to the
            // swapped assignment.
            return base.GoToHome(speed, ramp, directionGoToMax, stepsize, (byte)MSP430F5310.EStatus.OtherSensor, aPos:0);


        }
    }
}
