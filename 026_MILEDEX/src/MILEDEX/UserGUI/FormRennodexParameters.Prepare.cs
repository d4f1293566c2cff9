/*
 * Builds and runs the scaling, units and printing parts of the parameters settings form.
 * PrepareFields fills the analyte, unit and catheter lists once, or again when forced, from the
 * analyte tables and the view controller. The selection and focus handlers then move values
 * between the numeric boxes and the shared per-analyte, per-catheter table in RennodexParameters,
 * where the last catheter combo entry means all catheters at once. Unit changes rescale that
 * table's limits by a conversion factor. The print button turns the table into text lines, writes
 * them to each storage medium that exists and is enabled, and passes them to the print form; tab
 * changes gate the printing and QA panels and can force another tab.
 */
using Analytes = MILEDEX.Common.GUI.Analytes;
using MILEDEX.Common.GUI;
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.Globalization;
using MILEDEX.Common;
using MILEDEX.Common.GUI.Enums;
using MILEDEX.WinCEControls;
using System.IO;
using MILEDEX.ViewLibrary;
using MILEDEX.ViewLibrary.Enumerations;
using MILEDEX.OSAccess;

namespace MILEDEX.UserGUI
{
	public partial class FormRennodexParameters : MILEDEX.WinCEControls.FormWithTryAction, IForscusForms
	{
		/// <summary>
		/// Rebuilds the catheter combo from the catheter location list in sorted order and always
		/// appends the localized all-catheters entry last; GetCommonValue and GetCommonCheckState
		/// rely on that entry being the final item. The previous selection index is restored only
		/// if it still fits. With 3 new items, a saved index of 3 is dropped and the combo stays
		/// unselected after Clear. A saved -1 is restored as -1.
		/// </summary>
		public void FixComboBoxCatheters(bool fixCombos)
		{
			comboBoxCatheters.BeginUpdate();
			int saveIndex = comboBoxCatheters.SelectedIndex;
			try
			{
				comboBoxCatheters.Items.Clear();
				ArrayList l = new ArrayList();
				foreach (string s in listBoxCatheterLocations.Items)
				{
					l.Add(s);
				}
				// ArrayList.Sort uses the default comparer, so names are ordered by the current
				// culture's string comparison, not by their order in the list box.
				l.Sort();
				foreach (string t in l)
				{
					comboBoxCatheters.Items.Add(t);
				}
				comboBoxCatheters.Items.Add(formInitial.LocRM.GetString("stringAllCatheters"));
				if (fixCombos)
					formInitial.formPatient.FixCombos();
			}
			finally
			{
				// EndUpdate sits in finally so the combo is redrawn even if filling fails.
				comboBoxCatheters.EndUpdate();
				if(comboBoxCatheters.Items.Count>saveIndex)
					comboBoxCatheters.SelectedIndex=saveIndex;
			}
		}
		
		public void DeleteComboBoxCatheter(string s)
		{

		}

