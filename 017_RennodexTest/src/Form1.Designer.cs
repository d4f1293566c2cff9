using System;
using System.Diagnostics;
using System.Drawing;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using MILEDEX.AdapterLibrary;
using MILEDEX.Commands;
using MILEDEX.Common;
using MILEDEX.Printer.XE_50;
using MILEDEX.WinCEControls;
using RennodexAdapter;
using TalnoVex;
using Timer = System.Windows.Forms.Timer;

namespace RennodexTest
{
	/// <summary>
	/// The fields, constructor and Dispose of Form1 (InitializeComponent is in Form1.cs), and the UI
	/// updates that the worker threads invoke through the delegates of Form1.Delegates.cs.
	/// </summary>
	public partial class Form1 : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private Panel panel1, panel5, panel2, panel3, panelCannula, panelX, panel7, panelPipettingPump, panel9,
			panelRinsePump, panel12, panel13, panel14, panel15, panelRecordMacro, panel4, panelSetXZGear;
		private Label labelWavelength, label4, label2, label3, label6, label5, label8, label7, label10, label9,
			lblSyringePosition, label11, label12, label13, label15, label16, label17, labelSensorStatus, labelLCDBacklight,
			label1, label18, label19, lblCycles, label14, label20, label21, label23, lblXZGear, labelTestStatus,
			labelTestIteration, labelTestError;
		private RadioButton rbUV, rbVIS, rbBlack, rbMix, rbAnalysis, rbLoad, rbVialLock, rbVialAnalysis, rbVialLoad;
		private Button btnReagentHome, buttonReagentSetIdle, buttonStatusReagentRack, buttonRennodexMix, buttonMix,
			btnVialRackHome, buttonVialSetIdle, button1, buttonVialRackSpeed, buttonZSetIdle, buttonZSpeedRamp,
			btnMoteToSensor, btnStatusZ, btnMoveZToHome, btnMoveZTo, buttonXSetIdle, buttonXSpeedRamp,
			buttonMoveToDefinedPosition, btnStatusX, btnMoveXToHome, btnMoveXTo, btnGoToCalibrator, btnGoToReagent,
			btnGoToVial, buttonWasteSpeed, btnFlush, buttonPipettingSetIdle, buttonStatusSyringePump, buttonSyrSpeedRamp,
			btnEmptySyringe, btnDispense, btnAspirate, btnGetReading, btnStartReading, buttonGoToWashBin, buttonGetBinaryIn,
			buttonGetVersion, buttonWashIdle, buttonWashPumpStatus, buttonWashSpeedRamp, buttonEmptyWash, buttonDispenseWash,
			buttonAspirateWash, buttonGetAnalogSignal, buttonInitialize, buttonCalibrate, buttonReset, buttonSemkoTest,
			buttonPrint, buttonLCDLighter, buttonLCDDarker, buttonLogAD, buttonPlayMacro, buttonRecordMacro, buttonRS232Test,
			buttonResetPrinter, buttonResetRTS, btnSetRemoteHost, btnNoise, btnShowTestImage, btnSetXZGear, btnDevelopmentForm;
		private NumericUpDown numericUpDownZmm, numericUpDownXmm, numericUpDownGoToReagent, numericUpDownGoToVial,
			numericUpDownFlushVolume, numericUpDownAnalysisPump, numericUpDownSampleFactor, numericUpDownWashPumpVolume,
			numericUpDownReagentLoadPosition, numericUpDownVialLoadPosition, numericUpDownMixPosition;
		private ComboBox comboBoxDefinedPosition, comboBoxSource;
		private CheckBox checkBoxWashValve, checkBoxAutoreadTemperature, checkBoxBinaryIn, checkBoxDTR, checkBoxRTS,
			checkBoxCTS, checkBoxDSR, cbTemperatureSerial;
		private Timer timer1;
		private TextBox tboxRemoteHost;
		private TransparentPanel transparentPanelReagentIndicators, transparentPanelVials;
		private ReagentVialStatus reagentVialStatus1, reagentVialStatus2, reagentVialStatus3, reagentVialStatus4,
			reagentVialStatus5, reagentVialStatus6, reagentVialStatus7, reagentVialStatus8;
		private VialStatus vialStatus9, vialStatus10, vialStatus11, vialStatus12, vialStatus13, vialStatus14, vialStatus15,
			vialStatus16, vialStatus8, vialStatus7, vialStatus6, vialStatus5, vialStatus4, vialStatus1, vialStatus2,
			vialStatus3;
		/// <summary>Sits in the "Fan" panel; each change of it sends the fan speed.</summary>
		private FanControl fanControl1;

