/*
 * Holds an analyte together with a concentration value; the constructor sets both fields, and both
 * stay publicly writable.
 */
using MILEDEX.Chemistry;

namespace MILEDEX.CoreLibrary
{
	/// <summary>
	/// Summary description for AnalyteConcentration.
	/// </summary>
	internal class AnalyteConcentration
	{

		public Analyte theAnalyte;
		public double Concentration;

		internal AnalyteConcentration(Analyte anAnalyte, double aConcentration)
		{
			theAnalyte = anAnalyte;
			Concentration = aConcentration;
		}
	}
}
