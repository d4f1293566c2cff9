/*
 * Database maintenance in two modes. The age-limit constructor thins out points, events and
 * control samples older than the reduction limit. It then, inside a DataHandler update bracket,
 * removes measurements, production tests, calibrations and background data older than the removal
 * limit, together with empty admissions. Last, it deletes unused patients and expired racks. The
 * removeAllPatientData constructor instead ends all active admissions and deletes all patient
 * data. Both modes lock the AD converter, and any exception is logged and rethrown.
 */
using System;
using System.Collections.Generic;
using MILEDEX.Commands;
using MILEDEX.CoreLibrary;
using MILEDEX.RunInformation;
using MILEDEX.DeviceProxies;
using MILEDEX.Common;

namespace MILEDEX.WorkPackages
{
    internal class DBMaintenanceWP : WorkPackage
    {
        private DateTime _ageLimitDataReduction;
        private DateTime _ageLimitDataRemoval;
        private bool _removeAllPatientData = false;

        /// <summary>
        /// Caps passed to the batch delete calls of DBController.
        /// </summary>
        private const int MAX_NO_OF_CURVEFORMS_TO_DELETE = 7;
        private const int MAX_NO_OF_SAMPLES_TO_DELETE = 7;
        private const int MAX_NO_OF_EVENTS_TO_DELETE = 7;

        private DBController theDBController = DBController.GetUniqueInstance();
        private DataHandler theDataHandler = MILEDEX.DeviceProxies.Machine.GetUniqueInstance().theDataHandler;

        /// <summary>
        /// Start time used to log how many seconds each delete stage takes.
        /// </summary>
        private DateTime aDateTime;

        internal DBMaintenanceWP(DateTime ageLimitDataReduction, DateTime ageLimitDataRemoval)
            : base()
        {
            // int.MinValue is the lowest value an int priority can take.
            this.Priority = int.MinValue;
            this._ageLimitDataReduction = ageLimitDataReduction;
            this._ageLimitDataRemoval = ageLimitDataRemoval;
        }

        /// <summary>
        /// Only true is accepted; false throws and points callers to the age-limit constructor.
        /// Priority is not set here.
        /// </summary>
        internal DBMaintenanceWP(bool removeAllPatientData)
            : base()
        {
            if (!removeAllPatientData)
                throw new System.ApplicationException("Use another constructor if not all patient data is to be deleted!");

            this._removeAllPatientData = removeAllPatientData;
        }

        private void DeleteAllPatientData()
        {
            ViewFacade theViewFacade = ViewFacade.GetUniqueInstance();

            SimpleFeedbackRI aFeedback = new RunInformation.SimpleFeedbackRI("Starting patient data removal. This might take a few minutes...");
            theViewFacade.DispatchRunInformation(aFeedback);

            MILEDEX.Data.PatientAdmission[] activeAdmissions = theDataHandler.ActivePatientAdmissions;
            // Ends the first active admission and then fetches the list again from DataHandler,
            // repeating until it is empty. Each admission is ended with true as the second
            // argument.
            while (activeAdmissions.Length > 0)
            {
                theDataHandler.EndPatientAdmission(activeAdmissions[0], true);
                activeAdmissions = theDataHandler.ActivePatientAdmissions;
            }

            theDBController.DeleteAllPatientData();
            // Cleanup gets DateTime.MaxValue here, where the age-based mode passes the removal
            // limit.
            CoreLibrary.BackgroundDataHandler.GetUniqueInstance().Cleanup(DateTime.MaxValue);

            aFeedback = new RunInformation.SimpleFeedbackRI("Patient data removal completed.");
            theViewFacade.DispatchRunInformation(aFeedback);
        }

        protected override bool DoRequestLock(List<LockableResource> items)
        {
            items.Add(MILEDEX.DeviceProxies.Machine.GetUniqueInstance().theADConverter);
            return base.DoRequestLock(items);
        }

