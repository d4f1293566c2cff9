/*
 * Sets up the local SQL Server Compact database at startup and runs the retention deletes that
 * trim old clinical, calibration, rack and test data from it. InitiateDatabase runs backup
 * handling first. It then either builds a blank database with defaults or checks and updates the
 * existing one, and on any exception asks the user whether to fall back to a backup. The Delete
 * methods share mainConnection: most of them open it, run parameterized SQL built with
 * string.Format from table and column names, and close it in a finally block, returning the number
 * of rows affected. The capped variants first read candidate IDs, up to maxDeleteCount, and then
 * act on exactly those IDs through an IN list with one positional ? per ID. Some child rows, such
 * as points and references, are cleared by separate calls or earlier steps, so the order of calls
 * matters.
 */
namespace MILEDEX.DatabaseAdminCe
{
    using System;
    using System.Collections;
    using System.Data;
    using System.Data.Common;
    using System.Data.SqlServerCe;
    using System.IO;
    using System.Windows.Forms;
    using MILEDEX.Common;
    using MILEDEX.Database;
    using MILEDEX.RennodexDBUpdate;

    public partial class RennodexDBAdmin : IDatabaseAdminCe
    {
        #region Methods from IDatabaseAdminCe

        /// <summary>
        /// Returns true once the database file exists and has been created or maintained and
        /// updated without an exception. Any exception in that work shows the corrupt-database
        /// dialogs and returns false.
        /// </summary>
        public bool InitiateDatabase()
        {
            // Runs before the File.Exists check below, so that check sees the database file as it
            // is after this call.
            BackupOrRestoreDB();

            // One try covers creation, maintenance and the schema update, so a failure in any of
            // them reaches the same catch and the same dialogs.
            try
            {
                // && short-circuits, so a backup is copied only when the local database file is
                // missing. When the file is missing and no backup can be copied, a blank database
                // with the FORSCUS hardware defaults is created instead.
                if (!File.Exists(DATABASE_FULL_FILE_NAME) && !CopyBackupIfOneCanBeFound())	// Only copy if we don't already have a local database. 
                {
                    //	Database file is missing and no backup could be copied, try to create a new database file. 
                    CreateBlankDatabase(); // Create a new Database file. 

                    // Add FORSCUS HW Defaults to the new Database (AddDefaults seeds positions,
                    // rack holders and vials only for the versions it names).
                    RENNODEXHardwareVersion hwVersion = RENNODEXHardwareVersion.hwvFORSCUS;
                    // A newly created database always gets these defaults, whatever hardware
                    // it runs on.
                    this.AddDefaults(hwVersion);
                }
                else
                {
                    // Database needs to be checked, just to be sure. 
                    DatabaseMaintenance();


                    // DBUpdater works on mainConnection, so the connection has to be open before
                    // the call. The inner finally closes it even when the update throws, and the
                    // exception still reaches the outer catch.
                    this.OpenConnection();

                    try
                    {
                        //	Update database file with the new column - if needed. 
                        DBUpdater dbUpdater = new DBUpdater();
                        dbUpdater.UpdateRennodexDB(mainConnection);
                    }
                    finally
                    {
                        this.CloseConnection();
                    }
                }

                // Database exists on local storage media, set backup handling to UPDATE on next DBSynch call. 
                UpdateBackupDB(true);	

                // Only reached when no step above threw, which is the one path that reports
                // success.
                return true;
            }
            catch (Exception e)
            {
                // The raw exception text is shown first, before the user is asked about a backup.
                MessageBox.Show("Exception: " + e.ToString());
                UpdateBackupDB(false); // Database is not valid, do not backup
                // The backup at DB_BACKUP_FULL_FILENAME is checked first. The SD-card backup is
                // offered only when that file is absent, so at most one dialog offers a restore.
                if (File.Exists(DB_BACKUP_FULL_FILENAME))
                {
                    // Cancel, the third button, is the default, so only an explicit Yes records a
                    // restore request. No and Cancel leave backup handling as set above.
                    if (MessageBox.Show("The database seems to be corrupt." + "\n" +
                        "This can happen if the machine is not shut down properly." + "\n" +
                        "If you use the backup of the database you will loose all patient data," + "\n" +
                        "but will be able to use the machine." + "\n" + "\n" +
                        "Do you want to use the backup of the database?", "Corrupt Database", MessageBoxButtons.YesNoCancel, 
						MessageBoxIcon.Stop, MessageBoxDefaultButton.Button3) == DialogResult.Yes)
                    {
                        SetBackupHandlingRequest(DBBackupRequest.restore);
                    }
                }
                else if (File.Exists(DB_BACKUP_FULL_FILENAME_SDMEM))
                {
                    if (MessageBox.Show("The database seems to be corrupt." + "\n" +
                        "This can happen if the machine is not shut down properly." + "\n" +
                        "You seem to have a backup of the database on the SD-card. " + "\n" +
                        "If you use the backup of the database you will loose all patient data," + "\n" +
                        "but will be able to use the machine." + "\n" + "\n" +
                        "Do you want to use the backup of the database?", "Corrupt Database", MessageBoxButtons.YesNoCancel, 
                        MessageBoxIcon.Stop, MessageBoxDefaultButton.Button3) == DialogResult.Yes)
                    {
                        SetBackupHandlingRequest(DBBackupRequest.restore);
                    }
                }
                else		// No backup files has been found. 
                {
                    // Without either backup file there is nothing to restore, so only an OK dialog
                    // is shown.
                    MessageBox.Show("The database seems to be corrupt." + "\n" +
                        "This can happen if the machine is not shut down properly." + "\n" +
                        "The machine needs service." + "\n", "Corrupt Database", MessageBoxButtons.OK, 
                        MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);
                }			
				
                // False is returned whatever the user chose. A restore choice is only recorded as
                // a request through SetBackupHandlingRequest.
                return false; // Fatal error during database open
            }
        }
        #endregion    
    
