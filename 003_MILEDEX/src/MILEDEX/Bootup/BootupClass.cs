/*
 * Starts programs at boot. Main finds the first present drive from D: to G: and roots the relative
 * program paths on it. It then shows the USB boot dialog and either hands off to an Alternate
 * program or runs a FirstOfAll program. After that it creates the local store folders, runs the
 * update form when an update folder is visible, and finally launches the loader from the local
 * store. A folder counts only when it exists and is not hidden, and every launch through
 * RunProgram passes the chosen drive as its only argument.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Windows.Forms;
using Start; // IsHiddenAttribute: one copy, built in 023 Start
namespace MILEDEX.Bootup
{
    public class BootupClass
    {
        /// <summary>
        /// Set by Main from FindUSB; RunProgram passes it to every launched program as its
        /// argument.
        /// </summary>
        public static string PRIMARY_DEVICE = @"D:\";
        public static string USB_MEMORY=@"D:\";
        /// <summary>
        /// These relative paths are rewritten in Main to absolute ones on the chosen drive; for
        /// example, GalleVel\GalleVel.exe becomes E:\GalleVel\GalleVel.exe when E: is found. Code
        /// reading them before Main runs sees the relative form.
        /// </summary>
        public static string PRE_UPDATE_EXE = @"GalleVel\GalleVel.exe";
        public static string POST_UPDATE_EXE = @"MILEDEXPostUpdate\MILEDEXPostUpdate.exe";
        public static string UPDATE_DIRECTORY = @"MILEDEXUpdate";
        private static string START_ME_FIRST_OF_ALL_EXE = @"FirstOfAll\Start.exe";
        private static string ALTERNATE_PROGRAM = @"Alternate\Start.exe";
        private static string ALTERNATE_DIR = "Alternate";
        private static string FIRST_OF_ALL_DIR = @"FirstOfAll";
        /// <summary>
        /// The local-store paths are fixed constants and are not rebased on the chosen drive.
        /// </summary>
        public const string NAND_STORE = @"C:\PELNOVIK";
        public const string SD_CARD=NAND_STORE+@"\SDMEMORY";
        private const string SD_LOCK_FILE = NAND_STORE + @"\BootDeviceUSB";
        public const string RENNODEX_LOADER_FILENAME = @"Loader_Rennodex.exe";
        public const string RENNODEX_DIRECTORY=NAND_STORE+@"\MCU";
        public const string TEMPORARY_DOWNLOAD_DIRECTORY = NAND_STORE + @"\NewVersion";
        public const string TEMPORARY_OLD_DIRECTORY = NAND_STORE + @"\OldVersion";
        public const string RENNODEX_LOADER_EXE = NAND_STORE+@"\MCU\Loader_Rennodex.exe";
        private const uint LAUNCH_NUMBER = 0x00000046;
        public const string ANYDESK_START_BAT = "AnyDeskStart.Bat";
        public const string ANYDESK_STOP_BAT = "AnyDeskStop.Bat";
        public const string ICUPILOT_LNK = "Icupilot.Lnk";
        public const string CMAEXT_START_WRAPPER = "MiledexExtStartWrapper.dat";
        public const string CMAEXT_STOP_WRAPPER = "MiledexExtStopWrapper.dat";

        [DllImport("CoreDll.DLL", EntryPoint = "CreateProcess", SetLastError = true)]
        private extern static int CreateProcess(string imageName, string cmdLine, IntPtr
           lpProcessAttributes, IntPtr lpThreadAttributes, int boolInheritHandles, int
           dwCreationFlags, IntPtr lpEnvironment, IntPtr lpszCurrentDir, byte[] si,
            ProcessInfo pi);
        [DllImport("CoreDll.dll", EntryPoint = "GetLastError")]
        private extern static Int32 GetLastError();

         [DllImport("CoreDll.dll")]
        private extern static Int32 WaitForSingleObject(IntPtr Handle, Int32 Wait);

        public class ProcessInfo
        {
            public IntPtr hProcess;
            public IntPtr hThread;
            public Int32 ProcessId;
            public Int32 ThreadId;
        }

        /// <summary>
        /// Starts exeName through the native CreateProcess with a zeroed 128-byte startup buffer,
        /// and blocks until the process ends when asked. A null pi is replaced by a local
        /// ProcessInfo, so the caller cannot then read the handles. True is returned whatever the
        /// native call does.
        /// </summary>
        protected static bool CreateProcess(string exeName, string cmdLine, ProcessInfo pi, bool waitForProcess)
        {
            if (pi == null)
                pi = new ProcessInfo();

            byte[] b = new byte[128];
            CreateProcess(exeName, cmdLine, IntPtr.Zero, IntPtr.Zero, 0, 0, IntPtr.Zero, IntPtr.Zero, b, pi);
            if (waitForProcess)
            {
                // -1 is INFINITE, so the wait has no timeout.
                Int32 INFINITE = -1;
                WaitForSingleObject(pi.hProcess, INFINITE);
            }
            return true;

        }
        /// <summary>
        /// Launches exeFileName through the managed Process class with the drive root as its
        /// argument; with waitForProcess set, the caller blocks until the program exits.
        /// </summary>
        public static void RunProgram(string exeFileName, bool waitForProcess)
        {
            Process myProcess = new Process();
            myProcess.StartInfo.FileName = exeFileName;
            myProcess.StartInfo.Arguments = PRIMARY_DEVICE;
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {   // Mono reads '\' and "D:" in a program path as Windows ones and '\' in arguments as an escape: run the (.NET) program by its literal name
                myProcess.StartInfo.FileName = "mono";
                myProcess.StartInfo.Arguments = string.Format("'{0}' '{1}'", exeFileName, PRIMARY_DEVICE);
            }
            myProcess.Start();
            if (waitForProcess)
            {
                myProcess.WaitForExit();
            }
        }

        /// <summary>
        /// Copies sourceDir into destDir, creating destDir first, even when the source then turns
        /// out to be missing. Files already in the destination are kept, not overwritten, so a
        /// second run only fills in what is missing. Subfolders are copied the same way when
        /// recursive is set.
        /// </summary>
        private static void CopyDirectory(string sourceDir, string destDir, bool recursive)
        {
            if (!Directory.Exists(destDir))
                Directory.CreateDirectory(destDir);

            DirectoryInfo dir = new DirectoryInfo(sourceDir);
            if (!dir.Exists)
                throw new ArgumentException("source dir doesn't exist -> " + sourceDir);

            foreach (FileInfo file in dir.GetFiles())
            {
                string destFile = Path.Combine(destDir, file.Name);
                if (!File.Exists(destFile))
                    file.CopyTo(destFile, false);
            }

            if (recursive)
            {
                foreach (DirectoryInfo subDir in dir.GetDirectories())
                {
                    string destDir1 = Path.Combine(destDir, subDir.Name);
                    CopyDirectory(subDir.FullName, destDir1, recursive);
                }
            }
        }

        private static void SignalStarted()
        {
        }

        /// <summary>
        /// Three-state check: DoesNotExist when there is no such file, otherwise Hidden or
        /// NotHidden from the Hidden attribute bit.
        /// </summary>
        private static IsHiddenAttribute IsFileHidden(string file)
        {
            if (File.Exists(file))
            {
                FileInfo fileInfo = new FileInfo(file);
                if ((fileInfo.Attributes & FileAttributes.Hidden).Equals(FileAttributes.Hidden))
                {
                    return IsHiddenAttribute.Hidden;
                }
                return IsHiddenAttribute.NotHidden;
            }
            return IsHiddenAttribute.DoesNotExist;
        }

        /// <summary>
        /// Works like IsFileHidden but for folders. Callers require NotHidden, so a missing folder
        /// and a hidden one both mean skip.
        /// </summary>
        private static IsHiddenAttribute IsDirectoryHidden(string dir)
        {
      
            if (Directory.Exists(dir))
            {
                DirectoryInfo dirInfo = new DirectoryInfo(dir);
                if ((dirInfo.Attributes & FileAttributes.Hidden).Equals(FileAttributes.Hidden))
                {
                    return IsHiddenAttribute.Hidden;
                }
                return IsHiddenAttribute.NotHidden;
            }
            return IsHiddenAttribute.DoesNotExist;
        }

        /// <summary>
        /// Returns the first of D:\, E:\, F:\ and G:\ that exists. If none exists it still returns
        /// D:\, so later File.Exists checks simply fail.
        /// </summary>
        private static string FindUSB()
        {
            string str = @"D:\";
            if (Directory.Exists(str))
            {
                return str.ToUpper();
            }
            str = @"E:\";
            if (Directory.Exists(str))
            {
                return str.ToUpper();
            }
            str = @"F:\";
            if (Directory.Exists(str))
            {
                return str.ToUpper();
            }
            str = @"G:\";
            if (Directory.Exists(str))
            {
                return str.ToUpper();
            }
                           
                           return @"D:\";
        }

        private static void Main(string[] args)
        {
            bool ignoreAlternate = false;
            // NOALTERNATE as the first argument, in any letter case, skips the Alternate hand-off.
            if ((args.Length != 0) && (args[0].ToUpper().Equals("NOALTERNATE")))
                ignoreAlternate=true;
            PRIMARY_DEVICE = FindUSB();
            USB_MEMORY = PRIMARY_DEVICE;
            // Rooting must happen before any path is used; for example, Path.Combine of E:\ and
            // Alternate gives E:\Alternate.
            ALTERNATE_DIR = Path.Combine(PRIMARY_DEVICE, ALTERNATE_DIR);
            ALTERNATE_PROGRAM = Path.Combine(PRIMARY_DEVICE, ALTERNATE_PROGRAM);
            START_ME_FIRST_OF_ALL_EXE = Path.Combine(PRIMARY_DEVICE, START_ME_FIRST_OF_ALL_EXE);
            FIRST_OF_ALL_DIR  = Path.Combine(PRIMARY_DEVICE, FIRST_OF_ALL_DIR);
            PRE_UPDATE_EXE    = Path.Combine(PRIMARY_DEVICE, PRE_UPDATE_EXE);
            POST_UPDATE_EXE   = Path.Combine(PRIMARY_DEVICE, POST_UPDATE_EXE);
            UPDATE_DIRECTORY  = Path.Combine(PRIMARY_DEVICE, UPDATE_DIRECTORY);

            // USB_MEMORY was just set to PRIMARY_DEVICE, so this test is always true and the modal
            // dialog is shown on every boot. ShowDialog returns when the dialog's timer or its
            // Start button closes it.
            if (PRIMARY_DEVICE.Equals(USB_MEMORY))
            {
                FormBootUSB main = new FormBootUSB(USB_MEMORY );
                main.ShowDialog();
            }

            // Alternate
            if (!ignoreAlternate)
            {
                // The Alternate program replaces the whole rest of the boot. It is started without
                // waiting and Main returns, so the store folders, update and loader steps are
                // skipped.
                if (IsDirectoryHidden(ALTERNATE_DIR).Equals(IsHiddenAttribute.NotHidden))
                {
                    if (File.Exists(ALTERNATE_PROGRAM))
                    {
                        RunProgram(ALTERNATE_PROGRAM, false);
                        return;
                    }
                }
            }
            // FirstOfAll
            if (IsDirectoryHidden(FIRST_OF_ALL_DIR).Equals(IsHiddenAttribute.NotHidden))
            {
            if (File.Exists(START_ME_FIRST_OF_ALL_EXE))
            {
                // Waited on, so the FirstOfAll program finishes before the store folders and
                // update step.
                RunProgram(START_ME_FIRST_OF_ALL_EXE, true);
             }
            }

            // Makes sure the local store and its SDMEMORY folder exist before the update and
            // loader steps.
            if (!Directory.Exists(NAND_STORE))
            { 
                Directory.CreateDirectory(NAND_STORE);
            }
            if (!Directory.Exists(SD_CARD))
            {
                Directory.CreateDirectory(SD_CARD);
            } 


            if (IsDirectoryHidden(UPDATE_DIRECTORY).Equals(IsHiddenAttribute.NotHidden))
            {
                // UPDATE_DIRECTORY must exist to be NotHidden, so this test always passes when
                // reached.
                if ((File.Exists(PRE_UPDATE_EXE)) || (Directory.Exists(UPDATE_DIRECTORY)))
                {
                    try
                    {

                        // Run the update!
                        Application.Run(new FormMessage(PRIMARY_DEVICE));
                    }
                    catch (Exception e)
                    {
                        // A failure in the update form is only reported; boot then goes on to the
                        // loader.
                        MessageBox.Show(String.Format("Exception {0}, Inner exception {1}", e.Message, e.InnerException)); 
                    }
                }

            }

            // The loader is started without waiting, and Main returns right after.
            if (File.Exists(RENNODEX_LOADER_EXE))
            {
                RunProgram(RENNODEX_LOADER_EXE, false);
            }
            else
            {
                MessageBox.Show("Software not installed, unable to start", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }

        }

    }
}
