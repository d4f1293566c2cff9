using System;
using System.Collections;
using System.Threading;

namespace MILEDEX.SeriesBase
{
    /// <summary>
    /// Identifies whose series it is: the patient ID, or the admission's Guid when the admission
    /// has no patient ID. Compares with another identifier, a patient ID string or a Guid;
    /// patient IDs compare ignoring case, as MILEDEX.Data.Patient does.
    /// </summary>
    public class PatientIdentifier
    {
        private readonly string _patientID;
        private readonly Guid _uniqueID;

        public PatientIdentifier(string patientID)
        {
            _patientID = patientID;
        }

        public PatientIdentifier(Guid uniqueID)
        {
            _uniqueID = uniqueID;
        }

        public override bool Equals(object obj)
        {
            if (obj is PatientIdentifier other)
                return _patientID == null ? other._patientID == null && _uniqueID == other._uniqueID
                    : string.Equals(_patientID, other._patientID, StringComparison.OrdinalIgnoreCase);
            if (obj is string s)
                return _patientID != null && string.Equals(_patientID, s, StringComparison.OrdinalIgnoreCase);
            if (obj is Guid g)
                return _patientID == null && _uniqueID == g;
            return false;
        }

        public override int GetHashCode()
        {
            return _patientID == null ? _uniqueID.GetHashCode() : _patientID.ToUpperInvariant().GetHashCode();
        }

        public override string ToString()
        {
            return _patientID ?? _uniqueID.ToString();
        }
    }

    /// <summary>
    /// The measured points (XYPoint) of one analyte at one catheter location for one patient.
    /// Readers and writers on other threads bracket their access with BeginLock/EndLock.
    /// </summary>
    public abstract class Series
    {
        public string AnalyteCode;
        public string CatheterLocation;
        public string DisplayUnit;
        public bool Calculated;
        public PatientIdentifier thePatientIdentifier;
        public ArrayList theXYPoints = new ArrayList();
        private readonly object _lock = new object();

        public void BeginLock()
        {
            Monitor.Enter(_lock);
        }

        public void EndLock()
        {
            Monitor.Exit(_lock);
        }

        /// <summary>Orders the points by time.</summary>
        public void Sort()
        {
            theXYPoints.Sort();
        }

        /// <summary>
        /// Shows the series in another unit: every concentration is multiplied by factor.
        /// </summary>
        public void UpdateDisplayUnit(string newUnit, double factor)
        {
            BeginLock();
            try
            {
                foreach (XYPoint point in theXYPoints)
                    point.Concentration *= factor;
                DisplayUnit = newUnit;
            }
            finally
            {
                EndLock();
            }
        }
    }

    /// <summary>
    /// The events (EventPoint) of one patient.
    /// </summary>
    public class EventSeries
    {
        public PatientIdentifier thePatientIdentifier;
        public ArrayList theEventPoints = new ArrayList();
        private readonly object _lock = new object();

        public void BeginLock()
        {
            Monitor.Enter(_lock);
        }

        public void EndLock()
        {
            Monitor.Exit(_lock);
        }

        /// <summary>Orders the events by time.</summary>
        public void Sort()
        {
            theEventPoints.Sort();
        }
    }

    /// <summary>
    /// The time format the screens use for clock times.
    /// </summary>
    public static class MyCultureInfo
    {
        public static string ShortTimeFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;

        /// <summary>Takes the short time pattern of the current culture again (after a language change).</summary>
        public static void SetShortTimeFormat()
        {
            ShortTimeFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
        }
    }
}
