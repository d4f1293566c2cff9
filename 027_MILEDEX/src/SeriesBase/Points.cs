using System;

namespace MILEDEX.SeriesBase
{
    /// <summary>
    /// A time-stamped point of a graph. Points sort by time (Series.Sort, EventSeries.Sort).
    /// </summary>
    public abstract class AbstractPoint : IComparable
    {
        public DateTime Time;

        public int CompareTo(object obj)
        {
            return Time.CompareTo((obj as AbstractPoint).Time);
        }
    }

    /// <summary>
    /// A measured value of a series.
    /// </summary>
    public class XYPoint : AbstractPoint
    {
        public double Concentration;
        public uint AttemptNo;
        public SampleStatusCode SampleStatus;
        /// <summary>Hidden points stay in the series but are drawn greyed; not part of Equals.</summary>
        public bool Hidden;

        /// <summary>Display options of the trend graphs: whether points with these statuses are marked.</summary>
        public static bool ShowUnderDetectionLimit = true;
        public static bool ShowOutsideReportableRange = true;
        public static bool ShowAboveLinearityInterval = true;

        public string FormattedValue()
        {
            return FormattedValue(2);
        }

        public string FormattedValue(int decimals)
        {
            return Concentration.ToString("F" + decimals);
        }

        /// <summary>
        /// With markStatus the value carries the status mark that the graphs read (CEGraphics): '*'
        /// under the detection limit, '>' above the linearity limit, '^', 'v', 'w' above, below,
        /// outside the reportable range. Where the Show option of that status is off, the mark's
        /// code stands in place of the value ("*DL", ">LL", "^RR", "vRR", "wRR").
        /// </summary>
        public string FormattedValue(int decimals, bool markStatus)
        {
            string mark, code;
            bool show;
            switch (markStatus ? SampleStatus : SampleStatusCode.measurement_OK)
            {
                case SampleStatusCode.under_detection_limit: mark = "*"; code = "DL"; show = ShowUnderDetectionLimit; break;
                case SampleStatusCode.above_linearity_limit: mark = ">"; code = "LL"; show = ShowAboveLinearityInterval; break;
                case SampleStatusCode.above_reportable_range: mark = "^"; code = "RR"; show = ShowOutsideReportableRange; break;
                case SampleStatusCode.below_reportable_range: mark = "v"; code = "RR"; show = ShowOutsideReportableRange; break;
                case SampleStatusCode.outside_reportable_range: mark = "w"; code = "RR"; show = ShowOutsideReportableRange; break;
                default: return FormattedValue(decimals);
            }
            return mark + (show ? FormattedValue(decimals) : code);
        }

        /// <summary>
        /// Points are equal when they carry the same measurement; used to find a copied point again.
        /// </summary>
        public override bool Equals(object obj)
        {
            XYPoint other = obj as XYPoint;
            return other != null && other.GetType() == GetType() && other.Time == Time
                && other.Concentration.Equals(Concentration) && other.AttemptNo == AttemptNo
                && other.SampleStatus == SampleStatus;
        }

        public override int GetHashCode()
        {
            return Time.GetHashCode();
        }
    }

    /// <summary>
    /// A patient sample point, stored per recording (MDMeasurement rows).
    /// </summary>
    public class XYPointMD : XYPoint
    {
        public string Unit;
        public int RecordingIdentityDB;
        public string VialID;

        public XYPointMD()
        {
        }

        public XYPointMD(DateTime time, double concentration, string unit, uint attemptNo,
            SampleStatusCode sampleStatus, int recordingIdentityDB, string vialID)
        {
            Time = time;
            Concentration = concentration;
            Unit = unit;
            AttemptNo = attemptNo;
            SampleStatus = sampleStatus;
            RecordingIdentityDB = recordingIdentityDB;
            VialID = vialID;
        }

        public override bool Equals(object obj)
        {
            return base.Equals(obj) && (obj as XYPointMD).RecordingIdentityDB == RecordingIdentityDB
                && (obj as XYPointMD).VialID == VialID;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>As the points list shows it (FormMDPoints): time, value with its status mark, unit.</summary>
        public override string ToString()
        {
            return string.Format("{0:g}  {1} {2}", Time, FormattedValue(2, true), Unit);
        }
    }

    /// <summary>
    /// A patient event (a text at a time).
    /// </summary>
    public class EventPoint : AbstractPoint
    {
        public string EventText;

        public EventPoint()
        {
        }

        public EventPoint(DateTime time, string eventText)
        {
            Time = time;
            EventText = eventText;
        }

        public override bool Equals(object obj)
        {
            EventPoint other = obj as EventPoint;
            return other != null && other.Time == Time && other.EventText == EventText;
        }

        public override int GetHashCode()
        {
            return Time.GetHashCode();
        }

        /// <summary>As the events list shows it (FormEvents).</summary>
        public override string ToString()
        {
            return string.Format("{0} - {1}", Time, EventText);
        }
    }
}
