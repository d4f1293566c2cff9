using System;
using System.Collections.Generic;
using System.Threading;
using MILEDEX.Exceptions;
using MILEDEX.Common;
using MILEDEX.RennodexErrors;


using MILEDEX.WorkPackages;
using MILEDEX.DeviceProxies;

namespace MILEDEX.Scheduling
{
	/// <summary>
	/// Singleton that picks queued work packages through a SchedulePrioritizer and hands each one
	/// to a thread pool thread once its issuer has locked the resources it needs.
	/// </summary>
	internal class Scheduler
	{
		#region Fields

		private SchedulePrioritizer theSchedulePrioritizer;

		bool _shallRestart = false;

		private List<WorkPackage> _CurrentlyExecutingWorkPackages = new List<WorkPackage>();

		/// <summary>
		/// Auto-reset, so one CheckQueue wakes the idle loop exactly once; a Set made while the
		/// loop is busy is kept and ends the next wait at once.
		/// </summary>
		private AutoResetEvent _SyncGuard = new AutoResetEvent(false);
		internal ManualResetEvent SchedulerIdle = new ManualResetEvent(false);
		/// <summary>
		/// Starts signalled, so the main loop runs until Suspend is called.
		/// </summary>
		private ManualResetEvent _Suspended = new ManualResetEvent(true);
		private const int WAIT_BETWEEN_LOOPS_MS = 100;

		private bool _Aborted;

		private static Scheduler uniqueInstance;
		
		#endregion

		#region Initialization

		private Scheduler()
		{
		}

		internal void AttachSchedulePrioritizer(SchedulePrioritizer aSchedulePrioritizer)
		{
			theSchedulePrioritizer = aSchedulePrioritizer;
		}

		#endregion

		#region Private properties

