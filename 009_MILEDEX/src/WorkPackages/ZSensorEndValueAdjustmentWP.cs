/*
 * Measures where the cannula's Z sensor ends at a given sensor position. It takes the largest of
 * four readings, adds a margin and stores the result on the cannula and in the machine's database
 * record. First it sends the cannula to each rack holder's load position. Each reading then
 * repeats the same steps: go to the position, wait 2 seconds, read Z, return to the air position.
 * The cannula and all rack holders stay locked, and the package calls its own safe-haven step at
 * the end.
 */
using MILEDEX.CannulaStop;
using MILEDEX.Commands;
using MILEDEX.CoreLibrary;
using MILEDEX.DeviceProxies;
using MILEDEX.RunInformation;
using MILEDEX.Scheduling;
using MILEDEX.Common;

namespace MILEDEX.WorkPackages
{
    /// <summary>
    /// Summary description for ZSensorEndValueAdjustmentWP.
    /// </summary>
    /// 
    internal class ZSensorEndValueAdjustmentWP : MechanicalCalibrationWP
    {
        private const int MEASUREMENT_REPEATS = 4;
        /// <summary>
        /// Margin added to the highest measured Z end.
        /// </summary>
        private const uint Z_TRIGGER_END_POSITION_MARGIN = 256;

        // position where we know that the rack holders won't touch the rack holder when it is moved from the load position to the normal position and back again.
       private SensorPosition ZMeasurementPos;

        internal ZSensorEndValueAdjustmentWP(SensorPosition thePosWhereToMeasureZ)
        {
            ZMeasurementPos = thePosWhereToMeasureZ;
        }

        protected override bool DoRequestLock(System.Collections.Generic.List<LockableResource> items)
        {
            items.Add(theMachine.theCannula);
            items.AddRange(theMachine.theRackHolders.ToArray());

            return base.DoRequestLock(items);
        }

        protected override void DoExecute()
        {
            ViewFacade viewFacade = ViewFacade.GetUniqueInstance();
            viewFacade.DispatchRunInformation(new SimpleFeedbackRI("Ejecting rack holder to be able to measurement z sensor max trigger position"));
            foreach (RackHolder rh in theMachine.theRackHolders)
            {
                if (rh.LoadPosition != null)
                {
                    theMachine.theCannula.GotoPosition(rh.LoadPosition);
                }
            }
            
            // The measurement uses a new SensorPosition built from the configured one, with
            // steps-after-sensor set to 0.
            SensorPosition zMeasurementPos = new SensorPosition(false, ZMeasurementPos );
            zMeasurementPos.SetStepsAfterSensor( 0 );

            uint[] zEnds = new uint[MEASUREMENT_REPEATS];
            uint zEndMax = 0;
            for( int i = 0; i < zEnds.Length; i++)
            {
                theMachine.theCannula.GotoPosition(zMeasurementPos);
                System.Threading.Thread.Sleep(2000);

                uint zEnd;
                theMachine.theCannula.ReadZPosition(out zEnd);
                zEnds[i] = zEnd;
                if (zEnd > zEndMax)
                {
                    zEndMax = zEnd;
                }

                // The message shows the running maximum, not the reading just taken.
                viewFacade.DispatchRunInformation(new SimpleFeedbackRI(string.Format("Measured {0} uSteps", zEndMax)));

                theMachine.theCannula.GotoAirPosition();
            }


            // For example, readings 1000, 1040, 1020 and 1030 give a maximum of 1040 and a stored
            // value of 1040 + 256 = 1296.
            theMachine.theCannula.ZTriggerEmptyPos = zEndMax + Z_TRIGGER_END_POSITION_MARGIN;
            // The database column receives the same value, cast to int.
            MILEDEX.CoreLibrary.DBController.GetUniqueInstance().UpdateMachine(theMachine.SerialNo, "ZSensorEmptyPos", System.Data.SqlDbType.Int, (int)(zEndMax + Z_TRIGGER_END_POSITION_MARGIN));
            viewFacade.DispatchRunInformation(new SimpleFeedbackRI(string.Format("New value : {0} uSteps", (int)(zEndMax + Z_TRIGGER_END_POSITION_MARGIN))));

            this.DoGotoSafeHaven(false, "ZSensorEndValueAdjustmentWP");
        }

        protected override void DoGotoSafeHaven(bool aborted, string error)
        {
            theMachine.theCannula.GoToSafeHaven(aborted, error);
            base.DoGotoSafeHaven(aborted, error);
        }
    }
}
