using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Threading;
using MILEDEX.Data;
using MILEDEX.Exceptions;
using MILEDEX.Common;

namespace MILEDEX.CoreLibrary
{
    /// <summary>
    /// Provides basic XML-related tools for use with RENNODEX XML files
    /// </summary>
    abstract class RennodexXML
    {
        internal const String FILE_VERSION = "1.0";
        internal const String FILE_VERSION_1_0 = "1.0";
        internal const String EXPORT_VERSION = "1.1";
        
        internal const string DEFAULT_UNIT = "mM"; // may be overwritten by Analyte.DefaultUnit
        internal const double DEFAULT_UNIT_CONVERSION_FACTOR = 1; // may be overwritten by Analyte.DefaultUnit.GetFactorFromDefaultUnitToAnalyteUnit

        // XML-Name space for old rennodex database entries still uses FORSCUS XML name space  
        internal const string XML_MILEDEX_NAMESPACE_OLD_RENNODEX = "http://www.schemas-legacy.example/XMLSchema/2004/PatientData.xsd";
        // XML-Name space for new rennodex database entries
        internal const string XML_MILEDEX_NAMESPACE_RENNODEX_FLEX = "http://www.schemas-current.example/XMLSchema/2012/PatientData.xsd";

        internal const string XMLCONVERT_TOSTRING_DATE_FORMAT = "yyyy-MM-ddTHH:mm:ss";

        internal const string ADMISSION_FINAL_CODE_Yes = "Yes";
        internal const string ADMISSION_FINAL_CODE_No = "No";

        internal const string ADMISSION_DATA_HAS_BEEN_REDUCED_CODE_Yes = "Yes";
        internal const string ADMISSION_DATA_HAS_BEEN_REDUCED_CODE_No = "No";

        internal const string SAMPLE_STATUS_CODE_undefined = "undefined";
        internal const string SAMPLE_STATUS_CODE_measurement_OK = "OK";
        internal const string SAMPLE_STATUS_CODE_under_detection_limit = "under detection limit";
        internal const string SAMPLE_STATUS_CODE_above_linearity_limit = "above linearity interval";
        internal const string SAMPLE_STATUS_CODE_measurement_failed = "failed";
        internal const string SAMPLE_STATUS_CODE_below_reportable_range = "below reportable range";
        internal const string SAMPLE_STATUS_CODE_above_reportable_range = "above reportable range";
        internal const string SAMPLE_STATUS_CODE_outside_reportable_range = "outside reportable range";

        internal const String XML_TAG_Admission = "Admission";
        internal const String XML_TAG_AdmissionDate = "AdmissionDate";
        internal const String XML_TAG_AdmissionEndDate = "AdmissionEndDate";
        internal const String XML_TAG_AdmissionGuid = "AdmissionGuid";
        internal const String XML_TAG_Admission_Final = "final";
        internal const String XML_TAG_Admission_DataHasBeenReduced = "dataHasBeenReduced";
        internal const String XML_TAG_AdmissionNote = "AdmissionNote";
        internal const String XML_TAG_Analyte = "Analyte";
        internal const String XML_TAG_AnalyteCode = "AnalyteCode";
        internal const String XML_TAG_AttemptNo = "AttemptNo";
        internal const String XML_TAG_Hidden = "Hidden";
        internal const String XML_TAG_VialID = "VialID";
        internal const String XML_TAG_CatheterLocation = "CatheterLocation";
        internal const String XML_TAG_Concentration = "Concentration";
        internal const String XML_TAG_ControlSample = "ControlSample";
        internal const String XML_TAG_AutoControlSample = "AutoControl";
        internal const String XML_TAG_Calibration = "Calibration";
        internal const String XML_TAG_FirstName = "FirstName";
        internal const String XML_TAG_Rennodex = "Rennodex";
        internal const String XML_TAG_LastName = "LastName";
        internal const String XML_TAG_Machine = "Machine";
        internal const String XML_TAG_Measurement = "Measurement";
        internal const String XML_TAG_MDMeasurement = "MDMeasurement";
        internal const String XML_TAG_Offset = "Offset";
        internal const String XML_TAG_Patient = "Patient";
        internal const String XML_TAG_PatientID = "PatientID";
        internal const String XML_TAG_RackCode = "RackCode";
        internal const String XML_TAG_Recording = "Recording";
        internal const String XML_TAG_Samples = "Samples";
        internal const String XML_TAG_Sample = "Sample";
        internal const String XML_TAG_Start = "Start";
        internal const String XML_TAG_Status = "Status";
        internal const String XML_TAG_Time = "Time";
        internal const String XML_TAG_TimeStamp = "TimeStamp";
        internal const String XML_TAG_Unit = "Unit";
        internal const String XML_TAG_UniqueID = "UniqueID";
        internal const String XML_TAG_VERSION = "version";
        internal const String XML_TAG_WaterLevel = "WaterLevel";
        internal const String XML_TAG_EventText = "EventText";
        internal const String XML_TAG_EventText_Add = "EventTextAdd";
        internal const String XML_TAG_Event = "Event";
        internal const String XML_TAG_Events = "Events";
        internal const String XML_TAG_EventText_Delete = "EventTextDelete";
        internal const String XML_TAG_EventText_Modify_Old = "EventTextModifyOld";
        internal const String XML_TAG_EventText_Modify_New = "EventTextModifyNew";

