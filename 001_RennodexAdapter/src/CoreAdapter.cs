/*
 * Runs an instrument's motors, pumps, light and sensors by turning MILEDEX Command objects into
 * calls on TalnoVex.RENNODEX_API. RunCommand is the single entry point: it waits while an
 * initialisation is in progress, handles non-motor commands itself, and hands every other command
 * to RunMotorCommand under one lock. Motor moves convert microstep distances into whole steps,
 * move relatively, then read the motor back through AskForStatus and CheckPosition. Rack moves
 * depend on homed and idle flags kept on this instance and on rack positions stored on
 * RENNODEX_API, which initialisation and UpdateStepperMotorPositionCommand set. Measurements are
 * converted from volts to unsigned counts by the conversion methods near the top.
 */
using System;
using System.Threading;
using System.Text;
using System.Windows.Forms;
using MILEDEX.AdapterLibrary;
using MILEDEX.Commands;

namespace RennodexAdapter
{
    /// <summary>
    /// Each instance keeps its own rack flags, lock, initialisation event and measurement interval,
    /// so commands for one instrument should go through one instance.
    /// </summary>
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

        /// <summary>
        /// The rack and mix defaults apply only when a MoveRackCommand or MixReagentCommand carries
        /// 0 for Speed or Ramp. STEPSIZE_DEFAULT is the number of microsteps per whole step; it is
        /// passed with every home and move call and used by WholeSteps.
        /// </summary>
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

        /// <summary>
        /// Worked example: an input of 1.0 gives (5 − 4.7037) · −17.3518 + 80.7938 ≈ 75.6525, and
        /// ×100 rounds to 7565. An input of 0 gives about −596.5, and any result at or below 0 is
        /// clamped to 0.
        /// </summary>
        public uint ToTemperature(double aDouble)
        {
            double max = Math.Round(((TEMP_IN_VOLTAGE_FOR_25_VOLT - 4.703703703703703 * aDouble) * -17.3518 + 80.7938) * 100);

            return max > 0 ? (uint)max : 0;
        }

        /// <summary>
        /// Maps 0.125 to 1,500,000 counts and 2.5 to 3,000,000, so each 2.375 above 0.125 adds
        /// 1,500,000 counts. For example, 0 gives 1,500,000 − 78,947.4, which rounds to 1,421,053.
        /// </summary>
        public uint FromDouble(double aDouble)
        {
            return (uint)Math.Round((double)(300000 * 5 + (aDouble - 0.125) / 2.375 * (300000 * 5.0)));
        }

        /// <summary>
        /// This is the inverse of the count scale produced by DetectorFromDouble: 1,500,000 counts
        /// give 0 and 3,000,000 counts give 5.
        /// </summary>
        public double DoubleFromDetector(uint counts)
        {
            return (counts / 300000.0 -5);
        }

        /// <summary>
        /// The detector reading of 1.851 maps to 1,500,000 counts and 2.480 maps to 3,000,000. The
        /// ref argument is also rewritten onto a 0–5 scale on the same line, so 2.480 becomes 5,
        /// which matches DoubleFromDetector(3,000,000).
        /// </summary>
        public uint DetectorFromDouble(ref double aDouble)
        {
            uint counts = (uint)Math.Round((double)(300000 * 5 + (aDouble - DETECTOR_IN_VOLTAGE_FOR_0VOLTS) / (DETECTOR_IN_VOLTAGE_FOR_5VOLTS - DETECTOR_IN_VOLTAGE_FOR_0VOLTS) * (300000 * 5.0)));
            aDouble = (aDouble - DETECTOR_IN_VOLTAGE_FOR_0VOLTS) / (DETECTOR_IN_VOLTAGE_FOR_5VOLTS - DETECTOR_IN_VOLTAGE_FOR_0VOLTS) * 5;
            return counts;
        }

        /// <summary>
        /// The DETECTOR_IN_VOLTAGE_FOR_0VOLTS terms cancel and the span is divided back out, so the
        /// result is (ADCounts / 1,500,000 − 1) · 5, the same as DoubleFromDetector. For example,
        /// 3,000,000 gives 5.
        /// </summary>
        public static double VoltFromADCounts(uint ADCounts)
        {
            return (((ADCounts / 1500000.0 - 1) * (DETECTOR_IN_VOLTAGE_FOR_5VOLTS - DETECTOR_IN_VOLTAGE_FOR_0VOLTS) + DETECTOR_IN_VOLTAGE_FOR_0VOLTS - DETECTOR_IN_VOLTAGE_FOR_0VOLTS) / (DETECTOR_IN_VOLTAGE_FOR_5VOLTS - DETECTOR_IN_VOLTAGE_FOR_0VOLTS) * 5);
        }

