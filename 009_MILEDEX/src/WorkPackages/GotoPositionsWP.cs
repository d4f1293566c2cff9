/*
 * Diagnostic tour for the cannula. Callers add positions with AddCheckPoint, which also collects
 * each distinct rack. For each of Rounds rounds, DoExecute goes above the wash bin, visits each
 * collected rack's holder normal position, visits each check point, and returns to the wash bin,
 * sending a feedback message before each stage. Locking covers the cannula and the collected
 * racks. On a safe-haven call it sends an error message and moves the cannula to its own safe
 * haven.
 */
using System.Collections.Generic;
using MILEDEX.Commands;
using MILEDEX.CoreLibrary;
using MILEDEX.RunInformation;
using MILEDEX.DeviceProxies;
using MILEDEX.CannulaStop;

namespace MILEDEX.WorkPackages
{
    /// <summary>
    /// A diagnostics WP that goes to the various check points.
    /// </summary>
    internal class GotoPositionsWP : WorkPackage
    {
        #region Member Fields
        // Variables
        protected List<IPosition> _checkPoints = new List<IPosition>();
        protected List<Rack> _racks = new List<Rack>();
        /// <summary>
        /// Number of full tours; the loop counts down from this value, so 0 runs no tour.
        /// </summary>
        public uint Rounds = 1u;
        #endregion

        #region Methods

        internal void AddCheckPoint(IPosition aIPosition, Rack aRack)
        {
            // A null rack is allowed: the position is still added, but no rack is locked for it. A
            // repeated rack is stored only once.
            if (aRack != null)
            {
                if (!_racks.Contains(aRack))
                {
                    _racks.Add(aRack);
                }
            }
            _checkPoints.Add(aIPosition);
        }

        protected CoreLibrary.ViewFacade theViewFacade = CoreLibrary.ViewFacade.GetUniqueInstance();
        #endregion

        #region WorkPackage Overrides

        protected override bool DoRequestLock(List<LockableResource> items)
        {
            items.Add(Cannula.GetUniqueInstance());
            foreach (Rack rack in _racks)
            {
                items.Add(rack);
            }
            return base.DoRequestLock(items);
        }

        #region Execution

        protected override void DoExecute()
        {
            for (int rounds = (int)this.Rounds; rounds > 0; rounds--)
            {
                Cannula cannulaInstance = Cannula.GetUniqueInstance();

                theViewFacade.DispatchRunInformation(new ModuleTestFeedbackRI("Going to above the washbin"));
                cannulaInstance.GotoWashbinPosition(true);

                theViewFacade.DispatchRunInformation(new ModuleTestFeedbackRI("Moving the racks to the analysis position"));
                foreach (Rack aRack in this._racks)
                {
                    // Racks without a holder, or whose holder has no normal position, are skipped.
                    if (aRack.theRackHolder != null && aRack.theRackHolder.NormalPosition != null)
                    {
                        cannulaInstance.GotoPosition(aRack.theRackHolder.NormalPosition);
                    }
                }

                theViewFacade.DispatchRunInformation(new ModuleTestFeedbackRI("Moving to all rack positions and vials (that have been inserted after start-up)"));
                foreach (IPosition aCheckPoint in this._checkPoints)
                {
                    // Positions that are Samples are visited only if Valid; positions of any other
                    // type are always visited.
                    if (!(aCheckPoint is Sample) || (aCheckPoint as Sample).Valid)
                    {
                        cannulaInstance.GotoPosition(aCheckPoint);
                    }
                }

                theViewFacade.DispatchRunInformation(new ModuleTestFeedbackRI("Moving back to the wash bin"));
                cannulaInstance.GotoWashbinPosition(false);
            }
        }

        protected override void DoGotoSafeHaven(bool aborted, string error)
        {
            theViewFacade.DispatchRunInformation(new ModuleTestFeedbackRI("Error - Moving back to the wash bin"));
            Cannula.GetUniqueInstance().GoToSafeHaven(aborted, error);
        }
        #endregion

        protected override bool CheckDependentOnRack(Rack aRack)
        {
            // The package depends on every rack given to AddCheckPoint, in addition to whatever
            // the base reports.
            return this._racks.Contains(aRack) || base.CheckDependentOnRack(aRack);
        }
        #endregion
    }
}
