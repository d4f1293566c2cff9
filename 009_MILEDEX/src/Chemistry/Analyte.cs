using System;
using System.Collections.Generic;

namespace MILEDEX.Chemistry
{
    /// <summary>
    /// Model of an Analyte
    /// </summary>
    public class Analyte : Variable
    {
        public string Code;
        public double MolarWeight;
        public int UsageFilter;
        public int AnalysisInjections;

        public override bool Equals(Object obj)
        {
            if (obj is Analyte)
            {
                // Two analytes are equal when their codes are equal, regardless of any other
                // field.
                return (this.Code).CompareTo((obj as Analyte).Code) == 0;
            }
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            // The hash code follows Code with the same comparison Equals uses, so equal analytes
            // hash alike in hash-based collections.
            return this.Code == null ? 0 : StringComparer.CurrentCulture.GetHashCode(this.Code);
        }

        public bool Enabled(int currentUsageFilter)
        {
            // A higher UsageFilter keeps the analyte enabled under more filter settings, and equal
            // values count as enabled.
            return this.UsageFilter >= currentUsageFilter;
        }
        /// <summary>
        /// Unit in use for CLIA results.
        /// </summary>
        public Unit CLIAUnit { get; internal set; }
        public static List<Analyte> availableAnalytes = new List<Analyte>();

        /// <summary>
        /// Linear search by exact, case-sensitive code, returning null when nothing matches or the
        /// list is empty.
        /// </summary>
        public static Analyte GetAnalyteFromCode(string analyteCode)
        {
            foreach (Analyte anAnalyte in availableAnalytes)
            {
                if (anAnalyte.Code.Equals(analyteCode))
                {
                    return anAnalyte;
                }
            }
            return null;
        }
    }
}
