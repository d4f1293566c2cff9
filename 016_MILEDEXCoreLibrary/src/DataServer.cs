/*
 * Builds XML messages about patient admissions, measurements and control samples, and sends each
 * one as a single text string through a transport supplied by a subclass. RennodexXML holds the
 * element names and status strings shared by the message builders. Each DataServer send method
 * packs its arguments into an object array and passes it, with a builder method, to Wrap. Wrap
 * writes the declaration and root element, runs the builder, and hands the finished string to
 * DoSendText. DataServerRS232 provides DoSendText through a serial dispatcher and sends a
 * close-connection message when it shuts down. Close is also reached from the finalizer, so it has
 * to tolerate being called more than once.
 */
using System; 
using System.IO;
using System.Net.Sockets;
using System.Xml;
using MILEDEX.Common;
using MILEDEX.Data;
using MILEDEX.SeriesBase;
using MILEDEX.Analyzer;
using Microsoft.Win32;

#pragma warning disable IDE1006 // Naming Styles

namespace MILEDEX.CoreLibrary
{
    /// <summary>
    /// Holds only constants, so it is abstract and exists to be inherited; DataServer uses the
    /// names unqualified because it derives from it.
    /// </summary>
    internal abstract class RennodexXML
    {
        #region constants
        internal const string VERSION = "1.0";

        // default unit
        internal const string DEFAULT_UNIT = "mM";
        internal const double DEFAULT_UNIT_CONVERSION_FACTOR = 1.0;


        // the miledex xml namespace
        internal const string XML_MILEDEX_NAMESPACE = "http://schemas.vendor.example/XMLSchema/2004/PatientData.xsd";
        /// <summary>
        /// This is a custom format passed to XmlConvert.ToString, so times are written to whole
        /// seconds, with no fractional part and no time-zone suffix.
        /// </summary>
        internal const string XMLCONVERT_TOSTRING_DATE_FORMAT = "yyyy-MM-ddTHH:mm:ss";
        internal const string ADMISSION_FINAL_CODE_Yes = "Yes";
        internal const string ADMISSION_FINAL_CODE_No = "No";

        /// <summary>
        /// These are the texts written into a Status element; the builders below choose among them
        /// by switching on SampleStatusCode.
        /// </summary>
        internal const string SAMPLE_STATUS_CODE_undefined = "undefined";
        internal const string SAMPLE_STATUS_CODE_measurement_OK = "OK";
        internal const string SAMPLE_STATUS_CODE_under_detection_limit = "under detection limit";
        internal const string SAMPLE_STATUS_CODE_above_linearity_limit = "above linearity limit";
        internal const string SAMPLE_STATUS_CODE_measurement_failed = "failed";


        // xml element names
        internal const string XML_TAG_Admission = @"Admission";
        internal const string XML_TAG_AdmissionDate = @"AdmissionDate";
        internal const string XML_TAG_AdmissionEndDate = @"AdmissionEndDate";
        internal const string XML_TAG_AdmissionGuid = @"AdmissionGuid";
        /// <summary>
        /// Unlike the other tags this one is lowercase, so its spelling must match whatever the
        /// receiver expects, exactly as written.
        /// </summary>
        internal const string XML_TAG_Admission_Final = @"final";
        internal const string XML_TAG_AdmissionNote = @"AdmissionNote";
        internal const string XML_TAG_Analyte = @"Analyte";
        internal const string XML_TAG_AnalyteCode = @"AnalyteCode";
        internal const string XML_TAG_AttemptNo = @"AttemptNo";
        internal const string XML_TAG_CatheterLocation = @"CatheterLocation";
        internal const string XML_TAG_Concentration = @"Concentration";
        internal const string XML_TAG_ControlSample = "ControlSample";
        internal const string XML_TAG_FirstName = @"FirstName";
        /// <summary>
        /// This is the root element of every message that Wrap produces, and also of the
        /// hand-written open and close messages.
        /// </summary>
        internal const string XML_TAG_Rennodex = @"Rennodex";
        internal const string XML_TAG_LastName = @"LastName";
        internal const string XML_TAG_Machine = @"Machine";
        internal const string XML_TAG_Measurement = @"Measurement";
        internal const string XML_TAG_MDMeasurement = "MDMeasurement";
        internal const string XML_TAG_Offset = "Offset";
        internal const string XML_TAG_Patient = @"Patient";
        internal const string XML_TAG_PatientID = @"PatientID";
        internal const string XML_TAG_RackCode = @"RackCode";
        internal const string XML_TAG_Recording = @"Recording";
        internal const string XML_TAG_Samples = "Samples";
        internal const string XML_TAG_Sample = "Sample";
        internal const string XML_TAG_Start = @"Start";
        internal const string XML_TAG_Status = @"Status";
        internal const string XML_TAG_Time = @"Time";
        internal const string XML_TAG_TimeStamp = @"TimeStamp";
        internal const string XML_TAG_Unit = "Unit";
        internal const string XML_TAG_UniqueID = @"UniqueID";
        internal const string XML_TAG_VERSION = @"version";
        internal const string XML_TAG_WaterLevel = "WaterLevel";
        #endregion
    }

