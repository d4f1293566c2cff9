/*
 * Lets an operator nudge the reagent and hatch motors at the load position and records the total
 * offset applied to each. Callers on other threads queue step deltas through MoveDeltaReagent and
 * MoveDeltaHatch, which only add to pending counters under a lock on this object. DoExecute parks
 * the cannula at the rack position and announces which motor is ready. It then polls every 100 ms,
 * applying and clearing pending deltas under the same lock until _aborted is set, and finally
 * returns the cannula to its normal position.
 */
using System;
using System.Threading;
using MILEDEX.RunInformation;
using MILEDEX.CoreLibrary;
using MILEDEX.DeviceProxies;
using MILEDEX.Commands;
using MILEDEX.Common;
using MILEDEX.CannulaStop;
using MILEDEX.ViewLibrary.Enumerations;

namespace MILEDEX.WorkPackages
{
    /// <summary>
    /// GoToLoadPositionWP, with additional functionality to adjust the Hatch and Reagent rack offsets
    /// </summary>
    class LoadPositionOffsetsAdjustmentWP : RackOffsetAdjustmentWP
    {
        /// <summary>
        /// These are pending micro-steps not yet sent to the motor, and several calls add up: +40
        /// then -10 leaves 30 to move.
        /// </summary>
        private int deltaStepsToMove_Reagent;
        private int deltaStepsToMove_Hatch;

        /// <summary>
        /// Running totals of the deltas that moved successfully, zeroed at the start of DoExecute.
        /// </summary>
        public int MeasuredOffset_Rea;
        public int MeasuredOffset_Hatch;
        public bool AdjustingReagent;

        protected override void DoMoveDelta(int delta_uSteps)
        {
            // The single-motor hook from the base class is blocked because this package drives two
            // motors separately.
            throw new ApplicationException("Do not use - use MoveDeltaReagent or MoveDeltaHatch instead!");
        }

        public void MoveDeltaReagent(int delta_uSteps)
        {
            lock (this)
                deltaStepsToMove_Reagent += delta_uSteps;
        }

        public void MoveDeltaHatch(int delta_uSteps)
        {
            lock (this)
                deltaStepsToMove_Hatch += delta_uSteps;
        }

        internal LoadPositionOffsetsAdjustmentWP(bool adjustingReagent)
        {
            theRackPositionEnum = Common.RackPosition_enum.load_position;

            AdjustingReagent = adjustingReagent;
        }

        /// <summary>
        /// main function. Here is where the fun takes place
        /// called from wp engine when wp is turned on
        /// </summary>
        protected override void DoExecute()
        {
            Cannula theCanulla = theMachine.theCannula;
            theCanulla.GotoPosition(theCanulla.theAboveWashBinLocation);
            theCanulla.GotoPosition(theRackPosition);

            MeasuredOffset_Hatch = 0;
            MeasuredOffset_Rea = 0;

            theCanulla.ReleaseXZ();

            StepperMotorPositionReadyToAdjustRI ri = new StepperMotorPositionReadyToAdjustRI();
            // AdjustingReagent only selects which position the view is told about; the loop below
            // applies reagent and hatch deltas alike.
            ri.theMotorPosition = AdjustingReagent ? StepperMotorPosition.ReagentLoad : StepperMotorPosition.VialLoad;
            ViewFacade.GetUniqueInstance().DispatchRunInformation(ri);

            while (!_aborted)
            {
                lock (this)
                {
                    // The motor move runs while the lock is held, so a MoveDelta call made
                    // meanwhile waits and is applied in the next 100 ms pass.
                    if (deltaStepsToMove_Reagent != 0)
                    {
                        try
                        {
                            theCanulla.AdjustMotorPos(deltaStepsToMove_Reagent, MovementDirection.DirectionReaMotor);
                            MeasuredOffset_Rea += deltaStepsToMove_Reagent;
                        }
                        catch
                        {
                            // After a failed move the cannula is reset and driven back to the rack
                            // position, then the offset reached so far is reapplied in one step so
                            // the motor returns to the last good offset.
                            theCanulla.Reset();
                            theCanulla.GotoPosition(theRackPosition);
                            theCanulla.ReleaseXZ();
                            theCanulla.AdjustMotorPos(MeasuredOffset_Rea, MovementDirection.DirectionReaMotor);
                        }
                        // The pending delta is cleared whether or not the move succeeded, so a
                        // failed delta is not retried.
                        deltaStepsToMove_Reagent = 0;
                    }

                    if (deltaStepsToMove_Hatch != 0)
                    {
                        try
                        {
                            theCanulla.AdjustMotorPos(deltaStepsToMove_Hatch, MovementDirection.DirectionHatchMotor);
                            MeasuredOffset_Hatch += deltaStepsToMove_Hatch;
                        }
                        catch
                        {
                            theCanulla.Reset();
                            theCanulla.GotoPosition(theRackPosition);
                            theCanulla.ReleaseXZ();
                            theCanulla.AdjustMotorPos(MeasuredOffset_Hatch, MovementDirection.DirectionHatchMotor);
                        }

                        deltaStepsToMove_Hatch = 0;
                    }
                }
                Thread.Sleep(100);
            }

            theCanulla.Reset();
            theCanulla.GotoWashbinPosition(false);
            theCanulla.GotoNormalPosition();
        }
    }
}
