/*
 * A tab control that plays the shared click sound before normal click handling.
 */
using System;
using System.Windows.Forms;

namespace MILEDEX.WinCEControls
{
	public class TabControlSound : TabControl
	{
		public TabControlSound()
		{
		}
	
		protected override void OnClick(EventArgs e)
		{
			Sound.PlayClick();

			base.OnClick (e);
		}
	}
}
