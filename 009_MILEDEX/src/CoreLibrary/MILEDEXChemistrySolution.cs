using MILEDEX.Common;
using MILEDEX.ViewLibrary;

namespace MILEDEX.CoreLibrary {
   /// <summary>
   /// 
   /// Client-Server solution-controll for all(most all) solutions in MD Monitor, at the expence of a little(little) bit dependency.
   /// 
   /// Two different solutions is supported:
   /// (a) Cortisol kan f.x. be divided into "live-reagent/F-reagent/O-reagent"
   /// (b) Lactate can be divided into "sensor solution, electrolyte solution and probe calibrator and probe control"
   /// 
   /// Calibrators is defined (further down) by type - each analyte has one our more types of calibrators - the instance is not this definition,
   /// but in fact the actual solution that may be phisical instantiated as an input to the cannulastop system.
   /// 
   /// Controls are of instances that is instantiated by the shunt-mechanism during the make-analyte cycle - the pr defined data is further more
   /// defined in the analyte-component.
   /// </summary>
   public abstract class MILEDEXChemistrySolution {
      /// <summary>
      /// Common base for chemistry solutions. Every field is public and none is validated.
      /// </summary>
      public uint Capacity;
      /// <summary>
      /// For (a) above - the string is "MDImonitor" based - and will probably be replaced with an external database to say otherwise. For part (b) the string was read from a barcode - and
      /// need not beeing "MDImonitor" based...
      /// </summary>
      public string Code;
      public int StepsAfterSensor;
   }
}
