// Stands in for: the machine behind the workstation end of the command tunnel (see Program.cs). It
// keeps its own state - motor positions in microsteps (home is 0, the encoder counts 38.4 microsteps),
// rack positions, light source, wash bin, the liquid path and cell (InstrumentBoard/LiquidPath.cs) - runs
// each command on it and answers with errorcode 0.
using System;
using MILEDEX.AdapterLibrary;
using MILEDEX.Commands;
using MILEDEX.Common;
using InstrumentBoard;

namespace RemoteTunnelHost
{
    internal class Workstation
    {
        const long CANNULA_SENSOR_Z = 100000;   // microsteps below the Z top where the cannula sensor answers
        readonly long[] position = new long[6]; // by Motors
        readonly uint[] rackPosition = new uint[7]; // by UpdateStepperMotorPositionCommand.MotorPosition
        WavelengthNames wavelength;
        long washBin;                           // microsteps of the wash syringe dispensed into the wash bin
        bool valveToRinseContainer;
        readonly LiquidPath path = new LiquidPath();
        readonly DateTime start = DateTime.Now;
        long Ms => (long)(DateTime.Now - start).TotalMilliseconds;

        static Motors MotorOf(MovementDirection d) =>
            d == MovementDirection.DirectionX ? Motors.DirectionXMotor :
            d == MovementDirection.DirectionZ ? Motors.DirectionZMotor :
            d == MovementDirection.DirectionReaMotor ? Motors.ReagentHolderMotor : Motors.VialHolderMotor;

        static Motors MotorOf(SyringeMotor s) => s == SyringeMotor.pipettingSyringe ? Motors.PipettingSyringeMotor : Motors.WashSyringeMotor;

        void Move(Motors m, long microsteps, uint speed = 0)
        {
            long before = position[(int)m];
            position[(int)m] = Math.Max(0, before + microsteps);
            if (m == Motors.WashSyringeMotor && position[(int)m] < before)
            {
                washBin += before - position[(int)m];
                if (!valveToRinseContainer) path.Flush(); // a rinse through the cannula
            }
            if (m == Motors.PipettingSyringeMotor && position[(int)m] != before)
                path.Pump(Ms, position[(int)m] - before, speed, Liquid.At(position[(int)Motors.DirectionXMotor], position[(int)Motors.ReagentHolderMotor],
                    position[(int)Motors.DirectionZMotor] >= CANNULA_SENSOR_Z, vial => true));
        }

        uint Inputs()
        {
            uint bits = Parameters.WASH_BOTTLE_PATTERN | Parameters.WASTE_BOTTLE_PATTERN;
            if (position[(int)Motors.DirectionXMotor] == 0) bits |= Parameters.X_HOME_POSITION_PATTERN;
            if (position[(int)Motors.DirectionZMotor] == 0) bits |= Parameters.Z_TOP_POSITION_PATTERN;
            if (position[(int)Motors.DirectionZMotor] >= CANNULA_SENSOR_Z) bits |= Parameters.CANNULA_SENSOR_PATTERN;
            if (position[(int)Motors.ReagentHolderMotor] == 0) bits |= Parameters.REAGENT_HOME_POSITION_PATTERN;
            if (position[(int)Motors.VialHolderMotor] == 0) bits |= Parameters.VIAL_HOME_POSITION_PATTERN;
            if (position[(int)Motors.PipettingSyringeMotor] == 0) bits |= Parameters.SYRINGE_HOME_POSITION_PATTERN;
            if (position[(int)Motors.WashSyringeMotor] == 0) bits |= Parameters.WASH_HOME_POSITION_PATTERN;
            if (washBin == 0) bits |= Parameters.WASHBIN_EMPTY_PATTERN;
            return bits;
        }

        /// <summary>Counts as the instrument gives them: 1,500,000 for 0 V, 300,000 per volt.</summary>
        uint Reading(MeasurementSource source, long time)
        {
            switch (source)
            {
                case MeasurementSource.detector_signal_sensor: // above the dark level, the light the cell lets through
                    return 1616852u + (uint)((wavelength == WavelengthNames.WavelengthVIS ? 1083148 : wavelength == WavelengthNames.WavelengthUV ? 783148 : 0) * Math.Pow(10, -path.Absorbance(time) / 1000));
                case MeasurementSource.detector_temperature_sensor:
                case MeasurementSource.chassis_temperature_sensor: return 3700;  // hundredths of a degree
                case MeasurementSource.voltage_5: return 3000000;
                case MeasurementSource.voltage_24: return 1500000 + 24 * 300000 / 10; // through a 1:10 divider
                case MeasurementSource.voltage_reference: return 1500000 + 125 * 3000;
                default: return 1500000;
            }
        }

