/*
 * Turns measurement, quality-control, calibration, admission and event data into pipe-delimited
 * ASTM-style records (H header, P patient, O order, R result) and sends them through the TCP
 * sender with an EOT character appended. Each public Send method packs its parameters into an
 * object array. Wrap hands that array, with a fresh UTF-8 string writer, to a private builder that
 * unpacks the values by position and writes records through the Append helpers. Builders either
 * send the writer's text themselves or, for MD measurements, pass the writer to SamplesResults.
 * Each Send method's array order must match its builder's reads exactly.
 */
using System;
using MILEDEX.Common;
using MILEDEX.ViewLibrary.Enumerations;
using MILEDEX.Chemistry;
using MILEDEX.SeriesBase;
using MILEDEX.Data;

namespace MILEDEX.CoreLibrary
{
	/// <summary>
	/// Overrides the send hooks of DataServerTcp; theSender is cast to DataDispatchCentral for
	/// every transmission.
	/// </summary>
	internal class DataServerASTM : DataServerTcp
	{
		#region ASTM messages
		
		private const string CR = "\r";
		/// <summary>
		/// {0} takes the escaped machine serial and {1} the 14-digit timestamp from GetISOTime. The
		/// event variant below adds {2} in a later field, inserted without escaping, so callers can
		/// pass '^'-separated components such as Add^text.
		/// </summary>
		private const string MESSAGE_HEADER_RECORD = "H|\\^~&|||AlleLia^{0}||||||||1.1|{1}\r";
		private const string MESSAGE_HEADER_EVENT_RECORD = "H|\\^~&|||AlleLia^{0}||||||{2}||1.1|{1}\r";

		/// <summary>
		/// The name goes in as {1}^{2}, last name then first name as components; the empty variant
		/// is used when the patient has no ID.
		/// </summary>
		private const string PATIENT_INFORMATION_RECORD = "P|||{0}||{1}^{2}\r";
		private const string PATIENT_INFORMATION_RECORD_EMPTY = "P|\r";

		/// <summary>
		/// Placeholders are not in field order: the order field carries
		/// sampleResultType^sampleNr^attempt ({5}^{0}^{1}), then timestamp {2}, operator {3}, and
		/// sampleType^catheter ({6}^{4}).
		/// </summary>
		private const string TEST_ORDER_RECORD = "O|||{5}^{0}^{1}||||{2}|||{3}|||||{6}^{4}\r";
		/// <summary>
		/// Shared by measurement, calibration and event results: {0} parameter, {1} value, {2}
		/// unit, {3} status text, {4} timestamp.
		/// </summary>
		private const string RESULT_RECORD = "R||^^^{0}^|{1}|{2}||||{3}|||{4}\r" ;
		
		#endregion

		#region HL7 messages

		private const string HEADER_MSH_NMD = "MSH|^~\\&|||||||NMD|{0}|P|1.0\r";
		private const string HEADER_MSH_ORU = "MSH|^~\\&|||||||ORU|ALLELIA^{0}|P|1.0\r";
		private const string LINE_NCK = "NCK|{0}\r";
		private const string LINE_PID = "PID|||{0}||{1}^{2}\r";
		private const string LINE_PV1 = "PV1||R|ALLELIA^{0}\r";
		private const string LINE_OBR = "OBR|||||||{0}\r";
		private const string LINE_OBX_NUMERIC = "OBX||NM|{0}^{1}^MILEDEX|{2}|{3}|||||{4}\r";
		private const string LINE_OBX_TEXT = "OBX||ST|^Event^MILEDEX||{0}||||||OK|||{1}\r";

		#endregion

		internal DataServerASTM(string remoteClient,int port) : base(remoteClient,port)
		{
			// Points the sender at the same host and port given to the base constructor.
			theSender.SetRemoteHost(remoteClient,port,"");
		}

		/// <summary>
		/// Runs one builder against a new UTF-8 writer that is disposed when the builder returns;
		/// nothing is sent here, so each builder decides whether its text leaves. An exception from
		/// a builder, such as an InvalidCastException when an array slot holds the wrong type,
		/// becomes a text message passed to DoSendText instead of propagating.
		/// </summary>
		private void Wrap(Wrapee method,object[] args)
		{
			using (StringWriterWithEncoding sWrt = new StringWriterWithEncoding(System.Text.Encoding.UTF8))
			{
				try
				{
					method(sWrt, args);
				}
				catch (Exception exc)
				{
					DoSendText(string.Format("Exception in DataServerASTM.Wrap({0})",exc.Message));
				}
				finally
				{
					sWrt.Close();
				}
			}
		}