        internal const String XML_TAG_AutoControlSampleType = "AutoControlSampleType";                  
        internal const String XML_TAG_AutoControlResult = "AutoControlResult";                         
    }

    /// <summary>
    /// Performs reading of XML content from the media that external programs may have added using the patientXML files.
    /// </summary>
    abstract class PatientXMLDataHandler : RennodexXML
    {
        public static string RemovableMediaRoot
        {
            get
            {
                return _removableMediaRoot;
            }
            set
            {
                _removableMediaRoot = value;
            }
        }

        /// <summary>
        /// Default root; the setter can replace it at run time.
        /// </summary>
        protected static string _removableMediaRoot = @"C:\PELNOVIK\SDMEMORY\";
        internal static bool DataStructureHidden = false;

        // Mechanism for file lock: Use resource as generic word for file or folder that should be handled safely
        private static List<string> _lockedFiles = new List<string>();
        // Return false if the resource is already locked, else lock the resource
        public static bool RequestLockOnFileNonBlocking(string fileName)
        {
            // The list only coordinates callers inside this process; it takes no operating-system
            // lock on the file.
            lock (_lockedFiles)
            {
                // Names are compared as exact strings, so two spellings of the same path get two
                // separate locks.
                if (_lockedFiles.Contains(fileName))
                    return false;
                _lockedFiles.Add(fileName);
                return true;
            }   
        }

        // (Tries to) lock the resource. Will block if the resource is already locked and not accessable.  
        public static void RequestLockOnFile(string fileName)
        {
            // Polls once a second with no timeout, so a lock that is never released blocks the
            // caller forever.
            while (true)
            {
                lock (_lockedFiles)
                {
                    if (!_lockedFiles.Contains(fileName))
                    {
                        _lockedFiles.Add(fileName);
                        break;  // lock is given, cancel locking tries
                    }
                }
                Thread.Sleep(1000); // sleep and try again to lock when resource is unavailable
            }
        }

        /// <summary>
        /// Anyone can release a lock, whether or not they hold it; releasing a name that is not
        /// locked does nothing.
        /// </summary>
        public static void ReleaseLockOnFile(string fileName)
        {
            lock (_lockedFiles)
            {
                _lockedFiles.Remove(fileName);
            }
        }   

        /// <summary>
        /// Helper method, reads the next node without having to call theReader.Read() twice.
        /// </summary>
        /// <param name="theReader">The reader that forwards to the next element</param>
        /// <returns>The string contained in the next element</returns>
        protected string ReadNext(XmlTextReader theReader)
        {
            // An empty element has no text node, and reading past it would step into the next
            // element.
            if (theReader.IsEmptyElement)
                return "";

            // Returns "" when the element holds something other than plain text, such as a comment
            // or a child element.
            if (theReader.Read() && theReader.NodeType == XmlNodeType.Text)
            {
                return theReader.Value;
            }
            return "";
        }

