/*
 * Drives the reagent cassette change and shows the cassette's state. Eight vial indicators copy
 * the status bar's positions. The code is typed into three three-character boxes, and their
 * concatenation is decoded as it is typed. Change opens the rack, either directly or after a CLIA
 * authorisation request. The rack's out state arrives only through DisplayRunInfo, and SetButtons
 * derives every control's visibility from that state and useCassetteCode. Return closes the rack
 * with the code, saves it for the next change and goes back to the previous dialog.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using MILEDEX.Common;
using MILEDEX.Common.GUI;
using MILEDEX.OSAccess;
using MILEDEX.RunInformation;
using MILEDEX.ViewLibrary;
using MILEDEX.ViewLibrary.Enumerations;
using MILEDEX.WinCEControls;

namespace MILEDEX.UserGUI
{
    /// <summary>
    /// The user GUI's reagent cassette screen (024's FormCassetteCode belongs to the service status
    /// bar): the reagent positions as the status bar shows them, the cassette code with its expiry
    /// date, and the cassette change: Change opens the reagent rack, the code is entered while the
    /// rack is out, and Return closes the rack with it. The core checks the code and its expiry.
    /// </summary>
    public class FormCassetteCode : FormWithTryAction, IForscusForms
    {
        private FormInitial formInitial;
        private Label labelEnterReagentCassetteCode;
        public SIPTextBox textBoxReagentCassetteCode1;
        public SIPTextBox textBoxReagentCassetteCode2;
        public SIPTextBox textBoxReagentCassetteCode3;
        private Label labelCodeError;
        private Label labelExpireDate;
        private Label labelRemainingAnalyses;
        private Label labelEjection;
        /// <summary>
        /// Index i shows position i + 1; indices 6 and 7 are positions 7 and 8.
        /// </summary>
        private ReagentVialStatus[] reagentVialStatus = new ReagentVialStatus[8];
        public ColoredButton coloredButtonChangeReagentCassette;
        private ColoredButton coloredButtonNoCode;
        private ColoredButton coloredButtonReturn;

        /// <summary>
        /// Normally the three boxes joined; empty means no code.
        /// </summary>
        public string CassetteCode = "";
        /// <summary>
        /// A one-shot request: DisplayRunInfo clears it before calling Return, so it acts on one
        /// ejection only.
        /// </summary>
        public bool CloseAutomaticallyAfterEjecting;
        private bool useCassetteCode = true;
        /// <summary>
        /// Set only from RackHolderRI run info and cleared in Return; the code boxes and OK
        /// validation depend on it.
        /// </summary>
        private bool reagentRackIsOut;
        /// <summary>
        /// MaxValue means no decoded date, which CheckExpireDate never treats as expired.
        /// </summary>
        private DateTime expireDate = DateTime.MaxValue;

        public FormCassetteCode(FormInitial f)
        {
            formInitial = f;
            FormBorderStyle = FormBorderStyle.None;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            BackColor = Color.FromArgb(221, 221, 221);
            Font = new Font("Arial", 14F);
            for (int i = 0; i < 8; i++)
            {
                reagentVialStatus[i] = new ReagentVialStatus();
                // Indicators are 60 wide at a 70 pitch: i = 7 starts at x 510 and ends at 570.
                reagentVialStatus[i].SetBounds(20 + i * 70, 20, 60, 110);
                reagentVialStatus[i].Position = i + 1;
                Controls.Add(reagentVialStatus[i]);
            }
            labelEnterReagentCassetteCode = NewLabel(formInitial.LocRM.GetString("strReagentCassette"), 20, 160, 300);
            textBoxReagentCassetteCode1 = NewCodeBox(330);
            textBoxReagentCassetteCode2 = NewCodeBox(410);
            textBoxReagentCassetteCode3 = NewCodeBox(490);
            labelCodeError = NewLabel("", 20, 200, 600);
            labelCodeError.ForeColor = Color.Red;
            labelExpireDate = NewLabel("", 20, 240, 600);
            labelRemainingAnalyses = NewLabel("", 20, 280, 600);
            labelEjection = NewLabel(formInitial.LocRM.GetString("strPleaseWait"), 20, 320, 600);
            labelEjection.Visible = false;
            coloredButtonChangeReagentCassette = NewButton("Change", 20);
            coloredButtonChangeReagentCassette.Click += delegate { ChangeReagentCassette(); };
            coloredButtonNoCode = NewButton("No code", 280);
            // Each cleared box fires CodeChanged; after the last one CassetteCode is empty, which
            // counts as valid and enables OK.
            coloredButtonNoCode.Click += delegate { textBoxReagentCassetteCode1.Text = textBoxReagentCassetteCode2.Text = textBoxReagentCassetteCode3.Text = ""; };
            coloredButtonReturn = NewButton("OK", 560);
            coloredButtonReturn.Type = KeyType.OK;
            coloredButtonReturn.Click += delegate { Return(); };
            // Runs after every control exists because SetButtons touches them all; with the rack
            // in, only Change is visible and the boxes are disabled.
            SetButtons();
        }

        private Label NewLabel(string text, int left, int top, int width)
        {
            Label l = new Label();
            l.Text = text;
            l.SetBounds(left, top, width, 30);
            Controls.Add(l);
            return l;
        }

        private SIPTextBox NewCodeBox(int left)
        {
            SIPTextBox t = new SIPTextBox();
            // Three boxes of three characters give the nine-character code that CodeChanged and
            // SetCassetteCode expect.
            t.MaxLength = 3;
            t.CharacterCasing = CharacterCasing.Upper;
            t.SetBounds(left, 156, 70, 30);
            t.TextChanged += CodeChanged;
            t.Click += delegate { OpenSIP(); };
            Controls.Add(t);
            return t;
        }

        private ColoredButton NewButton(string text, int left)
        {
            ColoredButton b = new ColoredButton();
            b.Text = text;
            b.Font = new Font("Arial", 15.75F, FontStyle.Bold);
            b.BackColor = Color.FromArgb(153, 204, 153);
            b.SetBounds(left, 420, 200, 60);
            Controls.Add(b);
            return b;
        }

        public bool UseCassetteCode
        {
            get { return useCassetteCode; }
            // The setter refreshes the controls at once, so switching codes off hides the boxes
            // immediately.
            set { useCassetteCode = value; SetButtons(); }
        }

        public void Setup(bool useCassetteCodes)
        {
            UseCassetteCode = useCassetteCodes;
        }

        public void UseSIP(bool useSIP)
        {
        }

        /// <summary>
        /// As the status bar (FormStatus.ShowReagentIndicators): a RENNODEX has no positions 7 and 8.
        /// </summary>
        public void SetupHardware(MachineHardwareEnum mhe)
        {
            reagentVialStatus[6].Visible = reagentVialStatus[7].Visible = mhe != MachineHardwareEnum.RENNODEX;
        }

        public ReagentIndicator GetReagentIndicator(EnumReagentType ert)
        {
            // Returns the first position showing that type, or null if none does.
            foreach (ReagentVialStatus rvs in reagentVialStatus)
                if (rvs.ReagentType == ert)
                    return rvs;
            return null;
        }

        public void SetCassetteCode(string code)
        {
            // Only a nine-character code is split into the boxes; any other length leaves the
            // boxes as they were. Setting a box fires CodeChanged, and the assignment below then
            // sets CassetteCode to the given string.
            if (code.Length == 9)
            {
                textBoxReagentCassetteCode1.Text = code.Substring(0, 3);
                textBoxReagentCassetteCode2.Text = code.Substring(3, 3);
                textBoxReagentCassetteCode3.Text = code.Substring(6, 3);
            }
            CassetteCode = code;
        }

        /// <summary>
        /// An expired cassette shows its date in red and makes Change blink (as 024's screen does).
        /// </summary>
        public void CheckExpireDate()
        {
            // Expired includes the exact current moment; MaxValue never qualifies.
            bool expired = expireDate <= DateTime.Now;
            labelExpireDate.ForeColor = expired ? Color.Red : Color.Black;
            coloredButtonChangeReagentCassette.Blink = expired ? 1000 : 0;
        }

        /// <summary>
        /// Reads the cassette from the core: its code, expiry date and remaining analyses, and the
        /// reagent positions as the status bar has them. While the core is updating nothing changes.
        /// </summary>
        public void UpdateCassetteInformation()
        {
            bool isStillUpdating;
            ArrayList status = formInitial.theIViewController.GetCalibrationStatus(out isStillUpdating);
            // While the core is still updating, labels, code and indicators keep their earlier
            // values.
            if (isStillUpdating)
                return;
            // The cassette's remaining analyses are the smallest count over all statuses: 120, 45
            // and 300 give 45. With no statuses the value stays int.MaxValue but is not shown.
            int remainingInjections = int.MaxValue;
            foreach (CalibrationStatus cs in status)
                remainingInjections = Math.Min(remainingInjections, cs.RemainingInjections);
            // A null code is treated as empty.
            SetCassetteCode(formInitial.theIViewController.GetRackCode() ?? "");
            // Reset first, so that a cassette without a code does not keep an earlier code's date
            // and expiry colouring.
            expireDate = DateTime.MaxValue;
            labelExpireDate.Text = labelRemainingAnalyses.Text = "";
            if (CassetteCode.Length == 9)
            {
                uint type, lotNumber;
                RackCodeConverter.Decode(CassetteCode, out type, out lotNumber, out expireDate);
                labelExpireDate.Text = formInitial.LocRM.GetString("strExpireDate") + ": " + expireDate.ToShortDateString();
            }
            if (status.Count > 0)
                labelRemainingAnalyses.Text = remainingInjections.ToString();
            CheckExpireDate();
            // Copies each field from the status bar's vial i + 1 so both screens show the same
            // positions.
            for (int i = 0; i < 8; i++)
            {
                ReagentVialStatus shown = formInitial.formStatus.GetReagentVial(i + 1);
                reagentVialStatus[i].ReagentType = shown.ReagentType;
                reagentVialStatus[i].AnalyteCode = shown.AnalyteCode;
                reagentVialStatus[i].ReagentCode = shown.ReagentCode;
                reagentVialStatus[i].Status = shown.Status;
                reagentVialStatus[i].Remaining = shown.Remaining;
                reagentVialStatus[i].LinearityInterval = shown.LinearityInterval;
                reagentVialStatus[i].ACStatus = shown.ACStatus;
            }
        }

        /// <summary>
        /// The reagent rack's run information (FormInitial.DisplayRunInfo).
        /// </summary>
        internal void DisplayRunInfo(RunInfo ri)
        {
            if (ri is RackHolderRI)
            {
                // This hides the wait label that DoChangeReagentCassette showed and restores the
                // buttons for the new rack state.
                reagentRackIsOut = (ri as RackHolderRI).Ejected;
                labelEjection.Visible = false;
                SetButtons();
                // Set on ejection, the flag makes Return close the rack again at once with the
                // current code.
                if (reagentRackIsOut && CloseAutomaticallyAfterEjecting)
                {
                    CloseAutomaticallyAfterEjecting = false;
                    Return();
                }
            }
            else if (Visible)
                UpdateCassetteInformation();
        }

        private void SetButtons()
        {
            // Rack in shows only Change. Rack out with codes in use shows No code and enables the
            // boxes. Rack out without codes shows neither. The boxes stay visible whenever codes
            // are used, even while disabled.
            coloredButtonChangeReagentCassette.Visible = !reagentRackIsOut;
            coloredButtonNoCode.Visible = reagentRackIsOut && useCassetteCode;
            textBoxReagentCassetteCode1.Enabled = textBoxReagentCassetteCode2.Enabled = textBoxReagentCassetteCode3.Enabled = reagentRackIsOut && useCassetteCode;
            labelEnterReagentCassetteCode.Visible = textBoxReagentCassetteCode1.Visible = textBoxReagentCassetteCode2.Visible = textBoxReagentCassetteCode3.Visible = useCassetteCode;
        }

        /// <summary>
        /// Change: under CLIA the module authorises it first (FormInitial.AuthorizeRequest, SwitchReagent).
        /// </summary>
        private void ChangeReagentCassette()
        {
            // Without CLIA the change goes straight to DoChangeReagentCassette with true.
            if (formInitial.CLIAIsActive == CLIAIsActive.Yes)
                CLIA.SendAuthorizationRequest(AuthorizeCathegory.SwitchReagent, formInitial.formStatus.GetAnalyteCombination());
            else
                DoChangeReagentCassette(true);
        }

        /// <summary>
        /// Opens the reagent rack; the last code used is offered again.
        /// </summary>
        public void DoChangeReagentCassette(bool change)
        {
            // False leaves the rack and screen untouched.
            if (!change)
                return;
            labelEjection.Visible = true;
            // Change stays hidden until DisplayRunInfo reports the rack state and SetButtons runs.
            coloredButtonChangeReagentCassette.Visible = false;
            formInitial.theIViewController.OpenReagentRack();
            // An empty code is prefilled with the last saved one; this fires CodeChanged, which
            // validates it.
            if (CassetteCode == "")
                SetCassetteCode(FormPatient.LastSettings.ReagentCassetteCode);
        }

        /// <summary>
        /// A full code must decode; an empty one means no code. The code is checked as it is typed.
        /// </summary>
        private void CodeChanged(object sender, EventArgs e)
        {
            CassetteCode = textBoxReagentCassetteCode1.Text + textBoxReagentCassetteCode2.Text + textBoxReagentCassetteCode3.Text;
            // Lengths 1 to 8 stay invalid but show no error: typing "AB" with the rack out
            // disables OK and leaves the error label blank.
            bool valid = CassetteCode.Length == 0;
            if (CassetteCode.Length == 9)
            {
                try
                {
                    uint type, lotNumber;
                    // A code that fails to decode throws here, leaving valid false so the error
                    // text appears.
                    RackCodeConverter.Decode(CassetteCode, out type, out lotNumber, out expireDate);
                    labelExpireDate.Text = formInitial.LocRM.GetString("strExpireDate") + ": " + expireDate.ToShortDateString();
                    CheckExpireDate();
                    valid = true;
                }
                catch (Exception)
                {
                }
            }
            labelCodeError.Text = valid || CassetteCode.Length < 9 ? "" : formInitial.formSIP.originalCodeIsNotCorrect;
            // While the rack is in, OK is always enabled.
            coloredButtonReturn.Enabled = valid || !reagentRackIsOut;
            SIPTextBox box = sender as SIPTextBox;
            // A third character moves focus to the next box, except from the last box. The Focused
            // check keeps text set by code, such as SetCassetteCode, from moving focus.
            if (box != null && box.Text.Length == 3 && box != textBoxReagentCassetteCode3 && box.Focused)
                SelectNextControl(box, true, true, false, true);
        }

        /// <summary>
        /// With the keyboard in use the code is entered on FormSIP's cassette code panel.
        /// </summary>
        private void OpenSIP()
        {
            // The panel opens only with the SIP in use and the rack out, that is while the boxes
            // are enabled.
            if (!RennodexParameters.UseSIP || !reagentRackIsOut)
                return;
            formInitial.SIPfor = SIPforEnum.ReagCassCode;
            // Copies the current boxes so editing on the panel continues from them.
            formInitial.formSIP.textBoxReagentCassetteCode1.Text = textBoxReagentCassetteCode1.Text;
            formInitial.formSIP.textBoxReagentCassetteCode2.Text = textBoxReagentCassetteCode2.Text;
            formInitial.formSIP.textBoxReagentCassetteCode3.Text = textBoxReagentCassetteCode3.Text;
            formInitial.formSIP.pnReagCassCode.BringToFront();
            formInitial.formSIP.Show();
            formInitial.formSIP.BringToFront();
        }

        /// <summary>
        /// With the rack out: closes it with the code (none without cassette codes) and keeps a used
        /// code for the next change. Then back to where the screen was opened from.
        /// </summary>
        private void Return()
        {
            if (reagentRackIsOut)
            {
                // Without cassette codes the rack is closed with an empty code even if the boxes
                // hold text.
                string code = useCassetteCode ? CassetteCode : "";
                formInitial.theIViewController.CloseReagentRack(code);
                // An empty code never overwrites the saved one.
                if (code.Length > 0)
                    FormPatient.LastSettings.ReagentCassetteCode = code;
                reagentRackIsOut = false;
                SetButtons();
                formInitial.formPatient.WriteSettings(false);
            }
            Hide();
            // Undoes OnShowForm, which disabled these indicators while the screen was shown.
            formInitial.formStatus.EnableReagentAndVialIndicators(true);
            formInitial.DoShow(formInitial.GetNextToLastDialog());
        }

        public void RestoreDialog()
        {
            formInitial.DoShow(this);
        }

        public void OnShowForm()
        {
            formInitial.formStatus.EnableReagentAndVialIndicators(false);
        }

        public void ActivateForm()
        {
            // Refreshes from the core first, then sets the controls for the current rack state.
            UpdateCassetteInformation();
            SetButtons();
        }
    }
}
