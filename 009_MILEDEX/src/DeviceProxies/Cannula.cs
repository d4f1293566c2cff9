/*
 * Drives a cannula arm with four motor axes (X, Z, rea and hatch) by building move, home and
 * position-query commands and running them through the shared MachineController singleton.
 * GotoPosition is the main entry. It checks each axis against its encoder through
 * UpdateCurrentPosition and homes and retries when a motor seems to have moved. It lifts Z before
 * horizontal or rack moves away from the wash bin, then moves hatch and rea, then X, and finally
 * Z, either to an absolute step or to an offset past the cannula sensor. Two position records are
 * kept: currentXYZPosition holds per-axis step counts as last read or commanded, and
 * performedXYZPosition holds the whole target last reached, cleared on any home or failure so the
 * next call does a full move. A thread-pool loop started by ReaServo can hold the rea axis at its
 * encoder reading while other work runs.
 */
using System;
using MILEDEX.CannulaStop;
using MILEDEX.AdapterLibrary;
using MILEDEX.CoreLibrary;
using MILEDEX.Commands;
using Utility;
using System.Threading;
using MILEDEX.Common;
using MILEDEX.RunInformation;
using MILEDEX.RennodexErrors;

namespace MILEDEX.DeviceProxies
{
    internal class Cannula: DeviceProxy
    {
        /// <summary>
        /// Lazily creates the single instance; the first call also creates the current position and
        /// marks hatch, rea and Z as active in it, so later code treats those axes as in use.
        /// </summary>
        internal static Cannula GetUniqueInstance()
        {
            if (uniqueInstance == null)
            {
                uniqueInstance = new Cannula();
                uniqueInstance.currentXYZPosition = new XYZPosition();
                uniqueInstance.currentXYZPosition.HatchPositionActive = true;
                uniqueInstance.currentXYZPosition.ReaPositionActive = true;
                uniqueInstance.currentXYZPosition.ZPositionActive = true;
            }
            return uniqueInstance;
        }

        private MachineController theMachineController = MachineController.GetUniqueInstance();

        internal uint ZTriggerEmptyPos = 1049000;

        /// <summary>
        /// Named targets that must be assigned before use: the wash bin X is compared against by
        /// GotoPosition and GoToSafeHaven, and the wash bin and normal positions are the targets of
        /// GotoWashbinPosition and GotoNormalPosition.
        /// </summary>
        internal WashBinLocation theWashBinLocation;
        internal AboveWashBinLocation theAboveWashBinLocation;
        internal LockPosition theShutdownLockPosition;
        internal NormalPosition theNormalPosition;

        /// <summary>
        /// Speed and ramp per axis, copied into every move and home command for that axis; they
        /// stay 0 until other code sets them.
        /// </summary>
        internal uint SpeedX;
        internal uint RampX;
        internal uint SpeedRea;
        internal uint RampRea;
        internal uint SpeedHatch;
        internal uint RampHatch;
        internal uint SpeedZ;
        internal uint RampZ;

        /// <summary>
        /// Null means unknown, which forces GotoPosition to do a full move; IsInPosition compares
        /// against it.
        /// </summary>
        private XYZPosition performedXYZPosition; // the performed XYZPosition since last GoHome...
        /// <summary>
        /// Largest allowed gap, in microsteps, between an axis step count and its encoder reading
        /// scaled by ENCODER_TO_uSteps; beyond it UpdateCurrentPosition reports the motor as moved.
        /// </summary>
        private const double MAX_DEVIATION_FOR_ENCODER = 512;
        /// <summary>
        /// Tolerance in steps for treating two positions on one axis as the same, used by the
        /// in-position checks, the near-wash-bin test and the X move decision.
        /// </summary>
        private const int STEPS_DIFF_LIMIT = 25;
        /// <summary>
        /// Set by ReaServo; the servo loop keeps running only while this is true.
        /// </summary>
        private bool servoActive = false;
        /// <summary>
        /// Set once the servo loop has had to correct rea; cleared when a new loop starts.
        /// </summary>
        private bool _servoActivated = false;
        /// <summary>
        /// Token of the current servo loop; a loop whose token no longer matches stops, so starting
        /// a new loop retires the old one.
        /// </summary>
        private object servoLoop;
        /// <summary>
        /// Z steps moved past the cannula sensor by the last sensor move, or -1 when unknown; every
        /// other Z move, home or idle resets it to -1 so DoGotoSensor knows it must search for the
        /// sensor again.
        /// </summary>
        private int currentStepsAfterCannulaSensor = STEPS_AFTER_CANNULA_SENSOR_UNKNOWN;
        private const int STEPS_AFTER_CANNULA_SENSOR_UNKNOWN = -1;

        /**
         * Call this method if the rea position becomes unkown since the cannula moved
         * outside the cannulastop software (ie hit something or something)
         */
        internal void SetReaPositionUnknown()
        {
            // UInt32.MaxValue serves as the unknown marker for rea in the performed target.
            if (performedXYZPosition != null)
            {
                performedXYZPosition.SetReaPosition(UInt32.MaxValue);
            }
            // The stored rea becomes 0, so GotoPosition sees a difference from any nonzero rea
            // target and re-reads the axis before moving it.
            currentXYZPosition.SetOneDimensionPosition(MovementDirection.DirectionReaMotor,0);
        }

