/*
 * Static logging hub that filters messages by a 64-bit category mask. It wraps each passing
 * message in a small XML log document and hands it to a shared TcpDataDispatchCentral. It also
 * appends lines to local text files that are kept under a size cap. Remote sending stays off until
 * SetRemoteLogHost gets a non-empty host; before that, AddToLog and AddToLogXml return without
 * doing anything. AppendLog writes a line to a file and then also forwards it remotely under
 * Filter_ServiceLog. The file names live in static fields, and all file access takes a lock on the
 * LogMaster type.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using MILEDEX.Common;

namespace MILEDEX.Common
{
	public sealed class LogMaster
	{
		#region Log Events

		/// <summary>
		/// {0} is the machine ID and {1} the local IP address. SetRemoteLogHost fills them in and
		/// passes the text to the dispatcher's SetRemoteHost.
		/// </summary>
		const string CONNECTION_MESSAGE = "<?xml version=\"1.0\" encoding=\"utf-16\"?><log><Message>Connection established...</Message><Machine>{0}</Machine><IP>{1}</IP></log>";

		/// <summary>
		/// The wall-clock start and the tick count are both captured once, when the type is
		/// initialised. Each log time is this start time plus the ticks elapsed since, so a later
		/// change of the system clock does not move the timestamps.
		/// </summary>
		private static System.DateTime _StartDateTime = System.DateTime.Now;

		private static int _StartTick = System.Environment.TickCount;

		/// <summary>
		/// List of filter mask names.
		/// </summary>
		public static string[] names = {
			"Filter_Temporary",
			"Filter_Scheduling",
			"Filter_ILockMechanism",
			"Filter_Chemistry",
			"Filter_Calculation",
			"Filter_Motors",
			"Filter_Fluids",
			"Filter_Measurements",
			"Filter_Database",
			"Filter_Calibration",
			"Filter_Sampleinjection",
			"Filter_ControlSample",
			"Filter_ProductionTest",
			"Filter_Results",
			"Filter_DetectorResults",
			"Filter_Requirement",
			"Filter_Extended",
			"Filter_General",
			"Filter_Verification",
			"Filter_COMMAND_ERROR",
			"Filter_Echo_Commands",
			"Filter_Status_Check",
			"Filter_AutoControl",
			"Filter_ServiceLog",
			"Filter_StoreOnRemoteFile"
		};

		/// <summary>
		/// List of masks closely connected to new types of messages.
		/// </summary>
		public static ulong[] masks = {
			Filter_Temporary,
			Filter_Scheduling,
			Filter_ILockMechanism,
			Filter_Chemistry,
			Filter_Calculation,
			Filter_Motors,
			Filter_Fluids,
			Filter_Measurements,
			Filter_Database,
			Filter_Calibration,
			Filter_Sampleinjection,
			Filter_ControlSample,
			Filter_ProductionTest,
			Filter_Results,
			Filter_DetectorResults,
			Filter_Requirement,
			Filter_Extended,
			Filter_General,
			Filter_Verification,
			Filter_COMMAND_ERROR,
			Filter_Echo_Commands,
			Filter_Status_Check,
			Filter_AutoControl,
			Filter_ServiceLog,
			Filter_StoreOnRemoteFile
		};

		/// <summary>
		/// Filter_All sets every bit and Filter_None clears every bit. A message tagged Filter_All
		/// passes any non-zero mask.
		/// </summary>
		public const ulong Filter_All               = 0xffffffffffffffff;
		public const ulong Filter_None              = 0x0000000000000000;

		/// <summary>
		/// The customer set combines ten single-bit categories. The default mask below is this set
		/// plus the interlock category.
		/// </summary>
		public const ulong Filter_CUSTOMER          = 
			Filter_Calculation | Filter_Calibration | Filter_Sampleinjection | Filter_ProductionTest |
			Filter_Extended | Filter_COMMAND_ERROR | Filter_Echo_Commands | Filter_Status_Check |
			Filter_ServiceLog | Filter_StoreOnRemoteFile;
		/// <summary>
		/// Each category is one bit. The names and masks arrays pair by index, so AddToLogXml
		/// labels a message by the first listed category it carries. Filter_VialDetector is in
		/// neither array, so a message tagged only with it passes the filter but gets no filter
		/// element.
		/// </summary>
		public const ulong Filter_Temporary         = 0x0000000000000001;
		public const ulong Filter_Scheduling        = 0x0000000000000002;
		public const ulong Filter_ILockMechanism    = 0x0000000000000004;
		public const ulong Filter_Chemistry         = 0x0000000000000008;
		public const ulong Filter_Calculation       = 0x0000000000000010;
		public const ulong Filter_Motors            = 0x0000000000000020;
		public const ulong Filter_Fluids            = 0x0000000000000040;
		public const ulong Filter_Measurements      = 0x0000000000000080;
		public const ulong Filter_Database          = 0x0000000000000100;
		public const ulong Filter_Calibration       = 0x0000000000000200;
		public const ulong Filter_Sampleinjection   = 0x0000000000000400;
		public const ulong Filter_ControlSample     = 0x0000000000000800;
		public const ulong Filter_ProductionTest    = 0x0000000000001000;
		public const ulong Filter_Results           = 0x0000000000002000;
		public const ulong Filter_DetectorResults   = 0x0000000000004000;
		public const ulong Filter_Requirement       = 0x0000000000008000;
		public const ulong Filter_Extended          = 0x0000000000010000;
		public const ulong Filter_General           = 0x0000000000020000;
		public const ulong Filter_Verification      = 0x0000000000040000;
		public const ulong Filter_COMMAND_ERROR     = 0x0000000000080000;
		public const ulong Filter_Echo_Commands     = 0x0000000000100000;
		public const ulong Filter_Status_Check      = 0x0000000000200000;
		public const ulong Filter_AutoControl       = 0x0000000000400000;
		public const ulong Filter_ServiceLog        = 0x0000000000800000;
		public const ulong Filter_StoreOnRemoteFile = 0x0000000001000000;
		public const ulong Filter_VialDetector      = 0x0000000002000000;


		/// <summary>
		/// This field is public and mutable. A message passes when any of its category bits is also
		/// set here.
		/// </summary>
		public static ulong fFilterMask = Filter_CUSTOMER | Filter_ILockMechanism;

		/// <summary>
		/// One dispatcher is shared by every log call in the process.
		/// </summary>
		private static TcpDataDispatchCentral theTcpDataDispatchCentral = new TcpDataDispatchCentral();

		private LogMaster()
		{
		}

		/// <summary>
		/// This function returns true if the filter flag is set.
		/// </summary>
		public static bool FilterIsActive(ulong queriedFilter)
		{
			// Returns true if any bit overlaps, so a combined query such as Filter_CUSTOMER is
			// true when even one of its categories is on.
			return ((fFilterMask & queriedFilter) != 0);
		}

		/// <summary>
		/// Adds an XML fragment to the remote log if its category passes the filter.
		/// </summary>
		public static void AddToLogXml(ulong categoryMask, string xmlMessage)
		{
			// raw is true, so xmlMessage is inserted unescaped and must itself be well-formed XML
			// content.
			AddToLogXml(categoryMask, xmlMessage, true);
		}

		/// <summary>
		/// Builds the document &lt;log&gt;&lt;filter/&gt;&lt;time/&gt;&lt;message/&gt;&lt;/log&gt;.
		/// The filter element is left out when no listed category matches.
		/// </summary>
		private static void AddToLogXml(ulong categoryMask, string xmlMessage, bool raw)
		{
			if ((categoryMask & fFilterMask) == 0)
				return;
			if (!ActiveTcp)
				return;

			// StringWriter reports UTF-16 as its encoding, so the XML declaration says utf-16, the
			// same as CONNECTION_MESSAGE.
			StringWriter stringWriter = new StringWriter();
			using (XmlTextWriter xmlTextWriter = new XmlTextWriter(stringWriter))
			{
				xmlTextWriter.WriteStartDocument();
				xmlTextWriter.WriteStartElement("log");
				
				// Setting i to names.Length ends the loop after the first match. For example, a
				// mask of Filter_Motors | Filter_Fluids writes only Filter_Motors, because it sits
				// at index 5, before Fluids at index 6.
				for(int i = 0; i < names.Length; i++)
				{
					if ((categoryMask & masks[i]) > 0)
					{
						xmlTextWriter.WriteElementString("filter", names[i]);
						i = names.Length;
					}
				}
				DateTime time = _StartDateTime.AddMilliseconds(Environment.TickCount - _StartTick);
				// zzzzzz adds the local UTC offset to the timestamp, which has millisecond
				// precision.
				xmlTextWriter.WriteElementString("time", XmlConvert.ToString(time, "yyyy-MM-ddTHH:mm:ss.fffzzzzzz"));
				// In raw mode the text is written verbatim. Otherwise WriteElementString escapes
				// characters such as < and &.
				if (raw)
				{
					xmlTextWriter.WriteStartElement("message");
					xmlTextWriter.WriteRaw(xmlMessage);
					xmlTextWriter.WriteEndElement();
				}
				else
				{
					xmlTextWriter.WriteElementString("message", xmlMessage);
				}
				xmlTextWriter.WriteEndElement();
			}
			// The text is taken only after the using block has closed the writer, so the log
			// element is complete when it is sent.
			theTcpDataDispatchCentral.SendText(stringWriter.ToString(), 0);
		}

		public static void AddToLog(ulong categoryMask, string message)
		{
			// Plain text goes through the escaping path, so any string is safe to pass here.
			AddToLogXml(categoryMask, message, false);
		}

		static bool ActiveTcp = false;

		public static void SetRemoteLogHost(string remoteHost, int port, string machineID)
		{
			// A null or empty host turns remote logging off, but the host is still passed on to
			// the dispatcher.
			ActiveTcp = (remoteHost != null) && (remoteHost.Length > 0); 
			theTcpDataDispatchCentral.SetRemoteHost(remoteHost, port, String.Format(CONNECTION_MESSAGE, machineID, MILEDEXListener.LocalIPAddress().ToString()));
		}

		/// <summary>
		/// A file longer than 11264 bytes is cut down to at most its last 10240 bytes.
		/// </summary>
		private const int LOG_FILE_MAX_SIZE_ROOF = 1024 * 11;
		private const int LOG_FILE_MAX_SIZE_FLOOR = 1024 * 10;

		public static void AppendLog(string fName, string line)
		{
			// Locking on the type serialises this method with the other file writers and with the
			// file-name properties.
			lock (typeof(LogMaster))
			{
				// An empty file name skips both the file write and the remote forwarding.
				if (fName.Length > 0)
				{
					try
					{
						//Check and truncate if too big!
						// Length throws when the file does not exist yet; the empty catch below
						// treats that as the first write. (FileInfo also takes a C:\ name that is a
						// plain file name under Mono, where a folder lookup of it finds nothing.)
						if (new FileInfo(fName).Length > LOG_FILE_MAX_SIZE_ROOF)
						{
							byte[] buffer = new byte[LOG_FILE_MAX_SIZE_FLOOR];
							int total = 0;
							using (FileStream fs = File.OpenRead(fName))
							{
								// Seeks to the start of the last 10240 bytes. For example, a
								// 12000-byte file is positioned at byte 1760.
								fs.Seek(fs.Length - LOG_FILE_MAX_SIZE_FLOOR, SeekOrigin.Begin);
								//search for first newline
								int b = 0;
								// Drops the partial line at the cut by reading up to the first LF
								// (10) or the end (-1). The kept tail therefore starts on a line
								// boundary.
								while (b >= 0 && b != 10)
								{
									b = fs.ReadByte();
								}
								// A single Read may return fewer bytes than asked for, so only
								// total bytes are written back.
								total = fs.Read(buffer, 0, LOG_FILE_MAX_SIZE_FLOOR);
							}
							// The file is deleted and recreated so that it holds only the kept
							// tail before the new line is appended.
							File.Delete(fName);
							using (FileStream fout = File.Create(fName))
							{
								fout.Write(buffer, 0, total);
								fout.Flush();
							}
						}
					}
					catch
					{
						//Who cares, must be first attempt!
					}
					//Append!
					using (StreamWriter rexLog = new StreamWriter(fName, true))
					{
						rexLog.WriteLine(line);
						rexLog.Flush();
					}
					// Every line written here is also forwarded remotely. Filter_ServiceLog is in
					// the default mask.
					AddToLog(Filter_ServiceLog, line);
				}
			}
		}

		public static void AppendServiceLogNow(string line)
		{
			// Prefixes the line with the local date and time in yyMMdd HH:mm form, followed by " -
			// ".
			AppendServiceLog(System.DateTime.Now.ToString("yyMMdd HH:mm - ") + line);
		}
		public static void AppendServiceLog(string line)
		{
			AppendLog(fServiceLogFileName, line);
		}

		#region Logs OBSOLETE

		#region Log file names
		public static string TEMPERATURELOG_FILENAME = "TemperatureLog.txt";
		public static string CELL_TEMPERATURELOG_FILENAME = "CellTemperatureLog.txt";
		public static string AIRGAPLOG_FILENAME = "AirGapLog.txt";
		public static string ACTIVITYLOG_FILENAME = "ActivityLog.txt";
		public static string PRODLOG_FILENAME = "ProdLog.txt";
		public static string ALLPRODLOG_FILENAME = "AllProdLog.txt";
		#endregion

		/// <summary>
		/// All file names start empty, and the property setters below turn null into "".
		/// </summary>
		private static string fServiceLogFileName = "";
		private static string fTemperatureLogFileName = "";
		private static string fCellTemperatureLogFileName = "";
		private static string fAirGapLogFileName = "";
		private static string fActivityLogFileName = "";

		public static void AppendToQCDataLog(string line)
		{
			AppendToQCDataLog(line, false);
		}
		/// <summary>
		/// The header row is written only when the QC data file does not yet exist. Columns are
		/// separated by the current culture's list separator, so the separator can change with the
		/// locale.
		/// </summary>
		public static void AppendToQCDataLog(string line, bool timeStamp)
		{
			string header = "";
			
			if (!System.IO.File.Exists(CommonConstants.QCDataPath))
				header = string.Format("Log DateTime{0}Type{0}Analyte{0}Time Stamp{0}Result{0}Value{0}Unit{0}Expiry",
					CultureInfo.CurrentCulture.TextInfo.ListSeparator);
			using (StreamWriter sw = new StreamWriter(CommonConstants.QCDataPath, true))
			{
				if (header != "")
					sw.WriteLine(header);
				// The timestamp is the short date and short time joined by a space, then a list
				// separator, then the line.
				if (timeStamp)
					line = string.Format("{1} {2}{0}{3}",
						CultureInfo.CurrentCulture.TextInfo.ListSeparator,
						DateTime.Now.ToShortDateString(),
						DateTime.Now.ToShortTimeString(),
						line);
				sw.WriteLine(line);
			}
		}

		/// <summary>
		/// Rewrites the whole temperature file on every call. The header is kept as the first line
		/// and the data lines as a rolling window of bounded length.
		/// </summary>
		public static void AppendTemperatureLog(string line, string header)
		{
			lock (typeof(LogMaster))
			{
				List<string> lines = new List<string>();
				if (System.IO.File.Exists(fTemperatureLogFileName))
				{
					using (StreamReader lr = new StreamReader(fTemperatureLogFileName))
					{
						String input;
						while ((input = lr.ReadLine()) != null)
							{
								lines.Add(input);
							}
					}
				}
				else
				{
					// A missing file starts with the header line, so no empty line follows it.
					lines.Add(header);
				}

				// When the stored first line differs from the header, the new header is inserted
				// above it and the old header stays as a data line.
				if (lines.Count == 0 || !lines[0].Equals(header))
					lines.Insert(0, header);

				int maxSize = 24 * 60 + 2; // 1 line per minute, 24 hours of measurements and a header line; then the current line is added with 1 minute lag
				// The loop trims to maxSize (1442) lines, and one line is then added. The file
				// thus holds at most 1443 lines: the header plus 1442 data lines.
				while (lines.Count > maxSize)
				{
					// Removing index 1 drops the oldest data line and keeps the header.
					lines.RemoveAt(1);
				}
				lines.Add(line);
				
				try
				{
					// FileMode.Create truncates the file. Any failure is swallowed, including the
					// one raised for an empty file name, so that call writes nothing and throws
					// nothing.
					using (FileStream fs = new FileStream(fTemperatureLogFileName, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None))
					{
						try
						{
							using (StreamWriter lw = new StreamWriter(fs))
							{
								foreach (string s in lines)
								{
									lw.WriteLine(s);
								}
							}
						}
						catch
						{
						}
					}
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Same rolling-window rewrite as AppendTemperatureLog, applied to the cell temperature
		/// file.
		/// </summary>
		public static void AppendCellTemperatureLog(string line, string header)
		{
			lock (typeof(LogMaster))
			{
				List<string> lines = new List<string>();
				if (System.IO.File.Exists(fCellTemperatureLogFileName))
				{
					using (StreamReader lr = new StreamReader(fCellTemperatureLogFileName))
					{
						String input;
						while ((input = lr.ReadLine()) != null)
						{
							lines.Add(input);
						}
					}
				}
				else
				{
					lines.Add(header);
				}

				if (lines.Count == 0 || !lines[0].Equals(header))
					lines.Insert(0, header);

				int maxSize = 24 * 60 + 2; // 1 line per minute, 24 hours of measurements and a header line; then the current line is added with 1 minute lag
				while (lines.Count > maxSize)
				{
					lines.RemoveAt(1);
				}
				lines.Add(line);

				try
				{
					using (FileStream fs = new FileStream(fCellTemperatureLogFileName, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None))
					{
						try
						{
							using (StreamWriter lw = new StreamWriter(fs))
							{
								foreach (string s in lines)
								{
									lw.WriteLine(s);
								}
							}
						}
						catch
						{
						}
					}
				}
				catch
				{
				}
			}
		}
		#endregion

		/// <summary>
		/// Reads and writes take the same type lock as the file methods, and null is stored as "".
		/// </summary>
		public static string ServiceLogFileName
		{
			get
			{
				lock (typeof(LogMaster))
				{
					return fServiceLogFileName;
				}
			}
			set
			{
				lock (typeof(LogMaster))
				{
					fServiceLogFileName = value;
					if(fServiceLogFileName == null)
					{
						fServiceLogFileName = "";
					}
				}
			}
		}
		public static string TemperatureLogFileName
		{
			get
			{
				lock (typeof(LogMaster))
				{
					return fTemperatureLogFileName;
				}
			}
			set
			{
				lock (typeof(LogMaster))
				{
					fTemperatureLogFileName = value;
					if(fTemperatureLogFileName == null)
					{
						fTemperatureLogFileName = "";
					}
				}
			}
		}
		public static string CellTemperatureLogFileName
		{
			get
			{
				lock (typeof(LogMaster))
				{
					return fCellTemperatureLogFileName;
				}
			}
			set
			{
				lock (typeof(LogMaster))
				{
					fCellTemperatureLogFileName = value;
					if(fCellTemperatureLogFileName == null)
					{
						fCellTemperatureLogFileName = "";
					}
				}
			}
		}
		public static string AirGapLogFileName
		{
			get
			{
				lock (typeof(LogMaster))
				{
					return fAirGapLogFileName;
				}
			}
			set
			{
				lock (typeof(LogMaster))
				{
					fAirGapLogFileName = value;
					if(fAirGapLogFileName == null)
					{
						fAirGapLogFileName = "";
					}
				}
			}
		}
		public static string ActivityLogFileName
		{
			get
			{
				lock (typeof(LogMaster))
				{
					return fActivityLogFileName;
				}
			}
			set
			{
				lock (typeof(LogMaster))
				{
					fActivityLogFileName = value;
					if(fActivityLogFileName == null)
					{
						fActivityLogFileName = "";
					}
				}
			}
		}

		#endregion

		/// <summary>
		/// Reads the service log under the lock and returns the lines newest first. Returns an
		/// empty array when no name is set or the file is missing.
		/// </summary>
		public static string[] GetServiceLog()
		{
			ArrayList array = new ArrayList();
			lock (typeof(LogMaster))
			{
				if((fServiceLogFileName.Length > 0)&&(System.IO.File.Exists(fServiceLogFileName)))
				{
					using (StreamReader serviceLog = System.IO.File.OpenText(fServiceLogFileName))
					{
						while(serviceLog.Peek()>=0)
						{
							array.Add(serviceLog.ReadLine());
						}
					}
				}
			}
			string[] list = array.ToArray(typeof(string)) as string[];
			int n = list.Length - 1;
			// Reverses the array in place by swapping ends. For 5 lines, n is 4 and i runs from 0
			// to 1, so the middle line stays put. For 0 lines the loop does not run.
			for (int i = 0; i <= ((n - 1) / 2); i++)
			{
				string tX = list[n - i];
				list[n - i] = list[i];
				list[i] = tX;
			}
		
			return list;
		}

		/// <summary>
		/// Deletes the file. The next AppendLog creates it again.
		/// </summary>
		public static void ClearServiceLog()
		{
			lock (typeof(LogMaster))
			{
				if((fServiceLogFileName.Length > 0)&&(System.IO.File.Exists(fServiceLogFileName)))
				{
					System.IO.File.Delete(fServiceLogFileName);
				}
			}
		}
	}
}
