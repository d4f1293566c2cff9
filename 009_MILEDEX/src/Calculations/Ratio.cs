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
		/// Held and returned as a plain int, and not used anywhere else in this class.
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
