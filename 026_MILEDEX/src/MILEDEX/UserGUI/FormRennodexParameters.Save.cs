/*
 * Saves and applies the parameter settings edited in this form. The return button copies on-screen
 * values into RennodexParameters, pushes them to the view controller and other forms, and writes
 * the XML to internal memory. The store button writes the XML to the current external medium,
 * optionally under a language subfolder. All SaveXML overloads funnel into one method that sets
 * the media indicator on the status form during the write and shows a dialog on failure instead of
 * throwing. Catheter locations added or deleted here go to the view controller first, then
 * RennodexParameters, then the local array rebuilt by UpdateCathetersLocal. They also set a flag
 * that forces a save on return.
 */
using MILEDEX.Common.GUI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using MILEDEX.Common;
using MILEDEX.WinCEControls;

namespace MILEDEX.UserGUI
{
    public partial class FormRennodexParameters : FormWithTryAction, IForscusForms
    {
        /// <summary>
        /// Maps the flag to a source: true writes to the SD card and false writes to internal
        /// memory (SMC). Neither uses a subfolder.
        /// </summary>
        public void SaveXML(bool toSDCard)
        {
            if (toSDCard)
            {
                SaveXML(XMLSource.SDCard);
            }
            else
            {
                SaveXML(XMLSource.SMC);
            }
        }

        /// <summary>
        /// Writes to the SD card under the given subfolder.
        /// </summary>
        public void SaveXML(string subSDDir)
        {
            SaveXML(subSDDir, XMLSource.SDCard);
        }

        /// <summary>
        /// Writes to the given source with an empty subfolder, which is passed to WriteXML
        /// unchanged.
        /// </summary>
        public void SaveXML(XMLSource xmlSource)
        {
            SaveXML("", xmlSource);
        }

        /// <summary>
        /// Every overload ends up here. Exceptions from WriteXML are caught and shown to the user,
        /// so callers carry on as if the save had returned normally.
        /// </summary>
        public void SaveXML(string subSDDir, XMLSource xmlSource)
        {
            try
            {
                // Only the three external sources set a media indicator. SMC and any other value
                // go straight to the write.
                switch (xmlSource)
                {
                    case XMLSource.SDCard:
                        formInitial.formStatus.SetExternalMedia(Common.GUI.Enums.ExternalMedia.SDCard);
                        break;
                    case XMLSource.USB:
                        formInitial.formStatus.SetExternalMedia(Common.GUI.Enums.ExternalMedia.USBMemory);
                        break;
                    case XMLSource.NetworkStore:
                        formInitial.formStatus.SetExternalMedia(Common.GUI.Enums.ExternalMedia.NetworkStore);
                        break;
               }
                // The file write itself. subSDDir and xmlSource are passed through untouched.
                RennodexParameters.WriteXML(subSDDir, xmlSource);
            }
            catch (Exception e)
            {
                // The SD card has its own message text, and every other source shares the generic
                // one. Both messages insert the exception text.
                if (xmlSource == XMLSource.SDCard)
                {
                    FormYesNo.ShowDialog(string.Format(formInitial.LocRM.GetString("strXMLCreateErrorOnSDCard"), e.Message));
                }
                else
                {
                    FormYesNo.ShowDialog(string.Format(formInitial.LocRM.GetString("strXMLCreateError"), e.Message));
                }
            }
            finally
            {
                // Runs after success or failure, so the indicator set above is reset by the
                // no-argument call in both cases.
                formInitial.formStatus.SetExternalMedia();
            }
        }

