using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using System.Text;
using System.Windows.Forms;
using MILEDEX.Database;
using MILEDEX.AutoControlSamples;
using MILEDEX.CannulaStop;
using MILEDEX.Chemistry;
using MILEDEX.Commands;
using MILEDEX.DeviceProxies;
using MILEDEX.SeriesBase;
using MILEDEX.ViewLibrary;
using MILEDEX.Data;
using MILEDEX.Scheduling;
using MILEDEX.Common;
using MILEDEX.ViewLibrary.DataClasses;
using MILEDEX.RennodexErrors;
using MILEDEX.ViewLibrary.Enumerations;
using Delegates = MILEDEX.ViewLibrary.Delegates;

namespace MILEDEX.CoreLibrary
{
	internal partial class DBController
	{
		/// <summary>
		/// Selects which Machine counter column UpdateUptimeData writes; each member maps to
		/// exactly one column name in the switch there.
		/// </summary>
		internal enum UpTimeDataType
		{
			uptimeAnalysisCycles,
			uptimeRinseCycles,
			totalStartups,
			uptimeCleaningRacks,
		}

		/// <summary>
		/// Backing field for GetUniqueInstance, created on the first call.
		/// </summary>
		private static DBController uniqueInstance = null;
		/// <summary>
		/// Returns the one shared controller. Callers must attach a database handler with
		/// AttachDBHandler before any other member is used, since every member goes through
		/// theRennodexDBAdmin.
		/// </summary>
		internal static DBController GetUniqueInstance()
		{
			if (uniqueInstance == null)
			{
				uniqueInstance = new DBController();
			}
			return uniqueInstance;
		}

		internal const int SAMPLE_INTERVAL_WATER_VALUE = 1000;
		/// <summary>
		/// Turns the stored TimeInMs of each curve point into seconds; for example, 2500 ms becomes
		/// 2.5 s, which both places the point in time and is the t fed into the cubic.
		/// </summary>
		private const int MS_PER_SECOND = 1000;

		/// <summary>
		/// Every database call goes through this handler. It stays null until AttachDBHandler sets
		/// it, so any member called before that throws a NullReferenceException.
		/// </summary>
		private MILEDEX.Database.IDatabaseAdminCe theRennodexDBAdmin = null;

		private CalibrationManager theCalibrationManager = CalibrationManager.GetUniqueInstance();
		/// <summary>
		/// Receives rack-injected events, both through the handler delegate wired to each rack
		/// holder and through direct calls in LoadMachineSetup.
		/// </summary>
		private RackManager theRackManager = RackManager.GetUniqueInstance();

		/// <summary>
		/// These are fixed column positions in the reader that GetProductionTestCases returns. Rows
		/// are read by position, not by name, so these values must match that query's column order.
		/// </summary>
		private const int COLUMN_majorTest = 0;
		private const int COLUMN_minorTest = 1;
		private const int COLUMN_batch = 2;
		private const int COLUMN_number = 3;
		private const int COLUMN_success = 4;
		private const int COLUMN_postAnalysisOK = 5;
		private const int COLUMN_value = 6;
		private const int COLUMN_failReason = 7;
		private const int COLUMN_comment = 8;

		/// <summary>
		/// Holds the last reagent set that DoGetRack returned for a reagent-set request. A later
		/// request equal to it is answered from here without touching the database. A failed
		/// rack-type lookup resets it to null, and so does a set that fails the usage filter.
		/// </summary>
		private ReagentSet lastReturnedReagentSet = null;
		
		private DBController()
		{
		}

		/// <summary>
		/// Only stores the reference; nothing is opened here.
		/// </summary>
		internal void AttachDBHandler(IDatabaseAdminCe theDatabaseHandler)
		{
			this.theRennodexDBAdmin = theDatabaseHandler;
		}

		internal void OpenDatabase()
		{
			theRennodexDBAdmin.OpenConnection();
		}

		internal void CloseDatabase()
		{
			theRennodexDBAdmin.CloseConnection();
		}

		/// <summary>
		/// Stamps the shutdown time in the Machine table before asking the handler to close every
		/// connection. The number returned is whatever TotalCloseConnection reports.
		/// </summary>
		internal int ForceCloseDatabase()
		{
			theRennodexDBAdmin.UpdateTable("Machine", "ShutdownTimestamp", SqlDbType.DateTime, 0, DateTime.Now);
			return theRennodexDBAdmin.TotalCloseConnection(true);
		}

		/// <summary>
		/// Does the same write as ForceCloseDatabase but closes nothing; the result is always true.
		/// </summary>
		public bool SetShutdownTimestampNow()
		{
			theRennodexDBAdmin.UpdateTable("Machine", "ShutdownTimestamp", SqlDbType.DateTime, 0, DateTime.Now);
			return true;
		}

		/// <summary>
		/// Returns DateTime.MinValue both when no shutdown time is stored and when the stored time
		/// is later than now, so callers see both cases as no usable timestamp.
		/// </summary>
		internal DateTime GetShutdownTimestamp()
		{
			object o = theRennodexDBAdmin.GetSingle("Machine", "ShutdownTimestamp");
			if (o == DBNull.Value)
			{
				return DateTime.MinValue;
			}

			DateTime timestamp = (DateTime) o;
			if (timestamp > DateTime.Now)
			{
				return DateTime.MinValue;
			}

			return timestamp;
		}

		internal void UnlockDatabase()
		{
			theRennodexDBAdmin.UnlockDatabase();
		}

		internal void CreateBlankDatabase()
		{
			theRennodexDBAdmin.CreateBlankDatabase();
		}

		internal void UpdateMachine(string serialNo, string columnName, SqlDbType dbType, object theValue)
		{
			theRennodexDBAdmin.UpdateMachine(serialNo, columnName, dbType, theValue);
		}

		internal string GetMachineSerialNo()
		{
			return theRennodexDBAdmin.GetMachineSerialNo();
		}

		internal void SetMachineSerialNo(string newSerialNo)
		{
			theRennodexDBAdmin.SetMachineSerialNo(newSerialNo);
		}

		/// <summary>
		/// Reads the warning time and service interval (both stored as ticks) and the last service
		/// date from the Machine row. If any of them is null it returns false, and the out values
		/// keep whatever was filled before that column (interval 366 days and MinValue dates at the
		/// start). Otherwise nextService is lastService plus the interval, and the result turns
		/// true once now passes lastService plus the warning time. For example, a 300-day warning
		/// and a 365-day interval after a service at day 0 give a nextService at day 365 and true
		/// from day 300 on.
		/// </summary>
		internal bool NeedsService(out DateTime nextService, out DateTime lastService, out TimeSpan serviceInterval)
		{
			nextService = DateTime.MinValue;
			lastService = DateTime.MinValue;
			serviceInterval = new TimeSpan(366, 0, 0, 0);

			// The finally block closes this connection on every path, including the early false
			// returns.
			theRennodexDBAdmin.OpenConnection();

			try
			{
				object o;

				o = theRennodexDBAdmin.GetSingle("Machine", "ServiceWarningTime");
				if (o == DBNull.Value)
				{
					return false;
				}
				TimeSpan warningTime = new TimeSpan((long)o);

				o = theRennodexDBAdmin.GetSingle("Machine", "ServiceIntervalTime");
				if (o == DBNull.Value)
				{
					return false;
				}
				serviceInterval = new TimeSpan((long)o);

				o = theRennodexDBAdmin.GetSingle("Machine", "ServiceLastService");
				if (o == DBNull.Value)
				{
					return false;
				}
				lastService = (DateTime)o;

				nextService = lastService.Add(serviceInterval);

				return (DateTime.Now > lastService.Add(warningTime));
			}
			finally
			{
				theRennodexDBAdmin.CloseConnection();
			}
		}

		/// <summary>
		/// Writes now as the last service time under the serial number the handler reports, which
		/// restarts the NeedsService countdown.
		/// </summary>
		internal void SetServicePerformed()
		{
			theRennodexDBAdmin.UpdateMachine(GetMachineSerialNo(), "ServiceLastService", SqlDbType.DateTime, DateTime.Now);
		}

		internal void AddRequestToBackupDB()
		{
			theRennodexDBAdmin.AddRequestToBackupDB();
		}

		#region XYZPosition

		/// <summary>
		/// Builds one XYZPositionInfo per row. A null Name becomes an empty string, and each
		/// optional axis gets an active flag that is false, with value 0, when its column is null.
		/// ID and XPos are read without a null check, so those columns must hold values.
		/// </summary>
		public XYZPositionInfo[] GetXYZPositions()
		{
			this.theRennodexDBAdmin.OpenConnection();
			try
			{
				List<XYZPositionInfo> result = new List<XYZPositionInfo>();

				using (IDataReader rdr = this.theRennodexDBAdmin.GetTable("XYZPosition"))
				{
					try
					{
						while (rdr.Read())
						{
							int iPos;
							iPos = rdr.GetOrdinal("Name");
							int iPosZ, iPosRea, iPosHatch, iStepsAfterSensor;
							iPosZ = rdr.GetOrdinal("ZPos");
							iPosRea = rdr.GetOrdinal("ReaPos");
							iPosHatch = rdr.GetOrdinal("HatchPos");
							iStepsAfterSensor = rdr.GetOrdinal("StepsAfterSensor");

							String name = "";
							if (!rdr.IsDBNull(iPos))
							{
								name = rdr.GetString(iPos);
							}

							uint zPos = 0;
							// A null column means this axis is not used for the position; the
							// flag, not the zero value, carries that meaning into XYZPositionInfo.
							bool zPosActive = !rdr.IsDBNull(iPosZ);
							if (zPosActive) { zPos = (uint)rdr.GetInt32(iPosZ); }
							uint reaPos = 0;
							bool reaPosActive = !rdr.IsDBNull(iPosRea);
							if (reaPosActive) { reaPos = (uint)rdr.GetInt32(iPosRea); }
							uint hatchPos = 0;
							bool hatchPosActive = !rdr.IsDBNull(iPosHatch);
							if (hatchPosActive) { hatchPos = (uint)rdr.GetInt32(iPosHatch); }
							uint stepsAfterSensor = 0;
							bool stepsAfterSensorActive = !rdr.IsDBNull(iStepsAfterSensor);
							if (stepsAfterSensorActive) { stepsAfterSensor = (uint)rdr.GetInt32(iStepsAfterSensor); }

							XYZPositionInfo anInfo = new XYZPositionInfo(rdr.GetInt32(rdr.GetOrdinal("ID")),
								name, (uint)rdr.GetInt32(rdr.GetOrdinal("XPos")),
								zPosActive, zPos,
								reaPosActive, reaPos,
								hatchPosActive, hatchPos,
								stepsAfterSensorActive, stepsAfterSensor);

							result.Add(anInfo);
						}
					}
					finally
					{
						rdr.Close();
					}
				}

				return result.ToArray();
			}
			finally
			{
				this.theRennodexDBAdmin.CloseConnection();
			}
		}

		/// <summary>
		/// Looks up one row by name and returns null when none exists; the null return at the end
		/// is reached only when Read finds no row.
		/// </summary>
		public XYZPositionInfo GetXYZPosition(string name)
		{
			this.theRennodexDBAdmin.OpenConnection();
			try
			{
				using (IDataReader rdr = this.theRennodexDBAdmin.GetTable("XYZPosition", "Name", SqlDbType.NVarChar, 50, name))
				{
					try
					{
						if (rdr.Read())
						{
							int iPos;
							iPos = rdr.GetOrdinal("Name");
							int iPosZ, iPosRea, iPosHatch, iStepsAfterSensor;
							iPosZ = rdr.GetOrdinal("ZPos");
							iPosRea = rdr.GetOrdinal("ReaPos");
							iPosHatch = rdr.GetOrdinal("HatchPos");
							iStepsAfterSensor = rdr.GetOrdinal("StepsAfterSensor");

							string tmpName = "";
							if (!rdr.IsDBNull(iPos))
							{
								tmpName = rdr.GetString(iPos);
							}

							// string.Equals is ordinal and case-sensitive, so a stored name that
							// differs from the argument in any character or in case stops the call
							// with an ApplicationException.
							if (!tmpName.Equals(name))
							{
								throw new ApplicationException("Something rutten in the state of Denmark...");
							}

							uint zPos = 0;
							bool zPosActive = !rdr.IsDBNull(iPosZ);
							if (zPosActive) { zPos = (uint)rdr.GetInt32(iPosZ); }
							uint reaPos = 0;
							bool reaPosActive = !rdr.IsDBNull(iPosRea);
							if (reaPosActive) { reaPos = (uint)rdr.GetInt32(iPosRea); }
							uint hatchPos = 0;
							bool hatchPosActive = !rdr.IsDBNull(iPosHatch);
							if (hatchPosActive) { hatchPos = (uint)rdr.GetInt32(iPosHatch); }
							uint stepsAfterSensor = 0;
							bool stepsAfterSensorActive = !rdr.IsDBNull(iStepsAfterSensor);
							if (stepsAfterSensorActive) { stepsAfterSensor = (uint)rdr.GetInt32(iStepsAfterSensor); }

							return new XYZPositionInfo(rdr.GetInt32(rdr.GetOrdinal("ID")),
								tmpName, (uint)rdr.GetInt32(rdr.GetOrdinal("XPos")),
								zPosActive, zPos,
								reaPosActive, reaPos,
								hatchPosActive, hatchPos,
								stepsAfterSensorActive, stepsAfterSensor);
						}
					}
					finally
					{
						rdr.Close();
					}
				}
			}
			finally
			{
				this.theRennodexDBAdmin.CloseConnection();
			}
			return null;
		}

		/// <summary>
		/// Writes every column of the row with this PositionID, Name included. An axis whose Use
		/// flag is off is stored as DBNull, which GetXYZPositions and UpdateXYZPosition read back
		/// as inactive.
		/// </summary>
		public void SetXYZPosition(XYZPositionInfo value)
		{
			SetColumn[] columns = 
			{
				new SetColumn("Name", SqlDbType.NVarChar, 50, value.Name),
				new SetColumn("XPos", SqlDbType.Int, 0, value.XPosition),
				new SetColumn("ZPos", SqlDbType.Int, 0, value.UseZPosition ? (object)value.ZPosition : (object)DBNull.Value),
				new SetColumn("ReaPos", SqlDbType.Int, 0, value.UseReaPosition ? (object)value.ReaPosition : (object)DBNull.Value),
				new SetColumn("HatchPos", SqlDbType.Int, 0, value.UseHatchPosition ? (object)value.HatchPosition : (object)DBNull.Value),
				new SetColumn("StepsAfterSensor", SqlDbType.Int, 0, value.UseStepsAfterSensor ? (object)value.StepsAfterSensor : (object)DBNull.Value)
			};

			theRennodexDBAdmin.UpdateTable("XYZPosition", columns, "ID", SqlDbType.Int, 0, value.PositionID);
		}

		/// <summary>
		/// Updates only XPos in the row whose Name equals posName; the Rea and Hatch variants below
		/// work the same way on their own columns.
		/// </summary>
		public void UpdateXYZPosition_X(string posName, int newXValue)
		{
			theRennodexDBAdmin.UpdateTable("XYZPosition", "XPos", "Name", SqlDbType.Int, SqlDbType.NVarChar, 0, 50, newXValue, posName);
		}

		public void UpdateXYZPosition_Rea(string posName, int newReaValue)
		{
			theRennodexDBAdmin.UpdateTable("XYZPosition", "ReaPos", "Name", SqlDbType.Int, SqlDbType.NVarChar, 0, 50, newReaValue, posName);
		}

		public void UpdateXYZPosition_Hatch(string posName, int newHatchValue)
		{
			theRennodexDBAdmin.UpdateTable("XYZPosition", "HatchPos", "Name", SqlDbType.Int, SqlDbType.NVarChar, 0, 50, newHatchValue, posName);
		}

		/// <summary>
		/// Fetches the serial number first, because the handler reads machine parameters per serial
		/// number; the value comes back as a string.
		/// </summary>
		public string GetMachineParameter(string columnName)
		{
            string serialNo = theRennodexDBAdmin.GetMachineSerialNo();
            return theRennodexDBAdmin.GetMachineParameter(serialNo, columnName);
		}

		#endregion

		#region Export, import and backup

		#region Database clone/Backup/Export

		/// <summary>
		/// Wraps the two view-layer callbacks in the database layer's delegate types and leaves the
		/// transfer to the handler, which StopTransmitDatabase can ask to stop.
		/// </summary>
		public void TransmitDatabase(String machineIdentifier, Delegates.OnTableXmlDataDelegate xmlCallback, Delegates.OnDbTransmitProgressDelegate progressCallback)
		{
			theRennodexDBAdmin.TransmitDatabase(machineIdentifier, new OnTableXmlDataDelegateDB(xmlCallback), new OnDbTransmitProgressDelegateDB(progressCallback));
		}

		public void StopTransmitDatabase()
		{
			theRennodexDBAdmin.StopTransmitDatabase();
		}

		#endregion

		#region Import

		#region Raw data

		/// <summary>
		/// Collects water value and offset pairs from calibration injections, MD measurements and
		/// control samples, as the three flags select, all under one connection. The combined list
		/// is then sorted with WaterValueData's own comparison, so rows from the three tables end
		/// up interleaved.
		/// </summary>
		internal WaterValueData[] GetWaterValues(bool includeCalibrations, bool includeMdMeasurements, bool includeControl)
		{
			List<WaterValueData> result = new List<WaterValueData>();
			try
			{
				this.theRennodexDBAdmin.OpenConnection();

				#region Calibrations

				if (includeCalibrations)
				{
					using (IDataReader rdr = this.theRennodexDBAdmin.GetTable("CalibrationInjection"))
					{
						try
						{
							int iTimestamp = rdr.GetOrdinal("InjectionTime");
							int iWaterValue = rdr.GetOrdinal("WaterValue");
							int iOffset = rdr.GetOrdinal("Offset");
							while (rdr.Read())
							{
								result.Add(new WaterValueData(rdr.GetDateTime(iTimestamp), rdr.GetInt32(iWaterValue), rdr.GetInt32(iOffset)));
							}
						}
						catch (Exception x)
						{
							if (x is SqlCeException)
							{
								throw x;
							}
						}
						finally
						{
							rdr.Close();
						}
					}
				}

				#endregion

				#region Measurements

				if (includeMdMeasurements)
				{
					using (IDataReader rdr = this.theRennodexDBAdmin.GetTable("MDMeasurement"))
					{
						try
						{
							int iTimestamp = rdr.GetOrdinal("InjectionTime");
							int iWaterValue = rdr.GetOrdinal("WaterValue");
							int iOffset = rdr.GetOrdinal("Offset");
							while (rdr.Read())
							{
								int waterValue = rdr.GetInt32(iWaterValue);
								// MD measurement rows whose water value is 0 are left out;
								// calibration and control rows are taken as they are.
								if (waterValue != 0)
								{
									result.Add(new WaterValueData(rdr.GetDateTime(iTimestamp), waterValue, rdr.GetInt32(iOffset)));
								}
							}
						}
						finally
						{
							rdr.Close();
						}
					}
				}

				#endregion

				#region Control samples

				if (includeControl)
				{
					using (IDataReader rdr = this.theRennodexDBAdmin.GetTable("ControlSample"))
					{
						try
						{
							int iTimestamp = rdr.GetOrdinal("ControlSampleTime");
							// Control samples keep the water value in a column named WaterLevel,
							// which fills the same slot as WaterValue in the other two tables.
							int iWaterValue = rdr.GetOrdinal("WaterLevel");
							int iOffset = rdr.GetOrdinal("Offset");

							while (rdr.Read())
							{
								result.Add(new WaterValueData(rdr.GetDateTime(iTimestamp), rdr.GetInt32(iWaterValue), rdr.GetInt32(iOffset)));
							}
						}
						finally
						{
							rdr.Close();
						}
					}
				}

				#endregion

			}
			finally
			{
				this.theRennodexDBAdmin.CloseConnection();
			}

			result.Sort();
			return result.ToArray();
		}

		/// <summary>
		/// Reads the A to D coefficients of one calibration's blank injection, taking the first row
		/// of the query filtered on Calibration equal to the id and Blank true, ordered on
		/// InjectionTime. When no row exists, all four stay 0.0 and the result is false. It opens
		/// no connection of its own.
		/// </summary>
		private bool GetBlankFactors(int calibrationID, out double blankA, out double blankB, out double blankC, out double blankD)
		{
			blankA = 0.0;
			blankB = 0.0;
			blankC = 0.0;
			blankD = 0.0;


			using (IDataReader rdr = this.theRennodexDBAdmin.GetTable("CalibrationInjection", new string[] { "Calibration", "Blank" }, new SqlDbType[] { SqlDbType.Int, SqlDbType.Bit }, new int[] { 0, 0 }, new object[] { calibrationID, true }, new string[] { "=", "=" }, "InjectionTime", false))
			{
				try
				{
					if (rdr.Read())
					{
						blankA = rdr.GetDouble(rdr.GetOrdinal("A"));
						blankB = rdr.GetDouble(rdr.GetOrdinal("B"));
						blankC = rdr.GetDouble(rdr.GetOrdinal("C"));
						blankD = rdr.GetDouble(rdr.GetOrdinal("D"));
						return true;
					}
					//	No blank injection found. This can happen if the morning blank never succeeded during warmup
					return false;
				}
				finally
				{
					rdr.Close();
				}
			}
		}

