/*
 * Reads and writes reagent settings in a SQL Server Compact database through the shared
 * mainConnection: sample and reagent volumes, blank limits, capacity, delay, life, linearity and
 * calibrator limits, and the remaining volume of each rack composite. Sample-side values sit in
 * ReagentTypeLinearityData, keyed by reagent type name and often by linearity interval.
 * Reagent-side volumes sit in ReagentCompositeTypeLinData, keyed by a composite name built as the
 * reagent type plus "Composite". The SqlCe "?" placeholders bind by position, so each method adds
 * its parameters in the same order as its placeholders. Methods that call
 * OpenConnection/CloseConnection manage the connection themselves; the others expect the caller to
 * have opened mainConnection already.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Linq;
using System.Text;
using MILEDEX.Database;
using System.Windows.Forms;

namespace MILEDEX.DatabaseAdminCe
{
    public partial class RennodexDBAdmin : IDatabaseAdminCe
    {
        /// <summary>
        /// Sets the minimum initial blank absorbance on every linearity-data row of the given
        /// reagent type, across all linearity intervals, because the WHERE clause filters on the
        /// name alone. It does not open mainConnection itself, so the connection must already be
        /// open.
        /// </summary>
        public void UpdateInitialAbsorbanceBlankMin(string reagentType, int blankMin)
        {
            using (SqlCeCommand updCmd = mainConnection.CreateCommand())
            {

                updCmd.CommandText = string.Format("UPDATE {0} SET {1} = ? WHERE ReagentTypeName = ?",                                                        
                                                        TABLENAME_ReagentTypeLinearityData,
                                                        ReagentTypeLinearityData_InitialAbsorbanceBlankMin);

                // The value is added before the reagent type because the SET placeholder comes
                // before the WHERE placeholder; swapping these two Add calls would bind the int to
                // the name. The int goes in as BigInt.
                updCmd.Parameters.Add("pInitialAbsorbanceBlankMin", SqlDbType.BigInt).Value = blankMin;
                updCmd.Parameters.Add("pReagentType", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = reagentType;
                updCmd.Prepare();
                updCmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Writes the sample volume to the reagent type's linearity rows and the reagent volume to
        /// the matching composite rows, for every linearity interval at once. The two updates run
        /// one after the other without a transaction, so a failure in the second leaves the first
        /// in place.
        /// </summary>
        public void UpdateReagentVolumes(string reagentType, int sampleVolume, int reagentVolume)
        {
            using (SqlCeCommand updCmd = mainConnection.CreateCommand())
            {

                updCmd.CommandText = string.Format("UPDATE {0} SET {1} = ? WHERE ReagentTypeName = ?",
                                                        TABLENAME_ReagentTypeLinearityData,
                                                        ReagentTypeLinearityData_SampleVolume);

                updCmd.Parameters.Add("pSampleVolume", SqlDbType.BigInt).Value = sampleVolume;
                updCmd.Parameters.Add("pReagentType", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = reagentType;
                updCmd.Prepare();
                updCmd.ExecuteNonQuery();
                // The command object is reused for the second statement, so the first statement's
                // parameters are cleared here; otherwise the second "?" list would bind the old
                // values first.
                updCmd.Parameters.Clear();
                updCmd.CommandText = string.Format("UPDATE {0} SET {1} = ? WHERE ReagentCompositeTypeName = ?",
                                                TABLENAME_ReagentCompositeTypeLinData,
                                                ReagentCompositeTypeLinData_VolumePerInjection);

                updCmd.Parameters.Add("pVolumePerInjection", SqlDbType.BigInt).Value = reagentVolume;
                // The composite key comes from the reagent type, e.g. "LactateReagent" becomes
                // "LactateReagentComposite". This is the same name that AskForReagent builds from
                // the analyte "Lactate".
                updCmd.Parameters.Add("pReagentCompositeType", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = string.Format("{0}Composite", reagentType);
                updCmd.Prepare();
                updCmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Same two-step update as the overload above, but limited to one linearity interval by an
        /// extra placeholder in each statement. The interval parameter is added last because it
        /// fills the last "?".
        /// </summary>
        public void UpdateReagentVolumes(string reagentType, string linearityinterval, int sampleVolume, int reagentVolume)
        {
            using (SqlCeCommand updCmd = mainConnection.CreateCommand())
            {

                updCmd.CommandText = string.Format("UPDATE {0} SET {1} = ? WHERE ReagentTypeName = ? and LinearityInterval = ?",
                                                        TABLENAME_ReagentTypeLinearityData,
                                                        ReagentTypeLinearityData_SampleVolume);

                updCmd.Parameters.Add("pSampleVolume", SqlDbType.BigInt).Value = sampleVolume;
                updCmd.Parameters.Add("pReagentType", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = reagentType;
                updCmd.Parameters.Add("pLinearityInterval", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = linearityinterval;
                updCmd.Prepare();
                updCmd.ExecuteNonQuery();
                updCmd.Parameters.Clear();
                updCmd.CommandText = string.Format("UPDATE {0} SET {1} = ? WHERE ReagentCompositeTypeName = ? and LinearityInterval = ?",
                                                TABLENAME_ReagentCompositeTypeLinData,
                                                ReagentCompositeTypeLinData_VolumePerInjection);

                updCmd.Parameters.Add("pVolumePerInjection", SqlDbType.BigInt).Value = reagentVolume;
                updCmd.Parameters.Add("pReagentCompositeType", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = string.Format("{0}Composite", reagentType);
                updCmd.Parameters.Add("pLinearityInterval", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = linearityinterval;
                updCmd.Prepare();
                updCmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns a two-element array in which [0] holds the sample volume from the linearity data
        /// and [1] holds the per-injection reagent volume from the composite data. A value stays 0
        /// when its query finds no row or returns something that is not a boxed int, because the
        /// cast then throws and the empty catch swallows it. The connection must already be open.
        /// </summary>
        public int[] GetSampleReagentVolumes(string reagentType, string linearityinterval)
        {
            int volume1 = 0;
            int volume2 = 0;
            int[] volume = new int[2];
                       
            using (SqlCeCommand readCmd = mainConnection.CreateCommand())
            {
                try
                {
                    // The reagent volume is read first, but it is stored in volume2 and ends up in
                    // slot [1] of the result; the query order does not decide the array order.
                    readCmd.CommandText = "SELECT VolumePerInjection FROM ReagentCompositeTypeLinData WHERE ReagentCompositeTypeName = ? and LinearityInterval = ?";
                    readCmd.Parameters.Add("pReagentCompositeType", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = string.Format("{0}Composite", reagentType);
                    readCmd.Parameters.Add("pLinearityInterval", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = linearityinterval;
                    readCmd.Prepare();

                    try
                    {
                        // ExecuteScalar returns null when no row matches, and the (int) unbox then
                        // throws. The catch turns both "no row" and a non-int column into a silent
                        // 0.
                        volume2 = (int)readCmd.ExecuteScalar();
                    }
                    catch{ }

                    // The composite query's two parameters must be removed before the sample query
                    // adds its own, since both bind positionally.
                    readCmd.Parameters.Clear();

                    readCmd.CommandText = "SELECT SampleVolume FROM ReagentTypeLinearityData WHERE ReagentTypeName = ? and LinearityInterval = ?";
                    readCmd.Parameters.Add("pReagentType", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = reagentType;
                    readCmd.Parameters.Add("pLinearityInterval", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = linearityinterval;

                    readCmd.Prepare();

                    try
                    {
                        volume1 = (int)readCmd.ExecuteScalar();
                    }
                    catch { }
                }
                catch { }
            }

            // For example, a stored sample volume of 50 and a stored reagent volume of 1200 give
            // the array {50, 1200}, still in the database's raw units.
            volume[0] = volume1;
            volume[1] = volume2;
            return volume;
        }

        /// <summary>
        /// Appends one report line for an analyte in one linearity interval, reusing the caller's
        /// command and builder, and returns that same builder. The names are derived from the
        /// analyte: "Lactate" looks up type "LactateReagent" and composite
        /// "LactateReagentComposite". The values are placed inside quotes in the SQL text rather
        /// than bound as parameters.
        /// </summary>
        StringBuilder AskForReagent(string analyteName, string linearityinterval, SqlCeCommand readCmd, StringBuilder sb)
        {
            int volume1 = 0;
            int volume2 = 0;

            // The shared command may still hold parameters from an earlier use, so they are
            // cleared before its text is replaced.
            readCmd.Parameters.Clear();

            try
            {
                readCmd.CommandText = string.Format("SELECT VolumePerInjection FROM ReagentCompositeTypeLinData WHERE ReagentCompositeTypeName = {0} and LinearityInterval = {1}",
                                                                string.Format("'{0}ReagentComposite'", analyteName),
                                                                string.Format("'{0}'", linearityinterval));
                
                readCmd.Prepare();

                try
                {
                    // If no composite row matches, this read fails silently and the reagent volume
                    // is reported as 0.0 in the line below.
                    volume2 = (int)readCmd.ExecuteScalar();
                }
                catch { }

                readCmd.Parameters.Clear();

                readCmd.CommandText = string.Format("SELECT SampleVolume FROM ReagentTypeLinearityData WHERE ReagentTypeName = {0} and LinearityInterval = {1}",
                                                              string.Format("'{0}Reagent'", analyteName),
                                                              string.Format("'{0}'", linearityinterval));
                readCmd.Prepare();

                // The report line is appended only when the sample-volume read succeeds. A missing
                // linearity-data row therefore drops the analyte from the report, while a missing
                // composite row alone still prints it with a zero reagent volume.
                try
                {
                    volume1 = (int)readCmd.ExecuteScalar();
                    // Stored volumes are divided by 10 and printed with one decimal. For example,
                    // sample 50 and reagent 1200 give "Lactate, Sample Volume 5.0 µL, Reagent
                    // Volume 120.0 µL". The decimal separator follows the current culture.
                    sb.Append(string.Format("{0}, Sample Volume {1:F1} µL, Reagent Volume {2:F1} µL \n", analyteName, ((double)volume1) / 10.0, ((double)volume2) / 10.0));
                }
                catch { }
            }
            catch { }

            return sb;
        }

        /// <summary>
        /// Builds a text report of sample and reagent volumes for a fixed analyte list: five
        /// analytes under the normal interval and four under "PreClinical", where Glutamate is
        /// listed only in the normal section. The connection must already be open.
        /// </summary>
        public StringBuilder GetSampleReagentVolumes()
        {
            StringBuilder sb = new StringBuilder();

            // One command is created and passed to every AskForReagent call, which resets its text
            // and parameters each time. It is disposed explicitly at the end rather than by a
            // using block.
            SqlCeCommand readCmd = mainConnection.CreateCommand();

            sb.Append("Normal linearity interval:\n");

            // Each call appends to the same builder in order, so the report lines appear in the
            // order of these calls. Analytes with no linearity-data row are simply left out.
            AskForReagent(PRODUCTION_TEST_MAJOR_Glucose, XYZPositionName_Normal, readCmd, sb);
            AskForReagent("Lactate", XYZPositionName_Normal, readCmd, sb);
            AskForReagent("Pyruvate", XYZPositionName_Normal, readCmd, sb);
            AskForReagent("Glycerol", XYZPositionName_Normal, readCmd, sb);
            AskForReagent("Glutamate", XYZPositionName_Normal, readCmd, sb);

            sb.Append("\n");

            sb.Append("Low linearity interval:\n");

            AskForReagent(PRODUCTION_TEST_MAJOR_Glucose, "PreClinical", readCmd, sb);
            AskForReagent("Lactate", "PreClinical", readCmd, sb);
            AskForReagent("Pyruvate", "PreClinical", readCmd, sb);
            AskForReagent("Glycerol", "PreClinical", readCmd, sb);

            sb.Append("\n");

            readCmd.Dispose();
            return sb;
        }

        /// <summary>
        /// Builds the same kind of report filtered by a three-letter code. "NRM" and "PRE" select a
        /// whole linearity interval. "GLU", "LAC", "PYR" and "GLY" select one analyte in both
        /// intervals, and "GLT" selects Glutamate in the normal interval only. Any other code,
        /// including null, matches no case and returns an empty builder.
        /// </summary>
        public StringBuilder GetSampleReagentVolumes(string linearityIntervalOrAnalyte)
        {
            StringBuilder sb = new StringBuilder();

            SqlCeCommand readCmd = mainConnection.CreateCommand();

            // The switch compares case-sensitively, so "nrm" falls through every case and yields
            // an empty report.
            switch (linearityIntervalOrAnalyte)
            {
                case "NRM":

                    sb.Append("Normal linearity interval:\n");

                    AskForReagent(PRODUCTION_TEST_MAJOR_Glucose, XYZPositionName_Normal, readCmd, sb);
                    AskForReagent("Lactate", XYZPositionName_Normal, readCmd, sb);
                    AskForReagent("Pyruvate", XYZPositionName_Normal, readCmd, sb);
                    AskForReagent("Glycerol", XYZPositionName_Normal, readCmd, sb);
                    AskForReagent("Glutamate", XYZPositionName_Normal, readCmd, sb);

                    sb.Append("\n");

                    break;

                case "PRE":

                    sb.Append("Low linearity interval:\n");

                    AskForReagent(PRODUCTION_TEST_MAJOR_Glucose, "PreClinical", readCmd, sb);
                    AskForReagent("Lactate", "PreClinical", readCmd, sb);
                    AskForReagent("Pyruvate", "PreClinical", readCmd, sb);
                    AskForReagent("Glycerol", "PreClinical", readCmd, sb);

                    sb.Append("\n");

                    break;

                case "GLU":

                    sb.Append("Normal linearity interval:\n");

                    AskForReagent(PRODUCTION_TEST_MAJOR_Glucose, XYZPositionName_Normal, readCmd, sb);

                    sb.Append("\n");

                    sb.Append("Low linearity interval:\n");

                    AskForReagent(PRODUCTION_TEST_MAJOR_Glucose, "PreClinical", readCmd, sb);

                    sb.Append("\n");

                    break;

                case "LAC":

                    sb.Append("Normal linearity interval:\n");

                    AskForReagent("Lactate", XYZPositionName_Normal, readCmd, sb);

                    sb.Append("\n");

                    sb.Append("Low linearity interval:\n");

                    AskForReagent("Lactate", "PreClinical", readCmd, sb);

                    sb.Append("\n");

                    break;

                case "PYR":

                    sb.Append("Normal linearity interval:\n");

                    AskForReagent("Pyruvate", XYZPositionName_Normal, readCmd, sb);

                    sb.Append("\n");

                    sb.Append("Low linearity interval:\n");

                    AskForReagent("Pyruvate", "PreClinical", readCmd, sb);

                    sb.Append("\n");

                    break;

                case "GLY":

                    sb.Append("Normal linearity interval:\n");

                    AskForReagent("Glycerol", XYZPositionName_Normal, readCmd, sb);

                    sb.Append("\n");

                    sb.Append("Low linearity interval:\n");

                    AskForReagent("Glycerol", "PreClinical", readCmd, sb);

                    sb.Append("\n");

                    break;

                case "GLT":

                    sb.Append("Normal linearity interval:\n");

                    AskForReagent("Glutamate", XYZPositionName_Normal, readCmd, sb);

                    sb.Append("\n");

                    break;
            }

            // Disposal happens after the switch for every code. This is safe from early exits only
            // because AskForReagent swallows its own exceptions.
            readCmd.Dispose();

            return sb;
        }

        /// <summary>
        /// Sets Capacity on every ReagentCompositeType row whose ReagentType column matches, so
        /// several composites sharing one reagent type all change together. The stored value is ten
        /// times the argument, e.g. 25 is written as 250.
        /// </summary>
        public void UpdateReagentCapacity(string reagentType, uint capacity)
        {
            using (SqlCeCommand updCmd = mainConnection.CreateCommand())
            {

                updCmd.CommandText = string.Format("UPDATE {0} SET {1} = ? WHERE ReagentType = ?",
                                                        "ReagentCompositeType",
                                                        "Capacity");

                updCmd.Parameters.Add("pCapacity", SqlDbType.BigInt).Value = capacity * 10;
                updCmd.Parameters.Add("pReagentType", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = reagentType;
                updCmd.Prepare();
                updCmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Writes DelayTimeInIntervals for the "GlucoseReagent" row only. The reagent name is
        /// written into the SQL text, which leaves the delay as the single positional parameter.
        /// </summary>
        public void SetGlucoseDelay(uint delay)
        {
            using (SqlCeCommand updCmd = mainConnection.CreateCommand())
            {

                updCmd.CommandText = string.Format("UPDATE {0} SET {1} = ? WHERE ReagentTypeName = {2}",
                                                        "ReagentType",
                                                        ReagentType_DelayTimeInIntervals,
                                                        string.Format("'{0}'", "GlucoseReagent"));

                updCmd.Parameters.Add("pCapacity", SqlDbType.BigInt).Value = delay;
                updCmd.Prepare();
                updCmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Reads the glucose delay back through GetSingle. The result must arrive boxed as an int:
        /// it is unboxed to int first and then converted to uint, so a boxed long or a null would
        /// throw here.
        /// </summary>
        public uint GetGlucoseDelay()
        {
            return (uint)(int)GetSingle("ReagentType", ReagentType_DelayTimeInIntervals, "ReagentTypeName", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE, "GlucoseReagent");
        }

        /// <summary>
        /// Stores a reagent life given in whole days as TimeSpan ticks in the bigint Life column,
        /// on every linearity row of that reagent type.
        /// </summary>
        public void SetReagentLife(string reagentType, int life)
        {
           
            using (SqlCeCommand updCmd = mainConnection.CreateCommand())
            {
                updCmd.CommandText = string.Format("UPDATE {0} SET {1} = ? WHERE ReagentTypeName = ?",
                                                        TABLENAME_ReagentTypeLinearityData,
                                                        "Life");

                // One day is 864,000,000,000 ticks, so a life of 30 days is written as
                // 25,920,000,000,000.
                updCmd.Parameters.Add("pCapacity", SqlDbType.BigInt).Value = TimeSpan.FromDays(life).Ticks;
                updCmd.Parameters.Add("pReagentType", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = reagentType;
                updCmd.Prepare();
                updCmd.ExecuteNonQuery();
            }
        }


        /// <summary>
        /// Reads LinearityLimit for PyruvateReagent in the "PreClinical" interval. The float column
        /// arrives as a boxed double, which is unboxed and then truncated toward zero, e.g. 12.7
        /// becomes 12.
        /// </summary>
        public uint GetPyruvatePreclinicalLinearityLimit()
        {
            return (uint)(double )GetSingle(TABLENAME_ReagentTypeLinearityData, 
                                                                 ReagentTypeLinearityData_LinearityLimit,
                                                                 "ReagentTypeName",
                                                                 "LinearityInterval",
                                                                 SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE,
                                                                 "PyruvateReagent",
                                                                 "PreClinical");
        }

        /// <summary>
        /// Writes the same PyruvateReagent "PreClinical" LinearityLimit. A uint goes into the float
        /// column through a BigInt parameter, so only whole numbers can be stored this way.
        /// </summary>
        public void SetPyruvatePreclinicalLinearityLimit(uint level)
        {
            using (SqlCeCommand updCmd = mainConnection.CreateCommand())
            {
                updCmd.CommandText = string.Format("UPDATE {0} SET {1} = ? WHERE ReagentTypeName = {2} AND LinearityInterval = {3}",
                                                        TABLENAME_ReagentTypeLinearityData,
                                                        ReagentTypeLinearityData_LinearityLimit,
                                                        string.Format("'{0}'", "PyruvateReagent"),
                                                        string.Format("'{0}'", "PreClinical"));

                updCmd.Parameters.Add("pCapacity", SqlDbType.BigInt).Value = level;
                updCmd.Prepare();
                updCmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Sets the maximum response limit of the constraint row for Calibrator1, LactateReagent
        /// and the normal interval. Failures do not reach the caller: they are written to the
        /// service log and the method returns normally.
        /// </summary>
        public void SetLactateCalibratorResponseUpperLimit(double upperLimit)
        {
            using (SqlCeCommand updCmd = mainConnection.CreateCommand())
            {
                try
                {
                    updCmd.CommandText = string.Format("UPDATE {0} SET {1} = ? WHERE CalibratorType = {2} AND ReagentType = {3} AND LinearityInterval = {4}",
                                                            TABLENAME_CalibratorResponseConstraint,
                                                            CalibratorResponseConstraint_ResponseLimitMax,
                                                            string.Format("'{0}'", "Calibrator1"),
                                                            string.Format("'{0}'", "LactateReagent"),
                                                            string.Format("'{0}'", XYZPositionName_Normal));

                    updCmd.Parameters.Add("pCapacity", SqlDbType.Float).Value = upperLimit;
                    updCmd.Prepare();                   
                    updCmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // Only the exception message is logged, so the caller cannot tell whether the
                    // update succeeded.
                    Common.LogMaster.AppendServiceLog(String.Format("Error: {0}", ex.Message));
                }
            }
        }


        /// <summary>
        /// Sets RemainingVolume for the one rack composite identified by rack type, individual
        /// code, expiry date and composite type. If no row matches all four, nothing changes and no
        /// error is raised. The connection is opened here and closed in the finally block even when
        /// the update throws.
        /// </summary>
        public void UpdateReagentCompositeRemainingVolume(int rackType, int individualCode, DateTime expireDate, string reagentCompositeType, int newRemainingVolume)
        {
            OpenConnection();
            try
            {
                using (SqlCeCommand updCmd = mainConnection.CreateCommand())
                {

                    updCmd.CommandText = string.Format("UPDATE {0} SET {1} = ? WHERE {2} = ? AND {3} = ? AND {4} = ? AND {5} = ?",
                                                            TABLENAME_ReagentComposite,
                                                            "RemainingVolume",
                                                            "RackTypeCode",
                                                            "RackIndividualCode",
                                                            "RackExpireDate",
                                                            "CompositeType");

                    // The new volume is added first because its placeholder is in the SET clause.
                    // The four key values follow in the same order as the WHERE columns.
                    updCmd.Parameters.Add("pRemaingVolume", SqlDbType.Int).Value = newRemainingVolume;
                    updCmd.Parameters.Add("pRackType", SqlDbType.Int).Value = rackType;
                    updCmd.Parameters.Add("pIndividualCode", SqlDbType.Int).Value = individualCode;
                    updCmd.Parameters.Add("pExpireDate", SqlDbType.DateTime).Value = expireDate;
                    updCmd.Parameters.Add("pCompositeType", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = reagentCompositeType;

                    updCmd.Prepare();
                    updCmd.ExecuteNonQuery();
                }
            }
            finally
            {
                CloseConnection();
            }

        }

        /// <summary>
        /// Reads RemainingVolume for the same four-part key that
        /// UpdateReagentCompositeRemainingVolume writes. The value is returned as an untyped object
        /// and is null when no row matches, so callers must check it before casting.
        /// </summary>
        public object GetReagentCompositeRemainingVolume(int rackType, int individualCode, DateTime expireDate, string reagentCompositeType)
        {
            OpenConnection();
            try
            {
                using (SqlCeCommand selCmd = mainConnection.CreateCommand())
                {


                    selCmd.CommandText = string.Format("SELECT {0} FROM {1} WHERE {2} = ? AND {3} = ? AND {4} = ? AND {5} = ?",
                                                            "RemainingVolume",
                                                            TABLENAME_ReagentComposite,
                                                            "RackTypeCode",
                                                            "RackIndividualCode",
                                                            "RackExpireDate",
                                                            "CompositeType");

                    selCmd.Parameters.Add("pRackType", SqlDbType.Int).Value = rackType;
                    selCmd.Parameters.Add("pIndividualCode", SqlDbType.Int).Value = individualCode;
                    selCmd.Parameters.Add("pExpireDate", SqlDbType.DateTime).Value = expireDate;
                    selCmd.Parameters.Add("pCompositeType", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = reagentCompositeType;

                    selCmd.Prepare();                    
                    // The scalar is fetched before the finally block runs, so closing the
                    // connection does not affect the returned value.
                    return selCmd.ExecuteScalar();
                }
            }
            finally
            {
                CloseConnection();
            }
        }

        #region New Reagent Database Definition
        /// <summary>
        /// Returns, without running it, the CREATE TABLE text for ReagentCompositeType. The four
        /// columns are name, reagent type, Capacity (which UpdateReagentCapacity writes at ten
        /// times its input) and StepsAfterSensor, all NOT NULL.
        /// </summary>
        private static string SQLCreateReagentCompositeType()
        {
            return string.Format("CREATE TABLE {0} (" +
                                "\t{1} nvarchar (50) NOT NULL, " +
                                "\t{2} nvarchar (50) NOT NULL, " +
                                "\t{3} int NOT NULL, " +
                                "\t{4} int NOT NULL )",
                                "ReagentCompositeType",
                                "ReagentCompositeTypeName",
                                "ReagentType",
                                "Capacity",
                                "StepsAfterSensor");
        }

        /// <summary>
        /// Inserts one ReagentCompositeType row using its own connection open/close pair. Nothing
        /// here checks for an existing name, so a repeated call stores a second row with the same
        /// name.
        /// </summary>
        public void AddReagentCompositeType(string name, string reagentType, int capacity, int stepsAfterSensor)
        {
            OpenConnection();
            try
            {
                using (SqlCeCommand insCmd = mainConnection.CreateCommand())
                {
                    // The column list given here fixes the parameter order below: name, reagent
                    // type, capacity, steps after sensor.
                    insCmd.CommandText = ConstructInsertInto("ReagentCompositeType", "ReagentCompositeTypeName", "ReagentType", "Capacity", "StepsAfterSensor");
                    insCmd.Parameters.Add("pName", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = name;
                    insCmd.Parameters.Add("pReagentType", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = reagentType;
                    insCmd.Parameters.Add("pCapacity", SqlDbType.Int).Value = capacity;
                    insCmd.Parameters.Add("pStepsAfterSensor", SqlDbType.Int).Value = stepsAfterSensor;

                    insCmd.Prepare();
                    insCmd.ExecuteNonQuery();
                }
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Returns the CREATE TABLE text for the composite linearity data: composite name,
        /// linearity interval and the int volume per injection that the volume methods above read
        /// and update.
        /// </summary>
        private static string SQLCreateReagentCompositeTypeLinData()
        {
            return string.Format("CREATE TABLE {0} ( {1} nvarchar (50) NOT NULL,  {2} nvarchar (50) NOT NULL,  {3} int NOT NULL)",
                                               TABLENAME_ReagentCompositeTypeLinData,
                                               "ReagentCompositeTypeName",
                                               "LinearityInterval",
                                               ReagentCompositeTypeLinData_VolumePerInjection);
        }

        /// <summary>
        /// Inserts one composite linearity row. The composite name is expected in the form that the
        /// volume methods derive, the reagent type plus "Composite", or those methods will not find
        /// it.
        /// </summary>
        public void AddReagentCompositeTypeLinData(string linearityInterval, string reagentCompositeType, int volumePerInjection)
        {
            OpenConnection();
            try
            {
                using (SqlCeCommand insCmd = mainConnection.CreateCommand())
                {
                    // The parameter arguments come in the order (interval, composite), but the
                    // parameters are added composite first to match the column order given here.
                    insCmd.CommandText = ConstructInsertInto(TABLENAME_ReagentCompositeTypeLinData, "ReagentCompositeTypeName",  "LinearityInterval", ReagentCompositeTypeLinData_VolumePerInjection);
                    insCmd.Parameters.Add("pReagentCompositeType", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = reagentCompositeType;
                    insCmd.Parameters.Add("pLinearityInterval", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = linearityInterval;
                    insCmd.Parameters.Add("pVolumePerInjection", SqlDbType.Int).Value = volumePerInjection;

                    insCmd.Prepare();
                    insCmd.ExecuteNonQuery();
                }
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Returns the CREATE TABLE text for ReagentType. The two bigint columns hold TimeSpan
        /// ticks and the bit columns hold the boolean flags written by AddReagentType.
        /// </summary>
        private static string SQLCreateReagentType()
        {
            return string.Format("CREATE TABLE {0} (" +
                                 "\t{1} nvarchar (50)  NOT NULL, " +
                                 "\t{2} nvarchar (50) NOT NULL, " +
                                 "\t{3} int NOT NULL, " +
                                 "\t{4} int NOT NULL, " +
                                 "\t{5} int NOT NULL, " +
                                 "\t{6} bit NOT NULL, " +
                                 "\t{7} bigint NOT NULL, " +
                                 "\t{8} bigint NOT NULL, " +
                                 "\t{9} bit NOT NULL, " +
                                 "\t{10} bit NOT NULL, " +
                                 "\t{11} nvarchar(50) NOT NULL  )",
                                 "ReagentType",
                                 "ReagentTypeName",
                                 "Analyte",
                                 ReagentType_IntervalInMilliseconds,
                                 ReagentType_DelayTimeInIntervals,
                                 ReagentType_NoOfMeasurements,
                                 ReagentType_WavelengthVIS,
                                 ReagentType_CalibrationInterval,
                                 ReagentType_MaxAllowedCalibrationInterval,
                                 ReagentType_UseBlank,
                                 ReagentType_UseExtremeMax,
                                 ReagentType_CurrentLinearityInterval);

        }

        /// <summary>
        /// Inserts one ReagentType row, again opening and closing the connection itself. The eleven
        /// parameters are added in exactly the column order passed to ConstructInsertInto.
        /// </summary>
        public void AddReagentType(string reagentTypeName, string analyte, int intervalInMilliseconds, int delayTimeInIntervals, 
            int noOfMeasurements, bool wavelengthVIS, TimeSpan calibrationInterval, TimeSpan maxAllowedCalibrationInterval, 
            bool useBlank, bool useExtremeMax, string linearityInterval)
        {
            OpenConnection();
            try
            {
                using (SqlCeCommand insCmd = mainConnection.CreateCommand())
                {
                    insCmd.CommandText = ConstructInsertInto("ReagentType", "ReagentTypeName", "Analyte", 
                        ReagentType_IntervalInMilliseconds,
                        ReagentType_DelayTimeInIntervals,
                        ReagentType_NoOfMeasurements,
                        ReagentType_WavelengthVIS,
                        ReagentType_CalibrationInterval,
                        ReagentType_MaxAllowedCalibrationInterval,
                        ReagentType_UseBlank,
                        ReagentType_UseExtremeMax,
                        ReagentType_CurrentLinearityInterval);

                    insCmd.Parameters.Add("pReagentTypeName", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = reagentTypeName;
                    insCmd.Parameters.Add("pAnalyte", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = analyte;
                    insCmd.Parameters.Add("pIntervalInMilliseconds", SqlDbType.Int).Value = intervalInMilliseconds;
                    insCmd.Parameters.Add("pDelayTimeInIntervals", SqlDbType.Int).Value = delayTimeInIntervals;  
                    insCmd.Parameters.Add("pNoOfMeasurements", SqlDbType.Int).Value = noOfMeasurements;
                    insCmd.Parameters.Add("pWavelengthVIS", SqlDbType.Bit).Value = wavelengthVIS;   
                    // The calibration intervals are stored as ticks, e.g. eight hours becomes
                    // 288,000,000,000, to fit the bigint columns.
                    insCmd.Parameters.Add("pCalibrationInterval", SqlDbType.BigInt).Value = calibrationInterval.Ticks;
                    insCmd.Parameters.Add("pMaxAllowedCalibrationInterval", SqlDbType.BigInt).Value = maxAllowedCalibrationInterval.Ticks;
                    insCmd.Parameters.Add("pUseBlank", SqlDbType.Bit).Value = useBlank;
                    insCmd.Parameters.Add("pUseExtremeMax", SqlDbType.Bit).Value = useExtremeMax; 
                    insCmd.Parameters.Add("pLinearityInterval", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = linearityInterval;                                      

                    insCmd.Prepare();
                    insCmd.ExecuteNonQuery();
                }
            }
            finally
            {
                CloseConnection();
            }
        }


        /// <summary>
        /// Returns the CREATE TABLE text for ReagentTypeLinearityData, where LinearityInterval is
        /// the first column and ReagentTypeName the second. Life is a bigint holding ticks from
        /// SetReagentLife, SampleVolume is an int read by the volume methods, and the remaining
        /// limits and offsets are float columns, such as the LinearityLimit unboxed as a double
        /// above.
        /// </summary>
        private static string SQLCreateReagentTypeLinearityData()
        {
            return string.Format("CREATE TABLE {0} (" +
                                "\t{1} nvarchar (50) NOT NULL, " +
                                "\t{2} nvarchar (50) NOT NULL, " +
                                "\t{3} bigint NOT NULL, " +
                                "\t{4} float NOT NULL, " +
                                "\t{5} float NOT NULL, " +
                                "\t{6} int NOT NULL, " +
                                "\t{7} float NOT NULL, " +
                                "\t{8} float NOT NULL, " +
                                "\t{9} float NOT NULL, " +
                                "\t{10} float NOT NULL, " +
                                "\t{11} float NOT NULL, " +
                                "\t{12} float NOT NULL, " +
                                "\t{13} float NOT NULL, " +
                                "\t{14} float NOT NULL  )",
                                 TABLENAME_ReagentTypeLinearityData,
                                "LinearityInterval",
                                "ReagentTypeName",
                                "Life",
                                 ReagentTypeLinearityData_LinearityLimit,
                                 ReagentTypeLinearityData_DetectionLimit,
                                 ReagentTypeLinearityData_SampleVolume,
                                 ReagentTypeLinearityData_InitialAbsorbanceBlankMax,
                                 ReagentTypeLinearityData_InitialAbsorbanceBlankMin,
                                 ReagentTypeLinearityData_TimeZeroOffset,
                                 ReagentTypeLinearityData_TimeZeroOffsetDeviationLimit,
                                 ReagentTypeLinearityData_BlankSlopeMax,
                                 ReagentTypeLinearityData_BlankSlopeMin,
                                 ReagentTypeLinearityData_SampleTimeZeroOffset,
                                 ReagentTypeLinearityData_SampleTimeZeroDeviationLimit);
        }        
        #endregion
    }
}
