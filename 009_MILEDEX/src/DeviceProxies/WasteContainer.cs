/*
 * Adapts the wash/waste container base to the waste bottle. Sensor activation and deactivation are
 * reported to the view as waste-fluid run information. Empty delegates to the base ResetVolume.
 * OkToRun runs the base checks, then the bottle-presence check, then the full check, and stops at
 * the first failure with its error.
 */
using MILEDEX.RennodexErrors;
using MILEDEX.AdapterLibrary;
using MILEDEX.RunInformation;
using MILEDEX.CoreLibrary;

namespace MILEDEX.DeviceProxies
{
	/// <summary>
	/// This class specializes the AbstractWashWasteContainer class for the waste container.
	/// </summary>
	internal class WasteContainer : AbstractWashWasteContainer
	{
		protected override void DoSensorActivatedAction(uint remainingCycles)
		{
			FluidSetRI aFluidSetRI = new FluidSetRI(FluidRI.Fluid.waste);
			aFluidSetRI.RemainingVolume = RemainingVolume;
			aFluidSetRI.TotalVolume = TotalVolume;
			aFluidSetRI.RemainingCycles = remainingCycles;
			
			theViewFacade.DispatchRunInformation(aFluidSetRI);

		}

		protected override void DoSensorDeactivatedAction()
		{
			FluidResetRI aFluidResetRI = new FluidResetRI(FluidRI.Fluid.waste);

			theViewFacade.DispatchRunInformation(aFluidResetRI);
		}

		const int HIGH_LEVEL_DIVISOR = 10;

		internal void Empty()
		{
			ResetVolume();			
		}

		/// <summary>
		/// A missing bottle is reported before a full one, and CheckSensor decides whether the
		/// full-pattern reading fails the check.
		/// </summary>
		internal override bool OkToRun(ref WashWasteError error)
		{
			if (! base.OkToRun(ref error))
			{
				return false;
			}			

			uint sensorPattern = SensorPattern;

			//check for waste bottle(s) in place
			if ((sensorPattern & Parameters.WASTE_BOTTLE_PATTERN) != Parameters.WASTE_BOTTLE_PATTERN) 
			{
				_stop_sequence_count = 0;
				error = new WasteBottleNotPresentError();					
				return false;
			}

			//check for full waste bottle
			bool aWasteBottleFull = ((sensorPattern & Parameters.WASTE_FULL_PATTERN) == Parameters.WASTE_FULL_PATTERN);
			
			if (! CheckSensor(aWasteBottleFull))
			{
				error = new WasteContainerFullError();					
				return false;
			}

			return true; 		
		}

		internal bool WasteLevelHigh()
		{
			// With a TotalVolume of 1000, this returns true once RemainingVolume drops below 100.
			return RemainingVolume < TotalVolume / HIGH_LEVEL_DIVISOR;
		}
	}
}