        /// <summary>
        /// Both backlight methods pass straight through to the API and return its code.
        /// GetLCDBackLight fills percentage by reference.
        /// </summary>
        public uint SetLCDBackLight(uint percentage)
        {
            return TalnoVex.RENNODEX_API.SetLCDBacklight(percentage);

        }

        public uint GetLCDBackLight(ref uint percentage)
        {
            return TalnoVex.RENNODEX_API.GetLCDBacklight(ref percentage);
        }

        internal uint ReagentRackHolderPosition = 4294967295u;
        internal uint VialRackHolderPosition = 4294967295u;
        internal uint ReagentRackHolderEncoder, VialRackHolderEncoder;
        internal Boolean RackStepperMotor;
        /// <summary>
        /// The homed and idle flags drive MoveRackCommand: a rack that is idle or not homed is
        /// homed before it moves. Homing clears idle, idling sets it, and InitializeCommand clears
        /// both homed flags.
        /// </summary>
        internal Boolean vialRackHomed = false;
        internal Boolean reagentRackHomed = false;
        internal Boolean vialRackIsIdle = true;
        internal Boolean reagentRackIsIdle = true;

        /// <summary>
        /// The returned command carries the API's error code together with the encoder and position
        /// read by reference. A motor that matches none of these cases leaves all three as the new
        /// object holds them.
        /// </summary>
        private GetMotorPositionCommand AskForStatus(Motors aMotor)
        {
            GetMotorPositionCommand gmpc = new GetMotorPositionCommand();
            gmpc.motor = aMotor;
            switch (aMotor)
            {
                case Motors.DirectionXMotor: gmpc.errorcode = TalnoVex.RENNODEX_API.GetXStepMotor(ref gmpc.Encoder, ref gmpc.Position); break;
                case Motors.DirectionZMotor: gmpc.errorcode = TalnoVex.RENNODEX_API.GetZStepMotor(ref gmpc.Encoder, ref gmpc.Position); break;
                case Motors.ReagentHolderMotor: gmpc.errorcode = TalnoVex.RENNODEX_API.GetReagentStepMotor(ref gmpc.Encoder, ref gmpc.Position); break;
                case Motors.VialHolderMotor: gmpc.errorcode = TalnoVex.RENNODEX_API.GetDoorStepMotor(ref gmpc.Encoder, ref gmpc.Position); break;
                case Motors.PipettingSyringeMotor: gmpc.errorcode = TalnoVex.RENNODEX_API.GetSyrStepMotor(ref gmpc.Encoder, ref gmpc.Position); break;
                case Motors.WashSyringeMotor: gmpc.errorcode = TalnoVex.RENNODEX_API.GetWashStepMotor(ref gmpc.Encoder, ref gmpc.Position); break;
            }
            return gmpc;
        }

