/*
 * Shows a single shared, static FormYesNo instance as the program's message box. The static
 * ShowDialog overloads set its caption, message and button set, show it modally and return the
 * DialogResult of the button pressed. Show displays the same instance without buttons and without
 * blocking. A WinForms timer fills a progress bar that counts down and cancels a modal dialog once
 * showDialogTime milliseconds have passed. showDialogTime is a static shared by every call, and
 * StopTimer sets it back to 20000 after each dialog. InvokeShowDialog queues text and runs the
 * display on the thread that owns aFormToInvokeOn.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using MILEDEX.WinCEControls;

namespace MILEDEX.Common
{
    public class FormYesNo : System.Windows.Forms.Form
    {
        public delegate void UpdateTimeHandler(string s);

        /// <summary>
        /// Form to re-enable and bring forward in CloseUp; CloseUp clears it after use.
        /// </summary>
        private System.Windows.Forms.Form SendingForm = null;
        /// <summary>
        /// Countdown length in milliseconds for the next dialog. Callers and StartTimer(int)
        /// overwrite it, and StopTimer resets it to SHOW_DIALOG_TIMEOUT, so a custom value lasts
        /// for one dialog only.
        /// </summary>
        public static int showDialogTime = 20000;
        /// <summary>
        /// Symbol mode read by SetLabelTypeText. ShowDialog sets it just before Activate and
        /// restores Dynamic right after, so a caller's choice affects one dialog only.
        /// </summary>
        private static LabelType theLabelType = LabelType.Dynamic;
        /// <summary>
        /// True while the form is shown modally; timer1_Tick only counts down when it is true.
        /// </summary>
        private static bool ShowDialogType = false;
        public static object locker = new object();
        public static bool _initialized = false;
        /// <summary>
        /// FIFO of texts waiting for InvokedShowDialog; every access is done under lock on the list
        /// itself.
        /// </summary>
        static ArrayList texts = new ArrayList();
        private const int CAPTION_HEIGHT = 34;
        private const int BORDER_WIDTH = 12;
        private const int YMARGIN = 8;
        /// <summary>
        /// Row height and fixed extra height used by the auto-size overload: height = rows * 24 +
        /// 130.
        /// </summary>
        static int theRowHeight = 24;
        static int theRowOffset = 130;
        const int SHOW_DIALOG_TIMEOUT = 20000;
        private System.Windows.Forms.MessageBoxButtons msgBoxButtons = MessageBoxButtons.OK;
        /// <summary>
        /// The one instance every static method works on, created when the class is first used.
        /// </summary>
        private static FormYesNo theFormYesNo = new FormYesNo();

        public static Form aFormToInvokeOn = null;

        private System.ComponentModel.IContainer components;
        private MILEDEX.WinCEControls.ColoredButton coloredButtonOK;
        private MILEDEX.WinCEControls.ColoredButton coloredButtonYes;
        private MILEDEX.WinCEControls.ColoredButton coloredButtonCancel;
        private MILEDEX.WinCEControls.ColoredButton coloredButtonNo;
        private System.Windows.Forms.Timer timerYesNo;
        private System.Windows.Forms.Label labelType;
        private System.Windows.Forms.Label labelYesNoCancel;
        private Panel panelText;
        private Panel panelButtons;
        private ProgressBar progressBarTimer;
        private static DateTime theShowTime;

        public FormYesNo()
        {
            InitializeComponent();
        }

        public void StopTimer()
        {
            if (timerYesNo == null) return;
            progressBarTimer.Visible = false;
            timerYesNo.Tick -= new EventHandler(timer1_Tick);
            timerYesNo.Stop();
            // Puts the shared timeout back to the default so the next dialog does not inherit a
            // caller's custom value.
            showDialogTime = FormYesNo.SHOW_DIALOG_TIMEOUT;
        }

        public void StartTimer()
        {
            if (timerYesNo == null) return;
            progressBarTimer.Visible = true;
            progressBarTimer.Value = 100;
            // The Tick handler is attached here, and StopTimer detaches one subscription.
            timerYesNo.Tick += new EventHandler(timer1_Tick);
            timerYesNo.Start();
        }

        public void StartTimer(int timeout)
        {
            if (timerYesNo == null) return;
            // Zero or negative timeouts keep the current showDialogTime.
            if (timeout > 0)
                showDialogTime = timeout;
            progressBarTimer.Visible = true;
            progressBarTimer.Value = 100;
            timerYesNo.Tick += new EventHandler(timer1_Tick);
            timerYesNo.Start();
        }

        /// <summary>
        /// Chooses the symbol shown beside the buttons; in Dynamic mode the caller's default is
        /// used ("!" for OK, "?" for Yes/No).
        /// </summary>
        private void SetLabelTypeText(string theDefault)
        {
            switch (theLabelType)
            {
                case LabelType.ExclamationMark:
                    labelType.Text = "!";
                    break;
                case LabelType.QuestionMark:
                    labelType.Text = "?";
                    break;
                case LabelType.None:
                    labelType.Text = "";
                    break;
                case LabelType.Dynamic:
                    labelType.Text = theDefault; ;
                    break;
            }
        }

        /// <summary>
        /// Used by the non-modal Show: hides all four buttons, clears the symbol and lays the form
        /// out again.
        /// </summary>
        private void Activate(bool anyButtonVisible)
        {
            coloredButtonCancel.Visible = false;
            coloredButtonOK.Visible = false;
            coloredButtonYes.Visible = false;
            coloredButtonNo.Visible = false;
            SetLabelTypeText("");
            FormYesNo_Resize(this, new EventArgs());
        }


        /// <summary>
        /// Makes only the buttons for mbButtons visible and remembers mbButtons for
        /// FormYesNo_Resize. AbortRetryIgnore shows only OK and starts no countdown; OK,
        /// YesNoCancel and every other value start the timer with showDialogTime.
        /// </summary>
        private void Activate(MessageBoxButtons mbButtons)
        {
            msgBoxButtons = mbButtons;
            switch (mbButtons)
            {
                case MessageBoxButtons.AbortRetryIgnore:
                    coloredButtonCancel.Visible = false;
                    coloredButtonOK.Visible = true;
                    coloredButtonYes.Visible = false;
                    coloredButtonNo.Visible = false;
                    SetLabelTypeText("!");
                    break;
                case MessageBoxButtons.OK:
                    coloredButtonCancel.Visible = false;
                    coloredButtonOK.Visible = true;
                    coloredButtonYes.Visible = false;
                    coloredButtonNo.Visible = false;
                    SetLabelTypeText("!");
                    StartTimer(showDialogTime);
                    break;
                case MessageBoxButtons.YesNoCancel:
                    coloredButtonCancel.Visible = true;
                    coloredButtonOK.Visible = false;
                    coloredButtonYes.Visible = true;
                    coloredButtonNo.Visible = true;
                    SetLabelTypeText("?");
                    StartTimer(showDialogTime);
                    break;
                default:
                    coloredButtonCancel.Visible = false;
                    coloredButtonOK.Visible = false;
                    coloredButtonYes.Visible = true;
                    coloredButtonNo.Visible = true;
                    SetLabelTypeText("?");
                    StartTimer(showDialogTime);
                    break;
            }
            FormYesNo_Resize(this, new EventArgs());
        }

        public static DialogResult ShowDialog(string text)
        {
            return ShowDialog(text, "AlleLia", MessageBoxButtons.OK, LabelType.Dynamic);
        }

        /// <summary>
        /// The OK click stops the timer and resets showDialogTime. StartTimer(timeout) then stores
        /// a positive timeout, so the Activate(OK) that follows counts down with it.
        /// </summary>
        public static DialogResult ShowDialog(string text, int timeout)
        {
            if (theFormYesNo == null)
            {
                theFormYesNo = new FormYesNo();
            }
            theFormYesNo.coloredButtonOK_Click(null, EventArgs.Empty);
            theFormYesNo.StartTimer(timeout);
            return ShowDialog(text, "AlleLia", MessageBoxButtons.OK, LabelType.Dynamic);
        }

        /// <summary>
        /// Runs on the UI thread and takes the oldest queued text. A showDialogTime still equal to
        /// the default gives a plain OK dialog. Any other value routes through AbortRetryIgnore,
        /// which shows OK without a countdown.
        /// </summary>
        static void InvokedShowDialog(object obj, EventArgs e)
        {
            string s;
            lock (texts)
            {
                s = texts[0] as string;
                texts.RemoveAt(0);
            }
            if (showDialogTime == FormYesNo.SHOW_DIALOG_TIMEOUT)
            {
                ShowDialog(s);
                return;
            }
            ShowDialog(s, MessageBoxButtons.AbortRetryIgnore);
        }

        public static void InvokeShowDialog(string text, int showTime)
        {
            lock (texts)
            {
                texts.Add(text);
            }
            // Set before Invoke so InvokedShowDialog can read it to choose the dialog style.
            showDialogTime = showTime;
            EventHandler aHandler = new EventHandler(InvokedShowDialog);
            // Control.Invoke runs the handler on the thread that owns aFormToInvokeOn and blocks
            // the caller until the dialog closes. Before the main form is set (start-up) the
            // dialog is shown directly on the calling thread.
            if (aFormToInvokeOn != null)
                aFormToInvokeOn.Invoke(aHandler);
            else
                aHandler(null, EventArgs.Empty);
        }

        public static void InvokeShowDialog(string text)
        {
            InvokeShowDialog(text, FormYesNo.SHOW_DIALOG_TIMEOUT);
        }

        public static DialogResult ShowDialog(string text, string text2)
        {
            return ShowDialog(text, text2, MessageBoxButtons.OK, LabelType.Dynamic);
        }

        public static DialogResult ShowDialog(string text, MessageBoxButtons mbButtons)
        {
            return ShowDialog(text, "AlleLia", mbButtons, LabelType.Dynamic);
        }

        public static DialogResult ShowDialog(string text, string text2, MessageBoxButtons mbButtons)
        {
            return ShowDialog(text, text2, mbButtons, LabelType.Dynamic);
        }

        /// <summary>
        /// Core modal path. It copies the message to the clipboard, configures the buttons, records
        /// theShowTime for the countdown and LostFocus, then blocks in ShowDialog. The form is
        /// hidden first because ShowDialog cannot be called on a visible form. On an exception the
        /// error is shown in a MessageBox and Cancel is returned. In every case finally stops the
        /// timer and shows the cursor.
        /// </summary>
        public static DialogResult ShowDialog(string text, string text2, MessageBoxButtons mbButtons, LabelType labelType)
        {
            try
            {
                theFormYesNo.Text = text2;

                Clipboard.SetText(text);

                theFormYesNo.labelYesNoCancel.Text = text;
                theLabelType = labelType;
                theFormYesNo.Activate(mbButtons);
                theLabelType = LabelType.Dynamic;
                theShowTime = DateTime.Now;
                FormYesNo.ShowDialogType = true;
                theFormYesNo.labelYesNoCancel.TextAlign = ContentAlignment.TopCenter;
                theFormYesNo.Visible = false;
                return theFormYesNo.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("Error in FormYesNo.ShowDialog: {0}", ex.Message));
            }
            finally
            {
                theFormYesNo.StopTimer();
                Cursor.Show();
            }
            return DialogResult.Cancel;
        }

        public static DialogResult ShowDialog(string text, MessageBoxButtons mbButtons, bool autoSize, bool rememberSize)
        {
            return ShowDialog(text, "AlleLia", mbButtons, autoSize, rememberSize);

        }

        public static DialogResult ShowDialog(string text, string text2, MessageBoxButtons mbButtons, bool autoSize, int timeout)
        {
            showDialogTime = timeout;
            return ShowDialog(text, text2, mbButtons, autoSize, true);

        }


        /// <summary>
        /// Sizes the form from the text. Line counting starts at the last line and skips trailing
        /// empty lines, but keeps empty lines between text. Example: "Hello\nWorld!!\n" gives rows
        /// 2 and max 7, so width 7*12+50 = 134 and height 2*24+130 = 178. Width is capped at 800.
        /// </summary>
        public static DialogResult ShowDialog(string text, string text2, MessageBoxButtons mbButtons, bool autoSize, bool rememberSize)
        {
            string[] s = Regex.Split(text, "\r\n|\r|\n");
            int max = 0;
            int rows = 0;
            bool different = false;
            for (int k = s.Length - 1; k >= 0; k--)
            {
                if (s[k] != "" || different)
                {
                    different = true;
                    rows++;
                    if (s[k].Length > max) max = s[k].Length;
                }
            }
            int width = max * FormYesNo.BORDER_WIDTH + 50;
            width = Math.Min(width, 800);
            int height = 100;
            int addlines = 0;
            // Lines longer than 60 characters are broken after each ". " by rebuilding the text
            // with ".\r\n" between pieces. Each extra piece adds two rows: one through s.Length
            // and one through addlines. Example: 3 pieces and 1 row give rows 1+3-1+2 = 5, so
            // height 250.
            if (max > 60)
            {
                s = text.Split(new string[] { ". " }, System.StringSplitOptions.None);
                string aString = "{0}";
                for (int t = 1; t < s.Length; t++)
                {
                    aString += ".\r\n{" + t.ToString() + "}";
                    addlines++;
                }
                text = string.Format(aString, s);
                rows = s.Length + rows - 1 + addlines;
                height = rows * FormYesNo.theRowHeight + FormYesNo.theRowOffset;
                System.Drawing.Size aSize = new System.Drawing.Size(width, height);
                return ShowDialog(text, text2, mbButtons, aSize, rememberSize);
            }
            else
            {
                height = rows * FormYesNo.theRowHeight + FormYesNo.theRowOffset;
                System.Drawing.Size aSize = new System.Drawing.Size(width, height);
                return ShowDialog(text, text2, mbButtons, aSize, rememberSize);
            }

        }

        /// <summary>
        /// Modal display at an explicit size. When rememberSize is true, the size the form had
        /// before is restored after the dialog closes, so later dialogs start from it.
        /// </summary>
        public static DialogResult ShowDialog(string text, string text2, MessageBoxButtons mbButtons, System.Drawing.Size aSize, bool rememberSize)
        {
            try
            {
                // The Cancel click's StopTimer resets showDialogTime, so the value in force before
                // it is put back for this dialog.
                int aTimeout = showDialogTime;
                // The Cancel click stops any running countdown and sets DialogResult before the
                // form is reused.
                theFormYesNo.coloredButtonCancel.DoClick();
                showDialogTime = aTimeout;
                int ww = 0, hh = 0;
                if (rememberSize)
                {
                    ww = theFormYesNo.Width;
                    hh = theFormYesNo.Height;
                }
                theFormYesNo.Width = aSize.Width;
                theFormYesNo.Height = aSize.Height;
                theFormYesNo.Text = text2;
                Clipboard.SetText(text);

                theFormYesNo.labelYesNoCancel.Text = text;
                theFormYesNo.Activate(mbButtons);
                theShowTime = DateTime.Now;
                FormYesNo.ShowDialogType = true;
                theFormYesNo.labelYesNoCancel.TextAlign = ContentAlignment.TopCenter;
                theFormYesNo.Visible = false;
                DialogResult d = theFormYesNo.ShowDialog();
                if (rememberSize)
                {
                    theFormYesNo.Width = ww;
                    theFormYesNo.Height = hh;
                }
                return d;

            }
            catch (Exception ex)
            {
                string aMessage = String.Format("Error in FormYesNo.ShowDialog: {0}", ex.Message);
                MessageBox.Show(aMessage, "AlleLia");
                LogMaster.AppendServiceLogNow(aMessage);
            }
            finally
            {
                theFormYesNo.StopTimer();
                Cursor.Show();
            }
            return DialogResult.Cancel;
        }


        public static int theWidth()
        {
            return theFormYesNo.Width;
        }

        public static int theHeight()
        {
            return theFormYesNo.Height;
        }

        public static void Size(int w, int h)
        {
            theFormYesNo.Width = w;
            theFormYesNo.Height = h;
        }

        /// <summary>
        /// Non-modal display: no buttons, no symbol and left-aligned text. ShowDialogType false
        /// makes timer1_Tick skip the countdown. Any exception is ignored.
        /// </summary>
        public static void Show(string text)
        {
            try
            {
                theFormYesNo.labelYesNoCancel.Text = text;
                theFormYesNo.Text = "AlleLia";
                FormYesNo.theLabelType = LabelType.None;
                theFormYesNo.Activate(false);
                theShowTime = DateTime.Now;
                theFormYesNo.labelYesNoCancel.TextAlign = ContentAlignment.TopLeft;
                FormYesNo.ShowDialogType = false;
                theFormYesNo.Show();
                theFormYesNo.StartTimer(showDialogTime);
            }
            catch
            {
            }
            finally
            {
                Cursor.Show();
            }
        }

        /// <summary>
        /// Same effect as pressing Cancel on the shared form.
        /// </summary>
        public static void DoHide()
        {
            theFormYesNo.coloredButtonCancel.DoClick();
        }

        private void coloredButtonCancel_Click(object sender, System.EventArgs e)
        {
            theFormYesNo.StopTimer();
            DialogResult = DialogResult.Cancel;
        }
        /// <summary>
        /// Hides this form and hands focus back to SendingForm, if one was set, then drops the
        /// reference.
        /// </summary>
        private void CloseUp()
        {
            this.Hide();
            if (SendingForm != null)
            {
                SendingForm.Enabled = true;
                SendingForm.BringToFront();
                SendingForm.Show();
                SendingForm = null;
            }
        }

        /// <summary>
        /// Setting DialogResult on a modal form closes it, and the static ShowDialog returns this
        /// value.
        /// </summary>
        private void coloredButtonYes_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Yes;
        }

        private void coloredButtonNo_Click(object sender, System.EventArgs e)
        {
            theFormYesNo.StopTimer();
            DialogResult = DialogResult.No;
        }

        private void coloredButtonOK_Click(object sender, System.EventArgs e)
        {
            theFormYesNo.StopTimer();
            DialogResult = DialogResult.OK;
        }


        /// <summary>
        /// Remaining time is recomputed from theShowTime on each tick instead of being decremented.
        /// Example: showDialogTime 20000 with 5000 ms elapsed gives diff 15000 and a bar at
        /// 15000*100/20000 = 75. At 0 the dialog closes with Cancel. Clicking the bar hides it
        /// through StopTimer, so the countdown stops.
        /// </summary>
        private void timer1_Tick(object sender, System.EventArgs e)
        {
            BringToFront();
            if (!FormYesNo.ShowDialogType)
                return;
            if (!progressBarTimer.Visible)
                return;
            TimeSpan t = theShowTime.AddMilliseconds(showDialogTime).Subtract(DateTime.Now);
            int diff = (int)t.TotalMilliseconds;
            if (diff < 0) diff = 0;
            progressBarTimer.Value = (diff) * 100 / showDialogTime;
            if (progressBarTimer.Value <= 0)
            {
                theFormYesNo.StopTimer();
                DialogResult = DialogResult.Cancel;
            }
        }
        /// <summary>
        /// Stops the countdown and closes the shared form with Cancel.
        /// </summary>
        public static void CloseForm()
        {
            theFormYesNo.StopTimer();
            theFormYesNo.coloredButtonCancel.DoClick();
        }

        /// <summary>
        /// Lays out the buttons across the panel width minus the symbol label. Example: panel 300
        /// and label 40 give 260, so for Yes/No the centres are at 65 and 195, and OK is centred at
        /// 130. If the area is narrower than the visible buttons plus 30, the form is widened;
        /// setting Width raises Resize again. Other button sets only get the minimum height of the
        /// button panel plus 70.
        /// </summary>
        private void FormYesNo_Resize(object sender, EventArgs e)
        {
            int button = this.panelButtons.Width - this.labelType.Width;
            switch (msgBoxButtons)
            {
                case MessageBoxButtons.YesNo:
                case MessageBoxButtons.OK:
                    this.coloredButtonYes.Left = button / 4 - this.coloredButtonYes.Width / 2;
                    this.coloredButtonNo.Left = 3 * button / 4 - this.coloredButtonNo.Width / 2;
                    this.coloredButtonOK.Left = button / 2 - this.coloredButtonNo.Width / 2;
                    if (button < 2 * this.coloredButtonOK.Width + 30)
                    {
                        this.Width = 2 * this.coloredButtonOK.Width + this.labelType.Width + 30;
                    }
                    break;
                case MessageBoxButtons.YesNoCancel:
                    // No is centred, Yes is centred halfway to No's left edge, and Cancel starts
                    // the same distance to the right of centre.
                    this.coloredButtonNo.Left = button / 2 - this.coloredButtonNo.Width / 2;
                    this.coloredButtonYes.Left = this.coloredButtonNo.Left / 2 - this.coloredButtonYes.Width / 2;
                    this.coloredButtonCancel.Left = button / 2 + this.coloredButtonNo.Left / 2;

                    if (button < 3 * this.coloredButtonOK.Width + 30)
                    {
                        this.Width = 3 * this.coloredButtonOK.Width + this.labelType.Width + 30;
                    }
                    break;
            }

            if (this.Height < (this.panelButtons.Height + 70))
            {
                this.Height = this.panelButtons.Height + 70;
            }
        }

        private void FormYesNo_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Focus lost during the first 5 seconds after showing is ignored; after that, losing focus
        /// closes the dialog with Cancel.
        /// </summary>
        private void FormYesNo_LostFocus(object sender, EventArgs e)
        {
            if (FormYesNo.theShowTime.AddSeconds(5) < DateTime.Now)
            {
                DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Wired to the symbol label, the text label, the button panel and the bar: clicking any of
        /// them stops the countdown and keeps the dialog open.
        /// </summary>
        private void progressBarTimer_MouseClick(object sender, MouseEventArgs e)
        {
            StopTimer();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls from the form's resources. It attaches timer1_Tick once here, in
        /// addition to the attach in StartTimer. It routes mouse clicks on the labels, panel and
        /// bar to progressBarTimer_MouseClick.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormYesNo));
            this.timerYesNo = new System.Windows.Forms.Timer(this.components);
            this.coloredButtonOK = new MILEDEX.WinCEControls.ColoredButton();
            this.coloredButtonYes = new MILEDEX.WinCEControls.ColoredButton();
            this.coloredButtonCancel = new MILEDEX.WinCEControls.ColoredButton();
            this.coloredButtonNo = new MILEDEX.WinCEControls.ColoredButton();
            this.labelType = new System.Windows.Forms.Label();
            this.labelYesNoCancel = new System.Windows.Forms.Label();
            this.panelText = new System.Windows.Forms.Panel();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.progressBarTimer = new System.Windows.Forms.ProgressBar();
            this.panelText.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // timerYesNo
            // 
            this.timerYesNo.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // coloredButtonOK
            // 
            this.coloredButtonOK.BackColor = System.Drawing.Color.FromArgb(153, 204, 153);
            this.coloredButtonOK.BackColorControl = null;
            this.coloredButtonOK.Blink = 0;
            this.coloredButtonOK.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            resources.ApplyResources(this.coloredButtonOK, "coloredButtonOK");
            this.coloredButtonOK.LastControl = null;
            this.coloredButtonOK.MultipleLines = false;
            this.coloredButtonOK.Name = "coloredButtonOK";
            this.coloredButtonOK.NextControl = null;
            this.coloredButtonOK.NormalImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonOK.NormalImage")));
            this.coloredButtonOK.PressedImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonOK.PressedImage")));
            this.coloredButtonOK.RepeatKey = false;
            this.coloredButtonOK.Transparent = true;
            this.coloredButtonOK.Type = MILEDEX.WinCEControls.KeyType.OK;
            this.coloredButtonOK.Click += new System.EventHandler(this.coloredButtonOK_Click);
            // 
            // coloredButtonYes
            // 
            this.coloredButtonYes.BackColor = System.Drawing.Color.FromArgb(153, 204, 153);
            this.coloredButtonYes.BackColorControl = null;
            this.coloredButtonYes.Blink = 0;
            this.coloredButtonYes.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            resources.ApplyResources(this.coloredButtonYes, "coloredButtonYes");
            this.coloredButtonYes.LastControl = null;
            this.coloredButtonYes.MultipleLines = false;
            this.coloredButtonYes.Name = "coloredButtonYes";
            this.coloredButtonYes.NextControl = null;
            this.coloredButtonYes.NormalImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonYes.NormalImage")));
            this.coloredButtonYes.PressedImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonYes.PressedImage")));
            this.coloredButtonYes.RepeatKey = false;
            this.coloredButtonYes.Transparent = true;
            this.coloredButtonYes.Type = MILEDEX.WinCEControls.KeyType.OK;
            this.coloredButtonYes.Click += new System.EventHandler(this.coloredButtonYes_Click);
            // 
            // coloredButtonCancel
            // 
            this.coloredButtonCancel.BackColor = System.Drawing.Color.FromArgb(153, 204, 153);
            this.coloredButtonCancel.BackColorControl = null;
            this.coloredButtonCancel.Blink = 0;
            this.coloredButtonCancel.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            resources.ApplyResources(this.coloredButtonCancel, "coloredButtonCancel");
            this.coloredButtonCancel.LastControl = null;
            this.coloredButtonCancel.MultipleLines = false;
            this.coloredButtonCancel.Name = "coloredButtonCancel";
            this.coloredButtonCancel.NextControl = null;
            this.coloredButtonCancel.NormalImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonCancel.NormalImage")));
            this.coloredButtonCancel.PressedImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonCancel.PressedImage")));
            this.coloredButtonCancel.RepeatKey = false;
            this.coloredButtonCancel.Transparent = true;
            this.coloredButtonCancel.Type = MILEDEX.WinCEControls.KeyType.Cancel;
            this.coloredButtonCancel.Click += new System.EventHandler(this.coloredButtonCancel_Click);
            // 
            // coloredButtonNo
            // 
            this.coloredButtonNo.BackColor = System.Drawing.Color.FromArgb(153, 204, 153);
            this.coloredButtonNo.BackColorControl = null;
            this.coloredButtonNo.Blink = 0;
            this.coloredButtonNo.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            resources.ApplyResources(this.coloredButtonNo, "coloredButtonNo");
            this.coloredButtonNo.LastControl = null;
            this.coloredButtonNo.MultipleLines = false;
            this.coloredButtonNo.Name = "coloredButtonNo";
            this.coloredButtonNo.NextControl = null;
            this.coloredButtonNo.NormalImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonNo.NormalImage")));
            this.coloredButtonNo.PressedImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonNo.PressedImage")));
            this.coloredButtonNo.RepeatKey = false;
            this.coloredButtonNo.Transparent = true;
            this.coloredButtonNo.Type = MILEDEX.WinCEControls.KeyType.Cancel;
            this.coloredButtonNo.Click += new System.EventHandler(this.coloredButtonNo_Click);
            // 
            // labelType
            // 
            resources.ApplyResources(this.labelType, "labelType");
            this.labelType.Name = "labelType";
            this.labelType.MouseClick += new System.Windows.Forms.MouseEventHandler(this.progressBarTimer_MouseClick);
            // 
            // labelYesNoCancel
            // 
            resources.ApplyResources(this.labelYesNoCancel, "labelYesNoCancel");
            this.labelYesNoCancel.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            this.labelYesNoCancel.Name = "labelYesNoCancel";
            this.labelYesNoCancel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.progressBarTimer_MouseClick);
            // 
            // panelText
            // 
            this.panelText.Controls.Add(this.labelYesNoCancel);
            resources.ApplyResources(this.panelText, "panelText");
            this.panelText.Name = "panelText";
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.progressBarTimer);
            this.panelButtons.Controls.Add(this.coloredButtonCancel);
            this.panelButtons.Controls.Add(this.coloredButtonOK);
            this.panelButtons.Controls.Add(this.coloredButtonYes);
            this.panelButtons.Controls.Add(this.coloredButtonNo);
            this.panelButtons.Controls.Add(this.labelType);
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.MouseClick += new System.Windows.Forms.MouseEventHandler(this.progressBarTimer_MouseClick);
            // 
            // progressBarTimer
            // 
            resources.ApplyResources(this.progressBarTimer, "progressBarTimer");
            this.progressBarTimer.Name = "progressBarTimer";
            this.progressBarTimer.Value = 100;
            this.progressBarTimer.MouseClick += new System.Windows.Forms.MouseEventHandler(this.progressBarTimer_MouseClick);
            // 
            // FormYesNo
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.FromArgb(221, 221, 221);
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.panelButtons);
            this.Controls.Add(this.panelText);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormYesNo";
            this.Resize += new System.EventHandler(this.FormYesNo_Resize);
            this.panelText.ResumeLayout(false);
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
