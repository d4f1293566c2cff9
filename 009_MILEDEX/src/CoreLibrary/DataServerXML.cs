/*
 * Turns analyser measurements, control samples, admissions and event changes into XML text and
 * hands each finished text to the inherited send routine. Each public Send method packs its
 * arguments into an object array and passes that array, together with a builder method, to Wrap.
 * Wrap opens the document and the root element and lets the builder write its content, reading the
 * arguments by position. It then closes everything and sends the resulting string. Every builder
 * and its Send method must agree on the exact position and runtime type of each argument. The
 * connection open, close and keep-alive messages skip Wrap and go straight to the sender as fixed
 * strings with a utf-16 declaration added in front.
 */
using System;
using System.Text;
using System.Xml;

using MILEDEX.Data;
using MILEDEX.Common;

using MILEDEX.ViewLibrary.Enumerations;

using MILEDEX.SeriesBase;
using MILEDEX.Chemistry;

namespace MILEDEX.CoreLibrary
{
	/// <summary>
	/// Serialises analyser data as XML documents with a root "Rennodex" element at version 1.1 and
	/// sends each one as a single text message through the inherited sender.
	/// </summary>
	internal class DataServerXML : DataServerTcp
	{
		/// <summary>
		/// These connection messages are complete "Rennodex" documents without a declaration; each
		/// send adds a utf-16 XML declaration in front of them.
		/// </summary>
		internal readonly String XML_CLOSE_CONNECTION = string.Format("<Rennodex version=\"{0}\"><Connection>Close</Connection></Rennodex>", "1.1");
		internal readonly String XML_OPEN_CONNECTION  = string.Format("<Rennodex version=\"{0}\"><Connection>Open</Connection></Rennodex>", "1.1");
		internal readonly String XML_LIFETICK         = string.Format("<Rennodex version=\"{0}\"><Connection>Alive</Connection></Rennodex>", "1.1");

		///------------------------------------------------------
		internal DataServerXML(String remoteClient, int port) : base(remoteClient, port)
		{
			// The open-connection document, with its declaration, is handed to the sender together
			// with the host and port while the object is being built, before any other message can
			// go out.
			theSender.SetRemoteHost(remoteClient, port, "<?xml version=\"1.0\" encoding=\"utf-16\"?>" + XML_OPEN_CONNECTION);
		}

		public override void Close()
		{
			// The close document is sent with timeout 0 before base.Close() runs; when there is no
			// sender the message is skipped and only the base close happens.
			if (theSender != null)
				theSender.SendText("<?xml version=\"1.0\" encoding=\"utf-16\"?>" + XML_CLOSE_CONNECTION, 0);
			base.Close();
		}

		public override ExportProtocolEnum GetExportProtocol()
		{
			// Marks this server as the XML export variant for code that picks or reports the
			// protocol.
			return ExportProtocolEnum.XML;
		}

		//=====================================  

		void AppendPatient(XmlTextWriter xWtr, Patient pat, PatientAdmission patAdm)
		{
			// The admission's UniqueID is read with no null check, so a null admission throws
			// here. The admission and event builders test the admission before calling. A null
			// patient only skips the Patient block, which leaves the AdmissionGuid element alone.
			xWtr.WriteElementString("AdmissionGuid", XmlConvert.ToString(patAdm.UniqueID));  
			if (pat != null)
			{
				xWtr.WriteStartElement("Patient"); 
				xWtr.WriteElementString("PatientID", pat.PatientID); 
				xWtr.WriteElementString("FirstName", pat.FirstName); 
				xWtr.WriteElementString("LastName", pat.LastName); 
				xWtr.WriteEndElement();
			}
		}

		//=====================================  
		private delegate void Wrapee(XmlTextWriter xWtr, params object[] args);

