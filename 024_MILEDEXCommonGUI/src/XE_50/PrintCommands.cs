using System;
using System.IO;
using System.IO.Ports;
using System.Text;
using MILEDEX.OSAccess;

namespace MILEDEX.Printer.XE_50
{
    public enum MessageType { Info, Error }

    public enum ConditionType { CommandError, DoorState, HeadState, CommunicationError, OffLineTest, PrinterFault, Timeout, StatusMessage, PeriodicStatus }

    public class CommEventArgs : EventArgs
    {
        public MessageType Message;
        public ConditionType Condition;
        public string ConditionValue;

        public CommEventArgs(MessageType message, ConditionType condition, string conditionValue)
        {
            Message = message;
            Condition = condition;
            ConditionValue = conditionValue;
        }
    }

    /// <summary>
    /// Commands to the XE-50 thermal printer on a serial line (ESC/POS command set, 32 columns in the
    /// normal font). The line is "COM" + port number unless C:\PELNOVIK\XE50.ini names another one
    /// ([Ports] COM2=/dev/ttyUSB0, or a pty or a plain file). Faults and status replies are reported
    /// through StatusEvent.
    /// </summary>
    public class PrintCommands
    {
        public enum FontSize { Normal, Large, Small }

        public delegate void StatusEventHandler(object sender, CommEventArgs e);
        public event StatusEventHandler StatusEvent;

        private const string SETTINGS_FILE = "C:\\PELNOVIK\\XE50.ini";
        private readonly string portName;
        private SerialPort serialPort;
        private Stream stream;
        private int lineWidth = 32;

        public PrintCommands(int port)
        {
            portName = "COM" + port;
            try
            {
                if (File.Exists(SETTINGS_FILE))
                    portName = new IniFile(SETTINGS_FILE).GetValue("Ports", portName) ?? portName;
            }
            catch { }
        }

        /// <summary>Opens the line on first use: as a serial port, else (a path) as a file.</summary>
        private bool Open()
        {
            if (stream != null) return true;
            try
            {
                serialPort = new SerialPort(portName, 19200, Parity.None, 8, StopBits.One);
                serialPort.ReadTimeout = 1000;
                serialPort.DtrEnable = true;
                serialPort.Open();
                stream = serialPort.BaseStream;
            }
            catch (Exception e)
            {
                serialPort = null;
                try
                {
                    if (portName.IndexOfAny(new char[] { '/', '\\' }) >= 0)
                        stream = new FileStream(portName, FileMode.Append, FileAccess.Write, FileShare.Read);
                }
                catch { }
                if (stream == null)
                    Report(MessageType.Error, ConditionType.CommunicationError, e.Message);
            }
            return stream != null;
        }

        private void Report(MessageType message, ConditionType condition, string value)
        {
            StatusEvent?.Invoke(this, new CommEventArgs(message, condition, value));
        }

        private void Write(byte[] data)
        {
            if (!Open()) return;
            try
            {
                stream.Write(data, 0, data.Length);
                stream.Flush();
            }
            catch (Exception e)
            {
                Close();
                Report(MessageType.Error, ConditionType.CommunicationError, e.Message);
            }
        }

        public void Close()
        {
            try { stream?.Close(); } catch { }
            stream = null;
            serialPort = null;
        }

        public void SendString(string s)
        {
            Write(Encoding.GetEncoding(850).GetBytes(s));
        }

        public void Print(string s)
        {
            SendString(s);
        }

        public void SendLine(string s)
        {
            SendString(s + "\n");
        }

        public void PrintLine(string s)
        {
            PrintLine(s, true);
        }

        /// <summary>With wordWrap, a line longer than the paper is broken at the last blank
        /// (or cut at the width where it has none); without, the printer wraps it.</summary>
        public void PrintLine(string s, bool wordWrap)
        {
            while (wordWrap && s.Length > lineWidth)
            {
                int cut = s.LastIndexOf(' ', lineWidth);
                if (cut <= 0) cut = lineWidth;
                SendLine(s.Substring(0, cut));
                s = s.Substring(cut).TrimStart(' ');
            }
            SendLine(s);
        }

        /// <summary>ESC ! n: font B for Small, double width and height for Large.</summary>
        public void SelectFont(FontSize fontSize)
        {
            byte mode = fontSize == FontSize.Small ? (byte)0x01 : fontSize == FontSize.Large ? (byte)0x30 : (byte)0x00;
            lineWidth = fontSize == FontSize.Small ? 42 : fontSize == FontSize.Large ? 16 : 32;
            Write(new byte[] { 0x1B, 0x21, mode });
        }

        /// <summary>
        /// Asks the printer for its state (DLE EOT n) and reports each answer. exceptionQuery asks
        /// only for the error state; otherwise on-line, door, error and paper states are asked.
        /// </summary>
        public void Query(bool exceptionQuery)
        {
            foreach (byte n in exceptionQuery ? new byte[] { 3 } : new byte[] { 1, 2, 3, 4 })
            {
                Write(new byte[] { 0x10, 0x04, n });
                int reply = -1;
                try
                {
                    if (serialPort != null) reply = serialPort.ReadByte();
                }
                catch (TimeoutException) { }
                catch (Exception e)
                {
                    Report(MessageType.Error, ConditionType.CommunicationError, e.Message);
                    return;
                }
                if (stream == null) return;
                if (reply < 0)
                {
                    Report(MessageType.Error, ConditionType.Timeout, "No answer");
                    return;
                }
                switch (n)
                {
                    case 1:
                        bool offLine = (reply & 0x08) != 0;
                        Report(offLine ? MessageType.Error : MessageType.Info, ConditionType.StatusMessage, offLine ? "Off-line" : "On-line");
                        break;
                    case 2:
                        bool open = (reply & 0x04) != 0;
                        Report(open ? MessageType.Error : MessageType.Info, ConditionType.DoorState, open ? "Door open" : "Door closed");
                        break;
                    case 3:
                        if ((reply & 0x40) != 0)
                            Report(MessageType.Error, ConditionType.PrinterFault, "Printhead fault");
                        else if ((reply & 0x20) != 0)
                            Report(MessageType.Error, ConditionType.PrinterFault, "Logic board fault");
                        else if ((reply & 0x08) != 0)
                            Report(MessageType.Error, ConditionType.PrinterFault, "Paper source fault");
                        break;
                    case 4:
                        bool paperOut = (reply & 0x60) != 0;
                        Report(paperOut ? MessageType.Error : MessageType.Info, ConditionType.HeadState, paperOut ? "Paper out" : "Paper OK");
                        break;
                }
            }
        }

        public void PutByte(byte b) { Write(new byte[] { b }); }
        public void LineFeed() { Write(new byte[] { 0x0A }); }

        /// <summary>Drops RTS for a moment, as ResetDTR does with DTR.</summary>
        public void ResetRTS()
        {
            if (serialPort == null) return;
            try { serialPort.RtsEnable = false; System.Threading.Thread.Sleep(100); serialPort.RtsEnable = true; } catch { }
        }

        /// <summary>Drops DTR for a moment, which resets the printer, and opens the line again.</summary>
        public void ResetDTR()
        {
            if (serialPort != null)
            {
                try
                {
                    serialPort.DtrEnable = false;
                    System.Threading.Thread.Sleep(100);
                    serialPort.DtrEnable = true;
                    return;
                }
                catch { }
            }
            Close();
            Open();
        }
    }
}
