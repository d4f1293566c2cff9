using System;
using System.Collections.Generic;
using System.Threading;
using MILEDEX.CoreLibrary;
using MILEDEX.Common;
using MILEDEX.Commands;
using MILEDEX.DeviceProxies;
using MILEDEX.RunInformation;
using MILEDEX.Scheduling;
using MILEDEX.ViewLibrary.Enumerations;
using MILEDEX.WorkPackages;
using MILEDEX.CannulaStop;

namespace MILEDEX.WorkPackages
{
    /// <summary>
    /// Summary description for TransportModeWP.
    /// </summary>
    /// 
    internal class TransportModeWP : WorkPackage
    {
        //This value is needed to ensure that the syringe is completely emptied.
        // can be 0 to minimize wash fluid
        private const uint EXTRA_VOLUME_TO_EMPTY_CELL = 100;

        private Cannula theCannula = Cannula.GetUniqueInstance();
        private Machine theMachine = Machine.GetUniqueInstance();
        private RackManager theRackManager = RackManager.GetUniqueInstance();
        private string rackCode;

        internal TransportModeWP() 
        { 
            Priority = PRIORITY_BASE_Transport; 
        }

        /// <summary>
        /// A positive count turns on forced return pumping after unshielding; zero or less turns it
        /// off.
        /// </summary>
        internal TransportModeWP(int noOfPumpsInARow): this()
        {
            NoOfPumpsInARow = noOfPumpsInARow;
            forcePumping = NoOfPumpsInARow > 0;
        }

        internal TransportModeWP(string aRackCode, int noOfPumpsInARow)
            : this()
        {
            NoOfPumpsInARow = noOfPumpsInARow;
            forcePumping = NoOfPumpsInARow > 0;
            rackCode = aRackCode;
        }

        private TransportModeEnum _transportMode;
        internal TransportModeEnum TransportMode 
        {
            get { return _transportMode; }
            set 
            { 
                _transportMode = value;
                // Only suspend starts unsignalled, so it blocks until the next step's Continue; the
                // other modes pass WaitOne at once (nothing continues them) and the event then resets.
                waitGuard = new AutoResetEvent(_transportMode == TransportModeEnum.TM_SUSPEND ? false : true);
            }
        }


        // wash before transport
        // Wash here means full washing of cell, syringe and flush line.
        private int NoOfPumpsInARow = 3;
        private bool forcePumping;
        private AutoResetEvent waitGuard;

        /// <summary>
        /// Call only after TransportMode is set, because waitGuard is created in the setter.
        /// </summary>
        internal void Continue()
        {
            waitGuard.Set();
        }
        
	
        protected override bool DoRequestLock(List<LockableResource> items)
        {
            items.Add(theCannula);
            items.Add(theMachine.thePipettingPump);
            items.Add(theMachine.theReturnPump);

            // All rack holders are locked because the cannula visits their load and normal
            // positions.
            items.AddRange(theMachine.theRackHolders.ToArray());

            return base.DoRequestLock(items);
		}

        // It now use the dispenser pump to empty the syringe.
        protected void ProtectFromFreezing()
        {
            try
            {
                theCannula.GotoWashbinPosition(true);
                //Empty sample syringe
                theMachine.thePipettingPump.EmptySyringe(PipettingPump.Speed.sNormal);

                //Fill dispenser with enough liquid to ensure that any sample from syringe is removed.
                if (theMachine.thePipettingPump.UseRinsePumpForCenterVolume())
                {
                    // Aspirates the cell centre volume plus 100 extra to flush any sample left
                    // from the syringe.
                    theMachine.theRinsePump.Aspirate(theMachine.measurementDevice.theCell.CenterVolume + EXTRA_VOLUME_TO_EMPTY_CELL, true, false);
                }
                else
                {
                    theMachine.thePipettingPump.Aspirate(theMachine.measurementDevice.theCell.CenterVolume + EXTRA_VOLUME_TO_EMPTY_CELL, PipettingPump.Speed.sNormal, 0);
                }

                //cannula remains in washbin at end of worpkackage
                theCannula.GotoWashbinPosition(false);
            }
            catch { }
        }
        
