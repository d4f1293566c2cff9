/*
 * Upgrades a SQL Server Compact database file in place, one schema revision at a time, and can
 * compact the file afterwards. A public UpdateRennodexDB overload sets the shared mainConnection
 * field and hands control to DoUpdateRennodexDB. That method reads the stored revision from the
 * Machine table and rejects a value below DB_REVISION_FORSCUS with an exception. Otherwise it
 * walks a chain of step methods, each guarded by comparing the revision with the step's target.
 * Each step runs its ALTER, CREATE, DROP, UPDATE and INSERT commands inside one transaction that
 * it commits, or rolls back and rethrows on any exception; after a successful step the driver
 * writes the new revision with SetDBRevision and rereads it. CompactDB works on file paths alone
 * and does not use the connection.
 */
using System;
using System.Text;
using System.IO;
using System.Data;
using System.Data.SqlServerCe;
using System.Windows.Forms;

namespace MILEDEX.RennodexDBUpdate
{
    /// <summary>
    /// DBUpdater makes it possible to update an old version of the Rennodex database file
    /// to the latest version. The updates are done in steps so that it is possible to
    /// know exactly which version the database were updated from. More precisely it is
    /// possible to see which version the database file were created with.
    /// Start the update by calling the UpdateRennodexDB method.
    /// </summary>
    public class DBUpdater
    {
        #region Construction
        /// <summary>
        /// Construction.
        /// </summary>
        public DBUpdater()
        {
        }
        #endregion Construction

        #region Private helper methods
        /// <summary>
        /// Help method to build an SQL insert statement with the correct number of
        /// parameters.
        /// </summary>
        /// <param name="paramCount">No of parameters to construct for the insert statement.</param>
        /// <returns>The sql-statement that should be used as the CommandText for the SqlCeCommand.</returns>
        private string ConstructInsertInto(int paramCount)
        {
            // Builds a composite format string, not SQL ready to run. The table slot {0} and the
            // column slots {1} to {n} are left for the caller's own String.Format call, while each
            // value becomes a positional ? marker. For paramCount 2 the loop yields "INSERT INTO
            // {0} ( {1}, {2}) VALUES (?, ?)", which the revision-1 step formats with MajorTest,
            // Name and Description. SqlCe binds ? markers by position, not by parameter name, so
            // callers must add their parameters in the same order as the column names they pass to
            // String.Format.
            StringBuilder insertSqlCmd = new StringBuilder("INSERT INTO {0} ( ");

            // The value list is collected separately and appended after the column list, so both
            // lists grow in the same pass and always end up with the same count.
            StringBuilder valuesList = new StringBuilder(") VALUES (");

            for (int i = 1; i <= paramCount; i++)
            {
                // Emits the literal text {i}, for example {3}. The braces are passed in as
                // arguments because a brace written inside the format string itself would have to
                // be escaped as {{ or }}.
                insertSqlCmd.Append(String.Format("{0}{1}{2}", "{", i, "}"));
                valuesList.Append("?");
                // The separator is skipped after the last item, so neither list ends in a trailing
                // comma. With paramCount 0 the loop never runs and the result is "INSERT INTO {0}
                // ( ) VALUES ()".
                if (i != paramCount)
                {
                    insertSqlCmd.Append(", ");
                    valuesList.Append(", ");
                }
            }
            valuesList.Append(")");
            // The value list already starts with the parenthesis that closes the column list, so
            // appending it directly joins the two halves into one statement.
            insertSqlCmd.Append(valuesList.ToString());
            return insertSqlCmd.ToString();
        }

        /// <summary>
        /// Get the database revision.
        /// </summary>
        private int GetDBRevision()
        {
            // Reads only the first row of Machine; any further rows are ignored. SetDBRevision, by
            // contrast, writes the same value to every row, so the rows stay in step after an
            // update.
            SqlCeCommand cmd = mainConnection.CreateCommand();
            cmd.CommandText = String.Format("SELECT * FROM {0}", "Machine");
            // ExecuteReader sits outside the try, so a failing query, for example when Machine is
            // absent, throws to the caller instead of returning 0. Only errors raised while
            // reading the row are turned into 0.
            SqlCeDataReader reader = cmd.ExecuteReader();
            try
            {
                if (reader.Read())
                {
                    // GetOrdinal throws when the DBRevision column does not exist, and the catch
                    // below turns that into revision 0. A file the revision-1 step has not yet
                    // touched therefore reads as revision 0.
                    return reader.GetInt32(reader.GetOrdinal("DBRevision"));
                }
                else
                {
                    // An empty Machine table also reports revision 0, the same as a file without
                    // the column.
                    return 0;
                }
            }
            catch
            {
                // Every exception from the read is reported as revision 0, not only a missing
                // column. In DoUpdateRennodexDB a 0 falls below DB_REVISION_FORSCUS, so the caller
                // then sees the "too old" exception rather than the underlying error.
                return 0;
            }
            finally
            {
                // Close and then Dispose run on every path, including the early returns inside the
                // try. The reader is therefore released before the connection is used by the next
                // command.
                reader.Close();
                reader.Dispose();
            }
        }

        /// <summary>
        /// Set the database revision.
        /// </summary>
        private void SetDBRevision(int newRevision)
        {
            // The UPDATE has no WHERE clause, so every Machine row receives newRevision. No
            // transaction is assigned. DoUpdateRennodexDB calls this only after a step has
            // committed its own transaction and returned true.
            SqlCeCommand cmd = mainConnection.CreateCommand();
            cmd.CommandText = String.Format("UPDATE {0} SET {1} = ?",
                "Machine", "DBRevision");
            // The parameter name is only a label; the value binds to the single ? marker by
            // position.
            SqlCeParameter par = cmd.Parameters.Add("pDatabaseRevision", SqlDbType.Int);
            par.Value = newRevision;
            cmd.Prepare();
            try
            {
                // Runs inside try so the command is disposed even when the UPDATE throws; the
                // exception still reaches DoUpdateRennodexDB and its caller.
                cmd.ExecuteNonQuery();
            }
            finally
            {
                cmd.Dispose();
            }
        }

        private void UpdateAnalyteUsageFilter(string analyteName, int usageFilter,
            SqlCeTransaction transaction)
        {
            // Sets UsageFilter on every Analyte row whose AnalyteName equals analyteName. A name
            // that matches no row changes nothing and raises no error. The command runs inside the
            // caller's transaction, so a later failure in the same step undoes this update too.
            SqlCeCommand cmd = mainConnection.CreateCommand();
            try
            {
                cmd.CommandText = String.Format("UPDATE {0} SET {1} = ? WHERE {2} = ?",
                    "Analyte", "UsageFilter", "AnalyteName");
                // Parameters are added in the order of the ? markers in the text above: the usage
                // filter value first, then the analyte name used in the WHERE clause.
                SqlCeParameter par = cmd.Parameters.Add("pUsageFilter", SqlDbType.Int);
                par.Value = usageFilter;
                par = cmd.Parameters.Add("pAnalyteName", SqlDbType.NVarChar, 50);
                par.Value = analyteName;
                // Attaching the caller's transaction makes this update commit or roll back
                // together with the rest of the revision-1 step.
                cmd.Transaction = transaction;
                cmd.ExecuteNonQuery();
            }
            finally
            {
                cmd.Dispose();
            }
        }
        #endregion Private helper methods

        #region Version specific update methods
        /// <summary>
        /// Analyte names used as match values. UpdateAnalyteUsageFilter compares them with the
        /// AnalyteName column of Analyte, and the revision-5 step compares them with the Analyte
        /// column of ReagentType.
        /// </summary>
        private const string ANALYTE_CODE_GLUCOSE = "Glucose";
        private const string ANALYTE_CODE_LACTATE = "Lactate";
        private const string ANALYTE_CODE_PYRUVATE = "Pyruvate";
        private const string ANALYTE_CODE_UREA = "Urea";
        private const string ANALYTE_CODE_GLYCEROL = "Glycerol";
        private const string ANALYTE_CODE_GLUTAMATE = "Glutamate";

        /// <summary>
        /// UsageFilter values written per analyte by the revision-1 step: Glucose, Lactate and
        /// Pyruvate get 10, Glutamate and Glycerol get 0, and Urea gets int.MinValue, which is
        /// -2147483648.
        /// </summary>
        private const int USAGE_FILTER_ALL_MARKETS = 10;
        private const int USAGE_FILTER_NON_US = 0;
        private const int USAGE_FILTER_NON_US_INCLUDING_UREA = int.MinValue;

        /// <summary>
        /// Written into the new RackHolder row by the revision-8 step: Code 3 and Speed 1000.
        /// </summary>
        private const int RACK_HOLDER_CODE_CUSTOM_REAGENT_ReagentSet = 3;
        private const int DEFAULT_SPEED_REAGENT_HOLDER = 1000;
        private const int RACK_HOLDER_CODE_WASHBIN = 0;

        /// <summary>
        /// Name of the Rack column that the revision-8 step drops.
        /// </summary>
        private const string Rack_CalibratorRemainingVolume_nullable = "CalibratorRemainingVolume";

        /// <summary>
        /// The value CalibratorType is used in the revision-8 step in several roles. It is a column
        /// in three new tables and in ControlSample, the table that foreign keys reference, the
        /// table that receives the StepsAfterSensor and IsAutoControl columns, and a RackType
        /// column that the step drops.
        /// </summary>
        private const string RackType_CalibratorType_nullable = "CalibratorType";
        /// <summary>
        /// RackType columns that the revision-8 step drops together with the CalibratorType column.
        /// </summary>
        private const string RackType_CalibratorXYZPosition_nullable = "CalibratorXYZPosition";
        private const string RackType_CalibratorPierceXYZPosition_nullable = "CalibratorPierceXYZPosition";

        /// <summary>
        /// Columns that the revision-8 step drops. The two InitialAbsorbanceBlank columns are first
        /// set for PyruvateReagent by the revision-2 step.
        /// </summary>
        private const string ReagentCompositeType_VolumePerInjection = "VolumePerInjection";
        private const string ReagentType_Life = "Life";
        private const string ReagentType_LinearityLimit = "LinearityLimit";
        private const string ReagentType_DetectionLimit = "DetectionLimit";
        private const string ReagentType_SampleVolume = "SampleVolume";
        private const string ReagentType_InitialAbsorbanceBlankMax = "InitialAbsorbanceBlankMax";
        private const string ReagentType_InitialAbsorbanceBlankMin = "InitialAbsorbanceBlankMin";
        /// <summary>
        /// The six columns from here down are added and filled per reagent by the revision-7 step,
        /// then dropped again by the revision-8 step.
        /// </summary>
        private const string ReagentType_TimeZeroOffset = "TimeZeroOffset";
        private const string ReagentType_TimeZeroOffsetDeviationLimit = "TimeZeroOffsetDeviationLimit";
        private const string ReagentType_BlankSlopeMax = "BlankSlopeMax";
        private const string ReagentType_BlankSlopeMin = "BlankSlopeMin";
        private const string ReagentType_SampleTimeZeroOffset = "SampleTimeZeroOffset";
        private const string ReagentType_SampleTimeZeroDeviationLimit = "SampleTimeZeroDeviationLimit";

