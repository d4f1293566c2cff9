/*
 * Runs the instrument start-up sequence as a work package and reports its progress to the view. It
 * first dispatches a not-ready status, then drives the fan, cannula, wash valve and pumps into
 * known states. On completion it counts a start-up and dispatches ready with success; any failure
 * dispatches ready with failure and rethrows. DoRequestLock asks for every device the sequence
 * touches plus all rack holders.
 */
using System;
using System.Collections.Generic;
using MILEDEX.DeviceProxies;
using MILEDEX.CoreLibrary;
using MILEDEX.RunInformation;

namespace MILEDEX.WorkPackages
{
	internal class InitializationWP : WorkPackage
	{
		const int INITIALIZATION_SHAKE_AMPLITUDE = 256;

		protected DeviceProxies.Machine theMachine = DeviceProxies.Machine.GetUniqueInstance();

		internal InitializationWP() : base()
		{
			// Int32.MaxValue is the largest value the field can hold, so no other work package can
			// carry a higher priority value.
			Priority = Int32.MaxValue;
		}

		
		protected override void DoExecute()
		{
            ViewFacade theVF = ViewFacade.GetUniqueInstance();
            
            InitializingRI ir = new InitializingRI();
            ir.Ready = false;
            theVF.DispatchRunInformation(ir);

			try
			{
				try
				{
					theMachine.theFan.CurrentSpeed = 100;
				}
				catch 
				{
					// ignore any issues, because the fan might be turned off at the moment
				}

				Cannula theCannula = Cannula.GetUniqueInstance();
					//PreMove cannula to air,
					// in this way we will avoid the fluid above chamber:
				theCannula.GotoAirPosition();

                // Only new hardware gets the extra release, shake and second move to air before
                // the reset.
                if (theMachine.Hardware == MILEDEX.Common.RENNODEXHardwareVersion.hwvNewRENNODEX)
                {
                    theCannula.ReleaseXZ();
                    theCannula.ShakeX(INITIALIZATION_SHAKE_AMPLITUDE);
                    theCannula.GotoAirPosition();
                }

				theCannula.Reset();
				theCannula.GotoNormalPosition();
				theCannula.GotoWashbinPosition(false);

				theMachine.theWashValve.OpenToRinseContainer();
				theMachine.thePipettingPump.Reset();

				theMachine.theRinsePump.Reset();

				theMachine.theReturnPump.Pump();
			}
			catch(Exception ex)
			{
                // A failure still tells the view the sequence has ended, with Success false, and
                // skips AddTotalStartups.
                ir = new InitializingRI();
                ir.Ready = true;
                ir.Success = false;
                theVF.DispatchRunInformation(ir);
				throw ex;
			}

			theMachine.AddTotalStartups();

			ir = new InitializingRI();
			ir.Ready = true;
			ir.Success = true;
			theVF.DispatchRunInformation(ir);
		}

		
		
		protected override bool DoRequestLock(List<LockableResource> items)
		{
			items.Add(theMachine.theFan);
			items.Add(theMachine.theCannula);
            items.Add(theMachine.theWashValve);
            items.Add(theMachine.thePipettingPump);
			items.Add(theMachine.theRinsePump);
			items.Add(theMachine.theReturnPump);
			items.AddRange(theMachine.theRackHolders.ToArray()); //use ToArray to copy the RackHolders collection,
															// because it might be modified during the following loop

			return base.DoRequestLock(items);
		}
	}
}