		/// <summary>
		/// Later calls return at once unless forcePrepare is true. isPrepared is set only at the
		/// end of the try, so a run that throws is repeated on the next call. Sound.Silent, the
		/// wait cursor and the three BeginUpdate calls are all undone in finally.
		/// </summary>
		public void PrepareFields(bool forcePrepare)
		{
			// skip if already done
			if (!forcePrepare && isPrepared) return;

			Cursor.Current = Cursors.WaitCursor;

			// save Sound.Silent 
			bool oldSilent = Sound.Silent;
			Sound.Silent = true;

			comboBoxSoundUnit.BeginUpdate();
			comboBoxAnalytes.BeginUpdate();
			listBoxAnalytes.BeginUpdate();

			try
			{
				// Each name in the Analytes tables gets one entry with its default limits and "mM"
				// as the unit. The unit is replaced below with the controller's display unit. This
				// array is separate from RennodexParameters.parameterAnalyte.
				parameterAnalyte = new ParameterAnalyte[Analytes.Name.Length];
				for (int i = 0; i < parameterAnalyte.Length; i++)
					parameterAnalyte[i] = new ParameterAnalyte(Analytes.Name[i], "mM", Analytes.DefaultMaxValue[i], Analytes.DefaultNormalIntervalLevel[i]);

				// parameterCatheter now refers to the same two-dimensional array as
				// RennodexParameters.parameterCatheter, so UnitChangeSettings and printParameters
				// edit and read the shared table.
				parameterCatheter = RennodexParameters.parameterCatheter;
				FixComboBoxCatheters();

				comboBoxSoundUnit.Items.Clear();
				for (int i = 0; i < parameterAnalyte.Length; i++)
					parameterAnalyte[i].Unit = formInitial.theIViewController.GetDisplayUnitForAnalyte(parameterAnalyte[i].Name);
				// Each unit becomes a UnitListItem that pairs the stored unit string with its
				// translated display text.
				foreach (string s in formInitial.theIViewController.GetUnits())
				{
					UnitListItem utli = new UnitListItem(s, formInitial.TranslateUnit(s));
					comboBoxSoundUnit.Items.Add(utli);
				}

				comboBoxAnalytes.Items.Clear();
				listBoxAnalytes.Items.Clear();
				string[] availableAnalytes = formInitial.theIViewController.GetAllAnalyteCodes();
				// Only the first eight entries of Analytes.Name are considered, and the inner loop
				// stops at its first hit, so each name appears at most once. LPRatio and LGRatio
				// match on the first element of availableAnalytes whatever it is, so they are
				// listed whenever the controller returns any code. Other names need an exact match
				// in availableAnalytes. The combo and the list box are filled in the same order.
				for(int j=0; j<8; j++)
					foreach (string aName in availableAnalytes)
						if (Analytes.Name[j] == "LPRatio")
						{
							comboBoxAnalytes.Items.Add(new AnalyteListItem (
							  Analytes.Name[j], 
							  formInitial.LocRM.GetString("str"+Analytes.Name[j])));
							// Ratio entries get an empty display unit, unlike the other analytes.
							listBoxAnalytes.Items.Add(new AnalyteListItem (
							  Analytes.Name[j],
							  formInitial.LocRM.GetString("str"+Analytes.Name[j]),
							  parameterAnalyte[j].Unit,
							  ""));
							break;
						}
						else if (Analytes.Name[j] == "LGRatio")
						{
							comboBoxAnalytes.Items.Add(new AnalyteListItem (
							  Analytes.Name[j], 
							  formInitial.LocRM.GetString("str"+Analytes.Name[j])));
							listBoxAnalytes.Items.Add(new AnalyteListItem (
							  Analytes.Name[j],
							  formInitial.LocRM.GetString("str"+Analytes.Name[j]),
							  parameterAnalyte[j].Unit,
							  ""));
							break;
						}
						else if (aName == Analytes.Name[j])
						{
							comboBoxAnalytes.Items.Add(new AnalyteListItem (
							  Analytes.Name[j], 
							  formInitial.LocRM.GetString("str"+Analytes.Name[j])));
							listBoxAnalytes.Items.Add(new AnalyteListItem (
							  Analytes.Name[j],
							  formInitial.LocRM.GetString("str"+Analytes.Name[j]),
							  parameterAnalyte[j].Unit,
							  formInitial.TranslateUnit(parameterAnalyte[j].Unit)));
							break;
						}

				// When nothing is selected, each combo falls back to its first entry.
				if (comboBoxAnalytes.SelectedIndex < 0)
					comboBoxAnalytes.SelectedIndex = 0;
				if (comboBoxCatheters.Items.Count > 0 && comboBoxCatheters.SelectedIndex < 0) 
					comboBoxCatheters.SelectedIndex = 0;

				isPrepared = true;
			}
			finally
			{
				comboBoxSoundUnit.EndUpdate();
				comboBoxAnalytes.EndUpdate();
				listBoxAnalytes.EndUpdate();
			
				Cursor.Current = Cursors.Default;
			
				// restore Sound.Silent 
				Sound.Silent = oldSilent;
			}
		}