		private static CoreAdapter CA;
		private static TcpDataDispatchCentral dc;
		private static Form1 theForm;
		private static bool recordingMacro;
		private PrintCommands printer;
		private SerialPort comm;
		private Thread threadXZMotor, threadVialsMotor, threadReagentRackMotor, threadSyrMotor, threadWashMotor,
			threadWashWasteMotor, threadDetectorSignal;
		private WashWasteMotor washWasteMotor = new WashWasteMotor();
		private FormSpeedRamp formSpeedRamp;
		internal FormR2S formR2S;
		private frmDevelopment formDevelopment;
		private VialDetector_FORSCUS theVialDetector;
		private bool isTesting, tryingToBreak;
		internal bool IsLogging;
		/// <summary>Volumes on this form are in tenths of a µL: microsteps per 0.1 µL of each syringe.</summary>
		private static double MotorFactorSyr = AspirateCommand.Factor_Pipettor_ul_To_uStep / 10;
		private static double MotorFactorWash = AspirateCommand.Factor_Wash_ul_To_uStep / 10;
		/// <summary>Rack positions in microsteps (the instrument's defaults); the mix position is entered in units of WashSyringeSize microsteps.</summary>
		private static uint VialLockPosition = 959476, VialAnalysisPosition = 997976, ReagentAnalysisPosition = 1125000, WashSyringeSize = 945;
		private bool XZGearOldType = true;
		private string RemoteHostString = "";
		private DateTime LastTimeForGoodRemoteHostString = DateTime.Now, LastTemperatureRequest, RS232DateTime;
		private string CommBuffer = "";
		private const string ATestString = "RennodexTest RS232\n";
		private Process OskProcess;
		/// <summary>Each recorded command is one XML document; a macro is split before each declaration.</summary>
		private const string XML_START_HEADER = "<?xml";
		private const string XML_START_HEADER_REGULAR_EXPRESSION = @"(?=<\?xml)";

		/// <summary>
		/// Starts the serial link to the instrument board (the port named in RENNODEXConfiguration.ini, as
		/// for the loader) and returns when the board has answered; Main closes it when the form has closed.
		/// </summary>
		private static void StartSerialLink()
		{
			new ThreadRS232();
			ReturnCode rc = ThreadRS232.Init(defaultBaudRate);
			if (rc != ReturnCode.NO_ERROR)
				MessageBox.Show("RS232 communication failed: " + rc);
			else
				while (!ThreadRS232.rs232ArduinoReady)
					Thread.Sleep(100);
		}

		public Form1(string[] args)
		{
			// The device's font is smaller than Mono's default: 20-pixel buttons show their text only with this size.
			Font = new Font(Font.FontFamily, 8F);
			InitializeComponent();
			fanControl1 = new FanControl { Location = new Point(0, 24) };
			fanControl1.ChangedFan += numericUpDownFan_ValueChanged;
			panel5.Controls.Add(fanControl1);
			formSpeedRamp = new FormSpeedRamp();
			new XZ(this); new Syringe(this); new WashSyringe(this); new RackMotor(this); new VialMotor(this);
			CA = new CoreAdapter();
			printer = new PrintCommands(2);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>Reads a motor's position and encoder back and shows them in the status line.</summary>
		public static void ReportPosition(Motors motor)
		{
			GetMotorPositionCommand c = new GetMotorPositionCommand();
			c.motor = motor;
			RunCommand(c);
			string s = string.Format("{0}: position = {1}, encoder = {2}", motor, c.Position, c.Encoder);
			theForm.BeginInvoke((MethodInvoker)delegate { theForm.labelTestStatus.Text = s; theForm.labelTestStatus.Visible = true; });
		}

		private void ReportWavelength(WavelengthNames theWavelength)
		{
			currentFilter = theWavelength;
		}

		/// <summary>Absorbance in mAbs of a reading against the filter's reference counts.</summary>
		private static string RecalcAD(uint referenceCounts, uint counts)
		{
			return (1000 * Math.Log10((double)referenceCounts / counts)).ToString("F1");
		}

		public void UpdateRedAlert(int panel, bool red)
		{
			if ((panel & 1) != 0) panelX.BackColor = red ? Color.Red : Color.Gainsboro;
			if ((panel & 2) != 0) panelCannula.BackColor = red ? Color.Red : Color.Gainsboro;
		}

		public void UpdateRedAlertSyringe(int panel, bool red)
		{
			if ((panel & 1) != 0) panelPipettingPump.BackColor = red ? Color.Red : Color.Gainsboro;
			if ((panel & 2) != 0) panelRinsePump.BackColor = red ? Color.Red : Color.Gainsboro;
		}

		public void UpdateSyringePosition(double value)
		{
			lblSyringePosition.Text = value.ToString("F1") + " µL";
		}

		/// <summary>Marks where the mixing reagent rack is; rbMix/rbAnalysis start no move while it mixes.</summary>
		public void UpdateMixControls(bool analysisButton)
		{
			rbAnalysis.Checked = analysisButton;
			rbMix.Checked = !analysisButton;
		}

		/// <summary>The vial positions present in an input pattern.</summary>
		public void UpdateStatusControlVialsStatic(uint pattern)
		{
			for (int i = 0; i < Parameters.POSITION_VIAL_PATTERNS.Length; i++)
				SetVialPosition(i + 1, (pattern & Parameters.POSITION_VIAL_PATTERNS[i]) == 0);
		}

		/// <summary>The vial positions whose sensor changed during a rack move blink.</summary>
		public void UpdateStatusControlVialsDynamic(uint pattern)
		{
			for (int i = 0; i < Parameters.POSITION_VIAL_PATTERNS.Length; i++)
				FindVialStatus(i + 1).Blink = (pattern & Parameters.POSITION_VIAL_PATTERNS[i]) != 0;
		}
	}
}
