/*
 * Draws a reagent level gauge that repaints on every property change: each setter stores its value
 * and calls Invalidate. OnPaint turns Remaining into a fill height, Status into a fill colour
 * through StatusColor, and LinearityInterval into the frame colour. While Blink is on, the timer
 * hides the fill on every other tick.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MILEDEX.ViewLibrary.Enumerations;

namespace MILEDEX.WinCEControls
{
	/// <summary>
	/// One reagent position: a framed box filled from the bottom as far as reagent remains, in the
	/// colour of its status. A PreClinical linearity interval gets a blue frame. A press raises
	/// OnClick. ACStatus holds the auto-control result of each of the six analytes.
	/// </summary>
	public class ReagentIndicator : Control
	{
		public new event OnClickDelegate OnClick;

		protected Pen theTextPen = new Pen(Color.Black);

		public AutoControlStatusEnum[] ACStatus = new AutoControlStatusEnum[6];

		public string AnalyteCode { get; set; } = "";
		public string ReagentCode { get; set; } = "";

		private readonly Timer blinkTimer = new Timer();
		private bool blinkOff;
		private ReagentStatus _status;
		private RemainingReagentEnum _remaining = RemainingReagentEnum.Full;
		private LinearityIntervalEnum _linearityInterval;

		public ReagentIndicator()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			blinkTimer.Interval = 500;
			// Every 500 ms the flag flips and the control repaints, so the fill shows for half a
			// second and then hides for half a second.
			blinkTimer.Tick += delegate { blinkOff = !blinkOff; Invalidate(); };
		}

		public ReagentStatus Status
		{
			get { return _status; }
			set { _status = value; Invalidate(); }
		}

		public RemainingReagentEnum Remaining
		{
			get { return _remaining; }
			set { _remaining = value; Invalidate(); }
		}

		public LinearityIntervalEnum LinearityInterval
		{
			get { return _linearityInterval; }
			set { _linearityInterval = value; Invalidate(); }
		}

		public bool Blink
		{
			get { return blinkTimer.Enabled; }
			// Clearing blinkOff on every set makes the fill visible right after blinking starts or
			// stops.
			set { blinkTimer.Enabled = value; blinkOff = false; Invalidate(); }
		}

		internal static Color StatusColor(ReagentStatus status)
		{
			switch (status)
			{
				case ReagentStatus.NotCalibrated: return Color.Red;
				case ReagentStatus.PartlyCalibrated: return Color.Yellow;
				case ReagentStatus.FullyCalibrated: return Color.LimeGreen;
				case ReagentStatus.Blocked: return Color.DarkRed;
				case ReagentStatus.OtherUseCalibrator:
				case ReagentStatus.OtherUseControl:
				case ReagentStatus.OtherUseCleaning:
				case ReagentStatus.OtherUseProduction: return Color.LightSkyBlue;
				default: return Color.LightGray;
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			OnClick?.Invoke(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.Clear(BackColor);
			int inner = Height - 2;
			// The product is taken before the division, so integer rounding loses less. With
			// Height 42, inner is 40, and a Remaining worth a quarter of Full fills 10 pixels.
			int filled = inner * (int)_remaining / (int)RemainingReagentEnum.Full;
			if (!blinkOff && filled > 0)
			{
				using (Brush b = new SolidBrush(StatusColor(_status)))
				{
					// The fill sits inside the one-pixel frame and grows upward from the bottom
					// edge.
					e.Graphics.FillRectangle(b, 1, Height - 1 - filled, Width - 2, filled);
				}
			}
			Color frame = _linearityInterval == LinearityIntervalEnum.PreClinical ? Color.Blue : theTextPen.Color;
			using (Pen p = new Pen(frame))
			{
				e.Graphics.DrawRectangle(p, 0, 0, Width - 1, Height - 1);
			}
			base.OnPaint(e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				blinkTimer.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
