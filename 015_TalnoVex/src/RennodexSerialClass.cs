/*
 * Holds one shared SerialPort and chooses its port name for the instrument link. Init first takes
 * PortName from the [RS232] section of the board config file when that value is set. Otherwise it
 * scans the system's COM ports and asks WMI for each port's manufacturer, trying Arduino, then
 * FTDI, then Microsoft devices. The port is only configured here, not opened, and nothing changes
 * if it is already open.
 */
using System;
using System.Management;
using System.IO;
using System.IO.Ports;
using Utility;

namespace TalnoVex
{

    public static class RennodexSerialClass
    {
        static SerialPort _serialPort = new SerialPort();
        static System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();

        /// <summary>
        /// Returns the manufacturer of the Plug and Play device whose name contains the given COM port.
        /// </summary>
        /// <param name="aComPort"></param>
        /// <returns></returns>
        
        public static string GetPortManufacturer(string aComPort)
        {
            // Searches every Plug and Play entity through WMI. A match needs the port in
            // parentheses, so "COM3" matches a name like "USB Serial Device (COM3)" but not
            // "(COM31)". Returns empty when no entity matches or the manufacturer is missing, so
            // the caller's Contains check simply fails.
            ManagementClass mcManClass = new ManagementClass("Win32_PnPEntity");

            foreach (var item in mcManClass.GetInstances())
            {
                object instName = item.GetPropertyValue("Name");
                if (instName != null && instName.ToString().Contains("(" + aComPort + ")"))
                {
                    return item.GetPropertyValue("Manufacturer") as string ?? string.Empty;
                } // if (
            } // foreach (
            return string.Empty;
        } // GetPortManufacturer (
        
        /// <summary>
        /// Szthe Serial port for RennodexSerial COMmunication
        /// </summary>
        public static SerialPort SerialPort
        {
            get { return _serialPort; }
            set { _serialPort = value; }
        }



        /// <summary>
        ///		Initierar TeknikprogrammensPortsklass
        /// </summary>
        public static ReturnCode Init(int baudRate)
        {
            // Skipped when the port is already open, which leaves that port's settings untouched
            // and returns NO_ERROR.
            if (SerialPort.IsOpen == false)
            {

                // A port named in RENNODEXConfiguration.ini ([RS232] PortName) is taken as it is;
                // otherwise the port is looked up by vendor through WMI.
                string configuredPort = File.Exists(BoardConfig.configFilePath) ? new IniParser(BoardConfig.configFilePath).GetSetting("RS232", "PortName") : null;
                bool notFound = string.IsNullOrEmpty(configuredPort);
                if (!notFound)
                    _serialPort.PortName = configuredPort;
                Boolean foundArduino = false;
                // Within a pass the loop does not break, so the last matching port wins. A later
                // pass runs only if every earlier pass found nothing.
                if (notFound)
                foreach (string port in SerialPort.GetPortNames())
                {
                    if (GetPortManufacturer(port).Contains("Arduino"))
                    {
                        _serialPort.PortName = port;
                        notFound = false;
                        foundArduino = true;
                        Logger.TraceQWriteLine("Found Arduino device");
                    }

                }
                if(notFound)
                    foreach (string port in SerialPort.GetPortNames())
                    {
                        if (GetPortManufacturer(port).Contains("FTDI"))
                        {
                            _serialPort.PortName = port;
                            notFound = false;
                            Logger.TraceQWriteLine("Found FTDI device");
                        }
                    }

                if (notFound)
                foreach (string port in SerialPort.GetPortNames())
                {
                    var pname = GetPortManufacturer(port);
                    // Also accepts the Cyrillic spelling of the vendor name.
                    if (pname.Contains("Microsoft") ||  pname.Contains("Майкрософт"))
                        {
                            _serialPort.PortName = port;
                            notFound = false;
                            Logger.TraceQWriteLine("Found Microsoft device");
                        }
                    }


                // Reached with notFound still true only when no port was configured and no vendor
                // matched.
                if (notFound)
                    return ReturnCode.RS232_COMPORT_ERROR;

                if (foundArduino)
                    _serialPort.BaudRate = baudRate;
                else
                    _serialPort.BaudRate = baudRate;

                _serialPort.DtrEnable = true;
                // DTR is raised, and ReadLine and WriteLine use CR LF as the line terminator.
                _serialPort.NewLine = "\r\n";
                Logger.TraceQWriteLine("SerialPort is " + _serialPort.PortName.ToString());
            }
            return ReturnCode.NO_ERROR;
        }

    } // End of class RennodexSerialClass
}
