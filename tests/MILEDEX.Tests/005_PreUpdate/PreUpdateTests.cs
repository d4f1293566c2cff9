/*
 * Runs GalleVel's private static Main with the update device root as its only argument. It then
 * checks that the installed database and air-gap log were copied. The constructor lays out both
 * drives as literal folders inside a temp folder and makes that folder current, so the relative
 * paths resolve there.
 */
using System;
using System.IO;
using System.Reflection;
using Update;
using Xunit;

namespace MILEDEX.Tests.PreUpdatePart
{
    /// <summary>PreUpdate in a scratch working folder: an installed database and logs, and an update device D:\.</summary>
    public class PreUpdateTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "preupdate_" + Guid.NewGuid().ToString("N"));
        private readonly string oldDir = Environment.CurrentDirectory;

        public PreUpdateTests()
        {
            // On Unix the drive-style names are not rooted, so each becomes a plain folder name
            // inside dir.
            Directory.CreateDirectory(Path.Combine(dir, @"D:\", @"GalleVel\Rennodex"));
            Directory.CreateDirectory(Path.Combine(dir, @"C:\PELNOVIK"));
            Directory.CreateDirectory(Path.Combine(dir, @"C:\PELNOVIK\MCU\"));   // the loader's logs: Path.Combine(@"C:\PELNOVIK\MCU\", name)
            // The distinct contents "db" and "airgap" let the assertions identify each copy.
            File.WriteAllText(Path.Combine(dir, GalleVel.ORIGINAL_DATABASE_PATH), "db");
            File.WriteAllText(Path.Combine(dir, GalleVel.ORIGINAL_AIRGAPLOG_PATH), "airgap");
            Environment.CurrentDirectory = dir;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = oldDir;
            Directory.Delete(dir, true);
        }

        [Fact]
        public void BacksUpTheDatabaseAndLogsUnderTheDeviceRoot()
        {
            // The string array is wrapped in an object[], because Invoke would otherwise spread it
            // out as separate arguments instead of passing it as Main's args.
            typeof(GalleVel).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new[] { @"D:\" } });

            Assert.Equal("db", File.ReadAllText(@"C:\PELNOVIK\RennodexDB.sdf"));
            Assert.Equal("airgap", File.ReadAllText(@"C:\PELNOVIK\AirGapLog.txt"));
        }
    }
}
