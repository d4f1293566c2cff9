/*
 * Converts raw analog-to-digital counts into levels and takes single readings through the machine
 * controller. The level scale maps a span of ReferenceLevelCount minus ZeroLevelCount counts above
 * a caller-supplied offset onto ReferenceLevel. MeasureSingle runs a one-reading measurement
 * command and hands back the raw count, which callers can pass to CountToLevel.
 */
using System;

namespace MILEDEX.DeviceProxies
{
	/// <summary>
	/// Description of ADConverterProxy.
	/// </summary>
	internal class ADConverter : DeviceProxy
	{
		internal const UInt32 ReferenceLevelCount = 2706000;
		internal const UInt32 ZeroLevelCount = 1500000;
        internal const double ReferenceLevel = 4020;
		
		private CoreLibrary.MachineController theMachineController = CoreLibrary.MachineController.GetUniqueInstance();

		
		/// <summary>
		/// Subtracts the caller's offset rather than ZeroLevelCount and divides by the
		/// 1206000-count span, so with offset 1500000 a count of 2103000 gives 0.5 × 4020 = 2010. A
		/// count below the offset gives a negative level.
		/// </summary>
		internal double CountToLevel(UInt32 count, UInt32 offset)
		{
			double fzeroLevelCount= ZeroLevelCount;

			double fUsedFACTCount = (ADConverter.ReferenceLevelCount);
			
			double temp = (double)count - (double)offset;
			
			double offset_percentage = temp / (fUsedFACTCount-fzeroLevelCount);
			
			return offset_percentage * ADConverter.ReferenceLevel;

		}

        internal double[] CountToLevel(UInt32[] counts, UInt32 offset)
		{
			double[] levels = new double[counts.Length];

			for (int i=counts.Length-1; i>=0;i--)
			{
				levels[i] = CountToLevel(counts[i], offset);
			}
			return levels;
		}

		/// <summary>
		/// Runs a one-reading command through RunCommand and overwrites theResult with Values[0].
		/// It returns the status that RunCommand wrote into theCRStatus.
		/// </summary>
		internal CoreLibrary.HardwareCommandResult MeasureSingle (Commands.MeasurementSource theSource, ref UInt32 theResult, UInt32 timeSlot)
		{
			try
			{
				CoreLibrary.HardwareCommandResult theCRStatus = CoreLibrary.HardwareCommandResult.All_OK;

				Commands.GetMeasurementCommand thisMeasurement = new MILEDEX.Commands.GetMeasurementCommand();
				thisMeasurement.theMeasurementSource = theSource;
				thisMeasurement.NoOfReadings = 1;

				theMachineController.RunCommand(thisMeasurement, 1, ref theCRStatus);

				theResult = thisMeasurement.Values[0];

				return theCRStatus;
			}
			catch (Exception e)
			{
				throw e;
			}

		}

	}
}