        #region Admissions
        // Delete all Recording records that are referenced from no MDMeasurement and belong to no open Admission
        private int DeleteUnusedRecordings()
        {
            const string TABLENAME_Recording = "Recording";
            const string TABLENAME_Admission = "Admission";
            const string MDMeasurement_Recording = "Recording";
            const string MDMeasurement_Admission = "Admission";
            const string TABLEATTRIBUTE_ID = "ID";

            System.GC.Collect();

            // A Recording is kept if any MDMeasurement points to it, or if its Admission has a
            // NULL end date. For example, recording 5 with no measurements whose admission 3 has
            // an end date is deleted, but it is kept if admission 3 is still open. A recording
            // whose Admission matches no row also passes the second NOT EXISTS.
            string commandString = string.Format(
                "DELETE {0} WHERE (NOT Exists( SELECT * FROM {1} WHERE {1}.{2} = {0}.{3})) AND (NOT Exists( " +
                "(SELECT * FROM {5} WHERE ({5}.{6} = {0}.{4}) AND ({5}.{7} IS NULL))))",
                /*0*/ TABLENAME_Recording, /*1*/ TABLENAME_MDMeasurement, /*2*/ MDMeasurement_Recording, /*3*/ TABLEATTRIBUTE_ID,
                /*4*/ MDMeasurement_Admission, /*5*/ TABLENAME_Admission, /*6*/ TABLEATTRIBUTE_ID, /*7*/ Admission_AdmissionEndDate_nullable);


            // Uses mainConnection without opening it, so the caller must already have it open, as
            // DeleteUnusedAdmissions does.
            using(SqlCeCommand aCommand = mainConnection.CreateCommand())
            {
                aCommand.CommandText = commandString;
                aCommand.Prepare();
                // Returns the number of Recording rows deleted. DeleteUnusedAdmissions ignores
                // this count.
                return aCommand.ExecuteNonQuery();
            }

        }
        // Delete all Admissions that are not referenced from any Recording or Event
        public int DeleteUnusedAdmissions()
        {
            const string TABLENAME_Admissions = "Admission";
            const string TABLENAME_Recording = "Recording";
            const string Recording_Admission = "Admission";
            const string Events_Admission = "Admission";
            const string TABLEATTRIBUTE_ID = "ID";

            // The connection opened here is shared by DeleteUnusedRecordings and the admission
            // delete, and is closed once in the finally.
            OpenConnection();
            try
            {
                // Recordings are removed first, so an ended admission whose only references were
                // those unused recordings can be deleted by the statement below in the same call.
                DeleteUnusedRecordings();

                // Deletes all Admissions that have no references AND has been ended
                string commandString = string.Format(
                    "DELETE {0} WHERE (NOT Exists( SELECT * FROM {1} WHERE {1}.{2} = {0}.{3})) AND (NOT Exists( SELECT * FROM {4} WHERE {4}.{5} = {0}.{3})) AND (({0}.{6}) IS NOT NULL)",
                    /*0*/ TABLENAME_Admissions, /*1*/ TABLENAME_Events, /*2*/ Events_Admission, /*3*/ TABLEATTRIBUTE_ID, 
                    /*4*/ TABLENAME_Recording, /*5*/ Recording_Admission, /*6*/ Admission_AdmissionEndDate_nullable);


                System.GC.Collect();
                // The value returned counts only deleted Admission rows, not the recordings
                // removed above. For example, ended admission 7 whose last recording was just
                // removed and which has no events is deleted, while an admission with a NULL end
                // date is never deleted here.
                using(SqlCeCommand aCommand = mainConnection.CreateCommand())
                {
                    aCommand.CommandText = commandString;
                    aCommand.Prepare();
                    return aCommand.ExecuteNonQuery();
                }
            }
            finally
            {
                CloseConnection();
            }

        }
        /// <summary>
        /// Issues DELETE with no WHERE clause, so every row of Patient is removed. The return value
        /// is that row count.
        /// </summary>
        public int DeleteAllPatientData()
        {
            const string TABLENAME_Patient = "Patient";

            OpenConnection();
            try
            {
                System.GC.Collect();
                using(SqlCeCommand aCommand = mainConnection.CreateCommand())
                {
                    aCommand.CommandText = string.Format(
                        "DELETE {0} ", TABLENAME_Patient);
                    aCommand.Prepare();
                    return aCommand.ExecuteNonQuery();
                }
            }
            finally
            {
                CloseConnection();
            }
        }
        /// <summary>
        /// Removes each Patient whose Patient_PatientID value matches no Admission.Patient. Running
        /// DeleteUnusedAdmissions first lets patients of just-deleted admissions qualify.
        /// </summary>
        public int DeleteUnusedPatients()
        {
            const string TABLENAME_Patient = "Patient";
            const string TABLENAME_Admissions = "Admission";
            const string Admissions_PatientID = "Patient";

            OpenConnection();
            try
            {
                System.GC.Collect();
                using(SqlCeCommand aCommand = mainConnection.CreateCommand())
                {
                    // The Patient side of the comparison uses the class member Patient_PatientID,
                    // while the Admission side uses the literal column name "Patient".
                    aCommand.CommandText = string.Format(
                        "DELETE {0} WHERE NOT Exists( SELECT * FROM {1} WHERE {1}.{2} = {0}.{3}) ",
                        TABLENAME_Patient, TABLENAME_Admissions, Admissions_PatientID, Patient_PatientID);
                    aCommand.Prepare();
                    return aCommand.ExecuteNonQuery();
                }
            }
            finally
            {
                CloseConnection();
            }
        }
        /// <summary>
        /// Shared delete-by-date helper for DeleteOldControlSamples and DeleteOldProductionTests.
        /// Table and column names are placed into the SQL text by string.Format, and only the date
        /// is a parameter, so callers pass fixed identifiers.
        /// </summary>
        private int DoDeleteOldies(string tableName, string dateColumnName, DateTime timeLimit)
        {
            OpenConnection();
            try
            {
                System.GC.Collect();
                using (SqlCeCommand aCommand = mainConnection.CreateCommand())
                {
                    // Uses a strict less-than, so a row dated exactly timeLimit is kept.
                    aCommand.CommandText = string.Format("DELETE {0} WHERE {1} < ?", tableName, dateColumnName);
                    aCommand.Parameters.Add("pDate", SqlDbType.DateTime).Value = timeLimit;
                    aCommand.Prepare();
                    return aCommand.ExecuteNonQuery();
                }
            }
            finally
            {
                CloseConnection();
            }
        }
        /// <summary>
        /// Deletes admissions whose AdmissionDate is before timeLimit, except the one whose ID
        /// equals activeAdmission. Unlike DeleteUnusedAdmissions, it checks neither the end date
        /// nor references from Recording or Events.
        /// </summary>
        public int DeleteOldAdmissions(DateTime timeLimit, int activeAdmission)
        {
            const string TABLENAME_Admission = "Admission";
            const string TABLEATTRIBUTE_ID = "ID";

            OpenConnection();
            try
            {
                using (SqlCeCommand aCommand = mainConnection.CreateCommand())
                {
                    aCommand.CommandText = string.Format("DELETE {0} WHERE ({1} < ?) AND ({2} <> ?)",
                        TABLENAME_Admission, Admission_AdmissionDate, TABLEATTRIBUTE_ID);

                    // Parameters are positional ?, so they must be added in the order they appear
                    // in the SQL: the date first, then the admission ID.
                    aCommand.Parameters.Add("pDate", SqlDbType.DateTime).Value = timeLimit;
                    aCommand.Parameters.Add("pAdm", SqlDbType.Int).Value = activeAdmission;
                    aCommand.Prepare();
                    return aCommand.ExecuteNonQuery();
                }
            }
            finally
            {
                CloseConnection();
            }
        }
        #endregion // Admissions

