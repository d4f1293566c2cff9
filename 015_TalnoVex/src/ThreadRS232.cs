using Utility;
using System;
using System.Linq;
using System.Threading;
using System.IO.Ports;
using System.Text.RegularExpressions;

using CommonTools;

namespace TalnoVex
{
    public partial class ThreadRS232
    {
        internal static string _Vials = "0100000000000000";
        internal static string _Bottles = "00000000";
        internal static string _Temp = "000";
        public string Vials
        {
            get { lock (this) { return _Vials; } }
        }
        public string Bootles
        {
            get { lock (this) { return _Bottles; } }
        }
        public string Temperature
        {
            get { lock (this) { return _Temp; } }
        }

        public static bool inhibitVials { get; set; }
        private static bool _inhibitBottles = false;
        public static bool inhibitBottles { get { return _inhibitBottles; } set { _inhibitBottles = value; } }
        public static bool inhibitTemp { get; set; }

        internal static bool inhibitBottledOld { get; set; }

        // Variabler.
        public static string fromRS232Input { get; set; }  // Meddelandet innan streck upp-array:en.
        public static string toRS232Output { get; set; } // Sista utskrivna meddelande med streck upp.
        public static bool rs232RequestWrite { get; set; } //Sätts då ny data att skicka finns.
        public static bool rs232ReadReceived { get; set; } // sätts då ett ReadLine kommando returnerar. Kollas i read RS232 i API.

        // array variabler.
        public static string[] fromRS232ArrInput { get; set; }  // Meddelandet innan streck upp-array:en.
        public static string[] toRS232ArrOutput { get; set; } // Sista utskrivna meddelande med streck upp.

        public static string[] expectedRemindResponse { get; set; } //Sätts då remind är blockerat för att specificera vad som behövs svaras (data eller cmd)

        public static bool[] rs232ArrRequestWrite { get; set; } //Sätts då ny data att skicka finns.
        public static bool[] rs232ArrReadReceived { get; set; } // sätts då ett ReadLine kommando returnerar. Kollas i read RS232 i API.

        public static bool[] cmdSendRemind { get; set; } // Sätts då nya data ska skickas, då skickas gammal eller "\r\n" för varje cykel då kanalens cmd ska skickas vidare.
        private static bool[] cmdRemindOnce { get; set; } //kanalens skickning per cykel för cmdSendRemind

        private static bool _ExitThreadFlag = false; //Causes thread to exit

        public static bool rs232ArduinoReady { get; set; } //Bool which is checked to see if Ardino is ready, and Remind is ready to start.
        public static bool rs232Error { get; set; } //Bool för RS232 errors.

        public static string rawInput { get; set; } //Used for initializing to check if Arduino is running Remind

        private static readonly object rs232ReadLock = new object(); // Skapar ett lookobjekt för read används av fill vials.
        public static readonly object rs232WriteLock = new object(); // Skapar ett lookobjekt för write

        //Events
        public static event GenericEventHandler Run100; //Run100 event
        public static event GenericEventHandler Run1000; //Run1000 event
        public static event EventHandler<VialDetectorEventArgs> VialDetectorChanged = (b, c) => { }; //VialDetector event

        internal const byte GPIO_UPDATE_PERIOD = 20; // Number of 10 ms cycles between new GPIO states sent to arduino.

        internal const byte WRITE_RS232_MIN_INTERVAL = 25; // Writes will occur with min distance according to this variable.

        internal static string oldIndata = "Debug: ";

        private static string oldCMD = ""; //Last GPIO command sent

        public static System.DateTime timerstampSentRS232 { get; set; }

        public static string RS232GPIORead { get; set; } //last value read from serial port with gpio_read

        public static uint BitPattern { get; set; } //last value correct bit pattern, was called readValue earlier

        //Function to start VialDetectorEvent.
        protected static void OnVialDetectorChange(VialDetectorEventArgs e)
        {
            VialDetectorChanged?.Invoke(null, e);
        }


