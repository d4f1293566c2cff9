/*
 * Drives one stepper-motor channel through the command interface inherited from IC801. Each
 * operation sends a CommandCode with a byte payload. Reads then fetch a fixed-size reply whose
 * last byte is a CRC8 over the bytes before it. Initialize runs three steps in order: the
 * configuration, then INIT with the home position, then MOTOR_ABORT. Homing has two stages:
 * LeaveHome backs off the home sensor against HomeDirection using MoveRelative, then the
 * six-argument GoToHome drives toward it, with one retry. MoveRelative and GoToHome share the
 * inherited Busy flag and DoneEvent, and logging is gated by BoardConfig.LogLevel masks: 1 for
 * errors, 2 for warnings, 4 for timing diagnostics and 128 for CRC dumps.
 */
using CommonTools;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Threading;
using Utility;
namespace TalnoVex
{
    /// <summary>
    /// Class IC801StepperMotor.
    /// Implements the <see cref="TalnoVex.IC801" />
    /// </summary>
    /// <seealso cref="TalnoVex.IC801" />

    public class IC801StepperMotor : IC801
    {
        /// <summary>
        /// The step lock
        /// </summary>
        protected static Object StepperLock = new object();
        /// <summary>
        /// The saved home position
        /// </summary>
        protected static int savedHomePosition = 0;
        /// <summary>
        /// The active stepper motor
        /// </summary>
        protected static ESpiChannel activeStepperMotor = ESpiChannel.UNKNOWN_7;
        /// <summary>
        /// Gets or sets a value indicating whether [home direction].
        /// </summary>
        /// <value><c>true</c> if [home direction]; otherwise, <c>false</c>.</value>
        public bool HomeDirection { get; set; }
        /// <summary>
        /// Gets or sets the configuration.
        /// </summary>
        /// <value>The configuration.</value>
        public StepperConfig Config { get; set; }


        /// <summary>
        /// Initializes a new instance of the <see cref="IC801StepperMotor"/> class.
        /// </summary>
        /// <param name="aName">a name.</param>
        /// <param name="aChannel">a channel.</param>
        public IC801StepperMotor(String aName, ESpiChannel aChannel)
        {
            // The name and channel appear in ToString and the log lines. SpiChannel is also passed
            // to FetchDataFromBuffer and the status reads, and it picks the homing distances in
            // LeaveHome.
            Name = aName;
            SpiChannel = aChannel;
        }
        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            // Prints the name followed by the channel's numeric enum value in brackets; a motor
            // named StepperX on a channel whose value is 3 prints StepperX[3].
            return String.Format("{0}[{1}]", Name, (int)SpiChannel);
        }
        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// <returns>ReturnCode.</returns>
        public virtual ReturnCode Initialize()
        {
            ReturnCode result = ReturnCode.NO_ERROR;
            string sError = "";
            // Busy is cleared both before and after the sequence, so the motor is not reported
            // busy after initialization whatever state it was left in.
            this.Busy = false;

            // Each later step runs only if the one before returned NO_ERROR, so a failed
            // configuration skips both the INIT and the MOTOR_ABORT commands.
            result = ApplyConfiguration();

            Logger.TraceQWriteLine("Send Init Cmd to " + SpiChannel.ToString());
            // General init command.
            if (result == ReturnCode.NO_ERROR)
            {
                // A fixed 50 ms pause comes before each of the two commands that follow the
                // configuration step.
                Thread.Sleep(50);
                // The INIT payload is Config.HOME_POSITION encoded by ByteTools.ToBytes with false
                // as its second argument, via the private int overload of SetUpTransmitBuffer.
                Byte[] TransmitBuffer = SetUpTransmitBuffer(Config.HOME_POSITION);
                result = SendCommand(CommandCode.INIT, ref sError, TransmitBuffer);
            }
            else
            {
                sError = "Stepper Config cmd failed due to" + result.ToString() + " for channel " + SpiChannel.ToString();
                // Mask 1 of BoardConfig.LogLevel gates the time-stamped error entry; the trace
                // line below is written regardless of the log level.
                if ((BoardConfig.LogLevel & 1) == 1)
                {
                    Logger.LogTimeAndString(sError);
                };
                Logger.TraceQWriteLine(sError);
            }
            if (result == ReturnCode.NO_ERROR)
            {
                Thread.Sleep(50);
                Logger.TraceQWriteLine("Send Motor_Abort to " + SpiChannel.ToString());
                // Sent only after INIT succeeds, with an empty payload; its return code becomes
                // the result of Initialize.
                result = SendCommand(CommandCode.MOTOR_ABORT, ref sError, new Byte[0]);
            }
            else
            {
                // Reached when either the configuration step or the INIT command left result set
                // to an error code.
                sError = "Stepper Init cmd failed due to" + result.ToString() + " for channel " + SpiChannel.ToString();
                if ((BoardConfig.LogLevel & 1) == 1)
                {
                    Logger.LogTimeAndString(sError);
                };
                Logger.TraceQWriteLine(sError);
            }
            this.Busy = false;
            return result;
        }
        /// <summary>
        /// Sets the configuration tmc389.
        /// </summary>
        /// <param name="config">The configuration.</param>
        /// <returns>ReturnCode.</returns>
        public virtual ReturnCode SetConfigTmc389(Byte[] config)
        {
            String error = "";
            ReturnCode result;

            // The caller's bytes go out unchanged as the payload; their length and layout are not
            // checked here, and the error text from SendCommand is not passed back.
            result = SendCommand(CommandCode.MOTOR_SET_CONFIG_TMC389, ref error, config);

            return result;
        }

