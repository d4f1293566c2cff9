/*
 * Answers XML requests that arrive through a TCPClientHandler and sends each reply back to the
 * endpoint that asked. The constructor attaches theClientHandler_OnDataRequest and starts
 * listening on the local address. Each request must have a Request root whose first child is Get
 * or Set, and the first child of that picks the action. Every reply is built in memory as UTF-16
 * XML inside Rennodex and Response elements, and a finally block always closes the document and
 * sends it, even after an early return or an exception. Close stops the listener, and the
 * finalizer does the same if Close was never called.
 */
using System;
using System.IO;
using System.Text;
using System.Net.Sockets;
using System.Net;
using System.Xml;

using MILEDEX.Common;
using MILEDEX.Data;
using MILEDEX.SeriesBase;
using MILEDEX.ViewLibrary.Enumerations;


namespace MILEDEX.CoreLibrary
{
    /// <summary>
    /// Owns one TCPClientHandler for its whole life and turns each incoming request document into
    /// exactly one reply.
    /// </summary>
    internal class DataRequestServer
    {
        /// <summary>
        /// Supplies patients and admissions for the Get requests; it is set once in the
        /// constructor.
        /// </summary>
        private DataHandler theDataHandler;

        //--------------------------------------------------------------------
        // Communication via xml
        //--------------------------------------------------------------------

        //--- Request type definition
        const string XML_TAG_REQUEST_ROOT                       = "Request"; 
        const string XML_TAG_REQUEST_GET                        = "Get";
        const string XML_TAG_REQUEST_SET                        = "Set";

        //--- Response type definition
        const string XML_TAG_RESPONSE                           = "Response";

        const string XML_TAG_REQUEST_TIME                       = "Time";
        const string XML_TAG_REQUEST_ACTIVE_PATIENTS            = "ActivePatients";
        const string XML_TAG_REQUEST_ACTIVE_ANALYTE_CODES       = "ActiveAnalyteCodes"; //--- not implemented
        const string XML_TAG_REQUEST_ACTIVE_CATHETER_LOCATIONS  = "ActiveCatheterLocations";
        const string XML_TAG_REQUEST_ADMISSIONS                 = "Admissions";
        const string XML_TAG_REQUEST_ACTIVE_ADMISSIONS          = "ActiveAdmissions";

        /// <summary>
        /// Written as the version attribute of every Response element and quoted in the
        /// unknown-request reply.
        /// </summary>
        const string REQUEST_VERSION    = "1.0";
        const string DEFAULT_UNIT       = "mM";
        const double DEFAULT_UNIT_CONVERSION_FACTOR = 1.0;

        const string XML_MILEDEX_NAMESPACE_REQUEST = "http://schemas.example/XMLSchema/2008/PatientRequest.xsd";
        const string XMLCONVERT_TOSTRING_DATE_FORMAT = "yyyy-MM-ddTHH:mm:ss";

        //--- Admission code strings
        const string ADMISSION_FINAL_CODE_Yes = "Yes";
        const string ADMISSION_FINAL_CODE_No = "No";

        const string SAMPLE_STATUS_CODE_undefined = "undefined";
        const string SAMPLE_STATUS_CODE_measurement_OK = "OK";
        const string SAMPLE_STATUS_CODE_under_detection_limit = "under detection limit";
        const string SAMPLE_STATUS_CODE_above_linearity_limit = "above linearity interval";
        const string SAMPLE_STATUS_CODE_measurement_failed = "failed";

        const string XML_TAG_Admission = "Admission";
        const string XML_TAG_AdmissionDate = "AdmissionDate";
        const string XML_TAG_AdmissionEndDate = "AdmissionEndDate";
        const string XML_TAG_AdmissionGuid = "AdmissionGuid";
        const string XML_TAG_Admission_Final = "final";
        const string XML_TAG_Admission_DataHasBeenReduced = "dataHasBeenReduced";
        const string XML_TAG_AdmissionNote = "AdmissionNote";
        const string XML_TAG_Analyte = "Analyte";
        const string XML_TAG_AnalyteCode = "AnalyteCode";
        const string XML_TAG_AttemptNo = "AttemptNo";
        const string XML_TAG_CatheterLocation = "CatheterLocation";
        const string XML_TAG_Concentration = "Concentration";
        const string XML_TAG_ControlSample = "ControlSample";
        const string XML_TAG_FirstName = "FirstName";
        const string XML_TAG_Rennodex = "Rennodex";
        const string XML_TAG_LastName = "LastName";
        const string XML_TAG_Machine = "Machine";
        const string XML_TAG_Measurement = "Measurement";
        const string XML_TAG_MDMeasurement = "MDMeasurement";
        const string XML_TAG_Offset = "Offset";
        const string XML_TAG_Patient = "Patient";
        const string XML_TAG_PatientID = "PatientID";
        const string XML_TAG_RackCode = "RackCode";
        const string XML_TAG_Recording = "Recording";
        const string XML_TAG_Samples = "Samples";
        const string XML_TAG_Sample = "Sample";
        const string XML_TAG_Start = "Start";
        const string XML_TAG_Status = "Status";
        const string XML_TAG_Time = "Time";
        const string XML_TAG_LogmasterFilter = "LogmasterFilter";
        const string XML_TAG_TimeStamp = "TimeStamp";
        const string XML_TAG_Unit = "Unit";
        const string XML_TAG_UniqueID = "UniqueID";
        const string XML_TAG_VERSION = "version";
        const string XML_TAG_WaterLevel = "WaterLevel";

