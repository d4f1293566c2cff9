/*
 * Reads the measurement cell temperature, logs it and reports it to the view with a state
 * classifying the reading. Only the AD converter is locked, and it is released right after the
 * reading, so the logging and dispatch do not hold it. GetState turns the temperature into not
 * connected, not warm, too low, too high or ok.
 */
using System.Collections.Generic;
using MILEDEX.CoreLibrary;
using MILEDEX.DeviceProxies;
using MILEDEX.RunInformation;
using MILEDEX.Scheduling;

namespace MILEDEX.WorkPackages
{
    class MeasureMentCellTemperatureWP : WorkPackage
    {
        DeviceProxies.Machine theMachine = DeviceProxies.Machine.GetUniqueInstance();

        /// <summary>
        /// Defaults used by the parameterless constructor; the other constructor replaces both
        /// limits.
        /// </summary>
        double CellTemperatureTooHigh = 38.4;
        double CellTemperatureTooLow = 36.4;

        internal MeasureMentCellTemperatureWP(double cellTempTooLow, double cellTempTooHigh)
        {
            this.Priority = 0;
            this.CellTemperatureTooHigh = cellTempTooHigh;
            this.CellTemperatureTooLow = cellTempTooLow;
        }

        internal MeasureMentCellTemperatureWP()
        {
            this.Priority = 0;
        }

        protected override bool DoRequestLock(System.Collections.Generic.List<MILEDEX.DeviceProxies.LockableResource> items)
        {
            items.Add(theMachine.theADConverter);
            return base.DoRequestLock(items);
        }

        private CellTemperatureRI.CellTemperatureState GetState(double temp)
        {
            // The offset-corrected difference only detects a missing sensor: below 2 the state is
            // not connected whether or not the cell is warm. The limits are compared against the
            // raw temperature, and both bounds count as ok. For example, with limits 36.4 and 38.4
            // on a warm cell and a diff of at least 2, a reading of 38.4 is ok and 38.5 is too
            // high.
            double diff = temp - theMachine.CellTemperatureOffset;
            if (theMachine.MeasurementCellIsWarm())
            {
                if (diff < 2)
                    return CellTemperatureRI.CellTemperatureState.tsNotConnected;
                if (temp < CellTemperatureTooLow)
                    return CellTemperatureRI.CellTemperatureState.tsTooLow;
                if (temp > CellTemperatureTooHigh)
                    return CellTemperatureRI.CellTemperatureState.tsTooHigh;
                return CellTemperatureRI.CellTemperatureState.tsOk;
            }
            else
            {
                if (diff < 2)
                    return CellTemperatureRI.CellTemperatureState.tsNotConnected;
                else
                    return CellTemperatureRI.CellTemperatureState.tsNotWarm;
            }
        }

        protected override void DoExecute()
        {
            theMachine.MeasureCellTemperature();
            LockMechanism.UnlockItem(theMachine.theADConverter, this);
            Common.LogMaster.AddToLog(Common.LogMaster.Filter_Measurements, string.Format("Measurement Cell Temp = {0}", theMachine.MeasurementCellTemperature));
            CellTemperatureRI ri = new CellTemperatureRI(theMachine.MeasurementCellTemperature, this.GetState(theMachine.MeasurementCellTemperature));
            ViewFacade.GetUniqueInstance().DispatchRunInformation(ri);
        }

        /// <summary>
        /// This empty override does no safe-haven moves and does not call the base handler.
        /// </summary>
        protected override void DoGotoSafeHaven(bool aborted, string error)
        {
        }
    }
}
