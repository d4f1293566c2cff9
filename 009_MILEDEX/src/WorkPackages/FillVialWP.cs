/*
 * Fills a microvial. It reports the vial number to the view and aspirates AspirateVolume from
 * theSample. It then goes to the vial, lifts to air and goes back to the vial. It dispenses in up
 * to NO_OF_SMALL_DISPENSES single-unit, very slow steps with pauses between them, then dispenses
 * the rest at low speed. It ends by shifting the cannula sensor offset and drawing one unit back.
 * Locking fails if either rack holder is ejected; otherwise the vial and its rack are added.
 */
using System.Collections.Generic;
using System.Threading;
using MILEDEX.CoreLibrary;
using MILEDEX.RunInformation;
using MILEDEX.Commands;
using MILEDEX.DeviceProxies;
using MILEDEX.CannulaStop;

namespace MILEDEX.WorkPackages
{
    /// <summary>
    /// WP that fills a vial with reagent and sample.
    /// </summary>
    internal class FillVialWP : InjectionBaseWP
    {
        internal Sample theVialToFill = null;
        internal uint AspirateVolume;
        internal uint DispenseVolume;

        private const uint INITIAL_DISPENSE_VOLUME = 1u;
        private const uint FINAL_ASPIRATE_VOLUME = 1u;
        private const int NO_OF_SMALL_DISPENSES = 30;

        internal FillVialWP()
            : base(false)
        {
        }

        protected override void DoExecute()
        {
            FillVialRI fillVialRI = new FillVialRI();
            // The vial's location must be an AbstractMicrovialLocation. Otherwise the as-cast
            // gives null and reading VialNumber throws.
            fillVialRI.VialReferenceNo = (theVialToFill.SampleLocation as AbstractMicrovialLocation).VialNumber;
            ViewFacade.GetUniqueInstance().DispatchRunInformation(fillVialRI);

            Prepare(theMachine.measurementDevice.theLightSource.ActiveWavelength, 0u);

            // The results of the moves and pump calls are combined into error with bitwise OR.
            int error = (int)theCannula.GotoPosition(theSample);
            error |= (int)thePipettingPump.Aspirate(AspirateVolume, PipettingPump.Speed.sLow, 3000);

            error |= (int)theCannula.GotoPosition(theVialToFill);

            int StepsAfterSensor = (int)(theVialToFill.GetPosition() as SensorPosition).StepsAfterSensor / 4;
            theCannula.GotoAirPosition();

            error |= (int)theCannula.GotoPosition(theVialToFill);

            uint DispensedVolumeDuringSlowDispenses = 0;

            for (int i = 0; i < NO_OF_SMALL_DISPENSES; i++)
            {
                // A step dispenses one unit only while more than one unit is left. For example,
                // DispenseVolume 10 gives 9 slow steps and leaves 1, while 40 stops after 30 steps
                // and leaves 10.
                if (DispenseVolume - DispensedVolumeDuringSlowDispenses > INITIAL_DISPENSE_VOLUME)
                {
                    error |= (int)thePipettingPump.Dispense(INITIAL_DISPENSE_VOLUME, PipettingPump.Speed.sVerySlow);
                    DispensedVolumeDuringSlowDispenses += INITIAL_DISPENSE_VOLUME;
                    Thread.Sleep(250);
                }
            }

            Thread.Sleep(500);
            if (DispenseVolume - DispensedVolumeDuringSlowDispenses > 0)
            {
                // The remainder is dispensed plus one extra unit. For DispenseVolume 10 that is 1
                // + 1 = 2, so 11 units go out in all. The final aspirate then draws one unit back.
                error |= (int)thePipettingPump.Dispense(DispenseVolume - DispensedVolumeDuringSlowDispenses + INITIAL_DISPENSE_VOLUME, PipettingPump.Speed.sLow);
            }

            theCannula.AdjustForNewSensorOffset(-(int)(theVialToFill.GetPosition() as SensorPosition).StepsAfterSensor);

            thePipettingPump.Aspirate(FINAL_ASPIRATE_VOLUME, PipettingPump.Speed.sVerySlow, 1000);
        }

        protected override bool DoRequestLock(List<LockableResource> items)
        {
            // The lock is refused if the holder of either the target rack or the source rack is
            // ejected.
            if (theVialToFill.theRack.theRackHolder.IsEjected() ||
                theSample.theRack.theRackHolder.IsEjected())
                return false;
            items.Add(theVialToFill);
            items.Add(theVialToFill.theRack);
            return base.DoRequestLock(items);
        }

        protected override bool CheckDependentOnRack(Rack aRack)
        {
            if (theVialToFill.theRack == aRack)
            {
                return true;
            }
            return base.CheckDependentOnRack(aRack);
        }
    }
}
