/*
 * Builds a full-screen service panel with mechanical, sensor, database, chemical and test groups,
 * where most buttons forward one request to theIViewController. Toggle state lives in a few flags
 * and in button captions. Model_ServiceGUI drives the enabled state of the groups through
 * OnUpdateEnabledServiceGroups and holds the export state (status form, writer, media name) that
 * btnExportDBToSD_Click prepares before calling StartSendDatabaseToSD. A Windows Forms timer polls
 * sensor bits while scanning is on, and on every tick it removes stray entries at the USB and SD
 * paths. Calibration factors are collected by PrintCalibrationData into a list of lines,
 * optionally sent to the printer as well, and written to a text file. Replace-syringe progress
 * arrives through DisplayRunInfo, which re-enables the button that ReplaceSyringes_Step disabled.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using MILEDEX.ViewLibrary.Enumerations;
using MILEDEX.RunInformation;
using MILEDEX.WinCEControls;
using MILEDEX.Printer.XE_50;
using MILEDEX.Common;
using System.IO;
using MILEDEX.ViewLibrary;
using MILEDEX.ViewLibrary.Interfaces;
using FontSize = MILEDEX.Printer.XE_50.PrintCommands.FontSize;

namespace MILEDEX.ServiceGUI_Rennodex
{
	/// <summary>
	/// Summary description for FormService.
	/// </summary>
	public class FormService : Form
	{
		/// <summary>
		/// Receives every hardware, database and calibration request made from this form.
		/// </summary>
		private IViewController theIViewController;
		
		private Label label34;
		private Label lblSensorStatus;
		private System.Windows.Forms.Timer tmrCheck;

		/// <summary>
		/// Shared with other forms through FormCreated; holds the group enable flags, the
		/// adjust-only syringe flag and the export state.
		/// </summary>
		private Model_ServiceGUI theModel;
		/// <summary>
		/// Created on the first Manual Control press and reused for later presses.
		/// </summary>
		private FormManualControl frmManualControl;
		/// <summary>
		/// Tracks whether a cannula change is in progress; flipped before each ChangeNeedle call so
		/// the call receives the new state.
		/// </summary>
		private bool isChangingNeedle = false;

		/// <summary>
		/// Read by tmrCheck_Tick on each tick; while false the tick skips the sensor read and the
		/// label keeps the "no scanning" text.
		/// </summary>
		private bool SensorCheckActive;

		private ColoredButton btnDisplayValues;
		//*** Rack Not OK Sensor
		private const uint RACK_NOT_OK_PATTERN		= 1u << 5;		// bit 5
		//*** Vial Not OK Sensor
		private const uint VIAL_NOT_OK_PATTERN		= 1u << 5;		// bit 5
		//*** X Home Motor Sensor
		private const uint X_HOME_POSITION_PATTERN		= 1u << 1;		// bit 1
		//*** Cannula sensor
		private const uint CANNULA_SENSOR_PATTERN	= 1u << 2;		// bit 2
		//*** Z Top Motor Sensor
		private const uint Z_TOP_POSITION_PATTERN	= 1u << 3;		// bit 3
		//*** Rack Position Sensor
		private const uint RACK_POSITION_SENSOR_PATTERN	= 1u << 4;		// bit 4
		//*** Vial Home Position Sensor
		private const uint VIAL_HOME_POSITION_PATTERN = 1u << 0;		// bit 0
		//*** Reagent Home
		private const uint REAGENT_HOME_POSITION_PATTERN = 1u << 6;		// bit 6
		/// <summary>
		/// These masks are tested with (sensors &amp; mask) != 0 in DisplayCurrentSensorStatus;
		/// each line there reports one bit as True or False.
		/// </summary>
		private const uint POSITION_VIAL1_PATTERN = 1u << 11;		// bit 11
		private const uint POSITION_VIAL2_PATTERN = 1u << 12;		// bit 12
		private const uint POSITION_VIAL3_PATTERN = 1u << 13;		// bit 13
		private const uint POSITION_VIAL4_PATTERN = 1u << 14;		// bit 14
		private const uint SYRINGE_HOME_POSITION_PATTERN = 1u << 15;		// bit 15
		private const uint WASH_BOTTLE_PATTERN = 1u << 17;		// bit 17
		private const uint WASTE_BOTTLE_PATTERN = 1u << 16;		// bit 16
		private const uint WASH_WASTE_DOOR_SENSOR_PATTERN = 1u << 18;		// bit 18
		private const uint WASH_HOME_POSITION_PATTERN = 1u << 19;		// bit 19
		private const uint WASH_EMPTY_PATTERN = 1u << 20;		// bit 20
		private const uint WASTE_FULL_PATTERN = 1u << 21;		// bit 21
		private const uint WASHBIN_EMPTY_PATTERN = 1u << 22;		// bit 22
		private const uint UNUSED1_PATTERN		= 1u << 23;		// bit 23
		private const uint UNUSED2_PATTERN		= 1u << 24;		// bit 24

		/// <summary>
		/// Shown in lblSensorStatus at load and whenever scanning is switched off, in place of the
		/// bit string.
		/// </summary>
		private const string TXT_NO_SENSOR_SCANNING_ACTIVE = "No sensor scanning active";

		/// <summary>
		/// Wash count passed by btnWash10_Click to RequestWash.
		/// </summary>
		private const uint TEN_WASHES = 10u;
		public CheckBoxSound cbWashBottlePresentSensor;
		public CheckBoxSound cbHandle;
		public CheckBoxSound cbWashEmpty;
		public CheckBoxSound cbWasteFullSensor;
		public CheckBoxSound cbWasteBottlePresentSensor;
		private System.ComponentModel.IContainer components;
		private Label label6;
		private Label label7;
		private ColoredButton btnStartStopSensorCheck;
		private ColoredButton btnReplaceSyringes;
		private ColoredButton btnExportDBToSD;
		private ColoredButton btnChangeCannula;
		private Panel pnlSensors;
		private Panel pnlDatabase;
		private Panel pnlMechanical;
		private Panel pnlChemical;
		private Panel pnlTests;
		private Label label1;
		private Label label2;
		private Label label3;
		private Label label4;
		private ColoredButton btnRemoveAllPatientData;
		private ColoredButton cbtnViewCurves;
		private ColoredButton btnGetCalibrationFactors;
		private Label label50;
		private ColoredButton btnManualControlStartStop;
		private ColoredButton btnWash;
		private ColoredButton btnWash10;
		private Label label44;
		private ColoredButton btnGotoAllPositions;
		private ColoredButton btnMeasureZTriggerEmptyPos;
		private Label label26;
		private SIPNumUpDown sipNumUpDownCalibrationInterval;
		private Label label5;
		private SIPNumUpDown sipNumUpDownSyringeTestIterations;
		private Label label53;
		private ColoredButton btnEmptyWashBin;

		/// <summary>
		/// InitializeComponent runs first, so every control exists before the model is given this
		/// form and before the enable-group event can reach UpdateEnabledServiceGroups.
		/// </summary>
		public FormService(IViewController aIViewController, Model_ServiceGUI aModel)
		{
			InitializeComponent();

			theIViewController = aIViewController;
			theModel = aModel;
			theModel.FormCreated(this);
			theModel.OnUpdateEnabledServiceGroups += new Model_ServiceGUI.SimpleEventHandler(this.UpdateEnabledServiceGroups);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{ base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// The handlers are attached after the initial values are set. Setting Checked on the
		/// rinsing-fluid box therefore sends no override at construction. The timer is enabled
		/// here, so ticks begin once the form is running.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.pnlSensors = new System.Windows.Forms.Panel();
			this.label7 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.cbWashBottlePresentSensor = new MILEDEX.WinCEControls.CheckBoxSound();
			this.cbHandle = new MILEDEX.WinCEControls.CheckBoxSound();
			this.cbWashEmpty = new MILEDEX.WinCEControls.CheckBoxSound();
			this.cbWasteFullSensor = new MILEDEX.WinCEControls.CheckBoxSound();
			this.cbWasteBottlePresentSensor = new MILEDEX.WinCEControls.CheckBoxSound();
			this.btnDisplayValues = new MILEDEX.WinCEControls.ColoredButton();
			this.label34 = new System.Windows.Forms.Label();
			this.lblSensorStatus = new System.Windows.Forms.Label();
			this.btnStartStopSensorCheck = new MILEDEX.WinCEControls.ColoredButton();
			this.tmrCheck = new System.Windows.Forms.Timer(this.components);
			this.pnlDatabase = new System.Windows.Forms.Panel();
			this.cbtnViewCurves = new MILEDEX.WinCEControls.ColoredButton();
			this.btnGetCalibrationFactors = new MILEDEX.WinCEControls.ColoredButton();
			this.label50 = new System.Windows.Forms.Label();
			this.btnExportDBToSD = new MILEDEX.WinCEControls.ColoredButton();
			this.btnRemoveAllPatientData = new MILEDEX.WinCEControls.ColoredButton();
			this.label1 = new System.Windows.Forms.Label();
			this.pnlMechanical = new System.Windows.Forms.Panel();
			this.btnManualControlStartStop = new MILEDEX.WinCEControls.ColoredButton();
			this.btnReplaceSyringes = new MILEDEX.WinCEControls.ColoredButton();
			this.btnChangeCannula = new MILEDEX.WinCEControls.ColoredButton();
			this.label2 = new System.Windows.Forms.Label();
			this.pnlChemical = new System.Windows.Forms.Panel();
            this.btnEmptyWashBin = new MILEDEX.WinCEControls.ColoredButton();
            this.label5 = new System.Windows.Forms.Label();
			this.sipNumUpDownCalibrationInterval = new MILEDEX.WinCEControls.SIPNumUpDown();
			this.label26 = new System.Windows.Forms.Label();
			this.btnWash10 = new MILEDEX.WinCEControls.ColoredButton();
			this.btnWash = new MILEDEX.WinCEControls.ColoredButton();
			this.label3 = new System.Windows.Forms.Label();
			this.pnlTests = new System.Windows.Forms.Panel();
			this.label53 = new System.Windows.Forms.Label();
			this.sipNumUpDownSyringeTestIterations = new MILEDEX.WinCEControls.SIPNumUpDown();
			this.btnMeasureZTriggerEmptyPos = new MILEDEX.WinCEControls.ColoredButton();
			this.btnGotoAllPositions = new MILEDEX.WinCEControls.ColoredButton();
			this.label44 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.pnlSensors.SuspendLayout();
			this.pnlDatabase.SuspendLayout();
			this.pnlMechanical.SuspendLayout();
			this.pnlChemical.SuspendLayout();
			this.pnlTests.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlSensors
			// 
			this.pnlSensors.BackColor = System.Drawing.Color.Khaki;
			this.pnlSensors.Controls.Add(this.label7);
			this.pnlSensors.Controls.Add(this.label6);
			this.pnlSensors.Controls.Add(this.cbWashBottlePresentSensor);
			this.pnlSensors.Controls.Add(this.cbHandle);
			this.pnlSensors.Controls.Add(this.cbWashEmpty);
			this.pnlSensors.Controls.Add(this.cbWasteFullSensor);
			this.pnlSensors.Controls.Add(this.cbWasteBottlePresentSensor);
			this.pnlSensors.Controls.Add(this.btnDisplayValues);
			this.pnlSensors.Controls.Add(this.label34);
			this.pnlSensors.Controls.Add(this.lblSensorStatus);
			this.pnlSensors.Controls.Add(this.btnStartStopSensorCheck);
			this.pnlSensors.Location = new System.Drawing.Point(272, 8);
			this.pnlSensors.Name = "pnlSensors";
			this.pnlSensors.Size = new System.Drawing.Size(504, 192);
			this.pnlSensors.TabIndex = 4;
			// 
			// label7
			// 
			this.label7.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
			this.label7.Location = new System.Drawing.Point(16, 48);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(152, 20);
			this.label7.TabIndex = 0;
			this.label7.Text = "Select to override";
			// 
			// label6
			// 
			this.label6.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
			this.label6.Location = new System.Drawing.Point(8, 8);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(88, 16);
			this.label6.TabIndex = 1;
			this.label6.Text = "Sensors";
			// 
			// cbWashBottlePresentSensor
			// 
			this.cbWashBottlePresentSensor.Checked = true;
			this.cbWashBottlePresentSensor.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbWashBottlePresentSensor.Enabled = false;
			this.cbWashBottlePresentSensor.Font = new System.Drawing.Font("Arial", 10F);
			this.cbWashBottlePresentSensor.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cbWashBottlePresentSensor.Location = new System.Drawing.Point(16, 168);
			this.cbWashBottlePresentSensor.Name = "cbWashBottlePresentSensor";
			this.cbWashBottlePresentSensor.PenColor = System.Drawing.SystemColors.ControlText;
			this.cbWashBottlePresentSensor.Silent = true;
			this.cbWashBottlePresentSensor.Size = new System.Drawing.Size(256, 20);
			this.cbWashBottlePresentSensor.TabIndex = 2;
			this.cbWashBottlePresentSensor.Text = "Rinsing Fluid bottle present sensor";
			this.cbWashBottlePresentSensor.CheckStateChanged += new System.EventHandler(this.cbWashBottlePresentSensor_CheckStateChanged);
			// 
			// cbHandle
			// 
			this.cbHandle.Font = new System.Drawing.Font("Arial", 10F);
			this.cbHandle.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cbHandle.Location = new System.Drawing.Point(16, 144);
			this.cbHandle.Name = "cbHandle";
			this.cbHandle.PenColor = System.Drawing.SystemColors.ControlText;
			this.cbHandle.Silent = true;
			this.cbHandle.Size = new System.Drawing.Size(256, 20);
			this.cbHandle.TabIndex = 3;
			this.cbHandle.Text = "Level handle sensor";
			this.cbHandle.CheckStateChanged += new System.EventHandler(this.cbHandle_CheckStateChanged);
			// 
			// cbWashEmpty
			// 
			this.cbWashEmpty.Font = new System.Drawing.Font("Arial", 10F);
			this.cbWashEmpty.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cbWashEmpty.Location = new System.Drawing.Point(16, 120);
			this.cbWashEmpty.Name = "cbWashEmpty";
			this.cbWashEmpty.PenColor = System.Drawing.SystemColors.ControlText;
			this.cbWashEmpty.Silent = true;
			this.cbWashEmpty.Size = new System.Drawing.Size(256, 20);
			this.cbWashEmpty.TabIndex = 4;
			this.cbWashEmpty.Text = "Rinsing Fluid bottle empty sensor";
			this.cbWashEmpty.CheckStateChanged += new System.EventHandler(this.cbWashEmpty_CheckStateChanged);
			// 
			// cbWasteFullSensor
			// 
			this.cbWasteFullSensor.Font = new System.Drawing.Font("Arial", 10F);
			this.cbWasteFullSensor.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cbWasteFullSensor.Location = new System.Drawing.Point(16, 96);
			this.cbWasteFullSensor.Name = "cbWasteFullSensor";
			this.cbWasteFullSensor.PenColor = System.Drawing.SystemColors.ControlText;
			this.cbWasteFullSensor.Silent = true;
			this.cbWasteFullSensor.Size = new System.Drawing.Size(256, 20);
			this.cbWasteFullSensor.TabIndex = 5;
			this.cbWasteFullSensor.Text = "Waste full sensor";
			this.cbWasteFullSensor.CheckStateChanged += new System.EventHandler(this.cbWasteFullSensor_CheckStateChanged);
			// 
			// cbWasteBottlePresentSensor
			// 
			this.cbWasteBottlePresentSensor.Font = new System.Drawing.Font("Arial", 10F);
			this.cbWasteBottlePresentSensor.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cbWasteBottlePresentSensor.Location = new System.Drawing.Point(16, 72);
			this.cbWasteBottlePresentSensor.Name = "cbWasteBottlePresentSensor";
			this.cbWasteBottlePresentSensor.PenColor = System.Drawing.SystemColors.ControlText;
			this.cbWasteBottlePresentSensor.Silent = true;
			this.cbWasteBottlePresentSensor.Size = new System.Drawing.Size(256, 20);
			this.cbWasteBottlePresentSensor.TabIndex = 6;
			this.cbWasteBottlePresentSensor.Text = "Waste bottle present sensor";
			this.cbWasteBottlePresentSensor.CheckStateChanged += new System.EventHandler(this.cbWasteBottlePresentSensor_CheckStateChanged);
			// 
			// btnDisplayValues
			// 
			this.btnDisplayValues.BackColor = System.Drawing.Color.CadetBlue;
			this.btnDisplayValues.BackColorControl = null;
			this.btnDisplayValues.Blink = 0;
			this.btnDisplayValues.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.btnDisplayValues.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.btnDisplayValues.LastControl = null;
			this.btnDisplayValues.Location = new System.Drawing.Point(280, 136);
			this.btnDisplayValues.MultipleLines = false;
			this.btnDisplayValues.Name = "btnDisplayValues";
			this.btnDisplayValues.NextControl = null;
			this.btnDisplayValues.NormalImage = null;
			this.btnDisplayValues.PressedImage = null;
			this.btnDisplayValues.RepeatKey = false;
			this.btnDisplayValues.Size = new System.Drawing.Size(208, 40);
			this.btnDisplayValues.TabIndex = 7;
			this.btnDisplayValues.Text = "Display Values";
			this.btnDisplayValues.Transparent = false;
			this.btnDisplayValues.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.btnDisplayValues.Click += new System.EventHandler(this.btnDisplayValues_Click);
			// 
			// label34
			// 
			this.label34.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
			this.label34.Location = new System.Drawing.Point(136, 8);
			this.label34.Name = "label34";
			this.label34.Size = new System.Drawing.Size(360, 20);
			this.label34.TabIndex = 8;
			this.label34.Text = "1234 5678 9012 3456 7890 1234 5678 9012";
			this.label34.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblSensorStatus
			// 
			this.lblSensorStatus.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
			this.lblSensorStatus.Location = new System.Drawing.Point(136, 32);
			this.lblSensorStatus.Name = "lblSensorStatus";
			this.lblSensorStatus.Size = new System.Drawing.Size(360, 20);
			this.lblSensorStatus.TabIndex = 9;
			this.lblSensorStatus.Text = "0000 0000 0000 0000 0000 0000 0000 0000";
			this.lblSensorStatus.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// btnStartStopSensorCheck
			// 
			this.btnStartStopSensorCheck.BackColor = System.Drawing.Color.CadetBlue;
			this.btnStartStopSensorCheck.BackColorControl = null;
			this.btnStartStopSensorCheck.Blink = 0;
			this.btnStartStopSensorCheck.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.btnStartStopSensorCheck.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.btnStartStopSensorCheck.LastControl = null;
			this.btnStartStopSensorCheck.Location = new System.Drawing.Point(280, 88);
			this.btnStartStopSensorCheck.MultipleLines = false;
			this.btnStartStopSensorCheck.Name = "btnStartStopSensorCheck";
			this.btnStartStopSensorCheck.NextControl = null;
			this.btnStartStopSensorCheck.NormalImage = null;
			this.btnStartStopSensorCheck.PressedImage = null;
			this.btnStartStopSensorCheck.RepeatKey = false;
			this.btnStartStopSensorCheck.Size = new System.Drawing.Size(208, 40);
			this.btnStartStopSensorCheck.TabIndex = 10;
			this.btnStartStopSensorCheck.Text = "Start Sensor Check";
			this.btnStartStopSensorCheck.Transparent = false;
			this.btnStartStopSensorCheck.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.btnStartStopSensorCheck.Click += new System.EventHandler(this.btnStartStopSensorCheck_Click);
			// 
			// tmrCheck
			// 
			this.tmrCheck.Enabled = true;
			this.tmrCheck.Tick += new System.EventHandler(this.tmrCheck_Tick);
			// 
			// pnlDatabase
			// 
			this.pnlDatabase.BackColor = System.Drawing.Color.PaleGoldenrod;
			this.pnlDatabase.Controls.Add(this.cbtnViewCurves);
			this.pnlDatabase.Controls.Add(this.btnGetCalibrationFactors);
			this.pnlDatabase.Controls.Add(this.label50);
			this.pnlDatabase.Controls.Add(this.btnExportDBToSD);
			this.pnlDatabase.Controls.Add(this.btnRemoveAllPatientData);
			this.pnlDatabase.Controls.Add(this.label1);
			this.pnlDatabase.Location = new System.Drawing.Point(8, 208);
			this.pnlDatabase.Name = "pnlDatabase";
			this.pnlDatabase.Size = new System.Drawing.Size(256, 288);
			this.pnlDatabase.TabIndex = 3;
			// 
			// cbtnViewCurves
			// 
			this.cbtnViewCurves.BackColor = System.Drawing.Color.CadetBlue;
			this.cbtnViewCurves.BackColorControl = null;
			this.cbtnViewCurves.Blink = 0;
			this.cbtnViewCurves.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.cbtnViewCurves.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cbtnViewCurves.LastControl = null;
			this.cbtnViewCurves.Location = new System.Drawing.Point(16, 24);
			this.cbtnViewCurves.MultipleLines = false;
			this.cbtnViewCurves.Name = "cbtnViewCurves";
			this.cbtnViewCurves.NextControl = null;
			this.cbtnViewCurves.NormalImage = null;
			this.cbtnViewCurves.PressedImage = null;
			this.cbtnViewCurves.RepeatKey = false;
			this.cbtnViewCurves.Size = new System.Drawing.Size(232, 40);
			this.cbtnViewCurves.TabIndex = 0;
			this.cbtnViewCurves.Text = "View Curves";
			this.cbtnViewCurves.Transparent = false;
			this.cbtnViewCurves.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.cbtnViewCurves.Click += new System.EventHandler(this.cbtnViewCurves_Click);
			// 
			// btnGetCalibrationFactors
			// 
			this.btnGetCalibrationFactors.BackColor = System.Drawing.Color.CadetBlue;
			this.btnGetCalibrationFactors.BackColorControl = null;
			this.btnGetCalibrationFactors.Blink = 0;
			this.btnGetCalibrationFactors.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.btnGetCalibrationFactors.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnGetCalibrationFactors.LastControl = null;
			this.btnGetCalibrationFactors.Location = new System.Drawing.Point(16, 184);
			this.btnGetCalibrationFactors.MultipleLines = false;
			this.btnGetCalibrationFactors.Name = "btnGetCalibrationFactors";
			this.btnGetCalibrationFactors.NextControl = null;
			this.btnGetCalibrationFactors.NormalImage = null;
			this.btnGetCalibrationFactors.PressedImage = null;
			this.btnGetCalibrationFactors.RepeatKey = false;
			this.btnGetCalibrationFactors.Size = new System.Drawing.Size(232, 40);
			this.btnGetCalibrationFactors.TabIndex = 1;
			this.btnGetCalibrationFactors.Text = "Print Calibration Factors";
			this.btnGetCalibrationFactors.Transparent = false;
			this.btnGetCalibrationFactors.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.btnGetCalibrationFactors.Click += new System.EventHandler(this.btnGetCalibrationFactors_Click);
			// 
			// label50
			// 
			this.label50.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.label50.Location = new System.Drawing.Point(24, 80);
			this.label50.Name = "label50";
			this.label50.Size = new System.Drawing.Size(216, 56);
			this.label50.TabIndex = 2;
			this.label50.Text = "Export the database to a textfile on an SD-card or USB memory";
			// 
			// btnExportDBToSD
			// 
			this.btnExportDBToSD.BackColor = System.Drawing.Color.CadetBlue;
			this.btnExportDBToSD.BackColorControl = null;
			this.btnExportDBToSD.Blink = 0;
			this.btnExportDBToSD.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.btnExportDBToSD.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.btnExportDBToSD.LastControl = null;
			this.btnExportDBToSD.Location = new System.Drawing.Point(16, 144);
			this.btnExportDBToSD.MultipleLines = false;
			this.btnExportDBToSD.Name = "btnExportDBToSD";
			this.btnExportDBToSD.NextControl = null;
			this.btnExportDBToSD.NormalImage = null;
			this.btnExportDBToSD.PressedImage = null;
			this.btnExportDBToSD.RepeatKey = false;
			this.btnExportDBToSD.Size = new System.Drawing.Size(232, 32);
			this.btnExportDBToSD.TabIndex = 3;
			this.btnExportDBToSD.Text = "Export Database to file";
			this.btnExportDBToSD.Transparent = false;
			this.btnExportDBToSD.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.btnExportDBToSD.Click += new System.EventHandler(this.btnExportDBToSD_Click);
			// 
			// btnRemoveAllPatientData
			// 
			this.btnRemoveAllPatientData.BackColor = System.Drawing.Color.CadetBlue;
			this.btnRemoveAllPatientData.BackColorControl = null;
			this.btnRemoveAllPatientData.Blink = 0;
			this.btnRemoveAllPatientData.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.btnRemoveAllPatientData.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.btnRemoveAllPatientData.LastControl = null;
			this.btnRemoveAllPatientData.Location = new System.Drawing.Point(16, 232);
			this.btnRemoveAllPatientData.MultipleLines = false;
			this.btnRemoveAllPatientData.Name = "btnRemoveAllPatientData";
			this.btnRemoveAllPatientData.NextControl = null;
			this.btnRemoveAllPatientData.NormalImage = null;
			this.btnRemoveAllPatientData.PressedImage = null;
			this.btnRemoveAllPatientData.RepeatKey = false;
			this.btnRemoveAllPatientData.Size = new System.Drawing.Size(232, 40);
			this.btnRemoveAllPatientData.TabIndex = 4;
			this.btnRemoveAllPatientData.Text = "Remove all patient data";
			this.btnRemoveAllPatientData.Transparent = false;
			this.btnRemoveAllPatientData.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.btnRemoveAllPatientData.Click += new System.EventHandler(this.btnRemoveAllPatientData_Click);
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(100, 20);
			this.label1.TabIndex = 5;
			this.label1.Text = "Database";
			// 
			// pnlMechanical
			// 
			this.pnlMechanical.BackColor = System.Drawing.Color.LightGray;
			this.pnlMechanical.Controls.Add(this.btnManualControlStartStop);
			this.pnlMechanical.Controls.Add(this.btnReplaceSyringes);
			this.pnlMechanical.Controls.Add(this.btnChangeCannula);
			this.pnlMechanical.Controls.Add(this.label2);
			this.pnlMechanical.Location = new System.Drawing.Point(8, 8);
			this.pnlMechanical.Name = "pnlMechanical";
			this.pnlMechanical.Size = new System.Drawing.Size(256, 192);
			this.pnlMechanical.TabIndex = 2;
			// 
			// btnManualControlStartStop
			// 
			this.btnManualControlStartStop.BackColor = System.Drawing.Color.CadetBlue;
			this.btnManualControlStartStop.BackColorControl = null;
			this.btnManualControlStartStop.Blink = 0;
			this.btnManualControlStartStop.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.btnManualControlStartStop.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.btnManualControlStartStop.LastControl = null;
			this.btnManualControlStartStop.Location = new System.Drawing.Point(16, 128);
			this.btnManualControlStartStop.MultipleLines = false;
			this.btnManualControlStartStop.Name = "btnManualControlStartStop";
			this.btnManualControlStartStop.NextControl = null;
			this.btnManualControlStartStop.NormalImage = null;
			this.btnManualControlStartStop.PressedImage = null;
			this.btnManualControlStartStop.RepeatKey = false;
			this.btnManualControlStartStop.Size = new System.Drawing.Size(232, 40);
			this.btnManualControlStartStop.TabIndex = 0;
			this.btnManualControlStartStop.Text = "Manual Control";
			this.btnManualControlStartStop.Transparent = false;
			this.btnManualControlStartStop.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.btnManualControlStartStop.Click += new System.EventHandler(this.btnManualControlStartStop_Click);
			// 
			// btnReplaceSyringes
			// 
			this.btnReplaceSyringes.BackColor = System.Drawing.Color.CadetBlue;
			this.btnReplaceSyringes.BackColorControl = null;
			this.btnReplaceSyringes.Blink = 0;
			this.btnReplaceSyringes.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.btnReplaceSyringes.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.btnReplaceSyringes.LastControl = null;
			this.btnReplaceSyringes.Location = new System.Drawing.Point(16, 80);
			this.btnReplaceSyringes.MultipleLines = false;
			this.btnReplaceSyringes.Name = "btnReplaceSyringes";
			this.btnReplaceSyringes.NextControl = null;
			this.btnReplaceSyringes.NormalImage = null;
			this.btnReplaceSyringes.PressedImage = null;
			this.btnReplaceSyringes.RepeatKey = false;
			this.btnReplaceSyringes.Size = new System.Drawing.Size(232, 40);
			this.btnReplaceSyringes.TabIndex = 1;
			this.btnReplaceSyringes.Text = "Replace Syringes";
			this.btnReplaceSyringes.Transparent = false;
			this.btnReplaceSyringes.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.btnReplaceSyringes.Click += new System.EventHandler(this.btnReplaceSyringes_Click);
			// 
			// btnChangeCannula
			// 
			this.btnChangeCannula.BackColor = System.Drawing.Color.CadetBlue;
			this.btnChangeCannula.BackColorControl = null;
			this.btnChangeCannula.Blink = 0;
			this.btnChangeCannula.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.btnChangeCannula.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.btnChangeCannula.LastControl = null;
			this.btnChangeCannula.Location = new System.Drawing.Point(16, 32);
			this.btnChangeCannula.MultipleLines = false;
			this.btnChangeCannula.Name = "btnChangeCannula";
			this.btnChangeCannula.NextControl = null;
			this.btnChangeCannula.NormalImage = null;
			this.btnChangeCannula.PressedImage = null;
			this.btnChangeCannula.RepeatKey = false;
			this.btnChangeCannula.Size = new System.Drawing.Size(232, 40);
			this.btnChangeCannula.TabIndex = 2;
			this.btnChangeCannula.Text = "Replace Cannula";
			this.btnChangeCannula.Transparent = false;
			this.btnChangeCannula.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.btnChangeCannula.Click += new System.EventHandler(this.btnChangeCannula_Click);
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
			this.label2.Location = new System.Drawing.Point(8, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(88, 16);
			this.label2.TabIndex = 3;
			this.label2.Text = "Mechanical";
			// 
			// pnlChemical
			// 
			this.pnlChemical.BackColor = System.Drawing.Color.LightSkyBlue;
            this.pnlChemical.Controls.Add(this.btnEmptyWashBin);
            this.pnlChemical.Controls.Add(this.label5);
            this.pnlChemical.Controls.Add(this.sipNumUpDownCalibrationInterval);
			this.pnlChemical.Controls.Add(this.label26);
			this.pnlChemical.Controls.Add(this.btnWash10);
			this.pnlChemical.Controls.Add(this.btnWash);
			this.pnlChemical.Controls.Add(this.label3);
			this.pnlChemical.Location = new System.Drawing.Point(272, 208);
			this.pnlChemical.Name = "pnlChemical";
			this.pnlChemical.Size = new System.Drawing.Size(256, 288);
			this.pnlChemical.TabIndex = 1;
			// 
			// btnEmptyWashBin
			// 
			this.btnEmptyWashBin.BackColor = System.Drawing.Color.CadetBlue;
			this.btnEmptyWashBin.BackColorControl = null;
			this.btnEmptyWashBin.Blink = 0;
			this.btnEmptyWashBin.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.btnEmptyWashBin.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.btnEmptyWashBin.LastControl = null;
			this.btnEmptyWashBin.Location = new System.Drawing.Point(32, 116);
			this.btnEmptyWashBin.MultipleLines = false;
			this.btnEmptyWashBin.Name = "btnEmptyWashBin";
			this.btnEmptyWashBin.NextControl = null;
			this.btnEmptyWashBin.NormalImage = null;
			this.btnEmptyWashBin.PressedImage = null;
			this.btnEmptyWashBin.RepeatKey = false;
			this.btnEmptyWashBin.Size = new System.Drawing.Size(216, 40);
			this.btnEmptyWashBin.TabIndex = 6;
			this.btnEmptyWashBin.Text = "Empty Wash Bin";
			this.btnEmptyWashBin.Transparent = false;
			this.btnEmptyWashBin.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.btnEmptyWashBin.Click += new System.EventHandler(this.btnEmptyWashBin_Click);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(8, 184);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(112, 57);
			this.label5.TabIndex = 7;
            this.label5.Text = "Calibration Interval (minutes)";
			// 
			// sipNumUpDownCalibrationInterval
			// 
            this.sipNumUpDownCalibrationInterval.BackColor = System.Drawing.Color.LightSkyBlue;
            this.sipNumUpDownCalibrationInterval.Location = new System.Drawing.Point(128, 172);
			this.sipNumUpDownCalibrationInterval.Maximum = 360;
			this.sipNumUpDownCalibrationInterval.MaxLength = 360;
            this.sipNumUpDownCalibrationInterval.Minimum = 1;
            this.sipNumUpDownCalibrationInterval.Name = "sipNumUpDownCalibrationInterval";
            this.sipNumUpDownCalibrationInterval.NextControl = null;
            this.sipNumUpDownCalibrationInterval.ReadOnly = false;
            this.sipNumUpDownCalibrationInterval.RollOver = false;
            this.sipNumUpDownCalibrationInterval.Size = new System.Drawing.Size(120, 72);
            this.sipNumUpDownCalibrationInterval.TabIndex = 10;
			this.sipNumUpDownCalibrationInterval.Text = "sipNumUpDown1";
			this.sipNumUpDownCalibrationInterval.UseBitmap = true;
			this.sipNumUpDownCalibrationInterval.Value = 360D;
            this.sipNumUpDownCalibrationInterval.ValueChanged += new System.EventHandler(this.sipNumUpDownCalibrationInterval_ValueChanged);
            this.sipNumUpDownCalibrationInterval.Click += new System.EventHandler(this.sipNumUpDown_Click);
            this.sipNumUpDownCalibrationInterval.Enter += new System.EventHandler(this.sipNumUpDown_Enter);
            this.sipNumUpDownCalibrationInterval.Leave += new System.EventHandler(this.sipNumUpDown_Leave);
			// 
			// label26
			// 
			this.label26.Font = new System.Drawing.Font("Arial", 8F);
			this.label26.Location = new System.Drawing.Point(8, 247);
			this.label26.Name = "label26";
			this.label26.Size = new System.Drawing.Size(240, 48);
			this.label26.TabIndex = 11;
			this.label26.Text = "Note: Calibration interval does not change the interval when running the normal user interface.";
			// 
			// btnWash10
			// 
			this.btnWash10.BackColor = System.Drawing.Color.CadetBlue;
			this.btnWash10.BackColorControl = null;
			this.btnWash10.Blink = 0;
			this.btnWash10.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.btnWash10.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.btnWash10.LastControl = null;
			this.btnWash10.Location = new System.Drawing.Point(32, 70);
			this.btnWash10.MultipleLines = false;
			this.btnWash10.Name = "btnWash10";
			this.btnWash10.NextControl = null;
			this.btnWash10.NormalImage = null;
			this.btnWash10.PressedImage = null;
			this.btnWash10.RepeatKey = false;
			this.btnWash10.Size = new System.Drawing.Size(216, 40);
			this.btnWash10.TabIndex = 3;
			this.btnWash10.Text = "Wash x 10";
			this.btnWash10.Transparent = false;
			this.btnWash10.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.btnWash10.Click += new System.EventHandler(this.btnWash10_Click);
			// 
			// btnWash
			// 
			this.btnWash.BackColor = System.Drawing.Color.CadetBlue;
			this.btnWash.BackColorControl = null;
			this.btnWash.Blink = 0;
			this.btnWash.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.btnWash.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.btnWash.LastControl = null;
			this.btnWash.Location = new System.Drawing.Point(32, 24);
			this.btnWash.MultipleLines = false;
			this.btnWash.Name = "btnWash";
			this.btnWash.NextControl = null;
			this.btnWash.NormalImage = null;
			this.btnWash.PressedImage = null;
			this.btnWash.RepeatKey = false;
			this.btnWash.Size = new System.Drawing.Size(216, 40);
			this.btnWash.TabIndex = 4;
			this.btnWash.Text = "Wash";
			this.btnWash.Transparent = false;
			this.btnWash.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.btnWash.Click += new System.EventHandler(this.btnWash_Click);
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
			this.label3.Location = new System.Drawing.Point(16, 8);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(100, 20);
			this.label3.TabIndex = 12;
			this.label3.Text = "Chemical";
			// 
			// pnlTests
			// 
			this.pnlTests.BackColor = System.Drawing.Color.PeachPuff;
			this.pnlTests.Controls.Add(this.label53);
			this.pnlTests.Controls.Add(this.sipNumUpDownSyringeTestIterations);
			this.pnlTests.Controls.Add(this.btnMeasureZTriggerEmptyPos);
			this.pnlTests.Controls.Add(this.btnGotoAllPositions);
			this.pnlTests.Controls.Add(this.label44);
			this.pnlTests.Controls.Add(this.label4);
			this.pnlTests.Location = new System.Drawing.Point(536, 208);
			this.pnlTests.Name = "pnlTests";
			this.pnlTests.Size = new System.Drawing.Size(240, 288);
			this.pnlTests.TabIndex = 0;
			// 
			// label53
			// 
			this.label53.Font = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold);
			this.label53.Location = new System.Drawing.Point(120, 80);
			this.label53.Name = "label53";
			this.label53.Size = new System.Drawing.Size(80, 16);
			this.label53.TabIndex = 0;
			this.label53.Text = "Iterations";
			// 
			// sipNumUpDownSyringeTestIterations
			// 
			this.sipNumUpDownSyringeTestIterations.BackColor = System.Drawing.Color.PeachPuff;
			this.sipNumUpDownSyringeTestIterations.Location = new System.Drawing.Point(112, 104);
			this.sipNumUpDownSyringeTestIterations.Maximum = 100;
			this.sipNumUpDownSyringeTestIterations.MaxLength = 32767;
			this.sipNumUpDownSyringeTestIterations.Minimum = 1;
			this.sipNumUpDownSyringeTestIterations.Name = "sipNumUpDownSyringeTestIterations";
			this.sipNumUpDownSyringeTestIterations.NextControl = null;
			this.sipNumUpDownSyringeTestIterations.ReadOnly = false;
			this.sipNumUpDownSyringeTestIterations.RollOver = false;
			this.sipNumUpDownSyringeTestIterations.Size = new System.Drawing.Size(120, 72);
			this.sipNumUpDownSyringeTestIterations.TabIndex = 10;
			this.sipNumUpDownSyringeTestIterations.Text = "sipNumUpDown1";
			this.sipNumUpDownSyringeTestIterations.UseBitmap = true;
			this.sipNumUpDownSyringeTestIterations.Value = 1D;
			// 
			// btnMeasureZTriggerEmptyPos
			// 
			this.btnMeasureZTriggerEmptyPos.BackColor = System.Drawing.Color.CadetBlue;
			this.btnMeasureZTriggerEmptyPos.BackColorControl = null;
			this.btnMeasureZTriggerEmptyPos.Blink = 0;
			this.btnMeasureZTriggerEmptyPos.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.btnMeasureZTriggerEmptyPos.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnMeasureZTriggerEmptyPos.LastControl = null;
			this.btnMeasureZTriggerEmptyPos.Location = new System.Drawing.Point(8, 240);
			this.btnMeasureZTriggerEmptyPos.MultipleLines = false;
			this.btnMeasureZTriggerEmptyPos.Name = "btnMeasureZTriggerEmptyPos";
			this.btnMeasureZTriggerEmptyPos.NextControl = null;
			this.btnMeasureZTriggerEmptyPos.NormalImage = null;
			this.btnMeasureZTriggerEmptyPos.PressedImage = null;
			this.btnMeasureZTriggerEmptyPos.RepeatKey = false;
			this.btnMeasureZTriggerEmptyPos.Size = new System.Drawing.Size(216, 32);
			this.btnMeasureZTriggerEmptyPos.TabIndex = 2;
			this.btnMeasureZTriggerEmptyPos.Text = "MeasureZTriggerEmptyPos";
			this.btnMeasureZTriggerEmptyPos.Transparent = false;
			this.btnMeasureZTriggerEmptyPos.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.btnMeasureZTriggerEmptyPos.Click += new System.EventHandler(this.btnMeasureZTriggerEmptyPos_Click);
			// 
			// btnGotoAllPositions
			// 
			this.btnGotoAllPositions.BackColor = System.Drawing.Color.CadetBlue;
			this.btnGotoAllPositions.BackColorControl = null;
			this.btnGotoAllPositions.Blink = 0;
			this.btnGotoAllPositions.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.btnGotoAllPositions.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.btnGotoAllPositions.LastControl = null;
			this.btnGotoAllPositions.Location = new System.Drawing.Point(8, 184);
			this.btnGotoAllPositions.MultipleLines = false;
			this.btnGotoAllPositions.Name = "btnGotoAllPositions";
			this.btnGotoAllPositions.NextControl = null;
			this.btnGotoAllPositions.NormalImage = null;
			this.btnGotoAllPositions.PressedImage = null;
			this.btnGotoAllPositions.RepeatKey = false;
			this.btnGotoAllPositions.Size = new System.Drawing.Size(216, 40);
			this.btnGotoAllPositions.TabIndex = 3;
			this.btnGotoAllPositions.Text = "Go to all positions";
			this.btnGotoAllPositions.Transparent = false;
			this.btnGotoAllPositions.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.btnGotoAllPositions.Click += new System.EventHandler(this.btnGotoAllPositions_Click);
			// 
			// label44
			// 
			this.label44.Font = new System.Drawing.Font("Arial", 8.25F);
			this.label44.Location = new System.Drawing.Point(16, 24);
			this.label44.Name = "label44";
			this.label44.Size = new System.Drawing.Size(208, 72);
			this.label44.TabIndex = 11;
			this.label44.Text = "Note: All vials have to be reinserted after start-up in order to be included in \"G" +
				"o to all positions\". Please remember that the reagents will be contaminated.";
			// 
			// label4
			// 
			this.label4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
			this.label4.Location = new System.Drawing.Point(8, 8);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(100, 20);
			this.label4.TabIndex = 12;
			this.label4.Text = "Tests";
			// 
			// FormService
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.BackColor = System.Drawing.Color.DarkGray;
			this.ClientSize = new System.Drawing.Size(800, 536);
			this.ControlBox = false;
			this.Controls.Add(this.pnlTests);
			this.Controls.Add(this.pnlChemical);
			this.Controls.Add(this.pnlMechanical);
			this.Controls.Add(this.pnlDatabase);
			this.Controls.Add(this.pnlSensors);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormService";
			this.Text = "FormService";
			this.Load += new System.EventHandler(this.FormService_Load);
			this.LocationChanged += new System.EventHandler(this.FormService_LocationChanged);
			this.pnlSensors.ResumeLayout(false);
			this.pnlDatabase.ResumeLayout(false);
			this.pnlMechanical.ResumeLayout(false);
			this.pnlChemical.ResumeLayout(false);
			this.pnlTests.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		
		/// <summary>
		/// Raised by the model. Each panel takes its Enabled value from the first entry of
		/// theModel.enabledServiceGroups, so the five groups switch on and off together.
		/// </summary>
		private void UpdateEnabledServiceGroups()
		{
			pnlMechanical.Enabled = theModel.enabledServiceGroups[0];
			pnlSensors.Enabled = theModel.enabledServiceGroups[0];
			pnlDatabase.Enabled = theModel.enabledServiceGroups[0];
			pnlChemical.Enabled = theModel.enabledServiceGroups[0];
            pnlTests.Enabled = theModel.enabledServiceGroups[0];
		}
		/// <summary>
		/// Steps a three-stage cycle keyed on the button caption. From "Replace Syringes", a
		/// successful ReplaceSyringes(false, false) clears adjustSyringesOnly and shows "End
		/// Replace Syringes". The next press calls ReplaceSyringes(true, false) and shows "End
		/// Adjust Syringes". A further press makes the same call and returns to "Replace Syringes".
		/// </summary>
		private void ReplaceSyringes_Step()
		{
			// The button is disabled before the request, and only DisplayRunInfo enables it again.
			// If a call returns false, the caption stays the same and the button stays disabled
			// until run info arrives.
			btnReplaceSyringes.Enabled = false;

			if (btnReplaceSyringes.Text == "End Adjust Syringes")
			{	if (theIViewController.ReplaceSyringes(true, false)) btnReplaceSyringes.Text = "Replace Syringes";
			}
			else if (btnReplaceSyringes.Text == "End Replace Syringes")
			{
				if (theIViewController.ReplaceSyringes(true, false)) btnReplaceSyringes.Text = "End Adjust Syringes";
			}
			else
			{
                if (theIViewController.ReplaceSyringes(false, false))
                {
                    theModel.adjustSyringesOnly = false;
                    btnReplaceSyringes.Text = "End Replace Syringes";
                }
			}
		}

		#region Public Methods
		/// <summary>
		/// Only ReplaceSyringeRI updates are handled; other RunInfo types, and states not listed in
		/// the switch, leave the button as it is.
		/// </summary>
		internal void DisplayRunInfo(RunInfo theRunInfo)
		{
			if (theRunInfo is ReplaceSyringeRI)
			{
				ReplaceSyringeRI theRI = (ReplaceSyringeRI)theRunInfo;

				// While the work package moves, the button stays disabled. While it waits for the
				// user to replace or adjust the syringes, it is enabled only outside adjust-only
				// mode. After completion it is always enabled.
				switch (theRI.State)
				{
					case ReplaceSyringeRI.ReplacementState.wpsPreparingReplace:
					case ReplaceSyringeRI.ReplacementState.wpsPreparingAdjust:
					case ReplaceSyringeRI.ReplacementState.wpsEnding:
						btnReplaceSyringes.Enabled = false;
						break;
					case ReplaceSyringeRI.ReplacementState.wpsReplace:
					case ReplaceSyringeRI.ReplacementState.wpsAdjust:
						btnReplaceSyringes.Enabled = true && !theModel.adjustSyringesOnly;
						break;
					case ReplaceSyringeRI.ReplacementState.wpsReplacementCompleted:
						btnReplaceSyringes.Enabled = true;
						break;
				}
			}
		}

		/// <summary>
		/// Reads the sensor word once and shows one line per entry in a modal box. The item numbers
		/// are display order, not bit numbers: item 1 reports bit 5 and item 6 reports bit 0. Items
		/// 8 to 15 are fixed text with no bit behind them.
		/// </summary>
		internal void DisplayCurrentSensorStatus()
		{
			uint lSensors = theIViewController.GetSensors();

			StringBuilder lSB = new StringBuilder();

			lSB.Append("1. Rack Not OK = ");
			lSB.Append(((lSensors & RACK_NOT_OK_PATTERN) != 0).ToString() + "\r\n");
			lSB.Append("2. Motor X Home = ");
			lSB.Append(((lSensors & X_HOME_POSITION_PATTERN) != 0).ToString() + "\r\n");
			lSB.Append("3. Cannula Sensor = ");
			lSB.Append(((lSensors & CANNULA_SENSOR_PATTERN) != 0).ToString() + "\r\n");
			lSB.Append("4. Motor Z Top = ");
			lSB.Append(((lSensors & Z_TOP_POSITION_PATTERN) != 0).ToString() + "\r\n");
			lSB.Append("5. Reagent Rack = ");
			lSB.Append(((lSensors & RACK_POSITION_SENSOR_PATTERN) != 0).ToString() + "\r\n");
			lSB.Append("6. Hatch home position = ");
			lSB.Append(((lSensors & VIAL_HOME_POSITION_PATTERN) != 0).ToString() + "\r\n");
			lSB.Append("7. Reagent home position = ");
			lSB.Append(((lSensors & REAGENT_HOME_POSITION_PATTERN) != 0).ToString() + "\r\n");
			lSB.Append("8." +  "\r\n");
			lSB.Append("9." +  "\r\n");
			lSB.Append("10."+  "\r\n");
			lSB.Append("11."+  "\r\n");
			lSB.Append("12. Not used"+  "\r\n");
			lSB.Append("13. Not used"+  "\r\n");
			lSB.Append("14. Not used"+  "\r\n");
			lSB.Append("15. Not used"+  "\r\n");
			lSB.Append("16. Syringe empty = ");
			lSB.Append(((lSensors & SYRINGE_HOME_POSITION_PATTERN) != 0).ToString() + "\r\n");
			lSB.Append("17. Waste Bottle = ");
			lSB.Append(((lSensors & WASTE_BOTTLE_PATTERN) != 0).ToString() + "\r\n");
			lSB.Append("18. Wash Bottle = ");
			lSB.Append(((lSensors & WASH_BOTTLE_PATTERN) != 0).ToString() + "\r\n");
			lSB.Append("19. Wash/waste handle sensor = ");
			lSB.Append(((lSensors & WASH_WASTE_DOOR_SENSOR_PATTERN) != 0).ToString() + "\r\n");
			lSB.Append("20. Wash Home Position = ");
			lSB.Append(((lSensors & WASH_HOME_POSITION_PATTERN) != 0).ToString() + "\r\n");
			lSB.Append("21. Wash bottle empty = ");
			lSB.Append(((lSensors & WASH_EMPTY_PATTERN) != 0).ToString() + "\r\n");
			lSB.Append("22. Waste Full= ");
			lSB.Append(((lSensors & WASTE_FULL_PATTERN) != 0).ToString() + "\r\n");
			lSB.Append("23. Wash bin empty= ");
			lSB.Append(((lSensors & WASHBIN_EMPTY_PATTERN) != 0).ToString() + "\r\n");
			lSB.Append("24. Unused 1 = ");
			lSB.Append(((lSensors & UNUSED1_PATTERN) != 0).ToString() + "\r\n");
			lSB.Append("25. Unused 2 = ");
			lSB.Append(((lSensors & UNUSED2_PATTERN) != 0).ToString() + "\r\n");
			
			MessageBox.Show(lSB.ToString(), "Binary In");
		}
		#endregion

		#region GUI Event handlers
			
		/// <summary>
		/// Only flips the flag and the caption; tmrCheck_Tick does the polling. Stopping also
		/// resets the status label, because the last bit string would otherwise stay on screen.
		/// </summary>
		private void btnStartStopSensorCheck_Click(object sender, EventArgs e)
		{
			SensorCheckActive = !SensorCheckActive;
			if (SensorCheckActive)
				btnStartStopSensorCheck.Text = "Stop Sensor Scanning";
			else
			{
				btnStartStopSensorCheck.Text = "Start Sensor Scanning";
				lblSensorStatus.Text = TXT_NO_SENSOR_SCANNING_ACTIVE;
			}
		}

		private void btnRemoveAllPatientData_Click(object sender, System.EventArgs e)
		{
			// Only an explicit Yes deletes; No and Cancel do nothing.
			if ((MILEDEX.Common.FormYesNo.ShowDialog("Do you want to remove all patient data?", MessageBoxButtons.YesNoCancel) == DialogResult.Yes))
                theIViewController.RemoveAllPatientData();
		}

		/// <summary>
		/// The toggle is passed to ChangeNeedle together with the rack code currently entered in
		/// the model, and the caption follows the new state.
		/// </summary>
		private void btnChangeCannula_Click(object sender, System.EventArgs e)
		{
			isChangingNeedle = !isChangingNeedle;
            theIViewController.ChangeNeedle(isChangingNeedle, theModel.CurrentlyEnteredRackCode);
			if (isChangingNeedle)
				btnChangeCannula.Text = "End Replace Cannula";
			else
				btnChangeCannula.Text = "Replace Cannula";
		}
		private void btnReplaceSyringes_Click(object sender, System.EventArgs e)
		{
			ReplaceSyringes_Step();
		}
		
		/// <summary>
		/// Sending Data to USB or SD card when the button is pressed.
		/// </summary>
		private void btnExportDBToSD_Click(object sender, System.EventArgs e)
		{
			try
			{
				// A status form that is still set means an export is already running, so a second
				// press is ignored.
				if (theModel.theFormStatus != null) return;

				DateTime now = DateTime.Now;
				// The date and time parts are not zero-padded. For example, month 3, day 7, hour 9
				// gives "-3-7_9_" in the name.
				string filename = string.Format("DBExport_{0}-{1}-{2}_{3}_{4}_{5}.txt", now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);
				string aFileName;
				// Determine if media is present:
				if (Directory.Exists(CommonConstants.USB_STORE))
				{
					aFileName = Path.Combine(CommonConstants.USB_STORE, filename);
					theModel.mediaString = "USB memory";
				}
				else
				{
					aFileName = Path.Combine(@"C:\PELNOVIK\SDMEMORY\", filename);
					theModel.mediaString = "SD-card";
				}			
				if (FormYesNo.ShowDialog(String.Format("Do you want to export the database to the {0} (text file, {1}, with xml-format)?", theModel.mediaString, aFileName), MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
					return;

				// The writer is stored on the model before the status form opens and before
				// StartSendDatabaseToSD runs. A CreateText failure skips both and lands in the
				// catch.
				lock (this)
				{
					theModel.swSaveDbToSdCard = System.IO.File.CreateText(aFileName);
				}
				// The status form's cancel button is wired to the model's
				// SendDatabaseToServerCancel.
				theModel.theFormStatus = new FormStatus(0,new EventHandler(theModel.SendDatabaseToServerCancel));
				theModel.theFormStatus.Show();
				theModel.theFormStatus.Text = "Submitting Result";
				theModel.theFormStatus.Update();
				theModel.StartSendDatabaseToSD();
			}
			catch
			{
				// Any exception in the sequence, including a missing or read-only medium, ends
				// with this single message.
				FormYesNo.ShowDialog("Failed. Check that you have inserted a writeable media.");
			}
		}

		private void btnWash_Click(object sender, System.EventArgs e)
		{
			theIViewController.RequestWash(false);
		}

		private void cbtnViewCurves_Click(object sender, EventArgs e)
		{
			FormServiceGraph lForm = new FormServiceGraph(theIViewController);
			lForm.Show();
		}

		private void btnWash10_Click(object sender, System.EventArgs e)
		{
			theIViewController.RequestWash(TEN_WASHES, false);
		}

		/// <summary>
		/// Running work packages are aborted and manual control is switched on before the
		/// manual-control window is shown.
		/// </summary>
		private void btnManualControlStartStop_Click(object sender, EventArgs e)
		{
			theIViewController.AbortRunningWorkPackages();
			theIViewController.ManualControl(true);
			if (frmManualControl == null)
			{
				// The model is given the new form through FormCreated in the same way as this form
				// in the constructor.
				frmManualControl = new FormManualControl(this);
				theModel.FormCreated(frmManualControl);
				frmManualControl.theIViewController = theIViewController;
			}
			frmManualControl.Show();
		}

		private void btnGotoAllPositions_Click(object sender, EventArgs e)
		{
			// The iteration control is limited to 1 to 100, and Convert.ToUInt32 rounds its double
			// value to a whole count.
			theIViewController.RunGotoAllPositions(Convert.ToUInt32(sipNumUpDownSyringeTestIterations.Value));
		}

		private void btnMeasureZTriggerEmptyPos_Click(object sender, EventArgs e)
		{
			theIViewController.MeasureZTriggerEmptyPos();
		} 
		#endregion

		/// <summary>
		/// Collects calibration lines into a list and, when doPrint is true, sends matching lines
		/// to the model's printer. It returns null when there is no cassette code and no
		/// calibration status has an analyte code, and also when any exception occurs.
		/// </summary>
		private ArrayList PrintCalibrationData(bool doPrint)
		{
			try
			{
				ArrayList lresultArrayList = new ArrayList();

				bool lIsProductionCalibration = false;
				bool haveCalibrationData = false;

                // Any status entry with an analyte code counts as calibration data.
                ArrayList calibStatus = theIViewController.GetCalibrationStatus(out lIsProductionCalibration);
				for (int i = 0; i < calibStatus.Count; i++)
				{
					if (((CalibrationStatus)calibStatus[i]).AnalyteCode != null)
					{
						haveCalibrationData = true;
						break;
					}
				}
                string lCassette = theIViewController.CurrentReagentSetCode();
				// A non-empty cassette code forces the report even when the status list had no
				// analyte codes. With no code but existing data, the cassette is reported as
				// "Custom".
				if (lCassette != null && lCassette.Length > 0)
				{
					if (doPrint) Model_ServiceGUI.thePrinter.SelectFont(FontSize.Normal);
					lresultArrayList.Add("Calibrations:");
					if (doPrint) Model_ServiceGUI.thePrinter.PrintLine("Calibrations:");
					if (doPrint) Model_ServiceGUI.thePrinter.SelectFont(FontSize.Small);
					// The code is regrouped as three blocks of three, for example "123456789"
					// becomes "123 456 789". A code shorter than nine characters throws, and the
					// method then returns null.
					lCassette = lCassette.Substring(0, 3) + " " + lCassette.Substring(3, 3) + " " + lCassette.Substring(6, 3);
					lresultArrayList.Add(string.Format("Reagent Cassette: {0}", lCassette));
					if (doPrint) Model_ServiceGUI.thePrinter.PrintLine(string.Format("Reagent Cassette: {0}", lCassette));
					haveCalibrationData = true;
				}
				else if (haveCalibrationData)
				{
					if (doPrint) Model_ServiceGUI.thePrinter.SelectFont(FontSize.Normal);
					lresultArrayList.Add("Calibrations:");
					if (doPrint) Model_ServiceGUI.thePrinter.PrintLine("Calibrations:");
					if (doPrint) Model_ServiceGUI.thePrinter.SelectFont(FontSize.Small);
					string showLot = "Custom";
					lresultArrayList.Add(string.Format("Reagent Cassette: {0}", showLot));
					if (doPrint) Model_ServiceGUI.thePrinter.PrintLine(string.Format("Reagent Cassette: {0}", showLot));
				}
				
				if (haveCalibrationData)
				{
					string[] allAnalyteCodes = theIViewController.GetAllAnalyteCodes();
					foreach (string testAnalyteCode in allAnalyteCodes)
					{
						double[] lMMolValue = null;
						double[] lCounts = null, lCountsSigma = null;
						DateTime[] lTimes = null;
						bool[] lOnlineCalib = null;
						CalibrationOutcome[] lCalibSuccess = null;
						int lBlank;
						int lBlankInterval;

						lBlank = 0; lBlankInterval = 0;
						theIViewController.GetCalibrationFactors(testAnalyteCode, out lMMolValue, out lCounts, out lCountsSigma, out lTimes, out lOnlineCalib, out lCalibSuccess, out lBlank, out lBlankInterval);

						// Analytes with no calibration values, no blank count and no interval
						// count are skipped entirely.
						if (lMMolValue.Length + lBlank + lBlankInterval > 0)
						{
							double lMean = 0;
							double lSumSquared = 0;

							int lValidCalibs = 0;
							int lFailedCalibrations = 0;

							lresultArrayList.Add("_______________________________");
							string lResult = string.Format("Analyte: {0}", testAnalyteCode);
							lresultArrayList.Add(lResult);
							if (doPrint) Model_ServiceGUI.thePrinter.PrintLine("________________________________");
							if (doPrint) Model_ServiceGUI.thePrinter.PrintLine(string.Format("Analyte: {0}", testAnalyteCode));

							if (lMMolValue.Length > 0)
							{
								string lastDate = "";
								string currentDate = "";
								string fType;//the letter indicating the bottle type
								string[] bottlePos = new string[2] { "A", "B" };

								// The inner loop runs once for "A" and once for "B". Each
								// calibration entry is therefore listed twice with its position
								// letter, and lValidCalibs and lFailedCalibrations, together with
								// the sums, count each entry twice.
								foreach (string chamP in bottlePos)
								{
									for (int i = 0; i < lMMolValue.Length; i++)
									{
										fType = "Y";
										currentDate = lTimes[i].ToString("yy-MM-dd");
										// A date header is written only when the day changes.
										// lastDate is not reset between the A and B passes, so B
										// starts with a header only if its first day differs from
										// A's last.
										if (currentDate != lastDate)
										{
											lastDate = currentDate;
											lresultArrayList.Add(currentDate + ":");
											if (doPrint) Model_ServiceGUI.thePrinter.PrintLine(currentDate + ":");
										}
										// Entries default to "Y", and online calibrations are
										// marked "T".
										if (lOnlineCalib[i]){
											fType = "T";
										}
										// make string of data for this lot:
										lResult = string.Format(
											"{0} {1} {2,3:f3}        {3}  {4}  {5}", 
											lTimes[i].ToString("HH:mm"), 
											fType,
											lMMolValue[i],
											chamP,
											(int)(lCounts[i] + 0.5),//Count
											(int)(lCountsSigma[i] + 0.5)//Err
											);

										//Outcome codes
										if (lCalibSuccess[i] == CalibrationOutcome.Approved)
										{
											lMean += lMMolValue[i];
											lSumSquared += lMMolValue[i] * lMMolValue[i];
											lValidCalibs++;
											lresultArrayList.Add("  " + lResult);
											if (doPrint) Model_ServiceGUI.thePrinter.PrintLine(lResult);
										}
										else
										{
											lFailedCalibrations++;
											lresultArrayList.Add("  " + lResult + string.Format(" {0}", lCalibSuccess[i].ToString()));
											// For a failed entry, the list gets the full row plus
											// the outcome name, while the printer gets only the
											// outcome name.
											if (doPrint) Model_ServiceGUI.thePrinter.PrintLine(string.Format(" {0}", lCalibSuccess[i].ToString()));
										}
									}
								}
								// Worked example: approved values 2 and 4 give lMean 6,
								// lSumSquared 20 and n 2, so the average is 3. The deviation is
								// sqrt((2*20 - 36)/2/1) ≈ 1.414, which is about 47.14% of the
								// average. With no approved entries, 0/0 makes the average NaN.
								double lAv = lMean / (double)lValidCalibs;
								double sd;
								// This is the sample standard deviation computed from running
								// sums. Fewer than two approved values give 0.
								if(lValidCalibs >= 2)
									sd = System.Math.Sqrt((lValidCalibs * lSumSquared - lMean * lMean) / lValidCalibs / (lValidCalibs - 1));
								else
									sd = 0.0;

								//Calculation of percentage Sigma:
								sd = sd / lAv * 100;
								lResult = string.Format("Av. = {0,1:f3}, StDev% = {1,1:f2}%", lAv, sd);
								lresultArrayList.Add("");
								lresultArrayList.Add(lResult);
								lresultArrayList.Add("");
								if (doPrint) Model_ServiceGUI.thePrinter.PrintLine("");
								if (doPrint) Model_ServiceGUI.thePrinter.PrintLine(lResult);
								if (doPrint) Model_ServiceGUI.thePrinter.PrintLine("");

							}
							// Reports the blank count, the interval count, the approved count and
							// the number of stored values.
							lResult = string.Format("BL: {0}, CI: {1}, CL: {2} ({3})", lBlank, lBlankInterval, lValidCalibs, lMMolValue.Length);
							lresultArrayList.Add(lResult);
							if (doPrint) Model_ServiceGUI.thePrinter.PrintLine(lResult);

							// lCIFails subtracts twice the approved count from the interval count,
							// and lBLFails adds the failures to the blank count minus the stored
							// values. A zero blank or interval count makes the matching percentage
							// non-finite, since the division is done in double.
							double lCIFails = lBlankInterval - (2 * lValidCalibs);
							double lBLFails = lBlank - lMMolValue.Length + lFailedCalibrations;
							lResult = string.Format("BB: {0} ({1,4:f2}%), BCI: {2} ({3,4:f2}%)", lBLFails, 100.0 * lBLFails / lBlank, lCIFails, 100.0 * lCIFails / lBlankInterval);
							lresultArrayList.Add(lResult);
							lresultArrayList.Add("");
							if (doPrint) Model_ServiceGUI.thePrinter.PrintLine(lResult);
							if (doPrint) Model_ServiceGUI.thePrinter.PrintLine("");
						}
					}
					// Six empty lines are sent to the printer after the closing rule.
					lresultArrayList.Add("_______________________________");
					if (doPrint) Model_ServiceGUI.thePrinter.PrintLine("_______________________________");
					if (doPrint) Model_ServiceGUI.thePrinter.PrintLine("");
					if (doPrint) Model_ServiceGUI.thePrinter.PrintLine("");
					if (doPrint) Model_ServiceGUI.thePrinter.PrintLine("");
					if (doPrint) Model_ServiceGUI.thePrinter.PrintLine("");
					if (doPrint) Model_ServiceGUI.thePrinter.PrintLine("");
					if (doPrint) Model_ServiceGUI.thePrinter.PrintLine("");
					lresultArrayList.Add("");
					lresultArrayList.Add("");
					return lresultArrayList;
				}
			}
			catch
			{ }
			return null;
		}

		/// <summary>
		/// Builds the report without printing, writes it to a fixed file headed by the serial
		/// number and the current day, and then calls theModel.ViewLogFile. A null report leaves
		/// only the header. Write errors are swallowed, and the view call runs either way.
		/// </summary>
		private void btnGetCalibrationFactors_Click(object sender, EventArgs e)
		{
			ArrayList result = PrintCalibrationData(false);
			string lFilename = "Calibrations.txt";
			lFilename = System.IO.Path.Combine(@"C:\PELNOVIK\MCU\", lFilename);
			System.IO.TextWriter lw = null;
			try
			{
				lw = System.IO.File.CreateText(lFilename);
				lw.WriteLine(string.Format("Calibrations for {0} at {1:yyyy-MM-dd}", theIViewController.GetSerialNo(), DateTime.Now));
				if (result != null)
				{
					foreach (object obj in result)
					{
						lw.WriteLine(obj.ToString());
					}
				}
				lw.Close();
			}
			catch
			{
			}
			theModel.ViewLogFile(7);
		}

		/// <summary>
		/// Does two jobs. While scanning is active it shows the sensor word as bits. On every tick,
		/// active or not, it clears entries at the USB and SD paths.
		/// </summary>
		private void tmrCheck_Tick(object sender, EventArgs e)
		{
			if (SensorCheckActive)
			{
				uint lSensors = theIViewController.GetSensors();
				StringBuilder lSB = new StringBuilder();
				bool firstbit = (lSensors & 1) != 0;
				// Bits 0 and 5 are swapped before display. The mask RACK_NOT_OK_PATTERN+1 is 33,
				// so the AND clears both bits, and each is then set from the other's saved value.
				// Example: a word of 1 (only bit 0) becomes 32 (only bit 5).
				bool lastbit = (lSensors & RACK_NOT_OK_PATTERN) != 0;
				lSensors = lSensors & (~(uint)(RACK_NOT_OK_PATTERN+1));
				if (firstbit) lSensors += RACK_NOT_OK_PATTERN;
				if (lastbit) lSensors += 1;
				// Character i is bit i, so the leftmost digit is bit 0, and a space follows every
				// fourth digit. With only bit 5 set, the label starts with "0000 0100".
				for (int i = 0; i < 32; i++)
				{
					if ((lSensors & 1 << i) > 0)
						lSB.Append("1");
					else
						lSB.Append("0");
					if (i % 4 == 3)
						lSB.Append(" ");
				}
				lblSensorStatus.Text = lSB.ToString().Trim();
			}

			// A plain file sitting at either store path is deleted.
			if (File.Exists(CommonConstants.USB_STORE))
			{
				File.Delete(CommonConstants.USB_STORE);
			}
			if (File.Exists(@"C:\PELNOVIK\SDMEMORY\"))
			{
				File.Delete(@"C:\PELNOVIK\SDMEMORY\");
			}
			if (Directory.Exists(CommonConstants.USB_STORE))
			{
				DirectoryInfo di = new DirectoryInfo(CommonConstants.USB_STORE);
				// Only a directory whose attributes are exactly Directory is removed.
				// Directory.Delete without recursion succeeds only on an empty directory, and any
				// failure is swallowed.
				if (!di.Attributes.Equals(FileAttributes.Directory | FileAttributes.Temporary))
				{
					if (di.Attributes.Equals(FileAttributes.Directory))
					{
						try
						{
							Directory.Delete(CommonConstants.USB_STORE);
						}
						catch {	}
					}
				}
			}
			if (Directory.Exists(@"C:\PELNOVIK\SDMEMORY\"))
			{
				DirectoryInfo di = new DirectoryInfo(@"C:\PELNOVIK\SDMEMORY\");
				if (!di.Attributes.Equals(FileAttributes.Directory | FileAttributes.Temporary))
				{
					if (di.Attributes.Equals(FileAttributes.Directory))
					{
						try
						{
							Directory.Delete(@"C:\PELNOVIK\SDMEMORY\");
							// Shown only after the SD directory was actually removed.
							FormYesNo.ShowDialog(String.Format("Please re-insert SD-card"));
							
						}
						catch { }
					}
				}
			}
		}
		
		/// <summary>
		/// Each override box passes its checked state straight to OverrideSensor for one sensor, on
		/// every change.
		/// </summary>
		private void cbWasteBottlePresentSensor_CheckStateChanged(object sender, EventArgs e)
		{
			theIViewController.OverrideSensor(SensorEnum.WasteBottle, cbWasteBottlePresentSensor.Checked);
		}

		private void cbWasteFullSensor_CheckStateChanged(object sender, EventArgs e)
		{
			theIViewController.OverrideSensor(SensorEnum.WasteFull, cbWasteFullSensor.Checked);
		}

		private void cbWashEmpty_CheckStateChanged(object sender, EventArgs e)
		{
			theIViewController.OverrideSensor(SensorEnum.WashEmpty, cbWashEmpty.Checked);
		}

		private void cbHandle_CheckStateChanged(object sender, EventArgs e)
		{
			theIViewController.OverrideSensor(SensorEnum.WashWasteDoor, cbHandle.Checked);
		}

		private void cbWashBottlePresentSensor_CheckStateChanged(object sender, EventArgs e)
		{
			theIViewController.OverrideSensor(SensorEnum.WashBottle, cbWashBottlePresentSensor.Checked);
		}

		private void btnDisplayValues_Click(object sender, EventArgs e)
		{
			DisplayCurrentSensorStatus();
		}

		private void FormService_Load(object sender, EventArgs e)
		{
			lblSensorStatus.Text = TXT_NO_SENSOR_SCANNING_ACTIVE;

			UpdateEnabledServiceGroups();
            btnMeasureZTriggerEmptyPos.Visible = false;
		}

		/// <summary>
		/// The control value is minutes in the range 1 to 360, for example 90 becomes 1 hour 30
		/// minutes. Errors from the controller are swallowed.
		/// </summary>
		private void sipNumUpDownCalibrationInterval_ValueChanged(object sender, EventArgs e)
        {
			try
			{
				theIViewController.SetTemporaryCalibrationInterval(new TimeSpan(0, (int)sipNumUpDownCalibrationInterval.Value, 0));
			}
			catch { }
		}

		private void btnEmptyWashBin_Click(object sender, System.EventArgs e)
		{
			theIViewController.RequestEmptyWashBin();
		}

		/// <summary>
		/// Keeps the form pinned at (0, 32). Any move is undone, and the comparison skips setting
		/// the location when it is already there.
		/// </summary>
		private void FormService_LocationChanged(object sender, EventArgs e)
		{
			Point lNewPoint = new Point(0, 32);
			if (this.Location != lNewPoint)
				this.Location = lNewPoint;
		}

		/// <summary>
		/// Highlights the control that has focus and opens the on-screen keyboard. Leave restores
		/// the window colour and closes the keyboard.
		/// </summary>
		private void sipNumUpDown_Enter(object sender, EventArgs e)
		{
			((SIPNumUpDown)sender).BackColor = Color.Yellow;
			MILEDEX.OSAccess.OS_Access.StartOsk();
		}

		private void sipNumUpDown_Leave(object sender, EventArgs e)
		{
			((SIPNumUpDown)sender).BackColor = SystemColors.Window;
			MILEDEX.OSAccess.OS_Access.StopOsk();
		}

		/// <summary>
		/// Reopens the keyboard on a click, even when the control already has focus.
		/// </summary>
		private void sipNumUpDown_Click(object sender, EventArgs e)
		{
			MILEDEX.OSAccess.OS_Access.StartOsk();
		}
	}
}
