/*
 * Moves the wash valve to the cannula or to the rinse container through the machine controller.
 * The last commanded position is cached, so asking for the current position returns All_OK without
 * sending anything. Each switch sends a SetWashValveCommand whose loadingWashSyringe flag picks
 * the target. The controller singleton is fetched on first use.
 */
using System;
using MILEDEX.CoreLibrary;
using MILEDEX.Commands;

namespace MILEDEX.DeviceProxies
{
	/// <summary>
	/// Switches the wash valve between the cannula and the rinse container.
	/// </summary>
	internal class WashValve : DeviceProxy
	{

		/// <summary>
		/// Holds the enum's zero value until a command completes, and is set to unknown after a
		/// failed command.
		/// </summary>
		private WashValvePosition theWashValvePosition;
		private MachineController theMC;

		public HardwareCommandResult OpenToCannula()
		{
			if (theWashValvePosition == WashValvePosition.OpenToCannula)
			{
				return HardwareCommandResult.All_OK;
			}
			if (theMC == null)
			{
				theMC = MILEDEX.CoreLibrary.MachineController.GetUniqueInstance();	
			}            	

			SetWashValveCommand swc= new SetWashValveCommand();
			swc.loadingWashSyringe = false;
			HardwareCommandResult result = HardwareCommandResult.All_OK ;

			try 
			{
				this.theMC.RunCommand(swc,1, ref result);
				theWashValvePosition = WashValvePosition.OpenToCannula;

			} 
			catch (Exception ex)
			{
				// Forcing unknown means the next call to either method resends the command instead
				// of trusting the cache.
				theWashValvePosition = WashValvePosition.unknown;
				throw ex;
			}

			return result;
		
		}

		public HardwareCommandResult OpenToRinseContainer()
		{
			if (theWashValvePosition == WashValvePosition.OpenToRinseContainer)
			{
				return HardwareCommandResult.All_OK;
			}
			if (theMC == null)
			{
				theMC = MILEDEX.CoreLibrary.MachineController.GetUniqueInstance();	
			}            	

			SetWashValveCommand swc= new SetWashValveCommand();
			swc.loadingWashSyringe = true;
			HardwareCommandResult result = HardwareCommandResult.All_OK;
	
			try 
			{
				this.theMC.RunCommand(swc,1, ref result);
				theWashValvePosition = WashValvePosition.OpenToRinseContainer;

			} 
			catch (Exception ex)
			{
				theWashValvePosition = WashValvePosition.unknown;
				throw ex;
			}

			return result;

		}

	}
}
