/*
 * Drives one MSP430 microcontroller on an SPI channel. It sends CRC-framed commands through
 * SpiApi, reads status bytes and fetches reply data. SendCommand resends a failed command at most
 * once, after an SPI pin reset. Status and data reads are built as "CMD" text lines, sent with
 * SpiApi.SendAndWaitForArduinoAccept, and their replies are parsed with ThreadRS232 helpers. Init
 * creates SpiApi from SpiChannel when none has been assigned, so it must come before any command
 * in that case. Configuration bits collect in _Configuration and reach the chip only through
 * ApplyConfiguration, which also zeroes the static SPI counters that every instance shares.
 */
using Utility;
using System;
using System.Threading;
using CommonTools;

namespace TalnoVex
{
    /// <summary>
    /// Represents one MSP430F5310 used in the device
    /// Stepper controller, adc
    /// </summary>
    public class MSP430F5310
    {
        /// <summary>
        /// These counters are static, so every instance shares them. Each channel group has one
        /// error count and one total count, and UNKNOWN_3 to UNKNOWN_7 are pooled under Other.
        /// ApplyConfiguration sets all sixteen back to zero.
        /// </summary>
        public static uint eSpiErrCountOther = 0;
        public static uint eSpiTotCountOther = 0;
        public static uint eSpiErrCountX = 0;
        public static uint eSpiTotCountX = 0;
        public static uint eSpiErrCountZ = 0;
        public static uint eSpiTotCountZ = 0;
        public static uint eSpiErrCountDoor = 0;
        public static uint eSpiTotCountDoor = 0;
        public static uint eSpiErrCountReagent = 0;
        public static uint eSpiTotCountReagent = 0;
        public static uint eSpiErrCountSyringe = 0;
        public static uint eSpiTotCountSyringe = 0;
        public static uint eSpiErrCountWash = 0;
        public static uint eSpiTotCountWash = 0;
        public static uint eSpiErrCountADC = 0;
        public static uint eSpiTotCountADC = 0;
        public static bool MotorPollingFlag = true;

        /// <summary>
        /// The values are bit positions within _Configuration, not masks. For example,
        /// RotationInverted = 4 stands for bit 4, which is 0x10. WriteConfiguration sends only the
        /// low 16 bits, and every listed position fits in the low byte.
        /// </summary>
        public enum EConfiguration
        {
            HomeSensorIsInverted = 0,
            OtherSensorIsInverted = 1,
            HomeAndOtherSensorSwapped = 2,
            IgnoreEncoderError = 3,
            RotationInverted = 4,
            PositionInverted = 5,
            EncoderInverted = 6,
            HomeSensorIgnoredWhenMoveRelative = 7,
        }

        /// <summary>
        /// Bits of the MSP status byte (GetStatusMSP), as the GetStatus return bits in Constants.
        /// </summary>
        public enum EStatus : byte
        {
            Busy = Constants.MOTOR_RUNNING,
            HomeSensor = Constants.MOTOR_AT_HOME,
            OtherSensor = Constants.MOTOR_AT_OTHER,
        }

        /// <summary>
        /// Assigning this field directly acts like a series of SetConfiguration calls. The chip
        /// sees nothing until ApplyConfiguration writes the value.
        /// </summary>
        public int _Configuration;
        public string Name { get; set; } = "N/A";
        public int Configuration => _Configuration;
        public bool Pause { get; set; } = false;
        public AutoResetEvent DoneEvent { get; set; } = new AutoResetEvent(false);
        public AutoResetEvent RunningEvent;
        public bool Busy { get; set; } = false;
        public bool adcThreadBusy { get; set; }= false;
        /// <summary>
        /// Once AbortGetSignal sets this flag, it stays true until something assigns false through
        /// the property.
        /// </summary>
        public bool AdcAbort { get; set; } = false;

        public void AbortGetSignal()
        {
            AdcAbort = true;
        }

        public bool GetAbortStatus()
        {
            return AdcAbort;
        }

        /// <summary>
        /// UNKNOWN_7 serves as the unset value. Init logs an error and throws while the channel
        /// still holds it.
        /// </summary>
        public ESpiChannel SpiChannel { get; set; } = ESpiChannel.UNKNOWN_7;
        public SpiApi SpiApi { get; set; }

