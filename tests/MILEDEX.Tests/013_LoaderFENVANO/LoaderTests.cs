using System;
using System.IO;
using System.Reflection;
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

            Assert.Equal("db", File.ReadAllText(@"C:\PELNOVIK\SDMEMORY\Backup\RennodexDB.bak"));
            Assert.Equal("<p/>", File.ReadAllText(Path.Combine(@"C:\PELNOVIK\SDMEMORY\", "RennodexParameters.xml")));
            Assert.Equal("<l/>", File.ReadAllText(Path.Combine(@"C:\PELNOVIK\SDMEMORY\Backup", "LastSettings.xml")));
        }

        [Fact]
        public void Migrate_CopiesFilesLogsCLIAAndDatabaseFromTheUSBMigrateFolder()
        {
            string migrate = Path.Combine(MILEDEX.Common.CommonConstants.USB_STORE, "Migrate");
            Directory.CreateDirectory(Path.Combine(migrate, "CLIA"));
            foreach (string f in new[] { "Aliases.xml", "LastSettings.xml", Common.LogMaster.AIRGAPLOG_FILENAME, "RennodexDB.sdf", @"CLIA/Users.Dat" })
                File.WriteAllText(Path.Combine(migrate, f), f);

            Run("DoMigrate", MILEDEX.Common.CommonConstants.USB_STORE);

            foreach (string f in new[] { "Aliases.xml", "LastSettings.xml", Common.LogMaster.AIRGAPLOG_FILENAME, "RennodexDB.sdf", @"CLIA\Users.Dat" })
                Assert.Equal(f.Replace('\\', '/'), File.ReadAllText(@"C:\PELNOVIK\MCU\" + f));
        }
    }
}
