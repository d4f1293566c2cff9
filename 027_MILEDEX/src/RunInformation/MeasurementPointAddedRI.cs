/*
 * Records one added measurement point. The constructor copies every argument into a public field:
 * concentration, status code, analyte, timestamp, position number, vial ID and whether the point
 * came from a bottle.
 */
using System;

namespace MILEDEX.RunInformation
{
    // This class gives information about an added measurement point
  
    public class MeasurementPointAddedRI : RunInfo
    {
        #region Constructors

        public MeasurementPointAddedRI(double aConcentration, object aCode, string anAnalyte, DateTime aDateTime, int posNumber, string vialID, bool isBottle)
        {
            MeasuredConcentration = aConcentration;
            this.measurementStatus = aCode;
            this.AnalyteCode = anAnalyte;
            this.theDateTime = aDateTime;
            IsBottle = isBottle;
            thePosition = posNumber;
            VialID = vialID;
        }
        #endregion

        #region Public  properties

        /// <summary>
        /// Field initializers run before the constructor body, so the NaN, empty-string and
        /// MinValue defaults here are always replaced by the constructor arguments.
        /// </summary>
        public double MeasuredConcentration = double.NaN;

        public object measurementStatus;
        public string AnalyteCode = "";
        public DateTime theDateTime = DateTime.MinValue;

        public int thePosition;
        public bool IsBottle;
        public string VialID;
        #endregion
    };
}