        /// <summary>
        /// Adds catheters positions to parameterCatheter.
        /// (As, unfortunately, catheter locations are stored "per location" and not "per position", we have to double-loop through everything)
        /// </summary>
        private void UpdateCathetersLocal()
        {
            // A null local array is replaced by one with 8 analyte rows and no location columns.
            // The count check below then sees zero columns and goes to the rebuild unless
            // RennodexParameters also has zero.
            if (this.parameterCatheter == null)
            {
                this.parameterCatheter = new ParameterCatheter[8, 0];
            }
            // With equal location counts, the array is rebuilt only if some location name in
            // RennodexParameters has no match in the local array. A different count always rebuilds
            // it.
            if (RennodexParameters.parameterCatheter.GetLength(1) == this.parameterCatheter.GetLength(1))
            {
                //Check if catheters has been changed...
                bool updateNecessary = false;
                // For each location in RennodexParameters, the inner loop scans the local columns
                // from last to first. Reaching column 0 without a match sets updateNecessary. Only
                // row 0 of each array takes part in this check.
                for (int n = 0; n < RennodexParameters.parameterCatheter.GetLength(1); n++)
                {
                    for (int m = this.parameterCatheter.GetLength(1) - 1; m >= 0; m--)
                    {
                        if (RennodexParameters.parameterCatheter[0, n].Name == this.parameterCatheter[0, m].ToString())
                        {
                            break;
                        }
                        else if (m == 0)
                        {
                            updateNecessary = true;
                        }
                    }
                    // One missing name is enough, so the outer loop stops at the first one.
                    if (updateNecessary)
                    {
                        break;
                    }
                }
                // If every name was found, the local array is kept exactly as it is, whether it is
                // shared with RennodexParameters or is a separate copy.
                if (!updateNecessary)
                {
                    return;
                }
            }
            // The new array has one column per location now held by RennodexParameters, in its order.
            // Local columns for removed locations are dropped.
            ParameterCatheter[,] newParameter = new ParameterCatheter[8, RennodexParameters.parameterCatheter.GetLength(1)];
            // found and foundPosition carry the inner-loop result to the assignment below. found
            // is cleared after each column so a match never leaks into the next location.
            bool found = false;
            int foundPosition = -1;
            // unitConvert is only reassigned in the no-match branch.
            double unitConvert = 1.0;
            
            // Walks all 8 rows, and within each row every location now held by RennodexParameters,
            // searching the local columns of the same row by name.
            for (int i = 0; i < 8; i++)
            {
                for (int locationFromSMC = 0; locationFromSMC < RennodexParameters.parameterCatheter.GetLength(1); locationFromSMC++)
                {
                    for (int locationLocal = 0; locationLocal < this.parameterCatheter.GetLength(1); locationLocal++)
                    {
                        // Matching is by Name within the same analyte row. A location present in
                        // both arrays takes the RennodexParameters entry for that column.
                        if (RennodexParameters.parameterCatheter[i, locationFromSMC].Name == this.parameterCatheter[i, locationLocal].Name)
                        {
                            found = true;
                            foundPosition = locationFromSMC;
                            break;
                        }
                    }
                    if (found)//If found match on Name, use it... If not...
                    {
                        // foundPosition equals locationFromSMC here, so the matched column takes
                        // the RennodexParameters entry at that same row and column.
                        newParameter[i, locationFromSMC] = RennodexParameters.parameterCatheter[i, foundPosition];
                    }
                    else
                    {
                        // A location with no local counterpart in this row gets a fresh entry
                        // named after the row-0 name at that column. Its scale and interval
                        // defaults are converted from the analyte's default unit to the unit
                        // currently chosen in parameterAnalyte.
                        newParameter[i, locationFromSMC] = new ParameterCatheter();
                        newParameter[i, locationFromSMC].Name = RennodexParameters.parameterCatheter[0, locationFromSMC].Name;
                        try
                        {
                            // Example: with a factor of 2.0 and a default maximum of 10, YScaleMax
                            // becomes 2.0 × 10 = 20.
                            unitConvert = formInitial.theIViewController.GetConversionFactor(Analytes.DefaultUnit[i], this.parameterAnalyte[i].Unit, Analytes.Name[i]);
                        }
                        catch // Some old systems do not have all analytes - any will do
                        {
                            // Any failure to get a factor leaves the default values unconverted
                            // for this entry.
                            unitConvert = 1.0;
                        }
                        newParameter[i, locationFromSMC].YScaleMax = unitConvert * Analytes.DefaultMaxValue[i];
                        newParameter[i, locationFromSMC].NormalIntervalMax = unitConvert * Analytes.DefaultNormalIntervalLevel[i];
                        newParameter[i, locationFromSMC].NormalIntervalMin = newParameter[i, locationFromSMC].NormalIntervalMax;
                    }
                    // Reset so the next location starts unmatched.
                    found = false;
                }
            }
            // The form now holds a new array instance, separate from the one in
            // RennodexParameters, until ActivateForm or the No branch on return shares it again.
            this.parameterCatheter = newParameter;
        }

