using System.Drawing;
using System.Windows.Forms;

namespace RennodexTest
{
	/// <summary>
	/// Screen test picture over the whole screen: colour bars, a grey ramp and a one-pixel grid with a
	/// frame, for checking the display. A tap or a key closes it.
	/// </summary>
	public class FormTestImage : Form
	{
		public FormTestImage()
		{
			FormBorderStyle = FormBorderStyle.None;
			StartPosition = FormStartPosition.Manual;
			Bounds = Screen.PrimaryScreen.Bounds;
			BackColor = Color.Black;
			Click += delegate { Close(); };
			KeyDown += delegate { Close(); };
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Color[] bars = { Color.White, Color.Yellow, Color.Cyan, Color.Lime, Color.Magenta, Color.Red, Color.Blue, Color.Black };
			int w = ClientSize.Width, h = ClientSize.Height;
			for (int i = 0; i < bars.Length; i++)
				using (Brush b = new SolidBrush(bars[i]))
					e.Graphics.FillRectangle(b, i * w / bars.Length, 0, w / bars.Length + 1, h / 2);
			for (int i = 0; i < 16; i++)
				using (Brush b = new SolidBrush(Color.FromArgb(i * 17, i * 17, i * 17)))
					e.Graphics.FillRectangle(b, i * w / 16, h / 2, w / 16 + 1, h / 4);
			for (int x = 0; x < w; x += 20)
				e.Graphics.DrawLine(Pens.White, x, 3 * h / 4, x, h);
			for (int y = 3 * h / 4; y < h; y += 20)
				e.Graphics.DrawLine(Pens.White, 0, y, w, y);
			e.Graphics.DrawRectangle(Pens.Red, 0, 0, w - 1, h - 1);
		}
	}
}
