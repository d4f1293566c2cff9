/*
 * Creates the schema for the machine, test catalogue, measurement, patient and production-test
 * tables, and reads and writes their rows. The private SQLCreate methods only return CREATE TABLE
 * text; the public methods act on the data. Each public method calls OpenConnection, runs
 * parameterised SqlCeCommand objects on the shared mainConnection and calls CloseConnection in a
 * finally block. Column and table names are put into the SQL text with string.Format. Values are
 * bound as parameters behind positional '?' placeholders, so the order of the Parameters.Add calls
 * must match the order of the placeholders in the text. The Machine methods key on the
 * serial-number column, the Patient methods key on the patient ID, and the ProductionTestCase
 * methods key on a composite of test ID, minor test name and batch.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlServerCe;
using System.Windows.Forms;
using MILEDEX.Database;

namespace MILEDEX.DatabaseAdminCe
{
   /// <summary>
   /// Administration of the SQL Server Compact database.
   /// </summary>
   public partial class RennodexDBAdmin : IDatabaseAdminCe
   {
      /// <summary>
      /// Gets the SQL statement that creates the Machine table.
      /// </summary>
      private static string SQLCreateMachine()
      {
         // Placeholder {0} is the table name and {1} to {70} are the columns, so each trailing
         // index comment must match its argument's position. To add a column, append one argument
         // and one matching "{n} type" line, or the later columns shift. Columns whose constants
         // end in _nullable are declared NULL without a default. Every other column is NOT NULL
         // with a DEFAULT, so a row inserted with only the serial number still satisfies the
         // table.
         return string.Format(
            @"CREATE TABLE {0} (
				{1} nvarchar (50) DEFAULT 'No serial number assigned' NOT NULL ,
				{2} int DEFAULT 1 NOT NULL, 
				{3} int DEFAULT 1 NOT NULL, 
				{4} int DEFAULT 0 NOT NULL, 
				{5} int DEFAULT 0 NOT NULL, 
				{6} bit DEFAULT 0 NOT NULL, 
				{7} bigint NULL, 
				{8} bigint NULL, 
				{9} int DEFAULT 0 NOT NULL, 
				{10} float DEFAULT 0 NOT NULL, 
				{11} float DEFAULT 0 NOT NULL, 
				{12} int DEFAULT 0 NOT NULL, 
				{13} int DEFAULT 0 NOT NULL, 
				{14} int DEFAULT 0 NOT NULL, 
				{15} int DEFAULT 0 NOT NULL, 
				{16} int DEFAULT 0 NOT NULL, 
				{17} int DEFAULT 0 NOT NULL, 
				{18} int DEFAULT 0 NOT NULL, 
				{19} int DEFAULT 0 NOT NULL, 
				{20} int DEFAULT 0 NOT NULL, 
				{21} int DEFAULT 0 NOT NULL, 
				{22} int DEFAULT 0 NOT NULL, 
				{23} int DEFAULT 0 NOT NULL, 
				{24} int DEFAULT 0 NOT NULL, 
				{25} int DEFAULT 0 NOT NULL, 
				{26} int DEFAULT 0 NOT NULL, 
				{27} int DEFAULT 0 NOT NULL, 
				{28} int DEFAULT 0 NOT NULL, 
				{29} int DEFAULT 0 NOT NULL, 
				{30} int DEFAULT 0 NOT NULL, 
				{31} int DEFAULT 0 NOT NULL, 
				{32} int DEFAULT 0 NOT NULL, 
				{33} int DEFAULT 0 NOT NULL, 
				{34} int DEFAULT 0 NOT NULL, 
				{35} int DEFAULT 0 NOT NULL, 
				{36} int DEFAULT 0 NOT NULL, 
				{37} datetime NULL, 
				{38} datetime NULL, 
				{39} datetime NULL, 
				{40} bigint NULL, 
				{41} bigint NULL, 
				{42} int NULL, 
				{43} int NULL, 
				{44} int DEFAULT 0 NOT NULL, 
				{45} int DEFAULT 0 NOT NULL, 
				{46} int DEFAULT 0 NOT NULL, 
				{47} bigint NULL, 
				{48} int NULL, 
				{49} int NULL, 
				{50} int NULL, 
				{51} int DEFAULT 0 NOT NULL, 
				{52} int DEFAULT 0 NOT NULL, 
				{53} int DEFAULT 0 NOT NULL,
				{54} int DEFAULT 0 NOT NULL, 
				{55} int DEFAULT 0 NOT NULL,
				{56} int DEFAULT 0 NOT NULL, 
				{57} int DEFAULT 0 NOT NULL, 
				{58} int DEFAULT 0 NOT NULL, 
				{59} int DEFAULT 0 NOT NULL, 
				{60} int DEFAULT 0 NOT NULL, 
				{61} int NULL, 
				{62} nvarchar (50) NULL, 
				{63} nvarchar (50) NULL, 
				{64} int NULL, 
				{65} int DEFAULT 0 NOT NULL, 
				{66} int DEFAULT 0 NOT NULL, 
				{67} datetime NULL, 
				{68} int DEFAULT 170000 NOT NULL, 
				{69} int DEFAULT 150000 NOT NULL, 
				{70} int DEFAULT 0 NOT NULL 
			)",
				"Machine", 					// {0}
				Machine_SerialNo,						// {1}
				Machine_DatabaseRevision,			// {2}
				Machine_Hardware,						// {3}
				"UsageFilter",					// {4}
				Machine_GuiCode,						// {5}
				Machine_SimulatorAdapter,			// {6}
				Machine_DataReductionTime_nullable,			// {7}
				Machine_AutoDeleteTime_nullable,				// {8}
				Machine_WarmupDelayInSeconds,		// {9}
				Machine_Factor_Pipettor_deciul_To_uStep, // {10}
				Machine_Factor_Wash_deciul_To_uStep, // {11}
				Machine_FlushVolume,					// {12}
				Machine_CenterVolume,  				// {13}
				Machine_AirGapVolume,  				// {14}
				Machine_ZSensorEmptyPos,  			// {15}
				Machine_HatchTriggerPosition,			// {16}
				Machine_Speed_X,						// {17}
				Machine_Speed_Rea,					// {18}
				Machine_Speed_Z,						// {19}
				Machine_Speed_Pipetting_Aspirate,	// {20}
				Machine_Speed_Pipetting_Dispense,	// {21}
				Machine_Speed_Pipetting_Low,			// {22}
				Machine_Speed_Pipetting_Very_Slow,	// {23}
				Machine_Speed_Wash_Aspirate,			// {24}
				Machine_Speed_Wash_Dispense,			// {25}
				Machine_Speed_ReturnPump,			// {26}
				Machine_Ramp_X,						// {27}
				Machine_Ramp_Rea,						// {28}
				Machine_Ramp_Z,						// {29}
				Machine_Ramp_Pipetting_Aspirate,// {30}
				Machine_Ramp_Pipetting_Dispense,	// {31}
				Machine_Ramp_Pipetting_Low,			// {32}
				Machine_Ramp_Pipetting_Very_Slow,// {33}
				Machine_Ramp_Wash_Aspirate,		// {34}
				Machine_Ramp_Wash_Dispense,		// {35}
				Machine_Ramp_ReturnPump,			// {36}
				Machine_ManufactureDate_nullable,			// {37}
				Machine_ShipmentDate_nullable,				// {38}
				Machine_ServiceLastService_nullable,		// {39}
				Machine_ServiceWarningTime_nullable,		// {40}
				Machine_ServiceIntervalTime_nullable,		// {41}
				Machine_ServiceWarningUse_nullable,			// {42}
				Machine_ServiceIntervalUse_nullable,		// {43}
				Machine_UptimeAnalysisCycles,		// {44}
				Machine_UptimeRinseCycles,			// {45}
				Machine_UptimeCleaningRacks,		// {46}
				Machine_TotalUptime_nullable,					// {47}
				Machine_TotalStartups_nullable,				// {48}
				Machine_WashbinPosition_nullable,			// {49}
				Machine_AboveWashbinPosition_nullable,		// {50}
				Machine_WasteContainerCapacity,	// {51}
				Machine_WasteContainerRemainingVolume,	// {52}
				Machine_WasteCyclesAfterSensor,	// {53}
				Machine_WashContainerCapacity,	// {54}
				Machine_WashContainerRemainingVolume,	// {55}
				Machine_WashCyclesAfterSensor, // {56}
				Machine_OffsetX,						// {57}
				Machine_OffsetVIS,					// {58}
				Machine_OffsetUV,						// {59}
				Machine_ZSensorOffset,				// {60}
				Machine_RemoteDataClientPort,		// {61}
				Machine_RemoteDataClient,			// {62}
				Machine_RemovableMediaSaveRoot_nullable,					// {63}
				Machine_Serial_BaudRate_nullable,						// {64}
				Machine_Speed_Hatch,								// {65}
				Machine_Ramp_Hatch,								// {66}
				Machine_ShutdownTimestamp_nullable,           // {67}
				Machine_SensorOffset_PreclinicalVials_ETH,			// {68}
				Machine_SensorOffset_PreclinicalVials_Chromacol,	// {69}
				Machine_RemoteDataClientExportProtocol								// {70}
			);
      }

      /// <summary>
      /// Keeps a single serial number in the Machine table. The first row is read, and it is
      /// updated when its serial differs from the new one, or a row is inserted when the table is
      /// empty. A null newSerialNo throws at ToUpper when a row exists.
      /// </summary>
      public void SetMachineSerialNo(string newSerialNo)
      {
         OpenConnection();
         try
         {
            using (SqlCeCommand selectCommand = mainConnection.CreateCommand())
            {
               selectCommand.CommandText = string.Format(@"SELECT {0} FROM {1}", Machine_SerialNo, "Machine");
               // The update and insert below run while this reader is still open on the same
               // connection. Only the first row returned is examined.
               using (SqlCeDataReader rows = selectCommand.ExecuteReader())
               {
                  if (rows.Read())
                  {
                     string oldSerialNo = rows.GetString(0);
                     // The comparison ignores case, so changing "ab12" to "AB12" counts as equal
                     // and writes nothing. The stored value keeps its lower case.
                     if (!oldSerialNo.ToUpper().Equals(newSerialNo.ToUpper()))
                     {
                        using (SqlCeCommand updateCommand = mainConnection.CreateCommand())
                        {
                           // The WHERE clause matches on the old serial value rather than on a row
                           // identity, so every row that holds that serial is rewritten.
                           updateCommand.CommandText = string.Format(@"UPDATE {0} SET {1} = ? WHERE {1} = ?", "Machine", Machine_SerialNo);
                           updateCommand.Parameters.Add("pNewSerialNo", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = newSerialNo;
                           updateCommand.Parameters.Add("pOldSerialNo", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = oldSerialNo;
                           updateCommand.Prepare();
                           updateCommand.ExecuteNonQuery();
                        }
                     }
                  }
                  else
                  {
                     using (SqlCeCommand insertCommand = mainConnection.CreateCommand())
                     {
                        // Only the serial-number column is supplied. The remaining columns of the
                        // new row take the DEFAULT values or NULL declared in SQLCreateMachine.
                        insertCommand.CommandText = ConstructInsertInto("Machine", Machine_SerialNo);
                        insertCommand.Parameters.Add("pSerialNo", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = newSerialNo;
                        insertCommand.Prepare();
                        insertCommand.ExecuteNonQuery();
                     }
                  }
               }
            }
         }
         finally
         {
            CloseConnection();
         }
      }

      /// <summary>
      /// Writes one column of the machine row identified by serialNo. columnName is placed into the
      /// SQL text unescaped, so it must be an exact Machine column name, such as one of the
      /// constants used in SQLCreateMachine. If no row has that serial, the command changes nothing
      /// and raises no error.
      /// </summary>
      public void UpdateMachine(string serialNo, string columnName, SqlDbType dbType, object theValue)
      {
         OpenConnection();
         try
         {
            using (SqlCeCommand command = mainConnection.CreateCommand())
            {
               // The first '?' takes theValue and the second takes the serial number, which is why
               // the value parameter is added before pSerialNo.
               command.CommandText = string.Format(@"UPDATE {0} SET {1} = ? WHERE {2} = ?", "Machine", columnName, Machine_SerialNo);

               // Only NVarChar parameters get an explicit size. The other types are bound with the
               // size the provider infers from dbType.
               if (dbType == SqlDbType.NVarChar)
                  command.Parameters.Add("p", dbType, NVARCHAR_DEFAULT_SIZE).Value = theValue;
               else
                  command.Parameters.Add("p", dbType).Value = theValue;
               command.Parameters.Add("pSerialNo", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = serialNo;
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
      /// Gets the serial number for the machine stored in the data base.
      /// </summary>
      /// <returns>The machine serial number. May be null.</returns>
      public string GetMachineSerialNo()
      {
         OpenConnection();
         try
         {
            using (SqlCeCommand selectCommand = mainConnection.CreateCommand())
            {
               try
               {
                  selectCommand.CommandText = string.Format(@"SELECT {0} FROM {1}", Machine_SerialNo, "Machine");
                  // ExecuteScalar returns the first column of the first row, or null when the
                  // table has no rows. That null passes through the string cast unchanged.
                  return (string)selectCommand.ExecuteScalar();
               }
               catch
               {
                  // Any failure, such as a missing Machine table, is turned into null, so callers
                  // cannot tell an error from an empty table.
                  return null;
               }
            }
         }
         finally
         {
            CloseConnection();
         }
      }

      /// <summary>
      /// Returns one Machine column as text for the given serial number. As in UpdateMachine,
      /// columnName goes into the SQL unescaped and must be a real column.
      /// </summary>
      public string GetMachineParameter(string serialNo, string columnName)
      {
         OpenConnection();
         try
         {
            using (SqlCeCommand command = mainConnection.CreateCommand())
            {
               command.CommandText = string.Format(@"SELECT {0} FROM {1} WHERE {2} = ?", columnName, "Machine", Machine_SerialNo);
               command.Parameters.Add("pSerialNo", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = serialNo;
               // The result takes three distinct forms. A NULL column gives null. No matching row
               // makes ExecuteScalar return null, and Convert.ToString turns that into an empty
               // string. Any other value is converted with the current culture, which affects how
               // float and datetime columns look.
               object o = command.ExecuteScalar();
               if (o == DBNull.Value)
                  return null;
               else
                  return Convert.ToString(o);
            }
         }
         finally
         {
            CloseConnection();
         }
      }

      /// <summary>
      /// Removes every row of the Machine table, since there is no WHERE clause. Afterwards
      /// GetMachineSerialNo returns null and the next SetMachineSerialNo inserts a fresh row with
      /// default values.
      /// </summary>
      public void DeleteMachineRecords()
      {
         OpenConnection();
         try
         {
            using (SqlCeCommand command = mainConnection.CreateCommand())
            {
               command.CommandText = string.Format(@"DELETE {0}", "Machine");
               command.ExecuteNonQuery();
            }
         }
         finally
         {
            CloseConnection();
         }
      }

      // MajorTest

      private static string SQLCreateMajorTest()
      {
         // Two text columns with no key or unique constraint, so the table itself accepts
         // duplicate names.
         return string.Format(
            @"	CREATE TABLE {0} (
					{1} nvarchar (50) NOT NULL, 
					{2} nvarchar (50) NOT NULL
				)",
				"MajorTest",					// {0}
				"Name", 							// {1}
				"Description"			// {2}
			);
      }

			/// <summary>
			/// Inserts one MajorTest row. The parameters are added in the same order as the two
			/// column names passed to ConstructInsertInto.
			/// </summary>
			public void AddMajorTest(string name, string description)
			{
				OpenConnection();
				try
				{
					using (SqlCeCommand command = mainConnection.CreateCommand())
					{
						command.CommandText = ConstructInsertInto("MajorTest", "Name", "Description");
						command.Parameters.Add("pName", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = name;
						command.Parameters.Add("pDescription", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = description;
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
		/// Gets the SQL statement that creates the MDMeasurement table.
		/// </summary>
		private static string SQLCreateMDMeasurement()
		{
			// ID is an IDENTITY column seeded at 0 with step 1, so the first row gets ID 0, not 1.
			// Recording, the measurement timestamp and Attempt together are the key that
			// SetMDMeasurementHidden matches on. The curve-data flag defaults to 1 and the hidden
			// flag defaults to 0. The four float columns default to 0.
			return string.Format(
				@"CREATE TABLE {0} (
					{1} int IDENTITY (0,1) NOT NULL, 
					{2} int NOT NULL, 
					{3} int NULL, 
					{4} datetime NOT NULL, 
					{5} int NOT NULL, 
					{6} float NOT NULL , 
					{7} int NOT NULL, 
					{8} int NOT NULL, 
					{9} int NOT NULL, 
					{10} bit DEFAULT 1 NOT NULL, 
					{11} bit DEFAULT 0 NOT NULL, 
					{12} nvarchar (50) NULL, 
					{13} datetime NOT NULL, 
					{14} float DEFAULT 0 NOT NULL, 
					{15} float DEFAULT 0 NOT NULL, 
					{16} float DEFAULT 0 NOT NULL, 
					{17} float DEFAULT 0 NOT NULL
				)",
				TABLENAME_MDMeasurement,							// {0}
				"ID",											// {1}
				"Recording",									// {2}
				"Calibration",								// {3}
				MDMeasurement_MeasurementTimestamp,						// {4}
				"Attempt",									// {5}
				"Concentration",								// {6}
				"MeasurementStatus",							// {7}
				"WaterValue",									// {8}
				"Offset",										// {9}
				MDMeasurement_HasCurveData,								// {10}
				MDMeasurement_Hidden,										// {11}
				MDMeasurement_VialID_nullable,							// {12}
				"InjectionTime",								// {13}
				"A",												// {14}
				"B",												// {15}
				"C",												// {16}
				"D"												// {17}
		);
		}

		/// <summary>
		/// Sets the hidden flag on every MDMeasurement row whose recording, timestamp and attempt
		/// all match. The timestamp must equal the stored datetime exactly for a row to match. When
		/// no row matches, nothing changes and no error is raised.
		/// </summary>
		public void SetMDMeasurementHidden(int recording, DateTime measurementTime, uint attempt, bool hidden)
		{
			OpenConnection();
			try
			{
				using (SqlCeCommand command = mainConnection.CreateCommand())
				{
					command.CommandText = string.Format(
						@"UPDATE {0} SET {1} = ? WHERE {2} = ?  AND {3} = ? AND {4} = ?",
						TABLENAME_MDMeasurement,
						MDMeasurement_Hidden,
						"Recording",
						MDMeasurement_MeasurementTimestamp,
						"Attempt");
					// The parameters are added in placeholder order: the SET value first, then the
					// three WHERE values.
					command.Parameters.Add("pHidden", SqlDbType.Bit).Value = hidden;
					command.Parameters.Add("pRecording", SqlDbType.Int).Value = recording;
					command.Parameters.Add("pMeasurementTimestamp", SqlDbType.DateTime).Value = measurementTime;
					// The unsigned attempt is bound as an Int parameter, matching the int column
					// type in SQLCreateMDMeasurement.
					command.Parameters.Add("pAttempt", SqlDbType.Int).Value = attempt;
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
		/// Gets the SQL statement that creates the MDMeasurementPoint table.
		/// </summary>
		private static string SQLCreateMDMeasurementPoint()
		{
			// Each row is one sample of a measurement curve. It links to an MDMeasurement row
			// through its first column, but no foreign key is declared, so the database does not
			// check the link.
			return string.Format(
				@"CREATE TABLE {0} (
					{1} int NOT NULL, 
					{2} int NOT NULL , 
					{3} int NOT NULL
				)",
				TABLENAME_MDMeasurementPoint,									// {0}
				MDMeasurementPoint_MDMeasurementID,							// {1}
				"TimeInMs",									// {2}
				"SampleValue"								// {3}
			);
		}

      /// <summary>
      /// Gets the SQL statement that creates the MinorTest table.
      /// </summary>
      private static string SQLCreateMinorTest()
      {
         // The MajorTest column holds a major test's Name as plain text. No foreign key or
         // uniqueness is declared.
         return string.Format(
            @"	CREATE TABLE {0} (
					{1} nvarchar (50) NOT NULL, 
					{2} nvarchar (50) NOT NULL, 
					{3} nvarchar (50) NOT NULL
				)",
				"MinorTest", 				// {0}
				"Name", 						// {1}
				"MajorTest", 				// {2}
				"Description"				// {3}
			);
      }

         /// <summary>
         /// The signature takes majorTest first, but the parameters are added in the column order
         /// given to ConstructInsertInto: Name, MajorTest, Description. Reordering either list
         /// alone would store values in the wrong columns.
         /// </summary>
         public void AddMinorTest(string majorTest, string name, string description)
         {
            OpenConnection();
            try
            {
               using (SqlCeCommand command = mainConnection.CreateCommand())
               {
                  command.CommandText = ConstructInsertInto("MinorTest", "Name", "MajorTest", "Description");
                  command.Parameters.Add("pName", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = name;
                  command.Parameters.Add("pMajorTest", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = majorTest;
                  command.Parameters.Add("pDescription", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = description;
                  command.Prepare();
                  command.ExecuteNonQuery();
               }
            }
            finally
            {
               CloseConnection();
            }
         }

      // Patient

      /// <summary>
      /// Gets the SQL statement that creates the Patient table.
      /// </summary>
      private static string SQLCreatePatient()
      {
         // PatientID has no primary key or unique constraint, so uniqueness of patient IDs depends
         // on callers such as the four-argument UpdatePatient. Sex and date of birth are nullable.
         return string.Format(
            @"	CREATE TABLE {0} (
					{1} nvarchar (50)  NOT NULL, 
					{2} nvarchar (50)  NOT NULL, 
					{3} nvarchar (50)  NOT NULL, 
					{4} bit NULL, 
					{5} datetime NULL 
				)",
				"Patient", 		// {0}
				Patient_PatientID,      // {1}
				Patient_FirstName, 		// {2}
				Patient_LastName, 		// {3}
				Patient_Sex_nullable,				// {4}
				Patient_DateOfBirth_nullable			// {5}
			);
      }

      /// <summary>
      /// Adds a new row to the Patient table.
      /// </summary>
      /// <param name="patientID">The patient ID for the new patient. This ID must not already exist.</param>
      /// <param name="firstName">The first name for the new patient.</param>
      /// <param name="lastName">The last name for the new patient.</param>
      public void AddPatient(string patientID, string firstName, string lastName)
      {
         OpenConnection();
         try
         {
            using (SqlCeCommand command = mainConnection.CreateCommand())
            {
               // Only the ID and the two names are written, so sex and date of birth start as
               // NULL.
               command.CommandText = ConstructInsertInto("Patient", Patient_PatientID, Patient_FirstName, Patient_LastName);
               command.Parameters.Add("pPatientID", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = patientID;
               command.Parameters.Add("pFirstName", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = firstName;
               command.Parameters.Add("pLastName", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = lastName;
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
      /// Changes both names of the patient with the given ID, keeping the ID. An unknown ID updates
      /// nothing and raises no error.
      /// </summary>
      public void UpdatePatient(string patientID, string firstName, string lastName)
      {
         OpenConnection();
         try
         {
            using (SqlCeCommand command = mainConnection.CreateCommand())
            {
               command.CommandText = string.Format(@"UPDATE {0} SET {1} = ?, {2} = ? WHERE {3} = ?", "Patient", Patient_FirstName, Patient_LastName, Patient_PatientID);
               command.Parameters.Add("pFirstName", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = firstName;
               command.Parameters.Add("pLastName", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = lastName;
               command.Parameters.Add("pPatientID", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = patientID;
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
      /// Renames a patient, with a merge when the new ID already belongs to another record. The IDs
      /// are compared ignoring case. So changing "p01" to "P01" takes the names-only path and the
      /// stored ID keeps its original case. A null currentPatientID or newPatientID throws here.
      /// </summary>
      public void UpdatePatient(string currentPatientID, string newPatientID, string newFirstName, string newLastName)
      {
         if (currentPatientID.ToUpper().Equals(newPatientID.ToUpper()))
            UpdatePatient(currentPatientID, newFirstName, newLastName);
         else
         {
            OpenConnection();
            try
            {
               // A non-null result from GetSingle is treated as "the new ID is already stored".
               // That choice decides between merging into the existing record and renaming in
               // place.
               if ((string)GetSingle("Patient", Patient_PatientID, Patient_PatientID, SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE, newPatientID) != null)
               {
                  //the new Patient ID already exists, so the admissions are moved to it
                  //and the record with the current ID is removed

                  //change PatientID column in Admission table
                  UpdateTable("Admission", "Patient", "Patient", SqlDbType.NVarChar, SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE, NVARCHAR_DEFAULT_SIZE, newPatientID, currentPatientID);

                  //delete the record with the current ID
                  DeleteFromTable("Patient", Patient_PatientID, SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE, currentPatientID);

                  //and update the existing record with the new values
                  UpdatePatient(newPatientID, newFirstName, newLastName);
               }
               else
               {
                  // The new ID is not yet in use, so the key column is rewritten in place together
                  // with both names. Admission rows that refer to the old ID are then moved to the
                  // new ID.
                  using (SqlCeCommand command = mainConnection.CreateCommand())
                  {
                     // The new ID, first name and last name fill the three SET placeholders, and
                     // the old ID fills the WHERE placeholder. The parameters below are added in
                     // that order.
                     command.CommandText = string.Format(@"UPDATE {0} SET {1} = ?, {2} = ?, {3} = ? WHERE {4} = ?", "Patient", Patient_PatientID, Patient_FirstName, Patient_LastName, Patient_PatientID);
                     command.Parameters.Add("pNewPatientID", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = newPatientID;
                     command.Parameters.Add("pFirstName", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = newFirstName;
                     command.Parameters.Add("pLastName", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = newLastName;
                     command.Parameters.Add("pOldPatientID", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = currentPatientID;
                     command.Prepare();
                     command.ExecuteNonQuery();
                  }

                  //change PatientID column in Admission table
                  UpdateTable("Admission", "Patient", "Patient", SqlDbType.NVarChar, SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE, NVARCHAR_DEFAULT_SIZE, newPatientID, currentPatientID);
               }
            }
            finally
            {
               CloseConnection();
            }
         }
      }

      /// <summary>
      /// Gets the SQL statement that creates the ProductionTest table.
      /// </summary>
      private static string SQLCreateProductionTest()
      {
         // ID is an IDENTITY column seeded at 0, so the first production test gets ID 0. The end
         // time is nullable and stays NULL when AddProductionTest creates the row.
         return string.Format(
            @"CREATE TABLE {0} (
					{1} int IDENTITY (0, 1) NOT NULL, 
					{2} nvarchar (50) NOT NULL, 
					{3} datetime NOT NULL, 
					{4} datetime NULL) ",
				"ProductionTest",        // {0}
				"ID",               // {1}
				"Machine",          // {2}
				ProductionTest_TestStart,        // {3}
				ProductionTest_TestEnd_nullable           // {4}
			);
      }

      /// <summary>
      /// Adds a new row to the ProductionTest table.
      /// </summary>
      /// <param name="machine">The machine for which the new production test is made.</param>
      /// <param name="testStart">The time when the production test starts</param>
      /// <returns>The unique ID of the newly created row.</returns>
      public int AddProductionTest(string machine, DateTime testStart)
      {
         // The insert and the SELECT @@IDENTITY run on one command inside one transaction on the
         // same connection. This makes the returned ID the identity generated by this insert. Any
         // exception rolls back the transaction and is rethrown. Only the machine and start time
         // are written.
         OpenConnection();
         try
         {
            SqlCeTransaction writeProtectTransaction = mainConnection.BeginTransaction();
            using (SqlCeCommand writeProtectCommand = mainConnection.CreateCommand())
            {
               writeProtectCommand.Transaction = writeProtectTransaction;
               try
               {
                  writeProtectCommand.CommandText = ConstructInsertInto("ProductionTest", "Machine", ProductionTest_TestStart);
                  writeProtectCommand.Parameters.Add("pMachine", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = machine;
                  writeProtectCommand.Parameters.Add("pTestStart", SqlDbType.DateTime).Value = testStart;
                  writeProtectCommand.Prepare();
                  writeProtectCommand.ExecuteNonQuery();

                  // The same command object is reused. Its text is replaced, while the parameters
                  // added for the insert stay in the collection.
                  writeProtectCommand.CommandText = string.Format("SELECT @@IDENTITY FROM {0}", "ProductionTest");
                  writeProtectCommand.Prepare();
                  // The scalar is turned to text and parsed after the commit. For example, the
                  // first row ever inserted yields "0", which returns 0.
                  string valueString = writeProtectCommand.ExecuteScalar().ToString();

                  writeProtectTransaction.Commit();

                  return int.Parse(valueString);
               }
               catch
               {
                  writeProtectTransaction.Rollback();
                  throw;
               }
            }
         }
         finally
         {
            CloseConnection();
         }
      }

      /// <summary>
      /// Gets the SQL statement that creates the ProductionTestCase table.
      /// </summary>
      private static string SQLCreateProductionTestCase()
      {
         // A test case is located by production test ID, minor test name and batch. The
         // post-analysis update also uses Number. Success, the post-analysis flag, the result
         // value and the fail-reason and comment columns are nullable until a test result is
         // written.
         return string.Format(
            @"CREATE TABLE {0} (
					{1} int IDENTITY (0, 1) NOT NULL, 
					{2} int NOT NULL, 
					{3} nvarchar (50) NOT NULL, 
					{4} int NOT NULL, 
					{5} int NOT NULL, 
					{6} bit NULL, 
					{7} bit NULL, 
					{8} float NULL, 
					{9} int NULL, 
					{10} int NULL, 
					{11} nvarchar (50) NULL, 
					{12} nvarchar (50) NULL)",
				"ProductionTestCase",          // {0}
				"ID",                 // {1}
				"ProductionTest", 	   // {2}
				"MinorTest",          // {3}
				ProductionTestCase_Batch,              // {4}
				"Number",             // {5}
				"Success",            // {6}
				ProductionTestCase_PostAnalysisOK_nullable,     // {7}
				ProductionTestCase_ResultValue_nullable,        // {8}
				"WaterValue",         // {9}
				"Offset",             // {10}
				ProductionTestCase_FailReason_nullable,         // {11}
				ProductionTestCase_Comment_nullable             // {12}
			);
      }

      /// <summary>
      /// Updates the production test case, with the key (productionTest, minorTest, batch), with the supplied test result.
      /// </summary>
      /// <param name="productionTest">The ID of the production test from which this production test originate.</param>
      /// <param name="minorTest">The Minor test name.</param>
      /// <param name="batch">Value representing the batch.</param>
      /// <param name="success">Flags if the test was successful.</param>
      /// <param name="failReason">Reason for failure.</param>
      /// <param name="comment">Additional operator comment.</param>
      public void UpdateProductionTestCase(int productionTest, string minorTest, int batch, bool success, string failReason, string comment)
      {
         OpenConnection();
         try
         {
            using (SqlCeCommand command = mainConnection.CreateCommand())
            {
               // The SET list is built piece by piece. Each optional fragment ends in ", " and the
               // Success assignment always follows, so the list never ends with a stray comma.
               string updateCommand = string.Format("UPDATE {0} SET ", "ProductionTestCase");
               // A null or empty fail reason leaves the stored value unchanged rather than
               // clearing it. The same holds for the comment below.
               if (failReason != null && failReason.Length > 0)
               {
                  updateCommand += string.Format("{0} = ?, ", ProductionTestCase_FailReason_nullable);
                  command.Parameters.Add("pFailReason", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = failReason;
               }
               if (comment != null && comment.Length > 0)
               {
                  updateCommand += string.Format("{0} = ?, ", ProductionTestCase_Comment_nullable);
                  command.Parameters.Add("pComment", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = comment;
               }
               // With only a fail reason given, the text becomes "UPDATE ProductionTestCase SET
               // <failReason> = ?, Success = ? WHERE ...", and five parameters bind in that order.
               // Number is not part of the WHERE clause, so every case in the batch is updated.
               updateCommand += string.Format("{0} = ? WHERE {1} = ? AND {2} = ? AND {3} = ?",
                  "Success", "ProductionTest", "MinorTest", ProductionTestCase_Batch);
               command.CommandText = updateCommand;
               // The fixed parameters must be added after the optional ones, because the '?'
               // placeholders are bound by position.
               command.Parameters.Add("pSuccess", SqlDbType.Bit).Value = success;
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
      /// Updates the post analysis result for the production test case with the supplied key.
      /// </summary>
      /// <param name="productionTest">The ID of the production test from which this production test originate.</param>
      /// <param name="minorTest">The Minor test name.</param>
      /// <param name="batch">Value representing the batch.</param>
      /// <param name="number">The insertion number.</param>
      /// <param name="postAnalysisSuccess">Flags if the post analysis was successful.</param>
      /// <param name="failReason">Reason for failure.</param>
      /// <param name="comment">Additional operator comment.</param>
      public void UpdateProductionTestCasePostAnalysis(int productionTest, string minorTest, int batch, int number, bool postAnalysisSuccess,
         string failReason, string comment)
      {
         // Follows the same dynamic SET pattern as UpdateProductionTestCase but writes the
         // post-analysis flag. It adds Number to the WHERE clause, so only the single insertion
         // identified by all four key values is changed. An empty fail reason or comment keeps the
         // stored text.
         OpenConnection();
         try
         {
            using (SqlCeCommand command = mainConnection.CreateCommand())
            {
               string updateCommand = string.Format("UPDATE {0} SET ", "ProductionTestCase");
               if (failReason != null && failReason.Length > 0)
               {
                  updateCommand += string.Format("{0} = ?, ", ProductionTestCase_FailReason_nullable);
                  command.Parameters.Add("pFailReason", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = failReason;
               }
               if (comment != null && comment.Length > 0)
               {
                  updateCommand += string.Format("{0} = ?, ", ProductionTestCase_Comment_nullable);
                  command.Parameters.Add("pComment", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = comment;
               }

               updateCommand += string.Format("{0} = ? WHERE {1} = ? AND {2} = ? AND {3} = ? AND {4} = ?",
                  ProductionTestCase_PostAnalysisOK_nullable, "ProductionTest", "MinorTest", ProductionTestCase_Batch, "Number");
               command.CommandText = updateCommand;
               // The post-analysis flag fills the last SET placeholder. The key parameters follow
               // in WHERE order: production test, minor test, batch, number.
               command.Parameters.Add("pPostAnalysis", SqlDbType.Bit).Value = postAnalysisSuccess;
               command.Parameters.Add("pProductionTest", SqlDbType.Int).Value = productionTest;
               command.Parameters.Add("pMinorTest", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = minorTest;
               command.Parameters.Add("pBatch", SqlDbType.Int).Value = batch;
               command.Parameters.Add("pNumber", SqlDbType.Int).Value = number;
               command.Prepare();
               command.ExecuteNonQuery();
            }
         }
         finally
         {
            CloseConnection();
         }
      }
   }
}
