/*
 * Shows a preview list of the lines about to be printed, lets the user print them or go back, and
 * then returns to the dialog the print came from. The constructor and UpdatePatientData fill the
 * owner-drawn list and store the print source. That source decides whether the CSV checkbox
 * appears, which formGraphs print handler DoPrint invokes, and which dialog coloredButtonOK_Click
 * reopens. coloredButtonPrint_Click checks the usage filter, the source and the CLIA state before
 * it calls DoPrint. DoPrint always ends by running the OK handler.
 */
using MILEDEX.Common.GUI;
namespace MILEDEX.UserGUI
{
	using System;
	using System.Windows.Forms;
	using System.Collections;
	using System.Drawing;
	using System.Resources;
	using System.Text;

	using MILEDEX.Common;

	using MILEDEX.Printer.XE_50;

	/// <summary>
	/// Summary description for FormPrint.
	/// </summary>
	public class FormPrint : System.Windows.Forms.Form, IForscusForms
	{
        private MILEDEX.WinCEControls.TransparentLabel lblHeader;
        private MILEDEX.WinCEControls.ColoredButton coloredButtonOK;
        private System.DateTime AlarmOffTime = DateTime.MinValue;
        public bool AlarmOff;
        public TimeSpan AlarmOffTimeInterval = TimeSpan.FromSeconds(120);
        private MILEDEX.WinCEControls.ColoredButton coloredButtonPrint;
        private FormInitial formInitial;
        private DateTime lastShowTime = DateTime.MinValue;
        public bool WantsFocus;
        public bool IsDisplayingMessageBox = false;
        private ArrayList theAddedLines = new ArrayList();
        public Form ModalDialog = null;
        private MILEDEX.WinCEControls.ListBoxOwnerDrawn listBoxPatientData;
        private PictureBox pictureBox1;
        internal CheckBox cbAsCSVFile;
        private PictureBox pictureBoxPrinter;

		internal FormPrint(FormInitial f, ArrayList patientData, enumPrintSource aPrintSource, string aHeader)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // Must be assigned before UpdatePatientData, which reads formInitial.LocRM to build
            // the localized preview prefix.
            formInitial = f;
            UpdatePatientData(patientData, aPrintSource, aHeader);
            // Replaces the prefixed header that UpdatePatientData just set, so the form first
            // shows aHeader without the preview prefix.
            lblHeader.Text = aHeader;
            // The fixed size set here overrides whatever size the designer resources applied.
            Width = 786;
            Height = 517;
        }

