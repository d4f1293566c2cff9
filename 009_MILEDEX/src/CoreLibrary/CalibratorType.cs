using System;
using MILEDEX.Common;
using MILEDEX.ViewLibrary;
using System.Collections.Generic;

namespace MILEDEX.CoreLibrary {
   /// <summary>
   /// 
   /// Exchanging dynamic information about calibrators
   /// 
   /// The updated values can be read and inserted into the DB using the "CannulaStopDeveloperTool"-program, that can then be used from within MDImonitor or as a stand-alone program.
   /// 
   /// This class defines the definition of a calibrator - where a representant "Calibrator" is instantiated during the make-analyte cycle according to availability in the list "availableCalibrators". If several calibrators are available (from a given species) then the "oldest" calibrator is
   /// choosen.
   /// </summary>
   public class CalibratorType : MILEDEXChemistrySolution {
      /// <summary>
      /// Linear search over the shared static list by exact, case-sensitive code. Returns null when
      /// nothing matches, and the first entry when codes are duplicated.
      /// </summary>
      public static CalibratorType GetCalibratorTypeFromCode(string calibratorTypeCode) {
         foreach (CalibratorType calibratorType in availableCalibratorTypes) {
            if (calibratorType.Code.Equals(calibratorTypeCode)) {
               return calibratorType;
            }
         }
         return null;
      }

      /// <summary>List of available calibrators - if a calibrator of an appropriate type can be instantiated then the calibration procedure is available</summary>
      public static List<CalibratorType> availableCalibratorTypes = new List<CalibratorType>();

      /// <summary>
      /// Adding the same reagent type and interval twice gives two entries. The lookups only ever
      /// see the first one.
      /// </summary>
      internal void AddCalibratorResponseConstraintForReagentType(ReagentType aReagentType, LinearityInterval aLinearityInterval, CalibratorResponseConstraint aCalibratorResponseConstraint) {
         AssociatedClassHolder holder = new AssociatedClassHolder();
         holder.theCalibratorResponseConstraint = aCalibratorResponseConstraint;
         holder.theReagentType = aReagentType;
         holder.theLinearityInterval = aLinearityInterval;
         this.theReagentTypes.Add(holder);
      }

      /// <returns>true if the update was performed, else false</returns>
      internal bool UpdateCalibratorResponseConstraintForReagentType(ReagentType aReagentType, LinearityInterval aLinearityInterval, double aMin, double aMax) {
         foreach (AssociatedClassHolder holder in this.theReagentTypes) {
            // Reagent types are matched by reference and intervals by Equals. The constraint
            // object is changed in place, so anyone holding it sees the new Min and Max.
            if (holder.theReagentType == aReagentType && holder.theLinearityInterval.Equals(aLinearityInterval)) {
               holder.theCalibratorResponseConstraint.Max = aMax;
               holder.theCalibratorResponseConstraint.Min = aMin;
               return true;
            }
         }
         return false;
      }

      /// <summary>
      /// Returns the shared constraint instance, or null when there is no match.
      /// </summary>
      public CalibratorResponseConstraint GetCalibratorResponseConstraintFromReagentType(ReagentType aReagentType, LinearityInterval aLinearityInterval) {
         foreach (AssociatedClassHolder holder in theReagentTypes) {
            // theLinearityInterval.Equals is called on the stored value, so a stored null interval
            // throws here.
            if (holder.theReagentType == aReagentType && holder.theLinearityInterval.Equals(aLinearityInterval)) {
               return holder.theCalibratorResponseConstraint;
            }
         }
         return null;
      }
      private List<AssociatedClassHolder> theReagentTypes = new List<AssociatedClassHolder>(); // pretty crude - but works...

      private class AssociatedClassHolder {
         public ReagentType theReagentType;
         public LinearityInterval theLinearityInterval;
         public CalibratorResponseConstraint theCalibratorResponseConstraint;
      }
      public TimeSpan Life;
      /// <summary>
      /// If true, then the System-Software will automatically prepare the sources from backup-data in the background
      /// </summary>
      public bool IsAutoControl;
      public int NoOfCalibrationInjections;
      internal List<AnalyteConcentration> AnalyteConcentrations = new List<AnalyteConcentration>();
   }
}
