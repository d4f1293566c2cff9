using System;
using System.IO;
using System.Reflection;
using MILEDEX.Common;
using MILEDEX.OSAccess;
using PostUpdate;
using Update;
using Xunit;

namespace MILEDEX.Tests.PostUpdatePart
{
    /// <summary>
    /// PreUpdate, the update, then PostUpdate, in a scratch working folder: what the CLIA module and the loader
    /// wrote under their own names is there again afterwards.
    /// </summary>
    public class UpdateKeepsCLIAAndLogsTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "update_" + Guid.NewGuid().ToString("N"));
        private readonly string oldDir = Environment.CurrentDirectory;
        // each Main puts the device in front of these: this run starts from the programs' own values, and the
        // values found are put back
        private readonly string[] oldSources = { GalleVel.PRE_UPDATE_DIRECTORY, Controller.POST_UPDATE_DIRECTORY,
            Controller.LANGUAGE_SOURCE_DIRECTORY, Controller.BOOTUP_SOURCE_DIRECTORY };
        // as the CLIA module (FormCLIA's users file, 019's level and range files) and the loader (its Main) name them
        private static readonly string[] Kept = { @"C:\PELNOVIK\MCU\CLIA\Users.Dat", ControlLevels.InifileName,
            NominalControlLevels.InifileName, ReportableRanges.InifileName, @"C:\PELNOVIK\MCU\LogFile.txt",
            Path.Combine(@"C:\PELNOVIK\MCU\", LogMaster.AIRGAPLOG_FILENAME) };

        public UpdateKeepsCLIAAndLogsTests()
        {
            Directory.CreateDirectory(Path.Combine(dir, @"D:\", @"GalleVel\Rennodex"));
            Directory.CreateDirectory(Path.Combine(dir, @"C:\PELNOVIK"));
            Directory.CreateDirectory(Path.Combine(dir, @"C:\PELNOVIK\MCU\"));
            Environment.CurrentDirectory = dir;
            GalleVel.PRE_UPDATE_DIRECTORY = @"GalleVel\Rennodex";
            Controller.POST_UPDATE_DIRECTORY = "TalleVio";
            Controller.LANGUAGE_SOURCE_DIRECTORY = @"TalleVio\";
            Controller.BOOTUP_SOURCE_DIRECTORY = @"TalleVio\Bootup";
            foreach (string f in new[] { GalleVel.ORIGINAL_DATABASE_PATH, GalleVel.ORIGINAL_DATABASELOG_PATH })
                File.WriteAllText(f, "db");
            foreach (string f in Kept)
                File.WriteAllText(f, Path.GetFileName(f.Replace('\\', '/')));
        }

        public void Dispose()
        {
            GalleVel.PRE_UPDATE_DIRECTORY = oldSources[0];
            Controller.POST_UPDATE_DIRECTORY = oldSources[1];
            Controller.LANGUAGE_SOURCE_DIRECTORY = oldSources[2];
            Controller.BOOTUP_SOURCE_DIRECTORY = oldSources[3];
            Environment.CurrentDirectory = oldDir;
            Directory.Delete(dir, true);
        }

        [Fact]
        public void CLIAUsersLevelsRangesAndTheLogs_SurviveAnUpdate()
        {
            typeof(GalleVel).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new[] { @"D:\" } });
            foreach (string f in Kept)
                File.Delete(f);   // the update replaces the program folder
            FormYesNo.showDialogTime = 300;   // PostUpdate's summary (no languages on the device) closes itself
            typeof(Controller).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new[] { @"D:\" } });

            foreach (string f in Kept)
                Assert.Equal(Path.GetFileName(f.Replace('\\', '/')), File.ReadAllText(f));
        }
    }
}
