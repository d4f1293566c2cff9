/*
 * Runs after an update to put saved data back under the MCU folder and add the chosen language
 * files from the removable device. Main first prefixes the source paths with the device root from
 * args[0]. It then restores the CLIA files, and stops if the backup directory is missing.
 * Otherwise it moves the three database files back into place and copies the language folders
 * picked in a form. Problems are collected in TotalMessage, written to the install log and shown
 * in one dialog, and the saved log files are copied back last.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using MILEDEX.Common;
using Start; // IsHiddenAttribute: one copy, built in 023 Start

namespace PostUpdate {
  public class Controller {
    #region USB Constants
    /// <summary>
    /// Default for PRIMARY_DEVICE; Main replaces it with args[0] before any path is built from it.
    /// </summary>
    private const string USB_MEMORY = @"D:\";
    private const string SD_LOCK_FILE = @"C:\PELNOVIK\BootDeviceUSB";
    #endregion

    #region File Constants
    /// <summary>
    /// Destination for the restored backup log; AddLineToFile writes to INSTALL_LOGFILE_NAME
    /// instead.
    /// </summary>
    public const string LOGFILE_NAME = @"C:\PELNOVIK\MCU\LogFile.txt";
    public const string INSTALL_LOGFILE_NAME = @"C:\PELNOVIK\InstallationLogfile.txt";
    #endregion

    #region Update Backup Constants
    /// <summary>
    /// Main returns right after the CLIA step when this directory is absent, so nothing after that
    /// step runs.
    /// </summary>
    public const string BACKUP_DATABASE_DIRECTORY = @"C:\PELNOVIK";
    /// <summary>
    /// The three BACKUP_DATABASE paths are moved over their ORIGINAL_ counterparts in the MCU
    /// folder, one file at a time.
    /// </summary>
    public const string BACKUP_DATABASE_PATH = @"C:\PELNOVIK\RennodexDB.sdf";
    public const string BACKUP_DATABASEBACKUP_PATH = @"C:\PELNOVIK\RennodexDB.bak";
    public const string BACKUP_DATABASELOG_PATH = @"C:\PELNOVIK\RennodexDB.log";
    public const string ORIGINAL_DATABASE_PATH = @"C:\PELNOVIK\MCU\RennodexDB.sdf";
    public const string ORIGINAL_DATABASEBACKUP_PATH = @"C:\PELNOVIK\MCU\RennodexDB.bak";
    public const string ORIGINAL_DATABASELOG_PATH = @"C:\PELNOVIK\MCU\RennodexDB.log";
    public const string BACKUP_MCUCONFIGURATION_PATH = @"C:\PELNOVIK\\MCUConfiguration.ini";
    public const string ORIGINAL_MCUCONFIGURATION_PATH = @"C:\PELNOVIK\MCU\MCUConfiguration.ini";

    // LOADER.EXE for the to version
    public const string TO_VERSION_ISCUSLOADER = @"C:\PELNOVIK\MCU\Loader_Rennodex.exe";

    /// <summary>
    /// CLIA files are copied from CLIA_BACKUP_DIRECTORY into this directory, and the backup is then
    /// removed.
    /// </summary>
    public const string CLIA_DIRECTORY = @"C:\PELNOVIK\MCU\CLIA";
    public const string CLIA_BACKUP_DIRECTORY = @"C:\PELNOVIK\CLIA";

    /// <summary>
    /// Each selected language folder lands under this root, e.g. "de" becomes C:\PELNOVIK\MCU\de.
    /// </summary>
    public const string LANGUAGE_DESTINATION_DIRECTORY = @"C:\PELNOVIK\MCU\";
    public const string BOOTUP_DESTINATION_DIRECTORY = @"C:\PELNOVIK\Bootup";
    #endregion

    #region Log Backup Constants
    public const string BACKUP_LOGFILE_PATH = @"C:\PELNOVIK\Logfile.txt";
    /// <summary>
    /// Alias of LOGFILE_NAME, so both names refer to the same path.
    /// </summary>
    public const string ORIGINAL_LOGFILE_PATH = LOGFILE_NAME;
    public const string BACKUP_ACTIVITYLOG_PATH = @"C:\PELNOVIK\ActivityLog.txt";
    /// <summary>
    /// Declared static readonly rather than const because a Path.Combine call is not a constant
    /// expression in C#.
    /// </summary>
    public static readonly string ORIGINAL_ACTIVITYLOG_PATH = Path.Combine(@"C:\PELNOVIK\MCU\", "ActivityLog.txt");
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
    #endregion

    #region CLIA File Constants
    /// <summary>
    /// A relative directory name, so Path.Combine with it resolves against the process's current
    /// working directory.
    /// </summary>
    public const string UPDATE_CLIA_SOURCE_DIR = "CMAupdate";
    #endregion

    /// <summary>
    /// These start relative and are mutable; Main rewrites the last three once under the device
    /// root, so they are only valid after that step.
    /// </summary>
    private static string PRIMARY_DEVICE = USB_MEMORY;
    public static string POST_UPDATE_DIRECTORY = "TalleVio";
    public static string LANGUAGE_SOURCE_DIRECTORY = @"TalleVio\";
    public static string BOOTUP_SOURCE_DIRECTORY = @"TalleVio\Bootup";

    /// <summary>
    /// Collects newline-separated notes from the database and language steps; a non-empty value
    /// triggers the log entry and dialog at the end of Main.
    /// </summary>
    private static string TotalMessage = "";
    private static FormSelectLanguageGroup formSelectlanguageGroup;
    /// <summary>
    /// Builds the language report: a header plus one block per CopyHelper call.
    /// </summary>
    private static StringBuilder sbLanguages = new StringBuilder();

    /// <summary>
    /// Prefixes each entry with the short date and long time and appends it to
    /// INSTALL_LOGFILE_NAME; File.AppendText creates the file if needed, and any exception is
    /// swallowed so logging can never stop the update.
    /// </summary>
    static void AddLineToFile(string aLine) {
      string strDateTime = DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString() + ": ";

      try {
        using (StreamWriter sw = File.AppendText(INSTALL_LOGFILE_NAME)) {
          sw.WriteLine(strDateTime + aLine);
        }
      } catch {
      }
    }

    /// <summary>
    /// Copies every file in sourceDir into destDir, overwriting existing files, and descends into
    /// subdirectories only when recursive is true.
    /// </summary>
    private static void CopyDirectory(string sourceDir, string destDir, bool recursive) {
      // Check if the target directory exists, if not, create it.
      if (!Directory.Exists(destDir)) {
        // The destination is created before the source is checked, so a missing source still
        // leaves an empty destination directory behind before the exception.
        Directory.CreateDirectory(destDir);
      }

      // Get the file contents of the directory to copy.
      DirectoryInfo dir = new DirectoryInfo(sourceDir);
      if (!dir.Exists)
        throw new ArgumentException("source dir doesn't exist -> " + sourceDir);

      // Get the files in the directory and copy them to the new location.
      string newPath;

      foreach (FileInfo file in dir.GetFiles()) {
        newPath = Path.Combine(destDir, file.Name);
        // The true argument overwrites a file of the same name already in the destination.
        file.CopyTo(newPath, true);
      }

      // If recursive and copying subdirectories, recursively call this method.
      if (recursive) {
        foreach (DirectoryInfo subDir in dir.GetDirectories()) {
          newPath = Path.Combine(destDir, subDir.Name);
          // Each subdirectory keeps its name under destDir, so the tree shape is reproduced level
          // by level.
          CopyDirectory(subDir.FullName, newPath, recursive);
        }
      }
    }

    // Check to see if a file is set to hidden.
    private static IsHiddenAttribute IsFileHidden(string file) {
      // Returns one of three states, so a missing file is told apart from one that simply lacks
      // the Hidden flag.
      if (File.Exists(file)) {
        // get the file attributes for file
        FileInfo fileInfo = new FileInfo(file);

        // check if the file attributes have the hidden attribute
        if ((fileInfo.Attributes & FileAttributes.Hidden).Equals(FileAttributes.Hidden)) {
          // The Hidden bit is isolated with a mask, so other attributes such as ReadOnly or
          // Archive do not affect the result.
          return IsHiddenAttribute.Hidden;
        } else {
          return IsHiddenAttribute.NotHidden;
        }
      }

      return IsHiddenAttribute.DoesNotExist;
    }

    /// <summary>
    /// Returns a report rather than throwing. It is empty when the language folder is missing on
    /// the device, holds one "Copy" line on success, or holds the full exception text on failure.
    /// With device D:\ and "de", it copies D:\TalleVio\de to C:\PELNOVIK\MCU\de without subfolders.
    /// </summary>
    private static StringBuilder CopyHelper(string language) {
      StringBuilder sb = new StringBuilder();

      try {
        if (Directory.Exists(
              Path.Combine(LANGUAGE_SOURCE_DIRECTORY, language))) {
          sb.AppendLine(string.Format("Copy {0} to {1}",
            Path.Combine(LANGUAGE_SOURCE_DIRECTORY, language), Path.Combine(LANGUAGE_DESTINATION_DIRECTORY, language))
          );
          CopyDirectory(
            Path.Combine(LANGUAGE_SOURCE_DIRECTORY, language),
            Path.Combine(LANGUAGE_DESTINATION_DIRECTORY, language),
            false);
        }
      } catch (Exception ex) {
        // A failed copy may have already written some files; the caller only sees this text in the
        // install log.
        sb.AppendLine(string.Format("Error in CopyHelper: {0}", ex.ToString()));
      }

      return (sb);
    }

    static void Main(string[] args) {
      // args[0] must be present; it is the device root that every later source path is built on.
      PRIMARY_DEVICE = args[0];
      // Rebuilds the source paths under the device root, e.g. "D:\" and "TalleVio\" give
      // "D:\TalleVio\". Everything that reads from removable media depends on these three lines
      // running first.
      POST_UPDATE_DIRECTORY = Path.Combine(PRIMARY_DEVICE, POST_UPDATE_DIRECTORY);
      LANGUAGE_SOURCE_DIRECTORY = Path.Combine(PRIMARY_DEVICE, LANGUAGE_SOURCE_DIRECTORY);
      BOOTUP_SOURCE_DIRECTORY = Path.Combine(PRIMARY_DEVICE, BOOTUP_SOURCE_DIRECTORY);

      if (File.Exists(TO_VERSION_ISCUSLOADER)) {
        // The loader assembly is loaded only to read its name for the install log entry.
        Assembly asm = Assembly.LoadFrom(TO_VERSION_ISCUSLOADER);
        AddLineToFile("Updating to " + asm.GetName()?.ToString());
      }

      if (Directory.Exists(CLIA_BACKUP_DIRECTORY)) {
        try {
          // The list is taken once and reused for both loops, so the files deleted are exactly the
          // ones that were copied.
          string[] cliaFiles = FolderFiles.NamesIn(CLIA_BACKUP_DIRECTORY);
          Directory.CreateDirectory(CLIA_DIRECTORY);
          foreach (string name in cliaFiles) {
            // Overwrites any same-named file already in the MCU CLIA directory.
            File.Copy(CLIA_BACKUP_DIRECTORY + @"\" + name, CLIA_DIRECTORY + @"\" + name, true);
          }

          // Files are deleted only after the copy has finished, so a copy failure leaves
          // the backup in place.
          foreach (string name in cliaFiles) {
            File.Delete(CLIA_BACKUP_DIRECTORY + @"\" + name);
          }

          // Directory.Delete is recursive here, so a subdirectory left in the backup directory no
          // longer makes it throw after the files were restored.
          Directory.Delete(CLIA_BACKUP_DIRECTORY, true);

          // When the restored set lacks ControlLevels.ini, it is copied from
          // UPDATE_CLIA_SOURCE_DIR. NominalControlLevels.ini below is handled the same way.
          if (!File.Exists(CLIA_DIRECTORY + @"\ControlLevels.ini")) {
            File.Copy(
                  Path.Combine(UPDATE_CLIA_SOURCE_DIR, "ControlLevels.ini"),
                  CLIA_DIRECTORY + @"\ControlLevels.ini");
          }

          if (!File.Exists(CLIA_DIRECTORY + @"\NominalControlLevels.ini")) {
            File.Copy(
                  Path.Combine(UPDATE_CLIA_SOURCE_DIR, "NominalControlLevels.ini"),
                  CLIA_DIRECTORY + @"\NominalControlLevels.ini");
          }
        } catch {
          // Any failure in the whole CLIA block, whether copy, delete or default file, ends up in
          // this single dialog, and Main then continues with the database step.
          FormYesNo.ShowDialog(
            "Unable to copy CLIA directory. Please set up CLIA again");
        }
      }

      if (!Directory.Exists(BACKUP_DATABASE_DIRECTORY)) {
        return;
      }

      // If we've got a Backup DataBase, replace the current DataBase with it
      if (!File.Exists(BACKUP_DATABASE_PATH))
        TotalMessage += "No backup DataBase found\n";
      else {
        try {
          if (File.Exists(BACKUP_DATABASE_PATH)) {
            if (File.Exists(ORIGINAL_DATABASE_PATH)) {
              // The current file is deleted first because File.Move(string, string) throws when
              // the destination already exists.
              File.Delete(ORIGINAL_DATABASE_PATH);
            }

            File.Move(BACKUP_DATABASE_PATH, ORIGINAL_DATABASE_PATH);
          }
        } catch {
          // A failure is only noted; Main goes on to the next file, so the database, its log and
          // its backup are restored independently.
          TotalMessage += "Unable to restore original DataBase\n";
        }
      }

      if (!File.Exists(BACKUP_DATABASELOG_PATH))
        TotalMessage += "No DataBase log found\n";
      else {
        try {
          if (File.Exists(BACKUP_DATABASELOG_PATH)) {
            if (File.Exists(ORIGINAL_DATABASELOG_PATH)) {
              File.Delete(ORIGINAL_DATABASELOG_PATH);
            }

            File.Move(BACKUP_DATABASELOG_PATH, ORIGINAL_DATABASELOG_PATH);
          }
        } catch {
          TotalMessage += "Unable to restore original DataBase log\n";
        }
      }

      if (!File.Exists(BACKUP_DATABASEBACKUP_PATH)) {
        TotalMessage += "No backup of DataBase backup found\n";
      } else {
        try {
          if (File.Exists(BACKUP_DATABASEBACKUP_PATH)) {
            if (File.Exists(ORIGINAL_DATABASEBACKUP_PATH)) {
              File.Delete(ORIGINAL_DATABASEBACKUP_PATH);
            }

            // Same delete-then-move order as for the database file and its log.
            File.Move(BACKUP_DATABASEBACKUP_PATH, ORIGINAL_DATABASEBACKUP_PATH);
          }
        } catch {
          TotalMessage += "Unable to restore original DataBase backup\n";
        }
      }

      if (Directory.Exists(LANGUAGE_SOURCE_DIRECTORY)) {
        formSelectlanguageGroup = new FormSelectLanguageGroup();
        // The form is shown modelessly, and the loop below pumps messages with
        // Application.DoEvents until the user hides or closes it. Main is blocked there, but the
        // form stays responsive.
        formSelectlanguageGroup.Show();

        while (formSelectlanguageGroup.Visible) {
          Application.DoEvents();
        }

        sbLanguages.Clear();
        sbLanguages.AppendLine("Languages added in PostUpdate");
        sbLanguages.AppendLine("-----------------------------");

        // The groups form an else-if chain checked in the order Central Europe, Eastern Europe,
        // Asia. Only the first checked group has its language boxes read, and boxes under any
        // later group are ignored.
        if (formSelectlanguageGroup.cbCentralEurope.Checked) {
          if (formSelectlanguageGroup.cbCzech.Checked) {
            sbLanguages.AppendLine(CopyHelper("cs").ToString());
          }

          if (formSelectlanguageGroup.cbDanish.Checked) {
            sbLanguages.AppendLine(CopyHelper("da").ToString());
          }

          if (formSelectlanguageGroup.cbDutch.Checked) {
            sbLanguages.AppendLine(CopyHelper("nl").ToString());
          }

          if (formSelectlanguageGroup.cbFrench.Checked) {
            sbLanguages.AppendLine(CopyHelper("fr").ToString());
          }

          if (formSelectlanguageGroup.cbGerman.Checked) {
            sbLanguages.AppendLine(CopyHelper("de").ToString());
          }

          if (formSelectlanguageGroup.cbItalian.Checked) {
            sbLanguages.AppendLine(CopyHelper("it").ToString());
          }

          if (formSelectlanguageGroup.cbSpanish.Checked) {
            sbLanguages.AppendLine(CopyHelper("es").ToString());
          }

          if (formSelectlanguageGroup.cbSwedish.Checked) {
            sbLanguages.AppendLine(CopyHelper("sv").ToString());
          }

          if (formSelectlanguageGroup.cbTurkish.Checked) {
            sbLanguages.AppendLine(CopyHelper("tr").ToString());
          }

          if (formSelectlanguageGroup.cbNorwegian.Checked) {
            sbLanguages.AppendLine(CopyHelper("no").ToString());
          }

          if (formSelectlanguageGroup.cbRussian.Checked) {
            sbLanguages.AppendLine(CopyHelper("ru").ToString());
          }
        } else if (formSelectlanguageGroup.cbEasternEurope.Checked) {
          if (formSelectlanguageGroup.cbRomanian.Checked) {
            sbLanguages.AppendLine(CopyHelper("ro").ToString());
          }

          if (formSelectlanguageGroup.cbPortuguese.Checked) {
            sbLanguages.AppendLine(CopyHelper("pt").ToString());
          }

          if (formSelectlanguageGroup.cbCroatian.Checked) {
            sbLanguages.AppendLine(CopyHelper("hr").ToString());
          }

          if (formSelectlanguageGroup.cbHungarian.Checked) {
            sbLanguages.AppendLine(CopyHelper("hu").ToString());
          }

          if (formSelectlanguageGroup.cbSlovenian.Checked) {
            sbLanguages.AppendLine(CopyHelper("sl").ToString());
          }

          if (formSelectlanguageGroup.cbSerbian.Checked) {
            sbLanguages.AppendLine(CopyHelper("sr").ToString());
          }
        } else if (formSelectlanguageGroup.cbAsia.Checked) {
          if (formSelectlanguageGroup.cbArabic.Checked) {
            sbLanguages.AppendLine(CopyHelper("ar").ToString());
          }

          if (formSelectlanguageGroup.cbChinese.Checked) {
            // Chinese uses the folder name "zh-CN", so CopyHelper looks for D:\TalleVio\zh-CN when
            // the device is D:\.
            sbLanguages.AppendLine(CopyHelper("zh-CN").ToString());
          }
        } else {
          // Reached only when none of the three group boxes is checked; the header-only report is
          // still written to the log below.
          TotalMessage += "No language file(s) selected\nOnly English installed";
        }

        // The whole language report goes into the install log as one timestamped entry.
        AddLineToFile(sbLanguages.ToString());
      } else {
        // A missing language folder on the device skips the form entirely.
        TotalMessage += "No language files found\nOnly English installed";
      }

      if (TotalMessage != "") {
        AddLineToFile(TotalMessage);
        // The dialog appears only after the database and language steps, so it lists all their
        // notes at once.
        FormYesNo.ShowDialog(TotalMessage, MessageBoxButtons.OK);
      }

      // Restore the log files
      if (File.Exists(BACKUP_LOGFILE_PATH)) {
        // Each saved log is copied over its original with overwrite and then deleted. None of
        // these pairs is in a try block, so an exception ends Main and leaves the remaining
        // backups in C:\PELNOVIK.
        File.Copy(BACKUP_LOGFILE_PATH, LOGFILE_NAME, true);
        File.Delete(BACKUP_LOGFILE_PATH);
      }

      if (File.Exists(BACKUP_ACTIVITYLOG_PATH)) {
        File.Copy(BACKUP_ACTIVITYLOG_PATH, ORIGINAL_ACTIVITYLOG_PATH, true);
        File.Delete(BACKUP_ACTIVITYLOG_PATH);
      }

      if (File.Exists(BACKUP_AIRGAPLOG_PATH)) {
        File.Copy(BACKUP_AIRGAPLOG_PATH, ORIGINAL_AIRGAPLOG_PATH, true);
        File.Delete(BACKUP_AIRGAPLOG_PATH);
      }

      if (File.Exists(BACKUP_TEMPERATURELOG_PATH)) {
        File.Copy(BACKUP_TEMPERATURELOG_PATH, ORIGINAL_TEMPERATURELOG_PATH, true);
        File.Delete(BACKUP_TEMPERATURELOG_PATH);
      }

      if (File.Exists(BACKUP_CELLTEMPERATURELOG_PATH)) {
        File.Copy(BACKUP_CELLTEMPERATURELOG_PATH, ORIGINAL_CELLTEMPERATURELOG_PATH, true);
        File.Delete(BACKUP_CELLTEMPERATURELOG_PATH);
      }

      if (File.Exists(BACKUP_PRODLOG_PATH)) {
        File.Copy(BACKUP_PRODLOG_PATH, ORIGINAL_PRODLOG_PATH, true);
        File.Delete(BACKUP_PRODLOG_PATH);
      }

      if (File.Exists(BACKUP_ALLPRODLOG_PATH)) {
        File.Copy(BACKUP_ALLPRODLOG_PATH, ORIGINAL_ALLPRODLOG_PATH, true);
        File.Delete(BACKUP_ALLPRODLOG_PATH);
      }

      // The QC data file follows the same copy-then-delete order as the logs above.
      if (File.Exists(BACKUP_QCDATALOG_PATH)) {
        File.Copy(BACKUP_QCDATALOG_PATH, ORIGINAL_QCDATALOG_PATH, true);
        File.Delete(BACKUP_QCDATALOG_PATH);
      }
    }
  }
}