        /// <summary>
        /// Target revision of each step. DB_REVISION_FORSCUS is the lowest revision DoUpdateRennodexDB
        /// accepts, and it equals the last step's target.
        /// </summary>
        private const int DB_REVISION_1 = 1;
        private const int DB_REVISION_2 = 2;
        private const int DB_REVISION_3 = 3;
        private const int DB_REVISION_4 = 4;
        private const int DB_REVISION_5 = 5;
        private const int DB_REVISION_6 = 6;
        private const int DB_REVISION_7 = 7;
        private const int DB_REVISION_8 = 8;
        private const int DB_REVISION_FORSCUS = 8;

        #region to Revision 1
        /// <summary>
        /// Perform the update of the database for this version.
        /// This is database specific.
        /// </summary>
        /// <returns>True when successfull otherwise false.</returns>
        private bool UpdateFrom_ToA()
        {
            SqlCeCommand cmd;
            // Adds the revision column, the filter columns and the admission end date, fills them,
            // and seeds test and machine data, all in one transaction. DBRevision is added with
            // DEFAULT 1 NOT NULL, so every existing Machine row reads as revision 1 once this
            // commits. The driver makes no SetDBRevision call after this step.
            SqlCeTransaction dbTransaction = mainConnection.BeginTransaction();
            try
            {
                cmd = mainConnection.CreateCommand();
                try
                {
                    cmd.CommandText = String.Format(
                        "ALTER TABLE {0} ADD {1} int DEFAULT 1 NOT NULL",
                        "Machine", "DBRevision");
                    // Every command in this step is attached to the same transaction, and the
                    // catch at the end rolls the whole transaction back on any failure.
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();
                }
                finally
                {
                    cmd.Dispose();
                }
                cmd = mainConnection.CreateCommand();
                try
                {
                    // Because of the NOT NULL default, existing Machine rows start with
                    // UsageFilter 0; this step writes no other value to it.
                    cmd.CommandText = String.Format(
                        "ALTER TABLE {0} ADD {1} int DEFAULT 0 NOT NULL",
                        "Machine", "UsageFilter");
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();
                }
                finally
                {
                    cmd.Dispose();
                }
                cmd = mainConnection.CreateCommand();
                try
                {
                    // Analyte.UsageFilter starts at 0 for every row. It is overwritten further
                    // down for six named analytes, and any other analyte keeps 0.
                    cmd.CommandText = String.Format(
                        "ALTER TABLE {0} ADD {1} int DEFAULT 0 NOT NULL",
                        "Analyte", "UsageFilter");
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();
                }
                finally
                {
                    cmd.Dispose();
                }
                cmd = mainConnection.CreateCommand();
                try
                {
                    // The column is added as nullable so existing Admission rows can take it
                    // without a value; the next command fills it.
                    cmd.CommandText = String.Format(
                        "ALTER TABLE {0} ADD {1} datetime NULL",
                        "Admission", "EndDate");
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();
                }
                finally
                {
                    cmd.Dispose();
                }
                cmd = mainConnection.CreateCommand();
                try
                {
                    // EndDate was just added, so every existing Admission row is NULL here and
                    // receives the same timestamp: the local time at which the upgrade runs.
                    cmd.CommandText = String.Format(
                        "UPDATE {0} SET {1} = ? WHERE {1} IS NULL",
                        "Admission", "EndDate");
                    SqlCeParameter par = cmd.Parameters.Add("pSet", SqlDbType.DateTime);
                    par.Value = DateTime.Now;
                    cmd.Transaction = dbTransaction;
                    cmd.Prepare();
                    cmd.ExecuteNonQuery();
                }
                finally
                {
                    cmd.Dispose();
                }
                cmd = mainConnection.CreateCommand();
                try
                {
                    cmd.CommandText = String.Format(
                        "ALTER TABLE {0} ADD {1} bit DEFAULT 1 NOT NULL",
                        "MDMeasurement", "CurveData");
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();
                }
                finally
                {
                    cmd.Dispose();
                }

                // Set new UsageFilter values for Analyte
                UpdateAnalyteUsageFilter(ANALYTE_CODE_GLUCOSE, USAGE_FILTER_ALL_MARKETS, dbTransaction);
                // These updates must run after the ALTER that adds Analyte.UsageFilter, which
                // executes earlier in this same transaction.
                UpdateAnalyteUsageFilter(ANALYTE_CODE_LACTATE, USAGE_FILTER_ALL_MARKETS, dbTransaction);
                UpdateAnalyteUsageFilter(ANALYTE_CODE_PYRUVATE, USAGE_FILTER_ALL_MARKETS, dbTransaction);
                UpdateAnalyteUsageFilter(ANALYTE_CODE_GLUTAMATE, USAGE_FILTER_NON_US, dbTransaction);
                UpdateAnalyteUsageFilter(ANALYTE_CODE_GLYCEROL, USAGE_FILTER_NON_US, dbTransaction);
                UpdateAnalyteUsageFilter(ANALYTE_CODE_UREA, USAGE_FILTER_NON_US_INCLUDING_UREA, dbTransaction);
                
                // Each insert gets its own command, so its parameter collection starts empty and
                // holds exactly as many values as the statement has ? markers.
                SqlCeCommand insertCmd = mainConnection.CreateCommand();
                try
                {
                    // ConstructInsertInto(2) yields "INSERT INTO {0} ( {1}, {2}) VALUES (?, ?)".
                    // Formatting fills in MajorTest, Name and Description, and the two parameters
                    // below bind to the markers in that order.
                    insertCmd.CommandText = String.Format(ConstructInsertInto(2), "MajorTest",
                        "Name", "Description");
                    SqlCeParameter par = insertCmd.Parameters.Add("pName", SqlDbType.NVarChar, 50);
                    par.Value = "Cell";
                    par = insertCmd.Parameters.Add("pDescription", SqlDbType.NVarChar, 50);
                    par.Value = "The cell repeatability test";
                    insertCmd.Transaction = dbTransaction;
                    insertCmd.Prepare();
                    insertCmd.ExecuteNonQuery();
                }
                finally
                {
                    insertCmd.Dispose();
                }
                insertCmd = mainConnection.CreateCommand();
                try
                {
                    // Inserts a MinorTest row whose MajorTest value is Cell, the name inserted
                    // just above. Its three columns give ConstructInsertInto(3) three ? markers,
                    // bound to name, major test and description in that order.
                    insertCmd.CommandText = String.Format(ConstructInsertInto(3), "MinorTest",
                        "Name", "MajorTest", "Description");
                    SqlCeParameter par = insertCmd.Parameters.Add("pName", SqlDbType.NVarChar, 50);
                    par.Value = "Cell test";
                    par = insertCmd.Parameters.Add("pMajorTest", SqlDbType.NVarChar, 50);
                    par.Value = "Cell";
                    par = insertCmd.Parameters.Add("pDescription", SqlDbType.NVarChar, 50);
                    par.Value = "Cell test";
                    insertCmd.Transaction = dbTransaction;
                    insertCmd.Prepare();
                    insertCmd.ExecuteNonQuery();
                }
                finally
                {
                    insertCmd.Dispose();
                }
                cmd = mainConnection.CreateCommand();
                try
                {
                    // Set Data Reduction Time to one week as default
                    cmd.CommandText = String.Format("UPDATE {0} SET {1} = ?",
                        "Machine", "DataReductionTime");
                    // The span is stored as a tick count in a BigInt column. One day is
                    // 864,000,000,000 ticks of 100 ns, so seven days is 6,048,000,000,000. The
                    // UPDATE has no WHERE clause, so every Machine row gets this value.
                    SqlCeParameter par = cmd.Parameters.Add("p", SqlDbType.BigInt);
                    par.Value = new TimeSpan(7, 0, 0, 0).Ticks;
                    cmd.Transaction = dbTransaction;
                    cmd.Prepare();
                    cmd.ExecuteNonQuery();
                }
                finally
                {
                    cmd.Dispose();
                }
                // Commit is the last statement in the try, so any exception before it skips the
                // commit and reaches the rollback instead.
                dbTransaction.Commit();
            }
            catch
            {
                // Rollback undoes every command attached to the transaction. The rethrow passes
                // the original exception up through DoUpdateRennodexDB to the UpdateRennodexDB
                // caller, so a failed step surfaces as an exception rather than as a false result.
                dbTransaction.Rollback();
                throw;
            }
            return true;
        }
        #endregion

