using System;
using System.Drawing;
using System.Windows.Forms;

namespace MILEDEX.WinCEControls
{
	public class TransparentPanel:Panel
	{
    /// <summary>
    /// Framed and Frame keep each other in step: turning Framed on with no frame type picks Box,
    /// and setting Frame to None turns Framed off.
    /// </summary>
    private bool _framed;
    public bool Framed
    {
      set 
      {
        _framed = value;
        if(_framed == true && _frameType == FrameType.None)
        {          
          Frame = FrameType.Box;
        }
      }
      get
      { return _framed; }
    }

    private FrameType _frameType;
    public FrameType Frame
    {
      set 
      {
        // The change check also stops the mutual calls between Frame and Framed from looping,
        // because the second call finds the value already set.
        if(_frameType != value)
        {
          this._frameType = value;

          if(_frameType == FrameType.None)
          {
            Framed = false;
          }
          else if(_framed == false)
          {
            Framed = true;
          }
          this.Invalidate();
        }
      }
      get
      { return _frameType; }
    }

    private bool _transparent;
    public bool Transparent
    {
      set 
      {
        _transparent = value;
      }
      get
      { return _transparent; }
    }

    private Color _penColor = Color.Black;
    public Color PenColor
    {
      set 
      {
        _penColor = value;
        this.Invalidate();
      }
      get {return _penColor;}
    }

		public TransparentPanel()
		{
		}
    protected override void OnPaint(PaintEventArgs e)
    {
      // When Transparent is set the base paint is skipped, so the panel's own background is not
      // filled and only the frame is drawn.
      if(!this.Transparent)
      {
        base.OnPaint(e);
      }
      if(_framed)
      {
        Pen pen = new Pen(_penColor);
        switch(_frameType)
        {
          case FrameType.Box:
            // A panel one pixel high or wide gets a single line, since a rectangle that size would
            // collapse.
            if(this.Height > 1 && this.Width > 1)
              e.Graphics.DrawRectangle(pen, 0,0, ClientRectangle.Width-1, ClientRectangle.Height-1);
            else if(this.Width > 1)
              e.Graphics.DrawLine(pen, 0, 0, ClientRectangle.Width-1, 0);
            else
              e.Graphics.DrawLine(pen, 0, 0, 0, ClientRectangle.Height-1);
            break;
          // OpenLeftRight draws only top and bottom lines; OpenTopBottom draws only left and right
          // lines.
          case FrameType.OpenLeftRight:
            if(this.Height > 1)
            {
              e.Graphics.DrawLine(pen, 0, 0, ClientRectangle.Width-1, 0); //TOP
              e.Graphics.DrawLine(pen, 0, ClientRectangle.Height-1, ClientRectangle.Width-1, ClientRectangle.Height-1);  // BOTTOM
            }
            else
            {
              e.Graphics.DrawLine(pen, 0, 0, ClientRectangle.Width-1, 0); //TOP
            }
            break;
          case FrameType.OpenTopBottom:
            if(this.Width > 1)
            {
              e.Graphics.DrawLine(pen, 0, 0, 0, ClientRectangle.Height-1); //LEFT
              e.Graphics.DrawLine(pen, ClientRectangle.Width-1, 0, ClientRectangle.Width-1, ClientRectangle.Height-1);  // RIGHT
            }
            else
            {
              e.Graphics.DrawLine(pen, 0, 0, 0, ClientRectangle.Height-1); //LEFT
            }
            break;          
        }       
      }
    }

	}
  // Enumeration for Frame Type
  public enum FrameType
  {
    None,
    Box,
    OpenLeftRight,
    OpenTopBottom
  }

  public class TreeViewSound:TreeView
  {
    public TreeViewSound ()
    {
    }
    protected override void OnClick(EventArgs e)
    {
      Sound.PlayClick();
      base.OnClick (e);
    }
  }

  /// <summary>
  /// All settings are static, so every caller shares one set of thresholds.
  /// </summary>
  public class Trend
  {
    private static bool _trendReminder = false;
    private static int _noOfTrendHours = 24;
    private static int _noOfPoints = 6;
    private static int _upLevel = 5;
    private static int _downLevel = -5;
    private static double _upRatioLevel = 1.2;
    private static double _downRatioLevel = 0.8;

    public static void TrendRemind()
    {
      if (Trend._trendReminder)
      {
        Sound.Play("exclam.wav",true);
      }
    }
    public static bool TrendReminder
    {
      get{return Trend._trendReminder;}
      set{Trend._trendReminder = value;}
    }
    /// <summary>
    /// Number of hours the measurment can be old for the trending to work
    /// </summary>
    public static int NoOfTrendHours
    {
      get{return Trend._noOfTrendHours;}
      set{Trend._noOfTrendHours = value;}
    }
    /// <summary>
    /// Number of points to take for the _trending analysis
    /// </summary>
    public static int NoOfPoints
    {
      get{return Trend._noOfPoints; }
      // Fewer than three points is ignored, and the previous value is kept.
      set 
      {
        if(value>2)
        {
          Trend._noOfPoints=value;
        }
      }
    }

