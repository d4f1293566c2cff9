using MILEDEX.RunInformation;
using MILEDEX.CoreLibrary;
using MILEDEX.CannulaStop;
using MILEDEX.ViewLibrary.Enumerations;
using MILEDEX.DeviceProxies;
using System;
using MILEDEX.Common;

namespace MILEDEX.WorkPackages
{
    /// <summary>
    /// Summary description for VialLockOffsetAdjustmentWP.
    /// </summary>
    /// 
    internal class VialLockOffsetAdjustmentWP : RackOffsetAdjustmentWP
    {
        protected override void DoExecute()
        {
            // Unlock keeps the cannula in the washbin; other positions release X and Z so the
            // needle can be moved freely.
            if (theRackPositionEnum == RackPosition_enum.lock_position)
            {
                theMachine.theCannula.GotoWashbinPosition(false);
            }
            else
            {
                theMachine.theCannula.GotoAirPosition();
                theMachine.theCannula.ReleaseXZ();
            }

            RackHolder rackHolder = null;
            uint oldPosition;
            StepperMotorPositionReadyToAdjustRI ri;
           
            // Every holder is reset; if no duplo holder is found, rackHolder stays null and
            // Release fails.
            foreach (RackHolder rh in theMachine.theRackHolders)
            {
                rh.Reset();
                if (rh.CodeAndShellOrder == (uint)RackHolders_enum.rackholder_Reagent)
                {
                    rackHolder = rh;
                }
            }

            rackHolder.GetMotorPosition(out oldPosition);

            rackHolder.Release();

            ri = new StepperMotorPositionReadyToAdjustRI();

            // Positions other than NORMAL and UN_LOCK dispatch ri with no motor position set.
            if (theRackPositionEnum == RackPosition_enum.analysis_position)
            {
                ri.theMotorPosition = StepperMotorPosition.VialAnalysis;
            }
            else if (theRackPositionEnum == RackPosition_enum.lock_position)
            {
                ri.theMotorPosition = StepperMotorPosition.VialLock;
            }

            // A "StepperMotorPositionReadyToAdjustRI" parameter will inform the MILEDEX-controller when
            // it's time to export the result (offset measured by the rack holder encoder.)
            ViewFacade.GetUniqueInstance().DispatchRunInformation(ri);

            // Only an abort ends the adjustment, so the result below is computed after abort.
            while (!_aborted) // A rackoffset adjustment is over when aborted.
            {
                System.Threading.Thread.Sleep(100);
            }

            
            // The encoder positions before and after the operator's adjustment give the offset.
            uint newPosition;
            rackHolder.GetMotorPosition(out newPosition);
            // This is a rackholder with fine resolution so 1 encoder 
            // tick differs from the theoritical value which is 
            // ENCODER_TO_uSteps.
            this.MeasuredOffset = (int) System.Math.Round(ENCODER_TO_uSteps * (((int) newPosition) - ((int) oldPosition)));

            
            // Only the non-unlock path resets the holder afterwards.
            if (theRackPositionEnum == RackPosition_enum.lock_position)
            {
                theMachine.theCannula.Reset();
                theMachine.theCannula.GotoWashbinPosition(false);
            }
            else
            {
                theMachine.theCannula.Reset();
                theMachine.theCannula.GotoWashbinPosition(false);
                rackHolder.Reset();
            }            
        }
    }
}
