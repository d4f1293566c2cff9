/*
 * Models the fluids the instrument draws from and the locations they sit at. Sample keeps the
 * remaining volume, the measured concentrations, a count of pending analyses and the current
 * location. Setting the location goes through the virtual DoSetSampleLocation, where each subclass
 * rejects location types it cannot occupy. Each time volume is decreased, the subclass's volume
 * checks run, and ReagentComposite can raise a low-volume run information from there. The location
 * classes extend XYZPosition and chain their AssignTo overrides, so XYZPosition.Assign copies each
 * level's fields whenever the destination is of that level's type.
 */
using System;
using System.Collections.Generic;

using MILEDEX.CoreLibrary;
using MILEDEX.Chemistry;
using MILEDEX.CannulaStop;
using MILEDEX.Data;
using MILEDEX.DeviceProxies;

namespace MILEDEX.CannulaStop
{
	/// <summary>
	/// Base for all aspiratable fluids. Volume is an unsigned count that is clamped at zero, never
	/// wrapped.
	/// </summary>
	public abstract class Sample: LockableResource, IPosition
	{
		/// <summary>
        /// Program changes this when there has been a effect on the sample (i.e. the sample has been aspirated)
		/// </summary>
		public DateTime Timestamp;

		/// <summary>
		/// Used to keep track on if the sample has been updated or not
		/// </summary>
		internal bool DBUpdated;

		/// <summary>
		/// Shared with any thread that calls AddAnalyteConcentration. Adds take lock(this), so
		/// other users of the list should lock the same object.
		/// </summary>
		internal List<AnalyteConcentration> MeasuredAnalyteConcentrations = new List<AnalyteConcentration>();

		public void AddAnalyteConcentration(Analyte anAnalyte, double aConcentration)
		{
			// Uses the same lock object as the waiting-analysis counter below.
			lock (this)
			{
				MeasuredAnalyteConcentrations.Add(new AnalyteConcentration(anAnalyte, aConcentration));
			}
		}

		internal bool Valid = true;

		/// <summary>
        /// Remaining volume in this sample
		/// </summary>
		protected uint _remainingVolume = 0;

		/// <summary>
        /// Remaining volume in this sample
		/// </summary>
		public uint RemainingVolume
		{
			get {return _remainingVolume;}
		}

		/// <summary>
		/// Does a volume check when volume has been aspirated. When volume is low, a run information will be sent or the current run aborted
		/// </summary>
		protected virtual void DoVolumeChecks()
		{}

		/// <summary>
		/// Reduces the remaining available volume
		/// </summary>
		/// <param name="aVolume">Volume to reduce remaining volume by</param>
		public void DecreaseRemainingVolume(uint aVolume)
		{
			// Clamps instead of subtracting when the request is at least the remaining volume,
			// because uint subtraction would wrap. For example, 30 remaining minus 50 gives 0, not
			// a value near uint.MaxValue.
			if( _remainingVolume > aVolume)
			{
				_remainingVolume -= aVolume;
			}
			else
			{
				_remainingVolume = 0;
			}
			// Marks the sample as changed since the last persisted state, so the new volume is
			// seen as needing a database update.
			DBUpdated = false;
			// Runs after the new volume is stored, so overrides see the reduced RemainingVolume.
			// It runs on every decrease, so a warning raised there repeats while the volume stays
			// low.
			DoVolumeChecks();
		}

		/// <summary>
		/// Unlike DecreaseRemainingVolume, this neither clears DBUpdated nor runs the volume
		/// checks.
		/// </summary>
		public void SetRemainingVolume(uint aVolume)
		{
			_remainingVolume = aVolume;
		}

		public bool QueryVolume(uint aVolume)
		{
			// An exact match counts as enough: with 50 remaining, QueryVolume(50) is true and
			// QueryVolume(51) is false.
			return _remainingVolume >= aVolume;
		}

		/// <summary>
		/// Counter of analyses still queued on this sample. It is only touched under lock(this).
		/// </summary>
		private int _waitingAnalysis = 0;

