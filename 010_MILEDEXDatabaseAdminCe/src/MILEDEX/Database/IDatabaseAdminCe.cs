/*
 * Declares the data operations the core runs against one database. Generic table reads, updates
 * and deletes are addressed by table and column names, with a SqlDbType and size for each value.
 * Typed members cover machines, racks, bottles, calibrations, measurements, patients and
 * production tests, along with age-based deletes and connection control. The database can also be
 * exported table by table through callbacks. Most reads come back as an IDataReader.
 */
using System;
using System.Data;
using System.Text;

namespace MILEDEX.Database
{
	/// <summary>
	/// The database handler the core (009 DBController, CoreLoader) works through; implemented by
	/// MILEDEX.DatabaseAdminCe.RennodexDBAdmin. Holds the members the core calls.
	/// </summary>
	public interface IDatabaseAdminCe
	{
		void InitiateCalibratorResponses(string fileName);
		/// <summary>
		/// Calibrator type, analyte and linearity interval are passed as names. Examples are
		/// "PreClinical" and the XYZPositionName_Normal string that the defaults code stores as
		/// interval names.
		/// </summary>
		double GetCalibratorResponseConstraintMin(string CalibratorType, string AnalyteCode, string LinearityInterval);
		double GetCalibratorResponseConstraintMax(string CalibratorType, string AnalyteCode, string LinearityInterval);
		/// <summary>
		/// UseCalibrator and GetCalibratorType carry the calibrator type as a uint, while the other
		/// members name calibrator types by string.
		/// </summary>
		bool UseCalibrator(uint calibratorType);
		void CreateBlankDatabase();
		void AddRequestToBackupDB();
		/// <summary>
		/// Every delete member returns an int. Several come in pairs that differ only by an extra
		/// maxDeleteCount argument.
		/// </summary>
		int DeleteUnusedAdmissions();
		int DeleteAllPatientData();
		int DeleteUnusedPatients();
		int DeleteOldAdmissions(DateTime timeLimit, int activeAdmission);
		int DeleteOldMDMeasurements(DateTime timeLimit);
		int DeleteOldMDMeasurements(DateTime timeLimit, int maxDeleteCount);
		int DeleteOldMDMeasurementPoints(DateTime timeLimit, int maxDeleteCount);
		int DeleteOldMDMeasurementPoints(DateTime timeLimit);
		int DeleteEventsWithEmptyAdmission(DateTime timeLimit, int maxDeleteCount);
		int DeleteOldControlSamplePoints(DateTime timeLimit, int maxDeleteCount);
		int DeleteOldControlSamples(DateTime timeLimit);
		int DeleteOldProductionTests(DateTime timeLimit);
		int DeleteOldRacksStartUsage(DateTime timeLimit);
		int DeleteOldCalibrations(DateTime timeLimit);
		int DeleteOldCalibrationInjectionPoints(DateTime timeLimit);
		int DeleteOldRacksExpireDate(DateTime timeLimit);
		double GetNominalControlLevel(string CalibratorType, string AnalyteCode);
		/// <summary>
		/// Each GetTable overload adds filtering to the one before: a whole table, then one where
		/// column with its SqlDbType, then the same with a size, then a comparison and an order
		/// column. The last overload takes parallel arrays of columns, types, sizes, values and
		/// comparisons. The returned IDataReader is IDisposable, so the caller receives an object
		/// to dispose.
		/// </summary>
		IDataReader GetTable(string tableName);
		IDataReader GetTable(string tableName, string whereColumn, SqlDbType dbType, object theValue);
		IDataReader GetTable(string tableName, string whereColumn, SqlDbType dbType, int size, object theValue);
		IDataReader GetTable(string tableName, string whereColumn, SqlDbType dbType, int size, object theValue, string comparison, string orderByColumn, bool ascendingOrder);
		IDataReader GetTable(string tableName, string[] whereColumns, SqlDbType[] dbTypes, int[] sizes, object[] values, string[] comparison, string orderByColumn, bool ascendingOrder);
		/// <summary>
		/// The first UpdateTable overload sets one column where one column matches. The second sets
		/// several SetColumn entries under one where column. The third takes a set column but no
		/// where column at all.
		/// </summary>
		void UpdateTable(string tableName, string setColumn, string whereColumn, SqlDbType setDbType, SqlDbType whereDbType, int setSize, int whereSize, object theSetValue, object theWhereValue);
		void UpdateTable(string tableName, SetColumn[] setColumns, string whereColumn, SqlDbType whereDbType, int whereSize, object theWhereValue);
		void UpdateTable(string tableName, string setColumn, SqlDbType setDbType, int setSize, object theSetValue);
		object GetSingle(string tableName, string columnName);
		object GetSingle(string tableName, string columnName, string whereColumn, SqlDbType dbType, int size, object theValue);
		/// <summary>
		/// DeleteFromTable types its where columns as object, not string, unlike the GetTable and
		/// UpdateTable members.
		/// </summary>
		void DeleteFromTable(string tableName, object whereColumn, SqlDbType dbType, int size, object theValue);
		void DeleteFromTable(string tableName, object[] whereColumns, SqlDbType[] dbTypes, int[] sizes, object[] values);
		/// <summary>
		/// TransmitDatabase reports through the two delegates declared below. StopTransmitDatabase
		/// is a separate member taking no arguments.
		/// </summary>
		void TransmitDatabase(string machineIdentifier, OnTableXmlDataDelegateDB xmlCallback, OnDbTransmitProgressDelegateDB progressCallback);
		void StopTransmitDatabase();
		IDataReader FetchCalibrations(bool blank, string aReagentType);
		IDataReader FetchMDSamples(string analyteCode);
		/// <summary>
		/// The defaults code calls OpenConnection before its inserts and CloseConnection in a
		/// finally block. TotalCloseConnection takes a lockIt flag and returns an int, and
		/// UnlockDatabase takes no arguments.
		/// </summary>
		void OpenConnection();
		void CloseConnection();
		int TotalCloseConnection(bool lockIt);
		void UnlockDatabase();
		/// <summary>
		/// The two AddAdmission overloads differ in who supplies the Guid. The first takes uniqueID
		/// as input, and the second hands it back through out. Only the second lets
		/// admissionMachineSerialNo default to null.
		/// </summary>
		int AddAdmission(string machineSerialNo, string patientID, DateTime admissionTime, Guid uniqueID, string admissionMachineSerialNo);
		int AddAdmission(string machineSerialNo, string patientID, DateTime admissionTime, out Guid uniqueID, string admissionMachineSerialNo = null);
		IDataReader GetAdmissions(string patientID);
		void UpdateAdmissionEndDate(Guid uniqueID, DateTime endDate);
		void UpdateAdmissionEndDateForNulls(DateTime endDate);
		/// <summary>
		/// Bottle positions are addressed by positionNo alone. The rack members below use the
		/// triple of rack type, individual code and expire date instead.
		/// </summary>
		void UpdateBottlePosition_ReagentComposite(int positionNo, DateTime startUsage, string compositeType, int remainingVolume);
		void UpdateBottlePosition_Calibrator(int positionNo, DateTime startUsage, string calibratorType, int remainingVolume);
		void UpdateBottlePosition_Clear(int positionNo);
		void UpdateBottlePosition_RemainingVolume(int positionNo, int remainingVolume);
		void UpdateBottlePosition_Pierce(int positionNo, bool hasBeenPierced);
		void UpdateCalibration(int identityInDB, int calibrationOrder);
		/// <summary>
		/// AddCalibration has a rack-bound overload with that triple and another keyed only by
		/// reagent type, interval, time and order. Both return an int.
		/// </summary>
		int AddCalibration(int rackType, int rackIndividualCode, DateTime expireDate, string reagentType, string linearityInterval, DateTime calibrationTime, int calibrationOrder);
		int AddCalibration(string reagentType, string linearityInterval, DateTime calibrationTime, int calibrationOrder);
		IDataReader GetCalibration(int rackType, int rackIndividualCode, DateTime expireDate, string reagentType);
		IDataReader GetCalibration(DateTime timeLimit, string reagentType);
		IDataReader GetCalibrationInjection(int calibration);
		/// <summary>
		/// Sample points and their times arrive as two uint arrays, here and in the control-sample,
		/// auto-control and measurement members.
		/// </summary>
		void AddCalibrationInjection(int calibration, bool blankInjection, DateTime injectionTime, uint waterValue, uint offset, uint[] thePoints, uint[] theTimes, bool approved, double coeffA, double coeffB, double coeffC, double coeffD, double Res2Sum);
		void AddCatheterLocation(string name);
		void AddControlSample(int calibrationDbId, string analyte, DateTime controlSampleTime, double concentration, uint waterLevel, uint offset, uint attempt, int measurementStatus, double A, double B, double C, double D, uint[] points, uint[] times);
		/// <summary>
		/// AddAutoControlSample takes the same arguments as AddControlSample plus a calibratorType
		/// name and an autoControlResult.
		/// </summary>
		void AddAutoControlSample(int calibrationDbId, string analyte, DateTime controlSampleTime, double concentration, uint waterLevel, uint offset, uint attempt, int measurementStatus, double A, double B, double C, double D, uint[] points, uint[] times, string calibratorType, int autoControlResult);
		/// <summary>
		/// Events are identified by admission, timestamp and text together. ModifyEvent therefore
		/// takes both the old and the new timestamp and text.
		/// </summary>
		int AddEvent(int admission, DateTime timestamp, String text);
		bool DeleteEvent(int admission, DateTime timestamp, String text);
		bool ModifyEvent(int admission, DateTime timestamp, String text, DateTime newTimestamp, String newText);
		IDataReader GetEvents(int admission);
		void SetMachineSerialNo(string newSerialNo);
		/// <summary>
		/// UpdateMachine writes one named column of the machine row chosen by serial number. The
		/// defaults code passes Int, Float and BigInt values, and the BigInt ones are TimeSpan
		/// ticks.
		/// </summary>
		void UpdateMachine(string serialNo, string columnName, SqlDbType dbType, object theValue);
		string GetMachineSerialNo();
		string GetMachineParameter(string serialNo, string columnName);
		void SetMDMeasurementHidden(int recording, DateTime measurementTime, uint attempt, bool hidden);
		void AddPatient(string patientID, string firstName, string lastName);
		void UpdatePatient(string patientID, string firstName, string lastName);
		void UpdatePatient(string currentPatientID, string newPatientID, string newFirstName, string newLastName);
		int AddProductionTest(string machine, DateTime testStart);
		void UpdateProductionTestCase(int productionTest, string minorTest, int batch, bool success, string failReason, string comment);
		void UpdateProductionTestCasePostAnalysis(int productionTest, string minorTest, int batch, int number, bool postAnalysisSuccess, string failReason, string comment);
		void UpdateProductionTestCasePostAnalysis(int productionTest, string minorTest, int batch, bool postAnalysisSuccess, string failReason, string comment);
		IDataReader GetRack(int rackType, int rackIndividualCode, DateTime expireDate);
		void SaveRackStatus(int rackType, int individualCode, DateTime expireDate, string machine, DateTime startUsage, bool hasBeenMixed, bool hasBeenPierced);
		void UpdateCalibratorRemainingVolume(int rackType, int rackIndividualCode, DateTime expireDate, string calibratorType, int newRemainingVolume);
		void UpdateRackHolder(int code, int rackTypeCode, int rackIndividualCode, DateTime rackExpireDate);
		void UpdateRackHolder(int codeOfRackHolderToClear);
		void AddReagentComposite(string compositeType, int rackTypeCode, int rackIndividualCode, DateTime rackExpireDate, int remainingVolume);
		void UpdateReagentType(string reagentTypeName, bool useExtremeMax);
		void UpdateLowControlsConstraints();
		void UpdateMediumControlsConstraints();
		void UpdateElevatedControlsConstraints();
		void UpdateCalibratorConstraint(string reagentTypeName, string linearityInterval, double min, double max);
		void UpdateLinearityLimit(string reagentTypeName, string li, double value);
		void UpdateDetectionLimit(string reagentTypeName, string li, double value);
		double GetDetectionLimit(string reagentTypeName, string li);
		StringBuilder GetDetectionLimits(string linearityIntervalOrAnalyte);
		StringBuilder GetDetectionLimits();
		uint GetCalibratorType();
		void UpdateInitialBlankMin(string reagentTypeName);
		void UpdateInitialBlankMax(string reagentTypeName, int value);
		void UpdateBlankSlopeMax(string reagentTypeName, double blankSlopeMax);
		void UpdateBlankSlopeMin(string reagentTypeName, double blankSlopeMin);
		void UpdateCalibrationInterval(string reagentTypeName, TimeSpan calibrationInterval, TimeSpan maxAllowedCalibrationInterval);
		void UpdateSpecifiedZPosition(string positionName, int zPosition);
		void UpdateWashBinZPosition(int washBinZPosition);
		void UpdateReagentZPosition(int reagentNr, int reagentZPosition);
		void UpdateInitialAbsorbanceBlankMin(string reagentType, int blankMin);
		void UpdateReagentVolumes(string reagentType, int sampleVolume, int reagentVolume);
		void UpdateReagentVolumes(string reagentType, string linearityinterval, int sampleVolume, int reagentVolume);
		int[] GetSampleReagentVolumes(string reagentType, string linearityinterval);
		StringBuilder GetSampleReagentVolumes();
		StringBuilder GetSampleReagentVolumes(string linearityIntervalOrAnalyte);
		void UpdateReagentCapacity(string reagentType, uint capacity);
		void SetGlucoseDelay(uint delay);
		uint GetGlucoseDelay();
		void SetReagentLife(string reagentType, int life);
		uint GetPyruvatePreclinicalLinearityLimit();
		void SetPyruvatePreclinicalLinearityLimit(uint level);
		void SetLactateCalibratorResponseUpperLimit(double upperLimit);
		void UpdateReagentCompositeRemainingVolume(int rackType, int individualCode, DateTime expireDate, string reagentCompositeType, int newRemainingVolume);
		object GetReagentCompositeRemainingVolume(int rackType, int individualCode, DateTime expireDate, string reagentCompositeType);
		int AddRecording(int admission, string analyte, string catheterLocation, DateTime start);
		IDataReader GetRecordings(string patientID);
		object GetSynthesizedSolutionRemainingVolume(int rackType, int individualCode, DateTime expireDate, string calibratorType);
		void SetVialType(int vialNumber, bool setToControlSample);
		/// <summary>
		/// The syringe and waste-pump setters all return a uint. Syringe speed and ramp each have a
		/// Low variant, while syringe size and waste-pump speed do not.
		/// </summary>
		uint SetSyringeSpeed(uint speed);
		uint SetSyringeSpeedLow(uint speed);
		uint GetSyringeSpeed();
		uint GetSyringeSpeedLow();
		uint SetSyringeRamp(uint ramp);
		uint SetSyringeRampLow(uint ramp);
		uint GetSyringeRamp();
		uint GetSyringeRampLow();
		uint SetSyringeSize(uint size);
		uint SetWastePumpSpeed(uint speed);
		/// <summary>
		/// AddMDMeasurement takes one array per column rather than single values.
		/// AddMDMeasurementAndSamples takes one measurement with its sample points and times and a
		/// setCalibrationToNull flag.
		/// </summary>
		void AddMDMeasurement(int[] recordings, DateTime[] measurementTimes, DateTime[] injectionTimes, uint[] attempts, string[] theVialIDs, double[] theConcentrations, int[] measurementStatus, uint[] waterValue, uint[] offset, double[] A, double[] B, double[] C, double[] D);
		void AddMDMeasurementAndSamples(int recording, int calibration, DateTime measurementTime, DateTime injectionTime, uint attempt, string vialID, double theConcentration, int measurementStatus, uint waterValue, uint offset, double A, double B, double C, double D, uint[] theSamples, uint[] theTimes, bool setCalibrationToNull);
		/// <summary>
		/// The second AddProductionTestCaseAndValues overload adds waterValue and offset to the
		/// first.
		/// </summary>
		void AddProductionTestCaseAndValues(int productionTest, string minorTest, int batch, int number, double resultValue, bool success, double[] theValues);
		void AddProductionTestCaseAndValues(int productionTest, string minorTest, int batch, int number, double resultValue, bool success, double[] theValues, int waterValue, int offset);
		IDataReader GetProductionTestCases(int productionTest);
	}

	/// <summary>Receives the XML document of one table (null with an error text when the transfer stops).</summary>
	public delegate void OnTableXmlDataDelegateDB(byte[] xmlDoc, string tableName, string error);

	/// <summary>Progress of a database transfer: percent done before the named table is sent.</summary>
	public delegate void OnDbTransmitProgressDelegateDB(uint percent, string tableName);
}
