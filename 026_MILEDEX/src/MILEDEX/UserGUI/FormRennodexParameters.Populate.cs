/*
 * Moves settings between RennodexParameters and this form's controls in both directions.
 * PopulateFields fills the controls from RennodexParameters and the view controller.
 * SetRennodexParameters reads the controls back, stores them, and pushes the results to the view
 * controller, the graph and print forms, the registry and CLIA. Scaling settings sit in the
 * parameterCatheter array, indexed by analyte then catheter; PopulateScalingFields shows one cell
 * and the RememberScalingFields overloads write the fields back. Loading a settings file refills
 * RennodexParameters and repopulates with useOnlyRennodexParameters set, so the file's values win;
 * both directions share string and index encodings that must stay matched.
 */
using Analyte = MILEDEX.Chemistry.Analyte;
using VialTypeEnum = MILEDEX.ViewLibrary.Enumerations.VialTypeEnum;
using MILEDEX.Common.GUI;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Win32;
using MILEDEX.ViewLibrary;
using MILEDEX.Chemistry;
using MILEDEX.WinCEControls;
using MILEDEX.OSAccess;
using MILEDEX.Common;
using MILEDEX.ViewLibrary.DataClasses;
using MILEDEX.ViewLibrary.Enumerations;

namespace MILEDEX.UserGUI
{
	public partial class FormRennodexParameters : FormWithTryAction, IForscusForms
	{
		#region Fields and parameters
		#region PopulateFields
		/// <summary>
		/// setComboBoxItems also rebuilds the catheter combo. useOnlyRennodexParameters takes the
		/// remote data host and the injection count from RennodexParameters alone instead of the
		/// view controller. If a stored value matches no case (vial type, or the protocol in the
		/// stored-settings branch), its controls keep their current state.
		/// </summary>
		private void PopulateFields(bool setComboBoxItems, bool useOnlyRennodexParameters)
		{
			// Stays silent while the controls are set; near the end of the method it is set again
			// from the restored sound checkbox.
			Sound.Silent = true;
			// These strings must match the ones SetRennodexParameters writes. Any other value leaves
			// all three radio buttons as they were.
			if (RennodexParameters.AnalysisOrder == "Normal")
				rbAnalysisOrderNormal.Checked = true;
			else if (RennodexParameters.AnalysisOrder == "Time")
				rbAnalysisOrderTime.Checked = true;
			else if (RennodexParameters.AnalysisOrder == "Random")
				rbAnalysisOrderRandom.Checked = true;

			checkBoxSoundAutomaticPrintOut.Checked = RennodexParameters.AutomaticPrintOut; 

			// In 12-hour mode the hour combo holds 12 entries. Index 0 means 12 AM or 12 PM, and
			// the AM/PM radios carry the half of the day. Examples: 00:xx gives index 0 AM, 12:xx
			// gives index 0 PM, 15:xx gives index 3 PM. SetRennodexParameters adds 12 back for PM, so
			// the time round-trips.
			if (FormInitial.theAMstring == "")
				comboBoxSoundDailyPrintTimeHour.SelectedIndex = RennodexParameters.DailyPrintTime.Hours;
			else 
			{
				if (RennodexParameters.DailyPrintTime.Hours < 12)
				{
					comboBoxSoundDailyPrintTimeHour.SelectedIndex = RennodexParameters.DailyPrintTime.Hours;
					rbAM.Checked = true;
				}
				else if (RennodexParameters.DailyPrintTime.Hours == 12)
				{
					comboBoxSoundDailyPrintTimeHour.SelectedIndex = 0;
					rbPM.Checked = true;
				}
				else 
				{
					comboBoxSoundDailyPrintTimeHour.SelectedIndex = RennodexParameters.DailyPrintTime.Hours - 12;
					rbPM.Checked = true;
				}
			}

			cboxAsCSV.Checked = RennodexParameters.PrintAsCSV;

			// Integer division picks the 5-minute slot, so 37 minutes gives index 7 and the
			// remainder is lost. The save side reads the minutes from the selected item's text,
			// not from this index.
			comboBoxSoundDailyPrintTimeMinute.SelectedIndex = RennodexParameters.DailyPrintTime.Minutes / 5;
			string theRemoteClient;
			int theRemoteClientPort;
			ExportProtocolEnum theRemoteClientProtocol;
			// An empty or null host name from the view controller sends control to the stored
			// settings in the else branch.
			formInitial.theIViewController.GetRemoteClient(out theRemoteClient, out theRemoteClientPort, out theRemoteClientProtocol);
			// A remote client already set in the view controller overrides the stored host
			// settings. When useOnlyRennodexParameters is set (values just read from a settings
			// file), only the file's values are used.
			if (theRemoteClient != null && theRemoteClient.Length > 0 && !useOnlyRennodexParameters)
			{
				// Sending is shown as on and the host panel is enabled whenever such a client
				// exists, whatever SendDataToHost holds.
				checkBoxSendData.Checked = true;
				sipTextBoxRemoteDataHost.Text = theRemoteClient;
				sipTextBoxRemoteDataPort.Text = theRemoteClientPort.ToString();
				panelRemoteDataHost.Enabled = true;
				switch (theRemoteClientProtocol)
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
					// Here an unknown protocol falls back to XML. The stored-settings branch below
					// has no default and leaves the radios as they were.
					default:
						rbXML.Checked = true;
						break;
				}
			}
			else
			{
				checkBoxSendData.Checked = RennodexParameters.SendDataToHost;
				sipTextBoxRemoteDataHost.Text = RennodexParameters.RemoteDataHost;
				sipTextBoxRemoteDataPort.Text = RennodexParameters.RemoteDataPort;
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
				}
				panelRemoteDataHost.Enabled = RennodexParameters.SendDataToHost;
			}
			// Unlike the data host, the log settings always come from RennodexParameters.
			checkBoxSendLog.Checked = RennodexParameters.SendLogToHost;

