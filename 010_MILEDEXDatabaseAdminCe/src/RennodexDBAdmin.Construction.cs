/*
 * Stores and reads instrument data in a SQL Server Compact database through mainConnection:
 * machine settings (syringe step factor, waste pump speed), measurement rows with optional curve
 * points, and production test cases with their sample values. The writers that insert a parent row
 * with child rows open the connection, work inside one transaction, read the new parent's identity
 * to link the children, then commit or roll back, and close the connection in a finally block. The
 * setting and query methods use mainConnection without opening it themselves. The query methods
 * return open readers that the caller must close. One shared instance is handed out by
 * GetUniqueInstance.
 */
using System;
using MILEDEX.Database;
using System.Data.SqlServerCe;
using System.IO;
using System.Data;
using MILEDEX.Common;
using System.Threading;
using System.Reflection;
using MILEDEX.Common;


namespace MILEDEX.DatabaseAdminCe
{
    public partial class RennodexDBAdmin : IDatabaseAdminCe
    {

        /// <summary>
        /// Public name of an embedded resource. LoadFromResource can read a resource by such a name
        /// and returns an empty string when the assembly has no resource with that name.
        /// </summary>
        public string DatabaseCreateScript = "DBAdmin_FORSCUS.RennodexDBCreateCE.sql";
        /// <summary>
        /// Created with initiallyOwned false, so the constructing thread does not hold the mutex
        /// until it calls WaitOne.
        /// </summary>
        private Mutex connectionMutex = new Mutex(false);

        private int latestCloseRequestCount = int.MaxValue;

        //-- Standard values user when speciying default levels for the QC solutions
        public double CONTROLSAMPLE_LOW_GLUCOSE_CONCENTRATION = 1.3;
        private double CONTROLSAMPLE_LOW_LACTATE_CONCENTRATION = .8;
        private double CONTROLSAMPLE_LOW_PYRUVATE_CONCENTRATION = 55;
        private double CONTROLSAMPLE_LOW_GLYCEROL_CONCENTRATION = 65;
        private double CONTROLSAMPLE_LOW_GLUTAMATE_CONCENTRATION = 10;
        private double CONTROLSAMPLE_LOW_UREA_CONCENTRATION = 1.4;

        private double CONTROLSAMPLE_MEDIUM_GLUCOSE_CONCENTRATION = 5.2;
        private double CONTROLSAMPLE_MEDIUM_LACTATE_CONCENTRATION = 3.2;
        private double CONTROLSAMPLE_MEDIUM_PYRUVATE_CONCENTRATION = 220;
        private double CONTROLSAMPLE_MEDIUM_GLYCEROL_CONCENTRATION = 260;
        private double CONTROLSAMPLE_MEDIUM_GLUTAMATE_CONCENTRATION = 40;
        private double CONTROLSAMPLE_MEDIUM_UREA_CONCENTRATION = 5.6;

        private double CONTROLSAMPLE_ELEVATED_GLUCOSE_CONCENTRATION = 15.6;
        private double CONTROLSAMPLE_ELEVATED_LACTATE_CONCENTRATION = 9.6;
        private double CONTROLSAMPLE_ELEVATED_PYRUVATE_CONCENTRATION = 660;
        private double CONTROLSAMPLE_ELEVATED_GLYCEROL_CONCENTRATION = 780;
        private double CONTROLSAMPLE_ELEVATED_GLUTAMATE_CONCENTRATION = 120;
        private double CONTROLSAMPLE_ELEVATED_UREA_CONCENTRATION = 16.8;

        /// <summary>
        /// Two pairs of multipliers. The general pair is 1.2 and 0.8, and the low pair is the wider
        /// 1.3 and 0.7.
        /// </summary>
        private double CONTROLSAMPLE_MAX_FACTOR = 1.2;
        private double CONTROLSAMPLE_MIN_FACTOR = 0.8;

        private double CONTROLSAMPLE_LOW_MAX_FACTOR = 1.3;
        private double CONTROLSAMPLE_LOW_MIN_FACTOR = 0.7;

        /// <summary>
        /// The constructor is private, so instances come only from GetUniqueInstance.
        /// </summary>
        private RennodexDBAdmin()
        {
        }

