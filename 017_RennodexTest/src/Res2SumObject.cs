using MILEDEX.Common;

namespace RennodexTest
{
	/// <summary>
	/// One object of each per calculated Result
	/// Is displayed in the Runtime Form
	/// </summary>
	public class Res2SumObject
	{
		/// <summary>
		/// Time of the reading in ms, the computed Result, the raw Value and the running Res2Sum.
		/// </summary>
		public uint ms;
		public double Result;
		public uint Value;
		public double Res2Sum;

		public Res2SumObject(uint ams, double aResult, uint aValue, double aRes2Sum)
		{
			ms = ams; Result = aResult;	Value  = aValue; Res2Sum = aRes2Sum;
		}// constructor

	}
}
