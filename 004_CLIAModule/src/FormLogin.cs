/*
 * Administrator login screen for the CLIA module, kept at the screen origin, with an on-screen
 * keyboard for entering the credentials. OK passes the user name and password to the owning
 * FormCLIA's Authorize method: success shows that form, brings it to front and hides this one,
 * while each failure shows a message and refocuses a field. Each time this form gains focus, the
 * message and password are cleared. Focus then goes to the password box if a user name is already
 * filled in. Key and mouse presses report activity to the owner, and Cancel stops the owner's
 * timer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MILEDEX.WinCEControls;
using MILEDEX.OSAccess;
using MILEDEX.WinCEControls.SIP;

namespace CLIAModule
{
    public class FormLogin : Form
    {
        private Label lblHeader;
        private ColoredButton btnCancel;
        private ColoredButton btnOK;
        private SIPTextBox tbPassword;
        private TransparentLabel transparentLabel3;
        private SIPTextBox tbUserName;
        private TransparentLabel transparentLabel2;
        private Label label1;
        internal SipControl sip;
        private Label lblMessage;

        /// <summary>
        /// Owning form, used to authorize, to stop its timer and to record user activity.
        /// </summary>
        private FormCLIA formCLIA;

        public FormLogin(FormCLIA aForm)
        {
            InitializeComponent();

            this.formCLIA = aForm;
            // InitializeComponent has already subscribed FormLogin_GotFocus, so that handler runs
            // first and posts its focus change. This handler then focuses the user name at once,
            // and the posted call lands afterwards and decides the final focus.
            GotFocus += new EventHandler(FormCLIA_GotFocus);
        }

        private void FormCLIA_GotFocus(object sender, EventArgs e)
        {
            tbUserName.Focus();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormLogin));
            this.lblHeader = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lblMessage = new System.Windows.Forms.Label();
            this.sip = new MILEDEX.WinCEControls.SIP.SipControl();
            this.btnCancel = new MILEDEX.WinCEControls.ColoredButton();
            this.btnOK = new MILEDEX.WinCEControls.ColoredButton();
            this.tbPassword = new MILEDEX.WinCEControls.SIPTextBox();
            this.tbUserName = new MILEDEX.WinCEControls.SIPTextBox();
            this.transparentLabel3 = new MILEDEX.WinCEControls.TransparentLabel();
            this.transparentLabel2 = new MILEDEX.WinCEControls.TransparentLabel();
            this.SuspendLayout();
            // 
            // lblHeader
            // 
            this.lblHeader.Font = new System.Drawing.Font("Arial", 15.75F);
            this.lblHeader.Location = new System.Drawing.Point(0, 0);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new System.Drawing.Size(800, 32);
            this.lblHeader.TabIndex = 11;
            this.lblHeader.Text = "AlleLia CLIA module";
            this.lblHeader.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Arial", 15.75F);
            this.label1.Location = new System.Drawing.Point(144, 49);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(512, 32);
            this.label1.TabIndex = 12;
            this.label1.Text = "Administrator login";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblMessage
            // 
            this.lblMessage.Font = new System.Drawing.Font("Arial", 14.25F);
            this.lblMessage.Location = new System.Drawing.Point(144, 92);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(512, 32);
            this.lblMessage.TabIndex = 10;
            this.lblMessage.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // sip
            // 
            this.sip.BlockInvalidInputChars = true;
            this.sip.Font = new System.Drawing.Font("Arial", 16F);
            this.sip.Layout = MILEDEX.WinCEControls.SIP.KeyLayout.ButtonLayout.layoutCLIA;
            this.sip.Location = new System.Drawing.Point(109, 283);
            this.sip.Name = "sip";
            this.sip.Size = new System.Drawing.Size(680, 245);
            this.sip.TabIndex = 9;
            this.sip.TabStop = false;
            this.sip.TargetTextBox = null;
            this.sip.Enter += new System.EventHandler(this.sip_Enter);
            // 
            // btnCancel
            // 
            this.btnCancel.BackColorControl = null;
            this.btnCancel.Blink = 0;
            this.btnCancel.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnCancel.Font = new System.Drawing.Font("Arial", 15.75F);
            this.btnCancel.LastControl = this.btnOK;
            this.btnCancel.Location = new System.Drawing.Point(690, 557);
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
            this.btnCancel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MouseDown_RecordActivity);
            // 
            // btnOK
            // 
            this.btnOK.BackColorControl = null;
            this.btnOK.Blink = 0;
            this.btnOK.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnOK.Font = new System.Drawing.Font("Arial", 15.75F);
            this.btnOK.LastControl = this.tbPassword;
            this.btnOK.Location = new System.Drawing.Point(567, 557);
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
            this.btnOK.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MouseDown_RecordActivity);
            // 
            // tbPassword
            // 
            this.tbPassword.AcceptsTab = true;
            this.tbPassword.DiacriticCharacters = false;
            this.tbPassword.FolderProof = false;
            this.tbPassword.Font = new System.Drawing.Font("Verdana", 14.25F);
            this.tbPassword.GreekCharacters = false;
            this.tbPassword.LastControl = this.tbUserName;
            this.tbPassword.Location = new System.Drawing.Point(368, 213);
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
            this.tbPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.KeyDown_RecordActivity);
            // 
            // tbUserName
            // 
            this.tbUserName.AcceptsTab = true;
            this.tbUserName.DiacriticCharacters = true;
            this.tbUserName.FolderProof = false;
            this.tbUserName.Font = new System.Drawing.Font("Verdana", 14.25F);
            this.tbUserName.GreekCharacters = false;
            this.tbUserName.LastControl = this.btnCancel;
            this.tbUserName.Location = new System.Drawing.Point(368, 159);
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
            this.tbUserName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.KeyDown_RecordActivity);
            // 
            // transparentLabel3
            // 
            this.transparentLabel3.BackColor = System.Drawing.Color.Silver;
            this.transparentLabel3.Blink = 0;
            this.transparentLabel3.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F);
            this.transparentLabel3.FrameColor = System.Drawing.Color.Black;
            this.transparentLabel3.Framed = false;
            this.transparentLabel3.Location = new System.Drawing.Point(231, 213);
            this.transparentLabel3.Name = "transparentLabel3";
            this.transparentLabel3.Size = new System.Drawing.Size(105, 23);
            this.transparentLabel3.TabIndex = 5;
            this.transparentLabel3.Text = "Password:";
            this.transparentLabel3.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.transparentLabel3.Transparent = false;
            // 
            // transparentLabel2
            // 
            this.transparentLabel2.BackColor = System.Drawing.Color.Silver;
            this.transparentLabel2.Blink = 0;
            this.transparentLabel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25f);
            this.transparentLabel2.FrameColor = System.Drawing.Color.Black;
            this.transparentLabel2.Framed = false;
            this.transparentLabel2.Location = new System.Drawing.Point(230, 159);
            this.transparentLabel2.Name = "transparentLabel2";
            this.transparentLabel2.Size = new System.Drawing.Size(105, 23);
            this.transparentLabel2.TabIndex = 7;
            this.transparentLabel2.Text = "User Name:";
            this.transparentLabel2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.transparentLabel2.Transparent = false;
            // 
            // FormLogin
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.ControlBox = false;
            this.Controls.Add(this.sip);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.lblHeader);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.tbPassword);
            this.Controls.Add(this.transparentLabel3);
            this.Controls.Add(this.tbUserName);
            this.Controls.Add(this.transparentLabel2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormLogin";
            this.Text = "FormLogin";
            this.Load += new System.EventHandler(this.FormLogin_Load);
            this.LocationChanged += new System.EventHandler(this.FormLogin_LocationChanged);
            this.GotFocus += new System.EventHandler(this.FormLogin_GotFocus);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MouseDown_RecordActivity);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        
        /// <summary>
        /// Leaves the entered password in place. It is cleared by InitForm the next time the form
        /// gains focus.
        /// </summary>
        public void DoCancel()
        {
            lblMessage.Text = "";
            formCLIA.StopTimer();
            this.Hide();
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            DoCancel();
        }
        
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // A result not listed in these cases leaves the form unchanged.
            switch (formCLIA.Authorize(AuthorizeCathegory.Administrator, tbUserName.Text, tbPassword.Text))
            {
                case AuthorizeResult.OK:
                    lblMessage.Text = "";
                    formCLIA.Show();
                    formCLIA.BringToFront();
                    this.Hide();
                    break;

                case AuthorizeResult.ExpiredPassword:
                    lblMessage.Text = "User account has expired";
                    tbUserName.Focus();
                    tbUserName.SelectAll();
                    break;

                case AuthorizeResult.Locked:
                    lblMessage.Text = "User account is locked";
                    tbUserName.Focus();
                    tbUserName.SelectAll();
                    break;

                case AuthorizeResult.Fault:
                    lblMessage.Text = "User is not authorized";
                    tbUserName.Focus();
                    tbUserName.SelectAll();
                    break;

                // Only a password mismatch keeps the user name and sends the user back to the
                // password box.
                case AuthorizeResult.PasswordFault:
                    lblMessage.Text = "User name/password mismatch";
                    tbPassword.Focus();
                    tbPassword.SelectAll();
                    break;
            }
        }        

        /// <summary>
        /// Shared by both text boxes, so the on-screen keyboard always types into whichever box
        /// last got focus.
        /// </summary>
        private void tbUserName_GotFocus(object sender, System.EventArgs e)
        {
            if (sender is TextBox)
            {
                sip.TargetTextBox = sender as TextBox;            
                sip.SelectCulture("CLIA");
            }
        }

        private void tbPassword_GotFocus(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Matches the bool-returning Control.Focus so that BeginInvoke can post it. Focus then
        /// moves after the current focus event has finished.
        /// </summary>
        private delegate bool InvokeDelegate();
        private void InitForm()
        {
            lblMessage.Text = "";
            if (tbUserName.Text != "")
            {
                BeginInvoke(new InvokeDelegate(tbPassword.Focus));
            }
            else
            {
                BeginInvoke(new InvokeDelegate(tbUserName.Focus));
            }
            // This runs before the posted Focus call, so the password box is empty by the time it
            // takes focus.
            tbPassword.Text = "";
        }

        private void FormLogin_Load(object sender, System.EventArgs e)
        {

        }

        private void FormLogin_GotFocus(object sender, System.EventArgs e)
        {
            InitForm();
        }

        private void KeyDown_RecordActivity(object sender, KeyEventArgs e)
        {
            formCLIA.RecordActivity();
        }

        private void MouseDown_RecordActivity(object sender, MouseEventArgs e)
        {
            formCLIA.RecordActivity();
        }

        /// <summary>
        /// The keyboard's Enter key moves from the user name box to the password box and selects
        /// its text. From the password box, whose next control is btnOK, it clicks OK and submits
        /// the login.
        /// </summary>
        private void sip_Enter(object sender, System.EventArgs e)
        {
            if (sip.TargetTextBox is SIPTextBox)
            {
                SIPTextBox scTextBox = sip.TargetTextBox as SIPTextBox;

                if (scTextBox.NextControl is SIPTextBox)
                {
                    sip.TargetTextBox = scTextBox.NextControl as SIPTextBox;
                    sip.TargetTextBox.Focus();
                    sip.TargetTextBox.SelectAll();
                }
                else if (scTextBox.NextControl is ColoredButton)
                {
                    (scTextBox.NextControl as ColoredButton).DoClick();
                }
            }
        }

        private void tbUserName_TextChanged(object sender, EventArgs e)
        {
            // Forces the user name to upper case as it is typed.
            tbUserName.Text = tbUserName.Text.ToUpper();
        }

        private void FormLogin_LocationChanged(object sender, EventArgs e)
        {
            // Snaps the form back to (0,0) whenever it moves. The check skips the assignment when
            // the form is already there.
            Point p = new Point(0, 0);
            if (this.Location != p)
                this.Location = p;
        }
   }
}
