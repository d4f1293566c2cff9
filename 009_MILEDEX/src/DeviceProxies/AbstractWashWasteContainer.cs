/*
 * Base for wash and waste container proxies that tracks a remaining volume and a countdown of
 * cycles allowed after a sensor becomes active. Subclasses call CheckSensor with the current
 * sensor state. An inactive reading re-arms the countdown, and an active reading reports the
 * remaining cycles and stops the run once they reach zero. UpdateVolume consumes volume and one
 * cycle per call, and OkToRun blocks on an open door and empties the countdown.
 */
using System;
using MILEDEX.Commands;
using MILEDEX.AdapterLibrary;
using MILEDEX.Common;
using MILEDEX.CoreLibrary;
using MILEDEX.RennodexErrors;

namespace MILEDEX.DeviceProxies
{
	internal abstract class AbstractWashWasteContainer : DeviceProxy
	{
		CoreLibrary.MachineController theMachineController = CoreLibrary.MachineController.GetUniqueInstance();
		
		protected UInt32 _stop_sequence_count;
		/// <summary>
		/// The flag starts true and the count starts at zero, so an active sensor reported before
		/// any inactive reading makes CheckSensor return false at once.
		/// </summary>
		private bool _stop_sequence_activated = true;
		
		protected UInt32 SensorPattern;
        internal UInt32 NoOfCyclesAfterSensorActivation;
        internal UInt32 RemainingVolume;
        internal UInt32 TotalVolume;
		
		protected AbstractWashWasteContainer () 
		{
		}

        /// <summary>
        /// Clamps at zero instead of letting the unsigned value wrap, so remaining 30 and volume 50
        /// gives 0. While armed, each call also uses up one cycle, stopping at zero.
        /// </summary>
        internal void UpdateVolume (UInt32 aVolume)
        {
            if (aVolume <= RemainingVolume)
            {
                RemainingVolume -= aVolume;
            }
            else
            {
                RemainingVolume = 0;
            }

            if(_stop_sequence_activated == true)
            {
                if(this._stop_sequence_count > 0)
                {
                    _stop_sequence_count--;
                }
            }
		}

		
		protected abstract void DoSensorActivatedAction(UInt32 remainingCycles);
		protected abstract void DoSensorDeactivatedAction();
		
		protected void ResetVolume()
		{
			RemainingVolume = TotalVolume;
		}
		
		
		/// <summary>
		/// Returns false only when the sensor is active and the countdown is exhausted. The
		/// countdown is re-armed once per active-to-inactive transition.
		/// </summary>
		protected bool CheckSensor(bool sensorActive)
		{
			if(sensorActive == true)
			{
				if(this._stop_sequence_activated == false)
				{
					this._stop_sequence_activated = true;
				}
				DoSensorActivatedAction(_stop_sequence_count);
				if(this._stop_sequence_count <= 0)
				{
					return false;
				}
			}
			else
			{
				if(this._stop_sequence_activated == true)
				{
					this._stop_sequence_activated = false;
					this._stop_sequence_count = NoOfCyclesAfterSensorActivation;

					DoSensorDeactivatedAction();
				}
			}
			return true;
		}
		
  
		internal virtual bool OkToRun(ref WashWasteError error)
		{
			//Checking sensors
			SensorPattern = Machine.GetUniqueInstance().GetSensors();
			
			// The door error needs every bit of the pattern set. Zeroing the count makes the next
			// active-sensor CheckSensor return false unless an inactive reading re-arms it first.
			if((this.SensorPattern & Parameters.WASH_WASTE_DOOR_SENSOR_PATTERN) == Parameters.WASH_WASTE_DOOR_SENSOR_PATTERN)
			{
				error = new WashWasteDoorNotClosedError();
			    this._stop_sequence_count = 0;
				return false;
			}
			return true;
		}
	}
}