        //Behövs som konstruktor för att alltid skapa en ny tom fromRS232ArrInput och toRS232ArrOutput i Arraystruktur vid skapande av ny instans av objektet.
        public ThreadRS232()
        {
            Logger.TraceQWriteLine(string.Format("creation of ThreadRS232"));
            fromRS232ArrInput = new String[8] { "", "", "", "", "", "", "", "" };//Used to buffer indata for channels
            toRS232ArrOutput = new String[8] { "", "", "", "", "", "", "", "" };//Used to store outdata to be sent on the serial port (GPIO)
        }

        public static ReturnCode Init(int baudRate)
        {
            rawInput = "";
            toRS232Output = "";
            for (int i = 0; i < 8; i++)
            {
                toRS232ArrOutput[i] = "";
            }
            rs232ArduinoReady = false; //Bool after Arduino is ready and  initialization is completed.
            rs232Error = false;
            RennodexSerialClass.SerialPort.DataReceived += new SerialDataReceivedEventHandler(RS232_DataReceived);

            ReturnCode _returnCode = RennodexSerialClass.Init(baudRate);
            if (_returnCode != ReturnCode.NO_ERROR)
            {
                return ReturnCode.RS232_COMPORT_ERROR;
            }

            //Open port if not already
            if (RennodexSerialClass.SerialPort.IsOpen == false)
            {
                RennodexSerialClass.SerialPort.Open();
                Logger.TraceQWriteLine("SerialPort is initialized");
            }

            //Retry if the port is still closed
            if (RennodexSerialClass.SerialPort.IsOpen == false)
            {
                RennodexSerialClass.SerialPort.Open();
            }
            if (RennodexSerialClass.SerialPort.IsOpen == false)
            {
                Logger.TraceQWriteLine("Port is open first time");
            }
            Logger.TraceQWriteLine("RS232 first response: " + rawInput);

            // Mono never raises DataReceived: this thread calls the same handler while bytes are waiting.
            SerialPort port = RennodexSerialClass.SerialPort;
            new Thread(() => { while (true) { try { if (port.IsOpen && port.BytesToRead > 0) RS232_DataReceived(port, null); else Thread.Sleep(5); } catch (Exception e) when (!port.IsOpen && !(e is ThreadAbortException)) { } } }) { IsBackground = true }.Start();

            //Startar RS232 tråden
            Thread _bgThread = new Thread(BackgroundServiceThread)
            {
                IsBackground = true
            };
            _bgThread.Start(); //Startar tråden

            return ReturnCode.NO_ERROR;
        }


        // Funktion för att lyssna på data från serieporten. Metoden läggs till i Init.
        private static void RS232_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // ReadLine blocks until the port's NewLine arrives, so each event handles one full
            // line; a line split across events is still returned whole.
            string _Indata = ((SerialPort)sender).ReadLine(); //Reads the whole string to the terminator character '\n'
            char terminator = '\u0000'; //Null character
            rawInput = _Indata;

            // The empty, NUL-led and short checks must come before the prefix tests below, because
            // Substring(0, 2) and Substring(0, 3) throw on lines shorter than that.
            if (_Indata == "") //If empty indata has been receiced an exception will be thrown for bitpatterns --> readRS232();
            {
                Logger.TraceQWriteLine("Empty string 1 received, ignoring ..." + _Indata);
                return;
            }

            else if (_Indata.Substring(0, 1) == terminator.ToString()) //If empty indata has been receiced an exception will be thrown for bitpatterns --> readRS232();
            {
                Logger.TraceQWriteLine("Empty string received, ignoring ..." + _Indata);
                return;
            }
            else if (_Indata.Length < 3) //If empty indata has been receiced an exception will be thrown for bitpatterns --> readRS232(), if length < 3
            {
                Logger.TraceQWriteLine("Unknown response: " + _Indata);
                return;
            }

            Logger.TraceQWriteLine(";" + DateTime.Now.ToString("HH:mm:ss.fff") + "; New Indata:;" + _Indata);
            oldIndata = _Indata;