			string theRemovableMediaRoot = RennodexParameters.MicrovialType;

			// The match is case-sensitive. Any other string leaves the vial type as it was.
			switch (theRemovableMediaRoot)
			{
                	case "MicroVial":
                    SetMicrovialType(VialTypeEnum.Microvial);
			break;

        			case "Chromacol":
                    SetMicrovialType(VialTypeEnum.Chromacol);
			break;
			case "ETH":
                    SetMicrovialType(VialTypeEnum.ETH);
			break;
			}

			// A settings file carries its own injection count. Otherwise the view controller's
			// current Glucose injection count is shown.
			if(useOnlyRennodexParameters)
				udMultipleSampleInjections.Value = RennodexParameters.SampleInjections;
			else
				udMultipleSampleInjections.Value = formInitial.theIViewController.GetAnalyteAnalysisInjections("Glucose");
				
			// More than one injection ticks the checkbox, and the up-down box is only visible
			// while it is ticked, so a value of 1 hides it.
			cbMultipleSampleInjections.Checked = udMultipleSampleInjections.Value > 1;
			udMultipleSampleInjections.Visible = cbMultipleSampleInjections.Checked;
			
			sipTextBoxRemoteLogHost.Text = RennodexParameters.RemoteLogHost;
			sipTextBoxRemoteLogPort.Text = RennodexParameters.RemoteLogPort;

			cbNetworkStorage.Checked = RennodexParameters.UseNetworkStore;
			tbNetworkStorage.Text    = RennodexParameters.NetworkStore;
			// The share is stored as "\\host\share\" but shown without leading or trailing
			// backslashes. SetRennodexParameters wraps it again, so "\\srv\data\" shows as
			// "srv\data".
			tbNetworkStorage.Text    = tbNetworkStorage.Text.Trim("\\".ToCharArray());

			checkBoxSound.Checked = RennodexParameters.Sound;
			cbTrendReminder.Checked = RennodexParameters.TrendReminder;
			cbUseSIP.Checked = RennodexParameters.UseSIP;
			cbLockAnalysisPositions.Checked = RennodexParameters.LockAnalysisPositions;
			cbOutsideNormalIntervalIndicator.Checked = RennodexParameters.OutsideNormalIntervalIndicator;


			// BeginUpdate defers redrawing while the list is refilled. The finally block makes
			// sure EndUpdate runs even if reading the sorted locations throws.
			listBoxCatheterLocations.BeginUpdate();
			try
			{
				listBoxCatheterLocations.Items.Clear();
				foreach (string catheterLocation in formInitial.GetCatheterLocationsSorted())
					listBoxCatheterLocations.Items.Add(catheterLocation);
			}
			finally
			{
				listBoxCatheterLocations.EndUpdate();	
			}
			// Only a full populate rebuilds the catheter combo, so the selection read on the next
			// line reflects the rebuilt list.
			if(setComboBoxItems)
				FixComboBoxCatheters(true);
			// Shows the scaling values for the current analyte and catheter selection. Nothing
			// changes when either index is -1.
			PopulateScalingFields(this.GetAnalyteIndex(), comboBoxCatheters.SelectedIndex);

