using System;
using System.Linq;
using System.Threading;
using System.Timers;

using Utility;
using CommonTools;

namespace TalnoVex
{
    public class IC801 : MSP430F5310
    {
        public IC801() : base()
        {
        }


    }


    public class IC801ADC : IC801
    {
        /// <summary>
        /// USE_RECENT and SLACK_COUNT are not read anywhere in this file.
        /// </summary>
        private const bool USE_RECENT = true;
        private const int SLACK_COUNT = 4;
        /// <summary>
        /// Detector samples per fetched packet, and the time in ms the board takes per sample.
        /// </summary>
        public const int PACKAGE_SIZE = Constants.DETECTOR_FETCH_LENGTH;
        public const int PACKAGE_SLEEP_TIME = Constants.ADC_CONVERSION_TIME;

        private static bool pauseAfterError = false;
        private static double ave_det = 0;
        private static double ave_ref = 0;
        private static double ave_5V = 0;
        private static double ave_24V = 0;
        private static double ave_0V = 0;
        private static double ave_temp = 0;
        private static uint time_det = 0;
        private static uint time_ref = 0;
        private static uint time_5V = 0;
        private static uint time_24V = 0;
        private static uint time_0V = 0;
        private static uint time_temp = 0;
        /// <summary>
        /// Starting 625 ms in the past means the first call clears the 250 ms spacing check
        /// straight away.
        /// </summary>
        private static DateTime lastMSPcall = DateTime.Now.AddMilliseconds(-625);

        public static IC801ADC Obj = null;

        //Befintlig applikation
        protected static int ADCGain = 1;

        /// <summary>
        /// Lazy singleton without a lock. Two threads calling Create at the same time can each
        /// build and Init an instance.
        /// </summary>
        public static IC801ADC Create ()
        {
            if (Obj == null)
            {
                //Make sure that GPIO channel is operational
                GPIO.Create();

                Obj = new IC801ADC();
                Obj.Init();
            }
            return Obj;
        }

        public IC801ADC () 
        {
            Name = "ADC";
            SpiChannel = ESpiChannel.ADC;
        }

        /// <summary>
        /// wrapper for SPI command, collects procedures for parsing
        /// Note that the content is valid during a specific time only (1 MS or less for 250 SPS)
        /// No filtering, call command several times anmd build moving average if that is preferred
        /// </summary>
        /// <param name="command"></param>
        /// <param name="time"></param>
        /// <returns></returns>
        public ReturnCode GetADCValue (CommandCode command, ref double average, ref uint time)
        {
            ReturnCode out_code = ReturnCode.NO_ERROR;
            string log = "";

            //Thread should not be busy here
            if ((adcThreadBusy == true) || ((DateTime.Now) < (lastMSPcall.AddMilliseconds(250))))
            {
                if ((BoardConfig.LogLevel & (byte)LogLevel.ERROR) == (byte)LogLevel.ERROR)
                    Logger.LogTimeAndString("Warning: GetADCValue thread is busy, ignoring " + command.ToString());
                return ReturnCode.API_ADC_THREAD_IS_BUSY;
            }
            adcThreadBusy = true;
            lastMSPcall = DateTime.Now;

            //Make sure FAST is off
            SendCommand(CommandCode.ADC_ABORT, ref log);
            Thread.Sleep(125);


            //Send command
            out_code = SendCommand(command, ref log);
            Thread.Sleep(250);

            if (out_code == ReturnCode.NO_ERROR)
            {
                //MSP loads the values asynchronously, we need a throw and catch method to obtain the value
                ReturnCode out_temp_code = ReturnCode.NO_ERROR;
                int retryMax = 3;
                int retryCnt;
                // Up to 3 fetch commands, each followed by up to 3 reads 10 ms apart, so at most 9
                // packet reads. The best case takes about 375 ms of sleeps.
                for (retryCnt = 0; retryCnt < retryMax; retryCnt++)
                {
                    //Make sure buffer content is updated
                    out_code = SendCommand(CommandCode.ADC_FETCH_SINGLE, ref log);
                    if (out_code == ReturnCode.NO_ERROR)
                    {
                        //MSP needs a wait before data is fetched
                        for (int retryCnt3 = 0; retryCnt3 < retryMax; retryCnt3++)
                        {
                            System.Threading.Thread.Sleep(10);  //Must allow new sample, 40-50 ms is too long !!!
                            out_code = GetAdcSinglePacket(ref average, ref time);
                            if (out_code == ReturnCode.NO_ERROR)
                                break;
                            System.Threading.Thread.Sleep(10);
                        }
                        if (out_code == ReturnCode.NO_ERROR)
                            break;
                    }
                    // Only failed rounds reach this line, so out_temp_code holds the last error
                    // that came before a success.
                    out_temp_code = out_code;
                }

                if (out_code != ReturnCode.NO_ERROR)
                {
                    log = "Error: Adc fetch single failed after " + (retryMax) + " retries due to:" + out_code;
                }
                else
                {
                    // retryCnt counts the failed outer rounds before the successful one. A single
                    // failure is expected and is not logged.
                    if (retryCnt > 1)  //Must accept worst case 1 because not always it works after SPI wake-up
                        log = "Warning: Command " + command.ToString() + " successful after  " + retryCnt + " times. Previous problem: " + out_temp_code;
                }
            }

            //Return exitcode
            if ((log != "") && ((BoardConfig.LogLevel & (byte)LogLevel.ERROR) == (byte)LogLevel.ERROR))
                Logger.LogTimeAndString(log);
            // The busy flag is cleared and DoneEvent is set on every path after the spacing check,
            // whether or not the call succeeded.
            adcThreadBusy = false;
            DoneEvent.Set();
            return out_code;
        }

