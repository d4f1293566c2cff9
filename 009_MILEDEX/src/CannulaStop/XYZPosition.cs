using System;
using System.Collections.Generic;

using MILEDEX.Commands;

namespace MILEDEX.CannulaStop
{
    /// <summary>
    /// Represents APH position and additional information about each axis.
    /// </summary>
    public class XYZPosition
        : IPosition
	{
		/// <summary>
		/// Can be unique if set. Only for debugging.
		/// </summary>
		internal string Name;

		/// <summary>
		/// Once set then readonly is always true, can not be undone.
		/// </summary>
		private bool _readOnly;

		/// <summary>
		/// Once set then readonly is always true, can not be undone.
		/// </summary>
		internal bool ReadOnly
		{
			get { return _readOnly; }
			set
			{
				// Setting false always throws, even when the flag is already false, so read-only
				// can only ever be switched on.
				if (value)
					_readOnly = value;
				else
					throw new ApplicationException("It is not possible to unset read-only");
			}
		}

		/// <summary>
		/// Empty or database Id.
		/// </summary>
		internal int DatabaseIdentity = int.MinValue;

		/// <summary>
		/// Where there are several on one turn-table.
		/// </summary>
		internal int BottleNumber = int.MaxValue;

		/// <summary>
		/// Where there are several in the same bottle positions.
		/// </summary>
		internal int VialNumber = int.MaxValue;

		/// <summary>
		/// Well defined and known x position if greater than 0.
		/// </summary>
		private uint _xPosition;
		/// <summary>
		/// Static offset correction for the X axis.
		/// </summary>
		internal static int OffsetX = 0;

		/// <summary>
		/// Gets/sets the X position, not normally used.
		/// </summary>
		internal uint XPosition
		{
			// The stored value excludes the static offset. The long arithmetic lets a negative
			// offset apply, e.g. stored 500 with offset -20 reads 480.
			get { return (uint)((long)_xPosition + OffsetX); }
			// The offset is subtracted here so a later read returns the same value. Unlike
			// SetXPosition, this setter ignores read-only.
			set { _xPosition = (uint)((long)value - OffsetX); }
		}

		internal void SetXPosition(uint newPosition)
		{
			if (_readOnly)
				throw new InvalidOperationException("Read only");
			// Stores the raw value without removing the offset, so it differs from assigning
			// XPosition when OffsetX is nonzero.
			_xPosition = newPosition;
		}

		/// <summary>
		/// Z position, only available when the Z position is active.
		/// </summary>
		internal uint ZPosition
		{
			get 
			{
				// Reading Z is only allowed when the Z axis is active.
				if (!ZPositionActive)
					throw new ApplicationException("Z position unused");
				return _zPosition;
			}
			set
			{
				if (_readOnly)
					throw new InvalidOperationException("Read only");
				_zPosition = value;
			}
		}
		internal void SetZPosition(uint newPosition)
		{
			if (_readOnly)
				throw new InvalidOperationException("Read only");
			_zPosition = newPosition;
		}

		/// <summary>
		/// The reagent hatcht is opened at this position, if several reagent bottles 
		/// are accessed in the same run it is only operated once.
		/// </summary>
		internal static uint REAGENT_HATCH_TRIGGER_POSITION;

		/// <summary>
		/// Well defined and known reagent position if greater than 0.
		/// </summary>
		private uint _reaPosition;
		/// <summary>
		/// Static offset correction for the reagent axis.
		/// </summary>
		internal static int OffsetRea = 0;

		/// <summary>
		/// Is true when the position has been set.
		/// </summary>
		internal bool ReaPositionActive = false;

		private uint _hatchPosition;
		/// <summary>
		/// Is true when the position has been set.
		/// </summary>
		internal bool HatchPositionActive = false;

		/// <summary>
		/// Special Z-axis for cathettip.
		/// </summary>
		internal bool ZPositionActive = false;
		/// <summary>
		/// Z position without any offset.
		/// </summary>
		private uint _zPosition;

		/// <summary>
		/// Is the hatch responsible for security concerns.
		/// </summary>
		internal bool HatchMustBeOpen(bool increasingOutwards)
		{
			// The hatch must be open only when an active reagent position lies beyond the trigger
			// position in the axis direction. Equality with the trigger never requires the hatch.
			if (increasingOutwards)
				return ReaPositionActive && _reaPosition > REAGENT_HATCH_TRIGGER_POSITION;
			else
				return ReaPositionActive && _reaPosition < REAGENT_HATCH_TRIGGER_POSITION;
	}
		/// <summary>
		/// Sets the reagent position and marks it as active.
		/// </summary>
		internal void SetReaPosition(uint newPosition)
		{
			if (_readOnly)
				throw new InvalidOperationException("Read only");
			_reaPosition = newPosition;
			ReaPositionActive = true;
		}
		/// <summary>
		/// DO NOT USE ANYWHERE EXCEPT IN SERVICE MODE AND THERE THE HARDWARE CALIBRATION MENU
		/// SHOULD BE USED AND NOT THIS ONE!!
		/// </summary>
		internal void SetReaPosition_CAUTION_USE_ONLY_IN_SERVICE_MODE(uint newPosition)
		{
			// Bypasses the read-only check and leaves the active flag unchanged.
			_reaPosition = newPosition;
		}
		/// <summary>
		/// DO NOT USE ANYWHERE EXCEPT IN SERVICE MODE AND THERE THE HARDWARE CALIBRATION MENU
		/// SHOULD BE USED AND NOT THIS ONE!!
		/// </summary>
		internal void SetHatchPosition_CAUTION_USE_ONLY_IN_SERVICE_MODE(uint newPosition)
		{
			_hatchPosition = newPosition;
		}
		/// <summary>
		/// Move the reagent axis to this position.
		/// </summary>
		internal uint ReaPosition
		{
			get 
			{
				if (!ReaPositionActive)
					throw new ApplicationException("Reagent position unused");

				// uint.MaxValue is returned unchanged so that the offset never shifts it.
				if (_reaPosition == uint.MaxValue)
					return uint.MaxValue;

				return (uint)((long)_reaPosition + OffsetRea); 
			}
			// Neither this setter nor the hatch setter checks read-only or sets the active flag.
			set { _reaPosition = (uint)((long)value - OffsetRea); }
		}
		/// <summary>
		/// ONLY FOR CALIBRATION
		/// </summary>
		internal void SetHatchPosition(uint newPosition)
		{
			if (_readOnly)
				throw new InvalidOperationException("Read only");
			_hatchPosition = newPosition;
			HatchPositionActive = true;
		}
		/// <summary>
		/// Hatch position.
		/// </summary>
		internal uint HatchPosition
		{
			get
			{
				if (!HatchPositionActive)
					throw new ApplicationException("Hatch position unused");

				if (_hatchPosition == uint.MaxValue)
					return uint.MaxValue;

				return (uint)((long)_hatchPosition + OffsetHatch);
			}
			set { _hatchPosition = (uint)((long)value - OffsetHatch); }
		}
		/// <summary>
		/// Static offset correction for the hatch axis.
		/// </summary>
		internal static int OffsetHatch = 0;


		internal XYZPosition()
		{
			_readOnly = false;
		}


		/// <summary>
		/// Subclasses extend this to copy their own fields. The database identity and bottle and
		/// vial numbers are not copied.
		/// </summary>
		protected virtual void AssignTo(XYZPosition dest)
		{
			dest.Name = this.Name;
			// The destination takes on the source's read-only state, which is otherwise impossible
			// to clear once it is set.
			dest._readOnly = this._readOnly;
			dest._xPosition = this._xPosition;
			dest.ZPositionActive = ZPositionActive;
			dest._zPosition = this._zPosition;
			dest._reaPosition = this._reaPosition;
			dest.ReaPositionActive = this.ReaPositionActive;
			dest._hatchPosition = this._hatchPosition;
			dest.HatchPositionActive = this.HatchPositionActive;
		}
		public void Assign(XYZPosition source)
		{
			source.AssignTo(this);
		}

		internal XYZPosition ShallowClone(bool setReadOnly) 
		{
			// Reference fields are shared with the original, and only the read-only flag is
			// replaced.
			XYZPosition clone = (XYZPosition)this.MemberwiseClone();
			clone._readOnly = setReadOnly;
			return clone;
		}

		internal XYZPosition(bool readOnly, uint posX, bool useRea, uint posRea, bool useHatch, uint posHatch, bool useZ, uint posZ)
		{
			_readOnly = readOnly;

			_xPosition = posX; 
			ReaPositionActive = useRea;
			_reaPosition = posRea;
			HatchPositionActive = useHatch;
			_hatchPosition = posHatch;
			ZPositionActive = useZ;
			_zPosition = posZ;
		}
		/// <summary>
		/// Name, database identity and the bottle and vial numbers keep their defaults.
		/// </summary>
		internal XYZPosition(bool readOnly, XYZPosition copyFrom)
		{
			_xPosition = copyFrom._xPosition;
			ReaPositionActive = copyFrom.ReaPositionActive;
			_reaPosition = copyFrom._reaPosition;
			HatchPositionActive = copyFrom.HatchPositionActive;
			_hatchPosition = copyFrom._hatchPosition;
			ZPositionActive = copyFrom.ZPositionActive;
			_zPosition = copyFrom._zPosition;
			_readOnly = readOnly;
		}
        /// <summary>
        /// Will let you know the position of selected direction.
        /// </summary>
		internal uint GetOneDimensionPosition(MovementDirection direction)
		{
			switch (direction)
			{
				case MovementDirection.DirectionX:
					return XPosition;
				case MovementDirection.DirectionZ:
					return ZPosition;
				case MovementDirection.DirectionReaMotor:
					return ReaPosition;
				case MovementDirection.DirectionHatchMotor:
					return HatchPosition;
				default:
					// Any direction other than X, Z, REAGENT or HATCH is rejected when reading.
					throw new ArgumentOutOfRangeException();
			}
		}

		internal void SetOneDimensionPosition(MovementDirection direction, uint newValue)
		{
			// An unknown direction is ignored when writing.
			switch (direction)
			{
				case MovementDirection.DirectionX:
					XPosition = newValue;
					break;
				case MovementDirection.DirectionZ:
					ZPosition = newValue;
					break;
				case MovementDirection.DirectionReaMotor:
					ReaPosition = newValue;
					break;
				case MovementDirection.DirectionHatchMotor:
					HatchPosition = newValue;
					break;
			}
		}
        /// <summary>
        /// Positions are copied.
        /// </summary>
		internal void SetPositionXZReaHatch(XYZPosition newXYZPosition)
		{
			// Raw stored values are copied with no offset applied, and the reagent and hatch axes
			// are marked active even when they were inactive in the source.
			SetXPosition(newXYZPosition._xPosition);
			// The Z setter does not set ZPositionActive.
			ZPosition = newXYZPosition._zPosition;
			SetReaPosition(newXYZPosition._reaPosition);
			SetHatchPosition(newXYZPosition._hatchPosition);
		}

		/// <summary>
		/// List of every single point.
		/// </summary>
		internal static List<XYZPosition> AllKnownPoints_CAUTION_USE_ONLY_IN_SERVICE_MODE = new List<XYZPosition>();

        /// <summary>
        /// Perform equals.
        /// </summary>
		internal virtual bool DoEquals(XYZPosition anotherPosition)
		{
			// The active flags are compared first so that an inactive axis getter, which would
			// throw, is never read.
			if (this.ZPositionActive != anotherPosition.ZPositionActive)
				return false;
			if(this.ReaPositionActive != anotherPosition.ReaPositionActive)
				return false;
			if(this.HatchPositionActive != anotherPosition.HatchPositionActive)
				return false;

			// Positions are compared with their offsets applied, and an inactive axis is ignored.
			if (ZPositionActive && this.ZPosition != anotherPosition.ZPosition)
				return false;
			if (ReaPositionActive && this.ReaPosition != anotherPosition.ReaPosition)
				return false;
			if (HatchPositionActive && this.HatchPosition != anotherPosition.HatchPosition)
				return false;

			return this.XPosition == anotherPosition.XPosition
				&& this.ZPositionActive == anotherPosition.ZPositionActive
				&& this.ReaPositionActive == anotherPosition.ReaPositionActive
				&& this.HatchPositionActive == anotherPosition.HatchPositionActive;
		}
        /// <summary>
        /// Check if this object equals the supplied one.
        /// </summary>
		internal bool Equals(XYZPosition anotherPosition)
		{
			// Both objects must have exactly the same runtime type, so DoEquals overrides can
			// safely cast the argument.
			return anotherPosition != null
				&& GetType().Equals(anotherPosition.GetType())
				&& DoEquals(anotherPosition);
		}

        public XYZPosition GetPosition()
        {
            return this;
        }
	}

}