        /// <summary>
        /// End-of-transmission control character added after every text sent through DoSendText.
        /// </summary>
        private readonly char EOT = (char)0x04;

		/// <summary>
		/// Every outgoing text is sent UTF-8 encoded with EOT appended, marking where each message
		/// ends.
		/// </summary>
		protected override void DoSendText(string text, int timeout)
		{
            ((DataDispatchCentral)theSender).SendText_UTF8(text + EOT, timeout);
		}

		/// <summary>
		/// Sends an empty text with a zero timeout through SendText before the base class closes
		/// the connection; the null check skips this when no sender exists.
		/// </summary>
		public override void Close()
		{
			if (theSender != null)
			{
				((DataDispatchCentral)theSender).SendText("", 0);
			}
			base.Close ();
		}

		/// <summary>
		/// Signature of every builder: the writer to fill and the arguments in the order its Send
		/// method packed them.
		/// </summary>
		private delegate void Wrapee(StringWriterWithEncoding sWtr, object[] args);
		
		public override ExportProtocolEnum GetExportProtocol()
		{
            return ExportProtocolEnum.ASTM;
		}

		/// <summary>
		/// Formats to 14 digits, year through second with no separators, using the DateTime as
		/// given with no time-zone conversion.
		/// </summary>
		private string GetISOTime(DateTime timestamp)
		{
			return timestamp.ToString("yyyyMMddHHmmss");
		}

		/// <summary>
		/// Escapes the delimiters declared in the header (\ escape, | field, ^ component, ~ repeat,
		/// &amp; subcomponent) as \E\, \F\, \S\, \R\ and \T\. Backslash is replaced first; if it
		/// were replaced later, the backslashes the other replacements insert would be escaped
		/// again. Example: A|B^C becomes A\F\B\S\C. Null yields an empty string.
		/// </summary>
		private string ASTMEncodeString(string text)
		{
			if (text == null) return "";
			return text.Replace("\\","\\E\\").Replace("|","\\F\\").Replace("^","\\S\\").Replace("~","\\R\\").Replace("&","\\T\\");
		}

		private void AppendHHeader(StringWriterWithEncoding sWrt, string machineSerial, DateTime timestamp)
		{
			sWrt.WriteLine(string.Format(MESSAGE_HEADER_RECORD,ASTMEncodeString(machineSerial),GetISOTime(timestamp)));
		}

		private void AppendHEventHeader(StringWriterWithEncoding sWrt, string machineSerial, DateTime timestamp, string eventText)
		{
			sWrt.WriteLine(string.Format(MESSAGE_HEADER_EVENT_RECORD,ASTMEncodeString(machineSerial),GetISOTime(timestamp), eventText));
		}

		/// <summary>
		/// A null patient writes no P record at all. A patient whose PatientID is empty writes the
		/// bare P| record, and a null PatientID throws at Equals.
		/// </summary>
		private void AppendPatient(StringWriterWithEncoding sWrt, Patient pat)
		{
			if (pat != null)
			{
                if (pat.PatientID.Equals(""))
                {
                    sWrt.WriteLine(PATIENT_INFORMATION_RECORD_EMPTY);
                }
                else
                {
                    sWrt.WriteLine(string.Format(PATIENT_INFORMATION_RECORD,
                        ASTMEncodeString(pat.PatientID),
                        ASTMEncodeString(pat.LastName),
                        ASTMEncodeString(pat.FirstName)));
                }
			}
		}

		/// <summary>
		/// Only sampleNr is escaped; operator, catheter and the two type strings go in raw, so they
		/// must not contain delimiter characters.
		/// </summary>
		private void AppendTestOrder(StringWriterWithEncoding sWrt,  string sampleNr, uint attempt, DateTime timestamp, string operatorIdentity, string catheter, string sampleResultType, string sampleType)
		{
			sWrt.WriteLine(string.Format(TEST_ORDER_RECORD,
				ASTMEncodeString(sampleNr),
				attempt,
				GetISOTime(timestamp),
				operatorIdentity,
				catheter,
				sampleResultType,
				sampleType));
		}

