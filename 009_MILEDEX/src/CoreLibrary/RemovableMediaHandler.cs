/*
 * Exports closed patient admissions, with their patient record, recordings and measurements, and a
 * patient's event list to XML files on removable media, and imports such files back into the
 * database. The internal Save methods build the target folder under a checked root, take a file
 * lock and hand an XmlTextWriter to the writer routine. The Read methods take the lock, count the
 * file's lines for a progress total and hand an XmlTextReader to a streaming parser. Each parser
 * walks the nodes once, building Patient, PatientAdmission, Recording and point objects as start
 * tags arrive, and stores each one once enough of its fields are known or when its end tag is
 * reached. Both directions share the tag constants and require the root version attribute "1.0".
 * The database singleton is opened and closed around each whole write or read.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Text;
using System.Reflection;

using MILEDEX.Common;
using MILEDEX.DeviceProxies;
using MILEDEX.Data;
using MILEDEX.Chemistry;
using MILEDEX.SeriesBase;

#nullable enable
namespace MILEDEX.CoreLibrary
{
	/// <summary>
	/// Contains the implementation for moving patientdata to/from removable media
	/// </summary>
	class RemovableMediaHandler : PatientXMLDataHandler
	{
        /// <summary>
        /// Progress callback for the admissions import. It is raised with the current reader line
        /// and the file's line count plus one, at most once per line, about every hundredth of the
        /// file. When it is null, no progress is reported.
        /// </summary>
        internal RemovableMediaProgressDelegate? OnRemovableMediaProgress;

        /// <summary>
        /// Writes the given admissions as one XML document to theWriter and returns true, or false
        /// if any step throws. The writer is flushed and closed in every case, so the caller must
        /// not reuse it. For each admission it writes the attributes, ID, machine, dates, note, the
        /// patient block, then one Recording for each recording that has measurements, with
        /// concentrations converted from the storage unit to the analyte's presentation unit.
        /// </summary>
        protected bool DoSavePatientAdmissionsToRM(PatientAdmission[] patientAdmissions, XmlTextWriter theWriter)
        {

            // The database is opened only after the root element is written and is closed in the
            // inner finally, so a failure while writing the root never leaves it open.
            DBController dbController = DBController.GetUniqueInstance();

            // Indented output puts each element on its own line, so the importer's line count,
            // which it uses as its progress total, grows with the amount of data.
            theWriter.Formatting = Formatting.Indented;

            try
            {
                theWriter.WriteStartDocument();
                // Root element in the format's namespace. Both readers reject the file unless its
                // version attribute is exactly "1.0".
                theWriter.WriteStartElement(XML_TAG_Rennodex, XML_MILEDEX_NAMESPACE_RENNODEX_FLEX);
                theWriter.WriteAttributeString(XML_TAG_VERSION, "1.0");

                dbController.OpenDatabase();
                try
                {
                    foreach (PatientAdmission patientAdmission in patientAdmissions)
                    {
                        theWriter.WriteStartElement(XML_TAG_Admission);

                        // Final mirrors Closed. The importer reads it through
                        // CheckFinalAndDataReduced and skips admissions that do not end up closed.
                        theWriter.WriteAttributeString(XML_TAG_Admission_Final, patientAdmission.Closed ? "Yes" : "No");

                        // Only the two listed reduction states write the DataHasBeenReduced
                        // attribute; any other value leaves it out.
                        switch (patientAdmission.DataReduction)
                        {
                            case PatientAdmission.DataReductionState.drsMDDataHasNOTBeenReduced:
                                theWriter.WriteAttributeString(XML_TAG_Admission_DataHasBeenReduced, "No");
                                break;

                            case PatientAdmission.DataReductionState.drsMDDataHasBeenReduced:
                                theWriter.WriteAttributeString(XML_TAG_Admission_DataHasBeenReduced, "Yes");
                                break;
                        }


                        // UniqueID is the key the importer uses to find admissions it already
                        // holds.
                        theWriter.WriteElementString(XML_TAG_UniqueID, XmlConvert.ToString(patientAdmission.UniqueID));

                        string machineString;
                        // A null or empty CreatedByMachine falls back to this device's serial
                        // number, so every exported admission names a machine.
                        if (patientAdmission.CreatedByMachine != null && patientAdmission.CreatedByMachine.Length > 0)
                        {
                            machineString = patientAdmission.CreatedByMachine;
                        }
                        else
                        {
                            machineString = MILEDEX.DeviceProxies.Machine.GetUniqueInstance().SerialNo;
                        }

                        theWriter.WriteElementString(XML_TAG_Machine, machineString);
                        theWriter.WriteElementString(XML_TAG_AdmissionDate, XmlConvert.ToString(patientAdmission.AdmissionDate, XMLCONVERT_TOSTRING_DATE_FORMAT));

                        // The end date is written only for closed admissions, matching the Final
                        // attribute written above.
                        if (patientAdmission.Closed)
                        {
                            theWriter.WriteElementString(XML_TAG_AdmissionEndDate, XmlConvert.ToString(patientAdmission.AdmissionEndDate, XMLCONVERT_TOSTRING_DATE_FORMAT));
                        }
                        theWriter.WriteElementString(XML_TAG_AdmissionNote, patientAdmission.Note);


                        // If the database returns no patient (null), the admission is written
                        // without a Patient block.
                        Patient? patient = dbController.GetPatient(patientAdmission.PatientID);

                        if (patient != null)
                        {
                            theWriter.WriteStartElement(XML_TAG_Patient);

                            theWriter.WriteElementString(XML_TAG_PatientID, patient.PatientID);
                            theWriter.WriteElementString(XML_TAG_FirstName, patient.FirstName);
                            theWriter.WriteElementString(XML_TAG_LastName, patient.LastName);

                            theWriter.WriteEndElement();
                        }

                        // Recordings with no measurements are skipped, so the file holds no empty
                        // Recording elements.
                        foreach (Recording recording in dbController.GetRecordings(patientAdmission.IdentityDB))
                        {
                            List<XYPointMD> measurements = dbController.GetMDMeasurements(recording.IdentityDB);
                            if (measurements.Count > 0)
                            {
                                // Both unit names come from the analyte's definition. The Unit
                                // attribute written below names the presentation unit, so the
                                // importer knows which unit the concentrations are in.
                                string? storageUnitName = MILEDEX.Chemistry.Analyte.GetAnalyteFromCode(recording.AnalyteCode).StorageUnit.Name;
                                string? presentationUnitName = MILEDEX.Chemistry.Analyte.GetAnalyteFromCode(recording.AnalyteCode).PresentationUnit.Name;

                                // Factor from the storage unit to the presentation unit, computed
                                // once per recording. For example, a factor of 2.5 turns a stored
                                // 4 into 10 in the file.
                                double convertFactor = MILEDEX.Chemistry.Unit.Convert(storageUnitName, presentationUnitName, recording.AnalyteCode);
                                double concentrationToWrite = 1;

                                theWriter.WriteStartElement(XML_TAG_Recording);
                                theWriter.WriteAttributeString(XML_TAG_Unit, presentationUnitName);

                                theWriter.WriteElementString(XML_TAG_CatheterLocation, recording.CatheterLocation);
                                theWriter.WriteElementString(XML_TAG_AnalyteCode, recording.AnalyteCode);
                                theWriter.WriteElementString(XML_TAG_Start, XmlConvert.ToString(recording.StartTime, XMLCONVERT_TOSTRING_DATE_FORMAT));

                                foreach (XYPointMD point in measurements)
                                {
                                    theWriter.WriteStartElement(XML_TAG_Measurement);
                                    theWriter.WriteElementString(XML_TAG_TimeStamp, XmlConvert.ToString(point.Time, XMLCONVERT_TOSTRING_DATE_FORMAT));
                                    concentrationToWrite = point.Concentration * convertFactor;
                                    theWriter.WriteElementString(XML_TAG_Concentration, XmlConvert.ToString(concentrationToWrite));
                                    // AttemptNo and Hidden are written through XmlConvert; the
                                    // importer parses them back with ToUInt32 and ToBoolean.
                                    theWriter.WriteElementString(XML_TAG_AttemptNo, XmlConvert.ToString(point.AttemptNo));
                                    theWriter.WriteElementString(XML_TAG_Hidden, XmlConvert.ToString(point.Hidden));
                                    // VialID is optional. A null or empty ID writes no element,
                                    // and the imported point keeps its default.
                                    if (point.VialID != null && point.VialID.Length > 0)
                                    {
                                        theWriter.WriteElementString(XML_TAG_VialID, point.VialID);
                                    }
                                    // Statuses that write an element use the same string constants
                                    // that the importer's Status switch matches.
                                    switch (point.SampleStatus)
                                    {
                                        case SampleStatusCode.undefined:
                                            theWriter.WriteElementString(XML_TAG_Status, SAMPLE_STATUS_CODE_undefined);
                                            break;

                                        // measurement_OK writes no Status element. The import
                                        // reads a point without one as measurement_OK.
                                        case SampleStatusCode.measurement_OK:
                                            break;

                                        case SampleStatusCode.under_detection_limit:
                                            theWriter.WriteElementString(XML_TAG_Status, SAMPLE_STATUS_CODE_under_detection_limit);
                                            break;

                                        case SampleStatusCode.above_linearity_limit:
                                            theWriter.WriteElementString(XML_TAG_Status, SAMPLE_STATUS_CODE_above_linearity_limit);
                                            break;

                                        case SampleStatusCode.measurement_failed:
                                            theWriter.WriteElementString(XML_TAG_Status, SAMPLE_STATUS_CODE_measurement_failed);
                                            break;

                                        case SampleStatusCode.above_measuring_max:
                                            break;

                                        case SampleStatusCode.below_reportable_range:
                                            theWriter.WriteElementString(XML_TAG_Status, SAMPLE_STATUS_CODE_below_reportable_range);
                                            break;

                                        case SampleStatusCode.above_reportable_range:
                                            theWriter.WriteElementString(XML_TAG_Status, SAMPLE_STATUS_CODE_above_reportable_range);
                                            break;

                                        case SampleStatusCode.outside_reportable_range:
                                            theWriter.WriteElementString(XML_TAG_Status, SAMPLE_STATUS_CODE_outside_reportable_range);
                                            break;

                                    }
                                    theWriter.WriteEndElement();
                                }

                                // Closes the Recording. The importer resets the unit and the
                                // conversion factor at this end tag.
                                theWriter.WriteEndElement();
                            }

                        }

                        theWriter.WriteEndElement();
                    }
                }
                finally
                {
                    // The database is closed here, before the root is ended, so it is released
                    // even when writing a record throws.
                    dbController.CloseDatabase();
                }


                // Ends the root. WriteEndDocument also closes any element that is still open.
                theWriter.WriteEndElement();
                theWriter.WriteEndDocument();

                return true;
            }
            catch (Exception)
            {
                // Any exception while writing, including database errors, becomes false; the
                // caller counts that as a failed attempt.
                return false;
            }
            finally
            {
                // Flush and Close each have their own handler, so a failing flush still reaches
                // Close. Neither error escapes: each is shown to the user in a dialog and does not
                // change the return value.
                try
                {
                    theWriter.Flush();
                }
                catch
                {
                    FormYesNo.InvokeShowDialog("Unable to Flush the Writer");
                }
                finally
                {
                    try
                    {
                        theWriter.Close();
                    }
                    catch
                    {
                        FormYesNo.InvokeShowDialog("Unable to access Removable media");
                    }
                }
            }
        }

        /// <summary>
        /// Streams an admissions file into the database. State lives in the locals below: the
        /// current patient, admission, recording and point, each with a flag that stops it from
        /// being stored twice. The admission is stored at its first Recording start tag and the
        /// recording at its first Measurement start tag, because all their fields have been read by
        /// then. The patient is stored at its end tag and each point at its Measurement end tag.
        /// Admissions that are not closed, or are already in the database, are skipped as a whole.
        /// </summary>
        protected void DoReadPatientAdmissionsFromRM(XmlTextReader theReader, int noOfLines)
        {

            try
            {

                // Whitespace nodes are not returned, so an indented file yields only element, text
                // and end nodes.
                theReader.WhitespaceHandling = WhitespaceHandling.None;
                // With no resolver, external resources such as a DTD are not fetched.
                theReader.XmlResolver = null;



                DBController dbController = DBController.GetUniqueInstance();

                dbController.OpenDatabase();
                try
                {

                    Patient? patient = null;
                    bool patientIsWritten = false;

                    PatientAdmission? admission = null;
                    bool admissionIsWritten = false;

                    Recording? recording = null;
                    // Unit of the current recording, taken from its Unit attribute. It is reset to
                    // DEFAULT_UNIT at every Recording end tag, so a recording without the
                    // attribute does not inherit the previous recording's unit.
                    string unit = DEFAULT_UNIT;
                    // Multiplier from the file's unit to the analyte's storage unit. It is set
                    // when AnalyteCode is read and reset to 1.0 along with the unit.
                    double convertToInternalUnit = 1.0;
                    bool recordingWritten = false;

                    XYPointMD? point = null;
                    bool measurementWritten = false;

                    // True while the rest of an admission is being ignored. Start tags are not
                    // processed, and end tags are ignored until the Admission end tag.
                    bool skipThisAdmission = false;

                    int lineNumber = 0;
                    // Starts at int.MinValue so the first line that qualifies always reports.
                    int progDelLineNo = int.MinValue;
                    // Report interval in lines. For example, 250 lines gives 250 / 100 + 1 = 3.
                    // The +1 keeps the interval at least 1 for short or empty files, so the modulo
                    // below never divides by zero.
                    int updateAfterThisManyLines = (noOfLines / 100) + 1;

                    while (theReader.Read())
                    {
                        // LineNumber is the line of the current node, so several nodes can share
                        // one line.
                        lineNumber = theReader.LineNumber;

                        if ((lineNumber % updateAfterThisManyLines == 0) && (OnRemovableMediaProgress != null) && (progDelLineNo != lineNumber)) 
                        {
                            progDelLineNo = lineNumber;
                            // The total passed is the counted line count plus one.
                            OnRemovableMediaProgress(lineNumber, noOfLines+1);
                        }

                        switch (theReader.NodeType)
                        {
                            case XmlNodeType.Element:
                                if (!skipThisAdmission)
                                {
                                    switch (theReader.Name)
                                    {
                                        case XML_TAG_Admission:
                                            // A new admission starts here; the child elements that
                                            // follow fill in its fields.
                                            admission = new PatientAdmission();
                                            // Reads the Final and DataHasBeenReduced attributes
                                            // that the export writes on the Admission element.
                                            CheckFinalAndDataReduced(theReader, out bool isFinal, out PatientAdmission.DataReductionState dataReduced);
                                            if (isFinal)
                                            {
                                                // A final admission gets a provisional end date of
                                                // now. An AdmissionEndDate element later in the same
                                                // admission overwrites it.
                                                admission.AdmissionEndDate = System.DateTime.Now;
                                            }
                                            admission.DataReduction = dataReduced;

                                            skipThisAdmission = !admission.Closed; // leave out if not closed on rm-card
                                            // The new admission is not in the database yet; it is
                                            // stored at its first Recording.
                                            admissionIsWritten = false;
                                            break;

                                        case XML_TAG_UniqueID:
                                            // The null-forgiving operator assumes UniqueID appears
                                            // inside an Admission, where the export writes it.
                                            admission!.UniqueID = XmlConvert.ToGuid(ReadNext(theReader));
                                            // Start tags are handled only when not skipping, so
                                            // this line can only switch a closed admission to
                                            // skipped.
                                            skipThisAdmission = dbController.GetAdmission(admission.UniqueID) != null; // leave out if exists from before. Don't overwrite result reductions
                                            break;

                                        case XML_TAG_Machine:
                                            admission!.CreatedByMachine = ReadNext(theReader);
                                            break;

                                        case XML_TAG_AdmissionDate:
                                            // Dates must use the same
                                            // XMLCONVERT_TOSTRING_DATE_FORMAT as the export.
                                            // XmlConvert throws on any other format, which ends
                                            // the import.
                                            admission!.AdmissionDate = XmlConvert.ToDateTime(ReadNext(theReader), XMLCONVERT_TOSTRING_DATE_FORMAT);
                                            break;

                                        case XML_TAG_AdmissionEndDate:
                                            admission!.AdmissionEndDate = XmlConvert.ToDateTime(ReadNext(theReader), XMLCONVERT_TOSTRING_DATE_FORMAT);
                                            break;

                                        case XML_TAG_AdmissionNote:
                                            admission!.Note = ReadNext(theReader);
                                            break;

                                        case XML_TAG_Patient:
                                            // The patient is built here and stored at its end tag
                                            // through AddOrUpdatePatient.
                                            patient = new Patient();
                                            patientIsWritten = false;
                                            break;

                                        case XML_TAG_PatientID:
                                            patient!.PatientID = ReadNext(theReader);
                                            // The admission takes its patient link from this
                                            // element.
                                            admission!.PatientID = patient.PatientID;
                                            break;

                                        case XML_TAG_FirstName:
                                            patient!.FirstName = ReadNext(theReader);
                                            break;

                                        case XML_TAG_LastName:
                                            patient!.LastName = ReadNext(theReader);
                                            break;

                                        case XML_TAG_Recording:
                                            // The first Recording of an admission stores the
                                            // admission itself; by then its ID, machine, dates,
                                            // note and patient have been read. An admission with
                                            // no Recording element is therefore never stored,
                                            // though its patient is.
                                            if (!admissionIsWritten)
                                            {
                                                // This device's serial number is passed first and
                                                // the file's CreatedByMachine last. The returned
                                                // identity is what the recordings below are linked
                                                // to.
                                                admission!.IdentityDB = dbController.AddPatientAdmission(MILEDEX.DeviceProxies.Machine.GetUniqueInstance().SerialNo, patient!.PatientID,
                                                                                                          admission.AdmissionDate, admission.UniqueID, admission.CreatedByMachine);

                                                // For a closed admission, the end date is stored in
                                                // a separate update after the insert.
                                                if (admission.Closed)
                                                {
                                                    dbController.UpdateAdmissionEndDate(admission.UniqueID, admission.AdmissionEndDate);
                                                }

                                                admissionIsWritten = true;
                                                // The note is stored against the new database
                                                // identity.
                                                dbController.SetAdmissionNote(admission.IdentityDB, admission.Note);
                                            }

                                            recording = new Recording();
                                            recordingWritten = false;
                                            // Reads the value nodes of the Unit attribute and
                                            // keeps the last one that is not an entity reference.
                                            // If the attribute is missing, MoveToAttribute fails,
                                            // ReadAttributeValue returns false and unit stays
                                            // unchanged.
                                            theReader.MoveToAttribute(XML_TAG_Unit);
                                            while (theReader.ReadAttributeValue())
                                            {
                                                if (theReader.NodeType != XmlNodeType.EntityReference)
                                                {
                                                    unit = theReader.Value;
                                                }
                                            }
                                            break;

                                        case XML_TAG_CatheterLocation:
                                            if (recording != null)
                                            {
                                                recording.CatheterLocation = ReadNext(theReader);
                                            }
                                            break;

                                        case XML_TAG_AnalyteCode:
                                            if (recording != null)
                                            {
                                                recording.AnalyteCode = ReadNext(theReader);
                                                // Factor from the file's unit to the analyte's
                                                // storage unit. It needs the Unit attribute read
                                                // above, and every Concentration that follows in
                                                // this recording is multiplied by it.
                                                Analyte analyte = MILEDEX.Chemistry.Analyte.GetAnalyteFromCode(recording.AnalyteCode);
                                                convertToInternalUnit = Unit.Convert(Unit.GetUnitFromName(unit), analyte.StorageUnit, analyte);
                                            }
                                            break;

                                        case XML_TAG_Start:
                                            if (recording != null)
                                            {
                                                recording.StartTime = XmlConvert.ToDateTime(ReadNext(theReader), XMLCONVERT_TOSTRING_DATE_FORMAT);
                                            }
                                            break;

                                        case XML_TAG_Measurement:
                                            // The first Measurement stores the recording, because
                                            // its catheter location, analyte and start time are
                                            // known by now. A recording with no measurements is
                                            // never stored.
                                            if (!recordingWritten)
                                            {
                                                // Makes sure the recording's catheter location is in
                                                // the database list, comparing case-insensitively
                                                // through ToUpper.
                                                string[] locations = dbController.GetCatheterLocations();
                                                if (locations.Length == 0)
                                                {
                                                    dbController.AddCatheterLocation(recording!.CatheterLocation);
                                                }
                                                else
                                                {
                                                    // The add runs only when the last entry is reached
                                                    // without a match. With LEFT and RIGHT stored,
                                                    // "left" breaks at index 0 and adds nothing, while
                                                    // "back" reaches index 1 and is added.
                                                    for (int aa = 0; aa < locations.Length; aa++)
                                                    {
                                                        if (locations[aa].ToUpper().Equals(recording!.CatheterLocation.ToUpper()))
                                                        {
                                                            break;
                                                        }
                                                        if (aa == locations.Length - 1)
                                                        {
                                                            dbController.AddCatheterLocation(recording!.CatheterLocation);
                                                        }
                                                    }
                                                }

                                                // Each measurement below is stored against this new
                                                // recording identity.
                                                recording!.IdentityDB = dbController.AddRecording(admission!.IdentityDB, recording.AnalyteCode, recording.CatheterLocation, recording.StartTime);
                                                recordingWritten = true;
                                            }
                                            // The status defaults before the children are read;
                                            // only a Status element with a known code changes it.
                                            point = new XYPointMD { SampleStatus = SampleStatusCode.measurement_OK };
                                            measurementWritten = false;
                                            break;

                                        case XML_TAG_TimeStamp:
                                            if (point != null)
                                            {
                                                point.Time = XmlConvert.ToDateTime(ReadNext(theReader), XMLCONVERT_TOSTRING_DATE_FORMAT);
                                            }
                                            break;

                                        case XML_TAG_Concentration:
                                            if (point != null)
                                            {
                                                // The value is converted to the storage unit as it
                                                // is read. For example, a factor of 0.4 turns a
                                                // written 10 into a stored 4.
                                                point.Concentration = convertToInternalUnit * XmlConvert.ToDouble(ReadNext(theReader));
                                            }
                                            break;

                                        case XML_TAG_AttemptNo:
                                            if (point != null)
                                            {
                                                // XmlConvert throws on malformed or negative text,
                                                // which ends the import.
                                                point.AttemptNo = XmlConvert.ToUInt32(ReadNext(theReader));
                                            }
                                            break;

                                        case XML_TAG_Hidden:
                                            if (point != null)
                                            {
                                                point.Hidden = XmlConvert.ToBoolean(ReadNext(theReader));
                                            }
                                            break;

                                        case XML_TAG_VialID:
                                            if (point != null)
                                            {
                                                point.VialID = ReadNext(theReader);
                                            }
                                            break;

                                        case XML_TAG_Status:
                                            if (point == null)
                                            {
                                                break;
                                            }
                                            // A status string that matches no case leaves the
                                            // point's status unchanged.
                                            switch (ReadNext(theReader))
                                            {
                                                case SAMPLE_STATUS_CODE_undefined:
                                                    point.SampleStatus = SampleStatusCode.undefined;
                                                    break;

                                                case SAMPLE_STATUS_CODE_measurement_OK:
                                                    point.SampleStatus = SampleStatusCode.measurement_OK;
                                                    break;

                                                case SAMPLE_STATUS_CODE_under_detection_limit:
                                                    point.SampleStatus = SampleStatusCode.under_detection_limit;
                                                    break;

                                                case SAMPLE_STATUS_CODE_above_linearity_limit:
                                                    point.SampleStatus = SampleStatusCode.above_linearity_limit;
                                                    break;

                                                case SAMPLE_STATUS_CODE_measurement_failed:
                                                    point.SampleStatus = SampleStatusCode.measurement_failed;
                                                    break;

                                                case SAMPLE_STATUS_CODE_above_reportable_range:
                                                    point.SampleStatus = SampleStatusCode.above_reportable_range;
                                                    break;

                                                case SAMPLE_STATUS_CODE_below_reportable_range:
                                                    point.SampleStatus = SampleStatusCode.below_reportable_range;
                                                    break;

                                                case SAMPLE_STATUS_CODE_outside_reportable_range:
                                                    point.SampleStatus = SampleStatusCode.outside_reportable_range;
                                                    break;
                                            }
                                            break;

                                        // The root's version is checked on its start tag, before
                                        // any data is read. Any value other than "1.0", including
                                        // a missing attribute, throws; the finally blocks then
                                        // close the database and the reader.
                                        case XML_TAG_Rennodex:
                                            string? version_str = theReader.GetAttribute(XML_TAG_VERSION);
                                            if (!"1.0".Equals(version_str))
                                                throw new ApplicationException("Incompatible version");
                                            break;
                                    }
                                }
                                break;

                            case XmlNodeType.EndElement:
                                // While skipping, only the Admission end tag is acted on. It
                                // clears the flag and falls through to the switch below, which
                                // drops the skipped admission and its patient.
                                if (skipThisAdmission)
                                {
                                    if (!theReader.Name.Equals(XML_TAG_Admission))
                                    {
                                        break;
                                    }
                                    skipThisAdmission = false;
                                }

                                switch (theReader.Name)
                                {
                                    case XML_TAG_Patient:
                                        // The flag stops a second store for the same Patient
                                        // element.
                                        if (!patientIsWritten)
                                        {
                                            dbController.AddOrUpdatePatient(patient!);
                                            patientIsWritten = true;
                                        }
                                        break;

                                    case XML_TAG_Admission:
                                        // Both are dropped so the next admission starts with no
                                        // leftover patient or admission.
                                        admission = null;
                                        patient = null;
                                        break;

                                    case XML_TAG_Recording:
                                        // Resetting the unit and the factor stops the next
                                        // recording from inheriting them when it has no Unit
                                        // attribute or no AnalyteCode.
                                        recording = null;
                                        unit = DEFAULT_UNIT;
                                        convertToInternalUnit = 1.0;
                                        break;

                                    case XML_TAG_Measurement:
                                        if (!measurementWritten)
                                        {
                                            // Each point is stored once, at its end tag, after all
                                            // its children have been read. The time is passed
                                            // twice, and the remaining numeric and reference
                                            // arguments are passed as zeros and nulls.
                                            dbController.AddMDMeasurement(recording!.IdentityDB, null, point!.Time, point.Time, point.AttemptNo, point.VialID, point.Concentration, point.SampleStatus, 0, 0, 0, 0, 0, 0, null, null);
                                            point.RecordingIdentityDB = recording.IdentityDB;
                                            measurementWritten = true;
                                        }
                                        // Clearing the point makes measurement child tags outside
                                        // a Measurement element do nothing, because of the null
                                        // checks above.
                                        point = null;
                                        break;
                                }
                                break;
                        }
                    }
                }
                finally
                {
                    // The database is closed before the reader, and both closes run even when
                    // parsing throws.
                    dbController.CloseDatabase();
                }
            }
            finally
            {
                theReader.Close();
            }
        }

        /// <summary>
        /// Streams an events file into the database through the machine's data handler. The Patient
        /// block must come before the Event elements, because each event is checked and stored
        /// against the current patient at its end tag. An event is skipped when an equal EventPoint
        /// is already stored for that patient, or when the patient has no admission.
        /// </summary>
        protected void DoReadPatientEventsFromRM(XmlTextReader theReader, int noOfLines)
        {

            try
            {

                theReader.WhitespaceHandling = WhitespaceHandling.None;
                theReader.XmlResolver = null;

                DBController dbController = DBController.GetUniqueInstance();
                // Events are stored through the machine's data handler, not the database
                // controller.
                Machine machine = MILEDEX.DeviceProxies.Machine.GetUniqueInstance();

                dbController.OpenDatabase();
                try
                {

                    Patient? patient = null;
                    bool patientIsWritten = false;

                    EventPoint? eventPoint = null;
                    bool eventWritten = false;

                    int lineNumber = 0;

                    while (theReader.Read())
                    {
                        lineNumber = theReader.LineNumber;

                        switch (theReader.NodeType)
                        {
                            case XmlNodeType.Element:
                                switch (theReader.Name)
                                {
                                    case XML_TAG_Patient:
                                        patient = new Patient();
                                        patientIsWritten = false;
                                        break;

                                    case XML_TAG_PatientID:
                                        // Unlike the admissions import, this patient is not linked
                                        // to any admission.
                                        patient!.PatientID = ReadNext(theReader);
                                        break;

                                    case XML_TAG_FirstName:
                                        patient!.FirstName = ReadNext(theReader);
                                        break;

                                    case XML_TAG_LastName:
                                        patient!.LastName = ReadNext(theReader);
                                        break;

                                    case XML_TAG_Time:
                                        if (eventPoint != null)
                                        {
                                            eventPoint.Time = XmlConvert.ToDateTime(ReadNext(theReader), XMLCONVERT_TOSTRING_DATE_FORMAT);
                                        }
                                        break;

                                    case XML_TAG_Rennodex:
                                        string? version_str = theReader.GetAttribute(XML_TAG_VERSION);
                                        if (!"1.0".Equals(version_str))
                                            throw new ApplicationException("Incompatible version");
                                        break;

                                    case XML_TAG_EventText:
                                        if (eventPoint != null)
                                        {
                                            eventPoint.EventText = ReadNext(theReader);
                                        }
                                        break;

                                    case XML_TAG_Event:
                                        // Each Event start tag creates a new EventPoint for the
                                        // Time and EventText elements that follow to fill.
                                        eventPoint = new EventPoint();
                                        eventWritten = false;
                                        break;
                                }
                                break;

                            case XmlNodeType.EndElement:
                                switch (theReader.Name)
                                {
                                    case XML_TAG_Patient:
                                        if (!patientIsWritten)
                                        {
                                            dbController.AddOrUpdatePatient(patient!);
                                            patientIsWritten = true;
                                        }
                                        break;

                                    case XML_TAG_Event:
                                        if (!eventWritten)
                                        {
                                            // Duplicate check: the patient's stored events are
                                            // loaded for each event, and any stored event that is
                                            // equal by EventPoint.Equals prevents the write.
                                            EventSeries eventSeries = dbController.GetEvents(patient!.PatientID);
                                            bool write = true;

                                            foreach (EventPoint ep in eventSeries.theEventPoints)
                                            {
                                                if (ep.Equals(eventPoint))
                                                {
                                                    write = false;
                                                }
                                            }

                                            if (write)
                                            {
                                                PatientAdmission[] admissions = dbController.GetAdmissionsForPatient(patient!.PatientID);
                                                if ((admissions != null) && (admissions.GetLength(0) > 0)) // there is at least 1 admission for this patient. Prevents adding events without 
                                                                                                            // having patient that will leave the events in the db as junk 
                                                {
                                                    // The event is stored through the machine's data
                                                    // handler, keyed by the patient ID.
                                                    machine.theDataHandler.AddEvent(new PatientIdentifier(patient.PatientID), eventPoint!.Time, eventPoint.EventText);
                                                }
                                            }
                                            // The event is marked as written even when it is
                                            // skipped, so it is not considered again.
                                            eventWritten = true;
                                        }
                                        break;
                                }
                                break;
                        }
                    }
                }
                finally
                {
                    dbController.CloseDatabase();
                }
            }
            finally
            {
                theReader.Close();
            }
        }

        /// <summary>
        /// This accepts only three kinds of root: paths starting with C:\PELNOVIK\SDMEMORY, the
        /// USB_STORE root, and UNC paths. Any other path returns false, and nothing is saved.
        /// </summary>
        private bool RootFolderExists(string fullFileName)
        {
            // Splits on backslashes; for example, "\\server\share\P\" becomes "", "", "server",
            // "share", "P", "".
            string[]? folders = fullFileName.Split(new char[] { '\\' });
            if (fullFileName.ToUpper().StartsWith("C:\\PELNOVIK\\SDMEMORY"))
            {
                // The SD memory folder itself: "C:\PELNOVIK\SDMEMORY\x\" checks "C:\PELNOVIK\SDMEMORY\".
                return Directory.Exists(string.Join("\\", folders, 0, 3) + "\\");
            }
            else if (folders[0].ToUpper().Equals(CommonConstants.USB_STORE.ToUpper().Trim('\\')))
            {
                // The first segment is compared case-insensitively with the USB store constant
                // with its backslashes trimmed. The check is then made on the store root itself.
                return Directory.Exists(CommonConstants.USB_STORE);
            }
            else if ((folders.Length > 2) && (folders[0].Length == 0) && (folders[1].Length == 0)) // it is UNC address
            {
                string Root = "";
                // Joins segments from index 2 up to, but not including, the last two. Callers pass
                // a folder path that ends in a backslash, so the target folder and the trailing
                // empty segment are left out. In the example above this gives server and share, so
                // \\server\share is checked.
                for (int i = 2; i < folders.Length - 2; i++)
                {
                    Root = Path.Combine(Root, folders[i]);
                }
                Root = Path.Combine(@"\\", Root);

                return Directory.Exists(Root);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Saves each admission to its own file, named from its UniqueID, in the patient's folder
        /// under folderPath, optionally in a hidden subfolder. The folder is created if it is
        /// missing, once its root exists. If the root check fails, the method returns at once, so
        /// later admissions in the array are not saved either. Each file is written under a file
        /// lock with up to two attempts, and failures are shown in dialogs rather than thrown.
        /// </summary>
        internal void SavePatientAdmissionsToRM(PatientAdmission[] patientAdmissions, string? folderPath, bool inHiddenFolder)
        {
            foreach (PatientAdmission patientAdmission in patientAdmissions)
            {

                // Path.Combine throws on a null folderPath, so a path is required. The trailing
                // backslash is what RootFolderExists expects.
                string fullFileName = Path.Combine(folderPath, BackgroundDataHandler.GetPatientIDFolder(patientAdmission.PatientID) + "\\");

                if (!RootFolderExists(fullFileName))
                {
                    return;
                }

                if (RootFolderExists(fullFileName) && !Directory.Exists(fullFileName))
                {
                    Directory.CreateDirectory(fullFileName);
                }

                if (!DataStructureHidden) // Currently Only used when trying to export from the studysite, never used when localsite
                {
                    inHiddenFolder = false;
                }

                if (inHiddenFolder)
                {
                    // CheckXMLHiddenDirectory supplies the name of the hidden subfolder that is
                    // appended.
                    fullFileName = Path.Combine(fullFileName, BackgroundDataHandler.CheckXMLHiddenDirectory(fullFileName, true));
                }

                fullFileName = Path.Combine(fullFileName, BackgroundDataHandler.GetFileName(patientAdmission.UniqueID));

                // The lock is held across all attempts and released in finally.
                RequestLockOnFile(fullFileName);
                try
                {

                    // The writer routine takes an array, so each admission is wrapped alone to get
                    // one file per admission.
                    PatientAdmission[] conversionArray = new PatientAdmission[] { patientAdmission };
                    // Two attempts in all. A false return or an exception, including one from the
                    // XmlTextWriter constructor, uses one attempt; after the second failure the
                    // user is told.
                    int tries = 2;
                    while (tries > 0)
                    {
                        try
                        {
                            // Each attempt opens a fresh writer, which creates or truncates the
                            // file, and DoSavePatientAdmissionsToRM closes it.
                            if (DoSavePatientAdmissionsToRM(conversionArray, new XmlTextWriter(fullFileName, Encoding.UTF8)))
                            { // true it all went well
                                tries = 0;
                            }
                            else
                            {
                                tries--;
                                if (tries == 0)
                                {
                                    FormYesNo.InvokeShowDialog("Unknown error when trying to save to Removable media");
                                }
                            }
                        }
                        catch
                        {
                            tries--;
                            if (tries == 0)
                            {
                                FormYesNo.InvokeShowDialog("Unknown error when trying to save to Removable media");
                            }
                        }
                    }
                }
                finally
                {
                    ReleaseLockOnFile(fullFileName);
                }
            }
        }
        /// <summary>
        /// Writes all of a patient's events to Events.xml in the patient's folder, with the same
        /// root check and hidden-folder rule as the admissions export. The file holds the root, an
        /// Events element, the Patient block and one Event per point with its Time and EventText.
        /// Errors while writing are shown in a dialog; the writer is closed and the lock released
        /// in every case.
        /// </summary>
        internal void SavePatientEventsToRM(EventSeries eventSeries, string? folderPath, Patient aPatient, bool inHiddenFolder)
        {
            // The folder name is the patient ID plus a trailing backslash. Path.Combine throws on
            // a null folderPath.
            string fullFilename = Path.Combine(folderPath, aPatient.PatientID + "\\"); // PatientID, the folder the admissions are saved in

            if (!RootFolderExists(fullFilename))
            {
                return;
            }

            if (RootFolderExists(fullFilename) && !Directory.Exists(fullFilename))
            {
                Directory.CreateDirectory(fullFilename);
            }

            if (!DataStructureHidden) // Currently Only used when trying to export from the studysite, never used when localsite
            {
                inHiddenFolder = false;
            }

            if (inHiddenFolder)
            {
                fullFilename = Path.Combine(fullFilename, BackgroundDataHandler.CheckXMLHiddenDirectory(fullFilename, true));
            }

            fullFilename = Path.Combine(fullFilename, "Events.xml");

            RequestLockOnFile(fullFilename);
            try
            {
                // The constructor runs outside the catch below, so failing to open the file throws
                // to the caller, after the lock has been released.
                XmlTextWriter theWriter = new XmlTextWriter(fullFilename, Encoding.UTF8);
                theWriter.Formatting = Formatting.Indented;
                try
                {
                    theWriter.WriteStartDocument();
                    theWriter.WriteStartElement(XML_TAG_Rennodex, XML_MILEDEX_NAMESPACE_RENNODEX_FLEX);
                    theWriter.WriteAttributeString(XML_TAG_VERSION, "1.0");

                    theWriter.WriteStartElement(XML_TAG_Events);

                    // The Patient block comes before the events because the importer stores each
                    // event against the patient read before it.
                    theWriter.WriteStartElement(XML_TAG_Patient);
                    theWriter.WriteElementString(XML_TAG_PatientID, aPatient.PatientID);
                    theWriter.WriteElementString(XML_TAG_FirstName, aPatient.FirstName);
                    theWriter.WriteElementString(XML_TAG_LastName, aPatient.LastName);
                    theWriter.WriteEndElement();

                    foreach (EventPoint ep in eventSeries.theEventPoints)
                    {
                        theWriter.WriteStartElement(XML_TAG_Event);
                        theWriter.WriteElementString(XML_TAG_Time, XmlConvert.ToString(ep.Time, XMLCONVERT_TOSTRING_DATE_FORMAT));
                        theWriter.WriteElementString(XML_TAG_EventText, ep.EventText);
                        theWriter.WriteEndElement();
                    }

                    // Closes the Events element and then the root.
                    theWriter.WriteEndElement();
                    theWriter.WriteEndElement();
                    theWriter.WriteEndDocument();
                }
                catch (Exception exc)
                {
                    FormYesNo.InvokeShowDialog(exc.Message);
                }
                finally
                {
                    theWriter.Close();
                }
            }
            finally
            {
                ReleaseLockOnFile(fullFilename);
            }
        }

        /// <summary>
        /// Imports one admissions file under the file lock. It first counts the lines to get the
        /// progress total, then parses the file in a second pass. A missing file throws from the
        /// StreamReader before any database work starts.
        /// </summary>
        internal void ReadPatientAdmissionsFromRM(string fileName)
        {
            RequestLockOnFile(fileName);
            try
            {
                int lineCount = 0;
                // This first pass only counts lines. For example, a 250-line file gives the parser
                // an interval of 3 and a total of 251.
                using (StreamReader countReader = new StreamReader(fileName))
                {
                    while (countReader.ReadLine() != null)
                    {
                        lineCount = lineCount + 1;
                    }
                }

                // FileMode.Open requires the file to exist. The stream is also closed in finally,
                // in case the reader never closed it.
                FileStream fStream = new FileStream(fileName, FileMode.Open);

                try
                {
                    XmlTextReader theReader = new XmlTextReader(fStream);
                    DoReadPatientAdmissionsFromRM(theReader, lineCount);
                }
                finally
                {
                    fStream.Close();
                }
            }
            finally
            {
                ReleaseLockOnFile(fileName);
            }
        }

        /// <summary>
        /// Uses the same lock, count and parse sequence as ReadPatientAdmissionsFromRM, but hands
        /// the stream to the events parser. StreamReader throws on a null fileName.
        /// </summary>
        internal void ReadPatientEventsFromRM(string? fileName)
        {
            RequestLockOnFile(fileName);
            try
            {
                int lineCount = 0;
                using (StreamReader countReader = new StreamReader(fileName))
                {
                    while (countReader.ReadLine() != null)
                    {
                        lineCount = lineCount + 1;
                    }
                }

                FileStream fStream = new FileStream(fileName, FileMode.Open);

                try
                {
                    XmlTextReader theReader = new XmlTextReader(fStream);
                    DoReadPatientEventsFromRM(theReader, lineCount);
                }
                finally
                {
                    fStream.Close();
                }
            }
            finally
            {
                ReleaseLockOnFile(fileName);
            }
        }
    }
}
#nullable restore
