using System;

namespace MILEDEX.WinCEControls
{
	/// <summary>
	/// What a ColoredButton does besides being clicked: OK takes Enter, Cancel and CloseKey take
	/// Escape (TryAction), UpKey and DownKey draw an arrow.
	/// </summary>
	public enum KeyType
	{
		Normal,
		OK,
		Cancel,
		CloseKey,
		UpKey,
		DownKey
	}

	/// <summary>
	/// How a ColoredButton is drawn: with its images and the pressed frame, or as text only.
	/// </summary>
	public enum DrawStyleEnum
	{
		Image,
		OnlyText
	}

	/// <summary>
	/// The patient marker that ComboBoxMH and TextBoxOwnerDrawn draw in front of the text.
	/// </summary>
	public enum IndicatorEnum
	{
		None,
		Square,
		SquareWithNumber,
		Circle,
		CircleWithNumber
	}

	public enum TextAlignExtended
	{
		TopLeft,
		TopCenter,
		TopRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		DownLeft,
		DownCenter,
		DownRight
	}

	/// <summary>
	/// The state of one vial position, as VialIndicator, VialStatus and BatchSample show it.
	/// </summary>
	public enum VialStatusEnum
	{
		Empty,
		Vial,
		Ready,
		Analysing,
		Analysed,
		NotAvailable
	}

	/// <summary>
	/// The vial type; VialIndicator picks its image set by it.
	/// </summary>
	public enum VialTypeEnum
	{
		Microvial,
		Chromacol,
		ETH
	}

	/// <summary>
	/// What a reagent position holds (ReagentVialStatus.GetEnumReagentTypeFromString).
	/// </summary>
	public enum EnumReagentType
	{
		Unknown,
		Glucose,
		Lactate,
		Pyruvate,
		Glycerol,
		Glutamate,
		Urea,
		Calibrator,
		ControlLow,
		ControlNormal,
		ControlElevated,
		CleaningFluid_Hypoclorite,
		CleaningFluid_NitricAcid,
		Production_Amidoblack,
		Production_NO2,
		Production_H20,
		Production_H2OLimitedVolume,
		Production_Glucose,
		Production_Calib
	}

	/// <summary>
	/// The state a ReagentIndicator shows by its fill colour.
	/// </summary>
	public enum ReagentStatus
	{
		Inactive,
		NotCalibrated,
		PartlyCalibrated,
		FullyCalibrated,
		Blocked,
		NotUsed,
		OtherUseCalibrator,
		OtherUseControl,
		OtherUseCleaning,
		OtherUseProduction
	}

	/// <summary>
	/// How much reagent is left; a ReagentIndicator fills that part of its height.
	/// </summary>
	public enum RemainingReagentEnum
	{
		Empty,
		One_Quarter,
		Half,
		Three_Quarter,
		Full
	}

	/// <summary>
	/// The linearity interval a reagent is used with; PreClinical is marked on the indicator.
	/// </summary>
	public enum LinearityIntervalEnum
	{
		NotDisplayed,
		Normal,
		PreClinical
	}

	/// <summary>
	/// The time span the x axis of a trend graph shows.
	/// </summary>
	public enum XIntervalEnum
	{
		seconds30,
		minutes1,
		minutes2,
		hours1,
		hours2,
		hours4,
		hours6,
		hours12,
		hours24,
		hours48,
		hours72,
		hours96
	}

	public delegate void OnClickDelegate(EventArgs e);
	public delegate void OnTouchDelegate(int xPixel, int yPixel, string s);
	public delegate void OnTouchYAxisDelegate();
	public delegate void OnTouchXAxisDelegate();
	public delegate void OnTimeScrollDelegate();
}
