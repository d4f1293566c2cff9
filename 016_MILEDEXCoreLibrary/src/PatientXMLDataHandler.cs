namespace MILEDEX.CoreLibrary
{
   using System;
   using System.Collections;
   using System.IO;
   using System.Threading;
   using System.Xml;

   using MILEDEX.Data;

   /// <summary>
   /// Base class for Patient XML File Management (Loader and Saver)
   /// </summary>
   internal abstract class PatientXMLDataHandler : RennodexXML
   {
      /// <summary>
      /// The prefix of a removable media back-up folder.
      /// </summary>
      public static string RemovableMediaRoot
      {
         get { return _removableMediaRoot; }
         set { _removableMediaRoot = value; }
      }

      /// <summary>
      /// Lock a file without blocking to prevent other %RENNODEX processes from accessing the file.
      /// </summary>
      /// <param name="fileName">Name of file (full path)</param>
      /// <returns>true if lock was successful. false if file was already locked.</returns>
      public static bool RequestLockOnFileNonBlocking(string fileName)
      {
         // The list is shared by all instances and threads in this process, so every access goes
         // through this monitor; it does not stop other processes from opening the file.
         lock (_lockedFiles)
         {
            // Check if file has already been locked...
            if (_lockedFiles.Contains(fileName))
            {
               return false;
            }
            // Names are compared as exact strings, so two spellings of one path get separate
            // locks.
            _lockedFiles.Add(fileName);
            return true;
         }
      }

      /// <summary>
      /// Lock a file to prevent other %RENNODEX processes from accessing the file.
      /// </summary>
      /// <param name="fileName">Name of file (full path)</param>
      public static void RequestLockOnFile(string fileName)
      {
         // Polls once per second with no time-out; a file that is never released blocks this
         // thread for ever.
         while (true)
         {
            lock (_lockedFiles)
            {
               // Check if file has already been locked...
               if (!(_lockedFiles.Contains(fileName)))
               {
                  _lockedFiles.Add(fileName);
                  break;
               }
            }
            // The lock is released before sleeping so other threads can release or take files
            // meanwhile.
            Thread.Sleep(1000);
            // The locked file could in principle be locked again by another process before this process
            // gets the lock. However, this cannot happen for patient data files because these files are
            // locked early to block other processes from accessing a file until its name has been added
            // to the list of patients in recent use.
         }
      }

      /// <summary>
      /// Release the lock on a file.
      /// <br>This is used by other %RENNODEX processes to allow them to access the file.</br>
      /// </summary>
      /// <param name="fileName">Name of file (full path)</param>
      public static void ReleaseLockOnFile(string fileName)
      {
         // Removing a name that is not locked does nothing.
         lock (_lockedFiles)
         {
            // Release the file...
            _lockedFiles.Remove(fileName);
         }
      }

      /// <summary>
      /// Read the next node
      /// </summary>
      /// <param name="theReader">Xml Text Reader</param>
      /// <returns>Next node</returns>
      protected string ReadNext(XmlTextReader theReader)
      {
         // An empty element such as <Note/> has no text node, so reading on would consume the next
         // sibling element instead.
         if (theReader.IsEmptyElement)
         {
            return "";
         }
         if (theReader.Read())
         {
            // Only a direct text child is returned; a comment or child element in front of the
            // text gives an empty string, which XmlConvert then rejects for GUID and date fields.
            if (theReader.NodeType == XmlNodeType.Text)
            {
               // Return the text...
               return theReader.Value;
            }
         }
         // EndElement or something unexpected...
         return "";
      }

      /// <summary>
      /// Check if the admission is final.
      /// Evaluates to the comparison of the "AdmissionFinal" attribute with the final code
      /// when that attribute comes first. Otherwise (e.g. if the attribute is missing) it evaluates to true.
      /// </summary>
      /// <param name="theReader">Xml Text Reader</param>
      /// <returns>true if the admission is to be considered as final.</returns>
      protected bool IsAdmissionFinal(XmlTextReader theReader)
      {
         // MoveToFirstAttribute leaves the reader on the attribute, which ReadNext and Read still
         // handle because Read moves on from an attribute to the next node.
         if (theReader.MoveToFirstAttribute() &&
            theReader.Name == XML_TAG_Admission_Final)
         {
            // Only the exact final code counts as not open; any other value leaves the admission
            // open.
            return theReader.Value == ADMISSION_FINAL_CODE_Yes;
         }
         return true;
      }

      /// <summary>
      /// Scan for Admission data in a file.
      /// <br>Grab the %PatientAdmission and %Patient data.</br>
      /// <br>We are assuming that the file is a Patient/Device/Result data file.</br>
      /// <br>We wish to get the PatientAdmission and Patient information...</br>
      /// </summary>
      /// <param name="theReader">Xml Text reader at the correct start position.</param>
      /// <param name="thePatientAdmission">Admission data, or null when none are found.</param>
      /// <param name="thePatient">Patient object data, or null when none are found.</param>
      /// <returns>true if the PatientAdmission is already closed,
      /// otherwise false. Note: When the PatientAdmission is missing, the return value is false.</returns>
      protected bool DoScanForAdmissionData(
         XmlTextReader theReader,
         out PatientAdmission thePatientAdmission,
         out Patient thePatient)
      {
         // Our tag set which we're going to do a switch on...
         Hashtable tagHash = new Hashtable(36, 0.5F);
         tagHash.Add(XML_TAG_Admission, 0x0001);
         tagHash.Add(XML_TAG_UniqueID, 0x0002);
         tagHash.Add(XML_TAG_Machine, 0x0003);
         tagHash.Add(XML_TAG_AdmissionDate, 0x0004);
         tagHash.Add(XML_TAG_AdmissionEndDate, 0x0005);
         tagHash.Add(XML_TAG_AdmissionNote, 0x0006);
         tagHash.Add(XML_TAG_Patient, 0x0007);
         tagHash.Add(XML_TAG_PatientID, 0x0008);
         tagHash.Add(XML_TAG_FirstName, 0x0009);
         tagHash.Add(XML_TAG_LastName, 0x000A);
         tagHash.Add(XML_TAG_Recording, 0x000B);
         tagHash.Add(XML_TAG_CatheterLocation, 0x000C);
         tagHash.Add(XML_TAG_AnalyteCode, 0x000D);
         tagHash.Add(XML_TAG_Start, 0x000E);
         tagHash.Add(XML_TAG_Measurement, 0x000F);
         tagHash.Add(XML_TAG_TimeStamp, 0x0010);
         tagHash.Add(XML_TAG_Concentration, 0x0011);
         tagHash.Add(XML_TAG_Status, 0x0012);

         thePatientAdmission = null;
         thePatient = null;

         try
         {
            // Significant whitespace is kept, but text nodes that are whitespace only are then not
            // of type Text and ReadNext returns an empty string for them.
            theReader.WhitespaceHandling = WhitespaceHandling.Significant;
            theReader.MoveToContent();
            // We are at the content nodeType.
            // Loop until we find an element instance of either Admission or Patient

            while (theReader.Read())
            {
               if (theReader.NodeType == XmlNodeType.Element)
               {
                  string currentName = theReader.Name;
                  object currentTag = currentName;
                  // Element names not in the table give a null lookup and are skipped.
                  if (currentName != null
                     && (currentTag = tagHash[currentTag]) != null)
                  {
                     switch ((int)currentTag)
                     {
                        // Seeing an Admission element resets the admission object; an admission in
                        // the file replaces any earlier one rather than merging with it.
                        case 0x0001:
                           thePatientAdmission = new PatientAdmission();
                           // When the final attribute is missing or not first, the admission
                           // counts as final and gets an end date of now, which a later
                           // AdmissionEndDate element overwrites.
                           if (IsAdmissionFinal(theReader))
                           {
                              thePatientAdmission.AdmissionEndDate = DateTime.Now;
                           }
                           break;
                        // These cases assume the Admission element came first; a UniqueID before
                        // it dereferences a null admission, and the exception leaves this method
                        // and is caught by ScanForAdmissionData.
                        case 0x0002:
                           thePatientAdmission.UniqueID = XmlConvert.ToGuid(ReadNext(theReader));
                           break;
                        case 0x0003:
                           thePatientAdmission.CreatedByMachine = ReadNext(theReader);
                           break;
                        case 0x0004:
                           thePatientAdmission.AdmissionDate = XmlConvert.ToDateTime(
                              ReadNext(theReader), XMLCONVERT_TOSTRING_DATE_FORMAT);
                           break;
                        case 0x0005:
                           thePatientAdmission.AdmissionEndDate = XmlConvert.ToDateTime(
                              ReadNext(theReader), XMLCONVERT_TOSTRING_DATE_FORMAT);
                           break;
                        case 0x0006:
                           thePatientAdmission.Note = ReadNext(theReader);
                           break;
                        case 0x0007:
                           thePatient = new Patient();
                           break;
                        // Patient fields assume the Patient element came first; otherwise the null
                        // patient throws.
                        case 0x0008:
                           thePatient.PatientID = ReadNext(theReader);
                           break;
                        case 0x0009:
                           thePatient.FirstName = ReadNext(theReader);
                           break;
                        case 0x000A:
                           thePatient.LastName = ReadNext(theReader);
                           break;
                        case 0x000B:
                        case 0x000C:
                        case 0x000D:
                        case 0x000E:
                        case 0x000F:
                        // Recording, catheter and measurement elements follow the admission and
                        // patient details, so reaching any of them ends the scan; the reader is
                        // still closed by the finally block.
                        case 0x0010:
                        case 0x0011:
                        case 0x0012:
                           // There is no point in trying to get anything after the Patient
                           // Tag so return here...
                           return thePatientAdmission != null
                              && thePatientAdmission.Closed;
                     }
                  }
               }
               else if (theReader.NodeType == XmlNodeType.EndElement)
               {
                  // Leaving the Admission element without seeing a recording also ends the scan.
                  if (theReader.Name.Equals(XML_TAG_Admission))
                  {
                     // There is no point in trying to get anything after the Admission EndElement
                     // Tag so return here...
                     return thePatientAdmission != null
                        && thePatientAdmission.Closed;
                  }
               }
            }
         }
         finally
         {
            theReader.Close();
         }
         // We have manged to parse an entire Device/Result xml file without
         // encountering a Patient tag. This means that we may not have a valid
         // PatientAdmission tag...
         return thePatientAdmission != null
            && thePatientAdmission.Closed;
      }

      /// <summary>
      /// Scan an Admission data file for admission related data.
      /// <br>Do not throw any exception.</br>
      /// </summary>
      /// <param name="fileName">Name of disk file.</param>
      /// <param name="adm">Admission that was read.</param>
      /// <param name="pat">Patient that was read.</param>
      /// <returns>true if the admission is closed; false otherwise or on failure.</returns>
      public bool ScanForAdmissionData(string fileName, out PatientAdmission adm, out Patient pat)
      {
         adm = null;
         pat = null;
         try
         {
            // The lock is taken before the file is opened and released only after the stream is
            // closed, so no other thread in this process reads the file in between.
            RequestLockOnFile(fileName);
            try
            {
               FileStream fileStream = File.OpenRead(fileName);
               try
               {
                  // Create a text reader...
                  XmlTextReader textReader = new XmlTextReader(fileStream);
                  // No resolver, so DTDs and external entities named in the file are not fetched.
                  textReader.XmlResolver = null;
                  return DoScanForAdmissionData(textReader, out adm, out pat);
               }
               finally
               {
                  // The stream is closed here as well as through the reader, so it is released
                  // even if the reader was never created.
                  fileStream.Close();
               }
            }
            finally
            {
               ReleaseLockOnFile(fileName);
            }
         }
         catch
         {
            return false;
         }
      }

      /// <summary>
      /// Backslash path prefix shared by all handlers and changeable at run time through
      /// RemovableMediaRoot.
      /// </summary>
      protected static string _removableMediaRoot = "\\SDMEM\\";

      private static ArrayList _lockedFiles = new ArrayList();
   }
}
