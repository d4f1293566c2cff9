/*
 * Adapts the wash/waste container base to the wash bottle. Sensor activation and deactivation are
 * reported to the view as wash-fluid run information. Fill delegates to the base ResetVolume.
 * OkToRun runs the base checks first, then the bottle-presence check, then the empty check, and
 * returns false with the first failure's error.
 */
using MILEDEX.RennodexErrors;
using MILEDEX.AdapterLibrary;
using MILEDEX.RunInformation;
using MILEDEX.CoreLibrary;

namespace MILEDEX.DeviceProxies
{
	/// <summary>
	/// This class specializes the AbstractWashWasteContainer class for the wash container.
	/// </summary>
	internal class WashContainer : AbstractWashWasteContainer
	{
		protected override void DoSensorActivatedAction(uint remainingCycles)
		{
			FluidSetRI aFluidSetRI = new FluidSetRI(FluidRI.Fluid.wash);
			aFluidSetRI.RemainingVolume = RemainingVolume;
			aFluidSetRI.TotalVolume = TotalVolume;
			aFluidSetRI.RemainingCycles = remainingCycles;
			
			theViewFacade.DispatchRunInformation(aFluidSetRI);

		}

		protected override void DoSensorDeactivatedAction()
		{
			FluidResetRI aFluidResetRI = new FluidResetRI(FluidRI.Fluid.wash);
			
			theViewFacade.DispatchRunInformation(aFluidResetRI);
		}
		
		const int LOW_LEVEL_DIVISOR = 10;

		internal void Fill()
		{
			ResetVolume();			
		}

		/// <summary>
		/// Bottle presence is tested before emptiness, so a missing bottle reports
		/// WashBottleNotPresentError rather than an empty error.
		/// </summary>
		internal override bool OkToRun(ref WashWasteError error)
		{
			if (! base.OkToRun(ref error))
			{
				return false;
			}			

			uint sensorPattern = SensorPattern;

			//check for wash bottle(s) in place
			if ((sensorPattern & Parameters.WASH_BOTTLE_PATTERN) != Parameters.WASH_BOTTLE_PATTERN) 
			{
				_stop_sequence_count = 0;
				error = new WashBottleNotPresentError();					
				return false;
			}

			//check for empty wash bottle
			bool aWasteBottleFull = ((sensorPattern & Parameters.WASH_EMPTY_PATTERN) == Parameters.WASH_EMPTY_PATTERN);
			
			if (! CheckSensor(aWasteBottleFull))
			{
				error = new WashContainerEmptyError();					
				return false;
			}

			return true; 		
		}

		internal bool WashLevelLow()
		{
			// With a TotalVolume of 1000, this returns true once RemainingVolume falls below 100.
			return RemainingVolume < TotalVolume / LOW_LEVEL_DIVISOR ;
		}
	}
}
