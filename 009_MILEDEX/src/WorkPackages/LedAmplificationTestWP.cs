/*
 * Measures the detector's response for one LED wavelength and reports it to the view.
 * DoRequestLock refuses to run while the measurement cell is dirty. DoExecute sets the light
 * source's active wavelength, takes a single detector reading through MeasureOne, and dispatches
 * that count with its converted voltage as a LedLevelRI.
 */
using MILEDEX.CoreLibrary;

namespace MILEDEX.WorkPackages
{
    class LedAmplificationTestWP : WorkPackage
    {
        private const uint SAMPLE_TIMESLOT = 100;
        static DeviceProxies.Machine theMachine = DeviceProxies.Machine.GetUniqueInstance();

        // Only one measurement is done.

        internal Commands.WavelengthNames Wavelength;

        /// <summary>
        /// Request all the resources needed to make the test
        /// </summary>
        /// <returns></returns>
        protected override bool DoRequestLock(System.Collections.Generic.List<DeviceProxies.LockableResource> items)
        {
            // Returning false before anything is added to items means no resources are requested
            // while the cell is flagged dirty.
            if (theMachine.measurementDevice.theCell.IsDirty)
                return false;

            items.Add(theMachine.theCannula);
            items.Add(theMachine.theADConverter);
            items.Add(theMachine.theWashValve);
            items.Add(theMachine.thePipettingPump);
            return base.DoRequestLock(items);
        }

        /// <summary>
        /// Starts one acquisition with SAMPLE_TIMESLOT, reads back a single sample and returns its
        /// value; the times array is discarded.
        /// </summary>
        private uint MeasureOne()
        {
            theMachine.measurementDevice.theDetector.InitiateMeasurement(SAMPLE_TIMESLOT);
            uint[] values, times;
            theMachine.measurementDevice.theDetector.Measure(1, out values, out times);
            return values[0];
        }

        /// <summary>
        /// main function. Here is where the fun takes place.
        /// </summary>
        protected override void DoExecute()
        {
            theMachine.measurementDevice.theLightSource.ActiveWavelength = Wavelength;

            uint count = MeasureOne();
            RunInformation.LedLevelRI ri = new MILEDEX.RunInformation.LedLevelRI();
            ri.Count = count;
            // The raw count is kept alongside the voltage that the hardware adapter derives from
            // it.
            ri.Voltage = theMachine.theMachineController.HardwareAdapter.DoubleFromDetector(count);
            ViewFacade.GetUniqueInstance().DispatchRunInformation(ri);
        }
    }
}
