/*
 * Shows the control-sample results of the last 30 days in an owner-drawn list, and saves or prints
 * that list. Activate reads ControlSamplePoint objects through theIViewController and caches them
 * in controlSamples. It filters them by the two checkboxes and by sample status, then rebuilds the
 * list in date or analyte order, adding reagent-cassette header lines. The sort radio buttons and
 * checkboxes call Activate again to rebuild from the cache. The refresh button drops the cache so
 * the next build reads fresh data. The print button writes the current list lines to every storage
 * target it finds, then passes the same lines, with a header, to the print form shared through
 * formGraphs.
 */
using MILEDEX.Common.GUI;
#region Using Directives
using System;
using System.Drawing;
using MILEDEX.Common;
using MILEDEX.SeriesBase;
using MILEDEX.ViewLibrary;
using MILEDEX.ViewLibrary.Enumerations;
using MILEDEX.WinCEControls;
using MILEDEX.OSAccess;
using System.Collections;
using MILEDEX.Common.GUI.Enums;
using System.Windows.Forms;
using System.Text;
using System.Globalization;
using System.IO;
using System.Security.Permissions;


#endregion

namespace MILEDEX.UserGUI
{
	public class FormControlSamples : MILEDEX.WinCEControls.FormWithTryAction, IForscusForms 
	{
		#region Fields
		/// <summary>
		/// Activate sets this per sample to choose how an OK auto-control result is worded;
		/// CLIAAutoControl adds a limit check against the CLIA control levels.
		/// </summary>
		internal enum ControlType 
		{
			Normal,
			AutoControl,
			CLIAAutoControl
		}
		private Label transparentLabelPatient;
		private ColoredButton coloredButtonPrint;
		private ColoredButton coloredButtonReturn;
		private FormInitial formInitial;
		private ColoredButton btnRefresh;
		private TransparentPanel pnlRefresh;
		private WinCEControls.ListBoxOwnerDrawn listBoxControlSamples;
		private Label label1;
		private RadioButtonSound radioButtonSortOnDate;
		private RadioButtonSound radioButtonSortOnAnalyte;
		private TransparentPanel pnlSort;
		private CheckBoxSound cboxShowControls;
		private CheckBoxSound cboxShowAutoControls;
		private Label label2;
		private TransparentPanel pnlContent;
		/// <summary>
		/// Cached samples from the last read; when this is null or empty, Activate reads again, and
		/// btnRefresh_Click sets it to null to force that read.
		/// </summary>
		private System.Collections.ArrayList controlSamples;
		/// <summary>
		/// When true, the next Activate rereads the samples and resets this flag.
		/// </summary>
		internal bool DataReadNeeded;
		/// <summary>
		/// Raised on entry to Activate and lowered in its finally block, so a nested call sees 2
		/// and a failed read is retried only once.
		/// </summary>
		private int ActivateCounter;
		/// <summary>
		/// Rebuilt on every print click and handed to FormPrint as its lines.
		/// </summary>
		internal ArrayList printStrings = new ArrayList();
		#endregion

