using System;
using System.IO.Ports;
using TalnoVex;
using Utility;

namespace TalnoVex
{
    /// <summary>
    /// Holds the state of the waste pump, magnetic valve and wavelength in static fields only. No
    /// call in this class writes to hardware, and the binary inputs come from ThreadRS232.
    /// </summary>
    public class GPIO : IDisposable
    {   
        /// <summary>
        /// Obj is created eagerly here, so the null branch in Create only runs if Obj is set back
        /// to null.
        /// </summary>
        static public GPIO Obj = new GPIO();
        public static bool WastePumping;    //PIC 2343_3C controls this.
        public static bool MagneticValve;    //PIC 2343_3C controls this.

        public static byte Wavelength;     // 0 for yellow, 1 for green, 2 for cyan and 3 for white in X3500. cannoit control directly.
        public static byte FanPercentage;
        public GPIO()
        {
        }

        public ReturnCode Init()
        {
            return ReturnCode.NO_ERROR;
        }
        
        public ReturnCode Update()
        {
            return ReturnCode.NO_ERROR;
        }

        /// <summary>
        /// Turns the waste pump on or off
        /// </summary>
        /// <param name="active">Waste pump is turned on if true or off if false</param>
        /// <returns>Error code 0 if successful or &lt;0 if failure</returns>
        internal ReturnCode ActivateWastePump(bool active)
        {
            int ret = (int)ReturnCode.NO_ERROR;
            // Only the static flag is stored, and the method always returns NO_ERROR.
            WastePumping = active;
            if ((BoardConfig.LogLevel & Constants.TALNOVEX_LOG_COMMENT) == Constants.TALNOVEX_LOG_COMMENT)
            {
                Logger.LogTimeAndString("Comment: Wastepump set to " + active.ToString());
            }
            return ((ReturnCode)ret);         
        }

        /// <summary>
        /// Sets the solenoid Value on Top of NEB
        /// </summary>
        /// <param name="active">Magnetic valve is turned on if true or off if false</param>
        /// <returns>Error code 0 if successful or &lt;0 if failure</returns>
        public ReturnCode SetMagneticValve(bool active)
        {
            int ret = (int)ReturnCode.NO_ERROR;
            MagneticValve = active;
            if ((BoardConfig.LogLevel & Constants.TALNOVEX_LOG_COMMENT) == Constants.TALNOVEX_LOG_COMMENT)
            {
                Logger.LogTimeAndString("Comment: The MagneticValve set to " + active.ToString());
            }
            return ((ReturnCode)ret);
        }

        public ReturnCode GetMagneticValve(ref bool active)
        {
            return (ReturnCode.NOT_IMPLEMENTED);
        }

        /// <summary>
        /// Set the wavelength used in the x3500
        /// </summary>
        /// <param name="led">0: yellow, 1: green, 2: cyan, 3: white</param>
        /// <returns>Error code 0 if successful or &lt;0 if failure</returns>
        public ReturnCode SetWaveLength(uint led)
        {
            int ret = (int)ReturnCode.NO_ERROR;
            // Only the low two bits are kept, so the value wraps round. For example 5 is stored as
            // 1 and 4 is stored as 0.
            Wavelength = (byte)((byte)led & 0x03);
            return ((ReturnCode)ret);
        }
        public ReturnCode GetBinaryIn(ref uint bitpattern)
        {
            bitpattern = ThreadRS232.BitPattern;
            return ReturnCode.NO_ERROR;
        }

        public static GPIO Create()
        {
            if (Obj == null)
            {
                Obj = new GPIO();
            }
            return Obj;
        }

        /// <summary>
        /// Disposing any GPIO instance closes the shared ThreadRS232 link.
        /// </summary>
        public void Dispose()
        {   
            ThreadRS232.Close();
        }

        public static void Close()
        {
            if (Obj != null)
            {
                ((IDisposable)Obj).Dispose();
            }
        }
    }
}
