/*
 * Runs a needle change in two phases, each its own instance. With doBegin true it moves the
 * cannula to the given change position and releases its X and Z axes. With doBegin false it resets
 * the cannula, moves it through its normal position to the wash bin, and can ask for the cell to
 * be washed. Either phase locks the cannula and every rack holder, sends a ChangeNeedleRI to the
 * view, and then waits on waitGuard, which Continue signals.
 */
using System.Collections.Generic;
using System.Threading;
using MILEDEX.DeviceProxies;
using MILEDEX.CannulaStop;

namespace MILEDEX.WorkPackages
{
    internal class ChangeNeedleWP : WorkPackage
    {
        #region Declarations
        private MILEDEX.DeviceProxies.Cannula theCannula;
        internal string rackCode;
        private XYZPosition cannulaChangePosition;
        private Machine theMachine;
        private MILEDEX.Scheduling.RackManager theRackManager;

        #endregion

        #region Public methods

        private bool _begin;

        private AutoResetEvent waitGuard;

        internal bool needWash = true;

        internal bool Begin
        {
            get { return _begin; }
        }

        internal void Continue()
        {
            waitGuard.Set();
        }

        #endregion

        #region Constructors

        private ChangeNeedleWP()
            : base()
        {
            this.theCannula = MILEDEX.DeviceProxies.Cannula.GetUniqueInstance();
            this.theMachine = MILEDEX.DeviceProxies.Machine.GetUniqueInstance();
            this.theRackManager = MILEDEX.Scheduling.RackManager.GetUniqueInstance();
            this.Priority = 9435;
        }

        private ChangeNeedleWP(string aRackCode)
            : this()
        {
            rackCode = aRackCode;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="aRackCode">Unique id of the rack.</param>
        /// <param name="doBegin">Whether to move to the replacing position or to return to the normal position.</param>
        internal ChangeNeedleWP(string aRackCode, bool doBegin, bool aNeedWash, MILEDEX.CannulaStop.XYZPosition aCannulaChangePosition)
            : this(aRackCode)
        {
            this._begin = doBegin;
            // The event starts in the state !doBegin. In the begin phase it is unsignalled, so
            // DoExecute waits until Continue is called. In the end phase it is already signalled,
            // so the wait passes without any caller.
            this.waitGuard = new AutoResetEvent(!doBegin);
            this.needWash = aNeedWash;
            this.cannulaChangePosition = aCannulaChangePosition;
        }
        #endregion

        #region Private methods

        #region WorkPackage Overrides

        protected override bool DoRequestLock(List<LockableResource> items)
        {
            items.Add(theCannula);
            // Every rack holder of the machine is locked together with the cannula, not only the
            // holder of rackCode.
            items.AddRange(theMachine.theRackHolders.ToArray());
            return base.DoRequestLock(items);
        }

        protected override void DoExecute()
        {
            if (this.Begin)
            {
                theCannula.GotoPosition(cannulaChangePosition);
                theCannula.ReleaseXZ();
            }
            else
            {
                theCannula.Reset();
                theCannula.GotoNormalPosition();
                theCannula.GotoWashbinPosition(false);
            }

            // The wash is requested only when ending the change, and only if aNeedWash was true in
            // the constructor.
            if (!this.Begin && this.needWash)
                theMachine.theMrMuscle.CellNeedsWash();

            // The RI flag is !Begin, so it is true for the end phase and false for the begin
            // phase.
            RunInformation.ChangeNeedleRI changeNeedleRunInformation = new RunInformation.ChangeNeedleRI(!this.Begin);
            CoreLibrary.ViewFacade.GetUniqueInstance().DispatchRunInformation(changeNeedleRunInformation);

            // AutoResetEvent releases one wait and then clears itself, so each Continue frees one
            // waiting execution.
            this.waitGuard.WaitOne();
        }

        #endregion

        #endregion
    }
}
