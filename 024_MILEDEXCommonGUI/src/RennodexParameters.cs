/*
 * Holds the analyser GUI's settings as static fields and saves them to, and loads them from, one
 * XML file on the SD card, a USB store, a network store or a fixed device folder.
 * GetUniqueInstance must run first with the view controller and the catheter locations. It builds
 * the per-analyte list and a default table of per-location graph scales and intervals, and the
 * file methods lock on that instance. WriteXML first aligns that table with the controller's
 * sorted locations, then writes one element per setting and an Analytes section. ReadXML parses
 * the file back, with a fallback value for anything it cannot parse. When the file names a
 * location the controller lacks, ReadXML adds it, grows the table and reads the file a second
 * time. The setting events tell the GUI to redraw or refill its forms.
 */
using System;
using System.Collections;
using System.Xml;
using System.Text;
using System.Windows.Forms;
using MILEDEX.Common;
using MILEDEX.SeriesBase;
using MILEDEX.WinCEControls;
using MILEDEX.ViewLibrary.Enumerations;
using MILEDEX.ViewLibrary.Interfaces;
using System.IO;
using System.Globalization;

namespace MILEDEX.Common.GUI
{
    /// <summary>
    /// Every setting is a static member, so all code in the process shares one set of values. The
    /// object returned by GetUniqueInstance has no instance fields of its own; the file methods use
    /// it as their lock.
    /// </summary>
    public class RennodexParameters
    {
        /// <summary>
        /// Known values for MicrovialType, which starts as MicroVialString. DoReadXML stores
        /// whatever text the file holds for MicrovialType without checking it against these two
        /// names.
        /// </summary>
        public const string MicroVialString = "MicroVial";
        public const string ChromacolString = "Chromacol";

        /// <summary>
        /// Values AnalysisOrder can take. DoReadXML keeps Time and Random and turns any other text
        /// in the file into NormalOrder.
        /// </summary>
        public const string TimeOrder = "Time";
        public const string RandomOrder = "Random";
        public const string NormalOrder = "Normal";
        public const string ETHString = "ETH";

        /// <summary>
        /// Created by the first GetUniqueInstance call that has arguments, and also the lock object
        /// for WriteXML and DoReadXML. While it is still null, those methods throw, because locking
        /// on a null reference raises ArgumentNullException.
        /// </summary>
        private static RennodexParameters uniqueInstance;
        /// <summary>
        /// The constructor sets hours24. On read, only the names hours1 to hours96 listed in
        /// DoReadXML are taken; any other text leaves the current value in place.
        /// </summary>
        public static XIntervalEnum TimeScale;
        /// <summary>
        /// These numeric start values are also the fallbacks DoReadXML uses when the file holds
        /// text that int.Parse rejects. StartingHour has no initializer, so it starts at 0 and also
        /// falls back to 0.
        /// </summary>
        public static int BatchInterval = 60;
        /// <summary>
        /// On read, only 1 to 8 are accepted. For example, 0 or 9 keep the value already held,
        /// while non-numeric text resets it to 8.
        /// </summary>
        public static int NrOfPatientPositions = 8;
        public static int FadingValue = 90;
        public static int FadingTrend = 180;
        public static int StartingHour;

        /// <summary>
        /// Hosts and ports are stored and written as plain text and are not parsed or checked here.
        /// An element with no text reads back as an empty string.
        /// </summary>
        public static string RemoteDataHost = "";
        public static string RemoteDataPort = "";
        public static string RemoteLogHost = "";
        public static string RemoteLogPort = "";
        public static bool AutomaticallyReconnectToNetwork = false;
        public static string NetworkStore = "";

        public static string MicrovialType = MicroVialString;
        /// <summary>
        /// The controller of the GUI that holds the settings, set by GetUniqueInstance. Must be set
        /// before ReadXML and WriteXML. NewCatheters and UpdateCatheters fall back to a conversion
        /// factor of 1 without it.
        /// </summary>
        public static IViewController theIViewController = null;
        /// <summary>
        /// Raised for the GUI that shows the settings: a graph display setting changed (redraw),
        /// the settings were read (refill the parameter form), a catheter location named in the
        /// file was added (refill the catheter lists), a display unit was read.
        /// </summary>
        public static event SimpleEventDelegate OnGraphDisplayChanged, OnParametersRead, OnCatheterAdded;
        /// <summary>
        /// DoReadXML raises OnUnitRead for every Unit element, after it has passed the unit to the
        /// view controller. The analyte name is the one from the last Name element read; that name
        /// carries over between Analyte elements, so a Unit placed before its Name reports the
        /// previous analyte.
        /// </summary>
        public delegate void UnitReadDelegate(string analyteCode, string unit);
        public static event UnitReadDelegate OnUnitRead;

        /// <summary>
        /// Saved and read as raw text. An element with no text has no child node, and the resulting
        /// exception is caught, so the name goes back to menusel.wav.
        /// </summary>
        public static string ClickFile = "menusel.wav";
        /// <summary>
        /// The single-source ReadXML overloads set this to true after every call, whether or not a
        /// file was found or read. ReadXML(string, XMLSource) leaves it unchanged.
        /// </summary>
        public static bool ReadFirstTime = false;
        public static bool AutomaticPrintOut;
        /// <summary>
        /// Only the hour and minute parts of this span are saved, as two separate elements. Seconds
        /// and any whole days are lost on a write and read cycle.
        /// </summary>
        public static TimeSpan DailyPrintTime;
        public static bool Sound;

        public static bool TrendReminder;
        public static bool OutsideNormalIntervalIndicator;

        public static bool SendDataToHost;
        public static bool SendDataOnSerialPort;
        public static bool SendLogToHost;

        public static bool UseNetworkStore;
        public static bool UseSIP = true;

        /// <summary>
        /// Only the file name; each medium supplies its own folder. XMLFileExistsOnSDCard and
        /// XMLFileExistsOnMedia(string) spell this name out literally, so a rename must be made
        /// there as well.
        /// </summary>
        private const string XML_FILE = "RennodexParameters.xml";
        /// <summary>
        /// Folder on a medium whose subfolders GetApplications lists.
        /// </summary>
        public const string APPLICATIONS_DIR = "RennodexApplicationsSettings";

        public static bool LockAnalysisPositions = false;
        public static bool ConfirmBottle = false;

        /// <summary>
        /// One entry per name in Analytes.Name, in the same order. FindAnalyte returns an index
        /// into this array, and that index also selects the row of parameterCatheter.
        /// </summary>
        public static ParameterAnalyte[] parameterAnalyte;
        /// <summary>
        /// Indexed as [analyte, location]. It has 8 rows and one column per catheter location.
        /// NewCatheters and UpdateCatheters give every row the same location name in a given
        /// column, which is why FindCatheter only searches row 0. The table is null until
        /// GetUniqueInstance runs with a location array or UpdateCatheters creates it.
        /// </summary>
        public static ParameterCatheter[,] parameterCatheter;

        /// <summary>
        /// Saved by its enum member name. Only MILEDEX_EXT and ASTM are recognised on read;
        /// anything else becomes XML.
        /// </summary>
        public static ExportProtocolEnum Protocol = ExportProtocolEnum.XML;

        public static bool AutoControlRunAtReagentChange = true;
        public static bool AutoControlRunAfterCalibration = true;
        /// <summary>
        /// Public backing field. WriteXML saves this field, not the property, so the configured
        /// interval survives in the file even while the property reports zero.
        /// </summary>
        public static TimeSpan _autoControlRunRegularlyInterval = TimeSpan.FromHours(6);
        public static bool UseVialID = false;
        public static bool LogErrors = true;
        public static bool LogRunInfo = true;

        public static string AnalysisOrder = NormalOrder;

        /// <summary>
        /// Reads as zero while AutoControlRunAfterCalibration is true, and the stored interval is
        /// kept. For example, with the field at 6 h, the property reads 0 while the flag is true
        /// and 6 h once it is false. The setter always writes the field.
        /// </summary>
        public static TimeSpan AutoControlRunRegularlyInterval
        {
            get
            {
                if (AutoControlRunAfterCalibration)
                    return TimeSpan.FromHours(0);
                return _autoControlRunRegularlyInterval;
            }
            set
            {
                _autoControlRunRegularlyInterval = value;
            }
        }

        /// <summary>
        /// Saved through its Hours component only, which runs from 0 to 23; for example, 30 hours
        /// is written as 6. It is read back as whole hours, and non-numeric text gives 6 hours.
        /// </summary>
        public static TimeSpan CalibrationInterval = TimeSpan.FromHours(6);

        public static bool StartInRemoteMode = true;
        public static bool StartFTP = false;
        public static bool TemperatureInCelsius = true;

        public static bool PrinterAskBeforePrinting = true;
        public static int DelayBeforeAutomaticScroll = 60;

        public static bool ShowCellTemperature = true;

        /// <summary>
        /// Backing field for ShowOutsideReportableRanges. The other two graph flags below have
        /// public backing fields; code that assigns those directly bypasses the setters, so XYPoint
        /// is not updated and OnGraphDisplayChanged is not raised.
        /// </summary>
        static bool _ShowOutsideReportableRanges = true;
        /// <summary>
        /// Keeps XYPoint's copy in step and raises OnGraphDisplayChanged so the change shows at once.
        /// </summary>
        public static bool ShowOutsideReportableRanges
        {
            get { return _ShowOutsideReportableRanges; }
            set
            {
                _ShowOutsideReportableRanges = value;
                XYPoint.ShowOutsideReportableRange = _ShowOutsideReportableRanges;
                OnGraphDisplayChanged?.Invoke();
            }
        }

        public static bool _ShowUnderDetectionLimit = true;
        /// <summary>
        /// Same pattern as ShowOutsideReportableRanges: the setter copies the value to XYPoint and
        /// asks the GUI to redraw.
        /// </summary>
        public static bool ShowUnderDetectionLimit
        {
            get { return _ShowUnderDetectionLimit; }
            set
            {
                _ShowUnderDetectionLimit = value;
                XYPoint.ShowUnderDetectionLimit = _ShowUnderDetectionLimit;
                OnGraphDisplayChanged?.Invoke();
            }
        }

        public static bool _ShowAboveLinearityInterval = true;
        public static bool ShowAboveLinearityInterval
        {
            get { return _ShowAboveLinearityInterval; }
            set
            {
                _ShowAboveLinearityInterval = value;
                XYPoint.ShowAboveLinearityInterval = _ShowAboveLinearityInterval;
                OnGraphDisplayChanged?.Invoke();
            }
        }


        /// <summary>
        /// Saved with the invariant culture, so the decimal point is always a dot. They are read
        /// back through GetDouble, which accepts a dot or a comma, and these start values are also
        /// the read fallbacks. Nothing here checks that TooLow is below TooHigh.
        /// </summary>
        public static double CellTemperatureOffset = -0.25;
        public static double CellTemperatureTooLow = 36.4;
        public static double CellTemperatureTooHigh = 38.4;

        public static bool DataStructureHidden = false;

        /// <summary>
        /// Enum settings are saved through ToString, which writes the member name, and read by
        /// comparing against member names. Each reader knows a fixed set of names and maps anything
        /// else to the start value shown here. This holds for AddToLogfile,
        /// ResetCalibrationHistory, MoveCLIAAt, ChangeID, DefaultLinearityIntervalPyruvate and
        /// Protocol.
        /// </summary>
        public static AddToLogfileEnum AddToLogfile = AddToLogfileEnum.RuledByCLIA;
        public static int SuppressTime = 60;
        public static ResetCalibrationHistoryEnum ResetCalibrationHistory = ResetCalibrationHistoryEnum.Ask;
        public static MoveCLIAAtEnum MoveCLIAAt = MoveCLIAAtEnum.Never;
        /// <summary>
        /// Non-numeric text in the file gives 1, the same as the start value.
        /// </summary>
        public static int SampleInjections = 1;
        public static bool IncludeResultsInCLIALog = false;

