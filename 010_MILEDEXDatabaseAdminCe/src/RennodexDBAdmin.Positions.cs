/*
 * Builds CREATE TABLE statements and runs inserts, updates and lookups on a SQL Server Compact
 * database through the shared `mainConnection`. The tables involved hold recordings, samples,
 * composite service types, synthesized solutions, units, vial locations and XYZ positions, plus
 * syringe settings in `Machine`. The static `SQLCreate…` methods only return DDL text; something
 * else must execute it. Most other methods wrap their work in `OpenConnection`/`CloseConnection`
 * inside try/finally. `GetRecordings` and the syringe setters use `mainConnection` as it stands,
 * so the connection must already be open when they run. Values are bound to parameters, and each
 * parameter list follows the column order given in its SQL text.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlServerCe;
using MILEDEX.Database;

namespace MILEDEX.DatabaseAdminCe
{
	public partial class RennodexDBAdmin : IDatabaseAdminCe
	{
        /// <summary>
        /// Inserts one row of linearity and blank-check limits for a reagent type. The connection
        /// is opened for this call only and is closed in the finally block, even when the insert
        /// throws.
        /// </summary>
        public void AddReagentTypeLinearityData(string linearityInterval, string reagentTypeName, TimeSpan life, double linearityLimit, double detectionLimit, int sampleVolume, double initialAbsorbanceBlankMax, double initialAbsorbanceBlankMin, double TimeZeroOffset, double TimeZeroOffsetDeviationLimit, double BlankSlopeMax, double BlankSlopeMin, double SampleTimeZeroOffset, double SampleTimeZeroDeviationLimit)
        {
            OpenConnection();
            try
            {
                using (SqlCeCommand cmd = mainConnection.CreateCommand())
                {
                    // The fourteen parameters below are added in the same order as these fourteen
                    // column names.
                    cmd.CommandText = ConstructInsertInto(TABLENAME_ReagentTypeLinearityData,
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
                        ReagentTypeLinearityData_SampleTimeZeroDeviationLimit
                    );

                    cmd.Parameters.Add("pLinearityInterval", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = linearityInterval;
                    cmd.Parameters.Add("pReagentTypeName", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = reagentTypeName;
                    // The column stores `TimeSpan` ticks as a BIGINT rather than a time value, so
                    // readers must rebuild the span from ticks. One tick is 100 ns, so one hour is
                    // stored as 36,000,000,000.
                    cmd.Parameters.Add("pLife", SqlDbType.BigInt).Value = life.Ticks;
                    cmd.Parameters.Add("pLinearityLimit", SqlDbType.Float).Value = linearityLimit;
                    cmd.Parameters.Add("pDetectionLimit", SqlDbType.Float).Value = detectionLimit;
                    cmd.Parameters.Add("pSampleVolume", SqlDbType.Int).Value = sampleVolume;
                    cmd.Parameters.Add("pInitialAbsorbanceBlankMax", SqlDbType.Float).Value = initialAbsorbanceBlankMax;
                    cmd.Parameters.Add("pInitialAbsorbanceBlankMin", SqlDbType.Float).Value = initialAbsorbanceBlankMin;
                    cmd.Parameters.Add("pTimeZeroOffset", SqlDbType.Float).Value = TimeZeroOffset;
                    cmd.Parameters.Add("pTimeZeroOffsetDeviationLimit", SqlDbType.Float).Value = TimeZeroOffsetDeviationLimit;
                    cmd.Parameters.Add("pBlankSlopeMax", SqlDbType.Float).Value = BlankSlopeMax;
                    cmd.Parameters.Add("pBlankSlopeMin", SqlDbType.Float).Value = BlankSlopeMin;
                    cmd.Parameters.Add("pSampleTimeZeroOffset", SqlDbType.Float).Value = SampleTimeZeroOffset;
                    cmd.Parameters.Add("pSampleTimeZeroDeviationLimit", SqlDbType.Float).Value = SampleTimeZeroDeviationLimit;
                    cmd.Prepare();

                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// The Recording table's ID column is IDENTITY(0,1). IDs therefore start at 0 and rise by
        /// 1, and inserts leave that column out.
        /// </summary>
        private static string SQLCreateRecording()
        {
            return String.Format("CREATE TABLE {0} (" +
                        "\t{1} int IDENTITY (0,1) NOT NULL, " +
                        "\t{2} int NOT NULL, " +
                        "\t{3} nvarchar (50) NOT NULL, " +
                        "\t{4} nvarchar (50) NOT NULL, " +
                        "\t{5} datetime NOT NULL )", 
                "Recording", "ID", "Admission", "CatheterLocation", "Analyte", Recording_Start);
        }

        /// <summary>
        /// Inserts a recording and returns its new identity value. The insert and the identity
        /// lookup share one transaction on the same connection, so the value read back belongs to
        /// this insert. Any exception rolls the transaction back and is rethrown. The connection is
        /// closed in every case.
        /// </summary>
        public int AddRecording(int admission, string analyte, string catheterLocation, DateTime start)
        {
           OpenConnection();
            try
            {
                SqlCeTransaction transaction = mainConnection.BeginTransaction();

                try
                {
                    using (SqlCeCommand cmd = mainConnection.CreateCommand())
                    {
                        cmd.Transaction = transaction;

                        // ID is left out because the table generates it. The four parameters
                        // follow the four listed columns in order.
                        cmd.CommandText = ConstructInsertInto("Recording", "Admission", "CatheterLocation", "Analyte", Recording_Start);

                        cmd.Parameters.Add("pAdmission", SqlDbType.Int).Value = admission;
                        cmd.Parameters.Add("pCatheterLocation", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = catheterLocation;
                        cmd.Parameters.Add("pAnalyte", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = analyte;
                        cmd.Parameters.Add("pStart", SqlDbType.DateTime).Value = start;
                        cmd.Prepare();

                        cmd.ExecuteNonQuery();

                        // `SELECT @@IDENTITY FROM Recording` yields the same value once per row in
                        // the table. `ExecuteScalar` keeps only the first copy. The table cannot
                        // be empty at this point because a row was just inserted. For example,
                        // with 3 rows the query returns the last ID three times.
                        cmd.CommandText = String.Format("SELECT @@IDENTITY FROM {0}", "Recording");
                        String id = cmd.ExecuteScalar().ToString();

                        // The transaction is committed before the text result is parsed into an
                        // int. A first recording has ID 0, which returns as 0.
                        transaction.Commit();
                        return int.Parse(id);
                    }
                }
                catch
                {
                    // `Rollback` undoes the insert when either statement or the commit fails.
                    // `throw;` then passes the original exception on to the caller.
                    transaction.Rollback();
                    throw;
                }
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Returns an open reader over all Recording columns for one patient. The method neither
        /// opens nor closes the connection, and the command is not disposed. The caller must have
        /// the connection open and must dispose the reader.
        /// </summary>
        public IDataReader GetRecordings(string patientID)
        {
            SqlCeCommand cmd = mainConnection.CreateCommand();

            // With the indices filled in, the query reads: Recording INNER JOIN Admission ON
            // Recording.Admission = Admission.ID WHERE Admission.Patient = ?. Only indices 0, 1,
            // 3, 5 and 6 appear in the format string.
            cmd.CommandText = String.Format("SELECT {0}.* FROM {0} INNER JOIN {1} ON {0}.{3} = {1}.{5} WHERE {1}.{6} = ?", 
                "Recording", //0
                "Admission", //1
                "Name",  //2
                "Admission", //3
                "CatheterLocation", //4
                "ID", //5
                "Patient"); //6

            cmd.Parameters.Add("pPatient", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = patientID;
            cmd.Prepare();

            return cmd.ExecuteReader();
        }

        /// <summary>
        /// In the Sample table only TimeInMs may be NULL. ProductionTestCase, Number and
        /// SampleValue are required.
        /// </summary>
        private static string SQLCreateSample()
        {
            return String.Format("CREATE TABLE {0} (" +
                "\t{1} int NOT NULL, " +
                "\t{2} int NOT NULL, " +
                "\t{3} int NULL, " +
                "\t{4} float NOT NULL )", 
                TABLENAME_Sample, "ProductionTestCase", "Number", "TimeInMs", "SampleValue");
        }

        /// <summary>
        /// The two extra type columns and Capacity are nullable. The other four columns are
        /// required.
        /// </summary>
        private static string SQLCreateServiceCompositeType()
        {
            return String.Format("CREATE TABLE {0} (" +
                "\t{1} nvarchar (50) NOT NULL, " +
                "\t{2} int NOT NULL, " +
                "\t{3} int NOT NULL, " +
                "\t{4} nvarchar (50)  NOT NULL, " +
                "\t{5} nvarchar (50)  NULL, " +
                "\t{6} nvarchar (50)  NULL, " +
                "\t{7} int NULL )",
                TABLENAME_ServiceCompositeType, "Name", "RackType", "XYZPosition", "CompositeType", ServiceCompositeType_TypeExtra1_nullable, ServiceCompositeType_TypeExtra2_nullable, "Capacity");
        }

        /// <summary>
        /// Inserts a service composite type. The seven parameters follow the column order given to
        /// `ConstructInsertInto`, and `type` fills the CompositeType column.
        /// </summary>
        public void AddServiceCompositeType(string name, int rackType, int xyzPosition, string type, string typeExtra1, string typeExtra2, int capacity)
        {
            OpenConnection();

            try
            {
                using (SqlCeCommand cmd = mainConnection.CreateCommand())
                {
                    cmd.CommandText = ConstructInsertInto(TABLENAME_ServiceCompositeType, "Name", "RackType", "XYZPosition", "CompositeType", ServiceCompositeType_TypeExtra1_nullable, ServiceCompositeType_TypeExtra2_nullable, "Capacity");

                    cmd.Parameters.Add("pName", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = name;
                    cmd.Parameters.Add("pRackType", SqlDbType.Int).Value = rackType;
                    cmd.Parameters.Add("pXYZPosition", SqlDbType.Int).Value = xyzPosition;
                    cmd.Parameters.Add("pType", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = type;

                    // A null or empty extra string is stored as database NULL, not as an empty
                    // string. For example, `typeExtra1 = ""` writes NULL, while `"A"` writes "A".
                    // The same rule applies to `typeExtra2` below.
                    if ((typeExtra1 == null) || (typeExtra1.Length == 0))
                        cmd.Parameters.Add("pTypeExtra1", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = DBNull.Value;
                    else
                        cmd.Parameters.Add("pTypeExtra1", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = typeExtra1;

                    if ((typeExtra2 == null) || (typeExtra2.Length == 0))
                        cmd.Parameters.Add("pTypeExtra2", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = DBNull.Value;
                    else
                        cmd.Parameters.Add("pTypeExtra2", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = typeExtra2;

                    cmd.Parameters.Add("pCapacity", SqlDbType.Int).Value = capacity;

                    cmd.Prepare();

                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// In the SynthesizedSolution table only RemainingVolume may be NULL. The other four
        /// columns identify a solution in the update and lookup methods below.
        /// </summary>
        private static string SQLCreateSynthesizedSolution()
        {
            return String.Format("CREATE TABLE {0} (" +
                        "\t{1} int NOT NULL, " +
                        "\t{2} int NOT NULL, " +
                        "\t{3} datetime NOT NULL, " +
                        "\t{4} nvarchar (50) NOT NULL, " +
                        "\t{5} int NULL )",
                        TABLENAME_SynthesizedSolution, "RackType", "IndividualCode", "ExpireDate", "CalibratorType", "RemainingVolume");
        }

        /// <summary>
        /// Inserts a synthesized solution with a remaining volume. The method does not check
        /// whether a row with the same four key values already exists.
        /// </summary>
        public void AddSynthesizedSolution(int rackType, int individualCode, DateTime expireDate, string calibratorType, int remainingVolume)
        {
            OpenConnection();
            try
            {
                using (SqlCeCommand cmd = mainConnection.CreateCommand())
                {
                    cmd.CommandText = ConstructInsertInto(TABLENAME_SynthesizedSolution, "RackType", "IndividualCode", "ExpireDate", "CalibratorType", "RemainingVolume");

                    cmd.Parameters.Add("pRackType", SqlDbType.Int).Value = rackType;
                    cmd.Parameters.Add("pIndividualCode", SqlDbType.Int).Value = individualCode;
                    cmd.Parameters.Add("pExpireDate", SqlDbType.DateTime).Value = expireDate;
                    cmd.Parameters.Add("pCalibratorType", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = calibratorType;
                    cmd.Parameters.Add("pRemainingVolume", SqlDbType.Int).Value = remainingVolume;

                    cmd.Prepare();

                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Sets RemainingVolume on every row whose RackType, IndividualCode, ExpireDate and
        /// CalibratorType all match. If no row matches, nothing changes and no error is raised,
        /// because the affected-row count from `ExecuteNonQuery` is discarded.
        /// </summary>
        public void UpdateSynthesizedSolutionRemainingVolume(int rackType, int individualCode, DateTime expireDate, string calibratorType, int remainingVolume)
        {
            OpenConnection();
            try
            {
                using (SqlCeCommand cmd = mainConnection.CreateCommand())
                {
                    // The statement has five `?` placeholders, which SQL CE binds by position. The
                    // first parameter added is the new volume for SET, and the next four are the
                    // WHERE keys in the order the columns appear.
                    cmd.CommandText = String.Format("UPDATE {0}" + " " + "SET {1} = ?" + " " + "WHERE {2} = ?" + " " + "AND {3} = ?" + " " + "AND {4} = ?" + " " + "AND {5} = ?",
                        TABLENAME_SynthesizedSolution, "RemainingVolume", "RackType", "IndividualCode", "ExpireDate", "CalibratorType");

                    // The parameter names only label the parameters. Binding follows the order of
                    // the `Add` calls.
                    cmd.Parameters.Add("pRemaingVolume", SqlDbType.Int).Value = remainingVolume;
                    cmd.Parameters.Add("pRackType", SqlDbType.Int).Value = rackType;
                    cmd.Parameters.Add("pIndividualCode", SqlDbType.Int).Value = individualCode;
                    cmd.Parameters.Add("pExpireDate", SqlDbType.DateTime).Value = expireDate;
                    cmd.Parameters.Add("pCalibratorType", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = calibratorType;
                    cmd.Prepare();

                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Looks up RemainingVolume for the solution with all four matching key values. The result
        /// is returned untyped so callers can tell the cases apart. `ExecuteScalar` yields null
        /// when no row matches and `DBNull` when the nullable column is empty. Otherwise it yields
        /// the stored int boxed.
        /// </summary>
        public object GetSynthesizedSolutionRemainingVolume(int rackType, int individualCode, DateTime expireDate, string calibratorType)
        {
            OpenConnection();
            try
            {
                using (SqlCeCommand cmd = mainConnection.CreateCommand())
                {
                    cmd.CommandText = String.Format("SELECT {0} FROM {1} WHERE {2} = ?" + " " + "AND {3} = ?" + " " + "AND {4} = ?" + " " + "AND {5} = ?",
                        "RemainingVolume", TABLENAME_SynthesizedSolution, "RackType", "IndividualCode", "ExpireDate", "CalibratorType");

                    cmd.Parameters.Add("pRackType", SqlDbType.Int).Value = rackType;
                    cmd.Parameters.Add("pIndividualCode", SqlDbType.Int).Value = individualCode;
                    cmd.Parameters.Add("pExpireDate", SqlDbType.DateTime).Value = expireDate;
                    cmd.Parameters.Add("pCalibratorType", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = calibratorType;
                    cmd.Prepare();

                    // If several rows match, `ExecuteScalar` returns only the first column of the
                    // first row.
                    return cmd.ExecuteScalar();
                }
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Each unit row holds a name, a molar flag stored as a bit and a float slope.
        /// </summary>
        private static string SQLCreateUnit()
        {
            return String.Format("CREATE TABLE {0} (" +
                        "\t{1} nvarchar (50) NOT NULL, " +
                        "\t{2} bit NOT NULL, " +
                        "\t{3} float NOT NULL )",
                        TABLENAME_Unit, Unit_UnitName, Unit_IsMolar, Unit_Slope);
        }

        /// <summary>
        /// Inserts a unit. `isMolar` is stored in a BIT column and `slope` in a FLOAT column, in
        /// the column order given.
        /// </summary>
        public void AddUnit(string unit, bool isMolar, double slope)
        {
            OpenConnection();
            try
            {
                using (SqlCeCommand cmd = mainConnection.CreateCommand())
                {
                    cmd.CommandText = ConstructInsertInto(TABLENAME_Unit, Unit_UnitName, Unit_IsMolar, Unit_Slope);

                    cmd.Parameters.Add("pName", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = unit;
                    cmd.Parameters.Add("pIsMolar", SqlDbType.Bit).Value = isMolar;
                    cmd.Parameters.Add("pSlope", SqlDbType.Float).Value = slope;
                    cmd.Prepare();

                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// VialLocation IDs are generated from 0 upward. IsControl is a required bit that
        /// `SetVialType` changes later.
        /// </summary>
        private static string SQLCreateVialLocation()
        {
            return String.Format("CREATE TABLE {0} (" +
                        "\t{1} int IDENTITY (0,1) NOT NULL, " +
                        "\t{2} int NOT NULL, " +
                        "\t{3} int NOT NULL, " +
                        "\t{4} bit NOT NULL)",
                        TABLENAME_VialLocation, "ID", "RackType", "XYZPosition", VialLocation_IsControl);
        }

        /// <summary>
        /// Inserts a vial location. Its ID is left to the identity column, so it is not passed
        /// here.
        /// </summary>
        private void AddVialLocation(bool isControl, int rackType, int xyzPosition)
        {
            OpenConnection();
            try
            {
                using (SqlCeCommand cmd = mainConnection.CreateCommand())
                {
                    cmd.CommandText = ConstructInsertInto(TABLENAME_VialLocation, "RackType", "XYZPosition", VialLocation_IsControl);

                    cmd.Parameters.Add("pRackType", SqlDbType.Int).Value = rackType;
                    cmd.Parameters.Add("pXYZPosition", SqlDbType.Int).Value = xyzPosition;
                    cmd.Parameters.Add("pIsControl", SqlDbType.Bit).Value = isControl;
                    cmd.Prepare();

                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                CloseConnection();
            }
        }


        /// <summary>
        /// Sets the control flag on vial locations through the XYZ positions they point to.
        /// `vialNumber` is matched against `XYZPosition.VialPosition`, not against the
        /// `VialLocation` ID.
        /// </summary>
        public void SetVialType(int vialNumber, bool setToControlSample)   //if setToControlSample is false vialNumber is set to patient Sample Vial
        {
            OpenConnection();
            try
            {
                using (SqlCeCommand cmd = mainConnection.CreateCommand())
                {
                    // With the indices filled in, the statement reads: UPDATE VialLocation SET
                    // IsControl = ? WHERE EXISTS (SELECT * FROM XYZPosition WHERE
                    // VialLocation.XYZPosition = XYZPosition.ID AND XYZPosition.VialPosition = ?).
                    // For example, `vialNumber` 5 finds the positions with VialPosition 5 and
                    // updates every VialLocation row that references one of them. If nothing
                    // matches, no rows change.
                    cmd.CommandText =
                        String.Format("UPDATE {0} SET {0}.{2} = ? WHERE Exists(SELECT * FROM XYZPosition WHERE ({0}.{3} = {1}.{4}) AND ({1}.{5} = ?))",
                        TABLENAME_VialLocation, "XYZPosition", VialLocation_IsControl, "XYZPosition", "ID", XYZPosition_VialPosition_nullable);

                    // The bit value is added first and the vial number second, matching the order
                    // of the two `?` placeholders.
                    cmd.Parameters.Add("pSetToControlSample", SqlDbType.Bit).Value = setToControlSample;
                    cmd.Parameters.Add("pVialPosition", SqlDbType.Int).Value = vialNumber;

                    cmd.Prepare();

                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// XYZPosition rows have a generated ID, an optional Name, a required XPos and six nullable
        /// integer columns. NULL marks a coordinate or slot that does not apply to that position.
        /// </summary>
        private static string SQLCreateXYZPosition()
        {
            return String.Format("CREATE TABLE {0} (" +
                "\t{1} int IDENTITY (0,1) NOT NULL, " +
                "\t{2} nvarchar (50) NULL, " +
                "\t{3} int NOT NULL, " +
                "\t{4} int NULL, " +
                "\t{5} int NULL, " +
                "\t{6} int NULL, " +
                "\t{7} int NULL, " +
                "\t{8} int NULL, " + 
                "\t{9} int NULL )", 
                  "XYZPosition", "ID", "Name", XYZPosition_XPos, XYZPosition_ZPos_nullable, XYZPosition_ReaPos_nullable, XYZPosition_HatchPos_nullable, "StepsAfterSensor", "BottlePosition", XYZPosition_VialPosition_nullable);
        }

        /// <summary>
        /// Inserts one XYZ position. Each use/set flag decides whether the paired value is stored
        /// or NULL is stored instead. When a flag is false, its value argument is ignored. Name and
        /// XPos are always written.
        /// </summary>
        private void AddXYZPosition_Special(string name, int xPos, bool useZPos, int zPos, bool useReaPos, int reaPos, bool useHatchPos, int hatchPos, bool useStepsAfterSensor, int stepsAfterSensor, bool setBottlePosition, int bottlePositionNo, bool setVialPosition, int vialPositionNo)
        {
            OpenConnection();
            try
            {
                using (SqlCeCommand cmd = mainConnection.CreateCommand())
                {
                    cmd.CommandText = ConstructInsertInto("XYZPosition", "Name", XYZPosition_XPos, XYZPosition_ZPos_nullable, XYZPosition_ReaPos_nullable, XYZPosition_HatchPos_nullable, "StepsAfterSensor", "BottlePosition", XYZPosition_VialPosition_nullable);

                    cmd.Parameters.Add("pName", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = name;
                    cmd.Parameters.Add("pXPos", SqlDbType.Int).Value = xPos;

                    // The six flag checks follow the column order, from ZPos through VialPosition,
                    // so each parameter lines up with its column.
                    if (useZPos)
                        cmd.Parameters.Add("pZPos", SqlDbType.Int).Value = zPos;
                    else
                        cmd.Parameters.Add("pZPos", SqlDbType.Int).Value = DBNull.Value;

                    if (useReaPos)
                        cmd.Parameters.Add("pReaPos", SqlDbType.Int).Value = reaPos;
                    else
                        cmd.Parameters.Add("pReaPos", SqlDbType.Int).Value = DBNull.Value;

                    if (useHatchPos)
                        cmd.Parameters.Add("pHatchPos", SqlDbType.Int).Value = hatchPos;
                    else
                        cmd.Parameters.Add("pHatchPos", SqlDbType.Int).Value = DBNull.Value;

                    if (useStepsAfterSensor)
                        cmd.Parameters.Add("pStepsAfterSensor", SqlDbType.Int).Value = stepsAfterSensor;
                    else
                        cmd.Parameters.Add("pStepsAfterSensor", SqlDbType.Int).Value = DBNull.Value;


                    if (setBottlePosition)
                        cmd.Parameters.Add("pBottlePosition", SqlDbType.Int).Value = bottlePositionNo;
                    else
                        cmd.Parameters.Add("pBottlePosition", SqlDbType.Int).Value = DBNull.Value;

                    if (setVialPosition)
                        cmd.Parameters.Add("pVialPositionNo", SqlDbType.Int).Value = vialPositionNo;
                    else
                        cmd.Parameters.Add("pVialPositionNo", SqlDbType.Int).Value = DBNull.Value;


                    cmd.Prepare();

                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Creates a reagent position with ReaPos, StepsAfterSensor and BottlePosition set. ZPos,
        /// HatchPos and VialPosition are left NULL.
        /// </summary>
        private void AddXYZPositionCannula_Reagent_RENNODEXClassic( string name, int xPos, int reaPos, int stepsAfterSensor, int bottlePositionNo)
        {
            AddXYZPosition_Special(name, xPos, false, 0, true, reaPos, false, 0, true, stepsAfterSensor, true, bottlePositionNo, false, 0);
        }

        /// <summary>
        /// Same as the classic reagent position, except that HatchPos is set to
        /// `HATCH_CLOSE_POSITION_FORSCUS` instead of NULL.
        /// </summary>
        private void AddXYZPositionCannula_Reagent_Bottle( string name, int xPos, int reaPos, int stepsAfterSensor, int bottlePositionNo)
        {
            AddXYZPosition_Special(name, xPos, false, 0, true, reaPos, true, HATCH_CLOSE_POSITION_FORSCUS, true, stepsAfterSensor, true, bottlePositionNo, false, 0);
        }


        /// <summary>
        /// Creates a reagent position tied to a vial slot. ReaPos, HatchPos (set to
        /// `HATCH_CLOSE_POSITION_FORSCUS`), StepsAfterSensor and VialPosition are set, and
        /// BottlePosition is NULL.
        /// </summary>
        private void AddXYZPositionCannula_Reagent_Vial(string name, int xPos, int reaPos, int stepsAfterSensor, int vialPositionNo)
        {
            AddXYZPosition_Special(name, xPos, false, 0, true, reaPos, true, HATCH_CLOSE_POSITION_FORSCUS, true, stepsAfterSensor, false, 0, true, vialPositionNo);
        }

        /// <summary>
        /// The `vialPos` argument is stored in the HatchPos column, and ReaPos is NULL.
        /// `vialPositionNo` goes into VialPosition, and BottlePosition is NULL.
        /// </summary>
        private void AddXYZPositionCannula_Vial_RENNODEXClassic(string name, int xPos, int vialPos, int stepsAfterSensor, int vialPositionNo)
        {
            AddXYZPosition_Special(name, xPos, false, 0, false, 0, true, vialPos, true, stepsAfterSensor, false, 0, true, vialPositionNo);
        }

        /// <summary>
        /// Returns the ID of the XYZ position with the given name. With duplicate names, the first
        /// row the engine returns wins.
        /// </summary>
        public int GetXYZPositionFromName(string name)
        {
            OpenConnection();

            try
            {
                using (SqlCeCommand cmd = mainConnection.CreateCommand())
                {
                    cmd.CommandText = String.Format("SELECT {0} FROM {1} WHERE {2} = ?", "ID", "XYZPosition", "Name");
                    cmd.Parameters.Add("pName", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = name;

                    // If no row has this name, `ExecuteScalar` returns null and the unboxing cast
                    // to int throws.
                    return (int)cmd.ExecuteScalar();
                }
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Writes the aspirate syringe speed and returns the value read back from the database. The
        /// method does not open or close the connection, so `mainConnection` must already be open.
        /// </summary>
        public uint SetSyringeSpeed(uint speed)
        {
            using (SqlCeCommand cmd = mainConnection.CreateCommand())
            {
                // The UPDATE has no WHERE clause, so it sets the column on every row of Machine.
                cmd.CommandText = String.Format("UPDATE {0} SET {1} = ?", "Machine", Machine_Speed_Pipetting_Aspirate);
                // The `uint` argument is bound as an INT parameter. The name "pCapacity" only
                // labels it, because binding is positional.
                cmd.Parameters.Add("pCapacity", SqlDbType.Int).Value = speed;
                cmd.Prepare();

                cmd.ExecuteNonQuery();
            }

            // Reading the value back makes the return reflect what is actually stored, not the
            // argument that was passed in.
            return GetSyringeSpeed();
        }

        /// <summary>
        /// Same pattern as `SetSyringeSpeed`, applied to the low-speed pipetting column on every
        /// Machine row.
        /// </summary>
        public uint   SetSyringeSpeedLow(uint speed)
        {
            using (SqlCeCommand cmd = mainConnection.CreateCommand())
            {
                cmd.CommandText = String.Format("UPDATE {0} SET {1} = ?", "Machine", Machine_Speed_Pipetting_Low);
                cmd.Parameters.Add("pCapacity", SqlDbType.Int).Value = speed;
                cmd.Prepare();

                cmd.ExecuteNonQuery();
            }

            return GetSyringeSpeedLow();
        }

        /// <summary>
        /// Reads the aspirate speed through `GetSingle`. A DBNull value becomes 0.
        /// </summary>
        public uint GetSyringeSpeed()
        {
            object obj = GetSingle("Machine", Machine_Speed_Pipetting_Aspirate);

            // The stored INT is unboxed as int first, because unboxing straight to uint would
            // throw. It is then converted. In the default unchecked context a stored -1 becomes
            // 4294967295.
            if (!(obj is DBNull))
                return (uint)((int)obj);

            return 0;
        }

        /// <summary>
        /// Same conversion as `GetSyringeSpeed`, for the low-speed column. A DBNull value becomes
        /// 0.
        /// </summary>
        public uint GetSyringeSpeedLow()
        {
            object obj = GetSingle("Machine", Machine_Speed_Pipetting_Low);

            if (!(obj is DBNull))
                return (uint)((int)obj);

            return 0;
        }


        /// <summary>
        /// Writes the aspirate ramp to every Machine row and returns the stored value read back.
        /// The connection must already be open.
        /// </summary>
        public uint SetSyringeRamp(uint ramp)
        {
            using (SqlCeCommand cmd = mainConnection.CreateCommand())
            {
                cmd.CommandText = String.Format("UPDATE {0} SET {1} = ?", "Machine", Machine_Ramp_Pipetting_Aspirate);
                cmd.Parameters.Add("pCapacity", SqlDbType.Int).Value = ramp;
                cmd.Prepare();

                cmd.ExecuteNonQuery();
            }

            return GetSyringeRamp();
        }

        /// <summary>
        /// Writes the low ramp to every Machine row and returns the stored value read back. The
        /// connection must already be open.
        /// </summary>
        public uint SetSyringeRampLow(uint ramp)
        {
            using (SqlCeCommand cmd = mainConnection.CreateCommand())
            {
                cmd.CommandText = String.Format("UPDATE {0} SET {1} = ?", "Machine", Machine_Ramp_Pipetting_Low);
                cmd.Parameters.Add("pCapacity", SqlDbType.Int).Value = ramp;
                cmd.Prepare();

                cmd.ExecuteNonQuery();
            }

            return GetSyringeRampLow();
        }

        /// <summary>
        /// Reads the aspirate ramp. A DBNull value becomes 0, and any other value is unboxed as int
        /// before the uint conversion.
        /// </summary>
        public uint GetSyringeRamp()
        {
            object obj = GetSingle("Machine", Machine_Ramp_Pipetting_Aspirate);

            if (!(obj is DBNull))
                return (uint)((int)obj);

            return 0;
        }

        /// <summary>
        /// Reads the low ramp the same way, with a DBNull value becoming 0.
        /// </summary>
        public uint GetSyringeRampLow()
        {
            object obj = GetSingle("Machine", Machine_Ramp_Pipetting_Low);

            if (!(obj is DBNull))
                return (uint)((int)obj);

            return 0;
        }

        /// <summary>
        /// Derives a syringe size from the stored pipettor steps factor. A NULL factor counts as 0
        /// and therefore returns 0. The cast to double assumes the column holds a FLOAT.
        /// </summary>
        public uint GetSyringeSize()
        {

            object rotPentilFactorObj = GetSingle("Machine", Machine_Factor_Pipettor_deciul_To_uStep);
            double rotPentilFactor = 0;
            if (!(rotPentilFactorObj is DBNull))
                rotPentilFactor = (double)rotPentilFactorObj;

            // The thresholds are tested from the largest down, so the first match wins. For
            // example, 3500 returns 100, 1500 returns 250, 800 returns
            // `DEFAULT_REA_SPEED_FORSCUS`, and 700 returns 0 because that test is strictly greater
            // than 700.
            if (rotPentilFactor >= 3000)
                return 100;
            else if (rotPentilFactor >= 1000)
                return 250;
            else if (rotPentilFactor > 700)
                return DEFAULT_REA_SPEED_FORSCUS;
            else
                return 0;
        }
	}
}
