/*
 * Holds the on/off state of the detector module LED amplification test and passes each change of
 * that state, together with the visibility flag, to the view controller.
 */
using System.Windows.Forms;

using MILEDEX.Common;
using MILEDEX.ViewLibrary.Interfaces;
using MILEDEX.WinCEControls;

namespace MILEDEX.ServiceGUI_Rennodex
{
	/// <summary>
	/// Controls the detector module LED amplification test.
	/// </summary>
	public class DetectorModuleTest
	{
		#region Private Members
        private IViewController theIViewController;
		private bool _active;
        #endregion

        /// <summary>
        /// Visible is read only when Active is set, so assign it before Active for the controller
        /// to receive it.
        /// </summary>
        public bool Visible;
		public DetectorModuleTest(IViewController aIViewController)
		{
			theIViewController = aIViewController;
		}

        public bool Active
        {
            get{return _active;}
            set
            {
                _active = value;
                theIViewController.LedAmplificationTest(this.Visible, _active);
            }
        }


	}
}
