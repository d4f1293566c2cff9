/*
 * Reads and sets display brightness through WMI in the root\wmi namespace. Get returns the first
 * monitor's CurrentBrightness, or 0 when no instance exists; Set calls WmiSetBrightness on every
 * instance.
 */
using System.Management;


namespace RennodexTest
{
	public static class WindowsSettingsBrightnessController
	{
		public static int Get()
		{
			var brightnessClass = new ManagementClass("WmiMonitorBrightness");
			brightnessClass.Scope = new ManagementScope(@"\\.\root\wmi");
			using (var mclass = brightnessClass)
			using (var objectCollection = mclass.GetInstances())
			{
				foreach (ManagementObject mObject2 in objectCollection)
				{
					byte val = (byte)mObject2.GetPropertyValue("CurrentBrightness");
					return val;
				}
				return 0;
			}
		}

		public static void Set(int brightness)
		{
			var methodsClass = new ManagementClass("WmiMonitorBrightnessMethods");
			methodsClass.Scope = new ManagementScope(@"\\.\root\wmi");
			using (var mclass = methodsClass)
			using (var objectCollection = mclass.GetInstances())
			{
				// WmiSetBrightness takes a timeout first and the brightness level second; the same
				// array is reused for each monitor.
				var args = new object[] { 1, brightness };
				foreach (var o in objectCollection)
				{
					var obj = (ManagementObject)o;
					obj.InvokeMethod("WmiSetBrightness", (object[])args);
				}
			}
		}
	}
}
