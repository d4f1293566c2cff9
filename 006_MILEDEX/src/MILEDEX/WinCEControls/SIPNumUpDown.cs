using System;
using System.Drawing;
using System.Windows.Forms;

namespace MILEDEX.WinCEControls
{
	/// <summary>
	/// Number entry for touch use: a SIPNumericBox (ValueBox) with an up and a down button beside
	/// it. The buttons step the value like the arrow keys do in the box, within Minimum and
	/// Maximum, wrapping round when RollOver is set.
	/// </summary>
	public class SIPNumUpDown : UserControl
	{
		public readonly SIPNumericBox ValueBox = new SIPNumericBox();
		private readonly ColoredButton buttonUp = new ColoredButton();
		private readonly ColoredButton buttonDown = new ColoredButton();
		private double lastValue;
		private bool _useBitmap;

		public event EventHandler ValueChanged;

		public SIPNumUpDown()
		{
			buttonUp.Click += delegate { Step(Keys.Up); };
			buttonDown.Click += delegate { Step(Keys.Down); };
			ValueBox.TextChanged += ValueBox_TextChanged;
			ValueBox.Click += delegate { OnClick(EventArgs.Empty); };
			Controls.Add(ValueBox);
			Controls.Add(buttonUp);
			Controls.Add(buttonDown);
			UseBitmap = false;
			Size = new Size(80, 30);
		}

		public Control NextControl { get; set; }

		public double Value
		{
			get { return ValueBox.Value; }
			set
			{
				ValueBox.Value = value;
				// The box rewrites its text only when the value changes; this shows the value also
				// over a Text set before it (the designer writes the control's name there).
				ValueBox.Text = ValueBox.Value.ToString();
			}
		}

		public double Minimum
		{
			get { return ValueBox.Minimum; }
			set { ValueBox.Minimum = value; }
		}

		public double Maximum
		{
			get { return ValueBox.Maximum; }
			set { ValueBox.Maximum = value; }
		}

		public bool RollOver
		{
			get { return ValueBox.RollOver; }
			set { ValueBox.RollOver = value; }
		}

		public int MaxLength
		{
			get { return ValueBox.MaxLength; }
			set { ValueBox.MaxLength = value; }
		}

		public bool ReadOnly
		{
			get { return ValueBox.ReadOnly; }
			set
			{
				ValueBox.ReadOnly = value;
				buttonUp.Enabled = !value;
				buttonDown.Enabled = !value;
			}
		}

		/// <summary>
		/// Draws the buttons as arrows; otherwise they carry "+" and "-".
		/// </summary>
		public bool UseBitmap
		{
			get { return _useBitmap; }
			set
			{
				_useBitmap = value;
				buttonUp.Type = value ? KeyType.UpKey : KeyType.Normal;
				buttonDown.Type = value ? KeyType.DownKey : KeyType.Normal;
				buttonUp.Text = value ? "" : "+";
				buttonDown.Text = value ? "" : "-";
				buttonUp.Invalidate();
				buttonDown.Invalidate();
			}
		}

		public override string Text
		{
			get { return ValueBox.Text; }
			set { ValueBox.Text = value; }
		}

		private void Step(Keys key)
		{
			if (!ReadOnly)
			{
				ValueBox.Step(key);
			}
		}

		private void ValueBox_TextChanged(object sender, EventArgs e)
		{
			OnTextChanged(e);
			if (ValueBox.Value != lastValue)
			{
				lastValue = ValueBox.Value;
				ValueChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			ValueBox.Focus();
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			int w = Math.Max(Height / 2, 12);
			ValueBox.Width = Width - w;
			buttonUp.SetBounds(Width - w, 0, w, Height / 2);
			buttonDown.SetBounds(Width - w, Height / 2, w, Height - Height / 2);
		}
	}
}
