/*
 * Wraps one shared printer command object with static helpers for fonts, lines, line feeds and
 * rows of repeated characters. Every helper first calls CheckPrinter and sends only when that
 * returns true. When a reset is pending or a printer message is set, the check resets the printer
 * via DTR, clears the state that triggered it and drops that one call's output.
 */
using System;
using System.Resources;
using System.Windows.Forms;
using MILEDEX.SeriesBase;
using MILEDEX.Printer.XE_50;

namespace MILEDEX.Common.GUI
{
	/// <summary>
	/// Klasse, um die einzelnen Kommandos direkt an den Drucker zu senden
	/// </summary>
	public abstract class Printer
	{
        private const int NR_FEEDPRINTOUT_LINES = 8;

        private static bool resetBeforePrintout = false;
        private static string printerMessage = "";
        private const int PORT_NUMEBER =2;
        /// <summary>
        /// Created when the Printer type is first used and shared by every caller.
        /// </summary>
        public static MILEDEX.Printer.XE_50.PrintCommands thePrinter = new PrintCommands(PORT_NUMEBER);

        public static void Query(bool exceptionQuery)
        {
            if (CheckPrinter())
            {
                thePrinter.Query(exceptionQuery);
            }
        }

        public static void SelectFont(PrintCommands.FontSize fontSize)
        {
            if (CheckPrinter())
            {
                thePrinter.SelectFont(fontSize);
            }
        }

        public static void PrintLine(String s)
        {
            if (CheckPrinter())
            {
                thePrinter.PrintLine(s);
            }
        }
        public static void PrintLine(String s, bool WordWrap)
        {
            if (CheckPrinter())
            {
                thePrinter.PrintLine(s, WordWrap);
            }
        }

        /// <summary>
        /// Each line is an empty SendLine; zero or a negative count sends nothing, although
        /// CheckPrinter still runs once.
        /// </summary>
        public static void FeedLines(int NrOfLines)
        {
            int i;
            if (CheckPrinter())
            {
                for (i = 0; i < NrOfLines; i++)
                {
                    thePrinter.SendLine("");
                }
            }
        }

        /// <summary>
        /// Advances the paper by eight empty lines.
        /// </summary>
        public static void FeedPrintOut()
        {
            FeedLines(NR_FEEDPRINTOUT_LINES);
        }

        public static void Print32Dashes()
        {
            PrintDashes(32);
        }
        public static void Print24Dashes()
        {
            PrintDashes(24);
        }

        public static void PrintDashes(int noOfDashes)
        {
            PrintChars('-', noOfDashes);
        }


        public static void Print24Underlines()
        {
            PrintUnderlines(24);
        }

        public static void Print32Underlines()
        {
            PrintUnderlines(32);
        }

        public static void PrintUnderlines(int noOfUnderlines)
        {
            PrintChars('_', noOfUnderlines);
        }

     
 
        /// <summary>
        /// Builds the row before the check, e.g. PrintChars('-', 3) gives "---", and sends it with
        /// SendString, so no line end follows; a count of zero or less sends an empty string.
        /// </summary>
        public static void PrintChars(char c,int noOfChars)
        {
            string s = "";
            int i;
            for (i = 0; i < noOfChars; i++)
            {
                s += c;
            }
            if (CheckPrinter())
            {
                thePrinter.SendString(s);
            }
        }

        public static void SendLine(String s)
        {
            if (CheckPrinter())
            {
                thePrinter.SendLine(s);
            }
        }

        public static void SendString(String s)
        {
            if (CheckPrinter())
            {
                thePrinter.SendString(s);
            }
        }

        /// <summary>
        /// The pending-reset branch returns before the message is checked, so a message still set
        /// at that point causes a second reset and a second dropped call on the next print.
        /// </summary>
        private static bool CheckPrinter()
        {
            if (resetBeforePrintout)
            {
                ResetPrinter();
                return false;
            }
            if (printerMessage != "")
            {
                ResetPrinter();
                printerMessage = "";
                return false;
            }
            return true;
           
        }

        /// <summary>
        /// Clears only the pending-reset flag; printerMessage is cleared by CheckPrinter itself.
        /// </summary>
        private static void ResetPrinter()
        {
            thePrinter.ResetDTR();
            resetBeforePrintout = false;
        }

	}
}
