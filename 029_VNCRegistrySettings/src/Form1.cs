/*
 * Edits a device's settings: identity values under the Ident registry key, the hosts-file line for
 * the web-service host, the remote-access start flag, and the FTP server's user list and login
 * options. Form1_Load fills the controls from the registry and the hosts file, and
 * btnExecute_Click writes the identity values, hosts line and StartWinVNC flag back in one pass.
 * FTP changes are written to the registry as soon as they are made. They also turn
 * btnSaveToRegistry red and enabled until it restarts the FTP service. Registry host-key and
 * address-conversion helpers are internal, so other classes in the assembly can call them. The
 * form keeps itself pinned at the top-left corner.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using MILEDEX.Common;
using MILEDEX.OSAccess;
using Microsoft.Win32;
using System.IO;

namespace VNCRegistrySettings
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// The *_FROM_ROOT and IDENT/FTP paths include the hive and suit the static
        /// Registry.GetValue/SetValue calls. The *_SUBKEY paths are relative to
        /// Registry.CurrentUser. Registry key names are case-insensitive, so "System" and "SYSTEM"
        /// reach the same key.
        /// </summary>
        internal const  string HOSTS_KEY_FROM_ROOT = @"HKEY_CURRENT_USER\System\Comm\Tcpip\Hosts";
        const string CMAWEBSERVICES_KEY_FROM_ROOT = @"HKEY_CURRENT_USER\System\Comm\Tcpip\Hosts\cmawebservices";
        internal  const string HOSTS_SUBKEY = @"SYSTEM\Comm\Tcpip\Hosts";
        const string CMAWEBSERVICES_SUBKEY = @"\Comm\Tcpip\Hosts\cmawebservices";
        const string IDENT_KEY = @"HKEY_CURRENT_USER\SYSTEM\Ident";
        const string FTP_KEY = @"HKEY_CURRENT_USER\SYSTEM\Comm\FTPD";
        const string DEFAULT_MOBIUS_USER = "Mobius";
        const string DEFAULT_MOBIUS_PASSWORD = "<default-ftp-password>";
        /// <summary>
        /// The trailing backslash lets btnDelete_Click append a user name directly to form the
        /// account subkey path.
        /// </summary>
        const string USER_ACCOUNTS_KEY = @"SYSTEM\Comm\Security\UserAccounts\";
        /// <summary>
        /// SetIPtoHostsFile reads and rewrites this whole file, and GetIPfromHostsFile scans it.
        /// Any line containing WEB_SERVICE counts as the entry for that host.
        /// </summary>
        const string HOSTS_FILE = @"C:\Windows\System32\drivers\etc\hosts";
        const string WEB_SERVICE = "cmawebservices";
        /// <summary>
        /// Used by the Default button, and put in place of an empty address when a commented-out
        /// hosts line is written.
        /// </summary>
        const string DEFAULT_IP = "10.140.98.2";

        public Form1()
        {
            InitializeComponent();
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            // Convert.ToString turns a null result from a missing key into an empty string. The
            // text box always gets the current machine name, so saving writes that name unless the
            // user edits it.
            string n = Convert.ToString(Registry.GetValue(IDENT_KEY, "Name", ""));
            tboxTNumber.Text = Environment.MachineName;
            if (n != tboxTNumber.Text)
            {
                MILEDEX.Common.FormYesNo.ShowDialog(string.Format("Machine name changed from {0} to {1}", n, tboxTNumber.Text), "AlleLia");
            }
            string d = Convert.ToString(Registry.GetValue(IDENT_KEY, "Desc", ""));
            string c = Convert.ToString(Registry.GetValue(IDENT_KEY, "Cannula", ""));
            // A Cannula value that is neither Screw nor Snap leaves both buttons unchecked.
            // btnExecute_Click then stores Screw, because it tests only for Snap.
            if (c.Equals("Screw"))
            {
                rbScrewType.Checked = true;
            }
            else if (c.Equals("Snap"))
            {
                rbSnapType.Checked = true;
            }
            // Setting Checked raises rbRENNODEX_CheckedChanged, which re-evaluates
            // btnExecute.Enabled. The earlier TextChanged from setting the machine name ran before
            // any device radio was checked.
            if (d == "RENNODEX")
            {
                rbRENNODEX.Checked = true;
            }
            if (d == "AlleLia")
            {
                rbAlleLia.Checked = true;
            }
            tbMainBoard.Text = Convert.ToString(Registry.GetValue(IDENT_KEY, "MainBoard", ""));
            tbDetector.Text = Convert.ToString(Registry.GetValue(IDENT_KEY, "Detector", ""));
            tbCell.Text = Convert.ToString(Registry.GetValue(IDENT_KEY, "Cell", ""));
            GetExternalDatabaseKey();
            // A non-empty result means an active line was found. Lines starting with '#' are never
            // returned, so a commented-out entry leaves the checkbox clear and the panel hidden.
            string e1 = GetExternalDatabaseIP();
            if (e1 != "")
            {
                cbExternalDatabase.Checked = true;
                pnlExternalDatabase.Visible = true;
                tbIPAddress.Text = e1;
            }
            else
            {
                cbExternalDatabase.Checked = false;
                pnlExternalDatabase.Visible = false;
                tbIPAddress.Text = "";
            }
            // The default of 1 applies when the value is missing, so remote access shows as
            // allowed on first run. A null from a missing key converts to false.
            cboxAllowRemote.Checked = Convert.ToBoolean(Registry.GetValue(@"HKEY_CURRENT_USER\System\Ident", "StartWinVNC", 1));
            tboxTNumber.Focus();
            tboxTNumber.SelectAll();
            lboxFTPUsers.Items.Clear();
            // A missing value returns the empty-string default, which Split turns into one empty
            // entry that is added to the list.
            object o = Registry.GetValue(FTP_KEY, "UserList", "");
            if (o != null)
            {
                string[] nArray = o.ToString().Split(new char[] { ';' });
                foreach (string user in nArray)
                {
                    lboxFTPUsers.Items.Add(user);
                    // Compared case-insensitively, so "MOBIUS" or "mobius" also disables Add
                    // Default.
                    if (user.ToUpper().Equals(DEFAULT_MOBIUS_USER.ToUpper()))
                    {
                        btnAddDefault.Enabled = false;
                    }
                }
            }
            object i = Registry.GetValue(FTP_KEY, "AllowAnonymous", 0);
            if (i != null)
            {
                cboxAllowAnonymousLogin.Checked = int.Parse(i.ToString()) > 0;
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// With keepKey, CreateSubKey opens or creates the Hosts key and the host key, and ipaddr
        /// is written as binary only when aValue is non-null, so an existing value survives a null.
        /// Without keepKey, the host key and everything below it are deleted. Path.Combine joins
        /// with a backslash, giving HOSTS_SUBKEY\host.
        /// </summary>
        internal void SetHostKey(string host, bool keepKey, byte[] aValue)
        {
            string subkey = System.IO.Path.Combine(HOSTS_SUBKEY, host);
            if (keepKey)
            {
                Registry.CurrentUser.CreateSubKey(HOSTS_SUBKEY);
                Registry.CurrentUser.CreateSubKey(subkey);
                RegistryKey key = Registry.CurrentUser.OpenSubKey(subkey, true);
                if (aValue != null)
                {
                    key.SetValue("ipaddr", aValue, RegistryValueKind.Binary);
                }
                key.Close();
            }
            else
            {
                RegistryKey FromRootKey = Registry.CurrentUser.OpenSubKey(HOSTS_SUBKEY, true);
                FromRootKey.DeleteSubKeyTree(host);
                FromRootKey.Close();
            }
        }

        /// <summary>
        /// Writes to the hosts file only when the external database box is checked and an address
        /// is entered.
        /// </summary>
        private void SetExternalDatabaseKey(bool keepKey, byte[] aValue)
        {
            if (cbExternalDatabase.Checked && tbIPAddress.Text != "")
            {
                SetIPtoHostsFile(tbIPAddress.Text);
            }
        }

        /// <summary>
        /// Active/inactive is decided from the checkbox and tbIPAddress, not from the ip argument.
        /// Example: box unchecked and ip empty writes "#", a tab, DEFAULT_IP, two tabs, then the
        /// host name.
        /// </summary>
        internal bool SetIPtoHostsFile(string ip)
        {
            bool notactive = false;
            if (!cbExternalDatabase.Checked || tbIPAddress.Text.Equals(""))
            {
                notactive = true;
            }
            bool ipWritten = false;
            // Copied into a List so that a missing entry can be appended before the file is
            // written back.
            string[] hosts = System.IO.File.ReadAllLines(HOSTS_FILE);
            List<string> miledexHosts = new List<string>();
            for (int i = 0; i < hosts.Length; i++)
            {
                miledexHosts.Add(hosts[i]);
            }
            // Only the first line containing WEB_SERVICE is replaced; the loop breaks after it and
            // later matching lines stay as they are. Replaced lines use two tabs before the host
            // name and appended lines use one. GetIPfromHostsFile reads both forms, because it
            // splits on tabs.
            for (int i = 0; miledexHosts.Count > i; i++)
            {
                if (miledexHosts[i].Contains(WEB_SERVICE))
                {
                    if (notactive)
                    {
                        if (ip.Equals(""))
                        {
                            ip = DEFAULT_IP;
                        }
                        miledexHosts[i] = "#" + "\t" + ip + "\t\tcmawebservices";//IP commented out
                    }
                    else
                    {
                        miledexHosts[i] = "\t" + ip + "\t\tcmawebservices";//IP used
                    }
                    ipWritten = true;
                }
                if (ipWritten)
                {
                    break;
                }
            }
            if (!ipWritten)
            {
                if (notactive)
                {
                    if (ip.Equals(""))
                    {
                        ip = DEFAULT_IP;
                    }
                    miledexHosts.Add("#" + "\t" + ip + "\t" + "cmawebservices");//IP commented out
                }
                else
                {
                    miledexHosts.Add( "\t" + ip + "\t" + "cmawebservices");//add IP
                }
            }
            // Rewrites the entire file. Read or write exceptions propagate; btnExecute_Click
            // catches them and shows the message. When the method returns, it returns true.
            System.IO.File.WriteAllLines(HOSTS_FILE, miledexHosts.ToArray());
            return true;
        }
        internal string GetIPfromHostsFile(string host)
        {
            string ip = "";
            try
            {
                using (var fileStream = File.OpenRead(HOSTS_FILE))
                using (var streamReader = new StreamReader(fileStream, Encoding.UTF8, true, 128))
                {
                    String line;
                    while ((line = streamReader.ReadLine()) != null)
                    {
                        if (line.Contains(WEB_SERVICE))
                        {
                            string[] s = line.Split(new char[] { '\t' });
                            for (int i = 0; i < s.Length; i++)
                            {
                                if (s[i].Contains("."))
                                {
                                    if (s[0].Equals(""))
                                    {
                                        ip = s[i];
                                        return ip;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return ip;
        }
        /// <summary>
        /// Returns null when the host key is missing (the null key throws and is caught), when
        /// ipaddr is missing, or when ipaddr is not binary.
        /// </summary>
        internal byte[] GetHostIP(string host)
        {
            byte[] aValue;
            try
            {
                string subkey = System.IO.Path.Combine(HOSTS_SUBKEY, host);
                RegistryKey hKey = Registry.CurrentUser.OpenSubKey(subkey, true);
                aValue = (byte[])hKey.GetValue("ipaddr");
                hKey.Close();
            }
            catch
            {
                return null;
            }
            return aValue;
        }
        private byte[] GetExternalDatabaseKey()
        {
            return GetHostIP("cmawebservices");
        }

        private string GetExternalDatabaseIP()
        {
            return GetIPfromHostsFile("cmawebservices");
        }

        /// <summary>
        /// Splits on space, comma and dot into at most four bytes: "1,2,3,4" gives {1,2,3,4}. Fewer
        /// tokens leave trailing zeros. A fifth token overruns the array, and a value over 255, a
        /// non-number or an empty token (as in "1, 2") fails to parse; each of these returns null.
        /// </summary>
        internal byte[] FromDecimalTByteArray(string text)
        {
            text = text.Trim();
            string[] token = text.Split(new char[] { ' ', ',', '.' });
            byte[] aValue = new byte[4];
            try
            {
                int j = 0;
                foreach (string t in token)
                {
                    aValue[j++] = byte.Parse(t);
                }
                return aValue;
            }
            catch
            {
                return null;
            }
        }

        internal string FromByteArrayToDecimalString(byte[] aByteArray)
        {
            string s = "";
            foreach (byte b in aByteArray)
            {
                s = s + (b.ToString() + ".");
            }
            s = s.TrimEnd(new char[] { '.' });
            return s;
        }

        /// <summary>
        /// The registry writes are not wrapped, so a failure there stops before the hosts file is
        /// touched. A hosts-file failure is reported, but StartWinVNC is still written afterwards.
        /// </summary>
        private void btnExecute_Click(object sender, EventArgs e)
        {
            Registry.SetValue(IDENT_KEY, "Name", tboxTNumber.Text, RegistryValueKind.String);
            Registry.SetValue(IDENT_KEY, "OrigName", "AlleLia NG", RegistryValueKind.String);
            if (rbAlleLia.Checked)
            {
                Registry.SetValue(IDENT_KEY, "Desc", "AlleLia", RegistryValueKind.String);
            }
            else
            {
                // Any state other than AlleLia checked is stored as RENNODEX.
                Registry.SetValue(IDENT_KEY, "Desc", "RENNODEX", RegistryValueKind.String);
            }
            // Screw is stored unless Snap is checked, including when neither is checked.
            if (rbSnapType.Checked)
            {
                Registry.SetValue(IDENT_KEY, "Cannula", "Snap", RegistryValueKind.String);
            }
            else
            {
                Registry.SetValue(IDENT_KEY, "Cannula", "Screw", RegistryValueKind.String);
            }
            Registry.SetValue(IDENT_KEY, "MainBoard", tbMainBoard.Text, RegistryValueKind.String);
            Registry.SetValue(IDENT_KEY, "Detector", tbDetector.Text, RegistryValueKind.String);
            Registry.SetValue(IDENT_KEY, "Cell", tbCell.Text, RegistryValueKind.String);


            try
            {
                SetIPtoHostsFile(tbIPAddress.Text);
            }
            catch (Exception ex)
            {
                MILEDEX.Common.FormYesNo.ShowDialog(string.Format("Failed to update hosts file: {0}", ex.Message));
            }
            if (cboxAllowRemote.Checked)
            {
                Registry.SetValue(@"HKEY_CURRENT_USER\System\Ident", "StartWinVNC", 1, RegistryValueKind.DWord);
            }
            else
            {
                Registry.SetValue(@"HKEY_CURRENT_USER\System\Ident", "StartWinVNC", 0, RegistryValueKind.DWord);
            }
            btnClose.Enabled = true;
            label1.Visible = true;
            label1.Text = "Registry updated for remote control";
        }

        private void tboxTNumber_TextChanged(object sender, EventArgs e)
        {
            btnExecute.Enabled = TimeToShowStartButton();
        }

        /// <summary>
        /// Needs more than 8 characters and one device radio checked. For example, a 9-character
        /// name with neither radio checked keeps Set disabled. The box starts with "T", so it
        /// always begins disabled.
        /// </summary>
        private bool TimeToShowStartButton()
        {
            return tboxTNumber.Text.Length> 8 && (rbRENNODEX.Checked || rbAlleLia.Checked);
        }

        private void tboxTNumber_GotFocus(object sender, EventArgs e)
        {

        }

        private void tboxTNumber_LostFocus(object sender, EventArgs e)
        {

        }

        private void rbRENNODEX_CheckedChanged(object sender, EventArgs e)
        {
            btnExecute.Enabled = TimeToShowStartButton();
        }

        private void cbExternalDatabase_Click(object sender, EventArgs e)
        {
            pnlExternalDatabase.Visible = cbExternalDatabase.Checked;
        }

        private void btnDefaultIPAddress_Click(object sender, EventArgs e)
        {
            tbIPAddress.Text = DEFAULT_IP;
        }

        private void transparentLabel2_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Only checking reveals the password. The timer (3000 ms in the designer) masks it again
        /// and clears the box, so unchecking by hand does nothing.
        /// </summary>
        private void cboxViewPassword_Click(object sender, EventArgs e)
        {
            if (cboxViewPassword.Checked)
            {
                tboxPassword.PasswordChar = '\0';
                timerViewPassword.Enabled = true;
            }
        }

        /// <summary>
        /// Disables itself first, so the reveal ends after a single tick.
        /// </summary>
        private void timerViewPassword_Tick(object sender, EventArgs e)
        {
            timerViewPassword.Enabled = false;
            cboxViewPassword.Checked = false;
            tboxPassword.PasswordChar = '*';
        }

        /// <summary>
        /// Only reachable when the text is longer than 4 characters, since TextChanged and
        /// Validating gate the button. A successful set marks the FTP service as needing a restart.
        /// </summary>
        private void btnSetPassword_Click(object sender, EventArgs e)
        {
            if (lboxFTPUsers.SelectedIndex > -1)
            {
                if (OS_Access.SetFTPPassword(lboxFTPUsers.SelectedItem.ToString(), tboxPassword.Text))
                {
                    SetSaveToRegistryButton(true);
                    MILEDEX.Common.FormYesNo.ShowDialog(string.Format("Password successfully set for {0}", lboxFTPUsers.SelectedItem.ToString()));
                }
                else
                {
                    MILEDEX.Common.FormYesNo.ShowDialog(string.Format("Failed to set password {0}", lboxFTPUsers.SelectedItem.ToString()));
                }
            }
        }

        private void tboxPassword_Validating(object sender, CancelEventArgs e)
        {
            btnSetPassword.Enabled = tboxPassword.Text.Length > 4;
        }
        private void lboxFTPUsers_GotFocus(object sender, EventArgs e)
        {

        }

        private void tboxPassword_GotFocus(object sender, EventArgs e)
        {

        }

        private void tboxPassword_LostFocus(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Red and enabled signals FTP changes not yet applied. Passing false restores the form's
        /// back colour and disables the button.
        /// </summary>
        private void SetSaveToRegistryButton(bool activate)
        {
            if (activate)
            {
                btnSaveToRegistry.BackColor = Color.Red;
            }
            else
            {
                btnSaveToRegistry.BackColor = this.BackColor;
            }
            btnSaveToRegistry.Enabled = activate;
        }

        /// <summary>
        /// Each existing item is followed by ';' and the new name goes last: items A, B plus C give
        /// "A;B;C". The registry is written at once; only the service restart waits for Save to
        /// Registry. Clearing the text box raises TextChanged, which disables Add again.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            string users = "";
            foreach (object o in lboxFTPUsers.Items)
            {
                users += (o.ToString() + ";");
            }
            users += tboxAddUser.Text;
            lboxFTPUsers.Items.Add(tboxAddUser.Text);
            Registry.SetValue(FTP_KEY, "UserList", users);
            tboxAddUser.Text = "";
            SetSaveToRegistryButton(true);
        }

        /// <summary>
        /// The list is rebuilt with a leading ';' and then stripped: remaining B, C give ";B;C" and
        /// then "B;C". An empty list writes "". The account subkey is deleted with
        /// throwOnMissingSubKey false, and any other error is swallowed, so the list update is kept
        /// either way.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (lboxFTPUsers.SelectedIndex > -1)
            {
                if (MILEDEX.Common.FormYesNo.ShowDialog(string.Format("Really want to delete FTP user {0}", lboxFTPUsers.SelectedItem.ToString()), "Delete FTP User", MessageBoxButtons.YesNoCancel, MILEDEX.Common.LabelType.QuestionMark) == DialogResult.Yes)
                {
                    string user = lboxFTPUsers.SelectedItem.ToString();
                    if (user.ToUpper().Equals(DEFAULT_MOBIUS_USER.ToUpper()))
                    {
                        btnAddDefault.Enabled = true;
                    }
                    lboxFTPUsers.Items.Remove(lboxFTPUsers.SelectedItem);
                    string users = "";
                    foreach (object o in lboxFTPUsers.Items)
                    {
                        users += ";" + o.ToString();
                    }
                    if (users.Length > 1 && users.Substring(0, 1).Equals(";"))
                    {
                        users = users.Remove(0, 1);
                    }
                    Registry.SetValue(FTP_KEY, "UserList", users);
                    try
                    {
                        Registry.CurrentUser.DeleteSubKey(USER_ACCOUNTS_KEY + user, false);
                    }
                    catch
                    {

                    }
                    SetSaveToRegistryButton(true);
                }
            }
        }

        /// <summary>
        /// Any selection change clears the password, and the password box is usable only while a
        /// user is selected.
        /// </summary>
        private void lboxFTPUsers_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnDelete.Enabled = lboxFTPUsers.SelectedIndex > -1;
            tboxPassword.Enabled = lboxFTPUsers.SelectedIndex > -1;
            tboxPassword.Text = "";
        }

        /// <summary>
        /// Add requires at least 2 characters and a name not already listed, compared
        /// case-insensitively.
        /// </summary>
        private void tboxAddUser_TextChanged(object sender, EventArgs e)
        {
            btnAdd.Enabled = tboxAddUser.Text.Length > 1;
            foreach (object o in lboxFTPUsers.Items)
            {
                if (o.ToString().ToUpper().Equals(tboxAddUser.Text.ToUpper()))
                {
                    btnAdd.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Set needs more than 4 characters; the reveal option needs at least one.
        /// </summary>
        private void tboxPassword_TextChanged(object sender, EventArgs e)
        {
            btnSetPassword.Enabled = tboxPassword.Text.Length > 4;
            cboxViewPassword.Enabled = tboxPassword.Text.Length > 0;
        }

        /// <summary>
        /// btnAdd_Click is called directly, so it runs even though the button state is not checked.
        /// It adds the user and clears the text box before the password is set. The result of
        /// SetFTPPassword is not checked.
        /// </summary>
        private void btnAddDefault_Click(object sender, EventArgs e)
        {
            tboxAddUser.Text = DEFAULT_MOBIUS_USER;
            btnAdd_Click(sender, e);
            OS_Access.SetFTPPassword(DEFAULT_MOBIUS_USER, DEFAULT_MOBIUS_PASSWORD);
            btnAddDefault.Enabled = false;
            SetSaveToRegistryButton(true);
        }

        /// <summary>
        /// Stops and then starts the FTP service through OS_Access after the registry changes, then
        /// clears the pending-changes marker.
        /// </summary>
        private void btnSaveToRegistry_Click(object sender, EventArgs e)
        {
            OS_Access.StopFTP();
            OS_Access.StartFTP();
            SetSaveToRegistryButton(false);
        }

        /// <summary>
        /// The four values are set as a group: allowing anonymous login also allows anonymous
        /// upload and virtual roots and turns authentication off, and the reverse for false.
        /// </summary>
        private void SetAnonymousLogin(bool anonymousLogin)
        {
            if (anonymousLogin)
            {
                Registry.SetValue(FTP_KEY, "AllowAnonymous", 1, RegistryValueKind.DWord);
                Registry.SetValue(FTP_KEY, "AllowAnonymousUpload", 1, RegistryValueKind.DWord);
                Registry.SetValue(FTP_KEY, "UseAuthentication", 0, RegistryValueKind.DWord);
                Registry.SetValue(FTP_KEY, "AllowAnonymousVroots", 1, RegistryValueKind.DWord);
            }
            else
            {
                Registry.SetValue(FTP_KEY, "AllowAnonymous", 0, RegistryValueKind.DWord);
                Registry.SetValue(FTP_KEY, "AllowAnonymousUpload", 0, RegistryValueKind.DWord);
                Registry.SetValue(FTP_KEY, "UseAuthentication", 1, RegistryValueKind.DWord);
                Registry.SetValue(FTP_KEY, "AllowAnonymousVroots", 0, RegistryValueKind.DWord);
            }
            SetSaveToRegistryButton(true);
        }

        /// <summary>
        /// Checked already holds the new state when Click is raised, so the registry follows the
        /// box.
        /// </summary>
        private void cboxAllowAnonymousLogin_Click(object sender, EventArgs e)
        {
            SetAnonymousLogin(cboxAllowAnonymousLogin.Checked);
        }

        /// <summary>
        /// Passes this form to FormHosts; ShowDialog blocks until that form closes.
        /// </summary>
        private void btnHosts_Click(object sender, EventArgs e)
        {
            FormHosts fHosts = new FormHosts(this);
            fHosts.ShowDialog();
        }

        private void btnRestart_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Pins the form at (0,0). Resetting Location raises this event again, but the second call
        /// finds the point equal and stops.
        /// </summary>
        private void Form1_LocationChanged(object sender, EventArgs e)
        {
            Point p = new Point(0, 0);
            if (this.Location != p)
            {
                this.Location = p;
            }
        }

        /// <summary>
        /// Highlights the focused box in yellow and opens the on-screen keyboard; tbox_Leave
        /// reverses both.
        /// </summary>
        private void tbox_Enter(object sender, EventArgs e)
        {
            (sender as TextBox).BackColor = Color.Yellow;
            OS_Access.StartOsk();
        }

        private void tbox_Leave(object sender, EventArgs e)
        {
            (sender as TextBox).BackColor = SystemColors.Window;
            OS_Access.StopOsk();
        }

        /// <summary>
        /// Tapping a box that already has focus raises no Enter, so Click opens the keyboard again.
        /// </summary>
        private void tbox_Click(object sender, EventArgs e)
        {
            OS_Access.StartOsk();
        }
    }
}
