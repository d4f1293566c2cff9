using System;
using System.Drawing;
using System.Windows.Forms;

namespace MILEDEX.WinCEControls
{
	/// <summary>
	/// The small vial of the status bar: a VialIndicator that paints its status itself (a mark in
	/// the status colour on the patient colour), with a caption, the catheter and blinking. It
	/// has no image, so a tap on it raises the control's own Click.
	/// </summary>
	public class VialStatus : VialIndicator
	{
		private readonly Timer blinkTimer = new Timer();
		private bool blinkOff;
		private bool _active;
		private string _caption = "";

		public VialStatus()
		{
			Controls.Clear();
			blinkTimer.Interval = 500;
			blinkTimer.Tick += delegate { blinkOff = !blinkOff; Invalidate(); };
		}

		public int Position { get; set; }

		public string Catheter { get; set; } = "";

		public bool Active
		{
			get { return _active; }
			set { _active = value; Invalidate(); }
		}

		public string Caption
		{
			get { return _caption; }
			set { _caption = value ?? ""; Invalidate(); }
		}

		public bool Blink
		{
			get { return blinkTimer.Enabled; }
			set
			{
				blinkTimer.Enabled = value;
				blinkOff = false;
				Invalidate();
			}
		}

		public bool CatheterIsEmpty()
		{
			return string.IsNullOrEmpty(Catheter) || Catheter == "-";
		}

		/// <summary>
		/// Copies what belongs to the vial, with the patient position that holds it (Position, 0 =
		/// free), to another indicator; not VialNr, the place it is shown at.
		/// </summary>
		public void CopyTo(VialStatus target)
		{
			target.Status = Status;
			target.VialID = VialID;
			target.VialDateTime = VialDateTime;
			target.Position = Position;
			target.BatchVial = BatchVial;
			target.PatientColor = PatientColor;
			target.Catheter = Catheter;
			target.Caption = Caption;
			target.Active = Active;
			target.Blink = Blink;
		}

		internal static Color StatusColor(VialStatusEnum status)
		{
			switch (status)
			{
				case VialStatusEnum.Vial: return Color.Blue;
				case VialStatusEnum.Ready: return Color.Yellow;
				case VialStatusEnum.Analysing: return Color.LimeGreen;
				case VialStatusEnum.Analysed: return Color.DarkGreen;
				case VialStatusEnum.NotAvailable: return Color.Gray;
				default: return Color.Empty;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Color mark = StatusColor(Status);
			if (mark != Color.Empty && !blinkOff)
			{
				Rectangle r = new Rectangle(2, 2, Width - 5, Height - 5);
				using (Brush b = new SolidBrush(mark))
				{
					e.Graphics.FillRectangle(b, r);
				}
			}
			if (_active)
			{
				e.Graphics.DrawRectangle(Pens.Red, 1, 1, Width - 3, Height - 3);
			}
			if (_caption.Length > 0)
			{
				SizeF size = e.Graphics.MeasureString(_caption, Font);
				using (Brush b = new SolidBrush(ForeColor))
				{
					e.Graphics.DrawString(_caption, Font, b, (Width - size.Width) / 2, (Height - size.Height) / 2);
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				blinkTimer.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
