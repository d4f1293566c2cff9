using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;

namespace MILEDEX.OSAccess
{
    /// <summary>
    /// Access to the operating system: processes, windows, registry and files. A Windows program
    /// or DLL that is absent makes the call report failure (false, 0, IntPtr.Zero, nothing
    /// started) instead of throwing, except where noted.
    /// </summary>
    public static class OS_Access
    {
        private const string PROGRAM_DIRECTORY = @"C:\PELNOVIK\MCU\";
        private const string ANYDESK = @"C:\Program Files (x86)\AnyDesk\AnyDesk.exe";
        private const string IDENT_KEY = @"HKEY_CURRENT_USER\System\Ident";

        [DllImport("user32.dll")] internal static extern IntPtr FindWindow(string className, string windowName);
        [DllImport("user32.dll")] private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
        [DllImport("user32.dll", EntryPoint = "SendMessage")] private static extern int SendMessageW32(IntPtr hWnd, int msg, int wParam, int lParam);
        [DllImport("kernel32.dll")] private static extern bool SetLocalTime(ref SYSTEMTIME time);
        [DllImport("libc", SetLastError = true)] private static extern int clock_settime(int clockId, long[] timespec);
        [DllImport("coredll.dll")] private static extern bool NTLMSetUserInfo(string user, string password);

        [StructLayout(LayoutKind.Sequential)]
        private struct SYSTEMTIME { public ushort Year, Month, DayOfWeek, Day, Hour, Minute, Second, Milliseconds; }

        /// <summary>True for the exceptions of a DLL or entry point that this system lacks.</summary>
        internal static bool Missing(Exception e)
        {
            return e is DllNotFoundException || e is EntryPointNotFoundException;
        }

        /// <summary>Where ActivateDebug writes and cleans debug logs.</summary>
        public static string DocLogPath = "";
        private static TextWriterTraceListener debugListener;

