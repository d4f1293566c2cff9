using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

namespace MILEDEX.WinCEControls
{
	#region YAxis Class
	/// <summary>
	/// The y axis.
	/// </summary>
	public class YAxis : MILEDEX.WinCEControls.Axis
	{
		#region Class Variables
		private bool _autoZero = false;
		/// <summary>
		/// Captured during paint only while RedScale is false, so it holds the last user-set limit
		/// that the red autoset scale returns to.
		/// </summary>
		private double _defaultEndValue = 100; // Default value. Updated each time the axis is drawn with the regular scale.
		private double _endValue = 100;
		private double _defaultBeginValue;
		private double _beginValue;
		private string _unit = "mM";
		private bool _redScale = false; // Indicate if YAxis should be drawn in "normal"=black or red.
		#endregion
		#region Constructors
		/// <summary>
		/// Constructor for the YAxis class.
		/// </summary>
		/// <param name="color">Color for the axis.</param>
		public YAxis(Color color)
			: base(color)
		{
			base.penColor = color;
			this.Width = 35;
		}
		#endregion

		#region Public Properties
		public bool AutoZero
		{
			get
			{
				return this._autoZero;
			}
			set
			{
				this._autoZero = value;
			}
		}

		public int DecimalsProposal
		{
			get
			{
				// Fewer decimals as the top of the scale grows. For example, 0.5 gives 3, 5 gives
				// 2, 50 gives 1, and 500 gives 0.
				if (this.EndValue < 1)
				{
					return 3;
				}
				if (this.EndValue < 10)
				{
					return 2;
				}
				if (this.EndValue < 100)
				{
					return 1;
				}
				else
				{
					return 0;
				}
			}
		}

		public double BeginValue
		{
			get
			{
				return this._beginValue;
			}
			set
			{
				if (this._beginValue != value)
				{
					this._beginValue = value;
					this.Invalidate();
				}
			}
		}

