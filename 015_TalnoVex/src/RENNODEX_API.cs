using System;
using System.IO;
using Utility;

namespace TalnoVex
{
    /// <summary>
    /// Single entry-point API  class for all functions of RennoDex module.
    /// </summary>
    public static class RENNODEX_API
    {
        // Positions on motor X
        public static uint reagentMixPosition;
        public static uint reagentAnalysisPosition;
        public static uint reagentLoadPosition;
        public static uint vialAnalysisPosition;
        public static uint vialLoadPosition;
        public static uint vialLockPosition;
        // Positions on door motor X
        public static uint hatchClosedPosition;
        public static uint hatchOpenedPosition;

        // the number of microsteps for each discrete step in X, Y, Z direction.

        private const int CONST_MICROSTEPS = 256;

        // analog feedback
        public const uint Volt0 = 1500000;       // 0 V +/- 700
        public const uint Volt402 = 2706000;     // 4.02 V +/- 890000
        public const uint WaterLevelNoFilter = 1472443; //water sensor (air)
        public const uint WaterLevelVisual = 2103976; //water sensor (air)
        public const uint WaterLevelUV = 1782546;  //water sensor (air)
        /// <summary>
        /// The 24 V rail is measured through a divider of 5.41/28.7, which is about 0.18848, so
        /// 23.959 V appears as about 4.516 V at the input.
        /// </summary>
        public const uint Volt24 = 22785;        // 23.959 V +/- 14 mV conneted to 5.41 => (5.41/28.7) = 0.18848
        public const uint Volt5 = 30776;         // 4.9556 V +/- 101 uV conneted to TP1.

        /// <summary>
        /// Positions in microsteps (1 step demands 256 microsteps) from absolute
        /// home in the X direction. Relative positions is made in the hardware layer.
        /// </summary>
        public const uint Reagent1Pos = 1469440;    // Remove reagent container 1
        /// <summary>
        /// Adjacent reagent containers are 58368 microsteps apart, which is 228 full steps.
        /// Calibrator, extra reagent and wash bin do not follow this spacing.
        /// </summary>
        public const uint Reagent2Pos = 1411072;    // Remove reagent container 2
        public const uint Reagent3Pos = 1352704;    // Remove reagent container 3
        public const uint Reagent4Pos = 1294336;    // Remove reagent container 4
        public const uint Reagent5Pos = 1235968;    // Remove reagent container 5
        public const uint CalibratorPos = 1177600; // Remove reagent container for Calibrator or High Control solut
        public const uint ExtraReagent1Pos = 1109760; // Remove reagent container
        public const uint ExtraReagent2Pos = 1053440; // Remove reagent container
        public const uint WashBinPos = 1016320;     // Remove reagent container
        /// <summary>
        /// Adjacent vial slots are 28160 microsteps apart, which is 110 full steps at 256
        /// microsteps per step. Vial slot 1 is at 1475840 / 256 = 5765 steps.
        /// </summary>
        public const uint VialPos1Pos = 1475840;    // Remove Vial from Vial rack Pos1
        public const uint VialPos2Pos = 1447680;    // Remove Vial from Vial rack Pos2
        public const uint VialPos3Pos = 1419520;    // Remove Vial from Vial rack Pos3
        public const uint VialPos4Pos = 1391360;    // Remove Vial from Vial rack Pos4
        public const uint VialPos5Pos = 1363200;    // Remove Vial from Vial rack Pos5
        public const uint VialPos6Pos = 1335040;    // Remove Vial from Vial rack Pos6
        public const uint VialPos7Pos = 1306880;    // Remove Vial from Vial rack Pos7
        public const uint VialPos8Pos = 1278720;    // Remove Vial from Vial rack Pos8
        public const uint VialPos9Pos = 1250560;    // Remove Vial from Vial rack Pos9
        public const uint VialPos10Pos = 1222400;    // Remove Vial from Vial rack Pos10
        public const uint VialPos11Pos = 1194240;    // Remove Vial from Vial rack Pos11
        public const uint VialPos12Pos = 1166080;    // Remove Vial from Vial rack Pos12
        public const uint VialPos13Pos = 1137920;    // Remove Vial from Vial rack Pos13
        /// <summary>
        /// This value is equal to ExtraReagent1Pos, and VialPos16Pos is equal to ExtraReagent2Pos.
        /// The vial and reagent tables share the X axis.
        /// </summary>
        public const uint VialPos14Pos = 1109760;    // Remove Vial from Vial rack Pos14
        public const uint VialPos15Pos = 1081600;    // Remove Vial from Vial rack Pos15
        public const uint VialPos16Pos = 1053440;    // Remove Vial from Vial rack Pos16

