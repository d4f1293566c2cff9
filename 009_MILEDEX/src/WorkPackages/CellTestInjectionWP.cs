using System.Text;
using MILEDEX.Commands;
using MILEDEX.CoreLibrary;
using MILEDEX.CannulaStop;
using MILEDEX.Exceptions;
using MILEDEX.DeviceProxies;

namespace MILEDEX.WorkPackages
{
   /// <summary>
   /// Supports sending reagent from reagent piercing sample to cell test.
   /// Works within the ordinary hw methods.
   /// </summary>
   class CellTestInjectionWP : InjectionBaseWP
   {
      /// <summary>
      /// The volume is the same for aspiration and FinishUp, so change both together if it changes.
      /// </summary>
      private const int CELL_TEST_INJECTION_VOLUME = 90;	//This is the amount of reagent that is injected into the cell for cell test.

      private uint theDelay = 96;


      public CellTestInjectionWP(uint aDelay)
         : base(true)
      {
         // A fixed priority is used, not one based on PRIORITY_BASE.
         Priority = 7394;
         theDelay = aDelay;

      }

      protected override void DoExecute()
      {
         Prepare(WavelengthNames.WavelengthUV, 1);

         // collect water in cannula and go to reagent sample
         theCannula.GotoPosition(theSample);

         // aspirate sample 
         thePipettingPump.Aspirate(CELL_TEST_INJECTION_VOLUME, PipettingPump.Speed.sLow, 3000);

         // perform the measurements
         StartMeasurementThread(125, 24, theDelay);

         // flush the cannula
         string airgapIssue = FinishUp(CELL_TEST_INJECTION_VOLUME);

         // log the result
         MILEDEX.Common.LogMaster.AddToLog(MILEDEX.Common.LogMaster.Filter_ProductionTest, string.Format("WaterValue\t{0}\n", WaterLevel));

         StringBuilder logData = new StringBuilder();
         logData.Append("Compensated Values\r\n");
         logData.Append("Time (ms)\tA/D Counts\r\n");

         // Logged times are relative to the first sample; Times must not be empty.
         uint injectStartTime = Times[0];

         for (int index = 0; index < CompensatedValues.Length; index++)
         {
            logData.Append(string.Format("{0}\t{1}\r\n", (Times[index] - injectStartTime), CompensatedValues[index]));
         }
         MILEDEX.Common.LogMaster.AddToLog(MILEDEX.Common.LogMaster.Filter_ProductionTest, logData.ToString());

         // The log is written before the air gap error is thrown, so the data is kept even when
         // the injection fails.
         if (airgapIssue != "")
         {
            // propagate error
            throw new AirGapIssueException(airgapIssue);
         }
      }

   }
}
