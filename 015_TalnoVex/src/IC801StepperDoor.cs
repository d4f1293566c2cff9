/*
 * Sets up the door stepper motor on the STEPPER_DOOR channel from the board's door settings, with
 * the home direction set and the encoder and rotation inverted, and keeps one shared instance in
 * Obj.
 */
namespace TalnoVex
{
    public class IC801StepperDoor : IC801StepperMotor
    {
        public static IC801StepperDoor Obj;
        public IC801StepperDoor() : base("StepperDoor", ESpiChannel.STEPPER_DOOR)
        {
            Config = BoardConfig.Obj.Door;
            SetConfiguration();
        }

        public void SetConfiguration()
        {
            Utility.Logger.TraceQWriteLine("**********************");
            Utility.Logger.TraceQWriteLine("Implement config Door");
            HomeDirection = true;
            SetConfiguration(MSP430F5310.EConfiguration.EncoderInverted, true);
            SetConfiguration(MSP430F5310.EConfiguration.RotationInverted, true);

        }
        /// <summary>
        /// The instance is built only on the first call: GPIO is created first, the constructor
        /// applies the configuration, and Init runs last.
        /// </summary>
        public static IC801StepperDoor Create()
        {
            if (Obj == null)
            {
                GPIO.Create();
                Obj = new IC801StepperDoor();
                Obj.Init();
            }
            return Obj;
        }

        public ReturnCode MoveDoorRack(uint position, uint speed, ref uint status, uint timeout)
        {
            return ReturnCode.NOT_IMPLEMENTED;
        }

        public override bool GetHomePosition() { return false; }
        public override bool GetOtherPosition() { return false; }
    }
}
