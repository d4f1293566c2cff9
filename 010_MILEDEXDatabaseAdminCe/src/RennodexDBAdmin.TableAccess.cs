using System;
using System.Collections;
using System.Data.SqlServerCe;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using MILEDEX.Database;
using System.Data;
using Microsoft.Win32;

namespace MILEDEX.DatabaseAdminCe
{
	/// <summary>
	/// summary for RennodexDBAdmin
	/// </summary>
	public partial class RennodexDBAdmin : IDatabaseAdminCe
	{
		#region Local enum and classes

		/// <summary>
		/// Different database parts, to update transmit etc. 
		/// </summary>
		public enum DataBasePart : uint
		{
			/// <summary>
			/// All sets every bit, so each flag test in GetTablesInUpdateOrder passes and every
			/// optional table group is included.
			/// </summary>
			All = uint.MaxValue,
			/// <summary>
			/// Values are single bits so parts can be OR-ed together; no part uses bit value 1.
			/// </summary>
			PatientData = 2,
			Calibrations = 4,
			ProductionTests = 8,
			Service = 16,
			Racks_Chemistry_Definitions = 32,
			General = 64
		}

		/// <summary>
		/// Bottle numbers in the machine. 
		/// Note: There are total of 8 bottles, of which position 7 and 8 are restricted and should not be used in the production test. 
		/// Production tests sent to the machine from DP/GP should not use bottle 7 or 8 in the reagent. 
		/// However, service tests such as CALI runs may use bottle 7 and 8. 
		/// </summary>
		internal enum MachineBottlePositions : int
		{
			mbpPOSITION_1_ReagentSet = 1,
			mbpPOSITION_2_ReagentSet = 2,
			mbpPOSITION_3_ReagentSet = 3,
			mbpPOSITION_4_ReagentSet = 4,
			mbpPOSITION_5_ReagentSet = 5,
			mbpPOSITION_6_ReagentSet = 6,
			mbpPOSITION_7_Extra = 7,
			mbpPOSITION_8_Extra = 8,
		}

		private enum PositionToUpdate : int
		{
			ptuCalibrator = 0,
			ptuReagent = 1,
			ptuClear = 2
		}

		private enum DBBackupRequest : int
		{
			none= 0,
			backup = 1,
			restore = 2,
			delete = 3
		}

		/// <summary>
		/// Settles the quarantine copy of the backup database: it either replaces the current
		/// backup or is discarded.
		/// </summary>
		private class DbFileProcessing
		{
			bool _keepNewCopy;
			public DbFileProcessing(bool keepNewCopy)
			{
				_keepNewCopy = keepNewCopy;
			}

			public void UpdateBackupDB()
			{
				// Nothing happens unless a quarantine copy exists.
				if (File.Exists(DB_BACKUP_FULL_FILENAME_quarantine))
				{
					if (_keepNewCopy)
					{
						// File.Move throws if the target already exists, so the old backup is
						// deleted first.
						File.Delete(DB_BACKUP_FULL_FILENAME);
						File.Move(DB_BACKUP_FULL_FILENAME_quarantine, DB_BACKUP_FULL_FILENAME);
					}
					// When the new copy is kept, the move has already removed the quarantine file;
					// otherwise this discards it.
					File.Delete(DB_BACKUP_FULL_FILENAME_quarantine);
				}
			}
		}

		/// <summary>
		/// Holds one progress call's arguments so it can run later through a callback of the form
		/// void(object).
		/// </summary>
		private class ProgFeedback
		{
			OnDbTransmitProgressDelegateDB theDelegate;
			uint percent;
			string tableName;

			public ProgFeedback(OnDbTransmitProgressDelegateDB aDelegate, uint aPercent, string aTableName)
			{
				theDelegate = aDelegate;
				percent = aPercent;
				tableName = aTableName;
			}
			/// <summary>
			/// The state argument is ignored; the values come from the constructor.
			/// </summary>
			public void Call(object state)
			{
				theDelegate(percent, tableName);
			}
		}

		private class PointToDelete
		{
			public int Recording, ID;
			public PointToDelete(int aRecording, int anID)
			{
				Recording = aRecording;
				ID = anID;
			}
		}
		#endregion

		#region Get nominal control concentration depending on control type and analyte. 

