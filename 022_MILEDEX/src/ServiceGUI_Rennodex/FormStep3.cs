/*
 * Runs steps 9 to 12 of a service calibration sequence on a fixed, borderless Windows CE form:
 * syringe adjustment, the detector LED level test, the center-volume setup tests, and reagent/vial
 * and hatch load position adjustment. Button handlers pass each hardware action to the view
 * controller. Progress flags and proposed motor positions live on the shared model, which this
 * form also listens to for enable-state and offset refreshes. On Load the form reads the stored
 * center volume, applies the service-group enable state and shows the current load offsets.
 * Finished or attempted steps turn their panel Silver as a visual checklist.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using MILEDEX.ViewLibrary;
using MILEDEX.ViewLibrary.Interfaces;
using MILEDEX.ViewLibrary.Enumerations;
using MILEDEX.WinCEControls;

namespace MILEDEX.ServiceGUI_Rennodex
{
	public partial class FormStep3 : System.Windows.Forms.Form 
	{
        private Panel panelAdjustLoadPositions;
        private ColoredButton btnTestLoadPositions;
        private Label lblAdjustLoadPositions;
        private ColoredButton btnAdjustVialReagentDoorsMeasure;
        private ColoredButton btnAdjustVialReagentDoorsApply;
        private ColoredButton btnAdjustVialReagentDoorsStart;
        private Panel panel18;
        private Label label52;
        private Panel panel17;
        private Label label49;
        private Label label48;
        private Panel panelAdjustSyringes;
        private ColoredButton btnAdjustSyringes;
        private Label lblAdjustSyringes;
        private Panel panelAdjustLED;
        private Panel panel13;
        private Label lblMilliVolt;
        private RadioButtonSound rbtnVIS;
        private RadioButtonSound rbtnUV;
        private ProgressBar progbarDetectorLevelZoomIn;
        private Label label39;
        private Label label40;
        private Label label41;
        private ProgressBar progbarDetectorLevel;
        private Label label42;
        private ColoredButton btnDetectorModuleTest;
        private Label label43;
        private Panel panelFindCenterVolume;
        private CheckBox chkValidateCenterVolume;
        private Label lblFoundCenterVolume;
        private Label label37;
        private Label lblProposedVialLoadOffset;
        private Label lblCurrentVialLoadOffset;
        private Label lblProposedReagentLoadOffset;
        private Label lblCurrentReagentLoadOffset;
        private RadioButton rbtnAdjustVialLoad;
        private RadioButton rbtnAdjustReagentLoad;
        private Label lblProposedHatchLoadOffset_Vial;
        private Label lblCurrentHatchLoadOffset_Vial;
        private Label lblProposedHatchLoadOffset_Reagent;
        private Label lblCurrentHatchLoadOffset_Reagent;
        private Label label5;
        private Label label6;
        private ColoredButton btnResetReagentVialLoadPosition;
        private ColoredButton btnAdjustReagentVialLoadPositionDecrease;
        private ColoredButton btnAdjustReagentVialLoadPositionIncrease;
        private ColoredButton btnResetHatchLoadPosition;
        private ColoredButton btnAdjustHatchLoadPositionDecrease;
        private ColoredButton btnAdjustHatchLoadPositionIncrease;
        private TransparentPanel transparentPanel1;
        /// <summary>
        /// Receives every hardware command and query issued by this form.
        /// </summary>
        private IViewController theIViewController;
		/// <summary>
		/// Shared service model: raises the refresh events and holds step flags and proposed
		/// positions across forms.
		/// </summary>
		private Model_ServiceGUI theModel;
        /// <summary>
        /// Non-null exactly while a detector test is running; the Start/Stop button uses this null
        /// check as its toggle state.
        /// </summary>
        private DetectorModuleTest theDetectorModuleTest;
        private ColoredButton _btnSetupTests;

		public FormStep3(IViewController aIViewController, Model_ServiceGUI aModel)
		{
            InitializeComponent();
            theIViewController = aIViewController;
			theModel = aModel;
            // The form registers itself with the model before subscribing, so both model events
            // call back into this instance from then on.
            theModel.FormCreated(this);
			
            theModel.OnUpdateEnabledServiceGroups += new Model_ServiceGUI.SimpleEventHandler(UpdateEnabledServiceGroups);
            theModel.OnUpdateCurrentOffsets += new Model_ServiceGUI.SimpleEventHandler(UpdateCurrentOffsets);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

		private void InitializeComponent()
		{
            this.panelAdjustLoadPositions = new System.Windows.Forms.Panel();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lblProposedHatchLoadOffset_Vial = new System.Windows.Forms.Label();
            this.lblCurrentHatchLoadOffset_Vial = new System.Windows.Forms.Label();
            this.lblProposedHatchLoadOffset_Reagent = new System.Windows.Forms.Label();
            this.lblCurrentHatchLoadOffset_Reagent = new System.Windows.Forms.Label();
            this.lblProposedVialLoadOffset = new System.Windows.Forms.Label();
            this.lblCurrentVialLoadOffset = new System.Windows.Forms.Label();
            this.lblProposedReagentLoadOffset = new System.Windows.Forms.Label();
            this.lblCurrentReagentLoadOffset = new System.Windows.Forms.Label();
            this.rbtnAdjustVialLoad = new System.Windows.Forms.RadioButton();
            this.rbtnAdjustReagentLoad = new System.Windows.Forms.RadioButton();
            this.btnTestLoadPositions = new MILEDEX.WinCEControls.ColoredButton();
            this.lblAdjustLoadPositions = new System.Windows.Forms.Label();
            this.btnAdjustVialReagentDoorsMeasure = new MILEDEX.WinCEControls.ColoredButton();
            this.btnAdjustVialReagentDoorsApply = new MILEDEX.WinCEControls.ColoredButton();
            this.btnAdjustVialReagentDoorsStart = new MILEDEX.WinCEControls.ColoredButton();
            this.panel18 = new System.Windows.Forms.Panel();
            this.btnAdjustReagentVialLoadPositionDecrease = new MILEDEX.WinCEControls.ColoredButton();
            this.btnAdjustReagentVialLoadPositionIncrease = new MILEDEX.WinCEControls.ColoredButton();
            this.btnResetReagentVialLoadPosition = new MILEDEX.WinCEControls.ColoredButton();
            this.label52 = new System.Windows.Forms.Label();
            this.panel17 = new System.Windows.Forms.Panel();
            this.btnAdjustHatchLoadPositionDecrease = new MILEDEX.WinCEControls.ColoredButton();
            this.btnAdjustHatchLoadPositionIncrease = new MILEDEX.WinCEControls.ColoredButton();
            this.btnResetHatchLoadPosition = new MILEDEX.WinCEControls.ColoredButton();
            this.label49 = new System.Windows.Forms.Label();
            this.label48 = new System.Windows.Forms.Label();
            this.panelAdjustSyringes = new System.Windows.Forms.Panel();
            this.btnAdjustSyringes = new MILEDEX.WinCEControls.ColoredButton();
            this.lblAdjustSyringes = new System.Windows.Forms.Label();
            this.panelAdjustLED = new System.Windows.Forms.Panel();
            this.panel13 = new System.Windows.Forms.Panel();
            this.transparentPanel1 = new MILEDEX.WinCEControls.TransparentPanel();
            this.lblMilliVolt = new System.Windows.Forms.Label();
            this.rbtnVIS = new MILEDEX.WinCEControls.RadioButtonSound();
            this.rbtnUV = new MILEDEX.WinCEControls.RadioButtonSound();
            this.progbarDetectorLevelZoomIn = new System.Windows.Forms.ProgressBar();
            this.label39 = new System.Windows.Forms.Label();
            this.label40 = new System.Windows.Forms.Label();
            this.label41 = new System.Windows.Forms.Label();
            this.progbarDetectorLevel = new System.Windows.Forms.ProgressBar();
            this.label42 = new System.Windows.Forms.Label();
            this.btnDetectorModuleTest = new MILEDEX.WinCEControls.ColoredButton();
            this.label43 = new System.Windows.Forms.Label();
            this.panelFindCenterVolume = new System.Windows.Forms.Panel();
            this.chkValidateCenterVolume = new System.Windows.Forms.CheckBox();
            this.lblFoundCenterVolume = new System.Windows.Forms.Label();
            this.label37 = new System.Windows.Forms.Label();
            this._btnSetupTests = new MILEDEX.WinCEControls.ColoredButton();
            this.panelAdjustLoadPositions.SuspendLayout();
            this.panel18.SuspendLayout();
            this.panel17.SuspendLayout();
            this.panelAdjustSyringes.SuspendLayout();
            this.panelAdjustLED.SuspendLayout();
            this.panel13.SuspendLayout();
            this.panelFindCenterVolume.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelAdjustLoadPositions
            // 
            this.panelAdjustLoadPositions.BackColor = System.Drawing.Color.Moccasin;
            this.panelAdjustLoadPositions.Controls.Add(this.label6);
            this.panelAdjustLoadPositions.Controls.Add(this.label5);
            this.panelAdjustLoadPositions.Controls.Add(this.lblProposedHatchLoadOffset_Vial);
            this.panelAdjustLoadPositions.Controls.Add(this.lblCurrentHatchLoadOffset_Vial);
            this.panelAdjustLoadPositions.Controls.Add(this.lblProposedHatchLoadOffset_Reagent);
            this.panelAdjustLoadPositions.Controls.Add(this.lblCurrentHatchLoadOffset_Reagent);
            this.panelAdjustLoadPositions.Controls.Add(this.lblProposedVialLoadOffset);
            this.panelAdjustLoadPositions.Controls.Add(this.lblCurrentVialLoadOffset);
            this.panelAdjustLoadPositions.Controls.Add(this.lblProposedReagentLoadOffset);
            this.panelAdjustLoadPositions.Controls.Add(this.lblCurrentReagentLoadOffset);
            this.panelAdjustLoadPositions.Controls.Add(this.rbtnAdjustVialLoad);
            this.panelAdjustLoadPositions.Controls.Add(this.rbtnAdjustReagentLoad);
            this.panelAdjustLoadPositions.Controls.Add(this.btnTestLoadPositions);
            this.panelAdjustLoadPositions.Controls.Add(this.lblAdjustLoadPositions);
            this.panelAdjustLoadPositions.Controls.Add(this.btnAdjustVialReagentDoorsMeasure);
            this.panelAdjustLoadPositions.Controls.Add(this.btnAdjustVialReagentDoorsApply);
            this.panelAdjustLoadPositions.Controls.Add(this.btnAdjustVialReagentDoorsStart);
            this.panelAdjustLoadPositions.Controls.Add(this.panel18);
            this.panelAdjustLoadPositions.Controls.Add(this.panel17);
            this.panelAdjustLoadPositions.Controls.Add(this.label48);
            this.panelAdjustLoadPositions.Location = new System.Drawing.Point(8, 184);
            this.panelAdjustLoadPositions.Name = "panelAdjustLoadPositions";
            this.panelAdjustLoadPositions.Size = new System.Drawing.Size(768, 304);
            this.panelAdjustLoadPositions.TabIndex = 0;
            // 
            // label6
            // 
            this.label6.Font = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold);
            this.label6.Location = new System.Drawing.Point(440, 32);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(100, 23);
            this.label6.TabIndex = 0;
            this.label6.Text = "Hatch";
            this.label6.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold);
            this.label5.Location = new System.Drawing.Point(168, 32);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(100, 23);
            this.label5.TabIndex = 1;
            this.label5.Text = "Reagent/Vial";
            this.label5.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblProposedHatchLoadOffset_Vial
            // 
            this.lblProposedHatchLoadOffset_Vial.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.lblProposedHatchLoadOffset_Vial.Location = new System.Drawing.Point(496, 96);
            this.lblProposedHatchLoadOffset_Vial.Name = "lblProposedHatchLoadOffset_Vial";
            this.lblProposedHatchLoadOffset_Vial.Size = new System.Drawing.Size(136, 40);
            this.lblProposedHatchLoadOffset_Vial.TabIndex = 2;
            this.lblProposedHatchLoadOffset_Vial.Text = "Proposed: X.X mm";
            this.lblProposedHatchLoadOffset_Vial.Visible = false;
            // 
            // lblCurrentHatchLoadOffset_Vial
            // 
            this.lblCurrentHatchLoadOffset_Vial.Font = new System.Drawing.Font("Arial", 8F);
            this.lblCurrentHatchLoadOffset_Vial.Location = new System.Drawing.Point(392, 96);
            this.lblCurrentHatchLoadOffset_Vial.Name = "lblCurrentHatchLoadOffset_Vial";
            this.lblCurrentHatchLoadOffset_Vial.Size = new System.Drawing.Size(100, 23);
            this.lblCurrentHatchLoadOffset_Vial.TabIndex = 3;
            this.lblCurrentHatchLoadOffset_Vial.Text = "Current: X.X mm";
            // 
            // lblProposedHatchLoadOffset_Reagent
            // 
            this.lblProposedHatchLoadOffset_Reagent.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.lblProposedHatchLoadOffset_Reagent.Location = new System.Drawing.Point(496, 56);
            this.lblProposedHatchLoadOffset_Reagent.Name = "lblProposedHatchLoadOffset_Reagent";
            this.lblProposedHatchLoadOffset_Reagent.Size = new System.Drawing.Size(136, 40);
            this.lblProposedHatchLoadOffset_Reagent.TabIndex = 4;
            this.lblProposedHatchLoadOffset_Reagent.Text = "Proposed: X.X mm";
            this.lblProposedHatchLoadOffset_Reagent.Visible = false;
            // 
            // lblCurrentHatchLoadOffset_Reagent
            // 
            this.lblCurrentHatchLoadOffset_Reagent.Font = new System.Drawing.Font("Arial", 8F);
            this.lblCurrentHatchLoadOffset_Reagent.Location = new System.Drawing.Point(392, 56);
            this.lblCurrentHatchLoadOffset_Reagent.Name = "lblCurrentHatchLoadOffset_Reagent";
            this.lblCurrentHatchLoadOffset_Reagent.Size = new System.Drawing.Size(100, 23);
            this.lblCurrentHatchLoadOffset_Reagent.TabIndex = 5;
            this.lblCurrentHatchLoadOffset_Reagent.Text = "Current: X.X mm";
            // 
            // lblProposedVialLoadOffset
            // 
            this.lblProposedVialLoadOffset.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.lblProposedVialLoadOffset.Location = new System.Drawing.Point(224, 96);
            this.lblProposedVialLoadOffset.Name = "lblProposedVialLoadOffset";
            this.lblProposedVialLoadOffset.Size = new System.Drawing.Size(136, 40);
            this.lblProposedVialLoadOffset.TabIndex = 6;
            this.lblProposedVialLoadOffset.Text = "Proposed: X.X°";
            this.lblProposedVialLoadOffset.Visible = false;
            // 
            // lblCurrentVialLoadOffset
            // 
            this.lblCurrentVialLoadOffset.Font = new System.Drawing.Font("Arial", 8F);
            this.lblCurrentVialLoadOffset.Location = new System.Drawing.Point(120, 96);
            this.lblCurrentVialLoadOffset.Name = "lblCurrentVialLoadOffset";
            this.lblCurrentVialLoadOffset.Size = new System.Drawing.Size(100, 23);
            this.lblCurrentVialLoadOffset.TabIndex = 7;
            this.lblCurrentVialLoadOffset.Text = "Current: X.X°";
            // 
            // lblProposedReagentLoadOffset
            // 
            this.lblProposedReagentLoadOffset.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.lblProposedReagentLoadOffset.Location = new System.Drawing.Point(224, 56);
            this.lblProposedReagentLoadOffset.Name = "lblProposedReagentLoadOffset";
            this.lblProposedReagentLoadOffset.Size = new System.Drawing.Size(136, 48);
            this.lblProposedReagentLoadOffset.TabIndex = 8;
            this.lblProposedReagentLoadOffset.Text = "Proposed: X.X°";
            this.lblProposedReagentLoadOffset.Visible = false;
            // 
            // lblCurrentReagentLoadOffset
            // 
            this.lblCurrentReagentLoadOffset.Font = new System.Drawing.Font("Arial", 8F);
            this.lblCurrentReagentLoadOffset.Location = new System.Drawing.Point(120, 56);
            this.lblCurrentReagentLoadOffset.Name = "lblCurrentReagentLoadOffset";
            this.lblCurrentReagentLoadOffset.Size = new System.Drawing.Size(100, 23);
            this.lblCurrentReagentLoadOffset.TabIndex = 9;
            this.lblCurrentReagentLoadOffset.Text = "Current: X.X°";
            // 
            // rbtnAdjustVialLoad
            // 
            this.rbtnAdjustVialLoad.Location = new System.Drawing.Point(24, 96);
            this.rbtnAdjustVialLoad.Name = "rbtnAdjustVialLoad";
            this.rbtnAdjustVialLoad.Size = new System.Drawing.Size(80, 20);
            this.rbtnAdjustVialLoad.TabIndex = 10;
            this.rbtnAdjustVialLoad.Text = "Vial";
            // 
            // rbtnAdjustReagentLoad
            // 
            this.rbtnAdjustReagentLoad.Checked = true;
            this.rbtnAdjustReagentLoad.Location = new System.Drawing.Point(24, 56);
            this.rbtnAdjustReagentLoad.Name = "rbtnAdjustReagentLoad";
            this.rbtnAdjustReagentLoad.Size = new System.Drawing.Size(104, 24);
            this.rbtnAdjustReagentLoad.TabIndex = 11;
            this.rbtnAdjustReagentLoad.TabStop = true;
            this.rbtnAdjustReagentLoad.Text = "Reagent";
            // 
            // btnTestLoadPositions
            // 
            this.btnTestLoadPositions.BackColor = System.Drawing.Color.CadetBlue;
            this.btnTestLoadPositions.BackColorControl = null;
            this.btnTestLoadPositions.Blink = 0;
            this.btnTestLoadPositions.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnTestLoadPositions.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.btnTestLoadPositions.LastControl = null;
            this.btnTestLoadPositions.Location = new System.Drawing.Point(328, 208);
            this.btnTestLoadPositions.MultipleLines = false;
            this.btnTestLoadPositions.Name = "btnTestLoadPositions";
            this.btnTestLoadPositions.NextControl = null;
            this.btnTestLoadPositions.NormalImage = null;
            this.btnTestLoadPositions.PressedImage = null;
            this.btnTestLoadPositions.RepeatKey = false;
            this.btnTestLoadPositions.Size = new System.Drawing.Size(72, 24);
            this.btnTestLoadPositions.TabIndex = 12;
            this.btnTestLoadPositions.Text = "Test";
            this.btnTestLoadPositions.Transparent = false;
            this.btnTestLoadPositions.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnTestLoadPositions.Click += new System.EventHandler(this.btnTestLoadPositions_Click);
            // 
            // lblAdjustLoadPositions
            // 
            this.lblAdjustLoadPositions.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.lblAdjustLoadPositions.Location = new System.Drawing.Point(280, 160);
            this.lblAdjustLoadPositions.Name = "lblAdjustLoadPositions";
            this.lblAdjustLoadPositions.Size = new System.Drawing.Size(168, 72);
            this.lblAdjustLoadPositions.TabIndex = 13;
            this.lblAdjustLoadPositions.Text = "Adjust reagent/Vial and hatch LOAD positions";
            this.lblAdjustLoadPositions.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblAdjustLoadPositions.Visible = false;
            // 
            // btnAdjustVialReagentDoorsMeasure
            // 
            this.btnAdjustVialReagentDoorsMeasure.BackColor = System.Drawing.Color.CadetBlue;
            this.btnAdjustVialReagentDoorsMeasure.BackColorControl = null;
            this.btnAdjustVialReagentDoorsMeasure.Blink = 0;
            this.btnAdjustVialReagentDoorsMeasure.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnAdjustVialReagentDoorsMeasure.Enabled = false;
            this.btnAdjustVialReagentDoorsMeasure.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.btnAdjustVialReagentDoorsMeasure.LastControl = null;
            this.btnAdjustVialReagentDoorsMeasure.Location = new System.Drawing.Point(680, 48);
            this.btnAdjustVialReagentDoorsMeasure.MultipleLines = false;
            this.btnAdjustVialReagentDoorsMeasure.Name = "btnAdjustVialReagentDoorsMeasure";
            this.btnAdjustVialReagentDoorsMeasure.NextControl = null;
            this.btnAdjustVialReagentDoorsMeasure.NormalImage = null;
            this.btnAdjustVialReagentDoorsMeasure.PressedImage = null;
            this.btnAdjustVialReagentDoorsMeasure.RepeatKey = false;
            this.btnAdjustVialReagentDoorsMeasure.Size = new System.Drawing.Size(72, 24);
            this.btnAdjustVialReagentDoorsMeasure.TabIndex = 14;
            this.btnAdjustVialReagentDoorsMeasure.Text = "Stop";
            this.btnAdjustVialReagentDoorsMeasure.Transparent = false;
            this.btnAdjustVialReagentDoorsMeasure.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnAdjustVialReagentDoorsMeasure.Click += new System.EventHandler(this.btnAdjustVialReagentDoorsMeasure_Click);
            // 
            // btnAdjustVialReagentDoorsApply
            // 
            this.btnAdjustVialReagentDoorsApply.BackColor = System.Drawing.Color.CadetBlue;
            this.btnAdjustVialReagentDoorsApply.BackColorControl = null;
            this.btnAdjustVialReagentDoorsApply.Blink = 0;
            this.btnAdjustVialReagentDoorsApply.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnAdjustVialReagentDoorsApply.Enabled = false;
            this.btnAdjustVialReagentDoorsApply.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.btnAdjustVialReagentDoorsApply.LastControl = null;
            this.btnAdjustVialReagentDoorsApply.Location = new System.Drawing.Point(680, 80);
            this.btnAdjustVialReagentDoorsApply.MultipleLines = false;
            this.btnAdjustVialReagentDoorsApply.Name = "btnAdjustVialReagentDoorsApply";
            this.btnAdjustVialReagentDoorsApply.NextControl = null;
            this.btnAdjustVialReagentDoorsApply.NormalImage = null;
            this.btnAdjustVialReagentDoorsApply.PressedImage = null;
            this.btnAdjustVialReagentDoorsApply.RepeatKey = false;
            this.btnAdjustVialReagentDoorsApply.Size = new System.Drawing.Size(72, 24);
            this.btnAdjustVialReagentDoorsApply.TabIndex = 15;
            this.btnAdjustVialReagentDoorsApply.Text = "Apply";
            this.btnAdjustVialReagentDoorsApply.Transparent = false;
            this.btnAdjustVialReagentDoorsApply.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnAdjustVialReagentDoorsApply.Click += new System.EventHandler(this.btnAdjustVialReagentDoorsApply_Click);
            // 
            // btnAdjustVialReagentDoorsStart
            // 
            this.btnAdjustVialReagentDoorsStart.BackColor = System.Drawing.Color.CadetBlue;
            this.btnAdjustVialReagentDoorsStart.BackColorControl = null;
            this.btnAdjustVialReagentDoorsStart.Blink = 0;
            this.btnAdjustVialReagentDoorsStart.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnAdjustVialReagentDoorsStart.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.btnAdjustVialReagentDoorsStart.LastControl = null;
            this.btnAdjustVialReagentDoorsStart.Location = new System.Drawing.Point(680, 16);
            this.btnAdjustVialReagentDoorsStart.MultipleLines = false;
            this.btnAdjustVialReagentDoorsStart.Name = "btnAdjustVialReagentDoorsStart";
            this.btnAdjustVialReagentDoorsStart.NextControl = null;
            this.btnAdjustVialReagentDoorsStart.NormalImage = null;
            this.btnAdjustVialReagentDoorsStart.PressedImage = null;
            this.btnAdjustVialReagentDoorsStart.RepeatKey = false;
            this.btnAdjustVialReagentDoorsStart.Size = new System.Drawing.Size(72, 24);
            this.btnAdjustVialReagentDoorsStart.TabIndex = 16;
            this.btnAdjustVialReagentDoorsStart.Text = "Start";
            this.btnAdjustVialReagentDoorsStart.Transparent = false;
            this.btnAdjustVialReagentDoorsStart.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnAdjustVialReagentDoorsStart.Click += new System.EventHandler(this.btnAdjustVialReagentDoorsStart_Click);
            // 
            // panel18
            // 
            this.panel18.BackColor = System.Drawing.SystemColors.Info;
            this.panel18.Controls.Add(this.btnAdjustReagentVialLoadPositionDecrease);
            this.panel18.Controls.Add(this.btnAdjustReagentVialLoadPositionIncrease);
            this.panel18.Controls.Add(this.btnResetReagentVialLoadPosition);
            this.panel18.Controls.Add(this.label52);
            this.panel18.Location = new System.Drawing.Point(72, 160);
            this.panel18.Name = "panel18";
            this.panel18.Size = new System.Drawing.Size(192, 104);
            this.panel18.TabIndex = 17;
            // 
            // btnAdjustReagentVialLoadPositionDecrease
            // 
            this.btnAdjustReagentVialLoadPositionDecrease.BackColor = System.Drawing.Color.CadetBlue;
            this.btnAdjustReagentVialLoadPositionDecrease.BackColorControl = null;
            this.btnAdjustReagentVialLoadPositionDecrease.Blink = 0;
            this.btnAdjustReagentVialLoadPositionDecrease.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnAdjustReagentVialLoadPositionDecrease.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.btnAdjustReagentVialLoadPositionDecrease.LastControl = null;
            this.btnAdjustReagentVialLoadPositionDecrease.Location = new System.Drawing.Point(32, 32);
            this.btnAdjustReagentVialLoadPositionDecrease.MultipleLines = false;
            this.btnAdjustReagentVialLoadPositionDecrease.Name = "btnAdjustReagentVialLoadPositionDecrease";
            this.btnAdjustReagentVialLoadPositionDecrease.NextControl = null;
            this.btnAdjustReagentVialLoadPositionDecrease.NormalImage = null;
            this.btnAdjustReagentVialLoadPositionDecrease.PressedImage = null;
            this.btnAdjustReagentVialLoadPositionDecrease.RepeatKey = false;
            this.btnAdjustReagentVialLoadPositionDecrease.Size = new System.Drawing.Size(56, 24);
            this.btnAdjustReagentVialLoadPositionDecrease.TabIndex = 0;
            this.btnAdjustReagentVialLoadPositionDecrease.Text = "-";
            this.btnAdjustReagentVialLoadPositionDecrease.Transparent = false;
            this.btnAdjustReagentVialLoadPositionDecrease.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnAdjustReagentVialLoadPositionDecrease.Click += new System.EventHandler(this.btnAdjustReagentVialLoadPositionDecrease_Click);
            // 
            // btnAdjustReagentVialLoadPositionIncrease
            // 
            this.btnAdjustReagentVialLoadPositionIncrease.BackColor = System.Drawing.Color.CadetBlue;
            this.btnAdjustReagentVialLoadPositionIncrease.BackColorControl = null;
            this.btnAdjustReagentVialLoadPositionIncrease.Blink = 0;
            this.btnAdjustReagentVialLoadPositionIncrease.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnAdjustReagentVialLoadPositionIncrease.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.btnAdjustReagentVialLoadPositionIncrease.LastControl = null;
            this.btnAdjustReagentVialLoadPositionIncrease.Location = new System.Drawing.Point(32, 64);
            this.btnAdjustReagentVialLoadPositionIncrease.MultipleLines = false;
            this.btnAdjustReagentVialLoadPositionIncrease.Name = "btnAdjustReagentVialLoadPositionIncrease";
            this.btnAdjustReagentVialLoadPositionIncrease.NextControl = null;
            this.btnAdjustReagentVialLoadPositionIncrease.NormalImage = null;
            this.btnAdjustReagentVialLoadPositionIncrease.PressedImage = null;
            this.btnAdjustReagentVialLoadPositionIncrease.RepeatKey = false;
            this.btnAdjustReagentVialLoadPositionIncrease.Size = new System.Drawing.Size(56, 24);
            this.btnAdjustReagentVialLoadPositionIncrease.TabIndex = 1;
            this.btnAdjustReagentVialLoadPositionIncrease.Text = "+";
            this.btnAdjustReagentVialLoadPositionIncrease.Transparent = false;
            this.btnAdjustReagentVialLoadPositionIncrease.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnAdjustReagentVialLoadPositionIncrease.Click += new System.EventHandler(this.btnAdjustReagentVialLoadPositionIncrease_Click);
            // 
            // btnResetReagentVialLoadPosition
            // 
            this.btnResetReagentVialLoadPosition.BackColor = System.Drawing.Color.CadetBlue;
            this.btnResetReagentVialLoadPosition.BackColorControl = null;
            this.btnResetReagentVialLoadPosition.Blink = 0;
            this.btnResetReagentVialLoadPosition.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnResetReagentVialLoadPosition.Font = new System.Drawing.Font("Arial", 10F);
            this.btnResetReagentVialLoadPosition.LastControl = null;
            this.btnResetReagentVialLoadPosition.Location = new System.Drawing.Point(104, 48);
            this.btnResetReagentVialLoadPosition.MultipleLines = false;
            this.btnResetReagentVialLoadPosition.Name = "btnResetReagentVialLoadPosition";
            this.btnResetReagentVialLoadPosition.NextControl = null;
            this.btnResetReagentVialLoadPosition.NormalImage = null;
            this.btnResetReagentVialLoadPosition.PressedImage = null;
            this.btnResetReagentVialLoadPosition.RepeatKey = false;
            this.btnResetReagentVialLoadPosition.Size = new System.Drawing.Size(56, 24);
            this.btnResetReagentVialLoadPosition.TabIndex = 2;
            this.btnResetReagentVialLoadPosition.Text = "0.0°";
            this.btnResetReagentVialLoadPosition.Transparent = false;
            this.btnResetReagentVialLoadPosition.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnResetReagentVialLoadPosition.Click += new System.EventHandler(this.btnResetReagentVialLoadPosition_Click);
            // 
            // label52
            // 
            this.label52.Font = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold);
            this.label52.Location = new System.Drawing.Point(40, 8);
            this.label52.Name = "label52";
            this.label52.Size = new System.Drawing.Size(100, 23);
            this.label52.TabIndex = 3;
            this.label52.Text = "Reagent/Vial";
            this.label52.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // panel17
            // 
            this.panel17.BackColor = System.Drawing.SystemColors.Info;
            this.panel17.Controls.Add(this.btnAdjustHatchLoadPositionDecrease);
            this.panel17.Controls.Add(this.btnAdjustHatchLoadPositionIncrease);
            this.panel17.Controls.Add(this.btnResetHatchLoadPosition);
            this.panel17.Controls.Add(this.label49);
            this.panel17.Location = new System.Drawing.Point(464, 160);
            this.panel17.Name = "panel17";
            this.panel17.Size = new System.Drawing.Size(192, 96);
            this.panel17.TabIndex = 18;
            // 
            // btnAdjustHatchLoadPositionDecrease
            // 
            this.btnAdjustHatchLoadPositionDecrease.BackColor = System.Drawing.Color.CadetBlue;
            this.btnAdjustHatchLoadPositionDecrease.BackColorControl = null;
            this.btnAdjustHatchLoadPositionDecrease.Blink = 0;
            this.btnAdjustHatchLoadPositionDecrease.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnAdjustHatchLoadPositionDecrease.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.btnAdjustHatchLoadPositionDecrease.LastControl = null;
            this.btnAdjustHatchLoadPositionDecrease.Location = new System.Drawing.Point(32, 32);
            this.btnAdjustHatchLoadPositionDecrease.MultipleLines = false;
            this.btnAdjustHatchLoadPositionDecrease.Name = "btnAdjustHatchLoadPositionDecrease";
            this.btnAdjustHatchLoadPositionDecrease.NextControl = null;
            this.btnAdjustHatchLoadPositionDecrease.NormalImage = null;
            this.btnAdjustHatchLoadPositionDecrease.PressedImage = null;
            this.btnAdjustHatchLoadPositionDecrease.RepeatKey = false;
            this.btnAdjustHatchLoadPositionDecrease.Size = new System.Drawing.Size(56, 24);
            this.btnAdjustHatchLoadPositionDecrease.TabIndex = 0;
            this.btnAdjustHatchLoadPositionDecrease.Text = "-";
            this.btnAdjustHatchLoadPositionDecrease.Transparent = false;
            this.btnAdjustHatchLoadPositionDecrease.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnAdjustHatchLoadPositionDecrease.Click += new System.EventHandler(this.btnAdjustHatchLoadPositionDecrease_Click);
            // 
            // btnAdjustHatchLoadPositionIncrease
            // 
            this.btnAdjustHatchLoadPositionIncrease.BackColor = System.Drawing.Color.CadetBlue;
            this.btnAdjustHatchLoadPositionIncrease.BackColorControl = null;
            this.btnAdjustHatchLoadPositionIncrease.Blink = 0;
            this.btnAdjustHatchLoadPositionIncrease.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnAdjustHatchLoadPositionIncrease.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.btnAdjustHatchLoadPositionIncrease.LastControl = null;
            this.btnAdjustHatchLoadPositionIncrease.Location = new System.Drawing.Point(32, 64);
            this.btnAdjustHatchLoadPositionIncrease.MultipleLines = false;
            this.btnAdjustHatchLoadPositionIncrease.Name = "btnAdjustHatchLoadPositionIncrease";
            this.btnAdjustHatchLoadPositionIncrease.NextControl = null;
            this.btnAdjustHatchLoadPositionIncrease.NormalImage = null;
            this.btnAdjustHatchLoadPositionIncrease.PressedImage = null;
            this.btnAdjustHatchLoadPositionIncrease.RepeatKey = false;
            this.btnAdjustHatchLoadPositionIncrease.Size = new System.Drawing.Size(56, 24);
            this.btnAdjustHatchLoadPositionIncrease.TabIndex = 1;
            this.btnAdjustHatchLoadPositionIncrease.Text = "+";
            this.btnAdjustHatchLoadPositionIncrease.Transparent = false;
            this.btnAdjustHatchLoadPositionIncrease.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnAdjustHatchLoadPositionIncrease.Click += new System.EventHandler(this.btnAdjustHatchLoadPositionIncrease_Click);
            // 
            // btnResetHatchLoadPosition
            // 
            this.btnResetHatchLoadPosition.BackColor = System.Drawing.Color.CadetBlue;
            this.btnResetHatchLoadPosition.BackColorControl = null;
            this.btnResetHatchLoadPosition.Blink = 0;
            this.btnResetHatchLoadPosition.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnResetHatchLoadPosition.Font = new System.Drawing.Font("Arial", 10F);
            this.btnResetHatchLoadPosition.LastControl = null;
            this.btnResetHatchLoadPosition.Location = new System.Drawing.Point(104, 48);
            this.btnResetHatchLoadPosition.MultipleLines = false;
            this.btnResetHatchLoadPosition.Name = "btnResetHatchLoadPosition";
            this.btnResetHatchLoadPosition.NextControl = null;
            this.btnResetHatchLoadPosition.NormalImage = null;
            this.btnResetHatchLoadPosition.PressedImage = null;
            this.btnResetHatchLoadPosition.RepeatKey = false;
            this.btnResetHatchLoadPosition.Size = new System.Drawing.Size(56, 24);
            this.btnResetHatchLoadPosition.TabIndex = 2;
            this.btnResetHatchLoadPosition.Text = "0.0 mm";
            this.btnResetHatchLoadPosition.Transparent = false;
            this.btnResetHatchLoadPosition.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnResetHatchLoadPosition.Click += new System.EventHandler(this.btnResetHatchLoadPosition_Click);
            // 
            // label49
            // 
            this.label49.Font = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold);
            this.label49.Location = new System.Drawing.Point(32, 8);
            this.label49.Name = "label49";
            this.label49.Size = new System.Drawing.Size(100, 23);
            this.label49.TabIndex = 3;
            this.label49.Text = "Hatch";
            this.label49.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label48
            // 
            this.label48.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.label48.Location = new System.Drawing.Point(8, 8);
            this.label48.Name = "label48";
            this.label48.Size = new System.Drawing.Size(240, 24);
            this.label48.TabIndex = 19;
            this.label48.Text = "12. Adjust Load Positions";
            // 
            // panelAdjustSyringes
            // 
            this.panelAdjustSyringes.BackColor = System.Drawing.Color.Moccasin;
            this.panelAdjustSyringes.Controls.Add(this.btnAdjustSyringes);
            this.panelAdjustSyringes.Controls.Add(this.lblAdjustSyringes);
            this.panelAdjustSyringes.Location = new System.Drawing.Point(8, 8);
            this.panelAdjustSyringes.Name = "panelAdjustSyringes";
            this.panelAdjustSyringes.Size = new System.Drawing.Size(168, 160);
            this.panelAdjustSyringes.TabIndex = 1;
            // 
            // btnAdjustSyringes
            // 
            this.btnAdjustSyringes.BackColor = System.Drawing.Color.CadetBlue;
            this.btnAdjustSyringes.BackColorControl = null;
            this.btnAdjustSyringes.Blink = 0;
            this.btnAdjustSyringes.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnAdjustSyringes.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.btnAdjustSyringes.LastControl = null;
            this.btnAdjustSyringes.Location = new System.Drawing.Point(24, 80);
            this.btnAdjustSyringes.MultipleLines = false;
            this.btnAdjustSyringes.Name = "btnAdjustSyringes";
            this.btnAdjustSyringes.NextControl = null;
            this.btnAdjustSyringes.NormalImage = null;
            this.btnAdjustSyringes.PressedImage = null;
            this.btnAdjustSyringes.RepeatKey = false;
            this.btnAdjustSyringes.Size = new System.Drawing.Size(120, 32);
            this.btnAdjustSyringes.TabIndex = 0;
            this.btnAdjustSyringes.Text = "Start";
            this.btnAdjustSyringes.Transparent = false;
            this.btnAdjustSyringes.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnAdjustSyringes.Click += new System.EventHandler(this.btnAdjustSyringes_Click);
            // 
            // lblAdjustSyringes
            // 
            this.lblAdjustSyringes.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lblAdjustSyringes.Location = new System.Drawing.Point(8, 8);
            this.lblAdjustSyringes.Name = "lblAdjustSyringes";
            this.lblAdjustSyringes.Size = new System.Drawing.Size(152, 56);
            this.lblAdjustSyringes.TabIndex = 1;
            this.lblAdjustSyringes.Text = "9. Adjust Syringes";
            // 
            // panelAdjustLED
            // 
            this.panelAdjustLED.BackColor = System.Drawing.Color.Moccasin;
            this.panelAdjustLED.Controls.Add(this.panel13);
            this.panelAdjustLED.Controls.Add(this.label43);
            this.panelAdjustLED.Location = new System.Drawing.Point(185, 8);
            this.panelAdjustLED.Name = "panelAdjustLED";
            this.panelAdjustLED.Size = new System.Drawing.Size(360, 160);
            this.panelAdjustLED.TabIndex = 2;
            // 
            // panel13
            // 
            this.panel13.BackColor = System.Drawing.SystemColors.Info;
            this.panel13.Controls.Add(this.transparentPanel1);
            this.panel13.Controls.Add(this.lblMilliVolt);
            this.panel13.Controls.Add(this.rbtnVIS);
            this.panel13.Controls.Add(this.rbtnUV);
            this.panel13.Controls.Add(this.progbarDetectorLevelZoomIn);
            this.panel13.Controls.Add(this.label39);
            this.panel13.Controls.Add(this.label40);
            this.panel13.Controls.Add(this.label41);
            this.panel13.Controls.Add(this.progbarDetectorLevel);
            this.panel13.Controls.Add(this.label42);
            this.panel13.Controls.Add(this.btnDetectorModuleTest);
            this.panel13.Location = new System.Drawing.Point(8, 32);
            this.panel13.Name = "panel13";
            this.panel13.Size = new System.Drawing.Size(344, 112);
            this.panel13.TabIndex = 0;
            // 
            // transparentPanel1
            // 
            this.transparentPanel1.Frame = MILEDEX.WinCEControls.FrameType.Box;
            this.transparentPanel1.Framed = true;
            this.transparentPanel1.Location = new System.Drawing.Point(119, 90);
            this.transparentPanel1.Name = "transparentPanel1";
            this.transparentPanel1.PenColor = System.Drawing.Color.Black;
            this.transparentPanel1.Size = new System.Drawing.Size(2, 10);
            this.transparentPanel1.TabIndex = 0;
            this.transparentPanel1.Transparent = false;
            // 
            // lblMilliVolt
            // 
            this.lblMilliVolt.Location = new System.Drawing.Point(232, 88);
            this.lblMilliVolt.Name = "lblMilliVolt";
            this.lblMilliVolt.Size = new System.Drawing.Size(80, 20);
            this.lblMilliVolt.TabIndex = 1;
            this.lblMilliVolt.Text = "     mV";
            // 
            // rbtnVIS
            // 
            this.rbtnVIS.Checked = true;
            this.rbtnVIS.ForeColor = System.Drawing.SystemColors.ControlText;
            this.rbtnVIS.Location = new System.Drawing.Point(184, 8);
            this.rbtnVIS.Name = "rbtnVIS";
            this.rbtnVIS.PenColor = System.Drawing.SystemColors.ControlText;
            this.rbtnVIS.Silent = false;
            this.rbtnVIS.Size = new System.Drawing.Size(56, 24);
            this.rbtnVIS.TabIndex = 2;
            this.rbtnVIS.TabStop = true;
            this.rbtnVIS.Text = "VIS";
            // 
            // rbtnUV
            // 
            this.rbtnUV.ForeColor = System.Drawing.SystemColors.ControlText;
            this.rbtnUV.Location = new System.Drawing.Point(272, 8);
            this.rbtnUV.Name = "rbtnUV";
            this.rbtnUV.PenColor = System.Drawing.SystemColors.ControlText;
            this.rbtnUV.Silent = false;
            this.rbtnUV.Size = new System.Drawing.Size(56, 24);
            this.rbtnUV.TabIndex = 3;
            this.rbtnUV.Text = "UV";
            // 
            // progbarDetectorLevelZoomIn
            // 
            this.progbarDetectorLevelZoomIn.Location = new System.Drawing.Point(36, 80);
            this.progbarDetectorLevelZoomIn.Maximum = 2200;
            this.progbarDetectorLevelZoomIn.Minimum = 1800;
            this.progbarDetectorLevelZoomIn.Name = "progbarDetectorLevelZoomIn";
            this.progbarDetectorLevelZoomIn.Size = new System.Drawing.Size(167, 8);
            this.progbarDetectorLevelZoomIn.TabIndex = 4;
            this.progbarDetectorLevelZoomIn.Value = 1800;
            // 
            // label39
            // 
            this.label39.Location = new System.Drawing.Point(160, 40);
            this.label39.Name = "label39";
            this.label39.Size = new System.Drawing.Size(24, 20);
            this.label39.TabIndex = 5;
            this.label39.Text = "3";
            // 
            // label40
            // 
            this.label40.Location = new System.Drawing.Point(296, 40);
            this.label40.Name = "label40";
            this.label40.Size = new System.Drawing.Size(24, 20);
            this.label40.TabIndex = 6;
            this.label40.Text = "6";
            // 
            // label41
            // 
            this.label41.Location = new System.Drawing.Point(24, 40);
            this.label41.Name = "label41";
            this.label41.Size = new System.Drawing.Size(16, 20);
            this.label41.TabIndex = 7;
            this.label41.Text = "0";
            // 
            // progbarDetectorLevel
            // 
            this.progbarDetectorLevel.Location = new System.Drawing.Point(24, 64);
            this.progbarDetectorLevel.Maximum = 6000;
            this.progbarDetectorLevel.Name = "progbarDetectorLevel";
            this.progbarDetectorLevel.Size = new System.Drawing.Size(288, 8);
            this.progbarDetectorLevel.TabIndex = 8;
            // 
            // label42
            // 
            this.label42.Location = new System.Drawing.Point(16, 8);
            this.label42.Name = "label42";
            this.label42.Size = new System.Drawing.Size(72, 20);
            this.label42.TabIndex = 9;
            this.label42.Text = "Detector";
            // 
            // btnDetectorModuleTest
            // 
            this.btnDetectorModuleTest.BackColor = System.Drawing.Color.CadetBlue;
            this.btnDetectorModuleTest.BackColorControl = null;
            this.btnDetectorModuleTest.Blink = 0;
            this.btnDetectorModuleTest.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnDetectorModuleTest.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.btnDetectorModuleTest.LastControl = null;
            this.btnDetectorModuleTest.Location = new System.Drawing.Point(104, 8);
            this.btnDetectorModuleTest.MultipleLines = false;
            this.btnDetectorModuleTest.Name = "btnDetectorModuleTest";
            this.btnDetectorModuleTest.NextControl = null;
            this.btnDetectorModuleTest.NormalImage = null;
            this.btnDetectorModuleTest.PressedImage = null;
            this.btnDetectorModuleTest.RepeatKey = false;
            this.btnDetectorModuleTest.Size = new System.Drawing.Size(72, 24);
            this.btnDetectorModuleTest.TabIndex = 10;
            this.btnDetectorModuleTest.Text = "Start";
            this.btnDetectorModuleTest.Transparent = false;
            this.btnDetectorModuleTest.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnDetectorModuleTest.Click += new System.EventHandler(this.btnDetectorModuleTest_Click);
            // 
            // label43
            // 
            this.label43.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.label43.Location = new System.Drawing.Point(8, 8);
            this.label43.Name = "label43";
            this.label43.Size = new System.Drawing.Size(296, 20);
            this.label43.TabIndex = 1;
            this.label43.Text = "10. Adjust the LED light levels";
            // 
            // panelFindCenterVolume
            // 
            this.panelFindCenterVolume.BackColor = System.Drawing.Color.Moccasin;
            this.panelFindCenterVolume.Controls.Add(this.chkValidateCenterVolume);
            this.panelFindCenterVolume.Controls.Add(this.lblFoundCenterVolume);
            this.panelFindCenterVolume.Controls.Add(this.label37);
            this.panelFindCenterVolume.Controls.Add(this._btnSetupTests);
            this.panelFindCenterVolume.Location = new System.Drawing.Point(553, 8);
            this.panelFindCenterVolume.Name = "panelFindCenterVolume";
            this.panelFindCenterVolume.Size = new System.Drawing.Size(223, 160);
            this.panelFindCenterVolume.TabIndex = 3;
            // 
            // chkValidateCenterVolume
            // 
            this.chkValidateCenterVolume.Checked = true;
            this.chkValidateCenterVolume.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkValidateCenterVolume.Location = new System.Drawing.Point(8, 120);
            this.chkValidateCenterVolume.Name = "chkValidateCenterVolume";
            this.chkValidateCenterVolume.Size = new System.Drawing.Size(208, 24);
            this.chkValidateCenterVolume.TabIndex = 0;
            this.chkValidateCenterVolume.Text = "Validate Center Volume";
            // 
            // lblFoundCenterVolume
            // 
            this.lblFoundCenterVolume.Location = new System.Drawing.Point(8, 48);
            this.lblFoundCenterVolume.Name = "lblFoundCenterVolume";
            this.lblFoundCenterVolume.Size = new System.Drawing.Size(200, 32);
            this.lblFoundCenterVolume.TabIndex = 1;
            this.lblFoundCenterVolume.Text = "--- uL";
            // 
            // label37
            // 
            this.label37.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.label37.Location = new System.Drawing.Point(8, 8);
            this.label37.Name = "label37";
            this.label37.Size = new System.Drawing.Size(208, 40);
            this.label37.TabIndex = 2;
            this.label37.Text = "11. Find the center volume for the machine";
            // 
            // _btnSetupTests
            // 
            this._btnSetupTests.BackColor = System.Drawing.Color.CadetBlue;
            this._btnSetupTests.BackColorControl = null;
            this._btnSetupTests.Blink = 0;
            this._btnSetupTests.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this._btnSetupTests.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this._btnSetupTests.LastControl = null;
            this._btnSetupTests.Location = new System.Drawing.Point(8, 88);
            this._btnSetupTests.MultipleLines = false;
            this._btnSetupTests.Name = "_btnSetupTests";
            this._btnSetupTests.NextControl = null;
            this._btnSetupTests.NormalImage = null;
            this._btnSetupTests.PressedImage = null;
            this._btnSetupTests.RepeatKey = false;
            this._btnSetupTests.Size = new System.Drawing.Size(200, 32);
            this._btnSetupTests.TabIndex = 3;
            this._btnSetupTests.Text = "Find Center Volume";
            this._btnSetupTests.Transparent = false;
            this._btnSetupTests.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this._btnSetupTests.Click += new System.EventHandler(this._btnSetupTests_Click);
            // 
            // FormStep3
            // 
            this.BackColor = System.Drawing.Color.DarkGray;
            this.ClientSize = new System.Drawing.Size(800, 536);
            this.ControlBox = false;
            this.Controls.Add(this.panelAdjustLoadPositions);
            this.Controls.Add(this.panelAdjustSyringes);
            this.Controls.Add(this.panelAdjustLED);
            this.Controls.Add(this.panelFindCenterVolume);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormStep3";
            this.Text = "FormStep3";
            this.Load += new System.EventHandler(this.FormStep3_Load);
            this.LocationChanged += new System.EventHandler(this.FormStep3_LocationChanged);
            this.panelAdjustLoadPositions.ResumeLayout(false);
            this.panel18.ResumeLayout(false);
            this.panel17.ResumeLayout(false);
            this.panelAdjustSyringes.ResumeLayout(false);
            this.panelAdjustLED.ResumeLayout(false);
            this.panel13.ResumeLayout(false);
            this.panelFindCenterVolume.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void UpdateEnabledServiceGroups()
        {
            // Only slot 1 of the service-group flags is applied here, and only to the
            // load-position panel; disabling the panel also disables every control inside it.
            panelAdjustLoadPositions.Enabled = theModel.enabledServiceGroups[1];
        }

        /// <summary>
        /// Offsets are shown relative to the database defaults: the difference in microsteps is
        /// truncated to int before scaling, so fractions of a step are dropped.
        /// </summary>
        private void UpdateCurrentOffsets()
        {
            lblCurrentHatchLoadOffset_Reagent.Visible = true;
            lblCurrentHatchLoadOffset_Vial.Visible = true;
            lblCurrentReagentLoadOffset.Visible = true;
            lblCurrentVialLoadOffset.Visible = true;

            // Positions whose names are not ReagentLoad or VialLoad are ignored; a name that never
            // appears leaves its label showing the previous or designer text.
            XYZPositionInfo[] positions = theIViewController.GetXYZPositions();
            string name;
            foreach (XYZPositionInfo position in positions)
            {
                name = position.Name;
                switch (name)
                {
                    case "ReagentLoad":
                        lblCurrentReagentLoadOffset.Text = string.Format("Current: {0:f1}°",
                            ((int)(position.ReaPosition - theModel.DEFAULT_REAGENT_LOAD_POSITION_IN_DB) * theModel.DEGREES_PER_uSTEP));
                        // The hatch factor 0.000390625 is 1/2560, so a hatch difference of 2560
                        // steps shows as "Current: 1.0 mm" and -5120 as "Current: -2.0 mm".
                        lblCurrentHatchLoadOffset_Reagent.Text = string.Format("Current: {0:f1} mm",
                            ((int)(position.HatchPosition - theModel.DEFAULT_HATCH_OPEN_POSITION_IN_DB) * 0.000390625));
                        break;

                    case "VialLoad":
                        switch (theModel.theHardware.MachineVersion)
                        {
                            // On RENNODEX the vial load offset comes from HatchPosition, not
                            // ReaPosition. The vial hatch label keeps its previous text.
                            case MachineHardwareEnum.RENNODEX:
                                lblCurrentVialLoadOffset.Text = string.Format("Current: {0:f1}°",
                                    ((int)(position.HatchPosition - theModel.DEFAULT_VIAL_LOAD_POSITION_IN_DB) * theModel.DEGREES_PER_uSTEP));
                                break;

                            // FORSCUS and FORSCUS_w_extended_x set both vial labels. Other machine versions
                            // leave the vial labels unchanged.
                            case MachineHardwareEnum.FORSCUS:
                            case MachineHardwareEnum.FORSCUS_w_extended_x:
                                lblCurrentVialLoadOffset.Text = string.Format("Current: {0:f1}°",
                                    ((int)(position.ReaPosition - theModel.DEFAULT_VIAL_LOAD_POSITION_IN_DB) * theModel.DEGREES_PER_uSTEP));
                                lblCurrentHatchLoadOffset_Vial.Text = string.Format("Current: {0:f1} mm",
                                    ((int)(position.HatchPosition - theModel.DEFAULT_HATCH_OPEN_POSITION_IN_DB) * 0.000390625));
                                break;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// The button text is the state: "Stop" means an adjustment is in progress. If the
        /// controller call returns false, the text stays the same, so the next click retries the
        /// same action.
        /// </summary>
        private void ReplaceSyringes_Step_AdjustOnly()
        {
            // The button is disabled while the controller call runs and re-enabled afterwards.
            btnAdjustSyringes.Enabled = false;
            if (btnAdjustSyringes.Text == "Stop")
            {
                if (theIViewController.ReplaceSyringes(true, true))
                {
                    btnAdjustSyringes.Text = "Start";
                }
            }
            else if (theIViewController.ReplaceSyringes(false, true))
            {
                // Set only after the controller accepts the start, so the model records
                // adjust-only mode just for a started run.
                theModel.adjustSyringesOnly = true;
                btnAdjustSyringes.Text = "Stop";
            }
            btnAdjustSyringes.Enabled = true;
        }

        /// <summary>
        /// TIP_VOLUME is stored in tenths, so "1234" displays as 123.4 µl. Any exception, including
        /// a null or non-numeric parameter, falls back to the "unknown" text.
        /// </summary>
        private void Initialize()
		{
			string strCenterVolumeInDB;
			// Read from the center volume from the machine
			try
			{
				strCenterVolumeInDB = string.Format("Center Volume (in DB) = {0:F1} µl", 
					Int32.Parse(theIViewController.GetMachineParameter(MachineParameter.TIP_VOLUME)) / 10.0);
			}
			catch (Exception)
			{				
				strCenterVolumeInDB = "Center volume unknown";
			}
			lblFoundCenterVolume.Text = strCenterVolumeInDB;
		}

        /// <summary>
        ///  Syringes.
        /// </summary>
        private void btnAdjustSyringes_Click(object sender, System.EventArgs e)
        {
            // Running work is aborted before the syringe step starts or stops. The panel is marked
            // Silver on every click, whatever the controller returned.
            theIViewController.AbortRunningWorkPackages();
            ReplaceSyringes_Step_AdjustOnly();
            panelAdjustSyringes.BackColor = Color.Silver;
        }

        /// <summary>
        ///  Detector.
        /// </summary>
        private void btnDetectorModuleTest_Click(object sender, System.EventArgs e)
        {
            if (theDetectorModuleTest == null)
            {
                theIViewController.AbortRunningWorkPackages();
                // Both radio buttons are locked while the test runs, so the channel cannot change
                // mid-test. The VIS choice is passed as the test's Visible value.
                theDetectorModuleTest = new DetectorModuleTest(theIViewController);
                rbtnUV.Enabled = false;
                rbtnVIS.Enabled = false;
                theDetectorModuleTest.Visible = rbtnVIS.Checked;
                theDetectorModuleTest.Active = true;
                btnDetectorModuleTest.Text = "Stop";
                // Each channel is flagged as performed when its test starts; the panel turns
                // Silver once both VIS and UV have been started at least once.
                if (rbtnVIS.Checked)
                {
                    theModel.VISperformed = true;
                }
                else
                {
                    theModel.UVperformed = true;
                }
                if (theModel.UVperformed && theModel.VISperformed)
                {
                    panelAdjustLED.BackColor = Color.Silver;
                }
            }
            else
            {
                // Stopping deactivates and drops the test, then resets both bars to their minimums
                // (0 and 1800) and clears the millivolt text.
                theDetectorModuleTest.Active = false;
                theDetectorModuleTest = null;
                rbtnUV.Enabled = true;
                rbtnVIS.Enabled = true;
                btnDetectorModuleTest.Text = "Start";
                progbarDetectorLevel.Value = progbarDetectorLevel.Minimum;
                progbarDetectorLevelZoomIn.Value = progbarDetectorLevelZoomIn.Minimum;
                lblMilliVolt.Text = "";
            }
        }

        /// <summary>
        /// Initiate the system tests.
        /// </summary>
        private void _btnSetupTests_Click(object sender, System.EventArgs e)
        {
            theIViewController.AbortRunningWorkPackages();
            // The checkbox decides whether the setup tests also validate the center volume. The
            // panel is marked Silver as soon as the tests are launched.
            theIViewController.RunSetupTests(chkValidateCenterVolume.Checked);
            FormTimedMessage.DisplayInfo("Measuring offset and center volume", 5000);
            panelFindCenterVolume.BackColor = Color.Silver;
        }

        /// <summary>
        /// Start: Adjust Load Position
        /// </summary>
        private void btnAdjustVialReagentDoorsStart_Click(object sender, System.EventArgs e)
        {
            theIViewController.AbortRunningWorkPackages();

            // If the controller refuses to enter adjust mode, the form stays unchanged. The
            // reagent/vial choice made here must still be selected when Stop is pressed, which is
            // why the radio buttons are locked below.
            if (!theIViewController.DoorOpenPositionsAdjust(rbtnAdjustReagentLoad.Checked, true))
                return;

            rbtnAdjustReagentLoad.Enabled = false;
            rbtnAdjustVialLoad.Enabled = false;
            btnAdjustVialReagentDoorsStart.Enabled = false;
            // Only Stop is enabled during adjustment; reset and test stay unavailable until Stop
            // succeeds. Apply is not enabled here.
            btnAdjustVialReagentDoorsMeasure.Enabled = true;
            btnResetReagentVialLoadPosition.Enabled = false;
            btnResetHatchLoadPosition.Enabled = false;
            btnTestLoadPositions.Enabled = false;
        }

        /// <summary>
        /// Stop: Adjust Load Position
        /// </summary>
        private void btnAdjustVialReagentDoorsMeasure_Click(object sender, System.EventArgs e)
        {
            // The same reagent/vial flag as in Start is sent with false to leave adjust mode; on
            // failure the controls stay locked.
            if (!theIViewController.DoorOpenPositionsAdjust(rbtnAdjustReagentLoad.Checked, false))
                return;

            rbtnAdjustReagentLoad.Enabled = true;
            rbtnAdjustVialLoad.Enabled = true;
            btnAdjustVialReagentDoorsStart.Enabled = true;
            btnAdjustVialReagentDoorsMeasure.Enabled = false;
            lblAdjustLoadPositions.Visible = false;
            btnResetReagentVialLoadPosition.Enabled = true;
            btnResetHatchLoadPosition.Enabled = true;
            btnTestLoadPositions.Enabled = true;
        }

        /// <summary>
        /// Test: Adjust Load Position
        /// </summary>
        private void btnTestLoadPositions_Click(object sender, System.EventArgs e)
        {
            // open rack
            if (!theIViewController.RackHolderIsEjected(RackModule.Reagent))
            {
                // The open step is skipped when the controller reports the reagent rack holder as
                // ejected, whichever rack is selected.
                if (rbtnAdjustReagentLoad.Checked)
                    theIViewController.OpenReagentRack();
                else
                    theIViewController.OpenVialRack();
            }

            // Blocks the UI thread for five seconds between opening and closing, so the form does
            // not respond during that time.
            Thread.Sleep(5000);

            // A reagent rack close needs the rack code currently entered on the model; a vial rack
            // close takes none.
            if (rbtnAdjustReagentLoad.Checked)
                theIViewController.CloseReagentRack(theModel.CurrentlyEnteredRackCode);
            else
                theIViewController.CloseVialRack();
        }

        private void FormStep3_Load(object sender, System.EventArgs e)
        {
            // The center volume is read first, then the enable state is applied, then the current
            // offsets are drawn from live positions.
            Initialize();
            UpdateEnabledServiceGroups();
            UpdateCurrentOffsets();
        }

        private void btnResetReagentVialLoadPosition_Click(object sender, System.EventArgs e)
        {
            // A reset writes the database default as the proposed position, moves the motor there,
            // hides the proposed label and disables Apply, since there is no offset to apply.
            if (rbtnAdjustReagentLoad.Checked)
            {
                theModel._proposedReagentLoadPosition = (int)theModel.DEFAULT_REAGENT_LOAD_POSITION_IN_DB;
                theIViewController.SetStepperMotorPosition(StepperMotorPosition.ReagentLoad, theModel._proposedReagentLoadPosition);
                lblProposedReagentLoadOffset.Visible = false;
            }
            else
            {
                theModel._proposedVialLoadPosition = (int)theModel.DEFAULT_VIAL_LOAD_POSITION_IN_DB;
                theIViewController.SetStepperMotorPosition(StepperMotorPosition.VialLoad, theModel._proposedVialLoadPosition);
                lblProposedVialLoadOffset.Visible = false;
            }
            btnAdjustVialReagentDoorsApply.Enabled = false;
        }

        private void btnAdjustReagentVialLoadPositionDecrease_Click(object sender, System.EventArgs e)
        {
            // Decrease sends a negative model gear step and Increase a positive one; the first
            // argument true is the one used by the reagent/vial buttons.
            theIViewController.MoveHolderPosition(true, -theModel.XZGearStep);
        }

        private void btnAdjustReagentVialLoadPositionIncrease_Click(object sender, System.EventArgs e)
        {
            theIViewController.MoveHolderPosition(true, theModel.XZGearStep);
        }

        private void btnResetHatchLoadPosition_Click(object sender, System.EventArgs e)
        {
            // Mirrors the reagent/vial reset for the hatch motor, using the hatch default for
            // whichever load type is selected.
            if (rbtnAdjustReagentLoad.Checked)
            {
                theModel._proposedHatchOpenPosition_Reagent = (int)theModel.DEFAULT_HATCH_OPEN_POSITION_IN_DB;
                theIViewController.SetStepperMotorPosition(StepperMotorPosition.ReagentLoadHatch, theModel._proposedHatchOpenPosition_Reagent);
                lblProposedHatchLoadOffset_Reagent.Visible = false;
            }
            else
            {
                theModel._proposedHatchOpenPosition_Vial = (int)theModel.DEFAULT_HATCH_OPEN_POSITION_IN_DB;
                theIViewController.SetStepperMotorPosition(StepperMotorPosition.VialLoadHatch, theModel._proposedHatchOpenPosition_Vial);
                lblProposedHatchLoadOffset_Vial.Visible = false;
            }
            btnAdjustVialReagentDoorsApply.Enabled = false;
        }

        private void btnAdjustHatchLoadPositionDecrease_Click(object sender, System.EventArgs e)
        {
            // Hatch moves are fixed at 2560 steps, which is 1.0 mm by the factor used in
            // UpdateCurrentOffsets. Decrease sends +2560 and Increase sends -2560.
            theIViewController.MoveHolderPosition(false, 2560);
        }

        private void btnAdjustHatchLoadPositionIncrease_Click(object sender, System.EventArgs e)
        {
            theIViewController.MoveHolderPosition(false, -2560);
        }

        private void FormStep3_LocationChanged(object sender, System.EventArgs e)
        {
            // Pins the form at (0, 32). Assigning Location raises this event again, but the
            // position then matches, so the check ends the cycle.
            Point pt = new Point(0, 32);
            if (Location != pt)
            {
                Location = pt;
            }
        }

    }
}
