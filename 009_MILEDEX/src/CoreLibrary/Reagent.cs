/*
 * Models one reagent package: its lot, timestamps, type, the composites it sits in and a sorted
 * list of calibrations. The expiry date comes from the first composite's rack, or from seal
 * breakage plus the type's life. The calibration methods lock theCalibrations so that adding,
 * renumbering and searching do not interleave, and ResetHistory also writes the new order numbers
 * to the database.
 */
using System;
using System.Collections.Generic;
using MILEDEX.CannulaStop;
using MILEDEX.DeviceProxies;

namespace MILEDEX.CoreLibrary
{
    /// <summary>
    /// Represents a specific package of a specific reagent type. 
    /// </summary>
    public class Reagent
    {
        public string LotNumber = "";
        public DateTime InsertionTime;
        public DateTime SealBreakageTime;
        public DateTime ObtainedExpireDate
        {
            get
            {
                // Returns DateTime.MinValue when there is no composite, type or rack. A ReagentSet
                // rack computes the date itself from the life; otherwise expiry is
                // SealBreakageTime plus the life, so a seal broken at 08:00 with a 24 h life
                // expires at 08:00 the next day.
                if (theReagentComposite.Count <= 0)
                    return DateTime.MinValue;
                if (theReagentType == null)
                    return DateTime.MinValue;
                ReagentComposite rc = theReagentComposite[0];
                if (rc.theRack == null)
                    return DateTime.MinValue;
                else if (rc.theRack is ReagentSet)
                    return rc.theRack.ObtainedExpireDate(theReagentType.GetLife());
                else
                    return SealBreakageTime.Add(theReagentType.GetLife());
            }
        }
        public ReagentType theReagentType;
        public List<Calibration> theCalibrations = new List<Calibration>();
        public byte CalibrationPriority = 51;

        internal List<ReagentComposite> theReagentComposite = new List<ReagentComposite>();

        public void AddCalibration(Calibration aCal)
        {
            lock (theCalibrations)
            {
                theCalibrations.Add(aCal);
                // Sorting after each insert keeps the list ordered by Calibration's comparison.
                // ResetHistory and GetLatestCompleteCalibration rely on this when they treat the
                // last element as the latest.
                theCalibrations.Sort();
            }
        }

        /// <summary>
        /// Shifts the order of all calibrations below zero, the latest calibration getting order number -1
        /// </summary>
        public void ResetHistory()
        {
            lock (theCalibrations)
            {
                if (theCalibrations.Count == 0) return;
                int lastOrder = theCalibrations[theCalibrations.Count-1].calibrationOrder;
                for (int i = 0; i < theCalibrations.Count; i++)
                {
                    // Subtracting lastOrder+1 from every entry puts the last one at -1 and all
                    // others below it, so orders 0,1,2 become -3,-2,-1; each new value is saved to
                    // the database at once.
                    theCalibrations[i].calibrationOrder -= lastOrder + 1;
                    DBController.GetUniqueInstance().UpdateCalibration(theCalibrations[i].IdentifierInDB, theCalibrations[i].calibrationOrder);
                }
            }
        }

        public Calibration GetLatestCompleteCalibration()
        {
            lock (theCalibrations)
            {
                // Scans from the newest end and returns the first calibration for the type's
                // current linearity interval that needs no further blank or calibration injection
                // and has a non-negative order. Calibrations shifted by ResetHistory are therefore
                // never chosen, and the method returns null if none qualifies.
                for (int i = theCalibrations.Count - 1; i >= 0; i--)
                {
                    Calibration cal = theCalibrations[i];
                    if (cal.theLinearityInterval.Equals(theReagentType.theLinearityInterval) && 
                        !cal.NeedAnotherBlankInjection() && 
                        !cal.NeedAnotherCalibrationInjection() && 
                        cal.calibrationOrder >= 0)
                        return cal;
                }
                return null;
            }
        }
    }
}
