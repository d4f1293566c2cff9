/*
 * Keeps a rack's locations (reagent composites, auto controls, calibrators, vials, service
 * composites and custom bottles) and ties each attached item to its location and to this rack in
 * both directions. Every Attach method adds the location to its list only when absent, then points
 * the location at the item and the item's SampleLocation and theRack back here. The lock state and
 * the mixed and pierced states are derived from the flags, the attached items and the holder.
 * VialsChanged takes a pattern of changed vial bits, which RackHolder builds by OR-ing the XOR of
 * old and new sensor patterns, and replaces or drops vial samples to match.
 */
using MILEDEX.Common;
using MILEDEX.CoreLibrary;
using MILEDEX.AdapterLibrary;
using MILEDEX.CannulaStop;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MILEDEX.Commands;
using MILEDEX.RunInformation;
using MILEDEX.Scheduling;
using ControlSample = MILEDEX.CannulaStop.ControlSample;
using MILEDEX.AutoControlSamples;

namespace MILEDEX.DeviceProxies
{
	internal class Rack : DeviceProxy
	{
		/// <summary>
		/// Filled by AttachReagentComposite and AttachCustomBottle, each of which adds a reagent
		/// only if it is not already listed.
		/// </summary>
		internal List<Reagent> theReagents = new List<Reagent>();
		internal List<ReagentCompositeLocation> fReagentCompositeLocations = new List<ReagentCompositeLocation>();
		internal List<AutoControlLocation> fAutoControlLocations = new List<AutoControlLocation>();
		internal List<CalibratorLocation> fCalibratorLocations = new List<CalibratorLocation>();
		internal List<VialLocation> fVialLocations = new List<VialLocation>();
		internal List<ServiceCompositeLocation> fServiceCompositeLocations = new List<ServiceCompositeLocation>();
		internal List<BottlePosition> fCustomBottleLocations = new List<BottlePosition>();
		/// <summary>
		/// Static, so every rack shares the one machine handle, fetched once when the type is set
		/// up; VialsChanged reads vial sensors through it.
		/// </summary>
		protected static Machine theMachine = Machine.GetUniqueInstance();

		/// <summary>
		/// Set by the TypeCode, IsProductionRack, HasBeenMixed and HasBeenPierced setters only when
		/// the value really changes; writing the same value again leaves it as it is.
		/// </summary>
		protected bool rackStatusChanged;

		internal WashBinLocation fWashBinLocation;
		internal AboveWashBinLocation fAboveWashBinLocation;

		internal RackHolder _theRackHolder;

		protected uint _typeCode;

		public RackHolder theRackHolder
		{
			get
			{
				return _theRackHolder;
			}
		}

		public bool RackIsPhysicallyPresent()
		{
			// A rack with no holder counts as absent without asking the holder's sensors.
			return _theRackHolder != null && _theRackHolder.RackIsPhysicallyPresent(this);
		}

		public uint TypeCode
		{
			get
			{
				return _typeCode;
			}

			set
			{
				if (_typeCode != value) {
					_typeCode = value;
					rackStatusChanged = true;
				}
			}
		}

		public List<CalibratorLocation> calibratorLocations
		{
			get
			{
				return fCalibratorLocations;
			}
		}

		/// <summary>
		/// Short-circuits on the first lock found; empty lists add nothing. GetLockedField is used
		/// for the holder because the holder's own GetLocked consults this rack's Locked in turn.
		/// </summary>
		protected override bool GetLocked()
		{
			if (_locked) {
				return true;
			}

			foreach (ReagentCompositeLocation aLocation in fReagentCompositeLocations) {
				if (aLocation.theReagentComposite != null && aLocation.theReagentComposite.Locked) {
					return true;
				}
			}
			foreach (AutoControlLocation aLocation in fAutoControlLocations) {
				if (aLocation.theAutoControlSample != null && aLocation.theAutoControlSample.Locked) {
					return true;
				}
			}
			foreach (CalibratorLocation aLocation in calibratorLocations) {
				if (aLocation.calibrator != null && aLocation.calibrator.Locked) {
					return true;
				}
			}
			foreach (VialLocation aLocation in fVialLocations) {
				if (aLocation.theMicrovial != null && aLocation.theMicrovial.Locked) {
					return true;
				}
			}
			foreach (ServiceCompositeLocation aLocation in fServiceCompositeLocations) {
				if (aLocation.theServiceComposite != null && aLocation.theServiceComposite.Locked) {
					return true;
				}
			}
			if (theRackHolder != null && theRackHolder.GetLockedField()) {
				return true;
			}

			return false;
		}

		public bool IsProductionRack
		{
			get
			{
				return _isProductionRack;
			}

			set
			{
				if (_isProductionRack != value) {
					_isProductionRack = value;
					rackStatusChanged = true;
				}
			}
		}

