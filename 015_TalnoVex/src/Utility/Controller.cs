/*
 * Coordinates board-level actions across the stepper motor and ADC singletons: reading versions,
 * resetting, aborting and bringing the system up. Initialize is the startup path. It opens the
 * log, reads config files and creates GPIO and the background service. It then initializes each
 * stepper in turn and finally checks ADC status over SPI, stopping at the first failing step.
 * ResetMspByWD and Abort do not stop on a failure; they call every selected device and return the
 * last error seen. Log lines are gated by bits of BoardConfig.LogLevel, with 64 for progress and 1
 * for failures.
 */
using System;
using System.Reflection;
using TalnoVex;
using System.Management;

using CommonTools;


namespace Utility
{
    public class Controller
    {
        /// <summary>
        /// Set at the start of Initialize, before any step can fail, so it stays true even when
        /// initialization returns an error.
        /// </summary>
        private static bool isInitialized;

        /// <summary>
        /// Fills drivers[0..3] with this assembly's version, then asks the X stepper for its MSP
        /// versions and stores them in drivers[4] and drivers[5]. The array needs at least six
        /// elements; any exception, including an out-of-range index, is returned as
        /// APPLICATION_ERROR.
        /// </summary>
        public ReturnCode GetVersion(ref UInt16[] drivers)
        {
            try
            {

                Version assemblyVer = Assembly.GetExecutingAssembly().GetName().Version;
                Byte verMsp = 0;
                Byte verControlMsp = 0;
                drivers[0] = (UInt16)assemblyVer.Major;
                drivers[1] = (UInt16)assemblyVer.Minor;
                drivers[2] = (UInt16)assemblyVer.Build;
                drivers[3] = (UInt16)assemblyVer.Revision;
                IC801StepperX sp = IC801StepperX.Create();
                ReturnCode rp = sp.GetVersion(ref verMsp, ref verControlMsp);
                Logger.LogTimeAndString("MSP motor/adc version: " + verMsp.ToString() + "." + verControlMsp.ToString());
                // On a failed motor version request, drivers[0..3] are already filled and
                // drivers[4..5] are left as they were.
                if (rp != ReturnCode.NO_ERROR)
                    return rp;
                Byte verPlace = 0;
                Byte verVer = 0;
                // The master version is only logged: its return code is not checked and it is not
                // stored in drivers.
                sp.SpiApi.RequestMasterVersion(ref verPlace, ref verVer);
                Logger.LogTimeAndString("MSP Control version: " + verPlace.ToString() + "." + verVer.ToString());
                drivers[4] = verMsp;
                drivers[5] = verControlMsp;
                return ReturnCode.NO_ERROR;
            }
            catch (Exception)
            {
                return ReturnCode.APPLICATION_ERROR;
            }

        }
        /// <summary>
        /// Formats the master version read through the X stepper's SPI interface as "place.ver", so
        /// bytes 3 and 12 give "3.12". The string is built whatever the return code is.
        /// </summary>
        public ReturnCode GetControllerVersion(ref String _verController)
        {
            ReturnCode rp;
            Byte verPlace = 0;
            Byte verVer = 0;
            IC801StepperX sp = IC801StepperX.Create();
            rp = sp.SpiApi.RequestMasterVersion(ref verPlace, ref verVer);
            _verController = verPlace.ToString() + "." + verVer.ToString();
            return rp;
        }

        /// <summary>
        /// Sends the same request as GetControllerVersion and adds a "Master version = " prefix.
        /// </summary>
        public ReturnCode GetMasterVersion(ref String _verMaster)
        {
            ReturnCode rp;
            Byte verPlace = 0;
            Byte verVer = 0;
            IC801StepperX sp = IC801StepperX.Create();
            rp = sp.SpiApi.RequestMasterVersion(ref verPlace, ref verVer);
            _verMaster = "Master version = " + verPlace.ToString() + "." + verVer.ToString();
            return rp;
        }

        /// <summary>
        /// Resets the MSP microcontroler.
        /// </summary>
        /// <returns><see cref="ReturnCode.NO_ERROR"/></returns>
        public ReturnCode Reset()
        {
            return IC801StepperX.Create().Reset_All();
        }

