using System;
using System.Drawing;
using System.Windows.Forms;

namespace MILEDEX.WinCEControls
{
	/// <summary>
	/// Label whose text is drawn turned by Angle degrees (270 reads bottom to top, as the graph
	/// captions beside a y axis).
	/// </summary>
	public class RotatedLabel : Control
	{
		private int _angle;
		private ContentAlignment _textAlign = ContentAlignment.MiddleCenter;

		public int Angle
		{
			get { return _angle; }
			set { _angle = value; Invalidate(); }
		}

		public ContentAlignment TextAlign
		{
			get { return _textAlign; }
			set { _textAlign = value; Invalidate(); }
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			SizeF size = e.Graphics.MeasureString(Text, Font);
			// Along the text the alignment's left/centre/right is used, measured on the turned axis.
			bool upright = _angle % 180 == 0;
			float length = upright ? Width : Height;
			float offset = 0;
			if ((_textAlign & (ContentAlignment.TopCenter | ContentAlignment.MiddleCenter | ContentAlignment.BottomCenter)) != 0)
				offset = (length - size.Width) / 2;
			else if ((_textAlign & (ContentAlignment.TopRight | ContentAlignment.MiddleRight | ContentAlignment.BottomRight)) != 0)
				offset = length - size.Width;
			e.Graphics.TranslateTransform(Width / 2f, Height / 2f);
			e.Graphics.RotateTransform(_angle);
			using (Brush b = new SolidBrush(ForeColor))
			{
				e.Graphics.DrawString(Text, Font, b, -length / 2 + offset, -size.Height / 2);
			}
			e.Graphics.ResetTransform();
		}
	}

	/// <summary>
	/// Scroll bar whose position is Index; it raises IndexChanged and can play a click when moved.
	/// </summary>
	public class MyScrollbar : VScrollBar
	{
		public event EventHandler IndexChanged;

		public bool Silent { get; set; } = true;

		public int Index
		{
			get { return Value; }
			set { Value = Math.Max(Minimum, Math.Min(value, Maximum)); }
		}

		protected override void OnScroll(ScrollEventArgs se)
		{
			if (!Silent)
			{
				Sound.PlayClick();
			}
			base.OnScroll(se);
		}

		protected override void OnValueChanged(EventArgs e)
		{
			base.OnValueChanged(e);
			IndexChanged?.Invoke(this, e);
		}
	}
}
