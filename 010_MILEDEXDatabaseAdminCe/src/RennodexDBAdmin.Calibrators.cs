using System;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.Data;

namespace MILEDEX.DatabaseAdminCe
{
    /// <summary>
    /// StatistInject Admin class that together with RennodexDBLibCe make
    /// up the file database collection for the iSENS client.
    /// </summary>
    /// <remarks>
    /// When changing or adding methods/functions within this class, please observe
    /// code commenting conventions as defined by NDoc, so that reference documentation
    /// can be correctly made.
    /// </remarks>
    public partial class RennodexDBAdmin : MILEDEX.Database.IDatabaseAdminCe
    {
        /// <summary>
        /// Represent an parameterized insert command for Calibration Injection table and
        /// all the points specifying a calibration injection curve is inserted together
        /// with a calibration injection. The operation is performed within a transaction.
        /// </summary>
        /// <remarks>
        /// <p>
        /// The method furthermore populates with the insert into values, and sets command
        /// to prepared state for faster execution of execution. The parameterized statement
        /// is constructed in the form:
        /// <c>INSERT INTO CalibrationInjection(Calibration,Blank,InjectionTime,WaterValue,Offset,Approved,A,B,C,D,Res2Sum) VALUES (?,?,?,?,?,?,?,?,?,?,?)</c>
        /// </p>
        /// </remarks>
        public void AddCalibrationInjection(int calibration, bool blankInjection, DateTime injectionTime,
            uint waterValue, uint offset, uint[] thePoints, uint[] theTimes,
            bool approved, double coeffA, double coeffB, double coeffC, double coeffD, double Res2Sum)
        {
            this.OpenConnection();
            try
            {
                SqlCeTransaction transaction = this.mainConnection.BeginTransaction();
                try
                {
                    using (SqlCeCommand command = this.mainConnection.CreateCommand())
                    {

                        command.Transaction = transaction;

                        // The column list order must match the order of Parameters.Add below,
                        // because the ? placeholders bind by position and not by name.
                        command.CommandText = ConstructInsertInto("CalibrationInjection", "Calibration",
                            CalibrationInjection_Blank, "InjectionTime", "WaterValue",
                            "Offset", CalibrationInjection_Approved, "A",
                            "B", "C", "D", CalibrationInjection_Res2Sum);

                        command.Parameters.Add("pCalibration", SqlDbType.Int).Value = calibration;
                        command.Parameters.Add("pBlank", SqlDbType.Bit).Value = blankInjection;
                        command.Parameters.Add("pInjectionTime", SqlDbType.DateTime).Value = injectionTime;
                        // The uint is cast to int for the int column. In an unchecked context,
                        // values above int.MaxValue are stored as negative numbers.
                        command.Parameters.Add("pWaterValue", SqlDbType.Int).Value = (int)waterValue;
                        command.Parameters.Add("pOffset", SqlDbType.Int).Value = (int)offset;
                        command.Parameters.Add("pApproved", SqlDbType.Bit).Value = approved;
                        command.Parameters.Add("pA", SqlDbType.Float).Value = coeffA;
                        command.Parameters.Add("pB", SqlDbType.Float).Value = coeffB;
                        command.Parameters.Add("pC", SqlDbType.Float).Value = coeffC;
                        command.Parameters.Add("pD", SqlDbType.Float).Value = coeffD;
                        command.Parameters.Add("pRes2Sum", SqlDbType.Float).Value = Res2Sum;
                        command.Prepare();

                        command.ExecuteNonQuery();

                        if (thePoints != null)
                        {
                            command.Parameters.Clear();
                            // This reuses the same command and transaction, so the identity query
                            // sees the row that was just inserted. The old parameters are cleared
                            // first because the new text has no placeholders.
                            command.CommandText = string.Format("SELECT @@IDENTITY FROM {0}", "CalibrationInjection");
                            command.Prepare();
                            // SELECT @@IDENTITY returns the last identity this connection
                            // generated, so it must run right after the CalibrationInjection
                            // insert, on the same connection and transaction. Any other insert
                            // placed between them would make the points attach to the wrong
                            // parent.
                            int calibrationInjectionId = int.Parse(command.ExecuteScalar().ToString());
                            command.CommandText = ConstructInsertInto(TABLENAME_CalibrationInjectionPoint,
                                "CalibrationInjection", "TimeInMs", "SampleValue");
                            command.Parameters.Add("pCalibrationInjection", SqlDbType.Int).Value = calibrationInjectionId;
                            SqlCeParameter pTime = command.Parameters.Add("pTime", SqlDbType.Int);
                            SqlCeParameter pValue = command.Parameters.Add("pValue", SqlDbType.Int);

                            // Insert DBNull for timestamp, to handle first xml storage.
                            pTime.Value = DBNull.Value;
                            // After this Prepare, the single prepared insert is executed once per
                            // point, with only pTime and pValue changing between executions.
                            command.Prepare();
                            // Inject an interpolated point for every second
                            if (thePoints.Length > NVARCHAR_DEFAULT_SIZE)
                            {
                                int secs = 1000;
                                int sampleValue = 0;
                                double xchange = 1;

                                // The first raw sample is always stored at time 0, whatever its
                                // recorded time was.
                                pValue.Value = thePoints[0];
                                pTime.Value = 0;
                                command.ExecuteNonQuery();

                                for (int i = 1; i < thePoints.Length; i++)
                                {
                                    // Each source sample can emit at most one row, and only once
                                    // its time has reached the next whole-second mark. The times
                                    // are assumed to ascend in step with thePoints and to be at
                                    // least as long.
                                    if (theTimes[i] >= secs)
                                    {
                                        xchange = theTimes[i] - theTimes[i - 1];
                                        // This linearly interpolates the sample value at the
                                        // whole-second mark secs between the neighbouring samples
                                        // i-1 and i. For example, samples at 900 ms = 100 and 1100
                                        // ms = 300 with secs = 1000 give
                                        // (300-100)/200*(1000-900)+100 = 200.
                                        sampleValue = (int)Math.Round(((double)thePoints[i] - thePoints[i - 1]) / xchange * (secs - theTimes[i - 1]) + thePoints[i - 1]);
                                        pValue.Value = sampleValue;
                                        pTime.Value = secs;
                                        command.ExecuteNonQuery();
                                        secs = secs + 1000;
                                        // The cap stops output after the 28000 ms row, because the
                                        // next value, 29000, exceeds 28500. Together with the row
                                        // at 0 ms, a long curve therefore stores at most 29 rows.
                                        if (secs > 28500) break;
                                        // The one-millisecond pause keeps two consecutive writes
                                        // from carrying the same timestamp, which the database is
                                        // meant never to hold. Removing it reopens that risk.
                                        System.Threading.Thread.Sleep(1);       // No idea why, but without this we cannot guarantee that
                                                                                //  two consequtive writes will never have the identical
                                                                                // timestamps.
                                                                                // As you know, we really don't like to have such identical timestamps
                                                                                // in our database.
                                    }
                                }
                            }
                            else
                                for (int i = 0; i < thePoints.Length; i++)
                                {
                                    pValue.Value = (int)thePoints[i];
                                    pTime.Value = (int)theTimes[i];
                                    command.ExecuteNonQuery();
                                }
                        }
                    }
                    // The injection row and all of its points become visible together, or none of
                    // them do.
                    transaction.Commit();
                }
                catch
                {
                    // Any failure undoes the injection row and its points as a unit. The exception
                    // is then passed on to the caller.
                    transaction.Rollback();
                    throw;
                }
            }
            finally
            {
                this.CloseConnection();
            }
        }