		/// <summary>
		/// Builds an event list in a writer the caller owns. The first call on an empty writer adds
		/// an event header, whose event field is the literal EventText and whose time is now, plus
		/// the patient record. Every call then appends one R record with EventItem as parameter,
		/// the event text as value and empty unit and status. Repeated calls on one writer
		/// therefore yield one header followed by one R record per event.
		/// </summary>
		public override void AppendEvent(StringWriterWithEncoding sWrt, Patient pat, DateTime eventTime, string eventText)
		{
			if (sWrt.ToString() == "")
			{
				string sMachineSerial = DeviceProxies.Machine.GetUniqueInstance().SerialNo;
				AppendHEventHeader(sWrt,sMachineSerial,DateTime.Now,"EventText");
				AppendPatient(sWrt,pat);
			}
			sWrt.WriteLine(string.Format(RESULT_RECORD,
				ASTMEncodeString("EventItem"),
				ASTMEncodeString(eventText),
				ASTMEncodeString(""),
				ASTMEncodeString(""),
				GetISOTime(eventTime)));
		}

		/// <summary>
		/// Picks decimals by magnitude: 0.5 gives 3 (0.500), 7.25 gives 2, 42.17 gives 1 (42.2) and
		/// 123.4 gives 0 (123). Negative values get 3, and NaN fails every comparison and gets 0.
		/// </summary>
		private int Decimals(double result)
		{
			if (result < 1)
				return 3;
			else if (result < 10)
				return 2;
			else if (result < 100)
				return 1;
			else
				return 0;
		}

		/// <summary>
		/// Turns the sample status into the status text of the R record. Only measurement_OK
		/// consults the auto-control result, which can replace OK; for example, TooHigh gives Too
		/// High. Statuses not listed leave the text empty.
		/// </summary>
		private void AppendResult(StringWriterWithEncoding sWrt,
			string parameterName,
			double result,  
			string unit, 
			SampleStatusCode resultStatus,
			AutoControlResultEnum autoControlResult,
			DateTime timestamp)
		{
			string errorString = "";
			switch (resultStatus)
			{
				case SampleStatusCode.undefined:
					errorString = "Undefined";
					break;
				case SampleStatusCode.measurement_OK:
					errorString = "OK";
					// work with AutoControl
					switch ( autoControlResult)
					{
						case AutoControlResultEnum.NotSet:
							// nothing to add
							break;
						case AutoControlResultEnum.TooLow:
							errorString = "Too Low";
							break;
						case AutoControlResultEnum.TooHigh:
							errorString = "Too High";
							break;
						case AutoControlResultEnum.NotMeasuredYet:
							errorString = "Measurement Failed, Result Unknown";
							break;
						default:
							break;
					}
					break;
				case SampleStatusCode.under_detection_limit:
					errorString = "DL";
					break;
				case SampleStatusCode.above_linearity_limit:
					errorString = "LL";
					break;
				case SampleStatusCode.measurement_failed:
					errorString = "Less than";
					break;
				case SampleStatusCode.above_reportable_range:
					errorString = "above reportable range";
					break;
				case SampleStatusCode.below_reportable_range:
					errorString = "below reportable range";
					break;
				case SampleStatusCode.outside_reportable_range:
					errorString = "outside reportable range";
					break;
				default:
					// nothing given
					break;
			}
			// The value is formatted with F and the Decimals count under the current culture, so
			// the decimal separator follows the machine's settings; 7.254 becomes 7.25 where the
			// separator is a point.
			sWrt.WriteLine(string.Format(RESULT_RECORD,
                ASTMEncodeString(parameterName), 
                ASTMEncodeString(result.ToString("F"+Decimals(result).ToString())),
				ASTMEncodeString(unit),
				ASTMEncodeString(errorString),
				GetISOTime(timestamp)));
		}

