/*
 * Presents a service step where the user chooses which of five production tests to run and whether
 * the reagent rack code is the production or cleaning code, and triggers reagent, vial and
 * piercing actions. The constructor connects the form to the model and the view controller. On
 * load, Initialize fills the test list and sets the radio buttons from the current reagent set's
 * encoded code. Tapping a test adds or removes a skip prefix, and Run Tests turns the list into
 * flags for ResetProductionTest. DisplayRunInfo then passes schedule, status and end reports to a
 * ProductionTestTracker that owns the status list view.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MILEDEX.RunInformation;
using MILEDEX.ViewLibrary;
using MILEDEX.ViewLibrary.Interfaces;
using MILEDEX.Common;
using MILEDEX.Common.GUI;

namespace MILEDEX.ServiceGUI_Rennodex
{
	public class FormStep4 : Form
	{
		private MILEDEX.WinCEControls.ColoredButton _btnEjectReagentRack;
		private MILEDEX.WinCEControls.ColoredButton _btnApplyProductionTest;
		private MILEDEX.WinCEControls.ColoredButton _btnEjectVials;
		private System.Windows.Forms.CheckBox chkAutofillVials;
		private System.Windows.Forms.Panel panel2;
		private MILEDEX.WinCEControls.RadioButtonSound rbtnCleaning;
		private MILEDEX.WinCEControls.RadioButtonSound rbtnProduction;
		private System.Windows.Forms.Label label10;
		private MILEDEX.WinCEControls.SIPTextBox txtRackCode;
		private System.Windows.Forms.Label label30;
		private System.Windows.Forms.ListView lviewProductionTestStatus;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.Windows.Forms.ColumnHeader columnHeader5;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.ListBox lbxProductionTests;
		private System.Windows.Forms.Label label11;
		private MILEDEX.WinCEControls.ColoredButton btnPierceAll;
		private System.Windows.Forms.Label label5;
		/// <summary>
		/// The prefix includes its trailing space, so "Optical" becomes "Skip Optical", and
		/// removing exactly its Length gives the plain name back.
		/// </summary>
		private const string EXCLUDED_START_SYMBOL = "Skip ";
		/// <summary>
		/// This is the length of the flag array in _btnApplyProductionTest_Click. It must be at
		/// least the number of list items, or the loop there indexes past the array.
		/// </summary>
		private const int NO_OF_PRODUCTION_TESTS = 5;

		/// <summary>
		/// The IViewController interface is the external interface to the ViewController.
		/// In that way it is possible to access the ViewController directly.
		/// Normally, however, the Model is used to access the ViewController.
		/// </summary>
		private MILEDEX.ViewLibrary.Interfaces.IViewController theIViewController;
		/// <summary>
		/// The model object for the service GUI.
		/// The Model is used as an interface to the ViewController.
		/// </summary>
		private Model_ServiceGUI theModel;

		/// <summary>
		/// semaphor to avoid reacting on automatically generated events
		/// from the rack code text box
		/// </summary>
		private bool _automaticRackCodeUpdate;

		/// <summary>
		/// object for tracking state of states in the test
		/// </summary>
		private ProductionTestTracker theProductionTestTracker;

		public FormStep4(MILEDEX.ViewLibrary.Interfaces.IViewController aIViewController, Model_ServiceGUI aModel)
		{
			InitializeComponent();

			// This must come after InitializeComponent, because the tracker needs the list view
			// instance that InitializeComponent creates.
			theProductionTestTracker = new ProductionTestTracker(lviewProductionTestStatus);

			theIViewController = aIViewController;

			theModel = aModel;
			theModel.FormCreated(this);
			theModel.OnUpdateEnabledServiceGroups += new Model_ServiceGUI.SimpleEventHandler(UpdateEnabledServiceGroups);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._btnEjectReagentRack = new MILEDEX.WinCEControls.ColoredButton();
			this._btnApplyProductionTest = new MILEDEX.WinCEControls.ColoredButton();
			this._btnEjectVials = new MILEDEX.WinCEControls.ColoredButton();
			this.chkAutofillVials = new System.Windows.Forms.CheckBox();
			this.panel2 = new System.Windows.Forms.Panel();
			this.rbtnCleaning = new MILEDEX.WinCEControls.RadioButtonSound();
			this.label10 = new System.Windows.Forms.Label();
			this.txtRackCode = new MILEDEX.WinCEControls.SIPTextBox();
			this.rbtnProduction = new MILEDEX.WinCEControls.RadioButtonSound();
			this.label30 = new System.Windows.Forms.Label();
			this.lviewProductionTestStatus = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
			this.label7 = new System.Windows.Forms.Label();
			this.lbxProductionTests = new System.Windows.Forms.ListBox();
			this.label11 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.btnPierceAll = new MILEDEX.WinCEControls.ColoredButton();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// _btnEjectReagentRack
			// 
			this._btnEjectReagentRack.BackColor = System.Drawing.Color.LightSteelBlue;
			this._btnEjectReagentRack.BackColorControl = null;
			this._btnEjectReagentRack.Blink = 0;
			this._btnEjectReagentRack.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this._btnEjectReagentRack.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this._btnEjectReagentRack.LastControl = null;
			this._btnEjectReagentRack.Location = new System.Drawing.Point(576, 80);
			this._btnEjectReagentRack.MultipleLines = false;
			this._btnEjectReagentRack.Name = "_btnEjectReagentRack";
			this._btnEjectReagentRack.NextControl = null;
			this._btnEjectReagentRack.NormalImage = null;
			this._btnEjectReagentRack.PressedImage = null;
			this._btnEjectReagentRack.RepeatKey = false;
			this._btnEjectReagentRack.Size = new System.Drawing.Size(192, 32);
			this._btnEjectReagentRack.TabIndex = 1;
			this._btnEjectReagentRack.Text = "Reagents";
			this._btnEjectReagentRack.Transparent = false;
			this._btnEjectReagentRack.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this._btnEjectReagentRack.Click += new System.EventHandler(this._btnEjectReagentRack_Click);
			// 
			// _btnApplyProductionTest
			// 
			this._btnApplyProductionTest.BackColor = System.Drawing.Color.LightSteelBlue;
			this._btnApplyProductionTest.BackColorControl = null;
			this._btnApplyProductionTest.Blink = 0;
			this._btnApplyProductionTest.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this._btnApplyProductionTest.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this._btnApplyProductionTest.LastControl = null;
			this._btnApplyProductionTest.Location = new System.Drawing.Point(464, 120);
			this._btnApplyProductionTest.MultipleLines = false;
			this._btnApplyProductionTest.Name = "_btnApplyProductionTest";
			this._btnApplyProductionTest.NextControl = null;
			this._btnApplyProductionTest.NormalImage = null;
			this._btnApplyProductionTest.PressedImage = null;
			this._btnApplyProductionTest.RepeatKey = false;
			this._btnApplyProductionTest.Size = new System.Drawing.Size(96, 32);
			this._btnApplyProductionTest.TabIndex = 2;
			this._btnApplyProductionTest.Text = "Run Tests";
			this._btnApplyProductionTest.Transparent = false;
			this._btnApplyProductionTest.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this._btnApplyProductionTest.Click += new System.EventHandler(this._btnApplyProductionTest_Click);
			// 
			// _btnEjectVials
			// 
			this._btnEjectVials.BackColor = System.Drawing.Color.LightSteelBlue;
			this._btnEjectVials.BackColorControl = null;
			this._btnEjectVials.Blink = 0;
			this._btnEjectVials.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this._btnEjectVials.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this._btnEjectVials.LastControl = null;
			this._btnEjectVials.Location = new System.Drawing.Point(576, 120);
			this._btnEjectVials.MultipleLines = false;
			this._btnEjectVials.Name = "_btnEjectVials";
			this._btnEjectVials.NextControl = null;
			this._btnEjectVials.NormalImage = null;
			this._btnEjectVials.PressedImage = null;
			this._btnEjectVials.RepeatKey = false;
			this._btnEjectVials.Size = new System.Drawing.Size(192, 32);
			this._btnEjectVials.TabIndex = 3;
			this._btnEjectVials.Text = "Open Vials";
			this._btnEjectVials.Transparent = false;
			this._btnEjectVials.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this._btnEjectVials.Click += new System.EventHandler(this._btnEjectVials_Click);
			// 
			// chkAutofillVials
			// 
			this.chkAutofillVials.Location = new System.Drawing.Point(464, 40);
			this.chkAutofillVials.Name = "chkAutofillVials";
			this.chkAutofillVials.Size = new System.Drawing.Size(112, 20);
			this.chkAutofillVials.TabIndex = 4;
			this.chkAutofillVials.Text = "Autofill vials";
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.rbtnCleaning);
			this.panel2.Controls.Add(this.label10);
			this.panel2.Controls.Add(this.txtRackCode);
			this.panel2.Controls.Add(this.rbtnProduction);
			this.panel2.Location = new System.Drawing.Point(576, 8);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(192, 72);
			this.panel2.TabIndex = 5;
			// 
			// rbtnCleaning
			// 
			this.rbtnCleaning.Enabled = false;
			this.rbtnCleaning.ForeColor = System.Drawing.SystemColors.ControlText;
			this.rbtnCleaning.Location = new System.Drawing.Point(96, 48);
			this.rbtnCleaning.Name = "rbtnCleaning";
			this.rbtnCleaning.PenColor = System.Drawing.SystemColors.ControlText;
			this.rbtnCleaning.Silent = false;
			this.rbtnCleaning.Size = new System.Drawing.Size(104, 20);
			this.rbtnCleaning.TabIndex = 0;
			this.rbtnCleaning.Text = "Cleaning";
			this.rbtnCleaning.CheckedChanged += new System.EventHandler(this.rbtnProduction_CheckedChanged);
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point(40, 0);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(100, 20);
			this.label10.TabIndex = 1;
			this.label10.Text = "ReagentSet Code";
			this.label10.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// txtRackCode
			// 
			this.txtRackCode.AcceptsTab = true;
			this.txtRackCode.DiacriticCharacters = false;
			this.txtRackCode.Enabled = false;
			this.txtRackCode.FolderProof = false;
			this.txtRackCode.GreekCharacters = false;
			this.txtRackCode.LastControl = null;
			this.txtRackCode.Location = new System.Drawing.Point(8, 24);
			this.txtRackCode.MaxLength = 11;
			this.txtRackCode.Name = "txtRackCode";
			this.txtRackCode.NextControl = null;
			this.txtRackCode.Numeric = false;
			this.txtRackCode.RussianCharacters = false;
			this.txtRackCode.Size = new System.Drawing.Size(176, 20);
			this.txtRackCode.TabIndex = 2;
			this.txtRackCode.UpperCase = false;
			this.txtRackCode.TextChanged += new System.EventHandler(this.txtRackCode_TextChanged);
			// 
			// rbtnProduction
			// 
			this.rbtnProduction.Enabled = false;
			this.rbtnProduction.ForeColor = System.Drawing.SystemColors.ControlText;
			this.rbtnProduction.Location = new System.Drawing.Point(8, 48);
			this.rbtnProduction.Name = "rbtnProduction";
			this.rbtnProduction.PenColor = System.Drawing.SystemColors.ControlText;
			this.rbtnProduction.Silent = false;
			this.rbtnProduction.Size = new System.Drawing.Size(120, 20);
			this.rbtnProduction.TabIndex = 3;
			this.rbtnProduction.Text = "Production";
			this.rbtnProduction.CheckedChanged += new System.EventHandler(this.rbtnProduction_CheckedChanged);
			// 
			// label30
			// 
			this.label30.Location = new System.Drawing.Point(8, 128);
			this.label30.Name = "label30";
			this.label30.Size = new System.Drawing.Size(232, 20);
			this.label30.TabIndex = 11;
			this.label30.Text = "Production Test Status";
			// 
			// lviewProductionTestStatus
			// 
			this.lviewProductionTestStatus.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5});
			this.lviewProductionTestStatus.HideSelection = false;
			this.lviewProductionTestStatus.Location = new System.Drawing.Point(0, 160);
			this.lviewProductionTestStatus.Name = "lviewProductionTestStatus";
			this.lviewProductionTestStatus.Size = new System.Drawing.Size(776, 336);
			this.lviewProductionTestStatus.TabIndex = 6;
			this.lviewProductionTestStatus.UseCompatibleStateImageBehavior = false;
			this.lviewProductionTestStatus.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Test";
			this.columnHeader1.Width = 200;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Time";
			this.columnHeader2.Width = 150;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Iteration";
			this.columnHeader3.Width = 80;
			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = "Value";
			this.columnHeader4.Width = 170;
			// 
			// columnHeader5
			// 
			this.columnHeader5.Text = "Result";
			this.columnHeader5.Width = 150;
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(464, 8);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(80, 64);
			this.label7.TabIndex = 7;
			this.label7.Text = "Tap on a test to skip it";
			// 
			// lbxProductionTests
			// 
			this.lbxProductionTests.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
			this.lbxProductionTests.ItemHeight = 16;
			this.lbxProductionTests.Items.AddRange(new object[] {
            "Optical",
            "Repeatability 0.5 µl",
            "Repeatability 0.2 µl",
            "Carry over",
            "Glucose"});
			this.lbxProductionTests.Location = new System.Drawing.Point(232, 8);
			this.lbxProductionTests.Name = "lbxProductionTests";
			this.lbxProductionTests.Size = new System.Drawing.Size(224, 132);
			this.lbxProductionTests.TabIndex = 8;
			this.lbxProductionTests.SelectedIndexChanged += new System.EventHandler(this.lbxProductionTests_SelectedIndexChanged);
			// 
			// label11
			// 
			this.label11.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.label11.Location = new System.Drawing.Point(32, 16);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(216, 48);
			this.label11.TabIndex = 9;
			this.label11.Text = "Run a production test. Insert production rack";
			// 
			// label5
			// 
			this.label5.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.label5.Location = new System.Drawing.Point(0, 16);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(32, 20);
			this.label5.TabIndex = 10;
			this.label5.Text = "13.";
			// 
			// btnPierceAll
			// 
			this.btnPierceAll.BackColor = System.Drawing.Color.LightSteelBlue;
			this.btnPierceAll.BackColorControl = null;
			this.btnPierceAll.Blink = 0;
			this.btnPierceAll.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.btnPierceAll.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.btnPierceAll.LastControl = null;
			this.btnPierceAll.Location = new System.Drawing.Point(464, 80);
			this.btnPierceAll.MultipleLines = false;
			this.btnPierceAll.Name = "btnPierceAll";
			this.btnPierceAll.NextControl = null;
			this.btnPierceAll.NormalImage = null;
			this.btnPierceAll.PressedImage = null;
			this.btnPierceAll.RepeatKey = false;
			this.btnPierceAll.Size = new System.Drawing.Size(96, 32);
			this.btnPierceAll.TabIndex = 0;
			this.btnPierceAll.Text = "Pierce All";
			this.btnPierceAll.Transparent = false;
			this.btnPierceAll.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.btnPierceAll.Click += new System.EventHandler(this.btnPierceAll_Click);
			// 
			// FormStep4
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.BackColor = System.Drawing.Color.DarkGray;
			this.ClientSize = new System.Drawing.Size(800, 536);
			this.ControlBox = false;
			this.Controls.Add(this.btnPierceAll);
			this.Controls.Add(this._btnEjectReagentRack);
			this.Controls.Add(this._btnApplyProductionTest);
			this.Controls.Add(this._btnEjectVials);
			this.Controls.Add(this.chkAutofillVials);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.lviewProductionTestStatus);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.lbxProductionTests);
			this.Controls.Add(this.label11);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label30);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormStep4";
			this.Text = "FormStep4";
			this.Load += new System.EventHandler(this.FormStep4_Load);
			this.LocationChanged += new System.EventHandler(this.FormStep4_LocationChanged);
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.ResumeLayout(false);

		}

		void UpdateEnabledServiceGroups()
		{
		}

		/// <summary>
		/// Encode the current production state into a rack layout code
		/// </summary>
		/// <param name="rackCode"></param>
		/// <returns></returns>
		string GetRackCode(uint rackCode)
		{
			string encodedRackCode;
			DateTime date;
			// The value is encoded with an expiry six months from now and lot 1, and the returned
			// date is discarded. Because of DateTime.Now, the same value can give a different code
			// on a different day.
			RackCodeConverter.Encode(rackCode, DateTime.Now.AddMonths(6), 1, out encodedRackCode, out date);
			return encodedRackCode;
		}

		/// <summary>
		/// This function should be called when the form is loaded. 
		/// </summary>
		void Initialize()
		{
			// Initialize production test list
			lbxProductionTests.Items.Clear();
			// This list replaces the designer's items, and its order sets which flag index each
			// test gets. For example, the 0.2 µl test is index 1 here.
			lbxProductionTests.Items.Add("Optical");
			lbxProductionTests.Items.Add("Repeatability with vials 0.2 µl");
			lbxProductionTests.Items.Add("Repeatability with vials 0.5 µl");
			lbxProductionTests.Items.Add("Carry over");
			lbxProductionTests.Items.Add("Glucose");

			// copy the rackcode/date from the reagent set in order to derive from mode of the set
			DateTime expiration;
			uint serialNumber, lotNumber;
			// A radio button is checked only if the current set encodes to the same string as a
			// fresh code for 0 (production) or 255 (cleaning). Otherwise both stay unchecked and
			// the set's own code is shown.
			if (theIViewController.CurrentReagentSet(out expiration, out serialNumber, out lotNumber))
			{
				string encodedRackCode;
				DateTime date;
				RackCodeConverter.Encode(serialNumber, expiration, lotNumber, out encodedRackCode, out date);
				rbtnProduction.Checked = encodedRackCode.Equals(GetRackCode(0));
				rbtnCleaning.Checked = encodedRackCode.Equals(GetRackCode(255));
				txtRackCode.Text = encodedRackCode;
			}
			else
				txtRackCode.Text = "";
		}

	
		/// <summary>
		/// Remove/add the "test skipped label"
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void lbxProductionTests_SelectedIndexChanged(object sender, EventArgs e)
		{
			// SelectedIndex is -1 when nothing is selected, so the handler leaves the list
			// unchanged.
			int selectedIdx = lbxProductionTests.SelectedIndex;
			if (selectedIdx < 0 || selectedIdx >= lbxProductionTests.Items.Count)
				return;

			// Each tap toggles the prefix: "Carry over" becomes "Skip Carry over", and a second
			// tap gives "Carry over" back.
			string label = (string)lbxProductionTests.Items[selectedIdx];

			// add/remove prefix
			if (label.StartsWith(EXCLUDED_START_SYMBOL))
				label = label.Remove(0, EXCLUDED_START_SYMBOL.Length);
			else
				label = EXCLUDED_START_SYMBOL + label;

			// avoid the event handler to be called again
			lbxProductionTests.SelectedIndexChanged -= new EventHandler(this.lbxProductionTests_SelectedIndexChanged);
			// Replacing the item can raise SelectedIndexChanged again, which would toggle the
			// prefix back. The handler is therefore detached around the assignment.
			lbxProductionTests.Items[selectedIdx] = label;
			lbxProductionTests.SelectedIndexChanged += new EventHandler(this.lbxProductionTests_SelectedIndexChanged);
		}

		private void _btnApplyProductionTest_Click(object sender, System.EventArgs e)
		{
			// get the list of excluded tests
			bool[] selectedTests = new bool[NO_OF_PRODUCTION_TESTS];
			int i = 0;
			// A true flag means the test runs. For example, "Skip Glucose" at index 4 gives
			// selectedTests[4] = false.
			foreach (string test in lbxProductionTests.Items)
			{
				selectedTests[i] =
					!test.StartsWith(EXCLUDED_START_SYMBOL);
				++i;
			}
			// before doing the production test, clear the GUI service log
			theIViewController.ClearServiceLog();

			// The flags follow list order, and the autofill checkbox state is passed last.
			theIViewController.ResetProductionTest(
				selectedTests[0], 
				selectedTests[1], 
				selectedTests[2], 
				selectedTests[3], 
				selectedTests[4],
				chkAutofillVials.Checked);

		}

		private void _btnEjectVials_Click(object sender, System.EventArgs e)
		{
			theModel.OpenVials();
		}

		private void _btnEjectReagentRack_Click(object sender, System.EventArgs e)
		{
			theModel.OpenReagents();
		}

		private void txtRackCode_TextChanged(object sender, System.EventArgs e)
		{
			// The radio buttons are cleared only by manual edits, while the model always receives
			// the current text.
			if (!_automaticRackCodeUpdate)
			{
				// manual insertion, clear all checkboxes
				rbtnCleaning.Checked = rbtnProduction.Checked = false;
			}
			theModel.CurrentlyEnteredRackCode = txtRackCode.Text;
		}

		/// <summary>
		/// Both radio buttons share this handler, and it also fires when a button is unchecked. The
		/// guard means it acts only when one of them is checked.
		/// </summary>
		private void rbtnProduction_CheckedChanged(object sender, System.EventArgs e)
		{
			if (rbtnCleaning.Checked || rbtnProduction.Checked)
			{
				// the rack code may be common to both Cleaning and Production
				// therefore allow to disable automatic rack update, through this semafor

				_automaticRackCodeUpdate = true;
				try
				{
					// A checked Production gives the code for 0, and otherwise, since Cleaning
					// must be checked, the code for 255.
					txtRackCode.Text = GetRackCode((uint)((rbtnProduction.Checked) ? 0 : 255));
					// The generated code is also saved to LastSettings.
					LastSettings.ReagentCassetteCode = txtRackCode.Text;
				}
				catch (Exception ex)
				{
					// If encoding fails, a red message is shown and the text box keeps its
					// previous code. The finally block always resets the flag, so later manual
					// typing clears the radio buttons again.
					FormTimedMessage.DisplayInfo(string.Format(
						"Could not create a code. Check the system date-time! Bad backup battery? ({0})",
						ex.ToString()),
						0,
						Color.Red);
				}
				finally
				{
					_automaticRackCodeUpdate = false;
				}
			}
		}

		private void FormStep4_Load(object sender, System.EventArgs e)
		{
			// The list and rack code are set up before UpdateEnabledServiceGroups runs.
			Initialize();
			UpdateEnabledServiceGroups();
		}

		/// <summary>
		/// Keeps the production test status list in step with the core: the schedule replaces the
		/// list, each status report replaces its row, and the end of the run is announced.
		/// </summary>
		internal void DisplayRunInfo(RunInfo theRunInfo)
		{
			if (theRunInfo is ProductionTestScheduledRI)
			{
				// A new schedule discards all tracked rows. The view is refreshed once, after
				// every test has been added.
				theProductionTestTracker.Clear();
				foreach (ProductionTestScheduledRI.Test test in ((ProductionTestScheduledRI)theRunInfo).theParts)
				{
					theProductionTestTracker.AddTest(test.QueueNumber, test.Name, test.BatchSize);
				}
				theProductionTestTracker.UpdateListView();
			}
			else if (theRunInfo is ProductionStatusRI)
			{
				ProductionStatusRI ri = (ProductionStatusRI)theRunInfo;
				TestStatus testStatus = new TestStatus();
				testStatus.QueueNumber = ri.QueueNumber;
				testStatus.Name = ri.Name;
				testStatus.BatchSize = ri.BatchSize;
				testStatus.Iteration = ri.Iteration;
				testStatus.Time = ri.TimeStamp;
				testStatus.Value = ri.Value;
				// ssOK maps to "OK" and ssFailed to "FAILED", and any other state leaves the
				// Result column empty.
				testStatus.Result = ri.Success == ProductionStatusRI.SuccessState.ssOK ? "OK"
					: ri.Success == ProductionStatusRI.SuccessState.ssFailed ? "FAILED" : "";
				theProductionTestTracker.UpdateTestStatus(testStatus);
			}
			else if (theRunInfo is ProductionTestEndedRI)
			{
				bool passed = ((ProductionTestEndedRI)theRunInfo).Passed;
				// A pass is shown in the Info color, and a failure in red.
				FormTimedMessage.DisplayInfo(passed ? "Production test passed" : "Production test FAILED", 0, passed ? SystemColors.Info : Color.Red);
			}
		}

		private void btnPierceAll_Click(object sender, System.EventArgs e)
		{
			theIViewController.PierceAllBottles();
		}

		private void FormStep4_LocationChanged(object sender, System.EventArgs e)
		{			
			// The form is pinned at (0, 32), so any move snaps back. The comparison stops the
			// assignment from looping through this same event once the form is in place.
			Point loc = new Point(0, 32);
			if (Location != loc)
			{
				Location = loc;
			}
		}
	}
}
