/*
 * Reads and writes the analytical limit settings kept in the SQL Server Compact database. These
 * cover control and calibrator response ranges, linearity and detection limits, calibrator
 * concentrations, blank and calibration-interval limits, and the StepsAfterSensor value of
 * XYZPosition rows. Queries run as SqlCeCommands on the shared mainConnection, with values mostly
 * bound to '?' placeholders in the order the parameters are added. The single-row update and
 * lookup methods open and close the connection around their own work. The detection-limit reports
 * and the blank, calibration-interval and position updates use mainConnection as it stands.
 * Calibrator setup writes only the Calibrator1 rows, and GetCalibratorType later tells calibrator
 * 1 from 2 by that row's pyruvate concentration.
 */
using System;
using System.Text;
using MILEDEX.Database;
using MILEDEX.DatabaseAdminCe;
using System.Data.SqlServerCe;
using System.Windows.Forms;
using System.Configuration.Provider;

namespace MILEDEX.DatabaseAdminCe
{
    /// <summary>
    /// Rennodex specific implementation.
    /// </summary>
    public partial class RennodexDBAdmin : IDatabaseAdminCe
    {
        /// <summary>
        /// Writes the medium-level auto-control response range for each reagent and interval
        /// through UpdateMediumControlConstraint, passing the maximum before the minimum. Glucose,
        /// lactate, pyruvate and glycerol get both a Normal and a PreClinical range, while
        /// glutamate and urea get only the Normal one, so ten ranges are written in all.
        /// </summary>
        public void UpdateMediumControlsConstraints()
        {
            UpdateMediumControlConstraint("GlucoseReagent", XYZPositionName_Normal, RESPONSE_LIMIT_MAX_AutoControl_Medium_Glucose_Normal, RESPONSE_LIMIT_MIN_AutoControl_Medium_Glucose_Normal);
            UpdateMediumControlConstraint("GlucoseReagent", "PreClinical", RESPONSE_LIMIT_MAX_AutoControl_Medium_Glucose_PreClinical, RESPONSE_LIMIT_MIN_AutoControl_Medium_Glucose_PreClinical);
            UpdateMediumControlConstraint("LactateReagent", XYZPositionName_Normal, RESPONSE_LIMIT_MAX_AutoControl_Medium_Lactate_Normal, RESPONSE_LIMIT_MIN_AutoControl_Medium_Lactate_Normal);
            UpdateMediumControlConstraint("LactateReagent", "PreClinical", RESPONSE_LIMIT_MAX_AutoControl_Medium_Lactate_PreClinical, RESPONSE_LIMIT_MIN_AutoControl_Medium_Lactate_PreClinical);
            UpdateMediumControlConstraint("PyruvateReagent", XYZPositionName_Normal, RESPONSE_LIMIT_MAX_AutoControl_Medium_Pyruvate_Normal, RESPONSE_LIMIT_MIN_AutoControl_Medium_Pyruvate_Normal);
            UpdateMediumControlConstraint("PyruvateReagent", "PreClinical", RESPONSE_LIMIT_MAX_AutoControl_Medium_Pyruvate_PreClinical, RESPONSE_LIMIT_MIN_AutoControl_Medium_Pyruvate_PreClinical);
            UpdateMediumControlConstraint("GlycerolReagent", XYZPositionName_Normal, RESPONSE_LIMIT_MAX_AutoControl_Medium_Glycerol_Normal, RESPONSE_LIMIT_MIN_AutoControl_Medium_Glycerol_Normal);
            UpdateMediumControlConstraint("GlycerolReagent", "PreClinical", RESPONSE_LIMIT_MAX_AutoControl_Medium_Glycerol_PreClinical, RESPONSE_LIMIT_MIN_AutoControl_Medium_Glycerol_PreClinical);
            UpdateMediumControlConstraint("GlutamateReagent", XYZPositionName_Normal, RESPONSE_LIMIT_MAX_AutoControl_Medium_Glutamate_Normal, RESPONSE_LIMIT_MIN_AutoControl_Medium_Glutamate_Normal);
            UpdateMediumControlConstraint("UreaReagent", XYZPositionName_Normal, RESPONSE_LIMIT_MAX_AutoControl_Medium_Urea_Normal, RESPONSE_LIMIT_MIN_AutoControl_Medium_Urea_Normal);
        }
        /// <summary>
        /// Covers the same ten reagent and interval pairs as the medium controls, in the same
        /// order, but takes its values from the High constants and writes them through
        /// UpdateElevatedControlConstraint.
        /// </summary>
        public void UpdateElevatedControlsConstraints()
        {
            UpdateElevatedControlConstraint("GlucoseReagent", XYZPositionName_Normal, RESPONSE_LIMIT_MAX_AutoControl_High_Glucose_Normal, RESPONSE_LIMIT_MIN_AutoControl_High_Glucose_Normal);
            UpdateElevatedControlConstraint("GlucoseReagent", "PreClinical", RESPONSE_LIMIT_MAX_AutoControl_High_Glucose_PreClinical, RESPONSE_LIMIT_MIN_AutoControl_High_Glucose_PreClinical);
            UpdateElevatedControlConstraint("LactateReagent", XYZPositionName_Normal, RESPONSE_LIMIT_MAX_AutoControl_High_Lactate_Normal, RESPONSE_LIMIT_MIN_AutoControl_High_Lactate_Normal);
            UpdateElevatedControlConstraint("LactateReagent", "PreClinical", RESPONSE_LIMIT_MAX_AutoControl_High_Lactate_PreClinical, RESPONSE_LIMIT_MIN_AutoControl_High_Lactate_PreClinical);
            UpdateElevatedControlConstraint("PyruvateReagent", XYZPositionName_Normal, RESPONSE_LIMIT_MAX_AutoControl_High_Pyruvate_Normal, RESPONSE_LIMIT_MIN_AutoControl_High_Pyruvate_Normal);
            UpdateElevatedControlConstraint("PyruvateReagent", "PreClinical", RESPONSE_LIMIT_MAX_AutoControl_High_Pyruvate_PreClinical, RESPONSE_LIMIT_MIN_AutoControl_High_Pyruvate_PreClinical);
            UpdateElevatedControlConstraint("GlycerolReagent", XYZPositionName_Normal, RESPONSE_LIMIT_MAX_AutoControl_High_Glycerol_Normal, RESPONSE_LIMIT_MIN_AutoControl_High_Glycerol_Normal);
            UpdateElevatedControlConstraint("GlycerolReagent", "PreClinical", RESPONSE_LIMIT_MAX_AutoControl_High_Glycerol_PreClinical, RESPONSE_LIMIT_MIN_AutoControl_High_Glycerol_PreClinical);
            UpdateElevatedControlConstraint("GlutamateReagent", XYZPositionName_Normal, RESPONSE_LIMIT_MAX_AutoControl_High_Glutamate_Normal, RESPONSE_LIMIT_MIN_AutoControl_High_Glutamate_Normal);
            UpdateElevatedControlConstraint("UreaReagent", XYZPositionName_Normal, RESPONSE_LIMIT_MAX_AutoControl_High_Urea_Normal, RESPONSE_LIMIT_MIN_AutoControl_High_Urea_Normal);
        }

