namespace MILEDEX.ServiceGUI_Rennodex
{
    using System;
    using System.Drawing;
    using System.Collections;
    using System.ComponentModel;
    using System.Windows.Forms;


    /// <summary>
    /// Summary description for FormTimedMessage.
    /// </summary>
    public class FormTimedMessage : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Label lblInfo;
        public bool KeepUntilAcknowledged;
        internal static bool HideRunInfoWindows = false;

        // Keep a reference to the form until the timer closes it down. 
        private static ArrayList forms = new ArrayList();


        public FormTimedMessage()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            this.timer1 = new System.Windows.Forms.Timer();
            this.btnClose = new System.Windows.Forms.Button();
            this.lblInfo = new System.Windows.Forms.Label();

            // 
            // Timer 
            //
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);

            // 
            // btnClose 
            //
            this.btnClose.Location = new System.Drawing.Point(192, 112);
            this.btnClose.Size = new System.Drawing.Size(88, 32);
            this.btnClose.Text = "Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);

            // 
            // lblInfo 
            //
            this.lblInfo.Size = new System.Drawing.Size(496, 104);
            this.lblInfo.Text = "label1";
            this.lblInfo.TextAlign = System.Drawing.ContentAlignment.TopCenter;


            // 
            // FormTimedMessage
            //
            this.BackColor = System.Drawing.SystemColors.Info; // BackGround color filled 
            this.ClientSize = new System.Drawing.Size(498, 160);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.btnClose);
            this.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular);
            this.Location = new System.Drawing.Point(200, 200);
            this.Text = "Information";
            this.Closed += new System.EventHandler(this.FormTimedMessage_Closed);
        }
        #endregion


        /// <summary>
        /// Display Info Message 
        /// </summary>
        public static void DisplayInfo(String infoString, int timeOutInterval_ms, System.Drawing.Color alertColor)
        {
            DoDisplayInfo(infoString, timeOutInterval_ms, alertColor);
        }

        /// <summary>
        /// Display Info Message 
        /// </summary>
        public static void DisplayInfo(String infoString, int timeOutInterval_ms)
        {
            DoDisplayInfo(infoString, timeOutInterval_ms, SystemColors.Info);
        }

        /// <summary>
        /// Display Info Message 
        /// </summary>
        public static void DisplayInfo(String infoString)
        {
            // A zero timeout keeps the message open until the user closes it.
            DoDisplayInfo(infoString, 0, SystemColors.Info);
        }

        /// <summary>
        /// Display Info Message 
        /// </summary>
        private static void DoDisplayInfo(String infoString, int timeOutInterval_ms, System.Drawing.Color alertColor)
        {
            // When hidden globally, no form is created or referenced at all.
            if (HideRunInfoWindows) return;

            FormTimedMessage frmInfo = new FormTimedMessage();

            // keep a reference to the window so it can be found later
            // needed for hiding the window when it times out 
            AddFormRef(frmInfo);

            frmInfo.BackColor = alertColor;

            frmInfo.Show();
            frmInfo.BringToFront();

            frmInfo.lblInfo.Text = infoString;

            // Timer.Interval rejects values of zero or less, so only a positive timeout is
            // assigned; a zero or negative timeout keeps the message open instead.
            if (timeOutInterval_ms > 0)
            {
                frmInfo.timer1.Interval = timeOutInterval_ms;
            }
            else
            {
                // Default to 10 seconds
                frmInfo.timer1.Interval = 10000;
                // From here each tick only brings the window to the front again, so only the Close
                // button closes it.
                frmInfo.KeepUntilAcknowledged = true;
            }

            frmInfo.timer1.Enabled = true;
        }

        private static void AddFormRef(FormTimedMessage frm)
        {
            // The list is static and shared by every message window, so changes to it are locked.
            lock (forms)
            {
                forms.Add(frm);
            }
        }

        private static void RemoveFormRef(FormTimedMessage frm)
        {
            lock (forms)
            {
                forms.Remove(frm);
            }
        }

        private void FormTimedMessage_Closed(object sender, System.EventArgs e)
        {
            timer1.Enabled = false;
            RemoveFormRef(this);
        }

        private void timer1_Tick(object sender, System.EventArgs e)
        {
            // Set only when no positive timeout was given; the timer keeps running and brings the
            // window forward every ten seconds instead of closing it.
            if (KeepUntilAcknowledged)
            {
                this.BringToFront();
                return;
            }
            btnClose_Click(sender, e);
        }

        private void btnClose_Click(object sender, System.EventArgs e)
        {
            // Stop the timer first so no further tick reaches a window that is closing.
            timer1.Enabled = false;
            // Dropping the static reference lets the closed form be collected.
            RemoveFormRef(this);
            Close();
        }
    }
}
