/*
 * Shows lines of patient data in a preview list inside a borderless dialog with OK and Print
 * buttons. The constructor builds the controls and then fills the list through UpdatePatientData.
 * UpdatePatientData records the print source, which both button handlers read. Both buttons end in
 * the OK handler, which sets DialogResult to OK, clears the list and hides the form. A
 * LocationChanged handler keeps the form pinned at the shared dialog location.
 */
#region using...

using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using MILEDEX.Common;
using MILEDEX.ViewLibrary.Interfaces;
using MILEDEX.WinCEControls;

#endregion

namespace MILEDEX.UserGUI
{
	/// <summary>
	/// Print preview dialog.
	/// </summary>
	public class FormPrint : Form
	{
		private TransparentLabel lblHeader;
        private ColoredButton coloredButtonOK;
        public bool AlarmOff = false;
        private DateTime AlarmOffTime = DateTime.MinValue;
        public TimeSpan AlarmOffTimeInterval = TimeSpan.FromSeconds(120.0);
        private DateTime lastShowTime = DateTime.MinValue;
		private ArrayList theAddedLines = new ArrayList();
        private ColoredButton coloredButtonPrint;
        public bool WantsFocus = false;
        public bool IsDisplayingMessageBox = false;
        public Form ModalDialog = null;
        private ListBoxOwnerDrawn listBoxPatientData;
        private PictureBox pictureBox1;
        /// <summary>
        /// Set by UpdatePatientData and read by the switch in both button handlers.
        /// </summary>
        internal enumPrintSource thePrintSource;

        #region Construction and Destruction

        /// <summary>
        /// InitializeComponent must run first because UpdatePatientData writes to lblHeader and
        /// listBoxPatientData, which it creates.
        /// </summary>
        internal FormPrint(ArrayList patientData, enumPrintSource aPrintSource, String aHeader)
		{
			InitializeComponent();
            UpdatePatientData(patientData,  aPrintSource,aHeader);
			
            //Header
            lblHeader.Text = aHeader;

            // Set after ApplyResources in InitializeComponent, so this fixed pixel size wins over
            // any size taken from the resources.
            this.Width = 786;
            this.Height = 517;
        }

