using System;
using System.Collections;

namespace MILEDEX.ViewLibrary.DataClasses
{
	/// <summary>
	/// Class that represent another set of information about hardware
	/// </summary>
	public class Hardware
	{
        /// <summary>
        /// Describes a machine's layout: its version, number of vials and number of bottle
        /// positions.
        /// </summary>
        public MILEDEX.ViewLibrary.Enumerations.MachineHardwareEnum MachineVersion;
		public int NoOfVials;
		public int NoOfBottlePositions;
	}

	/// <summary>
	/// Class that represent Production test information
	/// </summary>
	public class ProductionTestInfo
	{
		public int ProductionTestID;
		public System.DateTime Start;
		public System.DateTime End;
	}

    // base class for a time stamped value in a service curve
    public abstract class ServiceCurvePoint : IComparable<ServiceCurvePoint>
    {
        public DateTime theTime;
        protected double theValue;
        public ServiceCurvePoint(DateTime aTime, double aValue)
        {
            this.theTime = aTime;
            this.theValue = aValue;
        }
        /// <summary>
        /// Orders by time only. The value is ignored, so points with equal times compare as equal.
        /// </summary>
        public int CompareTo(ServiceCurvePoint other)
        {
            return this.theTime.CompareTo(other.theTime);
        }
    }
    public class WaterValueData : ServiceCurvePoint, IComparable<WaterValueData>
    {
        public double theWaterValue { get { return base.theValue; } }
        public int theOffset;
        /// <summary>
        /// Derived from the raw count as value / 300000 - 5. For example, 1500000 gives 0 V and
        /// 3000000 gives 5 V.
        /// </summary>
        public double theWaterValueInVolt; // The water value converted to volt value
        /// <summary>
        /// The raw value arrives as an int and is stored as a double in the base class.
        /// </summary>
        public WaterValueData(DateTime aTime, int aWaterValue, int aOffset)
            : base(aTime, aWaterValue)
        {
            theOffset = aOffset;
            // calculation of the volt value
            theWaterValueInVolt = (theValue / 300000) - 5;
        }
        public int CompareTo(WaterValueData wvd)
        {
            return DateTime.Compare(theTime, wvd.theTime);
        }
    }
    public class AbsorptionData : ServiceCurvePoint, IComparable<AbsorptionData>
    {
        public double AbsorbanceValue { get { return base.theValue; } }
        public AbsorptionData(DateTime aTime, double aValue)
            : base(aTime, aValue)
        {
        }
        public int CompareTo(AbsorptionData ad)
        {
            return base.CompareTo(ad);
        }
    }
    public class ResidualData : ServiceCurvePoint, IComparable<ResidualData>
    {
        public double Diff { get { return base.theValue; } }
        public ResidualData(DateTime aTime, double aValue)
            : base(aTime, aValue)
        {
        }
        public int CompareTo(ResidualData rd)
        {
            return base.CompareTo(rd);
        }
    }

    /// <summary>
    /// A, B, C and D are not set by the constructor and stay 0 until assigned.
    /// </summary>
    public class CalibrationFactor : ServiceCurvePoint, IComparable<CalibrationFactor>
    {
        public double A;
        public double B;
        public double C;
        public double D;
        /// <summary>
        /// Unlike the other points, this value can be changed after construction.
        /// </summary>
        public double theCalibrationFactor
        {
            get
            {
                return this.theValue;
            }
            set
            {
                this.theValue = value;
            }
        }
        public CalibrationFactor(DateTime aTime, double aValue)
            : base(aTime, aValue)
        {
        }
        public int CompareTo(CalibrationFactor cf)
        {
            return base.CompareTo(cf);
        }
    }

	/// <summary>
	/// Abstrakt bottle information class
	/// </summary>
	public abstract class AbstractBottleInfo : ICloneable
	{
		#region IClonable Members

        public string SolutionIDCode;

		protected abstract Object DoClone();

