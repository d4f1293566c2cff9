/*
 * Runs an actions menu whose buttons open other dialogs through formInitial; when a usage filter
 * is set, the database, service, batch and CLIA-log buttons go through CLIA authorization first.
 * Most of the code compiles a service report into the shared printStrings list: identities,
 * machine counters, the service log with consecutive duplicates folded, container levels and
 * calibration statistics. PopulateServiceLogStrings builds the on-screen report and copies it,
 * with the temperature, air gap and activity logs, to each store that exists. The private
 * ToPrinter builds a newline-terminated, width-limited version for FormPrint. Both clear
 * printStrings first, so the last one run decides what the log and print forms get.
 */
using ViewServiceLog;
using MILEDEX.Common.GUI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using MILEDEX.Common;
using MILEDEX.OSAccess;
using MILEDEX.ViewLibrary;
using MILEDEX.ViewLibrary.Enumerations;
using System.ComponentModel;
using System.Text.RegularExpressions;

namespace MILEDEX.UserGUI
{
    public partial class FormActions : MILEDEX.WinCEControls.FormWithTryAction, IForscusForms
	{
        private MILEDEX.WinCEControls.TransparentLabel transparentLabelManualAction;
        public MILEDEX.WinCEControls.ColoredButton coloredButtonReagentOpen;
        private MILEDEX.WinCEControls.ColoredButton coloredButtonNeedleOpen;
        private MILEDEX.WinCEControls.ColoredButton coloredButtonService;
        private MILEDEX.WinCEControls.ColoredButton coloredButtonDatabaseOpen;
        /// <summary>
        /// Owning main form. Every dialog switch, status-bar update and controller call in this
        /// class goes through it, so the constructor stores it before anything else uses it.
        /// </summary>
        public FormInitial formInitial;
        private MILEDEX.WinCEControls.ColoredButton coloredButtonControlSamples;
        private MILEDEX.WinCEControls.ColoredButton coloredButton1;
        private MILEDEX.WinCEControls.ColoredButton coloredButtonPrintServiceLog;
        /// <summary>
        /// Service-code question dialog, created in the constructor. Its AccessCodeNeeded flag
        /// decides whether the service button asks CLIA for authorization or opens the code dialog
        /// directly.
        /// </summary>
        internal FormQuestion formQuestion;
        /// <summary>
        /// Created on the first DoBatchAnalysis and reused afterwards through SetupDialog.
        /// </summary>
        public FormBatchAnalysesNew theNewBatchForm;
        private MILEDEX.WinCEControls.ColoredButton btnSetDateTime;
        private MILEDEX.WinCEControls.ColoredButton btnBatchAnalysis;
        private MILEDEX.WinCEControls.TransparentPanel transparentPanel1;
        private MILEDEX.WinCEControls.CheckBoxSound cbMaintenance;
        /// <summary>
        /// Created by ShowLogfile, and created again whenever the previous instance is no longer
        /// Created.
        /// </summary>
        public FormLogfile theLogfileForm;
        private PictureBox pictureBox1;
        private MILEDEX.WinCEControls.ColoredButton btnShowCLIALog;
        /// <summary>
        /// Created on the first needle-button click and reset to null if showing it throws, so the
        /// next click builds it again.
        /// </summary>
        public FormChangeNeedle theChangeNeedleForm;
        /// <summary>
        /// Enabled in InitializeComponent with a 250 ms interval, so it starts ticking as soon as
        /// the form is constructed.
        /// </summary>
        private System.Windows.Forms.Timer timerActions;
        private System.ComponentModel.IContainer components;

        // Value returned by GetUsageFilter() when no usage filter is set
        private const int NoUsageFilter = -2147483647;

        /// <summary>
        /// Set by PopulateServiceLogStrings to the path prefix of the latest saved report, and
        /// returned by ShowLogfile and ClickPrintServiceLog. It stays empty until a report has been
        /// compiled.
        /// </summary>
        string LastLogSavePrefix = "";
        /// <summary>
        /// Shared report buffer. PopulateServiceLogStrings and ToPrinter clear and refill it,
        /// AddStringToList appends to it when doPrint is true, and this same instance is handed to
        /// FormLogfile and FormPrint. Entries are strings, except the log messages that
        /// PopulateServiceLogStrings stores as ServiceLogItem objects.
        /// </summary>
        internal System.Collections.ArrayList printStrings = new ArrayList();

        // The maximum nr of chrs in a line
        internal int lineLong = 90;

        /// <summary>
        /// InitialLocation is assigned before the designer code runs. formQuestion is built only
        /// after formInitial is stored, because it takes the same main form.
        /// </summary>
        public FormActions(FormInitial f)
        {
            InitialLocation = CommonConstants.DialogLocation;
            InitializeComponent();

            formInitial = f;
            formQuestion = new FormQuestion(formInitial);
        }

