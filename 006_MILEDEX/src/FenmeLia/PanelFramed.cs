/*
 * Declares an empty class with only a parameterless constructor and no members.
 */
namespace FenmeLia
{
	public class PanelFramed
	{
		public PanelFramed()
		{
		}
	}
}