        /// <summary>
        /// Starts at -1. When the file holds non-numeric text, DoReadXML sets 1 instead.
        /// </summary>
        public static int ForceFan = -1;
        public static ChangeIDEnum ChangeID = ChangeIDEnum.RuledByCLIA;
        public static bool FocusOnVialIDWhenVialInserted = false;
        public static bool UseBarcodeScanner = false;
        /// <summary>
        /// Starts at 60. When the file holds non-numeric text, DoReadXML sets 40 instead.
        /// </summary>
        public static int SecondCalibrationDelay = 60;
        public static bool AirGapIssueShowInServiceLog = false;
        public static bool AirGapIssueProcess = false;
        public static int ScreenSaver = 0;
        public static bool QCDataLog = false;
        public static LinearityIntervalEnum DefaultLinearityIntervalPyruvate = LinearityIntervalEnum.PreClinical;
        /// <summary>
        /// Read with uint.Parse, so negative or non-numeric text gives 6.
        /// </summary>
        public static uint ArchiveLimitMonths = 6;
        public static bool ASTMQC = false;
        public static bool HideReturnPumpRI = true;
        /// <summary>
        /// Unsigned settings are read with uint.Parse. On failure, TipVolume gets 0 and
        /// ReturnPumpSpeedHigh gets 80, and neither equals its start value here.
        /// RinsingFluidWarning falls back to 0.
        /// </summary>
        public static uint TipVolume = 10;
        public static uint RinsingFluidWarning = 0;
        public static uint ReturnPumpSpeedHigh = 100;
        public static bool AdmissionChangeAllow = false;
        public static bool ServiceCodeProtection = true;
        public static int ReturnPumpRunsInARow = 180;
        public static int ReturnPumpRunsInARowInternal = 3;
        /// <summary>
        /// Written with the current culture's ToString and read through GetDouble. For example, 5.5
        /// saved as "5,5" under a comma culture still reads back as 5.5.
        /// </summary>
        public static double MMRC_LEVEL = 5;
        public static bool MinMaxInIntervalCheck = true;
        /// <summary>
        /// Unparsable or negative text in the file gives 300.
        /// </summary>
        public static uint PyruvatePreclinicalLinearityLimit = 300;
        public static bool NetworkErrorsLog = false;
        public static bool CliaNominalCLCALC = false;
        public static bool CliaLevelsCalc = false;
        public static bool CliaNominalCLManualCalc = true;
        public static bool CheckLotNumber = true;
        public static bool AutosaveServiceLogAtReagentSwitch = true;
        public static bool ShowBrightnessIcon = false;
        public static bool CLIAEnabled = false;
        /// <summary>
        /// Read with uint.Parse; unparsable text gives 3.
        /// </summary>
        public static uint ShutdownTimeStampPer24Hours = 3;
        public static bool LogInvokeError = false;
        public static bool ShowServiceCodeHelpText = false;
        public static bool DebugActivated = false;
        public static uint DebugRestartIntervalHours = 12;
        /// <summary>
        /// Written with DateTime.ToString and read with DateTime.Parse, both in the current
        /// culture. A file moved to a device with a different culture can fail to parse, and a
        /// failed parse sets the current time rather than MinValue.
        /// </summary>
        public static DateTime LastDebugClean = DateTime.MinValue;
        /// <summary>
        /// Saved under the element name DebugCleanInterval, not the field name. Both WriteXML and
        /// DoReadXML must keep that spelling.
        /// </summary>
        public static uint DebugCleanIntervalDays = 90;

        public static bool PrintAsCSV = false;

        static bool _useCassetteCode = false;
        public static bool UseCassetteCode { get { return _useCassetteCode; } set { _useCassetteCode = value; } }

        public static bool AutomaticCassetteStatus = false;

        /// <summary>
        /// Parses text written with either a dot or a comma as the decimal mark, using the current
        /// culture. It returns defaultValue when parsing fails. A null value throws before the try
        /// is reached; the callers in DoReadXML catch that and use their own default.
        /// </summary>
        public static double GetDouble(string value, double defaultValue)
        {
            double result;
            string decSep = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
            const string dot = ".";
            const string comma = ",";

            // Both marks are turned into the culture's separator. Under a comma culture, "36.4"
            // becomes "36,4" and parses as 36.4; under a dot culture, "36,4" becomes "36.4". Digit
            // grouping is lost: "1,234.5" becomes "1.234.5", which fails, so defaultValue is
            // returned.
            value = value.Replace(dot, decSep).Replace(comma, decSep);

            try
            {
                result = double.Parse(value);
            }
            catch (Exception)
            {
                result = defaultValue;
            }
            return result;
        }

        /// <summary>
        /// The first call creates the instance, which stores f and builds the analyte list. Later
        /// calls ignore f, so theIViewController keeps the first controller. Every call with a
        /// non-null array rebuilds the catheter table from defaults through NewCatheters, even when
        /// the instance already exists, replacing any values read earlier.
        /// </summary>
        public static RennodexParameters GetUniqueInstance(string[] catheterLocations, IViewController f)
        {
            if (uniqueInstance == null)
            {
                uniqueInstance = new RennodexParameters(catheterLocations, f);
            }

            // A null array leaves parameterCatheter as it was. It is still null if this is the
            // first call, and FindCatheter and WriteXML then throw.
            if (catheterLocations != null)
                NewCatheters(catheterLocations);
            return uniqueInstance;
        }

        /// <summary>
        /// Returns null until the overload with arguments has run.
        /// </summary>
        public static RennodexParameters GetUniqueInstance()
        {
            return uniqueInstance;
        }

        /// <summary>
        /// Builds one ParameterAnalyte per entry of Analytes.Name, first with the unit mM and then
        /// with the unit the view controller displays. The catheter table is not created here;
        /// GetUniqueInstance creates it through NewCatheters. f becomes theIViewController.
        /// </summary>
        public RennodexParameters(string[] catheterLocations, IViewController f)
        {
            theIViewController = f;
            TimeScale = XIntervalEnum.hours24;
            parameterAnalyte = new ParameterAnalyte[Analytes.Name.Length];
            for (int i = 0; i < parameterAnalyte.Length; i++)
            {
                parameterAnalyte[i] = new ParameterAnalyte(Analytes.Name[i], "mM", Analytes.DefaultMaxValue[i], Analytes.DefaultNormalIntervalLevel[i]);
            }

            // The unit from the controller replaces mM. NewCatheters and UpdateCatheters read this
            // Unit to convert defaults, so it has to be set before GetUniqueInstance builds the
            // catheter table.
            for (int i = 0; i < parameterAnalyte.Length; i++)
            {
                parameterAnalyte[i].Unit = f.GetDisplayUnitForAnalyte(parameterAnalyte[i].Name);
            }
        }

        /// <summary>The controller's catheter locations in culture-sensitive order.</summary>
        private static string[] GetCatheterLocationsSorted()
        {
            // Copied into an ArrayList so that sorting does not reorder the controller's own
            // array. This throws when theIViewController is null.
            ArrayList locations = new ArrayList(theIViewController.GetCatheterLocations());
            locations.Sort();
            return (string[])locations.ToArray(typeof(string));
        }

        /// <summary>
        /// Returns the full paths of the subfolders under APPLICATIONS_DIR on the chosen medium, or
        /// null when that folder does not exist. A path returned here can be passed as subSDDir to
        /// ReadXML, WriteXML or XMLFileExistsOnMedia(string).
        /// </summary>
        public static string[] GetApplications(XMLSource xmlSource)
        {
            if (ApplicationDirExists(xmlSource))
            {
                if (xmlSource.Equals(XMLSource.USB))
                    return Directory.GetDirectories(Path.Combine(CommonConstants.USB_STORE, APPLICATIONS_DIR));

                // The same fixed SD-card root is written out in every method that touches the SD
                // card.
                if (xmlSource.Equals(XMLSource.SDCard))
                    return Directory.GetDirectories(Path.Combine("C:\\PELNOVIK\\SDMEMORY\\", APPLICATIONS_DIR));

                // Any source other than USB and SDCard goes to the network store.
                // ApplicationDirExists already returns false for it while UseNetworkStore is off.
                if (UseNetworkStore)
                    return Directory.GetDirectories(Path.Combine(NetworkStore, APPLICATIONS_DIR));
            }

            return null;
        }

        /// <summary>
        /// Checks the SD card only.
        /// </summary>
        public static bool ApplicationDirExists()
        {
            return ApplicationDirExists(XMLSource.SDCard);
        }

        public static bool ApplicationDirExists(XMLSource xmlSource)
        {
            if (xmlSource.Equals(XMLSource.USB))
                return Directory.Exists(Path.Combine(CommonConstants.USB_STORE, APPLICATIONS_DIR));

            if (xmlSource.Equals(XMLSource.SDCard))
                return Directory.Exists(Path.Combine("C:\\PELNOVIK\\SDMEMORY\\", APPLICATIONS_DIR));

            // Every other source, SMC included, is treated as the network store here, and it
            // counts only while UseNetworkStore is on.
            return UseNetworkStore && Directory.Exists(Path.Combine(NetworkStore, APPLICATIONS_DIR));
        }

        /// <summary>
        /// SMC has no case here and so reports false, even though DoReadXML reads its fixed device
        /// path.
        /// </summary>
        public static bool XMLFileExistsOnMedia(XMLSource xmlSource)
        {
            switch (xmlSource)
            {
                case XMLSource.SDCard:
                    return File.Exists(Path.Combine("C:\\PELNOVIK\\SDMEMORY\\", XML_FILE));
                case XMLSource.USB:
                    return File.Exists(Path.Combine(CommonConstants.USB_STORE, XML_FILE));
                case XMLSource.NetworkStore:
                    return UseNetworkStore && File.Exists(Path.Combine(NetworkStore, XML_FILE));
            }

            return false;
        }

        public static bool XMLFileExistsOnSDCard()
        {
            // The same path that Path.Combine of the SD root and XML_FILE gives.
            return File.Exists("C:\\PELNOVIK\\SDMEMORY\\RennodexParameters.xml");
        }

        /// <summary>
        /// The fixed file name is appended after a separator, so subDir is a folder path.
        /// </summary>
        public static bool XMLFileExistsOnMedia(string subDir)
        {
            return File.Exists(subDir + "/RennodexParameters.xml");
        }

        public static bool XMLFileExistsOnUSB()
        {
            // Joined by plain concatenation, unlike the Path.Combine calls elsewhere. It matches
            // their path only when USB_STORE ends with a separator.
            return File.Exists(CommonConstants.USB_STORE + XML_FILE);
        }

        /// <summary>
        /// Saves to the SD card; an empty subSDDir means the default SD-card folder.
        /// </summary>
        public static void WriteXML(string subSDDir)
        {
            WriteXML(subSDDir, XMLSource.SDCard);
        }

        /// <summary>
        /// Uses the default folder of the given medium.
        /// </summary>
        public static void WriteXML(XMLSource xmlSource)
        {
            WriteXML("", xmlSource);
        }

