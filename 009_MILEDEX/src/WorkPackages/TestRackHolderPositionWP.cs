/*
 * Drives the cannula to one position of a chosen rack holder and then resets that holder. The
 * constructor picks the holder whose CodeAndShellOrder equals the rack module value, and only that
 * holder is locked. DoExecute maps the requested rack position to the holder's load, normal or
 * back position.
 */
using MILEDEX.CannulaStop;
using MILEDEX.CoreLibrary;
using MILEDEX.DeviceProxies;
using MILEDEX.Common;
using MILEDEX.Scheduling;
using MILEDEX.Commands;
using MILEDEX.WorkPackages;
using MILEDEX.ViewLibrary.Enumerations;
using System.Collections.Generic;

namespace MILEDEX.WorkPackages
{
    /// <summary>
    /// Summary description for TestRackHolderPositionWP.
    /// </summary>
    /// 
    internal class TestRackHolderPositionWP : WorkPackage
    {
        Machine theMachine;
        RackManager theRackManager;
        RackHolder theRackHolder;
        RackPosition_enum theRackPosition;

        public TestRackHolderPositionWP(RackModule aRackModule, RackPosition_enum testedRackPosition)
        {
            theMachine = Machine.GetUniqueInstance();
			theRackManager = RackManager.GetUniqueInstance();

            // Find the rackHolder, which corresponds to the aRackModule.
            foreach (RackHolder rh in theMachine.theRackHolders)
            {
                // If several holders match, the last one wins. If none matches, theRackHolder
                // stays null and no holder is added to the lock list.
                if ((int)rh.CodeAndShellOrder == (int)aRackModule)
                    theRackHolder = rh;
            }

            theRackPosition = testedRackPosition;
        }

        protected override bool DoRequestLock(List<LockableResource> items)
        {
            if (theRackHolder != null)
            {
                items.Add(theRackHolder);
            }

            return base.DoRequestLock(items);
        }

        protected override void DoExecute()
        {            
            switch (theRackPosition)
            {
                case RackPosition_enum.load_position:
                    theMachine.theCannula.GotoPosition(theRackHolder.LoadPosition);
                    break;

                case RackPosition_enum.analysis_position:
                    theMachine.theCannula.GotoPosition(theRackHolder.NormalPosition);
                    break;

                case RackPosition_enum.mix_position:
                case RackPosition_enum.lock_position:
                    theMachine.theCannula.GotoPosition(theRackHolder.BackPosition);
                    break;

                // Any other position value goes to the back position first and then to the load
                // position.
                default:
                    theMachine.theCannula.GotoPosition(theRackHolder.BackPosition);
                    theMachine.theCannula.GotoPosition(theRackHolder.LoadPosition);
                    break;
            }
 
            theRackHolder.Reset();
        }

        protected override void DoGotoSafeHaven(bool aborted, string error)
        {
            // Repeats the reset done at the end of DoExecute, so an aborted run also leaves the
            // holder reset.
            theRackHolder.Reset();
            base.DoGotoSafeHaven(aborted, error);
        }
    }
}
