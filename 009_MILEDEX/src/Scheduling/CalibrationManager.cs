/*
 * Tracks the reagents and calibrators loaded on the machine and schedules calibration injections
 * for them. AddRack, ReleaseRack and UpdateBottlePosition bring racks and custom bottles in and
 * out, and keep the reagent, calibrator, request and active work package lists in step under one
 * mutex. Each status check (DoCheckStatus) decides per reagent whether calibration is blocked, due
 * or still fresh, and queues CallContainer entries. After the mutex is released, those entries
 * become blank or calibrator injection work packages for the scheduler. PerformAction runs each
 * package, and InjectionCompleted then asks for another injection or records the finished
 * calibration in the database, the data handler and the view.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using MILEDEX.CoreLibrary;
using MILEDEX.DeviceProxies;
using MILEDEX.Exceptions;

using MILEDEX.CannulaStop;

using MILEDEX.WorkPackages;
using MILEDEX.RunInformation;

using MILEDEX.ViewLibrary;
using MILEDEX.ViewLibrary.DataClasses;

using MILEDEX.Common;
using MILEDEX.Chemistry;
namespace MILEDEX.Scheduling
{
    /// <summary>
    /// Process-wide calibration scheduler, reached through GetUniqueInstance. Most list access is
    /// wrapped in mut. The System.Threading.Mutex can be re-entered by the thread that owns it, so
    /// nested calls such as DoCheckStatus into GetCalibrator or ShouldRecalibrate do not deadlock.
    /// Each WaitOne is matched by a ReleaseMutex in a finally block.
    /// </summary>
    internal class CalibrationManager : ActiveManager
    {

        /// <summary>
        /// Builds each Calibration object in AddCalibrationWorkPackages from the reagent, the
        /// calibrator and the reagent type's current linearity interval.
        /// </summary>
        internal MILEDEX.CoreLibrary.ICalibrationFactory theCalibrationFactory;

        /// <summary>
        /// DoCheckStatus raises a ReagentWarningTimeRI for every reagent whose obtained expire date
        /// falls within this span of now. Already expired reagents are included and report a
        /// negative remaining time.
        /// </summary>
        internal System.TimeSpan ReagentExpireWarningTime = new TimeSpan(6, 0, 0);

        /// <summary>
        /// Sample used by every blank injection work package. It is replaced each time AddRack sees
        /// a rack with a wash bin location, and points at that wash bin.
        /// </summary>
        internal MILEDEX.CannulaStop.BlankSample theBlankSample;

        private static CalibrationManager uniqueInstance;

        /// <summary>
        /// Delay after insertion before ShouldRecalibrate forces one extra calibration of a reagent
        /// that is otherwise still valid. For example, a reagent inserted at 10:00 qualifies at a
        /// check after 10:40. A span of zero or less switches this off.
        /// </summary>
        internal System.TimeSpan RACK_INSERTION_RECALIBRATION_TIME = new TimeSpan(0, 40, 0);

        /// <summary>
        /// ShouldStopCalibrating blocks a reagent once more than this many complete, invalid
        /// calibrations have occurred since the last cannula replacement. With 1, the second
        /// failure blocks it.
        /// </summary>
        internal int MaximumCalibrationRetries = 1;

        /// <summary>
        /// Reagents currently on the machine that the status check goes through. Entries are added
        /// by AddRack and UpdateBottlePosition, and removed by ReleaseRack and
        /// UpdateBottlePosition.
        /// </summary>
        private System.Collections.Generic.List<Reagent> theReagents = new List<Reagent>();

        /// <summary>
        /// Calibrators available for calibration. Duplicates can occur through custom bottle
        /// locations in AddRack, which is why removal loops until none is left.
        /// </summary>
        private System.Collections.Generic.List<Calibrator> theCalibrators = new List<Calibrator>();
        private MILEDEX.DeviceProxies.Machine theMachine = MILEDEX.DeviceProxies.Machine.GetUniqueInstance();
        /// <summary>
        /// Set by Recalibrate() to make one status pass treat every reagent as due and not blocked.
        /// DoCheckStatus clears it after that pass.
        /// </summary>
        private bool _recalibrateRequested = false;

        /// <summary>
        /// Work packages requested from the scheduler and not yet finished. Rack or bottle removal
        /// uses this list to find the packages to withdraw.
        /// </summary>
        protected List<WorkPackage> activeWPs = new List<WorkPackage>();
        /// <summary>
        /// Reagents with a calibration in progress. An entry is added per
        /// AddCalibrationWorkPackages call and removed when that calibration completes, so its
        /// presence stops a second calibration being queued. ForceCalibrationSynchronous polls this
        /// list to detect completion.
        /// </summary>
        protected System.Collections.Generic.List<Reagent> requestedReagentCalibrations = new List<Reagent>();
        /// <summary>
        /// Reagent types whose linearity interval AddRack resets to "PreClinical" rather than
        /// "Normal". It is maintained by SetDefaultLinearityInterval.
        /// </summary>
        private System.Collections.Generic.List<ReagentType> LowLinearReagents = new List<ReagentType>();
        /// <summary>
        /// Keeps stored times consistent after the system clock jumps by newTimeMinusOldTime, by
        /// shifting insertion, seal breakage and first-usage times by the same amount.
        /// </summary>
        internal override void TimeChanged(System.TimeSpan newTimeMinusOldTime)
        {
            base.TimeChanged(newTimeMinusOldTime);
            mut.WaitOne();
            try
            {
                foreach (Reagent theReagent in theReagents)
                {
                    // MaxValue marks a reagent whose insertion recalibration has already been
                    // used, so it and its seal breakage time are left unchanged.
                    if (theReagent.InsertionTime != System.DateTime.MaxValue)
                    {
                        theReagent.InsertionTime = theReagent.InsertionTime.Add(newTimeMinusOldTime);
                        // MinValue means no seal breakage time is set, and shifting it back could
                        // underflow the DateTime range.
                        if (theReagent.SealBreakageTime != System.DateTime.MinValue)
                        {
                            theReagent.SealBreakageTime = theReagent.SealBreakageTime.Add(newTimeMinusOldTime);
                        }

                    }
                }
                // ReagentSet racks keep their own first-usage time, which must move with the clock
                // just as the reagent times do.
                foreach (RackHolder theRackHolder in theMachine.theRackHolders)
                {
                    if (theRackHolder.theRack != null && theRackHolder.theRack is ReagentSet)
                    {
                        ((ReagentSet)theRackHolder.theRack).FirstUsage = ((ReagentSet)theRackHolder.theRack).FirstUsage.Add(newTimeMinusOldTime);
                    }
                }
                // A backward jump can make existing calibrations look newer than they are. If any
                // reagent's interval is less than twice the jump, everything is recalibrated.
                // Example: with an 8 h interval and a jump of -5 h, 10 h exceeds 8 h, so
                // Recalibrate runs.
                if (newTimeMinusOldTime.Ticks < 0)
                {
                    foreach (Reagent theReagent in theReagents)
                    {
                        if (System.Math.Abs(2 * newTimeMinusOldTime.Ticks) > theReagent.theReagentType.CalibrationInterval.Ticks)
                        {
                            Recalibrate();//to early calibration - time out
                            // One trigger is enough because Recalibrate covers every reagent. The
                            // return still passes through the finally block, so the mutex is
                            // released.
                            return;
                        }
                    }
                }
            }
            finally
            {
                mut.ReleaseMutex();
            }
        }

        /// <summary>
        /// Added to a reagent's calibration priority when its current calibration is no longer
        /// valid, so a missing calibration outranks a routine one. The sum is capped at 255 in
        /// DoCheckStatus.
        /// </summary>
        private const byte CALIBRATION_INVALID_PRIORITY_BOOST = 10;

        private const int MAXIMUM_ALLOWED_NO_OF_PROCESS_ERRORS_FOR_INJECTIONS = 2;

        /// <summary>
        /// Calibrations dated before this moment count neither as valid nor as failed retries.
        /// MinValue means no cannula replacement has been recorded.
        /// </summary>
        private System.DateTime cannulaReplaceTime = System.DateTime.MinValue;
        /// <summary>
        /// Guards theReagents, theCalibrators, activeWPs and the three request and
        /// forced-calibration lists. The pending call list uses its own lock instead.
        /// </summary>
        private System.Threading.Mutex mut = new System.Threading.Mutex();

        /// <summary>
        /// Reagents for which Recalibrate(analyteCode) asked for a calibration. They are calibrated
        /// regardless of validity, and a reagent blocked after repeated failures is unblocked until
        /// its next calibration completes.
        /// </summary>
        private System.Collections.Generic.List<Reagent> userRequestedReagentCalibrations =new List<Reagent>();

        /// <summary>
        /// Reagents under ForceCalibrationSynchronous that may not be in theReagents. They count as
        /// present, so their injection work packages are still created.
        /// </summary>
        private System.Collections.Generic.List<Reagent> theReagents_ForcedCalib = new List<Reagent>();

        /// <summary>
        /// Private, so that instances come only through GetUniqueInstance.
        /// </summary>
        private CalibrationManager()
        {
        }

        /// <summary>
        /// Calibration requests collected by DoCheckStatus and carried out after the mutex is
        /// released. It is guarded by lock on the list object itself. ReleaseRack and
        /// UpdateBottlePosition prune entries that depend on removed hardware.
        /// </summary>
        private System.Collections.Generic.List<CallContainer> addCalibrationWorkPackagesCallList = new List<CallContainer>();


        /// <summary>
        /// Creates the single instance on first call and returns that same instance afterwards.
        /// </summary>
        internal static CalibrationManager GetUniqueInstance()
        {
            if (uniqueInstance == null)
            {
                uniqueInstance = new CalibrationManager();
            }
            return uniqueInstance;
        }

        protected void NewWorkPackageActive(WorkPackage wp)
        {
            mut.WaitOne();
            try
            {
                // A package can be re-activated on retry or abort, so it is added only once.
                if (!activeWPs.Contains(wp))
                {
                    activeWPs.Add(wp);
                }

            }
            finally
            {
                mut.ReleaseMutex();
            }
        }

        protected void WorkPackageHasBeenCompleted(WorkPackage wp)
        {
            mut.WaitOne();
            try
            {
                // Remove does nothing if the package was already withdrawn by a rack or bottle
                // removal.
                activeWPs.Remove(wp);
            }
            finally
            {
                mut.ReleaseMutex();
            }
        }

        protected void NewReagentCalibrationInProgress(Reagent aReagent)
        {
            mut.WaitOne();
            try
            {
                // Added without a duplicate check. Removal elsewhere therefore uses while loops,
                // or a single Remove per completion.
                requestedReagentCalibrations.Add(aReagent);

            }
            finally
            {
                mut.ReleaseMutex();
            }
        }

        /// <summary>
        /// Builds the full calibration status only to get the analyte code for the completion
        /// notice sent to the view.
        /// </summary>
        protected void SendCalibrationCompletedRunInfo(Reagent aReagent, System.DateTime timeStamp, string linearityInterval)
        {
            CalibrationCompletedRI theRunInfo = new CalibrationCompletedRI(GetCalibrationStatus(aReagent).AnalyteCode);
            theRunInfo.calibTime = timeStamp;
            theRunInfo.linearityInterval = linearityInterval;

            ViewFacade.GetUniqueInstance().DispatchRunInformation(theRunInfo);
        }

        protected void SendCalibrationStatusRunInfo(Reagent aReagent)
        {
            // NaN stands for no calibration factor, for status updates not caused by a finished
            // calibration.
            SendCalibrationStatusRunInfo(aReagent, System.Double.NaN);
        }

        protected void SendCalibrationStatusRunInfo(Reagent aReagent, double aValue)
        {
            CalibrationChangeRI theRunInfo = new CalibrationChangeRI(GetCalibrationStatus(aReagent), aValue);
            ViewFacade.GetUniqueInstance().DispatchRunInformation(theRunInfo);
            return;
        }
        /// <summary>
        /// Records a finished calibration, valid or failed. Clearing both request lists first lets
        /// the reagent be scheduled again and ends any ForceCalibrationSynchronous wait on it.
        /// </summary>
        protected void ReagentCalibrationHasBeenCompleted(Reagent aReagent, Calibration aCalibration)
        {
            mut.WaitOne();
            try
            {
                requestedReagentCalibrations.Remove(aReagent);
                userRequestedReagentCalibrations.Remove(aReagent);
            }
            finally
            {
                mut.ReleaseMutex();
            }
            // IdentifierInDB was set when the calibration row was created in
            // AddCalibrationWorkPackages. That row exists only for calibrations whose calibrator
            // rack was not a production rack.
            DBController.GetUniqueInstance().SetCalibrationResult(aCalibration.IdentifierInDB, aCalibration.Valid());
            // The last argument joins the reagent lot and calibrator A's lot with a caret, for
            // example "L1^C7".
            theMachine.theDataHandler.AddCalibration(aReagent.theReagentType.theAnalyte.Code, "mAbs", aCalibration.timestamp, "AlleLia", aCalibration.CalibrationFactor, aCalibration.Valid(), aCalibration.theLinearityInterval.Name, aCalibration.CalibrationStatus, string.Format("{0}^{1}", theMachine.GetLotForReagent(aReagent.theReagentType.Code), theMachine.CalibratorA.Lot));
            SendCalibrationStatusRunInfo(aReagent, aCalibration.CalibrationFactor);

            SendCalibrationCompletedRunInfo(aReagent, aCalibration.timestamp, aCalibration.theLinearityInterval.Name);
        }
        /// <summary>
        /// Switches a reagent type to the named linearity interval, but only if one of the type's
        /// interval settings equals it. Otherwise it returns false and changes nothing. On success
        /// it updates the type, refreshes the view, triggers a status check and stores the change
        /// in the database.
        /// </summary>
        internal bool SetLinearityInterval(ReagentType aReagentType, string linearityInterval)
        {
            LinearityInterval aLinearityInterval = new LinearityInterval(linearityInterval);
            foreach (ReagentTypeLinearityIntervalSetting setting in aReagentType.theReagentTypeLinearityIntervalSettings)
            {
                if (setting.theLinearityInterval.Equals(aLinearityInterval))
                {
                    aReagentType.theLinearityInterval = aLinearityInterval;
                    theMachine.theCalibrationManager.LinearityIntervalChanged(aReagentType.theAnalyte, aLinearityInterval);
                    theMachine.theDBController.UpdateLinearityIntervalForReagentType(aReagentType, aLinearityInterval);
                    return true;
                }
            }
            return false;
        }

        internal bool SetGlucoseDelay(uint delay)
        {
            // Looks up the reagent with mustBeCalibrated false, so the delay is set even while the
            // glucose reagent is uncalibrated. It returns false only when no such reagent is
            // loaded.
            Reagent reagent = GetReagent(Analyte.GetAnalyteFromCode("Glucose"), false);
            if (reagent != null)
            {
                reagent.theReagentType.DelayTimeInIntervals = delay;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Takes a rack out of calibration scheduling. It drops pending calibration requests for
        /// calibrators on it, withdraws dependent work packages, and removes its reagents and
        /// calibrators from every tracking list.
        /// </summary>
        internal void ReleaseRack(Rack aRack)
        {
            if (aRack.theReagents.Count > 0)
            {
                LogMaster.AddToLog(512, "Removing rack with reagents");
            }
            // Pending calls are pruned first, so none can later create work packages for hardware
            // that is gone.
            lock (addCalibrationWorkPackagesCallList)
            {
                // Iterates backwards so RemoveAt does not shift entries that are still to be
                // checked.
                for (int i = addCalibrationWorkPackagesCallList.Count - 1; i >= 0; i--)
                {
                    if (addCalibrationWorkPackagesCallList[i].DependentOnRack(aRack))
                    {
                        addCalibrationWorkPackagesCallList.RemoveAt(i);
                    }
                }
            }
            mut.WaitOne();
            try
            {
                for (int i = activeWPs.Count - 1; i >= 0; i--)
                {
                    WorkPackage workPackage = activeWPs[i];
                    if (workPackage.DependentOnRack(aRack))
                    {
                        theScheduler.WithdrawRequest(workPackage);
                        activeWPs.RemoveAt(i);
                    }
                }
                System.Collections.IEnumerable reagents_to_release;
                // A rack without its own reagents can still carry reagents through production test
                // composites in its service composite locations, and those are released instead.
                if (aRack.theReagents.Count > 0)
                {
                    reagents_to_release = aRack.theReagents;
                }
                else
                {
                    System.Collections.Generic.List<Reagent> custom_reagents = new List<Reagent>();
                    foreach (ServiceCompositeLocation aServiceCompositeLocation in aRack.fServiceCompositeLocations)
                    {
                        ServiceComposite aServiceComposite = aServiceCompositeLocation.theServiceComposite;
                        if (aServiceComposite != null && aServiceComposite is ProductionTestComposite)
                        {
                            ProductionTestComposite prodTest = aServiceComposite as ProductionTestComposite;
                            if (prodTest.actualReagent != null)
                            {
                                custom_reagents.Add(prodTest.actualReagent);
                            }
                        }
                    }
                    reagents_to_release = custom_reagents;
                }
                foreach (Reagent reagent in reagents_to_release)
                {
                    // Each list can hold a reagent more than once, so removal repeats until none
                    // is left.
                    while (theReagents.Contains(reagent))
                    {
                        theReagents.Remove(reagent);
                    }
                    while (theReagents_ForcedCalib.Contains(reagent))
                    {
                        theReagents_ForcedCalib.Remove(reagent);
                    }
                    while (requestedReagentCalibrations.Contains(reagent))
                    {
                        requestedReagentCalibrations.Remove(reagent);
                    }
                    while (userRequestedReagentCalibrations.Contains(reagent))
                    {
                        userRequestedReagentCalibrations.Remove(reagent);
                    }
                    // Injection packages tied to the reagent are withdrawn even when
                    // DependentOnRack did not match them, for example blank injections whose
                    // sample lies on another rack.
                    for (int i = activeWPs.Count - 1; i >= 0; i--)
                    {
                        WorkPackage workPackage = activeWPs[i];
                        if (workPackage is InjectionWP)
                        {
                            if (((InjectionWP)workPackage).theReagent == reagent)
                            {
                                theScheduler.WithdrawRequest(workPackage);
                                activeWPs.RemoveAt(i);
                            }
                        }
                    }
                }
                foreach (CalibratorLocation theCalibratorLocation in aRack.calibratorLocations)
                {
                    Calibrator theCalibrator = theCalibratorLocation.calibrator;
                    if (theCalibrator != null)
                    {
                        while (theCalibrators.Contains(theCalibrator))
                        {
                            theCalibrators.Remove(theCalibrator);
                        }
                    }
                }
            }
            finally
            {
                mut.ReleaseMutex();
            }
        }

        /// <summary>
        /// Registers a newly inserted rack. It starts each reagent's insertion recalibration timer,
        /// resets the linearity intervals of a ReagentSet, and records its calibrators and wash
        /// bin.
        /// </summary>
        internal void AddRack(Rack aRack)
        {
            mut.WaitOne();
            try
            {


                if (aRack.theReagents.Count > 0)
                {
                    LogMaster.AddToLog(512, "Adding rack with reagents");
                }
                foreach (Reagent reagent in aRack.theReagents)
                {
                    // Starts the RACK_INSERTION_RECALIBRATION_TIME countdown checked in
                    // ShouldRecalibrate.
                    reagent.InsertionTime = System.DateTime.Now;
                    if (aRack is ReagentSet)
                    {
                        ReagentSet set = aRack as ReagentSet;
                        // Runs over every reagent of the set for each outer reagent, giving the
                        // same end result each time. Pyruvate and listed low-linear types get
                        // "PreClinical", all others get "Normal". SetLinearityInterval ignores a
                        // name the type does not support.
                        foreach (Reagent reg in set.theReagents)
                        {
                            bool special = false;
                            if(reg.theReagentType.Code.Equals("PyruvateReagent")) special = true;
                            foreach (ReagentType type in LowLinearReagents)
                            {
                                if (type.Equals(reg.theReagentType)) special = true;
                            }
                            if (special)
                            {
                                SetLinearityInterval(reg.theReagentType, "PreClinical");
                            }
                            else
                            {
                                SetLinearityInterval(reg.theReagentType, "Normal");
                            }

                        }
                    }
                    // A reagent already tracked keeps its entry and is not reported again.
                    if (!theReagents.Contains(reagent))
                    {
                        theReagents.Add(reagent);
                        SendCalibrationStatusRunInfo(reagent);
                    }
                }
                foreach (CalibratorLocation theCalibratorLocation in aRack.calibratorLocations)
                {
                    Calibrator theCalibrator = theCalibratorLocation.calibrator;
                    if (theCalibrator != null)
                    {
                        if (!theCalibrators.Contains(theCalibrator))
                        {
                            theCalibrators.Add(theCalibrator);
                        }
                    }
                }
                // Calibrators in custom bottles are added without the duplicate check used for
                // calibrator locations.
                foreach (BottlePosition aCustomBottleLocation in aRack.fCustomBottleLocations)
                {
                    if (aCustomBottleLocation.PresentSolution != null &&
                        aCustomBottleLocation.PresentSolution is Calibrator)
                    {
                        theCalibrators.Add((Calibrator)aCustomBottleLocation.PresentSolution);
                    }
                }
                // A rack with a wash bin supplies the sample for blank injections. A new
                // BlankSample is created each time.
                if (aRack.fWashBinLocation != null)
                {
                    theBlankSample = new BlankSample();
                    theBlankSample.theRack = aRack;
                    theBlankSample.SampleLocation = aRack.fWashBinLocation;
                }
            }
            finally
            {
                mut.ReleaseMutex();
            }
        }

        /// <summary>
        /// Maintains LowLinearReagents for later AddRack calls. The reagent type's current interval
        /// is left unchanged. "Normal" removes the type and returns true whether or not it was
        /// listed; returning right after Remove keeps the foreach from continuing over a changed
        /// list. "PreClinical" adds the type once. Any other name returns false.
        /// </summary>
        public bool SetDefaultLinearityInterval(ReagentType reagentType, string li)
        {
            switch(li) {
                case "Normal":
                    foreach (ReagentType type in LowLinearReagents)
                    {
                        if (type.Equals(reagentType)){
                            LowLinearReagents.Remove(type);
                            return true;
                        }
                    }
                    return true;
                case "PreClinical":
                    foreach (ReagentType type in LowLinearReagents)
                    {
                        if (type.Equals(reagentType)) return true;
                    }
                    break;
                default:
                    return false;
            }
            LowLinearReagents.Add(reagentType);
            return true;
        }

        /// <summary>
        /// Replaces the content of a custom bottle position. Anything tied to the old content is
        /// torn down first: pending calls, injection packages, and the old reagent or calibrator
        /// entries. A reagent or calibrator is then built for the new content and attached to the
        /// custom reagent rack.
        /// </summary>
        internal void UpdateBottlePosition(BottlePosition bottlePos, AbstractBottleInfo newContent)
        {
            if (bottlePos.PresentSolution != null)
            {
                lock (addCalibrationWorkPackagesCallList)
                {
                    for (int i = addCalibrationWorkPackagesCallList.Count - 1; i >= 0; i--)
                    {
                        if (addCalibrationWorkPackagesCallList[i].DependentOnSample(bottlePos.PresentSolution))
                        {
                            addCalibrationWorkPackagesCallList.RemoveAt(i);
                        }
                    }
                }
                mut.WaitOne();
                try
                {
                    for (int i = activeWPs.Count - 1; i >= 0; i--)
                    {
                        WorkPackage workPackage = activeWPs[i];
                        if (workPackage is InjectionWP && workPackage.DependentOnSample(bottlePos.PresentSolution))
                        {
                            theScheduler.WithdrawRequest(workPackage);
                            activeWPs.RemoveAt(i);
                        }
                    }
                    // Clearing PresentSolution before the scan below makes the reagent that owned
                    // this composite appear to have a composite outside the rack.
                    if (bottlePos.PresentSolution is ReagentComposite)
                    {
                        bottlePos.PresentSolution.SampleLocation = null;
                        bottlePos.PresentSolution = null;
                        // Goes backwards through the custom rack's reagents so RemoveAt keeps the
                        // remaining indices valid. Any reagent with at least one composite no
                        // longer in a custom bottle is removed from the rack and from all tracking
                        // lists.
                        for (int i = theMachine.theCustomReagentRack.theReagents.Count - 1; i >= 0; i--)
                        {
                            Reagent reagent = theMachine.theCustomReagentRack.theReagents[i];
                            foreach (ReagentComposite composite in reagent.theReagentComposite)
                            {
                                bool inRack = false;
                                foreach (BottlePosition pos in theMachine.theCustomReagentRack.fCustomBottleLocations)
                                {
                                    if (composite.Equals(pos.PresentSolution))
                                    {
                                        inRack = true;
                                        break;
                                    }
                                }
                                if (!inRack)
                                {
                                    theMachine.theCustomReagentRack.theReagents.RemoveAt(i);
                                    while (theReagents.Contains(reagent))
                                    {
                                        theReagents.Remove(reagent);
                                    }
                                    while (theReagents_ForcedCalib.Contains(reagent))
                                    {
                                        theReagents_ForcedCalib.Remove(reagent);
                                    }
                                    while (requestedReagentCalibrations.Contains(reagent))
                                    {
                                        requestedReagentCalibrations.Remove(reagent);
                                    }
                                    while (userRequestedReagentCalibrations.Contains(reagent))
                                    {
                                        userRequestedReagentCalibrations.Remove(reagent);
                                    }
                                    // The reagent is already gone, so its other composites need no
                                    // check, and leaving the foreach avoids using it further.
                                    break;
                                }
                            }
                        }
                    }
                    else if (bottlePos.PresentSolution is Calibrator)
                    {

                        theCalibrators.Remove((Calibrator)bottlePos.PresentSolution);
                        bottlePos.PresentSolution.SampleLocation = null;
                        // Changing a regular calibrator drops every in-progress calibration
                        // marker. Reagents can then be queued again, and any
                        // ForceCalibrationSynchronous wait ends.
                        if (!((Calibrator)bottlePos.PresentSolution).theCalibratorType.IsAutoControl)
                        {
                            requestedReagentCalibrations.Clear();
                        }
                        bottlePos.PresentSolution = null;
                    }
                }
                finally
                {
                    mut.ReleaseMutex();
                }
            }
            if (newContent is BottleInfo_ReagentComposite)
            {
                // The composite type from the bottle's solution code supplies the steps after the
                // sensor, the full capacity the new composite starts with, and the reagent type.
                ReagentCompositeType compositeType = ReagentCompositeType.GetReagentCompositeTypeFromCode(newContent.SolutionIDCode);
                bottlePos.SetStepsAfterSensor((uint)compositeType.StepsAfterSensor);
                DBController.GetUniqueInstance().UpdateBottlePosition_ReagentComposite(bottlePos.BottleNumber,
                    newContent.SolutionIDCode, bottlePos.StartUsage);

                ReagentComposite composite = new ReagentComposite();
                composite.theReagentCompositeType = ReagentCompositeType.GetReagentCompositeTypeFromCode(newContent.SolutionIDCode);
                composite.SetRemainingVolume(compositeType.Capacity);
                composite.SampleLocation = bottlePos;
                composite.theRack = theMachine.theCustomReagentRack;
                Reagent reagent = new Reagent();

                reagent.theReagentType = compositeType.theReagentType;
                reagent.CalibrationPriority = bottlePos.Priority;
                // A freshly loaded custom reagent starts its insertion recalibration timer, just
                // as rack reagents do in AddRack.
                reagent.InsertionTime = System.DateTime.Now;
                reagent.SealBreakageTime = bottlePos.StartUsage;

                reagent.theReagentComposite.Add(composite);
                reagent.theReagentType = compositeType.theReagentType;
                reagent.LotNumber = theMachine.GetLotForReagent(reagent.theReagentType.theAnalyte.Code);

                mut.WaitOne();
                try
                {
                    theReagents.Add(reagent);
                }
                finally
                {
                    mut.ReleaseMutex();
                }

                // Links reagent, bottle position and composite on the custom reagent rack. Setting
                // HasBeenMixed to false marks the new content as unmixed.
                theMachine.theCustomReagentRack.AttachCustomBottle(reagent, bottlePos, composite);
                theMachine.theCustomReagentRack.HasBeenMixed = false;

            }

            else if (newContent is BottleInfo_Calibrator)
            {
                CalibratorType calibratorType = CalibratorType.GetCalibratorTypeFromCode(newContent.SolutionIDCode);
                bottlePos.SetStepsAfterSensor((uint)calibratorType.StepsAfterSensor);
                DBController.GetUniqueInstance().UpdateBottlePosition_Calibrator(bottlePos.BottleNumber,
                    newContent.SolutionIDCode, bottlePos.StartUsage);
                Calibrator calibrator = new Calibrator();
                calibrator.theCalibratorType = calibratorType;
                calibrator.SetRemainingVolume(calibratorType.Capacity);
                calibrator.SampleLocation = bottlePos;
                calibrator.theRack = theMachine.theCustomReagentRack;
                // The calibrator is set as the bottle's content here, whereas the composite branch
                // leaves that to AttachCustomBottle.
                bottlePos.PresentSolution = calibrator;
                mut.WaitOne();
                try
                {
                    theCalibrators.Add(calibrator);
                }
                finally
                {
                    mut.ReleaseMutex();
                }
                theMachine.theCustomReagentRack.AttachCustomBottle(null, bottlePos, calibrator);
            }

        }



        /// <summary>
        /// Starts one calibration. It marks the reagent as in progress, creates the Calibration and
        /// attaches it to the reagent, writes a database row for non-production racks, and requests
        /// the first injection.
        /// </summary>
        protected Calibration AddCalibrationWorkPackages(Reagent aReagent, Calibrator aCalibrator, byte priority, bool shallRunInProduction)
        {
            NewReagentCalibrationInProgress(aReagent);
            Rack theRack = aCalibrator.theRack;
            if (theRack == null || theRack.theRackHolder == null)
            {
                // The calibrator must sit on a rack in a rack holder; otherwise the request fails
                // with this exception.
                throw new System.Exception("ReagentSet or RackHolder not assigned ! code ma2389j0as");
            }
            Calibration aCalibration = theCalibrationFactory.GetCalibration(aReagent, aCalibrator, aReagent.theReagentType.theLinearityInterval);
            aCalibration.PriorityDelta = priority;
            aCalibration.ShallRunInProduction = shallRunInProduction;
            // The order is the number of calibrations the reagent had before this one. For
            // example, with 3 earlier calibrations this one gets order 3.
            aCalibration.calibrationOrder = aReagent.theCalibrations.Count;
            aReagent.AddCalibration(aCalibration);
            if (!theRack.IsProductionRack)
            {
                if (theRack is ReagentSet)
                {
                    ReagentSet set = theRack as ReagentSet;
                    // Calibrators on a ReagentSet record the set's type code, individual code and
                    // expire date alongside the reagent and interval.
                    aCalibration.IdentifierInDB = DBController.GetUniqueInstance().AddCalibration(
                        (int)set.TypeCode, (int)set.IndividualCode, set.ExpireDate, aReagent.theReagentType.Code,
                        aReagent.theReagentType.theLinearityInterval.Name, aCalibration.timestamp, aCalibration.calibrationOrder);
                }
                else
                {
                    aCalibration.IdentifierInDB = DBController.GetUniqueInstance().AddCalibration(aReagent.theReagentType.Code,
                    aReagent.theReagentType.theLinearityInterval.Name, aCalibration.timestamp, aCalibration.calibrationOrder);
                }
            }
            // Whether a blank injection comes first depends on the Calibration. Later injections
            // are chosen in InjectionCompleted.
            if (aCalibration.PerformBlankInjectionFirst())
            {
                CreateBlankInjectionWP(aCalibration);
            }
            else
            {
                CreateCalibratorInjectionWP(aCalibration);
            }
            return aCalibration;
        }

        /// <summary>
        /// True only while the calibration's calibrator is still tracked, and its reagent is either
        /// loaded or under forced calibration. Injection packages are not created for hardware
        /// removed in the meantime.
        /// </summary>
        private bool CalibratorAndReagentStillPresent(Calibration aCalibration)
        {
            mut.WaitOne();
            try
            {
                return this.theCalibrators.Contains(aCalibration.theCalibrator) &&
                    (this.theReagents.Contains(aCalibration.theReagent) || this.theReagents_ForcedCalib.Contains(aCalibration.theReagent));
            }
            finally
            {
                mut.ReleaseMutex();
            }
        }

        /// <summary>
        /// Requests a blank injection on theBlankSample for the calibration, if its calibrator and
        /// reagent are still present.
        /// </summary>
        private void CreateBlankInjectionWP(Calibration aCalibration)
        {
            if (CalibratorAndReagentStillPresent(aCalibration))
            {
                BlankInjectionWP aWP = new BlankInjectionWP(true, false);
                aWP.theCalibration = aCalibration;
                aWP.theReagent = aCalibration.theReagent;
                aWP.theLinearityInterval = aCalibration.theLinearityInterval;

                // Scheduler priority is 3060 plus the calibration's delta. Deltas run from 0 to
                // 255, giving 3060 to 3315; for example, a forced calibration with delta 255 gets
                // 3315.
                aWP.Priority = (int)aCalibration.PriorityDelta + 3060;
                aWP.ShallRunInProductionState = aCalibration.ShallRunInProduction;
                aWP.theSample = theBlankSample;
                this.NewWorkPackageActive(aWP);
                LogMaster.AddToLog(262144, string.Format("BlankInjectionWP requested {0}", aCalibration.theReagent.theReagentType.Code));
                theScheduler.RequestWork(aWP, this);
            }
        }

        /// <summary>
        /// Requests a calibrator injection for the calibration at the same priority as a blank
        /// injection, if its calibrator and reagent are still present.
        /// </summary>
        private void CreateCalibratorInjectionWP(Calibration aCalibration)
        {
            if (CalibratorAndReagentStillPresent(aCalibration))
            {
                CalibratorInjectionWP aWP = new CalibratorInjectionWP();
                aWP.theCalibration = aCalibration;
                aWP.theReagent = aCalibration.theReagent;
                aWP.theLinearityInterval = aCalibration.theLinearityInterval;
                aWP.Priority = (int)aCalibration.PriorityDelta + 3060;
                aWP.ShallRunInProductionState = aCalibration.ShallRunInProduction;
                // The sample is the calibrator this calibration was created with.
                aWP.theSample = aCalibration.theCalibrator;
                this.NewWorkPackageActive(aWP);
                LogMaster.AddToLog(262144, string.Format("CalibratorInjectionWP requested {0}", aCalibration.theReagent.theReagentType.Code));

                // GetUniqueInstance() returns this same singleton, so results come back to this
                // manager.
                theScheduler.RequestWork(aWP, GetUniqueInstance());
            }
        }

        /// <summary>
        /// Decides the next step after an injection. A valid calibration is recorded as complete.
        /// An invalid one gets another blank or calibrator injection if it still needs one, and
        /// otherwise is recorded as a failed, complete calibration.
        /// </summary>
        private void InjectionCompleted(InjectionWP theWP)
        {
            Calibration aCalibration = null;
            if (theWP is BlankInjectionWP)
            {
                aCalibration = ((BlankInjectionWP)theWP).theCalibration;
            }
            else if (theWP is CalibratorInjectionWP)
            {
                aCalibration = ((CalibratorInjectionWP)theWP).theCalibration;
            }
            if (aCalibration == null)
            {
                // Only blank and calibrator injection packages carry a calibration. Any other
                // InjectionWP ends up here.
                throw new System.Exception("Calibration is null - error! code lamksn89123");
            }

            if (aCalibration.Valid())
            {
                ReagentCalibrationHasBeenCompleted(theWP.theReagent, aCalibration);
            }
            else
            {
                if (aCalibration.NeedAnotherBlankInjection())
                {
                    CreateBlankInjectionWP(aCalibration);
                }
                else if (aCalibration.NeedAnotherCalibrationInjection())
                {
                    CreateCalibratorInjectionWP(aCalibration);
                }
                else
                {
                    ReagentCalibrationHasBeenCompleted(theWP.theReagent, aCalibration);
                }
            }
        }

        /// <summary>
        /// Decides whether a reagent should be calibrated now. insertRecalibration reports that the
        /// trigger was the insertion timer rather than a missing or stale calibration.
        /// </summary>
        private bool ShouldRecalibrate(Reagent aReagent, out bool insertRecalibration)
        {
            insertRecalibration = false;
            mut.WaitOne();
            try
            {
                // A user request overrides the validity checks and is honoured unless a
                // calibration is already in progress.
                if (userRequestedReagentCalibrations.Contains(aReagent))
                {
                    return !requestedReagentCalibrations.Contains(aReagent);
                }

            }
            finally
            {
                mut.ReleaseMutex();
            }
            // Freshness uses the routine CalibrationInterval, while validity uses the longer-lived
            // checks in CalibrationIsStillValid. For example, with an 8 h interval and a valid
            // calibration 3 h old, the reagent is fresh.
            System.DateTime stalest = DateTime.Now.Subtract(aReagent.theReagentType.CalibrationInterval);
            System.DateTime timeLastComplete;
            if (!_recalibrateRequested && this.CalibrationIsStillValid(aReagent, out timeLastComplete) && timeLastComplete.Ticks > stalest.Ticks)
            {
                // A fresh reagent is still calibrated once when it was inserted more than
                // RACK_INSERTION_RECALIBRATION_TIME ago and the timer was not yet used.
                // DoCheckStatus then sets InsertionTime to MaxValue so the check fires only once.
                if (aReagent.InsertionTime != System.DateTime.MaxValue &&
                    aReagent.InsertionTime.Add(this.RACK_INSERTION_RECALIBRATION_TIME) < System.DateTime.Now &&
                    this.RACK_INSERTION_RECALIBRATION_TIME.TotalMinutes > 0)
                {
                    insertRecalibration = true;
                    return true;
                }
                return false;
            }
            // Stale, invalid or globally requested calibrations are due, unless one is already
            // running for this reagent.
            mut.WaitOne();
            try
            {
                return !requestedReagentCalibrations.Contains(aReagent);
            }
            finally
            {
                mut.ReleaseMutex();
            }
        }

        /// <summary>
        /// A reagent counts as calibrated when its latest complete calibration is valid, is newer
        /// than now minus MaxAllowedCalibrationInterval, postdates the last cannula replacement,
        /// and the reagent has not expired. timeLastComplete is that calibration's timestamp
        /// whether valid or not, or MinValue when none exists.
        /// </summary>
        private bool CalibrationIsStillValid(Reagent aReagent, out System.DateTime timeLastComplete)
        {
            System.DateTime stalest = System.DateTime.Now.Subtract(aReagent.theReagentType.MaxAllowedCalibrationInterval);
            Calibration lastCalibration = aReagent.GetLatestCompleteCalibration();
            if (lastCalibration != null)
            {
                timeLastComplete = lastCalibration.timestamp;
                return lastCalibration.timestamp.Ticks > stalest.Ticks &&
                    lastCalibration.Valid() &&
                    timeLastComplete > cannulaReplaceTime &&
                    aReagent.ObtainedExpireDate > System.DateTime.Now;
            }
            timeLastComplete = System.DateTime.MinValue;
            return false;
        }

        /// <summary>
        /// True when a reagent should not be calibrated: either it has expired, or repeated
        /// calibration failures have blocked it. A global recalibration request unblocks every
        /// reagent.
        /// </summary>
        private bool ShouldStopCalibrating(Reagent aReagent)
        {
            if (_recalibrateRequested)
            {
                return false;
            }

            Calibration aCalibration;
            int invalidCounter = 0;
            lock (aReagent.theCalibrations)
            {
                // Walks the reagent's calibrations from newest to oldest. Only those made with the
                // reagent type's current linearity interval count, and calibrations still waiting
                // for injections are skipped.
                for (int i = aReagent.theCalibrations.Count - 1; i >= 0; i--)
                {
                    aCalibration = aReagent.theCalibrations[i];
                    if (aCalibration.theLinearityInterval.Equals(aReagent.theReagentType.theLinearityInterval))
                    {
                        if (aCalibration.Valid())
                        {
                            // The newest valid calibration ends the search. Only expiry then
                            // blocks the reagent.
                            return aReagent.ObtainedExpireDate < System.DateTime.Now;
                        }
                        else if (!aCalibration.NeedAnotherBlankInjection() && !aCalibration.NeedAnotherCalibrationInjection())
                        {
                            // Failures since the last cannula replacement are counted. An older
                            // failure ends the search, because replacing the cannula resets the
                            // count.
                            if (aCalibration.timestamp > cannulaReplaceTime)
                            {
                                invalidCounter++;
                                if (invalidCounter > MaximumCalibrationRetries)
                                {
                                    mut.WaitOne();
                                    try
                                    {
                                        // The block lasts one CalibrationInterval from the failure
                                        // that crossed the limit, then lifts. Example: failures at
                                        // 09:00 and 10:00 with an 8 h interval block the reagent
                                        // until 17:00, unless the user requests a calibration.
                                        if (DateTime.Now > aCalibration.timestamp.Add(aCalibration.theReagent.theReagentType.CalibrationInterval))
                                        {
                                            return false;
                                        }
                                        return !userRequestedReagentCalibrations.Contains(aReagent);
                                    }
                                    finally
                                    {
                                        mut.ReleaseMutex();
                                    }
                                }
                            }
                            else
                            {
                                break;
                            }
                        }
                        continue;
                    }
                }
            }
            // With no valid calibration and too few counted failures, only expiry blocks the
            // reagent.
            return aReagent.ObtainedExpireDate < System.DateTime.Now;
        }

        /// <summary>
        /// Marks all earlier calibrations as invalid and resets the failure count used in
        /// ShouldStopCalibrating.
        /// </summary>
        internal void CannulaReplaced()
        {
            cannulaReplaceTime = System.DateTime.Now;
        }
        /// <summary>
        /// Returns the first calibrator in list order that is not an auto control, or null. With
        /// null, DoCheckStatus queues no calibrations.
        /// </summary>
        private Calibrator GetCalibrator()
        {
            mut.WaitOne();
            try
            {
                foreach (Calibrator aCalibrator in theCalibrators)
                {
                    if (!aCalibrator.theCalibratorType.IsAutoControl)
                    {
                        return aCalibrator;
                    }
                }
                return null;
            }
            finally
            {
                mut.ReleaseMutex();
            }
        }

        /// <summary>
        /// Asks for every reagent to be recalibrated on the next status pass, ignoring validity and
        /// failure blocks for that pass.
        /// </summary>
        internal void Recalibrate()
        {
            this._recalibrateRequested = true;
            this.ForceCheckStatus();
        }

        /// <summary>
        /// Adds the first loaded reagent of the analyte to the user requests and triggers a status
        /// check. If no reagent matches, nothing happens.
        /// </summary>
        internal void Recalibrate(string analyteCode)
        {
            Analyte anAnalyte = Analyte.GetAnalyteFromCode(analyteCode);
            mut.WaitOne();
            try
            {
                foreach (Reagent aReagent in this.theReagents)
                {
                    if (aReagent.theReagentType.theAnalyte.Equals(anAnalyte))
                    {
                        if (!userRequestedReagentCalibrations.Contains(aReagent))
                        {
                            userRequestedReagentCalibrations.Add(aReagent);

                        }
                        this.ForceCheckStatus();
                        return;
                    }
                }
            }
            finally
            {
                mut.ReleaseMutex();
            }
        }

        /// <summary>
        /// Resets the history of every loaded reagent.
        /// </summary>
        internal void ResetHistory()
        {
            mut.WaitOne();
            try
            {
                foreach (Reagent aReagent in this.theReagents)
                {
                    aReagent.ResetHistory();
                }
            }
            finally
            {
                mut.ReleaseMutex();
            }
        }

        /// <summary>
        /// Resets the history of only the first loaded reagent with the given analyte.
        /// </summary>
        internal void ResetHistory(string analyteCode)
        {
            Analyte anAnalyte = Analyte.GetAnalyteFromCode(analyteCode);
            mut.WaitOne();
            try
            {

                foreach (Reagent aReagent in this.theReagents)
                {
                    if (aReagent.theReagentType.theAnalyte.Equals(anAnalyte))
                    {
                        aReagent.ResetHistory();
                        return;
                    }
                }
            }
            finally
            {
                mut.ReleaseMutex();
            }
        }

        /// <summary>
        /// Runs one calibration and blocks the calling thread until it ends, then returns the
        /// Calibration object. The reagent is put in the forced list, and the calibrator is added
        /// if it was unknown, so that CalibratorAndReagentStillPresent accepts them. The top delta
        /// 255 and production mode are used. Both additions are undone afterwards.
        /// </summary>
        internal void ForceCalibrationSynchronous(Calibrator aCalibrator, Reagent aReagent, out Calibration resultingCalibration)
        {
            bool novelCalibrator;
            mut.WaitOne();
            try
            {
                novelCalibrator = !this.theCalibrators.Contains(aCalibrator);
                if (novelCalibrator)
                {
                    theCalibrators.Add(aCalibrator);
                }
                theReagents_ForcedCalib.Add(aReagent);
            }
            finally
            {
                mut.ReleaseMutex();
            }

            resultingCalibration = this.AddCalibrationWorkPackages(aReagent, aCalibrator, 255, true);
            // Polls once a second. The reagent leaves requestedReagentCalibrations when the
            // calibration completes, when its rack is released, or when a regular calibrator
            // bottle is changed.
            while (true)
            {
                System.Threading.Thread.Sleep(1000);
                mut.WaitOne();
                try
                {
                    if (!requestedReagentCalibrations.Contains(aReagent))
                    {
                        if (novelCalibrator)
                        {
                            theCalibrators.Remove(aCalibrator);
                        }
                        // Removes one forced entry, so a concurrent forced calibration of the same
                        // reagent keeps its own entry.
                        theReagents_ForcedCalib.Remove(aReagent);
                        break;
                    }
                }
                finally
                {
                    mut.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// One scheduling pass. It decides which reagents need calibration, collects expiry
        /// warnings, and then, outside the mutex, creates the injection work packages.
        /// </summary>
        protected override void DoCheckStatus()
        {
            List<CallContainer> vorher;
            // Swapping in a fresh list discards the calls made by the previous pass. New requests
            // are built in the new list.
            lock (addCalibrationWorkPackagesCallList)
            {
                vorher=addCalibrationWorkPackagesCallList;
                   addCalibrationWorkPackagesCallList = new List<CallContainer>();
            }
            List<RunInfo> anyRunInfos = new List<RunInfo>();
            mut.WaitOne();
            try
            {
                Calibrator aCalibrator = GetCalibrator();
                if (aCalibrator != null)
                {
                    LogMaster.AddToLog(2097152, string.Format("Checking Calibration status. {0} reagents to be checked, {1} requested calibrations in queue. Calibrator found",
                            this.theReagents.Count, requestedReagentCalibrations.Count));
                }
                else
                {
                    LogMaster.AddToLog(2097152, string.Format("Checking Calibration status. {0} reagents to be checked, {1} requested calibrations in queue. Calibrator NOT found",
                            this.theReagents.Count, requestedReagentCalibrations.Count));
                }
                foreach (Reagent aReagent in theReagents)
                {
                    bool insertRecalibration;

                    // Blocked reagents and passes without a usable calibrator are skipped before
                    // ShouldRecalibrate runs. Because of short-circuit evaluation,
                    // insertRecalibration is only read when ShouldRecalibrate has set it.
                    if (!ShouldStopCalibrating(aReagent) && aCalibrator != null && ShouldRecalibrate(aReagent, out insertRecalibration))
                    {
                        LogMaster.AddToLog(2097152, string.Format("{0} needs to be calibrated",
                            aReagent.theReagentType.Code));
                        if (insertRecalibration)
                        {
                            // Uses up the one-time insertion recalibration so it is not triggered
                            // again.
                            aReagent.InsertionTime = System.DateTime.MaxValue;
                        }

                        System.DateTime throwAwayVariable;
                        if (CalibrationIsStillValid(aReagent, out throwAwayVariable))
                        {
                            lock (addCalibrationWorkPackagesCallList)
                            {
                                addCalibrationWorkPackagesCallList.Add
                                    (new CallContainer(aReagent, aCalibrator, aReagent.CalibrationPriority));
                            }
                        }
                        else
                        {
                            // An invalid calibration is boosted by 10 and capped at 255. For
                            // example, priority 40 becomes 50, and 250 becomes 255, since 260
                            // would not fit the byte.
                            int newPriority = (int)aReagent.CalibrationPriority + CALIBRATION_INVALID_PRIORITY_BOOST;
                            if (newPriority > 255)
                                newPriority = 255;
                            lock (addCalibrationWorkPackagesCallList)
                            {
                                addCalibrationWorkPackagesCallList.Add
                                    (new CallContainer(aReagent, aCalibrator, (byte)newPriority));
                            }
                        }
                    }
                    // Warns when a reagent expires within ReagentExpireWarningTime. Warnings are
                    // collected here and sent after the mutex is released.
                    if (aReagent.ObtainedExpireDate < DateTime.Now.Add(this.ReagentExpireWarningTime))
                    {
                        ReagentWarningTimeRI aRunInfo = new ReagentWarningTimeRI();
                        aRunInfo.ReagentCode = aReagent.theReagentType.Code;
                        aRunInfo.RemainingTime = aReagent.ObtainedExpireDate.Subtract(DateTime.Now);
                        anyRunInfos.Add(aRunInfo);
                    }
                }
            }
            finally
            {
                mut.ReleaseMutex();
            }

            // The global recalibration request covers exactly this one pass.
            _recalibrateRequested = false;
            foreach (RunInfo aRunInfo in anyRunInfos)
            {
                this.theViewController.DispatchRunInformation(aRunInfo);
            }
            // Requests are made outside the mutex. Holding the list lock makes concurrent pruning
            // in ReleaseRack or UpdateBottlePosition wait until all calls have been made.
            lock (addCalibrationWorkPackagesCallList)
            {
                foreach (CallContainer call in addCalibrationWorkPackagesCallList)
                {
                    call.DoCall();
                }
            }
        }

        /// <summary>
        /// Builds the view's status for one reagent: remaining injections, fill level, rack code,
        /// calibration state and next scheduled calibration.
        /// </summary>
        protected CalibrationStatus GetCalibrationStatus(Reagent aReagent)
        {
            mut.WaitOne();
            try
            {
                CalibrationStatus aStatus = new CalibrationStatus();
                aStatus.ReagentCode = aReagent.theReagentType.Code;
                aStatus.AnalyteCode = aReagent.theReagentType.theAnalyte.Code;
                aStatus.ObtainedExpireDate = aReagent.ObtainedExpireDate;
                double aRemainingVolume = 1e99;
                int minPossible = System.Int32.MaxValue;
                // Remaining injections are the minimum, over all composites, of remaining volume
                // divided by volume per injection, truncated. For example, 10/0.3 gives 33 and
                // 5/0.2 gives 25, so the result is 25. With no composites it stays at
                // Int32.MaxValue.
                foreach (ReagentComposite aReagentComposite in aReagent.theReagentComposite)
                {
                    if ((aReagentComposite.RemainingVolume /
                        aReagentComposite.theReagentCompositeType.GetVolumePerInjection(aReagent.theReagentType.theLinearityInterval))
                        < minPossible)
                    {
                        minPossible = (int)(aReagentComposite.RemainingVolume /
                            aReagentComposite.theReagentCompositeType.GetVolumePerInjection(aReagent.theReagentType.theLinearityInterval));
                    }
                }
                aStatus.RemainingInjections = minPossible;
                // The fill level uses only the first composite, as a fraction of its capacity.
                aRemainingVolume = aReagent.theReagentComposite[0].RemainingVolume;
                aRemainingVolume /= aReagent.theReagentComposite[0].theReagentCompositeType.Capacity;
                // No remaining injections means Empty whatever the volume. Otherwise the fraction
                // is split at 0.375, 0.625 and 0.875; for example, 0.5 is HalfFull and 0.9 is
                // Full.
                if (aStatus.RemainingInjections <= 0)
                {
                    aStatus.RemainingPart = CalibrationStatus.RemainingPartEnum.Empty;
                }
                else if (aRemainingVolume < 0.375)
                {
                    aStatus.RemainingPart = CalibrationStatus.RemainingPartEnum.NearlyEmpty;
                }
                else if (aRemainingVolume < 0.625)
                {
                    aStatus.RemainingPart = CalibrationStatus.RemainingPartEnum.HalfFull;
                }
                else if (aRemainingVolume < 0.875)
                {
                    aStatus.RemainingPart = CalibrationStatus.RemainingPartEnum.NearlyFull;
                }
                else
                {
                    aStatus.RemainingPart = CalibrationStatus.RemainingPartEnum.Full;
                }
                if (aReagent.theReagentComposite[0].theRack is ReagentSet)
                {
                    aStatus.RackCode = ((ReagentSet)aReagent.theReagentComposite[0].theRack).RackCode;
                }
                else
                {
                    aStatus.RackCode = "";
                }
                // Stays MinValue for blocked reagents, because CalibrationIsStillValid is not
                // evaluated in that branch.
                System.DateTime lastCalibrationTime = System.DateTime.MinValue;
                if (ShouldStopCalibrating(aReagent))
                {
                    aStatus.Status = CalibrationStatus.CalibrationState.failedThusBlocked;
                    aStatus.NextScheduledCalibration = System.DateTime.MinValue;
                }
                else if (CalibrationIsStillValid(aReagent, out lastCalibrationTime))
                {
                    aStatus.Status = CalibrationStatus.CalibrationState.valid;
                    // A valid reagent is next due one CalibrationInterval after its last complete
                    // calibration. Unblocked reagents without a valid calibration are due now.
                    aStatus.NextScheduledCalibration = lastCalibrationTime.Add(aReagent.theReagentType.CalibrationInterval);
                }
                else
                {
                    Calibration latestCal = aReagent.GetLatestCompleteCalibration();
                    // Failed means the latest complete calibration was invalid. notValid covers
                    // having no complete calibration, or a valid one that expired, came before the
                    // cannula replacement or belongs to an expired reagent.
                    if (latestCal != null && !latestCal.Valid())
                    {
                        aStatus.Status = CalibrationStatus.CalibrationState.failed;
                    }
                    else
                    {
                        aStatus.Status = CalibrationStatus.CalibrationState.notValid;
                    }
                    aStatus.NextScheduledCalibration = System.DateTime.Now;
                }
                aStatus.CalibrationTime = lastCalibrationTime;

                return aStatus;
            }
            finally
            {
                mut.ReleaseMutex();
            }
        }

        /// <summary>
        /// One status entry per loaded reagent, in list order.
        /// </summary>
        internal System.Collections.ArrayList GetCalibrationStatus()
        {
            System.Collections.ArrayList CalibrationStatuses = new System.Collections.ArrayList();
            mut.WaitOne();
            try
            {
                foreach (Reagent aReagent in this.theReagents)
                {
                    CalibrationStatuses.Add(this.GetCalibrationStatus(aReagent));
                }
            }
            finally
            {
                mut.ReleaseMutex();
            }
            return CalibrationStatuses;
        }

        internal Reagent GetReagent(Analyte anAnalyte)
        {
            return GetReagent(anAnalyte, true);
        }
        /// <summary>
        /// Returns the first loaded reagent of the analyte, or null if none is found. When
        /// mustBeCalibrated is true, reagents without a still-valid calibration are passed over and
        /// later matches are tried.
        /// </summary>
        internal Reagent GetReagent(Analyte anAnalyte, bool mustBeCalibrated)
        {
            mut.WaitOne();
            try
            {

                foreach (Reagent aReagent in this.theReagents)
                {
                    if (aReagent.theReagentType.theAnalyte.Equals(anAnalyte))
                    {
                        if (mustBeCalibrated)
                        {
                            System.DateTime throwAwayVariable;
                            if (!CalibrationIsStillValid(aReagent, out throwAwayVariable))
                            {
                                continue;
                                //Not calibrated reagent of the queried type
                            }
                        }
                        return aReagent;
                    }
                }
                return null;
            }
            finally
            {
                mut.ReleaseMutex();
            }
        }
        /// <summary>
        /// Loaded reagents, leaving out blocked or expired ones unless includeStoppedReagents is
        /// true.
        /// </summary>
        internal System.Collections.Generic.List<Reagent> GetPresentAnalytes(bool includeStoppedReagents)
        {
            System.Collections.Generic.List<Reagent> reagentList = new List<Reagent>();
            mut.WaitOne();
            try
            {

                foreach (Reagent aReagent in this.theReagents)
                {
                    if (includeStoppedReagents || !ShouldStopCalibrating(aReagent))
                    {
                        reagentList.Add(aReagent);
                    }
                }
            }
            finally
            {
                mut.ReleaseMutex();
            }
            return reagentList;
        }

        /// <summary>
        /// Refreshes the view and runs a status check for the first loaded reagent of the analyte,
        /// calibrated or not. Calibrations under the old interval no longer count in
        /// ShouldStopCalibrating.
        /// </summary>
        internal void LinearityIntervalChanged(Analyte anAnalyte, LinearityInterval aLinearityInterval)
        {
            Reagent aReagent = GetReagent(anAnalyte, false);
            if (aReagent != null)
            {
                SendCalibrationStatusRunInfo(aReagent);
                ForceCheckStatus();
            }
        }

        /// <summary>
        /// Runs a work package for the scheduler. Injection packages that fail are retried up to
        /// twice. The package is taken off the active list at the end, unless it has been requested
        /// again as a retry or after an abort.
        /// </summary>
        public override void PerformAction(MILEDEX.WorkPackages.WorkPackage aWorkPackage)
        {
            bool requestedAgain = false;
            try
            {
                if (aWorkPackage is InjectionWP)
                {
                    ViewFacade aVF = ViewFacade.GetUniqueInstance();
                    // Tells the view calibration injection has started for this reagent. The
                    // finally block below always sends the matching stop notice.
                    aVF.DispatchRunInformation(new CalibratingRI(true, ((InjectionWP)aWorkPackage).theReagent.theReagentType.Code));

                    try
                    {
                        aWorkPackage.Execute();
                        this.InjectionCompleted((InjectionWP)aWorkPackage);
                    }
                    catch (WorkPackageAbortedException wpae)
                    {
                        // The package stays active. WorkPackageAborted re-adds and re-requests it,
                        // and the outer finally skips the completion step.
                        requestedAgain = true; // by WorkPackageAborted
                        throw wpae;
                    }
                    catch (System.NullReferenceException)
                    {
                        {
                            try
                            {
                                LogMaster.AddToLog(28907024, "NullRef. Code:asj1239has");
                                // A null reference during an injection is handled by evaluating
                                // the calibration as if the injection had finished. Any further
                                // exception from that is swallowed.
                                this.InjectionCompleted((InjectionWP)aWorkPackage);
                                LogMaster.AddToLog(28907024, "NullRef - InjectionCompleted. ");
                            }
                            catch
                            {
                            }

                        }
                    }
                    catch (System.Exception e)
                    {
                        if (!(e is HardwareException)) // Hw errors are logged already by MovingManager/HardwareException handling in ViewController.DispatchExceptionToView.
                        {
                            MILEDEX.Common.LogMaster.AddToLog(1, string.Format("Software exception in CalibrationManager.PerformAction(...): {0}", e.Message));
                            MILEDEX.Common.LogMaster.AppendServiceLog(string.Format("SW exc. in CalibrationManager.PerformAction(...): {0}", e.Message));
                        }
                        if (e is MILEDEX.Exceptions.ProcessException)
                        {
                            MILEDEX.Common.LogMaster.AddToLog(1, string.Format("Process exception in CalibrationManager.PerformAction(...): {0}", e.Message));
                            MILEDEX.Common.LogMaster.AppendServiceLog(string.Format("{0} Process exc.: {1}", System.DateTime.Now.ToString("yyMMdd HH:mm"), e.Message));
                        }
                        if (e is MILEDEX.Exceptions.AirGapIssueException)
                        {
                            MILEDEX.Common.LogMaster.AddToLog(1, string.Format("Air Gap Issue exception in CalibrationManager.PerformAction(...): {0}", e.Message));
                            if (this.theMachine.ShowAirGapIssues)
                            {
                                MILEDEX.Common.LogMaster.AppendServiceLog(string.Format("{0} Air Gap Issue exc.: {1}", System.DateTime.Now.ToString("yyMMdd HH:mm"), e.Message));
                            }
                        }

                        // Do not log AirGapIssueExceptions to ErrorLog unless /ShowAirGapIssues option has been selected:
                        if (!(e is MILEDEX.Exceptions.AirGapIssueException) ||
                            (e is MILEDEX.Exceptions.AirGapIssueException && this.theMachine.ShowAirGapIssues))
                        {
                            // Every failure except a hidden air-gap issue gets an injection
                            // process error report for the reagent's analyte.
                            this.theMachine.theErrorHandler.AddErrorReport(
                                new MILEDEX.RennodexErrors.InjectionProcessError(((InjectionWP)aWorkPackage).theReagent.theReagentType.theAnalyte.Code), this, 0);
                        }

                        aWorkPackage.AttemptNo++;
                        // When air-gap issues are not processed, the failed injection counts as
                        // completed right away. Setting AttemptNo to 3 prevents a retry and a
                        // second InjectionCompleted below.
                        if ((!this.theMachine.ProcessAirGapIssues ) && (e is MILEDEX.Exceptions.AirGapIssueException))
                        {
                            this.InjectionCompleted((InjectionWP)aWorkPackage);
                            aWorkPackage.AttemptNo = 3;
                        }
                        // A retry stays active and is requested again, so releasing its rack
                        // can still withdraw it.
                        if (aWorkPackage.AttemptNo <= 2)
                        {
                            requestedAgain = true;
                            this.NewWorkPackageActive(aWorkPackage);
                            theScheduler.RequestWork(aWorkPackage, this);
                            MILEDEX.Common.LogMaster.AddToLog(512, string.Format("Requested InjectionWP again. Reagent Code = {0}, attempt no = {1}",
                                ((InjectionWP)aWorkPackage).theReagent.theReagentType.theAnalyte.Code, aWorkPackage.AttemptNo.ToString()));
                        }
                        else if (this.theMachine.ProcessAirGapIssues || !(e is MILEDEX.Exceptions.AirGapIssueException))
                        {
                            // After the last attempt the injection is given up as completed, as for
                            // an unprocessed air-gap issue above, so the calibration goes on or ends.
                            this.InjectionCompleted((InjectionWP)aWorkPackage);
                        }
                    }
                    finally
                    {
                        aVF.DispatchRunInformation(new CalibratingRI(false, ((InjectionWP)aWorkPackage).theReagent.theReagentType.Code));
                    }


                }
                else
                    aWorkPackage.Execute();
            }
            finally
            {
                // Packages that are retried or aborted stay in activeWPs; all others are removed
                // once they end.
                if (!requestedAgain)
                    this.WorkPackageHasBeenCompleted(aWorkPackage);
            }
        }

        /// <summary>
        /// Makes an aborted package active again and asks the scheduler to run it again.
        /// </summary>
        public override void WorkPackageAborted(MILEDEX.WorkPackages.WorkPackage aWorkPackage)
        {
            this.NewWorkPackageActive(aWorkPackage);

            theScheduler.RequestWork(aWorkPackage, this);
        }

        /// <summary>
        /// Same as the overload below, with the injection counts discarded.
        /// </summary>
        public void GetCalibrationFactors(Analyte anAnalyte, out double[] factorsMean, out double[] factors1, out double[] factors2,
            out System.DateTime[] calibrationTimes, out bool[] calibrationSuccess,
            out MILEDEX.ViewLibrary.Enumerations.CalibrationOutcome[] calibrationStatus)
        {
            int aBlank;
            int aCal;
            this.GetCalibrationFactors(anAnalyte, out factorsMean, out factors1, out factors2, out calibrationTimes, out calibrationSuccess,
                out calibrationStatus, out aBlank, out aCal);
        }


        /// <summary>
        /// Fills parallel arrays with one entry per complete calibration of the analyte's reagent,
        /// in list order. It also totals the blank and calibrator injection results over all of
        /// that reagent's calibrations.
        /// </summary>
        public void GetCalibrationFactors(Analyte anAnalyte, out double[] factorsMean, out double[] factors1, out double[] factors2,
            out System.DateTime[] calibrationTimes, out bool[] calibrationSuccess,
            out MILEDEX.ViewLibrary.Enumerations.CalibrationOutcome[] calibrationStatus, out int blankInjections, out int calibratorInjections)
        {
            Reagent theReagent = null;
            mut.WaitOne();
            try
            {

                // With no break, the last matching reagent in the list is used, unlike GetReagent,
                // which takes the first.
                foreach (Reagent aReagent in this.theReagents)
                {
                    if (aReagent.theReagentType.theAnalyte.Equals(anAnalyte))
                    {
                        theReagent = aReagent;
                    }
                }
            }
            finally
            {
                mut.ReleaseMutex();
            }
            blankInjections = 0;
            calibratorInjections = 0;
            int iCL = 0;
            if (theReagent != null)
            {
                foreach (Calibration aCalibration in theReagent.theCalibrations)
                {
                    if (!aCalibration.NeedAnotherBlankInjection() && !aCalibration.NeedAnotherCalibrationInjection())
                    {
                        iCL++;
                    }
                }
            }

            factorsMean = new double[iCL];
            factors1 = new double[iCL];
            factors2 = new double[iCL];
            calibrationTimes = new System.DateTime[iCL];
            calibrationSuccess = new bool[iCL];
            calibrationStatus = new MILEDEX.ViewLibrary.Enumerations.CalibrationOutcome[iCL];
            // No reagent or no complete calibration gives empty arrays and zero injection counts.
            if (iCL == 0)
            {
                return;
            }
            lock (theReagent.theCalibrations)
            {
                int i = 0;
                foreach (Calibration aCalibration in theReagent.theCalibrations)
                {
                    // The injection counts include calibrations that still need injections, while
                    // the arrays hold only complete ones.
                    blankInjections += aCalibration.BlankInjectionResults.Count;
                    calibratorInjections += aCalibration.CalibratorInjectionResults.Count;
                    if (!aCalibration.NeedAnotherBlankInjection() && !aCalibration.NeedAnotherCalibrationInjection())
                    {
                        factorsMean[i] = aCalibration.CalibrationFactor;
                        factors1[i] = aCalibration.CalibrationFactorFirst;
                        factors2[i] = aCalibration.CalibrationFactorSecond;
                        calibrationTimes[i] = aCalibration.timestamp;
                        calibrationSuccess[i] = aCalibration.Valid();
                        calibrationStatus[i] = aCalibration.CalibrationStatus;
                        i++;
                    }
                }
            }
        }

        /// <summary>
        /// A calibration request recorded during DoCheckStatus, to be turned into work packages
        /// later by DoCall.
        /// </summary>
        private class CallContainer
        {
            private Reagent theReagent;
            private Calibrator theCalibrator;
            private byte thePriority;
            internal CallContainer(Reagent aReagent, Calibrator aCalibrator, byte aPriority)
            {
                theReagent = aReagent;
                theCalibrator = aCalibrator;
                thePriority = aPriority;
            }
            /// <summary>
            /// True when the request's calibrator sits on the given rack.
            /// </summary>
            internal bool DependentOnRack(Rack aRack)
            {
                return theCalibrator.theRack.Equals(aRack);
            }
            /// <summary>
            /// True when the sample is, by reference, one of the reagent's composites or the
            /// request's calibrator.
            /// </summary>
            internal bool DependentOnSample(Sample aSample)
            {
                foreach (ReagentComposite reagentComposite in theReagent.theReagentComposite)
                {
                    if (reagentComposite == aSample)
                    {
                        return true;
                    }
                }
                return (theCalibrator == aSample);
            }
            /// <summary>
            /// Starts the calibration outside production mode. Auto-control calibrators are
            /// skipped, although the calibrator chosen by GetCalibrator is never an auto control.
            /// </summary>
            internal void DoCall()
            {
                if (!this.theCalibrator.theCalibratorType.IsAutoControl)
                {
                    CalibrationManager.GetUniqueInstance().AddCalibrationWorkPackages
                        (theReagent, theCalibrator, thePriority, false);
                }
            }
        }
    }
}
