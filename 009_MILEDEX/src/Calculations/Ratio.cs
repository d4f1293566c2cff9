using System;
using MILEDEX.CoreLibrary;

namespace MILEDEX.Calculations
{
	/// <summary>
	/// Specifices weather the given analyte is associated with the numerator or denominator of this ratio.
	/// </summary>
	public enum RatioMember { None, Numerator, Denominator };


	/// <summary>
	/// Class modelling the transient record of a ratio measurement - it is not stored any where and is destroyed every time a new ratio is measured.
	/// </summary>
	internal class RatioCalculation
	{
		private string theRatioCode;
		private string theNumeratorAnalyteName;
		private string theDenominatorAnalyteName;
		/// <summary>
		/// Seconds within which a denominator point is paired with a numerator point (Calculate).
		/// </summary>
		private int theTimeWindow;
		
		/// <summary>
		/// Constructs a new RatioCalculation with the given parameters.
		/// </summary>
		/// <param name="ratioCode"></param>
		/// <param name="numeratorAnalyteName"></param>
		/// <param name="denominatorAnalyteName"></param>
		/// <param name="timeWindow"></param>
		public RatioCalculation(string ratioCode, string numeratorAnalyteName, string denominatorAnalyteName, int timeWindow)
		{
			this.theRatioCode = ratioCode;
			this.theNumeratorAnalyteName = numeratorAnalyteName;
			this.theDenominatorAnalyteName = denominatorAnalyteName;
			this.theTimeWindow = timeWindow;
		}

		/// <summary>
		/// Determines if the given parameters are all equal to the parameters of this RatioCalculation.
		/// </summary>
		/// <param name="ratioCode"></param>
		/// <param name="numeratorAnalyteName"></param>
		/// <param name="denominatorAnalyteName"></param>
		/// <returns></returns>
		public bool IsEqual(string ratioCode, string numeratorAnalyteName, string denominatorAnalyteName)
		{
            // Plain string equality on all three values, so it is case sensitive, and two nulls
            // compare equal. The time window is not compared.
            return ratioCode == this.theRatioCode && numeratorAnalyteName == this.theNumeratorAnalyteName
				&& denominatorAnalyteName == this.theDenominatorAnalyteName;
		}

		/// <summary>
		/// Gets the ratio 'member' that the given analyte is associated with in this ratio.
		/// </summary>
		/// <param name="analyteName"></param>
		/// <returns></returns>
		public RatioMember GetRatioMember(string analyteName)
		{
			// The numerator is tested first, so an analyte named as both numerator and denominator
			// is reported as Numerator.
			if( analyteName == this.theNumeratorAnalyteName)
				return RatioMember.Numerator;
			else if(analyteName == this.theDenominatorAnalyteName)
				return RatioMember.Denominator;
			else
				return RatioMember.None;
		}

		/// <summary>
		/// Gets the Denominator for this ratio.
		/// </summary>
		/// <returns></returns>
		public string GetDenominator()
		{
			return this.theDenominatorAnalyteName;
		}

		/// <summary>
		/// Gets the numerator for this ratio.
		/// </summary>
		/// <returns></returns>
		public string GetNumerator()
		{
			return this.theNumeratorAnalyteName;
		}
		
		/// <summary>
		/// Returns the ratio code. 
		/// </summary>
		/// <returns></returns>
		public string GetRatioCode()
		{
			return this.theRatioCode;
		}

		/// <summary>
		/// Gets the time window used to determine which analyte measurements are valid input to this ratio.
		/// </summary>
		/// <returns></returns>
		public int GetTimeWindow()
		{
			return this.theTimeWindow;
		}

		/// <summary>
		/// Computes the ratio series: each valid numerator point over the valid denominator point
		/// nearest in time, when that lies within the time window (seconds); the denominator is
		/// taken in the numerator's display unit.
		/// </summary>
		public SeriesBase.Series Calculate(SeriesBase.PatientIdentifier patIdent, string catheterLocation, SeriesBase.Series numerator, SeriesBase.Series denominator)
		{
			Data.ConcreteSeries ratio = new Data.ConcreteSeries() { AnalyteCode = theRatioCode, CatheterLocation = catheterLocation, DisplayUnit = "", Calculated = true, thePatientIdentifier = patIdent };
			if (numerator == null || denominator == null)
				return ratio;
			double factor = GetConversionFactor(denominator.DisplayUnit, numerator.DisplayUnit, theDenominatorAnalyteName);
			numerator.BeginLock();
			denominator.BeginLock();
			try
			{
				foreach (SeriesBase.XYPoint n in numerator.theXYPoints)
				{
					if (n.Hidden || n.SampleStatus != SeriesBase.SampleStatusCode.measurement_OK)
						continue;
					SeriesBase.XYPoint nearest = null;
					foreach (SeriesBase.XYPoint d in denominator.theXYPoints)
					{
						if (d.Hidden || d.SampleStatus != SeriesBase.SampleStatusCode.measurement_OK || d.Concentration == 0
							|| Math.Abs((d.Time - n.Time).TotalSeconds) > theTimeWindow)
							continue;
						if (nearest == null || Math.Abs((d.Time - n.Time).Ticks) < Math.Abs((nearest.Time - n.Time).Ticks))
							nearest = d;
					}
					if (nearest != null)
						ratio.theXYPoints.Add(new SeriesBase.XYPointMD(n.Time, n.Concentration / (factor * nearest.Concentration), "", n.AttemptNo, n.SampleStatus,
							(n as SeriesBase.XYPointMD)?.RecordingIdentityDB ?? 0, (n as SeriesBase.XYPointMD)?.VialID));
				}
			}
			finally
			{
				denominator.EndLock();
				numerator.EndLock();
			}
			return ratio;
		}

		/// <summary>
		/// This method returns the factor for converting the specified unit into the other given unit for the given analyte. 
		/// </summary>
		/// <param name="fromUnit"> The unit from which to convert</param>
		/// <param name="toUnit"> The unit to convert to</param>
		/// <param name="analyteCode"> The analyte that causes thee conversion</param>
		/// <returns></returns>
		private static double GetConversionFactor(string fromUnit, string toUnit, string analyteCode)
		{
			// The analyte is looked up by its code so that Unit.Convert can apply an
			// analyte-specific factor between the two named units.
			MILEDEX.Chemistry.Analyte theAnalyte = MILEDEX.Chemistry.Analyte.GetAnalyteFromCode(analyteCode);
			return MILEDEX.Chemistry.Unit.Convert(MILEDEX.Chemistry.Unit.GetUnitFromName(fromUnit), MILEDEX.Chemistry.Unit.GetUnitFromName(toUnit), theAnalyte);
		}
	}
}