        /// <summary>
        /// Gets the configuration tmc389.
        /// </summary>
        /// <param name="config">The configuration.</param>
        /// <returns>ReturnCode.</returns>
        public virtual ReturnCode GetConfigTmc389(ref Byte[] config)
        {
            String error = "";
            ReturnCode result;
            // The configuration is not returned by this command; it is read afterwards as a
            // separate 20-byte fetch from this channel's buffer.
            result = SendCommand(CommandCode.MOTOR_GET_CONFIG_TMC389, ref error, new Byte[0]);

            if (result == ReturnCode.NO_ERROR)
            {
                if (result == ReturnCode.NO_ERROR)
                {
                    Byte[] data = new Byte[20];
                    result = FetchDataFromBuffer(SpiChannel, 20, ref data);

                    // A null array after the fetch becomes SPI_TRANSMISSION_ERROR. Otherwise the
                    // CRC is checked even if the fetch returned an error code, and that code is
                    // kept unless the CRC fails.
                    if (data == null)
                    {
                        result = ReturnCode.SPI_TRANSMISSION_ERROR;
                    }
                    else
                    {
                        // check CRC
                        Byte trCrc = 0;
                        // Running CRC8 that starts at 0 and folds each byte in turn through
                        // SpiApi.CRC8; for 20 bytes it covers indexes 0 to 18 and is compared with
                        // the board's CRC at index 19.
                        for (int i = 0; i < data.Length - 1; i++)
                        {
                            trCrc = SpiApi.CRC8(trCrc, data[i]);
                        }
                        if (trCrc != data[data.Length - 1])
                        {
                            Logger.TraceQWriteLine("SPI CRC Config check failed");
                            result = ReturnCode.SPI_CRC_ERROR;
                        }
                        // The fetched bytes, CRC byte included, are handed back even after a CRC
                        // mismatch, so callers must check the return code before using config.
                        config = data;
                    }
                }
                else
                {
                    result = ReturnCode.API_READY_TO_FETCH_TIMEOUT;
                }
            }


            // Any failure, including a CRC mismatch or a null fetch, is logged here when LogLevel
            // mask 1 is set.
            if (result != ReturnCode.NO_ERROR)
            {
                if ((BoardConfig.LogLevel & 1) == 1)
                {
                    Logger.LogTimeAndString("Error: Config failed: " + result.ToString());
                }
            }


            return result;
        }
        /// <summary>
        /// Checks the stepper motor input.
        /// </summary>
        /// <param name="steps">The steps.</param>
        /// <param name="speed">The speed.</param>
        /// <param name="ramp">The ramp.</param>
        /// <param name="direction">if set to <c>true</c> [direction].</param>
        /// <param name="stepsize">The stepsize.</param>
        /// <returns>ReturnCode.</returns>
        internal ReturnCode CheckStepperMotorInput(int steps, int speed, int ramp, bool direction, int stepsize)
        {

            //Boundaries check steper motor params
            uint encoder = 0;
            uint position = 0;
            int resultpos = 0;

            // Speed and ramp bounds come from the StepperConfig, and stepsize must lie in 0..255,
            // matching the single byte SetUpTransmitBuffer writes for it. The non-short-circuit |
            // evaluates every comparison.
            if (speed > Config.MAX_MOTOR_SPEED | speed < Config.MIN_MOTOR_SPEED | ramp > Config.MAX_MOTOR_RAMP | ramp < Config.MIN_MOTOR_RAMP | stepsize > 255 | stepsize < 0)
            {
                Logger.TraceQWriteLine("Input parameters out of range, check .ini file");

                return ReturnCode.PARAMETERS_OUT_OF_RANGE;
            }
            // get current position
            ReturnCode result = GetEncoderAndPosition(ref encoder, ref position);
            // A failed position read ends the check with that read's code, so the move is neither
            // approved nor rejected on range.
            if (result != ReturnCode.NO_ERROR)
            {
                return result;
            }

            // Each step counts as 256 position units. From position 5120, steps 10 gives 5120 +
            // 2560 = 7680 when direction is true, and 5120 - 2560 = 2560 when false.
            if (direction)
            {
                resultpos = (int)position + (steps * 256);
            }
            else
            {
                resultpos = (int)position - (steps * 256);
            }

            // can not result to position below MIN_POSITION and above MAX_POSITION
            if (resultpos > Config.MAX_POSITION | resultpos < Config.MIN_POSITION)
            {
                // Reached only for a target strictly outside the limits; a target equal to
                // MIN_POSITION or MAX_POSITION is accepted.
                Logger.TraceQWriteLine("Parameters out of range, resulting position: " + resultpos.ToString());
                Logger.TraceQWriteLine("Should be within " + Config.MIN_POSITION.ToString() + " and " + Config.MAX_POSITION.ToString());

                return ReturnCode.PARAMETERS_OUT_OF_RANGE;
            }

            return ReturnCode.NO_ERROR;
        }