        //======================================================
        int _port;
        /// <summary>
        /// The port given to the constructor, on which the listener was started.
        /// </summary>
        internal int Port { get { return _port; } }

        /// <summary>
        /// Created together with the object; once Close sets it to null, neither Close nor the
        /// finalizer calls Stop again.
        /// </summary>
        private TCPClientHandler theClientHandler = new TCPClientHandler();

        //======================================================
        // constructor

        internal DataRequestServer(int port, DataHandler aDataHandler)
        {
            // The data handler is stored before the listener starts, because any request handled
            // after Start reads it.
            theDataHandler = aDataHandler;
            _port = port;
            // The request handler is attached before Start, so it is already in place for the
            // first request.
            theClientHandler.OnDataRequest += new OnDataRequestDelegate(theClientHandler_OnDataRequest);
            theClientHandler.Start(MILEDEXListener.LocalIPAddress(), port);

        }


        //======================================================
        // destructor

        ~DataRequestServer()
        {
            if (theClientHandler != null)
                theClientHandler.Stop();
        }


        internal void Close()
        {
            // Stop is called only while the handler is still set, so a second call to Close does
            // nothing.
            if (theClientHandler != null) theClientHandler.Stop();
            theClientHandler = null; 
        }


        //===========================================
        //      METHODS related to XML-Request
        //===========================================

        private void ActivePatients(XmlTextWriter aXmlTextWriter)
        {
            // EndUpdate sits in the finally block, so it runs even if writing throws and no
            // BeginUpdate is left unmatched; the other helpers use the same pairing.
            theDataHandler.BeginUpdate();
            try
            {
                foreach (Patient pat in theDataHandler.ActivePatients)
                {
                    // Every entry yields one Patient element, and a null entry still yields an
                    // empty one, so the element count always equals the number of entries.
                    aXmlTextWriter.WriteStartElement(XML_TAG_Patient);
                    if (pat != null)
                    {
                        aXmlTextWriter.WriteElementString(XML_TAG_PatientID, pat.PatientID);
                        aXmlTextWriter.WriteElementString(XML_TAG_FirstName, pat.FirstName);
                        aXmlTextWriter.WriteElementString(XML_TAG_LastName, pat.LastName);
                    }

                    aXmlTextWriter.WriteEndElement();
                }
            }
            finally
            {
                theDataHandler.EndUpdate();
            }
        }


        private void Admissions(XmlTextWriter aXmlTextWriter)
        {
            theDataHandler.BeginUpdate();
            try
            {
                aXmlTextWriter.WriteElementString("IMPLEMENTATION", "Not implemented");
            }
            finally
            {
                theDataHandler.EndUpdate();
            }
        }


        private void ActiveAdmissions(XmlTextWriter aXmlTextWriter)
        {
            theDataHandler.BeginUpdate();
            try
            {
                // The array is read once, so the loop and the empty check below see the same set.
                PatientAdmission[] activeAdmissions = theDataHandler.ActivePatientAdmissions;

                foreach (PatientAdmission admission in activeAdmissions)
                {
                    // We just need the uniqueID(There's no reason to get any detailed information.
                    aXmlTextWriter.WriteElementString(XML_TAG_Admission, XmlConvert.ToString(admission.UniqueID));
                }
                // With no active admissions, a single empty Admission element is written, so the
                // reply always holds at least one Admission; with two active admissions it holds
                // two elements carrying their UniqueID values.
                if (activeAdmissions.Length == 0)
                {
                    aXmlTextWriter.WriteElementString(XML_TAG_Admission, "");
                }

            }
            finally
            {
                theDataHandler.EndUpdate();
            }
        }


        private void ActiveAnalyteCodes(XmlTextWriter aXmlTextWriter)
        {
            theDataHandler.BeginUpdate();
            try
            {
                aXmlTextWriter.WriteElementString("IMPLEMENTATION", "Not implemented");
            }
            finally
            {
                theDataHandler.EndUpdate();
            }
        }


        //------------------------------------------------------
        // Handles XML data request

