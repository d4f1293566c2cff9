using System;
using System.Threading;

namespace MILEDEX.OSAccess
{
    /// <summary>Which analyses the control results may block (ControlLevels.PreventSelection).</summary>
    public enum PreventSelection { AnalyseAlways, PreventNormalAnalyses, PreventBatchAnalyses, PreventBoth }

    public enum ControlLevelType { Min, Max, Nominal }

    public enum GlucoseUnitEnum { mg_per_dL, gummol_L }

    public enum CLIALogType { Other, Create, SwitchOfReagentAndCalibrator, Event, NormalAndBatch, Control }

    /// <summary>
    /// Kind of an event: the first four are the LParam values of UserMessage.EventMsg (any other
    /// value counts as OKReject), the last three tell what happened to the event text.
    /// </summary>
    public enum TypeOfEvent { EventMSGAndOK = 1, EventRepetition = 2, EventLowActive = 3, OKReject = 4, New, Change, Delete }

    public enum AuthorizeResult { OK, Locked, ExpiredPassword, PasswordFault, Fault }

    /// <summary>
    /// What is to be authorised. The value travels in the low byte of the authorisation message
    /// and comes back with the answer: the CLIA module's categories first, then the user GUI's
    /// actions.
    /// </summary>
    public enum AuthorizeCathegory
    {
        Administrator, UserAndPassword, RunNormalSamples, RunBatchSamples, RunControls, QA, SwitchReagent,
        SwitchCalibrator, EventLog, EventTransfer, EventBackup, Print, PrintCopy, PrintPatientData, ViewLog,
        ManageDatabase, ServiceCode, EndOfRun, NurseCode, SwitchToNormalOpeMode,
        ActionsCLIA, ActionsPatientDBCopy, ActionsPrintSetting, ControlWarningACK, DeleteEvent, ForscusVialsAcceptControl,
        ForscusVialsAcceptVial, GraphsEventDelete, GraphsEventOKNext
    }

    /// <summary>
    /// Window messages between the user GUI and the CLIA module (WM_USER + 40 ...; 1070 and 1071 are CLIA's updates). The module
    /// answers an authorisation with MSG_USR_LOGIN_AUTHORIZE, WParam = category, LParam 1 = granted.
    /// </summary>
    public static class CLIAMessage
    {
        public const int MSG_USR_LOGIN_AUTHORIZE = 1064;
        public const int MSG_USR_GENERAL_MSG = 1065;
        public const int MSG_CLIA_HIDE = 1066;
        public const int MSG_SHOW_CLIA_LOG = 1067;
        public const int MSG_BARCODE = 1068;
        public const int MSG_CLIA_IS_ACTIVE = 1069;
        public const int MSG_SHOW_CLIA_LOG_CLOSING = 1072;
        public const int MSG_OPTION_CALC = 1073;
        public const int MSG_CHECK_LOT_NUMBER = 1074;
        public const int MSG_OPEN_FROM_SERVICE_MODE = 1075;
    }

    /// <summary>WParam codes of CLIAMessage.MSG_USR_GENERAL_MSG.</summary>
    public static class UserMessage
    {
        public const int NormalSampleResultFaultMsg = 1;
        public const int BatchSampleResultFaultMsg = 2;
        public const int ControlResultFaultMsg = 3;
        public const int EventMsg = 4;
        public const int SwitchedToNormalOperationModeMsg = 5;
        public const int PatientDataPrintMsg = 6;
        public const int PatientDataCopyMsg = 7;
        public const int ViewCLIALogMsg = 8;
        public const int OpenDatabaseMsg = 9;
        public const int OpenServiceCodeMsg = 10;
        public const int OpenAdminCLIAMsg = 11;
        public const int GlucoseUnitChangedMsg = 12;
        public const int PatientDataHandlingMsg = 13;
        public const int QATabOpenMsg = 14;
        public const int OpenLotsAndExpireDateMsg = 15;
        public const int CLIAExitMsg = 16;
    }

    public static class ConstantsAndDirectives
    {
        public const string cliaDirectory = NominalControlLevels.InifilePath;
        public const string CLIAControlLogName = "CLIAControlLog.txt";
    }

    /// <summary>The CLIA administrator's settings, kept in the CLIA folder's Administrator.ini.</summary>
    public static class AdministratorData
    {
        private const string FILE = NominalControlLevels.InifilePath + @"\Administrator.ini";

        public static bool EnableCLIAFunctionality;
        public static bool AllowEmptyPassword;
        public static bool ForceMixedCharacters;
        public static bool AuthorizeAlways;
        public static int MinimumLength = 6;

        /// <summary>Without a file the settings stay as they are.</summary>
        public static void LoadSettings() { CLIA.LoadStatics(typeof(AdministratorData), FILE); }
        public static void SaveSettings() { CLIA.SaveStatics(typeof(AdministratorData), FILE); }
    }

    /// <summary>Tells whether this is the only running instance of the named application.</summary>
    public class AppExecutionManager : IDisposable
    {
        private readonly Mutex mutex;
        public bool IsFirstInstance { get; }

        public AppExecutionManager(string name)
        {
            bool created;
            mutex = new Mutex(true, name, out created);
            IsFirstInstance = created;
        }

        public void Dispose()
        {
            if (IsFirstInstance)
                mutex.ReleaseMutex();
            mutex.Close();
        }
    }
}