		/// <summary>
		/// Get the nominal concentrations in the control samples. 
		/// </summary>
		/// <param name="CalibratorType">Control type used for the control sample.</param>
		/// <param name="AnalyteCode">Analyte of interest.</param>
		/// <returns>Concentration.</returns>
		public double GetNominalControlLevel(string CalibratorType, string AnalyteCode)
		{
			// The type and analyte names must match exactly, including case. Any unknown
			// combination falls through to 0.0.
			switch (CalibratorType)
			{
				case "AutoControlLow":
					switch (AnalyteCode)
					{
						case PRODUCTION_TEST_MAJOR_Glucose:
							return(CONTROLSAMPLE_LOW_GLUCOSE_CONCENTRATION);
						case "Lactate":
							return(CONTROLSAMPLE_LOW_LACTATE_CONCENTRATION);
						case "Pyruvate":
							return(CONTROLSAMPLE_LOW_PYRUVATE_CONCENTRATION);
						case "Glycerol":
							return(CONTROLSAMPLE_LOW_GLYCEROL_CONCENTRATION);
						case "Glutamate":
							return(CONTROLSAMPLE_LOW_GLUTAMATE_CONCENTRATION);
						case "Urea":
							return(CONTROLSAMPLE_LOW_UREA_CONCENTRATION);
					}
					break;
				case "AutoControlMedium":
					switch (AnalyteCode)
					{
						case PRODUCTION_TEST_MAJOR_Glucose:
							return(CONTROLSAMPLE_MEDIUM_GLUCOSE_CONCENTRATION);
						case "Lactate":
							return(CONTROLSAMPLE_MEDIUM_LACTATE_CONCENTRATION);
						case "Pyruvate":
							return(CONTROLSAMPLE_MEDIUM_PYRUVATE_CONCENTRATION);
						case "Glycerol":
							return(CONTROLSAMPLE_MEDIUM_GLYCEROL_CONCENTRATION);
						case "Glutamate":
							return(CONTROLSAMPLE_MEDIUM_GLUTAMATE_CONCENTRATION);
						case "Urea":
							return(CONTROLSAMPLE_MEDIUM_UREA_CONCENTRATION);
					}
					break;
				case "AutoControlHigh":
					switch (AnalyteCode)
					{
						case PRODUCTION_TEST_MAJOR_Glucose:
							return(CONTROLSAMPLE_ELEVATED_GLUCOSE_CONCENTRATION);
						case "Lactate":
							return(CONTROLSAMPLE_ELEVATED_LACTATE_CONCENTRATION);
						case "Pyruvate":
							return(CONTROLSAMPLE_ELEVATED_PYRUVATE_CONCENTRATION);
						case "Glycerol":
							return(CONTROLSAMPLE_ELEVATED_GLYCEROL_CONCENTRATION);
						case "Glutamate":
							return(CONTROLSAMPLE_ELEVATED_GLUTAMATE_CONCENTRATION);
						case "Urea":
							return(CONTROLSAMPLE_ELEVATED_UREA_CONCENTRATION);
					}
					break;
			}
			// Zero means "no nominal value". Callers cannot tell this apart from a real zero
			// concentration.
			return(0.0);
		}
		#endregion

