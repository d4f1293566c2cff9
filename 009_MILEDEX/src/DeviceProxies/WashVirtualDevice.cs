using System;
using MILEDEX.CoreLibrary;
using MILEDEX.RunInformation;
using MILEDEX.WorkPackages;
using MILEDEX.AdapterLibrary;
using MILEDEX.Exceptions;
using MILEDEX.Commands;
using MILEDEX.RennodexErrors;

namespace MILEDEX.DeviceProxies
{
	/// <summary>
	/// The WashVirtualDevice sequences all devices that are needed to wash the system.
	/// </summary>
	internal class WashVirtualDevice : DeviceProxy
	{
		private static WashVirtualDevice uniqueInstance = null;
		/// <summary>
		/// Lazy singleton without locking; creation assumes a single calling thread.
		/// </summary>
		internal static WashVirtualDevice GetUniqueInstance()
		{
			if (uniqueInstance == null)
			{
				uniqueInstance = new WashVirtualDevice();
			}
			return uniqueInstance;
		}
		private RinsePump theRinsePump = RinsePump.GetUniqueInstance();
		private PipettingPump   thePipettingPump = PipettingPump.GetUniqueInstance();
		private Cannula theCannula = Cannula.GetUniqueInstance();
		private Machine theMachine = Machine.GetUniqueInstance();
		private MeasurementDevice theMeasurementDevice = Machine.GetUniqueInstance().measurementDevice;
		internal uint FlushVolume = 0;
		private bool _isWashing = false;
		/// <summary>
		/// Five plugs of 20 fluid volume units each are aspirated, each after one air gap of the
		/// cell's AirGapVolume.
		/// </summary>
		private const uint FLUID_GAP_VOLUME = 20;
		private const int FLUID_GAPS = 5;
		private const int SWEEP_CYCLES = 10;
		private const int SWEEP_VOLUME = 150;

		/// <summary>
		/// private constructor because of the Singelton Pattern
		/// </summary>
		private WashVirtualDevice()
		{
		}

		/// <summary>
		/// True from the start of WashSystem until it returns or throws.
		/// </summary>
		internal bool IsWashing
		{
			get
			{
				return _isWashing;
			}
		}

		private bool _aborted = false;

		/// <summary>
		/// Aborts the wash process. The execution stops at the next checkpoint in
		/// WashSystem.
		/// </summary>
		internal void Abort()
		{
			_aborted = true;
		}             

		private void CheckForAbortAndThrowIfSo()
		{
			if (_aborted)
			{
				throw new WorkPackageAbortedException();
			}
		}