        private const int MAX_DEVIATION_FOR_RACK_IN_ANALYSIS_POSITION = 10;
        /// <summary>
        /// When none of the RACK_NOT_OK_PATTERN bits are set, the reagent rack is homed with the
        /// command's Speed and Ramp. When any of those bits is set, no move is made, the rack
        /// counts as homed and the error code is 0. MethodNo 0x36 stays on the command if
        /// MoveRackCommand stops here.
        /// </summary>
        private Boolean CheckReagentHome(ref MoveRackCommand g)
        {
            uint RackPosition = 0x00u;

            // If the input read fails, the pattern is treated as 0, which leads into the homing
            // branch.
            if (TalnoVex.RENNODEX_API.GetBinaryIn(ref RackPosition) > 0)
                RackPosition = 0x00u;

            if ((RackPosition & Parameters.RACK_NOT_OK_PATTERN) == 0x00u)
            {
                g.errorcode = TalnoVex.RENNODEX_API.GoToHomeReagent(g.Speed, g.Ramp, STEPSIZE_DEFAULT);
                if (g.errorcode == 0)
                {
                    this.reagentRackHomed = true;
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
            g.MethodNo = 0x36;
            return this.reagentRackHomed;
        }

        /// <summary>
        /// Works like CheckReagentHome but homes the door (vial holder) motor, sets the vial flags
        /// and uses MethodNo 0x37.
        /// </summary>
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
            g.MethodNo = 0x37;
            return this.vialRackHomed;
        }

        /// <summary>
        /// int minus uint is evaluated as long, so any difference at all, even one microstep,
        /// counts as an error.
        /// </summary>
        private bool PositionError(int newPosition, uint refPosition)
        {
            if (Math.Abs(newPosition - refPosition) > 0)
            { return true; }
            else
            { return false; }
        }

        /// <summary>
        /// The event starts signalled, so commands pass freely until an InitializeCommand resets
        /// it; the finally block signals it again even if Initialize throws.
        /// </summary>
        private ManualResetEvent initializationSemaphore = new ManualResetEvent(true);
        /// <summary>
        /// Guards RunMotorCommand so that only one motor command runs at a time.
        /// </summary>
        private object OnlyOneStepperMotorAtTheTimeConstraint = new object();

        public uint sampleFactor = 1000;

        /// <summary>
        /// The position is compared with 38.4 times the encoder count, with a tolerance of 512 (two
        /// whole steps of 256). For example, position 3840 with encoder 90 differs by 384 and
        /// returns 0, while encoder 80 differs by 768 and returns 11.
        /// </summary>
        private uint EncoderDiff(uint Position, uint Encoder)
        {
            if (Math.Abs(Position - 38.4 * Encoder) > 512.0) return 11;
            else return 0;
        }

        /// <summary>
        /// Runs one command on the instrument through RENNODEX_API: errorcode gets the API's return
        /// code (0 = OK), MethodNo the number of the method carried out, and the command's result
        /// fields are filled. Commands wait while an initialisation runs; motor commands run one at
        /// a time.
        /// </summary>
        public void RunCommand(Command aCommand)
        {
            // Every command, including another InitializeCommand, blocks here while an
            // initialisation is running.
            initializationSemaphore.WaitOne();
            switch (aCommand)
            {
                case InitializeCommand c:
                    initializationSemaphore.Reset();
                    try
                    {
                        // Only the rack-stepper variant carries rack positions; a plain
                        // InitializeCommand keeps the ones already stored.
                        if (c is InitializeCommandRackStepper r)
                        {
                            TalnoVex.RENNODEX_API.reagentMixPosition = r.reagentMixPosition;
                            TalnoVex.RENNODEX_API.reagentAnalysisPosition = r.reagentAnalysisPosition;
                            TalnoVex.RENNODEX_API.reagentLoadPosition = r.reagentLoadPosition;
                            TalnoVex.RENNODEX_API.vialAnalysisPosition = r.vialAnalysisPosition;
                            TalnoVex.RENNODEX_API.vialLoadPosition = r.vialLoadPosition;
                            TalnoVex.RENNODEX_API.vialLockPosition = r.vialLockPosition;
                        }
                        // After initialisation both racks must be homed again before their next
                        // MoveRackCommand.
                        reagentRackHomed = vialRackHomed = false;
                        c.MethodNo = 0x01;
                        c.errorcode = TalnoVex.RENNODEX_API.Initialize();
                    }
                    finally
                    {
                        initializationSemaphore.Set();
                    }
                    break;
                case ResetCommand c: c.MethodNo = 0x02; c.errorcode = TalnoVex.RENNODEX_API.Reset(); break;
                // 0x6F: every motor (1 X, 2 Z, 4 syringe, 8 wash, 32 reagent, 64 door).
                case AbortCommand c: c.MethodNo = 0x03; c.errorcode = TalnoVex.RENNODEX_API.Abort(0x6Fu); break;
                case CalibrateCommand c: c.MethodNo = 0x04; c.errorcode = TalnoVex.RENNODEX_API.Calibrate(); break;
                case GetVersionCommand c: c.MethodNo = 0x05; c.errorcode = TalnoVex.RENNODEX_API.GetVersion(ref c.HardwareVersion); break;
                // Stores the interval that Measure sleeps between non-detector readings; until
                // this command runs, sleepTime is 0.
                case ConfigMeasureCommand c: c.MethodNo = 0x06; sleepTime = (int)c.TimeSlot; c.errorcode = Command.NO_ERROR; break;
                case UpdateStepperMotorPositionCommand c:
                    c.MethodNo = 0x07;
                    c.errorcode = Command.NO_ERROR;
                    switch (c.MotorPositionToChange)
                    {
                        case UpdateStepperMotorPositionCommand.MotorPosition.reagentMixPosition: TalnoVex.RENNODEX_API.reagentMixPosition = c.NewValue; break;
                        case UpdateStepperMotorPositionCommand.MotorPosition.reagentAnalysisPosition: TalnoVex.RENNODEX_API.reagentAnalysisPosition = c.NewValue; break;
                        case UpdateStepperMotorPositionCommand.MotorPosition.reagentLoadPosition: TalnoVex.RENNODEX_API.reagentLoadPosition = c.NewValue; break;
                        case UpdateStepperMotorPositionCommand.MotorPosition.vialAnalysisPosition: TalnoVex.RENNODEX_API.vialAnalysisPosition = c.NewValue; break;
                        case UpdateStepperMotorPositionCommand.MotorPosition.vialLoadPosition: TalnoVex.RENNODEX_API.vialLoadPosition = c.NewValue; break;
                        case UpdateStepperMotorPositionCommand.MotorPosition.vialLockPosition: TalnoVex.RENNODEX_API.vialLockPosition = c.NewValue; break;
                        // An unknown position name is reported as out of range and changes
                        // nothing.
                        default: c.errorcode = Command.PARAMETERS_OUT_OF_RANGE; break;
                    }
                    break;
                case GetBinaryInCommand c: c.MethodNo = 0x50; c.errorcode = TalnoVex.RENNODEX_API.GetBinaryIn(ref c.ValuePattern); break;
                case GetVialStatusCommand c: c.MethodNo = 0x51; c.errorcode = TalnoVex.RENNODEX_API.GetBinaryIn(ref c.StatusPattern); break;
                // The MethodNo encodes the source, for example 0x60 plus the source's enum value.
                case GetMeasurementCommand c: c.MethodNo = 0x60 + (uint)c.theMeasurementSource; c.errorcode = Measure(c); break;
                // LED bits: 1 visual, 2 UV; black lights neither.
                case SetWavelengthCommand c:
                    c.MethodNo = 0x70;
                    c.errorcode = TalnoVex.RENNODEX_API.SetWaveLength(c.theWavelength == WavelengthNames.WavelengthVIS ? 1u : c.theWavelength == WavelengthNames.WavelengthUV ? 2u : 0u);
                    break;
                case SetFanCommand c: c.MethodNo = 0x71; c.errorcode = TalnoVex.RENNODEX_API.SetFan(c.Speed); break;
                case SetWashValveCommand c: c.MethodNo = 0x72; c.errorcode = TalnoVex.RENNODEX_API.SetMagneticValve(c.loadingWashSyringe); break;
                // The pump runs until the wash bin reads empty, at most Ramp milliseconds.
                case RunWastePumpCommand c: c.MethodNo = 0x73; c.errorcode = TalnoVex.RENNODEX_API.RunWastePump(0, c.Speed, c.Ramp, 0); break;
                // The pump runs Ramp milliseconds without looking at the wash bin.
                case RunWastePumpCommandWithoutCheck c: c.MethodNo = 0x74; c.errorcode = TalnoVex.RENNODEX_API.RunWastePump(0, c.Speed, c.Ramp, (int)c.Ramp); break;
                default:
                    // Every command not handled above, including unknown ones, goes to
                    // RunMotorCommand under the lock, and unknown ones come back with
                    // APPLICATION_ERROR.
                    lock (OnlyOneStepperMotorAtTheTimeConstraint)
                        RunMotorCommand(aCommand);
                    break;
            }
        }

        private void RunMotorCommand(Command aCommand)
        {
            switch (aCommand)
            {
                // MethodNo is set after Assign, so whatever Assign copies, it ends as 0x40 plus
                // the motor's value.
                case GetMotorPositionCommand c: c.Assign(AskForStatus(c.motor)); c.MethodNo = 0x40 + (uint)c.motor; break;
                case GoToHomeCannulaCommand c:
                {
                    Motors motor = MotorOf(c.direction);
                    c.MethodNo = 0x10 + (uint)motor;
                    c.errorcode = GoToHome(motor, c.Speed, c.Ramp);
                    if (c.errorcode == Command.NO_ERROR)
                        c.errorcode = CheckPosition(motor, -1);
                    if (motor == Motors.ReagentHolderMotor)
                    { reagentRackHomed = c.errorcode == Command.NO_ERROR; reagentRackIsIdle = false; }
                    if (motor == Motors.VialHolderMotor)
                    { vialRackHomed = c.errorcode == Command.NO_ERROR; vialRackIsIdle = false; }
                    break;
                }
                case MoveCannulaRelativeCommand c:
                {
                    Motors motor = MotorOf(c.direction);
                    // The position is read before the move so the expected end position can be
                    // worked out. If this read fails, its error is returned and no move is made.
                    GetMotorPositionCommand before = AskForStatus(motor);
                    c.MethodNo = 0x20 + (uint)motor;
                    c.errorcode = before.errorcode;
                    if (c.errorcode == Command.NO_ERROR)
                        c.errorcode = MoveRelative(motor, WholeSteps(c.Distance), c.Speed, c.Ramp);
                    if (c.errorcode == Command.NO_ERROR)
                        c.errorcode = CheckPosition(motor, before.Position + WholeSteps(c.Distance) * STEPSIZE_DEFAULT);
                    // The door is set idle whenever SetHatchIdle is true, even after a failed
                    // move, and SetIdleDoor's return value is not kept.
                    if (c.SetHatchIdle)
                    {
                        TalnoVex.RENNODEX_API.SetIdleDoor();
                        vialRackIsIdle = true;
                    }
                    break;
                }
                // Z goes down until the cannula sensor answers, then Distance microsteps further.
                case MoveCannulaToCannulaSensorCommand c:
                    c.MethodNo = 0x28;
                    c.errorcode = TalnoVex.RENNODEX_API.MoveZRelativeCannula(c.Speed, c.Ramp, STEPSIZE_DEFAULT);
                    // A Distance of 0 or less makes no further move after the sensor stop; the
                    // final check compares only the encoder.
                    if (c.errorcode == Command.NO_ERROR && c.Distance > 0)
                        c.errorcode = MoveRelative(Motors.DirectionZMotor, WholeSteps(c.Distance), c.Speed, c.Ramp);
                    if (c.errorcode == Command.NO_ERROR)
                        c.errorcode = CheckPosition(Motors.DirectionZMotor, -1);
                    break;
                // Home is the empty syringe; aspirating moves away from it, dispensing back.
                case GoToHomeSyringeCommand c:
                    // Syringe homing, aspirating and dispensing are not followed by CheckPosition,
                    // so only the move call's own error code is returned.
                    c.MethodNo = 0x10 + (uint)MotorOf(c.theSyringeMotor);
                    c.errorcode = GoToHome(MotorOf(c.theSyringeMotor), c.Speed, c.Ramp);
                    break;
                case AspirateCommand c:
                    c.MethodNo = 0x20 + (uint)MotorOf(c.theSyringeMotor);
                    c.errorcode = MoveRelative(MotorOf(c.theSyringeMotor), WholeSteps(c.Steps), c.Speed, c.Ramp);
                    break;
                case DispenseCommand c:
                    c.MethodNo = 0x20 + (uint)MotorOf(c.theSyringeMotor);
                    c.errorcode = MoveRelative(MotorOf(c.theSyringeMotor), -WholeSteps(c.Steps), c.Speed, c.Ramp);
                    break;
                case MotorSetIdleCommand c:
                    c.MethodNo = 0x30 + (uint)c.motor;
                    // The rack idle flags are set even when SetIdle returns an error.
                    c.errorcode = SetIdle(c.motor);
                    if (c.motor == Motors.ReagentHolderMotor)
                        reagentRackIsIdle = true;
                    if (c.motor == Motors.VialHolderMotor)
                        vialRackIsIdle = true;
                    break;
                // Each tilt rocks the reagent holder out by the distance between its mix and
                // analysis positions and back.
                case MixReagentCommand c:
                {
                    uint speed = c.Speed > 0 ? c.Speed : MIX_SPEED_DEFAULT;
                    uint ramp = c.Ramp > 0 ? c.Ramp : MIX_RAMP_DEFAULT;
                    // For example, a mix position of 5120 and an analysis position of 2560 give
                    // 2560 microsteps, or 10 whole steps.
                    long amplitude = WholeSteps(Math.Abs((long)TalnoVex.RENNODEX_API.reagentMixPosition - TalnoVex.RENNODEX_API.reagentAnalysisPosition));
                    c.MethodNo = 0x3A;
                    c.errorcode = Command.NO_ERROR;
                    // Each tilt is two moves, +amplitude then −amplitude, so 3 tilts make 6 moves;
                    // the loop stops at the first error. Zero tilts moves nothing and returns
                    // NO_ERROR.
                    for (uint i = 0; i < 2 * c.Tilts && c.errorcode == Command.NO_ERROR; i++)
                        c.errorcode = MoveRelative(Motors.ReagentHolderMotor, i % 2 == 0 ? amplitude : -amplitude, speed, ramp);
                    break;
                }
                // RackNo 1 is the reagent rack, 2 the vial rack; an idle or unhomed rack is homed
                // first.
                case MoveRackCommand c:
                {
                    // Any RackNo other than 1 is treated as the vial rack.
                    bool reagent = c.RackNo == 1;
                    Motors motor = reagent ? Motors.ReagentHolderMotor : Motors.VialHolderMotor;
                    long target = RackTarget(reagent, c.theRackPosition);
                    // The defaults are written back into the command so that CheckReagentHome and
                    // CheckVialHome home with the same speed and ramp.
                    if (c.Speed == 0)
                        c.Speed = RACK_SPEED_DEFAULT;
                    if (c.Ramp == 0)
                        c.Ramp = RACK_RAMP_DEFAULT;
                    c.MethodNo = reagent ? 0x38u : 0x39u;
                    // RackTarget gives −1 for combinations that do not exist (mix for the vial
                    // rack, lock for the reagent rack), and these are rejected before any motion.
                    if (target < 0)
                    {
                        c.errorcode = Command.PARAMETERS_OUT_OF_RANGE;
                        break;
                    }
                    // The loop stops here only when homing was attempted and failed; the command
                    // then keeps the homing MethodNo and error code.
                    if (reagent ? (reagentRackIsIdle || !reagentRackHomed) && !CheckReagentHome(ref c)
                                : (vialRackIsIdle || !vialRackHomed) && !CheckVialHome(ref c))
                        break;
                    // The position is read after any homing, so the steps are counted from where
                    // the rack actually is.
                    GetMotorPositionCommand before = AskForStatus(motor);
                    // For example, a target of 10300 from position 5120 is 5180 microsteps, which
                    // rounds to 20 steps, so CheckPosition expects 10240, not 10300.
                    long steps = WholeSteps(target - before.Position);
                    c.MethodNo = reagent ? 0x38u : 0x39u;
                    c.errorcode = before.errorcode;
                    if (c.errorcode == Command.NO_ERROR)
                        c.errorcode = MoveRelative(motor, steps, c.Speed, c.Ramp);
                    if (c.errorcode == Command.NO_ERROR)
                        c.errorcode = CheckPosition(motor, before.Position + steps * STEPSIZE_DEFAULT);
                    break;
                }
                default:
                    // RunCommand routes every command it does not handle itself to this method, so
                    // unknown command types end here.
                    aCommand.errorcode = Command.APPLICATION_ERROR;
                    break;
            }
        }

        /// <summary>
        /// Load and analysis positions exist for both racks; mix exists only for the reagent rack
        /// and lock only for the vial rack. Every other combination returns −1.
        /// </summary>
        private static long RackTarget(bool reagent, MILEDEX.Common.RackPosition_enum position)
        {
            switch (position)
            {
                case MILEDEX.Common.RackPosition_enum.load_position: return reagent ? TalnoVex.RENNODEX_API.reagentLoadPosition : TalnoVex.RENNODEX_API.vialLoadPosition;
                case MILEDEX.Common.RackPosition_enum.analysis_position: return reagent ? TalnoVex.RENNODEX_API.reagentAnalysisPosition : TalnoVex.RENNODEX_API.vialAnalysisPosition;
                case MILEDEX.Common.RackPosition_enum.mix_position when reagent: return TalnoVex.RENNODEX_API.reagentMixPosition;
                case MILEDEX.Common.RackPosition_enum.lock_position when !reagent: return TalnoVex.RENNODEX_API.vialLockPosition;
                default: return -1;
            }
        }

        /// <summary>
        /// Reads the motor back after a move: MOVERELATIVE_DEVIATION_BUG when it is not at the
        /// expected position (none expected below 0), else EncoderDiff's verdict.
        /// </summary>
        private uint CheckPosition(Motors aMotor, long expectedPosition)
        {
            GetMotorPositionCommand status = AskForStatus(aMotor);
            if (status.errorcode != Command.NO_ERROR)
                return status.errorcode;
            // (int)expectedPosition is compared with the read-back position exactly, through
            // PositionError; when the position matches, the encoder check decides the result.
            if (expectedPosition >= 0 && PositionError((int)expectedPosition, status.Position))
                return Command.MOVERELATIVE_DEVIATION_BUG;
            return EncoderDiff(status.Position, status.Encoder);
        }

        /// <summary>
        /// The detector signal comes as a series in one call; the other sources are read once per
        /// reading, sleepTime (ConfigMeasureCommand's TimeSlot) apart. Volts become counts: the
        /// detector through DetectorFromDouble, voltages through FromDouble, temperatures in
        /// hundredths of a degree through ToTemperature.
        /// </summary>
        private uint Measure(GetMeasurementCommand c)
        {
            if (c.theMeasurementSource == MeasurementSource.detector_signal_sensor)
            {
                // GetDetecSig fills the whole series and its times in one call; each reading is
                // converted into counts and also rescaled in place by DetectorFromDouble.
                double[] average = new double[c.NoOfReadings];
                uint result = TalnoVex.RENNODEX_API.GetDetecSig(ref average, c.NoOfReadings, ref c.Times);
                for (int i = 0; i < average.Length; i++)
                    c.Values[i] = DetectorFromDouble(ref average[i]);
                return result;
            }
            uint error = Command.NO_ERROR;
            // The loop stops after the first failing read, but the value from that read has
            // already been converted and stored in Values.
            for (int i = 0; i < c.NoOfReadings && error == Command.NO_ERROR; i++)
            {
                // There is no sleep before the first reading, so three readings with a sleepTime
                // of 100 ms take at least 200 ms.
                if (i > 0)
                    Thread.Sleep(sleepTime);
                double value = 0;
                switch (c.theMeasurementSource)
                {
                    // Each case writes its reading's time into Times[i]; a source that matches no
                    // case leaves Values[i] unchanged and the error code as it was.
                    case MeasurementSource.detector_temperature_sensor: error = TalnoVex.RENNODEX_API.GetDetecTemp(ref value, ref c.Times[i]); c.Values[i] = ToTemperature(value); break;
                    case MeasurementSource.chassis_temperature_sensor: error = TalnoVex.RENNODEX_API.GetTemp(ref value, ref c.Times[i]); c.Values[i] = ToTemperature(value); break;
                    case MeasurementSource.voltage_5: error = TalnoVex.RENNODEX_API.Get5V(ref value, ref c.Times[i]); c.Values[i] = FromDouble(value); break;
                    case MeasurementSource.voltage_reference: error = TalnoVex.RENNODEX_API.GetRefVoltage(ref value, ref c.Times[i]); c.Values[i] = FromDouble(value); break;
                    case MeasurementSource.voltage_24: error = TalnoVex.RENNODEX_API.Get24V(ref value, ref c.Times[i]); c.Values[i] = FromDouble(value); break;
                    case MeasurementSource.voltage_0: error = TalnoVex.RENNODEX_API.Get0V(ref value, ref c.Times[i]); c.Values[i] = FromDouble(value); break;
                }
            }
            return error;
        }

        /// <summary>
        /// Any direction other than X, Z and DirectionReaMotor maps to the vial holder motor.
        /// </summary>
        private static Motors MotorOf(MovementDirection direction)
        {
            switch (direction)
            {
                case MovementDirection.DirectionX: return Motors.DirectionXMotor;
                case MovementDirection.DirectionZ: return Motors.DirectionZMotor;
                case MovementDirection.DirectionReaMotor: return Motors.ReagentHolderMotor;
                default: return Motors.VialHolderMotor;
            }
        }

        /// <summary>
        /// Any value other than pipettingSyringe selects the wash syringe motor.
        /// </summary>
        private static Motors MotorOf(SyringeMotor syringe)
        {
            return syringe == SyringeMotor.pipettingSyringe ? Motors.PipettingSyringeMotor : Motors.WashSyringeMotor;
        }

        private uint GoToHome(Motors aMotor, uint speed, uint ramp)
        {
            switch (aMotor)
            {
                case Motors.DirectionXMotor: return TalnoVex.RENNODEX_API.GoToHomeX(speed, ramp, STEPSIZE_DEFAULT);
                case Motors.DirectionZMotor: return TalnoVex.RENNODEX_API.GoToHomeZ(speed, ramp, STEPSIZE_DEFAULT);
                case Motors.PipettingSyringeMotor: return TalnoVex.RENNODEX_API.GoToHomeSyr(speed, ramp, STEPSIZE_DEFAULT);
                case Motors.WashSyringeMotor: return TalnoVex.RENNODEX_API.GoToHomeWash(speed, ramp, STEPSIZE_DEFAULT);
                case Motors.ReagentHolderMotor: return TalnoVex.RENNODEX_API.GoToHomeReagent(speed, ramp, STEPSIZE_DEFAULT);
                // Any other motor, including the vial holder, homes the door motor.
                default: return TalnoVex.RENNODEX_API.GoToHomeDoor(speed, ramp, STEPSIZE_DEFAULT);
            }
        }

        /// <summary>
        /// Commands and positions count microsteps; the API moves whole steps of STEPSIZE_DEFAULT
        /// microsteps.
        /// </summary>
        private static long WholeSteps(long microsteps)
        {
            // Math.Round rounds halves to the nearest even number, so 384 microsteps (1.5 steps)
            // gives 2, while 640 (2.5 steps) also gives 2.
            return (long)Math.Round(microsteps / (double)STEPSIZE_DEFAULT);
        }

        /// <summary>
        /// Moves by a signed number of whole steps: positive raises the motor's position count (a
        /// syringe fills).
        /// </summary>
        private uint MoveRelative(Motors aMotor, long wholeSteps, uint speed, uint ramp)
        {
            uint status = 0;
            // The sign becomes the direction flag and the magnitude the step count. A value of 0
            // sends 0 steps with direction false.
            uint steps = (uint)Math.Abs(wholeSteps);
            bool direction = wholeSteps > 0;
            switch (aMotor)
            {
                case Motors.DirectionXMotor: return TalnoVex.RENNODEX_API.MoveRelativeX(steps, speed, ramp, direction, STEPSIZE_DEFAULT);
                case Motors.DirectionZMotor: return TalnoVex.RENNODEX_API.MoveRelativeZ(steps, speed, ramp, direction, STEPSIZE_DEFAULT);
                case Motors.PipettingSyringeMotor: return TalnoVex.RENNODEX_API.MoveRelativeSyr(steps, speed, ramp, direction, STEPSIZE_DEFAULT);
                case Motors.WashSyringeMotor: return TalnoVex.RENNODEX_API.MoveRelativeWashPump(steps, speed, ramp, direction, STEPSIZE_DEFAULT);
                case Motors.ReagentHolderMotor: return TalnoVex.RENNODEX_API.MoveRelativeReagent(steps, speed, ramp, direction, STEPSIZE_DEFAULT);
                // The door call's extra status output is read into a local variable and not
                // returned.
                default: return TalnoVex.RENNODEX_API.MoveRelativeDoor(steps, speed, ramp, direction, STEPSIZE_DEFAULT, ref status);
            }
        }

        private uint SetIdle(Motors aMotor)
        {
            switch (aMotor)
            {
                case Motors.DirectionXMotor: return TalnoVex.RENNODEX_API.SetIdleX();
                case Motors.DirectionZMotor: return TalnoVex.RENNODEX_API.SetIdleZ();
                case Motors.PipettingSyringeMotor: return TalnoVex.RENNODEX_API.SetIdleSyringe();
                case Motors.WashSyringeMotor: return TalnoVex.RENNODEX_API.SetIdleWash();
                case Motors.ReagentHolderMotor: return TalnoVex.RENNODEX_API.SetIdleReagent();
                // Any other motor, including the vial holder, idles the door motor.
                default: return TalnoVex.RENNODEX_API.SetIdleDoor();
            }
        }
    }

}
