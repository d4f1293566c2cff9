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
		public string TranslatedUnit;

		/// <summary>
		/// An empty unit drops the parentheses, e.g. "LPRatio"; otherwise "Glucose (mM)" with the
		/// translated unit. A null unit is not treated as empty.
		/// </summary>
		public override string ToString()
		{
			if (TranslatedUnit == "")
			{
				return ToStringName;
			}
			else
			{
				return ToStringName + " ("  + TranslatedUnit + ")";
			}
		}

		public AnalyteListItem(string storageName, string toStringName)
		{
			StorageName = storageName;
			ToStringName = toStringName;
			Unit = "";
			TranslatedUnit = "";
		}

        public AnalyteListItem(string storageName, string toStringName, string aUnit)
		{
			StorageName = storageName;
			ToStringName = toStringName;
			Unit = aUnit;
			TranslatedUnit = aUnit;
		}

		public AnalyteListItem(string storageName, string toStringName, string aUnit, string translatedUnit)
		{
			StorageName = storageName;
			ToStringName = toStringName;
			Unit = aUnit;
			TranslatedUnit = translatedUnit;
		}
	}
}
