/*
 * Re-initializes the rack stepper with the vial analysis position shifted by Offset. The other
 * rack holder positions are taken unchanged from the database. If those positions can't be read, a
 * plain InitializeCommand is sent instead. The light source is set to black before the command
 * runs, and the base initialization runs after it.
 */
using MILEDEX.Commands;
using MILEDEX.CoreLibrary;

namespace MILEDEX.WorkPackages
{
   class ApplyVialOffsetWP : InitializationWP
   {
      /// <summary>
      /// Signed shift added to the stored vial analysis position. Callers set it before execution.
      /// </summary>
      public int Offset;

      protected override void DoExecute()
      {
         uint reagentMixPosition, reagentAnalysisPosition, reagentLoadPosition, vialAnalysisPosition, vialLoadPosition, vialLockPosition;
         InitializeCommand initializeCommand;
         if (DBController.GetUniqueInstance().GetRackHolderPositions(out reagentMixPosition, out reagentAnalysisPosition, out reagentLoadPosition, out vialAnalysisPosition, out vialLoadPosition, out vialLockPosition))
         {
            // uint plus int is computed as long, so a negative offset works as expected: 1200 +
            // (-50) gives 1150 before the cast back to uint.
            vialAnalysisPosition = (uint)(vialAnalysisPosition + Offset);
            initializeCommand = new InitializeCommandRackStepper();
            (initializeCommand as InitializeCommandRackStepper).reagentMixPosition = reagentMixPosition;
            (initializeCommand as InitializeCommandRackStepper).reagentAnalysisPosition = reagentAnalysisPosition;
            (initializeCommand as InitializeCommandRackStepper).reagentLoadPosition = reagentLoadPosition;
            (initializeCommand as InitializeCommandRackStepper).vialAnalysisPosition = vialAnalysisPosition;
            (initializeCommand as InitializeCommandRackStepper).vialLoadPosition = vialLoadPosition;
            (initializeCommand as InitializeCommandRackStepper).vialLockPosition = vialLockPosition;

         }
         else
         {
            initializeCommand = new InitializeCommand();
         }
         // Black is selected before the initialize command is sent.
         theMachine.measurementDevice.theLightSource.ActiveWavelength = WavelengthNames.WavelengthBlack;
         HardwareCommandResult result = HardwareCommandResult.All_OK;
         MachineController.GetUniqueInstance().RunCommand(initializeCommand, 0, ref result);
         
         // The base initialization runs only after the initialize command has been issued.
         base.DoExecute();
      }
   }
}
