/*
 * Dialog that receives a multi-line barcode scan typed into tbBarcodeScanner and waits until the
 * text holds the end marker. It then splits the text into lines and runs them through a small
 * state machine that starts collecting at the NOMINAL CONTROL LEVELS header. Level lines are
 * normalized, and the glucose unit flag is rewritten to match the unit passed to the constructor.
 * The result is left in the public lblScanStrings, one entry per line. Sound is muted from Load
 * until OK or Cancel, and the form keeps the text box focused and pinned to a fixed location.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using MILEDEX.Common;
using MILEDEX.UserGUI;
using MILEDEX.WinCEControls;

#endregion

namespace UserGUI
{
    public partial class FormBarcodeScan : Form
    {
        /// <summary>
        /// Entries parsed from the current control-level block, in scan order; cleared when a new
        /// header line arrives.
        /// </summary>
        readonly List<string> readStrings = new List<string>();
        /// <summary>
        /// Parser state: -1 means lines are ignored until the header, 0 or more means lines are
        /// being collected.
        /// </summary>
        int rowCounter = -1;
        string aDebugString = "";
        readonly bool gluUnitIsMgPerdL;


        /// <summary>
        /// Holds the mute setting in force before the form opened so OK and Cancel can restore it.
        /// </summary>
        bool silent = Sound.Silent;
        readonly char CR = '\r';
        readonly char LF = '\n';
        readonly FormInitial formInitial;

        /// <summary>
        /// gluUnitIsMgPerdL sets which value the scanned glucose-unit line is forced to; f supplies
        /// the localized strings for the message dialogs.
        /// </summary>
        public FormBarcodeScan(bool gluUnitIsMgPerdL, FormInitial f)
        {
            this.gluUnitIsMgPerdL = gluUnitIsMgPerdL;
            formInitial = f;
            InitializeComponent();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Sound.Silent = silent;
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Saves the previous setting and mutes sound for the duration of the scan, then focuses
        /// the input box so scanner keystrokes land there.
        /// </summary>
        private void FormBarcodeScan_Load(object sender, EventArgs e)
        {
            silent = Sound.Silent;
            Sound.Silent = true;
            if (Left != 100)
                Location = new Point(100, 0);
            tbBarcodeScanner.Focus();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Sound.Silent = silent;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void FormBarcodeScan_GotFocus(object sender, EventArgs e)
        {
            tbBarcodeScanner.Focus();
        }
        /// <summary>
        /// Each time the box gains focus it is emptied, so a new scan starts from an empty buffer.
        /// </summary>
        private void tbBarcodeScanner_GotFocus(object sender, EventArgs e)
        {
            tbBarcodeScanner.Text = "";
        } 
        /// <summary>
        /// Snaps the form back to the shared background location whenever it is moved.
        /// </summary>
        private void FormBarcodeScan_LocationChanged(object sender, EventArgs e)
        {
            if (!Location.Equals(CommonConstants.BackGroundLocation))
                Location = CommonConstants.BackGroundLocation;
        }

        private void tbBarcodeScanner_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Parsing starts only once more than 380 characters have arrived and the end
                // marker is present; until then the handler does nothing.
                if (tbBarcodeScanner.Text.Length > 380 && tbBarcodeScanner.Text.Contains("BARCODE SCAN END"))
                {
                    string aLine = "";
                    StringBuilder sb = new StringBuilder();

                    int pos = tbBarcodeScanner.Text.IndexOf((CR));
                    int start = 0;
                    
                    // Walks the text line by line, assuming each CR is followed by one LF. For
                    // "A\r\nB\r\n\r\nBARCODE SCAN END\r\n" it reads A (next start 3), then B
                    // (start 6, which is a CR, so it skips the blank line to 8), then the marker.
                    while (pos > 0)
                    {
                        aLine = tbBarcodeScanner.Text.Substring(start, pos - start);

                        if (aLine != "")
                        {
                            sb.AppendLine(aLine);
                            if (aLine == "BARCODE SCAN END")
                            {
                                // Clearing the box re-enters this handler with empty text, which
                                // the length check ignores.
                                tbBarcodeScanner.Text = "";
                                break;
                            }
                        }

                        start = pos + 2; 
                        if (tbBarcodeScanner.Text[start] == CR)
                            start += 2;

                        pos = tbBarcodeScanner.Text.IndexOf((CR), start);
                    }

                    // If the marker was not found as a whole line, nothing is processed and the
                    // text stays for further keystrokes.
                    if (aLine != "BARCODE SCAN END")
                        return;
                    // AppendLine ended every line with a newline, so splitting on LF and trimming
                    // CR gives the lines back, plus an empty final entry.
                    string[] aList = sb.ToString().Split('\n');
                    // Each batch is parsed from the waiting state, so only lines after the header
                    // are collected.
                    rowCounter = -1;
                    foreach (string str in aList)
                    {
                        ProcessBarcodeStrings(str.Trim('\r'));
                    }
                }

            }
            catch
            {
                // Any exception while slicing the text, such as reading past its end, drops the
                // buffer and asks the user to retry.
                tbBarcodeScanner.Text = "";

                FormYesNo.ShowDialog(formInitial.LocRM.GetString("strPleaseRetry"));
                return;
            }

        }
        
        /// <summary>
        /// Feeds one line into the parser; rowCounter carries the state from line to line, so lines
        /// must arrive in scan order.
        /// </summary>
        private void ProcessBarcodeStrings(string aLine)
        {
            try
            {
                if (rowCounter < 0) //START NOMINAL CONTROL LEVELS
                {
                    // The header match ignores case; lines before it are discarded.
                    if (aLine.ToUpper().Equals("NOMINAL CONTROL LEVELS"))
                    {
                        rowCounter = 0;
                        lblScanStrings.Text = "";
                        readStrings.Clear();
                        return;
                    }

                }
                else
                {
                    aLine = aLine.Replace(")", "="); //This change is device specific
                    aLine = aLine.Replace("?","_"); //This change is device specific
                    aLine = aLine.Replace("´", "=" );
                    aLine = aLine.Replace("å", "[");
                    aLine = aLine.Replace("¨", "");
                    // The tests run in this order, so a line holding both LOW and NORMAL becomes
                    // [Low]; for these three the line's own text is not kept.
                    if (aLine.ToUpper().IndexOf("LOW") > -1)
                    {
                        readStrings.Add("[Low]");
                    }
                    else if (aLine.ToUpper().IndexOf("NORMAL") > -1)
                    {
                        readStrings.Add("[Normal]");
                    }
                    else if (aLine.ToUpper().IndexOf("ELEVATED") > -1)
                    {
                        readStrings.Add("[Elevated]");
                    }
                    else if (aLine.ToUpper().IndexOf("GLUCOSEUNITISMG_PER_DL") > -1)
                    {

                        // Forces the flag to the configured unit: with gluUnitIsMgPerdL false,
                        // GLUCOSEUNITISMG_PER_DL=1 becomes =0. The earlier ")" and "?"
                        // replacements let a scanned "GlucoseUnitIsMg?per?dL)1" match here.
                        // Replace changes every =1 in the line.
                        if (aLine.IndexOf("=1") > -1)
                        {
                            if (!gluUnitIsMgPerdL)
                                aLine = aLine.Replace("=1", "=0");
                        }
                        else if (aLine.IndexOf("=0") > -1)
                        {
                            if (gluUnitIsMgPerdL)
                                aLine = aLine.Replace("=0", "=1");
                        }

                        readStrings.Add(aLine);
                    }

                    else if (aLine.ToUpper().IndexOf("BARCODE SCAN END") > -1) //END NOMINAL CONTROL LEVELS
                    {
                        // At the end marker the label is rebuilt from all collected entries, each
                        // followed by CRLF.
                        lblScanStrings.Text = "";

                        foreach (string str2 in readStrings)
                        {
                            lblScanStrings.Text += (str2 + "\r\n");
                        }

                        // The increment below leaves rowCounter at 0 after this reset; TextChanged
                        // sets it to -1 again before the next batch.
                        rowCounter = -1;
                    }
                    else
                    {
                        readStrings.Add(aLine);
                    }
                    rowCounter++;
                }
            }
            finally
            {
                aLine = "";
                // Returns focus to the box after every line so further scanner input is captured.
                tbBarcodeScanner.Focus();
            }
        }

        private void FormBarcodeScan_Activated(object sender, EventArgs e)
        {
            tbBarcodeScanner.Focus();
        }
       
        /// <summary>
        /// Lets the user discard a partial scan by double-clicking, followed by a localized
        /// message.
        /// </summary>
        private void tbBarcodeScanner_DoubleClick(object sender, EventArgs e)
        {
            tbBarcodeScanner.Text = "";
            FormYesNo.ShowDialog(formInitial.LocRM.GetString("strScannerReset"));
        }

        private void FormBarcodeScan_Enter(object sender, EventArgs e)
        {
            tbBarcodeScanner.Clear();
        }
    }
}