		/// <summary>
		/// Set by CheckQueue from other threads and cleared by the main loop, so every access takes
		/// the lock.
		/// </summary>
		bool ShallRestart
		{
			get
			{
				lock (this) { return _shallRestart; }
			}
			set
			{
				lock (this) { _shallRestart = value; }
			}
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Runs on the work package's thread pool thread after it has finished, whether it
		/// succeeded or failed.
		/// </summary>
		private void WorkPackageCompleted(WorkPackage wp)
		{
			lock (_CurrentlyExecutingWorkPackages)
			{
				_CurrentlyExecutingWorkPackages.Remove(wp);
			}
			CheckQueue();
		}

		private void AResourceHasBeenUnlocked()
		{
			CheckQueue();
		}

		/// <summary>
		/// A finished package, a released resource or a new request may let a package run that was
		/// blocked before, so the current pass is marked stale and the idle wait is released.
		/// </summary>
		internal void CheckQueue()
		{
			// Something is new. Clear all knowledge about blocked resources
			ShallRestart = true;
			_SyncGuard.Set();
		}

		/// <summary>
		/// Runs forever on its own thread and returns only after Abort, once the queue is empty and
		/// no package is still running. Each outer pass resets the prioritizer and then takes
		/// packages until it runs out or a restart is requested.
		/// </summary>
		internal void MainLoop()
		{
			while (true)
			{
				lock(theSchedulePrioritizer)
				{
					// Clearing the flag under the same lock as Reset means a CheckQueue that
					// arrives after this point is seen by the pass that follows.
					theSchedulePrioritizer.Reset();
					ShallRestart = false;
				}
				WorkPackage aWorkPackage;
				do
				{
					// Blocks here while the scheduler is suspended; a package already running is
					// not affected.
					_Suspended.WaitOne();
				lock(theSchedulePrioritizer)
				{
					aWorkPackage = theSchedulePrioritizer.Next();
				}

					if (aWorkPackage == null)
					{
						// With Abort set but packages still running, the loop keeps idling until
						// their completion callbacks empty the running list.
						if (_Aborted && (NoOfRunningWorkPackages() == 0))
						{
							// All work packages have been cleared and we have to stop the Scheduler
							return;
						}

						// All work packages have been cleared but we cannot stop the scheduler yet
						SchedulerIdle.Set();
						try
						{
							LogMaster.AddToLog(LogMaster.Filter_Scheduling, "Scheduler Idle...");
							// The short sleep limits how often an idle pass repeats when the guard
							// was already set.
							Thread.Sleep(WAIT_BETWEEN_LOOPS_MS);
							_SyncGuard.WaitOne();
						}
						finally
						{
							SchedulerIdle.Reset();
						}
						// We have worked through the queue - some work packages could not be performed
						// therefore the while loop is continued.
					}
					else
					{
						LogMaster.AddToLog(LogMaster.Filter_Scheduling, string.Format("Before PrepareAction for {0}", aWorkPackage.ToString()));
						// PrepareAction is expected to lock the package's resources and return
						// false if it cannot; a package that cannot be locked stays queued and the
						// loop moves on to the next one.
						bool resourcesLocked = aWorkPackage.theIssuer.PrepareAction(aWorkPackage);
						bool aborted = _Aborted;
						if (resourcesLocked && aborted)
						{
							// Not started after an abort, so the locks just taken are given back.
							LockMechanism.UnlockAll(aWorkPackage);
						}
						if (resourcesLocked && !aborted)
						{
							// The queue changed while the locks were being taken, so this choice
							// may no longer be the best one; the locks are given back and the pass
							// starts again after a short pause.
							if (ShallRestart)
							{
								LockMechanism.UnlockAll(aWorkPackage);
								aWorkPackage = null;
								Thread.Sleep(500);
								break;
							}

							// Successfully locked all resources - okay to be run now
							lock(theSchedulePrioritizer)
							{
								// Removed from the queue only after its locks are held, so a
								// package is never both queued and running.
								theSchedulePrioritizer.RemoveWorkPackage(aWorkPackage);
							}
							lock (_CurrentlyExecutingWorkPackages)
							{
								_CurrentlyExecutingWorkPackages.Add(aWorkPackage);
							}

							WPThreadContainer aWPThreadContainer = new WPThreadContainer(aWorkPackage, new WorkPackageHandlerResultCallback(WorkPackageCompleted), new ResourceUnlockedEvent(AResourceHasBeenUnlocked));
							// The package runs outside the scheduler thread, so several packages
							// holding separate resources can run at once.
							ThreadPool.QueueUserWorkItem(new WaitCallback(aWPThreadContainer.StartWorkPackageThread),null);
							LogMaster.AddToLog(LogMaster.Filter_Scheduling, string.Format("Starting {0}", aWorkPackage.ToString()));
							aWorkPackage = null;
						}
					}
				}
				while (aWorkPackage != null);
			}
		}

		/// <summary>
		/// Runs one work package on a thread pool thread, always releases its locks and always
		/// reports completion to the scheduler.
		/// </summary>
		private class WPThreadContainer
		{
			WorkPackage _wp;
			WorkPackageHandlerResultCallback _callback;

			public WPThreadContainer(WorkPackage aWP,
									 WorkPackageHandlerResultCallback aCallback,
									 ResourceUnlockedEvent resourceUnlockedCallback)
			{
				this._wp = aWP;
				// Each unlock during the run triggers CheckQueue, so waiting packages can start
				// before this one finishes.
				this._wp.resourceUnlockedCallback += resourceUnlockedCallback;
				this._callback += aCallback;
			}

			public void StartWorkPackageThread(object o)
			{
				try
				{
					try
					{
						// A package withdrawn after it was picked is not performed, but its locks
						// are still released.
						if (!_wp.HasBeenWithdrawn)
						{
							_wp.theIssuer.PerformAction(_wp);
						}
					}
					finally
					{
						// Released before the exception handlers run, so error reporting never
						// keeps a resource locked.
						LockMechanism.UnlockAll(_wp);
					}
				}
				catch (WorkPackageAbortedException)
				{
					// The execution has been aborted by someone - normal operation.
				}
        catch (NoReagentException e)
        {
          NoReagentError theError = new NoReagentError(e.AnalyteCode);
          theError.ErrorLevel = ErrorLevelEnumeration.FatalHardware;
          Machine.GetUniqueInstance().theErrorHandler.AddErrorReport(theError, this, 0);
          LogMaster.AddToLog(LogMaster.Filter_General, string.Format("Reagent removed : Workpackage={0}, error={1}", _wp.ToString(), e.ToString()));
        }
				catch (Exception e)
				{
					RennodexWorkpackagePerformActionException anRennodexWorkpackagePerformActionException = new RennodexWorkpackagePerformActionException();
					anRennodexWorkpackagePerformActionException.ErrorLevel = ErrorLevelEnumeration.FatalSoftware;
					anRennodexWorkpackagePerformActionException.WorkpackageClass = _wp.ToString();
					anRennodexWorkpackagePerformActionException.ExceptionMessage = e.ToString();
					Machine.GetUniqueInstance().theErrorHandler.AddErrorReport(anRennodexWorkpackagePerformActionException, this, 0);
					LogMaster.AddToLog(LogMaster.Filter_General, string.Format("Unhandled SW exception in Manager.PerformAction(..) : Workpackage={0}, error={1}", _wp.ToString(), e.ToString()));
				}
				// Reached on every path, including errors, so the package always leaves the
				// running list.
				_callback(_wp);
			}
		} 

		public void Suspend()
		{
			_Suspended.Reset();
		}

		public void Resume()
		{
			// Resume also clears a pending Abort, so new requests are accepted again. It is cleared
			// before the wake-up, so the woken main loop cannot see the old Abort and stop.
			_Aborted = false;
			_Suspended.Set();
		}

		public int NoOfRunningWorkPackages()
		{
			lock (_CurrentlyExecutingWorkPackages)
			{
				return _CurrentlyExecutingWorkPackages.Count;
			}
		}

    /// <summary>
    /// Returns true only while an MDSampleInjectionWP for the given analyte code is in the running
    /// list.
    /// </summary>
    public bool WorkingWithMDSample(string analyteCode)
    {
      lock (_CurrentlyExecutingWorkPackages)
      {
        for (int i = 0; i < _CurrentlyExecutingWorkPackages.Count; i++)
        {
          if (_CurrentlyExecutingWorkPackages[i] is MDSampleInjectionWP && (_CurrentlyExecutingWorkPackages[i] as MDSampleInjectionWP).theAnalyte.Code.Equals(analyteCode))
            return true;
        }
      }
      return false;
    }

    public void Abort()
		{
			_Aborted = true;
			// Wakes the idle main loop, so it sees the abort and returns.
			CheckQueue();
		}

		/// <summary>
		/// Only flags the running packages; they stop at their own checks and leave through the
		/// normal completion path.
		/// </summary>
		public void AbortRunningWorkPackages()
		{
			lock(_CurrentlyExecutingWorkPackages)
			{
				foreach(WorkPackage aWorkPackage in _CurrentlyExecutingWorkPackages)
				{
					aWorkPackage.Abort();
				}
			}
			CheckQueue();
		}

		#endregion

		internal void ChangePriority(WorkPackage aWorkPackage)
		{
			lock (theSchedulePrioritizer)
			{
				theSchedulePrioritizer.PriorityChanged();
			}
		}

		internal void WithdrawRequest(WorkPackage aWorkPackage)
		{
			// The flag is set before the package leaves the queue, so a package that was already
			// picked skips its action.
			aWorkPackage.HasBeenWithdrawn = true;
			lock (theSchedulePrioritizer)
			{
				theSchedulePrioritizer.RemoveWorkPackage(aWorkPackage);
			}
		}

		/// <summary>
		/// The issuer is stored even when the request is dropped because of Abort; false tells
		/// the caller that it was dropped.
		/// </summary>
		internal bool RequestWork(WorkPackage aWorkPackage, IWorkPackageHandler issuer)
		{
			aWorkPackage.theIssuer = issuer;

			if (_Aborted)
				return false;

			lock (theSchedulePrioritizer)
			{
				// Clears any earlier abort, so a package that is requested again can run.
				aWorkPackage.ResetAbortFlag();
				theSchedulePrioritizer.AddWorkPackage(aWorkPackage);
			}
			CheckQueue();
			return true;
		}

		/// <summary>
		/// Not thread-safe: two first calls made at the same time could create two instances.
		/// </summary>
		internal static Scheduler GetUniqueInstance()
		{
			if (uniqueInstance == null)
			{
				uniqueInstance = new Scheduler();
			}
			return uniqueInstance;
		}
	}

	internal abstract class SchedulePrioritizer
	{
		/// <summary>
		/// Work packages that are removed from the normal queueing mechanism e.g. SampleInjection with higher priority
		/// must be notified. Perhaps the scheduling must be reevaluated.
		/// </summary>
		/// <param name="wp"></param>
		abstract internal void RemoveWorkPackage(WorkPackage wp);

		/// <summary>
		/// The main loop calls Reset at the start of every pass and then calls Next until it
		/// returns null.
		/// </summary>
		virtual internal void Reset() { }
		virtual internal WorkPackage Next()
		{
			return null;
		}
		virtual internal void AddWorkPackage(WorkPackage wp) { }

		/// <summary>
		/// Priorities might change during runtime. This allow a derived class to take action if defined actions with another
		/// code entity is triggered.
		/// </summary>
		virtual internal void PriorityChanged() { }

	}
}
