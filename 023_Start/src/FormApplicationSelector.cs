/*
 * Runs a full-screen 800x600 launcher that stays pinned at the screen origin. It works out which
 * removable drive it was started from, lists the applications named in an ini file on that drive,
 * and shows the installed and offered versions of the loader and bootup executables. The
 * constructor resolves the drive and rebuilds every path field from it. Load then fills the list,
 * compares file versions and starts a countdown that runs the selected entry unless a touch, a
 * selection change or a button press stops it first. Other buttons start the installed bootup or
 * loader and exit, open the on-screen keyboard, or copy the bootup and PowerMonitor files from the
 * drive to internal storage.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using MILEDEX.OSAccess;
namespace Start
{
    public partial class FormApplicationSelector : Form
    {

        /// <summary>
        /// Replaced in the constructor by the detected drive root, such as "D:\\", which every
        /// source path below is built from.
        /// </summary>
        private static string PRIMARY_DEVICE = "D:";
        /// <summary>
        /// Overwritten with PRIMARY_DEVICE in the constructor; RefreshListBox puts it in place of
        /// each "$PrimaryDevice$" token in the ini lines.
        /// </summary>
        private static string PRIMARY_DEVICE_NAME = "/USB";

        /// <summary>
        /// Relative until the constructor combines it with PRIMARY_DEVICE, for example
        /// "D:\\Alternate/Start.ini".
        /// </summary>
        private static string START_INI_PATH = "Alternate/Start.ini";
        
        /// <summary>
        /// Relative to the drive; the constructor makes it absolute with PRIMARY_DEVICE.
        /// </summary>
        private string BOOTUP_APPLICATION_SOURCE = "Bootup\\Bootup.exe";
        /// <summary>
        /// Already rooted, so the constructor's Path.Combine with "C:\\" returns it unchanged.
        /// </summary>
        private string BOOTUP_APPLICATION_DESTINATION = "C:\\PELNOVIK\\Bootup";
        private string BOOTUP_APPLICATION_FILE = "Bootup.exe";
        private string BOOTUP_APPLICATION_DESTINATION_FILE = "C:\\PELNOVIK\\Bootup\\Bootup.exe";

        
        /// <summary>
        /// Relative to the drive like the bootup source; CopyLanguageFiles also takes the language
        /// folders from this file's directory.
        /// </summary>
        private string POWERMONITOR_APPLICATION_SOURCE = "Bootup\\PowerMonitor.exe";
        /// <summary>
        /// Same folder as BOOTUP_APPLICATION_DESTINATION, so the branch of UpdatePowerMonitor that
        /// creates the bootup folder also creates this one.
        /// </summary>
        private string POWERMONITOR_APPLICATION_DESTINATION = "C:\\PELNOVIK\\Bootup";
        private string POWERMONITOR_APPLICATION_FILE = "PowerMonitor.exe";
        private string POWERMONITOR_APPLICATION_DESTINATION_FILE = "C:\\PELNOVIK\\Bootup\\PowerMonitor.exe";
        
        /// <summary>
        /// Must be tested in GetDisplayName before the shorter "C:\\PELNOVIK" prefix, because this
        /// path contains it.
        /// </summary>
        private const string SD_CARD = "C:\\PELNOVIK\\SDMEMORY";
        private const string USB_MEMORY = "D:";
        private const string SD_LOCK_FILE = "C:\\PELNOVIK\\BootDeviceUSB";
        private const string LOADER_RENNODEX = "C:\\PELNOVIK\\MCU\\Loader_Rennodex.exe";

        /// <summary>
        /// Ticks left in the auto-run countdown; timer1_Tick counts it down from 100 and runs the
        /// selection at 0. It is never reset, and StopProgress only halts the timer.
        /// </summary>
        private int TimerCount = 100;
        /// <summary>
        /// Keep "Unknown" when the matching executable is missing; Load compares targetBootup with
        /// currentBootup as plain strings.
        /// </summary>
        private string targetVersion = "Unknown";
        private string currentVersion = "Unknown";
        private string targetBootup = "Unknown";
        private string currentBootup = "Unknown";


        /// <summary>
        /// Gives three results so callers can tell a missing file apart from a file that is not
        /// hidden; the Hidden flag is tested with a bit mask, so other attribute bits don't matter.
        /// </summary>
        private IsHiddenAttribute IsFileHidden(string file)
        {
            if (File.Exists(file))
            {
                FileInfo fi = new FileInfo(file);
                if ((fi.Attributes & FileAttributes.Hidden).Equals(FileAttributes.Hidden))
                {
                    return IsHiddenAttribute.Hidden;
                }
                else
                {
                    return IsHiddenAttribute.NotHidden;
                }
            }
            else
            {
                return IsHiddenAttribute.DoesNotExist;
            }
        }
        /// <summary>
        /// Upper-cases the path before searching for substrings, because the constants are upper
        /// case; "e:\\" becomes "E:\\" and gives "USB E:\\". The first match wins, so any path
        /// containing "D:" is labelled "USB D:\\" whatever else it holds.
        /// </summary>
        private string GetDisplayName(string aPath)
        {
            aPath = aPath.ToUpper();
            if (aPath.IndexOf(USB_MEMORY) >= 0)
            {
                return "USB D:\\";
            }
            else if (aPath.IndexOf("E:") >= 0)
            {
                return "USB E:\\";
            }
            else if (aPath.IndexOf("F:") >= 0)
            {
                return "USB F:\\";
            }
            else if (aPath.IndexOf("G:") >= 0)
            {
                return "USB G:\\";
            }
            else if (aPath.IndexOf(SD_CARD) >= 0)
            {
                return "SD-Card";
            }
            else if (aPath.IndexOf("C:\\PELNOVIK") >= 0)
            {
                return "Internal";
            }
            else
            {
                return "UNKNOWN";
            }
        }
        public FormApplicationSelector()
        {
            InitializeComponent();


            // Takes three characters starting at index 6 of the directory of the assembly's code
            // base and expects a drive root such as "D:\\".
            PRIMARY_DEVICE = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase).Substring(6, 3);
            // Started from no drive letter (under Mono the path has none): search the USB drives as from C:\
            if (PRIMARY_DEVICE.StartsWith(@"C:\") || !PRIMARY_DEVICE.EndsWith(@":\"))
            {
                // Probing: D: is kept if it exists; otherwise E: is tried, then F: if E: is
                // missing, and G: is chosen whenever F: is missing too, without checking that G:
                // exists.
                PRIMARY_DEVICE = "D:\\";
                if (!Directory.Exists(PRIMARY_DEVICE))
                {
                    PRIMARY_DEVICE = "E:\\";
                    if (!Directory.Exists(PRIMARY_DEVICE))
                    {
                        PRIMARY_DEVICE = "F:\\";
                    }
                    if (!Directory.Exists(PRIMARY_DEVICE))
                    {
                        PRIMARY_DEVICE = "G:\\";
                    }
                }
            }


            // Every source path is rebuilt here, so the fields are only usable once the
            // constructor has run.
            START_INI_PATH = Path.Combine(PRIMARY_DEVICE, START_INI_PATH);
            BOOTUP_APPLICATION_SOURCE = Path.Combine(PRIMARY_DEVICE, BOOTUP_APPLICATION_SOURCE);
            // Path.Combine returns the second argument when it is rooted, so the destination stays
            // "C:\\PELNOVIK\\Bootup".
            BOOTUP_APPLICATION_DESTINATION = Path.Combine(@"C:\", BOOTUP_APPLICATION_DESTINATION);
            BOOTUP_APPLICATION_DESTINATION_FILE = Path.Combine(BOOTUP_APPLICATION_DESTINATION, BOOTUP_APPLICATION_FILE);

            POWERMONITOR_APPLICATION_SOURCE = Path.Combine(PRIMARY_DEVICE, POWERMONITOR_APPLICATION_SOURCE);
            POWERMONITOR_APPLICATION_DESTINATION = Path.Combine(@"C:\", POWERMONITOR_APPLICATION_DESTINATION);
            POWERMONITOR_APPLICATION_DESTINATION_FILE = Path.Combine(POWERMONITOR_APPLICATION_DESTINATION, POWERMONITOR_APPLICATION_FILE);

            // From here on the ini token and the header both refer to the detected drive root
            // rather than the "/USB" default.
            PRIMARY_DEVICE_NAME = PRIMARY_DEVICE;
            lblHeader.Text = string.Format("Select Application and click on Run (From {0})", GetDisplayName(PRIMARY_DEVICE));
            lblBootup.Text = string.Format("From {0}", GetDisplayName(PRIMARY_DEVICE));
        }

        /// <summary>
        /// Entry point: runs the message loop on a new selector form until it closes or
        /// Application.Exit is called.
        /// </summary>
        private static void Main()
        {
            System.Windows.Forms.Application.Run(new FormApplicationSelector());
        }

        /// <summary>
        /// Rebuilds the list from START_INI_PATH. A missing file is caught by the outer handler and
        /// leaves the list empty. A read error stops loading at that line and keeps the items added
        /// so far, and the reader is always closed.
        /// </summary>
        private void RefreshListBox()
        {
            listBoxApplications.Items.Clear();

            try
            {
                StreamReader oReader = new StreamReader(START_INI_PATH);
                string line = "";
                try
                {
                    while ((line = oReader.ReadLine()) != null)
                    {
                        // The token is replaced before any parsing, so it may appear anywhere in
                        // the line.
                        line = line.Replace("$PrimaryDevice$", PRIMARY_DEVICE_NAME);
                        if (line.StartsWith("Application"))
                        {
                            ProcessListBoxItem pi;
                            string[] split = line.Split('=');
                            // Lines with no '=' or with more than one '=' are skipped without
                            // notice.
                            if (split.Length == 2)
                            {
                                string[] split2 = split[1].Split('@');
                                if (split2.Length == 2)
                                {
                                    // Worked cases: "Application=A|B@C" gives the item
                                    // ("A","B","C"), "Application=A@C" gives ("A","C"), and
                                    // "Application=A" gives ("A","A"). If the text before '@' has
                                    // more than one '|', it is passed whole.
                                    string[] split3 = split2[0].Split('|');
                                    if (split3.Length == 2)
                                    {
                                        pi = new ProcessListBoxItem(split3[0], split3[1], split2[1]);
                                    }
                                    else
                                    {
                                        pi = new ProcessListBoxItem(split2[0], split2[1]);
                                    }
                                }
                                else
                                {
                                    pi = new ProcessListBoxItem(split2[0], split2[0]);
                                }
                                listBoxApplications.Items.Add(pi);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    oReader.Close();
                }
            }
            catch (Exception)
            {
            }
            // After Clear nothing is selected, so Run is hidden until a selection is made.
            coloredButtonRun.Visible = listBoxApplications.SelectedIndex > -1;
        }

        /// <summary>
        /// Order matters here. The list is filled and item 0 selected, which raises
        /// SelectedIndexChanged and so StopProgress, before the countdown is started at the end;
        /// starting it earlier would cancel it at once.
        /// </summary>
        private void FormApplicationSelector_Load(object sender, EventArgs e)
        {
            try
            {
                // A failure of this OS_Access call is only reported in a message box; loading
                // carries on.
                OS_Access.StartAnyDesk();
            }
            catch
            {
                MessageBox.Show("Unable to control AnyDesk for Remote access", "AlleLia");
            }
            RefreshListBox();

            this.Width = 800;
            this.Height = 600;

            listBoxApplications.Width = 800;
            if (listBoxApplications.Items.Count > 0)
            {
                listBoxApplications.SelectedIndex = 0;
            }

            #region Finding versions of new software ad bootup, and current software and bootup
            //
            // Loader file, to compare software version
            //
            string targetLoaderFile = Path.Combine(PRIMARY_DEVICE, @"MILEDEXUpdate\Loader_Rennodex.exe");

            //
            // Bootup file, to compare software version
            //
            string targetBootupFile = Path.Combine(PRIMARY_DEVICE, @"Bootup\Bootup.exe");
            //
            // Currently installed loader file
            //
            string currentLoaderFile = LOADER_RENNODEX;

            //
            // Currently installed bootup file
            //
            string currentBootupFile = BOOTUP_APPLICATION_DESTINATION_FILE;

            //
            // Test target version
            //
            if (File.Exists(targetLoaderFile))
            {
                // FileVersion is read from the version resource of the loader on the drive; the
                // field keeps "Unknown" if this branch is skipped.
                FileVersionInfo m_InfoObj = FileVersionInfo.GetVersionInfo(targetLoaderFile);
                targetVersion = m_InfoObj.FileVersion;
                lblSoftwareVersion.Text = "To version " + targetVersion;
            }
            else
            {
                lblSoftwareVersion.Text = "";
                // With no loader on the drive there is nothing to offer, so the Update button is
                // disabled.
                coloredButtonRefresh.Enabled = false;
            }
            //
            // Test target bootup version
            //
            if (File.Exists(targetBootupFile))
            {
                FileVersionInfo m_InfoObj = FileVersionInfo.GetVersionInfo(targetBootupFile);
                targetBootup = m_InfoObj.FileVersion;
                lblBootup.Text = "To " + targetBootup;
            }
            else
            {
                lblBootup.Text = "";
                btnUpdateBootup.Enabled = false;
            }
            //
            // Test current version
            //
            if (File.Exists(currentLoaderFile))
            {
                FileVersionInfo m_InfoObj = FileVersionInfo.GetVersionInfo(currentLoaderFile);
                currentVersion = m_InfoObj.FileVersion;
                lblCurrentSoftwareVersion.Text = "From version " + currentVersion;
            }
            else
            {
                lblCurrentSoftwareVersion.Text = "New installation";
                // With no installed loader the Update button is relabelled "Install".
                coloredButtonRefresh.Text = "Install";
            }
            //
            // Test current bootup version
            //
            if (File.Exists(currentBootupFile))
            {
                FileVersionInfo m_InfoObj = FileVersionInfo.GetVersionInfo(currentBootupFile);
                currentBootup = m_InfoObj.FileVersion;
                // A plain string comparison: if the drive has no bootup, targetBootup is still
                // "Unknown" and any real installed version counts as different.
                if (targetBootup != currentBootup)
                {
                    lblCurrentBootupVersion.Text = "From " + currentBootup;
                }
                else
                {
                    lblCurrentBootupVersion.Text = "Updated";
                    // When the versions match, the "From ..." label is reused to show the shared
                    // version.
                    lblBootup.Text = currentBootup;
                }
            }
            else
            {
                lblCurrentBootupVersion.Text = "New installation";
                coloredButtonRefresh.Text = "Install";
            }
            #endregion

            // The loader button needs the installed loader and the bootup button needs the bootup
            // on the drive, each checked when the form loads.
            btnStartRENNODEX.Enabled = File.Exists(LOADER_RENNODEX);
            btnUpdateBootup.Visible = File.Exists(BOOTUP_APPLICATION_SOURCE);

            progressBar1.Visible = timer1.Enabled = true; // the auto-run countdown (timer1_Tick); any touch stops it
            this.BringToFront();
        }
        /// <summary>
        /// Replaces every attribute of an existing directory with Directory, plus Hidden if
        /// requested, and returns false without changes when the directory is missing.
        /// </summary>
        private bool SetDirectoryAttribute(string dir, bool hidden)
        {
            if (Directory.Exists(dir))
            {
                DirectoryInfo di = new DirectoryInfo(dir);
                if (hidden)
                {
                    di.Attributes = FileAttributes.Hidden | FileAttributes.Directory;
                }
                else
                {
                    di.Attributes = FileAttributes.Directory;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Starts the installed bootup with the argument "NoAlternate". The finally block closes
        /// the form and exits even when the bootup is missing, after the message, and also if the
        /// start call throws.
        /// </summary>
        private void coloredButtonRefresh_Click(object sender, EventArgs e)
        {
            StopProgress();

            try
            {
                if (File.Exists(BOOTUP_APPLICATION_DESTINATION_FILE))
                {
                    //
                    // Start Bootup
                    //
                    OS_Access.CreateProcessNoWait(string.Format(@"{0}", BOOTUP_APPLICATION_DESTINATION_FILE), "NoAlternate");
                }
                else
                {
                    MessageBox.Show("Bootup application is missing", "Bootup application");
                }
            }
            finally
            {
                Close();
                System.Windows.Forms.Application.Exit();
            }
        }


        /// <summary>
        /// Cancels the auto-run for good; nothing in this form enables timer1 again.
        /// </summary>
        private void StopProgress()
        {
            timer1.Enabled = false;
            progressBar1.Visible = false;
        }
        private void listBoxApplications_SelectedIndexChanged(object sender, EventArgs e)
        {
            StopProgress();
            // Run is shown only while an entry is selected, and any selection change by the user
            // also cancels the countdown.
            coloredButtonRun.Visible = listBoxApplications.SelectedIndex > -1;
        }

        private void coloredButtonRun_Click(object sender, EventArgs e)
        {
            StopProgress();

            // With no selection this does nothing, which also covers the countdown reaching zero
            // on an empty list.
            if (listBoxApplications.SelectedIndex > -1)
            {
                (listBoxApplications.SelectedItem as ProcessListBoxItem).RunItem();
            }
        }

        private void coloredButtonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Each tick lowers TimerCount by one and sets the bar to 100 minus that, so after 100
        /// ticks the bar is at 100, the timer stops and the selection runs as if Run was pressed.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            TimerCount--;
            progressBar1.Value = 100 - TimerCount;
            if (TimerCount == 0)
            {
                timer1.Enabled = false;
                progressBar1.Visible = false;
                coloredButtonRun_Click(sender, new EventArgs());
            }
        }

        private void FormApplicationSelector_GotFocus(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Returns false for a missing file, so callers treat a missing file like a writable one.
        /// </summary>
        private bool IsFileReadonly(string file)
        {
            if (File.Exists(file))
            {
                FileInfo fi = new FileInfo(file);
                return ((fi.Attributes & FileAttributes.ReadOnly).Equals(FileAttributes.ReadOnly));
            }
            return false;
        }
        /// <summary>
        /// Overwrites the whole attribute set rather than adding flags; passing Archive therefore
        /// clears ReadOnly.
        /// </summary>
        private bool SetFileAttribute(string file, FileAttributes fa)
        {
            if (File.Exists(file))
            {
                FileInfo fi = new FileInfo(file);
                fi.Attributes = fa;
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// The bootup copy happens only when the drive holds the file. A read-only target is
        /// replaced only if the user answers Yes, and No or Cancel leave it as it is.
        /// UpdatePowerMonitor runs afterwards in every case, even when the bootup step was skipped
        /// or failed.
        /// </summary>
        private void btnUpdateBootup_Click(object sender, EventArgs e)
        {
            StopProgress();
            bool replaceFile = false;

            try
            {

                if (File.Exists(BOOTUP_APPLICATION_SOURCE))
                {
                    //
                    // Is destination Bootup file readonly
                    //
                    if (IsFileReadonly(BOOTUP_APPLICATION_DESTINATION_FILE))
                    {
                        if (MessageBox.Show("Want to update anyway", "Bootup is readonly", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1).Equals(DialogResult.Yes))
                        {
                            replaceFile = true;

                            // ReadOnly is cleared before the delete and overwrite below, which
                            // would fail on a read-only file.
                            SetFileAttribute(BOOTUP_APPLICATION_DESTINATION_FILE, FileAttributes.Archive);
                        }
                    }
                    else
                    {
                        replaceFile = true;
                    }


                    //
                    // Willing to update (either the file is new or not readonly)
                    //
                    if (replaceFile)
                    {
                        //
                        // Copy File
                        //
                        try
                        {
                            //
                            // Delete Bootup file if it exist
                            //
                            if (File.Exists(BOOTUP_APPLICATION_DESTINATION_FILE))
                            {
                                try
                                {
                                    File.Delete(BOOTUP_APPLICATION_DESTINATION_FILE);
                                }
                                catch
                                {
                                    // A failed delete is only reported; the overwrite copy below
                                    // is still tried and its own error is caught further down.
                                    MessageBox.Show("Unable to delete as file", BOOTUP_APPLICATION_DESTINATION_FILE);
                                }
                            }
                            //
                            // Create folder if it does not exist
                            //
                            if (!Directory.Exists(BOOTUP_APPLICATION_DESTINATION))
                            {
                                try
                                {
                                    Directory.CreateDirectory(BOOTUP_APPLICATION_DESTINATION);
                                }
                                catch
                                {
                                    MessageBox.Show(string.Format("Unable to create directory {0}", BOOTUP_APPLICATION_DESTINATION));
                                }
                            }
                            //
                            // Copy
                            //
                            System.IO.File.Copy(BOOTUP_APPLICATION_SOURCE, BOOTUP_APPLICATION_DESTINATION_FILE, true);
                            // The labels change only after a copy that did not throw.
                            lblBootup.Text = "Bootup updated";
                            lblCurrentBootupVersion.Text = "";
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(string.Format("Unable to update Bootup. Error = {0}", ex.ToString()));
                        }
                    }
                }
            }

            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Unexpected exception: {0}", ex.Message));
            }

            UpdatePowerMonitor();
        }

        /// <summary>
        /// Stops the running PowerMonitor first so its executable can be replaced. Then it either
        /// replaces an existing copy, asking first if it is read-only, or installs it fresh with
        /// its language folders. The finally block always starts the installed PowerMonitor again,
        /// so the old copy is restarted when the user declines or the copy fails.
        /// </summary>
        private void UpdatePowerMonitor()
        {
            bool replaceFile = false;
            try
            {
                // Close powermonitor so file can be copied
                //
                OS_Access.KillProcessByName("PowerMonitor");

                if (File.Exists(POWERMONITOR_APPLICATION_DESTINATION_FILE))
                {
                    //
                    // Is destination PowerMonitor file readonly
                    //
                    if (IsFileReadonly(POWERMONITOR_APPLICATION_DESTINATION_FILE))
                    {
                        // Same rule as the bootup: only Yes clears ReadOnly and allows the
                        // replace; any other answer leaves the old file and skips the copies.
                        if (MessageBox.Show("Want to update anyway", "PowerMonitor is readonly", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1).Equals(DialogResult.Yes))
                        {
                            replaceFile = true;

                            SetFileAttribute(POWERMONITOR_APPLICATION_DESTINATION_FILE, FileAttributes.Archive);
                        }
                    }
                    else
                    {
                        replaceFile = true;
                    }

                    //
                    // Willing to update (either the file is new or not readonly)
                    //
                    if (replaceFile)
                    {
                        //
                        // Copy File
                        //
                        try
                        {
                            //
                            // Delete powermonitor file if it exist
                            //
                            if (File.Exists(POWERMONITOR_APPLICATION_DESTINATION_FILE))
                            {
                                try
                                {
                                    // A failed delete is ignored here; the overwrite copy that
                                    // follows reports its own error.
                                    File.Delete(POWERMONITOR_APPLICATION_DESTINATION_FILE);
                                }
                                catch (Exception)
                                {
                                }
                            }
                            //
                            // Create folder if it does not exist
                            //
                            if (!Directory.Exists(POWERMONITOR_APPLICATION_DESTINATION))
                            {
                                try
                                {
                                    Directory.CreateDirectory(POWERMONITOR_APPLICATION_DESTINATION);
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show(string.Format("Unable to create directory {0}, error={1}",
                                                                  POWERMONITOR_APPLICATION_DESTINATION,
                                                                  ex.Message));
                                }
                            }
                            //
                            // Copy
                            //
                            try
                            {
                                System.IO.File.Copy(POWERMONITOR_APPLICATION_SOURCE, POWERMONITOR_APPLICATION_DESTINATION_FILE, true);
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(string.Format("Unable to copy file to {0}, error={1}",
                                                                POWERMONITOR_APPLICATION_DESTINATION_FILE,
                                                                ex.Message));
                            }
                            try
                            {
                                //
                                // Copy language files as well
                                //
                                CopyLanguageFiles(new string[] { "cs", "da", "de", "es", "fr", "it", "nl", "no", "ro", "ru", "sl", "sv", "tr" });
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(string.Format("Unable to copy PowerMonitor language files, error={0}",
                                                                ex.Message));
                            }
                            lblCurrentBootupVersion.Text = "PowerMonitor Updated";
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(string.Format("Unable to update PowerMonitor. Error = {0}", ex.ToString()));
                        }
                    }
                }
                else
                {
                    //
                    // Create folder if it does not exist
                    //
                    if (!Directory.Exists(BOOTUP_APPLICATION_DESTINATION))
                    {
                        try
                        {
                            Directory.CreateDirectory(BOOTUP_APPLICATION_DESTINATION);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(string.Format("Unable to create directory {0}, error={1}",
                                                            BOOTUP_APPLICATION_DESTINATION,
                                                            ex.Message));
                        }
                    }
                    //
                    // Copy new file
                    //
                    try
                    {
                        System.IO.File.Copy(POWERMONITOR_APPLICATION_SOURCE, POWERMONITOR_APPLICATION_DESTINATION_FILE, true);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(string.Format("Unable to copy file to {0}, error={1}",
                                                        POWERMONITOR_APPLICATION_DESTINATION_FILE,
                                                        ex.Message));
                    }
                    try
                    {
                        //
                        // Copy language files as well
                        //
                        CopyLanguageFiles(new string[] { "cs", "da", "de", "es", "fr", "it", "nl", "no", "ro", "ru", "sl", "sv", "tr" });
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(string.Format("Unable to copy PowerMonitor language files, error={0}",
                                                        ex.Message));
                    }
                    lblCurrentBootupVersion.Text = "PowerMonitor updated";
                }
            }

            catch (Exception ex)
            {
                MessageBox.Show(string.Format("UpdatePowerMonitor - Unexpected exception: {0}", ex.Message));
            }
            finally
            {
                OS_Access.CreateProcessNoWait(POWERMONITOR_APPLICATION_DESTINATION_FILE, ""); // as the other starts: no throw out of the handler
            }
        }

        /// <summary>
        /// For each code, such as "de", copies every file from the "de" folder beside the
        /// PowerMonitor source into a matching folder under the destination and overwrites existing
        /// files. Subfolders are not copied. A missing source folder makes Directory.GetFiles
        /// throw, which ends the loop and skips the codes after it.
        /// </summary>
        private void CopyLanguageFiles(string[] languageFiles)
        {
            foreach (var item in languageFiles)
            {
                string destinationFolder = Path.Combine(POWERMONITOR_APPLICATION_DESTINATION, item);
                string sourceFolder = Path.Combine(Path.GetDirectoryName(POWERMONITOR_APPLICATION_SOURCE), item);

                if (!Directory.Exists(destinationFolder))
                {
                    Directory.CreateDirectory(destinationFolder);
                }
                string[] sourceFiles = Directory.GetFiles(sourceFolder);
                StringBuilder sb = new StringBuilder();
                foreach (var file in sourceFiles)
                {
                    sb.AppendLine( file);
                }
                foreach (var file in sourceFiles)
                {
                    File.Copy(file, Path.Combine(destinationFolder, Path.GetFileName(file)), true);
                }
            }
        }

        /// <summary>
        /// Closes and exits only when CreateProcessNoWait reports success; on failure the selector
        /// stays open with a message.
        /// </summary>
        private void btnStartRENNODEX_Click(object sender, EventArgs e)
        {
            StopProgress();
            if (!OS_Access.CreateProcessNoWait(LOADER_RENNODEX, ""))
            {
                MessageBox.Show(string.Format("Application {0} not started", LOADER_RENNODEX));
            }
            else
            {
                Close();
                System.Windows.Forms.Application.Exit();
            }

        }

        /// <summary>
        /// Wired to both the form and the header label, so a touch on either cancels the auto-run.
        /// </summary>
        private void FormApplicationSelector_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            StopProgress();
        }

        /// <summary>
        /// Keeps the form at the origin; setting Location raises this event again, but the second
        /// call finds (0,0) and stops.
        /// </summary>
        private void FormApplicationSelector_LocationChanged(object sender, EventArgs e)
        {
            Point pt = new Point(0, 0);
            if (this.Location != pt)
                this.Location = pt;
        }

        /// <summary>
        /// A double-click on an entry acts as the Run button, including the cancel of the
        /// countdown.
        /// </summary>
        private void listBoxApplications_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            coloredButtonRun_Click(sender, e);
        }

        /// <summary>
        /// Raises the form again once it is first displayed; Load already called BringToFront
        /// before the window was shown.
        /// </summary>
        private void FormApplicationSelector_Shown(object sender, EventArgs e)
        {
            this.BringToFront();
        }

        /// <summary>
        /// Unlike the other buttons this does not call StopProgress, so the countdown keeps running
        /// unless the touch raised another event.
        /// </summary>
        private void btnOSK_Click(object sender, EventArgs e)
        {
            OS_Access.StartOsk();
        }
    }
}
