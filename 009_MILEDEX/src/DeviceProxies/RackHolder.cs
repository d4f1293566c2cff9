using System;
using MILEDEX.Commands;
using MILEDEX.AdapterLibrary;
using MILEDEX.CoreLibrary;
using MILEDEX.Common;
using MILEDEX;
using MILEDEX.Scheduling;
using MILEDEX.CannulaStop;

namespace MILEDEX.DeviceProxies
{
	/// <summary>
	/// Holds a rack which is moveable (sideways or up-down)
	/// It is also the only part of the system that can tell if there is actually a rack physically present.
	/// </summary>
	internal class RackHolder : DeviceProxy
	{
		private const uint SPEED = 300;
		private const uint RAMP = 6000;
		/// <summary>
		/// Passed to the rack manager to move the rack out or in.
		/// </summary>
		internal uint CodeAndShellOrder;
		/// <summary>
		/// Only 1 and 2 map to motors; other values make motor commands throw.
		/// </summary>
		internal int MotorCode;

		internal XYZPosition LoadPosition;
		internal XYZPosition BackPosition;
		internal XYZPosition NormalPosition;
		internal XYZPosition LockPosition;

		private Rack _theRack;
		private Cannula theCannula = Machine.GetUniqueInstance().theCannula;
		internal DispatchRackInjectedInformationDelegate OnDispatchRackInjectedInformation;

		internal uint VialChangeNotificationPattern;

		private DateTime _RackChangeRequestTime;


		//checks whether reagents can be moved from this holder just by opening and closing parts of the machine
		internal bool _rackCanBeRemoved;

		/// <summary>
		/// Static and keyed by motor code, so all holders with the same motor share these states.
		/// </summary>
		private static bool reaMotorEjected;
		private static bool hatchMotorEjected;
		private static bool ReaMotorLocked;

		public Rack theRack
		{
			get
			{
				return _theRack;
			}
		}

		/// <summary>
		/// Sets both sides of the link; the rack replaced here keeps its back link to this holder.
		/// </summary>
		public void AttachRack(Rack aRack)
		{
			_theRack = aRack;
			aRack._theRackHolder = this;
		}

		public void DetachRack(Rack aRack)
		{
			_theRack = null;
			if (aRack != null) {
				aRack._theRackHolder = null;
			}
		}

		//--------------------
		//Poll vials
		//--------------------

		private void VialsChanged(uint oldVialPattern, uint newVialPattern)
		{
			//OR with current pattern (1:nd vial in rack changed)
			VialChangeNotificationPattern |= (newVialPattern ^ oldVialPattern);
		}

		internal void StartPolling()
		{
			VialDetector theDetector = Machine.GetUniqueInstance().theVialDetector;

			// StopPolling removes this handler again; calling StartPolling twice without stopping
			// subscribes it twice.
			theDetector.OnVialsChanged += new OnVialsChangedDelegate(VialsChanged);
			theDetector.IntensePolling = true;

			// Vial polling is turned on only for a rack with vial locations; otherwise only the
			// other polling stays active.
			bool pollReagents = (theRack != null && theRack.fVialLocations.Count > 0);	//Only poll reagents if the holder holds a reagent set

			theDetector.InhibitPolling(!pollReagents, pollReagents);
		}

		internal void StopPolling()
		{
			VialDetector theDetector = Machine.GetUniqueInstance().theVialDetector;

			theDetector.OnVialsChanged -= new OnVialsChangedDelegate(VialsChanged);
			// no polling
			theDetector.IntensePolling = false;
			theDetector.InhibitPolling(true, true);	//Don't poll anything
		}

		internal DateTime RackChangeRequestTime
		{
			get
			{
				return _RackChangeRequestTime;
			}

			set
			{
				_RackChangeRequestTime = value;
			}
		}


		public bool RackCanBeRemoved
		{
			get
			{
				return _rackCanBeRemoved;
			}
		}
		//reset position and text indicator

		public void Reset()
		{
			theCannula.GotoPosition(NormalPosition);
			SetIsEjected(false);
		}


		private Motors GetHolderMotor()
		{
			if (MotorCode == 1) {
				return Motors.ReagentHolderMotor;
			} else if (MotorCode == 2) {
				return Motors.VialHolderMotor;
			} else {
				throw new Exception("No motor for this rack holder");
			}
		}

		public void Release()
		{
			MotorSetIdleCommand cmd = new MotorSetIdleCommand();
			cmd.motor = GetHolderMotor();
			HardwareCommandResult theResult = HardwareCommandResult.All_OK;
			MachineController.GetUniqueInstance().RunCommand(cmd, 1, ref theResult);
		}

		public uint GetMotorPosition(out uint encoderPosition)
		{
			GetMotorPositionCommand cmd = new GetMotorPositionCommand();
			cmd.motor = GetHolderMotor();
			HardwareCommandResult theResult = HardwareCommandResult.All_OK;
			MachineController.GetUniqueInstance().RunCommand(cmd, 1, ref theResult);
			encoderPosition = cmd.Encoder;
			return cmd.Position;
		}


		public bool RackIsPhysicallyPresent(Rack aRack)
		{
			return RackIsPhysicallyPresent(aRack, false);
		}

