using System;
using System.Collections;

namespace MILEDEX.ViewLibrary
{
	/// <summary>
	/// Summary description for ControlSamplePoint.
	/// </summary>
    public class ControlSamplePoint : SeriesBase.XYPoint, IComparable
    {
        public string AnalyteCode;
        public int RackType;
        public int RackIndividualCode;
        public DateTime RackExpireDate;

        public bool IsAutoControl;
        public string CalibratorType;
        public MILEDEX.ViewLibrary.Enumerations.AutoControlResultEnum AutoControlResult = MILEDEX.ViewLibrary.Enumerations.AutoControlResultEnum.NotSet;
        #region IComparable Members

        /// <summary>
        /// The argument is compared first, so a default sort gives descending analyte codes.
        /// Objects of other types compare as equal.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is ControlSamplePoint)
            {
                return string.Compare((obj as ControlSamplePoint).AnalyteCode, this.AnalyteCode);
            }
            return 0;
        }

        #endregion
    }

    /// <summary>
    /// Sorts the object of ControlSamplePoint to bring them in alphabetical order
    /// regarding the name of the analyte code.
    /// </summary>
    public class CompareAnalyte : IComparer
    {
        #region IComparer Members

        /// <summary>
        /// Sort keys are analyte code, then calibrator type, both ascending, then time with the
        /// newest first.
        /// </summary>
        int IComparer.Compare(object x, object y)
        {
            if (x is ControlSamplePoint &&
                y is ControlSamplePoint)
            {
                int compareValue = string.Compare(
                    (x as ControlSamplePoint).AnalyteCode,
                    (y as ControlSamplePoint).AnalyteCode);
                if (compareValue == 0)
                {
                    compareValue = string.Compare(
                    (x as ControlSamplePoint).CalibratorType,
                    (y as ControlSamplePoint).CalibratorType);
                    if (compareValue == 0)
                    {

                        if ((x as ControlSamplePoint).Time == (y as ControlSamplePoint).Time)
                        {
                            return 0;
                        }
                        else if ((x as ControlSamplePoint).Time < (y as ControlSamplePoint).Time)
                        {
                            return 1;
                        }
                        else
                            return -1;
                    }
                    else return compareValue;

                }
                else return compareValue;
            }
            else if (y == null)
                return 1;
            else if (x == null)
                return -1;
            else
                // Trying to comare something different than a ControlSamplePoint !?!
                return 0;
        }

        #endregion
    }

    /// <summary>
    /// Sorts the object of ControlSamplePoint to bring them in chronological order.
    /// If two object has the same time stamp they will be sorted in alphabetical order
    /// regarding the name of their analyte code.
    /// </summary>
    public class CompareDate : IComparer
    {
        #region IComparer Members

        /// <summary>
        /// Sorts newest first. Points with the same time are ordered by analyte code, ascending.
        /// </summary>
        int IComparer.Compare(object x, object y)
        {
            if (x is ControlSamplePoint &&
                y is ControlSamplePoint)
            {
                if ((x as ControlSamplePoint).Time == (y as ControlSamplePoint).Time)
                {
                    return string.Compare(
                        (x as ControlSamplePoint).AnalyteCode,
                        (y as ControlSamplePoint).AnalyteCode);
                }
                else if ((x as ControlSamplePoint).Time < (y as ControlSamplePoint).Time)
                {
                    return 1;
                }
                else
                    return -1;
            }
            else if (y == null)
                return 1;
            else if (x == null)
                return -1;
            else
                // Trying to comare something different than a ControlSamplePoint !?!
                return 0;
        }

        #endregion
    }

}