            // Any line starting with "15" counts as a NAK and only raises rs232Error. Nothing in
            // this file clears the flag again except Init.
            if (_Indata.Substring(0, 2) == "15") //Denne är för NAK felmeddelande ska analyseras mer än "15" direkt. Trenger egentlig bare "1" siden kortere meldinger enn 10 chars ikke kan være gyldige meldinger.
            {
                Logger.TraceQWriteLine("NAK response: " + _Indata);
                rs232Error = true;
                return;
            }
            else if (_Indata.Substring(0, 3) == "RE:") //Denna är för RE: från channel connector programmet som sista del i en cycle.
            {
                RS232GPIORead = _Indata;
                return;
            }
            else if (!_Indata.StartsWith("Debug"))
            {
                if (_Indata.StartsWith("Ready"))
                {
                    fromRS232Input = _Indata; //Technically never used
                    return;
                }

                //Not used in T200, however important for other devices to detect corrupted UART messages.
                if (_Indata.Contains("MSP EE"))
                {
                    Logger.TraceQWriteLine("Received MSP Error: " + _Indata);
                    Logger.LogTimeAndString("Warning: Received MSP Error: " + _Indata);
                }

                //Remove spaces, \r and \n
                char[] charsToTrim = { ' ', '\r', '\n' };
                // Trimming happens after the MSP EE check and before the channel number is parsed,
                // so the stored channel string never carries a trailing CR, LF or space.
                _Indata = _Indata.TrimEnd(charsToTrim);

                Logger.TraceQWriteLine("Indata: " + _Indata);

                // Characters 7 and 8 are read as a two-digit hex channel number. A shorter line or
                // a non-hex pair is treated as non-channel data. For example,
                // "0C" gives 12, which is stored in slot 4.
                int channelNr = -1;
                if (_Indata.Length >= 9)
                    int.TryParse(_Indata.Substring(7, 2), System.Globalization.NumberStyles.HexNumber, null, out channelNr);//Retrives the channel number

                //IF it is a channel msg, we will save it into the correct string in the string[]
                if (channelNr >= 8 && channelNr <= 15 && _Indata.Substring(0, 4) == "MSP ")
                {
                    //Using 8-15 for read instead.
                    channelNr = channelNr - 8;
                    fromRS232ArrInput[channelNr] = _Indata;
                }


                else
                { //Data received
                    fromRS232Input = _Indata;
                    rs232ReadReceived = true; //Used for fill- and write- routine in T200
                    Logger.TraceQWriteLine(";" + DateTime.Now.ToString("HH:mm:ss.fff") + " ;Non-channel data Received: ;" + _Indata);
                }
            }
            else//Denug data from MSP430
            {
                // Debug lines shorter than 13 characters are only traced.
                if (_Indata.StartsWith("Debug Control"))
                {
                    Logger.TraceQWriteLine(_Indata);
                    Logger.LogTimeAndString(_Indata);

                    return;
                }

                Logger.TraceQWriteLine(_Indata);
            }
        }




        public static void Close()
        {
            // Close only sets the flag and waits one second. It does not join the thread, and a
            // loop iteration that is sleeping 2000 ms while waiting for Ready can outlast that
            // wait.
            if (_ExitThreadFlag == false)
            {
                _ExitThreadFlag = true;  //Signal the thread to exit peaceably
                Thread.Sleep(1000);
            }
        }