        #region MDMeasurements
        /// <summary>
        /// Deletes every MDMeasurement with InjectionTime before timeLimit in one statement. It
        /// sets no MDDataReduced flag and removes no curve points, unlike the capped overload and
        /// DeleteOldMDMeasurementPoints.
        /// </summary>
        public int DeleteOldMDMeasurements(DateTime timeLimit)
        {
            const string MDMeasurement_InjectionTime = "InjectionTime";

            OpenConnection();
            try
            {
                using (SqlCeCommand aCommand = mainConnection.CreateCommand())
                {
                    aCommand.CommandText = string.Format(
                        "DELETE {0} WHERE {1} < ?",
                        TABLENAME_MDMeasurement, 
						MDMeasurement_InjectionTime);

                    aCommand.Parameters.Add("pDate", SqlDbType.DateTime).Value = timeLimit;
                    aCommand.Prepare();
                    return aCommand.ExecuteNonQuery();
                }
            }
            finally
            {
                CloseConnection();
            }
        }
        /// <summary>
        /// Builds an IN list with aCount placeholders. For aCount 3 the loop adds "?, " twice and
        /// then "?)", giving "( ?, ?, ?)". For aCount 1, 0 or less the result is "( ?)", so callers
        /// check their lists are non-empty first.
        /// </summary>
        private string GetQuestionSet(int aCount)
        {
            string res = "( ";
        
            for (int index = 0; index < aCount - 1; index++)
            {
                res += "?, ";
            }

            res += "?)";

            return res;
        }
        /// <summary>
        /// Picks up to maxDeleteCount measurements older than timeLimit and finds the distinct
        /// recordings and then the admissions they belong to. It sets MDDataReduced on those
        /// admissions and then deletes exactly the picked measurement IDs. It returns the number of
        /// measurements deleted, or 0 when none were picked.
        /// </summary>
        public int DeleteOldMDMeasurements(DateTime timeLimit, int maxDeleteCount)
        {
            const string TABLENAME_Recording = "Recording";
            const string TABLENAME_Admission = "Admission";
            const string Recording_Admission = "Admission";
            const string MDMeasurement_Recording = "Recording";
            const string MDMeasurement_InjectionTime = "InjectionTime";
            const string TABLEATTRIBUTE_ID = "ID";

            OpenConnection();
            try
            {
                ArrayList toDelete = new ArrayList();

                System.GC.Collect();
                // This one variable is reused for four commands in turn, and each is disposed in
                // its own finally before the next is created.
                SqlCeCommand aCommand = mainConnection.CreateCommand();
                try
                {
                    aCommand.CommandText = string.Format(
                        "SELECT {1}, {2} FROM {0} WHERE {3} < ?",
                        TABLENAME_MDMeasurement, TABLEATTRIBUTE_ID, MDMeasurement_Recording,
						MDMeasurement_InjectionTime);

                    aCommand.Parameters.Add("pTime", SqlDbType.DateTime).Value = timeLimit;
                    aCommand.Prepare();

                    SqlCeDataReader aReader = aCommand.ExecuteReader();

                    try
                    {
                        // Stops at maxDeleteCount rows or at the end of the reader. A
                        // maxDeleteCount of 0 or less reads nothing, so the method returns 0. The
                        // SELECT has no ORDER BY, so which older rows make up a batch is not fixed
                        // by the query.
                        for (int index = 0; ((index < maxDeleteCount) && (aReader.Read())); index++)
                        {
                            // Get all ID-values.
                            int id = aReader.GetInt32(0);
                            int recording = aReader.GetInt32(1);
                            toDelete.Add(new PointToDelete(recording, id));
                        }
                    }
                    finally
                    {
                        aReader.Close();
                        aReader = null;
                    }
                }
                finally
                {
                    aCommand.Dispose();
                    aCommand = null;
                }

                // Returning here skips the admission update and the delete, and the outer finally
                // still closes the connection.
                if (toDelete.Count == 0)
                {
                    return 0;
                }

                // Find the set of unique Recordings 
                ArrayList aRecordingsUnique = new ArrayList();
                // Keeps the first PointToDelete seen for each recording. Only its Recording value
                // is used afterwards. For example, points (recording 4, ID 10), (4, 11) and (9,
                // 12) leave two entries, for recordings 4 and 9.
                foreach (PointToDelete aPoint in toDelete)
                {
                    bool isAlreadyAdded = false;
                    // Only add if the recording is not already present. 
                    foreach (object aFoundRecording in aRecordingsUnique)
                    {
                        if (((PointToDelete)aFoundRecording).Recording == aPoint.Recording)
                        {
                            isAlreadyAdded = true;
                            break;
                        }
                    }

                    if (!isAlreadyAdded)
                    {
                        aRecordingsUnique.Add(aPoint);
                    }
                }

                System.GC.Collect();

                // Find all Admission references in the delete set
                aCommand = mainConnection.CreateCommand();

                ArrayList admissionNumbers = new ArrayList();
                
                try
                {
                    // Uses one placeholder per distinct recording, and the list is never empty
                    // here because toDelete had at least one entry.
                    aCommand.CommandText = string.Format(
                        "SELECT {1} FROM {0} WHERE {2} IN {3}",
                        TABLENAME_Recording, Recording_Admission, TABLEATTRIBUTE_ID,
						GetQuestionSet(aRecordingsUnique.Count));

                    foreach(PointToDelete aRecording in aRecordingsUnique)
                    {
                        // Parameters are bound in the same order as the ? placeholders. Because
                        // recordings were de-duplicated above, each generated name p<recording> is
                        // distinct.
                        aCommand.Parameters.Add(string.Format("p{0}", aRecording.Recording.ToString()), SqlDbType.Int).Value = aRecording.Recording;

                    }

                    aCommand.Prepare();

                    {
                        SqlCeDataReader aReader = aCommand.ExecuteReader();

                        try
                        {
                            while(aReader.Read())
                            {
                                // Get all admission values.
                                int admission = aReader.GetInt32(0);
                                // ArrayList.Contains compares the boxed ints by value, so each
                                // admission is added once, even when many recordings share it.
                                if (!admissionNumbers.Contains(admission))
                                {
                                    admissionNumbers.Add(admission);
                                }
                            }
                        }
                        finally
                        {
                            aReader.Close();
                            aReader = null;
                        }

                    }

                }
                finally
                {
                    aCommand.Dispose();
                    aCommand = null;
                }
            
                // Skips the update when the selected recordings returned no admission rows. The
                // measurements below are deleted either way.
                if (admissionNumbers.Count > 0) // Am I referenced in any Admission?
                {
                    // Set the MDDataReduced flag for all referenced admissions.
                    System.GC.Collect();

                    aCommand = mainConnection.CreateCommand();
                    try
                    {
                        aCommand.CommandText = string.Format(
                            "UPDATE {0} SET {1} = ? WHERE {2} in {3}",
                            TABLENAME_Admission, Admission_MDDataReduced_nullable, TABLEATTRIBUTE_ID, GetQuestionSet(admissionNumbers.Count));

                        // This parameter is added before the ID list because its ? comes before
                        // the IN list in the SQL text.
                        aCommand.Parameters.Add("pNewValue", SqlDbType.Bit).Value = true;
                        foreach(int index in admissionNumbers)
                        {
                            aCommand.Parameters.Add(string.Format("p{0}", index.ToString()), SqlDbType.Int).Value = index;
                        }

                        aCommand.Prepare();
                        aCommand.ExecuteNonQuery();
                    }
                    finally
                    {
                        aCommand.Dispose();
                        aCommand = null;
                    }
                }

                System.GC.Collect();

                // Delete all MDMeasurements from the set.
                aCommand = mainConnection.CreateCommand();
                try
                {
                    // Deletes only the IDs read into toDelete, not every measurement older than
                    // timeLimit. Any remaining older rows are left for a later call.
                    aCommand.CommandText = string.Format(
                        "DELETE {0} WHERE {1} in {2}",
                        TABLENAME_MDMeasurement, TABLEATTRIBUTE_ID, GetQuestionSet(toDelete.Count));
                    foreach(PointToDelete aPoint in toDelete)
                    {
                        aCommand.Parameters.Add(string.Format("p{0}", aPoint.ID.ToString()), SqlDbType.Int).Value = aPoint.ID;
                    }

                    aCommand.Prepare();
                    return aCommand.ExecuteNonQuery();
                }
                finally
                {
                    aCommand.Dispose();
                    aCommand = null;
                }
            }
            finally
            {
                CloseConnection();
            }

        }
        /// <summary>
        /// The value returned is the number of MDMeasurementPoint rows deleted, not the number of
        /// measurements. It is 0 when no measurement was selected.
        /// </summary>
        public int DeleteOldMDMeasurementPoints(DateTime timeLimit, int maxDeleteCount)
        {
            // This method finds at most maxDeleteCount MDMeasurements that has ReadCurvePoints, and are 
            // older than timelimit and deletes the points of the curve.
            // Then the MDMeasurement is updated to have HasCurvePoints set to false
            const string MDMeasurement_InjectionTime = "InjectionTime";
            const string TABLEATTRIBUTE_ID = "ID";

            OpenConnection();
            try
            {
                ArrayList curvesToDeletePointsFor = new ArrayList();
                System.GC.Collect();

                int returnResult = 0;

                using (SqlCeCommand aCommand = mainConnection.CreateCommand())
                {
                    aCommand.CommandText = string.Format(
                        "SELECT {1} FROM {0} WHERE  ({2} < ?) AND ({3} = ?) ",
                        TABLENAME_MDMeasurement, TABLEATTRIBUTE_ID, MDMeasurement_InjectionTime,
						MDMeasurement_HasCurveData);

                    aCommand.Parameters.Add("pDate", SqlDbType.DateTime).Value = timeLimit;
                    aCommand.Parameters.Add("pFlag", SqlDbType.Bit).Value = true;
                    aCommand.Prepare();

                    SqlCeDataReader aReader = aCommand.ExecuteReader();

                    // Same cap as elsewhere: reading stops after maxDeleteCount IDs or at the end
                    // of the rows, in an order the query does not fix.
                    for (int index = 0; ((index < maxDeleteCount) && (aReader.Read())); index++)
                    {
                        // Get all ID-values.
                        int id = aReader.GetInt32(0);
                        curvesToDeletePointsFor.Add(id);
                    }

                }
            
                // Both the point delete and the flag reset use the same placeholder list and the
                // same IDs, so they act on the same measurements.
                if (curvesToDeletePointsFor.Count > 0) // Am I referenced on this delete list?
                {
                    // Builds the same "( ?, ?, ?)" pattern as GetQuestionSet, one ? per selected
                    // ID.
                    string aSet = "( ";
                    for (int index = 0; index < curvesToDeletePointsFor.Count - 1; index++)
                    {
                        aSet += "?, ";
                    }
                    aSet += "?)";

                    // Delete the curve points of all MDMeasurements that have been selected
                    // for point removal.
                    System.GC.Collect();
                    SqlCeCommand aCommand = mainConnection.CreateCommand();
                    try
                    {
                        aCommand.CommandText = string.Format(
                            "DELETE {0} WHERE {1} IN {2} ",
                            TABLENAME_MDMeasurementPoint, MDMeasurementPoint_MDMeasurementID, aSet);

                        foreach(int index in curvesToDeletePointsFor)
                        {
                            aCommand.Parameters.Add(string.Format("p{0}", index.ToString()), SqlDbType.Int).Value = index;
                        }

                        aCommand.Prepare();
                        // Only this count is returned. The row count of the flag update below is
                        // discarded.
                        returnResult = aCommand.ExecuteNonQuery();
                    }
                    finally
                    {
                        aCommand.Dispose();
                        aCommand = null;
                    }

                    System.GC.Collect();

                    aCommand = mainConnection.CreateCommand();
                    try
                    {
                        aCommand.CommandText = string.Format(
                            "UPDATE {0} SET {1} = ? WHERE {2} IN {3} ",
                            TABLENAME_MDMeasurement, MDMeasurement_HasCurveData, TABLEATTRIBUTE_ID, aSet);

                        // Added before the IDs because the SET value's ? comes first in the
                        // statement.
                        aCommand.Parameters.Add("pFlag", SqlDbType.Bit).Value = false;
                        foreach(int index in curvesToDeletePointsFor)
                        {
                            aCommand.Parameters.Add(string.Format("p{0}", index.ToString()), SqlDbType.Int).Value = index;
                        }

                        aCommand.Prepare();
                        aCommand.ExecuteNonQuery();
                    }
                    finally
                    {
                        aCommand.Dispose();
                        aCommand = null;
                    }
                }

                return returnResult;
            }
            finally
            {
                CloseConnection();
            }
        }
        /// <summary>
        /// Deletes the points of every measurement with InjectionTime before timeLimit, with no cap
        /// and whatever the HasCurveData value. HasCurveData is not reset here.
        /// </summary>
        public int DeleteOldMDMeasurementPoints(DateTime timeLimit)
        {
            const string MDMeasurement_InjectionTime = "InjectionTime";
            const string TABLEATTRIBUTE_ID = "ID";

            OpenConnection();
            try
            {
                System.GC.Collect();
                using (SqlCeCommand aCommand = mainConnection.CreateCommand())
                {
                    aCommand.CommandText = string.Format(
                        "DELETE {0} WHERE {0}.{1} IN (SELECT {2}.{3} FROM {2} WHERE {2}.{4} < ?)",
                        TABLENAME_MDMeasurementPoint, MDMeasurementPoint_MDMeasurementID, TABLENAME_MDMeasurement, 
						TABLEATTRIBUTE_ID, MDMeasurement_InjectionTime);

                    aCommand.Parameters.Add("pDate", SqlDbType.DateTime).Value = timeLimit;
                    aCommand.Prepare();
                    return aCommand.ExecuteNonQuery();
                }
            }
            finally
            {
                CloseConnection();
            }
        }
        #endregion // MDMeasurements