        public MSP430F5310()
        {
            Utility.Logger.TraceQWriteLine(string.Format("creation of MSP430F5310"));
        }

        public void SetConfiguration(EConfiguration aConfiguration, bool value)
        {
            // This changes only the cached bitmask. WriteConfiguration sends it later, when
            // ApplyConfiguration runs.
            _Configuration = CommonTools.BitTools.SetBitValue(_Configuration, (int)aConfiguration, value);
        }

        public bool GetConfiguration(EConfiguration aConfiguration)
        {
            return (CommonTools.BitTools.TestBit(_Configuration, (int)aConfiguration));
        }

        /// <summary>
        /// The counters are static, so this reset clears the totals for every channel, not just
        /// this instance's.
        /// </summary>
        public ReturnCode ApplyConfiguration()
        {
            eSpiErrCountOther = 0;
            eSpiTotCountOther = 0;
            eSpiErrCountX = 0;
            eSpiTotCountX = 0;
            eSpiErrCountZ = 0;
            eSpiTotCountZ = 0;
            eSpiErrCountDoor = 0;
            eSpiTotCountDoor = 0;
            eSpiErrCountReagent = 0;
            eSpiTotCountReagent = 0;
            eSpiErrCountSyringe = 0;
            eSpiTotCountSyringe = 0;
            eSpiErrCountWash = 0;
            eSpiTotCountWash = 0;
            eSpiErrCountADC = 0;
            eSpiTotCountADC = 0;
            return WriteConfiguration(_Configuration);
        }

        private ReturnCode WriteConfiguration(int config)
        {
            string aWarning = "";
            // The int is split into two bytes, low byte first. For example, 0x0131 is sent as 0x31
            // then 0x01, and any bits above 15 are dropped.
            ReturnCode result = SendCommand(CommandCode.CONFIG, ref aWarning,(byte) config,(byte)(config >> 8));

            // The failure is logged only when the ERROR bit is set in BoardConfig.LogLevel. The
            // result is returned unchanged either way.
            if (result != ReturnCode.NO_ERROR)
            {
                if ((BoardConfig.LogLevel & (Int32)LogLevel.ERROR) == (Int32)LogLevel.ERROR)
                {
                    Utility.Logger.LogTimeAndString("WriteConfig failed on channel " + SpiChannel.ToString());
                }
            }
            return result;
        }

        /// <summary>
        /// Each case uses post-increment, so it returns the count from before this call. The first
        /// call for a channel returns 0. A channel not listed is not counted and also gets 0.
        /// </summary>
        private uint CountTotal()
        {
            switch (SpiChannel)
            {
                case ESpiChannel.UNKNOWN_3:
                case ESpiChannel.UNKNOWN_4:
                case ESpiChannel.UNKNOWN_5:
                case ESpiChannel.UNKNOWN_6:
                case ESpiChannel.UNKNOWN_7:
                    return (eSpiTotCountOther++);

                case ESpiChannel.STEPPER_Z:
                    return (eSpiTotCountZ++);

                case ESpiChannel.STEPPER_X:
                    return (eSpiTotCountX++);

                case ESpiChannel.STEPPER_DOOR:
                    return (eSpiTotCountDoor++);
                case ESpiChannel.STEPPER_WASH:
                    return (eSpiTotCountWash++);

                case ESpiChannel.STEPPER_SYR:
                    return (eSpiTotCountSyringe++);

                case ESpiChannel.STEPPER_REAGENT:
                    return (eSpiTotCountReagent++);

                case ESpiChannel.ADC:
                    return (eSpiTotCountADC++);
                default:
                    break;
            }
            return 0;
        }