		#region Construction & Termination
		/// <summary>
		/// The location is assigned before the designer code runs; the FormInitial reference
		/// supplies localized strings, the controller, the status form and the sibling forms.
		/// </summary>
		public FormControlSamples(FormInitial f)
		{
			InitialLocation = CommonConstants.DialogLocation;
			InitializeComponent();
			#region Form initiation
			this.formInitial = f;
			#endregion
		}
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Designer layout. The NextControl links Print→Return→Refresh→Print form a key-navigation
		/// ring, and both checkboxes share one CheckStateChanged handler. Sort-on-date and
		/// show-auto-controls start checked, so the first build shows only auto-controls, in date
		/// order.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormControlSamples));
			this.transparentLabelPatient = new System.Windows.Forms.Label();
			this.coloredButtonPrint = new MILEDEX.WinCEControls.ColoredButton();
			this.coloredButtonReturn = new MILEDEX.WinCEControls.ColoredButton();
			this.btnRefresh = new MILEDEX.WinCEControls.ColoredButton();
			this.pnlRefresh = new MILEDEX.WinCEControls.TransparentPanel();
			this.listBoxControlSamples = new MILEDEX.WinCEControls.ListBoxOwnerDrawn();
			this.label1 = new System.Windows.Forms.Label();
			this.radioButtonSortOnDate = new MILEDEX.WinCEControls.RadioButtonSound();
			this.radioButtonSortOnAnalyte = new MILEDEX.WinCEControls.RadioButtonSound();
			this.pnlSort = new MILEDEX.WinCEControls.TransparentPanel();
			this.cboxShowControls = new MILEDEX.WinCEControls.CheckBoxSound();
			this.cboxShowAutoControls = new MILEDEX.WinCEControls.CheckBoxSound();
			this.label2 = new System.Windows.Forms.Label();
			this.pnlContent = new MILEDEX.WinCEControls.TransparentPanel();
			this.pnlSort.SuspendLayout();
			this.pnlContent.SuspendLayout();
			this.SuspendLayout();
			// 
			// transparentLabelPatient
			// 
			resources.ApplyResources(this.transparentLabelPatient, "transparentLabelPatient");
			this.transparentLabelPatient.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			this.transparentLabelPatient.Name = "transparentLabelPatient";
			// 
			// coloredButtonPrint
			// 
			this.coloredButtonPrint.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(204)), ((System.Byte)(153)));
			this.coloredButtonPrint.BackColorControl = null;
			this.coloredButtonPrint.Blink = 0;
			this.coloredButtonPrint.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			resources.ApplyResources(this.coloredButtonPrint, "coloredButtonPrint");
			this.coloredButtonPrint.LastControl = null;
			this.coloredButtonPrint.MultipleLines = false;
			this.coloredButtonPrint.Name = "coloredButtonPrint";
			this.coloredButtonPrint.NextControl = this.coloredButtonReturn;
			this.coloredButtonPrint.NormalImage = (System.Drawing.Image)(resources.GetObject("coloredButtonPrint.NormalImage"));
			this.coloredButtonPrint.PressedImage = (System.Drawing.Image)(resources.GetObject("coloredButtonPrint.PressedImage"));
			this.coloredButtonPrint.RepeatKey = false;
			this.coloredButtonPrint.Transparent = true;
			this.coloredButtonPrint.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.coloredButtonPrint.Click += new System.EventHandler(this.coloredButtonPrint_Click);
			// 
			// coloredButtonReturn
			// 
			this.coloredButtonReturn.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(204)), ((System.Byte)(153)));
			this.coloredButtonReturn.BackColorControl = null;
			this.coloredButtonReturn.Blink = 0;
			this.coloredButtonReturn.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			resources.ApplyResources(this.coloredButtonReturn, "coloredButtonReturn");
			this.coloredButtonReturn.LastControl = null;
			this.coloredButtonReturn.MultipleLines = false;
			this.coloredButtonReturn.Name = "coloredButtonReturn";
			this.coloredButtonReturn.NextControl = this.btnRefresh;
			this.coloredButtonReturn.NormalImage = (System.Drawing.Image)(resources.GetObject("coloredButtonReturn.NormalImage"));
			this.coloredButtonReturn.PressedImage = (System.Drawing.Image)(resources.GetObject("coloredButtonReturn.PressedImage"));
			this.coloredButtonReturn.RepeatKey = false;
			this.coloredButtonReturn.Transparent = true;
			this.coloredButtonReturn.Type = MILEDEX.WinCEControls.KeyType.Cancel;
			this.coloredButtonReturn.Click += new System.EventHandler(this.coloredButtonReturn_Click);
			// 
			// btnRefresh
			// 
			this.btnRefresh.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(204)), ((System.Byte)(153)));
			this.btnRefresh.BackColorControl = null;
			this.btnRefresh.Blink = 0;
			this.btnRefresh.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			resources.ApplyResources(this.btnRefresh, "btnRefresh");
			this.btnRefresh.LastControl = null;
			this.btnRefresh.MultipleLines = false;
			this.btnRefresh.Name = "btnRefresh";
			this.btnRefresh.NextControl = this.coloredButtonPrint;
			this.btnRefresh.NormalImage = (System.Drawing.Image)(resources.GetObject("btnRefresh.NormalImage"));
			this.btnRefresh.PressedImage = (System.Drawing.Image)(resources.GetObject("btnRefresh.PressedImage"));
			this.btnRefresh.RepeatKey = false;
			this.btnRefresh.Transparent = true;
			this.btnRefresh.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
			// 
			// pnlRefresh
			// 
			this.pnlRefresh.Frame = MILEDEX.WinCEControls.FrameType.Box;
			this.pnlRefresh.Framed = true;
			resources.ApplyResources(this.pnlRefresh, "pnlRefresh");
			this.pnlRefresh.Name = "pnlRefresh";
			this.pnlRefresh.PenColor = System.Drawing.Color.FromArgb(((System.Byte)(178)), ((System.Byte)(178)), ((System.Byte)(178)));
			this.pnlRefresh.Transparent = false;
			// 
			// listBoxControlSamples
			// 
			this.listBoxControlSamples.BackColor = System.Drawing.Color.White;
			this.listBoxControlSamples.BorderColor = System.Drawing.Color.Black;
			this.listBoxControlSamples.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.listBoxControlSamples, "listBoxControlSamples");
			this.listBoxControlSamples.ForeColor = System.Drawing.Color.Black;
			this.listBoxControlSamples.Indicator = MILEDEX.WinCEControls.IndicatorEnum.None;
			this.listBoxControlSamples.InhibitIndexChangeDelegate = false;
			this.listBoxControlSamples.LoosingFocus = false;
			this.listBoxControlSamples.MarkedIndex = -1;
			this.listBoxControlSamples.MaxShownItems = 14;
			this.listBoxControlSamples.Name = "listBoxControlSamples";
			this.listBoxControlSamples.OriginalWidth = 730;
			this.listBoxControlSamples.SelectedIndex = -1;
			this.listBoxControlSamples.Silent = false;
			this.listBoxControlSamples.SelectedIndexChanged += new System.EventHandler(this.listBoxControlSamples_SelectedIndexChanged);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			this.label1.Name = "label1";
			// 
			// radioButtonSortOnDate
			// 
			this.radioButtonSortOnDate.Checked = true;
			resources.ApplyResources(this.radioButtonSortOnDate, "radioButtonSortOnDate");
			this.radioButtonSortOnDate.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			this.radioButtonSortOnDate.Name = "radioButtonSortOnDate";
			this.radioButtonSortOnDate.PenColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			this.radioButtonSortOnDate.Silent = false;
			this.radioButtonSortOnDate.TabStop = true;
			this.radioButtonSortOnDate.CheckedChanged += new System.EventHandler(this.radioButtonSortOnDate_CheckedChanged);
			// 
			// radioButtonSortOnAnalyte
			// 
			resources.ApplyResources(this.radioButtonSortOnAnalyte, "radioButtonSortOnAnalyte");
			this.radioButtonSortOnAnalyte.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			this.radioButtonSortOnAnalyte.Name = "radioButtonSortOnAnalyte";
			this.radioButtonSortOnAnalyte.PenColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			this.radioButtonSortOnAnalyte.Silent = false;
			this.radioButtonSortOnAnalyte.CheckedChanged += new System.EventHandler(this.radioButtonSortOnAnalyte_CheckedChanged);
			// 
			// pnlSort
			// 
			this.pnlSort.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(221)), ((System.Byte)(221)), ((System.Byte)(221)));
			this.pnlSort.Controls.Add(this.radioButtonSortOnAnalyte);
			this.pnlSort.Controls.Add(this.radioButtonSortOnDate);
			this.pnlSort.Controls.Add(this.label1);
			this.pnlSort.Frame = MILEDEX.WinCEControls.FrameType.Box;
			this.pnlSort.Framed = true;
			resources.ApplyResources(this.pnlSort, "pnlSort");
			this.pnlSort.Name = "pnlSort";
			this.pnlSort.PenColor = System.Drawing.Color.Black;
			this.pnlSort.Transparent = false;
			// 
			// cboxShowControls
			// 
			resources.ApplyResources(this.cboxShowControls, "cboxShowControls");
			this.cboxShowControls.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			this.cboxShowControls.Name = "cboxShowControls";
			this.cboxShowControls.PenColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			this.cboxShowControls.Silent = false;
			this.cboxShowControls.CheckStateChanged += new System.EventHandler(this.cboxShowControls_CheckStateChanged);
			// 
			// cboxShowAutoControls
			// 
			this.cboxShowAutoControls.Checked = true;
			this.cboxShowAutoControls.CheckState = System.Windows.Forms.CheckState.Checked;
			resources.ApplyResources(this.cboxShowAutoControls, "cboxShowAutoControls");
			this.cboxShowAutoControls.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			this.cboxShowAutoControls.Name = "cboxShowAutoControls";
			this.cboxShowAutoControls.PenColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			this.cboxShowAutoControls.Silent = false;
			this.cboxShowAutoControls.CheckStateChanged += new System.EventHandler(this.cboxShowControls_CheckStateChanged);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			this.label2.Name = "label2";
			// 
			// pnlContent
			// 
			this.pnlContent.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(221)), ((System.Byte)(221)), ((System.Byte)(221)));
			this.pnlContent.Controls.Add(this.label2);
			this.pnlContent.Controls.Add(this.cboxShowAutoControls);
			this.pnlContent.Controls.Add(this.cboxShowControls);
			this.pnlContent.Frame = MILEDEX.WinCEControls.FrameType.Box;
			this.pnlContent.Framed = true;
			resources.ApplyResources(this.pnlContent, "pnlContent");
			this.pnlContent.Name = "pnlContent";
			this.pnlContent.PenColor = System.Drawing.Color.Black;
			this.pnlContent.Transparent = false;
			// 
			// FormControlSamples
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(221)), ((System.Byte)(221)), ((System.Byte)(221)));
			resources.ApplyResources(this, "$this");
			this.ControlBox = false;
			this.Controls.Add(this.listBoxControlSamples);
			this.Controls.Add(this.btnRefresh);
			this.Controls.Add(this.pnlContent);
			this.Controls.Add(this.pnlSort);
			this.Controls.Add(this.coloredButtonPrint);
			this.Controls.Add(this.coloredButtonReturn);
			this.Controls.Add(this.transparentLabelPatient);
			this.Controls.Add(this.pnlRefresh);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormControlSamples";
			this.LocationChanged += new System.EventHandler(this.FormControlSamples_LocationChanged);
			this.GotFocus += new System.EventHandler(this.FormControlSamples_GotFocus);
			this.pnlSort.ResumeLayout(false);
			this.pnlContent.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region Event handling functions
		/// <summary>
		/// Passes an empty prefix, so the file is named just "ControlSamples.txt"; the SD card save
		/// uses this overload.
		/// </summary>
		private void DoTheActualSave(PatientDataDeviceEnum dataDevice)
		{
			this.DoTheActualSave(dataDevice, "");
		}
		/// <summary>
		/// Resolves the target folder through FormInitial.GetStoragePath; a null path writes
		/// nothing. The file is overwritten, not appended. It gets a report header stamped with the
		/// current time, an ID line with the serial number, then one line per list item exactly as
		/// shown on screen.
		/// </summary>
		private void DoTheActualSave(PatientDataDeviceEnum dataDevice, string prefix)
		{
			string thePath = FormInitial.GetStoragePath(dataDevice, true);
			if (thePath != null)
			{
				StreamWriter sw;
				sw = new StreamWriter(Path.Combine(thePath, prefix + "ControlSamples.txt"), false); // append=false
				try
				{
					// The localized header string takes DateTime.Now as its {0} argument,
					// formatted with the current culture.
					sw.WriteLine(string.Format(CultureInfo.CurrentCulture, this.formInitial.LocRM.GetString("strControlSamplesReport"), DateTime.Now));
					sw.WriteLine(this.formInitial.LocRM.GetString("strRennodexID") + " " + this.formInitial.theIViewController.GetSerialNo());
					for (int t = 0; t < this.listBoxControlSamples.Items.Count; t++)
					{
						sw.WriteLine(this.listBoxControlSamples.Items[t].ToString());
					}
				}
				catch
				{
				}
				finally
				{
					// Called with no argument after the caller has set a specific medium; this
					// runs even when writing fails, and the close is guarded on its own.
					this.formInitial.formStatus.SetExternalMedia();
					try
					{
						sw.Close();
					}
					catch
					{
					}
				}
			}
		}

		/// <summary>
		/// Each target is tried in its own try block, so a missing or failing target does not stop
		/// the others. The SD card check uses a fixed directory path.
		/// </summary>
		private void coloredButtonPrint_Click(object sender, EventArgs e)
		{
			try
			{
				if (System.IO.Directory.Exists("C:\\PELNOVIK\\SDMEMORY\\"))
				{
					formInitial.formStatus.SetExternalMedia(ExternalMedia.SDCard);
					DoTheActualSave(PatientDataDeviceEnum.SDCard);
				}
			}
			catch
			{
			}

			// Computed once, so the USB and network files share one name, e.g. serial 1234 gives
			// "<yyyyMMdd> <HHmm> 1234 ControlSamples.txt"; the three-digit "yyy" still prints a
			// four-digit year in full.
			string pathAddition = DateTime.Now.ToString("yyyMMdd HHmm") + " " + this.formInitial.theIViewController.GetSerialNo() + " ";
			try // USB
			{
				if (System.IO.Directory.Exists(CommonConstants.USB_STORE))
				{
					this.formInitial.formStatus.SetExternalMedia(ExternalMedia.USBMemory);
					this.DoTheActualSave(PatientDataDeviceEnum.USB, pathAddition);
				}
			}
			catch
			{
			}
			// The network store is tried only when it is enabled in RennodexParameters and its
			// directory exists.
			if (RennodexParameters.UseNetworkStore)
			{
				try // Network store
				{
					if (System.IO.Directory.Exists(RennodexParameters.NetworkStore))
					{
						this.formInitial.formStatus.SetExternalMedia(ExternalMedia.NetworkStore);
						this.DoTheActualSave(PatientDataDeviceEnum.Network, pathAddition);
					}
				}
				catch
				{
				}
			}
			this.formInitial.formStatus.SetExternalMedia();
			// The print lines repeat the file content, but the ID line has an "S/N =" label. On an
			// exception a dialog shows the message and printing still goes ahead with the lines
			// gathered so far.
			try
			{
				// gather print lines
				this.printStrings.Clear();
				this.printStrings.Add(string.Format(CultureInfo.CurrentCulture, this.formInitial.LocRM.GetString("strControlSamplesReport"), DateTime.Now));
				this.printStrings.Add(string.Format("{0}  S/N = {1}",
					this.formInitial.LocRM.GetString("strRennodexID"),
					this.formInitial.theIViewController.GetSerialNo()
					));

				for (int i = 0; i < this.listBoxControlSamples.Items.Count; i++)
				{
					this.printStrings.Add(this.listBoxControlSamples.Items[i].ToString());
				}
			}
			catch (Exception ex)
			{
				FormYesNo.ShowDialog(string.Format("Error: {0}", ex.Message) , "Control samples - Print", MessageBoxButtons.OK, true, true);
			}
			// Nothing is printed while formGraphs reports a print in progress. The FormPrint
			// instance is created on first use and later reused through UpdatePatientData with the
			// new lines and source.
			if (!formInitial.formGraphs.isPrinting)
			{
				String printHeader = string.Format(CultureInfo.CurrentCulture, formInitial.LocRM.GetString("strControlSamplesReport"), DateTime.Now);
				if (formInitial.formGraphs.formPrint == null)
				{
					formInitial.formGraphs.formPrint = new FormPrint(formInitial, printStrings, enumPrintSource.psControlSamples, printHeader);
				}
				else
				{
					formInitial.formGraphs.formPrint.UpdatePatientData(printStrings, enumPrintSource.psControlSamples, printHeader);
				}
				formInitial.DoShow(formInitial.formGraphs.formPrint);
			}
		}

		/// <summary>
		/// Returns a .NET fixed-point format with fewer decimals for larger values: 0.5→"F3",
		/// 5→"F2", 50→"F1", 150→"F0". Any negative value also gets "F3".
		/// </summary>
		public String ValueDigitsFormat(double value)
		{
			if (value < 1)
				return "F3";
			if (value < 10)
				return "F2";
			if (value < 100)
				return "F1";
			return "F0";
		}

		/// <summary>
		/// Only the six listed statuses pass. Samples with any other status are skipped in both
		/// sort modes.
		/// </summary>
		private bool StatusCriteria(SampleStatusCode sampleStatus)
		{
			switch(sampleStatus)// Criteria for which statuses is to be used
			{
				case SampleStatusCode.measurement_OK: 
				case SampleStatusCode.measurement_failed:
				case SampleStatusCode.NotDone:
				case SampleStatusCode.ReRun:
				case SampleStatusCode.undefined:
				case SampleStatusCode.above_measuring_max:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// The panel and button are always shown or hidden together. OnShowForm treats a visible
		/// button as a pending refresh.
		/// </summary>
		public void DisplayRefreshNeeded(bool isNeeded)
		{
			this.pnlRefresh.Visible = isNeeded;
			this.btnRefresh.Visible = isNeeded;
		}

		/// <summary>
		/// Rebuilds without forcing a read or a sort; a read still happens when DataReadNeeded is
		/// set or the cache is empty.
		/// </summary>
		public void ActivateForm()
		{
			this.Activate(false, false);
		}

		/// <summary>
		/// doRead forces a fresh read and doSort forces the list to be rebuilt; otherwise the
		/// existing list items are kept and only Show is called. The wait cursor, the counter and
		/// the disabled panels are all undone in the outer finally block.
		/// </summary>
		private void Activate(bool doRead, bool doSort)
		{
			ControlType controlType = ControlType.Normal;
			// The CLIA limits are refreshed before any auto-control is checked against
			// CLIA.controlLevels below.
			CLIA.UpdateControlLevels();

			bool isCLIA;
			// CLIA checking applies only when the usage filter is not the enum's zero value and
			// CLIAIsActive is Yes; any other value counts as not active.
			if (formInitial.theIViewController.GetUsageFilter() == (MILEDEX.ViewLibrary.Enumerations.UsageFilter)0)
			{
				isCLIA = false;
			}
			else
			{
				switch (formInitial.CLIAIsActive)
				{
					case CLIAIsActive.Yes:
						isCLIA = true;
						break;
					case CLIAIsActive.No:
						isCLIA = false;
						break;
					default:
						isCLIA = false;
						break;
				}
			}
			Cursor.Current = Cursors.WaitCursor;
			this.ActivateCounter++;
			// The sort and content panels are disabled while the list is built, because their
			// change handlers call back into Activate; the finally block enables them again.
			this.pnlContent.Enabled = false;
			this.pnlSort.Enabled = false;
			if (this.DataReadNeeded)
			{
				doRead = true;
				this.DataReadNeeded = false;
			}
			if (this.controlSamples == null)
			{
				doRead = true;
			}
			else if (this.controlSamples.Count == 0)
			{
				doRead = true;
			}
			try 
			{
				if (doRead)
				{
					try
					{
						this.listBoxControlSamples.Items.Clear();
						// The list is cleared before the read, so a failed read leaves it empty.
						this.controlSamples = this.formInitial.theIViewController.GetControlSamples(DateTime.Now - TimeSpan.FromDays(30));
					}
					catch (Exception ex)
					{
						// On failure the cache becomes an empty list and the error is logged. The
						// first call (counter 1) retries once; the retry sees the empty cache and
						// reads again, but a second failure (counter 2) just returns, and Show is
						// not called.
						this.controlSamples = new System.Collections.ArrayList();
						LogMaster.AddToLog(65536UL, string.Format("Problems in GetControlSamples - {0}", ex.Message));
						if (this.ActivateCounter < 2)
						{
							this.Activate(false, false);
						}
						return;
					}
				}
				// The list is rebuilt when it is empty, for example after a read, or when a sort
				// was requested.
				if (this.listBoxControlSamples.Items.Count == 0 | doSort)
				{
					this.listBoxControlSamples.Items.Clear();
					String resultStr = "";
					String analyteStr = "";
					string unitString;
					// Holds the last cassette header shown; it starts empty, so the first
					// successfully encoded sample always gets cassette and expiry lines.
					string rackCode = "";
					this.listBoxControlSamples.BeginUpdate();
					try
					{
						string reagentStr;
						DateTime expireDate;
						if (this.radioButtonSortOnDate.Checked)
						{
							// lastTime starts at DateTime.MinValue, so the first listed sample
							// always adds a date heading.
							this.controlSamples.Sort(new CompareDate());
							DateTime lastTime = DateTime.MinValue;

							// Auto-controls are hidden unless their checkbox is checked, other
							// controls unless theirs is, and then the status filter applies.
							foreach (ControlSamplePoint cs in this.controlSamples)
							{
								if (cs.IsAutoControl)
								{
									if (isCLIA)
									{
										controlType = ControlType.CLIAAutoControl;
									}
									else
									{
										controlType = ControlType.AutoControl;
									}
									if (!this.cboxShowAutoControls.Checked)
									{
										continue;
									}
								}
                                if (!cs.IsAutoControl)
                                {
                                    controlType = ControlType.Normal;
                                    if (!cboxShowControls.Checked) 
                                    {
                                        continue;
                                    }
                                }
	
								if (!this.StatusCriteria(cs.SampleStatus))
								{
									continue;
								}

                                // Only these six analyte codes map to a localized name, which
                                // becomes {1} in the result formats.
                                switch (cs.AnalyteCode)
                                {
                                    case "Glucose":
                                        analyteStr = this.formInitial.LocRM.GetString("strGlucose");
                                        break;
                                    case "Lactate":
                                        analyteStr = this.formInitial.LocRM.GetString("strLactate");
                                        break;
                                    case "Pyruvate":
                                        analyteStr = this.formInitial.LocRM.GetString("strPyruvate");
                                        break;
                                    case "Glycerol":
                                        analyteStr = this.formInitial.LocRM.GetString("strGlycerol");
                                        break;
                                    case "Glutamate":
                                        analyteStr = this.formInitial.LocRM.GetString("strGlutamate");
                                        break;
                                    case "Urea":
                                        analyteStr = this.formInitial.LocRM.GetString("strUrea");
                                        break;
                                }
								try
								{
									// Header lines appear only when the encoded reagent string
									// differs from the previous one. If encoding throws after a
									// known cassette was shown, one "unknown" line is added and
									// rackCode is reset, so the line is not repeated for the
									// following samples.
									RackCodeConverter.Encode((UInt32) cs.RackType, cs.RackExpireDate, (UInt32) cs.RackIndividualCode, out reagentStr, out expireDate);
									if (rackCode != reagentStr)
									{
										rackCode = reagentStr;
										this.listBoxControlSamples.Items.Add(this.formInitial.LocRM.GetString("strReagentCassette") + ": " + reagentStr);
										this.listBoxControlSamples.Items.Add(this.formInitial.LocRM.GetString("strExpireDate") + ": " + expireDate.ToShortDateString());
									}
								}
								catch
								{
									if (rackCode != "")
									{
										this.listBoxControlSamples.Items.Add(this.formInitial.LocRM.GetString("strReagentCassette") + ": " + this.formInitial.LocRM.GetString("strUnknown"));
										rackCode = "";
									}
								}
								// Compares calendar days only, so samples from different times on
								// the same day share one date heading.
								if (lastTime.Date != cs.Time.Date)
								{
									lastTime = cs.Time;
									this.listBoxControlSamples.Items.Add(cs.Time.ToShortDateString());
								}
                                unitString = this.formInitial.theIViewController.GetDisplayUnitForAnalyte(cs.AnalyteCode);

								// The resource key is "str" plus the calibrator type, e.g.
								// "AutoControlLow" → "strAutoControlLow"; the result is {0} in the
								// formats below.
								resultStr = this.formInitial.LocRM.GetString("str" + cs.CalibratorType);

								if (cs.IsAutoControl)
								{
									MILEDEX.ViewLibrary.Enumerations.AutoControlResultEnum acResult = cs.AutoControlResult;
									// Every auto-control format gets the same arguments: {0}
									// calibrator, {1} analyte, {2} formatted value, {3} unit.
									switch (acResult)
									{
										case MILEDEX.ViewLibrary.Enumerations.AutoControlResultEnum.NotMeasuredYet:
											resultStr = string.Format(this.formInitial.LocRM.GetString("strMeasurementFailedResultUnknown"), resultStr, analyteStr, cs.FormattedValue(), unitString);
											break;
										case MILEDEX.ViewLibrary.Enumerations.AutoControlResultEnum.OK:
											if (controlType == ControlType.CLIAAutoControl)
											{
												// Each CLIA analyte maps to its own power of two (1,
												// 2, 4, 8, 16); any other code stays 0. The
												// calibrator type picks the Low, Normal or Elevated
												// level, and any other type leaves isOK false, so
												// the sample is reported as outside limits.
												int analyteCodeInt = 0;
												switch (cs.AnalyteCode)
												{
													case "Glucose":
														analyteCodeInt = 1;
														break;
													case "Lactate":
														analyteCodeInt = 2;
														break;
													case "Pyruvate":
														analyteCodeInt = 4;
														break;
													case "Glycerol":
														analyteCodeInt = 8;
														break;
													case "Glutamate":
														analyteCodeInt = 16;
														break;

												}
												bool isOK = false;
												if (cs.CalibratorType.Equals("AutoControlLow"))
												{
													isOK = CLIA.controlLevels.Low.ControlOK(analyteCodeInt, cs.Concentration);
												}
												else if (cs.CalibratorType.Equals("AutoControlMedium"))
												{
													isOK = CLIA.controlLevels.Normal.ControlOK(analyteCodeInt, cs.Concentration);
												}
												else if (cs.CalibratorType.Equals("AutoControlHigh"))
												{
													isOK = CLIA.controlLevels.Elevated.ControlOK(analyteCodeInt, cs.Concentration);
												}

												if (isOK)
												{
													resultStr = string.Format(formInitial.LocRM.GetString("strCLIAAutoControlSampleOK"), resultStr, analyteStr, cs.FormattedValue(), unitString);
												}
												else
												{
													resultStr = string.Format(formInitial.LocRM.GetString("strCLIAAutoControlSampleOutsideLimits"), resultStr, analyteStr, cs.FormattedValue(), unitString);
												}
											}
											else
											{
												resultStr = string.Format(this.formInitial.LocRM.GetString("strAutoControlSampleOK"), resultStr, analyteStr, cs.FormattedValue(), unitString);
											}
											break;
										case MILEDEX.ViewLibrary.Enumerations.AutoControlResultEnum.TooLow:
											resultStr = string.Format(this.formInitial.LocRM.GetString("strAutoControlSampleTooLow"), resultStr, analyteStr, cs.FormattedValue(), unitString);
											break;
										case MILEDEX.ViewLibrary.Enumerations.AutoControlResultEnum.TooHigh:
											resultStr = string.Format(this.formInitial.LocRM.GetString("strAutoControlSampleTooHigh"), resultStr, analyteStr, cs.FormattedValue(), unitString);
											break;
										default:
											resultStr = string.Format(this.formInitial.LocRM.GetString("strAutoControlSampleResultUnknown"), resultStr, analyteStr, cs.FormattedValue(), unitString);
											break;
									}
									// Only the time is appended, because in date order the date is
									// already in the heading above.
									resultStr = "  " + resultStr + " " + cs.Time.ToString(MyCultureInfo.ShortTimeFormat);
								}
								else
								{
									// Manual controls print as "  analyte: value unit time",
									// without the calibrator name.
									resultStr = string.Format("  {0}: {1} {2} {3}", analyteStr, cs.FormattedValue(), unitString, cs.Time.ToString(MyCultureInfo.ShortTimeFormat));
								}
								this.listBoxControlSamples.Items.Add(resultStr);
							}
						}
						if (this.radioButtonSortOnAnalyte.Checked)
						{
							// An analyte heading is added when the analyte code changes, and also
							// right after any cassette header, so each cassette block starts with
							// the analyte name.
							string prevAnalyteCode = "";
							bool showAnalyteCode = false;
							// The localized analyte name goes into resultStr at first, and is
							// copied into analyteStr only when a heading is added.
							this.controlSamples.Sort(new CompareAnalyte());
							foreach (ControlSamplePoint cs in this.controlSamples)
							{
								if (cs.IsAutoControl)
								{
									if (isCLIA)
									{
										controlType = ControlType.CLIAAutoControl;
									}
									else
									{
										controlType = ControlType.AutoControl;
									}
									if (!this.cboxShowAutoControls.Checked)
									{
										continue;
									}
								}
								if (!cs.IsAutoControl)
								{
									controlType = ControlType.Normal;
									if (!this.cboxShowControls.Checked)
									{
										continue;
									}
								}

                                if (!this.StatusCriteria(cs.SampleStatus))
                                {
                                    continue;
                                }

                                switch (cs.AnalyteCode)
                                {
                                    case "Glucose":
                                        resultStr = this.formInitial.LocRM.GetString("strGlucose");
                                        break;
                                    case "Lactate":
                                        resultStr = this.formInitial.LocRM.GetString("strLactate");
                                        break;
                                    case "Pyruvate":
                                        resultStr = this.formInitial.LocRM.GetString("strPyruvate");
                                        break;
                                    case "Glycerol":
                                        resultStr = this.formInitial.LocRM.GetString("strGlycerol");
                                        break;
                                    case "Glutamate":
                                        resultStr = this.formInitial.LocRM.GetString("strGlutamate");
                                        break;
                                    case "Urea":
                                        resultStr = this.formInitial.LocRM.GetString("strUrea");
                                        break;
									default:
										break;
                                }
								try
								{
									RackCodeConverter.Encode((UInt32)cs.RackType, cs.RackExpireDate, (UInt32)cs.RackIndividualCode, out reagentStr, out expireDate);
									if (rackCode != reagentStr)
									{
										showAnalyteCode = true;
										rackCode = reagentStr;
										this.listBoxControlSamples.Items.Add(this.formInitial.LocRM.GetString("strReagentCassette") + ": " + reagentStr);
										this.listBoxControlSamples.Items.Add(this.formInitial.LocRM.GetString("strExpireDate") + ": " + expireDate.ToShortDateString());
									}
								}
								catch
								{
									if (rackCode != "")
									{
										showAnalyteCode = true;
										this.listBoxControlSamples.Items.Add(this.formInitial.LocRM.GetString("strReagentCassette") + ": " + this.formInitial.LocRM.GetString("strUnknown"));
										rackCode = "";
									}
								}
								// After a heading, analyteStr holds the name used as {1} in the
								// result lines that follow.
								if ((prevAnalyteCode != cs.AnalyteCode) || showAnalyteCode)
								{
									prevAnalyteCode = cs.AnalyteCode;
									analyteStr = resultStr;
									this.listBoxControlSamples.Items.Add(resultStr);
									resultStr = "";
									showAnalyteCode = false;
								}
								unitString = this.formInitial.theIViewController.GetDisplayUnitForAnalyte(cs.AnalyteCode);

								resultStr = this.formInitial.LocRM.GetString("str" + cs.CalibratorType);

								if (cs.IsAutoControl)
								{
									MILEDEX.ViewLibrary.Enumerations.AutoControlResultEnum acResult = cs.AutoControlResult;
									switch (acResult)
									{
										case MILEDEX.ViewLibrary.Enumerations.AutoControlResultEnum.NotMeasuredYet:
											resultStr = string.Format(this.formInitial.LocRM.GetString("strMeasurementFailedResultUnknown"), resultStr, analyteStr, cs.FormattedValue(), unitString);
											break;
										case MILEDEX.ViewLibrary.Enumerations.AutoControlResultEnum.OK:
											if (controlType == ControlType.CLIAAutoControl)
											{
												int analyteCodeInt = 0;
												switch (cs.AnalyteCode)
												{
													case "Glucose":
														analyteCodeInt = 1;
														break;
													case "Lactate":
														analyteCodeInt = 2;
														break;
													case "Pyruvate":
														analyteCodeInt = 4;
														break;
													case "Glycerol":
														analyteCodeInt = 8;
														break;
													case "Glutamate":
														analyteCodeInt = 16;
														break;

												}
												bool isOK = false;
												if (cs.CalibratorType.Equals("AutoControlLow"))
												{
													isOK = CLIA.controlLevels.Low.ControlOK(analyteCodeInt, cs.Concentration);
												}
												else if (cs.CalibratorType.Equals("AutoControlMedium"))
												{
													isOK = CLIA.controlLevels.Normal.ControlOK(analyteCodeInt, cs.Concentration);
												}
												else if (cs.CalibratorType.Equals("AutoControlHigh"))
												{
													isOK = CLIA.controlLevels.Elevated.ControlOK(analyteCodeInt, cs.Concentration);
												}
												if (isOK)
												{
													resultStr = string.Format(formInitial.LocRM.GetString("strCLIAAutoControlSampleOK"), resultStr, analyteStr, cs.FormattedValue(), unitString);
												}
												else
												{
													resultStr = string.Format(formInitial.LocRM.GetString("strCLIAAutoControlSampleOutsideLimits"), resultStr, analyteStr, cs.FormattedValue(), unitString);
												}
											}
											else
											{
												resultStr = string.Format(this.formInitial.LocRM.GetString("strAutoControlSampleOK"), resultStr, analyteStr, cs.FormattedValue(), unitString);
											}
											break;
										case MILEDEX.ViewLibrary.Enumerations.AutoControlResultEnum.TooLow:
											resultStr = string.Format(this.formInitial.LocRM.GetString("strAutoControlSampleTooLow"), resultStr, analyteStr, cs.FormattedValue(), unitString);
											break;
										case MILEDEX.ViewLibrary.Enumerations.AutoControlResultEnum.TooHigh:
											resultStr = string.Format(this.formInitial.LocRM.GetString("strAutoControlSampleTooHigh"), resultStr, analyteStr, cs.FormattedValue(), unitString);
											break;
										default:
											resultStr = string.Format(this.formInitial.LocRM.GetString("strAutoControlSampleResultUnknown"), resultStr, analyteStr, cs.FormattedValue(), unitString);
											break;
									}
									// Analyte order has no date headings, so each line carries
									// both date and time.
									resultStr = string.Format("  {0} {1} {2}", resultStr, cs.Time.ToShortDateString(), cs.Time.ToString(MyCultureInfo.ShortTimeFormat));
								}
								else
								{
									// Manual controls print as "  analyte: value unit date time".
									resultStr = string.Format("  {0}: {1} {2} {3} {4}", analyteStr, cs.FormattedValue(), unitString, cs.Time.ToShortDateString(), cs.Time.ToString(MyCultureInfo.ShortTimeFormat));
								}
								this.listBoxControlSamples.Items.Add(resultStr);
							}
						}
					}
					finally
					{
						// Pairs with BeginUpdate above, so the list redraws even if building
						// throws.
						this.listBoxControlSamples.EndUpdate();
					}
				}
				this.Show();
			}
			finally
			{
				Cursor.Current = Cursors.Default;
				this.ActivateCounter--;
				this.pnlContent.Enabled = true;
				this.pnlSort.Enabled = true;
			}
		}

		/// <summary>
		/// Shows the actions form first and then hides this one.
		/// </summary>
		private void coloredButtonReturn_Click(object sender, EventArgs e)
		{
			this.formInitial.DoShow(this.formInitial.formActions);
			this.Hide();
		}

		/// <summary>
		/// CheckedChanged also fires for the button being unchecked; only the newly checked one
		/// rebuilds, so the list is built once per switch.
		/// </summary>
		private void radioButtonSortOnDate_CheckedChanged(object sender, EventArgs e)
		{
			if (this.radioButtonSortOnDate.Checked)
			{
				this.Activate(false, true);
			}
		}

		/// <summary>
		/// Same rule as the date button: only the newly checked button triggers the sorted rebuild.
		/// </summary>
		private void radioButtonSortOnAnalyte_CheckedChanged(object sender, EventArgs e)
		{
			if (this.radioButtonSortOnAnalyte.Checked)
			{
				this.Activate(false, true);
			}
		}

		/// <summary>
		/// Records this dialog as the last one shown and disables the status form. If a refresh was
		/// flagged, it runs the refresh before status messages are turned back on.
		/// </summary>
		public void OnShowForm()
		{
			formInitial.FormStatusEnable(false);
			this.formInitial.SetLastDialog(DialogForm.DialogFormControlSamples);
			if (this.btnRefresh.Visible)
			{
				this.btnRefresh_Click(this, null);
			}
			formInitial.ActivateStatusMessages();
		}

		private void FormControlSamples_GotFocus(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Shared by both checkboxes; rebuilds from the cached samples with the new filter and does
		/// not read again.
		/// </summary>
		private void cboxShowControls_CheckStateChanged(object sender, System.EventArgs e)
		{
			Activate(false, true);
		}

		/// <summary>
		/// Hides the refresh indicator and discards the cache, so the next Activate must read;
		/// control then passes to formActions.DisplayControlSamples.
		/// </summary>
		private void btnRefresh_Click(object sender, System.EventArgs e)
		{
			this.DisplayRefreshNeeded(false);
			if (this.controlSamples != null)
			{
				this.controlSamples.Clear();
				this.controlSamples = null;
			}
			this.formInitial.formActions.DisplayControlSamples();
		}

		private void listBoxControlSamples_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Items of 10 characters or fewer open nothing; longer lines are shown in full in a
			// dialog.
			if (this.listBoxControlSamples.SelectedIndex >= 0)
			{
				string s = this.listBoxControlSamples.SelectedItem.ToString();
				if (s.Length > 10)
				{
					FormYesNo.ShowDialog(s, 20000);
				}
			}
		}

		private void FormControlSamples_LocationChanged(object sender, System.EventArgs e)
		{
			// Every move of the form is handed to the base class SetLocation.
			base.SetLocation();
		}
		#endregion
	}
}
