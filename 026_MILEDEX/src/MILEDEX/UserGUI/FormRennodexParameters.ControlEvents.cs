/*
 * Handlers for the Rennodex parameters form: they keep the on-screen settings consistent, set
 * isReturnDirty when a value changes, and push a few settings (brightness, status icon, network
 * reconnect) straight to the device or to RennodexParameters. The Y-scale and normal-interval
 * boxes are guarded in three layers: Validating blocks leaving an inverted range, LostFocus/Leave
 * repairs it with FixYScale or FixIntervalMaxMin, and SetAttributeForSipNumericBox colours the
 * pair and returns focus while StopClose objects. When UseSIP is on, focusing an edit box calls
 * SIPFocusProcessing, which copies that section's labels and values into formInitial.formSIP and
 * moves editing there. The "Set data 2 view" methods read the analyte and catheter combo
 * selections and write scale, interval and decimal settings into
 * RennodexParameters.parameterCatheter.
 */
using VialTypeEnum = MILEDEX.ViewLibrary.Enumerations.VialTypeEnum;
using MILEDEX.Common.GUI;
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using MILEDEX.ViewLibrary;
using MILEDEX.ViewLibrary.Enumerations;
using MILEDEX.WinCEControls;

namespace MILEDEX.UserGUI
{
	public partial class FormRennodexParameters : MILEDEX.WinCEControls.FormWithTryAction, IForscusForms
	{
		#region private methods

		/// <summary>
		/// Reloads the check box from the stored setting each time the form gets focus, so the box
		/// shows RennodexParameters.ShowBrightnessIcon again.
		/// </summary>
		private void FormRennodexParameters_GotFocus(object sender, System.EventArgs e)
		{
			checkBoxShowBrightnessIcon.Checked = RennodexParameters.ShowBrightnessIcon;
		}

		private void listBoxAnalytes_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		
			// SelectedIndex is -1 when nothing is selected, and then the unit combo is left as it
			// is.
			if (listBoxAnalytes.SelectedIndex >= 0)
			{
				// Ratio analytes (storage names LPRatio and LGRatio) get no unit selector.
				comboBoxSoundUnit.Visible = ((listBoxAnalytes.SelectedItem as AnalyteListItem).StorageName!="LPRatio" &&
					(listBoxAnalytes.SelectedItem as AnalyteListItem).StorageName!="LGRatio");
				comboBoxSoundUnit.Silent = true;
				string theAnalyteUnit = ((AnalyteListItem)listBoxAnalytes.SelectedItem).Unit;
				bool foundUnit = false;
				// Picks the first unit item whose Unit string equals the analyte's unit exactly.
				// If no item matches, the selection is cleared to -1 instead of keeping the
				// previous analyte's unit.
				for(int i = 0; i < comboBoxSoundUnit.Items.Count; i++)
				{
					if((comboBoxSoundUnit.Items[i] as UnitListItem).Unit.Equals(theAnalyteUnit))
					{
						comboBoxSoundUnit.SelectedIndex = i;
						foundUnit = true;
						break;
					}
				}
				if(!foundUnit)
					comboBoxSoundUnit.SelectedIndex = (-1);
			}
		}

		private void radioButtonSoundMenuSelSound_CheckedChanged(object sender, System.EventArgs e)
		{
		
			// CheckedChanged fires on both the button being unchecked and the one being checked,
			// so only the newly checked button sets the click file, plays it and marks the form
			// dirty.
			if (radioButtonSoundMenuSelSound.Checked)
			{
				Sound.ClickFile = "menusel.wav";
				Sound.PlayClick();
				isReturnDirty = true;
			}
		}

		private void radioButtonSoundMenuPopSound_CheckedChanged(object sender, System.EventArgs e)
		{
		
			if (radioButtonSoundMenuPopSound.Checked)
			{
				Sound.ClickFile = "menupop.wav";
				Sound.PlayClick();
				isReturnDirty = true;
			}
		}

