/*
 * Shows a full-screen login prompt that asks for a user name and password before a given category
 * of action is allowed, then reports the outcome to the CLIA class. The category, set through the
 * AuthorizeCathegory property, decides three things: the heading text, which remembered user name
 * is prefilled when the form gets focus, and which one is updated after a successful login. OK
 * passes the entered credentials to FormCLIA.Authorize. Success hides the form and sends the
 * authorized action, while each failure result recolors the form and shows a message. Remembered
 * names are loaded through CLIA.GetLastUser on Load and written to an ini file after every OK
 * press.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using Microsoft.WindowsCE.Forms;
using MILEDEX.WinCEControls;
using MILEDEX.WinCEControls.SIP;
using MILEDEX.OSAccess;

namespace CLIAModule
{
    public class FormAuthorize : Form
    {
        /// <summary>
        /// Starts as Administrator, but the constructor always replaces it through the property
        /// setter.
        /// </summary>
        private AuthorizeCathegory _authorizeCathegory = AuthorizeCathegory.Administrator;
        /// <summary>
        /// Background states applied by SetLabelsBackground: yellow for the idle prompt and green
        /// after a successful login. Red is for expired, locked or unauthorized accounts and for
        /// controls out of limits; orange is for a password mismatch.
        /// </summary>
        private Color Yellowish = Color.FromArgb(240, 240, 0);
        private Color Redish = Color.FromArgb(255, 64, 64);
        private Color Orangeish = Color.FromArgb(255, 176, 16);
        private Color Greenish = Color.FromArgb(64, 255, 64);
        private System.Windows.Forms.Label lblHeader;
        protected MILEDEX.WinCEControls.SIPTextBox tbUserName;
        private MILEDEX.WinCEControls.SIPTextBox tbPassword;
        private MILEDEX.WinCEControls.ColoredButton btnCancel;
        private MILEDEX.WinCEControls.ColoredButton btnOK;
        private FormCLIA formCLIA;
        public MILEDEX.WinCEControls.TransparentLabel lblMessage;
        private MILEDEX.WinCEControls.TransparentLabel lblAuthorization;
        private MILEDEX.WinCEControls.TransparentLabel lblUserName;
        private MILEDEX.WinCEControls.TransparentLabel lblPassword;
        /// <summary>
        /// Last user names, one per group of categories; several categories share one field
        /// (RunControls, Print, PrintCopy, ManageDatabase and ViewLog all use LastControlUserName).
        /// They are loaded in FormAuthorize_Load, prefilled in FormAuthorize_GotFocus, updated in
        /// btnOK_Click and written by SaveLastUsers, so a new field or category has to be handled
        /// in all four.
        /// </summary>
        public string LastControlUserName;
        public string LastNormalUserName;
        public string LastBatchUserName;
        public string LastSwitchUserName;
        public string LastEventUserName;
        public string LastAdministratorUserName;
        public string LastQAUserName;
        public string LastPatientDataPrintUserName;
        /// <summary>
        /// When true, a successful login keeps the current background and message, and
        /// SendAlleLiaAuthorizedAction receives false as its second argument.
        /// </summary>
        public bool AuthorizeForRunningControlsOnly;
        public int AnalytesCombination;
        /// <summary>
        /// A single on-screen keyboard shared by both text boxes; its TargetTextBox is switched to
        /// whichever text box gets focus.
        /// </summary>
        internal MILEDEX.WinCEControls.SIP.SipControl sip;
        /// <summary>
        /// Setting the category also rewrites the heading label, so lblAuthorization must exist
        /// before the first assignment.
        /// </summary>
        public MILEDEX.OSAccess.AuthorizeCathegory AuthorizeCathegory
        {
           get
           {
              return _authorizeCathegory;
           }
           set
           {
              _authorizeCathegory = value;
              // A category without a case keeps whatever heading text was shown before, which on a
              // fresh form is the designer's default text.
              switch (_authorizeCathegory)
              {
                 case AuthorizeCathegory.Administrator:
                    this.lblAuthorization.Text = "Administrator Authorization";
                    break;
                 case AuthorizeCathegory.RunControls:
                    this.lblAuthorization.Text = "Run Control Samples Authorization";
                    break;
                case AuthorizeCathegory.QA:
                    this.lblAuthorization.Text = "Access QA settings Authorization";
                    break;
                case AuthorizeCathegory.Print:
                    this.lblAuthorization.Text = "Access Printing settings Authorization";
                    break;
                case AuthorizeCathegory.ViewLog:
                    this.lblAuthorization.Text = "Access View CLIA log Authorization";
                    break;
                case AuthorizeCathegory.PrintPatientData:
                    this.lblAuthorization.Text = "Access Printing Authorization";
                    break;
                case AuthorizeCathegory.PrintCopy:
                    this.lblAuthorization.Text = "Access Copying Authorization";
                    break;
                case AuthorizeCathegory.ManageDatabase:
                    lblAuthorization.Text = "Access Database Authorization";
                    break;
                 case AuthorizeCathegory.RunNormalSamples:
                    this.lblAuthorization.Text = "Run Normal Samples Authorization";
                    break;
                 case AuthorizeCathegory.RunBatchSamples:
                    this.lblAuthorization.Text = "Run Batch Samples Authorization";
                    break;
                 case AuthorizeCathegory.SwitchReagent:
                 case AuthorizeCathegory.SwitchCalibrator:
                    this.lblAuthorization.Text = "Switch Reagent and Calibrator Authorization";
                    break;
                 case AuthorizeCathegory.EventLog:
                 case AuthorizeCathegory.EventBackup:
                 case AuthorizeCathegory.EventTransfer:
                    this.lblAuthorization.Text = "Events Authorization";
                    break;
                case AuthorizeCathegory.ServiceCode:
                    lblAuthorization.Text = "Service code Authorization";
                    break;
              }
           }
        }

        /// <summary>
        /// InitializeComponent must run before the property assignment because the setter writes to
        /// lblAuthorization, which is null until then.
        /// </summary>
        public FormAuthorize(MILEDEX.OSAccess.AuthorizeCathegory ac, FormCLIA aForm)
        {
            InitializeComponent();
            AuthorizeCathegory = ac;
            this.formCLIA = aForm;
        }

        #region Form Methods

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

 
        #endregion
        
        /// <summary>
        /// Builds the 800x600 borderless layout. The NextControl links chain user name to password
        /// to OK to Cancel and back to user name, and sip_Enter follows that chain. The password
        /// box reuses the user name's GotFocus handler, so either box retargets the keyboard.
        /// </summary>
        private void InitializeComponent()
        {
           System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAuthorize));
           this.lblHeader = new System.Windows.Forms.Label();
           this.sip = new MILEDEX.WinCEControls.SIP.SipControl();
           this.lblMessage = new MILEDEX.WinCEControls.TransparentLabel();
           this.btnCancel = new MILEDEX.WinCEControls.ColoredButton();
           this.btnOK = new MILEDEX.WinCEControls.ColoredButton();
           this.tbPassword = new MILEDEX.WinCEControls.SIPTextBox();
           this.tbUserName = new MILEDEX.WinCEControls.SIPTextBox();
           this.lblPassword = new MILEDEX.WinCEControls.TransparentLabel();
           this.lblUserName = new MILEDEX.WinCEControls.TransparentLabel();
           this.lblAuthorization = new MILEDEX.WinCEControls.TransparentLabel();
           this.SuspendLayout();
           // 
           // lblHeader
           // 
           this.lblHeader.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Regular);
           this.lblHeader.Location = new System.Drawing.Point(0, 0);
           this.lblHeader.Name = "lblHeader";
           this.lblHeader.Size = new System.Drawing.Size(800, 32);
           this.lblHeader.TabIndex = 10;
           this.lblHeader.Text = "AlleLia CLIA module";
           this.lblHeader.TextAlign = System.Drawing.ContentAlignment.TopCenter;
           // 
           // sip
           // 
           this.sip.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
           this.sip.BlockInvalidInputChars = true;
           this.sip.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
           this.sip.Layout = MILEDEX.WinCEControls.SIP.KeyLayout.ButtonLayout.layoutCLIA;
           this.sip.Location = new System.Drawing.Point(110, 259);
           this.sip.Name = "sip";
           this.sip.Size = new System.Drawing.Size(680, 245);
           this.sip.TabIndex = 9;
           this.sip.TabStop = false;
           this.sip.TargetTextBox = null;
           this.sip.Enter += new System.EventHandler(this.sip_Enter);
           // 
           // lblMessage
           // 
           this.lblMessage.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
           this.lblMessage.Blink = 0;
           this.lblMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular);
           this.lblMessage.FrameColor = System.Drawing.Color.Black;
           this.lblMessage.Framed = false;
           this.lblMessage.Location = new System.Drawing.Point(125, 78);
           this.lblMessage.Name = "lblMessage";
           this.lblMessage.Size = new System.Drawing.Size(544, 29);
           this.lblMessage.TabIndex = 1;
           this.lblMessage.Text = "Authorization, user name and password mismatch";
           this.lblMessage.TextAlign = System.Drawing.ContentAlignment.TopCenter;
           this.lblMessage.Transparent = false;
           this.lblMessage.Visible = false;
           // 
           // btnCancel
           // 
           this.btnCancel.BackColorControl = null;
           this.btnCancel.Blink = 0;
           this.btnCancel.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
           this.btnCancel.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Regular);
           this.btnCancel.LastControl = this.btnOK;
           this.btnCancel.Location = new System.Drawing.Point(683, 532);
           this.btnCancel.MultipleLines = false;
           this.btnCancel.Name = "btnCancel";
           this.btnCancel.NextControl = this.tbUserName;
           this.btnCancel.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.NormalImage")));
           this.btnCancel.PressedImage = null;
           this.btnCancel.RepeatKey = false;
           this.btnCancel.Size = new System.Drawing.Size(99, 33);
           this.btnCancel.TabIndex = 4;
           this.btnCancel.TabStop = false;
           this.btnCancel.Text = "Cancel";
           this.btnCancel.Transparent = true;
           this.btnCancel.Type = MILEDEX.WinCEControls.KeyType.Cancel;
           this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
           this.btnCancel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.RecordActivity_MouseDown);
           // 
           // btnOK
           // 
           this.btnOK.BackColorControl = null;
           this.btnOK.Blink = 0;
           this.btnOK.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
           this.btnOK.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Regular);
           this.btnOK.LastControl = this.tbPassword;
           this.btnOK.Location = new System.Drawing.Point(525, 532);
           this.btnOK.MultipleLines = false;
           this.btnOK.Name = "btnOK";
           this.btnOK.NextControl = this.btnCancel;
           this.btnOK.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnOK.NormalImage")));
           this.btnOK.PressedImage = null;
           this.btnOK.RepeatKey = false;
           this.btnOK.Size = new System.Drawing.Size(96, 32);
           this.btnOK.TabIndex = 3;
           this.btnOK.TabStop = false;
           this.btnOK.Text = "OK";
           this.btnOK.Transparent = true;
           this.btnOK.Type = MILEDEX.WinCEControls.KeyType.OK;
           this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
           this.btnOK.MouseDown += new System.Windows.Forms.MouseEventHandler(this.RecordActivity_MouseDown);
           // 
           // tbPassword
           // 
           this.tbPassword.AcceptsTab = true;
           this.tbPassword.DiacriticCharacters = false;
           this.tbPassword.FolderProof = false;
           this.tbPassword.Font = new System.Drawing.Font("Verdana", 14.25F, System.Drawing.FontStyle.Regular);
           this.tbPassword.GreekCharacters = false;
           this.tbPassword.LastControl = this.tbUserName;
           this.tbPassword.Location = new System.Drawing.Point(347, 193);
           this.tbPassword.MaxLength = 15;
           this.tbPassword.Name = "tbPassword";
           this.tbPassword.NextControl = this.btnOK;
           this.tbPassword.Numeric = false;
           this.tbPassword.PasswordChar = '*';
           this.tbPassword.RussianCharacters = false;
           this.tbPassword.Size = new System.Drawing.Size(216, 31);
           this.tbPassword.TabIndex = 2;
           this.tbPassword.UpperCase = false;
           this.tbPassword.GotFocus += new System.EventHandler(this.tbUserName_GotFocus);
           this.tbPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.RecordActivity_KeyDown);
           // 
           // tbUserName
           // 
           this.tbUserName.AcceptsTab = true;
           this.tbUserName.DiacriticCharacters = true;
           this.tbUserName.FolderProof = false;
           this.tbUserName.Font = new System.Drawing.Font("Verdana", 14.25F, System.Drawing.FontStyle.Regular);
           this.tbUserName.GreekCharacters = false;
           this.tbUserName.LastControl = this.btnCancel;
           this.tbUserName.Location = new System.Drawing.Point(347, 139);
           this.tbUserName.MaxLength = 15;
           this.tbUserName.Name = "tbUserName";
           this.tbUserName.NextControl = this.tbPassword;
           this.tbUserName.Numeric = false;
           this.tbUserName.RussianCharacters = false;
           this.tbUserName.Size = new System.Drawing.Size(216, 31);
           this.tbUserName.TabIndex = 1;
           this.tbUserName.UpperCase = true;
           this.tbUserName.TextChanged += new System.EventHandler(this.tbUserName_TextChanged);
           this.tbUserName.GotFocus += new System.EventHandler(this.tbUserName_GotFocus);
           this.tbUserName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.RecordActivity_KeyDown);
           // 
           // lblPassword
           // 
           this.lblPassword.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
           this.lblPassword.Blink = 0;
           this.lblPassword.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular);
           this.lblPassword.FrameColor = System.Drawing.Color.Black;
           this.lblPassword.Framed = false;
           this.lblPassword.Location = new System.Drawing.Point(216, 195);
           this.lblPassword.Name = "lblPassword";
           this.lblPassword.Size = new System.Drawing.Size(105, 23);
           this.lblPassword.TabIndex = 5;
           this.lblPassword.Text = "Password:";
           this.lblPassword.TextAlign = System.Drawing.ContentAlignment.TopCenter;
           this.lblPassword.Transparent = false;
           // 
           // lblUserName
           // 
           this.lblUserName.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
           this.lblUserName.Blink = 0;
           this.lblUserName.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular);
           this.lblUserName.FrameColor = System.Drawing.Color.Black;
           this.lblUserName.Framed = false;
           this.lblUserName.Location = new System.Drawing.Point(216, 141);
           this.lblUserName.Name = "lblUserName";
           this.lblUserName.Size = new System.Drawing.Size(105, 23);
           this.lblUserName.TabIndex = 7;
           this.lblUserName.Text = "User Name:";
           this.lblUserName.TextAlign = System.Drawing.ContentAlignment.TopCenter;
           this.lblUserName.Transparent = false;
           // 
           // lblAuthorization
           // 
           this.lblAuthorization.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
           this.lblAuthorization.Blink = 0;
           this.lblAuthorization.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular);
           this.lblAuthorization.FrameColor = System.Drawing.Color.Black;
           this.lblAuthorization.Framed = false;
           this.lblAuthorization.Location = new System.Drawing.Point(199, 44);
           this.lblAuthorization.Name = "lblAuthorization";
           this.lblAuthorization.Size = new System.Drawing.Size(397, 29);
           this.lblAuthorization.TabIndex = 8;
           this.lblAuthorization.Text = "Switch Reagent and Calibrator Authorization";
           this.lblAuthorization.TextAlign = System.Drawing.ContentAlignment.TopCenter;
           this.lblAuthorization.Transparent = false;
           // 
           // FormAuthorize
           // 
           this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
           this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
           this.ClientSize = new System.Drawing.Size(800, 600);
           this.ControlBox = false;
           this.Controls.Add(this.sip);
           this.Controls.Add(this.lblHeader);
           this.Controls.Add(this.lblMessage);
           this.Controls.Add(this.btnCancel);
           this.Controls.Add(this.btnOK);
           this.Controls.Add(this.tbPassword);
           this.Controls.Add(this.lblPassword);
           this.Controls.Add(this.tbUserName);
           this.Controls.Add(this.lblUserName);
           this.Controls.Add(this.lblAuthorization);
           this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
           this.MaximizeBox = false;
           this.MinimizeBox = false;
           this.Name = "FormAuthorize";
           this.Text = "FormAuthorize";
           this.Load += new System.EventHandler(this.FormAuthorize_Load);
           this.LocationChanged += new System.EventHandler(this.FormAuthorize_LocationChanged);
           this.Click += new System.EventHandler(this.FormAuthorize_Click);
           this.GotFocus += new System.EventHandler(this.FormAuthorize_GotFocus);
           this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.RecordActivity_KeyDown);
           this.ResumeLayout(false);
           this.PerformLayout();

        }


        #region Other Methods
        /// <summary>
        /// Applies one color to the form, every label and the keyboard so the whole screen shows a
        /// single state; the text boxes and buttons keep their own colors.
        /// </summary>
        private void SetLabelsBackground(Color aColor)
        {
           this.BackColor = aColor;
           lblAuthorization.BackColor = aColor;
           lblHeader.BackColor = aColor;
           lblMessage.BackColor = aColor;
           lblUserName.BackColor = aColor;
           lblPassword.BackColor = aColor;
           sip.BackColor = aColor;
        }

        /// <summary>
        /// Rewrites the whole file on each call, since this StreamWriter constructor overwrites
        /// rather than appends, with one key per remembered field; a null field is written as an
        /// empty value after the equals sign.
        /// </summary>
        private void SaveLastUsers()
        {
            using (StreamWriter sw = new StreamWriter("C:\\PELNOVIK\\MCU\\CLIA\\LastUsers.ini"))
            {
                sw.WriteLine("[LastUsers]");
                sw.WriteLine("LastBatchUser=" + LastBatchUserName);
                sw.WriteLine("LastControlUser=" + LastControlUserName);
                sw.WriteLine("LastEventUser=" + LastEventUserName);
                sw.WriteLine("LastNormalUser=" + LastNormalUserName);
                sw.WriteLine("LastSwitchUser=" + LastSwitchUserName);
                sw.WriteLine("LastAdminUser=" + LastAdministratorUserName);
                sw.WriteLine("LastQAUser=" + LastQAUserName);
                sw.WriteLine("LastPatientDataPrintUser=" + LastPatientDataPrintUserName);
            }
        }

        /// <summary>
        /// Calls FormCLIA.Authorize once with the current category and the entered text, then
        /// branches on the result. For example, PasswordFault turns the screen orange and selects
        /// the password for retyping, while Locked turns it red and selects the user name instead.
        /// Any other result value changes nothing on screen.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
           switch (formCLIA.Authorize(AuthorizeCathegory, tbUserName.Text, tbPassword.Text))
            {
                case AuthorizeResult.OK:
                   // When authorizing for controls only, the green success state and hidden
                   // message are skipped, and the same flag is sent inverted to
                   // SendAlleLiaAuthorizedAction.
                   if (!AuthorizeForRunningControlsOnly)
                   {
                      lblMessage.Visible = false;
                      SetLabelsBackground(Greenish);
                   }
                   // Stores the user name for the category's group; this grouping must match the
                   // one in FormAuthorize_GotFocus, or the prefilled name will come from a
                   // different field than the one saved.
                   switch (AuthorizeCathegory)
                   {
                      case AuthorizeCathegory.QA:
                         LastQAUserName = tbUserName.Text;
                         break;
                      case AuthorizeCathegory.RunControls:
                      case AuthorizeCathegory.Print:
                      case AuthorizeCathegory.PrintCopy:
                      case AuthorizeCathegory.ManageDatabase:
                      case AuthorizeCathegory.ViewLog:
                         LastControlUserName = tbUserName.Text;
                         break;
                       case AuthorizeCathegory.PrintPatientData:
                          LastPatientDataPrintUserName = tbUserName.Text;
                          break;
                      case AuthorizeCathegory.RunNormalSamples:
                         LastNormalUserName = tbUserName.Text;
                         break;
                      case AuthorizeCathegory.RunBatchSamples:
                         LastBatchUserName = tbUserName.Text;
                         break;
                      case AuthorizeCathegory.SwitchReagent:
                      case AuthorizeCathegory.SwitchCalibrator:
                         LastSwitchUserName = tbUserName.Text;
                         break;
                      case AuthorizeCathegory.EventTransfer:
                      case AuthorizeCathegory.EventBackup:
                      case AuthorizeCathegory.EventLog:
                         LastEventUserName = tbUserName.Text;
                         break;
                      case AuthorizeCathegory.ServiceCode:
                      case AuthorizeCathegory.Administrator:
                         LastAdministratorUserName = tbUserName.Text;
                         break;
                }

                // Only a successful result stops the timer and hides the form; every failure
                // leaves the form open for another try.
                formCLIA.StopTimer();

                Hide();
                CLIA.SendAlleLiaAuthorizedAction(AuthorizeCathegory, !AuthorizeForRunningControlsOnly);
                break;
            case AuthorizeResult.ExpiredPassword:
               lblMessage.Text = "User account has expired";
               lblMessage.Visible = true;
               SetLabelsBackground(Redish);
               tbUserName.Focus();
               tbUserName.SelectAll();
               break;
            case AuthorizeResult.Locked:
               lblMessage.Text = "User account is locked";
               lblMessage.Visible = true;
               SetLabelsBackground(Redish);
               tbUserName.Focus();
               tbUserName.SelectAll();
               break;
            case AuthorizeResult.Fault:
               lblMessage.Text = "User is not authorized";
               lblMessage.Visible = true;
               SetLabelsBackground(Redish);
               tbUserName.Focus();
               tbUserName.SelectAll();
               break;
            case AuthorizeResult.PasswordFault:
               lblMessage.Text = "User name/password mismatch";
               lblMessage.Visible = true;
               SetLabelsBackground(Orangeish);
               tbPassword.Focus();
               tbPassword.SelectAll();
               break;
        }
        // Runs after every result, successful or not, so the ini file is rewritten on each press;
        // the password is then cleared even after a mismatch.
        SaveLastUsers();
        tbPassword.Text = "";
    }

        public void DoCancel()
        {
           DoCancel(true);
        }

        /// <summary>
        /// With sendAuthorize true, the category is reported with false as the second argument.
        /// With false, the form only stops the timer and hides, and nothing is reported.
        /// </summary>
        public void DoCancel(bool sendAuthorize)
        {
            if (sendAuthorize)
            {
                CLIA.SendAlleLiaAuthorizedAction(AuthorizeCathegory, false);
            }

            formCLIA.StopTimer();
            Hide();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
           DoCancel();
        }

        /// <summary>
        /// GetLastUser signals a missing stored name with the string UNKNOWN. The event name falls
        /// back from EventLog to EventTransfer to EventBackup: if only a backup user was stored,
        /// the first two lookups return UNKNOWN and the third supplies the name. Switch names are
        /// read only for SwitchReagent, and administrator names only for Administrator.
        /// </summary>
        private void FormAuthorize_Load(object sender, EventArgs e)
        {
            LastAdministratorUserName = CLIA.GetLastUser(MILEDEX.OSAccess.AuthorizeCathegory.Administrator);
            LastBatchUserName = CLIA.GetLastUser(MILEDEX.OSAccess.AuthorizeCathegory.RunBatchSamples);
            LastControlUserName = CLIA.GetLastUser(MILEDEX.OSAccess.AuthorizeCathegory.RunControls);
            LastEventUserName = CLIA.GetLastUser(MILEDEX.OSAccess.AuthorizeCathegory.EventLog);
            if (LastEventUserName == "UNKNOWN")
            {
                LastEventUserName = CLIA.GetLastUser(MILEDEX.OSAccess.AuthorizeCathegory.EventTransfer);
                if (LastEventUserName == "UNKNOWN")
                {
                    LastEventUserName = CLIA.GetLastUser(MILEDEX.OSAccess.AuthorizeCathegory.EventBackup);
                }
            }
            LastNormalUserName = CLIA.GetLastUser(MILEDEX.OSAccess.AuthorizeCathegory.RunNormalSamples);
            LastSwitchUserName = CLIA.GetLastUser(MILEDEX.OSAccess.AuthorizeCathegory.SwitchReagent);
            LastQAUserName = CLIA.GetLastUser(MILEDEX.OSAccess.AuthorizeCathegory.QA);
            LastPatientDataPrintUserName = CLIA.GetLastUser(MILEDEX.OSAccess.AuthorizeCathegory.PrintPatientData);
        }

        #endregion

        /// <summary>
        /// Shared by both text boxes: each time one gains focus, the keyboard is pointed at it and
        /// switched to the CLIA culture.
        /// </summary>
        private void tbUserName_GotFocus(object sender, EventArgs e)
        {
           if (sender is TextBox)
           {
              sip.TargetTextBox = sender as TextBox;
              sip.SelectCulture("CLIA");
           }
        }

        private void tbPassword_GotFocus(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Resets to the idle yellow state with an empty message and enabled inputs, whatever the
        /// category.
        /// </summary>
        public void SetControlsOK()
        {
           SetLabelsBackground(Yellowish);
           lblMessage.Text = "";
           ShowLabelsAndButtons(true);
        }

        /// <summary>
        /// Only RunNormalSamples and RunBatchSamples use isOK. For them, false gives a red screen
        /// with an out-of-limits message, yet the inputs stay enabled. Every other category gets
        /// the idle state whatever isOK is.
        /// </summary>
        public void SetControlsOK(bool isOK)
        {
           switch (AuthorizeCathegory)
           {
              case AuthorizeCathegory.RunNormalSamples:
              case AuthorizeCathegory.RunBatchSamples:
                 if (isOK)
                 {
                    SetLabelsBackground(Yellowish);
                    lblMessage.Text = "";
                    ShowLabelsAndButtons(true);
                 }
                 else
                 {
                    SetLabelsBackground(Redish);
                    lblMessage.Text = "Controls not within limits";
                    ShowLabelsAndButtons(true);
                 }
                 break;
              default:
                 SetLabelsBackground(Yellowish);
                 ShowLabelsAndButtons(true);
                 lblMessage.Text = "";
                 break;
           }
        }

        /// <summary>
        /// Each time the form gets focus, the user name is refilled from the category's remembered
        /// name and the password is cleared. The text-box focus is posted with BeginInvoke, so it
        /// runs after this handler and after the this.Focus call. It goes to the password when a
        /// name is present and to the user name otherwise.
        /// </summary>
        private void FormAuthorize_GotFocus(object sender, EventArgs e)
        {
            switch (AuthorizeCathegory)
            {
                case AuthorizeCathegory.QA:
                    tbUserName.Text = LastQAUserName;
                    break;
                case AuthorizeCathegory.RunControls:
                case AuthorizeCathegory.Print:
                case AuthorizeCathegory.PrintCopy:
                case AuthorizeCathegory.ManageDatabase:
                case AuthorizeCathegory.ViewLog:
                    tbUserName.Text = LastControlUserName;
                    break;
                case AuthorizeCathegory.PrintPatientData:
                    tbUserName.Text = LastPatientDataPrintUserName;
                    break;
                case AuthorizeCathegory.EventTransfer:
                case AuthorizeCathegory.EventBackup:
                case AuthorizeCathegory.EventLog:
                    tbUserName.Text = LastEventUserName;
                    break;
                case AuthorizeCathegory.RunNormalSamples:
                    tbUserName.Text = LastNormalUserName;
                    break;
                case AuthorizeCathegory.RunBatchSamples:
                    tbUserName.Text = LastBatchUserName;
                    break;
                case AuthorizeCathegory.SwitchReagent:
                case AuthorizeCathegory.SwitchCalibrator:
                    tbUserName.Text = LastSwitchUserName;
                    break;
                case AuthorizeCathegory.ServiceCode:
                case AuthorizeCathegory.Administrator:
                    tbUserName.Text = LastAdministratorUserName;
                    break;
            }

            BringToFront();
            this.Focus();
            if (tbUserName.Text != "")
            {
               BeginInvoke((InvokeDelegate)tbPassword.Focus);
            }
            else
            {
               BeginInvoke((InvokeDelegate)tbUserName.Focus);
            }
            tbPassword.Text = "";
            // The keyboard takes the form's current background so it matches whichever state color
            // was last applied.
            sip.BackColor = this.BackColor;
        }

        /// <summary>
        /// Matches Control.Focus, which takes no arguments and returns bool, so a text box's Focus
        /// method can be passed to BeginInvoke.
        /// </summary>
        private delegate bool InvokeDelegate();

        /// <summary>
        /// A tap on the bare form moves focus to OK, away from both text boxes.
        /// </summary>
        private void FormAuthorize_Click(object sender, EventArgs e)
        {
            btnOK.Focus();
        }

        /// <summary>
        /// Every key press on the form or a text box, and every mouse press on a button, is
        /// reported to FormCLIA as user activity.
        /// </summary>
        private void RecordActivity_KeyDown(object sender, KeyEventArgs e)
        {
            formCLIA.RecordActivity();
        }

        private void RecordActivity_MouseDown(object sender, MouseEventArgs e)
        {
            formCLIA.RecordActivity();
        }

        /// <summary>
        /// doShow controls the OK button, the heading and whether the text boxes accept input;
        /// Cancel and the message label are made visible in every case.
        /// </summary>
        private void ShowLabelsAndButtons(bool doShow)
        {
            btnOK.Visible = doShow;
            btnCancel.Visible = true;
            tbUserName.Enabled = doShow;
            tbPassword.Enabled = doShow;
            lblAuthorization.Visible = doShow;
            lblMessage.Visible = true;
        }

        /// <summary>
        /// Handles Enter on the keyboard. In the user name it moves to the password and selects its
        /// text; in the password, whose NextControl is OK, it clicks OK. A target that is not a
        /// SIPTextBox is ignored.
        /// </summary>
        private void sip_Enter(object sender, EventArgs e)
        {
            if (sip.TargetTextBox is SIPTextBox)
            {
                SIPTextBox sipTargetTextBox = sip.TargetTextBox as SIPTextBox;
                if (sipTargetTextBox.NextControl is SIPTextBox)
                {
                    sip.TargetTextBox = sipTargetTextBox.NextControl as SIPTextBox;
                    sip.TargetTextBox.Focus();
                    sip.TargetTextBox.SelectAll();
                }
                else if (sipTargetTextBox.NextControl is ColoredButton)
                {
                    (sipTargetTextBox.NextControl as MILEDEX.WinCEControls.ColoredButton).DoClick();
                }
            }
        }

        /// <summary>
        /// Forces upper case on every change, including text set from code such as the prefilled
        /// remembered name.
        /// </summary>
        private void tbUserName_TextChanged(object sender, EventArgs e)
        {
            tbUserName.Text = tbUserName.Text.ToUpper();
        }

        /// <summary>
        /// Pins the form to the top-left corner. The reassignment raises this event again, but the
        /// location then already equals (0, 0), so nothing more happens.
        /// </summary>
        private void FormAuthorize_LocationChanged(object sender, EventArgs e)
        {
           Point requiredLocation = new Point(0, 0);
           if (this.Location != requiredLocation)
           {
              Location = requiredLocation;
           }
        }
    } // class
} // namespace
