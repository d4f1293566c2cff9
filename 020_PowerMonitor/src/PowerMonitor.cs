/*
 * Watches the mains supply on each tick of the designer's 250 ms timer and drives a small window
 * from it. timer1_Tick reads the line status through GetPowerLineStatus, which falls back to Linux
 * power-supply files when the framework call is not implemented. It moves PowerMode between fail,
 * restored and online. It forces a shutdown once power has been off for TimeOutShutdown seconds,
 * unless manual shutdown is checked, and a restart once power has been back for that long. The
 * same tick looks for four named programs and shows btnRestartPC once none has run for
 * TimeOutApplication seconds. The timeouts and the manual-shutdown choice are kept under a
 * per-user registry key.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
using Microsoft.Win32;
using System.Text;
using System.Resources;
using System.Reflection;
using System.Linq;
using System.IO;
using System.Collections.Generic;

namespace PowerMonitor
{
    public partial class PowerMonitor : System.Windows.Forms.Form
    {
        // Font we'll use to display standard text
        private FontFamily fontFamily;
        // Fonts we display text in
        private Font onlineFont;
        private Font powerFailureFont;

        /// <summary>
        /// Opened once in the constructor and kept for the form's lifetime, so the checkbox handler
        /// can write ManualShutdownKey without reopening it.
        /// </summary>
        private Microsoft.Win32.RegistryKey theRegistryKey;
        public const String PowerMonitorKey = "System\\PowerMonitor";
        public const String TimeOutApplicationKey = "TimeOutApplication";
        public const String TimeOutRestartKey = "TimeOutRestart";
        public const String TimeOutShutdownKey = "TimeOutShutdown";

        public const String ManualShutdownKey = "ManualShutdown";

        /// <summary>
        /// Seconds; the constructor replaces each with its registry value or, when the value is
        /// absent, stores the literal defaults 30, 10 and 990, so the key holds all three after
        /// start.
        /// </summary>
        private int TimeOutApplication = 30;
        private int TimeOutShutdown = 10;
        private int TimeoutRestart = 990;
        /// <summary>
        /// Plain wrapper over _PowerMode; the backing field starts at 0, so the mode is pmStartUp
        /// until a tick changes it.
        /// </summary>
        private PowerMode PowerMode
        {
            get
            {
                return _PowerMode;
            }
            set
            {
                _PowerMode = value;
            }
        }

        /// <summary>
        /// DateTime.MaxValue means the clock has not started: the tick stamps now on the first
        /// round where none of the programs is found, and puts MaxValue back whenever one is found.
        /// </summary>
        private DateTime dtNoRunningProcess = DateTime.MaxValue;

        /// <summary>
        /// Same sentinel: dtPowerFail is stamped on the first offline tick and cleared when power
        /// returns, so an outage is timed from its start.
        /// </summary>
        private DateTime dtPowerFail = DateTime.MaxValue;
        private DateTime dtPowerRestored = DateTime.MaxValue;

        // Flags set according to current power mode
        private PowerMode _PowerMode;
        /// <summary>
        /// Field initializers run before the constructor body, so the line status has already been
        /// read once when the form is built.
        /// </summary>
        private PowerLineStatus powerStatus = GetPowerLineStatus();
        /// <summary>
        /// Starting at Unknown makes the first Online tick count as a change, so the online display
        /// is set up and the window minimized straight away.
        /// </summary>
        private PowerLineStatus lastPowerStatus = PowerLineStatus.Unknown;
        private ResourceManager LocRM = null;        
        /// <summary>
        /// Holds seconds elapsed since dtPowerFail; the countdown shown is TimeOutShutdown minus
        /// this value.
        /// </summary>
        private double secondsLeft;
        /// <summary>
        /// Seconds since dtPowerRestored, updated only while in pmPowerRestored; reset to 0 on each
        /// new restore and after the restart command is issued.
        /// </summary>
        private double restoreSeconds;
        private bool inChecking = false;
        /// <summary>
        /// Set by CheckApplications when any of the four names is found; cleared before each round,
        /// so it reflects only the current tick.
        /// </summary>
        private bool runningProcess = false;

        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Label lblPowerStatus;
        private System.Windows.Forms.CheckBox cboxManualShutdown;
        private System.Windows.Forms.Button btnClose;

        private Button btnRestartPC;

        public PowerMonitor()
        {
            InitializeComponent();
            LocRM = new ResourceManager("PowerMonitor.PowerMonitorStrings", Assembly.GetExecutingAssembly());
            // Both display fonts keep the label's designer font family and change only the size:
            // 14 for online, 20 for failure.
            fontFamily = this.lblPowerStatus.Font.FontFamily;
            onlineFont = new Font(fontFamily, 14);
            powerFailureFont = new Font(fontFamily, 20);

            // CreateSubKey opens the key under HKEY_CURRENT_USER, creating it on first run, and
            // returns it writable.
            this.theRegistryKey = Registry.CurrentUser.CreateSubKey(PowerMonitorKey);
            // The cast expects a DWORD value; reading and then writing back persists the default,
            // so a missing value yields 30 and stores 30.
            TimeOutApplication = (int)this.theRegistryKey.GetValue(TimeOutApplicationKey, 30);
            this.theRegistryKey.SetValue(TimeOutApplicationKey, TimeOutApplication);

            // The flag is stored as text, and anything but exactly "True" leaves manual shutdown
            // off. Setting Checked raises CheckedChanged when the value changes, which writes the
            // same text back.
            if (this.theRegistryKey.GetValue(ManualShutdownKey, "False").ToString() != "True")
            {
                this.cboxManualShutdown.Checked = false;
            }
            else
            {
                this.cboxManualShutdown.Checked = true;
            }

            TimeoutRestart = (int)this.theRegistryKey.GetValue(TimeOutRestartKey, 990);
            this.theRegistryKey.SetValue(TimeOutRestartKey, TimeoutRestart);

            TimeOutShutdown = (int)this.theRegistryKey.GetValue(TimeOutShutdownKey, 10);
            this.theRegistryKey.SetValue(TimeOutShutdownKey, TimeOutShutdown);


            // FullName is split at commas, and the first two parts fill the title: the assembly
            // name, then its " Version=..." part. The remaining parts are ignored by the format.
            Text = string.Format("{0}   {1}", Assembly.GetExecutingAssembly().FullName.Split(','));
        }

        /// <summary>
        /// Runs on the UI thread. The power branch runs first and records lastPowerStatus, then the
        /// application check runs. Any status other than Online, including Unknown, is handled as a
        /// failure.
        /// </summary>
        private void timer1_Tick(object sender, System.EventArgs e)
        {
            // Get current power status
            powerStatus = GetPowerLineStatus();

            // Is power online now?
            if (powerStatus == PowerLineStatus.Online)
            {
                // Power status changed - show online state
                if (powerStatus != lastPowerStatus)
                {
                    // Runs on the first tick and on every change to Online, including a return
                    // from Offline; the block just below then overrides the mode with
                    // pmPowerRestored.
                    this.SetAttributes(true);
                    WindowState = FormWindowState.Minimized;
                    PowerMode = PowerMode.pmPowerOnline;                    
                }


                // Order matters: this follows the change block, so on the tick power returns
                // pmPowerRestored replaces pmPowerOnline and the window is shown normal rather
                // than minimized.
                if (lastPowerStatus == PowerLineStatus.Offline)
                {
                    dtPowerRestored = DateTime.Now;
                    PowerMode = PowerMode.pmPowerRestored;
                    restoreSeconds = 0;
                    WindowState = FormWindowState.Normal;
                    dtPowerFail = DateTime.MaxValue;
                }

                // With the default 10 s: power returns at T; at T+10.25 restoreSeconds is 10.25,
                // the mode drops to pmPowerOnline, and the check below issues a forced immediate
                // restart in the same tick.
                if (PowerMode == PowerMode.pmPowerRestored)
                {
                    restoreSeconds = (DateTime.Now.Subtract(dtPowerRestored)).TotalSeconds;
                    if (restoreSeconds > TimeOutShutdown)
                        PowerMode = PowerMode.pmPowerOnline;
                }

                // Resetting the value afterwards keeps later Online ticks from issuing the restart
                // again.
                if (restoreSeconds > TimeOutShutdown)
                {                    
                    Process.Start("ShutDown", "/r /f /t 0");
                    restoreSeconds = 0;
                }
            }
            else   			// Power is now offline
            {
                // Forces the window visible even after btnClose hid it, and raises it on every
                // offline tick.
                WindowState = FormWindowState.Normal;
                this.Show();
                this.BringToFront();

                this.SetAttributes(false);

                // Stamped only once per outage, so secondsLeft counts from the first offline tick
                // until power returns and resets this to MaxValue.
                if (dtPowerFail == DateTime.MaxValue)
                {
                    dtPowerFail = DateTime.Now;
                }

                secondsLeft = (DateTime.Now.Subtract(dtPowerFail)).TotalSeconds;

                // Switch to power failure mode
                switch (PowerMode)
                {
                    // pmStartUp is not listed, so an outage seen before any Online tick leaves the
                    // mode there; the countdown below still runs because it excludes only the
                    // restored and online modes.
                    case PowerMode.pmPowerOnline:
                        PowerMode = PowerMode.pmPowerFail;
                        break;

                    case PowerMode.pmPowerRestored:
                        PowerMode = PowerMode.pmPowerFail;
                        break;

                    case PowerMode.pmPowerFail:                        
                        break;
                }

                // Text display indicating time remaining before advanced shutdown
                if (PowerMode != PowerMode.pmPowerRestored)
                {
                    if (PowerMode != PowerMode.pmPowerOnline)
                    {
                        // display countdown
                        lblPowerStatus.Text = string.Format(LocRM.GetString("strPowerOffShuttingDownIn"), (TimeOutShutdown - secondsLeft));

                        // With the default 10 s, at 3.5 s elapsed the label above gets 6.5 as its
                        // argument; once elapsed passes 10 the countdown text is replaced.
                        if (secondsLeft > TimeOutShutdown)
                        {
                            lblPowerStatus.Text = LocRM.GetString("strPowerOff");
                            // Disabling the timer stops all ticks, so neither returning power nor
                            // the application check is seen afterwards; nothing in the class
                            // enables it again.
                            this.timer1.Enabled = false;

                            if (!this.cboxManualShutdown.Checked)
                            {
                                // Forced immediate shutdown; the 3 s sleep blocks the UI thread
                                // before the application exits.
                                Process.Start("ShutDown", "/s /f /t 0");
                                Thread.Sleep(3000);
                                Application.Exit();
                            }
                            else
                            {
                                lblPowerStatus.Text = LocRM.GetString("strPowerOffManual");
                            }
                        }
                    }
                }
            }

            // Save last power status and check applications
            lastPowerStatus = powerStatus;

            if (!this.inChecking)
            {
                this.inChecking = true;

                // Reset flag before checking the applications
                this.runningProcess = false;

                StringBuilder sb = new StringBuilder();

                this.CheckApplications("Start", sb);
                this.CheckApplications("Loader_Rennodex", sb);
                this.CheckApplications("Bootup", sb);
                this.CheckApplications("RennodexTest", sb);

                if (!this.runningProcess)
                {
                    // CompareTo above 0 holds for the MaxValue sentinel, so the first round
                    // without any of the programs starts the clock.
                    if (this.dtNoRunningProcess.CompareTo(DateTime.Now) > 0)
                    {
                        this.dtNoRunningProcess = DateTime.Now;
                    }

                    // With the default 30 s, the button appears on the first tick more than 30 s
                    // after the clock started, and the window is restored so the button can be
                    // seen.
                    if ((DateTime.Now.Subtract(this.dtNoRunningProcess)).TotalSeconds > this.TimeOutApplication)
                    {
                        this.btnRestartPC.Visible = true;
                        WindowState = FormWindowState.Normal;
                    }
                }
                else
                {
                    this.btnRestartPC.Visible = false;

                    // Reset timer while a process is running
                    this.dtNoRunningProcess = DateTime.MaxValue;
                }

                this.inChecking = false;
            }
        }

        /// <summary>
        /// Mono's X11 driver throws NotImplementedException for SystemInformation.PowerStatus. There the
        /// state is read from Linux's power-supply class: a "Mains" supply gives the line status from its
        /// "online" file (none at all: a desktop on mains, Online, as Windows reports it).
        /// </summary>
        public static string PowerSupplyPath = "/sys/class/power_supply";

        /// <summary>
        /// Only the first Mains supply is read, since the loop returns on its first item; any
        /// content other than "1" in its online file gives Offline.
        /// </summary>
        private static PowerLineStatus GetPowerLineStatus()
        {
            try { return SystemInformation.PowerStatus.PowerLineStatus; }
            catch (NotImplementedException) { }
            foreach (string dir in PowerSupplies("Mains"))
                return File.ReadAllText(Path.Combine(dir, "online")).Trim() == "1" ? PowerLineStatus.Online : PowerLineStatus.Offline;
            return PowerLineStatus.Online;
        }

        /// <summary>
        /// As GetPowerLineStatus, from a "Battery" supply, with the Windows bands: above 66 % High, below
        /// 33 % Low, below 5 % Critical, between them none.
        /// </summary>
        private static BatteryChargeStatus GetBatteryChargeStatus()
        {
            try { return SystemInformation.PowerStatus.BatteryChargeStatus; }
            catch (NotImplementedException) { }
            foreach (string dir in PowerSupplies("Battery"))
            {
                if (File.ReadAllText(Path.Combine(dir, "status")).Trim() == "Charging")
                    return BatteryChargeStatus.Charging;
                // Worked bands: 80 gives High, 20 Low, 3 Critical, while 50 matches none and
                // returns 0, which GetBatteryChargeStatusString shows as unknown.
                int capacity = int.Parse(File.ReadAllText(Path.Combine(dir, "capacity")).Trim());
                return capacity > 66 ? BatteryChargeStatus.High : capacity < 5 ? BatteryChargeStatus.Critical : capacity < 33 ? BatteryChargeStatus.Low : 0;
            }
            return BatteryChargeStatus.NoSystemBattery;
        }

        private static IEnumerable<string> PowerSupplies(string type)
        {
            if (!Directory.Exists(PowerSupplyPath))
                return new string[0];
            // Where is lazy, so a supply's type file is read only as a caller enumerates, and both
            // callers stop at the first match. A missing directory gives an empty sequence, so
            // callers fall through to their defaults.
            return Directory.GetDirectories(PowerSupplyPath).Where(dir => File.Exists(Path.Combine(dir, "type")) && File.ReadAllText(Path.Combine(dir, "type")).Trim() == type);
        }

        /// <summary>
        /// Online sets the final text here; offline changes only font and colour, leaving the text
        /// to the tick's countdown.
        /// </summary>
        private void SetAttributes(bool powerOnline)
        {
            if (powerOnline)
            {
                this.lblPowerStatus.Font = onlineFont;
                this.lblPowerStatus.Text = this.LocRM.GetString("strRunningOnPower") + ", " + GetBatteryChargeStatusString((int)GetBatteryChargeStatus());
                this.BackColor = Color.Lime;
            }
            else
            {
                this.lblPowerStatus.Font = powerFailureFont;
                this.BackColor = Color.Red;
            }
        }

        private string GetBatteryChargeStatusString(int batteryChargeStatus)
        {
            String ret = "Unknown";
            // The framework value is a flags enum, so a combination such as High together with
            // Charging matches no single case and falls to the default text.
            switch (batteryChargeStatus)
            {
                case (int)BatteryChargeStatus.High:
                    ret = LocRM.GetString("strBSHigh");
                    break;
                case (int)BatteryChargeStatus.Low:
                    ret = LocRM.GetString("strBSLow");
                    break;
                case (int)BatteryChargeStatus.Critical:
                    ret = LocRM.GetString("strBSCritical");
                    break;
                case (int)BatteryChargeStatus.Charging:
                    ret = LocRM.GetString("strBSCharging");
                    break;
                case (int)BatteryChargeStatus.NoSystemBattery:
                    ret = LocRM.GetString("strBSNoSystemBattery");
                    break;
                default:
                    ret = LocRM.GetString("strBSUnknown");
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Collects processes with the exact name plus Mono processes whose first non-option
        /// argument after the runtime names the program. Backslashes become slashes so a
        /// Windows-style path still yields its file name. Any exception, such as an unreadable
        /// /proc entry, goes to the empty catch and leaves runningProcess unchanged for this name.
        /// </summary>
        private void CheckApplications(String moduleName, StringBuilder sb)
        {
            try
            {
                // Under Mono a managed program is a process "mono-sgen" running "mono [options] path\name.exe ...": found by that name too.
                Process[] p = Process.GetProcessesByName(moduleName).Concat(Process.GetProcesses().Where(m => m.ProcessName.StartsWith("mono") &&
                    Path.GetFileNameWithoutExtension(File.ReadAllText("/proc/" + m.Id + "/cmdline").Split('\0').Skip(1).FirstOrDefault(a => !a.StartsWith("-"))?.Replace('\\', '/')) == moduleName)).ToArray();
                // Mono's Process.Responding is always false, so there a found process counts as running.
                foreach (Process proc in p.Where(proc => proc.Responding || Type.GetType("Mono.Runtime") != null))
                {
                    sb.AppendLine(proc.ProcessName);
                    this.runningProcess = true;
                }
            }
            catch { }
        }

        /// <summary>
        /// Persisted as text to match the constructor's comparison with "True".
        /// </summary>
        private void cboxManualShutdown_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.cboxManualShutdown.Checked)
            {
                this.theRegistryKey.SetValue(PowerMonitor.ManualShutdownKey, "True");
            }
            else
            {
                this.theRegistryKey.SetValue(ManualShutdownKey, "False");
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Hide keeps the process and timer running; the next offline tick shows the window
            // again.
            this.Hide();
        }

        private void btnRestartPC_Click(object sender, EventArgs e)
        {
            lblPowerStatus.Text = LocRM.GetString("strRestart");
            // Forced immediate restart, then a 3 s sleep on the UI thread before the application
            // exits.
            Process.Start("ShutDown", "/r /f /t 0");            
            Thread.Sleep(3000);
            Application.Exit();            
        }

        private void PowerMonitor_Resize(object sender, EventArgs e)
        {
            // Each resize that leaves the window minimized restarts the no-process clock, so when
            // no program runs, btnRestartPC waits a full TimeOutApplication counted from the last
            // minimize.
            if (this.WindowState == FormWindowState.Minimized)
            {
                this.dtNoRunningProcess = DateTime.Now;
            }
        }
    }
}