        /// <summary>
        /// The command is sent once with a CRC. If that fails, RESET_SPI_VIA_MSP_PIN is sent, the
        /// code waits 150 ms and then resends the command a single time. If the resend succeeds,
        /// NO_ERROR is returned, but aWarning still holds the message from the first attempt. If
        /// the resend fails, aWarning is replaced with a message naming the final result.
        /// </summary>
        public ReturnCode SendCommand(CommandCode code, ref string aWarning, params byte[] data)
        {
            // Clearing aWarning first means an empty warning after the call shows that the first
            // send succeeded.
            aWarning = "";
            ReturnCode result = ReturnCode.NO_ERROR;
            string dbgInfo = ";;SendCommanData: ";
            for (int i = 0; i < data.Length; i++)
            {
                dbgInfo += " " + data[i].ToString() ;
            }

            if ((BoardConfig.LogLevel & (Int32)LogLevel.SPI) == (Int32)LogLevel.SPI)
            {
                Utility.Logger.LogTimeAndString("Cmd hex: " + code.ToString() + dbgInfo + " ch: " + SpiChannel.ToString());
            }
            // SpiApi has to be set here, either by Init or by direct assignment.
            result = SpiApi.SendWithCRCbyte(code, data);
            if (result != ReturnCode.NO_ERROR)
            {
                aWarning = "Warning: SendWithCRCbyte failed for command " + code.ToString()  + " reported " + result.ToString() + " on Ch: " + SpiChannel.ToString();
            }

            bool resentCommand = false;

            int retry = 0;
            // The bound of 1 allows one pass through the body, so a command is resent at most
            // once.
            for (; retry < 1; retry++)
            {
                //break out, result is OK
                if (result == ReturnCode.NO_ERROR)
                {
                    break;
                }
                #region "if not ok - retry"
                Utility.Logger.TraceQWriteLine(";" + System.DateTime.Now.ToString("HH: mm:ss.fff") + ";Reset SPI and resending command " + code.ToString() + " on Ch: " + SpiChannel.ToString() + " on Ch: " + SpiChannel.ToString()+ " resendCount " + retry.ToString());
                #region "reset_SPI"
                string rssAw = "";
                // The reset is sent once directly, with no retry of its own. Its result is
                // overwritten by the resend below, so only the resend outcome counts.
                result = SpiApi.SendWithCRCbyte(CommandCode.RESET_SPI_VIA_MSP_PIN, new byte[] { });
                Thread.Sleep(150); // wait a while 
                #endregion


                #region resend command 
                result = SpiApi.SendWithCRCbyte(code, data);
                #endregion

                resentCommand = true;

                #endregion
            }
            // this point is result ok or not? 
            if (result == ReturnCode.NO_ERROR)
            {
                #region return with no errors
                if (resentCommand)
                {
                    // After a resend, retry reads 1 here because the loop increments it before the
                    // condition ends the loop.
                    Utility.Logger.LogTimeAndString("aWarning: Command resent successfully: " + code.ToString() + " on Ch: " + SpiChannel.ToString()+ " resendCount: " + retry.ToString());
                }
                #endregion
            }
            else
            {
                aWarning = "Warning: Command " + code.ToString() + " reported " + result.ToString() + " on Ch: " + SpiChannel.ToString();
            }
            return (result);
        }

        /// <summary>
        /// This path has no resend. A failed send is turned into NO_ERROR and only aWarning is
        /// filled in, so callers have to check for a non-empty aWarning to detect the failure and
        /// retry themselves. SpiApi fills in receivedString.
        /// </summary>
        public ReturnCode SendCommandAndReceive(CommandCode code, ref string receivedString, ref string aWarning, params byte[] data)
        {
            aWarning = "";
            ReturnCode result = ReturnCode.NO_ERROR;
            string dbgInfo = ";;SendCommanData: ";
            for (int i = 0; i < data.Length; i++)
            {
                dbgInfo += " " + data[i].ToString() ;
            }

            if ((BoardConfig.LogLevel & (Int32)LogLevel.SPI) == (Int32)LogLevel.SPI)
            {
                Utility.Logger.LogTimeAndString("Cmd hex: " + code.ToString() + dbgInfo + " ch: " + SpiChannel.ToString());
            }
            
            result = SpiApi.SendWithCRCAndReceive(code, ref receivedString, data);
            if (result != ReturnCode.NO_ERROR)
            {
                #region "if not ok - instruct calling client to retry in higher level"
                aWarning = "Warning: SendWithCRCAndReceive failed for command " + code.ToString() + " reported " + result.ToString() + " on Ch: " + SpiChannel.ToString();
                result = ReturnCode.NO_ERROR;
                #endregion
            }
           
            return (result);
        }
    
