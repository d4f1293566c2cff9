namespace Start {
    partial class FormApplicationSelector {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent() {
            this.coloredButtonClose = new MILEDEX.WinCEControls.ColoredButton();
            this.listBoxApplications = new MILEDEX.WinCEControls.ListBoxSound();
            this.coloredButtonRefresh = new MILEDEX.WinCEControls.ColoredButton();
            this.coloredButtonRun = new MILEDEX.WinCEControls.ColoredButton();
            this.lblHeader = new MILEDEX.WinCEControls.TransparentLabel();
            this.timer1 = new System.Windows.Forms.Timer();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.lblSoftwareVersion = new System.Windows.Forms.Label();
            this.btnStartRENNODEX = new MILEDEX.WinCEControls.ColoredButton();
            this.btnUpdateBootup = new MILEDEX.WinCEControls.ColoredButton();
            this.lblBootup = new System.Windows.Forms.Label();
            this.lblCurrentSoftwareVersion = new System.Windows.Forms.Label();
            this.lblCurrentBootupVersion = new System.Windows.Forms.Label();
            this.btnOSK = new MILEDEX.WinCEControls.ColoredButton();
            this.SuspendLayout();
            // 
            // coloredButtonClose
            // 
            this.coloredButtonClose.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(204)))), ((int)(((byte)(153)))));
            this.coloredButtonClose.BackColorControl = null;
            this.coloredButtonClose.Blink = 0;
            this.coloredButtonClose.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.coloredButtonClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold);
            this.coloredButtonClose.LastControl = null;
            this.coloredButtonClose.Location = new System.Drawing.Point(325, 544);
            this.coloredButtonClose.MultipleLines = false;
            this.coloredButtonClose.Name = "coloredButtonClose";
            this.coloredButtonClose.NextControl = null;
            this.coloredButtonClose.NormalImage = null;
            this.coloredButtonClose.PressedImage = null;
            this.coloredButtonClose.RepeatKey = false;
            this.coloredButtonClose.Size = new System.Drawing.Size(150, 48);
            this.coloredButtonClose.TabIndex = 5;
            this.coloredButtonClose.Text = "Close";
            this.coloredButtonClose.Transparent = false;
            this.coloredButtonClose.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.coloredButtonClose.Click += new System.EventHandler(this.coloredButtonClose_Click);
            // 
            // listBoxApplications
            // 
            this.listBoxApplications.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F);
            this.listBoxApplications.ItemHeight = 31;
            this.listBoxApplications.Location = new System.Drawing.Point(0, 49);
            this.listBoxApplications.Name = "listBoxApplications";
            this.listBoxApplications.Silent = true;
            this.listBoxApplications.Size = new System.Drawing.Size(800, 407);
            this.listBoxApplications.TabIndex = 4;
            this.listBoxApplications.SelectedIndexChanged += new System.EventHandler(this.listBoxApplications_SelectedIndexChanged);
            this.listBoxApplications.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listBoxApplications_MouseDoubleClick);
            // 
            // coloredButtonRefresh
            // 
            this.coloredButtonRefresh.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(204)))), ((int)(((byte)(153)))));
            this.coloredButtonRefresh.BackColorControl = null;
            this.coloredButtonRefresh.Blink = 0;
            this.coloredButtonRefresh.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.coloredButtonRefresh.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold);
            this.coloredButtonRefresh.LastControl = null;
            this.coloredButtonRefresh.Location = new System.Drawing.Point(167, 544);
            this.coloredButtonRefresh.MultipleLines = false;
            this.coloredButtonRefresh.Name = "coloredButtonRefresh";
            this.coloredButtonRefresh.NextControl = null;
            this.coloredButtonRefresh.NormalImage = null;
            this.coloredButtonRefresh.PressedImage = null;
            this.coloredButtonRefresh.RepeatKey = false;
            this.coloredButtonRefresh.Size = new System.Drawing.Size(150, 48);
            this.coloredButtonRefresh.TabIndex = 3;
            this.coloredButtonRefresh.Text = "Update";
            this.coloredButtonRefresh.Transparent = false;
            this.coloredButtonRefresh.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.coloredButtonRefresh.Click += new System.EventHandler(this.coloredButtonRefresh_Click);
            // 
            // coloredButtonRun
            // 
            this.coloredButtonRun.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(204)))), ((int)(((byte)(153)))));
            this.coloredButtonRun.BackColorControl = null;
            this.coloredButtonRun.Blink = 0;
            this.coloredButtonRun.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.coloredButtonRun.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold);
            this.coloredButtonRun.LastControl = null;
            this.coloredButtonRun.Location = new System.Drawing.Point(9, 544);
            this.coloredButtonRun.MultipleLines = false;
            this.coloredButtonRun.Name = "coloredButtonRun";
            this.coloredButtonRun.NextControl = null;
            this.coloredButtonRun.NormalImage = null;
            this.coloredButtonRun.PressedImage = null;
            this.coloredButtonRun.RepeatKey = false;
            this.coloredButtonRun.Size = new System.Drawing.Size(150, 48);
            this.coloredButtonRun.TabIndex = 2;
            this.coloredButtonRun.Text = "Run";
            this.coloredButtonRun.Transparent = false;
            this.coloredButtonRun.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.coloredButtonRun.Click += new System.EventHandler(this.coloredButtonRun_Click);
            // 
            // lblHeader
            // 
            this.lblHeader.BackColor = System.Drawing.Color.FromArgb(255, 255, 175);
            this.lblHeader.Blink = 0;
            this.lblHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F);
            this.lblHeader.FrameColor = System.Drawing.Color.Black;
            this.lblHeader.Framed = false;
            this.lblHeader.Location = new System.Drawing.Point(0, 3);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new System.Drawing.Size(792, 40);
            this.lblHeader.TabIndex = 1;
            this.lblHeader.Text = "Select Application and click on Run";
            this.lblHeader.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblHeader.Transparent = false;
            this.lblHeader.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormApplicationSelector_MouseDown);
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(9, 470);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(784, 20);
            this.progressBar1.TabIndex = 9;
            // 
            // lblSoftwareVersion
            // 
            this.lblSoftwareVersion.Font = new System.Drawing.Font("Tahoma", 12F);
            this.lblSoftwareVersion.Location = new System.Drawing.Point(163, 521);
            this.lblSoftwareVersion.Name = "lblSoftwareVersion";
            this.lblSoftwareVersion.Size = new System.Drawing.Size(176, 20);
            this.lblSoftwareVersion.TabIndex = 8;
            this.lblSoftwareVersion.Text = "To version 2.0.0.313";
            // 
            // btnStartRENNODEX
            // 
            this.btnStartRENNODEX.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(204)))), ((int)(((byte)(153)))));
            this.btnStartRENNODEX.BackColorControl = null;
            this.btnStartRENNODEX.Blink = 0;
            this.btnStartRENNODEX.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnStartRENNODEX.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold);
            this.btnStartRENNODEX.LastControl = null;
            this.btnStartRENNODEX.Location = new System.Drawing.Point(483, 544);
            this.btnStartRENNODEX.MultipleLines = false;
            this.btnStartRENNODEX.Name = "btnStartRENNODEX";
            this.btnStartRENNODEX.NextControl = null;
            this.btnStartRENNODEX.NormalImage = null;
            this.btnStartRENNODEX.PressedImage = null;
            this.btnStartRENNODEX.RepeatKey = false;
            this.btnStartRENNODEX.Size = new System.Drawing.Size(150, 48);
            this.btnStartRENNODEX.TabIndex = 6;
            this.btnStartRENNODEX.Text = "Start RENNODEX";
            this.btnStartRENNODEX.Transparent = false;
            this.btnStartRENNODEX.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnStartRENNODEX.Click += new System.EventHandler(this.btnStartRENNODEX_Click);
            // 
            // btnUpdateBootup
            // 
            this.btnUpdateBootup.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(204)))), ((int)(((byte)(153)))));
            this.btnUpdateBootup.BackColorControl = null;
            this.btnUpdateBootup.Blink = 0;
            this.btnUpdateBootup.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnUpdateBootup.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold);
            this.btnUpdateBootup.LastControl = null;
            this.btnUpdateBootup.Location = new System.Drawing.Point(641, 544);
            this.btnUpdateBootup.MultipleLines = false;
            this.btnUpdateBootup.Name = "btnUpdateBootup";
            this.btnUpdateBootup.NextControl = null;
            this.btnUpdateBootup.NormalImage = null;
            this.btnUpdateBootup.PressedImage = null;
            this.btnUpdateBootup.RepeatKey = false;
            this.btnUpdateBootup.Size = new System.Drawing.Size(150, 48);
            this.btnUpdateBootup.TabIndex = 7;
            this.btnUpdateBootup.Text = "Upd. Bootup";
            this.btnUpdateBootup.Transparent = false;
            this.btnUpdateBootup.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnUpdateBootup.Visible = false;
            this.btnUpdateBootup.Click += new System.EventHandler(this.btnUpdateBootup_Click);
            // 
            // lblBootup
            // 
            this.lblBootup.Font = new System.Drawing.Font("Tahoma", 12F);
            this.lblBootup.Location = new System.Drawing.Point(600, 521);
            this.lblBootup.Name = "lblBootup";
            this.lblBootup.Size = new System.Drawing.Size(192, 20);
            this.lblBootup.TabIndex = 0;
            this.lblBootup.Text = "From SD-Card";
            this.lblBootup.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblCurrentSoftwareVersion
            // 
            this.lblCurrentSoftwareVersion.Font = new System.Drawing.Font("Tahoma", 12F);
            this.lblCurrentSoftwareVersion.Location = new System.Drawing.Point(163, 493);
            this.lblCurrentSoftwareVersion.Name = "lblCurrentSoftwareVersion";
            this.lblCurrentSoftwareVersion.Size = new System.Drawing.Size(176, 20);
            this.lblCurrentSoftwareVersion.TabIndex = 10;
            this.lblCurrentSoftwareVersion.Text = "From version 2.0.0.313";
            // 
            // lblCurrentBootupVersion
            // 
            this.lblCurrentBootupVersion.Font = new System.Drawing.Font("Tahoma", 12F);
            this.lblCurrentBootupVersion.Location = new System.Drawing.Point(600, 501);
            this.lblCurrentBootupVersion.Name = "lblCurrentBootupVersion";
            this.lblCurrentBootupVersion.Size = new System.Drawing.Size(192, 20);
            this.lblCurrentBootupVersion.TabIndex = 11;
            this.lblCurrentBootupVersion.Text = "Version";
            this.lblCurrentBootupVersion.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // btnOSK
            // 
            this.btnOSK.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(204)))), ((int)(((byte)(153)))));
            this.btnOSK.BackColorControl = null;
            this.btnOSK.Blink = 0;
            this.btnOSK.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnOSK.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold);
            this.btnOSK.LastControl = null;
            this.btnOSK.Location = new System.Drawing.Point(11, 496);
            this.btnOSK.MultipleLines = false;
            this.btnOSK.Name = "btnOSK";
            this.btnOSK.NextControl = null;
            this.btnOSK.NormalImage = null;
            this.btnOSK.PressedImage = null;
            this.btnOSK.RepeatKey = false;
            this.btnOSK.Size = new System.Drawing.Size(89, 42);
            this.btnOSK.TabIndex = 12;
            this.btnOSK.Text = "OSK";
            this.btnOSK.Transparent = false;
            this.btnOSK.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnOSK.Click += new System.EventHandler(this.btnOSK_Click);
            // 
            // FormApplicationSelector
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.FromArgb(255, 255, 175);
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.ControlBox = false;
            this.Controls.Add(this.btnOSK);
            this.Controls.Add(this.lblCurrentBootupVersion);
            this.Controls.Add(this.lblCurrentSoftwareVersion);
            this.Controls.Add(this.lblBootup);
            this.Controls.Add(this.btnUpdateBootup);
            this.Controls.Add(this.btnStartRENNODEX);
            this.Controls.Add(this.lblSoftwareVersion);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.lblHeader);
            this.Controls.Add(this.coloredButtonRun);
            this.Controls.Add(this.coloredButtonRefresh);
            this.Controls.Add(this.listBoxApplications);
            this.Controls.Add(this.coloredButtonClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormApplicationSelector";
            this.Text = "Rennodex Application Selector";
            this.Load += new System.EventHandler(this.FormApplicationSelector_Load);
            this.Shown += new System.EventHandler(this.FormApplicationSelector_Shown);
            this.LocationChanged += new System.EventHandler(this.FormApplicationSelector_LocationChanged);
            this.GotFocus += new System.EventHandler(this.FormApplicationSelector_GotFocus);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormApplicationSelector_MouseDown);
            this.ResumeLayout(false);
        }

        #endregion

        private MILEDEX.WinCEControls.ColoredButton coloredButtonClose;
        private MILEDEX.WinCEControls.ListBoxSound listBoxApplications;
        private MILEDEX.WinCEControls.ColoredButton coloredButtonRun;
        private MILEDEX.WinCEControls.TransparentLabel lblHeader;
        private MILEDEX.WinCEControls.ColoredButton coloredButtonRefresh;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label lblSoftwareVersion;
        private MILEDEX.WinCEControls.ColoredButton btnStartRENNODEX;
        private MILEDEX.WinCEControls.ColoredButton btnUpdateBootup;
        private System.Windows.Forms.Label lblBootup;
        private System.Windows.Forms.Label lblCurrentSoftwareVersion;
        private System.Windows.Forms.Label lblCurrentBootupVersion;
        private MILEDEX.WinCEControls.ColoredButton btnOSK;
    }
}
