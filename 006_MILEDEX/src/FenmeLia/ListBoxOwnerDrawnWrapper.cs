/*
 * Declares an empty class that holds no state and does nothing.
 */
using System.Windows.Forms;

namespace FenmeLia
{
	public class ListBoxOwnerDrawnWrapper
	{
		public ListBoxOwnerDrawnWrapper()
		{
		}
	}
}