        public void Init()
        {
            if (SpiChannel == ESpiChannel.UNKNOWN_7)
            {
                if ((BoardConfig.LogLevel & (Int32)LogLevel.ERROR) == (Int32)LogLevel.ERROR)
                {
                    Utility.Logger.LogTimeAndString("Error: Init with Unknown SpiChannel " + SpiChannel.ToString());
                }
                throw new Exception(Name + ".SpiChannel is " + SpiChannel.ToString());
            }
            
            // An SpiApi that is already assigned is kept, so a caller can supply one ahead of
            // Init.
            if (SpiApi == null)
            {
                SpiApi = new SpiApi(SpiChannel);
                Utility.Logger.TraceQWriteLine(string.Format("Init SpiChannel for MSP430F5310 {0} @ {1}", Name, SpiApi.Channel));
            }
            Utility.Logger.LogTimeAndString("Init SpiChannel for MSP " + SpiChannel.ToString());
            #region "reset counters"
            string aWarning = "";
            // The reset goes through SendCommand, so it gets that method's single resend. Its
            // ReturnCode and warning are ignored, and Init does not report whether the reset
            // succeeded.
            SendCommand(CommandCode.RESET_SPI_VIA_MSP_PIN, ref aWarning, new byte[] { });
            #endregion
            Utility.Logger.TraceQWriteLine("SPI started for channel " + SpiChannel.ToString());
            Utility.Logger.TraceQWriteLine("***////////////////***");
            // There is a fixed 100 ms pause after the reset before Init returns.
            Thread.Sleep(100);
        }

        /// <summary>
        /// The text is built even when rc reports an error. For example, Name "Z" with major 2 and
        /// minor 7 gives "Z 2.007", because D3 pads the minor number to three digits. If the fetch
        /// fails, both bytes stay 0 and the text is "Z 0.000".
        /// </summary>
        public ReturnCode GetVersion(ref string version)
        {
            byte uCmajor = 0, uCminor = 0;
            ReturnCode rc = ReturnCode.NO_ERROR;
            rc = GetVersion(ref uCmajor, ref uCminor);
             
            version = string.Format("{0} {1}.{2:D3}", Name, uCmajor, uCminor);

            return rc;
        }

        /// <summary>
        /// GET_VERSION is sent first, then three bytes are fetched: major, minor and a CRC8. The
        /// CRC8 is computed over major and minor, starting from 0. On a CRC mismatch, SPI_CRC_ERROR
        /// is returned, but uCmajor and uCminor have already been overwritten with the received
        /// bytes.
        /// </summary>
        public ReturnCode GetVersion(ref byte uCmajor, ref byte uCminor)
        {
            string aWarning = "";
            ReturnCode testReturn = SendCommand(CommandCode.GET_VERSION, ref aWarning,new byte[] { });
            if (testReturn == ReturnCode.NO_ERROR)
            {
                #region "extract data from receivedString"
                byte[] dataBuffer = { 0, 0, 0};
                testReturn = FetchDataFromBuffer(SpiChannel, dataBuffer.Length, ref dataBuffer);
                if (testReturn == ReturnCode.NO_ERROR)
                {
                    byte calculatedCrc = 0;
                    byte readCrc = 0;
                    uCmajor = dataBuffer[0];
                    calculatedCrc = SpiApi.CRC8(calculatedCrc, uCmajor);
                    uCminor = dataBuffer[1];
                    calculatedCrc = SpiApi.CRC8(calculatedCrc, uCminor);
                    readCrc = dataBuffer[2];

                    Utility.Logger.TraceQWriteLine(string.Format("SPI Version CRC : CRC:{0}, readCRC:{1}", calculatedCrc, readCrc));
                    if ((BoardConfig.LogLevel & (Int32)(LogLevel.DEBUG)) == (Int32)LogLevel.DEBUG)
                    {
                        Utility.Logger.LogTimeAndString("Version data: " + uCmajor.ToString() + " " + uCminor.ToString() + " " + readCrc.ToString());
                    }
                    if (calculatedCrc != readCrc)
                    {
                        Utility.Logger.TraceQWriteLine(string.Format("SPI Version CRC fail: CRC:{0}, readCRC:{1}", calculatedCrc, readCrc));
                        if ((BoardConfig.LogLevel & (Int32)LogLevel.ERROR) == (Int32)LogLevel.ERROR)
                        {
                            Utility.Logger.LogTimeAndString("SPI Version CRC fail");
                        }
                        return ReturnCode.SPI_CRC_ERROR;
                    }
                    #endregion
                }
            }
            return (testReturn);
        }

