using MILEDEX.CannulaStop;

namespace MILEDEX.CoreLibrary
{
	/// <summary>
	/// Interface for the factory that creates Calibration objects.
	/// </summary>
	public interface ICalibrationFactory
	{
		/// <summary>
		/// Builds a calibration for a reagent, calibrator and linearity interval.
		/// </summary>
		Calibration GetCalibration(Reagent aReagent, Calibrator aCalibrator, LinearityInterval aLinearityInterval);
	}
}
