/*
 * Holds a fan speed and sends a new value to the controller only when it differs from the current
 * one.
 */
using MILEDEX.CoreLibrary;
using MILEDEX.Commands;

namespace MILEDEX.DeviceProxies
{
    internal class Fan : DeviceProxy
    {
        internal const uint FAN_MAX_SPEED = 100;

        public Fan()
        {
        }

        private uint _currentSpeed;
        internal uint CurrentSpeed
        {
            get
            {
                return _currentSpeed;
            }
            set
            {
                // Starting from 0, the fan first gets a 100 command and a 250 ms wait before the
                // requested speed is sent; both results are ignored, and _currentSpeed changes
                // only after the second command has run.
                if (_currentSpeed != value)
                {
                    HardwareCommandResult result = HardwareCommandResult.All_OK;
                    SetFanCommand c = new SetFanCommand();
                    if (_currentSpeed == 0)
                    {
                        c.Speed = FAN_MAX_SPEED;
                        MILEDEX.CoreLibrary.MachineController.GetUniqueInstance().RunCommand(c, 1, ref result);
                        System.Threading.Thread.Sleep(WAIT_FOR_FAN_TO_START_TIME_MS);
                        // Don't care about the results
                    }
                    c.Speed = value;
                    MILEDEX.CoreLibrary.MachineController.GetUniqueInstance().RunCommand(c, 1, ref result);
                    _currentSpeed = value;
                }
            }
        }

        const int WAIT_FOR_FAN_TO_START_TIME_MS = 250;
    }
}
