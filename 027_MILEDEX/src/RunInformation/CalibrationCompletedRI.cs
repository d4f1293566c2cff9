using System;

namespace MILEDEX.RunInformation
{
    /// <summary>
    /// Run information class to represent a message that signals the calibration is complete on one analyte.
    /// </summary>
    public class CalibrationCompletedRI : RunInfo
    {
        public string AnalyteCode;
        public string linearityInterval;
        public DateTime calibTime;

        /// <summary>
        /// linearityInterval and calibTime are not set here; the sender must fill them in.
        /// </summary>
        public CalibrationCompletedRI(string analyteCode)
        {
            this.AnalyteCode = analyteCode;
        } // CalibrationCompletedRI
    } // CalibrationCompletedRI
}
