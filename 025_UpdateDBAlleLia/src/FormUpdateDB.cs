/*
 * Shows a full-screen service form that reads instrument settings from a local SQL Server Compact
 * database, shows whether each of several parameter changes is in place, and lets the user toggle
 * or set them. Load opens one shared connection that every query and update uses, picks the device
 * kind from whether a file exists, then reads each value and redraws its label and button text
 * through a matching Set...State method. Each toggle writes new values, reads them back and
 * redraws, so the display follows what is stored rather than what was asked for. Two spinners turn
 * yellow while they differ from the stored value, and OK asks before closing if either is still
 * unwritten. In automatic mode, Load applies three changes at once and hides their controls.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using System.IO;

namespace UpdateDB_AlleLia
{
	/// <summary>
	/// Holds the open connection and the last values read from the database in fields. The
	/// Set...State methods only format those fields, so each must be refreshed by its Get... call
	/// first or the screen shows a stale value.
	/// </summary>
	public class FormUpdateDB : System.Windows.Forms.Form
	{
		#region Member Variables

		/// <summary>
		/// Absolute path of the database file. Load builds the connection string from it, and every
		/// query in the form goes through the connection opened on it.
		/// </summary>
		private const string DATABASE_NAME = @"C:\PELNOVIK\MCU\RennodexDB.sdf";
		/// <summary>
		/// Opened once in Load and closed in the Closing handler. Every command in the form is
		/// created from it, so no database method here works before Load has opened it.
		/// </summary>
		private SqlCeConnection mainConnection;
        /// <summary>
        /// Glutamate BlankSlopeMax is 0.054 when uninstalled and 0.2 when installed. The 0.1
        /// threshold separates them and is also the uninstalled glycerol value without the
        /// AlleLia flag.
        /// </summary>
        private const double GLT_MAX_SLOPE_NEW = 0.2;
        private const double GLT_MAX_SLOPE_OLD = 0.054;
        private const double GLT_MAX_SLOPE_OLDNEWTHRESHHOLD = 0.1;
 
        //Syringe speed values
        private const uint SYRSPEED_NORMAL_NEW = 567;
        /// <summary>
        /// SYRSPEED_NORMAL_* go to SpeedPipettingAspirate and SYRSPEED_LOW_* to SpeedPipettingLow.
        /// The new pair, 567 and 283, is about half the old pair, 1134 and 567.
        /// </summary>
        private const uint SYRSPEED_NORMAL_OLD = 1134;
        private const uint SYRSPEED_LOW_NEW = 283;
        private const uint SYRSPEED_LOW_OLD = 567;
        /// <summary>
        /// Written to DelayTimeInIntervals of the GlucoseReagent row together with the speed pair,
        /// so the glucose delay changes with every syringe speed toggle.
        /// </summary>
        private const uint GLUCOSE_DELAY_NEW = 136;
        private const uint GLUCOSE_DELAY_OLD = 96;

        /// <summary>
        /// Lies between 567 and 1134. A stored SyringeSpeed below it reads as the new speed, and
        /// one above it reads as the old speed.
        /// </summary>
        private const uint SYRSPEED_OLDNEWTHRESHHOLD = 850;

        /// <summary>
        /// LinearityLimit for PyruvateReagent in the PreClinical interval. A stored value below 900
        /// counts as changed.
        /// </summary>
        private const uint PYRUVATE_LINEARITY_LEVEL_OLD = 900;
        private const uint PYRUVATE_LINEARITY_LEVEL_NEW = 300;

        /// <summary>
        /// Stored ResponseLimitMax for lactate Calibrator1. The label shows it multiplied by 2.5,
        /// so 0.64 appears as 1.6 and 1.28 as 3.2.
        /// </summary>
        private const double LACTATE_CALIBRATOR_RESPONSE_MAX_OLD = 0.64;
        private const double LACTATE_CALIBRATOR_RESPONSE_MAX_NEW = 1.28;

        /// <summary>
        /// Cache of the last values read from the database. Load replaces these starting values
        /// before the labels are drawn, and each toggle reads them again after writing.
        /// </summary>
        private double GlycerolMaxSlope = 0.1;
        private double GlycerolTimeZeroOffset = 13.5;
        private double GlycerolTimeZeroOffsetDeviation = 7.5;
        private uint SyringeSpeed = SYRSPEED_NORMAL_OLD;
        private double GlutamateMaxSlope = GLT_MAX_SLOPE_OLD;
        private uint PyruvateLinearityLevel = PYRUVATE_LINEARITY_LEVEL_OLD;
        private double LactateCalibratorResponseMax = LACTATE_CALIBRATOR_RESPONSE_MAX_OLD;
        /// <summary>
        /// Set in Load from whether a file exists. It selects which table holds BlankSlopeMax for
        /// the slope reads and writes, and whether the pyruvate controls stay visible.
        /// </summary>
        private bool AlleLia = true;
        /// <summary>
        /// Each warning day count is the interval days minus 30: 366 - 30 = 336 and 456 - 30 = 426.
        /// GetServiceInterval tells the two plans apart only by whether the stored warning is 336
        /// days.
        /// </summary>
        private uint SERVICE_WARNING_NORMAL = 336;
        private uint SERVICE_WARNING_EXTENDED = 426;
        private const uint SERVICE_INTERVAL_NORMAL = 366;
        private const uint SERVICE_INTERVAL_EXTENDED = 456;
        /// <summary>
        /// Short status texts set by the Set...State methods. The message shown in automatic mode
        /// is built from the glycerol, glutamate and syringe ones.
        /// </summary>
        private string GlutamateState = "";
        private string GlycerolState = "";
        string GlycerolState2 = "";
        string SyringeSpeedState = "";
        string PyruvateLinearityState = "";

        /// <summary>
        /// Baseline for the urea spinner's yellow highlight. Load replaces it with the stored
        /// value, and Set Urea Initial Blank replaces it with the spinner value after writing.
        /// </summary>
        private decimal initialUreaInitialBlankMax = 600;
        /// <summary>
        /// Baseline for the yellow highlight, set on load and after each write.
        /// </summary>
        private decimal initialCannulaDepthInMicrosteps;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MainMenu mainMenu1;
        public MILEDEX.WinCEControls.ColoredButton coloredButtonGlycerolFix;
        private MILEDEX.WinCEControls.ColoredButton coloredButtonOK;
        private MILEDEX.WinCEControls.TransparentLabel lblGlycerolFix;
        private System.Windows.Forms.Label lblAutomaticMessage;
        private MILEDEX.WinCEControls.TransparentLabel lblGlutamateFix;
        public MILEDEX.WinCEControls.ColoredButton cbGlutamateFix;
        private MILEDEX.WinCEControls.TransparentLabel lblSyringeSpeedFix;
        public MILEDEX.WinCEControls.ColoredButton btnSyringeSpeedFix;
        private System.Windows.Forms.Panel panel1;
        private MILEDEX.WinCEControls.RadioButtonSound rbNormalCustomer;
        private MILEDEX.WinCEControls.RadioButtonSound rbContractCustomer;
        private System.Windows.Forms.Label label1;
        public MILEDEX.WinCEControls.ColoredButton btnSetReagentDepth;
        /// <summary>
        /// Holds the depth in tenths of a millimetre, range 300 to 410. One unit is 512 microsteps,
        /// so the range maps to 153600 to 209920 microsteps.
        /// </summary>
        private System.Windows.Forms.NumericUpDown nudCannulaDepthInmm_10;
        /// <summary>
        /// Its text, not the spinner, is what Set Cannula Depth writes. It can hold a value that is
        /// not a multiple of 512, such as the default 205000.
        /// </summary>
        private System.Windows.Forms.Label lblCannulaDepthInMicrosteps;
        private System.Windows.Forms.Label lblmm;
        private System.Windows.Forms.Label label2;
        private MILEDEX.WinCEControls.ColoredButton btnDefaultDepth;
        public MILEDEX.WinCEControls.ColoredButton btnInstallLinearityFix;
        private MILEDEX.WinCEControls.TransparentLabel lblPyruvateLinearityFix;
        public MILEDEX.WinCEControls.ColoredButton cbSetUreaInitialBlankMax;
        private MILEDEX.WinCEControls.ColoredButton btnDefaultUreaBlankInitialMax;
        /// <summary>
        /// Range 470 to 1000, with 600 as the default. The value is written as a float to
        /// InitialAbsorbanceBlankMax of the UreaReagent rows.
        /// </summary>
        private System.Windows.Forms.NumericUpDown nudUreaInitialBlankMax;
        private System.Windows.Forms.Label label3;
        public MILEDEX.WinCEControls.ColoredButton btnGlycerolFix2;
        private MILEDEX.WinCEControls.TransparentLabel lblGlycerolFix2;
        private MILEDEX.WinCEControls.TransparentLabel lblLactateCalibrationFix;
        public MILEDEX.WinCEControls.ColoredButton btnLactateCalibrationFix;
        private MILEDEX.WinCEControls.ColoredButton btnCancel;
        private System.Windows.Forms.Panel pnlNominalControlLevelsFix;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lblIniFileOpen;
        private System.Windows.Forms.Label lblIniFileReadOnly;
        private MILEDEX.WinCEControls.ColoredButton btnDefaultDBParameters;

        #endregion

        /// <summary>
        /// Builds the controls only. The connection and every reading come later, in the Load
        /// handler.
        /// </summary>
        public FormUpdateDB()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.mainMenu1 = new System.Windows.Forms.MainMenu(this.components);
            this.coloredButtonGlycerolFix = new MILEDEX.WinCEControls.ColoredButton();
            this.coloredButtonOK = new MILEDEX.WinCEControls.ColoredButton();
            this.lblGlycerolFix = new MILEDEX.WinCEControls.TransparentLabel();
            this.lblAutomaticMessage = new System.Windows.Forms.Label();
            this.lblGlutamateFix = new MILEDEX.WinCEControls.TransparentLabel();
            this.cbGlutamateFix = new MILEDEX.WinCEControls.ColoredButton();
            this.lblSyringeSpeedFix = new MILEDEX.WinCEControls.TransparentLabel();
            this.btnSyringeSpeedFix = new MILEDEX.WinCEControls.ColoredButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.rbNormalCustomer = new MILEDEX.WinCEControls.RadioButtonSound();
            this.rbContractCustomer = new MILEDEX.WinCEControls.RadioButtonSound();
            this.btnSetReagentDepth = new MILEDEX.WinCEControls.ColoredButton();
            this.nudCannulaDepthInmm_10 = new System.Windows.Forms.NumericUpDown();
            this.lblCannulaDepthInMicrosteps = new System.Windows.Forms.Label();
            this.lblmm = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.btnDefaultDepth = new MILEDEX.WinCEControls.ColoredButton();
            this.btnInstallLinearityFix = new MILEDEX.WinCEControls.ColoredButton();
            this.lblPyruvateLinearityFix = new MILEDEX.WinCEControls.TransparentLabel();
            this.cbSetUreaInitialBlankMax = new MILEDEX.WinCEControls.ColoredButton();
            this.btnDefaultUreaBlankInitialMax = new MILEDEX.WinCEControls.ColoredButton();
            this.nudUreaInitialBlankMax = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.btnGlycerolFix2 = new MILEDEX.WinCEControls.ColoredButton();
            this.lblGlycerolFix2 = new MILEDEX.WinCEControls.TransparentLabel();
            this.lblLactateCalibrationFix = new MILEDEX.WinCEControls.TransparentLabel();
            this.btnLactateCalibrationFix = new MILEDEX.WinCEControls.ColoredButton();
            this.btnCancel = new MILEDEX.WinCEControls.ColoredButton();
            this.pnlNominalControlLevelsFix = new System.Windows.Forms.Panel();
            this.lblIniFileReadOnly = new System.Windows.Forms.Label();
            this.lblIniFileOpen = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.btnDefaultDBParameters = new MILEDEX.WinCEControls.ColoredButton();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCannulaDepthInmm_10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudUreaInitialBlankMax)).BeginInit();
            this.pnlNominalControlLevelsFix.SuspendLayout();
            this.SuspendLayout();
            // 
            // coloredButtonGlycerolFix
            // 
            this.coloredButtonGlycerolFix.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
            this.coloredButtonGlycerolFix.BackColorControl = null;
            this.coloredButtonGlycerolFix.Blink = 0;
            this.coloredButtonGlycerolFix.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.coloredButtonGlycerolFix.Font = new System.Drawing.Font("Tahoma", 15.75F);
            this.coloredButtonGlycerolFix.LastControl = null;
            this.coloredButtonGlycerolFix.Location = new System.Drawing.Point(17, 63);
            this.coloredButtonGlycerolFix.MultipleLines = false;
            this.coloredButtonGlycerolFix.Name = "coloredButtonGlycerolFix";
            this.coloredButtonGlycerolFix.NextControl = null;
            this.coloredButtonGlycerolFix.NormalImage = null;
            this.coloredButtonGlycerolFix.PressedImage = null;
            this.coloredButtonGlycerolFix.RepeatKey = false;
            this.coloredButtonGlycerolFix.Size = new System.Drawing.Size(233, 33);
            this.coloredButtonGlycerolFix.TabIndex = 12;
            this.coloredButtonGlycerolFix.Text = "Install Glycerol Fix";
            this.coloredButtonGlycerolFix.Transparent = true;
            this.coloredButtonGlycerolFix.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.coloredButtonGlycerolFix.Click += new System.EventHandler(this.coloredButtonGlycerolFix_Click);
            // 
            // coloredButtonOK
            // 
            this.coloredButtonOK.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(204)))), ((int)(((byte)(153)))));
            this.coloredButtonOK.BackColorControl = null;
            this.coloredButtonOK.Blink = 0;
            this.coloredButtonOK.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.coloredButtonOK.Font = new System.Drawing.Font("Tahoma", 14.25F);
            this.coloredButtonOK.LastControl = null;
            this.coloredButtonOK.Location = new System.Drawing.Point(287, 531);
            this.coloredButtonOK.MultipleLines = false;
            this.coloredButtonOK.Name = "coloredButtonOK";
            this.coloredButtonOK.NextControl = null;
            this.coloredButtonOK.NormalImage = null;
            this.coloredButtonOK.PressedImage = null;
            this.coloredButtonOK.RepeatKey = false;
            this.coloredButtonOK.Size = new System.Drawing.Size(97, 33);
            this.coloredButtonOK.TabIndex = 13;
            this.coloredButtonOK.Text = "OK";
            this.coloredButtonOK.Transparent = true;
            this.coloredButtonOK.Type = MILEDEX.WinCEControls.KeyType.OK;
            this.coloredButtonOK.Click += new System.EventHandler(this.coloredButtonOK_Click);
            // 
            // lblGlycerolFix
            // 
            this.lblGlycerolFix.Blink = 0;
            this.lblGlycerolFix.Font = new System.Drawing.Font("Arial", 12F);
            this.lblGlycerolFix.FrameColor = System.Drawing.Color.Black;
            this.lblGlycerolFix.Framed = false;
            this.lblGlycerolFix.Location = new System.Drawing.Point(258, 66);
            this.lblGlycerolFix.Name = "lblGlycerolFix";
            this.lblGlycerolFix.Size = new System.Drawing.Size(380, 33);
            this.lblGlycerolFix.TabIndex = 14;
            this.lblGlycerolFix.Text = "Glycerol Fix installed (MaxSlope = 1.0)";
            this.lblGlycerolFix.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.lblGlycerolFix.Transparent = false;
            // 
            // lblAutomaticMessage
            // 
            this.lblAutomaticMessage.Font = new System.Drawing.Font("Tahoma", 18F);
            this.lblAutomaticMessage.Location = new System.Drawing.Point(17, 388);
            this.lblAutomaticMessage.Name = "lblAutomaticMessage";
            this.lblAutomaticMessage.Size = new System.Drawing.Size(732, 121);
            this.lblAutomaticMessage.TabIndex = 0x42;
            this.lblAutomaticMessage.Visible = false;
            // 
            // lblGlutamateFix
            // 
            this.lblGlutamateFix.Blink = 0;
            this.lblGlutamateFix.Font = new System.Drawing.Font("Arial", 12F);
            this.lblGlutamateFix.FrameColor = System.Drawing.Color.Black;
            this.lblGlutamateFix.Framed = false;
            this.lblGlutamateFix.Location = new System.Drawing.Point(258, 14);
            this.lblGlutamateFix.Name = "lblGlutamateFix";
            this.lblGlutamateFix.Size = new System.Drawing.Size(380, 33);
            this.lblGlutamateFix.TabIndex = 16;
            this.lblGlutamateFix.Text = "Glutamate Fix installed (MaxSlope = 0.2)";
            this.lblGlutamateFix.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.lblGlutamateFix.Transparent = false;
            // 
            // cbGlutamateFix
            // 
            this.cbGlutamateFix.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
            this.cbGlutamateFix.BackColorControl = null;
            this.cbGlutamateFix.Blink = 0;
            this.cbGlutamateFix.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.cbGlutamateFix.Font = new System.Drawing.Font("Tahoma", 15.75F);
            this.cbGlutamateFix.LastControl = null;
            this.cbGlutamateFix.Location = new System.Drawing.Point(17, 14);
            this.cbGlutamateFix.MultipleLines = false;
            this.cbGlutamateFix.Name = "cbGlutamateFix";
            this.cbGlutamateFix.NextControl = null;
            this.cbGlutamateFix.NormalImage = null;
            this.cbGlutamateFix.PressedImage = null;
            this.cbGlutamateFix.RepeatKey = false;
            this.cbGlutamateFix.Size = new System.Drawing.Size(233, 33);
            this.cbGlutamateFix.TabIndex = 15;
            this.cbGlutamateFix.Text = "Install Glutamate Fix";
            this.cbGlutamateFix.Transparent = true;
            this.cbGlutamateFix.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.cbGlutamateFix.Click += new System.EventHandler(this.coloredButtonGlutamateFix_Click);
            // 
            // lblSyringeSpeedFix
            // 
            this.lblSyringeSpeedFix.Blink = 0;
            this.lblSyringeSpeedFix.Font = new System.Drawing.Font("Arial", 12F);
            this.lblSyringeSpeedFix.FrameColor = System.Drawing.Color.Black;
            this.lblSyringeSpeedFix.Framed = false;
            this.lblSyringeSpeedFix.Location = new System.Drawing.Point(258, 118);
            this.lblSyringeSpeedFix.Name = "lblSyringeSpeedFix";
            this.lblSyringeSpeedFix.Size = new System.Drawing.Size(380, 33);
            this.lblSyringeSpeedFix.TabIndex = 0x12;
            this.lblSyringeSpeedFix.Text = "Syringe Speed Fix installed (Speed = 1200 µL/min)";
            this.lblSyringeSpeedFix.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.lblSyringeSpeedFix.Transparent = false;
            // 
            // btnSyringeSpeedFix
            // 
            this.btnSyringeSpeedFix.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
            this.btnSyringeSpeedFix.BackColorControl = null;
            this.btnSyringeSpeedFix.Blink = 0;
            this.btnSyringeSpeedFix.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnSyringeSpeedFix.Font = new System.Drawing.Font("Tahoma", 15.75F);
            this.btnSyringeSpeedFix.LastControl = null;
            this.btnSyringeSpeedFix.Location = new System.Drawing.Point(17, 112);
            this.btnSyringeSpeedFix.MultipleLines = false;
            this.btnSyringeSpeedFix.Name = "btnSyringeSpeedFix";
            this.btnSyringeSpeedFix.NextControl = null;
            this.btnSyringeSpeedFix.NormalImage = null;
            this.btnSyringeSpeedFix.PressedImage = null;
            this.btnSyringeSpeedFix.RepeatKey = false;
            this.btnSyringeSpeedFix.Size = new System.Drawing.Size(233, 33);
            this.btnSyringeSpeedFix.TabIndex = 0x11;
            this.btnSyringeSpeedFix.Text = "Install Syringe Fix";
            this.btnSyringeSpeedFix.Transparent = true;
            this.btnSyringeSpeedFix.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnSyringeSpeedFix.Click += new System.EventHandler(this.btnSyringeSpeedFix_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.ControlLight;
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.rbNormalCustomer);
            this.panel1.Controls.Add(this.rbContractCustomer);
            this.panel1.Location = new System.Drawing.Point(17, 395);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(482, 101);
            this.panel1.TabIndex = 0x41;
            this.panel1.Click += new System.EventHandler(this.FormUpdateDB_Click);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(43, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(292, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "Service Interval";
            // 
            // rbNormalCustomer
            // 
            this.rbNormalCustomer.Font = new System.Drawing.Font("Arial", 12F);
            this.rbNormalCustomer.ForeColor = System.Drawing.SystemColors.ControlText;
            this.rbNormalCustomer.Location = new System.Drawing.Point(43, 59);
            this.rbNormalCustomer.Name = "rbNormalCustomer";
            this.rbNormalCustomer.PenColor = System.Drawing.SystemColors.ControlText;
            this.rbNormalCustomer.Silent = true;
            this.rbNormalCustomer.Size = new System.Drawing.Size(179, 21);
            this.rbNormalCustomer.TabIndex = 1;
            this.rbNormalCustomer.Text = "Normal (12 months)";
            this.rbNormalCustomer.Click += new System.EventHandler(this.rbNormalCustomer_Click);
            // 
            // rbContractCustomer
            // 
            this.rbContractCustomer.Font = new System.Drawing.Font("Arial", 12F);
            this.rbContractCustomer.ForeColor = System.Drawing.SystemColors.ControlText;
            this.rbContractCustomer.Location = new System.Drawing.Point(270, 59);
            this.rbContractCustomer.Name = "rbContractCustomer";
            this.rbContractCustomer.PenColor = System.Drawing.SystemColors.ControlText;
            this.rbContractCustomer.Silent = true;
            this.rbContractCustomer.Size = new System.Drawing.Size(193, 22);
            this.rbContractCustomer.TabIndex = 0;
            this.rbContractCustomer.Text = "Extended (15 months)    ";
            this.rbContractCustomer.Click += new System.EventHandler(this.rbContractCustomer_Click);
            // 
            // btnSetReagentDepth
            // 
            this.btnSetReagentDepth.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
            this.btnSetReagentDepth.BackColorControl = null;
            this.btnSetReagentDepth.Blink = 0;
            this.btnSetReagentDepth.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnSetReagentDepth.Font = new System.Drawing.Font("Tahoma", 15.75F);
            this.btnSetReagentDepth.LastControl = null;
            this.btnSetReagentDepth.Location = new System.Drawing.Point(17, 161);
            this.btnSetReagentDepth.MultipleLines = false;
            this.btnSetReagentDepth.Name = "btnSetReagentDepth";
            this.btnSetReagentDepth.NextControl = null;
            this.btnSetReagentDepth.NormalImage = null;
            this.btnSetReagentDepth.PressedImage = null;
            this.btnSetReagentDepth.RepeatKey = false;
            this.btnSetReagentDepth.Size = new System.Drawing.Size(233, 33);
            this.btnSetReagentDepth.TabIndex = 20;
            this.btnSetReagentDepth.Text = "Set Cannula Depth";
            this.btnSetReagentDepth.Transparent = true;
            this.btnSetReagentDepth.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnSetReagentDepth.Click += new System.EventHandler(this.btnSetReagentDepth_Click);
            // 
            // nudCannulaDepthInmm_10
            // 
            this.nudCannulaDepthInmm_10.Font = new System.Drawing.Font("Tahoma", 20F);
            this.nudCannulaDepthInmm_10.Location = new System.Drawing.Point(259, 155);
            this.nudCannulaDepthInmm_10.Maximum = new decimal(new int[] {
            410,
            0,
            0,
            0});
            this.nudCannulaDepthInmm_10.Minimum = new decimal(new int[] {
            300,
            0,
            0,
            0});
            this.nudCannulaDepthInmm_10.Name = "nudCannulaDepthInmm_10";
            this.nudCannulaDepthInmm_10.Size = new System.Drawing.Size(107, 40);
            this.nudCannulaDepthInmm_10.TabIndex = 21;
            this.nudCannulaDepthInmm_10.Value = new decimal(new int[] {
            300,
            0,
            0,
            0});
            this.nudCannulaDepthInmm_10.ValueChanged += new System.EventHandler(this.nudCannulaDepthInMicrosteps_ValueChanged);
            this.nudCannulaDepthInmm_10.Click += new System.EventHandler(this.nud_Click);
            this.nudCannulaDepthInmm_10.Enter += new System.EventHandler(this.nudEnter);
            this.nudCannulaDepthInmm_10.GotFocus += new System.EventHandler(this.nudCannulaDepthInmm_10_GotFocus);
            this.nudCannulaDepthInmm_10.KeyUp += new System.Windows.Forms.KeyEventHandler(this.nudUreaInitialBlankMax_KeyUp);
            this.nudCannulaDepthInmm_10.Leave += new System.EventHandler(this.nud_Leave);
            this.nudCannulaDepthInmm_10.LostFocus += new System.EventHandler(this.nudCannulaDepthInmm_10_LostFocus);
            // 
            // lblCannulaDepthInMicrosteps
            // 
            this.lblCannulaDepthInMicrosteps.Location = new System.Drawing.Point(445, 161);
            this.lblCannulaDepthInMicrosteps.Name = "lblCannulaDepthInMicrosteps";
            this.lblCannulaDepthInMicrosteps.Size = new System.Drawing.Size(59, 20);
            this.lblCannulaDepthInMicrosteps.TabIndex = 63;
            this.lblCannulaDepthInMicrosteps.Text = "205000";
            // 
            // lblmm
            // 
            this.lblmm.Location = new System.Drawing.Point(372, 161);
            this.lblmm.Name = "lblmm";
            this.lblmm.Size = new System.Drawing.Size(69, 20);
            this.lblmm.TabIndex = 64;
            this.lblmm.Text = "1/10 mm";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(510, 161);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 20);
            this.label2.TabIndex = 62;
            this.label2.Text = "microsteps";
            // 
            // btnDefaultDepth
            // 
            this.btnDefaultDepth.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(204)))), ((int)(((byte)(153)))));
            this.btnDefaultDepth.BackColorControl = null;
            this.btnDefaultDepth.Blink = 0;
            this.btnDefaultDepth.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnDefaultDepth.Font = new System.Drawing.Font("Tahoma", 14.25F);
            this.btnDefaultDepth.LastControl = null;
            this.btnDefaultDepth.Location = new System.Drawing.Point(587, 155);
            this.btnDefaultDepth.MultipleLines = false;
            this.btnDefaultDepth.Name = "btnDefaultDepth";
            this.btnDefaultDepth.NextControl = null;
            this.btnDefaultDepth.NormalImage = null;
            this.btnDefaultDepth.PressedImage = null;
            this.btnDefaultDepth.RepeatKey = false;
            this.btnDefaultDepth.Size = new System.Drawing.Size(97, 33);
            this.btnDefaultDepth.TabIndex = 26;
            this.btnDefaultDepth.Text = "Default";
            this.btnDefaultDepth.Transparent = true;
            this.btnDefaultDepth.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnDefaultDepth.Click += new System.EventHandler(this.btnDefaultDepth_Click);
            // 
            // btnInstallLinearityFix
            // 
            this.btnInstallLinearityFix.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
            this.btnInstallLinearityFix.BackColorControl = null;
            this.btnInstallLinearityFix.Blink = 0;
            this.btnInstallLinearityFix.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnInstallLinearityFix.Font = new System.Drawing.Font("Tahoma", 15.75F);
            this.btnInstallLinearityFix.LastControl = null;
            this.btnInstallLinearityFix.Location = new System.Drawing.Point(17, 210);
            this.btnInstallLinearityFix.MultipleLines = false;
            this.btnInstallLinearityFix.Name = "btnInstallLinearityFix";
            this.btnInstallLinearityFix.NextControl = null;
            this.btnInstallLinearityFix.NormalImage = null;
            this.btnInstallLinearityFix.PressedImage = null;
            this.btnInstallLinearityFix.RepeatKey = false;
            this.btnInstallLinearityFix.Size = new System.Drawing.Size(233, 33);
            this.btnInstallLinearityFix.TabIndex = 32;
            this.btnInstallLinearityFix.Text = "Install Linearity Fix";
            this.btnInstallLinearityFix.Transparent = true;
            this.btnInstallLinearityFix.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnInstallLinearityFix.Click += new System.EventHandler(this.bntInstallLinearityFix_Click);
            // 
            // lblPyruvateLinearityFix
            // 
            this.lblPyruvateLinearityFix.Blink = 0;
            this.lblPyruvateLinearityFix.Font = new System.Drawing.Font("Arial", 12F);
            this.lblPyruvateLinearityFix.FrameColor = System.Drawing.Color.Black;
            this.lblPyruvateLinearityFix.Framed = false;
            this.lblPyruvateLinearityFix.Location = new System.Drawing.Point(258, 209);
            this.lblPyruvateLinearityFix.Name = "lblPyruvateLinearityFix";
            this.lblPyruvateLinearityFix.Size = new System.Drawing.Size(380, 33);
            this.lblPyruvateLinearityFix.TabIndex = 33;
            this.lblPyruvateLinearityFix.Text = "Linearity Fix installed (MaxSlope = 0.2)";
            this.lblPyruvateLinearityFix.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.lblPyruvateLinearityFix.Transparent = false;
            // 
            // cbSetUreaInitialBlankMax
            // 
            this.cbSetUreaInitialBlankMax.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
            this.cbSetUreaInitialBlankMax.BackColorControl = null;
            this.cbSetUreaInitialBlankMax.Blink = 0;
            this.cbSetUreaInitialBlankMax.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.cbSetUreaInitialBlankMax.Font = new System.Drawing.Font("Tahoma", 15.75F);
            this.cbSetUreaInitialBlankMax.LastControl = null;
            this.cbSetUreaInitialBlankMax.Location = new System.Drawing.Point(17, 259);
            this.cbSetUreaInitialBlankMax.MultipleLines = false;
            this.cbSetUreaInitialBlankMax.Name = "cbSetUreaInitialBlankMax";
            this.cbSetUreaInitialBlankMax.NextControl = null;
            this.cbSetUreaInitialBlankMax.NormalImage = null;
            this.cbSetUreaInitialBlankMax.PressedImage = null;
            this.cbSetUreaInitialBlankMax.RepeatKey = false;
            this.cbSetUreaInitialBlankMax.Size = new System.Drawing.Size(233, 33);
            this.cbSetUreaInitialBlankMax.TabIndex = 39;
            this.cbSetUreaInitialBlankMax.Text = "Set Urea Initial Blank";
            this.cbSetUreaInitialBlankMax.Transparent = true;
            this.cbSetUreaInitialBlankMax.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.cbSetUreaInitialBlankMax.Click += new System.EventHandler(this.cbSetUreaInitialBlankMax_Click);
            // 
            // btnDefaultUreaBlankInitialMax
            // 
            this.btnDefaultUreaBlankInitialMax.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(204)))), ((int)(((byte)(153)))));
            this.btnDefaultUreaBlankInitialMax.BackColorControl = null;
            this.btnDefaultUreaBlankInitialMax.Blink = 0;
            this.btnDefaultUreaBlankInitialMax.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnDefaultUreaBlankInitialMax.Font = new System.Drawing.Font("Tahoma", 14.25F);
            this.btnDefaultUreaBlankInitialMax.LastControl = null;
            this.btnDefaultUreaBlankInitialMax.Location = new System.Drawing.Point(587, 252);
            this.btnDefaultUreaBlankInitialMax.MultipleLines = false;
            this.btnDefaultUreaBlankInitialMax.Name = "btnDefaultUreaBlankInitialMax";
            this.btnDefaultUreaBlankInitialMax.NextControl = null;
            this.btnDefaultUreaBlankInitialMax.NormalImage = null;
            this.btnDefaultUreaBlankInitialMax.PressedImage = null;
            this.btnDefaultUreaBlankInitialMax.RepeatKey = false;
            this.btnDefaultUreaBlankInitialMax.Size = new System.Drawing.Size(97, 33);
            this.btnDefaultUreaBlankInitialMax.TabIndex = 41;
            this.btnDefaultUreaBlankInitialMax.Text = "Default";
            this.btnDefaultUreaBlankInitialMax.Transparent = true;
            this.btnDefaultUreaBlankInitialMax.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnDefaultUreaBlankInitialMax.Click += new System.EventHandler(this.btnDefaultUreaBlankInitialMax_Click);
            // 
            // nudUreaInitialBlankMax
            // 
            this.nudUreaInitialBlankMax.BackColor = System.Drawing.Color.White;
            this.nudUreaInitialBlankMax.Font = new System.Drawing.Font("Tahoma", 20F);
            this.nudUreaInitialBlankMax.Location = new System.Drawing.Point(259, 252);
            this.nudUreaInitialBlankMax.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudUreaInitialBlankMax.Minimum = new decimal(new int[] {
            470,
            0,
            0,
            0});
            this.nudUreaInitialBlankMax.Name = "nudUreaInitialBlankMax";
            this.nudUreaInitialBlankMax.Size = new System.Drawing.Size(107, 40);
            this.nudUreaInitialBlankMax.TabIndex = 40;
            this.nudUreaInitialBlankMax.Value = new decimal(new int[] {
            600,
            0,
            0,
            0});
            this.nudUreaInitialBlankMax.ValueChanged += new System.EventHandler(this.nudUreaInitialBlankMax_ValueChanged);
            this.nudUreaInitialBlankMax.Click += new System.EventHandler(this.nud_Click);
            this.nudUreaInitialBlankMax.Enter += new System.EventHandler(this.nudEnter);
            this.nudUreaInitialBlankMax.GotFocus += new System.EventHandler(this.nudUreaInitialBlankMax_GotFocus);
            this.nudUreaInitialBlankMax.KeyUp += new System.Windows.Forms.KeyEventHandler(this.nudUreaInitialBlankMax_KeyUp);
            this.nudUreaInitialBlankMax.Leave += new System.EventHandler(this.nud_Leave);
            this.nudUreaInitialBlankMax.LostFocus += new System.EventHandler(this.nudUreaInitialBlankMax_LostFocus);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(372, 259);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(69, 20);
            this.label3.TabIndex = 61;
            this.label3.Text = "mAbs";
            // 
            // btnGlycerolFix2
            // 
            this.btnGlycerolFix2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
            this.btnGlycerolFix2.BackColorControl = null;
            this.btnGlycerolFix2.Blink = 0;
            this.btnGlycerolFix2.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnGlycerolFix2.Font = new System.Drawing.Font("Tahoma", 15.75F);
            this.btnGlycerolFix2.LastControl = null;
            this.btnGlycerolFix2.Location = new System.Drawing.Point(17, 306);
            this.btnGlycerolFix2.MultipleLines = false;
            this.btnGlycerolFix2.Name = "btnGlycerolFix2";
            this.btnGlycerolFix2.NextControl = null;
            this.btnGlycerolFix2.NormalImage = null;
            this.btnGlycerolFix2.PressedImage = null;
            this.btnGlycerolFix2.RepeatKey = false;
            this.btnGlycerolFix2.Size = new System.Drawing.Size(233, 33);
            this.btnGlycerolFix2.TabIndex = 51;
            this.btnGlycerolFix2.Text = "Install Glycerol Fix #2";
            this.btnGlycerolFix2.Transparent = true;
            this.btnGlycerolFix2.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnGlycerolFix2.Click += new System.EventHandler(this.btnGlycerolFix2_Click);
            // 
            // lblGlycerolFix2
            // 
            this.lblGlycerolFix2.Blink = 0;
            this.lblGlycerolFix2.Font = new System.Drawing.Font("Arial", 12F);
            this.lblGlycerolFix2.FrameColor = System.Drawing.Color.Black;
            this.lblGlycerolFix2.Framed = false;
            this.lblGlycerolFix2.Location = new System.Drawing.Point(259, 306);
            this.lblGlycerolFix2.Name = "lblGlycerolFix2";
            this.lblGlycerolFix2.Size = new System.Drawing.Size(508, 33);
            this.lblGlycerolFix2.TabIndex = 52;
            this.lblGlycerolFix2.Text = "Glycerol Fix #2 installed (ZeroTimeOffset = -21 to 3)";
            this.lblGlycerolFix2.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.lblGlycerolFix2.Transparent = false;
            // 
            // lblLactateCalibrationFix
            // 
            this.lblLactateCalibrationFix.Blink = 0;
            this.lblLactateCalibrationFix.Font = new System.Drawing.Font("Arial", 12F);
            this.lblLactateCalibrationFix.FrameColor = System.Drawing.Color.Black;
            this.lblLactateCalibrationFix.Framed = false;
            this.lblLactateCalibrationFix.Location = new System.Drawing.Point(258, 351);
            this.lblLactateCalibrationFix.Name = "lblLactateCalibrationFix";
            this.lblLactateCalibrationFix.Size = new System.Drawing.Size(463, 33);
            this.lblLactateCalibrationFix.TabIndex = 60;
            this.lblLactateCalibrationFix.Text = "Lactate Calibrator Response Max = ";
            this.lblLactateCalibrationFix.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.lblLactateCalibrationFix.Transparent = false;
            this.lblLactateCalibrationFix.Click += new System.EventHandler(this.lblLactateCalibrationFix_Click);
            // 
            // btnLactateCalibrationFix
            // 
            this.btnLactateCalibrationFix.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
            this.btnLactateCalibrationFix.BackColorControl = null;
            this.btnLactateCalibrationFix.Blink = 0;
            this.btnLactateCalibrationFix.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnLactateCalibrationFix.Font = new System.Drawing.Font("Tahoma", 15.75F);
            this.btnLactateCalibrationFix.LastControl = null;
            this.btnLactateCalibrationFix.Location = new System.Drawing.Point(17, 352);
            this.btnLactateCalibrationFix.MultipleLines = false;
            this.btnLactateCalibrationFix.Name = "btnLactateCalibrationFix";
            this.btnLactateCalibrationFix.NextControl = null;
            this.btnLactateCalibrationFix.NormalImage = null;
            this.btnLactateCalibrationFix.PressedImage = null;
            this.btnLactateCalibrationFix.RepeatKey = false;
            this.btnLactateCalibrationFix.Size = new System.Drawing.Size(233, 33);
            this.btnLactateCalibrationFix.TabIndex = 59;
            this.btnLactateCalibrationFix.Text = "Install Calibration Fix";
            this.btnLactateCalibrationFix.Transparent = true;
            this.btnLactateCalibrationFix.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnLactateCalibrationFix.Click += new System.EventHandler(this.btnLactateCalibrationFix_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(204)))), ((int)(((byte)(153)))));
            this.btnCancel.BackColorControl = null;
            this.btnCancel.Blink = 0;
            this.btnCancel.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnCancel.Font = new System.Drawing.Font("Tahoma", 14.25F);
            this.btnCancel.LastControl = null;
            this.btnCancel.Location = new System.Drawing.Point(322, 531);
            this.btnCancel.MultipleLines = false;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.NextControl = null;
            this.btnCancel.NormalImage = null;
            this.btnCancel.PressedImage = null;
            this.btnCancel.RepeatKey = false;
            this.btnCancel.Size = new System.Drawing.Size(97, 33);
            this.btnCancel.TabIndex = 44;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Transparent = true;
            this.btnCancel.Type = MILEDEX.WinCEControls.KeyType.Cancel;
            this.btnCancel.Visible = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // pnlNominalControlLevelsFix
            // 
            this.pnlNominalControlLevelsFix.BackColor = System.Drawing.SystemColors.ControlLight;
            this.pnlNominalControlLevelsFix.Controls.Add(this.lblIniFileReadOnly);
            this.pnlNominalControlLevelsFix.Controls.Add(this.lblIniFileOpen);
            this.pnlNominalControlLevelsFix.Controls.Add(this.label4);
            this.pnlNominalControlLevelsFix.Location = new System.Drawing.Point(562, 396);
            this.pnlNominalControlLevelsFix.Name = "pnlNominalControlLevelsFix";
            this.pnlNominalControlLevelsFix.Size = new System.Drawing.Size(208, 100);
            this.pnlNominalControlLevelsFix.TabIndex = 0;
            this.pnlNominalControlLevelsFix.Visible = false;
            // 
            // lblIniFileReadOnly
            // 
            this.lblIniFileReadOnly.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.lblIniFileReadOnly.Font = new System.Drawing.Font("Arial", 12F);
            this.lblIniFileReadOnly.Location = new System.Drawing.Point(6, 40);
            this.lblIniFileReadOnly.Name = "lblIniFileReadOnly";
            this.lblIniFileReadOnly.Size = new System.Drawing.Size(196, 20);
            this.lblIniFileReadOnly.TabIndex = 0;
            this.lblIniFileReadOnly.Text = "ini file opened for access";
            this.lblIniFileReadOnly.Visible = false;
            // 
            // lblIniFileOpen
            // 
            this.lblIniFileOpen.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.lblIniFileOpen.Font = new System.Drawing.Font("Arial", 12F);
            this.lblIniFileOpen.Location = new System.Drawing.Point(6, 40);
            this.lblIniFileOpen.Name = "lblIniFileOpen";
            this.lblIniFileOpen.Size = new System.Drawing.Size(196, 20);
            this.lblIniFileOpen.TabIndex = 1;
            this.lblIniFileOpen.Text = "ini file opened for access";
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.label4.Location = new System.Drawing.Point(9, 13);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(196, 20);
            this.label4.TabIndex = 2;
            this.label4.Text = "Nominal Control Levels";
            // 
            // btnDefaultDBParameters
            // 
            this.btnDefaultDBParameters.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(204)))), ((int)(((byte)(153)))));
            this.btnDefaultDBParameters.BackColorControl = null;
            this.btnDefaultDBParameters.Blink = 0;
            this.btnDefaultDBParameters.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnDefaultDBParameters.Font = new System.Drawing.Font("Tahoma", 14.25F);
            this.btnDefaultDBParameters.LastControl = null;
            this.btnDefaultDBParameters.Location = new System.Drawing.Point(562, 531);
            this.btnDefaultDBParameters.MultipleLines = false;
            this.btnDefaultDBParameters.Name = "btnDefaultDBParameters";
            this.btnDefaultDBParameters.NextControl = null;
            this.btnDefaultDBParameters.NormalImage = null;
            this.btnDefaultDBParameters.PressedImage = null;
            this.btnDefaultDBParameters.RepeatKey = false;
            this.btnDefaultDBParameters.Size = new System.Drawing.Size(226, 33);
            this.btnDefaultDBParameters.TabIndex = 67;
            this.btnDefaultDBParameters.Text = "Default DB parameters";
            this.btnDefaultDBParameters.Transparent = true;
            this.btnDefaultDBParameters.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnDefaultDBParameters.Click += new System.EventHandler(this.btnDefaultDBParameters_Click);
            // 
            // FormUpdateDB
            // 
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.ControlBox = false;
            this.Controls.Add(this.btnDefaultDBParameters);
            this.Controls.Add(this.coloredButtonOK);
            this.Controls.Add(this.pnlNominalControlLevelsFix);
            this.Controls.Add(this.lblLactateCalibrationFix);
            this.Controls.Add(this.btnLactateCalibrationFix);
            this.Controls.Add(this.lblGlycerolFix2);
            this.Controls.Add(this.btnGlycerolFix2);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.btnDefaultUreaBlankInitialMax);
            this.Controls.Add(this.nudUreaInitialBlankMax);
            this.Controls.Add(this.cbSetUreaInitialBlankMax);
            this.Controls.Add(this.lblPyruvateLinearityFix);
            this.Controls.Add(this.btnInstallLinearityFix);
            this.Controls.Add(this.btnDefaultDepth);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblCannulaDepthInMicrosteps);
            this.Controls.Add(this.lblmm);
            this.Controls.Add(this.nudCannulaDepthInmm_10);
            this.Controls.Add(this.btnSetReagentDepth);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lblSyringeSpeedFix);
            this.Controls.Add(this.btnSyringeSpeedFix);
            this.Controls.Add(this.lblAutomaticMessage);
            this.Controls.Add(this.lblGlutamateFix);
            this.Controls.Add(this.cbGlutamateFix);
            this.Controls.Add(this.lblGlycerolFix);
            this.Controls.Add(this.coloredButtonGlycerolFix);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormUpdateDB";
            this.Text = "Update AlleLia Database (2023-03-10)";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FormUpdateDB_Closing);
            this.Load += new System.EventHandler(this.FormUpdateDB_Load);
            this.LocationChanged += new System.EventHandler(this.FormUpdateDB_LocationChanged);
            this.Click += new System.EventHandler(this.FormUpdateDB_Click);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudCannulaDepthInmm_10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudUreaInitialBlankMax)).EndInit();
            this.pnlNominalControlLevelsFix.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		#region Event Handlers
		/// <summary>
		/// Checks the two spinners for values that are still unwritten before closing. The urea
		/// spinner is checked first, and only one warning is shown, with focus moved to the spinner
		/// concerned.
		/// </summary>
		private void coloredButtonOK_Click(object sender, System.EventArgs e)
		{
			// Turn off SIP
			DisableSip();

			// Check if anything is waiting to be commited
			bool showWarning = false;
			String msg = "";
			if( nudUreaInitialBlankMax.BackColor == Color.Yellow )
			{
				showWarning = true;
				nudUreaInitialBlankMax.Focus();
				msg = "Click No and press Set Urea Initial Blank to clear this warning";
			}
			if( !showWarning && nudCannulaDepthInmm_10.BackColor == Color.Yellow )
			{
				showWarning = true;
				nudCannulaDepthInmm_10.Focus();
				msg = "Click No and press Set Cannula Depth to clear this warning";
			}
			// Any answer other than Yes, including Cancel, keeps the form open. With no warning
			// the dialog is skipped and the form closes at once.
			if( showWarning && 
				MILEDEX.Common.FormYesNo.ShowDialog( msg, "Really want to exit", MessageBoxButtons.YesNoCancel, 
				MILEDEX.Common.LabelType.ExclamationMark ) != DialogResult.Yes )
			{
				return;
			}

			// Closing raises the Closing handler, which closes and disposes the shared connection.
			this.Close();
		}

		#region Glycerol fix
		/// <summary>
		/// Formats only the cached GlycerolMaxSlope, so GetGlycerolMaxSlope must run first. The 0.5
		/// divide separates 1.0, written on install, from 0.233 or 0.1, written on uninstall
		/// depending on the table.
		/// </summary>
		private void SetGlycerolFixState()
		{
			if( GlycerolMaxSlope > 0.5 )
			{
				this.lblGlycerolFix.Text = string.Format( "Glycerol Fix INSTALLED (MaxSlope = {0})", GlycerolMaxSlope );
				this.coloredButtonGlycerolFix.Text = "Uninstall Glycerol Fix";
				this.GlycerolState = "Glycerol Fix Installed";
			}
			else
			{
				this.lblGlycerolFix.Text = string.Format( "Glycerol Fix NOT installed (MaxSlope = {0})", GlycerolMaxSlope );
				this.coloredButtonGlycerolFix.Text = "Install Glycerol Fix";
				this.GlycerolState = "Glycerol Fix NOT Installed";
			}
		}

		/// <summary>
		/// Chooses the direction from the cached slope. A slope below 0.5 installs by writing 1.0,
		/// and any other slope uninstalls.
		/// </summary>
		private void coloredButtonGlycerolFix_Click(object sender, System.EventArgs e)
		{
			if( GlycerolMaxSlope < 0.5 )
				InstallGlycerolFix();
			else
				UninstallGlycerolFix();
		}

		/// <summary>
		/// Writes, then reads back and redraws. Because the writers drop database errors, the value
		/// read back is what shows whether the write took effect.
		/// </summary>
		private void UninstallGlycerolFix()
		{
			DoGlycerolFix( false );
			GetGlycerolMaxSlope();
			SetGlycerolFixState();
		}

		private void InstallGlycerolFix()
		{
			DoGlycerolFix( true );
			GetGlycerolMaxSlope();
			SetGlycerolFixState();
		}

		private void DoGlycerolFix(bool doInstall)
		{
			// The two device kinds keep BlankSlopeMax in different tables:
			// ReagentTypeLinearityData when the AlleLia flag is set, ReagentType otherwise. The
			// get methods read from the matching table.
			if (AlleLia == true)
			{
				if( doInstall == true )
				{
					// Setting the BlankSlopeMax to 1.0 will install the fix
					DoGlycerolFixAlleLia(1.0);
				}
				else
				{
					// Setting the BlankSlopeMax to 0.233 will unistall the fix
					DoGlycerolFixAlleLia(0.233);
				}
			}
			else
			{
				if (doInstall == true)
				{
					// Setting the BlankSlopeMax to 1.0 will install the fix
					DoGlycerolFixRENNODEX(1.0);
				}
				else
				{
					// Setting the BlankSlopeMax to 0.1 will unistall the fix
					DoGlycerolFixRENNODEX(GLT_MAX_SLOPE_OLDNEWTHRESHHOLD);
				}
			}
		}

		/// <summary>
		/// Updates every ReagentTypeLinearityData row named GlycerolReagent in all linearity
		/// intervals, since the WHERE clause tests only the name. Parameters bind by position to
		/// the ? markers, so they are added in marker order. Any exception is caught and dropped,
		/// so the caller's read-back shows the result.
		/// </summary>
		private void DoGlycerolFixAlleLia(double value)
		{
			try
			{
				SqlCeCommand cmd = mainConnection.CreateCommand();
				cmd.CommandText = string.Format( "UPDATE {0} SET {1} = ? WHERE {2} = ?",
					"ReagentTypeLinearityData", "BlankSlopeMax","ReagentTypeName"
					);
				cmd.Parameters.Add( "pValue", System.Data.SqlDbType.Float ).Value = value;
				cmd.Parameters.Add( "pReagentTypeName", System.Data.SqlDbType.NVarChar, 50 ).Value = "GlycerolReagent";

				cmd.Prepare();
				try
				{
					cmd.ExecuteNonQuery();
				}
				finally
				{
					cmd.Dispose();
				}
			}
			catch
			{
			}
		}
		/// <summary>
		/// Runs the same update against the ReagentType table, which holds BlankSlopeMax per
		/// reagent name when the AlleLia flag is off.
		/// </summary>
		private void DoGlycerolFixRENNODEX(double value)
		{
			try
			{
				SqlCeCommand cmd = mainConnection.CreateCommand();
				cmd.CommandText = string.Format("UPDATE {0} SET {1} = ? WHERE {2} = ?",
					"ReagentType", "BlankSlopeMax", "ReagentTypeName"
					);
				cmd.Parameters.Add("pValue", System.Data.SqlDbType.Float).Value = value;
				cmd.Parameters.Add("pReagentTypeName", System.Data.SqlDbType.NVarChar, 50).Value = "GlycerolReagent";

				cmd.Prepare();
				try
				{
					cmd.ExecuteNonQuery();
				}
				finally
				{
					cmd.Dispose();
				}
			}
			catch
			{
			}
		}

		#endregion

		#region Glutamate fix

		/// <summary>
		/// Compares against 0.1, which lies between 0.054 and 0.2. A stored 0.2 reads as installed
		/// and 0.054 as not installed.
		/// </summary>
		private void SetGlutamateFixState()
		{
			if( GlutamateMaxSlope > GLT_MAX_SLOPE_OLDNEWTHRESHHOLD )
			{
				this.lblGlutamateFix.Text = string.Format( "Glutamate Fix INSTALLED (MaxSlope = {0})", GlutamateMaxSlope );
				this.cbGlutamateFix.Text = "Uninstall Glutamate Fix";
				this.GlutamateState = "Glutamate Fix Installed";
			}
			else
			{
				this.lblGlutamateFix.Text = string.Format( "Glutamate Fix NOT installed (MaxSlope = {0})", GlutamateMaxSlope );
				this.cbGlutamateFix.Text = "Install Glutamate Fix";
				this.GlutamateState = "Glutamate Fix NOT Installed";
			}
		}

		/// <summary>
		/// Below 0.1 installs by writing 0.2. Exactly 0.1 or more takes the uninstall path and
		/// writes 0.054.
		/// </summary>
		private void coloredButtonGlutamateFix_Click(object sender, System.EventArgs e)
		{
			if( GlutamateMaxSlope < GLT_MAX_SLOPE_OLDNEWTHRESHHOLD )
				InstallGlutamateFix();
			else
				UninstallGlutamateFix();
		}

		private void UninstallGlutamateFix()
		{
			// Setting the BlankSlopeMax to 0.054 will unistall the fix
			DoGlutamateFix( false );
			GetGlutamateMaxSlope();
			SetGlutamateFixState();
		}

		private void InstallGlutamateFix()
		{
			// Setting the BlankSlopeMax to 0.2 will install the fix
			DoGlutamateFix( true );
			GetGlutamateMaxSlope();
			SetGlutamateFixState();
		}

        /// <summary>
        /// Picks the table from the AlleLia flag and the value from the direction. The same two
        /// constants are written to either table.
        /// </summary>
        private void DoGlutamateFix(bool doInstall)
        {
            if (AlleLia == true)
            {
                if (doInstall == true)
                {
                    // Setting the BlankSlopeMax to GLT_MAX_SLOPE_NEW will install the fix
                    DoGlutamateFixAlleLia(GLT_MAX_SLOPE_NEW);
                }
                else
                {
                    // Setting the BlankSlopeMax to GLT_MAX_SLOPE_OLD will unistall the fix
                    DoGlutamateFixAlleLia(GLT_MAX_SLOPE_OLD);
                }
            }
            else
            {
                if (doInstall == true)
                {
                    // Setting the BlankSlopeMax to GLT_MAX_SLOPE_NEW will install the fix
                    DoGlutamateFixRENNODEX(GLT_MAX_SLOPE_NEW);
                }
                else
                {
                    // Setting the BlankSlopeMax to GLT_MAX_SLOPE_OLD will unistall the fix
                    DoGlutamateFixRENNODEX(GLT_MAX_SLOPE_OLD);
                }
            }
        }

        /// <summary>
        /// Works like DoGlycerolFixAlleLia but for GlutamateReagent. Errors are dropped, and
        /// GetGlutamateMaxSlope afterwards shows the value actually stored.
        /// </summary>
        private void DoGlutamateFixAlleLia(double value)
		{
			try
			{
				SqlCeCommand cmd = mainConnection.CreateCommand();
				cmd.CommandText = string.Format( "UPDATE {0} SET {1} = ? WHERE {2} = ?",
					"ReagentTypeLinearityData", "BlankSlopeMax","ReagentTypeName"
					);
				cmd.Parameters.Add( "pValue", System.Data.SqlDbType.Float ).Value = value;
				cmd.Parameters.Add( "pReagentTypeName", System.Data.SqlDbType.NVarChar, 50 ).Value = "GlutamateReagent";

				cmd.Prepare();
				try
				{
					cmd.ExecuteNonQuery();
				}
				finally
				{
					cmd.Dispose();
				}
			}
			catch
			{
			}
		}

        private void DoGlutamateFixRENNODEX(double value)
        {
            try
            {
                SqlCeCommand cmd = mainConnection.CreateCommand();
                cmd.CommandText = string.Format("UPDATE {0} SET {1} = ? WHERE {2} = ?",
                    "ReagentType", "BlankSlopeMax", "ReagentTypeName"
                    );
                cmd.Parameters.Add("pValue", System.Data.SqlDbType.Float).Value = value;
                cmd.Parameters.Add("pReagentTypeName", System.Data.SqlDbType.NVarChar, 50).Value = "GlutamateReagent";

                cmd.Prepare();
                try
                {
                    cmd.ExecuteNonQuery();
                }
                finally
                {
                    cmd.Dispose();
                }
            }
            catch
            {
            }
        }
        #endregion

        #region Syringe Speed fix

        /// <summary>
        /// Trace: a stored 567 is below 850 and shows as installed, while 1134 shows as not
        /// installed.
        /// </summary>
        private void SetSyringeSpeedFixState()
		{
			if( SyringeSpeed < SYRSPEED_OLDNEWTHRESHHOLD )
			{
				this.lblSyringeSpeedFix.Text = string.Format( "Syringe Fix INSTALLED (Speed = {0})", SyringeSpeed );
				this.btnSyringeSpeedFix.Text = "Uninstall Syringe Fix";
				this.SyringeSpeedState = "Syringe Speed Fix Installed";
			}
			else
			{
				this.lblSyringeSpeedFix.Text = string.Format( "Syringe Fix NOT installed (Speed = {0})", SyringeSpeed );
				this.btnSyringeSpeedFix.Text = "Install Syringe Fix";
				this.SyringeSpeedState = "Syringe Speed Fix NOT Installed";
			}
		}

		/// <summary>
		/// A speed above 850, such as the old 1134, writes the new pair. A speed of 850 or below
		/// writes the old pair back.
		/// </summary>
		private void btnSyringeSpeedFix_Click(object sender, System.EventArgs e)
		{
			if( SyringeSpeed > 850 )
				InstallSyringeSpeedFix();
			else
				UninstallSyringeSpeedFix();
		}

		private void UninstallSyringeSpeedFix()
		{
			DoSyringeSpeedFix(false);
			GetSyringeSpeed();
			SetSyringeSpeedFixState();
		}

		private void InstallSyringeSpeedFix()
		{
			DoSyringeSpeedFix(true);
			GetSyringeSpeed();
			SetSyringeSpeedFixState();
		}

		/// <summary>
		/// Each direction writes the speed pair and then the glucose delay. Install writes 567 and
		/// 283 with delay 136, and uninstall writes 1134 and 567 with delay 96.
		/// </summary>
		private void DoSyringeSpeedFix(bool doInstall)
		{
            if (true == AlleLia)
            {
                if (doInstall == true)
                {
                    DoSyringeSpeedFixAlleLia( SYRSPEED_NORMAL_NEW, SYRSPEED_LOW_NEW );

                    SetGlucoseDelay(GLUCOSE_DELAY_NEW);
                }
                else
                {
                    DoSyringeSpeedFixAlleLia( SYRSPEED_NORMAL_OLD, SYRSPEED_LOW_OLD );

                    SetGlucoseDelay(GLUCOSE_DELAY_OLD);
                }
            }
            else
            {

                if (doInstall == true)
                {
                    DoSyringeSpeedFixAlleLia( SYRSPEED_NORMAL_NEW, SYRSPEED_LOW_NEW );

                    SetGlucoseDelay(GLUCOSE_DELAY_NEW);
                }
                else
                {
                    DoSyringeSpeedFixAlleLia( SYRSPEED_NORMAL_OLD, SYRSPEED_LOW_OLD );

                    SetGlucoseDelay(GLUCOSE_DELAY_OLD);
                }
            }
        }

        /// <summary>
        /// Updates the two speed columns with separate commands and no WHERE clause, so every
        /// Machine row changes. Unlike the reagent writers it catches nothing: a failure on the
        /// second command leaves the first column already written, and the exception reaches the
        /// caller.
        /// </summary>
        private void DoSyringeSpeedFixAlleLia(uint normalSpeed, uint lowSpeed)
		{
			// Write SpeedPipettingAspirate to database
			SqlCeCommand command = mainConnection.CreateCommand();
			try
			{
				command.CommandText = string.Format( "UPDATE {0} SET {1} = ?", "Machine", "SpeedPipettingAspirate");
				command.Parameters.Add( "pCapacity", SqlDbType.Int ).Value = normalSpeed;
				command.Prepare();
				command.ExecuteNonQuery();
			}
			finally
			{
				command.Dispose();
			}

			// Write SpeedPipettingLow to database
			command = mainConnection.CreateCommand();
			try
			{
				command.CommandText = string.Format( "UPDATE {0} SET {1} = ?", "Machine", "SpeedPipettingLow");
				command.Parameters.Add( "pCapacity", SqlDbType.Int ).Value = lowSpeed;
				command.Prepare();
				command.ExecuteNonQuery();
			}
			finally
			{
				command.Dispose();
			}
		}

		/// <summary>
		/// Puts the reagent name into the SQL text as a quoted literal and binds only the delay as
		/// a parameter. Errors are not caught, so a failure here comes after speed writes that have
		/// already happened.
		/// </summary>
		private void SetGlucoseDelay(uint delay)
		{
			SqlCeCommand command = mainConnection.CreateCommand();
			String reagent = "GlucoseReagent";
			try
			{
				command.CommandText = string.Format("UPDATE {0} SET {1} = ? WHERE ReagentTypeName = {2}", 
					"ReagentType", "DelayTimeInIntervals", string.Format("'{0}'", reagent));
				command.Parameters.Add("pCapacity", SqlDbType.BigInt).Value = delay;
				command.Prepare();
				command.ExecuteNonQuery();
			}
			finally
			{
				command.Dispose();
			}
		}

		/// <summary>
		/// Writes one column of ReagentType for one reagent name. The column name is placed in the
		/// SQL text, so it must be a real column. The value and the name are bound by position.
		/// btnDefaultDBParameters_Click uses it for DelayTimeInIntervals.
		/// </summary>
		private void SetReagentType(string column, string reagentType, uint aValue)
		{
			SqlCeCommand command = mainConnection.CreateCommand();
			try
			{
				command.CommandText = string.Format("UPDATE {0} SET {1} = ? WHERE ReagentTypeName = ?", 
					"ReagentType", string.Format("{0}", column));
				command.Parameters.Add("pCapacity", SqlDbType.BigInt).Value = aValue;
				command.Parameters.Add("pReagentTypeName", SqlDbType.NVarChar, 50).Value = reagentType;
				command.Prepare();
				command.ExecuteNonQuery();
			}
			finally
			{
				command.Dispose();
			}
		}

		/// <summary>
		/// Limits the update to one reagent and one linearity interval, such as Normal or
		/// PreClinical. The toggles, by contrast, update by name only and change all intervals at
		/// once. When no row has that pair, nothing changes and no error is raised.
		/// </summary>
		private void SetReagentTypeLinearityData(string column, string reagentType, string interval, double aValue)
		{
			SqlCeCommand command = mainConnection.CreateCommand();
			try
			{
				command.CommandText = string.Format("UPDATE {0} SET {1} = ? WHERE ReagentTypeName = ? AND LinearityInterval = ?", 
					                                "ReagentTypeLinearityData", 
													string.Format("{0}", column));
				command.Parameters.Add("pValue", SqlDbType.Float).Value = aValue;
				command.Parameters.Add("pReagentTypeName", SqlDbType.NVarChar, 50).Value = reagentType;
				command.Parameters.Add("pLinearityInterval", SqlDbType.NVarChar, 50).Value = interval;
				command.Prepare();
				command.ExecuteNonQuery();
			}
			finally
			{
				command.Dispose();
			}
		}

		#endregion

		#region Pyruvate linearity fix
		/// <summary>
		/// Reads the PreClinical limit, unboxes it as double and truncates it to uint, so a stored
		/// 300.0 yields 300. A missing row makes GetSingle return null, and the unboxing then
		/// throws, which Load catches.
		/// </summary>
		private uint GetPyruvateLinearityFixState()
		{
			return (uint)(double)GetSingle("ReagentTypeLinearityData", "LinearityLimit", "ReagentTypeName", "LinearityInterval", 
				SqlDbType.NVarChar, 50, "PyruvateReagent", "PreClinical");
		}

		private void SetPyruvateLinearityState()
		{
			if( PyruvateLinearityLevel < PYRUVATE_LINEARITY_LEVEL_OLD )
			{
				this.lblPyruvateLinearityFix.Text = string.Format( "Pyruvate Linearity Fix INSTALLED (Limit = {0})", PyruvateLinearityLevel );
				this.btnInstallLinearityFix.Text = "Uninstall Linearity Fix";
				this.PyruvateLinearityState = "Pyruvate Linearity Fix Installed";
			}
			else
			{
				this.lblPyruvateLinearityFix.Text = string.Format( "Pyruvate Linearity Fix NOT installed (Limit = {0})", PyruvateLinearityLevel );
				this.btnInstallLinearityFix.Text = "Install Linearity Fix";
				this.PyruvateLinearityState = "Pyruvate Linearity Fix NOT Installed";
			}
		}

		/// <summary>
		/// Updates the cached level and redraws only after the write returns. On an exception the
		/// field keeps the old level and the exception propagates to the click handler.
		/// </summary>
		private void SetPyruvateLinearityLevel(uint level)
		{
			SqlCeCommand command = mainConnection.CreateCommand();
			try
			{
				command.CommandText = string.Format("UPDATE {0} SET {1} = ? WHERE ReagentTypeName = {2} AND LinearityInterval = {3}", 
					"ReagentTypeLinearityData", "LinearityLimit", 
					string.Format("'{0}'", "PyruvateReagent"), string.Format("'{0}'", "PreClinical"));
				command.Parameters.Add("pCapacity", SqlDbType.BigInt).Value = level;
				command.Prepare();
				command.ExecuteNonQuery();
				this.PyruvateLinearityLevel = level;
				this.SetPyruvateLinearityState();
			}
			finally
			{
				command.Dispose();
			}
		}

		#endregion

		#region SQL helpers

		/// <summary>
		/// Returns the first column of the first row, or null when no row matches. A query error is
		/// shown in a dialog and also yields null, so callers that unbox the result then throw.
		/// Only NVarChar parameters get the size.
		/// </summary>
		private object GetSingle(string tableName, string columnName, string whereColumn, SqlDbType dbType, int size, object theValue)
		{
			SqlCeCommand command = mainConnection.CreateCommand();
			object ret = null;
			try
			{
				command.CommandText = string.Format("SELECT {0} FROM {1} WHERE {2} = ?", 
					columnName, tableName, whereColumn);
				if( dbType == SqlDbType.NVarChar )
					command.Parameters.Add("p", dbType, size ).Value = theValue;
				else
					command.Parameters.Add("p", dbType).Value = theValue;
				try
				{
					ret = command.ExecuteScalar();
				}
				catch(Exception e)
				{
					MILEDEX.Common.FormYesNo.ShowDialog( "Error: " + e.Message );
				}
			}
			finally
			{
				command.Dispose();
			}
			return ret;
		}

		/// <summary>
		/// Two-condition version of the lookup. Both parameters share one dbType and size, so both
		/// values must be of that one type.
		/// </summary>
		private object GetSingle(string tableName, string columnName, string whereColumn, string andColumn, SqlDbType dbType, int size, object theValue, object andValue)
		{
			SqlCeCommand command = mainConnection.CreateCommand();
			object ret = null;
			try
			{
				command.CommandText = string.Format("SELECT {0} FROM {1} WHERE {2} = ? and {3} = ?", 
													columnName, tableName, whereColumn, andColumn);
				if( dbType == SqlDbType.NVarChar )
					command.Parameters.Add("p1", dbType, size ).Value = theValue;
				else
					command.Parameters.Add("p1", dbType).Value = theValue;
				if( dbType == SqlDbType.NVarChar )
					command.Parameters.Add("p2", dbType, size).Value = andValue;
				else
					command.Parameters.Add("p2", dbType).Value = andValue;
				try
				{
					ret = command.ExecuteScalar();
				}
				catch(Exception e)
				{
					MILEDEX.Common.FormYesNo.ShowDialog( "Error: " + e.Message );
				}
			}
			finally
			{
				command.Dispose();
			}
			return ret;
		}

		/// <summary>
		/// Reads a column with no WHERE clause, so if there are several rows only the first one
		/// returned is used. Errors are dropped and null is returned with no dialog.
		/// </summary>
		private object GetSingle(string tableName, string columnName, System.Data.SqlDbType dbType)
		{
			SqlCeCommand command = mainConnection.CreateCommand();
			object ret = null;
			try
			{
				command.CommandText = string.Format("SELECT {0} FROM {1}", 
					columnName, tableName);
				try
				{
					ret = command.ExecuteScalar();
				}
				catch
				{
				}
			}
			finally
			{
				command.Dispose();
			}
			return ret;
		}

		/// <summary>
		/// Runs the caller's complete SQL text as given. Errors return null with no dialog.
		/// </summary>
		private object GetSingleSpecial(string commandText)
		{
			SqlCeCommand command = mainConnection.CreateCommand();
			object ret = null;
			try
			{
				command.CommandText = commandText;
				try
				{
					ret = command.ExecuteScalar();
				}
				catch
				{
				}
			}
			finally
			{
				command.Dispose();
			}
			return ret;
		}

		/// <summary>
		/// Unboxing to double requires the column to hold a float. A null result throws
		/// NullReferenceException, which Load's catch reports.
		/// </summary>
		private double GetGlycerolMaxSlopeAlleLia()
		{
			return (double)GetSingle( "ReagentTypeLinearityData", "BlankSlopeMax", 
				"ReagentTypeName", System.Data.SqlDbType.NVarChar, 50, "GlycerolReagent" );
		}
        private double GetGlycerolMaxSlopeRENNODEX()
        {
            return (double)GetSingle("ReagentType", "BlankSlopeMax",
                "ReagentTypeName", System.Data.SqlDbType.NVarChar, 50, "GlycerolReagent");
        }

        /// <summary>
        /// Reads from the table that matches the AlleLia flag, the same choice DoGlycerolFix makes
        /// when writing, so the read-back sees the value just written.
        /// </summary>
        private void GetGlycerolMaxSlope()
        {
            if (AlleLia == true)
            {
                GlycerolMaxSlope = GetGlycerolMaxSlopeAlleLia();
            }
            else
            {
                GlycerolMaxSlope = GetGlycerolMaxSlopeRENNODEX();
            }
        }

		private double GetGlutamateMaxSlopeAlleLia()
		{
			return (double)GetSingle( "ReagentTypeLinearityData", "BlankSlopeMax", 
				"ReagentTypeName", System.Data.SqlDbType.NVarChar, 50, "GlutamateReagent" );
		}
		private double GetGlutamateMaxSlopeRENNODEX()
		{
			return (double)GetSingle( "ReagentType", "BlankSlopeMax", 
				"ReagentTypeName", System.Data.SqlDbType.NVarChar, 50, "GlutamateReagent" );
		}

		/// <summary>
		/// The stored value is a TimeSpan in ticks. Trace: 336 days of ticks gives Days 336 and
		/// checks Normal, while 426 days or any other value checks Extended. Setting Checked writes
		/// nothing; only the Click handlers call SetServiceInterval.
		/// </summary>
		private void GetServiceInterval()
		{
			object theValue = GetSingle( "Machine", "ServiceWarningTime", System.Data.SqlDbType.BigInt );
			System.TimeSpan timeSpan = new TimeSpan((long)theValue);
			if( timeSpan.Days == SERVICE_WARNING_NORMAL )
			{
				this.rbNormalCustomer.Checked = true;
				this.rbContractCustomer.Checked = false;
			}
			else
			{
				this.rbNormalCustomer.Checked = false;
				this.rbContractCustomer.Checked = true;
			}
		}

		private void GetGlutamateMaxSlope()
		{
			if( true == AlleLia)
			{
                GlutamateMaxSlope = GetGlutamateMaxSlopeAlleLia();
            }
			else
			{
				GlutamateMaxSlope = GetGlutamateMaxSlopeRENNODEX();
			}
		}

		/// <summary>
		/// Unboxes the Int column and converts it to uint. Both variants read the same Machine
		/// column.
		/// </summary>
		private uint GetSyringeSpeedAlleLia()
		{
			return (uint)(int)GetSingle( "Machine", "SpeedPipettingAspirate", 
				SqlDbType.Int );
		}
		private uint GetSyringeSpeedRENNODEX()
		{
			return (uint)(int)GetSingle( "Machine", "SpeedPipettingAspirate", 
				SqlDbType.Int );
		}

		private void GetSyringeSpeed()
		{
			if( true == AlleLia)
			{
                SyringeSpeed = GetSyringeSpeedAlleLia();
            }
			else
			{
				SyringeSpeed = GetSyringeSpeedRENNODEX();
			}
		}

		/// <summary>
		/// Loads another executable from a fixed path only to read its version number for the
		/// title. A missing file throws inside Load's try block.
		/// </summary>
		private string GetAssemblyVersion()
		{
			System.Reflection.Assembly asm = System.Reflection.Assembly.LoadFrom( @"C:\PELNOVIK\MCU\Loader_Rennodex.exe" );
			return asm.GetName().Version.ToString();
		}

		/// <summary>
		/// Clears the read-only attribute of a fixed ini file and shows the panel only when that
		/// attribute was set. Otherwise the panel stays hidden.
		/// </summary>
		private void FixNominalControlLevelsReadOnly()
		{
			FileInfo f = new FileInfo( @"C:\PELNOVIK\MCU\CLIA\NominalControlLevels.ini" );
			if( (f.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly )
			{
				pnlNominalControlLevelsFix.Visible = true;
				// Assigning Attributes writes the changed attribute back to the file at once.
				f.Attributes &= ~FileAttributes.ReadOnly;
				lblIniFileOpen.Visible = true;
				lblIniFileReadOnly.Visible = false;
			}
		}

		#endregion

		/// <summary>
		/// Order matters here: the connection must be open before any Get call, and each baseline
		/// field is set before its spinner's Value, so the ValueChanged handler compares against
		/// the new baseline and leaves the spinner white. Any exception shows the error and closes
		/// the form, and the readings after it are skipped.
		/// </summary>
		private void FormUpdateDB_Load(object sender, System.EventArgs e)
		{
			try
			{
				mainConnection = new SqlCeConnection( string.Format( "Data Source = {0}", DATABASE_NAME ) );
				mainConnection.Open();

				// Determine if this is a AlleLia
				this.AlleLia = File.Exists(@"C:\PELNOVIK\MCU\statusbar_forscus.dll");

				// Get database values
				if (true == AlleLia)
				{
					this.Text = string.Format("Update AlleLia Database (2022-02-09). Software version {0}", GetAssemblyVersion());
				}
				else
				{
					this.Text = string.Format("Update RENNODEX Database (2021-01-12). Software version {0}", GetAssemblyVersion());
					// Hide Linearity controls
					this.btnInstallLinearityFix.Visible = false;
					this.lblPyruvateLinearityFix.Visible = false;
				}
                // Each Get... call refreshes a cached field, and the Set...State call after it
                // redraws from that field.
                GetGlycerolMaxSlope();
				SetGlycerolFixState();
				GlycerolTimeZeroOffset = GetGlycerolZeroTimeOffset();
				GlycerolTimeZeroOffsetDeviation = GetGlycerolZeroTimeOffsetDeviation();
				SetGlycerolFix2State();

				GetGlutamateMaxSlope();
				GetServiceInterval();
				SetGlutamateFixState();

				GetSyringeSpeed();
				SetSyringeSpeedFixState();
				
				// Trace: a stored 204800 gives 204800 / 512 = 400 exactly. A stored 205000 gives
				// 400.390625, which rounds to 400, while the label keeps 205000.
				initialCannulaDepthInMicrosteps = GetCannulaDepth();
				lblCannulaDepthInMicrosteps.Text = initialCannulaDepthInMicrosteps.ToString();
				nudCannulaDepthInmm_10.Value = Math.Round( initialCannulaDepthInMicrosteps / 512 );

				if( true == AlleLia )
				{
					PyruvateLinearityLevel = GetPyruvateLinearityFixState();
					SetPyruvateLinearityState();
				}

				// The urea baseline is assigned before the spinner value, so the ValueChanged
				// event this raises finds them equal and keeps the spinner white.
				initialUreaInitialBlankMax = (decimal)GetUreaInitialBlankMax();
				nudUreaInitialBlankMax.Value = initialUreaInitialBlankMax;

				LactateCalibratorResponseMax = GetLactateCalibrationResponseMax();
				SetLactateCalibrationFixState();
			}
			catch( Exception theException )
			{
				MILEDEX.Common.FormYesNo.ShowDialog( string.Format( "Unable to open database connection. Error = {0}", theException.ToString() ) );
				this.Close();
			}

			// Runs after the try block, so it is reached even when the database step failed and
			// the form is closing.
			FixNominalControlLevelsReadOnly();
		
			// Automatic mode only installs and never uninstalls. It writes regardless of the
			// current state, so a value already in place is written again. Each step reads back
			// and redraws like the manual buttons.
			if( Program.RunAutomatically == true )
			{
				// Update all the fixes and disable the controls.
				if( Program.UpdateGLY == true )
				{
					DoGlycerolFix( true );
					GetGlycerolMaxSlope();
					SetGlycerolFixState();
				}
				if( Program.UpdateGLT == true )
				{
					DoGlutamateFix( true );
					GetGlutamateMaxSlope();
					SetGlutamateFixState();
				}
				if( Program.UpdateSyringeSpeed == true )
				{
					DoSyringeSpeedFix( true );
					GetSyringeSpeed();
					SetSyringeSpeedFixState();
				}

				// Update message text and position
				String device = "RENNODEX";
				if( true == AlleLia )
					device = "AlleLia";
				this.lblAutomaticMessage.Visible = true;
				this.lblAutomaticMessage.Top = 10;
				StringBuilder sb = new StringBuilder();
				// Uses the state strings just refreshed, so the message reports what the database
				// holds after the writes.
				sb.Append( string.Format( "                {0}!\n", GlycerolState ) );
				sb.Append( string.Format( "                {0}!\n", GlutamateState ) );
				sb.Append( string.Format( "                {0}!\n", SyringeSpeedState ) );
				sb.Append( "\n" );
				sb.Append( string.Format( "Please remove USB stick and restart the {0}", device ) );
				this.lblAutomaticMessage.Text = sb.ToString();

				// Disable controls.
				this.coloredButtonGlycerolFix.Visible = false;
				this.lblGlycerolFix.Visible = false;

				this.cbGlutamateFix.Visible = false;
				this.lblGlutamateFix.Visible = false;

				this.btnSyringeSpeedFix.Visible = false;
				this.lblSyringeSpeedFix.Visible = false;
			}
		}

		/// <summary>
		/// Exceptions are dropped so closing always goes ahead, including when Load failed before
		/// the connection object was created.
		/// </summary>
		private void FormUpdateDB_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				mainConnection.Close();
				mainConnection.Dispose();
			}
			catch
			{
			}
		}

		#endregion

		private void rbContractCustomer_Click(object sender, System.EventArgs e)
		{
			SetServiceInterval( true );
		}

		/// <summary>
		/// Writes two Machine columns with one command object and no WHERE clause. Trace for
		/// extended: an interval of 456 days and a warning of 426 days, both stored as TimeSpan
		/// ticks. Normal gives 366 and 336.
		/// </summary>
		private void SetServiceInterval( bool contractCustomer )
		{
			SqlCeCommand command = mainConnection.CreateCommand();
			try
			{
				command.CommandText = string.Format( "UPDATE {0} SET {1} = ?", 
					"Machine", "ServiceIntervalTime");
				long interval = 0;
				if( contractCustomer )
					interval = System.TimeSpan.FromDays( SERVICE_INTERVAL_EXTENDED ).Ticks;
				else
					interval = System.TimeSpan.FromDays( SERVICE_INTERVAL_NORMAL ).Ticks;
				command.Parameters.Add( "pCapacity", SqlDbType.BigInt ).Value = interval;
				command.Prepare();
				command.ExecuteNonQuery();

				// Parameters are cleared because the second statement has its own single ? marker.
				// Keeping the first parameter would bind two values to it.
				command.Parameters.Clear();
				command.CommandText = string.Format("UPDATE {0} SET {1} = ?", 
					"Machine", "ServiceWarningTime");
				if( contractCustomer )
					interval = System.TimeSpan.FromDays( this.SERVICE_WARNING_EXTENDED ).Ticks;
				else
					interval = System.TimeSpan.FromDays( this.SERVICE_WARNING_NORMAL ).Ticks;
				command.Parameters.Add( "pCapacity", SqlDbType.BigInt ).Value = interval;
				command.Prepare();
				command.ExecuteNonQuery();
			}
			finally
			{
				command.Dispose();
			}
		}

		private void rbNormalCustomer_Click(object sender, System.EventArgs e)
		{
			SetServiceInterval( false );
		}

		/// <summary>
		/// Writes the label's microstep value to StepsAfterSensor of the five rows named Reagent 1
		/// to Reagent 5, reusing one command and rebuilding its parameters each time. The baseline
		/// and white colour are set only after all five writes succeed. An exception skips them and
		/// leaves the spinner yellow.
		/// </summary>
		private void btnSetReagentDepth_Click(object sender, System.EventArgs e)
		{
			SqlCeCommand command = mainConnection.CreateCommand();
			try
			{
				command.CommandText = string.Format("UPDATE {0} SET {1} = ? WHERE {2} = ?", 
					"XYZPosition", "StepsAfterSensor", "Name");
				// Parses the label text, which ValueChanged and the Default button always set to a
				// plain integer.
				long aParm = long.Parse( this.lblCannulaDepthInMicrosteps.Text );
				command.Parameters.Add("p1", SqlDbType.BigInt).Value = aParm;
				command.Parameters.Add("p2", SqlDbType.NVarChar).Value = "Reagent 1";
				command.Prepare();
				command.ExecuteNonQuery();

				command.Parameters.Clear();
				command.Parameters.Add("p1", SqlDbType.BigInt).Value = aParm;
				command.Parameters.Add("p2", SqlDbType.NVarChar).Value = "Reagent 2";
				command.Prepare();
				command.ExecuteNonQuery();

				command.Parameters.Clear();
				command.Parameters.Add("p1", SqlDbType.BigInt).Value = aParm;
				command.Parameters.Add("p2", SqlDbType.NVarChar).Value = "Reagent 3";
				command.Prepare();
				command.ExecuteNonQuery();
				
				command.Parameters.Clear();
				command.Parameters.Add("p1", SqlDbType.BigInt).Value = aParm;
				command.Parameters.Add("p2", SqlDbType.NVarChar).Value = "Reagent 4";
				command.Prepare();
				command.ExecuteNonQuery();

				command.Parameters.Clear();
				command.Parameters.Add("p1", SqlDbType.BigInt).Value = aParm;
				command.Parameters.Add("p2", SqlDbType.NVarChar).Value = "Reagent 5";
				command.Prepare();
				command.ExecuteNonQuery();
			}
			finally
			{
				command.Dispose();
			}
			initialCannulaDepthInMicrosteps = decimal.Parse( this.lblCannulaDepthInMicrosteps.Text );
			nudCannulaDepthInmm_10.BackColor = Color.White;
		}

		/// <summary>
		/// Reads only the Reagent 1 row and uses it for all five. The column is unboxed as int.
		/// </summary>
		private decimal GetCannulaDepth()
		{
			return (decimal)(int)GetSingle("XYZPosition", "StepsAfterSensor", "Name", 
				System.Data.SqlDbType.NVarChar, 50, "Reagent 1");
		}

		/// <summary>
		/// Recomputes the label from the spinner only when the spinner no longer matches the
		/// label's rounded value, so a label that is not a multiple of 512 is kept. Trace: label
		/// 205000 and spinner 400 match, so the label is kept; spinner 401 gives 401 * 512 =
		/// 205312.
		/// </summary>
		private void nudCannulaDepthInMicrosteps_ValueChanged(object sender, System.EventArgs e)
		{
			if( this.nudCannulaDepthInmm_10.Value != 
				Math.Round( decimal.Parse(this.lblCannulaDepthInMicrosteps.Text) / 512 ) )
			{
				this.lblCannulaDepthInMicrosteps.Text = ((int)(this.nudCannulaDepthInmm_10.Value * 512)).ToString();
			}

			// Yellow marks a depth that differs from the stored value and has not been
			// written yet. The OK button checks for it.
			if( initialCannulaDepthInMicrosteps == decimal.Parse(this.lblCannulaDepthInMicrosteps.Text) )
				nudCannulaDepthInmm_10.BackColor = Color.White;
			else
				nudCannulaDepthInmm_10.BackColor = Color.Yellow;
		}

		/// <summary>
		/// Sets the label first, so that when the spinner becomes 400 the handler finds that 205000
		/// / 512 rounds to 400 and keeps 205000 rather than 204800. If the spinner already shows
		/// 400, no ValueChanged is raised and the colour is not recomputed until Leave.
		/// </summary>
		private void btnDefaultDepth_Click(object sender, System.EventArgs e)
		{
			this.lblCannulaDepthInMicrosteps.Text = 205000.ToString();
			nudCannulaDepthInmm_10.Value = Math.Round( 400m );
		}

		/// <summary>
		/// The cached level decides the direction: below 900 writes 900, otherwise 300.
		/// SetPyruvateLinearityLevel has already redrawn before the state call that follows it.
		/// </summary>
		private void bntInstallLinearityFix_Click(object sender, System.EventArgs e)
		{
			if( PyruvateLinearityLevel < PYRUVATE_LINEARITY_LEVEL_OLD )
			{
				SetPyruvateLinearityLevel(PYRUVATE_LINEARITY_LEVEL_OLD);
				SetPyruvateLinearityState();
				return;
			}
			this.SetPyruvateLinearityLevel(PYRUVATE_LINEARITY_LEVEL_NEW);
			this.SetPyruvateLinearityState();
        }

		/// <summary>
		/// Changes only the spinner. Yellow then shows until Set Urea Initial Blank writes 600. If
		/// the spinner already shows 600, nothing changes.
		/// </summary>
		private void btnDefaultUreaBlankInitialMax_Click(object sender, System.EventArgs e)
		{
			nudUreaInitialBlankMax.Value = 600;
		}

		/// <summary>
		/// Updates every ReagentTypeLinearityData row named UreaReagent, whatever the interval. The
		/// baseline and white colour follow only a successful write.
		/// </summary>
		private void cbSetUreaInitialBlankMax_Click(object sender, System.EventArgs e)
		{
			SqlCeCommand command = mainConnection.CreateCommand();
			try
			{
				command.CommandText = string.Format("UPDATE {0} SET {1} = ? WHERE {2} = ?", 
					"ReagentTypeLinearityData", "InitialAbsorbanceBlankMax", "ReagentTypeName");
				double aParm = (double)this.nudUreaInitialBlankMax.Value;
				command.Parameters.Add("p1", SqlDbType.Float).Value = aParm;
				command.Parameters.Add("p2", SqlDbType.NVarChar).Value = "UreaReagent";
				command.Prepare();
				command.ExecuteNonQuery();
			}
			finally
			{
				command.Dispose();
			}
			initialUreaInitialBlankMax = nudUreaInitialBlankMax.Value;
			nudUreaInitialBlankMax.BackColor = Color.White;
		}

		private double GetUreaInitialBlankMax()
		{
			return (double)GetSingle("ReagentTypeLinearityData", "InitialAbsorbanceBlankMax", 
				"ReagentTypeName", System.Data.SqlDbType.NVarChar, 50, "UreaReagent");
		}

		private void DisableSip()
		{
			EnableSip( false, null );
		}

		private void EnableSip( bool enable, object sender )
		{
		}

		private void SelectAll( NumericUpDown nud )
		{
		}

		private void nudUreaInitialBlankMax_GotFocus(object sender, System.EventArgs e)
		{
			EnableSip( true, sender );
			SelectAll( nudUreaInitialBlankMax );
		}

		private void nudUreaInitialBlankMax_LostFocus(object sender, System.EventArgs e)
		{
			DisableSip();
		}

		private void nudUreaInitialBlankMax_ValueChanged(object sender, System.EventArgs e)
		{
			// Yellow marks a value that differs from the stored one. Only Set Urea Initial
			// Blank writes it.
			if( initialUreaInitialBlankMax == nudUreaInitialBlankMax.Value )
				nudUreaInitialBlankMax.BackColor = Color.White;
			else
				nudUreaInitialBlankMax.BackColor = Color.Yellow;
		}

		private void nudCannulaDepthInmm_10_GotFocus(object sender, System.EventArgs e)
		{
			EnableSip( true, sender );
		}

		private void nudCannulaDepthInmm_10_LostFocus(object sender, System.EventArgs e)
		{
			DisableSip();
		}

		/// <summary>
		/// Clicking the form background or the service panel moves focus to OK. A spinner that had
		/// focus then raises Leave, recomputes its colour and hides the on-screen keyboard.
		/// </summary>
		private void FormUpdateDB_Click(object sender, System.EventArgs e)
		{
			this.coloredButtonOK.Focus();
		}

		/// <summary>
		/// Shared by both spinners. Pressing Enter moves focus off the spinner in the same way.
		/// </summary>
		private void nudUreaInitialBlankMax_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if( e.KeyCode == Keys.Enter )
				this.coloredButtonOK.Focus();		
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.DisableSip();
			this.Close();
		}

		#region Glycerol Fix2
		/// <summary>
		/// Decides by exact equality with 13.5, the uninstalled TimeZeroOffset. Any other stored
		/// value, not only 9, takes the uninstall path.
		/// </summary>
		private void btnGlycerolFix2_Click(object sender, System.EventArgs e)
		{
			if( this.GlycerolTimeZeroOffset == 13.5 )
				InstallGlycerolFix2();
			else
				UninstallGlycerolFix2();
		}


		/// <summary>
		/// Writes offset 13.5 and deviation 7.5. The label then shows -13.5 - 7.5 = -21 to -13.5 +
		/// 7.5 = -6.
		/// </summary>
		private void UninstallGlycerolFix2()
		{
			DoGlycerolFix2( 13.5 );
			DoGlycerolFix2_1( 7.5 );
			this.GlycerolTimeZeroOffset = GetGlycerolZeroTimeOffset();
			this.GlycerolTimeZeroOffsetDeviation = GetGlycerolZeroTimeOffsetDeviation();
			SetGlycerolFix2State();
		}

		/// <summary>
		/// Writes offset 9 and deviation 12, which gives a shown range of -9 - 12 = -21 to -9 + 12
		/// = 3.
		/// </summary>
		private void InstallGlycerolFix2()
		{
			DoGlycerolFix2( 9 );
			DoGlycerolFix2_1( 12 );
			this.GlycerolTimeZeroOffset = GetGlycerolZeroTimeOffset();
			this.GlycerolTimeZeroOffsetDeviation = GetGlycerolZeroTimeOffsetDeviation();
			SetGlycerolFix2State();
		}

		/// <summary>
		/// Uses ReagentTypeLinearityData whatever the AlleLia flag says, and updates the glycerol
		/// rows of every interval. Errors are dropped, and the read-back after it shows the stored
		/// value.
		/// </summary>
		private void DoGlycerolFix2(double value)
		{
			try
			{
				SqlCeCommand cmd = mainConnection.CreateCommand();
				cmd.CommandText = string.Format( "UPDATE {0} SET {1} = ? WHERE {2} = ?",
					"ReagentTypeLinearityData", "TimeZeroOffset","ReagentTypeName"
					);
				cmd.Parameters.Add( "pValue", System.Data.SqlDbType.Float ).Value = value;
				cmd.Parameters.Add( "pReagentTypeName", System.Data.SqlDbType.NVarChar, 50 ).Value = "GlycerolReagent";

				cmd.Prepare();
				try
				{
					cmd.ExecuteNonQuery();
				}
				finally
				{
					cmd.Dispose();
				}
			}
			catch
			{
			}
		}

		private void DoGlycerolFix2_1(double value)
		{
			try
			{
				SqlCeCommand cmd = mainConnection.CreateCommand();
				cmd.CommandText = string.Format( "UPDATE {0} SET {1} = ? WHERE {2} = ?",
					"ReagentTypeLinearityData", "TimeZeroOffsetDeviationLimit","ReagentTypeName"
					);
				cmd.Parameters.Add( "pValue", System.Data.SqlDbType.Float ).Value = value;
				cmd.Parameters.Add( "pReagentTypeName", System.Data.SqlDbType.NVarChar, 50 ).Value = "GlycerolReagent";

				cmd.Prepare();
				try
				{
					cmd.ExecuteNonQuery();
				}
				finally
				{
					cmd.Dispose();
				}
			}
			catch
			{
			}
		}

		private double GetGlycerolZeroTimeOffset()
		{
			return (double)GetSingle( "ReagentTypeLinearityData", "TimeZeroOffset", 
				"ReagentTypeName", System.Data.SqlDbType.NVarChar, 50, "GlycerolReagent" );
		}

		private double GetGlycerolZeroTimeOffsetDeviation()
		{
			return (double)GetSingle( "ReagentTypeLinearityData", "TimeZeroOffsetDeviationLimit", 
				"ReagentTypeName", System.Data.SqlDbType.NVarChar, 50, "GlycerolReagent" );
		}

		/// <summary>
		/// Shows the range as minus the offset, plus or minus the deviation. Whether it counts as
		/// installed depends only on the offset being below 13.5.
		/// </summary>
		private void SetGlycerolFix2State()
		{
			if( this.GlycerolTimeZeroOffset < 13.5 )
			{
				this.lblGlycerolFix2.Text = string.Format( "Glycerol Fix #2 INSTALLED (TimeZeroOffset = {0} to {1})", 
					-this.GlycerolTimeZeroOffset-this.GlycerolTimeZeroOffsetDeviation, 
					-this.GlycerolTimeZeroOffset+this.GlycerolTimeZeroOffsetDeviation );
				this.btnGlycerolFix2.Text = "Uninstall Glycerol Fix #2";
				this.GlycerolState2 = "Glycerol Fix #2 Installed";
			}
			else
			{
				this.lblGlycerolFix2.Text = string.Format( "Glycerol Fix #2 NOT installed (TimeZeroOffset = {0} to {1})", 
					-this.GlycerolTimeZeroOffset-this.GlycerolTimeZeroOffsetDeviation, 
					-this.GlycerolTimeZeroOffset+this.GlycerolTimeZeroOffsetDeviation );
				this.btnGlycerolFix2.Text = "Install Glycerol Fix #2";
				this.GlycerolState2 = "Glycerol Fix #2 NOT Installed";
			}
		}
		#endregion

		#region Lactate Calibration fix

		/// <summary>
		/// The SQL text selects the Normal Calibrator1 lactate row directly. A missing row or a
		/// query error gives null, and unboxing it throws.
		/// </summary>
		private double GetLactateCalibrationResponseMax()
		{
			string command = "SELECT ResponseLimitMax FROM CalibratorResponseConstraint " +
				"WHERE (ReagentType = 'LactateReagent') AND (CalibratorType = 'Calibrator1') AND (LinearityInterval = 'Normal')";
			return (double)GetSingleSpecial(command);
		}

		/// <summary>
		/// Binds four values by position, in marker order: the new value, then calibrator type,
		/// linearity interval and reagent type. Errors are dropped.
		/// </summary>
		private void DoLactateCalibratorResponseMaxFix(double value)
		{
			try
			{
				SqlCeCommand cmd = mainConnection.CreateCommand();
				cmd.CommandText = string.Format( "UPDATE {0} SET {1} = ? WHERE {2} = ? AND {3} = ? and {4} = ?",
					"CalibratorResponseConstraint", "ResponseLimitMax","CalibratorType", "LinearityInterval", "ReagentType"
					);
				cmd.Parameters.Add( "pValue", System.Data.SqlDbType.Float ).Value = value;
				cmd.Parameters.Add( "pCalibratorType", System.Data.SqlDbType.NVarChar, 50 ).Value = "Calibrator1";
				cmd.Parameters.Add( "pLinearityInterval", System.Data.SqlDbType.NVarChar, 50 ).Value = "Normal";
				cmd.Parameters.Add( "pReagentType", System.Data.SqlDbType.NVarChar, 50 ).Value = "LactateReagent";

				cmd.Prepare();
				try
				{
					cmd.ExecuteNonQuery();
				}
				finally
				{
					cmd.Dispose();
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// 0.96 lies midway between 0.64 and 1.28. The label multiplies by 2.5, so 0.64 shows as
		/// 1.6 and 1.28 as 3.2.
		/// </summary>
		private void SetLactateCalibrationFixState()
		{
			if( this.LactateCalibratorResponseMax < 0.96 )  // Old setting of 0.64 * 2.5 = 1.6, 1.6/2.5 =0.64)
			{
				this.lblLactateCalibrationFix.Text = string.Format( "Lactate Fix NOT installed (Calibrator ResponseMax  = {0})", 
					this.LactateCalibratorResponseMax * 2.5 ); 
				this.btnLactateCalibrationFix.Text = "Install Lactate Fix";
			}
			else
			{
				this.lblLactateCalibrationFix.Text = string.Format( "Lactate Fix INSTALLED (Calibrator Response Max  = {0})", 
					this.LactateCalibratorResponseMax * 2.5 ); 
				this.btnLactateCalibrationFix.Text = "Uninstall Lactate Fix";
			}
		}

		/// <summary>
		/// Reads the stored value again before choosing, so the direction follows the database even
		/// if the cache is stale. Below 0.96 it writes 1.28, otherwise 0.64, and then reads back.
		/// </summary>
		private void btnLactateCalibrationFix_Click(object sender, System.EventArgs e)
		{
			this.LactateCalibratorResponseMax = GetLactateCalibrationResponseMax();
			// Check bye Calibrator Response Max/2.5
			if( this.LactateCalibratorResponseMax < 0.96 )
			{
				DoLactateCalibratorResponseMaxFix( LACTATE_CALIBRATOR_RESPONSE_MAX_NEW );
				this.LactateCalibratorResponseMax = GetLactateCalibrationResponseMax();
			}
			else
			{
				DoLactateCalibratorResponseMaxFix( LACTATE_CALIBRATOR_RESPONSE_MAX_OLD );
				this.LactateCalibratorResponseMax = GetLactateCalibrationResponseMax();
			}
			SetLactateCalibrationFixState();
		}

		#endregion

		private void lblLactateCalibrationFix_Click(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Pins the borderless form at the screen origin. The check avoids setting Location when it
		/// is already at the origin, which would raise the event again.
		/// </summary>
		private void FormUpdateDB_LocationChanged(object sender, System.EventArgs e)
		{
			Point p = new Point( 0, 0 );
			if( this.Location != p )
				this.Location = p;
		}

		/// <summary>
		/// After confirmation, writes fixed timing, slope and delay values per reagent. Glucose,
		/// lactate, pyruvate and glycerol get both Normal and PreClinical rows; glutamate and urea
		/// get only Normal. No write is caught, so an error stops the sequence part-way, leaves the
		/// button enabled and skips the final message. The cached fields and labels are not read
		/// again.
		/// </summary>
		private void btnDefaultDBParameters_Click(object sender, System.EventArgs e)
		{
			if( MILEDEX.Common.FormYesNo.ShowDialog( String.Format( "Really want to set default database parameters for AlleLia NG (version {0})",
				System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString() ), MessageBoxButtons.YesNo ) != DialogResult.Yes)
			{
				return;
			}

			SetReagentTypeLinearityData( "TimeZeroOffset", "GlucoseReagent", "Normal", 13.5 ); 
			SetReagentTypeLinearityData( "TimeZeroOffsetDeviationLimit", "GlucoseReagent", "Normal", 16.5 ); 
			SetReagentTypeLinearityData( "BlankSlopeMax", "GlucoseReagent", "Normal", 0.116 ); 
			SetReagentTypeLinearityData( "BlankSlopeMin", "GlucoseReagent", "Normal", -0.248 );
			SetReagentTypeLinearityData( "TimeZeroOffset", "GlucoseReagent", "PreClinical", 13.5 ); 
			SetReagentTypeLinearityData( "TimeZeroOffsetDeviationLimit", "GlucoseReagent", "PreClinical", 16.5 ); 
			SetReagentTypeLinearityData( "BlankSlopeMax", "GlucoseReagent", "PreClinical", 0.116 ); 
			SetReagentTypeLinearityData( "BlankSlopeMin", "GlucoseReagent", "PreClinical", -0.248 );
			SetReagentType( "DelayTimeInIntervals", "GlucoseReagent", 160 );

			SetReagentTypeLinearityData( "TimeZeroOffset", "LactateReagent", "Normal", 9 ); 
			SetReagentTypeLinearityData( "TimeZeroOffsetDeviationLimit", "LactateReagent", "Normal", 11 ); 
			SetReagentTypeLinearityData( "BlankSlopeMax", "LactateReagent", "Normal", 0.1 ); 
			SetReagentTypeLinearityData( "BlankSlopeMin", "LactateReagent", "Normal", -0.4 );
			SetReagentTypeLinearityData( "TimeZeroOffset", "LactateReagent", "PreClinical", 9 ); 
			SetReagentTypeLinearityData( "TimeZeroOffsetDeviationLimit", "LactateReagent", "PreClinical", 11 ); 
			SetReagentTypeLinearityData( "BlankSlopeMax", "LactateReagent", "PreClinical", 0.1 ); 
			SetReagentTypeLinearityData( "BlankSlopeMin", "LactateReagent", "PreClinical", -0.4 );
			SetReagentType( "DelayTimeInIntervals", "LactateReagent", 160 );

			SetReagentTypeLinearityData( "TimeZeroOffset", "PyruvateReagent", "Normal", 27.5 ); 
			SetReagentTypeLinearityData( "TimeZeroOffsetDeviationLimit", "PyruvateReagent", "Normal", 22.5 ); 
			SetReagentTypeLinearityData( "BlankSlopeMax", "PyruvateReagent", "Normal", 0.326 ); 
			SetReagentTypeLinearityData( "BlankSlopeMin", "PyruvateReagent", "Normal", -0.4 );
			SetReagentTypeLinearityData( "TimeZeroOffset", "PyruvateReagent", "PreClinical", 27.5 ); 
			SetReagentTypeLinearityData( "TimeZeroOffsetDeviationLimit", "PyruvateReagent", "PreClinical", 22.5 ); 
			SetReagentTypeLinearityData( "BlankSlopeMax", "PyruvateReagent", "PreClinical", 0.326 ); 
			SetReagentTypeLinearityData( "BlankSlopeMin", "PyruvateReagent", "PreClinical", -0.4 );
			SetReagentType( "DelayTimeInIntervals", "PyruvateReagent", 160 );

			SetReagentTypeLinearityData( "TimeZeroOffset", "GlycerolReagent", "Normal", 9 ); 
			SetReagentTypeLinearityData( "TimeZeroOffsetDeviationLimit", "GlycerolReagent", "Normal", 12 ); 
			SetReagentTypeLinearityData( "BlankSlopeMax", "GlycerolReagent", "Normal", 1 ); 
			SetReagentTypeLinearityData( "BlankSlopeMin", "GlycerolReagent", "Normal", -0.2 );
			SetReagentTypeLinearityData( "TimeZeroOffset", "GlycerolReagent", "PreClinical", 9 ); 
			SetReagentTypeLinearityData( "TimeZeroOffsetDeviationLimit", "GlycerolReagent", "PreClinical", 12 ); 
			SetReagentTypeLinearityData( "BlankSlopeMax", "GlycerolReagent", "PreClinical", 1 ); 
			SetReagentTypeLinearityData( "BlankSlopeMin", "GlycerolReagent", "PreClinical", -0.2 );
			SetReagentType( "DelayTimeInIntervals", "GlycerolReagent", 160 );

			SetReagentTypeLinearityData( "TimeZeroOffset", "GlutamateReagent", "Normal", 30 ); 
			SetReagentTypeLinearityData( "TimeZeroOffsetDeviationLimit", "GlutamateReagent", "Normal", 20 ); 
			SetReagentTypeLinearityData( "BlankSlopeMax", "GlutamateReagent", "Normal", 0.2 ); 
			SetReagentTypeLinearityData( "BlankSlopeMin", "GlutamateReagent", "Normal", -0.4 );
			SetReagentType( "DelayTimeInIntervals", "GlutamateReagent", 160 );

			SetReagentTypeLinearityData( "TimeZeroOffset", "UreaReagent", "Normal", 30 ); 
			SetReagentTypeLinearityData( "TimeZeroOffsetDeviationLimit", "UreaReagent", "Normal", 30 ); 
			SetReagentTypeLinearityData( "BlankSlopeMax", "UreaReagent", "Normal", 0.1 ); 
			SetReagentTypeLinearityData( "BlankSlopeMin", "UreaReagent", "Normal", -0.5 );
			SetReagentType( "DelayTimeInIntervals", "UreaReagent", 176 );

			// Disable the button;
			this.btnDefaultDBParameters.Enabled = false;

			MILEDEX.Common.FormYesNo.ShowDialog( String.Format( "Default database parameters for AlleLia NG (version {0}) have been set",
				System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString() ), MessageBoxButtons.OK);
		}

		private void nudEnter( object sender, EventArgs e )
		{
			NumericUpDown nud = sender as NumericUpDown;
			// Entering a spinner marks it yellow at once, before its value changes. nud_Leave
			// recomputes the colour from the value.
			nud.BackColor = Color.Yellow;
			MILEDEX.OSAccess.OS_Access.StartOsk();
		}

		/// <summary>
		/// Passes control to the ValueChanged handler of the spinner being left, so the yellow set
		/// in nudEnter is replaced by the colour its value calls for.
		/// </summary>
		private void nud_Leave( object sender, EventArgs e )
		{
			NumericUpDown nud = sender as NumericUpDown;
			if( nud == nudUreaInitialBlankMax )
				nudUreaInitialBlankMax_ValueChanged( sender, e );
			else
				nudCannulaDepthInMicrosteps_ValueChanged( sender, e );
			MILEDEX.OSAccess.OS_Access.StopOsk();
		}

		/// <summary>
		/// Clicking a spinner that already has focus raises no Enter, so this opens the keyboard
		/// again.
		/// </summary>
		private void nud_Click( object sender, EventArgs e )
		{
			MILEDEX.OSAccess.OS_Access.StartOsk();			
		}
	}
}
