/*
 * Enumerates the command kinds, from device actions such as aspirating, dispensing and homing to
 * SetIdle and a catch-all Miscellaneous.
 */
namespace DebugFileScannerForAlleLia
{
    public enum CommandEnum
    {
        Aspirate,
        Dispense,
        Home,
        Speed,
        Ramp,
        SetWashValve,
        GetMotorPosition,
        MoveCannulaToCannulaSensor,
        MoveCannulaRelative,
        RunWastePump,
        StartMeasurement,
        GetMeasurement,
        SetFan,
        MixReagent,
        SetWaveLength,
        Miscellaneous,
        SetIdle
    }
}