        #region From 1 to 2
        /// <summary>
        /// Perform the update of the database for version 2.
        /// This is database specific.
        /// </summary>
        /// <returns>True when successfull otherwise false.</returns>
        private bool UpdateFrom1To2()
        {
            // Adds two columns, then adjusts calibrator response limits and the pyruvate blank
            // limits, all in one transaction that commits or rolls back as a unit.
            SqlCeTransaction dbTransaction = mainConnection.BeginTransaction();
            try
            {
                SqlCeCommand cmd = mainConnection.CreateCommand();
                try
                {
                    // MDDataReduced is added as nullable with no default, so every existing
                    // Admission row holds NULL after this step.
                    cmd.CommandText = String.Format(
                        "ALTER TABLE {0} ADD {1} bit NULL",
                        "Admission", "MDDataReduced");
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();
                }
                finally
                {
                    cmd.Dispose();
                }
                cmd = mainConnection.CreateCommand();
                try
                {
                    // Existing Calibration rows get CalibrationOrder 0 through the NOT NULL
                    // default.
                    cmd.CommandText = String.Format(
                        "ALTER TABLE {0} ADD {1} int DEFAULT 0 NOT NULL",
                        "Calibration", "CalibrationOrder");
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();
                }
                finally
                {
                    cmd.Dispose();
                }
                SqlCeCommand clcUpdate = mainConnection.CreateCommand();
                try
                {
                    // Matches CalibratorResponseConstraint rows by their ReagentType value. Every
                    // matching row gets the new minimum, and finding no match is not an error.
                    // Each limit uses a fresh command, with the set value and the match value
                    // added in the order of the two ? markers.
                    clcUpdate.CommandText = String.Format(
                        "UPDATE {0} SET {1} = ? WHERE {2} = ?",
                        "CalibratorResponseConstraint", "ResponseLimitMin", "ReagentType");
                    SqlCeParameter par = clcUpdate.Parameters.Add("pSet", SqlDbType.Float);
                    par.Value = 0.006;
                    par = clcUpdate.Parameters.Add("pWhere", SqlDbType.NVarChar, 50);
                    par.Value = "GlutamateReagent";
                    clcUpdate.Transaction = dbTransaction;
                    clcUpdate.ExecuteNonQuery();
                }
                finally
                {
                    clcUpdate.Dispose();
                }
                clcUpdate = mainConnection.CreateCommand();
                try
                {
                    clcUpdate.CommandText = String.Format(
                        "UPDATE {0} SET {1} = ? WHERE {2} = ?",
                        "CalibratorResponseConstraint", "ResponseLimitMin", "ReagentType");
                    SqlCeParameter par = clcUpdate.Parameters.Add("pSet", SqlDbType.Float);
                    par.Value = 0.0024;
                    par = clcUpdate.Parameters.Add("pWhere", SqlDbType.NVarChar, 50);
                    par.Value = "PyruvateReagent";
                    clcUpdate.Transaction = dbTransaction;
                    clcUpdate.ExecuteNonQuery();
                }
                finally
                {
                    clcUpdate.Dispose();
                }
                clcUpdate = mainConnection.CreateCommand();
                try
                {
                    // Pyruvate gets both limits in this step: a minimum of 0.0024 and a maximum of
                    // 0.0096, four times the minimum.
                    clcUpdate.CommandText = String.Format(
                        "UPDATE {0} SET {1} = ? WHERE {2} = ?",
                        "CalibratorResponseConstraint", "ResponseLimitMax", "ReagentType");
                    SqlCeParameter par = clcUpdate.Parameters.Add("pSet", SqlDbType.Float);
                    par.Value = 0.0096;
                    par = clcUpdate.Parameters.Add("pWhere", SqlDbType.NVarChar, 50);
                    par.Value = "PyruvateReagent";
                    clcUpdate.Transaction = dbTransaction;
                    clcUpdate.ExecuteNonQuery();
                }
                finally
                {
                    clcUpdate.Dispose();
                }
                clcUpdate = mainConnection.CreateCommand();
                try
                {
                    // This is the ReagentType table itself, matched by ReagentTypeName. Only the
                    // PyruvateReagent row receives InitialAbsorbanceBlankMax 500 and, next,
                    // InitialAbsorbanceBlankMin 0; the revision-8 step drops both columns.
                    clcUpdate.CommandText = String.Format(
                        "UPDATE {0} SET {1} = ? WHERE {2} = ?",
                        "ReagentType", ReagentType_InitialAbsorbanceBlankMax, "ReagentTypeName");
                    SqlCeParameter par = clcUpdate.Parameters.Add("pSet", SqlDbType.Float);
                    par.Value = 500;
                    par = clcUpdate.Parameters.Add("pWhere", SqlDbType.NVarChar, 50);
                    par.Value = "PyruvateReagent";
                    clcUpdate.Transaction = dbTransaction;
                    clcUpdate.ExecuteNonQuery();
                }
                finally
                {
                    clcUpdate.Dispose();
                }
                clcUpdate = mainConnection.CreateCommand();
                try
                {
                    clcUpdate.CommandText = String.Format(
                        "UPDATE {0} SET {1} = ? WHERE {2} = ?",
                        "ReagentType", ReagentType_InitialAbsorbanceBlankMin, "ReagentTypeName");
                    SqlCeParameter par = clcUpdate.Parameters.Add("pSet", SqlDbType.Float);
                    par.Value = 0;
                    par = clcUpdate.Parameters.Add("pWhere", SqlDbType.NVarChar, 50);
                    par.Value = "PyruvateReagent";
                    clcUpdate.Transaction = dbTransaction;
                    clcUpdate.ExecuteNonQuery();
                }
                finally
                {
                    clcUpdate.Dispose();
                }
				
                dbTransaction.Commit();
            }
            catch
            {
                dbTransaction.Rollback();
                throw;
            }
            return true;
        }
        #endregion

        #region From 2 to 3
        /// <summary>
        /// Perform the update of the database for version 3.
        /// This is database specific.
        /// </summary>
        /// <returns>True when successfull otherwise false.</returns>
        private bool UpdateFrom2To3()
        {
            // Adds one Machine column and lengthens the data reduction time on every Machine row,
            // in one transaction.
            SqlCeTransaction dbTransaction = mainConnection.BeginTransaction();
            try
            {
                SqlCeCommand cmd = mainConnection.CreateCommand();

                try
                {
                    // Existing Machine rows start with UptimeCleaningRacks 0.
                    cmd.CommandText = String.Format(
                        "ALTER TABLE {0} ADD {1} int DEFAULT 0 NOT NULL",
                        "Machine", "UptimeCleaningRacks");
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();
                }
                finally
                {
                    cmd.Dispose();
                }
                SqlCeCommand clcUpdate = mainConnection.CreateCommand();
                try
                {
                    clcUpdate.CommandText = String.Format(
                        "UPDATE {0} SET {1} = ?",
                        "Machine", "DataReductionTime");
                    SqlCeParameter par = clcUpdate.Parameters.Add("pSet", SqlDbType.BigInt);
                    // 28 days is 28 × 864,000,000,000 = 24,192,000,000,000 ticks. This replaces
                    // the seven-day value written by the revision-1 step, and the revision-5 step
                    // sets it back to seven days.
                    par.Value = new TimeSpan(28, 0, 0, 0).Ticks;
                    clcUpdate.Transaction = dbTransaction;
                    clcUpdate.ExecuteNonQuery();
                }
                finally
                {
                    clcUpdate.Dispose();
                }
                dbTransaction.Commit();
            }
            catch
            {
                dbTransaction.Rollback();
                throw;
            }
            return true;
        }
        #endregion

        #region From 3 to 4
        private bool UpdateFrom3To4()
        {
            // Makes no schema or data change. The empty transaction commits and the method returns
            // true, so DoUpdateRennodexDB still records revision 4 before it moves on.
            SqlCeTransaction dbTransaction = mainConnection.BeginTransaction();
            try
            {
                // Final statement in this method
                dbTransaction.Commit();
            }
            catch
            {
                dbTransaction.Rollback();
                throw;
            }
            return true;
        }
        #endregion

        #region From 4 to 5
        private bool UpdateFrom4To5()
        {
            SqlCeTransaction dbTransaction = mainConnection.BeginTransaction();
            try
            {
                // One command is reused for every statement in this step. Its transaction is set
                // once and stays attached while only CommandText and Parameters change between
                // statements.
                SqlCeCommand cmd = mainConnection.CreateCommand();

                try
                {
                    // Adds six CalibrationInjection columns: Approved starts false, and A, B, C, D
                    // and Res2Sum start at 0 for existing rows.
                    cmd.CommandText = String.Format(
                        "ALTER TABLE {0} ADD {1} bit DEFAULT 0 NOT NULL",
                        "CalibrationInjection", "Approved");
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();
                    cmd.CommandText = String.Format(
                        "ALTER TABLE {0} ADD {1} float DEFAULT 0 NOT NULL",
                        "CalibrationInjection", "A");
                    cmd.ExecuteNonQuery();
                    cmd.CommandText = String.Format(
                        "ALTER TABLE {0} ADD {1} float DEFAULT 0 NOT NULL",
                        "CalibrationInjection", "B");
                    cmd.ExecuteNonQuery();
                    cmd.CommandText = String.Format(
                        "ALTER TABLE {0} ADD {1} float DEFAULT 0 NOT NULL",
                        "CalibrationInjection", "C");
                    cmd.ExecuteNonQuery();
                    cmd.CommandText = String.Format(
                        "ALTER TABLE {0} ADD {1} float DEFAULT 0 NOT NULL",
                        "CalibrationInjection", "D");
                    cmd.ExecuteNonQuery();
                    cmd.CommandText = String.Format(
                        "ALTER TABLE {0} ADD {1} float DEFAULT 0 NOT NULL",
                        "CalibrationInjection", "Res2Sum");
                    cmd.ExecuteNonQuery();

                    // This is the first statement that uses a parameter, so the collection is
                    // still empty after the ALTERs and needs no Clear. From here on, each
                    // statement clears it before adding its own values; otherwise leftover
                    // parameters would no longer match the ? markers.
                    cmd.CommandText = String.Format("UPDATE {0} SET {1} = ?",
                        "Machine", "DataReductionTime");
                    SqlCeParameter par = cmd.Parameters.Add("pSet", SqlDbType.BigInt);
                    // Puts the data reduction time back to seven days, 6,048,000,000,000 ticks, on
                    // every Machine row.
                    par.Value = new TimeSpan(7, 0, 0, 0).Ticks;

                    cmd.ExecuteNonQuery();

                    // IntervalInMilliseconds and, next, NoOfMeasurements have no WHERE clause, so
                    // every ReagentType row gets 125 and 232.
                    cmd.CommandText = String.Format("UPDATE {0} SET {1} = ?",
                        "ReagentType", "IntervalInMilliseconds");
                    cmd.Parameters.Clear();
                    par = cmd.Parameters.Add("pSet", SqlDbType.Int);
                    par.Value = 125; // new SQL standard value;
                    cmd.ExecuteNonQuery();

                    cmd.CommandText = String.Format("UPDATE {0} SET {1} = ?",
                        "ReagentType", "NoOfMeasurements");
                    cmd.Parameters.Clear();
                    par = cmd.Parameters.Add("pSet", SqlDbType.Int);
                    par.Value = 232; // new SQL standard value;
                    cmd.ExecuteNonQuery();

                    // DelayTimeInIntervals is set per analyte by matching the Analyte column of
                    // ReagentType. The parameter is named pSubstance but binds by position to the
                    // second ? marker. The values are Glucose 96; Lactate, Pyruvate, Glycerol and
                    // Glutamate 136; Urea 176. Rows for other analytes keep their value.
                    cmd.CommandText = String.Format("UPDATE {0} SET {1} = ? WHERE {2} = ?",
                        "ReagentType", "DelayTimeInIntervals", "Analyte");
                    cmd.Parameters.Clear();
                    par = cmd.Parameters.Add("pSet", SqlDbType.Int);
                    par.Value = 96; // new SQL standard value;
                    par = cmd.Parameters.Add("pSubstance", SqlDbType.NVarChar, 50);
                    par.Value = ANALYTE_CODE_GLUCOSE;
                    cmd.ExecuteNonQuery();

                    cmd.CommandText = String.Format("UPDATE {0} SET {1} = ? WHERE {2} = ?",
                        "ReagentType", "DelayTimeInIntervals", "Analyte");
                    cmd.Parameters.Clear();
                    par = cmd.Parameters.Add("pSet", SqlDbType.Int);
                    par.Value = 136; // new SQL standard value;
                    par = cmd.Parameters.Add("pSubstance", SqlDbType.NVarChar, 50);
                    par.Value = ANALYTE_CODE_LACTATE;
                    cmd.ExecuteNonQuery();

                    cmd.CommandText = String.Format("UPDATE {0} SET {1} = ? WHERE {2} = ?",
                        "ReagentType", "DelayTimeInIntervals", "Analyte");
                    cmd.Parameters.Clear();
                    par = cmd.Parameters.Add("pSet", SqlDbType.Int);
                    par.Value = 136; // new SQL standard value;
                    par = cmd.Parameters.Add("pSubstance", SqlDbType.NVarChar, 50);
                    par.Value = ANALYTE_CODE_PYRUVATE;
                    cmd.ExecuteNonQuery();

                    cmd.CommandText = String.Format("UPDATE {0} SET {1} = ? WHERE {2} = ?",
                        "ReagentType", "DelayTimeInIntervals", "Analyte");
                    cmd.Parameters.Clear();
                    par = cmd.Parameters.Add("pSet", SqlDbType.Int);
                    par.Value = 136; // new SQL standard value;
                    par = cmd.Parameters.Add("pSubstance", SqlDbType.NVarChar, 50);
                    par.Value = ANALYTE_CODE_GLYCEROL;
                    cmd.ExecuteNonQuery();

                    cmd.CommandText = String.Format("UPDATE {0} SET {1} = ? WHERE {2} = ?",
                        "ReagentType", "DelayTimeInIntervals", "Analyte");
                    cmd.Parameters.Clear();
                    par = cmd.Parameters.Add("pSet", SqlDbType.Int);
                    par.Value = 136; // new SQL standard value;
                    par = cmd.Parameters.Add("pSubstance", SqlDbType.NVarChar, 50);
                    par.Value = ANALYTE_CODE_GLUTAMATE;
                    cmd.ExecuteNonQuery();

                    cmd.CommandText = String.Format("UPDATE {0} SET {1} = ? WHERE {2} = ?",
                        "ReagentType", "DelayTimeInIntervals", "Analyte");
                    cmd.Parameters.Clear();
                    par = cmd.Parameters.Add("pSet", SqlDbType.Int);
                    par.Value = 176; // new SQL standard value;
                    par = cmd.Parameters.Add("pSubstance", SqlDbType.NVarChar, 50);
                    par.Value = ANALYTE_CODE_UREA;
                    cmd.ExecuteNonQuery();
                }
                finally
                {
                    cmd.Dispose();
                }

                // Final statement in this method
                dbTransaction.Commit();
            }
            catch
            {
                dbTransaction.Rollback();
                throw;
            }
            return true;
        }

