using System.Drawing;

namespace MILEDEX.Common
{
	/// <summary>
	/// Places and names shared by every part: the removable-media root, the screen positions the
	/// forms pin themselves to (800x600 screen, status bar at the bottom), the device name used as
	/// dialog caption and the QC data log file.
	/// </summary>
	public static class CommonConstants
	{
		/// <summary>
		/// Root of the USB memory, ending in a separator; the user GUI sets it to the first drive
		/// found from D: to G:.
		/// </summary>
		public static string USB_STORE = @"D:\";

		public static readonly Point SplashLocation = new Point(0, 0);
		public static readonly Point BackGroundLocation = new Point(0, 0);
		public static readonly Point DialogLocation = new Point(0, 20);

		public static readonly string TypeOfTheDevice = "AlleLia";

		public static readonly string QCDataPath = @"C:\PELNOVIK\MCU\QCData.txt";
	}
}