        #region WorkPackage custom methods
        protected override void DoExecute()
        {
			try
			{
				// Read again after suspend moves to the washbin, so the value reflects the state
				// after shielding.
				bool washBeforeTransport = theMachine.measurementDevice.theCell.IsActuallyDirty();
	
				if (this.TransportMode==TransportModeEnum.TM_SUSPEND)
				{
					// Freeze the pipetting scheduler while we are in suspend mode..
					// The pipetting scheduler will be asking for the cannula, because it thinks 
					// it is safe, but it isn't.
					theMachine.theScheduler.Suspend();

					theCannula.GotoWashbinPosition(true); // Shielding started
					washBeforeTransport = theMachine.measurementDevice.theCell.IsActuallyDirty();
				}
            
            
				// Prepare for displaying the rack-holder-modules on the screen
				RackHolder theDuplo = null;
				RackHolder theLargeHolder = null;
				// Either holder stays null if absent, and the switch below then dereferences it.
				foreach (RackHolder rh in theMachine.theRackHolders)
				{
					switch (rh.CodeAndShellOrder)
					{
						case (uint) RackHolders_enum.rackholder_Reagent:
							theDuplo = rh;
							break;
						case (uint) RackHolders_enum.rackholder_Vial:
							theLargeHolder = rh;
							break;
					}
				}

	            
				// Determine response to indicate interaction
				switch(this._transportMode)
				{
					case TransportModeEnum.TM_UNSHIELDING:
						// Only the large holder or, failing that, the duplo is prepared for
						// loading; polling is stopped again if the move fails.
						if (theLargeHolder.RackIsPhysicallyPresent(null))
						{
							theLargeHolder.StartPolling();
							// Zeroed so vial changes count only from the start of polling.
							theLargeHolder.VialChangeNotificationPattern = 0;
							try
							{
								theCannula.GotoPosition(theLargeHolder.LoadPosition);
							}
							catch
							{
								theLargeHolder.StopPolling();
								throw;
							}
						}
						else if (theDuplo.VialIsPhysicallyPresent())
						{
							theDuplo.StartPolling();
							theDuplo.VialChangeNotificationPattern = 0;
							try
							{
								theCannula.GotoPosition(theDuplo.LoadPosition);
							}
							catch
							{
								theDuplo.StopPolling();
								throw;
							}
						}
						break;

					case TransportModeEnum.TM_SUSPEND:
						theCannula.GotoPosition(theLargeHolder.NormalPosition);
						theCannula.GotoNormalPosition();
						theCannula.GotoPosition(theCannula.theShutdownLockPosition);
						
						// no acknowledge of rack module yet
						break;
					
					case TransportModeEnum.TM_SHIPPING:
						theCannula.GotoPosition(theLargeHolder.NormalPosition);
						theCannula.GotoNormalPosition();

						// Acknowledge that the rack module is removed before 
						// stopping the polling. If the rack module is removed without
						// acknowledgement, the module will interpret this as a strike 
						// against it, and eventually, it will eject the module.

                        theLargeHolder.SetIsEjected(false);
						theLargeHolder.StopPolling();

						// Since we intentionally allow vials to be removed from the 
						// module, we acknowledge here that any vials are removed.
						if (theLargeHolder.theRack != null)
						{
                            // vials have been removed, so do not notify
                            // by adding to the count
                            // this was a bug in the system - incorrect count of
                            // vial changes
							theLargeHolder.theRack.VialsChanged(theLargeHolder.VialChangeNotificationPattern);
							// Cleared after reporting so the same changes are not reported twice.
							theLargeHolder.VialChangeNotificationPattern = 0;
						}
						break;
				}

				// Wash errors are ignored so freeze protection still runs.
				if (this.TransportMode == TransportModeEnum.TM_UNSHIELDING)
				{
					if (washBeforeTransport == true)
					{
						try
						{
							WashVirtualDevice.GetUniqueInstance().WashSystem(false);
						}
						catch (Exception)
						{
						}
					}
					this.ProtectFromFreezing();
					if (forcePumping)
					{
						theMachine.theReturnPump.ForcePump(NoOfPumpsInARow);
					}
				}

				// Issue a response
				TransportModeRI ri = new TransportModeRI(_transportMode);
				ViewFacade.GetUniqueInstance().DispatchRunInformation(ri);

				// Wait until we are told to continue here.
				waitGuard.WaitOne();
			}
			catch (Exception ex)
			{
				// Resume undoes the Suspend so the scheduler is not left frozen after an error.
				if (this._transportMode == TransportModeEnum.TM_SUSPEND)
				{
					// Ensure that the pipetting scheduler resumes after a failing transport mode valuation
					theMachine.theScheduler.Resume();
				}
				TransportModeErrorRI ri = new TransportModeErrorRI(_transportMode);
				ViewFacade.GetUniqueInstance().DispatchRunInformation(ri);

				// The UI is told about the error before it is rethrown.
				throw ex;
			}
		}
        #endregion
    }
}
