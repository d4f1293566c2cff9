using System;

namespace MILEDEX.CoreLibrary
{
    /// <summary>
    /// Responsible for triggering all hardware interaction
    /// </summary>
    class MachineController
    {
        /// <summary>
        /// Lazy singleton without locking; two threads calling first at the same time could each
        /// create an instance.
        /// </summary>
        static MachineController uniqueInstance = null;
        internal AdapterLibrary.IHardwareAdapter HardwareAdapter;

        internal static MachineController GetUniqueInstance()
        {
            if (uniqueInstance == null)
                uniqueInstance = new MachineController();
            return uniqueInstance;
        }

        private MachineController()
        {
        }

        /// <summary>
        /// Executes a hardware command
        /// </summary>
        /// <param name="aCommand">Command</param>
        private void RunCommand(Commands.Command aCommand)
        {
            HardwareAdapter.RunCommand(aCommand);
            // Successful commands are logged only when the array category is set in the filter
            // mask.
            if ((Common.LogMaster.fFilterMask & (ulong)Common.LogMaster.Filter_Echo_Commands) > 0)
            { Common.LogMaster.AddToLogXml((ulong)Common.LogMaster.Filter_Echo_Commands, aCommand.CreateLogEntryXml()); }
        }

        internal void RunCommand(Commands.Command aCommand, uint noOfRetries, ref HardwareCommandResult cmdRes, bool automaticalErrorReport)
        {
            // Runs up to noOfRetries + 1 times; a retry count of 0 means one attempt.
            for (int i = 0; i <= noOfRetries; i++)
            {
                RunCommand(aCommand);
                if (aCommand.success == true)
                {
                    // A success after a failure marks the result as recovered only if no worse
                    // result was already set.
                    if (i > 0 && cmdRes == HardwareCommandResult.All_OK)
                        cmdRes = HardwareCommandResult.recovered_but_OK;
                    return;
                }
                else
                {
                    // Every failed attempt is logged as an error, not just the last one.
                    Common.LogMaster.AddToLogXml((ulong)Common.LogMaster.Filter_COMMAND_ERROR, aCommand.CreateLogEntryXml());  // error on array-command 
                    if (aCommand.AddErrorToServiceLog())
                        Common.LogMaster.AppendServiceLog(String.Format("{0}\t{1}\t{2}", DateTime.Now.ToString("yyMMdd HH:mm"), aCommand.MethodNo, aCommand.errorcode));
                }
            }
            // After the last attempt fails, the error report is optional but the exception is
            // always thrown.
            if (automaticalErrorReport)
            {
                RennodexErrors.HWCommunicationError er = new MILEDEX.RennodexErrors.HWCommunicationError();
                er.MethodNo = aCommand.MethodNo;
                er.ErrorCode = aCommand.errorcode;
                DeviceProxies.Machine.GetUniqueInstance().theErrorHandler.AddErrorReport(er, this, 0);
            }
            // The exception carries the method number and error code of the last attempt.
            throw new MILEDEX.Exceptions.HardwareException(String.Format("Run command ({0})failed", aCommand.ToString()), aCommand.MethodNo, aCommand.errorcode);
        }

        /// <summary>
        /// Executes a command and provides the possibility to retry several. An error ticket is created
        /// </summary>
        /// <param name="aCommand">Hardware command</param>
        /// <param name="noOfRetries">Times to retry</param>
        /// <param name="cmdRes">return value to info function errors occured wich are now O.K. because of recovery</param>
        internal void RunCommand(Commands.Command aCommand, uint noOfRetries, ref HardwareCommandResult cmdRes)
        {
            RunCommand(aCommand, noOfRetries, ref cmdRes, true);
        }
    }
}
