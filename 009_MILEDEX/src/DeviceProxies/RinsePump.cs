/*
 * Singleton proxy for the wash syringe and its wash valve. It runs syringe moves through
 * MachineController and switches the valve between rinse container and cannula, pausing for a
 * fixed settling time after each change. Results of several steps are OR-ed as integers into one
 * HardwareCommandResult. Only Reset assigns the valve reference, so Reset has to run before Pump
 * or the OpenValve methods. When UseRinsePumpForCenterVolume is true, the parameterless DoGotoHome
 * also runs AspirateToReducePlay, and the valve is left open to the cannula rather than returned
 * to the rinse container.
 */
using MILEDEX.CoreLibrary;
using MILEDEX.Commands;
using MILEDEX.RunInformation;

namespace MILEDEX.DeviceProxies
{
	internal class RinsePump : AbstractSyringePump
	{
		internal const int NIVELLATION_TIME_AFTER_VALVE_CHANGE_MS = 1000;
		internal const int NIVELLATION_TIME_AFTER_VALVE_ASPIRATE_MS = 3000;
		internal const int NIVELLATION_TIME_AFTER_VALVE_DISPENSE_MS = 3000;

		private static RinsePump uniqueInstance;
		private WashValve theWashValve;

		/// <summary>
		/// doWait adds the 1000 ms settling pause. The result is returned as an integer so callers
		/// can OR it with others.
		/// </summary>
		internal int OpenValveToCannula(bool doWait)
		{
			HardwareCommandResult resultAll = theWashValve.OpenToCannula();

			if (doWait)
				System.Threading.Thread.Sleep(NIVELLATION_TIME_AFTER_VALVE_CHANGE_MS);

			return (int)resultAll;
		}
		internal int OpenValveToRinse(bool doWait)
		{
			HardwareCommandResult resultAll = theWashValve.OpenToRinseContainer();

			if (doWait)
				System.Threading.Thread.Sleep(NIVELLATION_TIME_AFTER_VALVE_CHANGE_MS);

			return (int)resultAll;
		}

        private void SetSpeedAndRampAspirate(RunMotorCommand rmCmd)
        {
            rmCmd.Speed = SpeedAspirate; 
            rmCmd.Ramp = RampAspirate;
        }

        private void SetSpeedAndRampDispense(RunMotorCommand rmCmd)
        {
            rmCmd.Speed = SpeedDispense;
            rmCmd.Ramp = RampDispense;
        }    

        internal bool AllowErrorCheck
        {
            get { return _allowErrorCheck; }
            set { _allowErrorCheck = value; }
        }

        /// <summary>
        /// Sets the syringe to home position.
        /// </summary>
        /// <returns></returns>
        internal HardwareCommandResult DoGotoHome()
        {
            // Play is reduced only for the 100 and 250 syringe sizes.
            return DoGotoHome(UseRinsePumpForCenterVolume());
        }

        /// <summary>
        /// Sets the syringe to home position. Optionally performs twice, first run finds the reset position, in the second run, 
        /// that position is used to calculete the numnber of steps to reset.
        /// </summary>
        /// <returns></returns>
        internal HardwareCommandResult DoGotoHome(bool reducePlay)
        {
            GoToHomeSyringeCommand theCommand = new GoToHomeSyringeCommand();
            theCommand.theSyringeMotor = SyringeMotor.washSyringe;
            SetSpeedAndRampDispense(theCommand);
            theCommand.AllowErrorCheck = AllowErrorCheck;
            HardwareCommandResult resultAll = HardwareCommandResult.All_OK;
            this.theMachineController.RunCommand(theCommand, 2, ref resultAll);
            int aResultAll = (int)resultAll;

            // With reducePlay the syringe aspirates 60 units at normal speed (60 × 725.6692914 ≈
            // 43540 steps) and opens the valve to the cannula, adding 4 s of waits. Otherwise the
            // wash syringe motor is set idle; resultAll still holds the home result when that is
            // OR-ed in.
            if (reducePlay)
            {
                aResultAll |= (int)AspirateToReducePlay();
            }
            else
            {
                // Stop bypass motor altso:
                MotorSetIdleCommand stopBypass = new MILEDEX.Commands.MotorSetIdleCommand();
                stopBypass.motor = Motors.WashSyringeMotor;
                stopBypass.errorcode = 0;
                this.theMachineController.RunCommand(stopBypass, 0, ref resultAll);
                aResultAll |= (int)resultAll;
            }
            return (HardwareCommandResult)aResultAll;
        }

        private HardwareCommandResult DoAspirate(uint aVolume)
        {
            AspirateCommand theCommand = new AspirateCommand();
            SetSpeedAndRampAspirate(theCommand);
            theCommand.theSyringeMotor = SyringeMotor.washSyringe;
            theCommand.Steps = this.Steps(aVolume);
            theCommand.AllowErrorCheck = AllowErrorCheck;
            HardwareCommandResult resultAll = HardwareCommandResult.All_OK;
            // After one failed attempt the syringe is homed and the same command repeated, and a
            // second failure propagates. A successful retry returns recovered_but_OK whatever it
            // wrote to resultAll, and the homing result is discarded.
            try
            {
                this.theMachineController.RunCommand(theCommand, 0, ref resultAll);
            }
            catch
            {
                DoGotoHome();
                this.theMachineController.RunCommand(theCommand, 0, ref resultAll);

                // If Command run succeeds after having made retries, we want to return status MAIN_RENNODEX_HARDWARE_RECOVERED_BUT_OK...
                resultAll = HardwareCommandResult.recovered_but_OK;
            }
            return resultAll;
        }

