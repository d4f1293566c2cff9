/*
 * A check box that plays a click whenever its check state changes, unless Silent stays at its
 * default of true. PenColor reads and writes the same value as ForeColor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MILEDEX.WinCEControls
{
	public class CheckBoxSound : CheckBox
	{
		private bool _silent = true;
		public CheckBoxSound() : base(){}
	
		protected override void OnCheckStateChanged(EventArgs e)
		{
			if (!_silent)
			{
				Sound.PlayClick();
			}
			base.OnCheckStateChanged (e);
		}

		public bool Silent
		{
			get	{ return _silent;}
			set	{_silent = value;}
		}

        /// <summary>
        /// Exposes the ForeColor property when associated with a CheckBox class.
        /// </summary>
        public System.Drawing.Color PenColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;
            }
        }
    }
}
