using System.IO;
using System.Linq;
using Microsoft.Win32;
using MILEDEX.Database;
using MILEDEX.OSAccess;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using System.Data.Common;
using System.Data.SqlClient;

namespace MILEDEX.DatabaseAdminCe
{
	public partial class RennodexDBAdmin : IDatabaseAdminCe
	{

		#region Public methods

		/// <summary>
		/// Sets the built-in control sample concentrations, replaces them from the settings file
		/// when one is given, then derives a MAX and MIN response limit for each calibrator level,
		/// analyte and linearity interval. The limits are computed only here, so this must run
		/// before GetCalibratorResponseConstraintMin is asked for anything; changing a
		/// concentration or factor field later does not move the limits until this runs again.
		/// </summary>
		public void InitiateCalibratorResponses(string fileName)
		{

			#region Calculate linearity interval response limits

			// 1.3 mmol/L
			this.CONTROLSAMPLE_LOW_GLUCOSE_CONCENTRATION = 1.3;
			// 1.6 mmol/L
			this.CONTROLSAMPLE_LOW_LACTATE_CONCENTRATION = 1.6;
			// 36.7 umol/L
			this.CONTROLSAMPLE_LOW_PYRUVATE_CONCENTRATION = 36.7;
			// 65.0 umol/L
			this.CONTROLSAMPLE_LOW_GLYCEROL_CONCENTRATION = 65;
			// 10.0 umol/L
			this.CONTROLSAMPLE_LOW_GLUTAMATE_CONCENTRATION = 10;
			// 1.4 mmol/L
			this.CONTROLSAMPLE_LOW_UREA_CONCENTRATION = 1.4;

			// 5.2 mmol/L
			this.CONTROLSAMPLE_MEDIUM_GLUCOSE_CONCENTRATION = 5.2;
			// 3.2 mmol/L
			this.CONTROLSAMPLE_MEDIUM_LACTATE_CONCENTRATION = 3.2;
			// 220 umol/L
			this.CONTROLSAMPLE_MEDIUM_PYRUVATE_CONCENTRATION = 220;
			// 260 umol/L
			this.CONTROLSAMPLE_MEDIUM_GLYCEROL_CONCENTRATION = 260;
			// 40 umol/L
			this.CONTROLSAMPLE_MEDIUM_GLUTAMATE_CONCENTRATION = 40;
			// 5.6 mmol/L
			this.CONTROLSAMPLE_MEDIUM_UREA_CONCENTRATION = 5.6;

			// 15.6 mmol/L
			this.CONTROLSAMPLE_ELEVATED_GLUCOSE_CONCENTRATION = 15.6;
			// 9.6 mmol/L
			this.CONTROLSAMPLE_ELEVATED_LACTATE_CONCENTRATION = 9.6;
			// 660 umol/L
			this.CONTROLSAMPLE_ELEVATED_PYRUVATE_CONCENTRATION = 660;
			// 780 umol/L
			this.CONTROLSAMPLE_ELEVATED_GLYCEROL_CONCENTRATION = 780;
			// 120 umol/L
			this.CONTROLSAMPLE_ELEVATED_GLUTAMATE_CONCENTRATION = 120;
			// 16.8 mmol/L
			this.CONTROLSAMPLE_ELEVATED_UREA_CONCENTRATION = 16.8;

			// Maximum factor for control samples
			this.CONTROLSAMPLE_MAX_FACTOR = 1.20;

			// Minimum factor for control samples
			this.CONTROLSAMPLE_MIN_FACTOR = 0.80;

			// Low control maximum factor
			this.CONTROLSAMPLE_LOW_MAX_FACTOR = 1.30;
			// Low control minimum factor
			this.CONTROLSAMPLE_LOW_MIN_FACTOR = 0.70;

            // Read concentrations from the given ini file
            if (fileName != "" && File.Exists(fileName))
            {
                // The built-in values above stay in force only when the name is empty or no such
                // file exists. File.Exists returns false for a null name, so null also keeps the
                // built-in values.
                var iniFileStreamReader = new StreamReader(fileName);
                IniFile ini;
                try
                {
                    // The whole file is parsed here, so the reader can be closed straight after.
                    // The values below are then read from the parsed object, not from the stream.
                    ini = new IniFile(iniFileStreamReader);
                }
                finally
                {
                    // Closing in finally releases the file even when parsing throws. The exception
                    // still leaves this method, so the limits below are not recalculated for that
                    // call.
                    iniFileStreamReader.Close();
                }
                
                // for different concentration of the samples - LOW
                this.CONTROLSAMPLE_LOW_GLUCOSE_CONCENTRATION = ini.GetDouble("Low", CLIA.GlucosemMName);
                // Once a file is present, every one of the eighteen concentrations is taken from
                // it. A file cannot override only some of them and leave the rest at their
                // built-in values.
                this.CONTROLSAMPLE_LOW_LACTATE_CONCENTRATION = ini.GetDouble("Low", "Lactate");
                this.CONTROLSAMPLE_LOW_PYRUVATE_CONCENTRATION = ini.GetDouble("Low", "Pyruvate");
                this.CONTROLSAMPLE_LOW_GLYCEROL_CONCENTRATION = ini.GetDouble("Low", "Glycerol");
                this.CONTROLSAMPLE_LOW_GLUTAMATE_CONCENTRATION = ini.GetDouble("Low", "Glutamate");
                this.CONTROLSAMPLE_LOW_UREA_CONCENTRATION = ini.GetDouble("Low", "Urea");

                // for different concentration of the samples - NORMAL
                this.CONTROLSAMPLE_MEDIUM_GLUCOSE_CONCENTRATION = ini.GetDouble(XYZPositionName_Normal, CLIA.GlucosemMName);
                // The medium level is read from the section named by XYZPositionName_Normal. The
                // same constant also selects the normal interval in
                // GetCalibratorResponseConstraintMin, so changing it affects both.
                this.CONTROLSAMPLE_MEDIUM_LACTATE_CONCENTRATION = ini.GetDouble(XYZPositionName_Normal, "Lactate");
                this.CONTROLSAMPLE_MEDIUM_PYRUVATE_CONCENTRATION = ini.GetDouble(XYZPositionName_Normal, "Pyruvate");
                this.CONTROLSAMPLE_MEDIUM_GLYCEROL_CONCENTRATION = ini.GetDouble(XYZPositionName_Normal, "Glycerol");
                this.CONTROLSAMPLE_MEDIUM_GLUTAMATE_CONCENTRATION = ini.GetDouble(XYZPositionName_Normal, "Glutamate");
                this.CONTROLSAMPLE_MEDIUM_UREA_CONCENTRATION = ini.GetDouble(XYZPositionName_Normal, "Urea");

                // for different concentration of the samples - ELEVATED
                this.CONTROLSAMPLE_ELEVATED_GLUCOSE_CONCENTRATION = ini.GetDouble("Elevated", CLIA.GlucosemMName);
                // The high level is stored in the ELEVATED fields, and the limits below are built
                // from those fields.
                this.CONTROLSAMPLE_ELEVATED_LACTATE_CONCENTRATION = ini.GetDouble("Elevated", "Lactate");
                this.CONTROLSAMPLE_ELEVATED_PYRUVATE_CONCENTRATION = ini.GetDouble("Elevated", "Pyruvate");
                this.CONTROLSAMPLE_ELEVATED_GLYCEROL_CONCENTRATION = ini.GetDouble("Elevated", "Glycerol");
                this.CONTROLSAMPLE_ELEVATED_GLUTAMATE_CONCENTRATION = ini.GetDouble("Elevated", "Glutamate");
                this.CONTROLSAMPLE_ELEVATED_UREA_CONCENTRATION = ini.GetDouble("Elevated", "Urea");
            }
            
            #region Calculate response limits

            // Calculate the response interval limits - HIGH CALIBRATOR for glucose at linearity interval: normal
            this.RESPONSE_LIMIT_MAX_AutoControl_High_Glucose_Normal =
				this.CONTROLSAMPLE_ELEVATED_GLUCOSE_CONCENTRATION * this.CONTROLSAMPLE_MAX_FACTOR;
			// Medium and high limits use the shared band of 0.80 to 1.20. For example, high
			// glucose at 15.6 gives a MAX of 18.72 and a MIN of 12.48.
			this.RESPONSE_LIMIT_MIN_AutoControl_High_Glucose_Normal =
				this.CONTROLSAMPLE_ELEVATED_GLUCOSE_CONCENTRATION * this.CONTROLSAMPLE_MIN_FACTOR;

			// for lactate
			this.RESPONSE_LIMIT_MAX_AutoControl_High_Lactate_Normal =
				this.CONTROLSAMPLE_ELEVATED_LACTATE_CONCENTRATION * this.CONTROLSAMPLE_MAX_FACTOR;
			this.RESPONSE_LIMIT_MIN_AutoControl_High_Lactate_Normal =
				this.CONTROLSAMPLE_ELEVATED_LACTATE_CONCENTRATION * this.CONTROLSAMPLE_MIN_FACTOR;
			
			// for pyruvate
			this.RESPONSE_LIMIT_MAX_AutoControl_High_Pyruvate_Normal =
				this.CONTROLSAMPLE_ELEVATED_PYRUVATE_CONCENTRATION * this.CONTROLSAMPLE_MAX_FACTOR;
			this.RESPONSE_LIMIT_MIN_AutoControl_High_Pyruvate_Normal =
				this.CONTROLSAMPLE_ELEVATED_PYRUVATE_CONCENTRATION * this.CONTROLSAMPLE_MIN_FACTOR;

			// for glycerol
			this.RESPONSE_LIMIT_MAX_AutoControl_High_Glycerol_Normal =
				this.CONTROLSAMPLE_ELEVATED_GLYCEROL_CONCENTRATION * this.CONTROLSAMPLE_MAX_FACTOR;
			this.RESPONSE_LIMIT_MIN_AutoControl_High_Glycerol_Normal =
				this.CONTROLSAMPLE_ELEVATED_GLYCEROL_CONCENTRATION * this.CONTROLSAMPLE_MIN_FACTOR;

			// for glutamate
			this.RESPONSE_LIMIT_MAX_AutoControl_High_Glutamate_Normal =
				this.CONTROLSAMPLE_ELEVATED_GLUTAMATE_CONCENTRATION * this.CONTROLSAMPLE_MAX_FACTOR;
			this.RESPONSE_LIMIT_MIN_AutoControl_High_Glutamate_Normal =
				this.CONTROLSAMPLE_ELEVATED_GLUTAMATE_CONCENTRATION * this.CONTROLSAMPLE_MIN_FACTOR;

			// for urea - R-015
			this.RESPONSE_LIMIT_MAX_AutoControl_High_Urea_Normal =
				this.CONTROLSAMPLE_ELEVATED_UREA_CONCENTRATION * this.CONTROLSAMPLE_MAX_FACTOR;
			// Urea and glutamate get normal-interval limits only; no PreClinical limit is set for
			// them at any level.
			this.RESPONSE_LIMIT_MIN_AutoControl_High_Urea_Normal =
				this.CONTROLSAMPLE_ELEVATED_UREA_CONCENTRATION * this.CONTROLSAMPLE_MIN_FACTOR;




			// for glucose at linearity interval: PreClinical
			this.RESPONSE_LIMIT_MAX_AutoControl_High_Glucose_PreClinical =
				this.CONTROLSAMPLE_ELEVATED_GLUCOSE_CONCENTRATION * this.CONTROLSAMPLE_MAX_FACTOR;
			// PreClinical limits use the same concentration and factors as the normal ones, so
			// each pair has equal values. Giving them their own values means changing both this
			// block and its factors.
			this.RESPONSE_LIMIT_MIN_AutoControl_High_Glucose_PreClinical =
				this.CONTROLSAMPLE_ELEVATED_GLUCOSE_CONCENTRATION * this.CONTROLSAMPLE_MIN_FACTOR;

			// for lactate
			this.RESPONSE_LIMIT_MAX_AutoControl_High_Lactate_PreClinical =
				this.CONTROLSAMPLE_ELEVATED_LACTATE_CONCENTRATION * this.CONTROLSAMPLE_MAX_FACTOR;
			this.RESPONSE_LIMIT_MIN_AutoControl_High_Lactate_PreClinical =
				this.CONTROLSAMPLE_ELEVATED_LACTATE_CONCENTRATION * this.CONTROLSAMPLE_MIN_FACTOR;

			// for pyruvate
			this.RESPONSE_LIMIT_MAX_AutoControl_High_Pyruvate_PreClinical =
				this.CONTROLSAMPLE_ELEVATED_PYRUVATE_CONCENTRATION * this.CONTROLSAMPLE_MAX_FACTOR;
			this.RESPONSE_LIMIT_MIN_AutoControl_High_Pyruvate_PreClinical =
				this.CONTROLSAMPLE_ELEVATED_PYRUVATE_CONCENTRATION * this.CONTROLSAMPLE_MIN_FACTOR;
			
			// for glycerol
			this.RESPONSE_LIMIT_MAX_AutoControl_High_Glycerol_PreClinical =
				this.CONTROLSAMPLE_ELEVATED_GLYCEROL_CONCENTRATION * this.CONTROLSAMPLE_MAX_FACTOR;
			// The high PreClinical block stops at glycerol.
			this.RESPONSE_LIMIT_MIN_AutoControl_High_Glycerol_PreClinical =
				this.CONTROLSAMPLE_ELEVATED_GLYCEROL_CONCENTRATION * this.CONTROLSAMPLE_MIN_FACTOR;

			
			// for glucose; MEDIUM CALIBRATOR, linearity interval: normal
			this.RESPONSE_LIMIT_MAX_AutoControl_Medium_Glucose_Normal =
				this.CONTROLSAMPLE_MEDIUM_GLUCOSE_CONCENTRATION * this.CONTROLSAMPLE_MAX_FACTOR;
			// Example: medium glucose at 5.2 gives a MAX of 6.24 and a MIN of 4.16.
			this.RESPONSE_LIMIT_MIN_AutoControl_Medium_Glucose_Normal =
				this.CONTROLSAMPLE_MEDIUM_GLUCOSE_CONCENTRATION * this.CONTROLSAMPLE_MIN_FACTOR;

			// for lactate
			this.RESPONSE_LIMIT_MAX_AutoControl_Medium_Lactate_Normal =
				this.CONTROLSAMPLE_MEDIUM_LACTATE_CONCENTRATION * this.CONTROLSAMPLE_MAX_FACTOR;
			this.RESPONSE_LIMIT_MIN_AutoControl_Medium_Lactate_Normal =
				this.CONTROLSAMPLE_MEDIUM_LACTATE_CONCENTRATION * this.CONTROLSAMPLE_MIN_FACTOR;
			
			// for pyruvate
			this.RESPONSE_LIMIT_MAX_AutoControl_Medium_Pyruvate_Normal =
				this.CONTROLSAMPLE_MEDIUM_PYRUVATE_CONCENTRATION * this.CONTROLSAMPLE_MAX_FACTOR;
			this.RESPONSE_LIMIT_MIN_AutoControl_Medium_Pyruvate_Normal =
				this.CONTROLSAMPLE_MEDIUM_PYRUVATE_CONCENTRATION * this.CONTROLSAMPLE_MIN_FACTOR;

			// for glycerol
			this.RESPONSE_LIMIT_MAX_AutoControl_Medium_Glycerol_Normal =
				this.CONTROLSAMPLE_MEDIUM_GLYCEROL_CONCENTRATION * this.CONTROLSAMPLE_MAX_FACTOR;
			this.RESPONSE_LIMIT_MIN_AutoControl_Medium_Glycerol_Normal =
				this.CONTROLSAMPLE_MEDIUM_GLYCEROL_CONCENTRATION * this.CONTROLSAMPLE_MIN_FACTOR;

			// for glutamate
			this.RESPONSE_LIMIT_MAX_AutoControl_Medium_Glutamate_Normal =
				this.CONTROLSAMPLE_MEDIUM_GLUTAMATE_CONCENTRATION * this.CONTROLSAMPLE_MAX_FACTOR;
			this.RESPONSE_LIMIT_MIN_AutoControl_Medium_Glutamate_Normal =
				this.CONTROLSAMPLE_MEDIUM_GLUTAMATE_CONCENTRATION * this.CONTROLSAMPLE_MIN_FACTOR;

			// for urea - R-015
			this.RESPONSE_LIMIT_MAX_AutoControl_Medium_Urea_Normal =
				this.CONTROLSAMPLE_MEDIUM_UREA_CONCENTRATION * this.CONTROLSAMPLE_MAX_FACTOR;
			this.RESPONSE_LIMIT_MIN_AutoControl_Medium_Urea_Normal =
				this.CONTROLSAMPLE_MEDIUM_UREA_CONCENTRATION * this.CONTROLSAMPLE_MIN_FACTOR;




			// for glucose at linearity interval: PreClinical
			this.RESPONSE_LIMIT_MAX_AutoControl_Medium_Glucose_PreClinical =
				this.CONTROLSAMPLE_MEDIUM_GLUCOSE_CONCENTRATION * this.CONTROLSAMPLE_MAX_FACTOR;
			this.RESPONSE_LIMIT_MIN_AutoControl_Medium_Glucose_PreClinical =
				this.CONTROLSAMPLE_MEDIUM_GLUCOSE_CONCENTRATION * this.CONTROLSAMPLE_MIN_FACTOR;

			// for lactate
			this.RESPONSE_LIMIT_MAX_AutoControl_Medium_Lactate_PreClinical =
				this.CONTROLSAMPLE_MEDIUM_LACTATE_CONCENTRATION * this.CONTROLSAMPLE_MAX_FACTOR;
			this.RESPONSE_LIMIT_MIN_AutoControl_Medium_Lactate_PreClinical =
				this.CONTROLSAMPLE_MEDIUM_LACTATE_CONCENTRATION * this.CONTROLSAMPLE_MIN_FACTOR;
			
			// for pyruvate
			this.RESPONSE_LIMIT_MAX_AutoControl_Medium_Pyruvate_PreClinical =
				this.CONTROLSAMPLE_MEDIUM_PYRUVATE_CONCENTRATION * this.CONTROLSAMPLE_MAX_FACTOR;
			this.RESPONSE_LIMIT_MIN_AutoControl_Medium_Pyruvate_PreClinical =
				this.CONTROLSAMPLE_MEDIUM_PYRUVATE_CONCENTRATION * this.CONTROLSAMPLE_MIN_FACTOR;
			
			// for glycerol
			this.RESPONSE_LIMIT_MAX_AutoControl_Medium_Glycerol_PreClinical =
				this.CONTROLSAMPLE_MEDIUM_GLYCEROL_CONCENTRATION * this.CONTROLSAMPLE_MAX_FACTOR;
			this.RESPONSE_LIMIT_MIN_AutoControl_Medium_Glycerol_PreClinical =
				this.CONTROLSAMPLE_MEDIUM_GLYCEROL_CONCENTRATION * this.CONTROLSAMPLE_MIN_FACTOR;



			// for glucose; LOW CALIBRATOR, linearity interval: normal
			this.RESPONSE_LIMIT_MAX_AutoControl_Low_Glucose_Normal =
				this.CONTROLSAMPLE_LOW_GLUCOSE_CONCENTRATION * this.CONTROLSAMPLE_LOW_MAX_FACTOR;
			// The low level uses the wider band of 0.70 to 1.30 instead of 0.80 to 1.20. Low
			// glucose at 1.3 gives a MAX of 1.69 and a MIN of 0.91; with the narrower band it
			// would be 1.56 to 1.04.
			this.RESPONSE_LIMIT_MIN_AutoControl_Low_Glucose_Normal =
				this.CONTROLSAMPLE_LOW_GLUCOSE_CONCENTRATION * this.CONTROLSAMPLE_LOW_MIN_FACTOR;

			// for lactate
			this.RESPONSE_LIMIT_MAX_AutoControl_Low_Lactate_Normal =
				this.CONTROLSAMPLE_LOW_LACTATE_CONCENTRATION * this.CONTROLSAMPLE_LOW_MAX_FACTOR;
			this.RESPONSE_LIMIT_MIN_AutoControl_Low_Lactate_Normal =
				this.CONTROLSAMPLE_LOW_LACTATE_CONCENTRATION * this.CONTROLSAMPLE_LOW_MIN_FACTOR;
			
			// for pyruvate
			this.RESPONSE_LIMIT_MAX_AutoControl_Low_Pyruvate_Normal =
				this.CONTROLSAMPLE_LOW_PYRUVATE_CONCENTRATION * this.CONTROLSAMPLE_LOW_MAX_FACTOR;
			this.RESPONSE_LIMIT_MIN_AutoControl_Low_Pyruvate_Normal =
				this.CONTROLSAMPLE_LOW_PYRUVATE_CONCENTRATION * this.CONTROLSAMPLE_LOW_MIN_FACTOR;

			// for glycerol
			this.RESPONSE_LIMIT_MAX_AutoControl_Low_Glycerol_Normal =
				this.CONTROLSAMPLE_LOW_GLYCEROL_CONCENTRATION * this.CONTROLSAMPLE_LOW_MAX_FACTOR;
			this.RESPONSE_LIMIT_MIN_AutoControl_Low_Glycerol_Normal =
				this.CONTROLSAMPLE_LOW_GLYCEROL_CONCENTRATION * this.CONTROLSAMPLE_LOW_MIN_FACTOR;

			// for glutamate
			this.RESPONSE_LIMIT_MAX_AutoControl_Low_Glutamate_Normal =
				this.CONTROLSAMPLE_LOW_GLUTAMATE_CONCENTRATION * this.CONTROLSAMPLE_LOW_MAX_FACTOR;
			this.RESPONSE_LIMIT_MIN_AutoControl_Low_Glutamate_Normal =
				this.CONTROLSAMPLE_LOW_GLUTAMATE_CONCENTRATION * this.CONTROLSAMPLE_LOW_MIN_FACTOR;

			// for urea - R-015
			this.RESPONSE_LIMIT_MAX_AutoControl_Low_Urea_Normal =
				this.CONTROLSAMPLE_LOW_UREA_CONCENTRATION * this.CONTROLSAMPLE_LOW_MAX_FACTOR;
			// Low urea at 1.4 gives a MAX of 1.82 and a MIN of 0.98.
			this.RESPONSE_LIMIT_MIN_AutoControl_Low_Urea_Normal =
				this.CONTROLSAMPLE_LOW_UREA_CONCENTRATION * this.CONTROLSAMPLE_LOW_MIN_FACTOR;




			// for glucose at linearity interval: PreClinical
			this.RESPONSE_LIMIT_MAX_AutoControl_Low_Glucose_PreClinical =
				this.CONTROLSAMPLE_LOW_GLUCOSE_CONCENTRATION * this.CONTROLSAMPLE_LOW_MAX_FACTOR;
			// As with the other levels, the low PreClinical limits equal the low normal ones.
			this.RESPONSE_LIMIT_MIN_AutoControl_Low_Glucose_PreClinical =
				this.CONTROLSAMPLE_LOW_GLUCOSE_CONCENTRATION * this.CONTROLSAMPLE_LOW_MIN_FACTOR;

			// for lactate
			this.RESPONSE_LIMIT_MAX_AutoControl_Low_Lactate_PreClinical =
				this.CONTROLSAMPLE_LOW_LACTATE_CONCENTRATION * this.CONTROLSAMPLE_LOW_MAX_FACTOR;
			this.RESPONSE_LIMIT_MIN_AutoControl_Low_Lactate_PreClinical =
				this.CONTROLSAMPLE_LOW_LACTATE_CONCENTRATION * this.CONTROLSAMPLE_LOW_MIN_FACTOR;
			
			// for pyruvate
			this.RESPONSE_LIMIT_MAX_AutoControl_Low_Pyruvate_PreClinical =
				this.CONTROLSAMPLE_LOW_PYRUVATE_CONCENTRATION * this.CONTROLSAMPLE_LOW_MAX_FACTOR;
			this.RESPONSE_LIMIT_MIN_AutoControl_Low_Pyruvate_PreClinical =
				this.CONTROLSAMPLE_LOW_PYRUVATE_CONCENTRATION * this.CONTROLSAMPLE_LOW_MIN_FACTOR;
			
			// for glycerol
			this.RESPONSE_LIMIT_MAX_AutoControl_Low_Glycerol_PreClinical =
				this.CONTROLSAMPLE_LOW_GLYCEROL_CONCENTRATION * this.CONTROLSAMPLE_LOW_MAX_FACTOR;
			this.RESPONSE_LIMIT_MIN_AutoControl_Low_Glycerol_PreClinical =
				this.CONTROLSAMPLE_LOW_GLYCEROL_CONCENTRATION * this.CONTROLSAMPLE_LOW_MIN_FACTOR;



			#endregion  // Calculate response limits

			#endregion Calculate linearity interval response limits
		}

