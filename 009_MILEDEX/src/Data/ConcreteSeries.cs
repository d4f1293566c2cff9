using MILEDEX.SeriesBase;
using MILEDEX.Chemistry;

namespace MILEDEX.Data
{
	/// <summary>
	/// Summary description for ConcreteSeries.
	/// </summary>
	public class ConcreteSeries : Series
	{
		public ConcreteSeries()
		{

		}

		/// <summary>
		/// Public field; null until set by a caller.
		/// </summary>
		public Analyte theAnalyte;
	}
}