			// The index order here must match the switch in SetRennodexParameters. Both map unknown
			// values to index 1, three hours.
			switch (RennodexParameters.TimeScale)
			{
				case XIntervalEnum.hours2:
					cbTimeScale.SelectedIndex = 0;
					break;
				case XIntervalEnum.hours6:
					cbTimeScale.SelectedIndex = 1;
					break;
				case XIntervalEnum.hours12:
					cbTimeScale.SelectedIndex = 2;
					break;
				case XIntervalEnum.hours24:
					cbTimeScale.SelectedIndex = 3;
					break;
				case XIntervalEnum.hours48:
					cbTimeScale.SelectedIndex = 4;
					break;
				//Added in such case if new values are introduced to XIntervalEnum
				default:
					cbTimeScale.SelectedIndex = 1;
					break;
			}
			Sound.Silent = !checkBoxSound.Checked;
			// ClickFile keeps the stored name unchanged. Only the radios fall back to the menusel
			// choice for any name other than menupop.wav.
			ClickFile = RennodexParameters.ClickFile;
			switch (ClickFile)
			{
				case "menupop.wav":
					radioButtonSoundMenuSelSound.Checked = false;
					radioButtonSoundMenuPopSound.Checked = true;
					break;
				case "menusel.wav":
				default:
					radioButtonSoundMenuSelSound.Checked = true;
					radioButtonSoundMenuPopSound.Checked = false;
					break;
			}
			checkBoxShowBrightnessIcon.Checked = RennodexParameters.ShowBrightnessIcon;
			cbRunAtReagentChange.Checked = RennodexParameters.AutoControlRunAtReagentChange;
			cbRunAfterCalibration.Checked = RennodexParameters.AutoControlRunAfterCalibration;
			// The interval is shown in whole hours: days times 24 plus hours, so 1 day 6 hours
			// shows as 30 and minutes are dropped. SetRennodexParameters splits the hours back
			// into days and hours.
			udHours.Value = RennodexParameters._autoControlRunRegularlyInterval.Days * 24 + RennodexParameters._autoControlRunRegularlyInterval.Hours;
			// Same hour conversion. The save side rebuilds it with TimeSpan.FromHours, so whole
			// hours round-trip.
			udCalibrationinterval.Value = RennodexParameters.CalibrationInterval.Days * 24 + RennodexParameters.CalibrationInterval.Hours;
			cbUseVialID.Checked = RennodexParameters.UseVialID;
			labelIP.Text = "RENNODEX IP = " + MILEDEX.Common.MILEDEXListener.LocalIPAddress().ToString();
		}

		/// <summary>
		/// Negative indexes mean no selection and leave the fields untouched. Apart from the
		/// all-catheters entry, only a catheter index inside parameterCatheter's second dimension
		/// is shown.
		/// </summary>
		private void PopulateScalingFields(int analyteIndex, int catheterIndex)
		{
			if (analyteIndex < 0) return;
			if (catheterIndex < 0) return;
			if (analyteIndex < parameterAnalyte.GetLength(0))
			{
				// The check compares displayed text, so the all-catheters entry is recognised by
				// its localized string, not by its index. That entry goes to SetCommonValues
				// instead of a single cell.
				if (comboBoxCatheters.SelectedItem.ToString() == formInitial.LocRM.GetString("stringAllCatheters"))
				{
					SetCommonValues();
				}
				else if (catheterIndex < parameterCatheter.GetLength(1))
				{
					checkBoxUseNormalInterval.Checked = parameterCatheter[analyteIndex, catheterIndex].UseNormalInterval;
					sipNumericBoxNormalIntervalMax.Text = parameterCatheter[analyteIndex, catheterIndex].NormalIntervalMax.ToString();
					sipNumericBoxNormalIntervalMin.Text = parameterCatheter[analyteIndex, catheterIndex].NormalIntervalMin.ToString();
					sipNumericBoxYMax.Text = parameterCatheter[analyteIndex, catheterIndex].YScaleMax.ToString();
					sipNumericBoxYMin.Text = parameterCatheter[analyteIndex, catheterIndex].YScaleMin.ToString();
					checkboxAutomaticDecimals.Checked = parameterCatheter[analyteIndex, catheterIndex].AutomaticDecimals;
					// Decimals is used directly as the combo index, so stored values must be valid
					// indexes of the decimal-places list.
					cboxDecimalPlaces.SelectedIndex = parameterCatheter[analyteIndex, catheterIndex].Decimals;
				}
			}
		}

		/// <summary>
		/// Writes the visible scaling fields into one analyte and catheter cell. A numeric box
		/// whose value is not valid leaves the stored value untouched, so a half-typed entry does
		/// not overwrite a good one. Both dirty flags are set whenever the indexes are in range,
		/// even if nothing changed.
		/// </summary>
		private void RememberScalingFields(int analyteIndex, int catheterIndex)
		{
			if (analyteIndex < parameterAnalyte.GetLength(0) &&
				catheterIndex < parameterCatheter.GetLength(1))
			{
				parameterCatheter[analyteIndex, catheterIndex].UseNormalInterval = checkBoxUseNormalInterval.Checked;
				if (sipNumericBoxNormalIntervalMax.ValueIsValid)
					parameterCatheter[analyteIndex, catheterIndex].NormalIntervalMax = (double)sipNumericBoxNormalIntervalMax.Value;
				if (sipNumericBoxNormalIntervalMin.ValueIsValid)
					parameterCatheter[analyteIndex, catheterIndex].NormalIntervalMin = (double)sipNumericBoxNormalIntervalMin.Value;
				// With automatic decimals on, only the flag is stored and the previous Decimals
				// value is kept. Otherwise the selected item's text is parsed, so an item showing
				// 2 stores 2.
				if (checkboxAutomaticDecimals.Checked)
					parameterCatheter[analyteIndex, catheterIndex].AutomaticDecimals = true;
				else
				{
					parameterCatheter[analyteIndex, catheterIndex].AutomaticDecimals = false;
					if (cboxDecimalPlaces.SelectedItem != null)
						parameterCatheter[analyteIndex, catheterIndex].Decimals = Int32.Parse(cboxDecimalPlaces.SelectedItem.ToString());
				}
				if (sipNumericBoxYMax.ValueIsValid)
					parameterCatheter[analyteIndex, catheterIndex].YScaleMax = (double)sipNumericBoxYMax.Value;
				if (sipNumericBoxYMin.ValueIsValid)
					parameterCatheter[analyteIndex, catheterIndex].YScaleMin = (double)sipNumericBoxYMin.Value;
				isReturnDirty = true;
				MinMaxFieldsChanged = true;
			}
		}

		/// <summary>
		/// Applies the visible scaling fields to every catheter of one analyte. Invalid numeric
		/// boxes and an empty decimals selection leave each catheter's stored value as it was.
		/// </summary>
		private void RememberScalingFields(int analyteIndex)
		{
			if (analyteIndex < parameterAnalyte.GetLength(0))
			{
				for (int catheterIndex = 0; catheterIndex < parameterCatheter.GetLength(1); catheterIndex++)
				{
					// A mixed box (catheters differ) keeps each catheter's own setting.
					if (checkBoxUseNormalInterval.CheckState != CheckState.Indeterminate)
						parameterCatheter[analyteIndex, catheterIndex].UseNormalInterval = checkBoxUseNormalInterval.Checked;
					if (sipNumericBoxNormalIntervalMax.ValueIsValid)
						parameterCatheter[analyteIndex, catheterIndex].NormalIntervalMax = (double)sipNumericBoxNormalIntervalMax.Value;
					if (sipNumericBoxNormalIntervalMin.ValueIsValid)
						parameterCatheter[analyteIndex, catheterIndex].NormalIntervalMin = (double)sipNumericBoxNormalIntervalMin.Value;
					if (sipNumericBoxYMax.ValueIsValid)
						parameterCatheter[analyteIndex, catheterIndex].YScaleMax = (double)sipNumericBoxYMax.Value;
					// The last decimals entry is stored as -1 without parsing; any other selection
					// is parsed from its text. With five entries, for example, index 4 stores -1.
					if (cboxDecimalPlaces.SelectedItem != null)
						if (cboxDecimalPlaces.SelectedIndex == cboxDecimalPlaces.Items.Count - 1)
							parameterCatheter[analyteIndex, catheterIndex].Decimals = -1;
						else
							parameterCatheter[analyteIndex, catheterIndex].Decimals = Int32.Parse(cboxDecimalPlaces.SelectedItem.ToString());
					if (sipNumericBoxYMin.ValueIsValid)
						parameterCatheter[analyteIndex, catheterIndex].YScaleMin = (double)sipNumericBoxYMin.Value;
					isReturnDirty = true;
					MinMaxFieldsChanged = true;
				}
			}
		}

        /// <summary>
        /// Writes both values under HKEY_CURRENT_USER\System\Ident, storing the flag as a DWORD and
        /// the path as a string. Registry.SetValue creates the key if it is missing.
        /// </summary>
        private void SetNetworkStoreInRegistry(bool useNetworkStore, string networkStore)
        {
            Registry.SetValue("HKEY_CURRENT_USER\\System\\Ident", "UseNetworkStore", useNetworkStore, RegistryValueKind.DWord);
            Registry.SetValue("HKEY_CURRENT_USER\\System\\Ident", "NetworkStore",    networkStore,    RegistryValueKind.String);
        }

		private void SetRennodexParameters()
		{
			// The controller gets the order object and RennodexParameters keeps its name. The names
			// must match those PopulateFields tests, and Normal is the fallback.
			AnalysisOrder theAnalysisOrder;
			if (rbAnalysisOrderRandom.Checked)
			{
				theAnalysisOrder = new AnalysisOrder_Randomized();
				RennodexParameters.AnalysisOrder = "Random";
			}
			else if (rbAnalysisOrderTime.Checked)
			{
				theAnalysisOrder = new AnalysisOrder_Chronological();
				RennodexParameters.AnalysisOrder = "Time";
			}
			else
			{
				theAnalysisOrder = new AnalysisOrder_Normal();
				RennodexParameters.AnalysisOrder = "Normal";
			}
				
			formInitial.theIViewController.SetAnalysisOrder(theAnalysisOrder);

			// Runs before parameterCatheter is handed to RennodexParameters further down. Anything
			// it writes from the visible scaling fields is therefore part of the saved set.
			RememberScalingFieldsOnFocus(this, new System.EventArgs());

			// Index 1 is hours6. An index of -1 (nothing selected) or any index past 4 also stores
			// hours6.
			switch (cbTimeScale.SelectedIndex)
			{
				case 0:
					RennodexParameters.TimeScale = XIntervalEnum.hours2;
					break;
				case 1:
					RennodexParameters.TimeScale = XIntervalEnum.hours6;
					break;
				case 2:
					RennodexParameters.TimeScale = XIntervalEnum.hours12;
					break;
				case 3:
					RennodexParameters.TimeScale = XIntervalEnum.hours24;
					break;
				case 4:
					RennodexParameters.TimeScale = XIntervalEnum.hours48;
					break;
				default:
					RennodexParameters.TimeScale = XIntervalEnum.hours6;
					break;
			}
			RennodexParameters.PrintAsCSV = cboxAsCSV.Checked;
			// The graph form and its print form may not exist yet. When they do, the new time
			// scale and CSV choice are applied to them at once.
			if (formInitial != null && formInitial.formGraphs != null)
			{
				formInitial.formGraphs.SetTimeScale(RennodexParameters.TimeScale);
				if (formInitial.formGraphs.formPrint != null)
					formInitial.formGraphs.formPrint.cbAsCSVFile.Checked = RennodexParameters.PrintAsCSV;
			}
			RennodexParameters.AutomaticPrintOut = checkBoxSoundAutomaticPrintOut.Checked;

			// Unless both an hour and a minute are selected, the previous DailyPrintTime is kept;
			// otherwise the time is rebuilt from zero.
			if ((comboBoxSoundDailyPrintTimeHour.SelectedIndex >= 0) && (comboBoxSoundDailyPrintTimeMinute.SelectedIndex >= 0))
			{
				RennodexParameters.DailyPrintTime = TimeSpan.FromTicks(0);
				
				// In 24-hour mode the hour comes from the item text. In 12-hour mode it comes from
				// the index, plus 12 for PM: index 3 with PM gives 15 hours, and index 0 with AM
				// gives 0.
				if (FormInitial.theAMstring == "")
					RennodexParameters.DailyPrintTime = RennodexParameters.DailyPrintTime.Add(TimeSpan.FromHours(Int32.Parse(comboBoxSoundDailyPrintTimeHour.SelectedItem.ToString())));
				else 
				{
					
					if (rbAM.Checked)
						RennodexParameters.DailyPrintTime = RennodexParameters.DailyPrintTime.Add(TimeSpan.FromHours(comboBoxSoundDailyPrintTimeHour.SelectedIndex));
					else
						RennodexParameters.DailyPrintTime = RennodexParameters.DailyPrintTime.Add(TimeSpan.FromHours(comboBoxSoundDailyPrintTimeHour.SelectedIndex+12));
				}

				RennodexParameters.DailyPrintTime = RennodexParameters.DailyPrintTime.Add(TimeSpan.FromMinutes(Int32.Parse(comboBoxSoundDailyPrintTimeMinute.SelectedItem.ToString())));
			
			}

			// The change flags compare the old stored values with the controls, so they must be
			// computed before the assignments below overwrite them. RemoteHostChanged is
			// recomputed on each save, while RemoteProtocolChanged below is only ever set to true
			// here.
			RemoteHostChanged = RennodexParameters.SendDataToHost != checkBoxSendData.Checked ||
								RennodexParameters.RemoteDataHost != sipTextBoxRemoteDataHost.Text ||
								RennodexParameters.RemoteDataPort != sipTextBoxRemoteDataPort.Text;

			RennodexParameters.SendDataToHost = checkBoxSendData.Checked;
			RennodexParameters.RemoteDataHost = sipTextBoxRemoteDataHost.Text;
			RennodexParameters.RemoteDataPort = sipTextBoxRemoteDataPort.Text;
			// If none of the three protocol radios is checked, Protocol and RemoteProtocolChanged
			// stay as they were.
			if (rbMiledexExt.Checked)
			{
				if (RennodexParameters.Protocol != ExportProtocolEnum.MILEDEX_EXT)
					RemoteProtocolChanged = true;
				RennodexParameters.Protocol = ExportProtocolEnum.MILEDEX_EXT;
			}
			else if (rbASTM.Checked)
			{
				if (RennodexParameters.Protocol != ExportProtocolEnum.ASTM)
					RemoteProtocolChanged = true;
				RennodexParameters.Protocol = ExportProtocolEnum.ASTM;
			}
			else if (rbXML.Checked)
			{
				if (RennodexParameters.Protocol != ExportProtocolEnum.XML)
					RemoteProtocolChanged = true;
				RennodexParameters.Protocol = ExportProtocolEnum.XML;
			}
			RemoteLogChanged = RennodexParameters.SendLogToHost != checkBoxSendLog.Checked ||
							   RennodexParameters.RemoteLogHost != sipTextBoxRemoteLogHost.Text ||
							   RennodexParameters.RemoteLogPort != sipTextBoxRemoteLogPort.Text;
			RennodexParameters.SendLogToHost = checkBoxSendLog.Checked;
			RennodexParameters.RemoteLogHost = sipTextBoxRemoteLogHost.Text;
			RennodexParameters.RemoteLogPort = sipTextBoxRemoteLogPort.Text;
			RennodexParameters.MicrovialType = MicrovialType();
			RennodexParameters.UseCassetteCode = formInitial.formCassetteCode.UseCassetteCode;

			RennodexParameters.UseNetworkStore = cbNetworkStorage.Checked;
			// Trimmed again before wrapping, so backslashes the user typed at either end are not
			// doubled.
			tbNetworkStorage.Text           = tbNetworkStorage.Text.Trim("\\".ToCharArray());
			// The wrapped path is stored even when network storage is off (an empty one stays empty).
			// Only the branch below decides whether it is passed on.
			RennodexParameters.NetworkStore    = tbNetworkStorage.Text == "" ? "" : @"\\" + tbNetworkStorage.Text + @"\";

			// The view controller and the registry get matching values: the wrapped path and true
			// when network storage is on, or an empty string and false when it is off.
			if (RennodexParameters.UseNetworkStore)
			{
				formInitial.theIViewController.SetRemovableMediaRoot(RennodexParameters.NetworkStore);
                SetNetworkStoreInRegistry(true, RennodexParameters.NetworkStore);
			}
			else
			{
				formInitial.theIViewController.SetRemovableMediaRoot("");
                SetNetworkStoreInRegistry(false, "");
            }
	
			RennodexParameters.Sound = checkBoxSound.Checked;
			RennodexParameters.TrendReminder = cbTrendReminder.Checked;
			// When the SIP checkbox is hidden, true is stored whatever its checked state.
			if (cbUseSIP.Visible)
				RennodexParameters.UseSIP = cbUseSIP.Checked;
			else
				RennodexParameters.UseSIP = true;
			RennodexParameters.LockAnalysisPositions = cbLockAnalysisPositions.Checked;
			RennodexParameters.OutsideNormalIntervalIndicator = cbOutsideNormalIntervalIndicator.Checked;
			// Arrays are reference types, so RennodexParameters now shares the form's arrays, and
			// later edits to them show through.
			RennodexParameters.parameterCatheter = parameterCatheter;
			RennodexParameters.parameterAnalyte = parameterAnalyte;
			RennodexParameters.ClickFile = Sound.ClickFile;

			List<String> theAnalyteCodes = new List<String>();
			List<String> theUnits = new List<String>();
			List<Double> theConvFactors = new List<Double>();
			double theConversion = 1.0;
			// Builds three parallel lists with one entry per analyte, in combo order: the storage
			// code, its display unit and the storage-to-presentation factor. Each StorageName must
			// appear in Analytes.Name, because its position there indexes parameterAnalyte.
			for (int idx=0; idx < this.comboBoxAnalytes.Items.Count; idx++)
			{
				String theAnalyteCode = ((AnalyteListItem)this.comboBoxAnalytes.Items[idx]).StorageName;
				String theUnit = parameterAnalyte[Array.IndexOf(MILEDEX.Common.GUI.Analytes.Name, theAnalyteCode)].Unit;
				// reload is false, so the unit is set without reloading for each analyte. The
				// series are reloaded once after the loop.
				SetDisplayUnitForAnalyte(theAnalyteCode, theUnit, false);
				
				theAnalyteCodes.Add(theAnalyteCode);
				theUnits.Add(theUnit);
				
				Analyte theAnalyte = Analyte.GetAnalyteFromCode(theAnalyteCode);
				// An analyte code with no Analyte object gets the factor 1.0, so its values pass
				// through unchanged.
				if (theAnalyte == null)
					theConversion = 1.0;
				else
					theConversion = Unit.Convert(theAnalyte.StorageUnit, theAnalyte.PresentationUnit, theAnalyte);

				theConvFactors.Add(theConversion);
			}
			CLIA.SetUnits(theAnalyteCodes, theUnits, theConvFactors);

			formInitial.theIViewController.ReloadSeriesFromDB();
			formInitial.theIViewController.ReloadEventSeriesFromDB();

			RennodexParameters.UseVialID = cbUseVialID.Checked;
			// Integer division and remainder split the hour count, so 30 gives 1 day and 6 hours.
			RennodexParameters.AutoControlRunRegularlyInterval = new TimeSpan((int)udHours.Value/24, (int)udHours.Value%24, 0, 0);
			RennodexParameters.AutoControlRunAtReagentChange = cbRunAtReagentChange.Checked;
			RennodexParameters.AutoControlRunAfterCalibration = cbRunAfterCalibration.Checked;
			RennodexParameters.ShowBrightnessIcon = this.checkBoxShowBrightnessIcon.Checked;
			formInitial.formStatus.ShowBrightnessIcon(this.checkBoxShowBrightnessIcon.Checked);
			RennodexParameters.CalibrationInterval = TimeSpan.FromHours((double)udCalibrationinterval.Value);
		}

		/// <summary>
		/// Acts only when the static CLIA flag is Yes and the code is exactly Glucose. Any unit
		/// other than exactly mg/dL selects gummol_L, and the event is sent on every such call,
		/// whether or not the unit changed.
		/// </summary>
		public static void UpdateGlucoseUnitForCLIA(string analyteCode, string newUnit)
		{
			//Check if 'Glucose'
			if ((FormInitial.CLIAIsActiveStatic == CLIAIsActive.Yes) && analyteCode.Equals("Glucose"))
			{
				//Check if mg/dL
				if (newUnit == "mg/dL")
					CLIA.GlucoseUnit = GlucoseUnitEnum.mg_per_dL;
				else	//Default mmol/l
					CLIA.GlucoseUnit = GlucoseUnitEnum.gummol_L;

				//Send rotorstart event to AlleLia
				CLIA.SendAlleLiaEvent(12);
			}
		}
		/// <summary>
		/// The unit goes to the view controller first. The CLIA update needs both this form's CLIA
		/// flag and the static flag checked in UpdateGlucoseUnitForCLIA to be Yes.
		/// </summary>
		private void SetDisplayUnitForAnalyte(string analyteCode, string newUnit, bool reload)
		{
			formInitial.theIViewController.SetDisplayUnitForAnalyte(analyteCode, newUnit, reload);
			if (formInitial.CLIAIsActive == CLIAIsActive.Yes)
				UpdateGlucoseUnitForCLIA(analyteCode, newUnit);
		}
		#endregion
		#endregion

		#region Load settings and check boxes
		/// <summary>
		/// Reads a settings file into RennodexParameters and refills the form from it.
		/// returnMessage names the last stage reached, and any exception in the main try block is
		/// shown with it in a dialog instead of propagating.
		/// </summary>
		private void coloredButtonLoadSettings_Click(object sender, System.EventArgs e)
		{
			// loads XML file and sets these values to the form
			string returnMessage = "";
			// Reagent positions come from the storage root first, then from C:\PELNOVIK. Failures of
			// both are ignored, and the step is skipped on the simulator.
			XMLSource theXMLSource = formInitial.GetDataSource(PATIENT_DATA_DEVICE);

			// The storage root is derived from the patient-data source and used only for the
			// reagent positions.
			string theStoragePathRoot = FormInitial.GetStoragePathRoot(theXMLSource);
            if(formInitial.theIViewController.GetUsageFilter() != UsageFilter.reSimulator)
            {
				try
                {
					DefaultReagentPositions.ReadXML(theStoragePathRoot);
				}
				catch
                {
					try
                    {
						DefaultReagentPositions.ReadXML(@"C:\PELNOVIK");
					}
					catch
                    {
					}
				}
			}

            // The finally block resets the wait cursor on both success and error.
            Cursor.Current = Cursors.WaitCursor;
			try
			{
				returnMessage = " Before ReadXML";
				bool catheterAdded;
				if (panelLanguages.Visible)
				{
					// Each language radio reads from its own subfolder of selectedSubDir. If none
					// of the listed radios is checked, nothing is read here and catheterAdded is
					// false.
					if (radioButtonDEAT.Checked)
						catheterAdded = RennodexParameters.ReadXML(selectedSubDir + @"/DE-AT", theXMLSource);
					else if (radioButtonDELU.Checked)
						catheterAdded = RennodexParameters.ReadXML(selectedSubDir + @"/DE-LU", theXMLSource);
					else if (radioButtonSV.Checked)
						catheterAdded = RennodexParameters.ReadXML(selectedSubDir + @"/SV", theXMLSource);
					else if (radioButtonDE.Checked)
						catheterAdded = RennodexParameters.ReadXML(selectedSubDir + @"/DE", theXMLSource);
					else if (radioButtonDK.Checked)
						catheterAdded = RennodexParameters.ReadXML(selectedSubDir + @"/DK", theXMLSource);
					else if (radioButtonIT.Checked)
						catheterAdded = RennodexParameters.ReadXML(selectedSubDir + @"/IT", theXMLSource);
					else if (radioButtonFR.Checked)
						catheterAdded = RennodexParameters.ReadXML(selectedSubDir + @"/FR", theXMLSource);
					else if (radioButtonNL.Checked)
						catheterAdded = RennodexParameters.ReadXML(selectedSubDir + @"/NL", theXMLSource);
					else if (radioButtonES.Checked)
						catheterAdded = RennodexParameters.ReadXML(selectedSubDir + @"/ES", theXMLSource);
					else
						catheterAdded = false;
					// EN is tested after the chain, so when it is checked, its read result
					// replaces whatever the chain produced.
					if (radioButtonEN.Checked)
						catheterAdded = RennodexParameters.ReadXML(selectedSubDir + @"/EN", theXMLSource);
				}
				else	//if languages panel is not visible
					catheterAdded = RennodexParameters.ReadXML(theXMLSource);
				// catheterAddedOrDeleted is only raised here and never cleared, so an earlier
				// change stays recorded.
				if (catheterAdded)
					catheterAddedOrDeleted = true;

				isReturnDirty = true;
				returnMessage = "After ReadXML";
				// The form takes the array just read, so the repopulate below shows the file's
				// scaling values.
				parameterCatheter = RennodexParameters.parameterCatheter;
				returnMessage = "After parameterCatheter";

				// Repopulates with the combo rebuilt and from file values only. A failure inside
				// this call is still reported as After parameterCatheter.
				PopulateFields(true, true);
			}
			catch
			{
				Common.FormYesNo.ShowDialog("Error at {0}", returnMessage);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// The log host panel is visible only while log sending is on. Turning it on also focuses
		/// the host box with its text selected, so typing replaces it.
		/// </summary>
		private void checkBoxSendLog_CheckStateChanged(object sender, System.EventArgs e)
		{
			panelRemoteLogHost.Visible = checkBoxSendLog.Checked;
			if (checkBoxSendLog.Checked)
			{
				sipTextBoxRemoteLogHost.Focus();
				sipTextBoxRemoteLogHost.SelectAll();
			}
			isReturnDirty = true;
		}

		/// <summary>
		/// Toggling sound takes effect immediately and enables or disables the sound choice panel.
		/// </summary>
		private void checkBoxSound_CheckStateChanged(object sender, System.EventArgs e)
		{
			Sound.Silent = !checkBoxSound.Checked;
            transparentPanelSoundChoices.Enabled = checkBoxSound.Checked;
			isReturnDirty = true;
		}
		#endregion

		#region Combobox fixing (separate Region)
		/// <summary>
		/// This overload passes false; PopulateFields passes true when it rebuilds the combo.
		/// </summary>
		public void FixComboBoxCatheters()
		{
			FixComboBoxCatheters(false);
		}
		#endregion
	}
}