		/// <summary>
		/// Writes the values in the scaling boxes back into the shared RennodexParameters tables.
		/// It targets the selected analyte and catheter, or every catheter when the all-catheters
		/// entry is selected. Nothing happens until both combos have a selection. A numeric limit
		/// is written only when its box reports a valid value; otherwise the stored value is kept.
		/// </summary>
		void SetScaling()
		{
			if (comboBoxAnalytes.SelectedIndex < 0 || comboBoxCatheters.SelectedIndex < 0)
				// not all indexes selected
				return;

			try
			{
				Cursor.Current = Cursors.WaitCursor;

				// The analyte row comes from FindAnalyte on the item's storage name, not from the
				// combo index, so it does not use the usage-filter offset that GetAnalyteIndex
				// applies.
				int analyte = RennodexParameters.FindAnalyte((comboBoxAnalytes.SelectedItem as AnalyteListItem ).StorageName);
				
				if (analyte < 0)
				{
					FormYesNo.ShowDialog(String.Format("Unable to find analyte {0}", (comboBoxAnalytes.SelectedItem as AnalyteListItem).StorageName));
					return;
				}
					
				// Ratio analytes have no selectable display unit, so only the other analytes push
				// the chosen unit to SetDisplayUnitForAnalyte and into
				// RennodexParameters.parameterAnalyte.
				if (((AnalyteListItem)comboBoxAnalytes.SelectedItem).StorageName != "LPRatio" && ((AnalyteListItem)comboBoxAnalytes.SelectedItem).StorageName != "LGRatio" && comboBoxSoundUnit.SelectedIndex >= 0)
				{
					UnitListItem uli = comboBoxSoundUnit.SelectedItem as UnitListItem;
					SetDisplayUnitForAnalyte(((AnalyteListItem)comboBoxAnalytes.SelectedItem).StorageName, uli.Unit, true);
					RennodexParameters.parameterAnalyte[analyte].Unit = uli.Unit;
				}

				// FindCatheter runs before the all-catheters test. In that branch the loop
				// overwrites catheter. In the single-catheter branch, a negative result returns
				// without writing any catheter values.
				int catheter = RennodexParameters.FindCatheter(comboBoxCatheters.SelectedItem.ToString());
				if (comboBoxCatheters.SelectedItem.ToString() == formInitial.LocRM.GetString("stringAllCatheters"))
				{
					// set for all catheters
					for (catheter = 0; catheter < RennodexParameters.parameterCatheter.GetLength(1); catheter++)
					{
						// Checked is true for both Checked and Indeterminate. A mixed checkbox
						// left untouched in all-catheters mode therefore keeps each catheter's
						// own setting.
						if (checkBoxUseNormalInterval.CheckState != CheckState.Indeterminate)
							RennodexParameters.parameterCatheter[analyte, catheter].UseNormalInterval = checkBoxUseNormalInterval.Checked;
						if (sipNumericBoxNormalIntervalMax.ValueIsValid == true)
							RennodexParameters.parameterCatheter[analyte, catheter].NormalIntervalMax = sipNumericBoxNormalIntervalMax.Value;
						if (sipNumericBoxNormalIntervalMin.ValueIsValid == true)
							RennodexParameters.parameterCatheter[analyte, catheter].NormalIntervalMin = sipNumericBoxNormalIntervalMin.Value;
						if (sipNumericBoxYMax.ValueIsValid == true)
							RennodexParameters.parameterCatheter[analyte, catheter].YScaleMax = sipNumericBoxYMax.Value;
						if (sipNumericBoxYMin.ValueIsValid == true)
							RennodexParameters.parameterCatheter[analyte, catheter].YScaleMin = sipNumericBoxYMin.Value;
						if (comboBoxSoundUnit.SelectedIndex >= 0)
						{	
							UnitListItem uli = comboBoxSoundUnit.SelectedItem as UnitListItem;
							RennodexParameters.parameterAnalyte[analyte].Unit = uli.Unit;
						}
					}
				}
				else
				{
					if (catheter < 0 ) 
					{
						return;
					}
				
					// Unlike the all-catheters loop, this copies the checkbox with no
					// Indeterminate test, so an Indeterminate box stores true here.
					RennodexParameters.parameterCatheter[analyte, catheter].UseNormalInterval = checkBoxUseNormalInterval.Checked;
					if (sipNumericBoxNormalIntervalMax.ValueIsValid == true)
						RennodexParameters.parameterCatheter[analyte, catheter].NormalIntervalMax = sipNumericBoxNormalIntervalMax.Value;
					if (sipNumericBoxNormalIntervalMin.ValueIsValid == true)
						RennodexParameters.parameterCatheter[analyte, catheter].NormalIntervalMin = sipNumericBoxNormalIntervalMin.Value;
					if (sipNumericBoxYMax.ValueIsValid == true)
						RennodexParameters.parameterCatheter[analyte, catheter].YScaleMax = sipNumericBoxYMax.Value;
					if (sipNumericBoxYMin.ValueIsValid == true)
						RennodexParameters.parameterCatheter[analyte, catheter].YScaleMin = sipNumericBoxYMin.Value;
					if (comboBoxSoundUnit.SelectedIndex >= 0)
					{	
						UnitListItem uli = comboBoxSoundUnit.SelectedItem as UnitListItem;
						RennodexParameters.parameterAnalyte[analyte].Unit = uli.Unit;
					}
				}
			}
			finally
			{
				// Runs on every exit from the try, including the early returns, so the wait cursor
				// is cleared after a failed lookup too.
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Captures the current box values when a box gets focus. It uses the one-argument
		/// RememberScalingFields for the all-catheters entry and the two-argument form for a single
		/// catheter. The analyte index is GetAnalyteIndex's adjusted value; the catheter index is
		/// the raw combo index.
		/// </summary>
		void RememberScalingFieldsOnFocus(object sender, EventArgs e)
		{
			// find index
			int analyte = GetAnalyteIndex();
			int catheter = comboBoxCatheters.SelectedIndex;
			if (comboBoxCatheters.SelectedItem == null)
				return;

			// remember value
			if (analyte >= 0 && catheter >= 0) 
			{
				if (comboBoxCatheters.SelectedItem.ToString() == formInitial.LocRM.GetString("stringAllCatheters"))
					RememberScalingFields(analyte);
				else
					RememberScalingFields(analyte, catheter);
			}
			
		}

		/// <summary>
		/// Maps the analyte combo index to a row in the Analytes order. With
		/// BGA_and_35_Electrolytes, every index above 4 shifts by one: combo index 5 gives 6, while
		/// index 4 stays 4. All other filters return the combo index unchanged, and -1 stays -1.
		/// </summary>
		int GetAnalyteIndex()
		{
            // find index
   			int analyte = comboBoxAnalytes.SelectedIndex;

			// get useUsageFilter
			UsageFilter useUsageFilter = formInitial.theIViewController.GetUsageFilter();
			if (useUsageFilter != UsageFilter.Show_All)
			{
				// compensate for missing pCO2
				if (useUsageFilter == UsageFilter.BGA_and_35_Electrolytes && analyte > 4)
					analyte ++;
			}
			return analyte;
		}

		/// <summary>
		/// Fills the scaling boxes for the current analyte and catheter with sounds silenced, then
		/// sets the decimal places and marks the form dirty.
		/// </summary>
		void PopulateScalingFieldsOnFocus(object sender, EventArgs e)
		{
            // set to values
			bool oldSilent = Sound.Silent;
			Sound.Silent = true;

			PopulateScalingFields(GetAnalyteIndex(), comboBoxCatheters.SelectedIndex);

			SetDecimalPlaces();

			isReturnDirty = true;
			Sound.Silent = oldSilent;
		}

		private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
		{
		}

		 /// <summary>
		 /// Returns one limit's shared value across all real catheters as text. It returns "" when
		 /// any catheter differs, the analyte is unknown or an exception occurs. The loop stops at
		 /// Items.Count-1 because the last combo item is the all-catheters entry: with four
		 /// catheters plus that entry, Count is 5 and rows 1 to 3 are compared with row 0. Values
		 /// are compared with exact double equality, and ToString formats them in the current
		 /// culture.
		 /// </summary>
		 string GetCommonValue(FormRennodexParameters.SipNumBox sipNumBox, string analyte)
		{
			double value=0;
			try
			{
				int analyteIndex = RennodexParameters.FindAnalyte(analyte);
				if (analyteIndex < 0)
					return "";
				switch (sipNumBox)
				{
					case FormRennodexParameters.SipNumBox.YMax:
						value = RennodexParameters.parameterCatheter[analyteIndex, 0].YScaleMax;
						for (int i=1; i <comboBoxCatheters.Items.Count-1; i++)
							if (value != RennodexParameters.parameterCatheter[analyteIndex, i].YScaleMax)
								return "";
						break;
					case FormRennodexParameters.SipNumBox.YMin:
						value = RennodexParameters.parameterCatheter[analyteIndex, 0].YScaleMin;
						for (int i=1; i <comboBoxCatheters.Items.Count-1; i++)
							if (value != RennodexParameters.parameterCatheter[analyteIndex, i].YScaleMin)
								return "";
						break;
					case FormRennodexParameters.SipNumBox.NormalIntervalMax:
						value = RennodexParameters.parameterCatheter[analyteIndex, 0].NormalIntervalMax;
						for (int i=1; i <comboBoxCatheters.Items.Count-1; i++)
							if (value != RennodexParameters.parameterCatheter[analyteIndex, i].NormalIntervalMax)
								return "";
						break;
					case FormRennodexParameters.SipNumBox.NormalIntervalMin:
						value = RennodexParameters.parameterCatheter[analyteIndex, 0].NormalIntervalMin;
						for (int i=1; i <comboBoxCatheters.Items.Count-1; i++)
							if (value != RennodexParameters.parameterCatheter[analyteIndex, i].NormalIntervalMin)
								return "";
						break;
				}
				return value.ToString();
			}
			catch
			{
				return "";
			}
		}

		 /// <summary>
		 /// Runs the same scan as GetCommonValue for UseNormalInterval. It gives Checked or
		 /// Unchecked when every catheter agrees, and Indeterminate when they differ, the analyte
		 /// is unknown or an exception occurs. SetScaling skips the checkbox while it is
		 /// Indeterminate.
		 /// </summary>
		 CheckState GetCommonCheckState(string analyte)
		{
			bool value;
			try
			{
				int analyteIndex = RennodexParameters.FindAnalyte(analyte);
				if (analyteIndex < 0)
					return CheckState.Indeterminate;
				value = RennodexParameters.parameterCatheter[analyteIndex, 0].UseNormalInterval;
				for (int i=1; i <comboBoxCatheters.Items.Count-1; i++)
					if (value != RennodexParameters.parameterCatheter[analyteIndex, i].UseNormalInterval)
						return CheckState.Indeterminate;

				if (value == true)
					return CheckState.Checked;
				else
					return CheckState.Unchecked;
			}
			catch
			{
				return CheckState.Indeterminate;
			}
		}

		 /// <summary>
		 /// Overwrites the boxes only in all-catheters mode with an analyte selected; a box shows
		 /// blank when the catheters disagree.
		 /// </summary>
		 void SetCommonValues()
		{
			if (comboBoxCatheters.SelectedIndex > -1 && comboBoxCatheters.SelectedItem.ToString() == formInitial.LocRM.GetString("stringAllCatheters") && comboBoxAnalytes.SelectedIndex > -1)
			{
				sipNumericBoxYMax.Text = GetCommonValue(FormRennodexParameters.SipNumBox.YMax, (comboBoxAnalytes.SelectedItem as AnalyteListItem).StorageName);
				sipNumericBoxYMin.Text = GetCommonValue(FormRennodexParameters.SipNumBox.YMin, (comboBoxAnalytes.SelectedItem as AnalyteListItem).StorageName);
				sipNumericBoxNormalIntervalMax.Text = GetCommonValue(FormRennodexParameters.SipNumBox.NormalIntervalMax, (comboBoxAnalytes.SelectedItem as AnalyteListItem).StorageName);
				sipNumericBoxNormalIntervalMin.Text = GetCommonValue(FormRennodexParameters.SipNumBox.NormalIntervalMin, (comboBoxAnalytes.SelectedItem as AnalyteListItem).StorageName);
				checkBoxUseNormalInterval.CheckState = GetCommonCheckState((comboBoxAnalytes.SelectedItem as AnalyteListItem).StorageName);
			}
		}

		/// <summary>
		/// Hides the Y unit labels for the ratio analytes; for other analytes it shows the unit
		/// from that analyte's parameterAnalyte entry. It then repopulates the scaling fields with
		/// sounds silenced.
		/// </summary>
		private void comboBoxAnalytes_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// save Sound.Silent 
			bool oldSilent = Sound.Silent;
			Sound.Silent = true;
			int analyte = GetAnalyteIndex();
			if (analyte > -1)
			{
				if ((comboBoxAnalytes.SelectedItem as AnalyteListItem).StorageName == "LPRatio")
				{
					labelYMaxUnit.Visible = false;
					labelYMinUnit.Visible = false;
				}
				else if ((comboBoxAnalytes.SelectedItem as AnalyteListItem).StorageName == "LGRatio")
				{
					labelYMaxUnit.Visible = false;
					labelYMinUnit.Visible = false;
				}
				else
				{
					labelYMaxUnit.Visible = true;
					labelYMinUnit.Visible = true;
					labelYMaxUnit.Text = parameterAnalyte[analyte].Unit;
					labelYMinUnit.Text = parameterAnalyte[analyte].Unit;
				}
			}
			PopulateScalingFieldsOnFocus(sender, e);
			Sound.Silent = oldSilent;
		}

		
		/// <summary>
		/// Builds the report lines: a dated heading from the localized format string, then a
		/// serial-number line that is blank when the controller returns null. Each printed analyte
		/// then gets a heading with its unit, one line per catheter and an empty separator line.
		/// The normal-interval part shows min - max when UseNormalInterval is set, and the
		/// localized not-used text otherwise.
		/// </summary>
		ArrayList printParameters()
		{

			String catheterText = formInitial.LocRM.GetString("stringCatheter");
			String yScaleText = formInitial.LocRM.GetString("stringYScale");
			String normalText = formInitial.LocRM.GetString("stringNormalInterval");
			String notUsedText = formInitial.LocRM.GetString("strNotUsed");

			ArrayList strings = new ArrayList();
			String serNo = formInitial.theIViewController.GetSerialNo();
			if (serNo == null)
				serNo = "";

			strings.Add(String.Format(CultureInfo.CurrentCulture,
				formInitial.LocRM.GetString("strRennodexParameters"), DateTime.Now) + "\n");
			strings.Add(String.Format("{0}  S/N={1}", formInitial.LocRM.GetString("stringRennodex"), serNo));

			String analyteString = "";

			for (int analyte = 0; analyte < parameterCatheter.GetLength(0); analyte++)
			{

				analyteString = formInitial.LocRM.GetString("str" + RennodexParameters.parameterAnalyte[analyte].Name);
				// Analytes whose localized name, upper-cased, is UREA are printed only on
				// FORSCUS_w_extended_x hardware.
				if ((formInitial.theHardware == MachineHardwareEnum.FORSCUS_w_extended_x) || (analyteString.ToUpper() != "UREA"))
				{
					strings.Add(formInitial.LocRM.GetString("stringAnalyte") + ": " + analyteString + " (" + RennodexParameters.parameterAnalyte[analyte].Unit + ")");
					for (int catheter = 0; catheter < parameterCatheter.GetLength(1); catheter++)
					{
						if (RennodexParameters.parameterCatheter[analyte, catheter].UseNormalInterval)
						{
							strings.Add(string.Format(" {0}: {1}, {2}: {3} - {4}, {5}: {6} - {7}",
								catheterText,
								parameterCatheter[analyte, catheter].Name,
								yScaleText,
								parameterCatheter[analyte, catheter].YScaleMin,
								parameterCatheter[analyte, catheter].YScaleMax,
								normalText, 
								parameterCatheter[analyte, catheter].NormalIntervalMin,
								parameterCatheter[analyte, catheter].NormalIntervalMax));
						}
						else
						{
							strings.Add(string.Format(" {0}: {1}, {2}: {3} - {4}, {5}: {6}",
								catheterText,
								parameterCatheter[analyte, catheter].Name,
								yScaleText,
								parameterCatheter[analyte, catheter].YScaleMin,
								parameterCatheter[analyte, catheter].YScaleMax,
								normalText, 
								notUsedText));
						}
													
					}
					strings.Add("");
				}
			}
			return strings;
		}

		/// <summary>
		/// Writes the lines to RennodexParameters.txt in the device's storage folder, replacing any
		/// earlier file; a null folder means nothing is written. The finally block resets the
		/// status media indicator and closes the writer, swallowing close errors. Write errors
		/// still reach the caller.
		/// </summary>
		void DoTheActualSave(ArrayList printStrings, PatientDataDeviceEnum dataDevice)
		{
            string dir = FormInitial.GetStoragePath(dataDevice, true);

			if (dir != null)
			{
				StreamWriter sw = new StreamWriter(Path.Combine(dir, "RennodexParameters.txt"), false);
				try
				{
					foreach (String str in printStrings)
					{
						sw.WriteLine(str);
					}
				}
				finally
				{
					formInitial.formStatus.SetExternalMedia();
					try
					{
						sw.Close();
					}
					catch
					{}

				}
			}
		}

		void DoTheActualPrint(ArrayList printStrings)
		{
			foreach (Object obj in printStrings)
			{
				string textToPrint = (System.String)obj;
				// Not Printing
			}
		}

		/// <summary>
		/// Returns at once when StopClose or ConflictingPortNumber return true. Otherwise it builds
		/// the lines once and writes them to the SD card folder, the USB store and, if enabled, the
		/// network store. Each medium has its own try, so one failing medium does not stop the
		/// others, and the status indicator names each medium while it is written. The lines then
		/// go to the print form, created on first use and updated afterwards, unless the graphs
		/// form is already printing.
		/// </summary>
		public void coloredButtonPrint_Click(object sender, System.EventArgs e)
		{
            if (StopClose(null, false))
                return;
            if (ConflictingPortNumber())
                return;
			printStrings = printParameters();
            // Save to SD card
            try
            {
                if (System.IO.Directory.Exists("C:\\PELNOVIK\\SDMEMORY\\"))
                {
                    formInitial.formStatus.SetExternalMedia(ExternalMedia.SDCard);
                    DoTheActualSave(printStrings, PatientDataDeviceEnum.SDCard);
                }
            }
            catch { }
            // Save to USB
            try
            {
                if (System.IO.Directory.Exists(CommonConstants.USB_STORE))
                {
                    formInitial.formStatus.SetExternalMedia(ExternalMedia.USBMemory);
                    DoTheActualSave(printStrings, PatientDataDeviceEnum.USB);
                }
            }
            catch { }
            // Save to Network
            if (RennodexParameters.UseNetworkStore)
            {
                try
                {
                    if (System.IO.Directory.Exists(RennodexParameters.NetworkStore))
                    {
                        formInitial.formStatus.SetExternalMedia(ExternalMedia.NetworkStore);
                        DoTheActualSave(printStrings, PatientDataDeviceEnum.Network);
                    }
                }
                catch { }
            }
            formInitial.formStatus.SetExternalMedia();
			if (!formInitial.formGraphs.isPrinting)
			{
                string headline = String.Format(CultureInfo.CurrentCulture,
                    formInitial.LocRM.GetString("strRennodexParameters"), DateTime.Now);

                if (formInitial.formGraphs.formPrint == null)
                    formInitial.formGraphs.formPrint = new FormPrint(formInitial, printStrings, enumPrintSource.psRennodexParameters, headline);
                else
                    formInitial.formGraphs.formPrint.UpdatePatientData(printStrings, enumPrintSource.psRennodexParameters, headline);
				formInitial.DoShow(formInitial.formGraphs.formPrint);
			}
		}

		public void coloredButtonPrintAll_Click(object sender, System.EventArgs e)
		{
			// Prints all patient data over the widest date range DateTime allows.
			formInitial.formGraphs.PrintToForm(DateTime.MinValue, DateTime.MaxValue, enumPrintSource.psAllPatientData);
		}

		void SetDirtyOnEvent(object sender, System.EventArgs e)
		{
			isReturnDirty = true;
		}

		/// <summary>
		/// Rescales all four limits of every catheter for one analyte by the controller's
		/// conversion factor from oldUnit to newUnit, then refreshes the boxes. For example, a
		/// factor of 2 turns a normal interval of 1 - 5 into 2 - 10. The factor is fetched again
		/// for each catheter with the same arguments.
		/// </summary>
		void UnitChangeSettings(int analyte, string oldUnit, string newUnit)
		{
			double conversionFactor=1;
			for (int c=0; c<parameterCatheter.GetLength(1); c++)
			{
				conversionFactor = formInitial.theIViewController.GetConversionFactor(oldUnit, newUnit, parameterAnalyte[analyte].Name);
				parameterCatheter[analyte, c].NormalIntervalMax *= conversionFactor;
				parameterCatheter[analyte, c].NormalIntervalMin *= conversionFactor;
				parameterCatheter[analyte, c].YScaleMax *= conversionFactor;
				parameterCatheter[analyte, c].YScaleMin *= conversionFactor;
	
			}
			PopulateScalingFields(GetAnalyteIndex(), comboBoxCatheters.SelectedIndex);
		}

		/// <summary>
		/// Handles a new display unit for the analyte selected in the units list, finding its
		/// parameterAnalyte index by storage name. Only a real change converts the limits and
		/// replaces the list item so the new unit is shown. The Y labels follow only when the
		/// scaling combo shows the same analyte. The form is marked dirty whenever a valid analyte
		/// and unit are selected; the control samples form is always flagged to reread data.
		/// </summary>
		private void comboBoxSoundUnit_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int listBoxIndex = listBoxAnalytes.SelectedIndex;
			// The parameterAnalyte index is looked up from the storage name of the selected item.
			int analyte = listBoxIndex >= 0 ? Array.IndexOf(Analytes.Name, (listBoxAnalytes.SelectedItem as AnalyteListItem).StorageName) : -1;
			if (analyte >= 0 && analyte < parameterAnalyte.GetLength(0) && comboBoxSoundUnit.SelectedIndex >= 0)
			{
				UnitListItem uli = comboBoxSoundUnit.SelectedItem as UnitListItem;
				if (parameterAnalyte[analyte].Unit != uli.Unit)
				{
					string oldUnit = parameterAnalyte[analyte].Unit;
					parameterAnalyte[analyte].Unit = uli.Unit;
					UnitChangeSettings(analyte, oldUnit, parameterAnalyte[analyte].Unit);
					AnalyteListItem ali = new AnalyteListItem ((listBoxAnalytes.SelectedItem as AnalyteListItem ).StorageName,
						(listBoxAnalytes.SelectedItem as AnalyteListItem ).ToStringName, 
						parameterAnalyte[analyte].Unit, 
						formInitial.TranslateUnit(parameterAnalyte[analyte].Unit));
					// Removing and inserting the item at the same index replaces its displayed
					// text, then the selection is put back on that index.
					listBoxAnalytes.Items.RemoveAt(listBoxIndex);
					listBoxAnalytes.Items.Insert(listBoxIndex, ali);
					listBoxAnalytes.SelectedIndex = listBoxIndex;
					listBoxAnalytes.Refresh();
					if ((comboBoxAnalytes.SelectedItem as AnalyteListItem ).StorageName == (listBoxAnalytes.SelectedItem as AnalyteListItem).StorageName)
					{
						labelYMaxUnit.Text = parameterAnalyte[analyte].Unit;
						labelYMinUnit.Text = parameterAnalyte[analyte].Unit;
					}
				}
				isReturnDirty = true;
			}
			comboBoxSoundUnit.Silent = false;
			formInitial.formControlSamples.DataReadNeeded = true;
		}
	
