using System;

namespace MILEDEX.ViewLibrary
{
	/// <summary>
	/// Klass specifierande giltigheten av kalibrering.
	/// </summary>
	public class CalibrationStatus
	{
		// dessa skall vara identiska med dem i ConcentrationCalculatorDLL.Ds.CalibrationDs
		public enum CalibrationState{notValid, valid, failed, failedThusBlocked, Calibrating}
		/// <summary>
		/// Ordered from least to most remaining content.
		/// </summary>
		public enum RemainingPartEnum {Empty, NearlyEmpty, HalfFull, NearlyFull, Full}
		public string AnalyteCode;
		public string ReagentCode;
		/// <summary>
		/// A new status counts as not valid until it is set.
		/// </summary>
		public CalibrationState Status = CalibrationState.notValid;
        public DateTime CalibrationTime;
        public DateTime NextScheduledCalibration;
        public DateTime ObtainedExpireDate;
        public int RemainingInjections;
		public string RackCode;
		public RemainingPartEnum RemainingPart;
    }
}
