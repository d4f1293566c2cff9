/*
 * Reads and sets display brightness through WMI in root\wmi: Get returns the first monitor
 * instance's brightness, while Set applies one level to every monitor instance.
 */
using System.Management;

namespace MILEDEX.OSAccess
{
    public static class WindowsSettingsBrightnessController
    {
        /// <summary>
        /// Only the first instance is read; its value is cast to byte before being widened to int.
        /// </summary>
        public static int Get()
        {
            try
            {
                using (var classInstance = new ManagementClass("WmiMonitorBrightness")
                {
                    Scope = new ManagementScope(@"\\.\root\wmi")
                })
                using (var objectCollection = classInstance.GetInstances())
                    foreach (ManagementObject mo in objectCollection)
                        return (byte)mo.GetPropertyValue("CurrentBrightness");
            }
            catch
            {
            }
            // Reached when there are no instances or any WMI call throws.
            return -1;
        }

        /// <summary>
        /// Exceptions are not caught here, unlike Get.
        /// </summary>
        public static void Set(int brightness)
        {
            using (var classInstance = new ManagementClass("WmiMonitorBrightnessMethods")
            {
                Scope = new ManagementScope(@"\\.\root\wmi")
            })
            using (var objectCollection = classInstance.GetInstances())
            {
                // WmiSetBrightness takes a timeout first and the brightness second.
                var args = new object[] { 1, brightness };
                foreach (ManagementObject mo in objectCollection)
                    mo.InvokeMethod("WmiSetBrightness", args);
            }
        }
    }
}
