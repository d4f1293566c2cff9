/*
 * Exercises the rinse pump, pipetting pump and return pump in turn, with the cannula parked in the
 * washbin, and sends progress text to the view. Each pass runs four pump commands in a fixed order
 * and ORs their integer result codes into one value. Recovered results are counted and reported
 * through CheckResult. The loop ends on abort or when Iterations reaches zero. Success means every
 * result code was zero.
 */
using System;
using System.Collections.Generic;

using MILEDEX.ViewLibrary.Enumerations;

using MILEDEX.Scheduling;
using MILEDEX.CoreLibrary;
using MILEDEX.DeviceProxies;
using MILEDEX.RunInformation;
using MILEDEX.WorkPackages;

namespace MILEDEX.WorkPackages
{
    /// <summary>
    /// Summary description for SyringeModuleTestWP.
    /// </summary>
    /// 
    internal class SyringeModuleTestWP : ModuleTestWP
    {
        private Cannula theCannula = Cannula.GetUniqueInstance();
        /// <summary>
        /// Decremented at the start of each pass. The default, uint.MaxValue, means the test in
        /// practice runs until it is aborted unless the caller sets a count.
        /// </summary>
        internal uint Iterations = uint.MaxValue;

        private const uint ASPIRATE_MAX_PIPETTING = 1800;
        private const uint ASPIRATE_MAX_RINSE = 3000;  // First argument in RinsePump is not in millilitre but a bitfact meaning length.
        private const int NO_OF_PUMP_ITERATIONS_IN_TEST = 5;

        protected override bool DoRequestLock(List<LockableResource> items)
        {
            items.Add(theCannula);
            items.Add(theMachine.thePipettingPump);
            items.Add(theMachine.theRinsePump);
            items.Add(theMachine.theReturnPump);

            return base.DoRequestLock(items);
        }
        protected override void DoGotoSafeHaven(bool aborted, string error)
        {
            // An aborted syringe test _always_ leaves the cannula in the
            // washbin.
            theCannula.GoToSafeHaven(aborted, error);
            base.DoGotoSafeHaven(aborted, error);
        }




        /// <summary>
        /// Reports a recovered_but_OK result as feedback that includes the running error count,
        /// then returns the raw result as an int. Other results are only returned, not reported.
        /// For example, a second recovery on the rinse pump sends "Failed when running wash
        /// syringe. Errorcount = 2".
        /// </summary>
        private int CheckResult(HardwareCommandResult cmdRes, string failFeedback, ref int errorCount)
        {
            if (HardwareCommandResult.recovered_but_OK == cmdRes)
            {
                errorCount++;
                String feedback = String.Format("{0}. Errorcount = {1}", failFeedback, errorCount);
                theViewFacade.DispatchRunInformation(new ModuleTestFailFeedbackRI(feedback));
            }
            return (int)cmdRes;
        }

        #region WorkPackage custom methods

        // Obs. no errorhandling here - the invoker is assumed to handle ASAP/SPAP exceptions etc.
        protected override void DoExecute()
        {
            theViewFacade.DispatchRunInformation(new ModuleTestFeedbackRI("Starting Syringe Module Test"));

            // Cannula shall be some place where the vials are not standing - i.e. in the washbin.
            theCannula.GotoWashbinPosition(false);
            // Collects the OR of all result codes across every pass, so a nonzero code in any pass
            // keeps it nonzero and leaves _success false.
            int hardwareError = 0;
            int errorCount = 0;
            do
            {
                Iterations--;

                // wash syringe test
                theViewFacade.DispatchRunInformation(new ModuleTestFeedbackRI("Testing Wash Syringe"));
                ErrorString = "Failed when running wash syringe";
                hardwareError |= CheckResult(theMachine.theRinsePump.Pump(ASPIRATE_MAX_RINSE), ErrorString, ref errorCount);

                // pipet syringe test
                theViewFacade.DispatchRunInformation(new ModuleTestFeedbackRI("Testing Pipetting Syringe"));
                ErrorString = "Failed aspirating pipetting syringe";
                hardwareError |= CheckResult(theMachine.thePipettingPump.Aspirate(ASPIRATE_MAX_PIPETTING, PipettingPump.Speed.sNormal, 3000), ErrorString, ref errorCount);

                ErrorString = "Failed emptying pipetting syringe";
                hardwareError |= CheckResult(theMachine.thePipettingPump.EmptySyringe(PipettingPump.Speed.sNormal), ErrorString, ref errorCount);
                
                // Return pump test
                theViewFacade.DispatchRunInformation(new ModuleTestFeedbackRI("Please check that the return pump is pumping. (Check sound)"));
                ErrorString = "Failed running the return pump (emptying the wash bin)";
                hardwareError |= CheckResult(theMachine.theReturnPump.ForcePump(NO_OF_PUMP_ITERATIONS_IN_TEST), ErrorString, ref errorCount); 

                // Cleared after a full pass so that ErrorString only names a step while that step
                // is running.
                ErrorString = "";
            } while (!_abort && Iterations > 0);
            // _completedOK is set whenever the loop ends without an exception, whatever the pump
            // results were; completion and success are separate flags.
            _success = (0 == hardwareError);
            _completedOK = true;
        }
        #endregion
    }
}
