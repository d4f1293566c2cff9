using System;
using System.Drawing;
using MILEDEX.Common;
using MILEDEX.RunInformation;
using MILEDEX.ViewLibrary;

namespace MILEDEX.ServiceGUI_Rennodex
{
	public partial class Model_ServiceGUI
	{
		/// <summary>
		/// Runs on the UI thread (DoDispatchInfo invokes it) and empties the run info queue. Each item
		/// is shown on the Info page, its message text pops up (unless the Info page hides run info
		/// windows), and it is handed to every page and dialog that exists. A changed stepper motor
		/// position refreshes the current offsets on the step pages.
		/// </summary>
		private void DisplayRunInfo(object sender, EventArgs e)
		{
			while (true)
			{
				RunInfo runInfo;
				lock (runInfoQueue)
				{
					if (runInfoQueue.Count == 0)
						return;
					runInfo = (RunInfo)runInfoQueue.Dequeue();
				}
				string message = runInfo is SimpleStatusInformationRI ? ((SimpleStatusInformationRI)runInfo).Message : "";
				if (!(runInfo is TemperatureRI))
					ShowRunInfo(string.IsNullOrEmpty(message) ? runInfo.GetDebugString() : message);
				if (!string.IsNullOrEmpty(message))
					FormTimedMessage.DisplayInfo(message, 5000, runInfo is ModuleTestFailFeedbackRI ? Color.Red : SystemColors.Info);
				if (runInfo is StepperMotorPositionChangedRI && OnUpdateCurrentOffsets != null)
					OnUpdateCurrentOffsets();

				if (theFormStep1 != null) theFormStep1.DisplayRunInfo(runInfo);
				if (theFormStep3 != null) theFormStep3.DisplayRunInfo(runInfo);
				if (theFormStep4 != null) theFormStep4.DisplayRunInfo(runInfo);
				if (theFormStep5 != null) theFormStep5.DisplayRunInfo(runInfo);
				if (theFormService != null) theFormService.DisplayRunInfo(runInfo);
				if (theFormModuleTest != null) theFormModuleTest.DisplayRunInfo(runInfo);
				if (theFormDevelopment != null) theFormDevelopment.DisplayRunInfo(runInfo);
				if (theFormManualControl != null) theFormManualControl.DisplayRunInfo(runInfo);
				if (formReagents != null) formReagents.DisplayRunInfo(runInfo);
				if (formForscusVials != null)
				{
					// The vials form shows the vials only while the vial rack holder is out.
					if (runInfo is RackHolderRI && ((RackHolderRI)runInfo).Code == (uint)RackHolders_enum.rackholder_Vial)
						formForscusVials.VialRackIsOut = ((RackHolderRI)runInfo).Ejected;
					else if (runInfo is MDVialPositionRI)
						formForscusVials.SetVial(((MDVialPositionRI)runInfo).Position, ((MDVialPositionRI)runInfo).IsEmpty, true);
				}
			}
		}

		/// <summary>
		/// The rea (or hatch) motor position stored under this position name; an adjustment reports
		/// its offset from it.
		/// </summary>
		internal int StoredPosition(string name, bool hatch)
		{
			foreach (XYZPositionInfo position in theIViewController.GetXYZPositions())
			{
				if (position.Name == name)
					return (int)(hatch ? position.HatchPosition : position.ReaPosition);
			}
			return 0;
		}
	}
}
