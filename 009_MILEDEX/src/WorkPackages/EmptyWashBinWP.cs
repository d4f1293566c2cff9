using MILEDEX.DeviceProxies;
using System.Collections.Generic;

namespace MILEDEX.WorkPackages
{
    internal class EmptyWashBinWP : WorkPackage
    {
        private Machine theMachine = Machine.GetUniqueInstance();

        /// <summary>
        /// Pumps once per run.
        /// </summary>
        private const int NO_OF_PUMPS_IN_A_ROW = 1;

        protected override bool DoRequestLock(List<LockableResource> items)
        {
            items.Add(theMachine.theReturnPump);
            return base.DoRequestLock(items);
        }

        protected override void DoExecute()
        {
            theMachine.theReturnPump.ForcePump(NO_OF_PUMPS_IN_A_ROW);
        }
    }
}
