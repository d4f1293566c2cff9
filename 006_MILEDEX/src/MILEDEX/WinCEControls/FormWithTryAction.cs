using System.Drawing;
using System.Windows.Forms;

namespace MILEDEX.WinCEControls
{
	/// <summary>
	/// Dialog base that stays at its InitialLocation and gives key characters typed on it to its
	/// ColoredButtons (ColoredButton.TryAction): the first letter of a caption focuses that
	/// button, Enter clicks the OK key and Escape the Cancel or Close key.
	/// </summary>
	public class FormWithTryAction : Form
	{
		public Point InitialLocation { get; set; }

		/// <summary>
		/// Moves the form back to InitialLocation when it has been moved.
		/// </summary>
		public void SetLocation()
		{
			if (Location != InitialLocation)
			{
				Location = InitialLocation;
			}
		}

		public void SetLocation(int x, int y)
		{
			InitialLocation = new Point(x, y);
			SetLocation();
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			if (!e.Handled)
			{
				e.Handled = TryAction(this, e.KeyChar);
			}
		}

		private static bool TryAction(Control parent, char c)
		{
			foreach (Control child in parent.Controls)
			{
				if ((child is ColoredButton button && button.TryAction(c)) || TryAction(child, c))
				{
					return true;
				}
			}
			return false;
		}
	}
}
