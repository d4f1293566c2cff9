/*
 * Schedules the machine's washing work: washes and cell sweeps, rack cleaning with cleaning
 * fluids, and keeping and emptying the wash bin. Requests record each package in
 * _activeWorkPackages and hand it to the scheduler; PerformAction removes it and executes it. A
 * failed wash is retried as a single wash after a pause, and an aborted rack cleaning is requested
 * again. DoCheckStatus forces a light wash after a day without one and keeps one wash-bin-keeping
 * package pending.
 */
using System;
using MILEDEX.CannulaStop;
using MILEDEX.CoreLibrary;
using MILEDEX.DeviceProxies;
using MILEDEX.WorkPackages;
using System.Collections.Generic;
using System.Threading;

namespace MILEDEX.Scheduling
{
	class MrMuscle : ActiveManager
	{
		protected TimeSpan WAIT_BETWEEN_FORCED_WASH = TimeSpan.FromHours(24);
		protected const int WAIT_BETWEEN_RETRIES = 10000; //ms, waiting to retry to start after a failure
		protected const int WAIT_BETWEEN_RETRIES_ABORT = 1000; //ms, waiting to retry to start after a failure

		/// <summary>
		/// Starts at construction time, so the first forced wash comes 24 hours later unless a wash
		/// succeeds earlier.
		/// </summary>
		protected DateTime LastWash = DateTime.Now;

		List<WorkPackage> _activeWorkPackages = new List<WorkPackage>();
        
		private static MrMuscle uniqueInstance;

		private MrMuscle() { }

		internal static MrMuscle GetUniqueInstance()
		{
			if (uniqueInstance == null)
			{
				uniqueInstance = new MrMuscle();
			}

			return uniqueInstance;
		}

		public override void PerformAction(WorkPackage aWorkPackage)
		{
			lock (_activeWorkPackages)
			{
				_activeWorkPackages.Remove(aWorkPackage);
			}

			if (aWorkPackage is WashWP)
			{
				try
				{
					aWorkPackage.Execute();
					// The package's Timestamp, not the finish time, becomes the reference for the
					// forced-wash interval.
					LastWash = aWorkPackage.Timestamp;
				}
				catch (Exception ex)
				{
					//Try to keep washing on failure, otherwise we need to manually restart wash
					if (ex is WorkPackageAbortedException)
					{
						// The pause blocks the thread running PerformAction: 1 second after an
						// abort, 10 seconds after any other failure. Then one wash of the same
						// SweepCell kind is requested.
						Thread.Sleep(WAIT_BETWEEN_RETRIES_ABORT);
					}
					else
					{
						Thread.Sleep(WAIT_BETWEEN_RETRIES);
					}
					RequestWash(1, (aWorkPackage as WashWP).SweepCell);
				}
			}
			else
			{
				// Other packages execute without a catch, so their exceptions reach the caller.
				aWorkPackage.Execute();
			}
		}

		private List<CleaningFluid> GetCleaningFluids(Rack aRack)
		{
			List<CleaningFluid> foundCleaningFluids = new List<CleaningFluid>();
			
			foreach(ServiceCompositeLocation loc in aRack.fServiceCompositeLocations)
			{
				ServiceComposite sc = loc.theServiceComposite;
				// Locations with no composite or with another kind of composite are skipped.
				if (sc != null && sc is CleaningFluid)
				{
					foundCleaningFluids.Add((CleaningFluid)sc);
				}
			}

			return foundCleaningFluids;
		}

		public override void WorkPackageAborted(WorkPackage aWorkPackage)
		{
			if (aWorkPackage is CleanSystemWP)
			{
				// Only rack cleanings are requested again after an abort; other aborted packages
				// are not requeued.
				lock (_activeWorkPackages)
				{
					_activeWorkPackages.Add(aWorkPackage);
				}
				theScheduler.RequestWork(aWorkPackage, this);
			}
		}

		internal void AddRack(Rack aRack)
		{
			List<CleaningFluid> foundCleaningFluids = GetCleaningFluids(aRack);
			
			CleanSystemWP wp = null;
			
			// One CleanSystemWP is created per rack, on the first cleaning fluid found. A later
			// fluid of the same type replaces the earlier one. An unknown type still creates the
			// package without setting either fluid. A rack with no cleaning fluids queues nothing.
			foreach (CleaningFluid cf in foundCleaningFluids)
			{
				if (wp == null)
				{
					wp = new CleanSystemWP();
					wp.theRack = aRack;
				}

				switch (cf.FluidType)
				{
					case CleaningFluid.CleaningFluidType.cftHypoclorite:
						wp.hypoclorite = cf;
						break;
					case CleaningFluid.CleaningFluidType.cftNitricAcid:
						wp.nitricAcid = cf;
						break;
					case CleaningFluid.CleaningFluidType.cftUnknown:
						break;
				}
			}

			if (wp != null)
			{
				lock (_activeWorkPackages)
				{
					_activeWorkPackages.Add(wp);
				}
				theScheduler.RequestWork(wp, this);
			}
		}

