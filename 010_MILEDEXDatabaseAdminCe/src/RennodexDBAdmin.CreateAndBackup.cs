/*
 * Supplies the top acceptance limit for a calibrator's response by nested lookup on calibrator
 * type, analyte and linearity interval, and prepares a calibrator for use by updating its
 * constraints and then its concentration. Builds a new SQL Server Compact database file, creates
 * its tables one by one, then runs the statements of an embedded script in order, showing any SQL
 * error in a dialog. Drives backup, restore and delete through a one-line request file:
 * SetBackupHandlingRequest writes the request and BackupOrRestoreDB reads it, acts on it and
 * clears it. UpdateBackupDB hands backup work to a background thread.
 */
using System;
using System.IO;
using System.Data.Common;
using System.Data.SqlServerCe;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

using MILEDEX.Database;
using MILEDEX.RennodexDBUpdate;
using MILEDEX.Common;
using System.Threading;

namespace MILEDEX.DatabaseAdminCe
{
    public partial class RennodexDBAdmin : IDatabaseAdminCe
    {
        /// <summary>
        /// Walks three nested switches and returns the first constant that matches all three keys.
        /// Glucose, Lactate, Pyruvate and Glycerol have Normal and PreClinical limits, while
        /// Glutamate and Urea have only Normal. Any other combination falls through to 1e+10,
        /// including an unknown or null key, since a null string matches no case. For example,
        /// ("AutoControlLow", "Urea", "PreClinical") enters the Urea case, fails the Normal test,
        /// breaks out twice and returns 1e+10.
        /// </summary>
        public double GetCalibratorResponseConstraintMax(string CalibratorType, string AnalyteCode, string LinearityInterval)
        {
            switch (CalibratorType)
            {
                case "AutoControlLow":
                    // PRODUCTION_TEST_MAJOR_Glucose and XYZPositionName_Normal serve as case
                    // labels, so they must be compile-time string constants; changing them to
                    // readonly fields would stop this from compiling.
                    switch (AnalyteCode)
                    {
                        case PRODUCTION_TEST_MAJOR_Glucose:
                            switch (LinearityInterval)
                            {
                                case XYZPositionName_Normal:
                                    return RESPONSE_LIMIT_MAX_AutoControl_Low_Glucose_Normal;
                                case "PreClinical":
                                    return RESPONSE_LIMIT_MAX_AutoControl_Low_Glucose_PreClinical;
                            }
                            // A Glucose key with an interval other than the two listed breaks here
                            // and ends at the fallback value, not at another analyte's limit.
                            break;

                        case "Lactate":
                            switch (LinearityInterval)
                            {
                                case XYZPositionName_Normal:
                                    return RESPONSE_LIMIT_MAX_AutoControl_Low_Lactate_Normal;
                                case "PreClinical":
                                    return RESPONSE_LIMIT_MAX_AutoControl_Low_Lactate_PreClinical;
                            }
                            break;

                        case "Pyruvate":
                            switch (LinearityInterval)
                            {
                                case XYZPositionName_Normal:
                                    return RESPONSE_LIMIT_MAX_AutoControl_Low_Pyruvate_Normal;
                                case "PreClinical":
                                    return RESPONSE_LIMIT_MAX_AutoControl_Low_Pyruvate_PreClinical;
                            }
                            break;

                        case "Glycerol":
                            switch (LinearityInterval)
                            {
                                case XYZPositionName_Normal:
                                    return RESPONSE_LIMIT_MAX_AutoControl_Low_Glycerol_Normal;
                                case "PreClinical":
                                    return RESPONSE_LIMIT_MAX_AutoControl_Low_Glycerol_PreClinical;
                            }
                            break;

                        case "Glutamate":
                            // An if stands in for a switch because Glutamate has only the Normal
                            // interval; PreClinical for Glutamate gets the fallback.
                            if (LinearityInterval == XYZPositionName_Normal)
                            {
                                return RESPONSE_LIMIT_MAX_AutoControl_Low_Glutamate_Normal;
                            }
                            break;

                        case "Urea":
                            // Urea, like Glutamate, has only a Normal limit for each control
                            // level.
                            if (LinearityInterval == XYZPositionName_Normal)
                            {
                                return RESPONSE_LIMIT_MAX_AutoControl_Low_Urea_Normal;
                            }
                            break;
                    }
                    break;

                // The Medium block has the same shape as the Low block, so adding an analyte means
                // adding it to all three levels to keep them matched.
                case "AutoControlMedium":
                    switch (AnalyteCode)
                    {
                        case PRODUCTION_TEST_MAJOR_Glucose:
                            switch (LinearityInterval)
                            {
                                case XYZPositionName_Normal:
                                    return RESPONSE_LIMIT_MAX_AutoControl_Medium_Glucose_Normal;
                                case "PreClinical":
                                    return RESPONSE_LIMIT_MAX_AutoControl_Medium_Glucose_PreClinical;
                            }
                            break;

                        case "Lactate":
                            switch (LinearityInterval)
                            {
                                case XYZPositionName_Normal:
                                    return RESPONSE_LIMIT_MAX_AutoControl_Medium_Lactate_Normal;
                                case "PreClinical":
                                    return RESPONSE_LIMIT_MAX_AutoControl_Medium_Lactate_PreClinical;
                            }
                            break;

                        case "Pyruvate":
                            switch (LinearityInterval)
                            {
                                case XYZPositionName_Normal:
                                    return RESPONSE_LIMIT_MAX_AutoControl_Medium_Pyruvate_Normal;
                                case "PreClinical":
                                    return RESPONSE_LIMIT_MAX_AutoControl_Medium_Pyruvate_PreClinical;
                            }
                            break;

                        case "Glycerol":
                            switch (LinearityInterval)
                            {
                                case XYZPositionName_Normal:
                                    return RESPONSE_LIMIT_MAX_AutoControl_Medium_Glycerol_Normal;
                                case "PreClinical":
                                    return RESPONSE_LIMIT_MAX_AutoControl_Medium_Glycerol_PreClinical;
                            }
                            break;

                        case "Glutamate":
                            if (LinearityInterval == XYZPositionName_Normal)
                            {
                                return RESPONSE_LIMIT_MAX_AutoControl_Medium_Glutamate_Normal;
                            }
                            break;

                        case "Urea":
                            if (LinearityInterval == XYZPositionName_Normal)
                            {
                                return RESPONSE_LIMIT_MAX_AutoControl_Medium_Urea_Normal;
                            }
                            break;
                    }
                    break;

                // Same layout again for the High control level; the three blocks differ only in
                // the constants they return.
                case "AutoControlHigh":
                    switch (AnalyteCode)
                    {
                        case PRODUCTION_TEST_MAJOR_Glucose:
                            switch (LinearityInterval)
                            {
                                case XYZPositionName_Normal:
                                    return RESPONSE_LIMIT_MAX_AutoControl_High_Glucose_Normal;
                                case "PreClinical":
                                    return RESPONSE_LIMIT_MAX_AutoControl_High_Glucose_PreClinical;
                            }
                            break;

                        case "Lactate":
                            switch (LinearityInterval)
                            {
                                case XYZPositionName_Normal:
                                    return RESPONSE_LIMIT_MAX_AutoControl_High_Lactate_Normal;
                                case "PreClinical":
                                    return RESPONSE_LIMIT_MAX_AutoControl_High_Lactate_PreClinical;
                            }
                            break;

                        case "Pyruvate":
                            switch (LinearityInterval)
                            {
                                case XYZPositionName_Normal:
                                    return RESPONSE_LIMIT_MAX_AutoControl_High_Pyruvate_Normal;
                                case "PreClinical":
                                    return RESPONSE_LIMIT_MAX_AutoControl_High_Pyruvate_PreClinical;
                            }
                            break;

                        case "Glycerol":
                            switch (LinearityInterval)
                            {
                                case XYZPositionName_Normal:
                                    return RESPONSE_LIMIT_MAX_AutoControl_High_Glycerol_Normal;
                                case "PreClinical":
                                    return RESPONSE_LIMIT_MAX_AutoControl_High_Glycerol_PreClinical;
                            }
                            break;

                        case "Glutamate":
                            if (LinearityInterval == XYZPositionName_Normal)
                            {
                                return RESPONSE_LIMIT_MAX_AutoControl_High_Glutamate_Normal;
                            }
                            break;

                        case "Urea":
                            if (LinearityInterval == XYZPositionName_Normal)
                            {
                                return RESPONSE_LIMIT_MAX_AutoControl_High_Urea_Normal;
                            }
                            break;
                    }
                    break;
            }
            // Reached by every unmatched combination, so callers get a very large maximum instead
            // of an exception.
            return 1e+10;
        }

