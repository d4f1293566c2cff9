namespace MILEDEX.Calculations
{
	/// <summary>
	/// Specifies which optimum to search for.
	/// </summary>
	public enum OptimumEnum { SearchMax, SearchMin, SearchEnd };
}