        /// <summary>
        /// Store all in parameter-file and set parameters.
        /// </summary>
        private void coloredButtonReturn_Click(object sender, EventArgs e)
        {
            // StopClose and ConflictingPortNumber can each stop the form from closing. Either one
            // leaves the form open with nothing saved or reverted.
            if (StopClose(null, false))
            {
                return;
            }

            if (this.ConflictingPortNumber())
            {
                return;
            }

            // With none of the three change flags set, the form closes without saving or
            // reverting.
            if (this.isReturnDirty || this.catheterAddedOrDeleted || this.MinMaxFieldsChanged)
            {
                DialogResult result;

                // Catheter additions or deletions and min/max changes are saved without asking.
                // Only other edits prompt with Yes/No/Cancel.
                if (this.catheterAddedOrDeleted)
                {
                    result = DialogResult.Yes;
                }
                else if (this.MinMaxFieldsChanged)
                {
                    result = DialogResult.Yes;
                }
                else
                {
                    result = FormYesNo.ShowDialog(this.formInitial.LocRM.GetString("strSaveBeforeContinue"), MessageBoxButtons.YesNoCancel);
                }
                switch (result)
                {
                    case DialogResult.Yes: 
                        // More than 3 injections needs confirmation. For example, 4 injections put
                        // 1.5 × 4 = 6 into the message as the total inject time. Answering No
                        // drops the whole save and keeps the form open.
                        if(this.udMultipleSampleInjections.Value > 3)
                        {
                            double TotalInjectTime = 1.5 * this.udMultipleSampleInjections.Value;
                            if (FormYesNo.ShowDialog(string.Format(this.formInitial.LocRM.GetString("strWarnForMultipleInjections"), this.udMultipleSampleInjections.Value, TotalInjectTime.ToString()), MessageBoxButtons.YesNo) == DialogResult.No){
                                return;
                            }
                        }
                        // The wait cursor is restored in the finally block even if a step below
                        // throws.
                        Cursor.Current = Cursors.WaitCursor;
                        try
                        {
                            // When catheters changed, the local array is rebuilt before the
                            // on-screen values are copied into RennodexParameters.
                            if (this.catheterAddedOrDeleted)
                            {
                                this.UpdateCathetersLocal();
                            }
                            this.SetRennodexParameters();
                            // The steps from here read values just written by
                            // SetRennodexParameters, so they must stay after it.
                            Trend.TrendReminder = RennodexParameters.TrendReminder;
                            this.formInitial.theIViewController.SetVialDetection(RennodexParameters.MicrovialType == "MicroVial");
                            // The injection count goes both to RennodexParameters and to every
                            // analyte code the controller reports.
                            RennodexParameters.SampleInjections = (int)udMultipleSampleInjections.Value;
                            IEnumerable<string> analyteCodes = this.formInitial.theIViewController.GetAllAnalyteCodes();
                            foreach (string analyteCode in analyteCodes)
                            {
                                this.formInitial.theIViewController.UpdateAnalyteAnalysisInjections(analyteCode, (int)udMultipleSampleInjections.Value);
                            }

                            // Saves to internal memory. A write error is shown by SaveXML and does
                            // not stop the remaining steps.
                            this.SaveXML(false);

                            // The remote change flags are passed on and then cleared, so a later
                            // return only reports new changes.
                            formInitial.SetRemote(RemoteHostChanged, RemoteLogChanged, RemoteProtocolChanged);
                            RemoteHostChanged = false;
                            RemoteLogChanged = false;
                            RemoteProtocolChanged = false;
                            formInitial.SetAutoControl();
                            formInitial.theIViewController.SetTemporaryCalibrationInterval(RennodexParameters.CalibrationInterval);
                            formInitial.SetUseSIP(RennodexParameters.UseSIP);
                            this.formInitial.formPatient.SetLockAnalysisPositions(RennodexParameters.LockAnalysisPositions);
                            this.formInitial.formGraphs.SetAllGraphs(true, true);
                        }
                        finally
                        {
                            Cursor.Current = Cursors.Default;
                        }
                        break;
                    case DialogResult.No:
                        // No discards the edits. Display units are reloaded from the controller,
                        // and RennodexParameters is re-read from internal memory with its catheter
                        // array shared again. The sound silence state captured in ActivateForm is
                        // restored.
                        for (int i = 0; i < this.parameterAnalyte.Length; i++)
                        {
                            this.parameterAnalyte[i].Unit = this.formInitial.theIViewController.GetDisplayUnitForAnalyte(this.parameterAnalyte[i].Name);
                        }
                        // The singleton is fetched with the sorted catheter locations and the
                        // controller before the file is read.
                        RennodexParameters.GetUniqueInstance(formInitial.GetCatheterLocationsSorted(), formInitial.theIViewController);
                        RennodexParameters.ReadXML(XMLSource.SMC);
                        this.parameterCatheter = RennodexParameters.parameterCatheter;
                        Sound.Silent = !this.InitialSoundSetting;
                        Sound.ClickFile = this.ClickFile;
                        break;
                    case DialogResult.Cancel:
                        // Cancel returns before the hide below, so the form stays open with its
                        // edits intact.
                        return;
                    default:
                        break;
                }
            }
            // Reached after a save, a discard, or no changes at all. The actions form is shown and
            // this one is hidden.
            this.formInitial.DoShow(this.formInitial.formActions);
            this.Hide();
        }

        /// <summary>
        /// Shares the RennodexParameters catheter array by reference until UpdateCathetersLocal builds
        /// a separate one.
        /// </summary>
        public void ActivateForm()
        {
            parameterCatheter = RennodexParameters.parameterCatheter;
            // Fills the fields with their combo box items. The sound checkbox state is then
            // captured for a later discard on return.
            this.PopulateFields(true);
            this.InitialSoundSetting = this.checkBoxSound.Checked;
            Show();
            // The flags are cleared after populating and showing, so change events raised by that
            // work do not count as user edits.
            this.isReturnDirty = false;
            this.catheterAddedOrDeleted = false;
            this.MinMaxFieldsChanged = false;
        }