		#region Get GetTablesInUpdateOrder.
		/// <summary>
		/// Get the tables to update in the correct order. 
		/// </summary>
		/// <param name="dataBaseParts">Database parts</param>
		/// <returns>Array of database names.</returns>
		public ArrayList GetTablesInUpdateOrder(uint dataBaseParts)
		{
			// The list order is the update order. Keep a table after the tables it depends on when
			// moving entries.
			ArrayList arrlstTablesInUpdateOrder = new ArrayList();
			// These three tables are always included, whatever parts are requested.
			arrlstTablesInUpdateOrder.Add("XYZPosition");
			arrlstTablesInUpdateOrder.Add("Machine");
			arrlstTablesInUpdateOrder.Add("LinearityInterval");

			// Tests one flag bit. For example, General | PatientData = 66 selects both the General
			// and PatientData groups.
			if ((dataBaseParts & (uint) DataBasePart.General) > 0)
			{
				arrlstTablesInUpdateOrder.Add(TABLENAME_Unit); 
				arrlstTablesInUpdateOrder.Add("CatheterLocation");
			}
			if ((dataBaseParts & (uint) DataBasePart.ProductionTests) > 0)
			{
				arrlstTablesInUpdateOrder.Add("ProductionTest");
				arrlstTablesInUpdateOrder.Add("MajorTest"); 
				arrlstTablesInUpdateOrder.Add("MinorTest");
				arrlstTablesInUpdateOrder.Add("ProductionTestCase");
				arrlstTablesInUpdateOrder.Add(TABLENAME_Sample); 
			}
			if ((dataBaseParts & (uint) DataBasePart.Racks_Chemistry_Definitions) > 0)
			{
				arrlstTablesInUpdateOrder.Add("Analyte");
				arrlstTablesInUpdateOrder.Add("CalibratorType");
				arrlstTablesInUpdateOrder.Add("RackType");
			}
			// Rack is listed between the two chemistry-definition groups. Its place in the order
			// is kept even when only some parts are requested.
			if ((dataBaseParts & (uint) DataBasePart.Calibrations) > 0)
			{ 
				arrlstTablesInUpdateOrder.Add(TABLENAME_Rack); 
			}
			// This is the second half of Racks_Chemistry_Definitions, placed after Rack.
			if ((dataBaseParts & (uint) DataBasePart.Racks_Chemistry_Definitions) > 0)
			{
				arrlstTablesInUpdateOrder.Add(TABLENAME_RackHolder); 
				arrlstTablesInUpdateOrder.Add("ReagentType");
				arrlstTablesInUpdateOrder.Add("ReagentCompositeType");
				arrlstTablesInUpdateOrder.Add(TABLENAME_CalibratorAnalyte);
				arrlstTablesInUpdateOrder.Add(TABLENAME_ReagentComposite); 
			}
			if ((dataBaseParts & (uint) DataBasePart.PatientData) > 0)
			{
				arrlstTablesInUpdateOrder.Add("Patient");
				arrlstTablesInUpdateOrder.Add("Admission");
				arrlstTablesInUpdateOrder.Add(TABLENAME_Events);
				arrlstTablesInUpdateOrder.Add("Recording");
			}
			// These tables are always included, whatever parts are requested.
			arrlstTablesInUpdateOrder.Add(TABLENAME_ReagentCompositeTypeLinData);
			arrlstTablesInUpdateOrder.Add(TABLENAME_ReagentTypeLinearityData); 
			arrlstTablesInUpdateOrder.Add(TABLENAME_ServiceCompositeType);
			arrlstTablesInUpdateOrder.Add("Calibration");
			arrlstTablesInUpdateOrder.Add("CalibrationInjection");
			arrlstTablesInUpdateOrder.Add(TABLENAME_CalibrationInjectionPoint);
			arrlstTablesInUpdateOrder.Add(TABLENAME_CalibratorResponseConstraint);
			arrlstTablesInUpdateOrder.Add("ControlSample");
			arrlstTablesInUpdateOrder.Add(TABLENAME_ControlSamplePoint);
			arrlstTablesInUpdateOrder.Add(TABLENAME_MDMeasurement);
			arrlstTablesInUpdateOrder.Add(TABLENAME_MDMeasurementPoint);
			arrlstTablesInUpdateOrder.Add(TABLENAME_RackTypeReagentCompositeTypeLnk);
			arrlstTablesInUpdateOrder.Add(TABLENAME_VialLocation);
			arrlstTablesInUpdateOrder.Add(TABLENAME_SynthesizedSolution);
			arrlstTablesInUpdateOrder.Add("BottlePosition");
			arrlstTablesInUpdateOrder.Add(TABLENAME_RackTypeCalibratorTypeLnk);
			return arrlstTablesInUpdateOrder;
		}
		#endregion

		#region ConstructInsertInto. 
		/// <summary>
		/// Construct "INSERT INTO" command text. 
		/// </summary>
		/// <param name="paramCount">Number of parameters in the list. </param>
		/// <returns></returns>
		private string InnerConstructInsertInto(int paramCount)
		{
			StringBuilder bld = new StringBuilder("INSERT INTO {0} ( ");
			StringBuilder valsBld = new StringBuilder(") VALUES (");

			for (int i = 1; i <= paramCount; i++)
			{
				// Emits "{1}", "{2}" and so on as format placeholders for the column names, which
				// ConstructInsertInto fills in.
				bld.Append(string.Format("{0}{1}{2}", "{", i, "}"));
				// SqlCe doesn't identify the named parameters and just uses the order, 
				// so the syntax does not use named parameters. 
				valsBld.Append("?");

				if (i != paramCount)
				{
					bld.Append(", ");
					valsBld.Append(", ");
				}

			}

			valsBld.Append(")");
			bld.Append(valsBld.ToString()); 

			return bld.ToString();
		}

		/// <summary>
		/// Finish construction of the "INSERT INTO" command text. 
		/// </summary>
		/// <param name="args">Text used for construct "INSERT INTO" command form. </param>
		/// <returns>"INSERT INTO" command text. </returns>
		private string ConstructInsertInto(params string[] args)
		{
			// args[0] is the table name and the rest are column names. For example, ("T","A","B")
			// gives "INSERT INTO T ( A, B) VALUES (?, ?)". The values must then be added as
			// parameters in the same column order.
			string sql = InnerConstructInsertInto(args.Length - 1); 
			return (string.Format(sql, args)); 
		}
		#endregion

		#region GetTable 
		/// <summary>
		/// Get all values from the database table.  
		/// </summary>
		/// <param name="tableName">Table name.</param>
		/// <returns>Data reader for read the data. </returns>
		public IDataReader GetTable(string tableName)
		{
			// The connection is neither opened nor closed here. The caller must keep
			// mainConnection open while it reads from the returned reader, and must dispose the
			// reader afterwards.
			SqlCeCommand cmd = mainConnection.CreateCommand();

			cmd.CommandText = string.Format("SELECT * FROM {0}", tableName);

			return cmd.ExecuteReader();
		}