		/// <summary>
		/// Each message is built as one document with an "Rennodex" root carrying version 1.1. The
		/// builder leaves its own elements open, and xWtr.Close() ends every open element and the
		/// document, which is why the builders never close their top element.
		/// </summary>
		private void Wrap(Wrapee method, params object[] args)
		{
			// The XML goes into an in-memory string writer and is sent only after the XML writer
			// is closed, so the string that is sent holds the finished document.
			using (StringWriterWithEncoding sWrt = new StringWriterWithEncoding(Encoding.UTF8))
			{
				using (XmlTextWriter xWtr = new XmlTextWriter(sWrt))
				{
					try
					{
						xWtr.WriteStartDocument();
						xWtr.WriteStartElement("Rennodex");
						xWtr.WriteAttributeString("version", "1.1");

						// The builder writes inside the still-open root and may leave its own top
						// element open, because the Close below ends it.
						method(xWtr, args);
					}
					catch
					{
						// If a builder throws, this fixed text is sent as a separate message. One
						// case is an InvalidCastException when an argument position holds the
						// wrong boxed type. The partly written document is still closed in finally
						// and sent below, so the receiver gets two messages.
						DoSendText("exception in DataServerXML.Wrap(...)", 0);
					}
					finally
					{
						// Close ends every element that is still open, including the root, before
						// the text is read out.
						xWtr.Close();
					}
				}

				// The text is taken from the string writer after the XML writer has closed it,
				// which a string writer still permits.
				DoSendText(sWrt.ToString(), 0);
			}
		}
		/// --------------------------------------------------
		/// 
		public override void SendMDDocument(XmlDocument xmlDoc)
		{
			// Sends the caller's document markup unchanged; no root or declaration is added here,
			// and the one-argument DoSendText overload is used instead of an explicit timeout.
			DoSendText(xmlDoc.OuterXml);
		}
		//=====================================  

		void DoBuildMDMeasurementMessage(XmlTextWriter xWtr, params object[] args)
		{
			// Positions follow SendMDMeasurement's argument list. Entries read with 'as' become
			// null when the type does not match. Direct casts throw instead; for example, a boxed
			// int where the uint attempt is expected.
			int strArgIdx = 0;													//args of generic type   (can be null)
			Patient				pat					= args[strArgIdx++] as Patient;
			PatientAdmission	patAdm				= args[strArgIdx++] as PatientAdmission;
			string				analyte				= args[strArgIdx++] as string;
			string				analyteUnit			= args[strArgIdx++] as string;
			string				displayUnit			= args[strArgIdx++] as string;
			string				catheterLocation	= args[strArgIdx++] as string;
			DateTime        	measurementTime		= (DateTime)args[strArgIdx++];
			uint            	attempt				= (uint)args[strArgIdx++];
			bool            	hidden				= (bool)args[strArgIdx++];
			string          	vialID				= (string)args[strArgIdx++];
			int					vialNr				= (int)args[strArgIdx++];				
			string					operatorIdentity		= (string)args[strArgIdx++];
            double				theConcentration		= (double)args[strArgIdx++];
            SampleStatusCode	measurementStatus		= (SampleStatusCode)args[strArgIdx++];
			uint				waterValue				= (uint)args[strArgIdx++];
			uint				offset					= (uint)args[strArgIdx++];
			uint[]				theSamples				= (uint[])args[strArgIdx++];

			// Left open on purpose; Wrap's final Close ends it together with the root.
			xWtr.WriteStartElement("MDMeasurement");

			// The admission GUID and the optional patient block come first inside MDMeasurement.
			AppendPatient(xWtr, pat, patAdm);

			xWtr.WriteElementString("Analyte", analyte); 
			// The Unit element carries displayUnit, which matches the conversion below that scales
			// the concentration into display units.
			xWtr.WriteElementString("Unit", displayUnit); 
			xWtr.WriteElementString("CatheterLocation", catheterLocation);
			// This format keeps whole seconds and no time zone, so 14:05:09.731 is written as
			// ...T14:05:09.
			xWtr.WriteElementString("Time", XmlConvert.ToString(measurementTime, "yyyy-MM-ddTHH:mm:ss")); 

			// Compensate for change in unit:
			theConcentration = Unit.Convert(analyteUnit, displayUnit, analyte) * theConcentration;

			// The written value is the conversion factor times the original: a factor of 0.5 and a
			// stored 8.0 give 4.
			xWtr.WriteElementString("Concentration", XmlConvert.ToString(theConcentration)); 
			xWtr.WriteElementString("AttemptNo", XmlConvert.ToString(attempt));
			// XmlConvert writes the flag as "true" or "false".
			xWtr.WriteElementString("Hidden", XmlConvert.ToString(hidden));
			// A null or empty vial ID produces no VialID element at all.
			if (vialID != null && vialID.Length > 0)
				xWtr.WriteElementString("VialID", vialID);
			
			// Only codes other than OK produce a Status element. measurement_OK and
			// above_measuring_max write nothing, and any code not listed here also writes nothing.
			switch(measurementStatus)
            {
            case SampleStatusCode.undefined:			xWtr.WriteElementString("Status", "undefined"); break;
            case SampleStatusCode.measurement_OK:					/* do not show OK*/ break;
            case SampleStatusCode.under_detection_limit:		xWtr.WriteElementString("Status", "under detection limit"); break;
            case SampleStatusCode.above_linearity_limit:		xWtr.WriteElementString("Status", "above linearity interval"); break;
			case SampleStatusCode.measurement_failed:			xWtr.WriteElementString("Status", "failed"); break;

			case SampleStatusCode.above_measuring_max:			/* do not show OK*/ break;
            case SampleStatusCode.below_reportable_range:	xWtr.WriteElementString("Status", "below reportable range"); break;
            case SampleStatusCode.above_reportable_range:	xWtr.WriteElementString("Status", "above reportable range"); break;
            case SampleStatusCode.outside_reportable_range:xWtr.WriteElementString("Status", "outside reportable range"); break;
            }
			
			// A zero water level or zero offset counts as absent and produces no element.
			if (waterValue != 0)
				xWtr.WriteElementString("WaterLevel", XmlConvert.ToString(waterValue));
			if (offset != 0)
				xWtr.WriteElementString("Offset", XmlConvert.ToString(offset));

			// Each raw sample becomes one Sample child, in array order. A null array leaves out
			// Samples completely, while an empty array gives an empty Samples element.
			if (theSamples != null)
			{
				xWtr.WriteStartElement("Samples");
				foreach(uint Val in theSamples)
				{
					xWtr.WriteElementString("Sample", XmlConvert.ToString(Val));
				}
				xWtr.WriteEndElement();
			}
		}


