namespace MILEDEX.RunInformation
{
	/// <summary>
	/// Run-informationsklass som berättar om ett meddelande om att pågående kalibreringen har
	/// fått ett nytt status.
	/// </summary>
	public class CalibratingRI : RunInfo
	{
		/// <summary>
		/// False tells listeners that the calibration for ReagentCode has ended.
		/// </summary>
		public bool IsCalibrating;
		public string ReagentCode;	// Empty string if not reagent specific, e.g. wash cycle.
		public CalibratingRI(bool isCalibrating, string reagentCode)
		{
			IsCalibrating = isCalibrating;
			ReagentCode = reagentCode;
		}
	}
}
