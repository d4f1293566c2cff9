/*
 * Handles the machine-wide work packages: system initialization, database maintenance, needle and
 * syringe changes, transport modes and wash-waste checks. Each request creates a work package,
 * records it in _activeWPs and hands it to the scheduler with this manager as handler.
 * PerformAction later removes the package and executes it, with follow-up steps that depend on its
 * type. A successful initialization queues offset measurement and start-up washes, then starts the
 * periodic managers, this one included. From then on DoCheckStatus keeps one wash-waste check
 * pending outside transport sequences and starts database cleaning on a fixed interval.
 */
using System;
using System.Collections.Generic;

using MILEDEX.CannulaStop;
using MILEDEX.WorkPackages;
using MILEDEX.ViewLibrary.Enumerations;

namespace MILEDEX.Scheduling
{
	class GeneralManager : ActiveManager
	{
		DeviceProxies.Machine theMachine = DeviceProxies.Machine.GetUniqueInstance();

		const int MINUTES_TO_FIRST_DB_CLEANING = 60;
		const int MINUTES_BETWEEN_DB_CLEANING = 10;
		
		/// <summary>
		/// Set 50 minutes ahead, and cleaning is due once more than 10 minutes have passed since
		/// this time, so the first cleaning comes about 60 minutes after construction. For example,
		/// built at 12:00, stored as 12:50, due after 13:00.
		/// </summary>
		DateTime lastCheckOldDataPerformed = DateTime.Now.AddMinutes(MINUTES_TO_FIRST_DB_CLEANING - MINUTES_BETWEEN_DB_CLEANING);
		/// <summary>
		/// Both limits default to TimeSpan.MaxValue, which CheckIfToCleanDatabase turns into a
		/// DateTime.MinValue age limit instead of subtracting it from now.
		/// </summary>
		internal TimeSpan RemoveOldDataTimeLimit = TimeSpan.MaxValue;
		internal TimeSpan ReduceOldDataTimeLimit = TimeSpan.MaxValue;

		const uint NO_OF_SWEEPS_ON_INITIALIZATION_WEEK = 4;
		const uint NO_OF_WASHES_ON_INITIALIZATION_WEEK = 4;

		const uint NO_OF_SWEEPS_ON_INITIALIZATION_HOUR = 1;
		const uint NO_OF_WASHES_ON_INITIALIZATION_HOUR = 5;

		const uint NO_OF_WASHES_ON_INITIALIZATION_MINIMUM = 2;

		const int INITIALIZATION_RETRY_PAUSE_MS = 3000;

		/// <summary>
		/// Packages requested and not yet picked up by PerformAction; every access is locked on the
		/// list itself.
		/// </summary>
		List<WorkPackage> _activeWPs = new List<WorkPackage>();

		private GeneralManager()
			: base()
		{ }

		private static GeneralManager uniqueInstance;

		/// <summary>
		/// True from queuing a database cleaning until its package finishes, so only one cleaning
		/// is pending at a time.
		/// </summary>
		bool _isAboutToClean = false;

		internal override void TimeChanged(TimeSpan newTimeMinusOldTime)
		{
			base.TimeChanged(newTimeMinusOldTime);
			// Shifts the cleaning reference by the clock change, so that adjusting the clock
			// neither triggers nor postpones cleaning.
			lastCheckOldDataPerformed = lastCheckOldDataPerformed.Add(newTimeMinusOldTime);
		}

		internal void GetVersion()
		{
			GetVersionWP wp = new GetVersionWP();
			lock (_activeWPs)
			{
				_activeWPs.Add(wp); 
			}
			theScheduler.RequestWork(wp, this);
		}

		internal static GeneralManager GetUniqueInstance()
		{
			if(uniqueInstance==null)
			{
				uniqueInstance=new GeneralManager();
			}

			return uniqueInstance;
		}

		internal void InitializeSystem()
		{
			InitializationWP wp = new InitializationWP();

			lock (_activeWPs)
			{
				_activeWPs.Add(wp);
			}
			theScheduler.RequestWork(wp, this);
		}

