using System;
using System.Collections.Generic;
using MILEDEX.Chemistry;
using MILEDEX.Commands;

namespace MILEDEX.CoreLibrary
{
    /// <summary>
    /// Represents specifics of a particular reagent in Rennodex.
    /// </summary>
    public class ReagentType
    {
        public static List<ReagentType> availableReagentTypes = new List<ReagentType>();
        public string Code;

        /// <summary>
        /// Instance of a parent class containing reagent composite types with their own code and volume settings
        /// </summary>
        internal List<ReagentCompositeType> theReagentCompositeTypes = new List<ReagentCompositeType>();
        /// <summary>
        /// The first number of measurements recorded at detector when reagent of this type is in place (for blank and calibration measurements)
        /// </summary>
        public uint NoOfMeasurements = 29;
        /// <summary>
        /// Time interval in microseconds between measurements for blank and calibration measurements 
        /// </summary>
        public uint MeasurementInterval = 1000;
        /// <summary>
        /// The wave length of the light hitting the detector when reagent is added
        /// </summary>
        public WavelengthNames usedWavelength;
        /// <summary>
        /// The analyte that is calibrated and measured on with this reagent
        /// </summary>
        public Analyte theAnalyte;
        /// <summary>
        /// The timespan after which a new calibration should be triggered if no calibration has been done recently
        /// </summary>
        public TimeSpan CalibrationInterval;
        /// <summary>
        /// If no calibration has been done between (DelayTimeInIntervals x time between RENNODEX start reagent administration awareness) and (successful calibration)
        /// Then the time of the last successful calibration should be modified by timespan MaxAllowedCalibrationInterval
        /// </summary>
        public bool UseExtremeMax;
        /// <summary>
        /// Behaves as described in above line.
        /// </summary>
        public TimeSpan MaxAllowedCalibrationInterval;
        /// <summary>
        /// Behaves as described two lines above.
        /// </summary>
        public uint DelayTimeInIntervals;
        /// <summary>
        /// Should a blank measurement be performed separately from a calibration measurement?
        /// </summary>
        public bool UseBlank;

        public LinearityInterval theLinearityInterval;

        public List<ReagentTypeLinearityIntervalSetting> theReagentTypeLinearityIntervalSettings = new List<ReagentTypeLinearityIntervalSetting>();

        public static ReagentType GetReagentTypeFromCode(String reagentTypeCode)
        {
            foreach (ReagentType rt in availableReagentTypes)
            {
                // Prefix match: the first type in the list whose code begins the given code wins,
                // so the list order decides between overlapping codes. Throws if the given code is
                // null.
                if (reagentTypeCode.StartsWith(rt.Code))
                    return rt;
            }
            return null;
        }

        /// <summary>
        /// Returns the reagent type with this analyte
        /// </summary>
        /// <param name="anAnalyte"></param>
        /// <returns></returns>
        public static ReagentType GetFirstReagentTypeFromAnalyte(Analyte anAnalyte)
        {
            foreach (ReagentType rt in availableReagentTypes)
            {
                // Throws if any type listed before the match has no analyte.
                if (rt.theAnalyte.Equals(anAnalyte))
                    return rt;
            }
            return null;
        }

        private ReagentTypeLinearityIntervalSetting GetReagentTypeLinearityIntervalSetting(LinearityInterval linInt)
        {
            foreach (ReagentTypeLinearityIntervalSetting rts in theReagentTypeLinearityIntervalSettings)
            {
                if (rts.theLinearityInterval.Equals(linInt))
                    return rts;
            }
            // Each interval in use must have a setting; otherwise this throws.
            throw new ApplicationException("Linearity interval unknown for reagent type. Error code: ard2231");
        }

        public double GetDetectionLimit(LinearityInterval linearityInterval)
        {
            return GetReagentTypeLinearityIntervalSetting(linearityInterval).DetectionLimit;
        }

        public double GetInitialAbsorbanceBlankMax(LinearityInterval linearityInterval)
        {
            return GetReagentTypeLinearityIntervalSetting(linearityInterval).InitialAbsorbanceBlankMax;
        }

        public double GetInitialAbsorbanceBlankMin(LinearityInterval linearityInterval)
        {
            return GetReagentTypeLinearityIntervalSetting(linearityInterval).InitialAbsorbanceBlankMin;
        }

        /// <summary>
        /// Uses the type's own current interval, not one passed in.
        /// </summary>
        public TimeSpan GetLife()
        {
            return GetReagentTypeLinearityIntervalSetting(theLinearityInterval).Life;
        }

        public double GetLinearityLimit(LinearityInterval linearityInterval)
        {
            return GetReagentTypeLinearityIntervalSetting(linearityInterval).LinearityLimit;
        }

        public double GetTimeZeroOffset(LinearityInterval linearityInterval)
        {
            return GetReagentTypeLinearityIntervalSetting(linearityInterval).TimeZeroOffset;
        }

        public double GetTimeZeroOffsetDeviationLimit(LinearityInterval linearityInterval)
        {
            return GetReagentTypeLinearityIntervalSetting(linearityInterval).TimeZeroOffsetDeviationLimit;
        }

        public double GetBlankSlopeMax(LinearityInterval linearityInterval)
        {
            return GetReagentTypeLinearityIntervalSetting(linearityInterval).BlankSlopeMax;
        }   
        
        public double GetBlankSlopeMin(LinearityInterval linearityInterval)
        {
            return GetReagentTypeLinearityIntervalSetting(linearityInterval).BlankSlopeMin;
        }

        public double GetSampleTimeZeroOffset(LinearityInterval linearityInterval)
        {
            return GetReagentTypeLinearityIntervalSetting(linearityInterval).SampleTimeZeroOffset;
        }

        public double GetSampleTimeZeroDeviationLimit(LinearityInterval linearityInterval)
        {
            return GetReagentTypeLinearityIntervalSetting(linearityInterval).SampleTimeZeroDeviationLimit;
        }

        public uint GetSampleVolume(LinearityInterval linearityInterval)
        {
            return GetReagentTypeLinearityIntervalSetting(linearityInterval).SampleVolume;
        }
    }

    public class ReagentTypeLinearityIntervalSetting
    {
        public LinearityInterval theLinearityInterval;
        public double DetectionLimit;
        public double InitialAbsorbanceBlankMax;
        public double InitialAbsorbanceBlankMin;
        public TimeSpan Life;
        public double LinearityLimit;
        public double TimeZeroOffset;
        public double TimeZeroOffsetDeviationLimit;
        public double BlankSlopeMax;
        public double BlankSlopeMin;
        public double SampleTimeZeroOffset;
        public double SampleTimeZeroDeviationLimit;
        public uint SampleVolume;
    }
}