        /// <summary>
        /// Updates the calibrator's constraints before its concentration, in that order. It returns
        /// true whenever both calls return; an exception from either one reaches the caller
        /// instead.
        /// </summary>
        public bool UseCalibrator(uint calibratorType)
        {
            UpdateCalibratorConstraints(calibratorType);
            UpdateCalibratorConcentration(calibratorType);
            return true;
        }

        /// <summary>
        /// Uses mainConnection, so the connection must already be open; CreateBlankDatabase opens
        /// it just before the call. One command object is reused for every statement and disposed
        /// in finally.
        /// </summary>
        void CreateTables()
        {
            SqlCeCommand command = mainConnection.CreateCommand();

            try
            {
                // Called once with an empty string and false before any SQL runs; each script
                // statement is later passed with true.
                SaveToSQLFile(string.Empty, false);
                // The tables are created before the resource script runs, so script statements
                // that refer to these tables find them in place.
                DoCreateTable(command, SQLCreateAdmission());
                DoCreateTable(command, SQLCreateAnalyte());
                DoCreateTable(command, SQLCreateBottlePosition());
                DoCreateTable(command, SQLCreateCalibration());
                DoCreateTable(command, SQLCreateCalibrationInjection());
                DoCreateTable(command, SQLCreateCalibrationInjectionPoint());
                DoCreateTable(command, SQLCreateCalibratorResponseConstraint());
                DoCreateTable(command, SQLCreateCalibratorType());
                DoCreateTable(command, SQLCreateCalibratorVariable());
                DoCreateTable(command, SQLCreateCatheterLocation());
                DoCreateTable(command, SQLCreateControlSample());
                DoCreateTable(command, SQLCreateControlSamplePoint());
                DoCreateTable(command, SQLCreateEvents());
                DoCreateTable(command, SQLCreateLinearityInterval());
                DoCreateTable(command, SQLCreateMachine());
                DoCreateTable(command, SQLCreateMajorTest());
                DoCreateTable(command, SQLCreateMDMeasurement());
                DoCreateTable(command, SQLCreateMDMeasurementPoint());
                DoCreateTable(command, SQLCreateMinorTest());
                DoCreateTable(command, SQLCreatePatient());
                DoCreateTable(command, SQLCreateProductionTest());
                DoCreateTable(command, SQLCreateProductionTestCase());
                DoCreateTable(command, SQLCreateServiceCompositeType());
                DoCreateTable(command, SQLCreateRack());
                DoCreateTable(command, SQLCreateRackHolder());
                DoCreateTable(command, SQLCreateRackType());
                DoCreateTable(command, SQLCreateRackTypeCalibratorTypeLnk());
                DoCreateTable(command, SQLCreateRackTypeReagentCompositeTypeLnk());
                DoCreateTable(command, SQLCreateReagentComposite());
                DoCreateTable(command, SQLCreateReagentCompositeType());
                DoCreateTable(command, SQLCreateReagentCompositeTypeLinData());
                DoCreateTable(command, SQLCreateReagentType());
                DoCreateTable(command, SQLCreateReagentTypeLinearityData());
                DoCreateTable(command, SQLCreateRecording());
                DoCreateTable(command, SQLCreateSample());
                DoCreateTable(command, SQLCreateSynthesizedSolution());
                DoCreateTable(command, SQLCreateUnit());
                DoCreateTable(command, SQLCreateVialLocation());
                DoCreateTable(command, SQLCreateXYZPosition());

                // The script is split, not run as one text, so that each command executes exactly
                // one statement.
                string data = LoadFromResource(DatabaseCreateScript);
                // Each match is a run of non-semicolon characters plus the semicolon that ends it.
                // "CREATE A;INSERT B;" gives "CREATE A;" and "INSERT B;". Text after the last
                // semicolon is never run, and a semicolon inside a quoted literal would cut that
                // statement in two.
                Regex regex = new Regex("[^;]*;");
                foreach (Match match in regex.Matches(data))
                {
                    if (match.Success)
                    {
                        SaveToSQLFile(match.Value, true);
                        // A match holds exactly one semicolon, at its end, so this removes only
                        // the terminator before the statement runs.
                        command.CommandText = Regex.Replace(match.Value, ";", "");
                        command.ExecuteNonQuery();
                    }
                }
            }
            catch (SqlCeException sqlEx)
            {
                // Only SqlCeException is caught here. Statements that ran before the failure stay
                // in the database, and the method returns normally, so CreateBlankDatabase goes on
                // to close the connection with no exception reaching its caller.
                SqlCeErrorCollection errCollecion = sqlEx.Errors;
                StringBuilder bld = new StringBuilder();
                Exception tempException = sqlEx.InnerException;

                // Any inner exception gets its own dialog, shown before the per-error dialogs.
                if (tempException != null)
                {
                    FormYesNo.InvokeShowDialog("Inner Exception: " + tempException.ToString());
                }

                foreach (SqlCeError err in errCollecion)
                {
                    // The HResult is printed in hexadecimal; NativeError is printed as the minor
                    // error number.
                    bld.Append("\n Error Code: " + err.HResult.ToString("X"));
                    bld.Append("\n Message   : " + err.Message);
                    bld.Append("\n Minor Err.: " + err.NativeError);
                    bld.Append("\n Source    : " + err.Source);

                    foreach (int numPar in err.NumericErrorParameters)
                    {
                        // Zero numeric parameters are skipped, so only parameters that carry a
                        // value are listed.
                        if (0 != numPar)
                        {
                            bld.Append("\n Num. Par. : " + numPar);
                        }
                    }

                    foreach (string errPar in err.ErrorParameters)
                    {
                        // Empty string parameters are skipped in the same way.
                        if (string.Empty != errPar)
                        {
                            bld.Append("\n Err. Par. : " + errPar);
                        }
                    }

                    // One dialog per error in the collection. Clearing the builder afterward keeps
                    // the next dialog from repeating earlier errors.
                    FormYesNo.InvokeShowDialog(bld.ToString());
                    bld.Remove(0, bld.Length);
                }
            }
            finally
            {
                command.Dispose();
            }
        }

