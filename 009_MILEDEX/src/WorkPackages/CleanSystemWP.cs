/*
 * Runs a two-fluid cleaning cycle, hypochlorite first and nitric acid second. It drives the
 * singleton cannula, rinse pump, wash valve and return pump through fixed aspirate, soak and flush
 * steps. DoRequestLock must succeed before the cycle runs, since it locks both fluids, their
 * racks, and the pumps and valve used. DoExecute reports each phase to the view as a new
 * CleanSystemRI. It checks for abort between steps, so a stop request takes effect at the next
 * check.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MILEDEX.CannulaStop;
using MILEDEX.CoreLibrary;
using MILEDEX.DeviceProxies;
using MILEDEX.Common;
using MILEDEX.RunInformation;

namespace MILEDEX.WorkPackages
{
	internal class CleanSystemWP : WorkPackage
	{
		private const uint CLEAN_SYSTEM_WASH_AIR_VOLUME = 0;
		private const uint ASPIRATE_VOLUME_LARGE = 1300;
		private const uint ASPIRATE_VOLUME_SMALL = 500;

		private const uint WAIT_TIME_IN_MINUTES = 5;


		public CleaningFluid hypoclorite, nitricAcid;
		public Rack theRack;

		protected override void DoAbort_Post()
		{
		}

		/// <summary>
		/// Draws an air gap at the air position, then the fluid, and empties both into the washbin,
		/// so the dispensed volume is their sum. With the large volume of 1300 and an air gap of A,
		/// 1300 + A is dispensed.
		/// </summary>
		private void AspirateAndDispense(CleaningFluid theCleaningFluid, uint aspirateVolume)
		{
			theCannula.GotoAirPosition();
			theRinsePump.Aspirate(theMachine.measurementDevice.theCell.AirGapVolume, true, true);
			theCannula.GotoPosition(theCleaningFluid);
			theRinsePump.Aspirate(aspirateVolume, true, true); //The first aspiration is discared
			theCannula.GotoWashbinPosition(false); 
			theRinsePump.Dispense(aspirateVolume + theMachine.measurementDevice.theCell.AirGapVolume, true, true);


		}



		 protected override void DoExecute()
		{
			CleanSystemRI cleanSystemRI = new CleanSystemRI();

			cleanSystemRI.CurrentState = CleanSystemRI.CleaningState.csStarting;
			ViewFacade.GetUniqueInstance().DispatchRunInformation(cleanSystemRI); 
			theMachine.AddUptimeCleaningRacks();

			// j = 0 selects hypochlorite and j = 1 nitric acid. Each fluid gets two
			// aspirate-and-dispense passes, one fill left standing, a soak and eleven flushes.
			for (int j = 0; j < 2; j++)
			{	
				//twice each (2)
				CleaningFluid theCleaningFluid = hypoclorite;
				if (j>0)theCleaningFluid = nitricAcid;

				for (int i = 0; i < 2; i++)
				{	
					CheckForAbortAndThrowIfSo();
					theMachine.theWashValve.OpenToCannula();
					AspirateAndDispense(theCleaningFluid, ASPIRATE_VOLUME_LARGE);
					cleanSystemRI = new CleanSystemRI();
					cleanSystemRI.CurrentState = CleanSystemRI.CleaningState.csAspirateAndDispense;
					ViewFacade.GetUniqueInstance().DispatchRunInformation(cleanSystemRI); 
				}
				theMachine.theReturnPump.Pump();	

				CheckForAbortAndThrowIfSo();
				theCannula.GotoPosition(theCleaningFluid);
				theMachine.theWashValve.OpenToCannula();
				// This fill is not dispensed before the soak below; the cannula only moves to the
				// washbin afterwards.
				theRinsePump.Aspirate(ASPIRATE_VOLUME_LARGE, true, true); //First is discared 
				theCannula.GotoWashbinPosition(false);
			

				// WAIT_TIME_IN_MINUTES * 2 half-minute sleeps: 5 * 2 = 10 passes of 30 s give the
				// five-minute soak, with an abort check every 30 s.
				for (int i = 0; i < WAIT_TIME_IN_MINUTES * 2; i++)
				{
					cleanSystemRI = new CleanSystemRI();
					cleanSystemRI.CurrentState = CleanSystemRI.CleaningState.csWait;
					ViewFacade.GetUniqueInstance().DispatchRunInformation(cleanSystemRI); 
					CheckForAbortAndThrowIfSo();
					Thread.Sleep(30 * 1000);
				}


				//aspirate what is left in capillary, wash
				for (int i = 0; i < 11; i++)
				{
					CheckForAbortAndThrowIfSo();

					cleanSystemRI = new CleanSystemRI();
					cleanSystemRI.CurrentState = CleanSystemRI.CleaningState.csFlush;
					ViewFacade.GetUniqueInstance().DispatchRunInformation(cleanSystemRI); 
					// The cell's air volume is zeroed before each of the 11 washes.
					theMachine.measurementDevice.theCell.CurrentAirVolume = 0;
					WashVirtualDevice.GetUniqueInstance().WashSystem(false);
				}

			}
			
			cleanSystemRI = new CleanSystemRI();
			cleanSystemRI.CurrentState = CleanSystemRI.CleaningState.csCompleted;
			ViewFacade.GetUniqueInstance().DispatchRunInformation(cleanSystemRI); 
		}

		protected override void DoGotoSafeHaven(bool aborted, string error)
		{
			theCannula.GoToSafeHaven(aborted, error);
		}

		protected override bool DoRequestLock(List<LockableResource> items)
		{
			// Both fluids must be assigned, or the lock is refused. Only the nitric acid rack is
			// checked for a duplicate, which covers both fluids sitting on the same rack.
			if (hypoclorite == null || nitricAcid == null) return false;
			items.Add(hypoclorite);
			items.Add(hypoclorite.theRack);
			items.Add(nitricAcid);
			if (!items.Contains(nitricAcid.theRack))
				items.Add(nitricAcid.theRack);
			items.Add(theCannula);
			items.Add(theMachine.theWashValve);
			items.Add(theMachine.theRinsePump);
			items.Add(theMachine.thePipettingPump);

			return base.DoRequestLock(items);
		}

		protected override bool CheckDependentOnRack(MILEDEX.DeviceProxies.Rack aRack)
		{
			return theRack.Equals(aRack);
		}
          
		#region privates
		private Cannula theCannula = Cannula.GetUniqueInstance();
		private RinsePump theRinsePump = RinsePump.GetUniqueInstance();
		private PipettingPump thePipettingPump = PipettingPump.GetUniqueInstance();
		private Machine theMachine = Machine.GetUniqueInstance();
		#endregion

	}
}