        #endregion

        #region From 5 to 6
        private bool UpdateFrom5To6()
        {
            SqlCeTransaction dbTransaction = mainConnection.BeginTransaction();
            try
            {
                // Adds a nullable Comment column of up to 50 characters to ProductionTestCase;
                // existing rows hold NULL.
                SqlCeCommand cmd = mainConnection.CreateCommand();

                try
                {
                    cmd.CommandText = String.Format(
                        "ALTER TABLE {0} ADD {1} NVARCHAR(50) NULL",
                        "ProductionTestCase", "Comment");
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();
                }
                finally
                {
                    cmd.Dispose();
                }

                // Final statement in this method
                dbTransaction.Commit();
            }
            catch
            {
                dbTransaction.Rollback();
                throw;
            }
            return true;
        }
        #endregion

        #region From 6 to 7
        private bool UpdateFrom6To7()
        {
            SqlCeTransaction dbTransaction = mainConnection.BeginTransaction();
            try
            {
                // All six columns are added on one command before any value is written, so the
                // UPDATEs below can find them. Each column starts at 0 on every ReagentType row,
                // and rows not named below keep 0.
                SqlCeCommand cmd = mainConnection.CreateCommand();
                try
                {
                    cmd.CommandText = String.Format(
                        "ALTER TABLE {0} ADD {1} float DEFAULT 0 NOT NULL",
                        "ReagentType", ReagentType_TimeZeroOffset);
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();

                    cmd.CommandText = String.Format(
                        "ALTER TABLE {0} ADD {1} float DEFAULT 0 NOT NULL",
                        "ReagentType", ReagentType_TimeZeroOffsetDeviationLimit);
                    cmd.ExecuteNonQuery();

                    cmd.CommandText = String.Format(
                        "ALTER TABLE {0} ADD {1} float DEFAULT 0 NOT NULL",
                        "ReagentType", ReagentType_BlankSlopeMax);
                    cmd.ExecuteNonQuery();

                    cmd.CommandText = String.Format(
                        "ALTER TABLE {0} ADD {1} float DEFAULT 0 NOT NULL",
                        "ReagentType", ReagentType_BlankSlopeMin);
                    cmd.ExecuteNonQuery();

                    cmd.CommandText = String.Format(
                        "ALTER TABLE {0} ADD {1} float DEFAULT 0 NOT NULL",
                        "ReagentType", ReagentType_SampleTimeZeroOffset);
                    cmd.ExecuteNonQuery();

                    cmd.CommandText = String.Format(
                        "ALTER TABLE {0} ADD {1} float DEFAULT 0 NOT NULL",
                        "ReagentType", ReagentType_SampleTimeZeroDeviationLimit);
                    cmd.ExecuteNonQuery();
                }
                finally
                {
                    cmd.Dispose();
                }

                // cmdSetValue is reused for 36 updates: six columns times six reagents, matched by
                // ReagentTypeName. CommandText changes once per column, and Parameters is cleared
                // before each row so exactly two values bind to the two ? markers.
                SqlCeCommand cmdSetValue = mainConnection.CreateCommand();
                try
                {
                    // TimeZeroOffset per reagent, in order: Glucose 9, Lactate 8.5, Pyruvate 21.5,
                    // Glycerol 13.5, Glutamate 14.5, Urea 30.
                    cmdSetValue.CommandText = String.Format("UPDATE {0} SET {1} = ? WHERE {2} = ?",
                        "ReagentType", ReagentType_TimeZeroOffset, "ReagentTypeName");

                    // On this first pass the collection is already empty, so Clear has no effect;
                    // on every later pass it removes the previous row's two values.
                    cmdSetValue.Parameters.Clear();
                    SqlCeParameter par = cmdSetValue.Parameters.Add("pSet", SqlDbType.Float);
                    par.Value = 9;
                    par = cmdSetValue.Parameters.Add("pWhere", SqlDbType.NVarChar, 50);
                    par.Value = "GlucoseReagent";
                    cmdSetValue.Transaction = dbTransaction;

                    cmdSetValue.ExecuteNonQuery();

                    cmdSetValue.Parameters.Clear();
                    par = cmdSetValue.Parameters.Add("pSet", SqlDbType.Float);
                    par.Value = 8.5;
                    par = cmdSetValue.Parameters.Add("pWhere", SqlDbType.NVarChar, 50);
                    par.Value = "LactateReagent";

                    cmdSetValue.ExecuteNonQuery();

                    cmdSetValue.Parameters.Clear();
                    par = cmdSetValue.Parameters.Add("pSet", SqlDbType.Float);
                    par.Value = 21.5;
                    par = cmdSetValue.Parameters.Add("pWhere", SqlDbType.NVarChar, 50);
                    par.Value = "PyruvateReagent";

                    cmdSetValue.ExecuteNonQuery();

                    cmdSetValue.Parameters.Clear();
                    par = cmdSetValue.Parameters.Add("pSet", SqlDbType.Float);
                    par.Value = 13.5;
                    par = cmdSetValue.Parameters.Add("pWhere", SqlDbType.NVarChar, 50);
                    par.Value = "GlycerolReagent";

                    cmdSetValue.ExecuteNonQuery();

                    cmdSetValue.Parameters.Clear();
                    par = cmdSetValue.Parameters.Add("pSet", SqlDbType.Float);
                    par.Value = 14.5;
                    par = cmdSetValue.Parameters.Add("pWhere", SqlDbType.NVarChar, 50);
                    par.Value = "GlutamateReagent";

                    cmdSetValue.ExecuteNonQuery();

                    cmdSetValue.Parameters.Clear();
                    par = cmdSetValue.Parameters.Add("pSet", SqlDbType.Float);
                    par.Value = 30;
                    par = cmdSetValue.Parameters.Add("pWhere", SqlDbType.NVarChar, 50);
                    par.Value = "UreaReagent";

                    cmdSetValue.ExecuteNonQuery();

                    // TimeZeroOffsetDeviationLimit per reagent, in the same order: 12, 10.5, 16.5,
                    // 7.5, 19.5 and 30.
                    cmdSetValue.CommandText = String.Format("UPDATE {0} SET {1} = ? WHERE {2} = ?",
                        "ReagentType", ReagentType_TimeZeroOffsetDeviationLimit, "ReagentTypeName");

                    cmdSetValue.Parameters.Clear();
                    par = cmdSetValue.Parameters.Add("pSet", SqlDbType.Float);
                    par.Value = 12;
                    par = cmdSetValue.Parameters.Add("pWhere", SqlDbType.NVarChar, 50);
                    par.Value = "GlucoseReagent";
                    // Assigns the same transaction that is already attached, so the command stays
                    // within this step's work unit.
                    cmdSetValue.Transaction = dbTransaction;

                    cmdSetValue.ExecuteNonQuery();

                    cmdSetValue.Parameters.Clear();
                    par = cmdSetValue.Parameters.Add("pSet", SqlDbType.Float);
                    par.Value = 10.5;
                    par = cmdSetValue.Parameters.Add("pWhere", SqlDbType.NVarChar, 50);
                    par.Value = "LactateReagent";

                    cmdSetValue.ExecuteNonQuery();

                    cmdSetValue.Parameters.Clear();
                    par = cmdSetValue.Parameters.Add("pSet", SqlDbType.Float);
                    par.Value = 16.5;
                    par = cmdSetValue.Parameters.Add("pWhere", SqlDbType.NVarChar, 50);
                    par.Value = "PyruvateReagent";

                    cmdSetValue.ExecuteNonQuery();

                    cmdSetValue.Parameters.Clear();
                    par = cmdSetValue.Parameters.Add("pSet", SqlDbType.Float);
                    par.Value = 7.5;
                    par = cmdSetValue.Parameters.Add("pWhere", SqlDbType.NVarChar, 50);
                    par.Value = "GlycerolReagent";

                    cmdSetValue.ExecuteNonQuery();

                    cmdSetValue.Parameters.Clear();
                    par = cmdSetValue.Parameters.Add("pSet", SqlDbType.Float);
                    par.Value = 19.5;
                    par = cmdSetValue.Parameters.Add("pWhere", SqlDbType.NVarChar, 50);
                    par.Value = "GlutamateReagent";

                    cmdSetValue.ExecuteNonQuery();

                    cmdSetValue.Parameters.Clear();
                    par = cmdSetValue.Parameters.Add("pSet", SqlDbType.Float);
                    par.Value = 30;
                    par = cmdSetValue.Parameters.Add("pWhere", SqlDbType.NVarChar, 50);
                    par.Value = "UreaReagent";

                    cmdSetValue.ExecuteNonQuery();

                    // Every reagent gets a BlankSlopeMax of 0.1 except Pyruvate, which gets 0.3.
                    // The BlankSlopeMin block below mirrors these values with the opposite sign:
                    // -0.1, with Pyruvate at -0.3.
                    cmdSetValue.CommandText = String.Format("UPDATE {0} SET {1} = ? WHERE {2} = ?",
                        "ReagentType", ReagentType_BlankSlopeMax, "ReagentTypeName");

                    cmdSetValue.Parameters.Clear();
                    par = cmdSetValue.Parameters.Add("pSet", SqlDbType.Float);
                    par.Value = 0.1;
                    par = cmdSetValue.Parameters.Add("pWhere", SqlDbType.NVarChar, 50);
                    par.Value = "GlucoseReagent";

                    cmdSetValue.ExecuteNonQuery();

                    cmdSetValue.Parameters.Clear();
                    par = cmdSetValue.Parameters.Add("pSet", SqlDbType.Float);
                    par.Value = 0.1;
                    par = cmdSetValue.Parameters.Add("pWhere", SqlDbType.NVarChar, 50);
                    par.Value = "LactateReagent";

                    cmdSetValue.ExecuteNonQuery();

                    cmdSetValue.Parameters.Clear();
                    par = cmdSetValue.Parameters.Add("pSet", SqlDbType.Float);
                    par.Value = 0.3;
                    par = cmdSetValue.Parameters.Add("pWhere", SqlDbType.NVarChar, 50);
                    par.Value = "PyruvateReagent";

                    cmdSetValue.ExecuteNonQuery();

                    cmdSetValue.Parameters.Clear();
                    par = cmdSetValue.Parameters.Add("pSet", SqlDbType.Float);
                    par.Value = 0.1;
                    par = cmdSetValue.Parameters.Add("pWhere", SqlDbType.NVarChar, 50);
                    par.Value = "GlycerolReagent";

                    cmdSetValue.ExecuteNonQuery();

                    cmdSetValue.Parameters.Clear();
                    par = cmdSetValue.Parameters.Add("pSet", SqlDbType.Float);
                    par.Value = 0.1;
                    par = cmdSetValue.Parameters.Add("pWhere", SqlDbType.NVarChar, 50);
                    par.Value = "GlutamateReagent";

                    cmdSetValue.ExecuteNonQuery();

                    cmdSetValue.Parameters.Clear();
                    par = cmdSetValue.Parameters.Add("pSet", SqlDbType.Float);
                    par.Value = 0.1;
                    par = cmdSetValue.Parameters.Add("pWhere", SqlDbType.NVarChar, 50);
                    par.Value = "UreaReagent";

                    cmdSetValue.ExecuteNonQuery();

                    cmdSetValue.CommandText = String.Format("UPDATE {0} SET {1} = ? WHERE {2} = ?",
                        "ReagentType", ReagentType_BlankSlopeMin, "ReagentTypeName");

                    cmdSetValue.Parameters.Clear();
                    par = cmdSetValue.Parameters.Add("pSet", SqlDbType.Float);
                    par.Value = -0.1;
                    par = cmdSetValue.Parameters.Add("pWhere", SqlDbType.NVarChar, 50);
                    par.Value = "GlucoseReagent";

                    cmdSetValue.ExecuteNonQuery();

                    cmdSetValue.Parameters.Clear();
                    par = cmdSetValue.Parameters.Add("pSet", SqlDbType.Float);
                    par.Value = -0.1;
                    par = cmdSetValue.Parameters.Add("pWhere", SqlDbType.NVarChar, 50);
                    par.Value = "LactateReagent";

                    cmdSetValue.ExecuteNonQuery();

                    cmdSetValue.Parameters.Clear();
                    par = cmdSetValue.Parameters.Add("pSet", SqlDbType.Float);
                    par.Value = -0.3;
                    par = cmdSetValue.Parameters.Add("pWhere", SqlDbType.NVarChar, 50);
                    par.Value = "PyruvateReagent";

                    cmdSetValue.ExecuteNonQuery();

                    cmdSetValue.Parameters.Clear();
                    par = cmdSetValue.Parameters.Add("pSet", SqlDbType.Float);
                    par.Value = -0.1;
                    par = cmdSetValue.Parameters.Add("pWhere", SqlDbType.NVarChar, 50);
                    par.Value = "GlycerolReagent";

                    cmdSetValue.ExecuteNonQuery();

                    cmdSetValue.Parameters.Clear();
                    par = cmdSetValue.Parameters.Add("pSet", SqlDbType.Float);
                    par.Value = -0.1;
                    par = cmdSetValue.Parameters.Add("pWhere", SqlDbType.NVarChar, 50);
                    par.Value = "GlutamateReagent";

                    cmdSetValue.ExecuteNonQuery();

                    cmdSetValue.Parameters.Clear();
                    par = cmdSetValue.Parameters.Add("pSet", SqlDbType.Float);
                    par.Value = -0.1;
                    par = cmdSetValue.Parameters.Add("pWhere", SqlDbType.NVarChar, 50);
                    par.Value = "UreaReagent";

                    cmdSetValue.ExecuteNonQuery();

                    // SampleTimeZeroOffset runs from 10.1 to 10.6, and
                    // SampleTimeZeroDeviationLimit further down from 10.11 to 10.16. Both follow
                    // the order Glucose, Lactate, Pyruvate, Glycerol, Glutamate, Urea.
                    cmdSetValue.CommandText = String.Format("UPDATE {0} SET {1} = ? WHERE {2} = ?",
                        "ReagentType", ReagentType_SampleTimeZeroOffset, "ReagentTypeName");

                    cmdSetValue.Parameters.Clear();
                    par = cmdSetValue.Parameters.Add("pSet", SqlDbType.Float);
                    par.Value = 10.1;
                    par = cmdSetValue.Parameters.Add("pWhere", SqlDbType.NVarChar, 50);
                    par.Value = "GlucoseReagent";

                    cmdSetValue.ExecuteNonQuery();

                    cmdSetValue.Parameters.Clear();
                    par = cmdSetValue.Parameters.Add("pSet", SqlDbType.Float);
                    par.Value = 10.2;
                    par = cmdSetValue.Parameters.Add("pWhere", SqlDbType.NVarChar, 50);
                    par.Value = "LactateReagent";

                    cmdSetValue.ExecuteNonQuery();

                    cmdSetValue.Parameters.Clear();
                    par = cmdSetValue.Parameters.Add("pSet", SqlDbType.Float);
                    par.Value = 10.3;
                    par = cmdSetValue.Parameters.Add("pWhere", SqlDbType.NVarChar, 50);
                    par.Value = "PyruvateReagent";

                    cmdSetValue.ExecuteNonQuery();

                    cmdSetValue.Parameters.Clear();
                    par = cmdSetValue.Parameters.Add("pSet", SqlDbType.Float);
                    par.Value = 10.4;
                    par = cmdSetValue.Parameters.Add("pWhere", SqlDbType.NVarChar, 50);
                    par.Value = "GlycerolReagent";

                    cmdSetValue.ExecuteNonQuery();

                    cmdSetValue.Parameters.Clear();
                    par = cmdSetValue.Parameters.Add("pSet", SqlDbType.Float);
                    par.Value = 10.5;
                    par = cmdSetValue.Parameters.Add("pWhere", SqlDbType.NVarChar, 50);
                    par.Value = "GlutamateReagent";

                    cmdSetValue.ExecuteNonQuery();

                    cmdSetValue.Parameters.Clear();
                    par = cmdSetValue.Parameters.Add("pSet", SqlDbType.Float);
                    par.Value = 10.6;
                    par = cmdSetValue.Parameters.Add("pWhere", SqlDbType.NVarChar, 50);
                    par.Value = "UreaReagent";

                    cmdSetValue.ExecuteNonQuery();

                    cmdSetValue.CommandText = String.Format("UPDATE {0} SET {1} = ? WHERE {2} = ?",
                        "ReagentType", ReagentType_SampleTimeZeroDeviationLimit, "ReagentTypeName");

                    cmdSetValue.Parameters.Clear();
                    par = cmdSetValue.Parameters.Add("pSet", SqlDbType.Float);
                    par.Value = 10.11;
                    par = cmdSetValue.Parameters.Add("pWhere", SqlDbType.NVarChar, 50);
                    par.Value = "GlucoseReagent";

                    cmdSetValue.ExecuteNonQuery();

                    cmdSetValue.Parameters.Clear();
                    par = cmdSetValue.Parameters.Add("pSet", SqlDbType.Float);
                    par.Value = 10.12;
                    par = cmdSetValue.Parameters.Add("pWhere", SqlDbType.NVarChar, 50);
                    par.Value = "LactateReagent";

                    cmdSetValue.ExecuteNonQuery();

                    cmdSetValue.Parameters.Clear();
                    par = cmdSetValue.Parameters.Add("pSet", SqlDbType.Float);
                    par.Value = 10.13;
                    par = cmdSetValue.Parameters.Add("pWhere", SqlDbType.NVarChar, 50);
                    par.Value = "PyruvateReagent";

                    cmdSetValue.ExecuteNonQuery();

                    cmdSetValue.Parameters.Clear();
                    par = cmdSetValue.Parameters.Add("pSet", SqlDbType.Float);
                    par.Value = 10.14;
                    par = cmdSetValue.Parameters.Add("pWhere", SqlDbType.NVarChar, 50);
                    par.Value = "GlycerolReagent";

                    cmdSetValue.ExecuteNonQuery();

                    cmdSetValue.Parameters.Clear();
                    par = cmdSetValue.Parameters.Add("pSet", SqlDbType.Float);
                    par.Value = 10.15;
                    par = cmdSetValue.Parameters.Add("pWhere", SqlDbType.NVarChar, 50);
                    par.Value = "GlutamateReagent";

                    cmdSetValue.ExecuteNonQuery();

                    cmdSetValue.Parameters.Clear();
                    par = cmdSetValue.Parameters.Add("pSet", SqlDbType.Float);
                    par.Value = 10.16;
                    par = cmdSetValue.Parameters.Add("pWhere", SqlDbType.NVarChar, 50);
                    par.Value = "UreaReagent";

                    cmdSetValue.ExecuteNonQuery();
                }
                finally
                {
                    cmdSetValue.Dispose();
                }

                // Final statement in this method
                dbTransaction.Commit();
            }
            catch
            {
                dbTransaction.Rollback();
                throw;
            }
            return true;
        }
        #endregion