		public override void SendMDMeasurement(
			Patient pat, 
			PatientAdmission patAdm,
			String analyte, 
			String analyteUnit, 
			String displayUnit, 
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
			// The order of this list is the order in which DoBuildMDMeasurementMessage reads the
			// values, so adding or reordering a parameter must be copied there exactly.
			Wrap(
				new Wrapee(DoBuildMDMeasurementMessage), 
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
				waterValue,			// water level in rack (uint); zero if not available
				offset,
	            theSamples
				);
		}

		/// <summary>
		/// Forwards the caller's text as it is, with no root, declaration or escaping added.
		/// </summary>
		public override void SendTextToRemote(String totalMessage, int timeout)
		{
			DoSendText(totalMessage, timeout);
		}
		//=====================================  
		void DoBuildControlSampleMessage(XmlTextWriter xWtr, params object[] args)
		{
			// Positions follow the argument list built in SendControlSample; any change to one
			// must be copied to the other.
			int strArgIdx = 0;												//args of generic type   (can be null)
			String controlCode			= args[strArgIdx++] as string;
			String analyte				= args[strArgIdx++] as string;
			string displayUnit			= args[strArgIdx++] as string;
			string analyteUnit			= args[strArgIdx++] as string;
			DateTime controlSampleTime	= (DateTime) args[strArgIdx++];
			string operatorIdentity		= args[strArgIdx++] as string;
            double concentration		= (double)args[strArgIdx++];
			uint waterLevel				= (uint)args[strArgIdx++];
			uint offset					= (uint)args[strArgIdx++];
            uint attempt				= (uint)args[strArgIdx++];
            SampleStatusCode measStatus = (SampleStatusCode) args[strArgIdx++];
			uint[] points				= (uint[])args[strArgIdx++];

			xWtr.WriteStartElement("ControlSample");
			// The first array entry, rackCode at the call site, is written as RackCode.
			xWtr.WriteElementString("RackCode", controlCode);
			xWtr.WriteElementString("Analyte", analyte); 
			xWtr.WriteElementString("Unit", analyteUnit); 
			xWtr.WriteElementString("Time", XmlConvert.ToString(controlSampleTime, "yyyy-MM-ddTHH:mm:ss")); 

			// Compensate for change in unit:
			concentration = Unit.Convert(displayUnit, analyteUnit, analyte) * concentration;

			// The concentration written here has already been multiplied by the Unit.Convert
			// factor computed from this builder's two unit variables.
			xWtr.WriteElementString("Concentration", XmlConvert.ToString(concentration)); 
			xWtr.WriteElementString("AttemptNo", XmlConvert.ToString(attempt));
			
			// This uses the same status text table as the measurement message, including no Status
			// element for measurement_OK and above_measuring_max.
			switch(measStatus)
			{
			case SampleStatusCode.undefined: 
				xWtr.WriteElementString("Status", "undefined"); 
				break;
			case SampleStatusCode.measurement_OK: 
				/* do not show OK*/
				break;
			case SampleStatusCode.under_detection_limit: 
				xWtr.WriteElementString("Status", "under detection limit"); 
				break;
			case SampleStatusCode.above_linearity_limit: 
				xWtr.WriteElementString("Status", "above linearity interval"); 
				break;
			case SampleStatusCode.measurement_failed: 
				xWtr.WriteElementString("Status", "failed"); 
				break;
			case SampleStatusCode.above_measuring_max:
				/* do not show OK*/
				break;
			case SampleStatusCode.below_reportable_range:	
				xWtr.WriteElementString("Status", "below reportable range"); 
				break;
			case SampleStatusCode.above_reportable_range:	
				xWtr.WriteElementString("Status", "above reportable range"); 
				break;
			case SampleStatusCode.outside_reportable_range:
				xWtr.WriteElementString("Status", "outside reportable range"); 
				break;
			}
		}


