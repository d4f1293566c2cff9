/*
 * Carries one newly added control sample measurement: concentration, status, analyte, time and a
 * position number, with a flag marking it as a bottle position.
 */
using System;

namespace MILEDEX.RunInformation
{
	/// <summary>
	/// Run information class that hold information about Control Sample Point .
	/// </summary>
	public class ControlSamplePointAddedRI : RunInfo
	{
        /// <summary>
        /// Initializers run before the constructor body, so these defaults are always replaced by
        /// the arguments.
        /// </summary>
        public double MeasuredConcentration = double.NaN;
        public object measurementStatus;
        public string AnalyteCode = "";
        public DateTime theDateTime = DateTime.MinValue;
        public int thePosition;
        public bool IsBottle;
        public ControlSamplePointAddedRI(double aConcentration, object aCode, string anAnalyte, DateTime aDateTime, int posNumber, bool isBottle)
        {
            MeasuredConcentration = aConcentration;
            measurementStatus = aCode;
            AnalyteCode = anAnalyte;
            theDateTime = aDateTime;
            this.IsBottle = isBottle;
            this.thePosition = posNumber;
        }
    }
}