    internal abstract class DataServer : RennodexXML
    {

        #region constants

        /// <summary>
        /// These handshake messages are stored without an XML declaration; DataServerRS232 adds a
        /// utf-16 declaration in front of them so they match what Wrap produces.
        /// </summary>
        internal const string XML_CLOSE_CONNECTION = @"<Rennodex><Connection>Close</Connection></Rennodex>";
        internal const string XML_OPEN_CONNECTION = @"<Rennodex><Connection>Open</Connection></Rennodex>";

 
        #endregion

        /// <summary>
        /// Subclasses decide how a finished message string reaches the remote side; Wrap calls this
        /// once per message, or twice if building the message throws.
        /// </summary>
        abstract protected void DoSendText(string text);
        /// <summary>
        /// Called by the finalizer below as well as by users, so overrides must work when called
        /// again after a first Close.
        /// </summary>
        internal abstract void Close();
        #region code

        /// <summary>
        /// The finalizer forwards to Close so the transport is shut down even if no one closes the
        /// server explicitly.
        /// </summary>
        ~DataServer()
        {
            Close();
        }

        #region AppendXMLMessage

        /// <summary>
        /// The admission id is written before the optional Patient element and outside it; patAdm
        /// must be non-null because its UniqueID is read unconditionally.
        /// </summary>
        private void AppendPatient(XmlTextWriter xWtr, Patient pat, PatientAdmission patAdm)
        {
            xWtr.WriteElementString(XML_TAG_AdmissionGuid, XmlConvert.ToString(patAdm.UniqueID));
            // With no patient, the message still carries the admission id but has no Patient
            // element.
            if (pat != null)
            {
                xWtr.WriteStartElement(XML_TAG_Patient);

                xWtr.WriteElementString(XML_TAG_PatientID, pat.PatientID);
                xWtr.WriteElementString(XML_TAG_FirstName, pat.FirstName);
                xWtr.WriteElementString(XML_TAG_LastName, pat.LastName);

                xWtr.WriteEndElement();
            }
        }


        /// <summary>
        /// The builder signature that Wrap invokes; each builder reads its values from args by
        /// position.
        /// </summary>
        private delegate void Wrapee(XmlTextWriter xWtr, object[] args);