        private void FormRennodexParameters_Load(object sender, EventArgs e)
        {
            // All tab pages share one background color.
            Color tabPageColor = Color.FromArgb(152, 192, 224);
            this.tabPageCatheters.BackColor = tabPageColor;
            this.tabPageNetwork.BackColor = tabPageColor;
            this.tabPagePrinting.BackColor = tabPageColor;
            this.tabPageScaling.BackColor = tabPageColor;
            this.tabPageSDCard.BackColor = tabPageColor;
            this.tabPageSound.BackColor = tabPageColor;
            this.tabPageUnits.BackColor = tabPageColor;
            this.tabPageVialType.BackColor = tabPageColor;
            this.tabPageQA.BackColor = tabPageColor;
            // Prepares the fields with combo items. The parameterless PopulateFields then fills
            // them with setComboBoxItems false.
            this.PrepareFields(true);
            this.PopulateFields();
            this.labelIP.Text = "AlleLia IP = " + MILEDEXListener.LocalIPAddress().ToString();
            this.formInitial.ForceGetDataDevice();
            this.SetLabel();
            // Fills the remoteClient, port and eProt fields from the controller.
            this.formInitial.theIViewController.GetRemoteClient(out this.remoteClient, out this.port, out this.eProt);
            // The brightness bar starts at the status form's current LCD brightness.
            this.hScrollBarBrightness.Value = this.formInitial.formStatus.LCDBrightness;
        }

        public void BrightnessChanged(int value)
        {
            // The bar is only written when the value differs.
            if (this.hScrollBarBrightness.Value != value)
            {
                this.hScrollBarBrightness.Value = value;
            }
        }

        private void checkBoxSameYAxis_CheckStateChanged(object sender, EventArgs e)
        {
        }

        private void checkBoxUseNormalInterval_CheckStateChanged(object sender, EventArgs e)
        {
            // Shows the normal-interval panel only when it is enabled. It also sends the tab order
            // from the Y max box into that panel or straight to Y min.
            this.panelNormalInterval.Visible = this.checkBoxUseNormalInterval.Checked;
            if (this.checkBoxUseNormalInterval.Checked)
            {
                this.sipNumericBoxYMax.NextControl = this.sipNumericBoxNormalIntervalMax;
            } 
            else
            {
                this.sipNumericBoxYMax.NextControl = this.sipNumericBoxYMin;
            }

            // Any toggle counts as an edit that prompts on return.
            this.isReturnDirty = true;
        }

        private void DailyPrintTimeEnable(bool enable)
        {
            // All daily print time controls are enabled or disabled together.
            this.comboBoxSoundDailyPrintTimeHour.Enabled = enable;
            this.comboBoxSoundDailyPrintTimeMinute.Enabled = enable;
            this.rbAM.Enabled = enable;
            this.rbPM.Enabled = enable;
        }

        private void checkBoxSoundAutomaticPrintOut_CheckStateChanged(object sender, EventArgs e)
        {
            // The print time controls follow the automatic print-out checkbox, and the change
            // counts as an edit.
            this.DailyPrintTimeEnable(this.checkBoxSoundAutomaticPrintOut.Checked);
            this.isReturnDirty = true;
        }

        private void ShowHidePanelLanguages(XMLSource xmlSource, string subDir)
        {
            // Chooses the folder for the source. Each language button is then enabled only if a
            // parameter file exists in its subfolder, and the panel is shown if any button is
            // enabled.
            switch (xmlSource)
            {
                case XMLSource.SDCard:
                    // SD card and USB use their own roots. Every other source, internal memory
                    // included, falls under C:\PELNOVIK.
                    this.selectedSubDir = Path.Combine("C:\\PELNOVIK\\SDMEMORY\\", subDir);
                    break;
                case XMLSource.USB:
                    this.selectedSubDir = Path.Combine(Common.CommonConstants.USB_STORE, subDir);
                    break;
                default:
                    this.selectedSubDir = Path.Combine("C:\\PELNOVIK", subDir);
                    break;
            }
            // Language subfolders are appended with '/', not Path.Combine. For example, subDir "X"
            // on the SD card gives C:\PELNOVIK\SDMEMORY\X/DE-AT, and an empty subDir gives
            // C:\PELNOVIK\SDMEMORY\/DE-AT.
            this.radioButtonDEAT.Enabled = RennodexParameters.XMLFileExistsOnMedia(this.selectedSubDir + "/DE-AT");
            this.radioButtonDELU.Enabled = RennodexParameters.XMLFileExistsOnMedia(this.selectedSubDir + "/DE-LU");
            this.radioButtonDK.Enabled = RennodexParameters.XMLFileExistsOnMedia(this.selectedSubDir + "/DK");
            this.radioButtonEN.Enabled = RennodexParameters.XMLFileExistsOnMedia(this.selectedSubDir + "/EN");
            this.radioButtonES.Enabled = RennodexParameters.XMLFileExistsOnMedia(this.selectedSubDir + "/ES");
            this.radioButtonFR.Enabled = RennodexParameters.XMLFileExistsOnMedia(this.selectedSubDir + "/FR");
            this.radioButtonIT.Enabled = RennodexParameters.XMLFileExistsOnMedia(this.selectedSubDir + "/IT");
            this.radioButtonNL.Enabled = RennodexParameters.XMLFileExistsOnMedia(this.selectedSubDir + "/NL");
            this.radioButtonSV.Enabled = RennodexParameters.XMLFileExistsOnMedia(this.selectedSubDir + "/SV");
            this.panelLanguages.Visible = (this.radioButtonDEAT.Enabled | this.radioButtonDELU.Enabled | this.radioButtonDK.Enabled |
                this.radioButtonEN.Enabled | this.radioButtonES.Enabled | this.radioButtonFR.Enabled | this.radioButtonIT.Enabled |
                this.radioButtonNL.Enabled | this.radioButtonSV.Enabled);
            // The load button is only enabled here, never disabled. When no language files exist,
            // its state is left as it was.
            if (this.panelLanguages.Visible)
            {
                this.coloredButtonLoadSettings.Enabled = true;
            }
        }