        #region Events

        /// <summary>
        /// Selects events with EventTime before timeLimit that belong to an admission whose EndDate
        /// is not NULL. Because of the INNER JOIN, an event whose Admission matches no row is never
        /// selected. Up to maxDeleteCount of these events are deleted, and the method returns how
        /// many.
        /// </summary>
        public int DeleteEventsWithEmptyAdmission(DateTime timeLimit, int maxDeleteCount)
        {
            const string TABLENAME_Admissions = "Admission";
            const string Admissions_ID = "ID";
            const string Events_ID = "ID";
            const string Events_Admission = "Admission";
            const string Admissions_EndDate = "EndDate";

            OpenConnection();

            ArrayList toDelete = new ArrayList();

            using (SqlCeCommand aCommand = mainConnection.CreateCommand())
            {
                // For example, an event before timeLimit linked to an ended admission is picked,
                // while one linked to an admission with a NULL EndDate is not.
                aCommand.CommandText = string.Format(
                    "SELECT {1}.{2} FROM {0} INNER JOIN {1} ON {0}.{4} = {1}.{3} WHERE (({5} < ?)) AND (NOT ({0}.{6} IS NULL))",
                    TABLENAME_Admissions, TABLENAME_Events, Events_ID, Events_Admission, Admissions_ID, Events_EventTime,
                    Admissions_EndDate);

                aCommand.Parameters.Add("pDate", SqlDbType.DateTime).Value = timeLimit;
                aCommand.Prepare();

                SqlCeDataReader aReader = aCommand.ExecuteReader();

                for(int index = 0; ((index < maxDeleteCount) && (aReader.Read())); index++)
                {
                    // Get all ID-values.
                    int id = aReader.GetInt32(0);
                    toDelete.Add(id);
                }

            }

            try
            {
                // Returns 0 when nothing qualified, and the finally still closes the connection
                // opened above.
                if (toDelete.Count == 0)
                {
                    return 0; // Nothing
                }


                System.GC.Collect();
                using(SqlCeCommand aCommand = mainConnection.CreateCommand())
                {
                    aCommand.CommandText = string.Format(
                        "DELETE {0} WHERE {1} in {2}",
                        TABLENAME_Events, Events_ID, GetQuestionSet(toDelete.Count));

                    // Each event ID is bound in list order, matching the placeholders produced by
                    // GetQuestionSet for the same count.
                    foreach(int index in toDelete)
                    {
                        aCommand.Parameters.Add(string.Format("p{0}", index.ToString()), SqlDbType.Int).Value = index;
                    }

                    aCommand.Prepare();
                    return aCommand.ExecuteNonQuery();
                }
            }
            finally
            {
                CloseConnection();
            }
        }
        #endregion // Events

