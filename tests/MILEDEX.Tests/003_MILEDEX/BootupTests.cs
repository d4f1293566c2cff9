/*
 * Checks that FormMessage's update button copies the new loader from the update device over the
 * installed one. The constructor builds a fake device inside a unique temp folder and makes that
 * folder the current directory, so every relative path below resolves there. It also points
 * BootupClass's static update settings at this layout. Because those settings are static, the
 * values captured in the field initializers are put back in Dispose.
 */
using System;
using System.IO;
using System.Reflection;
using MILEDEX.Bootup;
using Xunit;

namespace MILEDEX.Tests.BootupPart
{
    /// <summary>The update dialog in a scratch working folder, its device's MILEDEXUpdate folder holding a new version.</summary>
    public class BootupTests : IDisposable
    {
        /// <summary>
        /// A fresh Guid-named folder per test instance keeps test runs from sharing files.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "bootup_" + Guid.NewGuid().ToString("N"));
        private readonly string oldDir = Environment.CurrentDirectory;
        /// <summary>
        /// Captured before the constructor overwrites them, because BootupClass's fields are static
        /// and shared by every test.
        /// </summary>
        private readonly string oldUpdate = BootupClass.UPDATE_DIRECTORY, oldPre = BootupClass.PRE_UPDATE_EXE, oldPost = BootupClass.POST_UPDATE_EXE;

        public BootupTests()
        {
            // "D:\" is not rooted on Unix, so Path.Combine makes it a folder named "D:\" inside
            // dir; on Windows a rooted second argument would discard dir.
            Directory.CreateDirectory(Path.Combine(dir, @"D:\", "MILEDEXUpdate"));
            // The update copy holds "new" and the installed loader holds "old", so the assertion
            // can tell which content ended up in place.
            File.WriteAllText(Path.Combine(dir, @"D:\", "MILEDEXUpdate", BootupClass.RENNODEX_LOADER_FILENAME), "new");
            File.WriteAllText(Path.Combine(dir, BootupClass.RENNODEX_LOADER_EXE), "old");
            Environment.CurrentDirectory = dir;
            BootupClass.UPDATE_DIRECTORY = Path.Combine(@"D:\", "MILEDEXUpdate");
            // Points both helper programs at a name that no file in the folder has.
            BootupClass.PRE_UPDATE_EXE = BootupClass.POST_UPDATE_EXE = "absent.exe";
        }

        public void Dispose()
        {
            BootupClass.UPDATE_DIRECTORY = oldUpdate;
            BootupClass.PRE_UPDATE_EXE = oldPre;
            BootupClass.POST_UPDATE_EXE = oldPost;
            // The working directory is restored before the recursive delete, so the deleted folder
            // is no longer the process's current directory.
            Environment.CurrentDirectory = oldDir;
            Directory.Delete(dir, true);
        }

        [Fact]
        public void UpdateCopiesTheUpdateOverTheInstalledLoader()
        {
            using (var form = new FormMessage(@"D:\"))
            {
                // The click handler is private, so it is called by reflection with a null sender.
                typeof(FormMessage).GetMethod("btnUpdate_Click", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(form, new object[] { null, EventArgs.Empty });
            }
            // The relative loader name resolves against the scratch folder, which is still current
            // here.
            Assert.Equal("new", File.ReadAllText(BootupClass.RENNODEX_LOADER_EXE));
        }
    }
}