        // New operator bottles in machine
        private void AddBottlePosition(SqlCeCommand insertCmd, SqlCeTransaction transaction, int positionNo, bool blockedByReagentSet,
            string xyzPositionName, string piercePositionName, int priority)
        {
            // Looks up the IDs of two XYZPosition rows by Name, then inserts one BottlePosition
            // row that refers to both, all inside the caller's transaction. The caller supplies
            // insertCmd and disposes it afterwards. This method adds five parameters to that
            // command, so each call needs a fresh command whose collection is still empty.
            SqlCeCommand cmdGet = mainConnection.CreateCommand();
            int xyzPositionID;
            int piercePositionID;
            try
            {
                // The same lookup text serves both positions; only the parameter value changes
                // between the two ExecuteScalar calls.
                cmdGet.CommandText= string.Format("SELECT {0} FROM {1} WHERE {2} = ?",
                    "ID", "XYZPosition", "Name");
                cmdGet.Transaction = transaction;
                SqlCeParameter par = cmdGet.Parameters.Add("pName", SqlDbType.NVarChar, 50);
                par.Value = xyzPositionName;
                // If no XYZPosition row has the name, ExecuteScalar returns null and the int cast
                // throws; the step's catch then rolls back everything. If several rows share the
                // name, the ID of the first row returned is used.
                xyzPositionID = (int)cmdGet.ExecuteScalar();
                par.Value = piercePositionName;
                // This lookup runs with the caller's transaction assigned to the command.
                piercePositionID = (int)cmdGet.ExecuteScalar();
            }
            finally
            {
                cmdGet.Dispose();
            }

            // Five columns give five ? markers. The parameters below are added in the same order
            // as the columns named here: PositionNo, BlockedByReagentSet, XYZPosition,
            // PierceXYZPosition, Priority. Columns not listed get no value from this insert.
            insertCmd.CommandText = String.Format(ConstructInsertInto(5), "BottlePosition",
                "PositionNo", "BlockedByReagentSet", "XYZPosition",
                "PierceXYZPosition", "Priority");
            SqlCeParameter par2 = insertCmd.Parameters.Add("pPositionNo", SqlDbType.Int);
            par2.Value = positionNo;
            par2 = insertCmd.Parameters.Add("pBlockedByReagentSet", SqlDbType.Bit);
            par2.Value = blockedByReagentSet;
            par2 = insertCmd.Parameters.Add("pXYZPosition", SqlDbType.Int);
            par2.Value = xyzPositionID;
            par2 = insertCmd.Parameters.Add("pPiercePosition", SqlDbType.Int);
            par2.Value = piercePositionID;
            par2 = insertCmd.Parameters.Add("pPriority", SqlDbType.Int);
            par2.Value = priority;
            // The insert joins the caller's transaction, so it commits or rolls back with the rest
            // of the revision-8 step.
            insertCmd.Transaction = transaction;
            insertCmd.Prepare();
            insertCmd.ExecuteNonQuery();
        }

