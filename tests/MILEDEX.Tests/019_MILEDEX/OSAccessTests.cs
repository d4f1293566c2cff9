/*
 * Tests the OS_Access and CLIA helpers: killing a process by name, migrating files from a device
 * folder, registry items loaded from Registry.ini, ini parsing, control and nominal levels, the
 * CLIA log and the last user per category. Each test gets its own working folder holding the
 * literal C:\PELNOVIK tree and a USB\Migrate source, and fresh static CLIA level objects, so no
 * state carries over between tests. The registry test works on the real HKCU\System\Ident and puts
 * back every value it touched.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using MILEDEX.OSAccess;
using Xunit;

namespace MILEDEX.Tests.OSAccess019
{
    /// <summary>
    /// 019's files are Windows paths (C:\PELNOVIK\...), literal names in the working folder under
    /// Mono, so each test runs in a scratch working folder of its own.
    /// </summary>
    [Collection("CurrentDirectory")]
    public class OSAccessTests : IDisposable
    {
        private readonly string oldDir = Environment.CurrentDirectory;
        private readonly string work = Path.Combine(Path.GetTempPath(), "t019_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Device stands for the device root handed to the migrate calls, and the files to migrate
        /// go in its Migrate subfolder.
        /// </summary>
        private string Device => Path.Combine(work, "USB");
        private string Migrate => Path.Combine(Device, "Migrate");

        public OSAccessTests()
        {
            // Migrate\CLIA must exist before the test writes into it, and C:\PELNOVIK is the
            // program folder the migrate calls copy into.
            Directory.CreateDirectory(Path.Combine(Migrate, "CLIA"));
            Directory.CreateDirectory(Path.Combine(work, @"C:\PELNOVIK"));
            Environment.CurrentDirectory = work;
            // CLIA keeps its levels in static fields, so every test replaces them with new
            // objects.
            CLIA.controlLevels = new ControlLevels();
            CLIA.nominalControlLevels = new NominalControlLevels();
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = oldDir;
            Directory.Delete(work, true);
        }

        [Fact]
        public void KillProcessByName_EndsAProgramRunAsMonoExe()
        {   // the CLIA module, run as the user GUI starts it (mono 'C:\PELNOVIK\MCU\CLIAModule.exe'), under a name of this test's own
            // A unique process name means KillProcessByName can only hit the process this test
            // started.
            string name = "CLIA" + Guid.NewGuid().ToString("N"), bin = AppDomain.CurrentDomain.BaseDirectory;
            File.Copy(Path.Combine(bin, "CLIAModule.exe"), @"C:\PELNOVIK\" + name + ".exe");
            ProcessStartInfo start = new ProcessStartInfo("mono", @"'C:\PELNOVIK\" + name + ".exe'") { UseShellExecute = false };
            // MONO_PATH points at the test binaries so the copied module can load its dependencies
            // from there.
            start.EnvironmentVariables["MONO_PATH"] = bin;
            using (Process module = Process.Start(start))
                try
                {
                    // WaitForExit(2000) returning false shows the module was still running after 2
                    // s, so it was the kill that ended it.
                    Assert.False(module.WaitForExit(2000));
                    OS_Access.KillProcessByName(name);
                    Assert.True(module.WaitForExit(5000));
                }
                finally { if (!module.HasExited) module.Kill(); }
        }

        [Fact]
        public void Migrate_CopiesIntoProgramFolders_AndReportsWhatIsMissing()
        {
            File.WriteAllText(Path.Combine(Migrate, "AM.dat"), "am");
            File.WriteAllText(Path.Combine(Migrate, "CLIA", "Users.Dat"), "users");

            // An empty string means the migration succeeded. A file that is not on the device
            // gives a message naming it (346).
            Assert.Equal("", OS_Access.MigrateFileFrom(Device, "AM.dat"));
            Assert.Equal("", OS_Access.MigrateCLIADirectoryFrom(Device));
            Assert.Equal("am", File.ReadAllText(Path.Combine(@"C:\PELNOVIK", "AM.dat")));   // where FormInitial reads it
            Assert.Equal("users", File.ReadAllText(@"C:\PELNOVIK\MCU\CLIA\Users.Dat"));
            Assert.Contains("PM.dat", OS_Access.MigrateFileFrom(Device, "PM.dat"));
            Assert.NotEqual("", OS_Access.MigrateCLIADirectoryFrom(Device, true)); // no USB\CLIA
        }

        [Fact]
        public void RegistryIni_ItemsAreWrittenAndReadBack_MissingItemsKept()
        {
            const string key = @"HKEY_CURRENT_USER\System\Ident";
            string[] names = { "Name", "MainBoard", "Detector", "Cell", "Cannula" };
            // Current values are captured first so the finally block can restore them or remove
            // them.
            object[] old = names.Select(n => Registry.GetValue(key, n, null)).ToArray();
            try
            {
                // Before Registry.ini exists the call returns null.
                Assert.Null(OS_Access.GetRegistryIniFile(Device));
                // Registry.ini has no Cannula entry, and the preset "Screw" must still be there
                // after SetRegistryItems (368). The ini also writes "name" in lower case while the
                // code reads "Name".
                Registry.SetValue(key, "Cannula", "Screw");
                File.WriteAllText(Path.Combine(Migrate, "Registry.ini"), "[Ident]\nname=T12345-01\nMainBoard=MB7\nDetector=D9\nCell=C3\n");

                IniFile ini = OS_Access.GetRegistryIniFile(Device);
                OS_Access.SetRegistryItems(ini.GetValue("Name"), ini.GetValue("MainBoard"), ini.GetValue("Detector"),
                                           ini.GetValue("Cell"), ini.GetValue("Cannula"));

                Assert.Equal("T12345-01", Registry.GetValue(key, "Name", null));
                Assert.Equal("C3", Registry.GetValue(key, "Cell", null));
                Assert.Equal("Screw", Registry.GetValue(key, "Cannula", null));
            }
            finally
            {
                // A value that did not exist before is deleted, and DeleteValue with false does
                // not throw if it is already missing.
                using (RegistryKey k = Registry.CurrentUser.CreateSubKey(@"System\Ident"))
                    for (int i = 0; i < names.Length; i++)
                        if (old[i] == null) k.DeleteValue(names[i], false); else k.SetValue(names[i], old[i]);
            }
        }

        [Fact]
        public void IniFile_FromStreamReader_ReadsNumbersPerSection()
        {
            // The relative path lands in the scratch working folder.
            File.WriteAllText("c.ini", "[Low]\nGlucosemM=4.5\n[Elevated]\nGlucosemM=12.25\n");
            IniFile ini;
            using (StreamReader sr = new StreamReader("c.ini"))
                ini = new IniFile(sr);
            // The same key under [Low] and [Elevated] must give that section's own value.
            Assert.Equal(4.5, ini.GetDouble("Low", CLIA.GlucosemMName));
            Assert.Equal(12.25, ini.GetDouble("Elevated", CLIA.GlucosemMName));
        }

        [Fact]
        public void ControlLevels_SavedAndReloaded_GateNormalSamples()
        {
            // Low glucose gets a range of 4 to 6 and a last value of 7. Normal analyses are then
            // blocked while low controls are checked.
            CLIA.SetControlLevel("Low", CLIA.controlLevels.Low.Min.Glucose.Name, 4.0, ControlLevelType.Min);
            CLIA.SetControlLevel("Low", CLIA.controlLevels.Low.Max.Glucose.Name, 6.0, ControlLevelType.Max);
            CLIA.controlLevels.Low.Last.Glucose.Value = 7.0;
            CLIA.SetActivateLowControlsCheck(true);
            CLIA.SetPreventSelection(PreventSelection.PreventNormalAnalyses);
            // SaveControlLevels(false) writes to disk. The objects are then replaced and reloaded,
            // so the assertions prove the values came back from the file.
            Assert.True(CLIA.SaveControlLevels(false));

            CLIA.controlLevels = new ControlLevels();
            CLIA.UpdateControlLevels();

            Assert.Equal(6.0, CLIA.controlLevels.Low.Max.Glucose.Value);
            Assert.False(CLIA.controlLevels.OkToRunNormalSamples(1)); // last 7.0 outside 4..6
            // PreventNormalAnalyses leaves batch samples allowed even though the last control is
            // out of range.
            Assert.True(CLIA.controlLevels.OKToRunBatchSamples(1));
        }

        [Fact]
        public void NominalLevels_AreRead_WithLotAndGlucoseUnit()
        {
            // The keys before the first section (the glucose unit flag and LOT) are top-level
            // values, and the sections carry the nominal levels.
            File.WriteAllText(NominalControlLevels.InifileName,
                "GlucoseUnitIsmg_per_dL=0\nLOT=T123\n[Low]\nGlucose=5\nGlucosemM=5\n[Elevated]\nLactate=9.5\n");
            string lot = "";

            // The update returns false, yet the Elevated lactate of 9.5 is loaded and GetLOT finds
            // "T123".
            Assert.False(CLIA.UpdateNominalControlLevels());
            Assert.Equal(9.5, CLIA.nominalControlLevels.Elevated.Lactate.Value);
            Assert.True(CLIA.GetLOT(ref lot));
            Assert.Equal("T123", lot);
        }

        [Fact]
        public void CLIALog_RecordsHaveTheFieldCountsTheViewerTellsApartBy()
        {
            CLIA.AppendToCLIALog("Change of Glucose Unit to mg_per_dL", "AlleLia");
            CLIA.SetLastEvent("Catheter changed", TypeOfEvent.New);
            CLIA.UpdateLastEvent();
            CLIA.WriteEventToCLIALog("NURSE1", TypeOfEvent.EventRepetition);
            CLIA.WriteControlToCLIALog("NURSE1");

            // Splitting on the quote character counts fields: n quoted fields have 2n quotes,
            // which give 2n+1 pieces, and halving that gives n. For example "a","b","c" splits
            // into 7 pieces, and 7 / 2 = 3.
            int[] fields = CLIA.GetCLIALog().Select(l => l.Split('"').Length / 2).ToArray();
            // Three records in write order: the log entry with 3 fields, the event with 4 and the
            // control with 15. UpdateLastEvent adds none of its own, which is why record 1 holds
            // the event.
            Assert.Equal(new[] { 3, 4, 15 }, fields);
            Assert.Contains("Catheter changed", CLIA.GetCLIALog()[1]);
        }

        [Fact]
        public void LastUser_IsReadPerCategoryGroup_UnknownWhenNone()
        {
            // Without LastUsers.ini every category reads as UNKNOWN.
            Assert.Equal("UNKNOWN", CLIA.GetLastUser(AuthorizeCathegory.RunControls));
            File.WriteAllText(@"C:\PELNOVIK\MCU\CLIA\LastUsers.ini", "[LastUsers]\nLastControlUser=NURSE1\nLastQAUser=\n");
            // ManageDatabase is expected to return LastControlUser, while QA reads LastQAUser,
            // which is empty and so gives UNKNOWN.
            Assert.Equal("NURSE1", CLIA.GetLastUser(AuthorizeCathegory.ManageDatabase));
            Assert.Equal("UNKNOWN", CLIA.GetLastUser(AuthorizeCathegory.QA));
        }
    }
}