		public double EndValue
		{
			get
			{
				return this._endValue;
			}
			set
			{
				// Any explicit end value leaves the autoset state first. Clearing RedScale here
				// restores the stored defaults before the new value is written.
				this.RedScale = false;
				if (this._endValue != value)
				{
					this._endValue = value;
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Indicates if YAxis should be drawn with Red scale (autoset) by True.
		/// False means regular black values.
		/// </summary>
		public bool RedScale
		{
			get
			{
				return this._redScale;
			}
			set
			{
				if (this._redScale != value)
				{
					this._redScale = value;

					// Restore the default values when setting back to regular.
					if (this._redScale == false)
					{
						// Writes the fields directly instead of the properties, so EndValue does
						// not re-enter RedScale and no second Invalidate is queued.
						this._endValue = this._defaultEndValue;
						this._beginValue = this._defaultBeginValue;
					}
					this.Invalidate();
				}
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Methods returns the pixel where a given value is located. This is based on the value and the 
		/// size of the y-axis.
		/// </summary>
		/// <param name="aValue">The value to convert to a pixel.</param>
		/// <returns>The pixel.</returns>
		public int GetPixelFromValue(double aValue)
		{
			int pixel;
			if (double.IsNaN(aValue))
			{
				pixel = -1000; // out of range
			}
			else
			{
				// Maps BeginValue to 0 and EndValue to EndPixel - BeginPixel, measured from the
				// bottom. For example, range 0..100 with pixels 5..205 puts 50 at offset 100.
				// Equal begin and end values divide by zero.
				pixel = (int)Math.Round(((aValue - this.BeginValue) * (this.EndPixel - this.BeginPixel)) / (this.EndValue - this.BeginValue));
			}
			// Screen y grows downward, so the offset is taken from the bottom edge. A NaN value
			// lands about 1000 pixels below the axis, outside the visible area.
			pixel = this.EndPixel - pixel;
			return pixel;
		}

		/// <summary>
		/// The unit as a string.
		/// </summary>
		public string Unit
		{
			get
			{ 
				return this._unit; 
			}
			set 
			{ 
				this._unit = value; 
			}
		}

		/// <summary>
		/// Returns the pixels where ticks should be drawed.
		/// </summary>
		/// <returns>
		/// The pixels.
		/// </returns>
		public int[] GetTickPixels(out int nrOfTicks)
		{
			// Tick count steps down with height: 10 from 200 pixels, 5 from 100, 2 from 50, and 1
			// below that.
			nrOfTicks = 10;
			if (this.ClientRectangle.Height < 200)
			{
				nrOfTicks = 5;
			}
			if (this.ClientRectangle.Height < 100)
			{
				nrOfTicks = 2;
			}
			if (this.ClientRectangle.Height < 50)
			{
				nrOfTicks = 1;
			}

			int[] pixels = new int[nrOfTicks];
			// We have to calculate the distance in pixels for the ticks, and then draw some ticks a bit longer than the others
			for (int i = 0; i < nrOfTicks; i++)
			{
				// Integer division spreads the ticks evenly from BeginPixel. With 5..205 and 10
				// ticks they fall every 20 pixels, and EndPixel itself is not included.
				pixels[i] = BeginPixel + i * (this.EndPixel - this.BeginPixel) / nrOfTicks;
			}
			return pixels;
		}
		#endregion
		#region Override 
		/// <summary>
		/// This methods, OnPaint, is overridden to enable us to draw the values, together with the actions.on values.
		/// </summary>
		/// <param name="e">Some information regarding to the draw.</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			Pen drawPen = new Pen(base.penColor);
			int nrOfTicks = 10;
			e.Graphics.FillRectangle(new SolidBrush(BackColor), this.ClientRectangle);
			e.Graphics.DrawLine(drawPen, this.AxisPosition, this.BeginPixel, this.AxisPosition, this.EndPixel);

			// Draw the values.
			Font arialFont = new Font(FontFamily.GenericSansSerif, 10, FontStyle.Regular);
			Font tahomaFont = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Regular);
			SolidBrush normalBackGround = new SolidBrush(System.Drawing.Color.Black);
			SolidBrush redBackGround = new SolidBrush(System.Drawing.Color.Red);

			string text = this.EndValue.ToString();
			// A label over four characters in either limit switches both labels to the smaller
			// font and a six-character field.
			bool big = text.Length > 4;
			if (this.BeginValue.ToString().Length > 4)
			{
				big = true;
			}
			if (big)
			{
				text = "     " + this.EndValue.ToString();
				// Right-aligns to the last six characters. Longer values lose their leading
				// digits, so 1234567 shows as 234567.
				text = text.Remove(0, text.Length - 6);
				if (this.RedScale == true)
				{
					e.Graphics.DrawString(text, tahomaFont, redBackGround, 0f, 0f);
				}
				else
				{
					// Remembering the limits while painting black is what lets RedScale = false
					// later restore them.
					this._defaultEndValue = this._endValue;
					e.Graphics.DrawString(text, tahomaFont, normalBackGround, 0f, 0f);
				}
				text = "     " + this.BeginValue.ToString();
				text = text.Remove(0, text.Length - 6);
				if (this.RedScale == true)
				{
					e.Graphics.DrawString(text, tahomaFont, redBackGround, 0f, this.EndPixel - 10);
				}
				else
				{
					this._defaultBeginValue = this._beginValue; 
					e.Graphics.DrawString(text, tahomaFont, normalBackGround, 0f, this.EndPixel - 10);
				}
			}
			else
			{
				text = "   " + this.EndValue.ToString();
				// Right-aligns to the last four characters, which the shorter label here always
				// fits.
				text = text.Remove(0, text.Length - 4);
				if (this.RedScale == true)
				{
					e.Graphics.DrawString(text, arialFont, redBackGround, 0f, 0f);
				}
				else
				{
					this._defaultEndValue = this._endValue;  
					e.Graphics.DrawString(text, arialFont, normalBackGround, 0f, 0f);
				}
				text = "   " + this.BeginValue.ToString();
				text = text.Remove(0, text.Length - 4);
				if (this.RedScale == true)
				{
					e.Graphics.DrawString(text, arialFont, redBackGround, 0f, this.EndPixel - 13);
				}
				else
				{
					this._defaultBeginValue = this._beginValue;
					e.Graphics.DrawString(text, arialFont, normalBackGround, 0f, this.EndPixel - 13);
				}
		}

			// Draw the ticks.
			int pixel;
		  int[] pixels = this.GetTickPixels(out nrOfTicks);
			for (int i = 0; i < nrOfTicks; i++)
			{
				pixel = pixels[i];
				// Every fifth tick is drawn longer, starting with the top one.
				if (i % 5 == 0)
				{
					e.Graphics.DrawLine(drawPen, this.AxisPosition, pixel, this.AxisPosition - 5, pixel);
				}
				else
				{
					e.Graphics.DrawLine(drawPen, this.AxisPosition, pixel, this.AxisPosition - 2, pixel);
				}
			}
			// The bottom end gets its own long tick because GetTickPixels stops short of EndPixel.
			e.Graphics.DrawLine(drawPen, this.AxisPosition, this.EndPixel, this.AxisPosition - 5, this.EndPixel);

		}
		/// <summary>
		/// Updates the pixel positions of the axis to the new size.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected override void OnResize(EventArgs e)
		{
			// Leaves a 5-pixel top margin, puts the bottom on the last pixel row, and draws the
			// axis line on the rightmost column.
			this.BeginPixel = 5;
			this.EndPixel = this.ClientSize.Height - 1;
			this.AxisPosition = this.ClientSize.Width - 1;
			base.OnResize(e);
		}
		/// <summary>
		/// Rescales the axis to the values of the graph when touched.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// Click.
			Sound.PlayClick();
			// Since we are using a scrollbar we must now update its last change time.
			if (((CEGraphics)this.Parent).theTimeScrollBar != null)
			{
				((CEGraphics)this.Parent).theTimeScrollBar.lastValueChangeTime = DateTime.Now; //Manually change the changup time.
			}
			double BeginValue;
			double ValueToSet;
			double dblMaxValue;

			// get min & max values of graph
			BeginValue = ((CEGraphics)this.Parent).MinValue();
			dblMaxValue = ((CEGraphics)this.Parent).MaxValue();

			// find good scale of yAxis by figuring out what's the first digit
			double dbl1 = Math.Log10(dblMaxValue);

			// Splits log10(max) into its decade and the mantissa, e.g. max 370 gives floor 2 and a
			// mantissa of about 3.7.
			double dblFloor = Math.Floor(dbl1);
			dbl1 -= dblFloor;

			// find floor again, which is the second decimal and the one we
			// want to work with
			double dblPowVal = Math.Pow(10, dblFloor);
			// Truncates to three decimals so small powers like 0.001 come out exact. Decades below
			// that truncate to 0, and the fallback below then sets 1.
			dblPowVal = ((int)(dblPowVal * 1000) / 1000d);

			dbl1 = Math.Pow(10, dbl1);

			// if dblMaxValue is outside scalevalues move one level up..
			if (dbl1 > 5)
			{
				ValueToSet = dblPowVal * 10;
			}
			else if (dbl1 > 2)
			{
				ValueToSet = dblPowVal * 5;
			}
			else if (dbl1 > 1)
			{
				ValueToSet = dblPowVal * 2;
			}
			else
			{
				ValueToSet = dblPowVal;
			}

			// A zero, negative or tiny maximum must not produce an empty scale.
			if (ValueToSet == 0)
			{
				ValueToSet = 1;
			}

			if (ValueToSet != this.EndValue)
			{
				// Setting EndValue clears RedScale first, so red must be set afterwards to stick.
				this.EndValue = ValueToSet;
				this.RedScale = true; // Only mark the scale as autoset if we actually are resetting the endvalue.
			}
			else
			{
				// Tapping again when the scale already fits returns to the stored default scale.
				if (AutoZero == true)
				{
					this.BeginValue = 0;
				}
				this.RedScale = false;
			}

			// Set Begin
			if (AutoZero == true)
			{
				// With AutoZero the bottom follows the data minimum; otherwise the scale always
				// starts at 0.
				this.BeginValue = BeginValue;
			}
			else
			{
				this.BeginValue = 0;
			}

			((CEGraphics)this.Parent).CEGraphics_OnTouchYAxis(); //Notify users of we were touched in the Y axis.
		}

		#endregion

		#region Private functions
		/// <summary>
		/// Creates a roteted font from a LogFont, the orientation i measured from x-axis to the line.
		/// </summary>
		/// <param name="fontname">The name of the font.</param>
		/// <param name="angleInDegrees">The rotation, degrees from x-axis to vertical line of digit.</param>
		/// <returns>The font if succeed.</returns>
		private Font CreateRotatedFont(string fontname, int angleInDegrees)
		{
			LogFont lf = new LogFont();
			lf.Height = 10;
			// LOGFONT angles are in tenths of a degree, e.g. 90 degrees becomes 900.
			lf.Escapement = angleInDegrees * 10;
			lf.Orientation = lf.Escapement;
			lf.FaceName = fontname;
			lf.CharSet = LogFontCharSet.Default;
			lf.OutPrecision = LogFontPrecision.Default;
			lf.ClipPrecision = LogFontClipPrecision.Default;
			lf.Quality = LogFontQuality.ClearType;
			lf.PitchAndFamily = LogFontPitchAndFamily.Default;
			try
			{
				return Font.FromLogFont(lf);
			}
			catch
			{
				return new Font(fontname, 10, FontStyle.Regular);
			}
		}
		#endregion
	}
	#endregion
}
