/*
 * Base for the scheduler's work-package handlers. Each instance adds itself to a static list at
 * construction, so SuspendAll and ResumeAll reach every manager created. Subclasses override
 * PerformAction and, where needed, suspension, time changes and abort handling.
 */
using MILEDEX.CoreLibrary;
using MILEDEX.WorkPackages;
using System;
using System.Collections.Generic;

namespace MILEDEX.Scheduling
{
	abstract class Manager : IWorkPackageHandler
	{
		internal enum ManagerStates { managerState_normal, managerState_production };
		internal static ManagerStates State = ManagerStates.managerState_normal;

		private static List<Manager> _managers = new List<Manager>();

		protected Scheduler theScheduler = Scheduler.GetUniqueInstance();
		protected ViewFacade theViewController = ViewFacade.GetUniqueInstance();

		protected Manager()
		{
			_managers.Add(this);
		}

		internal virtual void Suspend()
		{ }

		internal virtual void Resume()
		{ }

		internal static void SuspendAll()
		{
			foreach (Manager managingUnit in _managers)
			{
				managingUnit.Suspend();
			}
		}

		internal static void ResumeAll()
		{
			foreach (Manager managingUnit in _managers)
			{
				managingUnit.Resume();
			}
		}

		internal virtual void TimeChanged(TimeSpan newTimeMinusOldTime)
		{ }

		public virtual Boolean PrepareAction(WorkPackage aWorkPackage)
		{
			// By default a package is prepared exactly when its own lock request succeeds.
			return aWorkPackage.RequestLock();
		}

		public abstract void PerformAction(WorkPackage aWorkPackage);

		public virtual void WorkPackageAborted(WorkPackage aWorkPackage)
		{ }
	}
}