        /// <summary>
        /// Builds one complete message per call: an XML declaration, an Rennodex root element, then
        /// whatever the builder writes. Unclosed elements are closed by the writer's Close, so
        /// builders never need to write their end tags.
        /// </summary>
        private void Wrap(Wrapee method, object[] args)
        {
            StringWriter sWtr = new StringWriter();
            try
            {
                // An XmlTextWriter over a StringWriter takes that writer's UTF-16 encoding, so the
                // declaration it emits says encoding="utf-16".
                XmlTextWriter xWtr = new XmlTextWriter(sWtr);
                try
                {
                    try
                    {
                        xWtr.WriteStartDocument();
                        xWtr.WriteStartElement(XML_TAG_Rennodex);
                        // The builder opens its own element inside the root and may leave it open,
                        // because the writer's Close ends all open elements.
                        method(xWtr, args);
                    }
                    catch
                    {
                        // On a builder exception the text "exception" is sent right away; the
                        // outer code still goes on to send whatever XML had been written before
                        // the failure.
                        DoSendText("exception");
                    }
                }
                finally
                {
                    // Closing the XmlTextWriter ends every open element, including the Rennodex root,
                    // and flushes into the StringWriter. It must run before ToString is read.
                    xWtr.Close();
                }
            }
            finally
            {
                sWtr.Close();
            }
            // Read only after both writers are closed, so the text includes every closing tag.
            DoSendText(sWtr.ToString());
        }
        /// <summary>
        /// The args must arrive in the exact order that SendMDMeasurement packs them. The casts
        /// unbox, so a value boxed as another type, such as an int where uint is expected, throws
        /// InvalidCastException, which Wrap catches.
        /// </summary>
        private void DoBuildMDMeasurementMessage(XmlTextWriter xWtr, object[] args)
        {
            int count = 0;
            Patient pat = args[count++] as Patient;
            PatientAdmission patAdm = args[count++] as PatientAdmission;
            string analyte = args[count++] as string;
            string analyteUnit = args[count++] as string;
            string catheterLocation = args[count++] as string;
            DateTime measurementTime = (DateTime)args[count++];
            uint attempt = (uint)args[count++];
            double theConcentration = (double)args[count++];
            SampleStatusCode measurementStatus = (SampleStatusCode)args[count++];
            uint waterValue = (uint)args[count++];
            uint offset = (uint)args[count++];
            uint[] theSamples = (uint[])args[count++];

            xWtr.WriteStartElement(XML_TAG_MDMeasurement);
            AppendPatient(xWtr, pat, patAdm);

            xWtr.WriteElementString(XML_TAG_Analyte, analyte);
            xWtr.WriteElementString(XML_TAG_Unit, analyteUnit);
            xWtr.WriteElementString(XML_TAG_CatheterLocation, catheterLocation);

            // For example, a measurement at 9:05:03 in the morning is written with its time part
            // as 09:05:03.
            xWtr.WriteElementString(XML_TAG_Time, XmlConvert.ToString(measurementTime, XMLCONVERT_TOSTRING_DATE_FORMAT));
            // XmlConvert writes doubles culture-independently in round-trip form, so 5.25 becomes
            // "5.25" and positive infinity becomes "INF".
            xWtr.WriteElementString(XML_TAG_Concentration, XmlConvert.ToString(theConcentration));
            xWtr.WriteElementString(XML_TAG_AttemptNo, XmlConvert.ToString(attempt));
            // Any status value without a case below writes no Status element at all.
            switch (measurementStatus)
            {
                case MILEDEX.SeriesBase.SampleStatusCode.undefined:
                    xWtr.WriteElementString(XML_TAG_Status, SAMPLE_STATUS_CODE_undefined);
                    break;
                case MILEDEX.SeriesBase.SampleStatusCode.under_detection_limit:
                    xWtr.WriteElementString(XML_TAG_Status, SAMPLE_STATUS_CODE_under_detection_limit);
                    break;
                case MILEDEX.SeriesBase.SampleStatusCode.above_linearity_limit:
                    xWtr.WriteElementString(XML_TAG_Status, SAMPLE_STATUS_CODE_above_linearity_limit);
                    break;
                case MILEDEX.SeriesBase.SampleStatusCode.measurement_failed:
                    xWtr.WriteElementString(XML_TAG_Status, SAMPLE_STATUS_CODE_measurement_failed);
                    break;
            }
            xWtr.WriteElementString(XML_TAG_WaterLevel, XmlConvert.ToString(waterValue));
            xWtr.WriteElementString(XML_TAG_Offset, XmlConvert.ToString(offset));


            xWtr.WriteStartElement(XML_TAG_Samples);
            // For samples {10, 20} this writes Samples with two Sample children holding 10 and 20.
            // An empty array gives an empty Samples element. A null array throws inside the loop,
            // and Wrap catches the exception.
            foreach (uint aSample in theSamples)
                xWtr.WriteElementString(XML_TAG_Sample, XmlConvert.ToString(aSample));
            xWtr.WriteEndElement();
        }


        /// <summary>
        /// This delegate's parameter list mirrors SendMDMeasurement, so a method group of that name
        /// can be assigned to it.
        /// </summary>
        internal delegate void SendMDMeasurementDelegate(Patient pat, PatientAdmission patAdm, string analyte, string analyteUnit, string catheterLocation, DateTime measurementTime,
            uint attempt, double theConcentration, SampleStatusCode measurementStatus, uint waterValue, uint offset, uint[] theSamples);

        internal virtual void SendMDMeasurement(Patient pat, PatientAdmission patAdm, string analyte, string analyteUnit, string catheterLocation, DateTime measurementTime,
            uint attempt, double theConcentration, SampleStatusCode measurementStatus, uint waterValue, uint offset, uint[] theSamples)
        {
            // The array order defines the positional contract that DoBuildMDMeasurementMessage
            // reads back with its running index.
            Wrap(DoBuildMDMeasurementMessage, new object[] { pat, patAdm, analyte, analyteUnit, catheterLocation, measurementTime, attempt, theConcentration, measurementStatus, waterValue, offset, theSamples });
        }