		/// <summary>
		/// Calls the one-argument RememberScalingFields, the same call RememberScalingFieldsOnFocus
		/// makes for the all-catheters entry, for the current analyte whichever catheter is
		/// selected.
		/// </summary>
		private void coloredButtonSameY_Click(object sender, System.EventArgs e)
		{
			// find index
			int analyte = GetAnalyteIndex();
			int catheter = comboBoxCatheters.SelectedIndex;

			// remember value
			if (analyte >= 0 && catheter >= 0) 
			{
				RememberScalingFields(analyte);

			}
		}

		/// <summary>
		/// The first three tabs use the fixed indices 0, 1 and 2, and every other tab uses its enum
		/// value as the page index. Values not listed leave the tab unchanged.
		/// </summary>
		public void SetSettingsTab(SettingsTabs aTab)
		{
			switch (aTab)
			{
				case SettingsTabs.Scaling:
						tabControl1.SelectedIndex = 0;
					break;
				case SettingsTabs.Units:
						tabControl1.SelectedIndex = 1;
					break;
				case SettingsTabs.Catheters:
						tabControl1.SelectedIndex = 2;
					break;
				case SettingsTabs.Printing:
						tabControl1.SelectedIndex = (int)SettingsTabs.Printing;
					break;
				case SettingsTabs.Miscellaneous:
						tabControl1.SelectedIndex = (int)SettingsTabs.Miscellaneous;

					break;
				case SettingsTabs.Network:
						tabControl1.SelectedIndex = (int)SettingsTabs.Network;
					break;
				case SettingsTabs.SDCard:
						tabControl1.SelectedIndex = (int)SettingsTabs.SDCard;
					break;
				case SettingsTabs.Analyses:
						tabControl1.SelectedIndex = (int)SettingsTabs.Analyses;
					break;
				case SettingsTabs.QA:
						tabControl1.SelectedIndex = (int)SettingsTabs.QA;
					break;
			}
		}


