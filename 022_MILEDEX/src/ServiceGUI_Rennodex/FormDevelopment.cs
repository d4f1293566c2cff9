/*
 * A service form that sends development commands to the application core through the view
 * controller. A/D scanning and the development macros are started and stopped from paired
 * Start/Stop controls, and the remote data client host is set from a text box. The database-fill
 * button only switches the button text and progress bar, and DisplayRunInfo drives that bar from
 * progress reports. The constructor keeps the controller and model and hands the built form to the
 * model. Most controls outside the two panels are hidden, and the form pins itself at (0,32).
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using MILEDEX.RemoteViewClient;
using MILEDEX.ViewLibrary;
using MILEDEX.ViewLibrary.Enumerations;
using MILEDEX.ViewLibrary.Interfaces;
using MILEDEX.WinCEControls;

namespace MILEDEX.ServiceGUI_Rennodex
{
	public class FormDevelopment : System.Windows.Forms.Form
	{
        private System.Windows.Forms.Panel panel12;
        private System.Windows.Forms.ProgressBar progressFillDataInDB;
        private MILEDEX.WinCEControls.SIPTextBox txtNoOfPatientsToAdd;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.Label label31;
        private MILEDEX.WinCEControls.ColoredButton btnFillDataInDB;
        private MILEDEX.WinCEControls.ColoredButton btnSetRemoteDataClient;
        private MILEDEX.WinCEControls.ColoredButton btnParameters;
        private System.Windows.Forms.Label label27;
        private MILEDEX.WinCEControls.SIPTextBox txtRemoteDataClient;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label21;
        private MILEDEX.WinCEControls.SIPNumericBox txtNoOfTestWorkpackages;
        private MILEDEX.WinCEControls.ColoredButton btnStartDevelopmentMacros;
        private MILEDEX.WinCEControls.SIPTextBox txtDevelopmentTestArguments;
        private MILEDEX.WinCEControls.ColoredButton btnStopDevelopmentMacros;
        private System.Windows.Forms.ComboBox cbxGUI;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label1;
        private MILEDEX.WinCEControls.ColoredButton btnScanAD;
        private System.Windows.Forms.Label label53;
        private MILEDEX.WinCEControls.SIPNumUpDown sipNumUpDownScanAdSampleInterval;

   
        // View controler used for all commands to the applicatoin core
        IViewController theIViewController;        

		// Model used within the GUI
		Model_ServiceGUI theModel;

		/// <summary>
		/// Constructor for the form
		/// </summary>
		public FormDevelopment(IViewController aIViewController, Model_ServiceGUI aModel)
		{
   			// Builds every control first, so they exist before the form is handed to the model
   			// below.
   			InitializeComponent();
		
			theIViewController = aIViewController;
			theModel = aModel;

            // Both fields are assigned before this call, so the form the model receives is fully
            // set up.
            theModel.FormCreated(this);
        }

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.panel12 = new System.Windows.Forms.Panel();
            this.progressFillDataInDB = new System.Windows.Forms.ProgressBar();
            this.txtNoOfPatientsToAdd = new MILEDEX.WinCEControls.SIPTextBox();
            this.btnSetRemoteDataClient = new MILEDEX.WinCEControls.ColoredButton();
            this.label35 = new System.Windows.Forms.Label();
            this.label31 = new System.Windows.Forms.Label();
            this.btnFillDataInDB = new MILEDEX.WinCEControls.ColoredButton();
            this.btnParameters = new MILEDEX.WinCEControls.ColoredButton();
            this.label27 = new System.Windows.Forms.Label();
            this.txtRemoteDataClient = new MILEDEX.WinCEControls.SIPTextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.txtNoOfTestWorkpackages = new MILEDEX.WinCEControls.SIPNumericBox();
            this.btnStartDevelopmentMacros = new MILEDEX.WinCEControls.ColoredButton();
            this.txtDevelopmentTestArguments = new MILEDEX.WinCEControls.SIPTextBox();
            this.btnStopDevelopmentMacros = new MILEDEX.WinCEControls.ColoredButton();
            this.cbxGUI = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label53 = new System.Windows.Forms.Label();
            this.sipNumUpDownScanAdSampleInterval = new MILEDEX.WinCEControls.SIPNumUpDown();
            this.btnScanAD = new MILEDEX.WinCEControls.ColoredButton();
            this.label1 = new System.Windows.Forms.Label();
            this.panel12.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel12
            // 
            this.panel12.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panel12.Controls.Add(this.progressFillDataInDB);
            this.panel12.Controls.Add(this.txtNoOfPatientsToAdd);
            this.panel12.Controls.Add(this.label35);
            this.panel12.Controls.Add(this.label31);
            this.panel12.Controls.Add(this.btnFillDataInDB);
            this.panel12.Location = new System.Drawing.Point(576, 8);
            this.panel12.Name = "panel12";
            this.panel12.Size = new System.Drawing.Size(192, 232);
            this.panel12.TabIndex = 1;
            // 
            // progressFillDataInDB
            // 
            this.progressFillDataInDB.Location = new System.Drawing.Point(16, 88);
            this.progressFillDataInDB.Name = "progressFillDataInDB";
            this.progressFillDataInDB.Size = new System.Drawing.Size(164, 8);
            this.progressFillDataInDB.TabIndex = 0;
            // 
            // txtNoOfPatientsToAdd
            // 
            this.txtNoOfPatientsToAdd.AcceptsTab = true;
            this.txtNoOfPatientsToAdd.DiacriticCharacters = false;
            this.txtNoOfPatientsToAdd.FolderProof = false;
            this.txtNoOfPatientsToAdd.GreekCharacters = false;
            this.txtNoOfPatientsToAdd.LastControl = null;
            this.txtNoOfPatientsToAdd.Location = new System.Drawing.Point(16, 160);
            this.txtNoOfPatientsToAdd.Name = "txtNoOfPatientsToAdd";
            this.txtNoOfPatientsToAdd.NextControl = this.btnSetRemoteDataClient;
            this.txtNoOfPatientsToAdd.Numeric = false;
            this.txtNoOfPatientsToAdd.RussianCharacters = false;
            this.txtNoOfPatientsToAdd.Size = new System.Drawing.Size(64, 20);
            this.txtNoOfPatientsToAdd.TabIndex = 1;
            this.txtNoOfPatientsToAdd.Text = "6";
            this.txtNoOfPatientsToAdd.UpperCase = false;
            // 
            // btnSetRemoteDataClient
            // 
            this.btnSetRemoteDataClient.BackColorControl = null;
            this.btnSetRemoteDataClient.Blink = 0;
            this.btnSetRemoteDataClient.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnSetRemoteDataClient.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.btnSetRemoteDataClient.LastControl = null;
            this.btnSetRemoteDataClient.Location = new System.Drawing.Point(208, 272);
            this.btnSetRemoteDataClient.MultipleLines = false;
            this.btnSetRemoteDataClient.Name = "btnSetRemoteDataClient";
            this.btnSetRemoteDataClient.NextControl = null;
            this.btnSetRemoteDataClient.NormalImage = null;
            this.btnSetRemoteDataClient.PressedImage = null;
            this.btnSetRemoteDataClient.RepeatKey = false;
            this.btnSetRemoteDataClient.Size = new System.Drawing.Size(80, 32);
            this.btnSetRemoteDataClient.TabIndex = 2;
            this.btnSetRemoteDataClient.Text = "Set";
            this.btnSetRemoteDataClient.Transparent = false;
            this.btnSetRemoteDataClient.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnSetRemoteDataClient.Visible = false;
            this.btnSetRemoteDataClient.Click += new System.EventHandler(this.btnSetRemoteDataClient_Click);
            // 
            // label35
            // 
            this.label35.Location = new System.Drawing.Point(16, 104);
            this.label35.Name = "label35";
            this.label35.Size = new System.Drawing.Size(168, 48);
            this.label35.TabIndex = 2;
            this.label35.Text = "No of one-week patients to add";
            this.label35.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label31
            // 
            this.label31.Location = new System.Drawing.Point(8, 8);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(176, 20);
            this.label31.TabIndex = 3;
            this.label31.Text = "Fill data in database";
            // 
            // btnFillDataInDB
            // 
            this.btnFillDataInDB.BackColorControl = null;
            this.btnFillDataInDB.Blink = 0;
            this.btnFillDataInDB.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnFillDataInDB.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.btnFillDataInDB.LastControl = null;
            this.btnFillDataInDB.Location = new System.Drawing.Point(16, 32);
            this.btnFillDataInDB.MultipleLines = false;
            this.btnFillDataInDB.Name = "btnFillDataInDB";
            this.btnFillDataInDB.NextControl = null;
            this.btnFillDataInDB.NormalImage = null;
            this.btnFillDataInDB.PressedImage = null;
            this.btnFillDataInDB.RepeatKey = false;
            this.btnFillDataInDB.Size = new System.Drawing.Size(120, 48);
            this.btnFillDataInDB.TabIndex = 4;
            this.btnFillDataInDB.Text = "Start";
            this.btnFillDataInDB.Transparent = false;
            this.btnFillDataInDB.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnFillDataInDB.Click += new System.EventHandler(this.btnFillDataInDB_Click);
            // 
            // btnParameters
            // 
            this.btnParameters.BackColorControl = null;
            this.btnParameters.Blink = 0;
            this.btnParameters.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnParameters.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Bold);
            this.btnParameters.LastControl = null;
            this.btnParameters.Location = new System.Drawing.Point(296, 192);
            this.btnParameters.MultipleLines = false;
            this.btnParameters.Name = "btnParameters";
            this.btnParameters.NextControl = null;
            this.btnParameters.NormalImage = null;
            this.btnParameters.PressedImage = null;
            this.btnParameters.RepeatKey = false;
            this.btnParameters.Size = new System.Drawing.Size(136, 48);
            this.btnParameters.TabIndex = 3;
            this.btnParameters.Text = "Parameters";
            this.btnParameters.Transparent = false;
            this.btnParameters.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnParameters.Visible = false;
            this.btnParameters.Click += new System.EventHandler(this.btnParameters_Click);
            // 
            // label27
            // 
            this.label27.Location = new System.Drawing.Point(8, 248);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(176, 20);
            this.label27.TabIndex = 4;
            this.label27.Text = "Remote Data Client";
            this.label27.Visible = false;
            // 
            // txtRemoteDataClient
            // 
            this.txtRemoteDataClient.AcceptsTab = true;
            this.txtRemoteDataClient.DiacriticCharacters = false;
            this.txtRemoteDataClient.FolderProof = false;
            this.txtRemoteDataClient.GreekCharacters = false;
            this.txtRemoteDataClient.LastControl = null;
            this.txtRemoteDataClient.Location = new System.Drawing.Point(8, 272);
            this.txtRemoteDataClient.Name = "txtRemoteDataClient";
            this.txtRemoteDataClient.NextControl = this.btnSetRemoteDataClient;
            this.txtRemoteDataClient.Numeric = false;
            this.txtRemoteDataClient.RussianCharacters = false;
            this.txtRemoteDataClient.Size = new System.Drawing.Size(192, 20);
            this.txtRemoteDataClient.TabIndex = 5;
            this.txtRemoteDataClient.Text = "RennodexWorkstatn";
            this.txtRemoteDataClient.UpperCase = false;
            this.txtRemoteDataClient.Visible = false;
            // 
            // label22
            // 
            this.label22.Location = new System.Drawing.Point(165, 327);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(100, 23);
            this.label22.TabIndex = 6;
            this.label22.Text = "Arguments";
            this.label22.Visible = false;
            // 
            // label21
            // 
            this.label21.Location = new System.Drawing.Point(5, 319);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(128, 40);
            this.label21.TabIndex = 7;
            this.label21.Text = "No of test work packages";
            this.label21.Visible = false;
            // 
            // txtNoOfTestWorkpackages
            // 
            this.txtNoOfTestWorkpackages.AcceptsTab = true;
            this.txtNoOfTestWorkpackages.DiacriticCharacters = false;
            this.txtNoOfTestWorkpackages.FolderProof = false;
            this.txtNoOfTestWorkpackages.GreekCharacters = false;
            this.txtNoOfTestWorkpackages.IntegerOnly = true;
            this.txtNoOfTestWorkpackages.LastControl = null;
            this.txtNoOfTestWorkpackages.Location = new System.Drawing.Point(5, 367);
            this.txtNoOfTestWorkpackages.Maximum = 1.7976931348623157E+308;
            this.txtNoOfTestWorkpackages.Minimum = -1.7976931348623157E+308;
            this.txtNoOfTestWorkpackages.Name = "txtNoOfTestWorkpackages";
            this.txtNoOfTestWorkpackages.NextControl = this.btnStartDevelopmentMacros;
            this.txtNoOfTestWorkpackages.Numeric = false;
            this.txtNoOfTestWorkpackages.RollOver = false;
            this.txtNoOfTestWorkpackages.RussianCharacters = false;
            this.txtNoOfTestWorkpackages.Size = new System.Drawing.Size(100, 20);
            this.txtNoOfTestWorkpackages.TabIndex = 8;
            this.txtNoOfTestWorkpackages.Text = "10";
            this.txtNoOfTestWorkpackages.UpperCase = false;
            this.txtNoOfTestWorkpackages.Value = 10;
            this.txtNoOfTestWorkpackages.Visible = false;
            // 
            // btnStartDevelopmentMacros
            // 
            this.btnStartDevelopmentMacros.BackColorControl = null;
            this.btnStartDevelopmentMacros.Blink = 0;
            this.btnStartDevelopmentMacros.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnStartDevelopmentMacros.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.btnStartDevelopmentMacros.LastControl = null;
            this.btnStartDevelopmentMacros.Location = new System.Drawing.Point(5, 399);
            this.btnStartDevelopmentMacros.MultipleLines = false;
            this.btnStartDevelopmentMacros.Name = "btnStartDevelopmentMacros";
            this.btnStartDevelopmentMacros.NextControl = null;
            this.btnStartDevelopmentMacros.NormalImage = null;
            this.btnStartDevelopmentMacros.PressedImage = null;
            this.btnStartDevelopmentMacros.RepeatKey = false;
            this.btnStartDevelopmentMacros.Size = new System.Drawing.Size(240, 40);
            this.btnStartDevelopmentMacros.TabIndex = 9;
            this.btnStartDevelopmentMacros.Text = "Start Development Macros";
            this.btnStartDevelopmentMacros.Transparent = false;
            this.btnStartDevelopmentMacros.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnStartDevelopmentMacros.Visible = false;
            this.btnStartDevelopmentMacros.Click += new System.EventHandler(this.btnStartDevelopmentMacros_Click);
            // 
            // txtDevelopmentTestArguments
            // 
            this.txtDevelopmentTestArguments.AcceptsReturn = true;
            this.txtDevelopmentTestArguments.AcceptsTab = true;
            this.txtDevelopmentTestArguments.DiacriticCharacters = false;
            this.txtDevelopmentTestArguments.FolderProof = false;
            this.txtDevelopmentTestArguments.GreekCharacters = false;
            this.txtDevelopmentTestArguments.LastControl = null;
            this.txtDevelopmentTestArguments.Location = new System.Drawing.Point(277, 327);
            this.txtDevelopmentTestArguments.Multiline = true;
            this.txtDevelopmentTestArguments.Name = "txtDevelopmentTestArguments";
            this.txtDevelopmentTestArguments.NextControl = null;
            this.txtDevelopmentTestArguments.Numeric = false;
            this.txtDevelopmentTestArguments.RussianCharacters = false;
            this.txtDevelopmentTestArguments.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtDevelopmentTestArguments.Size = new System.Drawing.Size(320, 152);
            this.txtDevelopmentTestArguments.TabIndex = 10;
            this.txtDevelopmentTestArguments.Text = "argument 1Hej";
            this.txtDevelopmentTestArguments.UpperCase = false;
            this.txtDevelopmentTestArguments.Visible = false;
            this.txtDevelopmentTestArguments.WordWrap = false;
            // 
            // btnStopDevelopmentMacros
            // 
            this.btnStopDevelopmentMacros.BackColorControl = null;
            this.btnStopDevelopmentMacros.Blink = 0;
            this.btnStopDevelopmentMacros.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnStopDevelopmentMacros.Enabled = false;
            this.btnStopDevelopmentMacros.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.btnStopDevelopmentMacros.LastControl = null;
            this.btnStopDevelopmentMacros.Location = new System.Drawing.Point(5, 447);
            this.btnStopDevelopmentMacros.MultipleLines = false;
            this.btnStopDevelopmentMacros.Name = "btnStopDevelopmentMacros";
            this.btnStopDevelopmentMacros.NextControl = null;
            this.btnStopDevelopmentMacros.NormalImage = null;
            this.btnStopDevelopmentMacros.PressedImage = null;
            this.btnStopDevelopmentMacros.RepeatKey = false;
            this.btnStopDevelopmentMacros.Size = new System.Drawing.Size(240, 32);
            this.btnStopDevelopmentMacros.TabIndex = 11;
            this.btnStopDevelopmentMacros.Text = "Stop Development Macros";
            this.btnStopDevelopmentMacros.Transparent = false;
            this.btnStopDevelopmentMacros.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnStopDevelopmentMacros.Visible = false;
            this.btnStopDevelopmentMacros.Click += new System.EventHandler(this.btnStopDevelopmentMacros_Click);
            // 
            // cbxGUI
            // 
            this.cbxGUI.Location = new System.Drawing.Point(8, 208);
            this.cbxGUI.Name = "cbxGUI";
            this.cbxGUI.Size = new System.Drawing.Size(280, 21);
            this.cbxGUI.TabIndex = 12;
            this.cbxGUI.Visible = false;
            this.cbxGUI.SelectedIndexChanged += new System.EventHandler(this.cbxGUI_SelectedIndexChanged);
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(8, 192);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(100, 23);
            this.label8.TabIndex = 13;
            this.label8.Text = "Start GUI";
            this.label8.Visible = false;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Snow;
            this.panel1.Controls.Add(this.label53);
            this.panel1.Controls.Add(this.sipNumUpDownScanAdSampleInterval);
            this.panel1.Controls.Add(this.btnScanAD);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Location = new System.Drawing.Point(16, 16);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(376, 96);
            this.panel1.TabIndex = 0;
            // 
            // label53
            // 
            this.label53.Font = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold);
            this.label53.Location = new System.Drawing.Point(176, 8);
            this.label53.Name = "label53";
            this.label53.Size = new System.Drawing.Size(224, 16);
            this.label53.TabIndex = 0;
            this.label53.Text = "Sleep time between samples (ms)";
            // 
            // sipNumUpDownScanAdSampleInterval
            // 
            this.sipNumUpDownScanAdSampleInterval.Location = new System.Drawing.Point(176, 24);
            this.sipNumUpDownScanAdSampleInterval.Maximum = 60000;
            this.sipNumUpDownScanAdSampleInterval.MaxLength = 32767;
            this.sipNumUpDownScanAdSampleInterval.Minimum = 1;
            this.sipNumUpDownScanAdSampleInterval.Name = "sipNumUpDownScanAdSampleInterval";
            this.sipNumUpDownScanAdSampleInterval.NextControl = null;
            this.sipNumUpDownScanAdSampleInterval.ReadOnly = false;
            this.sipNumUpDownScanAdSampleInterval.RollOver = false;
            this.sipNumUpDownScanAdSampleInterval.Size = new System.Drawing.Size(176, 64);
            this.sipNumUpDownScanAdSampleInterval.TabIndex = 1;
            this.sipNumUpDownScanAdSampleInterval.Text = "sipNumUpDown1";
            this.sipNumUpDownScanAdSampleInterval.UseBitmap = true;
            this.sipNumUpDownScanAdSampleInterval.Value = 1000;
            // 
            // btnScanAD
            // 
            this.btnScanAD.BackColorControl = null;
            this.btnScanAD.Blink = 0;
            this.btnScanAD.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnScanAD.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Bold);
            this.btnScanAD.LastControl = null;
            this.btnScanAD.Location = new System.Drawing.Point(24, 32);
            this.btnScanAD.MultipleLines = false;
            this.btnScanAD.Name = "btnScanAD";
            this.btnScanAD.NextControl = null;
            this.btnScanAD.NormalImage = null;
            this.btnScanAD.PressedImage = null;
            this.btnScanAD.RepeatKey = false;
            this.btnScanAD.Size = new System.Drawing.Size(136, 48);
            this.btnScanAD.TabIndex = 2;
            this.btnScanAD.Text = "Start";
            this.btnScanAD.Transparent = false;
            this.btnScanAD.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnScanAD.Click += new System.EventHandler(this.btnScanAD_Click);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(24, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 23);
            this.label1.TabIndex = 3;
            this.label1.Text = "Scan A/D";
            // 
            // FormDevelopment
            // 
            this.BackColor = System.Drawing.Color.LightGray;
            this.ClientSize = new System.Drawing.Size(800, 536);
            this.ControlBox = false;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel12);
            this.Controls.Add(this.btnSetRemoteDataClient);
            this.Controls.Add(this.btnParameters);
            this.Controls.Add(this.label27);
            this.Controls.Add(this.txtRemoteDataClient);
            this.Controls.Add(this.label22);
            this.Controls.Add(this.label21);
            this.Controls.Add(this.txtNoOfTestWorkpackages);
            this.Controls.Add(this.btnStartDevelopmentMacros);
            this.Controls.Add(this.txtDevelopmentTestArguments);
            this.Controls.Add(this.btnStopDevelopmentMacros);
            this.Controls.Add(this.cbxGUI);
            this.Controls.Add(this.label8);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormDevelopment";
            this.Text = "FormDevelopment";
            this.Load += new System.EventHandler(this.FormDevelopment_Load);
            this.LocationChanged += new System.EventHandler(this.FormDevelopment_LocationChanged);
            this.panel12.ResumeLayout(false);
            this.panel12.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
		}
		#endregion

        internal void DisplayRunInfo(RunInformation.RunInfo theRunInfo)
        {
            if (theRunInfo is RunInformation.RemovableMediaProgressRI)
            {
                // Multiplying before dividing keeps integer precision, e.g. Position 30 and
                // EstimatedTotal 120 give 3000/120 = 25. An EstimatedTotal of zero raises a
                // DivideByZeroException here.
                int percent = 100 * (theRunInfo as RunInformation.RemovableMediaProgressRI).Position / (theRunInfo as RunInformation.RemovableMediaProgressRI).EstimatedTotal;

                // The bar keeps its default 0–100 range, so a percent outside it would throw on
                // assignment.
                if (progressFillDataInDB.Value != percent)
                {
                    progressFillDataInDB.Value = percent;
                }

                // When the fill reaches 100% while running (text "Stop"), the click handler is
                // reused to return to the Start state and hide the bar.
                if (percent >= 100 && btnFillDataInDB.Text.Equals("Stop"))
                {
                    btnFillDataInDB_Click(this, null);
                }
            }
        }

        private void cbxGUI_SelectedIndexChanged(object sender, System.EventArgs e)
        {
        }

        private void btnParameters_Click(object sender, System.EventArgs e)
        {
        }        
        

        /// <summary>
        /// The button text is the only running/stopped state. The handler is internal and ignores
        /// sender and e, so DisplayRunInfo can call it with a null argument.
        /// </summary>
        internal void btnFillDataInDB_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (btnFillDataInDB.Text.Equals("Start"))
                {
                    progressFillDataInDB.Value = 0;
                    progressFillDataInDB.Visible = true;
                    btnFillDataInDB.Text = "Stop";
                }
                else
                {
                    btnFillDataInDB.Text = "Start";
                    progressFillDataInDB.Visible = false;
                }
            }
            catch (Exception ee)
            {
                // Any failure is reported in a red timed message instead of propagating.
                FormTimedMessage.DisplayInfo(string.Format("Error! {0}",ee.ToString()) ,
                     0, System.Drawing.Color.Red);
            }
        }        

        private void FormDevelopment_Load(object sender, System.EventArgs e)
        {
            // Replaces the designer text with a default macro script of one command per line.
            this.txtDevelopmentTestArguments.Text =
                "Airgap 10 10\r\nSample 0 0\r\nReagent 1 150\r\nFilter UV\r\nWait_time 6\r\n";
        }

        private void btnStartDevelopmentMacros_Click(object sender, EventArgs e)
        {
            try
            {
                // Split(null) splits on all whitespace, so "Airgap 10 10\r\nSample" yields
                // "Airgap", "10", "10", "", "Sample", with an empty entry between \r and \n. If
                // uint.Parse fails on the count, the catch below runs and the buttons stay as they
                // were.
                theIViewController.RunDevelopmentTest(uint.Parse(txtNoOfTestWorkpackages.Text),
                   txtDevelopmentTestArguments.Text.Split(null));

                // The buttons swap only after the controller accepts the run.
                btnStopDevelopmentMacros.Enabled = true;
				btnStartDevelopmentMacros.Enabled = false;
			}
            catch (System.Exception ex)
            {
                FormTimedMessage.DisplayInfo("Failed: " + ex.Message,
                    0, System.Drawing.Color.Red);
            }
        }

        private void btnStopDevelopmentMacros_Click(object sender, EventArgs e)
        {
            // No try/catch here, so an exception from the controller leaves the buttons unchanged.
            theIViewController.StopDevelopmentTest();
            btnStartDevelopmentMacros.Enabled = true;
            btnStopDevelopmentMacros.Enabled = false;
        }

        private void btnSetRemoteDataClient_Click(object sender, System.EventArgs e)
        {
            try
            {
                // A failed connect is swallowed so the code below still shows the controller's
                // current setting.
                theIViewController.SetRemoteClient(txtRemoteDataClient.Text, RemoteViewClient.RemoteViewClient.DefaultPort,
                    ExportProtocolEnum.XML);
            }
            catch
            {
                // Connect failed
                // Just get data and leave
            }

            // Update the remote setup;
            string remoteHost;
            int remotePort;
            ExportProtocolEnum exportProtocol;
            theIViewController.GetRemoteClient(out remoteHost,
                out remotePort, out exportProtocol);

            // Shows the host the controller actually holds, so a rejected name reverts to the
            // previous one. Port and protocol are read but not shown.
            this.txtRemoteDataClient.Text = remoteHost;
        }

        #region sipNumUpDownScanAdSampleInterval
        private void btnScanAD_Click(object sender, System.EventArgs e)
        {
            // Converts the interval to whole milliseconds, within the control's range of 1 to
            // 60000.
            int i = Convert.ToInt32(sipNumUpDownScanAdSampleInterval.Value); // Sample loop sleep time
            // The button text is the scan state. Stop sends the same second argument and interval
            // as Start.
            if (btnScanAD.Text == "Start")
            {
                theIViewController.ScanAdConverter(true, 125, i);
                btnScanAD.Text = "Stop";
                // The interval box is locked while scanning, so the shown value matches the one in
                // use.
                sipNumUpDownScanAdSampleInterval.Enabled = false;
            }
            else
            {
                theIViewController.ScanAdConverter(false, 125, i);
                btnScanAD.Text = "Start";
                sipNumUpDownScanAdSampleInterval.Enabled = true;
            }
        }

        #endregion

        private void FormDevelopment_LocationChanged(object sender, System.EventArgs e)
        {
            Point p = new Point(0, 32);
            // Comparing first stops the loop, because setting Location raises LocationChanged
            // again.
            if (this.Location != p)
                this.Location = p;
        }
	}
}