        /// <summary>
        /// Writes every setting, then per analyte and location the scale, decimal and
        /// normal-interval values, replacing any existing file. A non-empty subSDDir replaces the
        /// medium's folder for SDCard, USB and NetworkStore; SMC always uses its fixed path. All
        /// failures are passed on to the caller.
        /// </summary>
        public static void WriteXML(string subSDDir, XMLSource xmlSource)
        {

            // Stays empty for NetworkStore with no subSDDir while UseNetworkStore is off, and for
            // any source without a case. File.Delete then throws ArgumentException, which reaches
            // the caller, and nothing is written.
            string fullFileName = "";

            switch (xmlSource)
            {
                case XMLSource.SDCard:
                    if (subSDDir != "")
                    {
                        fullFileName = Path.Combine(subSDDir, XML_FILE);
                    }
                    else
                    {
                        fullFileName = Path.Combine("C:\\PELNOVIK\\SDMEMORY\\", XML_FILE);
                    }
                    break;
                case XMLSource.USB:
                    if (subSDDir != "")
                    {
                        fullFileName = Path.Combine(subSDDir, XML_FILE);
                    }
                    else
                    {
                        fullFileName = Path.Combine(CommonConstants.USB_STORE, XML_FILE);
                    }
                    break;
                case XMLSource.NetworkStore:
                    if (subSDDir != "")
                    {
                        fullFileName = Path.Combine(subSDDir, XML_FILE);
                    }
                    else if (UseNetworkStore)
                        fullFileName = Path.Combine(NetworkStore, XML_FILE);
                    break;
                case XMLSource.SMC:
                    fullFileName = Path.Combine("C:\\PELNOVIK", XML_FILE);
                    break;
            }

            // Serialises with DoReadXML. The lock is re-entrant on the same thread, so ReadXML's
            // nested calls do not block themselves.
            lock (GetUniqueInstance())
            {

                try
                {
                    // The old file is removed before writing starts. File.Delete does nothing when
                    // the file is absent. After this point, any failure leaves the medium with no
                    // settings file or with a partial one.
                    File.Delete(fullFileName);
                    try
                    {
                        // Written as UTF-16, and the XML declaration states that encoding.
                        XmlTextWriter xmlTextWriter = new XmlTextWriter(fullFileName, Encoding.Unicode);
                        try
                        {
                            // Brings the catheter columns in line with the current sorted
                            // locations before saving, so the file holds exactly one
                            // CatheterLocation per configured location. theIViewController must be set,
                            // or this throws after the old file is already gone.
                            UpdateCatheters(GetCatheterLocationsSorted());
                            // Pumps the window message queue during the write. Other UI handlers
                            // can run here and change settings, and they would then be saved
                            // partly old and partly new.
                            Application.DoEvents();
                            xmlTextWriter.WriteStartDocument();
                            xmlTextWriter.Formatting = Formatting.Indented;
                            xmlTextWriter.WriteStartElement("RennodexParameters");
                            // Element names must match the case labels in DoReadXML. The reader
                            // ignores names it does not know, so a renamed element silently reads
                            // back as whatever the field already holds.
                            xmlTextWriter.WriteElementString("AnalysisOrder", AnalysisOrder.ToString());
                            xmlTextWriter.WriteElementString("TimeScale", TimeScale.ToString());
                            xmlTextWriter.WriteElementString("BatchInterval", BatchInterval.ToString());
                            xmlTextWriter.WriteElementString("NrOfPatientPositions", NrOfPatientPositions.ToString());
                            xmlTextWriter.WriteElementString("FadingValue", FadingValue.ToString());
                            xmlTextWriter.WriteElementString("FadingTrend", FadingTrend.ToString());
                            xmlTextWriter.WriteElementString("StartingHour", StartingHour.ToString());
                            xmlTextWriter.WriteElementString("AutomaticPrintOut", AutomaticPrintOut.ToString());
                            // Split into hour and minute; DoReadXML rebuilds the span from both,
                            // in either order.
                            xmlTextWriter.WriteElementString("DailyPrintTimeHour", DailyPrintTime.Hours.ToString());
                            xmlTextWriter.WriteElementString("DailyPrintTimeMinute", DailyPrintTime.Minutes.ToString());
                            xmlTextWriter.WriteElementString("Sound", Sound.ToString());
                            xmlTextWriter.WriteElementString("ClickFile", ClickFile);
                            xmlTextWriter.WriteElementString("TrendReminder", TrendReminder.ToString());
                            xmlTextWriter.WriteElementString("OutsideNormalIntervalIndicator", OutsideNormalIntervalIndicator.ToString());
                            xmlTextWriter.WriteElementString("SendDataToHost", SendDataToHost.ToString());
                            xmlTextWriter.WriteElementString("RemoteDataHost", RemoteDataHost);
                            xmlTextWriter.WriteElementString("RemoteDataPort", RemoteDataPort);
                            xmlTextWriter.WriteElementString("Protocol", Protocol.ToString());
                            xmlTextWriter.WriteElementString("SendDataOnSerialPort", SendDataOnSerialPort.ToString());
                            xmlTextWriter.WriteElementString("SendLogToHost", SendLogToHost.ToString());
                            xmlTextWriter.WriteElementString("RemoteLogHost", RemoteLogHost);
                            xmlTextWriter.WriteElementString("RemoteLogPort", RemoteLogPort);
                            xmlTextWriter.WriteElementString("AutomaticallyReconnectToNetwork", AutomaticallyReconnectToNetwork.ToString());
                            xmlTextWriter.WriteElementString("UseNetworkStore", UseNetworkStore.ToString());
                            xmlTextWriter.WriteElementString("NetworkStore", NetworkStore);
                            xmlTextWriter.WriteElementString("MicrovialType", MicrovialType.ToString());
                            xmlTextWriter.WriteElementString("UseCassetteCode", UseCassetteCode.ToString());
                            xmlTextWriter.WriteElementString("AutoControlRunAtReagentChange", AutoControlRunAtReagentChange.ToString());
                            xmlTextWriter.WriteElementString("AutoControlRunAfterCalibration", AutoControlRunAfterCalibration.ToString());
                            // Only the Hours component is saved, so an interval of 24 hours or
                            // more loses its whole days.
                            xmlTextWriter.WriteElementString("AutoControlRunRegularlyInterval", _autoControlRunRegularlyInterval.Hours.ToString());

                            xmlTextWriter.WriteElementString("UseVialID", UseVialID.ToString());
                            xmlTextWriter.WriteElementString("LogErrors", LogErrors.ToString());
                            xmlTextWriter.WriteElementString("LogRunInfo", LogRunInfo.ToString());
                            // Always True, whatever UseSIP holds; DoReadXML also sets true
                            // whenever the element is present.
                            xmlTextWriter.WriteElementString("UseSIP", true.ToString());
                            xmlTextWriter.WriteElementString("LockAnalysisPositions", LockAnalysisPositions.ToString());
                            xmlTextWriter.WriteElementString("ConfirmBottle", ConfirmBottle.ToString());
                            xmlTextWriter.WriteElementString("CalibrationInterval", CalibrationInterval.Hours.ToString());

                            xmlTextWriter.WriteElementString("StartInRemoteMode", StartInRemoteMode.ToString());
                            xmlTextWriter.WriteElementString("StartFTP", StartFTP.ToString());

                            xmlTextWriter.WriteElementString("TemperatureInCelsius", TemperatureInCelsius.ToString());

                            xmlTextWriter.WriteElementString("PrinterAskBeforePrinting", PrinterAskBeforePrinting.ToString());
                            xmlTextWriter.WriteElementString("DelayBeforeAutomaticScroll", DelayBeforeAutomaticScroll.ToString());
                            xmlTextWriter.WriteElementString("ShowOutsideReportableRanges", ShowOutsideReportableRanges.ToString());
                            xmlTextWriter.WriteElementString("ShowAboveLinearityInterval", ShowAboveLinearityInterval.ToString());
                            xmlTextWriter.WriteElementString("ShowUnderDetectionLimit", ShowUnderDetectionLimit.ToString());
                            xmlTextWriter.WriteElementString("ShowCellTemperature", ShowCellTemperature.ToString());


                            xmlTextWriter.WriteElementString("CellTemperatureOffset",
                                                             CellTemperatureOffset.ToString(CultureInfo.InvariantCulture));
                            xmlTextWriter.WriteElementString("CellTemperatureTooLow",
                                                             CellTemperatureTooLow.ToString(CultureInfo.InvariantCulture));
                            xmlTextWriter.WriteElementString("CellTemperatureTooHigh",
                                                             CellTemperatureTooHigh.ToString(CultureInfo.InvariantCulture));

                            xmlTextWriter.WriteElementString("DataStructureHidden", DataStructureHidden.ToString());
                            xmlTextWriter.WriteElementString("AddToLogfile", AddToLogfile.ToString());
                            xmlTextWriter.WriteElementString("SuppressTime", SuppressTime.ToString());
                            xmlTextWriter.WriteElementString("ResetCalibrationHistory", ResetCalibrationHistory.ToString());
                            xmlTextWriter.WriteElementString("MoveCLIAAt", MoveCLIAAt.ToString());
                            xmlTextWriter.WriteElementString("SampleInjections", SampleInjections.ToString());
                            xmlTextWriter.WriteElementString("IncludeResultsInCLIALog", IncludeResultsInCLIALog.ToString());

                            xmlTextWriter.WriteElementString("ForceFan", ForceFan.ToString());
                            xmlTextWriter.WriteElementString("ChangeID", ChangeID.ToString());
                            xmlTextWriter.WriteElementString("FocusOnVialIDWhenVialInserted", FocusOnVialIDWhenVialInserted.ToString());
                            xmlTextWriter.WriteElementString("UseBarcodeScanner", UseBarcodeScanner.ToString());
                            xmlTextWriter.WriteElementString("SecondCalibrationDelay", SecondCalibrationDelay.ToString());
                            xmlTextWriter.WriteElementString("AirGapIssueShowInServiceLog", AirGapIssueShowInServiceLog.ToString());
                            xmlTextWriter.WriteElementString("AirGapIssueProcess", AirGapIssueProcess.ToString());
                            xmlTextWriter.WriteElementString("ScreenSaver", ScreenSaver.ToString());
                            xmlTextWriter.WriteElementString("QCDataLog", QCDataLog.ToString());
                            xmlTextWriter.WriteElementString("DefaultLinearityIntervalPyruvate", DefaultLinearityIntervalPyruvate.ToString());
                            xmlTextWriter.WriteElementString("ArchiveLimitMonths", ArchiveLimitMonths.ToString());
                            xmlTextWriter.WriteElementString("ASTMQC", ASTMQC.ToString());
                            xmlTextWriter.WriteElementString("HideReturnPumpRI", HideReturnPumpRI.ToString());
                            xmlTextWriter.WriteElementString("TipVolume", TipVolume.ToString());
                            xmlTextWriter.WriteElementString("RinsingFluidWarning", RinsingFluidWarning.ToString());
                            xmlTextWriter.WriteElementString("ReturnPumpSpeedHigh", ReturnPumpSpeedHigh.ToString());
                            xmlTextWriter.WriteElementString("AdmissionChangeAllow", AdmissionChangeAllow.ToString());
                            xmlTextWriter.WriteElementString("ServiceCodeProtection", ServiceCodeProtection.ToString());
                            xmlTextWriter.WriteElementString("ReturnPumpRunsInARow", ReturnPumpRunsInARow.ToString());
                            xmlTextWriter.WriteElementString("ReturnPumpRunsInARowInternal", ReturnPumpRunsInARowInternal.ToString());
                            xmlTextWriter.WriteElementString("MMRC_LEVEL", MMRC_LEVEL.ToString());
                            xmlTextWriter.WriteElementString("MinMaxInIntervalCheck", MinMaxInIntervalCheck.ToString());
                            xmlTextWriter.WriteElementString("PyruvatePreclinicalLinearityLimit", PyruvatePreclinicalLinearityLimit.ToString());
                            xmlTextWriter.WriteElementString("NetworkErrorsLog", NetworkErrorsLog.ToString());
                            xmlTextWriter.WriteElementString("CliaNominalCLCALC", CliaNominalCLCALC.ToString());
                            xmlTextWriter.WriteElementString("CliaLevelsCalc", CliaLevelsCalc.ToString());
                            xmlTextWriter.WriteElementString("CliaNominalCLManualCalc", CliaNominalCLManualCalc.ToString());
                            xmlTextWriter.WriteElementString("CheckLotNumber", CheckLotNumber.ToString());
                            xmlTextWriter.WriteElementString("AutosaveServiceLogAtReagentSwitch", AutosaveServiceLogAtReagentSwitch.ToString());
                            xmlTextWriter.WriteElementString("ShowBrightnessIcon", ShowBrightnessIcon.ToString());
                            xmlTextWriter.WriteElementString("CLIAEnabled", CLIAEnabled.ToString());
                            xmlTextWriter.WriteElementString("ShutdownTimeStampPer24Hours", ShutdownTimeStampPer24Hours.ToString());
                            xmlTextWriter.WriteElementString("LogInvokeError", LogInvokeError.ToString());
                            xmlTextWriter.WriteElementString("ShowServiceCodeHelpText", ShowServiceCodeHelpText.ToString());
                            xmlTextWriter.WriteElementString("DebugActivated", DebugActivated.ToString());
                            xmlTextWriter.WriteElementString("DebugRestartIntervalHours", DebugRestartIntervalHours.ToString());
                            xmlTextWriter.WriteElementString("LastDebugClean", LastDebugClean.ToString());
                            xmlTextWriter.WriteElementString("DebugCleanInterval", DebugCleanIntervalDays.ToString());
                            xmlTextWriter.WriteElementString("PrintAsCSV", PrintAsCSV.ToString());
                            xmlTextWriter.WriteElementString("AutomaticCassetteStatus", AutomaticCassetteStatus.ToString());

                            // Analytes follow the plain settings in the same root element. For
                            // each analyte there is a Name, a Unit, and one CatheterLocation per
                            // column of parameterCatheter.
                            xmlTextWriter.WriteStartElement("Analytes"); // Child element
                            // Goes in Analytes.Name order and skips names that parameterAnalyte
                            // does not hold. Because parameterAnalyte is built from the same
                            // array, every name is normally found.
                            foreach (string analyteName in Analytes.Name)
                            {
                                Application.DoEvents();
                                int analyteIndex = FindAnalyte(analyteName);
                                if (analyteIndex >= 0)
                                {
                                    xmlTextWriter.WriteStartElement("Analyte"); // Child element
                                    xmlTextWriter.WriteElementString("Name", analyteName);
                                    // The two ratio analytes are saved with the unit text None
                                    // instead of their parameterAnalyte unit. On read, that text
                                    // is passed to the controller as their unit.
                                    if (analyteName == "LPRatio")
                                    {
                                        xmlTextWriter.WriteElementString("Unit", "None");
                                    }
                                    else if (analyteName == "LGRatio")
                                    {
                                        xmlTextWriter.WriteElementString("Unit", "None");
                                    }
                                    else
                                    {
                                        xmlTextWriter.WriteElementString("Unit", parameterAnalyte[analyteIndex].Unit);
                                    }
                                    // One element per column in table order. The names come from
                                    // this analyte's row, which UpdateCatheters just aligned with
                                    // the controller's locations.
                                    for (int j = 0; j < parameterCatheter.GetLength(1); j++)
                                    {
                                        xmlTextWriter.WriteStartElement("CatheterLocation"); // Child element
                                        xmlTextWriter.WriteElementString("Catheter", parameterCatheter[analyteIndex, j].Name);
                                        if (j >= 0)
                                        {
                                            // Order matters to DoReadXML. YScaleMin comes before
                                            // YScaleMax so the range check compares against this
                                            // location's minimum. AutomaticDecimals comes before
                                            // Decimals so the decimals are taken only when
                                            // automatic decimals are off. These doubles use the
                                            // current culture, while the reader parses them with
                                            // InvariantParse.
                                            xmlTextWriter.WriteElementString("YScaleMin", parameterCatheter[analyteIndex, j].YScaleMin.ToString());
                                            xmlTextWriter.WriteElementString("AutomaticDecimals", parameterCatheter[analyteIndex, j].AutomaticDecimals.ToString());
                                            xmlTextWriter.WriteElementString("YScaleMax", parameterCatheter[analyteIndex, j].YScaleMax.ToString());
                                            xmlTextWriter.WriteElementString("Decimals", parameterCatheter[analyteIndex, j].Decimals.ToString());
                                            xmlTextWriter.WriteElementString("UseNormalInterval", parameterCatheter[analyteIndex, j].UseNormalInterval.ToString());
                                            xmlTextWriter.WriteElementString("NormalIntervalMin", parameterCatheter[analyteIndex, j].NormalIntervalMin.ToString());
                                            xmlTextWriter.WriteElementString("NormalIntervalMax", parameterCatheter[analyteIndex, j].NormalIntervalMax.ToString());
                                        }
                                        xmlTextWriter.WriteEndElement();
                                    }
                                    xmlTextWriter.WriteEndElement();
                                }
                            }
                            xmlTextWriter.WriteEndElement();
                            xmlTextWriter.WriteEndDocument();
                        }
                        finally
                        {
                            // Closes the writer and its file even when writing throws, so the
                            // partial file is not held open.
                            xmlTextWriter.Close();
                        }
                    }
                    catch (Exception exception)
                    {
                        // Passes the same exception object up; the outer handler does the same, so
                        // every failure reaches the caller of WriteXML.
                        throw exception;
                    }
                    return;
                }
                catch (Exception exception2)
                {
                    throw exception2;
                }
            }
        }