		/// <summary>
		/// Also records the state in temporaryCLIAOpened, which the QA tab check reads and
		/// OnShowForm resets.
		/// </summary>
		public void QATabEnable(bool enable)
		{
			transparentPanel18.Enabled = enable;
			temporaryCLIAOpened = enable;
		}

		public void PrintingTabEnable(bool enable)
		{
			transparentPanel10.Enabled = enable;
		}

		/// <summary>
		/// Plays a click, then passes the focused limit box and its partner to
		/// SetAttributeForSipNumericBox, or two nulls when none is focused. Entering the Printing
		/// tab enables its panel; entering QA depends on the usage filter and CLIA state. It then
		/// sends the user back to Scaling when StopClose returns true, or to Network when
		/// ConflictingPortNumber does; otherwise it focuses the tab control. Each forced change
		/// first checks the current index so a tab is not set again.
		/// </summary>
		private void tabControl1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Sound.PlayClick();
			
			SIPNumericBox sipNumericBoxFocused = null;
			SIPNumericBox sipNumericBoxOtherLimit = null;
			if (this.sipNumericBoxNormalIntervalMax.Focused == true)
			{
				sipNumericBoxFocused = sipNumericBoxNormalIntervalMax;
				sipNumericBoxOtherLimit = sipNumericBoxNormalIntervalMin;
			}
			if (this.sipNumericBoxNormalIntervalMin.Focused == true)
			{
				sipNumericBoxFocused = sipNumericBoxNormalIntervalMin;
				sipNumericBoxOtherLimit = sipNumericBoxNormalIntervalMax;
			}
			if (this.sipNumericBoxYMax.Focused == true)
			{
				sipNumericBoxFocused = sipNumericBoxYMax;
				sipNumericBoxOtherLimit = sipNumericBoxYMin;
			}
			if (this.sipNumericBoxYMin.Focused == true)
			{
				sipNumericBoxFocused = sipNumericBoxYMin;
				sipNumericBoxOtherLimit = sipNumericBoxYMax;
			}
			SetAttributeForSipNumericBox(sipNumericBoxFocused, sipNumericBoxOtherLimit);