        private void theClientHandler_OnDataRequest(XmlDocument xmlDoc, System.Net.IPEndPoint remoteEP, int referencePort)
        {
            using (MemoryStream aStream = new MemoryStream())
            {
                // UTF-16 is used here and again by the StreamReader below, and the two must match
                // for the text to read back correctly.
                using (XmlTextWriter aXmlTextWriter = new XmlTextWriter(aStream, Encoding.Unicode))
                {
                    aXmlTextWriter.WriteStartDocument();
                    // Every reply opens Rennodex and then Response with version 1.0; these stay
                    // open and are closed by WriteEndDocument in the finally block.
                    aXmlTextWriter.WriteStartElement(XML_TAG_Rennodex);
                    aXmlTextWriter.WriteStartElement(XML_TAG_RESPONSE);
                    aXmlTextWriter.WriteAttributeString(XML_TAG_VERSION, REQUEST_VERSION);

                    try
                    {
                        // A null xmlDoc makes this line throw, and the catch below reports that as
                        // a document that is not well formed.
                        XmlNode xmlNode = xmlDoc.DocumentElement;

                        // Only the local name is compared, so a namespace prefix on Request makes
                        // no difference.
                        if (xmlNode.LocalName.Equals(XML_TAG_REQUEST_ROOT))
                        {
                            // Only the first child is examined and any siblings are ignored; a
                            // Request with no children gives a null subNode, and the exception on
                            // the next line becomes an Error reply.
                            XmlNode subNode = xmlNode.FirstChild;

                            //---------------------------------------------------
                            //--- Requests ("GET")
                            //---------------------------------------------------
                            if (subNode.LocalName.Equals(XML_TAG_REQUEST_GET))
                            {
                                // The first child of Get names the request: for example, a Get
                                // holding ActivePatients writes one Patient element per active
                                // patient. Each case returns at once, and the finally block still
                                // closes and sends the reply.
                                switch (subNode.FirstChild.LocalName)
                                {
                                    case XML_TAG_REQUEST_TIME:
                                        // Reports the current local time of this machine.
                                        aXmlTextWriter.WriteElementString(XML_TAG_REQUEST_TIME, XmlConvert.ToString(DateTime.Now));
                                        return;
                                    case XML_TAG_REQUEST_ACTIVE_PATIENTS:
                                        ActivePatients(aXmlTextWriter);
                                        return;
                                    case XML_TAG_REQUEST_ADMISSIONS:
                                        Admissions(aXmlTextWriter);
                                        return;
                                    case XML_TAG_REQUEST_ACTIVE_ADMISSIONS:
                                        ActiveAdmissions(aXmlTextWriter);
                                        return;
                                    case XML_TAG_REQUEST_ACTIVE_ANALYTE_CODES:
                                        ActiveAnalyteCodes(aXmlTextWriter);
                                        return;
                                    default:
                                        // This text becomes the content of the Response element.
                                        aXmlTextWriter.WriteString("Unknown request. Use requests version " + REQUEST_VERSION);
                                        return;
                                }
                            }

                            //---------------------------------------------------
                            //--- Settings ("SET")
                            //---------------------------------------------------
                            if (subNode.LocalName.Equals(XML_TAG_REQUEST_SET))
                            {
                                // As with Get, only the first child of Set is examined.
                                XmlNode subSubNode = subNode.FirstChild;

                                if (subSubNode.LocalName.Equals(XML_TAG_LogmasterFilter))
                                {
                                    // The text of the first child is parsed as an unsigned 64-bit
                                    // number, so 255 sets the mask to 255; text that does not
                                    // parse throws, which leaves the mask unchanged and produces
                                    // an Error reply.
                                    LogMaster.fFilterMask = XmlConvert.ToUInt64(subSubNode.FirstChild.Value);
                                    // The LogmasterFilter element is left open here and closed by
                                    // WriteEndDocument; inside it, the stored mask is echoed in a
                                    // Set element.
                                    aXmlTextWriter.WriteStartElement(XML_TAG_LogmasterFilter);
                                    aXmlTextWriter.WriteElementString(XML_TAG_REQUEST_SET, XmlConvert.ToString(LogMaster.fFilterMask));
                                }
                            }
                            //---------------------------------------------------
                            else
                            {
                                // Reached when the first child is not Set; a Get child never gets
                                // here, because every Get case has already returned.
                                aXmlTextWriter.WriteString("Invalid request");
                            }
                        }
                        else    // no REQUEST_ROOT element identified
                        {
                            aXmlTextWriter.WriteString("Invalid request");
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception lands here, and its message is written as text inside the
                        // Response element.
                        if (xmlDoc == null)
                        {
                            aXmlTextWriter.WriteString("Not a well-formed xml document");
                        }
                        else
                        {
                            aXmlTextWriter.WriteString(String.Format("Error {0}", ex.Message));
                        }
                    }
                    finally
                    {
                        // Closes every element still open, including Response, Rennodex and any
                        // element a branch left open.
                        aXmlTextWriter.WriteEndDocument();
                        // Flush pushes buffered output into aStream before the stream is rewound
                        // and read.
                        aXmlTextWriter.Flush();

                        // Rewinds to the start so that ReadToEnd returns the whole reply.
                        aStream.Position = 0;
                        StreamReader aStreamReader = new StreamReader(aStream, Encoding.Unicode);
                        // The reply goes to remoteEP, the endpoint the request came from.
                        theClientHandler.SendResponse(remoteEP, aStreamReader.ReadToEnd());

                        aStream.Close();

                        aStreamReader.Close();
                    }
                }
            }

        }
    }
}