        #region ControlSamples
        public int DeleteOldControlSamplePoints(DateTime timeLimit, int maxDeleteCount)
        {
            // This method finds at most maxDeleteCount ControlSamples that are
            // older than timelimit and deletes the measured points associated with the ControlSample.
            // It does _not_ delete the ControlSample itself. DeleteOldControlSamples must be
            // used for this purpose, and it must then be done in a later delete session.
            const string TABLENAME_ControlSample = "ControlSample";
            const string ControlSamplePoint_ControlSample = "ControlSample";
            const string TABLEATTRIBUTE_ID = "ID";

            OpenConnection();
            try
            {
                ArrayList toDelete = new ArrayList();

                // Counts the samples selected during the scan, and is later overwritten with the
                // number of points deleted.
                int result = 0;

                System.GC.Collect();
                using (SqlCeCommand aCommand = mainConnection.CreateCommand())
                {
                    aCommand.CommandText = string.Format(
                        "SELECT {1} FROM {0} WHERE  ({2} < ?) ",
                        TABLENAME_ControlSample, TABLEATTRIBUTE_ID, ControlSample_ControlSampleTime);

                    aCommand.Parameters.Add("pDate", SqlDbType.DateTime).Value = timeLimit;
                    aCommand.Prepare();

                    SqlCeDataReader aReader = aCommand.ExecuteReader();

                    // The count query is prepared once and rerun for each candidate, with only the
                    // pID value changed between runs.
                    using(SqlCeCommand controlSampleCMD = mainConnection.CreateCommand())
                    {
                        controlSampleCMD.CommandText = string.Format(
                            "SELECT COUNT( * ) FROM {0} WHERE  ({1} = ?) ", TABLENAME_ControlSamplePoint, ControlSamplePoint_ControlSample);

                        SqlCeParameter controlSampleIDParameter = controlSampleCMD.Parameters.Add("pID", SqlDbType.Int);
                        controlSampleCMD.Prepare();

                        // Samples with no stored points are skipped and do not count toward
                        // maxDeleteCount. For example, with a cap of 2 and samples A (0 points), B
                        // (5), C (3) and D (4), A is skipped, B and C are chosen, and the method
                        // returns 8.
                        while ((result < maxDeleteCount) && (aReader.Read()))
                        {
                            // Get all ID-values.
                            int id = aReader.GetInt32(0);
                            controlSampleIDParameter.Value = id;

                            // The COUNT(*) result from ExecuteScalar is unboxed as int. A count
                            // above zero marks the sample for point removal.
                            if ((int)controlSampleCMD.ExecuteScalar() > 0)
                            {
                                toDelete.Add(id);
                                ++result;
                            } // Control sample has points stored
                        }
                    }
                }
            
                if (toDelete.Count > 0)
                {
                    string aSet = "( ";
                    for (int index = 0; index < toDelete.Count - 1; index++)
                    {
                        aSet += "?, ";
                    }
                    aSet += "?)";

                    System.GC.Collect();
                    using (SqlCeCommand aCommand = mainConnection.CreateCommand())
                    {
                        aCommand.CommandText = string.Format(
                            "DELETE {0} WHERE {1} IN {2} ",
                            TABLENAME_ControlSamplePoint, ControlSamplePoint_ControlSample, aSet);

                        foreach(int index in toDelete)
                        {
                            aCommand.Parameters.Add(string.Format("p{0}", index.ToString()), SqlDbType.Int).Value = index;
                        }

                        aCommand.Prepare();
                        // Replaces the sample count with the number of ControlSamplePoint rows
                        // deleted, which is what the method returns.
                        result = aCommand.ExecuteNonQuery();
                    }
                }

                return result;
            }
            finally
            {
                CloseConnection();
            }

        }
        /// <summary>
        /// Removes ControlSample rows with a sample time before timeLimit through DoDeleteOldies.
        /// Their points are removed by DeleteOldControlSamplePoints.
        /// </summary>
        public int DeleteOldControlSamples(DateTime timeLimit)
        {
            const string TABLENAME_ControlSample = "ControlSample";

            return(DoDeleteOldies(TABLENAME_ControlSample, ControlSample_ControlSampleTime, timeLimit));
        }
        #endregion // ControlSamples
        #region ProductionTests

