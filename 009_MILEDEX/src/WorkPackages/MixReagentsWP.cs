/*
 * Mixes the reagent rack in one rack holder by tilting it, checking for an abort between small
 * batches of tilts. The run is refused unless the holder has a rack that is physically present and
 * not ejected. It is skipped when the rack has already been mixed.
 */
using System.Collections.Generic;
using MILEDEX.CoreLibrary;
using MILEDEX.RunInformation;
using MILEDEX.RennodexErrors;

namespace MILEDEX.WorkPackages
{
    class MixReagentsWP: WorkPackage
    {
        internal DeviceProxies.RackHolder theRackHolder;
        internal uint Tilts = 10;
        const uint TILTS_PER_ABORT_CHECK = 3;

        DeviceProxies.Cannula theCannula = DeviceProxies.Cannula.GetUniqueInstance();

        internal MixReagentsWP(): base()
        {
            Priority = PRIORITY_BASE_MixPierce;
        }

        /// <summary>
        /// Request all the resources needed to Mix
        /// </summary>
        /// <returns></returns>
        protected override bool DoRequestLock(System.Collections.Generic.List<MILEDEX.DeviceProxies.LockableResource> items)
        {
            if ((theRackHolder.theRack == null) || (!theRackHolder.RackIsPhysicallyPresent(null)) || theRackHolder.IsEjected())
                return false;

            items.Add(theRackHolder.theRack);
            items.Add(theRackHolder);
            items.Add(theCannula);
            return base.DoRequestLock(items);
        }

        protected override void DoExecute()
        {
            if (theRackHolder.theRack == null) return;
            if (theRackHolder.theRack.HasBeenMixed) return;

            // For example, Tilts 10 gives (10-1)/3 = 3 batches of three, then one final tilt, ten
            // in all. A value of 1 runs no batches and only the final tilt.
            for (int i = 0; i < (int)(Tilts - 1) / TILTS_PER_ABORT_CHECK; i++)
            {
                CheckForAbortAndThrowIfSo();
                theRackHolder.Mix(TILTS_PER_ABORT_CHECK, false);
            }
            theRackHolder.Mix(1, true);
            theCannula.GotoNormalPosition();
        }

        protected override void DoGotoSafeHaven(bool aborted, string error)
        {
            // Error reporting and the reagent-motor reset happen only when the package was not
            // aborted; the rack holder is reset in both cases.
            if (!aborted)
            {
                DeviceProxies.Machine.GetUniqueInstance().theErrorHandler.AddErrorReport(new MixingError(), this);
                theCannula.ResetRea();
            }
            theRackHolder.Reset();
        }

        protected override bool CheckDependentOnRack(MILEDEX.DeviceProxies.Rack aRack)
        {
            return (theRackHolder.theRack == aRack) ? true : base.CheckDependentOnRack(aRack);
        }
   }
}
