/*
 * Runs a manual aspirate and dispense test sequence through the calling form's syringe and probe
 * methods. The operator steps through it with message boxes, and a label keeps a running total in
 * tenths of µL. Initialize homes the axes and syringes, shows Start and Extra Flush, then flushes.
 * Start runs part 1 (air gap, sample+reagent from the chosen source, center volume), an optional
 * adjust loop, then part 2. Part 2 draws and returns sample+reagent, then dispenses
 * totalCenterVolume and flushes. Form1.useRedAlert is off from construction until the form closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using MILEDEX.WinCEControls;

namespace RennodexTest
{
	/// <summary>
	/// Summary description for frmDevelopment.
	/// </summary>
	public class frmDevelopment : System.Windows.Forms.Form
	{
		/// <summary>
		/// Receives every Aspirate, Dispense, Flush, GoToWashBin and GoToCalibrator call this form
		/// makes.
		/// </summary>
		private Form1 theCallingForm;
		/// <summary>
		/// Running tally in tenths of µL; negative amounts are added through an unsigned cast, so
		/// they wrap around and subtract.
		/// </summary>
		private uint totalVolume;
		/// <summary>
		/// Amount dispensed at the end of part 2, copied from numBoxCenterVolume when a run starts,
		/// so the 900 here is overwritten before use.
		/// </summary>
		private uint totalCenterVolume = 900;
		/// <summary>
		/// Holds Adjust in its wait loop until Continue or closing clears it.
		/// </summary>
		private bool StayInAdjust = true;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label1;
		private MILEDEX.WinCEControls.SIPNumericBox numBoxLowRamp;
		private MILEDEX.WinCEControls.SIPNumericBox numBoxLowSpeed;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private MILEDEX.WinCEControls.SIPNumericBox numBoxNormalRamp;
		private MILEDEX.WinCEControls.SIPNumericBox numBoxNormalSpeed;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btnStart;
		private System.Windows.Forms.Button btnExtraFlush;
		private System.Windows.Forms.Label label7;
		private MILEDEX.WinCEControls.SIPNumericBox numBoxCenterVolume;
		private System.Windows.Forms.Label label6;
		private MILEDEX.WinCEControls.SIPNumericBox numBoxSampleReagentVolume;
		private System.Windows.Forms.Label label5;
		private MILEDEX.WinCEControls.SIPNumericBox numBoxAirGap;
		private System.Windows.Forms.Button btnDoAllHome;
		private System.Windows.Forms.Button btnAspirate;
		private System.Windows.Forms.Button btnDispense;
		private System.Windows.Forms.CheckBox cboxAllowAdjustment;
		private System.Windows.Forms.Button btnContinue;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.RadioButton rbtnFromWashBin;
		private System.Windows.Forms.RadioButton rbtnFromCalibrator;
		private System.Windows.Forms.Label lblTotalVolume;

		/// <summary>
		/// Turns Form1.useRedAlert off; frmDevelopment_Closing turns it back on.
		/// </summary>
		public frmDevelopment(Form1 aCallingForm)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			theCallingForm = aCallingForm;
			Form1.useRedAlert = false;
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			this.panel1 = new System.Windows.Forms.Panel();
			this.label7 = new System.Windows.Forms.Label();
			this.numBoxCenterVolume = new MILEDEX.WinCEControls.SIPNumericBox();
			this.label6 = new System.Windows.Forms.Label();
			this.numBoxSampleReagentVolume = new MILEDEX.WinCEControls.SIPNumericBox();
			this.label5 = new System.Windows.Forms.Label();
			this.numBoxAirGap = new MILEDEX.WinCEControls.SIPNumericBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.numBoxNormalRamp = new MILEDEX.WinCEControls.SIPNumericBox();
			this.numBoxNormalSpeed = new MILEDEX.WinCEControls.SIPNumericBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.numBoxLowRamp = new MILEDEX.WinCEControls.SIPNumericBox();
			this.numBoxLowSpeed = new MILEDEX.WinCEControls.SIPNumericBox();
			this.btnStart = new System.Windows.Forms.Button();
			this.btnExtraFlush = new System.Windows.Forms.Button();
			this.btnDoAllHome = new System.Windows.Forms.Button();
			this.btnAspirate = new System.Windows.Forms.Button();
			this.btnDispense = new System.Windows.Forms.Button();
			this.cboxAllowAdjustment = new System.Windows.Forms.CheckBox();
			this.btnContinue = new System.Windows.Forms.Button();
			this.panel2 = new System.Windows.Forms.Panel();
			this.rbtnFromCalibrator = new System.Windows.Forms.RadioButton();
			this.rbtnFromWashBin = new System.Windows.Forms.RadioButton();
			this.lblTotalVolume = new System.Windows.Forms.Label();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.label7);
			this.panel1.Controls.Add(this.numBoxCenterVolume);
			this.panel1.Controls.Add(this.label6);
			this.panel1.Controls.Add(this.numBoxSampleReagentVolume);
			this.panel1.Controls.Add(this.label5);
			this.panel1.Controls.Add(this.numBoxAirGap);
			this.panel1.Controls.Add(this.label3);
			this.panel1.Controls.Add(this.label4);
			this.panel1.Controls.Add(this.numBoxNormalRamp);
			this.panel1.Controls.Add(this.numBoxNormalSpeed);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.numBoxLowRamp);
			this.panel1.Controls.Add(this.numBoxLowSpeed);
			this.panel1.Location = new System.Drawing.Point(35, 27);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(738, 218);
			this.panel1.TabIndex = 8;
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(568, 29);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(152, 26);
			this.label7.TabIndex = 0;
			this.label7.Text = "Center Volume (1/10 µL)";
			// 
			// numBoxCenterVolume
			// 
			this.numBoxCenterVolume.AcceptsTab = true;
			this.numBoxCenterVolume.DiacriticCharacters = false;
			this.numBoxCenterVolume.FolderProof = false;
			this.numBoxCenterVolume.GreekCharacters = false;
			this.numBoxCenterVolume.IntegerOnly = true;
			this.numBoxCenterVolume.LastControl = null;
			this.numBoxCenterVolume.Location = new System.Drawing.Point(568, 59);
			this.numBoxCenterVolume.Maximum = 1000;
			this.numBoxCenterVolume.Minimum = 800;
			this.numBoxCenterVolume.Name = "numBoxCenterVolume";
			this.numBoxCenterVolume.NextControl = null;
			this.numBoxCenterVolume.Numeric = false;
			this.numBoxCenterVolume.RollOver = false;
			this.numBoxCenterVolume.RussianCharacters = false;
			this.numBoxCenterVolume.Size = new System.Drawing.Size(128, 20);
			this.numBoxCenterVolume.TabIndex = 18;
			this.numBoxCenterVolume.Text = "840";
			this.numBoxCenterVolume.UpperCase = false;
			this.numBoxCenterVolume.Value = 840;
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(394, 120);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(232, 26);
			this.label6.TabIndex = 19;
			this.label6.Text = "Sample+Reagent (1/10 µL)";
			// 
			// numBoxSampleReagentVolume
			// 
			this.numBoxSampleReagentVolume.AcceptsTab = true;
			this.numBoxSampleReagentVolume.DiacriticCharacters = false;
			this.numBoxSampleReagentVolume.FolderProof = false;
			this.numBoxSampleReagentVolume.GreekCharacters = false;
			this.numBoxSampleReagentVolume.IntegerOnly = true;
			this.numBoxSampleReagentVolume.LastControl = null;
			this.numBoxSampleReagentVolume.Location = new System.Drawing.Point(394, 148);
			this.numBoxSampleReagentVolume.Maximum = 150;
			this.numBoxSampleReagentVolume.Minimum = 60;
			this.numBoxSampleReagentVolume.Name = "numBoxSampleReagentVolume";
			this.numBoxSampleReagentVolume.NextControl = null;
			this.numBoxSampleReagentVolume.Numeric = false;
			this.numBoxSampleReagentVolume.RollOver = false;
			this.numBoxSampleReagentVolume.RussianCharacters = false;
			this.numBoxSampleReagentVolume.Size = new System.Drawing.Size(128, 20);
			this.numBoxSampleReagentVolume.TabIndex = 15;
			this.numBoxSampleReagentVolume.Text = "150";
			this.numBoxSampleReagentVolume.UpperCase = false;
			this.numBoxSampleReagentVolume.Value = 150;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(394, 28);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(143, 26);
			this.label5.TabIndex = 20;
			this.label5.Text = "Air Gap (1/10 µL)";
			// 
			// numBoxAirGap
			// 
			this.numBoxAirGap.AcceptsTab = true;
			this.numBoxAirGap.DiacriticCharacters = false;
			this.numBoxAirGap.FolderProof = false;
			this.numBoxAirGap.GreekCharacters = false;
			this.numBoxAirGap.IntegerOnly = true;
			this.numBoxAirGap.LastControl = null;
			this.numBoxAirGap.Location = new System.Drawing.Point(394, 58);
			this.numBoxAirGap.Maximum = 30;
			this.numBoxAirGap.Minimum = 5;
			this.numBoxAirGap.Name = "numBoxAirGap";
			this.numBoxAirGap.NextControl = null;
			this.numBoxAirGap.Numeric = false;
			this.numBoxAirGap.RollOver = false;
			this.numBoxAirGap.RussianCharacters = false;
			this.numBoxAirGap.Size = new System.Drawing.Size(128, 20);
			this.numBoxAirGap.TabIndex = 11;
			this.numBoxAirGap.Text = "10";
			this.numBoxAirGap.UpperCase = false;
			this.numBoxAirGap.Value = 10;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(214, 120);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(128, 26);
			this.label3.TabIndex = 21;
			this.label3.Text = "Normal Ramp";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(29, 120);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(128, 26);
			this.label4.TabIndex = 22;
			this.label4.Text = "Normal Speed";
			// 
			// numBoxNormalRamp
			// 
			this.numBoxNormalRamp.AcceptsTab = true;
			this.numBoxNormalRamp.DiacriticCharacters = false;
			this.numBoxNormalRamp.FolderProof = false;
			this.numBoxNormalRamp.GreekCharacters = false;
			this.numBoxNormalRamp.IntegerOnly = true;
			this.numBoxNormalRamp.LastControl = null;
			this.numBoxNormalRamp.Location = new System.Drawing.Point(214, 148);
			this.numBoxNormalRamp.Maximum = 10000;
			this.numBoxNormalRamp.Minimum = 1000;
			this.numBoxNormalRamp.Name = "numBoxNormalRamp";
			this.numBoxNormalRamp.NextControl = null;
			this.numBoxNormalRamp.Numeric = false;
			this.numBoxNormalRamp.RollOver = false;
			this.numBoxNormalRamp.RussianCharacters = false;
			this.numBoxNormalRamp.Size = new System.Drawing.Size(128, 20);
			this.numBoxNormalRamp.TabIndex = 8;
			this.numBoxNormalRamp.Text = "8000";
			this.numBoxNormalRamp.UpperCase = false;
			this.numBoxNormalRamp.Value = 8000;
			// 
			// numBoxNormalSpeed
			// 
			this.numBoxNormalSpeed.AcceptsTab = true;
			this.numBoxNormalSpeed.DiacriticCharacters = false;
			this.numBoxNormalSpeed.FolderProof = false;
			this.numBoxNormalSpeed.GreekCharacters = false;
			this.numBoxNormalSpeed.IntegerOnly = true;
			this.numBoxNormalSpeed.LastControl = null;
			this.numBoxNormalSpeed.Location = new System.Drawing.Point(29, 150);
			this.numBoxNormalSpeed.Maximum = 1200;
			this.numBoxNormalSpeed.Minimum = 400;
			this.numBoxNormalSpeed.Name = "numBoxNormalSpeed";
			this.numBoxNormalSpeed.NextControl = null;
			this.numBoxNormalSpeed.Numeric = false;
			this.numBoxNormalSpeed.RollOver = false;
			this.numBoxNormalSpeed.RussianCharacters = false;
			this.numBoxNormalSpeed.Size = new System.Drawing.Size(128, 20);
			this.numBoxNormalSpeed.TabIndex = 7;
			this.numBoxNormalSpeed.Text = "1134";
			this.numBoxNormalSpeed.UpperCase = false;
			this.numBoxNormalSpeed.Value = 1134;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(214, 29);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(128, 26);
			this.label2.TabIndex = 23;
			this.label2.Text = "Low Ramp";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(29, 29);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(128, 26);
			this.label1.TabIndex = 24;
			this.label1.Text = "Low Speed";
			this.label1.ParentChanged += new System.EventHandler(this.label1_ParentChanged);
			// 
			// numBoxLowRamp
			// 
			this.numBoxLowRamp.AcceptsTab = true;
			this.numBoxLowRamp.DiacriticCharacters = false;
			this.numBoxLowRamp.FolderProof = false;
			this.numBoxLowRamp.GreekCharacters = false;
			this.numBoxLowRamp.IntegerOnly = true;
			this.numBoxLowRamp.LastControl = null;
			this.numBoxLowRamp.Location = new System.Drawing.Point(214, 58);
			this.numBoxLowRamp.Maximum = 10000;
			this.numBoxLowRamp.Minimum = 1000;
			this.numBoxLowRamp.Name = "numBoxLowRamp";
			this.numBoxLowRamp.NextControl = null;
			this.numBoxLowRamp.Numeric = false;
			this.numBoxLowRamp.RollOver = false;
			this.numBoxLowRamp.RussianCharacters = false;
			this.numBoxLowRamp.Size = new System.Drawing.Size(128, 20);
			this.numBoxLowRamp.TabIndex = 1;
			this.numBoxLowRamp.Text = "4000";
			this.numBoxLowRamp.UpperCase = false;
			this.numBoxLowRamp.Value = 4000;
			// 
			// numBoxLowSpeed
			// 
			this.numBoxLowSpeed.AcceptsTab = true;
			this.numBoxLowSpeed.DiacriticCharacters = false;
			this.numBoxLowSpeed.FolderProof = false;
			this.numBoxLowSpeed.GreekCharacters = false;
			this.numBoxLowSpeed.IntegerOnly = true;
			this.numBoxLowSpeed.LastControl = null;
			this.numBoxLowSpeed.Location = new System.Drawing.Point(29, 59);
			this.numBoxLowSpeed.Maximum = 1200;
			this.numBoxLowSpeed.Minimum = 400;
			this.numBoxLowSpeed.Name = "numBoxLowSpeed";
			this.numBoxLowSpeed.NextControl = null;
			this.numBoxLowSpeed.Numeric = false;
			this.numBoxLowSpeed.RollOver = false;
			this.numBoxLowSpeed.RussianCharacters = false;
			this.numBoxLowSpeed.Size = new System.Drawing.Size(128, 20);
			this.numBoxLowSpeed.TabIndex = 0;
			this.numBoxLowSpeed.Text = "567";
			this.numBoxLowSpeed.UpperCase = false;
			this.numBoxLowSpeed.Value = 567;
			// 
			// btnStart
			// 
			this.btnStart.Location = new System.Drawing.Point(35, 264);
			this.btnStart.Name = "btnStart";
			this.btnStart.Size = new System.Drawing.Size(515, 74);
			this.btnStart.TabIndex = 1;
			this.btnStart.Text = "Start Sequence";
			this.btnStart.Visible = false;
			this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
			// 
			// btnExtraFlush
			// 
			this.btnExtraFlush.Location = new System.Drawing.Point(172, 358);
			this.btnExtraFlush.Name = "btnExtraFlush";
			this.btnExtraFlush.Size = new System.Drawing.Size(100, 74);
			this.btnExtraFlush.TabIndex = 2;
			this.btnExtraFlush.Text = "Extra Flush";
			this.btnExtraFlush.Visible = false;
			this.btnExtraFlush.Click += new System.EventHandler(this.btnExtraFlush_Click);
			// 
			// btnDoAllHome
			// 
			this.btnDoAllHome.Location = new System.Drawing.Point(35, 358);
			this.btnDoAllHome.Name = "btnDoAllHome";
			this.btnDoAllHome.Size = new System.Drawing.Size(100, 74);
			this.btnDoAllHome.TabIndex = 3;
			this.btnDoAllHome.Text = "Initialize";
			this.btnDoAllHome.Click += new System.EventHandler(this.btnDoAllHome_Click);
			// 
			// btnAspirate
			// 
			this.btnAspirate.Location = new System.Drawing.Point(317, 410);
			this.btnAspirate.Name = "btnAspirate";
			this.btnAspirate.Size = new System.Drawing.Size(100, 74);
			this.btnAspirate.TabIndex = 4;
			this.btnAspirate.Text = "Asp 1 µL";
			this.btnAspirate.Visible = false;
			this.btnAspirate.Click += new System.EventHandler(this.btnAspirate_Click);
			// 
			// btnDispense
			// 
			this.btnDispense.Location = new System.Drawing.Point(449, 410);
			this.btnDispense.Name = "btnDispense";
			this.btnDispense.Size = new System.Drawing.Size(100, 74);
			this.btnDispense.TabIndex = 5;
			this.btnDispense.Text = "Dis 1 µL";
			this.btnDispense.Visible = false;
			this.btnDispense.Click += new System.EventHandler(this.btnDispense_Click);
			// 
			// cboxAllowAdjustment
			// 
			this.cboxAllowAdjustment.Location = new System.Drawing.Point(317, 358);
			this.cboxAllowAdjustment.Name = "cboxAllowAdjustment";
			this.cboxAllowAdjustment.Size = new System.Drawing.Size(189, 26);
			this.cboxAllowAdjustment.TabIndex = 6;
			this.cboxAllowAdjustment.Text = "Allow adjustment";
			// 
			// btnContinue
			// 
			this.btnContinue.Location = new System.Drawing.Point(579, 410);
			this.btnContinue.Name = "btnContinue";
			this.btnContinue.Size = new System.Drawing.Size(100, 74);
			this.btnContinue.TabIndex = 7;
			this.btnContinue.Text = "Continue";
			this.btnContinue.Visible = false;
			this.btnContinue.Click += new System.EventHandler(this.btnContinue_Click);
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.rbtnFromCalibrator);
			this.panel2.Controls.Add(this.rbtnFromWashBin);
			this.panel2.Location = new System.Drawing.Point(573, 260);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(200, 123);
			this.panel2.TabIndex = 1;
			// 
			// rbtnFromCalibrator
			// 
			this.rbtnFromCalibrator.Location = new System.Drawing.Point(28, 72);
			this.rbtnFromCalibrator.Name = "rbtnFromCalibrator";
			this.rbtnFromCalibrator.Size = new System.Drawing.Size(164, 26);
			this.rbtnFromCalibrator.TabIndex = 1;
			this.rbtnFromCalibrator.Text = "From Calibrator";
			// 
			// rbtnFromWashBin
			// 
			this.rbtnFromWashBin.Checked = true;
			this.rbtnFromWashBin.Location = new System.Drawing.Point(27, 20);
			this.rbtnFromWashBin.Name = "rbtnFromWashBin";
			this.rbtnFromWashBin.Size = new System.Drawing.Size(165, 26);
			this.rbtnFromWashBin.TabIndex = 0;
			this.rbtnFromWashBin.TabStop = true;
			this.rbtnFromWashBin.Text = "From wash bin";
			// 
			// lblTotalVolume
			// 
			this.lblTotalVolume.Location = new System.Drawing.Point(317, 506);
			this.lblTotalVolume.Name = "lblTotalVolume";
			this.lblTotalVolume.Size = new System.Drawing.Size(361, 26);
			this.lblTotalVolume.TabIndex = 0;
			this.lblTotalVolume.Text = "Total aspirated volume = 0 µL";
			// 
			// frmDevelopment
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(784, 561);
			this.Controls.Add(this.lblTotalVolume);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.btnContinue);
			this.Controls.Add(this.cboxAllowAdjustment);
			this.Controls.Add(this.btnDispense);
			this.Controls.Add(this.btnAspirate);
			this.Controls.Add(this.btnDoAllHome);
			this.Controls.Add(this.btnExtraFlush);
			this.Controls.Add(this.btnStart);
			this.Controls.Add(this.panel1);
			this.Menu = this.mainMenu1;
			this.Name = "frmDevelopment";
			this.Text = "Development Form";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmDevelopment_Closing);
			this.LocationChanged += new System.EventHandler(this.frmDevelopment_LocationChanged);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private void label1_ParentChanged(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Disables Start and hides Extra Flush and Initialize for the whole run; RunSequencePart2
		/// restores them.
		/// </summary>
		private void btnStart_Click(object sender, System.EventArgs e)
		{
			btnStart.Text = "Running";
			btnStart.Enabled = false;
			btnExtraFlush.Visible = false;
			btnDoAllHome.Visible = false;
			RunSequence();			
		}

		private void RunSequencePart1()
		{
			Form1.XZ.GoToHomeZ();
			MessageBox.Show(String.Format("Press OK to aspirate air gap ({0} µL) ...", numBoxAirGap.Value / 10));
			// Arguments are speed, ramp, then volume in the tenths of µL the box labels use.
			theCallingForm.Aspirate((uint)numBoxLowSpeed.Value,(uint)numBoxLowRamp.Value,(uint)numBoxAirGap.Value);
			AddToTotalVolumeText((int)numBoxAirGap.Value);
			if (rbtnFromWashBin.Checked)
				theCallingForm.GoToWashBin();
			else if (rbtnFromCalibrator.Checked)
			{
				// For the calibrator, the rack moves to analysis position before the probe goes
				// there.
				Form1.RackMotor.MoveToAnalysisPosition();
				theCallingForm.GoToCalibrator();
			}

			MessageBox.Show(String.Format("Press OK to aspirate sample+reagent ({0:F1} µL)",numBoxSampleReagentVolume.Value / 10));
			theCallingForm.Aspirate((uint)numBoxLowSpeed.Value, (uint)numBoxLowRamp.Value,(uint)numBoxSampleReagentVolume.Value);
			AddToTotalVolumeText((int)numBoxSampleReagentVolume.Value);

			MessageBox.Show(String.Format("Press OK to move sample to cell ({0:F1} µL) ...",numBoxCenterVolume.Value / 10));
			// Lifts Z to home, then draws the center volume at normal speed and ramp.
			Form1.XZ.GoToHomeZ();
			theCallingForm.Aspirate((uint)numBoxNormalSpeed.Value, (uint)numBoxNormalRamp.Value,(uint)numBoxCenterVolume.Value);
			AddToTotalVolumeText((int)numBoxCenterVolume.Value);
		}

		/// <summary>
		/// Shows the Aspirate, Dispense and Continue buttons and blocks RunSequence until
		/// StayInAdjust is cleared.
		/// </summary>
		private void Adjust()
		{
			SetAdjustButtonsVisible(true);
			btnAspirate.Focus();
			// Application.DoEvents keeps the form responding, so the Aspirate, Dispense and
			// Continue buttons can run while this loop waits. btnContinue_Click or closing the
			// form ends the loop.
			while (StayInAdjust)
			{
				Application.DoEvents();
			}
			SetAdjustButtonsVisible(false);
			// Re-arms the flag so the next run waits again.
			StayInAdjust = true;
		}

		private void SetAdjustButtonsVisible(bool visible)
		{
			btnAspirate.Visible = visible;
			btnDispense.Visible = visible;
			btnContinue.Visible = visible;
		}

		private void ResetTotalVolumeText()
		{
			// Subtracts the current total, e.g. adding -160 to 160 gives 0.
			AddToTotalVolumeText(-(int)totalVolume);
		}

		private void AddToTotalVolumeText(int volume)
		{
			totalVolume += (uint)volume;
			lblTotalVolume.Text = String.Format("Total volume aspirated = {0:F1} µL",totalVolume / 10.0);
			// Repaints the label during the blocking sequence.
			Application.DoEvents();
		}

		private void RunSequence()
		{
			// Only this copy changes during adjustment; the box keeps its value for the next run.
			totalCenterVolume = (uint)this.numBoxCenterVolume.Value;
			totalVolume = 0;
			// With defaults 10, 150 and 840, part 1 leaves the tally at 1000 (100.0 µL).
			RunSequencePart1();
			if (cboxAllowAdjustment.Checked)
			{
				Adjust();
			}
			// Defaults continue 1000 + 150 - 150 - 840 = 160, and the closing flush zeroes that.
			RunSequencePart2();
		}

		private void RunSequencePart2()
		{
			MessageBox.Show(String.Format("Press OK to aspirate {0:F1} µL",numBoxSampleReagentVolume.Value / 10));
			theCallingForm.Aspirate((uint)numBoxNormalSpeed.Value, (uint)numBoxNormalRamp.Value,(uint)numBoxSampleReagentVolume.Value);
			AddToTotalVolumeText((int)numBoxSampleReagentVolume.Value);

			MessageBox.Show(String.Format("Press OK to dispense {0:F1} µL",numBoxSampleReagentVolume.Value / 10));
			theCallingForm.Dispense((uint)numBoxNormalSpeed.Value, (uint)numBoxNormalRamp.Value,(uint)numBoxSampleReagentVolume.Value);
			AddToTotalVolumeText(-(int)numBoxSampleReagentVolume.Value);

			MessageBox.Show(String.Format("Press OK to dispense {0:F1} µL",totalCenterVolume / 10.0));
			theCallingForm.Dispense((uint)numBoxNormalSpeed.Value,(uint)numBoxNormalRamp.Value,totalCenterVolume);
			AddToTotalVolumeText(-(int)totalCenterVolume);
			theCallingForm.GoToWashBin();
			Form1.Syringe.GoToHomeSyr();
			btnStart.Text = "Start Sequence";
			btnExtraFlush.Visible = true;
			btnDoAllHome.Visible = true;
			btnStart.Enabled = true;
			// The handler ignores its arguments, so null is passed.
			btnExtraFlush_Click(this,null);
			btnStart.Focus();
		}

		/// <summary>
		/// Homes Z, then X, moves to the wash bin and homes both syringes, and shows Start.
		/// </summary>
		private void btnDoAllHome_Click(object sender, System.EventArgs e)
		{
			Form1.XZ.GoToHomeZ();
			Form1.XZ.GoToHomeX();
			Form1.XZ.GoToWashBin();
			Form1.Syringe.GoToHomeSyr();
			Form1.WashSyringe.GoToHomeWashSyr();
			SetAdjustButtonsVisible(false);
			btnExtraFlush.Visible = true;
			btnStart.Visible = true;
			btnExtraFlush_Click(sender,e);
			btnStart.Focus();
		}

		private void btnExtraFlush_Click(object sender, System.EventArgs e)
		{
			theCallingForm.Flush();
			// These 30 units are never counted, because the tally is reset right after.
			theCallingForm.Aspirate((uint)numBoxLowSpeed.Value, (uint)numBoxLowRamp.Value, 30);
			ResetTotalVolumeText();
			btnStart.Focus();
		}

		private void btnAspirate_Click(object sender, System.EventArgs e)
		{
			// One step of 10 tenths, as the button text says 1 µL; totalCenterVolume follows so
			// the final dispense matches.
			theCallingForm.Aspirate((uint)numBoxLowSpeed.Value,(uint)numBoxLowRamp.Value,10);
			totalCenterVolume += 10;
			AddToTotalVolumeText(10);
		}

		private void btnDispense_Click(object sender, System.EventArgs e)
		{
			theCallingForm.Dispense((uint)numBoxLowSpeed.Value,(uint)numBoxLowRamp.Value,10);
			totalCenterVolume -= 10;
			AddToTotalVolumeText(-10);
		}

		private void btnContinue_Click(object sender, System.EventArgs e)
		{
			StayInAdjust = false;
		}

		private void frmDevelopment_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Also ends Adjust's loop if the form closes mid-adjustment.
			StayInAdjust = false;
			Form1.useRedAlert = true;
		}

		private void frmDevelopment_LocationChanged(object sender, System.EventArgs e)
		{
			// Snaps any move back to the top-left corner.
			Point zeroPoint = new Point(0,0);
			if (this.Location != zeroPoint)
				this.Location = zeroPoint;
		}
	}
}
