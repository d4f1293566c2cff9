/*
 * Drives the PowerMonitor form by calling its timer1_Tick handler directly, against a scratch
 * folder laid out as power-supply entries with a type file each. The form's static PowerSupplyPath
 * is redirected to that folder, and its registry key is deleted before and after every test so
 * each form reads only the settings the test writes. The assertions look at private controls
 * through reflection: the status label, the back color, the timer and the restart button.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace MILEDEX.Tests.PowerMonitorPart
{
    /// <summary>
    /// Runs the monitor's timer tick on a power-supply folder laid out as Linux's /sys/class/power_supply,
    /// with its registry settings under HKCU\System\PowerMonitor.
    /// </summary>
    public class PowerMonitorTests : IDisposable
    {
        private readonly string supplies = Path.Combine(Path.GetTempPath(), "pm_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The static path is saved so Dispose can put it back for other users of the class.
        /// </summary>
        private readonly string oldPath = PowerMonitor.PowerMonitor.PowerSupplyPath;

        public PowerMonitorTests()
        {
            PowerMonitor.PowerMonitor.PowerSupplyPath = supplies;
            // Deleting the key before each test means earlier settings cannot change the form's
            // behaviour, and false keeps the call from throwing when the key is missing.
            Registry.CurrentUser.DeleteSubKeyTree(PowerMonitor.PowerMonitor.PowerMonitorKey, false);
        }

        public void Dispose()
        {
            PowerMonitor.PowerMonitor.PowerSupplyPath = oldPath;
            Registry.CurrentUser.DeleteSubKeyTree(PowerMonitor.PowerMonitor.PowerMonitorKey, false);
            Directory.Delete(supplies, true);
        }

        /// <summary>
        /// Each supply is a folder with a "type" file and one value file, both ending in a newline.
        /// </summary>
        private void Supply(string name, string type, string file, string value)
        {
            Directory.CreateDirectory(Path.Combine(supplies, name));
            File.WriteAllText(Path.Combine(supplies, name, "type"), type + "\n");
            File.WriteAllText(Path.Combine(supplies, name, file), value + "\n");
        }

        private static T Field<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private static void Tick(object form)
        {
            // The tick runs at once with null as the sender instead of waiting for the timer's
            // interval.
            form.GetType().GetMethod("timer1_Tick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
        }

        [Fact]
        public void OnMainsItShowsRunningOnPowerWithTheBatteryState()
        {
            Supply("AC", "Mains", "online", "1");
            // On mains with a battery at 80 discharging, the label must read "Running on power,
            // High" on a lime background.
            Supply("BAT0", "Battery", "capacity", "80");
            File.WriteAllText(Path.Combine(supplies, "BAT0", "status"), "Discharging\n");
            using (var form = new PowerMonitor.PowerMonitor())
            {
                Tick(form);
                Assert.Equal("Running on power, High", Field<Label>(form, "lblPowerStatus").Text);
                Assert.Equal(System.Drawing.Color.Lime, form.BackColor);
            }
        }

        [Fact]
        public void PowerLossWithManualShutdownCountsDownAndThenOnlyTellsSo()
        {
            Supply("AC", "Mains", "online", "0");
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(PowerMonitor.PowerMonitor.PowerMonitorKey))
            {
                key.SetValue(PowerMonitor.PowerMonitor.ManualShutdownKey, "True");
                // The shutdown timeout is 1, and the 1100 ms sleep at 522 is what carries the test
                // past it.
                key.SetValue(PowerMonitor.PowerMonitor.TimeOutShutdownKey, 1);
            }
            using (var form = new PowerMonitor.PowerMonitor())
            {
                // The checkbox state comes from the registry value set above, read when the form
                // is built.
                Assert.True(Field<CheckBox>(form, "cboxManualShutdown").Checked);
                Tick(form);
                Assert.StartsWith("Power is off. Shutting down in", Field<Label>(form, "lblPowerStatus").Text);
                Assert.Equal(System.Drawing.Color.Red, form.BackColor);
                System.Threading.Thread.Sleep(1100);
                Tick(form);
                // After the countdown runs out with manual shutdown on, the label only reports it
                // and the timer is disabled, so no further ticks follow.
                Assert.Contains("Power is off. Manual shutdown", Field<Label>(form, "lblPowerStatus").Text);
                Assert.False(Field<Timer>(form, "timer1").Enabled);
            }
        }

        [Fact]
        public void RestartButtonAppearsWhenNoInstrumentProgramRuns()
        {
            Supply("AC", "Mains", "online", "1");
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(PowerMonitor.PowerMonitor.PowerMonitorKey))
                key.SetValue(PowerMonitor.PowerMonitor.TimeOutApplicationKey, 0);
            using (var form = new PowerMonitor.PowerMonitor())
            {
                // The form is shown because Control.Visible is false for any control whose parent
                // is hidden.
                form.Show();
                Tick(form);
                // The short sleep puts some time between the two ticks.
                System.Threading.Thread.Sleep(20);
                Tick(form);
                Assert.True(Field<Button>(form, "btnRestartPC").Visible);
            }
        }
    }
}