		/// <summary>
		/// Picks one calibration injection by counting back: the FetchCalibrations reader is
		/// stepped previous+1 times and the last row read is kept, so previous 0 takes the first
		/// row and previous 2 the third. If the reader runs out first, an empty array comes back
		/// and residuals stays null.
		/// </summary>
		internal AbsorptionData[] GetAbsorptionCurve_Calibration(bool blank, ReagentType aReagentType, uint previous, out ResidualData[] residuals)
		{
			residuals = null;
			int indexOffset = (int)previous;
			List<AbsorptionData> result = new List<AbsorptionData>();
			List<ResidualData> resultResiduals = new List<ResidualData>();

			int calibrationDbId = 0;
			int referenceCalibrationDbID = 0;
			int waterValue = 0;
			int offset = 0;

			double blankA = 0.0;
			double blankB = 0.0;
			double blankC = 0.0;
			double blankD = 0.0;

			double A = 0.0;
			double B = 0.0;
			double C = 0.0;
			double D = 0.0;

			DateTime injectionTime = DateTime.MinValue;

			this.theRennodexDBAdmin.OpenConnection();

			try
			{
				using (IDataReader rdr = this.theRennodexDBAdmin.FetchCalibrations(blank, aReagentType.Code))
				{
					for (; indexOffset >= 0; indexOffset--)
					{
						if (rdr.Read())
						{
							if (indexOffset == 0)
							{
								// this is the wanted injection
								calibrationDbId = rdr.GetInt32(rdr.GetOrdinal("ID"));
								referenceCalibrationDbID = rdr.GetInt32(rdr.GetOrdinal("Calibration"));
								waterValue = rdr.GetInt32(rdr.GetOrdinal("WaterValue"));
								offset = rdr.GetInt32(rdr.GetOrdinal("Offset"));
								injectionTime = rdr.GetDateTime(rdr.GetOrdinal("InjectionTime"));
								A = rdr.GetDouble(rdr.GetOrdinal("A"));
								B = rdr.GetDouble(rdr.GetOrdinal("B"));
								C = rdr.GetDouble(rdr.GetOrdinal("C"));
								D = rdr.GetDouble(rdr.GetOrdinal("D"));
							}
						}
						else
						{
							return new AbsorptionData[0];
						}
					}
				}

				//	If we're on the calibrator, then we must compensate R1 using the reference blank factors
				if (blank == false)
				{
					//	If no blank factors are found then we cannot calculate the R1 values
					if (GetBlankFactors(referenceCalibrationDbID, out blankA, out blankB, out blankC, out blankD))
					{
						// The stored coefficients are added term by term to the reference
						// calibration's blank coefficients before residuals are taken; for
						// example, B 0.004 plus a blank B of 0.001 gives 0.005.
						A += blankA;
						B += blankB;
						C += blankC;
						D += blankD;
					}
					else
					{
						return new AbsorptionData[0];
					}
				}

				// Each point's raw sample is corrected with the injection's water value and offset
				// through WaterValueCompensator, and its millisecond time becomes seconds after
				// the injection time.
				using (IDataReader rdr = this.theRennodexDBAdmin.GetTable("CalibrationInjectionPoint", "CalibrationInjection", SqlDbType.Int, calibrationDbId))
				{
					int iTime = rdr.GetOrdinal("TimeInMs");
					int iSample = rdr.GetOrdinal("SampleValue");
					while (rdr.Read())
					{
						double sample = WaterValueCompensator.Compensate((uint)waterValue, (uint)offset, (uint)rdr.GetInt32(iSample));
						double time = (double)rdr.GetInt32(iTime) / MS_PER_SECOND;

						DateTime pointInTime = injectionTime.AddSeconds(time);
						result.Add(new AbsorptionData(pointInTime, sample));

						// The residual is the corrected sample minus the cubic at t. With A 0.1, B
						// 0.02 and C and D at 0, a point at 1500 ms has t 1.5 and an estimate of
						// 0.13, so a corrected sample of 0.15 leaves a residual of 0.02.
						double estimatedValue = A + B * time + C * time * time + D * time * time * time;
						double residual = sample - estimatedValue;
						resultResiduals.Add(new ResidualData(pointInTime, residual));
					}
				}
			}
			finally
			{
				this.theRennodexDBAdmin.CloseConnection();
			}
			// Both lists are sorted with their element types' own comparison; each point and its
			// residual carry the same time stamp.
			resultResiduals.Sort();
			residuals = resultResiduals.ToArray();

			result.Sort();
			return result.ToArray();
		}


		/// <summary>
		/// Uses the same counting-back selection as the calibration variant, over the rows
		/// FetchMDSamples returns for the analyte code. Residuals are produced only when the
		/// selected row names a reference calibration; otherwise residuals is an empty array and
		/// only the curve comes back.
		/// </summary>
		internal AbsorptionData[] GetAbsorptionCurve_MDSamples(Analyte anAnalyte, uint previous, out ResidualData[] residuals)
		{
			residuals = null;
			int indexOffset = (int)previous;
			List<AbsorptionData> result = new List<AbsorptionData>();
			List<ResidualData> resultResiduals = new List<ResidualData>();

			int mdSampleID = 0;
			int waterValue = 0;
			int offset = 0;

			bool isRecalculated = false;
			int referenceCalibrationDbId = int.MinValue;

			double blankA = 0.0;
			double blankB = 0.0;
			double blankC = 0.0;
			double blankD = 0.0;

			double A = 0.0;
			double B = 0.0;
			double C = 0.0;
			double D = 0.0;

			DateTime injectionTime = DateTime.MinValue;

			this.theRennodexDBAdmin.OpenConnection();

			try
			{
				using (IDataReader rdr = this.theRennodexDBAdmin.FetchMDSamples(anAnalyte.Code))
				{
					for (; indexOffset >= 0; indexOffset--)
					{
						if (rdr.Read())
						{
							if (indexOffset == 0)
							{
								// this is the wanted injection
								mdSampleID = rdr.GetInt32(rdr.GetOrdinal("ID"));
								waterValue = rdr.GetInt32(rdr.GetOrdinal("WaterValue"));
								offset = rdr.GetInt32(rdr.GetOrdinal("Offset"));
								injectionTime = rdr.GetDateTime(rdr.GetOrdinal("InjectionTime"));
								A = rdr.GetDouble(rdr.GetOrdinal("A"));
								B = rdr.GetDouble(rdr.GetOrdinal("B"));
								C = rdr.GetDouble(rdr.GetOrdinal("C"));
								D = rdr.GetDouble(rdr.GetOrdinal("D"));

								// A non-null Calibration column marks a measurement recalculated
								// against that calibration. Its blank coefficients are then added
								// and residuals are computed.
								if (rdr.IsDBNull(rdr.GetOrdinal("Calibration")) == false)
								{
									isRecalculated = true;
									referenceCalibrationDbId = rdr.GetInt32(rdr.GetOrdinal("Calibration"));
								}
							}
						}
						else
						{
							return new AbsorptionData[0];
						}
					}
				}

				//	If the value has been recalculated using another calibration, retrieve those blank factors and compensate green factors
				if (isRecalculated)
				{
					//	If no blank factors are found then we cannot calculate the R1 values
					if (GetBlankFactors(referenceCalibrationDbId, out blankA, out blankB, out blankC, out blankD))
					{
						A += blankA;
						B += blankB;
						C += blankC;
						D += blankD;
					}
					else
					{
						return new AbsorptionData[0];
					}
				}

				using (IDataReader rdr = this.theRennodexDBAdmin.GetTable("MDMeasurementPoint", "MDMeasurementID", SqlDbType.Int, mdSampleID))
				{
					int iTime = rdr.GetOrdinal("TimeInMs");
					int iSample = rdr.GetOrdinal("SampleValue");
					while (rdr.Read())
					{
						double sample = WaterValueCompensator.Compensate((uint)waterValue, (uint)offset, (uint)rdr.GetInt32(iSample));
						double time = (double)rdr.GetInt32(iTime) / MS_PER_SECOND;

						DateTime pointInTime = injectionTime.AddSeconds(time);
						result.Add(new AbsorptionData(pointInTime, sample));
						if (isRecalculated)
						{
							double estimatedValue = A + B * time + C * time * time + D * time * time * time;
							double residual = sample - estimatedValue;
							resultResiduals.Add(new ResidualData(pointInTime, residual));
						}
					}
				}
			}
			finally
			{
				this.theRennodexDBAdmin.CloseConnection();
			}

			resultResiduals.Sort();
			residuals = resultResiduals.ToArray();

			result.Sort();
			return result.ToArray();
		}


		/// <summary>
		/// Uses the same selection and residual rules as the MD variant, reading ControlSample rows
		/// for the analyte ordered on ControlSampleTime and their points from ControlSamplePoint.
		/// It neither opens nor closes a connection around its reads.
		/// </summary>
		internal AbsorptionData[] GetAbsorptionCurve_Controls(Analyte anAnalyte, uint previous, out ResidualData[] residuals)
		{
			residuals = null;
			int indexOffset = (int)previous;
			List<AbsorptionData> result = new List<AbsorptionData>();
			List<ResidualData> resultResiduals = new List<ResidualData>();

			int mdSampleID = 0;
			int waterValue = 0;
			int offset = 0;

            DateTime injectionTime = DateTime.MinValue;

			double blankA = 0.0;
			double blankB = 0.0;
			double blankC = 0.0;
			double blankD = 0.0;

			double A = 0.0;
			double B = 0.0;
			double C = 0.0;
			double D = 0.0;

            bool isRecalculated = false;
            int referenceCalibrationDbId = int.MinValue;

			using (IDataReader rdr = this.theRennodexDBAdmin.GetTable("ControlSample", "Analyte", SqlDbType.NVarChar, 50, anAnalyte.Code, "=", "ControlSampleTime", false))
			{
				for (; indexOffset >= 0; indexOffset--)
				{
					if (rdr.Read())
					{
						if (indexOffset == 0)
						{
							// this is the wanted injection
							mdSampleID = rdr.GetInt32(rdr.GetOrdinal("ID"));
							waterValue = rdr.GetInt32(rdr.GetOrdinal("WaterLevel"));
							offset = rdr.GetInt32(rdr.GetOrdinal("Offset"));
                            injectionTime = rdr.GetDateTime(rdr.GetOrdinal("ControlSampleTime"));
							A = rdr.GetDouble(rdr.GetOrdinal("A"));
							B = rdr.GetDouble(rdr.GetOrdinal("B"));
							C = rdr.GetDouble(rdr.GetOrdinal("C"));
							D = rdr.GetDouble(rdr.GetOrdinal("D"));

                            if (rdr.IsDBNull(rdr.GetOrdinal("Calibration")) == false)
                            {
                                isRecalculated = true;
                                referenceCalibrationDbId = rdr.GetInt32(rdr.GetOrdinal("Calibration"));
                            }
						}
					}
					else
					{
						return new AbsorptionData[0];
					}
				}

            }

            //	If the value has been recalculated using another calibration, retrieve those blank factors and compensate green factors
            if (isRecalculated)
            {
                //	If no blank factors are found then we cannot calculate the R1 values
                if (GetBlankFactors(referenceCalibrationDbId, out blankA, out blankB, out blankC, out blankD))
                {
                    A += blankA;
                    B += blankB;
                    C += blankC;
                    D += blankD;
                }
                else
                {
                    return new AbsorptionData[0];
                }
            }
			using (IDataReader rdr = this.theRennodexDBAdmin.GetTable("ControlSamplePoint", "ControlSample", SqlDbType.Int, mdSampleID))
			{
                int iTime = rdr.GetOrdinal("TimeInMs");
                int iSample = rdr.GetOrdinal("SampleValue");
				while (rdr.Read())
				{
					double sample = WaterValueCompensator.Compensate((uint)waterValue, (uint)offset, (uint)rdr.GetInt32(iSample));
					double time = (double)rdr.GetInt32(iTime) / MS_PER_SECOND;

                    DateTime pointInTime = injectionTime.AddSeconds(time);
                    result.Add(new AbsorptionData(pointInTime, sample));
                    if (isRecalculated)
                    {
                        double estimatedValue = A + B * time + C * time * time + D * time * time * time;
                        double residual = sample - estimatedValue;
                        resultResiduals.Add(new ResidualData(pointInTime, residual));
                    }
				}
			}
			resultResiduals.Sort();
			residuals = resultResiduals.ToArray();

			result.Sort();
			return result.ToArray();
		}


		/// <summary>
		/// Lists every injection returned by FetchCalibrations with blank set to false. Each
		/// becomes a CalibrationFactor stamped with its injection time, with a value of 0.0 and its
		/// A to D coefficients, sorted with CalibrationFactor's ordering.
		/// </summary>
		internal CalibrationFactor[] GetCalibrationDrift(ReagentType aReagentType)
		{
			List<CalibrationFactor> result = new List<CalibrationFactor>();

			int waterValue = 0;
			int offset = 0;

			double A = 0.0;
			double B = 0.0;
			double C = 0.0;
			double D = 0.0;

			DateTime injectionTime = DateTime.MinValue;

			this.theRennodexDBAdmin.OpenConnection();

			try
			{
				using (IDataReader rdr = this.theRennodexDBAdmin.FetchCalibrations(false, aReagentType.Code))
				{
					while (rdr.Read())
					{
						rdr.GetInt32(rdr.GetOrdinal("ID"));
						waterValue = rdr.GetInt32(rdr.GetOrdinal("WaterValue"));
						offset = rdr.GetInt32(rdr.GetOrdinal("Offset"));
						injectionTime = rdr.GetDateTime(rdr.GetOrdinal("InjectionTime"));
						A = rdr.GetDouble(rdr.GetOrdinal("A"));
						B = rdr.GetDouble(rdr.GetOrdinal("B"));
						C = rdr.GetDouble(rdr.GetOrdinal("C"));
						D = rdr.GetDouble(rdr.GetOrdinal("D"));

						CalibrationFactor aRecord = new CalibrationFactor(injectionTime, 0.0);
						aRecord.A = A;
						aRecord.B = B;
						aRecord.C = C;
						aRecord.D = D;

						result.Add(aRecord);
					}
				}
			}
			finally
			{
				this.theRennodexDBAdmin.CloseConnection();
			}

			result.Sort();
			return result.ToArray();
		}

		#endregion

		#region Production Test

		/// <summary>
		/// Maps each test-case row to ProductionTestCaseInfo by fixed column position. The nullable
		/// Success and PostAnalysisOK columns become three-state results, where null means still in
		/// progress; a null Value clears HasValue, and null texts become empty strings.
		/// </summary>
		public ProductionTestCaseInfo[] GetProductionTestCases(int productionTest)
		{
			List<ProductionTestCaseInfo> testCases = new List<ProductionTestCaseInfo>();
			this.theRennodexDBAdmin.OpenConnection();
			try
			{
				using (IDataReader rdr = this.theRennodexDBAdmin.GetProductionTestCases(productionTest))
				{
					while (rdr.Read())
					{
						ProductionTestCaseInfo tc = new ProductionTestCaseInfo();
						// The instance is added to the list before its fields are set; because the
						// list holds the same object, it ends up with the filled values.
						testCases.Add(tc);

						tc.MajorTest = rdr.GetString(COLUMN_majorTest);
						tc.MinorTest = rdr.GetString(COLUMN_minorTest);
						tc.Batch = rdr.GetInt32(COLUMN_batch);
						tc.Number = rdr.GetInt32(COLUMN_number);

						if (rdr.IsDBNull(COLUMN_success))
						{
							tc.Success = ProductionTestCaseInfo.Result.resultInProgress;
						}
						else if (rdr.GetBoolean(COLUMN_success))
						{
							tc.Success = ProductionTestCaseInfo.Result.resultSuccess;
						}
						else
						{
							tc.Success = ProductionTestCaseInfo.Result.resultFailure;
						}

						if (rdr.IsDBNull(COLUMN_postAnalysisOK))
						{
							tc.PostAnalysisOK = ProductionTestCaseInfo.Result.resultInProgress;
						}
						else if (rdr.GetBoolean(COLUMN_postAnalysisOK))
						{
							tc.PostAnalysisOK = ProductionTestCaseInfo.Result.resultSuccess;
						}
						else
						{
							tc.PostAnalysisOK = ProductionTestCaseInfo.Result.resultFailure;
						}

						tc.HasValue = !rdr.IsDBNull(COLUMN_value);
						if (tc.HasValue)
						{
							tc.Value = rdr.GetDouble(COLUMN_value);
						}

						if (rdr.IsDBNull(COLUMN_failReason))
						{
							tc.FailReason = "";
						}
						else
						{
							tc.FailReason = rdr.GetString(COLUMN_failReason);
						}

						if (rdr.IsDBNull(COLUMN_comment))
						{
							tc.Comment = "";
						}
						else
						{
							tc.Comment = rdr.GetString(COLUMN_comment);
						}
					}
				}
			}
			finally
			{
				this.theRennodexDBAdmin.CloseConnection();
			}

			return testCases.ToArray();
		}

		/// <summary>
		/// Returns the machine's production tests, filtered on the Machine column and ordered on
		/// ID. A test with no end time gets DateTime.MinValue as its End.
		/// </summary>
		public ProductionTestInfo[] GetProductionTests(String serialNo)
		{
			List<ProductionTestInfo> productionTests = new List<ProductionTestInfo>();

			this.theRennodexDBAdmin.OpenConnection();
			try
			{
				using (IDataReader rdr = this.theRennodexDBAdmin.GetTable("ProductionTest", "Machine", SqlDbType.NVarChar, 50, serialNo, "=", "ID", false))
				{
					try
					{
						int iID = rdr.GetOrdinal("ID");
						int iStart = rdr.GetOrdinal("TestStart");
						int iEnd = rdr.GetOrdinal("TestEnd");
						while (rdr.Read())
						{
							ProductionTestInfo aTest = new ProductionTestInfo();
							productionTests.Add(aTest);
							aTest.ProductionTestID = rdr.GetInt32(iID);
							aTest.Start = rdr.GetDateTime(iStart);
							if (rdr.IsDBNull(iEnd))
							{
								aTest.End = DateTime.MinValue;
							}
							else
							{
								aTest.End = rdr.GetDateTime(iEnd);
							}
						}
					}
					finally
					{
						rdr.Close();
					}
				}
			}
			finally
			{
				this.theRennodexDBAdmin.CloseConnection();
			}

			return productionTests.ToArray();
		}

		#endregion

		#region Delete data

		/// <summary>
		/// The deletion helpers below pass straight to the handler; the variants that return an int
		/// hand back the handler's count, and those taking maxDeleteCount pass that limit on.
		/// </summary>
		internal void DeleteEmptyAdmissions()
		{
			this.theRennodexDBAdmin.DeleteUnusedAdmissions();
		}

		internal void DeleteUnusedPatients()
		{
			this.theRennodexDBAdmin.DeleteUnusedPatients();
		}

		/// <summary>
		/// The handler takes the time limit first and the active admission second, the reverse of
		/// this method's parameter order.
		/// </summary>
		internal void DeleteOldAdmissions(int activeAdmission, DateTime timeLimit)
		{
			this.theRennodexDBAdmin.DeleteOldAdmissions(timeLimit, activeAdmission);
		}

		internal int DeleteAllPatientData()
		{
			return this.theRennodexDBAdmin.DeleteAllPatientData();
		}

		internal void DeleteOldMDMeasurements(DateTime timeLimit)
		{
			this.theRennodexDBAdmin.DeleteOldMDMeasurements(timeLimit);
		}

		internal int DeleteOldMDMeasurements(DateTime timeLimit, int maxDeleteCount)
		{
			return this.theRennodexDBAdmin.DeleteOldMDMeasurements(timeLimit, maxDeleteCount);
		}

		internal void DeleteOldMDMeasurementPoints(DateTime timeLimit)
		{
			this.theRennodexDBAdmin.DeleteOldMDMeasurementPoints(timeLimit);
		}

		internal int DeleteOldMDMeasurementPoints(DateTime timeLimit, int maxDeleteCount)
		{
			return this.theRennodexDBAdmin.DeleteOldMDMeasurementPoints(timeLimit, maxDeleteCount);
		}

		internal int DeleteEventsWithEmptyAdmission(DateTime timeLimit, int maxDeleteCount)
		{
			return this.theRennodexDBAdmin.DeleteEventsWithEmptyAdmission(timeLimit, maxDeleteCount);
		}

		internal void DeleteOldProductionTests(DateTime timeLimit)
		{
			this.theRennodexDBAdmin.DeleteOldProductionTests(timeLimit);
		}

		internal int DeleteOldControlSamples(DateTime timeLimit)
		{
			return this.theRennodexDBAdmin.DeleteOldControlSamples(timeLimit);
		}

		internal int DeleteOldControlSamplePoints(DateTime timeLimit, int maxDeleteCount)
		{
			return this.theRennodexDBAdmin.DeleteOldControlSamplePoints(timeLimit, maxDeleteCount);
		}

		internal void DeleteOldRacksStartUsage(DateTime timeLimit)
		{
			this.theRennodexDBAdmin.DeleteOldRacksStartUsage(timeLimit);
		}

		internal void DeleteOldCalibrations(DateTime timeLimit)
		{
			this.theRennodexDBAdmin.DeleteOldCalibrations(timeLimit);
		}

