/*
 * Loads motor limits, encoder settings, wait times and log options from an ini file into one
 * shared BoardConfig.Obj, which is built during type initialization. The constructor picks the
 * file path, resets the static options to defaults, creates six empty StepperConfig objects and
 * then calls ReadConfigFiles to fill them from the parser. Every stepper key holds six
 * comma-separated values in the fixed order X, Z, Syr, Wash, Reagent, Door. Checked on this object
 * and on each StepperConfig turns true only after every key has been read; any exception stops the
 * read and is turned into a ReturnCode.
 */
using System;
using System.IO;
using Utility;

namespace TalnoVex
{
    /// <summary>
    /// Holds the settings read from RENNODEXConfiguration.ini. Per-motor limits live in the six
    /// StepperConfig fields. Log level, optimization level, dump count and waste pump timeout are
    /// static, so every instance shares them.
    /// </summary>
    public class BoardConfig
    {
        /// <summary>
        /// Each motor takes its value from the same position in every comma-separated stepper list:
        /// X from index 0 through Door from index 5.
        /// </summary>
        public StepperConfig X;
        public StepperConfig Z;
        public StepperConfig Syr;
        public StepperConfig Wash;
        public StepperConfig Reagent;
        public StepperConfig Door;
        /// <summary>
        /// Set to false by the constructor and to true only at the end of a successful
        /// ReadConfigFiles; after a failed read some fields may already hold new values while
        /// others keep their old ones.
        /// </summary>
        public bool Checked { get; set; }
        /// <summary>
        /// The seven wait values come from the WaitValues section as plain integers.
        /// </summary>
        public int LOOP_SM_WAIT { get; set; }
        public int START_SM_WAIT { get; set; }
        public int DETECT_LEAD_TIME { get; set; }
        public int CMD_PHASE_WAIT { get; set; }
        public int IO_PHASE_WAIT { get; set; }
        public int SPI_WAIT { get; set; }
        public int FINISHUP_DELAY { get; set; }
        public float POSITION_TIMEOUT_FACTOR { get; set; }
        /// <summary>
        /// Bit flags matching the TALNOVEX_LOG_* constants; for example 0x41 sets the error flag
        /// 0x01 and the comment flag 0x40, and GPIO tests the comment flag before logging.
        /// </summary>
        public static byte LogLevel { get; set; }
        public static byte OptimizationLevel { get; set; }
        public static ushort DumpCount { get; set; }
        public static int WastePumpTimeout { get; set; }


