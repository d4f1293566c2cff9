/*
 * Runs a noise measurement on the instrument and shows the results in this form. It works through
 * the head form, Form1, which sets the filter, returns the samples and switches logging. A run
 * measures VIS, and then UV and black unless single cycle is checked or Stop was pressed. For each
 * filter, ProcessMeasurements drops the leading NaN samples, computes a mean and max for each
 * block of samples into dataTable, and adds two summary rows. The grid is then saved as XML and
 * the VIS samples as tab-separated text. The button caption ("Start", "Stop", "Wait") holds the
 * run state, and Application.DoEvents lets a Stop click re-enter StartMethod while a run is in
 * progress.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using MILEDEX;
using MILEDEX.Commands;
using System.IO;
using Microsoft.Win32;

namespace RennodexTest
{
	/// <summary>
	/// R2SM = Res2Sum Mean/Max
	/// </summary>
	public class FormR2S : Form
	{
		R2SClass dataTable;
		Form1 theHeadForm;
		List<Res2SumObject> MeasuredRes2Sums;

		private const string IDENT_KEY = "HKEY_CURRENT_USER\\SYSTEM\\Ident";
		/// <summary>
		/// These initializers run before the constructor body. Convert.ToString turns a null from a
		/// missing key into an empty string. ActivateForm(int) may later replace these values with
		/// the Form1 statics.
		/// </summary>
		private string DeviceName = Convert.ToString(Registry.GetValue(IDENT_KEY, "Name", ""));
		private string MainBoardName = Convert.ToString(Registry.GetValue(IDENT_KEY, "MainBoard", ""));
		private string DetectorName = Convert.ToString(Registry.GetValue(IDENT_KEY, "Detector", ""));

		/// <summary>
		/// Set at the start of each ProcessMeasurements call, so after a full run it holds the
		/// start time of the black measurement. Both the grid times and the raw-file times are
		/// offsets from this value.
		/// </summary>
		DateTime dateTimeStart;

		/// <summary>
		/// After an autostarted run this timer is enabled, and every tick plays the stop sound
		/// again. It repeats until btnOK_Click disables it.
		/// </summary>
		private System.Windows.Forms.Timer aTimer = new System.Windows.Forms.Timer();

		System.ComponentModel.IContainer components;
		private System.Windows.Forms.DataGrid dataGrid1;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnStart;
		private System.Windows.Forms.Label lblProgress;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBoxFilename;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.RadioButton rb150;
		private System.Windows.Forms.RadioButton rb330;
		private System.Windows.Forms.RadioButton rb630;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.RadioButton rbManual;
		private System.Windows.Forms.CheckBox cbBattery;
		private System.Windows.Forms.Panel pnlResults;
        private Label lblBadCountGraph;
        private Label lblLimitCountGraph;
        private Label lblGoodCountGraph;
        private Label label3;
        private ProgressBar progressBarSaving;
        private Label lblBadCount;
        private Label lblLimitCount;
        private Label lblGoodCount;

		/// <summary>
		/// This holds the requested sample count until ProcessMeasurements replaces it with the
		/// number of valid samples. GetMean and the UV/black decision in StartMethod both read it.
		/// </summary>
		int NR_OF_MEASUREMENTS = 630;
		/// <summary>
		/// Block size used by GetMean. ProcessMeasurements sets it for the length of one
		/// calculation and then restores 30.
		/// </summary>
		int NR_OF_R2S_PER_MEANMAX = 30;

        static private string StartNoiseMeasurement = @"C:\MDIA\MCU\NoiseMeasurementStart.wav";
        static private string StopNoiseMeasurement = @"C:\MDIA\MCU\NoiseMeasurementStop.wav";


        public FormR2S(Form1 aForm)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			theHeadForm = aForm;
			dataTable = new R2SClass("Mean and Max Res2Sum");

			// The table style below only sets the width of the time column. It takes effect only
			// if the bound table's name matches "Res2SumData".
			dataGrid1.DataSource = dataTable;
			DataGridTableStyle myTableStyle = new DataGridTableStyle();
			myTableStyle.MappingName = "Res2SumData";
			DataGridTextBoxColumn col1 = new DataGridTextBoxColumn();
			col1.MappingName = R2SClass.TableTime;
			col1.HeaderText = R2SClass.TableTime;
			col1.Width = 200;
			myTableStyle.GridColumnStyles.Add(col1);
			dataGrid1.TableStyles.Add(myTableStyle);
			// The default file name is the device name plus a timestamp to the second. It is also
			// copied to the clipboard.
			textBoxFilename.Text = DeviceName + " Brusmätning " + System.DateTime.Now.ToString("yyyyMMdd HHmmss");
			Clipboard.SetText(textBoxFilename.Text);

			aTimer.Enabled = false;
			aTimer.Tick += new EventHandler(aTimer_Tick);
		}

		private void aTimer_Tick(Object sender, EventArgs e)
		{
			// The timer is not disabled here, so the sound repeats every Form1.playInterval
			// seconds.
			MILEDEX.WinCEControls.Sound.Play(StopNoiseMeasurement, true);
		}

		public delegate void UpdateCounterDelegate(UInt32 value);
		public void UpdateCounter(uint value)
		{
			lblProgress.Text = string.Format("Index = {0}", value);
		}

		/// <summary>
		/// Close the form
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			aTimer.Enabled = false;
			Close();
			// The head form's reference is cleared only after Close has returned.
			theHeadForm.formR2S = null;
		}

		/// <summary>
		/// Set all grid values to zero
		/// </summary>
		private void ClearDataGrid()
		{
			// Cells are set to empty strings, not zero, so rows that the next run does not fill
			// stay blank.
			for (int i = 0; i < dataTable.Rows.Count; i++)
			{
				dataTable.Rows[i][R2SClass.BlackMean] = "";
				dataTable.Rows[i][R2SClass.VISMean] = "";
				dataTable.Rows[i][R2SClass.UVMean] = "";
				dataTable.Rows[i][R2SClass.BlackMax] = "";
				dataTable.Rows[i][R2SClass.VISMax] = "";
				dataTable.Rows[i][R2SClass.UVMax] = "";
			}
			dataGrid1.Update();
		}

		/// <summary>
		/// Activate the noise measurement form for manual measurement
		/// </summary>
		public void ActivateForm()
		{
			Location = new Point(0, 0);	
			this.Show();
		}

		/// <summary>
		/// Activate the noise measurement form and start the noise measurement when 
		/// the instrument timer interval is greater than zero
		/// </summary>
		/// <param name="anInterval">Instrument timer interval</param>
		public void ActivateForm(int anInterval)
		{
			ActivateForm();

            // Zero or a negative interval only shows the form. A positive interval also takes the
            // identity strings from Form1 and starts a run at once.
            if (anInterval > 0)
			{
                MILEDEX.WinCEControls.Sound.Play(StartNoiseMeasurement, true);

                DeviceName = Form1.Device;
                MainBoardName = Form1.MainBoard;
                DetectorName = Form1.Detector;

                //Run Start button
                btnStart_Click(this, new System.EventArgs());
			}
		}

		/// <summary>
		/// detects the offset for the list
		/// </summary>
		/// <param name="res2Sums"></param>
		/// <returns></returns>
		private int GetOffset(List<Res2SumObject> res2Sums)
		{
			int offset = 0;
			// Counts the leading NaN samples. For example [NaN, NaN, 1.2, NaN] gives 2, an all-NaN
			// list gives Count, and an empty list gives 0.
			for (; offset < res2Sums.Count && double.IsNaN(res2Sums[offset].Res2Sum); offset++)
			{
			}

			return offset;
		}

		/// <summary>
		/// Method for calculating the mean and max values of each block of samples
		/// </summary>
        private List<double> GetMean(List<Res2SumObject> res2Sums, out List<double> maxList)
		{
			List<double> meanList = new List<double>();
			maxList = new List<double>();
			double theMax = 0.0;
			double dSum = 0.0;
			int i = 0;
			// Computes the offset again from the same list, so the blocks start at the first valid
			// sample, just as in ProcessMeasurements.
			int offset = GetOffset(res2Sums);

			// The number of blocks is N / B - 1 in integer division. Block i covers indices offset
			// + i*B to offset + i*B + B - 1. For example, N = 600 and B = 31 give 19 - 1 = 18
			// blocks, and the highest index read is 30 + 17*31 + 30 = 587.
			for (; i < NR_OF_MEASUREMENTS / NR_OF_R2S_PER_MEANMAX - 1; i++)
			{
				{
					dSum = 0.0;
					// MinValue ensures the first sample of each block becomes the max, even when
					// all its values are negative.
					theMax = double.MinValue;
					for (int j = 0; j < NR_OF_R2S_PER_MEANMAX; j++)
					{
						if (res2Sums[i * NR_OF_R2S_PER_MEANMAX + j + offset].Res2Sum > theMax)
						{
							theMax = res2Sums[i * NR_OF_R2S_PER_MEANMAX + j + offset].Res2Sum;
						}
						dSum += res2Sums[i * NR_OF_R2S_PER_MEANMAX + j + offset].Res2Sum;
					}
					dSum /= NR_OF_R2S_PER_MEANMAX;
					meanList.Add(dSum);
					maxList.Add(theMax);
				}
			}
			return meanList;
		}

		/// <summary>
		/// Wait the specified time
		/// </summary>
		/// <param name="seconds">Time to wait in seconds</param>
		private void Wait(int seconds)
		{

            System.DateTime startTime = System.DateTime.Now;
			// Busy-waits while pumping messages, so the UI stays responsive and a Stop click can
			// be handled during the wait. The wait itself always runs its full length.
			while (System.DateTime.Now < startTime.AddSeconds(seconds))
			{
				Application.DoEvents();
			}
		}

		/// <summary>
		/// Set the specified filter, calls a wait method to allow illumination to
		/// become stable
		/// </summary>
		/// <param name="aFilter">UV, VIS or Black</param>
		private void SetFilter(WavelengthNames aFilter)
		{
			theHeadForm.SetFilter(aFilter);
			lblProgress.Text = "Waiting";
			// Ten seconds pass before each filter is measured, whether or not Stop is pressed.
			Wait(10);
		}

		/// <summary>
		/// For each 20 blocks calculate the mean value for the blocks
		/// </summary>
		/// <returns>The list of absolute results</returns>
		private List<Res2SumObject> ProcessMeasurements(string columnNameMean, string columnNameMax)
		{
			dateTimeStart = System.DateTime.Now;
			// NR_OF_MEASUREMENTS is passed as the count. After the VIS call it holds VIS's valid
			// count, so UV and black request that number. For example, 630 requested with 30
			// leading NaNs means UV asks for 600.
			List<Res2SumObject> res2Sums = theHeadForm.NoiseRes2Sums(NR_OF_MEASUREMENTS, MeasurementSource.detector_signal_sensor);
            int offset = GetOffset(res2Sums);
			NR_OF_MEASUREMENTS = res2Sums.Count - offset;
            // The block size is chosen so that about 20 blocks fit. With 600 valid samples, 600/20
            // + 1 = 31, and GetMean then yields 18 blocks. With 10 valid samples the block size is
            // 1 and there are 9 blocks.
            NR_OF_R2S_PER_MEANMAX = (NR_OF_MEASUREMENTS / 20) + 1;

			// When no valid samples came back, the grid is left untouched and NR_OF_MEASUREMENTS
			// stays 0. StartMethod uses that 0 to skip UV and black.
			if (NR_OF_MEASUREMENTS > 0)
			{
				// Calculate Mean values
				List<double> maxValues = new List<double>();
				List<double> meanList = GetMean(res2Sums, out maxValues);
				// Insert results in table.
				// The size of meanList and maxValues are the same
				double dMean = 0;
				double dMax = double.MinValue;
				double dMeanMean = 0;
				double dMaxMax = double.MinValue;
				for (int i = 0; i < meanList.Count; i++)
				{
					dataTable.Rows[i][columnNameMean] = meanList[i].ToString("F4");
					dataTable.Rows[i][columnNameMax] = maxValues[i].ToString("F4");
					// The row time is dateTimeStart plus the ms of sample i*B, counted from the
					// start of the list without the offset.
					dataTable.Rows[i][R2SClass.TableTime] = dateTimeStart.AddMilliseconds(res2Sums[i * NR_OF_R2S_PER_MEANMAX].ms);
					if (maxValues[i] > dMax)
					{
						dMax = maxValues[i];
					}
					// dMean and dMax cover every block. dMeanMean and dMaxMax skip block 0. With a
					// single block, dMeanMean is 0/0, which gives NaN, and dMaxMax stays MinValue.
					if (i > 0)
					{
						if (maxValues[i] > dMaxMax)
						{
							dMaxMax = maxValues[i];
						}
						dMeanMean += meanList[i];
					}
					dMean += meanList[i];
				}
				dMean /= meanList.Count;
				dMeanMean /= meanList.Count - 1;
				// The second-to-last row receives the all-block mean and max, and the last row
				// receives the values without block 0. This relies on dataTable having at least
				// meanList.Count + 2 rows.
				dataTable.Rows[dataTable.Rows.Count-2][columnNameMean] = dMean.ToString("F4");
				dataTable.Rows[dataTable.Rows.Count-2][columnNameMax] = dMax.ToString("F4");
				dataTable.Rows[dataTable.Rows.Count-1][columnNameMean] = dMeanMean.ToString("F4");
				dataTable.Rows[dataTable.Rows.Count-1][columnNameMax] = dMaxMax.ToString("F4");
				dataGrid1.Update();
				Application.DoEvents();
			}
			// The default is restored so that a later GetMean call outside this method uses 30.
			NR_OF_R2S_PER_MEANMAX = 30;
			return res2Sums;
		}

		private List<Res2SumObject> MeasureBlack()
		{
			// IsLogging is flipped rather than set. A VIS-only run therefore flips it twice (here
			// and before saving), and a full run flips it four times.
			theHeadForm.IsLogging = !theHeadForm.IsLogging;//Include the Log Temperature button
			SetFilter(WavelengthNames.WavelengthBlack);
			lblProgress.Text = "Measuring black";
            return ProcessMeasurements(R2SClass.BlackMean, R2SClass.BlackMax);
		}

		private List<Res2SumObject> MeasureVIS()
		{
			theHeadForm.IsLogging = !theHeadForm.IsLogging;//Include the Log Temperature button
			SetFilter(WavelengthNames.WavelengthVIS);
			lblProgress.Text = "Measuring VIS";
			return ProcessMeasurements(R2SClass.VISMean, R2SClass.VISMax);
		}

		private List<Res2SumObject> MeasureUV()
		{
			theHeadForm.IsLogging = !theHeadForm.IsLogging;//Include the Log Temperature button
			SetFilter(WavelengthNames.WavelengthUV);
			lblProgress.Text = "Measuring UV";
			return ProcessMeasurements(R2SClass.UVMean, R2SClass.UVMax);
		}

        private void SetLabel(Label theLabel, Label theGraphLabel, int theCount, int totalCount)
        {
            // The count is given as a percentage of the total, with 2 pixels of bar width per
            // percent. For example, 3 of 12 gives "3 (25.0 %)" and a 50-pixel bar. When all counts
            // are zero, the fraction is NaN.
            double fraction = (((double)theCount * 100) / (double)totalCount);
            theGraphLabel.Width = (int)(fraction * 2);
            theLabel.Text = String.Format("{0} ({1:F1} %)", theCount, fraction);
        }

        /// <summary>
        /// Method for setting the fields that calculate the prognosis count values
        /// </summary>
        public delegate void SetPrognosisFieldsDelegate(int GoodCount, int LimitCount, int BadCount);

        /// <summary>
        /// Method for setting the fields that calculate the prognosis count values
        /// </summary>
        public void SetPrognosisFields(int GoodCount, int LimitCount, int BadCount)
        {
            int totalCount = GoodCount + LimitCount + BadCount;
            SetLabel(lblGoodCount, lblGoodCountGraph, GoodCount, totalCount);
            SetLabel(lblLimitCount, lblLimitCountGraph, LimitCount, totalCount);
            SetLabel(lblBadCount, lblBadCountGraph, BadCount, totalCount);
        }

        private delegate void StartMethodDelegate(System.Object sender, System.EventArgs e);
		private void StartMethod(System.Object sender, System.EventArgs e)
		{
			// The caption is the state. "Start" begins a run, "Stop" means a run is in progress,
			// and "Wait" ignores clicks because neither branch matches it.
			if (btnStart.Text == "Start")
			{
				// Initialisation
				btnStart.Text = "Stop";
				this.btnOK.Enabled = false;
				Application.DoEvents();
				ClearDataGrid();

                // When autostarted, Form1.interval is used as the sample count and the radio
                // buttons are ignored. Manual mode requests 0 samples.
                if (Form1.autoStart)
                {
                    NR_OF_MEASUREMENTS = Form1.interval;
                }
                else if (rb630.Checked)
                {
                    //600 + 30
                    NR_OF_MEASUREMENTS = 630;
                }
                else if (rb330.Checked)
                {
                    //300 + 30
                    NR_OF_MEASUREMENTS = 330;
                }
                else if (rb150.Checked)
                {
                    //120 + 30
                    NR_OF_MEASUREMENTS = 150;
                }
                else if (rbManual.Checked)
                {
                    NR_OF_MEASUREMENTS = 0;
                }
                // Only the VIS samples are kept for the raw file. The lists returned by MeasureUV
                // and MeasureBlack are discarded.
                MeasuredRes2Sums = MeasureVIS();

                if (Form1.autoStart)
                {
                    MILEDEX.WinCEControls.Sound.Play(StopNoiseMeasurement, true);
				}

				// UV and black run only when VIS returned valid samples, single cycle is
				// unchecked and Stop has not been clicked.
				if (NR_OF_MEASUREMENTS > 0 && !cbBattery.Checked && btnStart.Text == "Stop")
				{
					MeasureUV();
					// Checked again because a Stop click handled during the UV wait or measurement
					// changes the caption.
					if (btnStart.Text == "Stop")
					{
						MeasureBlack();
					}
				}
				// A Stop click has already ended the run in the branch below; it is not saved.
				if (btnStart.Text != "Stop")
				{
					btnStart.Text = "Start";
					lblProgress.Text = "Ready with measurement";
					return;
				}

				// "Wait" blocks re-entry while saving runs. Logging is switched off before the
				// save so that the files are written after logging has stopped.
				btnStart.Text = "Wait";
				this.btnOK.Enabled = true;
				Application.DoEvents();
				theHeadForm.IsLogging = !theHeadForm.IsLogging;//Exclude the Log Temperature button
				theHeadForm.Invoke(new Form1.ToggleLogDelegate(theHeadForm.ToggleLog), new object[] { false }); //Turn off logging
				btnSave_Click(sender, e);
				btnStart.Text = "Start";
				lblProgress.Text = "Ready with measurement";

				// The repeating stop sound is armed only for autostarted runs that have a positive
				// playInterval.
				if (Form1.autoStart && Form1.playInterval > 0)
				{
					aTimer.Interval = Form1.playInterval * 1000;
					aTimer.Enabled = true;
				}
			}
			else 
			{
				// This branch is reached re-entrantly through DoEvents while the outer StartMethod
				// call is still measuring. It only changes the caption and switches logging off.
				// The outer call then sees that the caption is not "Stop" and returns without
				// saving.
				if (btnStart.Text.Equals("Stop"))
				{
					//stop the current measurement
					btnStart.Text = "Wait";
					this.btnOK.Enabled = true;
					Application.DoEvents();
					theHeadForm.IsLogging = !theHeadForm.IsLogging;//Exclude the Log Temperature button
					theHeadForm.Invoke(new Form1.ToggleLogDelegate(theHeadForm.ToggleLog), new object[] {false}); //Turn off logging
					lblProgress.Text = "Ready with measurement";
					Application.DoEvents();
				}
			}
		}

		/// <summary>
		/// Start method, also called when the measurement is started automatically
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnStart_Click(object sender, System.EventArgs e)
		{
            if (Form1.autoStart)
            {
                // The caption shows the autostart sample count. StartMethod is then called
                // directly, so btnStart_Click is the single entry point for manual and automatic
                // starts.
                this.Text = string.Format("Noise measurements - Autostarted ({0})", Form1.interval);
            }
            Application.DoEvents();
			StartMethod(sender, e);
		}

		private void btnPopulateGrid_Click(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// Save the raw data of measurements in a text format 
		/// </summary>
		/// <param name="fileName">File to write</param>
		/// <param name="Res2Sums">The measurements</param>
		/// <param name="deviceName">Name of the storage medium</param>
		private void SaveRawData(string fileName, List<Res2SumObject> Res2Sums, string deviceName)
		{
			// One progress step is made for each 100 rows. For example, 630 samples give a maximum
			// of 6. Steps happen at i = 0, 100, …, 600, the last one is capped by the check below,
			// and the bar is then forced to full.
			progressBarSaving.Maximum = Res2Sums.Count/100;
			progressBarSaving.Value = 0;
			try
			{
				progressBarSaving.Visible = true;
				// A failure opening or writing the file is caught below and shown in a message
				// box, so the caller's catch never sees it. If Res2Sums is null, the exception is
				// thrown before this try.
				StreamWriter sw = new StreamWriter(fileName);
				try
				{
					// Save the summary data first
					sw.WriteLine("Device=" + DeviceName);
					sw.WriteLine("MainBoard=" + MainBoardName);
					sw.WriteLine("Detector=" + DetectorName);
					sw.WriteLine();
					sw.WriteLine("Time\tVolt\tCounts\tNoise");
					DateTime myDateTime = dateTimeStart;
					for (int i = 0; i < Res2Sums.Count; i++)
					{
						if (i%100 == 0 &&
							progressBarSaving.Value < progressBarSaving.Maximum)
						{
							progressBarSaving.Value++;
						}
						// Samples without a noise value are written with three columns. Valid
						// samples add a fourth, noise column with four decimals.
						if (double.IsNaN(Res2Sums[i].Res2Sum))
						{
							sw.WriteLine(string.Format("{0}\t{1:F6}\t{2}", myDateTime.AddMilliseconds(Res2Sums[i].ms).ToString("yyyyMMdd HHmmss"), Res2Sums[i].Result, Res2Sums[i].Value));
						}
						else
						{
							sw.WriteLine(string.Format("{0}\t{1:F6}\t{2}\t{3:F4}", myDateTime.AddMilliseconds(Res2Sums[i].ms).ToString("yyyyMMdd HHmmss"), Res2Sums[i].Result, Res2Sums[i].Value, Res2Sums[i].Res2Sum));
						}
					}
					progressBarSaving.Value = progressBarSaving.Maximum;
				}
				finally
				{
					sw.Close();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(String.Format("An unexpected error occured: {0}", ex.Message), String.Format("Error saving raw data to {0}", this.DeviceName));
			}
		}

		/// <summary>
		/// The given path is checked first, then E:, F: and G: in that order. The first drive that
		/// exists is written back through usb. On failure, usb is left as G:\.
		/// </summary>
		private bool FindUSB(ref string usb)
		{
			if (Directory.Exists(usb))
			{
				return true;
			}
			usb = @"E:\";
			if (Directory.Exists(usb))
			{
				return true;
			}
			usb = @"F:\";
			if (Directory.Exists(usb))
			{
				return true;
			}
			usb = @"G:\";
			if (Directory.Exists(usb))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Save the current summary data
		/// </summary>
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			string path;
			string usb = @"D:\";

            string sdcard = @"C:\MDIA\SDMEMORY";
            // The SD folder and the removable drive are handled independently. When both exist,
            // the same pair of files is written to each, and a failure on one does not stop the
            // other.
            if (Directory.Exists(sdcard))
            {
                try
                {
                    // The text box value is used as the base name, and ".xml" and ".txt" are
                    // added. ValidateFileName has already removed any directory or extension.
                    path = Path.Combine(sdcard, textBoxFilename.Text);
                    dataTable.WriteXml(path + ".xml");  //Save the table values
                    SaveRawData(path + ".txt", MeasuredRes2Sums, "SD card");
                }
                catch (Exception ex)
                {
                    MessageBox.Show(String.Format("An unexpected error occured: {0}", ex.Message), String.Format("Error saving summary data to SD card"));
                }
            }

            if (FindUSB(ref usb) && Directory.Exists(usb))
            {
                try
                {
                    path = Path.Combine(usb, textBoxFilename.Text);
                    dataTable.WriteXml(path + ".xml");  //Save the table values
                    SaveRawData(path + ".txt", MeasuredRes2Sums, "USB memory");
                }
                catch (Exception ex)
                {
                    MessageBox.Show(String.Format("An unexpected error occured: {0}", ex.Message), String.Format("Error saving summary data to USB memory"));
                }
            }

            // The progress bar is hidden only here, after both save targets have been tried.
            progressBarSaving.Visible = false;
        }

        private void textBoxFilename_GotFocus(object sender, System.EventArgs e)
        {
        }

        private void textBoxFilename_LostFocus(object sender, System.EventArgs e)
        {
            ValidateFileName();
        }

        private void ValidateFileName()
        {
            string fn = textBoxFilename.Text;
            // Removes any directory part and the last extension. For example, "run1.txt" becomes
            // "run1". A name such as "Dev 1.5 run" loses everything after the last dot.
            string fn1 = Path.GetFileNameWithoutExtension(fn);
            this.textBoxFilename.Text = fn1;
            Clipboard.SetText(fn1);
        }

        private void textBoxFilename_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                ValidateFileName();
            }
        }

        private void cbBattery_CheckStateChanged(object sender, EventArgs e)
        {
            // The texts shown for the three lengths depend on whether only VIS is measured or all
            // three filters are.
            if (cbBattery.Checked)
            {
                rb150.Text = "120 cycles (3 minutes)";
                rb330.Text = "300 cycles (6 minutes)";
                rb630.Text = "600 cycles (11 minutes)";
            }
            else
            {
                rb150.Text = "120 cycles (8 minutes)";
                rb330.Text = "300 cycles (17 minutes)";
                rb630.Text = "600 cycles (32 minutes)";
            }
        }

        private void rbManual_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rbManual.Checked)
            {
                // Manual mode forces single-cycle VIS measurement and locks the checkbox. Leaving
                // manual mode unlocks the checkbox but leaves it checked.
                this.cbBattery.Checked = true;
            }
            this.cbBattery.Enabled = !this.rbManual.Checked;
        }

        private void lblLimitCountGraph_ParentChanged(object sender, EventArgs e)
        {

        }

        private void lblBadCountGraph_ParentChanged(object sender, EventArgs e)
        {

        }

        private void FormR2S_LocationChanged(object sender, EventArgs e)
        {
            // The form is pinned at the origin: any move puts it back at (0, 0), as ActivateForm
            // also does.
            Point loc = new Point(0, 0);
            if (Location != loc)
                Location = loc;
        }

        #region Windows Form Designer generated code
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

		/// <summary>
		/// The designer defaults select Manual and check single cycle, so a new form does a
		/// VIS-only manual run unless the user changes them. The constructor replaces the file name
		/// text set here.
		/// </summary>
		private void InitializeComponent()
		{
			this.dataGrid1 = new System.Windows.Forms.DataGrid();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnStart = new System.Windows.Forms.Button();
			this.lblProgress = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.textBoxFilename = new System.Windows.Forms.TextBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.rbManual = new System.Windows.Forms.RadioButton();
			this.rb150 = new System.Windows.Forms.RadioButton();
			this.rb330 = new System.Windows.Forms.RadioButton();
			this.rb630 = new System.Windows.Forms.RadioButton();
			this.label2 = new System.Windows.Forms.Label();
			this.cbBattery = new System.Windows.Forms.CheckBox();
			this.pnlResults = new System.Windows.Forms.Panel();
			this.lblBadCount = new System.Windows.Forms.Label();
			this.lblLimitCount = new System.Windows.Forms.Label();
			this.lblGoodCount = new System.Windows.Forms.Label();
			this.lblBadCountGraph = new System.Windows.Forms.Label();
			this.lblLimitCountGraph = new System.Windows.Forms.Label();
			this.lblGoodCountGraph = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.progressBarSaving = new System.Windows.Forms.ProgressBar();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
			this.panel1.SuspendLayout();
			this.pnlResults.SuspendLayout();
			this.SuspendLayout();
			// 
			// dataGrid1
			// 
			this.dataGrid1.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
			this.dataGrid1.DataMember = "";
			this.dataGrid1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGrid1.Location = new System.Drawing.Point(4, 16);
			this.dataGrid1.Name = "dataGrid1";
			this.dataGrid1.Size = new System.Drawing.Size(577, 431);
			this.dataGrid1.TabIndex = 0;
			// 
			// btnSave
			// 
			this.btnSave.Location = new System.Drawing.Point(566, 505);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(101, 44);
			this.btnSave.TabIndex = 2;
			this.btnSave.Text = "Save";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(676, 506);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(101, 44);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "Close";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnStart
			// 
			this.btnStart.Location = new System.Drawing.Point(672, 11);
			this.btnStart.Name = "btnStart";
			this.btnStart.Size = new System.Drawing.Size(101, 44);
			this.btnStart.TabIndex = 1;
			this.btnStart.Text = "Start";
			this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
			// 
			// lblProgress
			// 
			this.lblProgress.Location = new System.Drawing.Point(4, 0);
			this.lblProgress.Name = "lblProgress";
			this.lblProgress.Size = new System.Drawing.Size(637, 31);
			this.lblProgress.TabIndex = 12;
			this.lblProgress.Text = "Press start to begin noise measurement";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(6, 474);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(84, 28);
			this.label1.TabIndex = 11;
			this.label1.Text = "File Name";
			// 
			// textBoxFilename
			// 
			this.textBoxFilename.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
			this.textBoxFilename.Location = new System.Drawing.Point(6, 509);
			this.textBoxFilename.Name = "textBoxFilename";
			this.textBoxFilename.Size = new System.Drawing.Size(539, 33);
			this.textBoxFilename.TabIndex = 6;
			this.textBoxFilename.Text = "RedAdapter 20100729 080600";
			this.textBoxFilename.GotFocus += new System.EventHandler(this.textBoxFilename_GotFocus);
			this.textBoxFilename.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxFilename_KeyPress);
			this.textBoxFilename.LostFocus += new System.EventHandler(this.textBoxFilename_LostFocus);
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.panel1.Controls.Add(this.rbManual);
			this.panel1.Controls.Add(this.rb150);
			this.panel1.Controls.Add(this.rb330);
			this.panel1.Controls.Add(this.rb630);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Location = new System.Drawing.Point(609, 66);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(163, 180);
			this.panel1.TabIndex = 10;
			// 
			// rbManual
			// 
			this.rbManual.Checked = true;
			this.rbManual.Location = new System.Drawing.Point(15, 37);
			this.rbManual.Name = "rbManual";
			this.rbManual.Size = new System.Drawing.Size(133, 26);
			this.rbManual.TabIndex = 5;
			this.rbManual.TabStop = true;
			this.rbManual.Text = "Manual";
			this.rbManual.CheckedChanged += new System.EventHandler(this.rbManual_CheckedChanged);
			// 
			// rb150
			// 
			this.rb150.Location = new System.Drawing.Point(15, 137);
			this.rb150.Name = "rb150";
			this.rb150.Size = new System.Drawing.Size(133, 26);
			this.rb150.TabIndex = 3;
			this.rb150.Text = "120 cycles (3 minutes)";
			// 
			// rb330
			// 
			this.rb330.Location = new System.Drawing.Point(15, 103);
			this.rb330.Name = "rb330";
			this.rb330.Size = new System.Drawing.Size(133, 26);
			this.rb330.TabIndex = 2;
			this.rb330.Text = "300 cycles (6 minutes)";
			// 
			// rb630
			// 
			this.rb630.Location = new System.Drawing.Point(15, 70);
			this.rb630.Name = "rb630";
			this.rb630.Size = new System.Drawing.Size(145, 26);
			this.rb630.TabIndex = 1;
			this.rb630.Text = "600 cycles (11 minutes)";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(15, 10);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(133, 26);
			this.label2.TabIndex = 6;
			this.label2.Text = "Measurement Length";
			// 
			// cbBattery
			// 
			this.cbBattery.Checked = true;
			this.cbBattery.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbBattery.Location = new System.Drawing.Point(613, 479);
			this.cbBattery.Name = "cbBattery";
			this.cbBattery.Size = new System.Drawing.Size(161, 26);
			this.cbBattery.TabIndex = 9;
			this.cbBattery.Text = "Single cycle (VIS only)";
			this.cbBattery.CheckStateChanged += new System.EventHandler(this.cbBattery_CheckStateChanged);
			// 
			// pnlResults
			// 
			this.pnlResults.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.pnlResults.Controls.Add(this.lblBadCount);
			this.pnlResults.Controls.Add(this.lblLimitCount);
			this.pnlResults.Controls.Add(this.lblGoodCount);
			this.pnlResults.Controls.Add(this.lblBadCountGraph);
			this.pnlResults.Controls.Add(this.lblLimitCountGraph);
			this.pnlResults.Controls.Add(this.lblGoodCountGraph);
			this.pnlResults.Controls.Add(this.label3);
			this.pnlResults.Location = new System.Drawing.Point(609, 260);
			this.pnlResults.Name = "pnlResults";
			this.pnlResults.Size = new System.Drawing.Size(163, 210);
			this.pnlResults.TabIndex = 1;
			// 
			// lblBadCount
			// 
			this.lblBadCount.Location = new System.Drawing.Point(13, 136);
			this.lblBadCount.Name = "lblBadCount";
			this.lblBadCount.Size = new System.Drawing.Size(135, 26);
			this.lblBadCount.TabIndex = 0;
			this.lblBadCount.Text = "0";
			// 
			// lblLimitCount
			// 
			this.lblLimitCount.Location = new System.Drawing.Point(13, 80);
			this.lblLimitCount.Name = "lblLimitCount";
			this.lblLimitCount.Size = new System.Drawing.Size(135, 26);
			this.lblLimitCount.TabIndex = 1;
			this.lblLimitCount.Text = "0";
			// 
			// lblGoodCount
			// 
			this.lblGoodCount.Location = new System.Drawing.Point(13, 25);
			this.lblGoodCount.Name = "lblGoodCount";
			this.lblGoodCount.Size = new System.Drawing.Size(135, 26);
			this.lblGoodCount.TabIndex = 2;
			this.lblGoodCount.Text = "0";
			// 
			// lblBadCountGraph
			// 
			this.lblBadCountGraph.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
			this.lblBadCountGraph.Location = new System.Drawing.Point(13, 162);
			this.lblBadCountGraph.Name = "lblBadCountGraph";
			this.lblBadCountGraph.Size = new System.Drawing.Size(135, 26);
			this.lblBadCountGraph.TabIndex = 3;
			this.lblBadCountGraph.ParentChanged += new System.EventHandler(this.lblBadCountGraph_ParentChanged);
			// 
			// lblLimitCountGraph
			// 
			this.lblLimitCountGraph.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
			this.lblLimitCountGraph.Location = new System.Drawing.Point(13, 105);
			this.lblLimitCountGraph.Name = "lblLimitCountGraph";
			this.lblLimitCountGraph.Size = new System.Drawing.Size(135, 26);
			this.lblLimitCountGraph.TabIndex = 4;
			this.lblLimitCountGraph.ParentChanged += new System.EventHandler(this.lblLimitCountGraph_ParentChanged);
			// 
			// lblGoodCountGraph
			// 
			this.lblGoodCountGraph.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
			this.lblGoodCountGraph.Location = new System.Drawing.Point(13, 50);
			this.lblGoodCountGraph.Name = "lblGoodCountGraph";
			this.lblGoodCountGraph.Size = new System.Drawing.Size(135, 26);
			this.lblGoodCountGraph.TabIndex = 5;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(35, 1);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(102, 26);
			this.label3.TabIndex = 6;
			this.label3.Text = "Prognosis";
			// 
			// progressBarSaving
			// 
			this.progressBarSaving.Location = new System.Drawing.Point(96, 466);
			this.progressBarSaving.Name = "progressBarSaving";
			this.progressBarSaving.Size = new System.Drawing.Size(485, 28);
			this.progressBarSaving.TabIndex = 0;
			this.progressBarSaving.Visible = false;
			// 
			// FormR2S
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(784, 561);
			this.Controls.Add(this.progressBarSaving);
			this.Controls.Add(this.pnlResults);
			this.Controls.Add(this.cbBattery);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.textBoxFilename);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.lblProgress);
			this.Controls.Add(this.btnStart);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.dataGrid1);
			this.Name = "FormR2S";
			this.Text = "Noise Measurements";
			this.LocationChanged += new System.EventHandler(this.FormR2S_LocationChanged);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			this.panel1.ResumeLayout(false);
			this.pnlResults.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