        /// <summary>
        /// The positional order here follows SendControlSample. Unlike the measurement message,
        /// this message has no patient or admission part.
        /// </summary>
        private void DoBuildControlSampleMessage(XmlTextWriter xWtr, object[] args)
        {
            int count = 0;
            string rackCode = args[count++] as string;
            string analyte = args[count++] as string;
            string analyteUnit = args[count++] as string;
            DateTime controlSampleTime = (DateTime)args[count++];
            double concentration = (double)args[count++];
            uint waterLevel = (uint)args[count++];
            uint offset = (uint)args[count++];
            uint attempt = (uint)args[count++];
            SampleStatusCode measurementStatus = (SampleStatusCode)args[count++];
            uint[] points = (uint[])args[count++];

            // This element is left open, and Wrap's final Close ends it together with the root.
            xWtr.WriteStartElement(XML_TAG_ControlSample);

            xWtr.WriteElementString(XML_TAG_RackCode, rackCode);

            xWtr.WriteElementString(XML_TAG_Analyte, analyte);
            xWtr.WriteElementString(XML_TAG_Unit, analyteUnit);

            xWtr.WriteElementString(XML_TAG_Time, XmlConvert.ToString(controlSampleTime, XMLCONVERT_TOSTRING_DATE_FORMAT));
            xWtr.WriteElementString(XML_TAG_Concentration, XmlConvert.ToString(concentration));
            xWtr.WriteElementString(XML_TAG_AttemptNo, XmlConvert.ToString(attempt));
            switch (measurementStatus)
            {
                case MILEDEX.SeriesBase.SampleStatusCode.undefined:
                    xWtr.WriteElementString(XML_TAG_Status, SAMPLE_STATUS_CODE_undefined);
                    break;
                case MILEDEX.SeriesBase.SampleStatusCode.under_detection_limit:
                    xWtr.WriteElementString(XML_TAG_Status, SAMPLE_STATUS_CODE_under_detection_limit);
                    break;
                case MILEDEX.SeriesBase.SampleStatusCode.above_linearity_limit:
                    xWtr.WriteElementString(XML_TAG_Status, SAMPLE_STATUS_CODE_above_linearity_limit);
                    break;
                case MILEDEX.SeriesBase.SampleStatusCode.measurement_failed:
                    xWtr.WriteElementString(XML_TAG_Status, SAMPLE_STATUS_CODE_measurement_failed);
                    break;
            }

        }


        internal delegate void SendControlSampleDelegate(string rackCode, string analyte, string analyteUnit, DateTime controlSampleTime,
            double concentration, uint waterLevel, uint offset, uint attempt, SampleStatusCode measurementStatus, uint[] points);

        internal virtual void SendControlSample(string rackCode, string analyte, string analyteUnit, DateTime controlSampleTime,
            double concentration, uint waterLevel, uint offset, uint attempt, SampleStatusCode measurementStatus, uint[] points)
        {
            // The array order must match the reads in DoBuildControlSampleMessage one for one.
            Wrap(DoBuildControlSampleMessage, new object[] { rackCode, analyte, analyteUnit, controlSampleTime, concentration, waterLevel, offset, attempt, measurementStatus, points });
        }

        /// <summary>
        /// The builder always writes an Admission element; when patAdm is null it stays empty, and
        /// the patient details are skipped as well.
        /// </summary>
        private void DoSendNewAdmission(XmlTextWriter xWtr, object[] args)
        {
            int count = 0;
            Patient pat = args[count++] as Patient;
            PatientAdmission patAdm = args[count++] as PatientAdmission;

            xWtr.WriteStartElement(XML_TAG_Admission);
            // This check guards AppendPatient, which reads patAdm.UniqueID with no null test of
            // its own.
            if (patAdm != null)
                AppendPatient(xWtr, pat, patAdm);

        }

        internal delegate void SendNewAdmissionDelegate(Patient pat, PatientAdmission patAdm);

        internal virtual void SendNewAdmission(Patient pat, PatientAdmission patAdm)
        {
            // Two positional arguments, read back in the same order by DoSendNewAdmission.
            Wrap(DoSendNewAdmission, new object[] { pat, patAdm });
        }

        #endregion

        #endregion

    }

    #region DataServerRS232
    internal class DataServerRS232 : DataServer
    {
        /// <summary>
        /// Created with the object and set to null by Close, and Close uses that null as its marker
        /// that the server has already been shut down.
        /// </summary>
        RS232DataDispatchCentral theSender = new RS232DataDispatchCentral();

        #region code
        internal DataServerRS232(int comPort, int baudRate)
        {
            // The open-connection message is given a declaration by hand, in the same form that
            // Wrap's UTF-16 writer produces.
            theSender.SetRemoteHost(true, comPort, baudRate, "<?xml version=\"1.0\" encoding=\"utf-16\"?>" + XML_OPEN_CONNECTION);
        }
        protected override void DoSendText(string text)
        {
            theSender.SendText(text);

        }
        #region IDisposable Members
        internal override void Close()
        {
            if (theSender != null)
            {
                // The close message has to go out before theSender.Close, because DoSendText sends
                // through theSender.
                DoSendText("<?xml version=\"1.0\" encoding=\"utf-16\"?>" + XML_CLOSE_CONNECTION);
                theSender.Close();
                // Clearing the reference makes a second Close, for example from the finalizer
                // after an explicit call, send nothing and return.
                theSender = null;
            }
        }

        #endregion

        #endregion
    }
    #endregion

}