        private void AddXYZPositionCannula(SqlCeCommand insertCmd, SqlCeTransaction transaction, string name,
            int xPos, int reaPos, int zPos,
            int stepsAfterSensor, bool includeStepsAfterSensor)
        {
        }

        #region From 7 to 8
        private bool UpdateFrom7To8()
        {
            SqlCeTransaction dbTransaction = mainConnection.BeginTransaction();
            try
            {
                // One variable holds a chain of commands: for each statement a new command is
                // created, attached to the transaction, run and disposed before the next one is
                // created. The statements run in this order: table drops, table creates, column
                // changes, primary keys, foreign keys, then data inserts.
                SqlCeCommand cmd = mainConnection.CreateCommand();

                try
                {
                    // Three tables are dropped outright, together with all their rows and data.
                    cmd.CommandText = String.Format( "DROP TABLE {0}", "ServiceAction" );
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    cmd = mainConnection.CreateCommand();
                    cmd.CommandText = String.Format( "DROP TABLE {0}", "ServiceItem" );
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    cmd = mainConnection.CreateCommand();
                    cmd.CommandText = String.Format( "DROP TABLE {0}", "ServiceOccasion" );
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    cmd = mainConnection.CreateCommand();
                    // SynthesizedSolution gets five columns, all NOT NULL except RemainingVolume.
                    // Its primary key, added further down, spans the first four columns.
                    cmd.CommandText = String.Format(
                        "CREATE TABLE {0} (" +
                        "\t{1} int NOT NULL, " +
                        "\t{2} int NOT NULL, " +
                        "\t{3} datetime NOT NULL, " +
                        "\t{4} nvarchar (50) NOT NULL, " +
                        "\t{5} int NULL " +
                        ")",
                        "SynthesizedSolution",
                        "RackType",
                        "IndividualCode",
                        "ExpireDate",
                        RackType_CalibratorType_nullable,
                        "RemainingVolume");
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    cmd = mainConnection.CreateCommand();
                    // BottlePosition's nine columns are formatted into slots {1} to {9}.
                    // PositionNo becomes the primary key further down, and XYZPosition and
                    // PierceXYZPosition hold ID values from the XYZPosition table.
                    cmd.CommandText = String.Format(
                        "CREATE TABLE {0} (" +
                        "\t{1} int NOT NULL, " +
                        "\t{2} datetime NULL, " +
                        "\t{3} nvarchar (50) NULL, " +
                        "\t{4} nvarchar (50) NULL, " +
                        "\t{5} int NOT NULL, " +
                        "\t{6} bit NOT NULL, " +
                        "\t{7} int NOT NULL, " +
                        "\t{8} int NOT NULL, " +
                        "\t{9} int NULL " +
                        ")",
                        "BottlePosition",
                        "PositionNo",
                        "StartUsage",
                        "CompositeType",
                        RackType_CalibratorType_nullable,
                        "RemainingVolume",
                        "BlockedByReagentSet",
                        "XYZPosition",
                        "PierceXYZPosition",
                        "Priority");
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    cmd = mainConnection.CreateCommand();
                    // In RackTypeCalibratorTypeLnk, Priority defaults to 100 for inserts that omit
                    // it. The primary key added further down is RackType plus CalibratorType.
                    cmd.CommandText = String.Format(
                        "CREATE TABLE {0} (" +
                        "\t{1} int NOT NULL, " +
                        "\t{2} nvarchar (50) NOT NULL, " +
                        "\t{3} int NOT NULL, " +
                        "\t{4} int NOT NULL, " +
                        "  {5} int DEFAULT 100 NOT NULL" +
                        ")",
                        "RackTypeCalibratorTypeLnk",
                        "RackType",
                        RackType_CalibratorType_nullable,
                        "XYZPosition",
                        "PierceXYZPosition",
                        "Priority");
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    cmd = mainConnection.CreateCommand();
                    // Existing Calibration rows get LinearityInterval 'Normal' through the
                    // default.
                    cmd.CommandText = String.Format(
                        "ALTER TABLE {0} ADD {1} nvarchar(50) DEFAULT 'Normal' NOT NULL",
                        "Calibration", "LinearityInterval");
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    cmd = mainConnection.CreateCommand();
                    // This and the next two statements make the RackRackType, RackIndividualCode
                    // and RackExpireDate columns of Calibration accept NULL.
                    cmd.CommandText = String.Format(
                        "ALTER TABLE {0} ALTER COLUMN {1} NULL",
                        "Calibration", "RackRackType", 105380.ToString());
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    cmd = mainConnection.CreateCommand();
                    cmd.CommandText = String.Format(
                        "ALTER TABLE {0} ALTER COLUMN {1} NULL",
                        "Calibration", "RackIndividualCode", 105380.ToString());
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    cmd = mainConnection.CreateCommand();
                    cmd.CommandText = String.Format(
                        "ALTER TABLE {0} ALTER COLUMN {1} NULL",
                        "Calibration", "RackExpireDate", 105380.ToString());
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    cmd = mainConnection.CreateCommand();
                    // AutoControl starts false on existing ControlSample rows. The CalibratorType
                    // column added next to ControlSample starts NULL.
                    cmd.CommandText = String.Format(
                        "ALTER TABLE {0} ADD {1} bit DEFAULT 0 NOT NULL",
                        "ControlSample", "AutoControl");
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    cmd = mainConnection.CreateCommand();
                    cmd.CommandText = String.Format(
                        "ALTER TABLE {0} ADD {1} nvarchar(50) NULL",
                        "ControlSample", RackType_CalibratorType_nullable);
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    cmd = mainConnection.CreateCommand();
                    // Existing Machine rows get Hardware 1 through the default.
                    cmd.CommandText = String.Format(
                        "ALTER TABLE {0} ADD {1} int DEFAULT 1 NOT NULL",
                        "Machine", "Hardware");
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    cmd = mainConnection.CreateCommand();
                    // Existing ReagentCompositeType rows get StepsAfterSensor 105380 from the
                    // default. The number is written into the SQL text as a literal rather than
                    // bound as a parameter.
                    cmd.CommandText = String.Format(
                        "ALTER TABLE {0} ADD {1} int DEFAULT {2} NOT NULL",
                        "ReagentCompositeType", "StepsAfterSensor",
                        105380.ToString());
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    cmd = mainConnection.CreateCommand();
                    // Removes VolumePerInjection from ReagentCompositeType, then twelve
                    // ReagentType columns, including the six the revision-7 step added. Any data
                    // held in these columns is lost.
                    cmd.CommandText = String.Format(
                        "ALTER TABLE {0} DROP {1}",
                        "ReagentCompositeType", ReagentCompositeType_VolumePerInjection);
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    cmd = mainConnection.CreateCommand();
                    cmd.CommandText = String.Format(
                        "ALTER TABLE {0} DROP {1}",
                        "ReagentType", ReagentType_Life);
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    cmd = mainConnection.CreateCommand();
                    cmd.CommandText = String.Format(
                        "ALTER TABLE {0} DROP {1}",
                        "ReagentType", ReagentType_LinearityLimit);
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    cmd = mainConnection.CreateCommand();
                    cmd.CommandText = String.Format(
                        "ALTER TABLE {0} DROP {1}",
                        "ReagentType", ReagentType_DetectionLimit);
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    cmd = mainConnection.CreateCommand();
                    cmd.CommandText = String.Format(
                        "ALTER TABLE {0} DROP {1}",
                        "ReagentType", ReagentType_SampleVolume);
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    cmd = mainConnection.CreateCommand();
                    cmd.CommandText = String.Format(
                        "ALTER TABLE {0} DROP {1}",
                        "ReagentType", ReagentType_InitialAbsorbanceBlankMax);
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    cmd = mainConnection.CreateCommand();
                    cmd.CommandText = String.Format(
                        "ALTER TABLE {0} DROP {1}",
                        "ReagentType", ReagentType_InitialAbsorbanceBlankMin);
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    cmd = mainConnection.CreateCommand();
                    cmd.CommandText = String.Format(
                        "ALTER TABLE {0} DROP {1}",
                        "ReagentType", ReagentType_TimeZeroOffset);
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    cmd = mainConnection.CreateCommand();
                    cmd.CommandText = String.Format(
                        "ALTER TABLE {0} DROP {1}",
                        "ReagentType", ReagentType_TimeZeroOffsetDeviationLimit);
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    cmd = mainConnection.CreateCommand();
                    cmd.CommandText = String.Format(
                        "ALTER TABLE {0} DROP {1}",
                        "ReagentType", ReagentType_BlankSlopeMax);
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    cmd = mainConnection.CreateCommand();
                    cmd.CommandText = String.Format(
                        "ALTER TABLE {0} DROP {1}",
                        "ReagentType", ReagentType_BlankSlopeMin);
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    cmd = mainConnection.CreateCommand();
                    cmd.CommandText = String.Format(
                        "ALTER TABLE {0} DROP {1}",
                        "ReagentType", ReagentType_SampleTimeZeroOffset);
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    cmd = mainConnection.CreateCommand();
                    cmd.CommandText = String.Format(
                        "ALTER TABLE {0} DROP {1}",
                        "ReagentType", ReagentType_SampleTimeZeroDeviationLimit);
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    cmd = mainConnection.CreateCommand();
                    // Here the CalibratorType constant names a table. Its existing rows get
                    // StepsAfterSensor 77580 and, in the next statement, IsAutoControl false
                    // through the defaults.
                    cmd.CommandText = String.Format(
                        "ALTER TABLE {0} ADD {1} int DEFAULT {2} NOT NULL",
                        RackType_CalibratorType_nullable, "StepsAfterSensor",
                        77580.ToString());
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    cmd = mainConnection.CreateCommand();
                    cmd.CommandText = String.Format(
                        "ALTER TABLE {0} ADD {1} bit DEFAULT 0 NOT NULL",
                        RackType_CalibratorType_nullable, "IsAutoControl");
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    cmd = mainConnection.CreateCommand();
                    // Calibrator-related columns are then removed from Rack and, in the three
                    // statements that follow, from RackType.
                    cmd.CommandText = String.Format(
                        "ALTER TABLE {0} DROP {1}",
                        "Rack", Rack_CalibratorRemainingVolume_nullable);
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    cmd = mainConnection.CreateCommand();
                    cmd.CommandText = String.Format(
                        "ALTER TABLE {0} DROP {1}",
                        "RackType", RackType_CalibratorType_nullable);
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    cmd = mainConnection.CreateCommand();
                    cmd.CommandText = String.Format(
                        "ALTER TABLE {0} DROP {1}",
                        "RackType", RackType_CalibratorXYZPosition_nullable);
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    cmd = mainConnection.CreateCommand();
                    cmd.CommandText = String.Format(
                        "ALTER TABLE {0} DROP {1}",
                        "RackType", RackType_CalibratorPierceXYZPosition_nullable);
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    cmd = mainConnection.CreateCommand();
                    // Primary keys for the three new tables. PK_SynthesizedSolution spans
                    // RackType, IndividualCode, ExpireDate and CalibratorType, so one rack can
                    // hold one row per calibrator type. Adding a key fails if existing rows
                    // already hold duplicates, which rolls back the whole step.
                    cmd.CommandText = String.Format( "ALTER TABLE {0} ADD CONSTRAINT PK_BottlePosition PRIMARY KEY ( {1})",
                        "BottlePosition", "PositionNo" );
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    cmd = mainConnection.CreateCommand();
                    cmd.CommandText = String.Format( "ALTER TABLE {0} ADD CONSTRAINT PK_RackTypeCalibratorTypeLnk PRIMARY KEY ( {1}, {2})",
                        "RackTypeCalibratorTypeLnk", "RackType",
                        RackType_CalibratorType_nullable );
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    cmd = mainConnection.CreateCommand();
                    cmd.CommandText = String.Format( "ALTER TABLE {0} ADD CONSTRAINT PK_SynthesizedSolution PRIMARY KEY ( {1}, {2}, {3}, {4})",
                        "SynthesizedSolution", "RackType", "IndividualCode",
                        "ExpireDate", RackType_CalibratorType_nullable );
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    cmd = mainConnection.CreateCommand();
                    // The statements from here to the foreign keys also add primary keys to
                    // LinearityInterval, ReagentTypeLinearityData and ReagentCompositeTypeLinData.
                    // This step does not create those tables, so they must already exist in the
                    // file.
                    cmd.CommandText = String.Format( "ALTER TABLE {0} ADD CONSTRAINT PK_LinearityInterval PRIMARY KEY ( {1})",
                        "LinearityInterval", "LinearityInterval" );
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    cmd = mainConnection.CreateCommand();
                    cmd.CommandText = String.Format( "ALTER TABLE {0} ADD CONSTRAINT PK_ReagentTypeLinearityData PRIMARY KEY ( {1}, {2})",
                        "ReagentTypeLinearityData", "LinearityInterval",
                        "ReagentTypeName" );
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    cmd = mainConnection.CreateCommand();
                    cmd.CommandText = String.Format( "ALTER TABLE {0} ADD CONSTRAINT PK_ReagentCompositeTypeLinData PRIMARY KEY ( {1}, {2})",
                        "ReagentCompositeTypeLinData", "LinearityInterval",
                        "ReagentCompositeTypeName" );
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    cmd = mainConnection.CreateCommand();
                    // Adds four foreign keys on BottlePosition. Three of them cascade, so deleting
                    // or changing the key of a referenced CalibratorType, ReagentCompositeType or
                    // XYZPosition row deletes or updates the matching BottlePosition rows. The
                    // PierceXYZPosition key has no action clause, so deleting an XYZPosition that
                    // a row uses as its pierce position is refused.
                    cmd.CommandText = String.Format(
                        "ALTER TABLE {0} ADD " +
                        "CONSTRAINT FK_BottlePosition_CalibratorType FOREIGN KEY ( {1}) REFERENCES {2} ( {3}) ON DELETE CASCADE " +
                        " ON UPDATE CASCADE , " +
                        "CONSTRAINT FK_BottlePosition_ReagentCompositeType FOREIGN KEY ( {4}) REFERENCES {5} ( {6}) ON " +
                        "DELETE CASCADE  ON UPDATE CASCADE ," +
                        "CONSTRAINT FK_BottlePosition_XYZPosition FOREIGN KEY (" +
                        " {7} ) REFERENCES {8} ( {9} ) ON DELETE CASCADE  ON UPDATE CASCADE , " +
                        "CONSTRAINT FK_BottlePosition_XYZPosition1 FOREIGN KEY ( " +
                        "{10} ) REFERENCES {8} ( {9} )",
                        "BottlePosition",
                        RackType_CalibratorType_nullable,
                        RackType_CalibratorType_nullable,
                        "CalibratorTypeName",
                        "CompositeType",
                        "ReagentCompositeType",
                        "ReagentCompositeTypeName",
                        "XYZPosition",
                        "XYZPosition",
                        "ID",
                        "PierceXYZPosition" );
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    cmd = mainConnection.CreateCommand();
                    // RackTypeCalibratorTypeLnk gets the same pattern: cascading keys to
                    // CalibratorType, to the Code column of RackType and to XYZPosition, plus a
                    // non-cascading key on PierceXYZPosition.
                    cmd.CommandText = String.Format(
                        "ALTER TABLE {0} ADD " +
                        "CONSTRAINT FK_RackTypeCalibratorTypeLnk_CalibratorType FOREIGN KEY ( {1} ) REFERENCES {2} ( {3} ) " +
                            "ON DELETE CASCADE  ON UPDATE CASCADE , " +
                        "CONSTRAINT FK_RackTypeCalibratorTypeLnk_RackType FOREIGN KEY ( {4} ) REFERENCES {5} ( {6} ) " +
                            "ON DELETE CASCADE  ON UPDATE CASCADE , " +
                        "CONSTRAINT FK_RackTypeCalibratorTypeLnk_XYZPosition FOREIGN KEY ( {7} ) REFERENCES {8} ( {9} ) " +
                            "ON DELETE CASCADE  ON UPDATE CASCADE , " +
                        "CONSTRAINT FK_RackTypeCalibratorTypeLnk_XYZPosition1 FOREIGN KEY ( {10} ) REFERENCES {8} ( {9} )",
                        "RackTypeCalibratorTypeLnk",
                        RackType_CalibratorType_nullable,
                        RackType_CalibratorType_nullable,
                        "CalibratorTypeName",
                        "RackType",
                        "RackType",
                        "Code",
                        "XYZPosition",
                        "XYZPosition",
                        "ID",
                        "PierceXYZPosition");
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    cmd = mainConnection.CreateCommand();
                    // SynthesizedSolution references CalibratorType without cascade, so a
                    // calibrator type still in use cannot be deleted. Its reference to Rack spans
                    // the three-column rack identity and does cascade, so deleting a rack also
                    // removes its synthesized solutions.
                    cmd.CommandText = String.Format(
                        "ALTER TABLE {0} ADD " +
                        "CONSTRAINT FK_SynthesizedSolution_CalibratorType FOREIGN KEY ( {1} ) REFERENCES {2} ( {3} ), " +
                        "CONSTRAINT FK_SynthesizedSolution_Rack FOREIGN KEY ( {4}, {5}, {6} ) REFERENCES {7} ( {8}, {9}, {10}) " +
                            "ON DELETE CASCADE  ON UPDATE CASCADE",
                        "SynthesizedSolution",
                        RackType_CalibratorType_nullable,
                        RackType_CalibratorType_nullable,
                        "CalibratorTypeName",
                        "RackType",
                        "IndividualCode",
                        "ExpireDate",
                        "Rack",
                        "RackType",
                        "IndividualCode",
                        "ExpireDate");
                    cmd.Transaction = dbTransaction;
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    cmd = mainConnection.CreateCommand();

                    // Get the Rennodex Machine Id (Serial No.)
                    cmd.CommandText= String.Format( "SELECT {0} FROM {1}", "SerialNo", "Machine" );
                    // Reads SerialNo from the first Machine row. When Machine has no rows,
                    // ExecuteScalar returns null and machineId is null.
                    String machineId = (String)cmd.ExecuteScalar();
                    cmd.Dispose();

                    // Insert new rack holder
                    cmd = mainConnection.CreateCommand();
                    // ConstructInsertInto(4) gives four ? markers for Code, Machine,
                    // RackCanBeRemoved and Speed, which bind in that order to 3, the serial
                    // number, true and 1000.
                    cmd.CommandText = String.Format(ConstructInsertInto(4),
                        "RackHolder",
                        "Code", "Machine",
                        "RackCanBeRemoved",
                        "Speed");
                    SqlCeParameter par4 = cmd.Parameters.Add("pCode", SqlDbType.Int);
                    par4.Value = RACK_HOLDER_CODE_CUSTOM_REAGENT_ReagentSet;
                    par4 = cmd.Parameters.Add("pMachine", SqlDbType.NVarChar, 50);
                    par4.Value = machineId;
                    par4 = cmd.Parameters.Add("pRackCanBeRemoved", SqlDbType.Bit);
                    par4.Value = true;
                    par4 = cmd.Parameters.Add("pRackSpeed", SqlDbType.Int);
                    par4.Value = DEFAULT_SPEED_REAGENT_HOLDER;
                    cmd.Transaction = dbTransaction;
                    cmd.Prepare();
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();

                    cmd = mainConnection.CreateCommand();
                    AddXYZPositionCannula(cmd, dbTransaction, "ExtraBottlePosition1",
                        1117440, 0, 0, 77580, true);
                    cmd.Dispose();
                    cmd = mainConnection.CreateCommand();
                    AddXYZPositionCannula(cmd, dbTransaction, "ExtraBottlePosition2",
                        1059072, 0, 0, 77580, true);
                    cmd.Dispose();

                    cmd = mainConnection.CreateCommand();
                    AddXYZPositionCannula(cmd, dbTransaction, "ExtraBottlePosition1Pierce",
                        1114880, 0, 0, 37320, true);
                    cmd.Dispose();
                    cmd = mainConnection.CreateCommand();
                    AddXYZPositionCannula(cmd, dbTransaction, "ExtraBottlePosition2Pierce",
                        1056512, 0, 0, 37320, true);
                    cmd.Dispose();


                    // Add new operator bottle positions ("Reagent 1-5" are already there, with
                    // different XYZ positions)
                    cmd = mainConnection.CreateCommand();
                    // Inserts bottle positions 1 to 8, each blocked by the reagent set, with
                    // priority falling as the number rises. Priority is 16 minus the position
                    // number, so position 1 gets 15 and position 8 gets 8. Each call gets a fresh
                    // command because AddBottlePosition adds its parameters to the command it is
                    // given.
                    AddBottlePosition(cmd, dbTransaction, 1, true, "Reagent 1", "Reagent 1Pierce", 15);
                    cmd.Dispose();
                    cmd = mainConnection.CreateCommand();
                    AddBottlePosition(cmd, dbTransaction, 2, true, "Reagent 2", "Reagent 2Pierce", 14);
                    cmd.Dispose();
                    cmd = mainConnection.CreateCommand();
                    AddBottlePosition(cmd, dbTransaction, 3, true, "Reagent 3", "Reagent 3Pierce", 13);
                    cmd.Dispose();
                    cmd = mainConnection.CreateCommand();
                    AddBottlePosition(cmd, dbTransaction, 4, true, "Reagent 4", "Reagent 4Pierce", 12);
                    cmd.Dispose();
                    cmd = mainConnection.CreateCommand();
                    AddBottlePosition(cmd, dbTransaction, 5, true, "Reagent 5", "Reagent 5Pierce", 11);
                    cmd.Dispose();
                    cmd = mainConnection.CreateCommand();
                    AddBottlePosition(cmd, dbTransaction, 6, true, "Calibrator 1", "Calibrator 1Pierce", 10);
                    cmd.Dispose();
                    cmd = mainConnection.CreateCommand();
                    AddBottlePosition(cmd, dbTransaction, 7, true, "ExtraBottlePosition1", "ExtraBottlePosition1Pierce", 9);
                    cmd.Dispose();
                    cmd = mainConnection.CreateCommand();
                    AddBottlePosition(cmd, dbTransaction, 8, true, "ExtraBottlePosition2", "ExtraBottlePosition2Pierce", 8);
                    cmd.Dispose();
                    // A fresh command is left in the variable so that the finally below has one to
                    // dispose on the normal path. On an exception, the finally disposes whichever
                    // command the variable holds at that moment.
                    cmd = mainConnection.CreateCommand();
                }
                finally
                {
                    cmd.Dispose();
                }
                dbTransaction.Commit();
            }
            catch
            {
                dbTransaction.Rollback();
                throw;
            }
            return true;
        }
        #endregion From 7 to 8
        #endregion