		internal int DeleteOldCalibrationInjectionPoints(DateTime timeLimit)
		{
			return this.theRennodexDBAdmin.DeleteOldCalibrationInjectionPoints(timeLimit);
		}

		internal int DeleteOldRacksExpireDate(DateTime timeLimit)
		{
			return this.theRennodexDBAdmin.DeleteOldRacksExpireDate(timeLimit);
		}

		#endregion

		#region Patients

		/// <summary>
		/// Reads the three patient columns without null checks, so all three must hold values.
		/// </summary>
		private MILEDEX.Data.Patient ReadPatient(IDataReader rdr)
		{
			return new MILEDEX.Data.Patient() {
					PatientID = rdr.GetString(rdr.GetOrdinal("PatientID")),
					LastName = rdr.GetString(rdr.GetOrdinal("LastName")),
					FirstName = rdr.GetString(rdr.GetOrdinal("FirstName"))
				};
		}

		/// <summary>
		/// Builds an admission from the current row. Null Patient and Note become empty strings,
		/// and null AdmissionMachine and EndDate leave those properties at their defaults. The
		/// nullable MDDataReduced flag maps to unknown, reduced or not reduced.
		/// </summary>
		private PatientAdmission ReadPatientAdmission(IDataReader rdr)
		{
			PatientAdmission pe = new PatientAdmission();
			pe.IdentityDB = rdr.GetInt32(rdr.GetOrdinal("ID"));
			pe.AdmissionDate = rdr.GetDateTime(rdr.GetOrdinal("AdmissionDate"));
			{
				int i;
				i = rdr.GetOrdinal("Patient");
				if (rdr.IsDBNull(i))
				{
					pe.PatientID = "";
				}
				else
				{
					pe.PatientID = rdr.GetString(i);
				}
			}
			pe.UniqueID = rdr.GetGuid(rdr.GetOrdinal("UniqueID"));
			{
				int i;
				i = rdr.GetOrdinal("Note");
				if (rdr.IsDBNull(i))
				{
					pe.Note = "";
				}
				else
				{
					pe.Note = rdr.GetString(i);
				}
			}
			{
				int i;
				i = rdr.GetOrdinal("AdmissionMachine");
				if (!(rdr.IsDBNull(i)))
				{
					pe.CreatedByMachine = rdr.GetString(i);
				}
			}
			{
				int i;
				i = rdr.GetOrdinal("EndDate");
				if (!(rdr.IsDBNull(i)))
				{
					pe.AdmissionEndDate = rdr.GetDateTime(i);
				}
			}
			{
				int i;
				i = rdr.GetOrdinal("MDDataReduced");
				if (rdr.IsDBNull(i))
				{
					pe.DataReduction = PatientAdmission.DataReductionState.drsUnknown;
				}
				else
				{
					if (rdr.GetBoolean(i))
					{
						pe.DataReduction = PatientAdmission.DataReductionState.drsMDDataHasBeenReduced;
					}
					else
					{
						pe.DataReduction = PatientAdmission.DataReductionState.drsMDDataHasNOTBeenReduced;
					}
				}
			}
			return pe;
		}

		#endregion

		#region Setups

		#region Units and Analytes

		/// <summary>
		/// Clears the static Unit.availableUnits list and refills it from the Unit table.
		/// RefreshAnalytes resolves unit names against this list, so units have to be loaded first.
		/// </summary>
		internal void RefreshUnits()
		{
			Unit.availableUnits.Clear();
			
			this.theRennodexDBAdmin.OpenConnection();
			try
			{
				using (IDataReader rdr = this.theRennodexDBAdmin.GetTable("Unit"))
				{
					while (rdr.Read())
					{
						Unit au = new Unit(rdr.GetString(rdr.GetOrdinal("UnitName")));
						au.IsMolar = rdr.GetBoolean(rdr.GetOrdinal("IsMolar"));
						au.Slope = rdr.GetDouble(rdr.GetOrdinal("Slope"));
						Unit.availableUnits.Add(au);
					}
				}
			}
			finally
			{
				this.theRennodexDBAdmin.CloseConnection();
			}
		}

		/// <summary>
		/// Rebuilds Analyte.availableAnalytes, resolving presentation and storage units by name
		/// through Unit.GetUnitFromName. CLIAUnit is set only for the six codes in the switch and
		/// stays unset for any other analyte.
		/// </summary>
		internal void RefreshAnalytes()
		{
			Analyte.availableAnalytes.Clear();
			
			this.theRennodexDBAdmin.OpenConnection();
			try
			{
				using (IDataReader rdr = this.theRennodexDBAdmin.GetTable("Analyte"))
				{
					Analyte anAnalyte;
					while (rdr.Read())
					{
						anAnalyte = new Analyte();
						anAnalyte.Code = rdr.GetString(rdr.GetOrdinal("AnalyteName"));
						anAnalyte.MolarWeight = rdr.GetDouble(rdr.GetOrdinal("MolarWeight"));
						anAnalyte.PresentationUnit = Unit.GetUnitFromName(rdr.GetString(rdr.GetOrdinal("PresentationUnit")));
						anAnalyte.StorageUnit = Unit.GetUnitFromName(rdr.GetString(rdr.GetOrdinal("StorageUnit")));
						anAnalyte.UsageFilter = rdr.GetInt32(rdr.GetOrdinal("UsageFilter"));
						anAnalyte.AnalysisInjections = rdr.GetInt32(rdr.GetOrdinal("AnalysisInjections"));
						
						//	Hardcoded CLIA units
						//	this is only used for reporting with clinical precision
						switch (anAnalyte.Code)
						{
							case "Glucose":
								anAnalyte.CLIAUnit = Unit.GetUnitFromName("mg/dL");
								break;
							case "Lactate":
								anAnalyte.CLIAUnit = Unit.GetUnitFromName("mM");
								break;
							case "Pyruvate":
								anAnalyte.CLIAUnit = Unit.GetUnitFromName("µM");
								break;
							case "Glycerol":
								anAnalyte.CLIAUnit = Unit.GetUnitFromName("µM");
								break;
							case "Glutamate":
								anAnalyte.CLIAUnit = Unit.GetUnitFromName("µM");
								break;
							case "Urea":
								anAnalyte.CLIAUnit = Unit.GetUnitFromName("mM");
								break;
						}

						Analyte.availableAnalytes.Add(anAnalyte);
					}
				}
			}
			finally
			{
				this.theRennodexDBAdmin.CloseConnection();
			}
		}
        
		#endregion

		#region Reagents and Racks

		/// <summary>
		/// Rebuilds reagent types from four tables read in a fixed order. Linearity settings and
		/// composite types find their reagent type by code, and composite linearity settings find
		/// their composite type by code, in lists filled by the earlier blocks. The blocks must
		/// therefore stay in this order, and analytes must already be loaded.
		/// </summary>
		internal void RefreshReagentTypes()
		{
			ReagentType.availableReagentTypes.Clear();
			
			this.theRennodexDBAdmin.OpenConnection();
			try
			{
				using (IDataReader rdr = this.theRennodexDBAdmin.GetTable("ReagentType"))
				{
					ReagentType aReagType;
					while (rdr.Read())
					{
						aReagType = new ReagentType();
						aReagType.Code = rdr.GetString(rdr.GetOrdinal("ReagentTypeName"));
						aReagType.theAnalyte = Analyte.GetAnalyteFromCode(rdr.GetString(rdr.GetOrdinal("Analyte")));
						aReagType.MeasurementInterval = (uint)rdr.GetInt32(rdr.GetOrdinal("IntervalInMilliseconds"));
						aReagType.DelayTimeInIntervals = (uint)rdr.GetInt32(rdr.GetOrdinal("DelayTimeInIntervals"));
						aReagType.NoOfMeasurements = (uint)rdr.GetInt32(rdr.GetOrdinal("NoOfMeasurements"));
						// A true WavelengthVIS bit selects the visible wavelength; false means UV.
						if (rdr.GetBoolean(rdr.GetOrdinal("WavelengthVIS")))
						{
							aReagType.usedWavelength = WavelengthNames.WavelengthVIS;
						}
						else
						{
							aReagType.usedWavelength = WavelengthNames.WavelengthUV;
						}
						// Intervals and lives are stored as tick counts that new TimeSpan(ticks)
						// turns back into spans; for example, 864000000000 ticks is one day.
						aReagType.CalibrationInterval = new TimeSpan(rdr.GetInt64(rdr.GetOrdinal("CalibrationInterval")));
						aReagType.MaxAllowedCalibrationInterval = new TimeSpan(rdr.GetInt64(rdr.GetOrdinal("MaxAllowedCalibrationInterval")));
						aReagType.UseBlank = rdr.GetBoolean(rdr.GetOrdinal("UseBlank"));
						aReagType.UseExtremeMax = rdr.GetBoolean(rdr.GetOrdinal("UseExtremeMax"));
						aReagType.theLinearityInterval = new LinearityInterval(rdr.GetString(rdr.GetOrdinal("CurrentLinearityInterval")));
						ReagentType.availableReagentTypes.Add(aReagType);
					}
				}

				using (IDataReader rdr = this.theRennodexDBAdmin.GetTable("ReagentTypeLinearityData"))
				{
					ReagentType aReagType;
					while (rdr.Read())
					{
						ReagentTypeLinearityIntervalSetting anInterval = new ReagentTypeLinearityIntervalSetting();
						// The setting is added to its reagent type before its fields are filled;
						// the object is shared, so the filled values are what the type holds.
						aReagType = ReagentType.GetReagentTypeFromCode(rdr.GetString(rdr.GetOrdinal("ReagentTypeName")));
						aReagType.theReagentTypeLinearityIntervalSettings.Add(anInterval);
						string linearityIntervalCode = rdr.GetString(rdr.GetOrdinal("LinearityInterval"));
						anInterval.theLinearityInterval = new LinearityInterval(linearityIntervalCode);
						anInterval.Life = new TimeSpan(rdr.GetInt64(rdr.GetOrdinal("Life")));
						anInterval.LinearityLimit = rdr.GetDouble(rdr.GetOrdinal("LinearityLimit"));
						anInterval.DetectionLimit = rdr.GetDouble(rdr.GetOrdinal("DetectionLimit"));
						anInterval.SampleVolume = (uint)rdr.GetInt32(rdr.GetOrdinal("SampleVolume"));
                        anInterval.InitialAbsorbanceBlankMax = rdr.GetDouble(rdr.GetOrdinal("InitialAbsorbanceBlankMax"));
                        anInterval.InitialAbsorbanceBlankMin = rdr.GetDouble(rdr.GetOrdinal("InitialAbsorbanceBlankMin"));
						anInterval.TimeZeroOffset = rdr.GetDouble(rdr.GetOrdinal("TimeZeroOffset"));
						anInterval.TimeZeroOffsetDeviationLimit = rdr.GetDouble(rdr.GetOrdinal("TimeZeroOffsetDeviationLimit"));
                        anInterval.BlankSlopeMax = rdr.GetDouble(rdr.GetOrdinal("BlankSlopeMax"));
                        anInterval.BlankSlopeMin = rdr.GetDouble(rdr.GetOrdinal("BlankSlopeMin"));
                        anInterval.SampleTimeZeroOffset = rdr.GetDouble(rdr.GetOrdinal("SampleTimeZeroOffset"));
                        anInterval.SampleTimeZeroDeviationLimit = rdr.GetDouble(rdr.GetOrdinal("SampleTimeZeroDeviationLimit"));
                        
					}
				}

				using (IDataReader rdr = this.theRennodexDBAdmin.GetTable("ReagentCompositeType"))
				{
					ReagentType reagentType;
					ReagentCompositeType reagentCompositeType;
					while (rdr.Read())
					{
						reagentCompositeType = new ReagentCompositeType();
						reagentCompositeType.Code = rdr.GetString(rdr.GetOrdinal("ReagentCompositeTypeName"));
						reagentCompositeType.Capacity = (uint)rdr.GetInt32(rdr.GetOrdinal("Capacity"));
						reagentCompositeType.StepsAfterSensor = rdr.GetInt32(rdr.GetOrdinal("StepsAfterSensor"));
						reagentType = ReagentType.GetReagentTypeFromCode(rdr.GetString(rdr.GetOrdinal("ReagentType")));
						reagentCompositeType.theReagentType = reagentType;
						// Each composite type is linked both ways: it points at its reagent type
						// and the reagent type lists it. It also joins the global list, which the
						// next block and rack loading use to look codes up.
						reagentType.theReagentCompositeTypes.Add(reagentCompositeType);
						ReagentCompositeType.availableReagentCompositeTypes.Add(reagentCompositeType);
					}
				}

				using (IDataReader rdr = this.theRennodexDBAdmin.GetTable("ReagentCompositeTypeLinData"))
				{
					ReagentCompositeType reagentCompositeType;
					while (rdr.Read())
					{
						ReagentCompositeTypeLinearityIntervalSetting anInterval = new ReagentCompositeTypeLinearityIntervalSetting();
						anInterval.VolumePerInjection = (uint)rdr.GetInt32(rdr.GetOrdinal("VolumePerInjection"));
						string linearityIntervalCode = rdr.GetString(rdr.GetOrdinal("LinearityInterval"));
						anInterval.theLinearityInterval = new LinearityInterval(linearityIntervalCode);
						reagentCompositeType = ReagentCompositeType.GetReagentCompositeTypeFromCode(rdr.GetString(rdr.GetOrdinal("ReagentCompositeTypeName")));
						reagentCompositeType.theReagentCompositeTypeLinearityIntervalSettings.Add(anInterval);
					}
				}
			}
			finally
			{
				this.theRennodexDBAdmin.CloseConnection();
			}
		}

		/// <summary>
		/// Reads one integer Machine column into a uint; a null column leaves value at 0 and
		/// returns false. The boxed int is unboxed to int before the cast, because unboxing a boxed
		/// int straight to uint throws InvalidCastException.
		/// </summary>
		private bool GetHolderPositionValue(string columnName, out uint value)
		{
			value = 0;
			object o = this.theRennodexDBAdmin.GetSingle("Machine", columnName);
			if (o == DBNull.Value)
			{
				return false;
			}
			
			value = (uint)(int)o;
			return true;
		}

		/// <summary>
		/// Takes the rotary axis value from the named XYZPosition rows, except VialLock, which uses
		/// the hatch axis. Names that are absent leave their output at 0, and the result is true in
		/// every case. GetXYZPositions opens and closes its own connection.
		/// </summary>
		internal bool GetRackHolderPositions(out uint reagentMixPos, out uint reagentAnalysisPos, out uint reagentLoadPos, out uint vialAnalysisPos, out uint vialLoadPos, out uint vialLockPos)
		{
			reagentMixPos = 0;
			reagentAnalysisPos = 0;
			reagentLoadPos = 0;

			vialAnalysisPos = 0;
			vialLoadPos = 0;
			vialLockPos = 0;

			foreach (XYZPositionInfo anInfo in GetXYZPositions())
			{
				switch (anInfo.Name)
				{
					case "ReagentAnalysis":
						reagentAnalysisPos = anInfo.ReaPosition;
						break;
					case "VialAnalysis":
						vialAnalysisPos = anInfo.ReaPosition;
						break;
					case "ReagentLoad":
						reagentLoadPos = anInfo.ReaPosition;
						break;
					case "VialLoad":
						vialLoadPos = anInfo.ReaPosition;
						break;
					case "ReagentMix":
						reagentMixPos = anInfo.ReaPosition;
						break;
					case "VialLock":
						vialLockPos = anInfo.HatchPosition;
						break;
				}
			}

			return true;
		}

		/// <summary>
		/// Rebuilds calibrator types, then adds analyte concentrations and, from two link tables,
		/// response limits per reagent type and linearity interval. Those rows look up calibrator
		/// types, analytes and reagent types by code, so analytes and reagent types must already be
		/// loaded.
		/// </summary>
		internal void RefreshCalibratorTypes()
		{
			CalibratorType.availableCalibratorTypes.Clear();
				
			this.theRennodexDBAdmin.OpenConnection();
			try
			{
				using (IDataReader rdr = this.theRennodexDBAdmin.GetTable("CalibratorType"))
				{
					while (rdr.Read())
					{
						CalibratorType aCalType = new CalibratorType();
						aCalType.Code = rdr.GetString(rdr.GetOrdinal("CalibratorTypeName"));
						aCalType.NoOfCalibrationInjections = rdr.GetInt32(rdr.GetOrdinal("NoOfCalibratorInjections"));
						aCalType.Life = new TimeSpan(rdr.GetInt64(rdr.GetOrdinal("Life")));
						aCalType.Capacity = (uint)rdr.GetInt32(rdr.GetOrdinal("Capacity"));
						aCalType.StepsAfterSensor = rdr.GetInt32(rdr.GetOrdinal("StepsAfterSensor"));
						aCalType.IsAutoControl = rdr.GetBoolean(rdr.GetOrdinal("IsAutoControl"));
						CalibratorType.availableCalibratorTypes.Add(aCalType);
					}
				}

				using (IDataReader rdr = this.theRennodexDBAdmin.GetTable("CalibratorAnalyte"))
				{
					while (rdr.Read())
					{
						CalibratorType aCalType = CalibratorType.GetCalibratorTypeFromCode(rdr.GetString(rdr.GetOrdinal("CalibratorType")));
						Analyte aAnalyte = Analyte.GetAnalyteFromCode(rdr.GetString(rdr.GetOrdinal("Analyte")));

						aCalType.AnalyteConcentrations.Add(new AnalyteConcentration(aAnalyte, rdr.GetDouble(rdr.GetOrdinal("Concentration"))));
						
					}
				}

				using (IDataReader rdr = this.theRennodexDBAdmin.GetTable("CalibratorResponseConstraint"))
				{
					while (rdr.Read())
					{
						CalibratorResponseConstraint aCalRespConst = new CalibratorResponseConstraint();
						CalibratorType aCalType = CalibratorType.GetCalibratorTypeFromCode(rdr.GetString(rdr.GetOrdinal("CalibratorType")));
						ReagentType aReagentType = ReagentType.GetReagentTypeFromCode(rdr.GetString(rdr.GetOrdinal("ReagentType")));
						string linCode = rdr.GetString(rdr.GetOrdinal("LinearityInterval"));
					
						aCalRespConst.Max = rdr.GetDouble(rdr.GetOrdinal("ResponseLimitMax"));
						aCalRespConst.Min = rdr.GetDouble(rdr.GetOrdinal("ResponseLimitMin"));

						// Limits are kept inside the calibrator type, keyed by reagent type and
						// linearity interval.
						aCalType.AddCalibratorResponseConstraintForReagentType(aReagentType, new LinearityInterval(linCode), aCalRespConst);
					}
				}
			}
			finally
			{
				this.theRennodexDBAdmin.CloseConnection();
			}
		}

        /// <summary>
        /// Loads calibrator responses from the given file into the handler. Then, for each
        /// auto-control type already in memory, it overwrites every analyte's nominal concentration
        /// and the response limits of that analyte's first reagent type under the reagent type's
        /// current linearity interval.
        /// </summary>
        internal void RefreshCalibratorTypes(string fileName)
        {
            this.theRennodexDBAdmin.InitiateCalibratorResponses(fileName);

            foreach (CalibratorType item in CalibratorType.availableCalibratorTypes)
            {
                if (item.IsAutoControl)
                {
                    foreach (AnalyteConcentration analyte in item.AnalyteConcentrations)
                    {
                        analyte.Concentration = this.theRennodexDBAdmin.GetNominalControlLevel(item.Code, analyte.theAnalyte.Code);
                        ReagentType reagentType = ReagentType.GetFirstReagentTypeFromAnalyte(analyte.theAnalyte);
                        double resMin = this.theRennodexDBAdmin.GetCalibratorResponseConstraintMin(item.Code, analyte.theAnalyte.Code, reagentType.theLinearityInterval.Name);
                        double resMax = this.theRennodexDBAdmin.GetCalibratorResponseConstraintMax(item.Code, analyte.theAnalyte.Code, reagentType.theLinearityInterval.Name);
                        item.UpdateCalibratorResponseConstraintForReagentType(reagentType, reagentType.theLinearityInterval, resMin, resMax);
                    }
                }
            }
        }


