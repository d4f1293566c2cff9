/*
 * Static logging facility. Each public call builds a line in TimeStamp, which prefixes the message
 * with the wall-clock time, the time since the previous line and, optionally, a thread number.
 * OutString then sends the line to the Trace listeners and, once OpenLogFile has turned file
 * logging on, appends it to a file under logLock, opening a new file when none is open or the
 * current one has grown past maxSize. Methods marked Conditional("DEBUG") vanish from builds
 * without that symbol, while LogException, LogError, LogWarning and LogInfo always run. All state
 * is static and shared by every caller.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace CommonTools
{
    public static class DebugTrace
    {
        public enum TimeFormat
        {
            Default,
            AbsoluteTime,
            RelativeTime,
            AbsoluteTimeAndRelativeTime,
        }

        /// <summary>
        /// rtn starts true, is cleared only for "Filter1" and "Filter2", and is inverted on return,
        /// so exactly those two senders give true; any other name, null included, gives false.
        /// </summary>
        public static bool Filter(string sender)
        {
            bool rtn = true;
            switch (sender)
            {
                case "Filter1":
                    rtn = false;
                    break;

                case "Filter2":
                    rtn = false;
                    break;
            }
            return !rtn;
        }

        /// <summary>
        /// File length in bytes past which OutString stops writing to the open log file and opens a
        /// new one.
        /// </summary>
        public static int maxSize = 52428800;
        //VS Debug parameters
        public static TimeFormat timeFormat = TimeFormat.AbsoluteTimeAndRelativeTime;
        public static bool useConsoleOutput = true;
        public static bool useDebugOutput = true;

        //Local Log File parameters
        public static bool useLogFile = false;
        public static bool useEvent = false;
        public static bool logNamespace = false;
        /// <summary>
        /// When true, TimeStamp puts the thread field into a left-aligned column ColumnsWidths[0]
        /// characters wide before the message.
        /// </summary>
        public static bool logMethodName = true;
        /// <summary>
        /// When true, TimeStamp adds the hash code of the current Thread object, as at least three
        /// digits and a dot.
        /// </summary>
        public static bool logThreadInfo = true;
        public static bool indentMethodName = false;
        static private FileStream logFile = null;
        static private readonly object logLock = new object();
        static private bool closeRequest = false;

        /// <summary>
        /// closeRequest is set first so that OutString drops every later line until ReOpen clears
        /// it; the file is then closed.
        /// </summary>
        static public void Close()
        {
            closeRequest = true;
            if (logFile != null)
            {
                logFile.Close();
                logFile = null;
            }
        }
        /// <summary>
        /// Reopens, in append mode, the file OutString last chose, so a file must have been written
        /// earlier in the run; with logFileName still empty the FileStream constructor throws.
        /// </summary>
        static public void ReOpen()
        {
            logFile = new FileStream(logFileName, FileMode.Append);
            closeRequest = false;
        }
        public static string logPath = "";
        public static string logName = "";
        public static string logFileName = "";
        static THrTimer logTimer = new THrTimer();
        /// <summary>
        /// Only records the name and folder and turns file logging on; the file is created or
        /// opened by the first OutString call.
        /// </summary>
        public static void OpenLogFile(string aPath, string aName)
        {
            useLogFile = true;
            logName = aName;
            logPath = aPath;
        }
        public static void OpenLogFile(string aName)
        {
            useLogFile = true;
            logName = aName;
        }

        //========================================================================
        // LOGGING
        //========================================================================

        public static string LastWhoCalledMe = "";
        public static int LastWhoCalledMeCount = 0;
        /// <summary>
        /// The first entry is the width that TimeStamp pads the thread column to.
        /// </summary>
        public static int[] ColumnsWidths = new int[] { 60, 0 };
        public static int LastFrameCount = 0;
        public static int IndentCount = 0;

        static private void OutString(bool condition, string s)
        {
            if (condition)
                OutString(s);
        }
        static private void OutString(string s)
        {

            // After Close nothing is written anywhere, including the trace output.
            if (closeRequest)
                return;

            if (useConsoleOutput)
            {
                Trace.WriteLine(s);
            }

            if (useLogFile)
            lock (logLock)
            {
                try
                {
                    // A file is chosen on the first write and again whenever the open file has
                    // grown past maxSize.
                    if ((logFile == null) || (logFile.Length > maxSize))
                    {
                        logFileName = GetNowFileName(logName);
                        System.IO.Directory.CreateDirectory(Path.GetDirectoryName(logFileName));

                        // When a full file is being replaced, Create empties the target; on the
                        // first open of a run, Append keeps any lines already in a file of that
                        // name.
                        if (logFile != null)
                            logFile = new FileStream(logFileName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                        else
                            logFile = new FileStream(logFileName, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                    }

                    s += "\r\n";
                    // Each char is cast to a byte, so only its low 8 bits reach the file, and each
                    // line ends with CR LF.
                    foreach (byte c in s)
                        logFile.WriteByte(c);

                    // Flushing after every line keeps the file current; any I/O error in this
                    // block is swallowed and the line is lost from the file.
                    logFile.Flush();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Builds folder\name.Log.date.time.txt, where folder is the Logs subfolder of
        /// ApplicationData unless logPath is set, the date is yyMMdd and the time part is fixed at
        /// 000000. Every call on the same day therefore gives the same name: logPath C:\L and name
        /// App give C:\L\App.Log.yyMMdd.000000.txt with that day's digits.
        /// </summary>
        static private string GetNowFileName(string aLogName)
        {
            string path = "";
            DateTime now = DateTime.Now;
            string folder = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData).ToString() + "\\Logs";
            string dateStr = now.ToString("yyMMdd");
            string timeStr = now.ToString("HHmmss");
            timeStr = "000000";
            if (logPath == "")
                path = String.Format(@"{0}\{1}.Log.{2}.{3}.txt", folder, aLogName, dateStr, timeStr);
            else
                path = String.Format(@"{0}\{1}.Log.{2}.{3}.txt", logPath, aLogName, dateStr, timeStr);

            return path;
        }
        static public void StampTheTime()
        {
            logTimer.StampTheTime();
        }

        static public float GetTimeStampDiffInSeconds()
        {
            return logTimer.TimeStampDiffInSeconds;
        }
        /// <summary>
        /// Time of the previous line; TimeStamp replaces it on each call to measure the gap.
        /// </summary>
        static DateTime oldDateTimeStamp = DateTime.Now;
        static private string TimeStamp(string formatStr, int aWhoCallsMeLevel)
        {
            DateTime nowDateTimeStamp = logTimer.StampTheTime();
            TimeSpan relativeTimeStamp = nowDateTimeStamp - oldDateTimeStamp;
            oldDateTimeStamp = nowDateTimeStamp;

            string timeAsString = nowDateTimeStamp.ToString("HHmmss.ffffff");
            string relativeTimeAsString = string.Format("{0:000.000000}", relativeTimeStamp.TotalSeconds);

            string rtn = "";

            if ((formatStr == null) || (formatStr == ""))
                IndentCount = 0;

            string s1 = logThreadInfo ? System.Threading.Thread.CurrentThread.GetHashCode().ToString("000") + "." : "";

            // With logMethodName true, each layout adds the padded thread column before the
            // message; Default uses the same layout as AbsoluteTime.
            switch (timeFormat)
            {
                case TimeFormat.RelativeTime:
                    if (!logMethodName)
                        rtn = string.Format("{0}|{1}", relativeTimeAsString, formatStr);
                    else
                        rtn = string.Format("{0}|{1, -" + DebugTrace.ColumnsWidths[0].ToString() + "}|{2}", relativeTimeAsString, s1, formatStr);
                    break;
                case TimeFormat.AbsoluteTime:
                    if (!logMethodName)
                        rtn = string.Format("{0}|{1}", timeAsString, formatStr);
                    else
                        rtn = string.Format("{0}|{1, -" + DebugTrace.ColumnsWidths[0].ToString() + "}|{2}", timeAsString, s1, formatStr);
                    break;
                case TimeFormat.AbsoluteTimeAndRelativeTime:
                    if (!logMethodName)
                        rtn = string.Format("{0}|{1}|{2}", timeAsString, relativeTimeAsString, formatStr);
                    else
                        rtn = string.Format("{0}|{1}|{2, -" + DebugTrace.ColumnsWidths[0].ToString() + "}|{3}", timeAsString, relativeTimeAsString, s1, formatStr);
                    break;
                default:
                    if (!logMethodName)
                        rtn = string.Format("{0}|{1}", timeAsString, formatStr);
                    else
                        rtn = string.Format("{0}|{1, -" + DebugTrace.ColumnsWidths[0].ToString() + "}|{2}", timeAsString, s1, formatStr);
                    break;

            }

            return rtn;
        }

        [Conditional("DEBUG")]
        static public void Info(string format, params object[] args)
        {
            OutString(string.Format(TimeStamp(format, 3), args));
        }

        [Conditional("DEBUG")]
        static public void RtInfo(string format, params object[] args)
        {
            // Switches the shared timeFormat to RelativeTime for this one line and then restores
            // it, so another thread logging at the same moment also gets the relative layout.
            var oldTF = timeFormat;
            timeFormat = TimeFormat.RelativeTime;
            OutString(string.Format(TimeStamp(format, 3), args));
            timeFormat = oldTF;
        }

        [Conditional("DEBUG")]
        static public void Info(bool condition, string format, params object[] args)
        {
            if (condition)
                OutString(string.Format(TimeStamp(format, 3), args));
        }

        [Conditional("DEBUG")]
        static public void Assert(bool condition, string format, params object[] args)
        {
        }

        [Conditional("DEBUG")]
        static public void _BEGIN_(int CallStackDeep)
        {
            OutString(TimeStamp("...BEGIN...", 3));
        }

        [Conditional("DEBUG")]
        static public void _BEGIN_()
        {
            OutString(TimeStamp("...BEGIN...", 3));
        }

        [Conditional("DEBUG")]
        static public void _BEGIN_(string format, params object[] args)
        {
            // "...BEGIN..." is prepended to the caller's format before the arguments are applied,
            // so placeholders in format still refer to args.
            OutString(string.Format(TimeStamp("...BEGIN..." + format, 3), args));
        }

        [Conditional("DEBUG")]
        static public void _END_()
        {
            OutString(string.Format(TimeStamp(string.Format("...END..."), 3)));
        }

        [Conditional("DEBUG")]
        static public void _END_(string format, params object[] args)
        {
            OutString(string.Format(TimeStamp(string.Format("...END...") + format, 3), args));
        }

        [Conditional("DEBUG")]
        static public void WriteLine(string format, params object[] args)
        {
            OutString(string.Format(TimeStamp(format, 3), args));
        }


        [Conditional("DEBUG")]
        static public void WriteLine(bool condition, string format, params object[] args)
        {
            if (condition)
                OutString(string.Format(TimeStamp(format, 3), args));
        }

        static public void LogException(Exception e)
        {
            LogException("N/A", e);
        }
        /// <summary>
        /// Writes one ERROR element holding Info, the exception type, its message, the inner
        /// exception's message when there is one, and the stack trace; a null exception writes
        /// nothing.
        /// </summary>
        static public void LogException(string Info, Exception e)
        {
            int levels = 3;
            if (Info == "N/A") levels += 1;

            if (e != null)
            {
                if (e.InnerException != null)
                    OutString(
                        string.Format(
                            TimeStamp("<ERROR Info='{0}' Type='{1}' Source='{2}'><MESSAGE>{3}</MESSAGE><INNER Source='{4}'>{5}</INNER><STACKTRACE>{6}</STACKTRACE></ERROR>", levels),
                            Info,
                            e.GetType(),
                            "N/A",
                            e.Message,
                            "N/A",
                            e.InnerException.Message,
                            e.StackTrace)
                        );
                else
                    OutString(
                        string.Format(
                            TimeStamp("<ERROR Info='{0}' Type='{1}' Source='{2}'><MESSAGE>{3}</MESSAGE><STACKTRACE>{4}</STACKTRACE></ERROR>", levels),
                            Info,
                            e.GetType(),
                            "N/A",
                            e.Message,
                            e.StackTrace)
                        );
            }

        }
        static public void LogError(string format, params object[] args)
        {
            if (format == null) { OutString(string.Format(TimeStamp("WARNING: FORMAT string is null", 3))); return; }
            // The message is formatted first and then passed in as an argument, so braces in its
            // text are not read as placeholders by the second string.Format.
            string errorMsg = string.Format(format, args);
            OutString(string.Format(TimeStamp("<ERROR>{0}</ERROR>", 3), errorMsg));
        }
        static public void LogWarning(string format, params object[] args)
        {
            if (format == null) { OutString(string.Format(TimeStamp("WARNING: FORMAT string is null", 3))); return; }
            string warningMsg = string.Format(format, args);
            OutString(string.Format(TimeStamp("<WARNING>{0}</WARNING>", 3), warningMsg));
        }
        static public void LogInfo(string format, params object[] args)
        {
            if (format == null) { OutString(string.Format(TimeStamp("WARNING: FORMAT string is null", 3))); return; }
            string infoMsg = string.Format(format, args);
            OutString(string.Format(TimeStamp("<INFO>{0}</INFO>", 3), infoMsg));
        }

        /// <summary>
        /// Merges two log files line by line on their first |-separated field, prefixing each line
        /// with 1&gt; or 2&gt;, and takes file one's line first when the keys are equal. The keys
        /// are compared as strings, and in the layouts TimeStamp writes that field is
        /// HHmmss.ffffff, so lines order by time of day; each input is assumed to be in order
        /// already. The output path is one's folder and name without extension followed by two's
        /// file name, so C:\L\a.txt and b.txt give C:\L\ab.txt.
        /// </summary>
        static public string MergeLogfiles(string one, string two)
        {
            StreamReader sr1 = new StreamReader(one);
            StreamReader sr2 = new StreamReader(two);

            string folder = Path.GetDirectoryName(one);
            folder = folder + "\\" + Path.GetFileNameWithoutExtension(one) + Path.GetFileName(two);

            StreamWriter sw = new StreamWriter(folder);

            string line1 = sr1.ReadLine();
            string line2 = sr2.ReadLine();
            while (true)
            {
                if (line1 == null && line2 == null) break;
                if (line1 == null && line2 != null)
                {
                    sw.WriteLine("2>" + line2);
                    line2 = sr2.ReadLine();
                }
                else if (line1 != null && line2 == null)
                {
                    sw.WriteLine("1>" + line1);
                    line1 = sr1.ReadLine();
                }
                else
                {
                    string[] items1 = line1.Split('|');
                    string[] items2 = line2.Split('|');
                    string t1 = items1[0];
                    string t2 = items2[0];
                    if (t1.CompareTo(t2) > 0)
                    {
                        sw.WriteLine("2>" + line2);
                        line2 = sr2.ReadLine();
                    }
                    else
                    {
                        sw.WriteLine("1>" + line1);
                        line1 = sr1.ReadLine();
                    }
                }
            }
            sr1.Close();
            sr2.Close();
            sw.Close();
            return folder;
        }
    }
}