        /// <summary>
        /// Home lies below every rack position, so moves from home to any listed position go in the
        /// same X direction.
        /// </summary>
        public const uint XHomePos = 1034944;      // Home position!

        public const uint PosMax = 100000000;      // Maximum position. 

        // Number of microsteps on the syringe motorto go to a complete stop.
        public const int MicroStepsToStop = 20;

        /// <summary>
        /// Pre defined values for moving vertically. 
        /// These positions demand that the containers are placed on the 
        /// platform so that the reagent sensor (red) detects the container when
        /// vertical position is moved downwards.
        /// </summary>
        public const int MoveZVial = 13000;
        public const int MoveZCalibrator = 106240;
        public const int MoveZReagent = 106240;
        public const int MoveZWashBin = 106240;

        /// <summary>
        /// These value is tightly bounded to the distance that the red sensor
        /// is activated before it gets deactivated. Not changed that value.
        /// </summary>
        public const uint ReagentSensorActivation = 15360;
        /// <summary>
        /// The Z target exceeds the sensor activation distance, 126720 against 15360, so the
        /// container is detected before the arm reaches its final depth.
        /// </summary>
        public const uint ReagentZPos = 126720;

        public const uint CalibratorSensorActivation = 15360;
        public const uint CalibratorZPos = 126720;

        public const uint VialSensorActivation = 15360;
        /// <summary>
        /// The vial depth of 33480 is much shorter than the reagent, calibrator and wash bin depth
        /// of 126720. A value shared between both tables would hit the vial rack.
        /// </summary>
        public const uint VialZPos = 33480;

        public const uint WashBinSensorActivationZPos = 15360;
        public const uint WashBinZPos = 126720;

        /// <summary>
        /// This value is in microsteps at 256 per step, so 5472 microsteps are 21.375 full steps.
        /// </summary>
        public const uint ZHomePos = 5472;     // The position of the Z-arm when Z-motor is home - value in microsteps running uStep=256
        public const uint SyrHomePos = 3744;    // The position of the Syringe when at it's home
        public const uint WashSyrHomePos = 3744;    // The position of the Syringe when at it's home

        public const uint InitialGain = 75;       // NOT USED
        public const byte NrOfADPoints = 29;      // NOT USED
        /// <summary>
        /// The default step size equals CONST_MICROSTEPS. Callers pass step size explicitly to each
        /// move, so changing this field does not affect calls that already supply their own value.
        /// </summary>
        public static uint stepsize = CONST_MICROSTEPS;

        public static uint CloseHardware()
        {
            // This closes the serial link shared by all motor, detector and GPIO calls, so every
            // later call depends on it being opened again.
            ThreadRS232.Close();
            return (uint)ReturnCode.NO_ERROR;
        }

        public static uint GetVersion(ref ushort[] drivers)
        {
            Controller Sys = new Controller();
            return (uint)Sys.GetVersion(ref drivers);
        }

        public static uint GetMasterVersion(ref string _verMaster)
        {
            Controller Sys = new Controller();
            return (uint)Sys.GetMasterVersion(ref _verMaster);
        }

        public static uint GetControllerVersion(ref string _verMaster)
        {
            Controller Sys = new Controller();
            return (uint)Sys.GetControllerVersion(ref _verMaster);
        }

        public static uint Reset()
        {
            Controller Sys = new Controller();
            return (uint)Sys.Reset();
        }

        public static uint ResetByWD()
        {
            Controller Sys = new Controller();
            return (uint)Sys.ResetMspByWD();
        }

