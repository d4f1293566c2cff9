namespace MILEDEX.Common.GUI
{
	/// <summary>
	/// One reagent position offered in FormSelectAnalytes: the analyte it holds and whether the
	/// vial's analysis of that analyte is blocked.
	/// </summary>
	public class ReagentsSelected
	{
		public int Position;
		public bool ReagentIsUsed;
		public string AnalyteCode;
		public string AnalyteLocalName;
		public bool Blocked;

		public ReagentsSelected(int position, bool reagentIsUsed, string analyteCode, string analyteLocalName)
		{
			Position = position;
			ReagentIsUsed = reagentIsUsed;
			AnalyteCode = analyteCode;
			AnalyteLocalName = analyteLocalName;
		}
	}
}
