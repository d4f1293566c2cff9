/*
 * A Windows Forms viewer that reads a text log in one pass and turns it into two things: graph
 * records built from measurement blocks, and a command list built from command-echo blocks.
 * LoadData fills theGraphs, filtered through DoAddgd and the GetChecked overloads, and refills the
 * static theCommands list. It then rebuilds one chart series per graph, enables only the first
 * series and writes summary counts. ShowData enables the single series picked by the up-down
 * control or the scroll bar, which mirror each other. Filter check boxes reload the file when the
 * auto-update box is ticked, and the animation form lists theCommands and can scroll to the shown
 * graph.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Globalization;
using System.IO;

using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using Cursor = System.Windows.Forms.Cursor;

namespace DebugFileScannerForAlleLia
{
    /// <summary>
    /// Main form. Its fields hold the designer-created controls plus the parse state that LoadData
    /// rebuilds from scratch on every reload.
    /// </summary>
    public class DebugFileScanner : Form
    {
        /// <summary>
        /// Filled in the constructor from the executing assembly's version and shown in the window
        /// title by SetHeader.
        /// </summary>
        public string majorVersion;
        public string minorVersion;

        const string upArrow = "↑";
        const string downArrow = "↓";
        const string leftArrow = "←";
        const string rightArrow = "→";

        private System.ComponentModel.IContainer components;
        private OpenFileDialog openFileDialog1;
        private Button btnOpenFile;
        private Panel leftPanel;
        private System.Windows.Forms.DataVisualization.Charting.Chart chart1;
        private Panel panel2;
        private NumericUpDown udSeriesNumber;
        private Label lblOutOf;
        private Label lblStatistics;
        private HScrollBar sBarSeries;
        private CheckBox cbYAxisAutoScale;
        private Label label1;
        private NumericUpDown nudYMax;
        private CheckBox cbSample;
        private CheckBox cbCalibratorInjections;
        private CheckBox cbBlanks;
        private CheckBox cbUrea;
        private CheckBox cbGlutamate;
        private CheckBox cbGlycerol;
        private CheckBox cbPyruvate;
        private CheckBox cbLactate;
        private CheckBox cbGlucose;
        private Label label2;
        private CheckBox cbRepeatabilityInjections;
        private CheckBox cbNoAirgap;
        private CheckBox cbDoubleAirgap;
        private CheckBox cbAirgapOK;
        private CheckBox cbFilterDate;
        private CheckBox cbAirgapDiff;
        private Label lblFileName;
        private CheckBox cbAutoControls;
        private Button btnCopyGraphsToFile;
        private SaveFileDialog saveFileDialog1;
        private Label label3;
        private NumericUpDown udMaxGraphsToSave;
        private Label lblMouseValue;
        private RadioButton rbXCursor;
        private RadioButton rbYCursor;
        private RadioButton rbNoCursor;
        private Button btnAnimate;
        private Button btnSaveInjectionTimesToFile;
        private Button btnReloadFile;
        private CheckBox cbSynchronize;
        private Button btnLeftPanel;
        private CheckBox cboxUpdate;
        private ToolTip toolTip1;

        /// <summary>
        /// InitializeComponent must run first so every control exists before any handler or field
        /// touches it. The version parts are read afterwards for the title.
        /// </summary>
        public DebugFileScanner()
        {
            InitializeComponent();

            majorVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Major.ToString();
            minorVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Minor.ToString();
        }

        /// <summary>
        /// Graphs that passed the filters during the last LoadData, in file order. Index i matches
        /// chart series i and is shown to the user as series number i + 1.
        /// </summary>
        internal List<GraphData> theGraphs = new List<GraphData>();

        /// <summary>
        /// Any text double.Parse rejects, including an empty string, falls back to defaultValue.
        /// LoadData passes -1, so an unreadable time or absorbance cell becomes -1 instead of
        /// aborting the load. Example: in a culture using ',' the text 12.5 is rewritten to 12,5
        /// and parses to 12.5.
        /// </summary>
        public static double GetDouble(string value, double defaultValue)
        {
            double result;

            // Accept both '.' and ',' as decimal separator by mapping them to the current culture's one
            string decimalSeparator = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
            value = value.Replace(".", decimalSeparator).Replace(",", decimalSeparator);
            try
            {
                result = double.Parse(value);
            }
            catch
            {
                result = defaultValue;
            }
            return result;
        }

        /// <summary>
        /// Returns the first enum value whose name occurs anywhere in s, testing values in the
        /// order Enum.GetValues gives them (ascending underlying value). The match is
        /// case-sensitive. A line naming several analytes gets the earliest one, and no match gives
        /// Unknown.
        /// </summary>
        GraphData.AnalyteEnum GetAnalyte(string s)
        {
            var values = Enum.GetValues(typeof(GraphData.AnalyteEnum));
            for (int i = 0; i < values.Length; i++)
            {
                if (s.IndexOf(values.GetValue(i).ToString()) >= 0)
                    return (GraphData.AnalyteEnum)values.GetValue(i);
            }
            return GraphData.AnalyteEnum.Unknown;
        }

        /// <summary>
        /// Upper-cases the line first so the match ignores case. The tests run in order, so a line
        /// holding both "SAMPLE FOR" and "BLANK FOR" is classed as Sample. Any other text gives
        /// Unknown.
        /// </summary>
        GraphData.SampleTypeEnum GetSampleType(string s)
        {
            s = s.ToUpper();
            if (s.IndexOf("SAMPLE FOR") >= 0) return GraphData.SampleTypeEnum.Sample;
            if (s.IndexOf("BLANK FOR") >= 0) return GraphData.SampleTypeEnum.BlankInjection;
            if (s.IndexOf("CALIBRATOR INJECTION FOR") >= 0) return GraphData.SampleTypeEnum.CalibratorInjection;
            return GraphData.SampleTypeEnum.Unknown;
        }

        /// <summary>
        /// Maps a sample type to its filter check box. Types without a box, such as Unknown or
        /// MayBeSample, always pass.
        /// </summary>
        bool GetChecked(GraphData.SampleTypeEnum sampleType)
        {
            switch (sampleType)
            {
                case GraphData.SampleTypeEnum.BlankInjection:
                    return cbBlanks.Checked;
                case GraphData.SampleTypeEnum.CalibratorInjection:
                    return cbCalibratorInjections.Checked;
                case GraphData.SampleTypeEnum.Sample:
                    return cbSample.Checked;
                case GraphData.SampleTypeEnum.RepeatabilityInjection:
                    return cbRepeatabilityInjections.Checked;
                case GraphData.SampleTypeEnum.AutoControl:
                    return cbAutoControls.Checked;
            }
            return true;
        }


        /// <summary>
        /// Maps an analyte to its filter box. Analytes without a box, Unknown included, always
        /// pass.
        /// </summary>
        bool GetChecked(GraphData.AnalyteEnum analyte)
        {
            switch (analyte)
            {
                case GraphData.AnalyteEnum.Glucose:
                    return cbGlucose.Checked;
                case GraphData.AnalyteEnum.Lactate:
                    return cbLactate.Checked;
                case GraphData.AnalyteEnum.Pyruvate:
                    return cbPyruvate.Checked;
                case GraphData.AnalyteEnum.Glycerol:
                    return cbGlycerol.Checked;
                case GraphData.AnalyteEnum.Glutamate:
                    return cbGlutamate.Checked;
                case GraphData.AnalyteEnum.Urea:
                    return cbUrea.Checked;
            }
            return true;
        }

        /// <summary>
        /// Maps a logged airgap result to its filter box. Results without a box always pass.
        /// </summary>
        bool GetChecked(GraphData.AirgapResultEnum airgap)
        {
            switch (airgap)
            {
                case GraphData.AirgapResultEnum.AirgapOK:
                    return cbAirgapOK.Checked;
                case GraphData.AirgapResultEnum.DoubleAirgap:
                    return cbDoubleAirgap.Checked;
                case GraphData.AirgapResultEnum.NoAirgap:
                    return cbNoAirgap.Checked;
            }
            return true;
        }

        /// <summary>
        /// Cut-off for the date filter. While cbFilterDate is ticked, LoadData skips measurement
        /// blocks stamped earlier than this. MinValue lets every block through;
        /// cbFilterDate_CheckedChanged sets it from the graph being shown.
        /// </summary>
        internal DateTime dtFilter = DateTime.MinValue;

        /// <summary>
        /// Decides whether the finished graph goes into theGraphs, then nulls the caller's variable
        /// through ref so the parse loop stops attaching lines to it. When GraphData's calculated
        /// airgap result differs from the logged one, a comparison text is stored. With
        /// cbAirgapDiff ticked, such graphs are kept whatever the other filters say. All other
        /// graphs must pass the sample-type, analyte and logged-airgap filters together.
        /// </summary>
        private void DoAddgd(ref GraphData gd)
        {
            GraphData.AirgapResultEnum airgap = gd.AirgapResultCalculated;
            if (airgap != gd.AirgapResult)
            {
                // This text becomes the third chart title when the graph is shown. For graphs
                // whose two results agree it is never set.
                gd.AirgapResultComparison = string.Format("Calculated Airgap result = {0}", airgap.ToString());
                if (cbAirgapDiff.Checked)
                {
                    theGraphs.Add(gd);
                    gd = null;
                    return;
                }
            }
            // The non-short-circuit & evaluates all three checks. Each check only reads a check
            // box, so the outcome is the same as with &&.
            if (GetChecked(gd.SampleType) & GetChecked(gd.Analyte) & GetChecked(gd.AirgapResult))
                theGraphs.Add(gd);
            gd = null;
        }

        /// <summary>
        /// Blinks lblFileName while LoadData runs. LoadData attaches its Tick handler on entry and
        /// detaches it in the finally block, so repeated loads do not stack handlers.
        /// </summary>
        System.Windows.Forms.Timer aTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Folder of the last opened log. It stays empty until the first successful open, and until
        /// then the dialog keeps its own start folder.
        /// </summary>
        string openPath = "";
        /// <summary>
        /// Folder of the last saved times CSV, remembered the same way for the save dialog.
        /// </summary>
        string savePath = "";
        public string theFile = "(no file)";

        /// <summary>
        /// Called when the form is first shown, before any file has been loaded.
        /// </summary>
        public void SetHeader()
        {
            SetHeader("(No file)");
        }

        /// <summary>
        /// Builds the window title from the version parts read in the constructor and the given
        /// header. After a load, reReadFile passes the file path as the header.
        /// </summary>
        public void SetHeader(string header)
        {
            string MajorVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Major.ToString();
            Text = string.Format("Debug File Scanner for AlleLia Ver {0}.{1} - {2}",majorVersion,minorVersion, header);
        }
        /// <summary>
        /// Parses the whole file in one pass, then rebuilds the chart. A small state machine drives
        /// the parse: inside marks a command-echo block, gd is the graph being filled, and
        /// airgapFound marks that its description lines follow. Application.DoEvents on every line
        /// keeps the blinking timer and the window responsive on long files. A missing file returns
        /// at once and leaves the previous data shown. Any exception is reported together with the
        /// line being read, and the finally block always restores the cursor, the timer and the
        /// label.
        /// </summary>
        private void LoadData(string fileName)
        {
            if (!System.IO.File.Exists(fileName))
                return;

            Cursor currentCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            // Declared outside the try so the catch can report which line was being parsed.
            string line = "";
            try
            {
                lblFileName.Text = "Loading file .";
                aTimer.Tick += ATimer_Tick;
                // Tick handler toggles the label colour and appends a dot every 500 ms, giving
                // "Loading file ..." a growing tail.
                aTimer.Interval = 500;
                aTimer.Enabled = true;

                // The whole file is read into memory before parsing starts.
                string[] lines = System.IO.File.ReadAllLines(fileName);

                // Both lists are cleared so a reload with changed filters starts empty.
                // theCommands is static and shared with the animation form, so the form sees the
                // new list on its next refill.
                theGraphs.Clear();
                GraphData gd = null;
                double yMax = 0;
                bool airgapFound = false;
                theCommands.Clear();
                // Time of the last successfully parsed measurement header. If a header's date
                // fails to parse, the previous value is reused.
                DateTime dt = DateTime.Now;
                bool inside = false;
                // Command currently being filled. A timestamp line starts a new one and a
                // "success:" line commits it to theCommands.
                Command command = new Command();

                foreach (var item in lines)
                {
                    line = item;
                    Application.DoEvents();

                    // Inside an echo block each recognised key line sets one property of command
                    // and continues. The key must sit at index 1, and the value is cut from a
                    // fixed offset after it rather than split on the colon. So the log's exact
                    // spacing matters. Lines matching no key fall through to the block checks
                    // below.
                    if (inside) // read command echo
                    {
                        // A line starting with "20" and containing "T" is treated as the timestamp
                        // that opens a new command.
                        if (item.StartsWith("20") & item.Contains("T") )//time
                        {
                            command = new Command();
                            try
                            {
                                // AdjustToUniversal converts the parsed time to UTC. A parse
                                // failure is shown in a message box, but parsing goes on with the
                                // new command's default timestamp.
                                command.timeStamp = DateTime.Parse(item, CultureInfo.InvariantCulture,
                                    DateTimeStyles.AdjustToUniversal);
                            }
                            catch (Exception e)
                            {
                                MessageBox.Show(e.Message);
                            }


                            // The offset is then applied by hand. The sign is expected at index 23
                            // and the text from index 24 is parsed as a TimeSpan, which is added
                            // for '+' and subtracted otherwise. This turns the UTC value back into
                            // the clock time written in the log. Example: 10:00:00+02:00 parses to
                            // 08:00 UTC, and adding 2 h gives 10:00.
                            bool utcPlus = item.IndexOf('+') == 23;
                            TimeSpan ts = TimeSpan.Parse(item.Substring(24));
                            if (utcPlus)
                            {
                                command.timeStamp += ts;
                            }
                            else
                            {
                                command.timeStamp -= ts;
                            }
                            continue;
                        }
                        else if (item.Equals("Command:")) continue;
                        else if (item.IndexOf("name:") == 1)
                        {
                            // Both home commands map to Home. Any name not listed becomes
                            // Miscellaneous.
                            switch (item.Substring(8))
                            {
                                case "AspirateCommand":
                                    command.theCommand = CommandEnum.Aspirate;
                                    break;
                                case "DispenseCommand":
                                    command.theCommand = CommandEnum.Dispense;
                                    break;
                                case "GoToHomeSyringeCommand":
                                case "GoToHomeCannulaCommand":
                                    command.theCommand = CommandEnum.Home;
                                    break;
                                case "SetWashValveCommand":
                                    command.theCommand = CommandEnum.SetWashValve;
                                    break;
                                case "GetMotorPositionCommand":
                                    command.theCommand = CommandEnum.GetMotorPosition;
                                    break;
                                case "MoveCannulaToCannulaSensorCommand":
                                    command.theCommand = CommandEnum.MoveCannulaToCannulaSensor;
                                    break;
                                case "MoveCannulaRelativeCommand":
                                    command.theCommand = CommandEnum.MoveCannulaRelative;
                                    break;
                                case "GetMeasurementCommand":
                                    command.theCommand = CommandEnum.GetMeasurement;
                                    break;
                                case "RunWastePumpCommand":
                                    command.theCommand = CommandEnum.RunWastePump;
                                    break;
                                case "SetFanCommand":
                                    command.theCommand = CommandEnum.SetFan;
                                    break;
                                case "MixReagentCommand":
                                    command.theCommand = CommandEnum.MixReagent;
                                    break;
                                case "SetWavelengthCommand":
                                    command.theCommand = CommandEnum.SetWaveLength;
                                    break;
                                case "MotorSetIdleCommand":
                                    command.theCommand = CommandEnum.SetIdle;
                                    break;

                                default:
                                    command.theCommand = CommandEnum.Miscellaneous;
                                    break;
                            }
                            continue;
                        }
                        else if (item.IndexOf("loadingWashSyringe:") == 1)
                        {
                            // Any value other than exactly True or False leaves the flag
                            // unchanged.
                            switch (item.Substring(22))
                            {
                                case "True":
                                    command.LoadingWashSyringe = true;
                                    break;
                                case "False":
                                    command.LoadingWashSyringe = false;
                                    break;
                            }
                            continue;
                        }
                        else if (item.IndexOf("theSyringeMotor") == 1)
                        {
                            // Any value other than pipettingSyringe is taken as the wash motor.
                            if (item.Substring(19) == "pipettingSyringe")
                                command.theMotor = MotorEnum.PipettingMotor;
                            else
                                command.theMotor = MotorEnum.WashMotor;
                            continue;
                        }
                        else if (item.IndexOf("motor:") == 1)
                        {
                            // Unlisted motor names leave theMotor unchanged.
                            switch (item.Substring(9))
                            {
                                case "DirectionXMotor":
                                    command.theMotor = MotorEnum.XMotor;
                                    break;
                                case "DirectionZMotor":
                                    command.theMotor = MotorEnum.ZMotor;
                                    break;

                                case "ReagentHolderMotor":
                                    command.theMotor = MotorEnum.ReaMotor;
                                    break;
                                case "VialHolderMotor":
                                    command.theMotor = MotorEnum.DoorMotor;
                                    break;
                                case "PipettingSyringeMotor":
                                    command.theMotor = MotorEnum.PipettingMotor;
                                    break;
                                case "WashSyringeMotor":
                                    command.theMotor = MotorEnum.WashMotor;
                                    break;
                            }
                            continue;
                        }
                        else if (item.IndexOf("direction:") == 1)
                        {
                            // "direction:" lines write the same theMotor field as "motor:" lines,
                            // so whichever comes later in a block wins.
                            switch (item.Substring(13))
                            {
                                case "DirectionZ":
                                    command.theMotor = MotorEnum.ZMotor;
                                    break;
                                case "DirectionX":
                                    command.theMotor = MotorEnum.XMotor;
                                    break;
                                case "DirectionReaMotor":
                                    command.theMotor = MotorEnum.ReaMotor;
                                    break;
                                case "DirectionHatchMotor":
                                    command.theMotor = MotorEnum.DoorMotor;
                                    break;
                                default:
                                    break;
                            }
                            continue;
                        }
                        else if (item.IndexOf("Steps:") == 1)
                        {
                            // uint.Parse throws on negative or malformed text. That exception
                            // reaches LoadData's catch and ends the whole load with a message
                            // naming the line.
                            command.steps = uint.Parse(item.Substring(9));
                            continue;
                        }
                        else if (item.IndexOf("Distance:") == 1)
                        {
                            // Distance is parsed as a signed int, so a negative distance is
                            // accepted where the unsigned fields would throw.
                            command.Distance = int.Parse(item.Substring(12));
                            continue;
                        }
                        else if (item.IndexOf("Ramp:") == 1)
                        {
                            command.ramp = uint.Parse(item.Substring(8));
                            continue;
                        }
                        else if (item.IndexOf("Speed:") == 1)
                        {
                            command.speed = uint.Parse(item.Substring(9));
                            continue;
                        }
                        else if (item.IndexOf("MethodNo:") == 1)
                        {
                            command.MethodNo = uint.Parse(item.Substring(12));
                            continue;
                        }
                        else if (item.IndexOf("Encoder:") == 1)
                        {
                            command.encoder = uint.Parse(item.Substring(11));
                            continue;
                        }
                        else if (item.IndexOf("Position:") == 1)
                        {
                            command.position = uint.Parse(item.Substring(11));
                            continue;
                        }
                        else if (item.IndexOf("errorcode:") == 1)
                        {
                            command.errorcode = uint.Parse(item.Substring(13));
                            continue;
                        }
                        else if (item.IndexOf("Debug_uL:") == 1)
                        {
                            try
                            {
                                // Commas become dots and the text is parsed with the invariant
                                // culture, so either separator works. Unparseable text stores 0
                                // instead of aborting.
                                string debug_uL = item.Substring(12).Replace(',', '.');
                                command.Debug_uL = float.Parse(debug_uL, CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                command.Debug_uL = 0;
                            }
                            continue;
                        }
                        else if (item.IndexOf("NoOfReadings:") == 1)
                        {
                            // This branch and the wavelength branch do not always continue. Their
                            // lines also go through the block checks below, which match none of
                            // the usual key lines.
                            command.NoOfReadings = uint.Parse(item.Substring(16));
                        }

                        else if (item.IndexOf("theWavelength:") == 1)
                        {
                            // The wavelength name is expected at index 17. Any other text stores
                            // Unknown.
                            if (item.IndexOf("WavelengthVIS") == 17)
                            {
                                command.theWavelength = WaveLength.VIS;
                                continue;
                            }
                            if (item.IndexOf("WavelengthUV") == 17)
                            {
                                command.theWavelength = WaveLength.UV;
                                continue;
                            }
                            command.theWavelength = WaveLength.Unknown;
                        }

                        else if (item.IndexOf("success:") == 1)
                        {
                            // A success line closes the echo block and commits command to
                            // theCommands. The success flag is true only when "True" sits at index
                            // 11.
                            inside = false;
                            if (item.IndexOf("True") == 11)
                            {
                                command.success = true;
                            }
                            else
                            {
                                command.success = false;
                            }

                            theCommands.Add(command);
                            continue;
                        }

                    }


                    // These checks see every line outside an echo block, plus inside lines that
                    // matched no key. A "Filter_Echo_Commands" line at the start of a line opens
                    // an echo block.
                    if (item.IndexOf("Filter_Echo_Commands") == 0)
                    {
                        inside = true;
                    }
                    else if (item.IndexOf("a_D_Measuring_start") > 0)
                    {
                        // A measurement-start marker is recorded as its own StartMeasurement
                        // command. No time is parsed from this line, so it borrows the timestamp
                        // of the most recent echoed command.
                        DateTime DebugTimeStamp = command.timeStamp;

                        command = new Command(CommandEnum.StartMeasurement);
                        command.timeStamp = DebugTimeStamp;
                        command.success = true;
                        theCommands.Add(command);
                    }

                    else if (item.IndexOf("Time (ms)\tmAbs (") == 0)
                    {
                        try
                        {
                            dt = DateTime.Parse(item.Substring(17).TrimEnd(')'));
                        }
                        catch
                        {
                        }
                        // With the date filter on, an older block is skipped and no new graph is
                        // opened. Its lines are then ignored as long as gd is null.
                        if (cbFilterDate.Checked && dt < dtFilter)
                        {
                            continue;
                        }

                        // The header text is taken from index 16, one character before the date.
                        // The airgap branch later drops the first character of Header to form
                        // HeaderTime.
                        gd = new GraphData(item.Substring(16).TrimEnd(')'));
                        gd.theDateTime = dt;
                        // Reset per graph so each graph's Y scale and description state are its
                        // own.
                        yMax = 0;
                        airgapFound = false;

                        continue;
                    }
                    else if (gd != null)
                    {
                        // An airgap verdict line ends the data part of a graph. It records the
                        // logged result, fixes YMax from the points read so far, and switches to
                        // description mode, where the following lines classify the sample. Sample
                        // type starts as Unknown until a later line sets it. The three prefixes
                        // differ from their first character, so the test order does not matter.
                        if (item.StartsWith("AirGap") || item.StartsWith("Double AirGap") || item.StartsWith("No AirGap"))
                        {
                            if (item.StartsWith("AirGap"))
                                gd.AirgapResult = GraphData.AirgapResultEnum.AirgapOK;
                            else if (item.StartsWith("Double AirGap"))
                                gd.AirgapResult = GraphData.AirgapResultEnum.DoubleAirgap;
                            else if (item.StartsWith("No AirGap"))
                                gd.AirgapResult = GraphData.AirgapResultEnum.NoAirgap;
                            gd.AirgapResultString = gd.Header + " " + item;
                            gd.HeaderTime = gd.Header.Remove(0, 1);
                            gd.YMax = yMax;
                            airgapFound = true;
                            gd.SampleTypeString = "Unknown sample type";
                            gd.SampleType = GraphData.SampleTypeEnum.Unknown;
                            continue;
                        }

                        else
                        if (airgapFound)
                        {
                            // Matched ignoring case. The exact sample type then comes from
                            // GetSampleType on the same line.
                            if (item.ToUpper().StartsWith("BLANK FOR") ||
                                item.ToUpper().StartsWith("CALIBRATOR INJECTION FOR") ||
                                item.ToUpper().Contains("SAMPLE INJECTION")
                                )
                            {
                                gd.Analyte = GetAnalyte(item);
                                gd.SampleTypeString = item;
                                gd.SampleType = GetSampleType(item);
                                gd.Header += " " + item;
                                gd.HeaderTime += "\t" + item;
                                DoAddgd(ref gd);
                            }
                            else if (item.StartsWith("Auto-control for "))
                            {
                                gd.Analyte = GetAnalyte(item);
                                gd.SampleTypeString = item;
                                gd.SampleType = GraphData.SampleTypeEnum.AutoControl;
                                gd.Header += " " + item;
                                gd.HeaderTime += "\t" + item;
                                DoAddgd(ref gd);
                            }

                            else if (item.StartsWith("First calibrator injection response for") ||
                                item.StartsWith("Second calibrator injection response for")
                                )
                            {
                                gd.Analyte = GetAnalyte(item);
                                gd.SampleTypeString = item;
                                gd.SampleType = GraphData.SampleTypeEnum.CalibratorInjection;
                                gd.Header += " " + item;
                                gd.HeaderTime += "\t" + item;
                                DoAddgd(ref gd);
                            }
                            else if (item.IndexOf("theConcentration") > 0)
                            {
                                gd.Analyte = GetAnalyte(item);
                                gd.SampleTypeString = item;
                                gd.HeaderTime += "\t" + gd.SampleTypeString;
                                gd.SampleType = GraphData.SampleTypeEnum.MayBeSample;
                            }
                            else if (item.IndexOf("blank injection") > 0)
                            {
                                gd.Analyte = GetAnalyte(item);
                                gd.SampleTypeString = item;
                                gd.HeaderTime += "\t" + gd.SampleTypeString;
                                gd.SampleType = GraphData.SampleTypeEnum.BlankInjection;
                                DoAddgd(ref gd);
                            }
                            else if (item.IndexOf("again") > 0)
                            {
                                gd.Analyte = GetAnalyte(item);
                                gd.SampleTypeString = item;
                                gd.HeaderTime += "\t" + gd.SampleTypeString;
                                gd.SampleType = GraphData.SampleTypeEnum.Unknown;
                                DoAddgd(ref gd);
                            }

                            else if (item.IndexOf("AddCellRepeatabilityMeasurement") == 0)
                            {
                                gd.SampleTypeString = "Repeatability (Production)";
                                gd.SampleType = GraphData.SampleTypeEnum.RepeatabilityInjection;
                                DoAddgd(ref gd);
                            }
                            else if (item.IndexOf("AddRepeatabilityMeasurement") == 0)
                            {
                                // Keeps the text after the 27-character key as the repeatability
                                // label.
                                gd.SampleTypeString = string.Format("Repeatability {0}", item.Substring(27));
                                gd.SampleType = GraphData.SampleTypeEnum.RepeatabilityInjection;
                                DoAddgd(ref gd);
                            }

                            else if (item.Equals("Time (ms)\tA/D Counts"))
                            {

                            }
                            else if (item.StartsWith("Time (ms)\tA/D Counts"))
                            {
                                // A provisional MayBeSample becomes Sample. Anything else is
                                // marked Unknown.
                                if (gd.SampleType.Equals(GraphData.SampleTypeEnum.MayBeSample))
                                    gd.SampleType = GraphData.SampleTypeEnum.Sample;
                                else
                                {
                                    gd.SampleTypeString = "Unknown";
                                    gd.HeaderTime += "\t" + gd.SampleTypeString;
                                    gd.SampleType = GraphData.SampleTypeEnum.Unknown;
                                }
                                DoAddgd(ref gd);
                            }
                            else if (item.IndexOf("\t AnalyteCode\t") == 0)
                            {
                                gd.Analyte = GetAnalyte(item);
                                // Tabs are turned into spaces so the text reads well as a chart
                                // title.
                                gd.SampleTypeString = item.Replace('\t', ' ');
                                gd.HeaderTime += "\t" + gd.SampleTypeString;
                                gd.SampleType = GraphData.SampleTypeEnum.Sample;
                                DoAddgd(ref gd);
                            }
                            continue;
                        } // Header processed

                        // Before the airgap line, a line with exactly two tab-separated fields is
                        // a data point. The milliseconds become a time of day added to today's
                        // date, so the time axis shows elapsed seconds, and the second field is
                        // the absorbance. Example: "1500\t23.4" becomes today + 1.5 s and 23.4.
                        // Unreadable cells become -1, and lines with any other field count are
                        // ignored.
                        string[] strValues = item.Split('\t');
                        if (strValues.Length == 2)
                        {
                            XYData xyData = new XYData(DateTime.Today + TimeSpan.FromMilliseconds(GetDouble(strValues[0], -1)),
                                GetDouble(strValues[1], -1));
                            gd.XYValues.Add(xyData);
                            // yMax tracks the largest Y value of this graph. It is copied into
                            // YMax when the airgap line arrives.
                            if (xyData.YValue > yMax)
                                yMax = xyData.YValue;
                        }
                    }
                }

                // The old titles, points and series are removed before rebuilding, so series
                // indexes again match theGraphs.
                chart1.Titles.Clear();
                foreach (var item in chart1.Series)
                {
                    item.Points.Clear();
                }
                chart1.Series.Clear();

                lblOutOf.Text = string.Format("Out of {0}", theGraphs.Count);

                // With no graphs both selectors are clamped to 1 and the chart stays empty. The
                // finally block still runs.
                if (theGraphs.Count < 1)
                {
                    udSeriesNumber.Maximum = 1;
                    sBarSeries.Maximum = 1;
                    lblStatistics.Text = "";
                    return;
                }

                // A selection beyond the new count is reset to 1 with the ValueChanged handler
                // detached, so ShowData does not run against the half-built chart. This happens
                // before Maximum is lowered, because a Maximum below Value would clamp Value and
                // raise the event.
                if (udSeriesNumber.Value > theGraphs.Count)
                {
                    udSeriesNumber.ValueChanged -= udSeriesNumber_ValueChanged;
                    udSeriesNumber.Value = 1;
                    sBarSeries.Value = 1;
                    udSeriesNumber.ValueChanged += udSeriesNumber_ValueChanged;
                }
                udSeriesNumber.Maximum = theGraphs.Count;
                sBarSeries.Maximum = theGraphs.Count;

                GraphData aGraph = theGraphs[0];
                int goodOnes = 0;
                int doubleAirgaps = 0;
                int noAirgaps = 0;

                // Collects one HeaderTime line per graph for the clipboard.
                StringBuilder sb = new StringBuilder();
                sb.Clear();
                for (int i = 0; i < theGraphs.Count; i++)
                {
                    aGraph = theGraphs[i];
                    sb.AppendLine(aGraph.HeaderTime);
                    // The three titles are created once, from the first graph. ShowData later
                    // rewrites only their text and needs all three to exist.
                    if (i == 0)
                    {
                        chart1.Titles.Add(aGraph.AirgapResultString);
                        chart1.Titles.Add(aGraph.SampleTypeString);
                        chart1.Titles.Add(aGraph.AirgapResultComparison);

                        chart1.Titles[0].Font = new Font("MS Sans Serif", 12);
                        chart1.Titles[1].Font = new Font("MS Sans Serif", 12);
                        chart1.Titles[2].Font = new Font("MS Sans Serif", 12);

                    }
                    // Graphs whose logged result matches none of these three cases are counted
                    // only in the total.
                    switch (aGraph.AirgapResult)
                    {
                        case GraphData.AirgapResultEnum.NoAirgap:
                            noAirgaps++;
                            break;
                        case GraphData.AirgapResultEnum.DoubleAirgap:
                            doubleAirgaps++;
                            break;
                        case GraphData.AirgapResultEnum.AirgapOK:
                            goodOnes++;
                            break;
                    }
                    // Each series is named after its graph's Header, and series names must be
                    // unique within the chart.
                    chart1.Series.Add(aGraph.Header);
                    if (i > 0)
                    {
                        // Only the first series starts visible. ShowData switches visibility as
                        // the selection changes.
                        chart1.Series[i].Enabled = false;
                    }
                    chart1.Series[i].ChartType = SeriesChartType.Line;
                    chart1.Series[i].XValueType = ChartValueType.Time;
                    chart1.Series[i].YValueType = ChartValueType.Double;
                    chart1.ChartAreas[0].AxisX.Enabled = AxisEnabled.Auto;
                    foreach (XYData xyData in aGraph.XYValues)
                    {
                        chart1.Series[i].Points.AddXY(xyData.XValue, xyData.YValue);
                    }
                }

                // The clipboard contents are replaced with the list of graph description lines on
                // every load.
                Clipboard.Clear();
                Clipboard.SetData(DataFormats.Text, sb.ToString());


                // theGraphs has at least one entry here, so the divisions are defined. Example: 10
                // graphs with 7 OK shows "AirGap OK=7 (70.0 %)".
                lblStatistics.Text = string.Format(
                    "Total={0}, \tAirGap OK={1} ({2:F1} %), \tDouble={3} ({4:F1} %), \tNo={5} ({6:F1} %)",
                    theGraphs.Count, goodOnes, goodOnes *100.0/ theGraphs.Count, doubleAirgaps, doubleAirgaps * 100.0 / theGraphs.Count,
                    noAirgaps, noAirgaps * 100.0/ theGraphs.Count);
            }
            catch (Exception e)
            {
                // Reports the exception message together with the line being parsed when it was
                // thrown.
                MessageBox.Show(string.Format("{0} in line {1}", e.Message, line));
            }
            finally
            {

                // Runs on success, on the empty case and on exceptions, so the wait cursor and the
                // blinking never outlive a load.
                Cursor.Current = currentCursor;
                aTimer.Enabled = false;
                aTimer.Tick -= ATimer_Tick;
                lblFileName.BackColor = Control.DefaultBackColor;
                // Changing this text makes lblFileName_TextChanged enable the reload button.
                lblFileName.Text = "File = " + openFileDialog1.FileName;

            }
        }

        /// <summary>
        /// With autoscale on, rounds yMax up to the next step of the 10, 20, 50 ladder, capped at
        /// 2000. The comparisons are strict: 37 gives 50, 120 gives 200, and exactly 100 also gives
        /// 200. With autoscale off, the manual nudYMax value is used.
        /// </summary>
        private double DoScale(double yMax)
        {
            if (cbYAxisAutoScale.Checked)
            {
                if (yMax < 10)
                    return 10;
                else if (yMax < 20)
                    return 20;
                else if (yMax < 50)
                    return 50;
                else if (yMax < 100)
                    return 100;
                else if (yMax < 200)
                    return 200;
                else if (yMax < 500)
                    return 500;
                else if (yMax < 1000)
                    return 1000;
                else
                    return 2000;
            }
            return (double)nudYMax.Value;
        }


        /// <summary>
        /// Created on the first Animate click and reused afterwards. Being static, it and
        /// theCommands are shared by every instance of this form.
        /// </summary>
        public static FormAnimation frmAnimation = null;
        public static List<Command> theCommands = new List<Command>();

        /// <summary>
        /// Hides every series, then shows only the selected one, counting from 1. A number outside
        /// the range, or a chart without its three titles, leaves everything hidden. The titles and
        /// the Y maximum follow the selected graph. With Synchronize on, the animation form is
        /// scrolled to characters 1 to 19 of the first title, which opens with the graph's Header.
        /// </summary>
        private void ShowData(decimal seriesNumber)
        {
            for (int i = 0; i < chart1.Series.Count; i++)
            {
                chart1.Series[i].Enabled = false;
            }
            if (seriesNumber > 0 && chart1.Series.Count >= seriesNumber && theGraphs.Count >= seriesNumber && chart1.Titles.Count > 2)
            {

                chart1.Series[(int)seriesNumber - 1].Enabled = true;
                chart1.Titles[0].Text = theGraphs[(int)seriesNumber - 1].AirgapResultString;
                chart1.Titles[1].Text = theGraphs[(int)seriesNumber - 1].SampleTypeString;
                chart1.Titles[2].Text = theGraphs[(int)seriesNumber - 1].AirgapResultComparison;
                chart1.ChartAreas[0].AxisY.Maximum = DoScale(theGraphs[(int)seriesNumber - 1].YMax);
                // Makes the chart apply the new Y maximum straight away.
                chart1.ChartAreas[0].RecalculateAxesScale();

                if (cbSynchronize.Checked && frmAnimation != null)
                {
                    frmAnimation.ScrollToitem(chart1.Titles[0].Text.Substring(1, 19));
                }
            }
        }

        private void btnOpenFile_Click(object sender, EventArgs e)
        {
            // Reopens the dialog in the folder of the last opened file.
            if (openPath != "")
                openFileDialog1.InitialDirectory = openPath;

            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                openPath = System.IO.Path.GetDirectoryName(openFileDialog1.FileName); ;
                reReadFile();
            }
        }

        /// <summary>
        /// Exceptions from loading or from setting the title are swallowed here; LoadData already
        /// shows its own. The selection then jumps to the first graph. Setting Value raises
        /// ValueChanged and runs ShowData only if Value actually changes from what it was.
        /// </summary>
        private void reReadFile()
        {
            try
            {
                LoadData(openFileDialog1.FileName);
                SetHeader(openFileDialog1.FileName);
            }
            catch
            {
            }
            if (theGraphs.Count > 0)
            {
                udSeriesNumber.Value = 1;
                sBarSeries.Value = 1;
            }
        }

        /// <summary>
        /// Runs every 500 ms while loading. It flips the label colour and appends a dot.
        /// </summary>
        private void ATimer_Tick(object sender, EventArgs e)
        {
            if (lblFileName.BackColor == Color.Chocolate)
                lblFileName.BackColor = Control.DefaultBackColor;
            else
                lblFileName.BackColor = Color.Chocolate;
            lblFileName.Text += ".";
        }

        /// <summary>
        /// Shows the chosen series and moves the scroll bar to match. A value the scroll bar cannot
        /// take is ignored by the empty catch.
        /// </summary>
        private void udSeriesNumber_ValueChanged(object sender, EventArgs e)
        {
            ShowData(udSeriesNumber.Value);
            try
            {
                sBarSeries.Value = (int)udSeriesNumber.Value;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Setting the up-down value raises its ValueChanged event, which runs ShowData.
        /// Out-of-range values are ignored.
        /// </summary>
        private void sBarSeries_Scroll(object sender, ScrollEventArgs e)
        {
            try
            {
                udSeriesNumber.Value = sBarSeries.Value;
            }
            catch
            {

            }
        }

        /// <summary>
        /// NaN lets the chart pick its own maximum. ShowData then sets the maximum again through
        /// DoScale for the shown graph.
        /// </summary>
        private void cbYAxisAutoScale_CheckedChanged(object sender, EventArgs e)
        {
            if (cbYAxisAutoScale.Checked)
                chart1.ChartAreas[0].AxisY.Maximum = double.NaN;
            else
                chart1.ChartAreas[0].AxisY.Maximum = (double)nudYMax.Value;

            ShowData(udSeriesNumber.Value);
        }

        private void label1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Uses steps of 10 up to 50 and steps of 50 above, moving Minimum to match. Example:
        /// stepping up from 50 gives 60. Since 60 is above 51, the increment becomes 50 and 60
        /// jumps straight to 100. Stepping down from 100 gives 50, which brings back steps of 10.
        /// </summary>
        private void nudYMax_ValueChanged(object sender, EventArgs e)
        {
            if (!cbYAxisAutoScale.Checked)
                chart1.ChartAreas[0].AxisY.Maximum = (double)nudYMax.Value;

            if (nudYMax.Value < 51)
            {
                nudYMax.Increment = 10;
                nudYMax.Minimum = 10;
            }
            else
            {
                nudYMax.Increment = 50;
                nudYMax.Minimum = 50;
                if (nudYMax.Value == 60)
                    nudYMax.Value = 100;

            }
        }

        /// <summary>
        /// Shared handler for every analyte, sample-type and airgap filter box. It reloads only
        /// while cboxUpdate is ticked.
        /// </summary>
        private void cbGlucose_CheckedChanged(object sender, EventArgs e)
        {
            if (cboxUpdate.Checked) LoadData(openFileDialog1.FileName);
        }

        private void btnFilterDate_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// When ticked, the cut-off becomes the time of the graph being shown, so the reload keeps
        /// that graph and later ones. Unticking keeps dtFilter, but LoadData ignores it. This
        /// handler reloads whether or not cboxUpdate is ticked.
        /// </summary>
        private void cbFilterDate_CheckedChanged(object sender, EventArgs e)
        {
            if (cbFilterDate.Checked && udSeriesNumber.Value > 0 && theGraphs.Count >= udSeriesNumber.Value)
                dtFilter = theGraphs[(int)udSeriesNumber.Value - 1].theDateTime;
            LoadData(openFileDialog1.FileName);
        }

        /// <summary>
        /// Inverts the three airgap boxes with auto-update switched off, so the three changes do
        /// not each reload. Switching cboxUpdate back on then triggers one reload through its own
        /// handler. Without auto-update nothing reloads. Example: all three ticked become unticked,
        /// leaving mostly graphs whose calculated airgap result differs from the logged one.
        /// </summary>
        private void cbAirgapDiff_CheckedChanged(object sender, EventArgs e)
        {
            bool autoUpdate = cboxUpdate.Checked;
            if (cboxUpdate.Checked) cboxUpdate.Checked = false;
            cbAirgapOK.Checked = !cbAirgapOK.Checked;
            cbDoubleAirgap.Checked = !cbDoubleAirgap.Checked;
            cbNoAirgap.Checked = !cbNoAirgap.Checked;
            if (autoUpdate) cboxUpdate.Checked = true;
        }

        /// <summary>
        /// Saves up to udMaxGraphsToSave JPEG images, starting at the graph being shown. Each graph
        /// is selected through udSeriesNumber, so ShowData redraws it before SaveImage. The index
        /// and ".jpg" are appended to the chosen file name. Example: shown graph 5, max 3, six
        /// graphs gives last = min(8, 7) = 7, so graphs 5 and 6 are saved.
        /// </summary>
        private void btnCopyGraphsToFile_Click(object sender, EventArgs e)
        {
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                int first = (int)udSeriesNumber.Value;
                int last = Math.Min((int)udSeriesNumber.Value + (int)udMaxGraphsToSave.Value, (int)udSeriesNumber.Maximum + 1);
                for (int i = first; i < last; i++)
                {
                    udSeriesNumber.Value = i;
                    chart1.SaveImage(string.Format("{0}{1}.jpg", saveFileDialog1.FileName, i), ChartImageFormat.Jpeg);
                }
                // Returns the view to the graph that was shown before saving.
                udSeriesNumber.Value = first;
            }
        }

        private void chart1_MouseHover(object sender, EventArgs e)
        {
        }

        private void chart1_MouseEnter(object sender, EventArgs e)
        {
            lblMouseValue.Visible = true;
        }

        private void chart1_MouseLeave(object sender, EventArgs e)
        {
            lblMouseValue.Visible = false;
        }

        /// <summary>
        /// The time axis holds OLE Automation dates, so subtracting today's value and multiplying
        /// by 86400 gives seconds since midnight. This matches how LoadData built the X values; a
        /// point 1.5 s after midnight reads 1.50 seconds. Conversion errors, such as the mouse
        /// outside the plot, are ignored.
        /// </summary>
        private void chart1_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                Tuple<double, double> axisValues = GetAxisValuesFromMouse(e.X, e.Y);

                lblMouseValue.Text = $"{(axisValues.Item1 - DateTime.Today.ToOADate()) * 24 * 3600:F2} seconds, {axisValues.Item2:F1} mAbs";
                lblMouseValue.Location = new Point(e.X + 50, e.Y + 50);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Converts pixel coordinates on the chart into axis values of the first chart area.
        /// </summary>
        private Tuple<double, double> GetAxisValuesFromMouse(int x, int y)
        {
            var ca = chart1.ChartAreas[0];
            double xvalue = ca.AxisX.PixelPositionToValue(x);
            double yvalue = ca.AxisY.PixelPositionToValue(y);
            return new Tuple<double, double>(xvalue, yvalue);
        }


        /// <summary>
        /// Shared by all three radio buttons. Cursor and selection are enabled only on the axis
        /// whose button is checked, so "No cursor" disables both.
        /// </summary>
        private void rbXCursor_CheckedChanged(object sender, EventArgs e)
        {
            var ca = chart1.ChartAreas[0];

            ca.CursorX.IsUserEnabled = rbXCursor.Checked;
            ca.CursorX.IsUserSelectionEnabled = rbXCursor.Checked;

            ca.CursorY.IsUserEnabled = rbYCursor.Checked;
            ca.CursorY.IsUserSelectionEnabled = rbYCursor.Checked;
        }

        /// <summary>
        /// Keeps the cursor radio buttons 50 px in from the right edge, all lined up on
        /// rbNoCursor's width.
        /// </summary>
        private void DebugFileScanner_Resize(object sender, EventArgs e)
        {
            rbXCursor.Left = Width - rbNoCursor.Width - 50;
            rbYCursor.Left = Width - rbNoCursor.Width - 50;
            rbNoCursor.Left = Width - rbNoCursor.Width - 50;
        }

        /// <summary>
        /// Creates the animation form once and refills its list from theCommands on every click.
        /// The list is filled before the title check, so the form holds the commands even when no
        /// graph exists to show. With Synchronize on, the form scrolls to the shown graph's time
        /// text.
        /// </summary>
        private void btnAnimate_Click(object sender, EventArgs e)
        {
            if (frmAnimation == null)
                frmAnimation = new FormAnimation();
            Cursor currentCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            frmAnimation.lbCommands.Items.Clear();
            foreach (var item in theCommands)
            {
                frmAnimation.lbCommands.Items.Add(item);
            }
            Cursor.Current = currentCursor;
            if (chart1.Titles.Count == 0)
            {
                MessageBox.Show("No animation to show");
                return;
            }
            frmAnimation.Show();

            if (cbSynchronize.Checked)
            {
                frmAnimation.ScrollToitem(chart1.Titles[0].Text.Substring(1, 19));
            }
        }

        /// <summary>
        /// Writes a CSV with each kept graph's time and its gap to the previous graph, then the
        /// minimum, maximum and mean gap and the relative standard deviation. The dialog's default
        /// extension is set to csv only for this dialog and restored afterwards. Example: times at
        /// 0, 60 and 90 s give gaps of 60 and 30 s, a mean of 45 s, a population deviation of 15 s
        /// and StdDev% 33.33.
        /// </summary>
        private void btnSaveInjectionTimesToFile_Click(object sender, EventArgs e)
        {
            if (savePath != "")
                saveFileDialog1.InitialDirectory = savePath;

            // The label holds "File = " plus the path, so this yields the bare log name for the
            // suggested file name.
            string fName = Path.GetFileNameWithoutExtension(lblFileName.Text);
            saveFileDialog1.FileName = "Sample times - " + fName;
            string oldDefaultExt = saveFileDialog1.DefaultExt;
            saveFileDialog1.DefaultExt = "csv";

            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                savePath = System.IO.Path.GetDirectoryName(saveFileDialog1.FileName);
                int first = 0;
                int last = theGraphs.Count;
                StringBuilder sb = new StringBuilder();
                sb.AppendLine(lblFileName.Text);
                sb.AppendLine("Line#,Time,TimeDiff");
                GraphData gd;
                List<TimeSpan> timesBetweenMeasurements = new List<TimeSpan>();
                TimeSpan injTime;
                DateTime injectionTimeOld = DateTime.MinValue;
                for (int i = first; i < last; i++)
                {
                    gd = theGraphs[i];
                    if (i > 0)
                    {
                        injTime = gd.theDateTime - injectionTimeOld;
                        timesBetweenMeasurements.Add(injTime);
                        sb.AppendLine($"{i + 1},{gd.theDateTime.ToString()},{injTime}");
                    }
                    else
                    {
                        sb.AppendLine($"{i + 1},{gd.theDateTime.ToString()}");
                    }
                    injectionTimeOld = gd.theDateTime;
                }
                // Statistics
                TimeSpan minValue = TimeSpan.MaxValue;
                TimeSpan maxValue = TimeSpan.MinValue;
                double sum = 0;
                double sumSquare = 0;
                for (int i = 0; i < timesBetweenMeasurements.Count; i++)
                {
                    if (timesBetweenMeasurements[i] > maxValue)
                        maxValue = timesBetweenMeasurements[i];
                    if (timesBetweenMeasurements[i] < minValue)
                        minValue = timesBetweenMeasurements[i];
                    sum += timesBetweenMeasurements[i].TotalSeconds;
                    sumSquare += timesBetweenMeasurements[i].TotalSeconds * timesBetweenMeasurements[i].TotalSeconds;
                }
                // With fewer than two graphs there are no gaps. Min and Max then print their
                // starting extremes, Average is left empty and StdDev% is not a number.
                sum /= timesBetweenMeasurements.Count;
                sb.AppendLine($",MinValue,{minValue}");
                sb.AppendLine($",MaxValue,{maxValue}");
                sb.AppendLine($",Average,{(timesBetweenMeasurements.Count > 0 ? TimeSpan.FromSeconds(sum).ToString() : "")}");
                sb.AppendLine($",StdDev%,{Math.Sqrt(sumSquare / timesBetweenMeasurements.Count - sum * sum) / sum * 100:F2}");
                File.WriteAllText(saveFileDialog1.FileName, sb.ToString());
            }
            saveFileDialog1.DefaultExt = oldDefaultExt;
        }

        private void DebugFileScanner_Shown(object sender, EventArgs e)
        {
            SetHeader();
        }

        private void lblFileName_TextChanged(object sender, EventArgs e)
        {
            // The reload button stays disabled only while the label still shows its initial text.
            btnReloadFile.Enabled = (lblFileName.Text != "No file loaded");
        }

        private void btnReloadFile_Click(object sender, EventArgs e)
        {
            reReadFile();
        }

        private void lblFileName_Resize(object sender, EventArgs e)
        {
            // Keeps the reload button 10 px to the right of the auto-sizing file label.
            btnReloadFile.Left = lblFileName.Right + 10;
        }

        private void cbSynchronize_CheckStateChanged(object sender, EventArgs e)
        {
            // Scrolls the animation form to the shown graph when Synchronize is switched on,
            // provided the form exists and a graph is loaded.
            if (cbSynchronize.Checked && frmAnimation != null && chart1.Titles.Count > 0)
            {
                frmAnimation.ScrollToitem(chart1.Titles[0].Text.Substring(1, 19));
            }

        }
        #region LeftPanel

        /// <summary>
        /// Toggles the filter panel between 200 px open and a 13 px strip, and flips the button
        /// arrow to match.
        /// </summary>
        private void btnLeftPanel_Click(object sender, EventArgs e)
        {
            if (leftPanel.Width > 100)
            {
                leftPanel.Width = 13;
                btnLeftPanel.Text = ">";
            }
            else
            {
                leftPanel.Width = 200;
                btnLeftPanel.Text = "<";
            }
        }

        /// <summary>
        /// While the panel is collapsed, hovering widens the strip to 26 px as a hint. A width
        /// between 15 and 100 goes back to 13.
        /// </summary>
        private void leftPanel_MouseEnter(object sender, EventArgs e)
        {
            if (leftPanel.Width < 100)
            {
                if (leftPanel.Width < 15)
                    leftPanel.Width = 26;
                else
                    leftPanel.Width = 13;

            }
        }

        /// <summary>
        /// Leaving the panel shrinks a collapsed panel back to its 13 px strip. An open panel is
        /// left as it is.
        /// </summary>
        private void leftPanel_MouseLeave(object sender, EventArgs e)
        {
            if (leftPanel.Width < 100)
            {
                leftPanel.Width = 13;
            }
        }

        /// <summary>
        /// Clicking a collapsed panel opens it fully.
        /// </summary>
        private void leftPanel_MouseClick(object sender, MouseEventArgs e)
        {
            if (leftPanel.Width < 100)
            {
                leftPanel.Width = 200;
                btnLeftPanel.Text = "<";
            }
        }


        #endregion // leftPanel

        /// <summary>
        /// Turning auto-update on reloads at once. cbAirgapDiff_CheckedChanged relies on this for
        /// its single reload.
        /// </summary>
        private void cboxUpdate_CheckStateChanged(object sender, EventArgs e)
        {
            if (cboxUpdate.Checked)
                LoadData(openFileDialog1.FileName);
        }

        private void cboxUpdate_MouseEnter(object sender, EventArgs e)
        {
            // The tooltip is set again on every mouse entry, with a yellow background.
            toolTip1.BackColor = Color.Yellow;
            toolTip1.SetToolTip(cboxUpdate, "If checked, the data will be reloaded automatically when changing any filter option.\r\nIf unchecked graphs are not refreshed (useful when large amount of data)");
        }

        /// <summary>
        /// Disposes the designer's component container, which holds the tooltip, before the base
        /// form cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout. Every filter check box starts ticked, autoscale is on, and both
        /// selectors start at 1 with a maximum of 1 until a file loads. Most filter boxes share
        /// cbGlucose_CheckedChanged, and the three cursor buttons share rbXCursor_CheckedChanged.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.btnOpenFile = new System.Windows.Forms.Button();
            this.leftPanel = new System.Windows.Forms.Panel();
            this.cboxUpdate = new System.Windows.Forms.CheckBox();
            this.btnLeftPanel = new System.Windows.Forms.Button();
            this.cbSynchronize = new System.Windows.Forms.CheckBox();
            this.btnSaveInjectionTimesToFile = new System.Windows.Forms.Button();
            this.btnAnimate = new System.Windows.Forms.Button();
            this.cbAutoControls = new System.Windows.Forms.CheckBox();
            this.cbAirgapDiff = new System.Windows.Forms.CheckBox();
            this.cbFilterDate = new System.Windows.Forms.CheckBox();
            this.cbNoAirgap = new System.Windows.Forms.CheckBox();
            this.cbDoubleAirgap = new System.Windows.Forms.CheckBox();
            this.cbAirgapOK = new System.Windows.Forms.CheckBox();
            this.cbRepeatabilityInjections = new System.Windows.Forms.CheckBox();
            this.cbSample = new System.Windows.Forms.CheckBox();
            this.cbCalibratorInjections = new System.Windows.Forms.CheckBox();
            this.cbBlanks = new System.Windows.Forms.CheckBox();
            this.cbUrea = new System.Windows.Forms.CheckBox();
            this.cbGlutamate = new System.Windows.Forms.CheckBox();
            this.cbGlycerol = new System.Windows.Forms.CheckBox();
            this.cbPyruvate = new System.Windows.Forms.CheckBox();
            this.cbLactate = new System.Windows.Forms.CheckBox();
            this.cbGlucose = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.nudYMax = new System.Windows.Forms.NumericUpDown();
            this.cbYAxisAutoScale = new System.Windows.Forms.CheckBox();
            this.chart1 = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnReloadFile = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.udMaxGraphsToSave = new System.Windows.Forms.NumericUpDown();
            this.btnCopyGraphsToFile = new System.Windows.Forms.Button();
            this.lblFileName = new System.Windows.Forms.Label();
            this.sBarSeries = new System.Windows.Forms.HScrollBar();
            this.lblStatistics = new System.Windows.Forms.Label();
            this.lblOutOf = new System.Windows.Forms.Label();
            this.udSeriesNumber = new System.Windows.Forms.NumericUpDown();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.lblMouseValue = new System.Windows.Forms.Label();
            this.rbXCursor = new System.Windows.Forms.RadioButton();
            this.rbYCursor = new System.Windows.Forms.RadioButton();
            this.rbNoCursor = new System.Windows.Forms.RadioButton();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.leftPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudYMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chart1)).BeginInit();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udMaxGraphsToSave)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udSeriesNumber)).BeginInit();
            this.SuspendLayout();
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // btnOpenFile
            // 
            this.btnOpenFile.Location = new System.Drawing.Point(17, 7);
            this.btnOpenFile.Margin = new System.Windows.Forms.Padding(2);
            this.btnOpenFile.Name = "btnOpenFile";
            this.btnOpenFile.Size = new System.Drawing.Size(62, 32);
            this.btnOpenFile.TabIndex = 0;
            this.btnOpenFile.Text = "&Open File";
            this.btnOpenFile.UseVisualStyleBackColor = true;
            this.btnOpenFile.Click += new System.EventHandler(this.btnOpenFile_Click);
            // 
            // leftPanel
            // 
            this.leftPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.leftPanel.Controls.Add(this.cboxUpdate);
            this.leftPanel.Controls.Add(this.btnLeftPanel);
            this.leftPanel.Controls.Add(this.cbSynchronize);
            this.leftPanel.Controls.Add(this.btnSaveInjectionTimesToFile);
            this.leftPanel.Controls.Add(this.btnAnimate);
            this.leftPanel.Controls.Add(this.cbAutoControls);
            this.leftPanel.Controls.Add(this.cbAirgapDiff);
            this.leftPanel.Controls.Add(this.cbFilterDate);
            this.leftPanel.Controls.Add(this.cbNoAirgap);
            this.leftPanel.Controls.Add(this.cbDoubleAirgap);
            this.leftPanel.Controls.Add(this.cbAirgapOK);
            this.leftPanel.Controls.Add(this.cbRepeatabilityInjections);
            this.leftPanel.Controls.Add(this.cbSample);
            this.leftPanel.Controls.Add(this.cbCalibratorInjections);
            this.leftPanel.Controls.Add(this.cbBlanks);
            this.leftPanel.Controls.Add(this.cbUrea);
            this.leftPanel.Controls.Add(this.cbGlutamate);
            this.leftPanel.Controls.Add(this.cbGlycerol);
            this.leftPanel.Controls.Add(this.cbPyruvate);
            this.leftPanel.Controls.Add(this.cbLactate);
            this.leftPanel.Controls.Add(this.cbGlucose);
            this.leftPanel.Controls.Add(this.label2);
            this.leftPanel.Controls.Add(this.label1);
            this.leftPanel.Controls.Add(this.nudYMax);
            this.leftPanel.Controls.Add(this.cbYAxisAutoScale);
            this.leftPanel.Controls.Add(this.btnOpenFile);
            this.leftPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.leftPanel.Location = new System.Drawing.Point(0, 0);
            this.leftPanel.Margin = new System.Windows.Forms.Padding(2);
            this.leftPanel.Name = "leftPanel";
            this.leftPanel.Size = new System.Drawing.Size(200, 476);
            this.leftPanel.TabIndex = 1;
            this.leftPanel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.leftPanel_MouseClick);
            this.leftPanel.MouseEnter += new System.EventHandler(this.leftPanel_MouseEnter);
            this.leftPanel.MouseLeave += new System.EventHandler(this.leftPanel_MouseLeave);
            // 
            // cboxUpdate
            // 
            this.cboxUpdate.AutoSize = true;
            this.cboxUpdate.Checked = true;
            this.cboxUpdate.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cboxUpdate.Location = new System.Drawing.Point(100, 177);
            this.cboxUpdate.Name = "cboxUpdate";
            this.cboxUpdate.Size = new System.Drawing.Size(98, 17);
            this.cboxUpdate.TabIndex = 25;
            this.cboxUpdate.Text = "Update Graphs";
            this.cboxUpdate.UseVisualStyleBackColor = true;
            this.cboxUpdate.CheckedChanged += new System.EventHandler(this.cboxUpdate_CheckStateChanged);
            this.cboxUpdate.MouseEnter += new System.EventHandler(this.cboxUpdate_MouseEnter);
            // 
            // btnLeftPanel
            // 
            this.btnLeftPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLeftPanel.Location = new System.Drawing.Point(186, -1);
            this.btnLeftPanel.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.btnLeftPanel.Name = "btnLeftPanel";
            this.btnLeftPanel.Size = new System.Drawing.Size(15, 40);
            this.btnLeftPanel.TabIndex = 24;
            this.btnLeftPanel.Text = "<";
            this.btnLeftPanel.UseVisualStyleBackColor = true;
            this.btnLeftPanel.Click += new System.EventHandler(this.btnLeftPanel_Click);
            // 
            // cbSynchronize
            // 
            this.cbSynchronize.AutoSize = true;
            this.cbSynchronize.Checked = true;
            this.cbSynchronize.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbSynchronize.Location = new System.Drawing.Point(17, 72);
            this.cbSynchronize.Name = "cbSynchronize";
            this.cbSynchronize.Size = new System.Drawing.Size(84, 17);
            this.cbSynchronize.TabIndex = 23;
            this.cbSynchronize.Text = "Synchronize";
            this.cbSynchronize.UseVisualStyleBackColor = true;
            this.cbSynchronize.CheckStateChanged += new System.EventHandler(this.cbSynchronize_CheckStateChanged);
            // 
            // btnSaveInjectionTimesToFile
            // 
            this.btnSaveInjectionTimesToFile.Location = new System.Drawing.Point(100, 392);
            this.btnSaveInjectionTimesToFile.Margin = new System.Windows.Forms.Padding(2);
            this.btnSaveInjectionTimesToFile.Name = "btnSaveInjectionTimesToFile";
            this.btnSaveInjectionTimesToFile.Size = new System.Drawing.Size(74, 27);
            this.btnSaveInjectionTimesToFile.TabIndex = 22;
            this.btnSaveInjectionTimesToFile.Text = "Save times";
            this.btnSaveInjectionTimesToFile.UseVisualStyleBackColor = true;
            this.btnSaveInjectionTimesToFile.Click += new System.EventHandler(this.btnSaveInjectionTimesToFile_Click);
            // 
            // btnAnimate
            // 
            this.btnAnimate.Location = new System.Drawing.Point(18, 40);
            this.btnAnimate.Margin = new System.Windows.Forms.Padding(2);
            this.btnAnimate.Name = "btnAnimate";
            this.btnAnimate.Size = new System.Drawing.Size(60, 31);
            this.btnAnimate.TabIndex = 21;
            this.btnAnimate.Text = "Animate";
            this.btnAnimate.UseVisualStyleBackColor = true;
            this.btnAnimate.Click += new System.EventHandler(this.btnAnimate_Click);
            // 
            // cbAutoControls
            // 
            this.cbAutoControls.AutoSize = true;
            this.cbAutoControls.Checked = true;
            this.cbAutoControls.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbAutoControls.Location = new System.Drawing.Point(99, 269);
            this.cbAutoControls.Margin = new System.Windows.Forms.Padding(2);
            this.cbAutoControls.Name = "cbAutoControls";
            this.cbAutoControls.Size = new System.Drawing.Size(89, 17);
            this.cbAutoControls.TabIndex = 20;
            this.cbAutoControls.Text = "Auto Controls";
            this.cbAutoControls.UseVisualStyleBackColor = true;
            this.cbAutoControls.CheckedChanged += new System.EventHandler(this.cbGlucose_CheckedChanged);
            // 
            // cbAirgapDiff
            // 
            this.cbAirgapDiff.AutoSize = true;
            this.cbAirgapDiff.Location = new System.Drawing.Point(100, 347);
            this.cbAirgapDiff.Margin = new System.Windows.Forms.Padding(2);
            this.cbAirgapDiff.Name = "cbAirgapDiff";
            this.cbAirgapDiff.Size = new System.Drawing.Size(78, 17);
            this.cbAirgapDiff.TabIndex = 19;
            this.cbAirgapDiff.Text = "Airgap Diff.";
            this.cbAirgapDiff.UseVisualStyleBackColor = true;
            this.cbAirgapDiff.CheckedChanged += new System.EventHandler(this.cbAirgapDiff_CheckedChanged);
            // 
            // cbFilterDate
            // 
            this.cbFilterDate.AutoSize = true;
            this.cbFilterDate.Location = new System.Drawing.Point(101, 367);
            this.cbFilterDate.Margin = new System.Windows.Forms.Padding(2);
            this.cbFilterDate.Name = "cbFilterDate";
            this.cbFilterDate.Size = new System.Drawing.Size(74, 17);
            this.cbFilterDate.TabIndex = 18;
            this.cbFilterDate.Text = "Date Filter";
            this.cbFilterDate.UseVisualStyleBackColor = true;
            this.cbFilterDate.CheckedChanged += new System.EventHandler(this.cbFilterDate_CheckedChanged);
            // 
            // cbNoAirgap
            // 
            this.cbNoAirgap.AutoSize = true;
            this.cbNoAirgap.Checked = true;
            this.cbNoAirgap.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbNoAirgap.Location = new System.Drawing.Point(99, 323);
            this.cbNoAirgap.Margin = new System.Windows.Forms.Padding(2);
            this.cbNoAirgap.Name = "cbNoAirgap";
            this.cbNoAirgap.Size = new System.Drawing.Size(73, 17);
            this.cbNoAirgap.TabIndex = 17;
            this.cbNoAirgap.Text = "No Airgap";
            this.cbNoAirgap.UseVisualStyleBackColor = true;
            this.cbNoAirgap.CheckedChanged += new System.EventHandler(this.cbGlucose_CheckedChanged);
            // 
            // cbDoubleAirgap
            // 
            this.cbDoubleAirgap.AutoSize = true;
            this.cbDoubleAirgap.Checked = true;
            this.cbDoubleAirgap.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbDoubleAirgap.Location = new System.Drawing.Point(99, 306);
            this.cbDoubleAirgap.Margin = new System.Windows.Forms.Padding(2);
            this.cbDoubleAirgap.Name = "cbDoubleAirgap";
            this.cbDoubleAirgap.Size = new System.Drawing.Size(93, 17);
            this.cbDoubleAirgap.TabIndex = 16;
            this.cbDoubleAirgap.Text = "Double Airgap";
            this.cbDoubleAirgap.UseVisualStyleBackColor = true;
            this.cbDoubleAirgap.CheckedChanged += new System.EventHandler(this.cbGlucose_CheckedChanged);
            // 
            // cbAirgapOK
            // 
            this.cbAirgapOK.AutoSize = true;
            this.cbAirgapOK.Checked = true;
            this.cbAirgapOK.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbAirgapOK.Location = new System.Drawing.Point(99, 289);
            this.cbAirgapOK.Margin = new System.Windows.Forms.Padding(2);
            this.cbAirgapOK.Name = "cbAirgapOK";
            this.cbAirgapOK.Size = new System.Drawing.Size(74, 17);
            this.cbAirgapOK.TabIndex = 15;
            this.cbAirgapOK.Text = "Airgap OK";
            this.cbAirgapOK.UseVisualStyleBackColor = true;
            this.cbAirgapOK.CheckedChanged += new System.EventHandler(this.cbGlucose_CheckedChanged);
            // 
            // cbRepeatabilityInjections
            // 
            this.cbRepeatabilityInjections.AutoSize = true;
            this.cbRepeatabilityInjections.Checked = true;
            this.cbRepeatabilityInjections.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbRepeatabilityInjections.Location = new System.Drawing.Point(99, 252);
            this.cbRepeatabilityInjections.Margin = new System.Windows.Forms.Padding(2);
            this.cbRepeatabilityInjections.Name = "cbRepeatabilityInjections";
            this.cbRepeatabilityInjections.Size = new System.Drawing.Size(77, 17);
            this.cbRepeatabilityInjections.TabIndex = 14;
            this.cbRepeatabilityInjections.Text = "Production";
            this.cbRepeatabilityInjections.UseVisualStyleBackColor = true;
            this.cbRepeatabilityInjections.CheckedChanged += new System.EventHandler(this.cbGlucose_CheckedChanged);
            // 
            // cbSample
            // 
            this.cbSample.AutoSize = true;
            this.cbSample.Checked = true;
            this.cbSample.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbSample.Location = new System.Drawing.Point(99, 235);
            this.cbSample.Margin = new System.Windows.Forms.Padding(2);
            this.cbSample.Name = "cbSample";
            this.cbSample.Size = new System.Drawing.Size(66, 17);
            this.cbSample.TabIndex = 13;
            this.cbSample.Text = "Samples";
            this.cbSample.UseVisualStyleBackColor = true;
            this.cbSample.CheckedChanged += new System.EventHandler(this.cbGlucose_CheckedChanged);
            // 
            // cbCalibratorInjections
            // 
            this.cbCalibratorInjections.AutoSize = true;
            this.cbCalibratorInjections.Checked = true;
            this.cbCalibratorInjections.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbCalibratorInjections.Location = new System.Drawing.Point(99, 218);
            this.cbCalibratorInjections.Margin = new System.Windows.Forms.Padding(2);
            this.cbCalibratorInjections.Name = "cbCalibratorInjections";
            this.cbCalibratorInjections.Size = new System.Drawing.Size(68, 17);
            this.cbCalibratorInjections.TabIndex = 12;
            this.cbCalibratorInjections.Text = "Calib. inj.";
            this.cbCalibratorInjections.UseVisualStyleBackColor = true;
            this.cbCalibratorInjections.CheckedChanged += new System.EventHandler(this.cbGlucose_CheckedChanged);
            // 
            // cbBlanks
            // 
            this.cbBlanks.AutoSize = true;
            this.cbBlanks.Checked = true;
            this.cbBlanks.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbBlanks.Location = new System.Drawing.Point(99, 201);
            this.cbBlanks.Margin = new System.Windows.Forms.Padding(2);
            this.cbBlanks.Name = "cbBlanks";
            this.cbBlanks.Size = new System.Drawing.Size(58, 17);
            this.cbBlanks.TabIndex = 11;
            this.cbBlanks.Text = "Blanks";
            this.cbBlanks.UseVisualStyleBackColor = true;
            this.cbBlanks.CheckedChanged += new System.EventHandler(this.cbGlucose_CheckedChanged);
            // 
            // cbUrea
            // 
            this.cbUrea.AutoSize = true;
            this.cbUrea.Checked = true;
            this.cbUrea.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbUrea.Location = new System.Drawing.Point(14, 286);
            this.cbUrea.Margin = new System.Windows.Forms.Padding(2);
            this.cbUrea.Name = "cbUrea";
            this.cbUrea.Size = new System.Drawing.Size(49, 17);
            this.cbUrea.TabIndex = 10;
            this.cbUrea.Text = "Urea";
            this.cbUrea.UseVisualStyleBackColor = true;
            this.cbUrea.CheckedChanged += new System.EventHandler(this.cbGlucose_CheckedChanged);
            // 
            // cbGlutamate
            // 
            this.cbGlutamate.AutoSize = true;
            this.cbGlutamate.Checked = true;
            this.cbGlutamate.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbGlutamate.Location = new System.Drawing.Point(14, 269);
            this.cbGlutamate.Margin = new System.Windows.Forms.Padding(2);
            this.cbGlutamate.Name = "cbGlutamate";
            this.cbGlutamate.Size = new System.Drawing.Size(74, 17);
            this.cbGlutamate.TabIndex = 9;
            this.cbGlutamate.Text = "Glutamate";
            this.cbGlutamate.UseVisualStyleBackColor = true;
            this.cbGlutamate.CheckedChanged += new System.EventHandler(this.cbGlucose_CheckedChanged);
            // 
            // cbGlycerol
            // 
            this.cbGlycerol.AutoSize = true;
            this.cbGlycerol.Checked = true;
            this.cbGlycerol.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbGlycerol.Location = new System.Drawing.Point(14, 252);
            this.cbGlycerol.Margin = new System.Windows.Forms.Padding(2);
            this.cbGlycerol.Name = "cbGlycerol";
            this.cbGlycerol.Size = new System.Drawing.Size(64, 17);
            this.cbGlycerol.TabIndex = 8;
            this.cbGlycerol.Text = "Glycerol";
            this.cbGlycerol.UseVisualStyleBackColor = true;
            this.cbGlycerol.CheckedChanged += new System.EventHandler(this.cbGlucose_CheckedChanged);
            // 
            // cbPyruvate
            // 
            this.cbPyruvate.AutoSize = true;
            this.cbPyruvate.Checked = true;
            this.cbPyruvate.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbPyruvate.Location = new System.Drawing.Point(14, 235);
            this.cbPyruvate.Margin = new System.Windows.Forms.Padding(2);
            this.cbPyruvate.Name = "cbPyruvate";
            this.cbPyruvate.Size = new System.Drawing.Size(68, 17);
            this.cbPyruvate.TabIndex = 7;
            this.cbPyruvate.Text = "Pyruvate";
            this.cbPyruvate.UseVisualStyleBackColor = true;
            this.cbPyruvate.CheckedChanged += new System.EventHandler(this.cbGlucose_CheckedChanged);
            // 
            // cbLactate
            // 
            this.cbLactate.AutoSize = true;
            this.cbLactate.Checked = true;
            this.cbLactate.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbLactate.Location = new System.Drawing.Point(14, 218);
            this.cbLactate.Margin = new System.Windows.Forms.Padding(2);
            this.cbLactate.Name = "cbLactate";
            this.cbLactate.Size = new System.Drawing.Size(62, 17);
            this.cbLactate.TabIndex = 6;
            this.cbLactate.Text = "Lactate";
            this.cbLactate.UseVisualStyleBackColor = true;
            this.cbLactate.CheckedChanged += new System.EventHandler(this.cbGlucose_CheckedChanged);
            // 
            // cbGlucose
            // 
            this.cbGlucose.AutoSize = true;
            this.cbGlucose.Checked = true;
            this.cbGlucose.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbGlucose.Location = new System.Drawing.Point(14, 201);
            this.cbGlucose.Margin = new System.Windows.Forms.Padding(2);
            this.cbGlucose.Name = "cbGlucose";
            this.cbGlucose.Size = new System.Drawing.Size(65, 17);
            this.cbGlucose.TabIndex = 5;
            this.cbGlucose.Text = "Glucose";
            this.cbGlucose.UseVisualStyleBackColor = true;
            this.cbGlucose.CheckedChanged += new System.EventHandler(this.cbGlucose_CheckedChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(14, 172);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(78, 20);
            this.label2.TabIndex = 4;
            this.label2.Text = "Filter (inc)";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(17, 116);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(49, 20);
            this.label1.TabIndex = 3;
            this.label1.Text = "YMax";
            this.label1.Click += new System.EventHandler(this.label1_Click);
            // 
            // nudYMax
            // 
            this.nudYMax.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nudYMax.Increment = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.nudYMax.Location = new System.Drawing.Point(16, 138);
            this.nudYMax.Margin = new System.Windows.Forms.Padding(2);
            this.nudYMax.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudYMax.Minimum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.nudYMax.Name = "nudYMax";
            this.nudYMax.Size = new System.Drawing.Size(62, 26);
            this.nudYMax.TabIndex = 2;
            this.nudYMax.Value = new decimal(new int[] {
            200,
            0,
            0,
            0});
            this.nudYMax.ValueChanged += new System.EventHandler(this.nudYMax_ValueChanged);
            // 
            // cbYAxisAutoScale
            // 
            this.cbYAxisAutoScale.AutoSize = true;
            this.cbYAxisAutoScale.Checked = true;
            this.cbYAxisAutoScale.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbYAxisAutoScale.Location = new System.Drawing.Point(16, 95);
            this.cbYAxisAutoScale.Margin = new System.Windows.Forms.Padding(2);
            this.cbYAxisAutoScale.Name = "cbYAxisAutoScale";
            this.cbYAxisAutoScale.Size = new System.Drawing.Size(75, 17);
            this.cbYAxisAutoScale.TabIndex = 1;
            this.cbYAxisAutoScale.Text = "AutoScale";
            this.cbYAxisAutoScale.UseVisualStyleBackColor = true;
            this.cbYAxisAutoScale.CheckedChanged += new System.EventHandler(this.cbYAxisAutoScale_CheckedChanged);
            // 
            // chart1
            // 
            chartArea1.AxisX.IsLabelAutoFit = false;
            chartArea1.AxisX.IsMarginVisible = false;
            chartArea1.AxisX.LabelStyle.Format = "ss";
            chartArea1.AxisX.LabelStyle.Interval = 0D;
            chartArea1.AxisX.LabelStyle.IntervalOffset = 0D;
            chartArea1.AxisX.LabelStyle.IntervalOffsetType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Auto;
            chartArea1.AxisX.LabelStyle.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Seconds;
            chartArea1.AxisX.LabelStyle.IsStaggered = true;
            chartArea1.AxisX.Title = "Seconds";
            chartArea1.AxisY.Minimum = -1D;
            chartArea1.Name = "ChartArea1";
            this.chart1.ChartAreas.Add(chartArea1);
            this.chart1.Dock = System.Windows.Forms.DockStyle.Fill;
            legend1.Name = "Legend1";
            this.chart1.Legends.Add(legend1);
            this.chart1.Location = new System.Drawing.Point(200, 0);
            this.chart1.Margin = new System.Windows.Forms.Padding(2);
            this.chart1.Name = "chart1";
            series1.ChartArea = "ChartArea1";
            series1.Legend = "Legend1";
            series1.Name = "Series1";
            this.chart1.Series.Add(series1);
            this.chart1.Size = new System.Drawing.Size(584, 476);
            this.chart1.TabIndex = 3;
            this.chart1.Text = "chart1";
            this.chart1.MouseEnter += new System.EventHandler(this.chart1_MouseEnter);
            this.chart1.MouseLeave += new System.EventHandler(this.chart1_MouseLeave);
            this.chart1.MouseHover += new System.EventHandler(this.chart1_MouseHover);
            this.chart1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.chart1_MouseMove);
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.btnReloadFile);
            this.panel2.Controls.Add(this.label3);
            this.panel2.Controls.Add(this.udMaxGraphsToSave);
            this.panel2.Controls.Add(this.btnCopyGraphsToFile);
            this.panel2.Controls.Add(this.lblFileName);
            this.panel2.Controls.Add(this.sBarSeries);
            this.panel2.Controls.Add(this.lblStatistics);
            this.panel2.Controls.Add(this.lblOutOf);
            this.panel2.Controls.Add(this.udSeriesNumber);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 476);
            this.panel2.Margin = new System.Windows.Forms.Padding(2);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(784, 85);
            this.panel2.TabIndex = 2;
            // 
            // btnReloadFile
            // 
            this.btnReloadFile.Enabled = false;
            this.btnReloadFile.Location = new System.Drawing.Point(700, 8);
            this.btnReloadFile.Margin = new System.Windows.Forms.Padding(2);
            this.btnReloadFile.Name = "btnReloadFile";
            this.btnReloadFile.Size = new System.Drawing.Size(74, 28);
            this.btnReloadFile.TabIndex = 8;
            this.btnReloadFile.Text = "Reload file";
            this.btnReloadFile.UseVisualStyleBackColor = true;
            this.btnReloadFile.Click += new System.EventHandler(this.btnReloadFile_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(74, 8);
            this.label3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(64, 26);
            this.label3.TabIndex = 7;
            this.label3.Text = "Max Graphs\r\nto Save";
            // 
            // udMaxGraphsToSave
            // 
            this.udMaxGraphsToSave.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.udMaxGraphsToSave.Location = new System.Drawing.Point(74, 37);
            this.udMaxGraphsToSave.Margin = new System.Windows.Forms.Padding(2);
            this.udMaxGraphsToSave.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udMaxGraphsToSave.Name = "udMaxGraphsToSave";
            this.udMaxGraphsToSave.Size = new System.Drawing.Size(55, 26);
            this.udMaxGraphsToSave.TabIndex = 6;
            this.udMaxGraphsToSave.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // btnCopyGraphsToFile
            // 
            this.btnCopyGraphsToFile.Location = new System.Drawing.Point(6, 2);
            this.btnCopyGraphsToFile.Margin = new System.Windows.Forms.Padding(2);
            this.btnCopyGraphsToFile.Name = "btnCopyGraphsToFile";
            this.btnCopyGraphsToFile.Size = new System.Drawing.Size(63, 58);
            this.btnCopyGraphsToFile.TabIndex = 5;
            this.btnCopyGraphsToFile.Text = "Save Graphs to File";
            this.btnCopyGraphsToFile.UseVisualStyleBackColor = true;
            this.btnCopyGraphsToFile.Click += new System.EventHandler(this.btnCopyGraphsToFile_Click);
            // 
            // lblFileName
            // 
            this.lblFileName.AutoSize = true;
            this.lblFileName.Location = new System.Drawing.Point(148, 8);
            this.lblFileName.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblFileName.Name = "lblFileName";
            this.lblFileName.Size = new System.Drawing.Size(72, 13);
            this.lblFileName.TabIndex = 4;
            this.lblFileName.Text = "No file loaded";
            this.lblFileName.TextChanged += new System.EventHandler(this.lblFileName_TextChanged);
            this.lblFileName.Resize += new System.EventHandler(this.lblFileName_Resize);
            // 
            // sBarSeries
            // 
            this.sBarSeries.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.sBarSeries.LargeChange = 1;
            this.sBarSeries.Location = new System.Drawing.Point(0, 63);
            this.sBarSeries.Minimum = 1;
            this.sBarSeries.Name = "sBarSeries";
            this.sBarSeries.Size = new System.Drawing.Size(782, 20);
            this.sBarSeries.TabIndex = 3;
            this.sBarSeries.Value = 1;
            this.sBarSeries.Scroll += new System.Windows.Forms.ScrollEventHandler(this.sBarSeries_Scroll);
            // 
            // lblStatistics
            // 
            this.lblStatistics.AutoSize = true;
            this.lblStatistics.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStatistics.Location = new System.Drawing.Point(297, 41);
            this.lblStatistics.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblStatistics.Name = "lblStatistics";
            this.lblStatistics.Size = new System.Drawing.Size(60, 16);
            this.lblStatistics.TabIndex = 2;
            this.lblStatistics.Text = "Statistics";
            // 
            // lblOutOf
            // 
            this.lblOutOf.AutoSize = true;
            this.lblOutOf.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblOutOf.Location = new System.Drawing.Point(228, 41);
            this.lblOutOf.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblOutOf.Name = "lblOutOf";
            this.lblOutOf.Size = new System.Drawing.Size(51, 16);
            this.lblOutOf.TabIndex = 1;
            this.lblOutOf.Text = "Out of 0";
            // 
            // udSeriesNumber
            // 
            this.udSeriesNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.udSeriesNumber.Location = new System.Drawing.Point(148, 37);
            this.udSeriesNumber.Margin = new System.Windows.Forms.Padding(2);
            this.udSeriesNumber.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udSeriesNumber.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udSeriesNumber.Name = "udSeriesNumber";
            this.udSeriesNumber.Size = new System.Drawing.Size(67, 26);
            this.udSeriesNumber.TabIndex = 0;
            this.udSeriesNumber.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udSeriesNumber.ValueChanged += new System.EventHandler(this.udSeriesNumber_ValueChanged);
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.Filter = "CSV-files|*.csv|All files|*.*";
            this.saveFileDialog1.FilterIndex = 0;
            // 
            // lblMouseValue
            // 
            this.lblMouseValue.AutoSize = true;
            this.lblMouseValue.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.lblMouseValue.Location = new System.Drawing.Point(643, 663);
            this.lblMouseValue.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblMouseValue.Name = "lblMouseValue";
            this.lblMouseValue.Size = new System.Drawing.Size(72, 13);
            this.lblMouseValue.TabIndex = 4;
            this.lblMouseValue.Text = "MouseMove: ";
            // 
            // rbXCursor
            // 
            this.rbXCursor.AutoSize = true;
            this.rbXCursor.Location = new System.Drawing.Point(825, 583);
            this.rbXCursor.Margin = new System.Windows.Forms.Padding(2);
            this.rbXCursor.Name = "rbXCursor";
            this.rbXCursor.Size = new System.Drawing.Size(64, 17);
            this.rbXCursor.TabIndex = 5;
            this.rbXCursor.Text = "X cursor";
            this.rbXCursor.UseVisualStyleBackColor = true;
            this.rbXCursor.Visible = false;
            this.rbXCursor.CheckedChanged += new System.EventHandler(this.rbXCursor_CheckedChanged);
            // 
            // rbYCursor
            // 
            this.rbYCursor.AutoSize = true;
            this.rbYCursor.Location = new System.Drawing.Point(825, 605);
            this.rbYCursor.Margin = new System.Windows.Forms.Padding(2);
            this.rbYCursor.Name = "rbYCursor";
            this.rbYCursor.Size = new System.Drawing.Size(64, 17);
            this.rbYCursor.TabIndex = 6;
            this.rbYCursor.Text = "Y cursor";
            this.rbYCursor.UseVisualStyleBackColor = true;
            this.rbYCursor.CheckedChanged += new System.EventHandler(this.rbXCursor_CheckedChanged);
            // 
            // rbNoCursor
            // 
            this.rbNoCursor.AutoSize = true;
            this.rbNoCursor.Checked = true;
            this.rbNoCursor.Location = new System.Drawing.Point(825, 628);
            this.rbNoCursor.Margin = new System.Windows.Forms.Padding(2);
            this.rbNoCursor.Name = "rbNoCursor";
            this.rbNoCursor.Size = new System.Drawing.Size(71, 17);
            this.rbNoCursor.TabIndex = 7;
            this.rbNoCursor.TabStop = true;
            this.rbNoCursor.Text = "No cursor";
            this.rbNoCursor.UseVisualStyleBackColor = true;
            this.rbNoCursor.CheckedChanged += new System.EventHandler(this.rbXCursor_CheckedChanged);
            // 
            // toolTip1
            // 
            this.toolTip1.BackColor = System.Drawing.Color.Yellow;
            this.toolTip1.IsBalloon = true;
            // 
            // DebugFileScanner
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.Controls.Add(this.rbNoCursor);
            this.Controls.Add(this.rbYCursor);
            this.Controls.Add(this.rbXCursor);
            this.Controls.Add(this.lblMouseValue);
            this.Controls.Add(this.chart1);
            this.Controls.Add(this.leftPanel);
            this.Controls.Add(this.panel2);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "DebugFileScanner";
            this.Text = "DebugFileScanner for AlleLia (Version x.y)";
            this.Shown += new System.EventHandler(this.DebugFileScanner_Shown);
            this.Resize += new System.EventHandler(this.DebugFileScanner_Resize);
            this.leftPanel.ResumeLayout(false);
            this.leftPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudYMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chart1)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udMaxGraphsToSave)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udSeriesNumber)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