        /// <summary>
        /// Reads the XML attributes "final" and "dataHasBeenreduced" used in the Admission element.
        /// </summary>
        /// <param name="theReader">The Reader that is placed on the node that contains the attributes</param>
        /// <param name="final">True if the attribute is missing or "Yes", false for any other value</param>
        /// <param name="dataReduction">True if the data in the admission is already reduced</param>
        protected void CheckFinalAndDataReduced(XmlTextReader theReader, out Boolean final, out PatientAdmission.DataReductionState dataReduction)
        {
            // A missing "final" attribute counts as final, and the reduction state stays unknown.
            final = true;
            dataReduction = PatientAdmission.DataReductionState.drsUnknown;

            int maxAttributeCount = 2;  // number of possible attributes (final / dataHasBeenReduced)  
            if (theReader.MoveToFirstAttribute())
            {

                do
                {
                    // if-block could be expanded to use a switch-statement
                    if (theReader.Name == XML_TAG_Admission_Final)
                    {
                        // Any value other than "Yes" means not final.
                        final = theReader.Value == ADMISSION_FINAL_CODE_Yes;
                        maxAttributeCount -= 1;
                    }
                    else if (theReader.Name == XML_TAG_Admission_DataHasBeenReduced)
                    {
                        switch (theReader.Value)
                        {
                            // Values other than Yes and No leave the state unknown but still count
                            // as seen.
                            case ADMISSION_DATA_HAS_BEEN_REDUCED_CODE_Yes: dataReduction = PatientAdmission.DataReductionState.drsMDDataHasBeenReduced; break;
                            case ADMISSION_DATA_HAS_BEEN_REDUCED_CODE_No: dataReduction = PatientAdmission.DataReductionState.drsMDDataHasNOTBeenReduced; break;
                        }
                        maxAttributeCount -= 1;
                    }
                    // Stops once both attributes are handled; the reader stays on an attribute
                    // node.
                    if (maxAttributeCount == 0)
                        break;  // stop because final and dataHasBeenReduced have both been processed  
                }
                while (theReader.MoveToNextAttribute());
            }
        }

        /// <summary>
        /// Scans a set of XML data for a complete patient admission record, will read all child info from Patient node.
        /// </summary>
        /// <param name="theReader">The source reader that is correctly positioned to read attributes and elements related to the admission</param>
        /// <param name="thePatientAdmission">The lazy-loaded PatientAdmbission instance. PatientAdmission.PatientID will be set from the XML</param>
        /// <param name="thePatient">Patient class instance  OR null if none found. If one or more measurements found in the file, this shoult be 'null' </param>
        /// <returns>True if a complete admission is found and process, false if not</returns>
        protected bool DoScanForAdmissionData(XmlTextReader theReader, out PatientAdmission thePatientAdmission, out Patient thePatient)
        {
            thePatientAdmission = null;
            thePatient = null;
            try
            {
                // Whitespace nodes are skipped, so ReadNext finds the text node straight after the
                // start tag.
                theReader.WhitespaceHandling = WhitespaceHandling.None;
                theReader.MoveToContent();
                Boolean final = false;
                while (theReader.Read())
                {
                    if (theReader.NodeType == XmlNodeType.Element)
                    {
                        switch (theReader.Name)
                        {
                            case XML_TAG_Admission:
                                thePatientAdmission = new PatientAdmission();
                                PatientAdmission.DataReductionState dataReduction;
                                CheckFinalAndDataReduced(theReader, out final, out dataReduction);
                                // A final admission with no end date stored gets the current time;
                                // an AdmissionEndDate element read later replaces it.
                                if (final)
                                {
                                    thePatientAdmission.AdmissionEndDate = DateTime.Now;
                                }
                                thePatientAdmission.DataReduction = dataReduction;
                                break;
                            case XML_TAG_UniqueID:
                                // These cases assume the Admission element came first. Otherwise
                                // thePatientAdmission is null and a NullReferenceException is
                                // thrown, which ScanForAdmissionData turns into false.
                                thePatientAdmission.UniqueID = XmlConvert.ToGuid(this.ReadNext(theReader));
                                break;
                            case XML_TAG_Machine:
                                thePatientAdmission.CreatedByMachine = this.ReadNext(theReader);
                                break;
                            case XML_TAG_AdmissionDate:
                                // The date must match the format exactly, otherwise a
                                // FormatException is thrown.
                                thePatientAdmission.AdmissionDate = XmlConvert.ToDateTime(this.ReadNext(theReader), XMLCONVERT_TOSTRING_DATE_FORMAT);
                                break;
                            case XML_TAG_AdmissionEndDate:
                                thePatientAdmission.AdmissionEndDate = XmlConvert.ToDateTime(this.ReadNext(theReader), XMLCONVERT_TOSTRING_DATE_FORMAT);
                                break;
                            case XML_TAG_AdmissionNote:
                                thePatientAdmission.Note = this.ReadNext(theReader);
                                break;
                            case XML_TAG_Patient:
                                thePatient = new Patient();
                                // The patient gets the final flag of the admission read before it.
                                thePatient.Final = final;
                                break;
                            case XML_TAG_PatientID:
                                // Throws if PatientID comes before the Patient element.
                                thePatient.PatientID = this.ReadNext(theReader);
                                thePatientAdmission.PatientID = thePatient.PatientID;
                                break;
                            case XML_TAG_FirstName:
                                thePatient.FirstName = this.ReadNext(theReader);
                                break;
                            case XML_TAG_LastName:
                                thePatient.LastName = this.ReadNext(theReader);
                                break;
                            // Any measurement tag ends the scan, so only admissions without
                            // measurements are read in full.
                            case XML_TAG_Recording:
                            case XML_TAG_TimeStamp:
                            case XML_TAG_AttemptNo:
                            case XML_TAG_Concentration:
                            case XML_TAG_CatheterLocation:
                            case XML_TAG_AnalyteCode:
                            case XML_TAG_Measurement:
                            case XML_TAG_Start:
                            case XML_TAG_Hidden:
                            case XML_TAG_VialID:
                            case XML_TAG_Status:
                                // cancel scan because measurements follow --> current admission is not an empty admission 
                                return (thePatientAdmission != null);     // return empty admission if a precedent admission was found     
                        }
                    }
                    // recognize and break out of: Admission element is fully processed (no measurements found)
                    else if (theReader.NodeType == XmlNodeType.EndElement)
                    {
                        if (theReader.Name.Equals(XML_TAG_Admission))
                            return (thePatientAdmission != null);    // empty admission found
                    }
                }
            }
            finally
            {
                // Closing the reader also closes the stream it reads from.
                theReader.Close();
            }
            // Reached at the end of the document without an Admission end tag.
            return (thePatientAdmission != null); // no more admissions found   
        }