        /// <summary>
        /// Sets the size of the syringe
        /// </summary>
        /// <param name="size"></param>
        /// <returns фs="_100"> 100 corresponds to 100 uL </returns>
        /// <returns фs="_250"> 250 corresponds to 250 uL </returns>
        /// <returns фs="_500"> 500 corresponds to 500 uL </returns>
        public uint SetSyringeSize(uint size)
        {
            // Only 100, 250 and 500 map to a step factor. Any other size leaves 0, and 0 is
            // written to the table. The factors scale inversely with volume: the 100 value is 2.5
            // times the 250 value, and the 250 value is twice the 500 value.
            double stepsOfMotorOnDeciuLPipettor_DefinedBy_syringeSize = 0;
            switch (size)
            {
                case 100:
                    stepsOfMotorOnDeciuLPipettor_DefinedBy_syringeSize = 3628.346457;
                    break;
                case 250:
                    stepsOfMotorOnDeciuLPipettor_DefinedBy_syringeSize = 1451.3385828;
                    break;
                case 500:
                    stepsOfMotorOnDeciuLPipettor_DefinedBy_syringeSize = 725.6692914;
                    break;
            }

            // Uses mainConnection as it is. Unlike the Add methods, this method does not call
            // OpenConnection or CloseConnection.
            SqlCeCommand cmd = mainConnection.CreateCommand();

            try
            {
                // The UPDATE has no WHERE clause, so every row of the Machine table gets the new
                // factor.
                cmd.CommandText = String.Format("UPDATE {0} SET {1} = ?", "Machine", Machine_Factor_Pipettor_deciul_To_uStep);
                cmd.Parameters.Add("pCapacity", SqlDbType.Float).Value = stepsOfMotorOnDeciuLPipettor_DefinedBy_syringeSize;
                cmd.Prepare();

                cmd.ExecuteNonQuery();
            }
            finally
            {
                cmd.Dispose();
            }
            // Returns the size as read back from the database through GetSyringeSize, not the
            // argument that was passed in.
            return GetSyringeSize();
        }
        /// <summary>
        /// Sets the size of the SetWastePumpSpeed
        /// </summary>
        /// <param name="speed"></param>
        /// <returns></returns>
        public uint SetWastePumpSpeed(uint speed)
        {
            // Same pattern as SetSyringeSize. It updates every Machine row, disposes the command
            // in finally, and returns the stored value read back through GetWastePumpSpeed.
            SqlCeCommand cmd = mainConnection.CreateCommand();

            try
            {
                cmd.CommandText = String.Format("UPDATE {0} SET {1} = ?", "Machine", Machine_Speed_ReturnPump);
                cmd.Parameters.Add("pCapacity", SqlDbType.Int).Value = speed;
                cmd.Prepare();

                cmd.ExecuteNonQuery();
            }
            finally
            {
                cmd.Dispose();
            }
            return GetWastePumpSpeed();
        }

        /// <summary>
        /// Gets the size of the SetWastePumpSpeed
        /// </summary>
        /// <returns>получить скорость бачка</returns>
        public uint GetWastePumpSpeed()
        {
            // A NULL column yields 0. Otherwise the object must be a boxed int for the unboxing
            // cast to succeed, and any other boxed type throws InvalidCastException. In the
            // default unchecked context a stored negative value becomes a large uint, for example
            // -1 becomes 4294967295.
            object o = GetSingle("Machine", Machine_Speed_ReturnPump);
            if (!(o is System.DBNull))
                return (uint)(int)o;
            else
                return 0;
        }

        #region Support Create DB and Reset DB

        //-- Load SQL text from file
        private string LoadFromFile(string fileName)
        {
            // The reader is closed in finally, so the file handle is released even when ReadToEnd
            // throws. Two spaces are appended to the text that is returned.
            StreamReader file = File.OpenText(fileName);
            try
            {
                return file.ReadToEnd() + "  ";
            }
            finally
            {
                file.Close();
            }
        }
        //-- Load SQL text from embedded resource
        private string LoadFromResource(string name)
        {
            // GetManifestResourceStream returns null for an unknown resource name. This method
            // turns that case into an empty string instead of throwing.
            Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(name);
            if (stream != null)
                return new StreamReader(stream).ReadToEnd();
            else return "";
        }

        //-- Save SQL to file
        private void SaveToSQLFile(String sql, bool append)
        {
            // Each call opens SAVEFILENAME, writes one line and closes it. With append false the
            // file is truncated first, and with append true the text is added to the end.
            StreamWriter file = new StreamWriter(SAVEFILENAME, append);
            file.WriteLine(sql);
            file.Close();
        }

