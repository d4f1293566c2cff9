/*
 * Keeps a name-keyed list of substances, each with a minimum, maximum and factor. Every lookup is
 * a linear search on an exact, case-sensitive name match. The constructor seeds six substances
 * with the wide default range of -100000 to 100000 and factor 1. SetSubstance updates a matching
 * entry in place or appends a new one, so names stay unique as long as entries are added only
 * through it. The evaluated getters return stored bounds only when UseReportableRanges is set, and
 * looking up an unknown name throws.
 */
using System;
using System.Collections.Generic;

namespace MILEDEX
{
    namespace OSAccess
    {
        /// <summary>
        /// A Substance built from just a name keeps range 0 to 0 and factor 1, unlike the ±100000
        /// defaults that ReportableRanges applies.
        /// </summary>
        class Substance
        {
            internal string Name = "";
            private double _Min = 0;
            private double _Max = 0;
            internal double Factor = 1;


            public Substance(string aName)
            { Name = aName; }

            public Substance(string aName, double aMin, double aMax, double aFactor)
            {
                Name   = aName;
                Min    = aMin;
                Max    = aMax;
                Factor = aFactor;
            }

            internal double Min
            {
                get { return _Min; }
                set { _Min = value; }
            }

            internal double Max
            {
                get { return _Max; }
                set { _Max = value; }
            }
        }

        public class ReportableRanges
        {
            public const string InifileName = @"C:\PELNOVIK\MCU\CLIA\ReportableRanges.ini";
            /// <summary>
            /// Off by default, so GetEvaluatedMin and GetEvaluatedMax return the wide constants
            /// until this is enabled.
            /// </summary>
            public bool UseReportableRanges = false;

            #region /// Max and Min Values
            internal const double MaxValue =  100000;
            internal const double MinValue = -100000;
            #endregion

            /// <summary>
            /// Entries stay in insertion order, and the first entry with a matching name wins every
            /// lookup.
            /// </summary>
            internal List<Substance> theSubstances = new List<Substance>();

            public ReportableRanges()
            {
                SetSubstance("Glucose");
                SetSubstance("Lactate");
                SetSubstance("Pyruvate");
                SetSubstance("Glycerol");
                SetSubstance("Glutamate");
                SetSubstance("Urea");
            }

            /// <summary>
            /// On an existing name this resets the bounds to ±100000 and the factor to 1,
            /// discarding any earlier values.
            /// </summary>
            public void SetSubstance(string aName)
            {
                SetSubstance(aName, MinValue, MaxValue, 1);
            }

            /// <summary>
            /// An existing entry is modified in place, so any Substance reference obtained earlier
            /// sees the new values.
            /// </summary>
            public void SetSubstance(string aName, double aMin, double aMax, double aFactor)
            {
                foreach (Substance s in theSubstances)
                {
                    if( s.Name.Equals(aName) == true)
                    {
                        s.Min    = aMin;
                        s.Max    = aMax;
                        s.Factor = aFactor;
                        return;
                    }
                }
                theSubstances.Add(new Substance(aName, aMin, aMax, aFactor));
            }

            /// <summary>
            /// Unlike the four-argument overload, this leaves an existing Factor untouched. If
            /// Glucose had factor 18, it keeps 18, while a newly added name gets factor 1.
            /// </summary>
            public void SetSubstance(string aName, double aMin, double aMax)
            {
                foreach (Substance s in theSubstances)
                {
                    if (s.Name.Equals(aName) == true)
                    {
                        s.Min = aMin;
                        s.Max = aMax;
                        return;
                    }
                }
                theSubstances.Add(new Substance(aName, aMin, aMax, 1));
            }

            /// <summary>
            /// Throws rather than returning a default when the name is absent.
            /// </summary>
            public double GetMin(string aName)
            {
                foreach(Substance s in theSubstances)
                {
                    if (s.Name.Equals(aName) == true)
                    {
                        return s.Min;
                    }
                }
                throw new Exception(string.Format("Cannot get Min from a substance ({0}) that is not created", aName));
            }

            /// <summary>
            /// With UseReportableRanges false, this returns 100000 even for an unknown name and
            /// does not throw. With it true, an unknown name throws from GetMax.
            /// </summary>
            public double GetEvaluatedMax(string aName)
            {
                if (UseReportableRanges)
                    return GetMax(aName);
                return MaxValue;
            }

            /// <summary>
            /// Mirrors GetEvaluatedMax: it returns -100000 when ranges are off, and the stored Min
            /// or an exception when they are on.
            /// </summary>
            public double GetEvaluatedMin(string aName)
            {
                if (UseReportableRanges)
                    return GetMin(aName);
                return MinValue;
            }

            public double GetMax(string aName)
            {
                foreach (Substance s in theSubstances)
                {
                    if (s.Name.Equals(aName) == true)
                    {
                        return s.Max;
                    }
                }
                throw new Exception(string.Format("Cannot get Max from a substance ({0}) that is not created", aName));
            }

            /// <summary>
            /// Returns the stored object itself, so setting its Min, Max or Factor changes the
            /// range held in the list.
            /// </summary>
            internal Substance GetSubstance(string aName)
            {
                foreach (Substance s in theSubstances)
                {
                    if (s.Name.Equals(aName) == true)
                    {
                        return s;
                    }
                }
                throw new Exception(string.Format("Substance ({0}) is not created", aName));
            }
        }
    }
}
