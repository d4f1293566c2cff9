/*
 * Startup entry point for the instrument software. Main locks the shell and checks the clock, then
 * offers migration and the CLIA user import. After that it initialises the database, backs files
 * up to the SD card, wires the core loader to a hardware adapter and the serial thread, and runs
 * the chosen GUI until it closes. The static fields startUpMode and defaultBaudRate are set from
 * the command line in Main and read later by GetGui and the serial setup. Shutdown then stops the
 * core thread before closing the TCP connections.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using MILEDEX.ViewLibrary;
using MILEDEX.AdapterLibrary;
using MILEDEX.DatabaseAdminCe;
using MILEDEX.Common;
using TalnoVex;
using OSAccess = MILEDEX.OSAccess;


namespace Rennodex
{
	public class RennodexBuilder
	{
		/// <summary>
		/// -1 means no usable override came from the command line; 0 or 1 forces a GUI in GetGui,
		/// and any value of 9600 or more is also copied into defaultBaudRate.
		/// </summary>
		private static int startUpMode = -1;
		/// <summary>
		/// Used by ThreadRS232.Init unless the first command-line argument replaces it.
		/// </summary>
		private static int defaultBaudRate = 460800;

		private const string RENNODEX_SOFTWARE_MILEDEX_REFERENCE="8050256 rev M";
		private static IView theGUIInterface;
		private const string REMOTE_HOST_PATH = @"C:\PELNOVIK\MCU\RemoteTunnelHost.txt";
		private const string DB_BACKUP_FILENAME = @"RennodexDB.bak";
		private const string DB_BACKUP_FULL_FILENAME = @"C:\PELNOVIK\MCU\RennodexDB.bak";
		private const string BACKUP_FOLDER = @"Backup";
		private const string LAST_SETTINGS_FILE = @"LastSettings.xml";
		private const string XML_FILE = @"RennodexParameters.xml";
		
		private static MILEDEX.Common.FormYesNo aFormYesNo;
		
		/// <summary>
		/// A startUpMode of 0 or 1 overrides the database GuiCode passed in as code. For example,
		/// argument 115200 sets startUpMode 115200, which matches neither case, so GuiCode decides.
		/// Any code other than 0 gives FormInitial.
		/// </summary>
		private static IView GetGui(int code)
		{ 
		    switch(startUpMode)
		    {
		        case 0:
		            code = 0;
		            break;
		        case 1:
		            code = 1;
		            break;
		        case -1:
		            break;
		    }
		        
			switch (code)
			{
				case 0:
					return new MILEDEX.ServiceGUI_Rennodex.Model_ServiceGUI();
				case 1:
					return new MILEDEX.UserGUI.FormInitial();
				default:
					return new MILEDEX.UserGUI.FormInitial();
			}

		}
		/// <summary>
		/// Returns the first line of the remote-host file. If the file is missing or unreadable,
		/// the exception is swallowed and the built-in default name is returned.
		/// </summary>
		private static string GetRemoteHost()
		{
			string retVal="RennodexWorkstatn";
			try
			{
				StreamReader aStreamReader = new StreamReader(REMOTE_HOST_PATH);
				try
				{
					retVal= aStreamReader.ReadLine();
					
				}
				finally
				{
					aStreamReader.Close();
				}
			}
			catch{}
			return retVal;
		}
		/// <summary>
		/// useSimulator comes from the Machine.SimulatorAdapter database value. True selects a
		/// remote adapter addressed by GetRemoteHost; false selects the local core adapter.
		/// </summary>
		private static IHardwareAdapter GetAdapter(bool useSimulator)
		{
		if (useSimulator)
			{
				
				return new MILEDEX.Adapter.RemoteHWAdapter(GetRemoteHost());
			}
			else
			{
				return new RennodexAdapter.CoreAdapter();
			}
		}
		
		private static ThreadRS232 ThreadRS232
		{
			get; set;
		}
			
		/// <summary>
		/// Copies only when the source exists and the destination is missing or has a different
		/// last-write time, so a pair with equal times is skipped. An existing destination is
		/// overwritten.
		/// </summary>
		private static void BackupFile(string sourceFullFileName, string destFullFileName)
		{
			if ( File.Exists(sourceFullFileName) )
			{
				if ( 	File.Exists(destFullFileName)==false 
		           			|| (File.GetLastWriteTime(sourceFullFileName).Equals(File.GetLastWriteTime(destFullFileName))==false))
					{
						File.Copy(sourceFullFileName, destFullFileName, true);
					}
			}
		}
		/// <summary>
		/// Does nothing when the SD folder is absent. Any IO error is swallowed so startup
		/// continues, and the cursor is restored in every case. RennodexParameters.xml goes to the
		/// card root; the database and LastSettings.xml go into Backup.
		/// </summary>
		private static void BackupFilesToSD()
		{
			Cursor oldCursor=Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				if ( Directory.Exists(@"C:\PELNOVIK\SDMEMORY\") )
					
				{
					if ( !Directory.Exists(@"C:\PELNOVIK\SDMEMORY\Backup") )
					{
						Directory.CreateDirectory(@"C:\PELNOVIK\SDMEMORY\Backup");
					}
					//DatabaseBackup
					BackupFile(DB_BACKUP_FULL_FILENAME, @"C:\PELNOVIK\SDMEMORY\Backup\RennodexDB.bak");
					
					//XmlBackup
					BackupFile(Path.Combine(@"C:\PELNOVIK", XML_FILE), Path.Combine(@"C:\PELNOVIK\SDMEMORY\", XML_FILE));

					//LastSettingsBackup
					BackupFile(Path.Combine(@"C:\PELNOVIK", LAST_SETTINGS_FILE), 
					           Path.Combine(@"C:\PELNOVIK\SDMEMORY\" + BACKUP_FOLDER, LAST_SETTINGS_FILE));
					
				}
			}
			catch
			{
			}
			finally
			{
				Cursor.Current=oldCursor;
			}
			
		}

		/// <summary>
		/// Pulls the fixed set of configuration files, the listed log files, the CLIA directory and
		/// finally the database from the given store root. Main calls it only after the user
		/// confirms the migration prompt.
		/// </summary>
		private static void DoMigrate(string device)
		{
			OSAccess.OS_Access.MigrateFileFrom(device, @"Aliases.xml");	
			OSAccess.OS_Access.MigrateFileFrom(device, @"AM.dat");	
			OSAccess.OS_Access.MigrateFileFrom(device, @"PM.dat");	
			OSAccess.OS_Access.MigrateFileFrom(device, @"DefaultReagentPositions.xml");	
			OSAccess.OS_Access.MigrateFileFrom(device, @"RennodexParameters.xml");	
			OSAccess.OS_Access.MigrateFileFrom(device, @"LastSettings.xml");	
			OSAccess.OS_Access.MigrateFileFrom(device, @"LogFile.txt");
			OSAccess.OS_Access.MigrateLogFilesFrom(device, new string[] {
			                                       	LogMaster.ACTIVITYLOG_FILENAME,
			                                       	LogMaster.AIRGAPLOG_FILENAME,
			                                       	LogMaster.ALLPRODLOG_FILENAME,
			                                       	LogMaster.PRODLOG_FILENAME,
			                                       	LogMaster.TEMPERATURELOG_FILENAME,
			                                       	LogMaster.CELL_TEMPERATURELOG_FILENAME});
			OSAccess.OS_Access.MigrateCLIADirectoryFrom(device);
			OSAccess.OS_Access.CopyDBFrom(device);
		}

		/// <summary>
		/// Offers the CLIA users and administrator settings from the first source holding
		/// CLIA\Users.Dat: the SD card, the USB store or the network store.
		/// </summary>
		private static void ImportCLIAUsers()
		{
			//Try migrate to and from SDCard CLIA and Administrator usage
			string device = Path.Combine(@"C:\PELNOVIK\SDMEMORY\", "Data");
			// Set when any of the three sources holds Users.Dat, whether or not the user accepts.
			// It is used to report a declined or failed transfer.
			bool USBfound = false;
			// A non-empty return from MigrateCLIADirectoryFrom is treated as problem text and
			// shown to the user.
			string resultfromMigrateCLIADirectoryFrom = "";
			// Sources are tried in order: the SD card Data folder, then the USB store under
			// AlleLia\<Name>, then the network store when UseNetworkStore is set. Only the first
			// one holding CLIA\Users.Dat is offered.
			if (File.Exists(Path.Combine(device, "CLIA", "Users.Dat")))
			{
				USBfound = true;
				if ( MILEDEX.Common.FormYesNo.ShowDialog("Get CLIA users and administrator settings from SD card.", "CLIA Users and administrator settings", MessageBoxButtons.YesNo, MILEDEX.Common.LabelType.None).Equals(DialogResult.Yes))
				{
					resultfromMigrateCLIADirectoryFrom = OSAccess.OS_Access.MigrateCLIADirectoryFrom(device, true);
				}
				else
				{
					// Clearing device marks the offer as declined for the check at the end of the
					// method.
					device = "";
				}
			}
			else
			{
				
				// try USB store, then network store
				string netwName = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\System\Ident", "Name", "T12345-01");
				// A null or empty Name becomes UNKNOWN. For example, Name T12345-01 gives
				// USB_STORE\AlleLia\T12345-01\CLIA\Users.Dat.
				if ((netwName == "") || (netwName == null))
					netwName = "UNKNOWN";
				device = Path.Combine(MILEDEX.Common.CommonConstants.USB_STORE, @"AlleLia", netwName);
				if (File.Exists(Path.Combine(device, "CLIA", "Users.Dat")))
				{
					USBfound = true;
					if (MILEDEX.Common.FormYesNo.ShowDialog("Get CLIA users and administrator settings from USB Memory.", "CLIA Users and administrator settings", MessageBoxButtons.YesNo, MILEDEX.Common.LabelType.None).Equals(DialogResult.Yes))
					{
						resultfromMigrateCLIADirectoryFrom = OSAccess.OS_Access.MigrateCLIADirectoryFrom(device, true);
					}
					else
					{
						device = "";
					}
				}
				else
				{
					// UseNetworkStore defaults to 0 (false) when the value is absent. Then no
					// network lookup happens and device is cleared.
					if (Convert.ToBoolean(Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\System\Ident", "UseNetworkStore", 0)) == true)
					{
						try
						{
							device = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\System\Ident", "NetworkStore", "");
							device = Path.Combine(device, @"AlleLia");
							device = Path.Combine(device, netwName);
							if (File.Exists(Path.Combine(device, "CLIA", "Users.Dat")))
							{
								USBfound = true;
								if (MILEDEX.Common.FormYesNo.ShowDialog(string.Format("Get CLIA users and administrator settings from {0}.", device), "CLIA Users and administrator settings", MessageBoxButtons.YesNo, MILEDEX.Common.LabelType.None).Equals(DialogResult.Yes))
								{
									resultfromMigrateCLIADirectoryFrom = OSAccess.OS_Access.MigrateCLIADirectoryFrom(device, true);
								}
								else
								{
									device = "";
								}
							}
						}
						catch (Exception)
						{
							// Path.Combine throws on a NetworkStore value with characters not
							// allowed in a path, and that message is shown here.
							MILEDEX.Common.FormYesNo.ShowDialog(string.Format("Network Store seems to contain illegal characters, please correct in Settings\\Data: {0}", device), MessageBoxButtons.OK, true, false);
						}
					}
					else
						device = "";
				}
			}
			if (resultfromMigrateCLIADirectoryFrom != "")
			{
				MILEDEX.Common.FormYesNo.ShowDialog(resultfromMigrateCLIADirectoryFrom, "Problems when moving CLIA users and Administrator settings");
			}
			// The "not transferred" notice appears only when a source was found and device ended
			// up empty.
			if (device.Equals(""))
			{
				if (USBfound) MILEDEX.Common.FormYesNo.ShowDialog("CLIA users and administrator settings have not been transferred.");
			}
			//End test migrate
		}

		[STAThread]
		static void Main(string[] args)
		{
			// Hides the taskbar and hooks the keyboard to suppress the Windows key, so the user
			// stays inside the application.
			OSAccess.OS_Access.ShowTaskbar(false);
			OSAccess.EnableDisableKeys aEnableDisableKeys = new OSAccess.EnableDisableKeys();
			aEnableDisableKeys.KeyHook();
			aEnableDisableKeys.SupressWinKey = true;
			
			// A non-numeric first argument leaves startUpMode at -1. A value of 9600 or more also
			// becomes the serial baud rate.
			if ( args.Length != 0)
			{
			    try
			    {
			        startUpMode = int.Parse(args[0]);
			    }
			    catch
			    {
			        startUpMode = -1;
			    }
			    if ( startUpMode >= 9600)
			    {
			        defaultBaudRate=startUpMode;
			    }
            }
			//Catch all exceptions by this handler
			AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(OnUnhandledException);
            // Log filter and file names are set before anything below can log, including the
            // unhandled-exception handler.
            LogMaster.fFilterMask = 28907024ul;
            LogMaster.ServiceLogFileName = @"C:\PELNOVIK\MCU\LogFile.txt";
			LogMaster.TemperatureLogFileName = Path.Combine(@"C:\PELNOVIK\MCU\", LogMaster.TEMPERATURELOG_FILENAME);
			LogMaster.CellTemperatureLogFileName = Path.Combine(@"C:\PELNOVIK\MCU\", LogMaster.CELL_TEMPERATURELOG_FILENAME);
			LogMaster.AirGapLogFileName = Path.Combine(@"C:\PELNOVIK\MCU\", LogMaster.AIRGAPLOG_FILENAME);
			LogMaster.ActivityLogFileName = Path.Combine(@"C:\PELNOVIK\MCU\", LogMaster.ACTIVITYLOG_FILENAME);

			try
			{
			    // The StartWinVNC registry flag (default 0, off) starts or stops the remote-access
			    // service. A failure only shows a message, and startup continues.
			    if ( System.Convert.ToBoolean(Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\System\Ident", "StartWinVNC", 0)) == true)
			    {
			        OSAccess.OS_Access.StartAnyDesk();
			    }
			    else
			    {
			        OSAccess.OS_Access.StopAnyDesk();
			    }
			}
			catch
			{
			    MILEDEX.Common.FormYesNo.ShowDialog("Unable to control AnyDesk for Remote access", "AlleLia");
			}

			SplashForm sf = new SplashForm();
			sf.lblSoftwareMILEDEXReference.Text = RENNODEX_SOFTWARE_MILEDEX_REFERENCE;
			sf.Show();
			sf.Refresh();

			DateTime now;
			DateTime limitLo = new DateTime(2012, 1, 1);
			DateTime limitHi = new DateTime(2099, 1, 1);
			bool idleByNow = false;
			bool flagException = false;
			// Repeats until the clock reads between 2012-01-01 and 2099-01-01. If DateTime.Now
			// throws, now becomes DateTime.MaxValue, which is past limitHi. The user then gets the
			// battery warning and the date prompt with the control panel, and the loop checks
			// again.
			while ( idleByNow == false )
			{
				try
				{
					now = DateTime.Now;
				}
				catch
				{
					flagException=true;
					now = DateTime.MaxValue;
				}
				if ( flagException == true )
				{
					flagException=false;
					MILEDEX.Common.FormYesNo.ShowDialog("Battery probably bad or missing");
				}
				
				if ( now.CompareTo(limitHi) > 0 || now.CompareTo(limitLo) < 0 )
				{
					Microsoft.WindowsCE.Forms.InputPanel ip = new Microsoft.WindowsCE.Forms.InputPanel();
					MILEDEX.Common.FormYesNo.ShowDialog(string.Format("Please adjust date/time.\nCurrently {0} {1}", now.ToShortDateString(), now.ToShortTimeString()));
					ip.Enabled = true;
					OSAccess.OS_Access.StartControlPanel();
					ip.Enabled = false;
				}
				else
				{
					idleByNow = true;
				}
			}
			
			string aSoftwareVersion = OSAccess.OS_Access.GetAssemblyVersion();
			
			bool migrateAvailable = false;
			//Try migrate from USB memory first using folder .\Migrate
			string device = @"C:\PELNOVIK\SDMEMORY\";
			device = MILEDEX.Common.CommonConstants.USB_STORE;
			// Migration is offered only when the USB store has a Migrate folder. Declining clears
			// device, which leads to the DELETE MIGRATE reminder.
			if ( Directory.Exists(Path.Combine(device, "Migrate")) )
			{
				migrateAvailable = true;
				if ( MILEDEX.Common.FormYesNo.ShowDialog("Migrate from USB Memory. Ensure that you have a database backup before migrating!!!", "Migration", MessageBoxButtons.YesNo, MILEDEX.Common.LabelType.None).Equals(DialogResult.Yes))
				{
					DoMigrate(device);
				}
				else
				{
					device = "";
				}
			}
			else
			{
				device = "";
			}
			if (device.Equals(""))
			{
				if (migrateAvailable) MILEDEX.Common.FormYesNo.ShowDialog("No migration made. Please delete the migrate folder using the DELETE MIGRATE command.");
			}
			else
			{
				// After migrating, identity values from the store's registry ini file (Name,
				// MainBoard, Detector, Cell, Cannula) are written to the registry. If no ini file
				// is returned, this step is skipped.
				OSAccess.IniFile aIniFile = OSAccess.OS_Access.GetRegistryIniFile(device);
				if ( aIniFile != null )
				{
					string valName = aIniFile.GetValue("Name");
					string valMainBoard = aIniFile.GetValue("MainBoard");
					string valDetector = aIniFile.GetValue("Detector");
					string valCell = aIniFile.GetValue("Cell");
					string valCannula = aIniFile.GetValue("Cannula");
					OSAccess.OS_Access.SetRegistryItems(valName, valMainBoard, valDetector, valCell, valCannula );
					{
						string memoryType = "USB Memory stick";
						if (device.Equals(@"\SDMEM"))
						{
							memoryType = "SD Card";
						}
						MILEDEX.Common.FormYesNo.ShowDialog(string.Format("Please verify system and remove the Migrate folder from the {0}. \nUse Service code DELETE MIGRATE", memoryType), "Migration finished" , MessageBoxButtons.OK,MILEDEX.Common.LabelType.ExclamationMark);
						
					}
					
				}
			}
			
			ImportCLIAUsers();
				
				
			// Ends the CompactView and UpdateDB helpers before the database is opened.
			OSAccess.OS_Access.KillCompactView();
			OSAccess.OS_Access.KillUpdateDB();
			
			//Kill files left from previous shutdown
			try
			{
				// Deletes SQLCE temp files left in the Temp folder from an earlier run. Errors are
				// ignored so startup goes on.
				string[] fileCollection = Directory.GetFiles(@"\Temp", @"SQLCE*.tmp");
				foreach (string s in fileCollection)
					File.Delete(s);
			}
			catch
			{
			}
			
			
			//Now initialize the DataBaseBroker and create and initialize theCoreLoader
			sf.UpdateCurrentAction("Version " + aSoftwareVersion + " |......");

			RennodexDBAdmin aDBadmin = RennodexDBAdmin.GetUniqueInstance();
			// Retries until InitiateDatabase returns true. sf.Update keeps the splash painted,
			// since there is no message loop yet.
			while ( aDBadmin.InitiateDatabase() == false)
			{
				//Window initiation may help monitor the update process
				sf.Update();
				//Try to initiate again and again and...
			}
			
			// Runs after database initialisation, so the SD card gets whatever backup file exists
			// by then.
			BackupFilesToSD();
			
			
			sf.UpdateCurrentAction("Version " + aSoftwareVersion + " .|.....");
			MILEDEX.CoreLibrary.CoreLoader aCoreLoader = MILEDEX.CoreLibrary.CoreLoader.GetUniqueInstance();
			
			sf.UpdateCurrentAction("Version " + aSoftwareVersion + " ..|....");
			
			// The adapter must be attached, together with the database handler, before Build
			// further down.
			IHardwareAdapter aIHardwareAdapter=GetAdapter((bool)aDBadmin.GetSingle("Machine", "SimulatorAdapter"));
			aCoreLoader.AttachAdapter(aIHardwareAdapter);
			aCoreLoader.AttachDBHandler(MILEDEX.DatabaseAdminCe.RennodexDBAdmin.GetUniqueInstance());
			//Start the serial communication Thread

			LogMaster.AddToLog(262144ul, "Starting Serial Thread");
			// Init returning RS232_COMPORT_ERROR ends the program. Otherwise startup polls every
			// 100 ms and blocks until the input is created and rs232ArduinoReady is true.
			if (ThreadRS232 == null )
			{
				ThreadRS232 = new ThreadRS232();
			
			    Trace.WriteLine("Init ThreadRS232");
			    
			    if (ThreadRS232.Init(defaultBaudRate)==ReturnCode.RS232_COMPORT_ERROR)
			    {
				   MILEDEX.Common.FormYesNo.ShowDialog("RS232 communication failed: "+ReturnCode.RS232_COMPORT_ERROR.ToString());
				   Application.Exit();
				   return;
			    }
			    Trace.WriteLine("Waiting for Thread232");
			    while (ThreadRS232.fromRS232Input == null)
			    {
					System.Threading.Thread.Sleep(100);
			    }
			    Trace.WriteLine("Waiting for Thread Ready");
			    while(ThreadRS232.rs232ArduinoReady == false)
			    {
					System.Threading.Thread.Sleep(100);
			    }
			    Trace.WriteLine("ThreadRS232 ready!");
			}
			sf.UpdateCurrentAction("Version " + aSoftwareVersion + " ...|...");
			

			// Reads the GuiCode database value here; GetGui may override it with startUpMode.
			theGUIInterface = GetGui((int)aDBadmin.GetSingle("Machine", "GuiCode"));

			
			//Set calibration factory and build
			sf.UpdateCurrentAction("Version " + aSoftwareVersion + " ....|..");
			// The calibration factory is attached before Build, together with the adapter and
			// database handler.
			aCoreLoader.AttachCalibrationFactory(new MILEDEX.Calculations.CalibrationFactory());
			sf.UpdateCurrentAction("Version " + aSoftwareVersion + " .....|.");
			aCoreLoader.Build();

			//Start the CoreLoaderThread and attach the GUI interface to the CoreLoader
			sf.UpdateCurrentAction("Version " + aSoftwareVersion + " ......|");
			// The view is attached before the core thread starts running aCoreLoader.Run.
			MILEDEX.CoreLibrary.CoreLoader.CoreThread = new System.Threading.Thread(new System.Threading.ThreadStart(aCoreLoader.Run));

			aCoreLoader.AttachView(theGUIInterface);
		    MILEDEX.CoreLibrary.CoreLoader.CoreThread.Start();


			sf.Close();

			Form frm = theGUIInterface.GetMainForm();
			// FormYesNo dialogs are routed through the main form once the message loop is running.
			MILEDEX.Common.FormYesNo.aFormToInvokeOn = frm;
			OSAccess.OS_Access.Taskbar.Hide();
			Application.Run(frm);
			
			//Stop CoreThread
			aCoreLoader.DetachView(theGUIInterface);
 			aCoreLoader.AbortCoreThread();
			// The scheduler ends once its running work packages are done; they still need the
			// adapter's connection (the tunnel in simulator mode), so that closes only after.
			MILEDEX.CoreLibrary.CoreLoader.CoreThread.Join();
 			MILEDEX.Common.TcpDataDispatchCentral.CloseAll();

			Application.Exit();
		}
		
		/// <summary>
		/// Writes assembly name, CLR version, exception text and the IsTerminating flag to the
		/// service log, then informs the user. Exception objects not derived from Exception are
		/// ignored.
		/// </summary>
		private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			Exception ex = e.ExceptionObject as Exception;
			
			if (ex != null)			
			{
				System.Text.StringBuilder s = new System.Text.StringBuilder();
				s.Append(string.Format("NAME:{0} CLRVERSION:{1}\n", System.Reflection.Assembly.GetExecutingAssembly().FullName, Environment.Version.ToString()));
				s.Append(ex.ToString());
				s.Append("\nIsTerminating:" + e.IsTerminating.ToString());
				LogMaster.AppendServiceLogNow(s.ToString());
				MILEDEX.Common.FormYesNo.ShowDialog("The program threw an unhandled exception. Info saved to service log. Exiting", MessageBoxButtons.OK);
			}
		}
	}
}
