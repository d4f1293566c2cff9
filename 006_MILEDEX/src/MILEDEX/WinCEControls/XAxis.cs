using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using MILEDEX.SeriesBase;

namespace MILEDEX.WinCEControls
{
	/// <summary>
	/// The time axis of a trend graph: it shows XInterval from BeginValue on. Pixels it returns
	/// are counted from BeginPixel, the left edge of the series panel beside the y axis.
	/// </summary>
	public class XAxis : Axis
	{
		private DateTime _beginValue = DateTime.Now.Date;
		private XIntervalEnum _xInterval = XIntervalEnum.hours24;

		public bool ShowTime { get; set; }
		public Color FutureBorderColor { get; set; } = Color.Red;
		public bool FutureBorder { get; set; } = true;
		public bool FutureRectangle { get; set; } = true;
		public bool PaintFutureFirst { get; set; } = true;

		public XAxis(Color color)
			: base(color)
		{
			penColor = color;
			Height = 20;
		}

		public DateTime BeginValue
		{
			get { return _beginValue; }
			set { _beginValue = value; Invalidate(); }
		}

		public DateTime EndValue
		{
			get { return _beginValue + IntervalSpan(); }
		}

		public XIntervalEnum XInterval
		{
			get { return _xInterval; }
			set { _xInterval = value; Invalidate(); }
		}

		private TimeSpan IntervalSpan()
		{
			switch (_xInterval)
			{
				case XIntervalEnum.seconds30: return TimeSpan.FromSeconds(30);
				case XIntervalEnum.minutes1: return TimeSpan.FromMinutes(1);
				case XIntervalEnum.minutes2: return TimeSpan.FromMinutes(2);
				default: return TimeSpan.FromHours(XIntervalToHours());
			}
		}

		/// <summary>
		/// The interval in whole hours; the minute and second intervals give 0.
		/// </summary>
		public int XIntervalToHours()
		{
			switch (_xInterval)
			{
				case XIntervalEnum.hours1: return 1;
				case XIntervalEnum.hours2: return 2;
				case XIntervalEnum.hours4: return 4;
				case XIntervalEnum.hours6: return 6;
				case XIntervalEnum.hours12: return 12;
				case XIntervalEnum.hours24: return 24;
				case XIntervalEnum.hours48: return 48;
				case XIntervalEnum.hours72: return 72;
				case XIntervalEnum.hours96: return 96;
				default: return 0;
			}
		}

		private int Length
		{
			get { return Math.Max(EndPixel - BeginPixel, 1); }
		}

		public int GetPixelFromValue(DateTime aTime)
		{
			return (int)Math.Round((double)(aTime - _beginValue).Ticks * Length / IntervalSpan().Ticks);
		}

		public int GetNowPixel()
		{
			return GetPixelFromValue(DateTime.Now);
		}

		/// <summary>
		/// The time one pixel stands for: how often the graph needs redrawing (at least a second).
		/// </summary>
		public TimeSpan GetUpdateInterval()
		{
			return TimeSpan.FromTicks(Math.Max(IntervalSpan().Ticks / Length, TimeSpan.TicksPerSecond));
		}

		/// <summary>
		/// Tick pixels from the left to the right end, one per hour up to 12 ticks. The month
		/// arguments are left as they are.
		/// </summary>
		public int[] GetTickPixels(out int nrOfTicks, ref int leftmonth, ref int rightmonth)
		{
			int hours = XIntervalToHours();
			nrOfTicks = hours == 0 ? 1 : Math.Min(hours, 12);
			int[] pixels = new int[nrOfTicks + 1];
			for (int i = 0; i <= nrOfTicks; i++)
			{
				pixels[i] = i * Length / nrOfTicks;
			}
			return pixels;
		}

		/// <summary>
		/// Number of midnights inside the shown interval.
		/// </summary>
		public int GetNrOfDayShiftPixels()
		{
			return (int)(EndValue.Date - _beginValue.Date).TotalDays;
		}

		public int GetDayShiftPixel(int i)
		{
			return GetPixelFromValue(_beginValue.Date.AddDays(i + 1));
		}

		public string GetDayShiftString(int i)
		{
			return _beginValue.Date.AddDays(i + 1).ToString("d");
		}

		/// <summary>
		/// Index of the first point to draw: the last one before the interval, so the line enters
		/// from the left, or else the first inside it. -1 when no point lies at or after the start.
		/// </summary>
		public int GetFirstPositivPixel(IList points)
		{
			for (int i = 0; i < points.Count; i++)
			{
				if (((AbstractPoint)points[i]).Time >= _beginValue)
				{
					return i > 0 ? i - 1 : i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Index of the last point to draw: the first one after the interval, so the line leaves to
		/// the right, or else the last point. -1 for an empty list.
		/// </summary>
		public int GetLastDisplayablePixel(IList points)
		{
			DateTime end = EndValue;
			for (int i = 0; i < points.Count; i++)
			{
				if (((AbstractPoint)points[i]).Time > end)
				{
					return i;
				}
			}
			return points.Count - 1;
		}

		protected override void OnResize(EventArgs e)
		{
			// The series panel starts right of the y axis (YAxis is 35 wide).
			BeginPixel = 35;
			EndPixel = ClientSize.Width - 1;
			AxisPosition = 0;
			base.OnResize(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.FillRectangle(new SolidBrush(BackColor), ClientRectangle);
			Pen drawPen = new Pen(penColor);
			Font font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Regular);
			Brush brush = new SolidBrush(penColor);
			e.Graphics.DrawLine(drawPen, BeginPixel, AxisPosition, EndPixel, AxisPosition);
			int nrOfTicks;
			int leftmonth = 0, rightmonth = 0;
			int[] pixels = GetTickPixels(out nrOfTicks, ref leftmonth, ref rightmonth);
			TimeSpan step = TimeSpan.FromTicks(IntervalSpan().Ticks / nrOfTicks);
			for (int i = 0; i <= nrOfTicks; i++)
			{
				int x = BeginPixel + pixels[i];
				e.Graphics.DrawLine(drawPen, x, AxisPosition, x, AxisPosition + 4);
				// Labels on every other tick, the first and the last.
				if (i % 2 == 0 || i == nrOfTicks)
				{
					DateTime t = _beginValue + TimeSpan.FromTicks(step.Ticks * i);
					string s = ShowTime ? t.ToString("t") : t.Hour.ToString();
					SizeF size = e.Graphics.MeasureString(s, font);
					e.Graphics.DrawString(s, font, brush, Math.Min(x - size.Width / 2, Width - size.Width), AxisPosition + 5);
				}
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			(Parent as CEGraphics)?.CEGraphics_OnTouchXAxis();
		}
	}
}