			switch (tabControl1.SelectedIndex)
			{
				case ((int)SettingsTabs.Printing):
					PrintingTabEnable(true);
				break;

				case ((int)SettingsTabs.QA):
					// Show_All always opens QA. With CLIA active, the panel is enabled only after
					// temporaryCLIAOpened was set; while it is closed, a QA authorization request
					// is sent, and sent again if the first returns false. Known-inactive CLIA
					// opens the panel. Any other state disables it and shows a message when
					// IsCLIAActive is false.
					if (formInitial.theIViewController.GetUsageFilter() == UsageFilter.Show_All)
					{
						QATabEnable(true);
					}
					else
					{
						switch (formInitial.CLIAIsActive)
						{
							case CLIAIsActive.Yes:
								QATabEnable(temporaryCLIAOpened);
								if (!temporaryCLIAOpened && !CLIA.SendAuthorizationRequest(AuthorizeCathegory.QA, formInitial.formStatus.GetAnalyteCombination()))
								{
									CLIA.SendAuthorizationRequest(AuthorizeCathegory.QA, formInitial.formStatus.GetAnalyteCombination());
								}
							break;
							case CLIAIsActive.No:
								QATabEnable(true);
							break;
							default:
								if (!formInitial.IsCLIAActive())
								{
									FormYesNo.ShowDialog("CLIA not found 6");
								}
								QATabEnable(false);
							break;
						}
					}
				break;
			}

