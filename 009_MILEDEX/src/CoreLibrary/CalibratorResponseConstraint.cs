/*
 * Min and max response bounds, stored and updated per reagent type by CalibratorType.
 */
using MILEDEX.Common;
using MILEDEX.ViewLibrary;

namespace MILEDEX.CoreLibrary {
   /// <summary>
   /// See property
   /// </summary>
   public class CalibratorResponseConstraint {
      public double Min;
      public double Max;
   }
}