		public void AddWaitingAnalysis()
		{
			lock (this)
			{
				_waitingAnalysis++;
			}
		}

		public void RemoveWaitingAnalysis()
		{
			lock (this)
			{
				_waitingAnalysis--;
			}
		}

		public int GetWaitingAnalysisCount()
		{
			lock (this)
			{
				return _waitingAnalysis;
			}
		}

        /// <summary>
        /// If solution type has been prepared this returns true. If more steps are needed this method should return false until all steps are completed.
        /// </summary>
		internal virtual bool HasBeenPrepared()
		{
			// The default has no preparation steps. AbstractSynthesizedSolution and
			// ServiceComposite override this with rack-based conditions.
			return true;
		}

		/// <summary>
		/// The rack the sample is on 
		/// </summary>
        internal Rack theRack = null;

		/// <summary>
		/// Hook behind the SampleLocation setter. Overrides validate the type and then call this
		/// base version to store the value.
		/// </summary>
		protected virtual void DoSetSampleLocation(SensorPosition location)
		{
			_sampleLocation = location;
		}
		protected SensorPosition _sampleLocation = null;

		public SensorPosition SampleLocation
		{
			get { return _sampleLocation; }
			// Assigning routes through the virtual hook, so a wrong location type throws here for
			// subclasses that restrict it.
			set { DoSetSampleLocation(value); }
		}
		/// <summary>
		/// The base version returns the stored object itself. Several subclasses instead return a
		/// read-only shallow clone.
		/// </summary>
		public virtual XYZPosition GetPosition()
		{
			return _sampleLocation;
		}
	}
	/// <summary>
	/// Position sensed by a microswitch.
	/// </summary>
	public class SensorPosition : XYZPosition
	{
		/// <summary>
		/// Adjustment of the Z-sensor.
		/// </summary>
		internal static int ZSensorOffset;

		/// <summary>
		/// The piercing position is set with this number of steps z-down from the sensed position.
		/// </summary>
		protected uint _stepsAfterSensor;
		/// <summary>
		/// Adds the shared static Z-sensor adjustment to the stored steps, computed in long. For
		/// example, 200 stored steps with ZSensorOffset 5 reads as 205, and with -5 reads as 195.
		/// </summary>
		protected virtual uint GetStepsAfterSensor()
		{
			return (uint)((long)_stepsAfterSensor + ZSensorOffset);
		}
		public uint StepsAfterSensor
		{
			get { return GetStepsAfterSensor();}
        }
		internal void SetStepsAfterSensor(uint newValue)
		{
			_stepsAfterSensor = newValue;
		}
		internal SensorPosition() {}
		internal SensorPosition(bool readOnly, uint posX, bool useRea, uint posRea, bool useHatch, uint posHatch,
			bool useZ, uint posZ, uint stepsAfterSensor)
			: base(readOnly, posX, useRea, posRea, useHatch, posHatch, useZ, posZ)
		{
			_stepsAfterSensor = stepsAfterSensor;
		}
		/// <summary>
		/// Copies the steps only when the source is itself a SensorPosition. Otherwise they stay at
		/// the default of 0.
		/// </summary>
		internal SensorPosition(bool readOnly, XYZPosition copyFrom)
			: base(readOnly, copyFrom)
		{
			if (copyFrom is SensorPosition)
				_stepsAfterSensor = ((SensorPosition) copyFrom)._stepsAfterSensor;
		}

		internal override bool DoEquals(XYZPosition anotherPosition)
		{
			// Called from XYZPosition.Equals only after the runtime types match, so the as-cast
			// yields a SensorPosition there. The comparison uses offset-adjusted steps.
			return base.DoEquals(anotherPosition)
				&& (anotherPosition as SensorPosition).StepsAfterSensor == this.StepsAfterSensor;
		}

		/// <summary>
		/// Copies the raw steps, not the adjusted value, so the static offset is applied only once
		/// when read.
		/// </summary>
		protected override void AssignTo(XYZPosition dest)
		{
			base.AssignTo(dest);
			if (dest is SensorPosition)
				((SensorPosition)dest)._stepsAfterSensor = this._stepsAfterSensor;
		}
	}

