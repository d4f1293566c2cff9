using System.Windows.Forms;
using MILEDEXSeriesLib;

namespace FenmeLia
{
	/// <summary>
	/// Placeholder type with no members.
	/// </summary>
	public class ListBoxOwnerDrawnWrapper
	{
		public ListBoxOwnerDrawnWrapper()
		{
		}
	}
}
