/*
 * Tests the device settings form. Before each test a unique temp folder becomes the working
 * directory, a hosts file and its OriginalFile backup are written, and the Ident Name value is set
 * to this machine's name. The test fills the private controls through reflection and runs Execute,
 * then checks the registry and the hosts file. It reopens the form to confirm the values are read
 * back, and checks that the hosts editor lists the file. The "CurrentDirectory" collection keeps
 * these tests serial because the working directory belongs to the whole process.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace MILEDEX.Tests.VNCRegistrySettingsPart
{
    /// <summary>
    /// The settings screen in a scratch working folder holding the device's hosts file (and its first backup),
    /// with HKCU\SYSTEM\Ident naming this machine as the device does.
    /// </summary>
    [Collection("CurrentDirectory")]
    public class VNCRegistrySettingsTests : IDisposable
    {
        private const string Ident = @"HKEY_CURRENT_USER\SYSTEM\Ident";
        private const string Hosts = @"C:\Windows\System32\drivers\etc\hosts";
        /// <summary>
        /// A fresh folder name per test instance keeps runs from sharing files.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "vnc_" + Guid.NewGuid().ToString("N"));
        private readonly string oldDir = Environment.CurrentDirectory;

        public VNCRegistrySettingsTests()
        {
            Directory.CreateDirectory(dir);
            Environment.CurrentDirectory = dir;
            File.WriteAllText(Hosts, "127.0.0.1\tlocalhost\r\n");
            File.Copy(Hosts, Hosts + "OriginalFile");
            Registry.SetValue(Ident, "Name", Environment.MachineName);
        }

        public void Dispose()
        {
            // Deleting with false does not throw if the key is gone. The working directory is
            // restored before the folder is deleted, so the folder is no longer current when it
            // goes.
            Registry.CurrentUser.DeleteSubKeyTree(@"SYSTEM\Ident", false);
            Environment.CurrentDirectory = oldDir;
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Reads a private instance field by name; a wrong name makes GetField return null and the
        /// call throw.
        /// </summary>
        private static T F<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        [Fact]
        public void SetWritesIdentityAndExternalDatabaseWhichTheScreensReadBack()
        {
            using (var form = new VNCRegistrySettings.Form1())
            {
                form.Show();
                F<TextBox>(form, "tboxTNumber").Text = "T12345678";
                F<RadioButton>(form, "rbAlleLia").Checked = true;
                F<RadioButton>(form, "rbSnapType").Checked = true;
                F<TextBox>(form, "tbMainBoard").Text = "P1-234";
                F<CheckBox>(form, "cbExternalDatabase").Checked = true;
                F<TextBox>(form, "tbIPAddress").Text = "10.0.0.5";
                F<Button>(form, "btnExecute").PerformClick();
            }
            Assert.Equal("T12345678", Registry.GetValue(Ident, "Name", null));
            Assert.Equal("AlleLia", Registry.GetValue(Ident, "Desc", null));
            Assert.Equal("Snap", Registry.GetValue(Ident, "Cannula", null));
            Assert.Equal(1, Registry.GetValue(Ident, "StartWinVNC", null));
            Assert.Contains("\t10.0.0.5\tcmawebservices", File.ReadAllLines(Hosts));

            // Name is set back to the machine name, as in the constructor, so the second form
            // starts with the same Name and reads the other values saved by the first.
            Registry.SetValue(Ident, "Name", Environment.MachineName);
            using (var form = new VNCRegistrySettings.Form1())
            {
                form.Show();
                Assert.True(F<RadioButton>(form, "rbAlleLia").Checked);
                Assert.Equal("P1-234", F<TextBox>(form, "tbMainBoard").Text);
                Assert.Equal("10.0.0.5", F<TextBox>(form, "tbIPAddress").Text);
                // the hosts editor lists the same file the settings screen wrote
                using (var hosts = new VNCRegistrySettings.FormHosts(form))
                {
                    hosts.Show();
                    Assert.True(F<ListBox>(hosts, "lboxHosts").Items.Contains("\t10.0.0.5\tcmawebservices"));
                    // reloading it (as Restore Original does) lists each line once
                    typeof(VNCRegistrySettings.FormHosts).GetMethod("FormHosts_Load", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(hosts, new object[] { null, EventArgs.Empty });
                    Assert.Equal(File.ReadAllLines(Hosts).Length, F<ListBox>(hosts, "lboxHosts").Items.Count);
                }
            }
        }
    }
}
