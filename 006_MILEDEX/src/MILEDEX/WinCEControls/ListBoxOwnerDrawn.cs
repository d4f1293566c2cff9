using System;
using System.Drawing;
using System.Windows.Forms;

namespace MILEDEX.WinCEControls
{
	/// <summary>
	/// List box that draws its items itself: the patient marker of the item's 1-based position
	/// (Indicator, as ComboBoxMH) and the marked item in bold. It shows MaxShownItems rows, can
	/// play a click, and with InhibitIndexChangeDelegate set it raises no SelectedIndexChanged.
	/// </summary>
	public class ListBoxOwnerDrawn : ListBox
	{
		private IndicatorEnum _indicator;
		private int _markedIndex = -1;
		private int _maxShownItems;

		public ListBoxOwnerDrawn()
		{
			DrawMode = DrawMode.OwnerDrawFixed;
		}

		public bool Silent { get; set; } = true;
		public Color BorderColor { get; set; } = Color.Black;
		public bool InhibitIndexChangeDelegate { get; set; }
		public bool LoosingFocus { get; set; }

		public IndicatorEnum Indicator
		{
			get { return _indicator; }
			set { _indicator = value; Invalidate(); }
		}

		public int MarkedIndex
		{
			get { return _markedIndex; }
			set { _markedIndex = value; Invalidate(); }
		}

		/// <summary>
		/// The list is made as high as this many rows.
		/// </summary>
		public int MaxShownItems
		{
			get { return _maxShownItems; }
			set
			{
				_maxShownItems = value;
				Height = value * ItemHeight + (Height - ClientSize.Height);
			}
		}

		/// <summary>The width the screen was laid out for; the list keeps its own.</summary>
		public int OriginalWidth { get; set; }

		protected override void OnClick(EventArgs e)
		{
			if (!Silent)
			{
				Sound.PlayClick();
			}
			base.OnClick(e);
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			if (!InhibitIndexChangeDelegate)
			{
				base.OnSelectedIndexChanged(e);
			}
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			e.DrawBackground();
			if (e.Index < 0 || e.Index >= Items.Count)
			{
				return;
			}
			Rectangle r = e.Bounds;
			int textLeft = r.Left + 1;
			if (_indicator != IndicatorEnum.None)
			{
				Rectangle mark = new Rectangle(r.Left + 1, r.Top + 1, r.Height - 2, r.Height - 2);
				using (Brush b = new SolidBrush(PatientColors.GetPatientColor(e.Index + 1)))
				{
					if (_indicator == IndicatorEnum.Circle || _indicator == IndicatorEnum.CircleWithNumber)
						e.Graphics.FillEllipse(b, mark);
					else
						e.Graphics.FillRectangle(b, mark);
				}
				if (_indicator == IndicatorEnum.SquareWithNumber || _indicator == IndicatorEnum.CircleWithNumber)
				{
					TextRenderer.DrawText(e.Graphics, (e.Index + 1).ToString(), Font, mark, ForeColor);
				}
				textLeft = mark.Right + 2;
			}
			using (Font f = new Font(Font, e.Index == _markedIndex ? FontStyle.Bold : FontStyle.Regular))
			using (Brush b = new SolidBrush(e.ForeColor))
			{
				e.Graphics.DrawString(Items[e.Index].ToString(), f, b, textLeft, r.Top);
			}
		}
	}
}