        // GoHome sets currentStepsAfterCannulaSensor=STEPS_AFTER_CANNULA_SENSOR_UNKNOWN

        private bool UpdateCurrentPosition(MovementDirection direction)
        {
            // Reads one axis's step and encoder values and stores the step value in
            // currentXYZPosition. It returns false only when the read succeeded and the encoder
            // times 38.4 differs from the step count by more than 512; e.g. position 10000 with
            // encoder 270 gives 10368, a gap of 368, so true. A failed read also returns true and
            // leaves the stored value unchanged.
            HardwareCommandResult res = HardwareCommandResult.All_OK;
            GetMotorPositionCommand gmpc = new GetMotorPositionCommand();

            switch (direction)
            {
                case MovementDirection.DirectionX :
                	gmpc.motor=Motors.DirectionXMotor;
                	break;
                case MovementDirection.DirectionZ :
                	gmpc.motor=Motors.DirectionZMotor;                
                	break;
                case MovementDirection.DirectionReaMotor :
                	gmpc.motor=Motors.ReagentHolderMotor;
                	break;
                case MovementDirection.DirectionHatchMotor :
                	gmpc.motor=Motors.VialHolderMotor;
                	break;
                default:
                    // Only the four motor axes are mapped; any other direction is a caller error.
                    throw new Exception("Error in call. Code kanm8913");
            }

            theMachineController.RunCommand(gmpc,1, ref res);

            if (gmpc.success)
            {
                currentXYZPosition.SetOneDimensionPosition(direction, gmpc.Position);
                if (Math.Abs(gmpc.Encoder*ENCODER_TO_uSteps-(double)gmpc.Position)>MAX_DEVIATION_FOR_ENCODER)
                {
                    return false;
                }
            }
            return true;
        }

        private HardwareCommandResult GoHome(MovementDirection direction)
        {
            // Homes one axis. Any home clears performedXYZPosition so the next GotoPosition cannot
            // skip its moves, and homing Z also makes the sensor offset unknown. For Z, the
            // cannula must then report up; it is polled up to 5 more times, 250 ms apart, and an
            // exception is thrown if it never does. Finally the axis is re-read, and an encoder
            // mismatch raises an exception.
            int result=0;
            int maxSensorChecks=5;
            HardwareCommandResult commandRes = HardwareCommandResult.All_OK;
            if (direction == MovementDirection.DirectionZ)
            {
                currentStepsAfterCannulaSensor = STEPS_AFTER_CANNULA_SENSOR_UNKNOWN;
            }
            performedXYZPosition=null;

            GoToHomeCannulaCommand command=new GoToHomeCannulaCommand();
            command.direction=direction;

            switch (direction)
            {
                case MovementDirection.DirectionX :
                	command.Speed=SpeedX;
                	command.Ramp=RampX;
                	break;
                case MovementDirection.DirectionZ :
					command.Speed=SpeedZ;
                	command.Ramp=RampZ;
   
                	break;
                case MovementDirection.DirectionReaMotor :
					command.Speed=SpeedRea;
                	command.Ramp=RampRea;
                	break;
                case MovementDirection.DirectionHatchMotor :
					command.Speed=SpeedHatch;
                	command.Ramp=RampHatch;
                	break;
            }

            theMachineController.RunCommand(command,1, ref commandRes);

            if (direction == MovementDirection.DirectionZ)
            {
                if (!CannulaIsUp())
                {
                    int z=0;
                    for (z = 0; z < maxSensorChecks; z++)
                    {
                        Thread.Sleep(250);
                        if(direction == MovementDirection.DirectionZ)
                        {
                            if (CannulaIsUp())
                            {
                                break;
                            }
                        }
                    }
                    // z reaches 5 only when all checks ran out without a break, meaning the
                    // cannula never showed as up.
                    if (z > maxSensorChecks - 1)
                    {
                        Logger.TraceQWriteLine("Warning: Z_AXIS_HOME_SENSOR_ERROR");
                        throw new ApplicationException("Z_AXIS_HOME_SENSOR_NOT_ACTIVATED");
                    }
                }
            }

            result |= (int)commandRes;
            if(!UpdateCurrentPosition(direction))
            {
                throw new ApplicationException("Motor seems to be moved");
            }
            return (HardwareCommandResult) result;
        }
        
        /// <summary>
        /// Compares with the last fully performed target, which is null after any home or failed
        /// move.
        /// </summary>
        internal bool IsInPosition(XYZPosition aPosition)
        { 
            return aPosition.Equals(performedXYZPosition);
        }

        internal bool HatchInPosition(UInt32 aPos)
        {
            // Checks the stored hatch within 25 steps. The unsigned difference wraps and the int
            // cast turns it negative before Math.Abs; e.g. stored 1000 and target 1010 give -10,
            // inside the limit.
            return Math.Abs((int)(currentXYZPosition.HatchPosition-aPos))<STEPS_DIFF_LIMIT;
        }

