using MILEDEX.ViewLibrary;	// CalibrationStatus

namespace MILEDEX.RunInformation
{
	/// <summary>
	/// Run-informationsklass som berättar om ett meddelande om att kalibreringsstatus har ändrats.
	/// </summary>
	public class CalibrationChangeRI : RunInfo
	{
		public CalibrationStatus Status;
		/// <summary>
		/// The status alone does not say whether the value is a factor or a residual.
		/// </summary>
		public double Value;		// Either factor or residual.
		public CalibrationChangeRI(CalibrationStatus theStatus, double value)
		{
			Status = theStatus;
			Value = value;
		}
	}
}
