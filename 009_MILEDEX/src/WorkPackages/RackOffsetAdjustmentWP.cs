/*
 * Base for the offset-adjustment packages. It holds the shared result MeasuredOffset and the
 * target rack position, and passes the public MoveDelta on to an overridable hook. It locks the
 * cannula and every rack holder, and sends the cannula to its safe haven before the base
 * safe-haven handling runs.
 */
using System.Collections.Generic;
using MILEDEX.DeviceProxies;
using MILEDEX.Scheduling;
using MILEDEX.CoreLibrary;
using MILEDEX.Commands;
using MILEDEX.CannulaStop;
using MILEDEX.Exceptions;
using MILEDEX.RunInformation;
using MILEDEX.ViewLibrary.Enumerations;
using MILEDEX.WorkPackages;
using MILEDEX.Common;

namespace MILEDEX.WorkPackages
{
	/// <summary>
	/// Summary description for RackOffsetAdjustmentWP.
	/// </summary>
    internal abstract class RackOffsetAdjustmentWP : MechanicalCalibrationWP
    {
        public int MeasuredOffset;
        public XYZPosition theRackPosition;
        public RackPosition_enum theRackPositionEnum = RackPosition_enum.analysis_position;

        protected RackOffsetAdjustmentWP()
        {
        }

        /// <summary>
        /// Empty by default, so MoveDelta does nothing on subclasses that do not override it.
        /// </summary>
        protected virtual void DoMoveDelta(int delta_uSteps)
        {
        }

        public void MoveDelta(int delta_uSteps)
        {
            DoMoveDelta(delta_uSteps);
        }

        protected override void DoGotoSafeHaven(bool aborted, string error)
        {
            theMachine.theCannula.GoToSafeHaven(aborted, error);
            base.DoGotoSafeHaven(aborted, error);
        }

        protected override bool DoRequestLock(List<LockableResource> items)
        {
            items.Add(theMachine.theCannula);
            items.AddRange(theMachine.theRackHolders.ToArray());
            return base.DoRequestLock(items);
        }
    }
}