        /// <summary>
        /// This polls the SPI state up to 7 times. The error flags are checked before the
        /// in-progress bit 0x20, so an error wins even when the command has finished. While the
        /// chip is busy, it sleeps 10 + 15·w² ms: 10, 25, 70, 145, 250, 385, then 550 ms, about 1.4
        /// s in all. After the seventh busy read it returns SPI_COMMAND_IN_PROGRESS_TIMEOUT.
        /// </summary>
        public ReturnCode waitCommandInProgress()
        {
            int wait = 0;
            byte response = 0;
            ReturnCode testReturn = ReturnCode.NO_ERROR;
            wait = 0;
            for (; wait < 7; wait++)
            {
                //this is to wait for the response of the microcontroller after the command was sent                
                testReturn = GetStatusSPI(this.SpiChannel, ref response);
                if (testReturn == ReturnCode.NO_ERROR)
                {                    
                    // GetStatusSPI has already tried one reset for a wrong pattern. A pattern that
                    // is still wrong ends the wait at once instead of polling again.
                    if ((byte)(response & 0x06) != 0x02)//not expected spi flags  (xx xx x 1 0)
                    {
                        testReturn = ReturnCode.SPI_INCORRECT_STATUS_ID;
                        break;
                    }
                    if ((byte)(response & 0x10) == 0x10) //uC bool: frameError
                    {
                        testReturn = ReturnCode.SPI_ERROR_FROM_MSP;
                        break;
                    }
                    if ((byte)(response & 0x01) == 0x01) //uC bool: overflowError
                    {
                        testReturn = ReturnCode.SPI_OVERFLOW;
                        break;
                    }

                    if ((byte)(response & 0x20) != 0x20)//command no longer in progress
                    {
                        testReturn = ReturnCode.NO_ERROR;
                        break;
                    }                    
                    #region "if response is still busy then retry"
                    testReturn = ReturnCode.SPI_COMMAND_IN_PROGRESS_TIMEOUT;
                    // The sleep runs after the last busy read as well, so a timeout costs the full
                    // delay sum.
                    Thread.Sleep(10 + (15 * wait * wait));
                    #endregion
                }
                else{ Utility.Logger.TraceQWriteLine("Error: Could not read GetStatusSPI after SendCommand"); break;}               
               
            }
            return testReturn;
        }

        /// <summary>
        /// GET_VERSION, DEBUG and WATCH_VARIABLE count as accepted at once, with aResponse echoing
        /// the command. Other commands poll RECENT_COMMAND up to 4 times until the chip echoes
        /// aCommand, sleeping 10, 20, 50 and 100 ms between tries. A BUSY echo maps to
        /// STEPPER_STILL_RUNNING and any other mismatch maps to SPI_COMMAND_NOT_ACCEPTED. The
        /// result of the last try is returned.
        /// </summary>
        private ReturnCode IsLastCommandAccepted(byte aCommand, ref byte aResponse)
        {
            ReturnCode testReturn = ReturnCode.NO_ERROR;
            if (aCommand == (byte)CommandCode.GET_VERSION) { aResponse = aCommand; return testReturn; }
            if (aCommand == (byte)CommandCode.DEBUG) { aResponse = aCommand; return testReturn; }
            if (aCommand == (byte)CommandCode.WATCH_VARIABLE) { aResponse = aCommand; return testReturn; }
            // TRANSMIT combined with NOT_IMPLEMENTED or MOVE_REL first waits
            // BoardConfig.Obj.LOOP_SM_WAIT before polling starts.
            if ((aCommand == ((byte)CommandCode.TRANSMIT | (byte)CommandCode.NOT_IMPLEMENTED)) || (aCommand == ((byte)CommandCode.TRANSMIT | (byte)CommandCode.MOVE_REL))) { Thread.Sleep(BoardConfig.Obj.LOOP_SM_WAIT); }
            int wait = 0;
            for (; wait < 4; wait++)
            {
                testReturn = requestStatusByte(SpiChannel,(byte)CommandCode.RECENT_COMMAND, ref aResponse);
                if (aCommand == aResponse)
                {
                    break;
                }
                else
                {
                    testReturn = ReturnCode.SPI_COMMAND_NOT_ACCEPTED;
                    if (aResponse == (byte)CommandCode.BUSY)
                    {
                        testReturn = ReturnCode.STEPPER_STILL_RUNNING;
                    }
                    #region "wait longer every time"
                    Thread.Sleep((Int32)(10 + (wait * wait * 10)));
                    #endregion
                }
            }
            return testReturn;
        }