        /// <summary>
        /// Resets the MSP microcontroler using the WatchDog over SPI.
        /// </summary>
        public ReturnCode ResetMspByWD()
        {
            // rp keeps the last failing result, so if X and the ADC both fail, the ADC's code is
            // returned. All seven devices are asked regardless of earlier failures.
            ReturnCode rp = ReturnCode.NO_ERROR;
            ReturnCode result = ReturnCode.NO_ERROR;
            result = IC801StepperX.Create().ResetByWD();
            if (result != ReturnCode.NO_ERROR)
                rp = result;
            result = IC801StepperZ.Create().ResetByWD();
            if (result != ReturnCode.NO_ERROR)
                rp = result;
            result = IC801StepperReagent.Create().ResetByWD();
            if (result != ReturnCode.NO_ERROR)
                rp = result;
            result = IC801StepperSyr.Create().ResetByWD();
            if (result != ReturnCode.NO_ERROR)
                rp = result;
            result = IC801StepperWash.Create().ResetByWD();
            if (result != ReturnCode.NO_ERROR)
                rp = result;
            result = IC801StepperDoor.Create().ResetByWD();
            if (result != ReturnCode.NO_ERROR)
                rp = result;
            result = IC801ADC.Create().ResetByWD();
            if (result != ReturnCode.NO_ERROR)
                rp = result;
            return rp;
        }
        /// <summary>
        /// Reads all important config files for system setting.
        /// </summary>
        public ReturnCode UpdateConfigFiles()
        {
            return BoardConfig.Obj.ReadConfigFiles();
        }

        public ReturnCode Initialize()
        {
            isInitialized = true;
            // Logging comes first and config files second. Any failure returns its code at once
            // and leaves the later steps undone.
            ReturnCode rp = Logger.InitLog();
            if (rp != ReturnCode.NO_ERROR)
                return rp;

            rp = this.UpdateConfigFiles();
            if (rp != ReturnCode.NO_ERROR)
            {
                return rp;
            }
            // Both objects are created for their side effects, and the local references are not
            // used further. Creating the background service subscribes it to the RS232 timer
            // event.
            GPIO gp = GPIO.Create();
            BackgroundService bgs = BackgroundService.Create();
            Logger.TraceQWriteLine("Controller created BackgroundService");
            // Bit 64 of LogLevel enables progress messages.
            if ((BoardConfig.LogLevel & 64) == 64)
                Logger.LogTimeAndString("Init GPIO etc done");
            rp = this.initStepperMotors();
            if (rp != ReturnCode.NO_ERROR)
            {
                if ((BoardConfig.LogLevel & 1) == 1)
                    Logger.LogTimeAndString("Init steppermotors failed:  {0}" + rp.ToString());
                return rp;
            }
            if ((BoardConfig.LogLevel & 64) == 64)
                Logger.LogTimeAndString("Init Steppermotors success");
            Logger.TraceQWriteLine("Controller initiated StepMotors");
            rp = this.initADC();
            if (rp != ReturnCode.NO_ERROR)
            {
                if ((BoardConfig.LogLevel & 1) == 1)
                    Logger.LogTimeAndString("Init ADC  failed:  {0}" + rp.ToString());
                Logger.TraceQWriteLine("Controller could not initiate ADC");
                return rp;
            }
            Logger.TraceQWriteLine("Controller initiated ADC");
            Logger.LogTimeAndString("Controller initiated StepMotors and ADC");
            return ReturnCode.NO_ERROR;
        }


