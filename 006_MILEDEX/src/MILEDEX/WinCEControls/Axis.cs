/*
 * Holds the settings of a panel used as an axis: a pen color set at construction, plus a position
 * and a pixel range that are stored with no checks and no repaint. A black background forces the
 * pen to white, and switching to another background later leaves it white.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MILEDEX.WinCEControls
{
	public class Axis : Panel
	{
		public Color penColor = Color.Black;
		private int _axisPosition = 10;
		private int _beginPixel = 0;
		private int _endPixel = 100;

		public override Color BackColor
		{
			get
			{ return base.BackColor; }
			set
			{
				base.BackColor= value;
				if(value == Color.Black)
					penColor = Color.White;
			}
		}

		public Axis(Color color) : base()
		{
			penColor = color;
			BackColor= Color.White;
		}

		public int AxisPosition
		{
			get
			{
				return _axisPosition;
			}
			set
			{
				_axisPosition = value;
			}
		}

		public int BeginPixel
		{
			get
			{
				return _beginPixel;
			}
			set
			{
				_beginPixel = value;
			}
		}

		public int EndPixel
		{
			get
			{
				return _endPixel;
			}
			set
			{
				_endPixel = value;
			}
		}

	}
}