        private static void BackgroundServiceThread() //This thread writes GPIO and channel data and reads RS232 status
        {
            // The flag is cleared here, at thread start, so a second Init after Close starts a
            // running loop again.
            _ExitThreadFlag = false;    //Signal to the thrread that it should run

            Thread.Sleep(100); //Just  to make sure all other fields in some other application that uses this app is setup

            int mainCounter = 0; //Total amount of 10 ms cycles since API is initialized, REPEATS AFTER 1000 (10s)
            int d = 0; //Counter for updates to arduino. 
            timerstampSentRS232 = DateTime.Now; //Function is created to let RS232 be sent without colisons, count the time since last
            //Time command was sent, and make sure there is certain amount of time until anything more can be written.

            while (_ExitThreadFlag == false)
            {
                mainCounter++;
                d++;

                // Each pass is roughly 10 ms plus the time spent writing, so d and mainCounter
                // count passes, not exact time.
                Thread.Sleep(10); //Loop is created every 10ms

                //Create the process about data out to rs232.
                String writeStr = ""; //Här nollställs den
                int i = 0;
                //RS232-GPIO Write

                if (rs232ArduinoReady == true)
                {
                    for (i = 0; i < 8; i++)
                    {
                        // Queued channel messages are only sent while d is below
                        // GPIO_UPDATE_PERIOD. On the pass that sends GPIO, the channel queue
                        // waits.
                        if (toRS232ArrOutput[i] != "" && d < GPIO_UPDATE_PERIOD)  //skicka ny data prio 1
                        {
                            writeStr = toRS232ArrOutput[i];

                            // A message shorter than two characters makes Substring throw here.
                            if (writeStr.Substring(writeStr.Length - 2) != "\r\n")
                            {
                                Logger.TraceQWriteLine("Missing terminator in toRS232Output!");
                                writeStr += "\r\n";
                            }
                            if (RennodexSerialClass.SerialPort.IsOpen)
                            {
                                // This is a busy-wait that keeps at least 50 ms between port
                                // writes. It spins the CPU instead of sleeping.
                                while (DateTime.Now < timerstampSentRS232.AddMilliseconds(50))  //Wait for 50 ms
                                {
                                }
                                WriteInChunks(writeStr);
                                // The slot is cleared only after the write returns, so a closed
                                // port leaves the message queued for a later pass.
                                toRS232ArrOutput[i] = "";

                                timerstampSentRS232 = DateTime.Now;
                                Logger.TraceQWriteLine(";" + DateTime.Now.ToString("HH:mm:ss.fff") + "; Written to channel " + i + " RS232 ;" + writeStr);
                            }
                            else
                            {
                                Logger.TraceQWriteLine("Port was closed");
                                RennodexSerialClass.SerialPort.Open();
                            }

                            // Only one channel is sent per pass. Lower indexes always win, so a
                            // busy low channel can delay higher ones.
                            break;//We do just one at the time for better responsivenes
                        }
                    }

                    //RS232-GPIO Write om ingen data finns..
                    if (d >= GPIO_UPDATE_PERIOD)    //Important to send at certain interval to control analog.
                    {
                        if (RennodexSerialClass.SerialPort.IsOpen)
                        {
                            byte outbyte = 0x00;
                            byte fan = 0x00;
                            int fan2 = 0;
                            //GPIO command structure: waste || magnetic || wavelength || fan speed
                            if (GPIO.WastePumping)
                                outbyte = 0x40; //Waste pump ON
                            if (GPIO.MagneticValve)
                                outbyte |= 0x80; //Magnetic valve ON

                            // Wavelength is OR'ed into the low bits. Values that reach 0x40 or
                            // 0x80 would overlap the pump and valve bits.
                            outbyte |= GPIO.Wavelength;

                            //Adjust for old fan
                            fan = GPIO.FanPercentage;
                            if (fan > 100)
                                fan = 100; //Fan will not support higher speed than this
                            // fan is a byte and can never be below zero, so only the upper clamp
                            // has any effect.
                            if (fan < 0)
                                fan = 0;

                            // Scales a percentage to 0 to 255. For example, 50% gives 50*255/100 =
                            // 127, which is 0x7F.
                            fan2 = (fan * 255) / 100;

                            string writeStrCmd = "CMD " + ((byte)CommandCode.GPIO_WRITE).ToString("X2") + " " + outbyte.ToString("X2") + " " + fan2.ToString("X2") + "\r\n";

                            //If new GPIO command update
                            if (oldCMD != writeStrCmd) //If the new value is different than last sent, send new value.
                            {
                                //Wait for as long as WRITE_RS232_MIN_INTERVAL is
                                while (DateTime.Now < timerstampSentRS232.AddMilliseconds(WRITE_RS232_MIN_INTERVAL))
                                {
                                }
                                RennodexSerialClass.SerialPort.Write(writeStrCmd);
                                timerstampSentRS232 = DateTime.Now;

                                string tmpNew = "";
                                string tmpOld = "";
                                if (writeStrCmd != "")
                                {
                                    // Drops the trailing "\r\n" so the log line stays on one row.
                                    // This relies on every stored command ending with those two
                                    // characters.
                                    tmpNew = writeStrCmd.Substring(0, writeStrCmd.Length - 2);
                                }
                                if (oldCMD != "")
                                {
                                    tmpOld = oldCMD.Substring(0, oldCMD.Length - 2);
                                }

                                Logger.TraceQWriteLine(";" + DateTime.Now.ToString("HH:mm:ss.fff") + ";New GPIO out;;" + tmpNew + "; from old:;" + tmpOld);
                                oldCMD = writeStrCmd;
                            }
                        }
                        else
                        {
                            Logger.TraceQWriteLine("Port was closed");
                            RennodexSerialClass.SerialPort.Open();
                        }

                        //Check detectors
                        OnVialDetectorChange(new VialDetectorEventArgs());
                        // Resetting d here sets the GPIO/detector period to about
                        // GPIO_UPDATE_PERIOD passes, roughly 200 ms.
                        d = 0;
                    }
                    ParseRS232GPIOReadString(); //Get status from the MSP
                }
                else //Do stuff specialy for initialize BEFORE Remind is ready.
                {
                    if (RennodexSerialClass.SerialPort.IsOpen)
                    {
                        // Probe line sent until the controller answers with "Ready".
                        RennodexSerialClass.SerialPort.Write("t " + mainCounter.ToString() + " " + ((byte)0x32) + " 1 \r\n");
                    }

                    System.Threading.Thread.Sleep(2000); //This is here to obstruct simultaneous activity before Arduino is ready.
                    Logger.TraceQWriteLine("Waiting for RS232 ready");

                    //To stop first log crash..
                    for (i = 0; i < 8; i++)
                    {
                        // Clears anything queued before Ready, so channel messages written during
                        // start-up are dropped.
                        toRS232ArrOutput[i] = "";
                    }

                    // Ready is detected only from fromRS232Input, which the receive handler sets
                    // when a line starts with "Ready".
                    if ((fromRS232Input != null) && (fromRS232Input.Length > 4) && (fromRS232Input.Substring(0, 5) == "Ready"))
                    {
                        rs232ArduinoReady = true;
                        rs232ReadReceived = true;
                        Logger.TraceQWriteLine("RS232 is ready!");
                    }
                }

                {
                    // mainCounter wraps every 1000 passes, so it only appears as a changing value
                    // in the probe line.
                    if (mainCounter >= 1000) //This is 10 seconds, reset counters...
                    {
                        mainCounter = 0;
                    }
                }
            }
        }

