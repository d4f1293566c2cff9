/*
 * Writes new stepper-motor positions into the database and into the in-memory known XYZ points,
 * then parks the cannula at its normal position. The positions come as two parallel arrays of
 * position kinds and values. DoExecute walks the arrays by index and maps each kind to a fixed
 * list of named positions. UpdateAllKnownPoints sets either the rea or the hatch value of one
 * named position, both in memory and in the database, and after any rea change it recomputes the
 * hatch trigger position. Each processed entry is dispatched to the view as run information.
 * DoRequestLock adds the cannula and every rack holder to the resources to lock.
 */
using System.Collections.Generic;
using System.Data;
using MILEDEX.Common;
using MILEDEX.CoreLibrary;
using MILEDEX.DeviceProxies;
using MILEDEX.RunInformation;
using MILEDEX.ViewLibrary;
using MILEDEX.ViewLibrary.Enumerations;

namespace MILEDEX.WorkPackages
{
   /// <summary>
   /// Applies new motor position values, usually from the production test, and propagates each one
   /// to every named position that shares it.
   /// </summary>
   class ApplyStepperMotorPositionWP : WorkPackage
   {
      /// <summary>
      /// Chooses which of a position's two values UpdateAllKnownPoints changes: the rea value or
      /// the hatch value.
      /// </summary>
      private enum MotorPosToUpdate_enum { rea, hatch };

      /// <summary>
      /// Parallel to theNewValues: entry i of this array is paired with theNewValues[i].
      /// </summary>
      private StepperMotorPosition[] theMotorPositions;
      /// <summary>
      /// DoExecute indexes this array over the length of theMotorPositions, so it must be at least
      /// that long.
      /// </summary>
      private int[] theNewValues;
      private Machine theMachine = Machine.GetUniqueInstance();
      private DBController theDBController = DBController.GetUniqueInstance();

      /// <summary>
      /// Both arrays are kept as passed in; nothing is validated until DoExecute runs.
      /// </summary>
      public ApplyStepperMotorPositionWP(StepperMotorPosition[] motorPositions, int[] newValues)
      {
         theMotorPositions = motorPositions;
         theNewValues = newValues;

         Priority = PRIORITY_BASE_ProductionTest;
      }

      /// <summary>
      /// Adds the cannula and all rack holders to the lock list before the base class adds its own
      /// resources and decides the result.
      /// </summary>
      protected override bool DoRequestLock(List<LockableResource> items)
      {
         items.Add(theMachine.theCannula);
         items.AddRange(theMachine.theRackHolders.ToArray());

         return (base.DoRequestLock(items));
      }

