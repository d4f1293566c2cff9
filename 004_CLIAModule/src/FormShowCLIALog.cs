/*
 * Shows the CLIA log as a list of lines, last entry first, in a borderless 800x600 form that snaps
 * back to the screen origin whenever it is moved. The same class, built with details set to true,
 * shows the fields of one selected line as labeled rows. A one-second timer reports activity to
 * the owning FormCLIA and closes the form after 120 seconds without activity (60 seconds in the
 * details view). Copy writes the shown rows to SD and USB folders when they exist. Clear, enabled
 * only for administrators, asks for confirmation, offers a copy, then overwrites the log file with
 * a single "cleared" entry and reloads the list.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MILEDEX.WinCEControls;
using MILEDEX.OSAccess;
using System.IO;
using MILEDEX.Common;

namespace CLIAModule
{
    public class FormShowCLIALog : Form
    {
        /// <summary>
        /// Used for the list view, where up to 30 rows must fit.
        /// </summary>
        private Font SmallFont = new Font("Arial", 10, FontStyle.Regular);
        /// <summary>
        /// Used for the details view, which shows only a few labeled rows.
        /// </summary>
        private Font LargeFont = new Font("Arial", 16, FontStyle.Regular);
        private ColoredButton btnCancel;
        private ListBoxOwnerDrawn lbCLIALog;
        private ColoredButton btnDetails;
        private Label lblHeader;
        /// <summary>
        /// True when this instance is the details view for one line. It selects the font and the
        /// timeout, and it makes FillListBox skip reading the log.
        /// </summary>
        private bool Details;
        /// <summary>
        /// In the list view this enables Clear. It also stops DoClose from sending the closing
        /// notice to the owner.
        /// </summary>
        private bool Administer;
        private ColoredButton btnCopy;
        /// <summary>
        /// Copy writes to the SD card only when this folder exists at the time of the copy.
        /// </summary>
        private const string SDMEM = @"C:\PELNOVIK\SDMEMORY\";
        private ColoredButton btnClear;
        /// <summary>
        /// Reset by list clicks, selection changes, Details, Copy and Clear, and compared against
        /// the timeout on each tick.
        /// </summary>
        private DateTime lastTimeActive = DateTime.Now;
        private TimeSpan theDelayBeforeClosing;
        private Timer theTimer = new Timer();
        private FormCLIA formCLIA;
        /// <summary>
        /// Written as the third field when the log is cleared. The details view treats a
        /// three-field line with exactly this text as a Create entry.
        /// </summary>
        private const string CLIA_LOG_CLEARED = "CLIA log cleared";

        /// <summary>
        /// The timer starts here rather than on Load, so the inactivity countdown starts when the
        /// object is created.
        /// </summary>
        public FormShowCLIALog(FormCLIA aForm, string label, bool details, bool administer)
        {
            InitializeComponent();
            lblHeader.Text = label;
            Details = details;
            
            if (Details)
                theDelayBeforeClosing = TimeSpan.FromSeconds(60);
            else
                theDelayBeforeClosing = TimeSpan.FromSeconds(120);

            Administer = administer;
            formCLIA = aForm;
            theTimer.Interval = 1000;
            theTimer.Tick += new EventHandler(theTimer_Tick);
            theTimer.Enabled = true;
            // In the list view only administrators can clear. The details view keeps the designer
            // state here, and its creator hides Clear instead.
            if (!details)
					 btnClear.Enabled = Administer;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormShowCLIALog));
            this.btnCancel = new MILEDEX.WinCEControls.ColoredButton();
            this.btnDetails = new MILEDEX.WinCEControls.ColoredButton();
            this.lbCLIALog = new MILEDEX.WinCEControls.ListBoxOwnerDrawn();
            this.lblHeader = new System.Windows.Forms.Label();
            this.btnCopy = new MILEDEX.WinCEControls.ColoredButton();
            this.btnClear = new MILEDEX.WinCEControls.ColoredButton();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.BackColorControl = null;
            this.btnCancel.Blink = 0;
            this.btnCancel.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnCancel.Font = new System.Drawing.Font("Arial", 15.75F);
            this.btnCancel.LastControl = null;
            this.btnCancel.Location = new System.Drawing.Point(696, 564);
            this.btnCancel.MultipleLines = false;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.NextControl = null;
            this.btnCancel.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.NormalImage")));
            this.btnCancel.PressedImage = null;
            this.btnCancel.RepeatKey = false;
            this.btnCancel.Size = new System.Drawing.Size(99, 33);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Close";
            this.btnCancel.Transparent = true;
            this.btnCancel.Type = MILEDEX.WinCEControls.KeyType.OK;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnDetails
            // 
            this.btnDetails.BackColorControl = null;
            this.btnDetails.Blink = 0;
            this.btnDetails.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnDetails.Font = new System.Drawing.Font("Arial", 15.75F);
            this.btnDetails.LastControl = null;
            this.btnDetails.Location = new System.Drawing.Point(306, 564);
            this.btnDetails.MultipleLines = false;
            this.btnDetails.Name = "btnDetails";
            this.btnDetails.NextControl = null;
            this.btnDetails.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnDetails.NormalImage")));
            this.btnDetails.PressedImage = null;
            this.btnDetails.RepeatKey = false;
            this.btnDetails.Size = new System.Drawing.Size(99, 33);
            this.btnDetails.TabIndex = 4;
            this.btnDetails.Text = "Details";
            this.btnDetails.Transparent = true;
            this.btnDetails.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnDetails.Click += new System.EventHandler(this.btnDetails_Click);
            // 
            // lbCLIALog
            // 
            this.lbCLIALog.BackColor = System.Drawing.Color.White;
            this.lbCLIALog.BorderColor = System.Drawing.Color.Black;
            this.lbCLIALog.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbCLIALog.Font = new System.Drawing.Font("Arial", 12F);
            this.lbCLIALog.ForeColor = System.Drawing.Color.Black;
            this.lbCLIALog.Indicator = MILEDEX.WinCEControls.IndicatorEnum.None;
            this.lbCLIALog.InhibitIndexChangeDelegate = false;
            this.lbCLIALog.Location = new System.Drawing.Point(1, 40);
            this.lbCLIALog.LoosingFocus = false;
            this.lbCLIALog.MarkedIndex = -1;
            this.lbCLIALog.MaxShownItems = 31;
            this.lbCLIALog.Name = "lbCLIALog";
            this.lbCLIALog.OriginalWidth = 738;
            this.lbCLIALog.SelectedIndex = -1;
            this.lbCLIALog.Silent = true;
            this.lbCLIALog.Size = new System.Drawing.Size(738, 517);
            this.lbCLIALog.TabIndex = 3;
            this.lbCLIALog.Text = "listBoxOwnerDrawn1";
            this.lbCLIALog.SelectedIndexChanged += new System.EventHandler(this.lbCLIALog_SelectedIndexChanged);
            this.lbCLIALog.Click += new System.EventHandler(this.lbCLIALog_Click);
            // 
            // lblHeader
            // 
            this.lblHeader.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Regular);
            this.lblHeader.Location = new System.Drawing.Point(0, 0);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new System.Drawing.Size(800, 32);
            this.lblHeader.TabIndex = 2;
            this.lblHeader.Text = "CLIA Log";
            this.lblHeader.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // btnCopy
            // 
            this.btnCopy.BackColorControl = null;
            this.btnCopy.Blink = 0;
            this.btnCopy.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnCopy.Font = new System.Drawing.Font("Arial", 15.75F);
            this.btnCopy.LastControl = null;
            this.btnCopy.Location = new System.Drawing.Point(436, 564);
            this.btnCopy.MultipleLines = false;
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.NextControl = null;
            this.btnCopy.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnCopy.NormalImage")));
            this.btnCopy.PressedImage = null;
            this.btnCopy.RepeatKey = false;
            this.btnCopy.Size = new System.Drawing.Size(99, 33);
            this.btnCopy.TabIndex = 1;
            this.btnCopy.Text = "Copy";
            this.btnCopy.Transparent = true;
            this.btnCopy.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // btnClear
            // 
            this.btnClear.BackColorControl = null;
            this.btnClear.Blink = 0;
            this.btnClear.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnClear.Font = new System.Drawing.Font("Arial", 15.75F);
            this.btnClear.LastControl = null;
            this.btnClear.Location = new System.Drawing.Point(566, 564);
            this.btnClear.MultipleLines = false;
            this.btnClear.Name = "btnClear";
            this.btnClear.NextControl = null;
            this.btnClear.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnClear.NormalImage")));
            this.btnClear.PressedImage = null;
            this.btnClear.RepeatKey = false;
            this.btnClear.Size = new System.Drawing.Size(99, 33);
            this.btnClear.TabIndex = 0;
            this.btnClear.Text = "Clear";
            this.btnClear.Transparent = true;
            this.btnClear.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // FormShowCLIALog
            // 
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.ControlBox = false;
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.btnCopy);
            this.Controls.Add(this.lblHeader);
            this.Controls.Add(this.lbCLIALog);
            this.Controls.Add(this.btnDetails);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormShowCLIALog";
            this.Text = "FormShowCLIALog";
            this.Load += new System.EventHandler(this.FormShowCLIALog_Load);
            this.LocationChanged += new System.EventHandler(this.FormShowCLIALog_LocationChanged);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormShowCLIALog_MouseDown);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// FillListBox fill the CLIA log in a listbox
        /// </summary>
        private void FillListBox()
        {
            // The details view does not read the log. Its rows are added by btnDetails_Click
            // before ShowDialog, so Load only changes the font.
            if (!Details) // no details
                try
                {
                    // Any exception while loading is swallowed by the empty catch, which leaves
                    // whatever rows were added before the failure.
                    lbCLIALog.Font = SmallFont;
                    // Overrides the designer value of 31 for the smaller font.
                    lbCLIALog.MaxShownItems = 30;
                    lbCLIALog.Items.Clear();
                    string[] CLIALog = CLIA.GetCLIALog();
                    // Walks the array backwards, so the last element shows first. For example, a
                    // log returned as a, b, c is listed as c, b, a.
                    for (int i = CLIALog.Length - 1; i >= 0; i--)
                    {
                        lbCLIALog.Items.Add(CLIALog[i]);
                    }
                    // Selects the top row so Details has an item to open without the user tapping
                    // first.
                    if (lbCLIALog.Items.Count > 0)
                        lbCLIALog.SelectedIndex = 0;
                }
                catch
                {
                }
            else
            {
                lbCLIALog.Font = LargeFont;
            }
        }

        private void FormShowCLIALog_Load(object sender, EventArgs e)
        {
            // The list is filled on Load, after the constructor has set Details.
            FillListBox();
        }

        /// <summary>
        /// DoClose closes the form and resumes the form
        /// </summary>
        private void DoClose()
        {
            // The timer is stopped first so no later tick can reach DoClose a second time.
            theTimer.Enabled = false;
            // Re-enables the owner's view button, which is expected to have been disabled while
            // this form is open.
            formCLIA.ViewCLIALogButtonEnable(true);
            Close();
            // Only a non-administrator list view notifies the owner. Details instances are always
            // built with Details true, so they never send this notice.
            if (!Details && !Administer)
            {
                formCLIA.SendShowCLIALogClosing();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DoClose();
        }

        /// <summary>
        /// AnalyseLine analyses a line of the CLIA log
        /// </summary>
        /// <param name="aLine">line to analyse</param>
        /// <returns>string array containing the fields in the line</returns>
        private string[] AnalyseLine(string aLine)
        {
            // Fields are the odd-indexed pieces between double quotes. For example, "t","u","x"
            // splits into 7 pieces, 7/2 gives 3 fields, and indices 1, 3 and 5 yield t, u, x. A
            // line with no quotes gives 1 piece and therefore zero fields.
            string[] substrings = aLine.Split('\"');
            string[] editedLine = new string[substrings.Length / 2];
            for (int i = 0; i < editedLine.Length; i++)
            {
                editedLine[i] = substrings[2 * i + 1].TrimEnd('\"');
                editedLine[i] = editedLine[i].TrimStart('\"');
            }
            return editedLine;
        }

        private void lbCLIALog_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            lastTimeActive = DateTime.Now;
            // Details is shown only while a row is selected, because btnDetails_Click needs
            // SelectedItem.
            if (lbCLIALog.SelectedIndex >= 0)
            {
                btnDetails.Visible = true;
            }
            else
            {
                btnDetails.Visible = false;
            }
        }

        private void btnDetails_Click(object sender, EventArgs e)
        {
            lastTimeActive = DateTime.Now;
            // Guards against clicks that arrive while no row is selected.
            if (lbCLIALog.SelectedIndex >= 0)
            {
                // The nested instance uses details true and administer false, so it gets the 60
                // second timeout, skips loading the log and sends no closing notice. The using
                // block disposes it after the modal dialog returns.
                using (FormShowCLIALog frmDetails = new FormShowCLIALog(formCLIA, "CLIA log item details", true, false))
                {
                    string[] Fields = AnalyseLine(lbCLIALog.SelectedItem.ToString());
                    string strText;
                    CLIALogType LogType = CLIALogType.Other;
                    // The field count decides the entry type. Three fields mean Create if the
                    // third is the cleared text, otherwise SwitchOfReagentAndCalibrator. Four
                    // fields mean Event. Fifteen fields mean Control if the last field is
                    // non-empty, otherwise NormalAndBatch. Any other count stays Other.
                    switch (Fields.Length)
                    {
                        case 3:
                            if (Fields.Length > 2)
                            {
                                if (Fields[2].Equals(CLIA_LOG_CLEARED))
                                {
                                    LogType = CLIALogType.Create;
                                }
													 else
												    {
													   LogType = CLIALogType.SwitchOfReagentAndCalibrator;
												    }
                            }
                            // The visible row count is set to match the number of labeled rows
                            // expected for each type.
                            frmDetails.lbCLIALog.MaxShownItems = 5;
                            break;
                        case 4:
                            LogType = CLIALogType.Event;
                            frmDetails.lbCLIALog.MaxShownItems = 6;
                            break;
                        case 15:
                            LogType = CLIALogType.NormalAndBatch;
                            if (Fields[Fields.Length - 1] != "")
                            {
                                LogType = CLIALogType.Control;
                            }
                            frmDetails.lbCLIALog.MaxShownItems = 20;
                            break;

                    }
                    // Each field index is mapped to a label that depends on the entry type. An
                    // empty label suppresses the row. For a 15-field Control entry, indices 5 and
                    // 12 are hidden and index 14 shows as Control evaluation. For NormalAndBatch,
                    // index 14 is hidden instead.
                    for (int i = 0; i < Fields.Length; i++)
                    {
                        switch (i)
                        {
                            case 0:
                                strText = "Log time";
                                break;
                            case 1:
                                strText = "User ID";
                                break;
                            case 2:
                                switch (LogType)
                                {
                                    case CLIALogType.Create:
                                    case CLIALogType.SwitchOfReagentAndCalibrator:
                                    case CLIALogType.Event:
                                        strText = "Action";
                                        break;
                                    default:
                                        strText = "AlleLia ID";
                                        break;
                                }
                                break;
                            case 3:
                                if (LogType == CLIALogType.Event)
                                {
                                    strText = "Event text";
                                }
                                else
                                {
                                    strText = "Vial position";
                                }
                                break;
                            case 4:
                                if (LogType == CLIALogType.Control)
                                {
                                    strText = "Sample type";
                                }
                                else
                                {
                                    strText = "Patient ID";
                                }
                                break;
                            case 5:
                                if (LogType == CLIALogType.Control)
                                    strText = "";
                                else
                                    strText = "Last name";
                                break;
                            case 6:
                                strText = "Analyte";
                                break;
                            case 7:
                                if (LogType == CLIALogType.Control)
                                    strText = "Control type";
                                else
                                    strText = "Catheter";
                                break;
                            case 8:
                                strText = "Original date/time";
                                break;
                            case 9:
                                strText = "Date/time";
                                break;
                            case 10:
                                strText = "Concentration";
                                break;
                            case 11:
                                strText = "Unit";
                                break;
                            case 12:
                                if (LogType == CLIALogType.Control)
                                    strText = "";
                                else
                                    strText = "Vial ID";
                                break;
                            case 13:
                                strText = "Analysis Result";
                                break;
                            case 14:
                                if (LogType == CLIALogType.Control)
                                    strText = "Control evaluation";
                                else
                                    strText = "";
                                break;
                            // Reached only for indices above 14, which can occur only for Other
                            // entries with more than 15 fields.
                            default:
                                strText = "???";
                                break;
                        }
                        // Rows with an empty label are skipped, so hidden fields leave no gap.
                        if (strText != "")
                            frmDetails.lbCLIALog.Items.Add(string.Format("{0} = {1}\n", strText, Fields[i]));
                    }
                    frmDetails.lbCLIALog.Items.Add("");
                    // The details view hides every button except Close, so it only ever offers
                    // reading and closing.
                    frmDetails.btnDetails.Visible = false;
                    frmDetails.btnCopy.Visible = false;
                    frmDetails.btnClear.Visible = false;
                    // The disabled list makes the rows display only. Its clicks never reset
                    // lastTimeActive, so the details view closes 60 seconds after it was created.
                    frmDetails.lbCLIALog.Enabled = false;
                    frmDetails.ShowDialog();
                }
            }
        }

        private void lbCLIALog_Click(object sender, EventArgs e)
        {
            lastTimeActive = DateTime.Now;
        }

        /// <summary>
        /// DoCopy copies the log file
        /// </summary>
        /// <returns>true if successful</returns>
        private bool DoCopy()
        {
            // The SD and USB targets are tried independently, and a missing folder is skipped
            // without counting as a failure. Each target receives a file named CLIALog.txt holding
            // the displayed rows, in displayed order (last entry first), rather than a copy of the
            // log file itself.
            bool CopiedSomething = false;
            bool OkSD = true;
            bool OkUSB = true;
            lastTimeActive = DateTime.Now;
            try
            {
                if (Directory.Exists(SDMEM))
                {
                    using (StreamWriter Outfile = new StreamWriter(Path.Combine(SDMEM,
                       Path.GetFileName(@"C:\PELNOVIK\MCU\CLIA\CLIALog.txt"))))
                    {
                        // Each list item is cast to string by the foreach.
                        foreach (string Line in lbCLIALog.Items)
                        {
                            Outfile.WriteLine(Line);
                        }
                    }
                    CopiedSomething = true;
                }
            }
            catch
            {
                OkSD = false;
            }
            try
            {
                if (Directory.Exists(CommonConstants.USB_STORE))
                {
                    using (StreamWriter Outfile = new StreamWriter(Path.Combine(CommonConstants.USB_STORE,
                       Path.GetFileName(@"C:\PELNOVIK\MCU\CLIA\CLIALog.txt"))))
                    {
                        foreach (string Line in lbCLIALog.Items)
                        {
                            Outfile.WriteLine(Line);
                        }
                    }
                    CopiedSomething = true;
                }
            }
            catch
            {
                OkUSB = false;
            }
            // Success is reported only when at least one target was written and neither target
            // threw. If neither folder exists, the message is "Copy failed" with no reason line.
            if (CopiedSomething & OkUSB & OkSD)
            {
                FormYesNo.ShowDialog("CLIA log file has been copied to external media");
            }
            else
            {
                string strText = "";
                if (!OkUSB)
                {
                    strText = "Failed USB access\n";
                }
                if (!OkSD)
                {
                    strText += "Failed SD Card access\n";
                }
                FormYesNo.ShowDialog("Copy failed\n" + strText);
            }
            // Returns true if any target was written, even if the other target failed.
            return CopiedSomething;
        }

        private void btnCopy_Click(object sender, EventArgs e)
        {
            DoCopy();
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            lastTimeActive = DateTime.Now;
            // Nothing is changed unless the first question is answered Yes.
            if (FormYesNo.ShowDialog("Really want to clear the CLIA log file", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                bool Again = true;
                // The copy question repeats while the copy writes nothing at all. Answering No
                // ends the loop, and the log is then cleared without a copy.
                while (Again)
                {
                    if (FormYesNo.ShowDialog("Want to copy before clearing the log file", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        Again = !DoCopy();
                    }
                    else
                        Again = false;
                }
                try
                {
                    // Passing false overwrites the file. The single new line uses the quoted comma
                    // format that AnalyseLine parses, so the details view shows it as a
                    // three-field Create entry.
                    using (StreamWriter Outfile = new StreamWriter(@"C:\PELNOVIK\MCU\CLIA\CLIALog.txt", false))
                    {
                        Outfile.WriteLine(String.Format("\"{0}\",\"{1}\",\"{2}\"",
                           DateTime.Now.ToString(),
                           formCLIA.AdministratorName,
                           CLIA_LOG_CLEARED));
                    }
                }
                catch
                {
                    FormYesNo.ShowDialog("Unable to create the CLIA log file");
                }
                // Reloads the list so it shows the new single entry.
                FillListBox();
            }
        }

        private void theTimer_Tick(object sender, EventArgs e)
        {
            // Runs once per second while the form is open, whether or not the user does anything.
            formCLIA.RecordActivity(true);
            // For example, a list view last active at 10:00:00 closes on the first tick after
            // 10:02:00.
            if (lastTimeActive.Add(theDelayBeforeClosing) < DateTime.Now)
            {
                theTimer.Enabled = false;
                DoClose();
            }
        }

			/// <summary>
        /// Form cannot be moved 
        /// </summary>
        private void FormShowCLIALog_MouseDown(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Form cannot be moved 
        /// </summary>
        private void FormShowCLIALog_LocationChanged(object sender, EventArgs e)
        {
            // Together with the empty MouseDown handler, this keeps the form fixed at the screen
            // origin.
            Point screenPos = new Point(0, 0);

            // Location is written only when it differs, so resetting it does not keep raising
            // LocationChanged.
            if (Location != screenPos)
                Location = screenPos;
        }
    }
}