        internal void Run(Command aCommand)
        {
            switch (aCommand)
            {
                case InitializeCommand c:
                    if (c is InitializeCommandRackStepper r)
                    {
                        rackPosition[1] = r.reagentMixPosition; rackPosition[2] = r.reagentAnalysisPosition;
                        rackPosition[3] = r.reagentLoadPosition; rackPosition[4] = r.vialAnalysisPosition;
                        rackPosition[5] = r.vialLoadPosition; rackPosition[6] = r.vialLockPosition;
                    }
                    Array.Clear(position, 0, position.Length);
                    break;
                case UpdateStepperMotorPositionCommand c: rackPosition[(int)c.MotorPositionToChange] = c.NewValue; break;
                case GetVersionCommand c:
                    Version v = typeof(Workstation).Assembly.GetName().Version;
                    ushort[] version = { (ushort)v.Major, (ushort)v.Minor, (ushort)v.Build, (ushort)v.Revision, 3, 4 };
                    version.CopyTo(c.HardwareVersion, 0);
                    break;
                case GetBinaryInCommand c: c.ValuePattern = Inputs(); break;
                case GetVialStatusCommand c: c.StatusPattern = Inputs(); break;
                case GetMotorPositionCommand c:
                    c.Position = (uint)position[(int)c.motor];
                    c.Encoder = (uint)Math.Round(position[(int)c.motor] / 38.4);
                    break;
                case GetMeasurementCommand c: // taken, 125 ms apart, up to now (Program waits out a detector series)
                    for (int i = 0; i < c.Values.Length; i++)
                    {
                        c.Times[i] = (uint)(Ms - (c.Values.Length - 1 - i) * 125);
                        c.Values[i] = Reading(c.theMeasurementSource, c.Times[i]);
                    }
                    break;
                case SetWavelengthCommand c:
                    wavelength = c.theWavelength;
                    path.Wavelength = wavelength == WavelengthNames.WavelengthVIS ? 1 : wavelength == WavelengthNames.WavelengthUV ? 2 : 0;
                    break;
                case SetWashValveCommand c: valveToRinseContainer = c.loadingWashSyringe; break;
                case GoToHomeCannulaCommand c: position[(int)MotorOf(c.direction)] = 0; break;
                case MoveCannulaRelativeCommand c: Move(MotorOf(c.direction), c.Distance); break;
                case MoveCannulaToCannulaSensorCommand c: position[(int)Motors.DirectionZMotor] = CANNULA_SENSOR_Z + c.Distance; break;
                case GoToHomeSyringeCommand c: Move(MotorOf(c.theSyringeMotor), -position[(int)MotorOf(c.theSyringeMotor)], c.Speed); break;
                case AspirateCommand c: Move(MotorOf(c.theSyringeMotor), c.Steps, c.Speed); break;
                case DispenseCommand c: Move(MotorOf(c.theSyringeMotor), -c.Steps, c.Speed); break;
                case MoveRackCommand c:
                    bool reagent = c.RackNo == 1;
                    int slot = c.theRackPosition == RackPosition_enum.mix_position ? 1 :
                               c.theRackPosition == RackPosition_enum.analysis_position ? (reagent ? 2 : 4) :
                               c.theRackPosition == RackPosition_enum.load_position ? (reagent ? 3 : 5) : 6;
                    position[(int)(reagent ? Motors.ReagentHolderMotor : Motors.VialHolderMotor)] = rackPosition[slot];
                    break;
                case RunWastePumpCommand _:
                case RunWastePumpCommandWithoutCheck _: washBin = 0; break;
                // Reset, Abort, Calibrate, ConfigMeasure, SetFan, MotorSetIdle and
                // MixReagent (out and back) leave the state as it is.
            }
            aCommand.errorcode = Command.NO_ERROR;
        }
    }
}