        /// <summary>
        /// Replaces the whole list content, so an empty patientData leaves the list empty. A null
        /// patientData throws when Count is read after Clear.
        /// </summary>
        internal void UpdatePatientData(ArrayList patientData, enumPrintSource aPrintSource, String aHeader)
        {
            thePrintSource = aPrintSource;
            // For a header of "Reports" the label reads "Preview: Reports".
            aHeader = String.Format("{0}: {1}", "Preview", aHeader);
            lblHeader.Text = aHeader;

            // Paired with EndUpdate in the finally block, so EndUpdate still runs if Clear or Add
            // throws.
            listBoxPatientData.BeginUpdate();
            try
            {
                listBoxPatientData.Items.Clear();
                for (int i = 0; i < patientData.Count; i++)
                {
                    // Items go in as the given objects, in order, one list line each.
                    listBoxPatientData.Items.Add(patientData[i]);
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
        protected override void Dispose(bool disposing)
        {
			base.Dispose( disposing );
        }

        #endregion

        /// <summary>
        /// Control positions, sizes and texts come from the form's resources through
        /// ApplyResources. OK's NextControl links it to the Print button.
        /// </summary>
        private void InitializeComponent()
            {
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormPrint));
                this.lblHeader = new MILEDEX.WinCEControls.TransparentLabel();
                this.coloredButtonOK = new MILEDEX.WinCEControls.ColoredButton();
                this.coloredButtonPrint = new MILEDEX.WinCEControls.ColoredButton();
                this.listBoxPatientData = new MILEDEX.WinCEControls.ListBoxOwnerDrawn();
                this.pictureBox1 = new System.Windows.Forms.PictureBox();
                ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
                this.SuspendLayout();
                // 
                // lblHeader
                // 
                this.lblHeader.BackColor = System.Drawing.Color.FromArgb(221, 221, 221);
                this.lblHeader.Blink = 0;
                resources.ApplyResources(this.lblHeader, "lblHeader");
                this.lblHeader.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
                this.lblHeader.FrameColor = System.Drawing.Color.Black;
                this.lblHeader.Framed = false;
                this.lblHeader.Name = "lblHeader";
                this.lblHeader.TextAlign = System.Drawing.ContentAlignment.TopLeft;
                this.lblHeader.Transparent = false;
                // 
                // coloredButtonOK
                // 
                this.coloredButtonOK.BackColor = System.Drawing.Color.FromArgb(153, 204, 153);
                this.coloredButtonOK.BackColorControl = null;
                this.coloredButtonOK.Blink = 0;
                this.coloredButtonOK.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.DrawImage;
                resources.ApplyResources(this.coloredButtonOK, "coloredButtonOK");
                this.coloredButtonOK.LastControl = null;
                this.coloredButtonOK.MultipleLines = false;
                this.coloredButtonOK.Name = "coloredButtonOK";
                this.coloredButtonOK.NextControl = this.coloredButtonPrint;
                this.coloredButtonOK.NormalImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonOK.NormalImage")));
                this.coloredButtonOK.PressedImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonOK.PressedImage")));
                this.coloredButtonOK.RepeatKey = false;
                this.coloredButtonOK.Transparent = true;
                this.coloredButtonOK.Type = MILEDEX.WinCEControls.KeyType.Up;
                this.coloredButtonOK.Click += new System.EventHandler(this.coloredButtonOK_Click);
                // 
                // coloredButtonPrint
                // 
                this.coloredButtonPrint.BackColor = System.Drawing.Color.FromArgb(153, 204, 153);
                this.coloredButtonPrint.BackColorControl = null;
                this.coloredButtonPrint.Blink = 0;
                this.coloredButtonPrint.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.DrawImage;
                resources.ApplyResources(this.coloredButtonPrint, "coloredButtonPrint");
                this.coloredButtonPrint.LastControl = null;
                this.coloredButtonPrint.MultipleLines = false;
                this.coloredButtonPrint.Name = "coloredButtonPrint";
                this.coloredButtonPrint.NextControl = null;
                this.coloredButtonPrint.NormalImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonPrint.NormalImage")));
                this.coloredButtonPrint.PressedImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonPrint.PressedImage")));
                this.coloredButtonPrint.RepeatKey = false;
                this.coloredButtonPrint.Transparent = true;
                this.coloredButtonPrint.Type = default(MILEDEX.WinCEControls.KeyType);
                this.coloredButtonPrint.Click += new System.EventHandler(this.coloredButtonPrint_Click);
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
                // pictureBox1
                // 
                resources.ApplyResources(this.pictureBox1, "pictureBox1");
                this.pictureBox1.Name = "pictureBox1";
                this.pictureBox1.TabStop = false;
                // 
                // FormPrint
                // 
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
                this.BackColor = System.Drawing.Color.FromArgb(221, 221, 221);
                resources.ApplyResources(this, "$this");
                this.ControlBox = false;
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
                this.ResumeLayout(false);
            }
        #region Form buttons events

        /// <summary>
        /// Hide keeps the form alive, so the same instance can be refilled with UpdatePatientData
        /// and shown again with DoShow.
        /// </summary>
        private void coloredButtonOK_Click(object sender, System.EventArgs e) 
		{
            this.DialogResult = DialogResult.OK;
            listBoxPatientData.Items.Clear();
            switch (this.thePrintSource)
            {
               case enumPrintSource.psRennodexParameters:
                    break;
                case enumPrintSource.psAllPatientData:
                    break;
                case enumPrintSource.psPatientData:
                    break;
                case enumPrintSource.psSensorTest:
                    break;
                case enumPrintSource.psCalibrationFactors:
                    break;
                case enumPrintSource.psReports:
                    break;
                case enumPrintSource.psAllReports:
                    break;
                case enumPrintSource.psStatusMessages:
                    break;
                case enumPrintSource.psServiceLog:
                    break;

            }
            this.Hide();
        }

        private void coloredButtonPrint_Click(object sender, System.EventArgs e)
        {
             switch (this.thePrintSource)
            {
               case enumPrintSource.psRennodexParameters:
                    break;
                case enumPrintSource.psAllPatientData:
                    break;
                case enumPrintSource.psPatientData:
                    break;
                case enumPrintSource.psSensorTest:
                    break;
                case enumPrintSource.psCalibrationFactors:
                    break;
                case enumPrintSource.psReports:
                    break;
                case enumPrintSource.psAllReports:
                    break;
                case enumPrintSource.psStatusMessages:
                    break;
                case enumPrintSource.psServiceLog:
                    break;

            }
            // Print finishes like OK, leaving DialogResult set to OK, the list cleared and the
            // form hidden.
            coloredButtonOK_Click(sender, e);
        }
        public void DoShow()
        {
            this.Show();
        }
 
        public void OnShowForm()
        {
        }
        public void ActivateForm()
        {
            this.Activate();
        }

        /// <summary>
        /// A move away from CommonConstants.DialogLocation is undone. The reassignment raises
        /// LocationChanged again, but then the Equals check holds and nothing more is set.
        /// </summary>
        private void FormPrint_LocationChanged(object sender, EventArgs e)
        {
            if(!base.Location.Equals(CommonConstants.DialogLocation))
            {
                base.Location = CommonConstants.DialogLocation;
            }
        }

        #endregion

    }
}