        #region Processes
        public static bool CreateProcessNoWait(string exe, string args)
        {
            try
            {
                ProcessStartInfo start = new ProcessStartInfo(exe, args) { UseShellExecute = false };
                if (Environment.OSVersion.Platform == PlatformID.Unix && exe.Contains("\\") && File.Exists(exe))
                {   // Mono reads '\' and "C:" in a program path as Windows ones: run the (.NET) program by its literal name
                    start.FileName = "mono";
                    start.Arguments = "'" + exe + "' " + args;
                }
                Process.Start(start);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static void KillProcessByName(string name)
        {
            foreach (Process p in Process.GetProcessesByName(name).Concat(Process.GetProcesses().Where(m => MonoProgramName(m) == name)))
            {
                try { p.Kill(); } catch (InvalidOperationException) { } // already gone
            }
        }

        /// <summary>Under Mono a managed program is a process "mono-sgen" running "mono [options] path\name.exe ...": that name (null for others).</summary>
        private static string MonoProgramName(Process p)
        {
            try { return p.ProcessName.StartsWith("mono") ? Path.GetFileNameWithoutExtension(File.ReadAllText("/proc/" + p.Id + "/cmdline").Split('\0').Skip(1).FirstOrDefault(a => !a.StartsWith("-"))?.Replace('\\', '/')) : null; }
            catch (Exception) { return null; } // already gone
        }

        public static void KillCLIA() { KillProcessByName("CLIAModule"); }
        public static void KillUpdateDB() { KillProcessByName("UpdateDB"); }
        public static void KillCompactView() { KillProcessByName("CompactView"); }
        public static void KillThis() { Process.GetCurrentProcess().Kill(); }

        /// <summary>Starts this program again with mode as its argument (0 service GUI, 1 user GUI) and ends this one.</summary>
        public static void RestartThis(int mode)
        {
            CreateProcessNoWait(Assembly.GetEntryAssembly().Location, mode.ToString());
            KillThis();
        }

        public static void Shutdown(bool restart)
        {
            CreateProcessNoWait("shutdown.exe", (restart ? "/r" : "/s") + " /f /t 0");
        }

        /// <summary>Powers off after the given number of seconds.</summary>
        public static void Shutdown(int seconds)
        {
            CreateProcessNoWait("shutdown.exe", "/s /f /t " + seconds);
        }

        public static void StartOsk() { CreateProcessNoWait("osk.exe", ""); }
        public static void StopOsk() { KillProcessByName("osk"); }
        public static void StartAnyDesk() { CreateProcessNoWait(ANYDESK, ""); }
        public static void StopAnyDesk() { KillProcessByName("AnyDesk"); }
        public static void StartFTP() { CreateProcessNoWait("net.exe", "start ftpsvc"); }
        public static void StopFTP() { CreateProcessNoWait("net.exe", "stop ftpsvc"); }
        public static void StartControlPanel() { CreateProcessNoWait("control.exe", ""); }

        /// <summary>Opens the Windows settings, at page (e.g. "printers") when given.</summary>
        public static void StartSystemSettings(string page = "")
        {
            CreateProcessNoWait("explorer.exe", "ms-settings:" + page);
        }

        /// <summary>Sets the FTP server's password of user; false where that cannot be done.</summary>
        public static bool SetFTPPassword(string user, string password)
        {
            try
            {
                return NTLMSetUserInfo(user, password);
            }
            catch (Exception e) when (Missing(e))
            {
                return false;
            }
        }

        /// <summary>
        /// "DEBUG" starts copying trace output to a file in DocLogPath, "DEBUG STOP" ends it and
        /// "DEBUG CLEAN" deletes the logs there older than value days.
        /// </summary>
        public static void ActivateDebug(string command, ref uint value)
        {
            switch (command)
            {
                case "DEBUG":
                    ActivateDebug("DEBUG STOP", ref value);
                    debugListener = new TextWriterTraceListener(Path.Combine(DocLogPath,
                        string.Format("Debug.{0:yyyyMMdd_HHmmss}.txt", DateTime.Now)));
                    Trace.Listeners.Add(debugListener);
                    Trace.AutoFlush = true;
                    break;
                case "DEBUG STOP":
                    if (debugListener != null)
                    {
                        Trace.Listeners.Remove(debugListener);
                        debugListener.Close();
                        debugListener = null;
                    }
                    break;
                case "DEBUG CLEAN":
                    foreach (string f in Directory.GetFiles(DocLogPath, "Debug.*.txt"))
                        if (File.GetLastWriteTime(f) < DateTime.Now.AddDays(-value))
                            File.Delete(f);
                    break;
            }
        }
        #endregion

        #region Windows
        /// <summary>Shows or hides the Windows taskbar; false when there is none.</summary>
        public static bool ShowTaskbar(bool show)
        {
            try
            {
                IntPtr h = FindWindow("Shell_TrayWnd", null);
                if (h == IntPtr.Zero)
                    return false;
                ShowWindow(h, show ? 5 : 0);
                return true;
            }
            catch (Exception e) when (Missing(e))
            {
                return false;
            }
        }

        public static class Taskbar
        {
            public static void Hide() { ShowTaskbar(false); }
        }

        /// <summary>Sends a window message; 0 where no window system takes it.</summary>
        public static int SendMessage(int hWnd, int msg, int wParam, int lParam)
        {
            try
            {
                return SendMessageW32(new IntPtr(hWnd), msg, wParam, lParam);
            }
            catch (Exception e) when (Missing(e))
            {
                return 0;
            }
        }

        public static void SetAsTopmost(Form form) { form.TopMost = true; }

        /// <summary>Sets the system clock (on Unix through the C library); throws where the system refuses it.</summary>
        public static void MySetLocalTime(DateTime t)
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {   // CLOCK_REALTIME (0) takes seconds and nanoseconds since 1970-01-01 UTC
                long ticks = t.ToUniversalTime().Ticks - new DateTime(1970, 1, 1).Ticks;
                if (clock_settime(0, new[] { ticks / TimeSpan.TicksPerSecond, ticks % TimeSpan.TicksPerSecond * 100 }) != 0)
                    throw new UnauthorizedAccessException("clock_settime failed, errno " + Marshal.GetLastWin32Error());
                return;
            }
            SYSTEMTIME st = new SYSTEMTIME
            {
                Year = (ushort)t.Year, Month = (ushort)t.Month, DayOfWeek = (ushort)t.DayOfWeek, Day = (ushort)t.Day,
                Hour = (ushort)t.Hour, Minute = (ushort)t.Minute, Second = (ushort)t.Second, Milliseconds = (ushort)t.Millisecond
            };
            SetLocalTime(ref st);
        }
        #endregion

        #region Information
        public static string GetAssemblyVersion()
        {
            return Assembly.GetEntryAssembly().GetName().Version.ToString();
        }

        /// <summary>The address of the first network interface that is not the loopback.</summary>
        public static string GetMacAddress()
        {
            NetworkInterface ni = NetworkInterface.GetAllNetworkInterfaces()
                .FirstOrDefault(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
            return ni == null ? "" : ni.GetPhysicalAddress().ToString();
        }

        /// <summary>The resource name of the calibrator's display text.</summary>
        public static string GetStrCalibrator() { return "strCalibrator"; }

        /// <summary>{first invalid character or -1, its position}.</summary>
        public static int[] ContainsInvalidPathCharacters(string path)
        {
            int i = path.IndexOfAny(Path.GetInvalidPathChars());
            return new int[] { i < 0 ? -1 : path[i], i };
        }
        #endregion

        #region Files
        public static void CopyDirectory(string source, string destination, bool overwrite)
        {
            Directory.CreateDirectory(destination);
            foreach (string f in Directory.GetFiles(source))
                File.Copy(f, Path.Combine(destination, Path.GetFileName(f)), overwrite);
            foreach (string d in Directory.GetDirectories(source))
                CopyDirectory(d, Path.Combine(destination, Path.GetFileName(d)), overwrite);
        }

        public static void DeleteDirectory(string path) { Directory.Delete(path, true); }

        /// <summary>
        /// Copies device\Migrate\file where the program reads it: the service log (.txt) or the
        /// database (.sdf) as C:\PELNOVIK\MCU\file, a settings file into C:\PELNOVIK. Returns the
        /// problem text, "" when copied.
        /// </summary>
        public static string MigrateFileFrom(string device, string file)
        {
            return MigrateFileFrom(device, file, file.EndsWith(".txt") || file.EndsWith(".sdf") ? PROGRAM_DIRECTORY + file : Path.Combine(@"C:\PELNOVIK", file));
        }

        private static string MigrateFileFrom(string device, string file, string destination)
        {
            return CopyFile(Path.Combine(Path.Combine(device, "Migrate"), file), destination);
        }

        /// <summary>The loader's logs (LogMaster's names), joined to the program folder as the loader joins them.</summary>
        public static string MigrateLogFilesFrom(string device, string[] files)
        {
            return string.Concat(files.Select(f => MigrateFileFrom(device, f, Path.Combine(PROGRAM_DIRECTORY, f))));
        }

        /// <summary>
        /// Copies the files of the CLIA folder (device\Migrate\CLIA, or device\CLIA when
        /// direct) into the program's CLIA folder. Returns the problem text, "" when all copied.
        /// </summary>
        public static string MigrateCLIADirectoryFrom(string device, bool direct = false)
        {
            string source = Path.Combine(direct ? device : Path.Combine(device, "Migrate"), "CLIA");
            if (!Directory.Exists(source))
                return string.Format("No CLIA folder in {0}\n", source);
            return string.Concat(Directory.GetFiles(source).Select(f =>
                CopyFile(f, NominalControlLevels.InifilePath + @"\" + Path.GetFileName(f))));
        }

        public static string CopyDBFrom(string device)
        {
            return MigrateFileFrom(device, "RennodexDB.sdf");
        }

        private static string CopyFile(string source, string destination)
        {
            try
            {
                File.Copy(source, destination, true);
                return "";
            }
            catch (Exception e)
            {
                return string.Format("{0}: {1}\n", Path.GetFileName(source), e.Message);
            }
        }

        /// <summary>device\Migrate\Registry.ini, or null when there is none.</summary>
        public static IniFile GetRegistryIniFile(string device)
        {
            string path = Path.Combine(Path.Combine(device, "Migrate"), "Registry.ini");
            return File.Exists(path) ? new IniFile(path) : null;
        }

        /// <summary>Writes the instrument's identity to HKCU\System\Ident; a null item is left as it is.</summary>
        public static void SetRegistryItems(string name, string mainBoard, string detector, string cell, string cannula)
        {
            string[] keys = { "Name", "MainBoard", "Detector", "Cell", "Cannula" };
            string[] values = { name, mainBoard, detector, cell, cannula };
            for (int i = 0; i < keys.Length; i++)
                if (values[i] != null)
                    Registry.SetValue(IDENT_KEY, keys[i], values[i], RegistryValueKind.String);
        }
        #endregion
    }
}