		/// <summary>
		/// Calibration variant: the status text is OK or Fail depending on valid, but any outcome
		/// other than Approved replaces it with the outcome's enum name. The unit field is always
		/// written as mAbs.
		/// </summary>
		private void AppendResult(StringWriterWithEncoding sWrt, 
			string parameterName,
			double result,  
			string unit,
			bool valid,
            CalibrationOutcome calibrationOutcome,
			DateTime timestamp)
		{
			string errorString = "";
			if (valid)
			{
				errorString = "OK";
			}
			else
			{
				errorString = "Fail";
			}
            if (calibrationOutcome != CalibrationOutcome.Approved)
                errorString = calibrationOutcome.ToString();

            sWrt.WriteLine(string.Format(RESULT_RECORD,
				ASTMEncodeString(parameterName),
				ASTMEncodeString(result.ToString("F"+Decimals(result).ToString())),
				ASTMEncodeString("mAbs"),
				ASTMEncodeString(errorString),
				GetISOTime(timestamp)));
		}

		private void AppendMachine(StringWriterWithEncoding sWrt, string machineSerial)
		{
			sWrt.WriteLine(string.Format(LINE_PV1,ASTMEncodeString(machineSerial)));
		}

		/// <summary>
		/// Reads the 17 values in SendMDMeasurement's order, skipping patAdm, hidden and the last
		/// three. The unboxing casts need the exact types (uint attempt, int vialNr, double
		/// concentration), or Wrap catches the InvalidCastException.
		/// </summary>
		private void DoBuildMDMeasurementMessage(StringWriterWithEncoding sWrt, object[] args)
		{
			int iCounter = 0;
			Patient pat = args[iCounter++] as Patient ;
			_ = args[iCounter++];
			string analyte                  = args[iCounter++] as string; 
            string analyteUnit              = args[iCounter++] as string; 
            string displayUnit              = args[iCounter++] as string; 
			string catheterLocation         = args[iCounter++] as string; 
			DateTime measurementTime        = (DateTime)args[iCounter++] ;
			uint attempt                    = (uint) args[iCounter++] ;
			_ = args[iCounter++];
			string vialID                   = (string)args[iCounter++] ;
			int vialNr                      = (int)args[iCounter++] ;
			string operatorIdentity         = (string)args[iCounter++] ;
			double theConcentration         = (double)args[iCounter++] ;
			SampleStatusCode measurementStatus = (SampleStatusCode)args[iCounter++] ;
			_ = args[iCounter++];
			_ = args[iCounter++];
			_ = args[iCounter++];

			// NotDone measurements produce no records at all.
			if (measurementStatus != SampleStatusCode.NotDone)
			{
				// The first Add, with no writer, decides whether H, P and O records are written.
				// They start a message only when it reports a new sample, so further analytes of a
				// sample the collection already holds add just their R record.
				bool bNewSample = SamplesResults.Add(new SampleItem(this,pat,catheterLocation,measurementTime,vialNr), null);

				string machineSerial = DeviceProxies.Machine.GetUniqueInstance().SerialNo;

				// start new message header
				if (bNewSample)
				{
					AppendHHeader(sWrt,machineSerial,DateTime.Now);
					AppendPatient(sWrt,pat);
					AppendTestOrder(sWrt,
						vialID,
						attempt,
						measurementTime,
						operatorIdentity,
						catheterLocation,
						"Sample #",
						"MD Sample");
				} 
				
				// Converts from the stored unit to the display unit by multiplying with the factor
				// Unit.Convert returns; the R record carries the converted value and displayUnit.
				theConcentration = Unit.Convert(analyteUnit,displayUnit,analyte)*theConcentration;
				AppendResult(sWrt,
					analyte,
					theConcentration,
					displayUnit,
					measurementStatus, 
					AutoControlResultEnum.NotSet,
					measurementTime);
				
				// also add to file record
				if ((!Double.IsNaN(theConcentration))&&(!Double.IsInfinity(theConcentration)))
				{
					SamplesResults.Add(new SampleItem(this,pat,catheterLocation,measurementTime,vialNr),sWrt);
				}
			}
		}

		public override void SendMDMeasurement(
			Patient pat,
			PatientAdmission patAdm,
			string analyte, 
			string analyteUnit, 
			string displayUnit, 
			string catheterLocation, 
			DateTime measurementTime,
			uint attempt,
			bool hidden,
			string vialID, 
			int vialNr,
			string operatorIdentity,
			double theConcentration,
			SampleStatusCode measurementStatus,
			uint waterValue,
			uint offset,
			uint[] theSamples)
		{
			// Packing order must match the reads in DoBuildMDMeasurementMessage; inserting or
			// moving an element shifts every later read.
			object[] arguments = {
									 pat,
									 patAdm,
									 analyte,
									 analyteUnit,
									 displayUnit,
									 catheterLocation, 
									 measurementTime,
									 attempt,
									 hidden,
									 vialID, 
									 vialNr,
									 operatorIdentity,
									 theConcentration,
									 measurementStatus,
									 waterValue,
									 offset,
									 theSamples
								 };

			Wrap(new Wrapee(DoBuildMDMeasurementMessage), arguments);
		}

