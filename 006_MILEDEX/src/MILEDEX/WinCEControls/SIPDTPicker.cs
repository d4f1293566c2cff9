/*
 * A DateTimePicker subclass that adds nothing beyond an empty constructor.
 */
namespace MILEDEX.WinCEControls
{
	using System.Windows.Forms;

	public class SIPDTPicker : DateTimePicker
	{
		public SIPDTPicker()
		{
		}
	}
}