        private void ShowHidePanelApplications()
        {
            // Uses the SD card as the default source.
            this.ShowHidePanelApplications(XMLSource.SDCard);
        }

        private void ShowHidePanelApplications(XMLSource xmlSource)
        {
            // When the application folder exists, the combo is refilled with bare file names.
            // Otherwise both the applications panel and the languages panel are hidden.
            if (RennodexParameters.ApplicationDirExists(xmlSource))
            {
                this.panelApplications.Visible = true;
                this.comboBoxApplications.Items.Clear();
                // The next call is data source aware and hence not using the parameter xmlSource
                foreach (string file in RennodexParameters.GetApplications(this.formInitial.GetDataSource(PATIENT_DATA_DEVICE)))
                {
                    this.comboBoxApplications.Items.Add(Path.GetFileName(file));
                }
            }
            else
            {
                this.panelApplications.Visible = false;
                this.panelLanguages.Visible = false;
            }
        }

        public void SetDataDevice(string patientDataDevice)
        {
            PATIENT_DATA_DEVICE = patientDataDevice;
            // An empty device string means no medium is mounted. In that case the load and store
            // controls are disabled, both media panels are hidden, and the SD card texts are
            // shown.
            if (PATIENT_DATA_DEVICE != "")
            {
                this.transparentPanelMountSD.Visible = false;
                this.labelLoadFromSD.Enabled = true;
                this.labelStoreOnSD.Enabled = true;
                this.coloredButtonStoreSettings.Enabled = true;
                // USB is recognized by string equality with the main form's USB device, and the
                // network store by equality with RennodexParameters.NetworkStore. Any other
                // non-empty device is treated as the SD card. In each case the tab at index 6 and
                // both labels are renamed for that medium.
                if (PATIENT_DATA_DEVICE == this.formInitial.PATIENT_DATA_DEVICE_USB)
                {
                    this.tabControl1.TabPages[6].Text = this.formInitial.LocRM.GetString("strUSB");
                    this.labelLoadFromSD.Text = string.Format(this.formInitial.LocRM.GetString("strLoadFromExternalMedia"), this.formInitial.LocRM.GetString("strUSB"));
                    this.labelStoreOnSD.Text = string.Format(this.formInitial.LocRM.GetString("strStoreToExternalMedia"), this.formInitial.LocRM.GetString("strUSB"));
                    // The load button follows whether a parameter file exists on that medium. The
                    // applications panel is then refreshed for the same source.
                    this.coloredButtonLoadSettings.Enabled = RennodexParameters.XMLFileExistsOnMedia(XMLSource.USB);
                    this.ShowHidePanelApplications(XMLSource.USB);
                }
                else  if (PATIENT_DATA_DEVICE.Equals(RennodexParameters.NetworkStore))
                {
                    this.tabControl1.TabPages[6].Text = this.formInitial.LocRM.GetString("strNetwork");
                    this.labelLoadFromSD.Text = string.Format(this.formInitial.LocRM.GetString("strLoadFromExternalMedia"), this.formInitial.LocRM.GetString("strNetwork"));
                    this.labelStoreOnSD.Text = string.Format(this.formInitial.LocRM.GetString("strStoreToExternalMedia"), this.formInitial.LocRM.GetString("strNetwork"));
                    this.coloredButtonLoadSettings.Enabled = RennodexParameters.XMLFileExistsOnMedia(XMLSource.NetworkStore);
                    this.ShowHidePanelApplications(XMLSource.NetworkStore);
                }
                else
                {
                    this.tabControl1.TabPages[6].Text = this.formInitial.LocRM.GetString("strSDCard");
                    this.labelLoadFromSD.Text = string.Format(this.formInitial.LocRM.GetString("strLoadFromExternalMedia"), this.formInitial.LocRM.GetString("strSDCard"));
                    this.labelStoreOnSD.Text = string.Format(this.formInitial.LocRM.GetString("strStoreToExternalMedia"), this.formInitial.LocRM.GetString("strSDCard"));
                    this.coloredButtonLoadSettings.Enabled = RennodexParameters.XMLFileExistsOnMedia(XMLSource.SDCard);
                    this.ShowHidePanelApplications(XMLSource.SDCard);
                }
                // PATIENT_DATA_DIR is only updated for a non-empty device. An empty device keeps
                // the previous value.
                PATIENT_DATA_DIR = Path.Combine(PATIENT_DATA_DEVICE, "Data");
            }
            else
            {
                this.transparentPanelMountSD.Visible = true;
                this.labelLoadFromSD.Enabled = false;
                this.labelStoreOnSD.Enabled = false;
                this.coloredButtonLoadSettings.Enabled = false;
                this.coloredButtonStoreSettings.Enabled = false;
                this.panelLanguages.Visible = false;
                this.panelApplications.Visible = false;
                this.tabControl1.TabPages[6].Text = this.formInitial.LocRM.GetString("strSDCard");
                this.labelLoadFromSD.Text = string.Format(this.formInitial.LocRM.GetString("strLoadFromExternalMedia"), this.formInitial.LocRM.GetString("strSDCard"));
                this.labelStoreOnSD.Text = string.Format(this.formInitial.LocRM.GetString("strStoreToExternalMedia"), this.formInitial.LocRM.GetString("strSDCard"));
            }
        }

