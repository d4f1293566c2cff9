/*
 * A mutable record for one instrument command: the kind of command, its timestamp and motor, plus
 * parameter fields of which only those relevant to theCommand carry meaning. ToString chooses
 * which fields to print from the command kind and falls back to just the timestamp and command
 * name.
 */
using System;

namespace DebugFileScannerForAlleLia
{
    public class Command
    {
        public CommandEnum theCommand;
        public DateTime timeStamp;
        public MotorEnum theMotor;

        //aspirate, dispense
        public uint steps;
        public float Debug_uL;

        //move tip and cannula
        public int Distance;
        public uint speed;
        public uint ramp;

        //MixReagent
        public uint tilts;

        //washsyringe syringe
        public bool LoadingWashSyringe;

        // MethodEnd
        public uint MethodNo;

        //GetMotorPosition
        public uint errorcode;
        public uint encoder;
        public uint position;

        //GetMeasurement
        public uint NoOfReadings;

        // SetWaveLength
        public WaveLength theWavelength;

        // GetReagentSensor
        public bool success;

        /// <summary>
        /// The motor defaults to Unknown until a caller sets it; all other fields start at their
        /// type defaults.
        /// </summary>
        public Command(CommandEnum aCommand)
        {
            theCommand = aCommand;
            theMotor = MotorEnum.Unknown;
        }

        /// <summary>
        /// Without a command kind, the record is labelled Miscellaneous.
        /// </summary>
        public Command()
        {
            theCommand = CommandEnum.Miscellaneous;
            theMotor = MotorEnum.Unknown;
        }

        public override string ToString()
        {
            // This default text is kept for Speed, Ramp, MoveCannulaToCannulaSensor and any kind
            // without a case below.
            string returnString = $"{timeStamp} {theCommand}";
            switch (theCommand)
            {
                case CommandEnum.Aspirate:
                case CommandEnum.Dispense:
                    returnString = $"{timeStamp} {theCommand} {Debug_uL:F1} µL steps:{steps} sp:{speed} r:{ramp}";
                    break;
                case CommandEnum.Home:
                case CommandEnum.SetIdle:
                    returnString = $"{timeStamp} {theCommand} {theMotor}";
                    break;
                case CommandEnum.Speed:
                case CommandEnum.Ramp:
                    break;
                case CommandEnum.SetWashValve:
                    returnString = $"{timeStamp} {theCommand.ToString()} loading:{LoadingWashSyringe}";
                    break;
                case CommandEnum.MoveCannulaRelative:
                    returnString = $"{timeStamp} {theCommand} Motor: {theMotor} Dist.:{Distance} s:{speed} r:{ramp}";
                    break;
                case CommandEnum.MoveCannulaToCannulaSensor:
                    break;
                case CommandEnum.GetMotorPosition:
                    // dev compares the position with the encoder count scaled by 38.4. The product
                    // is a double, so the subtraction cannot wrap even when the encoder term is
                    // the larger one. Example: position 3840 with encoder 100 gives dev:0.0.
                    returnString = $"{timeStamp} {theCommand.ToString()} {theMotor} pos:{position} enc:{encoder} dev:{position - (encoder * 38.4):F1}";
                    break;
                case CommandEnum.StartMeasurement:
                case CommandEnum.GetMeasurement:
                    returnString = $"{timeStamp} {theCommand.ToString()} {NoOfReadings}";
                    break;
                case CommandEnum.RunWastePump:
                case CommandEnum.SetFan:
                    returnString = $"{timeStamp} {theCommand} speed: {speed}";
                    break;
                case CommandEnum.MixReagent:
                    returnString = $"{timeStamp} {theCommand} speed: {speed}, ramp: {ramp}, tilts: {tilts}";
                    break;
                case CommandEnum.SetWaveLength:
                    // Wavelength values other than UV and VIS print as Unknown.
                    returnString = $"{timeStamp} {theCommand.ToString()} LED: {theWavelength switch { WaveLength.UV => "UV", WaveLength.VIS => "VIS", _ => "Unknown" }}";
                    break;
            }
            return returnString;
        }
    }
}