		internal void CleanDatabase(DateTime ageLimitDataReduction, DateTime ageLimitDataRemoval)
		{
			DBMaintenanceWP wp = new DBMaintenanceWP(ageLimitDataReduction, ageLimitDataRemoval);
			
			lock (_activeWPs)
			{
				_activeWPs.Add(wp);
			}
			theScheduler.RequestWork(wp, this);
		}

		internal void RemoveAllPatientData()
		{
			DBMaintenanceWP wp = new DBMaintenanceWP(true);

			lock (_activeWPs)
			{
				_activeWPs.Add(wp);
			}

			theScheduler.RequestWork(wp, this);

		}

		private void CheckIfToCleanDatabase()
		{
			if (_isAboutToClean)
			{
				return;
			}
			TimeSpan t = DateTime.Now.Subtract(lastCheckOldDataPerformed);
			
			// Due once more than MINUTES_BETWEEN_DB_CLEANING minutes have passed since the
			// reference time, which PerformAction resets when a cleaning starts.
			if (t.TotalMinutes > MINUTES_BETWEEN_DB_CLEANING)
			{
                _isAboutToClean = true;

				DateTime cleanLimitReductionDateTime = DateTime.MinValue;
				if (ReduceOldDataTimeLimit != TimeSpan.MaxValue)
				{
					cleanLimitReductionDateTime = DateTime.Now.Subtract(ReduceOldDataTimeLimit);
				}

				DateTime cleanLimitRemovalDateTime = DateTime.MinValue;
				if (RemoveOldDataTimeLimit != TimeSpan.MaxValue)
				{
					cleanLimitRemovalDateTime = DateTime.Now.Subtract(RemoveOldDataTimeLimit);
				}

				this.CleanDatabase(cleanLimitReductionDateTime, cleanLimitRemovalDateTime);
			}
		}

		internal void ChangeNeedle(bool begin)
		{
			ChangeNeedle(begin, null);
		}

		internal void ChangeNeedle(bool begin, string rackCode)
		{
			DoChangeNeedle(begin, false, rackCode);
		}

		internal void CancelChangeNeedle(string rackCode)
		{
			DoChangeNeedle(false, true, rackCode);
		}

		internal XYZPosition CannulaChangePosition;
		ChangeNeedleWP lastChangeNeedleWP;

		private void DoChangeNeedle(bool begin, bool cancel, string rackCode)
		{
			// begin starts a change and begin false finishes it; cancel also finishes, but passes
			// false where a completed change passes true.
			ChangeNeedleWP wp = new ChangeNeedleWP(rackCode, begin, !cancel, CannulaChangePosition);
			// Only a completed change, neither begin nor cancel, tells the calibration manager
			// that the cannula was replaced.
			if (!begin && !cancel)
			{
				theMachine.theCalibrationManager.CannulaReplaced();
			}
			lock (_activeWPs)
			{
				_activeWPs.Add(wp);
			}
			theScheduler.RequestWork(wp, this);

			if (begin)//Save last Change Needle
			{
				lastChangeNeedleWP = wp;
			}
			else if (lastChangeNeedleWP != null)
			{
				// Finishing or cancelling first requests its own package, then lets the stored
				// begin package continue and clears it, so a later finish has nothing to continue.
				lastChangeNeedleWP.Continue();
				lastChangeNeedleWP = null;
			}
		}

		ReplaceSyringeWP theReplaceSyringeWP;

		/// <summary>
		/// With continueExecution, the running replacement is continued; false is returned when
		/// none exists or it is preparing or ending. Otherwise a new one is started with
		/// adjustOnly, and false is returned if one is already in progress. PerformAction clears
		/// the field when the package finishes.
		/// </summary>
		internal bool ReplaceSyringes(bool continueExecution, bool adjustOnly)
		{
			if (continueExecution)
			{
				if (theReplaceSyringeWP == null ||
					theReplaceSyringeWP.CurrentState == ReplaceSyringeWP.WorkpackageState.wpsPreparingAdjust ||
					theReplaceSyringeWP.CurrentState == ReplaceSyringeWP.WorkpackageState.wpsPreparingReplace ||
					theReplaceSyringeWP.CurrentState == ReplaceSyringeWP.WorkpackageState.wpsEnding)
				{
					return false;
				}

				theReplaceSyringeWP.Continue();
			}
			else
			{
				if (theReplaceSyringeWP != null)
				{
					return false;
				}

				theReplaceSyringeWP = new ReplaceSyringeWP(adjustOnly);
                lock (_activeWPs)
                {
                    _activeWPs.Add(theReplaceSyringeWP);
                }
				theScheduler.RequestWork(theReplaceSyringeWP, this);
			}

			return true;
		}

