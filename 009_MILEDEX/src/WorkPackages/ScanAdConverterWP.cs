/*
 * Reads one A/D converter source repeatedly until aborted, with the converter locked. Each reading
 * is logged with a timestamp under the detector results filter.
 */
using System;
using System.Collections.Generic;
using MILEDEX.Common;
using MILEDEX.Commands;
using MILEDEX.DeviceProxies;


namespace MILEDEX.WorkPackages
{
	internal class ScanAdConverterWP : WorkPackage
	{

		#region constructors

		internal ScanAdConverterWP(MeasurementSource aMeasurementSource, uint timeSlot, int sleepTimeInMs)
		{
			theMeasurementSource = aMeasurementSource;
			theTimeSlot = timeSlot;
			theSleepTimeInMs = sleepTimeInMs;
		}

		#endregion

		protected override bool DoRequestLock(List<LockableResource> items)
		{
			items.Add(Machine.GetUniqueInstance().theADConverter);
			return base.DoRequestLock(items);
		}

		protected override void DoExecute()
		{
			ADConverter ad = Machine.GetUniqueInstance().theADConverter;
			LogMaster.AddToLog(LogMaster.Filter_DetectorResults, "Date-Time (yyyy-MM-dd HH:mm:ss)\tA/D Counts");
			UInt32 thevalueNowMeasured = 0;
			// Each pass measures, logs a tab-separated line matching the header, then sleeps
			// theSleepTimeInMs. The sleep is skipped once abort is set, so the loop exits without
			// a final wait.
			while (!_abort)
			{					
				ad.MeasureSingle(theMeasurementSource, ref thevalueNowMeasured, theTimeSlot);
				string dateTimeString = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
				LogMaster.AddToLog(LogMaster.Filter_DetectorResults, dateTimeString + "\t" + thevalueNowMeasured.ToString());
				if (!_abort) //This checks if we should continue with the sleep
					System.Threading.Thread.Sleep(theSleepTimeInMs);
			}
		}
		#region privates
		MILEDEX.Commands.MeasurementSource theMeasurementSource;
		uint theTimeSlot;
		int theSleepTimeInMs;
		#endregion


	}
}
