using MILEDEX.CoreLibrary;
using MILEDEX.CannulaStop;

namespace MILEDEX.Calculations {
    /// <summary>
    /// This class is the factory class for the creation of Calibration objects. It always uses time dependent calibration.
    /// </summary>
    public class CalibrationFactory : ICalibrationFactory {
        /// <summary>
        /// Explicit interface implementation, so this method is reachable only through an
        /// ICalibrationFactory reference. Every call returns a new TimeDependentCalibration,
        /// whatever the reagent, calibrator or interval.
        /// </summary>
        Calibration ICalibrationFactory.GetCalibration(Reagent aReagent, Calibrator aCalibrator, LinearityInterval aLinearityInterval) {
            // Create the time dependent calibration
            return new TimeDependentCalibration(aReagent, aCalibrator, aLinearityInterval);
        }
    }
}