        ///**************************

        #region Calibration Injection Points. Special case for the variable part.

        /// <summary>
        /// Constructs the SQL statement used for creating the CalibrationInjectionPoint table in the
        /// iSENS database file on disk.
        /// </summary>
        /// <returns>CREATE TABLE statement for CalibrationInjectionPoint table.</returns>
        private static string SQLCreateCalibrationInjectionPoint()
        {
            // There is one row per curve point, keyed by its parent injection ID together with its
            // TimeInMs.
            return string.Format(
                "CREATE TABLE {0} (" +
                "\t{1} int NOT NULL, " +
                "\t{2} int NOT NULL, " +
                "\t{3} int NOT NULL " + // This and the previous field are the representation of one curve point
                ")",
                TABLENAME_CalibrationInjectionPoint,
                "CalibrationInjection", //int
                "TimeInMs",    //int
                "SampleValue" //int
                );
        }

        #endregion


        /// <summary>
        /// Constructs the SQL statement used for creating the CalibratorAnalyte table in the
        /// iSENS database file on disk.
        /// </summary>
        /// <returns>CREATE TABLE statement for CalibratorAnalyte table.</returns>
        private static string SQLCreateCalibratorVariable()
        {
            return string.Format(
                "CREATE TABLE {0} (" +
                "\t{1} nvarchar (50) NOT NULL, " +
                "\t{2} nvarchar (50) NOT NULL, " +
                "\t{3} float NOT NULL" +
                ")",
                TABLENAME_CalibratorAnalyte,
                "CalibratorType",				// nvarchar (50)
                "Analyte",				// nvarchar (50)
                "Concentration"					// float;
                );
        }