	public class NormalPosition : SensorPosition { }

	internal class AirPosition : XYZPosition { }

    internal class LockPosition : SensorPosition {}
    internal class WashBinLocation : SensorPosition {}
    internal class AboveWashBinLocation : SensorPosition { }
	/// <summary>
	/// Bottle slot whose PresentSolution change resets the pierced flag and notifies a listener.
	/// </summary>
	internal class BottlePosition : GenericBottleLocation
	{
		/// <summary>
		/// Bottle position has been used since?
		/// </summary>
		internal DateTime StartUsage;
		internal delegate void OnPresentSolutionChangedDelegate(BottlePosition sender);
		internal OnPresentSolutionChangedDelegate OnPresentSolutionChanged;
		protected AbstractSynthesizedSolution _presentSolution;
		internal AbstractSynthesizedSolution PresentSolution
		{
			get { return _presentSolution; }
			set
			{
				// Reference comparison: assigning the same solution again neither resets piercing
				// nor raises the event.
				if (_presentSolution != value)
				{
					_presentSolution = value;
					// A newly placed solution has not been pierced yet, so the flag is cleared
					// before listeners run.
					HasBeenPierced = false;
					if (OnPresentSolutionChanged != null)
						OnPresentSolutionChanged(this);
				}
			}
		}
		/// <summary>
		/// Starts in the EmptyNotSure status until something sets it.
		/// </summary>
		internal RunInformation.BottlePositionStatus bottleStatus = RunInformation.BottlePositionStatus.EmptyNotSure;

		/// <summary>
		/// If a reagent samples that include an analyte blocked by the When-To-Use
		/// criteria this variable will be true.
		/// </summary>
		internal bool BlockedByReagentSet = false;

		/// <summary>
		/// Priority of the current composite bottle, when there are several
		/// fluids in use of follow the priority list to select what to use. High means
		/// will use.
		/// </summary>
		internal byte Priority = 0;

		/// <summary>
        /// true if this position has been pierced. used for button piercing
		/// </summary>
		internal bool HasBeenPierced = false;

		public BottlePosition()
		{
		}
	}

	/// <summary>
	/// A control location always reports itself active, unlike VialLocation.
	/// </summary>
	internal class ControlLocation : AbstractMicrovialLocation
	{
		internal ControlSample theControlSample;

		internal override bool Active()
		{
			return true;
		}

		protected override void AssignTo(XYZPosition dest)
		{
			base.AssignTo(dest);
			// Passes the control sample reference on, so source and destination share the same
			// object.
			if(dest is ControlLocation)
				((ControlLocation)dest).theControlSample = theControlSample;
		}
    }
	/// <summary>
	/// Base for microvial locations. Each subclass decides what makes it active.
	/// </summary>
	internal abstract class AbstractMicrovialLocation : SensorPosition
	{
		internal abstract bool Active();
    }
	/// <summary>
	/// Synthesized solutions compare themselves with bottle info through IsSameSolutionType and
	/// describe themselves through DoCreateBottleInfo. Both are reached through public wrappers.
	/// </summary>
	public abstract class AbstractSynthesizedSolution : Sample
	{
		public MILEDEX.CoreLibrary.CalibratorType theCalibratorType;

		protected abstract MILEDEX.ViewLibrary.DataClasses.AbstractBottleInfo DoCreateBottleInfo();

		/// <summary>
		/// Public entry point. Each subclass picks the concrete bottle info type and fills its
		/// code.
		/// </summary>
		public MILEDEX.ViewLibrary.DataClasses.AbstractBottleInfo CreateBottleInfo()
		{
			return DoCreateBottleInfo();
		}
		public virtual AbstractSynthesizedSolution Clone()
		{
			return null;
		}

		protected abstract bool IsSameSolutionType(MILEDEX.ViewLibrary.DataClasses.AbstractBottleInfo bottleInfo);