    /// <summary>
    /// Value above above the time relative differential values are counted to be going upwards
    /// Cannot be less than 3
    /// </summary>
    public static int UpLevel 
    {
      get{return Trend._upLevel;}
      set
      {
        if (value > 2)
	{
          Trend._upLevel = value;
	}
      }
    }
    /// <summary>
    /// Value above whihc the time relative differential values are counted to be going downwards
    /// Cannot be more than -3
    /// </summary>
    public static int DownLevel 
    {
      get{return Trend._downLevel;}
      set
      {
        if (value < -2)
	{
          Trend._downLevel = value;
	}
      }
    }
    /// <summary>
    /// Value above which the time realative differential values are counted to be going upwards
    /// Must be greater than 1
    /// </summary>
    public static double UpRatioLevel 
    {
      get{return Trend._upRatioLevel;}
      set
      {
        if (value > 1.0)
	{
          Trend._upRatioLevel = value;
	}
      }
    }
    /// <summary>
    /// Value above which the time relative differential values are counted to be going downwards
    /// Cannot be more than 1
    /// </summary>
    public static double DownRatioLevel 
    {
      get{return Trend._downRatioLevel;}
      set
      {
        // Test the value is valid
        if ((value > 0.0) && (value < 1.0))
	{
          Trend._downRatioLevel = value;
	}
      }
    }
    public enum ClinicalTrendEnum {Down, Neutral, Up, Unknown};

    public Trend()
    {	
    }	

    /// <summary>
    /// A point that is an error, still waiting, or older than NoOfTrendHours is not used. The point
    /// must be an XYPointMD.
    /// </summary>
    private static bool IsPointAcceptable(object aPoint)
    {
      // Remove invalid points and set up limits for which points will be used
      if(((MILEDEX.SeriesBase.XYPoint)(aPoint as SeriesBase.XYPointMD)).SampleStatus == MILEDEX.SeriesBase.SampleStatusCode.measurement_failed)
      {
        return false;
      }
      else if(((MILEDEX.SeriesBase.XYPoint)(aPoint as SeriesBase.XYPointMD)).SampleStatus == MILEDEX.SeriesBase.SampleStatusCode.NotDone)
      {
        return false;
      }
      else if(((MILEDEX.SeriesBase.AbstractPoint)(aPoint as SeriesBase.XYPointMD)).Time.AddHours(_noOfTrendHours) < DateTime.Now)
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Looks at the last NoOfPoints points and compares every later point with every earlier one. A
    /// ratio above UpRatioLevel adds one and a ratio below DownRatioLevel takes one away. Example:
    /// 6 points give 15 pairs, so a count of 6 or more with UpLevel 5 means Up.
    /// </summary>
    public static ClinicalTrendEnum ClinicalTrend(System.Collections.ArrayList points)
    {
      int count;

      // Do total rise using concentrations
      count = 0;

      // Must have a ChartPoints
      if(points == null)
      {
        // A null list, or fewer points than NoOfPoints, gives Unknown.
        return ClinicalTrendEnum.Unknown;
      }

      // Must have enough points
      if(points.Count < Trend.NoOfPoints)
      {
        return ClinicalTrendEnum.Unknown;
      }

      for(int start=points.Count-Trend.NoOfPoints; start < points.Count; start++)
      {
        for(int end=start+1; end < points.Count; end++)
        {
          // A single unusable point in the window makes the whole result Unknown instead of being
          // skipped.
          if(IsPointAcceptable(points[end]) && IsPointAcceptable(points[start]))
          {
            if(((MILEDEX.SeriesBase.XYPoint)points[end]).Concentration/((MILEDEX.SeriesBase.XYPoint)points[start]).Concentration > _upRatioLevel)
            {
              count++;
            }
            if(((MILEDEX.SeriesBase.XYPoint)points[end]).Concentration/((MILEDEX.SeriesBase.XYPoint)points[start]).Concentration < _downRatioLevel)
            {
              count--;
            }
          }
          else
          {
            return ClinicalTrendEnum.Unknown;
          }
        }

      }
      if (count > UpLevel)
	{
	  return ClinicalTrendEnum.Up;
	}
      else if (count < DownLevel)
	{
	  return ClinicalTrendEnum.Down;
	}
      else
	{
	  return ClinicalTrendEnum.Neutral;
	}
    }
  }

}
