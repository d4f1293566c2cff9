using System;
using System.Threading;
using System.Text;
using System.Windows.Forms;
using MILEDEX.AdapterLibrary;
using MILEDEX.Commands;

namespace RennodexAdapter
{
    public class CoreAdapter : IHardwareAdapter
    {
        internal uint XPosition;
        internal uint ZPosition;
        internal uint SyrPosition;
        internal uint WashPosition;

        internal uint XEncoder;
        internal uint ZEncoder;
        internal uint SyrEncoder;
        internal uint WashEncoder;

        private const uint RACK_SPEED_DEFAULT = 300u;
        private const uint RACK_RAMP_DEFAULT = 6000u;
        private const uint MIX_SPEED_DEFAULT = 600u;
        private const uint MIX_RAMP_DEFAULT = 10000u;
        private const uint STEPSIZE_DEFAULT = 256u;

        private const String FIRMWARE_VERSION_CONTROLLER = "3.4";
        private const String FIRMWARE_VERSION_CONTROLLER_OLD = "3.3";

        private const String FIRMWARE_VERSION_STEPPER_MOTOR = "MSP version = 3.4\r\n";
        private const String FIRMWARE_VERSION_STEPPER_MOTOR_OLD = "MSP version = 3.3\r\n";

        private const String FIRMWARE_VERSION_DC_MOTOR = "RENNODEX API Version: 1.0.0.4\nMCU API Version: 1.0.0.4\r\nMCU Driver Version: 1.0.0.1\r\nFPGA VHDL Version: 0.0.1.2\r\n";

        public CoreAdapter()
        {
        }

        public const double TEMP_IN_VOLTAGE_FOR_0_VOLT = 0.0;
        public const double TEMP_IN_VOLTAGE_FOR_25_VOLT = 5.0;

        public const double DETECTOR_IN_VOLTAGE_FOR_5VOLTS = 2.480;
        public const double DETECTOR_IN_VOLTAGE_FOR_0VOLTS = 1.851;

        private int sleepTime;

        public uint ToTemperature(double aDouble)
        {
            // The result is in hundredths of a degree: an input of 1.0 gives (5 - 4.7037) *
            // -17.3518 + 80.7938 = 75.65, returned as 7565. Results below zero are clamped to 0 so
            // the uint cast cannot wrap.
            double max = Math.Round(((TEMP_IN_VOLTAGE_FOR_25_VOLT - 4.703703703703703 * aDouble) * -17.3518 + 80.7938) * 100);

            return max > 0 ? (uint)max : 0;
        }

        public uint FromDouble(double aDouble)
        {
            // This maps 0.125 to 1,500,000 counts and 2.5 to 3,000,000 counts, at 300,000 counts
            // per unit of output.
            return (uint)Math.Round((double)(300000 * 5 + (aDouble - 0.125) / 2.375 * (300000 * 5.0)));
        }

        public double DoubleFromDetector(uint counts)
        {
            // This is the inverse of the count scale: 1,500,000 counts gives 0 and 3,000,000
            // counts gives 5.
            return (counts / 300000.0 -5);
        }

        /// <summary>
        /// The ref argument is overwritten with the value rescaled to 0..5, so callers get both the
        /// counts and the scaled reading.
        /// </summary>
        public uint DetectorFromDouble(ref double aDouble)
        {
            // 1.851 V gives 1,500,000 counts and 2.480 V gives 3,000,000 counts. Inputs far enough
            // below 1.851 V go negative before the uint cast.
            uint counts = (uint)Math.Round((double)(300000 * 5 + (aDouble - DETECTOR_IN_VOLTAGE_FOR_0VOLTS) / (DETECTOR_IN_VOLTAGE_FOR_5VOLTS - DETECTOR_IN_VOLTAGE_FOR_0VOLTS) * (300000 * 5.0)));
            aDouble = (aDouble - DETECTOR_IN_VOLTAGE_FOR_0VOLTS) / (DETECTOR_IN_VOLTAGE_FOR_5VOLTS - DETECTOR_IN_VOLTAGE_FOR_0VOLTS) * 5;
            return counts;
        }

        public static double VoltFromADCounts(uint ADCounts)
        {
            // The calibration terms cancel, leaving (counts / 1,500,000 - 1) * 5: 3,000,000 counts
            // gives 5.0.
            return (((ADCounts / 1500000.0 - 1) * (DETECTOR_IN_VOLTAGE_FOR_5VOLTS - DETECTOR_IN_VOLTAGE_FOR_0VOLTS) + DETECTOR_IN_VOLTAGE_FOR_0VOLTS - DETECTOR_IN_VOLTAGE_FOR_0VOLTS) / (DETECTOR_IN_VOLTAGE_FOR_5VOLTS - DETECTOR_IN_VOLTAGE_FOR_0VOLTS) * 5);
        }

        public uint SetLCDBackLight(uint percentage)
        {
            return TalnoVex.RENNODEX_API.SetLCDBacklight(percentage);

        }

        public uint GetLCDBackLight(ref uint percentage)
        {
            return TalnoVex.RENNODEX_API.GetLCDBacklight(ref percentage);
        }