		/// <summary>
		/// Builds display lines for the low and elevated auto-control levels. As it goes, it writes
		/// the handler's nominal concentration into each shared AnalyteConcentration.
		/// </summary>
		public List<string> GetNominalControlLevels(bool isUSA)
		{
            ReagentType aReagentType;
            double conversionFactor = 1.0;
            CalibratorResponseConstraint calResponseConst;
            bool first = true;
            bool firstAdd = true;

			List<string> result = new List<string>();
			foreach (CalibratorType item in CalibratorType.availableCalibratorTypes)
			{
				if (item.IsAutoControl)
				{
					string title = item.Code;

					switch (title)
					{
						case "AutoControlLow":
							foreach (AnalyteConcentration analyte in item.AnalyteConcentrations)
							{
								aReagentType = ReagentType.GetFirstReagentTypeFromAnalyte(analyte.theAnalyte);
								calResponseConst = item.GetCalibratorResponseConstraintFromReagentType(aReagentType, aReagentType.theLinearityInterval);

								analyte.Concentration = this.theRennodexDBAdmin.GetNominalControlLevel(item.Code, analyte.theAnalyte.Code);


								// When isUSA is true, urea lines are skipped, although urea's
								// concentration has already been refreshed above.
								if (!isUSA || !analyte.theAnalyte.Code.Equals("Urea"))
								{
									// Fills a missing presentation unit from the storage unit;
									// this changes the shared Analyte object for every later
									// reader too.
									if (analyte.theAnalyte.PresentationUnit == null)
									{
										analyte.theAnalyte.PresentationUnit = analyte.theAnalyte.StorageUnit;
									}
									conversionFactor = Unit.Convert(analyte.theAnalyte.StorageUnit, analyte.theAnalyte.PresentationUnit, analyte.theAnalyte);
                                    // first and firstAdd each allow exactly one blank separator
                                    // line, one before the low group and one before the elevated
                                    // group.
                                    if (first)
                                    {
                                        result.Add("");
                                        first = false;
                                    }
                                    // Values are multiplied by the storage-to-presentation factor.
                                    // A factor of exactly 1.0 prints the numbers unformatted; any
                                    // other factor prints two decimals, so a concentration of 4
                                    // with factor 2.5 shows as 10.00.
                                    if (conversionFactor == 1.0)
                                    {
                                        result.Add(String.Format("Low {0} = {1} {2}  ({3} - {4})", analyte.theAnalyte.Code, analyte.Concentration * conversionFactor, analyte.theAnalyte.PresentationUnit.Name, calResponseConst.Min * conversionFactor, calResponseConst.Max * conversionFactor));
                                    }
                                    else
                                    {
                                        result.Add(String.Format("Low {0} = {1:F2} {2}  ({3:F2} - {4:F2})", analyte.theAnalyte.Code, analyte.Concentration * conversionFactor, analyte.theAnalyte.PresentationUnit.Name, calResponseConst.Min * conversionFactor, calResponseConst.Max * conversionFactor));
                                    }
								}

							}
							break;

						case "AutoControlHigh":
							foreach (AnalyteConcentration analyte in item.AnalyteConcentrations)
							{
								aReagentType = ReagentType.GetFirstReagentTypeFromAnalyte(analyte.theAnalyte);
								calResponseConst = item.GetCalibratorResponseConstraintFromReagentType(aReagentType, aReagentType.theLinearityInterval);
								analyte.Concentration = this.theRennodexDBAdmin.GetNominalControlLevel(item.Code, analyte.theAnalyte.Code);

								if (!isUSA || !analyte.theAnalyte.Code.Equals("Urea"))
								{
									conversionFactor = Unit.Convert(analyte.theAnalyte.StorageUnit, analyte.theAnalyte.PresentationUnit, analyte.theAnalyte);
                                    if (firstAdd)
                                    {
                                        result.Add("");
                                        firstAdd = false;
                                    }
                                    if (conversionFactor == 1.0)
                                    {
                                        result.Add(String.Format("Elevated {0} = {1} {2}  ({3} - {4})", analyte.theAnalyte.Code, analyte.Concentration * conversionFactor, analyte.theAnalyte.PresentationUnit.Name, calResponseConst.Min * conversionFactor, calResponseConst.Max * conversionFactor));
                                    }
                                    else
                                    {
                                        result.Add(String.Format("Elevated {0} = {1:F2} {2}  ({3:F2} - {4:F2})", analyte.theAnalyte.Code, analyte.Concentration * conversionFactor, analyte.theAnalyte.PresentationUnit.Name, calResponseConst.Min * conversionFactor, calResponseConst.Max * conversionFactor));
                                    }
								}
							}
							break;
					}
				}

			}
            return result;
        }
        #endregion

		/// <summary>
		/// Copies the Machine row into the machine singleton and its devices, places the fixed
		/// named positions, then walks the RackHolder table to rebuild every holder with its rack.
		/// Most numeric columns are cast without a null check and so must be set. Only TotalUptime,
		/// TotalStartups, AutoDeleteTime, DataReductionTime, RMSaveRoot and the remote client and
		/// port columns accept nulls.
		/// </summary>
		internal void LoadMachineSetup()
		{
			Machine theMachine = Machine.GetUniqueInstance();
			
			theMachine.SerialNo = this.theRennodexDBAdmin.GetMachineSerialNo();
			//	To make service program work
			this.theRennodexDBAdmin.GetSingle("Machine", "Hardware");
			// Hardware is stored as a number; its text form is parsed and cast to the hardware
			// version enumeration.
			theMachine.Hardware = (MILEDEX.Common.RENNODEXHardwareVersion)int.Parse(this.theRennodexDBAdmin.GetSingle("Machine", "Hardware").ToString());
			
			// Vial detection is switched on before the rest of the setup, followed by a fixed 500
			// ms pause.
			VialDetector.VialDetectionStarted = true;
			System.Threading.Thread.Sleep(500);

			// Integer Machine columns are unboxed to int before the uint cast throughout this
			// method, since a boxed int cannot be unboxed directly to uint.
			CannulaStop.XYZPosition.REAGENT_HATCH_TRIGGER_POSITION = (uint)(int)this.theRennodexDBAdmin.GetSingle("Machine", "HatchTriggerPos");

			object o = this.theRennodexDBAdmin.GetSingle("Machine", "TotalUptime");
			if (!(o is DBNull))
			{
				theMachine.TotalUptime = new TimeSpan((long)o);
			}
			theMachine.UsageFilter = (int)this.theRennodexDBAdmin.GetSingle("Machine", "UsageFilter");
			theMachine.UptimeAnalysisCycles = (int)this.theRennodexDBAdmin.GetSingle("Machine", "UptimeAnalysisCycles");
			theMachine.UptimeRinseCycles = (int)this.theRennodexDBAdmin.GetSingle("Machine", "UptimeRinseCycles");
			theMachine.UptimeCleaningRacks = (int)this.theRennodexDBAdmin.GetSingle("Machine", "UptimeCleaningRacks");

			o = this.theRennodexDBAdmin.GetSingle("Machine", "TotalStartups");
			if (!(o is DBNull))
			{
				theMachine.TotalStartups = (int)o;
			}

			theMachine.thePipettingPump.Factor_deciul_to_usteps = (double)this.theRennodexDBAdmin.GetSingle("Machine", "FactorPipettordeciulTouStep");
			theMachine.theRinsePump.Factor_deciul_to_usteps = (double)this.theRennodexDBAdmin.GetSingle("Machine", "FactorWashdeciulTouStep");
			theMachine.measurementDevice.theCell.CenterVolume = (uint)(int)this.theRennodexDBAdmin.GetSingle("Machine", "CenterVolume");
			theMachine.measurementDevice.theCell.AirGapVolume = (uint)(int)this.theRennodexDBAdmin.GetSingle("Machine", "AirGapVolume");
			CannulaStop.XYZPosition.OffsetX = (int)this.theRennodexDBAdmin.GetSingle("Machine", "OffsetX");

			int tmpZPosWashBin = (int)this.theRennodexDBAdmin.GetSingle("Machine", "WashbinPosition");
			CannulaStop.WashBinLocation aWashBinLocation = new CannulaStop.WashBinLocation();
			// The value read from WashbinPosition is used as an XYZPosition row ID. This object
			// and the one above the wash bin are kept in locals because the shell-0 rack at the
			// end of the holder loop receives these same two objects.
			this.UpdateXYZPosition(aWashBinLocation, tmpZPosWashBin);

			tmpZPosWashBin = (int)this.theRennodexDBAdmin.GetSingle("Machine", "AboveWashbinPosition");
			CannulaStop.AboveWashBinLocation aTube = new CannulaStop.AboveWashBinLocation();
			this.UpdateXYZPosition(aTube, tmpZPosWashBin);

			theMachine.theWasteContainer.TotalVolume = (uint)(int)this.theRennodexDBAdmin.GetSingle("Machine", "WasteContainerCapacity");
			theMachine.theWasteContainer.RemainingVolume = (uint)(int)this.theRennodexDBAdmin.GetSingle("Machine", "WasteContainerRemainingVolume");
			theMachine.theWasteContainer.NoOfCyclesAfterSensorActivation = (uint)(int)this.theRennodexDBAdmin.GetSingle("Machine", "WasteCyclesAfterSensor");
			theMachine.theWashContainer.TotalVolume = (uint)(int)this.theRennodexDBAdmin.GetSingle("Machine", "WashContainerCapacity");
			theMachine.theWashContainer.RemainingVolume = (uint)(int)this.theRennodexDBAdmin.GetSingle("Machine", "WashContainerRemainingVolume");
			theMachine.theWashContainer.NoOfCyclesAfterSensorActivation = (uint)(int)this.theRennodexDBAdmin.GetSingle("Machine", "WashCyclesAfterSensor");
			theMachine.measurementDevice.theDetector.OffsetVIS = (uint)(int)this.theRennodexDBAdmin.GetSingle("Machine", "OffsetVIS");
			theMachine.measurementDevice.theDetector.OffsetUV = (uint)(int)this.theRennodexDBAdmin.GetSingle("Machine", "OffsetUV");
			WashVirtualDevice wash = WashVirtualDevice.GetUniqueInstance();
			wash.FlushVolume = (uint)(int)this.theRennodexDBAdmin.GetSingle("Machine", "FlushVolume");
			
			// A null AutoDeleteTime is mapped to TimeSpan.MaxValue, the largest span TimeSpan can
			// hold; DataReductionTime below follows the same rule.
			o = this.theRennodexDBAdmin.GetSingle("Machine", "AutoDeleteTime");
			if (!(o is DBNull))
			{
				theMachine.theGeneralManager.RemoveOldDataTimeLimit = new TimeSpan((long)o);
			}
			else
			{
				theMachine.theGeneralManager.RemoveOldDataTimeLimit = TimeSpan.MaxValue;
			}
			CannulaStop.SensorPosition.ZSensorOffset = (int)this.theRennodexDBAdmin.GetSingle("Machine", "ZSensorOffset");

			// The variable names are crossed with the columns: remoteDataClient holds the
			// RemoteDataClientPort value and remoteDataClientPort holds the RemoteDataClient
			// value. That is why the call below casts them the other way round.
			object remoteDataClient = this.theRennodexDBAdmin.GetSingle("Machine", "RemoteDataClientPort");
			object remoteDataClientPort = this.theRennodexDBAdmin.GetSingle("Machine", "RemoteDataClient");
            int remoteDataClientExportProtocol = (int)this.theRennodexDBAdmin.GetSingle("Machine", "RemoteDataClientExportProtocol");

            ExportProtocolEnum remoteExportProtocol;
            // Stored numbers 0, 1 and 2 select XML, ASTM and the third export protocol, and any
            // other number falls back to XML. UpdateRemoteDataClient writes the same numbering.
            switch (remoteDataClientExportProtocol)
            {
                case 0:
                    remoteExportProtocol = ExportProtocolEnum.XML;
                    break;
                case 1:
                    remoteExportProtocol = ExportProtocolEnum.ASTM;
                    break;
                case 2:
                    remoteExportProtocol = ExportProtocolEnum.MILEDEX_EXT;
                    break;
                default:
                    remoteExportProtocol = ExportProtocolEnum.XML;
                    break;
            }

			// The remote client is set only when both the name and the port are present;
			// UpdateRemoteDataClient clears both together.
			if (!(remoteDataClientPort is DBNull) && !(remoteDataClient is DBNull))
			{
                theMachine.theDataHandler.SetRemoteClient((string)remoteDataClientPort, (int)remoteDataClient, remoteExportProtocol);
			}

			theMachine.theCannula.SpeedX = (uint)(int)this.theRennodexDBAdmin.GetSingle("Machine", "SpeedX");
			theMachine.theCannula.RampX = (uint)(int)this.theRennodexDBAdmin.GetSingle("Machine", "RampX");
			theMachine.theCannula.SpeedRea = (uint)(int)this.theRennodexDBAdmin.GetSingle("Machine", "SpeedRea");
			theMachine.theCannula.RampRea = (uint)(int)this.theRennodexDBAdmin.GetSingle("Machine", "RampRea");
			theMachine.theCannula.SpeedHatch = (uint)(int)this.theRennodexDBAdmin.GetSingle("Machine", "SpeedHatch");
			theMachine.theCannula.RampHatch = (uint)(int)this.theRennodexDBAdmin.GetSingle("Machine", "RampHatch");
			{
				theMachine.theCannula.SpeedZ = (uint)(int)this.theRennodexDBAdmin.GetSingle("Machine", "SpeedZ");
			}
			theMachine.theCannula.RampZ = (uint)(int)this.theRennodexDBAdmin.GetSingle("Machine", "RampZ");

			theMachine.thePipettingPump.SpeedAspirate = (uint)(int)this.theRennodexDBAdmin.GetSingle("Machine", "SpeedPipettingAspirate");
			theMachine.thePipettingPump.RampAspirate = (uint)(int)this.theRennodexDBAdmin.GetSingle("Machine", "RampPipettingAspirate");
			theMachine.thePipettingPump.SpeedDispense = (uint)(int)this.theRennodexDBAdmin.GetSingle("Machine", "SpeedPipettingDispense");
			theMachine.thePipettingPump.RampDispense = (uint)(int)this.theRennodexDBAdmin.GetSingle("Machine", "RampPipettingDispense");
			theMachine.thePipettingPump.SpeedLow = (uint)(int)this.theRennodexDBAdmin.GetSingle("Machine", "SpeedPipettingLow");
			theMachine.thePipettingPump.RampLow = (uint)(int)this.theRennodexDBAdmin.GetSingle("Machine", "RampPipettingLow");
			theMachine.thePipettingPump.SpeedVerySlow = (uint)(int)this.theRennodexDBAdmin.GetSingle("Machine", "SpeedPipettingVerySlow");
			theMachine.thePipettingPump.RampVerySlow = (uint)(int)this.theRennodexDBAdmin.GetSingle("Machine", "RampPipettingVerySlow");

			theMachine.theRinsePump.SpeedAspirate = (uint)(int)this.theRennodexDBAdmin.GetSingle("Machine", "SpeedWashAspirate");
			theMachine.theRinsePump.RampAspirate = (uint)(int)this.theRennodexDBAdmin.GetSingle("Machine", "RampWashAspirate");
			theMachine.theRinsePump.SpeedDispense = (uint)(int)this.theRennodexDBAdmin.GetSingle("Machine", "SpeedWashDispense");
			theMachine.theRinsePump.RampDispense = (uint)(int)this.theRennodexDBAdmin.GetSingle("Machine", "RampWashDispense");

			theMachine.theReturnPump.Speed = (uint)(int)this.theRennodexDBAdmin.GetSingle("Machine", "SpeedReturnPump");
			// The return pump has one stored speed, which is used for both its normal and its low
			// speed.
			theMachine.theReturnPump.SpeedLow = theMachine.theReturnPump.Speed;
			theMachine.theReturnPump.Ramp = (uint)(int)this.theRennodexDBAdmin.GetSingle("Machine", "RampReturnPump");

			// WarmupDelayInSeconds is a plain count of seconds, unlike the tick-count TimeSpan
			// columns above.
			theMachine.measurementDevice.theCell.MinimumTimeBeforeStableTemperature = TimeSpan.FromSeconds((int)this.theRennodexDBAdmin.GetSingle("Machine", "WarmupDelayInSeconds"));
			o = this.theRennodexDBAdmin.GetSingle("Machine", "DataReductionTime");
			if (!(o is DBNull))
			{
				theMachine.theGeneralManager.ReduceOldDataTimeLimit = new TimeSpan((long)o);
			}
			else
			{
				theMachine.theGeneralManager.ReduceOldDataTimeLimit = TimeSpan.MaxValue;
			}

			o = this.theRennodexDBAdmin.GetSingle("Machine", "RMSaveRoot");
			if (!(o is DBNull))
			{
				PatientXMLDataHandler.RemovableMediaRoot = (String)o;
			}

			theMachine.theCannula.ZTriggerEmptyPos = (uint)(int)this.theRennodexDBAdmin.GetSingle("Machine", "ZSensorEmptyPos");

            int aPosID;
            CannulaStop.SensorPosition aSensor;

            // Named positions are found by Name to get their row ID and then loaded through
            // UpdateXYZPosition, which also registers each one in the service-mode list of known
            // points.
            aPosID = (int)this.theRennodexDBAdmin.GetSingle("XYZPosition", "ID", "Name", SqlDbType.NVarChar, 50, "XZOffsetAdjustmentPosition");
            aSensor = new CannulaStop.SensorPosition();
            theMachine.theProductionManager.XZOffsetAdjustmentPosition = aSensor;
            this.UpdateXYZPosition(aSensor, aPosID);

            aPosID = (int)this.theRennodexDBAdmin.GetSingle("XYZPosition", "ID", "Name", SqlDbType.NVarChar, 50, "Reagent 1");
            aSensor = new CannulaStop.SensorPosition();
            theMachine.theProductionManager.XZOffsetAdjustmentPosition_Glucose = aSensor;
            this.UpdateXYZPosition(aSensor, aPosID);

            aPosID = (int)this.theRennodexDBAdmin.GetSingle("XYZPosition", "ID", "Name", SqlDbType.NVarChar, 50, "Washbin");
            aSensor = new CannulaStop.SensorPosition();
            theMachine.theProductionManager.XZOffsetAdjustmentPosition_WashBin = aSensor;
            this.UpdateXYZPosition(aSensor, aPosID);

			int tmpLockPosID = (int)this.theRennodexDBAdmin.GetSingle("XYZPosition", "ID", "Name", SqlDbType.NVarChar, 50, "ShutdownLock");
			LockPosition aShutdownLockPos = new LockPosition();
			theMachine.theCannula.theShutdownLockPosition = aShutdownLockPos;
			this.UpdateXYZPosition(aShutdownLockPos, tmpLockPosID);
            
            tmpLockPosID = (int)this.theRennodexDBAdmin.GetSingle("XYZPosition", "ID", "Name", SqlDbType.NVarChar, 50, "Normal");
            NormalPosition aNormalPos = new NormalPosition();
            theMachine.theCannula.theNormalPosition = aNormalPos;
            this.UpdateXYZPosition(aNormalPos, tmpLockPosID);

            aPosID = (int)this.theRennodexDBAdmin.GetSingle("XYZPosition", "ID", "Name", SqlDbType.NVarChar, 50, "CannulaChange");
            CannulaStop.SensorPosition aCannulaChangePos = new CannulaStop.SensorPosition();
            theMachine.theGeneralManager.CannulaChangePosition = aCannulaChangePos;
            this.UpdateXYZPosition(aCannulaChangePos, aPosID);

			// The rack holder pass runs under a lock on the handler object and holds one
			// connection open around the RackHolder reader. Nested calls such as UpdateXYZPosition
			// and GetRack issue their own open and close calls inside it.
			lock (this.theRennodexDBAdmin)
			{
                this.theRennodexDBAdmin.OpenConnection();
                try
                {
                    using (IDataReader rdrRackHolder = this.theRennodexDBAdmin.GetTable("RackHolder"))
                    {
                        // This variable lives across loop iterations, so a calibrator found for
                        // one holder is still set when later holders are processed.
                        CannulaStop.Calibrator anAutoControlSample = null;
                        
                        while (rdrRackHolder.Read())
                        {
                            RackHolder aRackHolder = new RackHolder();
                            aRackHolder.OnDispatchRackInjectedInformation += new DispatchRackInjectedInformationDelegate(this.theRackManager.DispatchRackInjectedInformation);
                            aRackHolder.CodeAndShellOrder = (uint)rdrRackHolder.GetInt32(rdrRackHolder.GetOrdinal("Code"));
							aRackHolder.MotorCode = rdrRackHolder.GetInt32(rdrRackHolder.GetOrdinal("MotorCode"));
							// The holder's three positions are loaded from the IDs in LoadPos,
							// BackPos and NormalPos, then marked ReadOnly.
							aRackHolder._rackCanBeRemoved = rdrRackHolder.GetBoolean(rdrRackHolder.GetOrdinal("RackCanBeRemoved"));
							aRackHolder.LoadPosition = new XYZPosition();
							this.UpdateXYZPosition(aRackHolder.LoadPosition, rdrRackHolder.GetInt32(rdrRackHolder.GetOrdinal("LoadPos")));
							aRackHolder.LoadPosition.ReadOnly = true;
							aRackHolder.BackPosition = new XYZPosition();
							this.UpdateXYZPosition(aRackHolder.BackPosition, rdrRackHolder.GetInt32(rdrRackHolder.GetOrdinal("BackPos")));
							aRackHolder.BackPosition.ReadOnly = true;
							aRackHolder.NormalPosition = new XYZPosition();
							this.UpdateXYZPosition(aRackHolder.NormalPosition, rdrRackHolder.GetInt32(rdrRackHolder.GetOrdinal("NormalPos")));
							aRackHolder.NormalPosition.ReadOnly = true;
							theMachine.AttachRackHolder(aRackHolder);
							// A null RackTypeCode means the holder has no stored rack. Without
							// both an individual code and an expiry date, the rack is built from
							// its type alone. With both, it is looked up as a reagent set, which
							// may come from the cache or be null when its type is unknown or an
							// analyte fails the usage filter.
							if (!rdrRackHolder.IsDBNull(rdrRackHolder.GetOrdinal("RackTypeCode")))
							{
								Rack aRack;
								if (rdrRackHolder.IsDBNull(rdrRackHolder.GetOrdinal("RackIndividualCode")) || rdrRackHolder.IsDBNull(rdrRackHolder.GetOrdinal("RackExpireDate")))
								{
									aRack = GetRack((uint)rdrRackHolder.GetInt32(rdrRackHolder.GetOrdinal("RackTypeCode")));
								}
								else
								{
									bool ignoreOldRack = false;
									aRack = GetRack(out ignoreOldRack, (uint)rdrRackHolder.GetInt32(rdrRackHolder.GetOrdinal("RackTypeCode")), (uint) rdrRackHolder.GetInt32(rdrRackHolder.GetOrdinal("RackIndividualCode")), rdrRackHolder.GetDateTime(rdrRackHolder.GetOrdinal("RackExpireDate")));

									//	If the reagent set found is an auto control and it has calibrations then we set the calibrator to the auto control
									//	This is so the auto control can keep on asking for new auto controls
									if (aRack != null && aRack.fCalibratorLocations != null && aRack.fCalibratorLocations.Count > 0)
									{
										anAutoControlSample = aRack.fCalibratorLocations[0].calibrator;
									}
								}
								if (aRack != null)
								{
									aRackHolder.AttachRack(aRack);

									//	Is the rack to be used as bottle 0?
									//	If so store it in the machine, not the cannula (which no longer will hold a reference to the rack)
									if (aRack.fCustomBottleLocations.Count > 0)
									{
										// A rack with custom bottle positions becomes the
										// machine's single custom reagent rack, so a later holder
										// with such a rack replaces it.
										theMachine.theCustomReagentRack = aRack;

										//	For extended reuse, the composite may have spent a long time inside a custom solution bottle
										//	Two things are handled here:
										//	1. Restoring of the calibrations made with the attached reagents, needed for further use of those reagents
										//	2. Restoring of calibrator, used to recalibrate the composite, if a new analyte reagent is connected

										//	Step 1: build a list of the reagents with their detached reagent composites
										//	(it requires a list of reagent composites, since maybe several reagent composites were packed into the custom reagent bottle)
										List<InternalCustomReagentObject> theAttachedReagents = new List<InternalCustomReagentObject>();
										// Each reagent composite in a bottle is paired with the
										// first reagent whose composite list contains it; a
										// composite with no such reagent is skipped.
										foreach (BottlePosition item in theMachine.theCustomReagentRack.fCustomBottleLocations)
										{
											if (item.PresentSolution != null)
											{
												if (item.PresentSolution is ReagentComposite)
												{
													ReagentComposite aComposite = item.PresentSolution as ReagentComposite;
													foreach (Reagent aReagent in theMachine.theCustomReagentRack.theReagents)
													{
														if (aReagent.theReagentComposite.Contains(aComposite))
														{
															theAttachedReagents.Add(new InternalCustomReagentObject(aComposite, aReagent, item.StartUsage));
															break;
														}
													}
												}
												else if (item.PresentSolution is CannulaStop.Calibrator)
												{
													// The first calibrator bottle supplies the
													// calibrator used to rebuild calibrations. If one is
													// already set, whether from this rack's calibrator
													// locations, an earlier holder or an earlier bottle,
													// the list is emptied and the calibrator cleared, so
													// step 2 does nothing for this rack.
													if (anAutoControlSample == null)
													{
														anAutoControlSample = (item.PresentSolution as CannulaStop.Calibrator);
													}
													else
													{
														//	If more calibrators or auto controls are found in the bottles, then discard all attached reagents
														theAttachedReagents.Clear();
														anAutoControlSample = null;
														break;
													}
												}
											}
										}

										//	Step 2: all composites have been found... Read all calibrations from database and restore
										//	(only if the calibrations are not to old)
										if (anAutoControlSample != null)
										{
											// Runs only when a single calibrator source came out
											// of the bottle scan.
											foreach (InternalCustomReagentObject item in theAttachedReagents)
											{
												//	Check whether reagent composite is packed in the bottle more than once
												//	(this is de facto a programming error, but previously programmed software can have created such bottles)
												int compositeCount = 0;
												foreach (InternalCustomReagentObject item2 in theAttachedReagents)
												{
													if (item.Equals(item2))
													{
														compositeCount++;
													}
												}
												if (compositeCount <= 1)
												{
													// Calibrations are looked up by the bottle's start
													// of use and the reagent type code of the composite.
													IDataReader rdrCal = this.theRennodexDBAdmin.GetCalibration(item.startUsage, item.theReagentComposite.theReagentCompositeType.theReagentType.Code);
													try
													{
														while (rdrCal.Read())
														{
															DateTime ts = rdrCal.GetDateTime(rdrCal.GetOrdinal("CalibrationTime"));

															//	if calibration found has timestamp after the current time (e.g. time has been updated), or
															//	if calibration found has timestamp after the reagent expire we discard the calibration
															if (ts <= DateTime.Now && ts <= item.startUsage.Add(item.theReagent.theReagentType.GetLife()))
															{
																// A fresh Calibration from the factory is filled
																// with the stored ID, time and order and with every
																// stored injection, blank or calibrator, in reader
																// order, and is then attached to the reagent.
																Calibration aCalibration = CalibrationManager.GetUniqueInstance().theCalibrationFactory.GetCalibration(item.theReagent, anAutoControlSample, item.theReagent.theReagentType.theLinearityInterval);
																
																aCalibration.IdentifierInDB = rdrCal.GetInt32(rdrCal.GetOrdinal("ID"));
																aCalibration.timestamp = ts;
																aCalibration.calibrationOrder = rdrCal.GetInt32(rdrCal.GetOrdinal("CalibrationOrder"));
																
																IDataReader rdrInj = this.theRennodexDBAdmin.GetCalibrationInjection(aCalibration.IdentifierInDB);
																try
																{
																	while (rdrInj.Read())
																	{
																		int id = rdrInj.GetInt32(rdrInj.GetOrdinal("ID"));
																		int waterValue = rdrInj.GetInt32(rdrInj.GetOrdinal("WaterValue"));
																		int offset = rdrInj.GetInt32(rdrInj.GetOrdinal("Offset"));
																		bool approved = rdrInj.GetBoolean(rdrInj.GetOrdinal("Approved"));
																		float A = (float)rdrInj.GetDouble(rdrInj.GetOrdinal("A"));
																		float B = (float)rdrInj.GetDouble(rdrInj.GetOrdinal("B"));
																		float C = (float)rdrInj.GetDouble(rdrInj.GetOrdinal("C"));
																		float D = (float)rdrInj.GetDouble(rdrInj.GetOrdinal("D"));
																		float Res2Sum = (float)rdrInj.GetDouble(rdrInj.GetOrdinal("Res2Sum"));
																		if (rdrInj.GetBoolean(rdrInj.GetOrdinal("Blank")))
																		{
																			aCalibration.AddBlankInjectionCalculated(approved, A, B, C, D, Res2Sum);
																		}
																		else
																		{
																			aCalibration.AddCalibratorInjectionCalculated(approved, A, B, C, D, Res2Sum);
																		}
																	}
																}
																finally
																{
																	rdrInj.Close();
																	rdrInj.Dispose();
																}
																item.theReagent.AddCalibration(aCalibration);
															}
														}
													}
													finally
													{
														rdrCal.Close();
														rdrCal.Dispose();
													}
												}
											}
										}
									}

									//	Create and dispatch events
									this.theRackManager.DispatchRackInjectedInformation(aRack);
								}
							}
							//	Special for rack at shell 0.
							if (aRackHolder.CodeAndShellOrder == 0)
							{
								// Shell 0 always gets a plain rack carrying the wash bin and the
								// position above it, which are the objects loaded before the
								// holder loop.
								Rack washBin = new Rack();
								washBin.fWashBinLocation = aWashBinLocation;
								washBin.fAboveWashBinLocation = aTube;

								aRackHolder.AttachRack(washBin);

								//	Create and dispatch events
								this.theRackManager.DispatchRackInjectedInformation(washBin);
							}
						}
                    }
                }
                finally
                {
                    this.theRennodexDBAdmin.CloseConnection();
                }
			}
		}