        public static uint UpdateConfigFiles()
        {
            // This re-reads the board configuration, including LogLevel, which RunWastePump and
            // GetBinaryIn read at each call.
            return (uint)BoardConfig.Obj.ReadConfigFiles();
        }

        public static uint Initialize()
        {
            Controller Sys = new Controller();
            return (uint)Sys.Initialize();
        }

        public static uint Abort(uint device)
        {
            Controller Sys = new Controller();
            return (uint)Sys.Abort(device);
        }

        /// <summary>
        /// Move X motor to the absolute home position in microsteps specified by Home_X_Pos
        /// Used to move to GUI selections and user sample output selections.
        /// </summary>
        /// <param name="speed"></param>
        /// <param name="ramp"></param>
        /// <param name="stepsize"></param>
        /// <returns></returns>
        public static uint GoToHomeX(uint speed, uint ramp, uint stepsize)
        {
            IC801StepperX Step = IC801StepperX.Create();
            return (uint)Step.GoToHome(speed, ramp, stepsize);
        }

        public static uint GoToHomeZ(uint speed, uint ramp, uint stepsize)
        {
            IC801StepperZ Step = IC801StepperZ.Create();
            return (uint)Step.GoToHome(speed, ramp, stepsize);
        }

        // The syringe microsteps needs to be changed with respect to volume when
        // autocalibrating. Most see CHE607 Setting
        public static uint GoToHomeSyr(uint speed, uint ramp, uint stepsize)
        {
            IC801StepperSyr Step = IC801StepperSyr.Create();
            return (uint)Step.GoToHome(speed, ramp, stepsize);
        }

        /// <summary>
        /// x motor and doormotor are using the same stepper class ic801stepperx
        /// </summary>
        /// <param name="steps"></param>
        /// <param name="speed"></param>
        /// <param name="ramp"></param>
        /// <param name="direction"></param>
        /// <param name="stepsize"></param>
        /// <returns></returns>
        public static uint MoveRelativeX(uint steps, uint speed, uint ramp, bool direction, uint stepsize)
        {
            IC801StepperX Step = IC801StepperX.Create();
            // Each call creates its own stepper object through Create, and no state is held in
            // this class between calls.
            return (uint)Step.MoveRelative(steps, speed, ramp, direction, stepsize);
        }

        public static uint MoveRelativeZ(uint steps, uint speed, uint ramp, bool direction, uint stepsize)
        {
            IC801StepperZ Step = IC801StepperZ.Create();
            return (uint)Step.MoveRelative(steps, speed, ramp, direction, stepsize);
        }

        public static uint MoveRelativeSyr(uint steps, uint speed, uint ramp, bool direction, uint stepsize)
        {
            IC801StepperSyr Step = IC801StepperSyr.Create();

            // Invert direction of syringe since positive steps is DOWN.
            return (uint)Step.MoveRelative(steps, speed, ramp, !direction, stepsize);
        }

        /// <summary>
        /// slow the cannula motor when it is about to touch the reagent container. 
        /// </summary>
        /// <param name="speed"></param>
        /// <param name="ramp"></param>
        /// <param name="stepsize"></param>
        /// <returns></returns>
        public static uint MoveZRelativeCannula(uint speed, uint ramp, uint stepsize)
        {
            IC801StepperZ Step = IC801StepperZ.Create();

            // This call takes no step count. The distance is decided by the Z stepper while it
            // slows near the container.
            return (uint)Step.MoveRelativeCannula(speed, ramp, stepsize);
        }

        public static uint MoveReagentRack(uint position, uint speed, uint timeout)
        {
            IC801StepperReagent Step = IC801StepperReagent.Create();
            return (uint)Step.MoveReagentRack(position, speed, timeout);
        }

        public static uint MoveDoorRack(uint position, uint speed, ref uint status, uint timeout)
        {
            IC801StepperDoor Step = IC801StepperDoor.Create();
            return (uint)Step.MoveDoorRack(position, speed, ref status, timeout);
        }

