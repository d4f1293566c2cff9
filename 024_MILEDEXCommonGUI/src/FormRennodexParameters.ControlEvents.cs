/*
 * Handles the events of the Rennodex parameters form and the helpers they use. The main data is
 * per-analyte, per-catheter scaling in parameterCatheter, indexed [analyte, catheter]: Y scale
 * bounds, normal interval and whether that interval is used. These values are shown in the form,
 * rescaled on a unit change and printed. Printing builds a text copy that is saved to the SD card
 * and the USB store when they exist, and then sent line by line to the report printer. Focus and
 * validation handlers keep each min at or below its max, StopClose decides whether focus may move
 * on, and boxes that fail are painted yellow. Edits raise isReturnDirty, which these handlers set
 * and never clear.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using MILEDEX.WinCEControls;
using MILEDEX.ViewLibrary.Enumerations;
using VialTypeEnum = MILEDEX.ViewLibrary.Enumerations.VialTypeEnum;
using MILEDEX.SeriesBase;

namespace MILEDEX.Common.GUI
{
	public partial class FormRennodexParameters : MILEDEX.WinCEControls.FormWithTryAction
	{
		#region public constants

		public static string CatheterString = "";

		#endregion public constants

		#region XML help functions

		/// <summary>
		/// Returns the chosen field as text when every compared catheter has the same value for the
		/// analyte, and "" otherwise, so the box shows blank for mixed values; YScaleMax values 10,
		/// 10 and 12 give "". The loop stops one short of the catheter combo's item count, so
		/// indexes 1 to Count-2 are compared with index 0. Any exception, such as an index outside
		/// the array, also yields "".
		/// </summary>
		private string GetCommonValue(SipNumBox sipNumBox, string analyte)
		{
			double retVal = 0.0;
			try
			{
				int analyteIndex = RennodexParameters.FindAnalyte(analyte);

				switch (sipNumBox)
				{
					case SipNumBox.YMax:
						retVal = RennodexParameters.parameterCatheter[analyteIndex, 0].YScaleMax;
						for (int catheterIndex = 1; catheterIndex < comboBoxCatheters.Items.Count - 1; catheterIndex++)
							if (retVal != RennodexParameters.parameterCatheter[analyteIndex, catheterIndex].YScaleMax)
								return "";
						break;
					case SipNumBox.YMin:
						retVal = RennodexParameters.parameterCatheter[analyteIndex, 0].YScaleMin;
						for (int catheterIndex = 1; catheterIndex < comboBoxCatheters.Items.Count - 1; catheterIndex++)
							if (retVal != RennodexParameters.parameterCatheter[analyteIndex, catheterIndex].YScaleMin)
								return "";
						break;
					case SipNumBox.NormalIntervalMax:
						retVal = RennodexParameters.parameterCatheter[analyteIndex, 0].NormalIntervalMax;
						for (int catheterIndex = 1; catheterIndex < comboBoxCatheters.Items.Count - 1; catheterIndex++)
							if (retVal != RennodexParameters.parameterCatheter[analyteIndex, catheterIndex].NormalIntervalMax)
								return "";
						break;
					case SipNumBox.NormalIntervalMin:
						retVal = RennodexParameters.parameterCatheter[analyteIndex, 0].NormalIntervalMin;
						for (int catheterIndex = 1; catheterIndex < comboBoxCatheters.Items.Count - 1; catheterIndex++)
							if (retVal != RennodexParameters.parameterCatheter[analyteIndex, catheterIndex].NormalIntervalMin)
								return "";
						break;
				}

				return retVal.ToString();
			}
			catch
			{
				return "";
			}
		}

		/// <summary>
		/// Does the same comparison as GetCommonValue, but for UseNormalInterval: Checked or
		/// Unchecked when all compared catheters agree, and Indeterminate when they differ or
		/// anything throws.
		/// </summary>
		private CheckState GetCommonCheckState( string analyte)
		{
			try
			{
				int analyteIndex = RennodexParameters.FindAnalyte(analyte);
				bool retVal = RennodexParameters.parameterCatheter[analyteIndex, 0].UseNormalInterval;
				for (int catheterIndex = 1; catheterIndex < comboBoxCatheters.Items.Count - 1; catheterIndex++)
					if (retVal != RennodexParameters.parameterCatheter[analyteIndex, catheterIndex].UseNormalInterval)
						return CheckState.Indeterminate;
				if (retVal)
					return CheckState.Checked;
				else
					return CheckState.Unchecked;
			}
			catch
			{
				return CheckState.Indeterminate;
			}
		}

		private void SetCommonValues()
		{
			// Fills the boxes only when the catheter combo shows the localized all-catheters entry
			// and an analyte is selected; for a single catheter the boxes are left as they are.
			if (comboBoxCatheters.SelectedIndex > -1 && comboBoxCatheters.SelectedItem.ToString() == theCommonGui.GetString("stringAllCatheters")
				&& comboBoxAnalytes.SelectedIndex > -1)
			{
				sipNumericBoxYMax.Text = GetCommonValue(SipNumBox.YMax, (this.comboBoxAnalytes.SelectedItem as AnalyteListItem).StorageName);
				sipNumericBoxYMin.Text = GetCommonValue(SipNumBox.YMin, (this.comboBoxAnalytes.SelectedItem as AnalyteListItem).StorageName);
				sipNumericBoxNormalIntervalMax.Text = GetCommonValue(SipNumBox.NormalIntervalMax, (this.comboBoxAnalytes.SelectedItem as AnalyteListItem).StorageName);
				sipNumericBoxNormalIntervalMin.Text = GetCommonValue(SipNumBox.NormalIntervalMin, (this.comboBoxAnalytes.SelectedItem as AnalyteListItem).StorageName);
				checkBoxUseNormalInterval.CheckState = GetCommonCheckState((this.comboBoxAnalytes.SelectedItem as AnalyteListItem).StorageName);
			}
		}

		#endregion XML help functions

		#region Events

		private void comboBoxAnalytes_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Click sounds are muted while the fields are repopulated, and afterwards the previous
			// setting is restored rather than simply switched back on.
			bool oldSilent = Sound.Silent;

			Sound.Silent = true;
			int analyte = GetAnalyteIndex();
			// Ratio analytes have no unit shown next to the Y scale fields
			if (analyte > -1)
			{
				if ((this.comboBoxAnalytes.SelectedItem as AnalyteListItem).StorageName == "LPRatio")
				{
					labelYMaxUnit.Visible = false;
					labelYMinUnit.Visible = false;
				}
				else if ((this.comboBoxAnalytes.SelectedItem as AnalyteListItem).StorageName == "LGRatio")
				{
					labelYMaxUnit.Visible = false;
					labelYMinUnit.Visible = false;
				}
				else
				{
					labelYMaxUnit.Visible = true;
					labelYMinUnit.Visible = true;
					// The unit text is refreshed only for non-ratio analytes; for the two ratios
					// the labels are hidden and keep whatever text they had.
					labelYMaxUnit.Text = parameterAnalyte[analyte].Unit;
					labelYMinUnit.Text = parameterAnalyte[analyte].Unit;
				}
			}
			// Runs even when no analyte is selected, passing on the original sender and args.
			PopulateScalingFieldsOnFocus(sender, e);
			Sound.Silent = oldSilent;
		}

		/// <summary>
		/// Create a string collection containing all parameters set by the user 
		/// </summary>
		/// <returns>string collection of current parameters</returns>
		private ArrayList printParameters()
		{
			string analyteString;

			ArrayList text = new ArrayList();

			// Print the various Rennodex Parameters
			text.Add(theCommonGui.GetString("stringRennodex"));
			text.Add(DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToString(MyCultureInfo.ShortTimeFormat));
			text.Add("");

			// Rows of parameterCatheter are analytes and columns are catheters. An analyte whose
			// localized name upper-cases to UREA is left out. Every other analyte gets a heading,
			// three lines per catheter and a blank line. coloredButtonPrint_Click repeats this
			// layout for the printer, so a change here needs the same change there.
			for (int i = 0; i < parameterCatheter.GetLength(0); i++)
			{
				analyteString = theCommonGui.GetString("str" + RennodexParameters.parameterAnalyte[i].Name);
				if (analyteString.ToUpper() != "UREA")
				{
					text.Add(theCommonGui.GetString("stringAnalyte") + ": " + analyteString + " (" + RennodexParameters.parameterAnalyte[i].Unit + ")");

					for (int j = 0; j < parameterCatheter.GetLength(1); j++)
					{
						text.Add(" " + theCommonGui.GetString("stringCatheter") + ": " + parameterCatheter[i, j].Name);
						text.Add("  " + theCommonGui.GetString("stringYScale") + ": " + parameterCatheter[i, j].YScaleMin.ToString() + "/" + parameterCatheter[i, j].YScaleMax.ToString());
						// When the interval is off, the localized not-used text stands in place of
						// the min-max pair.
						if (RennodexParameters.parameterCatheter[i, j].UseNormalInterval)
							text.Add("  " + theCommonGui.GetString("stringNormalInterval") + ": " + parameterCatheter[i, j].NormalIntervalMin.ToString() + "-" + parameterCatheter[i, j].NormalIntervalMax.ToString());
						else
							text.Add("  " + theCommonGui.GetString("stringNormalInterval") + ": " + theCommonGui.GetString("strNotUsed"));
					}

					text.Add("");
				}
			}

			return text;
		}

		private void coloredButtonPrint_Click(object sender, EventArgs e)
		{
			// Nothing is saved or printed when StopClose reports true.
			if (StopClose(null, false))
				return;

			ArrayList text = printParameters();

			// Print a copy on the SD Card 
			try
			{
				// The SD card copy and the USB copy each have their own try, so a failure in one
				// does not stop the other or the printout; the file is overwritten each time.
				if ((Directory.Exists(@"C:\MDIA\SDMEMORY\")))
				{
					// The status bar shows an SD save here; it is reset only in the finally of the
					// USB block below, after both copies.
					FormStatusBar.GetUniqueInstance().SetExternalMedia(Enums.ExternalMedia.SDCardSave);
					if (!System.IO.Directory.Exists(@"C:\MDIA\SDMEMORY\BACKUP\"))
						System.IO.Directory.CreateDirectory(@"C:\MDIA\SDMEMORY\BACKUP\");

					StreamWriter file = new StreamWriter(@"C:\MDIA\SDMEMORY\BACKUP\RennodexParameters.txt", false);
					try
					{
						foreach (string s in text)
							file.WriteLine(s);
					}
					finally
					{
						try
						{
							file.Close();
						}
						catch { ;}
					}
				}
			}
			catch { ;}

			// Print a copy on the USB Memory Volume 
			try
			{
				if ((Directory.Exists(CommonConstants.USB_STORE)))
				{
					FormStatusBar.GetUniqueInstance().SetExternalMedia(Enums.ExternalMedia.USBMemorySave);
					if (!System.IO.Directory.Exists(CommonConstants.USB_STORE + @"BACKUP\"))
						System.IO.Directory.CreateDirectory(CommonConstants.USB_STORE + @"BACKUP\");

					// Uses the same file name and layout as the SD card copy.
					StreamWriter file = new StreamWriter(CommonConstants.USB_STORE + @"BACKUP\RennodexParameters.txt", false);
					try
					{
						foreach (string s in text)
							file.WriteLine(s);
					}
					finally
					{
						try
						{
							file.Close();
						}
						catch { ;}
					}
				}
			}
			catch { ;}
			finally
			{
				FormStatusBar.GetUniqueInstance().SetExternalMedia();
			}


			
			// Now break our lovely format and print out the data using the same Printer as the report printing.
			try
			{
				// Matches printParameters but adds a time scale line; any exception, including one
				// from a missing time scale selection, ends printing and shows its message in a
				// dialog.
				Printer.Query(false);
				Printer.SelectFont(MILEDEX.Printer.XE_50.PrintCommands.FontSize.Large);
				Printer.PrintLine(theCommonGui.GetString("stringRennodex"));
				Printer.PrintLine(DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToString(MyCultureInfo.ShortTimeFormat));
				Printer.PrintLine(theCommonGui.GetString("stringTimeScale") + ": " + cbTimeScale.SelectedItem.ToString());
				Printer.PrintLine("");

				string analyteString;

				for (int i = 0; i < parameterCatheter.GetLength(0); i++)
				{
					analyteString = theCommonGui.GetString("str" + RennodexParameters.parameterAnalyte[i].Name);
					if (analyteString.ToUpper() != "UREA")
					{
						Printer.PrintLine(theCommonGui.GetString("stringAnalyte") + ": " + analyteString + " (" + RennodexParameters.parameterAnalyte[i].Unit + ")");

						for (int j = 0; j < parameterCatheter.GetLength(1); j++)
						{
							Printer.PrintLine(" " + theCommonGui.GetString("stringCatheter") + ": " + parameterCatheter[i, j].Name);
							Printer.PrintLine("  " + theCommonGui.GetString("stringYScale") + ": " + parameterCatheter[i, j].YScaleMin.ToString() + "/" + parameterCatheter[i, j].YScaleMax.ToString());
							if (RennodexParameters.parameterCatheter[i, j].UseNormalInterval)
								Printer.PrintLine("  " + theCommonGui.GetString("stringNormalInterval") + ": " + parameterCatheter[i, j].NormalIntervalMin.ToString() + "-" + parameterCatheter[i, j].NormalIntervalMax.ToString());
							else
								Printer.PrintLine("  " + theCommonGui.GetString("stringNormalInterval") + ": " + theCommonGui.GetString("strNotUsed"));
						}

						Printer.PrintLine("");
					}
				}
				// Feeds the paper out after the last line.
				Printer.FeedPrintOut();
			}
			catch (Exception error)
			{
				FormYesNo.ShowDialog(error.Message);
			}
		}

		private void coloredButtonPrintAll_Click(object sender, EventArgs e)
		{
		}


		/// <summary>
		/// Shared handler for controls whose change only needs to mark the form dirty.
		/// </summary>
		private void SetDirtyOnEvent(object sender, System.EventArgs e)
		{
			isReturnDirty = true;
		}

		/// <summary>
		/// Multiplies the four bounds of every catheter for one analyte by the factor from oldUnit
		/// to newUnit; with a factor of 0.5 a YScaleMax of 10 becomes 5. The factor is fetched once
		/// per catheter, with the same arguments each time.
		/// </summary>
		private void UnitChangeSettings(int analyte, string oldUnit, string newUnit)
		{
			double convertFactor = 1.0;
			for (int i = 0; i < parameterCatheter.GetLength(1); i++)
			{
				convertFactor = theIViewController.GetConversionFactor(oldUnit, newUnit, parameterAnalyte[analyte].Name);
				parameterCatheter[analyte, i].NormalIntervalMax *= convertFactor;
				parameterCatheter[analyte, i].NormalIntervalMin *= convertFactor;
				parameterCatheter[analyte, i].YScaleMax *= convertFactor;
				parameterCatheter[analyte, i].YScaleMin *= convertFactor;
			}
			// Refreshes the fields for the analyte shown in the scaling combo and the selected
			// catheter, which may not be the analyte just converted.
			PopulateScalingFields(GetAnalyteIndex(), comboBoxCatheters.SelectedIndex);
		}

		private void comboBoxSoundUnit_SelectedIndexChanged(object sender, EventArgs e)
		{
			int selectedIndex = listBoxAnalytes.SelectedIndex;
			int unitSelectedIndex = comboBoxSoundUnit.SelectedIndex;

			// The parameterAnalyte index is looked up from the storage name of the selected item.
			int analyte = selectedIndex >= 0 ? Array.IndexOf(Analytes.Name, (listBoxAnalytes.SelectedItem as AnalyteListItem).StorageName) : -1;
			// Needs a found analyte inside parameterAnalyte's bounds and a selected unit;
			// otherwise only the unit combo's Silent flag is cleared at the end.
			if (analyte >= 0 && analyte < parameterAnalyte.GetLength(0) && unitSelectedIndex >= 0)
			{
				// Held on while the list item is swapped and reselected below, and cleared
				// afterwards.
				listBoxAnalytes.Silent = true;
				// Converting only on a real change means reselecting the same unit does not
				// multiply the bounds again.
				if (parameterAnalyte[analyte].Unit != comboBoxSoundUnit.SelectedItem.ToString())
				{
					string oldUnit = parameterAnalyte[analyte].Unit;
					parameterAnalyte[analyte].Unit = comboBoxSoundUnit.SelectedItem.ToString();
					// Change the boundaries with referens to the unit conversation
					UnitChangeSettings(analyte, oldUnit, parameterAnalyte[analyte].Unit);

					// Update the listBoxAnalyte item
					AnalyteListItem item = new AnalyteListItem((listBoxAnalytes.SelectedItem as AnalyteListItem).StorageName, (listBoxAnalytes.SelectedItem as AnalyteListItem).ToStringName, parameterAnalyte[analyte].Unit);
					// The list item carries the unit it displays, so a new item with the new unit
					// replaces the old one at the same position and is then reselected.
					listBoxAnalytes.Items.RemoveAt(selectedIndex);
					listBoxAnalytes.Items.Insert(selectedIndex, item);
					listBoxAnalytes.SelectedIndex = selectedIndex;
					listBoxAnalytes.Refresh();

					// Check if the changed analyte is the same as the one shown on the Scaling fields.
					if ((this.comboBoxAnalytes.SelectedItem as AnalyteListItem).StorageName == (listBoxAnalytes.SelectedItem as AnalyteListItem).StorageName)
					{
						labelYMaxUnit.Text = parameterAnalyte[analyte].Unit;
						labelYMinUnit.Text = parameterAnalyte[analyte].Unit;
					}
				}
				// Marked dirty whenever a valid analyte and unit are selected, even if the unit
				// did not change.
				isReturnDirty = true;

				listBoxAnalytes.Silent = false;
			}
			// Clears the Silent flag that listBoxAnalytes_SelectedIndexChanged sets before it
			// changes this combo's selection in code.
			comboBoxSoundUnit.Silent = false; ;
		}

		private void coloredButtonSameY_Click(object sender, System.EventArgs e)
		{
			int analyte = GetAnalyteIndex();
			int catheter = comboBoxCatheters.SelectedIndex;
			if (analyte >= 0 && catheter >= 0)
			{
				// Called only when both an analyte and a catheter are selected.
				RememberScalingFields(analyte);
			}
		}

		private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
		{
			Sound.PlayClick();

			// Finds the focused scaling box and its partner; a later match overrides an earlier
			// one, and if no box is focused both stay null and SetAttributeForSipNumericBox
			// returns at once.
			SIPNumericBox snb = null;
			SIPNumericBox snb2 = null;

			if (sipNumericBoxNormalIntervalMax.Focused)
			{
				snb = sipNumericBoxNormalIntervalMax;
				snb2 = sipNumericBoxNormalIntervalMin;
			}
			if (sipNumericBoxNormalIntervalMin.Focused)
			{
				snb = sipNumericBoxNormalIntervalMin;
				snb2 = sipNumericBoxNormalIntervalMax;
			}
			if (sipNumericBoxYMax.Focused)
			{
				snb = sipNumericBoxYMax;
				snb2 = sipNumericBoxYMin;
			}
			if (sipNumericBoxYMin.Focused)
			{
				snb = sipNumericBoxYMin;
				snb2 = sipNumericBoxYMax;
			}

			SetAttributeForSipNumericBox(snb, snb2);

			// If StopClose reports true the tab control is sent back to the first page; otherwise
			// focus moves to the tab control.
			if (StopClose(null, false))
			{
				if (tabControl1.SelectedIndex != 0)
					tabControl1.SelectedIndex = 0;
			}
			else
				tabControl1.Focus();

		}


		private void coloredButtonSetRemoteDataHost_Click(object sender, EventArgs e)
		{
		}

		private void FormRennodexParameters_GotFocus(object sender, EventArgs e)
		{
		}

		private void listBoxAnalytes_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (listBoxAnalytes.SelectedIndex >= 0)
			{
				// The unit combo is hidden for the LPRatio and LGRatio storage names.
				comboBoxSoundUnit.Visible = (listBoxAnalytes.SelectedItem as AnalyteListItem).StorageName != "LPRatio" 
					&& (listBoxAnalytes.SelectedItem as AnalyteListItem).StorageName != "LGRatio";

				// Set before the selection is changed in code;
				// comboBoxSoundUnit_SelectedIndexChanged clears it. If the item's unit is not in
				// the list, IndexOf gives -1 and nothing is selected.
				comboBoxSoundUnit.Silent = true;
				comboBoxSoundUnit.SelectedIndex = comboBoxSoundUnit.Items.IndexOf((listBoxAnalytes.SelectedItem as AnalyteListItem).Unit);
			}
		}

		private void radioButtonSoundMenuSelSound_CheckedChanged(object sender, EventArgs e)
		{
			if (radioButtonSoundMenuSelSound.Checked)
			{
				// Sets the click sound and plays it at once as a preview of the choice.
				Sound.ClickFile = @"menusel.wav";
				Sound.PlayClick();
				isReturnDirty = true;
			}
		}

		private void radioButtonSoundMenuPopSound_CheckedChanged(object sender, EventArgs e)
		{
			if (radioButtonSoundMenuPopSound.Checked)
			{
				Sound.ClickFile = @"menupop.wav";
				Sound.PlayClick();
				isReturnDirty = true;
			}
		}

		private void FormRennodexParameters_MouseDown(object sender, MouseEventArgs e)
		{
			// Clicking the form background moves focus to the Return button, which raises
			// LostFocus on a focused scaling box so that its fix and check run.
			coloredButtonReturn.Focus();
		}

		private void checkBoxUseNormalInterval_Click(object sender, EventArgs e)
		{
			if (checkBoxUseNormalInterval.Checked)
			{
				// With the interval in use, Y max leads on to the interval max and focus goes
				// there; otherwise Y max leads to Y min and focus returns to Y max.
				sipNumericBoxYMax.NextControl =  sipNumericBoxNormalIntervalMax;
				sipNumericBoxNormalIntervalMax.Focus();
				sipNumericBoxNormalIntervalMax.SelectAll();

			}
			else
			{
				sipNumericBoxYMax.NextControl = sipNumericBoxYMin;
				sipNumericBoxYMax.Focus();
				sipNumericBoxYMax.SelectAll();
			}
		}

		/// <summary>
		/// Cancelling keeps focus in the box while Y min is not strictly below Y max; min 5 with
		/// max 5 is refused.
		/// </summary>
		private void sipNumericBoxYMin_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Validate the new values does not effect the others,
			// if there was, set the Cancel property to true to stop the validation.
			e.Cancel = sipNumericBoxYMin.Value >= sipNumericBoxYMax.Value;
		}

		/// <summary>
		/// Uses the same test as Y min, so neither box lets focus go until min &lt; max.
		/// </summary>
		private void sipNumericBoxYMax_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Validate the new values does not effect the others,
			// if there was, set the Cancel property to true to stop the validation.
			e.Cancel = sipNumericBoxYMin.Value >= sipNumericBoxYMax.Value;
		}

		/// <summary>
		/// When StopClose(snb, true) reports true, paints the box and its partner yellow, refocuses
		/// and selects the box and plays a click; otherwise paints both white. The settingAttribute
		/// flag makes nested calls return at once, because the Focus call here can raise LostFocus
		/// handlers that call back in.
		/// </summary>
		private void SetAttributeForSipNumericBox(SIPNumericBox snb, SIPNumericBox snb2)
		{
			if (snb == null || snb2 == null) 
				return;

			if (settingAttribute) 
				return;

			settingAttribute = true;
			
			if (StopClose(snb, true))
			{
				snb.BackColor = Color.Yellow;
				snb2.BackColor = Color.Yellow;
				snb.Focus();
				snb.SelectAll();
				Sound.PlayClick();
				
			}
			else
			{
				snb.BackColor = Color.White;
				snb2.BackColor = Color.White;
			}

			settingAttribute = false;
		}

		/// <summary>
		/// When max is not above min, min is reset to 0, and if max is still not above 0 it becomes
		/// 1. Min 8 with max 5 gives min 0, max 5; min 3 with max -2 gives min 0, max 1.
		/// </summary>
		private void FixYScale()
		{
			if (sipNumericBoxYMax.Value <= sipNumericBoxYMin.Value)
			{
				sipNumericBoxYMin.Value = 0.0;
				if (sipNumericBoxYMax.Value <= sipNumericBoxYMin.Value)
					sipNumericBoxYMax.Value = 1.0;
			}
		}

		private void sipNumericBoxYMin_LostFocus(object sender, EventArgs e)
		{
			// The values are corrected first, so StopClose checks the corrected pair.
			FixYScale();
			SetAttributeForSipNumericBox(sipNumericBoxYMin, sipNumericBoxYMax);
		}

		private void sipNumericBoxYMax_LostFocus(object sender, EventArgs e)
		{
			FixYScale();
			SetAttributeForSipNumericBox(sipNumericBoxYMax, sipNumericBoxYMin);
		}

		/// <summary>
		/// Lets the interval min equal the max but not exceed it: min 12 with max 10 becomes 10.
		/// The max itself is never changed here.
		/// </summary>
		private void FixIntervalMaxMin()
		{
			if (sipNumericBoxNormalIntervalMin.Value > sipNumericBoxNormalIntervalMax.Value)
			{
				sipNumericBoxNormalIntervalMin.Value = sipNumericBoxNormalIntervalMax.Value;
			}
		}

		private void sipNumericBoxNormalIntervalMax_LostFocus(object sender, EventArgs e)
		{
			FixIntervalMaxMin();
			SetAttributeForSipNumericBox(sipNumericBoxNormalIntervalMax, sipNumericBoxNormalIntervalMin);
		}

		private void sipNumericBoxNormalIntervalMin_LostFocus(object sender, EventArgs e)
		{
			FixIntervalMaxMin();
			SetAttributeForSipNumericBox(sipNumericBoxNormalIntervalMin, sipNumericBoxNormalIntervalMax);
		}

		private void comboBoxApplications_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (comboBoxApplications.SelectedIndex > -1)
			{
				XMLSource xmlsource = CommonGui.GetDataSource(PATIENT_DATA_DEVICE);
				// Looks up the settings under the RennodexApplicationsSettings folder, by the
				// selected application name, on the source for the patient data device.
				ShowHidePanelLanguages(xmlsource, @"RennodexApplicationsSettings\" + comboBoxApplications.SelectedItem.ToString());
			}
			else
			{
				// With no application selected, the language panel is hidden and loading is
				// disabled.
				panelLanguages.Visible = false;
				coloredButtonLoadSettings.Enabled = false;
			}

		}

		private void viMicrovial_MyClick(object sender, EventArgs e)
		{
			isReturnDirty = true;
			// Marks the form dirty even when the same vial type is clicked again.
			SetMicrovialType(VialTypeEnum.Microvial);
		}

		private void viPreclinical_MyClick(object sender, EventArgs e)
		{
			isReturnDirty = true;
			SetMicrovialType(VialTypeEnum.Chromacol);
		}

		private void cbRunRegularly_CheckStateChanged(object sender, EventArgs e)
		{
		}

		private void cbMultipleSampleInjections_CheckStateChanged(object sender, EventArgs e)
		{
			// Checked shows the count with a minimum of 2; checking it while the value is 1 raises
			// it to 2. Unchecked hides it and resets it to 1.
			udMultipleSampleInjections.Visible = cbMultipleSampleInjections.Checked;
			if (udMultipleSampleInjections.Visible && udMultipleSampleInjections.Value < 2.0)
				udMultipleSampleInjections.Value = 2.0;

			if (!udMultipleSampleInjections.Visible)
				udMultipleSampleInjections.Value = 1.0;
		}

		private void btnRunAutoControlNow_Click(object sender, EventArgs e)
		{
			theIViewController.RunAutoControlsNow();
		}

		#endregion Events

		private void cbTrendReminder_CheckStateChanged(object sender, EventArgs e)
		{
			// Sets dirty when this setting differs from the stored value; a flag set by other
			// edits is kept.
			isReturnDirty |= cbTrendReminder.Checked != RennodexParameters.TrendReminder;
		}

		private void viETH_MyClick(object sender, EventArgs e)
		{
			isReturnDirty = true;
			SetMicrovialType(VialTypeEnum.ETH);
		}

		private void cbLogErrors_CheckStateChanged(object sender, EventArgs e)
		{
			isReturnDirty = true;
		}

		private void cbLogInfo_CheckStateChanged(object sender, EventArgs e)
		{
			isReturnDirty = true;
		}

		private void cbOutsideNormalIntervalIndicator_CheckStateChanged(object sender, EventArgs e)
		{
			// Same behaviour as the trend reminder.
			isReturnDirty |= cbOutsideNormalIntervalIndicator.Checked != RennodexParameters.OutsideNormalIntervalIndicator;
		}

		private void cbTimeScale_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Dirty is set only when the selection differs from the stored TimeScale; indexes 0 to
			// 4 stand for minutes2, hours1, hours2, hours6 and hours24. Choosing the stored value
			// again does not clear the flag, and any other stored value leaves it as it is.
			switch (RennodexParameters.TimeScale)
			{
				case XIntervalEnum.minutes2:
					if (cbTimeScale.SelectedIndex != 0)
						isReturnDirty = true;
					break;
				case XIntervalEnum.hours1:
					if (cbTimeScale.SelectedIndex != 1)
						isReturnDirty = true;
					break;
				case XIntervalEnum.hours2:
					if (cbTimeScale.SelectedIndex != 2)
						isReturnDirty = true;
					break;
				case XIntervalEnum.hours6:
					if (cbTimeScale.SelectedIndex != 3)
						isReturnDirty = true;
					break;
				case XIntervalEnum.hours24:
					if (cbTimeScale.SelectedIndex != 4)
						isReturnDirty = true;
					break;
			}
		}

		private void txtbox_Enter(object sender, EventArgs e)
		{
			((TextBox)sender).BackColor = Color.Yellow;
			// Highlights the box and opens the on-screen keyboard when the box gains focus.
			MILEDEX.OSAccess.OS_Access.StartOsk();
		}

		private void txtbox_Leave(object sender, EventArgs e)
		{
			((TextBox)sender).BackColor = SystemColors.Window;
			// Restores the window colour and closes the keyboard when focus leaves.
			MILEDEX.OSAccess.OS_Access.StopOsk();
		}

		private void txtbox_Click(object sender, EventArgs e)
		{
			// Reopens the keyboard for a box that already has focus, where Enter is not raised
			// again.
			MILEDEX.OSAccess.OS_Access.StartOsk();
		}

		/// <summary>
		/// Selects which field GetCommonValue compares across catheters.
		/// </summary>
		private enum SipNumBox
		{
			YMax,
			YMin,
			NormalIntervalMax,
			NormalIntervalMin
		};
	}
}
