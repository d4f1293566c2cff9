/*
 * Runs as a pre-update step. It takes the update device from the first command-line argument
 * (default D:\), logs the version being updated from, and backs up the CLIA folder. Only when the
 * update folder exists on that device does it replace the local Rennodex folder with that folder's
 * contents. It then copies the MCU logs, database, database log and database backup into
 * C:\PELNOVIK, falling back to the SDMEMORY folder for the database files, and finally strips
 * unused language resource folders. State lives in static fields, so Main must set PRIMARY_DEVICE
 * before it combines PRE_UPDATE_DIRECTORY. Most failures are logged or shown in a dialog and the
 * run continues.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using MILEDEX.Common;
using Start; // IsHiddenAttribute: one copy, built in 023 Start (IsHiddenAttribute.cs)

namespace Update
{
    public class GalleVel
    {
        const string SD_CARD = @"C:\PELNOVIK\SDMEMORY";
        const string USB_MEMORY = @"D:\";

        const string SD_LOCK_FILE = @"C:\PELNOVIK\BootDeviceUSB";

        /// <summary>
        /// Static and writable. The constructor and Main both overwrite it, and all instances share
        /// the one value.
        /// </summary>
        public static string PRIMARY_DEVICE = USB_MEMORY;
        /// <summary>
        /// Relative to the device until Main prefixes PRIMARY_DEVICE, so any code reading it before
        /// that sees only the relative part.
        /// </summary>
        public static string PRE_UPDATE_DIRECTORY = @"GalleVel\Rennodex";

        /// <summary>
        /// AddLineToFile appends every log line to this file; Main creates it if it is missing.
        /// </summary>
        public const string INSTALL_LOGFILE_NAME = @"C:\PELNOVIK\InstallationLogfile.txt";
        /// <summary>
        /// Same path as ORIGINAL_LOGFILE_PATH.
        /// </summary>
        public const string LOGFILE_NAME = @"C:\PELNOVIK\MCU\LogFile.txt";
        public const string RENNODEX_DIRECTORY = @"C:\PELNOVIK\Rennodex";

        /// <summary>
        /// The database files live in three places: the MCU folder is the source, C:\PELNOVIK holds
        /// the normal backup, and SDMEMORY is the rescue target that is used only when copying to
        /// the normal backup throws.
        /// </summary>
        public const string RESCUE_BACKUP_DATABASE_DIRECTORY = @"C:\PELNOVIK\SDMEMORY";
        public const string BACKUP_DATABASE_DIRECTORY = @"C:\PELNOVIK";

        public const string RESCUE_BACKUP_DATABASE_PATH = @"C:\PELNOVIK\SDMEMORY\RennodexDB.sdf";
        public const string RESCUE_BACKUP_DATABASEBACKUP_PATH = @"C:\PELNOVIK\SDMEMORY\RennodexDB.bak";
        public const string RESCUE_BACKUP_OLD_DATABASEBACKUP_PATH = @"C:\PELNOVIK\SDMEMORY\RennodexDB.000";
        public const string RESCUE_BACKUP_DATABASELOG_PATH = @"C:\PELNOVIK\SDMEMORY\RennodexDB.log";

        public const string BACKUP_DATABASE_PATH = @"C:\PELNOVIK\RennodexDB.sdf";
        public const string BACKUP_DATABASEBACKUP_PATH = @"C:\PELNOVIK\RennodexDB.bak";
        public const string BACKUP_DATABASELOG_PATH = @"C:\PELNOVIK\RennodexDB.log";
        public const string BACKUP_OLD_DATABASEBACKUP_PATH = @"C:\PELNOVIK\RennodexDB.000";

        /// <summary>
        /// The .000 file is read only when the .bak file is absent. Either one is copied to a .bak
        /// destination.
        /// </summary>
        public const string ORIGINAL_DATABASE_PATH = @"C:\PELNOVIK\MCU\RennodexDB.sdf";
        public const string ORIGINAL_DATABASEBACKUP_PATH = @"C:\PELNOVIK\MCU\RennodexDB.bak";
        public const string ORIGINAL_DATABASELOG_PATH = @"C:\PELNOVIK\MCU\RennodexDB.log";
        public const string ORIGINAL_OLD_DATABASEBACKUP_PATH = @"C:\PELNOVIK\MCU\RennodexDB.000";

        public const string BACKUP_MCUCONFIGURATION_PATH = @"C:\PELNOVIK\MCUConfiguration.ini";
        public const string ORIGINAL_MCUCONFIGURATION_PATH = @"C:\PELNOVIK\MCU\MCUConfiguration.ini";

        /// <summary>
        /// When this file exists, Main loads it as an assembly only to log its name as the version
        /// being updated from.
        /// </summary>
        public const string FROM_VERSION_ISCUSLOADER = @"C:\PELNOVIK\MCU\Loader_Rennodex.exe";

        public const string CLIA_DIRECTORY = @"C:\PELNOVIK\MCU\CLIA";
        public const string CLIA_BACKUP_DIRECTORY = @"C:\PELNOVIK\CLIA";

        private static string CurrentVersion = "No version";

        public const string BACKUP_ACTIVITYLOG_PATH = @"C:\PELNOVIK\ActivityLog.txt";
        /// <summary>
        /// Path.Combine runs once at type initialisation, so this holds
        /// C:\PELNOVIK\MCU\ActivityLog.txt, as do the other ORIGINAL_*LOG fields with their own
        /// names.
        /// </summary>
        public static readonly string ORIGINAL_ACTIVITYLOG_PATH = Path.Combine(@"C:\PELNOVIK\MCU\", "ActivityLog.txt");

        public const string BACKUP_LOGFILE_PATH = @"C:\PELNOVIK\Logfile.txt";
	    public const string ORIGINAL_LOGFILE_PATH = @"C:\PELNOVIK\MCU\LogFile.txt";

        public const string BACKUP_AIRGAPLOG_PATH = @"C:\PELNOVIK\AirGapLog.txt";
	    public static readonly string ORIGINAL_AIRGAPLOG_PATH = Path.Combine(@"C:\PELNOVIK\MCU\", "AirGapLog.txt");

        public const string BACKUP_TEMPERATURELOG_PATH = @"C:\PELNOVIK\TemperatureLog.txt";
        public static readonly string ORIGINAL_TEMPERATURELOG_PATH = Path.Combine(@"C:\PELNOVIK\MCU\", "TemperatureLog.txt");

        public const string BACKUP_CELLTEMPERATURELOG_PATH = @"C:\PELNOVIK\CellTemperatureLog.txt";
        public static readonly string ORIGINAL_CELLTEMPERATURELOG_PATH = Path.Combine(@"C:\PELNOVIK\MCU\", "CellTemperatureLog.txt");

        public const string BACKUP_PRODLOG_PATH = @"C:\PELNOVIK\ProdLog.txt";
        public static readonly string ORIGINAL_PRODLOG_PATH = Path.Combine(@"C:\PELNOVIK\MCU\", "ProdLog.txt");

        public const string BACKUP_ALLPRODLOG_PATH = @"C:\PELNOVIK\AllProdLog.txt";
        public static readonly string ORIGINAL_ALLPRODLOG_PATH = Path.Combine(@"C:\PELNOVIK\MCU\", "AllProdLog.txt");

        public const string BACKUP_QCDATALOG_PATH = @"C:\PELNOVIK\QCData.txt";
        public static readonly string ORIGINAL_QCDATALOG_PATH = Path.Combine(@"C:\PELNOVIK\MCU\", "QCData.txt");

        /// <summary>
        /// Each folder is named by a two-letter ISO language code, which RemoveLanguageFolders
        /// compares with the current UI language.
        /// </summary>
        const string CzechFolder = @"C:\PELNOVIK\MCU\cs";
        const string DanishFolder = @"C:\PELNOVIK\MCU\da";
        const string GermanFolder = @"C:\PELNOVIK\MCU\de";
        const string SpanishFolder = @"C:\PELNOVIK\MCU\es";
        const string FrenchFolder = @"C:\PELNOVIK\MCU\fr";
        const string ItalianFolder = @"C:\PELNOVIK\MCU\it";
        const string DutchFolder = @"C:\PELNOVIK\MCU\nl";
        const string NorwegianFolder = @"C:\PELNOVIK\MCU\no";
        const string RomanianFolder = @"C:\PELNOVIK\MCU\ro";
        const string RussianFolder = @"C:\PELNOVIK\MCU\ru";
        const string SlovenianFolder = @"C:\PELNOVIK\MCU\sl";
        const string SwedishFolder = @"C:\PELNOVIK\MCU\sv";
        const string TurkishFolder = @"C:\PELNOVIK\MCU\tr";
        const string GreekFolder = @"C:\PELNOVIK\MCU\el";

        /// <summary>
        /// Writes the shared static device. It does not recompute PRE_UPDATE_DIRECTORY, so after
        /// Main has combined the path, a new instance changes only PRIMARY_DEVICE.
        /// </summary>
        public GalleVel(string device)
		{
            PRIMARY_DEVICE = device;
		}
        
        /// <summary>
        /// Copies the files of sourceDir into destDir and, when recursive is true, repeats this for
        /// every subfolder, so the copy mirrors the source tree to any depth.
        /// </summary>
        private static void CopyDirectory(string sourceDir, string destDir, bool recursive)
        {
            // Copy directories
            if (!Directory.Exists(destDir))
            {
                Directory.CreateDirectory(destDir);
            }

            // Copy all files to destDir
            DirectoryInfo dir = new DirectoryInfo(sourceDir);
            // The destination is created before this check, so a missing source throws but still
            // leaves an empty destination folder.
            if (!dir.Exists)
            {
                throw new ArgumentException("source dir doesn't exist -> " + sourceDir);
            }

            FileInfo[] files = dir.GetFiles();

            string tempPath;

            foreach (FileInfo file in files)
            {
                tempPath = Path.Combine(destDir, file.Name);
                // Overwrite is false, so an existing target file throws IOException. Main deletes
                // RENNODEX_DIRECTORY first so the copy starts from an empty tree.
                file.CopyTo(tempPath, false);
            }

            // recursive
            if (recursive == true)
            {
                DirectoryInfo[] dirInfos = dir.GetDirectories();
                foreach (DirectoryInfo dirInfo in dirInfos)
                {
                    tempPath = Path.Combine(destDir, dirInfo.Name);
                    // Each subfolder keeps its name under destDir, e.g. source\a\b becomes
                    // dest\a\b.
                    CopyDirectory(dirInfo.FullName, tempPath, recursive);
                }
            }
        }

        /// <summary>
        /// Prefixes each entry with the current date and time, both formatted by the current
        /// culture.
        /// </summary>
        private static void AddLineToFile(string aLine)
        {
            // Added separate method to use the tryCatch function
            string DateLine = DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString() + ": ";

            // Any failure, such as a missing C:\PELNOVIK folder, is swallowed, so the log line is
            // lost without notice.
            try
            {
                // Add file info to log
                using (StreamWriter w = File.AppendText(INSTALL_LOGFILE_NAME))
                {
                    // Callers pass text containing "\n", so an entry can span two lines and only
                    // the first carries the timestamp.
                    w.WriteLine(DateLine + aLine);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Gives three results so callers can tell a missing file apart from a visible one.
        /// </summary>
        private static IsHiddenAttribute IsFileHidden(string file)
        {// En fil på SD-kortet var usynlig, ville därför kunna skriva hur man tittar om filen är usynlig eller ej
            if (File.Exists(file))
            {
                FileInfo fi = new FileInfo(file);
                // Masks only the Hidden bit. Attributes Hidden|Archive give Hidden, so the file
                // counts as hidden; Archive alone gives 0, so it counts as not hidden.
                if (!(fi.Attributes & FileAttributes.Hidden).Equals(FileAttributes.Hidden))
                    return IsHiddenAttribute.NotHidden;

                return IsHiddenAttribute.Hidden;
            }

            return IsHiddenAttribute.DoesNotExist;
        }

        static void Main(string[] args)
        {
            // Only the first argument is read; any others are ignored.
            if (args.Length != 0)
            {
                PRIMARY_DEVICE = args[0];
            }

            // Runs once at start-up, so the combined path is computed only once. With the default
            // device, "D:\" and "GalleVel\Rennodex" give "D:\GalleVel\Rennodex". Running this line again
            // would prefix the device a second time.
            PRE_UPDATE_DIRECTORY = Path.Combine(PRIMARY_DEVICE, PRE_UPDATE_DIRECTORY);
            //
			// Log some info first
			//
			try 
			{
				if (!File.Exists(INSTALL_LOGFILE_NAME))
				{
					File.CreateText(INSTALL_LOGFILE_NAME).Close();

				};

				if (File.Exists(FROM_VERSION_ISCUSLOADER))
				{
					// If loading fails, the catch below swallows the error, so neither the version
					// nor "New installation" is logged.
					Assembly loader_Rennodex = Assembly.LoadFrom(FROM_VERSION_ISCUSLOADER);
					// GetName().ToString() gives the assembly's full display name, including its
					// version and culture.
					AddLineToFile("Updating from " + loader_Rennodex.GetName().ToString());

				}
				else
					AddLineToFile("New installation");

			} 
			catch (Exception) 
			{
			}

            // The CLIA backup runs before the update folder is checked. It happens even when no
            // update media is present. The old backup is deleted first so File.Copy, which
            // does not overwrite here, does not throw on existing files.
            string[] cliaFiles = FolderFiles.NamesIn(CLIA_DIRECTORY);
            // This block has no try, so an error while deleting or copying CLIA files is not
            // caught in Main and stops the run before the update.
            if (cliaFiles.Length != 0)
            {
                foreach (string name in FolderFiles.NamesIn(CLIA_BACKUP_DIRECTORY))
                    File.Delete(CLIA_BACKUP_DIRECTORY + @"\" + name);

                // CreateDirectory does nothing if the folder exists, so this is only needed on the
                // first backup.
                Directory.CreateDirectory(CLIA_BACKUP_DIRECTORY);
                foreach (string name in cliaFiles)
                    File.Copy(CLIA_DIRECTORY + @"\" + name, CLIA_BACKUP_DIRECTORY + @"\" + name);
            }
            
            //
			// Some checking
			//
			if (!Directory.Exists(PRE_UPDATE_DIRECTORY))
			{
				// Without update media Main ends here, so the Rennodex replacement, the log and
				// database backups and the language cleanup are all skipped.
				return;
			}

			//
			// First the Rennodex directory
			//
            
            if (Directory.Exists(RENNODEX_DIRECTORY))
			{
                // The old folder is gone before the copy starts, so if the copy fails the local
                // Rennodex folder is left partial or missing.
                Directory.Delete(RENNODEX_DIRECTORY, true);
            }

			//
			// Then copy the new Rennodex directory
			//
			try
			{
                CopyDirectory(PRE_UPDATE_DIRECTORY, RENNODEX_DIRECTORY, true);
            }
			catch
			{
				AddLineToFile("Unable to copy Rennodex directory");
                // After this message the run goes on to the backups rather than stopping.
                FormYesNo.ShowDialog("Unable to copy Rennodex directory", MessageBoxButtons.OK);
            }

            //
			// Get some database backup stuff...
			//
            if (!Directory.Exists(BACKUP_DATABASE_DIRECTORY))
			{
				// This also skips the language cleanup at the end.
				AddLineToFile(string.Format("Could not find {0}, closing down.", BACKUP_DATABASE_DIRECTORY));
				return;
			}
			else
			{
				// One try covers every log copy, so the first copy that throws silently skips all
				// the log copies after it.
				try
				{
					//Activity log
                    if (File.Exists(ORIGINAL_ACTIVITYLOG_PATH))
					{
                        // Overwrite is true, so each run replaces the previous backup of each log.
                        File.Copy(ORIGINAL_ACTIVITYLOG_PATH, BACKUP_ACTIVITYLOG_PATH, true);
					}

					//Log
                    if (File.Exists(ORIGINAL_LOGFILE_PATH))
					{
                        File.Copy(ORIGINAL_LOGFILE_PATH, BACKUP_LOGFILE_PATH, true);
					}

					//AirGapLog
                    if (File.Exists(ORIGINAL_AIRGAPLOG_PATH))
					{
                        File.Copy(ORIGINAL_AIRGAPLOG_PATH, BACKUP_AIRGAPLOG_PATH, true);
					}

					//ProdLog
                    if (File.Exists(ORIGINAL_PRODLOG_PATH))
					{
                        File.Copy(ORIGINAL_PRODLOG_PATH, BACKUP_PRODLOG_PATH, true);
					}
                    //AllProdLog
                    if (File.Exists(ORIGINAL_ALLPRODLOG_PATH))
					{
                        File.Copy(ORIGINAL_ALLPRODLOG_PATH, BACKUP_ALLPRODLOG_PATH, true);
					}

					//TemperatureLog
                    if (File.Exists(ORIGINAL_TEMPERATURELOG_PATH))
					{
                        File.Copy(ORIGINAL_TEMPERATURELOG_PATH, BACKUP_TEMPERATURELOG_PATH, true);
					}

                    //CellTemperatureLog
                    if (File.Exists(ORIGINAL_CELLTEMPERATURELOG_PATH))
                    {
                        File.Copy(ORIGINAL_CELLTEMPERATURELOG_PATH, BACKUP_CELLTEMPERATURELOG_PATH, true);
                    }
                    //QCDataLog
                    if (File.Exists(ORIGINAL_QCDATALOG_PATH))
                    {
                        File.Copy(ORIGINAL_QCDATALOG_PATH, BACKUP_QCDATALOG_PATH, true);
                    }
				}
				catch
				{
				}

				//Database
				try
				{
                    // Unlike the logs, the database is copied without an existence check, so a
                    // missing source throws and leads to the SDMEMORY attempt.
                    File.Copy(ORIGINAL_DATABASE_PATH, BACKUP_DATABASE_PATH, true);
                    
				}
				catch 
				{
                    
					//this was not able to move it, so try the SDMEMORY, perhaps that one is unknown
					try
					{						
                        // The rescue copy is tried only after the normal backup copy has thrown.
                        File.Copy(ORIGINAL_DATABASE_PATH, RESCUE_BACKUP_DATABASE_PATH, true);
					}
					catch(Exception e)
					{
                        string messagetext = "Unable to backup Rennodex DataBase, use your data SD-card at next start-up to preserve settings!!!";
                        string captiontext = string.Format("DataBase problems {0}", e.Message);
                     
                        // The caption carries the exception message from the rescue copy, not from
                        // the first attempt.
                        AddLineToFile(captiontext + "\n" + messagetext);
                        FormYesNo.ShowDialog(messagetext, captiontext, MessageBoxButtons.OK);
					}

				}

				//Database Log...
				try
				{
                    // Follows the same primary-then-rescue pattern as the database copy, and shows
                    // the same message if both attempts fail.
                    File.Copy(ORIGINAL_DATABASELOG_PATH, BACKUP_DATABASELOG_PATH, true);
                    
				}
				catch 
				{
                    
					//this was not able to move it, so try the SDMEMORY, perhaps that one is unknown
					try
					{						
                        File.Copy(ORIGINAL_DATABASELOG_PATH, RESCUE_BACKUP_DATABASELOG_PATH, true);

					}
					catch(Exception e)
					{
                        string messagetext = "Unable to backup Rennodex DataBase, use your data SD-card at next start-up to preserve settings!!!";
                        string captiontext = string.Format("DataBase problems {0}", e.Message);
                        
                        AddLineToFile(captiontext + "\n" + messagetext);
                        FormYesNo.ShowDialog(messagetext, captiontext, MessageBoxButtons.OK);
					}
				}

				//DatabaseBackup
				try
				{
                    // The .bak file is preferred. Only when it is absent is the .000 file used,
                    // and it is written to the .bak name, so the backup always ends up as
                    // RennodexDB.bak. If neither file exists, nothing is copied and no message is
                    // shown.
                    if (File.Exists(ORIGINAL_DATABASEBACKUP_PATH))
                    {
                        try
                        {
                            File.Copy(ORIGINAL_DATABASEBACKUP_PATH, BACKUP_DATABASEBACKUP_PATH, true);
                     
                        }
                        catch 
                        {
                           
                            try
                            {
                                File.Copy(ORIGINAL_DATABASEBACKUP_PATH, RESCUE_BACKUP_DATABASEBACKUP_PATH, true);
                            }
                            catch (Exception e)
                            {
                                // Rethrowing sends the rescue failure to the outer catch, which
                                // logs it and shows the backup message.
                                throw e;
                            }
                        }
                    }
                    else
                    {
                        //Check if we have ".000"-file" then do it instead!
                        if (File.Exists(ORIGINAL_OLD_DATABASEBACKUP_PATH))
                        {
                            try
                            {
                                // The target is the .bak path, not BACKUP_OLD_DATABASEBACKUP_PATH.
                                File.Copy(ORIGINAL_OLD_DATABASEBACKUP_PATH, BACKUP_DATABASEBACKUP_PATH, true);

                            }
                            catch 
                            {
                               
                                try
                                {
                                    File.Copy(ORIGINAL_OLD_DATABASEBACKUP_PATH, RESCUE_BACKUP_DATABASEBACKUP_PATH, true);
                                }
                                catch (Exception e)
                                {
                                    // Like the .bak branch, a failed rescue copy reaches the outer
                                    // catch.
                                    throw e;
                                }
                            }
                        }
                    }
	
				}
				catch(Exception e)
				{
                    string messagetext = "Unable to backup Rennodex DataBase backup!";
                    string captiontext = string.Format("DataBase problems {0}", e.Message);
                    AddLineToFile(captiontext + "\n" + messagetext);
                    FormYesNo.ShowDialog(messagetext, captiontext, MessageBoxButtons.OK);
				}
			}

            // This is reached only when the update folder and C:\PELNOVIK both exist. With a UI
            // culture of sv-SE the code is "sv", so the Swedish folder is kept and the others are
            // removed.
            RemoveLanguageFolders(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
       }

        /// <summary>
        /// Remove all files in all language folders not belonging to the current language
        /// </summary>
        /// <param name="excludeLanguage"></param>
        static private void RemoveLanguageFolders(string excludeLanguage)
        {
            // Each code is compared with the language code using an exact, case-sensitive string
            // comparison.
            if (excludeLanguage != "cs")
                RemoveLanguageFolder(CzechFolder);

            if (excludeLanguage != "da")
                RemoveLanguageFolder(DanishFolder);

            if (excludeLanguage != "de")
                RemoveLanguageFolder(GermanFolder);

            if (excludeLanguage != "es")
                RemoveLanguageFolder(SpanishFolder);

            if (excludeLanguage != "fr")
                RemoveLanguageFolder(FrenchFolder);

            if (excludeLanguage != "it")
                RemoveLanguageFolder(ItalianFolder);

            if (excludeLanguage != "nl")
                RemoveLanguageFolder(DutchFolder);

            if (excludeLanguage != "no")
                RemoveLanguageFolder(NorwegianFolder);

            if (excludeLanguage != "ro")
                RemoveLanguageFolder(RomanianFolder);

            if (excludeLanguage != "ru")
                RemoveLanguageFolder(RussianFolder);

            if (excludeLanguage != "sl")
                RemoveLanguageFolder(SlovenianFolder);

            if (excludeLanguage != "sv")
                RemoveLanguageFolder(SwedishFolder);

            if (excludeLanguage != "tr")
                RemoveLanguageFolder(TurkishFolder);

            // The Greek folder has no language check, so it is removed even when the current
            // language is el.
            RemoveLanguageFolder(GreekFolder);
		}
			
        /// <summary>
        /// Deletes two fixed resource files and then the folder itself, ignoring every error.
        /// </summary>
        static private void RemoveLanguageFolder(string aFolder)
		{
			try
			{
                // File.Delete does not throw when a file is absent, so a folder lacking either
                // file still reaches the folder delete.
                if (Directory.Exists(aFolder))
				{
                    // The file names were changed, so this just cleans out older versions of the file names
                    File.Delete(aFolder + @"\Common_FORSCUS.resources.dll");
                    File.Delete(aFolder + @"\UserGUI_FORSCUS.resources.dll");
                    // Directory.Delete without recursion throws if any other file or subfolder
                    // remains. The catch swallows that, so such a folder stays with only the two
                    // named files gone.
                    Directory.Delete(aFolder);
				}
			}
			catch
			{
			}
		}
    }
    
}
