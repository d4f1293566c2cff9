using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using MILEDEX.Common;
using MILEDEX.Common.GUI;
using MILEDEX.OSAccess;
using MILEDEX.WinCEControls;
using UserGUI_FORSCUS;

namespace MILEDEX.UserGUI
{
    /// <summary>
    /// The service code entry (Actions, service button). FormSIP shows the same entry when the
    /// on-screen keyboard is used, and hands the code to ServiceCodeHandler here.
    /// While AccessCodeNeeded is set (ServiceCodeProtection) the entry waits for approval: the CLIA
    /// module's service code authorisation (AuthorizeCathegory.ServiceCode) opens it without one.
    /// No access code is accepted here. An approved entry takes a service command (HelpStrings), or
    /// any other code to switch to the service GUI.
    /// </summary>
    public class FormQuestion : FormWithTryAction
    {
        private FormInitial formInitial;
        public Label labelEnterCode;
        public ComboBox cboxHelp;
        private SIPTextBox textBoxCode;
        private ColoredButton coloredButtonOK;
        private ColoredButton coloredButtonCancel;
        private bool _accessCodeNeeded;

        /// <summary>
        /// The service commands, with their help text (FormSIP shows them in its help list).
        /// </summary>
        internal readonly ComboBoxHelpItem[] HelpStrings = new ComboBoxHelpItem[]
        {
            new ComboBoxHelpItem("DELETE MIGRATE", "Deletes the Migrate folder on the USB memory. Use it after a migration."),
        };

        public FormQuestion(FormInitial f)
        {
            formInitial = f;
            Text = formInitial.LocRM.GetString("strServiceCode");
            FormBorderStyle = FormBorderStyle.None;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            BackColor = Color.FromArgb(221, 221, 221);
            Font = new Font("Arial", 14F);
            labelEnterCode = new Label();
            labelEnterCode.Text = Text;
            labelEnterCode.SetBounds(40, 30, 500, 30);
            textBoxCode = new SIPTextBox();
            textBoxCode.SetBounds(40, 70, 400, 30);
            cboxHelp = new ComboBox();
            cboxHelp.DropDownStyle = ComboBoxStyle.DropDownList;
            cboxHelp.SetBounds(40, 120, 400, 30);
            cboxHelp.Items.AddRange(HelpStrings);
            cboxHelp.SelectedIndexChanged += delegate { if (cboxHelp.SelectedIndex >= 0) textBoxCode.Text = cboxHelp.SelectedItem.ToString(); };
            coloredButtonOK = NewButton("OK", KeyType.OK, 40);
            coloredButtonOK.Click += coloredButtonOK_Click;
            coloredButtonCancel = NewButton(formInitial.LocRM.GetString("strCancel"), KeyType.Cancel, 300);
            coloredButtonCancel.Click += delegate { Hide(); };
            Controls.AddRange(new Control[] { labelEnterCode, textBoxCode, cboxHelp, coloredButtonOK, coloredButtonCancel });
            _accessCodeNeeded = RennodexParameters.ServiceCodeProtection;
        }

        private ColoredButton NewButton(string text, KeyType type, int left)
        {
            ColoredButton b = new ColoredButton();
            b.Text = text;
            b.Type = type;
            b.Font = new Font("Arial", 15.75F, FontStyle.Bold);
            b.BackColor = Color.FromArgb(153, 204, 153);
            b.SetBounds(left, 400, 200, 60);
            return b;
        }

        public bool AccessCodeNeeded
        {
            get { return _accessCodeNeeded; }
            set { _accessCodeNeeded = value; }
        }

        /// <summary>
        /// Each service request starts from the protection setting again, so an approval is used once.
        /// </summary>
        public void ResetTheServiceCodeTimer()
        {
            _accessCodeNeeded = RennodexParameters.ServiceCodeProtection;
        }

        public void DoShow(bool verificationNeeded)
        {
            AccessCodeNeeded = verificationNeeded;
            labelEnterCode.Text = formInitial.LocRM.GetString(verificationNeeded ? "strAccesCode" : "strServiceCode");
            BackColor = verificationNeeded ? Color.Red : Color.FromArgb(221, 221, 221);
            cboxHelp.Visible = !verificationNeeded;
            textBoxCode.Text = "";
            formInitial.SetFormAttributes(this);
            Show();
            BringToFront();
            textBoxCode.Focus();
        }

        /// <summary>
        /// OK: switch to the service GUI. Cancel: done (a command ran, or nothing was entered). Retry:
        /// the code is not accepted; keep it for correction.
        /// </summary>
        public DialogResult ServiceCodeHandler(string code)
        {
            code = code.Trim().ToUpper();
            if (code.Length == 0)
                return DialogResult.Cancel;
            if (AccessCodeNeeded)
                return DialogResult.Retry;
            if (code == HelpStrings[0].Text)
            {
                string migrate = Path.Combine(CommonConstants.USB_STORE, "Migrate");
                if (Directory.Exists(migrate))
                    OS_Access.DeleteDirectory(migrate);
                return DialogResult.Cancel;
            }
            return DialogResult.OK;
        }

        private void coloredButtonOK_Click(object sender, EventArgs e)
        {
            DialogResult result = ServiceCodeHandler(textBoxCode.Text);
            if (result == DialogResult.Retry)
            {
                textBoxCode.SelectAll();
                textBoxCode.Focus();
                return;
            }
            Hide();
            if (result == DialogResult.OK)
            {
                // As FormSIP does: the next start shows the service GUI.
                formInitial.theIViewController.SetGUI(0);
                formInitial.theIViewController.SuspendAllWorkpackages(true);
                formInitial.theIViewController.ForceCloseDatabase();
                OS_Access.KillProcessByName("OnlineLogDisplay");
                OS_Access.KillCLIA();
                OS_Access.RestartThis(0);
            }
        }

        /// <summary>
        /// Moves the CLIA logs (MoveCLIAAt) into the SD card's backup folder under a dated name, and
        /// notes the time in the last settings.
        /// </summary>
        public void MoveCliaLogFiles()
        {
            string target = FormInitial.GetStoragePath(PatientDataDeviceEnum.SDCard, true);
            if (!Directory.Exists(target))
                return;
            foreach (string name in new string[] { "CLIALog.txt", ConstantsAndDirectives.CLIAControlLogName })
            {
                string source = Path.Combine(ConstantsAndDirectives.cliaDirectory, name);
                if (File.Exists(source))
                    File.Move(source, Path.Combine(target, DateTime.Now.ToString("yyyyMMdd_HHmm_") + name));
            }
            FormPatient.LastSettings.LastMoveCLIATime = DateTime.Now;
            formInitial.formPatient.WriteSettings(false);
        }
    }
}
