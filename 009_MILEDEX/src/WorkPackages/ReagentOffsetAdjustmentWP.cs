using System.Threading;
using MILEDEX.CoreLibrary;
using MILEDEX.CannulaStop;
using MILEDEX.Commands;
using MILEDEX.ViewLibrary.Enumerations;
using MILEDEX.Common;
using MILEDEX.RunInformation;

using MILEDEX.DeviceProxies;

namespace MILEDEX.WorkPackages
{
	/// <summary>
	/// This class is used when the user needs to adjust the position of the reagent rack.
	/// An appropriate rack position is scecified and the core goes to this position.
	/// Then the software waits until the user presses up and down arrows to move the cannula up/down
	/// in steps specified by the main view.  
	/// </summary>
	internal class ReagentOffsetAdjustmentWP : RackOffsetAdjustmentWP
	{
		#region privates
		int deltaStepsToMove;

		#endregion

		#region privateMethhods

		/// <summary>
		/// Called from another thread; deltas add up under the lock until the execute loop consumes
		/// them.
		/// </summary>
		protected override void DoMoveDelta(int delta_uSteps)
		{
			lock(this){

				deltaStepsToMove += delta_uSteps;
			}

		}
		#endregion

		#region redefining

		#region executer
		/// <summary>
		/// Polls every 100 ms for accumulated deltas and applies them upward until aborted;
		/// MeasuredOffset holds the total offset applied successfully.
		/// </summary>
		protected override void DoExecute()
		{
			theMachine.theCannula.GotoPosition(theRackPosition);
			MeasuredOffset = 0;
			theMachine.theCannula.ReleaseXZ();
			StepperMotorPositionReadyToAdjustRI aStepperMotorPosRI = new StepperMotorPositionReadyToAdjustRI();
			// Any other rack position leaves the motor position in the run information at its
			// default.
			if ( theRackPositionEnum == RackPosition_enum.analysis_position )
				aStepperMotorPosRI.theMotorPosition = StepperMotorPosition.ReagentAnalysis;
			else if ( theRackPositionEnum == RackPosition_enum.mix_position )
				aStepperMotorPosRI.theMotorPosition = StepperMotorPosition.ReagentMix;
			ViewFacade.GetUniqueInstance().DispatchRunInformation(aStepperMotorPosRI);
			while (!_aborted)
			{
				lock(this){
					if (deltaStepsToMove != 0)
					{
						try       
						{
							// the rayshaft was not returned if adjustment target was not reachable
							theMachine.theCannula.AdjustMotorPos(deltaStepsToMove, MovementDirection.DirectionReaMotor );
							MeasuredOffset += deltaStepsToMove;
						}
						catch       
						{
							theMachine.theCannula.Reset();
							theMachine.theCannula.GotoPosition(theRackPosition);
							theMachine.theCannula.ReleaseXZ();
							theMachine.theCannula.AdjustMotorPos(MeasuredOffset, MovementDirection.DirectionReaMotor );
						}
						deltaStepsToMove=0;
					}
				}
				Thread.Sleep(100);
			}
			// Reset before the washbin move so the adjusted motor position is not carried into
			// later moves.
			theMachine.theCannula.Reset();
			theMachine.theCannula.GotoWashbinPosition(false);
		}
		#endregion

		#endregion
	}
}