		internal bool HasBeenMixed
		{
			get
			{
				// Custom-bottle racks are mixed when the flag is set or no unpierced
				// ReagentComposite bottle remains; for example, two bottles with one unpierced
				// reagent composite give false. Other racks: production racks always count as
				// mixed, the rest follow the flag.
				if (fCustomBottleLocations.Count > 0) {
					if (_hasBeenMixed)
						return true;
					foreach (BottlePosition bp in fCustomBottleLocations) {
						//If any of the reagents is unmixed -> Return false
						if (bp.PresentSolution != null && !bp.HasBeenPierced && bp.PresentSolution is ReagentComposite)
							return false;
					}
					return true;
				} else
					if (!_isProductionRack) {
					return _hasBeenMixed;
				} else {
					return true;
				}
			}

			set
			{
				if (_hasBeenMixed != value) {
					_hasBeenMixed = value;
					rackStatusChanged = true;
				}
			}
		}

		internal bool HasBeenPierced
		{
			get
			{
				// Any bottle holding a solution that is not yet pierced makes the whole rack
				// unpierced, whatever the stored flag says.
				foreach (BottlePosition bp in fCustomBottleLocations) {
					if (bp.PresentSolution != null && !bp.HasBeenPierced) {
						return false;
					}
				}
				// A non-production rack not flagged as pierced is treated as pierced when its
				// holder reports that the rack cannot be removed.
				if (!_isProductionRack && !_hasBeenPierced) {
					return !theRackHolder.RackCanBeRemoved;
				} else {
					return true;
				}
			}

			set
			{
				if (_hasBeenPierced != value) {
					_hasBeenPierced = value;
					rackStatusChanged = true;
				}
			}
		}

		private bool _isProductionRack;
		private bool _hasBeenMixed;
		private bool _hasBeenPierced;


		internal virtual void DoSaveStatus()
		{
			DBController theController = DBController.GetUniqueInstance();
		}

		internal void SaveStatus()
		{
			DoSaveStatus();
		}

		//Calculation of the expire date made available to interested parties
		public DateTime ObtainedExpireDate(TimeSpan life)
		{
			// The base calculation returns DateTime.MinValue; subclasses supply the real date
			// through DoGetObtainedExpireDate.
			return DoGetObtainedExpireDate(life);
		}
		protected virtual DateTime DoGetObtainedExpireDate(TimeSpan life)
		{
			return DateTime.MinValue;
		}


		internal virtual void DoUpdateRackRI(RackRI ri)
		{
			// Copies the derived getters rather than the raw fields, so the run information gets
			// the computed mixed and pierced states.
			ri.HasBeenMixed = HasBeenMixed;
			ri.HasBeenPierced = HasBeenPierced;
			ri.IsProductionRack = IsProductionRack;

		}

		internal void UpdateRackRI(RackRI ri)
		{
			DoUpdateRackRI(ri);
		}

		internal Reagent GetReagent(string reagentTypeName)
		{
			// Linear search on the reagent type's Code; returns the first match or null when none
			// matches.
			foreach (Reagent tReagent in theReagents) {
				if (tReagent.theReagentType.Code == reagentTypeName) {
					return tReagent;
				}
			}
			return null;
		}

		private void AttachMDVial(VialLocation location, MDSample vial)
		{

			// A MinValue timestamp means the location has no time of its own, so the holder's rack
			// change request time is used instead.
			if (location.TimeStamp.Equals(DateTime.MinValue)) {
				vial.Timestamp = theRackHolder.RackChangeRequestTime;
			} else {
				vial.Timestamp = location.TimeStamp;
			}

			vial.VialID = location.VialID;
			vial.VialNr = location.VialNumber;
			// The vial ID and the operator identity move from the location onto the vial and are
			// cleared on the location, so a later attach at the same place does not reuse them.
			location.VialID = null;

			vial.operatorIdentity = location.operatorIdentity;
			location.operatorIdentity = "";

			if (!fVialLocations.Contains(location)) {
				fVialLocations.Add(location);
			}

			// Marks the location as a regular sample position, so VialsChanged later creates an
			// MDSample here rather than a control.
			location.ControlSample = false;
			if (vial != null) {
				location.theMicrovial = vial;
				vial.SampleLocation = location;
				vial.theRack = this;
			}
		}

		internal void AttachCalibrator(CalibratorLocation location, Calibrator calib)
		{
			if (!fCalibratorLocations.Contains(location)) {
				fCalibratorLocations.Add(location);
			}

			if (calib != null) {
				location.calibrator = calib;
				calib.SampleLocation = location;
				calib.theRack = this;
			}
		}

		internal void AttachControl(VialLocation location, CannulaStop.ControlSample control)
		{
			control.Timestamp = theRackHolder.RackChangeRequestTime;
			control.operatorIdentity = location.operatorIdentity;
			location.operatorIdentity = "";
			if (!fVialLocations.Contains(location)) {
				fVialLocations.Add(location);
			}

			// Marks the location as a control position, so VialsChanged recreates a ControlSample
			// here after a vial change.
			location.ControlSample = true;
			if (control != null) {
				location.theMicrovial = control;
				control.SampleLocation = location;
				control.theRack = this;
			}
		}

