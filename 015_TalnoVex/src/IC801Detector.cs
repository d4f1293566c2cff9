/*
 * Reads a detector signal from the IC801 ADC in packets of samples with timestamps, using its
 * command interface and SPI buffer. GetDetecSig holds the ADC's busy flag and aborts any running
 * measurement. It then starts a detect-signal acquisition and waits on wall-clock deadlines,
 * measured from a shared static start time, before pulling each packet through FetchDetecPacket.
 * FetchDetecPacket requests a window of samples and retries it, while fetchPacket reads the raw
 * bytes, checks an 8-bit CRC and converts each value to a voltage. When timestamps drift or
 * fetches fail, GetDetecSig rereads every packet, then falls back to up to three watchdog resets
 * with a fresh acquisition.
 */
using CommonTools;
using System;
using System.Collections.Generic;
using System.Threading;
using Utility;

namespace TalnoVex
{
    public class IC801Detector
    {
        /// <summary>
        /// ADC device object from IC801ADC.Create; every command, buffer read, status query and
        /// busy-flag change in this class goes through it.
        /// </summary>
        private IC801ADC _ic801Adc;

        public IC801Detector()
        {
            _ic801Adc = IC801ADC.Create();
        }

        /// <summary>
        /// Reference time for the packet deadlines, set again each time ADC_GET_DETECT_SIG is
        /// accepted; being static, it is shared by all IC801Detector instances.
        /// </summary>
        static DateTime startAcquisitionTime = System.DateTime.Now.AddMilliseconds(0);
        /// <summary>
        /// Timestamp and voltage of the last sample of the latest packet that passed the timestamp
        /// check in FetchDetecPacket; static, and written only there in this class.
        /// </summary>
        private static double recentStamp;
        private static double recentData;

        /// <summary>
        /// Converts the gain to a single-precision float and returns its four bytes in the platform
        /// byte order that BitConverter uses.
        /// </summary>
        private byte[] SetUpTransmitBuffer(double gain)
        {
            float gainFloat = (float)gain;
            return BitConverter.GetBytes(gainFloat);
        }

        public ReturnCode GetGain(ref double gain)
        {
            return ReturnCode.NOT_IMPLEMENTED;
        }
        internal ReturnCode SetGain(double gain)
        {

            return ReturnCode.NOT_IMPLEMENTED;
        }
        /// <summary>
        /// Builds the four-byte ADC_FETCH_SEQUENCE payload: the first sample index as two bytes,
        /// then the sample count as two bytes, both encoded by ByteTools.ToBytes with the same
        /// flag.
        /// </summary>
        public byte[] SetUpFetchTransmitBuffer(uint _first, uint _count)
        {
            List<byte> list = new List<byte>();

            list.AddRange(ByteTools.ToBytes(_first, 2, false));
            list.AddRange(ByteTools.ToBytes(_count, 2, false));
            return list.ToArray();
        }