		public bool SameSolutionType(MILEDEX.ViewLibrary.DataClasses.AbstractBottleInfo bottleInfo)
		{
			return IsSameSolutionType(bottleInfo);
		}
		internal override bool HasBeenPrepared()
		{
			// Prepared only once the sample is on a rack that has been both mixed and pierced.
			// Without a rack it is false.
			return theRack != null && theRack.HasBeenMixed && theRack.HasBeenPierced;
		}
    }

	internal class AbstractVialSample : Sample
	{
		protected override void DoSetSampleLocation(SensorPosition location)
		{
			// A null location is not a VialLocation, so clearing the location on a vial sample
			// throws too.
			if (!(location is VialLocation))
				throw new ApplicationException("Must be a VialLocation!");
			base.DoSetSampleLocation(location);
		}
		public override XYZPosition GetPosition()
		{
			// Returns a read-only copy, so the Set methods on it throw and cannot move the stored
			// location.
			return _sampleLocation.ShallowClone(true);
		}
		internal bool AnalyteShallBeAnalyzed(Analyte anAnalyte)
		{
			// With no location set this answers false. Otherwise the vial's usage filter and
			// blocked list decide.
			return _sampleLocation != null && (_sampleLocation as VialLocation).AnalyteShallBeAnalyzed(anAnalyte);
		}
    }

	internal class AutoControlLocation : GenericBottleLocation
	{
		internal MILEDEX.AutoControlSamples.AutoControlSample theAutoControlSample;
		protected override void AssignTo(XYZPosition dest)
		{
			base.AssignTo(dest);
			if (dest is AutoControlLocation)
				((AutoControlLocation)dest).theAutoControlSample = theAutoControlSample;
		}
    }

	internal class BlankSample : Sample
	{
		protected override void DoSetSampleLocation(SensorPosition location)
		{
			if (!(location is WashBinLocation))
				throw new ApplicationException("Must be a WashBinLocation!");
			base.DoSetSampleLocation(location);
		}
	}
	public class Calibrator : AbstractSynthesizedSolution
	{
		public string LotNumber = "";
		protected override void DoSetSampleLocation(SensorPosition location)
		{
			// Null is accepted, so a calibrator can be detached from its location.
			if (location == null || location is CalibratorLocation || location is BottlePosition)
				base.DoSetSampleLocation(location);
			else
				throw new ApplicationException("Must be a CalibratorLocation or BottlePosition");
		}
		public override XYZPosition GetPosition()
		{
			return _sampleLocation.ShallowClone(true);
		}
		protected override void DoVolumeChecks()
		{
			uint delta = RemainingVolume;
			// 10% of nominal value 
			uint tenPercent = theCalibratorType.Capacity / 10;
        }

        protected override MILEDEX.ViewLibrary.DataClasses.AbstractBottleInfo DoCreateBottleInfo()
		{
			// Tags the bottle info with the calibrator type code. IsSameSolutionType relies on the
			// same code.
			MILEDEX.ViewLibrary.DataClasses.AbstractBottleInfo anAbstractBottleInfo = new MILEDEX.ViewLibrary.DataClasses.BottleInfo_Calibrator();
			anAbstractBottleInfo.SolutionIDCode = theCalibratorType.Code;
			return anAbstractBottleInfo;
		}
		public override AbstractSynthesizedSolution Clone()
		{
			// MemberwiseClone copies references, so the clone shares its location object and
			// measured-concentration list with the original.
			return (Calibrator) this.MemberwiseClone();
		}

		protected override bool IsSameSolutionType(MILEDEX.ViewLibrary.DataClasses.AbstractBottleInfo bottleInfo)
		{
			// Both the bottle info kind and the calibrator type code must match.
			return bottleInfo is MILEDEX.ViewLibrary.DataClasses.BottleInfo_Calibrator
				&& bottleInfo.SolutionIDCode == theCalibratorType.Code;
		}
    }

	internal class CalibratorLocation : GenericBottleLocation
	{
		internal Calibrator calibrator;
		protected override void AssignTo(XYZPosition dest)
		{
			base.AssignTo(dest);
			if (dest is CalibratorLocation)
				((CalibratorLocation)dest).calibrator = calibrator;
		}
    }

