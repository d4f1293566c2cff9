/*
 * Paints a text field entirely by hand. Every change to a display property invalidates the
 * control, and OnPaint then redraws the background, the text, an optional coloured indicator at
 * the left, an optional down arrow at the right and the border, in that order, so later layers
 * cover earlier ones. The indicator and the arrow each reserve a square whose side is the
 * control's height, and the text positions in OnPaint leave room for them. Focus is reported
 * through the class's own GotFocus event. It is raised on real focus and also on a mouse press
 * when the parent is a ComboboxOwnerDrawn, which then does not take focus.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;

namespace MILEDEX.WinCEControls
{
  public class TextBoxOwnerDrawn:Control
  {

    #region Properties

    private bool _autoSize;
    /// <summary>
    /// Only OnResize reads this: when true, a resize does not cause a repaint from this class.
    /// </summary>
    public bool AutoSize
    {
      get { return _autoSize; }
      set
      {
        // Setters compare before assigning so an unchanged value causes no repaint; TextAlign and
        // PatientPosition below invalidate on every set.
        if(_autoSize != value)
        {
          _autoSize = value;
          this.Invalidate();
        }
      }
    }

    /// <summary>
    /// Raised from OnGotFocus and, under a ComboboxOwnerDrawn parent, from OnMouseDown; the sender
    /// is this control.
    /// </summary>
    public event EventHandler GotFocus;

    private Color _borderColor = Color.Black;
    public Color BorderColor
    {
      get { return _borderColor; }
      set
      {
        if(_borderColor != value)
        {
          _borderColor = value;
          this.Invalidate();
        }
      }
    }

    private BorderStyle _borderStyle = BorderStyle.FixedSingle;
    public BorderStyle BorderStyle
    {
      get { return _borderStyle; }
      set 
      {
        if(_borderStyle != value)
        {
          _borderStyle = value;
          this.Invalidate();
        }
      }
    }

    private bool _downArrow = false;
    /// <summary>
    /// When true, OnPaint keeps a square of side Height free at the right edge, and centre and
    /// right text alignments subtract it.
    /// </summary>
    public bool DownArrow
    {
      get { return _downArrow; }
      set 
      {
        if(_downArrow != value)
        {
          _downArrow = value;
          this.Invalidate();
        }
      }
    }

    private int _indicatorNumber = 0;
    /// <summary>
    /// Drawn inside the indicator only for SquareWithNumber and CircleWithNumber.
    /// </summary>
    public int IndicatorNumber
    {
      get { return _indicatorNumber; }
      set 
      {
        if(_indicatorNumber != value)
        {
          _indicatorNumber = value;
          this.Invalidate();
        }
      }
    }

    private IndicatorEnum _indicator = IndicatorEnum.None;
    /// <summary>
    /// Any value other than None moves the text's left margin from 4 pixels to the control's
    /// height, making room for the indicator square.
    /// </summary>
    public IndicatorEnum Indicator
    {
      get { return _indicator; }
      set 
      {
        if(_indicator != value)
        {
          _indicator = value;
          this.Invalidate();
        }
      }
    }

    private TextAlignExtended _textAlign = TextAlignExtended.MiddleLeft;
    public TextAlignExtended TextAlign
    {
      get { return _textAlign; }
      set 
      {
        _textAlign = value;
        this.Invalidate();
      }
    }

    /// <summary>
    /// Passed to PatientColors.GetPatientColor to choose the indicator's fill colour.
    /// </summary>
    int _patientPosition;
    public int PatientPosition
    {
      set 
      {
        _patientPosition = value;
        this.Invalidate();
      }
      get
      { return _patientPosition; }
    }

    #endregion

    #region Constructor

    public TextBoxOwnerDrawn()
    {
      // OnPaint fills with this colour before drawing anything else.
      BackColor = Color.White;
    }

    #endregion

    #region Override Event Handlers

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint (e);

      SizeF sz;
      int gap;
      int xOffset;
      int yOffset;
      int diameter;

      // Draw background.
      e.Graphics.FillRectangle(new SolidBrush(BackColor), ClientRectangle);

      // Draw string.
      if(Text.Length > 0)
      {
        // gap is the left margin of the text, and xOffset is the space kept free at the right.
        gap = 4;
        xOffset = 0;
        sz = e.Graphics.MeasureString(Text, this.Font); // Measure the width of the texts.

        if(Indicator != IndicatorEnum.None)
        {
          gap = this.Height;
        }

        if(DownArrow)
        {
          xOffset = this.Height;
        }

        // Centred positions split the width left between the left margin and the right reserve.
        // With width 100, an indicator at height 20, text 40 wide and no arrow, x = (100 - 40 - 20
        // - 0) / 2 + 20 = 40. Right alignments ignore gap, and bottom alignments keep one pixel
        // above the lower edge.
        switch (_textAlign)
        {
          case TextAlignExtended.TopCenter: //Text aligned at TopCenter.
            e.Graphics.DrawString(
              Text,
              Font, new SolidBrush(ForeColor), (this.ClientSize.Width - sz.Width-gap-xOffset)/2+gap, 0);
            break;
          case TextAlignExtended.TopLeft: //Text aligned at TopLeft.
            e.Graphics.DrawString(
              Text,
              Font,
              new SolidBrush(ForeColor), gap, 0);
            break;
          case TextAlignExtended.TopRight: //Text aligned at TopRight.
            e.Graphics.DrawString(
              Text,
              Font, new SolidBrush(ForeColor), this.ClientSize.Width-sz.Width-xOffset, 0);
            break;
          case TextAlignExtended.MiddleCenter: //Text aligned at MiddleCenter.
            e.Graphics.DrawString(
              Text,
              Font,
              new SolidBrush(ForeColor), (this.ClientSize.Width-sz.Width-gap-xOffset)/2+gap, (this.ClientSize.Height - sz.Height) / 2);
            break;
          case TextAlignExtended.MiddleLeft: //Text aligned at MiddleLeft.
            e.Graphics.DrawString(
              Text,
              Font,
              new SolidBrush(ForeColor), gap, (this.ClientSize.Height - sz.Height) / 2);
            break;
          case TextAlignExtended.MiddleRight: //Text aligned at MiddleRight.
            e.Graphics.DrawString(
              Text,
              Font,
              new SolidBrush(ForeColor), this.ClientSize.Width-(sz.Width +xOffset), (this.ClientSize.Height - sz.Height) / 2);
            break;
          case TextAlignExtended.DownCenter: //Text aligned at CenterBottom.
            e.Graphics.DrawString(
              Text, 
              Font, 
              new SolidBrush(ForeColor), (this.ClientSize.Width-sz.Width-gap-xOffset)/2+gap, this.ClientSize.Height-sz.Height-1);
            break;
          case TextAlignExtended.DownLeft: //Text aligned at BottomLeft.
            e.Graphics.DrawString(
              Text,
              Font,
              new SolidBrush(ForeColor), gap, this.ClientSize.Height-sz.Height-1);
            break;
          case TextAlignExtended.DownRight: //Text aligned at BottomRight.
            e.Graphics.DrawString(
              Text,
              Font,
              new SolidBrush(ForeColor), this.ClientSize.Width - (sz.Width + xOffset), this.ClientSize.Height-sz.Height-1);
            break;
        }
      }

      // The indicator square starts offset pixels from the top-left and has side yOffset. Height
      // 20 gives offset 3 and side 14, which leaves a 3-pixel margin above and below. The 3D
      // border uses two pixel rows per edge, so that style moves the square in by one more pixel
      // and shrinks it by one, giving offset 4 and side 13.
      int offset = 3;
      yOffset = this.Height - 2 * offset;
      if (_borderStyle == BorderStyle.Fixed3D)
      {
        offset++;
        yOffset--;
      }

      // Draw indicator
      sz = e.Graphics.MeasureString(this.IndicatorNumber.ToString(), this.Font);
      // These centre the number inside the square, measured from offset, which is added when
      // drawing.
      int x = (int)(yOffset - sz.Width) / 2;
      int y = (int)(yOffset - sz.Height) / 2;
      // The indicator is drawn only when there is text, so an empty control shows neither text nor
      // indicator.
      if(Text.Length > 0)
      {
        switch (this.Indicator)
        {
          case IndicatorEnum.Square:
            e.Graphics.FillRectangle(
              new SolidBrush(PatientColors.GetPatientColor(_patientPosition)),
              offset, offset, yOffset, yOffset);
            break;
          case IndicatorEnum.SquareWithNumber:
            e.Graphics.FillRectangle(
              new SolidBrush(PatientColors.GetPatientColor(_patientPosition)),
              offset, offset, yOffset, yOffset);
            e.Graphics.DrawString(
                  this.IndicatorNumber.ToString(),
                  this.Font,
                  new SolidBrush(ForeColor),
                  offset + x,
                  offset + y
              );
            break;
          case IndicatorEnum.Circle:
            e.Graphics.FillEllipse(
              new SolidBrush(PatientColors.GetPatientColor(_patientPosition)),
              offset, offset, yOffset, yOffset);
            break;
          case IndicatorEnum.CircleWithNumber:
            e.Graphics.FillEllipse(
              new SolidBrush(PatientColors.GetPatientColor(_patientPosition)),
              offset, offset, yOffset, yOffset);
            e.Graphics.DrawString(
                this.IndicatorNumber.ToString(),
                this.Font,
                new SolidBrush(ForeColor),
                offset + x,
                offset + y
                );
            break;
        }
      }

      // Draw Down Arrow
      if(_downArrow)
      {
        // The arrow area is first cleared with the background colour so that text running under it
        // is hidden.
        e.Graphics.FillRectangle(
          new SolidBrush(BackColor),
          this.Width - this.Height,
          0,
          this.Width,
          this.Width);
        // Downward triangle in the middle third of the right square: width 100 and height 30 give
        // points (80,10), (90,10) and (85,20).
        Point[] points = {new Point(this.Width-this.Height*2/3, this.Height/3),
                           new Point(this.Width-this.Height/3, this.Height/3),
                           new Point(this.Width-this.Height/2, this.Height*2/3)};
        e.Graphics.FillPolygon(
          new SolidBrush(Color.Black),
          points);		
      }

      // The border is drawn last so it stays on top. For FixedSingle, the right and bottom lines
      // at Width-1 and Height-1 lie inside the client area.
      switch (_borderStyle)
      {
        case BorderStyle.None:
          break;
        case BorderStyle.FixedSingle:
          e.Graphics.DrawRectangle(
            new Pen(_borderColor),
            0,
            0,
            ClientRectangle.Width-1,
            ClientRectangle.Height-1);
          break;
        case BorderStyle.Fixed3D:
          // Fixed3D ignores BorderColor and uses two darker lines on top and left and two lighter
          // lines on bottom and right to draw a sunken edge.
          Pen pen1 = new Pen(Color.FromArgb(173, 169, 144));
          Pen pen2 = new Pen(Color.FromArgb(102, 102, 102));
          Pen pen3 = new Pen(Color.FromArgb(231, 231, 214));
          Pen pen4 = new Pen(Color.White);

          e.Graphics.DrawLine(pen1, 0, 0, ClientRectangle.Width-2, 0); // TOP
          e.Graphics.DrawLine(pen1, 0, 0, 0, ClientRectangle.Height-2); // LEFT

          e.Graphics.DrawLine(pen2, 1, 1, ClientRectangle.Width-3, 1); // TOP
          e.Graphics.DrawLine(pen2, 1, 1, 1, ClientRectangle.Height-3); // LEFT

          e.Graphics.DrawLine(pen3, 1, ClientRectangle.Height-2, ClientRectangle.Width-2, ClientRectangle.Height-2); // BOTTOM
          e.Graphics.DrawLine(pen3, ClientRectangle.Width-2, 1, ClientRectangle.Width-2, ClientRectangle.Height-2); // RIGHT

          e.Graphics.DrawLine(pen4, 0, ClientRectangle.Height-1, ClientRectangle.Width-1, ClientRectangle.Height-1); // BOTTOM
          e.Graphics.DrawLine(pen4, ClientRectangle.Width-1, 0, ClientRectangle.Width-1, ClientRectangle.Height-1); // RIGHT
          break;
      }
    }

    protected override void OnGotFocus(EventArgs e)
    {
      base.OnGotFocus (e);

      // Checking for subscribers first lets the event fire with none attached.
      if(GotFocus != null)
      {
        GotFocus(this, e);
      }
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown (e);

      // Inside a ComboboxOwnerDrawn the press is passed on as GotFocus without taking focus.
      // Elsewhere the control takes focus, which, when it succeeds, reaches OnGotFocus and raises
      // the same event.
      if(this.Parent is ComboboxOwnerDrawn)
      {
        if(GotFocus !=null)
        {
          GotFocus(this, e);
        }
      }
      else
      {
        Focus();
      }
    }

    protected override void OnResize(EventArgs e)
    {
      base.OnResize (e);

      if(!_autoSize)
      {
        Invalidate();
      }
    }

    #endregion
  }
}
