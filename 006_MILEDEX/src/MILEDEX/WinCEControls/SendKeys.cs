using System.Reflection;
using System.Windows.Forms;

namespace MILEDEX.WinCEControls
{
	/// <summary>
	/// Hands key characters to one form, as if typed while the form had focus: each character
	/// raises the form's KeyPress, so a FormWithTryAction passes it on to its buttons.
	/// </summary>
	public static class SendKeys
	{
		public static Form theForm;

		private static readonly MethodInfo onKeyPress =
			typeof(Control).GetMethod("OnKeyPress", BindingFlags.Instance | BindingFlags.NonPublic);

		public static void Send(string keys)
		{
			if (theForm == null)
			{
				return;
			}
			foreach (char c in keys)
			{
				onKeyPress.Invoke(theForm, new object[] { new KeyPressEventArgs(c) });
			}
		}
	}
}
