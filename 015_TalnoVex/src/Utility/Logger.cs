/*
 * Writes a shared text log file in the user's Personal folder and keeps a bounded in-memory queue
 * of recent trace lines. The static constructor picks a timestamped file name, moves an oversized
 * existing file aside, opens an appending synchronized writer and writes a header to a new file.
 * File writes go through Write, which serializes on one lock and flushes each line. Once an IO
 * error marks the log closed, later writes are silently dropped. Error and warning messages passed
 * to LogTimeAndString first dump the trace queue into the file, so the lines leading up to them
 * are kept.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using TalnoVex;
using CommonTools;	



namespace Utility
{
    public static class  Logger 
    {
        /// <summary>
        /// Size limit in bytes for reusing an existing log file with the same name. A larger file
        /// is moved or deleted at startup.
        /// </summary>
        private static Int64 MAX_FILE_SIZE = 20000;

        private static string oldLogFilePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        /// <summary>
        /// Fixed once per process, at type initialization, from the current time via
        /// StringTools.ToTimeTag.
        /// </summary>
        private static string _fileName = "Log." + StringTools.ToTimeTag(DateTime.Now) + ".txt";
        private static string logFileName = System.IO.Path.Combine(oldLogFilePath, _fileName);
        private static bool logFileIsNew = false; 
        public static Queue<String> traceQueue = new Queue<String>();
        /// <summary>
        /// Null when the file could not be opened; the writing methods then skip file output.
        /// </summary>
        private static readonly System.IO.TextWriter tw;
        private static readonly object _syncObject = new object(); 	// Nifty technique to assure thread safety.
        /// <summary>
        /// Set after a write fails. Write checks it under the lock and drops further lines.
        /// </summary>
        private static bool logClosed = false;

        /// <summary>
        /// Writes a string to Trace.WriteLine(), for use with Visual Studio Output window and DebugView.
        /// The latest posts (up to BoardConfig.DumpCount) are also kept in a queue that can be written
        /// to the log file with a call to dumpTraceQ(), for exemple when a request times out or has another error.
        /// </summary>
        /// <param name="aWriteLine"></param>

        public static void TraceQWriteLine(string aWriteLine)
        {
            // A trailing CR LF is stripped so that Trace.WriteLine does not add a blank line.
            if (aWriteLine.EndsWith("\r\n"))
                aWriteLine = aWriteLine.Substring(0, aWriteLine.Length - 2);

            Trace.WriteLine(aWriteLine);

            // With DumpCount 0 or less, nothing is queued. Otherwise the oldest line is dropped
            // once the queue is full, so with DumpCount 3 the fourth line pushes out the first.
            if (BoardConfig.DumpCount > 0)
            lock (_syncObject)
            {   if (traceQueue.Count >= BoardConfig.DumpCount)
                {   traceQueue.Dequeue();
                    traceQueue.Enqueue(aWriteLine);
                }
                else
                    traceQueue.Enqueue(aWriteLine);
            }

        }

        public static void dumpTraceQ()
        {
            Queue<String> M2S = new Queue<string>();
            int k = 0;

            string[] snapshot;
            // Copies the queue under the lock so that trace lines added during the dump do not
            // disturb the enumeration. Lines are written oldest first as "Dump0:; ...", "Dump1:;
            // ...", and the queue is not cleared.
            lock (_syncObject)
                snapshot = traceQueue.ToArray();
            foreach (string logest in snapshot)
            {
                Logger.LogMessage("Dump"+k.ToString()+":; "+logest);
                k++;
            }
        }
        public static void WriteLineAndQueue(string writeMessage)
        {

            TraceQWriteLine(writeMessage);
        }

        public static string Path
        {
            get { return oldLogFilePath; }
        }


        public static string Name
        {
            get { return _fileName; }
        }

        


        /// <summary>
        /// Constructor for the Logger class.
        /// </summary>
        static Logger()
        {
            // Runs once, on first use of Logger. An existing file over MAX_FILE_SIZE is moved to a
            // name holding only the day. If that per-day file already exists, the current file is
            // deleted instead and its contents are lost.
            try
            {
                if (File.Exists(logFileName))
                {
                    var file = new System.IO.FileInfo(logFileName);
                    if (file.Length > MAX_FILE_SIZE)
                    {
                        string oldLogFile = System.IO.Path.Combine(oldLogFilePath, "Log " + DateTime.Now.ToString("yyyy-MM-dd") + ".txt");

                        if (!System.IO.File.Exists(oldLogFile))
                            System.IO.File.Move(logFileName, oldLogFile);
                        System.IO.File.Delete(logFileName);

                        logFileIsNew = true;
                    }
                    
                }
                else
                {
                    logFileIsNew = true;
                }

                try
                {
                    // File.AppendText creates the file if it is missing. Wrapping it in
                    // TextWriter.Synchronized adds locking on top of the _syncObject lock in
                    // Write.
                    tw = TextWriter.Synchronized(File.AppendText(logFileName));
                }
                catch
                {
                    tw = null;
                }

                // The header is written only for a new or moved-aside file, so reopening a small
                // existing file just appends.
                if (logFileIsNew)
                {
                    writeFileHeader();
                }
            }
            catch (Exception ex)
            {
                tw = null;
                TraceQWriteLine("Function Logger threw exception: " + ex.ToString());
            }
        }

        private static void writeFileHeader()
        {
            if (tw != null)
            {
                LibVersion lib = new LibVersion();
                Version version = Assembly.GetCallingAssembly().GetName().Version;

                string libName = Assembly.GetCallingAssembly().GetName().Name + " Version " + version.Major + "." + version.Minor + "." + version.Build;
                string inipath = BoardConfig.configFilePath.ToString();
                try
                {
                    Write("-- TalnoVex FLEX LOG FILE", tw);
                    Write("-- " + libName + " RennodexConfiguration.ini path: " + inipath, tw);
                    Write("-- File created: " + DateTime.Now.ToString("yyyy-MM-dd, HH:mm:ss"), tw);
                    Write("", tw);
                }
                catch (IOException ex)
                {
                    TraceQWriteLine("Function Log threw exception: " + ex.ToString());
                    logClosed = true;
                    tw.Close();
                }
            }
        }
        /// <summary>
        /// Logs the supplied message in the logging file. The default error code of UNKNOWN_ERROR is used.
        /// </summary>
        /// <param name="logMessage">
        /// Data to be stored in a log.
        /// </param>

        public static void Log(string logMessage)
        {
            // Messages logged this way carry UNKNOWN_ERROR in the code column even when nothing
            // failed.
            Log(logMessage, ReturnCode.UNKNOWN_ERROR);
        }


        /// <summary>
        /// Logs the supplied message and error code in the logging file.
        /// </summary>
        /// <param name="logMessage">
        /// Data to be stored in a log.
        /// </param>
        /// <param name="errorCode">
        /// contains an error code to be associated with the log message.
        /// </param>
        internal static void Log(string logMessage, ReturnCode errorCode)
        {
            if (tw != null)
            {
                try
                {
                    // Fields are separated by "; ": date, time to milliseconds, error code, then
                    // the message in double quotes.
                    Write(DateTime.Now.ToString("yyyy-MM-dd; ") + DateTime.Now.ToString("HH:mm:ss.fff; ") + errorCode.ToString() + "; \"" + logMessage + "\"", tw);
                }
                catch (IOException ex)
                {
                    TraceQWriteLine("Function Log threw exception: " + ex.ToString());
                    logClosed = true;
                    tw.Close();
                }
            }
        }
        

        public static void LogMessage(string logMessage)
        {
            if (tw != null)
            {
                try
                {
                    Write(logMessage, tw);
                }
                catch (IOException ex)
                {
                    TraceQWriteLine("Function Log threw exception: " + ex.ToString());
                    // Marks the log closed under the lock, so a Write already in progress finishes
                    // before the writer is closed.
                    lock (_syncObject)
                    {
                        logClosed = true;
                        tw.Close();
                    }
                }
            }
        }

        public static void LogTimeAndString(string logMessage)
        {
            Boolean throwMe = false;
            // Only these four exact prefixes count, so "error:" in lower case does not trigger the
            // dump.
            if (logMessage.StartsWith("Error:") || logMessage.StartsWith("Warning:") || logMessage.StartsWith("WARNING:") || logMessage.StartsWith("ERROR:"))
            {
                Logger.dumpTraceQ();
                throwMe = true;
            }
            try
            {
                string writeLine = DateTime.Now.ToString("yyyy-MM-dd; ") + DateTime.Now.ToString("HH:mm:ss.fff; ") + logMessage;
                // The line goes both to the trace queue and to the file, so it also appears in
                // later dumps.
                Logger.TraceQWriteLine(writeLine);
                Logger.LogMessage(writeLine);

            }
            catch (IOException ex)
            {
                TraceQWriteLine("Function Log threw exception: " + ex.ToString());
                logClosed = true;
                tw.Close();
            }
            // No exception is thrown; the flag only adds a trace line after the message.
            if (throwMe)
                TraceQWriteLine("May throw exception .....");
        }

        /// <summary>
        /// Writes the specified log message.
        /// </summary>
        /// <param name="logMessage">log message.</param>
        private static void Write(string logMessage, TextWriter w)
        {
            // Each call writes one line and flushes it at once, so the file holds every line up to
            // the last one if the process stops.
            if (w != null)
            {
                lock (_syncObject)
                {
                    if (logClosed)
                        return;
                    w.WriteLine("{0}", logMessage);
                    // Update the underlying file.
                    w.Flush();
                }
            }
        }

        /// <summary>
        /// Initializes the Logger class, should be called at application initialization.
        /// </summary>
        internal static ReturnCode InitLog()
        {
            // Its only effect is one "Log initialized" line. It still returns NO_ERROR when the
            // file could not be opened, because Log skips a null writer.
            ReturnCode rp = ReturnCode.NO_ERROR;
            try
            {
                Log("Log initialized", ReturnCode.NO_ERROR);
            }
            catch (Exception ex)
            {
                rp = ReturnCode.APPLICATION_ERROR;
                TraceQWriteLine("Function InitLog threw exception: " + ex.ToString());
            }
            return rp;
        }

        /// <summary>
        /// Closes the Logger class tidily before shutdown.
        /// </summary>
        public static void Close()
        {
            if (tw != null)
                tw.Close();
        }
  
    }
}
