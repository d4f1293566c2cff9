/*
 * Runs an interactive check of cannula moves and of the bottle, vial and detection-bar sensors.
 * DoExecute first finds the reagent and vial rack holders by CodeAndShellOrder and moves each to
 * its load position. With detailed set, it guides the operator through removing everything,
 * placing one bottle and one vial per position, reinserting all and pressing the bar. A timeout or
 * an unexpected sensor fails with ApplicationException. It then repeats a move cycle Iterations
 * times, ORing checked results into fail, counting recoveries as MinorErrors and storing the
 * outcome in _success and _completedOK.
 */
using System;
using System.Collections.Generic;
using MILEDEX.CannulaStop;
using MILEDEX.DeviceProxies;
using MILEDEX.AdapterLibrary;
using MILEDEX.Common;
using MILEDEX.Exceptions;
using MILEDEX.ViewLibrary.Enumerations;
using MILEDEX.RunInformation;
using MILEDEX.CoreLibrary;
using System.Threading;

namespace MILEDEX.WorkPackages
{
    class XZRModuleTestWP : ModuleTestWP
    {
        Cannula theCannula = Cannula.GetUniqueInstance();
        RackHolder vialRackHolder;
        RackHolder reagentRackHolder;
        /// <summary>
        /// Number of move cycles; the do-while counts down before each pass and runs at least once,
        /// so 5 gives five passes unless aborted.
        /// </summary>
        internal uint Iterations = 5;
        /// <summary>
        /// When false, the operator walk-through is skipped and only the move cycles run.
        /// </summary>
        internal bool detailed = true;
        /// <summary>
        /// Each wait allows 120 s: 120 polls of one second, or 1200 polls of 100 ms where it is
        /// multiplied by 10.
        /// </summary>
        const int TIMEOUT_IN_SECONDS = 120;

        /// <summary>
        /// Locks the cannula and all rack holders, the set the moves below use.
        /// </summary>
        protected override bool DoRequestLock(List<LockableResource> items)
        {
            items.Add(theCannula);
            items.AddRange(theMachine.theRackHolders.ToArray());

            return (base.DoRequestLock(items));

        }

        /// <summary>
        /// Only the cannula is sent to its safe haven; the rack holders are left as they are.
        /// </summary>
        protected override void DoGotoSafeHaven(bool aborted, string error)
        {
            theCannula.GoToSafeHaven(aborted, error);

            base.DoGotoSafeHaven(aborted, error);
        }

        /// <summary>
        /// Returns the command result as an int for ORing into fail; a recovered_but_OK result also
        /// counts one minor error and reports failFeedback as a warning.
        /// </summary>
        int CheckResult(HardwareCommandResult cmdRes, string failFeedback)
        {
            if (cmdRes == HardwareCommandResult.recovered_but_OK)
            {
                MinorErrors++;
                theViewFacade.DispatchRunInformation(new ModuleTestWarningFeedbackRI(failFeedback));
            }
            return ((int)cmdRes);
        }

        /// <summary>
        /// Counts vial sensors that are on. The old hardware checks each pattern in
        /// POSITION_VIAL_PATTERNS, while FORSCUS and the new hardware read sensors 1 to 16. Any
        /// other hardware gives 0, so the removal wait passes at once and the reinsert wait times
        /// out unless NoOfVials is 0.
        /// </summary>
        int CountPresentVials()
        {
            int res = 0;

            switch (theMachine.Hardware)
            {
                case RENNODEXHardwareVersion.hwvOldRENNODEX:
                    {
                        for (int cnt = 0; cnt < Parameters.POSITION_VIAL_PATTERNS.Length; cnt++)
                        {
                            if (theMachine.GetSensor(Parameters.POSITION_VIAL_PATTERNS[cnt]))
                                res += 1;
                        }
                        return (res);
                    }
                case RENNODEXHardwareVersion.hwvFORSCUS:
                case RENNODEXHardwareVersion.hwvNewRENNODEX:
                    {
                        for (int cnt = 1; cnt <= 16; cnt++)
                        {
                            if (theMachine.GetVialSensor(cnt))
                                res += 1;
                        }
                        return (res);
                    }
                default:
                    return (res);
            }
        }

