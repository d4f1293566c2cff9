using System.Drawing;

namespace MILEDEX.WinCEControls
{
	/// <summary>
	/// The colour that marks each of the four patient positions. None (no patient) is the light
	/// blue the vial and reagent indicators start with.
	/// </summary>
	public static class PatientColors
	{
		public static readonly Color None = Color.FromArgb(152, 192, 224);

		private static readonly Color[] colors =
		{
			Color.Yellow, Color.LightGreen, Color.Orange, Color.Pink
		};

		/// <summary>
		/// Position is 1-based; 0 or a position past the fourth gives None.
		/// </summary>
		public static Color GetPatientColor(int position)
		{
			if (position < 1 || position > colors.Length)
			{
				return None;
			}
			return colors[position - 1];
		}
	}
}
