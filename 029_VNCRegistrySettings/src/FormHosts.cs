/*
 * Lets a user view and edit hosts entries in two places: the text hosts file, loaded line by line
 * into a list box, and per-host subkeys under SYSTEM\Comm\Tcpip\Hosts in the local machine
 * registry, whose "ipaddr" value holds the address as a byte array. The first load copies the
 * hosts file to a backup, which Restore Original later copies back. The list box is the working
 * copy: Add Defaults and Delete Selected change only the list, and Save Hosts file writes every
 * list line back to the file after making a .bak copy. Add, Update and Delete Host write the
 * registry, then mirror the change into the list as "name|ip" items and re-sort it.
 */
namespace VNCRegistrySettings
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using MILEDEX.WinCEControls;
    using MILEDEX.Common;
    using Microsoft.Win32;

    /// <summary>
    /// Shows and edits the hosts file entries.
    /// </summary>
    public class FormHosts : Form
    {
        private Form1 theMainForm;
        /// <summary>
        /// Filled on each load with up to 10 "\tIP\tname" strings taken from the hosts file; lines
        /// past the tenth are skipped, and slots from an earlier load are not cleared first.
        /// </summary>
        private string[] hostsInFile = new string[10];
        private string hostsFile = @"C:\Windows\System32\drivers\etc\hosts";
        /// <summary>
        /// Created once, on the first load that finds it absent; its existence also decides whether
        /// the Restore Original button is enabled.
        /// </summary>
        private string hostsFileOriginal = @"C:\Windows\System32\drivers\etc\hostsOriginalFile";
        /// <summary>
        /// Registry handles shared by the handlers; each handler opens them again before use rather
        /// than relying on an earlier call.
        /// </summary>
        private RegistryKey hostsInRegistry;
        private RegistryKey aHostKey;
        private System.ComponentModel.IContainer components = null;

        public FormHosts(Form1 mainForm)
        {
            InitializeComponent();

            this.theMainForm = mainForm;

        }

        private void btnClose_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private string FormatHostItemString(string aHost)
        {
            // OpenSubKey returns null for a host with no subkey, so the GetValue call below needs
            // the key to exist.
            aHostKey = Registry.LocalMachine.OpenSubKey(Path.Combine(@"SYSTEM\Comm\Tcpip\Hosts", aHost));
            byte[] ipAddr = (byte[])aHostKey.GetValue("ipaddr");
            string theIPAddr = "";
            if (ipAddr != null)
            {
                foreach (byte ipH in ipAddr)
                {
                    theIPAddr += ipH.ToString() + ".";
                }
                theIPAddr = theIPAddr.TrimEnd(new char[] { '.' });
            }
            aHostKey.Close();
            return string.Format("{0}|{1}", aHost, theIPAddr);
        }

        private void FormHosts_Load(object sender, System.EventArgs e)
        {


            if (!File.Exists(this.hostsFileOriginal))
            {
                try
                {
                    File.Copy(this.hostsFile, this.hostsFileOriginal);
                    FormYesNo.ShowDialog("Hosts file backup created - " + this.hostsFileOriginal, "AlleLia");

                }
                catch (Exception exp) {
                    FormYesNo.ShowDialog(string.Format("Failed to backup hosts file. Error {0}", exp.Message), "AlleLia");
                    // Rethrown after the message, so the load stops and the list is not filled
                    // when no backup could be made.
                    throw;
                }
            }

            this.btnRestoreOriginalHostsFile.Enabled = File.Exists (this.hostsFileOriginal);
            string[] allLines = File.ReadAllLines(this.hostsFile);
            this.lboxHosts.Text = "";
            this.lboxHosts.Items.Clear();

            int hInFileIndex = 0;
            foreach (string s in allLines)
            {
                // Every line is kept, comments and blanks included, so Save writes them back
                // unchanged.
                this.lboxHosts.Items.Add(s);
                if (!s.StartsWith("#") && s.Trim().Length > 0)
                {
                    string[] splitUpLine = s.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    if (splitUpLine.Length >= 2 && hInFileIndex < this.hostsInFile.Length)
                    {
                        string ipAddress = splitUpLine[0];
                        string hostName = splitUpLine[1];
                        this.hostsInFile[hInFileIndex] = string.Format("\t{0}\t{1}", ipAddress, hostName);
                        hInFileIndex++;
                    }
                }
            }
        }

        private void btnDeleteHost_Click(object sender, System.EventArgs e)
        {
            if (this.lboxHosts.SelectedIndex > -1)
            {
                if (FormYesNo.ShowDialog(String.Format("Really want to remove host {0}", this.lboxHosts.SelectedItem), "Remove Host entry", MessageBoxButtons.YesNo, LabelType.ExclamationMark) == DialogResult.Yes)
                {
                    // open key for writing, note second 'true' parameter
                    hostsInRegistry = Registry.LocalMachine.OpenSubKey(@"SYSTEM\Comm\Tcpip\Hosts", true);
                    // The key is chosen from the name text box, not from the selected list item.
                    aHostKey = hostsInRegistry.OpenSubKey(tboxAddHostName.Text, true);
                    // Passing false means no exception is thrown when the value is already
                    // missing.
                    aHostKey.DeleteValue("ipaddr", false);
                    aHostKey.Close();
                    hostsInRegistry.Close();

                    // Removes the host's subkey together with any subkeys below it.
                    Registry.LocalMachine.DeleteSubKeyTree(Path.Combine(@"SYSTEM\Comm\Tcpip\Hosts", tboxAddHostName.Text));
                    this.lboxHosts.Items.Remove(this.lboxHosts.SelectedItem);
                    this.SortListBox();

                }
            }
        }

        private void lboxHosts_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            this.btnDeleteSelected.Enabled = this.lboxHosts.SelectedIndex > -1;
        }

        private void tboxAddHostName_TextChanged(object sender, System.EventArgs e)
        {

        }

        private void tboxAddHostName_GotFocus(object sender, System.EventArgs e)
        {
        }

        private void tboxAddHostName_LostFocus(object sender, System.EventArgs e)
        {
        }

        private void btnAddHost_Click(object sender, System.EventArgs e)
        {
            hostsInRegistry = Registry.LocalMachine.OpenSubKey(@"SYSTEM\Comm\Tcpip\Hosts", true);
            // CreateSubKey opens an existing subkey or makes a new one; it runs before the try, so
            // the outer catch does not cover it.
            aHostKey = hostsInRegistry.CreateSubKey(tboxAddHostName.Text);
            try
            {
                // key was opened successfully, can proceed.
                try
                {
                    string[] parts = tboxHostIP.Text.Split(new char[] { '.' });
                    Byte[] ipAddr = new Byte[parts.Length];
                    for (int i = 0; i < parts.Length; i++)
                    {
                        // Byte.Parse throws for text that is not a number or falls outside 0–255,
                        // such as "300", which lands in the "Failed to set IP address" catch.
                        ipAddr[i] = Byte.Parse(parts[i]);
                    }


                    // set it.
                    aHostKey.SetValue("ipaddr", ipAddr);
                    // Registry-backed items use "name|ip", unlike the "\tIP\tname" layout of file
                    // lines.
                    lboxHosts.Items.Add(String.Format("{0}|{1}", tboxAddHostName.Text, tboxHostIP.Text));
                    SortListBox();



                }
                catch
                {
                    FormYesNo.ShowDialog("Failed to set IP address");
                }

                // all done, close
                aHostKey.Close();
            }
            catch
            {
                FormYesNo.ShowDialog("Failed to open Hosts in registry");
            }
            hostsInRegistry.Close();
        }

        private void tboxHostIP_TextChanged(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Returns the index of the first non-comment item whose text ends with the name, or -1 if
        /// none does.
        /// </summary>
        private int FindListBoxItem(string name)
        {
            int result = -1;
            int xPos = 0;
            foreach (object s in lboxHosts.Items)
            {
                if (s.ToString().EndsWith(name) && !s.ToString().StartsWith("#"))
                {
                    result = xPos;
                    break;
                }
                xPos++;
            }


            return result;
        }

        private void btnUpdateHostName_Click(object sender, System.EventArgs e)
        {
            hostsInRegistry = Registry.LocalMachine.OpenSubKey(@"SYSTEM\Comm\Tcpip\Hosts", true);
            try
            {
                // If no subkey has this name, OpenSubKey returns null and the SetValue below
                // throws inside the inner catch.
                aHostKey = hostsInRegistry.OpenSubKey(tboxAddHostName.Text, true);
                // key was opened successfully, can proceed.
                try
                {
                    string[] parts = tboxHostIP.Text.Split(new char[] { '.' });
                    Byte[] ipAddr = new Byte[parts.Length];
                    for (int i = 0; i < parts.Length; i++)
                    {
                        ipAddr[i] = Byte.Parse(parts[i]);
                    }


                    // set it - will update value automatically
                    aHostKey.SetValue("ipaddr", ipAddr);
                    // Assigning -1 clears the selection, so the Remove below runs only when a
                    // matching line was found.
                    lboxHosts.SelectedIndex = FindListBoxItem(tboxAddHostName.Text);
                    if (lboxHosts.SelectedIndex > -1)
                    {
                        lboxHosts.Items.Remove(lboxHosts.SelectedItem);
                    }
                    lboxHosts.Items.Add(String.Format("{0}|{1}", tboxAddHostName.Text, tboxHostIP.Text));
                    SortListBox();
                }
                catch
                {
                    FormYesNo.ShowDialog("Failed to set IP address");
                }
                // all done, close
                aHostKey.Close();
            }
            catch
            {
                FormYesNo.ShowDialog("Failed to open Hosts in registry");
            }
            hostsInRegistry.Close();
        }

        /// <summary>
        /// Copies the items out, sorts them with the default string comparer and adds them back;
        /// every item must be a string for the foreach casts.
        /// </summary>
        private void SortListBox()
        {
            List<string> theItems = new List<string>();
            foreach (string s in lboxHosts.Items)
            {
                theItems.Add(s);
            }

            theItems.Sort();
            // Clearing the items also drops the current selection.
            lboxHosts.Items.Clear();
            foreach (string s in theItems)
            {
                lboxHosts.Items.Add(s);
            }

        }

        private void FormHosts_LocationChanged(object sender, EventArgs e)
        {
            Point target = new Point(0, 0);
            // Pins the form to the top-left corner; the comparison stops the event raised by this
            // assignment from moving it again.
            if (Location != target)
                Location = target;
        }

        private void btnAddDefaults_Click(object sender, EventArgs e)
        {
            string[] theNames = new string[] { "localhost", "localhost2", "cmawebservices" };
            string[] theIPAddr = new string[] { "127.0.0.1", "127.0.0.2", "10.140.98.2" };

            // The bound of 3 must match the length of both arrays above.
            for (int i = 0; i < 3; i++)
            {
                if (this.FindListBoxItem(theNames[i]) < 0)
                {
                    // IP first and name last, as in file lines, so FindListBoxItem finds these on
                    // a later click and no duplicates are added; nothing is written to the
                    // registry, and the file changes only on Save.
                    lboxHosts.Items.Add(String.Format("\t{1}\t{0}",theNames[i], theIPAddr[i]));
                }
            }
        }

        private void lboxHosts_Click(object sender, EventArgs e)
        {
        }

        private void btnSaveHostsFile_Click(object sender, EventArgs e)
        {
            // Builds the hosts path from the system folder instead of using the hostsFile field.
            string backupName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), @"drivers\etc\hosts");

            try
            {
                // Overwrites any earlier .bak; if the copy fails, the method returns before the
                // hosts file is rewritten.
                File.Copy(backupName, backupName + ".bak", true);
            }
            catch
            {
                FormYesNo.ShowDialog("Failed to backup hosts file");
                return;
            }
            try
            {
                // StreamWriter replaces the whole file with the list contents, one item's text per
                // line.
                using (StreamWriter outStream = new StreamWriter(backupName))
                {
                    foreach (object ob in lboxHosts.Items)
                    {
                        outStream.WriteLine(ob);
                    }
                }
                FormYesNo.ShowDialog("Hosts file updated");
            }
            catch (Exception exp)
            {
                FormYesNo.ShowDialog("Hosts file NOT updated. Exception " + exp.Message);
            }
        }

        private void btnDeleteSelected_Click(object sender, EventArgs e)
        {
            // Changes only the list; the file keeps the line until Save Hosts file is used.
            lboxHosts.Items.Remove(lboxHosts.SelectedItem);
        }

        private void btnRestoreOriginalHostsFile_Click(object sender, EventArgs e)
        {
            if (FormYesNo.ShowDialog("Really want to restore original hosts file?", "Restore hosts file", MessageBoxButtons.YesNo, LabelType.ExclamationMark) == DialogResult.Yes)
            {
                try
                {
                    // Overwrites the current hosts file with the backup made on first load.
                    File.Copy(this.hostsFileOriginal, this.hostsFile, true);
                    FormYesNo.ShowDialog("Hosts file restored");
                    // Reloads the list from the restored file; the backup already exists, so the
                    // load does not create it again.
                    this.FormHosts_Load(null, null);
                }
                catch (Exception exp)
                {
                    FormYesNo.ShowDialog("Failed to restore hosts file. Exception: " + exp.Message);
                }

            }
        }
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes designer components only on an explicit dispose, not during finalization.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// The name and IP boxes, their two labels and the Add, Update and Delete Host buttons
        /// start hidden, so at first only the title, the list and the right-hand column of buttons
        /// are visible.
        /// </summary>
        private TransparentLabel transparentLabel1;
        private ListBoxSound lboxHosts;
        private TextBox tboxAddHostName;
        private Button btnDeleteHost;
        private Button btnAddHost;
        private TextBox tboxHostIP;
        private Button btnClose;
        private TransparentLabel transparentLabel2;
        private TransparentLabel transparentLabel3;
        private Button btnUpdateHostName;
        private Button btnAddDefaults;
        private Button btnDeleteSelected;
        private Button btnSaveHostsFile;
        private Button btnRestoreOriginalHostsFile;
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tboxAddHostName = new System.Windows.Forms.TextBox();
            this.btnDeleteHost = new System.Windows.Forms.Button();
            this.btnAddHost = new System.Windows.Forms.Button();
            this.tboxHostIP = new System.Windows.Forms.TextBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnUpdateHostName = new System.Windows.Forms.Button();
            this.transparentLabel3 = new MILEDEX.WinCEControls.TransparentLabel();
            this.transparentLabel2 = new MILEDEX.WinCEControls.TransparentLabel();
            this.lboxHosts = new MILEDEX.WinCEControls.ListBoxSound();
            this.transparentLabel1 = new MILEDEX.WinCEControls.TransparentLabel();
            this.btnAddDefaults = new System.Windows.Forms.Button();
            this.btnDeleteSelected = new System.Windows.Forms.Button();
            this.btnSaveHostsFile = new System.Windows.Forms.Button();
            this.btnRestoreOriginalHostsFile = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // tboxAddHostName
            // 
            this.tboxAddHostName.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.tboxAddHostName.Location = new System.Drawing.Point(140, 358);
            this.tboxAddHostName.Name = "tboxAddHostName";
            this.tboxAddHostName.Size = new System.Drawing.Size(175, 33);
            this.tboxAddHostName.TabIndex = 11;
            this.tboxAddHostName.Visible = false;
            this.tboxAddHostName.TextChanged += new System.EventHandler(this.tboxAddHostName_TextChanged);
            this.tboxAddHostName.GotFocus += new System.EventHandler(this.tboxAddHostName_GotFocus);
            this.tboxAddHostName.LostFocus += new System.EventHandler(this.tboxAddHostName_LostFocus);
            // 
            // btnDeleteHost
            // 
            this.btnDeleteHost.Enabled = false;
            this.btnDeleteHost.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btnDeleteHost.Location = new System.Drawing.Point(63, 512);
            this.btnDeleteHost.Name = "btnDeleteHost";
            this.btnDeleteHost.Size = new System.Drawing.Size(199, 35);
            this.btnDeleteHost.TabIndex = 10;
            this.btnDeleteHost.Text = "Delete Host";
            this.btnDeleteHost.Visible = false;
            this.btnDeleteHost.Click += new System.EventHandler(this.btnDeleteHost_Click);
            // 
            // btnAddHost
            // 
            this.btnAddHost.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btnAddHost.Location = new System.Drawing.Point(63, 311);
            this.btnAddHost.Name = "btnAddHost";
            this.btnAddHost.Size = new System.Drawing.Size(199, 35);
            this.btnAddHost.TabIndex = 9;
            this.btnAddHost.Text = "Add Host Name";
            this.btnAddHost.Visible = false;
            this.btnAddHost.Click += new System.EventHandler(this.btnAddHost_Click);
            // 
            // tboxHostIP
            // 
            this.tboxHostIP.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.tboxHostIP.Location = new System.Drawing.Point(140, 396);
            this.tboxHostIP.Name = "tboxHostIP";
            this.tboxHostIP.Size = new System.Drawing.Size(175, 33);
            this.tboxHostIP.TabIndex = 12;
            this.tboxHostIP.Visible = false;
            this.tboxHostIP.TextChanged += new System.EventHandler(this.tboxHostIP_TextChanged);
            this.tboxHostIP.GotFocus += new System.EventHandler(this.tboxAddHostName_GotFocus);
            this.tboxHostIP.LostFocus += new System.EventHandler(this.tboxAddHostName_LostFocus);
            // 
            // btnClose
            // 
            this.btnClose.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btnClose.Location = new System.Drawing.Point(505, 522);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(199, 35);
            this.btnClose.TabIndex = 13;
            this.btnClose.Text = "Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnUpdateHostName
            // 
            this.btnUpdateHostName.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btnUpdateHostName.Location = new System.Drawing.Point(63, 443);
            this.btnUpdateHostName.Name = "btnUpdateHostName";
            this.btnUpdateHostName.Size = new System.Drawing.Size(199, 35);
            this.btnUpdateHostName.TabIndex = 16;
            this.btnUpdateHostName.Text = "Update Host";
            this.btnUpdateHostName.Visible = false;
            this.btnUpdateHostName.Click += new System.EventHandler(this.btnUpdateHostName_Click);
            this.btnUpdateHostName.GotFocus += new System.EventHandler(this.tboxAddHostName_GotFocus);
            this.btnUpdateHostName.LostFocus += new System.EventHandler(this.tboxAddHostName_LostFocus);
            // 
            // transparentLabel3
            // 
            this.transparentLabel3.Blink = 0;
            this.transparentLabel3.Font = new System.Drawing.Font("Arial", 16F);
            this.transparentLabel3.FrameColor = System.Drawing.Color.Black;
            this.transparentLabel3.Framed = false;
            this.transparentLabel3.Location = new System.Drawing.Point(63, 397);
            this.transparentLabel3.Name = "transparentLabel3";
            this.transparentLabel3.Size = new System.Drawing.Size(76, 31);
            this.transparentLabel3.TabIndex = 15;
            this.transparentLabel3.Text = "IP";
            this.transparentLabel3.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.transparentLabel3.Transparent = false;
            this.transparentLabel3.Visible = false;
            // 
            // transparentLabel2
            // 
            this.transparentLabel2.Blink = 0;
            this.transparentLabel2.Font = new System.Drawing.Font("Arial", 16F);
            this.transparentLabel2.FrameColor = System.Drawing.Color.Black;
            this.transparentLabel2.Framed = false;
            this.transparentLabel2.Location = new System.Drawing.Point(63, 359);
            this.transparentLabel2.Name = "transparentLabel2";
            this.transparentLabel2.Size = new System.Drawing.Size(76, 31);
            this.transparentLabel2.TabIndex = 14;
            this.transparentLabel2.Text = "Name";
            this.transparentLabel2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.transparentLabel2.Transparent = false;
            this.transparentLabel2.Visible = false;
            // 
            // lboxHosts
            // 
            this.lboxHosts.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lboxHosts.ItemHeight = 25;
            this.lboxHosts.Location = new System.Drawing.Point(20, 67);
            this.lboxHosts.Name = "lboxHosts";
            this.lboxHosts.Silent = true;
            this.lboxHosts.Size = new System.Drawing.Size(753, 229);
            this.lboxHosts.TabIndex = 2;
            this.lboxHosts.Click += new System.EventHandler(this.lboxHosts_Click);
            this.lboxHosts.SelectedIndexChanged += new System.EventHandler(this.lboxHosts_SelectedIndexChanged);
            // 
            // transparentLabel1
            // 
            this.transparentLabel1.Blink = 0;
            this.transparentLabel1.Font = new System.Drawing.Font("Arial", 16F);
            this.transparentLabel1.FrameColor = System.Drawing.Color.Black;
            this.transparentLabel1.Framed = false;
            this.transparentLabel1.Location = new System.Drawing.Point(63, 15);
            this.transparentLabel1.Name = "transparentLabel1";
            this.transparentLabel1.Size = new System.Drawing.Size(413, 31);
            this.transparentLabel1.TabIndex = 0;
            this.transparentLabel1.Text = "Hosts file entries";
            this.transparentLabel1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.transparentLabel1.Transparent = false;
            // 
            // btnAddDefaults
            // 
            this.btnAddDefaults.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btnAddDefaults.Location = new System.Drawing.Point(505, 326);
            this.btnAddDefaults.Name = "btnAddDefaults";
            this.btnAddDefaults.Size = new System.Drawing.Size(199, 35);
            this.btnAddDefaults.TabIndex = 17;
            this.btnAddDefaults.Text = "Add Defaults";
            this.btnAddDefaults.Click += new System.EventHandler(this.btnAddDefaults_Click);
            // 
            // btnDeleteSelected
            // 
            this.btnDeleteSelected.Enabled = false;
            this.btnDeleteSelected.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btnDeleteSelected.Location = new System.Drawing.Point(505, 375);
            this.btnDeleteSelected.Name = "btnDeleteSelected";
            this.btnDeleteSelected.Size = new System.Drawing.Size(199, 35);
            this.btnDeleteSelected.TabIndex = 18;
            this.btnDeleteSelected.Text = "Delete Selected";
            this.btnDeleteSelected.Click += new System.EventHandler(this.btnDeleteSelected_Click);
            // 
            // btnSaveHostsFile
            // 
            this.btnSaveHostsFile.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btnSaveHostsFile.Location = new System.Drawing.Point(505, 424);
            this.btnSaveHostsFile.Name = "btnSaveHostsFile";
            this.btnSaveHostsFile.Size = new System.Drawing.Size(199, 35);
            this.btnSaveHostsFile.TabIndex = 19;
            this.btnSaveHostsFile.Text = "Save Hosts file";
            this.btnSaveHostsFile.Click += new System.EventHandler(this.btnSaveHostsFile_Click);
            // 
            // btnRestoreOriginalHostsFile
            // 
            this.btnRestoreOriginalHostsFile.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btnRestoreOriginalHostsFile.Location = new System.Drawing.Point(505, 473);
            this.btnRestoreOriginalHostsFile.Name = "btnRestoreOriginalHostsFile";
            this.btnRestoreOriginalHostsFile.Size = new System.Drawing.Size(199, 35);
            this.btnRestoreOriginalHostsFile.TabIndex = 20;
            this.btnRestoreOriginalHostsFile.Text = "Restore Original";
            this.btnRestoreOriginalHostsFile.Click += new System.EventHandler(this.btnRestoreOriginalHostsFile_Click);
            // 
            // FormHosts
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.ControlBox = false;
            this.Controls.Add(this.btnRestoreOriginalHostsFile);
            this.Controls.Add(this.btnSaveHostsFile);
            this.Controls.Add(this.btnDeleteSelected);
            this.Controls.Add(this.btnAddDefaults);
            this.Controls.Add(this.btnUpdateHostName);
            this.Controls.Add(this.transparentLabel3);
            this.Controls.Add(this.transparentLabel2);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.tboxHostIP);
            this.Controls.Add(this.tboxAddHostName);
            this.Controls.Add(this.btnDeleteHost);
            this.Controls.Add(this.btnAddHost);
            this.Controls.Add(this.lboxHosts);
            this.Controls.Add(this.transparentLabel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormHosts";
            this.Text = "Hosts";
            this.Load += new System.EventHandler(this.FormHosts_Load);
            this.LocationChanged += new System.EventHandler(this.FormHosts_LocationChanged);
            this.GotFocus += new System.EventHandler(this.tboxAddHostName_LostFocus);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion


    }
}