        /// <summary>
        /// Gets the encoder and position.
        /// </summary>
        /// <param name="encoder">The encoder.</param>
        /// <param name="position">The position.</param>
        /// <returns>ReturnCode.</returns>
        public ReturnCode GetEncoderAndPosition(ref uint encoder, ref uint position)
        {
            int i = 0;
            ReturnCode result = ReturnCode.NO_ERROR;
            String sError = "";
            String strData = "";


            // Unlike the other reads in this class, the reply comes back as a string from
            // SendCommandAndReceive and is turned into bytes by ExtractDataFromReceived.
            result = SendCommandAndReceive(CommandCode.MOTOR_POSITIONS, ref strData, ref sError, new Byte[0]);
            if (result == ReturnCode.NO_ERROR)
            {
                // Fetch encoder and position
                Byte[] data = new Byte[9]; // Encoder = data[0] - data[3], Position = data[4] - [data[7] (rest byte is CRC
                // An extraction error returns at once and leaves both ref outputs as the caller
                // passed them.
                result = ExtractDataFromReceived(ref strData, 9, ref data);
                if (result != ReturnCode.NO_ERROR)
                {
                    return result;
                }


                // check CRC
                byte trCrc = 0;
                // Same running CRC8 as the other reads, here over bytes 0 to 7, compared with byte
                // 8.
                for (i = 0; i < data.Length - 1; i++)
                {
                    trCrc = SpiApi.CRC8(trCrc, data[i]);
                }
                if (trCrc != data[data.Length - 1])
                {
                    Logger.TraceQWriteLine("SPI CRC FetchEncPos failed");
                    sError = " Encoder CRC fail ";
                    for (i = 0; i < data.Length; i++)
                    {
                        sError += " " + data[i].ToString("X2");
                    }
                    sError += " CRC calc = " + trCrc.ToString("X2") + " channel " + SpiChannel.ToString();
                    return ReturnCode.SPI_CRC_ERROR;
                }

                // Both values are decoded by ByteTools.ToInteger over four bytes and cast to
                // unsigned. The outputs are written only when the command, the extraction and the
                // CRC all succeed.
                encoder = (UInt32)(CommonTools.ByteTools.ToInteger(data, 0, 4));
                position = (UInt32)(CommonTools.ByteTools.ToInteger(data, 4, 4));
                if (position == 0)
                {
                    sError = " Motor position == 0 for Channel" + SpiChannel.ToString();
                }
                return result;
            }
            // Only a failed SendCommandAndReceive reaches this point; its code is logged as a
            // warning when LogLevel mask 2 is set.
            if (result != ReturnCode.NO_ERROR)
            {
                sError = "Error: GetEncoderPos failed due to:" + result.ToString();
            }
            if (sError != "")
            {
                if ((BoardConfig.LogLevel & 2) == 2)
                {
                    Logger.LogTimeAndString("Warning: Encoder successful but " + sError);
                }
            }


            return result;
        }

        /// <summary>
        /// Sets the abs encoder.
        /// </summary>
        /// <param name="setAbsPosition">The set abs position.</param>
        /// <returns>ReturnCode.</returns>
        public virtual ReturnCode SetAbsEncoder(int setAbsPosition)
        {
            String error = "";
            ReturnCode result;
            // The position goes out as four bytes from ByteTools.ToBytes with false as its third
            // argument; the error text is not passed back.
            result = SendCommand(CommandCode.SET_ABS_ENCODER, ref error, CommonTools.ByteTools.ToBytes(setAbsPosition, 4, false));
            return result;
        }

