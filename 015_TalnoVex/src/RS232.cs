using System;
using System.Linq;
using System.Text;
using System.IO.Ports;
using System.ComponentModel;
using System.Collections.Generic;

namespace TalnoVex
{
    [System.ComponentModel.DesignerCategory("Code")]
    public class RS232 : SerialPort
    {
        /// <summary>
        /// Create returns the shared instance, but the public constructor still allows more. Create
        /// is not guarded against concurrent first calls.
        /// </summary>
        public static RS232 Obj = null; // singleton
        protected string _dataRead;

        public static RS232 Create() // singleton
        {
            if (Obj == null)
            {
                Obj = new RS232();
            }
            return Obj;
        }

        public string DataRead { get { return _dataRead; } }
        public List<string> AvailablePorts { get { return (_availablePorts); } }
        private List<string> _availablePorts = new List<string>();
        private String comPort;
        private int confBaudRate;
        ASCIIEncoding encoding = new ASCIIEncoding();

        public RS232()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Sets the timeouts and selects the first available port
        /// </summary>
        public void InitializeComponent()
        {
            this.WriteTimeout = this.ReadTimeout = 2000;

            if (GetAvailablePorts().Count > 0) { this.PortName = _availablePorts[0]; }
        }

        /// <summary>
        /// Appends to the list on every call, so calling it again duplicates entries. It leaves
        /// PortName set to the last port listed; the caller then overrides it with the first.
        /// </summary>
        private List<string> GetAvailablePorts()
        {
            foreach (string s in SerialPort.GetPortNames())
            {
                PortName = s;
                _availablePorts.Add(PortName); 
            }
            return _availablePorts;
        }

        /// <summary>
        /// Tells the COM port the PC use to
        /// connect to the instrument
        /// </summary>
        public String ComPort
        {
            get
            {
                return comPort;
            }
            set
            {
                if (value == null)
                {
                    throw new ConnectionNull();
                }
                // Closing first means changing the port drops any open connection. The new port
                // takes effect only on the next open().
                if (nameIsComm(value) == true)
                {
                    close();
                    comPort = value;
                }
                else
                {
                    throw new ConnectionError();
                }
            }
        }

        public void setSerial(String baudRate)
        {
            if (baudRate == null)
            {
                throw new ConnectionParameter();
            }
            // Only these exact strings are accepted, so "9600 " or "09600" is rejected. The rate
            // is applied at the next open, not to an open port.
            String[] baudRates = { "300", "600", "1200", "1800", "2400", "3600", "4800", "7200", "9600", "14400", "19200", "28800", "38400", "57600", "115200" };

            int index = findString(baudRates, baudRate);

            int tempBaudRate;
            if (index != -1)
            {
                tempBaudRate = Convert.ToInt32(baudRate);
            }
            else
            {
                throw new ConnectionParameter();
            }
            confBaudRate = tempBaudRate;
        }

        #region RS232 COM Port Handling

        /// <summary>
        /// Returns an array of strings containing the port names of the
        /// serial ports that are currently available on the system
        /// </summary>
        public String[] PortList
        {
            get { return GetPortNames(); }
        }

        /// <summary>
        /// Returns the number of RS-232 serial ports that are currently
        /// available on the system
        /// </summary>
        public int PortCount
        {
            get { return GetPortNames().Length; }
        }

        /// <summary>
        /// Opens the internal COM port with the given baud rate,
        /// stop bits, parity, number of data bits and handshaking
        /// </summary>
        public void open()
        {
            open(comPort);
        }

        /// <summary>
        /// Opens the given COM port with the given baud rate,
        /// stop bits, parity, number of data bits and handshaking
        /// </summary>
        /// <param name="comPort"></param>
        private void open(String comPort)
        {
            if (isOpen())
            {
                throw new ConnectionOpen();
            }

            if (comPort == null)
            {
                throw new ConnectionNull();
            }

            // Determines whether the stings given are on the computer
            Boolean containsPort = false;
            if (nameIsComm(comPort))
            {
                foreach (String portName in GetPortNames())
                {
                    if (portName.Equals(comPort))
                    {
                        containsPort = true;
                        break;
                    }
                }
            }
            else
            {
                throw new ConnectionError();
            }

            if (containsPort == false)
            {
                throw new ConnectionError();
            }

            PortName = comPort;

            // Sets the configuration of this port
            try
            {
                BaudRate = confBaudRate;
                DataBits = 8;
                Parity = Parity.None;
                StopBits = StopBits.One;
            }
            catch (Exception)
            {
                throw new ConnectionParameter();
            }

            // Opens it and puts it in this class
            try
            {
                // Only UnauthorizedAccessException is translated. Other SerialPort exceptions,
                // such as IOException, reach the caller.
                Open();
            }
            catch (UnauthorizedAccessException)
            {
                throw new ConnectionError();
            }
            if (isOpen()) { Utility.Logger.TraceQWriteLine("Com port " + comPort + " is Open with baudrate " + confBaudRate.ToString()); }
        }

