/*
 * Implements the first service screen, where each panel is one service step: set the serial
 * number, set the clock from a web time service, adjust the reagent holder ANALYSIS and MIX
 * positions, choose the XZ gear defaults, open the OS control panel and point the log output at a
 * remote host. A free-text service code box adds commands of its own. Every code entered is passed
 * last to theModel.EnterServiceCode, which returns the unlock text and so drives which panels are
 * enabled. All machine work goes through theIViewController. theModel holds shared state (enabled
 * groups, proposed positions, gear choice) and raises events that refresh this form. The holder
 * adjustment needs a fixed order: Start, jog with + and -, then Stop. The core then reports the
 * found offset to DisplayRunInfo, which enables Apply.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

using MILEDEX.RunInformation;
using MILEDEX.ViewLibrary;
using MILEDEX.ViewLibrary.Enumerations;
using MILEDEX.ViewLibrary.Interfaces;
using MILEDEX.Common;
using MILEDEX.Common.GUI;
using MILEDEX.OSAccess;

namespace MILEDEX.ServiceGUI_Rennodex
{
	//============================================================================
	public class FormStep1 : Form
    {
		private Panel panel6;
		/// <summary>
		/// Hidden until the first code is entered; it then shows the text returned by
		/// theModel.EnterServiceCode.
		/// </summary>
		private Label lblServiceLevel;
		private Label label47;
		/// <summary>
		/// Receives service codes typed or scanned; btnServiceCode_Click reads it and clears it
		/// again.
		/// </summary>
		private WinCEControls.SIPTextBox txtServiceCode;
		private WinCEControls.ColoredButton btnServiceCode;
		private Panel panelAdjustReagentMixPosition;
		private MILEDEX.WinCEControls.ColoredButton btnAdjustReagentMixPositionDecrease;
		private MILEDEX.WinCEControls.ColoredButton btnAdjustReagentMixPositionIncrease;
		private MILEDEX.WinCEControls.ColoredButton btnAdjustReagentMixPositionTest;
		private MILEDEX.WinCEControls.ColoredButton btnResetReagentMixPosition;
		private Label lblAdjustReagentMixPosition;
		private Label lblReagentMixOffsetDegrees;
		private Label lblCurrentReagentMixOffsetDegrees;
		private MILEDEX.WinCEControls.ColoredButton btnAdjustReagentMixPositionMeasure;
		private MILEDEX.WinCEControls.ColoredButton btnAdjustReagentMixPositionApply;
		private MILEDEX.WinCEControls.ColoredButton btnAdjustReagentMixPositionStart;
		private Label label54;
		private Panel panelAdjustReagentAnalysisPosition;
		private MILEDEX.WinCEControls.ColoredButton btnAdjustReagentAnalysisPositionDecrease;
		private MILEDEX.WinCEControls.ColoredButton btnAdjustReagentAnalysisPositionIncrease;
		private MILEDEX.WinCEControls.ColoredButton btnResetReagentAnalysisPosition;
		private Label lblAdjustReagentAnalysisPosition;
		private Label lblReagentOffsetDegrees;
		private MILEDEX.WinCEControls.ColoredButton btnAdjustReagentAnalysisPositionMeasure;
		private MILEDEX.WinCEControls.ColoredButton btnAdjustReagentAnalysisPositionApply;
		private MILEDEX.WinCEControls.ColoredButton btnAdjustReagentAnalysisPositionStart;
		private Label lblCurrentReagentOffsetDegrees;
		private Label label46;
		private Panel panelSetTime;
		private Label label32;
		private Label label3;
		private WinCEControls.ColoredButton _btnSetTime;
		private Panel panelSetSerial;
		private Label lblCurrentSerialNo;
		private Label label2;
		private Panel panel1;
		private WinCEControls.SIPTextBox txtSerialNo;
		private Label label9;
		private WinCEControls.ColoredButton _btnSerialNo;
		private Panel panelAdjustTouch;
		private Label label1;
		private WinCEControls.ColoredButton _btnAdjustTouchScreen;
		private WinCEControls.ColoredButton btnControlPanel;
		private Label lblRegion;
		private Panel panel21;
		private Label labelIP;
		private WinCEControls.ColoredButton btnSetRemoteHost;
		private WinCEControls.SIPTextBox txtRemoteLogger;
		private Label label19;
		private Label lblRemoteLogStatus;
		/// <summary>
		/// Checked means a reagent rack speed other than 75; toggling it rewrites the speed and
		/// theModel.NewXZGear.
		/// </summary>
		private CheckBox cboxGearing;
		private Panel pnlSetXZGear;
		private WinCEControls.ColoredButton btnSetDefaults;
		private Label label4;
		private Label label29;

		/// <summary>
		/// Every machine, database and settings call of this form goes through this controller.
		/// </summary>
		private IViewController theIViewController;
		/// <summary>
		/// Shared state with the other service forms: enabled service groups, default positions,
		/// degrees per microstep, proposed offsets and the gear flag.
		/// </summary>
		private Model_ServiceGUI theModel;
		private Process OskProcess;

    	//------------------------------------------------------------------------
		public FormStep1(IViewController aIViewController, Model_ServiceGUI aModel)
		{
			// The designer must build the controls first, because the lines below write into
			// txtRemoteLogger and the model handlers touch panels and labels.
			InitializeComponent();

			theIViewController = aIViewController;

			theModel = aModel;
			// The form is registered with the model before the handlers are attached.
			theModel.FormCreated(this);
			// Raised by the model when the service level changes; the handler turns panels on or
			// off by group.
			theModel.OnUpdateEnabledServiceGroups += new Model_ServiceGUI.SimpleEventHandler(UpdateEnabledServiceGroups);

			// Re-reads the stored positions into the two "Current" labels, for example after
			// positions are written elsewhere.
			theModel.OnUpdateCurrentOffsets += new Model_ServiceGUI.SimpleEventHandler(UpdateCurrentOffsets);

			// When remote logging is off, the text box keeps its designer text as the suggested
			// host.
			if (RennodexParameters.SendLogToHost)
			{
				txtRemoteLogger.Text = RennodexParameters.RemoteLogHost;
			}
		}

// Overrides dispose so it cleans the 
//		component
		protected override void Dispose( bool disposing )
		{
			// Only the base disposal runs; the form releases no resources of its own here.
			base.Dispose(disposing);
		}
		
		#region Windows Form Designer generated code
		// **NOTE: The following procedure is required by the Windows Form Designer
		// It can be modified using the Windows Form Designer. 
		// Do not modify it using the code editor.

		//--------------------------------------------------------------------
		private void InitializeComponent()
		{
			this.panel6 = new Panel();
			this.btnServiceCode = new WinCEControls.ColoredButton();
			this.lblServiceLevel = new Label();
			this.label47 = new Label();
			this.txtServiceCode = new WinCEControls.SIPTextBox();
			this.panelAdjustReagentMixPosition = new Panel();
			this.btnAdjustReagentMixPositionDecrease = new MILEDEX.WinCEControls.ColoredButton();
			this.btnAdjustReagentMixPositionIncrease = new MILEDEX.WinCEControls.ColoredButton();
			this.btnAdjustReagentMixPositionTest = new MILEDEX.WinCEControls.ColoredButton();
			this.btnResetReagentMixPosition = new MILEDEX.WinCEControls.ColoredButton();
			this.lblAdjustReagentMixPosition = new Label();
			this.lblReagentMixOffsetDegrees = new Label();
			this.lblCurrentReagentMixOffsetDegrees = new Label();
			this.btnAdjustReagentMixPositionMeasure = new MILEDEX.WinCEControls.ColoredButton();
			this.btnAdjustReagentMixPositionApply = new MILEDEX.WinCEControls.ColoredButton();
			this.btnAdjustReagentMixPositionStart = new MILEDEX.WinCEControls.ColoredButton();
			this.label54 = new Label();
			this.panelAdjustReagentAnalysisPosition = new Panel();
			this.btnAdjustReagentAnalysisPositionDecrease = new MILEDEX.WinCEControls.ColoredButton();
			this.btnAdjustReagentAnalysisPositionIncrease = new MILEDEX.WinCEControls.ColoredButton();
			this.btnResetReagentAnalysisPosition = new MILEDEX.WinCEControls.ColoredButton();
			this.lblAdjustReagentAnalysisPosition = new Label();
			this.lblReagentOffsetDegrees = new Label();
			this.btnAdjustReagentAnalysisPositionMeasure = new MILEDEX.WinCEControls.ColoredButton();
			this.btnAdjustReagentAnalysisPositionApply = new MILEDEX.WinCEControls.ColoredButton();
			this.btnAdjustReagentAnalysisPositionStart = new MILEDEX.WinCEControls.ColoredButton();
			this.lblCurrentReagentOffsetDegrees = new Label();
			this.label46 = new Label();
			this.panelSetTime = new Panel();
			this.label32 = new Label();
			this.label3 = new Label();
			this._btnSetTime = new WinCEControls.ColoredButton();
			this.panelSetSerial = new Panel();
			this.lblCurrentSerialNo = new Label();
			this.label2 = new Label();
			this.panel1 = new Panel();
			this.txtSerialNo = new WinCEControls.SIPTextBox();
			this._btnSerialNo = new WinCEControls.ColoredButton();
			this.label9 = new Label();
			this.panelAdjustTouch = new Panel();
			this.label1 = new Label();
			this._btnAdjustTouchScreen = new WinCEControls.ColoredButton();
			this.btnControlPanel = new WinCEControls.ColoredButton();
			this.lblRegion = new Label();
			this.label29 = new Label();
			this.panel21 = new Panel();
			this.labelIP = new Label();
			this.btnSetRemoteHost = new WinCEControls.ColoredButton();
			this.txtRemoteLogger = new WinCEControls.SIPTextBox();
			this.label19 = new Label();
			this.lblRemoteLogStatus = new Label();
			this.cboxGearing = new CheckBox();
			this.pnlSetXZGear = new Panel();
			this.btnSetDefaults = new WinCEControls.ColoredButton();
			this.label4 = new Label();
			this.panel6.SuspendLayout();
			this.panelAdjustReagentMixPosition.SuspendLayout();
			this.panelAdjustReagentAnalysisPosition.SuspendLayout();
			this.panelSetTime.SuspendLayout();
			this.panelSetSerial.SuspendLayout();
			this.panel1.SuspendLayout();
			this.panelAdjustTouch.SuspendLayout();
			this.panel21.SuspendLayout();
			this.pnlSetXZGear.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel6
			// 
			this.panel6.BackColor = System.Drawing.Color.Moccasin;
			this.panel6.Controls.Add(this.btnServiceCode);
			this.panel6.Controls.Add(this.lblServiceLevel);
			this.panel6.Controls.Add(this.label47);
			this.panel6.Controls.Add(this.txtServiceCode);
			this.panel6.Location = new System.Drawing.Point(8, 8);
			this.panel6.Name = "panel6";
			this.panel6.Size = new System.Drawing.Size(216, 96);
			this.panel6.TabIndex = 2;
			// 
			// btnServiceCode
			// 
			this.btnServiceCode.BackColor = System.Drawing.Color.CadetBlue;
			this.btnServiceCode.BackColorControl = null;
			this.btnServiceCode.Blink = ((int)(0));
			this.btnServiceCode.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.btnServiceCode.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.btnServiceCode.LastControl = null;
			this.btnServiceCode.Location = new System.Drawing.Point(144, 31);
			this.btnServiceCode.MultipleLines = false;
			this.btnServiceCode.Name = "btnServiceCode";
			this.btnServiceCode.NextControl = null;
			this.btnServiceCode.NormalImage = null;
			this.btnServiceCode.PressedImage = null;
			this.btnServiceCode.RepeatKey = false;
			this.btnServiceCode.Size = new System.Drawing.Size(64, 24);
			this.btnServiceCode.TabIndex = 3;
			this.btnServiceCode.Text = "OK";
			this.btnServiceCode.Transparent = false;
			this.btnServiceCode.Type = MILEDEX.WinCEControls.KeyType.OK;
			this.btnServiceCode.Click += new EventHandler(this.btnServiceCode_Click);
			// 
			// lblServiceLevel
			// 
			this.lblServiceLevel.Font = new System.Drawing.Font("Arial", 8F);
			this.lblServiceLevel.Location = new System.Drawing.Point(8, 32);
			this.lblServiceLevel.Name = "lblServiceLevel";
			this.lblServiceLevel.Size = new System.Drawing.Size(200, 32);
			this.lblServiceLevel.TabIndex = 4;
			this.lblServiceLevel.Text = "Unlocked A, B";
			this.lblServiceLevel.Visible = false;
			// 
			// label47
			// 
			this.label47.Font = new System.Drawing.Font("Arial", 10F, FontStyle.Bold);
			this.label47.Location = new System.Drawing.Point(8, 8);
			this.label47.Name = "label47";
			this.label47.Size = new System.Drawing.Size(152, 20);
			this.label47.TabIndex = 5;
			this.label47.Text = "Service Code";
			// 
            // txtServiceCode
            // 
            this.txtServiceCode.AcceptsTab = true;
			this.txtServiceCode.CassetteCodeScanProof = false;
			this.txtServiceCode.DiacriticCharacters = false;
			this.txtServiceCode.FolderProof = false;
			this.txtServiceCode.GreekCharacters = false;
			this.txtServiceCode.LastControl = null;
			this.txtServiceCode.Location = new System.Drawing.Point(3, 64);
			this.txtServiceCode.MaxLength = 28;
			this.txtServiceCode.Name = "txtServiceCode";
			this.txtServiceCode.NextControl = this.btnServiceCode;
			this.txtServiceCode.Numeric = false;
			this.txtServiceCode.RussianCharacters = false;
			this.txtServiceCode.Size = new System.Drawing.Size(210, 20);
			this.txtServiceCode.TabIndex = 2;
			this.txtServiceCode.UpperCase = false;
			this.txtServiceCode.Click += new System.EventHandler(this.txtbox_Click);
			this.txtServiceCode.Enter += new System.EventHandler(this.txtbox_Enter);
			this.txtServiceCode.GotFocus += new System.EventHandler(this.txtServiceCode_GotFocus);
			this.txtServiceCode.Leave += new System.EventHandler(this.txtbox_Leave);
			// 
			// panelAdjustReagentMixPosition
			// 
			this.panelAdjustReagentMixPosition.BackColor = System.Drawing.Color.Moccasin;
			this.panelAdjustReagentMixPosition.Controls.Add(this.btnAdjustReagentMixPositionDecrease);
			this.panelAdjustReagentMixPosition.Controls.Add(this.btnAdjustReagentMixPositionIncrease);
			this.panelAdjustReagentMixPosition.Controls.Add(this.btnAdjustReagentMixPositionTest);
			this.panelAdjustReagentMixPosition.Controls.Add(this.btnResetReagentMixPosition);
			this.panelAdjustReagentMixPosition.Controls.Add(this.lblAdjustReagentMixPosition);
			this.panelAdjustReagentMixPosition.Controls.Add(this.lblReagentMixOffsetDegrees);
			this.panelAdjustReagentMixPosition.Controls.Add(this.lblCurrentReagentMixOffsetDegrees);
			this.panelAdjustReagentMixPosition.Controls.Add(this.btnAdjustReagentMixPositionMeasure);
			this.panelAdjustReagentMixPosition.Controls.Add(this.btnAdjustReagentMixPositionApply);
			this.panelAdjustReagentMixPosition.Controls.Add(this.btnAdjustReagentMixPositionStart);
			this.panelAdjustReagentMixPosition.Controls.Add(this.label54);
			this.panelAdjustReagentMixPosition.Location = new System.Drawing.Point(400, 315);
			this.panelAdjustReagentMixPosition.Name = "panelAdjustReagentMixPosition";
			this.panelAdjustReagentMixPosition.Size = new System.Drawing.Size(384, 144);
			this.panelAdjustReagentMixPosition.TabIndex = 3;
			// 
			// btnAdjustReagentMixPositionDecrease
			// 
			this.btnAdjustReagentMixPositionDecrease.BackColor = System.Drawing.Color.CadetBlue;
			this.btnAdjustReagentMixPositionDecrease.BackColorControl = null;
			this.btnAdjustReagentMixPositionDecrease.Blink = ((int)(0));
			this.btnAdjustReagentMixPositionDecrease.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.btnAdjustReagentMixPositionDecrease.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
			this.btnAdjustReagentMixPositionDecrease.LastControl = null;
			this.btnAdjustReagentMixPositionDecrease.Location = new System.Drawing.Point(320, 8);
			this.btnAdjustReagentMixPositionDecrease.MultipleLines = false;
			this.btnAdjustReagentMixPositionDecrease.Name = "btnAdjustReagentMixPositionDecrease";
			this.btnAdjustReagentMixPositionDecrease.NextControl = null;
			this.btnAdjustReagentMixPositionDecrease.NormalImage = null;
			this.btnAdjustReagentMixPositionDecrease.PressedImage = null;
			this.btnAdjustReagentMixPositionDecrease.RepeatKey = false;
			this.btnAdjustReagentMixPositionDecrease.Size = new System.Drawing.Size(56, 24);
			this.btnAdjustReagentMixPositionDecrease.TabIndex = 0;
			this.btnAdjustReagentMixPositionDecrease.Text = "-";
			this.btnAdjustReagentMixPositionDecrease.Transparent = false;
			this.btnAdjustReagentMixPositionDecrease.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnAdjustReagentMixPositionDecrease.Click += new System.EventHandler(this.btnAdjustReagentMixPositionDecrease_Click);
			// 
			// btnAdjustReagentMixPositionIncrease
			// 
			this.btnAdjustReagentMixPositionIncrease.BackColor = System.Drawing.Color.CadetBlue;
			this.btnAdjustReagentMixPositionIncrease.BackColorControl = null;
			this.btnAdjustReagentMixPositionIncrease.Blink = ((int)(0));
			this.btnAdjustReagentMixPositionIncrease.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.btnAdjustReagentMixPositionIncrease.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
			this.btnAdjustReagentMixPositionIncrease.LastControl = null;
			this.btnAdjustReagentMixPositionIncrease.Location = new System.Drawing.Point(320, 40);
			this.btnAdjustReagentMixPositionIncrease.MultipleLines = false;
			this.btnAdjustReagentMixPositionIncrease.Name = "btnAdjustReagentMixPositionIncrease";
			this.btnAdjustReagentMixPositionIncrease.NextControl = null;
			this.btnAdjustReagentMixPositionIncrease.NormalImage = null;
			this.btnAdjustReagentMixPositionIncrease.PressedImage = null;
			this.btnAdjustReagentMixPositionIncrease.RepeatKey = false;
			this.btnAdjustReagentMixPositionIncrease.Size = new System.Drawing.Size(56, 24);
			this.btnAdjustReagentMixPositionIncrease.TabIndex = 1;
			this.btnAdjustReagentMixPositionIncrease.Text = "+";
			this.btnAdjustReagentMixPositionIncrease.Transparent = false;
			this.btnAdjustReagentMixPositionIncrease.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnAdjustReagentMixPositionIncrease.Click += new System.EventHandler(this.btnAdjustReagentMixPositionIncrease_Click);
			// 
			// btnAdjustReagentMixPositionTest
			// 
			this.btnAdjustReagentMixPositionTest.BackColor = System.Drawing.Color.CadetBlue;
			this.btnAdjustReagentMixPositionTest.BackColorControl = null;
			this.btnAdjustReagentMixPositionTest.Blink = ((int)(0));
			this.btnAdjustReagentMixPositionTest.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.btnAdjustReagentMixPositionTest.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.btnAdjustReagentMixPositionTest.LastControl = null;
			this.btnAdjustReagentMixPositionTest.Location = new System.Drawing.Point(320, 104);
			this.btnAdjustReagentMixPositionTest.MultipleLines = false;
			this.btnAdjustReagentMixPositionTest.Name = "btnAdjustReagentMixPositionTest";
			this.btnAdjustReagentMixPositionTest.NextControl = null;
			this.btnAdjustReagentMixPositionTest.NormalImage = null;
			this.btnAdjustReagentMixPositionTest.PressedImage = null;
			this.btnAdjustReagentMixPositionTest.RepeatKey = false;
			this.btnAdjustReagentMixPositionTest.Size = new System.Drawing.Size(56, 24);
			this.btnAdjustReagentMixPositionTest.TabIndex = 2;
			this.btnAdjustReagentMixPositionTest.Text = "Test";
			this.btnAdjustReagentMixPositionTest.Transparent = false;
			this.btnAdjustReagentMixPositionTest.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.btnAdjustReagentMixPositionTest.Click += new System.EventHandler(this.btnAdjustReagentMixPositionTest_Click);
			// 
			// btnResetReagentMixPosition
			// 
			this.btnResetReagentMixPosition.BackColor = System.Drawing.Color.CadetBlue;
			this.btnResetReagentMixPosition.BackColorControl = null;
			this.btnResetReagentMixPosition.Blink = ((int)(0));
			this.btnResetReagentMixPosition.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.btnResetReagentMixPosition.Font = new System.Drawing.Font("Arial", 10F, FontStyle.Bold);
			this.btnResetReagentMixPosition.LastControl = null;
			this.btnResetReagentMixPosition.Location = new System.Drawing.Point(320, 72);
			this.btnResetReagentMixPosition.MultipleLines = false;
			this.btnResetReagentMixPosition.Name = "btnResetReagentMixPosition";
			this.btnResetReagentMixPosition.NextControl = null;
			this.btnResetReagentMixPosition.NormalImage = null;
			this.btnResetReagentMixPosition.PressedImage = null;
			this.btnResetReagentMixPosition.RepeatKey = false;
			this.btnResetReagentMixPosition.Size = new System.Drawing.Size(56, 24);
			this.btnResetReagentMixPosition.TabIndex = 3;
			this.btnResetReagentMixPosition.Text = "0.0°";
			this.btnResetReagentMixPosition.Transparent = false;
			this.btnResetReagentMixPosition.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.btnResetReagentMixPosition.Click += new System.EventHandler(this.btnResetReagentMixPosition_Click);
			// 
			// lblAdjustReagentMixPosition
			// 
			this.lblAdjustReagentMixPosition.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
			this.lblAdjustReagentMixPosition.Location = new System.Drawing.Point(112, 32);
			this.lblAdjustReagentMixPosition.Name = "lblAdjustReagentMixPosition";
			this.lblAdjustReagentMixPosition.Size = new System.Drawing.Size(112, 48);
			this.lblAdjustReagentMixPosition.TabIndex = 4;
			this.lblAdjustReagentMixPosition.Text = "Adjust reagent holder MIX position";
			this.lblAdjustReagentMixPosition.Visible = false;
			// 
			// lblReagentMixOffsetDegrees
			// 
			this.lblReagentMixOffsetDegrees.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
			this.lblReagentMixOffsetDegrees.Location = new System.Drawing.Point(8, 56);
			this.lblReagentMixOffsetDegrees.Name = "lblReagentMixOffsetDegrees";
			this.lblReagentMixOffsetDegrees.Size = new System.Drawing.Size(104, 20);
			this.lblReagentMixOffsetDegrees.TabIndex = 5;
			this.lblReagentMixOffsetDegrees.Text = "New: X.XX°";
			this.lblReagentMixOffsetDegrees.Visible = false;
			// 
			// lblCurrentReagentMixOffsetDegrees
			// 
			this.lblCurrentReagentMixOffsetDegrees.Font = new System.Drawing.Font("Arial", 10F);
			this.lblCurrentReagentMixOffsetDegrees.Location = new System.Drawing.Point(8, 38);
			this.lblCurrentReagentMixOffsetDegrees.Name = "lblCurrentReagentMixOffsetDegrees";
			this.lblCurrentReagentMixOffsetDegrees.Size = new System.Drawing.Size(104, 20);
			this.lblCurrentReagentMixOffsetDegrees.TabIndex = 6;
			this.lblCurrentReagentMixOffsetDegrees.Text = "Current: X.XX°";
			// 
			// btnAdjustReagentMixPositionMeasure
			// 
			this.btnAdjustReagentMixPositionMeasure.BackColor = System.Drawing.Color.CadetBlue;
			this.btnAdjustReagentMixPositionMeasure.BackColorControl = null;
			this.btnAdjustReagentMixPositionMeasure.Blink = ((int)(0));
			this.btnAdjustReagentMixPositionMeasure.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.btnAdjustReagentMixPositionMeasure.Enabled = false;
			this.btnAdjustReagentMixPositionMeasure.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
			this.btnAdjustReagentMixPositionMeasure.LastControl = null;
			this.btnAdjustReagentMixPositionMeasure.Location = new System.Drawing.Point(88, 88);
			this.btnAdjustReagentMixPositionMeasure.MultipleLines = false;
			this.btnAdjustReagentMixPositionMeasure.Name = "btnAdjustReagentMixPositionMeasure";
			this.btnAdjustReagentMixPositionMeasure.NextControl = null;
			this.btnAdjustReagentMixPositionMeasure.NormalImage = null;
			this.btnAdjustReagentMixPositionMeasure.PressedImage = null;
			this.btnAdjustReagentMixPositionMeasure.RepeatKey = false;
			this.btnAdjustReagentMixPositionMeasure.Size = new System.Drawing.Size(80, 24);
			this.btnAdjustReagentMixPositionMeasure.TabIndex = 7;
			this.btnAdjustReagentMixPositionMeasure.Text = "Stop";
			this.btnAdjustReagentMixPositionMeasure.Transparent = false;
			this.btnAdjustReagentMixPositionMeasure.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.btnAdjustReagentMixPositionMeasure.Click += new System.EventHandler(this.btnAdjustReagentMixPositionMeasure_Click);
			// 
			// btnAdjustReagentMixPositionApply
			// 
			this.btnAdjustReagentMixPositionApply.BackColor = System.Drawing.Color.CadetBlue;
			this.btnAdjustReagentMixPositionApply.BackColorControl = null;
			this.btnAdjustReagentMixPositionApply.Blink = ((int)(0));
			this.btnAdjustReagentMixPositionApply.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.btnAdjustReagentMixPositionApply.Enabled = false;
			this.btnAdjustReagentMixPositionApply.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
			this.btnAdjustReagentMixPositionApply.LastControl = null;
			this.btnAdjustReagentMixPositionApply.Location = new System.Drawing.Point(176, 88);
			this.btnAdjustReagentMixPositionApply.MultipleLines = false;
			this.btnAdjustReagentMixPositionApply.Name = "btnAdjustReagentMixPositionApply";
			this.btnAdjustReagentMixPositionApply.NextControl = null;
			this.btnAdjustReagentMixPositionApply.NormalImage = null;
			this.btnAdjustReagentMixPositionApply.PressedImage = null;
			this.btnAdjustReagentMixPositionApply.RepeatKey = false;
			this.btnAdjustReagentMixPositionApply.Size = new System.Drawing.Size(72, 24);
			this.btnAdjustReagentMixPositionApply.TabIndex = 8;
			this.btnAdjustReagentMixPositionApply.Text = "Apply";
			this.btnAdjustReagentMixPositionApply.Transparent = false;
			this.btnAdjustReagentMixPositionApply.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.btnAdjustReagentMixPositionApply.Click += new System.EventHandler(this.btnAdjustReagentMixPositionApply_Click);
			// 
			// btnAdjustReagentMixPositionStart
			// 
			this.btnAdjustReagentMixPositionStart.BackColor = System.Drawing.Color.CadetBlue;
			this.btnAdjustReagentMixPositionStart.BackColorControl = null;
			this.btnAdjustReagentMixPositionStart.Blink = ((int)(0));
			this.btnAdjustReagentMixPositionStart.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.btnAdjustReagentMixPositionStart.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
			this.btnAdjustReagentMixPositionStart.LastControl = null;
			this.btnAdjustReagentMixPositionStart.Location = new System.Drawing.Point(8, 88);
			this.btnAdjustReagentMixPositionStart.MultipleLines = false;
			this.btnAdjustReagentMixPositionStart.Name = "btnAdjustReagentMixPositionStart";
			this.btnAdjustReagentMixPositionStart.NextControl = null;
			this.btnAdjustReagentMixPositionStart.NormalImage = null;
			this.btnAdjustReagentMixPositionStart.PressedImage = null;
			this.btnAdjustReagentMixPositionStart.RepeatKey = false;
			this.btnAdjustReagentMixPositionStart.Size = new System.Drawing.Size(72, 24);
			this.btnAdjustReagentMixPositionStart.TabIndex = 9;
			this.btnAdjustReagentMixPositionStart.Text = "Start";
			this.btnAdjustReagentMixPositionStart.Transparent = false;
			this.btnAdjustReagentMixPositionStart.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.btnAdjustReagentMixPositionStart.Click += new System.EventHandler(this.btnAdjustReagentMixPositionStart_Click);
			// 
			// label54
			// 
			this.label54.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.label54.Location = new System.Drawing.Point(8, 8);
			this.label54.Name = "label54";
			this.label54.Size = new System.Drawing.Size(296, 20);
			this.label54.TabIndex = 10;
			this.label54.Text = "5. Adjust Reagent Mix Position";
			// 
			// panelAdjustReagentAnalysisPosition
			// 
			this.panelAdjustReagentAnalysisPosition.BackColor = System.Drawing.Color.Moccasin;
			this.panelAdjustReagentAnalysisPosition.Controls.Add(this.btnAdjustReagentAnalysisPositionDecrease);
			this.panelAdjustReagentAnalysisPosition.Controls.Add(this.btnAdjustReagentAnalysisPositionIncrease);
			this.panelAdjustReagentAnalysisPosition.Controls.Add(this.btnResetReagentAnalysisPosition);
			this.panelAdjustReagentAnalysisPosition.Controls.Add(this.lblAdjustReagentAnalysisPosition);
			this.panelAdjustReagentAnalysisPosition.Controls.Add(this.lblReagentOffsetDegrees);
			this.panelAdjustReagentAnalysisPosition.Controls.Add(this.btnAdjustReagentAnalysisPositionMeasure);
			this.panelAdjustReagentAnalysisPosition.Controls.Add(this.btnAdjustReagentAnalysisPositionApply);
			this.panelAdjustReagentAnalysisPosition.Controls.Add(this.btnAdjustReagentAnalysisPositionStart);
			this.panelAdjustReagentAnalysisPosition.Controls.Add(this.lblCurrentReagentOffsetDegrees);
			this.panelAdjustReagentAnalysisPosition.Controls.Add(this.label46);
			this.panelAdjustReagentAnalysisPosition.Location = new System.Drawing.Point(8, 315);
			this.panelAdjustReagentAnalysisPosition.Name = "panelAdjustReagentAnalysisPosition";
			this.panelAdjustReagentAnalysisPosition.Size = new System.Drawing.Size(384, 144);
			this.panelAdjustReagentAnalysisPosition.TabIndex = 4;
			// 
			// btnAdjustReagentAnalysisPositionDecrease
			// 
			this.btnAdjustReagentAnalysisPositionDecrease.BackColor = System.Drawing.Color.CadetBlue;
			this.btnAdjustReagentAnalysisPositionDecrease.BackColorControl = null;
			this.btnAdjustReagentAnalysisPositionDecrease.Blink = ((int)(0));
			this.btnAdjustReagentAnalysisPositionDecrease.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.btnAdjustReagentAnalysisPositionDecrease.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
			this.btnAdjustReagentAnalysisPositionDecrease.LastControl = null;
			this.btnAdjustReagentAnalysisPositionDecrease.Location = new System.Drawing.Point(320, 8);
			this.btnAdjustReagentAnalysisPositionDecrease.MultipleLines = false;
			this.btnAdjustReagentAnalysisPositionDecrease.Name = "btnAdjustReagentAnalysisPositionDecrease";
			this.btnAdjustReagentAnalysisPositionDecrease.NextControl = null;
			this.btnAdjustReagentAnalysisPositionDecrease.NormalImage = null;
			this.btnAdjustReagentAnalysisPositionDecrease.PressedImage = null;
			this.btnAdjustReagentAnalysisPositionDecrease.RepeatKey = false;
			this.btnAdjustReagentAnalysisPositionDecrease.Size = new System.Drawing.Size(56, 24);
			this.btnAdjustReagentAnalysisPositionDecrease.TabIndex = 0;
			this.btnAdjustReagentAnalysisPositionDecrease.Text = "-";
			this.btnAdjustReagentAnalysisPositionDecrease.Transparent = false;
			this.btnAdjustReagentAnalysisPositionDecrease.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.btnAdjustReagentAnalysisPositionDecrease.Click += new System.EventHandler(this.btnAdjustReagentAnalysisPositionDecrease_Click);
			// 
			// btnAdjustReagentAnalysisPositionIncrease
			// 
			this.btnAdjustReagentAnalysisPositionIncrease.BackColor = System.Drawing.Color.CadetBlue;
			this.btnAdjustReagentAnalysisPositionIncrease.BackColorControl = null;
			this.btnAdjustReagentAnalysisPositionIncrease.Blink = ((int)(0));
			this.btnAdjustReagentAnalysisPositionIncrease.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.btnAdjustReagentAnalysisPositionIncrease.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
			this.btnAdjustReagentAnalysisPositionIncrease.LastControl = null;
			this.btnAdjustReagentAnalysisPositionIncrease.Location = new System.Drawing.Point(320, 40);
			this.btnAdjustReagentAnalysisPositionIncrease.MultipleLines = false;
			this.btnAdjustReagentAnalysisPositionIncrease.Name = "btnAdjustReagentAnalysisPositionIncrease";
			this.btnAdjustReagentAnalysisPositionIncrease.NextControl = null;
			this.btnAdjustReagentAnalysisPositionIncrease.NormalImage = null;
			this.btnAdjustReagentAnalysisPositionIncrease.PressedImage = null;
			this.btnAdjustReagentAnalysisPositionIncrease.RepeatKey = false;
			this.btnAdjustReagentAnalysisPositionIncrease.Size = new System.Drawing.Size(56, 24);
			this.btnAdjustReagentAnalysisPositionIncrease.TabIndex = 1;
			this.btnAdjustReagentAnalysisPositionIncrease.Text = "+";
			this.btnAdjustReagentAnalysisPositionIncrease.Transparent = false;
			this.btnAdjustReagentAnalysisPositionIncrease.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.btnAdjustReagentAnalysisPositionIncrease.Click += new System.EventHandler(this.btnAdjustReagentAnalysisPositionIncrease_Click);
			// 
			// btnResetReagentAnalysisPosition
			// 
			this.btnResetReagentAnalysisPosition.BackColor = System.Drawing.Color.CadetBlue;
			this.btnResetReagentAnalysisPosition.BackColorControl = null;
			this.btnResetReagentAnalysisPosition.Blink = ((int)(0));
			this.btnResetReagentAnalysisPosition.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.btnResetReagentAnalysisPosition.Font = new System.Drawing.Font("Arial", 10F, FontStyle.Bold);
			this.btnResetReagentAnalysisPosition.LastControl = null;
			this.btnResetReagentAnalysisPosition.Location = new System.Drawing.Point(320, 72);
			this.btnResetReagentAnalysisPosition.MultipleLines = false;
			this.btnResetReagentAnalysisPosition.Name = "btnResetReagentAnalysisPosition";
			this.btnResetReagentAnalysisPosition.NextControl = null;
			this.btnResetReagentAnalysisPosition.NormalImage = null;
			this.btnResetReagentAnalysisPosition.PressedImage = null;
			this.btnResetReagentAnalysisPosition.RepeatKey = false;
			this.btnResetReagentAnalysisPosition.Size = new System.Drawing.Size(56, 24);
			this.btnResetReagentAnalysisPosition.TabIndex = 2;
			this.btnResetReagentAnalysisPosition.Text = "0.0°";
			this.btnResetReagentAnalysisPosition.Transparent = false;
			this.btnResetReagentAnalysisPosition.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.btnResetReagentAnalysisPosition.Click += new System.EventHandler(this.btnResetReagentAnalysisPosition_Click);
			// 
			// lblAdjustReagentAnalysisPosition
			// 
			this.lblAdjustReagentAnalysisPosition.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
			this.lblAdjustReagentAnalysisPosition.Location = new System.Drawing.Point(112, 32);
			this.lblAdjustReagentAnalysisPosition.Name = "lblAdjustReagentAnalysisPosition";
			this.lblAdjustReagentAnalysisPosition.Size = new System.Drawing.Size(168, 48);
			this.lblAdjustReagentAnalysisPosition.TabIndex = 3;
			this.lblAdjustReagentAnalysisPosition.Text = "Adjust reagent holder ANALYSIS position";
			this.lblAdjustReagentAnalysisPosition.Visible = false;
			// 
			// lblReagentOffsetDegrees
			// 
			this.lblReagentOffsetDegrees.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
			this.lblReagentOffsetDegrees.Location = new System.Drawing.Point(8, 56);
			this.lblReagentOffsetDegrees.Name = "lblReagentOffsetDegrees";
			this.lblReagentOffsetDegrees.Size = new System.Drawing.Size(96, 20);
			this.lblReagentOffsetDegrees.TabIndex = 4;
			this.lblReagentOffsetDegrees.Text = "New: X.XX°";
			this.lblReagentOffsetDegrees.Visible = false;
			// 
			// btnAdjustReagentAnalysisPositionMeasure
			// 
			this.btnAdjustReagentAnalysisPositionMeasure.BackColor = System.Drawing.Color.CadetBlue;
			this.btnAdjustReagentAnalysisPositionMeasure.BackColorControl = null;
			this.btnAdjustReagentAnalysisPositionMeasure.Blink = ((int)(0));
			this.btnAdjustReagentAnalysisPositionMeasure.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.btnAdjustReagentAnalysisPositionMeasure.Enabled = false;
			this.btnAdjustReagentAnalysisPositionMeasure.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
			this.btnAdjustReagentAnalysisPositionMeasure.LastControl = null;
			this.btnAdjustReagentAnalysisPositionMeasure.Location = new System.Drawing.Point(88, 88);
			this.btnAdjustReagentAnalysisPositionMeasure.MultipleLines = false;
			this.btnAdjustReagentAnalysisPositionMeasure.Name = "btnAdjustReagentAnalysisPositionMeasure";
			this.btnAdjustReagentAnalysisPositionMeasure.NextControl = null;
			this.btnAdjustReagentAnalysisPositionMeasure.NormalImage = null;
			this.btnAdjustReagentAnalysisPositionMeasure.PressedImage = null;
			this.btnAdjustReagentAnalysisPositionMeasure.RepeatKey = false;
			this.btnAdjustReagentAnalysisPositionMeasure.Size = new System.Drawing.Size(80, 24);
			this.btnAdjustReagentAnalysisPositionMeasure.TabIndex = 5;
			this.btnAdjustReagentAnalysisPositionMeasure.Text = "Stop";
			this.btnAdjustReagentAnalysisPositionMeasure.Transparent = false;
			this.btnAdjustReagentAnalysisPositionMeasure.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.btnAdjustReagentAnalysisPositionMeasure.Click += new System.EventHandler(this.btnAdjustReagentAnalysisPositionMeasure_Click);
			// 
			// btnAdjustReagentAnalysisPositionApply
			// 
			this.btnAdjustReagentAnalysisPositionApply.BackColor = System.Drawing.Color.CadetBlue;
			this.btnAdjustReagentAnalysisPositionApply.BackColorControl = null;
			this.btnAdjustReagentAnalysisPositionApply.Blink = ((int)(0));
			this.btnAdjustReagentAnalysisPositionApply.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.btnAdjustReagentAnalysisPositionApply.Enabled = false;
			this.btnAdjustReagentAnalysisPositionApply.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
			this.btnAdjustReagentAnalysisPositionApply.LastControl = null;
			this.btnAdjustReagentAnalysisPositionApply.Location = new System.Drawing.Point(176, 88);
			this.btnAdjustReagentAnalysisPositionApply.MultipleLines = false;
			this.btnAdjustReagentAnalysisPositionApply.Name = "btnAdjustReagentAnalysisPositionApply";
			this.btnAdjustReagentAnalysisPositionApply.NextControl = null;
			this.btnAdjustReagentAnalysisPositionApply.NormalImage = null;
			this.btnAdjustReagentAnalysisPositionApply.PressedImage = null;
			this.btnAdjustReagentAnalysisPositionApply.RepeatKey = false;
			this.btnAdjustReagentAnalysisPositionApply.Size = new System.Drawing.Size(72, 24);
			this.btnAdjustReagentAnalysisPositionApply.TabIndex = 6;
			this.btnAdjustReagentAnalysisPositionApply.Text = "Apply";
			this.btnAdjustReagentAnalysisPositionApply.Transparent = false;
			this.btnAdjustReagentAnalysisPositionApply.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.btnAdjustReagentAnalysisPositionApply.Click += new System.EventHandler(this.btnAdjustReagentAnalysisPositionApply_Click);
			// 
			// btnAdjustReagentAnalysisPositionStart
			// 
			this.btnAdjustReagentAnalysisPositionStart.BackColor = System.Drawing.Color.CadetBlue;
			this.btnAdjustReagentAnalysisPositionStart.BackColorControl = null;
			this.btnAdjustReagentAnalysisPositionStart.Blink = ((int)(0));
			this.btnAdjustReagentAnalysisPositionStart.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.btnAdjustReagentAnalysisPositionStart.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
			this.btnAdjustReagentAnalysisPositionStart.LastControl = null;
			this.btnAdjustReagentAnalysisPositionStart.Location = new System.Drawing.Point(8, 88);
			this.btnAdjustReagentAnalysisPositionStart.MultipleLines = false;
			this.btnAdjustReagentAnalysisPositionStart.Name = "btnAdjustReagentAnalysisPositionStart";
			this.btnAdjustReagentAnalysisPositionStart.NextControl = null;
			this.btnAdjustReagentAnalysisPositionStart.NormalImage = null;
			this.btnAdjustReagentAnalysisPositionStart.PressedImage = null;
			this.btnAdjustReagentAnalysisPositionStart.RepeatKey = false;
			this.btnAdjustReagentAnalysisPositionStart.Size = new System.Drawing.Size(72, 24);
			this.btnAdjustReagentAnalysisPositionStart.TabIndex = 7;
			this.btnAdjustReagentAnalysisPositionStart.Text = "Start";
			this.btnAdjustReagentAnalysisPositionStart.Transparent = false;
			this.btnAdjustReagentAnalysisPositionStart.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.btnAdjustReagentAnalysisPositionStart.Click += new System.EventHandler(this.btnAdjustReagentAnalysisPositionStart_Click);
			// 
			// lblCurrentReagentOffsetDegrees
			// 
			this.lblCurrentReagentOffsetDegrees.Font = new System.Drawing.Font("Arial", 10F);
			this.lblCurrentReagentOffsetDegrees.Location = new System.Drawing.Point(8, 32);
			this.lblCurrentReagentOffsetDegrees.Name = "lblCurrentReagentOffsetDegrees";
			this.lblCurrentReagentOffsetDegrees.Size = new System.Drawing.Size(96, 20);
			this.lblCurrentReagentOffsetDegrees.TabIndex = 8;
			this.lblCurrentReagentOffsetDegrees.Text = "Current: X.XX°";
			// 
			// label46
			// 
			this.label46.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.label46.Location = new System.Drawing.Point(8, 8);
			this.label46.Name = "label46";
			this.label46.Size = new System.Drawing.Size(296, 20);
			this.label46.TabIndex = 9;
			this.label46.Text = "4. Adjust Reagent Analysis Position";
			// 
			// panelSetTime
			// 
			this.panelSetTime.BackColor = System.Drawing.Color.Moccasin;
			this.panelSetTime.Controls.Add(this.label32);
			this.panelSetTime.Controls.Add(this.label3);
			this.panelSetTime.Controls.Add(this._btnSetTime);
			this.panelSetTime.Location = new System.Drawing.Point(560, 8);
			this.panelSetTime.Name = "panelSetTime";
			this.panelSetTime.Size = new System.Drawing.Size(224, 160);
			this.panelSetTime.TabIndex = 5;
			// 
			// label32
			// 
			this.label32.Font = new System.Drawing.Font("Arial", 9.75F);
			this.label32.Location = new System.Drawing.Point(8, 56);
			this.label32.Name = "label32";
			this.label32.Size = new System.Drawing.Size(208, 64);
			this.label32.TabIndex = 0;
			this.label32.Text = "Note: The system must be restarted " + 
				"after changing regional and time settings. " + 
				"Otherwise, the time will not be set correctly";
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.label3.Location = new System.Drawing.Point(8, 8);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(208, 48);
			this.label3.TabIndex = 1;
			this.label3.Text = "3. Get the date and time from Contoso intranet";
			// 
			// _btnSetTime
			// 
			this._btnSetTime.BackColor = System.Drawing.Color.CadetBlue;
			this._btnSetTime.BackColorControl = null;
			this._btnSetTime.Blink = ((int)(0));
			this._btnSetTime.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this._btnSetTime.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this._btnSetTime.LastControl = null;
			this._btnSetTime.Location = new System.Drawing.Point(56, 120);
			this._btnSetTime.MultipleLines = false;
			this._btnSetTime.Name = "_btnSetTime";
			this._btnSetTime.NextControl = null;
			this._btnSetTime.NormalImage = null;
			this._btnSetTime.PressedImage = null;
			this._btnSetTime.RepeatKey = false;
			this._btnSetTime.Size = new System.Drawing.Size(96, 32);
			this._btnSetTime.TabIndex = 2;
			this._btnSetTime.Text = "Set Time";
			this._btnSetTime.Transparent = false;
            this._btnSetTime.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this._btnSetTime.Click += new System.EventHandler(_btnSetTime_Click);
			// 
			// panelSetSerial
			// 
			this.panelSetSerial.BackColor = System.Drawing.Color.Moccasin;
			this.panelSetSerial.Controls.Add(this.lblCurrentSerialNo);
			this.panelSetSerial.Controls.Add(this.label2);
			this.panelSetSerial.Controls.Add(this.panel1);
			this.panelSetSerial.Location = new System.Drawing.Point(232, 8);
			this.panelSetSerial.Name = "panelSetSerial";
			this.panelSetSerial.Size = new System.Drawing.Size(320, 224);
			this.panelSetSerial.TabIndex = 6;
			// 
			// lblCurrentSerialNo
			// 
			this.lblCurrentSerialNo.Font = new System.Drawing.Font("Arial", 12F);
			this.lblCurrentSerialNo.Location = new System.Drawing.Point(8, 56);
			this.lblCurrentSerialNo.Name = "lblCurrentSerialNo";
			this.lblCurrentSerialNo.Size = new System.Drawing.Size(304, 40);
			this.lblCurrentSerialNo.TabIndex = 0;
			this.lblCurrentSerialNo.Text = "Current Serial No:";
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.label2.Location = new System.Drawing.Point(8, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(304, 48);
			this.label2.TabIndex = 1;
			this.label2.Text = "2. Set the serial number for the machine";
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.LightSteelBlue;
			this.panel1.Controls.Add(this.txtSerialNo);
			this.panel1.Controls.Add(this.label9);
			this.panel1.Controls.Add(this._btnSerialNo);
			this.panel1.Location = new System.Drawing.Point(8, 112);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(304, 104);
			this.panel1.TabIndex = 2;
			// 
			// txtSerialNo
			// 
			this.txtSerialNo.AcceptsTab = true;
			this.txtSerialNo.CassetteCodeScanProof = false;
			this.txtSerialNo.DiacriticCharacters = false;
			this.txtSerialNo.FolderProof = false;
			this.txtSerialNo.GreekCharacters = false;
			this.txtSerialNo.LastControl = null;
			this.txtSerialNo.Location = new System.Drawing.Point(8, 32);
			this.txtSerialNo.MaxLength = 50;
			this.txtSerialNo.Name = "txtSerialNo";
			this.txtSerialNo.NextControl = this._btnSerialNo;
			this.txtSerialNo.Numeric = false;
			this.txtSerialNo.RussianCharacters = false;
			this.txtSerialNo.Size = new System.Drawing.Size(264, 20);
			this.txtSerialNo.TabIndex = 0;
			this.txtSerialNo.Text = "textBox1";
			this.txtSerialNo.UpperCase = false;
			this.txtSerialNo.Click += new System.EventHandler(this.txtbox_Click);
			this.txtSerialNo.Enter += new System.EventHandler(this.txtbox_Enter);
			this.txtSerialNo.GotFocus += new System.EventHandler(this.txtSerialNo_GotFocus);
			this.txtSerialNo.Leave += new System.EventHandler(this.txtbox_Leave);
			// 
			// _btnSerialNo
			// 
			this._btnSerialNo.BackColor = System.Drawing.Color.CadetBlue;
			this._btnSerialNo.BackColorControl = null;
			this._btnSerialNo.Blink = ((int)(0));
			this._btnSerialNo.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this._btnSerialNo.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this._btnSerialNo.LastControl = null;
			this._btnSerialNo.Location = new System.Drawing.Point(120, 64);
			this._btnSerialNo.MultipleLines = false;
			this._btnSerialNo.Name = "_btnSerialNo";
			this._btnSerialNo.NextControl = null;
			this._btnSerialNo.NormalImage = null;
			this._btnSerialNo.PressedImage = null;
			this._btnSerialNo.RepeatKey = false;
			this._btnSerialNo.Size = new System.Drawing.Size(152, 32);
			this._btnSerialNo.TabIndex = 2;
			this._btnSerialNo.Text = "Set Serial No";
			this._btnSerialNo.Transparent = false;
            this._btnSerialNo.Type = MILEDEX.WinCEControls.KeyType.OK;
            this._btnSerialNo.Click += new System.EventHandler(this._btnSerialNo_Click);
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(144, 8);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(128, 20);
			this.label9.TabIndex = 1;
			this.label9.Text = "Serial Number";
			this.label9.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// panelAdjustTouch
			// 
			this.panelAdjustTouch.BackColor = System.Drawing.Color.Moccasin;
			this.panelAdjustTouch.Controls.Add(this.label1);
			this.panelAdjustTouch.Controls.Add(this._btnAdjustTouchScreen);
			this.panelAdjustTouch.Enabled = false;
			this.panelAdjustTouch.Location = new System.Drawing.Point(8, 112);
			this.panelAdjustTouch.Name = "panelAdjustTouch";
			this.panelAdjustTouch.Size = new System.Drawing.Size(216, 120);
			this.panelAdjustTouch.TabIndex = 7;
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(200, 48);
			this.label1.TabIndex = 0;
			this.label1.Text = "1. Adjust the touch screen";
			// 
			// _btnAdjustTouchScreen
			// 
			this._btnAdjustTouchScreen.BackColor = System.Drawing.Color.CadetBlue;
			this._btnAdjustTouchScreen.BackColorControl = null;
			this._btnAdjustTouchScreen.Blink = ((int)(0));
			this._btnAdjustTouchScreen.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this._btnAdjustTouchScreen.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this._btnAdjustTouchScreen.LastControl = null;
			this._btnAdjustTouchScreen.Location = new System.Drawing.Point(80, 72);
			this._btnAdjustTouchScreen.MultipleLines = false;
			this._btnAdjustTouchScreen.Name = "_btnAdjustTouchScreen";
			this._btnAdjustTouchScreen.NextControl = null;
			this._btnAdjustTouchScreen.NormalImage = null;
			this._btnAdjustTouchScreen.PressedImage = null;
			this._btnAdjustTouchScreen.RepeatKey = false;
			this._btnAdjustTouchScreen.Size = new System.Drawing.Size(128, 40);
			this._btnAdjustTouchScreen.TabIndex = 1;
			this._btnAdjustTouchScreen.Text = "Adjust touch";
			this._btnAdjustTouchScreen.Transparent = false;
            this._btnAdjustTouchScreen.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this._btnAdjustTouchScreen.Click += new System.EventHandler(this._btnAdjustTouchScreen_Click);
			// 
			// btnControlPanel
			// 
			this.btnControlPanel.BackColor = System.Drawing.Color.CadetBlue;
			this.btnControlPanel.BackColorControl = null;
			this.btnControlPanel.Blink = ((int)(0));
			this.btnControlPanel.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.btnControlPanel.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.btnControlPanel.LastControl = null;
			this.btnControlPanel.Location = new System.Drawing.Point(576, 176);
			this.btnControlPanel.MultipleLines = false;
			this.btnControlPanel.Name = "btnControlPanel";
			this.btnControlPanel.NextControl = null;
			this.btnControlPanel.NormalImage = null;
			this.btnControlPanel.PressedImage = null;
			this.btnControlPanel.RepeatKey = false;
			this.btnControlPanel.Size = new System.Drawing.Size(192, 32);
			this.btnControlPanel.TabIndex = 7;
			this.btnControlPanel.Text = "Control Panel";
			this.btnControlPanel.Transparent = false;
			this.btnControlPanel.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.btnControlPanel.Click += new System.EventHandler(this.btnControlPanel_Click);
			// 
			// lblRegion
			// 
			this.lblRegion.Font = new System.Drawing.Font("Arial", 8F);
			this.lblRegion.Location = new System.Drawing.Point(624, 216);
			this.lblRegion.Name = "lblRegion";
			this.lblRegion.Size = new System.Drawing.Size(160, 16);
			this.lblRegion.TabIndex = 8;
			this.lblRegion.Text = "Unknown";
			// 
			// label29
			// 
			this.label29.Font = new System.Drawing.Font("Arial", 8F);
			this.label29.Location = new System.Drawing.Point(560, 216);
			this.label29.Name = "label29";
			this.label29.Size = new System.Drawing.Size(40, 16);
			this.label29.TabIndex = 9;
			this.label29.Text = "Region:";
			// 
			// panel21
			// 
			this.panel21.BackColor = System.Drawing.Color.Moccasin;
			this.panel21.Controls.Add(this.labelIP);
			this.panel21.Controls.Add(this.btnSetRemoteHost);
			this.panel21.Controls.Add(this.txtRemoteLogger);
			this.panel21.Controls.Add(this.label19);
			this.panel21.Controls.Add(this.lblRemoteLogStatus);
			this.panel21.Location = new System.Drawing.Point(8, 466);
			this.panel21.Name = "panel21";
			this.panel21.Size = new System.Drawing.Size(776, 62);
			this.panel21.TabIndex = 1;
			// 
			// labelIP
			// 
			this.labelIP.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
			this.labelIP.Location = new System.Drawing.Point(8, 33);
			this.labelIP.Name = "labelIP";
			this.labelIP.Size = new System.Drawing.Size(244, 20);
			this.labelIP.TabIndex = 0;
			this.labelIP.Text = "RENNODEX IP = 000.000.000.000";
			// 
			// btnSetRemoteHost
			// 
			this.btnSetRemoteHost.BackColor = System.Drawing.Color.DarkSeaGreen;
			this.btnSetRemoteHost.BackColorControl = null;
			this.btnSetRemoteHost.Blink = ((int)(0));
			this.btnSetRemoteHost.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.btnSetRemoteHost.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.btnSetRemoteHost.LastControl = null;
			this.btnSetRemoteHost.Location = new System.Drawing.Point(672, 8);
			this.btnSetRemoteHost.MultipleLines = false;
			this.btnSetRemoteHost.Name = "btnSetRemoteHost";
			this.btnSetRemoteHost.NextControl = null;
			this.btnSetRemoteHost.NormalImage = null;
			this.btnSetRemoteHost.PressedImage = null;
			this.btnSetRemoteHost.RepeatKey = false;
			this.btnSetRemoteHost.Size = new System.Drawing.Size(96, 32);
			this.btnSetRemoteHost.TabIndex = 1;
			this.btnSetRemoteHost.Text = "Set Host";
			this.btnSetRemoteHost.Transparent = false;
			this.btnSetRemoteHost.Type = MILEDEX.WinCEControls.KeyType.OK;
			this.btnSetRemoteHost.Click += new System.EventHandler(this.btnSetRemoteHost_Click);
			// 
			// txtRemoteLogger
			// 
			this.txtRemoteLogger.AcceptsTab = true;
			this.txtRemoteLogger.CassetteCodeScanProof = false;
			this.txtRemoteLogger.DiacriticCharacters = false;
			this.txtRemoteLogger.FolderProof = false;
			this.txtRemoteLogger.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.txtRemoteLogger.GreekCharacters = false;
			this.txtRemoteLogger.LastControl = null;
			this.txtRemoteLogger.Location = new System.Drawing.Point(320, 8);
			this.txtRemoteLogger.MaxLength = 50;
			this.txtRemoteLogger.Name = "txtRemoteLogger";
			this.txtRemoteLogger.NextControl = this.btnSetRemoteHost;
			this.txtRemoteLogger.Numeric = false;
			this.txtRemoteLogger.RussianCharacters = false;
			this.txtRemoteLogger.Size = new System.Drawing.Size(346, 26);
			this.txtRemoteLogger.TabIndex = 2;
			this.txtRemoteLogger.Text = "RennodexWorkstatn";
			this.txtRemoteLogger.UpperCase = false;
			this.txtRemoteLogger.Click += new System.EventHandler(this.txtbox_Click);
			this.txtRemoteLogger.Enter += new System.EventHandler(this.txtbox_Enter);
			this.txtRemoteLogger.GotFocus += new System.EventHandler(this.txtRemoteLogger_GotFocus);
			this.txtRemoteLogger.Leave += new System.EventHandler(this.txtbox_Leave);
			// 
			// label19
			// 
			this.label19.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
			this.label19.Location = new System.Drawing.Point(8, 8);
			this.label19.Name = "label19";
			this.label19.Size = new System.Drawing.Size(136, 16);
			this.label19.TabIndex = 3;
			this.label19.Text = "Remote Logger";
			// 
			// lblRemoteLogStatus
			// 
			this.lblRemoteLogStatus.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
			this.lblRemoteLogStatus.Location = new System.Drawing.Point(126, 13);
			this.lblRemoteLogStatus.Name = "lblRemoteLogStatus";
			this.lblRemoteLogStatus.Size = new System.Drawing.Size(188, 16);
			this.lblRemoteLogStatus.TabIndex = 4;
			this.lblRemoteLogStatus.Text = "NOT Active";
			this.lblRemoteLogStatus.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// cboxGearing
			// 
			this.cboxGearing.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this.cboxGearing.Location = new System.Drawing.Point(168, 24);
			this.cboxGearing.Name = "cboxGearing";
			this.cboxGearing.Size = new System.Drawing.Size(208, 20);
			this.cboxGearing.TabIndex = 10;
			this.cboxGearing.Text = "Gearing (new XZ module)";
            this.cboxGearing.CheckStateChanged += new System.EventHandler(this.cboxGearing_CheckStateChanged);
			// 
			// pnlSetXZGear
			// 
			this.pnlSetXZGear.BackColor = System.Drawing.Color.Moccasin;
			this.pnlSetXZGear.Controls.Add(this.btnSetDefaults);
			this.pnlSetXZGear.Controls.Add(this.label4);
			this.pnlSetXZGear.Controls.Add(this.cboxGearing);
			this.pnlSetXZGear.Enabled = false;
			this.pnlSetXZGear.Location = new System.Drawing.Point(8, 242);
			this.pnlSetXZGear.Name = "pnlSetXZGear";
			this.pnlSetXZGear.Size = new System.Drawing.Size(776, 63);
			this.pnlSetXZGear.TabIndex = 0;
			// 
			// btnSetDefaults
			// 
			this.btnSetDefaults.BackColor = System.Drawing.Color.CadetBlue;
			this.btnSetDefaults.BackColorControl = null;
			this.btnSetDefaults.Blink = ((int)(0));
			this.btnSetDefaults.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.btnSetDefaults.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.btnSetDefaults.LastControl = null;
			this.btnSetDefaults.Location = new System.Drawing.Point(416, 14);
			this.btnSetDefaults.MultipleLines = false;
			this.btnSetDefaults.Name = "btnSetDefaults";
			this.btnSetDefaults.NextControl = null;
			this.btnSetDefaults.NormalImage = null;
			this.btnSetDefaults.PressedImage = null;
			this.btnSetDefaults.RepeatKey = false;
			this.btnSetDefaults.Size = new System.Drawing.Size(128, 40);
			this.btnSetDefaults.TabIndex = 13;
			this.btnSetDefaults.Text = "Set Defaults";
			this.btnSetDefaults.Transparent = false;
            this.btnSetDefaults.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnSetDefaults.Click += new System.EventHandler(this.btnSetDefaults_Click);
			// 
			// label4
			// 
			this.label4.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.label4.Location = new System.Drawing.Point(8, 14);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(112, 20);
			this.label4.TabIndex = 14;
			this.label4.Text = "Set XZ Gear";
			// 
			// FormStep1
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.BackColor = System.Drawing.Color.DarkGray;
			this.ClientSize = new System.Drawing.Size(792, 536);
			this.ControlBox = false;
			this.Controls.Add(this.pnlSetXZGear);
			this.Controls.Add(this.panel21);
			this.Controls.Add(this.panel6);
			this.Controls.Add(this.panelAdjustReagentMixPosition);
			this.Controls.Add(this.panelAdjustReagentAnalysisPosition);
			this.Controls.Add(this.panelSetTime);
			this.Controls.Add(this.panelSetSerial);
			this.Controls.Add(this.panelAdjustTouch);
			this.Controls.Add(this.btnControlPanel);
			this.Controls.Add(this.lblRegion);
			this.Controls.Add(this.label29);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormStep1";
			this.Text = "FormStep1";
			this.Activated += new System.EventHandler(this.FormStep1_Activated);
			this.Load += new System.EventHandler(this.FormStep1_Load);
			this.LocationChanged += new System.EventHandler(this.FormStep1_LocationChanged);
			this.GotFocus += new System.EventHandler(this.FormStep1_GotFocus);
			this.Resize += new System.EventHandler(this.FormStep1_Resize);
			this.panel6.ResumeLayout(false);
			this.panel6.PerformLayout();
			this.panelAdjustReagentMixPosition.ResumeLayout(false);
			this.panelAdjustReagentAnalysisPosition.ResumeLayout(false);
			this.panelSetTime.ResumeLayout(false);
			this.panelSetSerial.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.panelAdjustTouch.ResumeLayout(false);
			this.panel21.ResumeLayout(false);
			this.panel21.PerformLayout();
			this.pnlSetXZGear.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		//--------------------------------------------------------------------
		private void UpdateTimeZone()
		{
			// Takes the OS current region, so the label shows the change after the control panel
			// has been used.
			RegionInfo region = RegionInfo.CurrentRegion;
			lblRegion.Text = String.Format("{0} ({1})", region.EnglishName, region.ThreeLetterISORegionName);
		}

		//--------------------------------------------------------------------
		private void UpdateSerialNo()
		{
			// The label shows the serial number stored by the controller.
			string serialNo = theIViewController.GetSerialNo();
			lblCurrentSerialNo.Text = String.Format("Current Serial No: {0}", serialNo);
			// The text box is filled with the computer name, not the stored serial. FormStep1_Load
			// compares the two to detect a renamed machine.
			txtSerialNo.Text = System.Environment.MachineName;
		}

		//--------------------------------------------------------------------
		private void UpdateCurrentOffsets()
		{
			// Both labels are made visible again, because the Apply handlers hide them.
			lblCurrentReagentOffsetDegrees.Visible = true;
			lblCurrentReagentMixOffsetDegrees.Visible = true;
			// Scans every stored position; when several names map to the same label, the last
			// matching entry in the returned array sets the text.
			foreach (XYZPositionInfo obj in theIViewController.GetXYZPositions())
			{
				switch (obj.Name)
				{
					case "ReagentAnalysis":
					case "Reagent 1Pierce":
					case "Reagent 2Pierce":
					case "Reagent 3Pierce":
					case "Reagent 4Pierce":
					case "Reagent 5Pierce":
					case "Reagent 1":
					case "Reagent 2":
					case "Reagent 3":
					case "Reagent 4":
					case "Reagent 5":
					case "Calibrator 1":
					case "Calibrator 1Pierce":
					case "ExtraBottlePosition1":
					case "ExtraBottlePosition2":
					case "ExtraBottlePosition1Pierce":
					case "ExtraBottlePosition2Pierce":
						// The position minus the default is cast to int before it is multiplied by
						// DEGREES_PER_uSTEP. The label therefore shows steps times degrees per
						// step, with two decimals, and 0.00° means the default position.
						lblCurrentReagentOffsetDegrees.Text = String.Format("Current: {0:f2}°", (int)(obj.ReaPosition - theModel.DEFAULT_REAGENT_ANALYSIS_POSITION_IN_DB) * theModel.DEGREES_PER_uSTEP);
						break;
					case "ReagentMix":
						// Same sum as above, but against the MIX default, so only the "ReagentMix"
						// entry changes this label.
						lblCurrentReagentMixOffsetDegrees.Text = String.Format("Current: {0:f2}°", (int)(obj.ReaPosition - theModel.DEFAULT_REAGENT_MIX_POSITION_IN_DB) * theModel.DEGREES_PER_uSTEP);
						break;
				}
			}
		}

		//--------------------------------------------------------------------
		/// <summary>
		/// The reagent ANALYSIS and MIX adjustments as the core reports them: the instruction once
		/// the holder is ready to adjust, and the measured position (stored position plus the
		/// offset found) as the new one, which Apply then stores.
		/// </summary>
		internal void DisplayRunInfo(RunInfo theRunInfo)
		{
			if (theRunInfo is StepperMotorPositionReadyToAdjustRI)
			{
				// The instruction label appears only once the core reports that the holder is in
				// place, not when Start is pressed.
				StepperMotorPosition motorPosition = ((StepperMotorPositionReadyToAdjustRI)theRunInfo).theMotorPosition;
				if (motorPosition == StepperMotorPosition.ReagentAnalysis)
					lblAdjustReagentAnalysisPosition.Visible = true;
				else if (motorPosition == StepperMotorPosition.ReagentMix)
					lblAdjustReagentMixPosition.Visible = true;
			}
			else if (theRunInfo is StepperMotorPositionAdjustedRI)
			{
				StepperMotorPositionAdjustedRI ri = (StepperMotorPositionAdjustedRI)theRunInfo;
				if (ri.theMotorPosition == StepperMotorPosition.ReagentAnalysis)
				{
					// The proposal is only kept in the model here; nothing is written until Apply
					// hands it to SetStepperMotorPosition.
					theModel._proposedReagentAnalysisPosition = theModel.StoredPosition("ReagentAnalysis", false) + ri.Offset;
					lblReagentOffsetDegrees.Text = String.Format("New: {0:f2}°", (int)(theModel._proposedReagentAnalysisPosition - theModel.DEFAULT_REAGENT_ANALYSIS_POSITION_IN_DB) * theModel.DEGREES_PER_uSTEP);
					lblReagentOffsetDegrees.Visible = true;
					// Apply stays disabled until a measured offset exists, so it cannot store an
					// empty proposal.
					btnAdjustReagentAnalysisPositionApply.Enabled = true;
				}
				else if (ri.theMotorPosition == StepperMotorPosition.ReagentMix)
				{
					theModel._proposedReagentMixPosition = theModel.StoredPosition("ReagentMix", false) + ri.Offset;
					lblReagentMixOffsetDegrees.Text = String.Format("New: {0:f2}°", (int)(theModel._proposedReagentMixPosition - theModel.DEFAULT_REAGENT_MIX_POSITION_IN_DB) * theModel.DEGREES_PER_uSTEP);
					lblReagentMixOffsetDegrees.Visible = true;
					btnAdjustReagentMixPositionApply.Enabled = true;
				}
			}
		}

		//--------------------------------------------------------------------
		private void UpdateEnabledServiceGroups()
		{
			// Group 0 unlocks the serial number and clock panels.
			panelSetSerial.Enabled = theModel.enabledServiceGroups[0];
			panelSetTime.Enabled = theModel.enabledServiceGroups[0];

			// Group 1 unlocks both reagent holder adjustment panels together.
			panelAdjustReagentAnalysisPosition.Enabled = theModel.enabledServiceGroups[1];
			panelAdjustReagentMixPosition.Enabled = theModel.enabledServiceGroups[1];

			// Group 2 unlocks the control panel button, and group 3 the XZ gear panel. The array
			// must therefore hold at least four entries.
			btnControlPanel.Enabled = theModel.enabledServiceGroups[2];

			pnlSetXZGear.Enabled = theModel.enabledServiceGroups[3];
		}

		//--------------------------------------------------------------------
		internal void StartControlPanel()
		{
            // The region label is refreshed after the control panel call returns, so it catches a
            // region change made there.
            MILEDEX.OSAccess.OS_Access.StartControlPanel();
			UpdateTimeZone();
		}

		//--------------------------------------------------------------------
		private void btnServiceCode_Click(object sender, EventArgs e)
		{
			// Each command is matched on the upper-cased text, so codes are case-insensitive.
			// Arguments are read from fixed character offsets in the text as typed.
			if (txtServiceCode.Text.ToUpper().Equals("CLOSE"))
			{
				// The dialog comes before the work packages are suspended and the database is
				// closed. The current process and the CLIA process are then ended.
				FormYesNo.ShowDialog("Application is closing", "AlleLia Service");
				theIViewController.SuspendAllWorkpackages(true);
				theIViewController.ForceCloseDatabase();
				OS_Access.KillCLIA();
				OS_Access.KillThis();
			}

			else if (txtServiceCode.Text.ToUpper().Equals("RESTART"))
			{
				theIViewController.SuspendAllWorkpackages(true);
				theIViewController.ForceCloseDatabase();
				OS_Access.RestartThis(1);
				// Returns early, so this code is not passed to EnterServiceCode and the text box
				// is not cleared.
				return;
			}

			else if (txtServiceCode.Text.ToUpper().Equals("CLIA"))
			{
				CLIA.OpenFromServiceMode(Handle);
			}

			else if (txtServiceCode.Text.ToUpper().Equals("CONTROL PANEL"))
			{
				OS_Access.StartControlPanel();
			}

			else if (txtServiceCode.Text.ToUpper().StartsWith("SETTINGS"))
			{
				// Splits the original text, so "SETTINGS Display" passes "display" as the settings
				// page; with no argument the default settings page opens.
				String[] parts = txtServiceCode.Text.Split(' ');
				if (parts.Length > 1)
				{
					OS_Access.StartSystemSettings(parts[1].ToLower());
				}
				else
				{
					OS_Access.StartSystemSettings();
				}
			}

			else if (txtServiceCode.Text.ToUpper().StartsWith("SYRINGE SIZE"))
			{
				uint syringeSize = 0;
				// "SYRINGE SIZE" is 12 characters and the number starts after one space at offset
				// 13. Text that does not parse leaves the size as it was, and the dialog always
				// shows the value read back.
				if (txtServiceCode.Text.Length > 13)
				{
					try
					{
						syringeSize = uint.Parse(txtServiceCode.Text.Substring(13));
						theIViewController.SetSyringeSize(syringeSize);
					}
					catch { }
				}
				syringeSize = theIViewController.GetSyringeSize();
				FormYesNo.ShowDialog(String.Format("Pipetting syringe size is set to {0} µL", syringeSize));
			}

			else if (txtServiceCode.Text.ToUpper().StartsWith("TIP VOLUME"))
			{
				uint tipVolume = 0;
				// "TIP VOLUME 25" gives Substring(11) = "25"; 25 is below 50, so it is sent,
				// stored and saved. The dialog shows TipVolume / 10, here 2.5 µL.
				if (txtServiceCode.Text.Length > 11)
				{
					try
					{
						tipVolume = uint.Parse(txtServiceCode.Text.Substring(11));
						if (tipVolume < 50)
						{
							theIViewController.SetTipVolume(tipVolume);
							RennodexParameters.TipVolume = tipVolume;
							RennodexParameters.WriteXML(XMLSource.SMC);
						}
					}
					catch { }
				}
				FormYesNo.ShowDialog(String.Format("Tip volume is set to {0:F1} µL",
					(RennodexParameters.TipVolume / 10.0)));
			}

			else if (txtServiceCode.Text.ToUpper().StartsWith("FACTORY RESET"))
			{
				// Splits into at most three words, dropping repeated spaces. "FACTORY RESET" gives
				// two parts and resets all five counters; "FACTORY RESET TS" gives "TS" as the
				// third part.
				String[] resetParts = txtServiceCode.Text.Split(new Char[] { ' ' },
										3, StringSplitOptions.RemoveEmptyEntries);
				if (resetParts.Length <= 2)
				{
					if (FormYesNo.ShowDialog("Really want to factory reset all parameters? (AC, RC, CR, TH and TS)",
						"AlleLia", MessageBoxButtons.YesNoCancel) == DialogResult.Yes)
					{
						theIViewController.SetMachineParameter(MachineParameter.UPTIME_ANALYSIS_CYCLES, "0");
						theIViewController.SetMachineParameter(MachineParameter.UPTIME_RINSE_CYCLES, "0");
						theIViewController.SetMachineParameter(MachineParameter.UPTIME_CLEANING, "0");
						theIViewController.SetMachineParameter(MachineParameter.UPTIME_TOTAL, "0");
						theIViewController.SetMachineParameter(MachineParameter.STARTUP_TOTAL, "0");
					}
				}
				else
				{
					// The counter code is compared exactly as typed, so a lowercase code reaches
					// the default prompt.
					switch (resetParts[2])
					{
						case "AC":
							if (FormYesNo.ShowDialog("Really want to factory reset AnalysisCycles (AC)?",
								"AlleLia", MessageBoxButtons.YesNoCancel) == DialogResult.Yes)
							{
								theIViewController.SetMachineParameter(MachineParameter.UPTIME_ANALYSIS_CYCLES, "0");
							}
							break;
						case "RC":
							if (FormYesNo.ShowDialog("Really want to factory reset Rinse Cycles (RC)?",
								"AlleLia", MessageBoxButtons.YesNoCancel) == DialogResult.Yes)
							{
								theIViewController.SetMachineParameter(MachineParameter.UPTIME_RINSE_CYCLES, "0");
							}
							break;
						case "CR":
							if (FormYesNo.ShowDialog("Really want to factory reset Cleaning Racks (CR)?",
								"AlleLia", MessageBoxButtons.YesNoCancel) == DialogResult.Yes)
							{
								theIViewController.SetMachineParameter(MachineParameter.UPTIME_CLEANING, "0");
							}
							break;
						case "TH":
							if (FormYesNo.ShowDialog("Really want to factory reset Total time in Hours (TH)?",
								"AlleLia", MessageBoxButtons.YesNoCancel) == DialogResult.Yes)
							{
								theIViewController.SetMachineParameter(MachineParameter.UPTIME_TOTAL, "0");
							}
							break;
						case "TS":
							if (FormYesNo.ShowDialog("Really want to factory reset Total Startups (TS)?",
								"AlleLia", MessageBoxButtons.YesNoCancel) == DialogResult.Yes)
							{
								theIViewController.SetMachineParameter(MachineParameter.STARTUP_TOTAL, "0");
							}
							break;
						default:
							FormYesNo.ShowDialog("State AC, RC, CR, TH or TS. Eg FACTORY RESET TS");
							break;
					}
				}
			}

			else if (txtServiceCode.Text.ToUpper().StartsWith("RETURNPUMP SPEED"))
			{
				uint speed = 0;
				// "RETURNPUMP SPEED 90" has its number at offset 17. Only 80 to 100 is applied and
				// saved; anything else only shows the stored value.
				if (txtServiceCode.Text.Length > 17)
				{
					try
					{
						speed = uint.Parse(txtServiceCode.Text.Substring(17));
						if (speed <= 100 && speed >= 80)
						{
							theIViewController.SetWastePumpSpeedHigh(speed, true);
							RennodexParameters.ReturnPumpSpeedHigh = speed;
							RennodexParameters.WriteXML(XMLSource.SMC);
						}
					}
					catch { }
				}
				FormYesNo.ShowDialog(String.Format("Return pump speed high is set to {0}%",
					RennodexParameters.ReturnPumpSpeedHigh));
			}

			else if (txtServiceCode.Text.ToUpper().Equals("SHOWTASKBAR"))
			{
				// When the taskbar cannot be shown, explorer.exe is started instead, and the
				// method returns before EnterServiceCode.
				if (!OS_Access.ShowTaskbar(true))
				{
					OS_Access.CreateProcessNoWait("explorer.exe", "");
					return;
				}
			}

			else if (txtServiceCode.Text.ToUpper() == ("HIDETASKBAR"))
			{
				OS_Access.ShowTaskbar(false);
				// Returns before EnterServiceCode, like RESTART, so the code stays in the text
				// box.
				return;
			}

			else if (txtServiceCode.Text.ToUpper().StartsWith("AIRGAPSIZE"))
			{
				try
				{
					uint airgapSize = theIViewController.GetAirgapSize();
					uint newAirgapSize = airgapSize;
					// "AIRGAPSIZE 30" sets 30 and reports 3.0 µL with a restart notice. With no
					// number, or an unparsable one, the size is unchanged and only the current
					// value is shown.
					if (txtServiceCode.Text.Length > 11)
					{
						try
						{
							newAirgapSize = uint.Parse(txtServiceCode.Text.Substring(11));
							theIViewController.SetAirgapSize(newAirgapSize);
						}
						catch { }
					}
					if (newAirgapSize != airgapSize)
					{
						MessageBox.Show(String.Format(
							"New air gap size = {0:F1} µL\r\nPlease restart to make the new airgap active",
							(newAirgapSize / 10.0)));
					}
					else
					{
						MessageBox.Show(String.Format(
							"Air gap size is = {0:F1} µL",
							(newAirgapSize / 10.0)));
					}
				}
				catch { }
			}

			else if (txtServiceCode.Text.ToUpper().StartsWith("AIRGAP"))
			{
				// The keyword must follow the command, so IndexOf > 0 is enough. Each setting is
				// only written when it actually changes.
				if (txtServiceCode.Text.ToUpper().IndexOf("SHOW") > 0)
				{
					if (!RennodexParameters.AirGapIssueShowInServiceLog)
					{
						RennodexParameters.AirGapIssueShowInServiceLog = true;
						RennodexParameters.WriteXML(XMLSource.SMC);
						theIViewController.SetShowAirGapIssues(true);
					}
				}
				if (txtServiceCode.Text.ToUpper().IndexOf("HIDE") > 0)
				{
					if (RennodexParameters.AirGapIssueShowInServiceLog)
					{
						RennodexParameters.AirGapIssueShowInServiceLog = false;
						RennodexParameters.WriteXML(XMLSource.SMC);
						theIViewController.SetShowAirGapIssues(false);
					}
				}
				// "NOPROCESS" is tested first because it contains "PROCESS"; the else keeps
				// "NOPROCESS" from also turning processing on.
				if (txtServiceCode.Text.ToUpper().IndexOf("NOPROCESS") > 0)
				{
					if (theIViewController.GetProcessAirGapIssues())
					{
						RennodexParameters.AirGapIssueProcess = false;
						RennodexParameters.WriteXML(XMLSource.SMC);
						theIViewController.SetProcessAirGapIssues(false);
					}
				}
				else if (txtServiceCode.Text.ToUpper().IndexOf("PROCESS") > 0)
				{
					if (!theIViewController.GetProcessAirGapIssues())
					{
						RennodexParameters.AirGapIssueProcess = true;
						RennodexParameters.WriteXML(XMLSource.SMC);
						theIViewController.SetProcessAirGapIssues(true);
					}
				}

				MessageBox.Show(String.Format(
					"Report in service log = {0}\r\nAirgap check = {1}",
					RennodexParameters.AirGapIssueShowInServiceLog,
					RennodexParameters.AirGapIssueProcess),
					"Air Gap Issues");
			}

			else if (txtServiceCode.Text.ToUpper().Equals("CLOSEDB"))
			{
				theIViewController.ForceCloseDatabase();
				MessageBox.Show("Restart of software is required", "Database is closed");
			}

			else if (txtServiceCode.Text.ToUpper().StartsWith("VIEWLOGS"))
			{
				int dataIndex = -1;
				try
				{
					// "VIEWLOGS" is 8 characters, so the index starts at offset 9. Text that is
					// too short or not a number leaves -1, and the viewer then starts without an
					// index.
					dataIndex = int.Parse(txtServiceCode.Text.Substring(9));
				}
				catch { }
				this.LaunchViewLogFiles(dataIndex);
			}

			else if (txtServiceCode.Text.ToUpper().StartsWith("SYRINGE SPEED"))
			{
				// Defaults used when no number is given: normal speed 1134 and low speed half of
				// it (integer division, 567).
				uint syringeSpeed = 1134;
				uint syringeSpeedLow = syringeSpeed / 2;
				int speedIndex = 14;
				// Longer prefixes move the number's offset: 21 for "SYRINGE SPEED NORMAL ", 18 for
				// "SYRINGE SPEED LOW ", otherwise 14.
				if (txtServiceCode.Text.ToUpper().StartsWith("SYRINGE SPEED NORMAL "))
					speedIndex = 21;
				if (txtServiceCode.Text.ToUpper().StartsWith("SYRINGE SPEED LOW "))
					speedIndex = 18;
				if (txtServiceCode.Text.Length > 14)
				{
					try
					{
						syringeSpeed = uint.Parse(txtServiceCode.Text.Substring(speedIndex));
						// 0 falls back to 1134. With the plain form, 1000 sets normal to 1000 and
						// low to 500. The LOW form sends its number straight to the low speed, and
						// the NORMAL form changes only the normal speed.
						if (syringeSpeed == 0)
							syringeSpeed = 1134;
						syringeSpeedLow = syringeSpeed / 2;
						switch (speedIndex)
						{
							case 21:
								theIViewController.SetSyringeSpeed(syringeSpeed);
								break;
							case 18:
								theIViewController.SetSyringeSpeedLow(syringeSpeed);
								break;
							default:
								theIViewController.SetSyringeSpeed(syringeSpeed);
								theIViewController.SetSyringeSpeedLow(syringeSpeedLow);
								break;
						}
					}
					catch { }
				}
				// The dialog shows the speeds read back from the controller, not the parsed ones.
				syringeSpeed = theIViewController.GetSyringeSpeed();
				syringeSpeedLow = theIViewController.GetSyringeSpeedLow();
				FormYesNo.ShowDialog(String.Format(
					"Pipetting syringe normal speed is {0}. Pipetting syringe low speed is {1}", syringeSpeed, syringeSpeedLow));
			}

			else if (txtServiceCode.Text.ToUpper().Equals("REGISTRY"))
			{
				OS_Access.CreateProcessNoWait(Path.Combine("C:\\PELNOVIK\\MCU\\", "VNCRegistrySettings.exe"), "");
			}

			else if (txtServiceCode.Text.ToUpper().Equals("PRINT ASK"))
			{
				// The three PRINT codes set the static doPrint and the ask-before-printing flag in
				// pairs (ASK: print and ask; ON: print without asking; OFF: no print), then save
				// to the SMC store.
				Model_ServiceGUI.doPrint = true;
				RennodexParameters.PrinterAskBeforePrinting = true;
				RennodexParameters.WriteXML(XMLSource.SMC);
			}

			else if (txtServiceCode.Text.ToUpper().Equals("PRINT OFF"))
			{
				Model_ServiceGUI.doPrint = false;
				RennodexParameters.PrinterAskBeforePrinting = false;
				RennodexParameters.WriteXML(XMLSource.SMC);
			}

			else if (txtServiceCode.Text.ToUpper().Equals("PRINT ON"))
			{
				Model_ServiceGUI.doPrint = true;
				RennodexParameters.PrinterAskBeforePrinting = false;
				RennodexParameters.WriteXML(XMLSource.SMC);
			}

			// Runs for every code that did not return early, including the special commands above.
			// The model decides the service level from the text, and the box is then emptied for
			// the next scan.
			lblServiceLevel.Text = theModel.EnterServiceCode(txtServiceCode.Text);
			lblServiceLevel.Visible = true;
			txtServiceCode.Text = "";
		}

		//--------------------------------------------------------------------
		internal void LaunchViewLogFiles(int dataIndex)
		{
			// The argument line is the serial number, then the network store when it is in use,
			// then the log index when it is not negative; for example "VIEWLOGS 3" appends " 3".
			string parameters = theIViewController.GetSerialNo();
			if (RennodexParameters.UseNetworkStore)
				parameters += " " + RennodexParameters.NetworkStore;
			if (dataIndex >= 0)
				parameters += " " + dataIndex;
			OS_Access.CreateProcessNoWait(Path.Combine("C:\\PELNOVIK\\MCU\\", "ViewLogFiles.exe"), parameters);
		}

		//--------------------------------------------------------------------
		private void _btnAdjustTouchScreen_Click(object sender, EventArgs e)
		{
			// Only greys the panel to mark the step as done; no calibration is started here.
			panelAdjustTouch.BackColor = Color.Silver;
		}

		//--------------------------------------------------------------------
		private void _btnSerialNo_Click(object sender, EventArgs e)
		{
			// Anything other than Yes leaves the stored serial unchanged.
			if (FormYesNo.ShowDialog(String.Format(
				"Do you want to set the serial number to {0}?", txtSerialNo.Text), MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
				return;
			theIViewController.SetSerialNo(txtSerialNo.Text);
			// Refreshes the label from the controller, so it shows the serial that was actually
			// stored.
			this.UpdateSerialNo();
			panelSetSerial.BackColor = Color.Silver;
		}

		//--------------------------------------------------------------------
		private void _btnSetTime_Click(object sender, EventArgs e)
		{
			// The status window is shown and painted before the blocking web call, and it is
			// closed on both paths.
			FormStatus aFormStatus = new FormStatus(50, null);
			aFormStatus.Show();
			aFormStatus.Update();

			try
			{
				// Gives the web time call 5000 ms before it throws and the failure message is
				// shown.
				theModel.webService.Timeout = 5000;
				DateTime webTime = theModel.webService.GetTime();
				// The offset is taken before the clock is set, so TimeChanged receives how far the
				// old local time was from the web time.
				TimeSpan timeOffset = webTime.Subtract(DateTime.Now);
				OS_Access.MySetLocalTime(webTime);
				theIViewController.TimeChanged(timeOffset);
				FormTimedMessage.DisplayInfo(String.Format(
					"New time has been set. {0} ", System.DateTime.Now),
					15000);
				panelSetTime.BackColor = Color.Silver;
			}
			catch (Exception ex)
			{
				// A duration of 0 is passed for the failure message, unlike the 15000 of the
				// success message.
				FormTimedMessage.DisplayInfo(String.Format(
					"Set time FAILED...{0}", ex.Message),
					0, Color.Red);
			}
			aFormStatus.Close();
		}

		//--------------------------------------------------------------------
		private void btnControlPanel_Click(object sender, EventArgs e)
		{
			this.StartControlPanel();
		}

		//--------------------------------------------------------------------
		private void btnAdjustReagentAnalysisPositionStart_Click(object sender, EventArgs e)
		{
			// Running work packages are aborted before the holder is moved; if the controller
			// refuses the adjustment, the buttons stay as they were.
			theIViewController.AbortRunningWorkPackages();

			if (!theIViewController.ReagentAnalysisPositionAdjust(true))
				return;
			// While adjusting, only Stop and the jog buttons lead on. Apply and reset stay off
			// until the core reports an offset.
			btnAdjustReagentAnalysisPositionStart.Enabled = false;
			btnAdjustReagentAnalysisPositionMeasure.Enabled = true;
			btnAdjustReagentAnalysisPositionApply.Enabled = false;
			btnResetReagentAnalysisPosition.Enabled = false;
		}

		//--------------------------------------------------------------------
		private void btnAdjustReagentAnalysisPositionDecrease_Click(object sender, EventArgs e)
		{
			// Both holder panels share this jog call and move by theModel.XZGearStep. Which holder
			// moves depends on the adjustment the controller has started.
			theIViewController.MoveHolderPosition(-theModel.XZGearStep);
		}

		//--------------------------------------------------------------------
		private void btnAdjustReagentAnalysisPositionIncrease_Click(object sender, EventArgs e)
		{
			theIViewController.MoveHolderPosition(theModel.XZGearStep);
		}

		//--------------------------------------------------------------------
		private void btnAdjustReagentAnalysisPositionMeasure_Click(object sender, EventArgs e)
		{
			// Stop ends the adjustment; the measured offset arrives later through DisplayRunInfo,
			// which enables Apply.
			if (!theIViewController.ReagentAnalysisPositionAdjust(false))
				return;
			lblAdjustReagentAnalysisPosition.Visible = false;
			btnAdjustReagentAnalysisPositionStart.Enabled = true;
			btnAdjustReagentAnalysisPositionMeasure.Enabled = false;
			btnResetReagentAnalysisPosition.Enabled = true;
		}

		//--------------------------------------------------------------------
		private void btnAdjustReagentAnalysisPositionApply_Click(object sender, EventArgs e)
		{
			// Stores the proposal that DisplayRunInfo or the reset button last put in the model.
			theIViewController.SetStepperMotorPosition(StepperMotorPosition.ReagentAnalysis, theModel._proposedReagentAnalysisPosition);
			btnAdjustReagentAnalysisPositionApply.Enabled = false;
			lblReagentOffsetDegrees.Visible = false;
			// Both labels are hidden until UpdateCurrentOffsets runs again and shows the stored
			// value.
			lblCurrentReagentOffsetDegrees.Visible = false;
			panelAdjustReagentAnalysisPosition.BackColor = Color.Silver;
		}

		//--------------------------------------------------------------------
		private void btnResetReagentAnalysisPosition_Click(object sender, EventArgs e)
		{
			// The proposal is set to the default as well, so a later Apply also stores the
			// default.
			theModel._proposedReagentAnalysisPosition = (int) theModel.DEFAULT_REAGENT_ANALYSIS_POSITION_IN_DB;
			theIViewController.SetStepperMotorPosition(StepperMotorPosition.ReagentAnalysis,
                (int) theModel.DEFAULT_REAGENT_ANALYSIS_POSITION_IN_DB);
			lblReagentOffsetDegrees.Visible = false;
		}

		//--------------------------------------------------------------------
		private void btnAdjustReagentMixPositionStart_Click(object sender, EventArgs e)
		{
			// Same sequence as the ANALYSIS Start, but the Test button is locked too while the
			// adjustment runs.
			theIViewController.AbortRunningWorkPackages();

			if (!theIViewController.ReagentMixPositionAdjust(true))
				return;
			btnAdjustReagentMixPositionStart.Enabled = false;
			btnAdjustReagentMixPositionMeasure.Enabled = true;
			btnAdjustReagentMixPositionApply.Enabled = false;
			btnResetReagentMixPosition.Enabled = false;
			btnAdjustReagentMixPositionTest.Enabled = false;
		}

		//--------------------------------------------------------------------
		private void btnAdjustReagentMixPositionDecrease_Click(object sender, EventArgs e)
		{
			theIViewController.MoveHolderPosition(-theModel.XZGearStep);
		}

		//--------------------------------------------------------------------
		private void btnAdjustReagentMixPositionIncrease_Click(object sender, EventArgs e)
		{
			theIViewController.MoveHolderPosition(theModel.XZGearStep);
		}

		//--------------------------------------------------------------------
		private void btnAdjustReagentMixPositionMeasure_Click(object sender, EventArgs e)
		{
			if (!theIViewController.ReagentMixPositionAdjust(false))
				return;
			lblAdjustReagentMixPosition.Visible = false;
			btnAdjustReagentMixPositionStart.Enabled = true;
			btnAdjustReagentMixPositionMeasure.Enabled = false;
			btnResetReagentMixPosition.Enabled = true;
			// Test is offered again only after Stop, once the holder adjustment has ended.
			btnAdjustReagentMixPositionTest.Enabled = true;
		}

		//--------------------------------------------------------------------
		private void btnAdjustReagentMixPositionApply_Click(object sender, EventArgs e)
		{
			theIViewController.SetStepperMotorPosition(StepperMotorPosition.ReagentMix, theModel._proposedReagentMixPosition);
			btnAdjustReagentMixPositionApply.Enabled = false;
			lblReagentMixOffsetDegrees.Visible = false;
			lblCurrentReagentMixOffsetDegrees.Visible = false;
			panelAdjustReagentMixPosition.BackColor = Color.Silver;
		}

		//--------------------------------------------------------------------
		private void btnResetReagentMixPosition_Click(object sender, EventArgs e)
		{
			// Writes the MIX default at once, then sets it as the proposal, so Apply would repeat
			// the same value.
			theIViewController.SetStepperMotorPosition(
				StepperMotorPosition.ReagentMix,
                (int) theModel.DEFAULT_REAGENT_MIX_POSITION_IN_DB);
			theModel._proposedReagentMixPosition = (int)theModel.DEFAULT_REAGENT_MIX_POSITION_IN_DB;
			lblReagentMixOffsetDegrees.Visible = false;
		}

		//--------------------------------------------------------------------
		private void btnAdjustReagentMixPositionTest_Click(object sender, EventArgs e)
		{
			// Runs the controller's MIX position test, using the position that is stored at the
			// time.
			theIViewController.TestReagentMixPosition();
		}


		//--------------------------------------------------------------------
		private void btnSetRemoteHost_Click(object sender, EventArgs e)
		{
			// The port is read only when remote logging is already configured. An unparsable port,
			// or logging being off, uses 12000.
			int port = 12000;
			if (RennodexParameters.SendLogToHost)
			{
				try
				{
					port = System.Int32.Parse(RennodexParameters.RemoteLogPort);
				}
				catch
				{
					port = 12000;
				}
			}
			// The status label is set before SetRemoteLogHost is called, so it shows "Active"
			// whether or not that call succeeds.
			lblRemoteLogStatus.Text = String.Format("Active (Port {0})", port);
			theIViewController.SetRemoteLogHost(txtRemoteLogger.Text, port);
		}

		//--------------------------------------------------------------------
		private void UpdateGearing()
		{
			// Setting Checked raises CheckStateChanged when the state changes, so loading the form
			// also sets theModel.NewXZGear and writes the rack speed again.
			cboxGearing.Checked = (theIViewController.GetReagentRackSpeed() != 75);
		}

		//--------------------------------------------------------------------
		private void FormStep1_Load(object sender, EventArgs e)
		{
			// UpdateSerialNo must run before the comparison below, because it fills txtSerialNo
			// with the machine name.
			this.UpdateTimeZone();
			this.UpdateSerialNo();
			UpdateEnabledServiceGroups();
			this.UpdateCurrentOffsets();
			this.UpdateGearing();
			// Shows the local address reported by the listener, so a remote log host can be set up
			// against it.
			labelIP.Text = String.Format("RENNODEX IP = {0}", MILEDEXListener.LocalIPAddress());

			string serialNoStart = theIViewController.GetSerialNo();
			// A difference means the computer name no longer matches the stored serial. The name
			// is stored, then the Set Serial handler runs, which asks again and refreshes the
			// label.
			if (serialNoStart != txtSerialNo.Text)
			{
				// Serial number changed when computer started
				FormYesNo.ShowDialog(String.Format("Machine name changed from {0} to {1}", serialNoStart, txtSerialNo.Text), "AlleLia");
				theIViewController.SetSerialNo(txtSerialNo.Text);
				this._btnSerialNo_Click(sender, e);
			}
			// Put focus in txtServiceCode
			// so that the Barcode scanner will hit it
			txtServiceCode.Focus();
		}

		//--------------------------------------------------------------------
		private void txtServiceCode_GotFocus(object sender, EventArgs e)
		{
		}

		//--------------------------------------------------------------------
		private void txtSerialNo_GotFocus(object sender, EventArgs e)
		{
		}

		//--------------------------------------------------------------------
		private void txtRemoteLogger_GotFocus(object sender, EventArgs e)
		{
		}

		//--------------------------------------------------------------------
		private void cboxGearing_CheckStateChanged(object sender, EventArgs e)
		{
			// The checkbox drives both the model flag, which chooses the position set in
			// btnSetDefaults_Click, and the rack speed: 500 when checked, 75 when not.
			if (cboxGearing.Checked)
			{
				theModel.NewXZGear = true;
				theIViewController.SetReagentRackSpeed(500);
			}
			else
			{
				theModel.NewXZGear = false;
				theIViewController.SetReagentRackSpeed(75);
			}
		}

		//--------------------------------------------------------------------
		private void btnSetDefaults_Click(object sender, EventArgs e)
		{
			// The default button is No, so an accidental Enter keeps the current positions.
			if (MessageBox.Show(
				"Really want to set defaults\nYou will have to redo adjustments for the reagent rack and analysis positions",
				"Control question",
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Question,
				MessageBoxDefaultButton.Button2).Equals(DialogResult.Yes))
			{
				// The entries are changed in place, grouped by PositionID; ids not listed in a
				// switch keep their position and are still written back below.
				XYZPositionInfo[] positions = theIViewController.GetXYZPositions();
				// The new and old module sets use the same id groups and differ only in the values
				// written.
				if (theModel.NewXZGear)
				{
					// For the new XZ module
					foreach (XYZPositionInfo xYZPI in positions)
					{
						switch (xYZPI.PositionID)
						{
							case 0:	// DrySlide
							case 4:	// SampleDrain
							case 10: // Reagent#1
							case 11: // Reagent #2
							case 12: // Reagent #3
							case 13: // Reagent #4
							case 14: // Sample#1
							case 15: // Sample#2
							case 16: // Tip#1
							case 17: // Tip#2
							case 18: // Tip#3
							case 19: // Tip#4
							case 20: // Tip#5
							case 21: // Tip#6
							case 22: // Tip#7
							case 23: // Tip#8
							case 24: // Tip#9
							case 25: // Tip#10
							case 42: // ReagentIncubation
								xYZPI.ReaPosition = 1090620;
								break;
							case 1:	// Head
							case 6:	// ReaNeedleCleaning
								xYZPI.ReaPosition = 1182288;
								break;
							case 2:	// ReagentAnalysis
								xYZPI.ReaPosition = 1161792;
								break;
							case 3:	// ReagentRack
							case 26: // Tableau Cuvette #1
							case 27: // Tableau Cuvette #2
							case 28: // Tableau Cuvette #3
							case 29: // Tableau Cuvette #4
							case 30: // Tableau Cuvette #5
							case 31: // Tableau Cuvette #6
							case 32: // Tableau Cuvette #7
							case 33: // Tableau Cuvette #8
							case 34: // Tableau Cuvette #9
							case 35: // Tableau Cuvette #10
							case 36: // Tableau Cuvette #11
							case 37: // Tableau Cuvette #12
							case 38: // Tableau Cuvette #13
							case 39: // Tableau Cuvette #14
							case 40: // Tableau Cuvette #15
							case 41: // Tableau Cuvette #16
								xYZPI.ReaPosition = 1135496;
								break;
							case 5:	// SyringeTray
								xYZPI.ReaPosition = 1039504;
								break;
						}
					}
				}
				else
				{
					// For the old XZ module
					foreach (XYZPositionInfo xYZPI in positions)
					{
						switch (xYZPI.PositionID)
						{
							case 0:	// DrySlide
							case 4:	// SampleDrain
							case 10: // Reagent#1
							case 11: // Reagent #2
							case 12: // Reagent #3
							case 13: // Reagent #4
							case 14: // Sample#1
							case 15: // Sample#2
							case 16: // Tip#1
							case 17: // Tip#2
							case 18: // Tip#3
							case 19: // Tip#4
							case 20: // Tip#5
							case 21: // Tip#6
							case 22: // Tip#7
							case 23: // Tip#8
							case 24: // Tip#9
							case 25: // Tip#10
							case 42: // ReagentIncubation
								xYZPI.ReaPosition = 1110588;
								break;
							case 1:	// Head
							case 6:	// ReaNeedleCleaning
								xYZPI.ReaPosition = 1140000;
								break;
							case 2:	// ReagentAnalysis
								xYZPI.ReaPosition = 1130000;
								break;
							case 3:	// ReagentRack
							case 26: // Tableau Cuvette 
							case 27: // Tableau Cuvette
							case 28: // Tableau Cuvette
							case 29: // Tableau Cuvette
							case 30: // Tableau Cuvette 
							case 31: // Tableau Cuvette #6
							case 32: // Tableau Cuvette #7
							case 33: // Tableau Cuvette #8
							case 34: // Tableau Cuvette #9
							case 35: // Tableau Cuvette #10
							case 36: // Tableau Cuvette #11
							case 37: // Tableau Cuvette #12
							case 38: // Tableau Cuvette #13
							case 39: // Tableau Cuvette #14
							case 40: // Tableau Cuvette #15
							case 41: // Tableau Cuvette #16
								xYZPI.ReaPosition = 1125000;
								break;
							case 5:	// SyringeTray
								xYZPI.ReaPosition = 1096416;
								break;
						}
					}
				}
				// Every position is written, changed or not, after the whole array has been
				// updated.
				foreach (XYZPositionInfo xYZPI in positions)
				{
					theIViewController.SetXYZPosition(xYZPI);
				}
				// Selects GUI 0 and puts "RESTART" in the code box, so pressing OK on the service
				// code runs the restart branch.
				theIViewController.SetGUI(0);
				txtServiceCode.Text = "RESTART";
				MessageBox.Show("Please restart to apply new settings!\nThe Service GUI wil be used automatically\n\nPlease press OK for the service code");
			}
		}

		private void FormStep1_GotFocus(object sender, EventArgs e)
		{
		}

		private void FormStep1_Activated(object sender, EventArgs e)
		{
		}

		private void FormStep1_LocationChanged(object sender, EventArgs e)
		{
			// Pins the form at (0, 32); the check makes the assignment happen only when the form
			// has moved.
			Point thePos = new Point(0, 32);
			if (Location != thePos)
				Location = thePos;
		}

		private void FormStep1_Resize(object sender, EventArgs e)
		{
			// Keeps the form at 800 × 536; any resize is undone at once.
			Size theSize = new Size(800, 536);
			if (theSize != Size)
				Size = theSize;
		}

		#region Bring up OSK for textboxes
		//--------------------------------------------------------------------
		private void txtbox_Enter(object sender, EventArgs e)
		{
            // Highlights the field and opens the on-screen keyboard; errors from either call are
            // ignored so focus changes never fail.
            try
            {
                (sender as TextBox).BackColor = System.Drawing.Color.Yellow; // Highlight field with focus
                OS_Access.StartOsk();
            }
            catch { }
		}

		//--------------------------------------------------------------------
		private void txtbox_Leave(object sender, EventArgs e)
		{
			(sender as TextBox).BackColor = System.Drawing.SystemColors.Window; //Default color
			// Restores the window colour and closes the keyboard when focus leaves any of the
			// three text boxes.
			OS_Access.StopOsk();
		}

		//--------------------------------------------------------------------
		private void txtbox_Click(object sender, EventArgs e)
		{
			// Starts the keyboard again when a field that already has focus is tapped, since Enter
			// does not fire then.
			OS_Access.StartOsk();
		}
		#endregion
    }
}