        /// <summary>
        /// Gets the abs encoder.
        /// </summary>
        /// <param name="setAbsPosition">The set abs position.</param>
        /// <returns>ReturnCode.</returns>
        public virtual ReturnCode GetAbsEncoder(ref int setAbsPosition)
        {
            String error = "";
            Byte[] data = new Byte[5]; // Encoder X = data[0] - data[3], CRC = data[4] crc covers first 

            ReturnCode result = ReturnCode.NO_ERROR;

            // The read takes two transfers: READ_ABS_ENCODER, then a 5-byte fetch of four data
            // bytes and one CRC byte.
            result = SendCommand(CommandCode.READ_ABS_ENCODER, ref error, new Byte[0]);
            if (result == ReturnCode.NO_ERROR)
            {
                result = FetchDataFromBuffer(SpiChannel, 5, ref data);
                if (result == ReturnCode.NO_ERROR)
                {
                    // check CRC
                    Byte trCrc = 0;
                    for (int i = 0; i < data.Length - 1; i++)
                    {
                        trCrc = SpiApi.CRC8(trCrc, data[i]);
                    }
                    if (trCrc != data[data.Length - 1])
                    {
                        error = " AbsEncoder data: ";
                        for (int i = 0; i < data.Length; i++)
                        {
                            error += " " + data[i].ToString("X2");
                        }

                        error += " CRC calc = " + trCrc.ToString("X2") + " channel " + SpiChannel.ToString();
                        // The hex dump of all five bytes plus the computed CRC is logged only when
                        // LogLevel mask 128 is set.
                        if ((BoardConfig.LogLevel & 128) == 128)
                        {
                            Logger.LogTimeAndString(error);
                        }
                        return ReturnCode.SPI_CRC_ERROR;
                    }
                    // Written only on full success; on any failure the caller's value is left as
                    // it was.
                    setAbsPosition = CommonTools.ByteTools.ToInteger(data, 0, 4);
                }
            }
            return result;
        }
        /// <summary>
        /// Gets the tmc389 status.
        /// </summary>
        /// <param name="statusData">The status data.</param>
        /// <returns>ReturnCode.</returns>
        public virtual ReturnCode GetTMC389Status(ref Byte[] statusData)
        {
            String error = "";
            ReturnCode result;
            result = SendCommand(CommandCode.GET_MOTOR_STATUS, ref error, new Byte[0]);
            if (result == ReturnCode.NO_ERROR)
            {
                // The status reply is four bytes: three data bytes and a CRC8 over them in byte 3.
                Byte[] data = new Byte[4];

                result = FetchDataFromBuffer(SpiChannel, 4, ref data);
                if (result == ReturnCode.NO_ERROR)
                {
                    // check CRC
                    Byte trCrc = 0;
                    for (int i = 0; i < data.Length - 1; i++)
                    {
                        trCrc = SpiApi.CRC8(trCrc, data[i]);
                    }
                    if (trCrc != data[data.Length - 1])
                    {
                        error = " TMC389 data: ";
                        for (int i = 0; i < data.Length; i++)
                        {
                            error += " " + data[i].ToString("X2");
                        }

                        error += " CRC calc = " + trCrc.ToString("X2") + " channel " + SpiChannel.ToString();
                        if ((BoardConfig.LogLevel & 128) == 128)
                        {
                            Logger.LogTimeAndString(error);
                        }
                        return ReturnCode.SPI_CRC_ERROR;
                    }
                    // The whole array, CRC byte included, replaces the caller's reference; on any
                    // failure statusData keeps its old value.
                    statusData = data;
                }
            }
            return result;
        }

