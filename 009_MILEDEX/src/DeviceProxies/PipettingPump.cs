using MILEDEX.CannulaStop;
using MILEDEX.Commands;
using MILEDEX.CoreLibrary;
using MILEDEX.RunInformation;

namespace MILEDEX.DeviceProxies
{
	/// <summary>
	/// Responsible for the operation of the pipetting pump.
	/// </summary>
	internal class PipettingPump : AbstractSyringePump
	{
		public enum Speed { sNormal = 0, sLow = 1, sVerySlow = 2, sFlush = 3 };

		/// <summary>
		/// The volume of the tip which is loaded before delivery.
		/// </summary>
		internal uint TipVolume = 10;

		internal uint SpeedLow;
		internal uint RampLow;
		internal uint SpeedVerySlow;
		internal uint RampVerySlow;

		internal const int DEFAULT_WAIT_AFTERASPIRATE_PASS_TIP = 0;
		internal const int DEFAULT_WAIT_AFTER_ASPIRATE = 3000;
		internal const int FLUSH_SPEED = 400;

		private static PipettingPump uniqueInstance;
		private bool _allowErrorCheck = true;

		internal bool AllowErrorCheck
		{
			get
			{
				return _allowErrorCheck;
			}
			set
			{
				_allowErrorCheck = value;
			}
		}

		/// <summary>
		/// Setting the factor also picks the syringe size and pushes the per-microlitre factor to
		/// the aspirate and dispense commands.
		/// </summary>
		internal override double Factor_deciul_to_usteps
		{
			get			
			{
				return _Factor_deciul_to_usteps;
			}

			set
			{
				_Factor_deciul_to_usteps = value;

				// The pipetting syringe is too small for > 50 uL, Introduce a new syringe that can handle the bigger volume
				if (_Factor_deciul_to_usteps > 3000) {
					PipettingSyringeSize = 100;
				} else if (_Factor_deciul_to_usteps > 1000) {
					PipettingSyringeSize = 250;
				} else {
					PipettingSyringeSize = 500;
				}

				// Notify the command classes
				AspirateCommand.Factor_Pipettor_ul_To_uStep = Factor_deciul_to_usteps	* 10;
				DispenseCommand.Factor_Pipettor_ul_To_uStep = Factor_deciul_to_usteps	* 10;
			}
		}

		private void SetSpeedAndRamp(RunMotorCommand runMotor, Speed aSpeed, bool aspirate) {
			switch (aSpeed) {
				// Flush speed is fixed at 400 and reuses the dispense ramp.
				case Speed.sFlush:
					runMotor.Speed = FLUSH_SPEED;
					runMotor.Ramp = RampDispense;
					break;
				// Only normal speed differs between aspirating and dispensing; low and very slow
				// use the same values in both directions.
				case Speed.sNormal:
					//Check if the parameters differ from the ordinary case
					if (aspirate) {
						runMotor.Speed = SpeedAspirate;
						runMotor.Ramp = RampAspirate;
					} else {
						runMotor.Speed = SpeedDispense;
						runMotor.Ramp = RampDispense;
					}
					break;

				case Speed.sLow:
					runMotor.Speed = SpeedLow;
					runMotor.Ramp = RampLow;
					break;

				case Speed.sVerySlow:
					runMotor.Speed = SpeedVerySlow;
					runMotor.Ramp = RampVerySlow;
					break;

			}
		}


		/// <summary>
		/// Empty the contents of the syringe
		/// </summary>
		internal HardwareCommandResult EmptySyringe(Speed aSpeed)
		{
			SendSimpleStatusRI(SimpleStatusRI.StatusString.DispensingPipetting);

			GoToHomeSyringeCommand cmd = new GoToHomeSyringeCommand();
			SetSpeedAndRamp(cmd, aSpeed, false);

			// The home move uses the error-check flag; Dispense does not set it on its command.
			cmd.AllowErrorCheck = AllowErrorCheck;

			HardwareCommandResult theResult = HardwareCommandResult.All_OK;
			theMachineController.RunCommand(cmd, 2, ref theResult);
			return theResult;
		}

		/// <summary>
		/// Empty the contents of the pipetting pump
		/// </summary>
		internal HardwareCommandResult Reset()
		{
			return EmptySyringe(Speed.sFlush);
		}

		/// <summary>
		/// Default action is to dispense the contents to Cuvette
		/// </summary>
		/// <param name="Volume"></param>
		internal HardwareCommandResult Dispense(uint Volume, Speed aSpeed)
		{
			SendSimpleStatusRI(SimpleStatusRI.StatusString.DispensingPipetting);
			DispenseCommand cmd = new DispenseCommand();
			SetSpeedAndRamp(cmd, aSpeed, false);
			cmd.Steps = Steps(Volume);

			HardwareCommandResult theResult = HardwareCommandResult.All_OK;
			theMachineController.RunCommand(cmd, 0, ref theResult);
			return theResult;
		}

		internal HardwareCommandResult Aspirate(uint Volume, Speed aSpeed, int sleepTime)
		{
			SendSimpleStatusRI(SimpleStatusRI.StatusString.AspiratingPipetting);

			//When aspirating from the cell, the cell is dirty
			Machine.GetUniqueInstance().measurementDevice.theCell.IsDirty = true;
			AspirateCommand cmd = new AspirateCommand();
			SetSpeedAndRamp(cmd, aSpeed, true);
			cmd.Steps = Steps(Volume);
			cmd.AllowErrorCheck = AllowErrorCheck;

			HardwareCommandResult theResult = HardwareCommandResult.All_OK;
			theMachineController.RunCommand(cmd, 0, ref theResult);

			// Zero or a negative value skips the wait; the wait happens after the command,
			// whatever its result.
			if (sleepTime > 0)
				System.Threading.Thread.Sleep(sleepTime);

			return theResult;
		}

		internal override HardwareCommandResult AspirateToReducePlay()
		{
			// Scales 30 units to the syringe size: 30 with the 500 syringe, 15 with 250 and 6 with
			// 100.
			uint asp = (30 * PipettingSyringeSize) / 500;
			return Aspirate(asp, Speed.sLow, DEFAULT_WAIT_AFTER_ASPIRATE);
		}


		//Return the only instance that exists in this process
		internal static PipettingPump GetUniqueInstance()
		{
			// Lazy creation without locking, so the first call should come from one thread.
			if (uniqueInstance == null) {
				uniqueInstance = new PipettingPump();
			}
			return uniqueInstance;
		}

	    private PipettingPump()
	        : base()
	    {

	    }


	}// class
}// ns
