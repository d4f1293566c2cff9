// Stand-in for System.Windows.Forms.DataVisualization.Charting (.NET Framework): the Chart control and the parts of
// its model the callers use, drawn with GDI+: titles, a legend, one chart area with X/Y axes (numbers or dates),
// line and column series, user cursors, pixel/value conversion and saving as a JPEG image.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum ChartDashStyle { NotSet, Solid }
    public enum ChartValueType { Auto, Double, DateTime, Date, Time }
    public enum SeriesChartType { Line, Column }
    public enum DateTimeIntervalType { Auto, Number, Seconds }
    public enum AxisEnabled { Auto, True, False }
    public enum ChartImageFormat { Jpeg }

    /// <summary>A collection that repaints its chart when it changes.</summary>
    public class ChartElementCollection<T> : Collection<T>
    {
        internal Func<Chart> chart = () => null;
        internal void Changed() { chart()?.Invalidate(); }
        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); Changed(); }
        protected override void SetItem(int index, T item) { base.SetItem(index, item); Changed(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Changed(); }
        protected override void ClearItems() { base.ClearItems(); Changed(); }
    }

    public class SeriesCollection : ChartElementCollection<Series>
    {
        public Series Add(string name) { Series series = new Series(name); Add(series); return series; }
        protected override void InsertItem(int index, Series item) { item.chart = chart; base.InsertItem(index, item); }
    }

    public class TitleCollection : ChartElementCollection<Title>
    {
        public Title Add(string text) { Title title = new Title(text); Add(title); return title; }
    }

    public class Title
    {
        public Title() { }
        public Title(string text) { Text = text; }
        public string Name { get; set; } = "";
        public string Text { get; set; } = "";
        public Font Font { get; set; } = new Font("Microsoft Sans Serif", 8);
    }

    public class Legend
    {
        public string Name { get; set; } = "";
    }

    public class LabelStyle
    {
        /// <summary>
        /// Only Format, Interval and IntervalType are read by this stub. IntervalOffset,
        /// IntervalOffsetType, IsStaggered and Angle are stored but never used in layout or
        /// drawing, while the real Chart applies them to its labels.
        /// </summary>
        public string Format { get; set; } = "";
        public double Interval { get; set; }
        public double IntervalOffset { get; set; }
        public DateTimeIntervalType IntervalOffsetType { get; set; }
        public DateTimeIntervalType IntervalType { get; set; }
        public bool IsStaggered { get; set; }
        public int Angle { get; set; }
    }

    public class Cursor
    {
        public bool IsUserEnabled { get; set; }
        /// <summary>
        /// Only stored. A click moves a cursor to one value, and no range can be selected by
        /// dragging, which the real Chart allows when this is set.
        /// </summary>
        public bool IsUserSelectionEnabled { get; set; }
        public double Position { get; set; } = double.NaN;
    }

    public class Axis
    {
        // The scale and pixel span of the last layout.
        internal double min = 0, max = 1;
        internal float pixelFrom, pixelTo = 1;
        internal bool dates;

        public double Maximum { get; set; } = double.NaN;
        public double Minimum { get; set; } = double.NaN;
        /// <summary>
        /// IsLabelAutoFit and IsMarginVisible are stored only. This stub never fits labels or adds
        /// margins, unlike the real Chart.
        /// </summary>
        public bool IsLabelAutoFit { get; set; } = true;
        public bool IsMarginVisible { get; set; } = true;
        public LabelStyle LabelStyle { get; set; } = new LabelStyle();
        public string Title { get; set; } = "";
        public AxisEnabled Enabled { get; set; }
        public double Interval { get; set; }
        public DateTimeIntervalType IntervalType { get; set; }

        public double PixelPositionToValue(double position)
        {
            return min + (position - pixelFrom) / (pixelTo - pixelFrom) * (max - min);
        }

        internal float ValueToPixel(double value)
        {
            return (float)(pixelFrom + (value - min) / (max - min) * (pixelTo - pixelFrom));
        }

        /// <summary>Label step in axis units: the set interval (dates: in days, or seconds), else a fifth of the range.</summary>
        internal double Step()
        {
            double interval = LabelStyle.Interval > 0 ? LabelStyle.Interval : Interval;
            if (interval <= 0)
                return (max - min) / 5;
            DateTimeIntervalType type = LabelStyle.Interval > 0 ? LabelStyle.IntervalType : IntervalType;
            return dates && type == DateTimeIntervalType.Seconds ? interval / 86400 : interval;
        }

        internal string Label(double value)
        {
            string format = LabelStyle.Format;
            if (dates)
                return DateTime.FromOADate(value).ToString(format == "" ? "g" : format);
            try { return value.ToString(format == "" ? "G4" : format); }
            catch (FormatException) { return ((long)Math.Round(value)).ToString(format); }
        }
    }

    public class ChartArea
    {
        internal Func<Chart> chart = () => null;

        public ChartArea() { }
        public ChartArea(string name) { Name = name; }
        public string Name { get; set; } = "";
        public Axis AxisX { get; } = new Axis();
        public Axis AxisY { get; } = new Axis();
        public Cursor CursorX { get; } = new Cursor();
        public Cursor CursorY { get; } = new Cursor();

        /// <summary>Scales are worked out from the points on each layout; this lays out and repaints now.</summary>
        public void RecalculateAxesScale()
        {
            Chart owner = chart();
            if (owner != null)
            {
                owner.Arrange(owner.ClientRectangle);
                owner.Invalidate();
            }
        }
    }

    public class DataPoint
    {
        public double XValue { get; set; }
        public double[] YValues { get; set; }
    }

    public class DataPointCollection : ChartElementCollection<DataPoint>
    {
        public int AddXY(double xValue, double yValue)
        {
            Add(new DataPoint { XValue = xValue, YValues = new[] { yValue } });
            return Count - 1;
        }

        public int AddXY(object xValue, params object[] yValue)
        {
            // Only the first Y value is kept and any further Y values are dropped, whereas the
            // real Chart stores them all in YValues.
            return AddXY(ToDouble(xValue), ToDouble(yValue[0]));
        }

        private static double ToDouble(object value)
        {
            return value is DateTime ? ((DateTime)value).ToOADate() : Convert.ToDouble(value);
        }
    }

    public class Series
    {
        internal Func<Chart> chart = () => null;
        private readonly Dictionary<string, string> customProperties = new Dictionary<string, string>();

        public Series() { Points.chart = () => chart(); }
        public Series(string name) : this() { Name = name; }

        public string Name { get; set; } = "";
        /// <summary>
        /// ChartArea and Legend are never read. Every series is drawn in ChartAreas[0] and listed
        /// in the single legend, while the real Chart places each series by these names.
        /// </summary>
        public string ChartArea { get; set; } = "";
        public string Legend { get; set; } = "";
        public Color Color { get; set; } = Color.Empty;
        public ChartValueType XValueType { get; set; }
        public ChartValueType YValueType { get; set; }
        /// <summary>
        /// Stored only, since this stub never shows tooltips.
        /// </summary>
        public string LabelToolTip { get; set; } = "";
        public SeriesChartType ChartType { get; set; } = SeriesChartType.Column;
        public bool Enabled { get; set; } = true;
        public DataPointCollection Points { get; } = new DataPointCollection();

        /// <summary>Custom properties by name, e.g. "PixelPointWidth".</summary>
        public string this[string name]
        {
            get { string value; return customProperties.TryGetValue(name, out value) ? value : null; }
            set { customProperties[name] = value; chart()?.Invalidate(); }
        }
    }

    public class Chart : Control, ISupportInitialize
    {
        // The default palette, used for series without a colour of their own.
        private static readonly Color[] palette = { Color.FromArgb(65, 140, 240), Color.FromArgb(252, 180, 65), Color.FromArgb(224, 64, 10), Color.FromArgb(5, 100, 146), Color.FromArgb(191, 191, 191) };
        private Rectangle plot;
        private RectangleF legend;

        public Chart()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            BackColor = Color.White;
            ChartAreas.chart = Legends.chart = Series.chart = Titles.chart = () => this;
        }

        public ChartElementCollection<ChartArea> ChartAreas { get; } = new ChartAreaCollection();
        public ChartElementCollection<Legend> Legends { get; } = new ChartElementCollection<Legend>();
        public SeriesCollection Series { get; } = new SeriesCollection();
        public TitleCollection Titles { get; } = new TitleCollection();
        public Color BorderlineColor { get; set; } = Color.Black;
        public ChartDashStyle BorderlineDashStyle { get; set; }

        private class ChartAreaCollection : ChartElementCollection<ChartArea>
        {
            protected override void InsertItem(int index, ChartArea item) { item.chart = chart; base.InsertItem(index, item); }
        }

        public void BeginInit() { }
        public void EndInit() { Invalidate(); }

        public void SaveImage(string imageFileName, ChartImageFormat format)
        {
            using (Bitmap bitmap = new Bitmap(Math.Max(1, Width), Math.Max(1, Height)))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                    Draw(g, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
                // The image is always written as JPEG and the format argument is not read, unlike
                // the real SaveImage, which writes the format it is given.
                bitmap.Save(imageFileName, ImageFormat.Jpeg);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Draw(e.Graphics, ClientRectangle);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (ChartAreas.Count == 0)
                return;
            ChartArea area = ChartAreas[0];
            if (area.CursorX.IsUserEnabled)
                area.CursorX.Position = area.AxisX.PixelPositionToValue(e.X);
            if (area.CursorY.IsUserEnabled)
                area.CursorY.Position = area.AxisY.PixelPositionToValue(e.Y);
            Invalidate();
        }

        private IEnumerable<Series> Shown()
        {
            return Series.Where(s => s.Enabled);
        }

        /// <summary>Places titles, legend and plot area in the bounds and scales both axes to the shown points.</summary>
        internal void Arrange(Rectangle bounds)
        {
            if (ChartAreas.Count == 0)
                return;
            // Only the first chart area is laid out and drawn, and any others are ignored, whereas
            // the real Chart draws every area.
            ChartArea area = ChartAreas[0];
            int top = bounds.Top + 4 + Titles.Sum(t => t.Font.Height + 2);
            int legendWidth = Legends.Count > 0 && Series.Count > 0 ? Math.Min(bounds.Width / 4, 10 + Series.Max(s => TextRenderer.MeasureText(s.Name, Font).Width) + 20) : 0;
            legend = new RectangleF(bounds.Right - legendWidth, top, legendWidth, Series.Count * (Font.Height + 2));
            int bottom = bounds.Bottom - Font.Height * (area.AxisX.Title == "" ? 1 : 2) - 8;
            plot = Rectangle.FromLTRB(bounds.Left + 60, top + 4, bounds.Right - legendWidth - 16, Math.Max(top + 5, bottom));

            List<DataPoint> points = Shown().SelectMany(s => s.Points).ToList();
            area.AxisX.dates = Series.Any(s => s.XValueType == ChartValueType.DateTime || s.XValueType == ChartValueType.Date || s.XValueType == ChartValueType.Time);
            Scale(area.AxisX, points.Select(p => p.XValue), plot.Left, plot.Right, false);
            Scale(area.AxisY, points.Select(p => p.YValues[0]), plot.Bottom, plot.Top, true);
        }

        private static void Scale(Axis axis, IEnumerable<double> values, float from, float to, bool fromZero)
        {
            List<double> list = values.ToList();
            // Auto-scaling takes the bare extremes of the shown points, with Y widened to include
            // zero. For example, Y values 3 to 17 give an axis from 0 to 17. There is no rounding
            // out to whole intervals as the real Chart does.
            axis.min = !double.IsNaN(axis.Minimum) ? axis.Minimum : list.Count == 0 ? 0 : fromZero ? Math.Min(0, list.Min()) : list.Min();
            axis.max = !double.IsNaN(axis.Maximum) ? axis.Maximum : list.Count == 0 ? 1 : list.Max();
            if (axis.max <= axis.min)
                axis.max = axis.min + 1;
            axis.pixelFrom = from;
            axis.pixelTo = to;
        }

        private void Draw(Graphics g, Rectangle bounds)
        {
            g.Clear(BackColor);
            if (BorderlineDashStyle != ChartDashStyle.NotSet)
                using (Pen pen = new Pen(BorderlineColor))
                    g.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
            float y = bounds.Top + 4;
            StringFormat center = new StringFormat { Alignment = StringAlignment.Center };
            foreach (Title title in Titles)
            {
                g.DrawString(title.Text, title.Font, Brushes.Black, new RectangleF(bounds.Left, y, bounds.Width, title.Font.Height + 2), center);
                y += title.Font.Height + 2;
            }
            if (ChartAreas.Count == 0)
                return;
            Arrange(bounds);
            ChartArea area = ChartAreas[0];
            g.SetClip(bounds);

            // Grid, axes and labels.
            using (Pen grid = new Pen(Color.Gainsboro))
            {
                if (area.AxisX.Enabled != AxisEnabled.False)
                    // As many labels as fit side by side, at most the axis' own step allows.
                    for (double v = area.AxisX.min, step = Math.Max(area.AxisX.Step(), (area.AxisX.max - area.AxisX.min) / Math.Max(1, plot.Width / (g.MeasureString(area.AxisX.Label(area.AxisX.max), Font).Width + 10))); v <= area.AxisX.max + step / 1000; v += step)
                    {
                        float x = area.AxisX.ValueToPixel(v);
                        g.DrawLine(grid, x, plot.Top, x, plot.Bottom);
                        g.DrawString(area.AxisX.Label(v), Font, Brushes.Black, x, plot.Bottom + 3, center);
                    }
                if (area.AxisY.Enabled != AxisEnabled.False)
                    for (double v = area.AxisY.min, step = area.AxisY.Step(); v <= area.AxisY.max + step / 1000; v += step)
                    {
                        float py = area.AxisY.ValueToPixel(v);
                        g.DrawLine(grid, plot.Left, py, plot.Right, py);
                        g.DrawString(area.AxisY.Label(v), Font, Brushes.Black, new RectangleF(bounds.Left, py - Font.Height / 2, plot.Left - bounds.Left - 3, Font.Height), new StringFormat { Alignment = StringAlignment.Far });
                    }
            }
            g.DrawRectangle(Pens.Black, plot);
            // Only the X axis title is drawn. AxisY.Title is never shown here, while the real
            // Chart draws it beside the Y axis.
            if (area.AxisX.Title != "")
                g.DrawString(area.AxisX.Title, Font, Brushes.Black, (plot.Left + plot.Right) / 2, plot.Bottom + Font.Height + 5, center);

            // Series, inside the plot area.
            g.SetClip(plot);
            int index = 0;
            foreach (Series series in Series)
            {
                Color color = series.Color.IsEmpty ? palette[index % palette.Length] : series.Color;
                index++;
                if (!series.Enabled || series.Points.Count == 0)
                    continue;
                PointF[] pixels = series.Points.Select(p => new PointF(area.AxisX.ValueToPixel(p.XValue), area.AxisY.ValueToPixel(p.YValues[0]))).ToArray();
                if (series.ChartType == SeriesChartType.Line)
                {
                    using (Pen pen = new Pen(color))
                        if (pixels.Length > 1)
                            g.DrawLines(pen, pixels);
                }
                else
                {
                    int width;
                    if (!int.TryParse(series["PixelPointWidth"], out width))
                        width = Math.Max(1, plot.Width / (2 * pixels.Length));
                    float zero = area.AxisY.ValueToPixel(Math.Max(area.AxisY.min, 0));
                    using (Brush brush = new SolidBrush(color))
                        foreach (PointF p in pixels)
                            g.FillRectangle(brush, p.X - width / 2f, Math.Min(p.Y, zero), width, Math.Max(1, Math.Abs(zero - p.Y)));
                }
            }
            using (Pen cursor = new Pen(Color.Red))
            {
                if (!double.IsNaN(area.CursorX.Position))
                    g.DrawLine(cursor, area.AxisX.ValueToPixel(area.CursorX.Position), plot.Top, area.AxisX.ValueToPixel(area.CursorX.Position), plot.Bottom);
                if (!double.IsNaN(area.CursorY.Position))
                    g.DrawLine(cursor, plot.Left, area.AxisY.ValueToPixel(area.CursorY.Position), plot.Right, area.AxisY.ValueToPixel(area.CursorY.Position));
            }
            g.ResetClip();

            // Legend: a colour mark and the name of every series.
            float ly = legend.Top;
            index = 0;
            if (legend.Width > 0)
                foreach (Series series in Series)
                {
                    using (Brush brush = new SolidBrush(series.Color.IsEmpty ? palette[index % palette.Length] : series.Color))
                        g.FillRectangle(brush, legend.Left, ly + 3, 10, Font.Height - 6);
                    g.DrawString(series.Name, Font, series.Enabled ? Brushes.Black : Brushes.Gray, legend.Left + 14, ly);
                    ly += Font.Height + 2;
                    index++;
                }
        }
    }
}
