/*
 * Hosts a trend chart panel that creates and owns an X axis, a Y axis and a trend-arrow picture
 * box, plus one XYSeries child that is created the first time a series is added and reused after
 * that. Layout of the axes, series and icon is recomputed on every resize and again on every
 * paint, and the paint pass also narrows the X axis to leave a text column on the right. OnPaint
 * draws the series label and its latest value in that column, strips a status prefix from the
 * value text and draws a triangle marker for it instead. AddXYSeries picks the trend image and
 * switches to faded variants once the last value is older than FadingTrend minutes. Time scrolling
 * maps a proportion onto the StartDateTime–EndDateTime span and sets the X axis begin one interval
 * before the result.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using MILEDEX.SeriesBase;

namespace MILEDEX.WinCEControls
{
    /// <summary>
    /// Summary description for CEGraphics.
    /// </summary>
    public class CEGraphics : Panel
    {
        /// <summary>
        /// Created in CEGraphicsInit; the properties below that forward to it fall back to defaults
        /// while it is null, but layout, AddXYSeries and the interval methods use it without a
        /// check.
        /// </summary>
        public XAxis xAxis = null;

        public YAxis yAxis = null;

        private bool _showDate = false;

        /// <summary>
        /// Minutes; read only by AddXYSeries, so a change shows on the trend icon at the next
        /// AddXYSeries call.
        /// </summary>
        private int _fadingTrend = 0;

        /// <summary>
        /// Written only when a Y axis exists; the RedScale getter reads the axis, not this field.
        /// </summary>
        private bool _redScale = false;

        private bool _showTime = false;

        private ImageList _trendImages;

        /// <summary>
        /// Shows one image from TrendImages, chosen by SetClinicalTrend and placed in OnResize and
        /// OnPaint.
        /// </summary>
        private System.Windows.Forms.PictureBox TrendIcon;

        #region Events
        public event OnTouchDelegate OnTouch;
        public void CEGraphics_OnTouch(int xPixel, int yPixel, string s)
        {
            if (OnTouch != null)
            {
                // Shifts X by the series control's Left offset, so an X of 10 from a series placed
                // at Left 40 reaches handlers as 50; handlers may only be attached once
                // theXYSeries exists.
                xPixel += theXYSeries.Left;
                OnTouch(xPixel, yPixel, s);
            }
        }

        public event OnTouchYAxisDelegate OnTouchYAxis;
        public void CEGraphics_OnTouchYAxis()
        {
            if (OnTouchYAxis != null)
            {
                OnTouchYAxis();
            }
        }

        public event OnTouchXAxisDelegate OnTouchXAxis;
        public void CEGraphics_OnTouchXAxis()
        {
            if (OnTouchXAxis != null)
            {
                OnTouchXAxis();
            }
        }
        #endregion

        #region Properties


        /// <summary>
        /// Only stored here; AddXYSeries copies it to the series, so a change reaches an existing
        /// series at the next AddXYSeries call.
        /// </summary>
        public bool ShowDate
        {
            get { return _showDate; }
            set { _showDate = value; }
        }

        /// <summary>
        /// Pass-through to the Y axis; reads false and drops writes while there is no axis.
        /// </summary>
        public bool AutoZero
        {
            get
            {
                if (yAxis != null)
                {
                    return yAxis.AutoZero;
                }
                return false;
            }
            set
            {
                if (yAxis != null)
                {
                    yAxis.AutoZero = value;
                }
            }
        }
        /// <summary>
        /// The number of minutes to wait before displaying the value as a faded value.
        /// </summary>
        public int FadingValue
        {
            // Delegates to the series, so the value is 0 and writes are dropped until a series has
            // been added.
            get
            {
                if (theXYSeries != null)
                {
                    return theXYSeries.FadingValue;
                }
                return 0;
            }
            set
            {
                if (theXYSeries != null)
                {
                    theXYSeries.FadingValue = value;
                }
            }
        }
        /// <summary>
        /// The number of minutes to wait before displaying the trend as a faded value.
        /// </summary>
        public int FadingTrend
        {
            get
            {
                return _fadingTrend;
            }
            set
            {
                _fadingTrend = value;
            }
        }

        /// <summary>
        /// Text whose measured width sizes the right-hand text column in OnPaint; defaults to the
        /// same probe string used for the minimum width.
        /// </summary>
        public string theLabel
        {
            get { return _theLabel; }
            set { _theLabel = value; }
        }

        public bool RedScale
        {
            get
            {
                if (yAxis == null)
                {
                    return false;
                }
                return yAxis.RedScale;
            }
            set
            {
                // Ignored while there is no Y axis, matching the getter, which reports false in
                // that case.
                if (yAxis != null)
                {
                    _redScale = value;
                    yAxis.RedScale = _redScale;
                }
            }
        }

        /// <summary>
        /// Shows the time on the x axis.
        /// </summary>
        public bool ShowTime { get => _showTime; set { _showTime = value; if (xAxis != null) xAxis.ShowTime = value; } }

        private int _nrOfDecimals = 1;

        /// <summary>
        /// Forwarded only to an existing series; AddXYSeries does not copy it to a newly created
        /// series, so a value set earlier stays here only.
        /// </summary>
        public int NrOfDecimals { get => _nrOfDecimals; set { _nrOfDecimals = value; if (theXYSeries != null) { theXYSeries.NrOfDecimals = _nrOfDecimals; } } }

        public ImageList TrendImages { get => _trendImages; set => _trendImages = value; }

        /// <summary>
        /// Reads red while there is no X axis; writes are dropped in that case.
        /// </summary>
        public Color FutureBorderColor { get { if (xAxis != null) { return xAxis.FutureBorderColor; } else return Color.Red; } set { if (xAxis != null) { xAxis.FutureBorderColor = value; } } }
        #endregion

        /// <summary>
        /// Both flags start true and the shown code only ever sets them to true, so the series and
        /// icon layout run on every resize and paint.
        /// </summary>
        private bool _TrendIconNeedUpdate = true;
        private bool _XYSeriesNeedUpdate = true;

        /// <summary>
        /// The enum value is the image index, so TrendImages must hold images in enum order;
        /// TrendEmpty is index 3 and needs at least four images, otherwise the current image stays.
        /// </summary>
        internal void SetClinicalTrend(ClinicalTrend ct)
        {
            if (TrendImages.Images.Count > (int)ct)
            {
                TrendIcon.Image = TrendImages.Images[(int)ct];
            }
        }

        /// <summary>
        /// Same index check for a raw image index.
        /// </summary>
        internal void SetClinicalTrend(int image)
        {
            if (TrendImages.Images.Count > image)
            {
                TrendIcon.Image = TrendImages.Images[image];
            }
        }

        /// <summary>
        /// Forwards the color to each child that already exists; during CEGraphicsInit the children
        /// do not exist yet, so each one is colored there explicitly.
        /// </summary>
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
                if (xAxis != null)
                {
                    xAxis.BackColor = value;
                }
                if (yAxis != null)
                {
                    yAxis.BackColor = value;
                }
                if (theXYSeries != null)
                {
                    theXYSeries.BackColor = value;
                }
            }
        }

        private XYSeries _xySeries;

        /// <summary>
        /// Only stores the reference; AddXYSeries and AddEventSeries are what add the series to
        /// Controls.
        /// </summary>
        public XYSeries theXYSeries { get => _xySeries; set => _xySeries = value; }

        public void InvalidateXYSeries()
        {
            if (_xySeries != null)
                _xySeries.Invalidate();
        }

        private int _xStart = 0;

        /// <summary>
        /// Pixel range used only by DrawLines, together with XMin and XMax.
        /// </summary>
        private int xStart { get => _xStart; set => _xStart = value; }

        private string _yText = "Y-Axis";

        public string YText { get => _yText; set => _yText = value; }

        private string _xText = "X-Axis";

        public string XText { get => _xText; set => _xText = value; }

        private int _xEnd = 100;

        private int xEnd { get => _xEnd; set => _xEnd = value; }

        private float _xMin = 0;

        /// <summary>
        /// The minimum x-value of the plot.
        /// </summary>
        public float XMin { get => _xMin; set => _xMin = value; }

        private float _xMax = 100.0f;

        /// <summary>
        /// The maximum x-value of the plot.
        /// </summary>
        public float XMax { get => _xMax; set => _xMax = value; }

        /// <summary>
        /// Start and end of the scroll span used by SetXInterval(double); the defaults cover the
        /// whole DateTime range until SetXRange is called.
        /// </summary>
        private System.DateTime _StartDateTime = System.DateTime.MinValue;

        public System.DateTime StartDateTime { get => _StartDateTime; set => _StartDateTime = value; }

        private System.DateTime _EndDateTime = System.DateTime.MaxValue;

        public System.DateTime EndDateTime { get => _EndDateTime; set => _EndDateTime = value; }

        /// <summary>
        /// Brush color for the label line drawn in OnPaint.
        /// </summary>
        private Color textColor = Color.Black;
        public void SetAnalyteTextColor(Color aColor)
        {
            textColor = aColor;
            Invalidate();
        }

        /// <summary>
        /// Trend computed by the previous AddXYSeries call; a different new trend triggers one
        /// Trend.TrendRemind.
        /// </summary>
        private Trend.ClinicalTrendEnum LastValue = Trend.ClinicalTrendEnum.Unknown;

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (xAxis != null)
            {
                if (yAxis != null)
                {
                    // The Y axis fills the height above the X axis with a one-pixel overlap, e.g.
                    // client 200 and X axis 30 give 171.
                    yAxis.Height = this.ClientSize.Height - xAxis.Height + 1;
                }

                xAxis.Location = new Point(0, this.Height - xAxis.Height);
                // OnPaint later replaces this width with one that leaves room for the label
                // column.
                xAxis.Width = this.ClientSize.Width - 40;
            }

            if (_XYSeriesNeedUpdate && theXYSeries != null)
            {
                // Uses yAxis without a check, so CEGraphicsInit must have run; the series starts
                // right of the Y axis and spans the X axis pixels inclusively, e.g. BeginPixel 20
                // and EndPixel 219 give width 200.
                theXYSeries.Location = new Point(yAxis.Width, yAxis.Top);
                int w = theXYSeries.LastLabelWidth;
                theXYSeries.ClientSize = new Size(xAxis.EndPixel - xAxis.BeginPixel + 1, yAxis.Height);
            }
            if (_TrendIconNeedUpdate && TrendIcon != null && theXYSeries != null)
            {
                // Places the icon one label width in from the right edge and two label heights
                // down, as a square of 90% of the label width; OnPaint then moves and resizes it
                // again.
                TrendIcon.Location = new Point(this.Width - theXYSeries.LastLabelWidth, theXYSeries.LastLabelHeight * 2);
                TrendIcon.Size = new System.Drawing.Size((int)(theXYSeries.LastLabelWidth * 0.9), (int)(theXYSeries.LastLabelWidth * 0.9));
                TrendIcon.Visible = TrendImages.Images.Count > 0;
            }
        }

        /// <summary>
        /// Draws the status marker for the value drawn at x: an upward chevron in the top 5 pixels
        /// for '^' and '&gt;', a downward chevron at 23–28 pixels for 'v', 'w' and '*', with a
        /// two-letter code drawn 8 pixels down in the series' last-value color.
        /// </summary>
        private void DrawStatus(PaintEventArgs e, int x, int y, char status)
        {
            Point[] triangleVertices = new Point[3];

            switch (status)
            {
                case '^':
                    triangleVertices[0] = new Point(x + 2, y + 5);
                    triangleVertices[1] = new Point(x + 7, y + 0);
                    triangleVertices[2] = new Point(x + 12, y + 5);
                    e.Graphics.DrawString("RR", new Font("Arial", 8, FontStyle.Bold), new SolidBrush(theXYSeries.LastValueColor), x, y + 8);
                    break;
                case '>':
                    triangleVertices[0] = new Point(x + 2, y + 5);
                    triangleVertices[1] = new Point(x + 7, y + 0);
                    triangleVertices[2] = new Point(x + 12, y + 5);
                    e.Graphics.DrawString("LL", new Font("Arial", 8, FontStyle.Bold), new SolidBrush(theXYSeries.LastValueColor), x, y + 8);
                    break;
                case 'v':
                    triangleVertices[0] = new Point(x + 2, y + 23);
                    triangleVertices[1] = new Point(x + 7, y + 28);
                    triangleVertices[2] = new Point(x + 12, y + 23);
                    e.Graphics.DrawString("RR", new Font("Arial", 8, FontStyle.Bold), new SolidBrush(theXYSeries.LastValueColor), x, y + 8);
                    break;
                case 'w':
                    triangleVertices[0] = new Point(x + 2, y + 23);
                    triangleVertices[1] = new Point(x + 7, y + 28);
                    triangleVertices[2] = new Point(x + 12, y + 23);
                    e.Graphics.DrawString("RR", new Font("Arial", 8, FontStyle.Bold), new SolidBrush(theXYSeries.LastValueColor), x, y + 8);
                    break;
                case '*':
                    triangleVertices[0] = new Point(x + 2, y + 23);
                    triangleVertices[1] = new Point(x + 7, y + 28);
                    triangleVertices[2] = new Point(x + 12, y + 23);
                    e.Graphics.DrawString("DL", new Font("Arial", 8, FontStyle.Bold), new SolidBrush(theXYSeries.LastValueColor), x, y + 8);
                    break;
            }
            e.Graphics.DrawLines(new Pen(theXYSeries.LastValueColor, 2), triangleVertices);
            // 'w' gets both chevrons: the downward one drawn above plus this upward one.
            if (status.Equals('w'))
            {
                triangleVertices[0] = new Point(x + 2, y + 5);
                triangleVertices[1] = new Point(x + 7, y + 0);
                triangleVertices[2] = new Point(x + 12, y + 5);
                e.Graphics.DrawLines(new Pen(theXYSeries.LastValueColor, 2), triangleVertices);
            }
        }

        /// <summary>
        /// Width of the "&gt;999.9" probe string, measured on the first paint and then reused so
        /// the text column never gets narrower than that; -1 means not measured yet.
        /// </summary>
        private int theMinWidth = -1;

        protected override void OnPaint(PaintEventArgs e)
        {
            if (theXYSeries != null)
            {
                if (theMinWidth < 0)
                {
                    // Needs yAxis and TrendIcon to exist; the available width passed in is what
                    // remains right of the series, Y axis and icon.
                    theMinWidth = theXYSeries.StringWidth(e.Graphics, ">999.9", Width - theXYSeries.Width - yAxis.Width - TrendIcon.Width, TrendIcon.Image == null);
                }
                int stringWidth = theXYSeries.StringWidth(e.Graphics, theLabel, Width - theXYSeries.Width - yAxis.Width - TrendIcon.Width, TrendIcon.Image == null);
                if (stringWidth < theMinWidth)
                {
                    stringWidth = theMinWidth;
                }

                if (xAxis != null)
                {
                    if (yAxis != null)
                    {
                        yAxis.Height = this.ClientSize.Height - xAxis.Height + 1;
                    }

                    xAxis.Location = new Point(0, this.Height - xAxis.Height);
                    // The X axis leaves 100 pixels plus the label column, e.g. client width 400
                    // and stringWidth 60 give an axis 240 wide.
                    xAxis.Width = this.ClientSize.Width - 100 - stringWidth;

                    if (_XYSeriesNeedUpdate && theXYSeries != null)
                    {
                        theXYSeries.Location = new Point(yAxis.Width, yAxis.Top);
                        theXYSeries.ClientSize = new Size(xAxis.EndPixel - xAxis.BeginPixel + 1, yAxis.Height);
                    }
                }
                if (_TrendIconNeedUpdate && TrendIcon != null && theXYSeries != null)
                {
                    if (TrendImages.Images.Count > 0)
                    {
                        // The icon takes the ImageList image size and sits 5 pixels right of the
                        // series.
                        TrendIcon.Size = TrendImages.ImageSize;
                    }
                    TrendIcon.Location = new Point(yAxis.Width + theXYSeries.Width + 5, 5);
                    TrendIcon.Visible = TrendImages.Images.Count > 0;
                }
                // The icon's width is reserved only while it shows an image.
                int trendWidth = 0;
                if (TrendIcon != null && TrendIcon.Image != null)
                {
                    trendWidth = TrendIcon.Width;
                }
                if (theXYSeries.theSeries != null && theXYSeries.theSeries.theXYPoints.Count > 0)
                {
                    // The text column starts right of the Y axis, series and icon, with a 10-pixel
                    // gap; the first line holds the series text.
                    float x = yAxis.Width + theXYSeries.Width + trendWidth + 10;
                    float y = 0;
                    string s = theXYSeries.Text;
                    e.Graphics.DrawString(s, theXYSeries.LastValueFont, new SolidBrush(textColor), x, y);
                    s = theXYSeries.GetLastValueString();
                    SizeF size;
                    char status = ' ';
                    bool isNotRound = true;
                    // A value in parentheses carries its status character at index 1, right after
                    // "(". With the matching XYPoint flag on it is a single character; with it off
                    // it is the character plus a two-letter code. For example "(^12.3)" with
                    // ShowOutsideReportableRange on becomes "(12.3)" with status '^'. Without the
                    // flag, "(^RR12.3)" is stripped the same way.
                    if (s.IndexOf('(').Equals(0))
                    {
                        if (XYPoint.ShowOutsideReportableRange)
                        {
                            if (s.IndexOf('^').Equals(1))
                            {
                                s = "(" + s.Substring(2);
                                status = '^';
                                isNotRound = false;
                            }
                            else if (s.IndexOf('v').Equals(1))
                            {
                                s = "(" + s.Substring(2);
                                status = 'v';
                                isNotRound = false;
                            }
                            else if (s.IndexOf('w').Equals(1))
                            {
                                s = "(" + s.Substring(2);
                                status = 'w';
                                isNotRound = false;
                            }
                        }
                        else if (s.IndexOf("^RR").Equals(1))
                        {
                            s = "(" + s.Substring(4);
                            status = '^';
                            isNotRound = false;
                        }
                        else if (s.IndexOf("vRR").Equals(1))
                        {
                            s = "(" + s.Substring(4);
                            status = 'v';
                            isNotRound = false;
                        }
                        else if (s.IndexOf("wRR").Equals(1))
                        {
                            s = "(" + s.Substring(4);
                            status = 'w';
                            isNotRound = false;
                        }

                        // These checks run after the first group, so a later match replaces the
                        // status picked earlier.
                        if (XYPoint.ShowAboveLinearityInterval)
                        {
                            if (s.IndexOf('>').Equals(1))
                            {
                                s = "(" + s.Substring(2);
                                status = '>';
                                isNotRound = false;
                            }
                        }
                        else
                          if (s.IndexOf(">LL").Equals(1))
                        {
                            s = "(" + s.Substring(4);
                            status = '>';
                            isNotRound = false;
                        }
                        if (XYPoint.ShowUnderDetectionLimit)
                        {
                            if (s.IndexOf('*').Equals(1))
                            {
                                s = "(" + s.Substring(2);
                                status = '*';
                                isNotRound = false;
                            }
                        }
                        else if (s.IndexOf("*DL").Equals(1))
                        {
                            s = "(" + s.Substring(4);
                            status = '*';
                            isNotRound = false;
                        }
                        // Drops the closing parenthesis and anything after it before measuring, so
                        // the marker drawn at the measured width lands inside the closing padding.
                        if (s.IndexOf(')') >= 0)
                        {
                            s = s.Split(new Char[] { ')' })[0];
                        }
                        size = e.Graphics.MeasureString(s, theXYSeries.LastValueFont);
                        // isNotRound stays true only when no status prefix was found; then the
                        // plain ")" is restored. Otherwise "  )" leaves room for the marker, e.g.
                        // "(12.3" becomes "(12.3  )".
                        if (isNotRound)
                        {
                            s += ")";
                        }
                        else
                        {
                            s += "  )";

                        }
                    }
                    else
                    {
                        // Without parentheses and with the flag on, only the leading character is
                        // removed, e.g. "v5.2" becomes "5.2" with status 'v'. With the flag off, a
                        // value starting with the three-character code is replaced by a single
                        // space, so only the marker shows.
                        if (XYPoint.ShowOutsideReportableRange)
                        {
                            if (s.IndexOf('^').Equals(0))
                            {
                                s = s.Substring(1);
                                status = '^';
                            }
                            else if (s.IndexOf('v').Equals(0))
                            {
                                s = s.Substring(1);
                                status = 'v';
                            }
                            else if (s.IndexOf('w').Equals(0))
                            {
                                s = s.Substring(1);
                                status = 'w';
                            }
                        }
                        else if (s.IndexOf("^RR").Equals(0))
                        {
                            s = " ";
                            status = '^';
                        }
                        else if (s.IndexOf("vRR").Equals(0))
                        {
                            s = " ";
                            status = 'v';
                        }
                        else if (s.IndexOf("wRR").Equals(0))
                        {
                            s = " ";
                            status = 'w';
                        }
                        if (XYPoint.ShowAboveLinearityInterval)
                        {
                            if (s.IndexOf('>').Equals(0))
                            {
                                s = s.Substring(1);
                                status = '>';
                            }
                        }
                        else
                             if (s.IndexOf(">LL").Equals(0))
                        {
                            s = " ";
                            status = '>';
                        }
                        if (XYPoint.ShowUnderDetectionLimit)
                        {
                            if (s.IndexOf('*').Equals(0))
                            {
                                s = s.Substring(1);
                                status = '*';
                            }
                        }
                        else
                                if (s.IndexOf("*DL").Equals(0))
                        {
                            s = " ";
                            status = '*';
                        }
                        size = e.Graphics.MeasureString(s, theXYSeries.LastValueFont);
                    }
                    // The measured height of the value text is used as the offset of the second
                    // line below the label.
                    y += (int)size.Height;
                    int stateWidth = (int)size.Width;
                    // Called before LastValueColor is read for the value text and the marker, so
                    // this paint draws with the color the series holds after the call.
                    theXYSeries.LastValueCheckCurrentTime();
                    e.Graphics.DrawString(s, theXYSeries.LastValueFont, new SolidBrush(theXYSeries.LastValueColor), x, y);
                    // The marker starts 5 pixels right of the measured value text.
                    DrawStatus(e, (int)x + (int)size.Width + 5, (int)y, status);

                }
            }
        }

        private int _yStart = 0;

        private int yStart { get => _yStart; set => _yStart = value; }

        private int _yEnd = 100;

        private int yEnd { get => _yEnd; set => _yEnd = value; }

        private float _yMin = 0;

        public float YMin { get => _yMin; set => _yMin = value; }

        private float _yMax = 100;

        public float YMax { get => _yMax; set => _yMax = value; }

        /// <summary>
        /// Only stored and returned here.
        /// </summary>
        private MyTimeScrollBar _timeScrollBar;

        public MyTimeScrollBar theTimeScrollBar { get => _timeScrollBar; set => _timeScrollBar = value; }

        private string _theLabel = ">999.9";


        /// <summary>
        /// Reads "" while there is no Y axis. AddXYSeries overwrites the axis unit with its
        /// defaultDisplayUnit argument, and the two-argument overload passes "".
        /// </summary>
        public string Unit { get { if (yAxis != null) { return yAxis.Unit; } else return ""; } set { if (yAxis != null) { yAxis.Unit = value; } } }

        /// <summary>
        /// The first series call creates the XYSeries, here with a red color, and adds it as a
        /// child; later calls attach the event series to the existing one and give it a dark-blue
        /// event pen. A later AddXYSeries then reuses this series.
        /// </summary>
        public void AddEventSeries(EventSeries anEventSeries)
        {
            if (theXYSeries == null)
            {
                theXYSeries = new XYSeries(anEventSeries, Color.Red);
                Controls.Add(theXYSeries);
            }
            else
            {
                theXYSeries.theEventSeries = anEventSeries;
                theXYSeries.CreateEventPen(Color.DarkBlue);
            }
            _XYSeriesNeedUpdate = true;
        }

        /// <summary>
        /// Passes an empty unit, which clears any Unit set on the Y axis before.
        /// </summary>
        public void AddXYSeries(Series xySeries, string text)
        {
            AddXYSeries(xySeries, text, "");
        }

        /// <summary>
        /// Returns double.MinValue with no series, so taking the largest result across several
        /// charts ignores empty ones; MinValue uses double.MaxValue the same way.
        /// </summary>
        public double MaxValue()
        {
            if (theXYSeries != null)
            {
                return theXYSeries.MaxValue();
            }
            return double.MinValue;
        }

        public double MinValue()
        {
            if (theXYSeries != null)
            {
                return theXYSeries.MinValue();
            }
            return double.MaxValue;
        }



        /// <summary>
        /// Creates the series on first use or swaps in the new data, then copies ShowDate, the
        /// unit, the axes, text and back color to it before choosing the trend icon. Needs yAxis to
        /// exist.
        /// </summary>
        public void AddXYSeries(Series xySeries, string text, string defaultDisplayUnit)
        {
            if (theXYSeries == null)
            {
                theXYSeries = new XYSeries(xySeries, Color.Black);
                Controls.Add(theXYSeries);
            }
            else
            {
                theXYSeries.theSeries = xySeries;
            }
            theXYSeries.ShowDate = this.ShowDate;
            yAxis.Unit = defaultDisplayUnit;

            theXYSeries.StateAxis(xAxis, yAxis);

            theXYSeries.SetString(text);
            theXYSeries.BackColor = this.BackColor;


            if (xySeries != null)
            {
                // The trend comes from all points of the new series and is compared with the trend
                // from the previous call.
                Trend.ClinicalTrendEnum thisTrend = Trend.ClinicalTrend(xySeries.theXYPoints);
                // Check if the trend is changed.
                if (thisTrend != LastValue)
                {
                    Trend.TrendRemind();
                    LastValue = thisTrend;
                }

                // Subtracts FadingTrend minutes from the age of the last value, and a result of
                // zero or less counts as fresh. With FadingTrend 30, a value 20 minutes old gives
                // -10 and a normal icon; one 45 minutes old gives 15 and a faded icon.
                TimeSpan timeElapsed = theXYSeries.GetTimeSinceLastValue().Subtract(TimeSpan.FromMinutes(FadingTrend));
                if (timeElapsed.TotalMinutes <= 0)
                {
                    switch (thisTrend)
                    {
                        case Trend.ClinicalTrendEnum.Down:
                            SetClinicalTrend(ClinicalTrend.TrendDown);
                            break;
                        case Trend.ClinicalTrendEnum.Neutral:
                            SetClinicalTrend(ClinicalTrend.TrendNone);
                            break;
                        // An unknown trend shows the empty image whether or not the value has
                        // faded.
                        case Trend.ClinicalTrendEnum.Unknown:
                            SetClinicalTrend(ClinicalTrend.TrendEmpty);
                            break;
                        case Trend.ClinicalTrendEnum.Up:
                            SetClinicalTrend(ClinicalTrend.TrendUp);
                            break;
                    }
                }
                else
                {
                    switch (thisTrend)
                    {
                        case Trend.ClinicalTrendEnum.Down:
                            SetClinicalTrend(ClinicalTrend.TrendDownFaded);
                            break;
                        case Trend.ClinicalTrendEnum.Neutral:
                            SetClinicalTrend(ClinicalTrend.TrendNoneFaded);
                            break;
                        case Trend.ClinicalTrendEnum.Unknown:
                            SetClinicalTrend(ClinicalTrend.TrendEmpty);
                            break;
                        case Trend.ClinicalTrendEnum.Up:
                            SetClinicalTrend(ClinicalTrend.TrendUpFaded);
                            break;
                    }
                }
            }
            else
            {
                // With no series data the icon is emptied, and LastValue keeps its old trend.
                SetClinicalTrend(ClinicalTrend.TrendEmpty);
            }


            _XYSeriesNeedUpdate = true;

        }

        /// <summary>
        /// Maps each data point to pixels: x is scaled by the pixel span over XMax−XMin and offset
        /// by _xStart, and y is inverted so YMax lands at _yStart and YMin at _yEnd. With the
        /// defaults, x 50 maps to 50 and y 25 maps to (100−25)·100/100 = 75. yValues must be at
        /// least as long as xValues, and fewer than two points draws nothing.
        /// </summary>
        public void DrawLines(Graphics g, Color color, float[] xValues, float[] yValues)
        {
            Point[] p = new Point[xValues.GetLength(0)];
            for (int i = 0; i < xValues.GetLength(0); i++)
            {
                p[i] = new Point((int)(xValues[i] * (_xEnd - _xStart) / (XMax - XMin) + _xStart), (int)((YMax - yValues[i]) * (_yEnd - _yStart) / (YMax - YMin) + _yStart));
            }

            Pen pen = new Pen(color);

            for (int i = 0; i < xValues.GetLength(0) - 1; i++)
            {
                g.DrawLine(pen, p[i].X, p[i].Y, p[i + 1].X, p[i + 1].Y);
            }
        }

        /// <summary>
        /// Does nothing while there is no Y axis.
        /// </summary>
        public void SetYInterval(double yStart, double yEnd)
        {
            if (yAxis != null)
            {
                yAxis.BeginValue = yStart;
                yAxis.EndValue = yEnd;
            }
        }

        /// <summary>
        /// Only stores the scroll span and leaves the X axis unchanged; SetXInterval(double) reads
        /// it.
        /// </summary>
        public void SetXRange(DateTime start, DateTime end)
        {
            StartDateTime = start;
            EndDateTime = end;
        }

        /// <summary>
        /// Sets the interval before the begin value, and does nothing while there is no X axis.
        /// </summary>
        public void SetXInterval(DateTime start, XIntervalEnum xInterval)
        {
            if (xAxis != null)
            {
                xAxis.XInterval = xInterval;
                xAxis.BeginValue = start;
            }
        }

        /// <summary>
        /// Sets the axis begin one interval before end, e.g. hours6 and an end of 14:00 give 08:00.
        /// Minute and second intervals, and any unlisted value, give 0 hours, so the begin equals
        /// the end.
        /// </summary>
        internal void CalculateAndSetXIntervalBegin(DateTime end)
        {
            int hours = 0;
            switch (xAxis.XInterval)
            {
                case XIntervalEnum.hours1:
                    {
                        hours = 1;
                        break;
                    }
                case XIntervalEnum.hours2:
                    {
                        hours = 2;
                        break;
                    }
                case XIntervalEnum.hours4:
                    {
                        hours = 4;
                        break;
                    }
                case XIntervalEnum.hours6:
                    {
                        hours = 6;
                        break;
                    }
                case XIntervalEnum.hours12:
                    {
                        hours = 12;
                        break;
                    }
                case XIntervalEnum.hours24:
                    {
                        hours = 24;
                        break;
                    }
                case XIntervalEnum.hours48:
                    {
                        hours = 48;
                        break;
                    }
                case XIntervalEnum.hours72:
                    {
                        hours = 72;
                        break;
                    }
                case XIntervalEnum.hours96:
                    {
                        hours = 96;
                        break;
                    }
                case XIntervalEnum.minutes1:
                    {
                        hours = 0;
                        break;
                    }
                case XIntervalEnum.minutes2:
                    {
                        hours = 0;
                        break;
                    }
                case XIntervalEnum.seconds30:
                    {
                        hours = 0;
                        break;
                    }
            }
            xAxis.BeginValue = end.AddHours(-hours);
        }

        /// <summary>
        /// Keeps the axis's current interval.
        /// </summary>
        public void SetXInterval(DateTime start)
        {
            SetXInterval(start, xAxis.XInterval);
        }

        /// <summary>
        /// Turns a scroll proportion along StartDateTime–EndDateTime into a whole-hour end time
        /// plus a padding of 1 to 4 hours for intervals of 12 hours or more. It then sets the X
        /// axis begin from that end time and returns it.
        /// </summary>
        internal DateTime SetXInterval(double proportion)
        {
            int hours = 0;
            {
                switch (xAxis.XInterval)
                {
                    case XIntervalEnum.hours12:
                    case XIntervalEnum.hours24:
                        {
                            hours = 1;
                            break;
                        }
                    case XIntervalEnum.hours48:
                        {
                            hours = 2;
                            break;
                        }
                    case XIntervalEnum.hours72:
                        {
                            hours = 3;
                            break;
                        }
                    case XIntervalEnum.hours96:
                        {
                            hours = 4;
                            break;
                        }
                }
                // A future end is clamped to the current whole hour plus the padding and stored
                // back into EndDateTime, e.g. 10:37 with a 24-hour interval gives 11:00.
                if (EndDateTime.CompareTo(DateTime.Now) > 0)
                {
                    EndDateTime = DateTime.Now;
                    EndDateTime = EndDateTime.Date.Add(TimeSpan.FromHours(DateTime.Now.Hour + hours));
                }

                double newValue = proportion;
                // Interpolates ticks linearly, then truncates to the hour and adds the padding;
                // start 00:00, end 10:00 and proportion 0.5 give 05:00, then 06:00 for a 24-hour
                // interval, and the axis begins 24 hours before that.
                DateTime result = new DateTime(((long)(newValue * (EndDateTime.Ticks - StartDateTime.Ticks))) + StartDateTime.Ticks);
                result = result.Date.Add(TimeSpan.FromHours(result.Hour + hours));
                CalculateAndSetXIntervalBegin(result);
                return result;
            }
        }

        /// <summary>
        /// Builds a 100×100 white chart with its axes and an empty trend icon.
        /// </summary>
        public CEGraphics()
        {
            CEGraphicsInit(Color.White, 100, 100);
        }
        public void LoadBitmaps(Assembly thisExe)
        {
        }

        /// <summary>
        /// Member order is the image index order that SetClinicalTrend uses on TrendImages.
        /// </summary>
        public enum ClinicalTrend { TrendDown, TrendNone, TrendUp, TrendEmpty, TrendDownFaded, TrendNoneFaded, TrendUpFaded };
        /// <summary>
        /// Sets BackColor before the axes exist, so the override forwards nothing and each child is
        /// colored explicitly afterwards. TrendImages is replaced here with an empty 45×45 list, so
        /// trend images must be added after this call and the icon stays hidden until then.
        /// </summary>
        public void CEGraphicsInit(Color backColor, int width, int height)
        {
            ClientSize = new Size(width, height);

            BackColor = backColor;
            xAxis = new XAxis(Color.Black);
            xAxis.ShowTime = this.ShowTime;
            this.Controls.Add(xAxis);
            xAxis.BackColor = this.BackColor;

            yAxis = new YAxis(Color.Black);
            this.Controls.Add(yAxis);
            yAxis.Location = new Point(0, 0);
            yAxis.BackColor = this.BackColor;

            TrendImages = new ImageList();
            TrendIcon = new PictureBox();
            TrendIcon.SizeMode = PictureBoxSizeMode.CenterImage;
            TrendIcon.Size = new System.Drawing.Size(45, 45);
            this.Controls.Add(TrendIcon);
            TrendImages.ImageSize = new Size(45, 45);
            TrendIcon.Visible = false;
            TrendIcon.BackColor = backColor;
        }
    }
}
