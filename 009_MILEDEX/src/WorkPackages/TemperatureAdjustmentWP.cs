/*
 * Reads the chassis temperature once per run, turns it into a fan speed and reports a temperature
 * state to the view. DoExecute measures through the A/D converter and releases it at once. It then
 * takes its target speed either from ForceFan or from a moving average mapped through
 * piecewise-linear bands. The fan moves toward that target by at most 10 per run. The averaging
 * queue is static, so its history carries across instances. The safe-haven step only sets the fan
 * to full speed.
 */
using System;
using System.Collections.Generic;
using MILEDEX.Common;
using MILEDEX.Scheduling;

using MILEDEX.CoreLibrary;
using MILEDEX.Commands;
using MILEDEX.WorkPackages;

using MILEDEX.RunInformation;

namespace MILEDEX.WorkPackages
{
	/// <summary>
	/// This WorkPackage measures the temperature.
	/// 
	/// </summary>
	class TemperatureAdjustmentWP : WorkPackage
	{
		private const double TEMPERATURE_TOO_HIGH = 35;
		private const double TEMPERATURE_HIGH = 29;
		private const double TEMPERATURE_MEDIUM = 27;
		private const double TEMPERATURE_LOW = 23;

		private const uint FAN_SPEED_HIGH = 100;
		private const uint FAN_SPEED_MEDIUM = 85;
		private const uint FAN_SPEED_LOW = 65;

		private const int TEMPERATURE_QUEUE_LENGTH = 5;
		private const int MAX_SPEED_CHANGE = 10;

		private DeviceProxies.Machine theMachine = DeviceProxies.Machine.GetUniqueInstance();
		/// <summary>
		/// A negative value means automatic control; zero or more is used directly as the target
		/// speed.
		/// </summary>
		private int ForceFan = -1;
		internal TemperatureAdjustmentWP(int forceFan)
		{
			Priority = PRIORITY_BASE_Normal;
			ForceFan = forceFan;
		}


		protected override bool DoRequestLock(List<DeviceProxies.LockableResource> items)
		{
            items.Add(theMachine.theADConverter);
            items.Add(theMachine.theFan);
			return base.DoRequestLock(items);
		}

        /// <summary>
        /// Filters the measured temperature by calculating a mean value of the last
        /// measured values (max TEMPERATURE_QUEUE_LENGTH).
        /// </summary>
        /// <remarks>
        /// <seealso cref="DeviceProxies.Machine.MeasureTemperature()"/>
        /// </remarks>
        private double FilterTemperature(double temp)
		{
            // The mean covers the new reading plus up to four kept ones, and trimming afterward
            // leaves four, so the window stays at five. For example, readings 24, 25, 26, 27 and
            // 28 give 26.
            lastTemperatures.Enqueue(temp);
			double calculatedTemp = 0;
			foreach (double dTemp in lastTemperatures)
			{
				calculatedTemp += dTemp;
			}
			calculatedTemp /= lastTemperatures.Count;

			// still compliant with old structure!!!
			while (lastTemperatures.Count >=TEMPERATURE_QUEUE_LENGTH)
				lastTemperatures.Dequeue();

			return calculatedTemp;
		}

		/// <summary>
		/// Maps linearly from the temperature range onto the speed range, and Convert.ToUInt32
		/// rounds the result. For example, 25 degrees between 23 and 27 gives 2*20/4 + 65 = 75.
		/// </summary>
		private uint Interpolate(double temp, double tempMin, double tempMax, double speedMin, double speedMax)
		{
            return Convert.ToUInt32(
                 (temp - tempMin)*(speedMax - speedMin)/(tempMax - tempMin) + speedMin);
        }
        /// <summary>
        /// Uses the filtered value. Below 23 gives 65, 23 to 27 interpolates from 65 to 85, 27 to
        /// 29 interpolates from 85 to 100, and 29 or above gives 100.
        /// </summary>
        private uint GetSpeed(double temp)
        {
            temp = this.FilterTemperature(temp);
			if (temp  < TEMPERATURE_LOW)
				return FAN_SPEED_LOW;
			if (temp < TEMPERATURE_MEDIUM)
                return this.Interpolate(temp, 
                    TEMPERATURE_LOW, TEMPERATURE_MEDIUM, 
                    FAN_SPEED_LOW, FAN_SPEED_MEDIUM);

			else if (temp < TEMPERATURE_HIGH)
                return this.Interpolate(temp,
                    TEMPERATURE_MEDIUM, TEMPERATURE_HIGH, 
                    FAN_SPEED_MEDIUM, FAN_SPEED_HIGH);

			return FAN_SPEED_HIGH;
		}

		/// <summary>
		/// Classifies the raw, unfiltered reading, so the reported state can differ from the band
		/// that set the fan speed.
		/// </summary>
		private TemperatureRI.TemperatureState GetState(double temp)
		{
			if(temp < TEMPERATURE_LOW)
				return(TemperatureRI.TemperatureState.TEMPERATURE_STATE_TOO_LOW);
			if(temp < TEMPERATURE_MEDIUM)
				return(TemperatureRI.TemperatureState.TEMPERATURE_STATE_LOW);
			if(temp < TEMPERATURE_HIGH)
				return(TemperatureRI.TemperatureState.TEMPERATURE_STATE_MEDIUM);
			if(temp < TEMPERATURE_TOO_HIGH)
				return(TemperatureRI.TemperatureState.TEMPERATURE_STATE_HIGH);
			return(TemperatureRI.TemperatureState.TEMPERATURE_STATE_TOO_HIGH);
		}

		protected override void DoExecute()
		{
			theMachine.MeasureTemperature();
			// Allow other workpackages to get access to the A/D-converter
			// while continuing to make calculations
			LockMechanism.UnlockItem(theMachine.theADConverter, this);

			int CurrentChassisTemp = (int)theMachine.theFan.CurrentSpeed;
			int NewChassisTemp;

			if (ForceFan  < 0)
			    NewChassisTemp = (int)this.GetSpeed(theMachine.ChassisTemperature);
			else NewChassisTemp = 	ForceFan;

			// Limits each change to MAX_SPEED_CHANGE. For example, current 65 and target 90 give
			// 75 on this run; later runs close the rest of the gap.
			if( NewChassisTemp - CurrentChassisTemp > MAX_SPEED_CHANGE)
				theMachine.theFan.CurrentSpeed = (uint)(CurrentChassisTemp + MAX_SPEED_CHANGE);
			else if(NewChassisTemp - CurrentChassisTemp < -MAX_SPEED_CHANGE)
				theMachine.theFan.CurrentSpeed = (uint)(CurrentChassisTemp - MAX_SPEED_CHANGE);
			else
				theMachine.theFan.CurrentSpeed = (uint)NewChassisTemp;

			// log fan speeds
			LogMaster.AddToLog(1, 
				(String.Format("Chassis Temp = {0}, Fan speed = {1}", 
				theMachine.ChassisTemperature, 
				theMachine.theFan.CurrentSpeed)));

			TemperatureRI ri = new TemperatureRI(theMachine.ChassisTemperature, this.GetState(theMachine.ChassisTemperature));
			ViewFacade.GetUniqueInstance().DispatchRunInformation(ri);
		}

		protected override void DoGotoSafeHaven(bool aborted, string error)
		{
			theMachine.theFan.CurrentSpeed = FAN_SPEED_HIGH;
		}

        static Queue<double> lastTemperatures = new Queue<double>();

	}
}
