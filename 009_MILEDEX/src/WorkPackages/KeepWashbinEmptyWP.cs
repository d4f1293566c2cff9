using System;
using System.Collections.Generic;
using MILEDEX.DeviceProxies;
using MILEDEX.CoreLibrary;

namespace MILEDEX.WorkPackages
{
    /// <summary>
    /// Runs the return pump once to drain the wash bin. It also locks the A/D converter so draining
    /// does not overlap a measurement.
    /// </summary>
    class KeepWashbinEmptyWP : WorkPackage
    {
        private MILEDEX.DeviceProxies.Machine theMachine = MILEDEX.DeviceProxies.Machine.GetUniqueInstance();
        protected override bool DoRequestLock(List<LockableResource> items)
        {
            items.Add(theMachine.theReturnPump);
            items.Add(theMachine.theADConverter);

            return base.DoRequestLock(items);
        }

        /// <summary>
        /// Empty on purpose: the pump needs no move to a safe position.
        /// </summary>
        protected override void DoGotoSafeHaven(bool aborted, string error)
        {
        }

        protected override bool DoAbort_Pre()
        {
            return base.DoAbort_Pre();
        }

        protected override void DoExecute()
        {
            // Errors are swallowed because the package is queued again later.
            try
            {
                theMachine.theReturnPump.ForcePump(1, true);
            }
            catch (Exception)
            {
                // don't fail, it will try again -- check KeepWashbinEmptyRP for more detail
                // this is needed because otherwise an unnecessary exception is stored in the queue and disturbs the logging.
            }
        }
    }
}
