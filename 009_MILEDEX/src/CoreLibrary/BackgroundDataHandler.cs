/*
 * Writes each patient admission's recordings and measurements as an XML document to the removable
 * medium's Data folder, on thread-pool workers. EncodePatient wraps its inputs in an XmlCodec,
 * adds it to activeThreads and queues its Run. Run takes the caller's mutex, builds each document
 * in memory, can hand it to a callback, and writes it under a per-patient folder chosen by
 * GetFileName. When Run ends, the codec calls XmlCodecThreadEnded, which removes it from
 * activeThreads so that a synchronous EncodePatient can stop waiting. File writing in Run and
 * DoCleanup lock on the same singleton object, so they do not interleave.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using MILEDEX.CannulaStop;
using MILEDEX.Common;
using MILEDEX.Data;
using MILEDEX.SeriesBase;
using MILEDEX.ViewLibrary;

namespace MILEDEX.CoreLibrary {
   /// <summary>
   /// Handles saving ongoing data asynchronously (efficiently utilizing multiple cores) from the MicroDialysis machine to the SD-card.  See PatientDataHandler for
   /// a search-class handling administration of removable media and locking of the media while using it.
   /// </summary>
   class BackgroundDataHandler : PatientXMLDataHandler {
      /// <summary>
      /// Subfolder added under a patient's folder when DataStructureHidden is set; GetFileName and
      /// CheckXMLHiddenDirectory both append it, so the two must agree.
      /// </summary>
      public const string XML_HIDDEN_SUBSTORE = "XML-files";
      /// <summary>Location (temporarily) for the patients XML-files produced by this task.</summary>
      private const string PATIENT_DATA_FILE_PATH_TEMP = @"C:\MDIA\MCU\Data";

      /// <summary>Onto this path, with the SD-card mounted, an addendum results in the final storage location.</summary>
      private const string PATIENT_DATA_FILE_PATH_FINAL_ADDENDUM = @"Data";
      /// <summary>
      /// Cleanup deletes every file with this extension in the temporary folder, whatever its age.
      /// </summary>
      private const string TEMP_FILE_EXT = ".tmp";
      /// <summary>
      /// In the temporary folder these files are deleted by Cleanup only when created before the
      /// given limit; final names on the medium also use this extension.
      /// </summary>
      private const string FINAL_FILE_EXT = ".xml";
      /// <summary>
      /// Used when a patient ID is empty or consists only of characters that
      /// RemoveInvalidFileNameChars strips.
      /// </summary>
      private const string INVALID_OR_MISSING_PATIENT_ID_FOLDER_NAME = "Other";

      /// <summary>
      /// A unique instance of the class is returned by calling GetUniqueInstance()  so that only a single instance can exist.
      /// </summary>
      private static BackgroundDataHandler uniqueInstance;

      /// <summary>
      /// Example: with temporary false, includePath and includePatientDir true, root "X:\", patient
      /// "P&lt;1" and DataStructureHidden set, the folder becomes X:\Data, then X:\Data\P1, then
      /// X:\Data\P1\XML-files, giving X:\Data\P1\XML-files\&lt;guid&gt;.xml.
      /// </summary>
      private static string GetFileName(Guid theGuid, string patientID, bool includePath, bool temporary, bool includePatientDir) {
         // Without a path, only the GUID and extension are formatted, so the folder computed below
         // does not reach the result.
         string nameFormat = includePath ? "{0}\\{1}{2}" : "{1}{2}";
         string choosenTempFinalPath;
         if (temporary) {
            choosenTempFinalPath = PATIENT_DATA_FILE_PATH_TEMP;
         } else {
            choosenTempFinalPath = Path.Combine(_removableMediaRoot, PATIENT_DATA_FILE_PATH_FINAL_ADDENDUM);
         }
         if (includePatientDir) {
            choosenTempFinalPath = Path.Combine(choosenTempFinalPath, GetPatientIDFolder(patientID));
            // The hidden subfolder is never added for temporary names or for the two excluded
            // roots: the fixed local path literal and USB_STORE.
            if (!_removableMediaRoot.Equals("C:\\PELNOVIK\\SDMEMORY\\") && !_removableMediaRoot.Equals(MILEDEX.Common.CommonConstants.USB_STORE) && !temporary) {
               if (DataStructureHidden) {
                  choosenTempFinalPath = Path.Combine(choosenTempFinalPath, XML_HIDDEN_SUBSTORE);
               }
            }
         }
         // Guid.ToString() gives the hyphenated 36-character form.
         return String.Format(nameFormat, choosenTempFinalPath, theGuid.ToString(), temporary ? TEMP_FILE_EXT : FINAL_FILE_EXT);
      }
      /// <summary>
      /// Returns only "&lt;guid&gt;.xml"; the path and patient arguments cannot affect the result.
      /// </summary>
      public static string GetFileName(Guid theGuid) {
         return GetFileName(theGuid, "", false, false, false);
      }

      /// <summary>
      /// This method was written since File.Exists() throws an exception if theFileNameWithOptionallyInvalid characters gets any invalid characters, e.g. "<" etc.
      /// A candidate for an XmlExtensionMethod if there is one that can take a string as the single parameter.
      /// </summary>
      /// <param name="theFileNameWithOptionallyInvalidChars">String to make a valid file name</param>
      /// <returns>A file name with invalid characters removed</returns>
      public static string RemoveInvalidFileNameChars(string theFileNameWithOptionallyInvalidChars) {
         int index;
         // Removes one character per pass and then rescans from the start, so "a<b<" needs two
         // passes to give "ab". The check uses the invalid path character set, so path separators
         // such as '\' are kept. A null argument throws from IndexOfAny.
         while ((index = theFileNameWithOptionallyInvalidChars.IndexOfAny(Path.InvalidPathChars)) >= 0) {
            theFileNameWithOptionallyInvalidChars = theFileNameWithOptionallyInvalidChars.Remove(index, 1);
         }
         return theFileNameWithOptionallyInvalidChars;
      }
      public static string GetPatientIDFolder(string patientID) {
         string trimmed = BackgroundDataHandler.RemoveInvalidFileNameChars(patientID);
         // Empty input, or input made only of removed characters, maps to "Other", so a name is
         // never placed directly in Data.
         if (trimmed.Length > 0) {
            return trimmed;
         }
         return INVALID_OR_MISSING_PATIENT_ID_FOLDER_NAME;
      }


      #region Members
      /// <summary>
      /// Codecs that are queued but not finished. XmlCodecThreadEnded removes entries under a lock
      /// on this list, and the synchronous EncodePatient polls the list to detect completion.
      /// </summary>
      private List<XmlCodec> activeThreads = new List<XmlCodec>();
      #endregion
      #region Constructor (private)
      /// <summary>
      /// Since this is a basic singleton class, the constructor is "private".
      /// </summary>
      private BackgroundDataHandler() {
         // Runs once, when the singleton is first created: deletes leftover .tmp files and keeps
         // .xml files, because the limit is MinValue.
         Cleanup();
      }
      #endregion Constructor (private)

      /// <summary>
      /// A unique instance of the class is returned by calling GetUniqueInstance() to prevent more than one instance from being created.
      /// </summary>
      public static BackgroundDataHandler GetUniqueInstance() {
         // There is no support for guarding against two consecutive simulaneous accesses!
         if (uniqueInstance == null) {
            // Created lazily on the first call, so the constructor's Cleanup runs on that caller's
            // thread.
            uniqueInstance = new BackgroundDataHandler();
         }
         return uniqueInstance;
      }

      public static string CheckXMLHiddenDirectory(string aFinalDir, bool addXMLHiddenDir) {
         // One flag controls both adding the hidden subfolder and hiding it.
         return CheckXMLHiddenDirectory(aFinalDir, addXMLHiddenDir, addXMLHiddenDir);
      }
      public static string CheckXMLHiddenDirectory(string aFinalDir, bool addXMLHiddenDir, bool makeHidden) {
         // The subfolder is appended only when DataStructureHidden and addXMLHiddenDir are both
         // true; the non-short-circuit & gives the same result as && here.
         if (DataStructureHidden & addXMLHiddenDir) {
            aFinalDir = Path.Combine(aFinalDir, XML_HIDDEN_SUBSTORE);
         }
         // An existing folder is left untouched, so the Hidden attribute is set only on folders
         // this call creates.
         if (!Directory.Exists(aFinalDir)) {
            try {
               // CreateDirectory also creates missing parents, but only the last folder receives
               // the Hidden attribute below.
               Directory.CreateDirectory(aFinalDir);
               if (DataStructureHidden & makeHidden) {
                  DirectoryInfo folder = new DirectoryInfo(aFinalDir);
                  folder.Attributes = FileAttributes.Hidden | FileAttributes.Directory;
               }
            } catch (Exception x) {
               // Creation errors are shown to the user and swallowed; the path is still returned,
               // so a caller that then writes there can fail.
               MessageBox.Show(string.Format("Error = {0}", x.Message.ToString())
                  , string.Format("Access error on {0}", _removableMediaRoot), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
         }
         return aFinalDir;
      }
      /// <summary>
      /// Dropping unsaved files no matter how old on the removable media (SD-card, possibly CF-card, or USB).
      /// </summary>
      public void Cleanup() {
         // With MinValue, DoCleanup deletes all .tmp files and returns before the .xml pass.
         DoCleanup(DateTime.MinValue);
      }
      /// <summary>
      /// Cleaning up unsaved files older than defined by limit on the removable media (SD-card, possibly CF-card or USB)
      /// </summary>
      public void Cleanup(DateTime limitForOldFile) {
         DoCleanup(limitForOldFile);
      }
      private void DoCleanup(DateTime limitForOldFile) {
         // Locks the singleton, the same object Run locks while writing, so cleanup and writing do
         // not overlap.
         lock (this) {
            if (!Directory.Exists(PATIENT_DATA_FILE_PATH_TEMP)) {
               return; // no need to clean it up then!
            }
            foreach (string filename in Directory.GetFiles(PATIENT_DATA_FILE_PATH_TEMP, "*" + TEMP_FILE_EXT)) {
               // Each delete is bracketed by the base class's per-file lock, which finally
               // releases even if File.Delete throws.
               RequestLockOnFile(filename);
               try {
                  File.Delete(filename);
               } finally {
                  ReleaseLockOnFile(filename);
               }
            }
            // Only a non-MinValue limit reaches the .xml pass; for example, a limit of now minus
            // one day deletes .xml files created more than a day ago.
            if (limitForOldFile == DateTime.MinValue) {
               return; // path to removable storage is unknown or undefined, return...
            }
            foreach (string filename in Directory.GetFiles(PATIENT_DATA_FILE_PATH_TEMP, "*" + FINAL_FILE_EXT)) {
               RequestLockOnFile(filename);
               try {
                  if (File.GetCreationTime(filename) < limitForOldFile) {
                     File.Delete(filename);
                  }
               } finally {
                  ReleaseLockOnFile(filename);
               }
            }
         }
      }

      /// <summary>
      /// A delegate passed to the XmlCodec. At exit, the XmlCodec calls this delegate in the BackgroundDataHandler instance.
      /// </summary>
      /// <param name="sender">XmlCodec object</param>
      private delegate void XmlCoderReadyDelegate(XmlCodec sender);
      /// <summary>
      /// Called on the worker thread from Run's finally block; this removal is the only completion
      /// signal a synchronous EncodePatient sees.
      /// </summary>
      private void XmlCodecThreadEnded(XmlCodec sender) {
         lock (activeThreads) {
            activeThreads.Remove(sender);
         }
      }

      /// <summary>
      /// Queues one codec for all the given admissions, with no document callback. When synchronous
      /// is true, the caller polls every 100 ms until Run's finally block has removed the codec;
      /// the mutex can still be held for a moment after that.
      /// </summary>
      public void EncodePatient(List<PatientAdmission> theAdmissions, MILEDEX.Data.Patient aPatient, List<Recording> theRecordings, List<ConcreteSeries> theConcreteSeries, string machineSerialNo, bool synchronous, System.Threading.Mutex updateSemaphore) {
         XmlCodec codec = new XmlCodec(theAdmissions, aPatient, theRecordings, theConcreteSeries, machineSerialNo, XmlCodecThreadEnded, updateSemaphore, null);
         this.activeThreads.Add(codec);
         ThreadPool.QueueUserWorkItem(new WaitCallback(codec.Run));
         if (synchronous) {
            while (true) {
               System.Threading.Thread.Sleep(100);
               lock (this.activeThreads) {
                  if (!this.activeThreads.Contains(codec)) {
                     break;
                  }
               }
            }
         }
      }
      /// <summary>
      /// Always returns at once. OnSendMDDocument receives an XmlDocument for each admission that
      /// has at least one measurement, before that document is written to the medium.
      /// </summary>
      public void EncodePatient(List<PatientAdmission> theAdmissions, MILEDEX.Data.Patient aPatient, List<Recording> theRecordings, List<ConcreteSeries> theConcreteSeries, string machineSerialNo, System.Threading.Mutex updateSemaphore, SendMDDocumentDelegate OnSendMDDocument) {
         XmlCodec codec = new XmlCodec(theAdmissions, aPatient, theRecordings, theConcreteSeries, machineSerialNo, XmlCodecThreadEnded, updateSemaphore, OnSendMDDocument);
         this.activeThreads.Add(codec);
         ThreadPool.QueueUserWorkItem(new WaitCallback(codec.Run));
      }
      public void DropAdmissionDataFiles(string patientID) {
      }

      /// <summary>
      /// One background job. It keeps the caller's lists by reference, as assigned in the
      /// constructor, and in Run writes one XML file per admission.
      /// </summary>
      class XmlCodec {

         /// <param name="aPatient">aPatient is null when no patient is admitted</param>
         public XmlCodec(List<PatientAdmission> theAdmissions, MILEDEX.Data.Patient aPatient, List<Recording> theRecordings, List<ConcreteSeries> theConcreteSeries, string machineSerialNo, BackgroundDataHandler.XmlCoderReadyDelegate anXmlCoderReadyDelegate, System.Threading.Mutex updateSemaphore, SendMDDocumentDelegate aOnSendMDDocument) {
            this._patientAdmissions = theAdmissions;
            this._patient = aPatient;
            this._recordings = theRecordings;
            this._concreteSeries = theConcreteSeries;
            this._serialNo = machineSerialNo;
            this._xmlCoderReady = anXmlCoderReadyDelegate;
            this._updateSemaphore = updateSemaphore;
            this.OnSendMDDocument = aOnSendMDDocument;
         }
         /// <summary>
         /// Invoked once when Run ends, whether it succeeded or not.
         /// </summary>
         BackgroundDataHandler.XmlCoderReadyDelegate _xmlCoderReady;
         /// <summary>
         /// Supplied by the caller and held for the whole of Run, so codecs given the same mutex
         /// run one after another.
         /// </summary>
         System.Threading.Mutex _updateSemaphore;
         SendMDDocumentDelegate OnSendMDDocument;

         // Done because of inconsistancies in the datamodel ....
         private ConcreteSeries GetSeries(string patientId, Recording rec) {
            // Linear scan that returns the first series matching all three fields, or null; a
            // series with the same analyte but another catheter location does not match.
            foreach (ConcreteSeries aSeries in _concreteSeries) {
               if (aSeries.AnalyteCode.Equals(rec.AnalyteCode) && aSeries.CatheterLocation.Equals(rec.CatheterLocation) && aSeries.thePatientIdentifier.Equals(patientId)) {
                  return aSeries;
               }
            }
            return null;
         }

         /// <summary>
         /// Save a Xml data-file destined for onto SD-card. This method should only be execuded from within a lock clause!
         /// </summary>
         private bool CreateXmlFile(XmlTextWriter theWriter, PatientAdmission _patientAdmission) {
            // Set only when at least one measurement point is written; Run writes no file and
            // calls no callback otherwise.
            bool hasSeries = false;
            theWriter.Formatting = Formatting.Indented;
            try {
               theWriter.WriteStartDocument();
               theWriter.WriteStartElement("Rennodex", "http://www.vendor.example/XMLSchema/2012/PatientData.xsd");
               theWriter.WriteAttributeString("version", "1.0");
               theWriter.WriteStartElement("Admission");

               theWriter.WriteAttributeString("final", _patientAdmission.Closed ? "Yes" : "No");

               // The attribute is written only for the two listed reduction states; any other
               // state omits it.
               switch (_patientAdmission.DataReduction) {
                  case PatientAdmission.DataReductionState.drsMDDataHasNOTBeenReduced:
                     theWriter.WriteAttributeString("dataHasBeenReduced", "No");
                     break;
                  case PatientAdmission.DataReductionState.drsMDDataHasBeenReduced:
                     theWriter.WriteAttributeString("dataHasBeenReduced", "Yes");
                     break;
               }
               theWriter.WriteElementString("UniqueID", XmlConvert.ToString(_patientAdmission.UniqueID));
               string machine;
               // Falls back to the serial number passed to EncodePatient when the admission
               // records no creating machine.
               if ((_patientAdmission.CreatedByMachine != null) && (_patientAdmission.CreatedByMachine.Length > 0)) {
                  machine = _patientAdmission.CreatedByMachine;
               } else {
                  machine = _serialNo;
               }
               theWriter.WriteElementString("Machine", machine);
               theWriter.WriteElementString("AdmissionDate", XmlConvert.ToString(_patientAdmission.AdmissionDate, "yyyy-MM-ddTHH:mm:ss"));
               // Written only for closed admissions, matching final="Yes".
               if (_patientAdmission.Closed) {
                  theWriter.WriteElementString("AdmissionEndDate", XmlConvert.ToString(_patientAdmission.AdmissionEndDate, "yyyy-MM-ddTHH:mm:ss"));
               }
               theWriter.WriteElementString("AdmissionNote", _patientAdmission.Note);
               // The Patient element is omitted when no patient is admitted.
               if (_patient != null) {
                  theWriter.WriteStartElement("Patient");
                  theWriter.WriteElementString("PatientID", _patient.PatientID);
                  theWriter.WriteElementString("FirstName", _patient.FirstName);
                  theWriter.WriteElementString("LastName", _patient.LastName);
                  theWriter.WriteEndElement(); // endPatient
               }
               foreach (Recording recording in _recordings) {
                  // Putting the XML-record on referances instead of GUID removes the need for an upper class for nicely defined references. Using GUID gives formal reference to exactly defined records.
                  if (recording.AdmissionCodeDB.Equals(_patientAdmission.IdentityDB)) {
                     // When no patient is admitted, the admission's own patient ID is used.
                     ConcreteSeries theSeries = GetSeries(_patient != null ? _patient.PatientID : _patientAdmission.PatientID, recording);
                     // The Recording element opens whenever its series has any points, even if
                     // none belong to this recording, so an empty Recording element can be
                     // written.
                     if ((theSeries != null) && (theSeries.theXYPoints.Count > 0)) {
                        theWriter.WriteStartElement("Recording");
                        theWriter.WriteAttributeString("Unit", theSeries.DisplayUnit);
                        theWriter.WriteElementString("CatheterLocation", recording.CatheterLocation);
                        theWriter.WriteElementString("AnalyteCode", recording.AnalyteCode);
                        theWriter.WriteElementString("Start", XmlConvert.ToString(recording.StartTime, "yyyy-MM-ddTHH:mm:ss"));
                        foreach (XYPointMD point in theSeries.theXYPoints) {
                           // A series can hold points for several recordings; only points with
                           // this recording's identity are written.
                           if (point.RecordingIdentityDB == recording.IdentityDB) {
                              // This needs special care if (a) no measurements or (b) all measurements are hidden
                              hasSeries = true;
                              theWriter.WriteStartElement("Measurement");
                              theWriter.WriteElementString("TimeStamp", XmlConvert.ToString(point.Time, "yyyy-MM-ddTHH:mm:ss"));
                              theWriter.WriteElementString("Concentration", XmlConvert.ToString(point.Concentration));
                              theWriter.WriteElementString("AttemptNo", XmlConvert.ToString(point.AttemptNo));
                              theWriter.WriteElementString("Hidden", XmlConvert.ToString(point.Hidden));
                              if (point.VialID != null && point.VialID.Length > 0) {
                                 theWriter.WriteElementString("VialID", point.VialID);
                              }
                              SampleStatusCode statusCode = point.SampleStatus;
                              // measurement_OK, above_measuring_max and any value not listed write
                              // no Status element.
                              switch (statusCode) {
                                 case SampleStatusCode.undefined:
                                    theWriter.WriteElementString("Status", "undefined");
                                    break;
                                 case SampleStatusCode.measurement_OK:
                                    break;
                                 case SampleStatusCode.under_detection_limit:
                                    theWriter.WriteElementString("Status", "under detection limit");
                                    break;
                                 case SampleStatusCode.above_linearity_limit:
                                    theWriter.WriteElementString("Status", "above linearity interval");
                                    break;
                                 case SampleStatusCode.measurement_failed:
                                    theWriter.WriteElementString("Status", "failed");
                                    break;
                                 case SampleStatusCode.above_measuring_max:
                                    break;
                                 case SampleStatusCode.below_reportable_range:
                                    theWriter.WriteElementString("Status", "below reportable range");
                                    break;
                                 case SampleStatusCode.above_reportable_range:
                                    theWriter.WriteElementString("Status", "above reportable range");
                                    break;
                                 case SampleStatusCode.outside_reportable_range:
                                    theWriter.WriteElementString("Status", "outside reportable range");
                                    break;
                              }
                              theWriter.WriteEndElement(); // endmeasurement
                           }
                        }
                        theWriter.WriteEndElement(); // endrecording
                     }
                  }
               }
               theWriter.WriteEndElement(); // endadmission
               theWriter.WriteEndElement(); // endRennodex
               theWriter.WriteEndDocument();
            } finally {
               // Flushes even if writing throws; the exception still propagates to Run, whose
               // catch ends the whole job.
               theWriter.Flush();
            }
            return hasSeries;
         }

         public void Run(object state) {
            // Blocks until the caller's mutex is free; the finally block releases it on this same
            // thread, as Mutex requires.
            this._updateSemaphore.WaitOne();
            try {
               if (!Directory.Exists(PATIENT_DATA_FILE_PATH_TEMP)) {
                  Directory.CreateDirectory(PATIENT_DATA_FILE_PATH_TEMP);
               }
               // The Data folder is created only when the medium root exists. Without the medium,
               // documents are still built and passed to the callback but not written.
               if (Directory.Exists(_removableMediaRoot)) {
                  string path = Path.Combine(_removableMediaRoot, PATIENT_DATA_FILE_PATH_FINAL_ADDENDUM);
                  if (!Directory.Exists(path)) {
                     Directory.CreateDirectory(path);
                  }
               }

               foreach (PatientAdmission patientAdmission in _patientAdmissions) {
                  // Admissions without a patient ID are skipped entirely, including the callback.
                  if (patientAdmission.PatientID != null && patientAdmission.PatientID.Length > 0) {
                     string destination = GetFileName(patientAdmission.UniqueID, patientAdmission.PatientID, true, false, true);
                     // Holds the singleton lock for the whole build and write of one admission,
                     // which excludes DoCleanup and the writes of other codecs.
                     lock (uniqueInstance) {
                        // A drop request stops this admission and every later one; earlier
                        // admissions are already written.
                        if (this.admissionDroppedFlag == true) {
                           break;
                        }
                        // The document is built in memory first, so the medium is touched only
                        // when there is content to write.
                        using (MemoryStream memStream = new MemoryStream()) {
                           using (XmlTextWriter writer = new XmlTextWriter(memStream, UTF8Encoding.UTF8)) {
                              if (CreateXmlFile(writer, patientAdmission)) {
                                 if (OnSendMDDocument != null) {
                                    XmlDocument xDocument = new XmlDocument();
                                    // The writer leaves the stream at its end, so Load needs it
                                    // rewound to read from the start.
                                    memStream.Position = 0;
                                    xDocument.Load(memStream);
                                    OnSendMDDocument(xDocument);
                                 }
                                 // Re-checked because the medium can be removed while the document
                                 // is being built.
                                 if (Directory.Exists(_removableMediaRoot)) {
                                    RequestLockOnFile(destination);
                                    try {
                                       if (File.Exists(destination)) {
                                          // An existing file is only replaced when its data cannot be reduced.
                                          if (patientAdmission.DataReduction != MILEDEX.Data.PatientAdmission.DataReductionState.drsMDDataHasNOTBeenReduced) {
                                             // Skips to the next admission; the enclosing finally
                                             // and using blocks still release the file lock and
                                             // dispose the streams.
                                             continue;
                                          } else {
                                             // Deleting first matters: File.OpenWrite does not
                                             // truncate, so a shorter document written over an old
                                             // file would leave the old file's tail.
                                             File.Delete(destination);
                                          }
                                       }
                                       if (Directory.Exists(_removableMediaRoot)) {
                                          // Passes false for adding XML-files because GetFileName
                                          // already put that folder into destination; the folder
                                          // is hidden only if it is new and the root is not one of
                                          // the two excluded roots.
                                          CheckXMLHiddenDirectory(Path.GetDirectoryName(destination), false, !_removableMediaRoot.Equals("C:\\PELNOVIK\\SDMEMORY\\") && !_removableMediaRoot.Equals(MILEDEX.Common.CommonConstants.USB_STORE));

                                          using (FileStream fileStream = File.OpenWrite(destination)) {
                                             try {
                                                // WriteTo copies the whole buffer whatever the
                                                // stream's position, so the rewind done for the
                                                // callback does not matter here.
                                                memStream.WriteTo(fileStream);
                                                fileStream.Flush();
                                             } finally {
                                                fileStream.Close();
                                             }
                                          }
                                       }
                                    } finally {
                                       ReleaseLockOnFile(destination);
                                    }
                                 }
                              }
                           }
                        }
                     }
                  }
               }
            } catch {
               // This class handles background storage and mismatch on file-identifier is due to possile user-interaction (multithreading is off-business until multicore is CE)
            } finally {
               // Exceptions from the loop are swallowed by the catch above, leaving the remaining
               // admissions unwritten. This block still signals completion first and then frees
               // the mutex.
               this._xmlCoderReady(this);
               this._updateSemaphore.ReleaseMutex();
            }
         }
         /// <summary>
         /// Sets the flag only if the GUID belongs to one of this codec's admissions. Run checks it
         /// before each admission, so an admission already being written is finished.
         /// </summary>
         public void DropAdmissionDataFile(Guid admission) {
            foreach (PatientAdmission p in _patientAdmissions) {
               if (p.UniqueID.Equals(admission)) {
                  this.admissionDroppedFlag = true;
                  break;
               }
            }
         }
         private List<MILEDEX.Data.PatientAdmission> _patientAdmissions;
         private MILEDEX.Data.Patient _patient;
         private List<MILEDEX.Data.Recording> _recordings;
         private List<MILEDEX.Data.ConcreteSeries> _concreteSeries;
         private string _serialNo;
         /// <summary>
         /// Once set, it is never cleared for the life of this codec.
         /// </summary>
         private bool admissionDroppedFlag = false;
      }
   }
}
