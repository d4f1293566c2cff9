/*
 * Lays out a small fixed dialog with two labelled numeric inputs, OK and Cancel. The buttons'
 * DialogResult values, set as AcceptButton and CancelButton, close it with that result.
 */
using System.Drawing;
using System.Windows.Forms;
using MILEDEX.WinCEControls;

namespace RennodexTest
{
	/// <summary>
	/// Asks for a motor's speed and ramp; Form1 sets the ranges, values and caption before showing it
	/// and reads the values back after OK.
	/// </summary>
	public class FormSpeedRamp : Form
	{
		/// <summary>
		/// Public so the caller can set Minimum, Maximum and Value before showing the dialog and
		/// read Value after OK.
		/// </summary>
		public SIPNumericUpDown sipNumericUpDownSpeed, sipNumericUpDownRamp;
		public TransparentLabel transparentLabelRamp;
		private TransparentLabel transparentLabelSpeed;
		private Button buttonOK, buttonCancel;

		public FormSpeedRamp()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.transparentLabelSpeed = new TransparentLabel();
			this.sipNumericUpDownSpeed = new SIPNumericUpDown();
			this.transparentLabelRamp = new TransparentLabel();
			this.sipNumericUpDownRamp = new SIPNumericUpDown();
			this.buttonOK = new Button();
			this.buttonCancel = new Button();
			this.transparentLabelSpeed.Location = new Point(8, 12);
			this.transparentLabelSpeed.Size = new Size(60, 20);
			this.transparentLabelSpeed.Text = "Speed";
			this.sipNumericUpDownSpeed.Location = new Point(72, 10);
			this.sipNumericUpDownSpeed.Size = new Size(100, 20);
			this.transparentLabelRamp.Location = new Point(8, 42);
			this.transparentLabelRamp.Size = new Size(60, 20);
			this.transparentLabelRamp.Text = "Ramp";
			this.sipNumericUpDownRamp.Location = new Point(72, 40);
			this.sipNumericUpDownRamp.Size = new Size(100, 20);
			this.buttonOK.DialogResult = DialogResult.OK;
			this.buttonOK.Location = new Point(8, 76);
			this.buttonOK.Size = new Size(80, 26);
			this.buttonOK.Text = "OK";
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new Point(96, 76);
			this.buttonCancel.Size = new Size(80, 26);
			this.buttonCancel.Text = "Cancel";
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new Size(184, 110);
			this.Controls.AddRange(new Control[] { transparentLabelSpeed, sipNumericUpDownSpeed, transparentLabelRamp, sipNumericUpDownRamp, buttonOK, buttonCancel });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterParent;
		}
	}
}