        internal bool ReaInPosition(UInt32 aPos)
        {
            // Same 25-step test on the stored rea value.
            return Math.Abs((int)(currentXYZPosition.ReaPosition-aPos))<STEPS_DIFF_LIMIT;
        }


        private bool CannulaSensorIsActive()
        {
            // This sensor is the Z reference for sensor-relative moves and also counts as the
            // bottom contact in CannulaIsUp.
            return Machine.GetUniqueInstance().GetSensor(Parameters.CANNULA_SENSOR_PATTERN);
        }

        private bool CannulaIsUp()
        {
            // The cannula counts as up only when the Z top sensor is on and the cannula sensor is
            // off.
            bool zTopContact=Machine.GetUniqueInstance().GetSensor(Parameters.Z_TOP_POSITION_PATTERN);
            bool zBottomContact=CannulaSensorIsActive();

            return zTopContact && !zBottomContact;
        }

        internal HardwareCommandResult ReadZPosition(out UInt32 position)
        {
            // Reads the Z step count without touching stored state; the result flag is returned
            // and the position is passed back through the out parameter.
            GetMotorPositionCommand command=new GetMotorPositionCommand();
            command.motor=Motors.DirectionZMotor;
            HardwareCommandResult correctness=0;
            
            theMachineController.RunCommand(command,1, ref correctness);
            position=command.Position;
            return correctness;
        }

        private HardwareCommandResult ReadXPosition(out UInt32 position)
        {
            // Same as ReadZPosition, for the X axis.
            GetMotorPositionCommand command=new GetMotorPositionCommand();
            command.motor=Motors.DirectionXMotor;
            HardwareCommandResult correctness=0;
            theMachineController.RunCommand(command, 1, ref correctness);
            position=command.Position;
            return correctness;
        }

        private HardwareCommandResult DoGotoSensor(SensorPosition theNewPosition)
        {
            // Moves Z to a depth given as steps past the cannula sensor. If the sensor is active
            // and the last offset is known, only the difference is moved; otherwise Z runs until
            // the sensor triggers and then moves the full offset. Each step gets one retry: a
            // failed sensor search marks the offset unknown and loops again, and a failed relative
            // move homes Z first; a second failure rethrows. On success the performed target and
            // stored Z are updated.
            int result=0;
            //Goto Cannula Sensor
            for(int tryAgain=0; tryAgain<=1; tryAgain++)
            {
                int stepsAfterSensor = (int)theNewPosition.StepsAfterSensor;

                // With the sensor active but the offset unknown, the depth cannot be worked out,
                // so Z is homed to clear the sensor first.
                if (CannulaSensorIsActive() && currentStepsAfterCannulaSensor < 0)
                {
                    result |= (int)this.GotoAirPosition();                    
                }
                if (CannulaSensorIsActive())
                {
                    // if the cannula sensor is still active we dont need to find the sensors again
                    if (currentStepsAfterCannulaSensor < 0)// safety..
                    {
                        // Reached when homing did not clear the sensor.
                        throw new ApplicationException("Failed to go home!");
                    }
                    // Relative move from the known offset; e.g. a target of 300 with 200 already
                    // done moves 100, and the value is negative when the target lies closer to the
                    // sensor.
                    stepsAfterSensor=(int)theNewPosition.StepsAfterSensor - currentStepsAfterCannulaSensor;
                }
                else
                {
                    // move until the cannulasensor is triggered
                    MoveCannulaToCannulaSensorCommand command=new MoveCannulaToCannulaSensorCommand();
                    command.Speed=SpeedZ;
                    command.Ramp=RampZ;
                    HardwareCommandResult res=HardwareCommandResult.All_OK;
                    try
                    {
                        MachineController.GetUniqueInstance().RunCommand(command,0, ref res);
                    }
                    catch(Exception e)
                    {
                        currentStepsAfterCannulaSensor = STEPS_AFTER_CANNULA_SENSOR_UNKNOWN;

                        if(tryAgain==1)
                        {
                            throw e;
                        }
                        else
                        {
                            // Flags the retry in the result and starts the second attempt.
                            result = 1;
                            continue;
                        }
                    }
                    result |= (int)res;
                }
                UInt32 position=new UInt32();
                // Z is read right after the sensor search, so the stored position reflects the
                // sensor point before the relative move.
                result |= (int)ReadZPosition(out position);
                currentXYZPosition.ZPosition=position;
                MoveCannulaRelativeCommand moveCannulaRelativeCommand=new MoveCannulaRelativeCommand();
                moveCannulaRelativeCommand.Distance=stepsAfterSensor;
                moveCannulaRelativeCommand.direction=MovementDirection.DirectionZ;
                moveCannulaRelativeCommand.Speed=SpeedZ;
                moveCannulaRelativeCommand.Ramp=RampZ;
                try
                {
                    HardwareCommandResult res=HardwareCommandResult.All_OK;
                    MachineController.GetUniqueInstance().RunCommand(moveCannulaRelativeCommand,0, ref res);
        
                    result |= (int)res;
                    // The offset becomes known only once the relative move has succeeded.
                    currentStepsAfterCannulaSensor = (int)theNewPosition.StepsAfterSensor;
                }
                catch(Exception e)
                {
                    if(tryAgain==1)
                    {
                        throw e;
                    }
                    else
                    {
                        // GoHome resets the offset and makes sure the cannula sensor is off, so
                        // the second attempt searches for the sensor from scratch.
                        GoHome(MovementDirection.DirectionZ);
                        result |= 1;
                        continue;
                    }
                }
                // Leaving the loop here skips the retry.
                break;
            }
            performedXYZPosition = theNewPosition.ShallowClone(false);
            UInt32 poss = new UInt32();
            result |= (int)ReadZPosition(out poss);
            currentXYZPosition.ZPosition = poss;
            return (HardwareCommandResult) result;
        }

