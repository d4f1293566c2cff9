/*
 * Keeps the most recent control sample's details in static fields. Only one shared copy exists for
 * the whole process, so each new write replaces the previous sample.
 */
using System;

namespace MILEDEX
{
    namespace OSAccess
    {
        public class LastControlSample
        {
            public static string AlleLiaID;
            public static string Analyte;
            public static string theLevel;
            public static DateTime theDateTime;
            public static double theValue;
            public static string Unit;
            public static int AnalysisPosition;
            public static bool ResultOK;
            public static bool ControlOK;
        }
    }
}
