namespace MILEDEX.DatabaseAdminCe
{
	using System;
	using System.Threading;
	using System.Data;
	using System.Data.SqlTypes;
	using System.Data.SqlServerCe;
	using MILEDEX.Common;
	using MILEDEX.OSAccess;
	using MILEDEX.Database;

	/// <summary>
	/// This class handles the database for rennoDex.
	/// </summary>
	public partial class RennodexDBAdmin : IDatabaseAdminCe
	{
		#region private methods

		/// <summary>
		/// Will close the DB connection after some minutes if no other callers has requested the DB connection.
		/// </summary>
		/// <param name="target"></param>
		private void DoDelayedClose(object target)
		{
			// Each queued worker bumps the counter and remembers the request time and count it
			// started with. A newer RequestDelayedClose changes the time, and its worker changes
			// the count, so only the newest worker survives the wait. Any open call also makes a
			// waiting worker quit.
			latestCloseRequestCount++;
			DateTime requestTime = this.latestCloseRequest;
			int localcloseRequestCount = this.latestCloseRequestCount;

			// Find out if the close should take over or dissapear
			for (int i = 0; i <= 5 * 60; i++)
			{
				// 301 passes of about one second each make the wait roughly five minutes. For
				// example, a close requested at 10:00:00 reaches the mutex near 10:05:01.
				Thread.Sleep(001); // no rush but still responsive

				// If no other close requests has come, or any open request force a shutdown, then go on. Otherwise quit!
				if ((requestTime != latestCloseRequest) || (latestCloseRequestCount != localcloseRequestCount) || openConnectionCalls > 0)
				{
					return;
				}

				Thread.Sleep(999); // sleep for one second
			}

            // Must lock all important variables in order to close.
            connectionMutex.WaitOne();

			// The state is checked again under the mutex because a caller may open between the
			// last check and the wait. The age test needs latestCloseRequest plus 300 s to have
			// passed. A request at 10:00:00 allows closing only after 10:05:00.
			try
			{
				// Close the DB if not already open or if no open requests.
				if (dbConnectionIsOpen && openConnectionCalls == 0 && latestCloseRequest.AddSeconds(5 * 60) < DateTime.Now)
				{
					// Close.
					mainConnection.Close();
					dbConnectionIsOpen = false;
				}
			}
			finally
			{
				connectionMutex.ReleaseMutex();
			}

			return;
		}

		/// <summary>
		/// Put away a delayed close request to the worker.
		/// </summary>
		private void RequestDelayedClose()
		{
			// Stamped before queuing so the worker can capture this request's time. A newer stamp
			// makes every older waiting worker return.
			latestCloseRequest = DateTime.Now;
			ThreadPool.QueueUserWorkItem(delegate(object state){DoDelayedClose(state);});
		}
		#endregion

		#region public DB control methods
		/// <summary>
		/// Static method that performa a maintanance job on the database.
		/// 1. A verification is performed
		/// 2. An attempt to repair is performed if a corruption is found
		/// 3. An attempt to shrink is performed of no corruption was found
		/// </summary>
		static void DatabaseMaintenance()
		{
			// Create the SDF engine
			using (SqlCeEngine edit = new SqlCeEngine(DATABASE_CONNECTION_STRING))
			{
				// Then perform a verification
				if (!edit.Verify())
				{
					// Add entry to log
                    LogMaster.AppendServiceLog("Database Corrupted. Repairing");

					// Perform a repair
					edit.Repair(null, RepairOption.RecoverCorruptedRows);
				}
				else
				{
					// shrink if ok
					edit.Shrink();
				}
            }
		}

		/// <summary>
		/// Open a new connection or re-open existing connection
		/// </summary>
		public void OpenConnection()
		{
			// Created on the first open, or after a total close, and reused by later calls.
			if (mainConnection == null)
			{
				// Instanciate
				mainConnection = new SqlCeConnection(DATABASE_CONNECTION_STRING);
			}

			// First wait if locked
			while(dbConnectionIsLocked)
			{
				// Polls every 100 ms without holding the mutex, until UnlockDatabase or
				// TotalCloseConnection(false) clears the flag.
				Thread.Sleep(100);
			}

			// The mutex is taken here and still held when this method returns; only the matching
			// CloseConnection releases it. Other threads block here until the holder closes. The
			// same thread can nest calls because a Mutex can be reacquired by its owner, needing
			// one release per acquire.
			connectionMutex.WaitOne();
			openConnectionCalls++;

			// We need to open if this is the only call (re-opening) or if the DB is closed
			if (openConnectionCalls == 1 && dbConnectionIsOpen == false)
			{
				try
				{
					mainConnection.Open();

					// Set only after Open succeeds, so a failed open leaves the connection counted
					// as closed.
					dbConnectionIsOpen = true;
				}
				catch (Exception)
				{
					// Callers call OpenConnection outside their try, so no CloseConnection follows
					// a failed open and the mutex must be released here. The open is only tried
					// when the count is 1, so resetting to 0 undoes exactly this call.
					connectionMutex.ReleaseMutex();
					openConnectionCalls = 0;
					throw;
				}
			}
		}