        /// <summary>
        /// Draws aVolume from the rinse container, then pushes the whole syringe out to the cannula
        /// by homing, with a status message before each half. Without center-volume mode the fixed
        /// pauses add up to 9 s: 1+3+1+3 here and 1 in finally.
        /// </summary>
        internal HardwareCommandResult Pump(uint aVolume)
        {
            int aResultAll = 0;
            try
            {
                SendSimpleStatusRI(SimpleStatusRI.StatusString.StartingWashingWaste);
                aResultAll |= (int)theWashValve.OpenToRinseContainer();
                System.Threading.Thread.Sleep(NIVELLATION_TIME_AFTER_VALVE_CHANGE_MS);
                aResultAll |= (int)DoAspirate(aVolume);
                System.Threading.Thread.Sleep(NIVELLATION_TIME_AFTER_VALVE_ASPIRATE_MS);
                SendSimpleStatusRI(SimpleStatusRI.StatusString.StartingWashingCannula);
                aResultAll |= (int)theWashValve.OpenToCannula();
                System.Threading.Thread.Sleep(NIVELLATION_TIME_AFTER_VALVE_CHANGE_MS); 
                aResultAll |= (int)DoGotoHome();
                System.Threading.Thread.Sleep(NIVELLATION_TIME_AFTER_VALVE_DISPENSE_MS);
            }
            finally
            {
                // This runs even when a step throws, so the valve returns to the rinse container.
                // The exception still propagates, and the combined result is not returned.
                if (!this.UseRinsePumpForCenterVolume())
                {
                    aResultAll |= (int)theWashValve.OpenToRinseContainer();
                    System.Threading.Thread.Sleep(NIVELLATION_TIME_AFTER_VALVE_CHANGE_MS);
                }
            }
            return (HardwareCommandResult)aResultAll;
        }

		internal HardwareCommandResult Reset()
		{
			int aResultAll = 0;
			// Fetches the valve from Machine on first use; this is the only place theWashValve is
			// assigned.
			if (theWashValve == null)
				theWashValve = Machine.GetUniqueInstance().theWashValve;
			try
			{
				aResultAll |= (int)theWashValve.OpenToCannula();
				aResultAll |= (int)DoGotoHome();
			}
			finally
			{
				// No settling pause here, unlike Pump.
				if (!this.UseRinsePumpForCenterVolume())
				{
					aResultAll |= (int)theWashValve.OpenToRinseContainer();
				}
			}
			return (HardwareCommandResult)aResultAll;
		}

		internal HardwareCommandResult Aspirate(uint aVolume)
		{
			return Aspirate(aVolume, false, false);
		}

		internal HardwareCommandResult Aspirate(uint aVolume, bool normalSpeed, bool doWait)
		{
			AspirateCommand theCommand = new AspirateCommand();
            // normalSpeed uses the fixed 283/2000 pair, which AspirateToReducePlay also uses,
            // instead of SpeedAspirate and RampAspirate.
            if (normalSpeed)
            {
                theCommand.Speed = SpeedNormal;
                theCommand.Ramp = RampNormal;
            }
            else
            {
                SetSpeedAndRampAspirate(theCommand);
            }
			theCommand.theSyringeMotor = SyringeMotor.washSyringe;
		    theCommand.Steps = this.Steps(aVolume);
			theCommand.AllowErrorCheck = AllowErrorCheck;
			HardwareCommandResult resultAll = HardwareCommandResult.All_OK;
			this.theMachineController.RunCommand(theCommand, 0, ref resultAll);
			if (doWait)
				System.Threading.Thread.Sleep(NIVELLATION_TIME_AFTER_VALVE_ASPIRATE_MS);
			return resultAll;
		}

		internal HardwareCommandResult Dispense(uint aVolume)
		{
			return Dispense(aVolume, false, false);
		}

		internal HardwareCommandResult Dispense(uint aVolume, bool normalSpeed, bool doWait)
		{
			DispenseCommand theCommand = new DispenseCommand();
			if (normalSpeed)
			{
				theCommand.Speed = SpeedNormal;
				theCommand.Ramp = RampNormal;
			}
            else
            {
                SetSpeedAndRampDispense(theCommand);
            }
			theCommand.theSyringeMotor = SyringeMotor.washSyringe;
			theCommand.Steps = this.Steps(aVolume);
			HardwareCommandResult resultAll = HardwareCommandResult.All_OK;
			this.theMachineController.RunCommand(theCommand, 0, ref resultAll);
			if (doWait)
				System.Threading.Thread.Sleep(NIVELLATION_TIME_AFTER_VALVE_DISPENSE_MS);
			return resultAll;
		}

        internal uint SpeedNormal = 283;
        internal uint RampNormal = 2000;
        /// <summary>
        /// Defaults to true. Every command built here except DispenseCommand and
        /// MotorSetIdleCommand copies it.
        /// </summary>
        private bool _allowErrorCheck = true;

		private RinsePump()
		{
		}

		internal override HardwareCommandResult AspirateToReducePlay()
		{
			// Aspirate waits 3000 ms and the valve change 1000 ms; both results are OR-ed.
			return (HardwareCommandResult)((int)Aspirate(
                60, true, true) | OpenValveToCannula(true));
		}
		public static RinsePump GetUniqueInstance()
		{
			// Created on first call; the private constructor makes this the only way to get an
			// instance.
			if (uniqueInstance == null)
			{
				uniqueInstance = new RinsePump();
			}

			return uniqueInstance;
		}
	}
}