        /// <summary>
        /// Read later by DoPrint, the OK handler and the CSV checkbox handler, so it must match the
        /// data currently in the list.
        /// </summary>
        internal enumPrintSource thePrintSource;
        internal void UpdatePatientData(ArrayList patientData, enumPrintSource aPrintSource, string aHeader)
        {
            thePrintSource = aPrintSource;
            // With a localized prefix P and header H, the label reads "P: H".
            aHeader = string.Format("{0}: {1}", formInitial.LocRM.GetString("strPreview"), aHeader);
            lblHeader.Text = aHeader;
            // EndUpdate sits in the finally block so the list redraws again even if adding an item
            // throws.
            listBoxPatientData.BeginUpdate();
            try
            {
                listBoxPatientData.Items.Clear();
                for (int i = 0; i < patientData.Count; i++ )
                    listBoxPatientData.Items.Add(patientData[i]);
                // Only the two patient-data sources show the CSV option; every other source hides
                // it.
                switch( thePrintSource )
                {
                    case enumPrintSource.psPatientData:
                    case enumPrintSource.psAllPatientData:
                        cbAsCSVFile.Visible = true;
                        break;
                    default:
                        cbAsCSVFile.Visible = false;
                        break;
                }
            }
            finally
            {
                listBoxPatientData.EndUpdate();
            }
        }
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormPrint));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.cbAsCSVFile = new System.Windows.Forms.CheckBox();
            this.listBoxPatientData = new MILEDEX.WinCEControls.ListBoxOwnerDrawn();
            this.coloredButtonPrint = new MILEDEX.WinCEControls.ColoredButton();
            this.lblHeader = new MILEDEX.WinCEControls.TransparentLabel();
            this.coloredButtonOK = new MILEDEX.WinCEControls.ColoredButton();
            this.pictureBoxPrinter = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPrinter)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // cbAsCSVFile
            // 
            resources.ApplyResources(this.cbAsCSVFile, "cbAsCSVFile");
            this.cbAsCSVFile.Name = "cbAsCSVFile";
            this.cbAsCSVFile.UseVisualStyleBackColor = true;
            this.cbAsCSVFile.CheckedChanged += new System.EventHandler(this.cbAsCSVFile_CheckedChanged);
            // 
            // listBoxPatientData
            // 
            this.listBoxPatientData.BackColor = System.Drawing.Color.White;
            this.listBoxPatientData.BorderColor = System.Drawing.Color.Black;
            this.listBoxPatientData.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.listBoxPatientData, "listBoxPatientData");
            this.listBoxPatientData.ForeColor = System.Drawing.Color.Black;
            this.listBoxPatientData.Indicator = MILEDEX.WinCEControls.IndicatorEnum.None;
            this.listBoxPatientData.InhibitIndexChangeDelegate = false;
            this.listBoxPatientData.LoosingFocus = false;
            this.listBoxPatientData.MarkedIndex = -1;
            this.listBoxPatientData.MaxShownItems = 22;
            this.listBoxPatientData.Name = "listBoxPatientData";
            this.listBoxPatientData.OriginalWidth = 740;
            this.listBoxPatientData.SelectedIndex = -1;
            this.listBoxPatientData.Silent = false;
            // 
            // coloredButtonPrint
            // 
            this.coloredButtonPrint.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(204)))), ((int)(((byte)(153)))));
            this.coloredButtonPrint.BackColorControl = null;
            this.coloredButtonPrint.Blink = 0;
            this.coloredButtonPrint.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            resources.ApplyResources(this.coloredButtonPrint, "coloredButtonPrint");
            this.coloredButtonPrint.LastControl = null;
            this.coloredButtonPrint.MultipleLines = false;
            this.coloredButtonPrint.Name = "coloredButtonPrint";
            this.coloredButtonPrint.NextControl = null;
            this.coloredButtonPrint.NormalImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonPrint.NormalImage")));
            this.coloredButtonPrint.PressedImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonPrint.PressedImage")));
            this.coloredButtonPrint.RepeatKey = false;
            this.coloredButtonPrint.Transparent = true;
            this.coloredButtonPrint.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.coloredButtonPrint.Click += new System.EventHandler(this.coloredButtonPrint_Click);
            // 
            // lblHeader
            // 
            this.lblHeader.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
            this.lblHeader.Blink = 0;
            resources.ApplyResources(this.lblHeader, "lblHeader");
            this.lblHeader.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(57)))), ((int)(((byte)(57)))), ((int)(((byte)(57)))));
            this.lblHeader.FrameColor = System.Drawing.Color.Black;
            this.lblHeader.Framed = false;
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.lblHeader.Transparent = false;
            // 
            // coloredButtonOK
            // 
            this.coloredButtonOK.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(204)))), ((int)(((byte)(153)))));
            this.coloredButtonOK.BackColorControl = null;
            this.coloredButtonOK.Blink = 0;
            this.coloredButtonOK.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            resources.ApplyResources(this.coloredButtonOK, "coloredButtonOK");
            this.coloredButtonOK.LastControl = null;
            this.coloredButtonOK.MultipleLines = false;
            this.coloredButtonOK.Name = "coloredButtonOK";
            this.coloredButtonOK.NextControl = this.coloredButtonPrint;
            this.coloredButtonOK.NormalImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonOK.NormalImage")));
            this.coloredButtonOK.PressedImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonOK.PressedImage")));
            this.coloredButtonOK.RepeatKey = false;
            this.coloredButtonOK.Transparent = true;
            this.coloredButtonOK.Type = MILEDEX.WinCEControls.KeyType.OK;
            this.coloredButtonOK.Click += new System.EventHandler(this.coloredButtonOK_Click);
            // 
            // pictureBoxPrinter
            // 
            resources.ApplyResources(this.pictureBoxPrinter, "pictureBoxPrinter");
            this.pictureBoxPrinter.Name = "pictureBoxPrinter";
            this.pictureBoxPrinter.TabStop = false;
            this.pictureBoxPrinter.Click += new System.EventHandler(this.pictureBoxPrinter_Click);
            // 
            // FormPrint
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.pictureBoxPrinter);
            this.Controls.Add(this.cbAsCSVFile);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.listBoxPatientData);
            this.Controls.Add(this.coloredButtonPrint);
            this.Controls.Add(this.coloredButtonOK);
            this.Controls.Add(this.lblHeader);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormPrint";
            this.LocationChanged += new System.EventHandler(this.FormPrint_LocationChanged);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPrinter)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion

		/// <summary>
		/// Clears the preview and reopens the dialog that matches the print source. Both parameter
		/// printing and all-patient printing return to the parameters dialog. A source with no case
		/// reopens nothing, but the form still hides.
		/// </summary>
		private void coloredButtonOK_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
            listBoxPatientData.Items.Clear();
            switch( thePrintSource )
            {
                case enumPrintSource.psRennodexParameters:
                case enumPrintSource.psAllPatientData:
                    formInitial.SetLastDialog(DialogForm.DialogFormRennodexParameters);
                    formInitial.DoShow(DialogForm.DialogFormRennodexParameters);
                    break;
                case enumPrintSource.psControlSamples:
                    formInitial.SetLastDialog(DialogForm.DialogFormControlSamples);
                    formInitial.DoShow(DialogForm.DialogFormControlSamples);
                    formInitial.FormStatusEnable(false, FormStatus.DialogIndicatorTab.ditActions);
                    break;
                case enumPrintSource.psPatientData:
                    formInitial.SetLastDialog(DialogForm.DialogFormGraphs);
                    formInitial.DoShow(DialogForm.DialogFormGraphs);
                    formInitial.FormStatusEnable(true, FormStatus.DialogIndicatorTab.ditGraph);
                    break;
                case enumPrintSource.psStatusMessages:
                    formInitial.SetLastDialog(DialogForm.DialogFormStatusMessages);
                    formInitial.DoShow(DialogForm.DialogFormStatusMessages);
                    break;
                case enumPrintSource.psServiceLog:
                    formInitial.SetLastDialog(DialogForm.DialogFormLogfile);
                    formInitial.DoShow(DialogForm.DialogFormLogfile);
                    break;
            } 
            // Restores the graphs' auto-scroll delay from RennodexParameters whatever the source
            // was.
            formInitial.formGraphs.SetDelayBeforeAutomaticScroll(RennodexParameters.DelayBeforeAutomaticScroll);
            Hide();
		}

        /// <summary>
        /// Do not call from main GUI thread!
        /// </summary>
        /// <param name="askFirst"></param>
        public void DoPrint(bool askFirst)
        {
            // Must run off the UI thread, so each handler is marshalled through Invoke. The boxed
            // bool in the first argument reaches the handler as its sender.
            switch (thePrintSource)
            {
                case enumPrintSource.psPatientData:
                case enumPrintSource.psAllPatientData:
                    string patientId = formInitial.formPatient.textBoxIDNumber.Text;
                    // For patient sources the CSV checkbox state is passed as that bool; the other
                    // sources pass false.
                    Invoke(new EventHandler(formInitial.formGraphs.InvokedPrint), new object[] { cbAsCSVFile.Checked, EventArgs.Empty });
                    break;
                case enumPrintSource.psRennodexParameters:
                    Invoke(new EventHandler(formInitial.formGraphs.InvokedPrintRennodexParameters), new object[] { false, EventArgs.Empty });
                    break;
                case enumPrintSource.psControlSamples:
                    Invoke(new EventHandler(formInitial.formGraphs.InvokedPrintControlSamples), new object[] { false, EventArgs.Empty });
                    break;
                case enumPrintSource.psStatusMessages:
                    // Status messages and the service log are printed only while the CSV box is
                    // unchecked.
                    if (!cbAsCSVFile.Checked) Invoke(new EventHandler(formInitial.formGraphs.InvokedPrintStatusMessages), new object[] { false, EventArgs.Empty });
                    break;
                case enumPrintSource.psServiceLog:
                    if (!cbAsCSVFile.Checked) Invoke(new EventHandler(formInitial.formGraphs.InvokedPrintServiceLog), new object[] { false, EventArgs.Empty });
                    break;
            }
            // Hides this form and returns to the source dialog once the print call has finished.
            coloredButtonOK_Click(this, EventArgs.Empty);
        }

		private void coloredButtonPrint_Click(object sender, System.EventArgs e)
		{
            // The static FormInitial.doPrint switch turns the print button off completely when
            // false.
            if ( !FormInitial.doPrint)
                return;
			bool needsClia = false;
			// In demo mode, or for any non-patient source, the CLIA check is skipped and printing
			// goes ahead directly.
			if((int)formInitial.theIViewController.GetUsageFilter() == (int)enumUsageFilter.ufDemo || thePrintSource == enumPrintSource.psRennodexParameters || thePrintSource == enumPrintSource.psControlSamples || thePrintSource == enumPrintSource.psStatusMessages || thePrintSource == enumPrintSource.psServiceLog)
				needsClia = true;
			else
			{
				// Patient data follows the CLIA state. No prints now. Yes sends an authorization
				// request, sent once more if the first returns false, and returns without printing
				// here. Any other state shows a message when IsCLIAActive is false, and nothing is
				// printed because needsClia stays false.
				switch (formInitial.CLIAIsActive)
				{
					case CLIAIsActive.No:
						needsClia = true;
						break;
					case CLIAIsActive.Yes:
                        if (!OSAccess.CLIA.SendAuthorizationRequest(OSAccess.AuthorizeCathegory.PrintPatientData, formInitial.formStatus.GetAnalyteCombination()))
							OSAccess.CLIA.SendAuthorizationRequest(OSAccess.AuthorizeCathegory.PrintPatientData, formInitial.formStatus.GetAnalyteCombination());
						formInitial.formGraphs.AskFirst = false;
						return;
					default:
						if (!formInitial.IsCLIAActive())
							FormYesNo.ShowDialog("CLIA not found 6");
						break;
				}
            }

            // then print
            if (needsClia)
                DoPrint(true);
        }

		// Implementation of IForscusForms
		public void DoShow()
		{
			// Brings the status form back above this one after showing.
			Show();
			formInitial.formStatus.BringToFront();
		}

		public void OnShowForm()
		{
			// Saves the previous last dialog before overwriting it with DialogFormPrint, then
			// disables the status form.
			lastDialog = formInitial.GetLastDialog();
			formInitial.FormStatusEnable(false);
			formInitial.SetLastDialog(DialogForm.DialogFormPrint);
		}
		public void ActivateForm()
		{
			Activate();
		}

		private DialogForm lastDialog;

		private void FormPrint_LocationChanged(object sender, System.EventArgs e)
		{
			// Snaps the form back to the fixed dialog location. The assignment fires this handler
			// again, but the positions then match, so it stops there.
			if(Location != CommonConstants.DialogLocation)
				Location = CommonConstants.DialogLocation;
		}

        private void cbAsCSVFile_CheckedChanged(object sender, EventArgs e)
        {
            // Stores the CSV choice globally, then re-runs the print-all handler of the form that
            // owns the source.
            RennodexParameters.PrintAsCSV = cbAsCSVFile.Checked;
            switch( thePrintSource )
            {
                case enumPrintSource.psPatientData:
                    formInitial.formGraphs.coloredButtonPrintAll_Click(this, new EventArgs());
                    break;
                case enumPrintSource.psAllPatientData:
                    formInitial.formRennodexParameters.coloredButtonPrintAll_Click(this, new EventArgs());
                    break;
            }
        }

        private void pictureBoxPrinter_Click(object sender, EventArgs e)
        {
            // A new PrinterSettings reports the default printer's name. Answering No opens the OS
            // printer settings page; any other result leaves things as they are.
            System.Drawing.Printing.PrinterSettings printerSettings = new System.Drawing.Printing.PrinterSettings();
            if ( FormYesNo.ShowDialog( formInitial.LocRM.GetString("strDefaultPrinterIs") + "\r\n" +
                                        printerSettings.PrinterName + "\r\n\r\n" +
                                        formInitial.LocRM.GetString("strSetDefaultPrinter") + "\r\n" +
                                        formInitial.LocRM.GetString("strAcceptDefaultPrinter"), "AlleLia", MessageBoxButtons.YesNo, true, 10000) == DialogResult.No )
            {
                OSAccess.OS_Access.StartSystemSettings("printers");
            }
        }
	}
}
