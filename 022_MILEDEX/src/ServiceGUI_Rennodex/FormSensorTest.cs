/*
 * Runs a guided check of the machine's sensors on a full-screen form. ResetTest builds an ordered
 * list of SensorTest entries, each pairing a bit mask in the word from
 * theViewController.GetSensors() with the level expected once the operator follows its
 * instruction. A timer polls that word and redraws the list whenever any masked bit changes, so
 * the Active column follows the hardware live. OK grades the current entry against a fresh read
 * and Skip marks it skipped; both then advance _currentStep and redraw. Print Report writes one
 * line per entry between the model's header and footer to a file, and optionally to a printer.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using MILEDEX.ViewLibrary.Interfaces;
using MILEDEX.ViewLibrary.Enumerations;

namespace MILEDEX.ServiceGUI_Rennodex
{
	public class FormSensorTest : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ImageList imgStatusIcons;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnEndTest;
		private System.Windows.Forms.ColumnHeader colHdrName;
		private System.Windows.Forms.ColumnHeader colHdrStatus;
		private System.Windows.Forms.ColumnHeader colHdrResult;
        private System.Windows.Forms.Button btnPrintReport;
        private System.Windows.Forms.ListView lviewResult;
        private System.Windows.Forms.Button btnSkip;
        private System.Windows.Forms.Timer tmrCheckSensors;
        private System.Windows.Forms.ColumnHeader colHdrActive;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblInstructionText;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnRestartTest;

		Model_ServiceGUI theModel;


		private const uint RACK_NOT_OK_PATTERN = 0x20;	// pos 5
		private const uint VIAL_NOT_OK_PATTERN = 0x20;	// pos 5
		private const uint X_HOME_POSITION_PATTERN = 0x02; // pos 1
		private const uint CANNULA_SENSOR_PATTERN = 0x04; // pos 2
		private const uint Z_TOP_POSITION_PATTERN = 0x08; // pos 3
		private const uint RACK_POSITION_SENSOR_PATTERN = 0x10;
		private const uint VIAL_HOME_POSITION_PATTERN = 0x01;
		private const uint REAGENT_HOME_POSITION_PATTERN = 0x40;
		
		private uint[] POSITION_VIAL_PATTERNS ={0x800,0x1000, 0x2000, 0x4000};

		private const uint POSITION_VIAL1_PATTERN = 0X0800;
		private const uint POSITION_VIAL2_PATTERN = 0X1000;
		private const uint POSITION_VIAL3_PATTERN = 0X2000;
		private const uint POSITION_VIAL4_PATTERN = 0X4000;

		private const uint SYRINGE_HOME_POSITION_PATTERN = 0x8000;
		
		// 1.2, 1.2R, 1.3 SCU
		private string SENSOR_RINSE_HANDLE_OPEN = "Rinse/Waste handle UP";
		private string TEST_INSTRUCTION_RINSE_HANDLE_OPEN = "Lift the Rinse/Waste handle";
		/// <summary>
		/// The open and closed handle tests share bit 0x40000 and differ only in ActiveHigh, so the
		/// same bit must read set at the open step and clear at the closed step; the bottle pairs
		/// below follow the same scheme on their own bits.
		/// </summary>
		private uint PATTERN_RINSE_HANDLE_OPEN = 0x40000;
		private bool ACTIVE_HIGH_RINSE_HANDLE_OPEN = true;

		
		private string SENSOR_RINSE_HANDLE_CLOSED = "Rinse/Waste handle DOWN";
		private string TEST_INSTRUCTION_RINSE_HANDLE_CLOSED = "Lower the Rinse/Waste handle";
		private uint PATTERN_RINSE_HANDLE_CLOSED = 0x40000; 
		private bool ACTIVE_HIGH_RINSE_HANDLE_CLOSED = false;

		private string SENSOR_RINSE_BOTTLE_PRESENT = "Rinse bottle present";
		private string TEST_INSTRUCTION_RINSE_BOTTLE_PRESENT = "Insert the rinse bottle";
		private uint PATTERN_RINSE_BOTTLE_PRESENT = 0x20000; 
		private bool ACTIVE_HIGH_RINSE_BOTTLE_PRESENT = true;

		private string SENSOR_RINSE_BOTTLE_NOT_PRESENT = "Rinse bottle NOT present";
		private string TEST_INSTRUCTION_RINSE_BOTTLE_NOT_PRESENT = "Remove the rinse bottle";
		private uint PATTERN_RINSE_BOTTLE_NOT_PRESENT = 0x20000; 
		private bool ACTIVE_HIGH_RINSE_BOTTLE_NOT_PRESENT = false;

		private string SENSOR_WASTE_BOTTLE_PRESENT = "Waste bottle present";
		private string TEST_INSTRUCTION_WASTE_BOTTLE_PRESENT = "Insert the Waste bottle";
		private uint PATTERN_WASTE_BOTTLE_PRESENT = 0x10000; 
		private bool ACTIVE_HIGH_WASTE_BOTTLE_PRESENT = true;

		private string SENSOR_WASTE_BOTTLE_NOT_PRESENT = "Waste bottle NOT present";
		private string TEST_INSTRUCTION_WASTE_BOTTLE_NOT_PRESENT = "Remove the Waste bottle";
		private uint PATTERN_WASTE_BOTTLE_NOT_PRESENT = 0x10000; 
		private bool ACTIVE_HIGH_WASTE_BOTTLE_NOT_PRESENT = false;

		private string SENSOR_RINSE_BOTTLE_EMPTY = "Rinse bottle empty";
		private string TEST_INSTRUCTION_RINSE_BOTTLE_EMPTY = "Insert an empty Rinse bottle";
		private uint PATTERN_RINSE_BOTTLE_EMPTY = 0x100000; 
		private bool ACTIVE_HIGH_RINSE_BOTTLE_EMPTY = true;

		private string SENSOR_RINSE_BOTTLE_NOT_EMPTY = "Rinse bottle NOT empty";
		private string TEST_INSTRUCTION_RINSE_BOTTLE_NOT_EMPTY = "Insert a Rinse bottle filled with fluid";
		private uint PATTERN_RINSE_BOTTLE_NOT_EMPTY = 0x100000; 
		private bool ACTIVE_HIGH_RINSE_BOTTLE_NOT_EMPTY = false;

		private string SENSOR_WASTE_BOTTLE_FULL = "Waste bottle full";
		private string TEST_INSTRUCTION_WASTE_BOTTLE_FULL = "Insert a Waste bottle filled with fluid";
		private uint PATTERN_WASTE_BOTTLE_FULL = 0x200000; 
		private bool ACTIVE_HIGH_WASTE_BOTTLE_FULL = true;

		private string SENSOR_WASTE_BOTTLE_NOT_FULL = "Waste bottle NOT full";
		private string TEST_INSTRUCTION_WASTE_BOTTLE_NOT_FULL = "Insert an empty Waste bottle";
		private uint PATTERN_WASTE_BOTTLE_NOT_FULL = 0x200000; 
		private bool ACTIVE_HIGH_WASTE_BOTTLE_NOT_FULL = false;

		private const uint WASH_WASTE_DOOR_SENSOR_PATTERN = 0x40000;
		private const uint WASH_BOTTLE_PATTERN = 0x20000;
		private const uint WASTE_BOTTLE_PATTERN = 0x10000;
		private const uint WASH_HOME_POSITION_PATTERN = 0x80000;
		private const uint WASH_EMPTY_PATTERN = 0x100000;
		private const uint WASTE_FULL_PATTERN = 0x200000;
		private const uint WASHBIN_EMPTY_PATTERN = 0x400000;
		private const uint UNUSED1_PATTERN = 0x800000;
		private const uint UNUSED2_PATTERN = 0x1000000;

		/// <summary>
		/// These are indexes into imgStatusIcons, whose images are loaded from the resource stream
		/// in slots 0 to 4; GetListItem chooses among them by status and result.
		/// </summary>
		const int ICON_NOT_TESTED = 0;
		const int ICON_TESTING = 1;
		const int ICON_NOT_TEST_FAILED = 2;
		const int ICON_NOT_TEST_OK = 3;
		const int ICON_SKIPPED = 4;

		/// <summary>
		/// Holds one step of the check: its mask, expected level, operator instruction and display
		/// name, plus the grading state and the last polled level.
		/// </summary>
		private class SensorTest
		{
			public enum TestStatus
			{
				waiting,
				active,
				performed,
				skipped
			}
			
			public enum TestResult
			{
				unknown,
				ok,
				failed
			}

			public uint Pattern;
			public bool ActiveHigh;
			public string TestInstruction;
			public string SensorName;

			/// <summary>
			/// The constructor sets neither field, so a new entry starts as waiting with an unknown
			/// result, the first member of each enum.
			/// </summary>
			public TestStatus Status;
			public TestResult Result;

			/// <summary>
			/// Starts false, so the first poll that finds a masked bit set counts as a change; it
			/// feeds only the Active column, never the grade.
			/// </summary>
			bool _lastKnownState;
			
			public SensorTest(string aName, string anInstruction, uint aPattern, bool isActiveHigh)
			{
				SensorName = aName;
				TestInstruction = anInstruction;
				Pattern = aPattern;
				ActiveHigh = isActiveHigh;
			}

			public bool UpdateState(uint sensorState)
			{
				// Any set bit under Pattern counts as active; every mask used here has a single
				// bit, so this reads just that bit.
				bool newState =  (sensorState & Pattern) != 0 ;
				if (newState != _lastKnownState)
				{
					_lastKnownState = newState;
					return true;
				}
				return false;
			}

			public void BeginTest()
			{
				Status = TestStatus.active;
				Result = TestResult.unknown;
			}

			public void SkipTest()
			{
				Status = TestStatus.skipped;
				Result = TestResult.unknown;
			}

			/// <summary>
			/// Grades the word passed in, not _lastKnownState. Example with Pattern 0x40000 and
			/// ActiveHigh false: a reading of 0x50000 masks to 0x40000, which is nonzero, so the
			/// step fails; a reading of 0x10000 masks to 0 and passes.
			/// </summary>
			public void CompleteTest(uint statusPattern)
			{
				if (((statusPattern & Pattern) > 0 && ActiveHigh)
					||((statusPattern & Pattern) == 0 && !ActiveHigh))
				{
					Result = TestResult.ok;
				}
				else
				{
					Result = TestResult.failed;
				}
				Status = TestStatus.performed;
			}

			private string GetStatusString()
			{
				switch (Status)
				{
					case TestStatus.waiting:
						return "Waiting...";
					case TestStatus.active:
						return "Active";
					case TestStatus.performed:
						return "Performed";
					case TestStatus.skipped:
						return "(skipped)";
				}
				return "6has83hjas98y3";
			}

			private string GetResultString()
			{
				switch (Result)
				{
				case TestResult.unknown:
					return "";
				case TestResult.ok:
					return "OK";
				case TestResult.failed:
					return "FAILED";
				}
				return "6haae83jds983";
			}

			public ListViewItem GetListItem()
			{
				// A waiting entry gets the not-tested icon and an active one the testing icon.
				// CompleteTest always sets ok or failed, so a performed entry gets one of those
				// two icons. A skipped entry keeps an unknown result and falls through to the
				// skipped icon.
				int imageIndex = ICON_NOT_TESTED;
				if (Status == TestStatus.waiting)
				{
					imageIndex = ICON_NOT_TESTED;
				}
				else if (Status == TestStatus.active)
				{
					imageIndex = ICON_TESTING;
				}
				else
				{
					if (Result == TestResult.ok)
					{
						imageIndex = ICON_NOT_TEST_OK;
					}
					else if (Result == TestResult.failed)
					{
						imageIndex = ICON_NOT_TEST_FAILED;
					}
					else if (Status == TestStatus.skipped)
					{
						imageIndex = ICON_SKIPPED;
					}
				}

				string activeState;
				if (_lastKnownState)
				{
					activeState = "1 ACTIVE";
				}
				else
				{
					activeState = "0 inactive";
				}

				return new ListViewItem(new string[] {SensorName, GetStatusString(), GetResultString(), activeState}, imageIndex);
			}

			public override string ToString()
			{
				return string.Format("{0} {1} {2}", SensorName, GetStatusString(), GetResultString() );
			}
		}


		/// <summary>
		/// InitializeComponent runs first so the controls exist. The list stays empty until
		/// ResetTest is called, and timer ticks over an empty list change nothing.
		/// </summary>
		public FormSensorTest(IViewController aViewController, Model_ServiceGUI aModel)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			theViewController = aViewController;
			theModel = aModel;
			theModel.FormCreated(this);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSensorTest));
            this.lviewResult = new System.Windows.Forms.ListView();
            this.colHdrName = new System.Windows.Forms.ColumnHeader();
            this.colHdrStatus = new System.Windows.Forms.ColumnHeader();
            this.colHdrResult = new System.Windows.Forms.ColumnHeader();
            this.colHdrActive = new System.Windows.Forms.ColumnHeader();
            this.imgStatusIcons = new System.Windows.Forms.ImageList(this.components);
            this.btnOK = new System.Windows.Forms.Button();
            this.btnEndTest = new System.Windows.Forms.Button();
            this.btnPrintReport = new System.Windows.Forms.Button();
            this.btnRestartTest = new System.Windows.Forms.Button();
            this.btnSkip = new System.Windows.Forms.Button();
            this.tmrCheckSensors = new System.Windows.Forms.Timer(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblInstructionText = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lviewResult
            // 
            this.lviewResult.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colHdrName,
            this.colHdrStatus,
            this.colHdrResult,
            this.colHdrActive});
            this.lviewResult.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lviewResult.HideSelection = false;
            this.lviewResult.Location = new System.Drawing.Point(8, 128);
            this.lviewResult.Name = "lviewResult";
            this.lviewResult.Size = new System.Drawing.Size(776, 352);
            this.lviewResult.SmallImageList = this.imgStatusIcons;
            this.lviewResult.TabIndex = 6;
            this.lviewResult.UseCompatibleStateImageBehavior = false;
            this.lviewResult.View = System.Windows.Forms.View.Details;
            // 
            // colHdrName
            // 
            this.colHdrName.Text = "Name";
            this.colHdrName.Width = 300;
            // 
            // colHdrStatus
            // 
            this.colHdrStatus.Text = "Status";
            this.colHdrStatus.Width = 150;
            // 
            // colHdrResult
            // 
            this.colHdrResult.Text = "Result";
            this.colHdrResult.Width = 150;
            // 
            // colHdrActive
            // 
            this.colHdrActive.Text = "Active";
            this.colHdrActive.Width = 150;
            // 
            // imgStatusIcons
            // 
            this.imgStatusIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgStatusIcons.ImageStream")));
            this.imgStatusIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.imgStatusIcons.Images.SetKeyName(0, "ImageStatusIcon 0.png");
            this.imgStatusIcons.Images.SetKeyName(1, "ImageStatusIcon 1.png");
            this.imgStatusIcons.Images.SetKeyName(2, "ImageStatusIcon 2.png");
            this.imgStatusIcons.Images.SetKeyName(3, "ImageStatusIcon 3.png");
            this.imgStatusIcons.Images.SetKeyName(4, "ImageStatusIcon 4.png");
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(272, 80);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(72, 32);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnEndTest
            // 
            this.btnEndTest.Location = new System.Drawing.Point(368, 504);
            this.btnEndTest.Name = "btnEndTest";
            this.btnEndTest.Size = new System.Drawing.Size(120, 32);
            this.btnEndTest.TabIndex = 4;
            this.btnEndTest.Text = "End Test";
            this.btnEndTest.Click += new System.EventHandler(this.btnEndTest_Click);
            // 
            // btnPrintReport
            // 
            this.btnPrintReport.Location = new System.Drawing.Point(504, 504);
            this.btnPrintReport.Name = "btnPrintReport";
            this.btnPrintReport.Size = new System.Drawing.Size(112, 32);
            this.btnPrintReport.TabIndex = 3;
            this.btnPrintReport.Text = "Print Report";
            this.btnPrintReport.Click += new System.EventHandler(this.btnPrintReport_Click);
            // 
            // btnRestartTest
            // 
            this.btnRestartTest.Location = new System.Drawing.Point(120, 504);
            this.btnRestartTest.Name = "btnRestartTest";
            this.btnRestartTest.Size = new System.Drawing.Size(152, 32);
            this.btnRestartTest.TabIndex = 2;
            this.btnRestartTest.Text = "Restart Test";
            this.btnRestartTest.Click += new System.EventHandler(this.btnRestartTest_Click);
            // 
            // btnSkip
            // 
            this.btnSkip.Location = new System.Drawing.Point(504, 80);
            this.btnSkip.Name = "btnSkip";
            this.btnSkip.Size = new System.Drawing.Size(72, 32);
            this.btnSkip.TabIndex = 1;
            this.btnSkip.Text = "Skip";
            this.btnSkip.Click += new System.EventHandler(this.btnSkip_Click);
            // 
            // tmrCheckSensors
            // 
            this.tmrCheckSensors.Enabled = true;
            this.tmrCheckSensors.Tick += new System.EventHandler(this.tmrCheckSensors_Tick);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.DarkOrange;
            this.panel1.Controls.Add(this.lblInstructionText);
            this.panel1.Location = new System.Drawing.Point(96, 8);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(632, 72);
            this.panel1.TabIndex = 0;
            // 
            // lblInstructionText
            // 
            this.lblInstructionText.Location = new System.Drawing.Point(0, 0);
            this.lblInstructionText.Name = "lblInstructionText";
            this.lblInstructionText.Size = new System.Drawing.Size(624, 72);
            this.lblInstructionText.TabIndex = 0;
            this.lblInstructionText.Text = "label1";
            this.lblInstructionText.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // FormSensorTest
            // 
            this.BackColor = System.Drawing.Color.PapayaWhip;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.ControlBox = false;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnSkip);
            this.Controls.Add(this.btnRestartTest);
            this.Controls.Add(this.btnPrintReport);
            this.Controls.Add(this.btnEndTest);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lviewResult);
            this.Font = new System.Drawing.Font("Arial", 12F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSensorTest";
            this.Text = "Sensor Test";
            // The full-screen test sits at (0, 0), as the device shows it; a desktop would cascade it.
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Closed += new System.EventHandler(this.FormSensorTest_Closed);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		internal IViewController theViewController;
        private ArrayList _sensorTests = new ArrayList();
        /// <summary>
        /// Indexes _sensorTests. A value equal to Count means the check is finished. Next can push
        /// it past Count, which is why each use is guarded by a less-than-Count test.
        /// </summary>
        private int _currentStep = 0;

        private void Next()
        {
            ++_currentStep;
            RefreshAll();
        }

        private void CheckSensors()
        {
            // One read per tick is shared by all entries, so every entry compares against the same
            // snapshot.
            uint sensorValue = theViewController.GetSensors();
            bool atLeastOneChanged = false;
            foreach (SensorTest test in _sensorTests)
            {
                if (test.UpdateState(sensorValue))
                {
                    atLeastOneChanged = true;
                }
            }
            // The list is rebuilt only when some masked bit changed, not on every tick.
            if (atLeastOneChanged)
            {
                RefreshAll();
            }
        }

        /// <summary>
        /// Takes a fresh sensor read at the moment OK is pressed. Once the steps are used up, it
        /// does nothing.
        /// </summary>
        private void PerformCheck()
        {
            if (_currentStep < _sensorTests.Count)
            {
                ((SensorTest) _sensorTests[_currentStep]).CompleteTest(theViewController.GetSensors());
            }
        }

        private void SkipCurrentTest()
        {
            if (_currentStep < _sensorTests.Count)
            {
                ((SensorTest) _sensorTests[_currentStep]).SkipTest();
            }
        }

        /// <summary>
        /// Clears the list and builds new entries, so each _lastKnownState starts false again. The
        /// order of the Add calls is the order of the steps: eight steps, or ten when the machine
        /// version adds the rinse bottle presence pair.
        /// </summary>
        public void ResetTest()
        {
            _currentStep = 0;
            _sensorTests.Clear();

			_sensorTests.Add(new SensorTest(
				SENSOR_RINSE_HANDLE_OPEN,
				TEST_INSTRUCTION_RINSE_HANDLE_OPEN,
				PATTERN_RINSE_HANDLE_OPEN,ACTIVE_HIGH_RINSE_HANDLE_OPEN
				));

			_sensorTests.Add(new SensorTest(
				SENSOR_RINSE_HANDLE_CLOSED,
				TEST_INSTRUCTION_RINSE_HANDLE_CLOSED,
				PATTERN_RINSE_HANDLE_CLOSED ,
				ACTIVE_HIGH_RINSE_HANDLE_CLOSED
				));

			// Only this hardware version gets the rinse bottle present and not present steps,
			// inserted after the handle steps.
			if (theModel.theHardware.MachineVersion == MachineHardwareEnum.FORSCUS_w_extended_x)
			{
				_sensorTests.Add(new SensorTest(
					SENSOR_RINSE_BOTTLE_PRESENT,
					TEST_INSTRUCTION_RINSE_BOTTLE_PRESENT,
					PATTERN_RINSE_BOTTLE_PRESENT,ACTIVE_HIGH_RINSE_BOTTLE_PRESENT
					));

				_sensorTests.Add(new SensorTest(
					SENSOR_RINSE_BOTTLE_NOT_PRESENT,
					TEST_INSTRUCTION_RINSE_BOTTLE_NOT_PRESENT,
					PATTERN_RINSE_BOTTLE_NOT_PRESENT,ACTIVE_HIGH_RINSE_BOTTLE_NOT_PRESENT
					));
			}

			_sensorTests.Add(new SensorTest(
				SENSOR_WASTE_BOTTLE_PRESENT,
				TEST_INSTRUCTION_WASTE_BOTTLE_PRESENT,
				PATTERN_WASTE_BOTTLE_PRESENT,ACTIVE_HIGH_WASTE_BOTTLE_PRESENT
				));

			_sensorTests.Add(new SensorTest(
				SENSOR_WASTE_BOTTLE_NOT_PRESENT,
				TEST_INSTRUCTION_WASTE_BOTTLE_NOT_PRESENT,
				PATTERN_WASTE_BOTTLE_NOT_PRESENT,ACTIVE_HIGH_WASTE_BOTTLE_NOT_PRESENT
				));

			_sensorTests.Add(new SensorTest(
				SENSOR_RINSE_BOTTLE_EMPTY,
				TEST_INSTRUCTION_RINSE_BOTTLE_EMPTY,
				PATTERN_RINSE_BOTTLE_EMPTY,ACTIVE_HIGH_RINSE_BOTTLE_EMPTY
				));

			_sensorTests.Add(new SensorTest(
				SENSOR_RINSE_BOTTLE_NOT_EMPTY,
				TEST_INSTRUCTION_RINSE_BOTTLE_NOT_EMPTY,
				PATTERN_RINSE_BOTTLE_NOT_EMPTY,ACTIVE_HIGH_RINSE_BOTTLE_NOT_EMPTY
				));

			_sensorTests.Add(new SensorTest(
				SENSOR_WASTE_BOTTLE_FULL,
				TEST_INSTRUCTION_WASTE_BOTTLE_FULL,
				PATTERN_WASTE_BOTTLE_FULL,ACTIVE_HIGH_WASTE_BOTTLE_FULL
				));

			_sensorTests.Add(new SensorTest(
				SENSOR_WASTE_BOTTLE_NOT_FULL,
				TEST_INSTRUCTION_WASTE_BOTTLE_NOT_FULL,
				PATTERN_WASTE_BOTTLE_NOT_FULL,ACTIVE_HIGH_WASTE_BOTTLE_NOT_FULL
				));


			RefreshAll();
        }

        /// <summary>
        /// Rebuilds every row from scratch. EndUpdate sits in finally so the list resumes drawing
        /// even if building a row throws. The orange panel then shows the current step's
        /// instruction, or the end text once _currentStep reaches Count.
        /// </summary>
        private void RefreshAll()
        {
            lviewResult.BeginUpdate();
            try
            {
                lviewResult.Items.Clear();
                foreach (SensorTest test in _sensorTests)
                {
                    lviewResult.Items.Add(test.GetListItem());
                }
            }
            finally
            {
                lviewResult.EndUpdate();
            }
            if (_currentStep < _sensorTests.Count)
            {
                SensorTest sensor = _sensorTests[_currentStep] as SensorTest;
                lblInstructionText.Text = sensor.TestInstruction;
            }
            else
            {
                lblInstructionText.Text = "End of test.";
            }
        }

        /// <summary>
        /// The report holds the model header, then each entry's ToString followed by a blank line,
        /// then the footer.
        /// </summary>
        private void PrintReport()
        {
            ArrayList printStrings = new ArrayList();

            try
            {
                string barCode = theViewController.GetSerialNo();

                foreach (string line in Model_ServiceGUI.PrintHeader("Sensor Test Report",barCode))
                {
                    printStrings.Add(line);
                }

                foreach (SensorTest sensor in _sensorTests)
                {
                    printStrings.Add(sensor.ToString());
                    printStrings.Add("");
                }

                foreach (string line in Model_ServiceGUI.PrintFooter())
                {
                    printStrings.Add(line);
                }

                // An empty returned path is taken to mean the file was not written. The operator
                // is told either way, and the printer question still follows.
                string fileSaved = Model_ServiceGUI.PrintStringsToFile(printStrings,"SensorLog.txt");

                if (fileSaved == "")
                {
                    MessageBox.Show("File not saved, please retry");
                }
                else
                {
                    MessageBox.Show(String.Format("Log saved in {0}", fileSaved),"Save confirmation");
                }

                // The second button, No, is the default, so pressing Enter skips printing.
                if (MessageBox.Show(
                    "Print strings to printer",
                    "Printer question", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2 ) 
                    == DialogResult.Yes)
                {
                    Model_ServiceGUI.PrintStringsToPrinter(printStrings);
                }
            }
            catch
            {
                //There is some error, but it doesn't matter
            }
        }

        private void btnRestartTest_Click(object sender, System.EventArgs e)
        {
            ResetTest();
        }

        private void btnEndTest_Click(object sender, System.EventArgs e)
        {
            // Hiding keeps the form, its list and its timer alive, so reshowing it continues from
            // the same step. The Closed handler does not run here.
            this.Hide();
        }

        /// <summary>
        /// Grades before advancing, so the result belongs to the step whose instruction was on
        /// screen. Past the last step, OK only keeps increasing _currentStep.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            PerformCheck();
            Next();
        }

        private void btnPrintReport_Click(object sender, System.EventArgs e)
        {
            PrintReport();
        }

        /// <summary>
        /// Mirrors OK, but marks the step skipped instead of reading the sensors.
        /// </summary>
        private void btnSkip_Click(object sender, System.EventArgs e)
        {
            SkipCurrentTest();
            Next();
        }

        private void tmrCheckSensors_Tick(object sender, System.EventArgs e)
        {
            CheckSensors();
        }

        /// <summary>
        /// Stops polling so no GetSensors call arrives after the form is closed. It then reports OK
        /// to whoever showed the form.
        /// </summary>
        private void FormSensorTest_Closed(object sender, System.EventArgs e)
        {
            tmrCheckSensors.Enabled = false;
            DialogResult = DialogResult.OK;
        }
	}
}
