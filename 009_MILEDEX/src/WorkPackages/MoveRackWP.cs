/*
 * Ejects a rack holder to its load position or takes it back in, depending on Eject. Ejecting
 * starts polling the holder for vial changes with a cleared pattern and turns ReaServo on.
 * Inserting turns ReaServo off, returns the holder and cannula to normal, stops polling and passes
 * the collected vial-change pattern to the rack. DoGotoSafeHaven undoes a failed move by putting
 * the holder back where it started.
 */
using System.Collections.Generic;
using MILEDEX.CannulaStop;
using MILEDEX.DeviceProxies;
using MILEDEX.RunInformation;
using MILEDEX.Commands;
using MILEDEX.CoreLibrary;
using MILEDEX.Common;
using MILEDEX.AdapterLibrary;


namespace MILEDEX.WorkPackages
{
    class MoveRackWP : WorkPackage
    {
        internal RackHolder theRackHolder;
        internal bool Eject;
        internal string RackString;

        DeviceProxies.Machine theMachine = DeviceProxies.Machine.GetUniqueInstance();
        ViewFacade theViewFacade = ViewFacade.GetUniqueInstance();

        internal MoveRackWP(bool doEject): base()
        {
            Eject = doEject;
            Priority = PRIORITY_BASE_MoveRacks;
        }

        internal bool HandlesRackHolder(uint rackHolderCode)
        { 
            // Matches on CodeAndShellOrder and is false when no holder is set.
            return (theRackHolder != null) && (theRackHolder.CodeAndShellOrder == rackHolderCode);
        }

        protected override void DoGotoSafeHaven(bool aborted, string error)
        {
            theMachine.theCannula.ReaServo(false);
            if (Eject)
            {
                theMachine.theCannula.GotoPosition(theRackHolder.NormalPosition);
                theRackHolder.SetIsEjected(false);
            }
            else
            {
                // After more than two safe-haven attempts with the RACK_NOT_OK_PATTERN sensor set,
                // MoveReaToPositionUsingEncoder is used instead of GotoPosition.
                if (GoToSafeHavenCount > 2 && Machine.GetUniqueInstance().GetSensor(Parameters.RACK_NOT_OK_PATTERN))
                    theMachine.theCannula.MoveReaToPositionUsingEncoder(theRackHolder.LoadPosition.ReaPosition);
                else
                    theMachine.theCannula.GotoPosition(theRackHolder.LoadPosition);
                theRackHolder.SetIsEjected(true);
            }
        }

        protected override void DoExecute()
        {
            if (Eject)
            {
                theRackHolder.StartPolling();
                theRackHolder.VialChangeNotificationPattern = 0;
                try
                {
                    theMachine.theCannula.GotoPosition(theRackHolder.LoadPosition);
                    theRackHolder.SetIsEjected(true);
                    theMachine.theCannula.ReaServo(true);
                }
                catch
                {
                    // Polling is stopped before rethrowing, so a failed eject does not leave the
                    // holder polled.
                    theRackHolder.StopPolling();
                    throw;
                }
            }
            else
            {
                theMachine.theCannula.ReaServo(false);
                theMachine.theCannula.GotoPosition(theRackHolder.NormalPosition, true);

                theMachine.theCannula.GotoNormalPosition();
                theRackHolder.SetIsEjected(false);

                theRackHolder.StopPolling();
                // The pattern is cleared only when a rack is present; otherwise it stays as
                // collected.
                if (theRackHolder.theRack != null)
                {
                    theRackHolder.theRack.VialsChanged(theRackHolder.VialChangeNotificationPattern);
                    theRackHolder.VialChangeNotificationPattern = 0;
                }
            }
        }

        protected override bool DoRequestLock(System.Collections.Generic.List<MILEDEX.DeviceProxies.LockableResource> items)
        {
            // All rack holders are locked, not only the one being moved, along with the cannula.
            items.AddRange(theMachine.theRackHolders.ToArray());
            items.Add(theMachine.theCannula);
            return base.DoRequestLock(items);
        }

        protected override bool CheckDependentOnRack(MILEDEX.DeviceProxies.Rack aRack)
        {
            return ((theRackHolder != null) && (theRackHolder.theRack == aRack)) ? true : base.CheckDependentOnRack(aRack);
        }
    }
}
