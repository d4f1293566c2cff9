/*
 * Moves settings between the parameters form's controls and RennodexParameters plus the view
 * controller, in both directions. PrepareFields runs first and only once unless forced: it builds
 * the per-analyte array, takes the catheter grid from RennodexParameters and fills the analyte,
 * unit and catheter lists. PopulateFields then shows the stored values, and SetRennodexParameters
 * copies the controls back and pushes analysis order and units to the controller. Scaling values
 * live in parameterCatheter, indexed [analyte, catheter]. The Populate/Remember scaling methods
 * show one cell, or write it back to one cell or a whole analyte row when the "all catheters"
 * entry is selected. GetAnalyteIndex turns the analyte combo position into that row index, and
 * isReturnDirty is raised whenever edits reach the grid.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Net.Sockets;

using MILEDEX.ViewLibrary.DataClasses;
using MILEDEX.ViewLibrary.Enumerations;
using VialTypeEnum = MILEDEX.ViewLibrary.Enumerations.VialTypeEnum;

using ViewLibrary = MILEDEX.ViewLibrary;

using MILEDEX.WinCEControls;

using System.IO.Ports;

namespace MILEDEX.Common.GUI
{
    public partial class FormRennodexParameters : FormWithTryAction
    {
        /// <summary>
        /// Shows the stored settings in the controls; setComboBoxItems true also rebuilds the
        /// catheter combo and selects its first entry, as the load-settings handler requests.
        /// Sound.Silent is forced true while controls change and is set from checkBoxSound near the
        /// end, not restored to its earlier value.
        /// </summary>
        private void PopulateFields(bool setComboBoxItems)
        {
            Sound.Silent = true;

            // Only these three exact strings are recognised; any other value leaves the three
            // analysis-order radio buttons as they already were.
            if (RennodexParameters.AnalysisOrder == "Normal")
            {
                rbAnalysisOrderNormal.Checked = true;
            }
            else if (RennodexParameters.AnalysisOrder == "Time")
            {
                rbAnalysisOrderTime.Checked = true;
            }
            else if (RennodexParameters.AnalysisOrder == "Random")
            {
                rbAnalysisOrderRandom.Checked = true;
            }

            // Setting SelectedIndex past the end of a combo's items throws; the empty catch lets
            // the rest of the form fill, though a throw on the hour line also leaves the minute
            // combo unset.
            try
            {
                checkBoxSoundAutomaticPrintOut.Checked = RennodexParameters.AutomaticPrintOut;
                comboBoxSoundDailyPrintTimeHour.SelectedIndex = RennodexParameters.DailyPrintTime.Hours;
                // The minute list runs in 5-minute steps, so its index is minutes / 5. For
                // example, 14:35 selects hour index 14 and minute index 7. SetRennodexParameters
                // parses the item text back, so item n must read n for hours and 5n for minutes.
                comboBoxSoundDailyPrintTimeMinute.SelectedIndex = RennodexParameters.DailyPrintTime.Minutes / 5;
            }
            catch
            {
                // do nothing, this should not happen unless USA location is chosen
            }

            string Host;
            int port;
            ExportProtocolEnum Protocol;

            // A non-empty host from the controller means sending is active, so its host, port and
            // protocol win over the stored RennodexParameters values and the send checkbox is
            // ticked.
            theIViewController.GetRemoteClient(out Host, out port, out Protocol);

            if (Host != null && Host.Length > 0)
            {
                checkBoxSendData.Checked = true;
                this.sipTextBoxRemoteDataHost.Text = Host;
                this.sipTextBoxRemoteDataPort.Text = port.ToString();
                panelRemoteDataHost.Enabled = true;
                // Any protocol value other than the three listed selects XML.
                switch (Protocol)
                {
                    case ExportProtocolEnum.ASTM:
                        rbASTM.Checked = true;
                        break;
                    case ExportProtocolEnum.XML:
                        rbXML.Checked = true;
                        break;
                    case ExportProtocolEnum.MILEDEX_EXT:
                        rbMiledexExt.Checked = true;
                        break;

                    default:
                        rbXML.Checked = true;
                        break;
                }
            }
            else
            {
                // With no active client the stored host and port are still shown so they can be
                // edited, but the panel stays disabled until sending is switched on.
                checkBoxSendData.Checked = false;
                this.sipTextBoxRemoteDataHost.Text = RennodexParameters.RemoteDataHost;
                this.sipTextBoxRemoteDataPort.Text = RennodexParameters.RemoteDataPort;
                switch (RennodexParameters.Protocol)
                {
                    case ExportProtocolEnum.ASTM:
                        rbASTM.Checked = true;
                        break;
                    case ExportProtocolEnum.XML:
                        rbXML.Checked = true;
                        break;
                    case ExportProtocolEnum.MILEDEX_EXT:
                        rbMiledexExt.Checked = true;
                        break;

                    default:
                        rbXML.Checked = true;
                        break;
                }
                panelRemoteDataHost.Enabled = false;
            }

            checkBoxSendLog.Checked = RennodexParameters.SendLogToHost;
            string microvialType = RennodexParameters.MicrovialType;
            // A type string other than these three leaves the current vial selection unchanged.
            switch (microvialType)
            {
                case "MicroVial":
                    // MicroVial collecting tube
                    this.SetMicrovialType(VialTypeEnum.Microvial);
                    break;
                case "Chromacol":
                    // Chromacol collecting tube
                    this.SetMicrovialType(VialTypeEnum.Chromacol);
                    break;
                case "ETH":
                    // ETH collecting tube
                    this.SetMicrovialType(VialTypeEnum.ETH);
                    break;
            }

            // The injection count is read for Glucose only. A value of 3, for example, ticks the
            // checkbox and shows the up-down, while 1 leaves it unticked and hidden.
            udMultipleSampleInjections.Value = theIViewController.GetAnalyteAnalysisInjections("Glucose");

            this.cbMultipleSampleInjections.Checked = udMultipleSampleInjections.Value > 1;
            udMultipleSampleInjections.Visible = cbMultipleSampleInjections.Checked;
            
            
            this.sipTextBoxRemoteLogHost.Text = RennodexParameters.RemoteLogHost;
            this.sipTextBoxRemoteLogPort.Text = RennodexParameters.RemoteLogPort;
            // This switch runs after the ones above, so the protocol buttons end up on the stored
            // RennodexParameters.Protocol even when an active remote client reported another one.
            // An unrecognised value clears all three buttons here, where the earlier switches
            // chose XML.
            switch (RennodexParameters.Protocol)
            {
                case ExportProtocolEnum.XML:
                    rbXML.Checked = true;
                    break;
                case ExportProtocolEnum.ASTM:
                    rbASTM.Checked = true;
                    break;
                case ExportProtocolEnum.MILEDEX_EXT:
                    rbMiledexExt.Checked = true;
                    break;
                default:
                    rbASTM.Checked = false;
                    rbXML.Checked = false;
                    rbMiledexExt.Checked = false;
                    break;
            }

            checkBoxSound.Checked = RennodexParameters.Sound;
            cbTrendReminder.Checked = RennodexParameters.TrendReminder;
            cbOutsideNormalIntervalIndicator.Checked = RennodexParameters.OutsideNormalIntervalIndicator;

            // The location list is rebuilt from scratch each time; FixComboBoxCatheters later
            // copies it into the catheter combo, so this must come first.
            listBoxCatheterLocations.Items.Clear();

            foreach (var item in GetCatheterLocationsSorted())
            {
                listBoxCatheterLocations.Items.Add(item);
            }

            // The catheter combo is rebuilt only on request and then its first entry is selected;
            // otherwise the scaling fields below use the current combo selection.
            if (setComboBoxItems)
            {
                FixComboBoxCatheters(true);
                if (comboBoxCatheters.Items.Count > 0) comboBoxCatheters.SelectedIndex = 0;
            }

            // The row comes from GetAnalyteIndex, not the raw combo position, so filtered analyte
            // lists still address the right row of parameterCatheter.
            PopulateScalingFields(GetAnalyteIndex(), comboBoxCatheters.SelectedIndex);

            // Combo position mirrors SetRennodexParameters. An unknown scale selects position 1, one
            // hour.
            switch (RennodexParameters.TimeScale)
            {
                case XIntervalEnum.minutes2:
                    cbTimeScale.SelectedIndex = 0;
                    break;
                case XIntervalEnum.hours1:
                    cbTimeScale.SelectedIndex = 1;
                    break;
                case XIntervalEnum.hours2:
                    cbTimeScale.SelectedIndex = 2;
                    break;
                case XIntervalEnum.hours6:
                    cbTimeScale.SelectedIndex = 3;
                    break;
                case XIntervalEnum.hours24:
                    cbTimeScale.SelectedIndex = 4;
                    break;
                default:
                    cbTimeScale.SelectedIndex = 1;
                    break;
            }
            // Silent is derived from the sound checkbox here, which is what ends the forced
            // silence set at the start.
            Sound.Silent = !checkBoxSound.Checked;
            ClickFile = RennodexParameters.ClickFile;
            // Any click file other than menupop.wav, including an empty one, selects the menusel
            // option.
            switch (ClickFile)
            {
                case "menusel.wav":
                default:
                    radioButtonSoundMenuSelSound.Checked = true;
                    radioButtonSoundMenuPopSound.Checked = false;
                    break;
                case "menupop.wav":
                    radioButtonSoundMenuSelSound.Checked = false;
                    radioButtonSoundMenuPopSound.Checked = true;
                    break;
            }

            cbRunAtReagentChange.Checked = RennodexParameters.AutoControlRunAtReagentChange;
            // Only the Hours component is shown, so an interval of 26 hours displays as 2;
            // SetRennodexParameters rebuilds it as whole hours with zero minutes.
            udHours.Value = RennodexParameters.AutoControlRunRegularlyInterval.Hours;
            cbUseVialID.Checked = RennodexParameters.UseVialID;

            this.cbLogErrors.Checked = RennodexParameters.LogErrors;
            this.cbLogInfo.Checked = RennodexParameters.LogRunInfo;            

            #region IP
            // The label shows the address reported by MILEDEXListener.LocalIPAddress at the moment
            // the form is filled.
            labelIP.Text = "RENNODEX IP = " + MILEDEXListener.LocalIPAddress();
            #endregion
        }

        /// <summary>
        /// Shows one cell of parameterCatheter in the scaling controls. It does nothing on negative
        /// indexes, meaning no selection, or when either index is past the array bounds. The "all
        /// catheters" entry is detected by its localized text and handed to SetCommonValues
        /// instead.
        /// </summary>
        private void PopulateScalingFields(int analyteIndex, int catheterIndex)
        {
            if (analyteIndex < 0) return;
            if (catheterIndex < 0) return;

            if (analyteIndex < parameterAnalyte.GetLength(0))
            {
                // The check compares text with the localized string that FixComboBoxCatheters
                // appends as the combo's last item, so both must use the same resource key.
                if (comboBoxCatheters.SelectedItem.ToString() == theCommonGui.GetString("stringAllCatheters"))
                {
                    SetCommonValues();
                }
                else
                {
                    if (catheterIndex < parameterCatheter.GetLength(1))
                    {
                        this.checkBoxUseNormalInterval.Checked = parameterCatheter[analyteIndex, catheterIndex].UseNormalInterval;
                        this.sipNumericBoxNormalIntervalMax.Text = parameterCatheter[analyteIndex, catheterIndex].NormalIntervalMax.ToString();
                        this.sipNumericBoxNormalIntervalMin.Text = parameterCatheter[analyteIndex, catheterIndex].NormalIntervalMin.ToString();
                        this.sipNumericBoxYMax.Text = parameterCatheter[analyteIndex, catheterIndex].YScaleMax.ToString();
                        this.sipNumericBoxYMin.Text = parameterCatheter[analyteIndex, catheterIndex].YScaleMin.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Writes the scaling controls back into one cell. The checkbox is always copied, but each
        /// numeric box only when ValueIsValid, so invalid text keeps the old number. The method
        /// does not check for negative indexes; RememberScalingFieldsOnFocus only calls it with
        /// both at zero or above.
        /// </summary>
        private void RememberScalingFields(int analyteIndex, int catheterIndex)
        {
            if (analyteIndex < parameterAnalyte.GetLength(0))
            {
                if (catheterIndex < parameterCatheter.GetLength(1))
                {
                    parameterCatheter[analyteIndex, catheterIndex].UseNormalInterval = checkBoxUseNormalInterval.Checked;
                    if (sipNumericBoxNormalIntervalMax.ValueIsValid)
                    {
                        parameterCatheter[analyteIndex, catheterIndex].NormalIntervalMax = sipNumericBoxNormalIntervalMax.Value;
                    }
                    if (sipNumericBoxNormalIntervalMin.ValueIsValid)
                    {
                        parameterCatheter[analyteIndex, catheterIndex].NormalIntervalMin = sipNumericBoxNormalIntervalMin.Value;
                    }
                    if (sipNumericBoxYMax.ValueIsValid)
                    {
                        parameterCatheter[analyteIndex, catheterIndex].YScaleMax = sipNumericBoxYMax.Value;
                    }
                    if (sipNumericBoxYMin.ValueIsValid)
                    {
                        parameterCatheter[analyteIndex, catheterIndex].YScaleMin = sipNumericBoxYMin.Value;
                    }
                    // Marked dirty only when a cell was actually reached.
                    isReturnDirty = true;
                }
            }
        }

        /// <summary>
        /// Overload for the "all catheters" entry: it writes the same valid values into every
        /// catheter column of the analyte's row. With zero catheter columns nothing is written and
        /// isReturnDirty stays unchanged.
        /// </summary>
        private void RememberScalingFields(int analyteIndex)
        {
            if (analyteIndex < parameterAnalyte.GetLength(0))
            {
                for (int i = 0; i < parameterCatheter.GetLength(1); i++)
                {
                    // A mixed box (catheters differ) keeps each catheter's own setting.
                    if (checkBoxUseNormalInterval.CheckState != CheckState.Indeterminate)
                        parameterCatheter[analyteIndex, i].UseNormalInterval = checkBoxUseNormalInterval.Checked;
                    if (sipNumericBoxNormalIntervalMax.ValueIsValid)
                    {
                        parameterCatheter[analyteIndex, i].NormalIntervalMax = sipNumericBoxNormalIntervalMax.Value;
                    }
                    if (sipNumericBoxNormalIntervalMin.ValueIsValid)
                    {
                        parameterCatheter[analyteIndex, i].NormalIntervalMin = sipNumericBoxNormalIntervalMin.Value;
                    }
                    if (sipNumericBoxYMax.ValueIsValid)
                    {
                        parameterCatheter[analyteIndex, i].YScaleMax = sipNumericBoxYMax.Value;
                    }
                    if (sipNumericBoxYMin.ValueIsValid)
                    {
                        parameterCatheter[analyteIndex, i].YScaleMin = sipNumericBoxYMin.Value;
                    }
                    isReturnDirty = true;
                }
            }
        }

        /// <summary>
        /// Copies the form into RennodexParameters. The analysis order strings must match those
        /// PopulateFields compares against, and when no other order is checked it falls back to
        /// Normal.
        /// </summary>
        private void SetRennodexParameters()
        {
            // The controller gets a new order object matching the checked button, and the same
            // choice is stored as the string that PopulateFields reads back.
            AnalysisOrder analysisOrder;
            if (rbAnalysisOrderRandom.Checked)
            {
                analysisOrder = new AnalysisOrder_Randomized();
                RennodexParameters.AnalysisOrder = "Random";
            }
            else if (rbAnalysisOrderTime.Checked)
            {
                analysisOrder = new AnalysisOrder_Chronological();
                RennodexParameters.AnalysisOrder = "Time";
            }
            else
            {
                analysisOrder = new AnalysisOrder_Normal();
                RennodexParameters.AnalysisOrder = "Normal";
            }
            theIViewController.SetAnalysisOrder(analysisOrder);

            // Flushes the scaling fields still being edited into parameterCatheter before it is
            // copied into RennodexParameters further down, so that copy includes the last edit.
            RememberScalingFieldsOnFocus(this, new System.EventArgs());

            // Index 0 to 4 mirrors the mapping in PopulateFields; no selection (-1) or any other
            // index stores one hour.
            int index = cbTimeScale.SelectedIndex;
            switch (index)
            {
                case 0:
                    RennodexParameters.TimeScale = XIntervalEnum.minutes2;
                    break;
                case 1:
                    RennodexParameters.TimeScale = XIntervalEnum.hours1;
                    break;
                case 2:
                    RennodexParameters.TimeScale = XIntervalEnum.hours2;
                    break;
                case 3:
                    RennodexParameters.TimeScale = XIntervalEnum.hours6;
                    break;
                case 4:
                    RennodexParameters.TimeScale = XIntervalEnum.hours24;
                    break;
                default:
                    RennodexParameters.TimeScale = XIntervalEnum.hours1;
                    break;
            }

            RennodexParameters.AutomaticPrintOut = checkBoxSoundAutomaticPrintOut.Checked;

            // The print time is only replaced when both combos have a selection. It is rebuilt
            // from zero by parsing the item text, so "14" and "35" give 14:35:00, and item text
            // that is not a whole number makes int.Parse throw.
            if (comboBoxSoundDailyPrintTimeHour.SelectedIndex >= 0
                && comboBoxSoundDailyPrintTimeMinute.SelectedIndex >= 0)
            {
                RennodexParameters.DailyPrintTime = TimeSpan.FromTicks(0);
                RennodexParameters.DailyPrintTime = RennodexParameters.DailyPrintTime.Add(TimeSpan.FromHours(int.Parse(comboBoxSoundDailyPrintTimeHour.SelectedItem.ToString())));
                RennodexParameters.DailyPrintTime = RennodexParameters.DailyPrintTime.Add(TimeSpan.FromMinutes(int.Parse(comboBoxSoundDailyPrintTimeMinute.SelectedItem.ToString())));
            }

            // Only the checkbox state and the texts are stored here; this method does not change
            // the controller's remote client.
            RennodexParameters.SendDataToHost = checkBoxSendData.Checked;
            RennodexParameters.RemoteDataHost = this.sipTextBoxRemoteDataHost.Text;
            RennodexParameters.RemoteDataPort = this.sipTextBoxRemoteDataPort.Text;
            RennodexParameters.SendDataOnSerialPort = checkBoxSendSerialData.Checked;

            RennodexParameters.SendLogToHost = checkBoxSendLog.Checked;
            // PopulateFields restores only "MicroVial", "Chromacol" and "ETH", so any other string
            // returned here will not be shown again on the next fill.
            RennodexParameters.MicrovialType = MicrovialType();

            RennodexParameters.RemoteLogHost = this.sipTextBoxRemoteLogHost.Text;
            RennodexParameters.RemoteLogPort = this.sipTextBoxRemoteLogPort.Text;

            RennodexParameters.Sound = checkBoxSound.Checked;
            RennodexParameters.TrendReminder = cbTrendReminder.Checked;
            RennodexParameters.OutsideNormalIntervalIndicator = cbOutsideNormalIntervalIndicator.Checked;

            // These run after the flush above, so the grid handed over already holds the last edit
            // in the scaling controls.
            RennodexParameters.parameterCatheter = parameterCatheter;
            RennodexParameters.parameterAnalyte = parameterAnalyte;
            RennodexParameters.ClickFile = Sound.ClickFile;

            // Each item of comboBoxAnalytes is paired with parameterAnalyte by its name in
            // Analytes.Name. The units are pushed before the series are reloaded from the database.
            for (int i = 0; i < comboBoxAnalytes.Items.Count; i++)
            {
                string storageName = (comboBoxAnalytes.Items[i] as AnalyteListItem).StorageName;
                // Every combo item's StorageName must occur in Analytes.Name, because
                // Array.IndexOf returns -1 otherwise and indexing parameterAnalyte with it throws;
                // PrepareFields builds the items from Analytes.Name, which keeps this true.
                theIViewController.SetDisplayUnitForAnalyte(storageName, parameterAnalyte[Array.IndexOf(Analytes.Name, storageName)].Unit, false);
            }

            theIViewController.ReloadSeriesFromDB();
            theIViewController.ReloadEventSeriesFromDB();


            RennodexParameters.UseVialID = this.cbUseVialID.Checked;

            RennodexParameters.LogErrors = this.cbLogErrors.Checked;
            RennodexParameters.LogRunInfo = this.cbLogInfo.Checked;

            // Minutes and seconds of the interval are always stored as zero.
            RennodexParameters.AutoControlRunRegularlyInterval = new TimeSpan((int)udHours.Value, 0, 0);
            RennodexParameters.AutoControlRunAtReagentChange = cbRunAtReagentChange.Checked;
        }

        /// <summary>
        /// Reloads settings from XML and refills the form. The variable s records the last stage
        /// reached so the error dialog can name it. When the language panel is visible, the checked
        /// language radio button picks a subfolder of selectedSubDir; otherwise the default
        /// overload is used.
        /// </summary>
        private void coloredButtonLoadSettings_Click(object sender, System.EventArgs e)
        {
            string s = "";
            XMLSource xmlsource = CommonGui.GetDataSource(PATIENT_DATA_DEVICE);

            Cursor.Current = Cursors.WaitCursor;
            try
            {
                s = " Before ReadXML";
                bool incrClearCount = false;
                if (panelLanguages.Visible)
                {
                    if (radioButtonDEAT.Checked)
                    {
                        incrClearCount = RennodexParameters.ReadXML(selectedSubDir + @"\DE-AT", xmlsource);
                    }
                    else if (radioButtonDELU.Checked)
                    {
                        incrClearCount = RennodexParameters.ReadXML(selectedSubDir + @"\DE-LU", xmlsource);
                    }
                    else if (radioButtonSV.Checked)
                    {
                        incrClearCount = RennodexParameters.ReadXML(selectedSubDir + @"\SV", xmlsource);
                    }
                    else if (radioButtonDE.Checked)
                    {
                        incrClearCount = RennodexParameters.ReadXML(selectedSubDir + @"\DE", xmlsource);
                    }
                    else if (radioButtonDK.Checked)
                    {
                        incrClearCount = RennodexParameters.ReadXML(selectedSubDir + @"\DK", xmlsource);
                    }
                    else if (radioButtonIT.Checked)
                    {
                        incrClearCount = RennodexParameters.ReadXML(selectedSubDir + @"\IT", xmlsource);
                    }
                    else if (radioButtonFR.Checked)
                    {
                        incrClearCount = RennodexParameters.ReadXML(selectedSubDir + @"\FR", xmlsource);
                    }
                    else if (radioButtonNL.Checked)
                    {
                        incrClearCount = RennodexParameters.ReadXML(selectedSubDir + @"\NL", xmlsource);
                    }
                    else if (radioButtonES.Checked)
                    {
                        incrClearCount = RennodexParameters.ReadXML(selectedSubDir + @"\ES", xmlsource);
                    }

                    // This test stands apart from the else-if chain, so a checked EN button reads
                    // EN and replaces the result of any read made just above.
                    if (radioButtonEN.Checked)
                    {
                        incrClearCount = RennodexParameters.ReadXML(selectedSubDir + @"\EN", xmlsource);
                    }
                }
                else
                {
                    incrClearCount = RennodexParameters.ReadXML(xmlsource);
                }
                // A true result from ReadXML is kept in catheterAddedOrDeleted; it is never reset
                // here.
                if (incrClearCount)
                {
                    catheterAddedOrDeleted = true;
                }
                s = "After ReadXML";

                // Only the catheter grid is taken back from RennodexParameters; parameterAnalyte
                // keeps the form's array. It must be taken before PopulateFields so the refill
                // shows the loaded values.
                parameterCatheter = RennodexParameters.parameterCatheter;

                s = "After parameterCatheter";
                PopulateFields(true);
            }
            catch
            {
                // Any exception in the try block ends up here; only the stage text is shown, and
                // the exception itself is discarded.
                FormYesNo.ShowDialog("Error at {0}", s);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void checkBoxSendLog_CheckStateChanged(object sender, System.EventArgs e)
        {
            // The log host panel follows the checkbox, and ticking it puts the cursor in the host
            // box with its text selected for overwriting.
            panelRemoteLogHost.Visible = checkBoxSendLog.Checked;
            if (checkBoxSendLog.Checked)
            {
                this.sipTextBoxRemoteLogHost.Focus();
                this.sipTextBoxRemoteLogHost.SelectAll();
            }
            isReturnDirty = true;
        }

        private void checkBoxSound_CheckStateChanged(object sender, System.EventArgs e)
        {
            // Changes take effect at once: the sound state is updated and the sound choice panel
            // is enabled only while sound is on.
            Sound.Silent = !checkBoxSound.Checked;
            transparentPanelSoundChoices.Enabled = checkBoxSound.Checked;
            isReturnDirty = true;
        }

        public void FixComboBoxCatheters()
        {
            FixComboBoxCatheters(false);
        }

        /// <summary>
        /// Refills the catheter combo with the location list sorted alphabetically, then appends
        /// the localized "all catheters" entry last, so its index equals the number of locations.
        /// Items.Clear drops the selection, which callers reselect. The bool argument is not read
        /// by the body.
        /// </summary>
        public void FixComboBoxCatheters(bool fixCombos)
        {
            comboBoxCatheters.Items.Clear();

            ArrayList strings = new ArrayList();
            foreach (string item in listBoxCatheterLocations.Items) strings.Add(item);
            strings.Sort();

            foreach (string item in strings) comboBoxCatheters.Items.Add(item);
            comboBoxCatheters.Items.Add(theCommonGui.GetString("stringAllCatheters"));
        }

        public void DeleteComboBoxCatheter(string s)
        {
        }

        /// <summary>
        /// Builds the analyte data and lists; it runs only once unless forcePrepare is true.
        /// isPrepared is set only after every step succeeds, so an exception leaves it false and
        /// the next call retries. The wait cursor and the sound state are restored in finally
        /// either way.
        /// </summary>
        public void PrepareFields(bool forcePrepare)
        {
            if (!forcePrepare && isPrepared) return;

            Cursor.Current = Cursors.WaitCursor;

            // Despite its name, audible holds the current Silent value, which the finally block
            // puts back.
            bool audible = MILEDEX.WinCEControls.Sound.Silent;

            Sound.Silent = true;

            try
            {
                parameterAnalyte = new ParameterAnalyte[Analytes.Name.Length];

                for (int i = 0; i < parameterAnalyte.Length; i++)
                {
                    // Each analyte starts with "mM" and its defaults; the loop below then replaces
                    // the unit with the controller's display unit for that name.
                    parameterAnalyte[i] = new ParameterAnalyte(Analytes.Name[i], "mM", Analytes.DefaultMaxValue[i], Analytes.DefaultNormalIntervalLevel[i]);
                }

                for (int i = 0; i < parameterAnalyte.Length; i++)
                {
                    parameterAnalyte[i].Unit = theIViewController.GetDisplayUnitForAnalyte(parameterAnalyte[i].Name);
                }

                // The form works on the grid taken from RennodexParameters, and
                // SetRennodexParameters hands it back.
                parameterCatheter = RennodexParameters.parameterCatheter;

                FixComboBoxCatheters();

                comboBoxSoundUnit.Items.Clear();
                string[] units = theIViewController.GetUnits();

                foreach (string item in units)
                {
                    comboBoxSoundUnit.Items.Add(item);
                }

                comboBoxAnalytes.Items.Clear();
                listBoxAnalytes.Items.Clear();
                string[] analyteCodes = theIViewController.GetAllAnalyteCodes();

                // Analytes are added in Analytes.Name order. Names at positions 6 and 7 are always
                // added, but only when analyteCodes has at least one entry, because the test sits
                // inside the inner loop. Any other name is added only when the controller lists
                // its code, so a skipped name shifts later combo positions away from array
                // indexes.
                for (int j = 0; j < Analytes.Name.Length; j++)
                {
                    for (int i = 0; i < analyteCodes.Length; i++)
                    {
                        if (Analytes.Name[j] == Analytes.Name[6])
                        {
                            comboBoxAnalytes.Items.Add(new AnalyteListItem(Analytes.Name[j], theCommonGui.GetString("str" + Analytes.Name[j])));
                            listBoxAnalytes.Items.Add(new AnalyteListItem(Analytes.Name[j], theCommonGui.GetString("str" + Analytes.Name[j]), parameterAnalyte[j].Unit));
                            break;
                        }
                        else if (Analytes.Name[j] == Analytes.Name[7])
                        {
                            comboBoxAnalytes.Items.Add(new AnalyteListItem(Analytes.Name[j], theCommonGui.GetString("str" + Analytes.Name[j])));
                            listBoxAnalytes.Items.Add(new AnalyteListItem(Analytes.Name[j], theCommonGui.GetString("str" + Analytes.Name[j]), parameterAnalyte[j].Unit));
                            break;
                        }
                        else if (analyteCodes[i] == Analytes.Name[j])
                        {
                            comboBoxAnalytes.Items.Add(new AnalyteListItem(Analytes.Name[j], theCommonGui.GetString("str" + Analytes.Name[j])));
                            listBoxAnalytes.Items.Add(new AnalyteListItem(Analytes.Name[j], theCommonGui.GetString("str" + Analytes.Name[j]), parameterAnalyte[j].Unit));
                            break;
                        }
                    }
                }

                // Selects the first analyte when nothing is selected yet; the catheter combo gets
                // the same treatment only if it has items.
                if (comboBoxAnalytes.SelectedIndex < 0) comboBoxAnalytes.SelectedIndex = 0;
                if (comboBoxCatheters.Items.Count > 0) if (comboBoxCatheters.SelectedIndex < 0) comboBoxCatheters.SelectedIndex = 0;

                isPrepared = true;

            }
            finally
            {
                Cursor.Current = Cursors.Default;
                Sound.Silent = audible;
            }
        }

        /// <summary>
        /// Writes the edited unit and scaling straight into RennodexParameters for the selected
        /// analyte and catheter. An unknown analyte shows a dialog and nothing is written.
        /// </summary>
        private void SetScaling()
        {
            // Does nothing unless both an analyte and a catheter are selected. The row comes from
            // FindAnalyte on the storage name rather than from GetAnalyteIndex.
            if (comboBoxAnalytes.SelectedIndex >= 0 && comboBoxCatheters.SelectedIndex >= 0)
            {
                try
                {
                    Cursor.Current = Cursors.WaitCursor;

                    int indexAnalyte = RennodexParameters.FindAnalyte((comboBoxAnalytes.SelectedItem as AnalyteListItem).StorageName);
                    if (indexAnalyte < 0)
                    {
                        FormYesNo.ShowDialog(String.Format("Unable to find analyte {0}", (comboBoxAnalytes.SelectedItem as AnalyteListItem).StorageName));
                        return;
                    }

                    // Names at Analytes.Name positions 6 and 7 skip the controller's display-unit
                    // call. The unit in RennodexParameters is still set from the unit combo
                    // further down for every analyte.
                    if (((AnalyteListItem)comboBoxAnalytes.SelectedItem).StorageName != Analytes.Name[6]
                        && ((AnalyteListItem)comboBoxAnalytes.SelectedItem).StorageName != Analytes.Name[7])
                    {
                        if (comboBoxSoundUnit.SelectedIndex >= 0)
                        {
                            theIViewController.SetDisplayUnitForAnalyte(((AnalyteListItem)comboBoxAnalytes.SelectedItem).StorageName, comboBoxSoundUnit.SelectedItem.ToString(), true);
                            RennodexParameters.parameterAnalyte[indexAnalyte].Unit = comboBoxSoundUnit.SelectedItem.ToString();
                        }
                    }
                    // The lookup runs before the "all catheters" test; in that branch the variable
                    // is reused as the loop counter and the lookup result is ignored.
                    int indexCatheters = RennodexParameters.FindCatheter(comboBoxCatheters.SelectedItem.ToString());

                    if (comboBoxCatheters.SelectedItem.ToString() == theCommonGui.GetString("stringAllCatheters"))
                    {
                        for (indexCatheters = 0; indexCatheters < RennodexParameters.parameterCatheter.GetLength(1); indexCatheters++)
                        {
                            // Here Checked is copied even when the box is Indeterminate, which
                            // Windows Forms reports as Checked true, unlike
                            // RememberScalingFields(int), which skips that state.
                            RennodexParameters.parameterCatheter[indexAnalyte, indexCatheters].UseNormalInterval = checkBoxUseNormalInterval.Checked;
                            if (sipNumericBoxNormalIntervalMax.ValueIsValid)
                            {
                                RennodexParameters.parameterCatheter[indexAnalyte, indexCatheters].NormalIntervalMax = sipNumericBoxNormalIntervalMax.Value;
                            }
                            if (sipNumericBoxNormalIntervalMin.ValueIsValid)
                            {
                                RennodexParameters.parameterCatheter[indexAnalyte, indexCatheters].NormalIntervalMin = sipNumericBoxNormalIntervalMin.Value;
                            }
                            if (sipNumericBoxYMax.ValueIsValid)
                            {
                                RennodexParameters.parameterCatheter[indexAnalyte, indexCatheters].YScaleMax = sipNumericBoxYMax.Value;
                            }
                            if (sipNumericBoxYMin.ValueIsValid)
                            {
                                RennodexParameters.parameterCatheter[indexAnalyte, indexCatheters].YScaleMin = sipNumericBoxYMin.Value;
                            }
                            if (comboBoxSoundUnit.SelectedIndex >= 0)
                            {
                                RennodexParameters.parameterAnalyte[indexAnalyte].Unit = comboBoxSoundUnit.SelectedItem.ToString();
                            }
                        }
                        return;
                    }
                    else if (indexCatheters < 0)
                    {
                        return;
                    }

                    RennodexParameters.parameterCatheter[indexAnalyte, indexCatheters].UseNormalInterval = checkBoxUseNormalInterval.Checked;
                    if (sipNumericBoxNormalIntervalMax.ValueIsValid)
                    {
                        RennodexParameters.parameterCatheter[indexAnalyte, indexCatheters].NormalIntervalMax = sipNumericBoxNormalIntervalMax.Value;
                    }
                    if (sipNumericBoxNormalIntervalMin.ValueIsValid)
                    {
                        RennodexParameters.parameterCatheter[indexAnalyte, indexCatheters].NormalIntervalMin = sipNumericBoxNormalIntervalMin.Value;
                    }
                    if (sipNumericBoxYMax.ValueIsValid)
                    {
                        RennodexParameters.parameterCatheter[indexAnalyte, indexCatheters].YScaleMax = sipNumericBoxYMax.Value;
                    }
                    if (sipNumericBoxYMin.ValueIsValid)
                    {
                        RennodexParameters.parameterCatheter[indexAnalyte, indexCatheters].YScaleMin = sipNumericBoxYMin.Value;
                    }
                    if (comboBoxSoundUnit.SelectedIndex >= 0)
                    {
                        RennodexParameters.parameterAnalyte[indexAnalyte].Unit = comboBoxSoundUnit.SelectedItem.ToString();
                    }
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Flushes the scaling controls into parameterCatheter for the current selection. It
        /// handles focus events and is also called directly by SetRennodexParameters. The "all
        /// catheters" entry writes to the whole analyte row; any other entry writes to one cell.
        /// With no analyte or catheter selected, nothing is written.
        /// </summary>
        private void RememberScalingFieldsOnFocus(object sender, System.EventArgs e)
        {
            int analyteIndex = GetAnalyteIndex();
            int catheterIndex = comboBoxCatheters.SelectedIndex;

            if (analyteIndex >= 0 && catheterIndex >= 0)
            {
                if (comboBoxCatheters.SelectedItem.ToString() == theCommonGui.GetString("stringAllCatheters"))
                {
                    RememberScalingFields(analyteIndex);
                }
                else
                {
                    RememberScalingFields(analyteIndex, catheterIndex);
                }
            }
        }

        /// <summary>
        /// Maps the analyte combo position to the row index of parameterAnalyte and
        /// parameterCatheter. Only when the usage filter is Glucose does a position above 4 move up
        /// by one: position 5 becomes row 6, while position 4 stays row 4.
        /// </summary>
        private int GetAnalyteIndex()
        {
            int analyteIndex = comboBoxAnalytes.SelectedIndex;
            UsageFilter filter = theIViewController.GetUsageFilter();
            if (filter != UsageFilter.Unused && filter == UsageFilter.Glucose)
            {
                if (analyteIndex > 4)
                {
                    analyteIndex++;
                }
            }
            return analyteIndex;
        }

        /// <summary>
        /// Refills the scaling controls for the current selection with sound forced silent, then
        /// restores the previous Silent value and marks the form dirty.
        /// </summary>
        private void PopulateScalingFieldsOnFocus(object sender, System.EventArgs e)
        {
            bool audible = MILEDEX.WinCEControls.Sound.Silent;
            Sound.Silent = true;
            PopulateScalingFields(GetAnalyteIndex(), comboBoxCatheters.SelectedIndex);
            isReturnDirty = true;
            Sound.Silent = audible;
        }

        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
        }
    }
}
