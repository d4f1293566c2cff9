/*
 * Runs a repeatability injection. It first measures solvent blanks until one lies close to the
 * median of recent blanks, then aspirates the sample and the water into the pipetting pump, runs
 * the measurement and logs the compensated curve. Blank history is kept in two static lists, one
 * for UV and one for VIS, so it persists across instances and runs. NO2Repeatability picks both
 * the list and the wavelength. Prepare, WaterLevel, Offset, FinishUp, Times and CompensatedValues
 * come from the base class.
 */
using System;
using System.Collections.Generic;
using System.Text;

using MILEDEX.CoreLibrary;
using MILEDEX.CannulaStop;
using MILEDEX.Commands;
using MILEDEX.ViewLibrary.Enumerations;
using MILEDEX.Common;
using MILEDEX.DeviceProxies;
using MILEDEX.RunInformation;

using MILEDEX.Exceptions;


namespace MILEDEX.WorkPackages
{
	internal class RepeatabilityInjectionWP : InjectionBaseWP
	{

		#region constants
		/// <summary>
		/// A blank reading stamped with the time it was stored, so the oldest can be dropped once
		/// the history is full.
		/// </summary>
		private class SingleWaterValue
		{
			public UInt32 WaterValue;
			public DateTime theTime;
			public SingleWaterValue(UInt32 aWaterValue)
			{
				theTime = DateTime.Now;
				WaterValue = aWaterValue;
			}
			
		}

		private class WaterValueComparerWaterValue : IComparer<SingleWaterValue>
		{
			public int Compare(SingleWaterValue x, SingleWaterValue y)
			{
				return x.WaterValue.CompareTo(y.WaterValue);
			}
		}

		private class WaterValueComparerTime : IComparer<SingleWaterValue>
		{
			public int Compare(SingleWaterValue x, SingleWaterValue y)
			{
				return x.theTime.CompareTo(y.theTime);
			}
		}

		private static List<SingleWaterValue> storedWaterValuesVIS = new List<SingleWaterValue>();
		private static List<SingleWaterValue> storedWaterValuesUV = new List<SingleWaterValue>();

		private static List<SingleWaterValue> storedWaterValues(bool UV)
		{
			if ( UV )
				return storedWaterValuesUV;
			else
				return storedWaterValuesVIS;
		}

		/// <summary>
		/// Removes oldest entry from stored values
		/// </summary>
		private static void SortAndRemove(bool UV)
		{
			// Sorting by time puts the oldest entry at index 0. The re-sort is needed because
			// IsWaterLevelOk leaves the list sorted by value.
			storedWaterValues(UV).Sort(new WaterValueComparerTime());
			storedWaterValues(UV).RemoveAt(0);
		}

		private const int NO_OF_STORED_WATER_VALUES = 10;
		private const int NO_OF_OUTLIERS_TO_REMOVE = 0;
		private const double DEVIATION_LIMIT_FACTOR_FOR_WATER_VALUE = 0.007;
		private const int MAX_NO_OF_ALLOWED_BAD_WATER_VALUES_IN_A_ROW = 5; 

		/// <summary>
		/// Adds the reading first, then answers false until 10 readings exist. Past 10, the oldest
		/// is dropped, the list is sorted by value, and the element at Count / 2 (index 5 of 10) is
		/// taken as the median. The reading passes when it is within 0.7 % of median minus offset:
		/// a median of 100000 with an offset of 20000 gives a limit of 0.007 * 80000 = 560 counts.
		/// </summary>
		private static bool IsWaterLevelOk(UInt32 aWaterLevel, UInt32 offset, bool UV)
		{
			storedWaterValues(UV).Add(new SingleWaterValue(aWaterLevel));
			if (storedWaterValues(UV).Count < NO_OF_STORED_WATER_VALUES)
				return false;
			if (storedWaterValues(UV).Count > NO_OF_STORED_WATER_VALUES)
				SortAndRemove(UV);

			storedWaterValues(UV).Sort(new WaterValueComparerWaterValue());
			UInt32 median = storedWaterValues(UV)[storedWaterValues(UV).Count / 2].WaterValue;
			return Math.Abs((double)aWaterLevel - (double)median) < (DEVIATION_LIMIT_FACTOR_FOR_WATER_VALUE * (median - offset));
		} 
		#endregion

		#region privates
		UInt32 theDelay;

		#endregion privates;

		#region constructors

		public RepeatabilityInjectionWP(UInt32 aDelay) : base(true)
		{
			Priority = 7394;
			theDelay = aDelay;
		}