        //count <10
        //first+count <500
        public ReturnCode FetchDetecPacket(ref double[] averagePkt, uint firstSample, uint countSample, ref uint[] timePkt, ref string aWarning)
        {
            // Fetches countSample samples starting at firstSample into averagePkt and timePkt,
            // which must each hold at least countSample entries. Bounds are checked before any
            // command is sent: more than 10 samples, or a window ending past sample 500, returns
            // an error at once and leaves the outputs and aWarning untouched.
            if (countSample > 10)
            {
                return ReturnCode.ADC_FETCH_SIZE_TOO_LARGE;
            }
            if ((firstSample+countSample) > 500)
            {
                return ReturnCode.ADC_DETECTOR_ARRAY_TOO_LARGE;
            }

            ReturnCode result = ReturnCode.NO_ERROR;
            if ((BoardConfig.LogLevel & LOGGING.IC801ADC_FETCHDETEC) == LOGGING.IC801ADC_FETCHDETEC)
            {
                Logger.LogTimeAndString("first" + firstSample + " countSamples " + countSample);
            }

            // Up to five outer attempts, each sending the fetch command again, and up to three
            // packet reads within each attempt. previousResult keeps the last failure, so a later
            // success can still be reported as a recovery.
            uint maxCount = 5;
            ReturnCode previousResult = ReturnCode.NO_ERROR;
            string previousWarning = "";
            aWarning = "";
            int tries;
            for (tries = 0; tries < maxCount; tries++)
            {
                { 
                    // A NO_ACTION command goes ahead of each fetch request, but its result is
                    // overwritten by the next send, so only the ADC_FETCH_SEQUENCE result decides
                    // whether the read goes ahead.
                    result = _ic801Adc.SendCommand(CommandCode.NO_ACTION, ref aWarning, Array.Empty<byte>());

                    byte[] transmitBuffer = SetUpFetchTransmitBuffer(firstSample, countSample);
                    result = _ic801Adc.SendCommand(CommandCode.ADC_FETCH_SEQUENCE, ref aWarning, transmitBuffer);
                    // The send warning is copied into previousWarning with the attempt index,
                    // because aWarning is rewritten before the method returns.
                    if (aWarning != "")
                    {
                        previousWarning = "Warning: SendCommand responded " + aWarning + " at retryindex " +tries;
                    }
                    Thread.Sleep(10);
                }

                if (result == ReturnCode.NO_ERROR)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        result = fetchPacket(ref averagePkt, countSample, ref timePkt);
                        if (result == ReturnCode.NO_ERROR)
                        {
                            result = ReturnCode.NO_ERROR;
                            // Consecutive timestamps must differ by 63 to 187, which is 125 plus
                            // or minus 62 under integer division; pairs with a zero stamp are
                            // skipped. Example: after 1000, a stamp of 1125 passes, while 1200
                            // (above 1187) or 1050 (below 1063) gives ADC_TIMESTAMP_DIFF_TOO_LARGE
                            // and another read.
                            for (int j = 1; j < countSample; j++)
                            {
                                if (countSample > 1 && timePkt[j] > 0 && timePkt[j - 1] > 0)
                                {
                                    if (timePkt[j] > timePkt[j - 1] + 125 + (125 / 2) || (timePkt[j - 1] + 125 - (125 / 2)) > timePkt[j])
                                    {
                                        result = ReturnCode.ADC_TIMESTAMP_DIFF_TOO_LARGE;
                                    }
                                }
                            }
                            // recentStamp and recentData are updated only from a packet that read
                            // cleanly and kept its spacing.
                            if (result == ReturnCode.NO_ERROR)
                            {
                                recentStamp = timePkt[countSample - 1];
                                recentData = averagePkt[countSample - 1];
                                break;
                            }
                            previousResult = result;
                        }
                        else
                        {
                            // After a failed read, the MSP status and then the SPI status of the
                            // ADC channel are queried so that the warning can carry both bytes. If
                            // either query itself fails, its code is returned at once, skipping
                            // all remaining attempts.
                            previousResult = result;
                            byte msp_status = 0;
                            ReturnCode SPIresult = _ic801Adc.GetStatusMSP(ESpiChannel.ADC, ref msp_status);
                            if (SPIresult == ReturnCode.NO_ERROR)
                            {
                                byte spi_status = 0;

                                SPIresult = _ic801Adc.GetStatusSPI(ESpiChannel.ADC, ref spi_status);
                                if (SPIresult != ReturnCode.NO_ERROR)
                                {
                                    if ((BoardConfig.LogLevel & LOGGING.IC801ADC_ERROR) == LOGGING.IC801ADC_ERROR)
                                    {
                                        Logger.LogTimeAndString("Error: GetSpiStatus command error during FetchDetectPackage ");
                                    }

                                    return SPIresult;
                                }
                                previousWarning = " fetchPacket returned SPIstatus: 0x" + spi_status.ToString("X2") + " & MSPstatus: 0x" + msp_status.ToString("X2") + " iteration " + i;
                            }
                            else
                            {
                                if ((BoardConfig.LogLevel & LOGGING.IC801ADC_ERROR) == LOGGING.IC801ADC_ERROR)
                                {
                                    Logger.LogTimeAndString("Error: GetMSPStatus command error during FetchDetectPackage ");
                                }
                                return SPIresult;
                            }

                        }
                    }
                    // A clean packet ends the outer loop; otherwise the next attempt resends the
                    // command after a 25 ms pause.
                    if (result == ReturnCode.NO_ERROR)
                    {
                        break;
                    }
                    previousResult = result;

                    Thread.Sleep(25);
                }
                else
                {
                    previousResult = result;
                    Thread.Sleep(25);
                }
            }
            // On success, tries holds the zero-based index of the outer attempt that succeeded,
            // since break leaves it unchanged. aWarning then carries previousWarning, or a
            // recovery message if any earlier send, read or timestamp check failed. On failure it
            // names the last result and the first sample.
            if (result != ReturnCode.NO_ERROR)
            {
                aWarning = "Error: FetchDetSignPacket failed after " + maxCount + " retries due to:" + result + " for packet " + firstSample;
            }
            else
            {
                aWarning = previousWarning; 
                if (previousResult != ReturnCode.NO_ERROR)
                {
                    aWarning = "Warning: FetchDetSignPacket successful after  " + tries + " times. Previous problem: " + previousResult + " for packet " + firstSample +" "+ previousWarning;
                }
            }
            return result;
        }

        /// <summary>
        /// Fills average and time with the averageLength samples of one detector acquisition,
        /// writing each packet by index, so both arrays must hold at least averageLength entries.
        /// adcThreadBusy is set for the whole run and cleared before each return that follows its
        /// setting.
        /// </summary>
        public ReturnCode GetDetecSig(ref double[] average, uint averageLength, ref uint[] time)
        {
            // A busy flag still set from an earlier call makes this call return
            // API_ADC_THREAD_IS_BUSY; the flag is left for the running call to clear.
            if(_ic801Adc.adcThreadBusy)
            {
                if ((BoardConfig.LogLevel & LOGGING.IC801ADC_FETCHDETEC) == LOGGING.IC801ADC_FETCHDETEC)
                {
                    Logger.LogTimeAndString("Warning: GetDetecSig is busy");
                }
                return ReturnCode.API_ADC_THREAD_IS_BUSY;
            }
            string aWarning="";
            ReturnCode result = ReturnCode.NO_ERROR;

            // This check comes before the busy flag is set, so this early return needs no cleanup;
            // the 500 limit matches the window limit in FetchDetecPacket.
            if (averageLength > 500)
            {
                return ReturnCode.ADC_DETECTOR_ARRAY_TOO_LARGE;
            }
            _ic801Adc.adcThreadBusy = true;

            // The abort flag on IC801ADC.Obj is cleared 25 ms before ADC_ABORT is sent; the
            // detect-signal request then carries averageLength as a two-byte value.
            IC801ADC.Obj.AdcAbort = false;
            Thread.Sleep(25);
            //stop any running measurement
            IC801ADC.Obj.SendCommand(CommandCode.ADC_ABORT, ref aWarning, Array.Empty<byte>());

            result = _ic801Adc.SendCommand(CommandCode.ADC_GET_DETECT_SIG, ref aWarning, ByteTools.ToBytes(averageLength, 2, false));
            if ((BoardConfig.LogLevel & LOGGING.IC801ADC_MESSAGE) == LOGGING.IC801ADC_MESSAGE)
            {
                Logger.LogTimeAndString("ADC: Sended GetDetecSig using " + averageLength);
            }
            // A refused request leads to a watchdog reset, a ten-second wait, another abort and
            // one more request; aWarning records whether that second request was accepted.
            if (result != ReturnCode.NO_ERROR)
            {
                _ic801Adc.ResetByWD();
                if ((BoardConfig.LogLevel & LOGGING.IC801ADC_WARNING) == LOGGING.IC801ADC_WARNING)
                {
                    Logger.LogTimeAndString("Warning: GetDetectSig failed, performed 6 sec reset");
                }
                Thread.Sleep(10000);
                IC801ADC.Obj.SendCommand(CommandCode.ADC_ABORT, ref aWarning, Array.Empty<byte>());
                Thread.Sleep(150);
                result = _ic801Adc.SendCommand(CommandCode.ADC_GET_DETECT_SIG, ref aWarning, ByteTools.ToBytes(averageLength, 2, false));

                if (result == ReturnCode.NO_ERROR)
                {
                    aWarning = "Warning: GetDetectorSignal send command successful after ADC reset";
                }
                else
                {
                    aWarning = "Error: GetDetectorSignal send command failed due to " + result;
                }
            }
            if (result == ReturnCode.NO_ERROR)
            {
                // Every packet deadline below is an offset from the moment the request was
                // accepted.
                startAcquisitionTime = System.DateTime.Now.AddMilliseconds(0);
                // When GetAbortStatus reports true, the call ends here with NO_ERROR, leaving
                // average and time unwritten.
                if (_ic801Adc.GetAbortStatus()) {
                    _ic801Adc.adcThreadBusy = false;
                    result = ReturnCode.NO_ERROR;
                    return result;
                }
                // The length splits into full packets and a remainder: averageLength = 2 *
                // PACKAGE_SIZE + 5 gives numPackages 2 and numExtraPackages 5. The wait per packet
                // is PACKAGE_SLEEP_TIME times the packet size, or times averageLength when that is
                // less than one packet.
                uint numPackages = averageLength / (uint)IC801ADC.PACKAGE_SIZE;
                uint numExtraPackages = 0;
                uint numExtraPackagesSleepTime;
                if (averageLength < IC801ADC.PACKAGE_SIZE)
                {
                    numExtraPackagesSleepTime = averageLength * (uint)IC801ADC.PACKAGE_SLEEP_TIME;
                }
                else
                {
                    numExtraPackagesSleepTime = (uint)IC801ADC.PACKAGE_SIZE * (uint)IC801ADC.PACKAGE_SLEEP_TIME;
                }
                if (averageLength > (IC801ADC.PACKAGE_SIZE * numPackages))
                {
                    numExtraPackages = averageLength - (IC801ADC.PACKAGE_SIZE * numPackages);
                }
                // One pair of full-packet scratch buffers is reused for every fetch, including the
                // shorter remainder.
                double[] _averagePkt = new double[IC801ADC.PACKAGE_SIZE];
                uint[] _timePkt = new uint[IC801ADC.PACKAGE_SIZE];

                for (uint cnt = 0; cnt < numPackages; cnt++)
                {
                    if ((BoardConfig.LogLevel & LOGGING.IC801ADC_MESSAGE) == LOGGING.IC801ADC_MESSAGE)
                    {
                        Logger.LogTimeAndString("ADC: Wait to fetch pkt " + cnt);
                    }
                    // Packet cnt is not fetched before startAcquisitionTime plus cnt packet waits
                    // plus DETECT_LEAD_TIME * 125 ms, and polling sleeps one packet wait at a
                    // time. Example: with a 50 ms packet wait and DETECT_LEAD_TIME 2, packet 3
                    // waits until 3 * 50 + 2 * 125 = 400 ms after the start.
                    while (System.DateTime.Now < startAcquisitionTime.AddMilliseconds(cnt * numExtraPackagesSleepTime + (BoardConfig.Obj.DETECT_LEAD_TIME * 125)))
                    {
                        Thread.Sleep((int)numExtraPackagesSleepTime);
                    }
                    if ((BoardConfig.LogLevel & LOGGING.IC801ADC_MESSAGE) == LOGGING.IC801ADC_MESSAGE)
                    {
                        Logger.LogTimeAndString("ADC: Fetch pkt " + cnt);
                    }
                    // The first failing packet stops the loop; packets already copied stay in
                    // average and time.
                    result = FetchDetecPacket(ref _averagePkt, (uint)(cnt * IC801ADC.PACKAGE_SIZE), (uint)IC801ADC.PACKAGE_SIZE, ref _timePkt, ref aWarning);
                    if (result != ReturnCode.NO_ERROR)
                    {
                        break;
                    }
                    else
                    {

                        // Packet cnt lands at index cnt * PACKAGE_SIZE onward, so packets fill the
                        // outputs in order with no gaps.
                        for (uint i = 0; i < IC801ADC.PACKAGE_SIZE; i++)
                        {
                            average[cnt * IC801ADC.PACKAGE_SIZE + i] = _averagePkt[i];
                            time[cnt * IC801ADC.PACKAGE_SIZE + i] = _timePkt[i];
                        }
                    }
                    // Each FetchDetecPacket call rewrites aWarning, so it is logged here for each
                    // packet before the next fetch replaces it.
                    if (result != ReturnCode.NO_ERROR || aWarning != "")
                    {
                        if ((BoardConfig.LogLevel & LOGGING.IC801ADC_WARNING) == LOGGING.IC801ADC_WARNING)
                        {
                            Logger.LogTimeAndString(aWarning);
                        }
                    }
                }
                if ((numExtraPackages > 0) && (result==ReturnCode.NO_ERROR))
                {
                    if ((BoardConfig.LogLevel & LOGGING.IC801ADC_MESSAGE) == LOGGING.IC801ADC_MESSAGE)
                    {
                        Logger.LogTimeAndString("ADC: Wait for  last pkt.");
                    }
                    // The remainder is awaited after the whole packets plus DETECT_LEAD_TIME, as in
                    // the rereads below.
                    while (System.DateTime.Now < startAcquisitionTime.AddMilliseconds(numPackages * numExtraPackagesSleepTime + (BoardConfig.Obj.DETECT_LEAD_TIME * 125)))
                    {
                        Thread.Sleep(10);
                    }
                    if ((BoardConfig.LogLevel & LOGGING.IC801ADC_MESSAGE) == LOGGING.IC801ADC_MESSAGE)
                    {
                        Logger.LogTimeAndString("ADC: Fetch last pkt of " + numExtraPackages + " values.");
                    }
                    // The remainder is requested as one shorter window right after the full
                    // packets, and its result decides whether the timestamp scan below runs.
                    result = FetchDetecPacket(ref _averagePkt, (uint)(numPackages * IC801ADC.PACKAGE_SIZE), numExtraPackages, ref _timePkt, ref aWarning);
                    for (uint i = 0; i < (numExtraPackages); i++)
                    {
                        average[numPackages * IC801ADC.PACKAGE_SIZE + i] = _averagePkt[i];
                        time[numPackages * IC801ADC.PACKAGE_SIZE + i] = _timePkt[i];
                    }
                }

                // The scan covers the whole time array, not only averageLength entries, and
                // compares each nonzero stamp with the one before it using the same 63 to 187
                // window. It does not stop at the first deviation, so every deviation is logged.
                if(result == ReturnCode.NO_ERROR)
                {
                    for (int i = 1; i < time.Length; i++)
                    {
                        if (time[i] > 0 )
                        {
                            if (time[i] > time[i - 1] + 125 + (125 / 2) || (time[i - 1] + 125 - (125 / 2)) > time[i])
                            {
                                result = ReturnCode.ADC_TIMESTAMP_DIFF_TOO_LARGE;
                                if ((BoardConfig.LogLevel & LOGGING.IC801ADC_WARNING) == LOGGING.IC801ADC_WARNING)
                                {
                                    Logger.LogTimeAndString("WARNING: Time deviation at " + time[i]+ " vs " + time[i-1]+ " index "+i);
                                }
                            }
                        }
                    }
                }
                // A failed fetch or scan leads to one reread of every packet without a new
                // acquisition request. The deadlines still count from the same start time, so
                // packets that are already due are fetched without waiting.
                if (result != ReturnCode.NO_ERROR)
                {
                    if ((BoardConfig.LogLevel & LOGGING.IC801ADC_COMMENT) == LOGGING.IC801ADC_COMMENT)
                    {
                        Logger.LogTimeAndString("Comment: Rereading packets again.");
                    }
                    for (uint cnt = 0; cnt < numPackages; cnt++)
                    {
                        while (System.DateTime.Now < startAcquisitionTime.AddMilliseconds(cnt * numExtraPackagesSleepTime + (BoardConfig.Obj.DETECT_LEAD_TIME * 125)))
                        {
                            Thread.Sleep((int)numExtraPackagesSleepTime);
                        }
                        result = FetchDetecPacket(ref _averagePkt, (uint)(cnt * IC801ADC.PACKAGE_SIZE), (uint)IC801ADC.PACKAGE_SIZE, ref _timePkt, ref aWarning);
                        if (result != ReturnCode.NO_ERROR)
                        {
                            break;
                        }
                        else
                        {

                            for (uint i = 0; i < IC801ADC.PACKAGE_SIZE; i++)
                            {
                                average[cnt * IC801ADC.PACKAGE_SIZE + i] = _averagePkt[i];
                                time[cnt * IC801ADC.PACKAGE_SIZE + i] = _timePkt[i];
                            }
                        }
                        if (result != ReturnCode.NO_ERROR || aWarning != "")
                        {
                            if ((BoardConfig.LogLevel & LOGGING.IC801ADC_WARNING) == LOGGING.IC801ADC_WARNING)
                            {
                                Logger.LogTimeAndString(aWarning);
                            }
                        }
                    }
                    if ((numExtraPackages > 0) && (result == ReturnCode.NO_ERROR))
                    {

                        while (System.DateTime.Now < startAcquisitionTime.AddMilliseconds(numPackages * numExtraPackagesSleepTime + (BoardConfig.Obj.DETECT_LEAD_TIME * 125)))
                        {
                            Thread.Sleep((int)numExtraPackagesSleepTime);
                        }
                        result = FetchDetecPacket(ref _averagePkt, (uint)(numPackages * IC801ADC.PACKAGE_SIZE), numExtraPackages, ref _timePkt, ref aWarning);
                        for (uint i = 0; i < (numExtraPackages); i++)
                        {
                            average[numPackages * IC801ADC.PACKAGE_SIZE + i] = _averagePkt[i];
                            time[numPackages * IC801ADC.PACKAGE_SIZE + i] = _timePkt[i];
                        }
                    }


                    if (result == ReturnCode.NO_ERROR)
                    {
                        for (int i = 1; i < time.Length; i++)
                        {
                            if (time[i] > 0)
                            {
                                if (time[i] > time[i - 1] + 125 + (125 / 2) || (time[i - 1] + 125 - (125 / 2)) > time[i])
                                {
                                    result = ReturnCode.ADC_TIMESTAMP_DIFF_TOO_LARGE;
                                    if ((BoardConfig.LogLevel & LOGGING.IC801ADC_WARNING) == LOGGING.IC801ADC_WARNING)
                                    {
                                        Logger.LogTimeAndString("WARNING: Time deviation at " + time[i] + " vs " + time[i - 1] + " index " + i);
                                    }
                                }
                            }
                        }
                        if ((BoardConfig.LogLevel & LOGGING.IC801ADC_MESSAGE) == LOGGING.IC801ADC_MESSAGE)
                        {
                            Logger.LogTimeAndString("ADC: Sended GetDetecSig done @ " + averageLength);
                        }
                    }
                    // If the reread also fails, up to three rounds follow. Each round resets the
                    // ADC by watchdog, waits ten seconds, aborts, restarts the acquisition with a
                    // new start time and fetches every packet again. A refused request ends the
                    // rounds, while a failed fetch moves on to the next round.
                    if (result != ReturnCode.NO_ERROR)
                    {
                        for (uint j = 0; j < 3; j++)
                        {
                            _ic801Adc.ResetByWD();
                            if ((BoardConfig.LogLevel & LOGGING.IC801ADC_WARNING) == LOGGING.IC801ADC_WARNING)
                            {
                                Logger.LogTimeAndString("Warning: GetDetectSig failed, performed 6 sec reset");
                            }
                            Thread.Sleep(10000);
                            IC801ADC.Obj.SendCommand(CommandCode.ADC_ABORT, ref aWarning, Array.Empty<byte>());
                            Thread.Sleep(150);
                            result = _ic801Adc.SendCommand(CommandCode.ADC_GET_DETECT_SIG, ref aWarning, ByteTools.ToBytes(averageLength, 2, false));

                            if (result == ReturnCode.NO_ERROR)
                            {
                                startAcquisitionTime = System.DateTime.Now.AddMilliseconds(0);
                                if (_ic801Adc.GetAbortStatus())
                                {
                                    _ic801Adc.adcThreadBusy = false;
                                    result = ReturnCode.NO_ERROR;
                                    return result;
                                }
                                for (uint cnt = 0; cnt < numPackages; cnt++)
                                {
                                    while (System.DateTime.Now < startAcquisitionTime.AddMilliseconds(cnt * numExtraPackagesSleepTime + (BoardConfig.Obj.DETECT_LEAD_TIME * 125)))
                                    {
                                        Thread.Sleep((int)numExtraPackagesSleepTime);
                                    }
                                    result = FetchDetecPacket(ref _averagePkt, (uint)(cnt * IC801ADC.PACKAGE_SIZE), (uint)IC801ADC.PACKAGE_SIZE, ref _timePkt, ref aWarning);
                                    if (result != ReturnCode.NO_ERROR)
                                    {
                                        break;
                                    }
                                    else
                                    {

                                        for (uint i = 0; i < IC801ADC.PACKAGE_SIZE; i++)
                                        {
                                            average[cnt * IC801ADC.PACKAGE_SIZE + i] = _averagePkt[i];
                                            time[cnt * IC801ADC.PACKAGE_SIZE + i] = _timePkt[i];
                                        }
                                    }
                                    if (result != ReturnCode.NO_ERROR || aWarning != "")
                                    {
                                        if ((BoardConfig.LogLevel & LOGGING.IC801ADC_WARNING) == LOGGING.IC801ADC_WARNING)
                                        {
                                            Logger.LogTimeAndString(aWarning);
                                        }
                                    }
                                }
                                if ((numExtraPackages > 0) && (result == ReturnCode.NO_ERROR))
                                {
                                    
                                        while (System.DateTime.Now < startAcquisitionTime.AddMilliseconds(numPackages * numExtraPackagesSleepTime + (BoardConfig.Obj.DETECT_LEAD_TIME * 125)))
                                        {
                                            Thread.Sleep((int)numExtraPackagesSleepTime);
                                        }
                                        result = FetchDetecPacket(ref _averagePkt, (uint)(numPackages * IC801ADC.PACKAGE_SIZE), numExtraPackages, ref _timePkt, ref aWarning);
                                        for (uint i = 0; i < (numExtraPackages); i++)
                                        {
                                            average[numPackages * IC801ADC.PACKAGE_SIZE + i] = _averagePkt[i];
                                            time[numPackages * IC801ADC.PACKAGE_SIZE + i] = _timePkt[i];
                                        }
                                }
                                // In this last pass, deviations are only logged and leave result
                                // unchanged, so a round whose fetches all succeed returns
                                // NO_ERROR.
                                if (result == ReturnCode.NO_ERROR)
                                {
                                    for (int i = 1; i < time.Length; i++)
                                    {
                                        if (time[i] > 0)
                                        {
                                            if (time[i] > time[i - 1] + 125 + (125 / 2) || (time[i - 1] + 125 - (125 / 2)) > time[i])
                                            {
                                                if ((BoardConfig.LogLevel & LOGGING.IC801ADC_WARNING) == LOGGING.IC801ADC_WARNING)
                                                {
                                                    Logger.LogTimeAndString("WARNING: Time deviation at " + time[i] + " vs " + time[i - 1] + " index " + i);
                                                }
                                            }
                                        }
                                    }
                                    aWarning = "Warning: GetDetectorSignal succesful after ADC Reset and new GetDetectSignal";
                                    break;
                                }
                                else
                                {
                                    aWarning = "Error: GetDetectorSignal command failed after reset and new GetDetectSignal due to " + result;
                                }

                            }
                            else
                            {
                                aWarning = "Error: GetDetectorSignal command failed after reset due to " + result;
                                break;
                            }

                        }
                        
                    }
                }
            }
            // The last warning or error text is logged here whatever the result.
            if (aWarning != "")
            {
                if ((BoardConfig.LogLevel & LOGGING.IC801ADC_WARNING) == LOGGING.IC801ADC_WARNING)
                {
                    Logger.LogTimeAndString(aWarning);
                }
            }
            // Clearing the flag lets the next GetDetecSig call run instead of returning
            // API_ADC_THREAD_IS_BUSY.
            _ic801Adc.adcThreadBusy = false;
            return result;
        }

        /// <summary>
        /// Reads _countSample samples from the ADC buffer into _average and _time, which must each
        /// hold at least _countSample entries. Each sample takes eight bytes, a four-byte raw value
        /// and then a four-byte timestamp, and one CRC byte ends the frame; for example, 10 samples
        /// need 81 bytes.
        /// </summary>
        private ReturnCode fetchPacket(ref double[] _average, uint _countSample, ref uint[] _time)
        {
            ReturnCode result = ReturnCode.NO_ERROR;
            if ((BoardConfig.LogLevel & LOGGING.IC801ADC_FETCHDETEC) == LOGGING.IC801ADC_FETCHDETEC)
            {
                Logger.LogTimeAndString("Count " + _countSample);
            }


            int bytes = (int)(_countSample * 8) + 1;
            byte[] recvBuffer = new byte[bytes];
            result = _ic801Adc.FetchDataFromBuffer(_ic801Adc.SpiChannel, bytes, ref recvBuffer);
            // A null buffer becomes SPI_TRANSMISSION_ERROR; otherwise the code from
            // FetchDataFromBuffer is kept unless the CRC check fails.
            if (recvBuffer == null)
            {
                result = ReturnCode.SPI_TRANSMISSION_ERROR;
            }
            else
            {
                byte comdat = 0;
                byte readCRC = 0;

                // CRC8 is chained from 0 over every byte except the last, and the result is
                // compared with that last byte.
                for (int ii = 0; ii < recvBuffer.Length - 1; ii++)
                {
                    comdat = _ic801Adc.SpiApi.CRC8(comdat, recvBuffer[ii]);
                }
                readCRC = recvBuffer[recvBuffer.Length - 1];

                // Samples are decoded into the outputs before the CRC is compared, so a CRC
                // failure still leaves the decoded values in the arrays.
                for (int k = 0; k < _countSample; k++)
                {
                    UInt32 _t = 0;
                    int temp = ByteTools.ToInteger(recvBuffer, k * 8, 4);
                    _t = (uint)ByteTools.ToInteger(recvBuffer, k * 8 + 4, 4);

                    UInt32 measureRange = 0x800000; //full range of 24 bit adc . with 25 bits
                    double vref = 2.5;
                    // The raw value is offset binary around 0x800000 and is scaled by 1.024 *
                    // vref, giving -2.56 up to just under +2.56. Example: 0x800000 gives 0,
                    // 0xC00000 gives 1.28 and 0 gives -2.56.
                    double V = ((uint)temp - (double)measureRange) * 1.024 * vref / measureRange;

                    _average[k] = V;
                    _time[k] = _t;
                }
                if (comdat != readCRC)
                {
                    Logger.TraceQWriteLine(String.Format("SPI fetchDetec CRC fail: CRC:{0}, readCRC:{1}", comdat, readCRC));
                    return result = ReturnCode.SPI_CRC_ERROR;
                }
            }
            return result;
        }
        /// <summary>
        /// Reads one temperature value and its time through GetADCValue with ADC_GET_DETECT_TEMP
        /// and returns that call's code.
        /// </summary>
        public ReturnCode GetDetecTemp(ref double average, ref uint time)
        {

            return _ic801Adc.GetADCValue(CommandCode.ADC_GET_DETECT_TEMP, ref average, ref time);

        }
    }
}
