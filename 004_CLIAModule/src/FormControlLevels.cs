/*
 * A full-screen form for editing control-sample acceptance limits: min, nominal and max for five
 * analytes, for the Low or Elevated control level, plus the prevent-analysis mode and the
 * per-level activation flags. Load and the radio buttons copy values from CLIA into the text
 * boxes. Every min, nominal and max TextChanged handler writes its value back to CLIA at once.
 * Min/max edits also re-run the pass/fail check and the nominal-versus-midpoint colour warning.
 * Barcode lines arriving in tbBarcodeScanner fill the same boxes and build readStrings, which
 * SaveNominalControlLevels writes to a file. OK pushes the remaining settings to CLIA and saves.
 * ControlLevelSelection, isScanning, rowCounter and readStrings are shared by all of these paths.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using MILEDEX.OSAccess;
using MILEDEX.WinCEControls;

namespace CLIAModule
{
    public class FormControlLevels : Form
    {
        private System.Windows.Forms.Label lblHeader;
        private TransparentPanel pnlPrevent;
        private RadioButtonSound rbAnalyseAlways;
        private RadioButtonSound rbPreventNormalAnalyses;
        private RadioButtonSound rbPreventBoth;
        private RadioButtonSound rbPreventBatchAnalyses;
        private TransparentPanel pnlActivate;
        private CheckBoxSound cbActivateLowControlsCheck;
        private CheckBoxSound cbActivateNormalControlsCheck;
        private CheckBoxSound cbActivateElevatedControlsCheck;
        private ColoredButton btnOK;
        private TransparentLabel lblLastValue;
        private TransparentLabel lblCheck;
        private TransparentLabel lblLow;
        private TransparentLabel lblNominal;
        private TransparentLabel lblHigh;
        private TransparentLabel lblControlLevel;
        private TransparentLabel transparentLabel1;
        private TransparentLabel transparentLabel2;
        private TransparentLabel lblControlType;
        /// <summary>
        /// Percent-interval picker. Its SelectedIndexChanged handler rewrites every min and max box
        /// from the nominal boxes, so anything that sets SelectedIndex in code also rewrites those
        /// limits.
        /// </summary>
        private FenmeLia.ComboBoxMH cbApplyInterval;
        private TransparentLabel lblApplyInterval;
        private TransparentLabel transparentLabel3;
        private TransparentLabel lblGlucoseCheck;
        private TransparentLabel lblGlucoseLastValue;
        private TransparentLabel transparentLabel4;
        private TransparentLabel lblLactateCheck;
        private TransparentLabel lblLactateLastValue;
        private TransparentLabel transparentLabel9;
        private TransparentLabel lblPyruvateCheck;
        private TransparentLabel lblPyruvateLastValue;
        private TransparentLabel transparentLabel12;
        private TransparentLabel lblGlycerolCheck;
        private TransparentLabel lblGlycerolLastValue;
        private TransparentLabel transparentLabel15;
        private TransparentLabel lblGlutamateCheck;
        private TransparentLabel lblGlutamateLastValue;
        private SIPTextBox tbGlucoseLow;
        private SIPTextBox tbGlucoseNominal;
        private SIPTextBox tbGlucoseHigh;
        private SIPTextBox tbLactateHigh;
        private SIPTextBox tbLactateNominal;
        private SIPTextBox tbLactateLow;
        private SIPTextBox tbPyruvateHigh;
        private SIPTextBox tbPyruvateNominal;
        private SIPTextBox tbGlycerolHigh;
        private SIPTextBox tbGlycerolNominal;
        private SIPTextBox tbGlycerolLow;
        private SIPTextBox tbGlutamateHigh;
        private SIPTextBox tbGlutamateNominal;
        private SIPTextBox tbGlutamateLow;
        private SIPTextBox tbPyruvateLow;
        private ColoredButton btnCalculateNominalCL;
        private Microsoft.WindowsCE.Forms.InputPanel inputPanel1;
        private ColoredButton btnCancel;
        private bool _OnlyLevels;
        private TransparentLabel lblGlutamateUnit;
        private TransparentLabel lblGlycerolUnit;
        private TransparentLabel lblPyruvateUnit;
        private TransparentLabel lblLactateUnit;
        private TransparentLabel lblGlucoseUnit;
        private TransparentLabel transparentLabel8;
        private TransparentPanel pnlControlType;
        private RadioButton rbElevated;
        private RadioButton rbLow;
        private TransparentPanel transparentPanel1;
        /// <summary>
        /// Shown only when the owner form uses a barcode scanner (see FormControlLevels_GotFocus).
        /// </summary>
        private TransparentPanel pnlBarcodeScanner;
        private TransparentLabel lblBarcodeScanner;
        /// <summary>
        /// Receives barcode scanner input. Each line is processed in tbBarcodeScanner_KeyUp when
        /// Enter arrives, and the box is then emptied.
        /// </summary>
        private SIPTextBox tbBarcodeScanner;
        private TransparentLabel lblLOTnumber;
        /// <summary>
        /// The five analyte panels sit just behind the nominal boxes, slightly larger than them, so
        /// their BackColor shows as a frame. SetWarning sets it to red, green or yellow.
        /// </summary>
        private TransparentPanel pnlGlucose;
        private TransparentPanel pnlGlutamate;
        private TransparentPanel pnlGlycerol;
        private TransparentPanel pnlPyruvate;
        private TransparentPanel pnlLactate;
        /// <summary>
        /// LOT text. It is editable only when CliaNominalCLManualCalc is set, and
        /// CalculateNominalCL reads it.
        /// </summary>
        private SIPTextBox sipManualLOT;
        private TransparentLabel lblPleaseScan;
        /// <summary>
        /// Consulted by ApplyDefaultInterval(bool) when the midpoint direction is requested, and by
        /// the UREA scan line. When true, nominal values are recomputed as the midpoint of min and
        /// max.
        /// </summary>
        public static bool CliaNominalCLCalc = true;
        /// <summary>
        /// Switches barcode handling to the block format that starts with a "NOMINAL CONTROL
        /// LEVELS" header. It also decides whether the "Default" interval recomputes min/max from
        /// the nominal values.
        /// </summary>
        public static bool CliaLimitsCalc = false;
        /// <summary>
        /// When true, the calculate button and manual LOT box stay available, and radio-button
        /// changes do not call SetApplyInterval.
        /// </summary>
        public static bool CliaNominalCLManualCalc = false;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Setting this enables or disables the prevent and activate panels together, so in
        /// levels-only mode only the limit boxes can be used.
        /// </summary>
        private bool OnlyLevels
        {
            get { return _OnlyLevels; }
            set
            {
                _OnlyLevels = value;
                pnlPrevent.Enabled = !_OnlyLevels;
                pnlActivate.Enabled = !_OnlyLevels;
            }
        }

        /// <summary>
        /// Index of the level shown: 0 Low, 1 Normal, 2 Elevated, or -1 before any radio button has
        /// fired. Only rbLow and rbElevated set it in this file, to 0 and 2. Every handler switches
        /// on it, so at -1 they leave CLIA untouched.
        /// </summary>
        private int ControlLevelSelection = -1;
        /// <summary>
        /// Lines collected for the nominal-levels file, in output order. They are cleared after
        /// each save, at a scan-end marker, and at the start of CalculateNominalCL.
        /// </summary>
        private readonly List<string> readStrings = new List<string>();
        /// <summary>
        /// Position in a control-samples scan block. A negative value means the header has not yet
        /// been read. It becomes 0 once the header is accepted, rises by one per line, and is set
        /// to -10 at the end marker, so a new header is needed next time.
        /// </summary>
        private int rowCounter = -1;
        /// <summary>
        /// Owner form. It supplies AdministratorName, useBarcodeScanner and RecordActivity, and
        /// holds the back reference that DoClose clears.
        /// </summary>
        private FormCLIA formCLIA;
        private const string strPass = "Pass";
        private const string strFail = "Fail";
        /// <summary>
        /// Set true by SetWarning when any analyte's nominal differs from its midpoint by more than
        /// 10 percent. Only SetWarningAll and CalculateNominalCL reset it, and SetWarningAll uses
        /// it to show the calculate button.
        /// </summary>
        private bool NominalCLWarning;
        /// <summary>
        /// Set from keywords found in each scanned line. The UREA line triggers the save only when
        /// this is Elevated.
        /// </summary>
        private IntervalMode intervalMode = IntervalMode.Unknown;
        private enum IntervalMode
        {
            Unknown,
            Low,
            Normal,
            Elevated
        }

        /// <summary>
        /// Builds the controls and keeps the owner reference that every later handler relies on.
        /// </summary>
        public FormControlLevels(FormCLIA aForm)
        {
            InitializeComponent();
            formCLIA = aForm;
            Click += FormControlLevels_Click;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(FormControlLevels));
            lblHeader = new Label();
            sipManualLOT = new SIPTextBox();
            lblLOTnumber = new TransparentLabel();
            pnlBarcodeScanner = new TransparentPanel();
            lblPleaseScan = new TransparentLabel();
            lblBarcodeScanner = new TransparentLabel();
            tbBarcodeScanner = new SIPTextBox();
            transparentPanel1 = new TransparentPanel();
            lblApplyInterval = new TransparentLabel();
            cbApplyInterval = new FenmeLia.ComboBoxMH(components);
            pnlControlType = new TransparentPanel();
            rbElevated = new RadioButton();
            rbLow = new RadioButton();
            lblControlType = new TransparentLabel();
            lblGlutamateUnit = new TransparentLabel();
            lblGlycerolUnit = new TransparentLabel();
            lblPyruvateUnit = new TransparentLabel();
            lblLactateUnit = new TransparentLabel();
            lblGlucoseUnit = new TransparentLabel();
            transparentLabel8 = new TransparentLabel();
            btnCalculateNominalCL = new ColoredButton();
            tbGlutamateHigh = new SIPTextBox();
            tbGlycerolHigh = new SIPTextBox();
            tbPyruvateHigh = new SIPTextBox();
            tbLactateHigh = new SIPTextBox();
            tbGlucoseHigh = new SIPTextBox();
            tbGlutamateNominal = new SIPTextBox();
            tbGlycerolNominal = new SIPTextBox();
            tbPyruvateNominal = new SIPTextBox();
            tbLactateNominal = new SIPTextBox();
            tbGlucoseNominal = new SIPTextBox();
            tbGlutamateLow = new SIPTextBox();
            tbGlycerolLow = new SIPTextBox();
            tbPyruvateLow = new SIPTextBox();
            tbLactateLow = new SIPTextBox();
            tbGlucoseLow = new SIPTextBox();
            transparentLabel15 = new TransparentLabel();
            lblGlutamateCheck = new TransparentLabel();
            lblGlutamateLastValue = new TransparentLabel();
            transparentLabel12 = new TransparentLabel();
            lblGlycerolCheck = new TransparentLabel();
            lblGlycerolLastValue = new TransparentLabel();
            transparentLabel9 = new TransparentLabel();
            lblPyruvateCheck = new TransparentLabel();
            lblPyruvateLastValue = new TransparentLabel();
            transparentLabel4 = new TransparentLabel();
            lblLactateCheck = new TransparentLabel();
            lblLactateLastValue = new TransparentLabel();
            transparentLabel3 = new TransparentLabel();
            lblGlucoseCheck = new TransparentLabel();
            lblGlucoseLastValue = new TransparentLabel();
            lblControlLevel = new TransparentLabel();
            lblHigh = new TransparentLabel();
            lblLow = new TransparentLabel();
            lblCheck = new TransparentLabel();
            lblLastValue = new TransparentLabel();
            btnOK = new ColoredButton();
            pnlActivate = new TransparentPanel();
            cbActivateElevatedControlsCheck = new CheckBoxSound();
            cbActivateNormalControlsCheck = new CheckBoxSound();
            cbActivateLowControlsCheck = new CheckBoxSound();
            pnlPrevent = new TransparentPanel();
            rbPreventBoth = new RadioButtonSound();
            rbPreventBatchAnalyses = new RadioButtonSound();
            rbPreventNormalAnalyses = new RadioButtonSound();
            rbAnalyseAlways = new RadioButtonSound();
            transparentLabel1 = new TransparentLabel();
            btnCancel = new ColoredButton();
            pnlGlucose = new TransparentPanel();
            lblNominal = new TransparentLabel();
            transparentLabel2 = new TransparentLabel();
            pnlGlutamate = new TransparentPanel();
            pnlGlycerol = new TransparentPanel();
            pnlPyruvate = new TransparentPanel();
            pnlLactate = new TransparentPanel();
            pnlBarcodeScanner.SuspendLayout();
            transparentPanel1.SuspendLayout();
            pnlControlType.SuspendLayout();
            pnlActivate.SuspendLayout();
            pnlPrevent.SuspendLayout();
            SuspendLayout();
            // 
            // lblHeader
            // 
            lblHeader.Font = new Font("Arial", 15.75F);
            lblHeader.Location = new Point(0, 0);
            lblHeader.Name = "lblHeader";
            lblHeader.Size = new Size(798, 32);
            lblHeader.TabIndex = 92;
            lblHeader.Text = "Control acceptance levels";
            lblHeader.TextAlign = ContentAlignment.TopCenter;
            // 
            // sipManualLOT
            // 
            sipManualLOT.AcceptsTab = true;
            sipManualLOT.CassetteCodeScanProof = false;
            sipManualLOT.DiacriticCharacters = false;
            sipManualLOT.Enabled = false;
            sipManualLOT.FolderProof = false;
            sipManualLOT.Font = new Font("Arial", 14F);
            sipManualLOT.GreekCharacters = false;
            sipManualLOT.LastControl = null;
            sipManualLOT.Location = new Point(533, 198);
            sipManualLOT.Name = "sipManualLOT";
            sipManualLOT.NextControl = null;
            sipManualLOT.Numeric = false;
            sipManualLOT.RussianCharacters = false;
            sipManualLOT.Size = new Size(98, 29);
            sipManualLOT.TabIndex = 88;
            sipManualLOT.UpperCase = false;
            sipManualLOT.Enter += new EventHandler(this.textBox_Enter);
            sipManualLOT.GotFocus += tb_GotFocus;
            sipManualLOT.Leave += new EventHandler(this.textBox_Leave);
            sipManualLOT.Validating += new CancelEventHandler(this.sipManualLOT_Validating);
            // 
            // lblLOTnumber
            // 
            lblLOTnumber.Blink = 0;
            lblLOTnumber.Font = new Font("Arial", 14.25F);
            lblLOTnumber.ForeColor = SystemColors.ControlDarkDark;
            lblLOTnumber.FrameColor = Color.Black;
            lblLOTnumber.Framed = true;
            lblLOTnumber.Location = new Point(532, 170);
            lblLOTnumber.Name = "lblLOTnumber";
            lblLOTnumber.Size = new Size(100, 28);
            lblLOTnumber.TabIndex = 76;
            lblLOTnumber.TabStop = false;
            lblLOTnumber.Text = "LOT";
            lblLOTnumber.TextAlign = ContentAlignment.TopCenter;
            lblLOTnumber.Transparent = false;
            // 
            // pnlBarcodeScanner
            // 
            pnlBarcodeScanner.BackColor = Color.LightCyan;
            pnlBarcodeScanner.Controls.Add(lblPleaseScan);
            pnlBarcodeScanner.Controls.Add(lblBarcodeScanner);
            pnlBarcodeScanner.Controls.Add(tbBarcodeScanner);
            pnlBarcodeScanner.Frame = FrameType.Box;
            pnlBarcodeScanner.Framed = false;
            pnlBarcodeScanner.Location = new Point(560, 434);
            pnlBarcodeScanner.Name = "pnlBarcodeScanner";
            pnlBarcodeScanner.PenColor = Color.Black;
            pnlBarcodeScanner.Size = new Size(228, 92);
            pnlBarcodeScanner.TabIndex = 89;
            pnlBarcodeScanner.Transparent = false;
            // 
            // lblPleaseScan
            // 
            lblPleaseScan.BackColor = Color.LightCyan;
            lblPleaseScan.Blink = 0;
            lblPleaseScan.Font = new Font("Arial", 14F);
            lblPleaseScan.FrameColor = Color.Black;
            lblPleaseScan.Framed = false;
            lblPleaseScan.Location = new Point(9, 64);
            lblPleaseScan.Name = "lblPleaseScan";
            lblPleaseScan.Size = new Size(204, 25);
            lblPleaseScan.TabIndex = 28;
            lblPleaseScan.Text = "Please scan Interval";
            lblPleaseScan.TextAlign = ContentAlignment.TopCenter;
            lblPleaseScan.Transparent = false;
            // 
            // lblBarcodeScanner
            // 
            lblBarcodeScanner.BackColor = Color.LightCyan;
            lblBarcodeScanner.Blink = 0;
            lblBarcodeScanner.Font = new Font("Arial", 14F);
            lblBarcodeScanner.FrameColor = Color.Black;
            lblBarcodeScanner.Framed = false;
            lblBarcodeScanner.Location = new Point(1, 1);
            lblBarcodeScanner.Name = "lblBarcodeScanner";
            lblBarcodeScanner.Size = new Size(212, 30);
            lblBarcodeScanner.TabIndex = 27;
            lblBarcodeScanner.Text = "Barcode Scanner";
            lblBarcodeScanner.TextAlign = ContentAlignment.TopCenter;
            lblBarcodeScanner.Transparent = false;
            // 
            // tbBarcodeScanner
            // 
            tbBarcodeScanner.AcceptsReturn = true;
            tbBarcodeScanner.AcceptsTab = true;
            tbBarcodeScanner.CassetteCodeScanProof = false;
            tbBarcodeScanner.DiacriticCharacters = false;
            tbBarcodeScanner.FolderProof = false;
            tbBarcodeScanner.GreekCharacters = false;
            tbBarcodeScanner.LastControl = null;
            tbBarcodeScanner.Location = new Point(0, 35);
            tbBarcodeScanner.MaxLength = 100;
            tbBarcodeScanner.Name = "tbBarcodeScanner";
            tbBarcodeScanner.NextControl = null;
            tbBarcodeScanner.Numeric = false;
            tbBarcodeScanner.RussianCharacters = false;
            tbBarcodeScanner.Size = new Size(228, 20);
            tbBarcodeScanner.TabIndex = 26;
            tbBarcodeScanner.UpperCase = false;
            tbBarcodeScanner.KeyUp += new KeyEventHandler(this.tbBarcodeScanner_KeyUp);
            // 
            // transparentPanel1
            // 
            transparentPanel1.BackColor = Color.DarkGray;
            transparentPanel1.Controls.Add(lblApplyInterval);
            transparentPanel1.Controls.Add(cbApplyInterval);
            transparentPanel1.Frame = FrameType.Box;
            transparentPanel1.Framed = true;
            transparentPanel1.Location = new Point(243, 435);
            transparentPanel1.Name = "transparentPanel1";
            transparentPanel1.PenColor = Color.Black;
            transparentPanel1.Size = new Size(286, 100);
            transparentPanel1.TabIndex = 90;
            transparentPanel1.Transparent = false;
            // 
            // lblApplyInterval
            // 
            lblApplyInterval.BackColor = Color.DarkGray;
            lblApplyInterval.Blink = 0;
            lblApplyInterval.Font = new Font("Arial", 14.25F);
            lblApplyInterval.FrameColor = Color.Black;
            lblApplyInterval.Framed = false;
            lblApplyInterval.Location = new Point(13, 3);
            lblApplyInterval.Name = "lblApplyInterval";
            lblApplyInterval.Size = new Size(152, 32);
            lblApplyInterval.TabIndex = 33;
            lblApplyInterval.Text = "Apply % Interval";
            lblApplyInterval.TextAlign = ContentAlignment.TopLeft;
            lblApplyInterval.Transparent = false;
            // 
            // cbApplyInterval
            // 
            cbApplyInterval.BorderColor = Color.Black;
            cbApplyInterval.BorderStyle = BorderStyle.Fixed3D;
            cbApplyInterval.DownArrow = true;
            cbApplyInterval.DropDownStyle = ComboBoxStyle.DropDownList;
            cbApplyInterval.Font = new Font("Arial", 14.25F);
            cbApplyInterval.Indicator = IndicatorEnum.None;
            cbApplyInterval.Location = new Point(171, 3);
            cbApplyInterval.MarkedIndex = -1;
            cbApplyInterval.Name = "cbApplyInterval";
            cbApplyInterval.Silent = true;
            cbApplyInterval.Size = new Size(112, 30);
            cbApplyInterval.TabIndex = 8;
            cbApplyInterval.SelectedIndexChanged += new EventHandler(this.cbApplyInterval_SelectedIndexChanged);
            cbApplyInterval.Click += new EventHandler(Click_btnRecordActivity);
            // 
            // pnlControlType
            // 
            pnlControlType.BackColor = Color.DarkGray;
            pnlControlType.Controls.Add(rbElevated);
            pnlControlType.Controls.Add(rbLow);
            pnlControlType.Controls.Add(lblControlType);
            pnlControlType.Frame = FrameType.Box;
            pnlControlType.Framed = true;
            pnlControlType.Location = new Point(56, 434);
            pnlControlType.Name = "pnlControlType";
            pnlControlType.PenColor = Color.Black;
            pnlControlType.Size = new Size(166, 100);
            pnlControlType.TabIndex = 91;
            pnlControlType.Transparent = false;
            // 
            // rbElevated
            // 
            rbElevated.Font = new Font("Tahoma", 14F);
            rbElevated.Location = new Point(20, 64);
            rbElevated.Name = "rbElevated";
            rbElevated.Size = new Size(100, 28);
            rbElevated.TabIndex = 37;
            rbElevated.Text = "Elevated";
            rbElevated.CheckedChanged += new EventHandler(this.rbElevated_CheckedChanged);
            rbElevated.Click += new EventHandler(rbElevated_Click);
            // 
            // rbLow
            // 
            rbLow.Font = new Font("Tahoma", 14F);
            rbLow.Location = new Point(20, 35);
            rbLow.Name = "rbLow";
            rbLow.Size = new Size(100, 30);
            rbLow.TabIndex = 36;
            rbLow.Text = "Low";
            rbLow.CheckedChanged += new EventHandler(this.rbLow_CheckedChanged);
            rbLow.Click += new EventHandler(rbLow_Click);
            // 
            // lblControlType
            // 
            lblControlType.BackColor = Color.DarkGray;
            lblControlType.Blink = 0;
            lblControlType.Font = new Font("Arial", 14.25F);
            lblControlType.FrameColor = Color.Black;
            lblControlType.Framed = false;
            lblControlType.Location = new Point(1, 1);
            lblControlType.Name = "lblControlType";
            lblControlType.Size = new Size(120, 32);
            lblControlType.TabIndex = 35;
            lblControlType.Text = "Control type";
            lblControlType.TextAlign = ContentAlignment.TopLeft;
            lblControlType.Transparent = false;
            // 
            // lblGlutamateUnit
            // 
            lblGlutamateUnit.Blink = 0;
            lblGlutamateUnit.Font = new Font("Arial", 14.25F);
            lblGlutamateUnit.FrameColor = Color.Black;
            lblGlutamateUnit.Framed = true;
            lblGlutamateUnit.Location = new Point(155, 389);
            lblGlutamateUnit.Name = "lblGlutamateUnit";
            lblGlutamateUnit.Size = new Size(74, 32);
            lblGlutamateUnit.TabIndex = 67;
            lblGlutamateUnit.TabStop = false;
            lblGlutamateUnit.Text = "mmol/L";
            lblGlutamateUnit.TextAlign = ContentAlignment.TopLeft;
            lblGlutamateUnit.Transparent = false;
            // 
            // lblGlycerolUnit
            // 
            lblGlycerolUnit.Blink = 0;
            lblGlycerolUnit.Font = new Font("Arial", 14.25F);
            lblGlycerolUnit.FrameColor = Color.Black;
            lblGlycerolUnit.Framed = true;
            lblGlycerolUnit.Location = new Point(155, 357);
            lblGlycerolUnit.Name = "lblGlycerolUnit";
            lblGlycerolUnit.Size = new Size(74, 32);
            lblGlycerolUnit.TabIndex = 68;
            lblGlycerolUnit.TabStop = false;
            lblGlycerolUnit.Text = "µmol/L";
            lblGlycerolUnit.TextAlign = ContentAlignment.TopLeft;
            lblGlycerolUnit.Transparent = false;
            // 
            // lblPyruvateUnit
            // 
            lblPyruvateUnit.Blink = 0;
            lblPyruvateUnit.Font = new Font("Arial", 14.25F);
            lblPyruvateUnit.FrameColor = Color.Black;
            lblPyruvateUnit.Framed = true;
            lblPyruvateUnit.Location = new Point(155, 325);
            lblPyruvateUnit.Name = "lblPyruvateUnit";
            lblPyruvateUnit.Size = new Size(74, 32);
            lblPyruvateUnit.TabIndex = 69;
            lblPyruvateUnit.TabStop = false;
            lblPyruvateUnit.Text = "µmol/L";
            lblPyruvateUnit.TextAlign = ContentAlignment.TopLeft;
            lblPyruvateUnit.Transparent = false;
            // 
            // lblLactateUnit
            // 
            lblLactateUnit.Blink = 0;
            lblLactateUnit.Font = new Font("Arial", 14.25F);
            lblLactateUnit.FrameColor = Color.Black;
            lblLactateUnit.Framed = true;
            lblLactateUnit.Location = new Point(155, 293);
            lblLactateUnit.Name = "lblLactateUnit";
            lblLactateUnit.Size = new Size(74, 32);
            lblLactateUnit.TabIndex = 70;
            lblLactateUnit.TabStop = false;
            lblLactateUnit.Text = "mmol/L";
            lblLactateUnit.TextAlign = ContentAlignment.TopLeft;
            lblLactateUnit.Transparent = false;
            // 
            // lblGlucoseUnit
            // 
            lblGlucoseUnit.Blink = 0;
            lblGlucoseUnit.Font = new Font("Arial", 14.25F);
            lblGlucoseUnit.FrameColor = Color.Black;
            lblGlucoseUnit.Framed = true;
            lblGlucoseUnit.Location = new Point(155, 261);
            lblGlucoseUnit.Name = "lblGlucoseUnit";
            lblGlucoseUnit.Size = new Size(74, 32);
            lblGlucoseUnit.TabIndex = 71;
            lblGlucoseUnit.TabStop = false;
            lblGlucoseUnit.Text = "mg/dL";
            lblGlucoseUnit.TextAlign = ContentAlignment.TopLeft;
            lblGlucoseUnit.Transparent = false;
            // 
            // transparentLabel8
            // 
            transparentLabel8.Blink = 0;
            transparentLabel8.Font = new Font("Arial", 14.25F);
            transparentLabel8.ForeColor = SystemColors.ControlDarkDark;
            transparentLabel8.FrameColor = Color.Black;
            transparentLabel8.Framed = true;
            transparentLabel8.Location = new Point(155, 229);
            transparentLabel8.Name = "transparentLabel8";
            transparentLabel8.Size = new Size(74, 32);
            transparentLabel8.TabIndex = 72;
            transparentLabel8.TabStop = false;
            transparentLabel8.Text = "Unit";
            transparentLabel8.TextAlign = ContentAlignment.TopCenter;
            transparentLabel8.Transparent = false;
            // 
            // btnCalculateNominalCL
            // 
            btnCalculateNominalCL.BackColorControl = null;
            btnCalculateNominalCL.Blink = 0;
            btnCalculateNominalCL.DrawStyle = DrawStyleEnum.Image;
            btnCalculateNominalCL.Font = new Font("Arial", 14.25F);
            btnCalculateNominalCL.LastControl = null;
            btnCalculateNominalCL.Location = new Point(636, 132);
            btnCalculateNominalCL.MultipleLines = true;
            btnCalculateNominalCL.Name = "btnCalculateNominalCL";
            btnCalculateNominalCL.NextControl = null;
            btnCalculateNominalCL.NormalImage = (Image)resources.GetObject("btnCalculateNominalCL.NormalImage");
            btnCalculateNominalCL.PressedImage = (Image)resources.GetObject("btnCalculateNominalCL.PressedImage");
            btnCalculateNominalCL.RepeatKey = false;
            btnCalculateNominalCL.Size = new Size(112, 80);
            btnCalculateNominalCL.TabIndex = 1;
            btnCalculateNominalCL.TabStop = false;
            btnCalculateNominalCL.Text = "Calculate Nominal CL";
            btnCalculateNominalCL.Transparent = true;
            btnCalculateNominalCL.Type = KeyType.Normal;
            btnCalculateNominalCL.Visible = false;
            btnCalculateNominalCL.Click += new EventHandler(this.Click_btnCalculateNominalCL);
            // 
            // tbGlutamateHigh
            // 
            tbGlutamateHigh.AcceptsTab = true;
            tbGlutamateHigh.CassetteCodeScanProof = false;
            tbGlutamateHigh.DiacriticCharacters = false;
            tbGlutamateHigh.FolderProof = false;
            tbGlutamateHigh.Font = new Font("Arial", 14.25F);
            tbGlutamateHigh.GreekCharacters = false;
            tbGlutamateHigh.LastControl = tbGlycerolHigh;
            tbGlutamateHigh.Location = new Point(636, 389);
            tbGlutamateHigh.Name = "tbGlutamateHigh";
            tbGlutamateHigh.NextControl = tbGlucoseLow;
            tbGlutamateHigh.Numeric = true;
            tbGlutamateHigh.RussianCharacters = false;
            tbGlutamateHigh.Size = new Size(101, 29);
            tbGlutamateHigh.TabIndex = 23;
            tbGlutamateHigh.Text = "1.17";
            tbGlutamateHigh.UpperCase = false;
            tbGlutamateHigh.TextChanged += new EventHandler(this.tbGlutamateHigh_TextChanged);
            tbGlutamateHigh.Enter += new EventHandler(this.textBox_Enter);
            tbGlutamateHigh.GotFocus += tb_GotFocus;
            tbGlutamateHigh.KeyDown += new KeyEventHandler(this.KeyDown_RecordActivity);
            tbGlutamateHigh.Leave += new EventHandler(this.textBox_Leave);
            tbGlutamateHigh.Validating += new CancelEventHandler(this.tbGlycerolNominal_Validating);
            // 
            // tbGlycerolHigh
            // 
            tbGlycerolHigh.AcceptsTab = true;
            tbGlycerolHigh.CassetteCodeScanProof = false;
            tbGlycerolHigh.DiacriticCharacters = false;
            tbGlycerolHigh.FolderProof = false;
            tbGlycerolHigh.Font = new Font("Arial", 14.25F);
            tbGlycerolHigh.GreekCharacters = false;
            tbGlycerolHigh.LastControl = tbPyruvateHigh;
            tbGlycerolHigh.Location = new Point(636, 357);
            tbGlycerolHigh.Name = "tbGlycerolHigh";
            tbGlycerolHigh.NextControl = tbGlutamateHigh;
            tbGlycerolHigh.Numeric = true;
            tbGlycerolHigh.RussianCharacters = false;
            tbGlycerolHigh.Size = new Size(101, 29);
            tbGlycerolHigh.TabIndex = 20;
            tbGlycerolHigh.Text = "1.17";
            tbGlycerolHigh.UpperCase = false;
            tbGlycerolHigh.TextChanged += new EventHandler(this.tbGlycerolHigh_TextChanged);
            tbGlycerolHigh.Enter += new EventHandler(this.textBox_Enter);
            tbGlycerolHigh.GotFocus += tb_GotFocus;
            tbGlycerolHigh.KeyDown += new KeyEventHandler(this.KeyDown_RecordActivity);
            tbGlycerolHigh.Leave += new EventHandler(this.textBox_Leave);
            tbGlycerolHigh.Validating += new CancelEventHandler(this.tbGlycerolNominal_Validating);
            // 
            // tbPyruvateHigh
            // 
            tbPyruvateHigh.AcceptsTab = true;
            tbPyruvateHigh.CassetteCodeScanProof = false;
            tbPyruvateHigh.DiacriticCharacters = false;
            tbPyruvateHigh.FolderProof = false;
            tbPyruvateHigh.Font = new Font("Arial", 14.25F);
            tbPyruvateHigh.GreekCharacters = false;
            tbPyruvateHigh.LastControl = tbLactateHigh;
            tbPyruvateHigh.Location = new Point(636, 325);
            tbPyruvateHigh.Name = "tbPyruvateHigh";
            tbPyruvateHigh.NextControl = tbGlycerolHigh;
            tbPyruvateHigh.Numeric = true;
            tbPyruvateHigh.RussianCharacters = false;
            tbPyruvateHigh.Size = new Size(101, 29);
            tbPyruvateHigh.TabIndex = 17;
            tbPyruvateHigh.Text = "1.17";
            tbPyruvateHigh.UpperCase = false;
            tbPyruvateHigh.TextChanged += new EventHandler(this.tbPyruvateHigh_TextChanged);
            tbPyruvateHigh.Enter += new EventHandler(this.textBox_Enter);
            tbPyruvateHigh.GotFocus += tb_GotFocus;
            tbPyruvateHigh.KeyDown += new KeyEventHandler(this.KeyDown_RecordActivity);
            tbPyruvateHigh.Leave += new EventHandler(this.textBox_Leave);
            tbPyruvateHigh.Validating += new CancelEventHandler(this.tbGlycerolNominal_Validating);
            // 
            // tbLactateHigh
            // 
            tbLactateHigh.AcceptsTab = true;
            tbLactateHigh.CassetteCodeScanProof = false;
            tbLactateHigh.DiacriticCharacters = false;
            tbLactateHigh.FolderProof = false;
            tbLactateHigh.Font = new Font("Arial", 14.25F);
            tbLactateHigh.GreekCharacters = false;
            tbLactateHigh.LastControl = tbGlucoseHigh;
            tbLactateHigh.Location = new Point(636, 293);
            tbLactateHigh.Name = "tbLactateHigh";
            tbLactateHigh.NextControl = tbPyruvateHigh;
            tbLactateHigh.Numeric = true;
            tbLactateHigh.RussianCharacters = false;
            tbLactateHigh.Size = new Size(101, 29);
            tbLactateHigh.TabIndex = 14;
            tbLactateHigh.Text = "1.17";
            tbLactateHigh.UpperCase = false;
            tbLactateHigh.TextChanged += new EventHandler(this.tbLactateHigh_TextChanged);
            tbLactateHigh.Enter += new EventHandler(this.textBox_Enter);
            tbLactateHigh.GotFocus += tb_GotFocus;
            tbLactateHigh.KeyDown += new KeyEventHandler(this.KeyDown_RecordActivity);
            tbLactateHigh.Leave += new EventHandler(this.textBox_Leave);
            tbLactateHigh.Validating += new CancelEventHandler(this.tbGlycerolNominal_Validating);
            // 
            // tbGlucoseHigh
            // 
            tbGlucoseHigh.AcceptsTab = true;
            tbGlucoseHigh.CassetteCodeScanProof = false;
            tbGlucoseHigh.DiacriticCharacters = false;
            tbGlucoseHigh.FolderProof = false;
            tbGlucoseHigh.Font = new Font("Arial", 14.25F);
            tbGlucoseHigh.GreekCharacters = false;
            tbGlucoseHigh.LastControl = tbGlutamateNominal;
            tbGlucoseHigh.Location = new Point(636, 261);
            tbGlucoseHigh.Name = "tbGlucoseHigh";
            tbGlucoseHigh.NextControl = tbLactateHigh;
            tbGlucoseHigh.Numeric = true;
            tbGlucoseHigh.RussianCharacters = false;
            tbGlucoseHigh.Size = new Size(101, 29);
            tbGlucoseHigh.TabIndex = 11;
            tbGlucoseHigh.Text = "1.17";
            tbGlucoseHigh.UpperCase = false;
            tbGlucoseHigh.TextChanged += new EventHandler(this.tbGlucoseHigh_TextChanged);
            tbGlucoseHigh.Enter += new EventHandler(this.textBox_Enter);
            tbGlucoseHigh.GotFocus += tb_GotFocus;
            tbGlucoseHigh.KeyDown += new KeyEventHandler(this.KeyDown_RecordActivity);
            tbGlucoseHigh.Leave += new EventHandler(this.textBox_Leave);
            tbGlucoseHigh.Validating += new CancelEventHandler(this.tbGlycerolNominal_Validating);
            // 
            // tbGlutamateNominal
            // 
            tbGlutamateNominal.AcceptsTab = true;
            tbGlutamateNominal.CassetteCodeScanProof = false;
            tbGlutamateNominal.DiacriticCharacters = false;
            tbGlutamateNominal.Enabled = false;
            tbGlutamateNominal.FolderProof = false;
            tbGlutamateNominal.Font = new Font("Arial", 14.25F);
            tbGlutamateNominal.GreekCharacters = false;
            tbGlutamateNominal.LastControl = tbGlycerolNominal;
            tbGlutamateNominal.Location = new Point(532, 389);
            tbGlutamateNominal.Name = "tbGlutamateNominal";
            tbGlutamateNominal.NextControl = tbGlucoseHigh;
            tbGlutamateNominal.Numeric = true;
            tbGlutamateNominal.RussianCharacters = false;
            tbGlutamateNominal.Size = new Size(101, 29);
            tbGlutamateNominal.TabIndex = 22;
            tbGlutamateNominal.Text = "1.17";
            tbGlutamateNominal.UpperCase = false;
            tbGlutamateNominal.TextChanged += new EventHandler(this.tbGlutamateNominal_TextChanged);
            tbGlutamateNominal.Enter += new EventHandler(this.textBox_Enter);
            tbGlutamateNominal.GotFocus += tb_GotFocus;
            tbGlutamateNominal.KeyDown += new KeyEventHandler(this.KeyDown_RecordActivity);
            tbGlutamateNominal.Leave += new EventHandler(this.textBox_Leave);
            tbGlutamateNominal.Validating += new CancelEventHandler(this.tbGlycerolNominal_Validating);
            // 
            // tbGlycerolNominal
            // 
            tbGlycerolNominal.AcceptsTab = true;
            tbGlycerolNominal.CassetteCodeScanProof = false;
            tbGlycerolNominal.DiacriticCharacters = false;
            tbGlycerolNominal.Enabled = false;
            tbGlycerolNominal.FolderProof = false;
            tbGlycerolNominal.Font = new Font("Arial", 14.25F);
            tbGlycerolNominal.GreekCharacters = false;
            tbGlycerolNominal.LastControl = tbPyruvateNominal;
            tbGlycerolNominal.Location = new Point(532, 357);
            tbGlycerolNominal.Name = "tbGlycerolNominal";
            tbGlycerolNominal.NextControl = tbGlutamateNominal;
            tbGlycerolNominal.Numeric = true;
            tbGlycerolNominal.RussianCharacters = false;
            tbGlycerolNominal.Size = new Size(101, 29);
            tbGlycerolNominal.TabIndex = 19;
            tbGlycerolNominal.Text = "1.17";
            tbGlycerolNominal.UpperCase = false;
            tbGlycerolNominal.TextChanged += new EventHandler(this.tbGlycerolNominal_TextChanged);
            tbGlycerolNominal.Enter += new EventHandler(this.textBox_Enter);
            tbGlycerolNominal.GotFocus += tb_GotFocus;
            tbGlycerolNominal.KeyDown += new KeyEventHandler(this.KeyDown_RecordActivity);
            tbGlycerolNominal.Leave += new EventHandler(this.textBox_Leave);
            tbGlycerolNominal.Validating += new CancelEventHandler(this.tbGlycerolNominal_Validating);
            // 
            // tbPyruvateNominal
            // 
            tbPyruvateNominal.AcceptsTab = true;
            tbPyruvateNominal.CassetteCodeScanProof = false;
            tbPyruvateNominal.DiacriticCharacters = false;
            tbPyruvateNominal.Enabled = false;
            tbPyruvateNominal.FolderProof = false;
            tbPyruvateNominal.Font = new Font("Arial", 14.25F);
            tbPyruvateNominal.GreekCharacters = false;
            tbPyruvateNominal.LastControl = tbLactateNominal;
            tbPyruvateNominal.Location = new Point(532, 325);
            tbPyruvateNominal.Name = "tbPyruvateNominal";
            tbPyruvateNominal.NextControl = tbGlycerolNominal;
            tbPyruvateNominal.Numeric = true;
            tbPyruvateNominal.RussianCharacters = false;
            tbPyruvateNominal.Size = new Size(101, 29);
            tbPyruvateNominal.TabIndex = 16;
            tbPyruvateNominal.Text = "1.17";
            tbPyruvateNominal.UpperCase = false;
            tbPyruvateNominal.TextChanged += new EventHandler(this.tbPyruvateNominal_TextChanged);
            tbPyruvateNominal.Enter += new EventHandler(this.textBox_Enter);
            tbPyruvateNominal.GotFocus += tb_GotFocus;
            tbPyruvateNominal.KeyDown += new KeyEventHandler(this.KeyDown_RecordActivity);
            tbPyruvateNominal.Leave += new EventHandler(this.textBox_Leave);
            tbPyruvateNominal.Validating += new CancelEventHandler(this.tbGlycerolNominal_Validating);
            // 
            // tbLactateNominal
            // 
            tbLactateNominal.AcceptsTab = true;
            tbLactateNominal.CassetteCodeScanProof = false;
            tbLactateNominal.DiacriticCharacters = false;
            tbLactateNominal.Enabled = false;
            tbLactateNominal.FolderProof = false;
            tbLactateNominal.Font = new Font("Arial", 14.25F);
            tbLactateNominal.GreekCharacters = false;
            tbLactateNominal.LastControl = tbGlucoseNominal;
            tbLactateNominal.Location = new Point(532, 293);
            tbLactateNominal.Name = "tbLactateNominal";
            tbLactateNominal.NextControl = tbPyruvateNominal;
            tbLactateNominal.Numeric = true;
            tbLactateNominal.RussianCharacters = false;
            tbLactateNominal.Size = new Size(101, 29);
            tbLactateNominal.TabIndex = 13;
            tbLactateNominal.Text = "1.17";
            tbLactateNominal.UpperCase = false;
            tbLactateNominal.TextChanged += new EventHandler(this.tbLactateNominal_TextChanged);
            tbLactateNominal.Enter += new EventHandler(this.textBox_Enter);
            tbLactateNominal.GotFocus += tb_GotFocus;
            tbLactateNominal.KeyDown += new KeyEventHandler(this.KeyDown_RecordActivity);
            tbLactateNominal.Leave += new EventHandler(this.textBox_Leave);
            tbLactateNominal.Validating += new CancelEventHandler(this.tbGlycerolNominal_Validating);
            // 
            // tbGlucoseNominal
            // 
            tbGlucoseNominal.AcceptsTab = true;
            tbGlucoseNominal.CassetteCodeScanProof = false;
            tbGlucoseNominal.DiacriticCharacters = false;
            tbGlucoseNominal.Enabled = false;
            tbGlucoseNominal.FolderProof = false;
            tbGlucoseNominal.Font = new Font("Arial", 14.25F);
            tbGlucoseNominal.GreekCharacters = false;
            tbGlucoseNominal.LastControl = tbGlutamateLow;
            tbGlucoseNominal.Location = new Point(532, 261);
            tbGlucoseNominal.Name = "tbGlucoseNominal";
            tbGlucoseNominal.NextControl = tbLactateNominal;
            tbGlucoseNominal.Numeric = true;
            tbGlucoseNominal.RussianCharacters = false;
            tbGlucoseNominal.Size = new Size(101, 29);
            tbGlucoseNominal.TabIndex = 10;
            tbGlucoseNominal.Text = "1.17";
            tbGlucoseNominal.UpperCase = false;
            tbGlucoseNominal.TextChanged += new EventHandler(this.tbGlucoseNominal_TextChanged);
            tbGlucoseNominal.Enter += new EventHandler(this.textBox_Enter);
            tbGlucoseNominal.GotFocus += tb_GotFocus;
            tbGlucoseNominal.KeyDown += new KeyEventHandler(this.KeyDown_RecordActivity);
            tbGlucoseNominal.Leave += new EventHandler(this.textBox_Leave);
            tbGlucoseNominal.Validating += new CancelEventHandler(this.tbGlycerolNominal_Validating);
            // 
            // tbGlutamateLow
            // 
            tbGlutamateLow.AcceptsTab = true;
            tbGlutamateLow.CassetteCodeScanProof = false;
            tbGlutamateLow.DiacriticCharacters = false;
            tbGlutamateLow.FolderProof = false;
            tbGlutamateLow.Font = new Font("Arial", 14.25F);
            tbGlutamateLow.GreekCharacters = false;
            tbGlutamateLow.LastControl = tbGlycerolLow;
            tbGlutamateLow.Location = new Point(428, 389);
            tbGlutamateLow.Name = "tbGlutamateLow";
            tbGlutamateLow.NextControl = tbGlucoseNominal;
            tbGlutamateLow.Numeric = true;
            tbGlutamateLow.RussianCharacters = false;
            tbGlutamateLow.Size = new Size(101, 29);
            tbGlutamateLow.TabIndex = 21;
            tbGlutamateLow.Text = "1.17";
            tbGlutamateLow.UpperCase = false;
            tbGlutamateLow.TextChanged += new EventHandler(this.tbGlutamateLow_TextChanged);
            tbGlutamateLow.Enter += new EventHandler(this.textBox_Enter);
            tbGlutamateLow.GotFocus += tb_GotFocus;
            tbGlutamateLow.KeyDown += new KeyEventHandler(this.KeyDown_RecordActivity);
            tbGlutamateLow.Leave += new EventHandler(this.textBox_Leave);
            tbGlutamateLow.Validating += new CancelEventHandler(this.tbGlycerolNominal_Validating);
            // 
            // tbGlycerolLow
            // 
            tbGlycerolLow.AcceptsTab = true;
            tbGlycerolLow.CassetteCodeScanProof = false;
            tbGlycerolLow.DiacriticCharacters = false;
            tbGlycerolLow.FolderProof = false;
            tbGlycerolLow.Font = new Font("Arial", 14.25F);
            tbGlycerolLow.GreekCharacters = false;
            tbGlycerolLow.LastControl = tbPyruvateLow;
            tbGlycerolLow.Location = new Point(428, 357);
            tbGlycerolLow.Name = "tbGlycerolLow";
            tbGlycerolLow.NextControl = tbGlutamateLow;
            tbGlycerolLow.Numeric = true;
            tbGlycerolLow.RussianCharacters = false;
            tbGlycerolLow.Size = new Size(101, 29);
            tbGlycerolLow.TabIndex = 18;
            tbGlycerolLow.Text = "1.17";
            tbGlycerolLow.UpperCase = false;
            tbGlycerolLow.TextChanged += new EventHandler(this.tbGlycerolLow_TextChanged);
            tbGlycerolLow.Enter += new EventHandler(this.textBox_Enter);
            tbGlycerolLow.GotFocus += tb_GotFocus;
            tbGlycerolLow.KeyDown += new KeyEventHandler(this.KeyDown_RecordActivity);
            tbGlycerolLow.Leave += new EventHandler(this.textBox_Leave);
            tbGlycerolLow.Validating += new CancelEventHandler(this.tbGlycerolNominal_Validating);
            // 
            // tbPyruvateLow
            // 
            tbPyruvateLow.AcceptsTab = true;
            tbPyruvateLow.CassetteCodeScanProof = false;
            tbPyruvateLow.DiacriticCharacters = false;
            tbPyruvateLow.FolderProof = false;
            tbPyruvateLow.Font = new Font("Arial", 14.25F);
            tbPyruvateLow.GreekCharacters = false;
            tbPyruvateLow.LastControl = tbLactateLow;
            tbPyruvateLow.Location = new Point(428, 325);
            tbPyruvateLow.Name = "tbPyruvateLow";
            tbPyruvateLow.NextControl = tbGlycerolLow;
            tbPyruvateLow.Numeric = true;
            tbPyruvateLow.RussianCharacters = false;
            tbPyruvateLow.Size = new Size(101, 29);
            tbPyruvateLow.TabIndex = 15;
            tbPyruvateLow.Text = "1.17";
            tbPyruvateLow.UpperCase = false;
            tbPyruvateLow.TextChanged += new EventHandler(this.tbPyruvateLow_TextChanged);
            tbPyruvateLow.Enter += new EventHandler(this.textBox_Enter);
            tbPyruvateLow.GotFocus += tb_GotFocus;
            tbPyruvateLow.KeyDown += new KeyEventHandler(this.KeyDown_RecordActivity);
            tbPyruvateLow.Leave += new EventHandler(this.textBox_Leave);
            tbPyruvateLow.Validating += new CancelEventHandler(this.tbGlycerolNominal_Validating);
            // 
            // tbLactateLow
            // 
            tbLactateLow.AcceptsTab = true;
            tbLactateLow.CassetteCodeScanProof = false;
            tbLactateLow.DiacriticCharacters = false;
            tbLactateLow.FolderProof = false;
            tbLactateLow.Font = new Font("Arial", 14.25F);
            tbLactateLow.GreekCharacters = false;
            tbLactateLow.LastControl = tbGlucoseLow;
            tbLactateLow.Location = new Point(428, 293);
            tbLactateLow.Name = "tbLactateLow";
            tbLactateLow.NextControl = tbPyruvateLow;
            tbLactateLow.Numeric = true;
            tbLactateLow.RussianCharacters = false;
            tbLactateLow.Size = new Size(101, 29);
            tbLactateLow.TabIndex = 12;
            tbLactateLow.Text = "1.17";
            tbLactateLow.UpperCase = false;
            tbLactateLow.TextChanged += new EventHandler(this.tbLactateLow_TextChanged);
            tbLactateLow.Enter += new EventHandler(this.textBox_Enter);
            tbLactateLow.GotFocus += tb_GotFocus;
            tbLactateLow.KeyDown += new KeyEventHandler(this.KeyDown_RecordActivity);
            tbLactateLow.Leave += new EventHandler(this.textBox_Leave);
            tbLactateLow.Validating += new CancelEventHandler(this.tbGlycerolNominal_Validating);
            // 
            // tbGlucoseLow
            // 
            tbGlucoseLow.AcceptsTab = true;
            tbGlucoseLow.CassetteCodeScanProof = false;
            tbGlucoseLow.DiacriticCharacters = false;
            tbGlucoseLow.FolderProof = false;
            tbGlucoseLow.Font = new Font("Arial", 14.25F);
            tbGlucoseLow.GreekCharacters = false;
            tbGlucoseLow.LastControl = tbGlutamateHigh;
            tbGlucoseLow.Location = new Point(428, 261);
            tbGlucoseLow.Name = "tbGlucoseLow";
            tbGlucoseLow.NextControl = tbLactateLow;
            tbGlucoseLow.Numeric = true;
            tbGlucoseLow.RussianCharacters = false;
            tbGlucoseLow.Size = new Size(101, 29);
            tbGlucoseLow.TabIndex = 9;
            tbGlucoseLow.Text = "1.17";
            tbGlucoseLow.UpperCase = false;
            tbGlucoseLow.TextChanged += new EventHandler(this.tbGlucoseLow_TextChanged);
            tbGlucoseLow.Enter += new EventHandler(this.textBox_Enter);
            tbGlucoseLow.GotFocus += tb_GotFocus;
            tbGlucoseLow.KeyDown += new KeyEventHandler(this.KeyDown_RecordActivity);
            tbGlucoseLow.Leave += new EventHandler(this.textBox_Leave);
            tbGlucoseLow.Validating += new CancelEventHandler(this.tbGlycerolNominal_Validating);
            // 
            // transparentLabel15
            // 
            transparentLabel15.Blink = 0;
            transparentLabel15.Font = new Font("Arial", 14.25F);
            transparentLabel15.FrameColor = Color.Black;
            transparentLabel15.Framed = true;
            transparentLabel15.Location = new Point(56, 389);
            transparentLabel15.Name = "transparentLabel15";
            transparentLabel15.Size = new Size(100, 32);
            transparentLabel15.TabIndex = 17;
            transparentLabel15.TabStop = false;
            transparentLabel15.Text = "Glutamate";
            transparentLabel15.TextAlign = ContentAlignment.TopLeft;
            transparentLabel15.Transparent = false;
            // 
            // lblGlutamateCheck
            // 
            lblGlutamateCheck.Blink = 0;
            lblGlutamateCheck.Font = new Font("Arial", 14.25F);
            lblGlutamateCheck.FrameColor = Color.Black;
            lblGlutamateCheck.Framed = true;
            lblGlutamateCheck.Location = new Point(324, 389);
            lblGlutamateCheck.Name = "lblGlutamateCheck";
            lblGlutamateCheck.Size = new Size(100, 32);
            lblGlutamateCheck.TabIndex = 18;
            lblGlutamateCheck.TabStop = false;
            lblGlutamateCheck.Text = strPass;
            lblGlutamateCheck.TextAlign = ContentAlignment.TopLeft;
            lblGlutamateCheck.Transparent = false;
            // 
            // lblGlutamateLastValue
            // 
            lblGlutamateLastValue.Blink = 0;
            lblGlutamateLastValue.Font = new Font("Arial", 14.25F);
            lblGlutamateLastValue.FrameColor = Color.Black;
            lblGlutamateLastValue.Framed = true;
            lblGlutamateLastValue.Location = new Point(228, 389);
            lblGlutamateLastValue.Name = "lblGlutamateLastValue";
            lblGlutamateLastValue.Size = new Size(100, 32);
            lblGlutamateLastValue.TabIndex = 19;
            lblGlutamateLastValue.TabStop = false;
            lblGlutamateLastValue.Text = "456";
            lblGlutamateLastValue.TextAlign = ContentAlignment.TopLeft;
            lblGlutamateLastValue.Transparent = false;
            // 
            // transparentLabel12
            // 
            transparentLabel12.Blink = 0;
            transparentLabel12.Font = new Font("Arial", 14.25F);
            transparentLabel12.FrameColor = Color.Black;
            transparentLabel12.Framed = true;
            transparentLabel12.Location = new Point(56, 357);
            transparentLabel12.Name = "transparentLabel12";
            transparentLabel12.Size = new Size(100, 32);
            transparentLabel12.TabIndex = 20;
            transparentLabel12.TabStop = false;
            transparentLabel12.Text = "Glycerol";
            transparentLabel12.TextAlign = ContentAlignment.TopLeft;
            transparentLabel12.Transparent = false;
            // 
            // lblGlycerolCheck
            // 
            lblGlycerolCheck.Blink = 0;
            lblGlycerolCheck.Font = new Font("Arial", 14.25F);
            lblGlycerolCheck.FrameColor = Color.Black;
            lblGlycerolCheck.Framed = true;
            lblGlycerolCheck.Location = new Point(324, 357);
            lblGlycerolCheck.Name = "lblGlycerolCheck";
            lblGlycerolCheck.Size = new Size(100, 32);
            lblGlycerolCheck.TabIndex = 21;
            lblGlycerolCheck.TabStop = false;
            lblGlycerolCheck.Text = strPass;
            lblGlycerolCheck.TextAlign = ContentAlignment.TopLeft;
            lblGlycerolCheck.Transparent = false;
            // 
            // lblGlycerolLastValue
            // 
            lblGlycerolLastValue.Blink = 0;
            lblGlycerolLastValue.Font = new Font("Arial", 14.25F);
            lblGlycerolLastValue.FrameColor = Color.Black;
            lblGlycerolLastValue.Framed = true;
            lblGlycerolLastValue.Location = new Point(228, 357);
            lblGlycerolLastValue.Name = "lblGlycerolLastValue";
            lblGlycerolLastValue.Size = new Size(100, 32);
            lblGlycerolLastValue.TabIndex = 22;
            lblGlycerolLastValue.TabStop = false;
            lblGlycerolLastValue.Text = "300";
            lblGlycerolLastValue.TextAlign = ContentAlignment.TopLeft;
            lblGlycerolLastValue.Transparent = false;
            // 
            // transparentLabel9
            // 
            transparentLabel9.Blink = 0;
            transparentLabel9.Font = new Font("Arial", 14.25F);
            transparentLabel9.FrameColor = Color.Black;
            transparentLabel9.Framed = true;
            transparentLabel9.Location = new Point(56, 325);
            transparentLabel9.Name = "transparentLabel9";
            transparentLabel9.Size = new Size(100, 32);
            transparentLabel9.TabIndex = 23;
            transparentLabel9.TabStop = false;
            transparentLabel9.Text = "Pyruvate";
            transparentLabel9.TextAlign = ContentAlignment.TopLeft;
            transparentLabel9.Transparent = false;
            // 
            // lblPyruvateCheck
            // 
            lblPyruvateCheck.Blink = 0;
            lblPyruvateCheck.Font = new Font("Arial", 14.25F);
            lblPyruvateCheck.FrameColor = Color.Black;
            lblPyruvateCheck.Framed = true;
            lblPyruvateCheck.Location = new Point(324, 325);
            lblPyruvateCheck.Name = "lblPyruvateCheck";
            lblPyruvateCheck.Size = new Size(100, 32);
            lblPyruvateCheck.TabIndex = 24;
            lblPyruvateCheck.TabStop = false;
            lblPyruvateCheck.Text = strPass;
            lblPyruvateCheck.TextAlign = ContentAlignment.TopLeft;
            lblPyruvateCheck.Transparent = false;
            // 
            // lblPyruvateLastValue
            // 
            lblPyruvateLastValue.Blink = 0;
            lblPyruvateLastValue.Font = new Font("Arial", 14.25F);
            lblPyruvateLastValue.FrameColor = Color.Black;
            lblPyruvateLastValue.Framed = true;
            lblPyruvateLastValue.Location = new Point(228, 325);
            lblPyruvateLastValue.Name = "lblPyruvateLastValue";
            lblPyruvateLastValue.Size = new Size(100, 32);
            lblPyruvateLastValue.TabIndex = 25;
            lblPyruvateLastValue.TabStop = false;
            lblPyruvateLastValue.Text = "200";
            lblPyruvateLastValue.TextAlign = ContentAlignment.TopLeft;
            lblPyruvateLastValue.Transparent = false;
            // 
            // transparentLabel4
            // 
            transparentLabel4.Blink = 0;
            transparentLabel4.Font = new Font("Arial", 14.25F);
            transparentLabel4.FrameColor = Color.Black;
            transparentLabel4.Framed = true;
            transparentLabel4.Location = new Point(56, 293);
            transparentLabel4.Name = "transparentLabel4";
            transparentLabel4.Size = new Size(100, 32);
            transparentLabel4.TabIndex = 26;
            transparentLabel4.TabStop = false;
            transparentLabel4.Text = "Lactate";
            transparentLabel4.TextAlign = ContentAlignment.TopLeft;
            transparentLabel4.Transparent = false;
            // 
            // lblLactateCheck
            // 
            lblLactateCheck.Blink = 0;
            lblLactateCheck.Font = new Font("Arial", 14.25F);
            lblLactateCheck.FrameColor = Color.Black;
            lblLactateCheck.Framed = true;
            lblLactateCheck.Location = new Point(324, 293);
            lblLactateCheck.Name = "lblLactateCheck";
            lblLactateCheck.Size = new Size(100, 32);
            lblLactateCheck.TabIndex = 27;
            lblLactateCheck.TabStop = false;
            lblLactateCheck.Text = strPass;
            lblLactateCheck.TextAlign = ContentAlignment.TopLeft;
            lblLactateCheck.Transparent = false;
            // 
            // lblLactateLastValue
            // 
            lblLactateLastValue.Blink = 0;
            lblLactateLastValue.Font = new Font("Arial", 14.25F);
            lblLactateLastValue.FrameColor = Color.Black;
            lblLactateLastValue.Framed = true;
            lblLactateLastValue.Location = new Point(228, 293);
            lblLactateLastValue.Name = "lblLactateLastValue";
            lblLactateLastValue.Size = new Size(100, 32);
            lblLactateLastValue.TabIndex = 28;
            lblLactateLastValue.TabStop = false;
            lblLactateLastValue.Text = "1.0";
            lblLactateLastValue.TextAlign = ContentAlignment.TopLeft;
            lblLactateLastValue.Transparent = false;
            // 
            // transparentLabel3
            // 
            transparentLabel3.Blink = 0;
            transparentLabel3.Font = new Font("Arial", 14.25F);
            transparentLabel3.FrameColor = Color.Black;
            transparentLabel3.Framed = true;
            transparentLabel3.Location = new Point(56, 261);
            transparentLabel3.Name = "transparentLabel3";
            transparentLabel3.Size = new Size(100, 32);
            transparentLabel3.TabIndex = 29;
            transparentLabel3.TabStop = false;
            transparentLabel3.Text = "Glucose";
            transparentLabel3.TextAlign = ContentAlignment.TopLeft;
            transparentLabel3.Transparent = false;
            // 
            // lblGlucoseCheck
            // 
            lblGlucoseCheck.Blink = 0;
            lblGlucoseCheck.Font = new Font("Arial", 14.25F);
            lblGlucoseCheck.FrameColor = Color.Black;
            lblGlucoseCheck.Framed = true;
            lblGlucoseCheck.Location = new Point(324, 261);
            lblGlucoseCheck.Name = "lblGlucoseCheck";
            lblGlucoseCheck.Size = new Size(100, 32);
            lblGlucoseCheck.TabIndex = 30;
            lblGlucoseCheck.TabStop = false;
            lblGlucoseCheck.Text = strPass;
            lblGlucoseCheck.TextAlign = ContentAlignment.TopLeft;
            lblGlucoseCheck.Transparent = false;
            // 
            // lblGlucoseLastValue
            // 
            lblGlucoseLastValue.Blink = 0;
            lblGlucoseLastValue.Font = new Font("Arial", 14.25F);
            lblGlucoseLastValue.FrameColor = Color.Black;
            lblGlucoseLastValue.Framed = true;
            lblGlucoseLastValue.Location = new Point(228, 261);
            lblGlucoseLastValue.Name = "lblGlucoseLastValue";
            lblGlucoseLastValue.Size = new Size(100, 32);
            lblGlucoseLastValue.TabIndex = 31;
            lblGlucoseLastValue.TabStop = false;
            lblGlucoseLastValue.Text = "2.0";
            lblGlucoseLastValue.TextAlign = ContentAlignment.TopLeft;
            lblGlucoseLastValue.Transparent = false;
            // 
            // lblControlLevel
            // 
            lblControlLevel.Blink = 0;
            lblControlLevel.Font = new Font("Arial", 14.25F);
            lblControlLevel.ForeColor = SystemColors.ControlDarkDark;
            lblControlLevel.FrameColor = Color.Black;
            lblControlLevel.Framed = true;
            lblControlLevel.Location = new Point(56, 229);
            lblControlLevel.Name = "lblControlLevel";
            lblControlLevel.Size = new Size(100, 32);
            lblControlLevel.TabIndex = 36;
            lblControlLevel.TabStop = false;
            lblControlLevel.Text = "Analyte";
            lblControlLevel.TextAlign = ContentAlignment.TopCenter;
            lblControlLevel.Transparent = false;
            // 
            // lblHigh
            // 
            lblHigh.Blink = 0;
            lblHigh.Font = new Font("Arial", 14.25F);
            lblHigh.ForeColor = SystemColors.ControlDarkDark;
            lblHigh.FrameColor = Color.Black;
            lblHigh.Framed = true;
            lblHigh.Location = new Point(636, 229);
            lblHigh.Name = "lblHigh";
            lblHigh.Size = new Size(100, 32);
            lblHigh.TabIndex = 37;
            lblHigh.TabStop = false;
            lblHigh.Text = "Max";
            lblHigh.TextAlign = ContentAlignment.TopCenter;
            lblHigh.Transparent = false;
            // 
            // lblLow
            // 
            lblLow.Blink = 0;
            lblLow.Font = new Font("Arial", 14.25F);
            lblLow.ForeColor = SystemColors.ControlDarkDark;
            lblLow.FrameColor = Color.Black;
            lblLow.Framed = true;
            lblLow.Location = new Point(428, 229);
            lblLow.Name = "lblLow";
            lblLow.Size = new Size(100, 32);
            lblLow.TabIndex = 39;
            lblLow.TabStop = false;
            lblLow.Text = "Min";
            lblLow.TextAlign = ContentAlignment.TopCenter;
            lblLow.Transparent = false;
            // 
            // lblCheck
            // 
            lblCheck.Blink = 0;
            lblCheck.Font = new Font("Arial", 14.25F);
            lblCheck.ForeColor = SystemColors.ControlDarkDark;
            lblCheck.FrameColor = Color.Black;
            lblCheck.Framed = true;
            lblCheck.Location = new Point(324, 229);
            lblCheck.Name = "lblCheck";
            lblCheck.Size = new Size(100, 32);
            lblCheck.TabIndex = 40;
            lblCheck.TabStop = false;
            lblCheck.Text = "Check";
            lblCheck.TextAlign = ContentAlignment.TopCenter;
            lblCheck.Transparent = false;
            // 
            // lblLastValue
            // 
            lblLastValue.Blink = 0;
            lblLastValue.Font = new Font("Arial", 14.25F);
            lblLastValue.ForeColor = SystemColors.ControlDarkDark;
            lblLastValue.FrameColor = Color.Black;
            lblLastValue.Framed = true;
            lblLastValue.Location = new Point(228, 229);
            lblLastValue.Name = "lblLastValue";
            lblLastValue.Size = new Size(100, 32);
            lblLastValue.TabIndex = 41;
            lblLastValue.TabStop = false;
            lblLastValue.Text = "Last value";
            lblLastValue.TextAlign = ContentAlignment.TopCenter;
            lblLastValue.Transparent = false;
            // 
            // btnOK
            // 
            btnOK.BackColorControl = null;
            btnOK.Blink = 0;
            btnOK.DrawStyle = DrawStyleEnum.Image;
            btnOK.Font = new Font("Arial", 15.75F);
            btnOK.LastControl = null;
            btnOK.Location = new Point(584, 551);
            btnOK.MultipleLines = false;
            btnOK.Name = "btnOK";
            btnOK.NextControl = null;
            btnOK.NormalImage = (Image)resources.GetObject("btnOK.NormalImage");
            btnOK.PressedImage = null;
            btnOK.RepeatKey = false;
            btnOK.Size = new Size(96, 32);
            btnOK.TabIndex = 24;
            btnOK.Text = "OK";
            btnOK.Transparent = true;
            btnOK.Type = KeyType.OK;
            btnOK.Click += new EventHandler(this.btnOK_Click);
            btnOK.KeyDown += new KeyEventHandler(this.KeyDown_RecordActivity);
            // 
            // pnlActivate
            // 
            pnlActivate.BackColor = Color.DarkGray;
            pnlActivate.Controls.Add(cbActivateElevatedControlsCheck);
            pnlActivate.Controls.Add(cbActivateNormalControlsCheck);
            pnlActivate.Controls.Add(cbActivateLowControlsCheck);
            pnlActivate.Frame = FrameType.Box;
            pnlActivate.Framed = true;
            pnlActivate.Location = new Point(56, 132);
            pnlActivate.Name = "pnlActivate";
            pnlActivate.PenColor = Color.Black;
            pnlActivate.Size = new Size(472, 80);
            pnlActivate.TabIndex = 93;
            pnlActivate.Transparent = false;
            // 
            // cbActivateElevatedControlsCheck
            // 
            cbActivateElevatedControlsCheck.Font = new Font("Arial", 14.25F);
            cbActivateElevatedControlsCheck.ForeColor = SystemColors.ControlText;
            cbActivateElevatedControlsCheck.Location = new Point(8, 40);
            cbActivateElevatedControlsCheck.Name = "cbActivateElevatedControlsCheck";
            cbActivateElevatedControlsCheck.PenColor = SystemColors.ControlText;
            cbActivateElevatedControlsCheck.Silent = true;
            cbActivateElevatedControlsCheck.Size = new Size(320, 32);
            cbActivateElevatedControlsCheck.TabIndex = 6;
            cbActivateElevatedControlsCheck.Text = "Activate elevated controls check";
            cbActivateElevatedControlsCheck.CheckStateChanged += new EventHandler(this.cbActivateElevatedControlsCheck_CheckStateChanged);
            cbActivateElevatedControlsCheck.Click += new EventHandler(cbActivateElevatedControlsCheck_CheckStateChanged);
            // 
            // cbActivateNormalControlsCheck
            // 
            cbActivateNormalControlsCheck.Font = new Font("Arial", 14.25F);
            cbActivateNormalControlsCheck.ForeColor = SystemColors.ControlText;
            cbActivateNormalControlsCheck.Location = new Point(8, 72);
            cbActivateNormalControlsCheck.Name = "cbActivateNormalControlsCheck";
            cbActivateNormalControlsCheck.PenColor = SystemColors.ControlText;
            cbActivateNormalControlsCheck.Silent = true;
            cbActivateNormalControlsCheck.Size = new Size(320, 32);
            cbActivateNormalControlsCheck.TabIndex = 1;
            cbActivateNormalControlsCheck.Text = "Activate normal controls check";
            cbActivateNormalControlsCheck.Visible = false;
            cbActivateNormalControlsCheck.CheckStateChanged += new EventHandler(this.cbActivateNormalControlsCheck_CheckStateChanged);
            cbActivateNormalControlsCheck.Click += new EventHandler(cbActivateNormalControlsCheck_CheckStateChanged);
            // 
            // cbActivateLowControlsCheck
            // 
            cbActivateLowControlsCheck.Font = new Font("Arial", 14.25F);
            cbActivateLowControlsCheck.ForeColor = SystemColors.ControlText;
            cbActivateLowControlsCheck.Location = new Point(8, 8);
            cbActivateLowControlsCheck.Name = "cbActivateLowControlsCheck";
            cbActivateLowControlsCheck.PenColor = SystemColors.ControlText;
            cbActivateLowControlsCheck.Silent = true;
            cbActivateLowControlsCheck.Size = new Size(320, 32);
            cbActivateLowControlsCheck.TabIndex = 5;
            cbActivateLowControlsCheck.Text = "Activate low controls check";
            cbActivateLowControlsCheck.CheckStateChanged += new EventHandler(this.cbActivateLowControlsCheck_CheckStateChanged);
            cbActivateLowControlsCheck.Click += new EventHandler(Click_btnRecordActivity);
            // 
            // pnlPrevent
            // 
            pnlPrevent.BackColor = Color.DarkGray;
            pnlPrevent.Controls.Add(rbPreventBoth);
            pnlPrevent.Controls.Add(rbPreventBatchAnalyses);
            pnlPrevent.Controls.Add(rbPreventNormalAnalyses);
            pnlPrevent.Controls.Add(rbAnalyseAlways);
            pnlPrevent.Frame = FrameType.Box;
            pnlPrevent.Framed = true;
            pnlPrevent.Location = new Point(56, 35);
            pnlPrevent.Name = "pnlPrevent";
            pnlPrevent.PenColor = Color.Black;
            pnlPrevent.Size = new Size(692, 80);
            pnlPrevent.TabIndex = 94;
            pnlPrevent.Transparent = false;
            // 
            // rbPreventBoth
            // 
            rbPreventBoth.Font = new Font("Arial", 14.25F);
            rbPreventBoth.ForeColor = SystemColors.ControlText;
            rbPreventBoth.Location = new Point(288, 40);
            rbPreventBoth.Name = "rbPreventBoth";
            rbPreventBoth.PenColor = SystemColors.ControlText;
            rbPreventBoth.Silent = true;
            rbPreventBoth.Size = new Size(240, 32);
            rbPreventBoth.TabIndex = 4;
            rbPreventBoth.Text = "Prevent both";
            rbPreventBoth.Click += new EventHandler(Click_btnRecordActivity);
            // 
            // rbPreventBatchAnalyses
            // 
            rbPreventBatchAnalyses.Font = new Font("Arial", 14.25F);
            rbPreventBatchAnalyses.ForeColor = SystemColors.ControlText;
            rbPreventBatchAnalyses.Location = new Point(288, 8);
            rbPreventBatchAnalyses.Name = "rbPreventBatchAnalyses";
            rbPreventBatchAnalyses.PenColor = SystemColors.ControlText;
            rbPreventBatchAnalyses.Silent = true;
            rbPreventBatchAnalyses.Size = new Size(240, 32);
            rbPreventBatchAnalyses.TabIndex = 3;
            rbPreventBatchAnalyses.Text = "Prevent batch analyses";
            rbPreventBatchAnalyses.Click += new EventHandler(Click_btnRecordActivity);
            // 
            // rbPreventNormalAnalyses
            // 
            rbPreventNormalAnalyses.Font = new Font("Arial", 14.25F);
            rbPreventNormalAnalyses.ForeColor = SystemColors.ControlText;
            rbPreventNormalAnalyses.Location = new Point(8, 40);
            rbPreventNormalAnalyses.Name = "rbPreventNormalAnalyses";
            rbPreventNormalAnalyses.PenColor = SystemColors.ControlText;
            rbPreventNormalAnalyses.Silent = true;
            rbPreventNormalAnalyses.Size = new Size(240, 32);
            rbPreventNormalAnalyses.TabIndex = 2;
            rbPreventNormalAnalyses.Text = "Prevent normal analyses";
            rbPreventNormalAnalyses.Click += new EventHandler(Click_btnRecordActivity);
            // 
            // rbAnalyseAlways
            // 
            rbAnalyseAlways.Font = new Font("Arial", 14.25F);
            rbAnalyseAlways.ForeColor = SystemColors.ControlText;
            rbAnalyseAlways.Location = new Point(8, 8);
            rbAnalyseAlways.Name = "rbAnalyseAlways";
            rbAnalyseAlways.PenColor = SystemColors.ControlText;
            rbAnalyseAlways.Silent = true;
            rbAnalyseAlways.Size = new Size(200, 32);
            rbAnalyseAlways.TabIndex = 1;
            rbAnalyseAlways.Text = "Analyse always";
            rbAnalyseAlways.Click += new EventHandler(Click_btnRecordActivity);
            // 
            // transparentLabel1
            // 
            transparentLabel1.Blink = 0;
            transparentLabel1.Font = new Font("Arial", 14.25F);
            transparentLabel1.ForeColor = SystemColors.ControlDarkDark;
            transparentLabel1.FrameColor = Color.Black;
            transparentLabel1.Framed = true;
            transparentLabel1.Location = new Point(636, 229);
            transparentLabel1.Name = "transparentLabel1";
            transparentLabel1.Size = new Size(100, 32);
            transparentLabel1.TabIndex = 45;
            transparentLabel1.Text = "High";
            transparentLabel1.TextAlign = ContentAlignment.TopCenter;
            transparentLabel1.Transparent = false;
            // 
            // btnCancel
            // 
            btnCancel.BackColor = Color.Silver;
            btnCancel.BackColorControl = null;
            btnCancel.Blink = 0;
            btnCancel.DrawStyle = DrawStyleEnum.Image;
            btnCancel.Font = new Font("Arial", 15.75F);
            btnCancel.LastControl = null;
            btnCancel.Location = new Point(689, 551);
            btnCancel.MultipleLines = false;
            btnCancel.Name = "btnCancel";
            btnCancel.NextControl = null;
            btnCancel.NormalImage = (Image)resources.GetObject("btnCancel.NormalImage");
            btnCancel.PressedImage = null;
            btnCancel.RepeatKey = false;
            btnCancel.Size = new Size(99, 33);
            btnCancel.TabIndex = 47;
            btnCancel.Text = "Cancel";
            btnCancel.Transparent = true;
            btnCancel.Type = KeyType.Cancel;
            btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // pnlGlucose
            // 
            pnlGlucose.Frame = FrameType.Box;
            pnlGlucose.Framed = false;
            pnlGlucose.Location = new Point(530, 259);
            pnlGlucose.Name = "pnlGlucose";
            pnlGlucose.PenColor = Color.Black;
            pnlGlucose.Size = new Size(105, 33);
            pnlGlucose.TabIndex = 95;
            pnlGlucose.Transparent = false;
            // 
            // lblNominal
            // 
            lblNominal.Blink = 0;
            lblNominal.Font = new Font("Arial", 14.25F);
            lblNominal.ForeColor = SystemColors.ControlDarkDark;
            lblNominal.FrameColor = Color.Black;
            lblNominal.Framed = true;
            lblNominal.Location = new Point(532, 229);
            lblNominal.Name = "lblNominal";
            lblNominal.Size = new Size(100, 32);
            lblNominal.TabIndex = 38;
            lblNominal.TabStop = false;
            lblNominal.Text = "Nominal";
            lblNominal.TextAlign = ContentAlignment.TopCenter;
            lblNominal.Transparent = false;
            // 
            // transparentLabel2
            // 
            transparentLabel2.Blink = 0;
            transparentLabel2.Font = new Font("Arial", 14.25F);
            transparentLabel2.ForeColor = SystemColors.ControlDarkDark;
            transparentLabel2.FrameColor = Color.Black;
            transparentLabel2.Framed = true;
            transparentLabel2.Location = new Point(532, 229);
            transparentLabel2.Name = "transparentLabel2";
            transparentLabel2.Size = new Size(100, 32);
            transparentLabel2.TabIndex = 46;
            transparentLabel2.Text = "Nominal";
            transparentLabel2.TextAlign = ContentAlignment.TopCenter;
            transparentLabel2.Transparent = false;
            // 
            // pnlGlutamate
            // 
            pnlGlutamate.Frame = FrameType.Box;
            pnlGlutamate.Framed = false;
            pnlGlutamate.Location = new Point(530, 387);
            pnlGlutamate.Name = "pnlGlutamate";
            pnlGlutamate.PenColor = Color.Black;
            pnlGlutamate.Size = new Size(105, 33);
            pnlGlutamate.TabIndex = 96;
            pnlGlutamate.Transparent = false;
            // 
            // pnlGlycerol
            // 
            pnlGlycerol.Frame = FrameType.Box;
            pnlGlycerol.Framed = false;
            pnlGlycerol.Location = new Point(530, 355);
            pnlGlycerol.Name = "pnlGlycerol";
            pnlGlycerol.PenColor = Color.Black;
            pnlGlycerol.Size = new Size(105, 33);
            pnlGlycerol.TabIndex = 97;
            pnlGlycerol.Transparent = false;
            // 
            // pnlPyruvate
            // 
            pnlPyruvate.Frame = FrameType.Box;
            pnlPyruvate.Framed = false;
            pnlPyruvate.Location = new Point(530, 323);
            pnlPyruvate.Name = "pnlPyruvate";
            pnlPyruvate.PenColor = Color.Black;
            pnlPyruvate.Size = new Size(105, 33);
            pnlPyruvate.TabIndex = 98;
            pnlPyruvate.Transparent = false;
            // 
            // pnlLactate
            // 
            pnlLactate.Frame = FrameType.Box;
            pnlLactate.Framed = false;
            pnlLactate.Location = new Point(530, 291);
            pnlLactate.Name = "pnlLactate";
            pnlLactate.PenColor = Color.Black;
            pnlLactate.Size = new Size(105, 33);
            pnlLactate.TabIndex = 99;
            pnlLactate.Transparent = false;
            // 
            // FormControlLevels
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            ClientSize = new Size(800, 600);
            ControlBox = false;
            Controls.Add(sipManualLOT);
            Controls.Add(lblLOTnumber);
            Controls.Add(pnlBarcodeScanner);
            Controls.Add(transparentPanel1);
            Controls.Add(pnlControlType);
            Controls.Add(lblGlutamateUnit);
            Controls.Add(lblGlycerolUnit);
            Controls.Add(lblPyruvateUnit);
            Controls.Add(lblLactateUnit);
            Controls.Add(lblGlucoseUnit);
            Controls.Add(transparentLabel8);
            Controls.Add(lblHeader);
            Controls.Add(btnCalculateNominalCL);
            Controls.Add(tbGlutamateHigh);
            Controls.Add(tbGlutamateNominal);
            Controls.Add(tbGlutamateLow);
            Controls.Add(tbGlycerolHigh);
            Controls.Add(tbGlycerolNominal);
            Controls.Add(tbGlycerolLow);
            Controls.Add(tbPyruvateHigh);
            Controls.Add(tbPyruvateNominal);
            Controls.Add(tbPyruvateLow);
            Controls.Add(tbLactateHigh);
            Controls.Add(tbLactateNominal);
            Controls.Add(tbLactateLow);
            Controls.Add(tbGlucoseHigh);
            Controls.Add(tbGlucoseNominal);
            Controls.Add(tbGlucoseLow);
            Controls.Add(transparentLabel15);
            Controls.Add(lblGlutamateCheck);
            Controls.Add(lblGlutamateLastValue);
            Controls.Add(transparentLabel12);
            Controls.Add(lblGlycerolCheck);
            Controls.Add(lblGlycerolLastValue);
            Controls.Add(transparentLabel9);
            Controls.Add(lblPyruvateCheck);
            Controls.Add(lblPyruvateLastValue);
            Controls.Add(transparentLabel4);
            Controls.Add(lblLactateCheck);
            Controls.Add(lblLactateLastValue);
            Controls.Add(transparentLabel3);
            Controls.Add(lblGlucoseCheck);
            Controls.Add(lblGlucoseLastValue);
            Controls.Add(lblControlLevel);
            Controls.Add(lblHigh);
            Controls.Add(lblLow);
            Controls.Add(lblCheck);
            Controls.Add(lblLastValue);
            Controls.Add(btnOK);
            Controls.Add(pnlActivate);
            Controls.Add(pnlPrevent);
            Controls.Add(transparentLabel1);
            Controls.Add(btnCancel);
            Controls.Add(pnlGlucose);
            Controls.Add(lblNominal);
            Controls.Add(transparentLabel2);
            Controls.Add(pnlGlutamate);
            Controls.Add(pnlGlycerol);
            Controls.Add(pnlPyruvate);
            Controls.Add(pnlLactate);
            FormBorderStyle = FormBorderStyle.None;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormControlLevels";
            Text = "FormControlLevels";
            Load += new EventHandler(this.FormControlLevels_Load);
            LocationChanged += new EventHandler(this.FormControlLevels_LocationChanged);
            Click += new EventHandler(this.FormControlLevels_Click);
            GotFocus += new EventHandler(this.FormControlLevels_GotFocus);
            pnlBarcodeScanner.ResumeLayout(false);
            pnlBarcodeScanner.PerformLayout();
            transparentPanel1.ResumeLayout(false);
            pnlControlType.ResumeLayout(false);
            pnlActivate.ResumeLayout(false);
            pnlPrevent.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion

        /// <summary>
        /// Enables or disables only the min and max boxes. The nominal boxes are created disabled
        /// and are not touched here.
        /// </summary>
        private void SetEditProperties(bool enabled)
        {
            tbGlucoseHigh.Enabled = enabled;
            tbGlucoseLow.Enabled = enabled;
            tbLactateHigh.Enabled = enabled;
            tbLactateLow.Enabled = enabled;
            tbPyruvateHigh.Enabled = enabled;
            tbPyruvateLow.Enabled = enabled;
            tbGlycerolHigh.Enabled = enabled;
            tbGlycerolLow.Enabled = enabled;
            tbGlutamateHigh.Enabled = enabled;
            tbGlutamateLow.Enabled = enabled;
        }

        /// <summary>
        /// Entry point used by the owner. It applies the panel lock and the read-only state before
        /// showing the form, so the form first appears already restricted. In read-only mode OK is
        /// hidden and Cancel is relabelled Close, which still goes through DoClose.
        /// </summary>
        internal void Show(bool onlyLevels, bool readOnly)
        {
            OnlyLevels = onlyLevels;
            btnOK.Visible = !readOnly;
            cbApplyInterval.Enabled = !readOnly;
            SetEditProperties(!readOnly);
            if (readOnly)
            {
                btnCancel.Text = "Close";
            }
            else
            {
                btnCancel.Text = "Cancel";
            }
            DoUpdate();
            Show();
        }

        /// <summary>
        /// Commits the dialog. The prevent mode and the three activation flags go to CLIA first,
        /// then the levels are saved under the administrator name, then CLIA reloads them. A failed
        /// save only shows a message box; the form still closes.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // If none of the four radio buttons is checked, no prevent selection is sent and CLIA
            // keeps its previous value.
            if (rbAnalyseAlways.Checked) CLIA.SetPreventSelection(PreventSelection.AnalyseAlways);
            else if (rbPreventNormalAnalyses.Checked) CLIA.SetPreventSelection(PreventSelection.PreventNormalAnalyses);
            else if (rbPreventBatchAnalyses.Checked) CLIA.SetPreventSelection(PreventSelection.PreventBatchAnalyses);
            else if (rbPreventBoth.Checked) CLIA.SetPreventSelection(PreventSelection.PreventBoth);
            CLIA.SetActivateLowControlsCheck(cbActivateLowControlsCheck.Checked);
            // The normal-level checkbox is hidden, but its value is still sent, so it carries
            // whatever Load read from CLIA.
            CLIA.SetActivateNormalControlsCheck(cbActivateNormalControlsCheck.Checked);
            CLIA.SetActivateElevatedControlsCheck(cbActivateElevatedControlsCheck.Checked);
            if (!CLIA.SaveControlLevels(true, formCLIA.AdministratorName))
            {
                MessageBox.Show("Control levels not saved in btnOK_Click");
            }
            CLIA.UpdateControlLevels();
            DoClose();
        }

        /// <summary>
        /// Shared exit for OK and Cancel. It clears the owner's reference to this form and turns
        /// sounds back on, since scanner mode switches them off.
        /// </summary>
        public void DoClose()
        {
            formCLIA.theFormControlLevels = null;
            MILEDEX.WinCEControls.Sound.Silent = false;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DoClose();
        }

        /// <summary>
        /// Runs once when the form loads. It fills the interval list, refreshes the CLIA data, and
        /// copies the stored settings into the controls.
        /// </summary>
        private void FormControlLevels_Load(object sender, EventArgs e)
        {
            // The handler is detached while the items are filled. Otherwise selecting index 0
            // ("Default") would run ApplyDefaultInterval before any level is chosen.
            cbApplyInterval.SelectedIndexChanged -= cbApplyInterval_SelectedIndexChanged;
            cbApplyInterval.Items.Clear();
            cbApplyInterval.Items.Add("Default");
            cbApplyInterval.Items.Add("5 %");
            cbApplyInterval.Items.Add("10 %");
            cbApplyInterval.Items.Add("15 %");
            cbApplyInterval.Items.Add("20 %");
            cbApplyInterval.SelectedIndex = 0;
            cbApplyInterval.SelectedIndexChanged += cbApplyInterval_SelectedIndexChanged;

            // CLIA refreshes its nominal, current, last-control and last-sample data before
            // controlLevels is read below.
            CLIA.UpdateNominalControlLevels();
            CLIA.UpdateControlLevels();
            CLIA.UpdateLastControl();
            CLIA.UpdateLastSample();

            // A value outside the four listed cases leaves every prevent radio button unchecked.
            switch (CLIA.controlLevels.PreventSelection)
            {
                case PreventSelection.AnalyseAlways:
                    rbAnalyseAlways.Checked = true;
                    break;
                case PreventSelection.PreventNormalAnalyses:
                    rbPreventNormalAnalyses.Checked = true;
                    break;
                case PreventSelection.PreventBatchAnalyses:
                    rbPreventBatchAnalyses.Checked = true;
                    break;
                case PreventSelection.PreventBoth:
                    rbPreventBoth.Checked = true;
                    break;
            }
            // These assignments fire the CheckStateChanged handlers, which write the same value
            // back to CLIA. ControlLevelSelection is still -1 here, so no form refresh happens
            // yet.
            cbActivateLowControlsCheck.Checked = CLIA.controlLevels.Low.ActivateControlsCheck;
            cbActivateNormalControlsCheck.Checked = CLIA.controlLevels.Normal.ActivateControlsCheck;
            cbActivateElevatedControlsCheck.Checked = CLIA.controlLevels.Elevated.ActivateControlsCheck;
            // Must come last. Checking rbLow fires rbLow_CheckedChanged, which sets level 0, fills
            // every box from CLIA and, unless manual calculation is set, picks the interval entry.
            rbLow.Checked = true;
        }

        /// <summary>
        /// Analyte codes are 1, 2, 4, 8 and 16, each tied to one check label. The result is the
        /// code when level.ControlsOK passes and 0 when it fails. For example, code 4 that passes
        /// sets the pyruvate label to "Pass" and returns 4. Any other code changes no label and
        /// returns 0.
        /// </summary>
        public int CheckControlLevel(Level level, int analyte)
        {
            int result = 0;
            switch (analyte)
            {
                case 1:
                    if (level.ControlsOK(analyte))
                    {
                        lblGlucoseCheck.Text = strPass;
                        result = analyte;
                    }
                    else
                    {
                        lblGlucoseCheck.Text = strFail;
                    }
                    break;
                case 2:
                    if (level.ControlsOK(analyte))
                    {
                        lblLactateCheck.Text = strPass;
                        result = analyte;
                    }
                    else
                    {
                        lblLactateCheck.Text = strFail;
                    }
                    break;
                case 4:
                    if (level.ControlsOK(analyte))
                    {
                        lblPyruvateCheck.Text = strPass;
                        result = analyte;
                    }
                    else
                    {
                        lblPyruvateCheck.Text = strFail;
                    }
                    break;
                case 8:
                    if (level.ControlsOK(analyte))
                    {
                        lblGlycerolCheck.Text = strPass;
                        result = analyte;
                    }
                    else
                    {
                        lblGlycerolCheck.Text = strFail;
                    }
                    break;
                case 16:
                    if (level.ControlsOK(analyte))
                    {
                        lblGlutamateCheck.Text = strPass;
                        result = analyte;
                    }
                    else
                    {
                        lblGlutamateCheck.Text = strFail;
                    }
                    break;
                default:
                    break;
            }
            return result;
        }

        /// <summary>
        /// Refreshes all five Pass/Fail labels for one level. The individual results are not
        /// combined.
        /// </summary>
        private void CheckControlLevels(Level level)
        {
            CheckControlLevel(level, 1);
            CheckControlLevel(level, 2);
            CheckControlLevel(level, 4);
            CheckControlLevel(level, 8);
            CheckControlLevel(level, 16);
        }

        /// <summary>
        /// Copies each analyte's unit string from CLIA into its unit label.
        /// </summary>
        private void DoUpdate()
        {
            lblGlucoseUnit.Text = CLIA.GetUnit("Glucose");
            lblLactateUnit.Text = CLIA.GetUnit("Lactate");
            lblPyruvateUnit.Text = CLIA.GetUnit("Pyruvate");
            lblGlycerolUnit.Text = CLIA.GetUnit("Glycerol");
            lblGlutamateUnit.Text = CLIA.GetUnit("Glutamate");
        }

        /// <summary>
        /// Infers which percent entry matches the stored limits, using only glucose: (max -
        /// nominal) / nominal compared with 5, 10, 15 and 20 percent, each within 0.01. Setting
        /// SelectedIndex fires cbApplyInterval_SelectedIndexChanged, which then rewrites min and
        /// max for all five analytes from their nominal boxes.
        /// </summary>
        private void SetApplyInterval()
        {
            double max = 2;
            double nominal = 1;

            // With no level selected, the starting values max 2 and nominal 1 remain, giving a
            // ratio of 1.0, and the Default entry is chosen.
            switch (ControlLevelSelection)
            {
                case 0:
                    _ = CLIA.controlLevels.Low.Min.Glucose.Value;
                    max = CLIA.controlLevels.Low.Max.Glucose.Value;
                    nominal = CLIA.nominalControlLevels.Low.Glucose.Value;
                    break;
                case 1:
                    _ = CLIA.controlLevels.Normal.Min.Glucose.Value;
                    max = CLIA.controlLevels.Normal.Max.Glucose.Value;
                    nominal = CLIA.nominalControlLevels.Normal.Glucose.Value;
                    break;
                case 2:
                    _ = CLIA.controlLevels.Elevated.Min.Glucose.Value;
                    max = CLIA.controlLevels.Elevated.Max.Glucose.Value;
                    nominal = CLIA.nominalControlLevels.Elevated.Glucose.Value;
                    break;
            }

            // Example: nominal 100, max 110 gives 0.10, so index 2 ("10 %") is chosen. Nominal
            // 100, max 112 gives 0.12, which matches no entry, so the result is Default. A nominal
            // of 0 yields infinity or NaN, which fails every test and also ends on Default.
            if (Math.Abs((max - nominal) / nominal - 0.05) < 0.01)
            {
                cbApplyInterval.SelectedIndex = 1;
            }
            else if (Math.Abs((max - nominal) / nominal - 0.1) < 0.01)
            {
                cbApplyInterval.SelectedIndex = 2;
            }
            else if (Math.Abs((max - nominal) / nominal - 0.15) < 0.01)
            {
                cbApplyInterval.SelectedIndex = 3;
            }
            else if (Math.Abs((max - nominal) / nominal - 0.2) < 0.01)
            {
                cbApplyInterval.SelectedIndex = 4;
            }
            else
            {
                cbApplyInterval.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Loads the selected level from CLIA into the labels and boxes. Each box assignment fires
        /// its TextChanged handler, which writes the value back to CLIA and re-runs the checks.
        /// </summary>
        private void UpdateControlLevelsInForm()
        {
            // Clearing the selection first means the interval handler returns early while the
            // boxes are refilled. The caller can then choose an entry afterwards.
            cbApplyInterval.SelectedIndex = -1;
            {
                string lot = "";
                // The LOT label is updated only when CLIA reports a LOT. Otherwise it keeps its
                // current text.
                if (CLIA.GetLOT(ref lot))
                {
                    lblLOTnumber.Text = lot;
                }
            }

            // Min boxes are filled before nominal and max. The intermediate TextChanged checks
            // therefore briefly see the new min with the previous max, and only the last
            // assignments leave a consistent state.
            switch (ControlLevelSelection)
            {
                #region Low
                case 0:
                    lblControlLevel.Text = "Low";
                    CheckControlLevels(CLIA.controlLevels.Low);
                    // Last values show four decimals. "F" without a precision in the limit boxes
                    // uses the current culture's default number of decimals.
                    lblGlucoseLastValue.Text = CLIA.controlLevels.Low.Last.Glucose.Value.ToString("F4");
                    lblLactateLastValue.Text = CLIA.controlLevels.Low.Last.Lactate.Value.ToString("F4");
                    lblPyruvateLastValue.Text = CLIA.controlLevels.Low.Last.Pyruvate.Value.ToString("F4");
                    lblGlycerolLastValue.Text = CLIA.controlLevels.Low.Last.Glycerol.Value.ToString("F4");
                    lblGlutamateLastValue.Text = CLIA.controlLevels.Low.Last.Glutamate.Value.ToString("F4");

                    tbGlucoseLow.Text = CLIA.controlLevels.Low.Min.Glucose.Value.ToString("F");
                    tbLactateLow.Text = CLIA.controlLevels.Low.Min.Lactate.Value.ToString("F");
                    tbPyruvateLow.Text = CLIA.controlLevels.Low.Min.Pyruvate.Value.ToString("F");
                    tbGlycerolLow.Text = CLIA.controlLevels.Low.Min.Glycerol.Value.ToString("F");
                    tbGlutamateLow.Text = CLIA.controlLevels.Low.Min.Glutamate.Value.ToString("F");

                    tbGlucoseNominal.Text = CLIA.nominalControlLevels.Low.Glucose.Value.ToString("F");
                    tbLactateNominal.Text = CLIA.nominalControlLevels.Low.Lactate.Value.ToString("F");
                    tbPyruvateNominal.Text = CLIA.nominalControlLevels.Low.Pyruvate.Value.ToString("F");
                    tbGlycerolNominal.Text = CLIA.nominalControlLevels.Low.Glycerol.Value.ToString("F");
                    tbGlutamateNominal.Text = CLIA.nominalControlLevels.Low.Glutamate.Value.ToString("F");

                    tbGlucoseHigh.Text = CLIA.controlLevels.Low.Max.Glucose.Value.ToString("F");
                    tbLactateHigh.Text = CLIA.controlLevels.Low.Max.Lactate.Value.ToString("F");
                    tbPyruvateHigh.Text = CLIA.controlLevels.Low.Max.Pyruvate.Value.ToString("F");
                    tbGlycerolHigh.Text = CLIA.controlLevels.Low.Max.Glycerol.Value.ToString("F");
                    tbGlutamateHigh.Text = CLIA.controlLevels.Low.Max.Glutamate.Value.ToString("F");
                    break;
                #endregion
                #region Normal
                case 1:
                    lblControlLevel.Text = "Normal";
                    CheckControlLevels(CLIA.controlLevels.Normal);
                    lblGlucoseLastValue.Text = CLIA.controlLevels.Normal.Last.Glucose.Value.ToString("F4");
                    lblLactateLastValue.Text = CLIA.controlLevels.Normal.Last.Lactate.Value.ToString("F4");
                    lblPyruvateLastValue.Text = CLIA.controlLevels.Normal.Last.Pyruvate.Value.ToString("F4");
                    lblGlycerolLastValue.Text = CLIA.controlLevels.Normal.Last.Glycerol.Value.ToString("F4");
                    lblGlutamateLastValue.Text = CLIA.controlLevels.Normal.Last.Glutamate.Value.ToString("F4");

                    tbGlucoseLow.Text = CLIA.controlLevels.Normal.Min.Glucose.Value.ToString("F");
                    tbLactateLow.Text = CLIA.controlLevels.Normal.Min.Lactate.Value.ToString("F");
                    tbPyruvateLow.Text = CLIA.controlLevels.Normal.Min.Pyruvate.Value.ToString("F");
                    tbGlycerolLow.Text = CLIA.controlLevels.Normal.Min.Glycerol.Value.ToString("F");
                    tbGlutamateLow.Text = CLIA.controlLevels.Normal.Min.Glutamate.Value.ToString("F");

                    tbGlucoseNominal.Text = CLIA.nominalControlLevels.Normal.Glucose.Value.ToString("F");
                    tbLactateNominal.Text = CLIA.nominalControlLevels.Normal.Lactate.Value.ToString("F");
                    tbPyruvateNominal.Text = CLIA.nominalControlLevels.Normal.Pyruvate.Value.ToString("F");
                    tbGlycerolNominal.Text = CLIA.nominalControlLevels.Normal.Glycerol.Value.ToString("F");
                    tbGlutamateNominal.Text = CLIA.nominalControlLevels.Normal.Glutamate.Value.ToString("F");

                    tbGlucoseHigh.Text = CLIA.controlLevels.Normal.Max.Glucose.Value.ToString("F");
                    tbLactateHigh.Text = CLIA.controlLevels.Normal.Max.Lactate.Value.ToString("F");
                    tbPyruvateHigh.Text = CLIA.controlLevels.Normal.Max.Pyruvate.Value.ToString("F");
                    tbGlycerolHigh.Text = CLIA.controlLevels.Normal.Max.Glycerol.Value.ToString("F");
                    tbGlutamateHigh.Text = CLIA.controlLevels.Normal.Max.Glutamate.Value.ToString("F");
                    break;
                #endregion
                #region Elevated
                case 2:
                    lblControlLevel.Text = "Elevated";
                    CheckControlLevels(CLIA.controlLevels.Elevated);
                    lblGlucoseLastValue.Text = CLIA.controlLevels.Elevated.Last.Glucose.Value.ToString("F4");
                    lblLactateLastValue.Text = CLIA.controlLevels.Elevated.Last.Lactate.Value.ToString("F4");
                    lblPyruvateLastValue.Text = CLIA.controlLevels.Elevated.Last.Pyruvate.Value.ToString("F4");
                    lblGlycerolLastValue.Text = CLIA.controlLevels.Elevated.Last.Glycerol.Value.ToString("F4");
                    lblGlutamateLastValue.Text = CLIA.controlLevels.Elevated.Last.Glutamate.Value.ToString("F4");

                    tbGlucoseLow.Text = CLIA.controlLevels.Elevated.Min.Glucose.Value.ToString("F");
                    tbLactateLow.Text = CLIA.controlLevels.Elevated.Min.Lactate.Value.ToString("F");
                    tbPyruvateLow.Text = CLIA.controlLevels.Elevated.Min.Pyruvate.Value.ToString("F");
                    tbGlycerolLow.Text = CLIA.controlLevels.Elevated.Min.Glycerol.Value.ToString("F");
                    tbGlutamateLow.Text = CLIA.controlLevels.Elevated.Min.Glutamate.Value.ToString("F");

                    tbGlucoseNominal.Text = CLIA.nominalControlLevels.Elevated.Glucose.Value.ToString("F");
                    tbLactateNominal.Text = CLIA.nominalControlLevels.Elevated.Lactate.Value.ToString("F");
                    tbPyruvateNominal.Text = CLIA.nominalControlLevels.Elevated.Pyruvate.Value.ToString("F");
                    tbGlycerolNominal.Text = CLIA.nominalControlLevels.Elevated.Glycerol.Value.ToString("F");
                    tbGlutamateNominal.Text = CLIA.nominalControlLevels.Elevated.Glutamate.Value.ToString("F");

                    tbGlucoseHigh.Text = CLIA.controlLevels.Elevated.Max.Glucose.Value.ToString("F");
                    tbLactateHigh.Text = CLIA.controlLevels.Elevated.Max.Lactate.Value.ToString("F");
                    tbPyruvateHigh.Text = CLIA.controlLevels.Elevated.Max.Pyruvate.Value.ToString("F");
                    tbGlycerolHigh.Text = CLIA.controlLevels.Elevated.Max.Glycerol.Value.ToString("F");
                    tbGlutamateHigh.Text = CLIA.controlLevels.Elevated.Max.Glutamate.Value.ToString("F");
                    break;
                    #endregion
            }
        }

        /// <summary>
        /// Alternative to Show(bool, bool) that leaves the panel and read-only state as they are.
        /// In scanner mode it silences sounds and moves focus to the scan box so the next scan
        /// lands there.
        /// </summary>
        public void DoShow(bool doUpdate)
        {
            if (doUpdate) DoUpdate();
            Show();
            if (formCLIA.useBarcodeScanner)
            {
                MILEDEX.WinCEControls.Sound.Silent = formCLIA.useBarcodeScanner;
                tbBarcodeScanner.Focus();
            }
        }

        /// <summary>
        /// Rewrites min and max for every analyte as nominal × (1 ∓ percent). Example: nominal 5.00
        /// at "10 %" gives 4.50 and 5.50. Default delegates to ApplyDefaultInterval. A negative
        /// index, reached when UpdateControlLevelsInForm clears the selection, does nothing.
        /// </summary>
        private void cbApplyInterval_SelectedIndexChanged(object sender, EventArgs e)
        {
            double apply = 0.1;

            if (cbApplyInterval.SelectedIndex < 0)
            {
                return;
            }
            // Items are matched by their display text, so relabelling an entry in Load also needs
            // a change here.
            switch (cbApplyInterval.SelectedItem.ToString())
            {
                case "5 %":
                    apply = 0.05;
                    break;
                case "10 %":
                    apply = 0.10;
                    break;
                case "15 %":
                    apply = 0.15;
                    break;
                case "20 %":
                    apply = 0.20;
                    break;
                case "Default":
                    ApplyDefaultInterval();
                    return;
                default:
                    return;
            }

            // Continue with the interval calculation
            double nominalValue;
            // The three levels use the same formula. The box assignments fire the min and max
            // TextChanged handlers, which store the new limits in CLIA.
            switch (ControlLevelSelection)
            {
                case 0:
                case 1:
                case 2:
                    nominalValue = InvariantParse.DoParse(tbGlucoseNominal.Text);
                    tbGlucoseLow.Text = (nominalValue * (1 - apply)).ToString("F");
                    tbGlucoseHigh.Text = (nominalValue * (1 + apply)).ToString("F");

                    nominalValue = InvariantParse.DoParse(tbLactateNominal.Text);
                    tbLactateLow.Text = (nominalValue * (1 - apply)).ToString("F");
                    tbLactateHigh.Text = (nominalValue * (1 + apply)).ToString("F");

                    nominalValue = InvariantParse.DoParse(tbPyruvateNominal.Text);
                    tbPyruvateLow.Text = (nominalValue * (1 - apply)).ToString("F");
                    tbPyruvateHigh.Text = (nominalValue * (1 + apply)).ToString("F");

                    nominalValue = InvariantParse.DoParse(tbGlycerolNominal.Text);
                    tbGlycerolLow.Text = (nominalValue * (1 - apply)).ToString("F");
                    tbGlycerolHigh.Text = (nominalValue * (1 + apply)).ToString("F");

                    nominalValue = InvariantParse.DoParse(tbGlutamateNominal.Text);
                    tbGlutamateLow.Text = (nominalValue * (1 - apply)).ToString("F");
                    tbGlutamateHigh.Text = (nominalValue * (1 + apply)).ToString("F");
                    break;
            }
        }

        /// <summary>
        /// Pushes the glucose min for the shown level to CLIA and re-checks glucose (code 1). A
        /// parse failure, for example from half-typed text, is swallowed, so CLIA keeps its old
        /// value. SetWarning still runs and will colour the panel yellow.
        /// </summary>
        private void tbGlucoseLow_TextChanged(object sender, EventArgs e)
        {
            try
            {
                switch (ControlLevelSelection)
                {
                    case 0:
                        CLIA.SetControlLevel("Low", CLIA.controlLevels.Low.Min.Glucose.Name,
                                             InvariantParse.DoParse(tbGlucoseLow.Text), ControlLevelType.Min);
                        CheckControlLevel(CLIA.controlLevels.Low, 1);
                        break;
                    case 1:
                        CLIA.SetControlLevel("Normal", CLIA.controlLevels.Normal.Min.Glucose.Name,
                                             InvariantParse.DoParse(tbGlucoseLow.Text), ControlLevelType.Min);
                        CheckControlLevel(CLIA.controlLevels.Normal, 1);
                        break;
                    case 2:
                        CLIA.SetControlLevel("Elevated", CLIA.controlLevels.Elevated.Min.Glucose.Name,
                                             InvariantParse.DoParse(tbGlucoseLow.Text), ControlLevelType.Min);
                        CheckControlLevel(CLIA.controlLevels.Elevated, 1);
                        break;
                }
            }
            catch
            {
            }
            SetWarning("GLU");
        }

        /// <summary>
        /// Same sequence for the lactate min: analyte code 2, warning tag "LAC".
        /// </summary>
        private void tbLactateLow_TextChanged(object sender, EventArgs e)
        {
            try
            {
                switch (ControlLevelSelection)
                {
                    case 0:
                        CLIA.SetControlLevel("Low", CLIA.controlLevels.Low.Min.Lactate.Name,
                                             InvariantParse.DoParse(tbLactateLow.Text), ControlLevelType.Min);
                        CheckControlLevel(CLIA.controlLevels.Low, 2);
                        break;
                    case 1:
                        CLIA.SetControlLevel("Normal", CLIA.controlLevels.Normal.Min.Lactate.Name,
                                             InvariantParse.DoParse(tbLactateLow.Text), ControlLevelType.Min);
                        CheckControlLevel(CLIA.controlLevels.Normal, 2);
                        break;
                    case 2:
                        CLIA.SetControlLevel("Elevated", CLIA.controlLevels.Elevated.Min.Lactate.Name,
                                             InvariantParse.DoParse(tbLactateLow.Text), ControlLevelType.Min);
                        CheckControlLevel(CLIA.controlLevels.Elevated, 2);
                        break;
                }
            }
            catch
            {
            }
            SetWarning("LAC");
        }

        /// <summary>
        /// Same sequence for the pyruvate min: analyte code 4, warning tag "PYR".
        /// </summary>
        private void tbPyruvateLow_TextChanged(object sender, EventArgs e)
        {
            try
            {
                switch (ControlLevelSelection)
                {
                    case 0:
                        CLIA.SetControlLevel("Low", CLIA.controlLevels.Low.Min.Pyruvate.Name,
                                             InvariantParse.DoParse(tbPyruvateLow.Text), ControlLevelType.Min);
                        CheckControlLevel(CLIA.controlLevels.Low, 4);
                        break;
                    case 1:
                        CLIA.SetControlLevel("Normal", CLIA.controlLevels.Normal.Min.Pyruvate.Name,
                                             InvariantParse.DoParse(tbPyruvateLow.Text), ControlLevelType.Min);
                        CheckControlLevel(CLIA.controlLevels.Normal, 4);
                        break;
                    case 2:
                        CLIA.SetControlLevel("Elevated", CLIA.controlLevels.Elevated.Min.Pyruvate.Name,
                                             InvariantParse.DoParse(tbPyruvateLow.Text), ControlLevelType.Min);
                        CheckControlLevel(CLIA.controlLevels.Elevated, 4);
                        break;
                }
            }
            catch
            {
            }
            SetWarning("PYR");
        }

        /// <summary>
        /// Same sequence for the glycerol min: analyte code 8, warning tag "GLY".
        /// </summary>
        private void tbGlycerolLow_TextChanged(object sender, EventArgs e)
        {
            try
            {
                switch (ControlLevelSelection)
                {
                    case 0:
                        CLIA.SetControlLevel("Low", CLIA.controlLevels.Low.Min.Glycerol.Name,
                                             InvariantParse.DoParse(tbGlycerolLow.Text), ControlLevelType.Min);
                        CheckControlLevel(CLIA.controlLevels.Low, 8);
                        break;
                    case 1:
                        CLIA.SetControlLevel("Normal", CLIA.controlLevels.Normal.Min.Glycerol.Name,
                                             InvariantParse.DoParse(tbGlycerolLow.Text), ControlLevelType.Min);
                        CheckControlLevel(CLIA.controlLevels.Normal, 8);
                        break;
                    case 2:
                        CLIA.SetControlLevel("Elevated", CLIA.controlLevels.Elevated.Min.Glycerol.Name,
                                             InvariantParse.DoParse(tbGlycerolLow.Text), ControlLevelType.Min);
                        CheckControlLevel(CLIA.controlLevels.Elevated, 8);
                        break;
                }
            }
            catch
            {
            }
            SetWarning("GLY");
        }

        /// <summary>
        /// Same sequence for the glutamate min: analyte code 16, warning tag "GLT".
        /// </summary>
        private void tbGlutamateLow_TextChanged(object sender, EventArgs e)
        {
            try
            {
                switch (ControlLevelSelection)
                {
                    case 0:
                        CLIA.SetControlLevel("Low", CLIA.controlLevels.Low.Min.Glutamate.Name,
                                             InvariantParse.DoParse(tbGlutamateLow.Text), ControlLevelType.Min);
                        CheckControlLevel(CLIA.controlLevels.Low, 16);
                        break;
                    case 1:
                        CLIA.SetControlLevel("Normal", CLIA.controlLevels.Normal.Min.Glutamate.Name,
                                             InvariantParse.DoParse(tbGlutamateLow.Text), ControlLevelType.Min);
                        CheckControlLevel(CLIA.controlLevels.Normal, 16);
                        break;
                    case 2:
                        CLIA.SetControlLevel("Elevated", CLIA.controlLevels.Elevated.Min.Glutamate.Name,
                                             InvariantParse.DoParse(tbGlutamateLow.Text), ControlLevelType.Min);
                        CheckControlLevel(CLIA.controlLevels.Elevated, 16);
                        break;
                }
            }
            catch
            {
            }
            SetWarning("GLT");
        }

        /// <summary>
        /// Stores the glucose nominal for the shown level, passing the literal analyte name. It
        /// neither re-runs the Pass/Fail check nor SetWarning. The colour panel updates when a min
        /// or max changes or when SetWarningAll runs.
        /// </summary>
        private void tbGlucoseNominal_TextChanged(object sender, EventArgs e)
        {
            try
            {
                switch (ControlLevelSelection)
                {
                    case 0:
                        CLIA.SetControlLevel("Low", "Glucose",
                                             InvariantParse.DoParse(tbGlucoseNominal.Text), ControlLevelType.Nominal);
                        break;
                    case 1:
                        CLIA.SetControlLevel("Normal", "Glucose",
                                             InvariantParse.DoParse(tbGlucoseNominal.Text), ControlLevelType.Nominal);
                        break;
                    case 2:
                        CLIA.SetControlLevel("Elevated", "Glucose",
                                             InvariantParse.DoParse(tbGlucoseNominal.Text), ControlLevelType.Nominal);
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Lactate counterpart of the nominal handler above. Parse errors are swallowed.
        /// </summary>
        private void tbLactateNominal_TextChanged(object sender, EventArgs e)
        {
            try
            {
                switch (ControlLevelSelection)
                {
                    case 0:
                        CLIA.SetControlLevel("Low", "Lactate",
                                             InvariantParse.DoParse(tbLactateNominal.Text), ControlLevelType.Nominal);
                        break;
                    case 1:
                        CLIA.SetControlLevel("Normal", "Lactate",
                                             InvariantParse.DoParse(tbLactateNominal.Text), ControlLevelType.Nominal);
                        break;
                    case 2:
                        CLIA.SetControlLevel("Elevated", "Lactate",
                                             InvariantParse.DoParse(tbLactateNominal.Text), ControlLevelType.Nominal);
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Pyruvate counterpart of the nominal handler. Parse errors are swallowed.
        /// </summary>
        private void tbPyruvateNominal_TextChanged(object sender, EventArgs e)
        {
            try
            {
                switch (ControlLevelSelection)
                {
                    case 0:
                        CLIA.SetControlLevel("Low", "Pyruvate",
                                             InvariantParse.DoParse(tbPyruvateNominal.Text), ControlLevelType.Nominal);
                        break;
                    case 1:
                        CLIA.SetControlLevel("Normal", "Pyruvate",
                                             InvariantParse.DoParse(tbPyruvateNominal.Text), ControlLevelType.Nominal);
                        break;
                    case 2:
                        CLIA.SetControlLevel("Elevated", "Pyruvate",
                                             InvariantParse.DoParse(tbPyruvateNominal.Text), ControlLevelType.Nominal);
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Glycerol counterpart of the nominal handler. Parse errors are swallowed.
        /// </summary>
        private void tbGlycerolNominal_TextChanged(object sender, EventArgs e)
        {
            try
            {
                switch (ControlLevelSelection)
                {
                    case 0:
                        CLIA.SetControlLevel("Low", "Glycerol",
                                             InvariantParse.DoParse(tbGlycerolNominal.Text), ControlLevelType.Nominal);
                        break;
                    case 1:
                        CLIA.SetControlLevel("Normal", "Glycerol",
                                             InvariantParse.DoParse(tbGlycerolNominal.Text), ControlLevelType.Nominal);
                        break;
                    case 2:
                        CLIA.SetControlLevel("Elevated", "Glycerol",
                                             InvariantParse.DoParse(tbGlycerolNominal.Text), ControlLevelType.Nominal);
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Glutamate counterpart of the nominal handler. Parse errors are swallowed.
        /// </summary>
        private void tbGlutamateNominal_TextChanged(object sender, EventArgs e)
        {
            try
            {
                switch (ControlLevelSelection)
                {
                    case 0:
                        CLIA.SetControlLevel("Low", "Glutamate",
                                             InvariantParse.DoParse(tbGlutamateNominal.Text), ControlLevelType.Nominal);
                        break;
                    case 1:
                        CLIA.SetControlLevel("Normal", "Glutamate",
                                             InvariantParse.DoParse(tbGlutamateNominal.Text), ControlLevelType.Nominal);
                        break;
                    case 2:
                        CLIA.SetControlLevel("Elevated", "Glutamate",
                                             InvariantParse.DoParse(tbGlutamateNominal.Text), ControlLevelType.Nominal);
                        break;
                }
            }
            catch
            {
            }
        }

        #region Max
        /// <summary>
        /// Max-side twin of tbGlucoseLow_TextChanged, passing ControlLevelType.Max. It re-checks
        /// glucose and updates the warning colour.
        /// </summary>
        private void tbGlucoseHigh_TextChanged(object sender, EventArgs e)
        {
            try
            {
                switch (ControlLevelSelection)
                {
                    case 0:
                        CLIA.SetControlLevel("Low", CLIA.controlLevels.Low.Max.Glucose.Name,
                                             InvariantParse.DoParse(tbGlucoseHigh.Text), ControlLevelType.Max);
                        CheckControlLevel(CLIA.controlLevels.Low, 1);
                        break;
                    case 1:
                        CLIA.SetControlLevel("Normal", CLIA.controlLevels.Normal.Max.Glucose.Name,
                                             InvariantParse.DoParse(tbGlucoseHigh.Text), ControlLevelType.Max);
                        CheckControlLevel(CLIA.controlLevels.Normal, 1);
                        break;
                    case 2:
                        CLIA.SetControlLevel("Elevated", CLIA.controlLevels.Elevated.Max.Glucose.Name,
                                             InvariantParse.DoParse(tbGlucoseHigh.Text), ControlLevelType.Max);
                        CheckControlLevel(CLIA.controlLevels.Elevated, 1);
                        break;
                }
            }
            catch
            {
            }
            SetWarning("GLU");
        }

        /// <summary>
        /// Max-side twin for lactate: analyte code 2, warning tag "LAC".
        /// </summary>
        private void tbLactateHigh_TextChanged(object sender, EventArgs e)
        {
            try
            {
                switch (ControlLevelSelection)
                {
                    case 0:
                        CLIA.SetControlLevel("Low", CLIA.controlLevels.Low.Max.Lactate.Name,
                                             InvariantParse.DoParse(tbLactateHigh.Text), ControlLevelType.Max);
                        CheckControlLevel(CLIA.controlLevels.Low, 2);
                        break;
                    case 1:
                        CLIA.SetControlLevel("Normal", CLIA.controlLevels.Normal.Max.Lactate.Name,
                                             InvariantParse.DoParse(tbLactateHigh.Text), ControlLevelType.Max);
                        CheckControlLevel(CLIA.controlLevels.Normal, 2);
                        break;
                    case 2:
                        CLIA.SetControlLevel("Elevated", CLIA.controlLevels.Elevated.Max.Lactate.Name,
                                             InvariantParse.DoParse(tbLactateHigh.Text), ControlLevelType.Max);
                        CheckControlLevel(CLIA.controlLevels.Elevated, 2);
                        break;
                }
            }
            catch
            {
            }
            SetWarning("LAC");
        }

        /// <summary>
        /// Max-side twin for pyruvate: analyte code 4, warning tag "PYR".
        /// </summary>
        private void tbPyruvateHigh_TextChanged(object sender, EventArgs e)
        {
            try
            {
                switch (ControlLevelSelection)
                {
                    case 0:
                        CLIA.SetControlLevel("Low", CLIA.controlLevels.Low.Max.Pyruvate.Name,
                                             InvariantParse.DoParse(tbPyruvateHigh.Text), ControlLevelType.Max);
                        CheckControlLevel(CLIA.controlLevels.Low, 4);
                        break;
                    case 1:
                        CLIA.SetControlLevel("Normal", CLIA.controlLevels.Normal.Max.Pyruvate.Name,
                                             InvariantParse.DoParse(tbPyruvateHigh.Text), ControlLevelType.Max);
                        CheckControlLevel(CLIA.controlLevels.Normal, 4);
                        break;
                    case 2:
                        CLIA.SetControlLevel("Elevated", CLIA.controlLevels.Elevated.Max.Pyruvate.Name,
                                             InvariantParse.DoParse(tbPyruvateHigh.Text), ControlLevelType.Max);
                        CheckControlLevel(CLIA.controlLevels.Elevated, 4);
                        break;
                }
            }
            catch
            {
            }
            SetWarning("PYR");
        }

        /// <summary>
        /// Max-side twin for glycerol: analyte code 8, warning tag "GLY".
        /// </summary>
        private void tbGlycerolHigh_TextChanged(object sender, EventArgs e)
        {
            try
            {
                switch (ControlLevelSelection)
                {
                    case 0:
                        CLIA.SetControlLevel("Low", CLIA.controlLevels.Low.Max.Glycerol.Name,
                                             InvariantParse.DoParse(tbGlycerolHigh.Text), ControlLevelType.Max);
                        CheckControlLevel(CLIA.controlLevels.Low, 8);
                        break;
                    case 1:
                        CLIA.SetControlLevel("Normal", CLIA.controlLevels.Normal.Max.Glycerol.Name,
                                             InvariantParse.DoParse(tbGlycerolHigh.Text), ControlLevelType.Max);
                        CheckControlLevel(CLIA.controlLevels.Normal, 8);
                        break;
                    case 2:
                        CLIA.SetControlLevel("Elevated", CLIA.controlLevels.Elevated.Max.Glycerol.Name,
                                             InvariantParse.DoParse(tbGlycerolHigh.Text), ControlLevelType.Max);
                        CheckControlLevel(CLIA.controlLevels.Elevated, 8);
                        break;
                }
            }
            catch
            {
            }
            SetWarning("GLY");
        }

        /// <summary>
        /// Max-side twin for glutamate: analyte code 16, warning tag "GLT".
        /// </summary>
        private void tbGlutamateHigh_TextChanged(object sender, EventArgs e)
        {
            try
            {
                switch (ControlLevelSelection)
                {
                    case 0:
                        CLIA.SetControlLevel("Low", CLIA.controlLevels.Low.Max.Glutamate.Name,
                                             InvariantParse.DoParse(tbGlutamateHigh.Text), ControlLevelType.Max);
                        CheckControlLevel(CLIA.controlLevels.Low, 16);
                        break;
                    case 1:
                        CLIA.SetControlLevel("Normal", CLIA.controlLevels.Normal.Max.Glutamate.Name,
                                             InvariantParse.DoParse(tbGlutamateHigh.Text), ControlLevelType.Max);
                        CheckControlLevel(CLIA.controlLevels.Normal, 16);
                        break;
                    case 2:
                        CLIA.SetControlLevel("Elevated", CLIA.controlLevels.Elevated.Max.Glutamate.Name,
                                             InvariantParse.DoParse(tbGlutamateHigh.Text), ControlLevelType.Max);
                        CheckControlLevel(CLIA.controlLevels.Elevated, 16);
                        break;
                }
            }
            catch
            {
            }
            SetWarning("GLT");
        }
        #endregion

        /// <summary>
        /// Giving focus to any SIP box counts as user activity for the owner form.
        /// </summary>
        private void tb_GotFocus(object sender, EventArgs e)
        {
            if (sender as SIPTextBox != null)
            {
                Click_btnRecordActivity(sender, e);
            }
        }

        /// <summary>
        /// Shared by all fifteen numeric boxes despite its name. If InvariantParse.DoParse throws
        /// on the text, the event is cancelled and focus stays in the box until the text parses.
        /// </summary>
        private void tbGlycerolNominal_Validating(object sender, CancelEventArgs e)
        {
            if (sender as SIPTextBox != null)
            {
                SIPTextBox tbSender = sender as SIPTextBox;
                try
                {
                    _ = InvariantParse.DoParse(tbSender.Text);
                    e.Cancel = false;
                }
                catch
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// A click on the form background moves focus to the scan box in scanner mode, or to OK
        /// otherwise, and records activity.
        /// </summary>
        private void FormControlLevels_Click(object sender, EventArgs e)
        {
            if (formCLIA.useBarcodeScanner)
            {
                MILEDEX.WinCEControls.Sound.Silent = formCLIA.useBarcodeScanner;
                tbBarcodeScanner.Focus();
            }
            else
            {
                btnOK.Focus();
            }
            Click_btnRecordActivity(sender, e);
        }

        /// <summary>
        /// Writes the flag straight into CLIA.controlLevels, not only when OK is pressed. The form
        /// is refreshed only when the affected level is the one shown.
        /// </summary>
        private void cbActivateLowControlsCheck_CheckStateChanged(object sender, EventArgs e)
        {
            CLIA.controlLevels.Low.ActivateControlsCheck = cbActivateLowControlsCheck.Checked;
            if (ControlLevelSelection == 0)
            {
                UpdateControlLevelsInForm();
            }
        }

        /// <summary>
        /// Normal-level counterpart. Its checkbox is created hidden, so this runs only if code
        /// elsewhere changes its state.
        /// </summary>
        private void cbActivateNormalControlsCheck_CheckStateChanged(object sender, EventArgs e)
        {
            CLIA.controlLevels.Normal.ActivateControlsCheck = cbActivateNormalControlsCheck.Checked;
            if (ControlLevelSelection == 1)
            {
                UpdateControlLevelsInForm();
            }
        }

        /// <summary>
        /// Elevated counterpart. It is wired to both CheckStateChanged and Click, so one click can
        /// run it twice.
        /// </summary>
        private void cbActivateElevatedControlsCheck_CheckStateChanged(object sender, EventArgs e)
        {
            CLIA.controlLevels.Elevated.ActivateControlsCheck = cbActivateElevatedControlsCheck.Checked;
            if (ControlLevelSelection == 2)
            {
                UpdateControlLevelsInForm();
            }
        }

        /// <summary>
        /// Recomputes nominal values as the min/max midpoints for both levels and writes them with
        /// the LOT to the nominal-levels file. The LOT must start with "T". For example, "abc"
        /// becomes "TABC" and the method returns, so a second press is needed. An empty box becomes
        /// "T" and also returns.
        /// </summary>
        private void CalculateNominalCL()
        {
            sipManualLOT.Text = sipManualLOT.Text.ToUpper();
            if (sipManualLOT.Text.Equals("") || !sipManualLOT.Text.StartsWith("T"))
            {
                sipManualLOT.Text = "T" + sipManualLOT.Text;
                sipManualLOT.Focus();
                return;
            }

            // Suppresses SetWarning while the TextChanged handlers fire during the two-level
            // computation. SetWarningAll recolours everything at the end.
            isScanning = true;

            readStrings.Clear();
            // The first line records whether glucose is in mg/dL (1) or not (0).
            // SaveNominalControlLevels may flip it to match the current unit.
            if (CLIA.GlucoseUnit.Equals(GlucoseUnitEnum.mg_per_dL))
            {
                readStrings.Add(string.Format("{0}={1}", CLIA.GlucoseUnitIsmg_per_dL, "1"));
            }
            else
            {
                readStrings.Add(string.Format("{0}={1}", CLIA.GlucoseUnitIsmg_per_dL, "0"));
            }

            if (!sipManualLOT.Text.StartsWith("T"))
            {
                sipManualLOT.Text = "T" + sipManualLOT.Text;
            }
            readStrings.Add(string.Format("LOT={0}", sipManualLOT.Text));

            // Midpoint direction for the level currently shown. Example: min 4.50 and max 5.50
            // give nominal 5.00, which AddRemainingStrings then records under the level's section.
            ApplyDefaultInterval(false, true);
            AddRemainingStrings();

            // Switching the radio button fires CheckedChanged, which loads the other level from
            // CLIA before it is computed and appended. The form ends up showing the other level.
            if (rbLow.Checked)
            {
                rbElevated.Checked = true;
            }
            else
            {
                rbLow.Checked = true;
            }
            ApplyDefaultInterval(false, true);
            AddRemainingStrings();

            SaveNominalControlLevels();

            readStrings.Clear();
            NominalCLWarning = false;

            // In automatic mode the calculate button is hidden again. SetWarningAll below shows it
            // again if any warning remains.
            if (!CliaNominalCLManualCalc)
            {
                if (formCLIA.useBarcodeScanner)
                {
                    tbBarcodeScanner.Focus();
                }
                btnCalculateNominalCL.Visible = false;
            }

            isScanning = false;

            SetWarningAll();
        }

        private void Click_btnCalculateNominalCL(object sender, EventArgs e)
        {
            CalculateNominalCL();
        }

        /// <summary>
        /// Every user interaction is reported to the owner form through RecordActivity.
        /// </summary>
        private void Click_btnRecordActivity(object sender, EventArgs e)
        {
            formCLIA.RecordActivity();
        }

        private void KeyDown_RecordActivity(object sender, KeyEventArgs e)
        {
            formCLIA.RecordActivity();
        }

        /// <summary>
        /// Used by the "Default" interval entry. It calls the two-argument form with the
        /// nominal-to-limits direction, gated by CliaLimitsCalc.
        /// </summary>
        private void ApplyDefaultInterval()
        {
            ApplyDefaultInterval(true);
        }

        /// <summary>
        /// Selects the gate flag for each direction: CliaNominalCLCalc for limits-to-nominal,
        /// CliaLimitsCalc for nominal-to-limits.
        /// </summary>
        private void ApplyDefaultInterval(bool fromNominalValues)
        {
            if (!fromNominalValues)
            {
                ApplyDefaultInterval(fromNominalValues, CliaNominalCLCalc);
            }
            else
            {
                ApplyDefaultInterval(fromNominalValues, CliaLimitsCalc);
            }
        }

        /// <summary>
        /// In the nominal-to-limits direction, Low uses ±15 percent for glucose and ±25 percent for
        /// the others. Normal and Elevated use ±15 percent, except lactate at ±20 percent. Example,
        /// Low with nominal 4.00: glucose 3.40/4.60, lactate 3.00/5.00. The other direction sets
        /// nominal = (min + max) / 2. When calculateOther is false, or no level is selected,
        /// nothing changes.
        /// </summary>
        private void ApplyDefaultInterval(bool fromNominalValues, bool calculateOther)
        {
            double minValue;
            double maxValue;
            double nominalValue;
            double apply = 0.15;
            if (fromNominalValues)
            {
                if (calculateOther)
                {
                    switch (ControlLevelSelection)
                    {
                        case 0:
                            nominalValue = InvariantParse.DoParse(tbGlucoseNominal.Text);
                            tbGlucoseLow.Text = (nominalValue * (1 - apply)).ToString("F");
                            tbGlucoseHigh.Text = (nominalValue * (1 + apply)).ToString("F");

                            // Changing apply here carries over to every later analyte in this
                            // case, so the order of the blocks sets which percent each one gets.
                            apply = 0.25;
                            nominalValue = InvariantParse.DoParse(tbLactateNominal.Text);
                            tbLactateLow.Text = (nominalValue * (1 - apply)).ToString("F");
                            tbLactateHigh.Text = (nominalValue * (1 + apply)).ToString("F");

                            nominalValue = InvariantParse.DoParse(tbGlycerolNominal.Text);
                            tbGlycerolLow.Text = (nominalValue * (1 - apply)).ToString("F");
                            tbGlycerolHigh.Text = (nominalValue * (1 + apply)).ToString("F");

                            nominalValue = InvariantParse.DoParse(tbPyruvateNominal.Text);
                            tbPyruvateLow.Text = (nominalValue * (1 - apply)).ToString("F");
                            tbPyruvateHigh.Text = (nominalValue * (1 + apply)).ToString("F");

                            nominalValue = InvariantParse.DoParse(tbGlutamateNominal.Text);
                            tbGlutamateLow.Text = (nominalValue * (1 - apply)).ToString("F");
                            tbGlutamateHigh.Text = (nominalValue * (1 + apply)).ToString("F");

                            break;
                        case 1:
                        case 2:
                            nominalValue = InvariantParse.DoParse(tbGlucoseNominal.Text);
                            tbGlucoseLow.Text = (nominalValue * (1 - apply)).ToString("F");
                            tbGlucoseHigh.Text = (nominalValue * (1 + apply)).ToString("F");

                            // Only lactate gets 20 percent; apply is set back to 15 percent for
                            // the remaining three analytes.
                            apply = 0.20;
                            nominalValue = InvariantParse.DoParse(tbLactateNominal.Text);
                            tbLactateLow.Text = (nominalValue * (1 - apply)).ToString("F");
                            tbLactateHigh.Text = (nominalValue * (1 + apply)).ToString("F");

                            apply = 0.15;
                            nominalValue = InvariantParse.DoParse(tbPyruvateNominal.Text);
                            tbPyruvateLow.Text = (nominalValue * (1 - apply)).ToString("F");
                            tbPyruvateHigh.Text = (nominalValue * (1 + apply)).ToString("F");

                            nominalValue = InvariantParse.DoParse(tbGlycerolNominal.Text);
                            tbGlycerolLow.Text = (nominalValue * (1 - apply)).ToString("F");
                            tbGlycerolHigh.Text = (nominalValue * (1 + apply)).ToString("F");

                            nominalValue = InvariantParse.DoParse(tbGlutamateNominal.Text);
                            tbGlutamateLow.Text = (nominalValue * (1 - apply)).ToString("F");
                            tbGlutamateHigh.Text = (nominalValue * (1 + apply)).ToString("F");
                            break;
                    }
                }
            }
            else
            {
                if (calculateOther)
                {
                    switch (ControlLevelSelection)
                    {
                        case 0:
                        case 1:
                        case 2:
                            minValue = InvariantParse.DoParse(tbGlucoseLow.Text);
                            maxValue = InvariantParse.DoParse(tbGlucoseHigh.Text);
                            tbGlucoseNominal.Text = ((minValue + maxValue) / 2.0).ToString("F");

                            minValue = InvariantParse.DoParse(tbLactateLow.Text);
                            maxValue = InvariantParse.DoParse(tbLactateHigh.Text);
                            tbLactateNominal.Text = ((minValue + maxValue) / 2.0).ToString("F");

                            minValue = InvariantParse.DoParse(tbPyruvateLow.Text);
                            maxValue = InvariantParse.DoParse(tbPyruvateHigh.Text);
                            tbPyruvateNominal.Text = ((minValue + maxValue) / 2.0).ToString("F");

                            minValue = InvariantParse.DoParse(tbGlycerolLow.Text);
                            maxValue = InvariantParse.DoParse(tbGlycerolHigh.Text);
                            tbGlycerolNominal.Text = ((minValue + maxValue) / 2.0).ToString("F");

                            minValue = InvariantParse.DoParse(tbGlutamateLow.Text);
                            maxValue = InvariantParse.DoParse(tbGlutamateHigh.Text);
                            tbGlutamateNominal.Text = ((minValue + maxValue) / 2.0).ToString("F");

                            break;
                    }
                }
            }

        }

        /// <summary>
        /// Colours one analyte's panel by comparing its nominal with the midpoint of min and max.
        /// Example: min 4, max 6 gives a centre of 5. Nominal 5.6 deviates by 0.12, so the panel
        /// turns red and sets NominalCLWarning. Nominal 5.4 deviates by 0.08 and turns green. A
        /// parse failure turns it yellow. Skipped entirely while isScanning is true.
        /// </summary>
        private void SetWarning(string analyte)
        {
            if (isScanning)
            {
                return;
            }

            double minValue = 0;
            double maxValue = 0;
            double centerValue = 0;
            switch (analyte)
            {
                case "GLU":
                    try
                    {
                        minValue = InvariantParse.DoParse(tbGlucoseLow.Text);
                        maxValue = InvariantParse.DoParse(tbGlucoseHigh.Text);
                        double nominal = InvariantParse.DoParse(tbGlucoseNominal.Text);
                        centerValue = (minValue + maxValue) / 2.0;
                        // Double division does not throw. A centre of 0 with a non-zero nominal
                        // gives infinity and red, and 0/0 gives NaN, which fails the test and
                        // gives green.
                        if (Math.Abs(nominal / centerValue - 1.0) > 0.10)
                        {
                            pnlGlucose.BackColor = Color.Red;
                            NominalCLWarning = true;
                        }
                        else
                        {
                            pnlGlucose.BackColor = Color.Green;
                        }
                    }
                    catch
                    {
                        pnlGlucose.BackColor = Color.Yellow;
                    }
                    break;
                case "LAC":
                    try
                    {
                        minValue = InvariantParse.DoParse(tbLactateLow.Text);
                        maxValue = InvariantParse.DoParse(tbLactateHigh.Text);
                        double nominal = InvariantParse.DoParse(tbLactateNominal.Text);
                        centerValue = (minValue + maxValue) / 2.0;
                        if (Math.Abs(nominal / centerValue - 1.0) > 0.10)
                        {
                            pnlLactate.BackColor = Color.Red;
                            NominalCLWarning = true;
                        }
                        else
                        {
                            pnlLactate.BackColor = Color.Green;
                        }
                    }
                    catch
                    {
                        pnlLactate.BackColor = Color.Yellow;
                    }
                    break;
                case "PYR":
                    try
                    {
                        minValue = InvariantParse.DoParse(tbPyruvateLow.Text);
                        maxValue = InvariantParse.DoParse(tbPyruvateHigh.Text);
                        double nominal = InvariantParse.DoParse(tbPyruvateNominal.Text);
                        centerValue = (minValue + maxValue) / 2.0;
                        if (Math.Abs(nominal / centerValue - 1.0) > 0.10)
                        {
                            pnlPyruvate.BackColor = Color.Red;
                            NominalCLWarning = true;
                        }
                        else
                        {
                            pnlPyruvate.BackColor = Color.Green;
                        }
                    }
                    catch
                    {
                        pnlPyruvate.BackColor = Color.Yellow;
                    }
                    break;
                case "GLY":
                    try
                    {
                        minValue = InvariantParse.DoParse(tbGlycerolLow.Text);
                        maxValue = InvariantParse.DoParse(tbGlycerolHigh.Text);
                        double nominal = InvariantParse.DoParse(tbGlycerolNominal.Text);
                        centerValue = (minValue + maxValue) / 2.0;
                        if (Math.Abs(nominal / centerValue - 1.0) > 0.10)
                        {
                            pnlGlycerol.BackColor = Color.Red;
                            NominalCLWarning = true;
                        }
                        else
                        {
                            pnlGlycerol.BackColor = Color.Green;
                        }
                    }
                    catch
                    {
                        pnlGlycerol.BackColor = Color.Yellow;
                    }
                    break;
                case "GLT":
                    try
                    {
                        minValue = InvariantParse.DoParse(tbGlutamateLow.Text);
                        maxValue = InvariantParse.DoParse(tbGlutamateHigh.Text);
                        double nominal = InvariantParse.DoParse(tbGlutamateNominal.Text);
                        centerValue = (minValue + maxValue) / 2.0;
                        if (Math.Abs(nominal / centerValue - 1.0) > 0.10)
                        {
                            pnlGlutamate.BackColor = Color.Red;
                            NominalCLWarning = true;
                        }
                        else
                        {
                            pnlGlutamate.BackColor = Color.Green;
                        }
                    }
                    catch
                    {
                        pnlGlutamate.BackColor = Color.Yellow;
                    }
                    break;
            }
        }

        /// <summary>
        /// Fires on both check and uncheck, so the guard acts only for the newly checked button. It
        /// loads Low into the form and, in automatic mode, lets SetApplyInterval pick an interval
        /// entry, which can rewrite the limits.
        /// </summary>
        private void rbLow_CheckedChanged(object sender, EventArgs e)
        {
            if (rbLow.Checked)
            {
                ControlLevelSelection = 0;
                UpdateControlLevelsInForm();
                if (!CliaNominalCLManualCalc)
                {
                    SetApplyInterval();
                }
            }
        }

        /// <summary>
        /// Elevated counterpart: selection 2, same reload and interval handling.
        /// </summary>
        private void rbElevated_CheckedChanged(object sender, EventArgs e)
        {
            if (rbElevated.Checked)
            {
                ControlLevelSelection = 2;
                UpdateControlLevelsInForm();
                if (!CliaNominalCLManualCalc)
                {
                    SetApplyInterval();
                }
            }
        }

        /// <summary>
        /// Focus moves only when the scanner panel is visible. GotFocus ties that visibility to
        /// useBarcodeScanner.
        /// </summary>
        public void BarcodeScannerFocus()
        {
            if (pnlBarcodeScanner.Visible)
            {
                tbBarcodeScanner.Focus();
            }
        }

        /// <summary>
        /// Re-applies the scanner and manual-calculation settings each time the form gets focus.
        /// The static flags can therefore change between visits and take effect on the next focus.
        /// </summary>
        private void FormControlLevels_GotFocus(object sender, EventArgs e)
        {
            string lot = "";
            if (CLIA.GetLOT(ref lot))
            {
                lblLOTnumber.Text = lot;
                sipManualLOT.Text = lot;
            }
            sipManualLOT.Enabled = CliaNominalCLManualCalc;
            pnlBarcodeScanner.Visible = formCLIA.useBarcodeScanner;
            btnCalculateNominalCL.Visible = CliaNominalCLManualCalc;
            MILEDEX.WinCEControls.Sound.Silent = formCLIA.useBarcodeScanner;
            if (CliaLimitsCalc)
            {
                lblPleaseScan.Text = "Please scan Levels";
            }
            else
            {
                lblPleaseScan.Text = "Please scan Intervals";
            }
            BarcodeScannerFocus();
        }

        /// <summary>
        /// Shared guard that keeps SetWarning quiet while scan or calculation code fills the boxes.
        /// It is reset in the finally below and by SetWarningAll.
        /// </summary>
        private bool isScanning = false;
        /// <summary>
        /// When true, each scanned line goes to ControlSamplesScan_Keyup instead of the interval
        /// parser below.
        /// </summary>
        private bool IsControlSamplesScan = false;
        /// <summary>
        /// Keeps a wrong-format scan from opening a message box for every following line. Reset at
        /// an end marker or after a completed UREA line.
        /// </summary>
        private bool MessageBoxAlreadyUp = false;
        /// <summary>
        /// Acts only on Enter (key value 13) with a non-empty box. A line is a header, an end
        /// marker, a LOT line or an analyte line, and it is dispatched by mode and format. The
        /// outer finally resets isScanning on every exit path, including the early returns.
        /// </summary>
        private void tbBarcodeScanner_KeyUp(object sender, KeyEventArgs e)
        {
            isScanning = true;
            try
            {
                if (tbBarcodeScanner.Text.Equals(""))
                {
                    return;
                }
                int keyValue = e.KeyValue;
                if (keyValue.Equals(13))
                {
                    // Dots are later replaced with this current-culture separator. In a comma
                    // culture, "GLUCOSE=4.5=5.5" becomes "GLUCOSE=4,5=5,5" before it is split.
                    string tempDigitSeparator = CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator;
                    try
                    {
                        if (IsControlSamplesScan)
                        {
                            ControlSamplesScan_Keyup(e);
                            return;
                        }
                        else
                        {
                            // The header is honoured only outside a block. In limits mode it
                            // starts a control-samples block; in interval mode it shows a message
                            // and sets MessageBoxAlreadyUp.
                            if (rowCounter < 0)
                            {
                                if (tbBarcodeScanner.Text.ToUpper().Equals("NOMINAL CONTROL LEVELS"))
                                {
                                    if (CliaLimitsCalc)
                                    {
                                        rowCounter = 0;
                                        IsControlSamplesScan = true;
                                        return;
                                    }

                                    MessageBox.Show("Please scan Intervals instead");
                                    MessageBoxAlreadyUp = true;
                                    return;
                                }
                            }
                            // The end marker abandons any partial scan. It clears the collected
                            // lines and re-arms the header and message-box state.
                            if (tbBarcodeScanner.Text.ToUpper().Equals("BARCODE SCAN END"))
                            {
                                MessageBoxAlreadyUp = false;
                                rowCounter = -10;
                                IsControlSamplesScan = false;
                                readStrings.Clear();
                                return;
                            }
                            // In limits mode, any other line outside a block is rejected, with at
                            // most one message until the state is reset.
                            if (CliaLimitsCalc)
                            {
                                if (MessageBoxAlreadyUp)
                                {
                                    return;
                                }
                                MessageBox.Show("Please scan Levels instead");
                                MessageBoxAlreadyUp = true;
                                return;
                            }
                        }

                        if (tbBarcodeScanner.Text.IndexOf(".") >= 0)
                        {
                            tbBarcodeScanner.Text = tbBarcodeScanner.Text.Replace(".", tempDigitSeparator);
                        }

                        // Keywords anywhere in the line set intervalMode. LOW and ELEVATED also
                        // check the matching radio button, which reloads that level from CLIA.
                        // NORMAL only sets the mode.
                        if (tbBarcodeScanner.Text.ToUpper().IndexOf("LOW") >= 0) { intervalMode = IntervalMode.Low; rbLow.Checked = true; };
                        if (tbBarcodeScanner.Text.ToUpper().IndexOf("ELEVATED") >= 0) { intervalMode = IntervalMode.Elevated; rbElevated.Checked = true; };
                        if (tbBarcodeScanner.Text.ToUpper().IndexOf("NORMAL") >= 0) { intervalMode = IntervalMode.Normal; }
                        // Splits on any of the listed separator characters. "GLUCOSE=4.00=5.00"
                        // gives three parts and "LOT=T1" gives two. Lines with any other part
                        // count are ignored.
                        string[] _strings = tbBarcodeScanner.Text.ToUpper().Split(new char[] { '´', '=', ')', 'é', 'à', '\'', '-', '/', '!' });
                        keyValue = _strings.Length;
                        switch (keyValue)
                        {
                            case 2:
                                if (!_strings[0].Equals("LOT"))
                                {
                                    return;
                                }
                                // A two-part line counts only when its first part is exactly
                                // "LOT". It sets the manual LOT box and starts readStrings with
                                // the unit flag and the LOT.
                                sipManualLOT.Text = _strings[1];
                                if (CLIA.GlucoseUnit.Equals(GlucoseUnitEnum.mg_per_dL))
                                {
                                    readStrings.Add(string.Format("{0}={1}", CLIA.GlucoseUnitIsmg_per_dL, "1"));
                                }
                                else
                                {
                                    readStrings.Add(string.Format("{0}={1}", CLIA.GlucoseUnitIsmg_per_dL, "0"));
                                }
                                readStrings.Add(string.Format("LOT={0}", _strings[1]));
                                break;
                            // The first part names the analyte, and parts two and three fill its
                            // min and max boxes. Their TextChanged handlers store the values in
                            // CLIA; the warnings stay off while isScanning is true.
                            case 3:
                                switch (_strings[0])
                                {
                                    case "GLUCOSE":
                                        tbGlucoseLow.Text = _strings[1];
                                        tbGlucoseHigh.Text = _strings[2];
                                        break;
                                    case "LACTATE":
                                        tbLactateLow.Text = _strings[1];
                                        tbLactateHigh.Text = _strings[2];
                                        break;
                                    case "PYRUVATE":
                                        tbPyruvateLow.Text = _strings[1];
                                        tbPyruvateHigh.Text = _strings[2];
                                        break;
                                    case "GLYCEROL":
                                        tbGlycerolLow.Text = _strings[1];
                                        tbGlycerolHigh.Text = _strings[2];
                                        break;
                                    case "GLUTAMATE":
                                        tbGlutamateLow.Text = _strings[1];
                                        tbGlutamateHigh.Text = _strings[2];
                                        break;
                                    // A UREA line closes an interval block only in Elevated mode.
                                    // It computes midpoint nominals for Elevated and then Low,
                                    // appends both sections, saves the file, and recolours all
                                    // panels. In other modes the line is ignored.
                                    case "UREA":
                                        if (intervalMode.Equals(IntervalMode.Elevated))
                                        {
                                            if (CliaNominalCLCalc)
                                            {
                                                rbElevated.Checked = true;
                                                ApplyDefaultInterval(false);
                                                AddRemainingStrings();

                                                rbLow.Checked = true;
                                                ApplyDefaultInterval(false);
                                                AddRemainingStrings();

                                                SaveNominalControlLevels();
                                            }
                                            readStrings.Clear();
                                            SetWarningAll();
                                            MessageBoxAlreadyUp = false;
                                        }
                                        break;
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    finally
                    {
                        // Runs even after an early return, so each scanned line starts from an
                        // empty, focused box.
                        tbBarcodeScanner.Text = "";
                        tbBarcodeScanner.Focus();
                    }
                }
            }
            finally
            {
                isScanning = false;
            }
        }

        /// <summary>
        /// Recomputes all five warning colours from scratch, first clearing isScanning and
        /// NominalCLWarning. The calculate button is shown if any analyte warns or manual mode is
        /// on, and in scanner mode focus returns to the scan box.
        /// </summary>
        private void SetWarningAll()
        {
            isScanning = false;
            NominalCLWarning = false;
            SetWarning("GLU");
            SetWarning("LAC");
            SetWarning("PYR");
            SetWarning("GLY");
            SetWarning("GLT");
            btnCalculateNominalCL.Visible = NominalCLWarning || CliaNominalCLManualCalc;

            if (formCLIA.useBarcodeScanner)
            {
                MILEDEX.WinCEControls.Sound.Silent = formCLIA.useBarcodeScanner;
                tbBarcodeScanner.Focus();
            }
        }

        /// <summary>
        /// Appends one level section: "[Elevated]" if that button is checked, otherwise "[Low]".
        /// Then come the five nominal texts and glucose twice, once as the nominal divided by 18.02
        /// and once as typed. Example: 90.10 / 18.02 gives 5.00.
        /// </summary>
        private void AddRemainingStrings()
        {
            if (rbElevated.Checked)
            {
                readStrings.Add("[Elevated]");
            }
            else
            {
                readStrings.Add("[Low]");
            }
            readStrings.Add(string.Format("{0}={1}", "Glucose", tbGlucoseNominal.Text));
            readStrings.Add(string.Format("{0}={1}", "Lactate", tbLactateNominal.Text));
            readStrings.Add(string.Format("{0}={1}", "Pyruvate", tbPyruvateNominal.Text));
            readStrings.Add(string.Format("{0}={1}", "Glycerol", tbGlycerolNominal.Text));
            readStrings.Add(string.Format("{0}={1}", "Glutamate", tbGlutamateNominal.Text));

            value = InvariantParse.DoParse(tbGlucoseNominal.Text);
            readStrings.Add(string.Format("{0}={1}", CLIA.GlucosemMName, (value / 18.02).ToString("F")));
            readStrings.Add(string.Format("{0}={1}", CLIA.GlucosemgName, tbGlucoseNominal.Text));
        }

        /// <summary>
        /// Scratch value used only by AddRemainingStrings.
        /// </summary>
        private double value;
        /// <summary>
        /// Handles lines inside a limits-mode block. Section keywords become "[Low]", "[Normal]" or
        /// "[Elevated]". A LOT line is kept verbatim and copied to the LOT box without its first
        /// four characters, so "LOT=T1" gives "T1". Other lines are stored after mapping ")" to "="
        /// and "?" to "_".
        /// </summary>
        private void ControlSamplesScan_Keyup(KeyEventArgs e)
        {
            try
            {
                if (rowCounter < 0)
                {
                    if (tbBarcodeScanner.Text.ToUpper().Equals("NOMINAL CONTROL LEVELS"))
                    {
                        rowCounter = 0;
                    }
                }
                else
                {
                    tbBarcodeScanner.Text = tbBarcodeScanner.Text.Replace(")", "=");
                    tbBarcodeScanner.Text = tbBarcodeScanner.Text.Replace("?", "_");
                    // The keyword tests run in this order. A line is classified by the first
                    // keyword it contains, so a value line containing "LOW" would become a section
                    // header.
                    if (tbBarcodeScanner.Text.ToUpper().IndexOf("LOW") > -1)
                    {
                        readStrings.Add("[Low]");
                    }
                    else if (tbBarcodeScanner.Text.ToUpper().IndexOf("NORMAL") > -1)
                    {
                        readStrings.Add("[Normal]");
                    }
                    else if (tbBarcodeScanner.Text.ToUpper().IndexOf("ELEVATED") > -1)
                    {
                        readStrings.Add("[Elevated]");
                    }
                    else if (tbBarcodeScanner.Text.ToUpper().IndexOf("LOT") > -1)
                    {
                        readStrings.Add(tbBarcodeScanner.Text);
                        sipManualLOT.Text = tbBarcodeScanner.Text.ToUpper().Remove(0, 4); //Remove "LOT="
                    }
                    else if (tbBarcodeScanner.Text.ToUpper().IndexOf("BARCODE SCAN END") > -1)
                    {
                        // End of block: save the collected lines, let CLIA reload its nominal
                        // levels, then in limits mode derive min/max from the new nominals for the
                        // shown level. The radio button is then switched so the other level is
                        // loaded and derived too.
                        rowCounter = -10;
                        IsControlSamplesScan = false;
                        MessageBoxAlreadyUp = false;
                        SaveNominalControlLevels();
                        CLIA.UpdateNominalControlLevels();

                        if (CliaLimitsCalc)
                        {
                            UpdateControlLevelsInForm();
                            ApplyDefaultInterval(true);

                            if (rbLow.Checked)
                            {
                                rbElevated.Checked = true;
                            }
                            else
                            {
                                rbLow.Checked = true;
                            }
                            UpdateControlLevelsInForm();
                            ApplyDefaultInterval(true);
                        }

                        readStrings.Clear();
                        SetWarningAll();
                    }
                    else
                    {
                        readStrings.Add(tbBarcodeScanner.Text);
                    }

                    // Incremented after every handled line, including the end marker, which moves
                    // -10 to -9. Any negative value means a new header is required.
                    rowCounter++;
                }

            }
            finally
            {
                tbBarcodeScanner.Text = "";
                tbBarcodeScanner.Focus();
            }
        }

        /// <summary>
        /// Overwrites the nominal-levels file at its fixed path with readStrings in order. The
        /// glucose unit flag line is rewritten to match CLIA's current unit: "=1" becomes "=0"
        /// under mmol/L and the reverse under mg/dL, keeping the first 22 characters. All I/O
        /// errors are swallowed and nothing is reported.
        /// </summary>
        private void SaveNominalControlLevels()
        {
            try
            {
                StreamWriter sw = new StreamWriter(@"C:\PELNOVIK\MCU\CLIA\NominalControlLevels.ini");
                try
                {
                    try
                    {
                        foreach (string _string in readStrings)
                        {
                            string temp = _string;
                            //Invert to user unit
                            if (_string.ToUpper().IndexOf("GLUCOSEUNITIS") > -1)
                            {
                                if (_string.IndexOf("=1") > -1)
                                {
                                    if (CLIA.GetUnit("Glucose").Equals("mmol/L"))
                                    {
                                        temp = _string.Substring(0, 22) + "=0";
                                    }
                                }
                                else
                                {
                                    if (CLIA.GetUnit("Glucose").Equals("mg/dL"))
                                    {
                                        temp = _string.Substring(0, 22) + "=1";
                                    }
                                }
                            }
                            sw.WriteLine(temp);

                        }
                    }
                    catch { }
                }
                finally
                {
                    sw.Close();
                }
            }
            catch { }
        }

        /// <summary>
        /// Runs after CheckedChanged has reloaded the Elevated values, so the colours reflect the
        /// newly loaded level.
        /// </summary>
        private void rbElevated_Click(object sender, EventArgs e)
        {
            SetWarningAll();
            Click_btnRecordActivity(sender, e);
        }

        /// <summary>
        /// Low counterpart: recolour after the reload, then record activity.
        /// </summary>
        private void rbLow_Click(object sender, EventArgs e)
        {
            SetWarningAll();
            Click_btnRecordActivity(sender, e);
        }

        private void sipManualLOT_Validating(object sender, CancelEventArgs e)
        {
        }

        /// <summary>
        /// Pins the form to the top-left corner. The assignment raises this event again, but the
        /// comparison stops the repeat.
        /// </summary>
        private void FormControlLevels_LocationChanged(object sender, EventArgs e)
        {
            Point loc = new Point(0, 0);
            if (Location != loc)
            {
                Location = loc;
            }
        }

        /// <summary>
        /// Highlights the focused entry box and opens the on-screen keyboard. textBox_Leave undoes
        /// both.
        /// </summary>
        private void textBox_Enter(object sender, EventArgs e)
        {
            (sender as TextBox).BackColor = Color.Yellow;
            MILEDEX.OSAccess.OS_Access.StartOsk();
        }

        /// <summary>
        /// Restores the default window colour and closes the on-screen keyboard opened in
        /// textBox_Enter.
        /// </summary>
        private void textBox_Leave(object sender, EventArgs e)
        {
            (sender as TextBox).BackColor = System.Drawing.SystemColors.Window;
            MILEDEX.OSAccess.OS_Access.StopOsk();
        }
    }
}
