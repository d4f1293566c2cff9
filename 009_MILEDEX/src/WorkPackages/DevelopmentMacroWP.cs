/*
 * Debug macro that measures one short aspirated segment and streams the results over TCP. It locks
 * the rack in the holder whose CodeAndShellOrder is 1, and only if the cell is not dirty. It
 * prepares the VIS wavelength and reports the water level. It aspirates 5 units at the wash bin,
 * dips into air, and returns to the wash bin. It then starts a measurement thread while aspirating
 * 145 more units. Finally it sends each compensated value as a line of index and value.
 */
using System.Collections.Generic;
using MILEDEX.CoreLibrary;
using MILEDEX.RunInformation;
using MILEDEX.Commands;
using MILEDEX.DeviceProxies;
using System.IO.Ports;
using MILEDEX.Common;
using MILEDEX.CannulaStop;

namespace MILEDEX.WorkPackages
{
    /// <summary>
    /// Development macro for debugging.
    /// </summary>
    internal class DevelopmentMacroWP : InjectionBaseWP
    {

        #region Member Fields
        // Variables
        internal Rack theRack;
        internal uint Loop = 0u;
        internal uint TotalLoops;
        internal string[] Args;
        /// <summary>
        /// Static logger shared by all instances. Only the first instance constructed creates it
        /// and sets its remote host.
        /// </summary>
        protected static TcpDataDispatchCentral theLogger = null;
        #endregion

        #region Constructors
        /// <summary>
        /// Creates a new DevelopmentMacroWP.
        /// </summary>
        internal DevelopmentMacroWP()
            : base(false)
        {
            if (theLogger == null)
            {
                theLogger = new TcpDataDispatchCentral();
                theLogger.SetRemoteHost("workstation.example", 11000, "DevelopmentMacroWP Hello!\n");
            }
            this.Priority = 254;
        }
        #endregion

        #region WorkPackage Overrides

        #region Execution

        protected override void DoExecute()
        {
            Prepare(WavelengthNames.WavelengthVIS, 1u);
            // The water level is sent after Prepare and before any aspiration.
            theLogger.SendText(string.Format("WaterLevel\t{0}\n", WaterLevel));
            theCannula.GotoWashbinPosition(false);
            thePipettingPump.Aspirate(5u, PipettingPump.Speed.sLow, 3000);
            theCannula.GotoAirPosition();
            theCannula.GotoWashbinPosition(false);
            // The reaction start time is stamped just before StartMeasurementThread.
            theMachine.measurementDevice.theDetector.ReactionStartTime = System.DateTime.Now;
            StartMeasurementThread(1000u, 21u, 12u);
            thePipettingPump.Aspirate(145u, PipettingPump.Speed.sLow, 3000);
            // 150 is the sum of the 5 and 145 units aspirated above.
            FinishUp(150);

            theLogger.SendText("Compensated values:\n");
            for (int i = 0; i < CompensatedValues.Length; i++)
            {
                theLogger.SendText(string.Format("{0}\t{1}\n", i, CompensatedValues[i].ToString()));
            }
            theLogger.SendText("\n");
        }

        protected override bool DoRequestLock(List<LockableResource> items)
        {
            // A dirty cell makes the lock request fail, so the macro does not start on it.
            if (theMachine.measurementDevice.theCell.IsDirty)
            {
                return false;
            }

            theRack = null;

            foreach (RackHolder holder in theMachine.theRackHolders)
            {
                if (holder.CodeAndShellOrder == 1u)
                {
                    theRack = holder.theRack;
                    break;
                }
            }

            // If no holder has order 1, there is no rack to lock and the request fails.
            if (theRack == null)
            {
                return false;
            }

            items.Add(theRack);
            return base.DoRequestLock(items);
        }

        protected override bool CheckDependentOnRack(Rack aRack)
        {
            return base.CheckDependentOnRack(aRack);
        }
        #endregion
        #endregion
    }
}
