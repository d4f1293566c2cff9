/*
 * Holds one launchable entry with an application path, optional arguments and a label. RunItem
 * starts it without waiting, runs .bat files through cmd.exe /C, and shows a message box if the
 * start call returns false. ToString builds the entry's display text.
 */
using System;
using System.Windows.Forms;

using MILEDEX.OSAccess;


namespace Start
{
    public class ProcessListBoxItem
    {
        private string ApplicationName ;
        private string DisplayName;
        private string CommandLine;

        /// <summary>
        /// CommandLine starts empty here, so ToString leaves out the argument part.
        /// </summary>
        public ProcessListBoxItem(string applicationName, string displayName)
        {
            ApplicationName = applicationName;
            DisplayName = displayName;
            CommandLine = "";
        }
        public ProcessListBoxItem(string applicationName, string commandLine, string displayName)
        {
            ApplicationName = applicationName;
            DisplayName = displayName;
            CommandLine = commandLine;
        }

        public void RunItem()
        {
            // ToUpper makes the extension test ignore case, so "run.Bat" also goes through
            // cmd.exe.
            if (ApplicationName.ToUpper().EndsWith(".BAT"))
            {
                // ApplicationName is quoted, so a path with spaces stays one shell argument; the
                // outer quotes are removed by the shell.
                if (!MILEDEX.OSAccess.OS_Access.CreateProcessNoWait("cmd.exe", string.Format("/C \"\"{0}\" {1}\"", ApplicationName, CommandLine)))
                {
                    MessageBox.Show(string.Format("Application {0} - {1} not started", ApplicationName, CommandLine));
                }
            }
            else
            {
                if (!MILEDEX.OSAccess.OS_Access.CreateProcessNoWait(ApplicationName, CommandLine))
                {
                    MessageBox.Show(string.Format("Application {0} - {1} not started", ApplicationName, CommandLine));
                }
            }
        }

        public override string ToString()
        {
            // Without this check an empty CommandLine would leave a trailing space, as in "Editor
            // - notepad.exe ".
            if (CommandLine == "")
            {
                return DisplayName + " - " + ApplicationName;
            }
            else
            {
                return DisplayName + " - " + ApplicationName + " " + CommandLine;
            }
        }

    }
}