        private HardwareCommandResult DoGotoPosition(MovementDirection direction, UInt32 newPosition)
        {
            return DoGotoPosition(direction, newPosition, false);
        }
        
        private HardwareCommandResult DoGotoPosition(MovementDirection direction, UInt32 newPosition, bool setHatchIdle)
        {
            // Moves one axis to an absolute step by sending the difference from the stored
            // position as a relative move; e.g. stored 5000 and target 4200 send -800. Nothing is
            // sent when the difference is 0. On failure a rack error is filed for rea or hatch,
            // the axis is homed and the move is tried once more; a second failure rethrows.
            HardwareCommandResult commandRes=HardwareCommandResult.All_OK;

            for(int tryAgain=0; tryAgain<=1; tryAgain++)
            {
                MoveCannulaRelativeCommand moveCannulaCommand=new MoveCannulaRelativeCommand();
                moveCannulaCommand.SetHatchIdle = setHatchIdle;
                moveCannulaCommand.Distance=(int)newPosition-(int)currentXYZPosition.GetOneDimensionPosition(direction);
                if(moveCannulaCommand.Distance==0)
                {
                    return commandRes;
                }
                moveCannulaCommand.direction=direction;
                switch (direction)
                {
                    case MovementDirection.DirectionX :
                        moveCannulaCommand.Speed=SpeedX;
                        moveCannulaCommand.Ramp=RampX;
                         break;
                     case MovementDirection.DirectionZ :
                         // Any Z move other than a sensor move makes the sensor offset unknown.
                         currentStepsAfterCannulaSensor = STEPS_AFTER_CANNULA_SENSOR_UNKNOWN;
                        moveCannulaCommand.Speed=SpeedZ;
                        moveCannulaCommand.Ramp=RampZ;
                         break;
                    case MovementDirection.DirectionReaMotor :
                        moveCannulaCommand.Speed=SpeedRea;
                        moveCannulaCommand.Ramp=RampRea;
                        break;
                    case MovementDirection.DirectionHatchMotor :
                        moveCannulaCommand.Speed=SpeedHatch;
                        moveCannulaCommand.Ramp=RampHatch;
                        break;
                }

                try
                {
                    theMachineController.RunCommand(moveCannulaCommand,0, ref commandRes);
                    // The stored position is set to the target, not read back; drift is caught by
                    // later UpdateCurrentPosition checks.
                    currentXYZPosition.SetOneDimensionPosition(moveCannulaCommand.direction, newPosition);
                }
                catch(Exception e)
                {
                    if (moveCannulaCommand.direction == MovementDirection.DirectionReaMotor || 
                        moveCannulaCommand.direction == MovementDirection.DirectionHatchMotor) 
                    {
                        // Rack holder code 1 for the rea axis, 2 for the hatch axis.
                        uint rack;
                        if (moveCannulaCommand.direction == MovementDirection.DirectionReaMotor) 
                            rack = 1;
                        else
                            rack = 2;

                        RackInsertError err;
                        // An inward move failing with an error code other than 1001 is reported as
                        // an insertion error, the bar variant for codes 7 and 9, and is rethrown
                        // without a retry.
                        if(moveCannulaCommand.MovingInwards() && 
                            moveCannulaCommand.errorcode != 1001)
                        {
                            if (moveCannulaCommand.errorcode == 7 ||
                                moveCannulaCommand.errorcode == 9)
                                err = new RackInsertBarError();
                            else
                                err = new RackInsertError();

                            err.RackHolderCode = rack;

                            Machine.GetUniqueInstance().theErrorHandler.AddErrorReport(err, this, 0);
                            throw e;
                        }

                        // Other rack failures are reported as a move error and then go on to the
                        // home-and-retry path.
                        RackMoveError e1 = new RackMoveError();
                        e1.RackHolderCode = rack;
                        Machine.GetUniqueInstance().theErrorHandler.AddErrorReport(e1, this, 0);
                    }
                    
                    if(tryAgain==1)
                    {
                        throw e;
                    }
                    else
                    {
                        // Marks the result as recovered before homing the axis and retrying.
                        commandRes=HardwareCommandResult.recovered_but_OK;
                        GoHome(direction);
                        continue;
                    }
                }
                break;
            }
            return commandRes;
        }