      // aNewValue could in principal be read from database, but this is a safer way to get it.
      private void UpdateAllKnownPoints(string posName, MotorPosToUpdate_enum motorPosToUpdate, int theNewValue)
      {
         // A name that the database does not know returns null here. In that case nothing is
         // changed, neither in memory nor in the database, and the hatch trigger is not
         // recomputed.
         XYZPositionInfo theXYZPos = theDBController.GetXYZPosition(posName);
         if (theXYZPos == null)
            return;

         // Every known point whose DatabaseIdentity matches the position's ID gets the value, so
         // several in-memory points can share one database row.
         foreach (CannulaStop.XYZPosition knownXYZ in CannulaStop.XYZPosition.AllKnownPoints_CAUTION_USE_ONLY_IN_SERVICE_MODE)
         {
            if (knownXYZ.DatabaseIdentity == theXYZPos.PositionID)
            {
               switch (motorPosToUpdate)
               {
                  case MotorPosToUpdate_enum.rea:
                     knownXYZ.SetReaPosition_CAUTION_USE_ONLY_IN_SERVICE_MODE((uint)theNewValue);
                     break;
                  case MotorPosToUpdate_enum.hatch:
                     knownXYZ.SetHatchPosition_CAUTION_USE_ONLY_IN_SERVICE_MODE((uint)theNewValue);
                     break;
               }
            }
         }

         // The database row is updated by name after the in-memory points, so both hold the same
         // value.
         switch (motorPosToUpdate)
         {
            case MotorPosToUpdate_enum.rea:
               theDBController.UpdateXYZPosition_Rea(posName, theNewValue);
               break;

            case MotorPosToUpdate_enum.hatch:
               theDBController.UpdateXYZPosition_Hatch(posName, theNewValue);
               break;
         }

         // This step must come after the database update above, because it reads rea positions
         // back from the database. A new VialLoad or ReagentAnalysis value therefore already feeds
         // into the trigger.
         if (motorPosToUpdate == MotorPosToUpdate_enum.rea)
         {
            // If the hardware matches neither case below, ht stays 0 and 0 is what gets stored.
            int ht = 0;

            switch (theMachine.Hardware)
            {
               case RENNODEXHardwareVersion.hwvOldRENNODEX:
                  XYZPositionInfo rl = theDBController.GetXYZPosition("ReagentLoad");      // init pos during test
                  XYZPositionInfo aa = theDBController.GetXYZPosition("Normal");
                  // Midpoint with integer division, for example (1001 + 2000) / 2 = 1500.
                  ht = ((int)rl.ReaPosition + (int)aa.ReaPosition) / 2;
                  break;

               case RENNODEXHardwareVersion.hwvNewRENNODEX:
               case RENNODEXHardwareVersion.hwvFORSCUS:
                  XYZPositionInfo vl = theDBController.GetXYZPosition("VialLoad");      // init pos during test
                  XYZPositionInfo ra = theDBController.GetXYZPosition("ReagentAnalysis");
                  // Same midpoint rule, applied to the vial load and reagent analysis rea
                  // positions.
                  ht = ((int)vl.ReaPosition + (int)ra.ReaPosition) / 2;
                  break;
            }
            // Stores the trigger against this machine's serial number.
            theDBController.UpdateMachine(theMachine.SerialNo, "HatchTriggerPos", SqlDbType.Int, ht);

            // The static trigger is updated as well, so the running code uses the same value as
            // the database without reloading.
            CannulaStop.XYZPosition.REAGENT_HATCH_TRIGGER_POSITION = (uint)ht;
         }
      }