		public override void SendTextToRemote(string totalMessage, int timeout)
		{
			DoSendText(totalMessage,timeout);
		}

		/// <summary>
		/// Sends totalText unchanged apart from the EOT appended in DoSendText.
		/// </summary>
		public override void SendAllEvents(Patient pat, PatientAdmission patAdm, string totalText)
		{
			DoSendText(totalText);
		}

		private void DoBuildControlSampleMessage(StringWriterWithEncoding sWrt, object[] args)
		{
			int iCounter = 0;
			_ = args[iCounter++];
			_ = args[iCounter++];
			_ = args[iCounter++];
			_ = args[iCounter++];
			_ = args[iCounter++];
			_ = args[iCounter++];
			_ = args[iCounter++];
			_ = args[iCounter++];
			_ = args[iCounter++];
			_ = args[iCounter++];
			_ = args[iCounter++];
			_ = args[iCounter++];
		}

		public override void SendControlSample(string rackCode,
			string analyte,
			string analyteUnit,
			string displayUnit,
			DateTime controlSampleTime,
			string operatorIdentity,
			double concentration,
			uint waterLevel,
			uint offset,
			uint attempt,
			SampleStatusCode measurementStatus,
			uint[] points)
		{
			object[] args = {
								rackCode,
								analyte,
								analyteUnit,
								displayUnit,
								controlSampleTime,
								operatorIdentity,
								concentration,
								waterLevel,
								offset,
								attempt,
								measurementStatus,
								points
							};

			Wrap(new Wrapee(DoBuildControlSampleMessage), args);
		}

		/// <summary>
		/// Writes the H record stamped with the current time and the P record for the patient; the
		/// patAdm slot is skipped.
		/// </summary>
		private void DoSendNewAdmission(StringWriterWithEncoding sWrt, object[] args)
		{
			int iCounter = 0;
			Patient pat = args[iCounter++] as Patient ;
			_ = args[iCounter++];

			string machineSerial = DeviceProxies.Machine.GetUniqueInstance().SerialNo;
			AppendHHeader(sWrt,machineSerial,DateTime.Now);
			AppendPatient(sWrt,pat);
		}

		public override void SendNewAdmission(Patient pat, PatientAdmission patAdm)
		{
			object[] args = {pat, patAdm};
			Wrap(new Wrapee(DoSendNewAdmission),args);
		}

		/// <summary>
		/// Writes an event header whose event field is Add^ followed by the event text, stamped
		/// with the event time rather than now, plus the patient record, and sends the text at
		/// once. The event text is inserted unescaped, so a ^ or | in it splits components or
		/// fields.
		/// </summary>
		private void DoSendEvent(StringWriterWithEncoding sWrt, object[] args)
		{
			int iCounter = 0;
			Patient pat = args[iCounter++] as Patient ;
			_ = args[iCounter++];
			DateTime eventTime              = (DateTime)args[iCounter++] ;
			string eventText                = args[iCounter++] as string ;

			string machineSerial = DeviceProxies.Machine.GetUniqueInstance().SerialNo;
			AppendHEventHeader(sWrt,machineSerial,eventTime,"Add^"+eventText);
			AppendPatient(sWrt,pat);
			DoSendText(sWrt.ToString());
		}

		public override void SendEvent(Patient pat, PatientAdmission patAdm, DateTime eventTime, string eventText)
		{
			object[] args = {pat, patAdm, eventTime, eventText };
			Wrap(new Wrapee(DoSendEvent), args);
		}

		/// <summary>
		/// Same as DoSendEvent, with Del^ marking a deleted event.
		/// </summary>
		private void DoSendEventDelete(StringWriterWithEncoding sWrt, object[] args)
		{
			int iCounter = 0;
			Patient pat = args[iCounter++] as Patient ;
			_ = args[iCounter++];
			DateTime eventTime              = (DateTime)args[iCounter++] ;
			string eventText                = args[iCounter++] as string ;

			string machineSerial = DeviceProxies.Machine.GetUniqueInstance().SerialNo;
			AppendHEventHeader(sWrt,machineSerial,eventTime,"Del^"+eventText);
			AppendPatient(sWrt,pat);
			DoSendText(sWrt.ToString());
		}