		TransportModeWP lastTransportModeWP;
		internal int noOfPumpsInARow = 3;

		internal void TransportMode(TransportModeEnum transportMode)
		{
			TransportMode(transportMode,null);
		}

		internal void TransportMode(TransportModeEnum transportMode, string rackCode)
		{
			TransportModeWP wp;

			// A rack code selects the constructor that takes it; both constructors get
			// noOfPumpsInARow.
			if(rackCode!=null)
			{
				wp = new TransportModeWP(rackCode, noOfPumpsInARow);
			}
			else
			{
				wp = new TransportModeWP(noOfPumpsInARow);
			}
			wp.TransportMode = transportMode;

			lock(_activeWPs)
			{
				// Unshielding withdraws every pending transport-mode package before queuing
				// itself. The search runs backwards so RemoveAt keeps the remaining indices valid.
				if (transportMode == TransportModeEnum.TM_UNSHIELDING)
				{
					for (int i = _activeWPs.Count - 1; i >= 0; i--)
					{
						WorkPackage withdrawnWp = _activeWPs[i];
						if (withdrawnWp is TransportModeWP)
						{
							theScheduler.WithdrawRequest(withdrawnWp);
							_activeWPs.RemoveAt(i);
						}
					}
				}

				_activeWPs.Add(wp);
			}
			
			theScheduler.RequestWork(wp, this);
			// The suspend step froze the scheduler; the step that follows it must run on it.
			if (transportMode != TransportModeEnum.TM_SUSPEND)
				theScheduler.Resume();
			
			lock(this)
			{
                // The previous step of the sequence is continued only after the new step has been
                // requested and the scheduler resumed.
                if (lastTransportModeWP != null)
                {
                    lastTransportModeWP.Continue();
                }

                // Unshielding ends the sequence; any other mode becomes the step that the next
                // call continues. While a step is stored, DoCheckStatus holds off wash-waste
                // checks.
                if (transportMode != TransportModeEnum.TM_UNSHIELDING)
                {
                    lastTransportModeWP = wp;
                }
                else
                {
                    lastTransportModeWP = null;
                }
			}
		}

