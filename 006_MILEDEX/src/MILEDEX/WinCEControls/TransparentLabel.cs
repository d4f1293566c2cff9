/*
 * Draws one line of text with an optional frame and can blink: a timer flips Visible at the
 * interval set through Blink. Text, alignment and frame colour changes invalidate the control.
 * OnPaint measures the text, widens the control to fit when AutoSize is on, and draws the text
 * along the top edge.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace MILEDEX.WinCEControls
{
	public class TransparentLabel:Control
	{
    /// <summary>
    /// Created disabled in the constructor; only Blink starts or stops it.
    /// </summary>
    private Timer timer = new Timer();
    private bool _autoSize;
    public bool AutoSize
    {
      get { return _autoSize; }
      set
      {
        if(_autoSize != value)
        {
          _autoSize = value;
          this.Invalidate();
        }
      }
    }

    private bool _transparent;
    public bool Transparent
    {
      get { return _transparent; }
      set { _transparent = value; }
    }

    private ContentAlignment _textAlign = ContentAlignment.TopCenter;
    public ContentAlignment TextAlign
    {
      get { return _textAlign; }
      set 
      {
        _textAlign = value;
        this.Invalidate();
      }
    }

    private int _blink;
    public int Blink
    {
      get { return _blink; }
      set 
      {
        _blink = value;
        // Blink is the timer interval in milliseconds. Zero stops the timer and forces the label
        // visible, because blinking may have left it hidden. Any other value becomes the interval
        // and starts the timer.
        if(_blink == 0)
        {
          timer.Enabled = false;
          this.Visible = true;
        }
        else
        {
          timer.Interval = _blink;
          timer.Enabled = true;
        }
      }
    }

    private bool _framed;
    /// <summary>
    /// Its setter does not invalidate, so a change shows at the next repaint.
    /// </summary>
    public bool Framed
    {
      get {return _framed; }
      set { _framed = value; }
    }
    protected override void OnClick(EventArgs e)
    {
      base.OnClick (e);
    }

    private Color _frameColor = Color.Black;
    public Color FrameColor
    {
      get { return _frameColor; }
      set { 
        _frameColor = value;
        this.Invalidate();
      }
    }


    public TransparentLabel()
    {
      timer.Enabled = false;
      timer.Interval = 1000;
      timer.Tick +=new EventHandler(timer_Tick);
      // The text is drawn only in OnPaint, so every change has to repaint.
      this.TextChanged +=new EventHandler(TransparentLabel_TextChanged);
    }

    private void timer_Tick(object sender, EventArgs e)
    {
      this.Visible = !this.Visible;
    }

    private void TransparentLabel_TextChanged(object sender, EventArgs e)
    {
      this.Invalidate();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint (e);

      if(Text.Length > 0)
      {
        SizeF sz = e.Graphics.MeasureString(this.Text, this.Font);
        // Text measuring 57.6 wide sets Width to 57 + 10 = 67; the height is not changed.
        if(AutoSize)
        {
          this.Width=((int)sz.Width)+10;
        }
        // Only the three top alignments draw anything, each 2 pixels below the top edge; any other
        // TextAlign leaves the text undrawn.
        switch (_textAlign)
        {
          case ContentAlignment.TopCenter: //Text aligned at TopCenter
            e.Graphics.DrawString(
              this.Text, 
              this.Font, 
              new SolidBrush(ForeColor), (this.ClientSize.Width - sz.Width) / 2, 2);
            break;
          case ContentAlignment.TopLeft: //Text aligned at TopLeft.
            e.Graphics.DrawString(
              this.Text,
              this.Font,
              new SolidBrush(ForeColor), 2, 2);
            break;
          case ContentAlignment.TopRight: //Text aligned at TopRight.
            e.Graphics.DrawString(
              this.Text, 
              this.Font, 
              new SolidBrush(ForeColor), this.ClientSize.Width-sz.Width, 2);
            break;
        }
      }

      // The frame is drawn after the text, inset by one pixel at the right and bottom so it stays
      // inside the client area.
      if(this._framed)
      {
        e.Graphics.DrawRectangle(
          new Pen(this.FrameColor),
          0,
          0,
          ClientRectangle.Width-1,
          ClientRectangle.Height-1);
      }
    }
	}
}