        /// <summary>
        /// Reads from the SD card, or from subSDDir when it is given. It then refreshes the
        /// parameter form and sets ReadFirstTime, both even when the file is absent or unreadable.
        /// theIViewController must be set.
        /// </summary>
        public static bool ReadXML(string subSDDir)
        {
            // Returns true when the file named a location the controller did not have; that
            // location has then been added to the controller.
            bool addedLocation = false;
            // The first pass applies all settings and adds unknown locations, but it cannot store
            // their values because they have no column yet. UpdateCatheters then rebuilds the
            // table from the controller's current sorted locations. The second pass reads the
            // whole file again, so the new columns get their values.
            if (DoReadXML(subSDDir))
            {
                UpdateCatheters(GetCatheterLocationsSorted());
                // Everything is applied a second time, so setting events such as OnUnitRead and
                // OnGraphDisplayChanged fire again. The return value is ignored.
                DoReadXML(subSDDir);
                addedLocation = true;
            }

            // Raised on every call, even when no file was read, so the form is refilled from the
            // current values.
            OnParametersRead?.Invoke();
            ReadFirstTime = true;

            return addedLocation;
        }

        /// <summary>
        /// Same two-pass read as the overload above, using the given medium's default folder.
        /// </summary>
        public static bool ReadXML(XMLSource xmlSource)
        {
            bool addedLocation = false;
            if (DoReadXML(xmlSource))
            {
                UpdateCatheters(GetCatheterLocationsSorted());
                DoReadXML(xmlSource);
                addedLocation = true;
            }

            OnParametersRead?.Invoke();
            ReadFirstTime = true;

            return addedLocation;
        }

        /// <summary>
        /// A single pass with no table update, no OnParametersRead and no change to ReadFirstTime.
        /// Values for a location added during this read are not stored until another read happens
        /// after the table has grown.
        /// </summary>
        public static bool ReadXML(string subDir, XMLSource xmlSource)
        {
            return DoReadXML(subDir, xmlSource);
        }

        /// <summary>
        /// Default folder of the given medium.
        /// </summary>
        private static bool DoReadXML(XMLSource xmlSource)
        {
            return DoReadXML("", xmlSource);
        }
        /// <summary>
        /// subSDDir on the SD card, or the default SD folder when it is empty.
        /// </summary>
        private static bool DoReadXML(string subSDDir)
        {
            return DoReadXML(subSDDir, XMLSource.SDCard);
        }