	internal class CleaningFluid : ServiceComposite
	{
		/// <summary>
		/// definition of valid cleaning fluids in the system
		/// </summary>
		public enum CleaningFluidType
		{
			cftHypoclorite = 1,
			cftNitricAcid = 2,
			cftUnknown = 0,
		};
		public CleaningFluidType FluidType;
		protected override MILEDEX.ViewLibrary.DataClasses.AbstractBottleInfo DoCreateBottleInfo()
		{
			MILEDEX.ViewLibrary.DataClasses.AbstractBottleInfo anAbstractBottleInfo = new MILEDEX.ViewLibrary.DataClasses.BottleInfo_ProductionTestComposite();
			// Only the two named fluid types get a code. cftUnknown, or any other value, leaves
			// SolutionIDCode as the new object set it.
			switch (FluidType)
			{
				case CleaningFluidType.cftHypoclorite:
					anAbstractBottleInfo.SolutionIDCode = "Hypoclorite";
					break;
				case CleaningFluidType.cftNitricAcid:
					anAbstractBottleInfo.SolutionIDCode = "NitricAcid";
					break;

			}
			return anAbstractBottleInfo;
		}

		protected override bool IsSameSolutionType(MILEDEX.ViewLibrary.DataClasses.AbstractBottleInfo bottleInfo)
		{
			// The base check ensures the kind matches. The code is then compared with the one this
			// fluid type would produce.
			return base.IsSameSolutionType(bottleInfo)
				&& bottleInfo.SolutionIDCode == DoCreateBottleInfo().SolutionIDCode;
		}
    }

	internal class ControlSample : AbstractVialSample
	{
		public string operatorIdentity = "";
	}

	internal class GenericBottleLocation : SensorPosition
	{
		internal SensorPosition PiercingPosition;
		protected override void AssignTo(XYZPosition dest)
		{
			base.AssignTo(dest);
			// Gives the destination its own read-only copy of the piercing position instead of
			// sharing the source's object.
			if (dest is GenericBottleLocation)
				((GenericBottleLocation) dest).PiercingPosition = PiercingPosition.ShallowClone(true) as SensorPosition;
        }
    }

	internal class MDSample : AbstractVialSample
	{
		internal string VialID;
		internal int VialNr;
		internal string operatorIdentity = "";
	}

    internal class ReagentComposite : AbstractSynthesizedSolution
	{
		/// <summary>
		/// Threshold in whole injections below which a low-reagent warning is sent.
		/// </summary>
		private const int NO_OF_REMAINING_INJECTIONS_WHEN_STARTING_TO_WARN = 15;

		public MILEDEX.CoreLibrary.ReagentCompositeType theReagentCompositeType;
	
		protected override void DoSetSampleLocation(SensorPosition location)
		{
			if (location == null || location is ReagentCompositeLocation || location is BottlePosition)
				base.DoSetSampleLocation(location);
			else
				throw new ApplicationException("Must be a ReagentCompositeLocation or BottlePosition!");
        }
        protected override void DoVolumeChecks()
		{
			// Estimates the injections left at the normal linearity interval. For example, 700
			// remaining at 50 per injection gives 14, which is below 15, so a warning is sent.
			if (RemainingVolume / theReagentCompositeType.GetVolumePerInjection(CoreLibrary.LinearityInterval.Normal) < NO_OF_REMAINING_INJECTIONS_WHEN_STARTING_TO_WARN)
			{
				var reagentWarningVolumeRI = new RunInformation.ReagentWarningVolumeRI();
				reagentWarningVolumeRI.ReagentCode = theReagentCompositeType.theReagentType.Code;
				reagentWarningVolumeRI.ReagentCompositeCode = theReagentCompositeType.Code;
				reagentWarningVolumeRI.RemainingVolume = RemainingVolume;
				// Reports the same estimate as used in the check, converted to uint. In the
				// example above it is 14.
				reagentWarningVolumeRI.RemainingInjections =
					(uint) (RemainingVolume / theReagentCompositeType.GetVolumePerInjection(CoreLibrary.LinearityInterval.Normal));

                // Sent through the singleton view facade, so the warning goes out from whatever
                // thread decreased the volume.
                CoreLibrary.ViewFacade.GetUniqueInstance().DispatchRunInformation(reagentWarningVolumeRI);
            }
        }
        public override XYZPosition GetPosition()
		{
			return _sampleLocation.ShallowClone(true);
		}

