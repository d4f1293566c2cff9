/*
 * Enumerates the motors by name, plus an Unknown value.
 */
namespace DebugFileScannerForAlleLia
{
    public enum MotorEnum
    {
        XMotor,
        ZMotor,
        ReaMotor,
        DoorMotor,
        PipettingMotor,
        WashMotor,
        Unknown
    }
}