		private void FormRennodexParameters_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Clicking the form background moves focus to the Return button, which takes focus out
			// of any edit box on the form.
			coloredButtonReturn.Focus();
		}

		private void checkBoxUseNormalInterval_Click(object sender, System.EventArgs e)
		{
		
			// Sets where the input moves after Y max: to the normal-interval max while that
			// interval is in use, otherwise back to Y min.
			if (checkBoxUseNormalInterval.Checked)
				sipNumericBoxYMax.NextControl = sipNumericBoxNormalIntervalMax;
			else
				sipNumericBoxYMax.NextControl = sipNumericBoxYMin;
		}

		private void sipNumericBoxYMin_Validating(object sender, CancelEventArgs e)
		{
			// Cancelling keeps focus in the box while Y min is not strictly below Y max. Equal
			// values also cancel, e.g. min 5 and max 5.
			e.Cancel = (sipNumericBoxYMin.Value >= sipNumericBoxYMax.Value);
		}

		private void sipNumericBoxYMax_Validating(object sender, CancelEventArgs e)
		{
			e.Cancel = (sipNumericBoxYMin.Value >= sipNumericBoxYMax.Value);
		}

		/// <summary>
		/// Highlights the two boxes of a min/max pair when StopClose(snb, true) is true: both turn
		/// yellow, and snb gets focus, its text selected and a click sound. Otherwise both go back
		/// to white. Null arguments do nothing.
		/// </summary>
		private void SetAttributeForSipNumericBox(SIPNumericBox snb,SIPNumericBox snb2)
		{
			if (snb == null || snb2 == null)
				return;

			// settingAttribute blocks re-entry. Calling snb.Focus() can make another box lose
			// focus and call back in here before the first call finishes.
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

		private void FixYScale()
		{
			// Repairs an inverted or empty Y range. Min is reset to 0 first, and max becomes 1
			// only if it is still not above 0. For example, max 5 and min 8 give min 0 with max
			// kept at 5, while max -3 and min 2 give min 0 and max 1.
			if (sipNumericBoxYMax.Value <= sipNumericBoxYMin.Value)
			{
				sipNumericBoxYMin.Value=0;
				if( sipNumericBoxYMax.Value <= sipNumericBoxYMin.Value )
					sipNumericBoxYMax.Value=1;
			}
		}

		private void sipNumericBoxYMin_LostFocus(object sender, System.EventArgs e)
		{
			// The range is repaired before the highlight check, so StopClose sees the corrected
			// values.
			FixYScale();
			SetAttributeForSipNumericBox(sipNumericBoxYMin, sipNumericBoxYMax);
		}

		private void sipNumericBoxYMax_LostFocus(object sender, System.EventArgs e)
		{
			FixYScale();
			SetAttributeForSipNumericBox(sipNumericBoxYMax, sipNumericBoxYMin);
		}

		private void FixIntervalMaxMin()
		{
			// Only the minimum is moved: min 7 with max 5 becomes min 5, and equal values are
			// allowed.
			if (sipNumericBoxNormalIntervalMin.Value > sipNumericBoxNormalIntervalMax.Value)
				sipNumericBoxNormalIntervalMin.Value = sipNumericBoxNormalIntervalMax.Value;
		}

		private void sipNumericBoxNormalIntervalMax_LostFocus(object sender, System.EventArgs e)
		{
			FixIntervalMaxMin();
			SetAttributeForSipNumericBox(sipNumericBoxNormalIntervalMax, sipNumericBoxNormalIntervalMin);
		}

		private void sipNumericBoxNormalIntervalMin_LostFocus(object sender, System.EventArgs e)
		{
			FixIntervalMaxMin();
			SetAttributeForSipNumericBox(sipNumericBoxNormalIntervalMin, sipNumericBoxNormalIntervalMax);
		}

		private void comboBoxApplications_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The languages panel is looked up under "RennodexApplicationsSettings/" plus the
			// selected application's text. With no selection the panel is hidden and loading is
			// disabled.
			if (comboBoxApplications.SelectedIndex > -1)
			{
				XMLSource PatientDataDevice = formInitial.GetDataSource(PATIENT_DATA_DEVICE);
				ShowHidePanelLanguages(PatientDataDevice, "RennodexApplicationsSettings/" + comboBoxApplications.SelectedItem.ToString());
			}
			else
			{
				panelLanguages.Visible = false;
				coloredButtonLoadSettings.Enabled = false;
			}
		}

		private void viMicrovial_MyClick(object sender, EventArgs e)
		{
			isReturnDirty = true;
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
			// The count box is shown only when multiple injections are chosen. While shown, the
			// value is raised to at least 2; when hidden, it is reset to 1.
			udMultipleSampleInjections.Visible = cbMultipleSampleInjections.Checked;
			if (udMultipleSampleInjections.Visible && udMultipleSampleInjections.Value < 2)
				udMultipleSampleInjections.Value = 2;
			if (!udMultipleSampleInjections.Visible)
				udMultipleSampleInjections.Value = 1;
		}
		private void btnRunAutoControlNow_Click(object sender, EventArgs e)
		{
			formInitial.theIViewController.RunAutoControlsNow();
		}

		private void cbTrendReminder_CheckStateChanged(object sender, System.EventArgs e)
		{
			// Sets the dirty flag only when the box differs from the stored value. Turning it back
			// to the stored value does not clear the flag, because nothing here resets
			// isReturnDirty.
			if (cbTrendReminder.Checked != RennodexParameters.TrendReminder)
			{
				isReturnDirty = true;
			}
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

		private void cbOutsideNormalIntervalIndicator_CheckStateChanged(object sender, System.EventArgs e)
		{
			if (cbOutsideNormalIntervalIndicator.Checked != RennodexParameters.OutsideNormalIntervalIndicator)
			{
				isReturnDirty = true;
			}
		}
		
		private void cbTimeScale_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Combo positions 0 to 4 map, in order, to the 2, 6, 12, 24 and 48 hour scales. The
			// form is dirty when the selected position is not the one for the stored scale. For
			// example, stored hours12 with index 3 selected sets the flag. A stored value outside
			// these five cases leaves the flag unchanged.
			switch (RennodexParameters.TimeScale)
			{
				case XIntervalEnum.hours2:
					if (cbTimeScale.SelectedIndex != 0)
						isReturnDirty = true;
					break;
				case XIntervalEnum.hours6:
					if (cbTimeScale.SelectedIndex != 1)
						isReturnDirty = true;
					break;
				case XIntervalEnum.hours12:
					if (cbTimeScale.SelectedIndex != 2)
						isReturnDirty = true;
					break;
				case XIntervalEnum.hours24:
					if (cbTimeScale.SelectedIndex != 3)
						isReturnDirty = true;
					break;
				case XIntervalEnum.hours48:
					if (cbTimeScale.SelectedIndex != 4)
						isReturnDirty = true;
					break;
			}
		}

		private void udMultipleSampleInjections_LostFocus(object sender, System.EventArgs e)
		{
			// Clamps the typed count into [Minimum, Maximum]. The bounds are cast to double before
			// they are assigned to Value.
			if (udMultipleSampleInjections.Value > udMultipleSampleInjections.Maximum)
				udMultipleSampleInjections.Value = (double)udMultipleSampleInjections.Maximum;
			if (udMultipleSampleInjections.Value < udMultipleSampleInjections.Minimum)
				udMultipleSampleInjections.Value = (double)udMultipleSampleInjections.Minimum;

		}

		private void sipTextBoxEdit_TextChanged(object sender, EventArgs e)
		{
		}

		private void cbUseSIP_CheckStateChanged(object sender, System.EventArgs e)
		{
			if (cbUseSIP.Checked != RennodexParameters.UseSIP)
			{
				isReturnDirty = true;
			}
		}

		private void transparentPanel2_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            coloredButtonPrint.Focus();
		}

        private void transparentPanel5_MouseDown(object sender, MouseEventArgs e)
        {
            coloredButtonAdd.Focus();
        }

		private void transparentPanel16_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			checkBoxSendData.Focus();
		}

		private void panelNormalInterval_GotFocus(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Moves editing to the on-screen keyboard form when UseSIP is on; otherwise the local box
		/// is edited in place. Each region handles one group of senders. It copies the group's
		/// captions, values, limits and visibility into formSIP, records the group in
		/// formInitial.SIPfor, and brings that panel, the function label and the OK/Cancel buttons
		/// to the front. It then focuses the formSIP control that mirrors the sender and selects
		/// its text.
		/// </summary>
		private void SIPFocusProcessing(object sender)
		{
			if (!RennodexParameters.UseSIP) return;

			// Focus leaves the box that raised GotFocus, so this form's box does not stay the
			// active input while formSIP is open.
			coloredButtonReturn.Focus();

			#region Scaling

			if (sender == sipNumericBoxYMax || sender == sipNumericBoxYMin || sender == sipNumericBoxNormalIntervalMax || sender == sipNumericBoxNormalIntervalMin)
			{
				// The scaling group shows formSIP directly with Show(), while the catheter and
				// network groups go through formInitial.ShowSIP().
				formInitial.SIPfor = SIPforEnum.Scaling;

				formInitial.formSIP.Show();

				formInitial.formSIP.lblYAxisScale.Text = labelYAxisScale.Text;
				// The header indexes comboBoxAnalytes and comboBoxCatheters by their
				// SelectedIndex, so both need a selection here. An index of -1 makes the Items
				// lookup throw.
				formInitial.formSIP.SetHeader(formInitial.formSIP.lblYAxisScale.Text,comboBoxAnalytes.Items[comboBoxAnalytes.SelectedIndex].ToString(),comboBoxCatheters.Items[comboBoxCatheters.SelectedIndex].ToString());

				formInitial.formSIP.labelYMax.Text = labelYMax.Text;
				formInitial.formSIP.labelYMin.Text = labelYMin.Text;

				formInitial.formSIP.sipNumericBoxYMax.Text = sipNumericBoxYMax.Text;
				formInitial.formSIP.sipNumericBoxYMin.Text = sipNumericBoxYMin.Text;
				formInitial.formSIP.labelYMaxUnit.Visible = labelYMaxUnit.Visible;
				formInitial.formSIP.labelYMinUnit.Visible = labelYMinUnit.Visible;
				formInitial.formSIP.labelYMaxUnit.Text = labelYMaxUnit.Text;
				formInitial.formSIP.labelYMinUnit.Text = labelYMinUnit.Text;

				formInitial.formSIP.checkBoxUseNormalInterval.Text = checkBoxUseNormalInterval.Text;
				// The SIP check box is assigned only when its state differs from this form's.
				if (formInitial.formSIP.checkBoxUseNormalInterval.Checked != checkBoxUseNormalInterval.Checked)
				{
					formInitial.formSIP.checkBoxUseNormalInterval.Checked = checkBoxUseNormalInterval.Checked;
                }

				formInitial.formSIP.labelNormalIntervalMax.Text = labelNormalIntervalMax.Text;
				formInitial.formSIP.labelNormalIntervalMin.Text = labelNormalIntervalMin.Text;
				formInitial.formSIP.panelNormalInterval.Visible = panelNormalInterval.Visible;
				formInitial.formSIP.sipNumericBoxNormalIntervalMax.Text = sipNumericBoxNormalIntervalMax.Text;
				formInitial.formSIP.sipNumericBoxNormalIntervalMin.Text = sipNumericBoxNormalIntervalMin.Text;

				// lbFunc takes its caption from tab page 0 for scaling. The catheter group uses
				// tab page 2 and the network group tab page 5.
				formInitial.formSIP.lbFunc.Text = tabControl1.TabPages[0].Text;
				formInitial.formSIP.lbFunc.Visible = true;

				formInitial.formSIP.pnScaling.BringToFront();
				formInitial.formSIP.lbFunc.BringToFront();
				formInitial.formSIP.btOK.BringToFront();
				formInitial.formSIP.btCancel.BringToFront();

				if (sender == sipNumericBoxYMax) 
				{
					formInitial.formSIP.sipNumericBoxYMax.Focus();
					formInitial.formSIP.sipNumericBoxYMax.SelectAll();
				}
				if (sender == sipNumericBoxYMin)
				{
					formInitial.formSIP.sipNumericBoxYMin.Focus();
					formInitial.formSIP.sipNumericBoxYMin.SelectAll();
				}
				if (sender == sipNumericBoxNormalIntervalMax)
				{
					formInitial.formSIP.sipNumericBoxNormalIntervalMax.Focus();
					formInitial.formSIP.sipNumericBoxNormalIntervalMax.SelectAll();
				}
				if (sender == sipNumericBoxNormalIntervalMin)
				{
					formInitial.formSIP.sipNumericBoxNormalIntervalMin.Focus();
					formInitial.formSIP.sipNumericBoxNormalIntervalMin.SelectAll();
				}
			}

			#endregion

			#region Catheter name

			if (sender == sipTextBoxEdit)
			{				
				formInitial.SIPfor = SIPforEnum.Catheter;
				formInitial.formSIP.sipTextBoxEdit.Text = sipTextBoxEdit.Text;
				formInitial.formSIP.lbFunc.Text = tabControl1.TabPages[2].Text;
				formInitial.formSIP.lbFunc.Visible = true;
				formInitial.formSIP.lbCathName.Visible = false;
				formInitial.formSIP.pnCatheter.BringToFront();
				formInitial.formSIP.lbFunc.BringToFront();
				formInitial.formSIP.btOK.BringToFront();
				formInitial.formSIP.btCancel.BringToFront();
				formInitial.ShowSIP();
				formInitial.formSIP.sipTextBoxEdit.Focus();
				formInitial.formSIP.sipTextBoxEdit.SelectAll();
			}
			#endregion

			#region Network parameters

			if ((sender == sipTextBoxRemoteDataHost) || (sender == sipTextBoxRemoteDataPort) || (sender == sipTextBoxRemoteLogHost) || (sender == sipTextBoxRemoteLogPort) || (sender == tbNetworkStorage))
			{
				formInitial.SIPfor = SIPforEnum.Network;
				formInitial.formSIP.checkBoxSendData.Text = checkBoxSendData.Text;
				formInitial.formSIP.label1.Text = label1.Text;
				formInitial.formSIP.label5.Text = label5.Text;
				formInitial.formSIP.sipTextBoxRemoteDataHost.Text = sipTextBoxRemoteDataHost.Text;
				formInitial.formSIP.sipTextBoxRemoteDataPort.Text = sipTextBoxRemoteDataPort.Text;
				// The port limits are copied along with the text, so the SIP boxes use the same
				// Minimum and Maximum.
				formInitial.formSIP.sipTextBoxRemoteDataPort.Minimum = sipTextBoxRemoteDataPort.Minimum;
				formInitial.formSIP.sipTextBoxRemoteDataPort.Maximum = sipTextBoxRemoteDataPort.Maximum;
				formInitial.formSIP.checkBoxSendLog.Text = checkBoxSendLog.Text;
				formInitial.formSIP.sipTextBoxRemoteLogHost.Text = sipTextBoxRemoteLogHost.Text;
				formInitial.formSIP.sipTextBoxRemoteLogPort.Text = sipTextBoxRemoteLogPort.Text;
				formInitial.formSIP.sipTextBoxRemoteLogPort.Minimum = sipTextBoxRemoteLogPort.Minimum;
				formInitial.formSIP.sipTextBoxRemoteLogPort.Maximum = sipTextBoxRemoteLogPort.Maximum;
				formInitial.formSIP.tbNetworkStoreSIP.Text = tbNetworkStorage.Text;
				formInitial.formSIP.cbNetworkStoreSIP.Text = cbNetworkStorage.Text;
				formInitial.formSIP.cbNetworkStoreSIP.Checked = cbNetworkStorage.Checked;
				formInitial.formSIP.checkBoxSendData.Checked = checkBoxSendData.Checked;
				formInitial.formSIP.panelRemoteDataHost.Enabled = panelRemoteDataHost.Enabled;
				formInitial.formSIP.checkBoxSendLog.Checked = checkBoxSendLog.Checked;
				formInitial.formSIP.panelRemoteLogHost.Visible = panelRemoteLogHost.Visible;
				formInitial.formSIP.lbFunc.Text = tabControl1.TabPages[5].Text;
				formInitial.formSIP.lbFunc.Visible = true;

				formInitial.formSIP.pnNetwork.BringToFront();
				formInitial.formSIP.lbFunc.BringToFront();
				formInitial.formSIP.btOK.BringToFront();
				formInitial.formSIP.btCancel.BringToFront();
				formInitial.ShowSIP();

				if (sender == sipTextBoxRemoteDataHost)
				{
					formInitial.formSIP.sipTextBoxRemoteDataHost.Focus();
					formInitial.formSIP.sipTextBoxRemoteDataHost.SelectAll();
				}
				if (sender == sipTextBoxRemoteDataPort)
				{
					formInitial.formSIP.sipTextBoxRemoteDataPort.Focus();
					formInitial.formSIP.sipTextBoxRemoteDataPort.SelectAll();
				}
				if (sender == sipTextBoxRemoteLogHost)
				{
					formInitial.formSIP.sipTextBoxRemoteLogHost.Focus();
					formInitial.formSIP.sipTextBoxRemoteLogHost.SelectAll();
				}
				if (sender == sipTextBoxRemoteLogPort)
				{
					formInitial.formSIP.sipTextBoxRemoteLogPort.Focus();
					formInitial.formSIP.sipTextBoxRemoteLogPort.SelectAll();
				}
				// tbNetworkStorage is matched with Equals here, while the other senders are
				// compared with ==.
				if (sender.Equals(tbNetworkStorage))
				{
					formInitial.formSIP.tbNetworkStoreSIP.Focus();
					formInitial.formSIP.tbNetworkStoreSIP.SelectAll();
				}
			}

			#endregion
		}

		private void sipNumericBoxYMax_GotFocus(object sender, System.EventArgs e)
		{
			SIPFocusProcessing(sender);
		}

		private void sipTextBoxEdit_GotFocus(object sender, System.EventArgs e)
		{	
			SIPFocusProcessing(sender);
		}

		private void sipNumericBoxYMin_GotFocus(object sender, System.EventArgs e)
		{
			SIPFocusProcessing(sender);
		}

		private void sipNumericBoxNormalIntervalMax_GotFocus(object sender, System.EventArgs e)
		{
			SIPFocusProcessing(sender);
		}

		private void sipNumericBoxNormalIntervalMin_GotFocus(object sender, System.EventArgs e)
		{
			SIPFocusProcessing(sender);
		}


		#region Network

		private void sipTextBoxRemoteDataHost_GotFocus(object sender, System.EventArgs e)
		{	
			SIPFocusProcessing(sender);
		}

		private void sipTextBoxRemoteLogHost_GotFocus(object sender, System.EventArgs e)
		{	
			SIPFocusProcessing(sender);
		}

		private void sipTextBoxRemoteDataPort_GotFocus(object sender, System.EventArgs e)
		{	
			SIPFocusProcessing(sender);
		}

		private void sipTextBoxRemoteLogPort_GotFocus(object sender, System.EventArgs e)
		{	
			SIPFocusProcessing(sender);
		}
		

		#endregion

		#region AutoControl

		private void cbRunAfterCalibration_CheckStateChanged(object sender, EventArgs e)
		{
			// The every-X-hours panel is hidden while the run-after-calibration option is checked.
			pnlRunEveryXHour.Visible = !cbRunAfterCalibration.Checked;
		}
		#endregion


		private void sipTextBoxRemoteLogHost_LostFocus(object sender, EventArgs e)
		{
		}

		private void sipTextBoxRemoteLogPort_LostFocus(object sender, EventArgs e)
		{
		}

		private void cbRunAtReagentChange_CheckStateChanged(object sender, EventArgs e)
		{

		}

		#endregion

		/// <summary>
		/// Shared handler for numeric up-down boxes. It clamps a SIPNumUpDown value into its
		/// designer range before SetDirtyOnEvent records the change. For other senders only
		/// SetDirtyOnEvent runs.
		/// </summary>
		private void SIPud_ValueChanged(object sender, EventArgs e)
		{			

			//Validate the value between the maximum and the minimum set for the form on designe time.
			if (sender is MILEDEX.WinCEControls.SIPNumUpDown)
			{
				MILEDEX.WinCEControls.SIPNumUpDown sipUD = sender as MILEDEX.WinCEControls.SIPNumUpDown;
				if (sipUD.Value > sipUD.Maximum)
				{
					sipUD.Value = (double)sipUD.Maximum;
				}
				if (sipUD.Value < sipUD.Minimum)
				{
					sipUD.Value = (double)sipUD.Minimum;
				}
			}

			SetDirtyOnEvent(sender, e);
		}

		private void labelAnalyte_ParentChanged(object sender, EventArgs e)
		{
		}

        private void cbNetworkStorage_CheckStateChanged(object sender, System.EventArgs e)
        {
			// Checking network storage shows the path box and gives it focus at once. The dirty
			// flag is set whether the box is checked or unchecked.
			tbNetworkStorage.Visible = cbNetworkStorage.Checked;
			if (tbNetworkStorage.Visible)
                tbNetworkStorage.Focus();
			isReturnDirty = true;
		}

        private void cbLockAnalysisPositions_CheckStateChanged(object sender, System.EventArgs e)
        {
            if (this.cbLockAnalysisPositions.Checked != RennodexParameters.LockAnalysisPositions)
                isReturnDirty = true;
        }

        private void cbNetworkStorage_Click(object sender, EventArgs e)
        {
	        // This writes straight to RennodexParameters on click, not through the dirty flag and
	        // Return.
	        RennodexParameters.AutomaticallyReconnectToNetwork = cbNetworkStorage.Checked;
        }

        private void FormRennodexParameters_LocationChanged(object sender, EventArgs e)
        {
			SetLocation();
		}

        private void hScrollBarBrightness_ValueChanged(object sender, EventArgs e)
        {
			// The slider value is applied immediately through the view controller, together with
			// formInitial's BrightnessControlNotWorking flag and the status form's LCDBrightness.
			formInitial.theIViewController.SetBrightness(
				hScrollBarBrightness.Value, 
				formInitial.BrightnessControlNotWorking,
				formInitial.formStatus.LCDBrightness);
		}

        private void coloredButtonLight_Click(object sender, EventArgs e)
        {
			// Sends the fixed level 80 through the same SetBrightness path the slider uses; the
			// Dark button below sends 20.
			formInitial.theIViewController.SetBrightness(
				80, 
				formInitial.BrightnessControlNotWorking,
				formInitial.formStatus.LCDBrightness);
        }

        private void coloredButtonDark_Click(object sender, EventArgs e)
        {
			formInitial.theIViewController.SetBrightness(
				20,
			    formInitial.BrightnessControlNotWorking,
			    formInitial.formStatus.LCDBrightness);
        }

        private void lblBrightness_Click(object sender, EventArgs e)
        {

        }

        private void lblVolume_Click(object sender, EventArgs e)
        {

        }

        private void checkBoxShowBrightnessIcon_CheckStateChanged(object sender, EventArgs e)
        {
	        // The status form's icon changes at once, while the stored setting waits for the
	        // dirty-flag save.
	        formInitial.formStatus.ShowBrightnessIcon(checkBoxShowBrightnessIcon.Checked);
	        isReturnDirty = true;
        }

        private void sipNumericBoxNormalIntervalMax_Leave(object sender, EventArgs e)
        {
			// The range is repaired and highlighted only when the box holds a value that parses.
			// Invalid text leaves both boxes untouched.
			if (sipNumericBoxNormalIntervalMax.ValueIsValid)
			{
				FixIntervalMaxMin();
				SetAttributeForSipNumericBox(sipNumericBoxNormalIntervalMax, sipNumericBoxNormalIntervalMin);
			}
		}

        private void sipNumericBoxNormalIntervalMin_Leave(object sender, EventArgs e)
        {
			if (sipNumericBoxNormalIntervalMin.ValueIsValid)
			{
				FixIntervalMaxMin();
				SetAttributeForSipNumericBox(sipNumericBoxNormalIntervalMax, sipNumericBoxNormalIntervalMin);
			}
		}

        /// <summary>
        /// Shows the local data port as the remote port plus one, e.g. text "5000" shows "+ 5001".
        /// Non-numeric or overflowing text makes Int32.Parse throw. The empty catch then leaves the
        /// label as it was, while the dirty flag is already set.
        /// </summary>
        private void DataPortChanged(object sender, EventArgs e)
        {
			isReturnDirty = true;
			try
			{
				lblLocalDataPort.Text = "+ " + (Int32.Parse(sipTextBoxRemoteDataPort.Text) + 1).ToString();
			}
			catch{}
		}

        private void LogPortChanged(object sender, EventArgs e)
        {
			isReturnDirty = true;
			try
			{
				lblLocalLogPort.Text = "+ " + (Int32.Parse(sipTextBoxRemoteLogPort.Text)+1).ToString();
			}
			catch{}
		}

        private void cboxAsCSV_CheckedChanged(object sender, EventArgs e)
        {
			isReturnDirty = true;
		}

		/// <summary>
		/// The overload without an argument marks the min/max fields as changed.
		/// </summary>
		public void SetMinMaxFieldChanged()
		{
            SetMinMaxFieldChanged(true);
		}

	    public void SetMinMaxFieldChanged(bool hasBeenChanged)
		{
			MinMaxFieldsChanged = hasBeenChanged;
		}

		#region Set data 2 view

		/// <summary>
		/// Version 1 of SetDecimalPlaces transfers the number of decimal places to all catheters
		/// (because is not assigned to a catheter) in the RennodexParameter class.
		/// </summary>
		private void SetDecimalPlacesForAllCatheters()
		{
			// analyteIndex is not range-checked here. SetDecimalPlaces() reaches this method only
			// when the last catheter entry is selected.
			int analyteIndex = comboBoxAnalytes.SelectedIndex;
			
			// The loop stops before the last combo entry. For example, 4 entries update catheter
			// indices 0 to 2, copying the automatic-decimals choice to each and then applying
			// SetDecimalPlaces(analyte, catheter).
			for(int cathIndex = 0; cathIndex < comboBoxCatheters.Items.Count - 1; cathIndex++)
			{
				RennodexParameters.parameterCatheter[analyteIndex,cathIndex].AutomaticDecimals = checkboxAutomaticDecimals.Checked;
				SetDecimalPlaces(analyteIndex, cathIndex);
			}
		}

		private double GetMaxMinMean(int aI, int cI)
		{
			double yMax = sipNumericBoxYMax.Value;
			double yMin = sipNumericBoxYMin.Value;
            // Returns half the distance between the on-screen Y max and Y min. For example, 10 and
            // 2 give 4. The analyte and catheter arguments do not affect the result.
            return (yMax-yMin)/2;
		}

		/// <summary>
		/// Version 2 of SetDecimalPlaces transfers the number of decimal places per catheter
		/// in the RennodexParameters class.
		/// </summary>
		public void SetDecimalPlaces()
		{
			int analyteIndex = comboBoxAnalytes.SelectedIndex;
			int catheterIndex = comboBoxCatheters.SelectedIndex;
			// The last catheter entry applies to all catheters, and any lower index applies to
			// one. With 4 entries, index 3 updates all, index 1 updates one, and -1 passes this
			// test but is then stopped by the >= 0 check. With an empty combo, -1 is not below -1,
			// so the all-catheters path runs and loops zero times.
			if(catheterIndex < comboBoxCatheters.Items.Count - 1)
			{
				if(analyteIndex >= 0 && catheterIndex >= 0)
					SetDecimalPlaces(analyteIndex, catheterIndex);
			}
			else
			{
				SetDecimalPlacesForAllCatheters();
			}
		}

		/// <summary>
		/// Returns an example number with as many decimal places as were set for the analyte and catheter.
		/// </summary>
		/// <param name="sAI"></param>
		/// <param name="sCI"></param>
		/// <returns></returns>
		private string GetFormattedExampleValue(int sAI, int sCI)
		{
			double exampleValue = GetMaxMinMean(sAI, sCI);
			// Formats with the standard "F" specifier and the catheter's Decimals, using the
			// current culture. For example, 4 with Decimals 2 gives "(4.00)".
			return "(" + exampleValue.ToString("F" + RennodexParameters.parameterCatheter[sAI, sCI].Decimals.ToString()) + ")";
		}

		public void SetMaxMinParameters()
		{
			int analyteIndex = comboBoxAnalytes.SelectedIndex;
			int catheterIndex = comboBoxCatheters.SelectedIndex;
			// Writes the Y scale, normal interval and interval flag only for one real catheter
			// with a valid analyte. Nothing is stored when the last entry is selected or either
			// combo has no selection.
			if(catheterIndex < comboBoxCatheters.Items.Count - 1 && analyteIndex >=0 && catheterIndex >= 0)
			{
					RennodexParameters.parameterCatheter[analyteIndex, catheterIndex].YScaleMax = sipNumericBoxYMax.Value;
					RennodexParameters.parameterCatheter[analyteIndex, catheterIndex].YScaleMin = sipNumericBoxYMin.Value;
                    RennodexParameters.parameterCatheter[analyteIndex, catheterIndex].NormalIntervalMax = sipNumericBoxNormalIntervalMax.Value;
                    RennodexParameters.parameterCatheter[analyteIndex, catheterIndex].NormalIntervalMin = sipNumericBoxNormalIntervalMin.Value;
                    RennodexParameters.parameterCatheter[analyteIndex, catheterIndex].UseNormalInterval = checkBoxUseNormalInterval.Checked;
			}
		}

		#endregion
	}
}