        /// <summary>
        /// Both holder positions start at uint.MaxValue until a position is stored.
        /// </summary>
        internal uint ReagentRackHolderPosition = 4294967295u;
        internal uint VialRackHolderPosition = 4294967295u;
        internal uint ReagentRackHolderEncoder, VialRackHolderEncoder;
        internal Boolean RackStepperMotor;
        internal Boolean vialRackHomed = false;
        internal Boolean reagentRackHomed = false;
        internal Boolean vialRackIsIdle = true;
        internal Boolean reagentRackIsIdle = true;

        /// <summary>
        /// For a motor without a case here, only the motor field is set and errorcode keeps its
        /// default.
        /// </summary>
        private GetMotorPositionCommand AskForStatus(Motors aMotor)
        {
            GetMotorPositionCommand gmpc = new GetMotorPositionCommand();
            gmpc.motor = aMotor;
            switch (aMotor)
            {
                case Motors.X: gmpc.errorcode = TalnoVex.RENNODEX_API.GetXStepMotor(ref gmpc.Encoder, ref gmpc.Position); break;
                case Motors.Z: gmpc.errorcode = TalnoVex.RENNODEX_API.GetZStepMotor(ref gmpc.Encoder, ref gmpc.Position); break;
                case Motors.ReagentRackHolder: gmpc.errorcode = TalnoVex.RENNODEX_API.GetReagentStepMotor(ref gmpc.Encoder, ref gmpc.Position); break;
                // The vial rack holder is read through the door stepper motor call.
                case Motors.VialRackHolder: gmpc.errorcode = TalnoVex.RENNODEX_API.GetDoorStepMotor(ref gmpc.Encoder, ref gmpc.Position); break;
                case Motors.Syringe: gmpc.errorcode = TalnoVex.RENNODEX_API.GetSyrStepMotor(ref gmpc.Encoder, ref gmpc.Position); break;
                case Motors.Wash: gmpc.errorcode = TalnoVex.RENNODEX_API.GetWashStepMotor(ref gmpc.Encoder, ref gmpc.Position); break;
            }
            return gmpc;
        }

        private const int MAX_DEVIATION_FOR_RACK_IN_ANALYSIS_POSITION = 10;
        private Boolean CheckReagentHome(ref MoveRackCommand g)
        {
            uint RackPosition = 0x00u;

            // If the input read fails, the sensor word is treated as all zero, and homing goes
            // ahead.
            if (TalnoVex.RENNODEX_API.GetBinaryIn(ref RackPosition) > 0)
                RackPosition = 0x00u;

            // Homing runs only when none of the RACK_NOT_OK_PATTERN bits are set. Otherwise the
            // rack is reported as homed with errorcode 0 and no motor is moved.
            if ((RackPosition & Parameters.RACK_NOT_OK_PATTERN) == 0x00u)
            {
                g.errorcode = TalnoVex.RENNODEX_API.GoToHomeReagent(g.Speed, g.Ramp, STEPSIZE_DEFAULT);
                if (g.errorcode == 0)
                {
                    this.reagentRackHomed = true;
                    // A successful home start marks the rack busy.
                    this.reagentRackIsIdle = false;
                }
                else
                    this.reagentRackHomed = false;
            }
            else
            {
                this.reagentRackHomed = true;
                g.errorcode = 0x00u;
            }
            // MethodNo is set on every path, including when the homing call failed.
            g.MethodNo = 0x36;
            return this.reagentRackHomed;
        }

        private Boolean CheckVialHome(ref MoveRackCommand g)
        {
            uint RackPosition = 0x00u;

            if (TalnoVex.RENNODEX_API.GetBinaryIn(ref RackPosition) > 0)
                RackPosition = 0x00u;

            if ((RackPosition & Parameters.RACK_NOT_OK_PATTERN) == 0x00u)
            {
                g.errorcode = TalnoVex.RENNODEX_API.GoToHomeDoor(g.Speed, g.Ramp, STEPSIZE_DEFAULT);
                if (g.errorcode == 0)
                {
                    this.vialRackHomed = true;
                    this.vialRackIsIdle = false;
                }
                else
                    this.vialRackHomed = false;
            }
            else
            {
                this.vialRackHomed = true;
                g.errorcode = 0x00u;
            }
            // This is the vial counterpart of CheckReagentHome and is tagged 0x37.
            g.MethodNo = 0x37;
            return this.vialRackHomed;
        }

        private bool PositionError(int newPosition, uint refPosition)
        {
            // Any difference at all counts as an error. The int minus uint is evaluated as a long,
            // so it cannot wrap.
            if (Math.Abs(newPosition - refPosition) > 0)
            { return true; }
            else
            { return false; }
        }

        private ManualResetEvent initializationSemaphore = new ManualResetEvent(true);
        private object OnlyOneStepperMotorAtTheTimeConstraint = new object();

        public uint sampleFactor = 1000;

        private uint EncoderDiff(uint Position, uint Encoder)
        {
            // This expects 38.4 steps per encoder count and returns 11 when the position strays
            // more than 512 steps: encoder 100 allows positions 3328 to 4352.
            if (Math.Abs(Position - 38.4 * Encoder) > 512.0) return 11;
            else return 0;
        }
    }

}