		public override void SendControlSample(
			String rackCode, 
			String analyte, 
			String analyteUnit,
			String displayUnit,
			DateTime controlSampleTime, 
			string operatorIdentity,
            double concentration,
			uint waterLevel,
			uint offset,
			uint attempt, 
            SampleStatusCode measurementStatus,
            uint[] points)
		{
			// The order of this list decides what DoBuildControlSampleMessage reads at each index.
			Wrap(
				new Wrapee(DoBuildControlSampleMessage), 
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
				);
		}

		//=====================================  
		void DoBuildAutoControlSampleMessage(XmlTextWriter xWtr, params object[] args)
		{
			// Positions 0 to 10 use the control-sample layout without the rack code, and positions
			// 11 and 12 carry the calibrator type and the auto-control result.
			int strArgIdx = 0;															//args of generic type   (can be null)
			String				analyte					= args[strArgIdx++] as string;
			string				analyteUnit				= args[strArgIdx++] as string;
			string				displayUnit				= args[strArgIdx++] as string;
			DateTime			controlSampleTime		= (DateTime) args[strArgIdx++];
			string				operatorIdentity		= args[strArgIdx++] as string;
            double				concentration			= (double)args[strArgIdx++];
			uint				waterLevel				= (uint)args[strArgIdx++];
			uint				offset					= (uint)args[strArgIdx++];
            uint				attempt					= (uint)args[strArgIdx++];
            SampleStatusCode	measStatus				= (SampleStatusCode) args[strArgIdx++];
			uint[]				points					= (uint[])args[strArgIdx++];

			CalibratorType cti = (CalibratorType)args[strArgIdx++];
			AutoControlResultEnum controlResult = (AutoControlResultEnum)args[strArgIdx++];

			// Left open for Wrap to close, like the other builders' top elements.
			xWtr.WriteStartElement("AutoControl");
			xWtr.WriteElementString("Analyte", analyte); 
			xWtr.WriteElementString("Unit", displayUnit); 
			xWtr.WriteElementString("Time", XmlConvert.ToString(controlSampleTime, "yyyy-MM-ddTHH:mm:ss")); 

			// Compensate for change in unit:
			concentration = Unit.Convert(analyteUnit, displayUnit, analyte) * concentration;

			xWtr.WriteElementString("Concentration", XmlConvert.ToString(concentration));
			xWtr.WriteElementString("AttemptNo", XmlConvert.ToString(attempt));
			// The calibrator type's Code is written as the sample type.
			xWtr.WriteElementString("AutoControlSampleType", cti.Code);

			// NotMeasuredYet is reported as "Unknown"; any enum value not listed here writes no
			// AutoControlResult element.
			switch(controlResult)
			{
				case AutoControlResultEnum.NotMeasuredYet:
					xWtr.WriteElementString("AutoControlResult", "Unknown");
					break;
				case AutoControlResultEnum.OK:
					xWtr.WriteElementString("AutoControlResult", "OK");
					break;
				case AutoControlResultEnum.TooLow:
					xWtr.WriteElementString("AutoControlResult", "TooLow");
					break;
				case AutoControlResultEnum.TooHigh:
					xWtr.WriteElementString("AutoControlResult", "TooHigh");
					break;
			}

			// Only five codes produce a Status element in this message, so the reportable-range
			// codes and above_measuring_max write none.
			switch(measStatus)
			{
			case SampleStatusCode.undefined: 
				xWtr.WriteElementString("Status", "undefined"); 
				break;
			case SampleStatusCode.measurement_OK: 
				/* do not show OK*/
				break;
			case SampleStatusCode.under_detection_limit: 
				xWtr.WriteElementString("Status", "under detection limit"); 
				break;
			case SampleStatusCode.above_linearity_limit: 
				xWtr.WriteElementString("Status", "above linearity interval"); 
				break;
			case SampleStatusCode.measurement_failed: 
				xWtr.WriteElementString("Status", "failed"); 
				break;

			}
		}
		/// ---------------------
		public override void SendAutoControlSample(
			String analyte, 
			String analyteUnit, 
			String displayUnit,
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
			// LotNumber is added to the array after the result; all positions must match what the
			// builder reads.
			Wrap(
				new Wrapee(DoBuildAutoControlSampleMessage), 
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
				);
		}
		//=====================================  
		void DoBuildCalibrationMessage(StringWriterWithEncoding sWrt, params object[] args)
		{
			int strArgIdx = 0;														//args of generic type   (can be null)
			string				analyte					= (string)args[strArgIdx++];
			string				displayUnit				= (string)args[strArgIdx++];
			DateTime			calibrationTime			= (DateTime)args[strArgIdx++];
			string				operatorIdentity		= (string)args[strArgIdx++];
			double				calibrationFactor		= (double)args[strArgIdx++];
			bool				valid					= (bool)args[strArgIdx++];
			CalibratorType		calibrationType			= (CalibratorType)args[strArgIdx++];
			CalibrationOutcome	theCalibrationOutcome	= (CalibrationOutcome)args[strArgIdx++];
		}