        protected override void DoExecute()
        {
            try
            {
                if (_removeAllPatientData)
                {
                    DeleteAllPatientData();
                }
                else
                {
                    // DateTime.MinValue means no reduction limit was given, and the whole
                    // reduction stage is skipped.
                    if (_ageLimitDataReduction != DateTime.MinValue)
                    {
                        aDateTime = DateTime.Now;
                        LogMaster.AddToLog((uint)LogMaster.Filter_Database, string.Format("DeleteOldMDMeasurementPoints limit= {0}", _ageLimitDataReduction));
                        theDBController.DeleteOldMDMeasurementPoints(_ageLimitDataReduction, MAX_NO_OF_CURVEFORMS_TO_DELETE);
                        theDBController.DeleteOldControlSamplePoints(_ageLimitDataReduction, MAX_NO_OF_CURVEFORMS_TO_DELETE);
                        // Events with an empty admission use the removal limit, even though this
                        // call sits in the reduction stage.
                        theDBController.DeleteEventsWithEmptyAdmission(_ageLimitDataRemoval, MAX_NO_OF_EVENTS_TO_DELETE);
                        theDBController.DeleteOldCalibrationInjectionPoints(_ageLimitDataReduction);
                        LogMaster.AddToLog((uint)LogMaster.Filter_Database, string.Format("DeleteOldMDMeasurementPoints took {0} seconds", (DateTime.Now - aDateTime).TotalSeconds));

                        // A positive count is reported to the view as a ControlSamples maintenance
                        // result; zero sends nothing.
                        int noOfControlSamplesRemaining = theDBController.DeleteOldControlSamples(_ageLimitDataReduction);
                        if (noOfControlSamplesRemaining > 0)
                        {
                            ViewFacade theViewFacade = ViewFacade.GetUniqueInstance();
                            MaintenanceDoneRI aFeedback = new MaintenanceDoneRI(noOfControlSamplesRemaining, MaintenanceType.ControlSamples);
                            theViewFacade.DispatchRunInformation(aFeedback);
                        }
                    }

                    // EndUpdate runs in the finally block, so the update bracket is closed even
                    // when a delete throws.
                    theDataHandler.BeginUpdate();
                    try
                    {

                        if (_ageLimitDataRemoval != DateTime.MinValue)
                        {
                            aDateTime = DateTime.Now;
                            LogMaster.AddToLog((uint)LogMaster.Filter_Database, string.Format("DeleteOldMDMeasurements limit= {0}", _ageLimitDataRemoval));
                            theDBController.DeleteOldMDMeasurements(_ageLimitDataRemoval, MAX_NO_OF_SAMPLES_TO_DELETE);
                            theDBController.DeleteOldProductionTests(_ageLimitDataRemoval);
                            theDBController.DeleteOldCalibrations(_ageLimitDataRemoval);
                            MILEDEX.CoreLibrary.BackgroundDataHandler.GetUniqueInstance().Cleanup(_ageLimitDataRemoval);
                            LogMaster.AddToLog((uint)LogMaster.Filter_Database, string.Format("DeleteOldMDMeasurements took {0} seconds", (DateTime.Now - aDateTime).TotalSeconds));
                        }
                        // Empty admissions are deleted whether or not a removal limit was set.
                        theDBController.DeleteEmptyAdmissions();

                    }
                    finally
                    {
                        theDataHandler.EndUpdate();
                    }
                    // Unused patients and racks whose expiry date is before now are removed on
                    // every age-based run, after the update bracket has closed.
                    theDBController.DeleteUnusedPatients();
                    theDBController.DeleteOldRacksExpireDate(DateTime.Now);
                }
            }
            catch (Exception e)
            {
                // The failure is logged under the database filter with its message, then passed on
                // to the caller.
                LogMaster.AddToLog((uint)LogMaster.Filter_Database, string.Format("Could not delete old data. {0}", e.Message));
                throw e;
            }
        }
    }
}