        /// <summary>
        /// Deletes any existing file first because SqlCeEngine.CreateDatabase fails when the target
        /// file already exists. The connection is opened only for table creation and closed in
        /// finally, even if CreateTables throws.
        /// </summary>
        public void CreateBlankDatabase()
        {
            if (File.Exists(DATABASE_FULL_FILE_NAME))
            {
                File.Delete(DATABASE_FULL_FILE_NAME);
            }
            SqlCeEngine engine = new SqlCeEngine(DATABASE_CONNECTION_STRING);
            engine.CreateDatabase();
            OpenConnection();
            try
            {
                CreateTables();
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Delegates entirely to DBUpdater for the named file and returns its result.
        /// </summary>
        public bool UpdateDatabaseStructure(string dbFullFileName)
        {
            return (new DBUpdater().UpdateRennodexDB(dbFullFileName));
        }

        /// <summary>
        /// The file is opened with append set to false, so each call replaces the previous request.
        /// DBBackupRequest.none matches no case and writes nothing, which leaves the file empty.
        /// BackupOrRestoreDB then reads null from it and does nothing.
        /// </summary>
        private static void SetBackupHandlingRequest(DBBackupRequest nextAction)
        {
            StreamWriter stream = new StreamWriter(DB_BACKUP_HANDLING_PATH, false);

            try
            {
                switch (nextAction)
                {
                    case DBBackupRequest.backup:
                        stream.WriteLine(REQUEST_TO_BACKUP);
                        break;
                    case DBBackupRequest.restore:
                        stream.WriteLine(REQUEST_TO_RESTORE);
                        break;
                    case DBBackupRequest.delete:
                        stream.WriteLine(REQUEST_TO_DELETE);
                        break;
                }
            }
            finally
            {
                stream.Close();
            }
        }

        /// <summary>
        /// Only records the request; the copy happens when BackupOrRestoreDB later reads the file.
        /// </summary>
        public void AddRequestToBackupDB()
        {
            SetBackupHandlingRequest(DBBackupRequest.backup);
        }

        /// <summary>
        /// Prefers DB_BACKUP_FULL_FILENAME and uses the SD memory copy only when the first is
        /// absent. Both copies overwrite the live database file. Any exception is swallowed and
        /// false is returned, and the request is then left uncleared.
        /// </summary>
        private static bool CopyBackupIfOneCanBeFound()
        {
            try
            {
                if (File.Exists(DB_BACKUP_FULL_FILENAME))
                {
                    File.Copy(DB_BACKUP_FULL_FILENAME, DATABASE_FULL_FILE_NAME, true);
                    SetBackupHandlingRequest(DBBackupRequest.none);
                    return true;
                }
                if (File.Exists(DB_BACKUP_FULL_FILENAME_SDMEM))
                {
                    File.Copy(DB_BACKUP_FULL_FILENAME_SDMEM, DATABASE_FULL_FILE_NAME, true);
                    // After restoring from the SD memory copy, the restored file is also copied to
                    // the quarantine path, the same path a backup request writes to.
                    File.Copy(DATABASE_FULL_FILE_NAME, DB_BACKUP_FULL_FILENAME_quarantine, true);
                    SetBackupHandlingRequest(DBBackupRequest.none);
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }
        /// <summary>
        /// Reads only the first line of the request file. A missing file or any failed copy or
        /// delete is swallowed by the outer catch, so the method never throws.
        /// </summary>
        private static void BackupOrRestoreDB()
        {
            try
            {
                string request;
                StreamReader stream = new StreamReader(DB_BACKUP_HANDLING_PATH);
                try
                {
                    // The reader is closed before any file is copied or deleted, so the request
                    // file is free when SetBackupHandlingRequest rewrites it.
                    request = stream.ReadLine();
                }
                finally
                {
                    stream.Close();
                }
                switch (request)
                {
                    case REQUEST_TO_BACKUP:
                        // Copy the SDF file to the Quarantine folder.
                        File.Copy(DATABASE_FULL_FILE_NAME, DB_BACKUP_FULL_FILENAME_quarantine, true);
                        // The request is cleared only after the copy succeeds. If the copy throws,
                        // the backup request stays in the file and is acted on again on the next
                        // call.
                        SetBackupHandlingRequest(DBBackupRequest.none);
                        break;

                    case REQUEST_TO_RESTORE:
                        // The result is ignored here. When no backup exists,
                        // CopyBackupIfOneCanBeFound leaves the restore request in the file, so the
                        // restore is tried again on the next call.
                        CopyBackupIfOneCanBeFound();
                        break;

                    case REQUEST_TO_DELETE:
                        // The delete request is cleared after the file has been removed.
                        if (File.Exists(DATABASE_FULL_FILE_NAME))
                        {
                            File.Delete(DATABASE_FULL_FILE_NAME);
                        }
                        SetBackupHandlingRequest(DBBackupRequest.none);
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Starts the work on a new thread and returns at once without joining it; keepNewCopy is
        /// passed only to the DbFileProcessing constructor.
        /// </summary>
        private void UpdateBackupDB(bool keepNewCopy)
        {
            DbFileProcessing updater = new DbFileProcessing(keepNewCopy);
            Thread th = new Thread(updater.UpdateBackupDB);
            th.Start();
        }

    }
}