        /// <summary>
        /// The status byte must have bits 1 and 2 equal to 0x04, while GetStatusSPI expects 0x02
        /// for its reply. If the pattern is wrong, one SPI reset is sent, the code waits 150 ms and
        /// reads again. If the pattern is still wrong, SPI_INCORRECT_STATUS_ID replaces any other
        /// result, including a failed second read that left aResponse unchanged.
        /// </summary>
        public ReturnCode GetStatusMSP(ESpiChannel aCh, ref byte aResponse)
        {
            string aWarning = "";
            ReturnCode testReturn = requestStatusByte(aCh, (byte)CommandCode.FETCH_STATUS, ref aResponse);
            if (testReturn != ReturnCode.NO_ERROR)
            {
                return testReturn;
            }
            if ((byte)(aResponse & 0x06) != 0x04)//not expected (xx xx x 1 0)
            {
                testReturn = SendCommand(CommandCode.RESET_SPI_VIA_MSP_PIN, ref aWarning);
                // The log names this instance's SpiChannel, while the read itself uses aCh.
                Utility.Logger.TraceQWriteLine(";" + System.DateTime.Now.ToString("HH: mm:ss.fff") + ";SPI reset for MSP flag on channel " + SpiChannel.ToString());
                System.Threading.Thread.Sleep(150); // wait a while 
                testReturn = requestStatusByte(aCh, (byte)CommandCode.FETCH_STATUS, ref aResponse);
            } 
            if ((byte)(aResponse & 0x06) != 0x04)//uC bool: spiErrorFromMSP
            {
                testReturn = ReturnCode.SPI_INCORRECT_STATUS_ID;
            }
            return testReturn;
        }

        /// <summary>
        /// This mirrors GetStatusMSP with FETCH_SPI_STATE and the expected pattern 0x02. It allows
        /// one reset and re-read before returning SPI_INCORRECT_STATUS_ID.
        /// </summary>
        public ReturnCode GetStatusSPI(ESpiChannel aCh, ref byte aResponse)
        {
            string aWarning = "";
            ReturnCode testReturn = requestStatusByte(aCh, (byte)CommandCode.FETCH_SPI_STATE, ref aResponse);
            if(testReturn != ReturnCode.NO_ERROR)
            {
                return testReturn; 
            }
            if ((byte)(aResponse & 0x06) != 0x02)//not expected spi flags  (xx xx x 1 0)
            {
                testReturn = SendCommand(CommandCode.RESET_SPI_VIA_MSP_PIN, ref aWarning);
                Utility.Logger.TraceQWriteLine(";" + System.DateTime.Now.ToString("HH: mm:ss.fff") + ";SPI reset for SPI flag on channel " + SpiChannel.ToString());
                System.Threading.Thread.Sleep(150); // wait a while 
                testReturn = requestStatusByte(aCh, (byte)CommandCode.FETCH_SPI_STATE, ref aResponse);
            }
            if ((byte)(aResponse & 0x06) != 0x02)//uC bool: spiErrorFromMSP
            {
                 testReturn = ReturnCode.SPI_INCORRECT_STATUS_ID;
            }          
            return testReturn;
        }