        internal HardwareCommandResult GotoPosition(IPosition newPosition)
        {
            return GotoPosition(newPosition, false);
        }// GotoPosition

        internal HardwareCommandResult GotoPosition(IPosition newPosition, bool setHatchIdle)
        {
            // Moves all active axes of a target in a fixed order and records the target as
            // performed. It returns at once when the target equals the last performed one, and an
            // AirPosition only homes Z. Otherwise X is first checked against its encoder; hatch
            // and rea move only when an active one differs from its stored value; X moves only
            // when its target differs; Z moves last. Any exception clears the performed target
            // before being rethrown.
            int result = 0;
            
			// The status is sent before the early return, so it goes out even when nothing moves.
			SendSimpleStatusRI(SimpleStatusRI.StatusString.MOVING_ARM);
            XYZPosition newXYZPosition=newPosition.GetPosition();
            if (newXYZPosition.Equals(performedXYZPosition))
            {
                return HardwareCommandResult.All_OK;
            }
            try
            {
                if (newXYZPosition is AirPosition)
                {
                    result |= (int)this.GotoAirPosition();
                    performedXYZPosition = newXYZPosition.ShallowClone(false);
                    return (HardwareCommandResult)result;
                }
                // make sure X doesnt think it has been moved
                if (!UpdateCurrentPosition(MovementDirection.DirectionX))
                {
                    // Z is homed before X so the cannula is lifted before X is re-homed.
                    GoHome(MovementDirection.DirectionZ);
                    GoHome(MovementDirection.DirectionX);
                    if (!UpdateCurrentPosition(MovementDirection.DirectionX))
                    {
                        throw new ApplicationException("X Motor probably moved");
                    }
                }

                UInt32 readPos;
                // Init encoder must be set to unknown
                UInt32 initEnc = UInt32.MaxValue;
                // Dont move vertically settings (hatch and rea) if not absolutly necessary (slow)
                if ((newXYZPosition.HatchPositionActive && newXYZPosition.HatchPosition != currentXYZPosition.HatchPosition) ||
                    (newXYZPosition.ReaPositionActive && newXYZPosition.ReaPosition != currentXYZPosition.ReaPosition))
                {
                    // If X position is not near wash position, make sure the cannula is up
                    if (Math.Abs((int)(currentXYZPosition.XPosition - theWashBinLocation.XPosition)) > STEPS_DIFF_LIMIT)
                    {
                        // Keeps homing Z until the cannula is up; GoHome throws when the cannula
                        // never reports up, which ends the loop.
                        while (!CannulaIsUp())
                        {
                            result |= (int)GoHome(MovementDirection.DirectionZ);
                        }
                    }

                    // Rea is re-homed only when its encoder disagrees and the rack-not-OK sensor
                    // is off; a homing failure is swallowed and the second check decides whether
                    // to throw.
                    if (newXYZPosition.ReaPositionActive && 
                        !UpdateCurrentPosition(MovementDirection.DirectionReaMotor) &&
                        !Machine.GetUniqueInstance().GetSensor(Parameters.RACK_NOT_OK_PATTERN))
                    {
                        try
                        {
                            GoHome(MovementDirection.DirectionReaMotor);
                        }
                        catch {}
                        if (!Machine.GetUniqueInstance().GetSensor(Parameters.RACK_NOT_OK_PATTERN) && 
                            !UpdateCurrentPosition(MovementDirection.DirectionReaMotor))
                        {
                            throw new ApplicationException("Rea Motor probably moved");
                        }
                    }

                    // Hatch has no rack sensor check: a mismatch homes it, and a second mismatch
                    // throws.
                    if (newXYZPosition.HatchPositionActive && !UpdateCurrentPosition(MovementDirection.DirectionHatchMotor))
                    {
                        GoHome(MovementDirection.DirectionHatchMotor);
                        if (!UpdateCurrentPosition(MovementDirection.DirectionHatchMotor))
                        {
                            throw new ApplicationException("Hatch Motor probably moved");
                        }
                    }

                    // When HatchMustBeOpen(true) holds, hatch moves before rea; otherwise rea
                    // moves first and hatch last, and only that last hatch move passes
                    // setHatchIdle.
                    if (newXYZPosition.ReaPositionActive && 
                        newXYZPosition.HatchMustBeOpen(true))
                    {
                        if (newXYZPosition.HatchPositionActive)
                        {
                            result |= (int)DoGotoPosition(MovementDirection.DirectionHatchMotor, newXYZPosition.HatchPosition);
                        }
                        if (newXYZPosition.ReaPositionActive)
                        {
                            result |= (int)DoGotoPosition(MovementDirection.DirectionReaMotor, newXYZPosition.ReaPosition);
                            // The rea encoder is noted right after its move so a shift during the
                            // X move can be detected.
                            initEnc = GetReaEncoderPos(out readPos);
                        }
                    }
                    else
                    {
                        if (newXYZPosition.ReaPositionActive)
                        {
                            result |= (int)DoGotoPosition(MovementDirection.DirectionReaMotor, newXYZPosition.ReaPosition);
                            initEnc = GetReaEncoderPos(out readPos);
                        }
                        if (newXYZPosition.HatchPositionActive)
                        {
                            result |= (int)DoGotoPosition(MovementDirection.DirectionHatchMotor, newXYZPosition.HatchPosition, setHatchIdle);
                        }
                    }
                }

                // X moves when it differs from the performed X, or, with no performed target, when
                // it is at least 25 steps from the stored X; && binds tighter than ||, so these
                // are the two cases.
                if (performedXYZPosition != null && newXYZPosition.XPosition != performedXYZPosition.XPosition||
                    performedXYZPosition==null && Math.Abs((int)(newXYZPosition.XPosition-currentXYZPosition.XPosition))>=STEPS_DIFF_LIMIT)
                {
                    while (!CannulaIsUp())
                    {
                        result |= (int)GoHome(MovementDirection.DirectionZ);
                    }

                    result |= (int)DoGotoPosition(MovementDirection.DirectionX, newXYZPosition.XPosition);
                }
                // Rea counts as moved when its encoder shifted by more than 256 microsteps since
                // its move; e.g. a change of 7 counts is 268.8 and throws, while 6 counts is 230.4
                // and passes.
                if (initEnc != UInt32.MaxValue)
                {
                    uint readenc = GetReaEncoderPos(out readPos);
                    if (Math.Abs(ENCODER_TO_uSteps * ((int)initEnc - (int)readenc)) > SERVO_LIMIT_uSteps)
                    {
                        throw new ApplicationException("Rea was moved");
                    }
                }
                // A SensorPosition goes through DoGotoSensor even when ZPositionActive is false.
                if (newXYZPosition is SensorPosition)
                {
                    result |= (int)this.DoGotoSensor((SensorPosition)newXYZPosition);
                }
                else if (newXYZPosition.ZPositionActive)
                {
                    result |= (int)DoGotoPosition(MovementDirection.DirectionZ, newXYZPosition.ZPosition);
                }
            }
            catch (Exception e)
            {
                // the cannula is probably not at moved it during the move
                performedXYZPosition = null;
                throw e;
            }
            // Only reached when every move succeeded.
            performedXYZPosition = newXYZPosition.ShallowClone(false);
            
            return (HardwareCommandResult) result;
        }// GotoPosition