		public override void PerformAction(WorkPackage aWorkPackage)
		{
			// Removed before execution, so a package counts as pending only until it starts.
			lock (_activeWPs)
			{
				_activeWPs.Remove(aWorkPackage);
			}

			if (aWorkPackage is CheckStatusWashWasteWP)
			{
				try
				{
					aWorkPackage.Execute();
				}
				catch
				{ }
				finally
				{
					// Cleared even when the check throws, since the exception is swallowed, so
					// DoCheckStatus can queue the next check.
					_isCheckingStatusWashWaste = false;
				}
			}
			else if (aWorkPackage is DBMaintenanceWP)
			{
				try
				{
					// Set before executing, so the interval runs from the start of this cleaning.
					// An exception from Execute propagates after _isAboutToClean is cleared.
					lastCheckOldDataPerformed = DateTime.Now;
					aWorkPackage.Execute();
				}
				finally
				{ 
					_isAboutToClean = false; 
				}
			}
			else if (aWorkPackage is InitializationWP)
			{
				try
				{
					aWorkPackage.Execute();
					// Marked only after Execute returns without an exception.
					DeviceProxies.Machine.HasInitializedHW = true;
					
					MeasureOffsetWP wp = new MeasureOffsetWP();
					// Under PrioritizerGenerationOne higher values sort first, so this runs ahead
					// of MrMuscle's washes at priority 1275.
					wp.Priority = 7395;

					lock (_activeWPs)
					{
						_activeWPs.Add(wp);
					}
					theScheduler.RequestWork(wp, this);

					// Making sure to clean the system when it has been standing still
					DateTime shutdown = theMachine.ShutdownTimestamp;
					DateTime now = DateTime.Now;

					// The wash amount depends on time since shutdown: over seven days gives 4
					// sweeps and 4 washes, over one hour gives 1 sweep and 5 washes, and anything
					// shorter gives 2 washes. For example, a shutdown 3 hours ago selects the
					// middle case.
					if (shutdown.AddDays(7) < now)
					{
                        theMachine.theMrMuscle.RequestWash(NO_OF_SWEEPS_ON_INITIALIZATION_WEEK, true);
						theMachine.theMrMuscle.RequestWash(NO_OF_WASHES_ON_INITIALIZATION_WEEK, false);
					}
					else if (shutdown.AddHours(1) < now)
					{
						theMachine.theMrMuscle.RequestWash(NO_OF_SWEEPS_ON_INITIALIZATION_HOUR, true);
						theMachine.theMrMuscle.RequestWash(NO_OF_WASHES_ON_INITIALIZATION_HOUR, false);
					}
					else
					{
						theMachine.theMrMuscle.RequestWash(NO_OF_WASHES_ON_INITIALIZATION_MINIMUM, false);
					}

					// Periodic managers start only after hardware initialization succeeded. This
					// includes this manager, whose DoCheckStatus then begins the wash-waste and
					// cleaning checks.
					CalibrationManager.GetUniqueInstance().Start(500, 60000);
					RackManager.GetUniqueInstance().Start(2000, 60000);
					TemperatureManager.GetUniqueInstance().Start(20000, 10000);
                    CellTemperatureManager.GetUniqueInstance().Start(20000, 10000);
					QCManager.GetUniqueInstance().Start(40000, 60000);
					GeneralManager.GetUniqueInstance().Start(15000, 10000);

					MrMuscle.GetUniqueInstance().Start(60000, 30000);
					
					theMachine.theVialDetector.InhibitPolling(false, false);
				}
				catch
				{
					// Any exception in the block, including from the follow-up steps after
					// Execute, waits 3 seconds and queues a new initialization, with no retry
					// limit.
					System.Threading.Thread.Sleep(INITIALIZATION_RETRY_PAUSE_MS);
					InitializeSystem();
				}

			}
			else if (aWorkPackage is ChangeNeedleWP)
			{
				aWorkPackage.Execute();
			}
			else if (aWorkPackage is ReplaceSyringeWP)
			{
				try
				{
					// Executes the stored field, which ReplaceSyringes set to this package.
					// Clearing it in finally lets a new replacement start even when execution
					// fails.
					theReplaceSyringeWP.Execute();
				}
				finally
				{
					theReplaceSyringeWP = null;
				}
			}
			else
			{
				// Shipping mode updates total uptime with true before executing; DoCheckStatus
				// updates it with false on every check.
				if (aWorkPackage is TransportModeWP && (aWorkPackage as TransportModeWP).TransportMode == TransportModeEnum.TM_SHIPPING)
					theMachine.UpdateTotalUptime(true);

				aWorkPackage.Execute();
			}
		}

		protected override void DoCheckStatus()
		{
			lock (this)
			{
				// Only one wash-waste check is pending at a time, and none is queued while a
				// transport-mode sequence is in progress.
				if (!_isCheckingStatusWashWaste && lastTransportModeWP == null)
				{
					_isCheckingStatusWashWaste = true;
					CheckStatusWashWasteWP wp = new CheckStatusWashWasteWP();
					lock (_activeWPs)
					{
						_activeWPs.Add(wp);
					}
					theScheduler.RequestWork(wp, this);
				}
			}
			CheckIfToCleanDatabase();

			theMachine.UpdateTotalUptime(false);
		}

		bool _isCheckingStatusWashWaste = false;
	}
}
