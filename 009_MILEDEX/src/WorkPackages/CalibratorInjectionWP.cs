/*
 * Runs a calibrator injection through the base injection and adds the compensated readings to its
 * calibration. An air-gap problem can be reported to the view. The exception is rethrown only when
 * the machine is set to process such issues, so otherwise the calibrator point is still added. For
 * racks not marked as production, the raw injection is also written to the database as a non-blank
 * calibration injection. The dependency checks bind this work package to the calibrator's rack and
 * sample and to the reagent composites of the calibration's reagent.
 */
using MILEDEX.Common;
using MILEDEX.CoreLibrary;
using MILEDEX.Exceptions;
using MILEDEX.RunInformation;
using MILEDEX.DeviceProxies;

namespace MILEDEX.WorkPackages
{
   class CalibratorInjectionWP : InjectionWP
   {
      /// <summary>
      /// Must be set before execution; DoExecute and the air-gap report dereference it directly.
      /// </summary>
      internal Calibration theCalibration;

      /// <summary>
      /// Label sent with air-gap run information to identify the kind of injection.
      /// </summary>
      public const string CALIBRATOR_INJECTION = "CalibratorInjection";

      internal CalibratorInjectionWP()
      {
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
            // The view is notified only when ShowAirGapIssues is set. Rethrowing is decided
            // separately below.
            if (theMachine.ShowAirGapIssues)
            {
               ViewFacade ViewFacadeInstance = ViewFacade.GetUniqueInstance();
               DoubleAirgapIssueRI AirgapIssueRunInformation = new DoubleAirgapIssueRI(theCalibration.theReagent.theReagentType.Code, CALIBRATOR_INJECTION);
               ViewFacadeInstance.DispatchRunInformation(AirgapIssueRunInformation);
            }
            // When ProcessAirGapIssues is false, execution continues with whatever readings the
            // base collected.
            if (theMachine.ProcessAirGapIssues)
            {
               throw e;
            }
         }

         motorized50ulPerSyringeRevolutionTriggered = false;
         blank1 = 0.0;
         blank2 = 0.0;
         blank3 = 0.0;
         corrBlank1 = 0.0;
         corrBlank2 = 0.0;
         corrBlank3 = 0.0;

         // AddCalibratorInjection sets the out values that are stored below. The false argument in
         // the database call marks this as a calibrator injection rather than a blank.
         theCalibration.AddCalibratorInjection(CompensatedValues, Times, 
                                               out motorized50ulPerSyringeRevolutionTriggered, out blank1, out blank2, out blank3, out corrBlank1, out corrBlank2);

         //Injections from non-production samples are saved in MonthlyReagentCheck and CigPreCalibration
         if (!theCalibration.theCalibrator.theRack.IsProductionRack)
            DBController.GetUniqueInstance().AddCalibrationInjection(theCalibration.IdentifierInDB, false, InjectionTime, WaterLevel, Offset,
                                                                  Values, Times, 
                                                                  motorized50ulPerSyringeRevolutionTriggered, blank1, blank2, blank3, corrBlank1, corrBlank2);
      }

      /// <summary>
      /// True when the rack holds the calibrator or any reagent composite. A null calibration, or
      /// no match, defers to the base check.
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
      /// Matches by reference against the calibrator and each reagent composite before deferring to
      /// the base check.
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