        // -------
        public void ActivateForm()
        {
            // Batch analysis is enabled unless the patient form reports NoPatientRegistered. The
            // flag is re-read on every activation.
            btnBatchAnalysis.Enabled = !formInitial.formPatient.NoPatientRegistered;
            formInitial.SetBackgroundHeader(ForscusForms.FormActions);

            Show();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #region Windows Forms Designer generated code
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormActions));
            this.coloredButtonReagentOpen = new MILEDEX.WinCEControls.ColoredButton();
            this.coloredButtonDatabaseOpen = new MILEDEX.WinCEControls.ColoredButton();
            this.coloredButton1 = new MILEDEX.WinCEControls.ColoredButton();
            this.coloredButtonControlSamples = new MILEDEX.WinCEControls.ColoredButton();
            this.btnBatchAnalysis = new MILEDEX.WinCEControls.ColoredButton();
            this.coloredButtonNeedleOpen = new MILEDEX.WinCEControls.ColoredButton();
            this.coloredButtonPrintServiceLog = new MILEDEX.WinCEControls.ColoredButton();
            this.coloredButtonService = new MILEDEX.WinCEControls.ColoredButton();
            this.transparentLabelManualAction = new MILEDEX.WinCEControls.TransparentLabel();
            this.btnSetDateTime = new MILEDEX.WinCEControls.ColoredButton();
            this.transparentPanel1 = new MILEDEX.WinCEControls.TransparentPanel();
            this.cbMaintenance = new MILEDEX.WinCEControls.CheckBoxSound();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnShowCLIALog = new MILEDEX.WinCEControls.ColoredButton();
            this.timerActions = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // coloredButtonReagentOpen
            // 
            resources.ApplyResources(this.coloredButtonReagentOpen, "coloredButtonReagentOpen");
            this.coloredButtonReagentOpen.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
            this.coloredButtonReagentOpen.BackColorControl = null;
            this.coloredButtonReagentOpen.Blink = 0;
            this.coloredButtonReagentOpen.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.coloredButtonReagentOpen.LastControl = null;
            this.coloredButtonReagentOpen.MultipleLines = false;
            this.coloredButtonReagentOpen.Name = "coloredButtonReagentOpen";
            this.coloredButtonReagentOpen.NextControl = this.coloredButtonDatabaseOpen;
            this.coloredButtonReagentOpen.NormalImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonReagentOpen.NormalImage")));
            this.coloredButtonReagentOpen.PressedImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonReagentOpen.PressedImage")));
            this.coloredButtonReagentOpen.RepeatKey = false;
            this.coloredButtonReagentOpen.Transparent = true;
            this.coloredButtonReagentOpen.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.coloredButtonReagentOpen.Click += new System.EventHandler(this.coloredButtonAction2_Click);
            // 
            // coloredButtonDatabaseOpen
            // 
            resources.ApplyResources(this.coloredButtonDatabaseOpen, "coloredButtonDatabaseOpen");
            this.coloredButtonDatabaseOpen.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
            this.coloredButtonDatabaseOpen.BackColorControl = null;
            this.coloredButtonDatabaseOpen.Blink = 0;
            this.coloredButtonDatabaseOpen.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.coloredButtonDatabaseOpen.LastControl = null;
            this.coloredButtonDatabaseOpen.MultipleLines = false;
            this.coloredButtonDatabaseOpen.Name = "coloredButtonDatabaseOpen";
            this.coloredButtonDatabaseOpen.NextControl = this.coloredButton1;
            this.coloredButtonDatabaseOpen.NormalImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonDatabaseOpen.NormalImage")));
            this.coloredButtonDatabaseOpen.PressedImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonDatabaseOpen.PressedImage")));
            this.coloredButtonDatabaseOpen.RepeatKey = false;
            this.coloredButtonDatabaseOpen.Transparent = true;
            this.coloredButtonDatabaseOpen.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.coloredButtonDatabaseOpen.Click += new System.EventHandler(this.coloredButtonDatabaseOpen_Click);
            // 
            // coloredButton1
            // 
            resources.ApplyResources(this.coloredButton1, "coloredButton1");
            this.coloredButton1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
            this.coloredButton1.BackColorControl = null;
            this.coloredButton1.Blink = 0;
            this.coloredButton1.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.coloredButton1.LastControl = null;
            this.coloredButton1.MultipleLines = false;
            this.coloredButton1.Name = "coloredButton1";
            this.coloredButton1.NextControl = this.coloredButtonControlSamples;
            this.coloredButton1.NormalImage = ((System.Drawing.Image)(resources.GetObject("coloredButton1.NormalImage")));
            this.coloredButton1.PressedImage = ((System.Drawing.Image)(resources.GetObject("coloredButton1.PressedImage")));
            this.coloredButton1.RepeatKey = false;
            this.coloredButton1.Transparent = true;
            this.coloredButton1.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.coloredButton1.Click += new System.EventHandler(this.coloredButton1_Click);
            // 
            // coloredButtonControlSamples
            // 
            resources.ApplyResources(this.coloredButtonControlSamples, "coloredButtonControlSamples");
            this.coloredButtonControlSamples.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
            this.coloredButtonControlSamples.BackColorControl = null;
            this.coloredButtonControlSamples.Blink = 0;
            this.coloredButtonControlSamples.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.coloredButtonControlSamples.LastControl = null;
            this.coloredButtonControlSamples.MultipleLines = false;
            this.coloredButtonControlSamples.Name = "coloredButtonControlSamples";
            this.coloredButtonControlSamples.NextControl = this.btnBatchAnalysis;
            this.coloredButtonControlSamples.NormalImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonControlSamples.NormalImage")));
            this.coloredButtonControlSamples.PressedImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonControlSamples.PressedImage")));
            this.coloredButtonControlSamples.RepeatKey = false;
            this.coloredButtonControlSamples.Transparent = true;
            this.coloredButtonControlSamples.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.coloredButtonControlSamples.Click += new System.EventHandler(this.coloredButtonControlSamples_Click);
            // 
            // btnBatchAnalysis
            // 
            resources.ApplyResources(this.btnBatchAnalysis, "btnBatchAnalysis");
            this.btnBatchAnalysis.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
            this.btnBatchAnalysis.BackColorControl = null;
            this.btnBatchAnalysis.Blink = 0;
            this.btnBatchAnalysis.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnBatchAnalysis.LastControl = null;
            this.btnBatchAnalysis.MultipleLines = false;
            this.btnBatchAnalysis.Name = "btnBatchAnalysis";
            this.btnBatchAnalysis.NextControl = this.coloredButtonNeedleOpen;
            this.btnBatchAnalysis.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnBatchAnalysis.NormalImage")));
            this.btnBatchAnalysis.PressedImage = ((System.Drawing.Image)(resources.GetObject("btnBatchAnalysis.PressedImage")));
            this.btnBatchAnalysis.RepeatKey = false;
            this.btnBatchAnalysis.Transparent = true;
            this.btnBatchAnalysis.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnBatchAnalysis.Click += new System.EventHandler(this.btnBatchAnalysis_Click);
            // 
            // coloredButtonNeedleOpen
            // 
            resources.ApplyResources(this.coloredButtonNeedleOpen, "coloredButtonNeedleOpen");
            this.coloredButtonNeedleOpen.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
            this.coloredButtonNeedleOpen.BackColorControl = null;
            this.coloredButtonNeedleOpen.Blink = 0;
            this.coloredButtonNeedleOpen.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.coloredButtonNeedleOpen.LastControl = null;
            this.coloredButtonNeedleOpen.MultipleLines = false;
            this.coloredButtonNeedleOpen.Name = "coloredButtonNeedleOpen";
            this.coloredButtonNeedleOpen.NextControl = this.coloredButtonPrintServiceLog;
            this.coloredButtonNeedleOpen.NormalImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonNeedleOpen.NormalImage")));
            this.coloredButtonNeedleOpen.PressedImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonNeedleOpen.PressedImage")));
            this.coloredButtonNeedleOpen.RepeatKey = false;
            this.coloredButtonNeedleOpen.Transparent = true;
            this.coloredButtonNeedleOpen.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.coloredButtonNeedleOpen.Click += new System.EventHandler(this.coloredButtonNeedleOpen_Click);
            // 
            // coloredButtonPrintServiceLog
            // 
            resources.ApplyResources(this.coloredButtonPrintServiceLog, "coloredButtonPrintServiceLog");
            this.coloredButtonPrintServiceLog.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
            this.coloredButtonPrintServiceLog.BackColorControl = null;
            this.coloredButtonPrintServiceLog.Blink = 0;
            this.coloredButtonPrintServiceLog.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.coloredButtonPrintServiceLog.LastControl = null;
            this.coloredButtonPrintServiceLog.MultipleLines = false;
            this.coloredButtonPrintServiceLog.Name = "coloredButtonPrintServiceLog";
            this.coloredButtonPrintServiceLog.NextControl = this.coloredButtonService;
            this.coloredButtonPrintServiceLog.NormalImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonPrintServiceLog.NormalImage")));
            this.coloredButtonPrintServiceLog.PressedImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonPrintServiceLog.PressedImage")));
            this.coloredButtonPrintServiceLog.RepeatKey = false;
            this.coloredButtonPrintServiceLog.Transparent = true;
            this.coloredButtonPrintServiceLog.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.coloredButtonPrintServiceLog.Click += new System.EventHandler(this.coloredButtonPrintServiceLog_Click);
            // 
            // coloredButtonService
            // 
            resources.ApplyResources(this.coloredButtonService, "coloredButtonService");
            this.coloredButtonService.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
            this.coloredButtonService.BackColorControl = null;
            this.coloredButtonService.Blink = 0;
            this.coloredButtonService.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.coloredButtonService.LastControl = null;
            this.coloredButtonService.MultipleLines = false;
            this.coloredButtonService.Name = "coloredButtonService";
            this.coloredButtonService.NextControl = null;
            this.coloredButtonService.NormalImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonService.NormalImage")));
            this.coloredButtonService.PressedImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonService.PressedImage")));
            this.coloredButtonService.RepeatKey = false;
            this.coloredButtonService.Transparent = true;
            this.coloredButtonService.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.coloredButtonService.Click += new System.EventHandler(this.coloredButtonService_Click);
            // 
            // transparentLabelManualAction
            // 
            resources.ApplyResources(this.transparentLabelManualAction, "transparentLabelManualAction");
            this.transparentLabelManualAction.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
            this.transparentLabelManualAction.Blink = 0;
            this.transparentLabelManualAction.ForeColor = System.Drawing.Color.Navy;
            this.transparentLabelManualAction.FrameColor = System.Drawing.Color.Black;
            this.transparentLabelManualAction.Framed = false;
            this.transparentLabelManualAction.Name = "transparentLabelManualAction";
            this.transparentLabelManualAction.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.transparentLabelManualAction.Transparent = true;
            this.transparentLabelManualAction.Click += new System.EventHandler(this.transparentLabelManualAction_Click);
            // 
            // btnSetDateTime
            // 
            resources.ApplyResources(this.btnSetDateTime, "btnSetDateTime");
            this.btnSetDateTime.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
            this.btnSetDateTime.BackColorControl = null;
            this.btnSetDateTime.Blink = 0;
            this.btnSetDateTime.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnSetDateTime.LastControl = null;
            this.btnSetDateTime.MultipleLines = false;
            this.btnSetDateTime.Name = "btnSetDateTime";
            this.btnSetDateTime.NextControl = this.btnBatchAnalysis;
            this.btnSetDateTime.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnSetDateTime.NormalImage")));
            this.btnSetDateTime.PressedImage = ((System.Drawing.Image)(resources.GetObject("btnSetDateTime.PressedImage")));
            this.btnSetDateTime.RepeatKey = false;
            this.btnSetDateTime.Transparent = true;
            this.btnSetDateTime.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnSetDateTime.Click += new System.EventHandler(this.btnSetDateTime_Click);
            // 
            // transparentPanel1
            // 
            resources.ApplyResources(this.transparentPanel1, "transparentPanel1");
            this.transparentPanel1.BackColor = System.Drawing.Color.Gray;
            this.transparentPanel1.Frame = MILEDEX.WinCEControls.FrameType.Box;
            this.transparentPanel1.Framed = false;
            this.transparentPanel1.Name = "transparentPanel1";
            this.transparentPanel1.PenColor = System.Drawing.Color.Black;
            this.transparentPanel1.Transparent = false;
            // 
            // cbMaintenance
            // 
            resources.ApplyResources(this.cbMaintenance, "cbMaintenance");
            this.cbMaintenance.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cbMaintenance.Name = "cbMaintenance";
            this.cbMaintenance.PenColor = System.Drawing.SystemColors.ControlText;
            this.cbMaintenance.Silent = false;
            this.cbMaintenance.Click += new System.EventHandler(this.cbMaintenance_Click);
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // btnShowCLIALog
            // 
            resources.ApplyResources(this.btnShowCLIALog, "btnShowCLIALog");
            this.btnShowCLIALog.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
            this.btnShowCLIALog.BackColorControl = null;
            this.btnShowCLIALog.Blink = 0;
            this.btnShowCLIALog.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnShowCLIALog.LastControl = null;
            this.btnShowCLIALog.MultipleLines = false;
            this.btnShowCLIALog.Name = "btnShowCLIALog";
            this.btnShowCLIALog.NextControl = null;
            this.btnShowCLIALog.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnShowCLIALog.NormalImage")));
            this.btnShowCLIALog.PressedImage = ((System.Drawing.Image)(resources.GetObject("btnShowCLIALog.PressedImage")));
            this.btnShowCLIALog.RepeatKey = false;
            this.btnShowCLIALog.Transparent = true;
            this.btnShowCLIALog.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnShowCLIALog.Click += new System.EventHandler(this.btnShowCLIALog_Click);
            // 
            // timerActions
            // 
            this.timerActions.Enabled = true;
            this.timerActions.Interval = 250;
            this.timerActions.Tick += new System.EventHandler(this.timerActions_Tick);
            // 
            // FormActions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
            this.ControlBox = false;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.btnShowCLIALog);
            this.Controls.Add(this.cbMaintenance);
            this.Controls.Add(this.transparentPanel1);
            this.Controls.Add(this.btnSetDateTime);
            this.Controls.Add(this.btnBatchAnalysis);
            this.Controls.Add(this.coloredButtonPrintServiceLog);
            this.Controls.Add(this.coloredButton1);
            this.Controls.Add(this.coloredButtonControlSamples);
            this.Controls.Add(this.coloredButtonDatabaseOpen);
            this.Controls.Add(this.coloredButtonService);
            this.Controls.Add(this.coloredButtonNeedleOpen);
            this.Controls.Add(this.transparentLabelManualAction);
            this.Controls.Add(this.coloredButtonReagentOpen);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.Name = "FormActions";
            this.LocationChanged += new System.EventHandler(this.FormActions_LocationChanged);
            this.GotFocus += new System.EventHandler(this.FormActions_GotFocus);
            this.Resize += new System.EventHandler(this.FormActions_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

		}
        #endregion Windows Forms Designer generated code

        #region def

		private void coloredButtonPatient_Click(object sender, System.EventArgs e)
		{
			formInitial.DoShow( formInitial.formPatient );
		}

        private void coloredButtonGraphs_Click(object sender, System.EventArgs e)
		{
			// The graphs form's patient combo is refilled from the patient form's registered
			// patients before it is shown, so it reflects the current list.
			formInitial.formGraphs.SetPatientCombo( formInitial.formPatient.theRegisteredPatients, false );
			formInitial.DoShow(formInitial.formGraphs);
		}

		private void coloredButtonAction1_Click(object sender, System.EventArgs e)
		{
		}

		private void coloredButtonAction2_Click(object sender, System.EventArgs e)
		{
			// We must calibrate after we change reagent-cassette.
			// To calibrate we go to the batch analysis dialog, so we must tell the statusform
			// from what dialog we have been...
            formInitial.formStatus.LastDialogWhenReagentClick = DialogForm.DialogFormActions;
			// The cassette-code dialog is recorded as the last dialog before it is shown.
			// Separately, the status form keeps the actions dialog as the origin of the reagent
			// click.
			formInitial.SetLastDialog(DialogForm.DialogFormCassetteCode);

			// Setup receives RennodexParameters.UseCassetteCode on every click, so a change of
			// that setting takes effect the next time.
			formInitial.formCassetteCode.Setup(RennodexParameters.UseCassetteCode);
			formInitial.DoShow(formInitial.formCassetteCode);
		}

		private void transparentLabelChangeWasteBottle_Click(object sender, System.EventArgs e)
		{
		}

        /// <summary>
        /// Open the form for access to the patient database.
        /// </summary>
        public void DoOpenDatabase()
        {
            formInitial.DoShow(formInitial.formDatabase);
        }

        private void coloredButtonDatabaseOpen_Click(object sender, System.EventArgs e)
        {
            // With no usage filter the database opens at once. Otherwise the CLIA state decides:
            // when active, a ManageDatabase request is sent with the current analyte combination
            // instead of opening here; when off, it opens directly; any other state only shows a
            // message if IsCLIAActive reports false.
            if ((int)formInitial.theIViewController.GetUsageFilter() == NoUsageFilter)
            {
                DoOpenDatabase();
                return;
            }
            switch (formInitial.CLIAIsActive)
            {
                case CLIAIsActive.Yes:
                    if (!CLIA.SendAuthorizationRequest(AuthorizeCathegory.ManageDatabase, formInitial.formStatus.GetAnalyteCombination()))
                    {
                        bool theReply = CLIA.SendAuthorizationRequest(AuthorizeCathegory.ManageDatabase, formInitial.formStatus.GetAnalyteCombination());
                    }
                    break;
                case CLIAIsActive.No:
                    DoOpenDatabase();
                    break;
                default:
                    if (!formInitial.IsCLIAActive())
                    {
                        FormYesNo.ShowDialog("CLIA not found 6");
                        break;
                    }
                    break;
            }
        }

        private void coloredButtonReagentClose_Click(object sender, System.EventArgs e)
		{
		}

		private void transparentLabelManualAction_Click(object sender, System.EventArgs e)
		{
		}

		private void coloredButtonParametersDefine_Click(object sender, System.EventArgs e)
		{
		}

        private void coloredButtonNeedleOpen_Click(object sender, System.EventArgs e)
        {
            // The ChangingSampleNeedle flag is raised before the needle form is created or shown.
            // If either step throws, the catch lowers the flag again, drops the form so the next
            // click rebuilds it, and swallows the exception.
            formInitial.ChangingSampleNeedle = true;
            try
            {
                if (theChangeNeedleForm == null)
                {
                    // A full garbage collection runs before the needle form is constructed. That
                    // happens only on the first click or after a failure cleared the reference.
                    GC.Collect();
                    theChangeNeedleForm = new FormChangeNeedle(formInitial);
                }
                formInitial.DoShow(theChangeNeedleForm);
            }
            catch
            {
                formInitial.ChangingSampleNeedle = false;
                theChangeNeedleForm = null;
                GC.Collect();
            }
        }

        private void coloredButtonNeedleClose_Click(object sender, System.EventArgs e)
        {

        }

        #endregion

        /// <summary>
        /// Open the form to change the password.
        /// </summary>
        public void DoOpenServiceCode()
        {
            // Opens the code dialog with whatever verification requirement formQuestion currently
            // holds.
            DoOpenServiceCode(formQuestion.AccessCodeNeeded);
        }

        /// <summary>
        /// Open the form to have access to service password handling.
        /// </summary>
        /// <param name="verificationNeeded">If true, verification of old password is required before allowing a new one.</param>
        public void DoOpenServiceCode(bool verificationNeeded)
        {
            // With UseSIP, the shared formSIP is set up as the control question: labels and help
            // strings come from formQuestion, and its question controls are brought to the front
            // before it is shown. Without it, formQuestion itself is shown.
            if (RennodexParameters.UseSIP)
            {
               formInitial.SIPfor = SIPforEnum.ControlQuestion;
               formInitial.formSIP.labelEnterCode.Text = formQuestion.labelEnterCode.Text;
               formInitial.formSIP.sip.BlockInvalidInputChars = false;
               formInitial.formSIP.lbFunc.Text = formQuestion.Text;
               
               formInitial.formSIP.lbFunc.Visible = true;
               formInitial.formSIP.pnControlQuestion.BringToFront();
               formInitial.formSIP.lbFunc.BringToFront();
               formInitial.formSIP.labelEnterCode.BringToFront();
               formInitial.formSIP.btOK.BringToFront();
               formInitial.formSIP.btCancel.BringToFront();
               // Help strings are copied into the combo box only while it is empty, so repeated
               // calls add no duplicates. Once filled, it keeps its first set of items.
               if (formInitial.formSIP.cboxHelp.Items.Count == 0)
               {
                  for (int i = 0; i < formQuestion.HelpStrings.Length; i++)
                  {
                     formInitial.formSIP.cboxHelp.Items.Add(formQuestion.HelpStrings[i]);
                  }
               }
               // SelectedIndex -1 clears any help entry left selected from a previous visit.
               formInitial.formSIP.cboxHelp.SelectedIndex = -1;
               formInitial.formSIP.SetServiceCodeAttributes(verificationNeeded);
               // The flag is also stored on formQuestion, so the service button's next click sees
               // the same verification requirement.
               formQuestion.AccessCodeNeeded = verificationNeeded;
               formInitial.formSIP.cboxShowHelp.Checked = RennodexParameters.ShowServiceCodeHelpText;
               formInitial.formSIP.Show();
               // The service-code box is focused only after Show, once the form is visible.
               formInitial.formSIP.sipTextBoxServiceCode.Focus();
            }
            else
            {
               formQuestion.cboxHelp.SelectedIndex = -1;
               formQuestion.DoShow(verificationNeeded);
            }
        }
        
        private void coloredButtonService_Click(object sender, System.EventArgs e)
        {
            // The service-code timer is reset on every click, before any authorization path is
            // chosen.
            formQuestion.ResetTheServiceCodeTimer();
            if ((int)formInitial.theIViewController.GetUsageFilter() == NoUsageFilter)
            {
                DoOpenServiceCode();
            }
            else
            {
                switch (formInitial.CLIAIsActive)
                {
                    case CLIAIsActive.Yes:
                            // CLIA is asked for ServiceCode authorization only when formQuestion
                            // requires an access code. Otherwise the code dialog opens without a
                            // request.
                            if (formQuestion.AccessCodeNeeded)
                            {
                                if (!CLIA.SendAuthorizationRequest(AuthorizeCathegory.ServiceCode, formInitial.formStatus.GetAnalyteCombination()))
                                {
                                    bool theReply = CLIA.SendAuthorizationRequest(AuthorizeCathegory.ServiceCode, formInitial.formStatus.GetAnalyteCombination());
                                }
                            }
                            else
                            {
                                DoOpenServiceCode();
                            }
                        break;
                    case CLIAIsActive.No:
                        DoOpenServiceCode();
                        break;
                    default:
                        // This default branch carries on after the not-found message and follows
                        // the same access-code rule as the active case.
                        if (!formInitial.IsCLIAActive())
                        {
                            FormYesNo.ShowDialog("CLIA not found 6");
                        }
                        if (formQuestion.AccessCodeNeeded)
                        {
                            if (!CLIA.SendAuthorizationRequest(AuthorizeCathegory.ServiceCode, formInitial.formStatus.GetAnalyteCombination()))
                            {
                                bool theReply = CLIA.SendAuthorizationRequest(AuthorizeCathegory.ServiceCode, formInitial.formStatus.GetAnalyteCombination());
                            }
                        }
                        else
                        {
                            DoOpenServiceCode();
                        }
                        break;
                }
            }
        }

        public void DisplayControlSamples()
        {
            // The status bar is disabled while the control-samples form is shown, and DoEvents
            // lets that state paint first. The finally re-enables it on the actions tab and hides
            // any FormYesNo message, even if DoShow throws.
            formInitial.FormStatusEnable(false);
            Application.DoEvents();
            try
            {
                formInitial.DoShow(formInitial.formControlSamples);
            }
            finally
            {
                FormYesNo.DoHide();
                formInitial.FormStatusEnable(true, FormStatus.DialogIndicatorTab.ditActions);
            }
        }

        private void coloredButtonControlSamples_Click(object sender, System.EventArgs e)
        {
            DisplayControlSamples();
        }

        private void coloredButton1_Click(object sender, System.EventArgs e)
        {
            formInitial.DoShow(formInitial.formRennodexParameters);
        }

        public void OnShowForm()
        {
            // Runs when this form is shown. Status messages are reactivated, the status bar is
            // enabled, this dialog becomes the last dialog, and focus starts on the reagent
            // button.
            formInitial.ActivateStatusMessages();
            formInitial.FormStatusEnable(true);
            formInitial.SetLastDialog(DialogForm.DialogFormActions);
            coloredButtonReagentOpen.Focus();
        }

        private void FormActions_GotFocus(object sender, System.EventArgs e)
        {
            // Each time focus returns, the status bar is re-enabled on the actions tab and the
            // maintenance buttons are re-applied from the check box. Their visibility therefore
            // follows cbMaintenance and CLIAActivated after another dialog closes, and the status
            // messages lose their modal flag.
            formInitial.FormStatusEnable(true, FormStatus.DialogIndicatorTab.ditActions);
            SetMaintenanceButtons(cbMaintenance.Checked);
			formInitial.formStatusMessages.ModalDialog = false;
        }

        private System.Collections.ArrayList PrintCalibrationData(bool doPrint)
        {
            // Returns the calibration section as bare lines; with doPrint true, each line is also
            // appended with a newline to printStrings. The section is built only if the controller
            // reports a reagent set code or a calibration status with an analyte code; otherwise
            // an empty list comes back. Both callers pass false and copy the lines themselves.
            ArrayList retList = new ArrayList();
            bool storedDataExists = false;
            bool doUseCalInformation = false;
            ArrayList calStatus = formInitial.theIViewController.GetCalibrationStatus(out storedDataExists);
            // One status entry with a non-null AnalyteCode is enough to include calibration
            // details, so the loop stops at the first one.
            for (int i = 0; i < calStatus.Count; i++)
            {
                if (((CalibrationStatus)calStatus[i]).AnalyteCode != null)
                {
                    doUseCalInformation = true;
                    break;
                }
            }

            string theLotNo= formInitial.theIViewController.CurrentReagentSetCode();
            // A non-empty reagent set code is printed as the cassette lot. An empty code falls
            // back to a custom cassette that lists each vial position's type, but only if
            // calibration details were found above.
            if (theLotNo != null && theLotNo.Length > 0)
            {
                AddStringToList(retList, formInitial.LocRM.GetString("strCalibrations") + ":", doPrint);
                // Splits the lot into three groups of three characters, so "123456789" becomes
                // "123 456 789". The code needs at least nine characters, because Substring throws
                // on a shorter one; characters past the ninth are dropped.
                theLotNo = theLotNo.Substring(0, 3) + " " + theLotNo.Substring(3, 3) + " " + theLotNo.Substring(6, 3);
                AddStringToList(retList, String.Format(formInitial.LocRM.GetString("strReagentCassette") + ": {0}", theLotNo), doPrint);
                doUseCalInformation = true;
            } // empty reagentSetCode
            else if(doUseCalInformation)
            {
                AddStringToList(retList, formInitial.LocRM.GetString("strCalibrations") + ":", doPrint);
                string customString = formInitial.LocRM.GetString("strCustom");
                AddStringToList(retList, String.Format(formInitial.LocRM.GetString("strReagentCassette") + ": {0}", customString), doPrint);
                // Lists positions 1 to 8, with a blank line after position 6 that splits the list
                // into six and two.
                for (int i = 1; i <= 8; i++)
                {
                    string theName;
                    WinCEControls.ReagentVialStatus theRS = formInitial.formStatus.GetReagentVial(i);
                    switch (theRS.ReagentType)
                    {
                        case WinCEControls.EnumReagentType.Calibrator:
                            theName = formInitial.theCalibrator;
                            break;
                        case WinCEControls.EnumReagentType.ControlElevated:
                            theName = formInitial.LocRM.GetString("strControlHigh");
                            break;
                        case WinCEControls.EnumReagentType.ControlLow:
                            theName = formInitial.LocRM.GetString("strControlLow");
                            break;
                        case WinCEControls.EnumReagentType.ControlNormal:
                            theName = formInitial.LocRM.GetString("strControlNormal");
                            break;
                        case WinCEControls.EnumReagentType.Glucose:
                            theName = formInitial.LocRM.GetString("strGlucose");
                            break;
                        case WinCEControls.EnumReagentType.Lactate:
                            theName = formInitial.LocRM.GetString("strLactate");
                            break;
                        case WinCEControls.EnumReagentType.Glutamate:
                            theName = formInitial.LocRM.GetString("strGlutamate");
                            break;
                        case WinCEControls.EnumReagentType.Glycerol:
                            theName = formInitial.LocRM.GetString("strGlycerol");
                            break;
                        case WinCEControls.EnumReagentType.Pyruvate:
                            theName = formInitial.LocRM.GetString("strPyruvate");
                            break;
                        case WinCEControls.EnumReagentType.Urea:
                            theName = formInitial.LocRM.GetString("strUrea");
                            break;
                        // Reagent types not named above print an empty name after the position
                        // number.
                        default:
                            theName = "";
                            break;
                    }
                    // A PreClinical linearity interval is flagged by appending " (*)" to the name,
                    // as in "Position 3: " followed by the localized glucose name and " (*)".
                    if (theRS.LinearityInterval == WinCEControls.LinearityIntervalEnum.PreClinical)
                    {
                        theName += " (*)";
                    }
                    AddStringToList(retList, "Position " + i.ToString() + ": " + theName, doPrint);
                    if (i == 6)
                    {
                       AddStringToList(retList, "", doPrint);
                    }
                }
            }

            double[] calResults = null;
            double[] sdev = null;
            double[] cv = null;
            DateTime[] dt = null;
            bool[] atCalibration = null;
            CalibrationOutcome[] outcomes = null;
            string theString;

            // For each analyte that has calibration rows, blanks or controls, this prints one line
            // per row, then the mean and relative deviation of the accepted calibrations, then the
            // blank and control counters.
            if (doUseCalInformation)
            {
                foreach (string theAnalyte in formInitial.theIViewController.GetAllAnalyteCodes())
                {
                    int blankCount;
                    int controlCount;

                    blankCount = 0;
                    controlCount = 0;

                    // The out arrays are read together at the same index i (calResults, sdev, cv,
                    // dt, atCalibration, outcomes), so all of them must be at least as long as
                    // calResults.
                    formInitial.theIViewController.GetCalibrationFactors(theAnalyte, out calResults, out sdev, out cv, out dt, out atCalibration, out outcomes, out blankCount, out controlCount);
                    if (calResults.Length + blankCount + controlCount > 0)
                    {
                        double average = 0;
                        double average2 = 0;
                        int calibrationCount = 0;
                        int numOutliers = 0;

                        AddStringToList(retList, "_______________________________", doPrint);
                        AddStringToList(retList, String.Format(formInitial.LocRM.GetString("stringAnalyte") + ": {0}", formInitial.LocRM.GetString("str" + theAnalyte)), doPrint);
                        if (calResults.Length > 0)
                        {
                            string thisDate = "";
                            string lastDate = "";
                            string theFormat = "f3";
                            for (int i = 0; i < calResults.Length; i++)
                            {
                                theFormat = "f3";
                                // Values use three decimals unless the result, its sdev or its cv
                                // reaches 10, then two. A result of 9.8764 prints as "9.876", but
                                // if its sdev is 12.3 the same row prints "9.88".
                                if (calResults[i] >= 10 || sdev[i] >= 10 || cv[i] >= 10)
                                    theFormat = "f2";
                                thisDate = dt[i].ToString("yyMMdd");
                                // A yyMMdd header is written only when the date differs from the
                                // previous row's. Rows are therefore grouped under their day as
                                // long as they arrive in date order.
                                if (thisDate != lastDate)
                                {
                                    lastDate = thisDate;
                                    AddStringToList(retList, thisDate + ":", doPrint);
                                }
                                // Calibration rows show the result; other rows leave that column
                                // blank, because the format skips argument {1}. Non-calibration
                                // rows later get the outcome name appended, and NaN values print
                                // as "*???*".
                                if (atCalibration[i])
                                    theString = String.Format("{0} {1} ({2}+{3})", dt[i].ToString("HH:mm"), Double.IsNaN(calResults[i]) ? "*???*" : calResults[i].ToString(theFormat), Double.IsNaN(sdev[i]) ? "*???*" : sdev[i].ToString(theFormat), Double.IsNaN(cv[i]) ? "*???*" : cv[i].ToString(theFormat));
                                else
                                    theString = String.Format("{0}       ({2}+{3})", dt[i].ToString("HH:mm"), Double.IsNaN(calResults[i]) ? "*???*" : calResults[i].ToString(theFormat), Double.IsNaN(sdev[i]) ? "*???*" : sdev[i].ToString(theFormat), Double.IsNaN(cv[i]) ? "*???*" : cv[i].ToString(theFormat));
                                // Only calibration rows with a real number feed the statistics:
                                // average collects the sum, average2 the sum of squares, and
                                // calibrationCount the count.
                                if (atCalibration[i] && !Double.IsNaN(calResults[i]))
                                {
                                    average += calResults[i];
                                    average2 += calResults[i] * calResults[i];
                                    calibrationCount++;
                                }
                                // Rows with either deviate-too-much outcome count as outliers in
                                // the BB figure below.
                                if (outcomes[i] == CalibrationOutcome.CalibratorInjectionsDeviateTooMuch || outcomes[i] == CalibrationOutcome.CalibrationsDeviateTooMuch)
                                {
                                    numOutliers++;
                                }
                                if (atCalibration[i])
                                    AddStringToList(retList, theString, doPrint);
                                else
                                    AddStringToList(retList, theString + String.Format(" {0}", outcomes[i].ToString()), doPrint);
                            }
                            // average1 is the mean. deviation is the sample standard deviation
                            // from the sums, sqrt((n·Σx² − (Σx)²) / n / (n−1)), expressed as a
                            // percentage of the mean. For results 2 and 4: n = 2, Σx = 6, Σx² =
                            // 20, (40 − 36)/2/1 = 2, sqrt gives 1.414 and the mean is 3, so StDev%
                            // is 47.14%. With one value the deviation is 0.
                            double average1 = average / calibrationCount;
                            double deviation;
                            if (calibrationCount < 2)
                                deviation = 0;
                            else
                                deviation = Math.Sqrt((double)(calibrationCount * average2 - average * average) / calibrationCount / (calibrationCount - 1));
                            deviation = deviation / average1 * 100;
                            theString = String.Format("Av. = {0,1:f3}, StDev% = {1,1:f2}%", average1, deviation);
                            AddStringToList(retList, "", doPrint);
                            AddStringToList(retList, theString, doPrint);
                            AddStringToList(retList, "", doPrint);
                        }
                        // BL, CI and CL print the blank, control and accepted-calibration counts.
                        // The number in brackets is the total of rows, whether at calibration or
                        // not.
                        theString = String.Format("BL: {0}, CI: {1}, CL: {2} ({3})", blankCount, controlCount, calibrationCount, calResults.Length);
                        AddStringToList(retList, theString, doPrint);
                        // BCI is the controls left after two per accepted calibration; BB is the
                        // blanks left after one per non-outlier row. Each is also shown as a share
                        // of its total. With 10 controls and 3 calibrations, BCI is 4 (40.00%);
                        // with 12 blanks, 5 rows and 1 outlier, BB is 8 (66.67%).
                        var _calibrationInterval = (controlCount - 2 * calibrationCount);
                        var _blankInterval = (blankCount - (calResults.Length - numOutliers));
                        theString = String.Format("BB: {0} ({1,4:f2}%), BCI: {2} ({3,4:f2}%)", _blankInterval, 100.0 * _blankInterval / blankCount, _calibrationInterval, 100.0 * _calibrationInterval / controlCount);
                        AddStringToList(retList, theString, doPrint);
                        AddStringToList(retList, "", doPrint);

                    } // there are some calibrations
                } // foreach theAnalyte
                // After the last analyte, a rule and two blank lines close the section.
                AddStringToList(retList, "_______________________________", doPrint);
				AddStringToList(retList, "", doPrint);
				AddStringToList(retList, "", doPrint);				
                return retList;
            }
            else
			{
                return retList;
			}
        }

        // Add the string "s" to list.
        // if "doPrint" then add even to printStrings
        private void AddStringToList(ArrayList theStrings, string s, bool doPrint)
        {
            // The list gets the bare string, while printStrings gets it with a trailing newline,
            // matching the newline-terminated lines of the print version.
            theStrings.Add(s);
            if (doPrint)
                printStrings.Add(s + "\n");
        }

        /// <summary>
        /// The wash and waste containers' remaining volume and capacity, as the machine parameters
        /// hold them.
        /// </summary>
        private System.Collections.ArrayList PrintWaterLevels(bool doPrint)
        {
            // Each name is paired with one row of the parameter table, where column 0 is remaining
            // volume and column 1 capacity. This gives "Wash: remaining / capacity", the same for
            // Waste, then a blank line; the values are printed exactly as the controller returns
            // them.
            ArrayList retList = new ArrayList();
            string[] names = { "Wash", "Waste" };
            MachineParameter[,] parameters = { { MachineParameter.WASH_CONTAINER_REMAINING_VOLUME, MachineParameter.WASH_CONTAINER_CAPACITY },
                                               { MachineParameter.WASTE_CONTAINER_REMAINING_VOLUME, MachineParameter.WASTE_CONTAINER_CAPACITY } };
            for (int i = 0; i < names.Length; i++)
                AddStringToList(retList, String.Format("{0}: {1} / {2}", names[i], formInitial.theIViewController.GetMachineParameter(parameters[i, 0]),
                    formInitial.theIViewController.GetMachineParameter(parameters[i, 1])), doPrint);
            AddStringToList(retList, "", doPrint);
            return retList;
        }

        private System.Collections.ArrayList PrintMachineInfo(bool doPrint)
        {
            // Returns the counter lines and also appends one tab-separated row to the activity
            // log: timestamp, startups, analysis cycles, rinse cycles, cleaning and total hours.
            // Every report compiled therefore adds a row to that log.
            ArrayList retList = new ArrayList();

            TimeSpan total;
            try
            {
                // UPTIME_TOTAL is read as a tick count (100 ns units) for the TimeSpan. A value
                // that does not convert falls back to zero, which suppresses the TH line.
                total = new TimeSpan(Convert.ToInt64(formInitial.theIViewController.GetMachineParameter(MachineParameter.UPTIME_TOTAL)));
            }
            catch
            {
                total = new TimeSpan(0);
            }
            string ts;
            string ac;
            string rc;
            string cr;

            string str;
            ts = formInitial.theIViewController.GetMachineParameter(MachineParameter.STARTUP_TOTAL);
            ac = formInitial.theIViewController.GetMachineParameter(MachineParameter.UPTIME_ANALYSIS_CYCLES);
            rc = formInitial.theIViewController.GetMachineParameter(MachineParameter.UPTIME_RINSE_CYCLES);
            cr = formInitial.theIViewController.GetMachineParameter(MachineParameter.UPTIME_CLEANING);

            // Each counter is printed and added to the log row only when the controller returns
            // it. If the startup count is missing, the row has no timestamp and starts with a tab.
            if (ts != null)
            {
                AddStringToList(retList, String.Format("TS (Total startups): {0}", ts), doPrint);
                str = String.Format("{0}\t{1}", DateTime.Now.ToString("yyMMdd hhmm"), ts);
            }
            else
                str = "";

            if (ac != null)
            {
                AddStringToList(retList, String.Format("AC (Analysis cycles): {0}", ac), doPrint);
                str += String.Format("\t{0}", ac);
            }

            if (rc != null)
            {
                AddStringToList(retList, String.Format("RC (Rinse Cycles): {0}", rc), doPrint);
                str += String.Format("\t{0}", rc);
            }

            if (cr != null)
            {
                AddStringToList(retList, String.Format("CR (Cleaning racks): {0}", cr), doPrint);
                str += String.Format("\t{0}", cr);
            }

            // Total hours are rounded to whole hours with F0; for example, 36,000,000,000 ticks
            // print as "1 h".
            if (total > new TimeSpan(0))
            {
                AddStringToList(retList, String.Format("TH (Total hours): {0:F0} h", total.TotalHours), doPrint);
                str += String.Format("\t{0:F0}", total.TotalHours);
            }

            AddStringToList(retList, "", doPrint);
            // The activity row is appended even when every counter was missing; in that case it is
            // an empty string.
            LogMaster.AppendLog(LogMaster.ActivityLogFileName, str);
            return retList;
        }

        // The "prefix" should be the Date and Time: yyyMMdd HHmm...
        private void SaveTheTemperatureLogs(String prefix)
        {
            // The stores are tried in turn: SD card, USB stick, then the network store if
            // UseNetworkStore is set. A store is used only when GetStoragePath returns a path and
            // its mount directory exists. A failure on one store shows its error, and the next
            // store is still tried.
            string theStoreDir = FormInitial.GetStoragePath(PatientDataDeviceEnum.SDCard, true);

            if (theStoreDir != null && Directory.Exists("C:\\PELNOVIK\\SDMEMORY\\"))
            {
                try
                {
                    if (File.Exists(LogMaster.TemperatureLogFileName))
                    {
                        // The SD copies keep the plain file names and overwrite the previous ones.
                        // The USB and network copies carry the prefix, so exports made at other
                        // times keep their own files.
                        File.Copy(LogMaster.TemperatureLogFileName, Path.Combine(theStoreDir, LogMaster.TEMPERATURELOG_FILENAME), true);
                    }
                    if (File.Exists(LogMaster.CellTemperatureLogFileName))
                    {
                        File.Copy(LogMaster.CellTemperatureLogFileName, Path.Combine(theStoreDir, LogMaster.CELL_TEMPERATURELOG_FILENAME), true);
                    }
                }
                catch (Exception exc)
                {
                    FormYesNo.ShowDialog("SD Card error: " + exc.Message);
                }
            }
            theStoreDir = FormInitial.GetStoragePath(PatientDataDeviceEnum.USB, true);

            if (theStoreDir != null && Directory.Exists(CommonConstants.USB_STORE))
            {
                try
                {
                    if (File.Exists(LogMaster.TemperatureLogFileName))
                    {
                        File.Copy(LogMaster.TemperatureLogFileName, Path.Combine(theStoreDir, prefix + LogMaster.TEMPERATURELOG_FILENAME), true);
                    }
                    if (File.Exists(LogMaster.CellTemperatureLogFileName))
                    {
                        File.Copy(LogMaster.CellTemperatureLogFileName, Path.Combine(theStoreDir, prefix + LogMaster.CELL_TEMPERATURELOG_FILENAME), true);
                    }
                }
                catch (Exception exc)
                {
                    FormYesNo.ShowDialog("USB memory stick error: " + exc.Message);
                }
            }

            if (RennodexParameters.UseNetworkStore)
            {
                theStoreDir = FormInitial.GetStoragePath(PatientDataDeviceEnum.Network, true);
                if (theStoreDir != null && Directory.Exists(RennodexParameters.NetworkStore))
                {
                    try
                    {
                        if (File.Exists(LogMaster.TemperatureLogFileName))
                        {
                            File.Copy(LogMaster.TemperatureLogFileName, Path.Combine(theStoreDir, prefix + LogMaster.TEMPERATURELOG_FILENAME), true);
                        }

                        if (File.Exists(LogMaster.CellTemperatureLogFileName))
                        {
                            File.Copy(LogMaster.CellTemperatureLogFileName, Path.Combine(theStoreDir, prefix + LogMaster.CELL_TEMPERATURELOG_FILENAME), true);
                        }
                    }
                    catch (Exception exc)
                    {
                        FormYesNo.ShowDialog("Network Path = " + theStoreDir + "\nError: " + exc.Message);
                    }
                }
            }
        }

        // Saves 'fromFileName' on results-store with the 'toFileName'
        private void SaveTheLog(String fromFileName, String toFileName)
        {
            // Follows the same store order and existence checks as SaveTheTemperatureLogs, but the
            // caller picks the target name, so every store gets the same name. A missing source
            // file is skipped silently on each store.
            string theStoreDir = FormInitial.GetStoragePath(PatientDataDeviceEnum.SDCard, true);

            if (theStoreDir != null && Directory.Exists("C:\\PELNOVIK\\SDMEMORY\\"))
            {
                try
                {
                    if (File.Exists(fromFileName))
                    {
                        File.Copy(fromFileName, Path.Combine(theStoreDir, toFileName), true);
                    }
                }
                catch (Exception exc)
                {
                    FormYesNo.ShowDialog("SD Card error: " + exc.Message);
                }
            }
            theStoreDir = FormInitial.GetStoragePath(PatientDataDeviceEnum.USB, true);

            if (theStoreDir != null && Directory.Exists(CommonConstants.USB_STORE))
            {
                try
                {
                    if (File.Exists(fromFileName))
                    {
                        File.Copy(fromFileName, Path.Combine(theStoreDir, toFileName), true);
                    }
                }
                catch (Exception exc)
                {
                    FormYesNo.ShowDialog("USB memory stick error: " + exc.Message);
                }
            }

            if (RennodexParameters.UseNetworkStore)
            {
                theStoreDir = FormInitial.GetStoragePath(PatientDataDeviceEnum.Network, true);
                if (theStoreDir != null && Directory.Exists(RennodexParameters.NetworkStore))
                {
                    try
                    {
                        if (File.Exists(fromFileName))
                        {
                            File.Copy(fromFileName, Path.Combine(theStoreDir, toFileName), true);
                        }
                    }
                    catch (Exception exc)
                    {
                        FormYesNo.ShowDialog("Network Path = " + theStoreDir + "\nError: " + exc.Message);
                    }
                }
            }
        }

        private String DoTheActualSave(ArrayList printStrings, PatientDataDeviceEnum dataDevice)
        {
            // Saves without a file-name prefix.
            return DoTheActualSave(printStrings, dataDevice, "");
        }
        private string DoTheActualSave(ArrayList printStrings, PatientDataDeviceEnum dataDevice, string prefix)
        {
            // Writes the report to prefix + "Logfile.txt" in the device's full storage path,
            // replacing any file of that name. It then copies the installation log, if present, to
            // the base path as logfile.txt and to the full path as InstallationLog.txt. Returns
            // the base path, or null when the device has none, in which case nothing is written.
            string theLogFileName = Path.Combine("C:\\PELNOVIK", "logfile.txt");

            string theStoreDir = FormInitial.GetStoragePath(dataDevice, false);
            string theFullStoreDir = FormInitial.GetStoragePath(dataDevice, true);
            if (theStoreDir != null)
            {
                StreamWriter sw = new StreamWriter(Path.Combine(theFullStoreDir, prefix + "Logfile.txt"), false);
                try
                {
                    foreach (object aString in printStrings)
                    {
                        // ServiceLogItem entries are written through their ToString and everything
                        // else as is, so the mixed list from PopulateServiceLogStrings saves as
                        // plain text.
                        if (aString is ServiceLogItem)
                        {
                            sw.WriteLine(((ServiceLogItem)aString).ToString());
                        }
                        else
                        {
                            sw.WriteLine(aString);
                        }
                    }
                }
                finally
                {
                    // Close runs in finally, with its own exceptions swallowed, so a write error
                    // still releases the file before propagating to the caller.
                    try
                    {
                        sw.Close();
                    }
                    catch
                    {
                    }
                }

                // Exceptions from these copies propagate to the caller, which catches and drops
                // them.
                if (File.Exists(theLogFileName))
                {
                    File.Copy(theLogFileName, Path.Combine(theStoreDir, "logfile.txt"), true);
                    File.Copy(theLogFileName, Path.Combine(theFullStoreDir, "InstallationLog.txt"), true);
                }
                // The media indicator is reset with the argument-less SetExternalMedia after each
                // save; the caller set a specific medium just before.
                formInitial.formStatus.SetExternalMedia();
            }
            return theStoreDir;
        }

        // Compile the service log to the printStrings
        // First populates the printStrings (for Logfile)
        // Its displayed by calling the ShowLogfile()
        // These strings are also used when printing the Logfile
        public System.Collections.ArrayList PopulateServiceLogStrings(Boolean includeWaterLevels, Boolean includeCalibrations, Boolean includeMessages, Boolean showCalibrationsOnly)
        {
            // The buffer is cleared first, so the result replaces whatever ToPrinter or an earlier
            // call left. The service log is fetched even when messages are not included.
            printStrings.Clear();
            int log_nr = 0;

            string[] serviceStrings = formInitial.theIViewController.GetServiceLog();

            // The inner try builds the report and swallows any error, so whatever was built so far
            // is still saved. The outer finally restores the cursor and the media indicator on
            // every exit, the early calibrations-only return included.
            try
            {
                try
                {
                    // lastLineEmpty records whether the last line added was a closing rule. Each
                    // section adds a leading rule only when the previous one did not end with one,
                    // so rules are never doubled.
                    Boolean lastLineEmpty = true;	// If last printed line was empty..
                    ArrayList printRetList = null;
                    // With showCalibrationsOnly, the header, counters, messages and levels are all
                    // skipped. The method then returns right after the calibration section,
                    // without saving anything to any store.
                    if (!showCalibrationsOnly)
                    {
                        printStrings.Add("_______________________________");
                        printStrings.Add(string.Format(System.Globalization.CultureInfo.CurrentCulture,formInitial.LocRM.GetString("strServiceLogHeader"), DateTime.Now));
                        printStrings.Add("_______________________________");
                        printStrings.Add(formInitial.LocRM.GetString("strRennodexID") + " " + formInitial.theIViewController.GetSerialNo());
                        printStrings.Add(String.Format("Main Board = {0}" , formInitial.MainBoardIdentity));
                        printStrings.Add(String.Format("Detector = {0}" , formInitial.DetectorIdentity));
                        printStrings.Add(String.Format("Measurement cell = {0}" , formInitial.MeasurementCellIdentity));
                        printStrings.Add(String.Format("Cannula = {0} {1}", formInitial.CannulaType, formInitial.GetCannulaRef()));
                        printStrings.Add(String.Format("IP = {0}", MILEDEXListener.LocalIPAddress().ToString()));
                        printStrings.Add(String.Format("MAC = {0}", (OS_Access.GetMacAddress())));
                        printStrings.Add(SWVersion());
                        printStrings.Add(SystemData());
                        printStrings.Add("_______________________________");
                        // Counters are fetched with doPrint false and copied here; the call also
                        // appends a row to the activity log.
                        printRetList = PrintMachineInfo(false);
                        if(printRetList != null) 
                        foreach(string strStr in printRetList) 
                            printStrings.Add(strStr);

                        lastLineEmpty = false;
                        if (includeMessages)
                        {
                            // filter repeated rows in servicelog

                            Application.DoEvents();
                            

                            ArrayList serviceStringsFiltered = new System.Collections.ArrayList();
                            ServiceLogItem lastReadItem = null;
                            ServiceLogItem currentItem;
                            // Consecutive entries with the same originalString are folded into one
                            // ServiceLogItem, whose replica count rises once per repeat. An item
                            // joins the filtered list only when a different entry follows it. For
                            // log lines A, A, B, the list gets A with one extra replica, then B.
                            foreach (string log_str in serviceStrings)
                            {
                                log_nr++;
                                
                                //if duplicate, don't log
                                if (lastReadItem == null)
                                {
                                    lastReadItem = new ServiceLogItem(log_str);

                                }
                                else
                                {
                                    currentItem = new ServiceLogItem(log_str);

                                    if (lastReadItem.originalString == currentItem.originalString)
                                    {
                                        lastReadItem.replica++;

                                    }
                                    else                             
                                    {
                                        serviceStringsFiltered.Add(lastReadItem);
                                        lastReadItem = new ServiceLogItem(log_str);

                                    }

                                }
                            }
                            
                            // The last pending item is added after the loop unless its original
                            // string is empty. An empty log leaves lastReadItem null, and nothing
                            // is added.
                            if (lastReadItem != null && lastReadItem.originalString != "")
                                serviceStringsFiltered.Add(lastReadItem);
                            
                            foreach(ServiceLogItem it in serviceStringsFiltered)
                            {
                                // The ServiceLogItem objects themselves go into printStrings, not
                                // their text; DoTheActualSave turns them into text with ToString.
                                printStrings.Add(it);
                                
                            }
                            printStrings.Add("_______________________________");
                            lastLineEmpty = true;
                        }
                        
                        if (includeWaterLevels)
                        {

                            // DoEvents runs between sections to process pending window messages
                            // during the compilation.
                            Application.DoEvents();
                            if (!lastLineEmpty)
                            {
                                printStrings.Add("_______________________________");
                            }
                            lastLineEmpty = false;
                            printRetList = PrintWaterLevels(false);
                            if (printRetList != null)
                            {
                                foreach (string strStr in printRetList)
                                    printStrings.Add(strStr);
                                printStrings.Add("_______________________________");
                                lastLineEmpty = true;
                            }
                        }
                    }

                    // Calibrations are added when either flag is set. The non-short-circuit | is
                    // harmless here, since both operands are plain booleans.
                    if (includeCalibrations | showCalibrationsOnly) 
                    {
                        Application.DoEvents();
                        if (!lastLineEmpty)
                        {
                            printStrings.Add("_______________________________");
                        }
                        printRetList = PrintCalibrationData(false);
                        lastLineEmpty = false;
                        if (printRetList != null)
                        {
                            foreach (string strStr in printRetList)
                                printStrings.Add(strStr);
                                
                            lastLineEmpty = true;
                        }
                    }

                    if (showCalibrationsOnly)
                    {
                        return printStrings;
                    }

                    if (!lastLineEmpty)
                    {
                        printStrings.Add("_______________________________");
                    }
                    // The closing lines are added only to the full report. A failure above skips
                    // them, but the partial report is still saved below.
                    printStrings.Add(formInitial.LocRM.GetString("strEndServiceReport"));
                    printStrings.Add("_______________________________");
                
                    lastLineEmpty = true; 
                }
                catch
                {
                }
                Application.DoEvents();
                string theLogPrefix="";
                string theStoreDir = "";

                try
                {
                    // The SD card is detected through its fixed mount directory. LastLogSavePrefix
                    // briefly holds the SD storage path and is overwritten below.
                    if (Directory.Exists("C:\\PELNOVIK\\SDMEMORY\\"))
                    {
                        formInitial.formStatus.SetExternalMedia(MILEDEX.Common.GUI.Enums.ExternalMedia.SDCard);
                        theStoreDir = DoTheActualSave(printStrings, PatientDataDeviceEnum.SDCard);
                        LastLogSavePrefix = theStoreDir;
                    }
                }
                catch
                {
                }
                Application.DoEvents();

                // The prefix is the date as yyyMMdd, the 24-hour time and the serial number, each
                // followed by a space. It names the USB and network report files and the extra
                // logs.
                theLogPrefix = DateTime.Now.ToString("yyyMMdd HHmm") + " " + formInitial.theIViewController.GetSerialNo() + " ";
                // LastLogSavePrefix ends up as the bare prefix when neither USB nor network saves.
                // Otherwise it is that store's path joined with the prefix, and the network store
                // wins when both succeed.
                LastLogSavePrefix = theLogPrefix;
                try
                {
                    if (Directory.Exists(CommonConstants.USB_STORE))
                    {
                        formInitial.formStatus.SetExternalMedia(MILEDEX.Common.GUI.Enums.ExternalMedia.USBMemory);
                        theStoreDir = DoTheActualSave(printStrings, PatientDataDeviceEnum.USB, theLogPrefix);
                        LastLogSavePrefix = Path.Combine(theStoreDir, theLogPrefix);
                    }
                }
                catch
                {
                }
                Application.DoEvents();
                if (RennodexParameters.UseNetworkStore)
                {
                    try
                    {
                        if (Directory.Exists(RennodexParameters.NetworkStore))
                        {
                            formInitial.formStatus.SetExternalMedia(MILEDEX.Common.GUI.Enums.ExternalMedia.NetworkStore);
                            theStoreDir = DoTheActualSave(printStrings, PatientDataDeviceEnum.Network, theLogPrefix);
                            LastLogSavePrefix = Path.Combine(theStoreDir, theLogPrefix);
                        }
                    }
                    catch
                    {
                    }
                }
                // Save the temperature, air gap and activity logs
                try
                {
                    // The extra logs are saved after the report. SaveTheTemperatureLogs and
                    // SaveTheLog show their own store errors; anything else thrown here is
                    // swallowed.
                    SaveTheTemperatureLogs(theLogPrefix);
                    SaveTheLog(LogMaster.AirGapLogFileName, theLogPrefix + LogMaster.AIRGAPLOG_FILENAME);
                    SaveTheLog(LogMaster.ActivityLogFileName, theLogPrefix + LogMaster.ACTIVITYLOG_FILENAME);
                }
                catch
                {
                }
                return printStrings;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
                Cursor.Show();
                formInitial.formStatus.SetExternalMedia();
            }
        }
        /// <summary>
        /// Return the MAC address that correspondes to the IP number in the specified router ARP table
        /// </summary>
        /// <param name="ip">The IP must exist in router ARP table</param>
        /// <returns></returns>
        public string getMacByIp(string ip)
        {
           List<MacIpPair> macIPList = GetAllMacAddressesAndIppairs();
           // The IP must equal the captured ARP text exactly. The first match's MAC is returned in
           // upper case, and null when there is no match.
           int index = macIPList.FindIndex(x => x.IpAddress == ip);
           if (index >= 0) {
              return macIPList[index].MacAddress.ToUpper();
           }
           else {
              return null;
           }
        }
        /// <summary>
        /// Structure
        /// </summary>
        public struct MacIpPair
        {
           public string MacAddress;
           public string IpAddress;
        }
        /// <summary>
        /// Get all MAC addresses and IP pairs found in ARP router table
        /// </summary>
        /// <returns>List with MAC and IP</returns>
        public List<MacIpPair> GetAllMacAddressesAndIppairs()
        {
           // Runs "arp -a" without a window, reads all its standard output and collects every
           // IP/MAC pair the pattern finds. The ip group takes four runs of one to three digits
           // with optional dots; the mac group takes six two-digit hex pairs with optional
           // hyphens, case-insensitively. The MAC keeps the casing arp printed.
           List<MacIpPair> mip = new List<MacIpPair>();

           Process pProcess = new Process();
           pProcess.StartInfo.FileName = "arp";
           pProcess.StartInfo.Arguments = string.Format("-a ");
           pProcess.StartInfo.UseShellExecute = false;
           pProcess.StartInfo.RedirectStandardOutput = true;
           pProcess.StartInfo.CreateNoWindow = true;
           pProcess.Start();
           // ReadToEnd blocks until arp closes its output, so the call waits for the command to
           // finish writing.
           string cmdOutput = pProcess.StandardOutput.ReadToEnd();
           string pattern = @"(?<ip>([0-9]{1,3}\.?){4})\s*(?<mac>([a-f0-9]{2}-?){6})";

           foreach (Match m in Regex.Matches(cmdOutput, pattern, RegexOptions.IgnoreCase))
           {
              mip.Add(new MacIpPair()
              {
                 MacAddress = m.Groups["mac"].Value,
                 IpAddress = m.Groups["ip"].Value
              });
           }
           return mip;
        }

        // Return "00 0E 04 00 <Hi> <Lo>" from "MAC-pnnnn"
        private string MainBoardToMAC(String mainBoard)
        {
            // Takes the part after the first hyphen, parses it as a decimal number and renders it
            // as four hex digits split into two pairs after the fixed prefix. "MAC-4660" gives
            // 4660 = 0x1234 and "00 0E 04 00 12 34". An empty string, no hyphen past position 0, a
            // non-number, or a value of 0 or less returns "".
            if (mainBoard != "")
            {
                int i;
                int d = 0;
                i = mainBoard.IndexOf("-");
                if (i > 0)
                {
                    // Skip the first "-"
                    mainBoard = mainBoard.Substring(i + 1, mainBoard.Length - i - 1);
                    try
                    {
                        d = Int32.Parse(mainBoard);
                    }
                    catch
                    {
                    }
                }
                if (d > 0)
                {
                    String MAC_byte;
                    MAC_byte = d.ToString("X4");
                    MAC_byte = MAC_byte.Substring(0, 2) + " " + MAC_byte.Substring(2, 2);
                    return "00 0E 04 00 " + MAC_byte;
                }
            }
            return "";
        }
        
        // Open the log file...
        // Displays the compiled service log
        // returns the prefix of the last saved log
        internal String ShowLogfile()
        {
            // The wait cursor is painted first. A live FormLogfile is refreshed from printStrings
            // instead of rebuilt, while a closed or never-made one is created anew. The form is
            // shown through DoShow and then by Show, and the prefix of the last save is returned.
            Cursor.Current = Cursors.WaitCursor;
            Application.DoEvents();                     // Show cursor
            if ((theLogfileForm == null) || !theLogfileForm.Created)
            {
                theLogfileForm = new FormLogfile(this, printStrings, false);	//  false -> Edit 
            }
            else
            {
                theLogfileForm.RefreshListbox();
            }
            Cursor.Current = Cursors.Default;
            formInitial.DoShow(theLogfileForm);
			
            theLogfileForm.Show();
            return LastLogSavePrefix;
        }

        // Called when the "Print Servicelog" button is clicked...
        internal String ClickPrintServiceLog()
        {
            // Compiles, saves and shows the full report exactly as the button does. It then hides
            // the log form again, marks this dialog as last and re-enables the status bar, relying
            // on ShowLogfile having created theLogfileForm.
            coloredButtonPrintServiceLog_Click(this, EventArgs.Empty);
            theLogfileForm.Hide();
            formInitial.SetLastDialog(DialogForm.DialogFormActions);
            formInitial.FormStatusEnable(true);
            return LastLogSavePrefix;
        }

        // Get all the log info, display it in the LogFile list box and send to sd/usb in the PrintPatientData
        private void coloredButtonPrintServiceLog_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Builds and saves the full report, with levels, calibrations and messages; the
                // returned list is the same printStrings instance. FormYesNo is hidden in finally,
                // even if compiling or showing throws.
                printStrings = PopulateServiceLogStrings(true, true, true, false);

                ShowLogfile();
            }
            finally
            {
                FormYesNo.DoHide();
            }
        }

        public Boolean ClearServiceLog()
        {
            // Asks for confirmation with the normal cursor, and restores the caller's cursor
            // afterwards on yes, no or an exception. Only yes clears the controller's service log
            // and returns true.
            Cursor theCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.Default;
                if (FormYesNo.ShowDialog(formInitial.LocRM.GetString("strClearServiceLog"), MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    formInitial.theIViewController.ClearServiceLog();
                    return true;
                }
                return false;
            }
            finally
            {
                Cursor.Current=theCursor;
            }
        }

        // Sends the service log to printer...
        // Also used when sending data to USB and SD
        public void ToPrinter(Boolean includeWaterLevels, Boolean includeCalibrations, Boolean includeMessages, Boolean wordWrap)
        {
            // Fetches the current service log and builds the print version of the report from it.
            string[] serviceStrings = formInitial.theIViewController.GetServiceLog();
            ToPrinter(serviceStrings, includeWaterLevels, includeCalibrations, includeMessages, wordWrap);
        }

        // Used to print the complete servicelog to printer...
        public void ToPrinter()
        {
            // Full report with levels, calibrations and messages; long messages are truncated
            // rather than wrapped.
            ToPrinter(true, true, true, false);
        }

        public string SWVersion()
        {
            return string.Format("SW: {0}", OS_Access.GetAssemblyVersion());
        }

        public string SystemData()
        {
            // Joins the database size and managed memory figures, for example "DB: 5.00 MB, TM:
            // 1.50 MB".
            return string.Format("{0}, {1}", DBSize(), GlobalMemory());
        }

        public string DBSize()
        {
            FileInfo dbfi = new FileInfo("C:\\PELNOVIK\\MCU\\" + "RennodexDB.sdf"); // the database's file name as the core writes it (Path.Combine adds a '/' under Mono)

            // Divides the length in bytes by 1048576 and shows two decimals, so 5242880 bytes give
            // "DB: 5.00 MB". FileInfo.Length throws FileNotFoundException when the file is absent.
            return string.Format("DB: {0} MB", (dbfi.Length / 1048576.0).ToString("F2"));
        }

        public string GlobalMemory()
        {
            // GetTotalMemory(false) reports the managed heap without forcing a collection first.
            return string.Format("TM: {0} MB", (GC.GetTotalMemory(false) / 1048576.0).ToString("F2"));
        }

        private void UnderlineHelper()
        {
            // A short rule of 70 underscores follows the report header; the long variant uses
            // lineLong, 90.
            UnderlineHelper(70);
        }

        private void UnderlineHelperLong()
        {
            UnderlineHelper(lineLong);
        }

        private void UnderlineHelper(int length)
        {
            // Rules carry a trailing newline, like every other line of the print version.
            printStrings.Add(new string('_', length) + "\n");
        }

        /// <summary>
        /// Splits a line longer than lineLong into newline-terminated pieces in printStrings. First
        /// it breaks at the last space within the first lineLong characters, dropping that space,
        /// for as long as one is found past position 0. Whatever remains is cut into hard chunks of
        /// lineLong. At lineLong 90, 100 characters with the last early space at index 80 give 80
        /// and 19 characters; 200 characters without spaces give 90, 90 and 20.
        /// </summary>
        private void WrapaLine(string aLine)
        {
            int wrap_i = 0;
            // Substring needs aLine to hold at least lineLong characters; the only caller passes
            // longer lines.
            wrap_i = aLine.Substring(0, lineLong).LastIndexOf(" ");
            if (wrap_i > 0)
            {
                do
                {
                    printStrings.Add(aLine.Substring(0, wrap_i) + "\n");
                    aLine = aLine.Substring(wrap_i + 1);
                    if (aLine.Length > lineLong)
                    {
                        wrap_i = aLine.Substring(0, lineLong).LastIndexOf(" ");
                    }
                    else
                    {
                        wrap_i = 0;
                    }
                } while(wrap_i > 0);
            }

            if(aLine.Length > 0)
            {
                string txt = "";
                do
                {
                    if (aLine.Length > lineLong)
                    {
                        txt = aLine.Substring(0, lineLong);
                        printStrings.Add(txt + "\n");
                        aLine = aLine.Substring(lineLong);
                    }
                    else
                    {
                        txt = aLine;
                        printStrings.Add(txt + "\n");
                        aLine = "";
                    }
                } while (aLine.Length > 0);
            }
        }


        /// <summary>
        /// This function exists for compiling of printed log, e.g. including Levels and Calibrations
        /// </summary>
        public void DoPrint()
        {
            // Does nothing while the graphs form is printing. Otherwise the shared FormPrint is
            // created on first use, or given the current printStrings and a fresh header, and then
            // shown.
            if (!formInitial.formGraphs.isPrinting)
            {
                var pheader = string.Format(System.Globalization.CultureInfo.CurrentCulture, formInitial.LocRM.GetString("strServiceLogHeader"), DateTime.Now);
                if (formInitial.formGraphs.formPrint == null)
                {
                    formInitial.formGraphs.formPrint = new FormPrint(formInitial, printStrings, enumPrintSource.psServiceLog, pheader);
                }
                else
                {
                    formInitial.formGraphs.formPrint.UpdatePatientData(printStrings, enumPrintSource.psServiceLog, pheader);
                }
                formInitial.DoShow(formInitial.formGraphs.formPrint);
            }
        }

        // Store information from the printer to print the Service Log.
        private void ToPrinter(string[] serviceStrings, Boolean includeWaterLevels, Boolean includeCalibrations, Boolean includeMessages, Boolean wordWrap)
        {
            // Builds the print version: every entry is a newline-terminated string, and long
            // messages are truncated or wrapped to lineLong. Errors while building are shown in a
            // message box; the print form is still shown afterwards with whatever was built,
            // unless printing is already in progress.
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                printStrings.Clear();
                printStrings.Add(string.Format(System.Globalization.CultureInfo.CurrentCulture, formInitial.LocRM.GetString("strServiceLogHeader"), DateTime.Now) + "\n");
                UnderlineHelper();

                printStrings.Add(formInitial.LocRM.GetString("strRennodexID") + " " + formInitial.theIViewController.GetSerialNo() + "\n");
                printStrings.Add(string.Format("Main Board = {0}", formInitial.MainBoardIdentity) + "\n");
                printStrings.Add(string.Format("Detector = {0}", formInitial.DetectorIdentity) + "\n");
                printStrings.Add(string.Format("Measurement cell = {0}", formInitial.MeasurementCellIdentity) + "\n");
                string MAC = (MILEDEXListener.LocalIPAddress().ToString());
                printStrings.Add(string.Format("IP = {0}", MAC) + "\n");
                printStrings.Add(string.Format("MAC = {0}", (OS_Access.GetMacAddress()) + "\n"));
                printStrings.Add(SWVersion() + "\n");
                printStrings.Add(SystemData() + "\n");
                UnderlineHelperLong();
                // With doPrint true, the counter lines go straight into printStrings, and the
                // returned list is not needed. This also appends a row to the activity log.
                PrintMachineInfo(true);

                if (includeMessages)
                {
                    // Folds consecutive duplicates the same way as PopulateServiceLogStrings, but
                    // only each item's short text is printed.
                    ArrayList serviceStringsFiltered = new System.Collections.ArrayList();
                    ServiceLogItem lastReadItem = null;
                    ServiceLogItem currentItem;
                    foreach (string log_str in serviceStrings)
                    {
                        //if duplicate, don't log
                        if (lastReadItem == null)
                        {
                            lastReadItem = new ServiceLogItem(log_str);
                        }
                        else
                        {
                            currentItem = new ServiceLogItem(log_str);

                            if (lastReadItem.originalString == currentItem.originalString)
                            {
                                lastReadItem.replica++;

                            }
                            else
                            {
                                serviceStringsFiltered.Add(lastReadItem);
                                lastReadItem = new ServiceLogItem(log_str);

                            }

                        }
                    } // foreach(log_str...

                    if (lastReadItem != null && lastReadItem.originalString != "")
                        serviceStringsFiltered.Add(lastReadItem);


                    string str = "";
                    foreach (object svItem in serviceStringsFiltered)
                    {
                        str = ((ServiceLogItem)svItem).ToStringShort();

                        if (!wordWrap)
                        {
                            // Without word wrap, a long message is cut to lineLong − 5 characters
                            // plus " ...". At lineLong 90 that is 85 + 4 = 89 characters, which
                            // stays within the line.
                            if (str.Length > lineLong)
                            {
                                str = str.Substring(0, lineLong - 5) + " ...";
                            }
                            printStrings.Add(str + "\n");
                        }
                        else
                        {
                            // With word wrap, only messages longer than lineLong go through
                            // WrapaLine, which meets its length requirement.
                            if (str.Length > lineLong)
                            {
                                WrapaLine(str);
                            }
                            else
                            {
                                printStrings.Add(str + "\n");
                            }
                        }
                    }
                }

                if (includeWaterLevels)
                {
                    UnderlineHelperLong();
                    // Water levels are appended directly through doPrint.
                    PrintWaterLevels(true);
                }

                if (includeCalibrations)
                {
                    UnderlineHelperLong();
                    // Calibration lines come back without newlines, because doPrint is false, and
                    // get one here.
                    foreach (string calLine in PrintCalibrationData(false))
                    {
                        printStrings.Add(calLine + "\n");
                    }
                }

                printStrings.Add(formInitial.LocRM.GetString("strEndServiceReport") + "\n");
                UnderlineHelperLong();
            }
            catch (Exception e)
            {
                FormYesNo.ShowDialog("Error: " + e.Message, "FormAction - ToPrinter");
            }
            finally
            {
                Cursor.Show();
                Cursor.Current = Cursors.Default;
            }

            if (!formInitial.formGraphs.isPrinting)
            {
                var pheader = string.Format(System.Globalization.CultureInfo.CurrentCulture, formInitial.LocRM.GetString("strServiceLogHeader"), DateTime.Now);
                if (formInitial.formGraphs.formPrint == null)
                {
                    formInitial.formGraphs.formPrint = new FormPrint(formInitial, printStrings, enumPrintSource.psServiceLog, pheader);
                }
                else
                {
                    formInitial.formGraphs.formPrint.UpdatePatientData(printStrings, enumPrintSource.psServiceLog, pheader);
                }
                formInitial.DoShow(formInitial.formGraphs.formPrint);
            }
        }

        private void btnBatchAnalysis_Click(object sender, System.EventArgs e)
        {
            // Same authorization pattern as the database button, with RunBatchSamples. With no
            // filter or CLIA off, the batch dialog runs at once; with CLIA active, only the
            // request is sent.
            if ((int)formInitial.theIViewController.GetUsageFilter() == NoUsageFilter)
            {
                DoBatchAnalysis();
                return;
            }
            switch (formInitial.CLIAIsActive)
            {
                case CLIAIsActive.Yes:
                    CLIA.SendAuthorizationRequest(AuthorizeCathegory.RunBatchSamples, formInitial.formStatus.GetAnalyteCombination());
                    break;
                case CLIAIsActive.No:
                    DoBatchAnalysis();
                    return;
                default:
                    if (!formInitial.IsCLIAActive())
                    {
                        FormYesNo.ShowDialog("CLIA not found 1");
                        break;
                    }
                    break;
            }
        }


        public void DoBatchAnalysis()
        {
            // This form and the status bar are disabled while the batch form is created or set up.
            // The finally re-enables this form and the cursor, but not the status bar.
            Enabled = false;
            formInitial.FormStatusEnable(false);

            Cursor.Current = Cursors.WaitCursor;
            try
            {
                if (theNewBatchForm == null)
                {
                    // FormActions_GotFocus is detached while the batch form is constructed, so
                    // focus changes during construction neither re-enable the status bar nor
                    // redraw the maintenance buttons. It is reattached right after, and later
                    // calls reuse the form through SetupDialog.
                    this.GotFocus -= new EventHandler(FormActions_GotFocus);
                    theNewBatchForm = new FormBatchAnalysesNew(formInitial);
                    this.GotFocus += new EventHandler(FormActions_GotFocus);
                }
                else
                {
                    theNewBatchForm.SetupDialog();
                }

                // DoShow is given the dialog identifier here, and the batch form is then shown
                // explicitly.
                formInitial.DoShow(DialogForm.DialogFormBatchNew);
                theNewBatchForm.Show();
            }
            finally
            {
                Enabled = true;
                Cursor.Current = Cursors.Default;
            }
        }

        public void RestoreDialog()
        {
            // Brings this form back to the front and re-enables the status bar on the actions tab.
            Show();
            BringToFront();
            formInitial.FormStatusEnable(true, FormStatus.DialogIndicatorTab.ditActions);
        }

        private void btnSetDateTime_Click(object sender, System.EventArgs e)
        {
            formInitial.DoShow(formInitial.formDateTime);
        }

        private void SetMaintenanceButtons(bool enable)
        {
            // Four maintenance buttons follow the check box directly. The CLIA log button also
            // needs CLIAActivated and is enabled whenever it becomes visible.
            coloredButtonNeedleOpen.Visible = enable;
            coloredButtonService.Visible = enable;
            btnSetDateTime.Visible = enable;
            coloredButtonPrintServiceLog.Visible = enable;
            btnShowCLIALog.Visible = enable && CLIAActivated;
            if(btnShowCLIALog.Visible)
            {
                btnShowCLIALog.Enabled = true;
            }
        }

        private void cbMaintenance_Click(object sender, System.EventArgs e)
        {
            SetMaintenanceButtons(cbMaintenance.Checked);
        }

        /// <summary>
        /// Setting this updates the CLIA log button at once, with the same rule as
        /// SetMaintenanceButtons: visible only while maintenance is checked and CLIA is activated.
        /// </summary>
        public bool CLIAActivated
        {
            get { return _CLIAActivated; }
            set
            {
                _CLIAActivated = value;
                btnShowCLIALog.Visible = (cbMaintenance.Checked && _CLIAActivated);
            }
        }
        private bool _CLIAActivated = false;


        private void btnShowCLIALog_Click(object sender, EventArgs e)
        {
            // The status dialog selector is disabled before the authorization check, on every
            // path. With CLIA active, the ViewLog request is sent and this form hides.
            formInitial.formStatus.EnableDialogSelector(false);
            if ((int)formInitial.theIViewController.GetUsageFilter() == NoUsageFilter)
            {
                DoShowCLIALog();
                return;
            }
            switch (formInitial.CLIAIsActive)
            {
                case CLIAIsActive.Yes:
                    formInitial.formStatus.EnableDialogSelector(false);
                    CLIA.SendAuthorizationRequest(AuthorizeCathegory.ViewLog, formInitial.formStatus.GetAnalyteCombination());
                    Hide();
                    break;
                case CLIAIsActive.No:
                    DoShowCLIALog();
                    break;
                default:
                    if (!formInitial.IsCLIAActive())
                    {
                        FormYesNo.ShowDialog("CLIA not found 1");
                        break;
                    }
                    break;
            }
        }

        public void DoShowCLIALog()
        {
            // This form is disabled before the main form takes over with the CLIA log view.
            Enabled = false;
            formInitial.ViewCLIALog();
        }

        public void SetManualAction(string aText)
        {
            transparentLabelManualAction.Text = aText;
        }

        private void FormActions_Resize(object sender, EventArgs e)
        {

        }

        private void FormActions_LocationChanged(object sender, EventArgs e)
        {
            base.SetLocation();
        }

        private void timerActions_Tick(object sender, EventArgs e)
        {
            // The timer stops while the tick runs and restarts in finally, so ticks never overlap
            // and the timer restarts even if the body throws.
            this.timerActions.Stop();
            try
            {
            }
            finally
            {
                this.timerActions.Start();
            }
        }
    }
}
