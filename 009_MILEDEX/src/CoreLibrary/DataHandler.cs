/*
 * Keeps the in-memory state for active patient admissions: their patients, the vial locations of
 * known racks, the recordings and measurement series loaded from the database, and per-patient
 * event series. Every change is written to the database through DBController and passed on to the
 * connected export server through private events. A reentrant Mutex, updateSemaphore, guards the
 * admission, patient and series lists, so public methods that hold it can call private helpers
 * that take it again. Admission changes (begin, load, set patient, end) update the lists and then
 * call RefreshSeriesFromDB to reload and prune series. SetRemoteClient picks the export server by
 * protocol and binds its methods to the events. Build has to run before any method that uses
 * theMachine or theDBController.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Common = MILEDEX.Common;
using Data = MILEDEX.Data;
using SeriesBase = MILEDEX.SeriesBase;
using ViewLibrary = MILEDEX.ViewLibrary;
using PresentationLibrary = MILEDEX.CoreLibrary;

using Chemistry = MILEDEX.Chemistry;

using System.Threading;
using System.Windows.Forms;
using MILEDEX.CannulaStop;
using MILEDEX.ViewLibrary.Enumerations;

namespace MILEDEX.CoreLibrary
{

    /// <summary>
    /// Uses three separate guards: updateSemaphore for the admission, patient, recording and series
    /// lists; lock(this) around raising and unsubscribing the export events; and a lock on
    /// theRatioCalculations for that list.
    /// </summary>
    internal class DataHandler
    {
        /// <summary>
        /// Set by Build; supplies the serial number stored with admissions and the database
        /// controller that SetRemoteClient uses to persist the export settings.
        /// </summary>
        private MILEDEX.DeviceProxies.Machine theMachine = null;
        /// <summary>
        /// Null until Build runs; every database read and write in this class goes through it or
        /// through DBController.GetUniqueInstance().
        /// </summary>
        private MILEDEX.CoreLibrary.DBController theDBController = null;
        /// <summary>
        /// Admissions whose data is kept in theSeries. BeginNewPatientAdmission and LoadAdmission
        /// add entries and EndPatientAdmission removes them. Read and write it only while holding
        /// updateSemaphore.
        /// </summary>
        private List<MILEDEX.Data.PatientAdmission> activeAdmissions = new List<MILEDEX.Data.PatientAdmission>();

        /// <summary>
        /// Patients referenced by at least one active admission. RemoveUnassignedPatients drops any
        /// patient that no admission points to any more.
        /// </summary>
        private List<MILEDEX.Data.Patient> activePatients = new List<MILEDEX.Data.Patient>();
        /// <summary>
        /// Every vial location seen through AddRack. Each entry can point at the admission it
        /// currently serves through activePatientAdmission.
        /// </summary>
        internal List<VialLocation> knownVialLocations = new List<VialLocation>();

        /// <summary>
        /// When false, AddAutoControlSample and AddCalibration do not raise their export events.
        /// Auto control samples are still stored in the database.
        /// </summary>
        internal bool ASTMQC;

        /// <summary>
        /// A Mutex can be re-acquired by the thread that owns it, and the thread must release it
        /// once for each WaitOne. ReleaseMutex from any other thread throws. It is also handed to
        /// BackgroundDataHandler.EncodePatient and exposed through BeginUpdate and EndUpdate.
        /// </summary>
        private Mutex updateSemaphore = new Mutex();
        /// <summary>
        /// Returns a snapshot array so callers can iterate while the list changes. The admission
        /// objects in it are the same instances the list holds.
        /// </summary>
        internal MILEDEX.Data.PatientAdmission[] ActivePatientAdmissions
        {
            get
            {
                // WaitOne with no timeout blocks until the mutex is free, so a thread holding it
                // for a long refresh stalls this getter too.
                updateSemaphore.WaitOne();
                try
                {
                    return activeAdmissions.ToArray();
                }
                finally
                {
                    updateSemaphore.ReleaseMutex();
                }
            }
        }
        /// <summary>
        /// Linear search by admission Guid. Returns the first match or null. Callers already hold
        /// updateSemaphore, and this re-enters it.
        /// </summary>
        private MILEDEX.Data.PatientAdmission GetActivePatientAdmissionFromUniqueID(Guid admGuid)
        {
            updateSemaphore.WaitOne();
            try
            {
                foreach (MILEDEX.Data.PatientAdmission pAdm in activeAdmissions)
                {
                    if (pAdm.UniqueID.Equals(admGuid))
                        return pAdm;
                }
                return null;
            }
            finally
            {
                updateSemaphore.ReleaseMutex();
            }
        }
        /// <summary>
        /// Same search keyed on the database identity. AddMDMeasurement uses it to map a
        /// recording's AdmissionCodeDB back to its active admission.
        /// </summary>
        private MILEDEX.Data.PatientAdmission GetActivePatientAdmissionFromIdentityDB(int identityDB)
        {
            updateSemaphore.WaitOne();
            try
            {
                foreach (MILEDEX.Data.PatientAdmission pAdm in activeAdmissions)
                {
                    if (pAdm.IdentityDB.Equals(identityDB))
                        return pAdm;
                }
                return null;
            }
            finally
            {
                updateSemaphore.ReleaseMutex();
            }
        }

        /// <summary>
        /// Snapshot of activePatients taken under the mutex. The Patient instances are shared, not
        /// duplicated.
        /// </summary>
        internal MILEDEX.Data.Patient[] ActivePatients
        {
            get
            {
                updateSemaphore.WaitOne();
                try
                {
                    return activePatients.ToArray();
                }
                finally
                {
                    updateSemaphore.ReleaseMutex();
                }
            }
        }
        /// <summary>
        /// Keeps a patient only if some active admission has the same PatientID, using
        /// case-sensitive string equality. For example, with patients A and B and one admission for
        /// A, B is removed.
        /// </summary>
        private void RemoveUnassignedPatients()
        {
            updateSemaphore.WaitOne();
            try
            {
                // Walks backwards so that RemoveAt(i) does not shift entries that have not been
                // checked yet.
                for (int i = activePatients.Count - 1; i >= 0; i--)
                {
                    Data.Patient aPatient = activePatients[i];
                    bool matchFound = false;
                    foreach (Data.PatientAdmission pAdm in activeAdmissions)
                    {
                        if (aPatient.PatientID.Equals(pAdm.PatientID))
                        {
                            matchFound = true;
                            break;
                        }
                    }
                    if (!matchFound)
                        activePatients.RemoveAt(i);
                }
            }
            finally
            {
                updateSemaphore.ReleaseMutex();
            }
        }
        /// <summary>
        /// Returns the first active patient whose PatientID equals the argument exactly, or null. A
        /// null argument never matches.
        /// </summary>
        private MILEDEX.Data.Patient GetActivePatientFromId(string patientID)
        {
            updateSemaphore.WaitOne();
            try
            {
                foreach (MILEDEX.Data.Patient aPatient in activePatients)
                {
                    if (aPatient.PatientID.Equals(patientID))
                        return aPatient;
                }
                return null;
            }
            finally
            {
                updateSemaphore.ReleaseMutex();
            }
        }

        /// <summary>
        /// Changes the control-sample flag on every known location with this vial number whose flag
        /// differs. Locations that already have the requested type are left untouched. Runs without
        /// taking updateSemaphore.
        /// </summary>
        internal void SetVialType(int vialNumber, bool setToControlSample)
        {
            foreach (VialLocation vl in knownVialLocations)
            {
                if (vl.VialNumber == vialNumber && vl.ControlSample != setToControlSample)
                {
                    // The microvial held for the old type is marked invalid before the flag flips.
                    if (vl.theMicrovial != null)
                        vl.theMicrovial.Valid = false;

                    vl.ControlSample = setToControlSample;
                }
            }
        }
        /// <summary>
        /// Adds each of the rack's locations that are not already listed (List.Contains uses
        /// Equals). A newly added location starts with no admission. Locations that were already
        /// known keep their assignment.
        /// </summary>
        internal void AddRack(MILEDEX.DeviceProxies.Rack aRack)
        {
            updateSemaphore.WaitOne();
            try
            {
                foreach (MILEDEX.CannulaStop.VialLocation vl in aRack.fVialLocations)
                {
                    if (!knownVialLocations.Contains(vl))
                    {
                        knownVialLocations.Add(vl);
                        vl.activePatientAdmission = null;
                    }
                }
            }
            finally
            {
                updateSemaphore.ReleaseMutex();
            }
        }
        internal void ReleaseRack(DeviceProxies.Rack aRack)
        {
        }

        /// <summary>
        /// A series for an admission without a patient is keyed by the admission Guid. Once a
        /// PatientID is set, it is keyed by that ID, so all admissions of one patient share series.
        /// </summary>
        private MILEDEX.SeriesBase.PatientIdentifier CreatePatientIdentifier(Data.PatientAdmission pa)
        {
            if (pa.PatientID.Length > 0)
                return new MILEDEX.SeriesBase.PatientIdentifier(pa.PatientID);
            else
                return new MILEDEX.SeriesBase.PatientIdentifier(pa.UniqueID);
        }

        /// <summary>
        /// Fetches the machine and database singletons, then hands the current time to the
        /// controller's end-date update for admissions.
        /// </summary>
        internal void Build()
        {
            theMachine = MILEDEX.DeviceProxies.Machine.GetUniqueInstance();
            theDBController = DBController.GetUniqueInstance();
            theDBController.UpdateAdmissionEndDateForNulls(DateTime.Now);
        }

        /// <summary>
        /// These events are private and only SetRemoteClient subscribes to them. It binds the
        /// methods of the current theDataServerTcp, so they have no handlers while no export server
        /// is configured.
        /// </summary>
        private event PresentationLibrary.SendMDDocumentDelegate OnSendMDDocument;
        private event PresentationLibrary.SendMDMeasurementDelegate OnSendMDMeasurement;
        private event PresentationLibrary.SendControlSampleDelegate OnSendControlSample;
        private event PresentationLibrary.SendAutoControlSampleDelegate OnSendAutoControlSample;
        private event PresentationLibrary.SendCalibrationDelegate OnSendCalibration;
        private event PresentationLibrary.SendNewAdmissionDelegate OnSendNewAdmission;
        private event PresentationLibrary.SendAllEventsDelegate OnSendAllEvents;
        private event PresentationLibrary.SendEventDelegate OnSendEvent;
        private event PresentationLibrary.SendEventDelegate OnSendEventDelete;
        private event PresentationLibrary.SendEventModifyDelegate OnSendEventModify;

        /// <summary>
        /// Carries preformatted text with a timeout. SendEventsToRemote raises it for ASTM servers
        /// and SendStringToRemote for XML servers.
        /// </summary>
        private event PresentationLibrary.SendMDVialMeasurements OnSendTextToRemote;

        /// <summary>
        /// The current export connection, or null when no remote client is configured. Its runtime
        /// type decides the route taken in SendEventsToRemote and SendStringToRemote.
        /// </summary>
        private IDataServerTCP theDataServerTcp = null;
        /// <summary>
        /// Created only in the default (XML) protocol branch of SetRemoteClient, listening on the
        /// same port number as the export client.
        /// </summary>
        private DataRequestServer theDataRequestServer = null;

        /// <summary>
        /// One event series per patient identifier. GetEventSeries creates entries on demand and
        /// ReloadEventSeriesFromDB rebuilds the whole list.
        /// </summary>
        private List<SeriesBase.EventSeries> theEventSeries = new List<SeriesBase.EventSeries>();
        /// <summary>
        /// When true and an admission has a PatientID, loading and encoding use the recordings of
        /// all that patient's admissions, not just the one admission.
        /// </summary>
        internal bool IncludeAllAdmissionsForPatient = true;

        /// <summary>
        /// Series keyed by patient identifier, catheter location (compared case-insensitively) and
        /// analyte code. GetSeriesCreateIfNeeded adds them and RefreshSeriesFromDB prunes them.
        /// </summary>
        private List<MILEDEX.Data.ConcreteSeries> theSeries = new List<MILEDEX.Data.ConcreteSeries>();
        /// <summary>
        /// Cached recordings keyed by IdentityDB. Series points refer to them through
        /// RecordingIdentityDB, and RefreshSeriesFromDB drops points whose recording is no longer
        /// cached.
        /// </summary>
        private List<MILEDEX.Data.Recording> theRecordings = new List<MILEDEX.Data.Recording>();
        /// <summary>
        /// Guarded by a lock on the list itself, not by updateSemaphore.
        /// </summary>
        private List<MILEDEX.Calculations.RatioCalculation> theRatioCalculations = new List<MILEDEX.Calculations.RatioCalculation>();

        /// <summary>
        /// BeginNewPatientAdmission, EndPatientAdmission, SetPatientForAdmission and LoadAdmission
        /// call this after releasing updateSemaphore. UpdatePatient calls it while still holding
        /// the mutex.
        /// </summary>
        private void SendAdmissionChange(Data.Patient pat, Data.PatientAdmission patAdm)
        {
            // lock(this) keeps the event from being raised while SetRemoteClient is unsubscribing
            // handlers.
            lock (this)
            {
                if (OnSendNewAdmission != null)
                    OnSendNewAdmission(pat, patAdm);
            }
        }

        /// <summary>
        /// Closes both servers but keeps the fields and the event subscriptions. GetRemoteClient
        /// still reports the old settings until SetRemoteClient replaces them.
        /// </summary>
        internal void CloseRemoteClient()
        {
            if (theDataServerTcp != null)
            {
                theDataServerTcp.Close();
            }
            if (theDataRequestServer != null)
                theDataRequestServer.Close();
        }

        /// <summary>
        /// First tears down any existing server, then builds a new one if a client name is given,
        /// and finally persists the settings either way.
        /// </summary>
        internal void SetRemoteClient(string remoteClient, int port, MILEDEX.ViewLibrary.Enumerations.ExportProtocolEnum eProt)
        {
            if (theDataServerTcp != null)
            {
                theDataServerTcp.Close();
                // Removing a delegate matches on target object and method, so building a new
                // delegate for the same server method removes the one added earlier.
                lock (this)
                {
                    OnSendMDDocument -= new PresentationLibrary.SendMDDocumentDelegate(theDataServerTcp.SendMDDocument);
                    OnSendMDMeasurement -= new PresentationLibrary.SendMDMeasurementDelegate(theDataServerTcp.SendMDMeasurement);
                    OnSendControlSample -= new PresentationLibrary.SendControlSampleDelegate(theDataServerTcp.SendControlSample);
                    OnSendAutoControlSample -= new PresentationLibrary.SendAutoControlSampleDelegate(theDataServerTcp.SendAutoControlSample);
                    OnSendCalibration -= new PresentationLibrary.SendCalibrationDelegate(theDataServerTcp.SendCalibration);
                    OnSendNewAdmission -= new PresentationLibrary.SendNewAdmissionDelegate(theDataServerTcp.SendNewAdmission);
                    OnSendAllEvents -= new PresentationLibrary.SendAllEventsDelegate(theDataServerTcp.SendAllEvents);
                    OnSendTextToRemote -= new PresentationLibrary.SendMDVialMeasurements(theDataServerTcp.SendTextToRemote);
                    OnSendEvent -= new PresentationLibrary.SendEventDelegate(theDataServerTcp.SendEvent);
                    OnSendEventDelete -= new PresentationLibrary.SendEventDelegate(theDataServerTcp.SendEventDelete);
                    OnSendEventModify -= new PresentationLibrary.SendEventModifyDelegate(theDataServerTcp.SendEventModify);
                }
                theDataServerTcp = null;
            }
            // The request server is closed independently because only the XML branch creates it.
            if (theDataRequestServer != null)
            {
                theDataRequestServer.Close();
                theDataRequestServer = null;
            }

            // A null or empty client name disables export. Only the settings are persisted.
            if (remoteClient != null && remoteClient.Length > 0)
            {
                // MILEDEX_EXT and ASTM get their own server classes. Every other value, XML
                // included, gets DataServerXML together with a request server.
                switch (eProt)
                {
                    case MILEDEX.ViewLibrary.Enumerations.ExportProtocolEnum.MILEDEX_EXT:
                        theDataServerTcp = new DataServerMiledexExt(remoteClient, port);
                        break;
                    case MILEDEX.ViewLibrary.Enumerations.ExportProtocolEnum.ASTM:
                        theDataServerTcp = new DataServerASTM(remoteClient, port);
                        break;
                    default:
                        theDataServerTcp = new DataServerXML(remoteClient, port);
                        // The XML client may also ask for data (active patients, admissions) on the same port.
                        theDataRequestServer = new DataRequestServer(port, this);
                        break;

                }
                // Binds every event to the new server, so all later sends go to it.
                OnSendMDDocument += new PresentationLibrary.SendMDDocumentDelegate(theDataServerTcp.SendMDDocument);
                OnSendMDMeasurement += new PresentationLibrary.SendMDMeasurementDelegate(theDataServerTcp.SendMDMeasurement);
                OnSendControlSample += new PresentationLibrary.SendControlSampleDelegate(theDataServerTcp.SendControlSample);
                OnSendAutoControlSample += new PresentationLibrary.SendAutoControlSampleDelegate(theDataServerTcp.SendAutoControlSample);
                OnSendCalibration += new PresentationLibrary.SendCalibrationDelegate(theDataServerTcp.SendCalibration);
                OnSendNewAdmission += new PresentationLibrary.SendNewAdmissionDelegate(theDataServerTcp.SendNewAdmission);
                OnSendAllEvents += new PresentationLibrary.SendAllEventsDelegate(theDataServerTcp.SendAllEvents);
                OnSendTextToRemote += new PresentationLibrary.SendMDVialMeasurements(theDataServerTcp.SendTextToRemote);
                OnSendEvent += new PresentationLibrary.SendEventDelegate(theDataServerTcp.SendEvent);
                OnSendEventDelete += new PresentationLibrary.SendEventDelegate(theDataServerTcp.SendEventDelete);
                OnSendEventModify += new PresentationLibrary.SendEventModifyDelegate(theDataServerTcp.SendEventModify);
            }
            // Persists the chosen settings, including a null client, through the machine's
            // controller rather than theDBController.
            theMachine.theDBController.UpdateRemoteDataClient(remoteClient, port, eProt);
        }
        /// <summary>
        /// With no server configured it reports a null client, port 0 and the XML protocol.
        /// </summary>
        internal void GetRemoteClient(out string remoteClient, out int port, out MILEDEX.ViewLibrary.Enumerations.ExportProtocolEnum eProt)
        {
            if (theDataServerTcp != null)
            {
                remoteClient = theDataServerTcp.RemoteClient();
                port = theDataServerTcp.Port();
                eProt = theDataServerTcp.GetExportProtocol();
            }
            else
            {
                remoteClient = null;
                port = 0;
                eProt = ExportProtocolEnum.XML;
            }
        }

        /// <summary>
        /// Appends without checking for duplicates. DeleteRatioCalculator removes every matching
        /// entry.
        /// </summary>
        internal void AddRatioCalculator(string ratioCode, string analyteName1, string analyteName2, int timeWindow)
        {
            lock (theRatioCalculations)
            {
                theRatioCalculations.Add(new MILEDEX.Calculations.RatioCalculation(ratioCode, analyteName1, analyteName2, timeWindow));
            }
        }
        /// <summary>
        /// Returns true if at least one calculator matched IsEqual. Walking backwards lets every
        /// match be removed in a single pass.
        /// </summary>
        internal bool DeleteRatioCalculator(string ratioCode, string analyteName1, string analyteName2)
        {
            bool removed = false;
            lock (theRatioCalculations)
            {
                for (int i = theRatioCalculations.Count - 1; i >= 0; i--)
                {
                    if (theRatioCalculations[i].IsEqual(ratioCode, analyteName1, analyteName2))
                    {
                        theRatioCalculations.RemoveAt(i);
                        removed = true;
                    }
                }
            }
            return removed;
        }

        /// <summary>
        /// Re-enters updateSemaphore through GetSeries, which also sorts the series it finds. The
        /// new series is filled in before the mutex is released, so no other thread sees it half
        /// built.
        /// </summary>
        private MILEDEX.Data.ConcreteSeries GetSeriesCreateIfNeeded(SeriesBase.PatientIdentifier patientIdentifier, string catheterLocation, string analyteCode)
        {
            updateSemaphore.WaitOne();
            try
            {
                Data.ConcreteSeries retVal = GetSeries(patientIdentifier, catheterLocation, analyteCode) as Data.ConcreteSeries;
                if (retVal == null)
                {
                    // The series is added to the list first and then filled in, which is harmless
                    // only because the mutex is held.
                    retVal = new Data.ConcreteSeries();
                    theSeries.Add(retVal);
                    retVal.AnalyteCode = analyteCode;
                    retVal.CatheterLocation = catheterLocation;
                    // Resolves the analyte from its code and uses the analyte's presentation unit
                    // as the series display unit.
                    retVal.theAnalyte = Chemistry.Analyte.GetAnalyteFromCode(analyteCode);
                    retVal.DisplayUnit = retVal.theAnalyte.PresentationUnit.Name;
                    retVal.thePatientIdentifier = patientIdentifier;
                }
                return retVal;
            }
            finally
            {
                updateSemaphore.ReleaseMutex();
            }
        }

        /// <summary>
        /// Works in two phases. First it loads recordings that are not yet cached for the given
        /// admissions and appends their points to series. Then it prunes series that belong to no
        /// active admission, along with their recordings. Recordings already cached are skipped, so
        /// their points are never added twice.
        /// </summary>
        private void RefreshSeriesFromDB(List<MILEDEX.Data.PatientAdmission> listPatAdm)
        {
            updateSemaphore.WaitOne();
            try
            {
                // The test is on activeAdmissions, not the argument. With no active admission
                // nothing is loaded, but pruning still runs and removes every series.
                if (activeAdmissions.Count > 0)
                {
                    theDBController.OpenDatabase();
                    try
                    {
                        foreach (MILEDEX.Data.PatientAdmission aPatAdm in listPatAdm.ToArray())
                        {
                            List<MILEDEX.Data.Recording> recordingForAdmission;
                            // When all admissions of a patient are included, recordings are
                            // fetched by PatientID. Otherwise they are fetched by the admission's
                            // database identity.
                            if (aPatAdm.PatientID.Length > 0 && IncludeAllAdmissionsForPatient)
                                recordingForAdmission = theDBController.GetRecordings(aPatAdm.PatientID);
                            else
                                recordingForAdmission = theDBController.GetRecordings(aPatAdm.IdentityDB);
                            foreach (MILEDEX.Data.Recording aRecording in recordingForAdmission)
                            {
                                MILEDEX.Data.Recording existingRecording = null;
                                // Linear search of the cache by IdentityDB. A found recording
                                // means its points are already in a series.
                                foreach (MILEDEX.Data.Recording exRec in theRecordings)
                                    if (exRec.IdentityDB.Equals(aRecording.IdentityDB))
                                    {
                                        existingRecording = exRec;
                                        break;
                                    }
                                if (existingRecording == null)
                                {
                                    theRecordings.Add(aRecording);
                                    // The series key comes from the admission being refreshed, so
                                    // recordings from a patient's earlier admissions land in the
                                    // same patient-keyed series.
                                    MILEDEX.Data.ConcreteSeries theSeries = GetSeriesCreateIfNeeded(CreatePatientIdentifier(aPatAdm), aRecording.CatheterLocation, aRecording.AnalyteCode);

                                    theSeries.BeginLock();
                                    try
                                    {
                                        // Measurements are stored in the analyte's storage unit
                                        // and shown in its presentation unit. If the factor were
                                        // 2, a stored 3.5 would become 7.0 here.
                                        double analyteFactor = Chemistry.Unit.Convert(theSeries.theAnalyte.StorageUnit,
                                                                                      theSeries.theAnalyte.PresentationUnit, 
                                                                                      theSeries.theAnalyte);

                                        foreach (MILEDEX.SeriesBase.XYPointMD pt in theDBController.GetMDMeasurements(aRecording.IdentityDB))
                                        {
                                            // Points with status MANUALLY_DISCARDED, or with raw
                                            // status value -1, are not loaded into the series.
                                            if ((pt.SampleStatus != SeriesBase.SampleStatusCode.MANUALLY_DISCARDED)
                                                && ((int)pt.SampleStatus != -1)
                                                )
                                            {
                                                // Skips the multiplication when the units already
                                                // agree.
                                                if (analyteFactor != 1.0)
                                                    pt.Concentration = analyteFactor * pt.Concentration;
                                                theSeries.theXYPoints.Add(pt);
                                            }
                                        }
                                        theSeries.Sort();
                                        // Window messages handled here run on this thread, which
                                        // already owns updateSemaphore, so handlers that take it
                                        // do not block; the admissions are walked on a copy, as
                                        // such a handler may add one.
                                        Application.DoEvents();
                                    }
                                    finally
                                    {
                                        theSeries.EndLock();
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        theDBController.CloseDatabase();
                    }
                }
                // Pruning phase. It runs backwards so that RemoveAt(i) on theSeries is safe.
                for (int i = theSeries.Count - 1; i >= 0; i--)
                {
                    SeriesBase.Series aSeries = theSeries[i];
                    bool found = false;
                    foreach (MILEDEX.Data.PatientAdmission pAdm in activeAdmissions)
                    {
                        // Matches both keys CreatePatientIdentifier can produce: the admission
                        // Guid and the PatientID.
                        if (aSeries.thePatientIdentifier.Equals(pAdm.UniqueID)
                            || aSeries.thePatientIdentifier.Equals(pAdm.PatientID))
                        {
                            found = true;
                            break;
                        }
                    }
                    // Series of active admissions keep only points whose recording is still
                    // cached. Other series are removed entirely.
                    if (found)
                    {
                        // Caches the last recording id found valid, so consecutive points from the
                        // same recording skip the search. Example with ids from the end 7,5,5 and
                        // 7 not cached: 7 is removed, the first 5 is found and cached, and the
                        // second 5 is skipped.
                        int theRecordingIdentityDB = int.MinValue;
                        bool validRecording = false;

                        // for this series, check to see if all recordings there are actually active
                        for (int j = aSeries.theXYPoints.Count - 1; j >= 0; j--)
                        {
                            MILEDEX.SeriesBase.XYPointMD theXYPoint = aSeries.theXYPoints[j] as MILEDEX.SeriesBase.XYPointMD;
                            // After a failed lookup validRecording stays false, so each following
                            // point is checked again even if it has the same id.
                            if (theXYPoint.RecordingIdentityDB != theRecordingIdentityDB || !validRecording)
                            {
                                validRecording = false;
                                foreach (Data.Recording aRecording in theRecordings)
                                {
                                    if (aRecording.IdentityDB.Equals(theXYPoint.RecordingIdentityDB))
                                    {
                                        theRecordingIdentityDB = aRecording.IdentityDB;
                                        validRecording = true;
                                        break;
                                    }
                                }
                                // Removing at j is safe because j counts down.
                                if (!validRecording)
                                {
                                    aSeries.theXYPoints.RemoveAt(j);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Collects the distinct recording ids of a series that is being dropped,
                        // so those recordings can be uncached and read again on a later refresh.
                        List<int> activeRecordingIDDB = new List<int>();
                        int theRecordingIdentityDB = int.MinValue;
                        // collect the recordings used by this series
                        for (int j = aSeries.theXYPoints.Count - 1; j >= 0; j--)
                        {
                            MILEDEX.SeriesBase.XYPointMD theXYPoint = aSeries.theXYPoints[j] as MILEDEX.SeriesBase.XYPointMD;
                            // Dedup trace with ids read from the end as 3,3,4,3: 3 is added, the
                            // second 3 is skipped, 4 reaches index 0 without a match and is added,
                            // and the last 3 matches. The result is [3,4].
                            if (activeRecordingIDDB.Count == 0)
                            {
                                theRecordingIdentityDB = theXYPoint.RecordingIdentityDB;
                                activeRecordingIDDB.Add(theRecordingIdentityDB);
                            }
                            else if (theXYPoint.RecordingIdentityDB != theRecordingIdentityDB)
                            {
                                // Scans from the newest id backwards and adds the id only when
                                // index 0 is reached without a match.
                                theRecordingIdentityDB = theXYPoint.RecordingIdentityDB;
                                for (int ii = activeRecordingIDDB.Count - 1; ii >= 0; ii--)
                                {
                                    if (activeRecordingIDDB[ii] == theRecordingIdentityDB)
                                        break;
                                    if (ii == 0)
                                        activeRecordingIDDB.Add(theRecordingIdentityDB);
                                }
                            }
                        }
                        // The series goes first, then every cached recording whose id was
                        // collected.
                        theSeries.RemoveAt(i);
                        // remove the corresponding recordings
                        for (int k = theRecordings.Count - 1; k >= 0; k--)
                        {
                            // The inner break stops after one removal, so each recording is
                            // removed at most once.
                            MILEDEX.Data.Recording rec = theRecordings[k];
                            foreach (int id in activeRecordingIDDB)
                            {
                                if (rec.IdentityDB.Equals(id))
                                {
                                    theRecordings.RemoveAt(k);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                // Forces a garbage collection after every refresh, before the mutex is released.
                // Being in finally, the release also happens when loading throws.
                GC.Collect();
                updateSemaphore.ReleaseMutex();
            }
        }

        /// <summary>
        /// Creates an admission with no patient, points the listed vials at it, stores it with the
        /// machine serial number and a null patient id, and makes it active. It is announced with a
        /// null patient only after the mutex is released.
        /// </summary>
        internal MILEDEX.Data.PatientAdmission BeginNewPatientAdmission(int[] vialPositionNumber)
        {
            MILEDEX.Data.PatientAdmission retVal = null;
            MILEDEX.Data.Patient nullPatient = null;
            updateSemaphore.WaitOne();
            try
            {
                retVal = new Data.PatientAdmission();
                retVal.AdmissionDate = DateTime.Now;
                Guid admissionGuid;
                string nullString = null;

                // Every known location with a listed number now serves the new admission,
                // replacing any earlier assignment. Numbers that match no location are ignored.
                foreach (int vpn in vialPositionNumber)
                {
                    foreach (VialLocation vl in knownVialLocations)
                    {
                        if (vl.VialNumber == vpn)
                            vl.activePatientAdmission = retVal;
                    }
                }

                // The database supplies both the integer identity and the Guid.
                // CreatePatientIdentifier later uses that Guid while no patient is set.
                retVal.IdentityDB = theDBController.AddPatientAdmission(theMachine.SerialNo, nullString, retVal.AdmissionDate, out admissionGuid);
                retVal.UniqueID = admissionGuid;

                activeAdmissions.Add(retVal);
                // Loads data for the new admission only. The pruning phase still applies to all
                // series.
                RefreshSeriesFromDB(new List<MILEDEX.Data.PatientAdmission>() { retVal });
            }
            finally
            {
                updateSemaphore.ReleaseMutex();
            }
            // Raised outside updateSemaphore, under lock(this).
            SendAdmissionChange(nullPatient, retVal);
            return retVal;
        }
        /// <summary>
        /// Locations in the list go to patAdm. Locations outside the list that served patAdm are
        /// cleared, and all others are untouched. Example: an admission on 1 and 2 called with
        /// [2,3] loses 1, keeps 2 and takes 3 from whatever held it. An empty array frees all of
        /// its vials.
        /// </summary>
        internal void ReassignVialLocations(MILEDEX.Data.PatientAdmission patAdm, int[] newVialPositionNumbers)
        {
            updateSemaphore.WaitOne();
            try
            {
                foreach (VialLocation vl in knownVialLocations)
                {
                    bool matchFound = false;
                    foreach (int vpn in newVialPositionNumbers)
                    {
                        if (vpn == vl.VialNumber)
                        {
                            matchFound = true;
                            break;
                        }
                    }

                    if (matchFound)
                        vl.activePatientAdmission = patAdm;
                    else if (patAdm.Equals(vl.activePatientAdmission))
                        vl.activePatientAdmission = null;
                }
            }
            finally
            {
                updateSemaphore.ReleaseMutex();
            }
        }

        /// <summary>
        /// Closes an admission: stores the end date, hands its data to BackgroundDataHandler for
        /// encoding, removes it from the active list, frees its vials, then prunes patients and
        /// series. With a null pa, only the pruning and refresh run.
        /// </summary>
        internal void EndPatientAdmission(MILEDEX.Data.PatientAdmission pa, bool synchronously)
        {
            MILEDEX.Data.Patient aPatient = null;
            updateSemaphore.WaitOne();
            try
            {
                if (null != pa)
                {
                    // The patient is looked up before the admission leaves the active list, while
                    // the patient is still listed.
                    aPatient = GetActivePatientFromId(pa.PatientID);
                    DateTime endDate = DateTime.Now;
                    // The same timestamp goes to the database and to the in-memory admission.
                    theDBController.UpdateAdmissionEndDate(pa.UniqueID, endDate);
                    pa.AdmissionEndDate = endDate;

                    List<MILEDEX.Data.PatientAdmission> admissionsToUse = new List<MILEDEX.Data.PatientAdmission>();
                    // With IncludeAllAdmissionsForPatient set, every stored admission of the
                    // patient is encoded, not just this one.
                    if (IncludeAllAdmissionsForPatient && pa.PatientID.Length > 0)
                        admissionsToUse.AddRange(theDBController.GetAdmissionsForPatient(pa.PatientID));
                    else
                        admissionsToUse.Add(pa);

                    // Passes the live recording and series lists together with updateSemaphore.
                    // This happens before the refresh below prunes this admission's series. The
                    // synchronously flag is forwarded as given.
                    if (admissionsToUse.Count > 0)
                        BackgroundDataHandler.GetUniqueInstance().EncodePatient(admissionsToUse, aPatient, theRecordings, theSeries, theMachine.SerialNo, synchronously, updateSemaphore);

                    // Removes only the first admission equal to pa.
                    for (int i = activeAdmissions.Count - 1; i >= 0; i--)
                    {
                        MILEDEX.Data.PatientAdmission otherPa = activeAdmissions[i];
                        if (pa.Equals(otherPa))
                        {
                            activeAdmissions.RemoveAt(i);
                            break;
                        }
                    }
                    // An empty list clears every vial that pointed at pa.
                    ReassignVialLocations(pa, new int[0]);
                }
                // Drops the patient unless another active admission still refers to them.
                RemoveUnassignedPatients();
                // The pruning phase now removes series that no remaining active admission matches.
                RefreshSeriesFromDB(activeAdmissions);
            }
            finally
            {
                updateSemaphore.ReleaseMutex();
            }

            // Raised after the mutex is released. pa may be null here.
            SendAdmissionChange(aPatient, pa);
        }

        /// <summary>
        /// Lets a caller hold updateSemaphore across several calls. It must be paired with
        /// EndUpdate on the same thread, since only the owning thread may release a Mutex.
        /// </summary>
        internal void BeginUpdate()
        {
            updateSemaphore.WaitOne();
        }
        /// <summary>
        /// Throws if the calling thread does not own the mutex.
        /// </summary>
        internal void EndUpdate()
        {
            updateSemaphore.ReleaseMutex();
        }
        /// <summary>
        /// Writes the patient and note to the database for any admission. With onlyActive false it
        /// returns right there, and finally releases the mutex with no memory change, refresh or
        /// notification.
        /// </summary>
        internal void SetPatientForAdmission(MILEDEX.Data.PatientAdmission patAdm, MILEDEX.Data.Patient aPatient, string admissionNote, bool onlyActive)
        {
            MILEDEX.Data.PatientAdmission changePa = null;
            updateSemaphore.WaitOne();
            try
            {
                // The database write happens before the active-admission check, so it stays even
                // when the exception below is thrown.
                theDBController.SetPatientForAdmission(patAdm.IdentityDB, aPatient, admissionNote);
                if (onlyActive)
                    changePa = GetActivePatientAdmissionFromUniqueID(patAdm.UniqueID);
                else
                    return;
                // onlyActive requires the admission to be in the active list by UniqueID.
                if (changePa == null)
                    throw new ApplicationException("No match found for the given patient admission");
                changePa.Note = admissionNote;
                // A null patient detaches the admission: its PatientID becomes empty and its
                // series key falls back to the Guid.
                if (aPatient == null)
                {
                    changePa.PatientID = "";
                }
                else
                {
                    changePa.PatientID = aPatient.PatientID;
                    // Adds the patient when the backward scan reaches index 0 without an Equals
                    // match. The loop does not run on an empty list, which is why Count is checked
                    // after it.
                    for (int i = activePatients.Count - 1; i >= 0; i--)
                    {
                        if (activePatients[i].Equals(aPatient))
                            break;
                        if (i == 0)
                            activePatients.Add(aPatient);
                    }
                    if (activePatients.Count == 0)
                        activePatients.Add(aPatient);
                }
                // Removes any patient that this reassignment left without an admission.
                RemoveUnassignedPatients();
            }
            finally
            {
                updateSemaphore.ReleaseMutex();
            }

            // Runs after the release because RefreshSeriesFromDB takes updateSemaphore itself. The
            // admission now carries its new PatientID.
            RefreshSeriesFromDB(new List<MILEDEX.Data.PatientAdmission>() { changePa });
            // Refreshed with the caller's admission object, outside updateSemaphore.
            RefreshEventSeriesFromDB(patAdm);
            SendAdmissionChange(aPatient, patAdm);
        }

        /// <summary>
        /// Rejects deleting an admission that is still active. The check runs under the mutex and
        /// the deletion after it is released.
        /// </summary>
        internal void DeleteAdmission(Guid admissionGuid)
        {
            updateSemaphore.WaitOne();
            try
            {
                foreach (MILEDEX.Data.PatientAdmission pa in activeAdmissions)
                    if (pa.UniqueID.Equals(admissionGuid))
                        throw new ApplicationException("Can not delete an active admission");
            }
            finally
            {
                updateSemaphore.ReleaseMutex();
            }

            theDBController.DeleteAdmission(admissionGuid);
        }
        /// <summary>
        /// Refuses while the patient is active. Otherwise it deletes the patient's database rows
        /// and the background data files stored under the ID.
        /// </summary>
        internal void DeletePatient(string patientID)
        {
            updateSemaphore.WaitOne();
            MILEDEX.Data.Patient aPatient;
            try
            {
                aPatient = GetActivePatientFromId(patientID);
            }
            finally
            {
                updateSemaphore.ReleaseMutex();
            }
            // Active means present in activePatients with an exactly equal ID.
            if (null != aPatient)
                throw new ApplicationException("Deactivate the patient first!");

            // Deletes the database rows first, then the files kept by BackgroundDataHandler.
            theDBController.DeletePatient(patientID);
            BackgroundDataHandler.GetUniqueInstance().DropAdmissionDataFiles(patientID);
        }
        /// <summary>
        /// Renames a patient. The database is updated first, then the in-memory patient and every
        /// active admission under the old ID, each admission being announced. The series are then
        /// refreshed and files under the old ID dropped.
        /// </summary>
        internal void UpdatePatient(string currentPatientID, MILEDEX.Data.Patient newPatientInfo)
        {
            // Thrown before the mutex is taken, so nothing has changed yet.
            if (null == newPatientInfo)
                throw new ApplicationException("newPatientInfo MUST be assigned");
            updateSemaphore.WaitOne();
            try
            {
                // Update the DB
                theDBController.UpdatePatient(currentPatientID, newPatientInfo);

                // Handle objects with memory based info
                MILEDEX.Data.Patient patInfo = GetActivePatientFromId(currentPatientID);
                // The patient object is updated in place, so every holder of that instance sees
                // the new ID and name.
                if (null != patInfo)
                {
                    patInfo.PatientID = newPatientInfo.PatientID;
                    patInfo.FirstName = newPatientInfo.FirstName;
                    patInfo.LastName = newPatientInfo.LastName;
                }
                foreach (MILEDEX.Data.PatientAdmission pAdm in activeAdmissions)
                {
                    // Admissions match case-insensitively, while the patient lookup above needs an
                    // exact match. Admissions without a patient are skipped.
                    if (pAdm.PatientID.Length > 0 && currentPatientID.ToUpper().Equals(pAdm.PatientID.ToUpper()))
                    {
                        pAdm.PatientID = newPatientInfo.PatientID;
                        SendAdmissionChange(patInfo, pAdm);
                    }
                }
                // Recordings already cached are not reloaded, but pruning still runs against the
                // renamed admissions.
                RefreshSeriesFromDB(activeAdmissions);
                // Drops the background data files still stored under the old ID.
                BackgroundDataHandler.GetUniqueInstance().DropAdmissionDataFiles(currentPatientID);
            }
            finally
            {
                updateSemaphore.ReleaseMutex();
            }
        }

        /// <summary>
        /// Reads straight from the database, without the mutex.
        /// </summary>
        internal MILEDEX.Data.Patient[] GetAllPatients()
        {
            return DBController.GetUniqueInstance().GetAllPatients();
        }

        /// <summary>
        /// Distinct catheter locations over all series, in the order first seen. Contains is
        /// case-sensitive, so two spellings differing only in case are both listed.
        /// </summary>
        internal string[] GetActiveCatheterLocations()
        {
            updateSemaphore.WaitOne();
            try
            {
                List<string> catheterLocationList = new List<string>();
                foreach (SeriesBase.Series s in theSeries)
                {
                    if (!catheterLocationList.Contains(s.CatheterLocation))
                        catheterLocationList.Add(s.CatheterLocation);
                }
                return catheterLocationList.ToArray();
            }
            finally
            {
                updateSemaphore.ReleaseMutex();
            }
        }

        /// <summary>
        /// Same as above, limited to series whose identifier Equals the given string.
        /// </summary>
        internal string[] GetActiveCatheterLocations(string pi)
        {
            updateSemaphore.WaitOne();
            try
            {
                List<string> catheterLocationList = new List<string>();
                foreach (SeriesBase.Series s in theSeries)
                {
                    if (s.thePatientIdentifier.Equals(pi) && !catheterLocationList.Contains(s.CatheterLocation))
                        catheterLocationList.Add(s.CatheterLocation);
                }
                return catheterLocationList.ToArray();
            }
            finally
            {
                updateSemaphore.ReleaseMutex();
            }
        }

        /// <summary>
        /// Distinct analyte codes over all series, in the order first seen.
        /// </summary>
        internal string[] GetActiveAnalyteCodes()
        {
            updateSemaphore.WaitOne();
            try
            {
                List<string> analyteCodeList = new List<string>();
                foreach (SeriesBase.Series s in theSeries)
                {
                    if (!analyteCodeList.Contains(s.AnalyteCode))
                        analyteCodeList.Add(s.AnalyteCode);
                }
                return analyteCodeList.ToArray();
            }
            finally
            {
                updateSemaphore.ReleaseMutex();
            }
        }

        /// <summary>
        /// The analyte code must match exactly, the catheter location case-insensitively, and the
        /// identifier by Equals. Returns null when nothing matches.
        /// </summary>
        internal SeriesBase.Series GetSeries(SeriesBase.PatientIdentifier patientIdentifier, string catheterLocation, string analyteCode)
        {
            updateSemaphore.WaitOne();
            try
            {
                foreach (SeriesBase.Series s in theSeries)
                {
                    if (s.AnalyteCode.Equals(analyteCode)
                        && s.CatheterLocation.ToUpper().Equals(catheterLocation.ToUpper())
                        && s.thePatientIdentifier.Equals(patientIdentifier)
                        )
                    {
                        // Each successful lookup sorts the series before returning it.
                        s.Sort();
                        return s;
                    }
                }
                return null;
            }
            finally
            {
                updateSemaphore.ReleaseMutex();
            }
        }

        /// <summary>
        /// Never returns null. A missing series is created empty and registered, so later AddEvent
        /// and ChangeEvent calls find it.
        /// </summary>
        internal SeriesBase.EventSeries GetEventSeries(SeriesBase.PatientIdentifier patientIdentifier)
        {
            updateSemaphore.WaitOne();
            try
            {
                foreach (SeriesBase.EventSeries s in theEventSeries)
                {
                    if (s.thePatientIdentifier.Equals(patientIdentifier))
                        return s;
                }
                // Creating here means a plain lookup can grow theEventSeries.
                SeriesBase.EventSeries retval = new SeriesBase.EventSeries();
                retval.thePatientIdentifier = patientIdentifier;

                theEventSeries.Add(retval);
                return retval;
            }
            finally
            {
                updateSemaphore.ReleaseMutex();
            }
        }

        /// <summary>
        /// Formats a patient's events with the current export server. Without a server it returns
        /// an empty string.
        /// </summary>
        internal string BuildEventList(MILEDEX.Data.Patient pat, bool forceXMLFormatted)
        {
            StringWriterWithEncoding sw = new StringWriterWithEncoding(Encoding.UTF8);
            // Looking up by PatientID creates an empty event series for the patient if none exists
            // yet.
            MILEDEX.SeriesBase.EventSeries theThisSeries = GetEventSeries(new MILEDEX.SeriesBase.PatientIdentifier(pat.PatientID));
            for (int i = 0; i < theThisSeries.theEventPoints.Count; i++)
            {
                MILEDEX.SeriesBase.EventPoint theEventPoint = (MILEDEX.SeriesBase.EventPoint)theThisSeries.theEventPoints[i];
                // The server supplies the format: AppendEventXML when XML is forced, otherwise its
                // own AppendEvent.
                if (theDataServerTcp != null)
                {
                    if (forceXMLFormatted)
                        theDataServerTcp.AppendEventXML(sw, pat, theEventPoint.Time, theEventPoint.EventText);
                    else
                        theDataServerTcp.AppendEvent(sw,
                            pat,
                            theEventPoint.Time,
                            theEventPoint.EventText);
                }
            }
            // The writer was created with UTF-8 encoding.
            return sw.ToString();
        }
        /// <summary>
        /// Stores the event under the first active admission whose PatientID the identifier Equals,
        /// adds it to an existing event series, and sends it only when such an admission was found.
        /// </summary>
        internal void AddEvent(MILEDEX.SeriesBase.PatientIdentifier patIdent, DateTime timestamp, string text)
        {
            updateSemaphore.WaitOne();
            try
            {
                MILEDEX.Data.PatientAdmission tmpPatAdmission = null;
                // ActivePatientAdmissions re-enters updateSemaphore, which this thread already
                // owns.
                foreach (MILEDEX.Data.PatientAdmission pa in this.ActivePatientAdmissions)
                {
                    if (patIdent.Equals(pa.PatientID))
                    {
                        DBController.GetUniqueInstance().AddEvent(pa.IdentityDB, timestamp, text);
                        tmpPatAdmission = pa;
                        break;
                    }
                }
                // An event series is updated only if one exists. None is created here.
                foreach (SeriesBase.EventSeries es in this.theEventSeries)
                {
                    if (es.thePatientIdentifier.Equals(patIdent))
                    {
                        es.BeginLock();
                        es.theEventPoints.Add(new SeriesBase.EventPoint(timestamp, text));
                        es.Sort();
                        es.EndLock();
                        break;
                    }
                }

                // The send is skipped without a matching active admission, although the in-memory
                // series may already have been updated.
                if (OnSendEvent != null && tmpPatAdmission != null)
                    OnSendEvent(null, tmpPatAdmission, timestamp, text);
            }
            finally
            {
                updateSemaphore.ReleaseMutex();
            }
        }
        /// <summary>
        /// The database result from ChangeEvent is discarded here.
        /// </summary>
        internal void ModifyEvent(MILEDEX.SeriesBase.PatientIdentifier patIdent, DateTime timestamp, string text, DateTime newTimestamp, string newText)
        {
            ChangeEvent(patIdent, timestamp, text, false, newTimestamp, newText);
        }

        /// <summary>
        /// Returns whether the database delete succeeded for the patient's active admission.
        /// </summary>
        internal bool DeleteEvent(MILEDEX.SeriesBase.PatientIdentifier patIdent, DateTime timestamp, string text)
        {
            return ChangeEvent(patIdent, timestamp, text, true, timestamp, null);
        }

        /// <summary>
        /// Deletes or modifies an event the way AddEvent adds one: in the database for the patient's
        /// active admission, in the event series in memory, and at the connected data server.
        /// </summary>
        private bool ChangeEvent(MILEDEX.SeriesBase.PatientIdentifier patIdent, DateTime timestamp, string text, bool delete, DateTime newTimestamp, string newText)
        {
            // done reflects only the database call. It stays false when no active admission
            // matches, even if the in-memory event changes.
            bool done = false;
            MILEDEX.Data.PatientAdmission tmpPatAdmission = null;
            updateSemaphore.WaitOne();
            try
            {
                // Only the first matching active admission is updated in the database.
                foreach (MILEDEX.Data.PatientAdmission pa in this.ActivePatientAdmissions)
                {
                    if (patIdent.Equals(pa.PatientID))
                    {
                        done = delete ? DBController.GetUniqueInstance().DeleteEvent(pa.IdentityDB, timestamp, text)
                                      : DBController.GetUniqueInstance().ModifyEvent(pa.IdentityDB, timestamp, text, newTimestamp, newText);
                        tmpPatAdmission = pa;
                        break;
                    }
                }
                // Matches on both time and text. Only the last matching point is changed, since
                // the scan runs from the end and stops at the first hit.
                foreach (SeriesBase.EventSeries es in this.theEventSeries)
                {
                    if (es.thePatientIdentifier.Equals(patIdent))
                    {
                        es.BeginLock();
                        for (int i = es.theEventPoints.Count - 1; i >= 0; i--)
                        {
                            SeriesBase.EventPoint ep = (SeriesBase.EventPoint)es.theEventPoints[i];
                            if (ep.Time == timestamp && ep.EventText == text)
                            {
                                if (delete)
                                    es.theEventPoints.RemoveAt(i);
                                else
                                {
                                    ep.Time = newTimestamp;
                                    ep.EventText = newText;
                                }
                                break;
                            }
                        }
                        // Re-sorts because a modified timestamp can move the point.
                        es.Sort();
                        es.EndLock();
                        break;
                    }
                }

                // The modify notification carries the old timestamp with the old and new texts.
                // newTimestamp is not sent.
                if (tmpPatAdmission != null)
                {
                    if (delete && OnSendEventDelete != null)
                        OnSendEventDelete(null, tmpPatAdmission, timestamp, text);
                    if (!delete && OnSendEventModify != null)
                        OnSendEventModify(null, tmpPatAdmission, timestamp, text, newText);
                }
                return done;
            }
            finally
            {
                updateSemaphore.ReleaseMutex();
            }
        }

        /// <summary>
        /// Stores a patient sample result, adds the point to the patient's series in memory and sends
        /// it to the connected data server.
        /// </summary>
        internal void AddMDMeasurement(int recordingIdentityDB, Calibration theCalibration, string analyteCode, string analyteUnit, DateTime measurementTime, DateTime injectionTime, uint attempt, string vialID, int vialNr, string operatorIdentity, double concentration, SeriesBase.SampleStatusCode measurementStatus, uint waterValue, uint offset, double A, double B, double C, double D, uint[] samples, uint[] times)
        {
            // The database insert comes first and outside the mutex. The point reaches memory and
            // the export server only if its recording is cached and its admission is active.
            DBController.GetUniqueInstance().AddMDMeasurement(recordingIdentityDB, theCalibration, measurementTime, injectionTime, attempt, vialID, concentration, measurementStatus, waterValue, offset, A, B, C, D, samples, times);
            MILEDEX.Data.PatientAdmission patAdm = null;
            MILEDEX.Data.Patient pat = null;
            string catheterLocation = "";
            updateSemaphore.WaitOne();
            try
            {
                // Only cached recordings are found. An uncached one leaves patAdm null, so the
                // point is stored but neither shown nor sent.
                MILEDEX.Data.Recording aRecording = InternalGetRecording(recordingIdentityDB);
                if (aRecording != null)
                {
                    catheterLocation = aRecording.CatheterLocation;
                    // Maps the recording back to its admission through the admission's database
                    // identity.
                    patAdm = GetActivePatientAdmissionFromIdentityDB(aRecording.AdmissionCodeDB);
                }
                // From here on the series key follows the admission's current patient.
                if (patAdm != null)
                {
                    pat = GetActivePatientFromId(patAdm.PatientID);
                    MILEDEX.Data.ConcreteSeries aSeries = GetSeriesCreateIfNeeded(CreatePatientIdentifier(patAdm), catheterLocation, analyteCode);
                    aSeries.BeginLock();
                    try
                    {
                        // The in-memory value is scaled to the presentation unit, while the export
                        // below gets the raw concentration together with both unit names.
                        double analyteFactor = Chemistry.Unit.Convert(aSeries.theAnalyte.StorageUnit, aSeries.theAnalyte.PresentationUnit, aSeries.theAnalyte);
                        aSeries.theXYPoints.Add(new SeriesBase.XYPointMD(measurementTime, analyteFactor * concentration, analyteUnit, attempt, measurementStatus, recordingIdentityDB, vialID));
                        aSeries.Sort();
                    }
                    finally
                    {
                        aSeries.EndLock();
                    }
                }
            }
            finally
            {
                updateSemaphore.ReleaseMutex();
            }
            // The send happens after the mutex is released, under lock(this) so it cannot overlap
            // a change of export server.
            lock (this)
            {
                if (OnSendMDMeasurement != null && patAdm != null)
                    OnSendMDMeasurement(pat, patAdm, analyteCode, analyteUnit, Chemistry.Analyte.GetAnalyteFromCode(analyteCode).PresentationUnit.Name, catheterLocation, measurementTime, attempt, false, vialID, vialNr, operatorIdentity, concentration, measurementStatus, waterValue, offset, samples);
            }
        }
        /// <summary>
        /// Returns the cached recording for this admission, analyte and case-insensitive catheter
        /// location, or creates one in the database starting now and caches it.
        /// </summary>
        internal MILEDEX.Data.Recording GetRecording(MILEDEX.Data.PatientAdmission patAdmission, string catheterLocation, string analyteCode)
        {
            updateSemaphore.WaitOne();
            try
            {
                // A closed admission never gets a new or existing recording.
                if (patAdmission.Closed)
                    throw new ApplicationException("Can not analyze for this closed admission");

                // Only the in-memory cache is searched, so a recording that is stored but not
                // cached results in a new one.
                foreach (MILEDEX.Data.Recording existingRecording in theRecordings)
                {
                    if (existingRecording.AdmissionCodeDB.Equals(patAdmission.IdentityDB)
                        && existingRecording.AnalyteCode.Equals(analyteCode)
                        && existingRecording.CatheterLocation.ToUpper().Equals(catheterLocation.ToUpper()))
                    {
                        return existingRecording;
                    }
                }

                // AdmissionCodeDB links the recording to its admission for AddMDMeasurement and
                // for pruning.
                MILEDEX.Data.Recording newRecording = new MILEDEX.Data.Recording();
                newRecording.AnalyteCode = analyteCode;
                newRecording.CatheterLocation = catheterLocation;
                newRecording.StartTime = DateTime.Now;

                // The database assigns the recording's identity.
                newRecording.IdentityDB = theDBController.AddRecording(patAdmission.IdentityDB, analyteCode, catheterLocation, newRecording.StartTime);
                newRecording.AdmissionCodeDB = patAdmission.IdentityDB;

                theRecordings.Add(newRecording);
                return newRecording;
            }
            finally
            {
                updateSemaphore.ReleaseMutex();
            }
        }
        /// <summary>
        /// Takes no lock of its own. Callers such as AddMDMeasurement hold updateSemaphore.
        /// </summary>
        private MILEDEX.Data.Recording InternalGetRecording(int recordingIdentityDB)
        {
            foreach (MILEDEX.Data.Recording aRecording in theRecordings)
            {
                if (aRecording.IdentityDB == recordingIdentityDB)
                    return aRecording;
            }
            return null;
        }

        /// <summary>
        /// ASTM servers get the message as raw text with the timeout. XML servers get it with the
        /// patient and admission. Any other server type gets nothing.
        /// </summary>
        internal void SendEventsToRemote(MILEDEX.Data.Patient pat, MILEDEX.Data.PatientAdmission patAdm, string totalMessage, int timeout)
        {
            lock (this)
            {
                // The route is chosen by runtime type, under lock(this).
                if (theDataServerTcp is MILEDEX.CoreLibrary.DataServerASTM)
                {
                    if (OnSendTextToRemote != null)
                        OnSendTextToRemote(totalMessage, timeout);
                }
                else if (theDataServerTcp is MILEDEX.CoreLibrary.DataServerXML)
                {
                    if (OnSendAllEvents != null)
                        OnSendAllEvents(pat, patAdm, totalMessage);
                }
            }
        }

        /// <summary>
        /// Only XML servers receive the line, with a timeout of 0.
        /// </summary>
        internal void SendStringToRemote(String line)
        {
            if (theDataServerTcp is MILEDEX.CoreLibrary.DataServerXML)
            {
                if (OnSendTextToRemote != null)
                    OnSendTextToRemote(line, 0);
            }
        }

        /// <summary>
        /// The result is always stored in the database. It is sent only when a server is
        /// subscribed, with the lot number derived from the rack data.
        /// </summary>
        internal void AddControlSample(int calibrationDbId, 
            uint rackType, 
            uint rackIndividualCode, 
            DateTime rackExpireDate,
            string analyte,
            string concentrationUnit,
            DateTime controlSampleTime,
            string operatorIdentity,
            double concentration,
            uint waterLevel,
            uint offset,
            uint attempt,
            SeriesBase.SampleStatusCode measurementStatus,
            double A,
            double B,
            double C,
            double D,
            uint[] points,
            uint[] times)
        {
            // The rack fields are not passed to the database. They only build the lot number for
            // the export.
            DBController.GetUniqueInstance().AddControlSample(calibrationDbId,
                analyte,
                controlSampleTime,
                concentration,
                waterLevel,
                offset,
                attempt,
                measurementStatus,
                A,
                B,
                C,
                D,
                points,
                times
                );
            // Holds lock(this) so the subscription cannot change during the send.
            lock (this)
            {
                if (OnSendControlSample != null)
                {
                    string LotNumber = "";
                    try
                    {
                        DateTime dt;
                        // If encoding throws, the exception is swallowed and an empty lot number
                        // is sent. The out date is not used.
                        MILEDEX.Common.RackCodeConverter.Encode(rackType, rackExpireDate, rackIndividualCode, out LotNumber, out dt);
                    }
                    catch { }
                    OnSendControlSample(LotNumber, analyte, concentrationUnit, Chemistry.Analyte.GetAnalyteFromCode(analyte).PresentationUnit.Name, controlSampleTime, operatorIdentity, concentration, waterLevel, offset, attempt, measurementStatus, null);
                }
            }
        }

        /// <summary>
        /// Stores the auto control result with the calibrator type code. It is exported only when
        /// ASTMQC is set.
        /// </summary>
        internal void AddAutoControlSample(int calibrationDbId, string analyte, string concentrationUnit, DateTime controlSampleTime, string operatorIdentity, double concentration, uint waterLevel, uint offset, uint attempt, SeriesBase.SampleStatusCode measurementStatus, double A, double B, double C, double D, uint[] points, uint[] times, CalibratorType theCalibratorType, MILEDEX.ViewLibrary.Enumerations.AutoControlResultEnum autoControlResult, string LotNumber)
        {
            DBController.GetUniqueInstance().AddAutoControlSample(calibrationDbId,
                analyte,
                controlSampleTime,
                concentration,
                waterLevel,
                offset,
                attempt,
                measurementStatus,
                A,
                B,
                C,
                D,
                points,
                times,
                theCalibratorType.Code,
                autoControlResult
                );
            // The database write above happens whatever ASTMQC is.
            if (ASTMQC)
            {
                lock (this)
                {
                    if (OnSendAutoControlSample != null)
                        OnSendAutoControlSample(analyte, concentrationUnit, Chemistry.Analyte.GetAnalyteFromCode(analyte).PresentationUnit.Name, controlSampleTime, operatorIdentity, concentration, waterLevel, offset, attempt, measurementStatus, null, theCalibratorType, autoControlResult, LotNumber);
                }
            }
        }

        /// <summary>
        /// Nothing is stored here. The calibration is forwarded only when ASTMQC is set and a
        /// server is subscribed.
        /// </summary>
        internal void AddCalibration(string analyte, string displayUnit, DateTime calibrationTime, string operatorIdentity, double calibrationFactor, bool valid, string linearityInterval, MILEDEX.ViewLibrary.Enumerations.CalibrationOutcome calibrationOutcome, string LotNumber)
        {
            if (ASTMQC)
            {
                lock (this)
                {
                    if (OnSendCalibration != null)
                        OnSendCalibration(analyte, displayUnit, calibrationTime, operatorIdentity, calibrationFactor, valid, linearityInterval, calibrationOutcome, LotNumber);
                }
            }
        }


        /// <summary>
        /// Reactivates a stored admission, together with its patient if it has one, reloads series
        /// for all active admissions and announces it after the mutex is released.
        /// </summary>
        internal void LoadAdmission(int admissionDBCode)
        {
            MILEDEX.Data.PatientAdmission thePatAdm = null;
            MILEDEX.Data.Patient thePatient = null;
            updateSemaphore.WaitOne();
            try
            {
                thePatAdm = theDBController.GetAdmission(admissionDBCode);
                // Contains uses Equals, so a second load does not duplicate the admission.
                if (!activeAdmissions.Contains(thePatAdm))
                {
                    activeAdmissions.Add(thePatAdm);
                }
                // Admissions without a patient add no patient and announce a null one.
                if (thePatAdm.PatientID.Length > 0)
                {
                    thePatient = theDBController.GetPatient(thePatAdm.PatientID);
                    // Adds the patient when index 0 is reached without a match. An empty list is
                    // handled by the Count check after the loop.
                    for (int i = activePatients.Count - 1; i >= 0; i--)
                    {
                        Data.Patient aPatient = activePatients[i];
                        if (thePatient.Equals(aPatient))
                            break;
                        if (i == 0)
                        {
                            activePatients.Add(thePatient);
                        }
                    }
                    if (activePatients.Count == 0)
                        activePatients.Add(thePatient);

                }
                // Refreshes every active admission, not only the loaded one.
                RefreshSeriesFromDB(activeAdmissions);
            }
            finally
            {
                updateSemaphore.ReleaseMutex();
            }

            // Raised under lock(this), outside the mutex.
            SendAdmissionChange(thePatient, thePatAdm);
        }
        /// <summary>
        /// Saves the new display unit and rescales every series of that analyte in memory. The
        /// database stays open for the whole update. With reload set, the series are refreshed
        /// afterwards.
        /// </summary>
        internal void SetDisplayUnitForAnalyte(string analyteCode, string newUnit, bool reload)
        {
            theDBController.OpenDatabase();
            try
            {
                // The analyte is resolved before the database's units and analytes are refreshed,
                // so its PresentationUnit is still the old unit.
                Chemistry.Analyte theAnalyte = Chemistry.Analyte.GetAnalyteFromCode(analyteCode);
                theDBController.UpdateDisplayUnitForAnalyte(analyteCode, newUnit);
                theDBController.RefreshUnits();
                theDBController.RefreshAnalytes();
                if (theAnalyte != null)
                {
                    // The factor converts from the old presentation unit to the new one. If it
                    // were 0.5, a shown 8.0 would become 4.0.
                    double analyteFactor = Chemistry.Unit.Convert(theAnalyte.PresentationUnit.Name, newUnit, theAnalyte.Code);
                    foreach (MILEDEX.Data.ConcreteSeries s in theSeries)
                    {
                        if (s.AnalyteCode.Equals(analyteCode))
                        {
                            // The series rescales its own points, then its analyte's presentation
                            // unit is switched to the new unit.
                            s.UpdateDisplayUnit(newUnit, analyteFactor);
                            s.theAnalyte.PresentationUnit = Chemistry.Unit.GetUnitFromName(newUnit);
                        }
                    }
                }
            }
            finally
            {
                theDBController.CloseDatabase();
            }
            // The refresh runs after the database has been closed, because RefreshSeriesFromDB
            // opens it itself.
            if (reload)
                RefreshSeriesFromDB(activeAdmissions);
        }
        /// <summary>
        /// Only recordings that are not yet cached are read again, and the pruning phase still
        /// applies.
        /// </summary>
        internal void ReloadSeriesFromDB()
        {
            RefreshSeriesFromDB(activeAdmissions);
        }

        /// <summary>
        /// Rebuilds one event series for each stored patient. Admissions without a patient get
        /// theirs later through GetEventSeries.
        /// </summary>
        internal void ReloadEventSeriesFromDB()
        {
            if (theEventSeries != null)
                theEventSeries.Clear();

            // Reads all patients, whether they are active or not.
            MILEDEX.Data.Patient[] arPats = theDBController.GetAllPatients();
            foreach (MILEDEX.Data.Patient aPat in arPats)
            {
                MILEDEX.SeriesBase.EventSeries es = theDBController.GetEvents(aPat.PatientID);
                theEventSeries.Add(es);
            }
        }

        /// <summary>
        /// Replaces every event series whose identifier matches the admission, or appends a new one
        /// if none matches.
        /// </summary>
        internal void RefreshEventSeriesFromDB(MILEDEX.Data.PatientAdmission patAdm)
        {
            // Uses the same key choice as CreatePatientIdentifier, but treats a null PatientID as
            // empty too.
            MILEDEX.SeriesBase.PatientIdentifier pi = string.IsNullOrEmpty(patAdm.PatientID) ? new MILEDEX.SeriesBase.PatientIdentifier(patAdm.UniqueID) : new MILEDEX.SeriesBase.PatientIdentifier(patAdm.PatientID);
            bool matchFound = false;

            for (int i = 0; i < theEventSeries.Count; i++)
            {
                // The loop does not stop at the first match, so every matching entry is reloaded.
                if (pi.Equals(theEventSeries[i].thePatientIdentifier))
                {
                    theEventSeries[i] = theDBController.GetEvents(patAdm.PatientID);
                    matchFound = true;
                }
            }

            // The appended series carries whatever identifier GetEvents gives it.
            if (!matchFound)
            {
                theEventSeries.Add(theDBController.GetEvents(patAdm.PatientID));
            }
        }
    }
}
