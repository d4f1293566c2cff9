/*
 * Works like the hatch adjustment but on the reagent motor. It resets every rack holder, moves the
 * cannula to the rack position and announces that the motor is ready to adjust. Until the package
 * is aborted, it applies any pending MoveDelta steps every 100 ms and adds them to MeasuredOffset.
 * It then resets the cannula and parks it in the washbin. AdjustMotorPos exceptions are not caught
 * here, so a failed move ends the package.
 */
using MILEDEX.RunInformation;
using MILEDEX.CoreLibrary;
using MILEDEX.CannulaStop;
using MILEDEX.Commands;
using MILEDEX.ViewLibrary.Enumerations;
using MILEDEX.Common;
using MILEDEX.DeviceProxies;

namespace MILEDEX.WorkPackages
{
    /// <summary>
    /// Summary description for VialOffsetAdjustmentWP.
    /// </summary>
    /// 
    internal class VialOffsetAdjustmentWP : RackOffsetAdjustmentWP
    {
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

            StepperMotorPositionReadyToAdjustRI ri;
            foreach (RackHolder rh in theMachine.theRackHolders)
            {
                rh.Reset();
            }

            theMachine.theCannula.GotoPosition(theRackPosition);
            ri = new StepperMotorPositionReadyToAdjustRI();

            // Only the analysis position sets theMotorPosition; for any other position the message
            // keeps the field's default value.
            if (theRackPositionEnum == RackPosition_enum.analysis_position)
            {
                ri.theMotorPosition = StepperMotorPosition.VialAnalysis;
            }

             ViewFacade.GetUniqueInstance().DispatchRunInformation(ri);

             while (!_aborted)
              {
                  // the call AdjustMotorPos is for one motor
                  // this is OK in this context
                  lock (this) {
                      if (deltaStepsToMove != 0)
                      {
                          theMachine.theCannula.AdjustMotorPos(deltaStepsToMove, MovementDirection.DirectionReaMotor);
                          MeasuredOffset += deltaStepsToMove;
                          deltaStepsToMove = 0;
                      }
                 }
                System.Threading.Thread.Sleep(100);
            }

            theMachine.theCannula.Reset();
            theMachine.theCannula.GotoWashbinPosition(false);
        }
    }
}
