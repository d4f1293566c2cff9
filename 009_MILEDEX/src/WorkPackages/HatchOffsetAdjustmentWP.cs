/*
 * Lets an operator move the hatch motor step by step while the cannula stands at the rack
 * position, and adds every applied move to MeasuredOffset. MoveDelta calls, which can come from
 * another thread, add to a pending step count under lock(this). DoExecute checks that count every
 * 100 ms until the package is aborted and applies whatever is pending. At the end it resets the
 * cannula and parks it in the washbin.
 */
using MILEDEX.RunInformation;
using MILEDEX.CoreLibrary;
using MILEDEX.CannulaStop;
using MILEDEX.Commands;
using MILEDEX.DeviceProxies;
using MILEDEX.ViewLibrary.Enumerations;
using MILEDEX.Common;

namespace MILEDEX.WorkPackages
{
    /// <summary>
    /// Summary description for HatchOffsetAdjustmentWP.
    /// </summary>
    /// 
    internal class HatchOffsetAdjustmentWP : RackOffsetAdjustmentWP
    {
        /// <summary>
        /// Pending micro-steps that DoMoveDelta writes and DoExecute consumes; both read and write
        /// it only inside lock(this).
        /// </summary>
        private int deltaStepsToMove;

        protected override void DoMoveDelta(int delta_uSteps)
        {
            lock (this)
            {
                deltaStepsToMove += delta_uSteps;
            }
        }

        protected override void DoExecute()
        {
            theMachine.theCannula.GotoAirPosition();
            theMachine.theCannula.ReleaseXZ();

            theMachine.theCannula.GotoPosition(theRackPosition);
            StepperMotorPositionReadyToAdjustRI ri = new StepperMotorPositionReadyToAdjustRI();
            ri.theMotorPosition = StepperMotorPosition.ReagentAnalysisHatch;

            ViewFacade.GetUniqueInstance().DispatchRunInformation(ri);

            while( !_aborted )
            {
                lock (this)
                {
                    if( deltaStepsToMove != 0 )
                    {
                        // not allowed to get MechanicalCalibrationException thrown
                        try
                        {
                            theMachine.theCannula.AdjustMotorPos(deltaStepsToMove, MovementDirection.DirectionHatchMotor);
                            MeasuredOffset += deltaStepsToMove;
                            deltaStepsToMove = 0;
                        }
                        catch
                        {
                            theMachine.theCannula.GotoPosition(theRackPosition);
                            // If a move fails, the cannula goes back to the base rack position.
                            // Everything applied so far is then queued again as pending steps, and
                            // MeasuredOffset starts over from zero. For example, an offset of 40
                            // becomes a pending 40 that the next pass replays. The delta that
                            // failed is not kept.
                            deltaStepsToMove = MeasuredOffset;
                            MeasuredOffset = 0;
                        }
                    }
                }
                System.Threading.Thread.Sleep(100);
            }

            theMachine.theCannula.Reset();
            theMachine.theCannula.GotoWashbinPosition(false);
        }
    }
}