		/// <summary>
		/// Closes the connection. The DB will really be closed after a delay, in order to be able to ask if it
		/// is needed by other callers or not.
		/// </summary>
		public void CloseConnection()
		{
			// When someone closes then one request is removed
			try
			{
				// Runs with the mutex still held from OpenConnection, so the decrement and the
				// delayed-close request happen before any other thread can see the count.
				openConnectionCalls--;

				// If none is left then close the DB
				if (openConnectionCalls == 0)
				{
					// Close the connection after a while
					RequestDelayedClose();
				}

				connectionMutex.ReleaseMutex();
			}
			catch (Exception)
			{
				// Failures when releasing are ignored
			}
		}

		/// <summary>
		/// Close ALL connections and remove all calls. This is used when making a software upgrade,
		/// to ensure that noone is holding the DB connection when the software is upgrading.
		/// 
		/// This will also put a lock around the DB, so that it can't be reopened, unless someone
		/// calls unlock...
		/// 
		/// # of current open requests will be returned so that information can be shown / logged when something
		/// is prevening the DB from closing.
		/// </summary>
		public int TotalCloseConnection(bool lockIt)
		{
			// Lock the DB
			connectionMutex.WaitOne();

			// The lock flag is set first, so threads arriving during the shutdown wait in
			// OpenConnection's poll loop. Passing false closes everything and also unlocks.
			try
			{
				// Lock or unlock the DB as requested
				dbConnectionIsLocked = lockIt;

				// Count the remaining DB calls
				int openCallsCount = 0;

				// Each pass closes one outstanding open call. The returned count is how many there
				// were, e.g. 2 when two callers still held the connection.
				while (openConnectionCalls > 0)
				{
					// Count 1
					openCallsCount++;

					// And close 1
					CloseConnection();
				}
				// This awhile statement will also close down all DelayedClose requests.

				// Close the DB connecion
				mainConnection.Close();
				mainConnection.Dispose();
				mainConnection = null;

				// Cleared so the next OpenConnection opens again rather than treating the
				// connection as open.
				dbConnectionIsOpen = false;

				// Return # open calls
				return openCallsCount;
			}
			finally
			{
				// Let go of the DB
				connectionMutex.ReleaseMutex();
			}
		}

		/// <summary>
		/// Unlocks the database. Plain and simple.
		/// </summary>
		public void UnlockDatabase()
		{
			// Only clears the flag. The connection stays closed until the next OpenConnection
			// opens it.
			dbConnectionIsLocked = false;
		}
		#endregion

		#region Admission

		/// <summary>
		/// Create the table in the DB.
		/// </summary>
		/// <returns></returns>
		private static string SQLCreateAdmission()
		{
			// IDENTITY (0,1) numbers rows from 0, so 0 is a valid ID. UniqueID defaults to
			// NEWID(), but AddAdmission always supplies it. These column names must match those
			// used by the insert and the queries below.
			return string.Format("CREATE TABLE {0} " +
									"(" +
								    "{1} int IDENTITY (0,1) NOT NULL , " +
									"{2} nvarchar (50)  NOT NULL , " +
									"{3} nvarchar (50) NULL , " +
									"{4} datetime NOT NULL, " +
									"{5} nvarchar (50) NULL, " +
									"{6} uniqueidentifier NOT NULL DEFAULT NEWID(), " +
									"{7} nvarchar (50) NULL, " +
									"{8} datetime NULL, " +
									"{9} bit NULL " +
									")", "Admission",
										 "ID",
										 "Machine",
										 "Patient",
										 RennodexDBAdmin.Admission_AdmissionDate,
										 RennodexDBAdmin.Admission_AdmissionMachine_nullable,
										 RennodexDBAdmin.Admission_UniqueID,
										 RennodexDBAdmin.Admission_Note_nullable,
										 RennodexDBAdmin.Admission_AdmissionEndDate_nullable,
										 RennodexDBAdmin.Admission_MDDataReduced_nullable);
		}

