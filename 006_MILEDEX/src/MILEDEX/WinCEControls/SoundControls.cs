using System;
using System.Drawing;
using System.Windows.Forms;

namespace MILEDEX.WinCEControls
{
	/// <summary>
	/// Radio button that can play a click when it is checked or cleared, like CheckBoxSound.
	/// </summary>
	public class RadioButtonSound : RadioButton
	{
		public bool Silent { get; set; } = true;

		protected override void OnCheckedChanged(EventArgs e)
		{
			if (!Silent)
			{
				Sound.PlayClick();
			}
			base.OnCheckedChanged(e);
		}

		public Color PenColor
		{
			get { return base.ForeColor; }
			set { base.ForeColor = value; }
		}
	}

	/// <summary>
	/// List box that can play a click when tapped, like TabControlSound.
	/// </summary>
	public class ListBoxSound : ListBox
	{
		public bool Silent { get; set; } = true;

		protected override void OnClick(EventArgs e)
		{
			if (!Silent)
			{
				Sound.PlayClick();
			}
			base.OnClick(e);
		}
	}

	/// <summary>
	/// Combo box that can play a click when tapped.
	/// </summary>
	public class ComboBoxSound : ComboBox
	{
		public bool Silent { get; set; } = true;

		protected override void OnClick(EventArgs e)
		{
			if (!Silent)
			{
				Sound.PlayClick();
			}
			base.OnClick(e);
		}
	}

	/// <summary>
	/// Base of the combo boxes that draw their own items (FenmeLia.ComboBoxMH). A
	/// TextBoxOwnerDrawn inside one hands a tap to it instead of taking the focus.
	/// </summary>
	public class ComboboxOwnerDrawn : ComboBox
	{
	}
}