        /// <summary>
        /// The first space-separated token, usually the command word, is skipped. Each remaining
        /// all-hex token adds ceil(len/2) bytes, so "CMD 0A 1234" gives {0x0A, 0x12, 0x34}.
        /// </summary>
        public static byte[] getByteArrayFromString(string aString)
        {
            //Tempvariabler för att komma åt strängarna.
            var tempStr = aString.Split(new char[] { ' ' });
            int index = 0;
            int arrLength = 0;

            for (int i = 1; i < tempStr.Length; i++)
            {
                if (OnlyHexInString(tempStr[i]))
                {
                    if (tempStr[i].Length % 2 == 0)
                    {
                        arrLength = arrLength + (tempStr[i].Length / 2);
                    }
                    else
                    {
                        arrLength = arrLength + 1 + (tempStr[i].Length / 2);
                    }
                }
            }
            byte[] aByteArray = new byte[arrLength];

            for (int i = 1; i < tempStr.Length; i++)
            {
                if (OnlyHexInString(tempStr[i]))
                {
                    if (tempStr[i].Length % 2 == 0)
                    {
                        arrLength = tempStr[i].Length / 2;
                    }
                    else
                    {
                        arrLength = 1 + tempStr[i].Length / 2;
                    }
                    for (int j = 0; j < arrLength; j++)
                    {
                        // For a token of odd length, StringToByteArray fails on the last pair and
                        // returns null. That token's bytes then stay 0, but index still advances
                        // by ceil(len/2).
                        if (StringToByteArray(tempStr[i]) != null)
                        {
                            aByteArray[index] = StringToByteArray(tempStr[i])[j];
                        }
                        index++;
                    }
                }
            }
            return aByteArray;
        }

