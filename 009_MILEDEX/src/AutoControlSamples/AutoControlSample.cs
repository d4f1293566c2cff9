/*
 * Represents a bottle of auto-control solution: it only accepts auto-control or bottle locations,
 * and it tags and recognises its bottle by the calibrator type code. It sends a low-volume warning
 * to the view once the remaining volume covers fewer than 15 injections.
 */
using System;
using MILEDEX.Chemistry;
using MILEDEX.CannulaStop;
using MILEDEX.ViewLibrary.DataClasses;

namespace MILEDEX.AutoControlSamples
{
	/// <summary>
	/// This class describes the different parameters of an AutoControlSample.
	/// </summary>
	internal class AutoControlSample : AbstractSynthesizedSolution
	{
		private const int NO_OF_REMAINING_INJECTIONS_WHEN_STARTING_TO_WARN = 15;
		public string LotNumber = "";
		private const int VOLUME_PER_INJECTION_AUTOCONTROL = 10;

		protected override void DoSetSampleLocation(SensorPosition location) {
			// A null location is passed to the base as well; any other location type throws
			// ApplicationException.
			if(location == null || location is AutoControlLocation || location is BottlePosition) {
				base.DoSetSampleLocation(location);
				return;
			} else {
				throw new ApplicationException("Must be an AutoControlLocation or BottlePosition!");
			}
		}

		public override XYZPosition GetPosition() {
			return this._sampleLocation.ShallowClone ( true );
		}

		protected override AbstractBottleInfo DoCreateBottleInfo() {
			AbstractBottleInfo bottleInfo = new BottleInfo_AutoControl();
			bottleInfo.SolutionIDCode = this.theCalibratorType.Code;
			return bottleInfo;
		}

		protected override bool IsSameSolutionType(AbstractBottleInfo bottleInfo) {
			// Matches exactly what DoCreateBottleInfo writes: auto-control bottle info carrying
			// this calibrator code.
			return bottleInfo is BottleInfo_AutoControl && bottleInfo.SolutionIDCode == this.theCalibratorType.Code;
		}

		protected override void DoVolumeChecks() {
			// With 10 per injection the warning starts below 150 remaining volume; for example 120
			// gives 12 injections, so a warning with RemainingInjections 12 is dispatched.
			if(RemainingVolume / VOLUME_PER_INJECTION_AUTOCONTROL < NO_OF_REMAINING_INJECTIONS_WHEN_STARTING_TO_WARN) {
                RunInformation.ReagentWarningVolumeRI aReagentWarningVolumeRI = new MILEDEX.RunInformation.ReagentWarningVolumeRI();
				aReagentWarningVolumeRI.ReagentCode = this.theCalibratorType.Code;
				aReagentWarningVolumeRI.ReagentCompositeCode = this.theCalibratorType.Code;
				aReagentWarningVolumeRI.RemainingVolume = RemainingVolume;
				aReagentWarningVolumeRI.RemainingInjections = RemainingVolume / VOLUME_PER_INJECTION_AUTOCONTROL;
				CoreLibrary.ViewFacade.GetUniqueInstance().DispatchRunInformation(aReagentWarningVolumeRI);
			}
		}



	}
}
