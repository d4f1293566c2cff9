using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Data.SqlServerCe;
using System.Data;
using System.Threading;
using System.Text;
using MILEDEX.ViewLibrary.Interfaces;
using MILEDEX.ViewLibrary;
using MILEDEX.ViewLibrary.Enumerations;
using MILEDEX.ViewLibrary.Delegates;
using MILEDEX.Common;
using MILEDEX.DeviceProxies;
using MILEDEX.RunInformation;
using MILEDEX.Scheduling;
using MILEDEX.CannulaStop;
using MILEDEX.Chemistry;

namespace MILEDEX.CoreLibrary
{
    #region Markup

    /// <summary>Part of view layer used to abstract the Core Library layer for the View Layer. Implements Facade pattern and 
    /// IViewController interface.</summary>
    #endregion Markup
    
    class ViewFacade : IViewController  
    //------------------------------------------------------------------
    { 
        /// <summary>
        /// Lazily created singleton. GetUniqueInstance takes no lock, so the first call is expected
        /// to come from a single thread.
        /// </summary>
        private static ViewFacade uniqueInstance;

        /// <summary>
        /// Only one view is bound at a time. AttachObserver replaces it, and DetachObserver clears
        /// it only for the same instance.
        /// </summary>
        private IView theIView; //OBS! not static (points on one IView)
        private Machine theMachine;
        private DBController theDBController;

        public static ViewFacade GetUniqueInstance()
        {
            if (uniqueInstance == null)
            {
                uniqueInstance = new ViewFacade();
            }
            return uniqueInstance;
        }

        /// <summary>
        /// Non-generic queue holding RunInfo objects. Access is always guarded by locking the queue
        /// itself.
        /// </summary>
        Queue runInfoQueue = new Queue();   //Queue of runInforamtions from "core" to "view"

        /// <summary>True while a dispatch worker is queued or running. Guarded by locking runInfoQueue.</summary>
        private bool dispatching;


        private ViewFacade()
        {

        }
        
        /// <summary>Helper method for dispatching message to IView-objects in threadpool</summary> 
        private void DoDispatchRunInfo(Object state)
        {
            // Drains the queue until it is empty and then exits. DispatchRunInformation starts a
            // new worker when the next item arrives.
            while (true)
            {
                RunInfo ri = null;
                IView view = null;
                // The lock covers only the dequeue. The view callback runs outside it, so a slow
                // view never blocks producers that are enqueueing.
                lock (runInfoQueue)
                {
                    view = theIView;
                    if (runInfoQueue.Count > 0 && view != null)
                    {
                        ri = runInfoQueue.Dequeue() as RunInfo;
                    }
                    if (ri == null)
                        dispatching = false;
                }
                if (ri == null)
                    break;

                // The view is read under the lock, so a later DetachObserver does not affect this
                // item.
                view.DispatchInfo(ri);  
            }
        }

		/// <summary>Sends a runInfo to the view by queing it up and using a threadpool</summary>
        public void DispatchRunInformation(RunInfo runInfo)
        {
            // Enqueue and the count check share one lock with the dequeue in DoDispatchRunInfo.
            // Because of that, the dispatching flag tells whether a worker still holds or will
            // take items.
            lock (runInfoQueue)
            {
                runInfoQueue.Enqueue(runInfo);
                // With no view attached, items are still queued but no worker is started.
                // The next item after a view is attached, or StartCore, starts a worker that
                // drains whatever has built up.
                if (theIView != null)
                {
                    // The worker is queued only when no worker is active. A worker that is
                    // already running drains the queue until it finds it empty, so a second
                    // worker would only compete for the same items.
                    if (!dispatching)
                    {
                        dispatching = true;
                        ThreadPool.QueueUserWorkItem(DoDispatchRunInfo);
                    }
                }
            }
        }

  

        /// <summary>Method that unlink the bound view</summary>
		/// <param name="anObserver">The view that shall be unlinked</param>
		/// <returns>void</returns> 
        public void DetachObserver(IView anObserver)
        {
            // Throws if no view is attached, because theIView is dereferenced before the
            // comparison.
            if (this.theIView.Equals(anObserver))
            {
                // Clearing the field first means DispatchRunInformation stops starting workers for
                // this view.
                theIView = null;

                //remove events 
                Machine.GetUniqueInstance().theErrorHandler.OnRennodexError -= anObserver.Error;
            }
        }

        /// <summary>Method that link the bound view</summary>
		/// <param name="anObserver">The view that shall be bound</param>
		/// <returns>void</returns> 
        public void AttachObserver(IView anObserver)
        {
            // The view reference is stored before the view is told about its controller. Callbacks
            // made from AttachViewController therefore already see it as bound.
            this.theIView = anObserver;
            anObserver.AttachViewController(this);

            //Atach events
            Machine.GetUniqueInstance().theErrorHandler.OnRennodexError += anObserver.Error;
        }

        /// <summary>
        /// Must run before any member that uses theMachine or theDBController. Most facade methods
        /// dereference these fields without checking them.
        /// </summary>
        internal void Build()
        {
            theMachine = Machine.GetUniqueInstance();
            theDBController = DBController.GetUniqueInstance();
        }

        /// <summary>Method to start the core application</summary>
		/// <returns>void</returns> 
        public void StartCore()
        {
            CoreLoader.GetUniqueInstance().Start();
            // Starts a drain pass for run information queued before a view was attached or before
            // the core started.
            lock (runInfoQueue)
            {
                if (!dispatching)
                {
                    dispatching = true;
                    ThreadPool.QueueUserWorkItem(DoDispatchRunInfo);
                }
            }

        }

        /// <summary>Method to create a blank database</summary>
		/// <returns>void</returns> 
        public void CreateBlankDatabase()
        {
            // The controller is fetched again here so that database maintenance works even before
            // Build has run.
            theDBController = DBController.GetUniqueInstance();
            theDBController.CreateBlankDatabase();
        }

        /// <summary>Method to force close the database</summary> 
        public void ForceCloseDatabase()
        {

            theDBController = DBController.GetUniqueInstance();
            theDBController.ForceCloseDatabase();
            // The fixed 500 ms pause gives the closed database time to settle before the caller
            // goes on.
            Thread.Sleep(500);
        }

        /// <summary>Method to unlock the database</summary> 
        public void UnlockDatabase()
        {
            theDBController = DBController.GetUniqueInstance();
            theDBController.UnlockDatabase();
        }

        /// <summary>Method to set a new GUI in the database</summary> 
        public void SetGUI(int nextGUI)
        {
            // This fetches the controller again, but still reads theMachine.SerialNo, so Build
            // must already have run.
            theDBController = DBController.GetUniqueInstance();
            theDBController.UpdateMachine(theMachine.SerialNo, "GuiCode", SqlDbType.Int, nextGUI);
        }

        /// <summary>Method to set a control interval in the database</summary> 
        public void SetUsageFilter(UsageFilter filter, TimeSpan interval)
        {
            // Shorthand that turns off CLIA and all three control-level checks.
            SetUsageFilter(filter, false, false, false, false, interval);
        }

        /// <summary>Method to set a control interval in the database</summary> 
        public void SetUsageFilter(UsageFilter filter, bool CLIAIsActive, bool checkLowControls, bool checkNormalControls, bool checkElevatedControls, TimeSpan interval)
        {
            // The value is written to the database first and then mirrored in memory. A database
            // failure leaves the in-memory value unchanged.
            theDBController.UpdateMachine(theMachine.SerialNo, "UsageFilter", SqlDbType.Int, (int)filter);
            theMachine.UsageFilter = (int)filter;

            theMachine.theQCManager.SetUsage(CLIAIsActive, checkLowControls, checkNormalControls, checkElevatedControls);
            theMachine.theQCManager.SetAutoControlStrategy(interval);
        }

        /// <summary>Method to get the usage filter/control interval from the database</summary> 
        public UsageFilter GetUsageFilter()
        {
            // Only the two recognised values are returned as they are. Any other stored value,
            // including the zero of a blank database, is overwritten.
            int usageFilterFromDB = theMachine.UsageFilter;
            //Force to set new DEFAULT value
            switch (usageFilterFromDB)
            {
                case (int)UsageFilter.NonEuropean:
                    return UsageFilter.NonEuropean;

                case (int)UsageFilter.NonEuropeanChinese:
                    return UsageFilter.NonEuropeanChinese;
            }
            //Default blank database
            SetUsageFilter(UsageFilter.NonEuropean, TimeSpan.FromHours(6));
            return UsageFilter.NonEuropean;
           
          }

        /// <summary> Normally used to clean-up the database from old records. Tell the database Manager to clean the database</summary>
        /// <param name="timeLimit">Date, everything before this gets deleted.</param>
        public void DeleteOldRecords(DateTime timeLimit)
        {
            // MinValue as the start means "from the beginning", so every record before timeLimit
            // is cleaned.
            theMachine.theGeneralManager.CleanDatabase(DateTime.MinValue, timeLimit);
        }

        /// <summary> Used to reduce the number of data records for measurements </summary>
        /// <param name="timeLimit">Date, everything ater this gets deleted.</param>
        public void ReduceDataRecords(DateTime timeLimit)
        {
            // The arguments are swapped compared with DeleteOldRecords. timeLimit is the start and
            // MinValue fills the second slot.
            theMachine.theGeneralManager.CleanDatabase(timeLimit, DateTime.MinValue);
        }

        /// <summary> Used to remove all patient related information from the database </summary>
        public void RemoveAllPatientData()
        {
            theMachine.theGeneralManager.RemoveAllPatientData();
        }

        public void RefreshCalibratorTypes(string fileName)
        {
            theDBController.RefreshCalibratorTypes(fileName);
        }


        public List<string> GetNominalControlLevels(bool isUSA)
        {
            return theDBController.GetNominalControlLevels(isUSA);
        }

        public void UpdateLowControlsConstraint()
        {
            theDBController.UpdateLowControlsConstraints();
        }

        public void UpdateNormalControlsConstraint()
        {
            theDBController.UpdateMediumControlsConstraints();
        }


        public void UpdateElevatedControlsConstraint()
        {
            theDBController.UpdateElevatedControlsConstraints();
        }


        /// <summary>Helper method for RackHolder(Open or close)</summary> 
        private void DoMoveRack(RackModule rackHolderCode, bool eject, string rackCode)
        {
            // Running work packages are aborted before any rack holder moves. This happens even
            // when no holder matches the code.
            theMachine.theScheduler.AbortRunningWorkPackages();
            foreach (RackHolder rh in theMachine.theRackHolders)
            {
                // The RackModule value is compared with the holder's shell-order code. Only the
                // first holder that matches is moved.
                if (rh.CodeAndShellOrder == (uint)rackHolderCode)
                {
                    if (eject == true)
                    {
                        rh.Open();
                    }
                    else
                    {
                        // The rack code is passed on only when closing. Opening passes null and
                        // ignores it.
                        rh.Close(rackCode);
                    }
                    break;
                }
            }

        }

        /// <summary>Method to send airgapinfo to core</summary> 
        public void AddAirGapInfo(string airGapInfo)
        {
            theMachine.AddAirGapInfo(airGapInfo);
        }

        /// <summary>Method to return number of vials in present instrument </summary> 
        public int NoOfVials()
        {
            return theMachine.theRackManager.NoOfVials;
        }

        /// <summary> Method to return information about the hardware to the GUI layer </summary>
        public ViewLibrary.DataClasses.Hardware GetHardware()
        {
            ViewLibrary.DataClasses.Hardware hw = new ViewLibrary.DataClasses.Hardware();

            // An unlisted hardware version leaves MachineVersion at its default value.
            switch(theMachine.Hardware)
            {
                case RENNODEXHardwareVersion.hwvOldRENNODEX:
                    hw.MachineVersion = MachineHardwareEnum.RENNODEX;
                    break;

                case RENNODEXHardwareVersion.hwvFORSCUS:
                    hw.MachineVersion = MachineHardwareEnum.FORSCUS;
                    break;

                case RENNODEXHardwareVersion.hwvNewRENNODEX:
                    hw.MachineVersion = MachineHardwareEnum.FORSCUS_w_extended_x;
                    break;

                default:
                    break;

            }
            hw.NoOfVials = theMachine.theRackManager.NoOfVials;
            hw.NoOfBottlePositions = theMachine.NoOfBottlePositions;
            return hw;
        }


        public void GetCellTemperatureOffset(out double value)
        {
            value = theMachine.CellTemperatureOffset;
        }

        public void SetCellTemperatureOffset(double value)
        {
            theMachine.CellTemperatureOffset = value;
        }

        public void GetCellTemperatureTooLow(out double value)
        {
            value = theMachine.CellTemperatureTooLow;
        }

        public void SetCellTemperatureTooLow(double value)
        {
            theMachine.CellTemperatureTooLow = value;
        }

        public void GetCellTemperatureTooHigh(out double value)
        {
            value = theMachine.CellTemperatureTooHigh;
        }

        public void SetCellTemperatureTooHigh(double value)
        {
            theMachine.CellTemperatureTooHigh = value;
        }

        public void SetDataStructureHidden(bool value)
        {
            theMachine.DataStructureHidden = value;
        }

        /// <summary>
        /// To reduce the noise in the optical system during thermostat verification, the fan can be forced to start and 
        /// stop at specified temperature in the cell.
        /// 0 = Do not use, default when the application starts
        /// 1 = Turn the fan ON (sometimes limited by the fan technology to a specified minimum speed)
        /// N.B.: This has no upper speed limit; no speed is not included; a positive value is expected.
        /// -1 = Turn the fan OFF
        /// </summary>
        /// <param name="value"></param>
        public void SetForceFan(int value)
        {
            theMachine.theTemperatureManager.ForceFan = value;
        }

        /// <summary>
        /// To verify the analyser, the speed can be read from theFan.CurrentSpeed.
        /// Unit: Revolutions Per Second (RPS)
        /// </summary>
        /// <returns></returns>
        public uint GetFanSpeed()
        {
            return theMachine.theFan.CurrentSpeed;
        }

        /// <summary> Method to return if a rack holder is ejected </summary>
        public bool RackHolderIsEjected(RackModule queriedRack)
        {
            foreach (RackHolder rh in theMachine.theRackHolders)
            {
                if (rh.CodeAndShellOrder == (uint)queriedRack)
                {
                    return rh.IsEjected();
                }
            }
            // An unknown rack code throws instead of returning false.
            throw new Exception("ReagentSet not known");
        }

        /// <summary> Method to open the vial rack </summary>
        public void OpenVialRack()
        {
            DoMoveRack(RackModule.Vial, true, null);
        }

        /// <summary> Method to cancel closing the vial rack </summary>
        public bool CancelOpenVialRack()
        {
            // 2u is the vial rack holder code used throughout this class.
            return theMachine.theRackManager.CancelOpenRackHolder(2u);
        }

        /// <summary> Method to close the vial rack </summary>
        public void CloseVialRack()
        {
            // The vial rack is closed with an empty rack code. Only the reagent rack closes with a
            // caller-supplied code.
            DoMoveRack(RackModule.Vial, false, "");
        }

        /// <summary> Method to open the reagent rack </summary>
        public void OpenReagentRack()
        {
            DoMoveRack(RackModule.Reagent, true, null);
        }

        /// <summary> Method to cancel closing the reagent rack </summary>
        public bool CancelOpenReagentRack()
        {
            // 1u is the reagent rack holder code used throughout this class.
            return theMachine.theRackManager.CancelOpenRackHolder(1u);
        }

        /// <summary> Method to close the reagent rack </summary>
        public void CloseReagentRack(string rackCode)
        {
            DoMoveRack(RackModule.Reagent, false, rackCode);
        }

        /// <summary>Method to return if the reagent rack is physically present in the slot</summary> 
        public bool ReagentRackIsPhysicallyPresent()
        {
            foreach (RackHolder aRackHolder in theMachine.theRackHolders)
            {
                // Returns false when no holder with code 1 exists.
                if (aRackHolder.CodeAndShellOrder == 1u)
                {
                    return aRackHolder.RackIsPhysicallyPresent(null);
                }
            }
            return false;
        }

        /// <summary> Method to return current reagent barcode </summary>
        public string CurrentReagentSetCode()
        {
            return RackManager.GetUniqueInstance().CurrentReagentSetCode(1u);
        }


        /// <summary> Method to return current reagent set's expire time </summary>
        public bool CurrentReagentSet(out DateTime expireDate, out uint typeCode, out uint individualCode)
        {
            return RackManager.GetUniqueInstance().CurrentReagentSet(1u, out expireDate, out typeCode, out individualCode);
        }

        /// <summary> Method to tell core that fluids has been changed </summary>
        public void FluidsChanged()
        {
            // Both container states are reset in memory to full wash and empty waste. No sensor is
            // consulted here.
            theMachine.theWashContainer.Fill();
            theMachine.theWasteContainer.Empty();
        }

        /// <summary>Method to move the cannula to the needle changing position
        /// TRUE => Needle can be changed
        /// FALSE => End of needle change, returning to normal position
        /// </summary>
        public void ChangeNeedle(bool begin)
        {
            theMachine.theGeneralManager.ChangeNeedle(begin);
        }

        /// <summary>Method to move the cannula to the needle changing position
        /// TRUE => Needle can be changed
        /// FALSE => End of needle change, returning to normal position
        /// rackCode = the current reagentrackcode to check activity for
        /// </summary>
        public void ChangeNeedle(bool begin, string rackCode)
        {
            theMachine.theGeneralManager.ChangeNeedle(begin, rackCode);
        }

        /// <summary>Method to cancel a reagent analysis procedure if the correct rack 
        /// has not yet been entered into the instrument.</summary> 
        /// <param name="rackCode">The reagent rack code</param> 
        public void CancelChangeNeedle(string rackCode)
        {
            theMachine.theGeneralManager.CancelChangeNeedle(rackCode);
        }

        public void SetNoOfPumpsInARow(int pumpsInARow)
        {
            theMachine.theGeneralManager.noOfPumpsInARow = pumpsInARow;
        }

        /// <summary>Method to switch the transport mode on or off
        /// TRUE => Inactive standby mode
        /// FALSE => Off (i.e. run mode) </summary> 
        public void TransportMode(TransportModeEnum transportMode)
        {
            // Work is aborted only when entering transport mode. The overload that takes a rack
            // code does not abort.
            if (transportMode == TransportModeEnum.TM_SUSPEND)
            {
                AbortRunningWorkPackages();
            }
            theMachine.theGeneralManager.TransportMode(transportMode);
        }

        /// <summary>Method to switch the transport mode on or off using rackCode to check for activity
        /// TRUE => Inactive standby mode
        /// FALSE => Off (i.e. run mode) </summary> 
        public void TransportMode(TransportModeEnum transportMode, string rackCode)
        {
            theMachine.theGeneralManager.TransportMode(transportMode, rackCode);
        }


        /// <summary>Method to suspend all running workpackages
        /// </summary> 
        public void SuspendAllWorkpackages(bool waitForAllWPToFinish)
        {
            // Changed for I012 analyzer error.
            theMachine.theVialDetector.Stop();
            // Suspend comes before Abort so that the scheduler does not start new packages while
            // running ones are being aborted.
            theMachine.theScheduler.Suspend();
            theMachine.theScheduler.Abort();
            // This waits with no timeout. If a package never finishes, the call blocks the caller
            // forever, polling every 100 ms.
            if (waitForAllWPToFinish == true)
            {
                while (theMachine.theScheduler.NoOfRunningWorkPackages() > 0)
                {
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>Method to resume all running workpackages
        /// </summary> 
        public void ResumeAllWorkpackages()
        {
            theMachine.theScheduler.Resume();
        }

        public void TimeChanged(TimeSpan newTimeMinusOldTime)
        {
            theMachine.TimeChanged(newTimeMinusOldTime);
        }

        /// <summary>Method to check if the vials have wainting analytes</summary> 
        /// <param name="baseOnlyOnBlocked">If only active analytes shall be checked</param> 
        public bool[] AnalyzedVials(bool baseOnlyOnBlocked)
        {
            // One entry per detected vial. Positions with no microvial stay false.
            bool[] result = new bool[theMachine.theVialDetector.VialCount];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = false;
            }
            if (baseOnlyOnBlocked == true)
            {
                foreach (RackHolder rh in theMachine.theRackHolders)
                {
                    if (rh.CodeAndShellOrder == 2u)
                    {
                        foreach (VialLocation vl in rh.theRack.fVialLocations)
                        {
                            if (vl.theMicrovial != null)
                            {
                                // VialNumber is 1-based. A vial counts as analysed once its
                                // waiting count is no more than its blocked-analyte count. For
                                // example, 2 waiting with 2 blocked gives true.
                                result[vl.VialNumber - 1] = vl.theMicrovial.GetWaitingAnalysisCount() <= vl.BlockedAnalytesAsStringArray().Length;
                            }
                        }
                    }
                }
            }
            else
            {
                // Without the blocked-only check, the code assumes one blocked analyte. With 5
                // analytes, a vial is true when 4 or fewer analyses are waiting.
                int defaultNoOfBlockedAnalytes = 1;
                int numberOfAnalytes = Analyte.availableAnalytes.Count;
                foreach (RackHolder rh in theMachine.theRackHolders)
                {
                    if (rh.CodeAndShellOrder == 2u)
                    {
                        foreach (VialLocation vl in rh.theRack.fVialLocations)
                        {
                            if (vl.theMicrovial != null)
                            {
                                result[vl.VialNumber - 1] = vl.theMicrovial.GetWaitingAnalysisCount() <= (numberOfAnalytes - defaultNoOfBlockedAnalytes);
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>Method to get Control sample statistics</summary>
        public System.Collections.ArrayList GetControlSamples(System.DateTime limit)
        {
            return theDBController.GetControlSamples(limit);
        }

        /// <summary>Method to reset the calling process/PC</summary>
		/// <returns>void</returns> 
        public void ResetMachine(bool restart = false)
        {
            theMachine.ResetComputer(restart);
        }

        /// <summary>Method to prewash the cell</summary> 
        /// <param name="noOfWashes">The number of washes to pre wash</param>
        /// <param name="sweepCell">A boolean indicating if a sweep shall be performed</param>
        public bool RequestWash(uint noOfWashes, bool sweepCell)
        {
            // Returns the result from the wash handler unchanged. The single-argument overload
            // asks for exactly one wash.
            return theMachine.theMrMuscle.RequestWash(noOfWashes, sweepCell);
        }

        /// <summary>Method to prewash the cell</summary> 
        /// <param name="sweepCell">A boolean indicating if a sweep shall be performed</param>
        public bool RequestWash(bool sweepCell)
        {
            return theMachine.theMrMuscle.RequestWash(1, sweepCell);
        }


        /// <summary>Method to cancel prewash of cell</summary> 
        public bool CancelWash()
        {
            return theMachine.theMrMuscle.CancelWash();
        }

        /// <summary>Method to empty the wash bin </summary> 
        public void RequestEmptyWashBin()
        {
            theMachine.theMrMuscle.RequestEmptyWashBin();
        }

        /// <summary>Method to instruct the core layer to aspirate and analyze a controlsample if the current reagent barcode is in the list of blocked reagents </summary> 
        public void RepeatAutoControlsNow(string analyteCode, string level)
        {
            Analyte theAnalyte = Analyte.GetAnalyteFromCode(analyteCode);

            // An unknown analyte code gives a null analyte, which is passed on unchecked. A status
            // check is forced afterwards so the view sees the change at once.
            theMachine.theQCManager.RepeatAutoControlsNow(theAnalyte, level);
            theMachine.theQCManager.ForceCheckStatus();
        }
 

        /// <summary>Method to instruct the core layer to aspirate and analyze a controlsample if the current reagent barcode is in the list of blocked reagents </summary> 
        public void RunAutoControlsNow(string analyteCode, string level)
        {
            Analyte theAnalyte = Analyte.GetAnalyteFromCode(analyteCode);

            theMachine.theQCManager.RunAutoControlsNow(theAnalyte, level);
            theMachine.theQCManager.ForceCheckStatus();
        }

        /// <summary>Method to instruct the core layer to run autocontrols now if activity is sufficiently low.</summary> 
        public void RunAutoControlsNow(string analyteCode)
        {
            Analyte theAnalyte = Analyte.GetAnalyteFromCode(analyteCode);

            theMachine.theQCManager.RunAutoControlsNow(theAnalyte);
            theMachine.theQCManager.ForceCheckStatus();
        }

        /// <summary>Method to instruct the core layer to run autocontrols now if activity is sufficiently low.</summary> 
        public void RunAutoControlsNow()
        {
            theMachine.theQCManager.RunAutoControlsNow();
            theMachine.theQCManager.ForceCheckStatus();
        }

        /// <summary>Method to instruct the core layer to run auto controls after to a reagent change if those exist, trigger OnAutoControlNumberOfResultsLeftForReagentChanged event when done.</summary> 
        public void RunAutoControlsOnReagentChange(bool runOnReagentChange)
        {
            theMachine.theQCManager.RunAutoControlsOnReagentChange = runOnReagentChange;
        }

        public void SetAutoControlInterval(TimeSpan interval)
        {
            theMachine.theQCManager.autoControlStrategy.SetInterval(interval);
        }

        /// <summary>Method to tell the core layer to perform a ASTM quality control tests</summary> 
        public bool SetASTMQC(bool single)
        {
            // Reads back the property after setting it, so the caller gets the value that was
            // actually stored.
            theMachine.theDataHandler.ASTMQC = single;
            return theMachine.theDataHandler.ASTMQC;
        }

        /// <summary>Method to kill this processes current running workpackage</summary> 
        public void AbortRunningWorkPackages()
        {

            theMachine.theScheduler.AbortRunningWorkPackages();
        }

        public bool WorkingWithMDSample(string analyteCode)
        {
            return theMachine.theScheduler.WorkingWithMDSample(analyteCode);
        }
        /// <summary>Method to set the approval of an auto control</summary> 
        public void SetAutoControlApproval(string analyteCode, string level , bool approved)
        {
            Analyte theAnalyte = Analyte.GetAnalyteFromCode(analyteCode);

            theMachine.theQCManager.autoControlStrategy.SetAutoControlApproval(theAnalyte, level, approved);
        }



        //Temporär beta tester metod
        /// <summary>Method to set sprcific delay in Glucose-WPs</summary> 
        public void SetGlucoseDelay(uint delay)
        {
            // The delay is set in memory and in the database, so it survives a restart.
            theMachine.theCalibrationManager.SetGlucoseDelay(delay);
            theDBController.SetGlucoseDelay(delay);
        }

        //Temporär beta tester metod
        /// <summary>Method to get sprcific delay in Glucose-WPs</summary> 
        public uint GetGlucoseDelay()
        {
            return theDBController.GetGlucoseDelay();
        }



        // ------------------------------------------------------------------------------
        // =================== Syringe Speed ========================
        /// <summary>Method to set syringe speed
        /// for analysis and calibration and sample delivery </summary>
        /// <returns>the new speed or 0 if failure</returns>
        public uint SetSyringeSpeed(uint speed)
        { return SetSyringeSpeed(speed, false); }

        public uint SetSyringeSpeed(uint speed, bool toDB)
        {
            theMachine.thePipettingPump.SpeedAspirate = speed;

            // Changing the aspirate speed also resets the glucose delay. Below 800 it becomes 136,
            // otherwise 96. This overwrites any value set through SetGlucoseDelay.
            if (speed < 800)
            {
                theMachine.theCalibrationManager.SetGlucoseDelay(136);
                theDBController.SetGlucoseDelay(136);
            }
            else
            {
                theMachine.theCalibrationManager.SetGlucoseDelay(96);
                theDBController.SetGlucoseDelay(96);
            }


            // Without toDB the speed is echoed back. With toDB the database controller's return
            // value is passed on.
            if (toDB == true)
            {
                return theDBController.SetSyringeSpeed(speed);
            }
            else
            {
                return speed;
            }
        }

        /// <summary>Method to set syringe speed
        /// for low level analysis </summary>
        /// <returns>the new speed or 0 if failure</returns>
        public uint SetSyringeSpeedLow(uint speed)
        { return SetSyringeSpeedLow(speed, false); }

        public uint SetSyringeSpeedLow(uint speed, bool toDB)
        {
            theMachine.thePipettingPump.SpeedLow = speed;

            if (toDB == true)
            {
                return theDBController.SetSyringeSpeedLow(speed);
            }
            else
            {
                return speed;
            }
        }

        /// <summary>Method to get syringe speed</summary> 
        /// <returns>the speed or 0 if failure</returns>
        public uint GetSyringeSpeed()
        {
            // Reads the database, not the pump. A speed set without toDB is not reflected here.
            return theDBController.GetSyringeSpeed();
        }
        public uint GetSyringeSpeedLow()
        {
            return theDBController.GetSyringeSpeedLow();
        }


        // =================== Syringe Ramp ========================
        /// <summary>Method to set syringe Ramp
        /// for analysis and calibration and sample delivery </summary>
        /// <returns>the new Ramp or 0 if failure</returns>
        public uint SetSyringeRamp(uint ramp)
        { return SetSyringeRamp(ramp, false); }

        public uint SetSyringeRamp(uint ramp, bool toDB)
        {
            theMachine.thePipettingPump.RampAspirate = ramp;

            if (toDB == true)
            {
                return theDBController.SetSyringeRamp(ramp);
            }
            else
            {
                return ramp;
            }
        }

        /// <summary>Method to set syringe ramp
        /// for low level analysis </summary>
        /// <returns>the new ramp or 0 if failure</returns>
        public uint SetSyringeRampLow(uint ramp)
        { return SetSyringeRampLow(ramp, false); }

        public uint SetSyringeRampLow(uint ramp, bool toDB)
        {
            theMachine.thePipettingPump.RampLow = ramp;

            if (toDB == true)
            {
                return theDBController.SetSyringeRampLow(ramp);
            }
            else
            {
                return ramp;
            }
        }

        /// <summary>Method to get syringe Ramp</summary> 
        /// <returns>the Ramp or 0 if failure</returns>
        public uint GetSyringeRamp()
        {
            return theDBController.GetSyringeRamp();
        }
        public uint GetSyringeRampLow()
        {
            return theDBController.GetSyringeRampLow();
        }


        // =================== Syringe Size ========================
        /// <summary>Method to set syringe size
        /// for analysis and calibration and sample delivery </summary>
        /// <returns>the new size or 0 if failure</returns>
        public uint SetSyringeSize(uint size)
        { return SetSyringeSize(size, false); }

        public uint SetSyringeSize(uint size, bool toDB)
        {
            theMachine.thePipettingPump.PipettingSyringeSize = size;
            // Both pumps always share one syringe size.
            theMachine.theRinsePump.PipettingSyringeSize = size;

            if (toDB == true)
            {
                return theDBController.SetSyringeSize(size);
            }
            else
            {
                return size;
            }
        }

        /// <summary>Method to get syringe size</summary> 
        /// <returns>the size or 0 if failure</returns>
        public uint GetSyringeSize()
        {
            // Unlike speed and ramp, size is read from the pump, so unsaved changes are visible.
            return theMachine.thePipettingPump.PipettingSyringeSize;
        }
        // ------------------------------------------------------------------------------



        public void SetTipVolume(uint volume)
        {
            theMachine.thePipettingPump.TipVolume = volume;
        }

        public void SetWastePumpSpeedHigh(uint speed)
        {
            SetWastePumpSpeedHigh(speed, false);
        }

        /// <summary>
        /// Only the high speed follows the argument. Saving forces the low speed and the normal
        /// speed to 80 and stores 80, not the given speed.
        /// </summary>
        public void SetWastePumpSpeedHigh(uint speed, bool saveInDatabase)
        {
            theMachine.theReturnPump.SpeedHigh = speed;

            if (saveInDatabase == true)
            {
                theMachine.theReturnPump.SpeedLow = 80;     //Fixed values
                theMachine.theReturnPump.Speed = 80;

                theDBController.SetWastePumpSpeed(80);
            }
        }


        /// <summary>Method to add airgap information on next sample</summary> 
        public void AppendActivityInfo()
        {
            theMachine.AppendActivityInfo();
        }

        /// <summary>Method to add set airgap size</summary> 
        public void SetAirgapSize(uint size)
        {
            // Accepts 5 to 19 inclusive. Other values are ignored silently, leaving both the cell
            // and the database unchanged.
            if ((size >= 5) && (size < 20))
            {
                theMachine.measurementDevice.theCell.AirGapVolume = size;
                SetMachineParameter(MachineParameter.AIR_GAP_SIZE, size.ToString());
            }
        }

        /// <summary>Method to get set airgap size</summary> 
        public uint GetAirgapSize()
        {
            return theMachine.measurementDevice.theCell.AirGapVolume;
        }

        /// <summary>Method to set type of vial</summary> 
        public void SetVialPositionType(int vialNumber, VialPositionTypeEnum vialPosType)
        {
            // Every type other than control sample is stored as patient sample.
            bool isControlSample = (vialPosType == VialPositionTypeEnum.VialPositionControlSample);

            // The database is updated first, then the in-memory vial list.
            theDBController.SetVialType(vialNumber, isControlSample);
            theMachine.theDataHandler.SetVialType(vialNumber, isControlSample);
        }

        public VialPositionTypeEnum GetVialPositionType(int vialNumber)
        {
            foreach (VialLocation vl in theMachine.theDataHandler.knownVialLocations)
            {
                if (vl.VialNumber == vialNumber)
                {
                    if (vl.ControlSample)
                    {
                        return VialPositionTypeEnum.VialPositionControlSample;
                    }
                    else
                    {
                        return VialPositionTypeEnum.VialPositionPatientSample;
                    }
                }
            }

            // An unknown vial number throws. It is not mapped to a default type.
            throw new ApplicationException(String.Format("Could not find vial number {0}", vialNumber));
        }


        public void SetVialType(VialTypeEnum vialType)
        {
            switch (vialType)
            {
                case VialTypeEnum.Chromacol:
                    // The offset is read from the machine parameters as text and parsed. A missing
                    // or non-numeric value throws FormatException or ArgumentNullException.
                    VialLocation.StepsAfterSensorVialTypeOffset = int.Parse(GetMachineParameter(MachineParameter.SENSOR_OFFSET_CHROMACOL));
                    break;
                case VialTypeEnum.ETH:
                    VialLocation.StepsAfterSensorVialTypeOffset = int.Parse(GetMachineParameter(MachineParameter.SENSOR_OFFSET_ETH));
                    break;
                default:
                    // Unknown vial types clear the offset to 0.
                    VialLocation.StepsAfterSensorVialTypeOffset = 0;
                    break;
            }
        }


        public VialTypeEnum GetCurrentVialType()
        {
            throw new ApplicationException("Not implemented yet");
        }


        public void SetVialDetection(bool automatic)
        {
            // RENNODEX hardware gets 4 manual vial positions. Every other version gets 16.
            if (theMachine.Hardware == RENNODEXHardwareVersion.hwvOldRENNODEX)
            {
                if (automatic)
                {
                    theMachine.theVialDetector = VialDetector_RENNODEX.GetUniqueInstance();
                }
                else
                {
                    theMachine.theVialDetector = VialDetector_Manual_RENNODEX.GetUniqueInstance(4);
                }
            }
            else
            {
                if (automatic)
                {
                    theMachine.theVialDetector = VialDetector_FORSCUS.GetUniqueInstance();
                }
                else
                {
                    theMachine.theVialDetector = VialDetector_Manual_FORSCUS.GetUniqueInstance(16);
                }
            }

            // The detector chosen here is started right away. The detector it replaces is not
            // stopped by this method.
            theMachine.theVialDetector.Start();
        }


        /// <summary>Method to mark a vial as blocked</summary> 
        public void SetVialPositionBlocked(int vialNumber, bool isBlocked)
        {
            foreach (VialLocation vl in theMachine.theDataHandler.knownVialLocations)
            {
                if (vl.VialNumber == vialNumber)
                {
                    vl.Blocked = isBlocked;
                    return;
                }
            }

            // Blocking an unknown vial number throws. This differs from the catheter and timestamp
            // setters, which return silently.
            throw new ApplicationException(String.Format("Could not find vial number {0}", vialNumber));
        }


        public void SetVialPresence(int vialPosition, bool present)
        {
            theMachine.theVialDetector.SendManualUpdate(vialPosition, present);
        }

        /// <summary>Method to change a bottle position as specified</summary>
		/// <param name="positionNo">The position to update</param>
		/// <param name="newContent">The new type of ATOMP to update the position with or an empty BottleInfo to remove the present pierceSolution</param>
		/// <returns>void</returns> 
        /// <!-- 2012-04-23 Bugzilla 1975 Case 4-5 -->
        public void UpdateBottlePosition(int positionNo, ViewLibrary.DataClasses.AbstractBottleInfo newContent)
        {
            BottlePosition bottlePos = theMachine.GetBottlePosition(positionNo);

            // Setting the same content again only republishes the current state. Usage time and
            // managers are left untouched.
            if (((bottlePos.PresentSolution == null) && (newContent is ViewLibrary.DataClasses.BottleInfo_No_Bottle))
                || ((bottlePos.PresentSolution != null) && bottlePos.PresentSolution.SameSolutionType(newContent)))
            {
                DispatchRunInformation(new RunInformation.BottlePositionRI()
                {
                    Position = positionNo,
                    Content = newContent.Clone() as ViewLibrary.DataClasses.AbstractBottleInfo
                });
                return;
            }
            // The usage start time is reset on every real content change, including removal.
            bottlePos.StartUsage = System.DateTime.Now;
            theMachine.theCalibrationManager.UpdateBottlePosition(bottlePos, newContent);
            theMachine.theQCManager.UpdateBottlePosition(bottlePos, newContent);
            // The calibration and QC managers see the new content before the rack status is
            // re-checked.
            theMachine.theRackManager.ForceCheckStatus();

            if (newContent is ViewLibrary.DataClasses.BottleInfo_No_Bottle)
            {
                // On removal, the sensor steps and the database row are cleared, and the solution
                // is set to null last. Managers called above can still see the old solution.
                bottlePos.SetStepsAfterSensor(0);
                DBController.GetUniqueInstance().UpdateBottlePosition_NoBottle(positionNo);
                bottlePos.PresentSolution = null;
            }
            // Each published notification carries a clone, so the view never holds the caller's
            // object.
            DispatchRunInformation(new RunInformation.BottlePositionRI()
                {
                    Position = positionNo,
                    Content = newContent.Clone() as ViewLibrary.DataClasses.AbstractBottleInfo
                });

        }


        /// <summary>Method to mark a analyte in a vial as blocked or not</summary>
		/// <param name="positionNo">The vial position to ctivate/de-activate an analyte on</param>
		/// <param name="analyteCode">The analyte code</param>
		/// <param name="use">Blocked = false or not</param>
		/// <returns>void</returns> 
        public void SetAnalyseForAnalyte(int positionNo, string analyteCode, bool use)
        {
            //Find the vial location.
            foreach (RackHolder rh in theMachine.theRackHolders)
            {
                if (rh.CodeAndShellOrder == 2u)
                {
                    foreach (VialLocation vl in rh.theRack.fVialLocations)
                    {
                        if (vl.VialNumber.Equals(positionNo))
                        {
                            Analyte theAnalyte = Analyte.GetAnalyteFromCode(analyteCode);

                            // The analyte is resolved only once the vial is found. An unknown vial
                            // returns silently, while an unknown analyte throws.
                            if (theAnalyte == null)
                            {
                                throw new ApplicationException(String.Format("No matching analyte was found for analyte code {0}", analyteCode));
                            }
                            //Set the analyte blocked (inactive).
                            if (use == true)
                            {
                                vl.UnBlockAnalyte(theAnalyte);
                            }
                            else
                            {
                                vl.BlockAnalyte(theAnalyte);
                            }
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns "true" if analyte is active (blocked = false)
        /// </summary>
        public bool GetAnalyseForAnalyte(int positionNo, string analyteCode)
        {
            //Find the vial location.
            foreach (RackHolder rh in theMachine.theRackHolders)
            {
                if (rh.CodeAndShellOrder == 2u)
                {
                    foreach (VialLocation vl in rh.theRack.fVialLocations)
                    {
                        if (vl.VialNumber.Equals(positionNo))
                        {
                            Analyte theAnalyte = Analyte.GetAnalyteFromCode(analyteCode);
                            // The analyte is not null-checked here, unlike in
                            // SetAnalyseForAnalyte.
                            return vl.AnalyteShallBeAnalyzed(theAnalyte);
                        }
                    }
                }
            }
            // This message and code are shared with GetBlockedAnalytesForVialPosition.
            throw new ApplicationException("Could not find vial location in GetAnalyseForAnalyte( int positionNo, string analyteCode). Code: 3k4j389");
        }


        /// <summary>
        /// Returns StringArray with all blocked analytes (blocked = true)
        /// </summary>
        public string[] GetBlockedAnalytesForVialPosition(int positionNo)
        {
            //Find the vial location.
            foreach (RackHolder rh in theMachine.theRackHolders)
            {
                if (rh.CodeAndShellOrder == 2u)
                {
                    foreach (VialLocation vl in rh.theRack.fVialLocations)
                    {
                        if (vl.VialNumber.Equals(positionNo))
                        {
                            return vl.BlockedAnalytesAsStringArray();
                        }
                    }
                }
            }
            throw new ApplicationException("Could not find vial location in GetAnalyseForAnalyte( int positionNo, string analyteCode). Code: 3k4j389");
        }


        /// <summary>Method to return bottle information about the present solution </summary>
		/// <param name="position">The position to get info from</param>
		/// <returns>void</returns> 
        public ViewLibrary.DataClasses.AbstractBottleInfo GetBottleInfo(int position)
        {            
            BottlePosition pos = theMachine.GetBottlePosition(position);
            if (pos.PresentSolution != null)
            {
                return pos.PresentSolution.CreateBottleInfo();
            }
            return new ViewLibrary.DataClasses.BottleInfo_No_Bottle();
        }

        /// <summary>Method to return extended bottle information about the present solution For GUI TECH5 </summary>
		/// <param name="position">The position to get info from</param>
		/// <returns>void</returns> 
        public ViewLibrary.DataClasses.BottleExtendedInfo GetBottleExtendedInfo(int position)
        {
            BottlePosition pos = theMachine.GetBottlePosition(position);
            if (pos.PresentSolution != null)
            {
                DateTime startUseDate = pos.StartUsage;
                startUseDate.AddDays(1);
                uint remainingVol = pos.PresentSolution.RemainingVolume;
                uint restingInjections = 0;

                // For a reagent composite, only the first present reagent whose type code matches
                // is reported. With no match the method falls through to "Unknown".
                if (pos.PresentSolution is ReagentComposite)
                {
                    foreach (Reagent reagent in CalibrationManager.GetUniqueInstance().GetPresentAnalytes(true))
                    {
                        DateTime reagentExpireDate = DateTime.MinValue;

                        ReagentComposite rC = pos.PresentSolution as ReagentComposite;
                        // The composite's own type code is looked up again in the reagent-type
                        // registry. A code that is not registered makes finalComposite null and
                        // skips this reagent.
                        ReagentType finalComposite = ReagentType.GetReagentTypeFromCode(rC.theReagentCompositeType.Code);

                        if ((finalComposite != null) && (finalComposite.Code.Equals(reagent.theReagentType.Code)))
                        {
                            reagentExpireDate = reagent.ObtainedExpireDate;
                            uint volumePerAnalysis = rC.theReagentCompositeType.GetVolumePerInjection(finalComposite.theLinearityInterval);
                            // A zero per-injection volume leaves the injection count at 0 instead
                            // of dividing by zero. For example, 900 remaining at 40 per injection
                            // gives 22.
                            if (volumePerAnalysis > 0)
                                restingInjections = remainingVol / volumePerAnalysis;
                            
                            return new ViewLibrary.DataClasses.BottleExtendedInfo(finalComposite.Code, startUseDate, remainingVol, reagentExpireDate, restingInjections);
                        }
                    }
                }
                else if (pos.PresentSolution is Calibrator)
                {
                    // Calibrator bottles are always reported under the fixed type code
                    // "Calibrator1". Its lifetime drives the expiry date, which is start of use
                    // plus Life.
                    string code = "Calibrator1";
                    CalibratorType ct = CalibratorType.GetCalibratorTypeFromCode(code);

                    return new ViewLibrary.DataClasses.BottleExtendedInfo(code, startUseDate, remainingVol, startUseDate.Add(ct.Life), 0);
                }
                else if (pos.PresentSolution is AutoControlSamples.AutoControlSample)
                {
                    string code = ((AutoControlSamples.AutoControlSample)pos.PresentSolution).theCalibratorType.Code;
                    CalibratorType ct = CalibratorType.GetCalibratorTypeFromCode(code);

                    return new ViewLibrary.DataClasses.BottleExtendedInfo(code, startUseDate, remainingVol, startUseDate.Add(ct.Life), 0);
                }
            }
            // Returned for an empty position or an unrecognised solution type.
            return new ViewLibrary.DataClasses.BottleExtendedInfo("Unknown", DateTime.Now, 0, DateTime.Now, 0);
        }

        /// <summary>Method to return bottle information about the present solution </summary>
        /// <returns>void</returns> 
        public ViewLibrary.DataClasses.AbstractBottleInfo[] GetBottlesInfo()
        {
            // This is a shallow copy of the list, so sorting here does not reorder the machine's
            // own list.
            List<BottlePosition> bottlePositionsCopy = theMachine.theBottlePositions.ConvertAll<BottlePosition>(
                delegate(BottlePosition input) { return input; });
            // Results are returned in bottle-number order, not in the machine's internal order.
            bottlePositionsCopy.Sort(new InternalComparer());
            
            ViewLibrary.DataClasses.AbstractBottleInfo[] result = new ViewLibrary.DataClasses.AbstractBottleInfo[bottlePositionsCopy.Count];

            for (int i = 0; i < bottlePositionsCopy.Count; i++)
            {
                BottlePosition pos = bottlePositionsCopy[i];                    
                if (pos.PresentSolution != null)
                {
                    result[i] = pos.PresentSolution.CreateBottleInfo();
                }
                else
                {
                    result[i] = new ViewLibrary.DataClasses.BottleInfo_No_Bottle();
                }

            }
            return result;
        }

        /// <summary>Method to start recalibration for a Analyte </summary>
		/// <returns>void</returns> 
        public void Recalibrate()
        {
            CalibrationManager.GetUniqueInstance().Recalibrate();
        }

        /// <summary> Recalibrate a subset of the analysis systems </summary>
        /// <param name="analyteCode">The analyte to recalibrate</param>
        /// <returns>void</returns> 
        public void Recalibrate(string analyteCode)
        {
            CalibrationManager.GetUniqueInstance().Recalibrate(analyteCode);
        }
        /// <summary>A method to reset the calibration history </summary>
		/// <returns>void</returns> 
        // <!-- 2012-05-26 Bugzilla 2055 Case 1 Version 2.0.0 -->
        public void ResetHistory()
        {
            CalibrationManager.GetUniqueInstance().ResetHistory();
        }
        /// <summary>Method to reset the calibration history </summary>
		/// <param name="analyteCode">The analyte to reset history on</param>
		/// <returns>false if the analyte was not present or if there were workpackages running for that analyte.</returns> 
        // <!-- 2012-05-26 Bugzilla 2055 Case 1 Version 2.0.0 -->
        public bool ResetHistory(string analyteCode)
        {
            // Resetting is refused while the scheduler is working on a sample for this analyte.
            if (theMachine.theScheduler.WorkingWithMDSample(analyteCode) == false)
            {
                CalibrationManager.GetUniqueInstance().ResetHistory(analyteCode);
                return true;
            }
            return false; //Something in the scheduler prevents to reset.
        }

        /// <summary>Method to return the present calibration status </summary>
		/// <returns>void</returns> 
        // <!-- 2011-12-30 Bugzilla 1381 Case 1-5 -->
        public System.Collections.ArrayList GetCalibrationStatus(out bool rackIsAboutToChange)
        {
            // The out flag is read before the status list is built, so the two values may come
            // from slightly different moments.
            rackIsAboutToChange = RackManager.GetUniqueInstance().RackIsChanging;
            return CalibrationManager.GetUniqueInstance().GetCalibrationStatus();
        }


        //Converting InterVal-objects to String()
        public string[] GetLinearityIntervals(string analyteCode)
        {
            List<string> result = new List<string>();

            // Only the first reagent type of the analyte is used. An unknown code makes the lookup
            // chain fail with an exception.
            foreach (ReagentTypeLinearityIntervalSetting s in ReagentType.GetFirstReagentTypeFromAnalyte(Analyte.GetAnalyteFromCode(analyteCode)).theReagentTypeLinearityIntervalSettings)
                result.Add(s.theLinearityInterval.Name);

            return result.ToArray();
        }

        //Converting String to InterVal-objects and then save to machine
        public string SetLinearityInterval(string analyteCode, string linearityInterval)
        {
            ReagentType tempRT = ReagentType.GetFirstReagentTypeFromAnalyte(Analyte.GetAnalyteFromCode(analyteCode));
            if (theMachine.theCalibrationManager.SetLinearityInterval(tempRT, linearityInterval))
                return linearityInterval;
            else
                throw new ApplicationException(String.Format("Linearity interval {0} not found for reagent type {1}. Error code: ap783", linearityInterval, tempRT.Code));
        }

        //Converting String to InterVal-objects and then save to machine
        public string SetDefaultLinearityInterval(string analyteCode, string linearityInterval)
        {
            ReagentType tempRT = ReagentType.GetFirstReagentTypeFromAnalyte(Analyte.GetAnalyteFromCode(analyteCode));
            if (theMachine.theCalibrationManager.SetDefaultLinearityInterval(tempRT, linearityInterval))
                return linearityInterval;
            else
                throw new ApplicationException(String.Format("Linearity interval {0} not found for reagent type {1}. Error code: ap8894", linearityInterval, tempRT.Code));
        }

        //Returning the present LI for a specific analyte
        public string GetLinearityInterval(string analyteCode)
        {
            return ReagentType.GetFirstReagentTypeFromAnalyte(Analyte.GetAnalyteFromCode(analyteCode)).theLinearityInterval.Name;
        }

        //Set temporary calibrationinterval for e.g. beta-testing-time
        public void SetTemporaryCalibrationInterval(TimeSpan newInterval)
        {
            try
            {
                TimeSpan maxCalibrationInterval;

                // At 60 minutes or more the maximum is twice the interval, for example 90 min
                // gives 180 min. Below 60 minutes the maximum is fixed at 2 h.
                if (newInterval.TotalMinutes >= 60)
                {
                    //Om mer än 60 minuter - Sätt max-värdet till INTERVAL*2
                    maxCalibrationInterval = TimeSpan.FromMinutes(newInterval.TotalMinutes * 2);
                }
                else
                {
                    //Annars sätt max-värdet till 120 minuter
                    maxCalibrationInterval = TimeSpan.FromHours(2);
                }

                // Intervals of one minute or less change nothing. The maximum is computed but
                // never applied.
                if (newInterval.TotalMinutes > 1)   //Minst en minut
                {
                    // Applies to every known reagent type, not only those for a single analyte.
                    foreach (ReagentType rt in ReagentType.availableReagentTypes)
                    {
                        rt.CalibrationInterval = newInterval;
                        rt.MaxAllowedCalibrationInterval = maxCalibrationInterval;
                    }
                }
            }
            catch
            {
                //When error app will use automatic internal set intervalls
            }
        }


        /// <summary> Method to retrive the pyruvate manual linearityLimit </summary>
        public uint GetPyruvatePreclinicalLinearityLimit()
        {
            return theMachine.theDBController.GetPyruvatePreclinicalLinearityLimit();
        }

        /// <summary> Method to set the pyruvate manual linearityLimit </summary>
        public void SetPyruvatePreclinicalLinearityLimit(uint level)
        {
            theMachine.theDBController.SetPyruvatePreclinicalLinearityLimit(level);
        }

        /// <summary> Method to set the lactate calibrator response limit</summary>
        public void SetLactateCalibratorResponseUpperLimit(double upperLimit)
        {
            theMachine.theDBController.SetLactateCalibratorResponseUpperLimit(upperLimit);
        }


        public string[] GetPresentAnalytes()
        {
            List<string> result = new List<string>();

            foreach (Reagent r in CalibrationManager.GetUniqueInstance().GetPresentAnalytes(true))
                result.Add(r.theReagentType.theAnalyte.Code);

            return result.ToArray();
        }

        public string GetRackCode()
        {
            return theMachine.theRackManager.GetRackCode();
        }

        public uint GetReagentRackSpeed()
        {
            // Throws if the stored parameter is missing or not a valid unsigned integer.
            return uint.Parse(GetMachineParameter(MachineParameter.SPEED_REA));
        }

        public void SetReagentRackSpeed(uint speed)
        {
            // The parameter is persisted first, then the cannula is updated.
            SetMachineParameter(MachineParameter.SPEED_REA, speed.ToString());
            theMachine.theCannula.SpeedRea = speed;
        }

        public bool UseCalibrator(uint calibratorType)
        {
            return theDBController.UseCalibrator(calibratorType);
        }

        public uint GetCalibratorType()
        {
            return theDBController.GetCalibratorType();
        }

        public void SetMMRC_LEVEL(double ammrc_level)
        {
            theMachine.theAnalysisManager.mmrc_level = ammrc_level;
        }

        public double GetMMRC_LEVEL()
        {
            return theMachine.theAnalysisManager.mmrc_level;
        }

        public void SetMinMaxInIntervalCheck(bool aMinMaxCheck)
        {
            theMachine.theAnalysisManager.MinMaxInIntervalCheck = aMinMaxCheck;
        }

        public bool GetMinMaxCheck()
        {
            return theMachine.theAnalysisManager.MinMaxInIntervalCheck;
        }

        /// <summary> Set the catheter location for a vialposition</summary> 
        public void SetCatheterLocation(uint vialPosition, string newCatheterLocation)
        {
            //Find the vial location.
            foreach (RackHolder rh in theMachine.theRackHolders)
            {
                if (rh.CodeAndShellOrder == 2u)
                {
                    foreach (VialLocation vl in rh.theRack.fVialLocations)
                    {
                        if (vl.VialNumber == vialPosition)
                        {
                            vl.CatheterLocation = newCatheterLocation;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary> Get the catheter location for a vialposition</summary> 
        public string GetCatheterLocation(uint vialPosition)
        {
            //Find the vial location.
            foreach (RackHolder rh in theMachine.theRackHolders)
            {
                if (rh.CodeAndShellOrder == 2u)
                {
                    foreach (VialLocation vl in rh.theRack.fVialLocations)
                    {
                        if (vl.VialNumber == vialPosition)
                        {
                            return vl.CatheterLocation;
                        }
                    }
                }
            }
            // An unknown vial gives an empty string, not null.
            return "";
        }

        /// <summary> Retrive all catheter locations</summary> 
        public string[] GetCatheterLocations()
        {            
            return theDBController.GetCatheterLocations();
        }

        /// <summary> Add a catheter location name to DB</summary> 
        public void AddCatheterLocation(string locationName)
        {
            // A failure to add, such as a duplicate name, is ignored silently.
            try
            {
                theDBController.AddCatheterLocation(locationName);
            }
            catch { }
        }

        ///<summary> Delete a catheter location name to DB</summary> 
        public bool DeleteCatheterLocation(string locationName)
        {
            return theDBController.DeleteCatheterLocation(locationName);
        }

        /// <summary> Retrive any current ongoing admission, return null if error or no current active admission</summary> 
        /// <returns>Latest PatientAdmission or null</returns>
        public MILEDEX.Data.PatientAdmission GetActiveAdmission()
        {
            // This overload always returns null. Use the patient-ID overload or
            // GetActiveAdmissions.
            return null;
        }

        /// <summary> Retrive any current ongoing admission, return null if error or no current active admission</summary>
        /// <returns>PatientAdmission or null</returns>
        public MILEDEX.Data.PatientAdmission GetActiveAdmission(string patientID)
        {
            // Returns the first admission with a matching patient ID. IDs are compared with string
            // equality.
            foreach (MILEDEX.Data.PatientAdmission pa in theMachine.theDataHandler.ActivePatientAdmissions)
                if (pa.PatientID == patientID)
                    return pa;

            return null;
        }

        /// <summary> Retrive all current ongoing admission, return empty vector if none</summary> 
        /// <returns>PatientAdmission[]</returns>
        public MILEDEX.Data.PatientAdmission[] GetActiveAdmissions()
        {
            return theMachine.theDataHandler.ActivePatientAdmissions;
        }

        /// <summary> Start a new admission, if more than one ongoing end previous then start</summary>
        /// <returns>PatientAdmission in answer, or null</returns>
        public MILEDEX.Data.PatientAdmission BeginNewAdmission(int[] vialPositionNumbers)
        {
            return theMachine.theDataHandler.BeginNewPatientAdmission(vialPositionNumbers);
        }

        //Bytt ut våra vialnr
        public void ReassignVialLocations(MILEDEX.Data.PatientAdmission patAdm, int[] newVialPositionNumbers)
        {
            theMachine.theDataHandler.ReassignVialLocations(patAdm, newVialPositionNumbers);
        }         

        /// <summary> End this admission</summary>
        /// <returns>void</returns>
        public void EndPatientAdmission(MILEDEX.Data.PatientAdmission patAdm, bool synchronously)
        {
            theMachine.theDataHandler.EndPatientAdmission(patAdm, synchronously);
        }

        /// <summary> Delete this admission</summary>
        /// <returns>void</returns>
        public void DeleteAdmission(Guid admissionGuid)
        {
            theMachine.theDataHandler.DeleteAdmission(admissionGuid);
        }

        /// <summary> Delete this patient with all admissions</summary>
        /// <returns>void</returns>
        public void DeletePatient(string aPatientID)
        {
            theMachine.theDataHandler.DeletePatient(aPatientID);
        }

        /// <summary> Update a patient</summary>
        /// <returns>void</returns>
        public void UpdatePatient(string currentPatientID, MILEDEX.Data.Patient newPatientInfo)
        {
            theMachine.theDataHandler.UpdatePatient(currentPatientID, newPatientInfo);
        }

        /// <summary> Retrive all admissions</summary>
        /// <returns>PatientAdmission[]</returns>
        public MILEDEX.Data.PatientAdmission[] GetAllAdmissions()
        {
            return theDBController.GetAllAdmissions();;
        }

        /// <summary> Retrive all admissions for this specific patient</summary>
        /// <returns>PatientAdmission[]</returns>
        public MILEDEX.Data.PatientAdmission[] GetAllAdmissions(string patientID)
        {
            return theDBController.GetAllAdmissions(patientID);
        }

        /// <summary> Retrive all known patients in the database</summary>
        /// <returns>Patient[]</returns>
        public MILEDEX.Data.Patient[] GetAllPatients()
        {
            return theMachine.theDataHandler.GetAllPatients();
        }

        //111220
        /// <summary> Update this admission or patient</summary>
        /// <returns>void</returns>        
        public void UpdateAdmission(MILEDEX.Data.PatientAdmission patAdm, MILEDEX.Data.Patient aPatient, string admissionNote, bool onlyActive)
        {
            theMachine.theDataHandler.SetPatientForAdmission(patAdm, aPatient, admissionNote, onlyActive);
        }

        public void UpdateAdmission(MILEDEX.Data.PatientAdmission patAdm, MILEDEX.Data.Patient aPatient, string admissionNote)
        {
            theMachine.theDataHandler.SetPatientForAdmission(patAdm, aPatient, admissionNote, true);
        }

        //150618
        public void SetIncludeAllAdmissionsForPatient(bool includeAll)
        {
            theMachine.theDataHandler.IncludeAllAdmissionsForPatient = includeAll;
        }

        public bool GetIncludeAllAdmissionsForPatient()
        {
            return theMachine.theDataHandler.IncludeAllAdmissionsForPatient;
        }

        //120222
        public void LoadAdmission(int admissionDBCode)
        {
            theMachine.theDataHandler.LoadAdmission(admissionDBCode);                       
        }

        //120222
        /// <summary> Retrive a string array of all catheter locations used in ongoing admissions </summary> 
        /// <returns></returns>
        public string[] GetActiveCatheterLocations()
        {
            return theMachine.theDataHandler.GetActiveCatheterLocations();
        }

        public string[] GetActiveCatheterLocations(String pi)
        {
            return theMachine.theDataHandler.GetActiveCatheterLocations(pi);
        }

        //120222
        /// <summary> Retrive a string array of all activated analyte codes for current ongoing admissions </summary> 
        /// <returns></returns>
        public string[] GetActiveAnalyteCodes()
        {
            return theMachine.theDataHandler.GetActiveAnalyteCodes();
        }

        //Add normal and pre-clinic analyte
        public string[] GetAllAnalyteCodes()
        {
            List<string> result = new List<string>();

            foreach (Analyte a in Analyte.availableAnalytes)
            {
                if (a.Enabled(theMachine.UsageFilter))
                    result.Add(a.Code);
            }
                return result.ToArray(); 
        }

        public void UpdateAnalyteAnalysisInjections(string analyteName, int noOfInjections)
        {
            theDBController.UpdateAnalyteAnalysisInjections(analyteName, noOfInjections);
            // The database is written before the analyte. An unknown code throws only after the
            // database has already been updated.
            Analyte.GetAnalyteFromCode(analyteName).AnalysisInjections = noOfInjections;
        }

        public int GetAnalyteAnalysisInjections(string analyteName)
        {
            // Reads from the database, not from the in-memory analyte.
            return theDBController.GetAnalyteAnalysisInjections(analyteName);
        }

        //120222
        public MILEDEX.SeriesBase.Series GetRatio(MILEDEX.SeriesBase.PatientIdentifier patIdent, string catheterLocation, string ratioCode, string numeratorAnalyte, string denominatorAnalyte, int timeWindow)
        {
            return new Calculations.RatioCalculation(ratioCode, numeratorAnalyte, denominatorAnalyte, timeWindow)
                .Calculate(patIdent, catheterLocation, GetSeries(patIdent, catheterLocation, numeratorAnalyte), GetSeries(patIdent, catheterLocation, denominatorAnalyte));
        }

        public MILEDEX.SeriesBase.Series GetSeries(MILEDEX.SeriesBase.PatientIdentifier patIdent, string catheterLocation, string analyteCode)
        {
            return theMachine.theDataHandler.GetSeries(patIdent, catheterLocation, analyteCode);
        }

        //120222
        public MILEDEX.SeriesBase.EventSeries GetEventSeries(MILEDEX.SeriesBase.PatientIdentifier patIdent)
        {
            return theMachine.theDataHandler.GetEventSeries(patIdent);
        }

        //120222
        public void AddEvent(MILEDEX.SeriesBase.PatientIdentifier patIdent, DateTime timestamp, string text)
        {
            theMachine.theDataHandler.AddEvent(patIdent, timestamp, text);
        }

        //120222
        public void ModifyEvent(MILEDEX.SeriesBase.PatientIdentifier patIdent, DateTime timestamp, string text, DateTime newTimeStamp, String newText)
        {
            theMachine.theDataHandler.ModifyEvent(patIdent, timestamp, text, newTimeStamp, newText);
        }

        //120222
        public bool DeleteEvent(MILEDEX.SeriesBase.PatientIdentifier patIdent, DateTime timestamp, string text)
        {
            return theMachine.theDataHandler.DeleteEvent(patIdent, timestamp, text);
        }

        // 150120
        public void SetMDMeasurementHidden(int recording, DateTime measurementTime, uint attempt, bool hidden)
        {
            theDBController.SetMDMeasurementHidden(recording, measurementTime, attempt, hidden);
        }

        //120222
        public void SetDisplayUnitForAnalyte(string analyteCode, string newUnit, bool reload)
        {
            theMachine.theDataHandler.SetDisplayUnitForAnalyte(analyteCode, newUnit, reload);
        }

        //120222
        public void ReloadSeriesFromDB()
        {
            theMachine.theDataHandler.ReloadSeriesFromDB();
        }

        //120222
        public void ReloadEventSeriesFromDB()
        {
            theMachine.theDataHandler.ReloadEventSeriesFromDB();
        }

        public string[] GetUnits()
        {
            string[] result = new string[Unit.availableUnits.Count];
            for (int i = 0; i < result.Length; i++)
            {
                Unit u = Unit.availableUnits[i];
                result[i] = u.Name;
            }
            return result;
        }

        public string GetDisplayUnitForAnalyte(string analyteCode)
        {
            Analyte a = Analyte.GetAnalyteFromCode(analyteCode);
            // An unknown analyte code gives an empty string instead of throwing.
            if (a != null)
                return a.PresentationUnit.Name;
            else
                return "";
        }

        public double GetConversionFactor(string fromUnit, string toUnit, string analyteCode)
        {
            return Unit.Convert(fromUnit, toUnit, analyteCode);
        }

        /// <summary> Method to update the injecttime by vialPositionNumber</summary> 
        public void SetSampleDateTime(int vialPositionNo, DateTime newTimestamp)
        {
            //Find the vial location.
            foreach (RackHolder rh in theMachine.theRackHolders)
            {
                if (rh.CodeAndShellOrder == 2u)
                {
                    foreach (VialLocation vl in rh.theRack.fVialLocations)
                    {
                        if (vl.VialNumber == vialPositionNo)
                        {
                            // A position with no microvial still gets its vial-location timestamp
                            // updated.
                            if (vl.theMicrovial != null)
                            {
                                //Update in microvial
                                vl.theMicrovial.Timestamp = newTimestamp;
                            }
                            //Update also in vial loc
                            vl.TimeStamp = newTimestamp;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary> Method to update the VialID specific vial </summary> 
        public void SetVialID(int vialPositionNo, string aVialID)
        {
            foreach (RackHolder rh in theMachine.theRackHolders)
            {
                if (rh.CodeAndShellOrder == 2u)
                {
                    foreach (VialLocation vl in rh.theRack.fVialLocations)
                    {
                        if (vl.VialNumber == vialPositionNo)
                        {
                            // Only MDSample microvials carry a vial ID. Other sample kinds keep
                            // theirs unchanged.
                            if (vl.theMicrovial != null)
                            {
                                //Update in microvial if MDSample
                                if (vl.theMicrovial is MDSample)
                                {
                                    ((MDSample)(vl.theMicrovial)).VialID = aVialID;
                                }
                            }
                            //Update also in vial loc
                            vl.VialID = aVialID;
                            return;
                        }
                    }
                }
            }
        }
       
        public void SetOperatorIdentity(int vialPositionNo, string operatorIdentity)
        {
        foreach (RackHolder rh in theMachine.theRackHolders)
            {
                if (rh.CodeAndShellOrder == 2u)
                {
                    foreach (VialLocation vl in rh.theRack.fVialLocations)
                    {
                        if (vl.VialNumber == vialPositionNo)
                        {
                            vl.operatorIdentity = operatorIdentity;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary> Method to see when the timestamp for the rack was taken out</summary> 
        public DateTime GetVialRackEjectRequestTime()
        {

            foreach (RackHolder rh in theMachine.theRackHolders)
            {
                if (rh.CodeAndShellOrder == 2u)
                {
                    return rh.RackChangeRequestTime;
                }
            }
            return DateTime.Now;
        }

        public void AddRatioCalculator(string ratioCode, string analyteName1, string analyteName2, int timeWindow)
        {
            //Hämta samma datahandle som visar DB-series (d.v.s. historical info)
            theMachine.theDataHandler.AddRatioCalculator(ratioCode, analyteName1, analyteName2, timeWindow);
        }


        public bool DeleteRatioCalculator(string ratioCode, string analyteName1, string analyteName2)
        {
            //Hämta samma datahandle som visar DB-series (d.v.s. historical info)
            return theMachine.theDataHandler.DeleteRatioCalculator(ratioCode, analyteName1, analyteName2);
        }

        public void SetAnalysisOrder(ViewLibrary.DataClasses.AnalysisOrder theAnalysisOrder)
        {
            theMachine.theAnalysisManager.SetAnalysisOrder(theAnalysisOrder);
        }

        /// <summary> Method to handle removable media progress </summary>
        /// <param name="position">Current position</param>
        /// <param name="estimatedTotal">Estimated total</param>
        private void OnRemovableMediaProgress(int position, int estimatedTotal)
        {
            DispatchRunInformation(new RunInformation.RemovableMediaProgressRI(position, estimatedTotal));
        }


        //Lagt till för att kunna skriva en fil med Admissions.xml
        public void SavePatientAdmissionsToFiles(MILEDEX.Data.PatientAdmission[] patientAdmissions, string folderPath, bool SendProgress)
        {
            SavePatientAdmissionsToFiles(patientAdmissions, folderPath, SendProgress, false);
        }

        //Lagt till för att kunna skriva en fil med Admissions.xml
        public void SavePatientAdmissionsToFiles(MILEDEX.Data.PatientAdmission[] patientAdmissions, string folderPath, bool SendProgress, bool inHiddenFolder)
        {
            // The progress handler is attached only for the duration of this save. The finally
            // block removes it even if the save throws.
            if (SendProgress)
                theMachine.theRemovableMediaHandler.OnRemovableMediaProgress += OnRemovableMediaProgress;

            try
            {
                theMachine.theRemovableMediaHandler.SavePatientAdmissionsToRM(patientAdmissions, folderPath, inHiddenFolder);
            }
            finally
            {
                if (SendProgress)
                    theMachine.theRemovableMediaHandler.OnRemovableMediaProgress -= OnRemovableMediaProgress;
            }
        }


        //Lagt till för att kunna skriva en Events.xml
        public void SavePatientEventsToFile(MILEDEX.SeriesBase.EventSeries eventSeries, string folderPath, MILEDEX.Data.Patient aPatient)
        {
            theMachine.theRemovableMediaHandler.SavePatientEventsToRM(eventSeries, folderPath, aPatient, false);
        }

        public void SavePatientEventsToFile(MILEDEX.SeriesBase.EventSeries eventSeries, string folderPath, MILEDEX.Data.Patient aPatient, bool inHiddenFolder)
        {
            theMachine.theRemovableMediaHandler.SavePatientEventsToRM(eventSeries, folderPath, aPatient, inHiddenFolder);
        }

        /// <summary>Method to read an xml-front with patientadmissions from a file</summary>
        public void ReadPatientAdmissionsFromFile(string fileName, bool SendProgress)
        {
            // Same attach-for-the-call pattern as the save path, so progress reports stop when the
            // read ends.
            if (SendProgress)
                theMachine.theRemovableMediaHandler.OnRemovableMediaProgress += new RemovableMediaProgressDelegate(OnRemovableMediaProgress);

            try
            {
                theMachine.theRemovableMediaHandler.ReadPatientAdmissionsFromRM(fileName);
            }
            finally
            {
                if (SendProgress)
                    theMachine.theRemovableMediaHandler.OnRemovableMediaProgress -= OnRemovableMediaProgress;
            }
        }

        /// <summary>Method to read an xml-front with patientevents from a file</summary>
        public void ReadPatientEventsFromFile(string filename)
        {
            theMachine.theRemovableMediaHandler.ReadPatientEventsFromRM(filename);
        }

        /// <summary>Method to read an xml-front file and scan for the content</summary>
        public Boolean ScanForAdmissionData(string fileName, out MILEDEX.Data.PatientAdmission adm, out MILEDEX.Data.Patient pat)
        {
            return theMachine.theRemovableMediaHandler.ScanForAdmissionData(fileName, out adm, out pat);
        }

        /// <summary>Method to check if an RM file is set to final</summary>
        public Boolean SetAdmissionsFinal(string fileName, Boolean final)
        {
            return theMachine.theRemovableMediaHandler.SetAdmissionsFinal(fileName, final);
        }

        /// <summary>Method to set remote log</summary>
        public void SetRemoteLogHost(string remoteHost, int port)
        {
            LogMaster.SetRemoteLogHost(remoteHost, port, GetSerialNo());
        }

        /// <summary>Method to close the remote client</summary>
        public void CloseRemoteClient()
        {
            theMachine.theDataHandler.CloseRemoteClient();
        }
        /// <summary> Method to store the shutdown timestamp </summary>
        public bool SetShutdownTimeStampNow()
        {
            return theDBController.SetShutdownTimestampNow();
        }


        /// <summary>Method to send all data on port, xml-formatted.</summary>
        /// <returns>void</returns>
        public void SetRemoteClient(string remoteClient, int port, ExportProtocolEnum eProt)
        {
            theMachine.theDataHandler.SetRemoteClient(remoteClient, port, eProt);
        }

        /// <summary>Method to get all data on port, xml-formatted.</summary>
        /// <returns>void</returns>
        public void GetRemoteClient(out string remoteClient, out int port, out ExportProtocolEnum eProt)
        {
            theMachine.theDataHandler.GetRemoteClient(out remoteClient, out port, out eProt);
        }

        public void SendEventsToRemote(MILEDEX.Data.Patient pat, MILEDEX.Data.PatientAdmission patAdm, string totalMessage, int timeout)
        {
            theMachine.theDataHandler.SendEventsToRemote(pat, patAdm, totalMessage, timeout);
        }

        public string BuildEventList(MILEDEX.Data.Patient pat)
        {
            return theMachine.theDataHandler.BuildEventList(pat, false);
        }
        public string BuildEventList(MILEDEX.Data.Patient pat, bool forceXMLFormatted)
        {
            return theMachine.theDataHandler.BuildEventList(pat, forceXMLFormatted);
        }
        /// <summary>Method to send string on port, xml-formatted.</summary>
        /// <returns>void</returns>
        public void SendStringToRemote(string line)
        {
            theMachine.theDataHandler.SendStringToRemote(line);
        }

        /// <summary>Sets the path to the removable media (= USB)</summary>
        public Boolean SetRemovableMediaRoot(string root)
        {
            //If we have not got a root set default root
            if (root == null || root.Equals(""))
                root = "C:\\PELNOVIK\\SDMEMORY\\";

            // Returns false when the root is unchanged and true only when it was actually
            // replaced.
            if (root.Equals(PatientXMLDataHandler.RemovableMediaRoot))
                return false;
            else
                PatientXMLDataHandler.RemovableMediaRoot = root;

            return true;
        }


        /// <summary>Resets the production test</summary>
        public void ResetProductionTest(bool runOpticalTest, bool runRepeatabilityWithVials_0_2_ul, bool runRepeatabilityWithVials_0_5_ul, bool runCarryOver, bool runGlucose, bool autoFillVials)
        {
            theMachine.theProductionManager.Reset(runOpticalTest, runRepeatabilityWithVials_0_5_ul, runRepeatabilityWithVials_0_2_ul, runCarryOver, runGlucose, false, autoFillVials);
        }

        
        public void ResetCellRepeatability(bool runCellRepeatability)
        {
            // Only the cell repeatability flag is set. All other production tests are turned off.
            theMachine.theProductionManager.Reset(false, false, false, false, false, runCellRepeatability, false);
        }

        public void RunSetupTests(bool performValidation)
        {
            theMachine.theProductionManager.PerformSetupTests(performValidation);
        }

        public void RunXZRModuleTest(uint iterations, bool detailed)
        {
            theMachine.theProductionManager.RunXZRModuleTest(iterations, detailed);
        }

        public void AbortXZRModuleTest()
        {
            theMachine.theProductionManager.AbortXZRModuleTest();
        }

        public void RunSyringeModuleTest(uint iterations)
        {
            theMachine.theProductionManager.RunSyringeModuleTest(iterations);
        }

        public void AbortSyringeModuleTest()
        {
            theMachine.theProductionManager.AbortSyringeModuleTest();
        }

        public void RunGotoAllPositions(uint rounds)
        {
            theMachine.theProductionManager.RunGotoAllPositions(rounds);
        }

        public string GetSerialNo()
        {
            return theMachine.SerialNo;
        }

        public void SetSerialNo(string serialNo)
        {
            theMachine.SerialNo = serialNo;
        }

        public void SetShowAirGapIssues(bool showAirGapIssues)
        {
            theMachine.ShowAirGapIssues = showAirGapIssues;
        }

        public void SetProcessAirGapIssues(bool processAirGapIssues)
        {
            theMachine.ProcessAirGapIssues = processAirGapIssues;
        }

        public bool GetShowAirGapIssues()
        {
            return theMachine.ShowAirGapIssues;
        }

        public bool GetProcessAirGapIssues()
        {
            return theMachine.ProcessAirGapIssues;
        }

        public uint GetSensors()
        {
            return theMachine.GetSensors();
        }

        public uint GetVialSensors()
        {
            return theMachine.GetVialSensors();
        }

        public uint GetBottleSensors()
        {
            return theMachine.GetBottleSensors();
        }

        public void AllowSyringesErrorCheck(bool doAllowErrorCheck)
        {
            theMachine.thePipettingPump.AllowErrorCheck = doAllowErrorCheck;
            theMachine.theRinsePump.AllowErrorCheck = doAllowErrorCheck;
        }

        public void LedAmplificationTest(bool visibleLight, bool active)
        {
            if (visibleLight)
            {
                theMachine.theProductionManager.LedAmplificationTest(Commands.WavelengthNames.WavelengthVIS, active);
            }
            else
            {
                theMachine.theProductionManager.LedAmplificationTest(Commands.WavelengthNames.WavelengthUV, active);
            }
        }

        public void RunDevelopmentTest(uint noOfTestToStart, string[] args)
        {
            theMachine.theProductionManager.RunDevelopmentTest(noOfTestToStart, args);
        }

        public void StopDevelopmentTest()
        {
            theMachine.theProductionManager.StopDevelopmentTest();
        }

        public void ResetServiceWarning()
        {
            DBController.GetUniqueInstance().SetServicePerformed();
        }

        public void AddRequestToBackupDB()
        {
            DBController.GetUniqueInstance().AddRequestToBackupDB();
        }

        public XYZPositionInfo[] GetXYZPositions()
        {
            return theDBController.GetXYZPositions();
        }

        public XYZPositionInfo GetXYZPosition(string name)
        {
            return theDBController.GetXYZPosition(name);
        }

        public void SetXYZPosition(XYZPositionInfo value)
        {
            theDBController.SetXYZPosition(value);
        }

        public void XZOffsetAdjust(bool start, XZOffsetAdjustMode mode)
        {
            theMachine.theProductionManager.XZOffsetAdjust(start, mode);
        }

        public bool VialOffsetAdjust(bool start)
        {
            return theMachine.theProductionManager.VialOffsetAdjust(start);
        }

        public bool HatchOffsetAdjust(bool start)
        {
            return theMachine.theProductionManager.HatchOffsetAdjust(start);
        }

        public bool VialLockPositionAdjust(bool start)
        {
            return theMachine.theProductionManager.VialLockPositionAdjust(start);
        }

        public void TestVialLockPosition()
        {
            theMachine.theProductionManager.TestVialLockPosition();
        }

        public bool ReagentAnalysisPositionAdjust(bool start)
        {
            return theMachine.theProductionManager.ReagentAnalysisPositionAdjust(start);
        }

        //2014-12-15: added in order to get a 2 stages adjustment of the positions.
        // First coarse, then fine
        public void MoveHolderPosition(int delta_uSteps)
        {
            theMachine.theProductionManager.MoveHolderPosition(delta_uSteps);
        }

        //2014-12-15: added in order to get a 2 stages adjustment of the positions.
        // First coarse, then fine
        public void MoveHolderPosition(bool reagent, int delta_uSteps)
        {
            theMachine.theProductionManager.MoveHolderPosition(reagent, delta_uSteps);
        }

        public bool ReagentMixPositionAdjust(bool start)
        {
            return theMachine.theProductionManager.ReagentMixPositionAdjust(start);
        }

        public void TestReagentMixPosition()
        {
            theMachine.theProductionManager.TestReagentMixPosition();
        }

        public bool DoorOpenPositionsAdjust(bool reagent, bool start)
        {
            return theMachine.theProductionManager.DoorOpenPositionsAdjust(reagent, start);
        }

        public void SetVialOffset(int offset)
        {
            uint iniX;
            uint iniY;
            uint iniZ;
            uint vialPosX;
            uint reagentPosX;
            uint reagentPosZ;

            theDBController.GetRackHolderPositions(out iniX, out iniY, out iniZ, out vialPosX, out reagentPosX, out reagentPosZ);
            // The offset is added to the stored vial X position in 64-bit and then cast to int.
            // For example, 12000 + -150 gives 11850.
            int Pos = (int)((long)vialPosX + offset);
            theMachine.theProductionManager.SetStepperMotorPosition(new StepperMotorPosition[] { StepperMotorPosition.VialAnalysis }, new int[] { Pos });
        }


        public void SetStepperMotorPosition(StepperMotorPosition[] motorPositions, int[] newValues)
        {
            theMachine.theProductionManager.SetStepperMotorPosition(motorPositions, newValues);
        }

        public void SetStepperMotorPosition(StepperMotorPosition motorPosition, int newValue)
        {
            theMachine.theProductionManager.SetStepperMotorPosition(new StepperMotorPosition[] { motorPosition }, new int[] { newValue });
        }
        /// <summary>
        /// Used at xOffset adjust
        /// </summary>
        /// <param name="newOffset">New offset of x-position</param>
        public void SetXOffset(int newOffset)
        {
            theMachine.theProductionManager.SetXOffset(newOffset);
            // The production manager gets the offset before it is persisted under "OffsetX".
            theDBController.UpdateMachine(theMachine.SerialNo, "OffsetX", SqlDbType.Int, newOffset);
        }

        /// <summary>
        /// Used at xOffset adjust
        /// </summary>
        /// <returns>How much the value has changed</returns>
        public int GetXOffset()
        {
            return theMachine.theProductionManager.GetXOffset();
        }

        /// <summary> Method to set the reagent 1 and reagent 1 pierce positions </summary>
        /// <param name="reagent1">The new reagent 1 position</param>
        /// <param name="reagent1Pierce">The new reagent 1 pierce position</param>
        public void SetReagent1Pos(XYZPositionInfo reagent1, XYZPositionInfo reagent1Pierce)
        {
            theMachine.theProductionManager.SetReagent1Pos(reagent1.XPosition);
            theDBController.SetXYZPosition(reagent1);
            theDBController.SetXYZPosition(reagent1Pierce);
        }

        /// <summary> Method to set the wash bin and above wash bin positions </summary>
        /// <param name="washBin">The new wash bin position</param>
        /// <param name="aboveWashBin">The new above wash bin position</param>
        public void SetWashbinPos(XYZPositionInfo washBin, XYZPositionInfo aboveWashBin)
        {
            // Both wash bin locations must share one X value. This is checked before anything is
            // changed.
            if (washBin.XPosition != aboveWashBin.XPosition)
            {
                throw new ApplicationException("Different x positions - not allowed");
            }

            theMachine.theCannula.theWashBinLocation.SetXPosition(washBin.XPosition);
            theMachine.theCannula.theAboveWashBinLocation.SetXPosition(aboveWashBin.XPosition);
            theMachine.theProductionManager.SetWashbinPos(washBin.XPosition);
            theDBController.SetXYZPosition(washBin);
            theDBController.SetXYZPosition(aboveWashBin);
            // Several named positions are made to share the wash bin X coordinate. VialLock is
            // included only on RENNODEX hardware.
            theDBController.UpdateXYZPosition_X("Normal", (int)washBin.XPosition);

            theDBController.UpdateXYZPosition_X("ReagentAnalysis", (int)washBin.XPosition);
            theDBController.UpdateXYZPosition_X("VialAnalysis", (int)washBin.XPosition);
            theDBController.UpdateXYZPosition_X("ReagentLoad", (int)washBin.XPosition);
            theDBController.UpdateXYZPosition_X("VialLoad", (int)washBin.XPosition);
            theDBController.UpdateXYZPosition_X("ReagentMix", (int)washBin.XPosition);
  
            if (theMachine.Hardware == RENNODEXHardwareVersion.hwvOldRENNODEX)
                theDBController.UpdateXYZPosition_X("VialLock", (int)washBin.XPosition);
        }


        /// <summary> Method to set the new offset </summary>
        /// <param name="newOffset">The new offset</param>
        public void SetZOffset(int newOffset)
        {
            theMachine.theProductionManager.SetZOffset(newOffset);
            theDBController.UpdateMachine(theMachine.SerialNo, "ZSensorOffset", SqlDbType.Int, newOffset);
        }

        /// <summary> Method to get the offset </summary>
        /// <returns>How much the value has changed</returns>
        public int GetZOffset()
        {
            return theMachine.theProductionManager.GetZOffset();
        }

        /// <summary> Method to measure the z-sensor empty position  </summary>
        public void MeasureZTriggerEmptyPos()
        {
            theMachine.theProductionManager.MeasureZTriggerEmptyPos();
        }



        public void GetCalibrationFactors(string analyteCode, out double[] factorsMean, out double[] factors1, out double[] factors2, out DateTime[] calibrationTimes, out bool[] calibrationSuccess, out CalibrationOutcome[] calibrationStatus)
        {
            theMachine.theCalibrationManager.GetCalibrationFactors(Analyte.GetAnalyteFromCode(analyteCode), out factorsMean, out factors1, out factors2, out calibrationTimes, out calibrationSuccess, out calibrationStatus);
        }

        public void GetCalibrationFactors(string analyteCode, out double[] factorsMean, out double[] factors1, out double[] factors2, out DateTime[] calibrationTimes, out bool[] calibrationSuccess, out CalibrationOutcome[] calibrationStatus, out int blankInjections, out int calibratorInjections)
        {
            theMachine.theCalibrationManager.GetCalibrationFactors(Analyte.GetAnalyteFromCode(analyteCode), out factorsMean, out factors1, out factors2, out calibrationTimes, out calibrationSuccess, out calibrationStatus, out blankInjections, out calibratorInjections);
        }


        public ViewLibrary.DataClasses.WaterValueData[] GetWaterValues(bool includeCalibrations, bool includeMdMeasurements, bool includeControl)
        {
            return theMachine.theDBController.GetWaterValues(includeCalibrations, includeMdMeasurements, includeControl);
        }




        public ViewLibrary.DataClasses.AbsorptionData[] GetAbsorptionCurve
                (ViewLibrary.Enumerations.AbsorptionCurveEnum curve, string analyteCode, uint previous,
                    out ViewLibrary.DataClasses.ResidualData[] residuals)
        {
            // residuals is null when the method returns an empty array, either for an unknown
            // curve or after a failure.
            residuals = null;
            try
            {
                switch (curve)
                {
                    case MILEDEX.ViewLibrary.Enumerations.AbsorptionCurveEnum.CalibrationHi:

                        ReagentType hiType = ReagentType.GetFirstReagentTypeFromAnalyte(
                                Analyte.GetAnalyteFromCode(analyteCode));
                        return theMachine.theDBController.GetAbsorptionCurve_Calibration(true, hiType, previous,
                                                                                         out residuals);

                    case MILEDEX.ViewLibrary.Enumerations.AbsorptionCurveEnum.CalibrationLow:
                        ReagentType lowType = ReagentType.GetFirstReagentTypeFromAnalyte(
                                Analyte.GetAnalyteFromCode(analyteCode));
                        return theMachine.theDBController.GetAbsorptionCurve_Calibration(false, lowType, previous,
                                                                                         out residuals);


                    case MILEDEX.ViewLibrary.Enumerations.AbsorptionCurveEnum.MDSample:
                        return theMachine.theDBController.GetAbsorptionCurve_MDSamples(
                                Analyte.GetAnalyteFromCode(analyteCode), previous,
                                out residuals);


                    case MILEDEX.ViewLibrary.Enumerations.AbsorptionCurveEnum.ControlSamples:
                        return theMachine.theDBController.GetAbsorptionCurve_Controls(
                                Analyte.GetAnalyteFromCode(analyteCode), previous,
                                out residuals);


                    default: return new ViewLibrary.DataClasses.AbsorptionData[0];
                }
            }
            catch
            {
                return new ViewLibrary.DataClasses.AbsorptionData[0];
            }
        }

        public ViewLibrary.DataClasses.CalibrationFactor[] GetCalibrationDrift(string analyteCode)
        {
            ReagentType rt = ReagentType.GetFirstReagentTypeFromAnalyte(Analyte.GetAnalyteFromCode(analyteCode));
            ViewLibrary.DataClasses.CalibrationFactor[] result = theMachine.theDBController.GetCalibrationDrift(rt);

            foreach (ViewLibrary.DataClasses.CalibrationFactor o in result)
            {
                // The stored factors are shifted by one letter. Fields B, C and D become the
                // coefficients A, B and C passed to FindOptimum.
                double A = o.B;
                double B = o.C;
                double C = o.D;

                // The reagent type decides whether the fit's maximum or minimum is taken as the
                // calibration factor.
                Calculations.OptimumEnum optType = rt.UseExtremeMax ? Calculations.OptimumEnum.SearchMax : Calculations.OptimumEnum.SearchMin;
                o.theCalibrationFactor = Calculations.PolynomialFit.FindOptimum(A, B, C, optType);
            }
            return result;
        }


        public bool ReplaceSyringes(bool continueExecution, bool adjustOnly)
        {
            return theMachine.theGeneralManager.ReplaceSyringes(continueExecution, adjustOnly);
        }


        /// <summary> Method to activate ad scanner </summary>
        /// <param name="active">If active</param>
        public void ScanAdConverter(bool active, uint timeSlot, int sleepTimeInMs)
        {
            theMachine.theProductionManager.ScanAdConverter(active, timeSlot, sleepTimeInMs);
        }

        /// <summary> Method to activate manual control </summary>
        /// <param name="active">If active</param>
        public void ManualControl(bool active)
        {
            theMachine.theProductionManager.ManualControl(active);
        }

        public void ManualControl_Valve(bool openRinseToCannula)
        {
            theMachine.theProductionManager.ManualControl_Valve(openRinseToCannula);
        }

        public void ManualControl_MotorIdle(MILEDEX.Commands.Motors motor)
        {
            theMachine.theProductionManager.ManualControl_MotorIdle(motor);
        }

        public void ManualControl_MotorHome(MILEDEX.Commands.Motors motor)
        {
            theMachine.theProductionManager.ManualControl_MotorHome(motor);
        }

        public void ManualControl_Syringe(bool pipetting, int aspirateVolume)
        {
            theMachine.theProductionManager.ManualControl_Syringe(pipetting, aspirateVolume);
        }

        public void ManualControl_SyringeHome(bool pipetting)
        {
            theMachine.theProductionManager.ManualControl_SyringeHome(pipetting);
        }

        public void ManualControl_Reset()
        {
            theMachine.theProductionManager.ManualControl_Reset();
        }

        public void ManualControl_LoopZ(int count)
        {
            theMachine.theProductionManager.ManualControl_LoopZ(count);
        }

        public void ManualControl_LoopX(int count)
        {
            theMachine.theProductionManager.ManualControl_LoopX(count);
        }

        public void OverrideSensor(SensorEnum theSensor, bool doOverride)
        {
            theMachine.OverrideSensor(theSensor, doOverride);
        }

        public bool GetOverriddenSensor(SensorEnum theSensor)
        {
            return theMachine.GetOverriddenSensor(theSensor);
        }

        /// <summary> Make one half push down with the pierce dump to pierce the bottles 
        /// when calibrator, reagent, autocontrols has been replaced</summary>
        public void PierceAllBottles()
        {
            theMachine.theRackManager.PierceAllBottles();
        }
                
        public void UpdateDetectionLimit(string reagentTypeName, string li, double value)
        {
            theDBController.UpdateDetectionLimit(reagentTypeName, li, value);
        }

        public double GetDetectionLimit(string reagentTypeName, string li)
        {
            return theDBController.GetDetectionLimit(reagentTypeName, li);
        }

        public StringBuilder GetDetectionLimits(string linearityIntervalOrAnalyte)
        {
            return theDBController.GetDetectionLimits(linearityIntervalOrAnalyte);
        }

        public StringBuilder GetDetectionLimits()
        {
            return theDBController.GetDetectionLimits();
        }

        public void UpdateReagentVolumes(string reagentType, string linearityinterval, int sampleVolume, int reagentVolume)
        {
            theDBController.UpdateReagentVolumes(reagentType, linearityinterval, sampleVolume, reagentVolume);
        }

        public int[] GetSampleReagentVolumes(string reagentType, string linearityinterval)
        {
            return theDBController.GetSampleReagentVolumes(reagentType, linearityinterval);
        }

        public StringBuilder GetSampleReagentVolumes(string linearityIntervalOrAnalyte)
        {
            return theDBController.GetSampleReagentVolumes(linearityIntervalOrAnalyte);
        }

        public StringBuilder GetSampleReagentVolumes()
        {
            return theDBController.GetSampleReagentVolumes();
        }

        /// <summary>Method to update reagent capacity in database</summary> 
        public void UpdateReagentCapacity(string reagentType, uint capacity)
        {
            theDBController.UpdateReagentCapacity(reagentType, capacity);
        }

        /// <summary>Method to set quality demands reagent life in database</summary> 
        public void SetReagentsLife(int life)
        {
            theDBController.SetReagentsLife(life);
        }


        /// <summary>Method to get quality demands reagent life from database</summary> 
        public int GetReagentLife(string reagentType)
        {
             return theDBController.GetReagentLife(reagentType);
        }

        /// <summary>Method to set reagent Lot in core</summary> 
        public void SetReagentLot(string reagentCode, string Lot)
        {
            // The lot always gets a "T" prefix unless it already contains a "T" anywhere, so
            // "A12T" is left unchanged.
            if (Lot.IndexOf("T") < 0)
            {
                Lot = "T" + Lot;
            }
            // Reagent codes are matched case-sensitively. Unknown codes are ignored.
            switch (reagentCode)
            {
                case "Glucose":
                    theMachine.ReagentGlucose.Lot = Lot;
                    break;
                case "Lactate":
                    theMachine.ReagentLactate.Lot = Lot;
                    break;
                case "Pyruvate":
                    theMachine.ReagentPyruvate.Lot = Lot;
                    break;
                case "Glycerol":
                    theMachine.ReagentGlycerol.Lot = Lot;
                    break;
                case "Glutamate":
                    theMachine.ReagentGlutamate.Lot = Lot;
                    break;
                case "ControlSamples":
                    theMachine.ControlSamples.Lot = Lot;
                    break;
                case "CalibratorA":
                    theMachine.CalibratorA.Lot = Lot;
                    break;
                case "CalibratorB":
                    theMachine.CalibratorB.Lot = Lot;
                    break;
                default:
                    break;
            }
        }

        public bool  GetBrightness(bool BrightnessControlNotWorking, ref int LCDBrightness)
        {
            if (BrightnessControlNotWorking == true)
                return false;
            int brightness = MILEDEX.OSAccess.WindowsSettingsBrightnessController.Get();
            // A negative reading from the OS is treated as failure, and the ref value is left
            // unchanged.
            if(brightness < 0)
                return false;
            if (brightness != LCDBrightness)
                LCDBrightness = brightness;
            return true;   
        }


        public int SetBrightness(int aValue, bool BrightnessControlNotWorking, int LCDBrightness)
        {            
            if (BrightnessControlNotWorking == true)
                return LCDBrightness;           
            // Values outside 0 to 100 are rejected by returning the current brightness unchanged.
            if (aValue < 0)
                return LCDBrightness;
            if (aValue > 100)
                return LCDBrightness;
            MILEDEX.OSAccess.WindowsSettingsBrightnessController.Set(aValue);
            return aValue;
        }

        private class InternalComparer : Comparer<BottlePosition>
        {
            public override int Compare(BottlePosition x, BottlePosition y)
            {
                // Orders bottle positions by ascending bottle number.
                return x.BottleNumber.CompareTo(y.BottleNumber);
            }
        }


        /// <summary>
        /// Use string for all multicell machine parameters
        /// </summary>
        private string GetColumnName(MachineParameter param)
        {
            switch (param)
            {
                // ========== DATETIME ==========
                case MachineParameter.DATE_OF_MANUFACTURE:
                  return "ManufactureDate";

                case MachineParameter.DATE_OF_SHIPMENT:
                  return "ShipmentDate";

                case MachineParameter.SERVICE_LAST_SERVICE:
                  return "ServiceLastService";

                // ========== BIGINT (ticks) ==========
                case MachineParameter.SERVICE_WARNING_TIME:
                  return "ServiceWarningTime";

                case MachineParameter.SERVICE_INTERVAL_TIME:
                  return "ServiceIntervalTime";

                case MachineParameter.SERVICE_WARNING_USE:
                    return "ServiceWarningUse";

                case MachineParameter.SERVICE_INTERVAL_USE:
                    return "ServiceIntervalUse";

                case MachineParameter.UPTIME_ANALYSIS_CYCLES:
                  return "UptimeAnalysisCycles";

                case MachineParameter.UPTIME_RINSE_CYCLES:
                  return "UptimeRinseCycles";

                case MachineParameter.UPTIME_CLEANING:
                  return "UptimeCleaningRacks";

                case MachineParameter.UPTIME_TOTAL:
                  return "TotalUptime";

                case MachineParameter.STARTUP_TOTAL:
                  return "TotalStartups";

                // ========== FLOAT ==========
                case MachineParameter.PIPETTING_PUMP_DECILLITERS_PER_STEP:
                  return "FactorPipettordeciulTouStep";

                case MachineParameter.WASH_PUMP_DECILLITERS_PER_STEP:
                  return "FactorWashdeciulTouStep";

                // ========== INT ==========
                case MachineParameter.TIP_VOLUME:
                  return "CenterVolume";

                case MachineParameter.AIR_GAP_SIZE:
                  return "AirGapVolume";

                case MachineParameter.X_OFFSET:
                  return "OffsetX";

                case MachineParameter.WASH_CYCLES_PER_MAXTUBE:
                  return "WashbinPosition";

                case MachineParameter.WASH_CYCLES_PER_MID_TUBE:
                  return "AboveWashbinPosition";

                case MachineParameter.WASH_CONTAINER_CAPACITY:
                  return "WasteContainerCapacity";

                case MachineParameter.WASH_CONTAINER_REMAINING_VOLUME:
                  return "WasteContainerRemainingVolume";

                case MachineParameter.WASH_CYCLES_AFTER_EMPTY_SENSOR:
                  return "WasteCyclesAfterSensor";

                case MachineParameter.WASTE_CONTAINER_CAPACITY:
                  return "WashContainerCapacity";

                case MachineParameter.WASTE_CONTAINER_REMAINING_VOLUME:
                  return "WashContainerRemainingVolume";

                case MachineParameter.WASTE_CYCLES_AFTER_EMPTY_SENSOR:
                  return "WashCyclesAfterSensor";

                case MachineParameter.Y_OFFSET:
                  return "OffsetVIS";

                case MachineParameter.Y_OFFSET_UV:
                  return "OffsetUV";

                case MachineParameter.DB_CODE:
                 return "GuiCode";

                case MachineParameter.SIMULATOR_USB_ADAPTER_INSTALLED:
                  return "SimulatorAdapter";

                case MachineParameter.FLUSH_VOLUME:
                  return "FlushVolume";

                case MachineParameter.AUTO_DELETE_TIME:
                  return "AutoDeleteTime";

                case MachineParameter.Z_SENSOR_OFFSET:
                  return "ZSensorOffset";

                case MachineParameter.REMOTE_DATA_CLIENT_PORT:
                  return "RemoteDataClientPort";

                case MachineParameter.REMOTE_DATA_CLIENT_PROTOCOL:
                  return "RemoteDataClientExportProtocol";

                case MachineParameter.REMOTE_DATA_CLIENT:
                  return "RemoteDataClient";

                // ========== INT ==========
                case MachineParameter.SPEED_X:
                  return "SpeedX";

                case MachineParameter.RAMP_X:
                  return "RampX";

                case MachineParameter.SPEED_Z:
                  return "SpeedZ";

                case MachineParameter.SPEED_REA:
                  return "SpeedRea";

                case MachineParameter.RAMP_Z:
                  return "RampZ";

                case MachineParameter.SPEED_SYRINGE_ASPIRATE:
                  return "SpeedPipettingAspirate";

                case MachineParameter.RAMP_SYRINGE_ASPIRATE:
                  return "RampPipettingAspirate";

                case MachineParameter.SPEED_SYRINGE_DISPENSE:
                  return "SpeedPipettingDispense";

                case MachineParameter.RAMP_SYRINGE_DISPENSE:
                  return "RampPipettingDispense";

                case MachineParameter.SPEED_SYRINGE_LOW:
                  return "SpeedPipettingLow";

                case MachineParameter.RAMP_SYRINGE_LOW:
                  return "RampPipettingLow";

                case MachineParameter.SPEED_SYRINGE_VERYLOW:
                  return "SpeedPipettingVerySlow";

                case MachineParameter.RAMP_SYRINGE_VERYLOW:
                  return "RampPipettingVerySlow";

                case MachineParameter.SPEED_PARK_SYRINGE_ASPIRATE:
                  return "SpeedWashAspirate";

                case MachineParameter.RAMP_PARK_SYRINGE_ASPIRATE:
                  return "RampWashAspirate";

                case MachineParameter.SPEED_PARK_SYRINGE_DISPENSE:
                  return "SpeedWashDispense";

                case MachineParameter.RAMP_PARK_SYRINGE_DISPENSE:
                  return "RampWashDispense";

                case MachineParameter.SPEED_RETURN_PUMP:
                  return "SpeedReturnPump";

                case MachineParameter.RAMP_RETURN_PUMP:
                  return "RampReturnPump";

                // added debug settings to do empty measurements independent of vial  offsets;
                case MachineParameter.Z_SENSOR_EMPTY_POS:
                    return "ZSensorEmptyPos";

                case MachineParameter.SENSOR_OFFSET_CHROMACOL:
                    return "SensorOffsetChromacol";

                case MachineParameter.SENSOR_OFFSET_ETH:
                    return "SensorOffsetETH";

                // Unmapped parameters give null, which is then passed to the database controller
                // as the column name.
                default:
                  return null;
            }
        }

        private SqlDbType GetSqlDbType(MachineParameter param)
        {
            switch (param)
            {
                // ========== DATETIME ==========
                case MachineParameter.DATE_OF_MANUFACTURE:
                case MachineParameter.DATE_OF_SHIPMENT:
                case MachineParameter.SERVICE_LAST_SERVICE:
                    return SqlDbType.DateTime;

                // ========== BIGINT (ticks) ==========
                case MachineParameter.AUTO_DELETE_TIME:
                case MachineParameter.SERVICE_WARNING_TIME:
                case MachineParameter.SERVICE_INTERVAL_TIME:
                case MachineParameter.UPTIME_TOTAL:
                    return SqlDbType.BigInt;

                // ========== INT ==========
                case MachineParameter.TIP_VOLUME:
                case MachineParameter.AIR_GAP_SIZE:
                case MachineParameter.X_OFFSET:
                case MachineParameter.DB_CODE:
                case MachineParameter.FLUSH_VOLUME:
                case MachineParameter.Z_SENSOR_OFFSET:
                case MachineParameter.REMOTE_DATA_CLIENT_PORT:
                case MachineParameter.REMOTE_DATA_CLIENT_PROTOCOL:
                case MachineParameter.SPEED_X:
                case MachineParameter.SPEED_REA: 
                case MachineParameter.SPEED_Z: 
                case MachineParameter.SPEED_SYRINGE_ASPIRATE: 
                case MachineParameter.SPEED_SYRINGE_DISPENSE: 
                case MachineParameter.SPEED_SYRINGE_LOW: 
                case MachineParameter.SPEED_SYRINGE_VERYLOW: 
                case MachineParameter.SPEED_PARK_SYRINGE_ASPIRATE: 
                case MachineParameter.SPEED_PARK_SYRINGE_DISPENSE: 
                case MachineParameter.SPEED_RETURN_PUMP: 
                case MachineParameter.RAMP_X: 
                case MachineParameter.RAMP_Z:
                case MachineParameter.RAMP_SYRINGE_ASPIRATE: 
                case MachineParameter.RAMP_SYRINGE_DISPENSE: 
                case MachineParameter.RAMP_SYRINGE_LOW: 
                case MachineParameter.RAMP_SYRINGE_VERYLOW: 
                case MachineParameter.RAMP_PARK_SYRINGE_ASPIRATE: 
                case MachineParameter.RAMP_PARK_SYRINGE_DISPENSE: 
                case MachineParameter.RAMP_RETURN_PUMP:
                case MachineParameter.SERVICE_WARNING_USE: 
                case MachineParameter.SERVICE_INTERVAL_USE: 
                case MachineParameter.UPTIME_ANALYSIS_CYCLES: 
                case MachineParameter.UPTIME_RINSE_CYCLES:
                case MachineParameter.UPTIME_CLEANING: 
                case MachineParameter.WASH_CYCLES_PER_MAXTUBE: 
                case MachineParameter.WASH_CYCLES_PER_MID_TUBE: 
                case MachineParameter.WASH_CONTAINER_CAPACITY: 
                case MachineParameter.WASH_CONTAINER_REMAINING_VOLUME: 
                case MachineParameter.WASH_CYCLES_AFTER_EMPTY_SENSOR: 
                case MachineParameter.WASTE_CONTAINER_CAPACITY: 
                case MachineParameter.WASTE_CONTAINER_REMAINING_VOLUME: 
                case MachineParameter.WASTE_CYCLES_AFTER_EMPTY_SENSOR: 
                case MachineParameter.Y_OFFSET:
                case MachineParameter.Y_OFFSET_UV:
                case MachineParameter.STARTUP_TOTAL: 
                case MachineParameter.Z_SENSOR_EMPTY_POS:
                    return SqlDbType.Int;

                // ========== FLOAT ==========
                case MachineParameter.PIPETTING_PUMP_DECILLITERS_PER_STEP:
                case MachineParameter.WASH_PUMP_DECILLITERS_PER_STEP:
                    return SqlDbType.Float;

                // ========== BIT ==========
                case MachineParameter.SIMULATOR_USB_ADAPTER_INSTALLED:
                    return SqlDbType.Bit;

                // ========== NVARCHAR ==========
                case MachineParameter.REMOTE_DATA_CLIENT:
                    return SqlDbType.NVarChar;

                // Unlisted parameters throw, so SetMachineParameter fails before it touches the
                // database.
                default:
                    throw new ApplicationException("Unknown SqlDbType. Code: amls1289");
            }
        }

        public string GetMachineParameter(MachineParameter param)
        {
            // Total uptime comes from the live machine counter in ticks, not from the database
            // column.
            if (param == MachineParameter.UPTIME_TOTAL)
            {
                return theMachine.TotalUptime.Ticks.ToString();
            }

            return theDBController.GetMachineParameter(GetColumnName(param));
        }

        public void SetMachineParameter(MachineParameter param, string value)
        {

            SqlDbType aType = GetSqlDbType(param);
            object tempValue = null;

            // Each supported type parses the text into the matching value before it is written.
            switch (aType)
            {
                case SqlDbType.Float:
                    tempValue = Double.Parse(value);
                    break;

                case SqlDbType.Int:
                    // Parsing uses the current culture and throws on malformed text before
                    // anything is written.
                    tempValue = Int32.Parse(value);
                    break;

                case SqlDbType.BigInt:
                    tempValue = Int64.Parse(value);
                    break;

                case SqlDbType.DateTime:
                    tempValue = DateTime.Parse(value);
                    break;

                case SqlDbType.NVarChar:
                    tempValue = value;
                    break;

                case SqlDbType.Bit: 
                    tempValue = Boolean.Parse(value);
                    break;

            }

            // The serial number is read from the database, not from theMachine.SerialNo as in the
            // other update calls.
            theDBController.UpdateMachine(theDBController.GetMachineSerialNo(), GetColumnName(param), aType, tempValue);
        }

        public void SetSecondCalibrationDelay(Int32 minutes)
        {
            // Replaces the recalibration delay after rack insertion. Minutes are converted
            // exactly, for example 30 gives 00:30:00.
            theMachine.theCalibrationManager.RACK_INSERTION_RECALIBRATION_TIME = TimeSpan.FromMinutes(minutes);
        }

        /// <summary>Set number of cycles after level sensor issues warning for both Waste and Wash container.</summary>
        /// <param name="times">The number of cycles, 0 = Sensor ignored</param>
        public void SetRinsingFluidWarning(UInt32 times)
        {
            // Wash and waste containers always share one cycle count. 0 means the level sensor is
            // ignored.
            theMachine.theWashContainer.NoOfCyclesAfterSensorActivation = times;
            theMachine.theWasteContainer.NoOfCyclesAfterSensorActivation = times;
        }

        public void TransmitDatabase(string machineIdentifier, OnTableXmlDataDelegate xmlCallback, OnDbTransmitProgressDelegate progressCallback)
        {
            theDBController.TransmitDatabase(machineIdentifier, xmlCallback, progressCallback);
        }

        public void StopTransmitDatabase()
        {
            theDBController.StopTransmitDatabase();
        }

        public ViewLibrary.DataClasses.ProductionTestCaseInfo[] GetProductionTestCases(int productionTest)
        {
            return theDBController.GetProductionTestCases(productionTest);
        }

        public ViewLibrary.DataClasses.ProductionTestInfo[] GetProductionTests(string serialNo)
        {
            return theDBController.GetProductionTests(serialNo);
        }

        public string[] GetServiceLog()
        {
            return LogMaster.GetServiceLog();
        }

        public void ClearServiceLog()
        {
            LogMaster.ClearServiceLog();
        }

    }

}
