/*
 * Shows the device's log files from the internal store, SD card, USB drive or network share,
 * summarises them, charts airgap results, copies the internal logs to USB or network, deletes a
 * log and prints the shown text. The combo index picks the log type, and a dispatcher calls its
 * handler, which loads a fixed name from the internal store or, for other sources, a prefixed copy
 * found through LastTimePrefix or a file dialog. LoadFile puts the raw text on screen, then
 * AddSummary parses it by type and fills the chart. Source buttons set LogFolder and reload
 * through the same dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using MILEDEX.Common;
using System.Drawing.Printing;

using System.Windows.Forms.DataVisualization.Charting;
using System.Globalization;
using System.Linq;

namespace ViewLogFiles
{    
    /// <summary>
    /// Form for viewing, copying, clearing and printing the device log files
    /// </summary>
    public partial class ViewLogFiles : Form
    {
        /// <summary>
        /// Constant file directory for NAND store
        /// </summary>
        const string NandStorePath = @"C:\PELNOVIK\MCU\";

        /// <summary>
        /// Root for NAND store directory
        /// </summary>
        const string NandStoreRootPath = @"\NAND Store";

        /// <summary>
        /// Constant file directory for SD card
        /// </summary>
        const string SDCardPath = @"C:\PELNOVIK\SDMEMORY\Backup";

        /// <summary>
        /// File with service logging
        /// </summary>
        const string SERVICELOG_FILENAME = "Logfile.txt";

        /// <summary>
        /// File with activity log
        /// </summary>
        const string ACTIVITYLOG_FILENAME = "ActivityLog.txt";

        /// <summary>
        /// File with Airgap status log
        /// </summary>
        const string AIRGAPLOG_FILENAME = "AirGapLog.txt";

        /// <summary>
        /// File with temperature log
        /// </summary>
        const string TEMPERATURELOG_FILENAME = "TemperatureLog.txt";

        /// <summary>
        /// File with cell temperature log
        /// </summary>
        const string CELLTEMPERATURELOG_FILENAME = "CellTemperatureLog.txt";

        /// <summary>
        /// File with all production and service log events
        /// </summary>
        const string ALLPRODLOG_FILENAME = "AllProdLog.txt";

        /// <summary>
        /// File with production log
        /// </summary>
        const string PRODLOG_FILENAME = "ProdLog.txt";

        /// <summary>
        /// File with sensor information
        /// </summary>
        const string SENSORLOG_FILENAME = "SensorLog.txt";
        
        /// <summary>
        /// File with QCData log
        /// </summary>
        const string QCDATALOG_FILENAME = "QCData.txt";

        /// <summary>
        /// File with Calibration log
        /// </summary>
        const string CALIBRATIONS_FILENAME = "Calibrations.txt";

        /// <summary> Path to USB or SD Card </summary>
        private string USBRootPath = CommonConstants.USB_STORE;

        /// <summary> USB or MDMEMORY path to Backup </summary>
        private string USBPath = CommonConstants.USB_STORE + "\\AlleLia";

        /// <summary> Network path to Backup </summary>
        private string theNetworkPath = "";
        
        /// <summary> Log folder NandStore, SDCard or USB </summary>
        private string LogFolder = NandStorePath;

        /// <summary> and log file to view </summary>
        private string FileName = "";

        /// <summary> Last used path if time stamp have changed </summary>
        private string LastTimePrefix = "";


        /// <summary>
        /// Indexes into chartAirGapStatus.Series, matching the order in which InitializeComponent
        /// adds DoubleAirgap, NoAirgap, AirgapOK and CannulaReplaced; reordering the designer
        /// series would need these changed too.
        /// </summary>
        private const int DOUBLE_AIRGAP = 0;
        private const int NO_AIRGAP = 1;
        private const int OK_AIRGAP = 2;
        private const int CANNULA_REPLACED = 3;

        /// <summary> Log file header to skip </summary>
        private int headerLines = 5;
        /// <summary>
        /// Controls built, placed and wired to handlers in InitializeComponent like the others; the
        /// chart, the CycleNr box and the mouse readout are shown only for the airgap log.
        /// </summary>
        private Button btnPrint;
        private System.Windows.Forms.DataVisualization.Charting.Chart chartAirGapStatus;
        private Label lblMouseValue;
        private CheckBox cboxCycleNr;

        // The fields below are used to manage the printing process.
        private string[] printStrings;
        /// <summary>
        /// Page state shared by DoThePrint and pd_PrintPage: PrintPage is raised once per page, so
        /// currentLine carries the next text line from one page to the next and pageNumber counts
        /// pages; DoThePrint resets both before each job.
        /// </summary>
        private string HeaderLine = "";
        private System.Drawing.Font printFont;
        private System.Drawing.Font headerFont;
        private int pageNumber = 0;
        private int currentLine = 0;

        /// <summary>
        /// Creates an instance of the form
        /// </summary>
        public ViewLogFiles()
        {
            // InitializeComponent must run first: it creates the controls and hooks the
            // SelectedIndexChanged handler that the index assignment at the end relies on to load
            // the first log.
            InitializeComponent();

            // Gives <USB_STORE>\AlleLia\<serial>\Backup. SetUSBPath rebuilds it from the drive
            // that is actually found.
            USBPath = System.IO.Path.Combine(USBPath, Program.SerialNumber);
            USBPath = System.IO.Path.Combine(USBPath, "Backup");

            // An empty Program.NetworkPath means no network share; theNetworkPath then stays
            // empty, which the lines below and rbNetwork_CheckedChanged use to disable network
            // viewing and copying.
            if (Program.NetworkPath != "")
            {
                // Mirrors the USB layout, giving <NetworkPath>\AlleLia\<serial>\Backup, the same
                // folder btnCopyLogs writes to when copying to the network.
                theNetworkPath = System.IO.Path.Combine(Program.NetworkPath, "AlleLia");
                theNetworkPath = System.IO.Path.Combine(theNetworkPath, Program.SerialNumber);
                theNetworkPath = System.IO.Path.Combine(theNetworkPath, "Backup");
            }

            rbNetwork.Enabled = (theNetworkPath != "");
            rbToNetwork.Enabled = rbNetwork.Enabled;
            
            // A negative stored index is clamped to 0, so the airgap log is shown by default.
            if (Program.IndexToData < 0)
                Program.IndexToData = 0;
            
            // An index past the eight combo entries leaves nothing selected and loads no log;
            // otherwise the assignment raises SelectedIndexChanged, which loads that log from the
            // internal store, the source checked by default.
            if (Program.IndexToData < cboxSelectLogfile.Items.Count)
                cboxSelectLogfile.SelectedIndex = Program.IndexToData;
        }

        /// <summary>
        /// Close Button is pressed
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            // Ends the whole application, not only this form; the form is borderless with no
            // maximize or minimize box.
            Application.Exit(); 
        }
        
        /// <summary>
        /// Separate text lines
        /// </summary>
        private string[] SeparateLines(string text)
        {
            int iPos = -1;

            // Splits on carriage returns, then strips the first line feed from each piece after
            // the first, turning CRLF text into lines. Example: "a\r\nb\r\n" splits into "a",
            // "\nb", "\n" and becomes "a", "b", "", so a file ending in CRLF yields one trailing
            // empty line.
            string[] lines = text.Split(new char[] { '\r' });
            // Starts at 1 because the first piece never follows a carriage return.
            for (int i = 1; i < lines.Length; i++)
            {
                iPos = lines[i].IndexOf("\n");
                if (iPos >= 0)
                    lines[i] = lines[i].Remove(iPos, 1);
            }
            return lines;
        }

        public static double GetDouble(string value, double defaultValue)
        {
            // Accepts either '.' or ',' as decimal mark by rewriting both to the current culture's
            // separator, so "21.5" and "21,5" both give 21.5 under any culture. A value with both
            // marks, such as "1,234.5", ends up with two separators, fails to parse and returns
            // defaultValue, as does any other unparsable text.
            string separator = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
            string anotherSeparator = ".";
            string anotherAnotherSeparator = ",";

            // replace anotherSeparator or "." or "," with current separator
            value = value.Replace(anotherSeparator, separator).Replace(anotherAnotherSeparator, separator);

            double result;
            try
            {
                // double.Parse uses the current culture, which is why both marks were rewritten to
                // its separator first.
                result = double.Parse(value);
            }
            catch
            {
                result = defaultValue;
            }
            return result;
        }
        
        /// <summary>
        /// Write summary on Airgap status at the top of text
        /// </summary>
        /// <param name="text">Loaded text</param>
        private void AddSummary(string text)
        {
            // Runs after LoadFile has put the raw text in tbLogfile and builds on it: the branch
            // picked by the combo index may prepend a column header, then appends a summary and
            // scrolls to it. Indexes 4 to 7 fall to default and add nothing. Parse exceptions here
            // propagate to LoadFile's catch, after the raw text is already shown.
            string[] lines = SeparateLines(text);
            string[] columns;
            string firstDateStr = "";
            string lastDateStr = "";
            int firstCycle = 0;
            int lastCycle = 1;
            int countOk = 0; 
            int countDouble = 0; 
            int countNo = 0;

            DateTime aDate;


            switch (cboxSelectLogfile.SelectedIndex)
            {
                case 0: // "Airgap Log";
                     if (lines.Length == 0)
                        return;
                     int nLine = 0;
 
                    // Sets each bar of the chart's default column type to one pixel wide for all
                    // four status series.
                    chartAirGapStatus.Series[OK_AIRGAP]["PixelPointWidth"] = "1";
                    chartAirGapStatus.Series[DOUBLE_AIRGAP]["PixelPointWidth"] = "1";
                    chartAirGapStatus.Series[NO_AIRGAP]["PixelPointWidth"] = "1";
                    chartAirGapStatus.Series[CANNULA_REPLACED]["PixelPointWidth"] = "1";

                    // Two point lists per status: one keyed by date for the time axis and one
                    // keyed by cycle number for the CycleNr view; both are filled on every load,
                    // so the checkbox only decides which set is plotted.
                    List<XYDataTime> dotsPointsAirGapOK = new List<XYDataTime>();
                    List<XYDataTime> dotsPointsAirGapDouble = new List<XYDataTime>();
                    List<XYDataTime> dotsPointsAirGapNo = new List<XYDataTime>();
                    List<XYDataTime> dotsPointsAirGapCannulaReplaced = new List<XYDataTime>();

                    List<XYData> dotsPointsAirGapOKCNr = new List<XYData>();
                    List<XYData> dotsPointsAirGapDoubleCNr = new List<XYData>();
                    List<XYData> dotsPointsAirGapNoCNr = new List<XYData>();
                    List<XYData> dotsPointsAirGapCannulaReplacedCNr = new List<XYData>();

                    for (int i = 0; i < lines.Length; i++)
                    {
                        // Only rows with exactly three tab-separated fields (date, cycle, status)
                        // are used; others, such as the trailing empty line from SeparateLines,
                        // are skipped but still counted in nLine.
                        columns = lines[i].Split(new char[] { '\t' });

                        if (columns.Length == 3)
                        {
                            // The first valid row fixes the start date and cycle; every valid row
                            // overwrites the last ones, so after the loop they hold the final
                            // row's values.
                            if (firstDateStr == "")
                            {
                                firstDateStr = columns[0];
                                firstCycle = int.Parse(columns[1]);
                            }
                            lastDateStr = columns[0];
                            lastCycle = int.Parse(columns[1]);
                            // DateTime : yyMMdd HH:mm
                            aDate = DateTime.ParseExact(columns[0], "yyMMdd HH:mm", CultureInfo.InvariantCulture);

                            // Status is matched case-insensitively as a substring, and each kind
                            // gets a fixed height on the 0-1 Y axis: OK 0.05, no airgap 0.5,
                            // double 0.75, cannula replaced 1. chartAirGapStatus_MouseMove
                            // recognises a status by these same heights, so they must change
                            // together. Cannula replacements are plotted but not counted.
                            if (columns[2].ToUpper().IndexOf("NO AIRGAP") >= 0)
                            {
                                countNo++;
                                dotsPointsAirGapNo.Add(new XYDataTime(aDate, 0.5));
                                dotsPointsAirGapNoCNr.Add(new XYData(lastCycle, 0.5));
                            }
                            else if (columns[2].ToUpper().IndexOf("DOUBLE AIRGAP") >= 0)
                            {
                                countDouble++;
                                dotsPointsAirGapDouble.Add(new XYDataTime(aDate, 0.75));
                                dotsPointsAirGapDoubleCNr.Add(new XYData(lastCycle, 0.75));
                            }
                            else if (columns[2].ToUpper().IndexOf("AIRGAP OK") >= 0)
                            {
                                countOk++;
                                dotsPointsAirGapOK.Add(new XYDataTime(aDate, 0.05));
                                dotsPointsAirGapOKCNr.Add(new XYData(lastCycle, 0.05));
                            }
                            else if (columns[2].ToUpper().IndexOf("CANNULA REPLACED") >= 0)
                            {
                                dotsPointsAirGapCannulaReplaced.Add(new XYDataTime(aDate, 1));
                                dotsPointsAirGapCannulaReplacedCNr.Add(new XYData(lastCycle, 1));

                            }
                        }
                        nLine++;
                    }

                    chartAirGapStatus.Text = "Airgap Status";
                    // Title percentages divide by all lines minus one, which drops the trailing
                    // empty line of a CRLF-terminated file; e.g. 10 rows with 7 OK give
                    // lines.Length 11, nLinesMinusOne 10 and OK:70.0 %. Skipped or cannula lines
                    // also sit in this denominator, so title and text percentages can differ.
                    int nLinesMinusOne = nLine - 1;
                    if (nLinesMinusOne > 0)
                        chartAirGapStatus.Titles[0].Text = string.Format("Airgap Status (OK:{0:F1} %, Double:{1:F1} %, No airgap:{2:F1} %)", (countOk * 100.0) / nLinesMinusOne, (countDouble * 100.0) / nLinesMinusOne, (countNo * 100.0) / nLinesMinusOne);
                    else
                        chartAirGapStatus.Titles[0].Text = "Airgap Status";

                    // Old points are cleared before re-plotting because this runs again on each
                    // reload and each CycleNr toggle.
                    chartAirGapStatus.Series[DOUBLE_AIRGAP].Points.Clear();
                    chartAirGapStatus.Series[NO_AIRGAP].Points.Clear();
                    chartAirGapStatus.Series[OK_AIRGAP].Points.Clear();
                    chartAirGapStatus.Series[CANNULA_REPLACED].Points.Clear();
                    
                    // Time mode: X values are DateTime and labels show month, day and time tilted
                    // 20 degrees; an Interval of 0 lets the chart choose the label spacing.
                    if (!cboxCycleNr.Checked) 
                    { 
                    chartAirGapStatus.ChartAreas[0].AxisX.IntervalType = DateTimeIntervalType.Seconds;
                    chartAirGapStatus.ChartAreas[0].AxisX.Interval = 0;
                    chartAirGapStatus.ChartAreas[0].AxisX.LabelStyle.Format = "MMM-dd HH:mm";
                    chartAirGapStatus.ChartAreas[0].AxisX.LabelStyle.Angle = 20;
                    chartAirGapStatus.Series[DOUBLE_AIRGAP].XValueType = ChartValueType.DateTime;
                    chartAirGapStatus.Series[NO_AIRGAP].XValueType = ChartValueType.DateTime;
                    chartAirGapStatus.Series[OK_AIRGAP].XValueType = ChartValueType.DateTime;
                    chartAirGapStatus.Series[CANNULA_REPLACED].XValueType = ChartValueType.DateTime;
                    foreach (XYDataTime xy in dotsPointsAirGapNo)
                        chartAirGapStatus.Series[NO_AIRGAP].Points.AddXY(xy.XValue, xy.YValue);
                    foreach (XYDataTime xy in dotsPointsAirGapDouble)
                        chartAirGapStatus.Series[DOUBLE_AIRGAP].Points.AddXY(xy.XValue, xy.YValue);
                    foreach (XYDataTime xy in dotsPointsAirGapOK)
                        chartAirGapStatus.Series[OK_AIRGAP].Points.AddXY(xy.XValue, xy.YValue);
                    foreach (XYDataTime xy in dotsPointsAirGapCannulaReplaced)
                        chartAirGapStatus.Series[CANNULA_REPLACED].Points.AddXY(xy.XValue, xy.YValue);
                    }
                    else
                    {
                        // Cycle mode: X becomes a plain number, the cycle from the second column,
                        // plotted from the CNr lists.
                        chartAirGapStatus.ChartAreas[0].AxisX.IntervalType = DateTimeIntervalType.Number;
                        chartAirGapStatus.ChartAreas[0].AxisX.Interval = 0;
                        chartAirGapStatus.ChartAreas[0].AxisX.LabelStyle.Format = "d";
                        chartAirGapStatus.Series[DOUBLE_AIRGAP].XValueType = ChartValueType.Double;
                        chartAirGapStatus.Series[NO_AIRGAP].XValueType = ChartValueType.Double;
                        chartAirGapStatus.Series[OK_AIRGAP].XValueType = ChartValueType.Double;
                        chartAirGapStatus.Series[CANNULA_REPLACED].XValueType = ChartValueType.Double;
                        foreach (XYData xy in dotsPointsAirGapDoubleCNr)
                            chartAirGapStatus.Series[DOUBLE_AIRGAP].Points.AddXY(xy.XValue, xy.YValue);
                        foreach (XYData xy in dotsPointsAirGapNoCNr)
                            chartAirGapStatus.Series[NO_AIRGAP].Points.AddXY(xy.XValue, xy.YValue);
                        foreach (XYData xy in dotsPointsAirGapOKCNr)
                            chartAirGapStatus.Series[OK_AIRGAP].Points.AddXY(xy.XValue, xy.YValue);
                        foreach (XYData xy in dotsPointsAirGapCannulaReplacedCNr)
                            chartAirGapStatus.Series[CANNULA_REPLACED].Points.AddXY(xy.XValue, xy.YValue);
                    }


                    // Prepends a column header to the raw text already shown by LoadFile.
                    tbLogfile.Text = "Date/Time\tCycle\tAirgap status\r\n" + tbLogfile.Text;


                    tbLogfile.Text += string.Format("\r\nTime interval = {0} - {1}\r\n",
                        firstDateStr, lastDateStr);

                    // Text percentages use only the three airgap outcomes as denominator, e.g. 70
                    // OK, 20 double and 10 no give 70.0 %, 20.0 % and 10.0 %. Cycles is the
                    // inclusive span: first 100 and last 149 give 50.
                    int nAirgap = countOk + countNo + countDouble;

                    tbLogfile.Text += string.Format("Cycles = {0}\tAirgap OK={1} ({2:F1} %)\tDouble={3} ({4:F1} %)\tNo={5} ({6:F1} %)\r\n",
                        lastCycle - firstCycle + 1,
                        countOk, 100.0 * countOk / nAirgap, 
                        countDouble, 100.0 * countDouble / nAirgap,
                        countNo, 100.0 * countNo / nAirgap);

                    // Moving the caret to the end and scrolling brings the appended summary into
                    // view.
                    tbLogfile.SelectionStart = this.tbLogfile.Text.Length;
                    tbLogfile.ScrollToCaret();
                    break;
                // Activity rows have six fields: date, four counters and uptime. The summary is
                // last row minus first row, e.g. startups 10 then 25 gives 15, so the counters are
                // read as running totals.
                case 1: //"Activity Log";
                    if (lines.Length == 0)
                        return;

                    int s1 = 0, a1 = 0, c1 = 0, f1 = 0;
                    int s2 = 0, a2 = 0, c2 = 0, f2 = 0;
                    double d1 = 0, d2 = 0;

                    for (int i = 0; i < lines.Length; i++)
                    {
                        columns = lines[i].Split(new char[] { '\t' });

                        if (columns.Length == 6)
                        {
                            if (i == 0)
                            {
                                firstDateStr = columns[0];
                                s1 = int.Parse(columns[1]);
                                a1 = int.Parse(columns[2]);
                                c1 = int.Parse(columns[3]);
                                f1 = int.Parse(columns[4]);
                                d1 = GetDouble(columns[5], -1);
                            }

                            s2 = int.Parse(columns[1]);
                            a2 = int.Parse(columns[2]);
                            c2 = int.Parse(columns[3]);
                            f2 = int.Parse(columns[4]);
                            d2 = GetDouble(columns[5], -1);

                            lastDateStr = columns[0];
                        }

                    }
                    tbLogfile.Text = "Date/Time\tStartups\tAnalyses\tRinse\tCleaning\tUptime\r\n" + tbLogfile.Text;


                    tbLogfile.Text += string.Format("\r\nTime interval = {0} - {1}\r\n",
                        firstDateStr, lastDateStr);

                    tbLogfile.Text += string.Format("Startups = {0}\tAnalyses={1}\tRinses={2}\tCleaning={3}\tUptime={4:F0} hours\r\n",
                        s2 - s1, a2 - a1, c2 - c1, f2 - f1, d2 - d1);

                    tbLogfile.SelectionStart = this.tbLogfile.Text.Length;
                    tbLogfile.ScrollToCaret();
                    break;
                case 2: //"Temperature Log";
                case 3: //"Cell Temperature Log";

                    // Fewer than two lines means no data after the skipped first line.
                    if (lines.Length < 2)
                        return;

                    // The starting values 100 and 0 match the parse defaults below, so an
                    // unreadable minimum (100) or maximum (0) never changes the result, and a
                    // middle value that fails to parse (-1) or is not above 0 is ignored.
                    double minTemp = 100;
                    double maxTemp = 0;

                    double tempMin = 100;
                    double tempMax = 0;

                    double aTemp = 0;
                   
                    for (int i = 1; i < lines.Length; i++)
                    {
                        columns = lines[i].Split(new char[] { '\t' });

                        if (columns.Length == 4)
                        {
                            if (firstDateStr == "")
                            {
                                firstDateStr = columns[0];
                            }
                            lastDateStr = columns[0];

                            aTemp = GetDouble(columns[1], 100);
                            if (aTemp < minTemp)
                                minTemp = aTemp;
                            aTemp = GetDouble(columns[2], -1);
                            if (aTemp > 0)
                            {
                                if (aTemp < tempMin)
                                    tempMin = aTemp;
                                if (aTemp > tempMax)
                                    tempMax = aTemp;
                            }
                            aTemp = GetDouble(columns[3], 0);
                            if (aTemp > maxTemp)
                                maxTemp = aTemp;
                        }
                        
                    }
                    // No header is prepended here; with no valid rows the summary shows empty
                    // dates and Min=100, Temp=100-0, Max=0.
                    tbLogfile.Text += string.Format("\r\nTime interval = {0} - {1}\r\n",
                        firstDateStr, lastDateStr);

                    tbLogfile.Text += string.Format("Min={0} °C\tTemp={1}-{2} °C\tMax={3} °C",
                        minTemp, tempMin, tempMax, maxTemp);

                    tbLogfile.SelectionStart = this.tbLogfile.Text.Length;
                    tbLogfile.ScrollToCaret();
                    break;
                default:
                    break;
            }


        }

        /// <summary> 
        /// Load text to the text box 
        /// </summary>
        /// <param name="fileName">File name</param>
        private void LoadFile(string fileName)
        {
            // Clears the box first so a missing or unreadable file never leaves the previous log
            // on screen.
            tbLogfile.Text = "";

            if (File.Exists(fileName))
            {
                string aText = string.Empty;

                try
                {
                    // Disabling the form blocks input while reading and summarising; finally
                    // re-enables it even when reading or AddSummary throws.
                    this.Enabled = false;
                    using (StreamReader sr = new StreamReader(fileName))
                    {
                        aText = sr.ReadToEnd();
                        lblLogfile.Text = fileName;
                        tbLogfile.Text = aText;
                        // AddSummary works on the same text and expects tbLogfile to already hold
                        // it.
                        AddSummary(aText);
                    }


                }
                catch
                {
                    // Any failure, including a parse error inside AddSummary, ends here with one
                    // message; text already placed in the box stays.
                    FormYesNo.ShowDialog(string.Format("The file {0} not possible to read", fileName),
                        "Unable to read", MessageBoxButtons.OK, LabelType.ExclamationMark);
                }
                finally
                {
                    this.Enabled = true;
                }
            }

            else
            {
                tbLogfile.Text = string.Format("Log file not found");
            }
        }

        /// <summary> 
        /// Load last file selected 
        /// </summary>
        /// <param name="fileName">File name</param>
        private void PrepareAndLoadFile(string fileName)
        {
            // Clear Log is disabled during the load and enabled afterwards even when the file was
            // missing; FileName then names the last requested internal log.
            btnClearLog.Enabled = false;
            FileName = Path.Combine(LogFolder, fileName);
            lblLogfile.Text = FileName;
            LoadFile(FileName);
            btnClearLog.Enabled = true;
        }

        /// <summary> 
        /// Load first wild card file selected 
        /// </summary>
        /// <param name="fileName"></param>
        private void PrepareAndLoadWildFile(string fileName)
        {
            // Used for the SD card, USB and network sources, where copies made by btnCopyLogs
            // carry a time-stamp and serial prefix. FileName, which Clear Log uses, is set to the
            // "*" pattern path, not to the file actually opened.
            btnClearLog.Enabled = false;
            FileName = Path.Combine(LogFolder, "*" + fileName);
            lblLogfile.Text = FileName;
            // LastTimePrefix holds folder plus prefix of the last file picked, so switching log
            // type loads the sibling copy from the same batch without a dialog: after picking
            // "...\Backup\P AirGapLog.txt" the prefix is "...\Backup\P " and the activity log is
            // tried as "...\Backup\P ActivityLog.txt".
            string someFileName = LastTimePrefix + fileName;
            if (File.Exists(someFileName))
            {
                lblLogfile.Text = someFileName;
                LoadFile(someFileName);
            }
            else
            {
                // Otherwise the user chooses a file, starting in LogFolder with the name filter
                // "*" plus the log name.
                OpenFileDialog openFile = new OpenFileDialog();
                openFile.InitialDirectory = LogFolder;
                openFile.FileName = "*" + fileName;
                if (openFile.ShowDialog() == DialogResult.OK)
                {
                    lblLogfile.Text = openFile.FileName;
                    LoadFile(openFile.FileName);
                    // The prefix is remembered only when the chosen path contains the expected log
                    // name; cancelling clears the display and keeps the old prefix.
                    int iPos = lblLogfile.Text.IndexOf(fileName);
                    if (iPos >= 0)
                        LastTimePrefix = lblLogfile.Text.Substring(0, iPos);
                }
                else
                {
                    lblLogfile.Text = "";
                    tbLogfile.Clear();
                }
                openFile.Dispose();
            }
            btnClearLog.Enabled = true;
        }

        /// <summary>
        /// Every log handler calls this first, showing the chart, its CycleNr option and the mouse
        /// readout only for the airgap log.
        /// </summary>
        private void SetChartAirGapStatus(bool show)
        {
            chartAirGapStatus.Enabled = show;
            chartAirGapStatus.Visible = show;
            cboxCycleNr.Visible = show;
            lblMouseValue.Visible = show;
            
        }

        /// <summary>
        /// Airgap log radio button changed state
        /// </summary>
        private void rbAirGapLog_CheckedChanged(object sender, EventArgs e)
        {
            SetChartAirGapStatus(true);

            // The internal store keeps logs under fixed names; other sources go through the
            // prefixed-copy lookup. The dispatchers call this handler directly rather than through
            // its hidden radio button.
            if (rbNANDStore.Checked)
                PrepareAndLoadFile(AIRGAPLOG_FILENAME);
            else
                PrepareAndLoadWildFile(AIRGAPLOG_FILENAME);
        }

        /// <summary>
        /// Activity log radio button changed state
        /// </summary>
        private void rbActivityLog_CheckedChanged(object sender, EventArgs e)
        {
            SetChartAirGapStatus(false);
            if (rbNANDStore.Checked)
                PrepareAndLoadFile(ACTIVITYLOG_FILENAME);
            else
                PrepareAndLoadWildFile(ACTIVITYLOG_FILENAME);
        }

        private void rbTemperatureLog_CheckedChanged(object sender, EventArgs e)
        {
            SetChartAirGapStatus(false);
            if (rbNANDStore.Checked)
                PrepareAndLoadFile(TEMPERATURELOG_FILENAME);
            else
                PrepareAndLoadWildFile(TEMPERATURELOG_FILENAME);
        }

        private void rbCellTemperatureLog_CheckedChanged(object sender, EventArgs e)
        {
            SetChartAirGapStatus(false);
            if (rbNANDStore.Checked)
                PrepareAndLoadFile(CELLTEMPERATURELOG_FILENAME);
            else
                PrepareAndLoadWildFile(CELLTEMPERATURELOG_FILENAME);
        }

        /// <summary>
        /// Clear Log button is pressed
        /// </summary>
        private void btnClearLog_Click(object sender, EventArgs e)
        {
            // Nothing loaded yet means nothing to delete.
            if (FileName == "")
                return;

            // Deletion is confirmed first and removes the whole file; the text box is emptied
            // afterwards, and any error is reported with its message instead of thrown.
            if (FormYesNo.ShowDialog(string.Format("Really want to clear log {0}", FileName), "Clear log file", MessageBoxButtons.YesNo, LabelType.ExclamationMark).Equals(DialogResult.Yes))
            {
                try
                {
                    File.Delete(FileName);

                    tbLogfile.Text = "";

                    FormYesNo.ShowDialog(string.Format("{0} cleared successfully", FileName));

                }
                catch (Exception ex)
                {
                    FormYesNo.ShowDialog(ex.Message, string.Format("Unable to clear {0}. Error {1}", FileName, ex.Message));
                }
            }
        }

        /// <summary>
        /// Update main form text shown by calling corresponding clicked function
        /// </summary>
        private void UpdateData(object sender, EventArgs e)
        {
            // Same index-to-handler mapping as cboxSelectLogfile_SelectedIndexChanged; source
            // changes call this to reload the current log type from the new LogFolder, so a new
            // log type needs a case in both.
            switch (cboxSelectLogfile.SelectedIndex)
            {
                case 0: //"Airgap Log";
                    rbAirGapLog_CheckedChanged(sender, e);
                    break;
                case 1: //"Activity Log";
                    rbActivityLog_CheckedChanged(sender, e);
                    break;
                case 2: //"Temperature Log";
                    rbTemperatureLog_CheckedChanged(sender, e);
                        break;
                case 3: //"Cell Temperature Log";
                    rbCellTemperatureLog_CheckedChanged(sender, e);
                    break;
                case 4: //"Test Report";
                    rbTestReport_CheckedChanged(sender, e);
                    break;
                case 5:
                    rbTestReportAll_CheckedChanged(sender, e);
                    break;
                case 6:
                    QCDataLog();
                break;
                case 7:
                    Calibrations();
                break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Radio button to select local device Nand Store
        /// </summary>
        private void rbNANDStore_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged also fires for the button being unchecked, so this line enables the
            // copy panel exactly while the internal store is the source, which is where copies are
            // always taken from.
            pnlCopy.Enabled = rbNANDStore.Checked;
            if (rbNANDStore.Checked)
            {
                LogFolder = NandStorePath;
                UpdateData(sender, e);
            }

        }

        /// <summary>
        /// Radio button to select SD card store
        /// </summary>
        private void rbSDCard_CheckedChanged(object sender, EventArgs e)
        {
            if (rbSDCard.Checked)
            {
                // Changing folder drops the remembered prefix, so the first load there asks for a
                // file again.
                LastTimePrefix = "";
                LogFolder = SDCardPath;
                UpdateData(sender, e);
            }
        }

        /// <summary>
        /// Radio button to select USB store
        /// </summary>
        private void rbUSB_CheckedChanged(object sender, EventArgs e)
        {
            if (rbUSB.Checked)
            {
                // Re-detects the drive on each selection, so a stick inserted after start-up is
                // found.
                SetUSBPath();
                LastTimePrefix = "";
                LogFolder = Path.GetFullPath(USBPath);
                UpdateData(sender, e);
            }

        }

        /// <summary>
        /// Set USB path depending on USB letter (given as root)
        /// </summary>
        private void SetUSBPath()
        {
            // Builds <drive>\AlleLia\<serial>\Backup, the layout btnCopyLogs writes to.
            USBRootSearch();

            USBPath = Path.Combine(USBRootPath, "AlleLia");
            USBPath = Path.Combine(USBPath, Program.SerialNumber);
            USBPath = Path.Combine(USBPath, "Backup");
        }

        /// <summary> 
        /// Use the first existing drive of D: to G: as USB root 
        /// </summary>
        private void USBRootSearch()
        {
            // Drives are tried in order D, E, F, G and the first that exists wins; if none exists
            // USBRootPath keeps its previous value, initially CommonConstants.USB_STORE.
            string testPath = @"D:\";
            if (Directory.Exists(testPath))
            {
                USBRootPath = testPath;
                return;
            }

            testPath = @"E:\";
            if (Directory.Exists(testPath))
            {
                USBRootPath = testPath;
                return;
            }

            testPath = @"F:\";
            if (Directory.Exists(testPath))
            {
                USBRootPath = testPath;
                return;
            }

            testPath = @"G:\";
            if (Directory.Exists(testPath))
            {
                USBRootPath = testPath;
                return;
            }

        }

        private void rbNetwork_CheckedChanged(object sender, EventArgs e)
        {
            // The empty-path test matches the constructor, which disables this button when no
            // network share is configured.
            if (rbNetwork.Checked && theNetworkPath != "")
            {
                LastTimePrefix = "";
                LogFolder = Path.GetFullPath(theNetworkPath);
                UpdateData(sender, e);
            }
        }

        /// <summary>
        /// Copy all log files to USB stick or network
        /// </summary>
        private void btnCopyLogs_Click(object sender, EventArgs e)
        {
            // Copies the nine known logs from the internal store, whatever source is being viewed,
            // to the USB or network backup folder. Each copy is named prefix + name + suffix and
            // overwrites an existing file of that name; suffix is never set, so it stays empty.
            string sourceDir = "";
            string destinationDir = "";
            string destinationRoot = "";
            string destinationFile = "";
            string prefix = "";
            string suffix = "";

            StringBuilder copiedFiles = new StringBuilder();

            // Refreshes USBPath and USBRootPath from the drives present now.
            SetUSBPath();

            // With both boxes checked the prefix is the "yyyMMdd HHmm" time, a space, the serial
            // and a space; PrepareAndLoadWildFile later finds these copies through that prefix.
            if (cbTimeStamp.Checked)
                prefix += DateTime.Now.ToString("yyyMMdd HHmm") + " ";

            if (cbSerialNo.Checked)
                prefix += Program.SerialNumber + " ";

            if (rbToUSB.Checked)
            {
                destinationDir = USBPath;
                destinationRoot = USBRootPath;
            }
            else if (rbToNetwork.Checked)
            {
                destinationDir = theNetworkPath;
                destinationRoot = Program.NetworkPath;
            }
                
            try
            {
                // The drive or share root must exist; an empty root also fails here and nothing is
                // copied. Only the Backup folder below it is created when missing.
                if (!Directory.Exists(destinationRoot))
                {
                    FormYesNo.ShowDialog("Device not available, no copies made", destinationRoot, MessageBoxButtons.OK, true, true);
                    return;
                }

                if (!Directory.Exists(destinationDir))
                    Directory.CreateDirectory(destinationDir);

                //Nand store log files
                sourceDir = Path.Combine(NandStorePath, AIRGAPLOG_FILENAME);

                // The report names source and destination once; a file name is added only for
                // files actually copied, and missing ones are skipped silently.
                copiedFiles.AppendLine(string.Format("Files copied from\r\n {0}\r\n to\r\n {1}\r\n", sourceDir, destinationDir));
                if (File.Exists(sourceDir))
                {
                    destinationFile = Path.Combine(destinationDir, prefix + AIRGAPLOG_FILENAME + suffix);
                    File.Copy(sourceDir, destinationFile, true);
                    copiedFiles.AppendLine(AIRGAPLOG_FILENAME);
                }

                sourceDir = Path.Combine(NandStorePath, ACTIVITYLOG_FILENAME);
                if (File.Exists(sourceDir))
                {
                    destinationFile = Path.Combine(destinationDir, prefix + ACTIVITYLOG_FILENAME + suffix);
                    File.Copy(sourceDir, destinationFile, true);
                    copiedFiles.AppendLine(ACTIVITYLOG_FILENAME);
                }

                sourceDir = Path.Combine(NandStorePath, TEMPERATURELOG_FILENAME);
                if (File.Exists(sourceDir))
                {
                    destinationFile = Path.Combine(destinationDir, prefix + TEMPERATURELOG_FILENAME + suffix);
                    File.Copy(sourceDir, destinationFile, true);
                    copiedFiles.AppendLine(TEMPERATURELOG_FILENAME);
                }

                sourceDir = Path.Combine(NandStorePath, CELLTEMPERATURELOG_FILENAME);
                if (File.Exists(sourceDir))
                {
                    destinationFile = Path.Combine(destinationDir, prefix + CELLTEMPERATURELOG_FILENAME + suffix);
                    File.Copy(sourceDir, destinationFile, true);
                    copiedFiles.AppendLine(CELLTEMPERATURELOG_FILENAME);
                }
 
                sourceDir = Path.Combine(NandStorePath, PRODLOG_FILENAME);
                if (File.Exists(sourceDir))
                {
                    destinationFile = Path.Combine(destinationDir, prefix + PRODLOG_FILENAME + suffix);
                    File.Copy(sourceDir, destinationFile, true);
                    copiedFiles.AppendLine(PRODLOG_FILENAME);
                }
 
                sourceDir = Path.Combine(NandStorePath, ALLPRODLOG_FILENAME);
                if (File.Exists(sourceDir))
                {
                    destinationFile = Path.Combine(destinationDir, prefix + ALLPRODLOG_FILENAME + suffix);
                    File.Copy(sourceDir, destinationFile, true);
                    copiedFiles.AppendLine(ALLPRODLOG_FILENAME);
                }
 
                sourceDir = Path.Combine(NandStorePath, SENSORLOG_FILENAME);
                if (File.Exists(sourceDir))
                {
                    destinationFile = Path.Combine(destinationDir, prefix + SENSORLOG_FILENAME + suffix);
                    File.Copy(sourceDir, destinationFile, true);
                    copiedFiles.AppendLine(SENSORLOG_FILENAME);
                }

                sourceDir = Path.Combine(NandStorePath, QCDATALOG_FILENAME);
                if (File.Exists(sourceDir))
                {
                    destinationFile = Path.Combine(destinationDir, prefix + QCDATALOG_FILENAME + suffix);
                    File.Copy(sourceDir, destinationFile, true);
                    copiedFiles.AppendLine(QCDATALOG_FILENAME);
                }

                sourceDir = Path.Combine(NandStorePath, CALIBRATIONS_FILENAME);
                if (File.Exists(sourceDir))
                {
                    destinationFile = Path.Combine(destinationDir, prefix + CALIBRATIONS_FILENAME + suffix);
                    File.Copy(sourceDir, destinationFile, true);
                    copiedFiles.AppendLine(CALIBRATIONS_FILENAME);
                }

                 FormYesNo.ShowDialog(copiedFiles.ToString(), "Copied files", MessageBoxButtons.OK, true,true);
            }
            catch (Exception ex)
            {
                // An error on any file stops the remaining copies; files copied before it stay.
                FormYesNo.ShowDialog(string.Format("Error {0} when copying", ex.Message));
            }

        }

        /// <summary>
        /// Test report radio button changed state
        /// </summary>
        private void rbTestReport_CheckedChanged(object sender, EventArgs e)
        {
            // Test Report views ProdLog.txt and Test Report (All) views AllProdLog.txt; AddSummary
            // adds no summary for either.
            SetChartAirGapStatus(false);

            if (rbNANDStore.Checked)
                PrepareAndLoadFile(PRODLOG_FILENAME);
            else
                PrepareAndLoadWildFile(PRODLOG_FILENAME);
        }

        private void rbTestReportAll_CheckedChanged(object sender, EventArgs e)
        {
            SetChartAirGapStatus(false);
            
            if (rbNANDStore.Checked)
                PrepareAndLoadFile(ALLPRODLOG_FILENAME);
            else
                PrepareAndLoadWildFile(ALLPRODLOG_FILENAME);      
        }

        /// <summary>
        /// QCData and Calibrations have no radio button and are reached only through combo indexes
        /// 6 and 7.
        /// </summary>
        private void QCDataLog()
        {
            SetChartAirGapStatus(false);
            if (rbNANDStore.Checked)
                PrepareAndLoadFile(QCDATALOG_FILENAME);
            else
                PrepareAndLoadWildFile(QCDATALOG_FILENAME);
        }

        private void Calibrations()
        {
            SetChartAirGapStatus(false);
            if (rbNANDStore.Checked)
                PrepareAndLoadFile(CALIBRATIONS_FILENAME);
            else
                PrepareAndLoadWildFile(CALIBRATIONS_FILENAME);
        }

        /// <summary>
        /// Main entry for loading: raised by the user, by the constructor's initial selection and
        /// through cboxCycleNr_CheckedChanged.
        /// </summary>
        private void cboxSelectLogfile_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (cboxSelectLogfile.SelectedIndex)
            {
                case 0: //"Airgap Log";
                    rbAirGapLog_CheckedChanged(sender, e);
                    break;
                case 1: //"Activity Log";
                    rbActivityLog_CheckedChanged(sender, e);
                    break;
                case 2: //"Temperature Log";
                    rbTemperatureLog_CheckedChanged(sender, e);
                    break;
                case 3: //"Cell Temperature Log";
                    rbCellTemperatureLog_CheckedChanged(sender, e);
                    break;
                case 4: //"Test Report";
                    rbTestReport_CheckedChanged(sender, e);
                    break;
                case 5:
                    rbTestReportAll_CheckedChanged(sender, e);
                    break;
                case 6:
                    QCDataLog();
                break;
                    case 7:
                Calibrations();
                break;
                default:
                    break;
            }
        }

        private void ViewLogFiles_Activated(object sender, EventArgs e)
        {
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            string aString = "";
            if(printStrings!=null)
                printStrings = null;
            // The label text, normally the loaded file path, becomes the heading on every page.
            HeaderLine = lblLogfile.Text;

            aString = tbLogfile.Text;
            // Splitting on Environment.NewLine keeps empty entries, so blank lines, including
            // those around AddSummary's summary, print as blank lines.
            printStrings = aString.Split(new string[] { System.Environment.NewLine }, StringSplitOptions.None).ToArray();
            DoThePrint(lblLogfile.Text);
        }

        //Print the file.
        private bool DoThePrint(string aHeaderLine)
        {
            try
            {
                // headerLines 1 makes the page header only the heading line and page number;
                // larger values would also print printStrings[1] onward in the header font.
                headerLines = 1;
                printFont = new Font("Courier", 10);
                headerFont = new Font("Arial", 12);
                pageNumber = 0;

                PrintDocument pd = new PrintDocument();

                pd.PrintPage += new PrintPageEventHandler
                   (this.pd_PrintPage);

                currentLine = 0;

                // Print sends the job to the default printer and raises PrintPage once per page;
                // errors such as a missing printer are shown in a dialog and return false.
                pd.Print();

                return true;
            }
            catch (Exception ex)
            {
                MILEDEX.Common.FormYesNo.ShowDialog(ex.Message);
            }
            return false;
        }

        //The PrintPage event is raised for each page to be printed.
        private void pd_PrintPage(object sender, PrintPageEventArgs ev)
        {
            // Lines per page is the margin height over the body font's line height, e.g. a height
            // of 900 with 18-unit lines fits 50 lines; count tracks lines used on this page while
            // currentLine carries over between pages.
            float linesPerPage = 0;
            float yPos = 0;
            int count = 0;
            float leftMargin = ev.MarginBounds.Left;
            float topMargin = ev.MarginBounds.Top;
            float rightMargin = ev.MarginBounds.Right;
            string aLine = null;

            // Calculate the number of lines per page.
            linesPerPage = ev.MarginBounds.Height / printFont.GetHeight
               (ev.Graphics);

            // Print each line of the file into columns
            pageNumber++;
            // SetTabStops offsets are relative: the first stop sits 150 units in and each later
            // one 100 beyond the previous, so tab-separated log columns line up.
            float[] tabStops = { 150.0F, 100.0F, 100.0F, 100.0F, 100.0F};

            StringFormat drawFormat = new StringFormat();
            drawFormat.SetTabStops(0, tabStops);
            for (int i = 0; i < headerLines; i++)
            {
                if (i == 0)
                    aLine = HeaderLine;
                else
                    aLine = printStrings[i].ToString();

                // Header lines are drawn from a fixed 20 units below the page top, above the top
                // margin where the body starts; the page number sits 100 units left of the right
                // margin.
                yPos = 20 + (i * headerFont.GetHeight(ev.Graphics));
                ev.Graphics.DrawString(aLine, headerFont,
                       System.Drawing.Brushes.Black, leftMargin, yPos,
                       new StringFormat());
                if (i == 0)
                {
                    string aString = String.Format("{0} {1}", "Page", pageNumber);
                    ev.Graphics.DrawString(aString, headerFont,
                       System.Drawing.Brushes.Black, rightMargin - 100, yPos,
                       drawFormat);
                }
            }

            while (count < linesPerPage &&
                   currentLine < printStrings.Length)
            {
                if ((aLine = printStrings[currentLine].ToString()) != null)
                { 
                // From the second page on, the first text line (the column header for airgap and
                // activity logs) is repeated at the top and takes one of the page's lines.
                if (count == 0 && currentLine > 0)
                {
                    string aFirstLine = printStrings[0].ToString(); ;
                    yPos = topMargin + count * printFont.GetHeight(ev.Graphics);
                    ev.Graphics.DrawString(aFirstLine, printFont,
                       System.Drawing.Brushes.Black, leftMargin, yPos,
                       drawFormat);
                    count++;
                }

                yPos = topMargin + count * printFont.GetHeight(ev.Graphics);
                ev.Graphics.DrawString(aLine, printFont,
                   System.Drawing.Brushes.Black, leftMargin, yPos,
                   drawFormat);
                count++;
                currentLine++;
                }
            }

            // If more lines exist, print another page.
            if (currentLine < printStrings.Length)
            {
                // Another PrintPage call follows while lines remain; on the last page HasMorePages
                // is left false.
                if (aLine != null)
                    ev.HasMorePages = true;
                else
                    ev.HasMorePages = false;
            }
        }

        private void chartAirGapStatus_Click(object sender, EventArgs e)
        {
            // Toggles size: a chart lower than Y 100 is in its small designer slot at (228, 509)
            // and grows to 680x550 at the top-left corner over the text; otherwise it returns to
            // that slot and hides the readout.
            if (chartAirGapStatus.Location.Y > 100)
            {
                chartAirGapStatus.Location = new System.Drawing.Point(1, 1);
                chartAirGapStatus.Size = new System.Drawing.Size(680, 550);
            }
            else
            {
                chartAirGapStatus.Location = new System.Drawing.Point(228, 509);
                chartAirGapStatus.Size = new System.Drawing.Size(466, 89);
                lblMouseValue.Visible = false;
            }
        }

        private Tuple<double, double> GetAxisValuesFromMouse(int x, int y)
        {
            // Converts a mouse pixel position to values of the single chart area: X is a cycle or
            // the chart's numeric date value, Y the 0-1 status level.
            ChartArea ca = chartAirGapStatus.ChartAreas[0];
            double xVal = ca.AxisX.PixelPositionToValue(x);
            double yVal = ca.AxisY.PixelPositionToValue(y);
            return new Tuple<double, double>(xVal, yVal);
        }

        private void chartAirGapStatus_MouseMove(object sender, MouseEventArgs e)
        {
            bool bAirgapStatus = false;
            int offset = 20;
            // Y sits 20 px above the chart top; in the small slot this is positive, so the method
            // only shows a hint and returns, while at the maximised Y of 1 it is negative and the
            // status readout below runs.
            int ypos = chartAirGapStatus.Top - offset;
            try
            {
                if (chartAirGapStatus.Location.Y > 0)
                {
                    lblMouseValue.Visible = true;
                    lblMouseValue.Location = new System.Drawing.Point(chartAirGapStatus.Left, ypos);
                    lblMouseValue.Text = "Click/Tap to maximize graph";
                    if (ypos > 0)
                        return;
                }

                // Each status is recognised within 0.1 of its plotted height; the bands around
                // 0.05, 0.5, 0.75 and 1 do not overlap, so at most one matches, and a pointer
                // elsewhere hides the label. Example: Y 0.72 lies within 0.1 of 0.75 and reads as
                // Double Airgap.
                if (cboxCycleNr.Checked)
                { 
                    Tuple<double, double> values = GetAxisValuesFromMouse(e.X, e.Y);
                    if (Math.Abs(values.Item2 - 1) < 0.1)
                    { lblMouseValue.Text = ReturnFormattedString(values.Item1, "Cannula replaced"); bAirgapStatus = true; }
                    if (Math.Abs(values.Item2 - 0.75) < 0.1)
                    { lblMouseValue.Text = ReturnFormattedString(values.Item1, "Double Airgap"); bAirgapStatus = true; }
                    if (Math.Abs(values.Item2 - 0.5) < 0.1)
                    { lblMouseValue.Text = ReturnFormattedString(values.Item1, "No Airgap"); bAirgapStatus = true; }
                    if (Math.Abs(values.Item2 - 0.05) < 0.1)
                    { lblMouseValue.Text = ReturnFormattedString(values.Item1, "Airgap OK"); bAirgapStatus = true; }
                }
                else
                {
                    Tuple<double, double> values = GetAxisValuesFromMouse(e.X, e.Y);
                    if (Math.Abs(values.Item2 - 1) < 0.1)
                    { lblMouseValue.Text = ReturnFormattedString(values.Item1, "Cannula replaced"); bAirgapStatus = true; }
                    if (Math.Abs(values.Item2 - 0.75) < 0.1)
                    { lblMouseValue.Text = ReturnFormattedString(values.Item1, "Double Airgap"); bAirgapStatus = true; }
                    if (Math.Abs(values.Item2 - 0.5) < 0.1)
                    { lblMouseValue.Text = ReturnFormattedString(values.Item1, "No Airgap"); bAirgapStatus = true; }
                    if (Math.Abs(values.Item2 - 0.05) < 0.1)
                    { lblMouseValue.Text = ReturnFormattedString(values.Item1, "Airgap OK"); bAirgapStatus = true; }
                }
                lblMouseValue.Visible = bAirgapStatus;
                // The label follows the pointer, offset 50 px right and down; any exception, for
                // example from the axis conversion, is swallowed so mouse movement never raises an
                // error.
                lblMouseValue.Location = new System.Drawing.Point(e.X + 50, e.Y + 50);
            }
            catch { }

        }

        private string ReturnFormattedString(double xValue, string str)
        {
            // F0 rounds X to a whole number, e.g. cycle 149.4 shows as "149 , Double Airgap".
            return string.Format("{0:F0} , {1}", xValue, str);
        }

        private void cboxCycleNr_CheckedChanged(object sender, EventArgs e)
        {
            // Reloading the current log rebuilds the chart with the other X axis, since AddSummary
            // picks date or cycle values from this box.
            cboxSelectLogfile_SelectedIndexChanged(sender, e);
        }
    }
}
