/*
 * Handles the run information messages for this setup page and applies the LOAD positions they
 * produce. DisplayRunInfo shows the instruction when a load position is ready to adjust. It turns
 * each adjusted position into a proposed absolute position in the model, with a label in degrees
 * or millimetres, and updates the detector level bars and the found center volume. ShowProposed
 * enables Apply whenever a proposal arrives. Apply writes the rack and hatch proposals of one
 * holder, then disables itself.
 */
using System;
using System.Drawing;
using MILEDEX.RunInformation;
using MILEDEX.ViewLibrary.Enumerations;

namespace MILEDEX.ServiceGUI_Rennodex
{
	public partial class FormStep3
	{
		/// <summary>
		/// Apply: stores the proposed rack and hatch LOAD positions of the holder chosen by the radio
		/// button, as measured by the last adjustment.
		/// </summary>
		private void btnAdjustVialReagentDoorsApply_Click(object sender, EventArgs e)
		{
			if (rbtnAdjustReagentLoad.Checked)
			{
				// Rack and hatch positions are written in one call, matched by index between the
				// two arrays; the model's proposed fields are used as they stand, so they hold
				// whatever DisplayRunInfo last computed.
				theIViewController.SetStepperMotorPosition(
					new StepperMotorPosition[] { StepperMotorPosition.ReagentLoad, StepperMotorPosition.ReagentLoadHatch },
					new int[] { theModel._proposedReagentLoadPosition, theModel._proposedHatchOpenPosition_Reagent });
				lblProposedReagentLoadOffset.Visible = false;
				lblProposedHatchLoadOffset_Reagent.Visible = false;
			}
			else
			{
				theIViewController.SetStepperMotorPosition(
					new StepperMotorPosition[] { StepperMotorPosition.VialLoad, StepperMotorPosition.VialLoadHatch },
					new int[] { theModel._proposedVialLoadPosition, theModel._proposedHatchOpenPosition_Vial });
				lblProposedVialLoadOffset.Visible = false;
				lblProposedHatchLoadOffset_Vial.Visible = false;
			}
			// Apply stays disabled until ShowProposed shows another proposal.
			btnAdjustVialReagentDoorsApply.Enabled = false;
			panelAdjustLoadPositions.BackColor = Color.Silver;
		}

		/// <summary>
		/// Run information for this page: the LOAD position adjustment (instruction, then the measured
		/// positions as the proposed ones), the detector LED level while the LED test runs, and the
		/// center volume found by the setup tests.
		/// </summary>
		internal void DisplayRunInfo(RunInfo theRunInfo)
		{
			if (theRunInfo is StepperMotorPositionReadyToAdjustRI)
			{
				StepperMotorPosition motorPosition = ((StepperMotorPositionReadyToAdjustRI)theRunInfo).theMotorPosition;
				// Only the two LOAD positions show the instruction; run information for other
				// motor positions is ignored here.
				if (motorPosition == StepperMotorPosition.ReagentLoad || motorPosition == StepperMotorPosition.VialLoad)
					lblAdjustLoadPositions.Visible = true;
			}
			else if (theRunInfo is StepperMotorPositionAdjustedRI)
			{
				StepperMotorPositionAdjustedRI ri = (StepperMotorPositionAdjustedRI)theRunInfo;
				switch (ri.theMotorPosition)
				{
					case StepperMotorPosition.ReagentLoad:
						// The proposal is the stored position plus the measured offset, and the
						// label shows its distance from the database default: stored 1000, offset
						// 20 and default 1000 give 20 µsteps, cast to int before multiplying by
						// DEGREES_PER_uSTEP.
						theModel._proposedReagentLoadPosition = theModel.StoredPosition("ReagentLoad", false) + ri.Offset;
						ShowProposed(lblProposedReagentLoadOffset, "Proposed: {0:f1}°", (int)(theModel._proposedReagentLoadPosition - theModel.DEFAULT_REAGENT_LOAD_POSITION_IN_DB) * theModel.DEGREES_PER_uSTEP);
						break;
					case StepperMotorPosition.VialLoad:
						theModel._proposedVialLoadPosition = theModel.StoredPosition("VialLoad", false) + ri.Offset;
						ShowProposed(lblProposedVialLoadOffset, "Proposed: {0:f1}°", (int)(theModel._proposedVialLoadPosition - theModel.DEFAULT_VIAL_LOAD_POSITION_IN_DB) * theModel.DEGREES_PER_uSTEP);
						break;
					case StepperMotorPosition.ReagentLoadHatch:
						// Hatch positions use the true variant of StoredPosition and are shown in
						// millimetres through MM_PER_uSTEP_Hatch.
						theModel._proposedHatchOpenPosition_Reagent = theModel.StoredPosition("ReagentLoad", true) + ri.Offset;
						ShowProposed(lblProposedHatchLoadOffset_Reagent, "Proposed: {0:f1} mm", (int)(theModel._proposedHatchOpenPosition_Reagent - theModel.DEFAULT_HATCH_OPEN_POSITION_IN_DB) * Model_ServiceGUI.MM_PER_uSTEP_Hatch);
						break;
					case StepperMotorPosition.VialLoadHatch:
						theModel._proposedHatchOpenPosition_Vial = theModel.StoredPosition("VialLoad", true) + ri.Offset;
						ShowProposed(lblProposedHatchLoadOffset_Vial, "Proposed: {0:f1} mm", (int)(theModel._proposedHatchOpenPosition_Vial - theModel.DEFAULT_HATCH_OPEN_POSITION_IN_DB) * Model_ServiceGUI.MM_PER_uSTEP_Hatch);
						break;
				}
			}
			else if (theRunInfo is LedLevelRI && theDetectorModuleTest != null)
			{
				// Handled only while theDetectorModuleTest is set. Volts become whole millivolts
				// by truncation, so 1.2345 V gives 1234 mV. The value is then clamped to each
				// bar's own range, because a ProgressBar rejects a Value outside Minimum to
				// Maximum.
				int milliVolt = (int)(((LedLevelRI)theRunInfo).Voltage * 1000);
				progbarDetectorLevel.Value = Math.Max(progbarDetectorLevel.Minimum, Math.Min(progbarDetectorLevel.Maximum, milliVolt));
				progbarDetectorLevelZoomIn.Value = Math.Max(progbarDetectorLevelZoomIn.Minimum, Math.Min(progbarDetectorLevelZoomIn.Maximum, milliVolt));
				lblMilliVolt.Text = string.Format("{0} mV", milliVolt);
			}
			else if (theRunInfo is FindCenterVolumeRI)
			{
				FindCenterVolumeRI ri = (FindCenterVolumeRI)theRunInfo;
				// CenterVolume_deci_uL is in tenths of a microliter, so 123 shows as 12.3 µl; a
				// result with OK false gets " - not valid" appended.
				lblFoundCenterVolume.Text = string.Format("Center Volume (found) = {0:F1} µl{1}", ri.CenterVolume_deci_uL / 10.0, ri.OK ? "" : " - not valid");
			}
		}

		private void ShowProposed(System.Windows.Forms.Label label, string format, double value)
		{
			// A proposal for either holder re-enables Apply, and Apply then acts on whichever
			// holder the radio button selects.
			label.Text = string.Format(format, value);
			label.Visible = true;
			btnAdjustVialReagentDoorsApply.Enabled = true;
		}
	}
}
