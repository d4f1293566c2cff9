/*
 * Runs the reagent cassette screen: a code typed into three three-character boxes, the state of
 * eight reagent bottle positions with their calibration times and linearity intervals, and the
 * buttons that open and close the reagent rack. Controller messages enter through DisplayRunInfo,
 * which updates bottle contents, calibration states and the rack flags ReagentRackIsOut and
 * NoReagentRack; those flags drive SetButtons and which panels are visible.
 * UpdateCassetteInformation pulls calibration status and the rack code from the IViewController
 * and pushes each state into both this form's indicators and the FormStatusBar indicators, keeping
 * the two in step. The form is shown by DoActivate, called from the Activate methods, and hidden
 * by Finish, which also stops the on-screen keyboard and re-enables the status bar indicators.
 * Only one instance may be constructed, and other code reaches it through GetUniqueInstance.
 */
using System;
using System.IO;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using MILEDEX.ViewLibrary;
using MILEDEX.ViewLibrary.Interfaces;
using MILEDEX.ViewLibrary.Enumerations;
using MILEDEX.ViewLibrary.DataClasses;
using MILEDEX.RunInformation;
using MILEDEX.OSAccess;
using MILEDEX.WinCEControls;
using MILEDEX.SeriesBase;

namespace MILEDEX.Common.GUI
{
	/// <summary>
	/// Summary description for FormCassetteCode.
	/// </summary>
	public class FormCassetteCode : FormWithTryAction
	{
		/// <summary>
		/// Every hardware query, rack command, bottle update and calibration lookup goes through
		/// this controller. It is set once in the constructor.
		/// </summary>
		IViewController theIViewController;
		private Label labelEnterReagentCassetteCode;
		/// <summary>
		/// Made visible only by the catch in CheckReagentCassetteCode, when decoding a
		/// nine-character code throws; the Return button is hidden at the same moment.
		/// </summary>
		private TransparentLabel transparentLabelCodeError;
		private PictureBox pictureBox2;
		/// <summary>
		/// Sits at the same screen position as No Code, so visibility alone decides which of the
		/// two the user sees.
		/// </summary>
		private ColoredButton coloredButtonChangeReagentCassette;
		private Label labelReagentCassetteCode;
		private Label label1;
		private Label label2;
		private Label labelExpireDate;
		private Label labelRemainingAnalyses;
		private Label label3;
		/// <summary>
		/// Return and Cancel share one screen position. enableLabels, SetButtons and
		/// CheckReagentCassetteCode toggle which one is visible.
		/// </summary>
		private ColoredButton coloredButtonReturn;
		private Label label4;
		private Label labelCode;
		private TransparentPanel transparentPanel3;
		private TransparentPanel transparentPanelChange;
		private TransparentPanel transparentPanelStatus;
		private Label label5;
		private TransparentLabel transparentLabel1;
		private SIPTextBox textBoxReagentCassetteCode1;
		private TransparentPanel transparentPanelCassetteCode;
		private SIPTextBox textBoxReagentCassetteCode2;
		private SIPTextBox textBoxReagentCassetteCode3;
		private TransparentPanel transparentPanel2;
		private TransparentPanel transparentPanel4;
		private Label labelUpdating;
        /// <summary>
        /// Shown while the Change button has asked for the rack to open, and hidden again when
        /// ReagentRackIsOut becomes true.
        /// </summary>
        private TransparentLabel transparentLabelEjection;
        /// <summary>
        /// Expiry of the inserted cassette, taken from the first calibration status in
        /// UpdateCassetteInformation. It starts at DateTime.MaxValue, so CheckExpireDate treats the
        /// cassette as not expired until a real date arrives.
        /// </summary>
        DateTime expireDate = DateTime.MaxValue;
        /// <summary>
        /// While this is true, the three TextChanged handlers return at once. Filling the boxes
        /// from code therefore does not rebuild CassetteCode or rerun validation after each box.
        /// </summary>
        bool NoTextBoxCheck = false;
        private ColoredButton coloredButtonNoCode;
        /// <summary>
        /// Form handed to Activate(Form); ActivateForm resets it to null.
        /// </summary>
        private Form fromForm;
        private ColoredButton coloredButtonCancel;
        /// <summary>
        /// The three boxes' text joined into nine characters, or an empty string.
        /// CheckReagentCassetteCode, the rack close calls and UsingCassette all read this field
        /// rather than the boxes.
        /// </summary>
        public string CassetteCode = "";
        private TransparentPanel transparentPanelReagentIndicators;
        private ReagentVialStatus reagentVialStatus1;
        private Label labelBottle1CalibrationDateTime;
        private Label labelBottle7CalibrationDateTime;
        private Label labelBottle8CalibrationDateTime;
        private ReagentVialStatus reagentVialStatus8;
        private ReagentVialStatus reagentVialStatus7;
        private ReagentVialStatus reagentVialStatus6;
        private ReagentVialStatus reagentVialStatus5;
        private ReagentVialStatus reagentVialStatus4;
        private ReagentVialStatus reagentVialStatus3;
        private ReagentVialStatus reagentVialStatus2;
        private Label labelBottle6CalibrationDateTime;
        private Label labelBottle5CalibrationDateTime;
        private Label labelBottle4CalibrationDateTime;
        private Label labelBottle3CalibrationDateTime;
        private Label labelBottle2CalibrationDateTime;
        private Label labelBottle1;
        private Label labelBottle2;
        private Label labelBottle3;
        private Label labelBottle4;
        private Label labelBottle5;
        private Label labelBottle6;
        private Label labelBottle8;
        private Label labelBottle7;

        /// <summary>
        /// The two radio buttons choose between cassette code mode and custom mode. UseCassetteCode
        /// reads and writes rbUseCode.Checked directly.
        /// </summary>
        private RadioButtonSound rbUseCode;
        private RadioButtonSound rbCustom;
        private Panel pnlCassetteCode;
        private TransparentPanel pnlEditPosition;
        private TransparentLabel lblPositionButtons;
        private ColoredButton btnEditPosition1;
        private ColoredButton btnEditPosition2;
        private ColoredButton btnEditPosition3;
        private ColoredButton btnEditPosition4;
        private ColoredButton btnEditPosition5;
        private ColoredButton btnEditPosition6;
        private TransparentPanel transparentPanel1;
        private ColoredButton btnEditPosition8;
        private ColoredButton btnEditPosition7;
        /// <summary>
        /// Set true only for the extended hardware in SetupHardware.
        /// </summary>
        private bool allowCustomReagents;
        private ColoredButton btnSetProductionCode;
        private ColoredButton btnSetCleaningCode;
        /// <summary>
        /// Source of the localized message texts, fetched through CommonGui's own GetUniqueInstance
        /// with the same controller.
        /// </summary>
        CommonGui theCommonGui = null;
        /// <summary>
        /// Passed to the constructor. Together with UseCassetteCode, it decides whether the
        /// Production and Cleaning code buttons appear while the rack is out.
        /// </summary>
        bool productionMode = false;

        /// <summary>
        /// Type values passed to RackCodeConverter.Encode by CreateCode: this one for the
        /// Production button and the next one for the Cleaning button.
        /// </summary>
        private const uint RACK_CODE_PRODUCTION = 0u;
        private const uint RACK_CODE_CLEANING = 255u;

        #region singleton(-ish)

        /// <summary>
        /// Holds the first constructed form. The constructor refuses a second instance, and
        /// GetUniqueInstance hands this one out.
        /// </summary>
        static FormCassetteCode uniqueInstance = null;
        /// <summary>
        /// Builds the controls, registers the single instance, and stores the controller and
        /// production flag. It then puts the form into the rack-in layout and gives each indicator
        /// the analyte and reagent codes that later lookups compare against.
        /// </summary>
        public FormCassetteCode(IViewController anIViewController, bool inProductionMode)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // InitializeComponent has already run when this check fails. The exception stops a
            // second form from replacing the one stored in uniqueInstance.
            if (uniqueInstance != null)
            { throw new System.ApplicationException("Singleton! (with strange implementation) Use GetUniqueInstance() instead"); }
            uniqueInstance = this;

            theIViewController = anIViewController;
            theCommonGui = CommonGui.GetUniqueInstance(theIViewController);
            productionMode = inProductionMode;
            
            // Hidden at start. SetButtons shows them again only when the rack is out, cassette
            // codes are in use and productionMode is true.
            btnSetProductionCode.Visible = false;
            btnSetCleaningCode.Visible = false;

            // Going through the property runs its setter, which lays out the rack-in buttons and
            // titles the edit panel. With false, the setter does not touch the indicators, so no
            // hardware query happens here. UseCassetteCode is still false at this point because
            // SetupHardware has not run yet.
            ReagentRackIsOut = false;

            // hide labels until set
            transparentLabelEjection.Visible = false; // ejecting

            // FindReagentLabel and FindLabel match an analyte against these AnalyteCode values.
            // Because every ReagentCode here is non-empty, UsingCassette returns false until a
            // nine-character code is set or SetReagentsInfo clears these codes.
            reagentVialStatus1.AnalyteCode = "Glucose"; reagentVialStatus1.ReagentCode = "GlucoseReagent";
            reagentVialStatus2.AnalyteCode = "Lactate"; reagentVialStatus2.ReagentCode = "LactateReagent";
            reagentVialStatus3.AnalyteCode = "Pyruvate"; reagentVialStatus3.ReagentCode = "PyruvateReagent";
            reagentVialStatus4.AnalyteCode = "Glycerol"; reagentVialStatus4.ReagentCode = "GlycerolReagent";
            reagentVialStatus5.AnalyteCode = "Glutamate"; reagentVialStatus5.ReagentCode = "GlutamateReagent";
            reagentVialStatus6.AnalyteCode = "Urea"; reagentVialStatus6.ReagentCode = "UreaReagent";
            reagentVialStatus7.AnalyteCode = "AutoControlLow"; reagentVialStatus7.ReagentCode = "AutoControlLow";
            reagentVialStatus8.AnalyteCode = "AutoControlMedium"; reagentVialStatus8.ReagentCode = "AutoControlMedium";
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
		protected override void Dispose( bool disposing )
		{
            // Only forwards to the base class.
            base.Dispose(disposing);
		}
		