		public override AbstractSynthesizedSolution Clone()
		{
			return (ReagentComposite)this.MemberwiseClone();
		}

		protected override MILEDEX.ViewLibrary.DataClasses.AbstractBottleInfo DoCreateBottleInfo()
		{
			// Carries both the composite code and its analyte's code, and IsSameSolutionType
			// compares both.
			return new MILEDEX.ViewLibrary.DataClasses.BottleInfo_ReagentComposite()
				{ SolutionIDCode = theReagentCompositeType.Code, analyteCode = theReagentCompositeType.theReagentType.theAnalyte.Code };
		}

		protected override bool IsSameSolutionType(MILEDEX.ViewLibrary.DataClasses.AbstractBottleInfo bottleInfo)
		{
			// A match needs the bottle info kind, the composite code and the analyte code to
			// agree.
			return bottleInfo is MILEDEX.ViewLibrary.DataClasses.BottleInfo_ReagentComposite
				&& bottleInfo.SolutionIDCode == theReagentCompositeType.Code
				&& ((MILEDEX.ViewLibrary.DataClasses.BottleInfo_ReagentComposite) bottleInfo).analyteCode == theReagentCompositeType.theReagentType.theAnalyte.Code;
		}
    }

	internal class ReagentCompositeLocation : GenericBottleLocation
	{
		internal ReagentComposite theReagentComposite;
		protected override void AssignTo(XYZPosition dest)
		{
			base.AssignTo(dest);
			if (dest is ReagentCompositeLocation)
				((ReagentCompositeLocation)dest).theReagentComposite = theReagentComposite;
		}
    }

    internal class ServiceComposite : AbstractSynthesizedSolution
	{
		protected override void DoSetSampleLocation(SensorPosition location)
		{
			if (location == null || location is ServiceCompositeLocation || location is BottlePosition)
				base.DoSetSampleLocation(location);
			else
				throw new ApplicationException("Must be a ServiceCompositeLocation or BottlePosition!");
		}

		protected override MILEDEX.ViewLibrary.DataClasses.AbstractBottleInfo DoCreateBottleInfo()
		{
			return new MILEDEX.ViewLibrary.DataClasses.BottleInfo_ProductionTestComposite();
		}

		protected override bool IsSameSolutionType(MILEDEX.ViewLibrary.DataClasses.AbstractBottleInfo bottleInfo)
		{
			return bottleInfo is MILEDEX.ViewLibrary.DataClasses.BottleInfo_ProductionTestComposite;
		}

		internal override bool HasBeenPrepared()
		{
			// Service composites need only to be on a rack. Mixing and piercing are not required.
			return theRack != null;
		}
	}

	internal class ServiceCompositeLocation : GenericBottleLocation
	{
		internal ServiceComposite theServiceComposite;
		protected override void AssignTo(XYZPosition dest)
		{
			base.AssignTo(dest);
			if (dest is ServiceCompositeLocation)
				((ServiceCompositeLocation)dest).theServiceComposite = theServiceComposite;
		}
    }
	internal class VialLocation : AbstractMicrovialLocation
	{
		/// <summary>
		/// Sample name
		/// </summary>
		internal string VialID;
		internal string operatorIdentity = "";
		internal PatientAdmission activePatientAdmission;
        /// <summary>
        /// Blocked for external clients (CLI/CLIA)
        /// </summary>
        internal bool Blocked;
        /// <summary>
        /// Control serum
        /// </summary>
        internal bool ControlSample;
        /// <summary>
        /// Activeated internally at sampling point, only for runtime not for serializing
        /// </summary>
        internal AbstractVialSample theMicrovial;
		internal string CatheterLocation = "";
		/// <summary>
		/// Sampling time
		/// </summary>
		internal DateTime TimeStamp = DateTime.MinValue;

