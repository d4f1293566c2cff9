// Stand-in for Microsoft.VisualBasic.PowerPacks.ShapeContainer and LineShape (Visual Basic Power Packs):
// a control that draws its line shapes with GDI+. Only the members the callers use.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.VisualBasic.PowerPacks
{
    /// <summary>The control that holds the shapes of a form and paints them.</summary>
    public class ShapeContainer : UserControl
    {
        internal readonly List<LineShape> lines = new List<LineShape>();

        public ShapeContainer()
        {
            DoubleBuffered = true;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (LineShape line in lines)
            {
                using (Pen pen = new Pen(Color.Black, line.BorderWidth))
                    e.Graphics.DrawLine(pen, line.X1, line.Y1, line.X2, line.Y2);
            }
        }
    }

    /// <summary>A straight line from (X1, Y1) to (X2, Y2) in its container's coordinates.</summary>
    public class LineShape
    {
        private readonly ShapeContainer parent;
        private int x1, y1, x2, y2, borderWidth = 1;

        public LineShape(ShapeContainer parent)
        {
            this.parent = parent;
            parent.lines.Add(this);
        }

        public int X1 { get { return x1; } set { x1 = value; parent.Invalidate(); } }
        public int Y1 { get { return y1; } set { y1 = value; parent.Invalidate(); } }
        public int X2 { get { return x2; } set { x2 = value; parent.Invalidate(); } }
        public int Y2 { get { return y2; } set { y2 = value; parent.Invalidate(); } }
        public int BorderWidth { get { return borderWidth; } set { borderWidth = value; parent.Invalidate(); } }
    }
}