        /// <summary>
        /// Moves the motor but activates the output control. 
        /// Set the fan to the speed defined
        /// by the configure files
        /// </summary>
        /// <param name="steps"></param>
        /// <param name="speed"></param>
        /// <param name="ramp"></param>
        /// <param name="direction"></param>
        /// <param name="stepsize"></param>
        /// <returns></returns>
        public static uint MoveRelativeWashPump(uint steps, uint speed, uint ramp, bool direction, uint stepsize)
        {
            IC801StepperWash Step = IC801StepperWash.Create();

            // Invert direction of syringe since positive steps is DOWN.
            return (uint)Step.MoveRelative(steps, speed, ramp, !direction, stepsize);
        }

        public static uint GoToHomeWash(uint speed, uint ramp, uint stepsize)
        {
            IC801StepperWash Step = IC801StepperWash.Create();
            return (uint)Step.GoToHome(speed, ramp, stepsize);
        }

        public static uint GetXStepMotor(ref uint encoder, ref uint position)
        {
            IC801StepperX Step = IC801StepperX.Create();
            return (uint)Step.GetEncoderAndPosition(ref encoder, ref position);
        }

        public static uint GetZStepMotor(ref uint encoder, ref uint position)
        {
            IC801StepperZ Step = IC801StepperZ.Create();
            return (uint)Step.GetEncoderAndPosition(ref encoder, ref position);
        }

        public static uint GetSyrStepMotor(ref uint encoder, ref uint position)
        {
            IC801StepperSyr Step = IC801StepperSyr.Create();
            return (uint)Step.GetEncoderAndPosition(ref encoder, ref position);
        }

        public static uint GetWashStepMotor(ref uint encoder, ref uint position)
        {
            IC801StepperWash Step = IC801StepperWash.Create();
            return (uint)Step.GetEncoderAndPosition(ref encoder, ref position);
        }

        public static uint Calibrate()
        {
            // 1002 is the result code returned by every entry point that has no action behind it.
            return 1002u; // not implemented
        }

        /// <summary>
        /// Send message to master to set the X stepper to idle. 
        /// Disables coil sequence and cut power to motor.
        /// </summary>
        /// <returns></returns>
        public static uint SetIdleX()
        {
            IC801StepperX Step = IC801StepperX.Create();
            return (uint)Step.SetIdle();
        }

        public static uint SetIdleZ()
        {
            IC801StepperZ Step = IC801StepperZ.Create();
            return (uint)Step.SetIdle();
        }
        public static uint SetIdleSyringe()
        {
            IC801StepperSyr Step = IC801StepperSyr.Create();
            return (uint)Step.SetIdle();
        }

        public static uint SetIdleWash()
        {
            IC801StepperWash Step = IC801StepperWash.Create();
            return (uint)Step.SetIdle();
        }

        /// <summary>
        /// The reagent motor is disconnected in master and should be used with care.
        /// The IC801 motor is configured to run without slipping when correct current
        /// is given to stepper coils.
        /// </summary>
        /// <returns></returns>
        public static uint SetIdleReagent()
        {
            IC801StepperReagent Step = IC801StepperReagent.Create();
            // The reagent motor is driven directly rather than through the master, so idling it
            // removes holding current, and the rack relies on the coils to keep its position.
            return (uint)Step.SetIdle();
        }

        public static uint SetIdleDoor()
        {
            IC801StepperDoor Step = IC801StepperDoor.Create();
            return (uint)Step.SetIdle();
        }

        public static uint GoToHomeReagent(uint speed, uint ramp, uint stepsize)
        {
            IC801StepperReagent Step = IC801StepperReagent.Create();
            return (uint)Step.GoToHome(speed, ramp, stepsize);
        }

        public static uint GoToHomeDoor(uint speed, uint ramp, uint stepsize)
        {
            IC801StepperDoor Step = IC801StepperDoor.Create();
            return (uint)Step.GoToHome(speed, ramp, stepsize);
        }

        public static uint MoveRelativeReagent(uint steps, uint speed, uint ramp, bool direction, uint stepsize)
        {
            IC801StepperReagent Step = IC801StepperReagent.Create();
            return (uint)Step.MoveRelative(steps, speed, ramp, direction, stepsize);
        }

