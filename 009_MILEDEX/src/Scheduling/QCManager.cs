/*
 * Schedules and runs quality-control measurements. Manual control samples come from rack vial
 * locations and auto-control samples from bottle positions. AddRack, ReleaseRack and
 * UpdateBottlePosition keep two lists of present samples current. The periodic DoCheckStatus turns
 * those samples into injection work packages, records them in _activeWorkPackages and requests
 * them from the scheduler, which later calls PerformAction back. PerformAction executes a package,
 * requeues failures up to a retry limit, stores results through the data handler and sends run
 * information to the view. A strategy object decides when auto-controls are due, grades their
 * results and, in CLIA mode, whether an analyte may be measured.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MILEDEX.DeviceProxies;
using MILEDEX.RennodexErrors;
using MILEDEX.RunInformation;
using MILEDEX.SeriesBase;
using MILEDEX.Chemistry;
using MILEDEX.CoreLibrary;
using MILEDEX.WorkPackages;
using MILEDEX.CannulaStop;
using MILEDEX.ViewLibrary.DataClasses;
using MILEDEX.ViewLibrary.Enumerations;
using MILEDEX.AutoControlSamples;


namespace MILEDEX.Scheduling
{
    // Purpose: Manages all running, starting and stopping of automatic controls
    // Rationale: Single responsibility principle

    class QCManager : ActiveManager
    {
        /// <summary>
        /// Compared with AttemptNo using "&gt;", so a failed package with AttemptNo 2 is still
        /// requeued (as attempt 3), while a failure at AttemptNo 3 is reported as an
        /// AnalyzeFailedError.
        /// </summary>
        private const int MAXIMUM_ALLOWED_NO_OF_TRIES_FOR_ANALYSIS = 2;
        /// <summary>
        /// Created on the first call to GetUniqueInstance and returned by every later call.
        /// </summary>
        private static QCManager uniqueInstance;

        /// <summary>
        /// When true, AddRack and UpdateBottlePosition start auto-controls for an analyte whose
        /// reagent has just been loaded or changed.
        /// </summary>
        private bool _runAutoControlsOnReagentChange = false;
        /// <summary>
        /// Set by SetAutoControlStrategy; DoCheckStatus installs a 6-hour default if it is still
        /// null. TimeChanged, SetAutoControlInterval and the RunAutoControlsNow overloads
        /// dereference it directly, so one of those must have run first.
        /// </summary>
        internal AbstractAutoControlSampleStrategy autoControlStrategy;
        /// <summary>
        /// These four flags are written only by SetUsage and read only by MayRunAnalyte.
        /// </summary>
        private bool CLIAIsActive;
        private bool CheckLowControls;
        private bool CheckNormalControls;
        private bool CheckElevatedControls;

        internal static QCManager GetUniqueInstance()
        {
            if (uniqueInstance == null)
            {
                uniqueInstance = new QCManager();
            }
            return uniqueInstance;
        }

        #region Attributes
        /// <summary>
        /// Resolved once, when the singleton is constructed.
        /// </summary>
        private Machine theMachine = Machine.GetUniqueInstance();
        /// <summary>
        /// Manual control vials found in racks. AddRack drops entries whose Valid flag has become
        /// false.
        /// </summary>
        private List<ControlSample> _presentControlSamples = new List<ControlSample>();
        /// <summary>
        /// Auto-control samples in auto-control locations and custom bottle positions. They are the
        /// input to the strategy checks in DoCheckStatus.
        /// </summary>
        private List<AutoControlSample> _autoControlSamples = new List<AutoControlSample>();
        /// <summary>
        /// Every package this manager has requested and not yet finished. The duplicate checks in
        /// ShallRunControl and DoCheckStatus rely on it.
        /// </summary>
        private List<WorkPackage> _activeWorkPackages = new List<WorkPackage>(); // Workpackages granted by the scheduler 
        /// <summary>
        /// MinValue makes the next DoCheckStatus request a service check immediately; afterwards at
        /// most one check is requested per day.
        /// </summary>
        private DateTime lastServiceCheck = DateTime.MinValue;
        #endregion

        #region Constructors and initialization
        //Singleton
        private QCManager()
        {
        }

        /// <summary>
        /// Picks the CLIA strategy when the machine's usage filter is NonEuropeanChinese and the
        /// default strategy otherwise. Any earlier strategy, and the scheduling state it held, is
        /// replaced.
        /// </summary>
        public void SetAutoControlStrategy(TimeSpan interval)
        {
            if (theMachine.UsageFilter == (int)UsageFilter.NonEuropeanChinese)
                autoControlStrategy = new AutoControlSampleStrategy_CLIA(interval);
            else
                autoControlStrategy = new AutoControlSampleStrategy_Default(interval);
        }
        #endregion

        #region Getters/Setters
        internal bool RunAutoControlsOnReagentChange
        {
            get
            {
                return _runAutoControlsOnReagentChange;
            }
            set
            {
                _runAutoControlsOnReagentChange = value;
            }
        }

        #endregion


        /// <summary>
        /// The base class handles the clock shift first. Then lastServiceCheck is reset so a
        /// service check is requested on the next status pass, instead of being postponed or
        /// skipped by the shifted clock. Finally the shift is forwarded to the strategy.
        /// </summary>
        internal override void TimeChanged(TimeSpan newTimeMinusOldTime)
        {
            base.TimeChanged(newTimeMinusOldTime); // first line to get actual check.
            lastServiceCheck = DateTime.MinValue;
            autoControlStrategy.TimeChanged(newTimeMinusOldTime);
        }

        #region Rack handling
        #region Remove
        /// <summary>
        /// Remove the workpackage for running a control sample as the control sample is not present anymore. 
        /// Assumes Lock on ActiveWorkpackages
        /// </summary>
        /// <param name="ctrlSample">The control sample</param>
        private void DoRemoveWPForControlSample(Sample ctrlSample)
        {
            // Monitor locks are re-entrant, so callers that already hold this lock can call in
            // without deadlocking.
            lock (_activeWorkPackages)
            {
                // Iterates backwards so that RemoveAt does not shift an unvisited element into the
                // current index.
                for (int i = _activeWorkPackages.Count - 1; i >= 0; i--)
                {
                    WorkPackage wp = _activeWorkPackages[i];
                    // Matches by reference to the sample. Each matching package is withdrawn from
                    // the scheduler before it leaves the local list.
                    if (wp is ControlSampleInjectionWP && (wp as ControlSampleInjectionWP).theSample == ctrlSample)
                    {
                        theScheduler.WithdrawRequest(wp);
                        _activeWorkPackages.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// Remove the workpackage for running an autocontrol as the control sample is not present anymore. 
        /// Assumes Lock on ActiveWorkpackages and AutoControlSamples
        /// </summary>
        /// <param name="autoCtrlSample">The control sample</param>
        private void DoRemoveWPForAutoControlSample(AutoControlSample autoCtrlSample)
        {
            lock (_activeWorkPackages)
            {
                for (int i = _activeWorkPackages.Count - 1; i >= 0; i--)
                {
                    WorkPackage wp = _activeWorkPackages[i];
                    if (wp is ControlSampleInjectionWP && (wp as ControlSampleInjectionWP).theSample == autoCtrlSample)
                    {
                        theScheduler.WithdrawRequest(wp);
                        _activeWorkPackages.RemoveAt(i);
                        // Unlike the manual-control variant, this also tells the strategy to reset
                        // the analyte's state for the sample, so that it can be scheduled again
                        // later.
                        autoControlStrategy.AutoControlReset(autoCtrlSample, (wp as ControlSampleInjectionWP).theAnalyte);
                    }
                }
            }
        }
        #endregion

        
        /// <summary>
        /// The Contains check keeps a vial from being listed twice when the same rack is reported
        /// more than once.
        /// </summary>
        private void DoAddControlVial(ControlSample aMicrovial)
        {
            lock (_presentControlSamples)
            {
                if (!_presentControlSamples.Contains(aMicrovial))
                    _presentControlSamples.Add(aMicrovial);
            }
        }

        /// <summary>
        /// Registers the control samples that are present in the machine.
        /// Removes the control samples that are not there anymore
        /// </summary>
        /// <param name="aRack"></param>
        internal void AddRack(Rack aRack)
        {
            // First pass: forget control samples that are no longer valid and withdraw any
            // packages still queued for them.
            lock (_presentControlSamples)
            {
                for (int i = _presentControlSamples.Count - 1; i >= 0; i--)
                {
                    ControlSample ctrlSample = _presentControlSamples[i];
                    if (!ctrlSample.Valid)
                    {
                        _presentControlSamples.RemoveAt(i);
                        DoRemoveWPForControlSample(ctrlSample);
                    }
                }
            }

            // Add control samples in failed vial locations
            lock (_presentControlSamples)
            {
                foreach (VialLocation vl in aRack.fVialLocations)
                {
                    // Adds a vial only when its location is flagged as a control location and the
                    // vial really is a ControlSample.
                    if (vl.ControlSample && vl.theMicrovial != null && vl.theMicrovial is ControlSample)
                    {
                        DoAddControlVial((ControlSample)vl.theMicrovial);
                    }
                }
            }
            
            // Add autocontrols in autocontrol and bottle locations
            lock (_autoControlSamples)
            {
                // Purges invalid auto-controls. Their packages are withdrawn through the
                // manual-control helper, which matches by sample reference but does not reset the
                // strategy's state.
                for (int i = _autoControlSamples.Count - 1; i >= 0; i-- )
                {
                    AutoControlSample autoCtrlSample = _autoControlSamples[i];
                    if (!autoCtrlSample.Valid)
                    {
                        _autoControlSamples.RemoveAt(i);
                        DoRemoveWPForControlSample(autoCtrlSample);
                    }
                }
            }

            lock (_autoControlSamples)
            {
                // Collects every non-null sample in the rack's auto-control locations, plus every
                // custom bottle whose solution is an AutoControlSample.
                foreach (AutoControlLocation acl in aRack.fAutoControlLocations)
                {
                    if (acl.theAutoControlSample != null)
                        _autoControlSamples.Add(acl.theAutoControlSample);
                }
                foreach (BottlePosition bottlePos in aRack.fCustomBottleLocations)
                {
                    if (bottlePos.PresentSolution != null && bottlePos.PresentSolution is AutoControlSample)
                    {
                        _autoControlSamples.Add((AutoControlSample)bottlePos.PresentSolution);
                    }
                }
            }
            // Only the first reagent composite that has not been prepared triggers a run. The
            // return then ends AddRack, so later composites are not examined.
            if (_runAutoControlsOnReagentChange)
            {
                // Check out if we should run an autocontrol after adding bottles
                foreach (ReagentCompositeLocation rc in aRack.fReagentCompositeLocations)
                {
                    if (!rc.theReagentComposite.HasBeenPrepared())
                    {
                        // The analyte is found from the composite's reagent type code and passed
                        // to the analyte-wide RunAutoControlsNow overload.
                        RunAutoControlsNow(Analyte.GetAnalyteFromCode(rc.theReagentComposite.theReagentCompositeType.theReagentType.theAnalyte.Code));
                        return;  // If we has scheduled one control because of reagent bottle change, there is no reason to run another.
                    }
                }
            }
        }

        /// <summary>
        /// Removes the autocontrols of a released rack and withdraws their workpackages
        /// </summary>
        /// <param name="aRack"></param>
        internal void ReleaseRack(Rack aRack)
        {
            // Each non-null auto-control in the rack's auto-control locations is removed from the
            // list, and its packages are withdrawn with a strategy reset.
            lock (_autoControlSamples)
            {
                foreach (AutoControlLocation acl in aRack.fAutoControlLocations)
                {
                    AutoControlSample autoCtrlSample = acl.theAutoControlSample;
                    if (autoCtrlSample != null)
                    {
                        _autoControlSamples.Remove(autoCtrlSample);
                        DoRemoveWPForAutoControlSample(autoCtrlSample);
                    }
                }
            }
        }

        #region  Autocontrol handling
        /// <summary>
        /// Tells that a milometer bottle place has been updated - stop all outstanding auto controls and restart if autocontrol
        /// </summary>
        /// <param name="theBottle"></param>
        internal void UpdateBottlePosition(BottlePosition bottlePos, AbstractBottleInfo newContent)
        {
            // Any auto-control whose position has the same bottle number as the updated bottle is
            // discarded, whatever the new content is.
            lock (_autoControlSamples)
            {
                for (int i = _autoControlSamples.Count - 1; i >= 0; i--)
                {
                    AutoControlSample sample = _autoControlSamples[i];
                    // The sample is matched by bottle number only, not by object identity, so any
                    // registered sample at that bottle number is affected.
                    if (sample.GetPosition().BottleNumber == bottlePos.BottleNumber)
                    {
                        //Remove the WP for the control sample in the position
                        DoRemoveWPForAutoControlSample(sample);
                        // Remove the samples associated with that position from the schedule
                        autoControlStrategy.RemoveAutocontrol(sample);
                        // Remove the AC from the list of autocontrols
                        _autoControlSamples.RemoveAt(i);
                    }
                }
            }
            // Only auto-control content creates a new sample. Other content simply leaves the
            // position without an auto-control.
            if (newContent is BottleInfo_AutoControl)
            {
                // Update the database
                DBController.GetUniqueInstance().UpdateBottlePosition_AutoControl(bottlePos.BottleNumber, newContent.SolutionIDCode, bottlePos.StartUsage);
                // Create and register the autoControlSample
                CalibratorType calibratorType = CalibratorType.GetCalibratorTypeFromCode(newContent.SolutionIDCode);
                // The calibrator type looked up from the bottle's solution code supplies the
                // sensor offset, the starting volume (its full capacity) and the calibrator type
                // of the new sample.
                bottlePos.SetStepsAfterSensor((uint)calibratorType.StepsAfterSensor);
                AutoControlSample autoControlSample = new AutoControlSample();
                autoControlSample.theCalibratorType = calibratorType;
                autoControlSample.SetRemainingVolume(calibratorType.Capacity);
                autoControlSample.SampleLocation = bottlePos;
                // The sample is attached to the machine's custom reagent rack and takes its
                // timestamp from the bottle's start of usage, and its lot from the machine's
                // control-sample lot.
                autoControlSample.theRack = theMachine.theCustomReagentRack;
                autoControlSample.Timestamp = bottlePos.StartUsage;
                autoControlSample.LotNumber = theMachine.ControlSamples.Lot;
                bottlePos.PresentSolution = autoControlSample;
                lock (_autoControlSamples)
                {
                    _autoControlSamples.Add(autoControlSample);
                }
            }
            // A new reagent composite triggers auto-controls for every level of its analyte, if
            // reagent-change runs are enabled.
            if (_runAutoControlsOnReagentChange && (newContent is BottleInfo_ReagentComposite))
            {
                RunAutoControlsNow(Analyte.GetAnalyteFromCode(((BottleInfo_ReagentComposite)newContent).analyteCode));
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Calls the datahandler to store the result of a control sample
        /// </summary>
        /// <param name="controlWP"></param>
        /// <returns>True if we have a valid final value</returns>
        private bool StoreResult(ControlSampleInjectionWP controlWP, bool finalValue)
        {
            // With no recorded values, nothing is written or dispatched and false is returned.
            if (controlWP.Values == null)
            {
                return false;
            }

            // For an auto-control, the strategy first grades the measurement from calibrator type,
            // analyte, attempt number, status and concentration. That grade is stored with the
            // database record and also sent to the view.
            if (controlWP is AutoControlSampleInjectionWP)
            {
                // Autocontrol Sample
                AutoControlResultEnum result = autoControlStrategy.CheckAutoControlResponse(
                    ((AutoControlSampleInjectionWP)controlWP).theCalibratorType,
                    controlWP.theAnalyte,
                    controlWP.AttemptNo,
                    controlWP.measurementStatus,
                    controlWP.MeasuredConcentration);

                AutoControlSampleInjectionWP controlSampleInjectionWP = controlWP as AutoControlSampleInjectionWP;
                theMachine.theDataHandler.AddAutoControlSample(controlWP.theCalibration.IdentifierInDB, controlWP.theAnalyte.Code, controlWP.theAnalyte.StorageUnit.Name, controlWP.Timestamp, controlWP.operatorIdentity,
                        controlWP.MeasuredConcentration, controlWP.WaterLevel, controlWP.Offset, controlWP.AttemptNo, controlWP.measurementStatus,
                        controlWP.PolynomeFactor_A, controlWP.PolynomeFactor_B, controlWP.PolynomeFactor_C, controlWP.PolynomeFactor_D, controlWP.Values, controlWP.Times
                        , controlSampleInjectionWP.theCalibratorType, result, theMachine.ControlSamples.Lot);

                AutoControlSampleRI controlSampleRI = new AutoControlSampleRI();
                //base ControlSampleRI
                controlSampleRI.AnalyteCode = controlWP.theAnalyte.Code;
                controlSampleRI.AutoControlSampleType = (controlWP.theSample as AutoControlSample).theCalibratorType.Code;
                controlSampleRI.CalibratorType = ((AutoControlSampleInjectionWP)controlWP).theCalibratorType.Code;
                //base AbstractControlSampleRI
                controlSampleRI.LinearityInterval = controlWP.theLinearityInterval.Name;
                controlSampleRI.Concentration = controlWP.MeasuredConcentration;
                controlSampleRI.MeasurementStatus = controlWP.measurementStatus;
                controlSampleRI.AttemptNo = controlWP.AttemptNo;
                controlSampleRI.AutoControlResult = result;
                //base RunInfo
                controlSampleRI.LastSampleResult = finalValue;
                controlSampleRI.TimeStamp = controlWP.Timestamp;
                controlSampleRI.LotNumber = theMachine.ControlSamples.Lot;

                theViewController.DispatchRunInformation(controlSampleRI);
            }
            else
            {
                //Control Sample

                uint typeCode = 0;
                uint individualCode = 0;
                DateTime expireDate = DateTime.MinValue;

                // Reagent-set identity comes from the rack of the first reagent composite. If that
                // rack is not a ReagentSet, the codes stay 0 and the expiry stays MinValue.
                Rack rack = controlWP.theReagent.theReagentComposite[0].theRack;
                if (rack is ReagentSet)
                {
                    ReagentSet set = (ReagentSet)rack;
                    typeCode = set.TypeCode;
                    individualCode = set.IndividualCode;
                    expireDate = set.ExpireDate;
                }

                // This branch stores the sample's timestamp, whereas the auto-control branch
                // stores the package's timestamp.
                theMachine.theDataHandler.AddControlSample(controlWP.theCalibration.IdentifierInDB, typeCode, individualCode, expireDate, controlWP.theAnalyte.Code, controlWP.theAnalyte.StorageUnit.Name, 
                        controlWP.theSample.Timestamp, controlWP.operatorIdentity, controlWP.MeasuredConcentration, controlWP.WaterLevel, controlWP.Offset, controlWP.AttemptNo, controlWP.measurementStatus,
                        controlWP.PolynomeFactor_A, controlWP.PolynomeFactor_B, controlWP.PolynomeFactor_C, controlWP.PolynomeFactor_D, controlWP.Values, controlWP.Times);

                ControlSampleRI controlSampleRI = new ControlSampleRI();
                //base ControlSampleRI
                controlSampleRI.AnalyteCode = controlWP.theAnalyte.Code;
                //base AbstractControlSampleRI
                controlSampleRI.LinearityInterval = controlWP.theLinearityInterval.Name;
                controlSampleRI.Concentration = controlWP.MeasuredConcentration;
                controlSampleRI.MeasurementStatus = controlWP.measurementStatus;
                controlSampleRI.AttemptNo = controlWP.AttemptNo;

                theViewController.DispatchRunInformation(controlSampleRI);
            }
            return true;
        }

        #region QC handling        
        private void QueueControlSampleInjectionWP(ControlSampleInjectionWP wp)
        {
            // Counts one more pending analysis on the sample. The package is listed before the
            // scheduler request, so duplicate checks can already see it.
            wp.theSample.AddWaitingAnalysis();
            lock (_activeWorkPackages)
            {
                _activeWorkPackages.Add(wp);
            }
            theScheduler.RequestWork(wp, this);
        }

        /// <summary>
        /// A package aborted by the scheduler is listed and requested again unchanged; AttemptNo is
        /// not increased here.
        /// </summary>
        public override void WorkPackageAborted(WorkPackage aWorkPackage)
        {
            lock(_activeWorkPackages)
            {
                _activeWorkPackages.Add(aWorkPackage);
            }
            theScheduler.RequestWork(aWorkPackage, this);
        }

        //Overrides the ActiveManager::PerformAction
        public override void PerformAction(WorkPackage aWorkPackage)
        {
            // For injection packages: shows an "analyzing" indicator, executes the package and
            // retries failures through requeueing. Successful results are stored, and a chart
            // point is dispatched. Callback packages run the service check; any other package is
            // just executed. The outer finally always removes the package from the active list.
            ViewFacade viewController = ViewFacade.GetUniqueInstance();
            try
            {
                if (aWorkPackage is ControlSampleInjectionWP)
                {
                    AbstractAnalyzingSampleRI analyzingSampleRI;
                    String analyte = (aWorkPackage as ControlSampleInjectionWP).theAnalyte.Code;
                    // int.MaxValue marks whichever of bottle and vial number does not apply to
                    // this package type.
                    int bottleNumber = int.MaxValue;
                    int vialNumber = int.MaxValue;
                    if (aWorkPackage is AutoControlSampleInjectionWP)
                    {
                        bottleNumber = (aWorkPackage as ControlSampleInjectionWP).theSample.SampleLocation.BottleNumber;
                        analyzingSampleRI = new AnalyzingAutoControlSampleRI(true, bottleNumber, analyte);
                        Common.LogMaster.AddToLog(Common.LogMaster.Filter_General, string.Format("Analyzing Autocontrol for {0} from bottle {1} ", analyte, bottleNumber));
                    }
                    else
                    {
                        vialNumber = (aWorkPackage as ControlSampleInjectionWP).theSample.SampleLocation.VialNumber;
                        analyzingSampleRI = new AnalyzingSampleRI(true, vialNumber, analyte);
                        Common.LogMaster.AddToLog(Common.LogMaster.Filter_General, string.Format("Analyzing Control Sample for {0} from bottle {1} ", analyte, vialNumber));
                    }
                    // Sets the indicator on; the inner finally always sends the matching "false"
                    // message, even when an exception escapes.
                    viewController.DispatchRunInformation(analyzingSampleRI);
                    int result = 0;
                    try
                    {                        
                        // Abort and no-reagent exceptions are rethrown at once, so the generic
                        // handler below never retries them.
                        try
                        {
                            aWorkPackage.Execute(); 
                        }
                        catch (WorkPackageAbortedException wae)
                        {
                            // Exception will occur if this WP is exchanged to a free solution WP. We need to catch the exception before handling.
                            throw wae;
                        }
                        catch (Exceptions.NoReagentException nre)
                        {
                            throw nre;
                        }                        
                        catch (Exceptions.AirGapIssueException airGapException)
                        {
                            // Exception caused because the Machine came to air without first rinsing with a higher priority WP. This is a secondary error, and should not repeat.
                            if (theMachine.ProcessAirGapIssues)
                            {
                                // When ProcessAirGapIssues is false, the air-gap exception is
                                // swallowed and processing continues to storing the result as if
                                // execution had finished.
                                if (aWorkPackage.AttemptNo > MAXIMUM_ALLOWED_NO_OF_TRIES_FOR_ANALYSIS)
                                {
                                    //report
                                    if (aWorkPackage is AutoControlSampleInjectionWP)
                                    {
                                        theMachine.theErrorHandler.AddErrorReport(new AnalyzeFailedError(analyte, bottleNumber, true), this, 0);
                                    }
                                    else
                                    {
                                        theMachine.theErrorHandler.AddErrorReport(new AnalyzeFailedError(analyte, vialNumber, false), this, 0);
                                    }
                                    throw airGapException;
                                }
                                // Retried as a new attempt; the return skips result storage for
                                // the failed attempt.
                                aWorkPackage.AttemptNo++;
                                QueueControlSampleInjectionWP(aWorkPackage as ControlSampleInjectionWP);
                                return;
                            }
                        }
                        catch (Exception e)
                        {
                            // Any other failure is retried the same way until AttemptNo exceeds
                            // the limit. At that point it is reported against the bottle
                            // (auto-control) or the vial (manual control) and rethrown.
                            if (aWorkPackage.AttemptNo > MAXIMUM_ALLOWED_NO_OF_TRIES_FOR_ANALYSIS)
                            {
                                //report
                                if (aWorkPackage is AutoControlSampleInjectionWP)
                                {
                                    theMachine.theErrorHandler.AddErrorReport(new AnalyzeFailedError(analyte, bottleNumber, true), this, 0);
                                }
                                else
                                {
                                    theMachine.theErrorHandler.AddErrorReport(new AnalyzeFailedError(analyte, vialNumber, false), this, 0);
                                }
                                throw e;
                            }
                            aWorkPackage.AttemptNo++;
                            QueueControlSampleInjectionWP(aWorkPackage as ControlSampleInjectionWP);
                            // After a requeue the method returns, so no result is stored and no
                            // chart point is sent for this attempt.
                            result = 2;
                            return;
                        }
                        // Reached after Execute returns normally, or after an air-gap exception
                        // that was not processed.
                        if (aWorkPackage is AutoControlSampleInjectionWP)
                        {
                            //Autocontrol

                            // Is there more autocontrols waiting of the sampe level for the sane bottle? If yes, do not send the result yet
                            if (result == 0)
                                result = AutoControlWPsWaiting(aWorkPackage as AutoControlSampleInjectionWP);

                            // AutoControlWPsWaiting returns 0, so result stays 0 and finalValue is
                            // always true here.
                            StoreResult(aWorkPackage as ControlSampleInjectionWP, (result < 1));
                        }
                        else
                        {
                            //Control Sample
                            StoreResult(aWorkPackage as ControlSampleInjectionWP, true);
                        }

                        // A ReRun status is retried within the same limit as exceptions, but past
                        // the limit it is only reported, not thrown. That return skips the chart
                        // point.
                        if ((aWorkPackage as ControlSampleInjectionWP).measurementStatus == SampleStatusCode.ReRun)
                        {
                            if ((aWorkPackage as ControlSampleInjectionWP).AttemptNo > MAXIMUM_ALLOWED_NO_OF_TRIES_FOR_ANALYSIS)
                            {
                                if (aWorkPackage is AutoControlSampleInjectionWP)
                                {
                                    theMachine.theErrorHandler.AddErrorReport(new AnalyzeFailedError(analyte, bottleNumber, true), this, 0);
                                }
                                else
                                {
                                    theMachine.theErrorHandler.AddErrorReport(new AnalyzeFailedError(analyte, vialNumber, false), this, 0);
                                }
                                return;
                            }
                            else
                            {                                
                                // After requeueing a rerun, execution still falls through, so the
                                // chart point for this attempt is dispatched as well.
                                aWorkPackage.AttemptNo++;
                                QueueControlSampleInjectionWP(aWorkPackage as ControlSampleInjectionWP);
                            }
                        }
                        
                        // Add the control sample results to RunInformation
                        double conc = ((ControlSampleInjectionWP)aWorkPackage).MeasuredConcentration;
                        SampleStatusCode status = ((ControlSampleInjectionWP)aWorkPackage).measurementStatus;
                        Analyte theAnalyte = ((ControlSampleInjectionWP)aWorkPackage).theAnalyte;
                        DateTime timeStamp = ((ControlSampleInjectionWP)aWorkPackage).Timestamp;
                        bool autoControl = aWorkPackage is AutoControlSampleInjectionWP;
                        int location;
                        // The chart point is keyed by bottle number for auto-controls and by vial
                        // number for manual controls.
                        if (autoControl)
                        {
                            location = ((ControlSampleInjectionWP)aWorkPackage).theSample.SampleLocation.BottleNumber;
                        }
                        else
                        {
                            location = ((ControlSampleInjectionWP)aWorkPackage).theSample.SampleLocation.VialNumber;
                        }

                        ControlSamplePointAddedRI controlSampleRI = new ControlSamplePointAddedRI(
                            conc, status, theAnalyte.Code, timeStamp, location, autoControl);
                        viewController.DispatchRunInformation(controlSampleRI);                        
                    }
                    finally
                    {
                        // A fresh "not analyzing" message is built for the same bottle or vial, to
                        // close the indicator opened above.
                        if (aWorkPackage is AutoControlSampleInjectionWP)
                        {
                            analyzingSampleRI = new AnalyzingAutoControlSampleRI(false, bottleNumber, analyte);
                        }
                        else
                        {
                            analyzingSampleRI = new AnalyzingSampleRI(false, vialNumber, analyte);
                        }
                        viewController.DispatchRunInformation(analyzingSampleRI);
                    }
                }
                else if (aWorkPackage is CallbackWP)
                {
                    // The daily callback asks the database whether service is due; run information
                    // is sent only when it is.
                    DateTime nextServiceDate, nextServiceDay;
                    TimeSpan nextReminder;
                    if (DBController.GetUniqueInstance().NeedsService(out nextServiceDate, out nextServiceDay, out nextReminder))
                    {
                        ServiceStatusRI servRI = new ServiceStatusRI(nextServiceDate, nextServiceDay, nextReminder);
                        viewController.DispatchRunInformation(servRI);
                    }
                }
                else
                {
                    // Packages that are neither injections nor callbacks are executed with no
                    // retry or reporting logic.
                    aWorkPackage.Execute();
                }
            }
            finally           
            {
                // A requeued package was appended a second time, so List.Remove, which drops only
                // the first occurrence, leaves it listed once while it waits again.
                lock (_activeWorkPackages)
                {
                    _activeWorkPackages.Remove(aWorkPackage);
                }
            }
        }

        /// <summary>
        /// Checks whether the control sample will cause a new control to be started.
        /// </summary>
        /// <param name="aControlSample"></param>
        /// <returns>True if the control sample will cause a new control, ie both:
        ///             1) There will still be analysis on the control left after this finalizes, and
        ///             2) There is not a control sample WP scheduled that will soon cause a still higher measurement on the concentration</returns>
        private bool ShallRunControl(ControlSample aControlSample)
        {
            // A null sample skips the measurement check and goes straight to the scheduled-package
            // check.
            if (aControlSample != null)
            {
                // Any stored concentration means the vial has already been run, so it is not
                // started again.
                if (aControlSample.MeasuredAnalyteConcentrations.Count > 0)
                {
                    // Don't start control for a control that is already started.
                    return false;
                }
            }
            // Check that we haven't already scheduled the control bottle.
            foreach (WorkPackage wp in _activeWorkPackages)
            {
                // Every active package is cast to ControlSampleInjectionWP and compared by sample
                // reference.
                if (((ControlSampleInjectionWP)wp).theSample == aControlSample)
                {
                    return false;
                }
            }
            return true;
        }
        #endregion

        internal void SetAutoControlInterval(TimeSpan interval)
        {
            // Forwards the new interval to the current strategy.
            this.autoControlStrategy.SetInterval(interval);
        }

        internal bool RepeatAutoControlsNow(Analyte theAnalyte, string level)
        {
            // The strategy decides what to repeat. Afterwards every scheduled auto-control
            // package, for any analyte or level, gets priority 255.
            bool startedControl = this.autoControlStrategy.RepeatAutoControlsNow(theAnalyte, level);
            // Increase priority for scheduled controls
            lock (_activeWorkPackages)
            {
                foreach (WorkPackage wp in _activeWorkPackages)
                {
                    if (wp is AutoControlSampleInjectionWP)
                    {
                        wp.Priority = 255; // Stating priority for controls.
                    }
                }
            }
            return startedControl;
        }

        internal void RunAutoControlsNow(Analyte theAnalyte, string level)
        {
            // One timestamp is shared by all packages updated in this call.
            DateTime timeStamp = DateTime.Now;
            this.autoControlStrategy.RunAutoControlsNow(theAnalyte, level);
            // Increase priority for scheduled controls
            lock (_activeWorkPackages)
            {
                foreach (WorkPackage wp in _activeWorkPackages)
                {
                    if (wp is AutoControlSampleInjectionWP)
                    {
                        AutoControlSampleInjectionWP acswp = wp as AutoControlSampleInjectionWP;
                        // Only packages for this analyte and this calibrator level get priority
                        // 255 and the new timestamp.
                        if (acswp.theAnalyte.Equals(theAnalyte) && acswp.theCalibratorType.Code.Equals(level))
                        {
                            acswp.Priority = 255; // Stating priority for controls.
                            acswp.Timestamp = timeStamp;
                        }
                    }
                }
            }
        }

        internal void RunAutoControlsNow(Analyte theAnalyte)
        {
            DateTime timeStamp = DateTime.Now;
            this.autoControlStrategy.RunAutoControlsNow(theAnalyte);
            // Increase priority for scheduled controls
            lock (_activeWorkPackages)
            {
                foreach (WorkPackage wp in _activeWorkPackages)
                {
                    if (wp is AutoControlSampleInjectionWP)
                    {
                        AutoControlSampleInjectionWP acswp = wp as AutoControlSampleInjectionWP;
                        // Matches every level of the analyte. Used by AddRack and
                        // UpdateBottlePosition when a reagent changes.
                        if (acswp.theAnalyte.Equals(theAnalyte))
                        {
                            acswp.Priority = 255; // Stating priority for controls.
                            acswp.Timestamp = timeStamp;
                        }
                    }
                }
            }
        }

        internal void RunAutoControlsNow()
        {
            DateTime timeStamp = DateTime.Now;
            // Raises and re-times every scheduled auto-control package. The sample timestamp is
            // also reset so it matches the package timestamp.
            this.autoControlStrategy.RunAutoControlsNow();
            // Increase priority for scheduled controls
            lock (_activeWorkPackages)
            {
                foreach (WorkPackage wp in _activeWorkPackages)
                {
                    if (wp is AutoControlSampleInjectionWP)
                    {
                        wp.Priority = 255; // Stating priority for controls.
                        wp.Timestamp = timeStamp;
                        (wp as AutoControlSampleInjectionWP).theSample.Timestamp = timeStamp;
                    }
                }
            }
        }
        
        internal int AutoControlWPsWaiting(AutoControlSampleInjectionWP autoControlSampleInjectionWP)
        {
            // Always 0: PerformAction treats 0 as "nothing waiting" and marks each auto-control
            // result as final.
            return 0;
        }

        #region STATUS
        protected override void DoCheckStatus()
        {
            // At most one CallbackWP per day. Because lastServiceCheck starts at MinValue, the
            // first status pass always requests one.
            if (DateTime.Now > lastServiceCheck.AddDays(1))
            {
                lastServiceCheck = DateTime.Now;
                CallbackWP wp = new CallbackWP();
                theScheduler.RequestWork(wp, this);
            }
            // Lock order is sample list, then _activeWorkPackages. The auto-control block below
            // uses the same order.
            lock (_presentControlSamples)
            {
                lock (_activeWorkPackages)
                {
                    foreach (ControlSample ctrlSample in _presentControlSamples)
                    {
                        if (ShallRunControl(ctrlSample))
                        {
                            // A vial that qualifies gets one package per available analyte for
                            // which the sample reports the analyte shall be analyzed.
                            foreach (Analyte anAnalyte in Analyte.availableAnalytes)
                            {
                                // The waiting-analysis count is raised for every available
                                // analyte, before the AnalyteShallBeAnalyzed test.
                                ctrlSample.AddWaitingAnalysis();
                                if (ctrlSample.AnalyteShallBeAnalyzed(anAnalyte))
                                {
                                    ControlSampleInjectionWP wp = new ControlSampleInjectionWP();
                                    wp.theSample = ctrlSample;
                                    wp.theAnalyte = anAnalyte;
                                    Common.LogMaster.AddToLog(Common.LogMaster.Filter_Scheduling, string.Format("Requesting {0}.Analyzing {1} for the control sample", wp.ToString(), anAnalyte.Code));
                                    _activeWorkPackages.Add(wp);
                                    theScheduler.RequestWork(wp, this);
                                }
                            }
                        }
                    }
                }
            }
            
            // If no strategy has been set yet, the default is chosen by usage filter with a 6-hour
            // interval.
            if (autoControlStrategy == null)
            {
                SetAutoControlStrategy(new TimeSpan(6, 0, 0));
            }
            lock (_autoControlSamples)
            {
                lock (_activeWorkPackages)
                {
                    foreach (AutoControlSample ctrlSample in _autoControlSamples)
                    {
                        foreach (Analyte anAnalyte in Analyte.availableAnalytes)
                        {
                            // The strategy decides, per sample and analyte, whether an
                            // auto-control is due.
                            if (this.autoControlStrategy.ShallRunControl(ctrlSample, anAnalyte))
                            {
                                // First check that we haven't already scheduled the control.
                                bool scheduled = false;
                                MILEDEX.WorkPackages.AutoControlSampleInjectionWP wp;
                                // If a package for this sample and analyte already exists, the
                                // strategy is still told it is scheduled, so it stops reporting
                                // the control as due.
                                foreach (ControlSampleInjectionWP scheduledWp in _activeWorkPackages)
                                {
                                    if (scheduledWp is AutoControlSampleInjectionWP && scheduledWp.theSample == ctrlSample && anAnalyte.Equals(scheduledWp.theAnalyte))
                                    {
                                        scheduled = true;
                                        this.autoControlStrategy.AutoControlScheduled(ctrlSample, anAnalyte);//stops multiple runs                                            
                                        break;
                                    }
                                }
                                if (!scheduled)
                                {
                                    // Built with the analysis manager's mmrc_level and min/max
                                    // interval-check settings.
                                    wp = new AutoControlSampleInjectionWP(theMachine.theAnalysisManager.mmrc_level, theMachine.theAnalysisManager.MinMaxInIntervalCheck);

                                    wp.theSample = ctrlSample;
                                    wp.theAnalyte = anAnalyte;
                                    wp.Timestamp = DateTime.Now;
                                    // The linearity interval comes from the first reagent type
                                    // registered for the analyte.
                                    wp.theLinearityInterval = ReagentType.GetFirstReagentTypeFromAnalyte(anAnalyte).theLinearityInterval;
                                    wp.theCalibratorType = ctrlSample.theCalibratorType;
                                    Common.LogMaster.AddToLog(Common.LogMaster.Filter_Scheduling, string.Format("Request {0} ({1}) for the auto-control sample", wp.ToString(), anAnalyte.Code));
                                    ctrlSample.AddWaitingAnalysis();
                                    _activeWorkPackages.Add(wp);
                                    // The scheduler is asked only after the package is listed,
                                    // matching QueueControlSampleInjectionWP; the strategy is then
                                    // told the control is scheduled.
                                    theScheduler.RequestWork(wp, this);
                                    this.autoControlStrategy.AutoControlScheduled(ctrlSample, anAnalyte);
                                }
                            }
                        }
                    }
                }
            }
        }

        internal bool MayRunAnalyte(Analyte theAnalyte)
        {
            // Samples are blocked only when all three hold: the NonEuropeanChinese usage filter,
            // CLIA active, and at least one control level checked. Any other combination returns
            // true.
            if (theMachine.UsageFilter != (int)UsageFilter.NonEuropeanChinese)
            {
                return true;
            }
            if (!CLIAIsActive)
            {
                return true;
            }
            if (!CheckLowControls && !CheckNormalControls && !CheckElevatedControls)
            {
                return true;
            }
            // System in CLIA controlled usage mode. Stop samples while autocontrol failed for this analyte.
            return this.autoControlStrategy.GetAutoControlsApproval(theAnalyte, CheckLowControls, CheckNormalControls, CheckElevatedControls);
        }

        internal void SetUsage(bool cLIAIsActive, bool checkLowControls, bool checkNormalControls, bool checkElevatedControls)
        {
            // Stored as-is; MayRunAnalyte reads these values on each call.
            CLIAIsActive = cLIAIsActive;
            CheckLowControls = checkLowControls;
            CheckNormalControls = checkNormalControls;
            CheckElevatedControls = checkElevatedControls;
        }
        #endregion
    }
}
