/*
 * A service screen whose four panels start module tests. The XZR and syringe panels toggle between
 * Start and Stop, asking the view controller to run or abort a test; the cell and chassis/cover
 * buttons make one-shot calls. Each toggle button's caption holds its running state, and
 * DisplayRunInfo sets it back to "Start" when a matching test-ended notice arrives. The model is
 * told of the form at construction and supplies the vial count shown on load.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using MILEDEX.ViewLibrary.Interfaces;
using MILEDEX.WinCEControls;

namespace MILEDEX.ServiceGUI_Rennodex {
	public class FormModuleTest : System.Windows.Forms.Form {
		private System.Windows.Forms.Panel panel15;
		private System.Windows.Forms.Label label38;
		private System.Windows.Forms.Label label25;
		private MILEDEX.WinCEControls.ColoredButton btnCellTest;
		private System.Windows.Forms.Panel panel10;
		private System.Windows.Forms.Label label18;
		private MILEDEX.WinCEControls.ColoredButton btnChassisCoverModuleTest;
		private System.Windows.Forms.Panel panel4;
		private System.Windows.Forms.Label label53;
		private MILEDEX.WinCEControls.SIPNumUpDown sipNumUpDownSyringeTestIterations;
		private System.Windows.Forms.Label label13;
		private MILEDEX.WinCEControls.ColoredButton btnPumpModuleTest;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label lblXZRInstruction;
		private System.Windows.Forms.Label label1;
		private MILEDEX.WinCEControls.SIPNumUpDown sipNumUpDownXZRIterations;
		private MILEDEX.WinCEControls.CheckBoxSound cbXZRDetailed;
		private MILEDEX.WinCEControls.ColoredButton btnXZRModuleTest;
		private IViewController theIViewController;
		private Model_ServiceGUI theModel;

		public FormModuleTest(IViewController aIViewController, Model_ServiceGUI aModel) {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			theIViewController = aIViewController;
			theModel = aModel;
			theModel.FormCreated(this);
			theModel.OnUpdateEnabledServiceGroups += new Model_ServiceGUI.SimpleEventHandler(UpdateEnabledServiceGroups);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.panel15 = new System.Windows.Forms.Panel();
			this.label38 = new System.Windows.Forms.Label();
			this.label25 = new System.Windows.Forms.Label();
			this.btnCellTest = new MILEDEX.WinCEControls.ColoredButton();
			this.panel10 = new System.Windows.Forms.Panel();
			this.label18 = new System.Windows.Forms.Label();
			this.btnChassisCoverModuleTest = new MILEDEX.WinCEControls.ColoredButton();
			this.panel4 = new System.Windows.Forms.Panel();
			this.label53 = new System.Windows.Forms.Label();
			this.sipNumUpDownSyringeTestIterations = new MILEDEX.WinCEControls.SIPNumUpDown();
			this.label13 = new System.Windows.Forms.Label();
			this.btnPumpModuleTest = new MILEDEX.WinCEControls.ColoredButton();
			this.panel3 = new System.Windows.Forms.Panel();
			this.cbXZRDetailed = new MILEDEX.WinCEControls.CheckBoxSound();
			this.label1 = new System.Windows.Forms.Label();
			this.sipNumUpDownXZRIterations = new MILEDEX.WinCEControls.SIPNumUpDown();
			this.lblXZRInstruction = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.btnXZRModuleTest = new MILEDEX.WinCEControls.ColoredButton();
			this.panel15.SuspendLayout();
			this.panel10.SuspendLayout();
			this.panel4.SuspendLayout();
			this.panel3.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel15
			// 
			this.panel15.BackColor = System.Drawing.SystemColors.Info;
			this.panel15.Controls.Add(this.label38);
			this.panel15.Controls.Add(this.label25);
			this.panel15.Controls.Add(this.btnCellTest);
			this.panel15.Location = new System.Drawing.Point(392, 8);
			this.panel15.Name = "panel15";
			this.panel15.Size = new System.Drawing.Size(248, 176);
			this.panel15.TabIndex = 0;
			// 
			// label38
			// 
			this.label38.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
			this.label38.Location = new System.Drawing.Point(13, 32);
			this.label38.Name = "label38";
			this.label38.Size = new System.Drawing.Size(232, 80);
			this.label38.TabIndex = 0;
			this.label38.Text = "Insert a production rack before starting (using a code). The result (and work queu" +
				"e) will be displayed on the Step 4 tab.";
			// 
			// label25
			// 
			this.label25.Location = new System.Drawing.Point(16, 8);
			this.label25.Name = "label25";
			this.label25.Size = new System.Drawing.Size(150, 24);
			this.label25.TabIndex = 1;
			this.label25.Text = "Cell Test";
			// 
			// btnCellTest
			// 
			this.btnCellTest.BackColor = System.Drawing.Color.CadetBlue;
			this.btnCellTest.BackColorControl = null;
			this.btnCellTest.Blink = 0;
			this.btnCellTest.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.btnCellTest.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.btnCellTest.LastControl = null;
			this.btnCellTest.Location = new System.Drawing.Point(160, 136);
			this.btnCellTest.MultipleLines = false;
			this.btnCellTest.Name = "btnCellTest";
			this.btnCellTest.NextControl = null;
			this.btnCellTest.NormalImage = null;
			this.btnCellTest.PressedImage = null;
			this.btnCellTest.RepeatKey = false;
			this.btnCellTest.Size = new System.Drawing.Size(72, 24);
			this.btnCellTest.TabIndex = 2;
			this.btnCellTest.Text = "Start";
			this.btnCellTest.Transparent = false;
			this.btnCellTest.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.btnCellTest.Click += new System.EventHandler(this.btnCellTest_Click);
			// 
			// panel10
			// 
			this.panel10.BackColor = System.Drawing.SystemColors.Info;
			this.panel10.Controls.Add(this.label18);
			this.panel10.Controls.Add(this.btnChassisCoverModuleTest);
			this.panel10.Location = new System.Drawing.Point(648, 8);
			this.panel10.Name = "panel10";
			this.panel10.Size = new System.Drawing.Size(128, 176);
			this.panel10.TabIndex = 1;
			// 
			// label18
			// 
			this.label18.Location = new System.Drawing.Point(16, 8);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(109, 40);
			this.label18.TabIndex = 0;
			this.label18.Text = "Chassis/Cover";
			// 
			// btnChassisCoverModuleTest
			// 
			this.btnChassisCoverModuleTest.BackColor = System.Drawing.Color.CadetBlue;
			this.btnChassisCoverModuleTest.BackColorControl = null;
			this.btnChassisCoverModuleTest.Blink = 0;
			this.btnChassisCoverModuleTest.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.btnChassisCoverModuleTest.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.btnChassisCoverModuleTest.LastControl = null;
			this.btnChassisCoverModuleTest.Location = new System.Drawing.Point(40, 136);
			this.btnChassisCoverModuleTest.MultipleLines = false;
			this.btnChassisCoverModuleTest.Name = "btnChassisCoverModuleTest";
			this.btnChassisCoverModuleTest.NextControl = null;
			this.btnChassisCoverModuleTest.NormalImage = null;
			this.btnChassisCoverModuleTest.PressedImage = null;
			this.btnChassisCoverModuleTest.RepeatKey = false;
			this.btnChassisCoverModuleTest.Size = new System.Drawing.Size(72, 24);
			this.btnChassisCoverModuleTest.TabIndex = 1;
			this.btnChassisCoverModuleTest.Text = "Start";
			this.btnChassisCoverModuleTest.Transparent = false;
			this.btnChassisCoverModuleTest.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.btnChassisCoverModuleTest.Click += new System.EventHandler(this.btnChassisCoverModuleTest_Click);
			// 
			// panel4
			// 
			this.panel4.BackColor = System.Drawing.SystemColors.Info;
			this.panel4.Controls.Add(this.label53);
			this.panel4.Controls.Add(this.sipNumUpDownSyringeTestIterations);
			this.panel4.Controls.Add(this.label13);
			this.panel4.Controls.Add(this.btnPumpModuleTest);
			this.panel4.Location = new System.Drawing.Point(256, 8);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(128, 176);
			this.panel4.TabIndex = 2;
			// 
			// label53
			// 
			this.label53.Font = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold);
			this.label53.Location = new System.Drawing.Point(8, 32);
			this.label53.Name = "label53";
			this.label53.Size = new System.Drawing.Size(80, 16);
			this.label53.TabIndex = 0;
			this.label53.Text = "Iterations";
			// 
			// sipNumUpDownSyringeTestIterations
			// 
			this.sipNumUpDownSyringeTestIterations.Location = new System.Drawing.Point(4, 48);
			this.sipNumUpDownSyringeTestIterations.Maximum = 1000;
			this.sipNumUpDownSyringeTestIterations.MaxLength = 32767;
			this.sipNumUpDownSyringeTestIterations.Minimum = 1;
			this.sipNumUpDownSyringeTestIterations.Name = "sipNumUpDownSyringeTestIterations";
			this.sipNumUpDownSyringeTestIterations.NextControl = null;
			this.sipNumUpDownSyringeTestIterations.ReadOnly = false;
			this.sipNumUpDownSyringeTestIterations.RollOver = false;
			this.sipNumUpDownSyringeTestIterations.Size = new System.Drawing.Size(120, 66);
			this.sipNumUpDownSyringeTestIterations.TabIndex = 1;
			this.sipNumUpDownSyringeTestIterations.Text = "sipNumUpDown1";
			this.sipNumUpDownSyringeTestIterations.UseBitmap = true;
			this.sipNumUpDownSyringeTestIterations.Value = 20D;
			// 
			// label13
			// 
			this.label13.Location = new System.Drawing.Point(23, 8);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(80, 20);
			this.label13.TabIndex = 2;
			this.label13.Text = "Syringes";
			// 
			// btnPumpModuleTest
			// 
			this.btnPumpModuleTest.BackColor = System.Drawing.Color.CadetBlue;
			this.btnPumpModuleTest.BackColorControl = null;
			this.btnPumpModuleTest.Blink = 0;
			this.btnPumpModuleTest.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.btnPumpModuleTest.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.btnPumpModuleTest.LastControl = null;
			this.btnPumpModuleTest.Location = new System.Drawing.Point(40, 136);
			this.btnPumpModuleTest.MultipleLines = false;
			this.btnPumpModuleTest.Name = "btnPumpModuleTest";
			this.btnPumpModuleTest.NextControl = null;
			this.btnPumpModuleTest.NormalImage = null;
			this.btnPumpModuleTest.PressedImage = null;
			this.btnPumpModuleTest.RepeatKey = false;
			this.btnPumpModuleTest.Size = new System.Drawing.Size(72, 24);
			this.btnPumpModuleTest.TabIndex = 3;
			this.btnPumpModuleTest.Text = "Start";
			this.btnPumpModuleTest.Transparent = false;
			this.btnPumpModuleTest.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.btnPumpModuleTest.Click += new System.EventHandler(this.btnPumpModuleTest_Click);
			// 
			// panel3
			// 
			this.panel3.BackColor = System.Drawing.SystemColors.Info;
			this.panel3.Controls.Add(this.cbXZRDetailed);
			this.panel3.Controls.Add(this.label1);
			this.panel3.Controls.Add(this.sipNumUpDownXZRIterations);
			this.panel3.Controls.Add(this.lblXZRInstruction);
			this.panel3.Controls.Add(this.label12);
			this.panel3.Controls.Add(this.btnXZRModuleTest);
			this.panel3.Location = new System.Drawing.Point(8, 8);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(240, 176);
			this.panel3.TabIndex = 3;
			// 
			// cbXZRDetailed
			// 
			this.cbXZRDetailed.Checked = true;
			this.cbXZRDetailed.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbXZRDetailed.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cbXZRDetailed.Location = new System.Drawing.Point(137, 85);
			this.cbXZRDetailed.Name = "cbXZRDetailed";
			this.cbXZRDetailed.PenColor = System.Drawing.SystemColors.ControlText;
			this.cbXZRDetailed.Silent = true;
			this.cbXZRDetailed.Size = new System.Drawing.Size(87, 21);
			this.cbXZRDetailed.TabIndex = 5;
			this.cbXZRDetailed.Text = "Detailed   ";
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold);
			this.label1.Location = new System.Drawing.Point(8, 85);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(80, 16);
			this.label1.TabIndex = 6;
			this.label1.Text = "Iterations";
			// 
			// sipNumUpDownXZRIterations
			// 
			this.sipNumUpDownXZRIterations.Location = new System.Drawing.Point(8, 104);
			this.sipNumUpDownXZRIterations.Maximum = 1000;
			this.sipNumUpDownXZRIterations.MaxLength = 32767;
			this.sipNumUpDownXZRIterations.Minimum = 1;
			this.sipNumUpDownXZRIterations.Name = "sipNumUpDownXZRIterations";
			this.sipNumUpDownXZRIterations.NextControl = null;
			this.sipNumUpDownXZRIterations.ReadOnly = false;
			this.sipNumUpDownXZRIterations.RollOver = false;
			this.sipNumUpDownXZRIterations.Size = new System.Drawing.Size(120, 66);
			this.sipNumUpDownXZRIterations.TabIndex = 1;
			this.sipNumUpDownXZRIterations.Text = "sipNumUpDown1";
			this.sipNumUpDownXZRIterations.UseBitmap = true;
			this.sipNumUpDownXZRIterations.Value = 5D;
			// 
			// lblXZRInstruction
			// 
			this.lblXZRInstruction.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
			this.lblXZRInstruction.Location = new System.Drawing.Point(8, 32);
			this.lblXZRInstruction.Name = "lblXZRInstruction";
			this.lblXZRInstruction.Size = new System.Drawing.Size(216, 56);
			this.lblXZRInstruction.TabIndex = 7;
			this.lblXZRInstruction.Text = "Insert empty bottles in all positions and XX empty vials before starting";
			// 
			// label12
			// 
			this.label12.Location = new System.Drawing.Point(16, 8);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(56, 20);
			this.label12.TabIndex = 8;
			this.label12.Text = "XZR";
			// 
			// btnXZRModuleTest
			// 
			this.btnXZRModuleTest.BackColor = System.Drawing.Color.CadetBlue;
			this.btnXZRModuleTest.BackColorControl = null;
			this.btnXZRModuleTest.Blink = 0;
			this.btnXZRModuleTest.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.btnXZRModuleTest.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.btnXZRModuleTest.LastControl = null;
			this.btnXZRModuleTest.Location = new System.Drawing.Point(152, 136);
			this.btnXZRModuleTest.MultipleLines = false;
			this.btnXZRModuleTest.Name = "btnXZRModuleTest";
			this.btnXZRModuleTest.NextControl = null;
			this.btnXZRModuleTest.NormalImage = null;
			this.btnXZRModuleTest.PressedImage = null;
			this.btnXZRModuleTest.RepeatKey = false;
			this.btnXZRModuleTest.Size = new System.Drawing.Size(72, 24);
			this.btnXZRModuleTest.TabIndex = 4;
			this.btnXZRModuleTest.Text = "Start";
			this.btnXZRModuleTest.Transparent = false;
			this.btnXZRModuleTest.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.btnXZRModuleTest.Click += new System.EventHandler(this.btnXZRModuleTest_Click);
			// 
			// FormModuleTest
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.BackColor = System.Drawing.Color.DarkGray;
			this.ClientSize = new System.Drawing.Size(800, 536);
			this.ControlBox = false;
			this.Controls.Add(this.panel15);
			this.Controls.Add(this.panel10);
			this.Controls.Add(this.panel4);
			this.Controls.Add(this.panel3);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormModuleTest";
			this.Text = "FormModuleTest";
			this.Load += new System.EventHandler(this.FormModuleTest_Load);
			this.LocationChanged += new System.EventHandler(this.FormModuleTest_LocationChanged);
			this.panel15.ResumeLayout(false);
			this.panel10.ResumeLayout(false);
			this.panel4.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void UpdateEnabledServiceGroups() {
		}

		private void btnChassisCoverModuleTest_Click(object sender, System.EventArgs e) {
			theModel.RunSensorTest();
		}

		private void btnXZRModuleTest_Click(object sender, System.EventArgs e) {
			// The caption is the state flag: "Start" means idle, and any other text means running.
			if (btnXZRModuleTest.Text.Equals("Start")) {
				try {
					// If the call throws, the empty catch keeps the caption at "Start", so "Stop"
					// appears only after a successful start.
					theIViewController.RunXZRModuleTest(Convert.ToUInt32(sipNumUpDownXZRIterations.Value),cbXZRDetailed.Checked);
					btnXZRModuleTest.Text = "Stop";
				} catch {}
			} else {
				// The caption is reset at once, without waiting for a test-ended notice.
				theIViewController.AbortXZRModuleTest();
				btnXZRModuleTest.Text = "Start";
			}
		}

		private void btnCellTest_Click(object sender, System.EventArgs e) {
			theIViewController.ResetCellRepeatability(true);
		}

		private void btnPumpModuleTest_Click(object sender, System.EventArgs e) {
			if (btnPumpModuleTest.Text.Equals("Start")) {
				try {
					// Same toggle as the XZR test; the iteration count is 1 to 1000, 20 by
					// default.
					theIViewController.RunSyringeModuleTest(Convert.ToUInt32(sipNumUpDownSyringeTestIterations.Value));
					btnPumpModuleTest.Text = "Stop";
				} catch {}
			} else {
				theIViewController.AbortSyringeModuleTest();
				btnPumpModuleTest.Text = "Start";
			}
		}

		private void FormModuleTest_Load(object sender, System.EventArgs e) {
			// Replaces the designer's XX placeholder with the hardware vial count, so 12 vials
			// reads "and 12 empty vials".
			lblXZRInstruction.Text = string.Format("Insert empty bottles in all positions and {0} empty vials before starting",theModel.theHardware.NoOfVials);
			this.btnPumpModuleTest.Text = "Start";
		}

		internal void DisplayRunInfo(MILEDEX.RunInformation.RunInfo theRunInfo) {
			if (theRunInfo is MILEDEX.RunInformation.ModuleTestEndedRI) {
				// Matches on the work package's full type name string; any other name leaves both
				// captions unchanged.
				switch ((theRunInfo as MILEDEX.RunInformation.ModuleTestEndedRI).ModuleTest) {
					case "MILEDEX.WorkPackages.XZRModuleTestWP":
						this.btnXZRModuleTest.Text = "Start";
						break;
					case "MILEDEX.WorkPackages.SyringeModuleTestWP":
						this.btnPumpModuleTest.Text = "Start";
						break;
				}
			}
		}

		private void FormModuleTest_LocationChanged(object sender, System.EventArgs e) {
			Point aPnt = new Point(0,32);
			// Snaps the form back to (0,32) after any move. Assigning only on a mismatch means the
			// repeated LocationChanged finds the location already correct and stops.
			if (this.Location != aPnt) this.Location = aPnt;
		}
	}
}