        /// <summary>
        /// Builds a new array under the lock, so the caller gets a snapshot that later block or
        /// unblock calls do not change.
        /// </summary>
        internal string[] BlockedAnalytesAsStringArray()
        {
			lock (_blockedAnalytes)
			{
				if (_blockedAnalytes.Count == 0)
					return new string[] {};
				string[] items = new string[_blockedAnalytes.Count];
				for (int i = 0; i < _blockedAnalytes.Count; i++)
				{
					Analyte aAnalyte = _blockedAnalytes[i];
					items[i] = aAnalyte.Code;
				}
				return items;
			}				
        }
        internal void BlockAnalyte(Analyte anAnalyte)
        {
			if (anAnalyte == null)
				return;

			lock (_blockedAnalytes)
			{
				// Contains uses Analyte.Equals, which compares Code, so a second analyte object
				// with the same code is not added again.
				if (!_blockedAnalytes.Contains(anAnalyte))
					_blockedAnalytes.Add(anAnalyte);
			}
        }
        internal void UnBlockAnalyte(Analyte anAnalyte)
        {
            if (anAnalyte == null)
				return;

			lock (_blockedAnalytes)
			{
				// Walks backwards so that RemoveAt does not shift unvisited items. Every entry
				// equal by Code is removed.
				for (int aAnalyteIndex = _blockedAnalytes.Count - 1; aAnalyteIndex >= 0; aAnalyteIndex--)
				{
					if (_blockedAnalytes[aAnalyteIndex].Equals(anAnalyte))
						_blockedAnalytes.RemoveAt(aAnalyteIndex);
				}
			}
        }
		internal bool AnalyteShallBeAnalyzed(Analyte anAnalyte)
		{
			// Enabled is true when the analyte's UsageFilter is at least the machine's. For
			// example, an analyte at 2 with the machine at 3 is skipped before the blocked list is
			// checked.
			if(! anAnalyte.Enabled(Machine.GetUniqueInstance().UsageFilter) )
				return false; 
			
			lock (_blockedAnalytes)
			{
				foreach (Analyte aAnalyte in _blockedAnalytes)
				{
					if (aAnalyte.Equals(anAnalyte))
						return false;
				}
			}
			return true;
		}
		private List<Analyte> _blockedAnalytes = new List<Analyte>();


		/// <summary>
		/// Shared by all vial locations. When it is nonzero, it replaces the Z-sensor offset rather
		/// than adding to it.
		/// </summary>
		internal static int StepsAfterSensorVialTypeOffset = 0;
		protected override uint GetStepsAfterSensor()
		{
			// For example, with 200 stored steps, ZSensorOffset 5 and a vial offset of 12, the
			// result is 212, not 217. With the vial offset at 0, the result is 205.
			if(0 == StepsAfterSensorVialTypeOffset)
				return base.GetStepsAfterSensor();
			return (uint) ((long)_stepsAfterSensor + StepsAfterSensorVialTypeOffset);
		}
		/// <summary>
		/// Only the control flag is set here. The catheter location starts empty, so a non-control
		/// vial is inactive until it is filled.
		/// </summary>
		internal VialLocation(bool isControl)
		{
			ControlSample = isControl;
        }
        protected override void AssignTo(XYZPosition dest)
		{
			base.AssignTo(dest);
			// Copies the admission, control flag, microvial, catheter location and timestamp.
			// VialID, operatorIdentity, Blocked and the blocked analytes are not transferred.
			if (dest is VialLocation)
			{
				((VialLocation) dest).activePatientAdmission = activePatientAdmission;
				((VialLocation)dest).ControlSample = ControlSample;
				((VialLocation) dest).theMicrovial = theMicrovial;
				((VialLocation) dest).CatheterLocation = CatheterLocation;
				((VialLocation) dest).TimeStamp = TimeStamp;
			}
		}

		internal override bool Active()
		{
			// Active when it is a control, or when a catheter location has been entered.
			return ControlSample || CatheterLocation.Length > 0;
		}
    }
}