        /// <summary>
        /// Set the limits from calibrators vs blank. 
        /// </summary>
        public void UpdateCalibratorConstraint(string reagentTypeName, string linearityInterval, double min, double max)
        {
            // The public signature takes min before max, but the private overload expects max
            // before min, so the values are swapped here. For example, min 0.16 and max 1.28
            // arrive there as responseLimitMax 1.28 and responseLimitMin 0.16. The row updated is
            // the Calibrator1 row for this reagent and interval.
            this.UpdateCalibratorConstraints(reagentTypeName, linearityInterval, max, min);
        }

        /// <summary>
        /// Sets LinearityLimit on the ReagentTypeLinearityData row keyed by reagent type name and
        /// linearity interval. The connection is opened for the call and closed in finally even
        /// when the update throws. If no row matches, the UPDATE changes nothing and raises no
        /// error.
        /// </summary>
        public void UpdateLinearityLimit(string reagentTypeName, string li, double value)
        {
            this.OpenConnection();
            try
            {
                using (SqlCeCommand cmd = mainConnection.CreateCommand())
                {
                    // Only table and column names are formatted into the text; the values go
                    // through placeholders.
                    cmd.CommandText = String.Format("UPDATE {0} SET {1} = ? WHERE ({2} = ?) AND ({3} = ?)",
                        TABLENAME_ReagentTypeLinearityData,
                        ReagentTypeLinearityData_LinearityLimit,
                        "ReagentTypeName",
                        "LinearityInterval");
                    // SQL Server Compact binds '?' placeholders by position, so parameters must be
                    // added in placeholder order: the new value first, then reagent name, then
                    // interval.
                    cmd.Parameters.Add("pLinearityLimit", System.Data.SqlDbType.Float).Value = value;
                    cmd.Parameters.Add("pReagentTypeName", System.Data.SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = reagentTypeName;
                    cmd.Parameters.Add("pLinearityInterval", System.Data.SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = li;

                    cmd.Prepare();
                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                this.CloseConnection();
            }
        }

        /// <summary>
        /// Update the detection limit for a reagent type and linearity interval.
        /// </summary>
        public void UpdateDetectionLimit(string reagentTypeName, string li, double value)
        {
            this.OpenConnection();
            try
            {
                using (SqlCeCommand cmd = mainConnection.CreateCommand())
                {
                    // Same statement shape as UpdateLinearityLimit, aimed at the DetectionLimit
                    // column instead.
                    cmd.CommandText = String.Format("UPDATE {0} SET {1} = ? WHERE ({2} = ?) AND ({3} = ?)",
                        TABLENAME_ReagentTypeLinearityData,
                        ReagentTypeLinearityData_DetectionLimit,
                        "ReagentTypeName",
                        "LinearityInterval");
                    // Positional binding again: the limit fills the SET placeholder, and the next
                    // two fill the WHERE keys in order.
                    cmd.Parameters.Add("pDetectionLimit", System.Data.SqlDbType.Float).Value = value;
                    cmd.Parameters.Add("pReagentTypeName", System.Data.SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = reagentTypeName;
                    cmd.Parameters.Add("pLinearityInterval", System.Data.SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = li;

                    cmd.Prepare();
                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                this.CloseConnection();
            }
        }

        /// <summary>
        /// Reads DetectionLimit for one reagent type and interval under its own open and close
        /// pair. Any failure yields 0: with no matching row ExecuteScalar returns null, and with a
        /// NULL column it returns DBNull; either way the double cast throws and the catch returns
        /// 0. A stored 0 and a missing value therefore look the same to callers.
        /// </summary>
        public double GetDetectionLimit(string reagentTypeName, string li)
        {
            this.OpenConnection();
            try
            {
                using (SqlCeCommand cmd = mainConnection.CreateCommand())
                {
                    cmd.CommandText = String.Format("SELECT {0} FROM {1} WHERE ({2} = ?) AND ({3} = ?)",
                        ReagentTypeLinearityData_DetectionLimit,
                        TABLENAME_ReagentTypeLinearityData,
                        "ReagentTypeName",
                        "LinearityInterval");
                    cmd.Parameters.Add("pReagentTypeName", System.Data.SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = reagentTypeName;
                    cmd.Parameters.Add("pLinearityInterval", System.Data.SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = li;

                    cmd.Prepare();
                    try
                    {
                        // The unboxing cast needs the column to hold a double exactly; a value
                        // boxed as another numeric type also lands in the catch.
                        double detectionLimit = (double)cmd.ExecuteScalar();
                        return detectionLimit;
                    }
                    catch
                    {
                        return 0;
                    }
                }
            }
            finally
            {
                this.CloseConnection();
            }
        }

        #region AskForDetectionLimits

        /// <summary>
        /// Reuses the caller's command for one lookup, appends at most one report line to sb and
        /// returns that same builder. The reagent type name is the analyte name with 'Reagent'
        /// appended, so 'Lactate' queries 'LactateReagent'. A null interval is sent as an empty
        /// string.
        /// </summary>
        private StringBuilder AskForDetectionLimit(string analyteName, string linearityinterval,
            SqlCeCommand readCmd, StringBuilder sb, string aUnit)
        {

            // remove the parameters from the previous query
            readCmd.Parameters.Clear();
            // The command text is reset on every call because one command object serves all
            // lookups of a report.
            readCmd.CommandText = String.Format("SELECT {0} FROM {1} WHERE (ReagentTypeName = ?) AND (LinearityInterval = ?)",
                ReagentTypeLinearityData_DetectionLimit,
                TABLENAME_ReagentTypeLinearityData);
            readCmd.Parameters.Add("pReagentTypeName", System.Data.SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = String.Format("{0}Reagent", analyteName);
            readCmd.Parameters.Add("pLinearityInterval", System.Data.SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = linearityinterval ?? String.Empty;
            readCmd.Prepare();
            try
            {
                double detectionLimit = 0;
                // Any failure here, whether the query throws, no row is found or the value is not
                // a double, skips the Append and returns sb unchanged.
                detectionLimit = (double)readCmd.ExecuteScalar();

                // F2 rounds to two decimals in the current culture's number format, so a stored
                // 0.1234 with mmol/L gives 'Lactate, Detection level 0.12 mmol/L' followed by a
                // newline.
                sb.Append(String.Format("{0}, Detection level {1:F2} {2}\n", analyteName, detectionLimit, aUnit));
                return sb;
            }
            catch
            {
                return sb;
            }
        }

        /// <summary>
        /// Get the detection limits for the linearity interval or analyte ion.
        /// </summary>
        public StringBuilder GetDetectionLimits(string linearityIntervalOrAnalyte)
        {
            StringBuilder strBuilder = new StringBuilder();
            // One command serves every lookup and is disposed after the switch. The connection is
            // neither opened nor closed here, so on a closed connection each query throws inside
            // AskForDetectionLimit and its line is left out without an error.
            SqlCeCommand cmd = mainConnection.CreateCommand();
            switch (linearityIntervalOrAnalyte)
            {
                case "NRM":
                    {
                        strBuilder.Append("Normal linearity interval:\n");
                        AskForDetectionLimit(PRODUCTION_TEST_MAJOR_Glucose, XYZPositionName_Normal, cmd, strBuilder, "mmol/L");
                        AskForDetectionLimit("Lactate", XYZPositionName_Normal, cmd, strBuilder, "mmol/L");
                        AskForDetectionLimit("Pyruvate", XYZPositionName_Normal, cmd, strBuilder, "µmol/L");
                        AskForDetectionLimit("Glycerol", XYZPositionName_Normal, cmd, strBuilder, "µmol/L");
                        AskForDetectionLimit("Glutamate", XYZPositionName_Normal, cmd, strBuilder, "µmol/L");
                        strBuilder.Append("\n");
                    }
                    break;
                case "PRE":
                    {
                        strBuilder.Append("Low linearity interval:\n");
                        AskForDetectionLimit(PRODUCTION_TEST_MAJOR_Glucose, "PreClinical", cmd, strBuilder, "mmol/L");
                        AskForDetectionLimit("Lactate", "PreClinical", cmd, strBuilder, "mmol/L");
                        AskForDetectionLimit("Pyruvate", "PreClinical", cmd, strBuilder, "µmol/L");
                        AskForDetectionLimit("Glycerol", "PreClinical", cmd, strBuilder, "µmol/L");
                        strBuilder.Append("\n");
                    }
                    break;
                case "GLU":
                    {
                        strBuilder.Append("Normal linearity interval:\n");
                        AskForDetectionLimit(PRODUCTION_TEST_MAJOR_Glucose, XYZPositionName_Normal, cmd, strBuilder, "mmol/L");
                        strBuilder.Append("\n");
                        strBuilder.Append("Low linearity interval:\n");
                        AskForDetectionLimit(PRODUCTION_TEST_MAJOR_Glucose, "PreClinical", cmd, strBuilder, "mmol/L");
                        strBuilder.Append("\n");
                    }
                    break;
                case "LAC":
                    {
                        strBuilder.Append("Normal linearity interval:\n");
                        AskForDetectionLimit("Lactate", XYZPositionName_Normal, cmd, strBuilder, "mmol/L");
                        strBuilder.Append("\n");
                        strBuilder.Append("Low linearity interval:\n");
                        AskForDetectionLimit("Lactate", "PreClinical", cmd, strBuilder, "mmol/L");
                        strBuilder.Append("\n");
                    }
                    break;
                case "PYR":
                    {
                        strBuilder.Append("Normal linearity interval:\n");
                        AskForDetectionLimit("Pyruvate", XYZPositionName_Normal, cmd, strBuilder, "µmol/L");
                        strBuilder.Append("\n");
                        strBuilder.Append("Low linearity interval:\n");
                        AskForDetectionLimit("Pyruvate", "PreClinical", cmd, strBuilder, "µmol/L");
                        strBuilder.Append("\n");
                    }
                    break;
                case "GLY":
                    {
                        strBuilder.Append("Normal linearity interval:\n");
                        AskForDetectionLimit("Glycerol", XYZPositionName_Normal, cmd, strBuilder, "µmol/L");
                        strBuilder.Append("\n");
                        strBuilder.Append("Low linearity interval:\n");
                        AskForDetectionLimit("Glycerol", "PreClinical", cmd, strBuilder, "µmol/L");
                        strBuilder.Append("\n");
                    }
                    break;
                case "GLT":
                    {
                        strBuilder.Append("Normal linearity interval:\n");
                        AskForDetectionLimit("Glutamate", XYZPositionName_Normal, cmd, strBuilder, "µmol/L");
                        strBuilder.Append("\n");
                    }
                    break;
            }

            cmd.Dispose();

            return strBuilder;
        }

        /// <summary>
        /// Builds the combined report: the same lines as the NRM code, then those of the PRE code,
        /// each block headed by its interval title and ended by a blank line. It uses one shared
        /// command and runs on mainConnection in whatever state it is in, as the code-taking
        /// overload does.
        /// </summary>
        public StringBuilder GetDetectionLimits()
        {
            StringBuilder strBuilder = new StringBuilder();
            SqlCeCommand cmd = mainConnection.CreateCommand();

            strBuilder.Append("Normal linearity interval:\n");
            AskForDetectionLimit(PRODUCTION_TEST_MAJOR_Glucose, XYZPositionName_Normal, cmd, strBuilder, "mmol/L");
            AskForDetectionLimit("Lactate", XYZPositionName_Normal, cmd, strBuilder, "mmol/L");
            AskForDetectionLimit("Pyruvate", XYZPositionName_Normal, cmd, strBuilder, "µmol/L");
            AskForDetectionLimit("Glycerol", XYZPositionName_Normal, cmd, strBuilder, "µmol/L");
            AskForDetectionLimit("Glutamate", XYZPositionName_Normal, cmd, strBuilder, "µmol/L");
            strBuilder.Append("\n");
            strBuilder.Append("Low linearity interval:\n");
            AskForDetectionLimit(PRODUCTION_TEST_MAJOR_Glucose, "PreClinical", cmd, strBuilder, "mmol/L");
            AskForDetectionLimit("Lactate", "PreClinical", cmd, strBuilder, "mmol/L");
            AskForDetectionLimit("Pyruvate", "PreClinical", cmd, strBuilder, "µmol/L");
            AskForDetectionLimit("Glycerol", "PreClinical", cmd, strBuilder, "µmol/L");
            strBuilder.Append("\n");

            cmd.Dispose();

            return strBuilder;
        }

        #endregion
        #region CalibratorConstraints

        /// <summary>
        /// Update the CalibratorResponseConstraint table.
        /// </summary>
        private void UpdateCalibratorConstraints(string reagentType, string linearityInterval, double responseLimitMax, double responseLimitMin)
        {
            this.OpenConnection();
            try
            {
                using (SqlCeCommand cmd = mainConnection.CreateCommand())
                {
                    // Writes both response limits in one statement for the row matching calibrator
                    // type, reagent type and interval. If no such row exists, nothing is inserted.
                    cmd.CommandText = String.Format("UPDATE {0} SET {1} = ?, {2} = ? WHERE ({3} = ?) AND ({4} = ?) AND ({5} = ?)",
                        TABLENAME_CalibratorResponseConstraint,
                        CalibratorResponseConstraint_ResponseLimitMax,
                        CalibratorResponseConstraint_ResponseLimitMin,
                        "CalibratorType",
                        "ReagentType",
                        "LinearityInterval");
                    // Parameter order must follow the placeholders: max, min, calibrator type,
                    // reagent type, interval.
                    cmd.Parameters.Add("pResponseLimitMax", System.Data.SqlDbType.Float).Value = responseLimitMax;
                    cmd.Parameters.Add("pResponseLimitMin", System.Data.SqlDbType.Float).Value = responseLimitMin;
                    // The calibrator type is fixed, so limits for calibrator 1 and calibrator 2
                    // land in the same rows, and each call overwrites whatever set was written
                    // before.
                    cmd.Parameters.Add("pCalibratorType", System.Data.SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = "Calibrator1";
                    cmd.Parameters.Add("pReagentType", System.Data.SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = reagentType;
                    cmd.Parameters.Add("pLinearityInterval", System.Data.SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = linearityInterval;

                    cmd.Prepare();
                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                this.CloseConnection();
            }
        }

        /// <summary>
        /// Sets Concentration in CalibratorAnalyte for one analyte of Calibrator1, under its own
        /// open and close pair. The analyte code is matched as given, with no 'Reagent' suffix, for
        /// example 'Urea'.
        /// </summary>
        private void UpdateCalibratorConcentration(string analyteCode, double concentration)
        {
            this.OpenConnection();
            try
            {
                using (SqlCeCommand cmd = mainConnection.CreateCommand())
                {
                    cmd.CommandText = String.Format("UPDATE {0} SET {1} = ? WHERE ({2} = ?) AND ({3} = ?)",
                        TABLENAME_CalibratorAnalyte,
                        "Concentration",
                        "CalibratorType",
                        "Analyte");
                    cmd.Parameters.Add("pConcentration", System.Data.SqlDbType.Float).Value = concentration;
                    cmd.Parameters.Add("pCalibratorType", System.Data.SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = "Calibrator1";
                    cmd.Parameters.Add("pAnalyte", System.Data.SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = analyteCode;

                    cmd.Prepare();
                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                this.CloseConnection();
            }
        }

        /// <summary>
        /// Update the CalibratorAnalyte.
        /// </summary>
        private void UpdateCalibratorConcentration(uint calibratorType)
        {
            // Calibrators 1 and 2 share the glucose, lactate, glycerol and urea concentrations and
            // differ only in pyruvate and glutamate, which come from the CALIBRATOR_ and
            // CALIBRATOR2_ constants. Any other type writes nothing. Each call opens and closes
            // the connection separately, so a failure partway leaves the earlier analytes already
            // changed.
            switch (calibratorType)
            {
                case 1:
                    UpdateCalibratorConcentration(PRODUCTION_TEST_MAJOR_Glucose, 5.55);
                    UpdateCalibratorConcentration("Lactate", 2.5);
                    // This pyruvate value is what GetCalibratorType later compares against to
                    // decide which calibrator type is set.
                    UpdateCalibratorConcentration("Pyruvate", CALIBRATOR_PYRUVATE_CONCENTRATION);
                    UpdateCalibratorConcentration("Glycerol", 475);
                    UpdateCalibratorConcentration("Glutamate", CALIBRATOR_GLUTAMATE_CONCENTRATION);
                    UpdateCalibratorConcentration("Urea", 13.3);
                    break;
                case 2:
                    UpdateCalibratorConcentration(PRODUCTION_TEST_MAJOR_Glucose, 5.55);
                    UpdateCalibratorConcentration("Lactate", 2.5);
                    UpdateCalibratorConcentration("Pyruvate", CALIBRATOR2_PYRUVATE_CONCENTRATION);
                    UpdateCalibratorConcentration("Glycerol", 475);
                    UpdateCalibratorConcentration("Glutamate", CALIBRATOR2_GLUTAMATE_CONCENTRATION);
                    UpdateCalibratorConcentration("Urea", 13.3);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Update the calibrator response constraints.
        /// </summary>
        private void UpdateCalibratorConstraints(uint calibratorType)
        {
            // Arguments run reagent type, interval, max, min. The two calibrators share every
            // range except pyruvate and glutamate, and any type other than 1 or 2 writes nothing.
            // In several pairs the Normal maximum reappears as the PreClinical minimum, for
            // example 1.62162 for glucose and 0.012632 for glycerol.
            switch (calibratorType)
            {
                case 1:
                    UpdateCalibratorConstraints("GlucoseReagent", XYZPositionName_Normal, 1.62162, 0.405405);
                    UpdateCalibratorConstraints("GlucoseReagent", "PreClinical", 6.48649, 1.62162);
                    UpdateCalibratorConstraints("LactateReagent", XYZPositionName_Normal, 1.28, 0.16);
                    UpdateCalibratorConstraints("LactateReagent", "PreClinical", 2.56, 0.64);
                    UpdateCalibratorConstraints("PyruvateReagent", XYZPositionName_Normal, 0.0096, RESPONSE_LIMIT_MIN_Pyruvate_Normal);
                    UpdateCalibratorConstraints("PyruvateReagent", "PreClinical", RESPONSE_LIMIT_MAX_Pyruvate_PreClinical, 0.0096);
                    UpdateCalibratorConstraints("GlycerolReagent", XYZPositionName_Normal, 0.012632, 0.0031579);
                    UpdateCalibratorConstraints("GlycerolReagent", "PreClinical", 0.0505263, 0.012632);
                    UpdateCalibratorConstraints("GlutamateReagent", XYZPositionName_Normal, RESPONSE_LIMIT_MAX_Glutamate_Normal, RESPONSE_LIMIT_MIN_Glutamate_Normal);
                    UpdateCalibratorConstraints("UreaReagent", XYZPositionName_Normal, 0.22556, 0.037594);
                    break;
                case 2:
                    UpdateCalibratorConstraints("GlucoseReagent", XYZPositionName_Normal, 1.62162, 0.405405);
                    UpdateCalibratorConstraints("GlucoseReagent", "PreClinical", 6.48649, 1.62162);
                    UpdateCalibratorConstraints("LactateReagent", XYZPositionName_Normal, 1.28, 0.16);
                    UpdateCalibratorConstraints("LactateReagent", "PreClinical", 2.56, 0.64);
                    // For calibrator 2, the pyruvate Normal maximum and PreClinical minimum are
                    // again one shared value, 0.00384, matching the 0.0096 pairing used for
                    // calibrator 1.
                    UpdateCalibratorConstraints("PyruvateReagent", XYZPositionName_Normal, 0.0038399999999999997, RESPONSE2_LIMIT_MIN_Pyruvate_Normal);
                    UpdateCalibratorConstraints("PyruvateReagent", "PreClinical", RESPONSE2_LIMIT_MAX_Pyruvate_PreClinical, 0.0038399999999999997);
                    UpdateCalibratorConstraints("GlycerolReagent", XYZPositionName_Normal, 0.012632, 0.0031579);
                    UpdateCalibratorConstraints("GlycerolReagent", "PreClinical", 0.0505263, 0.012632);
                    UpdateCalibratorConstraints("GlutamateReagent", XYZPositionName_Normal, RESPONSE2_LIMIT_MAX_Glutamate_Normal, RESPONSE2_LIMIT_MIN_Glutamate_Normal);
                    UpdateCalibratorConstraints("UreaReagent", XYZPositionName_Normal, 0.22556, 0.037594);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Infers which calibrator set was written from the pyruvate concentration of the
        /// Calibrator1 row. A value within 1E-10 of CALIBRATOR_PYRUVATE_CONCENTRATION gives 1, and
        /// any other value gives 2. The two types can be told apart this way only when
        /// CALIBRATOR_PYRUVATE_CONCENTRATION and CALIBRATOR2_PYRUVATE_CONCENTRATION differ.
        /// </summary>
        public uint GetCalibratorType()
        {
            this.OpenConnection();
            try
            {
                object calibratorPyruvateConcentration = null;
                using (SqlCeCommand cmd = mainConnection.CreateCommand())
                {
                    // The text is a fixed literal with no placeholders, so no parameters are bound
                    // and String.Format returns it as it is.
                    cmd.CommandText = String.Format("SELECT Concentration FROM CalibratorAnalyte WHERE (Analyte = 'Pyruvate') AND (CalibratorType = 'Calibrator1')");
                    cmd.Prepare();
                    try
                    {
                        // If the query throws, the exception is swallowed and the value stays
                        // null, and unboxing null to double below then throws
                        // NullReferenceException out of this method after the finally closes the
                        // connection.
                        calibratorPyruvateConcentration = cmd.ExecuteScalar();
                    }
                    catch
                    {
                    }
                }
                // The tolerance avoids an exact floating-point equality test after the value has
                // round-tripped through the Float column.
                if (Math.Abs((double)calibratorPyruvateConcentration - CALIBRATOR_PYRUVATE_CONCENTRATION) < 1E-10)
                {
                    return 1;
                }
                else
                {
                    return 2;
                }
            }
            finally
            {
                this.CloseConnection();
            }
        }

        #endregion

        #region InformationLimits
        /// <summary>
        /// Sets InitialAbsorbanceBlankMin to the fixed value -25 on every ReagentTypeLinearityData
        /// row of this reagent type, since the filter names no interval. The connection is neither
        /// opened nor closed here, so mainConnection must already be open.
        /// </summary>
        public void UpdateInitialBlankMin(string reagentTypeName)
        {
            using (SqlCeCommand cmd = mainConnection.CreateCommand())
            {
                cmd.CommandText = String.Format("UPDATE {0} SET {1} = ? WHERE {2} = ?",
                    TABLENAME_ReagentTypeLinearityData,
                    ReagentTypeLinearityData_InitialAbsorbanceBlankMin,
                    "ReagentTypeName");
                cmd.Parameters.Add("pInitialAbsorbanceBlankMin", System.Data.SqlDbType.Float).Value = -25;
                cmd.Parameters.Add("pReagentTypeName", System.Data.SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = reagentTypeName;

                cmd.Prepare();
                cmd.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// Uses the same row selection as UpdateInitialBlankMin but takes the maximum from the
        /// caller. The int is stored through a Float parameter, so 40 is written as 40.0. Needs an
        /// open mainConnection.
        /// </summary>
        public void UpdateInitialBlankMax(string reagentTypeName, int value)
        {
            using (SqlCeCommand cmd = mainConnection.CreateCommand())
            {
                cmd.CommandText = String.Format("UPDATE {0} SET {1} = ? WHERE {2} = ?",
                    TABLENAME_ReagentTypeLinearityData,
                    ReagentTypeLinearityData_InitialAbsorbanceBlankMax,
                    "ReagentTypeName");
                cmd.Parameters.Add("pInitialAbsorbanceBlankMax", System.Data.SqlDbType.Float).Value = value;
                cmd.Parameters.Add("pReagentTypeName", System.Data.SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = reagentTypeName;

                cmd.Prepare();
                cmd.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// Writes the upper blank-slope limit to all intervals of the reagent type in one
        /// statement. Needs an open mainConnection.
        /// </summary>
        public void UpdateBlankSlopeMax(string reagentTypeName, double blankSlopeMax)
        {
            using (SqlCeCommand cmd = mainConnection.CreateCommand())
            {
                cmd.CommandText = String.Format("UPDATE {0} SET {1} = ? WHERE {2} = ?",
                    TABLENAME_ReagentTypeLinearityData,
                    ReagentTypeLinearityData_BlankSlopeMax,
                    "ReagentTypeName");
                cmd.Parameters.Add("pBlankSlopeMax", System.Data.SqlDbType.Float).Value = blankSlopeMax;
                cmd.Parameters.Add("pReagentTypeName", System.Data.SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = reagentTypeName;

                cmd.Prepare();
                cmd.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// Counterpart of UpdateBlankSlopeMax for the lower limit, with the same row selection and
        /// the same open-connection precondition. Nothing here compares it with the stored maximum.
        /// </summary>
        public void UpdateBlankSlopeMin(string reagentTypeName, double blankSlopeMin)
        {
            using (SqlCeCommand cmd = mainConnection.CreateCommand())
            {
                cmd.CommandText = String.Format("UPDATE {0} SET {1} = ? WHERE {2} = ?",
                    TABLENAME_ReagentTypeLinearityData,
                    ReagentTypeLinearityData_BlankSlopeMin,
                    "ReagentTypeName");
                cmd.Parameters.Add("pBlankSlopeMin", System.Data.SqlDbType.Float).Value = blankSlopeMin;
                cmd.Parameters.Add("pReagentTypeName", System.Data.SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = reagentTypeName;

                cmd.Prepare();
                cmd.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// Updates the ReagentType table rather than ReagentTypeLinearityData, storing both
        /// intervals as TimeSpan ticks in BigInt columns. One tick is 100 ns, so 8 hours is written
        /// as 288,000,000,000. Reading a value back as a TimeSpan means rebuilding it from ticks.
        /// Needs an open mainConnection.
        /// </summary>
        public void UpdateCalibrationInterval(string reagentTypeName, TimeSpan calibrationInterval, TimeSpan maxAllowedCalibrationInterval)
        {
            using (SqlCeCommand cmd = mainConnection.CreateCommand())
            {
                cmd.CommandText = String.Format("UPDATE {0} SET {1} = ?, {2} = ? WHERE {3} = ?",
                    "ReagentType",
                    ReagentType_CalibrationInterval,
                    ReagentType_MaxAllowedCalibrationInterval,
                    "ReagentTypeName");
                // Placeholders bind in order: calibration interval, then maximum allowed interval,
                // then reagent name.
                cmd.Parameters.Add("pCalibrationInterval", System.Data.SqlDbType.BigInt).Value = calibrationInterval.Ticks;
                cmd.Parameters.Add("pMaxAllowedCalibrationInterval", System.Data.SqlDbType.BigInt).Value = maxAllowedCalibrationInterval.Ticks;
                cmd.Parameters.Add("pReagentTypeName", System.Data.SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = reagentTypeName;

                cmd.Prepare();
                cmd.ExecuteNonQuery();
            }
        }
        #endregion

        #region ZPosition steps after SENSOR handling
        /// <summary>
        /// Sets StepsAfterSensor on the XYZPosition row whose Name matches. A null name is sent as
        /// an empty string so the parameter always carries a value. The int goes through a BigInt
        /// parameter. Needs an open mainConnection.
        /// </summary>
        public void UpdateSpecifiedZPosition(string positionName, int zPosition)
        {
            using (SqlCeCommand cmd = mainConnection.CreateCommand())
            {
                cmd.CommandText = String.Format("UPDATE {0} SET {1} = ? WHERE Name = ?",
                    "XYZPosition",
                    "StepsAfterSensor");
                cmd.Parameters.Add("pzPosition", System.Data.SqlDbType.BigInt).Value = zPosition;
                cmd.Parameters.Add("pName", System.Data.SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = positionName ?? String.Empty;

                cmd.Prepare();
                cmd.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// Same update for the row named 'Washbin'. The name is written into the SQL text, so only
        /// the step count is bound.
        /// </summary>
        public void UpdateWashBinZPosition(int washBinZPosition)
        {
            using (SqlCeCommand cmd = mainConnection.CreateCommand())
            {
                cmd.CommandText = String.Format("UPDATE {0} SET {1} = ? WHERE Name = 'Washbin'",
                    "XYZPosition",
                    "StepsAfterSensor");
                cmd.Parameters.Add("pWashBinZPosition", System.Data.SqlDbType.BigInt).Value = washBinZPosition;
                cmd.Prepare();
                cmd.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// The row name is built into the SQL text from the number, so reagentNr 3 gives WHERE Name
        /// = 'Reagent 3'. The step count fills the single placeholder by position, whatever the
        /// parameter is called. Needs an open mainConnection.
        /// </summary>
        public void UpdateReagentZPosition(int reagentNr, int reagentZPosition)
        {
            using (SqlCeCommand cmd = mainConnection.CreateCommand())
            {
                cmd.CommandText = String.Format("UPDATE {0} SET {1} = ? WHERE Name = {2}",
                    "XYZPosition",
                    "StepsAfterSensor",
                    String.Format("'Reagent {0}'", reagentNr));
                cmd.Parameters.Add("pWashBinZPosition", System.Data.SqlDbType.BigInt).Value = reagentZPosition;
                cmd.Prepare();
                cmd.ExecuteNonQuery();
            }
        }

        #endregion
    }


}