		/// <summary>
		/// Washes the System
		/// </summary>
		/// <param name="sweep">true to also insert fluid plugs and sweep the measurement cell</param>
		internal HardwareCommandResult WashSystem(bool sweep)
		{
			_isWashing = true;
			try
			{
				// Cleared at the start of each wash, so an Abort issued before WashSystem has no
				// effect.
				_aborted = false;
				int aResult = (int) HardwareCommandResult.All_OK;
			
				//empty air in measurement cell
				if (theMeasurementDevice.theCell.CurrentAirVolume > 0)
				{
					try
					{

						aResult |= (int) theCannula.GotoWashbinPosition(true);
						if ( thePipettingPump.UseRinsePumpForCenterVolume() )
						{
							aResult |= (int) theRinsePump.OpenValveToCannula(true);
							// The rinse pump dispenses the air volume less the tip volume.
							aResult |= (int) theRinsePump.Dispense(theMachine.measurementDevice.theCell.CurrentAirVolume - thePipettingPump.TipVolume, true, false);
						}
						else
						{
							aResult |= (int) thePipettingPump.Dispense(theMeasurementDevice.theCell.CurrentAirVolume, PipettingPump.Speed.sNormal);
						}
					}
					finally 
					{
						// Reset even when a step throws, so the next wash does not dispense the
						// same air again.
						theMeasurementDevice.theCell.CurrentAirVolume = 0;
					}
				}

				//empty tip
				aResult |= (int) theCannula.GotoWashbinPosition(false);
				aResult |= (int) thePipettingPump.EmptySyringe(PipettingPump.Speed.sFlush);

				//empty syringe and tubes
				aResult |= (int) theRinsePump.DoGotoHome();			

				//Check levels
				WashWasteError aWashWasteError = null;
				Machine aMachine = Machine.GetUniqueInstance();
				// The non short-circuit & makes both containers run OkToRun; when both fail, the
				// waste error overwrites the wash error and only that one is reported.
				if (! (aMachine.theWashContainer.OkToRun(ref aWashWasteError) & aMachine.theWasteContainer.OkToRun(ref aWashWasteError)))  
				{
					if (aWashWasteError != null)
					{
						aMachine.theErrorHandler.AddErrorReport( (RennodexErrors.RennodexError) aWashWasteError, this);
					}

					throw new UserInteractionNeededErrorException("Check fluid levels");
				}
				
				theViewFacade.DispatchRunInformation(new FluidResetRI(FluidRI.Fluid.wash));
				// Abort is checked only after the levels are confirmed and before fluid is pumped.
				CheckForAbortAndThrowIfSo();

				//pump Rinse
				aMachine.theWashContainer.UpdateVolume(FlushVolume);
				aMachine.theWasteContainer.UpdateVolume(FlushVolume);
				aResult |= (int) theRinsePump.Pump(FlushVolume);

				if (sweep) 
				{
				
				
					//insert  fluid plugs
					for (int i = 0; i < FLUID_GAPS; i++  )
					{
						CheckForAbortAndThrowIfSo();
						theCannula.GotoAirPosition();
						aResult |= (int) thePipettingPump.Aspirate(theMachine.measurementDevice.theCell.AirGapVolume , PipettingPump.Speed.sLow, 3000);
						// Results of these cannula moves are not OR-ed into aResult, unlike the
						// other steps.
						theCannula.GotoWashbinPosition(false);
						aResult |= (int) thePipettingPump.Aspirate(FLUID_GAP_VOLUME , PipettingPump.Speed.sLow, 3000);
					}
					CheckForAbortAndThrowIfSo();

					//load center volume
					aResult |= (int) theCannula.GotoAirPosition();
					if ( thePipettingPump.UseRinsePumpForCenterVolume() )
					{
						aResult |= (int) theRinsePump.Aspirate(theMachine.measurementDevice.theCell.CenterVolume, true, true);

						//Sweep
						for (int i=0 ; i < SWEEP_CYCLES; i++)
						{
							CheckForAbortAndThrowIfSo();
							aResult |= (int) theRinsePump.Dispense(SWEEP_VOLUME, true, false);
							aResult |= (int) theRinsePump.Aspirate(SWEEP_VOLUME, true, false);
						}
						
						// to avoid dispense in the air gap, the the rinse pump steps have to be the same as steps than was used for aspirating.
						// this fixes a small, but negative ttest and blank deviation
						aResult |= (int) theRinsePump.Dispense(theMachine.measurementDevice.theCell.CenterVolume - 100, true, false);
						// send tip into wash bin
						aResult |= (int) theCannula.GotoWashbinPosition(false);
						// flush pump Rinse
						aResult |= (int) theRinsePump.DoGotoHome();
						// empty syringe and tubes
						aResult |= (int) thePipettingPump.EmptySyringe(PipettingPump.Speed.sFlush);
					}
					else
					{
						aResult |= (int) thePipettingPump.Aspirate(theMachine.measurementDevice.theCell.CenterVolume , PipettingPump.Speed.sNormal, 0);

						//Sweep
						for (int i=0 ; i < SWEEP_CYCLES; i++)
						{
							CheckForAbortAndThrowIfSo();
							aResult |= (int) thePipettingPump.Dispense(SWEEP_VOLUME, PipettingPump.Speed.sNormal);
							aResult |= (int) thePipettingPump.Aspirate(SWEEP_VOLUME, PipettingPump.Speed.sNormal, 0);
						}
						
						aResult |= (int) thePipettingPump.Dispense(theMachine.measurementDevice.theCell.CenterVolume, PipettingPump.Speed.sNormal);
						// send tip into wash bin
						aResult |= (int) theCannula.GotoWashbinPosition(false);
						// empty syringe and tubes
						aResult |= (int) thePipettingPump.EmptySyringe(PipettingPump.Speed.sFlush);
					}

					//flush Rinse container
					aMachine.theWashContainer.UpdateVolume(FlushVolume);
					aMachine.theWasteContainer.UpdateVolume(FlushVolume);
					aResult |= (int) theRinsePump.Pump(FlushVolume);
				}
				
				//pipette air plug to reduce best case play 
				aResult |= (int) thePipettingPump.AspirateToReducePlay();

				this.SendSimpleStatusRI(SimpleStatusRI.StatusString.samplerAtJ1_rinseenabled);

				//pump Rinse again
				ReturnPump ReturnPump = Machine.GetUniqueInstance().theReturnPump;
				aResult |= (int) ReturnPump.Pump();
				// The cell is marked clean and the rinse cycle counted only when all steps ran
				// without throwing.
				Machine.GetUniqueInstance().measurementDevice.theCell.IsDirty = false;
				Machine.GetUniqueInstance().measurementDevice.theCell.LastWashTime = DateTime.Now;
				Machine.GetUniqueInstance().AddUptimeRinseCycles();

				return (HardwareCommandResult) aResult;
			} 
			finally
			{
				_isWashing = false;

			}
		}
	}
}