        internal HardwareCommandResult GotoAirPosition()
        {
            // The air position is Z homed, which also checks that the cannula reports up.
            return this.GoHome(MovementDirection.DirectionZ);
        }

        internal HardwareCommandResult GotoNormalPosition()
        {
            return GotoPosition(theNormalPosition, true);
        }

        internal HardwareCommandResult GotoWashbinPosition(bool above)
        {
            if (above)
            {
                return GotoPosition(theAboveWashBinLocation);
            }
            else
            {
                return GotoPosition(theWashBinLocation);
            }
        }

        /// <summary>
        /// Stops the rea servo and logs the error, with an empty string logged as Unknown. On abort
        /// it only lifts Z, and only when X is more than 25 steps from the wash bin; otherwise it
        /// homes all axes, goes to the normal position and then into the wash bin.
        /// </summary>
        internal void GoToSafeHaven(bool aborted, string error)
        {
            ReaServo(false);
            if (error == "")
                error = "Unknown";
            LogMaster.AddToLog(262144ul, "Cannula - Go to Safe Haven. Error = " + error);
            if (aborted)
            {
                if (Math.Abs((int)(currentXYZPosition.XPosition - theWashBinLocation.XPosition)) > STEPS_DIFF_LIMIT)
                    GotoAirPosition();
            }
            else
            {
                this.Reset();
                this.GotoNormalPosition();
                this.GotoWashbinPosition(false);
            }
        }

        private void Shake(MovementDirection direction, int amplitude)
        {
            HardwareCommandResult commandRes = HardwareCommandResult.All_OK;
            // Runs with i = 1 and then i = -1, so the axis moves by +amplitude and back by
            // -amplitude. Failures are ignored and stored positions are not updated. Only X and Z
            // set speed and ramp; other directions leave them unset.
            for (int i = 1; i > -2; i -= 2)
            {
                MoveCannulaRelativeCommand moveCannulaCommand = new MoveCannulaRelativeCommand();
                moveCannulaCommand.Distance = i * amplitude;
                moveCannulaCommand.direction = direction;
                switch (direction)
                {
                    case MovementDirection.DirectionX:
                        moveCannulaCommand.Speed = SpeedX;
                        moveCannulaCommand.Ramp = RampX;
                        break;
                    case MovementDirection.DirectionZ:
                        currentStepsAfterCannulaSensor = STEPS_AFTER_CANNULA_SENSOR_UNKNOWN;
                        moveCannulaCommand.Speed = SpeedZ;
                        moveCannulaCommand.Ramp = RampZ;
                        break;
                }
                try
                {
                    theMachineController.RunCommand(moveCannulaCommand, 0, ref commandRes, false);
                }
                catch (System.Exception)
                {
                    // just ignore shake
                }
            }
        }

        internal void ShakeX(int amplitude)
        {
            Shake(MovementDirection.DirectionX, amplitude);
        }

