/*
 * Turns motor and ADC commands into text lines of the form "CMD cc ch [nn bytes...]" and hands
 * them to ThreadRS232 through one of eight per-channel slots. It then blocks until a matching "MSP
 * cc ch" echo comes back. When a command carries data, the CRC senders frame it first: each data
 * byte is split into two 0xE0-tagged nibble bytes, and a CRC-8 over the command, length and data
 * is appended the same way. Send and SendAndReceive build the text line, and
 * SendAndWaitForArduinoAccept does the handshake. The handshake uses static state shared by every
 * instance: per-slot confirmation flags, the last sent and confirmed echoes and reply timestamps,
 * and the time of the last finished exchange, which keeps exchanges at least 25 ms apart.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Utility;

namespace TalnoVex
{
    /// <summary>
    /// Only values 0x08 to 0x0F pass SendAndWaitForArduinoAccept, which maps them to slots 0 to 7
    /// of the ThreadRS232 buffers; the lower members are rejected there as API_BAD_COMMAND.
    /// </summary>
    public enum ESpiChannel
    {
        UNKNOWN_0,
        UNKNOWN_1,
        UNKNOWN_2,
        UNKNOWN_3,
        UNKNOWN_4,
        UNKNOWN_5,
        UNKNOWN_6,
        UNKNOWN_7,
        UNKNOWN = 0x7,
        STEPPER_X = 0x08,
        STEPPER_Z = 0x09,
        STEPPER_DOOR = 0x0a,
        STEPPER_REAGENT = 0x0b,
        STEPPER_SYR = 0x0c,
        STEPPER_WASH = 0x0d,
        DIGITAL_IN = 0x0e,
        ADC = 0x0f
    }

    /// <summary>
    /// Results returned by the send methods here; each explicit assignment restarts the numbering,
    /// so the members after it count up from that value, e.g. SPI_RESPONSE_COMMAND_UNKNOWN = 47
    /// makes SPI_STATUS_NOT_READY 48.
    /// </summary>
    public enum ReturnCode
    {
        NO_ERROR = 0,
        PARAMETERS_OUT_OF_RANGE,
        HOME_SWITCH_ACTIVATED,
        POSITION_ERROR_A_POSITION_ERROR_IS_UNEXPECTED_ACTIVE,
        POSITION_SENSOR_TIMEOUT_POSSIBLY_FPGA_ERROR,
        CANNULA_SENSOR_UNEXPECTED_ACTIVE,
        REAGENT_DOOR_OPEN,
        RACK_NOT_OK,
        REAGENT_NOT_OK = 7,
        VIAL_DOOR_OPEN,
        VIAL_NOT_OK,
        ENCODER_TIMEOUT,
        DEVIATION_ENCODER_FPGA_POSITION_COUNTER,
        X_AXIS_STEP_MOTOR_ACTIVE,
        Z_AXIS_STEP_MOTOR_ACTIVE,
        SYRINGE_STEP_MOTOR_ACTIVE,
        VIALS_IN_LOAD_POSITION,
        REAGENT_RACK_IN_LOAD_POSITION,
        APPLICATION_ERROR,
        Z_AXIS_HOME_SENSOR_NOT_ACTIVATED,
        RENNODEX_CONFIGURATION_FILE_ERROR_BAD_FORMAT,
        RENNODEX_CONFIGURATION_FILE_ERROR_NOT_FOUND_OR_OPENED,
        HOME_SENSOR_NOT_ACTIVATED,
        WASH_PUMP_IS_ACTIVE,
        DC_MOTOR_IS_ALREADY_ACTIVE,
        UNDEFINED_COMBINATION_OF_SENSOR_STATES_OCCURRED,
        ONLY_ONE_ANALOG_INPUT_AT_THE_TIME_IS_ALLOWED,
        THE_MCUConiguration_FILE_CONTAINS_ERRORS,
        ANALOG_SAMPLE_RATE_TO_HIGH_FOR_TIMESLOT,
        MOTOR_CANNOT_MOVE_DUE_TO_ABORT,
        REAGENT_STEP_MOTOR_IS_ACTIVE,
        VIAL_STEP_MOTOR_IS_ACTIVE,
        WASH_MOTOR_TIMEOUT,
        SPI_RESPONSE_COMMAND_UNKNOWN = 47,
        SPI_STATUS_NOT_READY,
        SPI_COMMAND_WITH_MOTOR_RUNNING,
        SPI_INCORRECT_STATUS_ID,
        SPI_TRANSMISSION_OK,
        SPI_TRANSMISSION_ERROR,
        SPI_CRC_ERROR,
        SPI_OVERFLOW,
        SPI_COMMAND_NOT_ACCEPTED,
        SPI_COMMAND_IN_PROGRESS_TIMEOUT,
        SPI_INIT_OCCURED,
        SPI_ERROR_FROM_MSP,
        SPI_CANNOT_RESET,
        MOTOR_CANNOT_IDLE_IS_RUNNING,
        STEPPER_MOTOR_ACTIVE,
        STEPPER_MOTOR_ERROR,
        STEPPER_MOTOR_ENCODER_TIMEOUT,
        STEPPER_MOTOR_TIMEOUT,
        MSP_RESET_OCCURED,
        STEPPER_STILL_RUNNING,
        ADC_TIMEOUT_COUNTER_REACHED = 70,
        ADC_DETECTOR_ARRAY_TOO_LARGE,
        ADC_FETCH_SIZE_TOO_LARGE,
        ADC_TIMESTAMP_DIFF_TOO_LARGE,
        GET_VERSION_TIMEOUT_COUNTER_REACHED = 80,
        RS232_COMPORT_ERROR,
        RS232_NAK_ERROR,
        WASTE_PUMP_TIMEOUT,
        UNKNOWN_ERROR = 99,
        NOT_IMPLEMENTED = 1002,
        VERSION_MISMATCH_ERROR = 1999,
        API_MOTOR_THREAD_IS_BUSY = 2000,
        API_ADC_THREAD_IS_BUSY,
        API_BAD_COMMAND,
        API_FETCH_TIMEOUT,
        API_READY_TO_FETCH_TIMEOUT,
        MSP_CONTROL_ERROR,
        MSP_CONTROL_INVALID_STATE,
        MSP_CONTROL_STATE_TIMEOUT,
        MSP_CONTROL_MSP_BUSY,
        MSP_CONTROL_SPI_ERROR,
        MSP_CONTROL_CMD_NOT_CONFIRMED,
        MSP_CONTROL_GPIO
    }

    public enum SpiResponse : byte
    {
        SPI_BAD_COMMAND = 50,
        SPI_RESPONSE_NO_DATABYTE,
        SPI_RESPONSE_SPI_INITIATING,
        SPI_RESPONSE_DATA_START_BYTE = 101,
        SPI_RESPONSE_OVERFLOW,
        SPI_RESPONSE_GOOD_COMMAND
    }

    public enum ResetCode
    {
        SPI_SW_RESET = 68,
        HW_RESET = 153
    }

    /// <summary>
    /// Command bytes placed in the first field of each CMD line; the CRC senders accept data only
    /// for codes whose high nibble is 0xA or 0xB (160 to 191), such as MOTOR_MOVE_RELATIVE 0xA4 or
    /// MOTOR_MOVE 0xB1.
    /// </summary>
    public enum CommandCode
    {
        NOT_ACKNOWLEDGED_CMD = 102,
        GPIO_READ = 116,
        SET_WRITE_INTERVAL,
        GET_CHANNEL_STATUS,
        /// <summary>
        /// Value 119 (0x77), the code RequestMasterVersion writes directly into its command text.
        /// </summary>
        GET_MASTER_VERSION,
        RESET_ALL,
        FETCH_DATA,
        UN_KNOWN,
        GPIO_WRITE,
        VIAL_DETECTOR,
        MANUAL_DATA,
        RESET_SPI_VIA_MSP_PIN,
        NO_COMMAND = 128,
        NO_ACTION,
        CLEAR_SPI_FLAGS = 131,
        MOTOR_IDLE = 133,
        MOTOR_ABORT,
        MOTOR_GET_POSITION,
        ADC_GET_DETECT_TEMP,
        ADC_GET_REF_VOLTAGE,
        ADC_GET_5V,
        ADC_GET_24V,
        ADC_GET_0V,
        ADC_GET_TEMP,
        ADC_ABORT,
        FETCH_STATUS = 144,
        FETCH_SPI_STATE,
        RECENT_COMMAND,
        ADC_FETCH_SINGLE = 152,
        MOTOR_GET_CONFIG_TMC389,
        READ_ABS_ENCODER,
        GET_VERSION,
        GET_MOTOR_STATUS,
        MOTOR_POSITIONS,
        RESET = 160,
        CONFIG,
        INIT,
        MOTOR_GOTO_HOME,
        MOTOR_MOVE_RELATIVE,
        ADC_GET_DETECT_SIG,
        MOTOR_SET_CONFIG_TMC389,
        SET_ABS_ENCODER,
        /// <summary>
        /// Set out of numeric order; ADC_FETCH_SEQUENCE below goes back to 176 and MOTOR_MOVE
        /// follows it as 177.
        /// </summary>
        MOTOR_HOME = 184,
        ADC_FETCH_SEQUENCE = 176,
        MOTOR_MOVE,
        // Used only by MSP430F5310.IsLastCommandAccepted; free codes. TRANSMIT | MOVE_REL is MOTOR_MOVE_RELATIVE.
        BUSY = 130,
        MOVE_REL = 132,
        NOT_IMPLEMENTED = 143,
        DEBUG = 147,
        WATCH_VARIABLE = 148,
        TRANSMIT = 0x20,
        MAX = 255
    }

    /// <summary>
    /// API class for the SPI communication
    /// </summary>
    public class SpiApi
    {
        /// <summary>
        /// Milliseconds the handshake waits for a matching reply, measured from entry, so the 25 ms
        /// spacing wait is included.
        /// </summary>
        private const int timeOut = 20000;
        /// <summary>
        /// Static per-slot flags (slot = channel minus 8) set when a matching reply arrives; they
        /// are shared by all instances, so two objects on the same channel use the same flag.
        /// </summary>
        private static bool[] cmdDoneArr = new bool[8];
        public ESpiChannel Channel { get; set; }
        /// <summary>
        /// Grows by the number of bytes handed to Send or SendAndReceive after framing, whether or
        /// not the command was confirmed; e.g. a CRC frame for two data bytes adds 8.
        /// </summary>
        public int Counter { get; set; }
        /// <summary>
        /// Time the last handshake finished, on any channel; each new handshake first waits until
        /// 25 ms have passed since then.
        /// </summary>
        static DateTime timeStamp = DateTime.Now;

        // keep track of sent rs232 commands
        static string[] recentSent = new string[] { "", "", "", "", "", "", "", "" };
        /// <summary>
        /// Per slot, the "MSP cc ch" echo expected for the last command sent and the one last
        /// confirmed; when they differ, the next send on that slot waits an extra 250 ms.
        /// </summary>
        static string[] recentConfirmed = new string[] { "", "", "", "", "", "", "", "" };
        /// <summary>
        /// Reply timestamp (the text after '@') of the last confirmed reply per slot, used to spot
        /// the same reply arriving again.
        /// </summary>
        static string[] recentTimestamp = new string[] { "", "", "", "", "", "", "", "" };

        private static readonly object SendLock = new object();
        private static readonly object SpiLock = new object();

        /// <summary>
        /// Defaults to UNKNOWN_7, value 7, so Channel has to be set to 0x08–0x0F before any send
        /// can get past the channel check.
        /// </summary>
        public SpiApi() : this(ESpiChannel.UNKNOWN_7) { }

        public SpiApi(ESpiChannel aSpiChannel)
        {
            Channel = aSpiChannel;
            // Ensures the shared SpiHandler exists; SpiHandler.Create builds it only on the first
            // call.
            SpiHandler.Create();
        }

        /// <summary>
        /// Builds the same line as Send, but hands back the reply (the part before '@', trimmed)
        /// through received; on MSP_CONTROL_ERROR it holds the error reply, and on timeout it holds
        /// the last text read from the slot.
        /// </summary>
        private ReturnCode SendAndReceive(ref string received, params byte[] data)
        {
            if (data.Length == 0)
                return ReturnCode.API_BAD_COMMAND;
            string temp;
            // One byte gives "CMD cc ch\r\n"; more bytes give "CMD cc ch nn b1 b2 ... \r\n", where
            // nn counts the bytes after the first, all in two-digit hex. E.g. {0x85, 0x01} on
            // STEPPER_Z gives "CMD 85 09 01 01 \r\n".
            if (data.Length == 1)
                temp = "CMD " + data[0].ToString("X2") + " " + ((int)Channel).ToString("X2") + "\r\n";
            else
            {
                temp = "CMD " + data[0].ToString("X2") + " " + ((int)Channel).ToString("X2") + " " + (data.Length - 1).ToString("X2") + " ";
                for (int i = 1; i < data.Length; i++)
                {
                    temp += data[i].ToString("X2") + " ";
                }

                temp += "\r\n";

            }
            ReturnCode error = SendAndWaitForArduinoAccept(temp, ref received);
            Counter += data.Length;
            return error;
        }

        /// <summary>
        /// Same line layout as SendAndReceive, but the reply text is dropped and only the handshake
        /// result is returned.
        /// </summary>
        private ReturnCode Send(params byte[] data)
        {
            if (data.Length == 0)
                return ReturnCode.API_BAD_COMMAND;
            string temp;
            if (data.Length == 1)
                temp = "CMD " + data[0].ToString("X2") + " " + ((int)Channel).ToString("X2") + "\r\n";
            else
            {
                temp = "CMD " + data[0].ToString("X2") + " " + ((int)Channel).ToString("X2") + " " + (data.Length - 1).ToString("X2") + " ";
                for (int i = 1; i < data.Length; i++)
                {
                    temp += data[i].ToString("X2") + " ";
                }

                temp += "\r\n";

            }
            string received = "";
            ReturnCode error = SendAndWaitForArduinoAccept(temp, ref received);
            Counter += data.Length;
            return error;
        }

        /// <summary>
        /// Expects text in Send's layout: the command hex at characters 4–5 and the channel hex at
        /// 7–8. It posts the line to ThreadRS232's output slot for that channel and polls the
        /// matching input slot every 25 ms. The wait ends when a reply "MSP cc ch ..." with the
        /// same command and channel appears (NO_ERROR), when a reply contains "MSP EE"
        /// (MSP_CONTROL_ERROR), or when 20 s pass (MSP_CONTROL_CMD_NOT_CONFIRMED).
        /// </summary>
        public ReturnCode SendAndWaitForArduinoAccept(string _tosend, ref string _received)
        {
            if (_tosend == "")
                return ReturnCode.SPI_TRANSMISSION_ERROR;
            // Once ThreadRS232.rs232Error is set, every call fails here without sending;
            // RequestMasterVersion clears it after its own failure.
            if (ThreadRS232.rs232Error)
                return ReturnCode.SPI_TRANSMISSION_ERROR;
            if (_tosend.Substring(0, 3) != "CMD")
                return ReturnCode.API_BAD_COMMAND;

            System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
            sw.Start();
            // Keeps exchanges at least 25 ms apart across all channels, counting from the last
            // finished handshake; the stopwatch is already running, so this time counts toward the
            // timeout.
            while (DateTime.Now < timeStamp.AddMilliseconds(25))
                Thread.Sleep(5);

            int index = Int32.Parse(_tosend.Substring(7, 2), System.Globalization.NumberStyles.HexNumber);
            // Only channel fields 0x08–0x0F are allowed; e.g. STEPPER_DOOR 0x0A becomes slot 2
            // after the subtraction below.
            if (index < 8 || index > 15)
                return ReturnCode.API_BAD_COMMAND;

            CommandCode cc = (CommandCode)Byte.Parse(_tosend.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
            ESpiChannel ch = (ESpiChannel)Byte.Parse(_tosend.Substring(7, 2), System.Globalization.NumberStyles.HexNumber);

            index -= 8; // this index only goes 0 to 7

            Logger.TraceQWriteLine($"SendAndWait CMD {cc} on channel {ch} using index {index};" + DateTime.Now.ToString("HH:mm:ss.fff"));

            // The previous command on this slot was never confirmed, so the code waits an extra
            // 250 ms before reusing the slot.
            if (recentSent[index] != recentConfirmed[index])
                Thread.Sleep(250);

            // Stores the line in the output slot for ThreadRS232 to send, and records the expected
            // echo "MSP cc ch" so the next call can tell whether this one was confirmed.
            ThreadRS232.toRS232ArrOutput[index] = _tosend;
            recentSent[index] = "MSP " + ThreadRS232.getParameterFromIndex(_tosend, 1) + " " + ThreadRS232.getParameterFromIndex(_tosend, 2);

            Logger.TraceQWriteLine(";;;Waiting for cmd done for " + ThreadRS232.getParameterFromIndex(_tosend, 1) + " ...");
            // Cleared before polling so that a flag left true by an earlier command cannot end
            // this wait.
            cmdDoneArr[index] = false; // no cmd done yet!
            string temporary_timestamp = "";
            while (!cmdDoneArr[index])
            {
                _received = ThreadRS232.fromRS232ArrInput[index];
                // Replies are stored as text, '@', timestamp; anything of five characters or fewer
                // counts as nothing received yet.
                if (_received.Length > 5)
                {
                    var split = _received.Split('@');
                    _received = split[0]; // the received rs232, truncated before @
                    temporary_timestamp = split[1]; // save the timestamp for this received command
                    _received = _received.TrimEnd(new char[] { ' ', '\r', '\n' });
                    temporary_timestamp = temporary_timestamp.TrimEnd(new char[] { ' ', '\r', '\n' });

                    // "MSP EE" anywhere in the reply ends the wait at once with an error, clearing
                    // the input buffer.
                    if (_received.Contains("MSP EE"))
                    {
                        Logger.TraceQWriteLine("Error: MSP Control error: " + _received);
                        Logger.LogTimeAndString("Warning: SendAndWaitForArduinoAccept received MSP Error: " + _received);
                        ThreadRS232.fromRS232ArrInput[index] = "";
                        return ReturnCode.MSP_CONTROL_ERROR;
                    } // received string starts with MSP/ACCEPT same as we sent to the arduino
                    else if (_received.Length > 5)
                    {
                        // Confirmed only when the reply's first field is MSP and its next two
                        // fields equal the command and channel fields sent; e.g. a sent "CMD A4 09
                        // ..." needs a reply starting with "MSP A4 09".
                        cmdDoneArr[index] = (ThreadRS232.getParameterFromIndex(_received, 0) == "MSP") &&
                        (ThreadRS232.getParameterFromIndex(_received, 1) == ThreadRS232.getParameterFromIndex(_tosend, 1) &&
                        (ThreadRS232.getParameterFromIndex(_received, 2) == ThreadRS232.getParameterFromIndex(_tosend, 2)));
                    }
                    else
                    {
                        cmdDoneArr[index] = false;
                    }
                } // _received.length > 5

                // Poll interval; against the 20000 ms limit this gives about 800 polls.
                Thread.Sleep(25);

                if (sw.ElapsedMilliseconds > timeOut)
                {
                    Logger.TraceQWriteLine(";" + DateTime.Now.ToString("HH:mm:ss.fff") + ";Warning: Cmd done timeout - no confirmation received! Cmd: " + _tosend + " Received: " + _received + " Timestamp: " + temporary_timestamp);
                    cmdDoneArr[index] = false;
                    break;
                }
                
                // bug in arduino generates identical messages twice in a row at time when no cmd done should be expected...
                if (recentTimestamp[index] == temporary_timestamp && temporary_timestamp != "" && cmdDoneArr[index] == true)
                {
                    Logger.TraceQWriteLine(";" + DateTime.Now.ToString("HH:mm:ss.fff") + ";Warning: Cmd done error - identical messages twice! Cmd: " + _tosend + " Received: " + _received + " Timestamp: " + temporary_timestamp);
                    cmdDoneArr[index] = false;
                    break;
                }
            } // waiting for cmd done

            sw.Stop();
            // Marks the end of this exchange for the 25 ms spacing, on success and failure alike.
            SpiApi.timeStamp = DateTime.Now;
            // On success, the confirmed echo and timestamp are stored and the input slot is
            // emptied so its text cannot satisfy the next command; on the unconfirmed path below,
            // the slot keeps its text.
            if (cmdDoneArr[index] == true && _received.Length > 5)
            {
                Logger.TraceQWriteLine(";;;Done L - after; " + sw.ElapsedMilliseconds.ToString() + ";ms: ;" + _received);
                recentConfirmed[index] = "MSP " + ThreadRS232.getParameterFromIndex(_received, 1) + " " + ThreadRS232.getParameterFromIndex(_received, 2);
                recentTimestamp[index] = temporary_timestamp;
                ThreadRS232.fromRS232ArrInput[index] = ""; // reset the input string after reading it for next command
                sw.Stop();
                SpiApi.timeStamp = DateTime.Now;
                return ReturnCode.NO_ERROR;
            }

            Logger.LogTimeAndString("Error: SendAndWaitForArduinoAccept CMD not accepted, received: " + _received);

            return ReturnCode.MSP_CONTROL_CMD_NOT_CONFIRMED;
        }

        ///-------------------------------------------------------------------------------------------------
        /// <summary>   Sends data to the motor. </summary>
        ///
        /// <param name="command">  The command. </param>
        /// <param name="data">     The data. </param>
        ///-------------------------------------------------------------------------------------------------
        public ReturnCode SendWithCRCbyte(CommandCode command, params byte[] data)
        {
            string temp = ";;SendWithCRCbyte: Before CRC hex: " + command.ToString();
            for (int i = 0; i < data.Length; i++)
            {
                temp += " " + data[i].ToString("X2");
            }
            if ((BoardConfig.LogLevel & 0x08) == 0x08)
                Logger.LogTimeAndString(temp);
            // The length goes into the low five bits of the second frame byte, so at most 31
            // (0x1F) data bytes fit; longer data is refused as SPI_COMMAND_NOT_ACCEPTED.
            if (data.Length > 0x1f)
            {
                if ((BoardConfig.LogLevel & 0x01) == 0x01)
                {
                    Logger.LogTimeAndString("Error: Command data.length > 0x1F, " + data.Length.ToString("X2"));
                }
                return ReturnCode.SPI_COMMAND_NOT_ACCEPTED;
            }

            byte crc;
            byte[] send;
            byte upperNibble;
            byte lowerNibble;

            if ((data != null) && (data.Length > 0))
            {
                // Data may only follow commands in 0xA0–0xBF, and any other code with data is
                // refused; a bare command of any code is sent by the else branch below.
                if (((byte)command & 0xf0) != 0xA0 &&
                    ((byte)command & 0xf0) != 0xB0)
                {
                    if ((BoardConfig.LogLevel & 0x01) == 0x01)
                    {
                        Logger.LogTimeAndString("Error: Unrecognised Command , " + command.ToString());
                    }
                    Logger.TraceQWriteLine("Error: Unrecognised Command , " + command.ToString());
                    return ReturnCode.SPI_COMMAND_NOT_ACCEPTED;
                }

                crc = 0;
                // The frame is 4 + 2n bytes: command, length byte, two nibble bytes per data byte,
                // and two CRC nibble bytes. The CRC runs over the command, the length byte and
                // each whole data byte, not over the 0xE0-tagged bytes.
                send = new byte[4 + (data.Length * 2)];
                send[0] = (byte)command;
                crc = CRC8(crc, send[0]);

                send[1] = (byte)((byte)(data.Length) | 0xC0);
                crc = CRC8(crc, send[1]);

                upperNibble = 0;
                lowerNibble = 0;

                for (int i = 0; i < (data.Length * 2); i++)
                {
                    // Even steps send the data byte's low four bits and odd steps its high four
                    // bits shifted down, each tagged with 0xE0; after the odd step both halves are
                    // rejoined so the original byte feeds the CRC. E.g. 0x3C becomes EC then E3.
                    if ((i & 0x1) == 0)
                    {
                        upperNibble = data[i >> 1];
                        upperNibble &= 0x0F;
                        send[i + 2] = (byte)(upperNibble | 0xE0);
                    }
                    else
                    {
                        lowerNibble = data[i >> 1];
                        lowerNibble &= 0xF0;
                        send[i + 2] = lowerNibble;
                        send[i + 2] >>= 4;
                        send[i + 2] = (byte)(send[i + 2] | 0xE0);
                        crc = CRC8(crc, (byte)(upperNibble | lowerNibble));
                    }
                }

                // The CRC's low nibble goes in the second-to-last byte and its high nibble in the
                // last, both tagged 0xE0, in the same order as the data nibbles. E.g. MOTOR_MOVE
                // with {0x3C} frames as B1 C1 EC E3 plus two CRC bytes, which Send writes as "CMD
                // B1 ch 05 C1 EC E3 ...".
                send[4 + (data.Length * 2) - 2] = (byte)((byte)(crc & 0x0F) | 0xE0);
                crc >>= 4;
                crc &= 0x0F;
                send[4 + (data.Length * 2) - 1] = (byte)(crc | 0xE0);
                temp = ";;SendWithCRCbyte: After CRC in hex: ";
                for (int i = 0; i < send.Length; i++)
                {
                    temp += " " + send[i].ToString("X2");
                }
                if ((BoardConfig.LogLevel & 0x08) == 0x08)
                {
                    Logger.LogTimeAndString(temp);
                }

                return Send(send);
            }
            else
            {
                // Without data, only the command byte goes out, with no length byte, no CRC and no
                // command-range check.
                byte[] xmit = { (byte)command };
                return Send(xmit);
            }
        }

        /// <summary>
        /// Same framing and checks as SendWithCRCbyte, but sends through SendAndReceive so the
        /// reply comes back in received; received is left unchanged when the command is refused
        /// before sending.
        /// </summary>
        public ReturnCode SendWithCRCAndReceive(CommandCode command, ref string received, params byte[] data)
        {
            string temp = ";;SendWithCRCbyte: Before CRC hex: " + command.ToString();
            for (int i = 0; i < data.Length; i++)
            {
                temp += " " + data[i].ToString("X2");
            }
            if ((BoardConfig.LogLevel & 0x08) == 0x08)
                Logger.LogTimeAndString(temp);
            if (data.Length > 0x1f)
            {
                if ((BoardConfig.LogLevel & 0x01) == 0x01)
                {
                    Logger.LogTimeAndString("Error: Command data.length > 0x1F, " + data.Length.ToString("X2"));
                }
                return ReturnCode.SPI_COMMAND_NOT_ACCEPTED;
            }

            byte crc;
            byte[] send;
            byte upperNibble;
            byte lowerNibble;

            if ((data != null) && (data.Length > 0))
            {
                if (((byte)command & 0xf0) != 0xA0 &&
                    ((byte)command & 0xf0) != 0xB0)
                {
                    if ((BoardConfig.LogLevel & 0x01) == 0x01)
                    {
                        Logger.LogTimeAndString("Error: Unrecognised Command , " + command.ToString());
                    }
                    Logger.TraceQWriteLine("Error: Unrecognised Command , " + command.ToString());
                    return ReturnCode.SPI_COMMAND_NOT_ACCEPTED;
                }

                crc = 0;
                send = new byte[4 + (data.Length * 2)];
                send[0] = (byte)command;
                crc = CRC8(crc, send[0]);

                send[1] = (byte)((byte)(data.Length) | 0xC0);
                crc = CRC8(crc, send[1]);

                upperNibble = 0;
                lowerNibble = 0;

                for (int i = 0; i < (data.Length * 2); i++)
                {
                    if ((i & 0x1) == 0)
                    {
                        upperNibble = data[i >> 1];
                        upperNibble &= 0x0F;
                        send[i + 2] = (byte)(upperNibble | 0xE0);
                    }
                    else
                    {
                        lowerNibble = data[i >> 1];
                        lowerNibble &= 0xF0;
                        send[i + 2] = lowerNibble;
                        send[i + 2] >>= 4;
                        send[i + 2] = (byte)(send[i + 2] | 0xE0);
                        crc = CRC8(crc, (byte)(upperNibble | lowerNibble));
                    }
                }

                send[4 + (data.Length * 2) - 2] = (byte)((byte)(crc & 0x0F) | 0xE0);
                crc >>= 4;
                crc &= 0x0F;
                send[4 + (data.Length * 2) - 1] = (byte)(crc | 0xE0);
                temp = ";;SendWithCRCbyte: After CRC in hex: ";
                for (int i = 0; i < send.Length; i++)
                {
                    temp += " " + send[i].ToString("X2");
                }
                if ((BoardConfig.LogLevel & 0x08) == 0x08)
                {
                    Logger.LogTimeAndString(temp);
                }

                return SendAndReceive(ref received, send);
            }
            else
            {
                byte[] xmit = { (byte)command };
                return SendAndReceive(ref received, xmit);
            }
        }

        /// <summary>
        /// One step of MSB-first CRC-8 with polynomial 0x07: the byte is XORed into the CRC, then
        /// eight shifts follow, XORing 0x07 whenever the top bit shifts out. It gives the same
        /// result as CRC8, which is the one the framing code calls.
        /// </summary>
        public byte crc8_byte(byte crc, byte data)
        {
            byte crc_new = (byte)(crc ^ data);
            byte ii;
            for (ii = 0; ii < 8; ii++)
            {
                if ((crc_new & 0x80) != 0)
                {
                    crc_new <<= 1;
                    crc_new ^= 0x07;
                }
                else
                {
                    crc_new <<= 1;
                }
            }

            return crc_new;
        }

        /// <summary>
        /// Same CRC-8 step as crc8_byte; the framing starts from 0, so e.g. CRC8(0, 0x01) gives
        /// 0x07.
        /// </summary>
        public byte CRC8(byte inCrc, byte inData)
        {
            byte i;
            byte data;
            data = (byte)(inCrc ^ inData);
            for (i = 0; i < 8; i++)
            {
                if ((data & 0x80) != 0)
                {
                    data <<= 1;
                    data ^= 0x07;
                }
                else
                {
                    data <<= 1;
                }
            }
            return data;
        }


        /// <summary>
        /// Sends the code plus at most the first data byte, with no framing or CRC; further bytes
        /// only appear in the log. Send still waits for the echo, but its result is not passed on,
        /// so the method always returns NO_ERROR.
        /// </summary>
        public ReturnCode SendCommandNoAccept(CommandCode code, params byte[] data)
        {
            ReturnCode error = ReturnCode.NO_ERROR;
            string str = " and command data:";
            for (int i = 0; i < data.Length; i++)
            {
                str = str + " " + data[i].ToString();
            }
            if ((BoardConfig.LogLevel & 0x08) == 0x08)
                Logger.LogTimeAndString("Sending command: " + code.ToString() + str);
            if ((data != null) && (data.Length > 0))
            {
                byte[] xmit =
                {
                    (byte)code, data[0]
                };
                Send(xmit);
            }
            else
            {
                byte[] xmit =
                {
                    (byte)code
                };
                Send(xmit);
            }
            return error;
        }

        /// <summary>
        /// Asks for the master version with "CMD 77 08" (0x77 is GET_MASTER_VERSION), always on
        /// slot 0 regardless of Channel. Reply fields 3 to 6 are read as bytes: the first two come
        /// back through _vMaj and _vMin and the other two are only logged. On failure the ref
        /// values are left unchanged.
        /// </summary>
        public ReturnCode RequestMasterVersion(ref byte _vMaj, ref byte _vMin)
        {
            string temp_tosend;
            byte vPat = 0;
            byte vBu = 0;
            ReturnCode error = ReturnCode.NO_ERROR;

            temp_tosend = "CMD " + 0x77.ToString("X2") + " " + 0x08.ToString("X2") + "\r\n";
            string temp_rs232 = "";
            error = SendAndWaitForArduinoAccept(temp_tosend, ref temp_rs232);
            if (error == ReturnCode.NO_ERROR)
            {
                temp_tosend = ThreadRS232.getParameterFromIndex(temp_rs232, 3);
                _vMaj = ThreadRS232.StringToByteArray(temp_tosend)[0];
                temp_tosend = ThreadRS232.getParameterFromIndex(temp_rs232, 4);
                _vMin = ThreadRS232.StringToByteArray(temp_tosend)[0];
                temp_tosend = ThreadRS232.getParameterFromIndex(temp_rs232, 5);
                vPat = ThreadRS232.StringToByteArray(temp_tosend)[0];
                temp_tosend = ThreadRS232.getParameterFromIndex(temp_rs232, 6);
                vBu = ThreadRS232.StringToByteArray(temp_tosend)[0];
                Logger.TraceQWriteLine("Done! Version: " + _vMaj.ToString() + "." + _vMin.ToString() + " " + vPat.ToString() + " " + vBu.ToString());
                Logger.LogTimeAndString("Master Version: " + _vMaj.ToString() + "." + _vMin.ToString() + " " + vPat.ToString() + " " + vBu.ToString());
            }
            else
            {
                Logger.TraceQWriteLine("Error: SendAndWaitErrorOnStatusRequest");
                if ((BoardConfig.LogLevel & 0x01) == 0x01)
                    Logger.LogTimeAndString("Error: SendAndWaitErrorOnStatusRequest for RetrievMasterVersion ");
                // Clears the shared error flag so that later sends are not all refused at the
                // rs232Error check.
                ThreadRS232.rs232Error = false;
            }
            return error;
        }
    }
}