        /// <summary>
        /// Moves the relative.
        /// </summary>
        /// <param name="steps">The steps.</param>
        /// <param name="speed">The speed.</param>
        /// <param name="ramp">The ramp.</param>
        /// <param name="direction">if set to <c>true</c> [direction].</param>
        /// <param name="stepsize">The stepsize.</param>
        /// <returns>ReturnCode.</returns>
        public ReturnCode MoveRelative(uint steps, uint speed, uint ramp, bool direction, uint stepsize)
        {
            if (Busy)
            {
                Busy = false;
            }
            String strData = "";
            // Busy ends up true whatever it was before, and it is cleared again on both return
            // paths below.
            Busy = true;

            // The start timestamp and the stopwatch marks t1 (payload built), t2 (command
            // returned) and t3 (checks done) feed the diagnostic line at the end.
            String time = DateTime.Now.ToString("HH:mm:ss.fff") + ";Start MoveRelative - " + Name;
            Int64 t1 = 0;
            Int64 t2 = 0;
            Int64 t3 = 0;

            int maxtime = 0;
            Stopwatch watch = new Stopwatch();
            watch.Start();

            Byte[] TransmitBuffer = SetUpTransmitBuffer(steps, speed, ramp, direction, stepsize);

            t1 = watch.ElapsedMilliseconds;
            ReturnCode result = SendCommand(CommandCode.MOTOR_MOVE_RELATIVE, ref strData, TransmitBuffer);
            t2 = watch.ElapsedMilliseconds;
            // A failed send returns here. Busy is cleared, but DoneEvent is not set, and no
            // encoder check or abort is done.
            if (result != ReturnCode.NO_ERROR)
            {
                watch.Stop();
                if ((BoardConfig.LogLevel & 1) == 1)
                {
                    Logger.LogTimeAndString("ERROR: MoveRelative failed " + result.ToString() + " " + strData + " channel " + SpiChannel.ToString());
                }
                this.Busy = false;
                return result;
            }

            // check SPI encoder position with FPGA encoder position

            if (result == ReturnCode.NO_ERROR)
            {
                uint encoder = 0;
                uint position = 0;
                // The return code of this read is not used; only the two values it fills are
                // compared.
                GetEncoderAndPosition(ref encoder, ref position);

                // The position counter must match the encoder scaled by ENCODER_TRANSF_FAC within
                // ENCODER_POS_DIFF. With factor 4, encoder 2490 and position 10000, |10000 - 9960|
                // = 40, which passes a limit of 50 and fails a limit of 30.
                if (Math.Abs((int)position - Config.ENCODER_TRANSF_FAC * (int)encoder) > Config.ENCODER_POS_DIFF)
                {
                    result = ReturnCode.DEVIATION_ENCODER_FPGA_POSITION_COUNTER;
                }
            }






            if (result != ReturnCode.NO_ERROR)
            {
                // A deviation causes MOTOR_ABORT to be sent. The abort's own return code is not
                // kept, so the caller receives the deviation code.
                SendCommand(CommandCode.MOTOR_ABORT, ref strData, new Byte[0]);
                if ((BoardConfig.LogLevel & 2) == 128)
                {
                    Logger.LogTimeAndString("Warning: WaitForStepperDone returned " + result.ToString() + ", sending MotorAbord command.  channel " + SpiChannel.ToString());
                }
            }
            t3 = watch.ElapsedMilliseconds;

            // Timing diagnostics are written when LogLevel mask 4 is set.
            if ((BoardConfig.LogLevel & 4) == 4)
            {
                Logger.LogTimeAndString("Diagnose: ;" + time + "; Cmd sent after ;" + t1.ToString() + "; Cmd wait after ;" + t2.ToString() + "; Cmd done after ;" + t3.ToString() + "; TimeOut was " + maxtime.ToString() + " Steps: " + steps.ToString() + " Speed: " + speed.ToString() + " Ramp: " + ramp.ToString());
            }
            this.Busy = false;
            watch.Stop();
            // DoneEvent is set only on this path, after Busy has been cleared, so a waiter woken
            // by it finds Busy false.
            this.DoneEvent.Set();
            return result;
        }

        /// <summary>
        /// Sets up transmit buffer.
        /// </summary>
        /// <param name="steps">The steps.</param>
        /// <param name="speed">The speed.</param>
        /// <param name="ramp">The ramp.</param>
        /// <param name="direction">if set to <c>true</c> [direction].</param>
        /// <param name="stepsize">The stepsize.</param>
        /// <returns>System.Byte[].</returns>
        public Byte[] SetUpTransmitBuffer(uint steps, uint speed, uint ramp, bool direction, uint stepsize)
        {
            // A stepsize above 255 is clamped to 255 rather than rejected, so it fits the single
            // byte written last.
            if (stepsize > 255)
            {
                stepsize = 255;
            }

            // Payload order is steps, speed and ramp, each encoded by ByteTools.ToBytes with
            // false, then one direction byte (1 for true, 0 for false), then one stepsize byte.
            List<Byte> tx = new List<byte>();
            tx.AddRange(CommonTools.ByteTools.ToBytes(steps, false));
            tx.AddRange(CommonTools.ByteTools.ToBytes(speed, false));
            tx.AddRange(CommonTools.ByteTools.ToBytes(ramp, false));
            tx.Add((byte)(direction ? 1 : 0));
            tx.Add((byte)stepsize);
            return tx.ToArray();

        }
        /// <summary>
        /// Sets up transmit buffer.
        /// </summary>
        /// <param name="homePosition">The home position.</param>
        /// <returns>System.Byte[].</returns>
        private Byte[] SetUpTransmitBuffer(int homePosition)
        {
            // Called only by Initialize, to encode Config.HOME_POSITION as the INIT payload.
            return CommonTools.ByteTools.ToBytes(homePosition, false);

        }