        public static uint MoveRelativeDoor(uint steps, uint speed, uint ramp, bool direction, uint stepsize, ref uint status)
        {
            IC801StepperDoor Step = IC801StepperDoor.Create();
            // The status argument is accepted for symmetry with MoveDoorRack, but the move itself
            // takes only the stepper parameters.
            return (uint)Step.MoveRelative(steps, speed, ramp, direction, stepsize);
        }

        public static uint GetReagentStepMotor(ref uint encoder, ref uint position)
        {
            IC801StepperReagent Step = IC801StepperReagent.Create();
            return (uint)Step.GetEncoderAndPosition(ref encoder, ref position);
        }

        public static uint GetDoorStepMotor(ref uint encoder, ref uint position)
        {
            IC801StepperDoor Step = IC801StepperDoor.Create();
            return (uint)Step.GetEncoderAndPosition(ref encoder, ref position);
        }

        /// <summary>
        /// Set fan speed. The 24V is primary used for this fan. The 5V for door fan.
        /// Syringe pump and hydraulic head uses the 24V DOOR_FAN output as well.
        /// </summary>
        /// <param name="percentage"></param>
        /// <returns></returns>
        public static uint SetFan(uint percentage)
        {
            int ret = (int)ReturnCode.NO_ERROR;

            // Values above 100 are clamped to 100 before the narrowing cast to byte, so the fan is
            // never given more than full speed.
            if (percentage > 100)
            {
                percentage = 100;
            }

            // The value is stored on the GPIO type itself, not on an instance, so it affects every
            // later fan output.
            GPIO.FanPercentage = (byte)percentage;

            return (uint)ret;
        }

