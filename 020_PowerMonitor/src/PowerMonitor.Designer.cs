namespace PowerMonitor
{
    internal enum PowerMode
    {
        pmStartUp = 0,
        pmPowerFail = 1,
        pmPowerOnline = 2,
        pmPowerRestored = 3
    }

    partial class PowerMonitor
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PowerMonitor));
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.lblPowerStatus = new System.Windows.Forms.Label();
            this.cboxManualShutdown = new System.Windows.Forms.CheckBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnRestartPC = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 250;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // lblPowerStatus
            // 
            resources.ApplyResources(this.lblPowerStatus, "lblPowerStatus");
            this.lblPowerStatus.Name = "lblPowerStatus";
            // 
            // cboxManualShutdown
            // 
            resources.ApplyResources(this.cboxManualShutdown, "cboxManualShutdown");
            this.cboxManualShutdown.Name = "cboxManualShutdown";
            this.cboxManualShutdown.UseVisualStyleBackColor = true;
            this.cboxManualShutdown.CheckedChanged += new System.EventHandler(this.cboxManualShutdown_CheckedChanged);
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnRestartPC
            // 
            resources.ApplyResources(this.btnRestartPC, "btnRestartPC");
            this.btnRestartPC.Name = "btnRestartPC";
            this.btnRestartPC.UseVisualStyleBackColor = true;
            this.btnRestartPC.Click += new System.EventHandler(this.btnRestartPC_Click);
            // 
            // PowerMonitor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.btnRestartPC);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.cboxManualShutdown);
            this.Controls.Add(this.lblPowerStatus);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.Name = "PowerMonitor";
            this.Resize += new System.EventHandler(this.PowerMonitor_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
