/*
 * Runs a blank injection through the base injection and hands the compensated readings to the
 * calibration it belongs to. An air-gap problem can be reported to the view. The exception is
 * rethrown only when the machine is set to process such issues; otherwise the blank is still
 * added. For racks not marked as production, the raw injection is also stored in the database as a
 * blank calibration injection. The dependency checks tie this work package to the calibrator's
 * rack and sample and to each reagent composite of the calibration's reagent.
 */
using MILEDEX.Common;
using MILEDEX.Commands;
using MILEDEX.CoreLibrary;
using MILEDEX.DeviceProxies;
using MILEDEX.Exceptions;
using MILEDEX.RunInformation;

namespace MILEDEX.WorkPackages
{
   class BlankInjectionWP : InjectionWP
   {
      /// <summary>
      /// Label sent with air-gap run information to identify the kind of injection.
      /// </summary>
      public const string BLANK_INJECTION = "BlankInjection";

      /// <summary>
      /// Must be set before execution; DoExecute dereferences it without a null check.
      /// </summary>
      internal Calibration theCalibration;

      /// <summary>
      /// By default the sample is used and the washbin, not a reagent, serves for the blank.
      /// </summary>
      internal BlankInjectionWP()
      {
         UseSample = true;
         UseReagentInsteadOfWashBinForBlank = false;
      }

      internal BlankInjectionWP(bool useSample, bool useReagentInsteadOfWashBinForBlank)
      {
         UseSample = useSample;
         UseReagentInsteadOfWashBinForBlank = useReagentInsteadOfWashBinForBlank;
      }

      protected override void DoExecute()
      {
         bool motorized50ulPerSyringeRevolutionTriggered;
         double blank1, blank2, blank3, corrBlank1, corrBlank2, corrBlank3;

         try
         {
            base.DoExecute();
         }
         catch (AirGapIssueException e)
         {
            // The view is notified only when ShowAirGapIssues is set. This is independent of
            // whether the error is rethrown.
            if (theMachine.ShowAirGapIssues)
            {
               ViewFacade ViewFacadeInstance = ViewFacade.GetUniqueInstance();
               DoubleAirgapIssueRI AirgapIssueRunInformation = new DoubleAirgapIssueRI(theCalibration.theReagent.theReagentType.Code, BLANK_INJECTION);
               ViewFacadeInstance.DispatchRunInformation(AirgapIssueRunInformation);
            }
            // When ProcessAirGapIssues is false, the exception is swallowed and the readings the
            // base collected are used as normal.
            if (theMachine.ProcessAirGapIssues)
            {
               throw e;
            }
         }

         // AddBlankInjection fills the revolution flag and blank values, and these are stored with
         // the raw Values. The true argument marks the entry as a blank, where calibrator
         // injections pass false.
         theCalibration.AddBlankInjection(CompensatedValues, Times, 
                                          out motorized50ulPerSyringeRevolutionTriggered, out blank1, out blank2, out blank3, out corrBlank1, out corrBlank2);

         //Injections from non-production samples are saved in MonthlyReagentCheck and CigPreCalibration
         if(!theCalibration.theCalibrator.theRack.IsProductionRack)
            DBController.GetUniqueInstance().AddCalibrationInjection(theCalibration.IdentifierInDB, true,
               InjectionTime, WaterLevel, Offset,
               Values, Times, motorized50ulPerSyringeRevolutionTriggered, blank1, blank2, blank3, corrBlank1, corrBlank2);
      }

      /// <summary>
      /// Returns true when the rack holds the calibrator or any reagent composite of the
      /// calibration's reagent. A null calibration, or no match, falls back to the base check.
      /// </summary>
      protected override bool CheckDependentOnRack(Rack aRack)
      {
         if (theCalibration != null)
         {
            if (theCalibration.theCalibrator.theRack == aRack)
               return true;
            else
            {
               foreach (CannulaStop.ReagentComposite THisReagentComposite in theCalibration.theReagent.theReagentComposite)
               {
                  if (THisReagentComposite.theRack == aRack)
                  {
                     return true;
                  }
               }

            }
         }
         return base.CheckDependentOnRack(aRack);
      }

      /// <summary>
      /// Compares by reference with the calibrator sample and each reagent composite. Otherwise it
      /// defers to the base check.
      /// </summary>
      protected override bool CheckDependentOnSample(CannulaStop.Sample aSample)
      {
         if (theCalibration != null)
         {
            if (theCalibration.theCalibrator == aSample)
               return true;
            else
            {
               foreach (CannulaStop.ReagentComposite THisReagentComposite in theCalibration.theReagent.theReagentComposite)
               {
                  if (THisReagentComposite == aSample)
                  {
                     return true;
                  }
               }

            }
         }
         return base.CheckDependentOnSample(aSample);
      }
   }
}
