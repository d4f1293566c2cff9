/*
 * Draws a reagent vial indicator whose short text label and inherited status fields follow the
 * reagent type assigned to it. Setting ReagentType fills the base Remaining, Status and
 * LinearityInterval values (and, for analyte types, ReagentCode and AnalyteCode) and invalidates
 * the control. The next OnPaint then draws the matching abbreviation centred, in a font sized to
 * the control's width. A static helper maps code strings to a reagent type by prefix. A mouse
 * press plays a click sound unless Silent is left at its default of true.
 */
namespace MILEDEX.WinCEControls
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	public class ReagentVialStatus : ReagentIndicator
	{

		/// <summary>
		/// Defaults to true, so OnMouseDown stays quiet until a caller sets Silent to false.
		/// </summary>
		private bool _silent= true;
		public bool Silent
		{
			get{return _silent;}
			set{_silent = value;}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Base handling runs first, and the click is played only after it.
			base.OnMouseDown (e);
			if (!Silent)
			{
				Sound.PlayClick();
			}
		}

		EnumReagentType _ReagentType;
		public EnumReagentType ReagentType
		{
			get {return _ReagentType;}
			// Each group of types gets a fixed Remaining, Status and LinearityInterval. Only the
			// analyte types in the default branch also set ReagentCode and AnalyteCode, and they
			// leave LinearityInterval as it was.
			set
			{
				_ReagentType = value;
				// Status and remaining reagent amount.....
				switch (value)
				{
					case EnumReagentType.Calibrator:
					case EnumReagentType.Production_Calib:
					Remaining = RemainingReagentEnum.Full;
					Status = ReagentStatus.OtherUseCalibrator;
					LinearityInterval = LinearityIntervalEnum.Normal;
					break;

					case EnumReagentType.ControlLow:
					case EnumReagentType.ControlNormal:
					case EnumReagentType.ControlElevated:
					Remaining = RemainingReagentEnum.Full;
					Status = ReagentStatus.OtherUseControl;
					LinearityInterval = LinearityIntervalEnum.Normal;
					break;

					case EnumReagentType.Unknown:
					// Unknown is the only type marked Empty and NotUsed.
					Remaining = RemainingReagentEnum.Empty;
					Status = ReagentStatus.NotUsed;
					LinearityInterval = LinearityIntervalEnum.Normal;
					break;

					case EnumReagentType.CleaningFluid_Hypoclorite:
					case EnumReagentType.CleaningFluid_NitricAcid:
					Remaining = RemainingReagentEnum.Full;
					Status = ReagentStatus.OtherUseCleaning;
					LinearityInterval = LinearityIntervalEnum.Normal;
					break;

					case EnumReagentType.Production_Amidoblack:
					case EnumReagentType.Production_NO2:
					case EnumReagentType.Production_H20:
					case EnumReagentType.Production_H2OLimitedVolume:
					Remaining = RemainingReagentEnum.Full;
					Status = ReagentStatus.OtherUseProduction;
					LinearityInterval = LinearityIntervalEnum.Normal;
					break;

					default:
					// Analyte types, and any type without its own case such as Production_Glucose,
					// land here as Full and NotCalibrated. The inner switch sets codes only for
					// the six listed analytes, so any other type keeps whatever codes were set
					// before.
					Remaining = RemainingReagentEnum.Full;
					Status = ReagentStatus.NotCalibrated;
					switch (value)
					{
						case EnumReagentType.Glucose:
						ReagentCode = "GlucoseReagent";
						AnalyteCode = "Glucose";
						break;

						case EnumReagentType.Lactate:
						ReagentCode = "LactateReagent";
						AnalyteCode = "Lactate";
						break;

						case EnumReagentType.Pyruvate:
						ReagentCode = "PyruvateReagent";
						AnalyteCode = "Pyruvate";
						break;

						case EnumReagentType.Glycerol:
						ReagentCode = "GlycerolReagent";
						AnalyteCode = "Glycerol";
						break;

						case EnumReagentType.Glutamate:
						ReagentCode = "GlutamateReagent";
						AnalyteCode = "Glutamate";
						break;

						case EnumReagentType.Urea:
						ReagentCode = "UreaReagent";
						AnalyteCode = "Urea";
						break;
					}
					break;
				}
				// Invalidate queues a repaint so OnPaint redraws the label for the new type.
				this.Invalidate();
			}
		}

		private int _position= 0;
		public int Position
		{
			get {return _position;}
			set {_position = value;}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);

			// Stays empty for Unknown, which has no case below, so nothing visible is drawn.
			string notVerySmartText = "";

			switch (ReagentType)
			{
				case EnumReagentType.Glucose:
				notVerySmartText = "GLU";
				break;

				case EnumReagentType.Lactate:
				notVerySmartText = "LAC";
				break;

				case EnumReagentType.Pyruvate:
				notVerySmartText = "PYR";
				break;

				case EnumReagentType.Glycerol:
				notVerySmartText = "GLY";
				break;

				case EnumReagentType.Glutamate:
				notVerySmartText = "GLT";
				break;

				case EnumReagentType.Urea:
				notVerySmartText = "UREA";
				break;

				case EnumReagentType.Calibrator:
				notVerySmartText = "CAL";
				break;

				case EnumReagentType.ControlLow:
				notVerySmartText = "LOW";
				break;

				case EnumReagentType.ControlNormal:
				notVerySmartText = "NRM";
				break;

				case EnumReagentType.ControlElevated:
				notVerySmartText = "ELE";
				break;

				case EnumReagentType.Production_Amidoblack:
				notVerySmartText = "AmB";
				break;

				case EnumReagentType.Production_NO2:
				notVerySmartText = "NO2";
				break;

				case EnumReagentType.Production_H20:
				notVerySmartText = "H2O";
				break;

				case EnumReagentType.Production_H2OLimitedVolume:
				notVerySmartText = "h2o";
				break;

				case EnumReagentType.Production_Glucose:
				notVerySmartText = "glu";
				break;

				case EnumReagentType.Production_Calib:
				notVerySmartText = "cal";
				break;

				case EnumReagentType.CleaningFluid_Hypoclorite:
				notVerySmartText = "Hyp";
				break;

				case EnumReagentType.CleaningFluid_NitricAcid:
				notVerySmartText = "Nit";
				break;
			}
			// The checks run from widest to narrowest, so the last matching one wins: a width of
			// 30 gives 8, 20 gives 6 and 10 gives 4 points, while 36 or more keeps 10.
			int MyFontSize = 10;
			if (this.Width <36)
			{
				MyFontSize = 8;
			}
			if (this.Width <24)
			{
				MyFontSize = 6;
			}
			if (this.Width < 18)
			{
				MyFontSize = 4;
			}
			Font MyFont = new Font(FontFamily.GenericSansSerif,MyFontSize,FontStyle.Regular);
			// The text colour comes from the base class's theTextPen.
			SolidBrush MyBrush = new SolidBrush(this.theTextPen.Color);

			float MyLeft;
			float MyTop;
			// Measuring with the chosen font lets the text be centred: in a 40 by 20 control, text
			// 24 wide and 12 high starts at (8, 4).
			SizeF MysizeF = e.Graphics.MeasureString(notVerySmartText,MyFont);
			MyLeft = (this.Width - MysizeF.Width)/2;
			MyTop = (this.Height - MysizeF.Height)/2;
			e.Graphics.DrawString(notVerySmartText,MyFont,MyBrush,MyLeft,MyTop);
		}


		/// <summary>
		/// Tests prefixes in a fixed order and returns the first match, or Unknown for null or for
		/// no match. Longer prefixes come before shorter ones that share their start:
		/// "GlucoseReagent" gives Production_Glucose while "Glucose" gives Glucose, and
		/// "Calibrator1" gives Calibrator while "Calibrator2" gives Production_Calib. Likewise
		/// "H2O_Limited" is checked before "H2O".
		/// </summary>
		public static EnumReagentType GetEnumReagentTypeFromString(string analyteCode)
		{
			if (analyteCode != null)
			{
				if (analyteCode.StartsWith("GlucoseReag"))
				{
					return EnumReagentType.Production_Glucose;
				}
				if (analyteCode.StartsWith("Glucose"))
				{
					return EnumReagentType.Glucose;
				}
				if (analyteCode.StartsWith("Lactate"))
				{
					return EnumReagentType.Lactate;
				}
				if (analyteCode.StartsWith("Glycerol"))
				{
					return EnumReagentType.Glycerol;
				}
				if (analyteCode.StartsWith("Pyruvate"))
				{
					return EnumReagentType.Pyruvate;
				}
				if (analyteCode.StartsWith("Glutamate"))
				{
					return EnumReagentType.Glutamate;
				}
				if (analyteCode.StartsWith("Urea"))
				{
					return EnumReagentType.Urea;
				}
				if (analyteCode.StartsWith("Calibrator1"))
				{
					return  EnumReagentType.Calibrator;
				}
				if (analyteCode.StartsWith("AutoControlLow"))
				{
					return  EnumReagentType.ControlLow;
				}
				if (analyteCode.StartsWith("AutoControlMedium"))
				{
					return  EnumReagentType.ControlNormal;
				}
				if (analyteCode.StartsWith("AutoControlHigh"))
				{
					return  EnumReagentType.ControlElevated;
				}
				if (analyteCode.StartsWith("Amidoblack"))
				{
					return  EnumReagentType.Production_Amidoblack;
				}
				if (analyteCode.StartsWith("NO2"))
				{
					return  EnumReagentType.Production_NO2;
				}
				if (analyteCode.StartsWith("H2O_Limited"))
				{
					return  EnumReagentType.Production_H2OLimitedVolume;
				}
				if (analyteCode.StartsWith("H2O"))
				{
					return  EnumReagentType.Production_H20;
				}
				if (analyteCode.StartsWith("Calibrator"))
				{
					return  EnumReagentType.Production_Calib;
				}
				if (analyteCode.StartsWith("Hypoclorite"))
				{
					return  EnumReagentType.CleaningFluid_Hypoclorite;
				}
				if (analyteCode.StartsWith("NitricAcid"))
				{
					return  EnumReagentType.CleaningFluid_NitricAcid;
				}
			}
			return EnumReagentType.Unknown;
		}
	}
}