		/// <summary>
		/// Designer layout. Each code box takes at most three characters and names the next control
		/// in NextControl, and the code panel starts disabled. Return and Cancel share one
		/// position, as do No Code and Change, so only visibility separates them. All eight
		/// indicators call reagentIndicator_Click, and the bottle name labels forward to it. The
		/// indicators are added to their panel from 8 down to 1, which sets the order
		/// FindReagentIndicator walks through them.
		/// </summary>
		private void InitializeComponent()
		{
            this.textBoxReagentCassetteCode1 = new MILEDEX.WinCEControls.SIPTextBox();
            this.textBoxReagentCassetteCode2 = new MILEDEX.WinCEControls.SIPTextBox();
            this.textBoxReagentCassetteCode3 = new MILEDEX.WinCEControls.SIPTextBox();
            this.coloredButtonNoCode = new MILEDEX.WinCEControls.ColoredButton();
            this.coloredButtonChangeReagentCassette = new MILEDEX.WinCEControls.ColoredButton();
            this.coloredButtonReturn = new MILEDEX.WinCEControls.ColoredButton();
            this.labelEnterReagentCassetteCode = new System.Windows.Forms.Label();
            this.transparentLabelCodeError = new MILEDEX.WinCEControls.TransparentLabel();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.labelReagentCassetteCode = new System.Windows.Forms.Label();
            this.labelBottle1 = new System.Windows.Forms.Label();
            this.labelBottle2 = new System.Windows.Forms.Label();
            this.labelBottle3 = new System.Windows.Forms.Label();
            this.labelBottle4 = new System.Windows.Forms.Label();
            this.labelBottle5 = new System.Windows.Forms.Label();
            this.labelBottle6 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.labelExpireDate = new System.Windows.Forms.Label();
            this.labelRemainingAnalyses = new System.Windows.Forms.Label();
            this.transparentPanelStatus = new MILEDEX.WinCEControls.TransparentPanel();
            this.transparentPanelReagentIndicators = new MILEDEX.WinCEControls.TransparentPanel();
            this.reagentVialStatus8 = new MILEDEX.WinCEControls.ReagentVialStatus();
            this.reagentVialStatus7 = new MILEDEX.WinCEControls.ReagentVialStatus();
            this.reagentVialStatus6 = new MILEDEX.WinCEControls.ReagentVialStatus();
            this.reagentVialStatus5 = new MILEDEX.WinCEControls.ReagentVialStatus();
            this.reagentVialStatus4 = new MILEDEX.WinCEControls.ReagentVialStatus();
            this.reagentVialStatus3 = new MILEDEX.WinCEControls.ReagentVialStatus();
            this.reagentVialStatus2 = new MILEDEX.WinCEControls.ReagentVialStatus();
            this.reagentVialStatus1 = new MILEDEX.WinCEControls.ReagentVialStatus();
            this.labelBottle8 = new System.Windows.Forms.Label();
            this.labelBottle8CalibrationDateTime = new System.Windows.Forms.Label();
            this.labelBottle7 = new System.Windows.Forms.Label();
            this.labelBottle7CalibrationDateTime = new System.Windows.Forms.Label();
            this.labelUpdating = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.labelBottle6CalibrationDateTime = new System.Windows.Forms.Label();
            this.labelBottle5CalibrationDateTime = new System.Windows.Forms.Label();
            this.labelBottle4CalibrationDateTime = new System.Windows.Forms.Label();
            this.labelBottle3CalibrationDateTime = new System.Windows.Forms.Label();
            this.labelBottle2CalibrationDateTime = new System.Windows.Forms.Label();
            this.transparentPanel3 = new MILEDEX.WinCEControls.TransparentPanel();
            this.labelBottle1CalibrationDateTime = new System.Windows.Forms.Label();
            this.labelCode = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.transparentPanelChange = new MILEDEX.WinCEControls.TransparentPanel();
            this.transparentLabel1 = new MILEDEX.WinCEControls.TransparentLabel();
            this.transparentPanelCassetteCode = new MILEDEX.WinCEControls.TransparentPanel();
            this.transparentPanel4 = new MILEDEX.WinCEControls.TransparentPanel();
            this.transparentPanel2 = new MILEDEX.WinCEControls.TransparentPanel();
            this.transparentLabelEjection = new MILEDEX.WinCEControls.TransparentLabel();
            this.coloredButtonCancel = new MILEDEX.WinCEControls.ColoredButton();
            this.rbCustom = new MILEDEX.WinCEControls.RadioButtonSound();
            this.rbUseCode = new MILEDEX.WinCEControls.RadioButtonSound();
            this.pnlCassetteCode = new System.Windows.Forms.Panel();
            this.pnlEditPosition = new MILEDEX.WinCEControls.TransparentPanel();
            this.btnEditPosition8 = new MILEDEX.WinCEControls.ColoredButton();
            this.btnEditPosition7 = new MILEDEX.WinCEControls.ColoredButton();
            this.btnEditPosition6 = new MILEDEX.WinCEControls.ColoredButton();
            this.btnEditPosition5 = new MILEDEX.WinCEControls.ColoredButton();
            this.btnEditPosition4 = new MILEDEX.WinCEControls.ColoredButton();
            this.btnEditPosition3 = new MILEDEX.WinCEControls.ColoredButton();
            this.btnEditPosition2 = new MILEDEX.WinCEControls.ColoredButton();
            this.lblPositionButtons = new MILEDEX.WinCEControls.TransparentLabel();
            this.btnEditPosition1 = new MILEDEX.WinCEControls.ColoredButton();
            this.transparentPanel1 = new MILEDEX.WinCEControls.TransparentPanel();
            this.btnSetProductionCode = new MILEDEX.WinCEControls.ColoredButton();
            this.btnSetCleaningCode = new MILEDEX.WinCEControls.ColoredButton();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.transparentPanelStatus.SuspendLayout();
            this.transparentPanelReagentIndicators.SuspendLayout();
            this.transparentPanelCassetteCode.SuspendLayout();
            this.pnlCassetteCode.SuspendLayout();
            this.pnlEditPosition.SuspendLayout();
            this.transparentPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBoxReagentCassetteCode1
            // 
            this.textBoxReagentCassetteCode1.AcceptsTab = true;
            this.textBoxReagentCassetteCode1.CassetteCodeScanProof = false;
            this.textBoxReagentCassetteCode1.DiacriticCharacters = false;
            this.textBoxReagentCassetteCode1.FolderProof = false;
            this.textBoxReagentCassetteCode1.Font = new System.Drawing.Font("Arial", 24F);
            this.textBoxReagentCassetteCode1.GreekCharacters = false;
            this.textBoxReagentCassetteCode1.LastControl = null;
            this.textBoxReagentCassetteCode1.Location = new System.Drawing.Point(3, 3);
            this.textBoxReagentCassetteCode1.MaxLength = 3;
            this.textBoxReagentCassetteCode1.Name = "textBoxReagentCassetteCode1";
            this.textBoxReagentCassetteCode1.NextControl = this.textBoxReagentCassetteCode2;
            this.textBoxReagentCassetteCode1.Numeric = false;
            this.textBoxReagentCassetteCode1.RussianCharacters = false;
            this.textBoxReagentCassetteCode1.Size = new System.Drawing.Size(104, 44);
            this.textBoxReagentCassetteCode1.TabIndex = 4;
            this.textBoxReagentCassetteCode1.UpperCase = false;
            this.textBoxReagentCassetteCode1.Click += new System.EventHandler(this.txtbox_Click);
            this.textBoxReagentCassetteCode1.TextChanged += new System.EventHandler(this.textBoxReagentCassetteCode1_TextChanged);
            this.textBoxReagentCassetteCode1.Enter += new System.EventHandler(this.txtbox_Enter);
            this.textBoxReagentCassetteCode1.GotFocus += new System.EventHandler(this.textBoxReagentCassetteCode1_GotFocus);
            this.textBoxReagentCassetteCode1.Leave += new System.EventHandler(this.txtbox_Leave);
            this.textBoxReagentCassetteCode1.LostFocus += new System.EventHandler(this.textBoxReagentCassetteCode1_LostFocus);
            // 
            // textBoxReagentCassetteCode2
            // 
            this.textBoxReagentCassetteCode2.AcceptsTab = true;
            this.textBoxReagentCassetteCode2.CassetteCodeScanProof = false;
            this.textBoxReagentCassetteCode2.DiacriticCharacters = false;
            this.textBoxReagentCassetteCode2.FolderProof = false;
            this.textBoxReagentCassetteCode2.Font = new System.Drawing.Font("Arial", 24F);
            this.textBoxReagentCassetteCode2.GreekCharacters = false;
            this.textBoxReagentCassetteCode2.LastControl = null;
            this.textBoxReagentCassetteCode2.Location = new System.Drawing.Point(122, 3);
            this.textBoxReagentCassetteCode2.MaxLength = 3;
            this.textBoxReagentCassetteCode2.Name = "textBoxReagentCassetteCode2";
            this.textBoxReagentCassetteCode2.NextControl = this.textBoxReagentCassetteCode3;
            this.textBoxReagentCassetteCode2.Numeric = false;
            this.textBoxReagentCassetteCode2.RussianCharacters = false;
            this.textBoxReagentCassetteCode2.Size = new System.Drawing.Size(104, 44);
            this.textBoxReagentCassetteCode2.TabIndex = 3;
            this.textBoxReagentCassetteCode2.UpperCase = false;
            this.textBoxReagentCassetteCode2.Click += new System.EventHandler(this.txtbox_Click);
            this.textBoxReagentCassetteCode2.TextChanged += new System.EventHandler(this.textBoxReagentCassetteCode2_TextChanged);
            this.textBoxReagentCassetteCode2.Enter += new System.EventHandler(this.txtbox_Enter);
            this.textBoxReagentCassetteCode2.GotFocus += new System.EventHandler(this.textBoxReagentCassetteCode2_GotFocus);
            this.textBoxReagentCassetteCode2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxReagentCassetteCode2_KeyPress);
            this.textBoxReagentCassetteCode2.Leave += new System.EventHandler(this.txtbox_Leave);
            this.textBoxReagentCassetteCode2.LostFocus += new System.EventHandler(this.textBoxReagentCassetteCode2_LostFocus);
            // 
            // textBoxReagentCassetteCode3
            // 
            this.textBoxReagentCassetteCode3.AcceptsTab = true;
            this.textBoxReagentCassetteCode3.CassetteCodeScanProof = false;
            this.textBoxReagentCassetteCode3.DiacriticCharacters = false;
            this.textBoxReagentCassetteCode3.FolderProof = false;
            this.textBoxReagentCassetteCode3.Font = new System.Drawing.Font("Arial", 24F);
            this.textBoxReagentCassetteCode3.GreekCharacters = false;
            this.textBoxReagentCassetteCode3.LastControl = null;
            this.textBoxReagentCassetteCode3.Location = new System.Drawing.Point(241, 3);
            this.textBoxReagentCassetteCode3.MaxLength = 3;
            this.textBoxReagentCassetteCode3.Name = "textBoxReagentCassetteCode3";
            this.textBoxReagentCassetteCode3.NextControl = this.coloredButtonNoCode;
            this.textBoxReagentCassetteCode3.Numeric = false;
            this.textBoxReagentCassetteCode3.RussianCharacters = false;
            this.textBoxReagentCassetteCode3.Size = new System.Drawing.Size(104, 44);
            this.textBoxReagentCassetteCode3.TabIndex = 0;
            this.textBoxReagentCassetteCode3.UpperCase = false;
            this.textBoxReagentCassetteCode3.Click += new System.EventHandler(this.txtbox_Click);
            this.textBoxReagentCassetteCode3.TextChanged += new System.EventHandler(this.textBoxReagentCassetteCode3_TextChanged);
            this.textBoxReagentCassetteCode3.Enter += new System.EventHandler(this.txtbox_Enter);
            this.textBoxReagentCassetteCode3.GotFocus += new System.EventHandler(this.textBoxReagentCassetteCode3_GotFocus);
            this.textBoxReagentCassetteCode3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxReagentCassetteCode3_KeyPress);
            this.textBoxReagentCassetteCode3.Leave += new System.EventHandler(this.txtbox_Leave);
            this.textBoxReagentCassetteCode3.LostFocus += new System.EventHandler(this.textBoxReagentCassetteCode3_LostFocus);
            // 
            // coloredButtonNoCode
            // 
            this.coloredButtonNoCode.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(204)))), ((int)(((byte)(153)))));
            this.coloredButtonNoCode.BackColorControl = null;
            this.coloredButtonNoCode.Blink = 0;
            this.coloredButtonNoCode.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.coloredButtonNoCode.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Bold);
            this.coloredButtonNoCode.LastControl = null;
            this.coloredButtonNoCode.Location = new System.Drawing.Point(624, 168);
            this.coloredButtonNoCode.MultipleLines = false;
            this.coloredButtonNoCode.Name = "coloredButtonNoCode";
            this.coloredButtonNoCode.NextControl = this.coloredButtonChangeReagentCassette;
            this.coloredButtonNoCode.NormalImage = null;
            this.coloredButtonNoCode.PressedImage = null;
            this.coloredButtonNoCode.RepeatKey = false;
            this.coloredButtonNoCode.Size = new System.Drawing.Size(128, 48);
            this.coloredButtonNoCode.TabIndex = 5;
            this.coloredButtonNoCode.Text = "No Code";
            this.coloredButtonNoCode.Transparent = false;
            this.coloredButtonNoCode.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.coloredButtonNoCode.Click += new System.EventHandler(this.coloredButtonNoCode_Click);
            // 
            // coloredButtonChangeReagentCassette
            // 
            this.coloredButtonChangeReagentCassette.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(204)))), ((int)(((byte)(153)))));
            this.coloredButtonChangeReagentCassette.BackColorControl = null;
            this.coloredButtonChangeReagentCassette.Blink = 0;
            this.coloredButtonChangeReagentCassette.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.coloredButtonChangeReagentCassette.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Bold);
            this.coloredButtonChangeReagentCassette.LastControl = null;
            this.coloredButtonChangeReagentCassette.Location = new System.Drawing.Point(624, 168);
            this.coloredButtonChangeReagentCassette.MultipleLines = false;
            this.coloredButtonChangeReagentCassette.Name = "coloredButtonChangeReagentCassette";
            this.coloredButtonChangeReagentCassette.NextControl = this.coloredButtonReturn;
            this.coloredButtonChangeReagentCassette.NormalImage = null;
            this.coloredButtonChangeReagentCassette.PressedImage = null;
            this.coloredButtonChangeReagentCassette.RepeatKey = false;
            this.coloredButtonChangeReagentCassette.Size = new System.Drawing.Size(128, 48);
            this.coloredButtonChangeReagentCassette.TabIndex = 6;
            this.coloredButtonChangeReagentCassette.Text = "Change";
            this.coloredButtonChangeReagentCassette.Transparent = false;
            this.coloredButtonChangeReagentCassette.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.coloredButtonChangeReagentCassette.Click += new System.EventHandler(this.coloredButtonChangeReagentCassette_Click);
            // 
            // coloredButtonReturn
            // 
            this.coloredButtonReturn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(204)))), ((int)(((byte)(153)))));
            this.coloredButtonReturn.BackColorControl = null;
            this.coloredButtonReturn.Blink = 0;
            this.coloredButtonReturn.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.coloredButtonReturn.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Bold);
            this.coloredButtonReturn.LastControl = null;
            this.coloredButtonReturn.Location = new System.Drawing.Point(624, 530);
            this.coloredButtonReturn.MultipleLines = false;
            this.coloredButtonReturn.Name = "coloredButtonReturn";
            this.coloredButtonReturn.NextControl = this.textBoxReagentCassetteCode1;
            this.coloredButtonReturn.NormalImage = null;
            this.coloredButtonReturn.PressedImage = null;
            this.coloredButtonReturn.RepeatKey = false;
            this.coloredButtonReturn.Size = new System.Drawing.Size(128, 36);
            this.coloredButtonReturn.TabIndex = 11;
            this.coloredButtonReturn.Text = "Return";
            this.coloredButtonReturn.Transparent = false;
            this.coloredButtonReturn.Type = MILEDEX.WinCEControls.KeyType.OK;
            this.coloredButtonReturn.Click += new System.EventHandler(this.coloredButtonReturn_Click);
            // 
            // labelEnterReagentCassetteCode
            // 
            this.labelEnterReagentCassetteCode.Font = new System.Drawing.Font("Arial", 21.75F);
            this.labelEnterReagentCassetteCode.Location = new System.Drawing.Point(0, 8);
            this.labelEnterReagentCassetteCode.Name = "labelEnterReagentCassetteCode";
            this.labelEnterReagentCassetteCode.Size = new System.Drawing.Size(408, 48);
            this.labelEnterReagentCassetteCode.TabIndex = 0;
            this.labelEnterReagentCassetteCode.Text = "Enter Reagent Cassette code";
            this.labelEnterReagentCassetteCode.Visible = false;
            this.labelEnterReagentCassetteCode.ParentChanged += new System.EventHandler(this.labelEnterReagentCassetteCode_ParentChanged);
            // 
            // transparentLabelCodeError
            // 
            this.transparentLabelCodeError.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(192)))), ((int)(((byte)(224)))));
            this.transparentLabelCodeError.Blink = 0;
            this.transparentLabelCodeError.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold);
            this.transparentLabelCodeError.ForeColor = System.Drawing.Color.Red;
            this.transparentLabelCodeError.FrameColor = System.Drawing.Color.Black;
            this.transparentLabelCodeError.Framed = false;
            this.transparentLabelCodeError.Location = new System.Drawing.Point(536, 56);
            this.transparentLabelCodeError.Name = "transparentLabelCodeError";
            this.transparentLabelCodeError.Size = new System.Drawing.Size(232, 23);
            this.transparentLabelCodeError.TabIndex = 2;
            this.transparentLabelCodeError.Text = "* Code is not correct";
            this.transparentLabelCodeError.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.transparentLabelCodeError.Transparent = false;
            this.transparentLabelCodeError.Visible = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Location = new System.Drawing.Point(0, 0);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(800, 48);
            this.pictureBox2.TabIndex = 10;
            this.pictureBox2.TabStop = false;
            // 
            // labelReagentCassetteCode
            // 
            this.labelReagentCassetteCode.Font = new System.Drawing.Font("Arial", 21.75F);
            this.labelReagentCassetteCode.Location = new System.Drawing.Point(80, 8);
            this.labelReagentCassetteCode.Name = "labelReagentCassetteCode";
            this.labelReagentCassetteCode.Size = new System.Drawing.Size(324, 48);
            this.labelReagentCassetteCode.TabIndex = 2;
            this.labelReagentCassetteCode.Text = "Reagent Cassette code";
            // 
            // labelBottle1
            // 
            this.labelBottle1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.labelBottle1.Location = new System.Drawing.Point(38, 153);
            this.labelBottle1.Name = "labelBottle1";
            this.labelBottle1.Size = new System.Drawing.Size(122, 28);
            this.labelBottle1.TabIndex = 21;
            this.labelBottle1.Click += new System.EventHandler(this.labelBottle1_Click);
            // 
            // labelBottle2
            // 
            this.labelBottle2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.labelBottle2.Location = new System.Drawing.Point(38, 181);
            this.labelBottle2.Name = "labelBottle2";
            this.labelBottle2.Size = new System.Drawing.Size(122, 28);
            this.labelBottle2.TabIndex = 22;
            this.labelBottle2.Click += new System.EventHandler(this.labelBottle2_Click);
            // 
            // labelBottle3
            // 
            this.labelBottle3.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.labelBottle3.Location = new System.Drawing.Point(38, 209);
            this.labelBottle3.Name = "labelBottle3";
            this.labelBottle3.Size = new System.Drawing.Size(122, 28);
            this.labelBottle3.TabIndex = 23;
            this.labelBottle3.Click += new System.EventHandler(this.labelBottle3_Click);
            // 
            // labelBottle4
            // 
            this.labelBottle4.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.labelBottle4.Location = new System.Drawing.Point(38, 237);
            this.labelBottle4.Name = "labelBottle4";
            this.labelBottle4.Size = new System.Drawing.Size(122, 28);
            this.labelBottle4.TabIndex = 24;
            this.labelBottle4.Click += new System.EventHandler(this.labelBottle4_Click);
            // 
            // labelBottle5
            // 
            this.labelBottle5.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.labelBottle5.Location = new System.Drawing.Point(38, 265);
            this.labelBottle5.Name = "labelBottle5";
            this.labelBottle5.Size = new System.Drawing.Size(122, 28);
            this.labelBottle5.TabIndex = 25;
            this.labelBottle5.Click += new System.EventHandler(this.labelBottle5_Click);
            // 
            // labelBottle6
            // 
            this.labelBottle6.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.labelBottle6.Location = new System.Drawing.Point(38, 293);
            this.labelBottle6.Name = "labelBottle6";
            this.labelBottle6.Size = new System.Drawing.Size(122, 28);
            this.labelBottle6.TabIndex = 26;
            this.labelBottle6.Text = "Calibrator";
            this.labelBottle6.Click += new System.EventHandler(this.labelBottle6_Click);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(8, 64);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(136, 24);
            this.label1.TabIndex = 18;
            this.label1.Text = "Expire date:";
            this.label1.ParentChanged += new System.EventHandler(this.label1_ParentChanged);
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.label2.Location = new System.Drawing.Point(8, 96);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(176, 20);
            this.label2.TabIndex = 20;
            this.label2.Text = "Remaining analyses:";
            this.label2.ParentChanged += new System.EventHandler(this.label2_ParentChanged);
            // 
            // labelExpireDate
            // 
            this.labelExpireDate.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.labelExpireDate.Location = new System.Drawing.Point(152, 64);
            this.labelExpireDate.Name = "labelExpireDate";
            this.labelExpireDate.Size = new System.Drawing.Size(224, 24);
            this.labelExpireDate.TabIndex = 19;
            this.labelExpireDate.ParentChanged += new System.EventHandler(this.labelExpireDate_ParentChanged);
            // 
            // labelRemainingAnalyses
            // 
            this.labelRemainingAnalyses.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.labelRemainingAnalyses.Location = new System.Drawing.Point(192, 96);
            this.labelRemainingAnalyses.Name = "labelRemainingAnalyses";
            this.labelRemainingAnalyses.Size = new System.Drawing.Size(100, 23);
            this.labelRemainingAnalyses.TabIndex = 17;
            this.labelRemainingAnalyses.ParentChanged += new System.EventHandler(this.labelRemainingAnalyses_ParentChanged);
            // 
            // transparentPanelStatus
            // 
            this.transparentPanelStatus.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.transparentPanelStatus.Controls.Add(this.transparentPanelReagentIndicators);
            this.transparentPanelStatus.Controls.Add(this.labelBottle8);
            this.transparentPanelStatus.Controls.Add(this.labelBottle8CalibrationDateTime);
            this.transparentPanelStatus.Controls.Add(this.labelBottle7);
            this.transparentPanelStatus.Controls.Add(this.labelBottle7CalibrationDateTime);
            this.transparentPanelStatus.Controls.Add(this.labelUpdating);
            this.transparentPanelStatus.Controls.Add(this.label5);
            this.transparentPanelStatus.Controls.Add(this.labelBottle6CalibrationDateTime);
            this.transparentPanelStatus.Controls.Add(this.labelBottle5CalibrationDateTime);
            this.transparentPanelStatus.Controls.Add(this.labelBottle4CalibrationDateTime);
            this.transparentPanelStatus.Controls.Add(this.labelBottle3CalibrationDateTime);
            this.transparentPanelStatus.Controls.Add(this.labelBottle2CalibrationDateTime);
            this.transparentPanelStatus.Controls.Add(this.transparentPanel3);
            this.transparentPanelStatus.Controls.Add(this.labelBottle1CalibrationDateTime);
            this.transparentPanelStatus.Controls.Add(this.labelCode);
            this.transparentPanelStatus.Controls.Add(this.label4);
            this.transparentPanelStatus.Controls.Add(this.label3);
            this.transparentPanelStatus.Controls.Add(this.labelRemainingAnalyses);
            this.transparentPanelStatus.Controls.Add(this.label1);
            this.transparentPanelStatus.Controls.Add(this.labelExpireDate);
            this.transparentPanelStatus.Controls.Add(this.label2);
            this.transparentPanelStatus.Controls.Add(this.labelBottle1);
            this.transparentPanelStatus.Controls.Add(this.labelBottle2);
            this.transparentPanelStatus.Controls.Add(this.labelBottle3);
            this.transparentPanelStatus.Controls.Add(this.labelBottle4);
            this.transparentPanelStatus.Controls.Add(this.labelBottle5);
            this.transparentPanelStatus.Controls.Add(this.labelBottle6);
            this.transparentPanelStatus.Frame = MILEDEX.WinCEControls.FrameType.Box;
            this.transparentPanelStatus.Framed = true;
            this.transparentPanelStatus.Location = new System.Drawing.Point(216, 176);
            this.transparentPanelStatus.Name = "transparentPanelStatus";
            this.transparentPanelStatus.PenColor = System.Drawing.Color.Black;
            this.transparentPanelStatus.Size = new System.Drawing.Size(380, 380);
            this.transparentPanelStatus.TabIndex = 9;
            this.transparentPanelStatus.Transparent = false;
            // 
            // transparentPanelReagentIndicators
            // 
            this.transparentPanelReagentIndicators.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.transparentPanelReagentIndicators.Controls.Add(this.reagentVialStatus8);
            this.transparentPanelReagentIndicators.Controls.Add(this.reagentVialStatus7);
            this.transparentPanelReagentIndicators.Controls.Add(this.reagentVialStatus6);
            this.transparentPanelReagentIndicators.Controls.Add(this.reagentVialStatus5);
            this.transparentPanelReagentIndicators.Controls.Add(this.reagentVialStatus4);
            this.transparentPanelReagentIndicators.Controls.Add(this.reagentVialStatus3);
            this.transparentPanelReagentIndicators.Controls.Add(this.reagentVialStatus2);
            this.transparentPanelReagentIndicators.Controls.Add(this.reagentVialStatus1);
            this.transparentPanelReagentIndicators.Frame = MILEDEX.WinCEControls.FrameType.Box;
            this.transparentPanelReagentIndicators.Framed = false;
            this.transparentPanelReagentIndicators.Location = new System.Drawing.Point(8, 150);
            this.transparentPanelReagentIndicators.Name = "transparentPanelReagentIndicators";
            this.transparentPanelReagentIndicators.PenColor = System.Drawing.Color.Black;
            this.transparentPanelReagentIndicators.Size = new System.Drawing.Size(24, 222);
            this.transparentPanelReagentIndicators.TabIndex = 0;
            this.transparentPanelReagentIndicators.Transparent = false;
            // 
            // reagentVialStatus8
            // 
            this.reagentVialStatus8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.reagentVialStatus8.Blink = false;
            this.reagentVialStatus8.LinearityInterval = MILEDEX.WinCEControls.LinearityIntervalEnum.Normal;
            this.reagentVialStatus8.Location = new System.Drawing.Point(1, 200);
            this.reagentVialStatus8.Name = "reagentVialStatus8";
            this.reagentVialStatus8.Position = 8;
            this.reagentVialStatus8.ReagentType = MILEDEX.WinCEControls.EnumReagentType.Unknown;
            this.reagentVialStatus8.Remaining = MILEDEX.WinCEControls.RemainingReagentEnum.Full;
            this.reagentVialStatus8.Silent = true;
            this.reagentVialStatus8.Size = new System.Drawing.Size(22, 22);
            this.reagentVialStatus8.Status = MILEDEX.WinCEControls.ReagentStatus.Inactive;
            this.reagentVialStatus8.TabIndex = 0;
            this.reagentVialStatus8.Click += new System.EventHandler(this.reagentIndicator_Click);
            // 
            // reagentVialStatus7
            // 
            this.reagentVialStatus7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.reagentVialStatus7.Blink = false;
            this.reagentVialStatus7.LinearityInterval = MILEDEX.WinCEControls.LinearityIntervalEnum.Normal;
            this.reagentVialStatus7.Location = new System.Drawing.Point(1, 172);
            this.reagentVialStatus7.Name = "reagentVialStatus7";
            this.reagentVialStatus7.Position = 7;
            this.reagentVialStatus7.ReagentType = MILEDEX.WinCEControls.EnumReagentType.Unknown;
            this.reagentVialStatus7.Remaining = MILEDEX.WinCEControls.RemainingReagentEnum.Full;
            this.reagentVialStatus7.Silent = true;
            this.reagentVialStatus7.Size = new System.Drawing.Size(22, 22);
            this.reagentVialStatus7.Status = MILEDEX.WinCEControls.ReagentStatus.Inactive;
            this.reagentVialStatus7.TabIndex = 1;
            this.reagentVialStatus7.Click += new System.EventHandler(this.reagentIndicator_Click);
            // 
            // reagentVialStatus6
            // 
            this.reagentVialStatus6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.reagentVialStatus6.Blink = false;
            this.reagentVialStatus6.LinearityInterval = MILEDEX.WinCEControls.LinearityIntervalEnum.Normal;
            this.reagentVialStatus6.Location = new System.Drawing.Point(1, 144);
            this.reagentVialStatus6.Name = "reagentVialStatus6";
            this.reagentVialStatus6.Position = 6;
            this.reagentVialStatus6.ReagentType = MILEDEX.WinCEControls.EnumReagentType.Unknown;
            this.reagentVialStatus6.Remaining = MILEDEX.WinCEControls.RemainingReagentEnum.Full;
            this.reagentVialStatus6.Silent = true;
            this.reagentVialStatus6.Size = new System.Drawing.Size(22, 22);
            this.reagentVialStatus6.Status = MILEDEX.WinCEControls.ReagentStatus.Inactive;
            this.reagentVialStatus6.TabIndex = 2;
            this.reagentVialStatus6.Click += new System.EventHandler(this.reagentIndicator_Click);
            // 
            // reagentVialStatus5
            // 
            this.reagentVialStatus5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.reagentVialStatus5.Blink = false;
            this.reagentVialStatus5.LinearityInterval = MILEDEX.WinCEControls.LinearityIntervalEnum.Normal;
            this.reagentVialStatus5.Location = new System.Drawing.Point(1, 116);
            this.reagentVialStatus5.Name = "reagentVialStatus5";
            this.reagentVialStatus5.Position = 5;
            this.reagentVialStatus5.ReagentType = MILEDEX.WinCEControls.EnumReagentType.Unknown;
            this.reagentVialStatus5.Remaining = MILEDEX.WinCEControls.RemainingReagentEnum.Full;
            this.reagentVialStatus5.Silent = true;
            this.reagentVialStatus5.Size = new System.Drawing.Size(22, 22);
            this.reagentVialStatus5.Status = MILEDEX.WinCEControls.ReagentStatus.Inactive;
            this.reagentVialStatus5.TabIndex = 3;
            this.reagentVialStatus5.Click += new System.EventHandler(this.reagentIndicator_Click);
            // 
            // reagentVialStatus4
            // 
            this.reagentVialStatus4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.reagentVialStatus4.Blink = false;
            this.reagentVialStatus4.LinearityInterval = MILEDEX.WinCEControls.LinearityIntervalEnum.Normal;
            this.reagentVialStatus4.Location = new System.Drawing.Point(1, 88);
            this.reagentVialStatus4.Name = "reagentVialStatus4";
            this.reagentVialStatus4.Position = 4;
            this.reagentVialStatus4.ReagentType = MILEDEX.WinCEControls.EnumReagentType.Unknown;
            this.reagentVialStatus4.Remaining = MILEDEX.WinCEControls.RemainingReagentEnum.Full;
            this.reagentVialStatus4.Silent = true;
            this.reagentVialStatus4.Size = new System.Drawing.Size(22, 22);
            this.reagentVialStatus4.Status = MILEDEX.WinCEControls.ReagentStatus.Inactive;
            this.reagentVialStatus4.TabIndex = 4;
            this.reagentVialStatus4.Click += new System.EventHandler(this.reagentIndicator_Click);
            // 
            // reagentVialStatus3
            // 
            this.reagentVialStatus3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.reagentVialStatus3.Blink = false;
            this.reagentVialStatus3.LinearityInterval = MILEDEX.WinCEControls.LinearityIntervalEnum.Normal;
            this.reagentVialStatus3.Location = new System.Drawing.Point(1, 60);
            this.reagentVialStatus3.Name = "reagentVialStatus3";
            this.reagentVialStatus3.Position = 3;
            this.reagentVialStatus3.ReagentType = MILEDEX.WinCEControls.EnumReagentType.Unknown;
            this.reagentVialStatus3.Remaining = MILEDEX.WinCEControls.RemainingReagentEnum.Full;
            this.reagentVialStatus3.Silent = true;
            this.reagentVialStatus3.Size = new System.Drawing.Size(22, 22);
            this.reagentVialStatus3.Status = MILEDEX.WinCEControls.ReagentStatus.Inactive;
            this.reagentVialStatus3.TabIndex = 5;
            this.reagentVialStatus3.Click += new System.EventHandler(this.reagentIndicator_Click);
            // 
            // reagentVialStatus2
            // 
            this.reagentVialStatus2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.reagentVialStatus2.Blink = false;
            this.reagentVialStatus2.LinearityInterval = MILEDEX.WinCEControls.LinearityIntervalEnum.Normal;
            this.reagentVialStatus2.Location = new System.Drawing.Point(1, 32);
            this.reagentVialStatus2.Name = "reagentVialStatus2";
            this.reagentVialStatus2.Position = 2;
            this.reagentVialStatus2.ReagentType = MILEDEX.WinCEControls.EnumReagentType.Unknown;
            this.reagentVialStatus2.Remaining = MILEDEX.WinCEControls.RemainingReagentEnum.Full;
            this.reagentVialStatus2.Silent = true;
            this.reagentVialStatus2.Size = new System.Drawing.Size(22, 22);
            this.reagentVialStatus2.Status = MILEDEX.WinCEControls.ReagentStatus.Inactive;
            this.reagentVialStatus2.TabIndex = 6;
            this.reagentVialStatus2.Click += new System.EventHandler(this.reagentIndicator_Click);
            // 
            // reagentVialStatus1
            // 
            this.reagentVialStatus1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.reagentVialStatus1.Blink = false;
            this.reagentVialStatus1.LinearityInterval = MILEDEX.WinCEControls.LinearityIntervalEnum.Normal;
            this.reagentVialStatus1.Location = new System.Drawing.Point(1, 4);
            this.reagentVialStatus1.Name = "reagentVialStatus1";
            this.reagentVialStatus1.Position = 1;
            this.reagentVialStatus1.ReagentType = MILEDEX.WinCEControls.EnumReagentType.Unknown;
            this.reagentVialStatus1.Remaining = MILEDEX.WinCEControls.RemainingReagentEnum.Full;
            this.reagentVialStatus1.Silent = true;
            this.reagentVialStatus1.Size = new System.Drawing.Size(22, 22);
            this.reagentVialStatus1.Status = MILEDEX.WinCEControls.ReagentStatus.Inactive;
            this.reagentVialStatus1.TabIndex = 7;
            this.reagentVialStatus1.Click += new System.EventHandler(this.reagentIndicator_Click);
            // 
            // labelBottle8
            // 
            this.labelBottle8.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.labelBottle8.Location = new System.Drawing.Point(38, 349);
            this.labelBottle8.Name = "labelBottle8";
            this.labelBottle8.Size = new System.Drawing.Size(122, 28);
            this.labelBottle8.TabIndex = 1;
            this.labelBottle8.Click += new System.EventHandler(this.labelBottle8_Click);
            // 
            // labelBottle8CalibrationDateTime
            // 
            this.labelBottle8CalibrationDateTime.Font = new System.Drawing.Font("Arial", 9.75F);
            this.labelBottle8CalibrationDateTime.Location = new System.Drawing.Point(160, 349);
            this.labelBottle8CalibrationDateTime.Name = "labelBottle8CalibrationDateTime";
            this.labelBottle8CalibrationDateTime.Size = new System.Drawing.Size(216, 16);
            this.labelBottle8CalibrationDateTime.TabIndex = 2;
            // 
            // labelBottle7
            // 
            this.labelBottle7.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.labelBottle7.Location = new System.Drawing.Point(38, 321);
            this.labelBottle7.Name = "labelBottle7";
            this.labelBottle7.Size = new System.Drawing.Size(122, 28);
            this.labelBottle7.TabIndex = 3;
            this.labelBottle7.Click += new System.EventHandler(this.labelBottle7_Click);
            // 
            // labelBottle7CalibrationDateTime
            // 
            this.labelBottle7CalibrationDateTime.Font = new System.Drawing.Font("Arial", 9.75F);
            this.labelBottle7CalibrationDateTime.Location = new System.Drawing.Point(160, 322);
            this.labelBottle7CalibrationDateTime.Name = "labelBottle7CalibrationDateTime";
            this.labelBottle7CalibrationDateTime.Size = new System.Drawing.Size(216, 16);
            this.labelBottle7CalibrationDateTime.TabIndex = 4;
            // 
            // labelUpdating
            // 
            this.labelUpdating.Font = new System.Drawing.Font("Arial", 14.25F);
            this.labelUpdating.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.labelUpdating.Location = new System.Drawing.Point(104, 48);
            this.labelUpdating.Name = "labelUpdating";
            this.labelUpdating.Size = new System.Drawing.Size(168, 24);
            this.labelUpdating.TabIndex = 5;
            this.labelUpdating.Text = "Updating ...";
            this.labelUpdating.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.label5.Location = new System.Drawing.Point(8, 128);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(176, 20);
            this.label5.TabIndex = 6;
            this.label5.Text = "Positions:";
            // 
            // labelBottle6CalibrationDateTime
            // 
            this.labelBottle6CalibrationDateTime.Font = new System.Drawing.Font("Arial", 9.75F);
            this.labelBottle6CalibrationDateTime.Location = new System.Drawing.Point(160, 295);
            this.labelBottle6CalibrationDateTime.Name = "labelBottle6CalibrationDateTime";
            this.labelBottle6CalibrationDateTime.Size = new System.Drawing.Size(216, 16);
            this.labelBottle6CalibrationDateTime.TabIndex = 7;
            // 
            // labelBottle5CalibrationDateTime
            // 
            this.labelBottle5CalibrationDateTime.Font = new System.Drawing.Font("Arial", 9.75F);
            this.labelBottle5CalibrationDateTime.Location = new System.Drawing.Point(160, 268);
            this.labelBottle5CalibrationDateTime.Name = "labelBottle5CalibrationDateTime";
            this.labelBottle5CalibrationDateTime.Size = new System.Drawing.Size(216, 16);
            this.labelBottle5CalibrationDateTime.TabIndex = 8;
            // 
            // labelBottle4CalibrationDateTime
            // 
            this.labelBottle4CalibrationDateTime.Font = new System.Drawing.Font("Arial", 9.75F);
            this.labelBottle4CalibrationDateTime.Location = new System.Drawing.Point(160, 240);
            this.labelBottle4CalibrationDateTime.Name = "labelBottle4CalibrationDateTime";
            this.labelBottle4CalibrationDateTime.Size = new System.Drawing.Size(216, 16);
            this.labelBottle4CalibrationDateTime.TabIndex = 9;
            // 
            // labelBottle3CalibrationDateTime
            // 
            this.labelBottle3CalibrationDateTime.Font = new System.Drawing.Font("Arial", 9.75F);
            this.labelBottle3CalibrationDateTime.Location = new System.Drawing.Point(160, 212);
            this.labelBottle3CalibrationDateTime.Name = "labelBottle3CalibrationDateTime";
            this.labelBottle3CalibrationDateTime.Size = new System.Drawing.Size(216, 16);
            this.labelBottle3CalibrationDateTime.TabIndex = 10;
            // 
            // labelBottle2CalibrationDateTime
            // 
            this.labelBottle2CalibrationDateTime.Font = new System.Drawing.Font("Arial", 9.75F);
            this.labelBottle2CalibrationDateTime.Location = new System.Drawing.Point(160, 184);
            this.labelBottle2CalibrationDateTime.Name = "labelBottle2CalibrationDateTime";
            this.labelBottle2CalibrationDateTime.Size = new System.Drawing.Size(216, 16);
            this.labelBottle2CalibrationDateTime.TabIndex = 11;
            // 
            // transparentPanel3
            // 
            this.transparentPanel3.Frame = MILEDEX.WinCEControls.FrameType.Box;
            this.transparentPanel3.Framed = true;
            this.transparentPanel3.Location = new System.Drawing.Point(0, 120);
            this.transparentPanel3.Name = "transparentPanel3";
            this.transparentPanel3.PenColor = System.Drawing.Color.Black;
            this.transparentPanel3.Size = new System.Drawing.Size(380, 2);
            this.transparentPanel3.TabIndex = 12;
            this.transparentPanel3.Transparent = false;
            // 
            // labelBottle1CalibrationDateTime
            // 
            this.labelBottle1CalibrationDateTime.Font = new System.Drawing.Font("Arial", 9.75F);
            this.labelBottle1CalibrationDateTime.Location = new System.Drawing.Point(160, 156);
            this.labelBottle1CalibrationDateTime.Name = "labelBottle1CalibrationDateTime";
            this.labelBottle1CalibrationDateTime.Size = new System.Drawing.Size(216, 16);
            this.labelBottle1CalibrationDateTime.TabIndex = 13;
            // 
            // labelCode
            // 
            this.labelCode.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.labelCode.Location = new System.Drawing.Point(96, 32);
            this.labelCode.Name = "labelCode";
            this.labelCode.Size = new System.Drawing.Size(272, 24);
            this.labelCode.TabIndex = 14;
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.label4.Location = new System.Drawing.Point(8, 32);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(88, 24);
            this.label4.TabIndex = 15;
            this.label4.Text = "Code:";
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Arial", 14.25F);
            this.label3.Location = new System.Drawing.Point(1, 1);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(328, 24);
            this.label3.TabIndex = 16;
            this.label3.Text = "Reagent Bottles status";
            // 
            // transparentPanelChange
            // 
            this.transparentPanelChange.Frame = MILEDEX.WinCEControls.FrameType.Box;
            this.transparentPanelChange.Framed = true;
            this.transparentPanelChange.Location = new System.Drawing.Point(704, 136);
            this.transparentPanelChange.Name = "transparentPanelChange";
            this.transparentPanelChange.PenColor = System.Drawing.Color.Black;
            this.transparentPanelChange.Size = new System.Drawing.Size(2, 36);
            this.transparentPanelChange.TabIndex = 7;
            this.transparentPanelChange.Transparent = false;
            // 
            // transparentLabel1
            // 
            this.transparentLabel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(192)))), ((int)(((byte)(224)))));
            this.transparentLabel1.Blink = 0;
            this.transparentLabel1.Font = new System.Drawing.Font("Arial", 21.75F, System.Drawing.FontStyle.Bold);
            this.transparentLabel1.FrameColor = System.Drawing.Color.Black;
            this.transparentLabel1.Framed = false;
            this.transparentLabel1.Location = new System.Drawing.Point(104, 8);
            this.transparentLabel1.Name = "transparentLabel1";
            this.transparentLabel1.Size = new System.Drawing.Size(520, 48);
            this.transparentLabel1.TabIndex = 8;
            this.transparentLabel1.Text = "Reagent Cassette";
            this.transparentLabel1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.transparentLabel1.Transparent = false;
            // 
            // transparentPanelCassetteCode
            // 
            this.transparentPanelCassetteCode.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(192)))), ((int)(((byte)(224)))));
            this.transparentPanelCassetteCode.Controls.Add(this.textBoxReagentCassetteCode3);
            this.transparentPanelCassetteCode.Controls.Add(this.transparentPanel4);
            this.transparentPanelCassetteCode.Controls.Add(this.transparentPanel2);
            this.transparentPanelCassetteCode.Controls.Add(this.textBoxReagentCassetteCode2);
            this.transparentPanelCassetteCode.Controls.Add(this.textBoxReagentCassetteCode1);
            this.transparentPanelCassetteCode.Enabled = false;
            this.transparentPanelCassetteCode.Frame = MILEDEX.WinCEControls.FrameType.Box;
            this.transparentPanelCassetteCode.Framed = true;
            this.transparentPanelCassetteCode.Location = new System.Drawing.Point(408, 8);
            this.transparentPanelCassetteCode.Name = "transparentPanelCassetteCode";
            this.transparentPanelCassetteCode.PenColor = System.Drawing.Color.Black;
            this.transparentPanelCassetteCode.Size = new System.Drawing.Size(348, 50);
            this.transparentPanelCassetteCode.TabIndex = 1;
            this.transparentPanelCassetteCode.Transparent = false;
            // 
            // transparentPanel4
            // 
            this.transparentPanel4.BackColor = System.Drawing.Color.Black;
            this.transparentPanel4.Frame = MILEDEX.WinCEControls.FrameType.Box;
            this.transparentPanel4.Framed = false;
            this.transparentPanel4.Location = new System.Drawing.Point(229, 25);
            this.transparentPanel4.Name = "transparentPanel4";
            this.transparentPanel4.PenColor = System.Drawing.Color.Black;
            this.transparentPanel4.Size = new System.Drawing.Size(8, 2);
            this.transparentPanel4.TabIndex = 1;
            this.transparentPanel4.Transparent = false;
            // 
            // transparentPanel2
            // 
            this.transparentPanel2.BackColor = System.Drawing.Color.Black;
            this.transparentPanel2.Frame = MILEDEX.WinCEControls.FrameType.Box;
            this.transparentPanel2.Framed = false;
            this.transparentPanel2.Location = new System.Drawing.Point(110, 25);
            this.transparentPanel2.Name = "transparentPanel2";
            this.transparentPanel2.PenColor = System.Drawing.Color.Black;
            this.transparentPanel2.Size = new System.Drawing.Size(8, 2);
            this.transparentPanel2.TabIndex = 2;
            this.transparentPanel2.Transparent = false;
            // 
            // transparentLabelEjection
            // 
            this.transparentLabelEjection.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.transparentLabelEjection.Blink = 0;
            this.transparentLabelEjection.Font = new System.Drawing.Font("Arial", 15.75F);
            this.transparentLabelEjection.FrameColor = System.Drawing.Color.Black;
            this.transparentLabelEjection.Framed = false;
            this.transparentLabelEjection.Location = new System.Drawing.Point(216, 48);
            this.transparentLabelEjection.Name = "transparentLabelEjection";
            this.transparentLabelEjection.Size = new System.Drawing.Size(376, 32);
            this.transparentLabelEjection.TabIndex = 4;
            this.transparentLabelEjection.Text = "Please wait ...";
            this.transparentLabelEjection.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.transparentLabelEjection.Transparent = false;
            // 
            // coloredButtonCancel
            // 
            this.coloredButtonCancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(204)))), ((int)(((byte)(153)))));
            this.coloredButtonCancel.BackColorControl = null;
            this.coloredButtonCancel.Blink = 0;
            this.coloredButtonCancel.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.coloredButtonCancel.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Bold);
            this.coloredButtonCancel.LastControl = null;
            this.coloredButtonCancel.Location = new System.Drawing.Point(624, 530);
            this.coloredButtonCancel.MultipleLines = false;
            this.coloredButtonCancel.Name = "coloredButtonCancel";
            this.coloredButtonCancel.NextControl = this.coloredButtonReturn;
            this.coloredButtonCancel.NormalImage = null;
            this.coloredButtonCancel.PressedImage = null;
            this.coloredButtonCancel.RepeatKey = false;
            this.coloredButtonCancel.Size = new System.Drawing.Size(128, 36);
            this.coloredButtonCancel.TabIndex = 12;
            this.coloredButtonCancel.Text = "Cancel";
            this.coloredButtonCancel.Transparent = false;
            this.coloredButtonCancel.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.coloredButtonCancel.Click += new System.EventHandler(this.coloredButtonCancel_Click);
            // 
            // rbCustom
            // 
            this.rbCustom.Font = new System.Drawing.Font("Arial", 15.75F);
            this.rbCustom.ForeColor = System.Drawing.SystemColors.ControlText;
            this.rbCustom.Location = new System.Drawing.Point(8, 102);
            this.rbCustom.Name = "rbCustom";
            this.rbCustom.PenColor = System.Drawing.SystemColors.ControlText;
            this.rbCustom.Silent = true;
            this.rbCustom.Size = new System.Drawing.Size(312, 24);
            this.rbCustom.TabIndex = 0;
            this.rbCustom.Text = "Custom Cassettes";
            this.rbCustom.Click += new System.EventHandler(this.rbCustom_Click);
            // 
            // rbUseCode
            // 
            this.rbUseCode.Font = new System.Drawing.Font("Arial", 15.75F);
            this.rbUseCode.ForeColor = System.Drawing.SystemColors.ControlText;
            this.rbUseCode.Location = new System.Drawing.Point(8, 6);
            this.rbUseCode.Name = "rbUseCode";
            this.rbUseCode.PenColor = System.Drawing.SystemColors.ControlText;
            this.rbUseCode.Silent = true;
            this.rbUseCode.Size = new System.Drawing.Size(320, 24);
            this.rbUseCode.TabIndex = 1;
            this.rbUseCode.Text = "Use Cassette Codes";
            this.rbUseCode.Click += new System.EventHandler(this.rbUseCode_Click);
            // 
            // pnlCassetteCode
            // 
            this.pnlCassetteCode.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(192)))), ((int)(((byte)(224)))));
            this.pnlCassetteCode.Controls.Add(this.labelEnterReagentCassetteCode);
            this.pnlCassetteCode.Controls.Add(this.transparentPanelCassetteCode);
            this.pnlCassetteCode.Controls.Add(this.labelReagentCassetteCode);
            this.pnlCassetteCode.Location = new System.Drawing.Point(32, 80);
            this.pnlCassetteCode.Name = "pnlCassetteCode";
            this.pnlCassetteCode.Size = new System.Drawing.Size(760, 64);
            this.pnlCassetteCode.TabIndex = 13;
            // 
            // pnlEditPosition
            // 
            this.pnlEditPosition.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(192)))), ((int)(((byte)(224)))));
            this.pnlEditPosition.Controls.Add(this.btnEditPosition8);
            this.pnlEditPosition.Controls.Add(this.btnEditPosition7);
            this.pnlEditPosition.Controls.Add(this.btnEditPosition6);
            this.pnlEditPosition.Controls.Add(this.btnEditPosition5);
            this.pnlEditPosition.Controls.Add(this.btnEditPosition4);
            this.pnlEditPosition.Controls.Add(this.btnEditPosition3);
            this.pnlEditPosition.Controls.Add(this.btnEditPosition2);
            this.pnlEditPosition.Controls.Add(this.lblPositionButtons);
            this.pnlEditPosition.Controls.Add(this.btnEditPosition1);
            this.pnlEditPosition.Frame = MILEDEX.WinCEControls.FrameType.Box;
            this.pnlEditPosition.Framed = true;
            this.pnlEditPosition.Location = new System.Drawing.Point(32, 280);
            this.pnlEditPosition.Name = "pnlEditPosition";
            this.pnlEditPosition.PenColor = System.Drawing.Color.Black;
            this.pnlEditPosition.Size = new System.Drawing.Size(184, 272);
            this.pnlEditPosition.TabIndex = 3;
            this.pnlEditPosition.Transparent = false;
            // 
            // btnEditPosition8
            // 
            this.btnEditPosition8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(204)))), ((int)(((byte)(153)))));
            this.btnEditPosition8.BackColorControl = null;
            this.btnEditPosition8.Blink = 0;
            this.btnEditPosition8.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnEditPosition8.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.btnEditPosition8.LastControl = null;
            this.btnEditPosition8.Location = new System.Drawing.Point(80, 246);
            this.btnEditPosition8.MultipleLines = false;
            this.btnEditPosition8.Name = "btnEditPosition8";
            this.btnEditPosition8.NextControl = this.coloredButtonChangeReagentCassette;
            this.btnEditPosition8.NormalImage = null;
            this.btnEditPosition8.PressedImage = null;
            this.btnEditPosition8.RepeatKey = false;
            this.btnEditPosition8.Size = new System.Drawing.Size(80, 22);
            this.btnEditPosition8.TabIndex = 0;
            this.btnEditPosition8.Text = "8";
            this.btnEditPosition8.Transparent = false;
            this.btnEditPosition8.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnEditPosition8.Click += new System.EventHandler(this.btnEditPosition8_Click);
            // 
            // btnEditPosition7
            // 
            this.btnEditPosition7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(204)))), ((int)(((byte)(153)))));
            this.btnEditPosition7.BackColorControl = null;
            this.btnEditPosition7.Blink = 0;
            this.btnEditPosition7.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnEditPosition7.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.btnEditPosition7.LastControl = null;
            this.btnEditPosition7.Location = new System.Drawing.Point(80, 218);
            this.btnEditPosition7.MultipleLines = false;
            this.btnEditPosition7.Name = "btnEditPosition7";
            this.btnEditPosition7.NextControl = this.coloredButtonChangeReagentCassette;
            this.btnEditPosition7.NormalImage = null;
            this.btnEditPosition7.PressedImage = null;
            this.btnEditPosition7.RepeatKey = false;
            this.btnEditPosition7.Size = new System.Drawing.Size(80, 22);
            this.btnEditPosition7.TabIndex = 1;
            this.btnEditPosition7.Text = "7";
            this.btnEditPosition7.Transparent = false;
            this.btnEditPosition7.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnEditPosition7.Click += new System.EventHandler(this.btnEditPosition7_Click);
            // 
            // btnEditPosition6
            // 
            this.btnEditPosition6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(204)))), ((int)(((byte)(153)))));
            this.btnEditPosition6.BackColorControl = null;
            this.btnEditPosition6.Blink = 0;
            this.btnEditPosition6.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnEditPosition6.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.btnEditPosition6.LastControl = null;
            this.btnEditPosition6.Location = new System.Drawing.Point(80, 190);
            this.btnEditPosition6.MultipleLines = false;
            this.btnEditPosition6.Name = "btnEditPosition6";
            this.btnEditPosition6.NextControl = this.coloredButtonChangeReagentCassette;
            this.btnEditPosition6.NormalImage = null;
            this.btnEditPosition6.PressedImage = null;
            this.btnEditPosition6.RepeatKey = false;
            this.btnEditPosition6.Size = new System.Drawing.Size(80, 22);
            this.btnEditPosition6.TabIndex = 2;
            this.btnEditPosition6.Text = "6";
            this.btnEditPosition6.Transparent = false;
            this.btnEditPosition6.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnEditPosition6.Click += new System.EventHandler(this.btnEditPosition6_Click);
            // 
            // btnEditPosition5
            // 
            this.btnEditPosition5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(204)))), ((int)(((byte)(153)))));
            this.btnEditPosition5.BackColorControl = null;
            this.btnEditPosition5.Blink = 0;
            this.btnEditPosition5.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnEditPosition5.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.btnEditPosition5.LastControl = null;
            this.btnEditPosition5.Location = new System.Drawing.Point(80, 162);
            this.btnEditPosition5.MultipleLines = false;
            this.btnEditPosition5.Name = "btnEditPosition5";
            this.btnEditPosition5.NextControl = this.coloredButtonChangeReagentCassette;
            this.btnEditPosition5.NormalImage = null;
            this.btnEditPosition5.PressedImage = null;
            this.btnEditPosition5.RepeatKey = false;
            this.btnEditPosition5.Size = new System.Drawing.Size(80, 22);
            this.btnEditPosition5.TabIndex = 3;
            this.btnEditPosition5.Text = "5";
            this.btnEditPosition5.Transparent = false;
            this.btnEditPosition5.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnEditPosition5.Click += new System.EventHandler(this.btnEditPosition5_Click);
            // 
            // btnEditPosition4
            // 
            this.btnEditPosition4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(204)))), ((int)(((byte)(153)))));
            this.btnEditPosition4.BackColorControl = null;
            this.btnEditPosition4.Blink = 0;
            this.btnEditPosition4.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnEditPosition4.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.btnEditPosition4.LastControl = null;
            this.btnEditPosition4.Location = new System.Drawing.Point(80, 134);
            this.btnEditPosition4.MultipleLines = false;
            this.btnEditPosition4.Name = "btnEditPosition4";
            this.btnEditPosition4.NextControl = this.coloredButtonChangeReagentCassette;
            this.btnEditPosition4.NormalImage = null;
            this.btnEditPosition4.PressedImage = null;
            this.btnEditPosition4.RepeatKey = false;
            this.btnEditPosition4.Size = new System.Drawing.Size(80, 22);
            this.btnEditPosition4.TabIndex = 4;
            this.btnEditPosition4.Text = "4";
            this.btnEditPosition4.Transparent = false;
            this.btnEditPosition4.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnEditPosition4.Click += new System.EventHandler(this.btnEditPosition4_Click);
            // 
            // btnEditPosition3
            // 
            this.btnEditPosition3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(204)))), ((int)(((byte)(153)))));
            this.btnEditPosition3.BackColorControl = null;
            this.btnEditPosition3.Blink = 0;
            this.btnEditPosition3.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnEditPosition3.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.btnEditPosition3.LastControl = null;
            this.btnEditPosition3.Location = new System.Drawing.Point(80, 106);
            this.btnEditPosition3.MultipleLines = false;
            this.btnEditPosition3.Name = "btnEditPosition3";
            this.btnEditPosition3.NextControl = this.coloredButtonChangeReagentCassette;
            this.btnEditPosition3.NormalImage = null;
            this.btnEditPosition3.PressedImage = null;
            this.btnEditPosition3.RepeatKey = false;
            this.btnEditPosition3.Size = new System.Drawing.Size(80, 22);
            this.btnEditPosition3.TabIndex = 5;
            this.btnEditPosition3.Text = "3";
            this.btnEditPosition3.Transparent = false;
            this.btnEditPosition3.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnEditPosition3.Click += new System.EventHandler(this.btnEditPosition3_Click);
            // 
            // btnEditPosition2
            // 
            this.btnEditPosition2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(204)))), ((int)(((byte)(153)))));
            this.btnEditPosition2.BackColorControl = null;
            this.btnEditPosition2.Blink = 0;
            this.btnEditPosition2.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnEditPosition2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.btnEditPosition2.LastControl = null;
            this.btnEditPosition2.Location = new System.Drawing.Point(80, 78);
            this.btnEditPosition2.MultipleLines = false;
            this.btnEditPosition2.Name = "btnEditPosition2";
            this.btnEditPosition2.NextControl = this.coloredButtonChangeReagentCassette;
            this.btnEditPosition2.NormalImage = null;
            this.btnEditPosition2.PressedImage = null;
            this.btnEditPosition2.RepeatKey = false;
            this.btnEditPosition2.Size = new System.Drawing.Size(80, 22);
            this.btnEditPosition2.TabIndex = 6;
            this.btnEditPosition2.Text = "2";
            this.btnEditPosition2.Transparent = false;
            this.btnEditPosition2.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnEditPosition2.Click += new System.EventHandler(this.btnEditPosition2_Click);
            // 
            // lblPositionButtons
            // 
            this.lblPositionButtons.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(192)))), ((int)(((byte)(224)))));
            this.lblPositionButtons.Blink = 0;
            this.lblPositionButtons.Font = new System.Drawing.Font("Arial", 15.75F);
            this.lblPositionButtons.FrameColor = System.Drawing.Color.Black;
            this.lblPositionButtons.Framed = false;
            this.lblPositionButtons.Location = new System.Drawing.Point(1, 1);
            this.lblPositionButtons.Name = "lblPositionButtons";
            this.lblPositionButtons.Size = new System.Drawing.Size(175, 23);
            this.lblPositionButtons.TabIndex = 7;
            this.lblPositionButtons.Text = "Edit position";
            this.lblPositionButtons.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.lblPositionButtons.Transparent = false;
            // 
            // btnEditPosition1
            // 
            this.btnEditPosition1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(204)))), ((int)(((byte)(153)))));
            this.btnEditPosition1.BackColorControl = null;
            this.btnEditPosition1.Blink = 0;
            this.btnEditPosition1.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnEditPosition1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.btnEditPosition1.LastControl = null;
            this.btnEditPosition1.Location = new System.Drawing.Point(80, 50);
            this.btnEditPosition1.MultipleLines = false;
            this.btnEditPosition1.Name = "btnEditPosition1";
            this.btnEditPosition1.NextControl = this.coloredButtonChangeReagentCassette;
            this.btnEditPosition1.NormalImage = null;
            this.btnEditPosition1.PressedImage = null;
            this.btnEditPosition1.RepeatKey = false;
            this.btnEditPosition1.Size = new System.Drawing.Size(80, 22);
            this.btnEditPosition1.TabIndex = 8;
            this.btnEditPosition1.Text = "1";
            this.btnEditPosition1.Transparent = false;
            this.btnEditPosition1.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnEditPosition1.Click += new System.EventHandler(this.btnEditPosition1_Click);
            // 
            // transparentPanel1
            // 
            this.transparentPanel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(192)))), ((int)(((byte)(224)))));
            this.transparentPanel1.Controls.Add(this.rbCustom);
            this.transparentPanel1.Controls.Add(this.rbUseCode);
            this.transparentPanel1.Frame = MILEDEX.WinCEControls.FrameType.Box;
            this.transparentPanel1.Framed = false;
            this.transparentPanel1.Location = new System.Drawing.Point(0, 48);
            this.transparentPanel1.Name = "transparentPanel1";
            this.transparentPanel1.PenColor = System.Drawing.Color.Black;
            this.transparentPanel1.Size = new System.Drawing.Size(360, 128);
            this.transparentPanel1.TabIndex = 14;
            this.transparentPanel1.Transparent = false;
            // 
            // btnSetProductionCode
            // 
            this.btnSetProductionCode.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(204)))), ((int)(((byte)(153)))));
            this.btnSetProductionCode.BackColorControl = null;
            this.btnSetProductionCode.Blink = 0;
            this.btnSetProductionCode.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnSetProductionCode.Font = new System.Drawing.Font("Arial", 10F);
            this.btnSetProductionCode.LastControl = null;
            this.btnSetProductionCode.Location = new System.Drawing.Point(544, 32);
            this.btnSetProductionCode.MultipleLines = false;
            this.btnSetProductionCode.Name = "btnSetProductionCode";
            this.btnSetProductionCode.NextControl = this.coloredButtonChangeReagentCassette;
            this.btnSetProductionCode.NormalImage = null;
            this.btnSetProductionCode.PressedImage = null;
            this.btnSetProductionCode.RepeatKey = false;
            this.btnSetProductionCode.Size = new System.Drawing.Size(112, 22);
            this.btnSetProductionCode.TabIndex = 1;
            this.btnSetProductionCode.Text = "Production";
            this.btnSetProductionCode.Transparent = false;
            this.btnSetProductionCode.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnSetProductionCode.Click += new System.EventHandler(this.btnSetProductionCode_Click);
            // 
            // btnSetCleaningCode
            // 
            this.btnSetCleaningCode.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(204)))), ((int)(((byte)(153)))));
            this.btnSetCleaningCode.BackColorControl = null;
            this.btnSetCleaningCode.Blink = 0;
            this.btnSetCleaningCode.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnSetCleaningCode.Font = new System.Drawing.Font("Arial", 10F);
            this.btnSetCleaningCode.LastControl = null;
            this.btnSetCleaningCode.Location = new System.Drawing.Point(680, 32);
            this.btnSetCleaningCode.MultipleLines = false;
            this.btnSetCleaningCode.Name = "btnSetCleaningCode";
            this.btnSetCleaningCode.NextControl = this.coloredButtonChangeReagentCassette;
            this.btnSetCleaningCode.NormalImage = null;
            this.btnSetCleaningCode.PressedImage = null;
            this.btnSetCleaningCode.RepeatKey = false;
            this.btnSetCleaningCode.Size = new System.Drawing.Size(112, 22);
            this.btnSetCleaningCode.TabIndex = 0;
            this.btnSetCleaningCode.Text = "Cleaning";
            this.btnSetCleaningCode.Transparent = false;
            this.btnSetCleaningCode.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnSetCleaningCode.Click += new System.EventHandler(this.btnSetCleaningCode_Click);
            // 
            // FormCassetteCode
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(192)))), ((int)(((byte)(224)))));
            this.ClientSize = new System.Drawing.Size(800, 568);
            this.ControlBox = false;
            this.Controls.Add(this.btnSetCleaningCode);
            this.Controls.Add(this.btnSetProductionCode);
            this.Controls.Add(this.transparentLabelCodeError);
            this.Controls.Add(this.pnlEditPosition);
            this.Controls.Add(this.transparentLabelEjection);
            this.Controls.Add(this.coloredButtonNoCode);
            this.Controls.Add(this.coloredButtonChangeReagentCassette);
            this.Controls.Add(this.transparentPanelChange);
            this.Controls.Add(this.transparentLabel1);
            this.Controls.Add(this.transparentPanelStatus);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.coloredButtonReturn);
            this.Controls.Add(this.coloredButtonCancel);
            this.Controls.Add(this.pnlCassetteCode);
            this.Controls.Add(this.transparentPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.Name = "FormCassetteCode";
            this.Text = "Enter Reagent Cassette Code";
            this.Load += new System.EventHandler(this.FormCassetteCode_Load);
            this.GotFocus += new System.EventHandler(this.FormCassetteCode_GotFocus);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormCassetteCode_MouseDown);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.transparentPanelStatus.ResumeLayout(false);
            this.transparentPanelReagentIndicators.ResumeLayout(false);
            this.transparentPanelCassetteCode.ResumeLayout(false);
            this.transparentPanelCassetteCode.PerformLayout();
            this.pnlCassetteCode.ResumeLayout(false);
            this.pnlEditPosition.ResumeLayout(false);
            this.transparentPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// Throws until the constructor has run once; after that it returns the same form on every
        /// call.
        /// </summary>
        public static FormCassetteCode GetUniqueInstance()
        {
            if (uniqueInstance == null)
            { throw new System.ApplicationException("Must be created first"); }
            return uniqueInstance;
        }

        /// <summary>
        /// Routes one RunInfo message. The first test handles bottle content and calibration
        /// changes. The second chain handles reagent warnings or, if the message is not a warning,
        /// rack insertion, ejection, the rack holder and a missing rack. The two chains are
        /// independent of each other. Each branch also gives the local RunInfoListBox item a
        /// message number and, for warnings and rejected racks, a localized text.
        /// </summary>
        public void DisplayRunInfo(RunInfo theRunInfo) 
        {
            RunInfoListBox item = new RunInfoListBox(0, theRunInfo.ToString(), true, "");
            
            if (theRunInfo is BottlePositionRI)
            {
                BottlePositionRI bprit = theRunInfo as BottlePositionRI;
                // Updates the label and indicator for the position first. For a reagent bottle, it
                // then fetches the analyte's linearity interval from the controller and applies it
                // to the indicator at that position in both forms.
                SetReagentsInfo(bprit.Position, bprit.Content, bprit.IsEmpty);
                if (bprit.Content is BottleInfo_ReagentComposite)
                {
                    string linearityInterval = theIViewController.GetLinearityInterval(((BottleInfo_ReagentComposite)(bprit.Content)).analyteCode);
                    SetLinearityIntervalForIndicators(bprit.Position, ((BottleInfo_ReagentComposite)(bprit.Content)).analyteCode, linearityInterval);
                }

                item.MessageNr = 530;
            }
            else if (theRunInfo is CalibrationChangeRI)
            {
                item.MessageNr = 505;
                // Applies the new state and calibration time to this form's name label, date label
                // and indicator, and to the status bar's indicator.
                SetCalibrationState(((CalibrationChangeRI)(theRunInfo)).Status.Status, ((CalibrationChangeRI)(theRunInfo)).Status.AnalyteCode, ((CalibrationChangeRI)(theRunInfo)).Status.CalibrationTime);
            }

            // Warnings come first. A warning that is neither a time nor a volume warning falls out
            // of this block and changes nothing.
            if (theRunInfo is ReagentWarningRI) 
            { 
                if (theRunInfo is ReagentWarningTimeRI) 
                {
                    ReagentWarningTimeRI rit = theRunInfo as ReagentWarningTimeRI;
                    // The remaining time falls into one of three bands. Zero or less refreshes the
                    // whole cassette display; under one hour uses a fixed text. Otherwise the
                    // number of hours shown is Hours plus one, so 2 h 30 min left reads as 3.
                    if (rit.RemainingTime.TotalHours <= 0)
                    {
                        item.MessageString = string.Format(theCommonGui.GetString("strReagentWarningTime0Hour"), rit.ReagentCode);
                        UpdateCassetteInformation();
                        item.MessageNr = 510; 
                        return; 
                    }
                    if (((ReagentWarningTimeRI)(theRunInfo)).RemainingTime.TotalHours < 1) 
                    { 
                        item.MessageString = string.Format(theCommonGui.GetString("strReagentWarningTime1Hour")); 
                        item.MessageNr = 511; 
                        return; 
                    }
                    item.MessageString = string.Format(theCommonGui.GetString("strReagentWarningTime"), (((ReagentWarningTimeRI)(theRunInfo)).RemainingTime.Hours + 1).ToString());
                    item.MessageNr = 512; 
                    return; 
                }
                if (theRunInfo is ReagentWarningVolumeRI) 
                {
                     // The remaining volume is divided by 10 before formatting, so a value of 250
                     // is shown as 25.
                     item.MessageString = string.Format(theCommonGui.GetString("strReagentWarningVolume"), (((ReagentWarningVolumeRI)(theRunInfo)).RemainingVolume / 10).ToString()); 
                     item.MessageNr = 513; 
                     return; 
                 } 
            }
            else
            {
                if (theRunInfo is RackInsertedRI) {
                    item.MessageNr = 514;
                    // An allowed rack clears NoReagentRack and reloads the calibration status. A
                    // rejected rack sets NoReagentRack and carries the rack-not-allowed text.
                    if ((theRunInfo as RackInsertedRI).RackAllowed) 
                    {
                        NoReagentRack = false;
                        UpdateCassetteInformation();
                    }
                    else
                    {
                        NoReagentRack = true;
                        item.MessageString = theCommonGui.GetString("strRackNotAllowed");
                    }
                    return;
                }
                if (theRunInfo is RackEjectedRI) 
                {
                    // After ejection the form treats the rack as absent until the next insert
                    // message.
                    NoReagentRack = true;
                    item.MessageNr = 515;
                    return;
                }
                if (theRunInfo is RackHolderRI) 
                {
                    // Only holder code 1 changes ReagentRackIsOut. Any other code falls through
                    // and changes nothing.
                    if ((theRunInfo as RackHolderRI).Code == 1)
                    {
                        ReagentRackIsOut = (theRunInfo as RackHolderRI).Ejected;
                        item.MessageNr = 516;
                        return;
                    }
                }
                else
                {
                    // Reached only when the message is not a warning, an insertion, an ejection or
                    // a holder message.
                    if (theRunInfo is NoRackRI)
                    {
                        NoReagentRack = true;
                        item.MessageNr = 518; // no reagent rack connected to rennodex
                    }
                }
            }

        }

        /// <summary>
        /// Backing field for ReagentRackIsOut; write it only through the property so the layout
        /// follows.
        /// </summary>
        private bool _reagentRackIsOut;
        /// <summary>
        /// True while the rack is out and its contents can be edited. The setter rebuilds the
        /// button layout, shows the mode radio buttons only while the rack is out, and retitles the
        /// position panel. Putting the rack back in re-enables all eight edit buttons. Setting true
        /// also hides the wait label and shows the indicators and labels, which queries the
        /// hardware's MachineVersion.
        /// </summary>
        public bool ReagentRackIsOut
        {
            get { return _reagentRackIsOut; }
            set
            {
                _reagentRackIsOut = value;
                // onlyViewing is passed as false, so with the rack in, the Cancel button is shown
                // rather than Return.
                SetButtons(value, false);
                rbCustom.Visible = _reagentRackIsOut;
                rbUseCode.Visible = _reagentRackIsOut;
                if (_reagentRackIsOut)
                {
                    lblPositionButtons.Text = "EditPosition";
                }
                else
                {
                    lblPositionButtons.Text = "Recalibrate";
                    // SetUseCassetteCode may have disabled buttons 1 to 6 while the rack was out;
                    // with the rack in, all of them are enabled for recalibration.
                    btnEditPosition1.Enabled = true;
                    btnEditPosition2.Enabled = true;
                    btnEditPosition3.Enabled = true;
                    btnEditPosition4.Enabled = true;
                    btnEditPosition5.Enabled = true;
                    btnEditPosition6.Enabled = true;
                    btnEditPosition7.Enabled = true;
                    btnEditPosition8.Enabled = true;
                }
                if (value)
                {
                    transparentLabelEjection.Visible = false; // remove "ejecting" message
                    ShowReagentIndicators(true);
                    ShowReagentInfo(true);
                }
            }
        }

        /// <summary>
        /// Starts true, so the form assumes there is no rack until an insert message says
        /// otherwise.
        /// </summary>
        private bool _noReagentRack = true;
        /// <summary>
        /// The setter stores the value and, whatever the value is, shows the status bar indicators
        /// and this form's status panel.
        /// </summary>
        public bool NoReagentRack
        {
            get { return _noReagentRack; }
            set 
            { 
                _noReagentRack = value;
                // Called on both true and false, so a rack that disappears still leaves the
                // indicators on screen.
                FormStatusBar.GetUniqueInstance().ShowReagentIndicators(true);
                transparentPanelStatus.Visible = true;
            }
        }

        /// <summary>
        /// Shows or hides the name and date labels for the bottle positions.
        /// </summary>
        void ShowReagentInfo(bool doShow)
        {
            labelBottle1.Visible = doShow;
            labelBottle2.Visible = doShow;
            labelBottle3.Visible = doShow;
            labelBottle4.Visible = doShow;
            labelBottle5.Visible = doShow;
            labelBottle6.Visible = doShow;
            labelBottle1CalibrationDateTime.Visible = doShow;
            labelBottle2CalibrationDateTime.Visible = doShow;
            labelBottle3CalibrationDateTime.Visible = doShow;
            labelBottle4CalibrationDateTime.Visible = doShow;
            labelBottle5CalibrationDateTime.Visible = doShow;
            labelBottle6CalibrationDateTime.Visible = doShow;

            // Positions 7 and 8 change only when MachineVersion is not RENNODEX; on that machine
            // they keep whatever visibility they already had.
            if (theIViewController.GetHardware().MachineVersion != MachineHardwareEnum.RENNODEX)
            {
                labelBottle7.Visible = doShow;
                labelBottle8.Visible = doShow;
                labelBottle7CalibrationDateTime.Visible = doShow;
                labelBottle8CalibrationDateTime.Visible = doShow;
            }
        }

        /// <summary>
        /// Maps a position 1 to 8 onto its indicator; any other number gives null.
        /// </summary>
        ReagentVialStatus GetReagentVialStatusComponent(int position)
        {
            switch (position)
            {
                case 1: return reagentVialStatus1;
                case 2: return reagentVialStatus2;
                case 3: return reagentVialStatus3;
                case 4: return reagentVialStatus4;
                case 5: return reagentVialStatus5;
                case 6: return reagentVialStatus6;
                case 7: return reagentVialStatus7;
                case 8: return reagentVialStatus8;
            }
            return null;
        }

        /// <summary>
        /// A position outside 1 to 8 gets null from the lookup, and reading ReagentType from it
        /// then throws NullReferenceException.
        /// </summary>
        EnumReagentType GetBottlePositionReagentType(int position)
        {
            ReagentVialStatus rvs = GetReagentVialStatusComponent(position);
            return rvs.ReagentType;
        }

        /// <summary>
        /// Display text for a reagent type, used for the bottle name labels and for the option list
        /// in BottlePositionClick. ControlElevated reads "ControlHigh". Types not listed, such as
        /// the production and cleaning fluids, give an empty string, so their name label ends up
        /// blank.
        /// </summary>
        string GetEnumReagentTypeString(EnumReagentType ert)
        {
            switch (ert)
            {
                case EnumReagentType.Unknown: return "NoBottle";
                case EnumReagentType.Glucose: return "Glucose";
                case EnumReagentType.Lactate: return "Lactate";
                case EnumReagentType.Pyruvate: return "Pyruvate";
                case EnumReagentType.Glycerol: return "Glycerol";
                case EnumReagentType.Glutamate: return "Glutamate";
                case EnumReagentType.Urea: return "Urea";
                case EnumReagentType.Calibrator: return "Calibrator";
                case EnumReagentType.ControlLow: return "ControlLow";
                case EnumReagentType.ControlNormal: return "ControlNormal";
                case EnumReagentType.ControlElevated: return "ControlHigh";
            }
            return "";
        }

        /// <summary>
        /// Only the six analyte reagents have an analyte name. Every other type returns an empty
        /// string, which the callers treat as "not an analyte".
        /// </summary>
        string GetAnalyteFromEnumReagentType(EnumReagentType ert)
        {
            switch (ert)
            {
                case EnumReagentType.Glucose: return "Glucose";
                case EnumReagentType.Lactate: return "Lactate";
                case EnumReagentType.Pyruvate: return "Pyruvate";
                case EnumReagentType.Glycerol: return "Glycerol";
                case EnumReagentType.Glutamate: return "Glutamate";
                case EnumReagentType.Urea: return "Urea";
            }
            return "";
        }

        /// <summary>
        /// An empty analyte skips everything. Only the exact text "PreClinical" selects the
        /// pre-clinical interval; "Normal", null or any other string maps to Normal. The status bar
        /// vial at the position is updated first, then the first indicator in this form's panel
        /// whose Position matches.
        /// </summary>
        public void SetLinearityIntervalForIndicators(int position, string analyte, string linearityInterval)
        {
            if (analyte != "")
            {
                LinearityIntervalEnum li;
                if (linearityInterval == "PreClinical")
                {
                    li = LinearityIntervalEnum.PreClinical;
                }
                else
                {
                    li = LinearityIntervalEnum.Normal;
                }
                FormStatusBar.GetUniqueInstance().SetLinearityInterval(FormStatusBar.GetUniqueInstance().GetReagentVial(position), li);

                foreach (Control c in transparentPanelReagentIndicators.Controls)
                {
                    if ((c is ReagentVialStatus) && ((c as ReagentVialStatus).Position == position))
                    {
                        (c as ReagentVialStatus).LinearityInterval = li;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Stores the interval through the controller first, then updates both indicator sets.
        /// Indicators are found by reagent type, so an indicator changes only if one currently
        /// holds that type. A non-analyte type such as Calibrator changes nothing, not even the
        /// stored value.
        /// </summary>
        public void SetLinearityInterval(EnumReagentType ert, string linearityInterval)
        {
            string analyte = GetAnalyteFromEnumReagentType(ert);
            if (analyte != "")
            {
                theIViewController.SetLinearityInterval(analyte, linearityInterval);
                LinearityIntervalEnum li;
                if (linearityInterval == "PreClinical")
                {
                    li = LinearityIntervalEnum.PreClinical;
                }
                else
                {
                    li = LinearityIntervalEnum.Normal;
                }

                ReagentVialStatus findRVS = FormStatusBar.GetUniqueInstance().FindReagentIndicator(ert);
                if (findRVS != null)
                {
                    FormStatusBar.GetUniqueInstance().SetLinearityInterval(findRVS, li);
                }

                findRVS = FindReagentIndicator(analyte);
                if (findRVS != null)
                {
                    (findRVS as ReagentVialStatus).LinearityInterval = li;
                }
            }
        }

        /// <summary>
        /// Sets the type on this form's vial and on the status bar's vial for the position, each
        /// only when its lookup returns an indicator.
        /// </summary>
        void SetBottlePositionContent(int pos, EnumReagentType ert)
        {
            ReagentVialStatus p = GetReagentVialStatusComponent(pos);
            if (p != null) p.ReagentType = ert;

            p = FormStatusBar.GetUniqueInstance().GetReagentVial(pos);
            if (p != null) p.ReagentType = ert;
        }

        /// <summary>
        /// Updates both indicators, then builds the bottle description the controller stores for
        /// the type. Analyte reagents get a composite carrying their analyte code, and the
        /// calibrator and controls get their solution code. Unknown or any other type becomes no
        /// bottle.
        /// </summary>
        public void SetBottlePositionContent(int pos, EnumReagentType ert, bool newBottle)
        {
            SetBottlePositionContent(pos, ert);

            AbstractBottleInfo bi;
            switch (ert)
            {
                case EnumReagentType.Unknown: bi = new BottleInfo_No_Bottle(); break;
                case EnumReagentType.Glucose: 
                    bi = new BottleInfo_ReagentComposite(); 
                    bi.SolutionIDCode = "GlucoseReagentComposite";
                    ((BottleInfo_ReagentComposite)bi).analyteCode = "Glucose";
                    break;
                case EnumReagentType.Lactate: 
                    bi = new BottleInfo_ReagentComposite(); 
                    bi.SolutionIDCode = "LactateReagentComposite";
                    ((BottleInfo_ReagentComposite)bi).analyteCode = "Lactate";
                    break;
                case EnumReagentType.Pyruvate: 
                    bi = new BottleInfo_ReagentComposite(); 
                    bi.SolutionIDCode = "PyruvateReagentComposite";
                    ((BottleInfo_ReagentComposite)bi).analyteCode = "Pyruvate";
                    break;
                case EnumReagentType.Glycerol: 
                    bi = new BottleInfo_ReagentComposite(); 
                    bi.SolutionIDCode = "GlycerolReagentComposite";
                    ((BottleInfo_ReagentComposite)bi).analyteCode = "Glycerol";
                    break;
                case EnumReagentType.Glutamate: 
                    bi = new BottleInfo_ReagentComposite(); 
                    bi.SolutionIDCode = "GlutamateReagentComposite";
                    ((BottleInfo_ReagentComposite)bi).analyteCode = "Glutamate";
                    break;
                case EnumReagentType.Urea: 
                    bi = new BottleInfo_ReagentComposite(); 
                    bi.SolutionIDCode = "UreaReagentComposite";
                    ((BottleInfo_ReagentComposite)bi).analyteCode = "Urea";
                    break;
                case EnumReagentType.Calibrator: 
                    bi = new BottleInfo_Calibrator();
                    bi.SolutionIDCode = "Calibrator1";
                    break;
                case EnumReagentType.ControlLow: 
                    bi = new BottleInfo_AutoControl();
                    bi.SolutionIDCode = "AutoControlLow";
                    break;
                case EnumReagentType.ControlNormal: 
                    bi = new BottleInfo_AutoControl();
                    bi.SolutionIDCode = "AutoControlMedium";
                    break;
                case EnumReagentType.ControlElevated: 
                    bi = new BottleInfo_AutoControl();
                    bi.SolutionIDCode = "AutoControlHigh";
                    break;
                
                default: 
                    bi = new BottleInfo_No_Bottle();
                    bi.SolutionIDCode = "";
                    break;
            }

            // Positions beyond the hardware's bottle count change only the indicators. Example:
            // with NoOfBottlePositions 6, position 7 never reaches UpdateBottlePosition.
            if (theIViewController.GetHardware().NoOfBottlePositions >= pos)
            {
                // When a new bottle has the same solution code as the stored one, the position is
                // first set to no bottle. The controller therefore gets two updates instead of one
                // that looks unchanged.
                if ((newBottle) && (theIViewController.GetBottleInfo(pos).SolutionIDCode == bi.SolutionIDCode))
                {
                    theIViewController.UpdateBottlePosition(pos, new BottleInfo_No_Bottle());
                }
                theIViewController.UpdateBottlePosition(pos, bi);
            }

        }
        
        /// <summary>
        /// Same 1 to 8 mapping as for the indicators, returning the bold bottle name label or null.
        /// </summary>
        Label GetReagentLabel(int position)
        {
            switch (position) 
            {
                case 1 : return labelBottle1;
                case 2 : return labelBottle2;
                case 3 : return labelBottle3;
                case 4 : return labelBottle4;
                case 5 : return labelBottle5;
                case 6 : return labelBottle6;
                case 7 : return labelBottle7;
                case 8 : return labelBottle8;
            }
            return null;
        }

        /// <summary>
        /// Same mapping, returning the small calibration time label next to each name.
        /// </summary>
        Label GetReagentDateTimeLabel(int position)
        {
            switch (position)
            {
                case 1: return labelBottle1CalibrationDateTime;
                case 2: return labelBottle2CalibrationDateTime;
                case 3: return labelBottle3CalibrationDateTime;
                case 4: return labelBottle4CalibrationDateTime;
                case 5: return labelBottle5CalibrationDateTime;
                case 6: return labelBottle6CalibrationDateTime;
                case 7: return labelBottle7CalibrationDateTime;
                case 8: return labelBottle8CalibrationDateTime;
            }
            return null;
        }

        /// <summary>
        /// Turns a bottle description into a reagent type and, for analyte reagents only, a reagent
        /// code, then passes both to the private overload. An AutoControl or composite with an
        /// unlisted solution code stays Unknown.
        /// </summary>
        public void SetReagentsInfo(int position, AbstractBottleInfo abi, bool isEmpty)
        {
            EnumReagentType ert = EnumReagentType.Unknown;
            string reagentCode = "";
            if (abi is BottleInfo_AutoControl)
            {
                // fill in position name, Low, Normal or High 
                switch (abi.SolutionIDCode)
                {
                    case "AutoControlHigh": ert = EnumReagentType.ControlElevated; break;
                    case "AutoControlMedium": ert = EnumReagentType.ControlNormal; break;
                    case "AutoControlLow": ert = EnumReagentType.ControlLow; break;
                }
            }
            else if (abi is BottleInfo_Calibrator)
            {
                // fill in position the name of calibrator
                ert = EnumReagentType.Calibrator; 
            }
            else if (abi is BottleInfo_No_Bottle)
            {
                // leave blank
                ert = EnumReagentType.Unknown;
            }
            else if (abi is BottleInfo_ReagentComposite) 
            {
                // the returned string contains a name for the specific analyte. 
                switch (abi.SolutionIDCode)
                {
                    case "GlucoseReagentComposite": ert = EnumReagentType.Glucose; reagentCode = "GlucoseReagent"; break;
                    case "LactateReagentComposite": ert = EnumReagentType.Lactate; reagentCode = "LactateReagent"; break;
                    case "PyruvateReagentComposite": ert = EnumReagentType.Pyruvate; reagentCode = "PyruvateReagent"; break;
                    case "GlycerolReagentComposite": ert = EnumReagentType.Glycerol; reagentCode = "GlycerolReagent"; break;
                    case "GlutamateReagentComposite": ert = EnumReagentType.Glutamate; reagentCode = "GlutamateReagent"; break;
                    case "UreaReagentComposite": ert = EnumReagentType.Urea; reagentCode = "UreaReagent"; break;
                }

                // for indicators
                ReagentVialStatus r = GetReagentVialStatusComponent(position);
                // Only composites update the indicator and the status bar vial type here. The
                // AnalyteCode set here is what FindReagentLabel and FindLabel match on later.
                if (r != null)
                {
                    r.ReagentType = ert;
                    r.AnalyteCode = (abi as BottleInfo_ReagentComposite).analyteCode;

                    // for status bar
                    FormStatusBar.GetUniqueInstance().SetReagentVialType(position, ert);
                }

            }

            else if (abi is BottleInfo_ProductionTestComposite)
            {
                switch (abi.SolutionIDCode)
                {
                    case "Amidoblack": ert = EnumReagentType.Production_Amidoblack; break;
                    case "NO2": ert = EnumReagentType.Production_NO2; break;
                    case "H2O": ert = EnumReagentType.Production_H20; break;
                    case "GlucoseReag": ert = EnumReagentType.Production_Glucose; break;
                    case "H2O_limited": ert = EnumReagentType.Production_H2OLimitedVolume; break;
                    case "Calibrator": ert = EnumReagentType.Production_Calib; break;
                    case "Hypoclorite": ert = EnumReagentType.CleaningFluid_Hypoclorite; break;
                    case "NitricAcid": ert = EnumReagentType.CleaningFluid_NitricAcid; break;
                }
            }

            // An empty bottle is always shown as no bottle, whatever its type. The private
            // overload then clears the indicator type and reagent code that the composite branch
            // just set.
            if (isEmpty)
            {
                ert = EnumReagentType.Unknown;
            }
            SetReagentsInfo(position, ert, reagentCode);
        }
        

        /// <summary>
        /// Unknown clears the indicator's type and reagent code and the date label. The name label
        /// is cleared only when MachineVersion is not RENNODEX. Any other type sets the indicator
        /// and a name from GetEnumReagentTypeString, and blanks the date label until a calibration
        /// state arrives. A position outside 1 to 8 gives a null indicator, which throws here.
        /// </summary>
        void SetReagentsInfo(int position, EnumReagentType ert, string reagentCode)
        {
            Label label = GetReagentLabel(position);
            Label dtlabel = GetReagentDateTimeLabel(position);
            ReagentVialStatus rvs = GetReagentVialStatusComponent(position);

            if (ert == EnumReagentType.Unknown)
            {
                rvs.ReagentType = EnumReagentType.Unknown;
                rvs.ReagentCode = "";
                if (label != null && theIViewController.GetHardware().MachineVersion != MachineHardwareEnum.RENNODEX) label.Text = "";
                if (dtlabel != null) dtlabel.Text = "";
            }
            else
            {
                rvs.ReagentType = ert;
                rvs.ReagentCode = reagentCode;

                if (label != null) label.Text = GetEnumReagentTypeString(ert);
                if (dtlabel != null) dtlabel.Text = "";
            }
        }

        /// <summary>
        /// Walks positions 1 to 8. Indicators that are neither fully calibrated nor inactive are
        /// reset to no bottle. Fully calibrated ones keep their content and only get Remaining set
        /// to Full. Inactive ones are left alone.
        /// </summary>
        void ClearAllReagentsInfo()
        {
            for (int index = 0; index < 8; index++)
            {
                ReagentVialStatus rvs = GetReagentVialStatusComponent(index + 1);
                if (rvs.Status != ReagentStatus.FullyCalibrated && rvs.Status != ReagentStatus.Inactive)
                {
                    SetReagentsInfo(index + 1, EnumReagentType.Unknown, "");
                }
                else if (rvs.Status == ReagentStatus.FullyCalibrated)
                {
                    rvs.Remaining = RemainingReagentEnum.Full;
                }
            }
        }

        private void FormCassetteCode_Load(object sender, System.EventArgs e)
        {
            SetLocation(0, 0);
        }

        /// <summary>
        /// Fits the indicators to the hardware. The extended machine shows positions 7 and 8; the
        /// other two hide them and tick cassette code mode. Setting UseCassetteCode only ticks the
        /// radio button; the panel and the stored parameter follow only when SetUseCassetteCode
        /// runs, as in DoActivate or Setup. Versions not listed change nothing.
        /// </summary>
        public void SetupHardware(MachineHardwareEnum mhe) 
        {
            switch (mhe)
            {
                case MachineHardwareEnum.FORSCUS_w_extended_x:
                    allowCustomReagents = true;
                    reagentVialStatus7.Visible = true;
                    reagentVialStatus8.Visible = true;
                    break;
                case MachineHardwareEnum.RENNODEX:
                    UseCassetteCode = true;
                    reagentVialStatus7.Visible = false;
                    reagentVialStatus8.Visible = false;
                    break;
                case MachineHardwareEnum.FORSCUS:
                    UseCassetteCode = true;
                    reagentVialStatus7.Visible = false;
                    reagentVialStatus8.Visible = false;
                    break;

            }
        }

        /// <summary>
        /// Decides whether CassetteCode holds a decodable nine-character code and sets the error
        /// label and Return button to match. The decoding reads the CassetteCode field, which every
        /// caller assigns before calling. Example: a decodable "123456789" returns true and, with
        /// doSetLabels, shows "123-456-789". A five-character entry returns false with Return
        /// hidden; an empty code returns false with Return shown. A decode exception returns false
        /// with the error label shown.
        /// </summary>
        bool CheckReagentCassetteCode(bool doSetLabels, string casetteCode)
        {
            UInt32 type = 0, lotNumber = 0;
            DateTime expireDate;

            // decoding code: length=9
            try
            {
                // Any length other than nine counts as incomplete rather than wrong, so no error
                // appears while the user is still typing.
                if (CassetteCode.Length == 9)
                {
                    // decoding ok
                    RackCodeConverter.Decode(CassetteCode, out type, out lotNumber, out expireDate);
                    if (doSetLabels)
                    {
                        labelExpireDate.Text = expireDate.ToShortDateString();
                        labelCode.Text = CassetteCode.Substring(0, 3) + "-" + CassetteCode.Substring(3, 3) + "-" + CassetteCode.Substring(6, 3);
                    }
                    transparentLabelCodeError.Visible = false;
                    coloredButtonReturn.Visible = !transparentLabelCodeError.Visible;
                    return true;
                }
                else
                {
                    transparentLabelCodeError.Visible = false;                    
                    // return button visible only if there is no cassette code
                    coloredButtonReturn.Visible = (CassetteCode.Length == 0);
                    return false;
                }
            }
            catch
            {
                transparentLabelCodeError.Visible = true;
                // return button visible only if there is no cassette code
                coloredButtonReturn.Visible = !transparentLabelCodeError.Visible;
                return false;
            }
        }

        /// <summary>
        /// Returns the name label of the first position, checked in order 1 to 8, whose indicator
        /// AnalyteCode equals the given code, or null if none matches. A null analyteCode throws on
        /// Equals.
        /// </summary>
        Label FindReagentLabel(string analyteCode)
        {
            if (analyteCode.Equals(reagentVialStatus1.AnalyteCode))
                return labelBottle1;
            else if (analyteCode.Equals(reagentVialStatus2.AnalyteCode))
                return labelBottle2;
            else if (analyteCode.Equals(reagentVialStatus3.AnalyteCode))
                return labelBottle3;
            else if (analyteCode.Equals(reagentVialStatus4.AnalyteCode))
                return labelBottle4;
            else if (analyteCode.Equals(reagentVialStatus5.AnalyteCode))
                return labelBottle5;
            else if (analyteCode.Equals(reagentVialStatus6.AnalyteCode))
                return labelBottle6;
            else if (analyteCode.Equals(reagentVialStatus7.AnalyteCode))
                return labelBottle7;
            else if (analyteCode.Equals(reagentVialStatus8.AnalyteCode))
                return labelBottle8;
            else
                return null;
        }


        /// <summary>
        /// Passes a full vial as the remaining amount.
        /// </summary>
        private void SetCheckboxCalibState(string analyteCode, CalibrationStatus.CalibrationState calibState)
        {
            SetCheckboxCalibState(analyteCode, calibState, CalibrationStatus.RemainingPartEnum.Full);
        }

        /// <summary>
        /// Both lookups must succeed, or nothing changes. Every listed state makes the label and
        /// the indicator visible. The state then goes to SetReagentIndicator, which sets the status
        /// and the remaining amount.
        /// </summary>
        private void SetCheckboxCalibState(string analyteCode, CalibrationStatus.CalibrationState calibState, CalibrationStatus.RemainingPartEnum rp)
        {
            Label label = FindReagentLabel(analyteCode);
            if (label == null) 
                return;

            ReagentVialStatus rc = FindReagentIndicator(analyteCode);
            if (rc == null) 
                return;

            switch (calibState)
            {
                case CalibrationStatus.CalibrationState.notValid:
                    label.Visible = true;
                    rc.Visible = true;
                    break;
                case CalibrationStatus.CalibrationState.valid:
                    label.Visible = true;
                    rc.Visible = true;
                    break;
                case CalibrationStatus.CalibrationState.failed:
                    label.Visible = true;
                    rc.Visible = true;
                    break;
                case CalibrationStatus.CalibrationState.failedThusBlocked:
                    label.Visible = true;
                    rc.Visible = true;
                    break;
            }
            label.Invalidate();
            SetReagentIndicator(rc, calibState, rp);
        }		

        /// <summary>
        /// Same search as FindReagentLabel, but returns the calibration time label.
        /// </summary>
        private Label FindLabel(string analyteCode)
        {
            if (analyteCode.Equals(reagentVialStatus1.AnalyteCode))
                return labelBottle1CalibrationDateTime;
            else if (analyteCode.Equals(reagentVialStatus2.AnalyteCode))
                return labelBottle2CalibrationDateTime;
            else if (analyteCode.Equals(reagentVialStatus3.AnalyteCode))
                return labelBottle3CalibrationDateTime;
            else if (analyteCode.Equals(reagentVialStatus4.AnalyteCode))
                return labelBottle4CalibrationDateTime;
            else if (analyteCode.Equals(reagentVialStatus5.AnalyteCode))
                return labelBottle5CalibrationDateTime;
            else if (analyteCode.Equals(reagentVialStatus6.AnalyteCode))
                return labelBottle6CalibrationDateTime;
            else if (analyteCode.Equals(reagentVialStatus7.AnalyteCode))
                return labelBottle7CalibrationDateTime;
            else if (analyteCode.Equals(reagentVialStatus8.AnalyteCode))
                return labelBottle8CalibrationDateTime;
            else
                return null;
        }

        /// <summary>
        /// A blocked calibration shows the blocked text and no time. A time later than
        /// DateTime.MinValue shows date plus short time; anything else shows the failed text. With
        /// showLabel false, the label is only hidden and keeps its old text.
        /// </summary>
        private void SetCalibDateLabel(Label label, bool showLabel, DateTime calibDateTime, CalibrationStatus.CalibrationState calibState)
        {
            if (label == null) return;

            label.Visible = showLabel;
            if (showLabel)
            {
                if (calibState == CalibrationStatus.CalibrationState.failedThusBlocked)
                {
                    label.Text = theCommonGui.GetString("strCalibrationFailedThusBlocked");
                    return;
                }
                if (calibDateTime > DateTime.MinValue)
                {
                    label.Text = calibDateTime.ToShortDateString() + " " + calibDateTime.ToString(MyCultureInfo.ShortTimeFormat);
                }
                else
                {
                    label.Text = theCommonGui.GetString("strCalibrationFailed");
                }
            }
        }

        /// <summary>
        /// Applies one calibration change to this form, then to the status bar indicator found by
        /// analyte code.
        /// </summary>
        public void SetCalibrationState(CalibrationStatus.CalibrationState calibState, string analyteCode, DateTime dateTime)
        {
            SetCheckboxCalibState(analyteCode, calibState);
            SetCalibDateLabel(FindLabel(analyteCode), true, dateTime, calibState);
            FormStatusBar.GetUniqueInstance().SetReagentIndicator(FormStatusBar.GetUniqueInstance().FindReagentIndicator(analyteCode), calibState);
        }

        /// <summary>
        /// Compares the stored expireDate with the clock. The Change button's Blink value records
        /// which state was last applied, so each branch acts only when the state changes. An
        /// expired cassette turns the date red, starts the blink and zeroes remainingInjections in
        /// that branch. A valid cassette restores black and stops the blink.
        /// </summary>
        private void CheckExpireDate(ref int remainingInjections)
        {
            if (expireDate > DateTime.Now)
            {
               if (coloredButtonChangeReagentCassette.Blink != 0)
               {
                    labelExpireDate.ForeColor = System.Drawing.Color.Black;
                    coloredButtonChangeReagentCassette.Blink = 0;
                }
            }
            else if (coloredButtonChangeReagentCassette.Blink != 1000)
            {
                labelExpireDate.ForeColor = System.Drawing.Color.Red;
                remainingInjections = 0;
                coloredButtonChangeReagentCassette.Blink = 1000;
            }
        }

        /// <summary>
        /// Updates only the date colour and the blink, and discards the injection count.
        /// </summary>
        public void CheckExpireDate()
        {
            int remainingInjections = 0;
            CheckExpireDate(ref remainingInjections);
        }

        /// <summary>
        /// Reloads calibration status from the controller. While the controller is still updating,
        /// only the Updating label is shown and the rest is skipped. Otherwise, if there is at
        /// least one status and the rack code has nine characters, it fills the code boxes, code
        /// label, expiry and remaining analyses. It then applies every status to labels, indicators
        /// and linearity intervals in both this form and the status bar.
        /// </summary>
        public void UpdateCassetteInformation()
        {
            bool isStillUpdating;
            ArrayList result = theIViewController.GetCalibrationStatus(out isStillUpdating);
            // The status panel is shown before the early return so the Updating label inside it
            // can be seen.
            transparentPanelStatus.Visible = true;
            enableLabels(isStillUpdating);

            if (isStillUpdating)
                return;

            int remainingInjections = Int32.MaxValue;

            if (result.Count > 0)
            {
                // Suppresses the TextChanged handlers while the boxes are filled. It is cleared
                // right after the boxes are set, or at the end of the method when the code is not
                // nine characters long.
                NoTextBoxCheck = true;
                CassetteCode = theIViewController.GetRackCode();
                if (this.CassetteCode.Length == 9) 
                {
                   textBoxReagentCassetteCode1.Text = CassetteCode.Substring(0, 3);
                   textBoxReagentCassetteCode2.Text = CassetteCode.Substring(3, 3);
                   textBoxReagentCassetteCode3.Text = CassetteCode.Substring(6, 3);
                   labelCode.Text = CassetteCode.Substring(0, 3) + "-" + CassetteCode.Substring(3, 3) + "-" + CassetteCode.Substring(6, 3);
                   NoTextBoxCheck = false;

                   foreach(CalibrationStatus aReagentStatus in result)
                   {
                      // Remaining analyses is the minimum over all statuses. Example: statuses
                      // with 120, 45 and 300 give 45.
                      if (aReagentStatus.RemainingInjections < remainingInjections)
                          remainingInjections = aReagentStatus.RemainingInjections;
                   }

                   CalibrationStatus theReagentStatus = (CalibrationStatus)result[0];

                   // The expiry is taken from the first status only.
                   expireDate = theReagentStatus.ObtainedExpireDate;
                   labelExpireDate.Text = expireDate.ToString();
                   
                   // May zero remainingInjections before it is shown, when the cassette has just
                   // been found expired.
                   CheckExpireDate(ref remainingInjections);
                   labelRemainingAnalyses.Text = remainingInjections.ToString();
                   
                   // Rebuilds CassetteCode from the boxes and validates it without relabelling,
                   // which sets the Return button and error label for the loaded code.
                   CassetteCode = textBoxReagentCassetteCode1.Text + textBoxReagentCassetteCode2.Text + textBoxReagentCassetteCode3.Text;
                   CheckReagentCassetteCode(false, CassetteCode);

                   // clear position 6, which holds no reagent by design
                   ReagentVialStatus rvs = GetReagentVialStatusComponent(6);
                   // Both this form's indicator and the status bar indicator for position 6 are
                   // set to Full.
                   rvs.Remaining = RemainingReagentEnum.Full;
                   rvs = FormStatusBar.GetUniqueInstance().GetReagentVial(6);
                   rvs.Remaining = RemainingReagentEnum.Full;
                }
            }

            foreach (CalibrationStatus aCalibrationStatus in result)
            {
                switch (aCalibrationStatus.Status)
                {
                    // Blocked and failed both mark the status bar indicator Blocked. notValid
                    // hides the time label and marks it NotUsed; valid marks it FullyCalibrated.
                    // The status bar indicator is found by ReagentCode, while this form's is found
                    // by AnalyteCode.
                    case CalibrationStatus.CalibrationState.failedThusBlocked:
                        string rString = theCommonGui.GetString("strCalibrationFailedThusBlocked");
                        SetCheckboxCalibState(aCalibrationStatus.AnalyteCode, CalibrationStatus.CalibrationState.failedThusBlocked, aCalibrationStatus.RemainingPart);
                        SetCalibDateLabel(FindLabel(aCalibrationStatus.AnalyteCode), true, aCalibrationStatus.CalibrationTime, aCalibrationStatus.Status);
                        FormStatusBar.GetUniqueInstance().SetReagentIndicator(FormStatusBar.GetUniqueInstance().FindReagentIndicator(aCalibrationStatus.ReagentCode), ReagentStatus.Blocked, aCalibrationStatus.RemainingPart);
                        break;
                    case CalibrationStatus.CalibrationState.failed:
                        string failedCalibString = theCommonGui.GetString("strCalibrationFailed");
                        SetCheckboxCalibState(aCalibrationStatus.AnalyteCode, CalibrationStatus.CalibrationState.failed, aCalibrationStatus.RemainingPart);
                        SetCalibDateLabel(FindLabel(aCalibrationStatus.AnalyteCode), true, aCalibrationStatus.CalibrationTime, aCalibrationStatus.Status);
                        FormStatusBar.GetUniqueInstance().SetReagentIndicator(FormStatusBar.GetUniqueInstance().FindReagentIndicator(aCalibrationStatus.ReagentCode), ReagentStatus.Blocked, aCalibrationStatus.RemainingPart);
                        break;
                    case CalibrationStatus.CalibrationState.notValid:
                        SetCheckboxCalibState(aCalibrationStatus.AnalyteCode, CalibrationStatus.CalibrationState.notValid, aCalibrationStatus.RemainingPart);
                        SetCalibDateLabel(FindLabel(aCalibrationStatus.AnalyteCode), false, aCalibrationStatus.CalibrationTime, aCalibrationStatus.Status);
                        FormStatusBar.GetUniqueInstance().SetReagentIndicator(FormStatusBar.GetUniqueInstance().FindReagentIndicator(aCalibrationStatus.ReagentCode), ReagentStatus.NotUsed, aCalibrationStatus.RemainingPart);
                        break;
                    case CalibrationStatus.CalibrationState.valid:
                        SetCheckboxCalibState(aCalibrationStatus.AnalyteCode, CalibrationStatus.CalibrationState.valid, aCalibrationStatus.RemainingPart);
                        SetCalibDateLabel(FindLabel(aCalibrationStatus.AnalyteCode), true, aCalibrationStatus.CalibrationTime, aCalibrationStatus.Status);
                        FormStatusBar.GetUniqueInstance().SetReagentIndicator(FormStatusBar.GetUniqueInstance().FindReagentIndicator(aCalibrationStatus.ReagentCode), ReagentStatus.FullyCalibrated, aCalibrationStatus.RemainingPart);        
                        break;
                }

                string analyteLinearityInterval = theIViewController.GetLinearityInterval(aCalibrationStatus.AnalyteCode);
                ReagentVialStatus findRVS = null;
                // This form's indicator is matched by AnalyteCode. Only "Normal" and "PreClinical"
                // change its interval; any other text leaves it as it was.
                foreach (Control c in transparentPanelReagentIndicators.Controls)
                {
                    if (c is ReagentVialStatus)
                    {
                        if ((c as ReagentVialStatus).AnalyteCode == aCalibrationStatus.AnalyteCode)
                        {
                            findRVS = (c as ReagentVialStatus);
                            break;
                        }
                    }
                }
                if (findRVS != null)
                {
                    switch (analyteLinearityInterval)
                    {
                        case "Normal":
                            findRVS.LinearityInterval = LinearityIntervalEnum.Normal;
                            break;
                        case "PreClinical":
                            findRVS.LinearityInterval = LinearityIntervalEnum.PreClinical;
                            break;
                    }
                }
                // The status bar indicator found by ReagentCode is passed its own current interval
                // again through SetLinearityInterval.
                findRVS = FormStatusBar.GetUniqueInstance().FindReagentIndicator(aCalibrationStatus.ReagentCode);
                if (findRVS != null)
                {
                    FormStatusBar.GetUniqueInstance().SetLinearityInterval(
                        FormStatusBar.GetUniqueInstance().FindReagentIndicator(aCalibrationStatus.ReagentCode),
                        findRVS.LinearityInterval);
                }
            }
            // Ends the suppression on every path, including the one where the rack code was not
            // nine characters.
            NoTextBoxCheck = false;
        }

        /// <summary>
        /// While updating, the code, date and remaining labels are hidden, Updating is shown, and
        /// Cancel takes the place of Return.
        /// </summary>
        public void enableLabels(bool isStillUpdating)
        {
            label1.Visible = !isStillUpdating;
            label2.Visible = !isStillUpdating;
            label4.Visible = !isStillUpdating;
            labelCode.Visible = !isStillUpdating;
            labelExpireDate.Visible = !isStillUpdating;
            labelRemainingAnalyses.Visible = !isStillUpdating;
            labelUpdating.Visible = isStillUpdating;
            coloredButtonCancel.Visible = isStillUpdating;
            coloredButtonReturn.Visible = !isStillUpdating;
        }

        /// <summary>
        /// Lays out the buttons for the rack out or in. Out: code entry is enabled, No Code and its
        /// separator depend on UseCassetteCode, the Production and Cleaning buttons also need
        /// productionMode, and Return is shown. In: code entry is disabled, and onlyViewing chooses
        /// Return for viewing or Cancel otherwise.
        /// </summary>
        private void SetButtons(bool cassetteIsOut, bool onlyViewing)
        {
            if (cassetteIsOut)
            {
                btnSetProductionCode.Visible = (UseCassetteCode && productionMode);
                btnSetCleaningCode.Visible = (UseCassetteCode && productionMode);
                coloredButtonNoCode.Visible = UseCassetteCode;
                transparentPanelChange.Visible = UseCassetteCode;
                coloredButtonCancel.Visible = false;
                coloredButtonReturn.Visible = true;
                transparentPanelCassetteCode.Enabled = true;
                // Focus moves only when the form is on screen: to the first code box in code mode,
                // otherwise to Cancel.
                if (Visible)
                {
                    if (rbUseCode.Checked)
                    {
                        textBoxReagentCassetteCode1.Focus();
                    }
                    else
                    {
                        coloredButtonCancel.Focus();
                    }
                }
                // The editable heading and the fixed heading are always shown one at a time.
                labelEnterReagentCassetteCode.Visible = true;
                labelReagentCassetteCode.Visible = !labelEnterReagentCassetteCode.Visible;
            }
            else
            {
                btnSetProductionCode.Visible = false;
                btnSetCleaningCode.Visible = false;
                coloredButtonNoCode.Visible = false;
                transparentPanelChange.Visible = false;
                coloredButtonCancel.Visible = !onlyViewing;
                coloredButtonReturn.Visible = onlyViewing;
                transparentPanelCassetteCode.Enabled = false;
                labelEnterReagentCassetteCode.Visible = false;
                labelReagentCassetteCode.Visible = !labelEnterReagentCassetteCode.Visible;
            }
        }

        /// <summary>
        /// Picks the mode to open in. A nine-character CassetteCode means code mode. Otherwise any
        /// indicator with a reagent code means custom mode, and none at all means code mode.
        /// Example: an empty code with position 1 holding GlucoseReagent gives false.
        /// </summary>
        bool UsingCassette()
        {
            if (CassetteCode.Length == 9) return true;

            if ((reagentVialStatus1.ReagentCode != "") ||
                (reagentVialStatus2.ReagentCode != "") ||
                (reagentVialStatus3.ReagentCode != "") ||
                (reagentVialStatus4.ReagentCode != "") ||
                (reagentVialStatus5.ReagentCode != "") ||
                (reagentVialStatus6.ReagentCode != "") ||
                (reagentVialStatus7.ReagentCode != "") ||
                (reagentVialStatus8.ReagentCode != ""))
            { return false; }
            return true;
        }

        /// <summary>
        /// Sets the mode and button layout, refreshes the cassette information, and only then shows
        /// the form, so it opens with current data. The status bar indicators stay disabled until
        /// Finish.
        /// </summary>
        void DoActivate(bool onlyViewing)
        {
            SetUseCassetteCode(UsingCassette());
            FormStatusBar.GetUniqueInstance().EnableReagentAndVialIndicators(false);
            coloredButtonChangeReagentCassette.Visible = true;
            transparentPanelChange.Visible = true;
            SetButtons(false, onlyViewing);
            UpdateCassetteInformation();
            Show();
        }

        /// <summary>
        /// Forwards the choice to SetUseCassetteCode, which also updates the stored parameter and
        /// the edit buttons.
        /// </summary>
        public void Setup(bool UseCassetteCodes)
        {
            if (UseCassetteCodes)
            { SetUseCassetteCode(true); }
            else
            { SetUseCassetteCode(false); }
        }

        /// <summary>
        /// Reads and writes the radio button only. The panel, the parameter and the edit buttons
        /// follow only through SetUseCassetteCode.
        /// </summary>
        public bool UseCassetteCode
        {
            get { return rbUseCode.Checked; }
            set { rbUseCode.Checked = value; }
        }

        /// <summary>
        /// Opens for editing, with Cancel shown and no calling form recorded.
        /// </summary>
        public void ActivateForm()
        {
            this.fromForm = null;
            DoActivate(false);
        }

        /// <summary>
        /// With changeCassette true, opens with Cancel and immediately starts a cassette change as
        /// if Change had been pressed. With false, opens for viewing with Return.
        /// </summary>
        public void Activate(bool changeCassette)
        {
            DoActivate(!changeCassette);

            if (changeCassette)
            { coloredButtonChangeReagentCassette_Click(this, new EventArgs()); }
        }

        /// <summary>
        /// Opens for viewing and records the calling form.
        /// </summary>
        public void Activate(Form f)
        {
            this.fromForm = f;
            DoActivate(true);
        }

        #region GotFocus
        /// <summary>
        /// Whenever the form itself gets focus, focus goes to Return, so no code box holds it by
        /// default.
        /// </summary>
        private void FormCassetteCode_GotFocus(object sender, System.EventArgs e)
		{            
            this.coloredButtonReturn.Focus();
        }
        #endregion

        /// <summary>
        /// Common exit for Return and Cancel.
        /// </summary>
        private void Finish()
        {
            OS_Access.StopOsk();
            Hide();
            FormStatusBar.GetUniqueInstance().EnableReagentAndVialIndicators(true);
        }

        /// <summary>
        /// Shows the wait label, hides Change, puts Cancel up and asks the controller to open the
        /// rack. The rack state changes later, when a RackHolderRI message sets ReagentRackIsOut.
        /// The saved code is copied into the boxes, and their TextChanged handlers rebuild
        /// CassetteCode; the last line then sets CassetteCode to the saved value directly. If the
        /// saved value is not nine characters, the boxes keep their earlier text while CassetteCode
        /// still takes the saved value.
        /// </summary>
        private void coloredButtonChangeReagentCassette_Click(object sender, System.EventArgs e)
        {
            transparentLabelEjection.Visible = true; // ejecting
            coloredButtonChangeReagentCassette.Visible = false;
            SetButtons(false, false);
            theIViewController.OpenReagentRack();
            if (LastSettings.ReagentCassetteCode.Length == 9) 
            {
                textBoxReagentCassetteCode1.Text = LastSettings.ReagentCassetteCode.Substring(0, 3);
                textBoxReagentCassetteCode2.Text = LastSettings.ReagentCassetteCode.Substring(3, 3);
                textBoxReagentCassetteCode3.Text = LastSettings.ReagentCassetteCode.Substring(6, 3);
            }
            CassetteCode = LastSettings.ReagentCassetteCode;
        }

        private void labelEnterReagentCassetteCode_ParentChanged(object sender, System.EventArgs e)
        {
        
        }

        private void labelRemainingAnalyses_ParentChanged(object sender, System.EventArgs e)
        {
            
        }

        private void label2_ParentChanged(object sender, System.EventArgs e)
        {
        
        }

        private void label1_ParentChanged(object sender, System.EventArgs e)
        {
        
        }

        private void labelExpireDate_ParentChanged(object sender, System.EventArgs e)
        {
        
        }

        /// <summary>
        /// The button is disabled while the handler runs, so a second tap cannot close the rack
        /// twice. The outer finally re-enables it on every path.
        /// </summary>
        private void coloredButtonReturn_Click(object sender, System.EventArgs e)
        {
            coloredButtonReturn.Enabled = false;

            try
            {

                // Only a rack that is out needs closing; otherwise the button just leaves the
                // form.
                if (ReagentRackIsOut)
                {
                    UInt32 type = 0, lotNumber = 0;
                    DateTime expireDate = DateTime.MinValue;
                    try
                    {
                        // In code mode, a non-empty code is decoded before the rack is closed with
                        // it. A decoding exception jumps to the catch, so CloseReagentRack and the
                        // LastSettings update are skipped for that attempt. An empty code clears
                        // the status labels and closes the rack with an empty code.
                        if (RennodexParameters.UseCassetteCode)
                        {
                            if (CassetteCode != "")
                            {
                                RackCodeConverter.Decode(CassetteCode, out type, out lotNumber, out expireDate);
                                labelExpireDate.Text = expireDate.ToShortDateString();
                                labelCode.Text = CassetteCode.Substring(0, 3) + "-" + CassetteCode.Substring(3, 3) + "-" + CassetteCode.Substring(6, 3);
                            }
                            else
                            {
                                labelCode.Text = "";
                                labelExpireDate.Text = "";
                                labelRemainingAnalyses.Text = "";
                                
                            }
                            theIViewController.CloseReagentRack(this.CassetteCode);
                            // Only a non-empty code replaces the saved one, so after No Code the
                            // next Change still offers the previous code.
                            if (CassetteCode.Length > 0)
                            {
                                LastSettings.ReagentCassetteCode = CassetteCode;
                            }
                            UpdateLastSettings();
                        }
                        else
                        {
                            theIViewController.CloseReagentRack("");
                            UpdateLastSettings();
                        }
                    }
                    catch (Exception ex)
                    {
                        // The exception text is shown in a dialog; the finally block still saves
                        // the parameters and leaves the form.
                        FormYesNo.ShowDialog(string.Format("Error: {0}", ex.ToString()), "Cassette Code Error");
                    }
                    finally
                    {
                        // Runs after success or error: code entry is locked, the fixed heading
                        // comes back, the parameters are saved and the form closes.
                        transparentPanelCassetteCode.Enabled = false;
                        labelEnterReagentCassetteCode.Visible = false;
                        labelReagentCassetteCode.Visible = !labelEnterReagentCassetteCode.Visible;
                        FormRennodexParameters.GetUniqueInstance(theIViewController).SaveXML(false);
                        Finish();
                    }
                }
                else
                {
                    Finish();
                }

            }
            finally
            {
                coloredButtonReturn.Enabled = true;
            }
		}


        private void UpdateLastSettings()
        {
            string LastSettingsXMLfile = Path.Combine("C:\\PELNOVIK", "LastSettings.xml");
        }

        /// <summary>
        /// Selecting everything on focus lets a new character replace the box contents instead of
        /// being blocked by the three-character limit.
        /// </summary>
        private void textBoxReagentCassetteCode1_GotFocus(object sender, System.EventArgs e)
        {
            textBoxReagentCassetteCode1.SelectAll();
        }

        private void textBoxReagentCassetteCode2_GotFocus(object sender, System.EventArgs e)
        {
            textBoxReagentCassetteCode2.SelectAll();
        }
        
        private void textBoxReagentCassetteCode3_GotFocus(object sender, System.EventArgs e)
        {
            textBoxReagentCassetteCode3.SelectAll();
        }

        /// <summary>
        /// Each change rebuilds CassetteCode from all three boxes and validates it. A caret at
        /// position 3 means the box is full, so focus moves on. Example: typing the third character
        /// into the first box moves the cursor to the second box.
        /// </summary>
        private void textBoxReagentCassetteCode1_TextChanged(object sender, System.EventArgs e)
        {
            if (NoTextBoxCheck) return;
            CassetteCode = textBoxReagentCassetteCode1.Text + textBoxReagentCassetteCode2.Text + textBoxReagentCassetteCode3.Text;
            CheckReagentCassetteCode(false, CassetteCode);
            if (textBoxReagentCassetteCode1.SelectionStart == 3)
            {
                textBoxReagentCassetteCode2.Focus();
            }
        }

        /// <summary>
        /// Same as the first box, moving on to the third box when full.
        /// </summary>
        private void textBoxReagentCassetteCode2_TextChanged(object sender, System.EventArgs e)
        {
            if (NoTextBoxCheck) return;
            CassetteCode = textBoxReagentCassetteCode1.Text + textBoxReagentCassetteCode2.Text + textBoxReagentCassetteCode3.Text;
            CheckReagentCassetteCode(false, CassetteCode);
            if (textBoxReagentCassetteCode2.SelectionStart == 3)
            {
                textBoxReagentCassetteCode3.Focus();
            } 
        }

        /// <summary>
        /// The last box has no box after it. When it is full, its text is upper-cased and the caret
        /// is put back after the third character, because assigning Text moves the caret to the
        /// start.
        /// </summary>
        private void textBoxReagentCassetteCode3_TextChanged(object sender, System.EventArgs e)
        {
            if (NoTextBoxCheck) return;
            CassetteCode = textBoxReagentCassetteCode1.Text + textBoxReagentCassetteCode2.Text + textBoxReagentCassetteCode3.Text;
            CheckReagentCassetteCode(false, CassetteCode);
            if (textBoxReagentCassetteCode3.SelectionStart == 3)
            {
                textBoxReagentCassetteCode3.Text = textBoxReagentCassetteCode3.Text.ToUpper();
                textBoxReagentCassetteCode3.SelectionStart = 3;
            }
        }

        /// <summary>
        /// Upper-cases the box when it loses focus. Setting Text raises TextChanged, which rebuilds
        /// CassetteCode from the new text.
        /// </summary>
        private void textBoxReagentCassetteCode1_LostFocus(object sender, System.EventArgs e)
        {
            textBoxReagentCassetteCode1.Text = textBoxReagentCassetteCode1.Text.ToUpper();
        }

        private void textBoxReagentCassetteCode2_LostFocus(object sender, System.EventArgs e)
        {
            textBoxReagentCassetteCode2.Text = textBoxReagentCassetteCode2.Text.ToUpper();
        }

        private void textBoxReagentCassetteCode3_LostFocus(object sender, System.EventArgs e)
        {
            textBoxReagentCassetteCode3.Text = textBoxReagentCassetteCode3.Text.ToUpper();
        }

        /// <summary>
        /// Unless NoTextBoxCheck is set, clearing the boxes raises TextChanged three times and
        /// leaves CassetteCode empty, which makes CheckReagentCassetteCode show Return.
        /// </summary>
        private void coloredButtonNoCode_Click(object sender, System.EventArgs e)
        {
            // "No code" button hit - empty textboxes
            textBoxReagentCassetteCode1.Text = "";
            textBoxReagentCassetteCode2.Text = "";
            textBoxReagentCassetteCode3.Text = "";
        }

        /// <summary>
        /// A tap on an empty part of the form moves focus to Return. If a code box had focus, its
        /// Leave handler then stops the on-screen keyboard.
        /// </summary>
        private void FormCassetteCode_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
              this.coloredButtonReturn.Focus();
        }

        private void pictureBox1_ParentChanged(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// If the controller cannot cancel the open request, the rack is closed again with the
        /// current code; both outcomes end in Finish.
        /// </summary>
        public void DoCancel()
        {
            if (theIViewController.CancelOpenReagentRack())
            { Finish(); }
            else
            {
                theIViewController.CloseReagentRack(CassetteCode);
                Finish();
            }
        }

        private void coloredButtonCancel_Click(object sender, System.EventArgs e)
        {
            DoCancel();
        }

        /// <summary>
        /// Handles a backspace that reaches back into an earlier box. It drops that box's last
        /// character, focuses it, and asks for caret position 4, past the three-character limit, so
        /// the caret lands at the end of the text.
        /// </summary>
        private void FixTextBox(SIPTextBox ABox)
        {
            if (ABox.Text.Length > 0)
            { ABox.Text = ABox.Text.Substring(0, ABox.Text.Length - 1); }
            ABox.Focus();
            ABox.SelectionStart = 4;
        }

        /// <summary>
        /// Backspace (character 8) in an empty second box edits the first box instead. Example:
        /// with "AB7" in the first box and the second empty, backspace leaves "AB" in the first box
        /// with focus there.
        /// </summary>
        private void textBoxReagentCassetteCode2_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if ((Int32)e.KeyChar == 8) // backspace
            {
                if (textBoxReagentCassetteCode2.Text == "")
                {
                    FixTextBox(textBoxReagentCassetteCode1);
                }
            }	
        }

        /// <summary>
        /// Same for the third box reaching back into the second.
        /// </summary>
        private void textBoxReagentCassetteCode3_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if ((Int32)e.KeyChar == 8) // backspace
            {
                if (textBoxReagentCassetteCode3.Text == "")
                {
                    FixTextBox(textBoxReagentCassetteCode2);
                }
            }	
        }

        /// <summary>
        /// Passes a full vial as the remaining amount.
        /// </summary>
        public void SetReagentIndicator(ReagentVialStatus ri, CalibrationStatus.CalibrationState calibStat)
        {
            SetReagentIndicator(ri, calibStat, CalibrationStatus.RemainingPartEnum.Full);
        }

        /// <summary>
        /// Maps a calibration state to an indicator status: notValid to NotUsed, valid to
        /// FullyCalibrated, and both failed and failedThusBlocked to Blocked. Other states keep the
        /// current status. FormStatusBar converts the remaining amount, so both forms use the same
        /// conversion.
        /// </summary>
        public void SetReagentIndicator(ReagentVialStatus ri, CalibrationStatus.CalibrationState calibStat, CalibrationStatus.RemainingPartEnum rp)
        {
            if (ri == null) return;

            switch (calibStat)
            {
                case CalibrationStatus.CalibrationState.notValid:			
                    ri.Status = ReagentStatus.NotUsed;
                    break;
                case CalibrationStatus.CalibrationState.valid:			
                    ri.Status = ReagentStatus.FullyCalibrated;
                    break;
                case CalibrationStatus.CalibrationState.failed:			
                    ri.Status = ReagentStatus.Blocked;
                    break;
                case CalibrationStatus.CalibrationState.failedThusBlocked:			
                    ri.Status = ReagentStatus.Blocked;
                    break;
            }
            ri.Remaining = FormStatusBar.RemainingReagentFromRemainingPartEnum(rp);
        }

        public void SetReagentIndicator(ReagentVialStatus ri, ReagentStatus status)
        {
            SetReagentIndicator(ri, status, CalibrationStatus.RemainingPartEnum.Full);
        }

        /// <summary>
        /// Sets a status directly, without the calibration-state mapping; a null indicator is
        /// ignored.
        /// </summary>
        public void SetReagentIndicator(ReagentVialStatus ri, ReagentStatus status, CalibrationStatus.RemainingPartEnum rp)
        {
            if (ri == null) return;

            ri.Status = status;
            ri.Remaining = FormStatusBar.RemainingReagentFromRemainingPartEnum(rp);
        }

        /// <summary>
        /// Indicators that are blinking keep their status; all others are set Inactive.
        /// </summary>
        public void ClearAllReagentIndicators()
        {
            if (!reagentVialStatus1.Blink) reagentVialStatus1.Status = ReagentStatus.Inactive;
            if (!reagentVialStatus2.Blink) reagentVialStatus2.Status = ReagentStatus.Inactive;
            if (!reagentVialStatus3.Blink) reagentVialStatus3.Status = ReagentStatus.Inactive;
            if (!reagentVialStatus4.Blink) reagentVialStatus4.Status = ReagentStatus.Inactive;
            if (!reagentVialStatus5.Blink) reagentVialStatus5.Status = ReagentStatus.Inactive;
            if (!reagentVialStatus6.Blink) reagentVialStatus6.Status = ReagentStatus.Inactive;
            if (!reagentVialStatus7.Blink) reagentVialStatus7.Status = ReagentStatus.Inactive;
            if (!reagentVialStatus8.Blink) reagentVialStatus8.Status = ReagentStatus.Inactive;
        }
        


        /// <summary>
        /// Positions 7 and 8 change only when MachineVersion is not RENNODEX.
        /// </summary>
        void ShowReagentIndicators(bool visible)
        {
            this.reagentVialStatus1.Visible = visible;
            this.reagentVialStatus2.Visible = visible;
            this.reagentVialStatus3.Visible = visible;
            this.reagentVialStatus4.Visible = visible;
            this.reagentVialStatus5.Visible = visible;
            this.reagentVialStatus6.Visible = visible;
            if (theIViewController.GetHardware().MachineVersion != MachineHardwareEnum.RENNODEX)
            {
                this.reagentVialStatus7.Visible = visible;
                this.reagentVialStatus8.Visible = visible;
            }
        }


        void UnblockReagentIndicator(ReagentVialStatus rvs)
        {
            if (rvs.Status != ReagentStatus.Inactive && rvs.Status != ReagentStatus.Inactive && rvs.Status !=ReagentStatus.FullyCalibrated)
            {
                    rvs.Status = ReagentStatus.Blocked;
            }
        }

        void UnblockAllReagentIndicators()
        {
            UnblockReagentIndicator(reagentVialStatus1);
            UnblockReagentIndicator(reagentVialStatus2);
            UnblockReagentIndicator(reagentVialStatus3);
            UnblockReagentIndicator(reagentVialStatus4);
            UnblockReagentIndicator(reagentVialStatus5);
            UnblockReagentIndicator(reagentVialStatus6);
            UnblockReagentIndicator(reagentVialStatus7);
            UnblockReagentIndicator(reagentVialStatus8);
        }

        /// <summary>
        /// Matches on the indicator's current ReagentType, not its AnalyteCode, so a position is
        /// found only after its type has been set. The panel is walked in the order its controls
        /// were added, 8 down to 1. If positions 2 and 5 both hold Glucose, position 5 is returned.
        /// An unknown analyte string returns null. Every control in the panel is cast to
        /// ReagentVialStatus.
        /// </summary>
        public ReagentVialStatus FindReagentIndicator(string analyte)
        {
            foreach (ReagentVialStatus rvs in transparentPanelReagentIndicators.Controls)
            {
                switch (analyte)
                {
                    case "Glucose": if (rvs.ReagentType == EnumReagentType.Glucose) return rvs; break;
                    case "Lactate": if (rvs.ReagentType == EnumReagentType.Lactate) return rvs; break;
                    case "Pyruvate": if (rvs.ReagentType == EnumReagentType.Pyruvate) return rvs; break;
                    case "Glycerol": if (rvs.ReagentType == EnumReagentType.Glycerol) return rvs; break;
                    case "Glutamate": if (rvs.ReagentType == EnumReagentType.Glutamate) return rvs; break;
                    case "Urea": if (rvs.ReagentType == EnumReagentType.Urea) return rvs; break;
                    case "AutoControlLow": if (rvs.ReagentType == EnumReagentType.ControlLow) return rvs; break;
                    case "AutoControlMedium": if (rvs.ReagentType == EnumReagentType.ControlNormal) return rvs; break;
                    case "AutoControlHigh": if (rvs.ReagentType == EnumReagentType.ControlElevated) return rvs; break;
                    case "Calibrator1": if (rvs.ReagentType == EnumReagentType.Calibrator) return rvs; break;

                }
            }
            return null;
        }

        /// <summary>
        /// True only when all three code boxes are empty.
        /// </summary>
        private bool NoCassetteCode()
        {
            if (textBoxReagentCassetteCode1.Text != "") return false;
            if (textBoxReagentCassetteCode2.Text != "") return false;
            if (textBoxReagentCassetteCode3.Text != "") return false;
            return true;
        }


        /// <summary>
        /// With the rack out, opens the bottle selection dialog for the position. With the rack in,
        /// offers recalibration for analyte reagents. The dialog gets the 11 option texts, the
        /// current type as a number, a flag for custom cassettes, the pre-clinical flag and the
        /// filter flag.
        /// </summary>
        void BottlePositionClick(ReagentVialStatus ri)
        {
            if (ReagentRackIsOut)
            {
                bool filter = false;

                if (theIViewController.GetHardware().MachineVersion != MachineHardwareEnum.RENNODEX)
                {
                    // A valid code allows custom cassettes in the dialog; in custom mode the flag
                    // is forced to false whatever the code says.
                    bool allowCustomReagentCassettes = CheckReagentCassetteCode(false, CassetteCode);
                    if (rbCustom.Checked)
                    {
                        allowCustomReagentCassettes = false;
                    }

                    // Index 0 is the no-bottle entry, followed by the six analytes, the calibrator
                    // and the three controls.
                    string[] options = new string[11];
                    options[0] = GetEnumReagentTypeString(EnumReagentType.Unknown);
                    options[1] = GetEnumReagentTypeString(EnumReagentType.Glucose);
                    options[2] = GetEnumReagentTypeString(EnumReagentType.Lactate);
                    options[3] = GetEnumReagentTypeString(EnumReagentType.Pyruvate);
                    options[4] = GetEnumReagentTypeString(EnumReagentType.Glycerol);
                    options[5] = GetEnumReagentTypeString(EnumReagentType.Glutamate);
                    options[6] = GetEnumReagentTypeString(EnumReagentType.Urea);
                    options[7] = GetEnumReagentTypeString(EnumReagentType.Calibrator);
                    options[8] = GetEnumReagentTypeString(EnumReagentType.ControlLow);
                    options[9] = GetEnumReagentTypeString(EnumReagentType.ControlNormal);
                    options[10] = GetEnumReagentTypeString(EnumReagentType.ControlElevated);

                    int currentBottleType = 0;
                    // Under the status menu filter, the current type is a fixed default per
                    // position rather than what is loaded: positions 1 to 5 use their own number,
                    // 6 the calibrator, 7 the normal control and 8 the elevated control. filter is
                    // set, so the dialog is told and the linearity lookup below is skipped.
                    if (theIViewController.GetUsageFilter() == UsageFilter.StatusMenu)
                    {
                        switch (ri.Position)
                        {
                            case 1:
                            case 2:
                            case 3:
                            case 4:
                            case 5:
                                currentBottleType = ri.Position;
                                break;
                            case 6:
                                currentBottleType = (int)EnumReagentType.Calibrator;
                                break;
                            case 7:
                                currentBottleType = (int)EnumReagentType.ControlNormal;
                                break;
                            case 8:
                                currentBottleType = (int)EnumReagentType.ControlElevated;
                                break;
                            default:
                                currentBottleType = 0; // no bottle
                                break;
                        }
                        filter = true;
                    }
                    else
                    {
                        // Otherwise the current type is whatever the indicator holds now.
                        currentBottleType = (int)GetBottlePositionReagentType(ri.Position);
                    }

                    int preClinical = 0;
                    EnumReagentType ert = ri.ReagentType;
                    // Only analyte reagents have a linearity interval. "PreClinical" gives 1;
                    // anything else gives 0.
                    if ((ert == EnumReagentType.Glucose) ||
                        (ert == EnumReagentType.Lactate) ||
                        (ert == EnumReagentType.Pyruvate) ||
                        (ert == EnumReagentType.Glycerol) ||
                        (ert == EnumReagentType.Glutamate) ||
                        (ert == EnumReagentType.Urea))
                    {
                        if (!filter)
                        {
                            switch (theIViewController.GetLinearityInterval(ri.AnalyteCode))
                            {
                                case "Normal":
                                    preClinical = 0;
                                    break;
                                case "PreClinical":
                                    preClinical = 1;
                                    break;
                                default:
                                    preClinical = 0;
                                    break;
                            }
                        }
                    }

                    FormSelectBottles theFormSelectBottles = new FormSelectBottles(this, ri.Position, theCommonGui.GetString("strSelectReagent"),
                        currentBottleType, options, allowCustomReagentCassettes, preClinical, filter);

                    // The dialog is shown modally and disposed right after, so a new one is built
                    // for every click.
                    theFormSelectBottles.ShowDialog();
                    theFormSelectBottles.Dispose();
                }
                else
                {
                    // This branch has no status menu filter: the current type always comes from
                    // the indicator, and filter stays false.
                    bool allowCustomReagentCassettes = CheckReagentCassetteCode(false, CassetteCode);
                    if (rbCustom.Checked)
                    {
                        allowCustomReagentCassettes = false;
                    }

                    string[] options = new string[11];
                    options[0] = GetEnumReagentTypeString(EnumReagentType.Unknown);
                    options[1] = GetEnumReagentTypeString(EnumReagentType.Glucose);
                    options[2] = GetEnumReagentTypeString(EnumReagentType.Lactate);
                    options[3] = GetEnumReagentTypeString(EnumReagentType.Pyruvate);
                    options[4] = GetEnumReagentTypeString(EnumReagentType.Glycerol);
                    options[5] = GetEnumReagentTypeString(EnumReagentType.Glutamate);
                    options[6] = GetEnumReagentTypeString(EnumReagentType.Urea);
                    options[7] = GetEnumReagentTypeString(EnumReagentType.Calibrator);
                    options[8] = GetEnumReagentTypeString(EnumReagentType.ControlLow);
                    options[9] = GetEnumReagentTypeString(EnumReagentType.ControlNormal);
                    options[10] = GetEnumReagentTypeString(EnumReagentType.ControlElevated);

                    int currentBottleType = (int)GetBottlePositionReagentType(ri.Position);

                    EnumReagentType ert = ri.ReagentType;
                    int preClinical = 0;
                    if ((ert == EnumReagentType.Glucose) ||
                        (ert == EnumReagentType.Lactate) ||
                        (ert == EnumReagentType.Pyruvate) ||
                        (ert == EnumReagentType.Glycerol) ||
                        (ert == EnumReagentType.Glutamate) ||
                        (ert == EnumReagentType.Urea))
                    {
                        switch (theIViewController.GetLinearityInterval(ri.AnalyteCode))
                        {
                            case "Normal":
                                preClinical = 0;
                                break;
                            case "PreClinical":
                                preClinical = 1;
                                break;
                            default:
                                preClinical = 0;
                                break;
                        }
                    }

                    FormSelectBottles theFormSelectBottles = new FormSelectBottles(this, ri.Position, theCommonGui.GetString("strSelectReagent"),
                        currentBottleType, options, allowCustomReagentCassettes, preClinical, filter);

                    theFormSelectBottles.ShowDialog();
                    theFormSelectBottles.Dispose();

                }
            }
            else
            {
                // With the rack in, recalibration is offered only for the six analyte reagents; a
                // click on any other position does nothing.
                EnumReagentType ert = ri.ReagentType;
                if ((ert == EnumReagentType.Glucose) ||
                    (ert == EnumReagentType.Lactate) ||
                    (ert == EnumReagentType.Pyruvate) ||
                    (ert == EnumReagentType.Glycerol) ||
                    (ert == EnumReagentType.Glutamate) ||
                    (ert == EnumReagentType.Urea))
                {
                    // When Remaining is Full, the empty-vial message is shown instead of the
                    // recalibration question.
                    if (ri.Remaining == RemainingReagentEnum.Full)
                    {
                        FormYesNo.ShowDialog(string.Format(theCommonGui.GetString("strReagentVialIsEmpty"), theCommonGui.GetString("strgen" + ri.AnalyteCode)), theCommonGui.GetString("strCalibrations"));
                    }
                    else if (FormYesNo.ShowDialog(string.Format(theCommonGui.GetString("strReallyRecalibrate"), theCommonGui.GetString("strlower" + ri.AnalyteCode)), theCommonGui.GetString("strCalibrations"), MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        // After Yes, the controller recalibrates the analyte and the calibration
                        // status is reloaded.
                        theIViewController.Recalibrate(ri.AnalyteCode);
                        UnblockAllReagentIndicators();
                        UpdateCassetteInformation();
                    }
                }
            }
        }
        /// <summary>
        /// Shared by the indicators and, with the indicator passed in as sender, by the bottle name
        /// labels.
        /// </summary>
        private void reagentIndicator_Click(object sender, System.EventArgs e)
        {
            if (sender is ReagentVialStatus)
            {
                BottlePositionClick(sender as ReagentVialStatus);
            }
        }

        /// <summary>
        /// Clicks on a bottle name act like clicks on its indicator.
        /// </summary>
        private void labelBottle1_Click(object sender, EventArgs e)
        {
            reagentIndicator_Click(reagentVialStatus1, e);
        }

        private void labelBottle2_Click(object sender, EventArgs e)
        {
            reagentIndicator_Click(reagentVialStatus2, e);
        }

        private void labelBottle3_Click(object sender, EventArgs e)
        {
            reagentIndicator_Click(reagentVialStatus3, e);
        }

        private void labelBottle4_Click(object sender, EventArgs e)
        {
            reagentIndicator_Click(reagentVialStatus4, e);
        }

        private void labelBottle5_Click(object sender, EventArgs e)
        {
            reagentIndicator_Click(reagentVialStatus5, e);
        }

        private void labelBottle6_Click(object sender, EventArgs e)
        {
            reagentIndicator_Click(reagentVialStatus6, e);
        }

        private void labelBottle8_Click(object sender, EventArgs e)
        {
            reagentIndicator_Click(reagentVialStatus8, e);
        }

        private void labelBottle7_Click(object sender, EventArgs e)
        {
            reagentIndicator_Click(reagentVialStatus7, e);
        }

        /// <summary>
        /// Switches between code mode and custom mode. It shows or hides the code panel, relays out
        /// the buttons, ticks the matching radio button, and stores the choice in
        /// RennodexParameters, where the Return handler reads it. SetButtons runs before the radio
        /// button changes, so it reads the previous UseCassetteCode. With the rack out, code mode
        /// locks edit buttons 1 to 6 and custom mode unlocks them; with the rack in, all six are
        /// enabled. Buttons 7 and 8 are not touched.
        /// </summary>
        private void SetUseCassetteCode(bool useCassetteCode)
        {
            pnlCassetteCode.Visible = useCassetteCode;
            SetButtons(ReagentRackIsOut, false);
            if (useCassetteCode) { rbUseCode.Checked = true; }
            else { rbCustom.Checked = true; }
			RennodexParameters.UseCassetteCode = useCassetteCode;

            if (ReagentRackIsOut)
            {
                btnEditPosition1.Enabled = !useCassetteCode;
                btnEditPosition2.Enabled = !useCassetteCode;
                btnEditPosition3.Enabled = !useCassetteCode;
                btnEditPosition4.Enabled = !useCassetteCode;
                btnEditPosition5.Enabled = !useCassetteCode;
                btnEditPosition6.Enabled = !useCassetteCode;
            }
            else
            {
                btnEditPosition1.Enabled = true;
                btnEditPosition2.Enabled = true;
                btnEditPosition3.Enabled = true;
                btnEditPosition4.Enabled = true;
                btnEditPosition5.Enabled = true;
                btnEditPosition6.Enabled = true;
            }

        }

        /// <summary>
        /// Passes the Use Code button's Checked state on as the new mode.
        /// </summary>
        private void rbUseCode_Click(object sender, EventArgs e)
        {
            SetUseCassetteCode(rbUseCode.Checked);
        }

        /// <summary>
        /// A checked Custom button means code mode is off.
        /// </summary>
        private void rbCustom_Click(object sender, EventArgs e)
        {
            SetUseCassetteCode(!rbCustom.Checked);
        }

        /// <summary>
        /// Each edit button goes straight to BottlePositionClick with its matching indicator.
        /// </summary>
        private void btnEditPosition1_Click(object sender, EventArgs e)
        {
            BottlePositionClick(reagentVialStatus1);
        }

        private void btnEditPosition2_Click(object sender, EventArgs e)
        {
            BottlePositionClick(reagentVialStatus2);
        }

        private void btnEditPosition3_Click(object sender, EventArgs e)
        {
            BottlePositionClick(reagentVialStatus3);
        }

        private void btnEditPosition4_Click(object sender, EventArgs e)
        {
            BottlePositionClick(reagentVialStatus4);
        }

        private void btnEditPosition5_Click(object sender, EventArgs e)
        {
            BottlePositionClick(reagentVialStatus5);
        }

        private void btnEditPosition6_Click(object sender, EventArgs e)
        {
            BottlePositionClick(reagentVialStatus6);        
        }

        private void btnEditPosition7_Click(object sender, EventArgs e)
        {
            BottlePositionClick(reagentVialStatus7);
        }

        private void btnEditPosition8_Click(object sender, EventArgs e)
        {
            BottlePositionClick(reagentVialStatus8);
        }

        /// <summary>
        /// Builds a code with RackCodeConverter.Encode, with an expiry six months from now, and
        /// spreads its nine characters over the three boxes. Their TextChanged handlers then set
        /// CassetteCode. Any exception, including Substring failing on a code shorter than nine
        /// characters, shows a dialog that points the user at the system clock.
        /// </summary>
        void CreateCode(bool production)
        {
            try
            {
                string cassetteCode;
                DateTime expireDate;
                RackCodeConverter.Encode((production ? RACK_CODE_PRODUCTION : RACK_CODE_CLEANING), DateTime.Now.AddMonths(6), 1, out cassetteCode, out expireDate);

                textBoxReagentCassetteCode1.Text = cassetteCode.Substring(0, 3);
                textBoxReagentCassetteCode2.Text = cassetteCode.Substring(3, 3);
                textBoxReagentCassetteCode3.Text = cassetteCode.Substring(6, 3);
            }
            catch (Exception)
            {
                FormYesNo.ShowDialog("Could not create a code. Check the system date-time! Bad backup battery?");
            }

        }

        /// <summary>
        /// Production button, which encodes with RACK_CODE_PRODUCTION.
        /// </summary>
        private void btnSetProductionCode_Click(object sender, EventArgs e)
        {
            CreateCode(true);
        }

        /// <summary>
        /// Cleaning button, which encodes with RACK_CODE_CLEANING.
        /// </summary>
        private void btnSetCleaningCode_Click(object sender, EventArgs e)
        {
            CreateCode(false);
        }

        /// <summary>
        /// Highlights the active code box and starts the on-screen keyboard; Leave undoes both.
        /// </summary>
        private void txtbox_Enter(object sender, EventArgs e)
        {
            (sender as TextBox).BackColor = System.Drawing.Color.Yellow;
            OS_Access.StartOsk();
        }

        private void txtbox_Leave(object sender, EventArgs e)
        {
            (sender as TextBox).BackColor = System.Drawing.SystemColors.Window;
            OS_Access.StopOsk();
        }

        /// <summary>
        /// Tapping a box that already has focus raises no Enter, so the keyboard is started here as
        /// well.
        /// </summary>
        private void txtbox_Click(object sender, EventArgs e)
        {
            OS_Access.StartOsk();
        }


    }
}