        internal HardwareCommandResult Reset()
        {
            // C# evaluates left to right, so Z is homed and lifted before X, rea and hatch move; |
            // combines the four results as flags.
            return GoHome(MovementDirection.DirectionZ) | GoHome(MovementDirection.DirectionX) | GoHome(MovementDirection.DirectionReaMotor) | GoHome(MovementDirection.DirectionHatchMotor);
        }

        internal HardwareCommandResult ResetRea()
        {

            // Goes into the wash bin before rea is homed.
            GotoWashbinPosition(false);
            return (GoHome(MovementDirection.DirectionReaMotor));
        }

        internal HardwareCommandResult ReleaseXZ()
        {
            // Sets X and Z idle and combines their results. Idling Z makes the sensor offset
            // unknown; the stored positions are left as they were.
            int result = 0;
            HardwareCommandResult commandResult = HardwareCommandResult.All_OK;
            MotorSetIdleCommand xIdleCommand = new MotorSetIdleCommand();
            xIdleCommand.motor = Motors.DirectionXMotor;
            theMachineController.RunCommand(xIdleCommand, 1, ref commandResult);
            result |= (int)commandResult;

            MotorSetIdleCommand zIdleCommand = new MotorSetIdleCommand();
            zIdleCommand.motor = Motors.DirectionZMotor;
            currentStepsAfterCannulaSensor = STEPS_AFTER_CANNULA_SENSOR_UNKNOWN;
            theMachineController.RunCommand(zIdleCommand, 1, ref commandResult);
            return (HardwareCommandResult)(result | (int)commandResult);
        }


        /// <summary>
        /// True once the servo loop has corrected rea since it was last started.
        /// </summary>
        internal bool ServoActivated
        {
            get
            {
                return _servoActivated;
            }
        }

        private UInt32 GetReaEncoderPos(out UInt32 pos)
        {
            // Passes the rea step position back through the out parameter and returns the raw
            // encoder count, which callers scale by 38.4 to compare with steps; the result flag is
            // discarded.
            HardwareCommandResult postres = HardwareCommandResult.All_OK;
            GetMotorPositionCommand command = new GetMotorPositionCommand();
            command.motor = Motors.ReagentHolderMotor;
            theMachineController.RunCommand(command, 0, ref postres, false);
            pos = command.Position;
            return command.Encoder;
        }