		public override void SendEventDelete(Patient pat, PatientAdmission patAdm, DateTime eventTime, string eventText)
		{
			object[] args = {pat, patAdm, eventTime, eventText };
			Wrap(new Wrapee(DoSendEventDelete), args);
		}

		/// <summary>
		/// A modification carries both texts as Mod^old^new in the header's event field, unescaped
		/// like the other event messages.
		/// </summary>
		private void DoSendEventModify(StringWriterWithEncoding sWrt, object[] args)
		{
			int iCounter = 0;
			Patient pat = args[iCounter++] as Patient ;
			_ = args[iCounter++];
			DateTime eventTime              = (DateTime)args[iCounter++] ;
			string eventTextOld             = args[iCounter++] as string ;
			string eventTextNew             = args[iCounter++] as string ;

			string machineSerial = DeviceProxies.Machine.GetUniqueInstance().SerialNo;
			AppendHEventHeader(sWrt,machineSerial,eventTime,"Mod^"+eventTextOld+"^"+eventTextNew);
			AppendPatient(sWrt,pat);
			DoSendText(sWrt.ToString());
		}

		public override void SendEventModify(Patient pat, PatientAdmission patAdm, DateTime eventTime, string eventTextOld, string eventTextNew)
		{
			object[] args = {pat, patAdm, eventTime, eventTextOld, eventTextNew };
			Wrap(new Wrapee(DoSendEventModify), args);
		}

		public override void SendLifeTick()
		{
		}

		/// <summary>
		/// Unpacks the 14 values in SendAutoControlSample's order, skipping water level, offset and
		/// points; the calibrator type supplies the rack code used as sample number.
		/// </summary>
		private void DoBuildAutoControlSampleMessage(StringWriterWithEncoding sWrt, object[] args)
		{
			int iCounter = 0;
			string analyte                  = args[iCounter++] as string ;
			string analyteUnit              = args[iCounter++] as string ;
			string displayUnit              = args[iCounter++] as string ;
			DateTime controlSampleTime      = (DateTime)args[iCounter++] ;
			string operatorIdentity         = (string)args[iCounter++] ;
			double concentration            = (double)args[iCounter++] ;
			_ = args[iCounter++];
			_ = args[iCounter++];
			uint attempt                    = (uint)args[iCounter++] ;
			SampleStatusCode measurementStatus = (SampleStatusCode)args[iCounter++] ;
			_ = args[iCounter++];
			CalibratorType theCalibratorType= (CalibratorType)args[iCounter++] ;
			AutoControlResultEnum autoControlResult  = (AutoControlResultEnum)args[iCounter++] ;
			string lotNumber                = (string)args[iCounter++] ;

            // Maps the two auto-control calibrator codes to the labels sent in the order record:
            // AutoControlHigh becomes Elevated and AutoControlLow becomes Low. Any other code is
            // sent unchanged.
            string rackID = theCalibratorType.Code;
            switch (rackID)
            {
                case "AutoControlHigh":
                    rackID = "Elevated";
                    break;
                case "AutoControlLow":
                    rackID = "Low";
                    break;
            }

			if (measurementStatus != SampleStatusCode.NotDone)
			{
				string machineSerial = DeviceProxies.Machine.GetUniqueInstance().SerialNo;

				// use fake patient:
				Patient fakePat = new Patient("");
				// Header and result use the current time, while the order record carries
				// controlSampleTime.
				DateTime measurementTime = DateTime.Now;
				AppendHHeader(sWrt,machineSerial,measurementTime);
				AppendPatient(sWrt,fakePat);
				// The lot number fills the catheter position of the order record, and the rack
				// label fills the sample-number position.
				AppendTestOrder(sWrt,
					rackID,
					attempt,
					controlSampleTime,
					operatorIdentity,
					lotNumber,
					"QC #",
					"AutoControl");

				concentration = Unit.Convert(analyteUnit,displayUnit,analyte)*concentration;
				AppendResult(sWrt,
					analyte,
					concentration,
					displayUnit,
					measurementStatus, 
					autoControlResult,
					measurementTime);

				// Sent immediately with timeout 0, but only for a finite converted concentration;
				// otherwise the built text goes away with the writer.
				if ((!Double.IsNaN(concentration))&&(!Double.IsInfinity(concentration)))
				{
					SendTextToRemote(sWrt.ToString(),0);
				}
			}
		}