		public override void SendCalibration(
			String analyte, 
			String displayUnit, 
			DateTime calibrationTime, 
			string operatorIdentity,
			double calibrationFactor,
			bool valid,
			string linearityInterval,
			CalibrationOutcome calibrationOutcome,
			string LotNumber)
		{
		}

		/// <summary>
		/// When no admission object is given, the Admission element is sent empty inside the root.
		/// </summary>
		void DoSendNewAdmission(XmlTextWriter xWtr, params object[] args)
		{
			int idx = 0;
            Patient patI			= args[idx++] as Patient;
            PatientAdmission admI	= args[idx++] as PatientAdmission;

			xWtr.WriteStartElement("Admission");
			if (admI != null)
				AppendPatient(xWtr, patI, admI);
		}

		public override void SendNewAdmission(Patient pat, PatientAdmission patAdm)
		{
			Wrap(
				new Wrapee(DoSendNewAdmission),
				pat,
				patAdm
				);
		}

		/// <summary>
		/// Writes one closed Event element straight into the caller's string writer, with no
		/// document start or root. The new XML writer is never closed, so the caller's string
		/// writer stays open for more content.
		/// </summary>
		public override void AppendEvent(StringWriterWithEncoding sWrt, Patient pat, DateTime eventTime, string eventText)
		{
			XmlTextWriter xWtr = new XmlTextWriter(sWrt);

			xWtr.WriteStartElement("Event");
			xWtr.WriteElementString("Time", XmlConvert.ToString(eventTime, "yyyy-MM-ddTHH:mm:ss"));
			xWtr.WriteElementString("EventText", eventText);
			xWtr.WriteEndElement();
		}
		/*=====================================  wrapped methods  =====================================*/
		void DoSendEvent(XmlTextWriter xWtr, params object[] args)
		{
			int idx = 0;
            Patient patI		= args[idx++] as Patient;
            PatientAdmission admI = args[idx++] as PatientAdmission;
			DateTime eventTime	= (DateTime)args[idx++];
			string eventText	= args[idx++] as string;

			// Although the element is named Admission, the event time and text are written inside
			// it, after the patient data.
			xWtr.WriteStartElement("Admission");
			if (admI != null)
				AppendPatient(xWtr, patI, admI);

			xWtr.WriteElementString("Time", XmlConvert.ToString(eventTime, "yyyy-MM-ddTHH:mm:ss"));
			xWtr.WriteElementString("EventText", eventText);
		}