		/// <summary>
		/// Add a entry to the table Admission
		/// </summary>
		public int AddAdmission(string machineSerialNo, string patientID, DateTime admissionTime, Guid uniqueID, string admissionMachineSerialNo)
		{
			OpenConnection();

			try
			{
                GC.Collect();

				// We're creating a transaction to be prepared for more queries within the same transasction
				SqlCeTransaction myTrans = mainConnection.BeginTransaction();

				try
				{
					SqlCeCommand command = mainConnection.CreateCommand();
					try
					{
						// Set the command transaction
						command.Transaction = myTrans;

						// Parameters are bound by position, so they must be added below in the
						// same order as the columns listed after the table name.
						command.CommandText = ConstructInsertInto(new string[] 
																	{
                                                                         "Admission",
																		 "Machine",
																		 "Patient",
																		 RennodexDBAdmin.Admission_AdmissionDate,
																		 RennodexDBAdmin.Admission_AdmissionMachine_nullable,
																		 RennodexDBAdmin.Admission_UniqueID,
																		 RennodexDBAdmin.Admission_MDDataReduced_nullable
																	});

						command.Parameters.Add("pMachine", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = machineSerialNo;
						// A null or empty patient ID is stored as NULL. GetAdmissions never finds
						// such rows, since "= ?" does not match NULL.
						if (patientID != null && patientID.Length > 0)
						{
							command.Parameters.Add("pPatient", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = patientID;
						}
						else
						{
							command.Parameters.Add("pPatient", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = DBNull.Value;
						}
						command.Parameters.Add("pAdmissionDate", (SqlDbType.DateTime)).Value = admissionTime;
						// A null or empty serial number is stored as NULL.
						if (admissionMachineSerialNo != null && !admissionMachineSerialNo.Equals(""))
						{
							command.Parameters.Add("pAdmissionMachine", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = admissionMachineSerialNo;
						}
						else
						{
							command.Parameters.Add("pAdmissionMachine", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = DBNull.Value;
						}
						command.Parameters.Add("pUniqueID", (SqlDbType.UniqueIdentifier)).Value = new System.Data.SqlTypes.SqlGuid(uniqueID);

						// Data is not reduced by default
						command.Parameters.Add("pMDDataReduced", (SqlDbType.Bit)).Value = false;

						command.Prepare();
						command.ExecuteNonQuery();

						// Get the identity for the record just added (in this transaction)
						command.CommandText = string.Format("SELECT @@IDENTITY FROM {0}", "Admission");

						// @@IDENTITY is the last identity value made on this connection. It is
						// read inside the same transaction, before the commit. Selecting it FROM
						// Admission yields that value once per row; ExecuteScalar takes the first,
						// and the table holds at least the row just inserted.
						command.Prepare();
						string result = command.ExecuteScalar().ToString();

						myTrans.Commit();

						return int.Parse(result);
					}
					finally
					{
						command.Dispose();
					}
				}
				catch
				{
					// Any failure in the insert or the identity read undoes the insert before the
					// exception goes on. The outer finally still balances the OpenConnection.
					myTrans.Rollback();
					throw;
				}
			}
			finally
			{
				CloseConnection();
			}
		}

		/// <summary>
		/// Overloaded to create the guid.
		/// </summary>
		/// <param name="machineSerialNo"></param>
		/// <param name="patientID"></param>
		/// <param name="admissionTime"></param>
		/// <param name="uniqueID"></param>
		/// <param name="admissionMachineSerialNo"></param>
		/// <returns></returns>
		public int AddAdmission(string machineSerialNo, string patientID, DateTime admissionTime, out Guid uniqueID, string admissionMachineSerialNo)
		{
			// Create the guid in a compacter way for SQT DB
			uniqueID = CompactGuid.CompactGuid.NewGuid();

			// The caller receives the generated Guid, the key later used by
			// UpdateAdmissionEndDate.
			return AddAdmission(machineSerialNo, patientID, admissionTime, uniqueID, admissionMachineSerialNo);
		}

		/// <summary>
		/// Returns all admission for a certain patient (from all machines at the moment)
		/// </summary>
		public IDataReader GetAdmissions(string patientID)
		{
			// Get a command for the admission
			SqlCeCommand command = mainConnection.CreateCommand();

			// There is no OpenConnection here. The caller must have opened the connection and keep
			// it open until the returned reader is finished, since the reader reads through
			// mainConnection.
			command.CommandText = string.Format("SELECT * FROM {0} WHERE {1} = ?", "Admission", "Patient");
			command.Parameters.Add("pPatient", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = patientID;

			command.Prepare();
			return command.ExecuteReader();
		}

		/// <summary>
		/// Update the end date column for the admission with the given UID
		/// </summary>
		public void UpdateAdmissionEndDate(Guid uniqueID, DateTime endDate)
		{
			OpenConnection();

			try
			{
				SqlCeCommand command = mainConnection.CreateCommand();
				try
				{
					// If no admission has this UniqueID, no row changes and no error is raised.
					command.CommandText = string.Format("UPDATE {0} SET {1} = ? WHERE {2} = ?", "Admission", RennodexDBAdmin.Admission_AdmissionEndDate_nullable, RennodexDBAdmin.Admission_UniqueID);

					command.Parameters.Add("pAdmissionDate", (SqlDbType.DateTime)).Value = endDate;
					command.Parameters.Add("pUniqueID", (SqlDbType.UniqueIdentifier)).Value = new System.Data.SqlTypes.SqlGuid(uniqueID);

					command.Prepare();
					command.ExecuteNonQuery();
				}
				finally
				{
					command.Dispose();
				}
			}
			finally
			{
				CloseConnection();
			}
		}

		/// <summary>
		/// Update all admission for which the endDate is still NULL
		/// </summary>
		public void UpdateAdmissionEndDateForNulls(DateTime endDate)
		{
			OpenConnection();

			try
			{
				SqlCeCommand command = mainConnection.CreateCommand();
				try
				{
					// {1} is used twice, so every admission whose end date is still NULL gets this
					// same end date.
					command.CommandText = string.Format("UPDATE {0} SET {1} = ? WHERE {1} IS NULL", "Admission", RennodexDBAdmin.Admission_AdmissionEndDate_nullable);

					command.Parameters.Add("pAdmissionDate", (SqlDbType.DateTime)).Value = endDate;

					command.Prepare();
					command.ExecuteNonQuery();
				}
				finally
				{
					command.Dispose();
				}
			}
			finally
			{
				CloseConnection();
			}
		}
		#endregion

		#region Analyte

		/// <summary>
		/// Create the table in the DB.
		/// </summary>
		/// <returns></returns>
		private static string SQLCreateAnalyte()
		{
			// AddAnalyte leaves AnalysisInjections unset, so it takes the default 1.
			return string.Format("CREATE TABLE {0} " +
									"(" +
									"{1} nvarchar (50)  NOT NULL , " +
									"{2} nvarchar (50)  NOT NULL , " +
									"{3} nvarchar (50)  NOT NULL , " +
									"{4} float NOT NULL, " +
									"{5} int DEFAULT 0 NOT NULL, " +
									"{6} int DEFAULT 1 NOT NULL " +
									")", "Analyte",
										 RennodexDBAdmin.Analyte_AnalyteName,
										 RennodexDBAdmin.Analyte_StorageUnit,
										 RennodexDBAdmin.Analyte_PresentationUnit,
										 RennodexDBAdmin.Analyte_MolarWeight,
										 "UsageFilter",
										 RennodexDBAdmin.Analyte_AnalysisInjections);
		}

		/// <summary>
		/// Add a entry to the table Analyte
		/// </summary>
		private void AddAnalyte(string analyteName, double molarWeight, string storageUnit, string presentationUnit, int usageFilter)
		{
			OpenConnection();

			try
			{
				SqlCeCommand command = mainConnection.CreateCommand();
				try
				{
					command.CommandText = ConstructInsertInto(new string[]
																	{
																		 "Analyte",
																		 RennodexDBAdmin.Analyte_AnalyteName,
																		 RennodexDBAdmin.Analyte_StorageUnit,
																		 RennodexDBAdmin.Analyte_PresentationUnit,
																		 RennodexDBAdmin.Analyte_MolarWeight,
																		 "UsageFilter"
																	});

					command.Parameters.Add("pAnalyteName", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = analyteName;
					command.Parameters.Add("pStorageUnit", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = storageUnit;
					command.Parameters.Add("pPresentationUnit", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = presentationUnit;
					command.Parameters.Add("pMolarWeight", (SqlDbType.Float)).Value = molarWeight;
					command.Parameters.Add("pUsageFilter", (SqlDbType.Int)).Value = usageFilter;

					command.Prepare();
					command.ExecuteNonQuery();
				}
				finally
				{
					command.Dispose();
				}
			}
			finally
			{
				CloseConnection();
			}
		}
		#endregion

		#region BottlePosition
		/// <summary>
		/// Create the table in the DB.
		/// </summary>
		/// <returns></returns>
		private static string SQLCreateBottlePosition()
		{
			// AddBottlePosition leaves StartUsage, CompositeType and CalibratorType NULL and
			// HasBeenPierced at its default 0.
			return string.Format("CREATE TABLE {0} (" +
									"\t{1} int NOT NULL, " +
									"\t{2} int NOT NULL, " +
                                    "\t{3} datetime NULL, " +
                                    "\t{4} nvarchar (50) NULL, " +
									"\t{5} nvarchar (50) NULL, " +
									"\t{6} int NOT NULL, " +
									"\t{7} bit NOT NULL, " +
									"\t{8} int NOT NULL, " +
									"\t{9} int NOT NULL, " +
									"\t{10} int NULL, " +
									"\t{11} bit DEFAULT 0 NOT NULL " +
									")",
									 "BottlePosition",
									 RennodexDBAdmin.BottlePosition_PositionNo,
									 "RackType",
                                     "StartUsage",
									 "CompositeType",
									 "CalibratorType",
									 "RemainingVolume",
									 RennodexDBAdmin.BottlePosition_BlockedByReagentSet,
									 "XYZPosition",
									 "PierceXYZPosition",
									 "Priority",
									 "HasBeenPierced");
		}

		/// <summary>
		/// Add a entry to the table BottlePosition
		/// </summary>
		/// <returns></returns>
		public void AddBottlePosition(int positionNo, int rackTypeCode,int remainingVolume, bool blockedByReagentSet, int xyzPosition, int piercePosition, int priority)
		{
			OpenConnection();

			try
			{
				SqlCeCommand command = mainConnection.CreateCommand();
				try
				{
					command.CommandText = ConstructInsertInto(new string[] {
						"BottlePosition",
						RennodexDBAdmin.BottlePosition_PositionNo,
						"RackType",
						"RemainingVolume",
						RennodexDBAdmin.BottlePosition_BlockedByReagentSet,
						"XYZPosition",
						"PierceXYZPosition",
						"Priority" });

					command.Parameters.Add("pPositionNo", (SqlDbType.Int)).Value = positionNo;
					command.Parameters.Add("pRackTypeCode", (SqlDbType.Int)).Value = rackTypeCode;
					command.Parameters.Add("pRemainingVolume", (SqlDbType.Int)).Value = remainingVolume;
					command.Parameters.Add("pBlockedByReagentSet", (SqlDbType.Bit)).Value = blockedByReagentSet;
					command.Parameters.Add("pXYZPosition", (SqlDbType.Int)).Value = xyzPosition;
					command.Parameters.Add("pPiercePosition", (SqlDbType.Int)).Value = piercePosition;
					command.Parameters.Add("pPriority", (SqlDbType.Int)).Value = priority;

					command.Prepare();
					command.ExecuteNonQuery();
				}
				finally
				{
					command.Dispose();
				}
			}
			finally
			{
				CloseConnection();
			}
		}

        /// <summary>
        /// Update a bottle in position for reagent, calibrator or clear it, depending on the update kind
        /// </summary>
        /// <param name="positionNo"></param>
        /// <param name="updateKind"></param>
        /// <param name="startUsage"></param>
        /// <param name="calibratorOrReagentTypeValue"></param>
        /// <param name="remainingVolume"></param>
        /// <param name="hasBeenPierced"></param>
        private void DoUpdateBottlePosition(int positionNo, PositionToUpdate updateKind, DateTime startUsage, string calibratorOrReagentTypeValue, int remainingVolume, bool hasBeenPierced)
        {
            OpenConnection();

            try
            {
				SqlCeCommand command = mainConnection.CreateCommand();
				try
				{
					// Markers are filled by position. The switch adds StartUsage, CompositeType
					// and CalibratorType. The three Adds after it supply RemainingVolume,
					// HasBeenPierced and the WHERE position. Every branch must add exactly those
					// three, in that order.
					command.CommandText = string.Format("UPDATE {0} SET " +
														"{1} = ?, {2} = ? , {3} = ? , {4} = ? , {5} = ? " +
														"WHERE {6} = ?",
														"BottlePosition",
                                                        "StartUsage",
														"CompositeType",
														"CalibratorType",
														"RemainingVolume",
														"HasBeenPierced",
														RennodexDBAdmin.BottlePosition_PositionNo);

                    // Reagent and calibrator updates write the type into one column and NULL into
                    // the other, so a position holds at most one of the two.
                    switch (updateKind)
                    {
                        case PositionToUpdate.ptuCalibrator:
                            {
    					        command.Parameters.Add("pStartUsage", (SqlDbType.DateTime)).Value = startUsage;
                                command.Parameters.Add("pCompositeType", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = DBNull.Value;
                                command.Parameters.Add("pCalibratorType", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = calibratorOrReagentTypeValue;
                                break;
                             }

                        case PositionToUpdate.ptuReagent:
                            {
    					        command.Parameters.Add("pStartUsage", (SqlDbType.DateTime)).Value = startUsage;
                                command.Parameters.Add("pCompositeType", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = calibratorOrReagentTypeValue;
                                command.Parameters.Add("pCalibratorType", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = DBNull.Value;
                                break;
                             }

                        // Covers ptuClear and any other value. startUsage and the type string are
                        // ignored here.
                        default:
                            {
					            // Clear position set start usage and both composite and calibrator types to NULL
    					        command.Parameters.Add("pStartUsage", (SqlDbType.DateTime)).Value = DBNull.Value;
                                command.Parameters.Add("pCompositeType", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = DBNull.Value;
                                command.Parameters.Add("pCalibratorType", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = DBNull.Value;
                                break;
                             }
                     }

					command.Parameters.Add("pRemainingVolume", (SqlDbType.Int)).Value = remainingVolume;
					command.Parameters.Add("pHasBeenPierced", (SqlDbType.Bit)).Value = hasBeenPierced;
					command.Parameters.Add("pPositionNo", (SqlDbType.Int)).Value = positionNo;

					command.Prepare();
					command.ExecuteNonQuery();
				}
				finally
				{
					command.Dispose();
				}
			}
			finally
			{
				CloseConnection();
			}
        }

		/// <summary>
		/// Update a bottle in position for reagent where the calibrator field is set to NULL
		/// </summary>
		/// <param name="positionNo"></param>
		/// <param name="startUsage"></param>
		/// <param name="compositeType"></param>
		/// <param name="remainingVolume"></param>
		public void UpdateBottlePosition_ReagentComposite(int positionNo, DateTime startUsage, string compositeType, int remainingVolume)
		{
            // Passing false resets HasBeenPierced whenever a reagent is placed. The calibrator and
            // clear wrappers do the same.
            DoUpdateBottlePosition(positionNo, PositionToUpdate.ptuReagent, startUsage, compositeType, remainingVolume, false);
		}

		/// <summary>
		/// Update a bottle in position for calibrator where the composite field is set to NULL
		/// </summary>
		/// <param name="positionNo"></param>
		/// <param name="startUsage"></param>
		/// <param name="calibratorType"></param>
		/// <param name="remainingVolume"></param>
		public void UpdateBottlePosition_Calibrator(int positionNo, DateTime startUsage, string calibratorType, int remainingVolume)
		{
            DoUpdateBottlePosition(positionNo, PositionToUpdate.ptuCalibrator, startUsage, calibratorType, remainingVolume, false);
        }

		/// <summary>
		/// Clear the position. Set time, calibrator and composite to DBNull, also remaining volume to zero
		/// </summary>
		/// <param name="positionNo"></param>
		public void UpdateBottlePosition_Clear(int positionNo)
		{
            // DateTime.MinValue and the empty string are ignored by the clear branch. Only volume
            // 0 and pierce flag false are written besides the NULLs.
            DoUpdateBottlePosition(positionNo, PositionToUpdate.ptuClear, DateTime.MinValue, "", 0, false);
		}

		/// <summary>
		/// Updates the Remaining volume of a bottle position
		/// </summary>
		public void UpdateBottlePosition_RemainingVolume(int positionNo, int remainingVolume)
		{
            OpenConnection();

            try
            {
				SqlCeCommand command = mainConnection.CreateCommand();
				try
				{
					command.CommandText = string.Format("UPDATE {0} SET {1} = ? WHERE {2} = ?",
														"BottlePosition",
														"RemainingVolume",
														RennodexDBAdmin.BottlePosition_PositionNo);

					command.Parameters.Add("pRemainingVolume", (SqlDbType.Int)).Value = remainingVolume;
					command.Parameters.Add("pPositionNo", (SqlDbType.Int)).Value = positionNo;

					command.Prepare();
					command.ExecuteNonQuery();
				}
				finally
				{
					command.Dispose();
				}
			}
			finally
			{
				CloseConnection();
			}
		}

        /// <summary>
        /// Updates the HasBeenPierced flag for the bottle position
        /// </summary>
        /// <param name="positionNo"></param>
        /// <param name="hasBeenPierced"></param>
        public void UpdateBottlePosition_Pierce(int positionNo, bool hasBeenPierced)
        {
            OpenConnection();

            try
            {
				SqlCeCommand command = mainConnection.CreateCommand();
				try
				{
					command.CommandText = string.Format("UPDATE {0} SET {1} = ? WHERE {2} = ?",
														"BottlePosition",
														"HasBeenPierced",
														RennodexDBAdmin.BottlePosition_PositionNo);

					command.Parameters.Add("pHasBeenPierced", (SqlDbType.Bit)).Value = hasBeenPierced;
					command.Parameters.Add("pPositionNo", (SqlDbType.Int)).Value = positionNo;

					command.Prepare();
					command.ExecuteNonQuery();
				}
				finally
				{
					command.Dispose();
				}
			}
			finally
			{
				CloseConnection();
			}
		}
		#endregion

		#region Calibration
		/// <summary>
		/// Create the table in the DB.
		/// </summary>
		/// <returns></returns>
		private static string SQLCreateCalibration()
		{
			// ID starts at 0. Neither AddCalibration writes Success, so new rows hold NULL there.
			// The short overload also leaves the rack columns NULL.
			return string.Format("CREATE TABLE {0} " +
									"(" +
									"\t{1} int IDENTITY (0,1) NOT NULL, " +
									"\t{2} nvarchar (50) NOT NULL, " +
									"\t{3} nvarchar (50) NOT NULL, " +
									"\t{4} int NULL, " +
									"\t{5} int NULL, " +
									"\t{6} datetime NULL, " +
									"\t{7} datetime NOT NULL, " +
									"\t{8} int NOT NULL, " +
									"\t{9} bit NULL " +
									")",
									 "Calibration",
									 "ID",
									 "ReagentType",
									 "LinearityInterval",
									 RennodexDBAdmin.Calibration_RackRackType_nullable,
									 "RackIndividualCode",
									 "RackExpireDate",
									 RennodexDBAdmin.Calibration_CalibrationTime,
									 RennodexDBAdmin.Calibration_CalibrationOrder,
									 "Success");
		}

		/// <summary>
		/// Update tthe Calibration with the given identity with the new calibration order
		/// </summary>
		public void UpdateCalibration(int identityInDB, int calibrationOrder)
		{
			OpenConnection();

			try
			{
				SqlCeCommand command = mainConnection.CreateCommand();
				try
				{
					// identityInDB is the value returned by AddCalibration, where 0 is valid. An
					// unknown ID changes no row and raises no error.
					command.CommandText = string.Format("UPDATE {0} SET {1} = ? WHERE {2} = ?",
													"Calibration",
													RennodexDBAdmin.Calibration_CalibrationOrder,
													"ID");

					command.Parameters.Add("pCalibrationOrder", (SqlDbType.Int)).Value = calibrationOrder;
					command.Parameters.Add("pIdentityInDB", (SqlDbType.Int)).Value = identityInDB;

					command.Prepare();
					command.ExecuteNonQuery();
				}
				finally
				{
					command.Dispose();
				}
			}
			finally
			{
				CloseConnection();
			}
		}

		/// <summary>
		/// Add an entry to Calibration
		/// </summary>
		public int AddCalibration(int rackType, int rackIndividualCode, DateTime expireDate, string reagentType, string linearityInterval, DateTime calibrationTime, int calibrationOrder)
		{
			OpenConnection();

			try
			{
				SqlCeCommand command = mainConnection.CreateCommand();
				try
				{
					command.CommandText = ConstructInsertInto(new string[] 
																{
																	"Calibration",
																	"ReagentType",
																	"LinearityInterval",
																	RennodexDBAdmin.Calibration_RackRackType_nullable,
																	"RackIndividualCode",
																	"RackExpireDate",
																	RennodexDBAdmin.Calibration_CalibrationTime,
																	RennodexDBAdmin.Calibration_CalibrationOrder
																});

					command.Parameters.Add("pReagentType", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = reagentType;
					command.Parameters.Add("pLinearityInterval", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = linearityInterval;
					command.Parameters.Add("pRackRackType", (SqlDbType.Int)).Value = rackType;
					command.Parameters.Add("pRackIndividualCode", (SqlDbType.Int)).Value = rackIndividualCode;
					command.Parameters.Add("pRackExpireDate", (SqlDbType.DateTime)).Value = expireDate;
					command.Parameters.Add("pCalibrationTime", (SqlDbType.DateTime)).Value = calibrationTime;
					command.Parameters.Add("pCalibrationOrder", (SqlDbType.Int)).Value = calibrationOrder;

					command.Prepare();
					command.ExecuteNonQuery();


					// This SELECT reuses the seven parameters already bound to the insert, so its
					// WHERE columns must stay in the same order as the insert columns. If an
					// identical row already exists, ExecuteScalar returns the first match, which
					// need not be the row just inserted.
					command.CommandText = string.Format("SELECT {0} FROM {1} WHERE {2} = ? AND {3} = ? AND {4} = ? AND {5} = ? AND {6} = ? AND {7} = ? AND {8} = ?",
						"ID",
						"Calibration",
						"ReagentType",
						"LinearityInterval",
						RennodexDBAdmin.Calibration_RackRackType_nullable,
						"RackIndividualCode",
						"RackExpireDate",
						RennodexDBAdmin.Calibration_CalibrationTime,
						RennodexDBAdmin.Calibration_CalibrationOrder);

					// Prepare command AGAIN to bound variabel will be accepted
					command.Prepare();
					return (int)command.ExecuteScalar();
				}
				finally
				{
					command.Dispose();
				}
			}
			finally
			{
				CloseConnection();
			}
		}

		/// <summary>
		/// Add an entry to Calibration without setting the rack information
		/// </summary>
		public int AddCalibration(string reagentType, string linearityInterval, DateTime calibrationTime, int calibrationOrder)
		{
			OpenConnection();

			try
			{
				SqlCeCommand command = mainConnection.CreateCommand();
				try
				{
					command.CommandText = ConstructInsertInto(new string[] 
																{
																	"Calibration",
																	"ReagentType",
																	"LinearityInterval",
																	RennodexDBAdmin.Calibration_CalibrationTime,
																	RennodexDBAdmin.Calibration_CalibrationOrder
																});

					command.Parameters.Add("pReagentType", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = reagentType;
					command.Parameters.Add("pLinearityInterval", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = linearityInterval;
					command.Parameters.Add("pCalibrationTime", (SqlDbType.DateTime)).Value = calibrationTime;
					command.Parameters.Add("pCalibrationOrder", (SqlDbType.Int)).Value = calibrationOrder;

					command.Prepare();
					command.ExecuteNonQuery();


					// Reuses the four bound parameters in the same way. Rack columns are not
					// filtered, so a row with rack data and otherwise equal values also matches.
					command.CommandText = string.Format("SELECT {0} FROM {1} WHERE {2} = ? AND {3} = ? AND {4} = ? AND {5} = ?",
						"ID",
						"Calibration",
						"ReagentType",
						"LinearityInterval",
						RennodexDBAdmin.Calibration_CalibrationTime,
						RennodexDBAdmin.Calibration_CalibrationOrder);

					// Prepare command AGAIN to bound variabel will be accepted
					command.Prepare();
					return (int)command.ExecuteScalar();
				}
				finally
				{
					command.Dispose();
				}
			}
			finally
			{
				CloseConnection();
			}
		}

		/// <summary>
		/// Find the Calibration
		/// </summary>
		public IDataReader GetCalibration(int rackType, int rackIndividualCode, DateTime expireDate, string reagentType)
		{
			// Get a command for the Calibration
			SqlCeCommand command = mainConnection.CreateCommand();

			// Needs an already open connection that stays open while the reader is used. All four
			// values must match exactly, so rows added without rack data (NULL) never match.
			command.CommandText = string.Format("SELECT * FROM {0} WHERE {1} = ? AND {2} = ? AND {3} = ? AND {4} = ?",
												"Calibration",
												RennodexDBAdmin.Calibration_RackRackType_nullable,
												"RackIndividualCode",
												"RackExpireDate",
												"ReagentType");

			command.Parameters.Add("pRackRackType", (SqlDbType.Int)).Value = rackType;
			command.Parameters.Add("pRackIndividualCode", (SqlDbType.Int)).Value = rackIndividualCode;
			command.Parameters.Add("pRackExpireDate", (SqlDbType.DateTime)).Value = expireDate;
			command.Parameters.Add("pReagentType", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = reagentType;

			command.Prepare();
			return command.ExecuteReader();
		}

		/// <summary>
		/// Find the Calibration
		/// </summary>
		public IDataReader GetCalibration(DateTime timeLimit, string reagentType)
		{
			// Get a command for the Calibration
			SqlCeCommand command = mainConnection.CreateCommand();

			// The >= keeps calibrations made exactly at timeLimit. Rack columns are not filtered.
			command.CommandText = string.Format("SELECT * FROM {0} WHERE {1} >= ? AND {2} = ?",
												"Calibration",
												RennodexDBAdmin.Calibration_CalibrationTime,
												"ReagentType");

			command.Parameters.Add("pTimeLimit", (SqlDbType.DateTime)).Value = timeLimit;
			command.Parameters.Add("pReagentType", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = reagentType;

			command.Prepare();
			return command.ExecuteReader();
		}
		#endregion

		#region CalibrationInjection
		/// <summary>
		/// Create the table in the DB.
		/// </summary>
		/// <returns></returns>
		private static string SQLCreateCalibrationInjection()
		{
			// Approved and the five float columns default to 0, so rows inserted without them read
			// as not approved with zero values.
			return string.Format("CREATE TABLE {0} " +
									"(" +
									"\t{1} int IDENTITY (0,1) NOT NULL, " +
									"\t{2} int NOT NULL, " +
									"\t{3} bit NOT NULL, " +
									"\t{4} datetime NOT NULL, " +
									"\t{5} int NOT NULL, " +
									"\t{6} int NOT NULL, " +
									"\t{7} bit DEFAULT 0 NOT NULL, " +
									"\t{8} float DEFAULT 0 NOT NULL, " +
									"\t{9} float DEFAULT 0 NOT NULL, " +
									"\t{10} float DEFAULT 0 NOT NULL, " +
									"\t{11} float DEFAULT 0 NOT NULL, " +
									"\t{12} float DEFAULT 0 NOT NULL)",
									 "CalibrationInjection",
									 "ID",
									 "Calibration",
									 RennodexDBAdmin.CalibrationInjection_Blank,
									 "InjectionTime",
									 "WaterValue",
									 "Offset",
									 RennodexDBAdmin.CalibrationInjection_Approved,
									 "A",
									 "B",
									 "C",
									 "D",
									 RennodexDBAdmin.CalibrationInjection_Res2Sum);
		}

		/// <summary>
		/// Find the Calibration
		/// </summary>
		public IDataReader GetCalibrationInjection(int calibration)
		{
			// Get a command for the Calibration
			SqlCeCommand command = mainConnection.CreateCommand();

			// Needs an already open connection that stays open while the reader is used. The
			// filter is on this table's Calibration column.
			command.CommandText = string.Format("SELECT * FROM {0} WHERE {1} = ?",
												"CalibrationInjection",
												"Calibration");

			command.Parameters.Add("pCalibration", (SqlDbType.Int)).Value = calibration;

			command.Prepare();
			return command.ExecuteReader();
		}
		#endregion
	}
}