		/// <summary>
		/// Get values from the database table. Used by AcceptFromSoftwareServer. 
		/// </summary>
		/// <param name="tableName">Table name.</param>
		/// <param name="whereColumn">columnName to use in WHERE clause.</param>
		/// <param name="dbType">The item type in the database to use in items of this table.</param>
		/// <param name="theValue">The value of the whereColumn.</param>
		/// <returns>A SqlCeDataReader </returns>
		public IDataReader GetTable(string tableName, string whereColumn, SqlDbType dbType, object theValue)
		{
			return (GetTable(tableName, whereColumn, dbType, 0, theValue, "=", "", false));
		}

		/// <summary>
		/// Get values from the database table. Used by AcceptFromSoftwareServer. 
		/// </summary>
		/// <param name="tableName">Table name.</param>
		/// <param name="whereColumn">columnName to use in WHERE clause.</param>
		/// <param name="dbType">The item type in the database to use in items of this table.</param>
		/// <param name="size">Size of item (used to define nvarchar length).</param>
		/// <param name="theValue">The value of the whereColumn.</param>
		/// <returns>A SqlCeDataReader </returns>
		public IDataReader GetTable(string tableName, string whereColumn, SqlDbType dbType, int size, object theValue)
		{
			return (GetTable(tableName, whereColumn, dbType, size, theValue, "=", "", false));
		}

		/// <summary>
		/// Get values from the database table. Used by AcceptFromSoftwareServer. 
		/// </summary>
		/// <param name="tableName">Table name.</param>
		/// <param name="whereColumn">columnName to use in WHERE clause.</param>
		/// <param name="dbType">The item type in the database to use in items of this table.</param>
		/// <param name="size">Size of item (used to define nvarchar length).</param>
		/// <param name="theValue">The value of the whereColumn.</param>
		/// <param name="comparison">Comparison used, = &lt; &gt; &lt;= &gt;=.</param>
		/// <param name="orderByColumn">OrderBy column. Empty to not use any Order by command. </param>
		/// <param name="ascendingOrder">true if ascending ordering, true to use a order by command with the ascending heading.</param>
		/// <returns>A SqlCeDataReader </returns>
		public IDataReader GetTable(string tableName, string whereColumn, SqlDbType dbType, int size, object theValue, string comparison, string orderByColumn, bool ascendingOrder)
		{
			SqlCeCommand cmd = mainConnection.CreateCommand();
			if (orderByColumn.Length == 0)
			{
				// comparison is inserted as text, so it must be one of =, <, >, <= or >=.
				cmd.CommandText = string.Format("SELECT * FROM {0} WHERE {1} {2} ?", tableName, whereColumn, comparison);
			}
			else
			{
				if (ascendingOrder)
					cmd.CommandText = string.Format("SELECT * FROM {0} WHERE {1} {2} ? ORDER BY {3} ASC", tableName, whereColumn, comparison, orderByColumn);
				else 
					cmd.CommandText = string.Format("SELECT * FROM {0} WHERE {1} {2} ? ORDER BY {3} DESC", tableName, whereColumn, comparison, orderByColumn);
			}

			// A size is given only for NVarChar; it sets the parameter length. For other types,
			// the size argument is ignored.
			if (dbType == SqlDbType.NVarChar)
				cmd.Parameters.Add("p", dbType, size).Value = theValue;
			else
				cmd.Parameters.Add("p", dbType).Value = theValue;
			cmd.Prepare();

			return cmd.ExecuteReader();
		}