		internal void AttachAutoControl(AutoControlLocation location, AutoControlSample autoControl)
		{
			if (theRackHolder != null) {
				autoControl.Timestamp = theRackHolder.RackChangeRequestTime;
			} else {
				autoControl.Timestamp = DateTime.Now;
			}

			if (!fAutoControlLocations.Contains(location)) {
				fAutoControlLocations.Add(location);
			}
			location.theAutoControlSample = null;

			if (autoControl != null) {
				location.theAutoControlSample = autoControl;
				autoControl.SampleLocation = location;
				autoControl.theRack = this;
			}
		}

		internal void AttachServiceComposite(ServiceComposite theComposite,
			ServiceCompositeLocation location)
		{
			if (!fServiceCompositeLocations.Contains(location)) {
				fServiceCompositeLocations.Add(location);
			}

			if (theComposite != null) {
				location.theServiceComposite = theComposite;
				theComposite.SampleLocation = location;
				theComposite.theRack = this;
			}
		}

		internal void AttachReagentComposite(Reagent reag, ReagentCompositeLocation location,
			ReagentComposite composite)
		{
			if (!theReagents.Contains(reag)) {
				theReagents.Add(reag);
			}

			// The composite is added to the reagent's own list only once.
			if ((composite != null) && (!reag.theReagentComposite.Contains(composite))) {
				reag.theReagentComposite.Add(composite);
			}

			// Like the other attach methods, this adds the location only when it is not already
			// listed.
			if (!fReagentCompositeLocations.Contains(location)) {
				fReagentCompositeLocations.Add(location);
			}

			if (composite != null) {
				location.theReagentComposite = composite;
				composite.SampleLocation = location;
				composite.theRack = this;
			}
		}

		internal void AttachCustomBottle(Reagent reag, BottlePosition location, AbstractSynthesizedSolution solution)
		{
			if (!fCustomBottleLocations.Contains(location)) {
				fCustomBottleLocations.Add(location);
			}

			// The position's solution is replaced even when the new one is null, which empties the
			// bottle position before the early return below.
			location.PresentSolution = solution;

			if (solution == null) return;

			solution.SampleLocation = location;
			solution.theRack = this;

			// Reagent composites register their reagent as AttachReagentComposite does; auto
			// controls are stamped with the holder's rack change time, or the current time when
			// there is no holder.
			if (solution is ReagentComposite) {
				if (!theReagents.Contains(reag)) {
					theReagents.Add(reag);
				}
				if ((solution != null) && (!reag.theReagentComposite.Contains((ReagentComposite)solution))) {
					reag.theReagentComposite.Add((ReagentComposite)solution);
				}
			} else if (solution is AutoControlSample) {
				if (theRackHolder != null) {
					((AutoControlSample)solution).Timestamp = theRackHolder.RackChangeRequestTime;
				} else {
					((AutoControlSample)solution).Timestamp = DateTime.Now;
				}
			}
		}

		//Check if vials are physically present or not
		internal void VialsChanged(uint changeNotificationPattern)
		{
			// The list index is both the bit index in the pattern and, plus one, the sensor
			// number; for example index 2 reads sensor 3 and tests mask 0x4.
			for (int bit = 0; bit < fVialLocations.Count; bit++) {
				VialLocation vl = fVialLocations[bit];
				// When the sensor reports a vial, only a set change bit triggers a swap: the old
				// sample is invalidated and a new one of the same kind is attached unless the
				// location is blocked.
				if (theMachine.GetVialSensor(bit + 1)) {
					//Check the notification pattern only contains bits pertaining to real vials
					//But even if it doesn't contain a real change, if the vial is inserted and no vial was found at this location, notify the change
					if ((changeNotificationPattern & (1 << bit)) > 0) {
						// Remove any vial that might be here
						if (vl.theMicrovial != null) {
							// Invalidate run information for microvial
							vl.theMicrovial.Valid = false;
							vl.theMicrovial = null;
						}
						//Insert goods only in cleared (no sample) location
						//Cleared locations are only the rack change position for user and not any position where an analysis is running
						//The change may only occur from the user
						if (!vl.Blocked) {
							// The ControlSample flag left by the previous attach decides which
							// kind of sample is recreated.
							if (vl.ControlSample == true) {
								AttachControl(vl, new MILEDEX.CannulaStop.ControlSample());
							} else {
								AttachMDVial(vl, new MILEDEX.CannulaStop.MDSample());
							}
						}
					}
				} else if (vl.theMicrovial != null) {
					// Invalidate run information for microvial
					vl.theMicrovial.Valid = false;
					// No vial at the sensor: any sample still linked here is invalidated and
					// detached.
					vl.theMicrovial = null;
				}
			}
		}
	}
}