        /// <summary>
        /// Stepper in pump will run the number of steps demanded. 
        /// If counts is zero it will run as long a minimalTime is greater
        /// than zero.
        /// If counts is larger than zero and minimalTime is larger than zero
        /// both parameters must be fulfilled before shutting off, but stepper
        /// may have stopped.
        /// Timeout is always absolute and it is the alarm clock:
        /// If microstepps is stopped short and mimimalTime is not expired the
        /// pump is still activated.
        /// </summary>
        /// <param name="counts"></param>
        /// <param name="speed"></param>
        /// <param name="timeout"></param>
        /// <param name="minimalTime"></param>
        /// <returns></returns>
        public static uint RunWastePump(uint counts, uint speed, uint timeout, int minimalTime)
        {
            GPIO Gpio = GPIO.Create();
            uint bitPattern = 0;
            // Both the polling loop and the minimal-time loop count in 250 ms ticks. A 5000 ms
            // timeout gives 20 polls, and a timeout below 250 ms gives 0 polls, so the pump is
            // switched off and 83 is returned with no bin check.
            uint endTime = timeout / 250;
            // The caller's log level is saved here and written back on every return path after the
            // pump has been activated, so a caller sees it unchanged.
            byte storeLog = BoardConfig.LogLevel;

            uint tempPattern = 0;
            // A first read of the binary inputs decides whether the pump needs to start at all. An
            // all-zero pattern is only logged as a warning and does not stop the run.
            GetBinaryIn(ref tempPattern);

            // The time is converted to 250 ms ticks by integer division, so 1000 ms becomes 4 and
            // 300 ms becomes 1. Zero or negative values are left as they are.
            if (minimalTime > 0)
            {
                minimalTime = minimalTime / 250;
            }
            if (tempPattern == 0)
                if ((BoardConfig.LogLevel & LogController.BIT1) == LogController.BIT1)
                {
                    Logger.LogTimeAndString("Warning: Wash motor BinariIN is 0");
                }

            // Mask 4194304 is bit 22 (1 << 22) of the binary inputs. When it is already set and no
            // minimal time is asked for, the pump is only driven off and never started.
            if (minimalTime == 0 && (tempPattern & 4194304u) == 4194304u)
            {
                if ((BoardConfig.LogLevel & LogController.BIT6) == LogController.BIT6)
                {
                    Logger.LogTimeAndString("Comment: Bin already empty de-activating WastePump");
                }

                return (uint)Gpio.ActivateWastePump(false);
            }

            if ((BoardConfig.LogLevel & LogController.BIT6) == LogController.BIT6)
            {
                Logger.LogTimeAndString("Comment: Activating WastePump");
            }

            // The pump is driven off on every exit from here, whether the bin empties, the timeout
            // runs out, the minimal time ends, or activation fails.
            if ((int)Gpio.ActivateWastePump(true) == (int)ReturnCode.NO_ERROR)
            {
                if (minimalTime == 0)
                {
                    // Counting down from endTime bounds the wait to about timeout milliseconds.
                    // The bin bit is checked before each sleep, so an empty bin stops the pump
                    // within one tick.
                    for (uint i = endTime; i > 0; --i)
                    {
                        GetBinaryIn(ref bitPattern);

                        if ((bitPattern & 4194304u) == 4194304u)
                        {
                            if ((BoardConfig.LogLevel & LogController.BIT6) == LogController.BIT6)
                            {
                                Logger.LogTimeAndString("Comment: Bin empty within time - de-activating WastePump");
                            }

                            ReturnCode result = Gpio.ActivateWastePump(false);
                            BoardConfig.LogLevel = storeLog;
                            return (uint)result;
                        }

                        System.Threading.Thread.Sleep(250);
                    }

                    if ((BoardConfig.LogLevel & LogController.BIT1) == LogController.BIT1)
                    {
                        Logger.LogTimeAndString("WARNING: WastePump timeout without detecting empty during " + timeout.ToString());
                    }

                    Gpio.ActivateWastePump(false);
                    BoardConfig.LogLevel = storeLog;
                    // 83 is the result when the bin bit never appeared within the timeout. The
                    // pump has already been switched off at this point.
                    return 83u;
                }
                else
                {
                    // The loop runs while the tick count is not negative, so it sleeps one tick
                    // more than the converted value: 1000 ms gives 4 ticks, which is 5 sleeps or
                    // 1250 ms. A negative minimalTime skips the loop, and the pump is switched off
                    // at once. In this branch the bin bit and the timeout are not consulted.
                    while (minimalTime >= 0)
                    {
                        System.Threading.Thread.Sleep(250);

                        minimalTime--;
                    }

                    Gpio.ActivateWastePump(false);
                    BoardConfig.LogLevel = storeLog;
                    return (uint)ReturnCode.NO_ERROR;
                }
            }
            else
            {
                // When activation fails, the off command is still sent and its result is returned
                // instead of the activation error.
                ReturnCode result = Gpio.ActivateWastePump(false);
                BoardConfig.LogLevel = storeLog;
                return (uint)result;
            }
        }

        /// <summary>
        /// Set gain in the Detector system. Return the gain and offset read from board.
        /// </summary>
        /// <returns></returns>
        public static uint SetGain(double gain)
        {
            IC801Detector Det = new IC801Detector();
            return (uint)Det.SetGain(gain);
        }

        /// <summary>
        /// Get gain in the Detector system.
        /// </summary>
        /// <returns></returns>
        public static uint GetGain(ref double gain)
        {
            IC801Detector Det = new IC801Detector();
            return (uint)Det.GetGain(ref gain);
        }

        /// <summary>
        /// Acquire samples from input board.
        /// </summary>
        /// <param name="average"></param>
        /// <param name="average_length"></param>
        /// <param name="time"></param>
        /// <returns></returns>
        public static uint GetDetecSig(ref double[] average, uint average_length, ref uint[] time)
        {
            IC801Detector Det = new IC801Detector();
            return (uint)Det.GetDetecSig(ref average, average_length, ref time);
        }

        public static uint GetDetecTemp(ref double average, ref uint time)
        {
            IC801Detector Det = new IC801Detector();
            return (uint)Det.GetDetecTemp(ref average, ref time);
        }

        public static uint GetRefVoltage(ref double average, ref uint time)
        {
            IC801Voltages Det = new IC801Voltages();
            return (uint)Det.GetRefVoltage(ref average, ref time);
        }

        public static uint Get5V(ref double average, ref uint time)
        {
            IC801Voltages Det = new IC801Voltages();
            return (uint)Det.Get5V(ref average, ref time);
        }