        /// <summary>
        /// Scans an XML document for admission data and returns one admission with empty measurement list.
        /// </summary>
        /// <param name="fileName">The path and filename of the xml data</param>
        /// <param name="adm">PatientAdmission instance or null</param>
        /// <param name="pat">Patient instance, only valid if adm is not null or an empty string if adm is null</param>
        /// <returns>true if scan is completed (existence of valid admission unknown). false if as soon as the first non-valid admission/measurement is found</returns>
        public bool ScanForAdmissionData(String fileName, out PatientAdmission adm, out Patient pat)
        {
            adm = null;         // init out params; if null: no valid data found in this file
            pat = null;         // init out params
            try
            {
                // Takes the in-process lock before opening the file and releases it in the finally
                // block, even when parsing throws.
                RequestLockOnFile(fileName); // lock file before opening it
                try
                {
                    using (FileStream filestream = File.OpenRead(fileName))
                    {
                        XmlTextReader theReader = new XmlTextReader(filestream);
                        // No resolver is set, so external entities and DTDs are not fetched.
                        theReader.XmlResolver = null;
                        return DoScanForAdmissionData(theReader, out adm, out pat);
                    }
                }
                finally
                {
                    ReleaseLockOnFile(fileName);   // release file lock 
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The final argument is not used; this always sets the first "No" to "Yes". Returns true
        /// even when no marker was found.
        /// </summary>
        internal bool SetAdmissionsFinal(String fileName, bool final)
        {
            try
            {
                RequestLockOnFile(fileName); // lock file before opening it
                try
                {
                    using (FileStream iscusfilestream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                    using (FileStream iscusfilestreamTmp = new FileStream(fileName + ".tmp", FileMode.Create, FileAccess.Write))
                    {
                        Boolean foundMarker = false;
                        string line = "";
                        using (System.IO.StreamReader sreader = new System.IO.StreamReader(iscusfilestream))
                        {
                            using (System.IO.StreamWriter rennodexStreamWriter = new System.IO.StreamWriter(iscusfilestreamTmp))
                            {
                                while (!sreader.EndOfStream)
                                {
                                    line = sreader.ReadLine();
                                    // Works on the raw text, so only the exact spelling with
                                    // double quotes on a single line is found. Only the first
                                    // occurrence is changed.
                                    if (!foundMarker && line.IndexOf(final ? "Admission final=\"No\"" : "Admission final=\"Yes\"") > -1)
                                    {
                                        line = final ? line.Replace("Admission final=\"No\"", "Admission final=\"Yes\"") : line.Replace("Admission final=\"Yes\"", "Admission final=\"No\"");
                                        foundMarker = true;
                                    }
                                    // WriteLine uses the platform newline, so line endings in the
                                    // copy may differ from the source.
                                    rennodexStreamWriter.WriteLine(line);
                                }
                            }
                        }
                    }
                    // replace the file
                    try
                    {
                        // If the move fails after the delete, the data exists only in the .tmp file.
                        File.Delete(fileName);
                        File.Move(fileName + ".tmp", fileName);
                    }
                    catch
                    {
                        return false;
                    }
                }
                finally
                {
                    // The lock is released only after the file is replaced.
                    ReleaseLockOnFile(fileName);  // release file lock
                }
            }
            catch
            {
                return false;
            }
            return true;
        }
    }
}
