/*
 * Shared base for the syringe pump proxies: it holds speed and ramp settings, a syringe size that
 * decides whether the rinse pump handles the center volume, and the factor that turns volumes into
 * motor steps. Subclasses override AspirateToReducePlay, which does nothing here.
 */
using System;

using MILEDEX.CoreLibrary;
using MILEDEX.Commands;

namespace MILEDEX.DeviceProxies
{
	internal abstract class AbstractSyringePump : DeviceProxy
	{
		protected MachineController theMachineController = MachineController.GetUniqueInstance();
		internal uint SpeedAspirate;
		internal uint SpeedDispense;
		internal uint RampAspirate;
		internal uint RampDispense;

        internal uint PipettingSyringeSize = 500;
		/// <summary>
		/// Returns true only for sizes 100 and 250, so the default of 500 gives false.
		/// </summary>
		internal bool UseRinsePumpForCenterVolume()
		{
			uint pipettingSyringeSizeUL = this.PipettingSyringeSize;
            if (pipettingSyringeSizeUL == 100 || pipettingSyringeSizeUL == 250)
            {
                return true;
            }
            return false;
		}
        internal double _Factor_deciul_to_usteps = 725.6692914;
        internal virtual double Factor_deciul_to_usteps 
        {
            get { return _Factor_deciul_to_usteps; }
            set { _Factor_deciul_to_usteps = value; }
        }
        /// <summary>
        /// Steps reads the field, not the virtual property. Example: 10 × 725.6692914 = 7256.69,
        /// which Convert rounds to 7257.
        /// </summary>
        protected uint Steps(uint aVolume)
        {
            return System.Convert.ToUInt32(_Factor_deciul_to_usteps * aVolume);
        }
        internal virtual HardwareCommandResult AspirateToReducePlay()
        {
            return HardwareCommandResult.All_OK;
        }
        protected override bool GetLocked()
        {
            return base.GetLocked();
        }
        protected override void SetLocked(bool isLocked)
        {
            base.SetLocked(isLocked);
        }
	}

}
