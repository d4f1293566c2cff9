using System;
using System.Drawing;
using System.Windows.Forms;
using MILEDEX.Common;
using MILEDEX.OSAccess;
using MILEDEX.WinCEControls;

namespace MILEDEX.UserGUI
{
    /// <summary>
    /// Sets the instrument's date and time (Actions, btnSetDateTime). FormInitial's clock tick shows the
    /// current time here (UpdateTime). OK sets the system clock and tells the core and the status
    /// messages by how much it moved, as the service GUI does.
    /// </summary>
    public class FormDateTime : FormWithTryAction, IForscusForms
    {
        private FormInitial formInitial;
        private Label labelNow;
        internal DateTimePicker dtPick;
        internal NumericUpDown udHours;
        internal NumericUpDown udMinutes;
        private ColoredButton coloredButtonOK;
        private ColoredButton coloredButtonCancel;

        public FormDateTime(FormInitial f)
        {
            formInitial = f;
            FormBorderStyle = FormBorderStyle.None;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            BackColor = Color.FromArgb(221, 221, 221);
            Font = new Font("Arial", 14F);
            labelNow = new Label();
            labelNow.SetBounds(40, 30, 500, 60);   // two lines: the clock shows the date above the time
            dtPick = new DateTimePicker();
            dtPick.Format = DateTimePickerFormat.Short;
            dtPick.SetBounds(40, 90, 200, 30);
            udHours = new NumericUpDown();
            udHours.Maximum = 23;
            udHours.SetBounds(270, 90, 70, 30);
            udMinutes = new NumericUpDown();
            udMinutes.Maximum = 59;
            udMinutes.SetBounds(350, 90, 70, 30);
            coloredButtonOK = NewButton("OK", KeyType.OK, 40);
            coloredButtonOK.Click += delegate { SetDateTime(dtPick.Value.Date.AddHours((double)udHours.Value).AddMinutes((double)udMinutes.Value)); };
            coloredButtonCancel = NewButton(formInitial.LocRM.GetString("strCancel"), KeyType.Cancel, 300);
            coloredButtonCancel.Click += delegate { Close(); };
            Controls.AddRange(new Control[] { labelNow, dtPick, udHours, udMinutes, coloredButtonOK, coloredButtonCancel });
        }

        private ColoredButton NewButton(string text, KeyType type, int left)
        {
            ColoredButton b = new ColoredButton();
            b.Text = text;
            b.Type = type;
            b.Font = new Font("Arial", 15.75F, FontStyle.Bold);
            b.BackColor = Color.FromArgb(153, 204, 153);
            b.SetBounds(left, 400, 200, 60);
            return b;
        }

        public void UseSIP(bool useSIP)
        {
        }

        public void UpdateTime(string s, DateTime dt)
        {
            labelNow.Text = s;
        }

        /// <summary>
        /// Sets the system clock to newTime. Only when that worked are the core and the status
        /// messages told the offset; a failure is shown and changes nothing.
        /// </summary>
        internal void SetDateTime(DateTime newTime)
        {
            TimeSpan offset = newTime - DateTime.Now;
            try
            {
                OS_Access.MySetLocalTime(newTime);
            }
            catch (Exception ex)
            {
                FormYesNo.ShowDialog(string.Format("Unable to set the time: {0}", ex.Message));
                return;
            }
            formInitial.theIViewController.TimeChanged(offset);
            formInitial.formStatusMessages.TimeChanged(offset);
            Close();
        }

        /// <summary>
        /// The form is reused: closing hides it and goes back to the actions.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;
            Hide();
            formInitial.DoShow(formInitial.formActions);
        }

        public void OnShowForm()
        {
            formInitial.SetLastDialog(DialogForm.DialogFormDateTime);
        }

        public void ActivateForm()
        {
            DateTime now = DateTime.Now;
            dtPick.Value = now.Date;
            udHours.Value = now.Hour;
            udMinutes.Value = now.Minute;
            UpdateTime(now.ToShortDateString() + " " + now.ToString(MILEDEX.SeriesBase.MyCultureInfo.ShortTimeFormat), now);
        }
    }
}