		#endregion

		#region publics

		internal Sample theH2O;
		internal UInt32 SampleVolume;
		internal UInt32 H2OVolume;
		public bool NO2Repeatability;
		
		#endregion 
		protected override void DoExecute()
		{

			int errorreturn = 0;
			int noOfWaterBlanksToMeasure;
			// Attempts allowed = readings still missing from the history plus 5. An empty history
			// gives 10 - 0 + 5 = 15 blanks; a full one gives 10 - 10 + 5 = 5.
			noOfWaterBlanksToMeasure = NO_OF_STORED_WATER_VALUES - storedWaterValues(NO2Repeatability).Count + MAX_NO_OF_ALLOWED_BAD_WATER_VALUES_IN_A_ROW;

			do 
			{
				if (NO2Repeatability)
					Prepare((WavelengthNames.WavelengthUV), 1);
				else
					Prepare((WavelengthNames.WavelengthVIS), 1);
				noOfWaterBlanksToMeasure--;
				// Stops on the first accepted blank; otherwise reports progress, washes and tries
				// again. When the attempts run out, the loop ends and the injection proceeds
				// without an accepted blank.
				if (IsWaterLevelOk(WaterLevel, Offset, NO2Repeatability))
					break;

				int storedValuesNeeded = NO_OF_STORED_WATER_VALUES - storedWaterValues(NO2Repeatability).Count;
				if (storedValuesNeeded > 0)
					ViewFacade.GetUniqueInstance().DispatchRunInformation(new SimpleFeedbackRI(string.Format("Gathering statistics for solvent blanks (to be able to detect bad solvent blanks).\r\nNeed {0} more solvent blanks.", storedValuesNeeded)));
				else
					ViewFacade.GetUniqueInstance().DispatchRunInformation(new SimpleFeedbackRI("Getting a new solvent blank."));
				
				theWashVirtualDevice.WashSystem(false);
				
      
			} while (noOfWaterBlanksToMeasure > 0);

			errorreturn |= (int)(theCannula.GotoPosition(theSample));
			// Sample and water are drawn one after the other into the pipetting pump at low speed,
			// and FinishUp is passed their combined volume.
			errorreturn |= (int)(thePipettingPump.Aspirate(SampleVolume, PipettingPump.Speed.sLow, 3000));	//SLOW!!

			errorreturn |= (int)theCannula.GotoPosition(theH2O);
			errorreturn |= (int)thePipettingPump.Aspirate(H2OVolume, PipettingPump.Speed.sLow, 3000);		//SLOW!!

			StartMeasurementThread(500000 / 4000, 24, theDelay); //125, 24
			string errorMsg = FinishUp(SampleVolume + H2OVolume);

			//Log
			LogMaster.AddToLog(LogMaster.Filter_ProductionTest, string.Format("WaterValue\t{0}\n", WaterLevel));
			StringBuilder valueList = new StringBuilder();
			valueList.Append("Compensated Values\r\n");
			valueList.Append("Time (ms)\tA/D Counts\r\n");
			// Times are logged relative to the first sample, so the first row shows 0.
			uint offset = Times[0];
			for (int i = 0; i < CompensatedValues.Length; i++)
				valueList.Append(string.Format("{0}\t{1}\r\n", Times[i] - offset, CompensatedValues[i]));
			LogMaster.AddToLog(LogMaster.Filter_ProductionTest, valueList.ToString());

			// The error is thrown only after logging, so the curve is recorded even when FinishUp
			// reports a problem.
			if (errorMsg != "")
				throw new AirGapIssueException(errorMsg);
		}

		#region Dependencies
		/// <summary>
		/// Main has to override this method in the workpackages it controls
		/// </summary>
		/// <param name="items"></param>
		protected override bool DoRequestLock(List<LockableResource> items)
		{
			// The lock is refused while the water rack is ejected. Otherwise the water sample and
			// its rack are locked in addition to what the base class locks.
			if (theH2O.theRack.theRackHolder.IsEjected()) return false;

			items.Add(theH2O);
			items.Add(theH2O.theRack);
			return base.DoRequestLock(items);
		}

		protected override bool CheckDependentOnRack(MILEDEX.DeviceProxies.Rack aRack)
		{
			if (theH2O.theRack == aRack) return true;
			return base.CheckDependentOnRack(aRack);
		}

		protected override bool CheckDependentOnSample(MILEDEX.CannulaStop.Sample aSample)
		{
			if (theH2O == aSample) return true;
			return base.CheckDependentOnSample(aSample);
		} 
		#endregion
	}

}
