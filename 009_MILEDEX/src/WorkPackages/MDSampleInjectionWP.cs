/*
 * Runs one analyte measurement on a sample injection and turns the detector curve into a
 * concentration. DoRequestLock decides whether the analysis may start. DoExecute lets the base
 * injection run, then converts CompensatedValues and Times through the reagent's latest complete
 * calibration into MeasuredConcentration and four polynomial factors. It also keeps a count of low
 * or empty results shared by every instance and stores the concentration on the sample. The
 * finally block clears the sample's waiting-analysis mark and reports any recorded air-gap issue.
 */
using System.Collections.Generic;
using MILEDEX.CoreLibrary;
using MILEDEX.Data;
using MILEDEX.CannulaStop;
using MILEDEX.Commands;
using MILEDEX.AutoControlSamples;
using MILEDEX.Exceptions;
using MILEDEX.Scheduling;
using MILEDEX.SeriesBase;
using MILEDEX.RennodexErrors;
using MILEDEX.DeviceProxies;


namespace MILEDEX.WorkPackages
{
    class MDSampleInjectionWP : InjectionWP
    {
        internal Recording theRecording;

        private Calibration _calibration;
        internal Calibration theCalibration { get { return _calibration; } }
        internal bool isControlSample;

        internal double PolynomeFactor_A;
        internal double PolynomeFactor_B;
        internal double PolynomeFactor_C;
        internal double PolynomeFactor_D;

        /// <summary>
        /// The counter is static, so consecutive low results are counted across all sample
        /// injections, not per package.
        /// </summary>
        static int underDetectionCounter;
        public const string SAMPLE_INJECTION = "SampleInjection";
        private const int UNDER_DETECTION_COUNT_LIMIT_TO_ISSUE_WARNING = 10;

        /// <summary>
        /// Stops the measurement thread and returns true only while the sample has not yet been
        /// visited; otherwise returns false.
        /// </summary>
        protected override bool DoAbort_Pre()
        {
            base.DoAbort_Pre();
            if (!beenToSample)
            {
                AbortMeasurementThread();
                return true;
            }
            return false;
        }

        protected override void DoClone(WorkPackage wp)
        {
            base.DoClone(wp);
            if (wp is MDSampleInjectionWP)
                (wp as MDSampleInjectionWP).theRecording = theRecording;
        }

        protected override void DoWithdrawWorkpackage()
        {
            theSample.RemoveWaitingAnalysis();
        }

        protected QCManager theQCManager = QCManager.GetUniqueInstance();
        internal int AnalysisInjections = 1;
        internal string operatorIdentity = "";
        internal double MeasuredConcentration = double.NaN;
        internal double mmrc_level = 0.5;
        internal bool MinMaxInIntervalCheck = true;
        internal SampleStatusCode measurementStatus = SampleStatusCode.measurement_failed;

        internal MDSampleInjectionWP(double ammrc_level, bool aMinMaxCheck)
        {
            ShallRunInProductionState = false;
            mmrc_level = ammrc_level;
            MinMaxInIntervalCheck = aMinMaxCheck;
        }

        internal MDSampleInjectionWP()
        {
            ShallRunInProductionState = false;
        }

        internal virtual void ResetUnderDetectionCounter()
        {
            underDetectionCounter = 0;
        }

        internal virtual void IncrementUnderDetectionCounter()
        {
            underDetectionCounter ++;
        }

        /// <summary>
        /// Request all the resources needed to make the MDSample analysis
        /// </summary>
        /// <returns></returns>
        protected override bool DoRequestLock(System.Collections.Generic.List<MILEDEX.DeviceProxies.LockableResource> items)
        {
            // An MDSample that does not want this analyte blocks the run. Auto control samples
            // skip the QC check, and every other sample also needs QCManager to allow the analyte
            // before the base lock is requested.
            bool isMDSample = theSample is CannulaStop.MDSample;
            if (isMDSample)
            {
                CannulaStop.MDSample theMDSample = (CannulaStop.MDSample)theSample;
                if (!theMDSample.AnalyteShallBeAnalyzed(theAnalyte)) return false;
            }
            if (theSample is AutoControlSample) return base.DoRequestLock(items);
            return theQCManager.MayRunAnalyte(theAnalyte) && base.DoRequestLock(items);
        }

        /// <summary>
        /// main function. Here is where the fun takes place
        /// </summary>
        protected override void DoExecute()
        {
            string airGapErrorString = "";
            try
            {
                // An air-gap exception is swallowed unless ProcessAirGapIssues is set. Its message
                // is kept only when ShowAirGapIssues is set, so the finally block can report it
                // even if the exception is rethrown.
                try { base.DoExecute(); }
                catch (AirGapIssueException agie)
                {
                    if (theMachine.ShowAirGapIssues)
                        airGapErrorString = agie.Message;
                    if (theMachine.ProcessAirGapIssues) throw agie;
                }
                _calibration = theReagent.GetLatestCompleteCalibration();
                // Without a valid complete calibration no concentration can be computed, so the
                // package aborts and the exception stops the rest of DoExecute.
                if (_calibration == null || !_calibration.Valid())
                {
                    Abort();
                    throw new WorkPackageAbortedException();
                }
                measurementStatus = _calibration.SampleInjection(CompensatedValues, Times, out MeasuredConcentration,
                  out PolynomeFactor_A,
                  out PolynomeFactor_B,
                  out PolynomeFactor_C,
                  out PolynomeFactor_D,
                  isControlSample,
                  mmrc_level,
                  MinMaxInIntervalCheck);

                // Each under-detection or empty-vial result adds one to the counter, and any other
                // result resets it to zero. At the tenth in a row (for example nine empties then
                // one under-detection), a warning carrying the count 10 is sent and counting
                // restarts from zero.
                if (measurementStatus == SampleStatusCode.under_detection_limit ||
                  measurementStatus == SampleStatusCode.EmptyVial)
                {
                    IncrementUnderDetectionCounter();
                    if (underDetectionCounter >= UNDER_DETECTION_COUNT_LIMIT_TO_ISSUE_WARNING)
                    {
                        RunInformation.EmptyVialsWarningRI ri = new MILEDEX.RunInformation.EmptyVialsWarningRI();
                        ri.UnderDetectionCount = underDetectionCounter;
                        CoreLibrary.ViewFacade.GetUniqueInstance().DispatchRunInformation(ri);
                        ResetUnderDetectionCounter();
                    }
                }
                else ResetUnderDetectionCounter();

                // Empty vials store no concentration, but an under-detection result still stores
                // its value.
                if (measurementStatus != SampleStatusCode.EmptyVial)
                    theSample.AddAnalyteConcentration(theAnalyte, MeasuredConcentration);
            }
            finally
            {
                // This runs on success, abort or exception, so the sample is not left marked as
                // waiting for this analysis.
                if (theSample != null)
                    theSample.RemoveWaitingAnalysis();
                if (airGapErrorString != "" && theMachine.ShowAirGapIssues)
                {
                    ViewFacade viewFacade = ViewFacade.GetUniqueInstance();
                    RunInformation.DoubleAirgapIssueRI airGapRI = new RunInformation.DoubleAirgapIssueRI(theReagent.theReagentType.Code,
                      SAMPLE_INJECTION);
                    viewFacade.DispatchRunInformation(airGapRI);
                }
            }
        }

        protected override bool CheckDependentOnRack(MILEDEX.DeviceProxies.Rack aRack)
        {
          return base.CheckDependentOnRack(aRack);
        }
    }
}