        /// <summary>
        /// Closes the serial port if an instance of one was open
        /// </summary>
        public void close()
        {
           if (IsOpen)
            {
                Close();
            }
        }

        private int findString(String[] set, String search)
        {
            if (set != null)
            {
                for (int i = 0; i < set.Length; i++)
                {
                    if (set[i].Equals(search))
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Throws on names shorter than 3 characters. A suffix that does not parse gives 0, so
        /// "COM" or "COMX" passes as valid.
        /// </summary>
        private Boolean nameIsComm(String name)
        {
            int i;
            int.TryParse(name.Substring(3), out i);

            if (name.Substring(0, 3).Equals("COM") && (i > -1) && (i < 256))
            {
                return true;
            }
            return false;
        }

        /// <summary> 
        /// Whether the serial port is open or not
        /// </summary>
        /// <returns>True if the port is open, false if not</returns>
        public Boolean isOpen()
        {
            return IsOpen;
        }

        /// <summary>
        /// Whether there is data to read from the buffer or not
        /// </summary>
        /// <returns>True if data exists, false if not</returns>
        public Boolean hasData()
        {
            if (BytesToRead > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Takes the next character from the buffer
        /// </summary>
        /// <returns>The character taken</returns>
        public char getChar()
        {
            return (char)ReadByte();
        }

        /// <summary>
        /// Takes up to b.Length bytes from the buffer and places it in the array b
        /// </summary>
        /// <param name="b">The byte array to place the buffer data in</param>
        /// <returns>The number of bytes written to b</returns>
        public int getBytes(ref byte[] b)
        {
            int num_bytes = b.Length;
            char c;
            int i = 0;
            for (i = 0; i < num_bytes; ++i)
            {
                if (tryGetChar(out c) == false)
                {
                    break;
                }
                else
                {
                    b[i] = (byte)c;
                }
            }
            return i;
        }

        /// <summary>
        /// Reads data from the buffer until find character x
        /// </summary>
        /// <param name="x">Character to find</param>
        /// <returns>The string until x</returns>
        public String getStringUntil(char x)
        {
            char c;
            String s = "";
            // Each character waits up to 10 ms, so reading stops at the first 10 ms gap even
            // before x arrives. NUL characters are dropped, and the terminator x is included in
            // the result.
            while (tryGetChar(out c))
            {
                if (c != '\0') { s += c; }
                if (c == x)
                {
                    break;
                }
            }
            return s;
        }

        /// <summary>
        /// Tries to read a character from the buffer
        /// </summary>
        /// <param name="c">Character read from the buffer stored in this variable</param>
        /// <returns>True if the character was read, false if not</returns>
        public bool tryGetChar(out char c)
        {
            c = '\0';

            // Spins rather than blocking, so it uses CPU for up to 10 ms per call. TickCount
            // resolution is about 10 to 16 ms, so the real wait may be shorter or longer.
            long timeout = 10;

            long use = Environment.TickCount + timeout;

            while (Environment.TickCount < use)
            {
                if (hasData())
                {
                    int i = ReadByte();
                    c = (char)i;

                    return true;

                }
            }
            return false;
        }

        /// <summary>
        /// Sends some string data out 
        /// </summary>
        /// <param name="data">String to be sent out</param>
        /// 
        public void sendString(string data)
        {
            // ASCII encoding replaces characters above 0x7F with '?'. Write errors are only
            // logged, so the caller cannot tell the send failed.
            Byte[] encodedBytes = encoding.GetBytes(data);
            try
            {
                base.Write(encodedBytes, 0, encodedBytes.Length);
            }
            catch (Exception e)
            {
                Utility.Logger.TraceQWriteLine(e.Message);
            }
        }

        public void sendChar(char c)
        {
            char[] dataOut = new char[1];
            dataOut[0] = c;
            Write(dataOut, 0, 1);
        }

        public void sendBytes(Byte[] data)
        {
            Write(data, 0, data.Length);
        }

        public void clearBuffer()
        {
            if (IsOpen)
            {
                DiscardInBuffer();
                DiscardOutBuffer();
            }
        }

        #endregion

        #region Custom Exceptions
        public class NoSerialPortAvailableError : System.Exception
        {
            public NoSerialPortAvailableError() : base() { }
            public override string Message
            {
                get
                {
                    return "No serial port available.";
                }
            }
        }

        public class ConnectionError : Exception
        {
            public ConnectionError() : base() { }
            public override string Message
            {
                get
                {
                    return "Disconnected or cannot connect to the device.";
                }
            }
        }
        public class ConnectionOpen : Exception
        {
            public ConnectionOpen() : base() { }
            public override string Message
            {
                get
                {
                    return "Serial Port is open already";
                }
            }
        }
        public class ConnectionNull : Exception
        {
            public ConnectionNull() : base() { }
            public override string Message
            {
                get
                {
                    return "Serial Port not defined. Cannot open";
                }
            }
        }
        public class ConnectionParameter : Exception
        {
            public ConnectionParameter() : base() { }
            public override string Message
            {
                get
                {
                    return "Serial port parameter invalid";
                }
            }
        }
        #endregion
    }
}