        /// <summary>
        /// Removes ProductionTest rows whose TestStart is before timeLimit, using the shared date
        /// helper.
        /// </summary>
        public int DeleteOldProductionTests(DateTime timeLimit)
        {
            const string TABLENAME_ProductionTest = "ProductionTest";

            return(DoDeleteOldies(TABLENAME_ProductionTest, ProductionTest_TestStart, timeLimit));
        }

        #endregion // ProductionTests

        #region Rack
        /// <summary>
        /// Deletes racks whose StartUsage is before timeLimit unless some RackHolder matches all
        /// three of rack type code, individual code and expire date. For example, a rack still in a
        /// holder is kept, but one whose expire date differs from the holder's is deleted.
        /// </summary>
        public int DeleteOldRacksStartUsage(DateTime timeLimit)
        {
            const string Rack_StartUsage = "StartUsage";
            const string Rack_RackType = "RackType";
            const string Rack_IndividualCode = "IndividualCode";
            const string Rack_ExpireDate = "ExpireDate";
            const string RackHolder_RackTypeCode = "RackTypeCode";
            const string RackHolder_IndividualCode = "RackIndividualCode";
            const string RackHolder_ExpireDate = "RackExpireDate";

            OpenConnection();
            try
            {
                using (SqlCeCommand aCommand = mainConnection.CreateCommand())
                {
                    aCommand.CommandText = string.Format(
                        "DELETE {0} WHERE ({1} < ?) AND (NOT EXISTS( SELECT * FROM {2} WHERE ({2}.{3} = {0}.{6}) AND ({2}.{4} = {0}.{7}) AND ({2}.{5} = {0}.{8})))",
                        TABLENAME_Rack, Rack_StartUsage, TABLENAME_RackHolder, RackHolder_RackTypeCode,
                        RackHolder_IndividualCode, RackHolder_ExpireDate, Rack_RackType,
                        Rack_IndividualCode, Rack_ExpireDate);

                    aCommand.Parameters.Add("pDate", SqlDbType.DateTime).Value = timeLimit;
                    aCommand.Prepare();
                    return aCommand.ExecuteNonQuery();
                }
            }
            finally
            {
                CloseConnection();
            }
        }
        #endregion // Rack