			if (StopClose(null, false))
			{
				if (tabControl1.SelectedIndex != (int)SettingsTabs.Scaling)
					tabControl1.SelectedIndex = (int)SettingsTabs.Scaling;
			}
			if (ConflictingPortNumber())
			{
				if (tabControl1.SelectedIndex != (int)SettingsTabs.Network)
					tabControl1.SelectedIndex = (int)SettingsTabs.Network;
			}
			else
			{
				tabControl1.Focus();
			}
		}

		private void coloredButtonSetRemoteDataHost_Click(object sender, System.EventArgs e)
		{
			
		}

		/// <summary>
		/// Prepares status handling each time the form is shown and clears temporaryCLIAOpened. If
		/// the form opens on the QA or Printing tab under a usage filter other than Show_All, it
		/// switches to Scaling unless CLIA is known to be inactive.
		/// </summary>
		public void OnShowForm()
		{
			formInitial.ForceGetDataDevice();
			formInitial.FormStatusEnable(false);
			formInitial.ActivateStatusMessages();
			formInitial.SetLastDialog(DialogForm.DialogFormRennodexParameters);
			temporaryCLIAOpened = false;
			if (tabControl1.SelectedIndex == (int)SettingsTabs.QA || tabControl1.SelectedIndex == (int)SettingsTabs.Printing)
			{
				if (formInitial.theIViewController.GetUsageFilter() != UsageFilter.Show_All)
				{
					switch (formInitial.CLIAIsActive)
					{
						case CLIAIsActive.No:
						break;
						case CLIAIsActive.Yes:
						tabControl1.SelectedIndex = (int)SettingsTabs.Scaling;
						break;
						default:
						tabControl1.SelectedIndex = (int)SettingsTabs.Scaling;
						break;
					}
				}
			}
		}
	}
}