        /// <summary>
        /// The request is sent as a text line in hex. For example, command 0x1A on channel 0x03 is
        /// sent as "CMD 1A 03\r\n". On success, the reply field at index 3 is converted to bytes
        /// and its first byte becomes responseByte. On failure, responseByte is left as passed in
        /// and ThreadRS232.rs232Error is cleared.
        /// </summary>
        public ReturnCode requestStatusByte(ESpiChannel aCh, byte _cmd, ref byte responseByte)
        {
            string sTemp = "";
            CommandCode cmd = (CommandCode)_cmd;
            ReturnCode testReturn = ReturnCode.NO_ERROR;

            sTemp = "CMD " + ((byte)_cmd).ToString("X2") + " " + ((byte)aCh).ToString("X2") +"\r\n";
            string receivedString = "";
            testReturn = SpiApi.SendAndWaitForArduinoAccept(sTemp, ref receivedString);
            if (testReturn == ReturnCode.NO_ERROR)
            {
                sTemp = ThreadRS232.getParameterFromIndex(receivedString, 3);
                responseByte = ThreadRS232.StringToByteArray(sTemp)[0];
                Utility.Logger.TraceQWriteLine(";" + System.DateTime.Now.ToString("HH: mm:ss.fff") + ";Reading status;" + cmd.ToString() + ";" + responseByte.ToString("X2"));
            }
            else
            {
                Utility.Logger.TraceQWriteLine("Error: SendAndWaitErrorOnStatusRequest");
                ThreadRS232.rs232Error = false;
            }

            return testReturn;
        }

        /// <summary>
        /// CLEAR_SPI_FLAGS is sent with one zero byte and no acceptance wait. Both branches return
        /// the same code and differ only in the trace text.
        /// </summary>
        public ReturnCode ClearSPIstatus()
        {
            ReturnCode testReturn = ReturnCode.NO_ERROR;
            testReturn = SpiApi.SendCommandNoAccept(CommandCode.CLEAR_SPI_FLAGS,new byte[1]);
            if (testReturn == ReturnCode.NO_ERROR)
            {
                Utility.Logger.TraceQWriteLine(";"+System.DateTime.Now.ToString("HH:mm:ss.fff") + " SPI flags reset to default ");
                return testReturn;
            }
            Utility.Logger.TraceQWriteLine("Warning: ;"+System.DateTime.Now.ToString("HH:mm:ss.fff") + " Could not reset SPI flags");
            return testReturn;

        }

        /// <summary>
        /// The reply must contain exactly aCount + 2 bytes. The first two are skipped and the rest
        /// are copied into retData, which must hold at least aCount bytes. For example, aCount 3
        /// needs 5 bytes, and bytes 2 to 4 are kept.
        /// </summary>
        public ReturnCode ExtractDataFromReceived(ref string received, int aCount, ref byte[] retData)
        {
            string sTemp = "";

            byte[] remainingBytes = ThreadRS232.getByteArrayFromString(received);

            if (remainingBytes.Length != (aCount + 2))
            {
                return ReturnCode.PARAMETERS_OUT_OF_RANGE;
            }
            for (Int32 count = 0; count < aCount; count++)
            {
                retData[count] = remainingBytes[count+2];// remove CRC in the beginning
            }
            sTemp = ";;Response in hex: ";
            for (int i = 0; i < aCount; i++)
            {
                sTemp += " " + retData[i].ToString("X2");
            }
            if ((BoardConfig.LogLevel & (Int32)LogLevel.RESPONSE) == (Int32)LogLevel.RESPONSE)
            {
                Utility.Logger.LogTimeAndString(sTemp);
            }
            Utility.Logger.TraceQWriteLine(sTemp);
            return ReturnCode.NO_ERROR;
        }