        private void FormRennodexParameters_LostFocus(object sender, System.EventArgs e)
        {
            // Losing focus hides the form without saving or reverting, and the change flags keep
            // their values.
            this.Hide();
        }

        private void checkBoxSendData_CheckStateChanged(object sender, EventArgs e)
        {
            // The remote host panel follows the checkbox. Turning it on moves focus to the host
            // box with its text selected.
            this.panelRemoteDataHost.Enabled = this.checkBoxSendData.Checked;
            if (this.checkBoxSendData.Checked)
            {
                this.sipTextBoxRemoteDataHost.Focus();
                this.sipTextBoxRemoteDataHost.SelectAll();
            }
            this.isReturnDirty = true;
        }

        private void coloredButtonStoreSettings_Click(object sender, EventArgs e)
        {
            // The target source is derived from the current data device.
            XMLSource dataSource = this.formInitial.GetDataSource(PATIENT_DATA_DEVICE);
            // Outside domiciliary use, default reagent positions are written first to the SD card
            // root, the internal root, and the data source root when that differs from the SD
            // card. Each write ignores its own failure so the others still run.
            if (this.formInitial.theIViewController.GetUsageFilter() != ViewLibrary.Enumerations.UsageFilter.Domiciliary) //Not allowed for domiciliary (reset to default)!
            {
                try
                {
                    DefaultReagentPositions.WriteXML(FormInitial.GetStoragePathRoot(XMLSource.SDCard));
                }
                catch { }
                try
                {
                    DefaultReagentPositions.WriteXML(FormInitial.GetStoragePathRoot(XMLSource.SMC));
                }
                catch { }
                try
                {
                    if (dataSource != XMLSource.SDCard)
                    {
                        DefaultReagentPositions.WriteXML(FormInitial.GetStoragePathRoot(dataSource));
                    }
                }
                catch { }
            }
            // The wait cursor is restored in the finally block.
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // Copies the on-screen values into RennodexParameters first, so the file holds what
                // is displayed.
                SetRennodexParameters();
                // With the languages panel shown, the checked language button picks a subfolder
                // under selectedSubDir. ShowHidePanelLanguages sets selectedSubDir to a full path
                // for the medium.
                if (this.panelLanguages.Visible)
                {
                    if (this.radioButtonDEAT.Checked)
                    {
                        SaveXML(this.selectedSubDir + "/DE-AT", dataSource);
                    }
                    else if (this.radioButtonDELU.Checked)
                    {
                        SaveXML(this.selectedSubDir + "/DE-LU", dataSource);
                    }
                    else if (this.radioButtonSV.Checked)
                    {
                        SaveXML(this.selectedSubDir + "/SV", dataSource);
                    }
                    else if (this.radioButtonDE.Checked)
                    {
                        SaveXML(this.selectedSubDir + "/DE", dataSource);
                    }
                    else if (this.radioButtonDK.Checked)
                    {
                        SaveXML(this.selectedSubDir + "/DK", dataSource);
                    }
                    else if (this.radioButtonIT.Checked)
                    {
                        SaveXML(this.selectedSubDir + "/IT", dataSource);
                    }
                    else if (this.radioButtonFR.Checked)
                    {
                        SaveXML(this.selectedSubDir + "/FR", dataSource);
                    }
                    else if (this.radioButtonNL.Checked)
                    {
                        SaveXML(this.selectedSubDir + "/NL", dataSource);
                    }
                    else if (this.radioButtonES.Checked)
                    {
                        SaveXML(this.selectedSubDir + "/ES", dataSource);
                    }
                    if (this.radioButtonEN.Checked)
                    {
                        SaveXML(this.selectedSubDir + "/EN", dataSource);
                    }
                }
                else
                {
                    // Without the languages panel, the file goes to the data source with no
                    // subfolder.
                    SaveXML(dataSource);
                }
                // Reached after the write returns, whether it succeeded or SaveXML already showed
                // its error.
                this.coloredButtonLoadSettings.Enabled = true;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

        }