        /// <summary>
        /// Adds a calibrator analyte pair to the database.
        /// </summary>
        /// <remarks>This method does not use the pre-determined abstract insert commands, to allow for
        /// more easy way of handling what to insert, as well as different datatypes in the interpretation
        /// of NULL-values for imported administrations.
        /// </remarks>
        public void AddCalibratorAnalyte(string analyte, string calibratorType, double concentration)
        {
            this.OpenConnection();
            try
            {
                using (SqlCeCommand command = this.mainConnection.CreateCommand())
                {
                    // The positional placeholders follow this column order. Values longer than the
                    // nvarchar(50) columns are rejected by the database.
                    command.CommandText = ConstructInsertInto(TABLENAME_CalibratorAnalyte,
                        "CalibratorType",
                        "Analyte",
                        "Concentration");
                    command.Parameters.Add("pCalibratorType", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = calibratorType;
                    command.Parameters.Add("pAnalyte", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = analyte;
                    command.Parameters.Add("pConcentration", SqlDbType.Float).Value = concentration;
                    command.Prepare();

                    command.ExecuteNonQuery();
                }
            }
            finally
            {
                this.CloseConnection();
            }
        }


        /// <summary>
        /// Constructs the SQL statement used for creating the CalibratorResponseConstraint table in the
        /// iSENS database file on disk.
        /// </summary>
        /// <returns>CREATE TABLE statement for CalibratorResponseConstraint table.</returns>
        private static string SQLCreateCalibratorResponseConstraint()
        {
            // The maximum limit is listed before the minimum, and AddCalibratorResponseConstraint
            // passes its values in that same order.
            return string.Format(
                "CREATE TABLE {0} (" +
                "\t{1} nvarchar (50) NOT NULL, " +
                "\t{2} nvarchar (50) NOT NULL, " +
                "\t{3} nvarchar (50) NOT NULL, " +
                "\t{4} float NOT NULL, " +
                "\t{5} float NOT NULL " +
                ")",
                TABLENAME_CalibratorResponseConstraint,
                "CalibratorType",		// nvarchar (50)
                "ReagentType",			// nvarchar (50)
                "LinearityInterval",	// nvarchar (50)
                CalibratorResponseConstraint_ResponseLimitMax,		// float;
                CalibratorResponseConstraint_ResponseLimitMin		// float;
                );
        }


        /// <summary>
        /// Adds a calibrator response constraint to the database.
        /// </summary>
        /// <remarks>This method does not use the pre-determined abstract insert commands, to allow for
        /// more easy way of handling what to insert, as well as different datatypes in the interpretation
        /// of NULL-values for imported administrations.
        /// </remarks>
        public void AddCalibratorResponseConstraint(string calibratorType, string reagentType,
            string linearityInterval, double responseLimitMax, double responseLimitMin)
        {
            this.OpenConnection();
            try
            {
                using (SqlCeCommand command = this.mainConnection.CreateCommand())
                {
                    // Max comes before Min, which matches the parameter order below.
                    command.CommandText = ConstructInsertInto(TABLENAME_CalibratorResponseConstraint,
                        "CalibratorType",
                        "ReagentType",
                        "LinearityInterval",
                        CalibratorResponseConstraint_ResponseLimitMax,
                        CalibratorResponseConstraint_ResponseLimitMin);
                    command.Parameters.Add("pCalibratorType", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = calibratorType;
                    command.Parameters.Add("pReagentType", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = reagentType;
                    command.Parameters.Add("pLinearityInterval", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = linearityInterval;
                    command.Parameters.Add("pResponseLimitMax", SqlDbType.Float).Value = responseLimitMax;
                    command.Parameters.Add("pResponseLimitMin", SqlDbType.Float).Value = responseLimitMin;
                    command.Prepare();

                    command.ExecuteNonQuery();
                }
            }
            finally
            {
                this.CloseConnection();
            }
        }


        /// <summary>
        /// Constructs the SQL statement used for creating the CalibratorType table in the
        /// iSENS database file on disk.
        /// </summary>
        /// <returns>CREATE TABLE statement for CalibratorType table.</returns>
        private static string SQLCreateCalibratorType()
        {
            // Life is a bigint because it holds TimeSpan ticks.
            return string.Format(
                "CREATE TABLE {0} (" +
                "\t{1} nvarchar (50)  NOT NULL, " +
                "\t{2} bigint NOT NULL, " +
                "\t{3} int NOT NULL, " +
                "\t{4} int NOT NULL, " +
                "\t{5} bit NOT NULL, " +
                "\t{6} int NOT NULL" +
                ")",
                 "CalibratorType",
                CalibratorType_CalibratorTypeName,			// nvarchar (50)
                "Life",				// bigint
                "Capacity",					// int
                CalibratorType_NoOfCalibratorInjections,
                CalibratorType_IsAutoControl,				// bit
                "StepsAfterSensor"				// int
                );
        }


        /// <summary>
        /// Adds a calibrator type to the database.
        /// </summary>
        /// <remarks>This method does not use the pre-determined abstract insert commands, to allow for
        /// more easy way of handling what to insert, as well as different datatypes in the interpretation
        /// of NULL-values for imported administrations.
        /// </remarks>
        public void AddCalibratorType(string name, int noOfCalibratorInjections, TimeSpan life, int capacity,
            bool isAutoControl, int stepsAfterSensor)
        {
            this.OpenConnection();
            try
            {
                using (SqlCeCommand command = this.mainConnection.CreateCommand())
                {
                    // The column order here must follow the order of the parameters added below,
                    // because the placeholders are positional.
                    command.CommandText = ConstructInsertInto("CalibratorType",
                        CalibratorType_CalibratorTypeName,
                        "Life",
                        "Capacity",
                        CalibratorType_NoOfCalibratorInjections,
                        CalibratorType_IsAutoControl,
                        "StepsAfterSensor");
                    command.Parameters.Add("pCalibratorTypeName", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = name;
                    // Life is stored as TimeSpan ticks of 100 ns each in a bigint column. One
                    // hour, for example, is stored as 36,000,000,000.
                    command.Parameters.Add("pLife", SqlDbType.BigInt).Value = life.Ticks;
                    command.Parameters.Add("pCapacity", SqlDbType.Int).Value = capacity;
                    command.Parameters.Add("pNoOfCalibratorInjections", SqlDbType.Int).Value = noOfCalibratorInjections;
                    command.Parameters.Add("pIsAutoControl", SqlDbType.Bit).Value = isAutoControl;
                    command.Parameters.Add("pStepsAfterSensor", SqlDbType.Int).Value = stepsAfterSensor;
                    command.Prepare();

                    command.ExecuteNonQuery();

                }
            }

            finally
            {
                this.CloseConnection();
            }
        }

        /// <summary>
        /// Constructs the SQL statement used for creating the CatheterLocation table in the
        /// iSENS database file on disk.
        /// </summary>
        /// <returns>CREATE TABLE statement for CatheterLocation table.</returns>
        private static string SQLCreateCatheterLocation()
        {
            return string.Format(
                "CREATE TABLE {0} (" +
                "\t{1} nvarchar (50)  NOT NULL " +
                ")",
                "CatheterLocation",
                "Name"				// nvarchar (50)
                );
        }


        /// <summary>
        /// Adds a catheter location to the database.
        /// </summary>
        /// <remarks>This method does not use the pre-determined abstract insert commands, to allow for
        /// more easy way of handling what to insert, as well as different datatypes in the interpretation
        /// of NULL-values for imported administrations.
        /// </remarks>
        public void AddCatheterLocation(string name)
        {
            this.OpenConnection();
            try
            {
                using (SqlCeCommand command = this.mainConnection.CreateCommand())
                {
                    command.CommandText = ConstructInsertInto("CatheterLocation",
                        "Name");
                    command.Parameters.Add("pName", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = name;
                    command.Prepare();

                    command.ExecuteNonQuery();

                }
            }
            finally
            {
                this.CloseConnection();
            }
        }



        #region ControlSample SQL & commands

        /// <summary>
        /// Constructs the SQL statement used for creating the ControlSample table in the
        /// iSENS database file on disk.
        /// </summary>
        /// <returns>CREATE TABLE statement for ControlSample table.</returns>
        private static string SQLCreateControlSample()
        {
            // The ID column starts at 0. Calibration and AutoControlResult allow NULL. The
            // coefficients A to D default to 0 when an insert leaves them out.
            return string.Format(
                "CREATE TABLE {0} (" +
                "\t{1} int IDENTITY( 0, 1) NOT NULL, " +
                "\t{2} int NULL, " + //Cross-refererence to Calibration.ID
                "\t{3} nvarchar (50) NOT NULL, " +
                "\t{4} datetime NOT NULL, " +
                "\t{5} float NOT NULL, " +
                "\t{6} int NOT NULL, " +
                "\t{7} int NOT NULL, " +
                "\t{8} int NOT NULL, " +
                "\t{9} int NOT NULL, " +
                "\t{10} bit DEFAULT 0 NOT NULL, " +
                "\t{11} nvarchar(50) NULL, " +
                "\t{12} int NULL," +
                "\t{13} float DEFAULT 0 NOT NULL, " +
                "\t{14} float DEFAULT 0 NOT NULL, " +
                "\t{15} float DEFAULT 0 NOT NULL, " +
                "\t{16} float DEFAULT 0 NOT NULL " +
                " )",
                "ControlSample", // 0
                "ID", // 1
                "Calibration", // 2
                "Analyte", // 3
                ControlSample_ControlSampleTime, // 4
                "Concentration",//5
                ControlSample_WaterLevel,//6
                "Offset", // 7
                "MeasurementStatus",//8
                "Attempt",//9
                ControlSample_AutoControl,//10
                "CalibratorType",// 11
                ControlSample_AutoControlResult_nullable//12
                , "A", "B", "C", "D"
                );
        }

        /// <summary>
        /// This writes the curve points of the ControlSample row that was inserted last on this
        /// command's connection. It reuses insertCmd, replacing its text and parameters, so the
        /// caller must not rely on that command afterwards.
        /// </summary>
        private void StorePoints(SqlCeCommand insertCmd, uint[] points, uint[] times)
        {
            insertCmd.Parameters.Clear();
            insertCmd.CommandText = string.Format("SELECT @@IDENTITY FROM {0}", "ControlSample");
            insertCmd.Prepare();
            // This must run immediately after the ControlSample insert, on the same connection, so
            // that @@IDENTITY yields that sample's ID and not the ID of a later insert.
            // ControlSample IDs start at 0 because of IDENTITY(0,1).
            int controlSampleId = int.Parse(insertCmd.ExecuteScalar().ToString());

            // New parameters for the points
            insertCmd.Parameters.Clear();
            insertCmd.CommandText = ConstructInsertInto(TABLENAME_ControlSamplePoint, "ControlSample",
                "TimeInMs", "SampleValue");
            insertCmd.Parameters.Add("pControlSample", SqlDbType.Int).Value = controlSampleId;
            SqlCeParameter pTime = null;
            // pTime is created only when times is given. The point branches below then read times
            // and pTime.
            if (times != null)
            {
                pTime = insertCmd.Parameters.Add("pTime", SqlDbType.Int);
            }
            SqlCeParameter pValue = insertCmd.Parameters.Add("pValue", SqlDbType.Int);

            insertCmd.Prepare();
            // Inject an interpolated point for every second
            if (points.Length > NVARCHAR_DEFAULT_SIZE)
            {
                int secs = 1000;
                int sampleValue = 0;
                double xchange = 1;

                // The first raw sample is stored at time 0 regardless of its recorded time.
                pValue.Value = points[0];
                pTime.Value = 0;
                insertCmd.ExecuteNonQuery();

                for (int i = 1; i < points.Length; i++)
                {
                    // This assumes times is non-null, ascending and at least as long as points
                    // whenever the long-curve branch is taken.
                    if (times[i] >= secs)
                    {
                        xchange = times[i] - times[i - 1];
                        // This is the same linear interpolation as for calibration curves. For
                        // example, times 1900 and 2100 with values 50 and 150 at secs = 2000 give
                        // (150-50)/200*(2000-1900)+50 = 100.
                        sampleValue = (int)Math.Round(((double)points[i] - points[i - 1]) / xchange * (secs - times[i - 1]) + points[i - 1]);
                        pValue.Value = sampleValue;
                        if (times != null)
                        {
                            pTime.Value = secs;
                        }
                        insertCmd.ExecuteNonQuery();
                        secs = secs + 1000;
                        // This cap matches the calibration curve: the last stored mark is 28000
                        // ms, so at most 29 rows are written including the 0 ms row.
                        if (secs > 28500) break;
                    }
                }
            }
            else
                for (int i = 0; i < points.Length; i++)
                {
                    pTime.Value = times[i];
                    pValue.Value = (int)points[i];
                    insertCmd.ExecuteNonQuery();
                }
        }


        /// <summary>
        /// Represent an parameterized insert command for ControlSample table and
        /// all the points specifying a control curve is inserted together
        /// with a control sample. The operation is performed within a transaction.
        /// </summary>
        /// <remarks>
        /// <p>
        /// The method furthermore populates with the insert into values, and sets command
        /// to prepared state for faster execution of execution. The parameterized statement
        /// is constructed in the form:
        /// <c>INSERT INTO ControlSample(Calibration,Analyte,ControlSampleTime,Concentration,WaterLevel,Offset,MeasurementStatus,Attempt,AutoControl,A,B,C,D) VALUES (?,?,?,?,?,?,?,?,?,?,?,?,?)</c>
        /// </p>
        /// </remarks>
        public void AddControlSample(int calibrationDbId, string analyte, DateTime controlSampleTime,
            double concentration, uint waterLevel,
            uint offset, uint attempt, int measurementStatus, double A, double B,
            double C, double D, uint[] points, uint[] times)
        {
            this.OpenConnection();
            try
            {
                SqlCeTransaction transaction = this.mainConnection.BeginTransaction();
                using (SqlCeCommand command = this.mainConnection.CreateCommand())
                {
                    command.Transaction = transaction;
                    try
                    {
                        // The columns must appear in the same order as the parameters added below.
                        // CalibratorType and AutoControlResult are left out and therefore stay
                        // NULL.
                        command.CommandText = ConstructInsertInto("ControlSample", "Calibration",
                                 "Analyte",
                                 ControlSample_ControlSampleTime, "Concentration",
                                 ControlSample_WaterLevel,
                                 "Offset", "MeasurementStatus", "Attempt",
                                 ControlSample_AutoControl,
                                 "A", "B", "C", "D");

                        command.Parameters.Add("pCalibration", SqlDbType.Int).Value = calibrationDbId;
                        command.Parameters.Add("pAnalyte", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = analyte;
                        command.Parameters.Add("pControlSampleTime", SqlDbType.DateTime).Value = controlSampleTime;
                        command.Parameters.Add("pConcentration", SqlDbType.Float).Value = concentration;
                        // The uint is cast to fit the int column. Values above int.MaxValue wrap
                        // to negative numbers when unchecked.
                        command.Parameters.Add("pWaterLevel", SqlDbType.Int).Value = (int)waterLevel;
                        command.Parameters.Add("pOffset", SqlDbType.Int).Value = (int)offset;
                        command.Parameters.Add("pMeasurementStatus", SqlDbType.Int).Value = measurementStatus;
                        command.Parameters.Add("pAttempt", SqlDbType.Int).Value = attempt;
                        // Manual control samples always have AutoControl = false and leave
                        // CalibratorType and AutoControlResult NULL.
                        command.Parameters.Add("pAutoControl", SqlDbType.Bit).Value = false;
                        command.Parameters.Add("pA", SqlDbType.Float).Value = A;
                        command.Parameters.Add("pB", SqlDbType.Float).Value = B;
                        command.Parameters.Add("pC", SqlDbType.Float).Value = C;
                        command.Parameters.Add("pD", SqlDbType.Float).Value = D;
                        command.Prepare();
                        command.ExecuteNonQuery();

                        if (points != null)
                        {
                            StorePoints(command, points, times);
                        }

                        // The commit covers both the ControlSample row and every curve point
                        // written by StorePoints.
                        transaction.Commit();
                    }
                    catch
                    {
                        // A failure removes the sample row and its points together. The exception
                        // stays inside this method.
                        transaction.Rollback();
                    }


                }
            }
            finally
            {
                this.CloseConnection();
            }
        }

        /// <summary>
        /// Represent an parameterized insert command for ControlSample table and
        /// all the points specifying a control curve is inserted together
        /// with an automatic control sample.
        /// </summary>
        /// <remarks>
        /// <p>
        /// The method furthermore populates with the insert into values, and sets command
        /// to prepared state for faster execution of execution. The parameterized statement
        /// is constructed in the form:
        /// <c>INSERT INTO ControlSample(Calibration,Analyte,ControlSampleTime,Concentration,WaterLevel,Offset,MeasurementStatus,Attempt,AutoControl,CalibratorType,AutoControlResult,A,B,C,D) VALUES (?,?,?,?,?,?,?,?,?,?,?,?,?,?,?)</c>
        /// </p>
        /// </remarks>
        public void AddAutoControlSample(int calibrationDbId, string analyte, DateTime controlSampleTime,
            double concentration, uint waterLevel, uint offset, uint attempt, int measurementStatus, double A, double B,
            double C, double D, uint[] points, uint[] times, string calibratorType, int autoControlResult)
        {
            this.OpenConnection();
            try
            {
                // This command has no transaction, so each insert commits on its own. A failure
                // while storing points leaves the sample row and any points already written in
                // place.
                using (SqlCeCommand command = this.mainConnection.CreateCommand())
                {
                    // The column order must match the positional parameters below. This insert
                    // also sets CalibratorType and AutoControlResult.
                    command.CommandText = ConstructInsertInto("ControlSample", "Calibration",
                             "Analyte",
                             ControlSample_ControlSampleTime, "Concentration", ControlSample_WaterLevel,
                             "Offset", "MeasurementStatus", "Attempt",
                             ControlSample_AutoControl, "CalibratorType", ControlSample_AutoControlResult_nullable,
                            "A", "B", "C", "D");

                    command.Parameters.Add("pCalibration", SqlDbType.Int).Value = calibrationDbId;
                    command.Parameters.Add("pAnalyte", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = analyte;
                    command.Parameters.Add("pControlSampleTime", SqlDbType.DateTime).Value = controlSampleTime;
                    command.Parameters.Add("pConcentration", SqlDbType.Float).Value = concentration;
                    command.Parameters.Add("pWaterLevel", SqlDbType.Int).Value = (int)waterLevel;
                    command.Parameters.Add("pOffset", SqlDbType.Int).Value = (int)offset;
                    command.Parameters.Add("pMeasurementStatus", SqlDbType.Int).Value = measurementStatus;
                    command.Parameters.Add("pAttempt", SqlDbType.Int).Value = attempt;
                    // The AutoControl flag is set to true here, while AddControlSample always
                    // writes false. The two methods are told apart only by this column.
                    command.Parameters.Add("pAutoControl", SqlDbType.Bit).Value = true;
                    command.Parameters.Add("pCalibratorType", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = calibratorType;
                    command.Parameters.Add("pAutoControlResult", SqlDbType.Int).Value = autoControlResult;
                    command.Parameters.Add("pA", SqlDbType.Float).Value = A;
                    command.Parameters.Add("pB", SqlDbType.Float).Value = B;
                    command.Parameters.Add("pC", SqlDbType.Float).Value = C;
                    command.Parameters.Add("pD", SqlDbType.Float).Value = D;
                    command.Prepare();
                    command.ExecuteNonQuery();

                    if (points != null)
                    {
                        StorePoints(command, points, times);
                    }
                }
            }
            finally
            {
                this.CloseConnection();
            }
        }


        #endregion ControlSample

        #region ControlSamplePoint SQL & commands

        /// <summary>
        /// Constructs the SQL statement used for creating the ControlSamplePoint table in the
        /// iSENS database file on disk.
        /// </summary>
        /// <returns>CREATE TABLE statement for ControlSamplePoint table.</returns>
        private static string SQLCreateControlSamplePoint()
        {
            // There is one row per curve point, keyed by its parent ControlSample ID together with
            // TimeInMs.
            return string.Format(
                "CREATE TABLE {0} (" +
                "\t{1} int NOT NULL, " +
                "\t{2} int NOT NULL, " +
                "\t{3} int NOT NULL " + // This and the previous field are the representation of one curve point
                ")",
                TABLENAME_ControlSamplePoint,
                "ControlSample",//int
                "TimeInMs",    //int
                "SampleValue" //int
                );
        }

        #endregion ControlSamplePoint


        #region History


        /// <summary>
        /// Constructs the SQL statement used for creating the Events table in the
        /// iSENS database file on disk.
        /// </summary>
        /// <returns>CREATE TABLE statement for Events table.</returns>
        private static string SQLCreateEvents()
        {
            // Events are kept per admission, and ID starts at 0.
            return string.Format(
                "CREATE TABLE {0} (" +
                "\t{1} int IDENTITY (0,1) NOT NULL, " +
                "\t{2} int NOT NULL, " +
                "\t{3} datetime NOT NULL, " +
                "\t{4} nvarchar (50)  NOT NULL " +
                ")",
                TABLENAME_Events,
                "ID", // int IDENTITY (0,1) NOT NULL
                "Admission", // int NOT NULL
                Events_EventTime, // datetime NOT NULL
                Events_Text // nvarchar (50)  NOT NULL
                );
        }


        /// <summary>
        /// Represent an parameterized insert command for Events table,
        /// The operation is performed within a transaction.
        /// </summary>
        /// <returns>The identifier field value of the newly created database event field.</returns>
        /// <remarks>
        /// <p>Thrown exception will contain an SqlCeError that specifies what error occured in the underlying
        /// data browser controller (native error code).</p>
        /// </remarks>
        public int AddEvent(int admission, DateTime timestamp, String text)
        {
            this.OpenConnection();
            try
            {
                SqlCeTransaction transaction = this.mainConnection.BeginTransaction();
                try
                {
                    using (SqlCeCommand command = this.mainConnection.CreateCommand())
                    {
                        command.Transaction = transaction;
                        command.CommandText = ConstructInsertInto(TABLENAME_Events, "Admission", Events_EventTime, Events_Text);
                        command.Parameters.Add("pAdmission", SqlDbType.Int).Value = admission;
                        command.Parameters.Add("pEventTime", SqlDbType.DateTime).Value = timestamp;
                        command.Parameters.Add("pEventText", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = text;
                        command.Prepare();
                        command.ExecuteNonQuery();
                        // The identity is read inside the transaction, before the commit, so it
                        // belongs to this event insert. Events IDs start at 0.
                        command.CommandText = string.Format("SELECT @@IDENTITY FROM {0}", TABLENAME_Events);
                        string newID = command.ExecuteScalar().ToString();
                        transaction.Commit();
                        return int.Parse(newID);
                    }
                }
                catch
                {
                    transaction.Rollback();
                    // After the rollback, the original exception is rethrown. This differs from
                    // the sample inserts, which do not rethrow.
                    throw;
                }
            }
            finally
            {
                this.CloseConnection();
            }

        }

        /// <summary>
        /// Represent a parameterized delete command for Events table.
        /// </summary>
        /// <returns><c>true given success (a row was deleted), false otherwise</c></returns>
        /// <remarks>
        /// <p>Thrown exception will contain an SqlCeError that specifies what error occured in the underlying
        /// data browser controller (native error code).</p>
        /// </remarks>
        public bool DeleteEvent(int admission, DateTime timestamp, String text)
        {
            bool result = false;
            this.OpenConnection();
            try
            {
                SqlCeCommand command = this.mainConnection.CreateCommand();
                // Placeholders are positional: admission, event time, then text. Format argument 1
                // is not used in the text. Every row matching all three values is deleted, so
                // duplicates go together.
                command.CommandText = string.Format("DELETE {0} WHERE {0}.{2} = ? AND {0}.{3} = ? AND {0}.{4} = ?",
                    TABLENAME_Events, "Admission", "Admission", Events_EventTime, Events_Text);

                command.Parameters.Add("pAdmission", SqlDbType.Int).Value = admission;
                command.Parameters.Add("pEventTime", SqlDbType.DateTime).Value = timestamp;
                command.Parameters.Add("pEventText", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = text;
                command.Prepare();
                // The method returns true if at least one row was deleted, including when several
                // duplicates were removed.
                if (command.ExecuteNonQuery() > 0) result = true;
            }
            finally
            {
                this.CloseConnection();
            }
            return result;
        }

        /// <summary>
        /// Represent a parameterized update command for Events table.
        /// </summary>
        /// <returns><c>true given success (a row was updated), false otherwise</c></returns>
        /// <remarks>
        /// <p>Thrown exception will contain an SqlCeError that specifies what error occured in the underlying
        /// data browser controller (native error code).</p>
        /// </remarks>
        public bool ModifyEvent(int admission, DateTime timestamp, String text, DateTime newTimestamp, String newText)
        {
            bool result = false;
            this.OpenConnection();
            try
            {
                SqlCeCommand command = this.mainConnection.CreateCommand();
                // Placeholders bind by position, so the two new values must be added before the
                // three WHERE values, as they are below. Reordering the Parameters.Add calls would
                // swap the old and new values.
                command.CommandText = string.Format("UPDATE {0} SET {0}.{3} = ?, {0}.{4} = ? WHERE {0}.{2} = ? AND {0}.{3} = ? AND {0}.{4} = ? ",
                    TABLENAME_Events, "Admission", "Admission", Events_EventTime, Events_Text);

                command.Parameters.Add("pNewEventTime", SqlDbType.DateTime).Value = newTimestamp;
                command.Parameters.Add("pNewEventText", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = newText;

                command.Parameters.Add("pAdmission", SqlDbType.Int).Value = admission;
                command.Parameters.Add("pEventTime", SqlDbType.DateTime).Value = timestamp;
                command.Parameters.Add("pEventText", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = text;
                command.Prepare();
                // This returns true when at least one row matched. Every duplicate matching the
                // old triple is updated.
                if (command.ExecuteNonQuery() > 0) result = true;
            }
            finally
            {
                this.CloseConnection();
            }
            return result;
        }


        /// <summary>
        /// Gets a data reader for all events connected to this admission
        /// </summary>
        /// <param name="admission">Admission to get events from</param>
        /// <returns>
        /// <c>A database reader object with the results found</c>
        ///</returns>
        public IDataReader GetEvents(int admission)
        {
            // This method neither opens nor closes the connection, so the caller must have
            // mainConnection open. The caller must also keep it open for as long as the returned
            // reader is read.
            SqlCeCommand command = this.mainConnection.CreateCommand();
            command.CommandText = string.Format("SELECT {0}.* FROM {0} WHERE {0}.{1} = ?", TABLENAME_Events, "Admission");
            command.Parameters.Add("pAdmission", SqlDbType.Int).Value = admission;
            command.Prepare();
            return command.ExecuteReader();
        }

        #endregion History



        /// <summary>
        /// Constructs the SQL statement used for creating the LinearityInterval table in the
        /// iSENS database file on disk.
        /// </summary>
        /// <returns>CREATE TABLE statement for LinearityInterval table.</returns>
        private static string SQLCreateLinearityInterval()
        {
            return string.Format(
                "CREATE TABLE {0} (" +
                "\t{1} nvarchar (50) NOT NULL " +
                ")",
                "LinearityInterval",
                "LinearityInterval" // nvarchar (50)
                );
        }


        /// <summary>
        /// Adds a linearity interval to the database.
        /// </summary>
        /// <remarks>This method does not use the pre-determined abstract insert commands, to allow for
        /// more easy way of handling what to insert, as well as different datatypes in the interpretation
        /// of NULL-values for imported administrations.
        /// </remarks>
        public void AddLinearityInterval(string linearityInterval)
        {
            this.OpenConnection();
            try
            {
                using (SqlCeCommand command = this.mainConnection.CreateCommand())
                {
                    command.CommandText = ConstructInsertInto("LinearityInterval",
                        "LinearityInterval");
                    command.Parameters.Add("pLinearityInterval", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = linearityInterval;
                    command.Prepare();

                    command.ExecuteNonQuery();
                }
            }
            finally
            {
                this.CloseConnection();
            }
        }
    }

}