		public bool RackIsPhysicallyPresent(Rack aRack, bool forceDetection)
		{
			Machine theMachine = Machine.GetUniqueInstance();

			// The old hardware has one position sensor and does not use the bottle pattern.
			if (theMachine.Hardware == RENNODEXHardwareVersion.hwvOldRENNODEX) {
				return (!_rackCanBeRemoved || theMachine.GetSensor(Parameters.RACK_POSITION_SENSOR_PATTERN));
			}

			//Check alu rack
			uint bottlePattern = 0;
			if (aRack == null) {
				aRack = _theRack;
			}

			if (aRack == null) {
				// With no rack, any of the six lowest bottle bits counts as presence.
				bottlePattern = 0x3F;
			} else {
				foreach (ReagentCompositeLocation aLocation in aRack.fReagentCompositeLocations)
					if (aLocation.BottleNumber != Int32.MaxValue) {
						// Bottle numbers are one-based; bottle 3 sets bit 2, giving 0x4. Adding
						// works because each bottle number appears only once.
						bottlePattern += 1U << (aLocation.BottleNumber - 1);
					}
				foreach (ServiceCompositeLocation aLocation in aRack.fServiceCompositeLocations)
					if (aLocation.BottleNumber != Int32.MaxValue) {
						bottlePattern += 1U << (aLocation.BottleNumber - 1);
					}
				foreach (CalibratorLocation aLocation in aRack.fCalibratorLocations)
					if (aLocation.BottleNumber != Int32.MaxValue) {
						bottlePattern += 1U << (aLocation.BottleNumber - 1);
					}
				foreach (AutoControlLocation aLocation in aRack.fAutoControlLocations)
					if (aLocation.BottleNumber != Int32.MaxValue)
						bottlePattern += 1U << (aLocation.BottleNumber - 1);
			}

			// A holder whose rack cannot be removed always reports the rack as present.
			return (!_rackCanBeRemoved || ((theMachine.theVialDetector.BottlesBinary & bottlePattern) != 0));
		}

		public bool VialIsPhysicallyPresent()
		{
			Machine theMachine = Machine.GetUniqueInstance();
		    // Counts down from the highest vial number and stops at the first one found.
		    for (int vialNr = theMachine.theVialDetector.VialCount; vialNr > 0; vialNr--)
		    {
		        if (theMachine.theVialDetector.VialPresent(vialNr))
		            return true;
		    }
		    //No vial found
			return false;
		}


		internal bool IsEjected()
		{
			if (MotorCode == 1)
				return reaMotorEjected;
			else if (MotorCode == 2)
				return hatchMotorEjected;
			return false;
		}

		internal void SetIsEjected(bool isEjected)
		{
			if (MotorCode == 1)
				reaMotorEjected = isEjected;
			else if (MotorCode == 2)
				hatchMotorEjected = isEjected;
		}

		internal void SaveStatus()
		{
			DBController.GetUniqueInstance().SaveRackHolderStatus(this);
		}

		public HardwareCommandResult Mix(uint noOfTilts, bool final)
		{
			MixReagentCommand cmd = new MixReagentCommand();

			//Activate the applied motors
			// Speed that is acceptable for mechanical equipment
			cmd.Speed = theCannula.SpeedRea * 2;
			cmd.Ramp = theCannula.RampRea;
			// Number of tilts
			cmd.Tilts = noOfTilts;

			// The tilting moves the reagent axis, so its position must be found again before the
			// next move.
			theCannula.SetReaPositionUnknown();

			HardwareCommandResult theResult = HardwareCommandResult.All_OK;
			MachineController.GetUniqueInstance().RunCommand(cmd, 1, ref theResult);

			if (final) {
				theRack.HasBeenMixed = true;

				//Update any other rack of this type (two "reagents" in same holder)
				foreach (RackHolder aRackHolder in Machine.GetUniqueInstance().theRackHolders) {
					// Holders on the same motor share a mix, so their racks are marked too; this
					// needs theRack to be set when final is true.
					if (aRackHolder.MotorCode == theRack.theRackHolder.MotorCode && aRackHolder.theRack != null) {
						aRackHolder.theRack.HasBeenMixed = true;
					}
				}

                // Saves only when the rack is a reagent set; other racks change in memory but are
                // not saved.
                if (theRack is ReagentSet)
                    ((ReagentSet)theRack).SaveStatus();
				theCannula.ResetRea();
			    theCannula.GotoPosition(NormalPosition);
                SetIsEjected(false);
			}
			return theResult;
		}

		public void Open()
		{
			RackManager.GetUniqueInstance().RackOut(CodeAndShellOrder);
		}

		public void Close(string rackCode)
		{
			RackManager.GetUniqueInstance().RackIn(CodeAndShellOrder, rackCode);
		}

		internal bool GetLockedField()
		{
			//Locking of reagent holder
			if (MotorCode == 1 && ReaMotorLocked)
				return true;
			return _locked;
		}

		protected override bool GetLocked()
		{
			//Locking of reagent holder
			if (MotorCode == 1 && ReaMotorLocked)
				return true;

			//Allow the holder to be locked or that the "_locked" field reflects the locking state of the rack
			if (theRack != null) return (theRack.Locked || _locked);	//Large racks only know if they are locked or not
			return _locked;
		}

		protected override void SetLocked(bool isLocked)
		{
			//Locking of reagent holder
			if (MotorCode == 1)
				ReaMotorLocked = isLocked;

			base.SetLocked(isLocked);
		}

	}
}
