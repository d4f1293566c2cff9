/*
 * Entry point: turns on visual styles and sets the compatible text rendering default to false,
 * then runs Form1 with the command-line arguments until it closes.
 */
using System;
using System.Windows.Forms;

namespace RennodexTest
{
    static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1(args));
        }
    }
}
