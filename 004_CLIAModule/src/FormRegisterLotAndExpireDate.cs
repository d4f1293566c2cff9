/*
 * Builds one row per entry of LotsAndExpireDates.Names, each with a lot box and a date picker
 * preset from formCLIA.theLotsAndExpireDates. OK then commits in two passes. The first finds
 * changed rows and stops at the first refused date without writing anything. The second stores and
 * logs the changed rows, saves once, calls LotsAndExpireDateContinue and closes. Key presses and
 * date changes call formCLIA.RecordActivity.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MILEDEX.Common;
using MILEDEX.OSAccess;
using MILEDEX.WinCEControls;

namespace CLIAModule
{
    /// <summary>
    /// Registers the lot and expire date of each reagent, the calibrator and the control samples
    /// (opened by the user GUI with UserMessage.OpenLotsAndExpireDateMsg). OK refuses a changed lot
    /// whose expire date is not in the future, saves the lots in FormCLIA.theLotsAndExpireDates and
    /// writes each change to the CLIA log.
    /// </summary>
    public class FormRegisterLotAndExpireDate : Form
    {
        private readonly FormCLIA formCLIA;
        /// <summary>
        /// Both arrays are indexed like LotsAndExpireDates.Names, so row i of the form always
        /// belongs to Names[i].
        /// </summary>
        private readonly SIPTextBox[] tbLots = new SIPTextBox[LotsAndExpireDates.Names.Length];
        private readonly DateTimePicker[] dtExpireDates = new DateTimePicker[LotsAndExpireDates.Names.Length];

        public FormRegisterLotAndExpireDate(FormCLIA aForm)
        {
            formCLIA = aForm;
            FormBorderStyle = FormBorderStyle.None;
            ControlBox = false;
            ClientSize = new Size(800, 600);
            Font = new Font("Arial", 14.25F);
            Text = "FormRegisterLotAndExpireDate";
            Controls.Add(new Label { Text = "AlleLia CLIA module", Font = new Font("Arial", 15.75F), Bounds = new Rectangle(0, 0, 800, 32), TextAlign = ContentAlignment.TopCenter });
            Controls.Add(new Label { Text = "Lots and expire dates", Bounds = new Rectangle(0, 40, 800, 32), TextAlign = ContentAlignment.TopCenter });
            Controls.Add(new Label { Text = "Lot", Bounds = new Rectangle(248, 80, 200, 28) });
            Controls.Add(new Label { Text = "Expire Date", Bounds = new Rectangle(488, 80, 200, 28) });
            for (int i = 0; i < LotsAndExpireDates.Names.Length; i++)
            {
                string name = LotsAndExpireDates.Names[i];
                LotAndExpireDate lot = formCLIA.theLotsAndExpireDates.Lots[name];
                // Rows are 48 pixels apart: the label of row 0 sits at y 115 and that of row 2 at
                // y 211.
                Controls.Add(new Label { Text = name, Bounds = new Rectangle(16, 115 + i * 48, 220, 30) });
                tbLots[i] = new SIPTextBox { Text = lot.Lot, MaxLength = 20, Bounds = new Rectangle(248, 112 + i * 48, 216, 30) };
                tbLots[i].Enter += textBox_Enter;
                tbLots[i].Leave += textBox_Leave;
                tbLots[i].KeyDown += (s, e) => formCLIA.RecordActivity();
                dtExpireDates[i] = new DateTimePicker { Format = DateTimePickerFormat.Short, Bounds = new Rectangle(488, 112 + i * 48, 211, 30),
                    Value = lot.ExpireDate > DateTime.Now ? lot.ExpireDate : DateTime.Today };
                dtExpireDates[i].ValueChanged += (s, e) => formCLIA.RecordActivity();
                Controls.Add(tbLots[i]);
                Controls.Add(dtExpireDates[i]);
            }
            ColoredButton btnOK = new ColoredButton { Text = "OK", Type = KeyType.OK, RepeatKey = false, Bounds = new Rectangle(576, 552, 96, 32) };
            ColoredButton btnCancel = new ColoredButton { Text = "Cancel", Type = KeyType.Cancel, RepeatKey = false, Bounds = new Rectangle(688, 552, 99, 33) };
            btnOK.Click += btnOK_Click;
            btnCancel.Click += (s, e) => DoClose();
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            // Any move of the form is undone, keeping it at the top-left corner.
            LocationChanged += (s, e) => { if (Location != Point.Empty) Location = Point.Empty; };
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            LotAndExpireDate[] changed = new LotAndExpireDate[tbLots.Length];
            for (int i = 0; i < tbLots.Length; i++)
            {
                LotAndExpireDate old = formCLIA.theLotsAndExpireDates.Lots[LotsAndExpireDates.Names[i]];
                DateTime date = dtExpireDates[i].Value.Date;
                // A row is unchanged when the lot text is the same and either the lot is empty or
                // the date is the same, so an empty lot ignores the date. A kept non-empty lot
                // whose stored date was past opens showing today, differs from the stored date and
                // so counts as changed.
                if (tbLots[i].Text == old.Lot && (old.Lot == "" || date == old.ExpireDate))
                    continue;
                changed[i] = new LotAndExpireDate(tbLots[i].Text, date);
                // The row is refused whenever the new object holds a different expire date from
                // the picked one. Nothing has been written yet, so returning here leaves every
                // stored lot as it was.
                if (tbLots[i].Text != "" && changed[i].ExpireDate != date)
                {
                    FormYesNo.ShowDialog(String.Format("The expire date of {0} must be later than today", LotsAndExpireDates.Names[i]));
                    dtExpireDates[i].Focus();
                    return;
                }
            }
            for (int i = 0; i < tbLots.Length; i++)
            {
                // Rows left null in the first pass are unchanged and are neither stored nor
                // logged.
                if (changed[i] == null)
                    continue;
                formCLIA.theLotsAndExpireDates.Lots[LotsAndExpireDates.Names[i]] = changed[i];
                CLIA.AppendToCLIALog(String.Format("Lot of {0} registered: {1}, expires {2:d}", LotsAndExpireDates.Names[i], changed[i].Lot, changed[i].ExpireDate),
                    CLIA.GetLastUser(AuthorizeCathegory.SwitchReagent));
            }
            formCLIA.theLotsAndExpireDates.SaveLotsAndExpireDates();
            formCLIA.LotsAndExpireDateContinue();
            DoClose();
        }

        public void DoClose()
        {
            // OK and Cancel both close through here, so the reference on formCLIA is cleared
            // either way.
            formCLIA.theFormRegisterLotAndExpireDate = null;
            Close();
        }

        private void textBox_Enter(object sender, EventArgs e)
        {
            ((TextBox)sender).BackColor = Color.Orange;
            OS_Access.StartOsk();
        }

        private void textBox_Leave(object sender, EventArgs e)
        {
            ((TextBox)sender).BackColor = SystemColors.Window;
            OS_Access.StopOsk();
        }
    }
}