		/// <summary>
		/// Get values from the database table. Used by AcceptFromSoftwareServer. 
		/// </summary>
		/// <param name="tableName">Table name.</param>
		/// <param name="whereColumns">Array list with columnNames to use in WHERE clause. Configured as ColumnName list. </param>
		/// <param name="dbTypes">Array list with the item types in the database. Configured a SqlDbTypes list. </param>
		/// <param name="sizes">Array list with the sizes of items (used to define nvarchar length). </param>
		/// <param name="values">Array list with the values of the whereColumns. </param>
		/// <param name="comparison">Comparison used, array list of = &lt; &gt; &lt;= &gt;=.</param>
		/// <param name="orderByColumn">OrderBy column. Empty to not use any Order by command. </param>
		/// <param name="ascendingOrder">true if ascending ordering, true to use a order by command with the ascending heading.</param>
		/// <returns>A SqlCeDataReader </returns>
		public IDataReader GetTable(string tableName, string[] whereColumns, SqlDbType[] dbTypes, int[] sizes, object[] values, 
			string[] comparison, string orderByColumn, bool ascendingOrder)
		{
			// whereColumns, dbTypes, sizes, values and comparison are matched by index and must
			// have at least whereColumns.Length entries.
			SqlCeCommand cmd = mainConnection.CreateCommand();
			if (orderByColumn.Length == 0)
			{
				cmd.CommandText = string.Format("SELECT * FROM {0} WHERE {1}", tableName, ConstructWhereParamPart(whereColumns, comparison, "AND")); 
			}
			else
			{
				if (ascendingOrder)
					cmd.CommandText = string.Format("SELECT * FROM {0} WHERE {1} ORDER BY {2} ASC", tableName, ConstructWhereParamPart(whereColumns, comparison, "AND"), orderByColumn);
				else 
					cmd.CommandText = string.Format("SELECT * FROM {0} WHERE {1} ORDER BY {2} DESC", tableName, ConstructWhereParamPart(whereColumns, comparison, "AND"), orderByColumn);
			}

			// Parameters are matched to the ? markers by position, so they are added in the same
			// order as the WHERE columns.
			for(int i=0;i<whereColumns.Length;i++)
			{
				if (dbTypes[i] == SqlDbType.NVarChar)
					cmd.Parameters.Add("p" + i.ToString(), dbTypes[i], sizes[i]).Value = values[i];
				else
					cmd.Parameters.Add("p" + i.ToString(), dbTypes[i]).Value = values[i];
			}
			cmd.Prepare();

			return cmd.ExecuteReader();
		}
		#endregion

