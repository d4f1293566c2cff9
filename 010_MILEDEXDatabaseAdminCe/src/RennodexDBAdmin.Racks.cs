/*
 * Stores and updates rack data in a SQL Server Compact database. That covers the CREATE TABLE text
 * for the rack, rack holder, rack type, link and reagent composite tables, inserts and updates of
 * their rows, and updates to production test cases, synthesized solution volumes, reagent types
 * and control response limits. Most writing methods call OpenConnection, build one parameterised
 * command on the shared mainConnection, run it, then call CloseConnection in a finally block so
 * the connection is released even when the command throws. GetRack and UpdateReagentType skip that
 * pairing and rely on the caller having opened mainConnection. SQL text is assembled with
 * string.Format from column-name constants, and values travel through ? placeholders bound by
 * position, so the order of Parameters.Add calls must match the order of the question marks.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using MILEDEX.Database;

namespace MILEDEX.DatabaseAdminCe
{
    public partial class RennodexDBAdmin: IDatabaseAdminCe
    {
        /// <summary>
        /// Sets the post-analysis flag on the production test case rows matching production test,
        /// minor test and batch, and can also write a fail reason and a comment. A null or empty
        /// fail reason or comment leaves that column as it was rather than clearing it, because its
        /// clause is simply left out of the SET list.
        /// </summary>
        public void UpdateProductionTestCasePostAnalysis(int productionTest, string minorTest, int batch, bool postAnalysisSuccess, string failReason, string comment)
        {
            // The connection is opened before the command is created; the finally block below
            // closes it again even if Prepare or ExecuteNonQuery throws.
            OpenConnection();
            try
            {
                using (SqlCeCommand command = mainConnection.CreateCommand())
                {
                    // The SET list is built piece by piece. Each optional clause ends with ", "
                    // because the post-analysis assignment is always appended after it, so no
                    // dangling comma is left whichever options are present.
                    string commandText = string.Format(
                        "UPDATE {0} SET ",
                        TABLENAME_ProductionTestCase);
                    // The clause and its parameter are added together inside the same branch, so
                    // the parameter lands in the same position as its ? in the text.
                    if ((failReason != null) && (failReason.Length > 0))
                    {
                        commandText += string.Format(
                            "{0} = ?, ",
                            ProductionTestCase_FailReason_nullable);
                        command.Parameters.Add("pFailReason", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = failReason;
                    }
                    if ((comment != null) && (comment.Length > 0))
                    {
                        commandText += string.Format(
                            "{0} = ?, ",
                            ProductionTestCase_Comment_nullable);
                        command.Parameters.Add("pComment", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = comment;
                    }
                    // Worked example: failReason "Timeout" and an empty comment give "UPDATE <test
                    // case table> SET <fail reason> = ?, <post analysis> = ? WHERE ProductionTest
                    // = ? AND MinorTest = ? AND <batch> = ?", with five parameters bound in that
                    // order. ProductionTest and MinorTest are written as literal column names, not
                    // constants.
                    commandText += string.Format(
                        "{0} = ? WHERE {1} = ? AND {2} = ? AND {3} = ?",
                        ProductionTestCase_PostAnalysisOK_nullable,
                        "ProductionTest",
                        "MinorTest",
                        ProductionTestCase_Batch);
                    command.CommandText = commandText;
                    // Binding follows position, not parameter name, so these four must come after
                    // any optional parameters and stay in this order: post-analysis flag,
                    // production test, minor test, batch.
                    command.Parameters.Add("pPostAnalysis", SqlDbType.Bit).Value = postAnalysisSuccess;
                    command.Parameters.Add("pProductionTest", SqlDbType.Int).Value = productionTest;
                    command.Parameters.Add("pMinorTest", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = minorTest;
                    command.Parameters.Add("pBatch", SqlDbType.Int).Value = batch;
                    command.Prepare();
                    command.ExecuteNonQuery();
                }
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Builds only the CREATE TABLE text for racks; running it is left to the caller. All seven
        /// columns are NOT NULL, so every insert must supply all of them, as AddRack does. Other
        /// methods identify a rack by type, individual code and expire date together.
        /// </summary>
        private static string SQLCreateRack()
        {
            return string.Format("CREATE TABLE {0} (" +
                                            "\t{1} int NOT NULL, " + // RackType
                                            "\t{2} int NOT NULL, " + // IndividualCode
                                            "\t{3} datetime NOT NULL, " + // ExpireDate
                                            "\t{4} nvarchar (50) NOT NULL, " + // Machine
                                            "\t{5} datetime NOT NULL, " + // StartUsage
                                            "\t{6} bit NOT NULL," + // HasBeenMixed
                                            "\t{7} bit NOT NULL)", // HasBeenPierced
                                     TABLENAME_Rack,
                                     Rack_RackType,
                                     Rack_IndividualCode,
                                     Rack_ExpireDate,
                                     Rack_Machine,
                                     Rack_StartUsage,
                                     Rack_HasBeenMixed,
                                     Rack_HasBeenPierced
                                     );
        }

        /// <summary>
        /// Inserts one rack row with all seven columns. It does not look for an existing row
        /// itself; SaveRackStatus reads first and calls it only when the lookup finds nothing.
        /// </summary>
        public void AddRack(int rackType, int rackIndividualCode, DateTime expireDate, string machineSerialNo, DateTime startUsage, bool hasBeenMixed, bool hasBeenPierced)
        {
            OpenConnection();
            try
            {
                using (SqlCeCommand command = mainConnection.CreateCommand())
                {
                    command.CommandText = ConstructInsertInto(
                        TABLENAME_Rack,
                        Rack_RackType,
                        Rack_IndividualCode,
                        Rack_ExpireDate,
                        Rack_Machine,
                        Rack_StartUsage,
                        Rack_HasBeenMixed,
                        Rack_HasBeenPierced);

                    // Parameters are added in the same order as the columns passed to
                    // ConstructInsertInto above, because each value is matched to its column by
                    // position.
                    command.Parameters.Add("pRackType", SqlDbType.Int).Value = rackType;
                    command.Parameters.Add("pIndividualCode", SqlDbType.Int).Value = rackIndividualCode;
                    command.Parameters.Add("pExpireDate", SqlDbType.DateTime).Value = expireDate;
                    command.Parameters.Add("pMachine", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = machineSerialNo;
                    command.Parameters.Add("pStartUsage", SqlDbType.DateTime).Value = startUsage;
                    command.Parameters.Add("pHasBeenMixed", SqlDbType.Bit).Value = hasBeenMixed;
                    command.Parameters.Add("pHasBeenPierced", SqlDbType.Bit).Value = hasBeenPierced;

                    command.Prepare();
                    command.ExecuteNonQuery();
                }
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Returns a reader over the racks matching type, individual code and expire date. It does
        /// not call OpenConnection, so mainConnection must already be open when it is called. The
        /// caller owns the returned reader and must close and dispose it, as SaveRackStatus does.
        /// </summary>
        public IDataReader GetRack(int rackType, int rackIndividualCode, DateTime expireDate)
        {
            SqlCeCommand command = mainConnection.CreateCommand();

            command.CommandText = string.Format(
                "SELECT * FROM {0} WHERE {1} = ? AND {2} = ? AND {3} = ?",
                TABLENAME_Rack,
                Rack_RackType,
                Rack_IndividualCode,
                Rack_ExpireDate);

            // The three values follow the WHERE order: rack type, individual code, expire date.
            command.Parameters.Add("pRackType", SqlDbType.Int).Value = rackType;
            command.Parameters.Add("pIndividualCode", SqlDbType.Int).Value = rackIndividualCode;
            command.Parameters.Add("pExpireDate", SqlDbType.DateTime).Value = expireDate;

            command.Prepare();

            return command.ExecuteReader();
        

        }


        /// <summary>
        /// Inserts the rack if no row with this type, individual code and expire date exists, then
        /// always updates machine, start usage and both flags. Example: for type 3 and code 12 with
        /// no matching row, AddRack inserts it and the UPDATE then writes the same values again.
        /// For an existing rack, only the four non-key columns change.
        /// </summary>
        public void SaveRackStatus(int rackType, int individualCode, DateTime expireDate, string machine, DateTime startUsage,
                                   bool hasBeenMixed, bool hasBeenPierced)
        {
            OpenConnection();
            try
            {
                // GetRack runs on the connection opened just above, which it needs because it does
                // not open one itself.
                IDataReader rackData = GetRack(rackType, individualCode, expireDate);
                try
                {
                    // Read() returning false means no row carries this key, so the full rack is
                    // inserted; when a row is found nothing is inserted and the update alone
                    // applies the new state.
                    if (!rackData.Read())
                    {
                        AddRack(rackType, individualCode, expireDate, machine, startUsage, hasBeenMixed, hasBeenPierced);
                    }
                }
                finally
                {
                    // The reader is closed and disposed in finally, so it is released even if
                    // AddRack throws, and before the UPDATE below is run on the same connection.
                    rackData.Close();
                    rackData.Dispose();
                }

                // Key columns appear only in WHERE, so a rack's identity never changes here; only
                // machine, start usage and the mixed and pierced flags are rewritten.
                using (SqlCeCommand command = mainConnection.CreateCommand())
                {
                    command.CommandText = string.Format(
                        "UPDATE {0} SET {1} = ?, {2} = ?, {3} = ?, {4} = ?  WHERE {5} = ? AND {6} = ? AND {7} = ?",
                        TABLENAME_Rack,
                        Rack_Machine,
                        Rack_StartUsage,
                        Rack_HasBeenMixed,
                        Rack_HasBeenPierced,
                        Rack_RackType,
                        Rack_IndividualCode,
                        Rack_ExpireDate);
                    command.Parameters.Add("pMachine", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = machine;
                    command.Parameters.Add("pStartUsage", SqlDbType.DateTime).Value = startUsage;
                    // The parameter name plays no part in binding: this value fills the third ? in
                    // the SET list because it is the third parameter added.
                    command.Parameters.Add("pHasBeemMixed", SqlDbType.Bit).Value = hasBeenMixed;
                    command.Parameters.Add("pHasBeenPierced", SqlDbType.Bit).Value = hasBeenPierced;

                    command.Parameters.Add("pRackType", SqlDbType.Int).Value = rackType;
                    command.Parameters.Add("pIndividualCode", SqlDbType.Int).Value = individualCode;
                    command.Parameters.Add("pExpireDate", SqlDbType.DateTime).Value = expireDate;

                    command.Prepare();
                    command.ExecuteNonQuery();
                }
            }
            finally
            {
                CloseConnection();
            }
        }


        /// <summary>
        /// Sets the remaining volume of the synthesized solution row for one calibrator type on one
        /// rack, identified by rack type, individual code and expire date. The WHERE column names
        /// are literal strings. ExecuteNonQuery's row count is discarded, so a key that matches no
        /// row passes without any report.
        /// </summary>
        public void UpdateCalibratorRemainingVolume(int rackType, int rackIndividualCode, DateTime expireDate, string calibratorType, int newRemainingVolume)
        {
            OpenConnection();
            try
            {
                using (SqlCeCommand command = mainConnection.CreateCommand())
                {
                    command.CommandText =
                        string.Format(
                            "UPDATE {0} SET {1} = ? WHERE {2} = ? AND {3} = ? AND {4} = ? AND {5} = ?",
                            TABLENAME_SynthesizedSolution,
                            SynthesizedSolution_RemainingVolume,
                            "RackType",
                            "IndividualCode",
                            "ExpireDate",
                            "CalibratorType");

                    // The first parameter fills the SET placeholder, and the remaining four follow
                    // the WHERE order: rack type, individual code, expire date, calibrator type.
                    command.Parameters.Add("pRemaingVolume", SqlDbType.Int).Value = newRemainingVolume;
                    command.Parameters.Add("pRackType", SqlDbType.Int).Value = rackType;
                    command.Parameters.Add("pIndividualCode", SqlDbType.Int).Value = rackIndividualCode;
                    command.Parameters.Add("pExpireDate", SqlDbType.DateTime).Value = expireDate;
                    command.Parameters.Add("pCalibratorType", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = calibratorType;

                    command.Prepare();
                    command.ExecuteNonQuery();
                }
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Builds the CREATE TABLE text for rack holders. The three rack columns (type, individual
        /// code, expire date) are nullable, so a holder row can exist without a rack; NULL in all
        /// three is the empty state written by UpdateRackHolder(int). Motor settings and positions
        /// are NOT NULL with no DEFAULT, so inserts must supply them.
        /// </summary>
        private static string SQLCreateRackHolder()
        {
            return string.Format("CREATE TABLE {0} (" +
                                            "\t{1} int NOT NULL, " + // Code
                                            "\t{2} nvarchar (50) NOT NULL, " + // Machine
                                            "\t{3} int NOT NULL, " + // MotorCode
                                            "\t{4} int NULL, " + // RackTypeCode
                                            "\t{5} int NULL, " + // RackIndividualCode
                                            "\t{6} datetime NULL, " + // RackExpireDate
                                            "\t{7} bit NOT NULL, " + // Rack can be removed
                                            "\t{8} int NOT NULL, " + // Speed
                                            "\t{9} int NOT NULL, " + // Load Pos
                                            "\t{10} int NOT NULL, " + // Back Pos
                                            "\t{11} int NOT NULL " +  // Normal Pos
                                            ")",
                                     TABLENAME_RackHolder,
                                     RackHolder_Code,
                                     RackHolder_Machine,
                                     RackHolder_MotorCode,
                                     RackHolder_RackTypeCode_nullable,
                                     RackHolder_RackIndividualCode_nullable,
                                     RackHolder_RackExpireDate_nullable,
                                     RackHolder_RackCanBeRemoved,
                                     RackHolder_Speed,
                                     RackHolder_LoadPos,
                                     RackHolder_BackPos,
                                     RackHolder_NormalPos
                );
        }

        /// <summary>
        /// Inserts a holder with its machine, motor and position settings. The three rack columns
        /// are not listed in the insert and have no DEFAULT, so a new holder starts with NULL
        /// there, meaning no rack.
        /// </summary>
        public void AddRackHolder(int code, string machine, int motorCode, bool rackCanBeRemoved, int speed, int loadPos, int backPos, int normalPos)
        {
            OpenConnection();
            try
            {
                using (SqlCeCommand command = mainConnection.CreateCommand())
                {
                    command.CommandText = ConstructInsertInto(
                        TABLENAME_RackHolder, RackHolder_Code, RackHolder_Machine, RackHolder_MotorCode, RackHolder_RackCanBeRemoved, RackHolder_Speed, RackHolder_LoadPos, RackHolder_BackPos, RackHolder_NormalPos);

                    // The eight values follow the column order given to ConstructInsertInto: code,
                    // machine, motor code, removable flag, speed, load, back and normal positions.
                    command.Parameters.Add("pCode", SqlDbType.Int).Value = code;
                    command.Parameters.Add("pMachine", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = machine;
                    command.Parameters.Add("pMotorCode", SqlDbType.Int).Value = motorCode;
                    command.Parameters.Add("pRackCanBeRemoved", SqlDbType.Bit).Value = rackCanBeRemoved;
                    command.Parameters.Add("pRackSpeed", SqlDbType.Int).Value = speed;
                    command.Parameters.Add("pLoadPos", SqlDbType.Int).Value = loadPos;
                    command.Parameters.Add("pBackPos", SqlDbType.Int).Value = backPos;
                    command.Parameters.Add("pNormalPos", SqlDbType.Int).Value = normalPos;

                    command.Prepare();
                    command.ExecuteNonQuery();
                }
            }
            finally
            {
                CloseConnection();
            }
        }


        /// <summary>
        /// Writes rack type and individual code into the holder with this code and leaves the rack
        /// expire date column untouched. A holder that previously held another rack keeps that
        /// rack's expire date; the overload with a DateTime sets all three.
        /// </summary>
        public void UpdateRackHolder(int code, int rackTypeCode, int rackIndividualCode)
        {
            OpenConnection();
            try
            {
                using (SqlCeCommand command = mainConnection.CreateCommand())
                {
                    command.CommandText = string.Format(
                        "UPDATE {0} SET {1} = ?, {2} = ? WHERE {3} = ?",
                        TABLENAME_RackHolder, RackHolder_RackTypeCode_nullable, RackHolder_RackIndividualCode_nullable, RackHolder_Code);

                    // Values follow the text order: the two SET placeholders first, then the
                    // holder code for WHERE.
                    command.Parameters.Add("pRackTypeCode", SqlDbType.Int).Value = rackTypeCode;
                    command.Parameters.Add("pRackIndividualCode", SqlDbType.Int).Value = rackIndividualCode;
                    command.Parameters.Add("pCode", SqlDbType.Int).Value = code;

                    command.Prepare();
                    command.ExecuteNonQuery();
                }
            }
            finally
            {
                CloseConnection();
            }
        }


        /// <summary>
        /// Places a rack fully in a holder by setting all three rack columns. The WHERE matches on
        /// holder code alone, so every row with that code receives the same rack.
        /// </summary>
        public void UpdateRackHolder(int code, int rackTypeCode, int rackIndividualCode, DateTime rackExpireDate)
        {
            OpenConnection();
            try
            {
                using (SqlCeCommand command = mainConnection.CreateCommand())
                {
                    command.CommandText = string.Format(
                        "UPDATE {0} SET {1} = ?, {2} = ?, {3} = ? WHERE {4} = ?",
                        TABLENAME_RackHolder, RackHolder_RackTypeCode_nullable, RackHolder_RackIndividualCode_nullable, RackHolder_RackExpireDate_nullable, RackHolder_Code);

                    command.Parameters.Add("pRackTypeCode", SqlDbType.Int).Value = rackTypeCode;
                    command.Parameters.Add("pRackIndividualCode", SqlDbType.Int).Value = rackIndividualCode;
                    command.Parameters.Add("pRackExpireDate", SqlDbType.DateTime).Value = rackExpireDate;
                    command.Parameters.Add("pCode", SqlDbType.Int).Value = code;

                    command.Prepare();
                    command.ExecuteNonQuery();
                }
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Empties a holder by writing NULL into all three rack columns. The SQL text is the same
        /// as in the overload above; only the bound values differ.
        /// </summary>
        public void UpdateRackHolder(int codeOfRackHolderToClear)
        {
            OpenConnection();
            try
            {
                using (SqlCeCommand command = mainConnection.CreateCommand())
                {
                    command.CommandText = string.Format(
                        "UPDATE {0} SET {1} = ?, {2} = ?, {3} = ? WHERE {4} = ?",
                        TABLENAME_RackHolder, RackHolder_RackTypeCode_nullable, RackHolder_RackIndividualCode_nullable, RackHolder_RackExpireDate_nullable, RackHolder_Code);

                    // DBNull.Value, together with an explicit SqlDbType, sends SQL NULL, which the
                    // nullable rack columns of the holder table accept.
                    command.Parameters.Add("pRackTypeCode", SqlDbType.Int).Value = DBNull.Value;
                    command.Parameters.Add("pRackIndividualCode", SqlDbType.Int).Value = DBNull.Value;
                    command.Parameters.Add("pRackExpireDate", SqlDbType.DateTime).Value = DBNull.Value;
                    command.Parameters.Add("pCode", SqlDbType.Int).Value = codeOfRackHolderToClear;

                    command.Prepare();
                    command.ExecuteNonQuery();
                }
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Builds the CREATE TABLE text for rack types. Only the reference column may be NULL; the
        /// type code and the reusable and production flags are required on every insert.
        /// </summary>
        private static string SQLCreateRackType()
        {
            return string.Format("CREATE TABLE {0} (" +
                                            "\t{1} int NOT NULL, " + // Code
                                            "\t{2} nvarchar (50) NULL, " + // MILEDEXReference
                                            "\t{3} bit NOT NULL, " + // Reusable
                                            "\t{4} bit NOT NULL " +  // ProductionRack
                                            ")",
                                     TABLENAME_RackType,
                                     RackType_TypeCode,
                                     RackType_MILEDEXReference_nullable,
                                     RackType_Reusable,
                                     RackType_ProductionRack
                );
        }

        /// <summary>
        /// The argument order differs from the column order, so values are added as type code,
        /// reference, reusable, production rack to match the columns given to ConstructInsertInto.
        /// </summary>
        public void AddRackType(string miledexRef, bool productionRack, bool reusable, int typeCode)
        {
            OpenConnection();
            try
            {
                using (SqlCeCommand command = mainConnection.CreateCommand())
                {
                    command.CommandText = ConstructInsertInto(
                        TABLENAME_RackType, RackType_TypeCode, RackType_MILEDEXReference_nullable, RackType_Reusable, RackType_ProductionRack);

                    command.Parameters.Add("pTypeCode", SqlDbType.Int).Value = typeCode;
                    command.Parameters.Add("pMILEDEXReference", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = miledexRef;         
                    command.Parameters.Add("pReusable", SqlDbType.Bit).Value = reusable;
                    command.Parameters.Add("pProductionRack", SqlDbType.Bit).Value = productionRack;

                    command.Prepare();
                    command.ExecuteNonQuery();
                }
            }
            finally
            {
                CloseConnection();
            }
        }


        /// <summary>
        /// Builds the CREATE TABLE text that links a rack type to a calibrator type with its XYZ
        /// and pierce positions. Priority defaults to 100 only when an insert leaves it out. The
        /// literal column name "Priority" must stay the same as in AddRackTypeCalibratorTypeLnk.
        /// </summary>
        private static string SQLCreateRackTypeCalibratorTypeLnk()
        {
            return string.Format(
                "CREATE TABLE {0} (" +
                "\t{1} int NOT NULL, " + // RackType
                "\t{2} nvarchar (50) NOT NULL, " + // Calibrator type
                "\t{3} int NOT NULL, " + // XYZPosition
                "\t{4} int NOT NULL, " + // PierceXYZPosition
                "  {5} int DEFAULT 100 NOT NULL)", // Priority
                TABLENAME_RackTypeCalibratorTypeLnk,
                RackTypeCalibratorTypeLnk_RackType,
                RackTypeCalibratorTypeLnk_CalibratorType,
                RackTypeCalibratorTypeLnk_XYZPosition,
                RackTypeCalibratorTypeLnk_PierceXYZPosition,
                "Priority");
        }

        /// <summary>
        /// Inserts one link and always passes priority explicitly, so the table default of 100
        /// never applies to rows added here.
        /// </summary>
        public void AddRackTypeCalibratorTypeLnk(int rackType, string calibratorType, int xyzPosition, int pierceXyzPosition, int priority)
        {
            OpenConnection();
            try
            {
                using (SqlCeCommand command = mainConnection.CreateCommand())
                {
                    command.CommandText = ConstructInsertInto(
                        TABLENAME_RackTypeCalibratorTypeLnk, RackTypeCalibratorTypeLnk_RackType, RackTypeCalibratorTypeLnk_CalibratorType, 
                        RackTypeCalibratorTypeLnk_XYZPosition, RackTypeCalibratorTypeLnk_PierceXYZPosition, "Priority");

                    // Values follow the column order passed above, ending with priority.
                    command.Parameters.Add("pRackType", SqlDbType.Int).Value = rackType;
                    command.Parameters.Add("pCalibratorType", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = calibratorType;
                    command.Parameters.Add("pXYZPosition", SqlDbType.Int).Value = xyzPosition;
                    command.Parameters.Add("pPierceXYZPosition", SqlDbType.Int).Value = pierceXyzPosition;
                    command.Parameters.Add("pPriority", SqlDbType.Int).Value = priority;

                    command.Prepare();
                    command.ExecuteNonQuery();
                }
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Builds the CREATE TABLE text for a table with the same layout as the calibrator link
        /// table, but keyed by reagent composite type instead of calibrator type. It also has the
        /// literal "Priority" column defaulting to 100.
        /// </summary>
        private static string SQLCreateRackTypeReagentCompositeTypeLnk()
        {
            return string.Format(
                "CREATE TABLE {0} (" +
                "\t{1} int NOT NULL, " + // RackType
                "\t{2} nvarchar (50) NOT NULL, " + // Reagent Composite Type
                "\t{3} int NOT NULL, " + // XYZPosition
                "\t{4} int NOT NULL, " + // PierceXYZPosition
                "  {5} int DEFAULT 100 NOT NULL)", // Priority
                TABLENAME_RackTypeReagentCompositeTypeLnk,
                RackTypeReagentCompositeTypeLnk_RackType,
                RackTypeReagentCompositeTypeLnk_ReagentCompositeType,
                RackTypeReagentCompositeTypeLnk_XYZPosition,
                RackTypeReagentCompositeTypeLnk_PierceXYZPosition,
                "Priority");
        }

        /// <summary>
        /// Inserts one reagent composite link with an explicit priority; values are added in the
        /// same column order as the calibrator link insert.
        /// </summary>
        public void AddRackTypeReagentCompositeTypeLnk(int rackType, string reagentCompositeType, int xyzPosition, int pierceXyzPosition, int priority)
        {
            OpenConnection();
            try
            {
                using (SqlCeCommand command = mainConnection.CreateCommand())
                {
                    command.CommandText = ConstructInsertInto(
                        TABLENAME_RackTypeReagentCompositeTypeLnk, RackTypeReagentCompositeTypeLnk_RackType, RackTypeReagentCompositeTypeLnk_ReagentCompositeType,
                        RackTypeReagentCompositeTypeLnk_XYZPosition, RackTypeReagentCompositeTypeLnk_PierceXYZPosition, "Priority");

                    command.Parameters.Add("pRackType", SqlDbType.Int).Value = rackType;
                    command.Parameters.Add("pReagentCompositeType", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = reagentCompositeType;
                    command.Parameters.Add("pXYZPosition", SqlDbType.Int).Value = xyzPosition;
                    command.Parameters.Add("pPierceXYZPosition", SqlDbType.Int).Value = pierceXyzPosition;
                    command.Parameters.Add("pPriority", SqlDbType.Int).Value = priority;

                    command.Prepare();
                    command.ExecuteNonQuery();
                }
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Builds the CREATE TABLE text for reagent composites. Each row ties a composite type to
        /// one rack through its type, individual code and expire date, plus a remaining volume;
        /// every column is required.
        /// </summary>
        private static string SQLCreateReagentComposite()
        {
            return string.Format("CREATE TABLE {0} (" +
                                            "\t{1} nvarchar (50) NOT NULL, " + // Composite Type
                                            "\t{2} int NOT NULL, " + // RackType
                                            "\t{3} int NOT NULL, " + // RackIndividualCode
                                            "\t{4} datetime NOT NULL, " + // RackExpireDate
                                            "\t{5} int NOT NULL " + // Remaining Volume
                                            ")",
                                     TABLENAME_ReagentComposite,
                                     ReagentComposite_CompositeType,
                                     ReagentComposite_RackTypeCode,
                                     ReagentComposite_RackIndividualCode,
                                     ReagentComposite_RackExpireDate,
                                     ReagentComposite_RemainingVolume
                                     );
        }

        /// <summary>
        /// Inserts one reagent composite row; the five values follow the column order passed to
        /// ConstructInsertInto.
        /// </summary>
        public void AddReagentComposite(string compositeType, int rackTypeCode, int rackIndividualCode, DateTime rackExpireDate, int remainingVolume)
        {
            OpenConnection();
            try
            {
                using (SqlCeCommand command = mainConnection.CreateCommand())
                {
                    command.CommandText = ConstructInsertInto(
                        TABLENAME_ReagentComposite,
                        ReagentComposite_CompositeType,
                        ReagentComposite_RackTypeCode,
                        ReagentComposite_RackIndividualCode,
                        ReagentComposite_RackExpireDate,
                        ReagentComposite_RemainingVolume);

                    command.Parameters.Add("pCompositeType", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = compositeType;
                    command.Parameters.Add("pRackTypeCode", SqlDbType.Int).Value = rackTypeCode;
                    command.Parameters.Add("pRackIndividualCode", SqlDbType.Int).Value = rackIndividualCode;
                    command.Parameters.Add("pRackExpireDate", SqlDbType.DateTime).Value = rackExpireDate;
                    command.Parameters.Add("pRemainingVolume", SqlDbType.Int).Value = remainingVolume;

                    command.Prepare();
                    command.ExecuteNonQuery();
                }
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Sets the use-extreme-max flag for the reagent type with this name. It neither opens nor
        /// closes the connection, so mainConnection must be open before the call.
        /// </summary>
        public void UpdateReagentType(string reagentTypeName, bool useExtremeMax)
        {
            using (SqlCeCommand command = mainConnection.CreateCommand())
            {
                command.CommandText = string.Format("UPDATE {0} SET {1} = ? WHERE {2} = ?",
                    TABLENAME_ReagentType, ReagentType_UseExtremeMax, ReagentType_ReagentTypeName);
                command.Parameters.Add("pUseExtremeMax", SqlDbType.Bit).Value = useExtremeMax;
                command.Parameters.Add("pReagentTypeName", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = reagentTypeName;

                command.Prepare();
                command.ExecuteNonQuery();
            }
        }       

        /// <summary>
        /// Fixes the calibrator type to "AutoControlLow" and forwards to UpdateControlConstraint;
        /// the medium and elevated variants below differ only in that string.
        /// </summary>
        internal void UpdateLowControlConstraint(string reagentType, string linearityInterval, double responseLimitMax, double responseLimitMin )
        {
            UpdateControlConstraint(reagentType, linearityInterval, responseLimitMax, responseLimitMin, "AutoControlLow");
        }

        /// <summary>
        /// Same as the low variant, with calibrator type "AutoControlMedium".
        /// </summary>
        internal void UpdateMediumControlConstraint(string reagentType, string linearityInterval, double responseLimitMax, double responseLimitMin)
        {
            UpdateControlConstraint(reagentType, linearityInterval, responseLimitMax, responseLimitMin, "AutoControlMedium");
        }

        /// <summary>
        /// Same as the low variant, with calibrator type "AutoControlHigh".
        /// </summary>
        internal void UpdateElevatedControlConstraint(string reagentType, string linearityInterval, double responseLimitMax, double responseLimitMin)
        {
            UpdateControlConstraint(reagentType, linearityInterval, responseLimitMax, responseLimitMin, "AutoControlHigh");
        }

        /// <summary>
        /// Rewrites the max and min response limits of the constraint rows matching calibrator
        /// type, reagent type and linearity interval. Each call opens and closes the connection
        /// itself. It only updates, so rows must already exist for the limits to take effect.
        /// </summary>
        internal void UpdateControlConstraint(string reagentType, string linearityInterval, double responseLimitMax, double responseLimitMin, string AutocontrolType )
        {
            OpenConnection();
            try
            {
                using (SqlCeCommand command = mainConnection.CreateCommand())
                {
                    command.CommandText =
                        string.Format(
                            "UPDATE {0} SET {1} = ?, {2} = ? WHERE ({3} = ?) AND ({4} = ?) AND ({5} = ?)",
                            TABLENAME_CalibratorResponseConstraint,
                            CalibratorResponseConstraint_ResponseLimitMax,
                            CalibratorResponseConstraint_ResponseLimitMin,
                            CalibratorResponseConstraint_CalibratorType,
                            CalibratorResponseConstraint_ReagentType,
                            CalibratorResponseConstraint_LinearityInterval);

                    // SqlDbType.Float is an 8-byte floating type and matches the C# double values
                    // passed in.
                    command.Parameters.Add("pResponseLimitMax", SqlDbType.Float).Value = responseLimitMax;
                    command.Parameters.Add("pResponseLimitMin", SqlDbType.Float).Value = responseLimitMin;
                    // AutocontrolType is bound third even though it is the last argument, because
                    // the calibrator type column comes first in the WHERE clause.
                    command.Parameters.Add("pCalibratorType", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = AutocontrolType;
                    command.Parameters.Add("pReagentType", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = reagentType;
                    command.Parameters.Add("pLinearityInterval", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = linearityInterval;

                    command.Prepare();
                    command.ExecuteNonQuery();
                }
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Writes the low auto-control response limits from constants: glucose, lactate, pyruvate
        /// and glycerol for both the Normal and PreClinical intervals, glutamate and urea for
        /// Normal only, ten updates in all. Each update goes through UpdateControlConstraint, which
        /// opens and closes the connection once per call.
        /// </summary>
        public void UpdateLowControlsConstraints()
        {
            //low control glucose
            UpdateLowControlConstraint("GlucoseReagent", XYZPositionName_Normal, RESPONSE_LIMIT_MAX_AutoControl_Low_Glucose_Normal, RESPONSE_LIMIT_MIN_AutoControl_Low_Glucose_Normal);
            // The linearity interval argument comes from the XYZPositionName constants, and each
            // row is selected by reagent name plus interval.
            UpdateLowControlConstraint("GlucoseReagent", XYZPositionName_PreClinical, RESPONSE_LIMIT_MAX_AutoControl_Low_Glucose_PreClinical, RESPONSE_LIMIT_MIN_AutoControl_Low_Glucose_PreClinical);
            //low control Lactate
            UpdateLowControlConstraint("LactateReagent", XYZPositionName_Normal, RESPONSE_LIMIT_MAX_AutoControl_Low_Lactate_Normal, RESPONSE_LIMIT_MIN_AutoControl_Low_Lactate_Normal);
            UpdateLowControlConstraint("LactateReagent", XYZPositionName_PreClinical, RESPONSE_LIMIT_MAX_AutoControl_Low_Lactate_PreClinical, RESPONSE_LIMIT_MIN_AutoControl_Low_Lactate_PreClinical);
            //low control Pyruvate
            UpdateLowControlConstraint("PyruvateReagent", XYZPositionName_Normal, RESPONSE_LIMIT_MAX_AutoControl_Low_Pyruvate_Normal, RESPONSE_LIMIT_MIN_AutoControl_Low_Pyruvate_Normal);
            UpdateLowControlConstraint("PyruvateReagent", XYZPositionName_PreClinical, RESPONSE_LIMIT_MAX_AutoControl_Low_Pyruvate_PreClinical, RESPONSE_LIMIT_MIN_AutoControl_Low_Pyruvate_PreClinical);
            //low controll Glycerol
            UpdateLowControlConstraint("GlycerolReagent", XYZPositionName_Normal, RESPONSE_LIMIT_MAX_AutoControl_Low_Glycerol_Normal, RESPONSE_LIMIT_MIN_AutoControl_Low_Glycerol_Normal);
            UpdateLowControlConstraint("GlycerolReagent", XYZPositionName_PreClinical, RESPONSE_LIMIT_MAX_AutoControl_Low_Glycerol_PreClinical, RESPONSE_LIMIT_MIN_AutoControl_Low_Glycerol_PreClinical);
            //low control Glutamate
            UpdateLowControlConstraint("GlutamateReagent", XYZPositionName_Normal, RESPONSE_LIMIT_MAX_AutoControl_Low_Glutamate_Normal, RESPONSE_LIMIT_MIN_AutoControl_Low_Glutamate_Normal);
            //low control Urea
            UpdateLowControlConstraint("UreaReagent", XYZPositionName_Normal, RESPONSE_LIMIT_MAX_AutoControl_Low_Urea_Normal, RESPONSE_LIMIT_MIN_AutoControl_Low_Urea_Normal);
        }



    }
}