        /// <summary>
        /// This sends "CMD &lt;FETCH_DATA&gt; &lt;channel&gt; &lt;count&gt;\r\n". Unlike
        /// ExtractDataFromReceived, it accepts replies longer than aCount + 2 and ignores the extra
        /// bytes. On a send failure, retData is left as it was and the error code is returned.
        /// </summary>
        public ReturnCode FetchDataFromBuffer(ESpiChannel aCh, int aCount, ref byte[] retData)
        {
            string cmd = "";
            string sTemp;
            byte magnitude = (byte)CommandCode.FETCH_DATA;
            byte ch = (byte)aCh;
            // X2 sets a minimum width, so an aCount above 255 prints more than two hex digits.
            cmd = "CMD " + magnitude.ToString("X2") + " " + ch.ToString("X2") + " " + aCount.ToString("X2") + "\r\n";
            ReturnCode testReturn = ReturnCode.NO_ERROR;
            string tempStr = "";
            testReturn = SpiApi.SendAndWaitForArduinoAccept(cmd, ref tempStr);
            if (testReturn == ReturnCode.NO_ERROR)
            {
                // A response with fewer than aCount + 2 bytes is reported as out of range.
                byte[] remainingBytes = ThreadRS232.getByteArrayFromString(tempStr);
                if (remainingBytes.Length < (aCount + 2))
                {
                    return ReturnCode.PARAMETERS_OUT_OF_RANGE;
                }
                for (Int32 count = 0; count < aCount; count++)
                {
                    retData[count] = remainingBytes[count + 2];// remove CRC in the beginning
                }
                sTemp = ";;Response in hex: ";
                for (int i = 0; i < aCount; i++)
                {
                    sTemp += " " + retData[i].ToString("X2");
                }
            }
            else
                sTemp = "FetchDataFromBuffer returned error " + retData.ToString();
            if ((BoardConfig.LogLevel & (Int32)LogLevel.RESPONSE) == (Int32)LogLevel.RESPONSE)
            {
                Utility.Logger.LogTimeAndString(sTemp);
            }
            Utility.Logger.TraceQWriteLine(sTemp);
            return testReturn;
        }

        public ReturnCode ResetByWD()
        {
            // RESET goes out with the single byte 0x99, directly through SendWithCRCbyte, with no
            // resend.
            return (SpiApi.SendWithCRCbyte(CommandCode.RESET, 0x99));
        }
        /// <summary>
        /// The ReturnCode from RequestSpiPinReset is discarded, and this method returns 0 whatever
        /// happens.
        /// </summary>
        public short ResetSpiViaMSPpin()
        {
            RequestSpiPinReset();
            return (0);
        }

        /// <summary>
        /// Here the pin reset goes through SendCommandNoAccept with one zero byte. Init and
        /// SendCommand instead send it through SendWithCRCbyte with no data.
        /// </summary>
        public ReturnCode RequestSpiPinReset()
        {
            ReturnCode result = ReturnCode.NO_ERROR;          
            result = SpiApi.SendCommandNoAccept(CommandCode.RESET_SPI_VIA_MSP_PIN,new byte[1]);
            return result;
        }

        public ReturnCode Reset_All()
        {
            return (SpiApi.SendCommandNoAccept(CommandCode.RESET_ALL, new byte[1]));
        }

        public ReturnCode SetResponseInterval(ESpiChannel aCh, byte _Interval)
        {
            string cmd = "";
            // The line carries a fixed 01 field, then the interval byte. For example, interval 10
            // ends the line with "01 0A".
            cmd = "CMD " + ((byte)(CommandCode.SET_WRITE_INTERVAL)).ToString("X2") + " " + ((byte)aCh).ToString("X2") + " " + 0x01.ToString("X2") +" "+_Interval.ToString("X2")+"\r\n";
            string tempStr = "";
            ReturnCode testReturn = SpiApi.SendAndWaitForArduinoAccept(cmd, ref tempStr);
            if (testReturn != ReturnCode.NO_ERROR)
            {
                Utility.Logger.TraceQWriteLine("Error: Could not set interval");
                if ((BoardConfig.LogLevel & (Int32)LogLevel.ERROR) == (Int32)LogLevel.ERROR)
                {
                    Utility.Logger.LogTimeAndString("Error: SendAndWaitErrorOnStatusRequest for RetrievMasterVersion ");
                }
            }
            return (testReturn);
        }

        /// <summary>
        /// This sends GET_CHANNEL_STATUS with an empty payload through SendCommandNoAccept and
        /// returns its code. No reply is read here.
        /// </summary>
        public ReturnCode RequestRecentCommand()
        {
            ReturnCode testReturn = SpiApi.SendCommandNoAccept(CommandCode.GET_CHANNEL_STATUS, new byte[] { });
            return (testReturn);
        }
    }
}