		/// <summary>
		/// Builds a rack of the given type code from its definition tables. With lookForReagentSet
		/// it builds a ReagentSet identified by code, individual number and expiry date. It then
		/// adds stored usage state if that set was seen before, and loads its calibrators, reagent
		/// composites, service composites and stored calibrations. Without that flag, only vial and
		/// bottle positions are loaded. The result is null when the rack type is unknown and, for a
		/// reagent set, also when any reagent's analyte fails the machine's usage filter.
		/// </summary>
		private Rack DoGetRack(out bool oldRackFound, uint rackCode, uint uniqueNo, DateTime expireDate, bool lookForReagentSet)
		{
			Rack result;
			if (lookForReagentSet)
			{
				result = new ReagentSet();
				ReagentSet aReagentSet = result as ReagentSet;
				aReagentSet.IndividualCode = uniqueNo;
				aReagentSet.ExpireDate = expireDate;
			}
			else
			{
				result = new Rack();
			}
			result.TypeCode = rackCode;

			oldRackFound = false;
			
			//	Avoid reading from the DB if it is the same reagent set as the last time we read it
			if (lookForReagentSet && this.lastReturnedReagentSet != null && this.lastReturnedReagentSet.Equals(result))
			{
				// The cached set is returned as it is, with oldRackFound true, and the object
				// built above is dropped.
				oldRackFound = true;
				return this.lastReturnedReagentSet;
			}

			this.theRennodexDBAdmin.OpenConnection();
			try
			{
				bool searchResult;
				using (IDataReader rdrRackType = this.theRennodexDBAdmin.GetTable("RackType", "Code", SqlDbType.Int, (int) rackCode))
				{
					// When Read returns false there is no RackType row; after the connection
					// closes, the method returns null and drops the cache.
					searchResult = rdrRackType.Read();
					if (searchResult)
					{
						result.IsProductionRack = rdrRackType.GetBoolean(rdrRackType.GetOrdinal("ProductionRack"));

						if (lookForReagentSet)
						{
							using (IDataReader rdrRack = this.theRennodexDBAdmin.GetRack((int) rackCode, (int) uniqueNo, expireDate))
							{
								// A stored rack row, matched on type, individual number and expiry
								// date, marks the set as seen before. Its first usage and its
								// mixed and pierced flags are carried over, and stored remaining
								// volumes are used further down.
								if (rdrRack.Read())
								{
									oldRackFound = true;

									if (result is ReagentSet)
									{
										(result as ReagentSet).FirstUsage = rdrRack.GetDateTime(rdrRack.GetOrdinal("StartUsage"));
									}
									result.HasBeenMixed = rdrRack.GetBoolean(rdrRack.GetOrdinal("HasBeenMixed"));
									result.HasBeenPierced = rdrRack.GetBoolean(rdrRack.GetOrdinal("HasBeenPierced"));
								}
							}
						}
					}
				}

				if (!searchResult)
				{
					this.lastReturnedReagentSet = null;
					return null;
				}

				if (lookForReagentSet)
				{
					using (IDataReader rdrCalType = this.theRennodexDBAdmin.GetTable("RackTypeCalibratorTypeLnk", "RackType", SqlDbType.Int, rackCode))
					{
						while (rdrCalType.Read())
						{
							string calTypeCode = rdrCalType.GetString(rdrCalType.GetOrdinal("CalibratorType"));

							CannulaStop.AbstractSynthesizedSolution aCalibrator;
							// Auto-control calibrator types get an AutoControlSample and an
							// AutoControlLocation; the others get a Calibrator and a
							// CalibratorLocation. Both kinds of location get a piercing position
							// from PierceXYZPosition.
							if (CalibratorType.GetCalibratorTypeFromCode(calTypeCode).IsAutoControl)
							{
								aCalibrator = new AutoControlSample();
							}
							else
							{
								aCalibrator = new CannulaStop.Calibrator();
							}

							aCalibrator.theCalibratorType = CalibratorType.GetCalibratorTypeFromCode(calTypeCode);
							// A set seen before takes its stored remaining volume, falling back to
							// full capacity when none is stored; a new set starts at capacity.
							if (oldRackFound)
							{
								object value = this.theRennodexDBAdmin.GetSynthesizedSolutionRemainingVolume((int)rackCode, (int)uniqueNo, expireDate, calTypeCode);
								if (value != DBNull.Value && value != null)
								{
									uint remainingVolume = (uint)(int)value;
									aCalibrator.SetRemainingVolume(remainingVolume);
								}
								else
								{
									aCalibrator.SetRemainingVolume(aCalibrator.theCalibratorType.Capacity);
								}
							}
							else
							{
								aCalibrator.SetRemainingVolume(aCalibrator.theCalibratorType.Capacity);
							}

							int position = rdrCalType.GetInt32(rdrCalType.GetOrdinal("XYZPosition"));
							CannulaStop.GenericBottleLocation aLocation;
							if (aCalibrator.theCalibratorType.IsAutoControl)
							{
								aLocation = new CannulaStop.AutoControlLocation();
							}
							else
							{
								aLocation = new CannulaStop.CalibratorLocation();
							}
							UpdateXYZPosition(aLocation, position);

							position = rdrCalType.GetInt32(rdrCalType.GetOrdinal("PierceXYZPosition"));
							CannulaStop.SensorPosition aSensorPos = new CannulaStop.SensorPosition();
							aLocation.PiercingPosition = aSensorPos;
							UpdateXYZPosition(aSensorPos, position);
							
							if (aCalibrator.theCalibratorType.IsAutoControl)
							{
								result.AttachAutoControl((CannulaStop.AutoControlLocation)aLocation, (AutoControlSample)aCalibrator);
							}
							else
							{
								result.AttachCalibrator((CannulaStop.CalibratorLocation)aLocation, (CannulaStop.Calibrator)aCalibrator);
							}
						}
					}

					using (IDataReader rdrRctLnk = this.theRennodexDBAdmin.GetTable("RackTypeReagentCompositeTypeLnk", "RackType", SqlDbType.Int, rackCode))
					{
						while (rdrRctLnk.Read())
						{
							string rctTypeCode = rdrRctLnk.GetString(rdrRctLnk.GetOrdinal("ReagentCompositeType"));
							// Each composite type names its reagent type. Composites of the same
							// reagent type share one Reagent, which result.GetReagent returns once
							// it has been attached.
							string realReagType = (string)this.theRennodexDBAdmin.GetSingle("ReagentCompositeType", "ReagentType", "ReagentCompositeTypeName", SqlDbType.NVarChar, 50, rctTypeCode);
							Reagent aReagent = result.GetReagent(realReagType);
							if (aReagent == null)
							{
								aReagent = new Reagent();
								aReagent.theReagentType = ReagentType.GetReagentTypeFromCode(realReagType);

								//	If stored on a reagent composite rack, then we must retrieve the calibrations here...
								if (lookForReagentSet && result.fCalibratorLocations.Count > 0)
								{
									CannulaStop.Calibrator anAutoControlSample = result.fCalibratorLocations[0].calibrator;

									using (IDataReader rdrCal = this.theRennodexDBAdmin.GetCalibration((int)rackCode, (int)uniqueNo, expireDate, realReagType))
									{
										while (rdrCal.Read())
										{
											Calibration aCalibration = CalibrationManager.GetUniqueInstance().theCalibrationFactory.GetCalibration(aReagent, anAutoControlSample, aReagent.theReagentType.theLinearityInterval);

											aCalibration.IdentifierInDB = rdrCal.GetInt32(rdrCal.GetOrdinal("ID"));
											aCalibration.timestamp = rdrCal.GetDateTime(rdrCal.GetOrdinal("CalibrationTime"));
											aCalibration.calibrationOrder = rdrCal.GetInt32(rdrCal.GetOrdinal("CalibrationOrder"));

											using (IDataReader rdrInj = this.theRennodexDBAdmin.GetCalibrationInjection(aCalibration.IdentifierInDB))
											{
												while (rdrInj.Read())
												{
													int id = rdrInj.GetInt32(rdrInj.GetOrdinal("ID"));
													int waterValue = rdrInj.GetInt32(rdrInj.GetOrdinal("WaterValue"));
													int offset = rdrInj.GetInt32(rdrInj.GetOrdinal("Offset"));
													bool approved = rdrInj.GetBoolean(rdrInj.GetOrdinal("Approved"));
													float A = (float)rdrInj.GetDouble(rdrInj.GetOrdinal("A"));
													float B = (float)rdrInj.GetDouble(rdrInj.GetOrdinal("B"));
													float C = (float)rdrInj.GetDouble(rdrInj.GetOrdinal("C"));
													float D = (float)rdrInj.GetDouble(rdrInj.GetOrdinal("D"));
													float Res2Sum = (float)rdrInj.GetDouble(rdrInj.GetOrdinal("Res2Sum"));
													if (rdrInj.GetBoolean(rdrInj.GetOrdinal("Blank")))
													{
														aCalibration.AddBlankInjectionCalculated(approved, A, B, C, D, Res2Sum);
													}
													else
													{
														aCalibration.AddCalibratorInjectionCalculated(approved, A, B, C, D, Res2Sum);
													}
												}
											}
											aReagent.AddCalibration(aCalibration);
										}
									}
								}
							}

							int calPrio = rdrRctLnk.GetInt32(rdrRctLnk.GetOrdinal("Priority"));
							// Convert.ToByte throws OverflowException for a priority outside 0 to
							// 255.
							aReagent.CalibrationPriority = Convert.ToByte(calPrio);

							int position = rdrRctLnk.GetInt32(rdrRctLnk.GetOrdinal("XYZPosition"));
							ReagentComposite aRctInformation = new ReagentComposite();

							aRctInformation.theReagentCompositeType = ReagentCompositeType.GetReagentCompositeTypeFromCode(rctTypeCode);

							//	Volume init is done in this order because the Set is overloaded and volume is then modified for the type
							aRctInformation.SetRemainingVolume(aRctInformation.theReagentCompositeType.Capacity);
							if (oldRackFound)
							{
								// For a set seen before, the stored volume replaces the capacity.
								// If no volume is stored, a record holding the capacity just set
								// is added.
								object value = this.theRennodexDBAdmin.GetReagentCompositeRemainingVolume((int) rackCode, (int) uniqueNo, expireDate, aRctInformation.theReagentCompositeType.Code);
								if (value != DBNull.Value && value != null)
								{
									uint remainingVolume = (uint) (int)value;
									aRctInformation.SetRemainingVolume(remainingVolume);
								}
								else
								{
									this.theRennodexDBAdmin.AddReagentComposite(aRctInformation.theReagentCompositeType.Code, (int) rackCode, (int) uniqueNo, expireDate, (int) aRctInformation.RemainingVolume);
								}
							}

							CannulaStop.ReagentCompositeLocation aLocation = new CannulaStop.ReagentCompositeLocation();
							UpdateXYZPosition(aLocation, position);

							position = rdrRctLnk.GetInt32(rdrRctLnk.GetOrdinal("PierceXYZPosition"));
							CannulaStop.SensorPosition aSensorPos = new CannulaStop.SensorPosition();
							aLocation.PiercingPosition = aSensorPos;
							UpdateXYZPosition(aSensorPos, position);

							result.AttachReagentComposite(aReagent, aLocation, aRctInformation);
						}
					}

					using (IDataReader rdrSCompLnk = this.theRennodexDBAdmin.GetTable("ServiceCompositeType", "RackType", SqlDbType.Int, rackCode))
					{
						while (rdrSCompLnk.Read())
						{
							int position = rdrSCompLnk.GetInt32(rdrSCompLnk.GetOrdinal("XYZPosition"));
							CannulaStop.ServiceCompositeLocation aLocation = new CannulaStop.ServiceCompositeLocation();
							UpdateXYZPosition(aLocation, position);

							string compType = rdrSCompLnk.GetString(rdrSCompLnk.GetOrdinal("CompositeType"));

							int extraCol = rdrSCompLnk.GetOrdinal("TypeExtra1");
							string extra1 = "";
							if (!rdrSCompLnk.IsDBNull(extraCol)) { extra1 = rdrSCompLnk.GetString(extraCol); }

							extraCol = rdrSCompLnk.GetOrdinal("TypeExtra2");
							string extra2 = "";
							if (!rdrSCompLnk.IsDBNull(extraCol)) { extra2 = rdrSCompLnk.GetString(extraCol); }

							// CleaningFluid rows take their fluid kind from TypeExtra1, and any
							// other text leaves FluidType at its default. Every other composite
							// type is a production test composite chosen by name, and an unknown
							// name leaves the test composite at its default.
							if (compType.Equals("CleaningFluid"))
							{
								CannulaStop.CleaningFluid cf = new CannulaStop.CleaningFluid();

								if (extra1.Equals("Hypoclorite")) { cf.FluidType = CannulaStop.CleaningFluid.CleaningFluidType.cftHypoclorite; }
								else if (extra1.Equals("NitricAcid")) { cf.FluidType = CannulaStop.CleaningFluid.CleaningFluidType.cftNitricAcid; }

								result.AttachServiceComposite(cf, aLocation);
							}
							else
							{
								//	One of the "test composites"
								ProductionTestComposite sc = new ProductionTestComposite();

								switch (compType)
								{
									case "Amidoblack": sc.theTestComposite = TestComposite.testCompositeAmidoBlack; break;
									case "NO2": sc.theTestComposite = TestComposite.testCompositeNO2; break;
									case "H2O": sc.theTestComposite = TestComposite.testCompositeH2O; break;
									// For the glucose reagent test, TypeExtra1 names the reagent
									// type and TypeExtra2 the composite type. A reagent location
									// that copies the service location's coordinates and sensor
									// steps is wired to the composite in both directions.
									case "GlucoseReag":
										sc.theTestComposite = TestComposite.testCompositeGlucoseReagent;
										Reagent reag = new Reagent();
										reag.theReagentType = ReagentType.GetReagentTypeFromCode(extra1);
										sc.actualReagent = reag;
										CannulaStop.ReagentComposite comp = new CannulaStop.ReagentComposite();
										comp.theReagentCompositeType = ReagentCompositeType.GetReagentCompositeTypeFromCode(extra2);
										comp.SetRemainingVolume(comp.theReagentCompositeType.Capacity);
										reag.theReagentComposite.Add(comp);
										comp.theRack = result;
										CannulaStop.ReagentCompositeLocation rctLoc = new CannulaStop.ReagentCompositeLocation();
										rctLoc.SetPositionXZReaHatch(aLocation);
										rctLoc.SetStepsAfterSensor(aLocation.StepsAfterSensor);
										comp.SampleLocation = rctLoc;
										rctLoc.theReagentComposite = comp;
										break;
									case "H2O_limited": sc.theTestComposite = TestComposite.testCompositeH2O_LimitedVolume; break;
									// For the calibrator test, TypeExtra1 names the calibrator
									// type, and the calibrator gets its own location copied from
									// the service location.
									case "Calibrator":
										sc.theTestComposite = TestComposite.testCompositeCalibrator;

										CannulaStop.CalibratorLocation calLoc = new CannulaStop.CalibratorLocation();
										calLoc.SetPositionXZReaHatch(aLocation);
										calLoc.SetStepsAfterSensor(aLocation.StepsAfterSensor);
										CannulaStop.Calibrator aCal = new CannulaStop.Calibrator();
										aCal.theCalibratorType = CalibratorType.GetCalibratorTypeFromCode(extra1);
										aCal.theRack = result;
										aCal.SampleLocation = calLoc;
										calLoc.calibrator = aCal;
										
										sc.actualCalibrator = aCal;
										break;
								}

								result.AttachServiceComposite(sc, aLocation);
							}
						}
					}
				}

				// Vial and bottle positions are loaded for every rack, whether or not it is a
				// reagent set.
				using (IDataReader rdrLoc = this.theRennodexDBAdmin.GetTable("VialLocation", "RackType", SqlDbType.Int, rackCode))
				{
					while (rdrLoc.Read())
					{
						int position = rdrLoc.GetInt32(rdrLoc.GetOrdinal("XYZPosition"));
						CannulaStop.VialLocation loc = new CannulaStop.VialLocation(rdrLoc.GetBoolean(rdrLoc.GetOrdinal("IsControl")));
						result.fVialLocations.Add(loc);
						UpdateXYZPosition(loc, position);
					}
				}

				using (IDataReader rdrBottle = this.theRennodexDBAdmin.GetTable("BottlePosition", "RackType", SqlDbType.Int, rackCode))
				{
					while (rdrBottle.Read())
					{
						CannulaStop.BottlePosition aBottle = new CannulaStop.BottlePosition();
						int aPos = rdrBottle.GetInt32(rdrBottle.GetOrdinal("XYZPosition"));
						UpdateXYZPosition(aBottle, aPos);
						aBottle.BlockedByReagentSet = rdrBottle.GetBoolean(rdrBottle.GetOrdinal("BlockedByReagentSet"));

						CannulaStop.SensorPosition aSensorPos = new CannulaStop.SensorPosition();
						aBottle.PiercingPosition = aSensorPos;
						int pierceXYZ = rdrBottle.GetInt32(rdrBottle.GetOrdinal("PierceXYZPosition"));
						UpdateXYZPosition(aSensorPos, pierceXYZ);

						aBottle.Priority = (byte) rdrBottle.GetInt32(rdrBottle.GetOrdinal("Priority"));
						int vol = rdrBottle.GetInt32(rdrBottle.GetOrdinal("RemainingVolume"));
						int startUsageColumn = rdrBottle.GetOrdinal("StartUsage");
						// A bottle without StartUsage is stamped with now. That time becomes the
						// timestamp of its contents and, for a new reagent, its seal-breakage
						// time.
						if (!rdrBottle.IsDBNull(startUsageColumn))
						{
							aBottle.StartUsage = rdrBottle.GetDateTime(startUsageColumn);
						}
						else
						{
							aBottle.StartUsage = DateTime.Now;
						}
						int compIdx = rdrBottle.GetOrdinal("CompositeType");
						int calIdx = rdrBottle.GetOrdinal("CalibratorType");
						// A bottle holds a reagent composite when CompositeType is set, otherwise
						// a calibrator or auto control when CalibratorType is set, otherwise
						// nothing. CompositeType wins when both are set.
						if (!rdrBottle.IsDBNull(compIdx))
						{
							CannulaStop.ReagentComposite aComp = new CannulaStop.ReagentComposite();
							ReagentCompositeType rct = ReagentCompositeType.GetReagentCompositeTypeFromCode(rdrBottle.GetString(compIdx));
							aComp.theReagentCompositeType = rct;
							aComp.SetRemainingVolume((uint) vol);
							
							aComp.Timestamp = aBottle.StartUsage;

							aBottle.SetStepsAfterSensor((uint)rct.StepsAfterSensor);

							string realReagType = (string) this.theRennodexDBAdmin.GetSingle("ReagentCompositeType", "ReagentType", "ReagentCompositeTypeName", SqlDbType.NVarChar, 50, rct.Code);
							// An existing reagent of the same type on this rack is reused; a new
							// one takes the bottle's priority and now as its insertion time.
							Reagent aReagent = result.GetReagent(realReagType);
							if (aReagent == null)
							{
								aReagent = new Reagent();
								aReagent.theReagentType = ReagentType.GetReagentTypeFromCode(realReagType);
								aReagent.CalibrationPriority = aBottle.Priority;
								aReagent.InsertionTime = DateTime.Now;
								aReagent.SealBreakageTime = aBottle.StartUsage;
							}

							//	Custom reagents doesn't have calibrations
							result.AttachCustomBottle(aReagent, aBottle, aComp);
						}
						else if (!rdrBottle.IsDBNull(calIdx))
						{
							CalibratorType cal = CalibratorType.GetCalibratorTypeFromCode(rdrBottle.GetString(calIdx));
							aBottle.SetStepsAfterSensor((uint)cal.StepsAfterSensor);

							if (cal.IsAutoControl)
							{
								AutoControlSample autoData = new AutoControlSample();
								autoData.theCalibratorType = cal;
								autoData.SetRemainingVolume((uint)vol);

								autoData.Timestamp = aBottle.StartUsage;
								// Auto-control bottles take the machine's lot number for control
								// samples. Calibrator and auto-control bottles are attached with
								// no reagent.
								autoData.LotNumber = MILEDEX.DeviceProxies.Machine.GetUniqueInstance().GetLotForReagent("ControlSamples");
								result.AttachCustomBottle(null, aBottle, autoData);
							}
							else
							{
								CannulaStop.Calibrator aCal = new CannulaStop.Calibrator();
								aCal.theCalibratorType = cal;
								aCal.SetRemainingVolume((uint)vol);

								aCal.Timestamp = aBottle.StartUsage;
								result.AttachCustomBottle(null, aBottle, aCal);
							}
						}
						else
						{
							//	No contents to the bottle
							aBottle.PresentSolution = null;
							result.AttachCustomBottle(null, aBottle, null);
						}
						// Bottles that ended up with contents are reported as present to the vial
						// detector by bottle number.
						if (aBottle.PresentSolution != null)
						{
							MILEDEX.DeviceProxies.Machine.GetUniqueInstance().theVialDetector.SetInitalBottlePresence(aBottle.BottleNumber, true);
						}
						aBottle.HasBeenPierced = rdrBottle.GetBoolean(rdrBottle.GetOrdinal("HasBeenPierced"));
					}
				}
			}
			finally
			{
				this.theRennodexDBAdmin.CloseConnection();
			}
			// If any reagent's analyte fails the machine's usage filter, the whole result becomes
			// null.
			if (lookForReagentSet && result != null && (result as ReagentSet) != null)
			{
				//	Check analytes agains usage filter
				int usage = Machine.GetUniqueInstance().UsageFilter;
				foreach (Reagent item in result.theReagents)
				{
					if (!item.theReagentType.theAnalyte.Enabled(usage))
					{
						//	Consider it a custom reagent
						result = null;
						break;
					}
				}
			}
			// Every reagent-set request that gets this far overwrites the cache, with null when
			// the set was rejected.
			if (lookForReagentSet)
			{
				this.lastReturnedReagentSet = result as ReagentSet;
			}
			return result;
		}

