/*
 * Runs a system wash through the wash virtual device while holding the wash valve, the pumps and
 * the cannula. An abort stops the wash device first. If the wash fails with
 * UserInteractionNeededErrorException, a flag makes the later safe-haven step leave the cannula
 * where it is, unless the package was aborted.
 */
using MILEDEX.WorkPackages;
using MILEDEX.DeviceProxies;
using System.Collections.Generic;
using MILEDEX.Common;
using System;
using MILEDEX.Exceptions;

namespace MILEDEX.WorkPackages
{
    /// <summary>
    /// Summary description for WashWP.
    /// </summary>
    /// 
    internal class WashWP : WorkPackage
    {
        private Machine theMachine = Machine.GetUniqueInstance();
        private bool skipGoToSafeHaven;
        internal bool SweepCell;

        protected override bool DoRequestLock(List<LockableResource> items)
        {
            items.Add(theMachine.theWashValve);
            items.Add(theMachine.theRinsePump);
            items.Add(theMachine.thePipettingPump);
            items.Add(theMachine.theReturnPump);
            items.Add(theMachine.theCannula);

            return base.DoRequestLock(items);
        }

       protected override void DoGotoSafeHaven(bool aborted, string error)
        {
            // Moves the cannula when the package was aborted or when no user interaction is
            // pending. The base safe-haven handling is not called here.
            if (aborted || !skipGoToSafeHaven)
            {
                theMachine.theCannula.GoToSafeHaven(aborted, error);
            }
        }

       protected override bool DoAbort_Pre()
       {
           WashVirtualDevice.GetUniqueInstance().Abort();
           return base.DoAbort_Pre();
       }

        protected override void DoExecute()
        {
            try
            {
                WashVirtualDevice.GetUniqueInstance().WashSystem(this.SweepCell);
            }
            catch(Exception ex)
            {
                if (ex is UserInteractionNeededErrorException)
                {
                    skipGoToSafeHaven = true;
                }
                throw ex;
            }
        }
    }
}