        #region General update methods

        private bool DoUpdateRennodexDB()
        {
            // The stored revision is read once here and reread after each step, so every later
            // comparison sees the value SetDBRevision has just written.
            int dbRev = GetDBRevision();
            bool result = true;

            if (dbRev < DB_REVISION_FORSCUS)
            {
                // The ApplicationException propagates to the UpdateRennodexDB caller. For the
                // file-path overload, that overload's finally still closes the connection.
                throw new ApplicationException("Database is too old. Cannot be updated.");
            }

            // No SetDBRevision follows this step. The DBRevision column it adds defaults to 1, and
            // dbRev keeps its earlier value, so the revision-2 block that follows still runs.
            if (dbRev < DB_REVISION_1)
            {
                result = UpdateFrom_ToA();
            }
            // Each block runs only when every earlier step succeeded and the revision is still
            // below the block's target. After a successful step, SetDBRevision records that target
            // outside the step's transaction, and dbRev is reread before the next comparison.
            if (result && dbRev < DB_REVISION_2)
            {
                result = UpdateFrom1To2();
                if (result)
                {
                    SetDBRevision(DB_REVISION_2);
                    dbRev = GetDBRevision();
                }
            }
            if (result && dbRev < DB_REVISION_3)
            {
                result = UpdateFrom2To3();
                if (result)
                {
                    SetDBRevision(DB_REVISION_3);
                    dbRev = GetDBRevision();
                }
            }
            if (result && dbRev < DB_REVISION_4)
            {
                result = UpdateFrom3To4();
                if (result)
                {
                    SetDBRevision(DB_REVISION_4);
                    dbRev = GetDBRevision();
                }
            }
            if (result && dbRev < DB_REVISION_5)
            {
                result = UpdateFrom4To5();
                if (result)
                {
                    SetDBRevision(DB_REVISION_5);
                    dbRev = GetDBRevision();
                }
            }
            if (result && dbRev < DB_REVISION_6)
            {
                result = UpdateFrom5To6();
                if (result)
                {
                    SetDBRevision(DB_REVISION_6);
                    dbRev = GetDBRevision();
                }
            }
            if (result && dbRev < DB_REVISION_7)
            {
                result = UpdateFrom6To7();
                if (result)
                {
                    SetDBRevision(DB_REVISION_7);
                    dbRev = GetDBRevision();
                }
            }

            // Lägger till operatörsflaskor i Sample Handler högen.
            // Update sampleHandler
            if (result && dbRev < DB_REVISION_8)
            {
                // This step also inserts the RackHolder and BottlePosition rows, so it needs the
                // XYZPosition names it looks up to exist.
                result = UpdateFrom7To8();
                if (result)
                {
                    SetDBRevision(DB_REVISION_8);
                    dbRev = GetDBRevision();
                }
            }
            // result is true unless a step returned false; step failures reach the caller as
            // exceptions rather than as false.
            return result;
        }
        #endregion

