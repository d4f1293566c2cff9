/*
 * Queues a cell-temperature measurement with the scheduler and keeps at most one pending at a
 * time. DoCheckStatus creates the measurement with the low and high limits, records it in
 * _activeWorkPackages and sets _tempMeasurementInQueue. PerformAction runs the measurement and
 * clears both, so a later check can queue the next one. Requests are spaced at least a minute
 * apart through LastWPTime. Suspend withdraws any pending measurement and blocks new ones until
 * Resume.
 */
using System;
using System.Collections.Generic;

using MILEDEX.WorkPackages;

namespace MILEDEX.Scheduling
{
	class CellTemperatureManager : ActiveManager
	{
        
        private static CellTemperatureManager uniqueInstance;

		List<WorkPackage> _activeWorkPackages = new List<WorkPackage>();
		public double CellTemperatureTooHigh = 38.4;
		public double CellTemperatureTooLow = 36.4;
		/// <summary>
		/// Set by Suspend and cleared by Resume; DoCheckStatus queues nothing while it is true.
		/// </summary>
		private bool _suspended = false;
		/// <summary>
		/// True from queuing until the measurement finishes or is withdrawn, so a second
		/// measurement cannot be queued meanwhile.
		/// </summary>
		private bool _tempMeasurementInQueue = false;

		internal static CellTemperatureManager GetUniqueInstance()
		{
			if (uniqueInstance == null)
			{
				uniqueInstance = new CellTemperatureManager();
			}

			return uniqueInstance;
		}

		private CellTemperatureManager()
			: base()
		{}

		internal override void Suspend()
		{
			_suspended = true;
			DoRemoveWPForCellTemperatureMeasurement();
			base.Suspend();
		}

		internal override void Resume()
		{
			_suspended = false;
			base.Resume();
		}

		private void DoRemoveWPForCellTemperatureMeasurement()
		{
			lock (_activeWorkPackages)
			{
				for (int i = _activeWorkPackages.Count - 1; i >= 0; i--)
				{
					WorkPackage wp = _activeWorkPackages[i];
					if (wp is MeasureMentCellTemperatureWP)
					{
						theScheduler.WithdrawRequest(wp);
						_activeWorkPackages.RemoveAt(i);
					}
				}
				// Cleared so that after Resume, DoCheckStatus can queue a fresh measurement.
				_tempMeasurementInQueue = false;
			}
		}

		private void QueueMeasureMentCellTemperatureWP(MeasureMentCellTemperatureWP wp)
		{
			lock (_activeWorkPackages)
			{
				_activeWorkPackages.Add(wp);
			}
			theScheduler.RequestWork(wp, this);
		}
		/// <summary>
		/// Starts a day in the past so the first status check queues a measurement at once.
		/// </summary>
		DateTime _lastWPTime = DateTime.Now.Subtract(TimeSpan.FromDays(1.0));

		public DateTime LastWPTime
		{
			get { return _lastWPTime; }
			set { _lastWPTime = value; }
		}

		public override void PerformAction(WorkPackage aWorkPackage)
		{
			if (aWorkPackage is MeasureMentCellTemperatureWP)
			{
				try
				{
					// A failing measurement is swallowed, and the finally still clears the pending
					// flag, so measurements keep being scheduled.
					aWorkPackage.Execute();
				}
				catch
				{ }
				finally
				{
					lock (_activeWorkPackages)
					{
						_activeWorkPackages.Remove(aWorkPackage);
					}
					lock (this)
					{
						_tempMeasurementInQueue = false;
					}
				}
			}
		}

		protected override void DoCheckStatus()
		{
			lock (this)
			{
				if (_suspended)
				{
					return;
				}
				if (_tempMeasurementInQueue)
				{
					return;
				}
				if (DateTime.Now.CompareTo(LastWPTime) > 0)
				{
					_tempMeasurementInQueue = true;
					MeasureMentCellTemperatureWP wp = new MeasureMentCellTemperatureWP(CellTemperatureTooLow, CellTemperatureTooHigh);
					QueueMeasureMentCellTemperatureWP(wp);

					// Queued at 10:00:00 means no new measurement before 10:01:00, and none until
					// this one finishes either.
					LastWPTime = DateTime.Now.AddMinutes(1.0);
				}
			}
		}
	}
}