		/// <summary>
		/// A plain rack lookup, with no individual code and an expiry of DateTime(0); the
		/// oldRackFound result is discarded.
		/// </summary>
		internal Rack GetRack(uint rackCode)
		{
			bool ignoreOldRack;
			return this.DoGetRack(out ignoreOldRack, rackCode, 0, new DateTime(0), false);
		}

		/// <summary>
		/// A reagent-set lookup. oldRackFound is true when the set has a stored rack row or came
		/// from the cache.
		/// </summary>
		internal Rack GetRack(out bool oldRackFound, uint rackCode, uint uniqueNo, DateTime expireDate)
		{
			return this.DoGetRack(out oldRackFound, rackCode, uniqueNo, expireDate, true);
		}

		internal void SaveRackStatus(int rackType, int individualCode, DateTime expireDate, string machine, DateTime startUsage, bool hasBeenMixed, bool hasBeenPierced)
		{
			this.theRennodexDBAdmin.SaveRackStatus(rackType, individualCode, expireDate, machine, startUsage, hasBeenMixed, hasBeenPierced);
		}

		internal void UpdateReagentCompositeRemainingVolume(int rackType, int individualCode, DateTime expireDate, string reagentCompositeType, int remainingVolume)
		{
			this.theRennodexDBAdmin.UpdateReagentCompositeRemainingVolume(rackType, individualCode, expireDate, reagentCompositeType, remainingVolume);
		}

		internal void UpdateReagentType(string reagentTypeName, bool useExtremeMax)
		{
			this.theRennodexDBAdmin.UpdateReagentType(reagentTypeName, useExtremeMax);
		}

		internal void UpdateInitialBlankMin(string reagentTypeName)
		{
			this.theRennodexDBAdmin.UpdateInitialBlankMin(reagentTypeName);
		}

        internal void UpdateInitialBlankMax(string reagentTypeName, int value)
        {
            this.theRennodexDBAdmin.UpdateInitialBlankMax(reagentTypeName, value);
        }

		internal void UpdateBlankSlopeMax(string reagentTypeName, double blankSlopeMax)
        {
            this.theRennodexDBAdmin.UpdateBlankSlopeMax(reagentTypeName, blankSlopeMax);
        }

		internal void UpdateBlankSlopeMin(string reagentTypeName, double blankSlopeMin)
        {
            this.theRennodexDBAdmin.UpdateBlankSlopeMin(reagentTypeName, blankSlopeMin);
        }

		internal void UpdateCalibratorRemainingVolume(int rackType, int individualCode, DateTime expireDate, string calibratorType, int remainingVolume)
		{
			this.theRennodexDBAdmin.UpdateCalibratorRemainingVolume(rackType, individualCode, expireDate, calibratorType, remainingVolume);
		}

		internal void UpdateLowControlsConstraints()
		{
			this.theRennodexDBAdmin.UpdateLowControlsConstraints();
		}

		internal void UpdateMediumControlsConstraints()
		{
			this.theRennodexDBAdmin.UpdateMediumControlsConstraints();
		}

		internal void UpdateElevatedControlsConstraints()
		{
			this.theRennodexDBAdmin.UpdateElevatedControlsConstraints();
		}

		public void UpdateCalibratorConstraint(string reagentTypeName, string linearityInterval, double min, double max)
		{
			this.theRennodexDBAdmin.UpdateCalibratorConstraint(reagentTypeName, linearityInterval, min, max);
		}

		internal void UpdateLinearityLimit(string reagentTypeName, string li, double value)
		{
			this.theRennodexDBAdmin.UpdateLinearityLimit(reagentTypeName, li, value);
		}

		internal void UpdateDetectionLimit(string reagentTypeName, string li, double value)
		{
			this.theRennodexDBAdmin.UpdateDetectionLimit(reagentTypeName, li, value);
		}

		internal double GetDetectionLimit(string reagentTypeName, string li)
		{
			return this.theRennodexDBAdmin.GetDetectionLimit(reagentTypeName, li);
		}

		internal StringBuilder GetDetectionLimits(string linearityIntervalOrAnalyte)
		{
			return this.theRennodexDBAdmin.GetDetectionLimits(linearityIntervalOrAnalyte);
		}

		internal StringBuilder GetDetectionLimits()
		{
			return this.theRennodexDBAdmin.GetDetectionLimits();
		}

		internal void UpdateCalibrationInterval(string reagentTypeName, TimeSpan calibrationInterval, TimeSpan maxAllowedCalibrationInterval)
		{
			this.theRennodexDBAdmin.UpdateCalibrationInterval(reagentTypeName, calibrationInterval, maxAllowedCalibrationInterval);
		}

		internal void UpdateSpecifiedZPosition(string positionName, int zPosition)
		{
			this.theRennodexDBAdmin.UpdateSpecifiedZPosition(positionName, zPosition);
		}

		internal void UpdateWashBinZPosition(int washBinZ)
		{
			this.theRennodexDBAdmin.UpdateWashBinZPosition(washBinZ);
		}

		internal void UpdateReagentZPosition(int reagentNr, int reagentZPos)
		{
			this.theRennodexDBAdmin.UpdateReagentZPosition(reagentNr, reagentZPos);
		}

		internal void UpdateInitialAbsorbanceBlankMin(string reagentType, int blankMin)
		{
			this.theRennodexDBAdmin.UpdateInitialAbsorbanceBlankMin(reagentType, blankMin);
		}

		internal void UpdateReagentVolumes(string reagentType, int sampleVolume, int reagentVolume)
		{
			this.theRennodexDBAdmin.UpdateReagentVolumes(reagentType, sampleVolume, reagentVolume);
		}

		internal void UpdateReagentVolumes(string reagentType, string linearityinterval, int sampleVolume, int reagentVolume)
		{
			this.theRennodexDBAdmin.UpdateReagentVolumes(reagentType, linearityinterval, sampleVolume, reagentVolume);
		}

		internal int[] GetSampleReagentVolumes(string reagentType, string linearityinterval)
		{
			return this.theRennodexDBAdmin.GetSampleReagentVolumes(reagentType, linearityinterval);
		}

		internal StringBuilder GetSampleReagentVolumes(string linearityIntervalOrAnalyte)
		{
			return this.theRennodexDBAdmin.GetSampleReagentVolumes(linearityIntervalOrAnalyte);
		}

		internal StringBuilder GetSampleReagentVolumes()
		{
			return this.theRennodexDBAdmin.GetSampleReagentVolumes();
		}

		internal void UpdateReagentCapacity(string reagentType, uint capacity)
		{
			this.theRennodexDBAdmin.UpdateReagentCapacity(reagentType, capacity);
		}

		internal void SetGlucoseDelay(uint delay)
		{
			this.theRennodexDBAdmin.SetGlucoseDelay(delay);
		}

		internal uint GetGlucoseDelay()
		{
			return this.theRennodexDBAdmin.GetGlucoseDelay();
		}
		
		internal uint GetPyruvatePreclinicalLinearityLimit()
		{
			return this.theRennodexDBAdmin.GetPyruvatePreclinicalLinearityLimit();
		}

		internal void SetPyruvatePreclinicalLinearityLimit(uint level)
		{
			this.theRennodexDBAdmin.SetPyruvatePreclinicalLinearityLimit(level);
		}

		internal void SetLactateCalibratorResponseUpperLimit(double upperLimit)
		{
			this.theRennodexDBAdmin.SetLactateCalibratorResponseUpperLimit(upperLimit);
		}

		/// <summary>
		/// Writes the same life to each of the six listed reagent types; any other reagent type
		/// keeps its own.
		/// </summary>
		internal void SetReagentsLife(int life)
		{
			this.theRennodexDBAdmin.SetReagentLife("GlucoseReagent", life);
			this.theRennodexDBAdmin.SetReagentLife("LactateReagent", life);
			this.theRennodexDBAdmin.SetReagentLife("PyruvateReagent", life);
            this.theRennodexDBAdmin.SetReagentLife("GlycerolReagent", life);
            this.theRennodexDBAdmin.SetReagentLife("GlutamateReagent", life);
            this.theRennodexDBAdmin.SetReagentLife("UreaReagent", life);
		}

		/// <summary>
		/// Life is stored as ticks in the first matching linearity row, and only whole days are
		/// returned; for example, 7.5 days of ticks gives 7.
		/// </summary>
		internal int GetReagentLife(string reagentType)
		{
			long ticks = (long)this.theRennodexDBAdmin.GetSingle("ReagentTypeLinearityData", "Life", "ReagentTypeName", SqlDbType.NVarChar, 50, reagentType);
			return (new TimeSpan(ticks).Days);
		}

		/// <summary>
		/// Only a ReagentSet's identity is stored for the holder. A plain rack writes nothing, and
		/// an empty holder is cleared.
		/// </summary>
		internal void SaveRackHolderStatus(RackHolder aRackHolder)
		{
			if (aRackHolder.theRack != null)
			{
				if (aRackHolder.theRack is ReagentSet)
				{
					this.theRennodexDBAdmin.UpdateRackHolder((int)aRackHolder.CodeAndShellOrder, (int)(aRackHolder.theRack as ReagentSet).TypeCode, (int)(aRackHolder.theRack as ReagentSet).IndividualCode, (aRackHolder.theRack as ReagentSet).ExpireDate);
				}
			}
			else
			{
				this.theRennodexDBAdmin.UpdateRackHolder((int)aRackHolder.CodeAndShellOrder);
			}
		}

		/// <summary>
		/// Loads one XYZPosition row by ID into an existing position object, after recording the ID
		/// and adding the object to the global service-mode list if it is not there yet. A missing
		/// row is reported to the machine's error handler as a DBError. Null Z, Rea and Hatch
		/// columns clear the matching active flags, StepsAfterSensor applies only to a
		/// SensorPosition, and null bottle or vial numbers become Int32.MaxValue.
		/// </summary>
		private void UpdateXYZPosition(XYZPosition thePosition, int xyzPositionID)
		{
			thePosition.DatabaseIdentity = xyzPositionID;

			if (!XYZPosition.AllKnownPoints_CAUTION_USE_ONLY_IN_SERVICE_MODE.Contains(thePosition))
			{
				XYZPosition.AllKnownPoints_CAUTION_USE_ONLY_IN_SERVICE_MODE.Add(thePosition);
			}
			
			Machine theMachine = Machine.GetUniqueInstance();
			this.theRennodexDBAdmin.OpenConnection();
			try
			{
				using (IDataReader rdrXYZPosition = this.theRennodexDBAdmin.GetTable("XYZPosition", "ID", SqlDbType.Int, xyzPositionID))
				{
					try
					{
						if (!rdrXYZPosition.Read())
						{
							DBError aDBError = new DBError();
							theMachine.theErrorHandler.AddErrorReport(aDBError, this, 0);
						}

						thePosition.SetXPosition((uint)rdrXYZPosition.GetInt32(rdrXYZPosition.GetOrdinal("XPos")));
						
						int colValidate;
						colValidate = rdrXYZPosition.GetOrdinal("Name");
						if (rdrXYZPosition.IsDBNull(colValidate))
						{
							thePosition.Name = null;
						}
						else
						{
							thePosition.Name = rdrXYZPosition.GetString(colValidate);
						}
						colValidate = rdrXYZPosition.GetOrdinal("ZPos");
						thePosition.ZPositionActive = !rdrXYZPosition.IsDBNull(colValidate);
						if (thePosition.ZPositionActive) { thePosition.SetZPosition((uint)rdrXYZPosition.GetInt32(colValidate)); }
						colValidate = rdrXYZPosition.GetOrdinal("ReaPos");
						thePosition.ReaPositionActive = !rdrXYZPosition.IsDBNull(colValidate);
						if (thePosition.ReaPositionActive) { thePosition.SetReaPosition((uint)rdrXYZPosition.GetInt32(colValidate)); }
						colValidate = rdrXYZPosition.GetOrdinal("HatchPos");
						thePosition.HatchPositionActive = !rdrXYZPosition.IsDBNull(colValidate);
						if (thePosition.HatchPositionActive) { thePosition.SetHatchPosition((uint)rdrXYZPosition.GetInt32(colValidate)); }
						
						if (thePosition is SensorPosition)
						{
							if (!rdrXYZPosition.IsDBNull(rdrXYZPosition.GetOrdinal("StepsAfterSensor")))
							{
								(thePosition as SensorPosition).SetStepsAfterSensor((uint)rdrXYZPosition.GetInt32(rdrXYZPosition.GetOrdinal("StepsAfterSensor")));
							}
						}

						colValidate = rdrXYZPosition.GetOrdinal("BottlePosition");
						if (rdrXYZPosition.IsDBNull(colValidate))
						{
							thePosition.BottleNumber = Int32.MaxValue;
						}
						else
						{
							thePosition.BottleNumber = rdrXYZPosition.GetInt32(colValidate);
						}

						colValidate = rdrXYZPosition.GetOrdinal("VialPosition");
						if (rdrXYZPosition.IsDBNull(colValidate))
						{
							thePosition.VialNumber = Int32.MaxValue;
						}
						else
						{
							thePosition.VialNumber = rdrXYZPosition.GetInt32(colValidate);
						}
					}
					finally
					{
						rdrXYZPosition.Close();
						rdrXYZPosition.Dispose();
					}
				}
			}
			finally
			{
				this.theRennodexDBAdmin.CloseConnection();
			}
		}

