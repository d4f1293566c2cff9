/*
 * Runs private static jobs of RennodexBuilder by reflection, each inside a fresh scratch working
 * folder. The jobs cover backup to the SD folder, migration from the USB store, import of CLIA
 * users and logging of unhandled exceptions. Each test first builds the source files the job
 * reads, then checks where the copies land by their contents. Static state the jobs touch, such as
 * the alias strings, the service log name and the dialog timeout, is set and reset around the
 * call.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MILEDEX.Common;
using MILEDEX.Common.GUI;
using Rennodex;
using Xunit;

namespace MILEDEX.Tests.LoaderPart
{
    /// <summary>The loader's jobs in a scratch working folder (the C:\PELNOVIK\... paths are file names there).</summary>
    public class LoaderTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "loader_" + Guid.NewGuid().ToString("N"));
        private readonly string oldDir = Environment.CurrentDirectory;

        public LoaderTests()
        {
            Directory.CreateDirectory(dir);
            Environment.CurrentDirectory = dir;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = oldDir;
            Directory.Delete(dir, true);
        }

        private static void Run(string job, params object[] args)
        {
            // The arguments go to the method unchanged, so a job that takes none is called with an
            // empty array.
            typeof(RennodexBuilder).GetMethod(job, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
        }

        [Fact]
        public void BackupToSD_CopiesDatabaseParametersAndLastSettings()
        {
            Directory.CreateDirectory(@"C:\PELNOVIK\SDMEMORY\");
            Directory.CreateDirectory(@"C:\PELNOVIK");
            File.WriteAllText(@"C:\PELNOVIK\MCU\RennodexDB.bak", "db");
            File.WriteAllText(Path.Combine(@"C:\PELNOVIK", "RennodexParameters.xml"), "<p/>");
            File.WriteAllText(Path.Combine(@"C:\PELNOVIK", "LastSettings.xml"), "<l/>");

            Run("BackupFilesToSD");

            // The database backup and LastSettings go to the Backup subfolder, while the
            // parameters file goes to the SD root.
            Assert.Equal("db", File.ReadAllText(@"C:\PELNOVIK\SDMEMORY\Backup\RennodexDB.bak"));
            Assert.Equal("<p/>", File.ReadAllText(Path.Combine(@"C:\PELNOVIK\SDMEMORY\", "RennodexParameters.xml")));
            Assert.Equal("<l/>", File.ReadAllText(Path.Combine(@"C:\PELNOVIK\SDMEMORY\Backup", "LastSettings.xml")));
        }

        [Fact]
        public void Migrate_CopiesFilesLogsCLIAAndDatabaseFromTheUSBMigrateFolder()
        {
            Directory.CreateDirectory(@"C:\PELNOVIK");
            string migrate = Path.Combine(MILEDEX.Common.CommonConstants.USB_STORE, "Migrate");
            Directory.CreateDirectory(Path.Combine(migrate, "CLIA"));
            foreach (string f in new[] { "LastSettings.xml", Common.LogMaster.AIRGAPLOG_FILENAME, "RennodexDB.sdf", @"CLIA/Users.Dat", "LogFile.txt" })
                File.WriteAllText(Path.Combine(migrate, f), f);
            File.WriteAllText(Path.Combine(migrate, "Aliases.xml"), "<Aliases><Use>True</Use><Patient>Subject</Patient></Aliases>");

            Directory.CreateDirectory(@"C:\PELNOVIK\MCU\");
            Run("DoMigrate", MILEDEX.Common.CommonConstants.USB_STORE);

            Assert.Equal("LastSettings.xml", File.ReadAllText(Path.Combine(@"C:\PELNOVIK", "LastSettings.xml")));   // the settings, where the program reads them
            try
            {
                Assert.True(AliasStrings.ReadXML(XMLSource.SMC));   // as the user GUI reads them at its start
                Assert.Equal("Subject", AliasStrings.PatientAliasString);
            }
            finally { AliasStrings.SetToDefaults(); }
            Assert.Equal(Common.LogMaster.AIRGAPLOG_FILENAME, File.ReadAllText(Path.Combine(@"C:\PELNOVIK\MCU\", Common.LogMaster.AIRGAPLOG_FILENAME)));
            foreach (string f in new[] { "RennodexDB.sdf", @"CLIA\Users.Dat", "LogFile.txt" })   // LogFile.txt: the loader's service log
                Assert.Equal(f.Replace('\\', '/'), File.ReadAllText(@"C:\PELNOVIK\MCU\" + f));
        }

        [Fact]
        public void ImportCLIAUsers_CopiesTheSDCardsCLIAFolderOnYes()
        {
            string sdClia = Path.Combine(Path.Combine(@"C:\PELNOVIK\SDMEMORY\", "Data"), "CLIA");
            Directory.CreateDirectory(sdClia);
            File.WriteAllText(Path.Combine(sdClia, "Users.Dat"), "users");

            // A WinForms Timer ticks on the message loop that the modal dialog runs, so it can
            // answer the dialog while Run is blocked inside it.
            using (var user = new Timer { Interval = 200 })
            {   // answers the offer the way the user does: Yes on the shown dialog
                // Setting DialogResult on a modal form closes it, which here works as pressing Yes
                // on every open FormYesNo.
                user.Tick += (s, e) => Application.OpenForms.OfType<FormYesNo>().ToList().ForEach(f => f.DialogResult = DialogResult.Yes);
                user.Start();
                Run("ImportCLIAUsers");
            }

            Assert.Equal("users", File.ReadAllText(@"C:\PELNOVIK\MCU\CLIA\Users.Dat"));
        }

        [Fact]
        public void UnhandledException_IsWrittenToTheServiceLog()
        {
            string oldLog = LogMaster.ServiceLogFileName;
            LogMaster.ServiceLogFileName = @"C:\PELNOVIK\MCU\LogFile.txt";   // as Main sets it
            // With no one to answer, the dialog closes itself after this countdown so the handler
            // can return.
            FormYesNo.showDialogTime = 300;   // the dialog's own countdown closes it (for this one dialog)
            try
            {
                // Null stands for the event sender. The true flag must show up in the log as
                // IsTerminating:True.
                Run("OnUnhandledException", null, new UnhandledExceptionEventArgs(new InvalidOperationException("boom"), true));
            }
            finally
            {
                // The previous log file name is restored even if the handler throws.
                LogMaster.ServiceLogFileName = oldLog;
            }

            string log = File.ReadAllText(@"C:\PELNOVIK\MCU\LogFile.txt");
            Assert.Contains("System.InvalidOperationException: boom", log);
            Assert.Contains("IsTerminating:True", log);
        }
    }
}