        /// <summary>
        /// Applies each element of the settings file to the matching static field and returns true
        /// if it added a catheter location to the controller. A missing, locked or malformed file
        /// is swallowed: nothing is applied and false is returned. When an exception escapes
        /// partway, elements already applied stay applied, later ones are skipped, and the result
        /// reports any location added so far.
        /// </summary>
        private static bool DoReadXML(string subSDDir, XMLSource xmlSource)
        {

            // Hours and Minutes collect the two DailyPrintTime parts across separate elements.
            // analyteName and unit carry over from one Analyte element to the next.
            int catheterIndex, analyte;
            string analyteName = "";
            int Hours = 0;
            int Minutes = 0;
            string unit = "?";
            XmlTextReader xmlTextReader = null;
            // Becomes true only when a Catheter name is unknown and a controller is set to receive
            // it.
            bool addedLocation = false;

            // This default is used for SMC, and it is also kept for NetworkStore while
            // UseNetworkStore is off.
            string fullFileName = Path.Combine("C:\\PELNOVIK", XML_FILE);
            // Shared with WriteXML, so a read never sees a file that is half written by this
            // process.
            lock (GetUniqueInstance())
            {
                switch (xmlSource)
                {
                    case XMLSource.SDCard:
                        if (subSDDir != "")
                        {
                            fullFileName = Path.Combine(subSDDir, XML_FILE);
                        }
                        else
                        {
                            fullFileName = Path.Combine("C:\\PELNOVIK\\SDMEMORY\\", XML_FILE);
                        }
                        break;
                    case XMLSource.USB:

                        // A non-empty subSDDir replaces the USB store folder.
                        fullFileName = Path.Combine(subSDDir != "" ? subSDDir : CommonConstants.USB_STORE, XML_FILE);
                        break;
                    // Unlike WriteXML, subSDDir is not used for the network store.
                    case XMLSource.NetworkStore:
                        if (UseNetworkStore)
                            fullFileName = Path.Combine(NetworkStore, XML_FILE);
                        break;
                    case XMLSource.SMC:
                        fullFileName = Path.Combine("C:\\PELNOVIK", XML_FILE);
                        break;
                }



                XmlDocument xmlDocument = new XmlDocument();
                try
                {
                    // Opened as a file: a string is taken as a URL, which turns the device path into another name under Mono.
                    xmlTextReader = new XmlTextReader(File.OpenRead(fullFileName));
                    // A file that contains a DTD raises XmlException during Load. The catch below
                    // swallows it, so nothing is applied.
                    xmlTextReader.DtdProcessing = DtdProcessing.Prohibit;
                    xmlDocument.Load(xmlTextReader);
                    // Walks the root element's children in file order; most settings can appear in
                    // any order. Names without a case are ignored. Cases that do not catch their
                    // own exceptions end the loop, and the rest of the file is then not read.
                    foreach (XmlNode xmlNode in xmlDocument.DocumentElement.ChildNodes)
                    {
                        string text = xmlNode.Name;
                        switch (text)
                        {
                            // Only the nine names below are taken; other text keeps the current
                            // TimeScale. An empty element has no FirstChild, and the exception is
                            // not caught in this case, so it ends the whole read. AnalysisOrder
                            // and Protocol behave the same way.
                            case "TimeScale":
                                text = xmlNode.FirstChild.Value;
                                switch (text)
                                {
                                    case "hours1":
                                        TimeScale = XIntervalEnum.hours1;
                                        break;
                                    case "hours2":
                                        TimeScale = XIntervalEnum.hours2;
                                        break;
                                    case "hours4":
                                        TimeScale = XIntervalEnum.hours4;
                                        break;
                                    case "hours6":
                                        TimeScale = XIntervalEnum.hours6;
                                        break;
                                    case "hours12":
                                        TimeScale = XIntervalEnum.hours12;
                                        break;
                                    case "hours24":
                                        TimeScale = XIntervalEnum.hours24;
                                        break;
                                    case "hours48":
                                        TimeScale = XIntervalEnum.hours48;
                                        break;
                                    case "hours72":
                                        TimeScale = XIntervalEnum.hours72;
                                        break;
                                    case "hours96":
                                        TimeScale = XIntervalEnum.hours96;
                                        break;
                                    default:
                                        break;
                                }
                                break;
                            case "AnalysisOrder":
                                text = xmlNode.FirstChild.Value;
                                switch (text)
                                {
                                    case RennodexParameters.TimeOrder:
                                        AnalysisOrder = RennodexParameters.TimeOrder;
                                        break;
                                    case RennodexParameters.RandomOrder:
                                        AnalysisOrder = RennodexParameters.RandomOrder;
                                        break;
                                    default:
                                        AnalysisOrder = NormalOrder;
                                        break;
                                }
                                break;
                            // Matches the enum names WriteXML writes; XML and any unknown name
                            // give XML.
                            case "Protocol":
                                text = xmlNode.FirstChild.Value;
                                switch (text)
                                {
                                    case "MILEDEX_EXT":
                                        Protocol = ExportProtocolEnum.MILEDEX_EXT;
                                        break;
                                    case "ASTM":
                                        Protocol = ExportProtocolEnum.ASTM;
                                        break;
                                    default:
                                        Protocol = ExportProtocolEnum.XML;
                                        break;
                                }
                                break;
                            // int.Parse accepts negatives and zero here with no range check; only
                            // non-numeric text falls back to 60.
                            case "BatchInterval":
                                try
                                {
                                    BatchInterval = int.Parse(xmlNode.FirstChild.Value);
                                }
                                catch
                                {
                                    BatchInterval = 60;
                                }
                                break;
                            case "NrOfPatientPositions":
                                try
                                {
                                    // For example, "5" is stored, "12" keeps the previous value,
                                    // and "abc" gives 8.
                                    int tmp = int.Parse(xmlNode.FirstChild.Value);
                                    if (tmp > 0 && tmp < 9)
                                        NrOfPatientPositions = tmp;
                                }
                                catch
                                {
                                    NrOfPatientPositions = 8;
                                }
                                break;
                            case "FadingValue":
                                try
                                {
                                    FadingValue = int.Parse(xmlNode.FirstChild.Value);
                                }
                                catch
                                {
                                    FadingValue = 90;
                                }
                                break;
                            case "FadingTrend":
                                try
                                {
                                    FadingTrend = int.Parse(xmlNode.FirstChild.Value);
                                }
                                catch
                                {
                                    FadingTrend = 180;
                                }
                                break;
                            case "StartingHour":
                                try
                                {
                                    StartingHour = int.Parse(xmlNode.FirstChild.Value);
                                }
                                catch
                                {
                                    StartingHour = 0;
                                }
                                break;
                            // Off-by-default pattern, repeated for most flags below: only the
                            // exact text True, as bool.ToString writes it, gives true. "true",
                            // "False", other text, and an empty element all give false. With an
                            // empty element, false has already been assigned when FirstChild
                            // throws, and the empty catch keeps it.
                            case "AutomaticPrintOut":
                                try
                                {
                                    AutomaticPrintOut = false;
                                    if (xmlNode.FirstChild.Value == "True")
                                    {
                                        AutomaticPrintOut = true;
                                    }
                                }
                                catch { }
                                break;
                            // Each part rebuilds the span from both locals, so order does not
                            // matter. For example, hour 14 then minute 30 gives 14:00, then 14:30.
                            // Minute 30 first gives 0:30, then 14:30.
                            case "DailyPrintTimeHour":
                                try
                                {
                                    Hours = int.Parse(xmlNode.FirstChild.Value);
                                    DailyPrintTime = TimeSpan.FromHours(Hours);
                                    DailyPrintTime = DailyPrintTime.Add(TimeSpan.FromMinutes(Minutes));
                                }
                                catch
                                {
                                    Hours = 0;
                                }
                                break;
                            case "DailyPrintTimeMinute":
                                try
                                {
                                    Minutes = int.Parse(xmlNode.FirstChild.Value);
                                    DailyPrintTime = TimeSpan.FromHours(Hours);
                                    DailyPrintTime = DailyPrintTime.Add(TimeSpan.FromMinutes(Minutes));
                                }
                                catch
                                {
                                    Minutes = 0;
                                }
                                break;
                            case "Sound":
                                try
                                {
                                    Sound = false;
                                    if (xmlNode.FirstChild.Value == "True")
                                    {
                                        Sound = true;
                                    }
                                }
                                catch { }
                                break;
                            case "TrendReminder":
                                try
                                {
                                    TrendReminder = false;
                                    if (xmlNode.FirstChild.Value == "True")
                                    {
                                        TrendReminder = true;
                                    }
                                }
                                catch { }
                                break;
                            case "OutsideNormalIntervalIndicator":
                                try
                                {
                                    OutsideNormalIntervalIndicator = false;
                                    if (xmlNode.FirstChild.Value == "True")
                                    {
                                        OutsideNormalIntervalIndicator = true;
                                    }
                                }
                                catch { }
                                break;
                            case "ClickFile":
                                try
                                {
                                    ClickFile = xmlNode.FirstChild.Value;
                                }
                                catch { ClickFile = "menusel.wav"; }
                                break;
                            case "SendDataToHost":
                                try
                                {
                                    SendDataToHost = false;
                                    if (xmlNode.FirstChild.Value == "True")
                                    {
                                        SendDataToHost = true;
                                    }
                                }
                                catch { }
                                break;
                            case "RemoteDataHost":
                                try
                                {
                                    RemoteDataHost = xmlNode.FirstChild.Value.ToString();
                                }
                                catch { RemoteDataHost = ""; }
                                break;
                            case "RemoteDataPort":
                                try
                                {
                                    RemoteDataPort = xmlNode.FirstChild.Value.ToString();
                                }
                                catch { RemoteDataPort = ""; }
                                break;
                            case "SendDataOnSerialPort":
                                try
                                {
                                    SendDataOnSerialPort = false;
                                    if (xmlNode.FirstChild.Value == "True")
                                    {
                                        SendDataOnSerialPort = true;
                                    }
                                }
                                catch { }
                                break;
                            case "SendLogToHost":
                                try
                                {
                                    SendLogToHost = false;
                                    if (xmlNode.FirstChild.Value == "True")
                                    {
                                        SendLogToHost = true;
                                    }
                                }
                                catch { }
                                break;
                            case "RemoteLogHost":
                                try
                                {
                                    RemoteLogHost = xmlNode.FirstChild.Value.ToString();
                                }
                                catch { RemoteLogHost = ""; }
                                break;
                            case "RemoteLogPort":
                                try
                                {
                                    RemoteLogPort = xmlNode.FirstChild.Value.ToString();
                                }
                                catch { RemoteLogPort = ""; }
                                break;
                            case "AutomaticallyReconnectToNetwork":
                                try
                                {
                                    AutomaticallyReconnectToNetwork = false;
                                    if (xmlNode.FirstChild.Value == "True")
                                    {
                                        AutomaticallyReconnectToNetwork = true;
                                    }
                                }
                                catch { }
                                break;
                            case "NetworkStore":
                                try
                                {
                                    NetworkStore = xmlNode.FirstChild.Value.ToString();
                                }
                                catch { NetworkStore = ""; }
                                break;
                            case "UseNetworkStore":
                                try
                                {
                                    UseNetworkStore = false;
                                    if (xmlNode.FirstChild.Value == "True")
                                    {
                                        UseNetworkStore = true;
                                    }
                                }
                                catch { }
                                break;
                            case "MicrovialType":
                                try
                                {
                                    MicrovialType = xmlNode.FirstChild.Value.ToString();
                                }
                                catch { MicrovialType = MicroVialString; }
                                break;
                            case "UseCassetteCode":
                                try
                                {
                                    UseCassetteCode = false;
                                    if (xmlNode.FirstChild.Value == "True")
                                    {
                                        UseCassetteCode = true;
                                    }
                                }
                                catch { }
                                break;
                            case "AutoControlRunAtReagentChange":
                                try
                                {
                                    AutoControlRunAtReagentChange = false;
                                    if (xmlNode.FirstChild.Value == "True")
                                    {
                                        AutoControlRunAtReagentChange = true;
                                    }
                                }
                                catch { }
                                break;

                            case "AutoControlRunAfterCalibration":
                                try
                                {
                                    AutoControlRunAfterCalibration = false;
                                    if (xmlNode.FirstChild.Value == "True")
                                    {
                                        AutoControlRunAfterCalibration = true;
                                    }
                                }
                                catch { }
                                break;

                            case "UseVialID":
                                try
                                {
                                    UseVialID = false;
                                    if (xmlNode.FirstChild.Value == "True")
                                    {
                                        UseVialID = true;
                                    }
                                }
                                catch { }
                                break;
                            case "LogErrors":
                                try
                                {
                                    LogErrors = false;
                                    if (xmlNode.FirstChild.Value == "True")
                                    {
                                        LogErrors = true;
                                    }
                                }
                                catch { }
                                break;
                            case "LogRunInfo":
                                try
                                {
                                    LogRunInfo = false;
                                    if (xmlNode.FirstChild.Value == "True")
                                    {
                                        LogRunInfo = true;
                                    }
                                }
                                catch { }
                                break;
                            // Goes through the property setter, which writes the backing field
                            // whatever AutoControlRunAfterCalibration holds. A file value of "6"
                            // gives 6 hours.
                            case "AutoControlRunRegularlyInterval":
                                try
                                {
                                    AutoControlRunRegularlyInterval = TimeSpan.FromHours(
                                        int.Parse(xmlNode.FirstChild.Value));
                                }
                                catch
                                {
                                    AutoControlRunRegularlyInterval = TimeSpan.FromHours(6);
                                }
                                break;

                            // The stored text is not examined: the element's presence alone sets
                            // true.
                            case "UseSIP":
                                try
                                {
                                    UseSIP = true;
                                }
                                catch { }
                                break;
                            // On-by-default pattern, used for several flags below: any text other
                            // than the exact False gives true, and an empty element also gives
                            // true through the catch.
                            case "LockAnalysisPositions":
                                try
                                {
                                    LockAnalysisPositions = true;
                                    if (xmlNode.FirstChild.Value == "False")
                                    {
                                        LockAnalysisPositions = false;
                                    }
                                }
                                catch
                                {
                                    LockAnalysisPositions = true;
                                }
                                break;
                            case "ConfirmBottle":
                                try
                                {
                                    ConfirmBottle = false;
                                    if (xmlNode.FirstChild.Value == "True")
                                    {
                                        ConfirmBottle = true;
                                    }
                                }
                                catch { }
                                break;

                            case "CalibrationInterval":
                                try
                                {
                                    CalibrationInterval = TimeSpan.FromHours(
                                        int.Parse(xmlNode.FirstChild.Value));
                                }
                                catch
                                {
                                    CalibrationInterval = TimeSpan.FromHours(6);
                                }
                                break;
                            case "StartInRemoteMode":
                                try
                                {
                                    StartInRemoteMode = true;
                                    if (xmlNode.FirstChild.Value == "False")
                                    {
                                        StartInRemoteMode = false;
                                    }
                                }
                                catch
                                {
                                    StartInRemoteMode = true;
                                }
                                break;
                            case "StartFTP":
                                try
                                {
                                    StartFTP = false;
                                    if (xmlNode.FirstChild.Value == "True")
                                    {
                                        StartFTP = true;
                                    }
                                }
                                catch
                                {
                                    StartFTP = false;
                                }
                                break;

                            case "TemperatureInCelsius":
                                try
                                {
                                    TemperatureInCelsius = true;
                                    if (xmlNode.FirstChild.Value == "False")
                                    {
                                        TemperatureInCelsius = false;
                                    }
                                }
                                catch
                                {
                                    TemperatureInCelsius = true;
                                }
                                break;

                            case "PrinterAskBeforePrinting":
                                try
                                {
                                    PrinterAskBeforePrinting = false;
                                    if (xmlNode.FirstChild.Value == "True")
                                    {
                                        PrinterAskBeforePrinting = true;
                                    }
                                }
                                catch
                                {
                                    PrinterAskBeforePrinting = false;
                                }
                                break;
                            case "DelayBeforeAutomaticScroll":
                                try
                                {
                                    DelayBeforeAutomaticScroll = int.Parse(xmlNode.FirstChild.Value);
                                }
                                catch { DelayBeforeAutomaticScroll = 60; }
                                break;

                            // These assignments go through the property setters, which also update
                            // XYPoint and raise OnGraphDisplayChanged to redraw the graphs.
                            case "ShowOutsideReportableRanges":
                                try
                                {
                                    // For the text False, the setter runs twice, first true and
                                    // then false. OnGraphDisplayChanged therefore fires twice, and
                                    // XYPoint briefly holds true.
                                    ShowOutsideReportableRanges = true;
                                    if (xmlNode.FirstChild.Value == "False")
                                    {
                                        ShowOutsideReportableRanges = false;
                                    }
                                }
                                catch
                                {
                                    ShowOutsideReportableRanges = true;
                                }
                                break;
                            case "ShowAboveLinearityInterval":
                                try
                                {
                                    ShowAboveLinearityInterval = true;
                                    if (xmlNode.FirstChild.Value == "False")
                                    {
                                        ShowAboveLinearityInterval = false;
                                    }
                                }
                                catch
                                {
                                    ShowAboveLinearityInterval = true;
                                }
                                break;
                            case "ShowUnderDetectionLimit":
                                try
                                {
                                    ShowUnderDetectionLimit = true;
                                    if (xmlNode.FirstChild.Value == "False")
                                    {
                                        ShowUnderDetectionLimit = false;
                                    }
                                }
                                catch
                                {
                                    ShowUnderDetectionLimit = true;
                                }
                                break;
                            case "ShowCellTemperature":
                                try
                                {
                                    ShowCellTemperature = false;
                                    if (xmlNode.FirstChild.Value == "True")
                                    {
                                        ShowCellTemperature = true;
                                    }
                                }
                                catch
                                {
                                    ShowCellTemperature = false;
                                }
                                break;

                            case "CellTemperatureOffset":
                                try
                                {
                                    // For example, "-0,25" and "-0.25" both read as -0.25. Text
                                    // GetDouble cannot parse gives the default it is passed.
                                    CellTemperatureOffset = GetDouble(xmlNode.FirstChild.Value, -0.25);
                                }
                                catch { CellTemperatureOffset = -0.25; }
                                break;
                            case "CellTemperatureTooLow":
                                try
                                {
                                    CellTemperatureTooLow = GetDouble(xmlNode.FirstChild.Value, 36.4);
                                }
                                catch { CellTemperatureTooLow = 36.4; }
                                break;
                            case "CellTemperatureTooHigh":
                                try
                                {
                                    CellTemperatureTooHigh = GetDouble(xmlNode.FirstChild.Value, 38.4);
                                }
                                catch { CellTemperatureTooHigh = 38.4; }
                                break;

                            // Any text other than False gives true, while an empty element gives
                            // false through the catch.
                            case "DataStructureHidden":
                                try
                                {
                                    DataStructureHidden = true;
                                    if (xmlNode.FirstChild.Value == "False")
                                    {
                                        DataStructureHidden = false;
                                    }
                                }
                                catch
                                {
                                    DataStructureHidden = false;
                                }
                                break;
                            // Always and Never are recognised; every other text, RuledByCLIA
                            // included, ends as RuledByCLIA.
                            case "AddToLogfile":
                                try
                                {
                                    AddToLogfile = AddToLogfileEnum.RuledByCLIA;
                                    if (xmlNode.FirstChild.Value.Equals(AddToLogfileEnum.Always.ToString()))
                                    {
                                        AddToLogfile = AddToLogfileEnum.Always;
                                    }
                                    else if (xmlNode.FirstChild.Value.Equals(AddToLogfileEnum.Never.ToString()))
                                    {
                                        AddToLogfile = AddToLogfileEnum.Never;
                                    }
                                }
                                catch { AddToLogfile = AddToLogfileEnum.RuledByCLIA; }
                                break;
                            case "SuppressTime":
                                try
                                {
                                    SuppressTime = int.Parse(xmlNode.FirstChild.Value);
                                }
                                catch { SuppressTime = 60; }
                                break;
                            // Always and Never are recognised; everything else, Ask included,
                            // gives Ask.
                            case "ResetCalibrationHistory":
                                try
                                {
                                    ResetCalibrationHistory = ResetCalibrationHistoryEnum.Ask;
                                    if (xmlNode.FirstChild.Value.Equals(ResetCalibrationHistoryEnum.Always.ToString()))
                                    {
                                        ResetCalibrationHistory = ResetCalibrationHistoryEnum.Always;
                                    }
                                    else if (xmlNode.FirstChild.Value.Equals(ResetCalibrationHistoryEnum.Never.ToString()))
                                    {
                                        ResetCalibrationHistory = ResetCalibrationHistoryEnum.Never;
                                    }
                                }
                                catch { ResetCalibrationHistory = ResetCalibrationHistoryEnum.Ask; }
                                break;
                            // Each day name, EveryDay, EveryMonth and Never are compared in turn;
                            // unmatched text keeps the Never set first.
                            case "MoveCLIAAt":
                                try
                                {
                                    MoveCLIAAt = MoveCLIAAtEnum.Never;
                                    if (xmlNode.FirstChild.Value.Equals(MoveCLIAAtEnum.EveryDay.ToString()))
                                    {
                                        MoveCLIAAt = MoveCLIAAtEnum.EveryDay;
                                    }
                                    else if (xmlNode.FirstChild.Value.Equals(MoveCLIAAtEnum.Sunday.ToString()))
                                    {
                                        MoveCLIAAt = MoveCLIAAtEnum.Sunday;
                                    }
                                    else if (xmlNode.FirstChild.Value.Equals(MoveCLIAAtEnum.Monday.ToString()))
                                    {
                                        MoveCLIAAt = MoveCLIAAtEnum.Monday;
                                    }
                                    else if (xmlNode.FirstChild.Value.Equals(MoveCLIAAtEnum.Tuesday.ToString()))
                                    {
                                        MoveCLIAAt = MoveCLIAAtEnum.Tuesday;
                                    }
                                    else if (xmlNode.FirstChild.Value.Equals(MoveCLIAAtEnum.Wednesday.ToString()))
                                    {
                                        MoveCLIAAt = MoveCLIAAtEnum.Wednesday;
                                    }
                                    else if (xmlNode.FirstChild.Value.Equals(MoveCLIAAtEnum.Thursday.ToString()))
                                    {
                                        MoveCLIAAt = MoveCLIAAtEnum.Thursday;
                                    }
                                    else if (xmlNode.FirstChild.Value.Equals(MoveCLIAAtEnum.Friday.ToString()))
                                    {
                                        MoveCLIAAt = MoveCLIAAtEnum.Friday;
                                    }
                                    else if (xmlNode.FirstChild.Value.Equals(MoveCLIAAtEnum.Saturday.ToString()))
                                    {
                                        MoveCLIAAt = MoveCLIAAtEnum.Saturday;
                                    }
                                    else if (xmlNode.FirstChild.Value.Equals(MoveCLIAAtEnum.EveryMonth.ToString()))
                                    {
                                        MoveCLIAAt = MoveCLIAAtEnum.EveryMonth;
                                    }
                                    else if (xmlNode.FirstChild.Value.Equals(MoveCLIAAtEnum.Never.ToString()))
                                    {
                                        MoveCLIAAt = MoveCLIAAtEnum.Never;
                                    }
                                }
                                catch { MoveCLIAAt = MoveCLIAAtEnum.Never; }
                                break;
                            case "SampleInjections":
                                try
                                {
                                    SampleInjections = int.Parse(xmlNode.FirstChild.Value);
                                }
                                catch { SampleInjections = 1; }
                                break;
                            case "IncludeResultsInCLIALog":
                                try
                                {
                                    IncludeResultsInCLIALog = false;
                                    if (xmlNode.FirstChild.Value == "True")
                                    {
                                        IncludeResultsInCLIALog = true;
                                    }
                                }
                                catch { IncludeResultsInCLIALog = false; }
                                break;
                            case "ForceFan":
                                try
                                {
                                    ForceFan = int.Parse(xmlNode.FirstChild.Value);
                                }
                                catch { ForceFan = 1; }
                                break;

                            // Only Ask is recognised; any other text gives RuledByCLIA.
                            case "ChangeID":
                                try
                                {
                                    ChangeID = ChangeIDEnum.RuledByCLIA;
                                    if (xmlNode.FirstChild.Value.Equals(ChangeIDEnum.Ask.ToString()))
                                    {
                                        ChangeID = ChangeIDEnum.Ask;
                                    }
                                }
                                catch { ChangeID = ChangeIDEnum.RuledByCLIA; }
                                break;
                            case "FocusOnVialIDWhenVialInserted":
                                try
                                {
                                    FocusOnVialIDWhenVialInserted = false;
                                    if (xmlNode.FirstChild.Value == "True")
                                    {
                                        FocusOnVialIDWhenVialInserted = true;
                                    }
                                }
                                catch { FocusOnVialIDWhenVialInserted = false; }
                                break;
                            case "UseBarcodeScanner":
                                try
                                {
                                    UseBarcodeScanner = false;
                                    if (xmlNode.FirstChild.Value == "True")
                                    {
                                        UseBarcodeScanner = true;
                                    }
                                }
                                catch { UseBarcodeScanner = false; }
                                break;
                            case "SecondCalibrationDelay":
                                try
                                {
                                    SecondCalibrationDelay = int.Parse(xmlNode.FirstChild.Value);
                                }
                                catch { SecondCalibrationDelay = 40; }
                                break;
                            case "AirGapIssueShowInServiceLog":
                                try
                                {
                                    AirGapIssueShowInServiceLog = false;
                                    if (xmlNode.FirstChild.Value == "True")
                                    {
                                        AirGapIssueShowInServiceLog = true;
                                    }
                                }
                                catch { AirGapIssueShowInServiceLog = false; }
                                break;
                            case "AirGapIssueProcess":
                                try
                                {
                                    AirGapIssueProcess = false;
                                    if (xmlNode.FirstChild.Value == "True")
                                    {
                                        AirGapIssueProcess = true;
                                    }
                                }
                                catch { AirGapIssueProcess = false; }
                                break;
                            case "ScreenSaver":
                                try
                                {
                                    ScreenSaver = int.Parse(xmlNode.FirstChild.Value);
                                }
                                catch { ScreenSaver = 0; }
                                break;
                            case "QCDataLog":
                                try
                                {
                                    QCDataLog = false;
                                    if (xmlNode.FirstChild.Value == "True")
                                    {
                                        QCDataLog = true;
                                    }
                                }
                                catch { QCDataLog = false; }
                                break;
                            // Only Normal is recognised; everything else gives PreClinical.
                            case "DefaultLinearityIntervalPyruvate":
                                try
                                {
                                    DefaultLinearityIntervalPyruvate = LinearityIntervalEnum.PreClinical;
                                    if (xmlNode.FirstChild.Value.Equals(LinearityIntervalEnum.Normal.ToString()))
                                    {
                                        DefaultLinearityIntervalPyruvate = LinearityIntervalEnum.Normal;
                                    }
                                }
                                catch { DefaultLinearityIntervalPyruvate = LinearityIntervalEnum.PreClinical; }
                                break;
                            case "ArchiveLimitMonths":
                                try
                                {
                                    ArchiveLimitMonths = uint.Parse(xmlNode.FirstChild.Value);
                                }
                                catch { ArchiveLimitMonths = 6; }
                                break;
                            case "ASTMQC":
                                try
                                {
                                    ASTMQC = false;
                                    if (xmlNode.FirstChild.Value == "True")
                                    {
                                        ASTMQC = true;
                                    }
                                }
                                catch { ASTMQC = false; }
                                break;

                            case "HideReturnPumpRI":
                                try
                                {
                                    HideReturnPumpRI = false;
                                    if (xmlNode.FirstChild.Value == "True")
                                    {
                                        HideReturnPumpRI = true;
                                    }
                                }
                                catch { HideReturnPumpRI = false; }
                                break;
                            case "TipVolume":
                                try
                                {
                                    TipVolume = uint.Parse(xmlNode.FirstChild.Value);
                                }
                                catch { TipVolume = 0; }
                                break;
                            case "RinsingFluidWarning":
                                try
                                {
                                    RinsingFluidWarning = uint.Parse(xmlNode.FirstChild.Value);
                                }
                                catch { RinsingFluidWarning = 0; }
                                break;
                            case "ReturnPumpSpeedHigh":
                                try
                                {
                                    ReturnPumpSpeedHigh = uint.Parse(xmlNode.FirstChild.Value);
                                }
                                catch { ReturnPumpSpeedHigh = 80; }
                                break;
                            case "AdmissionChangeAllow":
                                try
                                {
                                    AdmissionChangeAllow = false;
                                    if (xmlNode.FirstChild.Value == "True")
                                    {
                                        AdmissionChangeAllow = true;
                                    }
                                }
                                catch { AdmissionChangeAllow = false; }
                                break;
                            // Only True gives true from text, but an empty element gives true
                            // through the catch.
                            case "ServiceCodeProtection":
                                try
                                {
                                    ServiceCodeProtection = false;
                                    if (xmlNode.FirstChild.Value == "True")
                                    {
                                        ServiceCodeProtection = true;
                                    }
                                }
                                catch { ServiceCodeProtection = true; }
                                break;
                            case "ReturnPumpRunsInARow":
                                try
                                {
                                    ReturnPumpRunsInARow = int.Parse(xmlNode.FirstChild.Value);
                                }
                                catch { ReturnPumpRunsInARow = 180; }
                                break;
                            case "ReturnPumpRunsInARowInternal":
                                try
                                {
                                    ReturnPumpRunsInARowInternal = int.Parse(xmlNode.FirstChild.Value);
                                }
                                catch { ReturnPumpRunsInARowInternal = 3; }
                                break;
                            case "MMRC_LEVEL":
                                try
                                {
                                    MMRC_LEVEL = GetDouble(xmlNode.FirstChild.Value, 5.0);
                                }
                                catch { MMRC_LEVEL = 5.0; }
                                break;
                            // Only True gives true from text, but an empty element gives true
                            // through the catch.
                            case "MinMaxInIntervalCheck":
                                try
                                {
                                    MinMaxInIntervalCheck = false;
                                    if (xmlNode.FirstChild.Value == "True")
                                    {
                                        MinMaxInIntervalCheck = true;
                                    }
                                }
                                catch { MinMaxInIntervalCheck = true; }
                                break;
                            case "PyruvatePreclinicalLinearityLimit":
                                try
                                {
                                    PyruvatePreclinicalLinearityLimit = uint.Parse(xmlNode.FirstChild.Value);
                                }
                                catch { PyruvatePreclinicalLinearityLimit = 300; }
                                break;
                            case "NetworkErrorsLog":
                                try
                                {
                                    NetworkErrorsLog = false;
                                    if (xmlNode.FirstChild.Value == "True")
                                    {
                                        NetworkErrorsLog = true;
                                    }
                                }
                                catch { NetworkErrorsLog = false; }
                                break;
                            // On-by-default when the element is present: any text except False
                            // turns it on. A file without this element leaves the start value of
                            // false.
                            case "CliaNominalCLCALC":
                                try
                                {
                                    CliaNominalCLCALC = true;
                                    if (xmlNode.FirstChild.Value == "False")
                                    {
                                        CliaNominalCLCALC = false;
                                    }
                                }
                                catch { CliaNominalCLCALC = true; }
                                break;
                            case "CliaLevelsCalc":
                                try
                                {
                                    CliaLevelsCalc = false;
                                    if (xmlNode.FirstChild.Value == "True")
                                    {
                                        CliaLevelsCalc = true;
                                    }
                                }
                                catch { CliaLevelsCalc = false; }
                                break;
                            case "CliaNominalCLManualCalc":
                                try
                                {
                                    CliaNominalCLManualCalc = false;
                                    if (xmlNode.FirstChild.Value == "True")
                                    {
                                        CliaNominalCLManualCalc = true;
                                    }
                                }
                                catch { CliaNominalCLManualCalc = false; }
                                break;
                            case "CheckLotNumber":
                                try
                                {
                                    CheckLotNumber = true;
                                    if (xmlNode.FirstChild.Value == "False")
                                    {
                                        CheckLotNumber = false;
                                    }
                                }
                                catch { CheckLotNumber = true; }
                                break;
                            case "AutosaveServiceLogAtReagentSwitch":
                                try
                                {
                                    AutosaveServiceLogAtReagentSwitch = true;
                                    if (xmlNode.FirstChild.Value == "False")
                                    {
                                        AutosaveServiceLogAtReagentSwitch = false;
                                    }
                                }
                                catch { AutosaveServiceLogAtReagentSwitch = true; }
                                break;
                            case "ShowBrightnessIcon":
                                try
                                {
                                    ShowBrightnessIcon = false;
                                    if (xmlNode.FirstChild.Value == "True")
                                    {
                                        ShowBrightnessIcon = true;
                                    }
                                }
                                catch { ShowBrightnessIcon = false; }
                                break;
                            case "CLIAEnabled":
                                try
                                {
                                    CLIAEnabled = false;
                                    if (xmlNode.FirstChild.Value == "True")
                                    {
                                        CLIAEnabled = true;
                                    }
                                }
                                catch { CLIAEnabled = false; }
                                break;
                            case "ShutdownTimeStampPer24Hours":
                                try
                                {
                                    ShutdownTimeStampPer24Hours = uint.Parse(xmlNode.FirstChild.Value);
                                }
                                catch { ShutdownTimeStampPer24Hours = 3; }
                                break;
                            case "LogInvokeError":
                                try
                                {
                                    LogInvokeError = false;
                                    if (xmlNode.FirstChild.Value == "True")
                                    {
                                        LogInvokeError = true;
                                    }
                                }
                                catch { LogInvokeError = false; }
                                break;
                            case "ShowServiceCodeHelpText":
                                try
                                {
                                    ShowServiceCodeHelpText = false;
                                    if (xmlNode.FirstChild.Value == "True")
                                    {
                                        ShowServiceCodeHelpText = true;
                                    }
                                }
                                catch { ShowServiceCodeHelpText = false; }
                                break;
                            case "DebugActivated":
                                try
                                {
                                    DebugActivated = false;
                                    if (xmlNode.FirstChild.Value == "True")
                                    {
                                        DebugActivated = true;
                                    }
                                }
                                catch { DebugActivated = false; }
                                break;
                            case "DebugRestartIntervalHours":
                                try
                                {
                                    DebugRestartIntervalHours = uint.Parse(xmlNode.FirstChild.Value);
                                }
                                catch { DebugRestartIntervalHours = 12; }
                                break;
                            case "LastDebugClean":
                                try
                                {
                                    // Parsed with the current culture, matching how WriteXML
                                    // formats it.
                                    LastDebugClean = DateTime.Parse(xmlNode.FirstChild.Value);
                                }
                                catch { LastDebugClean = DateTime.Now; }
                                break;
                            case "DebugCleanInterval":
                                try
                                {
                                    DebugCleanIntervalDays = uint.Parse(xmlNode.FirstChild.Value);
                                }
                                catch { DebugCleanIntervalDays = 90; }
                                break;
                            case "PrintAsCSV":
                                try
                                {
                                    PrintAsCSV = false;
                                    if (xmlNode.FirstChild.Value == "True")
                                    {
                                        PrintAsCSV = true;
                                    }
                                }
                                catch { PrintAsCSV = false; }
                                break;
                            case "AutomaticCassetteStatus":
                                try
                                {
                                    AutomaticCassetteStatus = false;
                                    if (xmlNode.FirstChild.Value == "True")
                                    {
                                        AutomaticCassetteStatus = true;
                                    }
                                }
                                catch { AutomaticCassetteStatus = false; }
                                break;

                            // Each child is one Analyte element. Its Name has to come first,
                            // because the other children are applied only once the analyte index
                            // is known.
                            case "Analytes":
                                foreach (XmlNode xmlNodeChild in xmlNode.ChildNodes)
                                {
                                    // Reset for each Analyte element, so values placed before its
                                    // Name are skipped. A name that FindAnalyte cannot find also
                                    // leaves -1, and that analyte's catheter values are ignored.
                                    analyte = -1;
                                    foreach (XmlNode xmlNodeChild2 in xmlNodeChild.ChildNodes)
                                    {
                                        text = xmlNodeChild2.Name;
                                        switch (text)
                                        {
                                            case "Name":
                                                // An empty Name element throws here without a local
                                                // catch and ends the whole read.
                                                analyteName = xmlNodeChild2.FirstChild.Value;
                                                analyte = FindAnalyte(analyteName);
                                                break;
                                            case "Unit":
                                                // Passed to the controller even when the analyte
                                                // index is -1. With no controller set, the call
                                                // throws and ends the read, so ReadXML needs
                                                // theIViewController.
                                                unit = xmlNodeChild2.FirstChild.Value;
                                                theIViewController.SetDisplayUnitForAnalyte(analyteName,
                                                                                                       unit, true);
                                                OnUnitRead?.Invoke(analyteName, unit);
                                                break;
                                            case "CatheterLocation":
                                                // Both reset for each location, so values are stored
                                                // only after this location's Catheter element has
                                                // been matched.
                                                catheterIndex = -1;
                                                yMax = double.MaxValue;
                                                foreach (XmlNode xmlNodeChild3 in xmlNodeChild2.ChildNodes)
                                                {
                                                    string text2 = xmlNodeChild3.Name;
                                                    switch (text2)
                                                    {
                                                        case "Catheter":
                                                            // Looks the name up in row 0. This throws while
                                                            // parameterCatheter is null, so GetUniqueInstance
                                                            // must have built the table first.
                                                            catheterIndex = FindCatheter(xmlNodeChild3.FirstChild.Value);
                                                            if (catheterIndex == -1 && theIViewController != null)
                                                            {
                                                                // A location new to the controller is added there,
                                                                // and the GUI is told to refill its lists.
                                                                // catheterIndex stays -1, so this location's values
                                                                // are skipped on this pass; ReadXML's second pass
                                                                // stores them.
                                                                theIViewController.AddCatheterLocation(
                                                                    xmlNodeChild3.FirstChild.Value);
                                                                OnCatheterAdded?.Invoke();
                                                                addedLocation = true;
                                                            }
                                                            break;
                                                        case "UseNormalInterval":
                                                            if (analyte >= 0 && catheterIndex >= 0)
                                                            {
                                                                // Only the exact texts True and False change the
                                                                // flag; other text keeps it. An empty element throws
                                                                // without a local catch and ends the read.
                                                                switch (xmlNodeChild3.FirstChild.Value)
                                                                {
                                                                    case "True":
                                                                        parameterCatheter[analyte, catheterIndex].
                                                                            UseNormalInterval = true;
                                                                        break;
                                                                    case "False":
                                                                        parameterCatheter[analyte, catheterIndex].
                                                                            UseNormalInterval = false;
                                                                        break;
                                                                }
                                                            }
                                                            break;
                                                        case "NormalIntervalMax":
                                                            if (analyte >= 0 && catheterIndex >= 0)
                                                            {
                                                                try
                                                                {
                                                                    // Parse failure gives 7, and NormalIntervalMin
                                                                    // failure gives 3. Min and max are not compared with
                                                                    // each other.
                                                                    parameterCatheter[analyte, catheterIndex].
                                                                        NormalIntervalMax = InvariantParse.DoParse(xmlNodeChild3.FirstChild.Value);
                                                                }
                                                                catch
                                                                {
                                                                    parameterCatheter[analyte, catheterIndex].
                                                                        NormalIntervalMax = 7;
                                                                }
                                                            }
                                                            break;
                                                        case "NormalIntervalMin":
                                                            if (analyte >= 0 && catheterIndex >= 0)
                                                            {
                                                                try
                                                                {
                                                                    parameterCatheter[analyte, catheterIndex].
                                                                        NormalIntervalMin = InvariantParse.DoParse(xmlNodeChild3.FirstChild.Value);
                                                                }
                                                                catch
                                                                {
                                                                    parameterCatheter[analyte, catheterIndex].
                                                                        NormalIntervalMin = 3;
                                                                }
                                                            }
                                                            break;
                                                        case "YScaleMax":
                                                            if (analyte >= 0 && catheterIndex >= 0)
                                                            {
                                                                try
                                                                {
                                                                    // Taken only when it exceeds the yMin last read. For
                                                                    // example, min 2 then max 1.5 keeps the min at 2 and
                                                                    // sets the max to 10. The failed value still stays
                                                                    // in yMax for a YScaleMin that follows.
                                                                    yMax = InvariantParse.DoParse(xmlNodeChild3.FirstChild.Value);
                                                                    if (yMax > yMin)
                                                                    {
                                                                        parameterCatheter[analyte, catheterIndex].
                                                                            YScaleMax = yMax;
                                                                    }
                                                                    else
                                                                    {
                                                                        parameterCatheter[analyte, catheterIndex].
                                                                            YScaleMax = 10;
                                                                    }
                                                                }
                                                                catch
                                                                {
                                                                    parameterCatheter[analyte, catheterIndex].
                                                                        YScaleMax = 10;
                                                                }
                                                            }
                                                            break;
                                                        case "AutomaticDecimals":
                                                            if (analyte >= 0 && catheterIndex >= 0)
                                                            {
                                                                try
                                                                {
                                                                    // True only for the exact text True; an empty
                                                                    // element gives true through the catch.
                                                                    parameterCatheter[analyte, catheterIndex].
                                                                        AutomaticDecimals = xmlNodeChild3.FirstChild.
                                                                        Value.ToString().Equals("True");
                                                                }
                                                                catch
                                                                {
                                                                    parameterCatheter[analyte, catheterIndex].
                                                                        AutomaticDecimals = true;
                                                                }
                                                            }
                                                            break;
                                                        case "Decimals":
                                                            // Taken only when this cell's AutomaticDecimals is
                                                            // false at this point, which depends on that element
                                                            // being read first.
                                                            if (analyte >= 0 && catheterIndex >= 0 &&
                                                                parameterCatheter[analyte, catheterIndex].
                                                                    AutomaticDecimals == false)
                                                            {
                                                                try
                                                                {
                                                                    // Parsed as a double and truncated, so "2.7" gives
                                                                    // 2. Values outside 0 to 8 store -1, and text that
                                                                    // fails to parse stores 2.
                                                                    decimals = (int)InvariantParse.DoParse(xmlNodeChild3.FirstChild.Value);
                                                                    if (decimals <= 8 && decimals >= 0)
                                                                    {
                                                                        parameterCatheter[analyte, catheterIndex].
                                                                            Decimals = decimals;
                                                                    }
                                                                    else
                                                                    {
                                                                        parameterCatheter[analyte, catheterIndex].
                                                                            Decimals = -1;
                                                                    }
                                                                }
                                                                catch
                                                                {
                                                                    parameterCatheter[analyte, catheterIndex].
                                                                        Decimals = 2;
                                                                }
                                                            }
                                                            break;
                                                        // yMax is reset at the start of each catheter
                                                        // location, so a minimum read before this catheter's
                                                        // maximum is kept. If YScaleMax comes first in the
                                                        // element, the minimum must be below it. WriteXML
                                                        // writes YScaleMin before YScaleMax.
                                                        case "YScaleMin":
                                                            if (analyte >= 0 && catheterIndex >= 0)
                                                            {
                                                                try
                                                                {
                                                                    // When parsing fails, yMin keeps its previous value
                                                                    // while the cell gets 0, and a YScaleMax that
                                                                    // follows is checked against that older yMin.
                                                                    yMin = InvariantParse.DoParse(xmlNodeChild3.FirstChild.Value);
                                                                    if (yMin < yMax)
                                                                    {
                                                                        parameterCatheter[analyte, catheterIndex].
                                                                            YScaleMin = yMin;
                                                                    }
                                                                    else
                                                                    {
                                                                        parameterCatheter[analyte, catheterIndex].
                                                                            YScaleMin = 0;
                                                                    }
                                                                }
                                                                catch
                                                                {
                                                                    parameterCatheter[analyte, catheterIndex].
                                                                        YScaleMin = 0;
                                                                }
                                                            }
                                                            break;
                                                    }
                                                }
                                                break;
                                        }
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    // Releases the reader whether the read succeeded or failed. It stays null when
                    // the file could not be opened.
                    if (xmlTextReader != null)
                        xmlTextReader.Close();
                }

            }
            // Reports additions even when the read ended early with a swallowed exception.
            return addedLocation;
        }

        /// <summary>
        /// Exact-match search over analytes, then over locations in that analyte's row. It returns
        /// 1 when either name is missing, and it throws if either table is still null.
        /// </summary>
        public static int GetDecimalsFromCatheterAndAnalyte(string catheter, string analyte)
        {
            for (int analytei = 0; analytei < parameterAnalyte.Length; analytei++)
            {
                if (analyte == parameterAnalyte[analytei].Name)
                {
                    for (int catheteri = 0; catheteri < parameterCatheter.GetLength(1); catheteri++)
                    {
                        if (parameterCatheter[analytei, catheteri].Name == catheter)
                        {
                            return parameterCatheter[analytei, catheteri].Decimals;
                        }
                    }
                }
            }

            return 1;
        }

        /// <summary>
        /// Uses the first location's Decimals. It returns 3 when the analyte is unknown, when a
        /// table is null, or when the table has no columns; the catch covers the latter two.
        /// </summary>
        public static int GetDecimalsFromAnalyte(string analyte)
        {
            try
            {
                for (int analytei = 0; analytei < parameterAnalyte.Length; analytei++)
                {
                    if (analyte == parameterAnalyte[analytei].Name)
                    {
                        return parameterCatheter[analytei, 0].Decimals;
                    }
                }
            }
            catch { }
            return 3;
        }

        /// <summary>
        /// Case-sensitive search over parameterAnalyte. It returns -1 when the name is absent or
        /// the list has not been built.
        /// </summary>
        public static int FindAnalyte(string analyteName)
        {
            if (parameterAnalyte == null)
                return -1;

            for (int analyte = 0; analyte < parameterAnalyte.Length; analyte++)
            {
                if (analyteName == parameterAnalyte[analyte].Name)
                {
                    return analyte;
                }
            }
            return -1;
        }
        /// <summary>
        /// Searches row 0 only, which is enough because every row has the same names column by
        /// column. It returns -1 for an unknown name or an empty table.
        /// </summary>
        public static int FindCatheter(string cathetername)
        {
            for (int j = 0; j < parameterCatheter.GetLength(1); j++)
            {
                if (cathetername == parameterCatheter[0, j].Name)
                {
                    return j;
                }
            }
            return -1;
        }

        /// <summary>
        /// Rebuilds the catheter table so that its columns match catheters in order. Locations
        /// already present keep their values, new ones get converted defaults, and ones not listed
        /// are dropped. For example, old [A, B] with new [A, C] keeps A, adds C with defaults and
        /// drops B.
        /// </summary>
        public static void UpdateCatheters(string[] catheters)
        {
            // With no table yet, an empty one with 8 rows is made, so every requested location
            // gets default values below.
            if (parameterCatheter == null)
                parameterCatheter = new ParameterCatheter[8, 0];

            // With the same number of locations, the rebuild is skipped when every requested name
            // is already present. Order is not compared, so old [A, B] with new [B, A] keeps the
            // columns as A, B.
            if (catheters.Length == parameterCatheter.GetLength(1))
            {
                bool updatedCatheters = false;

                for (int i = 0; i < catheters.Length; i++)
                {
                    for (int j = parameterCatheter.GetLength(1) - 1; j >= 0; j--)
                    {
                        // Compared against each entry's ToString() in row 0, searching from the
                        // last column. A name that reaches column 0 without a match marks the
                        // table for rebuilding.
                        if (catheters[i] == parameterCatheter[0, j].ToString())
                            break;
                        else if (j == 0)
                            updatedCatheters = true;
                    }

                    if (updatedCatheters)
                        break;
                }

                if (!updatedCatheters)
                    return;
            }

            // Built beside the current table and swapped in at the end, so the lookups below still
            // read the old columns.
            ParameterCatheter[,] tempParameterCatheter = new ParameterCatheter[8, catheters.Length];
            bool found = false;
            int index = -1;
            double conversionFactor = 1;

            for (int analyte = 0; analyte < 8; analyte++)
            {
                for (int i = 0; i < catheters.Length; i++)
                {
                    for (int j = 0; j < parameterCatheter.GetLength(1); j++)
                    {
                        // Searches this analyte's own row by Name. A name that appears twice in
                        // the old table matches its first column.
                        if (catheters[i] == parameterCatheter[analyte, j].Name)
                        {
                            found = true;
                            index = j;
                            break;
                        }
                    }

                    if (found)
                    {
                        // The existing cell moves to its new column with all its values.
                        tempParameterCatheter[analyte, i] = parameterCatheter[analyte, index];
                    }
                    else
                    {
                        tempParameterCatheter[analyte, i] = new ParameterCatheter();
                        tempParameterCatheter[analyte, i].Name = catheters[i];
                        try
                        {
                            // Converts from the analyte's default unit to its current display
                            // unit. A missing controller or a failing conversion gives a factor of
                            // 1.
                            conversionFactor = theIViewController.GetConversionFactor(Analytes.DefaultUnit[analyte], parameterAnalyte[analyte].Unit, Analytes.Name[analyte]);
                        }
                        catch { conversionFactor = 1; }
                        tempParameterCatheter[analyte, i].YScaleMax = Analytes.DefaultMaxValue[analyte] * conversionFactor;
                        tempParameterCatheter[analyte, i].NormalIntervalMax = Analytes.DefaultNormalIntervalLevel[analyte] *
                                                                              conversionFactor;
                        // A new location starts with its normal interval collapsed to a single
                        // value, min equal to max. For example, a default level of 5 with factor 1
                        // gives 5 to 5.
                        tempParameterCatheter[analyte, i].NormalIntervalMin = tempParameterCatheter[analyte, i].
                            NormalIntervalMax;

                    }

                    // Reset for the next location, because the search above only ever sets it to
                    // true.
                    found = false;
                }
            }
            // Swaps in the new table; cells that were not carried over are dropped.
            parameterCatheter = tempParameterCatheter;
        }

        /// <summary>
        /// Replaces the whole catheter table with defaults: 8 analyte rows, one column per
        /// location, in the order given. Defaults are in each analyte's default unit and are
        /// multiplied by the factor to the current display unit. Example: a default max of 20 with
        /// factor 2.5 gives YScaleMax 50. When theIViewController is not yet set, or the conversion
        /// throws, the factor is 1.
        /// </summary>
        public static void NewCatheters(string[] catheters)
        {
            double conversionFactor = 1;

            // catheters must not be null, since its length sets the column count. An empty array
            // gives a table with no columns.
            parameterCatheter = new ParameterCatheter[8, catheters.Length];

            for (int analyte = 0; analyte < 8; analyte++)
            {
                for (int i = 0; i < parameterCatheter.GetLength(1); i++)
                {
                    parameterCatheter[analyte, i] = new ParameterCatheter();
                    parameterCatheter[analyte, i].Name = catheters[i];
                    try
                    {
                        conversionFactor = theIViewController.GetConversionFactor(Analytes.DefaultUnit[analyte], parameterAnalyte[analyte].Unit, Analytes.Name[analyte]);
                    }
                    catch { conversionFactor = 1; }
                    
                    parameterCatheter[analyte, i].YScaleMax = Analytes.DefaultMaxValue[analyte] * conversionFactor;
                    parameterCatheter[analyte, i].NormalIntervalMax = Analytes.DefaultNormalIntervalLevel[analyte] *
                                                                      conversionFactor;
                    // Min is set equal to max, as in UpdateCatheters, until a read or the GUI
                    // changes it.
                    parameterCatheter[analyte, i].NormalIntervalMin = parameterCatheter[analyte, i].NormalIntervalMax;
                }
            }
        }

        #region Parameters
        /// <summary>
        /// Scratch values used while reading per-catheter scales and decimals. They are static;
        /// yMax is reset for each catheter location, and the others keep what the previous read left.
        /// </summary>
        private static double yMax = 10.0;
        /// <summary>
        /// Not reset per location, so a location with no YScaleMin of its own has its YScaleMax
        /// checked against the previous location's minimum.
        /// </summary>
        private static double yMin = 0.0;
        private static int decimals = 2;
        #endregion
    }
}