		internal void ReleaseRack(Rack aRack)
		{
			lock (_activeWorkPackages)
			{
				for (int i = _activeWorkPackages.Count - 1; i >= 0; i--)
				{
					WorkPackage toBeRemoved = _activeWorkPackages[i];
					// Withdraws and forgets every pending cleaning tied to this rack.
					if (toBeRemoved is CleanSystemWP && ((CleanSystemWP)toBeRemoved).theRack == aRack)
					{
						theScheduler.WithdrawRequest(toBeRemoved);
						_activeWorkPackages.Remove(toBeRemoved);
					}
				}
			}
		}

		internal void CellNeedsWash()
		{
            // Requests one plain wash, and only while no wash is in progress.
            if (!WashVirtualDevice.GetUniqueInstance().IsWashing)
            {
                RequestWash(1, false);
            }
		}

        internal bool RequestWash(uint noOfWashes, bool sweepCell)
        {
			// Each pass counts pending washes of the same SweepCell kind and stops with false once
			// they reach noOfWashes, so the call tops the queue up to that number. With 1 sweep
			// pending, RequestWash(4, true) adds 3 and returns false; with none pending it adds 4
			// and returns true. Zero washes returns true and adds nothing. A running wash is not
			// counted, because PerformAction already removed it.
			for (int i = 0; i < noOfWashes; i++)
			{
				WashWP wp = new WashWP();
                wp.SweepCell = sweepCell;
			
				wp.Priority = 1275;
				
				lock (_activeWorkPackages)
				{
                    uint cnt = 0;
					foreach (WorkPackage washWP in _activeWorkPackages)
					{
                        if (washWP is WashWP && (washWP as WashWP).SweepCell == sweepCell)
                        {
                            cnt++;

                            if (cnt >= noOfWashes)
                            {
                                return false;
                            }
                        }
					}

					_activeWorkPackages.Add(wp);
				}
				theScheduler.RequestWork(wp, this);
			}
            return true;
        }

        internal bool CancelWash()
        {
            bool hasCanceled = false;

            lock (_activeWorkPackages)
            {
                // Withdraws pending washes and sweeps alike; returns true if at least one was
                // withdrawn.
                for (int i = _activeWorkPackages.Count - 1; i >= 0; i--)
                {
                    WorkPackage removeWP = _activeWorkPackages[i];
                    if (removeWP is WashWP)
                    {
                        theScheduler.WithdrawRequest(removeWP);
                        _activeWorkPackages.Remove(removeWP);
                        hasCanceled = true;
                    }
                }
            }
            return hasCanceled;
        }

		internal void RequestEmptyWashBin()
		{
			EmptyWashBinWP wp = new EmptyWashBinWP();
			
			// Same priority as the washes.
			wp.Priority = 1275;
			
			lock (_activeWorkPackages)
			{
				_activeWorkPackages.Add(wp);
			}

			theScheduler.RequestWork(wp, this);
		}

		protected override void DoCheckStatus()
		{
			// After 24 hours without a wash, 10 plain washes are requested and the timer restarts,
			// even when RequestWash returns false.
			if (DateTime.Now.Subtract(LastWash) > WAIT_BETWEEN_FORCED_WASH)
			{
				//Machine is standing still, perform some light washing to keep it clean
				RequestWash(10, false);
				LastWash = DateTime.Now;
			}

			KeepWashbinEmptyWP wp = new KeepWashbinEmptyWP();
			
			lock (_activeWorkPackages)
			{
				// Queues a wash-bin-keeping package only when none is pending. A running one has
				// already been removed, so the next can be queued while it executes.
				Boolean found = _activeWorkPackages.Exists(delegate(WorkPackage toBeChecked) { return (toBeChecked is KeepWashbinEmptyWP); });

				if (found)
				{
					return;
				}

				_activeWorkPackages.Add(wp);
			}
			theScheduler.RequestWork(wp, this);
		}
	}
}