        #region Private version/generic members
        /// <summary>
        /// Set by either UpdateRennodexDB overload and used by every step. The instance holds a single
        /// connection at a time.
        /// </summary>
        private SqlCeConnection mainConnection;
        #endregion

        #region Public methods

        /// <summary>
        /// Opens a new connection from the file path and runs the update. In the finally, the
        /// connection is closed and disposed whether the update returns or throws, so no open
        /// connection outlives this call.
        /// </summary>
        public bool UpdateRennodexDB(String dbFullFileName)
        {
            // Open the database and leave database open after update
            mainConnection = new SqlCeConnection(
                String.Format("Data Source = {0}", dbFullFileName));
            mainConnection.Open();
            try
            {
                // Returning from inside the try still runs the finally before the value reaches
                // the caller.
                return DoUpdateRennodexDB();
            }
            finally
            {
                mainConnection.Close();
                mainConnection.Dispose();
            }
        }

        /// <summary>
        /// Update an already open database to the latest version.
        /// </summary>
        /// <returns>True = database update attempt was successfull,
        /// false = something went wrong.</returns>
        public bool UpdateRennodexDB(SqlCeConnection anOpenConnection)
        {
            // The caller keeps ownership: the connection must already be open, and it is left open
            // afterwards. The call also replaces whatever connection the instance held before,
            // which every later step then uses.
            mainConnection = anOpenConnection;
            return DoUpdateRennodexDB();
        }

        /// <summary>
        /// Compacts the latest database version, this should be done after
        /// each database update. The original file contents will be replaces
        /// by the compacted file contents, the original database file will be
        /// kept with the same file name.
        /// </summary>
        /// <param name="dbFullFileName">Fully qualified path and file name for database
        /// file to compact, the physical database file. E.g. "e:\Rennodex.sdf".</param>
        /// <param name="tempFullFileName">Fully qualified path and file name for db compaction, e.g "e:\Comp\Rennodex.sdf"</param>
        /// <returns>bool, true if everything is ok, else false.</returns>
        public bool CompactDB(String dbFullFileName, String tempFullFileName)
        {
            // A missing source file returns false without touching the temp path.
            if (File.Exists(dbFullFileName))
            {
                SqlCeEngine engine = new SqlCeEngine(String.Format("Data Source = {0}", dbFullFileName));
                try
                {
                    // Compact writes a compacted copy to the temp path. The source file stays
                    // unchanged until the delete and move below.
                    engine.Compact(String.Format("Data Source = {0}", tempFullFileName));
                    engine.Dispose();
                    // The engine is disposed before the file operations, and null keeps the
                    // finally from disposing it a second time.
                    engine = null;
                    File.Delete(dbFullFileName);
                    // After the move the temp path no longer exists, so the cleanup in the finally
                    // does nothing on success.
                    File.Move(tempFullFileName, dbFullFileName);
                    return true;
                }
                catch (SqlCeException)
                {
                    // Only SqlCeException becomes false. File errors from Delete or Move propagate
                    // to the caller after the finally has run.
                    return false;
                }
                finally
                {
                    // Disposes the engine only when the compaction threw before the explicit
                    // Dispose above.
                    if (engine != null) engine.Dispose();
                    // Removes any compacted copy left at the temp path when the steps above stop
                    // early, so the next call starts without it.
                    if (File.Exists(tempFullFileName))
                        File.Delete(tempFullFileName);
                }
            }
            else
                return false;
        }
        #endregion
    }
}
