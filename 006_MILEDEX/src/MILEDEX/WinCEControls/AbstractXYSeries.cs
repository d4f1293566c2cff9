/*
 * Draws a touch-screen chart panel for one series of time-stamped concentration points, or one
 * series of time-stamped events, and lets the user tap a point. AbstractXYSeries holds the series,
 * the axes given by StateAxis, the pens and the nearest-point search. XYSeries adds the painting,
 * the tap handler that passes the tapped point's text to the parent CEGraphics, and the text,
 * fading colour and font size of a last-value label. OnPaint draws in layers: future area, limit
 * band, grid, date lines, points and connecting lines, event markers, and last a line set by
 * DrawALine. StateAxis must run before painting or tapping, since both use the axes unchecked, and
 * several members cast Parent to CEGraphics, so the panel must sit inside one.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MILEDEX.SeriesBase;
using System.IO.IsolatedStorage;


namespace MILEDEX.WinCEControls
{
    /// <summary>
    /// Each instance is built around either an XY series or an event series; the constructor used
    /// leaves the other series field and its pen null.
    /// </summary>
    public abstract class AbstractXYSeries : System.Windows.Forms.Panel
    {
        /// <summary>
        /// Set by the XY constructor; painting, the last-value text and the min/max scans all
        /// return early or skip work while it is null.
        /// </summary>
        public MILEDEX.SeriesBase.Series theSeries;
        /// <summary>
        /// Set by the event constructor; GetClosestPoint and OnPaint only search or draw events
        /// while it is not null.
        /// </summary>
        public MILEDEX.SeriesBase.EventSeries theEventSeries;
        /// <summary>
        /// Written by OnMouseDown from GetClosestPoint and may be null after a tap that hit
        /// nothing; the FormattedValue overloads without a point argument format it.
        /// </summary>
        public MILEDEX.SeriesBase.AbstractPoint LastSelectedPoint;

        internal XAxis xAxis;
        internal YAxis yAxis;

        internal System.Drawing.Pen pen;
        internal System.Drawing.Pen eventPen;

        /// <summary>
        /// Holds a line in panel coordinates: X,Y is its start and Right,Bottom its end, so Width
        /// and Height may be negative when the end lies left of or above the start.
        /// </summary>
        internal System.Drawing.Rectangle LineRect = new System.Drawing.Rectangle(0,0,0,0);
        /// <summary>
        /// OnPaint draws LineRect whenever this differs from Color.Empty; the opaque black given
        /// here is not Color.Empty, so the line branch runs from the start.
        /// </summary>
        internal System.Drawing.Color LineRectColor = System.Drawing.Color.FromArgb(0, 0, 0);

        /// <summary>
        /// Static, so one value sets the marker size for every series panel at once.
        /// </summary>
        private static int _size = 4;

        /// <summary>
        /// Side length of the square drawn at each point, centred on it: with 4, a point at pixel
        /// (50, 80) gets a square from (48, 78), 4 pixels wide and high.
        /// </summary>
        public static int BoxSize
        {
            get { return _size; }
            set { _size = value; }
        }

        /// <summary>
        /// OnPaint only tests for None, which suppresses all point, line and event drawing; the
        /// other values draw alike there.
        /// </summary>
        public enum LineThickness {None, Single, Double, Triple}
        private LineThickness _lineStyle = LineThickness.Single;

        /// <summary>
        /// Leaves theEventSeries and eventPen null, so GetClosestPoint searches only XY points for
        /// this panel.
        /// </summary>
        internal AbstractXYSeries( MILEDEX.SeriesBase.Series aSeries, System.Drawing.Color color)
        {
            theSeries = aSeries;
            pen = new System.Drawing.Pen(color);
        }

        /// <summary>
        /// Leaves theSeries and pen null, so OnPaint draws only event markers for this panel.
        /// </summary>
        internal AbstractXYSeries( MILEDEX.SeriesBase.EventSeries anEventSeries, System.Drawing.Color color)
        {
            theEventSeries = anEventSeries;
            eventPen = new System.Drawing.Pen(color);
        }

        /// <summary>
        /// Places the panel one pixel right of the x axis start and level with the y axis top; must
        /// be called before the panel is painted or tapped, since those paths use both axes without
        /// null checks.
        /// </summary>
        public void StateAxis(XAxis xaxis, YAxis yaxis)
        {
            this.xAxis = xaxis;
            this.yAxis = yaxis;
            Location = new Point(this.xAxis.BeginPixel + 1, this.yAxis.Top);
        }

        public LineThickness LineStyle
        {
            get { return _lineStyle; }
            set { _lineStyle = value; }
        }

        /// <summary>
        /// Maps a tap to a point and its pixel position: first the XY point nearest the tap's X
        /// (within 100 pixels), then, if an event series exists, any event nearer than the best
        /// distance so far. Returns null with both pixels 0 when nothing qualifies.
        /// </summary>
        internal MILEDEX.SeriesBase.AbstractPoint GetClosestPoint(System.Windows.Forms.MouseEventArgs e,
                                                      out int xPixel, out int yPixel)
        {
            MILEDEX.SeriesBase.AbstractPoint aFirstPoint = null;
            MILEDEX.SeriesBase.AbstractPoint aSecondPoint = null;
            xPixel = 0;
            yPixel = 0;
            // Sentinel offsets: firstPixels holds the offset of the point under test, secondPixels
            // that of the point before it, measured as point pixel minus tap X.
            int firstPixels = -10000;
            int secondPixels = 10000;
            // When events exist, taps at Y 20 or less skip the XY scan, so only event markers can
            // be chosen there.
            if ((e.Y > 20) || (theEventSeries == null))
            {
                if ((theSeries != null) && (theSeries.theXYPoints != null))
                {
                    for (int i = 0; i < theSeries.theXYPoints.Count; i++)
                    {
                        // The scan stops at the first point right of the tap and picks between it
                        // and the point before it; this yields the nearest point when the list
                        // runs in time order.
                        aSecondPoint = theSeries.theXYPoints[i] as MILEDEX.SeriesBase.XYPoint;
                        firstPixels = (this.xAxis.GetPixelFromValue(aSecondPoint.Time) - e.X);
                        // Example: tap at X 200, previous point at pixel 150 (offset -50), this
                        // point at 230 (offset 30); 50 > 30, so this point is nearer and, being
                        // within 100, is returned at once, without looking at events.
                        if ((firstPixels > 0) && (i > 0))
                        {
                            //we have a point on the right side of the mouse click and 
                            //we already have a previous point.
                            if (System.Math.Abs(secondPixels) > System.Math.Abs(firstPixels))
                            {
                                //and it is closer than the previous one
                                if (System.Math.Abs(firstPixels) > 100)
                                {
                                    //but it is too far away
                                    aSecondPoint = null;
                                    break; //leave with anything
                                }
                                xPixel = this.xAxis.GetPixelFromValue(aSecondPoint.Time);
                                yPixel = this.yAxis.GetPixelFromValue(((MILEDEX.SeriesBase.XYPoint)aSecondPoint).Concentration);
                                return aSecondPoint;
                            }
                            else
                            {
                                // The previous point is at least as near; it is returned if within
                                // 100 pixels, else the search gives up with null.
                                if (System.Math.Abs(secondPixels) > 100)
                                {
                                    //but it is too far away
                                    aSecondPoint = null;
                                    break; //leave with anything
                                }
                                xPixel = this.xAxis.GetPixelFromValue(aFirstPoint.Time);
                                yPixel = this.yAxis.GetPixelFromValue(((MILEDEX.SeriesBase.XYPoint)aFirstPoint).Concentration);
                                return aFirstPoint;
                            }
                        }
                        // Carries this point forward as the previous candidate; a first point
                        // lying right of the tap is also carried, since i is 0, and compared at
                        // the next step.
                        aFirstPoint = aSecondPoint;
                        secondPixels = firstPixels;
                    }
                    // The scan ran past every point, so the tap lies right of the last one. That
                    // point is returned only within 100 pixels.
                    if ((System.Math.Abs(firstPixels) <= 100) && (aSecondPoint != null))
                    {
                        xPixel = this.xAxis.GetPixelFromValue(aSecondPoint.Time);
                        yPixel = this.yAxis.GetPixelFromValue(((MILEDEX.SeriesBase.XYPoint)aSecondPoint).Concentration);
                    }
                    else
                    {
                        aSecondPoint = null;
                    }
                }
            }
            // Events compete against the distance the XY scan left in secondPixels, or 10000 when
            // that scan was skipped; the in-loop returns above never reach here.
            if (theEventSeries != null)
            {
                // Starts from the XY result, so that point is kept unless an event lies strictly
                // nearer.
                aFirstPoint = aSecondPoint;
                if (theEventSeries.theEventPoints != null)
                {
                    for (int i = 0; i < theEventSeries.theEventPoints.Count; i++)
                    {
                        aSecondPoint = theEventSeries.theEventPoints[i] as MILEDEX.SeriesBase.EventPoint;
                        firstPixels = (this.xAxis.GetPixelFromValue(aSecondPoint.Time) - e.X);
                        // Events have no 100-pixel limit: the nearest one wins as long as it beats
                        // the carried distance.
                        if (System.Math.Abs(secondPixels) > System.Math.Abs(firstPixels))
                        {
                            //and it is closer than the previous one
                            aFirstPoint = aSecondPoint;
                            xPixel = this.xAxis.GetPixelFromValue(aSecondPoint.Time);
                            // An event's reported Y is fixed at 10, whatever the tap's height.
                            yPixel = 10;
                            secondPixels = firstPixels;
                        }
                    }
                }
                // Recomputes xPixel so it matches whichever point won, XY or event.
                if (aFirstPoint != null)
                {
                    xPixel = this.xAxis.GetPixelFromValue(aFirstPoint.Time);
                    return aFirstPoint;
                }
            }
            // Reached with the XY result or null when there is no event series, or with null when
            // neither search found a point.
            return aSecondPoint;
        }
        protected override void OnResize(EventArgs e)
        {
            if (xAxis != null && yAxis != null)
            {
                System.Drawing.Size s = new Size(this.xAxis.EndPixel - this.xAxis.BeginPixel + 1, this.yAxis.Height);
            }
            base.OnResize(e);
        }

        /// <summary>
        /// Stores a line from (x1, y1) to (x2, y2) for OnPaint to draw; the end point is kept as
        /// width and height, so a line drawn right to left gets a negative width.
        /// </summary>
        public void DrawALine(int x1, int y1, int x2, int y2, System.Drawing.Color c)
        {
            LineRect.Width = x2 - x1;
            LineRect.Height = y2 - y1;
            // The inputs are in the parent CEGraphics' coordinates; subtracting its y axis width
            // moves X into this panel's coordinates.
            LineRect.X = x1 - ((CEGraphics)this.Parent).yAxis.Width;
            LineRect.Y = y1;
            LineRectColor = c;
            // Repaints this panel and the parent's x axis so both show the new line.
            this.Invalidate();
            ((CEGraphics)this.Parent).xAxis.Invalidate();
        }
    }

    /// <summary>
    /// The concrete panel: paints grid, limit band, dates, points and events, answers taps, and
    /// supplies last-value text, colour and font sizing.
    /// </summary>
    public class XYSeries : AbstractXYSeries
    {
        /// <summary>
        /// Red pen for the vertical line at the now pixel.
        /// </summary>
        Pen aFutureBorderColor;
        /// <summary>
        /// Built once from LineRectColor in the constructor; DrawALine changes LineRectColor but
        /// OnPaint strokes the line with this pen.
        /// </summary>
        Pen aLineRectColor;

        /// <summary>
        /// Used by GetLastValueString and FormattedValue(int); the FormattedValue overloads that
        /// take flags call the point's parameterless FormattedValue instead.
        /// </summary>
        public int NrOfDecimals
        {
            get
            {
                return _nrOfDecimals;
            }
            set
            {
                _nrOfDecimals = value;
            }
        }

        /// <summary>
        /// Minutes per fading step for the last-value colour; 0 keeps the colour black.
        /// </summary>
        public int FadingValue
        {
            get
            {
                return _fadingValue;
            }
            set
            {
                _fadingValue = value;
            }
        }

        /// <summary>
        /// Turns on the day-shift lines and their date labels in OnPaint.
        /// </summary>
        public bool ShowDate
        {
            get { return _showDate; }
            set { _showDate = value; }
        }

        /// <summary>
        /// Turns on the limit band; on by default.
        /// </summary>
        public bool UseLimit
        {
            get { return _useLimit; }
            set { _useLimit = value; }
        }

        /// <summary>
        /// With both limits left at 0 the band is the single pixel row of value 0, since its height
        /// adds 1 to the pixel difference.
        /// </summary>
        public double LimitLow
        {
            get { return _limitLow; }
            set { _limitLow = value; }
        }

        public double LimitHigh
        {
            get { return _limitHigh; }
            set { _limitHigh = value; }
        }

        /// <summary>
        /// Setting this later does not touch LimitColorBrush, which takes the colour current when
        /// the constructor runs.
        /// </summary>
        public System.Drawing.Color LimitColor
        {
            get
            {
                return _limitColor;
            }
            set
            {
                _limitColor = value;
            }
        }

        /// <summary>
        /// StringWidth replaces this font with resized copies, so the size it reaches stays for the
        /// next call and for whoever draws the label with it.
        /// </summary>
        public Font LastValueFont
        {
            get
            {
                return _lastValueFont;
            }
            set
            {
                _lastValueFont = value;
            }
        }

        System.Drawing.Pen aGrayPen = new System.Drawing.Pen(System.Drawing.Color.Gray);
        System.Drawing.Pen aLightGrayPen = new System.Drawing.Pen(System.Drawing.Color.LightGray);
        Font dateFont = new Font(FontFamily.GenericSansSerif, 10, FontStyle.Regular);
        SolidBrush dateFontBrush = new SolidBrush(Color.Black);
        /// <summary>
        /// White fill for the area right of the now pixel when the x axis asks for a future
        /// rectangle.
        /// </summary>
        SolidBrush FutureColorBrush;
        SolidBrush FillWhiteBrush = new SolidBrush(Color.White);
        SolidBrush LimitColorBrush;
        private int _fadingValue;
        private bool _showDate;
        private int _nrOfDecimals = 1;
        private bool _useLimit = true;
        private double _limitLow;
        private double _limitHigh = 0;
        /// <summary>
        /// Default colour of the limit band.
        /// </summary>
        private System.Drawing.Color _limitColor = System.Drawing.Color.FromArgb(153, 204, 255);
        private Font _lastValueFont = new Font(FontFamily.GenericSansSerif, 24, FontStyle.Regular);

        /// <summary>
        /// Same setup as the event constructor; the brush and pen take LimitColor and LineRectColor
        /// as they stand now.
        /// </summary>
        public XYSeries(MILEDEX.SeriesBase.Series xyPoints, System.Drawing.Color color)
            : base(xyPoints, color)
        {
            this.FutureColorBrush = new SolidBrush(System.Drawing.Color.White);
            this.aFutureBorderColor = new Pen(System.Drawing.Color.Red);
            LimitColorBrush = new SolidBrush(LimitColor);
            this.aLineRectColor = new Pen(LineRectColor);
        }

        public XYSeries(MILEDEX.SeriesBase.EventSeries xyPoints, System.Drawing.Color color)
            : base(xyPoints, color)
        {
            this.FutureColorBrush = new SolidBrush(System.Drawing.Color.White);
            this.aFutureBorderColor = new Pen(System.Drawing.Color.Red);
            LimitColorBrush = new SolidBrush(LimitColor);
            this.aLineRectColor = new Pen(LineRectColor);
        }

        /// <summary>
        /// Replaces eventPen, for example on a panel built from a Series, whose eventPen starts
        /// null.
        /// </summary>
        public void CreateEventPen(System.Drawing.Color color)
        {
            eventPen = new System.Drawing.Pen(color);
        }

        /// <summary>
        /// Sets the control's Text.
        /// </summary>
        public void SetString(string text)
        {
            this.Text = text;
        }

        /// <summary>
        /// Fits LastValueFont to the panel height and, with noIconImage, also to theWidth, then
        /// returns the label width in pixels; theWidth is the space offered, TheWidth the result.
        /// </summary>
        public int StringWidth(Graphics g, string text, int theWidth, bool noIconImage)
        {

            System.Drawing.SizeF stringSize;

            bool Scale;
            bool shrunk = false;

            // Steps the font in 4-point steps until the text height lies between a sixth and a
            // third of the panel height. Once the font has shrunk it does not grow again, and it
            // never shrinks to zero or below.
            do
            {
                stringSize = g.MeasureString(text, LastValueFont);
                // Integer division: with a panel 120 pixels high the text must measure between 20
                // and 40 pixels high to stop the loop.
                Scale = (stringSize.Height > (this.Height / 3)) && (LastValueFont.Size > 4);
                if (Scale)
                {
                    shrunk = true;
                    LastValueFont = new Font(LastValueFont.Name, LastValueFont.Size - 4, LastValueFont.Style);
                }
                else
                {
                    Scale = !shrunk && (stringSize.Height < (this.Height / 6));
                    if (Scale)
                    {
                        LastValueFont = new Font(LastValueFont.Name, LastValueFont.Size + 4, LastValueFont.Style);
                    }
                }
            } while (Scale);

            // Without noIconImage the measured width is returned as is and LastLabelWidth and
            // LastLabelHeight keep their old values.
            int TheWidth = (int)stringSize.Width;

            if (noIconImage)
            {
                // Keeps 20 pixels of margin; shrinks in 4-point steps only while the size is above
                // 7, so from 24 the smallest size reached is 4.
                while (((stringSize.Width + 20) > theWidth) && (LastValueFont.Size > 7))
                {
                    LastValueFont = new Font(LastValueFont.Name, LastValueFont.Size - 4, LastValueFont.Style);
                    stringSize = g.MeasureString(text, LastValueFont);
                }
                // Only this branch updates the stored label size.
                LastLabelHeight = (int)stringSize.Height;
                LastLabelWidth = (int)stringSize.Width;
                TheWidth = (int)stringSize.Width;
                // The returned width never drops below 169: a label measuring 150 pixels reports
                // 169.
                if (TheWidth < 169)
                {
                    TheWidth = 169;
                }
            }
            return TheWidth;
        }

        /// <summary>
        /// Returns "" without a series, "!!!" when the point list is null or empty, otherwise the
        /// last point's value with NrOfDecimals digits.
        /// </summary>
        public string GetLastValueString()
        {
            if (theSeries == null)
            {
                return "";
            }
            string textLastValue = "!!!";
            // The read happens under the series lock; finally releases it even when the cast or
            // formatting throws.
            theSeries.BeginLock();
            try
            {
                if ((theSeries.theXYPoints != null) && (theSeries.theXYPoints.Count > 0))
                textLastValue =
                    ((MILEDEX.SeriesBase.XYPoint)theSeries.theXYPoints[theSeries.theXYPoints.Count - 1]).
                        FormattedValue(this._nrOfDecimals);
            }
            finally
            {
                theSeries.EndLock();
            }
            return textLastValue;
        }

        /// <summary>
        /// No check on index or list here; a bad index is not caught, though finally still releases
        /// the lock.
        /// </summary>
        public string FormattedValue(int index)
        {
            if (theSeries == null)
            {
                return "";
            }
            string textLastValue = "!!!";
            theSeries.BeginLock();
            try
            {
                textLastValue =
                    ((MILEDEX.SeriesBase.XYPoint)theSeries.theXYPoints[index]).
                        FormattedValue(this._nrOfDecimals);
            }
            finally
            {
                theSeries.EndLock();
            }
            return textLastValue;
        }

        /// <summary>
        /// Returns the time from the newest point holding a measurement status to now, or
        /// TimeSpan.MaxValue when the series, its list or such a point is missing.
        /// </summary>
        internal System.TimeSpan GetTimeSinceLastValue()
        {
            System.TimeSpan timeSinceLastValue = System.TimeSpan.MaxValue;
            if (theSeries == null)
            {
                return timeSinceLastValue;
            }
            if (theSeries.theXYPoints == null)
            {
                return timeSinceLastValue;
            }
            //find last wash or sample
            int i = theSeries.theXYPoints.Count - 1;
            // An empty list skips the walk and returns MaxValue.
            bool working = (i > -1);
            MILEDEX.SeriesBase.SampleStatusCode theStatus;
            while (working)
            {
                theStatus = ((MILEDEX.SeriesBase.XYPoint)theSeries.theXYPoints[i]).SampleStatus;

                // NotDone, undefined and any other status are passed over; the seven listed
                // statuses end the walk at the newest point carrying one of them.
                switch (theStatus)
                {
                    case MILEDEX.SeriesBase.SampleStatusCode.NotDone:
                        break;
                    case MILEDEX.SeriesBase.SampleStatusCode.under_detection_limit:
                    case MILEDEX.SeriesBase.SampleStatusCode.measurement_failed:
                    case MILEDEX.SeriesBase.SampleStatusCode.above_linearity_limit:
                    case MILEDEX.SeriesBase.SampleStatusCode.above_measuring_max:
                    case MILEDEX.SeriesBase.SampleStatusCode.measurement_OK:
                    case MILEDEX.SeriesBase.SampleStatusCode.below_reportable_range:
                    case MILEDEX.SeriesBase.SampleStatusCode.above_reportable_range:
                        System.DateTime theTime = System.DateTime.Now;
                        timeSinceLastValue =
                            theTime.Subtract(((MILEDEX.SeriesBase.XYPoint)theSeries.theXYPoints[i]).Time);
                        working = false;
                        break;
                    case MILEDEX.SeriesBase.SampleStatusCode.undefined:
                        break;
                    default:
                        break;
                }


                i--;
                if (i < 0)
                {
                    working = false;
                }
            }

            return timeSinceLastValue;
        }

        /// <summary>
        /// Sets the last-value colour from the age of the newest measurement: black while the age
        /// is at most FadingValue minutes, then lighter grays in bands each FadingValue wide.
        /// </summary>
        internal void LastValueCheckCurrentTime()
        {
            if ((theSeries != null) && (theSeries.theXYPoints != null))
            {
                System.TimeSpan timeSinceLastValue = GetTimeSinceLastValue();
                // FadingValue 0 means no fading.
                if (_fadingValue == 0)
                {
                    _lastValueColor = System.Drawing.Color.Black;
                    return;
                }
                // Example with FadingValue 10 and a measurement 35 minutes old: 35 - 10 = 25, not
                // below 20 but below 30, so gray 153 is chosen.
                timeSinceLastValue = timeSinceLastValue.Subtract(System.TimeSpan.FromMinutes(_fadingValue));
                if (timeSinceLastValue.TotalMinutes <= 0)
                {
                    _lastValueColor = System.Drawing.Color.Black;
                    return;
                }
                if (timeSinceLastValue.TotalMinutes < _fadingValue)
                {
                    _lastValueColor = GetGray(51);
                    return;
                }
                if (timeSinceLastValue.TotalMinutes < 2 * _fadingValue)
                {
                    _lastValueColor = GetGray(102);
                    return;
                }
                if (timeSinceLastValue.TotalMinutes < 3 * _fadingValue)
                {
                    _lastValueColor = GetGray(153);
                    return;
                }
                if (timeSinceLastValue.TotalMinutes < 4 * _fadingValue)
                {
                    _lastValueColor = GetGray(178);
                    return;
                }
                if (timeSinceLastValue.TotalMinutes < 5 * _fadingValue)
                {
                    _lastValueColor = GetGray(204);
                    return;
                }
                // Reached at 5 or more steps past the first FadingValue, and also when no
                // measurement exists, since MaxValue minus a positive fading value stays huge.
                _lastValueColor = GetGray(221);
            }
        }

        /// <summary>
        /// Label size from the last StringWidth call with noIconImage; 30 until then.
        /// </summary>
        public int LastLabelWidth=30;
        public int LastLabelHeight=30;

        private System.Drawing.Color _lastValueColor = System.Drawing.Color.Black;
        /// <summary>
        /// Read-only; LastValueCheckCurrentTime sets it and OnPaint calls that on each paint.
        /// </summary>
        public System.Drawing.Color LastValueColor
        {
            get { return _lastValueColor; }
        }

        /// <summary>
        /// Equal red, green and blue; higher levels are lighter, 221 being the palest used.
        /// </summary>
        private System.Drawing.Color GetGray(byte grayLevel)
        {
            return Color.FromArgb(grayLevel, grayLevel, grayLevel);
        }

        /// <summary>
        /// Returns Double.MinValue without series or list, so an empty panel reports a maximum
        /// below any real value; every point counts, whatever its status.
        /// </summary>
        public double MaxValue()
        {
            double theResult = System.Double.MinValue;
            if (theSeries == null)
            {
                return theResult;
            }
            if (theSeries.theXYPoints == null)
            {
                return theResult;
            }
            for (int i = 0; i < theSeries.theXYPoints.Count; i++)
            {
                MILEDEX.SeriesBase.XYPoint aPoint = theSeries.theXYPoints[i] as MILEDEX.SeriesBase.XYPoint;
                if (aPoint.Concentration > theResult)
                {
                    theResult = aPoint.Concentration;
                }
            }
            return theResult;
        }
        /// <summary>
        /// Mirror of MaxValue: Double.MaxValue without data, otherwise the smallest concentration
        /// of any point.
        /// </summary>
        public double MinValue()
        {
            double theResult = System.Double.MaxValue;
            if (theSeries == null)
            {
                return theResult;
            }
            if (theSeries.theXYPoints == null)
            {
                return theResult;
            }
            for (int i = 0; i < theSeries.theXYPoints.Count; i++)
            {
                MILEDEX.SeriesBase.XYPoint aPoint = theSeries.theXYPoints[i] as MILEDEX.SeriesBase.XYPoint;
                if (aPoint.Concentration < theResult)
                {
                    theResult = aPoint.Concentration;
                }
            }
            return theResult;
        }


        /// <summary>
        /// A tap plays a click, stamps the scroll bar's last change time, selects the nearest point
        /// and hands its pixel position and text to the parent's CEGraphics_OnTouch.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Sound.PlayClick();
            // The stamp is set only when the parent has a time scroll bar.
            if (((CEGraphics)this.Parent).theTimeScrollBar != null)
            {
                ((CEGraphics)this.Parent).theTimeScrollBar.lastValueChangeTime = System.DateTime.Now;
            }

            int xPixel, yPixel;
            this.LastSelectedPoint = GetClosestPoint(e, out xPixel, out yPixel);
            if ((this.LastSelectedPoint != null) && (((CEGraphics)this.Parent).yAxis != null))
            {
                // An empty axis unit leaves the unit out of the touch text; both calls ask for the
                // vial ID, so a tapped XY point must be an XYPointMD.
                if (((CEGraphics)this.Parent).yAxis.Unit == "")
                {
                    ((CEGraphics)this.Parent).CEGraphics_OnTouch(xPixel, yPixel, FormattedValue(false, false, LastSelectedPoint, true));
                }
                else
                {
                    ((CEGraphics)this.Parent).CEGraphics_OnTouch(xPixel, yPixel, FormattedValue(false, true, LastSelectedPoint, true));
                }
            }
        }

        /// <summary>
        /// Builds display text for a point: time in the short time pattern, value, optional unit
        /// and optional vial ID for XY points, or time and event text for event points; null gives
        /// "".
        /// </summary>
        public string FormattedValue(bool timeFirst, bool includeUnit, MILEDEX.SeriesBase.AbstractPoint aPoint, bool includeVialID)
        {
            if (aPoint == null)
            {
                return "";
            }
            // With includeVialID the point is cast to XYPointMD unchecked, so any other XY point
            // type throws there.
            if (aPoint is MILEDEX.SeriesBase.XYPoint)
            {
                MILEDEX.SeriesBase.XYPoint aXYPoint = (MILEDEX.SeriesBase.XYPoint)aPoint;
                if (includeUnit)
                {
                    if (timeFirst)
                    {
                        if (includeVialID)
                        {
                            // Example with time 14:05, value text 3.2, unit U and vial ID 7:
                            // "14:05, 3.2 U (7)" here, "3.2 U (7), 14:05" when time comes last.
                            return string.Format("{0}, {1} {2} ({3})", aXYPoint.Time.ToString("t"),
                                                 aXYPoint.FormattedValue(),
                                                 ((CEGraphics)this.Parent).yAxis.Unit,
                                                 ((MILEDEX.SeriesBase.XYPointMD)aPoint).VialID);
                        }
                        return string.Format("{0}, {1} {2}", aXYPoint.Time.ToString("t"),
                                                 aXYPoint.FormattedValue(),
                                                 ((CEGraphics)this.Parent).yAxis.Unit);
                    }
                    if (includeVialID)
                    {
                        return string.Format("{1} {2} ({3}), {0}", aXYPoint.Time.ToString("t"),
                                                 aXYPoint.FormattedValue(),
                                                 ((CEGraphics)this.Parent).yAxis.Unit,
                                                 ((MILEDEX.SeriesBase.XYPointMD)aPoint).VialID);
                    }

                    return string.Format("{1} {2}, {0}", aXYPoint.Time.ToString("t"),
                                                 aXYPoint.FormattedValue(),
                                                 ((CEGraphics)this.Parent).yAxis.Unit);
                }

                // Without the unit, both settings of timeFirst put the time first.
                if (timeFirst)
                {
                    if (includeVialID)
                    {
                        return string.Format("{0}, {1} ({2})", aPoint.Time.ToString("t"),
                                                 aXYPoint.FormattedValue(),
                                                 ((MILEDEX.SeriesBase.XYPointMD)aPoint).VialID);
                    }
                    return string.Format("{0}, {1}", aPoint.Time.ToString("t"),
                                                 aXYPoint.FormattedValue());
                }
                if (includeVialID)
                {
                    return string.Format("{0}, {1} ({2})", aPoint.Time.ToString("t"),
                                                aXYPoint.FormattedValue(),
                                                ((MILEDEX.SeriesBase.XYPointMD)aPoint).VialID);
                }
                return string.Format("{0}, {1}", aPoint.Time.ToString("t"),
                                                aXYPoint.FormattedValue());
            }
            else
            {
                // Any point that is not an XYPoint is cast to EventPoint, and its event text takes
                // the value's place.
                if (timeFirst)
                {
                    return string.Format("{0}, {1}", aPoint.Time.ToString("t"),
                                                 ((MILEDEX.SeriesBase.EventPoint)aPoint).EventText);
                }
                return string.Format("{1}, {0}", aPoint.Time.ToString("t"),
                                                 ((MILEDEX.SeriesBase.EventPoint)aPoint).EventText);
            }
        }

        /// <summary>
        /// Leaves the vial ID out.
        /// </summary>
        public string FormattedValue(bool timeFirst, bool includeUnit, MILEDEX.SeriesBase.AbstractPoint aPoint)
        {
            return FormattedValue(timeFirst, includeUnit, aPoint, false);
        }

        /// <summary>
        /// Formats the last tapped point, or returns "" when none was hit.
        /// </summary>
        public string FormattedValue(bool timeFirst, bool includeUnit)
        {
            return FormattedValue(timeFirst, includeUnit, this.LastSelectedPoint);
        }

        /// <summary>
        /// Includes the unit but not the vial ID.
        /// </summary>
        public string FormattedValue(bool timeFirst, MILEDEX.SeriesBase.XYPoint aPoint)
        {
            return FormattedValue(timeFirst, true, aPoint);
        }
        /// <summary>
        /// Formats the last tapped point with its unit.
        /// </summary>
        public string FormattedValue(bool timeFirst)
        {
            return FormattedValue(timeFirst, true, this.LastSelectedPoint);
        }

        /// <summary>
        /// Paints in layers so later ones cover earlier ones; any exception, including one from
        /// unset axes, ends in a message box rather than leaving the paint handler.
        /// </summary>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            try
            {
                int yDistance;
                // Y tick pixels; the first entry is the top edge used for the future area and the
                // vertical grid lines.
                int[] leftRightTickoutPixels = yAxis.GetTickPixels(out yDistance);

                int leftmonth = 0, rightmonth = 24;
                int xDistance;
                // The last entry of the x tick array is the far edge of the future rectangle.
                int[] bottomTop = xAxis.GetTickPixels(out xDistance, ref leftmonth, ref rightmonth);


                int topTickoutPixel = leftRightTickoutPixels[0];
                int xChartNowAsPixel = xAxis.GetNowPixel();
                int leftmostPixel = bottomTop[bottomTop.Length - 1];

                // Refreshes the last-value colour on every paint.
                LastValueCheckCurrentTime();

                //fills future with white if configured to do so
                if (xAxis.PaintFutureFirst)
                {
                    // When PaintFutureFirst is set the future fill goes under the grid, so grid
                    // lines stay visible over it.
                    if (xAxis.FutureRectangle)
                    {
                        e.Graphics.FillRectangle(FutureColorBrush, (float)xChartNowAsPixel, (float)topTickoutPixel, (float)(leftmostPixel - xChartNowAsPixel), Height);
                    }

                    if (xAxis.FutureBorder)
                    {
                        e.Graphics.DrawLine(aFutureBorderColor, xChartNowAsPixel, topTickoutPixel, xChartNowAsPixel, Height);
                    }
                }

                // Its own try keeps a failure in the limit band from stopping the rest of the
                // paint.
                if (_useLimit)
                {
                    try
                    {
                        // Example: LimitHigh at pixel 40 and LimitLow at pixel 100 give a band
                        // from Y 40, 61 pixels high, both edge rows included.
                        e.Graphics.FillRectangle(LimitColorBrush, 0, yAxis.GetPixelFromValue(LimitHigh),
                        this.Width, yAxis.GetPixelFromValue(LimitLow) - yAxis.GetPixelFromValue(LimitHigh) + 1);
                    }
                    catch (Exception x)
                    {
                        System.Windows.Forms.MessageBox.Show("Error in CEGraphicsXY.OnPaint (if _useLimit): " + x.Message, "AlleLia");
                    }
                }

                // Horizontal grid line across the full width at each y tick.
                for (int i = 0; i < leftRightTickoutPixels.GetLength(0); ++i)
                {
                    e.Graphics.DrawLine(aLightGrayPen, 0, leftRightTickoutPixels[i], this.Width, leftRightTickoutPixels[i]);
                }

                // Vertical grid lines start at index 1 and sit one pixel left of each tick.
                for (int i = 1; i < bottomTop.GetLength(0); i++)
                {
                    e.Graphics.DrawLine(aLightGrayPen, bottomTop[i] - 1, topTickoutPixel, bottomTop[i] - 1, Height);
                }

                //otherwise fill future after the grid
                if (!xAxis.PaintFutureFirst)
                {
                    // Otherwise the future fill covers the grid lines.
                    if (xAxis.FutureRectangle)
                    {
                        e.Graphics.FillRectangle(FutureColorBrush, (float)xChartNowAsPixel, (float)topTickoutPixel, (float)(leftmostPixel - xChartNowAsPixel), Height);
                    }
                    if (xAxis.FutureBorder)
                    {
                        e.Graphics.DrawLine(aFutureBorderColor, xChartNowAsPixel, topTickoutPixel, xChartNowAsPixel, Height);
                    }
                }


                // Draws a gray line and a date label at each day shift.
                if (_showDate)
                {
                    int total = xAxis.GetNrOfDayShiftPixels();
                    int x = xAxis.GetDayShiftPixel(1);
                    for (int i = 0; i < total; i++)
                    {
                        // The first label is drawn only when the second shift line lies more than
                        // 80 pixels from the left edge; later labels always are.
                        if ((i != 0) || (x > 80))
                        {
                            x = xAxis.GetDayShiftPixel(i);
                            string theDate = xAxis.GetDayShiftString(i);
                            e.Graphics.DrawLine(this.aGrayPen, x, 0, x, Height);
                            System.Drawing.Size dim = e.Graphics.MeasureString(theDate, dateFont).ToSize();
                            // White box behind the label so grid and series do not show through
                            // the date text.
                            e.Graphics.FillRectangle(FillWhiteBrush, x + 4, 5, dim.Width, dim.Height);
                            e.Graphics.DrawString(theDate, dateFont, dateFontBrush, x + 4, 5);
                        }
                    }
                }

                //now for the various series
                int xCPixel = int.MinValue;
                // int.MinValue marks that no visible point has been drawn yet, so the first line
                // waits for a second point.
                int yCPixel = int.MinValue;
                if (theSeries != null)
                {
                    // The series lock is held for the whole drawing pass and released in finally.
                    theSeries.BeginLock();
                    try
                    {
                        // These are list indexes of the first and last points to draw, not pixels;
                        // a negative first index means nothing is shown.
                        int firstPosPixel = xAxis.GetFirstPositivPixel(theSeries.theXYPoints);
                        int lastPixel = xAxis.GetLastDisplayablePixel(theSeries.theXYPoints);
                        for (int i = firstPosPixel; i <= lastPixel; i++)
                        {
                            if (firstPosPixel < 0)
                            {
                                break; //no values to display
                            }
                            // None skips all point and line drawing.
                            if (LineStyle != LineThickness.None)
                            {
                                MILEDEX.SeriesBase.SampleStatusCode curSampleCode =
                                ((MILEDEX.SeriesBase.XYPoint)theSeries.theXYPoints[i]).SampleStatus;
                                int xFrequencyPixel =
                                    xAxis.GetPixelFromValue(((MILEDEX.SeriesBase.XYPoint)theSeries.theXYPoints[i]).Time);
                                double dValue = ((MILEDEX.SeriesBase.XYPoint)theSeries.theXYPoints[i]).Concentration;
                                int yAmplitudePixel = yAxis.GetPixelFromValue(dValue);
                                // Failed or undefined samples and infinite values get no box and
                                // no line.
                                bool paint = ((curSampleCode != MILEDEX.SeriesBase.SampleStatusCode.measurement_failed) &&
                                              (curSampleCode != MILEDEX.SeriesBase.SampleStatusCode.undefined) &&
                                              (!System.Double.IsInfinity(dValue)));
                                // The first index draws its own box; every later pass draws the
                                // box of the next point.
                                if (i == firstPosPixel)
                                {
                                    //first point
                                    if (paint)
                                    {
                                        // Hidden points get a light gray box and never become a
                                        // line end.
                                        if (((MILEDEX.SeriesBase.XYPoint)theSeries.theXYPoints[i]).Hidden)
                                        {
                                            e.Graphics.DrawRectangle(aLightGrayPen,
                                                xFrequencyPixel - AbstractXYSeries.BoxSize / 2, yAmplitudePixel - AbstractXYSeries.BoxSize / 2,
                                                AbstractXYSeries.BoxSize, AbstractXYSeries.BoxSize);
                                        }
                                        else
                                        {
                                            e.Graphics.DrawRectangle(pen,
                                                xFrequencyPixel - AbstractXYSeries.BoxSize / 2, yAmplitudePixel - AbstractXYSeries.BoxSize / 2,
                                                AbstractXYSeries.BoxSize, AbstractXYSeries.BoxSize);
                                            xCPixel = xFrequencyPixel;
                                            yCPixel = yAmplitudePixel;
                                        }
                                    }
                                }
                                // Example: A visible, B failed, C visible gives boxes at A and C
                                // and one line from A to C, since the anchor only moves on a
                                // visible point.
                                if (i < lastPixel)
                                {
                                    //not the last point
                                    MILEDEX.SeriesBase.SampleStatusCode nextSampleCode =
                                        ((MILEDEX.SeriesBase.XYPoint)theSeries.theXYPoints[i + 1]).SampleStatus;
                                    int nextXFrequencyPixel =
                                        xAxis.GetPixelFromValue(((MILEDEX.SeriesBase.XYPoint)theSeries.theXYPoints[i + 1]).Time);
                                    double nextDValue = ((MILEDEX.SeriesBase.XYPoint)theSeries.theXYPoints[i + 1]).Concentration;
                                    int nextYAmplitudePixel = yAxis.GetPixelFromValue(nextDValue);
                                    bool nextPaint = ((nextSampleCode != MILEDEX.SeriesBase.SampleStatusCode.measurement_failed) &&
                                                      (nextSampleCode != MILEDEX.SeriesBase.SampleStatusCode.undefined) &&
                                                      (!System.Double.IsInfinity(nextDValue)));

                                    if (nextPaint)
                                    {
                                        if (((MILEDEX.SeriesBase.XYPoint)theSeries.theXYPoints[i + 1]).Hidden)
                                        {
                                            e.Graphics.DrawRectangle(aLightGrayPen,
                                                nextXFrequencyPixel - AbstractXYSeries.BoxSize / 2, nextYAmplitudePixel - AbstractXYSeries.BoxSize / 2,
                                                AbstractXYSeries.BoxSize, AbstractXYSeries.BoxSize);
                                        }
                                        else
                                        {
                                            e.Graphics.DrawRectangle(pen,
                                                nextXFrequencyPixel - AbstractXYSeries.BoxSize / 2, nextYAmplitudePixel - AbstractXYSeries.BoxSize / 2,
                                                AbstractXYSeries.BoxSize, AbstractXYSeries.BoxSize);

                                            // No line until a first visible point has set the
                                            // anchor.
                                            if (xCPixel > System.Int32.MinValue)
                                            {
                                                e.Graphics.DrawLine(pen,
                                                xCPixel, yCPixel, nextXFrequencyPixel, nextYAmplitudePixel);

                                            }
                                            // The next point becomes the anchor for the following
                                            // line.
                                            xCPixel = nextXFrequencyPixel;
                                            yCPixel = nextYAmplitudePixel;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception x)
                    {
                        System.Windows.Forms.MessageBox.Show("Error in CEGraphicsXY.OnPaint (theSeries): " + x.Message, "AlleLia");
                    }
                    finally
                    {
                        theSeries.EndLock();
                    }
                }

                // Events are drawn under their own lock as a 2 by 8 bar from the y axis start and
                // a 2 by 2 dot three pixels below it.
                if (theEventSeries != null)
                {
                    theEventSeries.BeginLock();
                    try
                    {
                        int firstPosPixel = xAxis.GetFirstPositivPixel(theEventSeries.theEventPoints);
                        int lastPixel = xAxis.GetLastDisplayablePixel(theEventSeries.theEventPoints);
                        for (int i = firstPosPixel; i <= lastPixel; i++)
                        {
                            if (firstPosPixel < 0)
                            {
                                break; //no values to display
                            }
                            if (LineStyle != LineThickness.None)
                            {
                                int xPixel =
                                    xAxis.GetPixelFromValue(((MILEDEX.SeriesBase.EventPoint)theEventSeries.theEventPoints[i]).Time);
                                int yStart = yAxis.BeginPixel;
                                e.Graphics.DrawRectangle(eventPen, xPixel - 1, yStart, 2, 8);
                                e.Graphics.DrawRectangle(eventPen, xPixel - 1, yStart + 11, 2, 2);
                            }
                        }
                    }
                    catch (Exception x)
                    {
                        System.Windows.Forms.MessageBox.Show("Error in CEGraphicsXY.OnPaint (EventSeries): " + x.Message, "AlleLia");
                    }
                    finally
                    {
                        theEventSeries.EndLock();
                    }
                }

                // LineRect from DrawALine: every stroke shares the start point and only the end
                // point shifts, so the thick line fans out from its start.
                if (LineRectColor != Color.Empty)
                {
                    // Right above Left means the line runs left to right.
                    if ((LineRect.Right > LineRect.Left))
                    {
                        // Mostly horizontal: colour strokes end 1 to 3 pixels lower, with gray
                        // strokes ending at 0 and 4 as edges.
                        if (System.Math.Abs(LineRect.Width) > System.Math.Abs(LineRect.Height))
                        {
                            e.Graphics.DrawLine(aLineRectColor, LineRect.Left, LineRect.Top, LineRect.Right, LineRect.Bottom  +1);
                            e.Graphics.DrawLine(aLineRectColor, LineRect.Left, LineRect.Top, LineRect.Right, LineRect.Bottom + 2);
                            e.Graphics.DrawLine(aLineRectColor, LineRect.Left, LineRect.Top, LineRect.Right, LineRect.Bottom + 3);

                            e.Graphics.DrawLine(aGrayPen, LineRect.Left, LineRect.Top, LineRect.Right, LineRect.Bottom  );
                            e.Graphics.DrawLine(aGrayPen, LineRect.Left, LineRect.Top, LineRect.Right, LineRect.Bottom + 4);
                        }
                        else
                        {
                            e.Graphics.DrawLine(aLineRectColor, LineRect.Left, LineRect.Top, LineRect.Right, LineRect.Bottom);
                            e.Graphics.DrawLine(aLineRectColor, LineRect.Left, LineRect.Top, LineRect.Right + 1, LineRect.Bottom);
                            e.Graphics.DrawLine(aLineRectColor, LineRect.Left, LineRect.Top, LineRect.Right + 2, LineRect.Bottom);

                            e.Graphics.DrawLine(aGrayPen, LineRect.Left, LineRect.Top, LineRect.Right, LineRect.Bottom + 1);
                            e.Graphics.DrawLine(aGrayPen, LineRect.Left, LineRect.Top, LineRect.Right + 3, LineRect.Bottom  );
                        }
                    }
                    else
                    {
                        // Right-to-left lines use the same offsets, except that a mostly vertical
                        // one shifts its end leftward.
                        if (System.Math.Abs(LineRect.Width) > System.Math.Abs(LineRect.Height))
                        {
                            e.Graphics.DrawLine(aLineRectColor, LineRect.Left, LineRect.Top, LineRect.Right, LineRect.Bottom + 1);
                            e.Graphics.DrawLine(aLineRectColor, LineRect.Left, LineRect.Top, LineRect.Right, LineRect.Bottom + 2);
                            e.Graphics.DrawLine(aLineRectColor, LineRect.Left, LineRect.Top, LineRect.Right, LineRect.Bottom + 3);

                            e.Graphics.DrawLine(aGrayPen, LineRect.Left, LineRect.Top, LineRect.Right, LineRect.Bottom);
                            e.Graphics.DrawLine(aGrayPen, LineRect.Left, LineRect.Top, LineRect.Right, LineRect.Bottom + 4);
                        }
                        else
                        {
                            // Colour strokes end 2, 1 and 0 pixels left of the end point; gray
                            // edges end 3 left and 1 below it.
                            e.Graphics.DrawLine(aLineRectColor, LineRect.Left, LineRect.Top, LineRect.Right - 2, LineRect.Bottom);
                            e.Graphics.DrawLine(aLineRectColor, LineRect.Left, LineRect.Top, LineRect.Right - 1, LineRect.Bottom);
                            e.Graphics.DrawLine(aLineRectColor, LineRect.Left, LineRect.Top, LineRect.Right, LineRect.Bottom);

                            e.Graphics.DrawLine(aGrayPen, LineRect.Left, LineRect.Top, LineRect.Right - 3, LineRect.Bottom);
                            e.Graphics.DrawLine(aGrayPen, LineRect.Left, LineRect.Top, LineRect.Right, LineRect.Bottom + 1);
                        }
                    }
                }
            }
            catch (Exception x)
            {
                // Any failure outside the inner handlers lands here and shows a message box.
                System.Windows.Forms.MessageBox.Show("Error in CEGraphicsXY.OnPaint: " + x.Message, "AlleLia");
            }
        }
    }
}
