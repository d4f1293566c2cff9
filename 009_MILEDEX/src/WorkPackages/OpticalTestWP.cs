using System.Collections.Generic;
using MILEDEX.Commands;
using MILEDEX.CoreLibrary;
using MILEDEX.DeviceProxies;
using MILEDEX.CannulaStop;
using System.Threading;

namespace MILEDEX.WorkPackages
{
    class OpticalTestWP : InjectionBaseWP
    {
        internal MILEDEX.Commands.WavelengthNames theWaveLength;
        private const uint OPTICAL_TEST_SAMPLE_VOLUME = 150; 
        private const int OPTICAL_TEST_WAIT_TIME_MS = 17000;

        //added constructor to facilitate passing of production test composite
        internal OpticalTestWP(MILEDEX.Commands.WavelengthNames aWaveLength, ProductionTestComposite aComposite)
            : base(false)
        {
            theWaveLength = aWaveLength;
            theSample = aComposite;
        }

        /// <summary>
        /// Request all the resources needed to make a optical test
        /// </summary>
        /// <returns></returns>
        protected override bool DoRequestLock(System.Collections.Generic.List<MILEDEX.DeviceProxies.LockableResource> items)
        {
            // An ejected holder means the composite cannot be reached, so the lock is refused.
            if (theSample.theRack.theRackHolder.IsEjected()) return false;
            items.Add(theSample);
            items.Add(theSample.theRack);
            return base.DoRequestLock(items);
        }

        /// <summary>
        /// main function. Here is where the fun takes place
        /// </summary>
        protected override void DoExecute()
        {
            // Hardware results are ORed together and never checked, so one failing step does not
            // stop the test.
            int error = 0;

            // Set up for 21 readings, the same count taken by Measure below.
            Prepare(theWaveLength, 21);
            
            //need to aspirate some volume for air gap
            error |= (int)theCannula.GotoPosition(theSample);
            // The sample volume is drawn first and then followed by air, which forms the air gap
            // ahead of the cell fill.
            error |= (int)thePipettingPump.Aspirate(OPTICAL_TEST_SAMPLE_VOLUME, PipettingPump.Speed.sLow, 3000); 
            error |= (int)theCannula.GotoAirPosition();

            //need to fill cell manually to eliminate noisy light readings
            if (thePipettingPump.UseRinsePumpForCenterVolume())
                error |= (int)theRinsePump.Aspirate(theMachine.measurementDevice.theCell.CenterVolume-75, true, true);
            else
                error |= (int)thePipettingPump.Aspirate(theMachine.measurementDevice.theCell.CenterVolume-75, PipettingPump.Speed.sNormal, 0);
            // The cell bookkeeping must match the volume just aspirated, CenterVolume minus 75,
            // whichever pump did it.
            theMachine.measurementDevice.theCell.CurrentAirVolume = theMachine.measurementDevice.theCell.CenterVolume - 75;

            // Fixed 17 second settling time before reading, with no abort check during the wait.
            Thread.Sleep(OPTICAL_TEST_WAIT_TIME_MS);

            //do the actual measurement
            theMachine.measurementDevice.theDetector.InitiateMeasurement(1000);
            // 21 readings, each set up with a time slot of 1000.
            error |= (int)theMachine.measurementDevice.theDetector.Measure(21, out Values, out Times);
        }

        protected override bool CheckDependentOnRack(MILEDEX.DeviceProxies.Rack aRack)
        {
            return ((theSample.theRack == aRack) || base.CheckDependentOnRack(aRack));
        }

        protected override bool CheckDependentOnSample(CannulaStop.Sample aSample)
        {
            return (theSample == aSample) || base.CheckDependentOnSample(aSample);
        }
    }
}