		public override void SendAutoControlSample(
			string analyte, 
			string analyteUnit, 
			string displayUnit, 
			DateTime controlSampleTime,
			string operatorIdentity,
			double concentration,
			uint waterLevel,
			uint offset,
			uint attempt,
			SampleStatusCode measurementStatus,
			uint[] points,
			CalibratorType theCalibratorType,
			AutoControlResultEnum autoControlResult,
			string LotNumber) 
		{
			// Order must match DoBuildAutoControlSampleMessage, which reads theCalibratorType at
			// index 11 and LotNumber at index 13.
			object[] arguments = {
								analyte,
								analyteUnit,
								displayUnit,
								controlSampleTime,
								operatorIdentity,
								concentration,
								waterLevel,
								offset,
								attempt,
								measurementStatus,
								points,
								theCalibratorType,
								autoControlResult,
								LotNumber
							};
			Wrap(new Wrapee(DoBuildAutoControlSampleMessage), arguments);
		}

		/// <summary>
		/// Unpacks the nine values from SendCalibration. Slot 6 holds the linearityInterval
		/// argument, read here as calibratorCodeOrType, and a null there throws at Equals.
		/// </summary>
		private void DoBuildCalibrationMessage(StringWriterWithEncoding sWrt, object[] args)
		{
			int iCounter = 0;
			string analyte                  = args[iCounter++] as string ;
			string displayUnit              = args[iCounter++] as string ;
			DateTime calibrationTime        = (DateTime)args[iCounter++] ;
			string operatorIdentity         = (string)args[iCounter++] ;
			double calibrationFactor        = (double)args[iCounter++] ;
			bool valid                      = (bool)args[iCounter++] ;
			string calibratorCodeOrType     = (string)args[iCounter++] ;
			CalibrationOutcome calibrationOutcome   = (CalibrationOutcome)args[iCounter++] ;
			string lotNumber                = args[iCounter++] as string ;

            // PreClinical is relabelled Low; other values pass through.
            if (calibratorCodeOrType.Equals("PreClinical"))
                calibratorCodeOrType = "Low";

			string machineSerial = DeviceProxies.Machine.GetUniqueInstance().SerialNo;

			// use fake patient:
			Patient fakePat = new Patient("");
			DateTime measurementTime = DateTime.Now;
			AppendHHeader(sWrt,machineSerial,measurementTime);
			AppendPatient(sWrt,fakePat);
			// Attempt is fixed at 1, and the lot number again fills the catheter position.
			AppendTestOrder(sWrt,
				calibratorCodeOrType,
				1,
				calibrationTime,
				operatorIdentity,
				lotNumber,
				"CAL #",
				"Calibrator A");

			AppendResult(sWrt, 
				analyte, 
				calibrationFactor, 
				displayUnit, 
				valid, 
				calibrationOutcome, 
				measurementTime);

			// Only a finite calibration factor is sent, with timeout 0.
			if ((!Double.IsNaN(calibrationFactor))&&(!Double.IsInfinity(calibrationFactor)))
			{
				SendTextToRemote(sWrt.ToString(),0);
			}
		}

        public override void SendCalibration(string analyte, 
                                             string displayUnit, 
                                             DateTime calibrationTime, 
                                             string operatorIdentity, 
                                             double calibrationFactor, 
                                             bool valid, 
                                             string linearityInterval, 
                                             CalibrationOutcome calibrationOutcome,
                                             string LotNumber)
        {
            // Order must match the reads in DoBuildCalibrationMessage.
            object[] arguments = {analyte, 
                                     displayUnit, 
                                     calibrationTime, 
                                     operatorIdentity, 
                                     calibrationFactor, 
                                     valid, 
                                     linearityInterval, 
                                     calibrationOutcome,
                                     LotNumber
                                 };
            Wrap(new Wrapee(DoBuildCalibrationMessage), arguments);
        }
	}
}