        /// <summary>
        /// According to previous independent Thread caller
        /// Used if a function continousely needs access, but it is reqired that it is routed through same thread
        /// As buffered data from MSP we only need a read and not a fetch
        /// </summary>
        /// <param name="command"></param>
        /// <param name="time"></param>
        /// <returns></returns>
        private ReturnCode GetRecentData(CommandCode _command, ref double _average, ref uint _time)
        {
            ReturnCode out_code = ReturnCode.NO_ERROR;
            //Get A/D values....

            switch (_command)
            {
                case CommandCode.ADC_GET_DETECT_TEMP:
                    _average = ave_det;
                    _time = time_det;
                    break;
                case CommandCode.ADC_GET_REF_VOLTAGE:
                    _average = ave_ref;
                    _time = time_ref;
                    break;
                case CommandCode.ADC_GET_5V:
                    _average = ave_5V;
                    _time = time_5V;
                    break;
                case CommandCode.ADC_GET_24V:
                    _average = ave_24V;
                    _time = time_24V;
                    break;
                case CommandCode.ADC_GET_0V:
                    _average = ave_0V;
                    _time = time_0V;
                    break;
                case CommandCode.ADC_GET_TEMP:
                    _average = ave_temp;
                    _time = time_temp;
                    break;
            }
            out_code = ReturnCode.NO_ERROR;

            return out_code;
        }

        //Wrapper for worst cases, handle failed fetch
        private ReturnCode GetAdcSinglePacket(ref double _average, ref uint _time)
        {
            ReturnCode out_code = ReturnCode.NO_ERROR;
            //Get A/D values....
            if ((BoardConfig.LogLevel & (byte)LogLevel.FctTrace) == (byte)LogLevel.FctTrace)
                Logger.LogTimeAndString("Comment: GetADCValue: About to fetch data");

            byte[] argBuffer = new byte[10];
            // The return code of the fetch is dropped. Only a null buffer is treated as a failure,
            // and otherwise the CRC check decides.
            out_code = FetchDataFromBuffer(SpiChannel, (ushort)argBuffer.Length, ref argBuffer);
            if (argBuffer == null)
            {
                return ReturnCode.SPI_TRANSMISSION_ERROR;
            }

            return GetADValueFromBuffer(ref _average, ref _time, ref argBuffer);
        }

        /// <summary>
        /// Converts the buffer content to a voltage after CRC check
        /// </summary>
        /// <param name="average"></param>
        /// <param name="time"></param>
        /// <param name="buffer"></param>
        /// <returns></returns>
        private ReturnCode GetADValueFromBuffer(ref double average, ref uint time, ref byte[] buffer)
        {
            try
            {
                time = 0;
                {
                    byte CRC = 0;
                    string log = "";
                    // Layout: byte 0, a 4-byte value at 1, a 4-byte time at 5, and a CRC8 at byte
                    // 9 covering bytes 0 to 8.
                    for (int i = 0; i < (buffer.Length - 1); i++)
                    {
                        log += buffer[i].ToString("X2") + " ";
                        CRC = SpiApi.CRC8(CRC, buffer[i]);
                    }
                    if (CRC != buffer[buffer.Length - 1])
                    {
                        Logger.TraceQWriteLine("SPI CRC check falied in GetADValueFromBuffer");
                        return ReturnCode.SPI_CRC_ERROR;
                    }
                    uint ad_value = (uint)ByteTools.ToInteger(buffer, 1, 4);
                    time = (uint)ByteTools.ToInteger(buffer, 5, 4);

                    uint ADCRange_Output = 8388608;

                    double ADCRange_Ref = 2.5;

                    // Offset-binary around 2^23. For example, 8388608 gives 0 V, and 8388608 +
                    // 838861 gives about 0.1*1.024*2.5 = 0.256 V.
                    average = (double)(((double)ad_value - (double)ADCRange_Output) * 1.024 * ADCRange_Ref) / (double)ADCRange_Output;

                    if ((BoardConfig.LogLevel & (byte)LogLevel.FctTrace) == (byte)LogLevel.FctTrace)
                        Logger.LogTimeAndString("Comment: GetADValueFromBuffer done OK");
                }
                return ReturnCode.NO_ERROR;
            }
            catch
            {
                Logger.TraceQWriteLine("Function GetADValueFromBuffer failed");

                if ((BoardConfig.LogLevel & (byte)LogLevel.Exception) == (byte)LogLevel.Exception)
                    Logger.LogTimeAndString("Error: GetADValueFromBuffer exception!");
                return ReturnCode.APPLICATION_ERROR;
            }
        }


    }

    public class IC801Chassi
    {
        private IC801ADC _ic801Adc;

        public IC801Chassi()
        {
            // Every chassis shares the single IC801ADC instance, so its busy and spacing rules
            // apply across all of them.
            _ic801Adc = IC801ADC.Create();
        }

        public ReturnCode GetTemp(ref double average, ref uint time)//without temperature compensation
        {
            return _ic801Adc.GetADCValue(CommandCode.ADC_GET_TEMP, ref average, ref time);
        }
    }
}
