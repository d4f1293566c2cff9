/*
 * Measures the detector's dark offset with the light source set to black. That single reading is
 * stored as the offset for both the VIS and UV wavelengths, in the database and on the detector,
 * and is shown as a count and as a voltage. Locking is refused while the cell has not reached
 * temperature or is dirty. Otherwise the cannula, AD converter, wash valve, rinse pump and
 * pipetting pump are requested. On abort, the cannula is sent to its safe haven.
 */
using System.Collections.Generic;
using MILEDEX.Commands;
using MILEDEX.CoreLibrary;
using MILEDEX.DeviceProxies;
using MILEDEX.Exceptions;
using MILEDEX.RunInformation;

namespace MILEDEX.WorkPackages
{
   class MeasureOffsetWP : WorkPackage
   {
      protected MachineController theMachineController = MachineController.GetUniqueInstance();
      protected Machine theMachine = Machine.GetUniqueInstance();
      protected WashVirtualDevice theWashVirtualDevice = WashVirtualDevice.GetUniqueInstance();
      protected ADConverter theADConverter = Machine.GetUniqueInstance().theADConverter;

      protected ViewFacade theViewFacade = ViewFacade.GetUniqueInstance();

      /// <summary>
      /// Takes one detector sample and returns its first value. The elapsed times are discarded.
      /// </summary>
      private uint MeasureOne()
      {
         uint[] measuredValues, measuredElapsedTimes;

         theMachine.measurementDevice.theDetector.Measure(1, out measuredValues, out measuredElapsedTimes);

         return (measuredValues[0]);
      }

      protected override void DoExecute()
      {
         theViewFacade.DispatchRunInformation(new SimpleFeedbackRI("Measuring offset"));

         theMachine.measurementDevice.theLightSource.ActiveWavelength = WavelengthNames.WavelengthBlack;
         // The reading is taken only after the LED reports ready for the black setting.
         theMachine.measurementDevice.theLightSource.WaitUntilLedReady();

         uint measuredOffset = MeasureOne();

         // The same count is written for both wavelengths, in the database and on the detector.
         DBController.GetUniqueInstance().UpdateOffset(WavelengthNames.WavelengthVIS, (int)measuredOffset);
         DBController.GetUniqueInstance().UpdateOffset(WavelengthNames.WavelengthUV, (int)measuredOffset);
         theMachine.measurementDevice.theDetector.OffsetUV = measuredOffset;
         theMachine.measurementDevice.theDetector.OffsetVIS = measuredOffset;

         FindOffsetRI ri = new FindOffsetRI();
         ri.Offset_count = measuredOffset;
         // The hardware adapter converts the raw count to a voltage for display.
         ri.Offset_voltage = theMachineController.HardwareAdapter.DoubleFromDetector(measuredOffset);
         ViewFacade.GetUniqueInstance().DispatchRunInformation(ri);

      }

      protected override void DoGotoSafeHaven(bool aborted, string error)
      {
         theMachine.theCannula.GoToSafeHaven(aborted, error);
      }

      protected override bool DoRequestLock(List<LockableResource> items)
      {
         // Returns false before adding any item, so nothing is requested until the cell is at
         // temperature and clean.
         if (!theMachine.measurementDevice.theCell.TemperatureReached())
            return false;

         if (theMachine.measurementDevice.theCell.IsDirty)
         {
            return false;
         }

         items.Add(Cannula.GetUniqueInstance());
         items.Add(theMachine.theADConverter);
         items.Add(theMachine.theWashValve);
         items.Add(theMachine.theRinsePump);
         items.Add(theMachine.thePipettingPump);

         return (base.DoRequestLock(items));
      }

   }
}