        protected override void DoExecute()
        {
            theViewFacade.DispatchRunInformation(new ModuleTestFeedbackRI("Starting XZR Module Test"));
            // Cleared first so that an exception anywhere below leaves the test reported as
            // failed.
            _success = false;
            int fail = 0;
            fail |= CheckResult(theCannula.GotoWashbinPosition(true), "Failed going to the wash-bin (on first attempt)");
            // The holder with CodeAndShellOrder 2 becomes the vial holder and 1 the reagent
            // holder; if either is absent its field stays null and the moves below throw.
            foreach (RackHolder rh in theMachine.theRackHolders)
            {
                if (rh.CodeAndShellOrder == 2)
                    vialRackHolder = rh;
                else if (rh.CodeAndShellOrder == 1)
                {
                    reagentRackHolder = rh;
                    if ((rh.theRack != null) && rh.RackCanBeRemoved)
                    {
                        if (rh.RackIsPhysicallyPresent(null))
                        {
                            if (rh.theRack is ReagentSet)
                            {
                                string rackCode = ((ReagentSet)rh.theRack).RackCode;
                            }
                        }
                    }
                }
            }

            // Both holders are moved to their load positions so bottles and vials can be handled
            // by the operator.
            fail |= CheckResult(theCannula.GotoPosition(vialRackHolder.LoadPosition), "Failed moving vial to load (on first attempt)");
            fail |= CheckResult(theCannula.GotoPosition(reagentRackHolder.LoadPosition), "Failed moving reagent to load (on first attempt)");
            if (detailed)
            {
                theViewFacade.DispatchRunInformation(new MILEDEX.RunInformation.ModuleTestFeedbackRI("Please remove all (reagent) bottles"));
                int timeOutIn100ms = TIMEOUT_IN_SECONDS;
                theMachine.theVialDetector.InhibitPolling(false, false);
                bool allRemoved = false;
                // Each pass assumes all are removed and stops scanning at the first bottle sensor
                // still on; it polls once a second for at most 120 passes.
                while (!allRemoved)
                {
                    allRemoved = true;
                    foreach (BottlePosition bp in theMachine.theBottlePositions)
                    {
                        if (theMachine.GetBottleSensor(bp.BottleNumber))
                        {
                            allRemoved = false;
                            break;
                        }
                    }
                    Thread.Sleep(1000);
                    timeOutIn100ms--;
                    if (timeOutIn100ms <= 0)
                    {
                        theViewFacade.DispatchRunInformation(new ModuleTestFeedbackRI("Timeout before all bottles were removed"));
                        throw new ApplicationException("Timeout");
                    }
                }
                theViewFacade.DispatchRunInformation(new ModuleTestFeedbackRI("OK. Please remove all vials"));
                timeOutIn100ms = TIMEOUT_IN_SECONDS;
                // Waits until no vial sensor is on, with the same one-second, 120-poll limit.
                while (CountPresentVials() > 0)
                {
                    Thread.Sleep(1000);
                    timeOutIn100ms--;
                    if (timeOutIn100ms <= 0)
                    {
                        theViewFacade.DispatchRunInformation(new ModuleTestFeedbackRI("Timeout before all vials were removed"));
                        throw new ApplicationException("Timeout");
                    }
                }
                theViewFacade.DispatchRunInformation(new ModuleTestFeedbackRI("OK. Place a reagent bottles in the first position, starting from the left. Lift the bottle and put it in position two... continue with all positions."));
                // Bottle numbers are sorted so positions are checked in ascending order, e.g.
                // positions 3, 1, 2 are checked as 1, 2, 3.
                Converter<BottlePosition, int> convPosToNo = delegate (BottlePosition bp) { return bp.BottleNumber; };
                List<int> positionNoList = theMachine.theBottlePositions.ConvertAll(convPosToNo);
                positionNoList.Sort();
                // Positions are stepped through in ascending number order. Each one waits, up to the
                // timeout or an abort, until its sensor turns on. At that moment every other bottle sensor and
                // every vial sensor must be off, which shows that only this one sensor reacts.
                foreach (int positionNo in positionNoList)
                {
                    // Each position gets its own 1200 × 100 ms budget, so the timeout only fails
                    // on the position where the operator stalls.
                    timeOutIn100ms = TIMEOUT_IN_SECONDS * 10;
                    while (true)
                    {
                        if (theMachine.GetBottleSensor(positionNo))
                        {
                            foreach (int otherPositionNo in positionNoList)
                            {
                                if (otherPositionNo != positionNo && theMachine.GetBottleSensor(otherPositionNo))
                                {
                                    string err = string.Format("Sensor for reagent {0} was unexpectedly activated.", otherPositionNo);
                                    theViewFacade.DispatchRunInformation(new ModuleTestFeedbackRI(err));
                                    throw (new ApplicationException(err));
                                }
                            }
                            // Any nonzero vial pattern fails, since only one bottle should be
                            // present at this point.
                            uint vialPat = theMachine.GetVialSensors();
                            if (vialPat > 0)
                            {
                                string err = string.Format("Vial(s) were unexpectedly activated! Vial pattern = {0}", vialPat);
                                theViewFacade.DispatchRunInformation(new ModuleTestFeedbackRI(err));
                                throw (new ApplicationException(err));
                            }
                            theViewFacade.DispatchRunInformation(new ModuleTestFeedbackRI(string.Format("Bottle {0} detected.", positionNo)));
                            break;
                        }
                        else
                        {
                            System.Threading.Thread.Sleep(100);
                            // Abort is checked only while waiting, between 100 ms polls.
                            if (_abort)
                                throw new ApplicationException("Aborted");
                            timeOutIn100ms--;
                            if (timeOutIn100ms <= 0)
                            {
                                theViewFacade.DispatchRunInformation(new ModuleTestFeedbackRI(string.Format("Timeout before bottle {0} was detected", positionNo)));
                                throw new ApplicationException("Timeout");
                            }
                        }
                    }
                    System.Threading.Thread.Sleep(100);
                }
                theViewFacade.DispatchRunInformation(new ModuleTestFeedbackRI("OK. Remove the reagent bottle. Place a vial in the first position, starting from the left. Lift the vial and put it in position two... continue with all positions."));
                // Vials are walked through a fixed 1 to 16, the same range CountPresentVials reads
                // on the newer hardware.
                for (int vialNo = 1; vialNo <= 16; vialNo++)
                {
                    timeOutIn100ms = TIMEOUT_IN_SECONDS * 10;
                    while (true)
                    {
                        if (theMachine.GetVialSensor(vialNo))
                        {
                            for (int otherVialNo = 1; otherVialNo <= 16; otherVialNo++)
                            {
                                if (otherVialNo != vialNo && theMachine.GetVialSensor(otherVialNo))
                                {
                                    string err = string.Format("Sensor for vial {0} was unexpectedly activated.", otherVialNo);
                                    theViewFacade.DispatchRunInformation(new ModuleTestFeedbackRI(err));
                                    throw (new ApplicationException(err));
                                }
                            }
                            // Any nonzero bottle pattern fails, as the operator was told to remove
                            // the reagent bottle before placing vials.
                            uint bottPat = theMachine.GetBottleSensors();
                            if (bottPat > 0)
                            {
                                string err = string.Format("Bottle(s) were unexpectedly activated! Bottle pattern = {0}", bottPat);
                                theViewFacade.DispatchRunInformation(new ModuleTestFeedbackRI(err));
                                throw (new ApplicationException(err));
                            }
                            theViewFacade.DispatchRunInformation(new ModuleTestFeedbackRI(string.Format("Vial {0} detected.", vialNo)));
                            break;
                        }
                        else
                        {
                            System.Threading.Thread.Sleep(100);
                            if (_abort)
                                throw new ApplicationException("Aborted");
                            timeOutIn100ms--;
                            if (timeOutIn100ms <= 0)
                            {
                                theViewFacade.DispatchRunInformation(new ModuleTestFeedbackRI(string.Format("Timeout before vial {0} was detected", vialNo)));
                                throw new ApplicationException("Timeout");
                            }
                        }
                    }
                    System.Threading.Thread.Sleep(100);
                }
                theViewFacade.DispatchRunInformation(new ModuleTestFeedbackRI("OK. Please insert all (reagent) bottles again"));
                timeOutIn100ms = TIMEOUT_IN_SECONDS;
                bool inserted = false;
                // Waits until every bottle sensor is on; the scan stops at the first empty
                // position and tries again a second later, for at most 120 polls.
                while (!inserted)
                {
                    foreach (BottlePosition bp in theMachine.theBottlePositions)
                    {
                        inserted = true;
                        if (!theMachine.GetBottleSensor(bp.BottleNumber))
                        {
                            inserted = false;
                            break;
                        }
                    }
                    Thread.Sleep(1000);
                    timeOutIn100ms--;
                    if (timeOutIn100ms <= 0)
                    {
                        theViewFacade.DispatchRunInformation(new ModuleTestFeedbackRI("Timeout before all bottles were inserted again"));
                        throw new ApplicationException("Timeout");
                    }
                }
                theViewFacade.DispatchRunInformation(new ModuleTestFeedbackRI("OK. Please insert all vials again"));
                timeOutIn100ms = TIMEOUT_IN_SECONDS;
                // Waits until the vial count reaches the rack manager's NoOfVials.
                while (CountPresentVials() < theMachine.theRackManager.NoOfVials)
                {
                    Thread.Sleep(1000);
                    timeOutIn100ms--;
                    if (timeOutIn100ms <= 0)
                    {
                        theViewFacade.DispatchRunInformation(new ModuleTestFeedbackRI("Timeout before all vials were inserted again"));
                        throw new ApplicationException("Timeout");
                    }
                }
                theViewFacade.DispatchRunInformation(new ModuleTestFeedbackRI("OK. Please press the detection bar"));
                timeOutIn100ms = TIMEOUT_IN_SECONDS;
                // The RACK_NOT_OK_PATTERN sensor must turn on here and off again in the next wait,
                // so it is shown to respond both ways.
                while (!Machine.GetUniqueInstance().GetSensor(Parameters.RACK_NOT_OK_PATTERN))
                {
                    Thread.Sleep(1000);
                    timeOutIn100ms--;
                    if (timeOutIn100ms <= 0)
                    {
                        theViewFacade.DispatchRunInformation(new ModuleTestFeedbackRI("Timeout"));
                        throw new ApplicationException("Timeout");
                    }
                }
                theViewFacade.DispatchRunInformation(new ModuleTestFeedbackRI("OK. Please release the detection bar"));
                timeOutIn100ms = TIMEOUT_IN_SECONDS;
                while (Machine.GetUniqueInstance().GetSensor(Parameters.RACK_NOT_OK_PATTERN))
                {
                    Thread.Sleep(1000);
                    timeOutIn100ms--;
                    if (timeOutIn100ms <= 0)
                    {
                        theViewFacade.DispatchRunInformation(new ModuleTestFeedbackRI("Timeout"));
                        throw new ApplicationException("Timeout");
                    }
                }
            }

            // Each pass moves both holders through normal and back positions, resets the cannula,
            // visits reagent bottles and vial locations, and ends at the wash-bin.
            do
            {
                Iterations--;

                fail |= CheckResult(theCannula.GotoPosition(reagentRackHolder.NormalPosition), "Failed moving reagent to analysis (on first attempt)");
                fail |= CheckResult(theCannula.GotoPosition(vialRackHolder.NormalPosition), "Failed moving vial to analysis (on first attempt)");
                theCannula.GotoPosition(reagentRackHolder.BackPosition);
                fail |= CheckResult(theCannula.GotoPosition(reagentRackHolder.BackPosition), "Failed moving reagent to mix (on first attempt)");
                fail |= CheckResult(theCannula.GotoPosition(vialRackHolder.BackPosition), "Failed moving vial to lock (on first attempt)");
                fail |= CheckResult(theCannula.GotoPosition(reagentRackHolder.NormalPosition), "Failed moving reagent to analysis (on first attempt)");
                fail |= CheckResult(theCannula.GotoPosition(vialRackHolder.NormalPosition), "Failed moving vial to analysis (on first attempt)");
                // The reset and the following wash-bin move are not passed to CheckResult, so they
                // never change fail.
                theCannula.Reset();
                theCannula.GotoWashbinPosition(false);
                // Bottle positions are visited only when the reagent holder has a rack; the vial
                // visits are nested inside this check, so they are skipped without one too.
                if (reagentRackHolder.theRack != null)
                {
                    foreach (BottlePosition bp in theMachine.theBottlePositions)
                    {
                        fail |= CheckResult(theCannula.GotoPosition(bp), string.Format("Failed going to reagent {0}(on first attempt)", bp.BottleNumber));
                    }
                    // Vial positions are visited only when a vial rack is present.
                    if (vialRackHolder.theRack != null)
                    {
                        foreach (VialLocation vl in vialRackHolder.theRack.fVialLocations)
                        {
                            fail |= CheckResult(theCannula.GotoPosition(vl), string.Format("Failed going to vial {0} (on first attempt)", vl.VialNumber));
                        }
                    }

                }
                // After this move the loop ends on abort or when Iterations reaches 0; abort is
                // only seen between passes.
                fail |= CheckResult(theCannula.GotoWashbinPosition(false), "Failed going to the wash-bin (on first attempt)");
            }
            while (!_abort && Iterations > 0);
            // _success is true only if every checked result was 0 as an int; _completedOK is set
            // whenever the cycles finish without an exception, even with fail nonzero.
            _success = (fail == 0);
            _completedOK = true;
        }

    }
}