		internal void AddCatheterLocation(string locationName)
		{
			this.theRennodexDBAdmin.AddCatheterLocation(locationName);
		}

		/// <summary>
		/// Refuses, returning false, while any Recording row still names the location; GetSingle
		/// returning null is taken to mean that no row does.
		/// </summary>
		internal bool DeleteCatheterLocation(string locationName)
		{
			object o = theRennodexDBAdmin.GetSingle("Recording", "Admission", "CatheterLocation", SqlDbType.NVarChar, 50, locationName);
			if (o != null)
			{
				return false;
			}
			theRennodexDBAdmin.DeleteFromTable("CatheterLocation", new object[] { "Name" }, new SqlDbType[] { SqlDbType.NVarChar }, new int[] { 50 }, new object[] { locationName });
			return true;
		}

		internal void SetVialType(int vialNumber, bool setToControlSample)
		{
			this.theRennodexDBAdmin.SetVialType(vialNumber, setToControlSample);
		}

		internal void UpdateAnalyteAnalysisInjections(string analyteName, int noOfInjections)
		{
			theRennodexDBAdmin.UpdateTable("Analyte", "AnalysisInjections", "AnalyteName", SqlDbType.Int, SqlDbType.NVarChar, 0, 50, noOfInjections, analyteName);
		}

		internal int GetAnalyteAnalysisInjections(string analyteName)
		{
			return (int) this.theRennodexDBAdmin.GetSingle("Analyte", "AnalysisInjections", "AnalyteName", SqlDbType.NVarChar, 50, analyteName);
		}

		/// <summary>
		/// Rejects an unknown composite code, then records the bottle as full at the composite
		/// type's capacity.
		/// </summary>
		internal void UpdateBottlePosition_ReagentComposite(int positionNo, string compositeTypeIdCode, DateTime startUsage)
		{
			ReagentCompositeType reagentCompositeType = ReagentCompositeType.GetReagentCompositeTypeFromCode(compositeTypeIdCode);
            if (reagentCompositeType == null)
            {
                throw new ApplicationException("This is not a reagent composite");
            }
            UpdateBottlePosition_ReagentComposite(positionNo, compositeTypeIdCode, startUsage, (int)reagentCompositeType.Capacity);
		}

		internal void UpdateBottlePosition_ReagentComposite(int positionNo, string compositeTypeIdCode, DateTime startUsage, int remainingVolume)
		{
			this.theRennodexDBAdmin.UpdateBottlePosition_ReagentComposite(positionNo, startUsage, compositeTypeIdCode, remainingVolume);
		}

		/// <summary>
		/// Accepts only calibrator types that are not auto controls, while
		/// UpdateBottlePosition_AutoControl accepts only auto controls. Both store the type's
		/// capacity as remaining volume through the same handler call.
		/// </summary>
		internal void UpdateBottlePosition_Calibrator(int positionNo, string calibratorTypeIdCode, DateTime startUsage)
		{
			CalibratorType calibratorType = CalibratorType.GetCalibratorTypeFromCode(calibratorTypeIdCode);
            if (calibratorType == null || calibratorType.IsAutoControl)
            {
                throw new ApplicationException("This is not a calibrator");
            }
            int remainingVolume = (int)calibratorType.Capacity;
            theRennodexDBAdmin.UpdateBottlePosition_Calibrator(positionNo, startUsage, calibratorTypeIdCode, remainingVolume);
		}

        internal void UpdateBottlePosition_AutoControl(int positionNo, string calibratorTypeIdCode, DateTime startUsage)
        {
            CalibratorType calibratorType = CalibratorType.GetCalibratorTypeFromCode(calibratorTypeIdCode);
            if (calibratorType == null || !calibratorType.IsAutoControl)
            {
                throw new ApplicationException("This is not an auto-control");
            }
            int remainingVolume = (int)calibratorType.Capacity;
            theRennodexDBAdmin.UpdateBottlePosition_Calibrator(positionNo, startUsage, calibratorTypeIdCode, remainingVolume);
        }

		internal void UpdateBottlePosition_NoBottle(int positionNo)
		{
			this.theRennodexDBAdmin.UpdateBottlePosition_Clear(positionNo);
		}

		internal void UpdateBottlePosition_RemainingVolume(int positionNo, int remainingVolume)
		{
			this.theRennodexDBAdmin.UpdateBottlePosition_RemainingVolume(positionNo, remainingVolume);
		}

        internal void UpdateBottlePosition_Pierce(int positionNo, bool hasBeenPierced)
        {
            this.theRennodexDBAdmin.UpdateBottlePosition_Pierce(positionNo, hasBeenPierced);
        }

		internal void UpdateLinearityIntervalForReagentType(ReagentType reagType, LinearityInterval currentLinearityInterval)
		{
			// Stores the linearity interval's Name under the reagent type's code; the ReagentType
			// object in memory is not changed here.
			this.theRennodexDBAdmin.UpdateTable("ReagentType", "CurrentLinearityInterval", "ReagentTypeName", SqlDbType.NVarChar, SqlDbType.NVarChar, 50, 50, currentLinearityInterval.Name, reagType.Code);
		}

		internal void AddCalibrationInjection(int calibration, bool blankInjection, DateTime injectionTime, uint waterValue, uint offset, uint[] thePoints, uint[] theTimes, bool approved, double coeffA, double coeffB, double coeffC, double coeffD, double Res2Sum)
		{
			this.theRennodexDBAdmin.AddCalibrationInjection(calibration, blankInjection, injectionTime, waterValue, offset, thePoints, theTimes, approved, coeffA, coeffB, coeffC, coeffD, Res2Sum);
		}

		internal void UpdateCalibration(int identityInDB, int calibrationOrder)
		{
			this.theRennodexDBAdmin.UpdateCalibration(identityInDB, calibrationOrder);
		}

		internal int AddCalibration(int rackType, int rackIndividualCode, DateTime expireDate, string reagentType, string linearityInterval, DateTime calibrationTime, int calibrationOrder)
		{
			return this.theRennodexDBAdmin.AddCalibration(rackType, rackIndividualCode, expireDate, reagentType, linearityInterval, calibrationTime, calibrationOrder);
		}

		internal int AddCalibration(string reagentType, string linearityInterval, DateTime calibrationTime, int calibrationOrder)
		{
			return this.theRennodexDBAdmin.AddCalibration(reagentType, linearityInterval, calibrationTime, calibrationOrder);
		}

		internal void SetCalibrationResult(int calibrationDbId, bool success)
		{
			// Success is a bit column on the Calibration row with the given ID.
			this.theRennodexDBAdmin.UpdateTable("Calibration", "Success", "ID", SqlDbType.Bit, SqlDbType.Int, 0, 0, success, calibrationDbId);
		}

		internal bool UseCalibrator(uint calibratorType)
		{
			return this.theRennodexDBAdmin.UseCalibrator(calibratorType);
		}

		internal uint GetCalibratorType()
		{
			return this.theRennodexDBAdmin.GetCalibratorType();
		}

		/// <summary>
		/// Returns null when no patient has this ID.
		/// </summary>
		internal Data.Patient GetPatient(string patientID)
		{
			this.theRennodexDBAdmin.OpenConnection();
			try
			{
				using (IDataReader rdr = this.theRennodexDBAdmin.GetTable("Patient", "PatientID", SqlDbType.NVarChar, 50, patientID))
				{
					try
					{
						if (rdr.Read())
						{
							return ReadPatient(rdr);
						}
					}
					finally
					{
						rdr.Close();
						rdr.Dispose();
					}
				}
				return null;
			}
			finally
			{
				this.theRennodexDBAdmin.CloseConnection();
			}
		}
		
		/// <summary>
		/// Marks a patient Final only when none of its admissions is open, so a patient with no
		/// admissions stays Final. GetAdmissionsForPatient is called for each patient while the
		/// patient reader is still open.
		/// </summary>
		internal Data.Patient[] GetAllPatients()
		{
			this.theRennodexDBAdmin.OpenConnection();
			try
			{
				List<Data.Patient> result = new List<MILEDEX.Data.Patient>();
				using (IDataReader rdr = this.theRennodexDBAdmin.GetTable("Patient"))
				{
					try
					{
						System.GC.Collect();
						while (rdr.Read())
						{
							MILEDEX.Data.Patient aPatient = new MILEDEX.Data.Patient();
							aPatient.PatientID = rdr.GetString(rdr.GetOrdinal("PatientID"));
							aPatient.LastName = rdr.GetString(rdr.GetOrdinal("LastName"));
							aPatient.FirstName = rdr.GetString(rdr.GetOrdinal("FirstName"));
							// Determine whether all admissions are "Final"
							aPatient.Final = true;
							foreach (MILEDEX.Data.PatientAdmission anAdmission in GetAdmissionsForPatient(aPatient.PatientID))
							{
								if (!anAdmission.Closed)
								{
									aPatient.Final = false;
								}
							}
							result.Add(aPatient);
						}
					}
					finally
					{
						rdr.Close();
						rdr.Dispose();
					}
				}
				return result.ToArray();
			}
			finally
			{
				this.theRennodexDBAdmin.CloseConnection();
			}
		}

		internal Data.PatientAdmission[] GetAdmissionsForPatient(string patientID)
		{
			List<PatientAdmission> result = new List<PatientAdmission>();
			this.theRennodexDBAdmin.OpenConnection();
			try
			{
				using (IDataReader rdr = this.theRennodexDBAdmin.GetAdmissions(patientID))
				{
					try
					{
						while (rdr.Read())
						{
							result.Add(ReadPatientAdmission(rdr));
						}
					}
					finally
					{
						rdr.Close();
						rdr.Dispose();
					}
				}
			}
			finally
			{
				this.theRennodexDBAdmin.CloseConnection();
			}

			return result.ToArray();
		}

		internal Data.PatientAdmission GetAdmission(int admissionID)
		{
			this.theRennodexDBAdmin.OpenConnection();
			try
			{
				using (IDataReader rdr = this.theRennodexDBAdmin.GetTable("Admission", "ID", SqlDbType.Int, admissionID))
				{
					try
					{
						if (rdr.Read())
						{
							return ReadPatientAdmission(rdr);
						}
					}
					finally
					{
						rdr.Close();
						rdr.Dispose();
					}
				}
				return null;
			}
			finally
			{
				this.theRennodexDBAdmin.CloseConnection();
			}
		}

		/// <summary>
		/// The GUID is passed as a SqlGuid for the UniqueIdentifier parameter.
		/// </summary>
		internal Data.PatientAdmission GetAdmission(Guid uniqueID)
		{
			this.theRennodexDBAdmin.OpenConnection();
			try
			{
				using (IDataReader rdr = this.theRennodexDBAdmin.GetTable("Admission", "UniqueID", SqlDbType.UniqueIdentifier, new System.Data.SqlTypes.SqlGuid(uniqueID)))
				{
					try
					{
						if (rdr.Read())
						{
							return ReadPatientAdmission(rdr);
						}
					}
					finally
					{
						rdr.Close();
						rdr.Dispose();
					}
				}
				return null;
			}
			finally
			{
				this.theRennodexDBAdmin.CloseConnection();
			}
		}

		internal PatientAdmission[] GetAllAdmissions()
		{
			List<PatientAdmission> result = new List<PatientAdmission>();
			this.theRennodexDBAdmin.OpenConnection();
			try
			{
				using (IDataReader rdr = this.theRennodexDBAdmin.GetTable("Admission"))
				{
					try
					{
						while (rdr.Read())
						{
							result.Add(ReadPatientAdmission(rdr));
						}
					}
					finally
					{
						rdr.Close();
						rdr.Dispose();
					}
				}
			}
			finally
			{
				this.theRennodexDBAdmin.CloseConnection();
			}

			return result.ToArray();
		}

		/// <summary>
		/// Filters the Admission table directly on its Patient column, whereas
		/// GetAdmissionsForPatient uses the handler's GetAdmissions query.
		/// </summary>
		internal PatientAdmission[] GetAllAdmissions(string patientID)
		{
			List<PatientAdmission> result = new List<PatientAdmission>();
			this.theRennodexDBAdmin.OpenConnection();
			try
			{
				using (IDataReader rdr = this.theRennodexDBAdmin.GetTable("Admission", "Patient", SqlDbType.NVarChar, 50, patientID))
				{
					try
					{
						while (rdr.Read())
						{
							result.Add(ReadPatientAdmission(rdr));
						}
					}
					finally
					{
						rdr.Close();
						rdr.Dispose();
					}
				}
			}
			finally
			{
				this.theRennodexDBAdmin.CloseConnection();
			}

			return result.ToArray();
		}

		/// <summary>
		/// A null from GetSingle is taken to mean there is no such patient, so the patient is
		/// added; otherwise its names are updated.
		/// </summary>
		internal void AddOrUpdatePatient(MILEDEX.Data.Patient newPatient)
		{
			if (this.theRennodexDBAdmin.GetSingle("Patient", "PatientID", "PatientID", SqlDbType.NVarChar, 50, newPatient.PatientID) == null)
			{
				this.theRennodexDBAdmin.AddPatient(newPatient.PatientID, newPatient.FirstName, newPatient.LastName);
			}
			else
			{
				this.theRennodexDBAdmin.UpdatePatient(newPatient.PatientID, newPatient.FirstName, newPatient.LastName);
			}
		}

		internal void DeletePatient(string patientID)
		{
			object[] columnValues = new object[] { patientID };
			SqlDbType[] columnTypes = new SqlDbType[] { SqlDbType.NVarChar };
			int[] columnLengths = new int[] { 50 };
			string[] columnNames = new string[] { "PatientID" };
			this.theRennodexDBAdmin.DeleteFromTable("Patient", columnNames, columnTypes, columnLengths, columnValues);
		}

		internal int AddPatientAdmission(string serialNo, string patientID, DateTime admissionTime, Guid uniqueID, string admissionMachineSerialNo)
		{
			return this.theRennodexDBAdmin.AddAdmission(serialNo, patientID, admissionTime, uniqueID, admissionMachineSerialNo);
		}

		internal int AddPatientAdmission(string serialNo, string patientID, DateTime admissionTime, out Guid uniqueID)
		{
			return this.theRennodexDBAdmin.AddAdmission(serialNo, patientID, admissionTime, out uniqueID);
		}

		internal void SetAdmissionNote(int admission, string admissionNote)
		{
			this.theRennodexDBAdmin.UpdateTable("Admission", "Note", "ID", SqlDbType.NVarChar, SqlDbType.Int, 50, 0, admissionNote, admission);
		}

		internal void UpdateAdmissionEndDate(Guid uniqueID, DateTime endDate)
		{
			this.theRennodexDBAdmin.UpdateAdmissionEndDate(uniqueID, endDate);
		}

		internal void UpdateAdmissionEndDateForNulls(DateTime endDate)
		{
			this.theRennodexDBAdmin.UpdateAdmissionEndDateForNulls(endDate);
		}

		/// <summary>
		/// Always writes the note first. With a patient whose ID is not empty, the patient row is
		/// updated or added and then linked to the admission. Otherwise the admission's current
		/// patient is unlinked, and that patient is deleted when no admission refers to it any
		/// longer.
		/// </summary>
		internal void SetPatientForAdmission(int admission, Data.Patient aPatient, string admissionNote)
		{
			this.theRennodexDBAdmin.OpenConnection();
			System.GC.Collect();
			try
			{
				this.theRennodexDBAdmin.UpdateTable("Admission", "Note", "ID", SqlDbType.NVarChar, SqlDbType.Int, 50, 0, admissionNote, admission);

				// A patient with an empty ID is handled the same as no patient.
				if (aPatient != null && aPatient.PatientID.Length > 0)
				{

					// see if patient exist, - else add or update
					using (IDataReader rdr = this.theRennodexDBAdmin.GetTable("Patient", "PatientID", SqlDbType.NVarChar, 50, aPatient.PatientID))
					{
						try
						{
							if (rdr.Read())
							{
								this.theRennodexDBAdmin.UpdatePatient(aPatient.PatientID, aPatient.FirstName, aPatient.LastName);
							}
							else
							{
								this.theRennodexDBAdmin.AddPatient(aPatient.PatientID, aPatient.FirstName, aPatient.LastName);
							}
						}
						finally
						{
							rdr.Close();
							rdr.Dispose();
						}
					}

					this.theRennodexDBAdmin.UpdateTable("Admission", "Patient", "ID", SqlDbType.NVarChar, SqlDbType.Int, 50, 0, aPatient.PatientID, admission);
				}
				else
				{
					// The patient link is read before it is cleared, so that the orphan check
					// below knows which patient to look for.
					string PatientID = this.theRennodexDBAdmin.GetSingle("Admission", "Patient", "ID", SqlDbType.Int, 0, admission) as string;
					if (PatientID != null)
					{
						// Now update the selected admission
						this.theRennodexDBAdmin.UpdateTable("Admission", "Patient", "ID", SqlDbType.NVarChar, SqlDbType.Int, 50, 0, DBNull.Value, admission);

						// Look for other admission to patient
						using (IDataReader rdr = this.theRennodexDBAdmin.GetAdmissions(PatientID))
						{
							try
							{
								if (!rdr.Read())
								{
									// No admission to patient, delete patient
									this.theRennodexDBAdmin.DeleteFromTable("Patient", (object)"PatientID", SqlDbType.NVarChar, 50, PatientID);
								}
							}
							finally
							{
								rdr.Close();
								rdr.Dispose();
							}
						}
					}
				}
			}
			finally
			{
				this.theRennodexDBAdmin.CloseConnection();
			}
		}

		internal void UpdatePatient(string currentPatientID, Data.Patient newPatientInfo)
		{
			this.theRennodexDBAdmin.UpdatePatient(currentPatientID, newPatientInfo.PatientID, newPatientInfo.FirstName, newPatientInfo.LastName);
		}

		/// <summary>
		/// The patient ID is read before the admission is deleted, because the link is gone
		/// afterwards. The patient is then removed if no other admission remains.
		/// </summary>
		internal void DeleteAdmission(Guid admissionGuid)
		{
			string PatientID = this.theRennodexDBAdmin.GetSingle("Admission", "Patient", "UniqueID", SqlDbType.NVarChar, 50, admissionGuid) as string;

			this.theRennodexDBAdmin.DeleteFromTable("Admission", (object)"UniqueID", SqlDbType.UniqueIdentifier, 16, admissionGuid);

			if (PatientID != null)
			{
				// Look for other admission to patient
				using (IDataReader rdr = this.theRennodexDBAdmin.GetAdmissions(PatientID))
				{
					try
					{
						if (!rdr.Read())
						{
							// No admission to patient, delete patient
							this.theRennodexDBAdmin.DeleteFromTable("Patient", (object)"PatientID", SqlDbType.NVarChar, 50, PatientID);
						}
					}
					finally
					{
						rdr.Close();
						rdr.Dispose();
					}
				}
			}
		}

		internal int AddEvent(int admission, DateTime timestamp, string text)
		{
			return this.theRennodexDBAdmin.AddEvent(admission, timestamp, text);
		}

		internal bool DeleteEvent(int admission, DateTime timestamp, string text)
		{
			return this.theRennodexDBAdmin.DeleteEvent(admission, timestamp, text);
		}

		internal bool ModifyEvent(int admission, DateTime timestamp, string text, DateTime newTimestamp, string newText)
		{
			return this.theRennodexDBAdmin.ModifyEvent(admission, timestamp, text, newTimestamp, newText);
		}

		internal int AddRecording(int admission, string analyte, string catheterLocation, DateTime start)
		{
			return this.theRennodexDBAdmin.AddRecording(admission, analyte, catheterLocation, start);
		}

		internal void AddMDMeasurement(int[] recordings, DateTime[] measurementTimes, DateTime[] injectionTimes, uint[] attempts, string[] theVialIDs, double[] theConcentrations, int[] measurementStatus, uint[] waterValues, uint[] offset, double[] A, double[] B, double[] C, double[] D)
		{
			this.theRennodexDBAdmin.AddMDMeasurement(recordings, measurementTimes, injectionTimes, attempts, theVialIDs, theConcentrations, measurementStatus, waterValues, offset, A, B, C, D);
		}

		/// <summary>
		/// Without a calibration the handler gets -1 as the calibration ID and true as its last
		/// flag; with one it gets the calibration's database ID and false.
		/// </summary>
		internal void AddMDMeasurement(int recording, Calibration theCalibration, DateTime measurementTime, DateTime injectionTime, uint attempt, string theVialID, double theConcentration, SampleStatusCode measurementStatus, uint waterValue, uint offset, double A, double B, double C, double D, uint[] theSamples, uint[] theTimes)
		{
			if (theCalibration != null)
			{
				this.theRennodexDBAdmin.AddMDMeasurementAndSamples(recording, theCalibration.IdentifierInDB, measurementTime, injectionTime, attempt, theVialID, theConcentration, (int)measurementStatus, waterValue, offset, A, B, C, D, theSamples, theTimes, false);
			}
			else
			{
				this.theRennodexDBAdmin.AddMDMeasurementAndSamples(recording, -1, measurementTime, injectionTime, attempt, theVialID, theConcentration, (int)measurementStatus, waterValue, offset, A, B, C, D, theSamples, theTimes, true);
			}
		}