        private void coloredButtonAdd_Click(object sender, EventArgs e)
        {
            // The trimmed text is written back, so the stored name has no surrounding spaces.
            this.sipTextBoxEdit.Text = this.sipTextBoxEdit.Text.Trim();
            // Empty text, "-", and the localized all-catheters and new-catheter labels are ignored
            // without a message. Comparison with those labels uses ToUpper, so case does not
            // matter.
            if (this.sipTextBoxEdit.Text != "" &&
                !this.sipTextBoxEdit.Text.ToUpper().Equals(this.formInitial.LocRM.GetString("stringAllCatheters").ToUpper()) &&
                this.sipTextBoxEdit.Text != "-" &&
                !this.sipTextBoxEdit.Text.ToUpper().Equals(this.formInitial.LocRM.GetString("strNewCatheter").ToUpper()))
            {
                bool flag = true;
                // A case-insensitive duplicate clears flag. That skips the add and shows the
                // unable-to-add message below.
                foreach (string str in this.listBoxCatheterLocations.Items)
                {
                    if (str.ToUpper().Equals(this.sipTextBoxEdit.Text.ToUpper()))
                    {
                        flag = false;
                    }
                }
                if (flag)
                {
                    // Both lists are suspended during the rebuild and resumed in finally, even on
                    // failure.
                    this.listBoxCatheterLocations.BeginUpdate();
                    this.comboBoxCatheters.BeginUpdate();
                    try
                    {
                        // The new name is merged into a copy of the list items and sorted, so the
                        // list box stays alphabetical. The combo gets the same sorted names with
                        // the all-catheters entry added last.
                        ArrayList arrayList = new ArrayList();
                        foreach (string t in this.listBoxCatheterLocations.Items)
                        {
                            arrayList.Add(t);
                        }
                        arrayList.Add(this.sipTextBoxEdit.Text);
                        arrayList.Sort();
                        this.listBoxCatheterLocations.Items.Clear();
                        // The previous combo selection is remembered by text. If IndexOf no longer
                        // finds it, the index is -1 and the selection is cleared.
                        string st = "";
                        if (this.comboBoxCatheters.SelectedIndex >= 0)
                        {
                            st = this.comboBoxCatheters.SelectedItem.ToString();
                        }
                        this.comboBoxCatheters.Items.Clear();
                        foreach (string str in arrayList)
                        {
                            this.listBoxCatheterLocations.Items.Add(str);
                        }
                        arrayList.Add(this.formInitial.LocRM.GetString("stringAllCatheters"));
                        foreach (string str in arrayList)
                        {
                            this.comboBoxCatheters.Items.Add(str);
                        }
                        this.comboBoxCatheters.SelectedIndex = this.comboBoxCatheters.Items.IndexOf(st);
                        // The controller is updated first. RennodexParameters is then refreshed from
                        // the controller list, and only then is the local array rebuilt.
                        this.formInitial.theIViewController.AddCatheterLocation(this.sipTextBoxEdit.Text);
                        RennodexParameters.UpdateCatheters(this.formInitial.theIViewController.GetCatheterLocations());
                        this.UpdateCathetersLocal();
                        this.catheterAddedOrDeleted = true;

                        // The patient form's combos receive the new name as well.
                        this.formInitial.formPatient.AddCatheterLocationToAllCombos(this.sipTextBoxEdit.Text);

                        // The edit box is only cleared when every step succeeded.
                        this.sipTextBoxEdit.Text = "";
                    }
                    catch (Exception)
                    {
                        // Any exception during the rebuild or the updates is reported as a failure
                        // to add.
                        flag = false;
                    }
                    finally
                    {
                        this.listBoxCatheterLocations.EndUpdate();
                        this.comboBoxCatheters.EndUpdate();
                    }
                }
                if (!flag)
                {
                    FormYesNo.ShowDialog(string.Format(this.formInitial.LocRM.GetString("stringUnableToAddCL"), FormPatient.CatheterString));
                }
            }
        }