        /// <summary>
        /// device is a bit mask: 1 X, 2 Z, 4 syringe, 8 wash, 32 reagent, 64 door. Bit 16 and any
        /// others are ignored, and device 5 aborts X and the syringe. Every selected motor is
        /// aborted even after a failure, and the last failing code is returned.
        /// </summary>
        public ReturnCode Abort(uint device)
        {
            ReturnCode rp;
            ReturnCode rpAbort = ReturnCode.NO_ERROR;
            if ((device & 1u) == 1u)
            {
                rp = IC801StepperX.Create().Abort();
                if (rp != ReturnCode.NO_ERROR)
                    rpAbort = rp;
            }
            if ((device & 2u) == 2u)
            {
                rp = IC801StepperZ.Create().Abort();
                if (rp != ReturnCode.NO_ERROR)
                    rpAbort = rp;
            }
            if ((device & 32u) == 32u)
            {
                rp = IC801StepperReagent.Create().Abort();
                if (rp != ReturnCode.NO_ERROR)
                    rpAbort = rp;
            }
            if ((device & 4u) == 4u)
            {
                rp = IC801StepperSyr.Create().Abort();
                if (rp != ReturnCode.NO_ERROR)
                    rpAbort = rp;
            }
            if ((device & 8u) == 8u)
            {
                rp = IC801StepperWash.Create().Abort();
                if (rp != ReturnCode.NO_ERROR)
                    rpAbort = rp;
            }
            if ((device & 64u) == 64u)
            {
                rp = IC801StepperDoor.Create().Abort();
                if (rp != ReturnCode.NO_ERROR)
                    rpAbort = rp;
            }
            return rpAbort;
        }

        /// <summary>
        /// Creates all six stepper singletons first, then initializes them in a fixed order:
        /// reagent, X, Z, syringe, wash, door. It stops at the first failure, so later motors stay
        /// uninitialized.
        /// </summary>
        public ReturnCode initStepperMotors()
        {
            IC801StepperX st_xaxe = IC801StepperX.Create();
            IC801StepperZ st_yaxe = IC801StepperZ.Create();
            IC801StepperReagent st_rea = IC801StepperReagent.Create();
            IC801StepperSyr st_syr = IC801StepperSyr.Create();
            IC801StepperWash st_wash = IC801StepperWash.Create();
            IC801StepperDoor st_door = IC801StepperDoor.Create();

            ReturnCode rp = ReturnCode.NO_ERROR;
            rp = st_rea.Initialize();
            if (rp != ReturnCode.NO_ERROR)
                return rp;
            if ((BoardConfig.LogLevel & 64) == 64)
                Logger.LogTimeAndString("motor Reag initiated");

            rp = st_xaxe.Initialize();

            if (rp != ReturnCode.NO_ERROR)
                return rp;
            if ((BoardConfig.LogLevel & 64) == 64)
                Logger.LogTimeAndString("motor X initiated");

            rp = st_yaxe.Initialize();
            if (rp != ReturnCode.NO_ERROR)
                return rp;
            if ((BoardConfig.LogLevel & 64) == 64)
                Logger.LogTimeAndString("motor Y initiated");

            rp = st_syr.Initialize();
            if (rp != ReturnCode.NO_ERROR)
                return rp;
            if ((BoardConfig.LogLevel & 64) == 64)
                Logger.LogTimeAndString("motor Syr initiated");

            rp = st_wash.Initialize();
            if (rp != ReturnCode.NO_ERROR)
                return rp;
            if ((BoardConfig.LogLevel & 64) == 64)
                Logger.LogTimeAndString("motor Wash initiated");

            rp = st_door.Initialize();
            if (rp != ReturnCode.NO_ERROR)
                return rp;
            if ((BoardConfig.LogLevel & 64) == 64)
                Logger.LogTimeAndString("motor Door initiated");

            return ReturnCode.NO_ERROR;
        }

        /// <summary>
        /// Only reads the ADC status byte over its SPI channel, so success means the read worked.
        /// The status value is logged in hex without being checked; status 10 is logged as "0A".
        /// </summary>
        public ReturnCode initADC()
        {
            IC801ADC adc = IC801ADC.Create();
            ReturnCode rp = ReturnCode.NO_ERROR;
            Byte adcStatus = 0;
            rp = adc.GetStatusSPI(adc.SpiChannel, ref adcStatus);
            if (rp != ReturnCode.NO_ERROR)
                return rp;
            if ((BoardConfig.LogLevel & 64) == 64)
                Logger.LogTimeAndString("ADC initiated with hex status: " + adcStatus.ToString("X2"));
            return rp;
        }

    }
}