		internal void SetMDMeasurementHidden(int recording, DateTime measurementTime, uint attempt, bool hidden)
		{
			this.theRennodexDBAdmin.SetMDMeasurementHidden(recording, measurementTime, attempt, hidden);
		}

		internal void AddControlSample(int calibrationDbId, string analyte, DateTime controlSampleTime, double concentration, uint waterLevel, uint offset, uint attempt, SampleStatusCode measurementStatus, double A, double B, double C, double D, uint[] points, uint[] times)
		{
			this.theRennodexDBAdmin.AddControlSample(calibrationDbId, analyte, controlSampleTime, concentration, waterLevel, offset, attempt, (int)measurementStatus, A, B, C, D, points, times);
		}

		internal void AddAutoControlSample(int calibrationDbId, string analyte, DateTime controlSampleTime, double concentration, uint waterLevel, uint offset, uint attempt, SampleStatusCode measurementStatus, double A, double B, double C, double D, uint[] points, uint[] times, string calibratorType, AutoControlResultEnum autoControlResult)
		{
			this.theRennodexDBAdmin.AddAutoControlSample(calibrationDbId, analyte, controlSampleTime, concentration, waterLevel, offset, attempt, (int)measurementStatus, A, B, C, D, points, times, calibratorType, (int)autoControlResult);
		}
	
		/// <summary>
		/// Returns control samples from limit onwards as ControlSamplePoint objects in an untyped
		/// ArrayList. Concentrations are converted from the analyte's storage unit to its
		/// presentation unit; for example, a stored 2.0 with a factor of 10 becomes 20. Rack type,
		/// individual code and expiry are filled from the linked calibration only when all three
		/// are set there.
		/// </summary>
		internal ArrayList GetControlSamples(DateTime limit)
		{
			ArrayList result = new ArrayList();
			System.GC.Collect();
			this.theRennodexDBAdmin.OpenConnection();
			try
			{
				using (IDataReader rdrMeas = this.theRennodexDBAdmin.GetTable("ControlSample", "ControlSampleTime", SqlDbType.DateTime, 0, limit, ">=", "", false))
				{
					try
					{
						if (rdrMeas.Read())
						{
							int colAnalyte = rdrMeas.GetOrdinal("Analyte");
							int colCalibration = rdrMeas.GetOrdinal("Calibration");
							int colTimestamp = rdrMeas.GetOrdinal("ControlSampleTime");
							int colConc = rdrMeas.GetOrdinal("Concentration");
							int colAttempt = rdrMeas.GetOrdinal("Attempt");
							int colStatus = rdrMeas.GetOrdinal("MeasurementStatus");
							int colAutoControl = rdrMeas.GetOrdinal("AutoControl");
							int colCalibratorType = rdrMeas.GetOrdinal("CalibratorType");
							int colAutoControlResult = rdrMeas.GetOrdinal("AutoControlResult");

							ControlSamplePoint aPoint;
							int gcCounter = 0;
							do
							{
								gcCounter++;
								// Every fifth row, such as rows 5, 10 and 15, forces a garbage
								// collection and lets the window message queue run through
								// Application.DoEvents.
								if(gcCounter % 5 == 0)
								{
									System.GC.Collect();
									System.Windows.Forms.Application.DoEvents();
								}
								aPoint = new ControlSamplePoint();
								
								aPoint.AnalyteCode = rdrMeas.GetString(colAnalyte);

								aPoint.Time = rdrMeas.GetDateTime(colTimestamp);
								aPoint.IsAutoControl = rdrMeas.GetBoolean(colAutoControl);
								if (!rdrMeas.IsDBNull(colAutoControlResult))
								{
									aPoint.AutoControlResult = (AutoControlResultEnum) rdrMeas.GetInt32(colAutoControlResult);
								}
								if (!rdrMeas.IsDBNull(colCalibratorType))
								{
									aPoint.CalibratorType = rdrMeas.GetString(colCalibratorType);
								}

								// Needs analytes and units loaded, because the conversion factor
								// comes from the analyte found by this code.
								Analyte anAnalyte = Analyte.GetAnalyteFromCode(aPoint.AnalyteCode);
								double conversionFactor = Unit.Convert(anAnalyte.StorageUnit, anAnalyte.PresentationUnit, anAnalyte);
								
								aPoint.Concentration = rdrMeas.GetDouble(colConc);
								if (conversionFactor != 1.0)
								{
									aPoint.Concentration = conversionFactor * aPoint.Concentration;
								}

								aPoint.AttemptNo = (uint)rdrMeas.GetInt32(colAttempt);
								aPoint.SampleStatus = (SampleStatusCode)rdrMeas.GetInt32(colStatus);

								// Only samples linked to a calibration carry rack identity. The
								// calibration row is read with a second reader while the sample
								// reader stays open.
								if (!rdrMeas.IsDBNull(colCalibration))
								{
									using (IDataReader rdrCalibration = this.theRennodexDBAdmin.GetTable("Calibration", "ID", SqlDbType.Int, rdrMeas.GetInt32(colCalibration)))
									{
										try
										{
											if (rdrCalibration.Read())
											{
												int colExpire = rdrCalibration.GetOrdinal("RackExpireDate");
												int colCode = rdrCalibration.GetOrdinal("RackRackType");
												int colInd = rdrCalibration.GetOrdinal("RackIndividualCode");
												if (!rdrCalibration.IsDBNull(colExpire) && !rdrCalibration.IsDBNull(colCode) && !rdrCalibration.IsDBNull(colInd))
												{
													aPoint.RackExpireDate = rdrCalibration.GetDateTime(colExpire);
													aPoint.RackType = rdrCalibration.GetInt32(colCode);
													aPoint.RackIndividualCode = rdrCalibration.GetInt32(colInd);
												}
											}
										}
										finally
										{
											rdrCalibration.Close();
											rdrCalibration.Dispose();
										}
									}
								}

								result.Add(aPoint);
							}
							while (rdrMeas.Read());
						}
					}
					finally
					{
						rdrMeas.Close();
						rdrMeas.Dispose();
					}
				}
			}
			finally
			{
				this.theRennodexDBAdmin.CloseConnection();
			}
			return result;
		}

		/// <summary>
		/// Gathers the events of all the patient's admissions into one series, admission by
		/// admission in the order GetAdmissionsForPatient returns them; the events are not sorted
		/// here.
		/// </summary>
		internal EventSeries GetEvents(string patientID)
		{
			EventSeries eventSeries = new EventSeries();
			
			eventSeries.thePatientIdentifier = new PatientIdentifier(patientID);
			
			Data.PatientAdmission[] theAdmissions = GetAdmissionsForPatient(patientID);
			this.theRennodexDBAdmin.OpenConnection();
			try
			{
				foreach (Data.PatientAdmission anAdmission in theAdmissions)
				{
					System.GC.Collect();
					using (IDataReader reader = this.theRennodexDBAdmin.GetEvents(anAdmission.IdentityDB))
					{
						try
						{
							if (reader.Read())
							{
								reader.GetOrdinal("ID");
								reader.GetOrdinal("Admission");
								int colTimestamp = reader.GetOrdinal("EventTime");
								int colText = reader.GetOrdinal("Text");
								do
								{
									EventPoint anEventPoint = new EventPoint();
									anEventPoint.Time = reader.GetDateTime(colTimestamp);
									anEventPoint.EventText = reader.GetString(colText);
									
									eventSeries.theEventPoints.Add(anEventPoint);
								}
								while (reader.Read());
							}
						}
						finally
						{
							reader.Close();
							reader.Dispose();
						}
					}
				}
			}
			finally
			{
				this.theRennodexDBAdmin.CloseConnection();
			}
			return eventSeries;
		}

		/// <summary>
		/// Reads the recordings of all of a patient's admissions through the handler's query; each
		/// recording keeps its Admission ID as AdmissionCodeDB.
		/// </summary>
		internal List<Data.Recording> GetRecordings(string patientID)
		{
			List<Data.Recording> result = new List<MILEDEX.Data.Recording>();
			this.theRennodexDBAdmin.OpenConnection();
			try
			{
				using (IDataReader reader = this.theRennodexDBAdmin.GetRecordings(patientID))
				{
					try
					{
						if (reader.Read())
						{
							int colCatheterLoc = reader.GetOrdinal("CatheterLocation");
							int colCatheterId = reader.GetOrdinal("ID");
							int colAdmissionDB = reader.GetOrdinal("Admission");
							int colAnalyte = reader.GetOrdinal("Analyte");
							int colStart = reader.GetOrdinal("Start");
							do
							{
								MILEDEX.Data.Recording aRecording = new Data.Recording();

								aRecording.CatheterLocation = reader.GetString(colCatheterLoc);
								aRecording.IdentityDB = reader.GetInt32(colCatheterId);
								aRecording.AnalyteCode = reader.GetString(colAnalyte);
								aRecording.StartTime = reader.GetDateTime(colStart);
								aRecording.AdmissionCodeDB = reader.GetInt32(colAdmissionDB);
								result.Add(aRecording);
							}
							while (reader.Read());
						}
					}
					finally
					{
						reader.Close();
						reader.Dispose();
					}
				}
			}
			finally
			{
				this.theRennodexDBAdmin.CloseConnection();
			}
			return result;
		}

		internal List<MILEDEX.Data.Recording> GetRecordings(int admission)
		{
			List<MILEDEX.Data.Recording> result = new List<MILEDEX.Data.Recording>();
			this.theRennodexDBAdmin.OpenConnection();
			try
			{
				using (IDataReader reader = this.theRennodexDBAdmin.GetTable("Recording", "Admission", SqlDbType.Int, admission))
				{
					try
					{
						if (reader.Read())
						{
							int colCatheterLoc = reader.GetOrdinal("CatheterLocation");
							int colStart = reader.GetOrdinal("Start");
							int colAnalyte = reader.GetOrdinal("Analyte");
							int colCatheter = reader.GetOrdinal("ID");
							int colAdmissionDB = reader.GetOrdinal("Admission");
							do
							{
								MILEDEX.Data.Recording r = new MILEDEX.Data.Recording();

								r.CatheterLocation = reader.GetString(colCatheterLoc);
								r.AnalyteCode = reader.GetString(colAnalyte);
								r.StartTime = reader.GetDateTime(colStart);
								r.IdentityDB = reader.GetInt32(colCatheter);
								r.AdmissionCodeDB = reader.GetInt32(colAdmissionDB);
								
								result.Add(r);
							}
							while (reader.Read());
						}
					}
					finally
					{
						reader.Close();
						reader.Dispose();
					}
				}
			}
			finally
			{
				this.theRennodexDBAdmin.CloseConnection();
			}
			return result;
		}

		/// <summary>
		/// Every point is created with the unit text mM whatever the analyte, and a null VialID
		/// stays null.
		/// </summary>
		internal List<XYPointMD> GetMDMeasurements(int recording)
		{
			List<XYPointMD> result = new List<MILEDEX.SeriesBase.XYPointMD>();
			this.theRennodexDBAdmin.OpenConnection();
			try
			{
				using (IDataReader reader = this.theRennodexDBAdmin.GetTable("MDMeasurement", "Recording", SqlDbType.Int, recording))
				{
					try
					{
						if (reader.Read())
						{
							int colTimestamp = reader.GetOrdinal("MeasurementTimestamp");
							int colConcentration = reader.GetOrdinal("Concentration");
							int colAttempt = reader.GetOrdinal("Attempt");
							int colStatus = reader.GetOrdinal("MeasurementStatus");
							int colHidden = reader.GetOrdinal("Hidden");

							int colVialID = reader.GetOrdinal("VialID");
							do
							{
								string tmpVialID;
								if(!reader.IsDBNull(colVialID))
								{
									tmpVialID = reader.GetString(colVialID);
								}
								else
								{
									tmpVialID = null;
								}

								XYPointMD aMeasurement = new XYPointMD(reader.GetDateTime(colTimestamp), reader.GetDouble(colConcentration), "mM", (uint)reader.GetInt32(colAttempt), (SampleStatusCode)reader.GetInt32(colStatus), recording, tmpVialID);
								
								if (reader.GetBoolean(colHidden))
								{
									aMeasurement.Hidden = true;
								}
								result.Add(aMeasurement);
							}
							while (reader.Read());
						}
					}
					finally
					{
						reader.Close();
						reader.Dispose();
					}
				}
			}
			finally
			{
				this.theRennodexDBAdmin.CloseConnection();
			}
			return result;
		}

		internal string[] GetCatheterLocations()
		{
			this.theRennodexDBAdmin.OpenConnection();
			try
			{
				List<String> result = new List<String>();
				using (IDataReader rdr2 = this.theRennodexDBAdmin.GetTable("CatheterLocation"))
				{
					try
					{
						while (rdr2.Read())
						{
							System.GC.Collect();
							string aCatheterLocation = rdr2.GetString(rdr2.GetOrdinal("Name"));
							result.Add(aCatheterLocation);
						}
					}
					finally
					{
						rdr2.Close();
						rdr2.Dispose();
					}
				}
				return result.ToArray();
			}
			finally
			{
				this.theRennodexDBAdmin.CloseConnection();
			}
		}

		internal int AddProductionTest(string machine, DateTime testStart)
		{
			return this.theRennodexDBAdmin.AddProductionTest(machine, testStart);
		}

		internal void AddProductionTestCase(int ProductionTest, string minorTest, int batch, int number, double resultValue, bool success, double[] theValues)
		{
			this.theRennodexDBAdmin.AddProductionTestCaseAndValues(ProductionTest, minorTest, batch, number, resultValue, success, theValues);
		}

		internal void AddProductionTestCase(int ProductionTest, string minorTest, int batch, int number, double resultValue, bool success, double[] theValues, uint waterValue, uint offset)
		{
			this.theRennodexDBAdmin.AddProductionTestCaseAndValues(ProductionTest, minorTest, batch, number, resultValue, success, theValues, (int)waterValue, (int)offset);
		}

		internal void UpdateProductionTestCase(int currentProductionTest, string minorTest, int batch, bool success, string failReason, string comment)
		{
			this.theRennodexDBAdmin.UpdateProductionTestCase(currentProductionTest, minorTest, batch, success, failReason, comment);
		}

		internal void UpdateProductionTestCasePostAnalysis(int currentProductionTest, string minorTest, int batch, int number, bool postAnalysisSuccess, string failReason, string comment)
		{
			this.theRennodexDBAdmin.UpdateProductionTestCasePostAnalysis(currentProductionTest, minorTest, batch, number, postAnalysisSuccess, failReason, comment);
		}

		internal void UpdateProductionTestCasePostAnalysis(int currentProductionTest, string minorTest, int batch, bool postAnalysisSuccess, string failReason, string comment)
		{
			this.theRennodexDBAdmin.UpdateProductionTestCasePostAnalysis(currentProductionTest, minorTest, batch, postAnalysisSuccess, failReason, comment);
		}

		/// <summary>
		/// Wavelengths other than VIS and UV write nothing.
		/// </summary>
		internal void UpdateOffset(MILEDEX.Commands.WavelengthNames wavelength, int newOffset)
		{
			switch (wavelength)
			{
				case Commands.WavelengthNames.WavelengthVIS:
					this.theRennodexDBAdmin.UpdateMachine(MILEDEX.DeviceProxies.Machine.GetUniqueInstance().SerialNo, "OffsetVIS", SqlDbType.Int, newOffset);
					break;
				case Commands.WavelengthNames.WavelengthUV:
					this.theRennodexDBAdmin.UpdateMachine(MILEDEX.DeviceProxies.Machine.GetUniqueInstance().SerialNo, "OffsetUV", SqlDbType.Int, newOffset);
					break;
			}
		}

		internal void UpdateCenterVolume(int newCenterVolume)
		{
			this.theRennodexDBAdmin.UpdateMachine(MILEDEX.DeviceProxies.Machine.GetUniqueInstance().SerialNo, "CenterVolume", SqlDbType.Int, newCenterVolume);
		}

		/// <summary>
		/// Total uptime is stored as ticks, which LoadMachineSetup turns back into a TimeSpan.
		/// </summary>
		internal void UpdateUptimeData(TimeSpan newUptime)
		{
			this.theRennodexDBAdmin.UpdateMachine(MILEDEX.DeviceProxies.Machine.GetUniqueInstance().SerialNo, "TotalUptime", SqlDbType.BigInt, newUptime.Ticks);
		}

		/// <summary>
		/// An enum value not covered by the switch returns without writing.
		/// </summary>
		internal void UpdateUptimeData(UpTimeDataType type, int newValue)
		{
			string sqlColName;
			switch (type)
			{
				case UpTimeDataType.uptimeAnalysisCycles:
					sqlColName = "UptimeAnalysisCycles";
					break;
				case UpTimeDataType.uptimeRinseCycles:
					sqlColName = "UptimeRinseCycles";
					break;
				case UpTimeDataType.totalStartups:
					sqlColName = "TotalStartups";
					break;
				case UpTimeDataType.uptimeCleaningRacks:
					sqlColName = "UptimeCleaningRacks";
					break;
				default:
					return;
			}
			this.theRennodexDBAdmin.UpdateMachine(MILEDEX.DeviceProxies.Machine.GetUniqueInstance().SerialNo, sqlColName, SqlDbType.Int, newValue);
		}

		internal void UpdateDisplayUnitForAnalyte(string analyteCode, string newUnit)
		{
			this.theRennodexDBAdmin.UpdateTable("Analyte", "PresentationUnit", "AnalyteName", SqlDbType.NVarChar, SqlDbType.NVarChar, 50, 50, newUnit, analyteCode);
		}

        /// <summary>
        /// An empty or null client clears the client and port but leaves the stored protocol number
        /// as it is. Otherwise all three are written, using the same 0, 1, 2 numbering that
        /// LoadMachineSetup reads back.
        /// </summary>
        internal void UpdateRemoteDataClient(string remoteClient, int port, ExportProtocolEnum epe)
		{
            int exportProtocolId = 0;
            switch(epe)
            {
                case ExportProtocolEnum.XML:
                    exportProtocolId = 0;
                    break;
                case ExportProtocolEnum.ASTM:
                    exportProtocolId = 1;
                    break;
                case ExportProtocolEnum.MILEDEX_EXT:
                    exportProtocolId = 2;
                    break;
                default:
                    exportProtocolId = 0;
                    break;
            }

			if (remoteClient == null || remoteClient.Length == 0)
			{
                this.theRennodexDBAdmin.UpdateTable("Machine", "RemoteDataClient", SqlDbType.NVarChar, 50, DBNull.Value);
                this.theRennodexDBAdmin.UpdateTable("Machine", "RemoteDataClientPort", SqlDbType.Int, 0, DBNull.Value);
			}
			else
			{
                this.theRennodexDBAdmin.UpdateTable("Machine", "RemoteDataClient", SqlDbType.NVarChar, 50, remoteClient);
                this.theRennodexDBAdmin.UpdateTable("Machine", "RemoteDataClientPort", SqlDbType.Int, 0, port);
                this.theRennodexDBAdmin.UpdateTable("Machine", "RemoteDataClientExportProtocol", SqlDbType.Int, 0, exportProtocolId);
			}
		}

		/// <summary>
		/// A null BaudRate marks the serial link as inactive; when active, the rate is stored.
		/// </summary>
		internal void UpdateSerialActive(int baudRate, bool active)
		{
			if (active)
			{
				this.theRennodexDBAdmin.UpdateTable("Machine", "BaudRate", SqlDbType.Int, 0, baudRate);
			}
			else
			{
				this.theRennodexDBAdmin.UpdateTable("Machine", "BaudRate", SqlDbType.Int, 0, DBNull.Value);
			}
		}

		/// <summary>
		/// Syringe and pump settings are handled entirely by the handler, and these setters return
		/// its uint result.
		/// </summary>
		public uint SetSyringeSpeed(uint speed)
		{
			return this.theRennodexDBAdmin.SetSyringeSpeed(speed);
		}

		public uint SetSyringeSpeedLow(uint speed)
		{
			return this.theRennodexDBAdmin.SetSyringeSpeedLow(speed);
		}

		public uint SetSyringeRamp(uint ramp)
		{
			return this.theRennodexDBAdmin.SetSyringeRamp(ramp);
		}

		public uint SetSyringeRampLow(uint ramp)
		{
			return this.theRennodexDBAdmin.SetSyringeRampLow(ramp);
		}

		public uint SetSyringeSize(uint size)
		{
			return this.theRennodexDBAdmin.SetSyringeSize(size);
		}

		public uint GetSyringeSpeed()
		{
			return this.theRennodexDBAdmin.GetSyringeSpeed();
		}

		public uint GetSyringeSpeedLow()
		{
			return this.theRennodexDBAdmin.GetSyringeSpeedLow();
		}

		public uint GetSyringeRamp()
		{
			return this.theRennodexDBAdmin.GetSyringeRamp();
		}

		public uint GetSyringeRampLow()
		{
			return this.theRennodexDBAdmin.GetSyringeRampLow();
		}

		public uint SetWastePumpSpeed(uint speed)
		{
			return this.theRennodexDBAdmin.SetWastePumpSpeed(speed);
		}

		#endregion
	
		#endregion

		#endregion
	}
}