        public static uint Get24V(ref double average, ref uint time)
        {
            IC801Voltages Det = new IC801Voltages();
            return (uint)Det.Get24V(ref average, ref time);
        }

        public static uint Get0V(ref double average, ref uint time)
        {
            IC801Voltages Det = new IC801Voltages();
            return (uint)Det.Get0V(ref average, ref time);
        }

        public static uint GetTemp(ref double average, ref uint time)
        {
            IC801Chassi Det = new IC801Chassi();
            return (uint)Det.GetTemp(ref average, ref time);
        }

        /// <summary>
        /// On IC801 the light source is selected via the Input board,
        /// while on IC880 the light source is located on the Detector.
        /// Bit 0 = Visual
        /// Bit 1 = UV
        /// Bit 2 = no filter.
        /// </summary>
        /// <param name="LED"></param>
        /// <returns></returns>
        public static uint SetWaveLength(uint LED)
        {
            // The LED argument is a bit mask: bit 0 selects visual, bit 1 UV and bit 2 no filter.
            return (uint)GPIO.Create().SetWaveLength(LED);
        }

        /// <summary>
        /// Door status.
        /// </summary>
        /// <param name="bitpattern"></param>
        /// <returns></returns>
        public static uint GetDoorStatus(ref uint bitpattern)
        {
            return 1002u; // not implemented
        }

        /// <summary>
        /// The Magnetic valve is a simple on/off valve solely used to manual mode activities.
        /// </summary>
        /// <param name="Active"></param>
        /// <returns></returns>
        public static uint SetMagneticValve(Boolean Active)
        {
            return (uint)GPIO.Create().SetMagneticValve(Active);
        }

        /// <summary>
        /// The Actual state of the Magnetic valve can not be read since we do not have read-back action
        /// from any of the two transistors controlling the +6 +9 V outputs.
        /// </summary>
        /// <param name="Active"></param>
        /// <returns></returns>
        public static uint GetMagneticValve(ref Boolean Active)
        {
            return (uint)GPIO.Create().GetMagneticValve(ref Active);
        }

        /// <summary>
        /// Function returns >= 0 for Error from Master and > 0 bit0 set for no error from Master.
        /// </summary>
        /// <param name="bitpattern"></param>
        /// <returns></returns>
        public static uint GetBinaryIn(ref uint bitpattern)
        {
            uint result = 0;
            result = (uint)GPIO.Create().GetBinaryIn(ref bitpattern);
            // Logging happens only for a non-success result with log bit 6 set. The pattern is
            // written as 32 binary digits, padded with leading zeros.
            if ((BoardConfig.LogLevel & LogController.BIT6) == LogController.BIT6 && result != (uint)ReturnCode.NO_ERROR)
            {
                Logger.LogTimeAndString(string.Format("Comment: Result is {0}, Bitpattern is {1}", result, Convert.ToString((long)bitpattern, 2).PadLeft(32, '0')));
            }

            return result;
        }

        public static uint SetLCDBacklight(uint percentage)
        {
            return 1002u; // not implemented
        }

        public static uint GetLCDBacklight(ref uint percentage)
        {
            int retApi = 1002; // not implemented

            // The out value is zeroed so callers never read a stale percentage on the
            // not-implemented result.
            percentage = 0;

            return (uint)retApi;
        }

        public static uint SetLoggerLevel(ref Byte level)
        {
            ReturnCode retApi = ReturnCode.NO_ERROR;

            try
            {
                // The new level takes effect at once for every method that tests
                // BoardConfig.LogLevel, but a RunWastePump call already in progress writes back
                // its saved level when it returns.
                BoardConfig.LogLevel = level;
            }
            catch
            {
                retApi = ReturnCode.APPLICATION_ERROR;
            }

            return (uint)retApi;
        }

        public static uint GetLoggerLevel(ref Byte level)
        {
            ReturnCode retApi = ReturnCode.NO_ERROR;

            try
            {
                level = BoardConfig.LogLevel;
            }
            catch
            {
                retApi = ReturnCode.APPLICATION_ERROR;
            }

            return (uint)retApi;
        }


    }
}