        //-- All SQL commands are executed by this function

        private void DoCreateTable(SqlCeCommand cmd, string sql)
        {
            // The statement is logged with a trailing semicolon before it is executed, so the log
            // also holds a statement whose execution then throws.
            SaveToSQLFile(sql + ";", true);
            cmd.CommandText = sql;
            cmd.ExecuteNonQuery();
        }

        #endregion

        /// <summary>
        /// Inserts one MDMeasurement row per element of recordings, reusing a single prepared
        /// command and changing only the parameter values each time. Every other array must be at
        /// least as long as recordings, or indexing throws. Calibration is always written as NULL.
        /// No transaction is used, so rows inserted before a failure stay in the table.
        /// </summary>
        public void AddMDMeasurement(int[] recordings, DateTime[] measurementTimes, DateTime[] injectionTimes, uint[] attempts, string[] theVialIDs, double[] theConcentrations, int[] measurementStatus, uint[] waterValue, uint[] offset, double[] A, double[] B, double[] C, double[] D)
        {
            OpenConnection();
            try
            {
                SqlCeCommand cmd = mainConnection.CreateCommand();
                try
                {
                    // Parameters are added below in the same order as these columns, which keeps
                    // them aligned if the placeholders are bound by position.
                    cmd.CommandText = ConstructInsertInto(TABLENAME_MDMeasurement,
                                                                    "Recording",
                                                                    "Calibration",
                                                                    MDMeasurement_MeasurementTimestamp,
                                                                    "Attempt",
                                                                    "Concentration",
                                                                    "MeasurementStatus",
                                                                    MDMeasurement_VialID_nullable,
                                                                    "WaterValue",
                                                                    "Offset",
                                                                    "InjectionTime",
                                                                    "A",
                                                                    "B",
                                                                    "C",
                                                                    "D");
                    SqlCeParameter pRecording = cmd.Parameters.Add("pRecording", SqlDbType.Int);
                    cmd.Parameters.Add("pCalibration", SqlDbType.Int).Value = DBNull.Value;
                    SqlCeParameter pMeasurementTimestamp = cmd.Parameters.Add("pMeasurementTimestamp", SqlDbType.DateTime);
                    SqlCeParameter pAttempt = cmd.Parameters.Add("pAttempt", SqlDbType.Int);
                    SqlCeParameter pConcentration = cmd.Parameters.Add("pConcentration", SqlDbType.Float);
                    SqlCeParameter pMeasurementStatus = cmd.Parameters.Add("pMeasurementStatus", SqlDbType.Int);
                    SqlCeParameter pVialID = cmd.Parameters.Add("pVialID", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE);
                    SqlCeParameter pWaterValue = cmd.Parameters.Add("pWaterValue", SqlDbType.Int);
                    SqlCeParameter pOffset = cmd.Parameters.Add("pOffset", SqlDbType.Int);
                    SqlCeParameter pInjectionTime = cmd.Parameters.Add("pInjectionTime", SqlDbType.DateTime);
                    SqlCeParameter pA = cmd.Parameters.Add("pA", SqlDbType.Float);
                    SqlCeParameter pB = cmd.Parameters.Add("pB", SqlDbType.Float);
                    SqlCeParameter pC = cmd.Parameters.Add("pC", SqlDbType.Float);
                    SqlCeParameter pD = cmd.Parameters.Add("pD", SqlDbType.Float);
                    cmd.Prepare();

                    for (int i = 0; i < recordings.Length; i++)
                    {
                        pRecording.Value = recordings[i];
                        pMeasurementTimestamp.Value = measurementTimes[i];
                        pAttempt.Value = attempts[i];
                        pConcentration.Value = theConcentrations[i];
                        pMeasurementStatus.Value = measurementStatus[i];
                        // A null vial ID is stored as DBNull.Value, so the nullable column holds
                        // NULL rather than the parameter having no value.
                        pVialID.Value = theVialIDs[i] != null ? (object)theVialIDs[i] : DBNull.Value;
                        pInjectionTime.Value = injectionTimes[i];
                        pWaterValue.Value = waterValue[i];
                        pOffset.Value = offset[i];
                        pA.Value = A[i];
                        pB.Value = B[i];
                        pC.Value = C[i];
                        pD.Value = D[i];

                        cmd.ExecuteNonQuery();
                    }
                }
                finally
                {
                    cmd.Dispose();
                }
            }
            finally
            {
                CloseConnection();
            }
        }
        /// <summary>
        /// Inserts one measurement row and, when samples are given, its curve points, all in one
        /// transaction. The attempt number is first raised above any attempt already stored for the
        /// same recording and timestamp.
        /// </summary>
        public void AddMDMeasurementAndSamples(int recording, int calibration, DateTime measurementTime, DateTime injectionTime, uint attempt, string vialID, double theConcentration, int measurementStatus, uint waterValue, uint offset, double A, double B, double C, double D, uint[] theSamples, uint[] theTimes, bool setCalibrationToNull)
        {
            OpenConnection();
            // Each call opens the connection and always closes it in the finally block, even when
            // the rollback path rethrows.
            try
            {
                // The transaction is started before the attempt query, but it is attached to the
                // command only for the INSERT statements that follow.
                SqlCeTransaction sqlTran = mainConnection.BeginTransaction();
                SqlCeCommand cmd = mainConnection.CreateCommand();
                try
                {
                    //Traer Atempt
                    cmd.CommandText = String.Format("Select {0} From {1} Where {2} = ? And {3} = ?", "Attempt", TABLENAME_MDMeasurement, "Recording", MDMeasurement_MeasurementTimestamp);
                    cmd.Parameters.Add("pRecording", SqlDbType.Int).Value = recording;
                    cmd.Parameters.Add("pMeasurementTimestamp", SqlDbType.DateTime).Value = measurementTime;
                    cmd.Prepare();
                    SqlCeDataReader reader = cmd.ExecuteReader();
                    uint tempAttempt;
                    uint greatestAttempt = 0;
                    try
                    {
                        while (reader.Read())
                        {
                            tempAttempt = (uint)reader.GetInt32(0);
                            if (greatestAttempt < tempAttempt)
                                greatestAttempt = tempAttempt;
                        }
                        // Makes the new attempt number unique for this recording and timestamp.
                        // With stored attempts 1 and 2 and a requested attempt of 2,
                        // greatestAttempt is 2, so attempt becomes 3. A requested attempt of 5
                        // stays 5. With no stored rows and a requested attempt of 0, attempt
                        // becomes 1.
                        if (greatestAttempt >= attempt)
                            attempt = greatestAttempt + 1;
                    }
                    finally
                    {
                        reader.Close();
                        reader.Dispose();
                    }

                    // Clears the SELECT parameters so that the INSERT parameters below line up
                    // with the column list, in the same order.
                    cmd.Parameters.Clear();
                    cmd.Transaction = sqlTran;
                    cmd.CommandText = ConstructInsertInto(TABLENAME_MDMeasurement,
                                                                    "Recording",
                                                                    "Calibration",
                                                                    MDMeasurement_MeasurementTimestamp,
                                                                    "Attempt",
                                                                    "Concentration",
                                                                    "MeasurementStatus",
                                                                    "WaterValue",
                                                                    "Offset",
                                                                    MDMeasurement_HasCurveData,
                                                                    MDMeasurement_VialID_nullable,
                                                                    "InjectionTime",
                                                                    "A",
                                                                    "B",
                                                                    "C",
                                                                    "D");
                    cmd.Parameters.Add("pRecording", SqlDbType.Int).Value = recording;
                    // When setCalibrationToNull is true, the calibration argument is ignored and
                    // the column gets NULL.
                    if (setCalibrationToNull)
                    {
                        cmd.Parameters.Add("pCalibration", SqlDbType.Int).Value = DBNull.Value;
                    }
                    else
                    {
                        cmd.Parameters.Add("pCalibration", SqlDbType.Int).Value = calibration;
                    }
                    cmd.Parameters.Add("pMeasurementTimestamp", SqlDbType.DateTime).Value = measurementTime;
                    cmd.Parameters.Add("pAttempt", SqlDbType.Int).Value = attempt;
                    cmd.Parameters.Add("pConcentration", SqlDbType.Float).Value = theConcentration;
                    cmd.Parameters.Add("pMeasurementStatus", SqlDbType.Int).Value = measurementStatus;
                    cmd.Parameters.Add("pWaterValue", SqlDbType.Int).Value = (int)waterValue;
                    cmd.Parameters.Add("pOffset", SqlDbType.Int).Value = (int)offset;
                    // The curve-data flag is true only when theSamples is non-null and has at
                    // least one element. An empty array stores false, and no points are written
                    // for it because the loops below do not run.
                    cmd.Parameters.Add("pBit", SqlDbType.Bit).Value = theSamples != null && theSamples.Length > 0 ? true : false;
                    if (vialID != null)
                        cmd.Parameters.Add("pVialId", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = vialID;
                    else
                        cmd.Parameters.Add("pVialId", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = DBNull.Value;
                    cmd.Parameters.Add("pInjectionTime", SqlDbType.DateTime).Value = injectionTime;
                    cmd.Parameters.Add("pA", SqlDbType.Float).Value = A;
                    cmd.Parameters.Add("pB", SqlDbType.Float).Value = B;
                    cmd.Parameters.Add("pC", SqlDbType.Float).Value = C;
                    cmd.Parameters.Add("pD", SqlDbType.Float).Value = D;
                    try
                    {
                        cmd.Prepare();
                        cmd.ExecuteNonQuery();

                        if (theSamples != null)
                        {
                            // @@IDENTITY gives the identity value last generated on this
                            // connection, which is the measurement just inserted. ExecuteScalar
                            // reads the first column of the first row, and the table holds at
                            // least the new row.
                            cmd.CommandText = String.Format("SELECT @@IDENTITY FROM {0}", TABLENAME_MDMeasurement);
                            int lastAddedID = int.Parse(cmd.ExecuteScalar().ToString());

                            cmd.Parameters.Clear();
                            // Each point row carries the new measurement ID as a fixed parameter.
                            // Only the time and value parameters change per row.
                            cmd.CommandText = ConstructInsertInto(TABLENAME_MDMeasurementPoint,
                                                                                MDMeasurementPoint_MDMeasurementID,
                                                                                "TimeInMs",
                                                                                "SampleValue");
                            cmd.Parameters.Add("pMDMeasurement", SqlDbType.Int).Value = lastAddedID;
                            SqlCeParameter pTime = cmd.Parameters.Add("pTime", SqlDbType.Int);
                            SqlCeParameter pValue = cmd.Parameters.Add("pValue", SqlDbType.Int);
                            cmd.Prepare();


                            // Long sample sets are reduced to one interpolated point per whole
                            // second. Shorter sets are stored sample by sample in the else branch.
                            if (theSamples.Length > NVARCHAR_DEFAULT_SIZE)
                            {
                                //-- Record the first sample value every 1000ms from the sample values up to 28500ms
                                int PointTime = 1000;        // Desired time of the recorded sample
                                int PointValue = 0; 			// Value of the recorded sample
                                double s = 1;                   // The interval between two samplings

                                // The first sample is always stored at time 0, whatever
                                // theTimes[0] holds.
                                pValue.Value = theSamples[0];         // First sample value
                                pTime.Value = 0;
                                cmd.ExecuteNonQuery();
                                for (int i = 1; i < theSamples.Length; i++)
                                {
                                    // A point is emitted when a sample time first reaches or
                                    // passes the target time, and each incoming sample emits at
                                    // most one point.
                                    if (theTimes[i] >= PointTime)
                                    {
                                        s = theTimes[i] - theTimes[i - 1];
                                        // Linear interpolation between samples i-1 and i at
                                        // PointTime. The samples are cast to double before
                                        // subtracting so that a falling curve gives a negative
                                        // slope instead of an unsigned wraparound. For example,
                                        // with times 900 and 1100 and samples 200 and 300: s =
                                        // 200, so (100/200)*(1000-900)+200 gives 250.
                                        PointValue = (int)Math.Round(((double)theSamples[i] - (double)theSamples[i - 1]) / s * (PointTime - theTimes[i - 1]) + theSamples[i - 1]);
                                        pValue.Value = PointValue;
                                        if (theTimes != null)
                                            pTime.Value = PointTime;
                                        cmd.ExecuteNonQuery();
                                        PointTime = PointTime + 1000;// every 1000ms
                                        // Targets run 1000, 2000 and so on up to 28000. The next
                                        // target, 29000, exceeds 28500 and ends the loop, so at
                                        // most 29 point rows are written including the one at time
                                        // 0.
                                        if (PointTime > 28500)    // 28500ms was decided to record and send in order to permit real time graph data collection
                                            break;
                                    }
                                }
                            }
                            else //No  runtime mediums
                            {
                                // Stores each raw sample with its own time. theTimes must be at
                                // least as long as theSamples.
                                for (int i = 0; i < theSamples.Length; i++)
                                {
                                    pValue.Value = (int)theSamples[i];
                                    pTime.Value = (int)theTimes[i];
                                    cmd.ExecuteNonQuery();
                                }
                            }

                        }

                        // The commit is reached only after the measurement and all of its points
                        // are inserted. Any exception skips it, reaches the catch below, rolls
                        // back and is rethrown.
                        sqlTran.Commit();
                    }
                    finally
                    {
                        cmd.Dispose();
                    }
                }
                catch
                {
                    sqlTran.Rollback();
                    throw;
                }
            }
            finally
            {
                CloseConnection();
            }
        }

        

        /// <summary>
        /// Records a test case without water value and offset. The zeros passed on are ignored
        /// because includeWaterEtc is false.
        /// </summary>
        public void AddProductionTestCaseAndValues(int productionTest, string minorTest, int batch, int number, double resultValue, bool success, double[] theValues)
        {
            DoAddProductionTestCaseAndValues(productionTest, minorTest, batch, number, resultValue, success, theValues, false, 0, 0);
        }
        /// <summary>
        /// Records a test case that also stores the water value and offset columns.
        /// </summary>
        public void AddProductionTestCaseAndValues(int productionTest, string minorTest, int batch, int number, double resultValue, bool success, double[] theValues, int waterValue, int offset)
        {
            DoAddProductionTestCaseAndValues(productionTest, minorTest, batch, number, resultValue, success, theValues, true, waterValue, offset);
        }

        /// <summary>
        /// Inserts one ProductionTestCase row and one Sample row per non-NaN value, all in one
        /// transaction. The row is linked through the identity read back after the case insert. Any
        /// exception rolls back both the case and its samples and is then rethrown.
        /// </summary>
        private void DoAddProductionTestCaseAndValues(int productionTest, string minorTest, int batch, int number, double resultValue, bool success, double[] theValues, bool includeWaterEtc, int waterValue, int offset)
        {
            OpenConnection();
            try
            {
                SqlCeTransaction sqlTran = mainConnection.BeginTransaction();
                try
                {
                    SqlCeCommand cmd = mainConnection.CreateCommand();
                    try
                    {
                        cmd.Transaction = sqlTran;
                        // includeWaterEtc chooses between two column lists, and the matching pair
                        // of extra parameters is added further down. Column order and parameter
                        // order match in both cases.
                        if (includeWaterEtc)
                        {
                            cmd.CommandText = ConstructInsertInto("ProductionTestCase",
                                                                            "ProductionTest",
                                                                            "MinorTest",
                                                                            ProductionTestCase_Batch,
                                                                            "Number",
                                                                            "Success",
                                                                            ProductionTestCase_ResultValue_nullable,
                                                                            "WaterValue",
                                                                            "Offset");
                        }
                        else
                        {
                            cmd.CommandText = ConstructInsertInto("ProductionTestCase",
                                                                            "ProductionTest",
                                                                            "MinorTest",
                                                                            ProductionTestCase_Batch,
                                                                            "Number",
                                                                            "Success",
                                                                            ProductionTestCase_ResultValue_nullable);
                        }

                        cmd.Parameters.Add("pProductionTest", SqlDbType.Int).Value = productionTest;
                        cmd.Parameters.Add("pMinorTest", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = minorTest;
                        cmd.Parameters.Add("pBatch", SqlDbType.Int).Value = batch;
                        cmd.Parameters.Add("pNumber", SqlDbType.Int).Value = number;
                        cmd.Parameters.Add("pSuccess", SqlDbType.Bit).Value = success;
                        cmd.Parameters.Add("pResultValue", SqlDbType.Float).Value = resultValue;
                        if (includeWaterEtc)
                        {
                            cmd.Parameters.Add("pWaterValue", SqlDbType.Int).Value = waterValue;
                            cmd.Parameters.Add("pOffset", SqlDbType.Int).Value = offset;
                        }
                        cmd.Prepare();
                        cmd.ExecuteNonQuery();
                        // Clears the case parameters before the identity query, so the sample
                        // insert starts with an empty parameter list.
                        cmd.Parameters.Clear();

                        cmd.CommandText = String.Format("SELECT @@IDENTITY FROM {0}", "ProductionTestCase");
                        int lastAddedID = int.Parse(cmd.ExecuteScalar().ToString());

                        cmd.CommandText = ConstructInsertInto(TABLENAME_Sample,
                                                                        "ProductionTestCase",
                                                                        "Number",
                                                                        "SampleValue");
                        cmd.Parameters.Add("pProductionTestCase", SqlDbType.Int).Value = lastAddedID;
                        SqlCeParameter pNumber = cmd.Parameters.Add("pNumber", SqlDbType.Int);
                        SqlCeParameter pValue = cmd.Parameters.Add("pValue", SqlDbType.Float);
                        cmd.Prepare();

                        for (int i = 0; i < theValues.Length; i++)
                        {
                            // NaN entries are skipped, but the array index is still used as the
                            // sample Number, so gaps remain. For {1.0, NaN, 3.0}, rows are written
                            // with Number 0 and 2.
                            if (double.IsNaN(theValues[i]) == false)
                            {
                                pNumber.Value = i;
                                pValue.Value = theValues[i];
                                cmd.ExecuteNonQuery();
                            }
                        }
                    }
                    finally
                    {
                        cmd.Dispose();
                    }
                    sqlTran.Commit();
                }
                catch
                {
                    sqlTran.Rollback();
                    throw;
                }
            }
            finally
            {
                CloseConnection();
            }
        }

        
        /// <summary>
        /// Returns one row per test case of the given production test. Each row has the major test
        /// name, minor test name, batch, number, success, post-analysis flag, result value, fail
        /// reason and comment, sorted by major name, minor name, batch and number. The joins match
        /// a case's MinorTest column to MinorTest.Name and a minor test's MajorTest column to
        /// MajorTest.Name. The command is not disposed here, the connection is not opened here, and
        /// the caller must close the reader.
        /// </summary>
        public IDataReader GetProductionTestCases(int productionTest)
        {
            SqlCeCommand cmd = mainConnection.CreateCommand();
            cmd.CommandText = String.Format("SELECT {1}.{9}, {2}.{11}, {0}.{3}, {0}.{4}, {0}.{5}, {0}.{12}, {0}.{6}, {0}.{13}, {0}.{14}  FROM {0} \tINNER JOIN \t({2} INNER JOIN {1} ON\t {2}.{10} = {1}.{9} ) ON   {2}.{11} = {0}.{7}  WHERE {0}.{8} = ? ORDER BY {1}.{9}, {2}.{11}, {0}.{3}, {0}.{4} ASC",
                                                        "ProductionTestCase",
                                                        "MajorTest",
                                                        "MinorTest",
                                                        ProductionTestCase_Batch,
                                                        "Number",
                                                        "Success",
                                                        ProductionTestCase_ResultValue_nullable,
                                                        "MinorTest",
                                                        "ProductionTest",
                                                        "Name",
                                                        "MajorTest",
                                                        "Name",
                                                        ProductionTestCase_PostAnalysisOK_nullable,
                                                        ProductionTestCase_FailReason_nullable,
                                                        ProductionTestCase_Comment_nullable);
            cmd.Parameters.Add("pProductionTest", SqlDbType.Int).Value = productionTest;
            cmd.Prepare();
            return cmd.ExecuteReader();
        }
        /// <summary>
        /// Returns every column of the joined Sample, ProductionTestCase and ProductionTest rows
        /// for the machine serial number, with one result row per stored sample. Test cases without
        /// samples are left out by the inner join. The caller owns the reader, and the connection
        /// must already be open.
        /// </summary>
        public IDataReader GetProductionTests(string machineSerialNo)
        {
            SqlCeCommand cmd = mainConnection.CreateCommand();
            cmd.CommandText = "SELECT * FROM Sample \tINNER JOIN \t(ProductionTestCase INNER JOIN ProductionTest ON   ProductionTest.ID = ProductionTestCase.ProductionTest) \tON ProductionTestCase.ID = Sample.ProductionTestCase WHERE ProductionTest.Machine = ?";
            cmd.Parameters.Add("pSerialNo", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = machineSerialNo;
            cmd.Prepare();
            return cmd.ExecuteReader();
        }

        #region IDatabaseAdminCe Members

        /// <summary>
        /// Delegates to the overload that takes a string, passing an empty string.
        /// </summary>
        public void InitiateCalibratorResponses()
        {
            InitiateCalibratorResponses("");
        }

        #endregion

        /// <summary>
        /// Creates the instance on the first call and returns the same object on every later call.
        /// </summary>
        public static RennodexDBAdmin GetUniqueInstance()
        {
            if (uniqueInstance == null)
            {
                uniqueInstance = new RennodexDBAdmin();
            }
            return uniqueInstance;
        }
    }
}
