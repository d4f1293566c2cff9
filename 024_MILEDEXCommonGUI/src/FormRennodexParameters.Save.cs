/*
 * Applies and saves the settings dialog. It sends remote data and log host settings to the view
 * controller, and writes the parameter XML to the SD card, USB or SMC while the status bar shows
 * which medium is being written. It keeps the form's analyte-by-catheter matrix matched to
 * RennodexParameters when catheter locations are added or deleted, and handles the Return button.
 * Change handlers set isReturnDirty and catheterAddedOrDeleted. ActivateForm clears both flags,
 * and coloredButtonReturn_Click reads them to choose between saving, reloading from SMC or
 * cancelling. The selected vial type is kept as indicator statuses and read back as a string.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using MILEDEX.ViewLibrary.Interfaces;
using MILEDEX.ViewLibrary.Enumerations;
using MILEDEX.WinCEControls;
using Hashtable = System.Collections.Hashtable;
using VialTypeEnum = MILEDEX.ViewLibrary.Enumerations.VialTypeEnum;
using MILEDEX.Common.GUI.Enums;

namespace MILEDEX.Common.GUI
{
	public partial class FormRennodexParameters : FormWithTryAction
	{
		/// <summary>
		/// Uses the values currently in the dialog's controls, not the stored RennodexParameters.
		/// </summary>
		public void SetRemote()
		{
			SetRemote(false);
		}

		public void SetRemote(bool useStoredSettings)
		{
			// The stored-settings branch only sets the remote log host; the remote data client is
			// left as it was.
			if (useStoredSettings)
			{
				try
				{
					// A null or non-numeric stored port makes int.Parse throw, and the catch then
					// clears the log host the same way as when SendLogToHost is false.
					int port = int.Parse(RennodexParameters.RemoteLogPort);

					if (RennodexParameters.SendLogToHost)
					{
						theIViewController.SetRemoteLogHost(RennodexParameters.RemoteLogHost, port);
					}
					else
					{
						theIViewController.SetRemoteLogHost("", 0);
					}
				}
				catch
				{
					theIViewController.SetRemoteLogHost("", 0);
				}
			}
			else
			{
				// The data client is set only when sending is checked and the port is valid. If
				// none of the three protocol radio buttons is checked, SetRemoteClient is not
				// called at all in this branch.
				if (this.checkBoxSendData.Checked && sipTextBoxRemoteDataPort.ValueIsValid)
				{
					if (this.rbXML.Checked)
					{
						theIViewController.SetRemoteClient(sipTextBoxRemoteDataHost.Text, (int)sipTextBoxRemoteDataPort.Value, ExportProtocolEnum.XML);
					}
					else if (this.rbASTM.Checked)
					{
						theIViewController.SetRemoteClient(sipTextBoxRemoteDataHost.Text, (int)sipTextBoxRemoteDataPort.Value, ExportProtocolEnum.ASTM);
					}
					else if (this.rbMiledexExt.Checked)
					{
						theIViewController.SetRemoteClient(sipTextBoxRemoteDataHost.Text, (int)sipTextBoxRemoteDataPort.Value, ExportProtocolEnum.MILEDEX_EXT);
					}
				}
				else
				{
					// An empty host with port 0 is what this code passes when data sending is off
					// or the port is invalid.
					theIViewController.SetRemoteClient("", 0, ExportProtocolEnum.XML);
				}

				// Same rule as for data: the log host is set only when the box is checked and the
				// port value is valid, otherwise it is cleared with an empty host and port 0.
				if (this.checkBoxSendLog.Checked && sipTextBoxRemoteLogPort.ValueIsValid)
				{
					theIViewController.SetRemoteLogHost(sipTextBoxRemoteLogHost.Text, (int)sipTextBoxRemoteLogPort.Value);
				}
				else
				{
					theIViewController.SetRemoteLogHost("", 0);
				}
			}
		}

		/// <summary>
		/// Save XML-file to SDCard or SMC using parameters set in dialog
		/// </summary>
		/// <param name="toSDCard">Bool that is true if we want to save XML-file to SDCard, false otherwise</param>
		public void SaveXML(bool toSDCard)
		{
			// false maps to SMC, so this overload never writes to USB.
			if (toSDCard)
			{
				SaveXML(XMLSource.SDCard);
			}
			else
			{
				SaveXML(XMLSource.SMC);
			}
		}

		public void SaveXML(string subSDDir)
		{
			SaveXML(subSDDir, XMLSource.SDCard);
		}

		public void SaveXML(XMLSource xmlSource)
		{
			SaveXML("", xmlSource);
		}

		/// <summary>
		/// Shows a save indicator only for the SD card and USB, not for SMC. The finally block
		/// resets the indicator on success or failure. Errors are shown in a dialog and not
		/// rethrown, so callers such as the Return and Store handlers carry on after a failed
		/// write.
		/// </summary>
		public void SaveXML(string subSDDir, XMLSource xmlSource)
		{
			try
			{
				switch (xmlSource)
				{
					case XMLSource.SDCard:
						((FormStatusBar)FormStatusBar.GetUniqueInstance()).SetExternalMedia(Enums.ExternalMedia.SDCardSave);
						break;
					case XMLSource.USB:
						((FormStatusBar)FormStatusBar.GetUniqueInstance()).SetExternalMedia(Enums.ExternalMedia.USBMemorySave);
						break;
				}
				RennodexParameters.WriteXML(subSDDir, xmlSource);
			}
			catch (Exception e)
			{
				// USB and SMC failures both use the generic error string; only the SD card has its
				// own message.
				if (xmlSource == XMLSource.SDCard)
				{
					FormYesNo.ShowDialog(string.Format(theCommonGui.GetString("strXMLCreateErrorOnSDCard"), e.Message));

				}
				else
				{
					FormYesNo.ShowDialog(string.Format(theCommonGui.GetString("strXMLCreateError"), e.Message));
				}
			}
			finally
			{
				((FormStatusBar)FormStatusBar.GetUniqueInstance()).SetExternalMedia();
			}
		}
		public void ActivateForm()
		{
			// Fields are filled first so that InitialSoundSetting records the stored sound
			// setting, which the No path of Return restores. Both flags are cleared after filling
			// and showing, so any isReturnDirty set by change handlers while the fields were
			// filled is discarded.
			PopulateFields();
			this.InitialSoundSetting = this.checkBoxSound.Checked;
			this.Show();
			isReturnDirty = false;
			catheterAddedOrDeleted = false;

		}

		

		/// <summary>
		/// Update member parameterCatheter only if change has taken place
		/// </summary>
		private void UpdateCathetersLocal()
		{
			// An empty matrix with 8 analyte rows and no catheter columns lets the GetLength(1)
			// comparisons below run; the rebuild loop indexes analytes 0 to 7.
			if (this.parameterCatheter == null)
			{
				// If not initilized, add empty array
				parameterCatheter = new ParameterCatheter[8,0];
			}
			// Quick exit: if the catheter counts match and every RennodexParameters name in
			// analyte row 0 is found among the local entries, nothing has changed. When both
			// counts are 0 the loop does not run and the method returns.
			if (RennodexParameters.parameterCatheter.GetLength(1) == parameterCatheter.GetLength(1))
			{
				bool addedOrDeletedCatheters = false;
				for (int rennodexCath = 0; rennodexCath < RennodexParameters.parameterCatheter.GetLength(1); rennodexCath++)
				{					
					// Scans local entries backwards; reaching index 0 without a match marks a
					// change. Example: stored {A,B} and local {B,C}: A is compared with C, then B,
					// reaches index 0, and the flag is set.
					for (int localCath = parameterCatheter.GetLength(1) -1; localCath >= 0; localCath--)
					{
						if (RennodexParameters.parameterCatheter[0,rennodexCath].Name == this.parameterCatheter[0,localCath].ToString())
						{
							break; 
						}
						else
						{
							if (localCath == 0)
							{
								addedOrDeletedCatheters = true;
							}
						}
					}
					if (addedOrDeletedCatheters)
					{
						break;
					}
				}
				
				if (!addedOrDeletedCatheters)
				{
					// Catheter locations have not changed if number of catheters is the same and
					// no differemt names are detected
					return;
				}
			}

			// Rebuilds the matrix with the stored catheter count. An entry whose name also exists
			// in the same analyte row locally is taken from RennodexParameters; any other entry
			// gets defaults.
			ParameterCatheter[,] newCatheters = new ParameterCatheter[8,RennodexParameters.parameterCatheter.GetLength(1)];
			bool cathExists = false;
			int catheter = -1;
			double analyteFactor = 1;
			for (int analyte = 0; analyte < 8; analyte++)
			{
				for (int i = 0; i < RennodexParameters.parameterCatheter.GetLength(1); i++)
				{
					for (int j = 0; j < this.parameterCatheter.GetLength(1); j++)
					{
						if (RennodexParameters.parameterCatheter[analyte,i].Name == this.parameterCatheter[analyte,j].Name)
						{
							cathExists = true;
							// catheter is set to i, the stored index, so the copied entry is
							// RennodexParameters' own entry for that position.
							catheter = i;
							break;
						}
					}
					if (cathExists)
					{
						newCatheters[analyte,i] = RennodexParameters.parameterCatheter[analyte,catheter];
					}
					else
					{
						newCatheters[analyte,i] = new ParameterCatheter();
						newCatheters[analyte,i].Name = RennodexParameters.parameterCatheter[0,i].Name;
						try
						{
							// Scales defaults from the analyte's default unit to its current unit.
							// Example: DefaultMaxValue 10 with factor 2 gives YScaleMax 20. If the
							// conversion throws, the factor is 1 and the defaults are used
							// unscaled.
							analyteFactor = theIViewController.GetConversionFactor(Analytes.DefaultUnit[analyte], this.parameterAnalyte[analyte].Unit, Analytes.Name[analyte]);
						}
						catch
						{
							analyteFactor = 1;
						}
						newCatheters[analyte,i].YScaleMax = Analytes.DefaultMaxValue[analyte] * analyteFactor;
						newCatheters[analyte,i].NormalIntervalMax = Analytes.DefaultNormalIntervalLevel[analyte] * analyteFactor;
						// A new catheter starts with NormalIntervalMin equal to NormalIntervalMax.
						newCatheters[analyte,i].NormalIntervalMin = newCatheters[analyte,i].NormalIntervalMax;
					}
					// Reset for each catheter so a match found for one column does not carry over
					// to the next.
					cathExists = false;
				}
			}
			parameterCatheter = newCatheters;
		}


		private void SetAutoControl()
		{
			// The up-down value is in hours, so 1.5 gives an interval of 90 minutes.
			theIViewController.SetAutoControlInterval(TimeSpan.FromHours((double)udHours.Value));
		}


		

		private void coloredButtonReturn_Click(object sender, System.EventArgs e)
		{
			// When StopClose returns true, the handler returns with nothing saved and the form not
			// hidden.
			if (StopClose(null,false))
				return;
			if (isReturnDirty || catheterAddedOrDeleted)
			{
				DialogResult rslt;
				// Adding or deleting catheters has already changed the controller's locations, so
				// saving is forced without asking.
				if (catheterAddedOrDeleted)
				{
					// Automatically update, no dialog
					rslt = DialogResult.Yes;
				}
				else
				{
					rslt = FormYesNo.ShowDialog(this.theCommonGui.GetString("strSaveBeforeContinue"),
						MessageBoxButtons.YesNoCancel,
						true, true);
				}


				switch (rslt)
				{
					// Order matters: the local catheters are synced before SetRennodexParameters
					// copies dialog values into RennodexParameters. The values derived from it are
					// applied next, then the XML is written to SMC, and only then are the remote
					// and auto-control settings applied.
					case DialogResult.Yes:
						Cursor.Current = Cursors.WaitCursor;
						try
						{
							if (catheterAddedOrDeleted)
							{
								UpdateCathetersLocal();
							}
							SetRennodexParameters();
							Trend.TrendReminder = RennodexParameters.TrendReminder;
							// Vial detection is on only when the stored vial type string is
							// exactly "MicroVial".
							theIViewController.SetVialDetection(RennodexParameters.MicrovialType == "MicroVial");
							string[] analyteCodes;
							analyteCodes = theIViewController.GetAllAnalyteCodes();
							foreach (string analyte in analyteCodes)
							{
								// Every analyte code gets the same injection count from the
								// dialog.
								theIViewController.UpdateAnalyteAnalysisInjections(analyte, (int)this.udMultipleSampleInjections.Value);
							}
							this.SaveXML(false);
							this.SetRemote();
							SetAutoControl();
						}
						finally 
						{
							Cursor.Current = Cursors.Default;
						}
						break;
					case DialogResult.No:
						// Discards edits: units are reset to the controller's display units and
						// RennodexParameters is rebuilt from the sorted catheter list and reread
						// from SMC. The form's matrix is pointed at the reloaded one, and the
						// initial sound and click settings are restored.
						for (int i = 0; i < parameterAnalyte.Length; i++)
						{
							parameterAnalyte[i].Unit = theIViewController.GetDisplayUnitForAnalyte(parameterAnalyte[i].Name);
						}
						RennodexParameters.GetUniqueInstance(GetCatheterLocationsSorted(), theIViewController);
						RennodexParameters.ReadXML(XMLSource.SMC);
						parameterCatheter = RennodexParameters.parameterCatheter;
						Sound.Silent = !InitialSoundSetting;
						Sound.ClickFile = this.ClickFile;
						break;

					// Cancel returns before Hide, so the form stays open with its edits.
					case DialogResult.Cancel:
                        return;
				}
			}
			// Reached after Yes, after No, or when nothing was changed.
			base.Hide();
		}


		private void FormRennodexParameters_Load(object sender, System.EventArgs e)
		{
			// Every tab page gets the same background colour.
			Color pageColor = Color.FromArgb(152, 192, 224);
			tabPageCatheters.BackColor = pageColor;
			tabPageNetwork.BackColor = pageColor;
			tabPagePrinting.BackColor = pageColor;
			tabPageScaling.BackColor = pageColor;
			tabPageSDCard.BackColor = pageColor;
			tabPageSound.BackColor = pageColor;
			tabPageUnits.BackColor = pageColor;
			tabPageVialType.BackColor = pageColor;
			tabPageQA.BackColor = pageColor;

			// PrepareFields(true) runs before the fields are filled.
			PrepareFields(true);

			PopulateFields();
			labelIP.Text = "RENNODEX IP = " + MILEDEXListener.LocalIPAddress().ToString();
		}


		private void checkBoxSameYAxis_CheckStateChanged(object sender, System.EventArgs e)
		{
		}
		

		

		private void checkBoxUseNormalInterval_CheckStateChanged(object sender, EventArgs e)
		{
			// The NextControl chain jumps from YMax to the normal-interval boxes only while they
			// are visible, and otherwise goes straight to YMin.
			this.panelNormalInterval.Visible = checkBoxUseNormalInterval.Checked;
			if (checkBoxUseNormalInterval.Checked)
			{
				this.sipNumericBoxYMax.NextControl = this.sipNumericBoxNormalIntervalMax;
			}
			else
			{
				this.sipNumericBoxYMax.NextControl = this.sipNumericBoxYMin;
			}
			isReturnDirty = true;
		}

		private void checkBoxSoundAutomaticPrintOut_CheckStateChanged(object sender, EventArgs e)
		{
			// The daily print time panel is usable only while automatic print-out is checked.
			this.transparentPanelDailyPrintTime.Enabled = checkBoxSoundAutomaticPrintOut.Checked;
			isReturnDirty = true;
		}

		private void ShowHidePanelLanguages(XMLSource xmlSource, string subDir)
		{
			// Picks the root folder for the medium and stores it in selectedSubDir, which
			// coloredButtonStoreSettings_Click later uses as the save path. Example: SDCard with
			// "App1" gives "C:\PELNOVIK\SDMEMORY\App1", and English is enabled if an XML file
			// exists under "...\App1\EN".
			switch (xmlSource)
			{
				case XMLSource.SDCard:
					selectedSubDir = Path.Combine("C:\\PELNOVIK\\SDMEMORY\\", subDir);
					break;
				case XMLSource.USB:
					selectedSubDir = Path.Combine(CommonConstants.USB_STORE, subDir);
					break;
				default:
					selectedSubDir = Path.Combine("C:\\PELNOVIK", subDir);
					break;
			}
			this.radioButtonDEAT.Enabled = RennodexParameters.XMLFileExistsOnMedia(selectedSubDir + "\\DE-AT");
            this.radioButtonDELU.Enabled = RennodexParameters.XMLFileExistsOnMedia(selectedSubDir + "\\DE-LU");
            this.radioButtonDK.Enabled = RennodexParameters.XMLFileExistsOnMedia(selectedSubDir + "\\DK");
			this.radioButtonEN.Enabled = RennodexParameters.XMLFileExistsOnMedia(selectedSubDir + "\\EN");
            this.radioButtonES.Enabled = RennodexParameters.XMLFileExistsOnMedia(selectedSubDir + "\\ES");
			this.radioButtonFR.Enabled = RennodexParameters.XMLFileExistsOnMedia(selectedSubDir + "\\FR");
			this.radioButtonIT.Enabled = RennodexParameters.XMLFileExistsOnMedia(selectedSubDir + "\\IT");
			this.radioButtonNL.Enabled = RennodexParameters.XMLFileExistsOnMedia(selectedSubDir + "\\NL");
			this.radioButtonSV.Enabled = RennodexParameters.XMLFileExistsOnMedia(selectedSubDir + "\\SV");
            // The panel is shown if at least one language has a file and hidden otherwise.
            this.panelLanguages.Visible = this.radioButtonDEAT.Enabled | this.radioButtonDELU.Enabled | this.radioButtonDK.Enabled |this.radioButtonEN.Enabled | radioButtonES.Enabled | 
                this.radioButtonFR.Enabled | this.radioButtonIT.Enabled | this.radioButtonNL.Enabled | this.radioButtonSV.Enabled;
			// The load button is enabled here when the panel is shown, but this method never
			// disables it.
			if (this.panelLanguages.Visible)
            {
                this.coloredButtonLoadSettings.Enabled = true;
            }
		}

		private void ShowHidePanelApplications()
		{
			ShowHidePanelApplications(false);
		}

		private void ShowHidePanelApplications(bool USB)
		{
			// The folder is checked on USB or the SD card according to the argument. The list
			// itself comes from the source given by PATIENT_DATA_DEVICE, and only file names are
			// shown.
			if (RennodexParameters.ApplicationDirExists(USB ? XMLSource.USB : XMLSource.SDCard))
			{
				this.panelApplications.Visible = true;
				this.comboBoxApplications.Items.Clear();
				foreach (string file in RennodexParameters.GetApplications(CommonGui.GetDataSource(this.PATIENT_DATA_DEVICE) == XMLSource.USB ? XMLSource.USB : XMLSource.SDCard))
				{
					this.comboBoxApplications.Items.Add(Path.GetFileName(file));
				}
			}
			else
			{
				this.panelApplications.Visible = false;
				// With no application folder, the language panel is hidden as well.
				this.panelLanguages.Visible = false;
			}
		}

		private void FormRennodexParameters_LostFocus(object sender, System.EventArgs e)
		{
			// Losing focus hides the form without the Return handler's save or revert.
			base.Hide();
		}

		private void checkBoxSendData_CheckStateChanged(object sender, System.EventArgs e)
		{
			this.panelRemoteDataHost.Enabled = this.checkBoxSendData.Checked;
			// Enabling sending moves focus to the host box with its text selected, ready to be
			// overwritten.
			if (checkBoxSendData.Checked)
			{
				this.sipTextBoxRemoteDataHost.Focus();
				this.sipTextBoxRemoteDataHost.SelectAll();
			}
			isReturnDirty = true;
		}


		private void coloredButtonStoreSettings_Click(object sender, System.EventArgs e)
		{
			XMLSource xmlSource = CommonGui.GetDataSource(this.PATIENT_DATA_DEVICE);
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				// Copies the dialog values into RennodexParameters first so the written XML
				// matches the dialog.
				SetRennodexParameters();
				// With the language panel shown, the file goes into the subfolder of the first
				// checked language in the chain. EN is tested in its own if after the chain.
				// Without the panel, the file is written to the root of the data source.
				if (this.panelLanguages.Visible)
				{
					if (this.radioButtonDEAT.Checked)
					{
						this.SaveXML(selectedSubDir + "\\DE-AT", xmlSource);
					}
					else if (this.radioButtonDELU.Checked)
					{
                        this.SaveXML(selectedSubDir + "\\DE-LU", xmlSource);
					}
					else if (this.radioButtonSV.Checked)
					{
						this.SaveXML(selectedSubDir + "\\SV", xmlSource);
					}
					else if (this.radioButtonDE.Checked)
					{
						this.SaveXML(selectedSubDir + "\\DE", xmlSource);
					}
					else if (this.radioButtonDK.Checked)
					{
						this.SaveXML(selectedSubDir + "\\DK", xmlSource);
					}
					else if (this.radioButtonIT.Checked)
					{
						this.SaveXML(selectedSubDir + "\\IT", xmlSource);
					}
					else if (this.radioButtonFR.Checked)
					{
						this.SaveXML(selectedSubDir + "\\FR", xmlSource);
					}
					else if (this.radioButtonNL.Checked)
					{
						this.SaveXML(selectedSubDir + "\\NL", xmlSource);
					}
                    else if (this.radioButtonES.Checked)
                    {
                        this.SaveXML(selectedSubDir + "\\ES", xmlSource);
                    }
					if (this.radioButtonEN.Checked)
					{
						this.SaveXML(selectedSubDir + "\\EN", xmlSource);
					}
				}
				else
				{
					this.SaveXML(xmlSource);
				}
				// Enabled even after a failed write, because SaveXML reports errors itself and
				// does not throw.
				this.coloredButtonLoadSettings.Enabled = true;
			}
			finally 
			{
				Cursor.Current = Cursors.Default;
			}
		}

		private void coloredButtonAdd_Click(object sender, System.EventArgs e)
		{

			// Rejects an empty name, the "all catheters" label and "-". The duplicate check that
			// follows is an exact, case-sensitive string match against the list.
			if (this.sipTextBoxEdit.Text.Length > 0 &&
				this.sipTextBoxEdit.Text != theCommonGui.GetString("stringAllCatheters")
				&& this.sipTextBoxEdit.Text != "-")
			{
				bool ok = true;
				foreach (object op in this.listBoxCatheterLocations.Items)
				{
					if ((string)op == this.sipTextBoxEdit.Text)
					{
						ok = false;
					}
				}
				if (ok)
				{
					try
					{
						/* Since the new catheter is not added by the theiViewController 
						 * a new collection is created everywhere here with both the 
						 * new and the old catheters */
						ArrayList catheters = new ArrayList();
						foreach (string catheter in this.listBoxCatheterLocations.Items)
						{
							catheters.Add(catheter);
						}
						catheters.Add(this.sipTextBoxEdit.Text);
						catheters.Sort();

						this.listBoxCatheterLocations.Items.Clear();
                        // If the combo box has no selection this throws, and the catch reports it
                        // as a failed add.
                        string oldCathSelection = this.comboBoxCatheters.SelectedItem.ToString();
                        this.comboBoxCatheters.Items.Clear();

						foreach (string catheter in catheters)
						{
							listBoxCatheterLocations.Items.Add(catheter);
						}

                        catheters.Add(theCommonGui.GetString("stringAllCatheters"));

						foreach (string catheterName in catheters)
						{
							comboBoxCatheters.Items.Add(catheterName);
						}
						comboBoxCatheters.SelectedIndex = comboBoxCatheters.Items.IndexOf(oldCathSelection);

						// The controller is updated after the controls. RennodexParameters is then
						// refreshed from the controller's list and the form's matrix is resynced.
						// The flag makes Return save without asking.
						theIViewController.AddCatheterLocation(sipTextBoxEdit.Text);
						this.sipTextBoxEdit.Text = "";
						RennodexParameters.UpdateCatheters(theIViewController.GetCatheterLocations());
						UpdateCathetersLocal();
						catheterAddedOrDeleted = true;
					}
					catch
					{
						ok = false;
					}
				}
				if (!ok)
				{
					FormYesNo.ShowDialog(string.Format(theCommonGui.GetString("stringUnableToAddCL"),FormRennodexParameters.CatheterString));
				}
			}
		}

		private void coloredButtonDelete_Click(object sender, System.EventArgs e)
		{
			int index = this.listBoxCatheterLocations.SelectedIndex;
            if (index >= 0)
			{
				if (FormYesNo.ShowDialog(string.Format(theCommonGui.GetString("stringReallyDeleteCL"),
					this.listBoxCatheterLocations.Items[index].ToString(), FormRennodexParameters.CatheterString),MessageBoxButtons.YesNo) == DialogResult.Yes)
				{
					// The controller can refuse the delete, and then the in-use message is shown
					// and the lists stay unchanged.
					if (theIViewController.DeleteCatheterLocation(this.listBoxCatheterLocations.Items[index].ToString()))
					{
						string catName = this.listBoxCatheterLocations.Items[index].ToString();
						int id = this.comboBoxCatheters.Items.IndexOf(catName);
						if (id > -1)
						{
							this.comboBoxCatheters.Items.RemoveAt(id);
						}
						this.listBoxCatheterLocations.Items.RemoveAt(index);
						// Unlike Add, RennodexParameters is updated from the sorted list here. The
						// delete button is hidden because the selected item is gone.
						RennodexParameters.UpdateCatheters(GetCatheterLocationsSorted());
						UpdateCathetersLocal();
						catheterAddedOrDeleted = true;
						this.coloredButtonDelete.Visible = false;
					}
					else
					{
						FormYesNo.ShowDialog(string.Format(theCommonGui.GetString("strCatheterInUse"),FormRennodexParameters.CatheterString,this.listBoxCatheterLocations.Items[index].ToString()));
					}
				}
			}
		}

		private void listBoxCatheterLocations_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.coloredButtonDelete.Visible = (this.listBoxCatheterLocations.SelectedIndex >= 0);
			if (this.listBoxCatheterLocations.SelectedIndex >= 0)
			{
				// Selecting a location copies its name into the edit box, ready to add or edit.
				this.sipTextBoxEdit.Text = this.listBoxCatheterLocations.SelectedItem.ToString();
			}
		}

        
        /// <returns>Sorted catheter locations</returns>
		public string[] GetCatheterLocationsSorted()
		{            
			// Copies the controller's locations and sorts them with the default comparer. No
			// locations gives an empty array.
			ArrayList catheters = new ArrayList();
			string[] retStr;
			foreach (string catheter in theIViewController.GetCatheterLocations())
			{
				catheters.Add(catheter);
			}
			catheters.Sort();
			retStr = new string[catheters.Count];
			for (int i = 0; i < catheters.Count; i++)
			{
				retStr[i] = catheters[i].ToString();
			}
			return retStr;
		}

		private void PopulateFields()
		{
			PopulateFields(false);
		}

		#region Vial type

		private string MicrovialType()
		{
			// Returns the first indicator found Analysing, checked in this order. If none is
			// Analysing, the result is "MicroVial".
			if (viMicrovial.Status == VialStatusEnum.Analysing)
			{
				return "MicroVial";
			}
			else if (viChromacol.Status == VialStatusEnum.Analysing)
			{
				return "Chromacol";
			}
			else if (viETH.Status == VialStatusEnum.Analysing)
			{
				return "ETH";
			}
			return "MicroVial";
		}

		private void SetMicrovialType(VialTypeEnum microvialType)
		{
			// Each case highlights one label, marks its indicator Analysing and the other two
			// Ready, and passes the type to the controller. Any other value does nothing,
			// including no controller call.
			switch (microvialType)
			{
				default:
					break;
				case VialTypeEnum.Microvial:
					lblMicrovial.ForeColor = SystemColors.ControlText;
					viMicrovial.Status = VialStatusEnum.Analysing;
					lblChromacol.ForeColor = SystemColors.GrayText;
					viChromacol.Status = VialStatusEnum.Ready;
					lblETH.ForeColor = SystemColors.GrayText;
					viETH.Status = VialStatusEnum.Ready;
					theIViewController.SetVialType(VialTypeEnum.Microvial);
					break;
				case VialTypeEnum.Chromacol:
					lblMicrovial.ForeColor = SystemColors.GrayText;
					viMicrovial.Status = VialStatusEnum.Ready;
					lblChromacol.ForeColor = SystemColors.ControlText;
					viChromacol.Status = VialStatusEnum.Analysing;
					lblETH.ForeColor = SystemColors.GrayText;
					viETH.Status = VialStatusEnum.Ready;
					theIViewController.SetVialType(VialTypeEnum.Chromacol);
					break;
				case VialTypeEnum.ETH:
					lblMicrovial.ForeColor = SystemColors.GrayText;
					viMicrovial.Status = VialStatusEnum.Ready;
					lblChromacol.ForeColor = SystemColors.GrayText;
					viChromacol.Status = VialStatusEnum.Ready;
					lblETH.ForeColor = SystemColors.ControlText;
					viETH.Status = VialStatusEnum.Analysing;
					theIViewController.SetVialType(VialTypeEnum.ETH);
					break;
			}
		}
		#endregion
	}
}