		public override void SendEvent(Patient pat, PatientAdmission patAdm, DateTime eventTime, string eventText)
		{
			Wrap(
				new Wrapee(DoSendEvent),
				pat,
				patAdm,
				eventTime, 
				eventText
				);
		}
		/*=====================================  wrapped methods  =====================================*/
		void DoSendAllEvents(XmlTextWriter xWtr, params object[] args)
		{
			int idx = 0;
            Patient patI			= args[idx++] as Patient;
            PatientAdmission admI	= args[idx++] as PatientAdmission;
			string	totalText		= args[idx++] as string;

			xWtr.WriteStartElement("Admission"); 
			if (admI != null)
				AppendPatient(xWtr, patI, admI);

			// totalText is inserted unescaped, so it must already be well-formed markup; a bare
			// '<' or '&' in it would break the document.
			xWtr.WriteRaw(totalText);
		}

		public override void SendAllEvents(Patient pat, PatientAdmission patAdm, string totalText)
		{
			Wrap(
				new Wrapee(DoSendAllEvents),
				pat,
				patAdm,
				totalText
				);
		}

		/*=====================================  wrapped methods  =====================================*/
		void DoSendDeleteEvent(XmlTextWriter xWtr, params object[] args)
		{
			int idx = 0;
            Patient patI		= args[idx++] as Patient;
            PatientAdmission admI = args[idx++] as PatientAdmission;
			DateTime eventTime	= (DateTime)args[idx++];
			string eventText	= args[idx++] as string;

			xWtr.WriteStartElement("Admission");
			if (admI != null)
				AppendPatient(xWtr, patI, admI);

			xWtr.WriteElementString("Time", XmlConvert.ToString(eventTime, "yyyy-MM-ddTHH:mm:ss"));
			// The layout is the same as DoSendEvent, but the text goes into EventTextDelete so a
			// deletion can be told apart from a new event.
			xWtr.WriteElementString("EventTextDelete", eventText);
		}

		public override void SendEventDelete(Patient pat, PatientAdmission patAdm, DateTime eventTime, string eventText)
		{
			Wrap(
				new Wrapee(DoSendDeleteEvent),
				pat,
				patAdm,
				eventTime, 
				eventText
				);
		}
		/*=====================================  wrapped methods  =====================================*/
		void DoSendModifyEvent(XmlTextWriter xWtr, params object[] args)
		{
			int idx = 0;
            Patient patI		= args[idx++] as Patient;
            PatientAdmission admI = args[idx++] as PatientAdmission;
			DateTime eventTime	= (DateTime)args[idx++];
			string eventText0	= args[idx++] as string;
			string eventTextN	= args[idx++] as string;

			xWtr.WriteStartElement("Admission");
			if (admI != null)
				AppendPatient(xWtr, patI, admI);

			xWtr.WriteElementString("Time", XmlConvert.ToString(eventTime, "yyyy-MM-ddTHH:mm:ss"));
			// The old text comes first and the new text second, each in its own element, so a
			// receiver can match and replace the earlier event.
			xWtr.WriteElementString("EventTextModifyOld", eventText0);
			xWtr.WriteElementString("EventTextModifyNew", eventTextN);
		}

		public override void SendEventModify(Patient pat, PatientAdmission patAdm, DateTime eventTime, string eventTextOld, string eventTextNew)
		{
			Wrap(
				new Wrapee(DoSendModifyEvent),
				pat,
				patAdm,
				eventTime, 
				eventTextOld,
				eventTextNew
				);
		}
		//=====================================  

		public override void SendLifeTick()
		{
			// The keep-alive document goes out with timeout 0; nothing is sent when there is no
			// sender.
			if (theSender != null)
				theSender.SendText("<?xml version=\"1.0\" encoding=\"utf-16\"?>" + XML_LIFETICK, 0);
		}
	}
}