        #region CalibrationInjection and points

        /// <summary>
        /// Selects injections by the CalibrationTime of their Calibration, not by their own
        /// InjectionTime. Injection points are handled separately by
        /// DeleteOldCalibrationInjectionPoints.
        /// </summary>
        public int DeleteOldCalibrationInjections(DateTime timeLimit)
        {
            const string TABLENAME_CalibrationInjection = "CalibrationInjection";
            const string TABLEATTRIBUTE_CalibrationInjection_Calibration = "Calibration";
            const string TABLENAME_Calibration = "Calibration";
            const string TABLEATTRIBUTE_ID = "ID";

            OpenConnection();
            try
            {
                using (SqlCeCommand aCommand = mainConnection.CreateCommand())
                {
                    aCommand.CommandText = string.Format(
                        "DELETE {0} WHERE {0}.{1} IN (SELECT {2}.{3} FROM {2} WHERE {2}.{4} < ?) ",
                        TABLENAME_CalibrationInjection, TABLEATTRIBUTE_CalibrationInjection_Calibration, TABLENAME_Calibration,
						TABLEATTRIBUTE_ID, Calibration_CalibrationTime);

                    aCommand.Parameters.Add("pDate", SqlDbType.DateTime).Value = timeLimit;
                    aCommand.Prepare();
                    return aCommand.ExecuteNonQuery();
                }
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Clears MDMeasurement.Calibration and ControlSample.Calibration for calibrations older
        /// than timeLimit, then deletes those calibrations. It returns only the count of deleted
        /// calibrations.
        /// </summary>
        public int DeleteOldCalibrations(DateTime timeLimit)
        {
            const string TABLENAME_Calibration = "Calibration";
            const string TABLENAME_ControlSample = "ControlSample";
            const string Calibration_ID = "ID";	
            const string TABLEATTRIBUTE_MDMeasurement_Calibration = "Calibration";
            const string TABLEATTRIBUTE_ControlSample_Calibration = "Calibration";

			OpenConnection();
            try
            {
                using (SqlCeCommand aCommand = mainConnection.CreateCommand())
                {
                    // First clear reference from anywhere else
                    System.GC.Collect();
                    // The two UPDATEs must run before the DELETE: their subqueries find the
                    // calibrations about to be removed, and once those rows are gone the
                    // subqueries would match nothing.
                    aCommand.CommandText = string.Format(
                        "UPDATE {0} SET {1} = NULL " +
                        " WHERE {1} IN ( SELECT {2} FROM {3} WHERE {4} < ?) ",
                        TABLENAME_MDMeasurement, TABLEATTRIBUTE_MDMeasurement_Calibration, Calibration_ID, TABLENAME_Calibration, 
						Calibration_CalibrationTime);

                    aCommand.Parameters.Add("pDate", SqlDbType.DateTime).Value = timeLimit;
                    aCommand.Prepare();
                    aCommand.ExecuteNonQuery();

                    System.GC.Collect();
                    // The same command object is reused. The pDate parameter added for the first
                    // statement stays attached, so this statement and the DELETE bind the same
                    // timeLimit to their single ?.
                    aCommand.CommandText = string.Format(
                        "UPDATE {0} SET {1} = NULL " +
                        " WHERE {1} IN ( SELECT {2} FROM {3} WHERE {4} < ?) ",
                        TABLENAME_ControlSample, TABLEATTRIBUTE_ControlSample_Calibration, Calibration_ID, TABLENAME_Calibration,
						Calibration_CalibrationTime);

                    aCommand.Prepare();
                    aCommand.ExecuteNonQuery();

                    System.GC.Collect();
                    aCommand.CommandText = string.Format(
                        "DELETE {0} WHERE {1} < ?",
                        TABLENAME_Calibration,
						Calibration_CalibrationTime);

                    aCommand.Prepare();
                    return aCommand.ExecuteNonQuery();
                }
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Deletes the points of calibration injections whose own InjectionTime is before
        /// timeLimit, without regard to the age of their calibration.
        /// </summary>
        public int DeleteOldCalibrationInjectionPoints(DateTime timeLimit)
        {
            const string TABLENAME_CalibrationInjection = "CalibrationInjection";
            const string CalibrationInjection_ID = "ID";
            const string CalibrationInjectionPoint_CalibrationInjection = "CalibrationInjection";
            const string TABLEATTRIBUTE_CalibrationInjection_InjectionTime = "InjectionTime";

            OpenConnection();
            try
            {
                System.GC.Collect();
                using (SqlCeCommand aCommand = mainConnection.CreateCommand())
                {
                    aCommand.CommandText = string.Format(
                        "DELETE {0}" +
                        " WHERE {0}.{1} IN " +
                        "(SELECT {2}.{3} FROM {2} WHERE {2}.{4} < ?) ",
                        TABLENAME_CalibrationInjectionPoint, CalibrationInjectionPoint_CalibrationInjection, TABLENAME_CalibrationInjection, 
						CalibrationInjection_ID, TABLEATTRIBUTE_CalibrationInjection_InjectionTime);

                    aCommand.Parameters.Add("pDate", SqlDbType.DateTime).Value = timeLimit;
                    aCommand.Prepare();
                    return aCommand.ExecuteNonQuery();
                }
            }
            finally
            {
                CloseConnection();
            }
        }

        #endregion // CalibrationInjetion/Points
        #region Maintenance
        /// <summary>
        /// Deletes racks with ExpireDate before timeLimit unless some Calibration has a
        /// RackExpireDate equal to that ExpireDate.
        /// </summary>
        public int DeleteOldRacksExpireDate(DateTime timeLimit)
        {
            const string TABLENAME_Calibration = "Calibration";
            const string Rack_ExpireDate = "ExpireDate";
            const string Calibration_RackExpireDate = "RackExpireDate";

            OpenConnection();
            try
            {
                System.GC.Collect();
                using (SqlCeCommand aCommand = mainConnection.CreateCommand())
                {
                    // The subquery compares only dates, so one calibration with RackExpireDate T
                    // keeps every old rack whose ExpireDate is T. The unqualified {3} resolves to
                    // the Calibration column.
                    aCommand.CommandText = string.Format(
                        "DELETE {0} WHERE ({1} < ?) AND (NOT EXISTS (SELECT ID FROM {2} WHERE ({0}.{1} = {3})))",
                        TABLENAME_Rack, Rack_ExpireDate, TABLENAME_Calibration, Calibration_RackExpireDate);

                    aCommand.Parameters.Add("pDate", SqlDbType.DateTime).Value = timeLimit;
                    aCommand.Prepare();
                    return aCommand.ExecuteNonQuery();
                }
            }
            finally
            {
                CloseConnection();
            }
        }

        #endregion // Maintenance
    }
}
