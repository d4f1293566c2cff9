/*
 * Keeps the CLIA settings in shared static objects that are loaded from and saved to key=value ini
 * files, partly through reflection over public fields. It appends quoted, comma-separated records
 * to the CLIA log and exchanges window messages between the GUI and the module. The module side
 * sends to mainHandle. The GUI side finds the module's window by title and sends through Send,
 * passing appHandle so the module can answer. GetCLIAIni must run before the level and range
 * objects hold file values. FindCLIAModule or OpenCLIALogViewer must run before any send that
 * carries appHandle.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace MILEDEX.OSAccess
{
    /// <summary>
    /// CLIA data shared by the user GUI and the CLIA module: control levels, nominal levels and
    /// reportable ranges (ini files in the CLIA folder), the CLIA log, and the window messages
    /// between the two programs. Where no window system takes the messages, the module is not
    /// found and nothing is sent.
    /// </summary>
    public static class CLIA
    {
        /// <summary>
        /// Every CLIA file sits in NominalControlLevels.InifilePath; the constant concatenation
        /// means InifilePath must itself be a const.
        /// </summary>
        private const string DIR = NominalControlLevels.InifilePath + @"\";
        private const string CLIA_LOG = DIR + "CLIALog.txt";
        private const string LAST_USERS = DIR + "LastUsers.ini";
        private const string UNITS = DIR + "Units.ini";
        private const string LOTS = DIR + "LotsAndExpireDates.ini";
        /// <summary>
        /// Started only by FindCLIAModule with tryToStart; once it runs, it is found by its window
        /// title below, not by process.
        /// </summary>
        private const string CLIA_MODULE = @"C:\PELNOVIK\MCU\CLIAModule.exe";
        private const string CLIA_MODULE_WINDOW = "FormCLIA";
        /// <summary>
        /// These message numbers go to mainHandle: the control pass bits and the reportable ranges
        /// notice.
        /// </summary>
        private const int MSG_CLIA_UPDATE = 1070, MSG_REPORTABLE_RANGES_UPDATE = 1071;
        /// <summary>
        /// All numbers are parsed and formatted with this, so a decimal point is always '.'
        /// whatever the machine's locale.
        /// </summary>
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        /// <summary>
        /// Key in NominalControlLevels.ini; "1" there selects mg/dL in UpdateNominalControlLevels.
        /// </summary>
        public const string GlucoseUnitIsmg_per_dL = "GlucoseUnitIsmg_per_dL";
        public const string GlucosemMName = "GlucosemM";
        public const string GlucosemgName = "Glucosemg";

        /// <summary>
        /// Shared state for both programs: filled by GetCLIAIni and the Update methods, changed in
        /// memory by the Set methods, and written back only by the Save methods.
        /// </summary>
        public static ControlLevels controlLevels = new ControlLevels();
        public static NominalControlLevels nominalControlLevels = new NominalControlLevels();
        public static ReportableRanges reportableRanges = new ReportableRanges();
        /// <summary>The user GUI's window, as the CLIA module learned it from the last request.</summary>
        public static IntPtr mainHandle;
        public static bool CheckLotNumber;
        /// <summary>
        /// Set only through SetGlucoseUnit, normally from GetCLIAIni.
        /// </summary>
        public static GlucoseUnitEnum GlucoseUnit;
        /// <summary>
        /// Set by FindCLIAModule and OpenCLIALogViewer. Send passes it back through FindCLIAModule,
        /// and SendAuthorizationRequest sends it as the reply address, so it is zero until one of
        /// those two has run.
        /// </summary>
        private static IntPtr appHandle; // the user GUI's own window, in the GUI

        /// <summary>Events the user GUI reports, as UserMessage codes.</summary>
        public enum ALLELIACLIAEventType
        {
            AccessCLIALogAuthorized = UserMessage.ViewCLIALogMsg,
            EnterCompatibilityModeAuthorized = UserMessage.SwitchedToNormalOperationModeMsg,
            AccessQAAuthorized = UserMessage.QATabOpenMsg,
            AccessPrintingAuthorized = UserMessage.PatientDataHandlingMsg,
            PrintAuthorized = UserMessage.PatientDataPrintMsg,
            AccessDatabaseAuthorized = UserMessage.OpenDatabaseMsg,
            AccessExpertModeAuthorized = UserMessage.OpenServiceCodeMsg,
            ImportExportPatientsDataAuthorized = UserMessage.PatientDataCopyMsg
        }

        public static class AlleLiaEvents
        {
            public const int SaveData = UserMessage.PatientDataCopyMsg;
        }

        #region Files
        /// <summary>Sets the public static fields of t from file's key=value lines; no file, no change.</summary>
        internal static void LoadStatics(Type t, string file)
        {
            // No file means the fields keep their current values.
            if (!File.Exists(file))
                return;
            IniFile ini = new IniFile(file);
            // Const fields are skipped because they cannot be set. Each remaining field is looked
            // up by its exact name as the key.
            foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => !f.IsLiteral))
            {
                string v = ini.GetValue(f.Name);
                // A missing key leaves the field as it is. A value that cannot be converted to the
                // field's type throws.
                if (v != null)
                    f.SetValue(null, Convert.ChangeType(v, f.FieldType, Inv));
            }
        }

        /// <summary>
        /// Writes every non-const public static field as Name=value, overwriting the file, in the
        /// form LoadStatics reads back. A null field is written as "Name=".
        /// </summary>
        internal static void SaveStatics(Type t, string file)
        {
            File.WriteAllLines(file, t.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => !f.IsLiteral)
                .Select(f => f.Name + "=" + Convert.ToString(f.GetValue(null), Inv)));
        }

        /// <summary>
        /// Returns each public instance field of Analytes as an Analyte. A field of any other type
        /// would make the cast throw.
        /// </summary>
        private static IEnumerable<Analyte> All(Analytes a)
        {
            return typeof(Analytes).GetFields().Select(f => (Analyte)f.GetValue(a));
        }

        /// <summary>
        /// A missing or empty key keeps the analyte's current value. A value that is not a number
        /// throws FormatException.
        /// </summary>
        private static void Read(IniFile ini, string section, Analytes analytes)
        {
            foreach (Analyte a in All(analytes))
            {
                string v = ini.GetValue(section, a.Name);
                if (!string.IsNullOrEmpty(v))
                    a.Value = double.Parse(v, Inv);
            }
        }

        /// <summary>
        /// "R" makes the text parse back to the same double in Read; 0.1, for example, is written
        /// as "0.1".
        /// </summary>
        private static IEnumerable<string> Lines(Analytes analytes)
        {
            return All(analytes).Select(a => a.Name + "=" + a.Value.ToString("R", Inv));
        }

        /// <summary>
        /// Any name other than "Low" or "Normal" maps to Elevated, so a misspelt section name
        /// silently changes the Elevated level.
        /// </summary>
        private static Level LevelOf(string name)
        {
            return name == "Low" ? controlLevels.Low : name == "Normal" ? controlLevels.Normal : controlLevels.Elevated;
        }

        private static Analytes NominalOf(string name)
        {
            return name == "Low" ? nominalControlLevels.Low : name == "Normal" ? nominalControlLevels.Normal : nominalControlLevels.Elevated;
        }

        /// <summary>
        /// The order matters: these are the ini section names, and SendAlleLiaUpdate uses the index
        /// to choose each level's byte (Low 0, Normal 1, Elevated 2).
        /// </summary>
        private static readonly string[] LevelNames = { "Low", "Normal", "Elevated" };

        public static void GetCLIAIni()
        {
            // Nominal levels are read first because their file decides the glucose unit. Control
            // levels and ranges do not depend on it.
            SetGlucoseUnit(UpdateNominalControlLevels());
            UpdateControlLevels();
            UpdateReportableRanges();
        }

        /// <summary>Reads NominalControlLevels.ini; true when its glucose unit is mg/dL.</summary>
        public static bool UpdateNominalControlLevels()
        {
            string flag = null;
            if (File.Exists(NominalControlLevels.InifileName))
            {
                IniFile ini = new IniFile(NominalControlLevels.InifileName);
                foreach (string level in LevelNames)
                    Read(ini, level, NominalOf(level));
                flag = ini.GetValue(GlucoseUnitIsmg_per_dL);
            }
            // With no file or no key, the unit falls back to Units.ini or the CurrentUnits default
            // through GetUnit. With the key present, only "1" means mg/dL.
            return flag == null ? GetUnit("Glucose") == "mg/dL" : flag == "1";
        }

        /// <summary>
        /// lot is assigned only when true is returned; on false the caller's value is untouched.
        /// </summary>
        public static bool GetLOT(ref string lot)
        {
            if (!File.Exists(NominalControlLevels.InifileName))
                return false;
            string v = new IniFile(NominalControlLevels.InifileName).GetValue("LOT");
            if (v == null)
                return false;
            lot = v;
            return true;
        }

        /// <summary>The lot registered for reagent, calibrator or control name; "" when none.</summary>
        public static string GetCLIALot(string name)
        {
            // Both a missing file and a missing key give "".
            return (File.Exists(LOTS) ? new IniFile(LOTS).GetValue(name) : null) ?? "";
        }

        public static void UpdateControlLevels()
        {
            // No file keeps the levels in memory as they are.
            if (!File.Exists(ControlLevels.InifileName))
                return;
            IniFile ini = new IniFile(ControlLevels.InifileName);
            // Read from the part before any section (""), where SaveControlLevels writes it.
            // Enum.Parse throws on a name that is not a PreventSelection member.
            controlLevels.PreventSelection = (PreventSelection)Enum.Parse(typeof(PreventSelection),
                ini.GetValue("", "PreventSelection") ?? "AnalyseAlways");
            foreach (string name in LevelNames)
            {
                Level level = LevelOf(name);
                // Only the exact text "True", which bool.ToString writes on save, turns the check
                // on; anything else, including a missing key, turns it off.
                level.ActivateControlsCheck = ini.GetValue(name, "ActivateControlsCheck") == "True";
                // Min, Max and Last share one section, so they are told apart only by their
                // analytes' names.
                Read(ini, name, level.Min);
                Read(ini, name, level.Max);
                Read(ini, name, level.Last);
            }
        }

        /// <summary>Writes ControlLevels.ini; with logChange the change goes to the CLIA log, under user when given.</summary>
        public static bool SaveControlLevels(bool logChange, string user = null)
        {
            try
            {
                // Written before the first section header so it lands in the "" section that
                // UpdateControlLevels reads it from.
                List<string> lines = new List<string> { "PreventSelection=" + controlLevels.PreventSelection };
                foreach (string name in LevelNames)
                {
                    Level level = LevelOf(name);
                    lines.Add("[" + name + "]");
                    lines.Add("ActivateControlsCheck=" + level.ActivateControlsCheck);
                    lines.AddRange(Lines(level.Min).Concat(Lines(level.Max)).Concat(Lines(level.Last)));
                }
                // Replaces the whole file, so anything in it that is not written here is lost.
                File.WriteAllLines(ControlLevels.InifileName, lines);
                if (logChange)
                    AppendToCLIALog("Control levels changed", user ?? GetLastUser(AuthorizeCathegory.Administrator));
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }

        public static void UpdateReportableRanges()
        {
            // No file keeps the current ranges and flag.
            if (!File.Exists(ReportableRanges.InifileName))
                return;
            IniFile ini = new IniFile(ReportableRanges.InifileName);
            reportableRanges.UseReportableRanges = ini.GetValue("UseReportableRanges") == "True";
            foreach (Substance s in reportableRanges.theSubstances)
            {
                // A missing key keeps the current bound by formatting it with "R" and parsing it
                // back, which yields the same double.
                s.Min = double.Parse(ini.GetValue(s.Name + "Min") ?? s.Min.ToString("R", Inv), Inv);
                s.Max = double.Parse(ini.GetValue(s.Name + "Max") ?? s.Max.ToString("R", Inv), Inv);
            }
        }

        public static bool SaveReportableRanges()
        {
            try
            {
                // Writes everything without section headers, in the same keys
                // UpdateReportableRanges reads, such as <Name>Min and <Name>Max; the file is
                // replaced.
                File.WriteAllLines(ReportableRanges.InifileName, new[] { "UseReportableRanges=" + reportableRanges.UseReportableRanges }
                    .Concat(reportableRanges.theSubstances.SelectMany(s => new[] {
                        s.Name + "Min=" + s.Min.ToString("R", Inv), s.Name + "Max=" + s.Max.ToString("R", Inv) })));
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }

        public static void SetControlLevel(string level, string analyteName, double value, ControlLevelType type)
        {
            // Any type other than Nominal or Min selects the Max set.
            Analytes set = type == ControlLevelType.Nominal ? NominalOf(level)
                : type == ControlLevelType.Min ? LevelOf(level).Min : LevelOf(level).Max;
            // Every analyte with that name in the set is changed; an unknown name changes nothing.
            // Only memory changes until a Save call.
            foreach (Analyte a in All(set).Where(a => a.Name == analyteName))
                a.Value = value;
        }

        /// <summary>
        /// These setters change memory only; SaveControlLevels writes them out.
        /// </summary>
        public static void SetPreventSelection(PreventSelection p) { controlLevels.PreventSelection = p; }
        public static void SetActivateLowControlsCheck(bool on) { controlLevels.Low.ActivateControlsCheck = on; }
        public static void SetActivateNormalControlsCheck(bool on) { controlLevels.Normal.ActivateControlsCheck = on; }
        public static void SetActivateElevatedControlsCheck(bool on) { controlLevels.Elevated.ActivateControlsCheck = on; }

        /// <summary>Reads the last control result and puts its value into its level's Last values.</summary>
        public static void UpdateLastControl()
        {
            // Refreshes LastControlSample's static fields from its file; with no file they keep
            // their previous values.
            LoadStatics(typeof(LastControlSample), DIR + "LastControlSample.ini");
            // The Last analyte is matched by "Last" plus the sample's analyte. For example,
            // Analyte "Glucose" updates the Last value named "LastGlucose".
            if (LastControlSample.theLevel != null)
                foreach (Analyte a in All(LevelOf(LastControlSample.theLevel).Last).Where(a => a.Name == "Last" + LastControlSample.Analyte))
                    a.Value = LastControlSample.theValue;
        }

        public static void UpdateLastSample() { LoadStatics(typeof(LastPatientSample), DIR + "LastPatientSample.ini"); }
        public static void UpdateLastEvent() { LoadStatics(typeof(LastEvent), DIR + "LastEvent.ini"); }

        /// <summary>Keeps text as the event added, modified or deleted, for the CLIA module to read.</summary>
        public static void SetLastEvent(string text, TypeOfEvent type)
        {
            // Exactly one of the three fields gets text and the other two are cleared; a type
            // other than New, Change or Delete clears all three.
            LastEvent.Added = type == TypeOfEvent.New ? text : "";
            LastEvent.Modified = type == TypeOfEvent.Change ? text : "";
            LastEvent.Deleted = type == TypeOfEvent.Delete ? text : "";
            // Saved at once so the other program can read it through UpdateLastEvent.
            SaveStatics(typeof(LastEvent), DIR + "LastEvent.ini");
        }

        public static void SetGlucoseUnit(bool mg_per_dL)
        {
            GlucoseUnit = mg_per_dL ? GlucoseUnitEnum.mg_per_dL : GlucoseUnitEnum.gummol_L;
        }

        /// <summary>The display unit set for analyte, else CurrentUnits' default.</summary>
        public static string GetUnit(string analyte)
        {
            // A unit in Units.ini wins. Otherwise the default comes from CurrentUnits' public
            // field <analyte>Unit, for example GlucoseUnit for "Glucose", read from a new
            // instance. With neither, "" is returned.
            string unit = File.Exists(UNITS) ? new IniFile(UNITS).GetValue(analyte) : null;
            FieldInfo f = typeof(CurrentUnits).GetField(analyte + "Unit");
            return unit ?? (f == null ? "" : (string)f.GetValue(new CurrentUnits()));
        }

        public static void SetUnits(List<string> analyteCodes, List<string> units, List<double> conversionFactors)
        {
            // Overwrites Units.ini with one code=unit line per code, pairing the lists by index;
            // units shorter than analyteCodes throws ArgumentOutOfRangeException.
            File.WriteAllLines(UNITS, analyteCodes.Select((code, i) => code + "=" + units[i]));
        }

        /// <summary>Name of the user last authorised for the category; "UNKNOWN" when none.</summary>
        public static string GetLastUser(AuthorizeCathegory ac)
        {
            string key;
            // Several categories share one key, so, for example, a print and a control run report
            // the same last user. Unlisted categories return "UNKNOWN" without reading the file.
            switch (ac)
            {
                case AuthorizeCathegory.RunBatchSamples:
                    key = "LastBatchUser"; break;
                case AuthorizeCathegory.RunControls: case AuthorizeCathegory.Print: case AuthorizeCathegory.PrintCopy:
                case AuthorizeCathegory.ManageDatabase: case AuthorizeCathegory.ViewLog:
                    key = "LastControlUser"; break;
                case AuthorizeCathegory.EventLog: case AuthorizeCathegory.EventTransfer: case AuthorizeCathegory.EventBackup:
                    key = "LastEventUser"; break;
                case AuthorizeCathegory.RunNormalSamples:
                    key = "LastNormalUser"; break;
                case AuthorizeCathegory.SwitchReagent: case AuthorizeCathegory.SwitchCalibrator:
                    key = "LastSwitchUser"; break;
                case AuthorizeCathegory.Administrator: case AuthorizeCathegory.ServiceCode:
                    key = "LastAdminUser"; break;
                case AuthorizeCathegory.QA:
                    key = "LastQAUser"; break;
                case AuthorizeCathegory.PrintPatientData:
                    key = "LastPatientDataPrintUser"; break;
                default:
                    return "UNKNOWN";
            }
            // Keys are read from the LastUsers section; a missing file, key or empty value gives
            // "UNKNOWN".
            string user = File.Exists(LAST_USERS) ? new IniFile(LAST_USERS).GetValue("LastUsers", key) : null;
            return string.IsNullOrEmpty(user) ? "UNKNOWN" : user;
        }
        #endregion

        #region CLIA log
        /// <summary>The log's records, oldest first; throws when there is no log.</summary>
        public static string[] GetCLIALog() { return File.ReadAllLines(CLIA_LOG); }

        /// <summary>
        /// One record per line, each field in double quotes and joined by commas. Fields, including
        /// DateTime values, are formatted with the current culture, not Inv.
        /// </summary>
        private static void Log(params object[] fields)
        {
            File.AppendAllText(CLIA_LOG, string.Join(",", fields.Select(f => "\"" + f + "\"")) + Environment.NewLine);
        }

        /// <summary>
        /// Writes a three-field record: time, user, text.
        /// </summary>
        public static void AppendToCLIALog(string text, string user) { Log(DateTime.Now, user, text); }

        /// <summary>A faulty patient result; second marks the repeated analysis.</summary>
        public static void WriteSampleToCLIALog(string user, bool second)
        {
            // Sample and control records both have 15 fields in the same column order. The
            // trailing empty field here stands where a control's Pass/Fail goes, and the sample's
            // own time sits before the second timestamp. A repeated fault reads "Fault
            // (repeated)".
            Log(DateTime.Now, user, LastPatientSample.AlleLiaID, LastPatientSample.AnalysisPosition, LastPatientSample.PatientID,
                LastPatientSample.LastName, LastPatientSample.Analyte, LastPatientSample.Catheter, LastPatientSample.theDateTime,
                DateTime.Now, LastPatientSample.theValue, LastPatientSample.Unit, LastPatientSample.VialID,
                (LastPatientSample.ResultOK ? "OK" : "Fault") + (second ? " (repeated)" : ""), "");
        }

        public static void WriteControlToCLIALog(string user)
        {
            // Puts "Control" and an empty name in the patient columns, the level in the catheter
            // column and nothing in the vial column, to keep the sample column layout.
            Log(DateTime.Now, user, LastControlSample.AlleLiaID, LastControlSample.AnalysisPosition, "Control", "",
                LastControlSample.Analyte, LastControlSample.theLevel, LastControlSample.theDateTime, DateTime.Now,
                LastControlSample.theValue, LastControlSample.Unit, "", LastControlSample.ResultOK ? "OK" : "Fault",
                LastControlSample.ControlOK ? "Pass" : "Fail");
        }

        /// <summary>Appends the last control result as a tab-separated line to path.</summary>
        public static void WriteToControlLog(string path)
        {
            // Unquoted and tab-separated, in the current culture, and appended to path rather than
            // the CLIA log.
            File.AppendAllText(path, string.Join("\t", DateTime.Now, LastControlSample.theLevel, LastControlSample.Analyte,
                LastControlSample.theValue, LastControlSample.Unit, LastControlSample.ControlOK ? "Pass" : "Fail") + Environment.NewLine);
        }

        public static void WriteEventToCLIALog(string user, TypeOfEvent type)
        {
            // Joins the non-empty event texts with spaces; after SetLastEvent at most one of them
            // is set, but a loaded LastEvent.ini may hold more.
            Log(DateTime.Now, user, type, string.Join(" ", new[] { LastEvent.Added, LastEvent.Modified, LastEvent.Deleted }
                .Where(t => !string.IsNullOrEmpty(t))));
        }

        /// <summary>
        /// Each of these writes a fixed text through AppendToCLIALog.
        /// </summary>
        public static void WriteSwitchRCToCLIALog(string user) { AppendToCLIALog("Switch of reagent and calibrator", user); }
        public static void WritePatientDataPrintToCLIALog(string user) { AppendToCLIALog("Patient data printed", user); }
        public static void WritePatientDataCopyToCLIALog(string user) { AppendToCLIALog("Patient data copied", user); }
        public static void WriteViewCLIALogToCLIALog(string user) { AppendToCLIALog("CLIA log viewed", user); }
        public static void WriteOpenDatabaseToCLIALog(string user) { AppendToCLIALog("Database opened", user); }
        public static void WriteOpenServiceCodeToCLIALog(string user) { AppendToCLIALog("Service code opened", user); }
        public static void WriteOpenAdminCLIAToCLIALog(string user) { AppendToCLIALog("CLIA administration opened", user); }
        public static void WritePatientDataHandlingSettingsToCLIALog(string user) { AppendToCLIALog("Patient data handling settings opened", user); }
        public static void WriteQATabOpenToCLIALog(string user) { AppendToCLIALog("QA settings opened", user); }
        #endregion

        #region Messages, CLIA module side
        public static void SendAlleLiaAuthorizedAction(AuthorizeCathegory ac, bool granted)
        {
            // Module side: mainHandle must already hold the GUI's window. wParam is the category
            // and lParam is 1 when granted, 0 when refused.
            OS_Access.SendMessage(mainHandle.ToInt32(), CLIAMessage.MSG_USR_LOGIN_AUTHORIZE, (int)ac, granted ? 1 : 0);
        }

        /// <summary>Sends which controls pass: bit (analyte code) for Low, shifted by 8 for Normal and 16 for Elevated.</summary>
        public static void SendAlleLiaUpdate()
        {
            // The analyte codes are 1, 2, 4, 8 and 16, and each level's pass bits move up by 8 *
            // level index. For example, Low passing 1 and 4 gives 0x05 and Normal passing 2 gives
            // 0x200, so 0x205 is sent. Bits 5 to 7 of each byte stay zero.
            int bits = 0;
            for (int l = 0; l < 3; l++)
                for (int analyte = 1; analyte <= 16; analyte <<= 1)
                    if (LevelOf(LevelNames[l]).ControlsOK(analyte))
                        bits |= analyte << (8 * l);
            OS_Access.SendMessage(mainHandle.ToInt32(), MSG_CLIA_UPDATE, bits, 0);
        }

        public static void SendReportableRangesUpdate()
        {
            // No data travels in wParam or lParam; the message itself is the notice.
            OS_Access.SendMessage(mainHandle.ToInt32(), MSG_REPORTABLE_RANGES_UPDATE, 0, 0);
        }
        #endregion

        #region Messages, user GUI side
        /// <summary>The CLIA module's window; when tryToStart, the module is started if not running.</summary>
        public static IntPtr FindCLIAModule(IntPtr handle, bool tryToStart)
        {
            // Stored so later Send calls and authorisation requests use this window.
            appHandle = handle;
            try
            {
                IntPtr module = OS_Access.FindWindow(null, CLIA_MODULE_WINDOW);
                // The module is started only when it is not found, tryToStart is set and the
                // launch succeeded. The window is then polled up to 20 times, 250 ms apart (about
                // 5 s), and zero is returned if it never appears.
                if (module == IntPtr.Zero && tryToStart && OS_Access.CreateProcessNoWait(CLIA_MODULE, ""))
                    for (int i = 0; i < 20 && module == IntPtr.Zero; i++)
                    {
                        Thread.Sleep(250);
                        module = OS_Access.FindWindow(null, CLIA_MODULE_WINDOW);
                    }
                return module;
            }
            catch (Exception e) when (OS_Access.Missing(e))
            {
                return IntPtr.Zero;
            }
        }

        /// <summary>Asks the module whether CLIA is enabled (it answers with MSG_CLIA_IS_ACTIVE); false when no module.</summary>
        public static bool IsCLIAActive(IntPtr handle, bool tryToStart)
        {
            // Short-circuits, so nothing is sent without a module. True means the question was
            // sent, not that CLIA is on; the answer arrives as a separate message.
            return FindCLIAModule(handle, tryToStart) != IntPtr.Zero && Send(CLIAMessage.MSG_CLIA_IS_ACTIVE, 0, handle.ToInt32());
        }

        private static bool Send(int msg, int wParam, int lParam)
        {
            // The module is looked up again on every send but never started here.
            IntPtr module = FindCLIAModule(appHandle, false);
            if (module == IntPtr.Zero)
                return false;
            OS_Access.SendMessage(module.ToInt32(), msg, wParam, lParam);
            return true;
        }

        /// <summary>Asks the module to authorise; analytes is the analyte bit mask. False when no module.</summary>
        public static bool SendAuthorizationRequest(AuthorizeCathegory ac, int analytes)
        {
            // wParam carries the category in its low byte and the analyte mask above it. For
            // example, category 3 with mask 0x05 gives 3 + 5 * 256 = 1283 (0x503), so categories
            // must stay below 256. lParam carries appHandle so the module knows where to answer.
            return Send(CLIAMessage.MSG_USR_LOGIN_AUTHORIZE, (int)ac + analytes * 256, appHandle.ToInt32());
        }

        public static void SendAlleLiaEvent(int userMessage) { Send(CLIAMessage.MSG_USR_GENERAL_MSG, userMessage, 0); }
        /// <summary>
        /// wParam is the user message code; lParam is the event type, or 0 in the overload without
        /// one.
        /// </summary>
        public static void SendAlleLiaEvent(int userMessage, TypeOfEvent type) { Send(CLIAMessage.MSG_USR_GENERAL_MSG, userMessage, (int)type); }

        public static void OpenCLIALogViewer(IntPtr handle)
        {
            // Sets appHandle without starting the module, so the log opens only if the module
            // already runs.
            appHandle = handle;
            Send(CLIAMessage.MSG_SHOW_CLIA_LOG, 0, handle.ToInt32());
        }

        /// <summary>Shows the module's administrator login (the service code CLIA); the module is started if not running.</summary>
        public static void OpenFromServiceMode(IntPtr handle)
        {
            // Starts the module if needed. The result is discarded because Send finds the window
            // again.
            FindCLIAModule(handle, true);
            Send(CLIAMessage.MSG_OPEN_FROM_SERVICE_MODE, 0, handle.ToInt32());
        }

        /// <summary>
        /// Sends 1 for on and 0 for off in wParam.
        /// </summary>
        public static void SetCheckLotNumber(bool check) { Send(CLIAMessage.MSG_CHECK_LOT_NUMBER, check ? 1 : 0, 0); }
        public static void UseBarcodeScanner(bool use) { Send(CLIAMessage.MSG_BARCODE, use ? 1 : 0, 0); }

        public static void SetCliaCalc(bool nominalCalc, bool limitsCalc, bool nominalManualCalc)
        {
            // Packs the three options as bits 1, 2 and 4; for example, nominal plus manual nominal
            // gives 5.
            Send(CLIAMessage.MSG_OPTION_CALC, (nominalCalc ? 1 : 0) | (limitsCalc ? 2 : 0) | (nominalManualCalc ? 4 : 0), 0);
        }

        public static void Kill() { OS_Access.KillCLIA(); }
        #endregion
    }
}
