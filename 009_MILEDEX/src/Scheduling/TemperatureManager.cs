using MILEDEX.WorkPackages;

namespace MILEDEX.Scheduling
{
	/// <summary>
	/// Keeps at most one temperature adjustment queued or running at any time.
	/// </summary>
	internal class TemperatureManager : ActiveManager
	{
		#region Fields

		private static TemperatureManager uniqueInstance;

		private bool _tempMeasurementInQueue;

		/// <summary>
		/// Passed unchanged to every new TemperatureAdjustmentWP; -1 is the default.
		/// </summary>
		internal int ForceFan = -1;

		#endregion

		private TemperatureManager()
		{
		}

		internal static TemperatureManager GetUniqueInstance()
		{
			if (uniqueInstance == null)
			{
				uniqueInstance = new TemperatureManager();
			}
			return uniqueInstance;
		}

		public override void PerformAction(WorkPackage aWorkPackage)
		{
			if (aWorkPackage is TemperatureAdjustmentWP)
			{
				try
				{
					aWorkPackage.Execute();
				}
				catch
				{
					// A failed adjustment is retried with the next status check.
				}
				finally
				{
					// Cleared on every outcome; if this were skipped, DoCheckStatus would never
					// queue another adjustment.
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
				// A check made while an adjustment is still pending adds nothing to the queue.
				if (_tempMeasurementInQueue)
					return;
				_tempMeasurementInQueue = true;
			}
			TemperatureAdjustmentWP theWorkPackage = new TemperatureAdjustmentWP(ForceFan);
			// A request dropped by an aborted scheduler never runs, so it leaves nothing pending.
			if (!theScheduler.RequestWork(theWorkPackage, this))
			{
				lock (this)
				{
					_tempMeasurementInQueue = false;
				}
			}
		}
	}
}
