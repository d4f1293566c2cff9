/*
 * Runs PostUpdate's Controller.Main against a scratch working folder and checks what it leaves
 * behind. The constructor writes "saved" into every backup path, "new empty" into the original
 * database path, and a language resource file for "de" and "fr" under the device folder, then
 * makes that folder the current directory so the relative paths resolve there. Main waits on the
 * language form, so a WinForms timer polls the open forms, ticks the choices and clicks OK. The
 * assertions check that the backups replaced the originals, that the backup database is gone, and
 * that only the chosen language was copied.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using PostUpdate;
using Update;
using Xunit;

namespace MILEDEX.Tests.PostUpdatePart
{
    /// <summary>
    /// PostUpdate in a scratch working folder holding what PreUpdate backed up (at PreUpdate's paths) and a device
    /// D:\ with language folders; the language form is answered from a timer while PostUpdate waits on it.
    /// </summary>
    public class PostUpdateTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID per test instance keeps runs from sharing files; Dispose deletes the whole
        /// tree.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "postupdate_" + Guid.NewGuid().ToString("N"));
        private readonly string oldDir = Environment.CurrentDirectory;

        public PostUpdateTests()
        {
            foreach (string lang in new[] { "de", "fr" })
            {
                // On a Unix file system @"D:\" is not rooted, so Path.Combine keeps it as a
                // literal folder name inside dir, the same name Main receives as its device
                // argument.
                Directory.CreateDirectory(Path.Combine(dir, @"D:\", @"TalleVio\", lang));
                File.WriteAllText(Path.Combine(dir, @"D:\", @"TalleVio\", lang, "UserGUI.resources.dll"), lang);
            }
            Directory.CreateDirectory(Path.Combine(dir, GalleVel.BACKUP_DATABASE_DIRECTORY));
            foreach (string backup in new[] { GalleVel.BACKUP_DATABASE_PATH, GalleVel.BACKUP_DATABASELOG_PATH, GalleVel.BACKUP_DATABASEBACKUP_PATH, GalleVel.BACKUP_LOGFILE_PATH })
                File.WriteAllText(Path.Combine(dir, backup), "saved");
            // Different content here from the backups, so reading "saved" afterwards shows that
            // the restore overwrote this file.
            File.WriteAllText(Path.Combine(dir, GalleVel.ORIGINAL_DATABASE_PATH), "new empty");
            // The current directory is switched only after every file exists, and Dispose switches
            // it back before deleting dir.
            Environment.CurrentDirectory = dir;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = oldDir;
            Directory.Delete(dir, true);
        }

        [Fact]
        public void RestoresTheBackupAndCopiesTheChosenLanguages()
        {
            // The Forms timer ticks on the UI message loop, which keeps running while Main waits
            // on the form, so the form can be answered from the same thread.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms)
                    if (f is FormSelectLanguageGroup form && form.Visible)
                    {
                        // The timer stops before the click so a later tick cannot answer a second
                        // time.
                        timer.Stop();
                        // German and the Central Europe group are chosen, which is why "de" is
                        // expected at the destination and "fr" is not.
                        form.cbCentralEurope.Checked = form.cbGerman.Checked = true;
                        ((Button)typeof(FormSelectLanguageGroup).GetField("btnOK", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).PerformClick();
                    }
            };
            timer.Start();
            // Main is non-public and static, so it is invoked by reflection with the device root
            // as its only string argument.
            typeof(Controller).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new[] { @"D:\" } });

            Assert.Equal("saved", File.ReadAllText(GalleVel.ORIGINAL_DATABASE_PATH));
            Assert.Equal("saved", File.ReadAllText(GalleVel.ORIGINAL_LOGFILE_PATH));
            // The backup database no longer exists afterwards, so it was moved into place and not
            // copied.
            Assert.False(File.Exists(GalleVel.BACKUP_DATABASE_PATH));
            Assert.Equal("de", File.ReadAllText(Path.Combine(Controller.LANGUAGE_DESTINATION_DIRECTORY, "de", "UserGUI.resources.dll")));
            Assert.False(Directory.Exists(Path.Combine(Controller.LANGUAGE_DESTINATION_DIRECTORY, "fr")));
        }
    }
}
