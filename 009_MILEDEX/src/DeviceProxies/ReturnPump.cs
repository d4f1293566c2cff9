/*
 * Drives the waste return pump through MachineController commands, gated by the wash-bin empty
 * sensor. Pump runs one checked command, then sets Speed to SpeedLow after success or to SpeedHigh
 * after a failed command. ForcePump calls Pump, waits one second, then repeats an unchecked waste
 * pump command. A counter of consecutive non-empty readings is kept across ForcePump calls; once
 * it passes four, it raises a run-information message and forces high speed.
 */
using System;
using MILEDEX.CoreLibrary;
using MILEDEX.RennodexErrors;
using MILEDEX.ViewLibrary;
using MILEDEX.Commands;
using MILEDEX.AdapterLibrary;
using MILEDEX.RunInformation;

namespace MILEDEX.DeviceProxies
{
    internal class ReturnPump : DeviceProxy
    {
        internal uint Speed;
        internal uint SpeedLow;
        internal uint SpeedHigh;
        internal uint Ramp;
        internal uint nrOfConsecutiveNonEmptyWashBin = 0;
        private const uint MAX_NR_OF_CONSECUTIVE_NOT_EMPTY_WASHBIN = 4;

        /// <summary>
        /// Force N pumps after-each-other. 
        /// </summary>
        /// <param name="noOfPumpsInARow"></param>
        public HardwareCommandResult ForcePump(int noOfPumpsInARow, bool returnIfEmpty)
        {
            HardwareCommandResult commandResult = HardwareCommandResult.All_OK;
            try
            {
                // Only this true path touches the counter: an empty bin lowers it by one, never
                // below zero, and returns All_OK without pumping.
                if (returnIfEmpty)
                {
                    if (Machine.GetUniqueInstance().GetSensor(Parameters.WASHBIN_EMPTY_PATTERN))
                    {
                        if (nrOfConsecutiveNonEmptyWashBin > 0)
                        {
                            nrOfConsecutiveNonEmptyWashBin--;
                        }
                        return commandResult;
                    }
                    else
                    {
                        nrOfConsecutiveNonEmptyWashBin++;
                        // The fifth non-empty reading in a row reports and clamps the counter at
                        // 5. Each later non-empty reading reports again, and five empty readings
                        // bring it back to zero.
                        if (nrOfConsecutiveNonEmptyWashBin > MAX_NR_OF_CONSECUTIVE_NOT_EMPTY_WASHBIN)
                        {
                            theViewFacade.DispatchRunInformation(new ReturnPumpRI(nrOfConsecutiveNonEmptyWashBin));
                            nrOfConsecutiveNonEmptyWashBin = MAX_NR_OF_CONSECUTIVE_NOT_EMPTY_WASHBIN + 1;
                            Speed = SpeedHigh;
                        }
                    }
                }

                commandResult = Pump();
                System.Threading.Thread.Sleep(1000);

                // Unless Pump returned at its empty-sensor check, it has just set Speed to
                // SpeedLow, so these runs use SpeedLow. The SpeedHigh chosen above only reaches
                // Pump's own command. A zero or negative count runs none.
                RunWastePumpCommandWithoutCheck theCommand = new RunWastePumpCommandWithoutCheck();
                theCommand.Speed = this.Speed;
                theCommand.Ramp = this.Ramp;
                for (int i = noOfPumpsInARow; i > 0; i--)
                {
                    MachineController.GetUniqueInstance().RunCommand(
                        theCommand, 1, ref commandResult);
                }
            }
            catch (Exception) { throw; }
            return commandResult;
        }

        /// <summary>
        /// Force N pumps after-each-other. 
        /// </summary>
        /// <param name="noOfPumpsInARow"></param>
        public HardwareCommandResult ForcePump(int noOfPumpsInARow)
        {
            return ForcePump(noOfPumpsInARow, false);
        }

        public HardwareCommandResult Pump()
        {
            HardwareCommandResult resultAll = HardwareCommandResult.All_OK;

            // An empty wash bin skips the command and leaves Speed unchanged.
            if (Machine.GetUniqueInstance().GetSensor(Parameters.WASHBIN_EMPTY_PATTERN))
            {
                return resultAll;
            }

            RunWastePumpCommand theCommand = new RunWastePumpCommand();
            theCommand.Speed = this.Speed;
            theCommand.Ramp = this.Ramp;
            try
            {
                MachineController.GetUniqueInstance().RunCommand(
                    theCommand, 1, ref resultAll);
            }
            catch (Exception e)
            {
                // A timeout is reported and swallowed, so execution falls through to set SpeedLow
                // and return. For other failures, a command without success raises Speed to
                // SpeedHigh for the next call, and the exception is rethrown.
                if (theCommand.errorcode == (uint)HardwareOutErrors.RETURN_PUMP_TIMEOUT)
                {
                    theViewFacade.DispatchRunInformation(new ReturnPumpTimeoutRI());
                }
                else
                {
                    if (!theCommand.success)
                    {
                        this.Speed = SpeedHigh;
                        ReturnPumpError aRPEx = new ReturnPumpError();
                        aRPEx.ExceptionMessage = e.Message;
                        ErrorHandler.GetUniqueInstance().AddErrorReport(aRPEx, this, 0);
                    }
                    throw e;
                }
            }
            this.Speed = SpeedLow;
            return resultAll;
        }
    }
}