        public static bool OnlyHexInString(string test)
        {
            // For C-style hex notation (0xFF) you can use @"\A\b(0[xX])?[0-9a-fA-F]+\b\Z"
            return System.Text.RegularExpressions.Regex.IsMatch(test, @"\A\b[0-9a-fA-F]+\b\Z");
        }

        public static byte[] StringToByteArray(string hex)
        {
            try
            {
                if (OnlyHexInString(hex) == false)
                {
                    return null;
                }

                // Pairs are read from even offsets. With an odd length, the last Substring throws
                // and the catch returns null.
                return Enumerable.Range(0, hex.Length)
                         .Where(x => x % 2 == 0)
                         .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                         .ToArray();


            }
            catch
            {
                return null;
            }
        }


        /// <summary>
        /// Denna dividerar upp en sträng som separeras med tomt space och returnerar aktuell värde i indexet, 
        /// dock retuneras full text från sista värdet t.ex. aString = "CMD 00 00 00 00 00 00 00 00" , getParameterFromIndex(aString,3) = "00", getParameterFromIndex(aString,5) = "00 00 00".
        /// </summary>
        /// <param name="_String">Den sträng du skickar in att hämta ut värdet ur (">8 CMD 00 00 00 00 00 00 00 00\r\n\") och quit removeras i början</param>
        /// <param name="_index">Vilket index i ordningen du vill returnera.. (">8 CMD 00 00 00 00 00 00 00 00\r\n\" som skickas in returnerar 1= CMD, 2=00, osv.</param>
        /// <returns>Retunerar den sträng som avgränsas mellan de tomma utrymmena i angivet index</returns>
        public static string getParameterFromIndex(string _String, int _index)
        {
            // Set right after a space is counted, so further spaces only widen the current gap
            // instead of adding fields.
            Boolean afterSpace = false; //Används då inte är softReset i strängen eftersom där inte finns space i konstanten
            int counter = 0;
            int[] location = new int[2] {0, -1 };
            // Up to two trailing CR, LF or space characters are excluded. The string must be at
            // least two characters long, or Substring throws.
            int checkLenght = _String.Length - 1;

            if (_String.Substring(_String.Length - 1, 1) == "\n" || _String.Substring(_String.Length - 1, 1) == "\r" || _String.Substring(_String.Length - 1, 1) == " ")
            {
                checkLenght--;
                if (_String.Substring(_String.Length - 2, 1) == "\n" || _String.Substring(_String.Length - 2, 1) == "\r" || _String.Substring(_String.Length - 2, 1) == " ")
                {
                    checkLenght--;
                }
            }

            for (int i = 0; i <= checkLenght && counter <= _index; i++)
            {
                if (_String.Substring(i, 1) == " " || i == checkLenght)
                {
                    if (afterSpace == false || i == checkLenght)
                    {
                        counter++;
                        location[0] = location[1] + 1;
                        // At the last character the end is moved one further so that the final
                        // field includes it.
                        location[1] = i == checkLenght ? i + 1 : i;
                        if (i < checkLenght)
                        {
                            afterSpace = true;
                        }
                    }
                    else
                    {
                        // Repeated spaces push the end marker forward, so for the last requested
                        // field the text runs on up to the next single separator.
                        location[1]++;
                    }
                }
                else
                {
                    afterSpace = false;
                }
            }
            if (counter <= _index)
            {
                return "";//return emtpy string if target index is not reached
            }

            // Index 0 returns the first token. For example, "CMD 01 02" with index 2 gives "02".
            return _String.Substring(location[0], location[1] - location[0]); //returns the selected substring
        }

        //This uses the serial port Write method, which blocks (waits) until it is done transmitting which may take seconds for T200
        public static void WriteInChunks(string aStr)
        {
            RennodexSerialClass.SerialPort.Write(aStr);
        }
    }
}
