/*
 * Builds the last page of a service wizard: tinted panels for submitting the result, printing
 * reports, resetting the service date and requesting a database backup, a two-press transport
 * shutdown, and a checkbox that chooses the next GUI. Commands go out through the view controller
 * or the shared Model_ServiceGUI. Transport-mode replies come back through DisplayRunInfo, which
 * moves the shutdown buttons from state to state. The model raises OnUpdateEnabledServiceGroups to
 * gate the submit and reset panels, and Load runs the same update along with the service-date and
 * backup labels. Four task panels turn silver once their action has gone through.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using MILEDEX.Common;
using MILEDEX.RunInformation;
using MILEDEX.ViewLibrary.Enumerations;
using MILEDEX.ViewLibrary.Interfaces;
using System.IO;

namespace MILEDEX.ServiceGUI_Rennodex
{
	/// <summary>
	/// The form is fixed at 800 by 536 with no border or control box, and FormStep5_LocationChanged
	/// pins its position.
	/// </summary>
	public class FormStep5 : System.Windows.Forms.Form
    {

#region Components
        private System.Windows.Forms.Panel panel14;
        private MILEDEX.WinCEControls.ColoredButton btnCancelShutdown;
        private MILEDEX.WinCEControls.ColoredButton btnShutDown2;
        private MILEDEX.WinCEControls.ColoredButton btnShutDown1;
        private System.Windows.Forms.Label lblPleaseWait;
        private System.Windows.Forms.Label lblRemoveStuff;
        private System.Windows.Forms.Panel panelBackupDB;
        private System.Windows.Forms.Label lblDatabaseHasBeenBackedUp;
        private System.Windows.Forms.Label label45;
        private MILEDEX.WinCEControls.ColoredButton btnBackupDB;
        private System.Windows.Forms.Panel panelResetService;
        private System.Windows.Forms.Label lblLatestService;
        private System.Windows.Forms.Label label33;
        private MILEDEX.WinCEControls.ColoredButton _btnResetService;
        private System.Windows.Forms.Panel panelPrintResult;
        private System.Windows.Forms.Label label16;
        private MILEDEX.WinCEControls.ColoredButton btnPrintReport;
        private System.Windows.Forms.Panel panelSubmitResult;
        private MILEDEX.WinCEControls.ColoredButton _btnSubmitResult;
        private MILEDEX.WinCEControls.ColoredButton btnPrintAll;
        private System.Windows.Forms.CheckBox chkStartServiceGuiAgain;
        private System.Windows.Forms.Label label6;
#endregion

#region Constants

        /// <summary>
        /// Load only checks whether this file exists to set the backup label; the form never writes
        /// it, because the backup button only queues a request.
        /// </summary>
        private const string DB_BACKUP_FULL_FILENAME = "C:\\PELNOVIK\\MCU\\RennodexDB.bak";

        #endregion


#region Variables
        private IViewController theIViewController;

        /// <summary>
        /// Shared wizard model: it holds the status-form slot that blocks a second submit, the rack
        /// code sent with every transport command, and the enabled-group flags.
        /// </summary>
        private Model_ServiceGUI theModel;
#endregion



        #region	Methods

        /// <summary>
        /// InitializeComponent runs first so every control exists before the model can raise
        /// OnUpdateEnabledServiceGroups into this form.
        /// </summary>
        public FormStep5( IViewController aIViewController, Model_ServiceGUI  aModel )
		{
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			theIViewController = aIViewController;

			theModel = aModel;

			theModel.FormCreated( this );

			theModel.OnUpdateEnabledServiceGroups += UpdateEnabledServiceGroups;
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		/// <summary>
		/// The initial state matters to the transport flow: Cancel starts disabled, the Please Wait
		/// and removal labels start hidden, and Print All Reports stays hidden until
		/// UpdateEnabledServiceGroups shows it.
		/// </summary>
		private void InitializeComponent()
		{
			this.panel14 = new System.Windows.Forms.Panel();
			this.btnCancelShutdown = new MILEDEX.WinCEControls.ColoredButton();
			this.btnShutDown2 = new MILEDEX.WinCEControls.ColoredButton();
			this.btnShutDown1 = new MILEDEX.WinCEControls.ColoredButton();
			this.lblPleaseWait = new System.Windows.Forms.Label();
			this.lblRemoveStuff = new System.Windows.Forms.Label();
			this.panelBackupDB = new System.Windows.Forms.Panel();
			this.lblDatabaseHasBeenBackedUp = new System.Windows.Forms.Label();
			this.label45 = new System.Windows.Forms.Label();
			this.btnBackupDB = new MILEDEX.WinCEControls.ColoredButton();
			this.panelResetService = new System.Windows.Forms.Panel();
			this.lblLatestService = new System.Windows.Forms.Label();
			this.label33 = new System.Windows.Forms.Label();
			this._btnResetService = new MILEDEX.WinCEControls.ColoredButton();
			this.panelPrintResult = new System.Windows.Forms.Panel();
			this.label16 = new System.Windows.Forms.Label();
			this.btnPrintReport = new MILEDEX.WinCEControls.ColoredButton();
			this.panelSubmitResult = new System.Windows.Forms.Panel();
			this._btnSubmitResult = new MILEDEX.WinCEControls.ColoredButton();
			this.label6 = new System.Windows.Forms.Label();
			this.btnPrintAll = new MILEDEX.WinCEControls.ColoredButton();
			this.chkStartServiceGuiAgain = new System.Windows.Forms.CheckBox();
			this.panel14.SuspendLayout();
			this.panelBackupDB.SuspendLayout();
			this.panelResetService.SuspendLayout();
			this.panelPrintResult.SuspendLayout();
			this.panelSubmitResult.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel14
			// 
			this.panel14.BackColor = System.Drawing.Color.MidnightBlue;
			this.panel14.Controls.Add(this.btnCancelShutdown);
			this.panel14.Controls.Add(this.btnShutDown2);
			this.panel14.Controls.Add(this.btnShutDown1);
			this.panel14.Controls.Add(this.lblPleaseWait);
			this.panel14.Controls.Add(this.lblRemoveStuff);
			this.panel14.Location = new System.Drawing.Point(249, 168);
			this.panel14.Name = "panel14";
			this.panel14.Size = new System.Drawing.Size(264, 144);
			this.panel14.TabIndex = 2;
			// 
			// btnCancelShutdown
			// 
			this.btnCancelShutdown.BackColor = System.Drawing.Color.CadetBlue;
			this.btnCancelShutdown.BackColorControl = null;
			this.btnCancelShutdown.Blink = 0;
			this.btnCancelShutdown.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.btnCancelShutdown.Enabled = false;
			this.btnCancelShutdown.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.btnCancelShutdown.LastControl = null;
			this.btnCancelShutdown.Location = new System.Drawing.Point(144, 96);
			this.btnCancelShutdown.MultipleLines = false;
			this.btnCancelShutdown.Name = "btnCancelShutdown";
			this.btnCancelShutdown.NextControl = null;
			this.btnCancelShutdown.NormalImage = null;
			this.btnCancelShutdown.PressedImage = null;
			this.btnCancelShutdown.RepeatKey = false;
			this.btnCancelShutdown.Size = new System.Drawing.Size(104, 32);
			this.btnCancelShutdown.TabIndex = 0;
			this.btnCancelShutdown.Text = "Cancel";
			this.btnCancelShutdown.Transparent = false;
			this.btnCancelShutdown.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.btnCancelShutdown.Click += new System.EventHandler(this.btnCancelShutdown_Click);
			// 
			// btnShutDown2
			// 
			this.btnShutDown2.BackColor = System.Drawing.Color.CadetBlue;
			this.btnShutDown2.BackColorControl = null;
			this.btnShutDown2.Blink = 0;
			this.btnShutDown2.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.btnShutDown2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.btnShutDown2.LastControl = null;
			this.btnShutDown2.Location = new System.Drawing.Point(16, 96);
			this.btnShutDown2.MultipleLines = false;
			this.btnShutDown2.Name = "btnShutDown2";
			this.btnShutDown2.NextControl = null;
			this.btnShutDown2.NormalImage = null;
			this.btnShutDown2.PressedImage = null;
			this.btnShutDown2.RepeatKey = false;
			this.btnShutDown2.Size = new System.Drawing.Size(104, 32);
			this.btnShutDown2.TabIndex = 1;
			this.btnShutDown2.Text = "Lock";
			this.btnShutDown2.Transparent = false;
			this.btnShutDown2.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.btnShutDown2.Click += new System.EventHandler(this.btnShutDown2_Click);
			// 
			// btnShutDown1
			// 
			this.btnShutDown1.BackColor = System.Drawing.Color.CadetBlue;
			this.btnShutDown1.BackColorControl = null;
			this.btnShutDown1.Blink = 0;
			this.btnShutDown1.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.btnShutDown1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.btnShutDown1.LastControl = null;
			this.btnShutDown1.Location = new System.Drawing.Point(16, 8);
			this.btnShutDown1.MultipleLines = false;
			this.btnShutDown1.Name = "btnShutDown1";
			this.btnShutDown1.NextControl = null;
			this.btnShutDown1.NormalImage = null;
			this.btnShutDown1.PressedImage = null;
			this.btnShutDown1.RepeatKey = false;
			this.btnShutDown1.Size = new System.Drawing.Size(104, 32);
			this.btnShutDown1.TabIndex = 2;
			this.btnShutDown1.Text = "Shut Down";
			this.btnShutDown1.Transparent = false;
			this.btnShutDown1.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.btnShutDown1.Click += new System.EventHandler(this.btnShutDown1_Click);
			// 
			// lblPleaseWait
			// 
			this.lblPleaseWait.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.lblPleaseWait.Location = new System.Drawing.Point(136, 16);
			this.lblPleaseWait.Name = "lblPleaseWait";
			this.lblPleaseWait.Size = new System.Drawing.Size(200, 32);
			this.lblPleaseWait.TabIndex = 3;
			this.lblPleaseWait.Text = "Please Wait...";
			this.lblPleaseWait.Visible = false;
			// 
			// lblRemoveStuff
			// 
			this.lblRemoveStuff.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.lblRemoveStuff.Location = new System.Drawing.Point(16, 48);
			this.lblRemoveStuff.Name = "lblRemoveStuff";
			this.lblRemoveStuff.Size = new System.Drawing.Size(200, 48);
			this.lblRemoveStuff.TabIndex = 4;
			this.lblRemoveStuff.Text = "Remove Reagents, vials and bottles";
			this.lblRemoveStuff.Visible = false;
			// 
			// panelBackupDB
			// 
			this.panelBackupDB.BackColor = System.Drawing.Color.Moccasin;
			this.panelBackupDB.Controls.Add(this.lblDatabaseHasBeenBackedUp);
			this.panelBackupDB.Controls.Add(this.label45);
			this.panelBackupDB.Controls.Add(this.btnBackupDB);
			this.panelBackupDB.Location = new System.Drawing.Point(9, 168);
			this.panelBackupDB.Name = "panelBackupDB";
			this.panelBackupDB.Size = new System.Drawing.Size(232, 144);
			this.panelBackupDB.TabIndex = 3;
			// 
			// lblDatabaseHasBeenBackedUp
			// 
			this.lblDatabaseHasBeenBackedUp.Location = new System.Drawing.Point(8, 64);
			this.lblDatabaseHasBeenBackedUp.Name = "lblDatabaseHasBeenBackedUp";
			this.lblDatabaseHasBeenBackedUp.Size = new System.Drawing.Size(192, 24);
			this.lblDatabaseHasBeenBackedUp.TabIndex = 0;
			this.lblDatabaseHasBeenBackedUp.Text = "Backup does NOT exist";
			// 
			// label45
			// 
			this.label45.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.label45.Location = new System.Drawing.Point(8, 8);
			this.label45.Name = "label45";
			this.label45.Size = new System.Drawing.Size(192, 64);
			this.label45.TabIndex = 1;
			this.label45.Text = "17. Backup database (on next start-up)";
			// 
			// btnBackupDB
			// 
			this.btnBackupDB.BackColor = System.Drawing.Color.CadetBlue;
			this.btnBackupDB.BackColorControl = null;
			this.btnBackupDB.Blink = 0;
			this.btnBackupDB.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.btnBackupDB.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.btnBackupDB.LastControl = null;
			this.btnBackupDB.Location = new System.Drawing.Point(16, 96);
			this.btnBackupDB.MultipleLines = false;
			this.btnBackupDB.Name = "btnBackupDB";
			this.btnBackupDB.NextControl = null;
			this.btnBackupDB.NormalImage = null;
			this.btnBackupDB.PressedImage = null;
			this.btnBackupDB.RepeatKey = false;
			this.btnBackupDB.Size = new System.Drawing.Size(184, 32);
			this.btnBackupDB.TabIndex = 2;
			this.btnBackupDB.Text = "Backup DB";
			this.btnBackupDB.Transparent = false;
			this.btnBackupDB.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.btnBackupDB.Click += new System.EventHandler(this.btnBackupDB_Click);
			// 
			// panelResetService
			// 
			this.panelResetService.BackColor = System.Drawing.Color.Moccasin;
			this.panelResetService.Controls.Add(this.lblLatestService);
			this.panelResetService.Controls.Add(this.label33);
			this.panelResetService.Controls.Add(this._btnResetService);
			this.panelResetService.Location = new System.Drawing.Point(521, 8);
			this.panelResetService.Name = "panelResetService";
			this.panelResetService.Size = new System.Drawing.Size(256, 144);
			this.panelResetService.TabIndex = 4;
			// 
			// lblLatestService
			// 
			this.lblLatestService.Location = new System.Drawing.Point(8, 72);
			this.lblLatestService.Name = "lblLatestService";
			this.lblLatestService.Size = new System.Drawing.Size(232, 20);
			this.lblLatestService.TabIndex = 0;
			this.lblLatestService.Text = "Latest: 2003-01-01";
			// 
			// label33
			// 
			this.label33.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.label33.Location = new System.Drawing.Point(8, 8);
			this.label33.Name = "label33";
			this.label33.Size = new System.Drawing.Size(240, 64);
			this.label33.TabIndex = 1;
			this.label33.Text = "16. Reset service flag. (Sets service to current date-time.)";
			// 
			// _btnResetService
			// 
			this._btnResetService.BackColor = System.Drawing.Color.CadetBlue;
			this._btnResetService.BackColorControl = null;
			this._btnResetService.Blink = 0;
			this._btnResetService.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this._btnResetService.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this._btnResetService.LastControl = null;
			this._btnResetService.Location = new System.Drawing.Point(32, 96);
			this._btnResetService.MultipleLines = false;
			this._btnResetService.Name = "_btnResetService";
			this._btnResetService.NextControl = null;
			this._btnResetService.NormalImage = null;
			this._btnResetService.PressedImage = null;
			this._btnResetService.RepeatKey = false;
			this._btnResetService.Size = new System.Drawing.Size(184, 32);
			this._btnResetService.TabIndex = 2;
			this._btnResetService.Text = "Service Performed";
			this._btnResetService.Transparent = false;
			this._btnResetService.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this._btnResetService.Click += new System.EventHandler(this._btnResetService_Click);
			// 
			// panelPrintResult
			// 
			this.panelPrintResult.BackColor = System.Drawing.Color.Moccasin;
			this.panelPrintResult.Controls.Add(this.label16);
			this.panelPrintResult.Controls.Add(this.btnPrintReport);
			this.panelPrintResult.Location = new System.Drawing.Point(249, 8);
			this.panelPrintResult.Name = "panelPrintResult";
			this.panelPrintResult.Size = new System.Drawing.Size(264, 144);
			this.panelPrintResult.TabIndex = 5;
			// 
			// label16
			// 
			this.label16.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.label16.Location = new System.Drawing.Point(8, 8);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(248, 64);
			this.label16.TabIndex = 0;
			this.label16.Text = "15. Print report on the printer";
			// 
			// btnPrintReport
			// 
			this.btnPrintReport.BackColor = System.Drawing.Color.CadetBlue;
			this.btnPrintReport.BackColorControl = null;
			this.btnPrintReport.Blink = 0;
			this.btnPrintReport.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.btnPrintReport.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.btnPrintReport.LastControl = null;
			this.btnPrintReport.Location = new System.Drawing.Point(48, 96);
			this.btnPrintReport.MultipleLines = false;
			this.btnPrintReport.Name = "btnPrintReport";
			this.btnPrintReport.NextControl = null;
			this.btnPrintReport.NormalImage = null;
			this.btnPrintReport.PressedImage = null;
			this.btnPrintReport.RepeatKey = false;
			this.btnPrintReport.Size = new System.Drawing.Size(152, 32);
			this.btnPrintReport.TabIndex = 1;
			this.btnPrintReport.Text = "Print Report";
			this.btnPrintReport.Transparent = false;
			this.btnPrintReport.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.btnPrintReport.Click += new System.EventHandler(this.btnPrintReport_Click);
			// 
			// panelSubmitResult
			// 
			this.panelSubmitResult.BackColor = System.Drawing.Color.Moccasin;
			this.panelSubmitResult.Controls.Add(this._btnSubmitResult);
			this.panelSubmitResult.Controls.Add(this.label6);
			this.panelSubmitResult.Location = new System.Drawing.Point(9, 8);
			this.panelSubmitResult.Name = "panelSubmitResult";
			this.panelSubmitResult.Size = new System.Drawing.Size(232, 144);
			this.panelSubmitResult.TabIndex = 6;
			// 
			// _btnSubmitResult
			// 
			this._btnSubmitResult.BackColor = System.Drawing.Color.CadetBlue;
			this._btnSubmitResult.BackColorControl = null;
			this._btnSubmitResult.Blink = 0;
			this._btnSubmitResult.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this._btnSubmitResult.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this._btnSubmitResult.LastControl = null;
			this._btnSubmitResult.Location = new System.Drawing.Point(16, 96);
			this._btnSubmitResult.MultipleLines = false;
			this._btnSubmitResult.Name = "_btnSubmitResult";
			this._btnSubmitResult.NextControl = null;
			this._btnSubmitResult.NormalImage = null;
			this._btnSubmitResult.PressedImage = null;
			this._btnSubmitResult.RepeatKey = false;
			this._btnSubmitResult.Size = new System.Drawing.Size(144, 32);
			this._btnSubmitResult.TabIndex = 0;
			this._btnSubmitResult.Text = "Submit Result";
			this._btnSubmitResult.Transparent = false;
			this._btnSubmitResult.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this._btnSubmitResult.Click += new System.EventHandler(this._btnSubmitResult_Click);
			// 
			// label6
			// 
			this.label6.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.label6.Location = new System.Drawing.Point(8, 8);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(216, 64);
			this.label6.TabIndex = 1;
			this.label6.Text = "14. Send the result to Larkfield database (intranet)";
			// 
			// btnPrintAll
			// 
			this.btnPrintAll.BackColor = System.Drawing.Color.CadetBlue;
			this.btnPrintAll.BackColorControl = null;
			this.btnPrintAll.Blink = 0;
			this.btnPrintAll.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.btnPrintAll.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.btnPrintAll.LastControl = null;
			this.btnPrintAll.Location = new System.Drawing.Point(584, 176);
			this.btnPrintAll.MultipleLines = false;
			this.btnPrintAll.Name = "btnPrintAll";
			this.btnPrintAll.NextControl = null;
			this.btnPrintAll.NormalImage = null;
			this.btnPrintAll.PressedImage = null;
			this.btnPrintAll.RepeatKey = false;
			this.btnPrintAll.Size = new System.Drawing.Size(152, 40);
			this.btnPrintAll.TabIndex = 1;
			this.btnPrintAll.Text = "Print All Reports";
			this.btnPrintAll.Transparent = false;
			this.btnPrintAll.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.btnPrintAll.Visible = false;
			this.btnPrintAll.Click += new System.EventHandler(this.btnPrintAll_Click);
			// 
			// chkStartServiceGuiAgain
			// 
			this.chkStartServiceGuiAgain.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
			this.chkStartServiceGuiAgain.Location = new System.Drawing.Point(256, 320);
			this.chkStartServiceGuiAgain.Name = "chkStartServiceGuiAgain";
			this.chkStartServiceGuiAgain.Size = new System.Drawing.Size(256, 32);
			this.chkStartServiceGuiAgain.TabIndex = 0;
			this.chkStartServiceGuiAgain.Text = "Start Service GUI Once Again";
			this.chkStartServiceGuiAgain.CheckStateChanged += new System.EventHandler(this.chkStartServiceGuiAgain_CheckStateChanged);
			// 
			// FormStep5
			// 
			this.BackColor = System.Drawing.Color.DarkGray;
			this.ClientSize = new System.Drawing.Size(800, 536);
			this.ControlBox = false;
			this.Controls.Add(this.chkStartServiceGuiAgain);
			this.Controls.Add(this.btnPrintAll);
			this.Controls.Add(this.panel14);
			this.Controls.Add(this.panelBackupDB);
			this.Controls.Add(this.panelResetService);
			this.Controls.Add(this.panelPrintResult);
			this.Controls.Add(this.panelSubmitResult);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormStep5";
			this.Text = "FormStep5";
			this.Load += new System.EventHandler(this.FormStep5_Load);
			this.LocationChanged += new System.EventHandler(this.FormStep5_LocationChanged);
			this.panel14.ResumeLayout(false);
			this.panelBackupDB.ResumeLayout(false);
			this.panelResetService.ResumeLayout(false);
			this.panelPrintResult.ResumeLayout(false);
			this.panelSubmitResult.ResumeLayout(false);
			this.ResumeLayout(false);
		}

        /// <summary>
        /// Get the latest service date and show it on the form.
        /// </summary>
        private void UpdateLatestService()
        {
            // Update the displayed information
            string latestServiceString =
                    theIViewController.GetMachineParameter(MachineParameter.SERVICE_LAST_SERVICE);

            // DateTime.Parse throws on null or unparsable text, and any such failure shows the
            // dash placeholder instead of leaving the designer's sample date on screen.
            try
            {
                // ToShortDateString drops the time part and formats the date by the device's
                // current culture.
                lblLatestService.Text = string.Format("Latest: {0}",
                        DateTime.Parse(latestServiceString).ToShortDateString());
            }
            catch
            {
                lblLatestService.Text = "Latest: ---";
            }
        }

        /// <summary>
        /// Shows only whether the file is present right now; it runs on Load, so a backup made
        /// after the form opened appears the next time the form loads.
        /// </summary>
        private void UpdateDBBackuped()
        {
            if (File.Exists(DB_BACKUP_FULL_FILENAME))
            {
                lblDatabaseHasBeenBackedUp.Text = "Backup exists";
            }
            else
            {
                lblDatabaseHasBeenBackedUp.Text = "Backup does NOT exist";
            }
        }

        /// <summary>
        /// Enables the service groups depending on what has been enabled in the model
        /// </summary>
        private void UpdateEnabledServiceGroups()
        {
            // Index 0 gates the submit panel and index 1 gates the reset panel; the print, backup
            // and transport panels are never disabled here.
            panelSubmitResult.Enabled = theModel.enabledServiceGroups[0];

            btnPrintAll.Visible = true; // Always visible in step 5

            panelResetService.Enabled = theModel.enabledServiceGroups[1];
        }

        /// <summary>
        /// Displays the run info (transport info) on the form.        
        /// </summary>
        /// <param name="theRunInfo"></param>
        internal void DisplayRunInfo(RunInfo theRunInfo)
        {
            // The mode in an error reply selects a recovery step. A RunInfo of any other type
            // matches neither branch and is ignored.
            if (theRunInfo is TransportModeErrorRI)
            {
                TransportModeEnum ourTransportMode =
                        (theRunInfo as TransportModeErrorRI).transportMode;
                switch (ourTransportMode)
                {
                    case TransportModeEnum.TM_SUSPEND:
                        {
                            // A failed suspend is undone through the cancel handler, which
                            // requests TM_UNSHIELDING with the current rack code and shows Please
                            // Wait until that reply arrives.
                            btnCancelShutdown_Click(null, null);
                        }
                        break;
                    // A failed lock or cancel puts the form back in the waiting-for-lock state, so
                    // the operator can press Lock again or Cancel.
                    case TransportModeEnum.TM_SHIPPING:
                    case TransportModeEnum.TM_UNSHIELDING:
                        btnShutDown1.Enabled = false;
                        btnShutDown1.Visible = false;
                        btnShutDown2.Enabled = true;
                        btnShutDown2.Visible = true;
                        btnCancelShutdown.Enabled = true;
                        btnCancelShutdown.Visible = true;
                        lblRemoveStuff.Visible = true;

                        lblPleaseWait.Visible = false;
                        break;
                    default:
                        break;
                }
                return;
            }
            else if (theRunInfo is TransportModeRI)
            {
                TransportModeEnum tempTransportMode =
                        (theRunInfo as TransportModeRI).transportMode;
                switch (tempTransportMode)
                {
                    // Reply to Cancel: Shut Down becomes pressable again. The suspend reply
                    // disabled it, and the cancel click only made it visible.
                    case TransportModeEnum.TM_UNSHIELDING:
                        btnShutDown1.Enabled = true;
                        btnShutDown2.Enabled = false;
                        btnCancelShutdown.Enabled = false;

                        lblRemoveStuff.Visible = false;
                        lblPleaseWait.Visible = false;
                        break;
                    // Reply to Lock: every transport button stays disabled, so the sequence cannot
                    // be restarted from this form.
                    case TransportModeEnum.TM_SHIPPING: // waiting for the display reset
                        btnShutDown1.Enabled = false;
                        btnShutDown2.Enabled = false;
                        btnCancelShutdown.Enabled = false;

                        lblPleaseWait.Visible = false;

                        break;
                    // Reply to Shut Down: enables Lock and Cancel, which btnShutDown1_Click made
                    // visible but left disabled.
                    case TransportModeEnum.TM_SUSPEND:  // waiting for rack removal
                        btnShutDown1.Enabled = false;
                        btnShutDown2.Enabled = true;
                        btnCancelShutdown.Enabled = true;
                        lblRemoveStuff.Visible = true;

                        lblPleaseWait.Visible = false;

                        break;
                    default:
                        break;
                }
                return;
            }
        }

        /// <summary>
        /// Submit running results 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _btnSubmitResult_Click(object sender, System.EventArgs e)
        {

            // Check if status screen is visible!
            if (theModel.theFormStatus != null)  // If set, means;  Yes, indeed status screen is up!
            {
                // A non-null status form means a submit is already running, and returning here
                // keeps a second send from starting.
                return;
            }

            // Ask for confirmation
            if (FormYesNo.ShowDialog("Do you want to copy the database to Larkfield's internal database?",
                MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
            {
                return;
            }

            // The status form is stored in the model before sending starts and is given the
            // model's SendDatabaseToServerCancel as its callback.
            theModel.theFormStatus = new FormStatus(0, theModel.SendDatabaseToServerCancel);

            theModel.theFormStatus.Show();
            theModel.theFormStatus.Text = "Submitting Result";
            // Update paints the status form at once, before the send call can occupy the UI
            // thread.
            theModel.theFormStatus.Update();

            try
            {
                theModel.StartSendDatabaseToServer(); // start off the database copying                

                // The panel turns silver only if starting the send did not throw.
                panelSubmitResult.BackColor = Color.Silver;
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Error message: {0}", ex.ToString()), "Error when sending database");
                // The status form already exists at this point, so the failure path also calls the
                // model's end-of-send handler, with no sender or arguments.
                theModel.EndSendDatabaseToServer(null, null);
            }
        }

        private void btnPrintReport_Click(object sender, System.EventArgs e)
        {
            // PrintStringsToFile signals failure with an empty string. The log viewer is still
            // opened and the panel still turned silver when the save failed.
            if (Model_ServiceGUI.PrintStringsToFile(theModel.PrintProductionTests(true),
                    LogMaster.PRODLOG_FILENAME) == "")
            {
                MessageBox.Show("File not saved, please retry");
            }
            // Show the view now after we create the file.
            theModel.ViewLogFile(4);

            panelPrintResult.BackColor = Color.Silver;
        }

        /// <summary>
        /// Request reseting Service flag.("service has performed")
        /// The flag is valid until the next service interval.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _btnResetService_Click(object sender, System.EventArgs e)
        {

            // Ask for confirmation
            if (FormYesNo.ShowDialog("Do you want to reset the service interval?",
                MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
            {
                return;
            }

            // Reset service flag
            theIViewController.ResetServiceWarning();

            // The panel turns silver only after a Yes answer, because every other answer returns
            // above.
            panelResetService.BackColor = Color.Silver;

            // Rereads the machine parameter so the label shows the value written by the reset.
            UpdateLatestService();
        }

        private void btnBackupDB_Click(object sender, System.EventArgs e)
        {
            // Ask for confirmation
            if (FormYesNo.ShowDialog("Do you want to backup the database on next start-up?",
                MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
            {
                return;
            }

            // This only queues the request, so the backup label is left as it is until the next
            // Load.
            theIViewController.AddRequestToBackupDB();

            panelBackupDB.BackColor = Color.Silver;
        }

        /// <summary>
        /// Start the process to empty all holders and allow the cabinet to be shutdown
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnShutDown1_Click(object sender, System.EventArgs e)
        {
            // First of the two presses in the shutdown sequence.
            theIViewController.TransportMode(TransportModeEnum.TM_SUSPEND,
                    theModel.CurrentlyEnteredRackCode);
            btnShutDown2.Visible = true;
            btnShutDown2.Enabled = false;
            btnShutDown1.Visible = false;
            btnCancelShutdown.Visible = true;
            btnCancelShutdown.Enabled = false;
            // Lock and Cancel stay disabled under Please Wait until the TM_SUSPEND reply in
            // DisplayRunInfo enables them.
            lblPleaseWait.Visible = true;

            // We will wait for M4071 informing us to press the button for the second time
        }

        /// <summary>
        /// Do the finishing steps for the transport proceess
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnShutDown2_Click(object sender, System.EventArgs e)
        {
            // Second press. Please Wait stays up until the TM_SHIPPING reply, which keeps all the
            // buttons disabled.
            theIViewController.TransportMode(TransportModeEnum.TM_SHIPPING,
                    theModel.CurrentlyEnteredRackCode);
            btnShutDown2.Enabled = false;
            btnCancelShutdown.Enabled = false;
            lblPleaseWait.Visible = true;
        }

        /// <summary>
        /// Cancel the process that is about to empty the cabinet of reagents, vials and bottles
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancelShutdown_Click(object sender, System.EventArgs e)
        {
            // DisplayRunInfo also calls this handler with null sender and arguments after a failed
            // suspend; neither value is used.
            theIViewController.TransportMode(TransportModeEnum.TM_UNSHIELDING,
                    theModel.CurrentlyEnteredRackCode);
            // Shut Down is shown here but stays disabled until the TM_UNSHIELDING reply enables
            // it.
            btnShutDown1.Visible = true;
            btnShutDown2.Visible = false;
            btnCancelShutdown.Visible = false;
            lblPleaseWait.Visible = true;
        }

        private void btnPrintAll_Click(object sender, System.EventArgs e)
        {
            // Passes false where the single-report button passes true, and writes to the
            // all-reports log file instead.
            if (Model_ServiceGUI.PrintStringsToFile(theModel.PrintProductionTests(false),
                    LogMaster.ALLPRODLOG_FILENAME) == "")
            {
                MessageBox.Show("File not saved, please retry");
            }
            // Show the view now after we create the file.
            theModel.ViewLogFile(5);
        }


        /// <summary>
        /// Load also runs the group update, which is what makes Print All Reports visible.
        /// </summary>
        private void FormStep5_Load(object sender, System.EventArgs e)
        {
            UpdateLatestService();
            UpdateDBBackuped();

            UpdateEnabledServiceGroups();
        }




        /// <summary>
        /// Handles input when the checkbox has been clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkStartServiceGuiAgain_CheckStateChanged(object sender, System.EventArgs e)
        {
            if (chkStartServiceGuiAgain.Checked)
            {
                // Passes 0 when the box is checked and 1 when it is cleared; the controller
                // decides what each value does.
                theIViewController.SetGUI(0);
            }
            else
            {
                theIViewController.SetGUI(1);
            }
        }

        /// <summary>
        /// The form should not be movable! The user has no clue how to reset the form if it
        /// becomes unlocatable. Simply clamp it back into its preferred location.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormStep5_LocationChanged(object sender, System.EventArgs e)
        {
            // Setting Location inside this handler raises LocationChanged again, but that second
            // call finds the preferred point and stops, so there is no loop. For example, a drag
            // to (100, 50) snaps back to (0, 32).
            Point preferredLocation = new Point(0, 32);

            if (this.Location != preferredLocation)
            {
                this.Location = preferredLocation;
            }

        }


        #endregion





    }
}
