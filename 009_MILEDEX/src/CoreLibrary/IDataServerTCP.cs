/*
 * Contract for the link that sends the core's records to a remote client over TCP: admissions,
 * patient measurements with their raw sample points, manual and auto controls, calibrations, and
 * added, changed or deleted events. It also covers keep-alive ticks, the export protocol in use,
 * and the port and remote client.
 */
using MILEDEX.ViewLibrary.Enumerations;
using System.Xml;
using MILEDEX.Data;
using MILEDEX.SeriesBase;
	
namespace MILEDEX.CoreLibrary {

	internal interface IDataServerTCP {

		ExportProtocolEnum GetExportProtocol();
		void SendMDDocument(XmlDocument xmlDoc);
		void SendNewAdmission(Patient pat, PatientAdmission patAdm);

		/// <summary>
		/// Besides the concentration, each measurement carries the attempt number, hidden flag,
		/// vial, status, water value, offset and the raw sample array, so the receiver gets the
		/// full record.
		/// </summary>
		void SendMDMeasurement(Patient pat, PatientAdmission patAdm, string analyte, string analyteUnit, string displayUnit,
							 string catheterLocation, System.DateTime measurementTime, uint attempt, bool hidden,
							 string vialID, int vialNr, string operatorIdentity, double theConcentration, SampleStatusCode measurementStatus, uint waterValue, uint offset,
							 System.UInt32[] theSamples
							 );

		void SendControlSample(string rackCode, string analyte, string analyteUnit, string displayUnit,
							 System.DateTime controlSampleTime, string operatorIdentity,
							 double concentration, uint waterLevel,
							 uint offset, uint attempt, SampleStatusCode measurementStatus, System.UInt32[] points);

		/// <summary>
		/// Auto-control records also carry the calibrator type, the strategy's
		/// AutoControlResultEnum verdict and the solution lot number.
		/// </summary>
		void SendAutoControlSample(string analyte, string analyteUnit, string displayUnit, 
			System.DateTime controlSampleTime, string operatorIdentity, double concentration, uint waterLevel, 
			uint offset, uint attempt, SampleStatusCode measurementStatus, System.UInt32[] points,
			CalibratorType theCalibratorType, AutoControlResultEnum autoControlResult, string LotNumber);

        void SendCalibration(string analyte, string displayUnit, System.DateTime calibrationTime,
                             string operatorIdentity,
                             double calibrationFactor, bool valid, string linearityInterval, CalibrationOutcome calibrationOutcome, 
							 string LotNumber);

		/// <summary>
		/// Unlike the Send methods, the Append methods take a caller-supplied writer and no
		/// admission.
		/// </summary>
		void AppendEvent( StringWriterWithEncoding sWrt, Patient pat, System.DateTime eventTime, 
						  string eventText );
		void AppendEventXML(StringWriterWithEncoding sWrt, Patient pat, System.DateTime eventTime, 
						  string eventText);
		/// <summary>
		/// Has the same signature as SendAllEventsDelegate, so this method can be wrapped in that
		/// delegate.
		/// </summary>
		void SendAllEvents(Patient pat, PatientAdmission patAdm, string totalText);
		void SendEvent(Patient pat, PatientAdmission patAdm, System.DateTime eventTime, 
					   string eventText);
		void SendEventDelete(Patient pat, PatientAdmission patAdm, System.DateTime eventTime, 
					   string eventText);
		void SendEventModify(Patient pat, PatientAdmission patAdm, System.DateTime eventTime, 
			string eventTextOld, string eventTextNew);
		void SendLifeTick();
		void SendTextToRemote(string totalMessage, int timeout);
		void Close();
		
		int Port();
		string RemoteClient();

	}

}
