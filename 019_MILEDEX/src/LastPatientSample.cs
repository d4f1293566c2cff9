/*
 * Keeps the most recent patient sample's details, including identity, catheter, vial and result,
 * in static fields. Only one shared copy exists per process, so each write overwrites the previous
 * sample.
 */
using System;

namespace MILEDEX
{
    namespace OSAccess
    {
        public class LastPatientSample
        {
            public static string AlleLiaID;
            public static int PatientNumber;
            public static string PatientID;
            public static string LastName;
            public static string FirstName;
            public static string Analyte;
            public static string Catheter;
            public static DateTime theDateTime;
            public static double theValue;
            public static string Unit;
            public static string VialID;
            public static int AnalysisPosition;
            public static bool ResultOK;
        }
    }
}