        /// <summary>
        /// Looks for the ini file beside the executing assembly first. If it is not there, the
        /// constructor falls back to the fixed \MMCMemory\Rennodex path without checking that this one
        /// exists. A missing file then shows up as an error code from ReadConfigFiles, not as an
        /// exception.
        /// </summary>
        public BoardConfig()
        {  
            // Location is the full path of the assembly file, and GetDirectoryName strips the file
            // name so the ini name can be appended. configFilePath is static, so every new
            // instance overwrites the path all instances use.
            configFilePath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location); 
            configFilePath = Path.Combine(configFilePath, "RENNODEXConfiguration.ini");
            Logger.TraceQWriteLine(configFilePath);
            if(!File.Exists(configFilePath))
            {
                configFilePath = "\\MMCMemory\\Rennodex\\RENNODEXConfiguration.ini";
                Logger.TraceQWriteLine("Config file not found, using " + configFilePath);               
            }
            // These resets hit static options, so constructing any further BoardConfig puts
            // LogLevel, OptimizationLevel, DumpCount and WastePumpTimeout back to defaults before
            // the file is read again.
            Checked = false;
            LogLevel = 0;
            OptimizationLevel = 0;
            DumpCount = 0;
            WastePumpTimeout = 3000; // = 3 seconds
            // The objects must exist before ReadConfigFiles, which assigns into their fields and
            // would otherwise hit null references.
            X = new StepperConfig();
            Z = new StepperConfig();
            Syr = new StepperConfig();
            Wash = new StepperConfig();
            Reagent = new StepperConfig();
            Door=new StepperConfig();
            // The ReturnCode is not kept here; Checked is the only record of whether the read
            // succeeded.
            ReadConfigFiles();
         }
        /// <summary>
        /// Reads the configuration file and assigns the values to the class variables
        /// </summary>
        /// <returns>NO_ERROR if successful, otherwise the configuration file error code</returns>
        public ReturnCode ReadConfigFiles()
        {
            
                try
                {
                    char[] delimiters = new char[] { ',' };
                    IniParser parser = new IniParser(configFilePath);
                    string[] StepperMotorX_values;
                    // The section name is the literal text StepperMotorX,Z,Syr,Wash,Reagent,Door.
                    // A value of 800,600,400,400,300,200 gives X 800, Z 600, Syr 400, Wash 400,
                    // Reagent 300 and Door 200; entries past the sixth are ignored, and a list
                    // with fewer than six throws IndexOutOfRangeException and ends the read as
                    // BAD_FORMAT.
                    StepperMotorX_values = parser.GetSetting("StepperMotorX,Z,Syr,Wash,Reagent,Door", "MAX_MOTOR_SPEED").Split(delimiters);
                    X.MAX_MOTOR_SPEED = Convert.ToInt32(StepperMotorX_values[0]);
                    Z.MAX_MOTOR_SPEED = Convert.ToInt32(StepperMotorX_values[1]);
                    Syr.MAX_MOTOR_SPEED = Convert.ToInt32(StepperMotorX_values[2]);
                    Wash.MAX_MOTOR_SPEED = Convert.ToInt32(StepperMotorX_values[3]);
                    Reagent.MAX_MOTOR_SPEED = Convert.ToInt32(StepperMotorX_values[4]);
                    Door.MAX_MOTOR_SPEED = Convert.ToInt32(StepperMotorX_values[5]);
                    
                    StepperMotorX_values = parser.GetSetting("StepperMotorX,Z,Syr,Wash,Reagent,Door", "MIN_MOTOR_SPEED").Split(delimiters);
                    X.MIN_MOTOR_SPEED = Convert.ToInt32(StepperMotorX_values[0]);
                    Z.MIN_MOTOR_SPEED = Convert.ToInt32(StepperMotorX_values[1]);
                    Syr.MIN_MOTOR_SPEED = Convert.ToInt32(StepperMotorX_values[2]);
                    Wash.MIN_MOTOR_SPEED = Convert.ToInt32(StepperMotorX_values[3]);
                    Reagent.MIN_MOTOR_SPEED = Convert.ToInt32(StepperMotorX_values[4]);
                    Door.MIN_MOTOR_SPEED = Convert.ToInt32(StepperMotorX_values[5]);

                    StepperMotorX_values = parser.GetSetting("StepperMotorX,Z,Syr,Wash,Reagent,Door", "MAX_MOTOR_RAMP").Split(delimiters);
                    X.MAX_MOTOR_RAMP = Convert.ToInt32(StepperMotorX_values[0]);
                    Z.MAX_MOTOR_RAMP = Convert.ToInt32(StepperMotorX_values[1]);
                    Syr.MAX_MOTOR_RAMP = Convert.ToInt32(StepperMotorX_values[2]);
                    Wash.MAX_MOTOR_RAMP = Convert.ToInt32(StepperMotorX_values[3]);
                    Reagent.MAX_MOTOR_RAMP = Convert.ToInt32(StepperMotorX_values[4]);
                    Door.MAX_MOTOR_RAMP = Convert.ToInt32(StepperMotorX_values[5]);

                    StepperMotorX_values = parser.GetSetting("StepperMotorX,Z,Syr,Wash,Reagent,Door", "MIN_MOTOR_RAMP").Split(delimiters);
                    X.MIN_MOTOR_RAMP = Convert.ToInt32(StepperMotorX_values[0]);
                    Z.MIN_MOTOR_RAMP = Convert.ToInt32(StepperMotorX_values[1]);
                    Syr.MIN_MOTOR_RAMP = Convert.ToInt32(StepperMotorX_values[2]);
                    Wash.MIN_MOTOR_RAMP = Convert.ToInt32(StepperMotorX_values[3]);
                    Reagent.MIN_MOTOR_RAMP = Convert.ToInt32(StepperMotorX_values[4]);
                    Door.MIN_MOTOR_RAMP = Convert.ToInt32(StepperMotorX_values[5]);

                    StepperMotorX_values = parser.GetSetting("StepperMotorX,Z,Syr,Wash,Reagent,Door", "STEP_HOME_TIMEOUT").Split(delimiters);
                    X.STEP_HOME_TIMEOUT = Convert.ToInt32(StepperMotorX_values[0]);
                    Z.STEP_HOME_TIMEOUT = Convert.ToInt32(StepperMotorX_values[1]);
                    Syr.STEP_HOME_TIMEOUT = Convert.ToInt32(StepperMotorX_values[2]);
                    Wash.STEP_HOME_TIMEOUT = Convert.ToInt32(StepperMotorX_values[3]);
                    Reagent.STEP_HOME_TIMEOUT = Convert.ToInt32(StepperMotorX_values[4]);
                    Door.STEP_HOME_TIMEOUT = Convert.ToInt32(StepperMotorX_values[5]);

                    StepperMotorX_values = parser.GetSetting("StepperMotorX,Z,Syr,Wash,Reagent,Door", "GOTO_HOME_TIMEOUT").Split(delimiters);
                    X.GOTO_HOME_TIMEOUT = Convert.ToInt32(StepperMotorX_values[0]);
                    Z.GOTO_HOME_TIMEOUT = Convert.ToInt32(StepperMotorX_values[1]);
                    Syr.GOTO_HOME_TIMEOUT = Convert.ToInt32(StepperMotorX_values[2]);
                    Wash.GOTO_HOME_TIMEOUT = Convert.ToInt32(StepperMotorX_values[3]);
                    Reagent.GOTO_HOME_TIMEOUT = Convert.ToInt32(StepperMotorX_values[4]);
                    Door.GOTO_HOME_TIMEOUT = Convert.ToInt32(StepperMotorX_values[5]);

                    // The ini keys DefaultMaxPosition, DefaultMinPosition and
                    // DefaultReferencePosition fill MAX_POSITION, MIN_POSITION and HOME_POSITION,
                    // so key names and field names differ here.
                    StepperMotorX_values = parser.GetSetting("StepperMotorX,Z,Syr,Wash,Reagent,Door", "DefaultMaxPosition").Split(delimiters);
                    X.MAX_POSITION = Convert.ToInt32(StepperMotorX_values[0]);
                    Z.MAX_POSITION = Convert.ToInt32(StepperMotorX_values[1]);
                    Syr.MAX_POSITION = Convert.ToInt32(StepperMotorX_values[2]);
                    Wash.MAX_POSITION = Convert.ToInt32(StepperMotorX_values[3]);
                    Reagent.MAX_POSITION = Convert.ToInt32(StepperMotorX_values[4]);
                    Door.MAX_POSITION = Convert.ToInt32(StepperMotorX_values[5]);

                    StepperMotorX_values = parser.GetSetting("StepperMotorX,Z,Syr,Wash,Reagent,Door", "DefaultMinPosition").Split(delimiters);
                    X.MIN_POSITION = Convert.ToInt32(StepperMotorX_values[0]);
                    Z.MIN_POSITION = Convert.ToInt32(StepperMotorX_values[1]);
                    Syr.MIN_POSITION = Convert.ToInt32(StepperMotorX_values[2]);
                    Wash.MIN_POSITION = Convert.ToInt32(StepperMotorX_values[3]);
                    Reagent.MIN_POSITION = Convert.ToInt32(StepperMotorX_values[4]);
                    Door.MIN_POSITION = Convert.ToInt32(StepperMotorX_values[5]);

                    StepperMotorX_values = parser.GetSetting("StepperMotorX,Z,Syr,Wash,Reagent,Door", "DefaultReferencePosition").Split(delimiters);
                    X.HOME_POSITION = Convert.ToInt32(StepperMotorX_values[0]);
                    Z.HOME_POSITION = Convert.ToInt32(StepperMotorX_values[1]);
                    Syr.HOME_POSITION = Convert.ToInt32(StepperMotorX_values[2]);
                    Wash.HOME_POSITION = Convert.ToInt32(StepperMotorX_values[3]);
                    Reagent.HOME_POSITION = Convert.ToInt32(StepperMotorX_values[4]);
                    Door.HOME_POSITION = Convert.ToInt32(StepperMotorX_values[5]);

                    StepperMotorX_values = parser.GetSetting("StepperMotorX,Z,Syr,Wash,Reagent,Door", "ENCODER_TRANSF_FAC").Split(delimiters);
                    // The invariant culture makes the decimal separator a point on every device
                    // locale, so 1.25 reads as one and a quarter; a decimal comma cannot work
                    // because commas already split the list.
                    X.ENCODER_TRANSF_FAC = Double.Parse(StepperMotorX_values[0], System.Globalization.CultureInfo.InvariantCulture);
                    Z.ENCODER_TRANSF_FAC = Double.Parse(StepperMotorX_values[1], System.Globalization.CultureInfo.InvariantCulture);
                    Syr.ENCODER_TRANSF_FAC = Double.Parse(StepperMotorX_values[2], System.Globalization.CultureInfo.InvariantCulture);
                    Wash.ENCODER_TRANSF_FAC = Double.Parse(StepperMotorX_values[3], System.Globalization.CultureInfo.InvariantCulture);
                    Reagent.ENCODER_TRANSF_FAC = Double.Parse(StepperMotorX_values[4], System.Globalization.CultureInfo.InvariantCulture);
                    Door.ENCODER_TRANSF_FAC = Double.Parse(StepperMotorX_values[5], System.Globalization.CultureInfo.InvariantCulture);

                    StepperMotorX_values = parser.GetSetting("StepperMotorX,Z,Syr,Wash,Reagent,Door", "ENCODER_POS_DIFF").Split(delimiters);
                    X.ENCODER_POS_DIFF=Convert.ToInt32(StepperMotorX_values[0]);
                    Z.ENCODER_POS_DIFF = Convert.ToInt32(StepperMotorX_values[1]);
                    Syr.ENCODER_POS_DIFF = Convert.ToInt32(StepperMotorX_values[2]);
                    Wash.ENCODER_POS_DIFF = Convert.ToInt32(StepperMotorX_values[3]);
                    Reagent.ENCODER_POS_DIFF = Convert.ToInt32(StepperMotorX_values[4]);
                    Door.ENCODER_POS_DIFF = Convert.ToInt32(StepperMotorX_values[5]);
                
                    // int.Parse throws on a non-numeric value, and the general catch below reports
                    // that as BAD_FORMAT.
                    LOOP_SM_WAIT = int.Parse(parser.GetSetting("WaitValues", "LOOP_SM_WAIT"));
                    START_SM_WAIT = int.Parse(parser.GetSetting("WaitValues", "START_SM_WAIT"));
                    DETECT_LEAD_TIME = int.Parse(parser.GetSetting("WaitValues", "DETECT_LEAD_TIME"));
                    CMD_PHASE_WAIT = int.Parse(parser.GetSetting("WaitValues", "CMD_PHASE_WAIT"));
                    IO_PHASE_WAIT = int.Parse(parser.GetSetting("WaitValues", "IO_PHASE_WAIT"));
                    SPI_WAIT = int.Parse(parser.GetSetting("WaitValues", "SPI_WAIT"));
                    FINISHUP_DELAY = int.Parse(parser.GetSetting("WaitValues", "FINISHUP_DELAY"));
                
                    Logger.LogTimeAndString("FINISHUP_DELAY: " + FINISHUP_DELAY);

                    // The cast keeps only the low eight bits, so 300 becomes 44; int.Parse still
                    // rejects anything outside the int range.
                    LogLevel = (byte)int.Parse(parser.GetSetting("TalnoVexLog", "LogLevel"));
                    Logger.LogTimeAndString("LogLevel: " + LogLevel);

                    // Likewise only the low sixteen bits survive, so 70000 becomes 4464.
                    DumpCount = (ushort)int.Parse(parser.GetSetting("TalnoVexLog", "DumpCount"));
                    Logger.LogTimeAndString("DumpCount: " + DumpCount);

                    // WastePumpTimeout is read from the TalnoVexLog section, not from WaitValues.
                    WastePumpTimeout = int.Parse(parser.GetSetting("TalnoVexLog", "WastePumpTimeout"));
                    Logger.LogTimeAndString("WastePumpTimeout: " + WastePumpTimeout);

                    // Truncated to a byte the same way as LogLevel.
                    OptimizationLevel = (byte)int.Parse(parser.GetSetting("Optimization", "OptimizationLevel"));
                    Logger.LogTimeAndString("OptimizationLevel: " + OptimizationLevel);

                    Logger.TraceQWriteLine("Config file read");
                    // The Checked flags are set only here, after the last key, so they mark a read
                    // in which every value parsed.
                    this.Checked = true;
                    X.Checked = true;
                    Z.Checked = true;
                    Syr.Checked = true; 
                    Wash.Checked = true; 
                    Reagent.Checked = true; 
                    Door.Checked = true;
                    return ReturnCode.NO_ERROR;
                }
                catch (FileNotFoundException exc)
                {                    
                    // Logs the failure to both the trace and the log and returns the not-found
                    // code; Checked stays false.
                    Logger.TraceQWriteLine("Could not find config file");
                    Logger.Log("Could not find configuration file");
                    Logger.Log(exc.ToString());
                    return ReturnCode.RENNODEX_CONFIGURATION_FILE_ERROR_NOT_FOUND_OR_OPENED;
                }
                catch (Exception exc)
                {
                    // Every other exception, whether from a short list, a non-numeric value or the
                    // parser, ends here as BAD_FORMAT, and values assigned before the failing key
                    // stay in place.
                    Logger.Log("Could not read configuration file");
                    Logger.Log(exc.ToString());
                    Logger.TraceQWriteLine("Could not read config file, exception: " + exc.ToString());
                    return ReturnCode.RENNODEX_CONFIGURATION_FILE_ERROR_BAD_FORMAT;
                }
        }
        /// <summary>
        /// Static initializers run in textual order, so this default is set before Obj is built,
        /// and the constructor then replaces it with the resolved ini path.
        /// </summary>
        public static string configFilePath = AppContext.BaseDirectory;
        /// <summary>
        /// Building Obj in a static initializer means the file is read during type initialization,
        /// before Obj or the static options are first used.
        /// </summary>
        public static BoardConfig Obj = new BoardConfig();
    }
}
