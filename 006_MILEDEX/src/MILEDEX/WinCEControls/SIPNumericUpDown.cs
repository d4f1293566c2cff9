/*
 * Wraps NumericUpDown, passing Font straight to the base, holding a caller-set NextControl, and
 * capturing the text at focus gain into editString.
 */
namespace MILEDEX.WinCEControls
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	public class SIPNumericUpDown : System.Windows.Forms.NumericUpDown
	{

		private string editString;
		public new Font Font
		{
			get {return base.Font;}
			set {base.Font=value;}
		}

		private Control _nextControl;

		public Control NextControl
		{
			get {return _nextControl;}
			set {_nextControl=value;}
		}

		protected override void OnGotFocus(EventArgs e)
		{
			editString = this.Text;
			base.OnGotFocus (e);
		}
	}
}