        private void coloredButtonDelete_Click(object sender, EventArgs e)
        {
            // Does nothing without a selection.
            if (this.listBoxCatheterLocations.SelectedIndex >= 0)
            {
                int selectedIndex = this.listBoxCatheterLocations.SelectedIndex;

                if (FormYesNo.ShowDialog(string.Format(this.formInitial.LocRM.GetString("stringReallyDeleteCL"), this.listBoxCatheterLocations.Items[selectedIndex].ToString(), FormPatient.CatheterString), MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    // The controller decides whether the location may be deleted. On false it is
                    // reported as in use and nothing changes locally.
                    if (this.formInitial.theIViewController.DeleteCatheterLocation(this.listBoxCatheterLocations.Items[selectedIndex].ToString()))
                    {
                        // The name is read before the item is removed, so it is still available
                        // for the combo and the patient form.
                        string cl = this.listBoxCatheterLocations.Items[selectedIndex].ToString();
                        int index = this.comboBoxCatheters.Items.IndexOf(cl);
                        if (index > -1)
                        {
                            this.comboBoxCatheters.Items.RemoveAt(index);
                        }
                        this.listBoxCatheterLocations.Items.RemoveAt(selectedIndex);
                        // Here RennodexParameters is refreshed from the main form's sorted
                        // location list, not from the controller list used when adding.
                        RennodexParameters.UpdateCatheters(this.formInitial.GetCatheterLocationsSorted());
                        this.UpdateCathetersLocal();
                        this.catheterAddedOrDeleted = true;
                        this.formInitial.formPatient.DeleteCatheterLocationFromAllCombos(cl);
                        // Clearing the selection also hides the delete button explicitly.
                        this.listBoxCatheterLocations.SelectedIndex = -1;
                        this.coloredButtonDelete.Visible = false;
                    }
                    else
                    {
                        FormYesNo.ShowDialog(string.Format(this.formInitial.LocRM.GetString("strCatheterInUse"), FormPatient.CatheterString, this.listBoxCatheterLocations.Items[selectedIndex].ToString()));
                    }
                }
            }
        }

        private void listBoxCatheterLocations_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Selecting a location shows the delete button and copies its name into the edit box.
            // Clearing the selection only hides the button.
            this.coloredButtonDelete.Visible = this.listBoxCatheterLocations.SelectedIndex >= 0;
            if (this.listBoxCatheterLocations.SelectedIndex >= 0)
            {
                this.sipTextBoxEdit.Text = this.listBoxCatheterLocations.SelectedItem.ToString();
            }
        }

        private void PopulateFields()
        {
            // The parameterless form passes false, so combo box items are not set.
            this.PopulateFields(false);
        }

        private string MicrovialType()
        {
            // Returns the first type whose indicator shows Vial, checked in the order MicroVial,
            // Chromacol, ETH. It falls back to "MicroVial" when none does.
            if (this.viMicrovial.Status == WinCEControls.VialStatusEnum.Vial)
            {
                return "MicroVial";
            }
            if (this.viChromacol.Status == WinCEControls.VialStatusEnum.Vial)
            {
                return "Chromacol";
            }
            if (this.viETH.Status == WinCEControls.VialStatusEnum.Vial)
            {
                return "ETH";
            }
            return "MicroVial";
        }

        private void SetMicrovialType(ViewLibrary.Enumerations.VialTypeEnum microvialType)
        {
            // Highlights exactly one vial type, greys out the other two, and forwards the type to
            // the controller. Any other enum value returns without changing the controls or the
            // controller.
            switch (microvialType)
            {
                case ViewLibrary.Enumerations.VialTypeEnum.Microvial:
                    this.lblMicrovial.ForeColor = SystemColors.ControlText;
                    this.viMicrovial.Status = WinCEControls.VialStatusEnum.Vial;
                    this.lblChromacol.ForeColor = SystemColors.GrayText;
                    this.viChromacol.Status = WinCEControls.VialStatusEnum.NotAvailable;
                    this.lblETH.ForeColor = SystemColors.GrayText;
                    this.viETH.Status = WinCEControls.VialStatusEnum.NotAvailable;
                    this.formInitial.theIViewController.SetVialType(ViewLibrary.Enumerations.VialTypeEnum.Microvial);
                    break;
                case ViewLibrary.Enumerations.VialTypeEnum.Chromacol:
                    this.lblMicrovial.ForeColor = SystemColors.GrayText;
                    this.viMicrovial.Status = WinCEControls.VialStatusEnum.NotAvailable;
                    this.lblChromacol.ForeColor = SystemColors.ControlText;
                    this.viChromacol.Status = WinCEControls.VialStatusEnum.Vial;
                    this.lblETH.ForeColor = SystemColors.GrayText;
                    this.viETH.Status = WinCEControls.VialStatusEnum.NotAvailable;
                    this.formInitial.theIViewController.SetVialType(ViewLibrary.Enumerations.VialTypeEnum.Chromacol);
                    break;
                case ViewLibrary.Enumerations.VialTypeEnum.ETH:
                    this.lblMicrovial.ForeColor = SystemColors.GrayText;
                    this.viMicrovial.Status = WinCEControls.VialStatusEnum.NotAvailable;
                    this.lblChromacol.ForeColor = SystemColors.GrayText;
                    this.viChromacol.Status = WinCEControls.VialStatusEnum.NotAvailable;
                    this.lblETH.ForeColor = SystemColors.ControlText;
                    this.viETH.Status = WinCEControls.VialStatusEnum.Vial;
                    this.formInitial.theIViewController.SetVialType(ViewLibrary.Enumerations.VialTypeEnum.ETH);
                    break;
                default:
                    return;
            }
        }

        private void PopulateFields(bool setComboBoxItems)
        {
            // Forwards with the second argument fixed to true.
            this.PopulateFields(setComboBoxItems, true);
        }
    }
}