        /// <summary>
        /// Gotoes the home.
        /// </summary>
        /// <param name="speed">The speed.</param>
        /// <param name="ramp">The ramp.</param>
        /// <param name="stepsize">The stepsize.</param>
        /// <returns>ReturnCode.</returns>
        public virtual ReturnCode GoToHome(uint speed, uint ramp, uint stepsize)
        {
            Logger.TraceQWriteLine(";;GOHOME TO BE STARTED on channel " + SpiChannel.ToString());

            // A busy motor is refused, but Busy is cleared before returning, so a second call
            // right after this one goes ahead.
            if (Busy)
            {
                if ((BoardConfig.LogLevel & 2) == 2)
                {
                    Logger.LogTimeAndString("Warning: GoToHome is busy channel " + SpiChannel.ToString());
                }
                Busy = false;
                return ReturnCode.API_MOTOR_THREAD_IS_BUSY;
            }
            ReturnCode result = ReturnCode.NO_ERROR;
            // Backs off the home sensor first, moving opposite to HomeDirection, so the homing run
            // starts from outside the sensor.
            result = LeaveHome(speed, ramp, !HomeDirection, stepsize);
            if (result != ReturnCode.NO_ERROR)
            {
                if ((BoardConfig.LogLevel & 2) == 2)
                {
                    Logger.LogTimeAndString("Warning: Cannot LeaveHome due to " + result.ToString() + " channel " + SpiChannel.ToString());
                }
            }
            if (result == ReturnCode.NO_ERROR)
            {
                // The homing run moves toward HomeDirection, with the home-sensor status bit as
                // end switch and target position 0.
                result = GoToHome(speed, ramp, HomeDirection, stepsize, (byte)MSP430F5310.EStatus.HomeSensor, aPos: 0);

                // On failure the leave-and-home pair is tried once more. The method returns the
                // code of the last step attempted, and only a failure of the second homing run is
                // logged as an error.
                if (result != ReturnCode.NO_ERROR)
                {
                    result = LeaveHome(speed, ramp, !HomeDirection, stepsize);
                    if (result != ReturnCode.NO_ERROR)
                    {
                        if ((BoardConfig.LogLevel & 2) == 2)
                        {
                            Logger.LogTimeAndString("Warning: Cannot retry LeaveHome due to " + result.ToString() + " channel " + SpiChannel.ToString());
                        }
                    }
                    if (result == ReturnCode.NO_ERROR)
                    {
                        result = GoToHome(speed, ramp, HomeDirection, stepsize, (byte)MSP430F5310.EStatus.HomeSensor, aPos: 0);
                        if ((result != ReturnCode.NO_ERROR) && ((BoardConfig.LogLevel & 1) == 1))
                        {

                            Logger.LogTimeAndString("Error: GoHome failed due to " + result.ToString() + " at speed " + speed.ToString() + " ramp " + ramp.ToString() + " channel" + SpiChannel.ToString());
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Leaves the home.
        /// </summary>
        /// <param name="speed">The speed.</param>
        /// <param name="ramp">The ramp.</param>
        /// <param name="direction">if set to <c>true</c> [direction].</param>
        /// <param name="stepsize">The stepsize.</param>
        /// <returns>ReturnCode.</returns>
        public virtual ReturnCode LeaveHome(uint speed, uint ramp, bool direction, uint stepsize)
        {

            ReturnCode result = ReturnCode.NO_ERROR;
            bool homeflag = false;
            // The at-home flag is read before the channel switch. For the reagent and default
            // channels, its return code is then replaced by the GetAbsEncoder result.
            result = isAtHome(ref homeflag);
            // steps is a first large move, and steps2 is the size of each further move while the
            // sensor still reads home. Both are replaced per channel below.
            uint steps = 20000;
            uint steps2 = 3000;
            int position = 0;


            // Z and the door make no first move and step out in 3000 and 6000 increments. X moves
            // 20000 first, reagent 40000 then 9000s, and any other channel 140000 then 3000s. Only
            // reagent and default read the absolute encoder.
            switch (SpiChannel)
            {
                case ESpiChannel.STEPPER_Z:
                    // bring cannula out of top position.
                    steps = 0;
                    steps2 = 3000;
                    break;

                case ESpiChannel.STEPPER_X:
                    steps = 20000;
                    steps2 = 3000;
                    break;

                case ESpiChannel.STEPPER_DOOR:
                    steps = 0;
                    steps2 = 6000;
                    break;

                case ESpiChannel.STEPPER_REAGENT:
                    result = GetAbsEncoder(ref position);
                    steps = 40000;
                    steps2 = 9000;
                    break;

                default:
                    result = GetAbsEncoder(ref position);
                    steps = 140000;
                    steps2 = 3000;
                    break;
            }
            // If not at home and encoder is not negative, we are ready.
            if (homeflag == false && position >= 0)
            {
                // Returns without moving when the sensor is clear and position is not negative. Z,
                // X and the door keep position 0, so they return here whenever the sensor is
                // clear. A reagent reading of -500 with the sensor clear instead causes one
                // 40000-step move.
                return result;
            }
            if (steps != 0)
            {
                // A deviation between encoder and position counter is accepted for this move; the
                // result is then replaced by the home-sensor read.
                result = MoveRelative(steps, speed, ramp, direction, stepsize);
                if (result == ReturnCode.DEVIATION_ENCODER_FPGA_POSITION_COUNTER)
                {
                    result = ReturnCode.NO_ERROR;
                }
                result = isAtHome(ref homeflag);
            }
            // Go out of home switch, 10 times at most.
            for (int i = 0; i < 10; i++)
            {
                // The loop makes at most ten steps2 moves; for X starting at home, that is 20000
                // plus up to 30000 steps before giving up.
                if (homeflag == false)
                {
                    break;
                }
                result = MoveRelative(steps2, speed, ramp, direction, stepsize);
                if (result == ReturnCode.DEVIATION_ENCODER_FPGA_POSITION_COUNTER)
                {
                    result = ReturnCode.NO_ERROR;
                }
                if (result != ReturnCode.NO_ERROR)
                {
                    break;
                }
                result = isAtHome(ref homeflag);
                if (result != ReturnCode.NO_ERROR)
                {
                    break;
                }
            }
            // Still reading home after the moves, or after a failed move broke the loop, yields
            // STEPPER_MOTOR_ERROR in place of any other code.
            if (homeflag == true)
            {
                result = ReturnCode.STEPPER_MOTOR_ERROR;
            }
            return result;
        }
        /// <summary>
        /// Gotoes the home.
        /// </summary>
        /// <param name="speed">The speed.</param>
        /// <param name="ramp">The ramp.</param>
        /// <param name="direction">if set to <c>true</c> [direction].</param>
        /// <param name="stepsize">The stepsize.</param>
        /// <param name="endswitch">The endswitch.</param>
        /// <param name="aPos">a position.</param>
        /// <returns>ReturnCode.</returns>
        public virtual ReturnCode GoToHome(uint speed, uint ramp, bool direction, uint stepsize, byte endswitch, int aPos)
        {
            String time = DateTime.Now.ToString("HH:mm:ss.fff") + ";Start GoToHome - " + Name;
            Int64 t1 = 0;
            Int64 t2 = 0;
            Int64 t3 = 0;

            Stopwatch watch = new Stopwatch();
            watch.Start();
            String strData = "";
            // Home positions for z and door going from top to bottom are different than going from bottom to top.
            // In the Config ini files the values are set for bottom to top.  So after switching to Home_go_reverse one
            // will see other values in diagnostics

            Byte[] TransmitBuffer = SetUpTransmitBuffer((uint)Config.MAX_POSITION, speed, ramp, direction, stepsize);

            // The payload uses Config.MAX_POSITION, cast to uint, as the step count, together with
            // the given speed, ramp, direction and stepsize.
            ReturnCode result = SendCommand(CommandCode.MOTOR_GOTO_HOME, ref strData, TransmitBuffer);
            t1 = watch.ElapsedMilliseconds;
            t2 = watch.ElapsedMilliseconds;
            if (result == ReturnCode.NO_ERROR)
            {
                Logger.TraceQWriteLine(";;GoHome motor executed - " + Name);
            }
            else
            {
                // On failure, the MSP and SPI status bytes are read and appended to strData for
                // the log. A failure of either read returns its code at once, leaving Busy and
                // DoneEvent untouched.
                Byte mspstatusFlags = 0;
                ReturnCode iMSPResult = GetStatusMSP(SpiChannel, ref mspstatusFlags);
                if (iMSPResult != ReturnCode.NO_ERROR)
                {
                    if ((BoardConfig.LogLevel & 1) == 1) {
                        Logger.LogTimeAndString("Error: GetMSPStatus command error during GoToHome ");
                    };
                    return iMSPResult;
                }

                Byte spistatus = 0;
                iMSPResult = GetStatusSPI(SpiChannel, ref spistatus);
                if (iMSPResult != ReturnCode.NO_ERROR)
                {
                    if ((BoardConfig.LogLevel & 1) == 1)
                    {
                        Logger.LogTimeAndString("Error: GetSpiStatus command error during GoToHome ");
                    }
                    return iMSPResult;
                }

                string sStatus = " MSP status: " + mspstatusFlags.ToString() + " SPI status: " + spistatus.ToString();
                strData = strData + " " + sStatus + " direction " + direction.ToString();
            }
            // Any text in strData, from the command or from the failure branch, is logged as a
            // warning under LogLevel mask 2 and also written to the trace.
            if (strData != "")
            {
                if ((BoardConfig.LogLevel & 2) == 2)
                {
                    Logger.LogTimeAndString(strData);
                };
            }
            if (strData != "")
            {
                Logger.TraceQWriteLine(strData);
            }
            t3 = watch.ElapsedMilliseconds;

            if ((BoardConfig.LogLevel & 4) == 4)
            {
                Logger.LogTimeAndString("Diagnose: ;" + time + ";Cmd sent after ;" + t1.ToString() + "; Cmd wait after ;" + t2.ToString() + "; Cmd done after ;" + t3.ToString());
            }
            watch.Stop();
            // Busy is cleared and DoneEvent set whether the homing command succeeded or failed;
            // only the early status-read returns above skip this.
            this.Busy = false;
            this.DoneEvent.Set();

            return result;
        }
        /// <summary>
        /// Determines whether [is at home].
        /// </summary>
        /// <param name="aFlag">a flag.</param>
        /// <returns>ReturnCode.</returns>
        public ReturnCode isAtHome(ref bool aFlag)
        {
            Byte statusFlags = 0;
            ReturnCode result = GetStatusMSP(SpiChannel, ref statusFlags);
            // The flag is computed from the status byte whatever GetStatusMSP returned, so callers
            // should check the return code first; a status byte left at 0 reads as not at home.
            aFlag = (((statusFlags) & (byte)MSP430F5310.EStatus.HomeSensor) == (byte)MSP430F5310.EStatus.HomeSensor);
            return result;
        }

        /// <summary>
        /// Determines whether the specified a flag is running.
        /// </summary>
        /// <param name="aFlag">a flag.</param>
        /// <returns>ReturnCode.</returns>
        public ReturnCode isRunning(ref bool aFlag)
        {
            Byte statusFlags = 0;
            ReturnCode result = GetStatusMSP(SpiChannel, ref statusFlags);
            // Same pattern as isAtHome, testing the Busy status bit, which reflects the board's
            // state rather than this object's Busy property.
            aFlag = (((statusFlags) & (byte)MSP430F5310.EStatus.Busy) == (byte)MSP430F5310.EStatus.Busy);
            return result;
        }

        /// <summary>
        /// Aborts this instance.
        /// </summary>
        /// <returns>ReturnCode.</returns>
        public ReturnCode Abort()
        {
            String strData = "";
            // Sends MOTOR_ABORT with an empty payload and leaves Busy and DoneEvent unchanged.
            ReturnCode result = SendCommand(CommandCode.MOTOR_ABORT, ref strData, new Byte[0]);
            return result;
        }

        /// <summary>
        /// Sets the idle.
        /// </summary>
        /// <returns>ReturnCode.</returns>
        internal virtual ReturnCode SetIdle()
        {
            String strData = "";
            Logger.TraceQWriteLine(";" + DateTime.Now.ToString("HH:mm:ss.fff") + " SetIdle - " + Name);
            // RunningEvent is set only when it exists and MSP430F5310.MotorPollingFlag is false,
            // and this happens before MOTOR_IDLE is sent.
            if (RunningEvent != null && MSP430F5310.MotorPollingFlag == false)
            {
                RunningEvent.Set();
            }
            ReturnCode result = SendCommand(CommandCode.MOTOR_IDLE, ref strData, new Byte[0]);
            return result;
        }
        /// <summary>
        /// Gets the home position.
        /// </summary>
        /// <returns>Always <c>false</c>.</returns>
        public virtual bool GetHomePosition()
        {
            // Virtual, so a subclass can supply its own answer; this base version does not query
            // the board.
            return false;
        }
        /// <summary>
        /// Gets the other position.
        /// </summary>
        /// <returns>Always <c>false</c>.</returns>
        public virtual bool GetOtherPosition()
        {
            // Like GetHomePosition, this answers without any board command and is virtual for
            // subclasses.
            return false;
        }

    }
}