		/// <summary>
		/// Returns the response limits.
		/// </summary>
		/// <param name="CalibratorType">Calibrator type AutoControlLow, AutoControlMedium or AutoControlHigh</param>
		/// <param name="AnalyteCode">Analytes MajorName</param>
		/// <param name="LinearityInterval">Value for linearity intrvals: Normal or preclinical</param>
		/// <returns>Response value for MIN for auto control samples</returns>
		public double GetCalibratorResponseConstraintMin (string CalibratorType, string AnalyteCode, string LinearityInterval)
		{
			// Matching is exact and case-sensitive on all three strings. Only these three
			// calibrator names are recognised.
			switch (CalibratorType)
			{
				case "AutoControlLow":
					switch (AnalyteCode)
					{
						// Glucose is matched through the PRODUCTION_TEST_MAJOR_Glucose constant,
						// while the other analytes use literal names. A caller must pass that
						// constant's value, not necessarily the text "Glucose".
						case PRODUCTION_TEST_MAJOR_Glucose:
							switch (LinearityInterval)
							{
								case XYZPositionName_Normal:
									return RESPONSE_LIMIT_MIN_AutoControl_Low_Glucose_Normal;
								// "PreClinical" is a literal here, while the normal interval uses
								// a constant. Both spellings must match what callers pass.
								case "PreClinical":
									return RESPONSE_LIMIT_MIN_AutoControl_Low_Glucose_PreClinical;
							}
							// A glucose code with an unrecognised interval breaks out of the
							// switch and ends at the final return of 0.
							break;
						case "Lactate":
							switch (LinearityInterval)
							{
								case XYZPositionName_Normal:
									return RESPONSE_LIMIT_MIN_AutoControl_Low_Lactate_Normal;
								case "PreClinical":
									return RESPONSE_LIMIT_MIN_AutoControl_Low_Lactate_PreClinical;
							}
							break;
						case "Pyruvate":
							switch (LinearityInterval)
							{
								case XYZPositionName_Normal:
									return RESPONSE_LIMIT_MIN_AutoControl_Low_Pyruvate_Normal;
								case "PreClinical":
									return RESPONSE_LIMIT_MIN_AutoControl_Low_Pyruvate_PreClinical;
							}
							break;
						case "Glycerol":
							switch (LinearityInterval)
							{
								case XYZPositionName_Normal:
									return RESPONSE_LIMIT_MIN_AutoControl_Low_Glycerol_Normal;
								case "PreClinical":
									return RESPONSE_LIMIT_MIN_AutoControl_Low_Glycerol_PreClinical;
							}
							break;
						case "Glutamate":
							switch (LinearityInterval)
							{
								case XYZPositionName_Normal:
									// Glutamate has no PreClinical case, so a "PreClinical"
									// request for it returns 0.
									return RESPONSE_LIMIT_MIN_AutoControl_Low_Glutamate_Normal;
							}
							break;
						case "Urea":
							switch (LinearityInterval)
							{
								case XYZPositionName_Normal:
									// Urea likewise answers only for the normal interval.
									return RESPONSE_LIMIT_MIN_AutoControl_Low_Urea_Normal;
							}
							break;
					}
					// Breaking out of the level means the method reaches the final return of 0.
					break;
				// The medium level is matched by "AutoControlMedium", but its limits come from the
				// MEDIUM concentration fields.
				case "AutoControlMedium":
					switch (AnalyteCode)
					{
						case PRODUCTION_TEST_MAJOR_Glucose:
							switch (LinearityInterval)
							{
								case XYZPositionName_Normal:
									return RESPONSE_LIMIT_MIN_AutoControl_Medium_Glucose_Normal;
								case "PreClinical":
									return RESPONSE_LIMIT_MIN_AutoControl_Medium_Glucose_PreClinical;
							}
							break;
						case "Lactate":
							switch (LinearityInterval)
							{
								case XYZPositionName_Normal:
									return RESPONSE_LIMIT_MIN_AutoControl_Medium_Lactate_Normal;
								case "PreClinical":
									return RESPONSE_LIMIT_MIN_AutoControl_Medium_Lactate_PreClinical;
							}
							break;
						case "Pyruvate":
							switch (LinearityInterval)
							{
								case XYZPositionName_Normal:
									return RESPONSE_LIMIT_MIN_AutoControl_Medium_Pyruvate_Normal;
								case "PreClinical":
									return RESPONSE_LIMIT_MIN_AutoControl_Medium_Pyruvate_PreClinical;
							}
							break;
						case "Glycerol":
							switch (LinearityInterval)
							{
								case XYZPositionName_Normal:
									return RESPONSE_LIMIT_MIN_AutoControl_Medium_Glycerol_Normal;
								case "PreClinical":
									return RESPONSE_LIMIT_MIN_AutoControl_Medium_Glycerol_PreClinical;
							}
							break;
						case "Glutamate":
							switch (LinearityInterval)
							{
								case XYZPositionName_Normal:
									return RESPONSE_LIMIT_MIN_AutoControl_Medium_Glutamate_Normal;
							}
							break;
						case "Urea":
							switch (LinearityInterval)
							{
								case XYZPositionName_Normal:
									return RESPONSE_LIMIT_MIN_AutoControl_Medium_Urea_Normal;
							}
							break;
					}
					break;
				// The high level is matched by "AutoControlHigh", but its limits come from the
				// ELEVATED concentration fields.
				case "AutoControlHigh":
					switch (AnalyteCode)
					{
						case PRODUCTION_TEST_MAJOR_Glucose:
							switch (LinearityInterval)
							{
								case XYZPositionName_Normal:
									return RESPONSE_LIMIT_MIN_AutoControl_High_Glucose_Normal;
								case "PreClinical":
									return RESPONSE_LIMIT_MIN_AutoControl_High_Glucose_PreClinical;
							}
							break;
						case "Lactate":
							switch (LinearityInterval)
							{
								case XYZPositionName_Normal:
									return RESPONSE_LIMIT_MIN_AutoControl_High_Lactate_Normal;
								case "PreClinical":
									return RESPONSE_LIMIT_MIN_AutoControl_High_Lactate_PreClinical;
							}
							break;
						case "Pyruvate":
							switch (LinearityInterval)
							{
								case XYZPositionName_Normal:
									return RESPONSE_LIMIT_MIN_AutoControl_High_Pyruvate_Normal;
								case "PreClinical":
									return RESPONSE_LIMIT_MIN_AutoControl_High_Pyruvate_PreClinical;
							}
							break;
						case "Glycerol":
							switch (LinearityInterval)
							{
								case XYZPositionName_Normal:
									return RESPONSE_LIMIT_MIN_AutoControl_High_Glycerol_Normal;
								case "PreClinical":
									return RESPONSE_LIMIT_MIN_AutoControl_High_Glycerol_PreClinical;
							}
							break;
						case "Glutamate":
							switch (LinearityInterval)
							{
								case XYZPositionName_Normal:
									return RESPONSE_LIMIT_MIN_AutoControl_High_Glutamate_Normal;
							}
							break;
						case "Urea":
							switch (LinearityInterval)
							{
								case XYZPositionName_Normal:
									return RESPONSE_LIMIT_MIN_AutoControl_High_Urea_Normal;
							}
							break;
					}
					break;
			}

			// Any combination not matched above returns 0, including an unknown level, analyte or
			// interval and the missing PreClinical cases for glutamate and urea. A null string
			// also matches no case and ends here. A caller cannot tell this 0 apart from a real
			// limit of 0, which happens when the configured concentration is 0.
			return 0;
		}

		#endregion
	}
}