		/// <summary>
		/// Subclasses create the new instance with their own fields, and SolutionIDCode is copied
		/// here, so subclasses must not copy it themselves. DoClone must return an
		/// AbstractBottleInfo or the cast gives null.
		/// </summary>
		public object Clone()
		{
            AbstractBottleInfo cloned = this.DoClone() as AbstractBottleInfo;
            cloned.SolutionIDCode = this.SolutionIDCode;
            return cloned;
		}
		#endregion
	}

	/// <summary>
	/// Bottle information class. Tells that there is no bottle in the position. Og that the
	/// position actually exists.
	/// </summary>
    public class BottleInfo_No_Bottle : AbstractBottleInfo
	{
		#region IClonable Members

		protected override object DoClone()
		{
			return new BottleInfo_No_Bottle();
		}

		#endregion
	}

	/// <summary>
	/// Bottle information class.
	/// </summary>
	public class BottleInfo_ReagentComposite : AbstractBottleInfo
	{
		public string analyteCode;	// the analyte whose reagent is present in the plate

		#region IClonable Members

		protected override object DoClone()
		{
			// Only analyteCode is specific to this type; the base class copies the rest.
			return new BottleInfo_ReagentComposite(){analyteCode = this.analyteCode};
		}

		#endregion
	}

	/// <summary>
	/// Bottle information class.
	/// </summary>
	public class BottleInfo_Calibrator : AbstractBottleInfo
	{
		#region IClonable Members

		protected override object DoClone()
		{
			return new BottleInfo_Calibrator();
		}

		#endregion
	}

	/// <summary>
	/// Bottle information class.
	/// </summary>
	public class BottleInfo_AutoControl : AbstractBottleInfo
	{
		#region IClonable Members

		protected override object DoClone()
		{
			return new BottleInfo_AutoControl();
		}

		#endregion
	}

	/// <summary>
	/// Bottle information class.
	/// </summary>
	public class BottleInfo_CleaningFluid : AbstractBottleInfo
	{
		#region IClonable Members

		protected override object DoClone()
		{
			return new BottleInfo_CleaningFluid();
		}

		#endregion
	}

	/// <summary>
	/// Bottle information class.
	/// </summary>
	public class BottleInfo_ProductionTestComposite : AbstractBottleInfo
	{
		#region IClonable Members

		protected override object DoClone()
		{
			return new BottleInfo_ProductionTestComposite();
		}

		#endregion
	}

	/// <summary>
	/// The type of analysis order.
	/// </summary>
	public abstract class AnalysisOrder
	{
	}
	public class AnalysisOrder_Normal : AnalysisOrder
	{
	}
	public class AnalysisOrder_Randomized : AnalysisOrder
	{
	}
	public class AnalysisOrder_Chronological : AnalysisOrder
	{
		public bool AnalyzeOldestFirst;
	}
	/// <summary>
	/// SpecifiedOrder is an untyped list.
	/// </summary>
	public class AnalysisOrder_Sequential : AnalysisOrder
	{
		public class AnalysisOrderItem
		{
			private int VialPos;
			private string AnalyteCode;
		}
		public ArrayList SpecifiedOrder = new ArrayList();
	}

	/// <summary>
	/// Represents a set of static values about a specified bottle
	/// </summary>
	public class BottleExtendedInfo
	{
		public string Code;
		public DateTime TimeStamp;
		public uint RemainingVolume;
		public DateTime ObtainedExpireDate;
		public uint RemainingInjections;
		/// <summary>
		/// Stores the values as they are given, with no range checks.
		/// </summary>
		public BottleExtendedInfo(
			string code
			,DateTime timeStamp
			,uint remainingVolume
			,DateTime obtainedExpireDate
			,uint remainingInjections)
		{
			Code = code;
			TimeStamp = timeStamp;
			RemainingVolume = remainingVolume;
			ObtainedExpireDate = obtainedExpireDate;
			RemainingInjections = remainingInjections;
		}
	}
}
