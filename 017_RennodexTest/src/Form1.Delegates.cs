/*
 * Delegate types whose signatures match Form1's UI update handlers; code on worker threads wraps a
 * handler in one of these and passes it to the form's Invoke, as XZ does with
 * UpdateRedAlertDelegate.
 */
using System.Windows.Forms;

using MILEDEX.Commands;

namespace RennodexTest
{
	public partial class Form1 : System.Windows.Forms.Form
	{
		#region Delegates
		public delegate void SetFilterDelegate(WavelengthNames theFilter);
		public delegate void ToggleLogDelegate(bool on);
		public delegate void UpdateBottlePositionDelegate(int vial, bool empty);
		public delegate void UpdateMixDelegate(bool analysisButton);
		public delegate void UpdateRedAlertDelegate(int panel, bool red);
		public delegate void UpdateRedAlertSyringeDelegate(int panel, bool red);
		public delegate void UpdateStatusControlVialsDelegate(uint pattern);
		public delegate void UpdateSyringePositionDelegate(double value);
		public delegate void UpdateVialPositionDelegate(int vial, bool empty);
		#endregion Delegates
	}
}
