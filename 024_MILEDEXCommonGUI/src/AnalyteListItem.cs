namespace MILEDEX.Common.GUI
{
	/// <summary>
	/// Klasse, um die ListBoxen mit ersetzen von "Glucopyruvate" durch Glucose
	/// zu verwalten
	/// </summary>
	public class AnalyteListItem
	{
		public string StorageName;
		public string ToStringName;
		public string Unit;

		/// <summary>
		/// An empty unit drops the parentheses, e.g. "LPRatio"; otherwise "Glucose (mM)". A null
		/// unit is not treated as empty.
		/// </summary>
		public override string ToString()
		{
			if (Unit == "")
			{
				return ToStringName;
			}
			else
			{
				return ToStringName + " ("  + Unit + ")";
			}
		}

		public AnalyteListItem(string storageName, string toStringName)
		{
			StorageName = storageName;
			ToStringName = toStringName;
			Unit = "";
		}

        public AnalyteListItem(string storageName, string toStringName, string aUnit)
		{
			StorageName = storageName;
			ToStringName = toStringName;
			Unit = aUnit;
		}
	}
}
