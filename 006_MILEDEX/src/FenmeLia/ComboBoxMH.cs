/*
 * Draws a drop-down list in which each item and the edit area can show a colored marker beside the
 * item text. The marker color comes from PatientColors, keyed by the item's one-based position.
 * OnDrawItem paints list rows and OnPaint paints the closed control. Both inset the bounds, draw
 * the marker chosen by Indicator, then draw the text to its right. OnPaint also draws a down arrow
 * and a border chosen by BorderStyle. The appearance setters invalidate the control only when the
 * value changes, and clicks play a sound unless Silent is set.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace FenmeLia
{
	public class ComboBoxMH : MILEDEX.WinCEControls.ComboboxOwnerDrawn
	{
		private MILEDEX.WinCEControls.IndicatorEnum _indicator;
		private IContainer components;
		private bool _silent = true;
		private bool _downArrow = true;
		internal bool _needFullRepaint = true;
		private Color _borderColor = Color.Black;
		private BorderStyle _borderStyle = BorderStyle.FixedSingle;
		private int _rowHeight = -1;
		private int _lastMarkedIndex = -1;
		private int _markedIndex = -1;
		/// <summary>
		/// Inset in pixels applied on every side of a row's bounds before OnDrawItem draws its
		/// marker and text.
		/// </summary>
		int minusBoundOffset = 2;

		/// <summary>
		/// Unlike the container overload, this constructor leaves the paint styles, draw mode and
		/// drop-down style as the base class sets them.
		/// </summary>
		public ComboBoxMH()
			: base()
		{
			InitializeComponent();
		}
	
		/// <summary>
		/// Turns on user painting with double buffering so that OnPaint draws the closed control,
		/// and fixes the list to owner-drawn rows with no editable text.
		/// </summary>
		public ComboBoxMH(IContainer container)
		{
			container.Add(this);

			SetStyle(ControlStyles.UserPaint|
				ControlStyles.ResizeRedraw|
				ControlStyles.AllPaintingInWmPaint|ControlStyles.OptimizedDoubleBuffer, true);

			InitializeComponent();

			DrawMode = DrawMode.OwnerDrawFixed;
			DropDownStyle = ComboBoxStyle.DropDownList;
		}

		/// <summary>
		/// Defaults to true, so OnClick plays no click sound until this is set to false.
		/// </summary>
		public bool Silent
		{
			get	{ return _silent;}
			set	{_silent = value;}
		}

        protected override void OnClick(EventArgs e)
        {
            if (!_silent)
            {
				MILEDEX.WinCEControls.Sound.PlayClick();
            }
            base.OnClick (e);
        }

		public bool DownArrow
		{
			get
			{
				return _downArrow;
			}
			set
			{
				if (_downArrow != value)
				{
					_downArrow = value;
					Invalidate();
				}
			}
		}

		#region BorderStyle 

		public System.Drawing.Color BorderColor 
		{
			get
			{
				return _borderColor;
			}
			set
			{
				if (_borderColor != value)
				{
					_borderColor = value;
					Invalidate(ClientRectangle);
				}
			}
		}

		public BorderStyle BorderStyle 
		{
			get
			{
				return _borderStyle;
			}
			set
			{
				if (_borderStyle != value)
				{
					_borderStyle = value;
					Invalidate(ClientRectangle);
				}
			}
		}

		/// <summary>
		/// Returns the client area shrunk by offset on each side; for a 100 by 20 client and an
		/// offset of 2, the result sits at (2,2) with size 96 by 16.
		/// </summary>
		private Rectangle ClientRectangleMinus(int offset)
		{
			Rectangle r = ClientRectangle;
			r.X += offset;
			r.Y += offset;
			r.Width -= 2*offset;
			r.Height -= 2*offset;
			return r;
		}

		/// <summary>
		/// Applies the same inset as ClientRectangleMinus to a given rectangle; item and edit-area
		/// drawing uses it to keep clear of the edges.
		/// </summary>
		private Rectangle RectangleMinus(Rectangle rIn, int offset)
		{
			Rectangle r = rIn;
			r.X += offset;
			r.Y += offset;
			r.Width -= 2*offset;
			r.Height -= 2*offset;
			return r;
		}

		#endregion

		public MILEDEX.WinCEControls.IndicatorEnum Indicator
		{
			get { return _indicator; }
			set 
			{
				if(_indicator != value)
				{
					_indicator = value;
					Invalidate(Bounds);
				}
			}
		}

		/// <summary>
		/// A new value first records the old one in _lastMarkedIndex, then is stored and triggers a
		/// repaint; assigning the current value does nothing.
		/// </summary>
		public int MarkedIndex
		{
			get { return _markedIndex; }
			set 
			{
				if(_markedIndex != value)
				{
					_lastMarkedIndex = _markedIndex;
					_markedIndex = value;
					Invalidate(Bounds);
				}
			}
		}

		protected override void OnMouseHover(EventArgs e)
		{
			base.OnMouseHover (e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			string s;
			object o;
			Color penColor;
			// A non-negative index is a list row; a negative index means the edit area is being
			// drawn, which shows the selected item and is skipped when nothing is selected.
			if(e.Index >= 0)
			{
				o = Items[e.Index];
				// The number shown in the marker and the key for the marker color are both the
				// one-based position, so row 0 shows "1".
				s = (e.Index+1).ToString();
				penColor = MILEDEX.WinCEControls.PatientColors.GetPatientColor((e.Index)+1);
			}
			else
			{
				if(SelectedItem == null)
					return;
				o = SelectedItem;
				s = (this.SelectedIndex+1).ToString();
				penColor = MILEDEX.WinCEControls.PatientColors.GetPatientColor((this.SelectedIndex)+1);
			}
			SizeF size = e.Graphics.MeasureString(s, Font); 
			// Centers the number across a width equal to the row height; the float difference is
			// truncated before the integer division, so a height of 20 and a text width of 7.5
			// give 12 / 2 = 6.
			int displacementX = (int)(e.Bounds.Size.Height - size.Width)/2 ;
			int displacementY = 1;
            Rectangle rBefore = RectangleMinus(e.Bounds, minusBoundOffset);
            // Each marker is a square or circle whose side equals the inset row height, placed at
            // the inset rectangle's top-left corner; any other Indicator value draws no marker.
            switch (Indicator)
			{
				case MILEDEX.WinCEControls.IndicatorEnum.Square:
					e.Graphics.FillRectangle(new SolidBrush(penColor), rBefore.Left, rBefore.Top, rBefore.Height, rBefore.Height);
					break;
				case MILEDEX.WinCEControls.IndicatorEnum.SquareWithNumber:
					e.Graphics.FillRectangle(new SolidBrush(penColor), rBefore.Left, rBefore.Top, rBefore.Height, rBefore.Height);
					e.Graphics.DrawString(s, Font, new SolidBrush(ForeColor), rBefore.Left+displacementX, rBefore.Top+displacementY);
					break;
				case MILEDEX.WinCEControls.IndicatorEnum.Circle:
					e.Graphics.FillEllipse(new SolidBrush(penColor), rBefore.Left, rBefore.Top, rBefore.Height, rBefore.Height);
					break;
				case MILEDEX.WinCEControls.IndicatorEnum.CircleWithNumber:
					e.Graphics.FillEllipse(new SolidBrush(penColor), rBefore.Left, rBefore.Top, rBefore.Height, rBefore.Height);
					e.Graphics.DrawString(s, Font, new SolidBrush(ForeColor), rBefore.Left+displacementX, rBefore.Top+displacementY);
					break;
            }
            // Without a marker the text starts one pixel up and left of the inset corner;
            // otherwise it starts one pixel right of the marker.
            if (Indicator == MILEDEX.WinCEControls.IndicatorEnum.None)
			{
				e.Graphics.DrawString(o.ToString(), Font, new SolidBrush(ForeColor), rBefore.Left-1, rBefore.Top-1);
			}
			else
				e.Graphics.DrawString(o.ToString(), Font, new SolidBrush(ForeColor), rBefore.Left+rBefore.Height+1, rBefore.Top-1);
			// A list item draw invalidates the whole control, which triggers another OnPaint of the
			// edit area. The edit area's own draw (Mono draws it through OnDrawItem) does not, or
			// the control would repaint for ever.
			if ((e.State & DrawItemState.ComboBoxEdit) == 0)
				Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// The base paint runs first, so everything below is drawn on top of it.
			base.OnPaint (e);
			Rectangle markRect = new Rectangle();
			markRect = RectangleMinus(ClientRectangle, 2);
			// With no selection the text is two spaces and SelectedIndex is -1, so the number
			// becomes "0" and the color is requested for 0.
			object o = "  ";
			if(SelectedItem != null)
				o = SelectedItem.ToString();

			string s = (this.SelectedIndex+1).ToString();
			SizeF size = e.Graphics.MeasureString(s, Font); 
			// Unlike OnDrawItem, this centering width comes from the clip rectangle's height, not
			// from markRect.
			int displacementX = (int)(e.ClipRectangle.Size.Height - size.Width)/2;
			int displacementY = 1;
			Color penColor = MILEDEX.WinCEControls.PatientColors.GetPatientColor((this.SelectedIndex)+1);
			switch (Indicator)
			{
				case MILEDEX.WinCEControls.IndicatorEnum.Square:
					e.Graphics.FillRectangle(new SolidBrush(penColor), markRect.Left, markRect.Top, markRect.Height, markRect.Height);
					break;
				case MILEDEX.WinCEControls.IndicatorEnum.SquareWithNumber:
					e.Graphics.FillRectangle(new SolidBrush(penColor), markRect.Left, markRect.Top, markRect.Height, markRect.Height);
					e.Graphics.DrawString(s, Font, new SolidBrush(ForeColor), markRect.Left+displacementX, markRect.Top+displacementY);
					break;
				case MILEDEX.WinCEControls.IndicatorEnum.Circle:
					e.Graphics.FillEllipse(new SolidBrush(penColor), markRect.Left, markRect.Top, markRect.Height, markRect.Height);
					break;
				case MILEDEX.WinCEControls.IndicatorEnum.CircleWithNumber:
					e.Graphics.FillEllipse(new SolidBrush(penColor), markRect.Left, markRect.Top, markRect.Height, markRect.Height);
					e.Graphics.DrawString(s, Font, new SolidBrush(ForeColor), markRect.Left+displacementX, markRect.Top+displacementY);
					break;
 			}

			if (Indicator == MILEDEX.WinCEControls.IndicatorEnum.None)
			{
				e.Graphics.DrawString(o.ToString(), Font, new SolidBrush(ForeColor), markRect.Left, markRect.Top);
			}
			else
				e.Graphics.DrawString(o.ToString(), Font, new SolidBrush(ForeColor), markRect.Left+markRect.Height, markRect.Top);

			// Blanks a square as tall as the control at its right edge with BackColor, then fills
			// a downward triangle inside it; with Width 120 and Height 24 the points are (104,8),
			// (112,8) and (108,16).
			if(_downArrow)
			{
				e.Graphics.FillRectangle(new SolidBrush(BackColor), Width-Height, 0, this.Width, this.Width);
				Point[] points = {new Point(Width - 2*Height/3, Height/3), 
									 new Point(Width - Height/3, Height/3),
									 new Point(Width - Height/2, 2*Height/3)};
				e.Graphics.FillPolygon(new SolidBrush(Color.Black), points);
			}

			switch(_borderStyle)
			{
				case BorderStyle.FixedSingle:
					// Width and height are reduced by one so that the right and bottom lines fall
					// inside the client area.
					e.Graphics.DrawRectangle(new Pen(BorderColor), 0, 0, ClientRectangle.Width-1, ClientRectangle.Height-1);
					break;
				case BorderStyle.Fixed3D:
					// Darker lines on the top and left edges and lighter ones on the bottom and
					// right give a sunken frame, with the outer ring at offset 0 and the inner
					// ring at offset 1.
					Pen darkPen = new Pen(Color.FromArgb(148,144,123));
					Pen darkestPen = new Pen(Color.FromArgb(84, 84, 84));
					Pen lightPen = new Pen(Color.FromArgb(196, 196, 182));
					Pen lighestPen = new Pen(Color.FromArgb(232, 232, 232));

					// dark pen 
					e.Graphics.DrawLine(darkPen, 0 ,0 , ClientRectangle.Width - 2,0);
					e.Graphics.DrawLine(darkPen, 0 ,0 , 0,ClientRectangle.Height - 2);
					//darkest pen
					e.Graphics.DrawLine(darkestPen, 1 ,1 , ClientRectangle.Width - 3,1);
					e.Graphics.DrawLine(darkestPen, 1 ,1 , 1,ClientRectangle.Height - 3);
					//light pen
					e.Graphics.DrawLine(lightPen, 1 , ClientRectangle.Height - 2,ClientRectangle.Width - 2,ClientRectangle.Height-2);
					e.Graphics.DrawLine(lightPen, ClientRectangle.Width-2 , 1 ,ClientRectangle.Width-2,ClientRectangle.Height-2);
					//lightest pen
					e.Graphics.DrawLine(lighestPen, 0 , ClientRectangle.Height-1 ,ClientRectangle.Width-1, ClientRectangle.Height-1);
					e.Graphics.DrawLine(lighestPen, ClientRectangle.Width-1 , 0 , ClientRectangle.Width-1,ClientRectangle.Height-1);
					break;
				case BorderStyle.None:
					break;
			}
		}

		protected override void Dispose( bool disposing )
		{
			// Only a managed dispose releases the designer container; the base dispose runs in
			// both cases.
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}

            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
        }
        #endregion

    }
}