      protected override void DoExecute()
      {
         // One pass per requested position. The run information for an entry is dispatched even
         // when its switch case updates nothing.
         for (int i = 0; i < theMotorPositions.Length; i++)
         {
            StepperMotorPosition motorPos = theMotorPositions[i];
            int theNewValue = theNewValues[i];

            switch (motorPos)
            {
               // One reagent analysis value is applied to every reagent and calibrator position
               // and to each of their Pierce variants. Every rea call recomputes the hatch
               // trigger, and each of those calls produces the same result.
               case StepperMotorPosition.ReagentAnalysis:
                  UpdateAllKnownPoints("ReagentAnalysis", MotorPosToUpdate_enum.rea, theNewValue);

                  UpdateAllKnownPoints("Reagent 1", MotorPosToUpdate_enum.rea, theNewValue);
                  UpdateAllKnownPoints("Reagent 2", MotorPosToUpdate_enum.rea, theNewValue);
                  UpdateAllKnownPoints("Reagent 3", MotorPosToUpdate_enum.rea, theNewValue);
                  UpdateAllKnownPoints("Reagent 4", MotorPosToUpdate_enum.rea, theNewValue);
                  UpdateAllKnownPoints("Reagent 5", MotorPosToUpdate_enum.rea, theNewValue);
                  UpdateAllKnownPoints("Calibrator 1", MotorPosToUpdate_enum.rea, theNewValue);

                  UpdateAllKnownPoints("Reagent 1Pierce", MotorPosToUpdate_enum.rea, theNewValue);
                  UpdateAllKnownPoints("Reagent 2Pierce", MotorPosToUpdate_enum.rea, theNewValue);
                  UpdateAllKnownPoints("Reagent 3Pierce", MotorPosToUpdate_enum.rea, theNewValue);
                  UpdateAllKnownPoints("Reagent 4Pierce", MotorPosToUpdate_enum.rea, theNewValue);
                  UpdateAllKnownPoints("Reagent 5Pierce", MotorPosToUpdate_enum.rea, theNewValue);
                  UpdateAllKnownPoints("Calibrator 1Pierce", MotorPosToUpdate_enum.rea, theNewValue);

                  // The extra bottle positions are updated on all hardware except the old version.
                  if (theMachine.Hardware != RENNODEXHardwareVersion.hwvOldRENNODEX)
                  {
                     UpdateAllKnownPoints("ExtraBottlePosition1", MotorPosToUpdate_enum.rea, theNewValue);
                     UpdateAllKnownPoints("ExtraBottlePosition2", MotorPosToUpdate_enum.rea, theNewValue);

                     UpdateAllKnownPoints("ExtraBottlePosition1Pierce", MotorPosToUpdate_enum.rea, theNewValue);
                     UpdateAllKnownPoints("ExtraBottlePosition2Pierce", MotorPosToUpdate_enum.rea, theNewValue);
                  }
                  break;
               case StepperMotorPosition.ReagentLoad:
                  UpdateAllKnownPoints("ReagentLoad", MotorPosToUpdate_enum.rea, theNewValue);
                  break;
               case StepperMotorPosition.ReagentMix:
                  UpdateAllKnownPoints("ReagentMix", MotorPosToUpdate_enum.rea, theNewValue);
                  break;
               // On FORSCUS hardware, this value also moves Normal, the sixteen FORSCUS vial
               // positions and the XZ offset adjustment position, instead of the three vials and
               // the control.
               case StepperMotorPosition.VialAnalysis:
                  if (theMachine.Hardware != RENNODEXHardwareVersion.hwvFORSCUS)
                  {
                     UpdateAllKnownPoints("VialAnalysis", MotorPosToUpdate_enum.rea, theNewValue);

                     UpdateAllKnownPoints("Vial 1", MotorPosToUpdate_enum.rea, theNewValue);
                     UpdateAllKnownPoints("Vial 2", MotorPosToUpdate_enum.rea, theNewValue);
                     UpdateAllKnownPoints("Vial 3", MotorPosToUpdate_enum.rea, theNewValue);
                     UpdateAllKnownPoints("Control 1", MotorPosToUpdate_enum.rea, theNewValue);
                  }
                  else
                  {
                     UpdateAllKnownPoints("Normal", MotorPosToUpdate_enum.rea, theNewValue);
                     UpdateAllKnownPoints("VialAnalysis", MotorPosToUpdate_enum.rea, theNewValue);

                     UpdateAllKnownPoints("Vial 1 FORSCUS", MotorPosToUpdate_enum.rea, theNewValue);
                     UpdateAllKnownPoints("Vial 2 FORSCUS", MotorPosToUpdate_enum.rea, theNewValue);
                     UpdateAllKnownPoints("Vial 3 FORSCUS", MotorPosToUpdate_enum.rea, theNewValue);
                     UpdateAllKnownPoints("Vial 4 FORSCUS", MotorPosToUpdate_enum.rea, theNewValue);
                     UpdateAllKnownPoints("Vial 5 FORSCUS", MotorPosToUpdate_enum.rea, theNewValue);
                     UpdateAllKnownPoints("Vial 6 FORSCUS", MotorPosToUpdate_enum.rea, theNewValue);
                     UpdateAllKnownPoints("Vial 7 FORSCUS", MotorPosToUpdate_enum.rea, theNewValue);
                     UpdateAllKnownPoints("Vial 8 FORSCUS", MotorPosToUpdate_enum.rea, theNewValue);
                     UpdateAllKnownPoints("Vial 9 FORSCUS", MotorPosToUpdate_enum.rea, theNewValue);
                     UpdateAllKnownPoints("Vial 10 FORSCUS", MotorPosToUpdate_enum.rea, theNewValue);
                     UpdateAllKnownPoints("Vial 11 FORSCUS", MotorPosToUpdate_enum.rea, theNewValue);
                     UpdateAllKnownPoints("Vial 12 FORSCUS", MotorPosToUpdate_enum.rea, theNewValue);
                     UpdateAllKnownPoints("Vial 13 FORSCUS", MotorPosToUpdate_enum.rea, theNewValue);
                     UpdateAllKnownPoints("Vial 14 FORSCUS", MotorPosToUpdate_enum.rea, theNewValue);
                     UpdateAllKnownPoints("Vial 15 FORSCUS", MotorPosToUpdate_enum.rea, theNewValue);
                     UpdateAllKnownPoints("Vial 16 FORSCUS", MotorPosToUpdate_enum.rea, theNewValue);

                     UpdateAllKnownPoints("XZOffsetAdjustmentPosition", MotorPosToUpdate_enum.rea, theNewValue);
                  }
                  break;
               case StepperMotorPosition.VialLoad:
                  UpdateAllKnownPoints("VialLoad", MotorPosToUpdate_enum.rea, theNewValue);
                  break;
               case StepperMotorPosition.VialLock:
                  UpdateAllKnownPoints("VialLock", MotorPosToUpdate_enum.rea, theNewValue);
                  break;

               // The hatch value is applied to the full list on any hardware. Names that the
               // database does not hold are skipped by the null check in UpdateAllKnownPoints.
               case StepperMotorPosition.ReagentAnalysisHatch:
                  UpdateAllKnownPoints("Normal", MotorPosToUpdate_enum.hatch, theNewValue);
                  UpdateAllKnownPoints("ReagentMix", MotorPosToUpdate_enum.hatch, theNewValue);
                  UpdateAllKnownPoints("ReagentAnalysis", MotorPosToUpdate_enum.hatch, theNewValue);
                  UpdateAllKnownPoints("VialAnalysis", MotorPosToUpdate_enum.hatch, theNewValue);

                  UpdateAllKnownPoints("Reagent 1", MotorPosToUpdate_enum.hatch, theNewValue);
                  UpdateAllKnownPoints("Reagent 1Pierce", MotorPosToUpdate_enum.hatch, theNewValue);
                  UpdateAllKnownPoints("Reagent 2", MotorPosToUpdate_enum.hatch, theNewValue);
                  UpdateAllKnownPoints("Reagent 2Pierce", MotorPosToUpdate_enum.hatch, theNewValue);
                  UpdateAllKnownPoints("Reagent 3", MotorPosToUpdate_enum.hatch, theNewValue);
                  UpdateAllKnownPoints("Reagent 3Pierce", MotorPosToUpdate_enum.hatch, theNewValue);
                  UpdateAllKnownPoints("Reagent 4", MotorPosToUpdate_enum.hatch, theNewValue);
                  UpdateAllKnownPoints("Reagent 4Pierce", MotorPosToUpdate_enum.hatch, theNewValue);
                  UpdateAllKnownPoints("Reagent 5", MotorPosToUpdate_enum.hatch, theNewValue);
                  UpdateAllKnownPoints("Reagent 5Pierce", MotorPosToUpdate_enum.hatch, theNewValue);
                  UpdateAllKnownPoints("Calibrator 1", MotorPosToUpdate_enum.hatch, theNewValue);
                  UpdateAllKnownPoints("Calibrator 1Pierce", MotorPosToUpdate_enum.hatch, theNewValue);

                  UpdateAllKnownPoints("ExtraBottlePosition1", MotorPosToUpdate_enum.hatch, theNewValue);
                  UpdateAllKnownPoints("ExtraBottlePosition1Pierce", MotorPosToUpdate_enum.hatch, theNewValue);
                  UpdateAllKnownPoints("ExtraBottlePosition2", MotorPosToUpdate_enum.hatch, theNewValue);
                  UpdateAllKnownPoints("ExtraBottlePosition2Pierce", MotorPosToUpdate_enum.hatch, theNewValue);

                  UpdateAllKnownPoints("Vial 1 FORSCUS", MotorPosToUpdate_enum.hatch, theNewValue);

                  UpdateAllKnownPoints("Vial 2 FORSCUS", MotorPosToUpdate_enum.hatch, theNewValue);
                  UpdateAllKnownPoints("Vial 3 FORSCUS", MotorPosToUpdate_enum.hatch, theNewValue);
                  UpdateAllKnownPoints("Vial 4 FORSCUS", MotorPosToUpdate_enum.hatch, theNewValue);
                  UpdateAllKnownPoints("Vial 5 FORSCUS", MotorPosToUpdate_enum.hatch, theNewValue);
                  UpdateAllKnownPoints("Vial 6 FORSCUS", MotorPosToUpdate_enum.hatch, theNewValue);
                  UpdateAllKnownPoints("Vial 7 FORSCUS", MotorPosToUpdate_enum.hatch, theNewValue);
                  UpdateAllKnownPoints("Vial 8 FORSCUS", MotorPosToUpdate_enum.hatch, theNewValue);
                  UpdateAllKnownPoints("Vial 9 FORSCUS", MotorPosToUpdate_enum.hatch, theNewValue);
                  UpdateAllKnownPoints("Vial 10 FORSCUS", MotorPosToUpdate_enum.hatch, theNewValue);
                  UpdateAllKnownPoints("Vial 11 FORSCUS", MotorPosToUpdate_enum.hatch, theNewValue);
                  UpdateAllKnownPoints("Vial 12 FORSCUS", MotorPosToUpdate_enum.hatch, theNewValue);
                  UpdateAllKnownPoints("Vial 13 FORSCUS", MotorPosToUpdate_enum.hatch, theNewValue);
                  UpdateAllKnownPoints("Vial 14 FORSCUS", MotorPosToUpdate_enum.hatch, theNewValue);
                  UpdateAllKnownPoints("Vial 15 FORSCUS", MotorPosToUpdate_enum.hatch, theNewValue);
                  UpdateAllKnownPoints("Vial 16 FORSCUS", MotorPosToUpdate_enum.hatch, theNewValue);
                  break;
               // The reagent load hatch value is shared with the cannula change position.
               case StepperMotorPosition.ReagentLoadHatch:
                  UpdateAllKnownPoints("ReagentLoad", MotorPosToUpdate_enum.hatch, theNewValue);
                  UpdateAllKnownPoints("CannulaChange", MotorPosToUpdate_enum.hatch, theNewValue);
                  break;

               case StepperMotorPosition.VialLoadHatch:
                  UpdateAllKnownPoints("VialLoad", MotorPosToUpdate_enum.hatch, theNewValue);
                  break;
            }

            // Tells the view which position changed and to what value, once per array entry.
            StepperMotorPositionChangedRI ri = new StepperMotorPositionChangedRI(motorPos, theNewValue);
            ViewFacade.GetUniqueInstance().DispatchRunInformation(ri);
         }
         // return cannula to washbin position and remove xz variables set in XZ Positioning page of factory test procedure
         theMachine.theCannula.Reset();
         // The argument false is passed as is; its meaning belongs to the cannula class.
         theMachine.theCannula.GotoWashbinPosition(false);
         // Clears the ejected flag on every rack holder before the cannula goes to its normal
         // position.
         foreach (RackHolder rh in theMachine.theRackHolders)
            rh.SetIsEjected(false);

         theMachine.theCannula.GotoNormalPosition();
      }
   }
}