		#region UpdateTable 
		/// <summary>
		/// Sets one column in every row whose whereColumn equals theWhereValue. The connection is
		/// opened here and closed again even if the command fails.
		/// </summary>
		public void UpdateTable(
			string tableName, 
			string setColumn, 
			string whereColumn, 
			SqlDbType setDbType, 
			SqlDbType whereDbType,
			int setSize,
			int whereSize,
			object theSetValue, 
			object theWhereValue)
		{
			OpenConnection(); 
			try
			{
				SqlCeCommand cmd = mainConnection.CreateCommand();
				try
				{
					cmd.CommandText = string.Format(
						"UPDATE {0} SET {1} = ? WHERE {2} = ?", 
						tableName, 
						setColumn, 
						whereColumn);

					// The pSet parameter must be added before pWhere, because the ? markers are
					// bound in order: SET first, then WHERE.
					if (setDbType == SqlDbType.NVarChar)
						cmd.Parameters.Add("pSet", setDbType, setSize).Value = theSetValue;
					else
						cmd.Parameters.Add("pSet", setDbType).Value = theSetValue;

					if (whereDbType == SqlDbType.NVarChar)
						cmd.Parameters.Add("pWhere", whereDbType, whereSize).Value = theWhereValue;
					else
						cmd.Parameters.Add("pWhere", whereDbType).Value = theWhereValue;
					cmd.Prepare();

					cmd.ExecuteNonQuery();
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
		/// Sets several columns in the matching rows. There must be at least one SetColumn; the
		/// WHERE clause is appended only after the last one.
		/// </summary>
		public void UpdateTable(
			string tableName, 
			SetColumn[] setColumns, 
			string whereColumn, 
			SqlDbType whereDbType,
			int whereSize,
			object theWhereValue)
		{
			OpenConnection(); 
			try
			{
				SqlCeCommand cmd = mainConnection.CreateCommand();
				try
				{
					string sql = string.Format(
						"UPDATE {0} SET ", 
						tableName); 

					for (int i = 0; i < setColumns.Length; i++)
					{
						SetColumn setCol = setColumns[i]; 
						// For the last column, the WHERE clause is appended, so the SQL reads
						// "UPDATE T SET A = ?, B = ? WHERE C = ?".
						if (i == setColumns.Length - 1)
						{
							sql += string.Format(
								"{0} = ? WHERE {1} = ?", 
								setCol.Name, 
								whereColumn);						
						}
						else 
						{
							sql += string.Format(
								"{0} = ?, ", 
								setCol.Name);						
						}
						// The SET parameters are added in loop order. pWhere is added after the
						// loop, which matches the order of the ? markers.
						if (setCol.DbType == SqlDbType.NVarChar)
							cmd.Parameters.Add("pSet" + i.ToString(), setCol.DbType, setCol.Size).Value = setCol.Value;
						else
							cmd.Parameters.Add("pSet" + i.ToString(), setCol.DbType).Value = setCol.Value;
					} 
					cmd.CommandText = sql; 
				
					if (whereDbType == SqlDbType.NVarChar)
						cmd.Parameters.Add("pWhere", whereDbType, whereSize).Value = theWhereValue;
					else
						cmd.Parameters.Add("pWhere", whereDbType).Value = theWhereValue;
					cmd.Prepare();

					cmd.ExecuteNonQuery();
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
		/// There is no WHERE clause, so every row in the table gets the new value.
		/// </summary>
		public void UpdateTable(string tableName, string setColumn,
			SqlDbType setDbType,
			int setSize,
			object theSetValue)
		{
			OpenConnection(); 
			try
			{
				SqlCeCommand cmd = mainConnection.CreateCommand();
				try
				{
					cmd.CommandText = string.Format(
						"UPDATE {0} SET {1} = ?", 
						tableName, setColumn);

					if (setDbType == SqlDbType.NVarChar)
						cmd.Parameters.Add("pSet", setDbType, setSize).Value = theSetValue;
					else
						cmd.Parameters.Add("pSet", setDbType).Value = theSetValue;
					cmd.Prepare();

					cmd.ExecuteNonQuery();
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
		#endregion

		#region GetSingle - single value. 
		/// <summary>
		/// Get a single value in the database. 
		/// </summary>
		/// <param name="tableName">Name of the table.</param>
		/// <param name="columnName">Name of the column in the table.</param>
		/// <returns>Value from the database (cast to an object).</returns>
		public object GetSingle(string tableName, string columnName) 
		{
			// Returns null when the query finds no row or throws, because the exception is
			// swallowed.
			OpenConnection(); 
			object theValue = null;
			try
			{
				SqlCeCommand cmd = mainConnection.CreateCommand();
				try
				{
					// ExecuteScalar returns only the first column of the first row. If several
					// rows exist, which row comes back is not fixed, since there is no ORDER BY.
					cmd.CommandText = string.Format("SELECT {0} FROM {1}", columnName, tableName); 
					cmd.Prepare(); 

					try
					{
						theValue = cmd.ExecuteScalar(); 
					}
					catch
					{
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
			return theValue; 
		}

		/// <summary>
		/// Get a single value in the database. 
		/// </summary>
		/// <param name="tableName">Name of the table.</param>
		/// <param name="columnName">Name of the column in the table.</param>
		/// <param name="whereColumn">Column in where clause.</param>
		/// <param name="dbType">The item type in the database to use in items of this table.</param>
		/// <param name="size">Size of item (used to define nvarchar length).</param>
		/// <param name="theValue">Where clause variable.</param>
		/// <returns>Value from the database (cast to an object).</returns>
		public object GetSingle(string tableName, string columnName, string whereColumn, SqlDbType dbType, int size, object theValue)
		{
			OpenConnection(); 
			try
			{
				SqlCeCommand cmd = mainConnection.CreateCommand();
				object theResult = null;
				try
				{
					cmd.CommandText = string.Format("SELECT {0} FROM {1} WHERE {2} = ?", columnName, tableName, whereColumn);
					if (dbType == SqlDbType.NVarChar)
						cmd.Parameters.Add("p", dbType, size).Value = theValue;
					else
						cmd.Parameters.Add("p", dbType).Value = theValue;
					// Any failure is swallowed and null is returned, so null means either "no row"
					// or "error".
					try
					{
						theResult = cmd.ExecuteScalar();
					}
					catch
					{
					}
				}
				finally
				{
					cmd.Dispose(); 
				}
				return theResult; 
			}
			finally
			{
				CloseConnection(); 
			}
		}

		/// <summary>
		/// Get a single value in the database. 
		/// </summary>
		/// <param name="tableName">Name of the table.</param>
		/// <param name="columnName">Name of the column in the table.</param>
		/// <param name="whereColumn">Column in where clause.</param>
		/// <param name="andColumn">Additional column in where clause "AND".</param>
		/// <param name="dbType">The item type in the database to use in items of this table.</param>
		/// <param name="size">Size of item (used to define nvarchar length).</param>
		/// <param name="theValue">Where clause variable.</param>
		/// <param name="andValue">And Where clause variable, i.e. whereColumn = theValue AND andColumn = andValue.</param>
		/// <returns>Value from the database (cast to an object).</returns>
		private object GetSingle(string tableName, string columnName, 
			string whereColumn, string andColumn, 
			SqlDbType dbType, int size, object theValue, object andValue)
		{
			// The connection is neither opened nor closed here; the caller must have it open.
			SqlCeCommand cmd = mainConnection.CreateCommand();
			object theResult = null;
			try
			{
				cmd.CommandText = string.Format("SELECT {0} FROM {1} WHERE {2} = ? and {3} = ?", 
					columnName, tableName, whereColumn, andColumn);
				// Both WHERE values use the same dbType and size, so both columns must have the
				// same type.
				if (dbType == SqlDbType.NVarChar)
					cmd.Parameters.Add("p1", dbType, size).Value = theValue;
				else
					cmd.Parameters.Add("p1", dbType).Value = theValue;
				if (dbType == SqlDbType.NVarChar)
					cmd.Parameters.Add("p2", dbType, size).Value = andValue;
				else
					cmd.Parameters.Add("p2", dbType).Value = andValue;
				try
				{
					theResult = cmd.ExecuteScalar(); 
				}
				catch(Exception ex)
				{
					MessageBox.Show("Error: " + ex.Message, "Database access error"); 
				}
			}
			finally
			{
				cmd.Dispose(); 
			}
			return theResult; 
		}		
		#endregion
		
		public void DeleteFromTable(string tableName, object whereColumn, SqlDbType dbType, int size, object theValue)
		{
            // Wraps the single condition in one-element arrays and passes them to the multi-column
            // overload.
            DeleteFromTable(tableName, new object[] { whereColumn }, new SqlDbType[] { dbType }, new int[] { size }, new object[] { theValue });
		}

		#region ConstructWhereParamPart
		/// <summary>
		/// Construct WHERE part of an SQL expression from an array of objects. 
		/// </summary>
		/// <param name="theObjects">An object array of the columns detected in the WHERE part. </param>
		/// <param name="separator">Usually "OR" or "AND", used to separate the theObjects in the array. </param>
		/// <returns></returns>
		private string ConstructWhereParamPart(object[] theObjects, string separator)
		{
			StringBuilder bld = new StringBuilder();

            // Example: ["A","B"] with "AND" gives " A = ? AND B = ? ". An empty array gives an
            // empty string.
            for (int i = 0; i < theObjects.Length; i++)
            {
                object obj = theObjects[i];
                bld.Append(string.Format(" {0} = ? ", obj));
                if (i < theObjects.Length - 1)
                    bld.Append(separator); 
            }
			return bld.ToString(); 
		}

		/// <summary>
		/// Construct WHERE part of an SQL expression from column names and their comparison operators. 
		/// </summary>
		/// <param name="theWhereColumnNames">The columns used in the WHERE part. </param>
		/// <param name="comparison">Comparison used for each column, = &lt; &gt; &lt;= &gt;=.</param>
		/// <param name="separator">Usually "OR" or "AND", used to separate the columns. </param>
		/// <returns></returns>
		private string ConstructWhereParamPart(string[] theWhereColumnNames, string[] comparison, string separator)
		{
			StringBuilder bld = new StringBuilder();

			// comparison must have an entry for each column name, matched by index.
			for (int i = 0; i < theWhereColumnNames.Length; i++)
			{
				bld.Append(string.Format(" {0} {1} ? ", theWhereColumnNames[i], comparison[i]));
				if (i < theWhereColumnNames.Length - 1)
					bld.Append(separator); 
			}
			return bld.ToString(); 
		}
		#endregion
		
		/// <summary>
		/// whereColumns, dbTypes, sizes and values are matched by index. An empty whereColumns
		/// array leaves nothing after WHERE.
		/// </summary>
		public void DeleteFromTable(string tableName, object[] whereColumns, SqlDbType[] dbTypes, int[] sizes, object[] values)
		{
			OpenConnection(); 
			try
			{
				SqlCeCommand cmd = mainConnection.CreateCommand();
				try
				{
					cmd.CommandText = string.Format("DELETE {0} WHERE " + ConstructWhereParamPart(whereColumns, "AND"), tableName);
					// Parameters are added in column order to match the positional ? markers.
					for(int i=0;i<whereColumns.Length;i++)
					{
						if (dbTypes[i] == SqlDbType.NVarChar)
							cmd.Parameters.Add("p" + i.ToString(), dbTypes[i], sizes[i]).Value = values[i];
						else
							cmd.Parameters.Add("p" + i.ToString(), dbTypes[i]).Value = values[i];
					}
					cmd.Prepare();

					cmd.ExecuteNonQuery();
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

		#region TransmitDatabase
		/// <summary>
		/// Transmit the database using the delegate provided. 
		/// </summary>
		/// <param name="machineIdentifier">The machine identifier.</param>
		/// <param name="xmlCallback">The delegate used to send the xml document to the SoftwareServer.</param>
		/// <param name="progressCallback">Delegate used to provide progress feedback.</param>
		public void TransmitDatabase(string machineIdentifier, 
			OnTableXmlDataDelegateDB xmlCallback, 
			OnDbTransmitProgressDelegateDB progressCallback)
		{
			// Reset cancel flag. 
			sendDatabaseToServerCanceled = false; 

			MiledexDbToXml miledexDbDataToXml = new MiledexDbToXml();
			miledexDbDataToXml.OnSendDataToServer += new SendDataToServerDelegate(xmlCallback);
			string tableName = ""; 
			OpenConnection(); 
			try
			{
				// Passing uint.MaxValue sends every table group, in dependency order.
				ArrayList arrlstTableInUpdateOrder = GetTablesInUpdateOrder(uint.MaxValue);

				for (int i = 0; i < arrlstTableInUpdateOrder.Count; i++)
				{
					tableName = (string) arrlstTableInUpdateOrder[i];
					// Cancellation is checked only between tables. The table being read when stop
					// is requested is still finished.
					if (sendDatabaseToServerCanceled)
					{
						// A null document with the text "Canceled" tells the receiver that the
						// transfer stopped at this table.
						xmlCallback(null, tableName, "Canceled"); 
						return; 
					}
					// Percent is measured before the table is sent. For example, table 3 of 30
					// reports 10, and the last table reports below 100.
					progressCallback((uint) (i * 100 / arrlstTableInUpdateOrder.Count), tableName); 
					miledexDbDataToXml.ReadAndQueue(machineIdentifier, tableName, GetTable(tableName));
					// The reader returned by GetTable depends on this connection. ReadAndQueue
					// must finish with it before the connection is closed.
					CloseConnection(); // Closing allows each table to be processed separately - saving memory. 
					Thread.Sleep(NVARCHAR_DEFAULT_SIZE); 
					OpenConnection(); // This is done to allow other thread to use the connection. 
				}
			}
			catch(Exception ex)
			{
				// Any failure ends the whole transfer. It is reported through the same callback
				// with a null document and the name of the table that failed.
				xmlCallback(null, tableName, string.Format("Error : {0}", ex.Message)); 
			}
			finally
			{
				CloseConnection(); 
			}
		}

		/// <summary>
		/// Stop transmitting the database. 
		/// </summary>
		public void StopTransmitDatabase()
		{
			// This only sets a flag; TransmitDatabase sees it before starting the next table.
			sendDatabaseToServerCanceled = true; 
		}
		#endregion

		/// <summary>
		/// Fetch calibrations for an instrument. 
		/// </summary>
		/// <param name="blank">If blank flag is true, only results from blank is fetched, else results from all other injections types but blank is fetched. </param>
		/// <param name="aReagentType">The type of reagent used in the injection.</param>
		/// <returns>Data reader for providing access to the informations.</returns>
		public IDataReader FetchCalibrations(bool blank, string aReagentType)
		{
			SqlCeCommand cmd = mainConnection.CreateCommand();
			// The ? markers bind in order: ReagentType first, then the blank flag. Results come
			// newest first.
			cmd.CommandText = string.Format("SELECT {0}.* FROM {0} INNER JOIN {1} ON {0}.{2} = {1}.{3} WHERE {1}.{4} = ? AND {0}.{5} = ? ORDER BY {0}.{6} DESC",
				"CalibrationInjection", "Calibration", "Calibration", "ID", "ReagentType", CalibrationInjection_Blank, "InjectionTime");

			// Parameters are added in the same order as the ? markers.
			cmd.Parameters.Add("pReagentType", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = aReagentType;
			cmd.Parameters.Add("pBlank", SqlDbType.Bit).Value = blank;
			cmd.Prepare();

			return cmd.ExecuteReader();
		}

		/// <summary>
		/// Fetch MDMeasurement samples. 
		/// </summary>
		/// <param name="analyteCode">Analyte code for the measurement sample.</param>
		/// <returns>IDataReader with result from data base. </returns>
		public IDataReader FetchMDSamples(string analyteCode)
		{
			SqlCeCommand cmd = mainConnection.CreateCommand();
			// Filters the measurements by the analyte of their recording, newest first. The
			// connection must already be open.
			cmd.CommandText = string.Format("SELECT {0}.* FROM {0} INNER JOIN {1} ON {0}.{2} = {1}.{3} WHERE {1}.{4} = ? ORDER BY {0}.{5} DESC",
				TABLENAME_MDMeasurement, "Recording", "Recording", "ID", "Analyte", "InjectionTime");

			cmd.Parameters.Add("pAnalyteCode", SqlDbType.NVarChar, NVARCHAR_DEFAULT_SIZE).Value = analyteCode;
			cmd.Prepare();

			return cmd.ExecuteReader();
		}
	}

	/// <summary>
	/// Delegate used to send an xml document of a table to the server. 
	/// </summary>
	/// <param name="xmlDoc">Xml byte array (xml data).</param>
	/// <param name="tableName">Name of the table.</param>
	/// <param name="error">Error text, if any.</param>
	public delegate void SendDataToServerDelegate(byte[] xmlDoc, string tableName, string error);

	/// <summary>
	/// 
	/// </summary>
	/// <param name="xmlDoc">Xml byte array (xml data).</param>
	public delegate void TestDelegate(byte[] xmlDoc);
}
