/*
 * Reads optional command-line arguments into three static fields, then runs the ViewLogFiles form.
 * The first token that parses as an integer becomes IndexToData and ends parsing, and the tokens
 * before it fill SerialNumber and then NetworkPath in order. For example, "ABC123 logs 4" gives
 * serial ABC123, path logs and index 4.
 */
using System;
using System.Windows.Forms;

namespace ViewLogFiles
{
    static class Program
    {
        public static string SerialNumber = "";
        public static string NetworkPath = "";
        /// <summary>
        /// Stays -1 when no token parses as an integer.
        /// </summary>
        public static int IndexToData = -1;
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // If command line arguments are supplied
            // serialnumber networkpath indextodata
            if (args.Length != 0)
            {
                string[] lsSplit;
                // A single argument is split on spaces, so one quoted string "A B 3" is read like
                // three separate arguments.
                if (args.Length == 1)
                {
                    lsSplit = args[0].Split(' ');
                }
                else
                {
                    lsSplit = args;
                }

                try
                {
                    // A leading integer leaves serial and path empty, and any later tokens are
                    // ignored.
                    IndexToData = int.Parse(lsSplit[0]);
                }
                catch
                {
                    SerialNumber = lsSplit[0];
                    if (lsSplit.Length > 1)
                    {
                        try
                        {
                            IndexToData = int.Parse(lsSplit[1]);
                        }
                        catch
                        {
                            NetworkPath = lsSplit[1];
                            if (lsSplit.Length > 2)
                            {
                                try
                                {
                                    // A third token that is not an integer is silently dropped, so
                                    // IndexToData stays -1.
                                    IndexToData = int.Parse(lsSplit[2]);
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
            }

            // All three fields are set before the form is created.
            Application.Run(new ViewLogFiles());
        }
    }
}