        internal bool MoveReaToPositionUsingEncoder(UInt32 requestedPosition)
        {
            // Moves rea toward a step target using the encoder rather than the stored position. It
            // returns true when the gap exceeds 256 microsteps and a move was sent, even if that
            // move threw, and false when rea is already close; e.g. target 40000 with encoder 1000
            // (38400) sends a 1600-step move.
            uint readpos;
            UInt32 encpos = GetReaEncoderPos(out readpos);
            double diff = (requestedPosition - ENCODER_TO_uSteps * (double)encpos);
            if (Math.Abs(diff) > SERVO_LIMIT_uSteps)
            {
                MoveCannulaRelativeCommand moveCannulaRelativeCommand = new MoveCannulaRelativeCommand();
                moveCannulaRelativeCommand.Distance = Convert.ToInt32(diff);
                moveCannulaRelativeCommand.direction = MovementDirection.DirectionReaMotor;
                moveCannulaRelativeCommand.Speed = SpeedRea;
                moveCannulaRelativeCommand.Ramp = RampRea;
                try
                {
                    HardwareCommandResult res = HardwareCommandResult.All_OK;
                    theMachineController.RunCommand(moveCannulaRelativeCommand, 0, ref res);
                }
                catch
                { }
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Background loop that keeps rea at the encoder value read at its start, polling every 200
        /// ms until servoActive is cleared or a later ReaServo(true) starts a new loop.
        /// </summary>
        private void DoServo(object obj)
        {
            uint inittime;
            // The encoder value at loop start is the position held.
            UInt32 startpos = GetReaEncoderPos(out inittime);

            while (servoActive && obj == servoLoop)
            {
                try
                {
                    uint pos;
                    UInt32 encpos = GetReaEncoderPos(out pos);
                    Thread.Sleep(200);

                    // The correction is start minus now, in microsteps; e.g. start 1000 and now
                    // 990 give 384, which exceeds 256 and sends a +384 step move.
                    double difference = ENCODER_TO_uSteps * ((int)startpos - (int)encpos);

                    // The conditions are checked again after the 200 ms sleep, so a stopped or
                    // replaced loop sends no move.
                    if (Math.Abs(difference) > SERVO_LIMIT_uSteps && servoActive && obj == servoLoop)
                    {
                        _servoActivated = true;
                        MoveCannulaRelativeCommand moveCannulaRelativeCommand = new MoveCannulaRelativeCommand();
                        moveCannulaRelativeCommand.Distance = Convert.ToInt32(difference);
                        moveCannulaRelativeCommand.direction = MovementDirection.DirectionReaMotor;
                        moveCannulaRelativeCommand.Speed = SpeedRea;
                        moveCannulaRelativeCommand.Ramp = RampRea;
                        try
                        {
                            HardwareCommandResult res = HardwareCommandResult.All_OK;
                            if (servoActive && obj == servoLoop)
                            {
                                theMachineController.RunCommand(moveCannulaRelativeCommand, 0, ref res);
                            }
                        }
                        catch
                        { }
                    }
                }
                catch
                {
                    // Abort servo if errors to not act as a watchdog and disables statuscheck.
                    // The servos configuration is broken if it generates error, attempt to run without servo.
                    servoActive = false;
                    Logger.Log("Servo method failed, resumed");
                }
            }
        }

        internal void ReaServo(bool begin)
        {
            // Starting while no loop is active creates a new token and queues DoServo on the
            // thread pool; stopping clears servoActive, which ends the running loop at its next
            // check. Calling with true while a loop is active changes nothing.
            if(!servoActive & begin)
            {
                servoActive = true;
                _servoActivated = false;
                servoLoop = new object();
                ThreadPool.QueueUserWorkItem(new WaitCallback(DoServo), servoLoop);
            }
            else
            {
                servoActive = begin;
            }        
        }

        internal HardwareCommandResult GotoPositionXOffsetAdjust(SensorPosition newPosition)
        {
            // Re-homes all axes until X agrees with its encoder, then takes the read position as
            // performed, so GotoPosition moves X only when the target X differs from it.
            while(!UpdateCurrentPosition(MovementDirection.DirectionX))
            {
                this.Reset();
            }
            performedXYZPosition = currentXYZPosition.ShallowClone(true);
            return GotoPosition(newPosition);
        }

        internal HardwareCommandResult AdjustForNewSensorOffset(int deltaZ)
        {
            // Moves Z by deltaZ steps without changing stored Z, and marks the sensor offset
            // unknown so the next sensor move searches again.
            MoveCannulaRelativeCommand moveCannulaRelativeCommand = new MoveCannulaRelativeCommand();
            moveCannulaRelativeCommand.Distance = deltaZ;
            moveCannulaRelativeCommand.direction = MovementDirection.DirectionZ;
            moveCannulaRelativeCommand.Speed = SpeedZ;
            moveCannulaRelativeCommand.Ramp = RampZ;
            currentStepsAfterCannulaSensor = STEPS_AFTER_CANNULA_SENSOR_UNKNOWN;
            HardwareCommandResult res = HardwareCommandResult.All_OK;
            MachineController.GetUniqueInstance().RunCommand(moveCannulaRelativeCommand, 0, ref res);
            return res;
        }

        /// <summary>
        /// Performs a move on one of the XYZ axises.
        /// </summary>
        /// <param name="distance">Number of steps</param>
        /// <param name="direction">Motor axis</param>
        /// <returns>Should always be All_Ok</returns>
        internal HardwareCommandResult AdjustMotorPos(int distance, MovementDirection direction)
        {
            HardwareCommandResult commandRes = HardwareCommandResult.All_OK;
            MoveCannulaRelativeCommand moveCannulaCommand = new MoveCannulaRelativeCommand();
            moveCannulaCommand.Distance = distance;
            if (moveCannulaCommand.Distance == 0)
            {
                return commandRes;
            }
            moveCannulaCommand.direction = direction;
            switch (direction)
            {
                case MovementDirection.DirectionX:
                    moveCannulaCommand.Speed = SpeedX;
                    moveCannulaCommand.Ramp = RampX;
                    break;
                case MovementDirection.DirectionZ:
                    currentStepsAfterCannulaSensor = STEPS_AFTER_CANNULA_SENSOR_UNKNOWN;
                    moveCannulaCommand.Speed = SpeedZ;
                    moveCannulaCommand.Ramp = RampZ;
                    break;
                case MovementDirection.DirectionReaMotor:
                    moveCannulaCommand.Speed = SpeedRea;
                    moveCannulaCommand.Ramp = RampRea;
                    break;
                case MovementDirection.DirectionHatchMotor:
                    moveCannulaCommand.Speed = SpeedHatch;
                    moveCannulaCommand.Ramp = RampHatch;
                    break;
            }

            theMachineController.RunCommand(moveCannulaCommand, 0, ref commandRes);
            // Re-reads the axis so the stored position follows the move; the encoder check result
            // is ignored.
            UpdateCurrentPosition(direction);
            return commandRes;
        }

        private static Cannula uniqueInstance;

        /// <summary>
        /// Encoder gap, in microsteps, beyond which the servo corrects rea and GotoPosition treats
        /// rea as moved.
        /// </summary>
        private const double SERVO_LIMIT_uSteps = 256;

        /// <summary>
        /// Private so GetUniqueInstance is the only way to create an instance.
        /// </summary>
        private Cannula()
        {
        }

        /// <summary>
        /// Microsteps per encoder count; encoder values are multiplied by this before being
        /// compared with step positions.
        /// </summary>
        private const double ENCODER_TO_uSteps = 38.4;

        /// <summary>
        /// Per-axis step positions as last read or commanded; GetUniqueInstance creates it, not the
        /// constructor.
        /// </summary>
        private XYZPosition currentXYZPosition;
    }
}
