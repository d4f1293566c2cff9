/*
 * Runs an on-screen keyboard dialog that edits one kind of input for other forms at a time:
 * patient data, a reagent cassette code, Y-axis scaling, a catheter name, network targets, an
 * event text and time, a vial ID, or a service code. The caller picks the mode through
 * formInitial.SIPfor, and each handler branches on that value. When a box gets focus,
 * txtb_GotFocus points the keyboard control at it, picks the key culture and sets whether OK is
 * enabled. btOK_Click copies the entered values into the matching controls of the owning form and
 * starts its follow-up calls, while btCancel_Click restores the owner's state without copying
 * anything. Most of these paths end in DoHide, so the form is hidden rather than closed.
 */
using MILEDEX.Common.GUI;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using FenmeLia;
using MILEDEX.WinCEControls;
using MILEDEX.WinCEControls.SIP;
using MILEDEX.Common;
using MILEDEX.OSAccess;
using UserGUI_FORSCUS;
using MILEDEX.SeriesBase;

namespace MILEDEX.UserGUI
{
    public class FormSIP : System.Windows.Forms.Form
    {
        #region Constants

        /// <summary>
        /// Owner form that supplies the mode (SIPfor), localized strings (LocRM) and every target
        /// form that OK and Cancel write to; it is assigned in the constructor after
        /// InitializeComponent has run.
        /// </summary>
        private FormInitial formInitial;
        private const Int32 SIP_TOP_HIDE_POSITION = 603;
        private const Int32 SIP_TOP_SHOW_POSITION = 326;
        private const Int32 SIP_LEFT_HIDE_POSITION = -797;
        private const Int32 SIP_LEFT_SHOW_POSITION = 10;
        /// <summary>
        /// Common bounds given to every content panel so that they overlap exactly; PANELS_TOP
        /// holds 6, the same value the constructor writes as a literal for Top.
        /// </summary>
        private const Int32 PANELS_TOP = 6;
        private const Int32 PANELS_LEFT = 10;
        private const Int32 PANELS_WIDTH = 766;
        private const Int32 PANELS_HEIGHT = 246;
        /// <summary>
        /// Set to true when the cassette code panel is left through Cancel or through OK while OK
        /// is enabled; this class only ever sets it to true.
        /// </summary>
        public bool leavingSIP;

        /// <summary>
        /// Rack codes passed to RackCodeConverter: CreateCode encodes with one or the other, and
        /// CheckReagentCassetteCode compares a decoded rack code against the cleaning value to show
        /// the cleaning notice.
        /// </summary>
        private const uint RACK_CODE_PRODUCTION = 0x00000000;
        private const uint RACK_CODE_CLEANING = 0x000000FF;


        #endregion

        #region Windows generated constructors and destructors
        /// <summary>
        /// Concatenation of the three cassette code boxes, rebuilt by textBoxCommonThings on every
        /// edit; a complete code is 9 characters (3 + 3 + 3), the length CheckReagentCassetteCode
        /// tests.
        /// </summary>
        public string CassetteCode = "";
        /// <summary>
        /// Hour spinner value from the previous ValueChanged; it starts at -1, so the first change
        /// can never look like an 11↔12 step to udHours_ValueChanged.
        /// </summary>
        private double LastHourValue = -1;
        /// <summary>
        /// Last help list index recorded by cboxHelp_SelectedIndexChanged or cboxHelp_Click; -1
        /// means none, and cboxHelp_Click only copies an item into the code box when the current
        /// index differs from this.
        /// </summary>
        private int selectedItemIndex = -1;

        /// <summary>
        /// Builds the controls, keeps the designer's error text, then lays each of the eight
        /// content panels on the same rectangle so that whichever is in front fills the content
        /// area.
        /// </summary>
        public FormSIP(FormInitial f)
        {
            //This call is required by the Windows Form Designer.
            InitializeComponent();
            // Has to run after InitializeComponent has loaded the designer text and before any
            // cassette check overwrites the label, because CheckReagentCassetteCode restores the
            // label from this copy.
            originalCodeIsNotCorrect = transparentLabelCodeError.Text;

            pnPatient.Top = 6;
            pnPatient.Left = PANELS_LEFT;
            pnPatient.Width = PANELS_WIDTH;
            pnPatient.Height = PANELS_HEIGHT;

            pnReagCassCode.Top = 6;
            pnReagCassCode.Left = PANELS_LEFT;
            pnReagCassCode.Width = PANELS_WIDTH;
            pnReagCassCode.Height = PANELS_HEIGHT;

            pnScaling.Top = 6;
            pnScaling.Left = PANELS_LEFT;
            pnScaling.Width = PANELS_WIDTH;
            pnScaling.Height = PANELS_HEIGHT;

            pnCatheter.Top = 6;
            pnCatheter.Left = PANELS_LEFT;
            pnCatheter.Width = PANELS_WIDTH;
            pnCatheter.Height = PANELS_HEIGHT;

            pnNetwork.Top = 6;
            pnNetwork.Left = PANELS_LEFT;
            pnNetwork.Width = PANELS_WIDTH;
            pnNetwork.Height = PANELS_HEIGHT;

            pnEvents.Top = 6;
            pnEvents.Left = PANELS_LEFT;
            pnEvents.Width = PANELS_WIDTH;
            pnEvents.Height = PANELS_HEIGHT;

            pnVialID.Top = 6;
            pnVialID.Left = PANELS_LEFT;
            pnVialID.Width = PANELS_WIDTH;
            pnVialID.Height = PANELS_HEIGHT;

            pnControlQuestion.Top = 6;
            pnControlQuestion.Left = PANELS_LEFT;
            pnControlQuestion.Width = PANELS_WIDTH;
            pnControlQuestion.Height = PANELS_HEIGHT;

            // The panel selector buttons stay in the layout but are not shown.
            bt13.Visible = false;
            bt15.Visible = false;
            bt19.Visible = false;
            bt20.Visible = false;
            bt22.Visible = false;
            bt31.Visible = false;
            bt32.Visible = false;
            bt37.Visible = false;

            // formInitial has to be assigned before LocRM is read on the next line.
            this.formInitial = f;
            this.btCancel.Text = formInitial.LocRM.GetString("strCancel");
            this.tbVialID.LostFocus += new EventHandler(this.TbVialID_LostFocus);
        }

        /// <summary>
        /// Forwards the vial box's focus loss to the form's own OnLostFocus, which raises the
        /// form's LostFocus event whenever the vial ID box loses focus.
        /// </summary>
        private void TbVialID_LostFocus(object sender, EventArgs e)
        {
            base.OnLostFocus(e);
        }
        #endregion

        #region Visual events

        public string originalCodeIsNotCorrect = "";

        /// <summary>
        /// Shared GotFocus handler of the SIP text boxes. The focused box becomes the keyboard's
        /// target, and then the culture is chosen in this order: both port boxes and Scaling mode
        /// get the numeric keys; service code, cassette code and network modes switch to English
        /// unless the US International layout is already set; every other case follows the UI
        /// culture. Senders that are not TextBox instances are ignored entirely.
        /// </summary>
        private void txtb_GotFocus(System.Object sender, System.EventArgs e)
        {
            if (sender is System.Windows.Forms.TextBox)
            {
                sip.TargetTextBox = ((System.Windows.Forms.TextBox)sender);
                if ((sender == sipTextBoxRemoteDataPort))
                {
                    sip.SelectCulture("NUM");
                }
                else if ((sender == this.sipTextBoxRemoteLogPort))
                {
                    sip.SelectCulture("NUM");
                }
                else if ((formInitial.SIPfor == SIPforEnum.Scaling))
                {
                    sip.SelectCulture("NUM");
                }
                else if ((formInitial.SIPfor == SIPforEnum.ControlQuestion) || (this.formInitial.SIPfor == SIPforEnum.ReagCassCode) || (this.formInitial.SIPfor == SIPforEnum.Network))
                {
                    // Skips reselecting when the layout is already US International, the layout
                    // the designer starts with; the check goes through formInitial.formSIP, the
                    // instance the owner holds.
                    if (formInitial.formSIP.sip.Layout != KeyLayout.ButtonLayout.layoutUSInternational)
                        formInitial.formSIP.sip.SelectCulture("ENG");
                }
                else
                {
                    // ThreeLetterWindowsLanguageName yields codes such as ENU or DEU; what
                    // SelectCulture does with them is up to SipControl.
                    sip.SelectCulture(System.Globalization.CultureInfo.CurrentUICulture.ThreeLetterWindowsLanguageName);
                }
                // In Events mode, focus on a text box also closes the time picker panel, so that
                // panel is never left open while text is typed.
                if (formInitial.SIPfor == SIPforEnum.Events)
                {
                    CloseTimePanel(sender, e);
                    btOK.Enabled = (tboxText.Text.Length > 0);
                }
                // OK rules by mode: a catheter name must be non-empty and not a lone "-", a vial
                // ID or patient ID must be non-empty, and Scaling is always allowed. The remaining
                // modes keep whatever state OK already has. The matching TextChanged handlers
                // repeat these rules so that OK follows each keystroke.
                if ((formInitial.SIPfor == SIPforEnum.CatheterfromPatient) || (formInitial.SIPfor == SIPforEnum.Catheter))
                {
                    btOK.Enabled = ((this.sipTextBoxEdit.Text.Length > 0) && (this.sipTextBoxEdit.Text != "-"));
                }
                else if ((formInitial.SIPfor == SIPforEnum.VialID) || (formInitial.SIPfor == SIPforEnum.VialIDbatch))
                {
                    btOK.Enabled = (tbVialID.Text.Length > 0);
                }
                else if (this.formInitial.SIPfor == SIPforEnum.Scaling)
                {
                    btOK.Enabled = true;
                }
                else if (formInitial.SIPfor == SIPforEnum.Patient)
                {
                    btOK.Enabled = (txtbPatID.Text.Length > 0);
                }
            }
        }

        /// <summary>
        /// Maps a display name from the language combo to the code passed to SelectCulture, for
        /// example "Danish" → "DAN". "Special" yields an empty string and any unlisted name yields
        /// null; comboxSIPLanguage_SelectedValueChanged passes both on unchanged.
        /// </summary>
        private string SelectedLanguage(string ThreeLetters)
        {
            switch (ThreeLetters)
            {
                case "Czech":
                    return "CZE";
                case "Danish":
                    return "DAN";
                case "GermanAustrian":
                    return "DEU";
                case "USInternational":
                    return "ENG";
                case "French":
                    return "FRA";
                case "Greek":
                    return "GRE";
                case "Dutch (Netherlands)":
                    return "NLD";
                case "Italian":
                    return "ITA";
                case "Norwegian":
                    return "NOR";
                case "Russian":
                    return "RUS";
                case "Spanish":
                    return "SPA";
                case "SwedishFinnish":
                    return "SWE";
                case "Turkish":
                    return "TUR";
                case "Special":
                    return "";
                case "Numerical":
                    return "NMU";
                //treat other cultures as English All Nations
                default:
                    return null;
            }
        }
        
        /// <summary>
        /// The selector handlers share one pattern: bring a panel to the front, set the title, then
        /// bring the title label in front of that panel so it stays readable. Their title strings
        /// are fixed text and are not taken from LocRM.
        /// </summary>
        private void bt13_Click(object sender, System.EventArgs e)
        {
            this.pnPatient.BringToFront();
            this.lbFunc.Text = "PATIENT INFO";
            this.lbFunc.BringToFront();

        }
        
        private void bt15_Click(object sender, System.EventArgs e)
        {
            this.pnReagCassCode.BringToFront();
            this.lbFunc.Text = "REAGENT CASSETTE";
            this.lbFunc.BringToFront();

        }
        
        private void bt19_Click(object sender, System.EventArgs e)
        {
            this.pnScaling.BringToFront();
            this.lbFunc.Text = "SCALING";
            this.lbFunc.BringToFront();

        }
        
        private void bt20_Click(object sender, System.EventArgs e)
        {
            this.pnCatheter.BringToFront();
            this.lbFunc.Text = "SETTINGS AND CONTROLS";
            this.lbFunc.BringToFront();


        }
        
        private void bt22_Click(object sender, System.EventArgs e)
        {
            this.pnNetwork.BringToFront();
            this.lbFunc.Text = "NETWORK";
            this.lbFunc.BringToFront();

        }
        
        private void bt31_Click(object sender, System.EventArgs e)
        {
            this.pnEvents.BringToFront();
            this.lbFunc.Text = "EVENTS FOR         ";
            this.lbFunc.BringToFront();


        }
        
        private void bt32_Click(object sender, System.EventArgs e)
        {
            this.pnVialID.BringToFront();
            this.lbFunc.Text = "GRAPHS";
            this.lbFunc.BringToFront();


        }
        
        private void bt37_Click(object sender, System.EventArgs e)
        {
            this.pnControlQuestion.BringToFront();
            this.lbFunc.Text = "CONTROL QUESTION";
            this.lbFunc.BringToFront();

        }
        
        /// <summary>
        /// Undoes only what the owner needs in each mode. The patient-related modes re-enable the
        /// patient status tab and the dialog selector, and CatheterfromPatient also reports an
        /// empty catheter with false to formPatient. Events tells frmEvents that the action was
        /// dropped. OK is re-enabled so the next use does not start disabled.
        /// </summary>
        private void btCancel_Click(object sender, System.EventArgs e)
        {
            if (formInitial.SIPfor == SIPforEnum.CatheterfromPatient)
            {
                this.formInitial.formStatus.HideDialogSelector(false);
                this.formInitial.FormStatusEnable(true, FormStatus.DialogIndicatorTab.ditPatient);
                this.formInitial.formPatient.AddNewCatheterFromSipForm("", false);
            }
            else if (formInitial.SIPfor == SIPforEnum.Events)
            {
                this.formInitial.formGraphs.frmEvents.buttonAction(false);
            }
            else if (formInitial.SIPfor == SIPforEnum.Patient)
            {
                this.formInitial.formStatus.HideDialogSelector(false);
                this.formInitial.FormStatusEnable(true, FormStatus.DialogIndicatorTab.ditPatient);
            }
            btOK.Enabled = true;
            if (formInitial.SIPfor == SIPforEnum.ReagCassCode)
            {
                // Same flag the cassette branch of btOK_Click sets, so the cassette dialog reports
                // being left on both exits.
                this.leavingSIP = true;
            }
            DoHide();
        }

        #endregion

        #region Events

        /// <summary>
        /// Shows the code of the chosen language in the red label and hands that same text to
        /// SipControl, so the label always shows what was requested. SelectedItem must be non-null
        /// here because ToString is called on it directly.
        /// </summary>
        private void comboxSIPLanguage_SelectedValueChanged(object sender, EventArgs e)
        {
            this.lbSIPLanguage.Text = SelectedLanguage(comboxSIPLanguage.SelectedItem.ToString());
            sip.SelectCulture(this.lbSIPLanguage.Text);
        }

        /// <summary>
        /// Common exit for the OK and Cancel paths: blocking of invalid characters is switched back
        /// on before hiding, so every hide leaves the keyboard in the state the designer starts it
        /// in.
        /// </summary>
        private void DoHide()
        {
            sip.BlockInvalidInputChars = true;
            this.Hide();
        }

        /// <summary>
        /// Show on the hidden form leaves it where it stood among the windows (under X without a
        /// window manager), so each showing puts it in front of the form that asked for it, once
        /// the window is up.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            // The base call raises VisibleChanged first; BeginInvoke defers BringToFront until the
            // queued messages, including the one that shows the window, have been handled.
            base.OnVisibleChanged(e);
            if (Visible)
                BeginInvoke(new MethodInvoker(BringToFront));
        }
        /// <summary>
        /// Switches the service code panel between two looks. When a control question is waiting
        /// for approval, the panel turns red, shows the access code prompt and hides the help list.
        /// Otherwise it gets the grey default, the service code prompt and visible help.
        /// </summary>
        internal void SetServiceCodeAttributes(bool waitingForApproval)
        {

            if ((formInitial.SIPfor == SIPforEnum.ControlQuestion && waitingForApproval == true))
            {
                this.pnGeneral.BackColor = System.Drawing.Color.Red;
                this.labelEnterCode.Text = formInitial.LocRM.GetString("strAccesCode");
                this.cboxHelp.Visible = false;
                this.cboxShowHelp.Visible = false;

            }
            else
            {
                // RGB 221,221,221 is the designer colour of pnGeneral, so this branch fully
                // restores the default look.
                this.pnGeneral.BackColor = System.Drawing.Color.FromArgb(221, 221, 221);
                this.labelEnterCode.Text = formInitial.LocRM.GetString("strServiceCode");
                this.cboxHelp.Visible = true;
                this.cboxShowHelp.Visible = true;
            }
        }

        /// <summary>
        /// Commits the panel's values to the owner for the current mode. Network stays open while a
        /// port is rejected, ReagCassCode stays open while OK is disabled, and ControlQuestion
        /// hides only on an OK or Cancel answer; the other branches hide at once.
        /// </summary>
        private void btOK_Click(object sender, System.EventArgs e)
        {

            if (formInitial.SIPfor == SIPforEnum.Patient)
            {
                // The patient fields are copied before CheckNewPatientButton and
                // CheckLastPatientTextChange run, so those calls see the new text; focus then
                // moves to the container combo of the patient form.
                formInitial.formPatient.textBoxIDNumber.Text = this.txtbPatID.Text;
                formInitial.formPatient.textBoxFirstName.Text = this.txtbFirstName.Text;
                formInitial.formPatient.textBoxLastName.Text = this.txtbLastName.Text;
                formInitial.formPatient.textBoxNotes.Text = this.txtbNotes.Text;
                formInitial.formPatient.CheckNewPatientButton();
                formInitial.formPatient.CheckLastPatientTextChange(0);
                formInitial.formStatus.HideDialogSelector(false);
                formInitial.FormStatusEnable(true, FormStatus.DialogIndicatorTab.ditPatient);
                formInitial.formPatient.comboBoxPatientContainers.Focus();
                DoHide();

            }
            else  if ((formInitial.SIPfor == SIPforEnum.Scaling))
            {
                // All scaling values are copied first, so SetMaxMinParameters, SetDecimalPlaces
                // and SetMinMaxFieldChanged run only after the target boxes hold the new entries.
                formInitial.formRennodexParameters.sipNumericBoxYMax.Text = this.sipNumericBoxYMax.Text;
                formInitial.formRennodexParameters.sipNumericBoxYMin.Text = this.sipNumericBoxYMin.Text;

                formInitial.formRennodexParameters.checkBoxUseNormalInterval.Checked = this.checkBoxUseNormalInterval.Checked;
                formInitial.formRennodexParameters.sipNumericBoxNormalIntervalMax.Text = this.sipNumericBoxNormalIntervalMax.Text;
                formInitial.formRennodexParameters.sipNumericBoxNormalIntervalMin.Text = this.sipNumericBoxNormalIntervalMin.Text;

                formInitial.formRennodexParameters.SetMaxMinParameters();
                formInitial.formRennodexParameters.SetDecimalPlaces();
                formInitial.formRennodexParameters.SetMinMaxFieldChanged();

                DoHide();
            }

            else if (formInitial.SIPfor == SIPforEnum.Catheter)
            {
                formInitial.formRennodexParameters.sipTextBoxEdit.Text = this.sipTextBoxEdit.Text;

                DoHide();
            }

            else if (formInitial.SIPfor == SIPforEnum.Network)
            {

                // A true result from SetValue counts as a rejected port, which turns its box red.
                // Both ports are checked before deciding, so each shows its own state, and nothing
                // is copied unless both pass.
                bool p1 = this.sipTextBoxRemoteDataPort.SetValue();

                if (p1)
                    this.sipTextBoxRemoteDataPort.BackColor = System.Drawing.Color.Red;
                else
                    this.sipTextBoxRemoteDataPort.BackColor = System.Drawing.SystemColors.Window;

                bool p2 = this.sipTextBoxRemoteLogPort.SetValue();
                if (p2)
                    this.sipTextBoxRemoteLogPort.BackColor = System.Drawing.Color.Red;
                else
                    this.sipTextBoxRemoteLogPort.BackColor = System.Drawing.SystemColors.Window;


                if (p1 == false && p2 == false)
                {
                    formInitial.formRennodexParameters.sipTextBoxRemoteDataHost.Text = this.sipTextBoxRemoteDataHost.Text;
                    formInitial.formRennodexParameters.sipTextBoxRemoteDataPort.Text = this.sipTextBoxRemoteDataPort.Text;
                    formInitial.formRennodexParameters.sipTextBoxRemoteLogHost.Text = this.sipTextBoxRemoteLogHost.Text;
                    formInitial.formRennodexParameters.sipTextBoxRemoteLogPort.Text = this.sipTextBoxRemoteLogPort.Text;
                    // An empty storage path unticks network storage and hides its box on the
                    // target form, whatever the check box here says. Otherwise the path, the tick
                    // and the visibility all follow cbNetworkStoreSIP.
                    if (tbNetworkStoreSIP.Text == "")
                    {
                        formInitial.formRennodexParameters.cbNetworkStorage.Checked = false;
                        formInitial.formRennodexParameters.tbNetworkStorage.Visible = false;
                    }
                    else
                    {
                        formInitial.formRennodexParameters.tbNetworkStorage.Text = tbNetworkStoreSIP.Text;
                        formInitial.formRennodexParameters.cbNetworkStorage.Checked = cbNetworkStoreSIP.Checked;
                        formInitial.formRennodexParameters.tbNetworkStorage.Visible = cbNetworkStoreSIP.Checked;
                    }

                    formInitial.formRennodexParameters.checkBoxSendData.Checked = this.checkBoxSendData.Checked;
                    formInitial.formRennodexParameters.checkBoxSendLog.Checked = this.checkBoxSendLog.Checked;
                    // The log host panel's visibility is copied because
                    // checkBoxSendLog_CheckStateChanged_1 keeps it equal to the send-log tick.
                    formInitial.formRennodexParameters.panelRemoteLogHost.Visible = this.panelRemoteLogHost.Visible;
                    DoHide();
                }
            }

            else if (formInitial.SIPfor == SIPforEnum.ControlQuestion)
            {
                // ModalDialog is set around the handler call and cleared in finally, so it is
                // reset even if ServiceCodeHandler throws. The result selects the path: OK
                // restarts the application, Cancel hides the form, Ignore resets the panel for a
                // new code, and any other result selects the typed code for correction.
                DialogResult result = DialogResult.Cancel;
                formInitial.formStatusMessages.ModalDialog = true;
                try
                {
                    result = this.formInitial.formActions.formQuestion.ServiceCodeHandler(this.sipTextBoxServiceCode.Text);
                }
                finally
                {
                    formInitial.formStatusMessages.ModalDialog = false;
                }

                if (result == DialogResult.OK)
                {
                    DoHide();

                    // The shutdown runs in this order: switch the GUI, suspend all work packages,
                    // force the database closed, end the helper processes, and call RestartThis(0)
                    // last.
                    formInitial.theIViewController.SetGUI(0);
                    formInitial.theIViewController.SuspendAllWorkpackages(true);
                    formInitial.theIViewController.ForceCloseDatabase();
                    OS_Access.KillProcessByName("OnlineLogDisplay");
                    OS_Access.KillCLIA();
                    OS_Access.RestartThis(0);

                    formInitial.formStatusMessages.ModalDialog = false;
                }
                else if (result == DialogResult.Cancel)
                {
                    DoHide();
                }
                else if (result == DialogResult.Ignore)
                {
                    // Ignore drops the red approval look and clears the box, so a new code can be
                    // typed from scratch.
                    SetServiceCodeAttributes(false);
                    this.sipTextBoxServiceCode.Text = "";
                    this.sipTextBoxServiceCode.Focus();
                }
                else
                {
                    this.sipTextBoxServiceCode.SelectAll();
                    this.sipTextBoxServiceCode.Focus();
                }

            }

            else if (formInitial.SIPfor == SIPforEnum.ReagCassCode)
            {

                // Copies only while OK is enabled; CheckReagentCassetteCode enables it for an
                // empty code or for a 9-character code that decodes.
                if (this.btOK.Enabled)
                {
                    formInitial.formCassetteCode.textBoxReagentCassetteCode1.Text = this.textBoxReagentCassetteCode1.Text;
                    formInitial.formCassetteCode.textBoxReagentCassetteCode2.Text = this.textBoxReagentCassetteCode2.Text;
                    formInitial.formCassetteCode.textBoxReagentCassetteCode3.Text = "";
                    formInitial.formCassetteCode.textBoxReagentCassetteCode3.Text = this.textBoxReagentCassetteCode3.Text;
                    leavingSIP = true;
                    DoHide();
                }

            }
            else
            {
                // The event's text, date, hours, minutes and AM/PM are copied to frmEvents, and
                // this form is hidden. Then frmEvents.btnOK_Click runs as if its OK button had
                // been pressed, with null event args.
                if (formInitial.SIPfor == SIPforEnum.Events)
                {
                    formInitial.formGraphs.frmEvents.tboxText.Text = this.tboxText.Text;
                    formInitial.formGraphs.frmEvents.dtPick.Value = this.dtPick.Value;
                    formInitial.formGraphs.frmEvents.udHours.Text = this.udHours.Text;
                    formInitial.formGraphs.frmEvents.udHours.Value = this.udHours.Value;
                    formInitial.formGraphs.frmEvents.udMinutes.Text = this.udMinutes.Text;
                    formInitial.formGraphs.frmEvents.udMinutes.Value = this.udMinutes.Value;
                    formInitial.formGraphs.frmEvents.rbAM.Checked = this.rbAM.Checked;
                    formInitial.formGraphs.frmEvents.rbPM.Checked = this.rbPM.Checked;
                    formInitial.formSIP.tboxTime.Text = this.tboxTime.Text;
                    DoHide();
                    formInitial.formGraphs.frmEvents.btnOK_Click(sender, null);
                }
                else if (formInitial.SIPfor == SIPforEnum.VialID)
                {
                    formInitial.formGraphs.formForscusVials.tbVialID.Text = this.tbVialID.Text;
                    DoHide();
                }
                else if (formInitial.SIPfor == SIPforEnum.VialIDbatch)
                {
                    // The batch form's vial ID is written only when it differs from the value
                    // entered here.
                    if (formInitial.formActions.theNewBatchForm.txtVialID.Text != tbVialID.Text)
                    {
                        formInitial.formActions.theNewBatchForm.txtVialID.Text = this.tbVialID.Text;
                    }
                    DoHide();
                }
                else if (formInitial.SIPfor == SIPforEnum.CatheterfromPatient)
                {
                    // Passes the entered name with true, where Cancel passes an empty name with
                    // false, then restores the patient status tab as the patient branch does.
                    formInitial.formPatient.AddNewCatheterFromSipForm(this.sipTextBoxEdit.Text, true);
                    formInitial.formStatus.HideDialogSelector(false);
                    formInitial.FormStatusEnable(true, FormStatus.DialogIndicatorTab.ditPatient);
                    DoHide();
                }
            }

        }
        #endregion

        #region Events

        /// <summary>
        /// The keyboard's Enter key follows the NextControl chain set in the designer. It focuses
        /// and selects the next SIP text box, or clicks the next ColoredButton while it is enabled,
        /// which for single-field panels is OK.
        /// </summary>
        private void sip_Enter(object sender, System.EventArgs e)
        {
            // Only SIPTextBox targets carry a NextControl chain, so Enter does nothing when the
            // target is a plain TextBox.
            if (sip.TargetTextBox is SIPTextBox)
            {
                SIPTextBox txb = this.sip.TargetTextBox as SIPTextBox;
                if (txb.NextControl is SIPTextBox)
                {
                    // The target is moved explicitly before Focus is called; for boxes wired to
                    // txtb_GotFocus, focusing sets the target again and reselects the culture.
                    sip.TargetTextBox = ((System.Windows.Forms.TextBox)txb.NextControl as SIPTextBox);
                    sip.TargetTextBox.Focus();
                    sip.TargetTextBox.SelectAll();
                }
                else if (txb.NextControl is ColoredButton && txb.NextControl.Enabled)
                {
                    (txb.NextControl as ColoredButton).DoClick();
                }
            }
        }

        /// <summary>
        /// The designer chains Enter from Y min to Y max and back, and from interval min to
        /// interval max and back. Ticking shows the interval panel and sends Enter from Y max into
        /// the interval pair, while unticking restores Y max → Y min and puts focus back on Y max.
        /// </summary>
        private void checkBoxUseNormalInterval_CheckStateChanged(object sender, System.EventArgs e)
        {
            this.panelNormalInterval.Visible = this.checkBoxUseNormalInterval.Checked;
            if (this.checkBoxUseNormalInterval.Checked == true)
            {
                this.sipNumericBoxYMax.NextControl = this.sipNumericBoxNormalIntervalMax;
                this.sipNumericBoxNormalIntervalMax.Focus();
            }
            else
            {
                this.sipNumericBoxYMax.NextControl = this.sipNumericBoxYMin;
                this.sipNumericBoxYMax.Focus();
            }
        }

        /// <summary>
        /// Shows the log host panel with the tick and moves focus into it. When unticked, focus
        /// goes to the data host box only if its panel is enabled, which
        /// checkBoxSendData_CheckStateChanged ties to the send-data tick.
        /// </summary>
        private void checkBoxSendLog_CheckStateChanged_1(object sender, EventArgs e)
        {
            this.panelRemoteLogHost.Visible = this.checkBoxSendLog.Checked;
            if (this.checkBoxSendLog.Checked)
            {
                this.sipTextBoxRemoteLogHost.Focus();
                this.sipTextBoxRemoteLogHost.SelectAll();
            }
            else if (this.panelRemoteDataHost.Enabled)
            {
                this.sipTextBoxRemoteDataHost.Focus();
                this.sipTextBoxRemoteDataHost.SelectAll();
            }
        }

        /// <summary>
        /// Each cassette box is upper-cased when it loses focus. Setting Text raises TextChanged,
        /// so textBoxCommonThings checks the code again in its final case.
        /// </summary>
        private void textBoxReagentCassetteCode1_LostFocus_1(object sender, EventArgs e)
        {
            this.textBoxReagentCassetteCode1.Text = this.textBoxReagentCassetteCode1.Text.ToUpper();
        }

        private void textBoxReagentCassetteCode2_LostFocus_1(object sender, EventArgs e)
        {
            this.textBoxReagentCassetteCode2.Text = this.textBoxReagentCassetteCode2.Text.ToUpper();
        }

        private void textBoxReagentCassetteCode3_LostFocus_1(object sender, EventArgs e)
        {
            this.textBoxReagentCassetteCode3.Text = this.textBoxReagentCassetteCode3.Text.ToUpper();
        }

        /// <summary>
        /// Clears all three boxes, and each clear raises TextChanged; the last check sees an empty
        /// code, which CheckReagentCassetteCode accepts by enabling OK. Focus returns to the first
        /// box.
        /// </summary>
        private void coloredButtonNoCode_Click_1(object sender, EventArgs e)
        {
            this.textBoxReagentCassetteCode1.Text = "";
            this.textBoxReagentCassetteCode2.Text = "";
            this.textBoxReagentCassetteCode3.Text = "";
            this.textBoxReagentCassetteCode1.Focus();
        }

        /// <summary>
        /// Works on the CassetteCode field. A 9-character code is decoded: on success OK is enabled
        /// and true is returned, with "Cleaning cassette" shown when the rack code is the cleaning
        /// value. Any other length hides the error, enables OK only for length 0 and returns false;
        /// for example "ABC" + "DEF" + "" has length 6 and disables OK. If decoding throws, the
        /// error text is shown, OK is disabled and false is returned.
        /// </summary>
        public bool CheckReagentCassetteCode(bool doSetLabels, string casetteCode)
        {
            try
            {
                uint rackCode = 0;
                uint weekNumber = 0;
                DateTime expirationDate;

                if (CassetteCode.Length == 9)
                {
                    RackCodeConverter.Decode(CassetteCode, out rackCode, out weekNumber, out expirationDate);

                    if (rackCode == RACK_CODE_CLEANING)
                    {
                        this.transparentLabelCodeError.Visible = true;
                        this.transparentLabelCodeError.Text = "Cleaning cassette";

                    }
                    else
                    {
                        this.transparentLabelCodeError.Visible = false;
                        this.transparentLabelCodeError.Text = this.originalCodeIsNotCorrect;
                    }
                    btOK.Enabled = true;


                    return true;
                }
                else
                {
                    this.transparentLabelCodeError.Visible = false;
                    this.transparentLabelCodeError.Text = this.originalCodeIsNotCorrect;
                    btOK.Enabled = CassetteCode.Length == 0;
                    return false;
                }

            }
            catch
            {
                transparentLabelCodeError.Visible = true;
                // Visible was set to true on the line above, so OK always ends up disabled on this
                // path.
                btOK.Enabled = !transparentLabelCodeError.Visible;
                transparentLabelCodeError.Text = this.originalCodeIsNotCorrect;
                return false;
            }
        }
        /// <summary>
        /// Encodes a new 9-character code with the production or the cleaning rack code and an
        /// expiry six months from now, then splits it 3/3/3 into the boxes. Each assignment raises
        /// TextChanged, so the generated code is checked again at once. If encoding throws, a
        /// dialog points the user to the system date and time.
        /// </summary>
        private void CreateCode(bool production)
        {
            try
            {
                string reagCassCode;
                DateTime expirationDate;

                RackCodeConverter.Encode(production ? RACK_CODE_PRODUCTION : RACK_CODE_CLEANING,
                    DateTime.Now.AddMonths(6), 1, out reagCassCode, out expirationDate);

                this.textBoxReagentCassetteCode1.Text = reagCassCode.Substring(0, 3);
                this.textBoxReagentCassetteCode2.Text = reagCassCode.Substring(3, 3);
                this.textBoxReagentCassetteCode3.Text = reagCassCode.Substring(6, 3);
            }
            catch (Exception)
            {
                FormYesNo.ShowDialog("Could not create a code. Check the system date-time! Bad backup battery?");
            }
        }

        /// <summary>
        /// Rebuilds CassetteCode from the three boxes on every edit. The exact words CLEAN or
        /// STERILIZE, however they are split across the boxes, are replaced by a generated cleaning
        /// code. Equals is case-sensitive, so lower-case input matches only after the LostFocus
        /// handlers have upper-cased the boxes. The check then updates the error label and OK. The
        /// method returns false, so the callers go on to their auto-advance step.
        /// </summary>
        private bool textBoxCommonThings()
        {
            CassetteCode = textBoxReagentCassetteCode1.Text + textBoxReagentCassetteCode2.Text + textBoxReagentCassetteCode3.Text;

            if ((CassetteCode.Equals("CLEAN")) || (CassetteCode.Equals("STERILIZE")))
                CreateCode(false);

            CheckReagentCassetteCode(false, CassetteCode);
            return false;
        }
        #endregion
        /*************************************************************************************************************/
        private void textBoxReagentCassetteCode1_TextChanged(object sender, EventArgs e)
        {
            if (textBoxCommonThings())
                return;
            // Three characters in the first box move focus to the second box and select its text
            // so that new keystrokes overwrite it; box 2 advances to box 3, and box 3 wraps back
            // to box 1.
            if (this.textBoxReagentCassetteCode1.Text.Length == 3)
            {
                this.textBoxReagentCassetteCode2.Focus();
                this.textBoxReagentCassetteCode2.SelectAll();
            }
        }
        /*************************************************************************************************************/
        private void textBoxReagentCassetteCode2_TextChanged(object sender, EventArgs e)
        {
            if (textBoxCommonThings())
                return;
            if (this.textBoxReagentCassetteCode2.Text.Length == 3)
            {
                this.textBoxReagentCassetteCode3.Focus();
                this.textBoxReagentCassetteCode3.SelectAll();
            }
        }
        /*************************************************************************************************************/
        private void textBoxReagentCassetteCode3_TextChanged(object sender, EventArgs e)
        {
            if (textBoxCommonThings())
                return;
            if (this.textBoxReagentCassetteCode3.Text.Length == 3)
            {
                this.textBoxReagentCassetteCode1.Focus();
                this.textBoxReagentCassetteCode1.SelectAll();
            }
        }

        /// <summary>
        /// Every activation outside ControlQuestion mode resets the service code panel to its
        /// default look, so the red approval look is left alone only in that mode.
        /// </summary>
        private void FormSIP_Activated(object sender, EventArgs e)
        {
            if (this.formInitial.SIPfor != SIPforEnum.ControlQuestion)
            {
                SetServiceCodeAttributes(false);
            }
        }

        /// <summary>
        /// Controls of the time picker on the Events panel: the read-only tboxTime opens pnlTime
        /// when focused, udHours, udMinutes, rbAM and rbPM edit the time, and btnTimeOK writes it
        /// to frmEvents.newDateTime.
        /// </summary>
        private TransparentPanel pnlTime;
        internal Panel pnlAMPM;
        internal RadioButton rbPM;
        internal RadioButton rbAM;
        internal TransparentLabel transparentLabel16;
        internal TransparentLabel lblHour;
        internal SIPNumUpDown udMinutes;
        internal SIPNumUpDown udHours;
        internal SIPTextBox tboxTime;
        internal DateTimePicker dtPick;
        internal TransparentLabel pnlDate;
        internal TransparentLabel lblTime;
        internal ColoredButton btnTimeOK;

        /// <summary>
        /// Toggles the time panel. If the panel is open, focus closes it and moves to the event
        /// text. If it is closed, the shown time is loaded into the spinners and the panel opens
        /// with the hours spinner focused.
        /// </summary>
        private void tboxTime_GotFocus(object sender, EventArgs e)
        {
            if (this.pnlTime.Visible)
            {
                this.CloseTimePanel(this, new EventArgs());
                this.tboxText.Focus();
            }
            else
            {
                // tboxTime must hold text that DateTime.Parse accepts in the current culture, or
                // this line throws. With an empty AM string (24-hour display) the hour is copied
                // as it is. Otherwise 13..23 become 1..11 PM, 12 stays 12 PM, 0 becomes 12 AM and
                // 1..11 stay AM; for example 14:05 gives 2, PM and 5 minutes.
                DateTime d = DateTime.Parse(this.tboxTime.Text);
                if (FormInitial.theAMstring == "")
                    this.udHours.Value = d.Hour;
                else if (d.Hour > 12)
                {
                    this.udHours.Value = d.Hour - 12;
                    this.rbPM.Checked = true;
                }
                else if (d.Hour == 12)
                {
                    this.udHours.Value = 12;
                    this.rbPM.Checked = true;
                }
                else if (d.Hour == 0)
                {
                    this.udHours.Value = 12;
                    this.rbAM.Checked = true;
                }
                else
                {
                    this.udHours.Value = d.Hour;
                    this.rbAM.Checked = true;
                }
                this.udMinutes.Value = d.Minute;
                this.pnlTime.Visible = true;
                this.pnlTime.BringToFront();
                this.udHours.Focus();
            }
        }//tboxTime_GotFocus

        /// <summary>
        /// Rebuilds the shown time from the spinners on a fixed day, because only the time part is
        /// formatted. In 12-hour mode PM adds 12 to hours 1..11 and keeps 12 as 12, and AM keeps
        /// 1..11 while AM with 12 adds no hours, giving 00:mm. In 24-hour mode the hour is added
        /// unchanged. Example: PM, 3 and 20 minutes gives 15:20, formatted with
        /// MyCultureInfo.ShortTimeFormat.
        /// </summary>
        private void udHours_TextChanged(object sender, EventArgs e)
        {
            DateTime d = new DateTime(2008, 1, 1, 0, (int)this.udMinutes.Value, 0);
            if (FormInitial.theAMstring != "")
            {
                if (this.rbPM.Checked)
                {
                    if (this.udHours.Value < 12)
                        d = d.AddHours(12 + this.udHours.Value);
                    else
                        d = d.AddHours(this.udHours.Value);
                }
                else if (this.udHours.Value < 12)
                    d = d.AddHours(this.udHours.Value);
            }
            else
                d = d.AddHours(this.udHours.Value);
            this.tboxTime.Text = d.ToString(MyCultureInfo.ShortTimeFormat);
            this.tboxTime.Invalidate();
        }

        /// <summary>
        /// The minutes ValueChanged event and udHours_ValueChanged both route here, so every
        /// spinner change rebuilds tboxTime.
        /// </summary>
        private void TimeChanged(object sender, EventArgs e)
        {
            udHours_TextChanged(sender, e);
        }

        /// <summary>
        /// In 12-hour mode, a step of the hour across the 11/12 boundary in either direction
        /// toggles AM/PM the way a clock does; for example 11 → 12 while AM switches to PM.
        /// LastHourValue is updated before the display is rebuilt, so the next step compares
        /// against this value.
        /// </summary>
        private void udHours_ValueChanged(object sender, EventArgs e)
        {
            if (FormInitial.theAMstring != "")
            {
                if (LastHourValue == 11 && this.udHours.Value == 12)
                {
                    if (rbAM.Checked)
                        this.rbPM.Checked = true;
                    else
                        this.rbAM.Checked = true;
                }
                else if (LastHourValue == 12 && this.udHours.Value == 11)
                {
                    if (rbAM.Checked)
                        this.rbPM.Checked = true;
                    else
                        this.rbAM.Checked = true;
                }
            }
            LastHourValue = this.udHours.Value;
            TimeChanged(sender, e);
        }

        /// <summary>
        /// Hides the time picker without saving; only btnTimeOK writes the time. Focus on the date
        /// picker, on a text box in Events mode, on OK or on Cancel all call this.
        /// </summary>
        private void CloseTimePanel(object sender, EventArgs e)
        {
            if (this.pnlTime.Visible == false)
                return;
            {
                this.pnlTime.Hide();
            }
        }

        /// <summary>
        /// Saves first and then hides, so newDateTime reflects the spinners at the moment of the
        /// click.
        /// </summary>
        private void btnTimeOK_Click(object sender, EventArgs e)
        {
            this.SetTime();
            this.pnlTime.Hide();
        }
        /// <summary>
        /// Sets frmEvents.newDateTime to dtPick.Value plus the chosen hours and minutes, converting
        /// 12-hour input the same way as udHours_TextChanged. PM 1..11 adds 12, PM 12 stays 12, and
        /// AM 12 adds no hours; for example AM, 12 and 30 minutes gives dtPick.Value plus 30
        /// minutes.
        /// </summary>
        private void SetTime()
        {
            if (FormInitial.theAMstring == "")
                this.formInitial.formGraphs.frmEvents.newDateTime =
                    this.dtPick.Value.AddHours(udHours.Value).AddMinutes(udMinutes.Value);
            else if (this.rbPM.Checked)
            {
                if (this.udHours.Value < 12)
                    this.formInitial.formGraphs.frmEvents.newDateTime =
                        this.dtPick.Value.AddHours(udHours.Value + 12).AddMinutes(udMinutes.Value);
                else
                    this.formInitial.formGraphs.frmEvents.newDateTime =
                        this.dtPick.Value.AddHours(udHours.Value).AddMinutes(udMinutes.Value);
            }
            else
            {
                if (this.udHours.Value < 12)
                    this.formInitial.formGraphs.frmEvents.newDateTime =
                        this.dtPick.Value.AddHours(udHours.Value).AddMinutes(udMinutes.Value);
                else
                    this.formInitial.formGraphs.frmEvents.newDateTime =
                        this.dtPick.Value.AddMinutes(udMinutes.Value);
            }
        }//SetTime

        /// <summary>
        /// Enables the data host panel with the tick (the panel stays visible either way) and moves
        /// focus into the host box when ticked.
        /// </summary>
        private void checkBoxSendData_CheckStateChanged(object sender, EventArgs e)
        {
            this.panelRemoteDataHost.Enabled = this.checkBoxSendData.Checked;
            if (this.checkBoxSendData.Checked == true)
            {
                this.sipTextBoxRemoteDataHost.Focus();
                this.sipTextBoxRemoteDataHost.SelectAll();
            }
        }

        private void sipNumericBoxNormalIntervalMin_GotFocus(object sender, EventArgs e)
        {
        }

        private void SetDirtyOnEvent(Object sender, EventArgs e)
        {
        }

        private void sipNumericBoxNormalIntervalMin_LostFocus(object sender, EventArgs e)
        {

        }

        private void sipNumericBoxNormalIntervalMax_GotFocus(object sender, EventArgs e)
        {
        }

        private void sipNumericBoxNormalIntervalMax_LostFocus(object sender, EventArgs e)
        {
        }

        private void panelNormalInterval_GotFocus(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Wired to LostFocus of both interval boxes: a minimum above the maximum is pulled down to
        /// the maximum, for example min 80 with max 50 gives min 50.
        /// </summary>
        private void sipNumericBoxNormalIntervalMax_LostFocus_1(object sender, EventArgs e)
        {
            if (this.sipNumericBoxNormalIntervalMin.Value > this.sipNumericBoxNormalIntervalMax.Value)
            {
                this.sipNumericBoxNormalIntervalMin.Value = this.sipNumericBoxNormalIntervalMax.Value;
            }
        }

        /// <summary>
        /// Wired to LostFocus of both Y boxes. When max is not above min, min is reset to 0, and if
        /// max is still not above 0 it becomes 1. Example: max 10 with min 20 gives min 0; max 0
        /// with min 0 gives max 1.
        /// </summary>
        private void sipNumericBoxYMin_LostFocus(System.Object sender, System.EventArgs e)
        {
            if (this.sipNumericBoxYMax.Value <= this.sipNumericBoxYMin.Value)
            {
                this.sipNumericBoxYMin.Value = 0;
                if (this.sipNumericBoxYMax.Value <= this.sipNumericBoxYMin.Value)
                    this.sipNumericBoxYMax.Value = 1;
            }
        }

        private void udHours_LostFocus(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Focus on OK or Cancel closes the time panel, which drops any spinner changes not yet
        /// saved with btnTimeOK.
        /// </summary>
        private void btOK_GotFocus(object sender, EventArgs e)
        {
            CloseTimePanel(sender, e);
        }

        private void btCancel_GotFocus(object sender, EventArgs e)
        {
            CloseTimePanel(sender, e);
        }

        private void labelNormalIntervalMax_ParentChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Same rule as the catheter branch of txtb_GotFocus, applied on every keystroke.
        /// </summary>
        private void sipTextBoxEdit_TextChanged(object sender, EventArgs e)
        {
            btOK.Enabled = (((this.sipTextBoxEdit.Text.Length > 0) && (this.sipTextBoxEdit.Text != "-")));

        }

        private void tbVialID_TextChanged(object sender, EventArgs e)
        {
            btOK.Enabled = (tbVialID.Text.Length > 0);
        }

        private void tboxText_TextChanged(object sender, EventArgs e)
        {
            btOK.Enabled = (tboxText.Text.Length > 0);
        }

        /// <summary>
        /// Enables OK and selects the help entry that matches the typed code. For up to 3
        /// characters, the first item whose upper-cased text equals or starts with the input is
        /// selected, so "AB" selects an item "ABCD". For 4 or more characters, an exact match is
        /// tried first and then the first item that contains the input. Empty input leaves the
        /// selection unchanged.
        /// </summary>
        private void sipTextBoxServiceCode_TextChanged(object sender, EventArgs e)
        {
            btOK.Enabled = true;
            bool foundMatch = false;
            string searchstring = sipTextBoxServiceCode.Text;
            int startString = 0;

            //avoid an endless loop as the result of selecting one item
            cboxHelp.TextChanged -= cboxHelp_TextChanged;


            if (searchstring.Length > 0)
            {
                // see if only some characters are entered (leading characters must match)
                if (searchstring.Length < 4)
                {
                    while ((startString < this.cboxHelp.Items.Count))
                    {
                        // check if the entered string is included at the beginning of an item array string
                        if (cboxHelp.Items[startString].ToString().ToUpper().Equals(searchstring))
                        {
                            this.cboxHelp.SelectedIndex = startString;
                            break;
                        }

                        if (cboxHelp.Items[startString].ToString().ToUpper().StartsWith(searchstring))
                        {
                            this.cboxHelp.SelectedIndex = startString;
                            break;
                        }
                        startString++;
                    }
                }
                else if (searchstring.Length >= 4)
                {
                    while ((startString < this.cboxHelp.Items.Count))
                    {
                        if (cboxHelp.Items[startString].ToString().ToUpper().Equals(searchstring))
                        {
                            this.cboxHelp.SelectedIndex = startString;
                            foundMatch = true;
                            break;
                        }
                        startString++;
                    }


                    // Reset so that the contains pass scans again from the first item.
                    startString = 0;

                    if (!foundMatch)
                    {
                        while (startString < this.cboxHelp.Items.Count)
                        {
                            // check if the entered string is included in an item array string
                            if (cboxHelp.Items[startString].ToString().ToUpper().Contains(searchstring))
                            {
                                this.cboxHelp.SelectedIndex = startString;
                                break;
                            }
                            startString++;
                        }
                    }
                }
            }
            // Re-attached on every path, including empty input, so the detach at the top never
            // leaves the handler unhooked.
            cboxHelp.TextChanged += cboxHelp_TextChanged;

        }

        /// <summary>
        /// Shows the storage path box with the tick and moves focus: into the box when ticked,
        /// otherwise to the data host when its panel is enabled, and otherwise to OK. The tick is
        /// also written straight to RennodexParameters.AutomaticallyReconnectToNetwork, and Cancel
        /// does not undo that.
        /// </summary>
        private void cbNetworkStoreSIP_CheckStateChanged(object sender, EventArgs e)
        {
            this.tbNetworkStoreSIP.Visible = this.cbNetworkStoreSIP.Checked;
            if (this.cbNetworkStoreSIP.Checked == true)
            {
                this.tbNetworkStoreSIP.Focus();
                this.tbNetworkStoreSIP.SelectAll();
            }
            else if (panelRemoteDataHost.Enabled)
            {
                this.sipTextBoxRemoteDataHost.Focus();
                this.sipTextBoxRemoteDataHost.SelectAll();
            }
            else
                btOK.Focus();

            RennodexParameters.AutomaticallyReconnectToNetwork = this.cbNetworkStoreSIP.Checked;
        }

        private void cbNetworkStoreSIP_Click(object sender, EventArgs e)
        {
        }

        private void cboxHelp_TextChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Pins the dialog to CommonConstants.DialogLocation by undoing any move at once. Setting
        /// Location raises LocationChanged again, and the Equals check ends that second call.
        /// </summary>
        private void FormSIP_LocationChanged(object sender, EventArgs e)
        {
            if (!this.Location.Equals(CommonConstants.DialogLocation))
                this.Location = CommonConstants.DialogLocation;
        }

        /// <summary>
        /// Shows the selected item's help text with each ". " turned into a line break; "Stop.
        /// Wait" becomes "Stop" and "Wait" on two lines, with the separator removed. The items must
        /// be ComboBoxHelpItem, because the cast throws for any other type. Focus then returns to
        /// the code box, and if the code contains '&lt;', the text from there onward is selected so
        /// that the placeholder can be typed over.
        /// </summary>
        private void cboxHelp_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Since ForScus 2.1.5
            selectedItemIndex = this.cboxHelp.SelectedIndex;
            if (selectedItemIndex > -1)
            {
                var temp = ((ComboBoxHelpItem)cboxHelp.Items[this.cboxHelp.SelectedIndex]).HelpText.Split(new string[] { ". " }, StringSplitOptions.None);

                for (int i = 1; i < temp.Length; i++)
                    temp[0] = temp[0] + "\r\n" + temp[i];
                this.lblHelp.Text = temp[0];

                this.sipTextBoxServiceCode.Focus();

                int index = this.sipTextBoxServiceCode.Text.IndexOf('<');
                if (index >= 0)
                {
                    this.sipTextBoxServiceCode.SelectionStart = index;
                    this.sipTextBoxServiceCode.SelectionLength = 255;
                }
            }
            else
                this.lblHelp.Text = string.Empty;
        }

        private void FormSIP_Load(object sender, EventArgs e)
        {
            this.sipTextBoxServiceCode.TextChanged += new EventHandler(sipTextBoxServiceCode_TextChanged);
        }

        /// <summary>
        /// Only in Scaling mode: the title becomes "header (analyte, catheter)", for example "Y (A,
        /// C1)".
        /// </summary>
        internal void SetHeader(string header, string anAnalyte, string catheter)
        {
            if (formInitial.SIPfor == SIPforEnum.Scaling)
                this.lblYAxisScale.Text = string.Format("{0} ({1}, {2})", header, anAnalyte, catheter);
        }

        private void sipTextBoxServiceCode_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// On leaving, non-digits are stripped from the data port and its colour is set from its
        /// range.
        /// </summary>
        private void sipTextBoxRemoteDataPort_Leave(object sender, EventArgs e)
        {
            FixToDigits(sipTextBoxRemoteDataPort);
            FixColor(sipTextBoxRemoteDataPort);
        }

        /// <summary>
        /// Red when the value lies outside the box's Minimum..Maximum, which the designer sets to
        /// 1025..65535 for both port boxes; the normal window colour otherwise.
        /// </summary>
        private void FixColor(SIPNumericBox SBN)
        {
            if (SBN.IsWithinMinMax)
                SBN.BackColor = System.Drawing.SystemColors.Window;
            else
                SBN.BackColor = System.Drawing.Color.Red;
        }

        /// <summary>
        /// Removes characters outside '0'..'9' from the box text in place and returns the result,
        /// so "14a00" becomes "1400". Each removal sets Text, which raises the box's TextChanged;
        /// for the port boxes that calls this method again.
        /// </summary>
        private string FixToDigits(SIPNumericBox SNB)
        {
            char theChar;

            for (int i = 0; i < SNB.Text.Length; i++)
            {
                theChar = SNB.Text[i];
                if ((theChar < '0') || (theChar > '9'))
                    if (i < SNB.Text.Length - 1)
                        SNB.Text = SNB.Text.Substring(0, i) + SNB.Text.Substring(i + 1);
                    else
                        SNB.Text = SNB.Text.Substring(0, i);
            }

            return SNB.Text;
        }

        /// <summary>
        /// Keeps the data port digits-only and shows the port plus one beside it, so 14000 gives "+
        /// 14001". When the text cannot be parsed, for example because it is empty or too large for
        /// an int, the label keeps its previous text.
        /// </summary>
        private void sipTextBoxRemoteDataPort_TextChanged(object sender, EventArgs e)
        {
            FixToDigits(sipTextBoxRemoteDataPort);
            FixColor(sipTextBoxRemoteDataPort);
            //add +1 in the log address
            try
            {
                this.lblLocalDataPort.Text = "+ " + (int.Parse(this.sipTextBoxRemoteDataPort.Text) + 1).ToString();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Copies the clicked item into the code box, and that change runs the search in
        /// sipTextBoxServiceCode_TextChanged.
        /// </summary>
        private void cboxHelp_MouseClick(object sender, MouseEventArgs e)
        {
            if ((this.cboxHelp.SelectedIndex > -1))
            {
                this.sipTextBoxServiceCode.Text = this.cboxHelp.SelectedItem.ToString();
            }
        }

        /// <summary>
        /// Refuses a log port that does not parse (the box falls back to its last Value) or lies
        /// outside Minimum..Maximum. When both host texts are equal, it also refuses a port equal
        /// or adjacent to the data port, matching the "+ 1" shown beside each port. Example: same
        /// host and data port 14000, so log ports 13999, 14000 and 14001 are refused and 14002
        /// passes. On refusal the text is selected; on success both port boxes lose the red colour.
        /// </summary>
        private void sipTextBoxRemoteLogPort_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Int32 port = 0;
            try
            {
                port = int.Parse(this.sipTextBoxRemoteLogPort.Text);
            }
            catch
            {
                this.sipTextBoxRemoteLogPort.Text = this.sipTextBoxRemoteLogPort.Value.ToString();
                e.Cancel = true;
                return;
            }
            if (port < this.sipTextBoxRemoteLogPort.Minimum)
                e.Cancel = true;
            if (port > this.sipTextBoxRemoteLogPort.Maximum)
                e.Cancel = true;
            if (this.sipTextBoxRemoteLogHost.Text == this.sipTextBoxRemoteDataHost.Text)
            {
                if (this.sipTextBoxRemoteLogPort.Value == this.sipTextBoxRemoteDataPort.Value ||
                    this.sipTextBoxRemoteLogPort.Value == this.sipTextBoxRemoteDataPort.Value + 1 ||
                    this.sipTextBoxRemoteLogPort.Value + 1 == this.sipTextBoxRemoteDataPort.Value)
                {
                    this.sipTextBoxRemoteDataPort.SelectAll();
                    this.sipTextBoxRemoteLogPort.BackColor = System.Drawing.Color.Red;
                    this.sipTextBoxRemoteDataPort.BackColor = System.Drawing.Color.Red;
                    e.Cancel = true;
                }
            }


            if (e.Cancel)
                this.sipTextBoxRemoteLogPort.SelectAll();
            else
            {
                this.sipTextBoxRemoteLogPort.BackColor = System.Drawing.SystemColors.Window;
                this.sipTextBoxRemoteDataPort.BackColor = System.Drawing.SystemColors.Window;
            }
        }

        /// <summary>
        /// Same parse and range rules as the log port, but the clash check here refuses only an
        /// equal port on the same host; adjacent ports are caught only by the log port check.
        /// </summary>
        private void sipTextBoxRemoteDataPort_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Int32 port = 0;
            try
            {
                port = int.Parse(this.sipTextBoxRemoteDataPort.Text);
            }
            catch
            {
                this.sipTextBoxRemoteDataPort.Text = this.sipTextBoxRemoteDataPort.Value.ToString();
                e.Cancel = true;
                return;
            }
            if (port < this.sipTextBoxRemoteDataPort.Minimum)
                e.Cancel = true;
            if (port > this.sipTextBoxRemoteDataPort.Maximum)
                e.Cancel = true;
            if (this.sipTextBoxRemoteLogPort.Value == this.sipTextBoxRemoteDataPort.Value &&
                this.sipTextBoxRemoteLogHost.Text == this.sipTextBoxRemoteDataHost.Text)
            {
                this.sipTextBoxRemoteLogPort.SelectAll();
                this.sipTextBoxRemoteLogPort.BackColor = System.Drawing.Color.Red;
                this.sipTextBoxRemoteDataPort.BackColor = System.Drawing.Color.Red;
                e.Cancel = true;
            }
            if (e.Cancel)
                this.sipTextBoxRemoteDataPort.SelectAll();
            else
            {
                this.sipTextBoxRemoteLogPort.BackColor = System.Drawing.SystemColors.Window;
                this.sipTextBoxRemoteDataPort.BackColor = System.Drawing.SystemColors.Window;
            }
        }

        /// <summary>
        /// The host boxes reuse the port checks to recolour and reselect the ports after a host
        /// change, then clear Cancel so that a host edit never keeps focus in the host box.
        /// </summary>
        private void sipTextBoxRemoteDataHost_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            sipTextBoxRemoteDataPort_Validating(sender, e);
            e.Cancel = false;
        }

        /// <summary>
        /// Same pattern as the data host: the log port check runs for its colouring, and Cancel is
        /// then cleared.
        /// </summary>
        private void sipTextBoxRemoteLogHost_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            sipTextBoxRemoteLogPort_Validating(sender, e);
            e.Cancel = false;
        }

        private void sipTextBoxRemoteLogPort_TextChanged(object sender, EventArgs e)
        {
            FixToDigits(sipTextBoxRemoteLogPort);
            FixColor(sipTextBoxRemoteLogPort);
            //add +1 in the log address
            try
            {
                this.lblLocalLogPort.Text = "+ " + (int.Parse(this.sipTextBoxRemoteLogPort.Text) + 1).ToString();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs only when storage is ticked and a path has been typed. The path is trimmed and
        /// OS_Access is asked for an invalid character. When results[0] is 0 or more, it is shown
        /// as a character in a dialog, and the character at index results[1] is selected.
        /// </summary>
        private void tbNetworkStoreSIP_Leave(object sender, EventArgs e)
        {
            if (this.cbNetworkStoreSIP.Checked && this.tbNetworkStoreSIP.Text != "")
            {
                this.tbNetworkStoreSIP.Text = this.tbNetworkStoreSIP.Text.Trim();
                int[] results = OS_Access.ContainsInvalidPathCharacters(this.tbNetworkStoreSIP.Text);
                if (results[0] >= 0)
                {
                    FormYesNo.ShowDialog(string.Format(this.formInitial.LocRM.GetString("strIllegalCharInPath"),
                         (char)results[0]),
                         System.Windows.Forms.MessageBoxButtons.OK, true, true);
                    this.tbNetworkStoreSIP.Focus();
                    this.tbNetworkStoreSIP.SelectionStart = results[1];
                    this.tbNetworkStoreSIP.SelectionLength = 1;
                }
            }
        }

        /// <summary>
        /// Copies the item into the code box only when the selection has changed since the index
        /// was last recorded, then records the new index.
        /// </summary>
        private void cboxHelp_Click(object sender, EventArgs e)
        {
            if (selectedItemIndex != this.cboxHelp.SelectedIndex)
            {
                this.sipTextBoxServiceCode.Text = this.cboxHelp.SelectedItem.ToString();
                selectedItemIndex = this.cboxHelp.SelectedIndex;
            }
        }

        /// <summary>
        /// Closing the drop-down copies the combo text into the code box, even when the selection
        /// stayed the same.
        /// </summary>
        private void cboxHelp_DropDownClosed(object sender, EventArgs e)
        {
            this.sipTextBoxServiceCode.Text = this.cboxHelp.Text;
        }

        /// <summary>
        /// A click on the help text opens the extra help of the selected item in a dialog, but only
        /// when that item is a ComboBoxHelpItem with non-empty ExtraHelpText.
        /// </summary>
        private void lblHelp_Click(object sender, EventArgs e)
        {
            if ((this.cboxHelp.SelectedItem is ComboBoxHelpItem) && (this.cboxHelp.SelectedItem as ComboBoxHelpItem).ExtraHelpText != "")
            {
                FormYesNo.ShowDialog((this.cboxHelp.SelectedItem as ComboBoxHelpItem).ExtraHelpText, "AlleLia Help",
                    System.Windows.Forms.MessageBoxButtons.OK, true, true);
            }
        }

        private void btnShowHelp_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The help label is shown only while the show-help box is ticked; the designer starts it
        /// ticked.
        /// </summary>
        private void cboxShowHelp_CheckStateChanged(object sender, EventArgs e)
        {
            this.lblHelp.Visible = this.cboxShowHelp.Checked;
        }

        /// <summary>
        /// Wired to Leave of both interval boxes. An empty max becomes 100 and an empty min becomes
        /// 0, an invalid value is replaced by the other bound, and min is then kept at or below
        /// max. Example: max "" with min 120 gives max 100, and then min 100.
        /// </summary>
        private void sipNumericBoxNormalIntervalMax_Leave(object sender, EventArgs e)
        {
            if (this.sipNumericBoxNormalIntervalMax.Text == "")
                this.sipNumericBoxNormalIntervalMax.Text = "100";

            if (this.sipNumericBoxNormalIntervalMax.ValueIsValid)
            {
                if (this.sipNumericBoxNormalIntervalMin.Value > this.sipNumericBoxNormalIntervalMax.Value)
                {
                    this.sipNumericBoxNormalIntervalMin.Value = this.sipNumericBoxNormalIntervalMax.Value;
                }
            }
            else
            {
                this.sipNumericBoxNormalIntervalMax.Value = this.sipNumericBoxNormalIntervalMin.Value;
            }

            if (this.sipNumericBoxNormalIntervalMin.Text == "")
                this.sipNumericBoxNormalIntervalMin.Text = "0";

            if (sipNumericBoxNormalIntervalMin.ValueIsValid)
            {
                if (this.sipNumericBoxNormalIntervalMin.Value > this.sipNumericBoxNormalIntervalMax.Value)
                {
                    this.sipNumericBoxNormalIntervalMax.Value = this.sipNumericBoxNormalIntervalMin.Value;
                }
            }
            else
            {
                this.sipNumericBoxNormalIntervalMin.Value = this.sipNumericBoxNormalIntervalMax.Value;
            }
        }

        #region Designer

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button bt37;
        private System.Windows.Forms.Panel pnGeneral;
        private System.Windows.Forms.Panel pnDesign1;
        private System.Windows.Forms.Button bt32;
        private System.Windows.Forms.Button bt13;
        private System.Windows.Forms.Button bt31;
        private System.Windows.Forms.Button bt15;
        private System.Windows.Forms.Button bt22;
        private System.Windows.Forms.Button bt19;
        private System.Windows.Forms.Button bt20;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label lbSIPLanguage;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox comboxSIPLanguage;
        private System.Windows.Forms.Panel pnSip1;
        public MILEDEX.WinCEControls.SIPTextBox txtbPatID;
        public MILEDEX.WinCEControls.SIPTextBox txtbNotes;
        public MILEDEX.WinCEControls.SIPTextBox txtbLastName;
        public MILEDEX.WinCEControls.SIPTextBox txtbFirstName;
        internal System.Windows.Forms.Label lbPatID;
        internal System.Windows.Forms.Label lbLastName;
        internal System.Windows.Forms.Label lbFirstName;
        internal System.Windows.Forms.Label lbNotes;
        internal System.Windows.Forms.Label lbFunc;
        /// <summary>
        /// Keyboard control whose TargetTextBox is moved between the boxes by txtb_GotFocus and
        /// sip_Enter; DoHide restores its input blocking.
        /// </summary>
        internal MILEDEX.WinCEControls.SIP.SipControl sip;
        internal System.Windows.Forms.CheckBox checkBoxUseNormalInterval;
        internal System.Windows.Forms.Label labelYMin;
        internal System.Windows.Forms.Label labelNormalIntervalMax;
        internal System.Windows.Forms.Label labelNormalIntervalMin;
        internal System.Windows.Forms.Label labelYMax;
        internal System.Windows.Forms.Label labelYMaxUnit;
        internal System.Windows.Forms.Label labelYMinUnit;
        internal System.Windows.Forms.Label lblYAxisScale;
        internal System.Windows.Forms.Panel pnScaling;
        internal System.Windows.Forms.Panel pnPatient;
        internal MILEDEX.WinCEControls.ColoredButton btOK;
        internal MILEDEX.WinCEControls.ColoredButton btCancel;
        internal MILEDEX.WinCEControls.SIPNumericBox sipNumericBoxYMax;
        internal MILEDEX.WinCEControls.SIPNumericBox sipNumericBoxYMin;
        internal MILEDEX.WinCEControls.SIPNumericBox sipNumericBoxNormalIntervalMax;
        internal MILEDEX.WinCEControls.SIPNumericBox sipNumericBoxNormalIntervalMin;
        internal System.Windows.Forms.Panel pnCatheter;
        internal MILEDEX.WinCEControls.SIPTextBox sipTextBoxEdit;
        internal MILEDEX.WinCEControls.CheckBoxSound checkBoxSendData;
        internal System.Windows.Forms.Label label1;
        internal System.Windows.Forms.Label label5;
        internal MILEDEX.WinCEControls.CheckBoxSound checkBoxSendLog;
        internal System.Windows.Forms.Panel panelRemoteLogHost;
        internal MILEDEX.WinCEControls.SIPNumericBox sipTextBoxRemoteLogPort;
        internal MILEDEX.WinCEControls.SIPTextBox sipTextBoxRemoteLogHost;
        internal System.Windows.Forms.Panel pnNetwork;
        internal System.Windows.Forms.Panel pnControlQuestion;
        internal System.Windows.Forms.Label labelEnterCode;
        internal MILEDEX.WinCEControls.SIPTextBox sipTextBoxServiceCode;
        internal System.Windows.Forms.Label labelEnterReagentCassetteCode;
        internal System.Windows.Forms.Label transparentLabelCodeError;
        private MILEDEX.WinCEControls.TransparentPanel transparentPanel4;
        private MILEDEX.WinCEControls.TransparentPanel transparentPanel2;
        internal MILEDEX.WinCEControls.SIPTextBox textBoxReagentCassetteCode3;
        internal MILEDEX.WinCEControls.SIPTextBox textBoxReagentCassetteCode2;
        internal MILEDEX.WinCEControls.SIPTextBox textBoxReagentCassetteCode1;
        private MILEDEX.WinCEControls.TransparentPanel transparentPanelChange;
        internal System.Windows.Forms.Panel pnReagCassCode;
        internal MILEDEX.WinCEControls.TransparentPanel transparentPanelCassetteCode;
        internal MILEDEX.WinCEControls.SIPTextBox tboxText;
        internal MILEDEX.WinCEControls.TransparentLabel transparentLabel2;
        internal System.Windows.Forms.Panel pnEvents;
        internal MILEDEX.WinCEControls.SIPTextBox tbVialID;
        internal MILEDEX.WinCEControls.TransparentLabel labelVialID;
        internal System.Windows.Forms.Panel pnVialID;
        internal System.Windows.Forms.Label lbCathName;
        internal MILEDEX.WinCEControls.SIPNumericBox sipTextBoxRemoteDataPort;
        internal MILEDEX.WinCEControls.SIPTextBox sipTextBoxRemoteDataHost;
        internal System.Windows.Forms.Panel panelRemoteDataHost;
        internal MILEDEX.WinCEControls.ColoredButton coloredButtonNoCode;
        internal MILEDEX.WinCEControls.TransparentPanel panelNormalInterval;
        internal MILEDEX.WinCEControls.CheckBoxSound cbNetworkStoreSIP;
        internal MILEDEX.WinCEControls.SIPTextBox tbNetworkStoreSIP;
        /// <summary>
        /// Help list for service codes; the help handlers cast its items to ComboBoxHelpItem.
        /// </summary>
        internal FenmeLia.ComboBoxMH cboxHelp;
        private System.Windows.Forms.Label lblHelp;
        internal System.Windows.Forms.CheckBox cboxShowHelp;
        private System.Windows.Forms.Label lblLocalLogPort;
        private System.Windows.Forms.Label lblLocalDataPort;

        /// <summary>
        /// Releases the designer container, which cboxHelp was created with, before the base class
        /// disposes the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sizes and texts come from the resource file through ApplyResources, and all content
        /// panels are children of pnGeneral. Here the handlers above are wired and the NextControl
        /// chains that sip_Enter follows are set.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSIP));
            this.bt37 = new System.Windows.Forms.Button();
            this.pnGeneral = new System.Windows.Forms.Panel();
            this.pnScaling = new System.Windows.Forms.Panel();
            this.panelNormalInterval = new MILEDEX.WinCEControls.TransparentPanel();
            this.labelNormalIntervalMax = new System.Windows.Forms.Label();
            this.sipNumericBoxNormalIntervalMin = new MILEDEX.WinCEControls.SIPNumericBox();
            this.sipNumericBoxNormalIntervalMax = new MILEDEX.WinCEControls.SIPNumericBox();
            this.labelNormalIntervalMin = new System.Windows.Forms.Label();
            this.sipNumericBoxYMin = new MILEDEX.WinCEControls.SIPNumericBox();
            this.sipNumericBoxYMax = new MILEDEX.WinCEControls.SIPNumericBox();
            this.checkBoxUseNormalInterval = new System.Windows.Forms.CheckBox();
            this.labelYMin = new System.Windows.Forms.Label();
            this.labelYMax = new System.Windows.Forms.Label();
            this.labelYMaxUnit = new System.Windows.Forms.Label();
            this.labelYMinUnit = new System.Windows.Forms.Label();
            this.lblYAxisScale = new System.Windows.Forms.Label();
            this.btCancel = new MILEDEX.WinCEControls.ColoredButton();
            this.pnPatient = new System.Windows.Forms.Panel();
            this.lbPatID = new System.Windows.Forms.Label();
            this.txtbNotes = new MILEDEX.WinCEControls.SIPTextBox();
            this.txtbLastName = new MILEDEX.WinCEControls.SIPTextBox();
            this.txtbFirstName = new MILEDEX.WinCEControls.SIPTextBox();
            this.txtbPatID = new MILEDEX.WinCEControls.SIPTextBox();
            this.lbLastName = new System.Windows.Forms.Label();
            this.lbFirstName = new System.Windows.Forms.Label();
            this.lbNotes = new System.Windows.Forms.Label();
            this.btOK = new MILEDEX.WinCEControls.ColoredButton();
            this.pnControlQuestion = new System.Windows.Forms.Panel();
            this.comboxSIPLanguage = new System.Windows.Forms.ComboBox();
            this.lblHelp = new System.Windows.Forms.Label();
            this.cboxShowHelp = new System.Windows.Forms.CheckBox();
            this.cboxHelp = new FenmeLia.ComboBoxMH(this.components);
            this.sipTextBoxServiceCode = new MILEDEX.WinCEControls.SIPTextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.lbSIPLanguage = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.labelEnterCode = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lbFunc = new System.Windows.Forms.Label();
            this.pnDesign1 = new System.Windows.Forms.Panel();
            this.pnSip1 = new System.Windows.Forms.Panel();
            this.sip = new MILEDEX.WinCEControls.SIP.SipControl();
            this.bt32 = new System.Windows.Forms.Button();
            this.bt13 = new System.Windows.Forms.Button();
            this.bt31 = new System.Windows.Forms.Button();
            this.bt15 = new System.Windows.Forms.Button();
            this.bt22 = new System.Windows.Forms.Button();
            this.bt19 = new System.Windows.Forms.Button();
            this.bt20 = new System.Windows.Forms.Button();
            this.pnEvents = new System.Windows.Forms.Panel();
            this.pnlTime = new MILEDEX.WinCEControls.TransparentPanel();
            this.btnTimeOK = new MILEDEX.WinCEControls.ColoredButton();
            this.pnlAMPM = new System.Windows.Forms.Panel();
            this.rbPM = new System.Windows.Forms.RadioButton();
            this.rbAM = new System.Windows.Forms.RadioButton();
            this.transparentLabel16 = new MILEDEX.WinCEControls.TransparentLabel();
            this.lblHour = new MILEDEX.WinCEControls.TransparentLabel();
            this.udMinutes = new MILEDEX.WinCEControls.SIPNumUpDown();
            this.udHours = new MILEDEX.WinCEControls.SIPNumUpDown();
            this.dtPick = new System.Windows.Forms.DateTimePicker();
            this.tboxTime = new MILEDEX.WinCEControls.SIPTextBox();
            this.tboxText = new MILEDEX.WinCEControls.SIPTextBox();
            this.lblTime = new MILEDEX.WinCEControls.TransparentLabel();
            this.transparentLabel2 = new MILEDEX.WinCEControls.TransparentLabel();
            this.pnlDate = new MILEDEX.WinCEControls.TransparentLabel();
            this.pnCatheter = new System.Windows.Forms.Panel();
            this.sipTextBoxEdit = new MILEDEX.WinCEControls.SIPTextBox();
            this.lbCathName = new System.Windows.Forms.Label();
            this.pnVialID = new System.Windows.Forms.Panel();
            this.labelVialID = new MILEDEX.WinCEControls.TransparentLabel();
            this.tbVialID = new MILEDEX.WinCEControls.SIPTextBox();
            this.pnReagCassCode = new System.Windows.Forms.Panel();
            this.coloredButtonNoCode = new MILEDEX.WinCEControls.ColoredButton();
            this.transparentPanelChange = new MILEDEX.WinCEControls.TransparentPanel();
            this.transparentPanelCassetteCode = new MILEDEX.WinCEControls.TransparentPanel();
            this.textBoxReagentCassetteCode3 = new MILEDEX.WinCEControls.SIPTextBox();
            this.textBoxReagentCassetteCode2 = new MILEDEX.WinCEControls.SIPTextBox();
            this.textBoxReagentCassetteCode1 = new MILEDEX.WinCEControls.SIPTextBox();
            this.transparentPanel4 = new MILEDEX.WinCEControls.TransparentPanel();
            this.transparentPanel2 = new MILEDEX.WinCEControls.TransparentPanel();
            this.labelEnterReagentCassetteCode = new System.Windows.Forms.Label();
            this.transparentLabelCodeError = new System.Windows.Forms.Label();
            this.pnNetwork = new System.Windows.Forms.Panel();
            this.lblLocalLogPort = new System.Windows.Forms.Label();
            this.lblLocalDataPort = new System.Windows.Forms.Label();
            this.tbNetworkStoreSIP = new MILEDEX.WinCEControls.SIPTextBox();
            this.cbNetworkStoreSIP = new MILEDEX.WinCEControls.CheckBoxSound();
            this.panelRemoteDataHost = new System.Windows.Forms.Panel();
            this.sipTextBoxRemoteDataPort = new MILEDEX.WinCEControls.SIPNumericBox();
            this.sipTextBoxRemoteDataHost = new MILEDEX.WinCEControls.SIPTextBox();
            this.panelRemoteLogHost = new System.Windows.Forms.Panel();
            this.sipTextBoxRemoteLogPort = new MILEDEX.WinCEControls.SIPNumericBox();
            this.sipTextBoxRemoteLogHost = new MILEDEX.WinCEControls.SIPTextBox();
            this.checkBoxSendLog = new MILEDEX.WinCEControls.CheckBoxSound();
            this.label5 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.checkBoxSendData = new MILEDEX.WinCEControls.CheckBoxSound();
            this.pnGeneral.SuspendLayout();
            this.pnScaling.SuspendLayout();
            this.panelNormalInterval.SuspendLayout();
            this.pnPatient.SuspendLayout();
            this.pnControlQuestion.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.pnSip1.SuspendLayout();
            this.pnEvents.SuspendLayout();
            this.pnlTime.SuspendLayout();
            this.pnlAMPM.SuspendLayout();
            this.pnCatheter.SuspendLayout();
            this.pnVialID.SuspendLayout();
            this.pnReagCassCode.SuspendLayout();
            this.transparentPanelCassetteCode.SuspendLayout();
            this.pnNetwork.SuspendLayout();
            this.panelRemoteDataHost.SuspendLayout();
            this.panelRemoteLogHost.SuspendLayout();
            this.SuspendLayout();
            // 
            // bt37
            // 
            resources.ApplyResources(this.bt37, "bt37");
            this.bt37.Name = "bt37";
            this.bt37.Click += new System.EventHandler(this.bt37_Click);
            // 
            // pnGeneral
            // 
            this.pnGeneral.BackColor = System.Drawing.Color.FromArgb(221, 221, 221);
            this.pnGeneral.Controls.Add(this.pnReagCassCode);
            this.pnGeneral.Controls.Add(this.pnScaling);
            this.pnGeneral.Controls.Add(this.btCancel);
            this.pnGeneral.Controls.Add(this.btOK);
            this.pnGeneral.Controls.Add(this.pnControlQuestion);
            this.pnGeneral.Controls.Add(this.pictureBox1);
            this.pnGeneral.Controls.Add(this.lbFunc);
            this.pnGeneral.Controls.Add(this.pnDesign1);
            this.pnGeneral.Controls.Add(this.pnSip1);
            this.pnGeneral.Controls.Add(this.bt37);
            this.pnGeneral.Controls.Add(this.bt32);
            this.pnGeneral.Controls.Add(this.bt13);
            this.pnGeneral.Controls.Add(this.bt31);
            this.pnGeneral.Controls.Add(this.bt15);
            this.pnGeneral.Controls.Add(this.bt22);
            this.pnGeneral.Controls.Add(this.bt19);
            this.pnGeneral.Controls.Add(this.bt20);
            this.pnGeneral.Controls.Add(this.pnEvents);
            this.pnGeneral.Controls.Add(this.pnCatheter);
            this.pnGeneral.Controls.Add(this.pnVialID);
            this.pnGeneral.Controls.Add(this.pnPatient);
            this.pnGeneral.Controls.Add(this.pnNetwork);
            resources.ApplyResources(this.pnGeneral, "pnGeneral");
            this.pnGeneral.Name = "pnGeneral";
            // 
            // pnScaling
            // 
            this.pnScaling.BackColor = System.Drawing.Color.FromArgb(248, 248, 248);
            this.pnScaling.Controls.Add(this.panelNormalInterval);
            this.pnScaling.Controls.Add(this.sipNumericBoxYMin);
            this.pnScaling.Controls.Add(this.sipNumericBoxYMax);
            this.pnScaling.Controls.Add(this.checkBoxUseNormalInterval);
            this.pnScaling.Controls.Add(this.labelYMin);
            this.pnScaling.Controls.Add(this.labelYMax);
            this.pnScaling.Controls.Add(this.labelYMaxUnit);
            this.pnScaling.Controls.Add(this.labelYMinUnit);
            this.pnScaling.Controls.Add(this.lblYAxisScale);
            resources.ApplyResources(this.pnScaling, "pnScaling");
            this.pnScaling.Name = "pnScaling";
            // 
            // panelNormalInterval
            // 
            this.panelNormalInterval.BackColor = System.Drawing.Color.FromArgb(221, 221, 221);
            this.panelNormalInterval.Controls.Add(this.labelNormalIntervalMax);
            this.panelNormalInterval.Controls.Add(this.sipNumericBoxNormalIntervalMin);
            this.panelNormalInterval.Controls.Add(this.labelNormalIntervalMin);
            this.panelNormalInterval.Controls.Add(this.sipNumericBoxNormalIntervalMax);
            this.panelNormalInterval.Frame = MILEDEX.WinCEControls.FrameType.Box;
            this.panelNormalInterval.Framed = true;
            resources.ApplyResources(this.panelNormalInterval, "panelNormalInterval");
            this.panelNormalInterval.Name = "panelNormalInterval";
            this.panelNormalInterval.PenColor = System.Drawing.Color.Black;
            this.panelNormalInterval.Transparent = false;
            // 
            // labelNormalIntervalMax
            // 
            resources.ApplyResources(this.labelNormalIntervalMax, "labelNormalIntervalMax");
            this.labelNormalIntervalMax.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            this.labelNormalIntervalMax.Name = "labelNormalIntervalMax";
            this.labelNormalIntervalMax.ParentChanged += new System.EventHandler(this.labelNormalIntervalMax_ParentChanged);
            // 
            // sipNumericBoxNormalIntervalMin
            // 
            this.sipNumericBoxNormalIntervalMin.AcceptsTab = true;
            this.sipNumericBoxNormalIntervalMin.CassetteCodeScanProof = false;
            this.sipNumericBoxNormalIntervalMin.DiacriticCharacters = false;
            this.sipNumericBoxNormalIntervalMin.FolderProof = false;
            resources.ApplyResources(this.sipNumericBoxNormalIntervalMin, "sipNumericBoxNormalIntervalMin");
            this.sipNumericBoxNormalIntervalMin.GreekCharacters = false;
            this.sipNumericBoxNormalIntervalMin.IntegerOnly = false;
            this.sipNumericBoxNormalIntervalMin.LastControl = this.sipNumericBoxNormalIntervalMax;
            this.sipNumericBoxNormalIntervalMin.Maximum = 100000D;
            this.sipNumericBoxNormalIntervalMin.Minimum = 0D;
            this.sipNumericBoxNormalIntervalMin.Name = "sipNumericBoxNormalIntervalMin";
            this.sipNumericBoxNormalIntervalMin.NextControl = this.sipNumericBoxNormalIntervalMax;
            this.sipNumericBoxNormalIntervalMin.Numeric = false;
            this.sipNumericBoxNormalIntervalMin.RollOver = false;
            this.sipNumericBoxNormalIntervalMin.RussianCharacters = false;
            this.sipNumericBoxNormalIntervalMin.UpperCase = false;
            this.sipNumericBoxNormalIntervalMin.Value = 123D;
            this.sipNumericBoxNormalIntervalMin.GotFocus += new System.EventHandler(this.txtb_GotFocus);
            this.sipNumericBoxNormalIntervalMin.Leave += new System.EventHandler(this.sipNumericBoxNormalIntervalMax_Leave);
            this.sipNumericBoxNormalIntervalMin.LostFocus += new System.EventHandler(this.sipNumericBoxNormalIntervalMax_LostFocus_1);
            // 
            // sipNumericBoxNormalIntervalMax
            // 
            this.sipNumericBoxNormalIntervalMax.AcceptsTab = true;
            this.sipNumericBoxNormalIntervalMax.CassetteCodeScanProof = false;
            this.sipNumericBoxNormalIntervalMax.DiacriticCharacters = false;
            this.sipNumericBoxNormalIntervalMax.FolderProof = false;
            resources.ApplyResources(this.sipNumericBoxNormalIntervalMax, "sipNumericBoxNormalIntervalMax");
            this.sipNumericBoxNormalIntervalMax.GreekCharacters = false;
            this.sipNumericBoxNormalIntervalMax.IntegerOnly = false;
            this.sipNumericBoxNormalIntervalMax.LastControl = null;
            this.sipNumericBoxNormalIntervalMax.Maximum = 100000D;
            this.sipNumericBoxNormalIntervalMax.Minimum = 0D;
            this.sipNumericBoxNormalIntervalMax.Name = "sipNumericBoxNormalIntervalMax";
            this.sipNumericBoxNormalIntervalMax.NextControl = this.sipNumericBoxNormalIntervalMin;
            this.sipNumericBoxNormalIntervalMax.Numeric = false;
            this.sipNumericBoxNormalIntervalMax.RollOver = false;
            this.sipNumericBoxNormalIntervalMax.RussianCharacters = false;
            this.sipNumericBoxNormalIntervalMax.UpperCase = false;
            this.sipNumericBoxNormalIntervalMax.Value = 123D;
            this.sipNumericBoxNormalIntervalMax.GotFocus += new System.EventHandler(this.txtb_GotFocus);
            this.sipNumericBoxNormalIntervalMax.Leave += new System.EventHandler(this.sipNumericBoxNormalIntervalMax_Leave);
            this.sipNumericBoxNormalIntervalMax.LostFocus += new System.EventHandler(this.sipNumericBoxNormalIntervalMax_LostFocus_1);
            // 
            // labelNormalIntervalMin
            // 
            resources.ApplyResources(this.labelNormalIntervalMin, "labelNormalIntervalMin");
            this.labelNormalIntervalMin.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            this.labelNormalIntervalMin.Name = "labelNormalIntervalMin";
            // 
            // sipNumericBoxYMin
            // 
            this.sipNumericBoxYMin.AcceptsTab = true;
            this.sipNumericBoxYMin.CassetteCodeScanProof = false;
            this.sipNumericBoxYMin.DiacriticCharacters = false;
            this.sipNumericBoxYMin.FolderProof = false;
            resources.ApplyResources(this.sipNumericBoxYMin, "sipNumericBoxYMin");
            this.sipNumericBoxYMin.GreekCharacters = false;
            this.sipNumericBoxYMin.IntegerOnly = false;
            this.sipNumericBoxYMin.LastControl = this.sipNumericBoxYMax;
            this.sipNumericBoxYMin.Maximum = 99999D;
            this.sipNumericBoxYMin.Minimum = 0D;
            this.sipNumericBoxYMin.Name = "sipNumericBoxYMin";
            this.sipNumericBoxYMin.NextControl = this.sipNumericBoxYMax;
            this.sipNumericBoxYMin.Numeric = false;
            this.sipNumericBoxYMin.RollOver = false;
            this.sipNumericBoxYMin.RussianCharacters = false;
            this.sipNumericBoxYMin.UpperCase = false;
            this.sipNumericBoxYMin.Value = 123D;
            this.sipNumericBoxYMin.GotFocus += new System.EventHandler(this.txtb_GotFocus);
            this.sipNumericBoxYMin.LostFocus += new System.EventHandler(this.sipNumericBoxYMin_LostFocus);
            // 
            // sipNumericBoxYMax
            // 
            this.sipNumericBoxYMax.AcceptsTab = true;
            this.sipNumericBoxYMax.CassetteCodeScanProof = false;
            this.sipNumericBoxYMax.DiacriticCharacters = false;
            this.sipNumericBoxYMax.FolderProof = false;
            resources.ApplyResources(this.sipNumericBoxYMax, "sipNumericBoxYMax");
            this.sipNumericBoxYMax.GreekCharacters = false;
            this.sipNumericBoxYMax.IntegerOnly = false;
            this.sipNumericBoxYMax.LastControl = null;
            this.sipNumericBoxYMax.Maximum = 100000D;
            this.sipNumericBoxYMax.Minimum = 0D;
            this.sipNumericBoxYMax.Name = "sipNumericBoxYMax";
            this.sipNumericBoxYMax.NextControl = this.sipNumericBoxYMin;
            this.sipNumericBoxYMax.Numeric = false;
            this.sipNumericBoxYMax.RollOver = false;
            this.sipNumericBoxYMax.RussianCharacters = false;
            this.sipNumericBoxYMax.UpperCase = false;
            this.sipNumericBoxYMax.Value = 123D;
            this.sipNumericBoxYMax.GotFocus += new System.EventHandler(this.txtb_GotFocus);
            this.sipNumericBoxYMax.LostFocus += new System.EventHandler(this.sipNumericBoxYMin_LostFocus);
            // 
            // checkBoxUseNormalInterval
            // 
            resources.ApplyResources(this.checkBoxUseNormalInterval, "checkBoxUseNormalInterval");
            this.checkBoxUseNormalInterval.Name = "checkBoxUseNormalInterval";
            this.checkBoxUseNormalInterval.CheckStateChanged += new System.EventHandler(this.checkBoxUseNormalInterval_CheckStateChanged);
            // 
            // labelYMin
            // 
            resources.ApplyResources(this.labelYMin, "labelYMin");
            this.labelYMin.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            this.labelYMin.Name = "labelYMin";
            // 
            // labelYMax
            // 
            resources.ApplyResources(this.labelYMax, "labelYMax");
            this.labelYMax.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            this.labelYMax.Name = "labelYMax";
            // 
            // labelYMaxUnit
            // 
            resources.ApplyResources(this.labelYMaxUnit, "labelYMaxUnit");
            this.labelYMaxUnit.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            this.labelYMaxUnit.Name = "labelYMaxUnit";
            // 
            // labelYMinUnit
            // 
            resources.ApplyResources(this.labelYMinUnit, "labelYMinUnit");
            this.labelYMinUnit.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            this.labelYMinUnit.Name = "labelYMinUnit";
            // 
            // lblYAxisScale
            // 
            resources.ApplyResources(this.lblYAxisScale, "lblYAxisScale");
            this.lblYAxisScale.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            this.lblYAxisScale.Name = "lblYAxisScale";
            // 
            // btCancel
            // 
            this.btCancel.BackColor = System.Drawing.Color.FromArgb(153, 204, 153);
            this.btCancel.BackColorControl = this.pnPatient;
            this.btCancel.Blink = 0;
            this.btCancel.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.LastControl = null;
            this.btCancel.MultipleLines = false;
            this.btCancel.Name = "btCancel";
            this.btCancel.NextControl = null;
            this.btCancel.NormalImage = ((System.Drawing.Image)(resources.GetObject("btCancel.NormalImage")));
            this.btCancel.PressedImage = ((System.Drawing.Image)(resources.GetObject("btCancel.PressedImage")));
            this.btCancel.RepeatKey = false;
            this.btCancel.TabStop = false;
            this.btCancel.Transparent = true;
            this.btCancel.Type = MILEDEX.WinCEControls.KeyType.Cancel;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            this.btCancel.GotFocus += new System.EventHandler(this.btCancel_GotFocus);
            // 
            // pnPatient
            // 
            this.pnPatient.BackColor = System.Drawing.Color.FromArgb(248, 248, 248);
            this.pnPatient.Controls.Add(this.lbPatID);
            this.pnPatient.Controls.Add(this.txtbNotes);
            this.pnPatient.Controls.Add(this.txtbLastName);
            this.pnPatient.Controls.Add(this.txtbFirstName);
            this.pnPatient.Controls.Add(this.txtbPatID);
            this.pnPatient.Controls.Add(this.lbLastName);
            this.pnPatient.Controls.Add(this.lbFirstName);
            this.pnPatient.Controls.Add(this.lbNotes);
            resources.ApplyResources(this.pnPatient, "pnPatient");
            this.pnPatient.Name = "pnPatient";
            // 
            // lbPatID
            // 
            resources.ApplyResources(this.lbPatID, "lbPatID");
            this.lbPatID.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            this.lbPatID.Name = "lbPatID";
            // 
            // txtbNotes
            // 
            this.txtbNotes.AcceptsTab = true;
            this.txtbNotes.CassetteCodeScanProof = false;
            this.txtbNotes.DiacriticCharacters = true;
            this.txtbNotes.FolderProof = false;
            resources.ApplyResources(this.txtbNotes, "txtbNotes");
            this.txtbNotes.GreekCharacters = false;
            this.txtbNotes.LastControl = this.txtbLastName;
            this.txtbNotes.Name = "txtbNotes";
            this.txtbNotes.NextControl = this.txtbPatID;
            this.txtbNotes.Numeric = false;
            this.txtbNotes.RussianCharacters = false;
            this.txtbNotes.UpperCase = false;
            this.txtbNotes.GotFocus += new System.EventHandler(this.txtb_GotFocus);
            // 
            // txtbLastName
            // 
            this.txtbLastName.AcceptsTab = true;
            this.txtbLastName.CassetteCodeScanProof = false;
            this.txtbLastName.DiacriticCharacters = true;
            this.txtbLastName.FolderProof = false;
            resources.ApplyResources(this.txtbLastName, "txtbLastName");
            this.txtbLastName.GreekCharacters = false;
            this.txtbLastName.LastControl = this.txtbFirstName;
            this.txtbLastName.Name = "txtbLastName";
            this.txtbLastName.NextControl = this.txtbNotes;
            this.txtbLastName.Numeric = false;
            this.txtbLastName.RussianCharacters = false;
            this.txtbLastName.UpperCase = false;
            this.txtbLastName.GotFocus += new System.EventHandler(this.txtb_GotFocus);
            // 
            // txtbFirstName
            // 
            this.txtbFirstName.AcceptsTab = true;
            this.txtbFirstName.CassetteCodeScanProof = false;
            this.txtbFirstName.DiacriticCharacters = true;
            this.txtbFirstName.FolderProof = false;
            resources.ApplyResources(this.txtbFirstName, "txtbFirstName");
            this.txtbFirstName.GreekCharacters = false;
            this.txtbFirstName.LastControl = this.txtbPatID;
            this.txtbFirstName.Name = "txtbFirstName";
            this.txtbFirstName.NextControl = this.txtbLastName;
            this.txtbFirstName.Numeric = false;
            this.txtbFirstName.RussianCharacters = false;
            this.txtbFirstName.UpperCase = false;
            this.txtbFirstName.GotFocus += new System.EventHandler(this.txtb_GotFocus);
            // 
            // txtbPatID
            // 
            this.txtbPatID.AcceptsTab = true;
            this.txtbPatID.CassetteCodeScanProof = false;
            this.txtbPatID.DiacriticCharacters = true;
            this.txtbPatID.FolderProof = true;
            resources.ApplyResources(this.txtbPatID, "txtbPatID");
            this.txtbPatID.GreekCharacters = false;
            this.txtbPatID.LastControl = null;
            this.txtbPatID.Name = "txtbPatID";
            this.txtbPatID.NextControl = this.txtbFirstName;
            this.txtbPatID.Numeric = false;
            this.txtbPatID.RussianCharacters = false;
            this.txtbPatID.UpperCase = false;
            this.txtbPatID.TextChanged += new System.EventHandler(this.txtbPatID_TextChanged);
            this.txtbPatID.GotFocus += new System.EventHandler(this.txtb_GotFocus);
            // 
            // lbLastName
            // 
            resources.ApplyResources(this.lbLastName, "lbLastName");
            this.lbLastName.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            this.lbLastName.Name = "lbLastName";
            // 
            // lbFirstName
            // 
            resources.ApplyResources(this.lbFirstName, "lbFirstName");
            this.lbFirstName.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            this.lbFirstName.Name = "lbFirstName";
            // 
            // lbNotes
            // 
            resources.ApplyResources(this.lbNotes, "lbNotes");
            this.lbNotes.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            this.lbNotes.Name = "lbNotes";
            // 
            // btOK
            // 
            this.btOK.BackColor = System.Drawing.Color.FromArgb(153, 204, 153);
            this.btOK.BackColorControl = this.pnPatient;
            this.btOK.Blink = 0;
            this.btOK.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            resources.ApplyResources(this.btOK, "btOK");
            this.btOK.LastControl = null;
            this.btOK.MultipleLines = false;
            this.btOK.Name = "btOK";
            this.btOK.NextControl = null;
            this.btOK.NormalImage = ((System.Drawing.Image)(resources.GetObject("btOK.NormalImage")));
            this.btOK.PressedImage = ((System.Drawing.Image)(resources.GetObject("btOK.PressedImage")));
            this.btOK.RepeatKey = false;
            this.btOK.TabStop = false;
            this.btOK.Transparent = true;
            this.btOK.Type = MILEDEX.WinCEControls.KeyType.OK;
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            this.btOK.GotFocus += new System.EventHandler(this.btOK_GotFocus);
            // 
            // pnControlQuestion
            // 
            this.pnControlQuestion.BackColor = System.Drawing.Color.FromArgb(248, 248, 248);
            this.pnControlQuestion.Controls.Add(this.comboxSIPLanguage);
            this.pnControlQuestion.Controls.Add(this.lblHelp);
            this.pnControlQuestion.Controls.Add(this.cboxShowHelp);
            this.pnControlQuestion.Controls.Add(this.cboxHelp);
            this.pnControlQuestion.Controls.Add(this.sipTextBoxServiceCode);
            this.pnControlQuestion.Controls.Add(this.label8);
            this.pnControlQuestion.Controls.Add(this.lbSIPLanguage);
            this.pnControlQuestion.Controls.Add(this.label3);
            this.pnControlQuestion.Controls.Add(this.labelEnterCode);
            resources.ApplyResources(this.pnControlQuestion, "pnControlQuestion");
            this.pnControlQuestion.Name = "pnControlQuestion";
            // 
            // comboxSIPLanguage
            // 
            resources.ApplyResources(this.comboxSIPLanguage, "comboxSIPLanguage");
            this.comboxSIPLanguage.Items.AddRange(new object[] {
            resources.GetString("comboxSIPLanguage.Items"),
            resources.GetString("comboxSIPLanguage.Items1"),
            resources.GetString("comboxSIPLanguage.Items2"),
            resources.GetString("comboxSIPLanguage.Items3"),
            resources.GetString("comboxSIPLanguage.Items4"),
            resources.GetString("comboxSIPLanguage.Items5"),
            resources.GetString("comboxSIPLanguage.Items6"),
            resources.GetString("comboxSIPLanguage.Items7"),
            resources.GetString("comboxSIPLanguage.Items8"),
            resources.GetString("comboxSIPLanguage.Items9"),
            resources.GetString("comboxSIPLanguage.Items10"),
            resources.GetString("comboxSIPLanguage.Items11"),
            resources.GetString("comboxSIPLanguage.Items12"),
            resources.GetString("comboxSIPLanguage.Items13"),
            resources.GetString("comboxSIPLanguage.Items14")});
            this.comboxSIPLanguage.Name = "comboxSIPLanguage";
            this.comboxSIPLanguage.SelectedValueChanged += new System.EventHandler(this.comboxSIPLanguage_SelectedValueChanged);
            // 
            // lblHelp
            // 
            resources.ApplyResources(this.lblHelp, "lblHelp");
            this.lblHelp.Name = "lblHelp";
            this.lblHelp.Click += new System.EventHandler(this.lblHelp_Click);
            // 
            // cboxShowHelp
            // 
            resources.ApplyResources(this.cboxShowHelp, "cboxShowHelp");
            this.cboxShowHelp.Checked = true;
            this.cboxShowHelp.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cboxShowHelp.Name = "cboxShowHelp";
            this.cboxShowHelp.UseVisualStyleBackColor = true;
            this.cboxShowHelp.CheckStateChanged += new System.EventHandler(this.cboxShowHelp_CheckStateChanged);
            // 
            // cboxHelp
            // 
            this.cboxHelp.BorderColor = System.Drawing.Color.Black;
            this.cboxHelp.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.cboxHelp.DownArrow = true;
            this.cboxHelp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cboxHelp, "cboxHelp");
            this.cboxHelp.FormattingEnabled = true;
            this.cboxHelp.Indicator = MILEDEX.WinCEControls.IndicatorEnum.None;
            this.cboxHelp.MarkedIndex = -1;
            this.cboxHelp.Name = "cboxHelp";
            this.cboxHelp.Silent = true;
            this.cboxHelp.SelectedIndexChanged += new System.EventHandler(this.cboxHelp_SelectedIndexChanged);
            this.cboxHelp.DropDownClosed += new System.EventHandler(this.cboxHelp_DropDownClosed);
            this.cboxHelp.TextChanged += new System.EventHandler(this.cboxHelp_TextChanged);
            this.cboxHelp.Click += new System.EventHandler(this.cboxHelp_Click);
            this.cboxHelp.MouseClick += new System.Windows.Forms.MouseEventHandler(this.cboxHelp_MouseClick);
            // 
            // sipTextBoxServiceCode
            // 
            this.sipTextBoxServiceCode.AcceptsReturn = true;
            this.sipTextBoxServiceCode.AcceptsTab = true;
            this.sipTextBoxServiceCode.CassetteCodeScanProof = false;
            this.sipTextBoxServiceCode.DiacriticCharacters = false;
            this.sipTextBoxServiceCode.FolderProof = false;
            resources.ApplyResources(this.sipTextBoxServiceCode, "sipTextBoxServiceCode");
            this.sipTextBoxServiceCode.GreekCharacters = false;
            this.sipTextBoxServiceCode.LastControl = null;
            this.sipTextBoxServiceCode.Name = "sipTextBoxServiceCode";
            this.sipTextBoxServiceCode.NextControl = this.btOK;
            this.sipTextBoxServiceCode.Numeric = false;
            this.sipTextBoxServiceCode.RussianCharacters = false;
            this.sipTextBoxServiceCode.UpperCase = false;
            this.sipTextBoxServiceCode.Click += new System.EventHandler(this.sipTextBoxServiceCode_Click);
            this.sipTextBoxServiceCode.TextChanged += new System.EventHandler(this.sipTextBoxServiceCode_TextChanged);
            this.sipTextBoxServiceCode.GotFocus += new System.EventHandler(this.txtb_GotFocus);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // lbSIPLanguage
            // 
            resources.ApplyResources(this.lbSIPLanguage, "lbSIPLanguage");
            this.lbSIPLanguage.ForeColor = System.Drawing.Color.Red;
            this.lbSIPLanguage.Name = "lbSIPLanguage";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // labelEnterCode
            // 
            resources.ApplyResources(this.labelEnterCode, "labelEnterCode");
            this.labelEnterCode.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            this.labelEnterCode.Name = "labelEnterCode";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // lbFunc
            // 
            this.lbFunc.BackColor = System.Drawing.Color.FromArgb(248, 248, 248);
            resources.ApplyResources(this.lbFunc, "lbFunc");
            this.lbFunc.ForeColor = System.Drawing.Color.Black;
            this.lbFunc.Name = "lbFunc";
            // 
            // pnDesign1
            // 
            this.pnDesign1.BackColor = System.Drawing.Color.FromArgb(153, 153, 153);
            resources.ApplyResources(this.pnDesign1, "pnDesign1");
            this.pnDesign1.Name = "pnDesign1";
            // 
            // pnSip1
            // 
            this.pnSip1.BackColor = System.Drawing.Color.FromArgb(221, 221, 221);
            this.pnSip1.Controls.Add(this.sip);
            resources.ApplyResources(this.pnSip1, "pnSip1");
            this.pnSip1.Name = "pnSip1";
            // 
            // sip
            // 
            this.sip.BackColor = System.Drawing.Color.FromArgb(221, 221, 221);
            this.sip.BlockInvalidInputChars = true;
            resources.ApplyResources(this.sip, "sip");
            this.sip.Layout = KeyLayout.ButtonLayout.layoutUSInternational;
            this.sip.Name = "sip";
            this.sip.TargetTextBox = null;
            this.sip.Enter += new System.EventHandler(this.sip_Enter);
            // 
            // bt32
            // 
            resources.ApplyResources(this.bt32, "bt32");
            this.bt32.Name = "bt32";
            this.bt32.Click += new System.EventHandler(this.bt32_Click);
            // 
            // bt13
            // 
            resources.ApplyResources(this.bt13, "bt13");
            this.bt13.Name = "bt13";
            this.bt13.Click += new System.EventHandler(this.bt13_Click);
            // 
            // bt31
            // 
            resources.ApplyResources(this.bt31, "bt31");
            this.bt31.Name = "bt31";
            this.bt31.Click += new System.EventHandler(this.bt31_Click);
            // 
            // bt15
            // 
            resources.ApplyResources(this.bt15, "bt15");
            this.bt15.Name = "bt15";
            this.bt15.Click += new System.EventHandler(this.bt15_Click);
            // 
            // bt22
            // 
            resources.ApplyResources(this.bt22, "bt22");
            this.bt22.Name = "bt22";
            this.bt22.Click += new System.EventHandler(this.bt22_Click);
            // 
            // bt19
            // 
            resources.ApplyResources(this.bt19, "bt19");
            this.bt19.Name = "bt19";
            this.bt19.Click += new System.EventHandler(this.bt19_Click);
            // 
            // bt20
            // 
            resources.ApplyResources(this.bt20, "bt20");
            this.bt20.Name = "bt20";
            this.bt20.Click += new System.EventHandler(this.bt20_Click);
            // 
            // pnEvents
            // 
            this.pnEvents.BackColor = System.Drawing.Color.FromArgb(248, 248, 248);
            this.pnEvents.Controls.Add(this.pnlTime);
            this.pnEvents.Controls.Add(this.dtPick);
            this.pnEvents.Controls.Add(this.tboxTime);
            this.pnEvents.Controls.Add(this.tboxText);
            this.pnEvents.Controls.Add(this.lblTime);
            this.pnEvents.Controls.Add(this.transparentLabel2);
            this.pnEvents.Controls.Add(this.pnlDate);
            resources.ApplyResources(this.pnEvents, "pnEvents");
            this.pnEvents.Name = "pnEvents";
            // 
            // pnlTime
            // 
            this.pnlTime.BackColor = System.Drawing.Color.FromArgb(57, 57, 57);
            this.pnlTime.Controls.Add(this.btnTimeOK);
            this.pnlTime.Controls.Add(this.pnlAMPM);
            this.pnlTime.Controls.Add(this.transparentLabel16);
            this.pnlTime.Controls.Add(this.lblHour);
            this.pnlTime.Controls.Add(this.udMinutes);
            this.pnlTime.Controls.Add(this.udHours);
            this.pnlTime.Frame = MILEDEX.WinCEControls.FrameType.Box;
            this.pnlTime.Framed = true;
            resources.ApplyResources(this.pnlTime, "pnlTime");
            this.pnlTime.Name = "pnlTime";
            this.pnlTime.PenColor = System.Drawing.Color.Black;
            this.pnlTime.Transparent = false;
            // 
            // btnTimeOK
            // 
            this.btnTimeOK.BackColor = System.Drawing.Color.FromArgb(153, 204, 153);
            this.btnTimeOK.BackColorControl = null;
            this.btnTimeOK.Blink = 0;
            this.btnTimeOK.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            resources.ApplyResources(this.btnTimeOK, "btnTimeOK");
            this.btnTimeOK.LastControl = null;
            this.btnTimeOK.MultipleLines = false;
            this.btnTimeOK.Name = "btnTimeOK";
            this.btnTimeOK.NextControl = null;
            this.btnTimeOK.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnTimeOK.NormalImage")));
            this.btnTimeOK.PressedImage = ((System.Drawing.Image)(resources.GetObject("btnTimeOK.PressedImage")));
            this.btnTimeOK.RepeatKey = false;
            this.btnTimeOK.TabStop = false;
            this.btnTimeOK.Transparent = true;
            this.btnTimeOK.Type = MILEDEX.WinCEControls.KeyType.OK;
            this.btnTimeOK.Click += new System.EventHandler(this.btnTimeOK_Click);
            // 
            // pnlAMPM
            // 
            this.pnlAMPM.BackColor = System.Drawing.Color.Gray;
            this.pnlAMPM.Controls.Add(this.rbPM);
            this.pnlAMPM.Controls.Add(this.rbAM);
            resources.ApplyResources(this.pnlAMPM, "pnlAMPM");
            this.pnlAMPM.Name = "pnlAMPM";
            // 
            // rbPM
            // 
            resources.ApplyResources(this.rbPM, "rbPM");
            this.rbPM.Name = "rbPM";
            // 
            // rbAM
            // 
            this.rbAM.Checked = true;
            resources.ApplyResources(this.rbAM, "rbAM");
            this.rbAM.Name = "rbAM";
            this.rbAM.TabStop = true;
            // 
            // transparentLabel16
            // 
            this.transparentLabel16.BackColor = System.Drawing.Color.FromArgb(57, 57, 57);
            this.transparentLabel16.Blink = 0;
            resources.ApplyResources(this.transparentLabel16, "transparentLabel16");
            this.transparentLabel16.ForeColor = System.Drawing.Color.FromArgb(221, 221, 221);
            this.transparentLabel16.FrameColor = System.Drawing.Color.Black;
            this.transparentLabel16.Framed = false;
            this.transparentLabel16.Name = "transparentLabel16";
            this.transparentLabel16.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.transparentLabel16.Transparent = true;
            // 
            // lblHour
            // 
            this.lblHour.BackColor = System.Drawing.Color.FromArgb(57, 57, 57);
            this.lblHour.Blink = 0;
            resources.ApplyResources(this.lblHour, "lblHour");
            this.lblHour.ForeColor = System.Drawing.Color.FromArgb(221, 221, 221);
            this.lblHour.FrameColor = System.Drawing.Color.Black;
            this.lblHour.Framed = false;
            this.lblHour.Name = "lblHour";
            this.lblHour.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.lblHour.Transparent = true;
            // 
            // udMinutes
            // 
            this.udMinutes.BackColor = System.Drawing.Color.FromArgb(57, 57, 57);
            resources.ApplyResources(this.udMinutes, "udMinutes");
            this.udMinutes.ForeColor = System.Drawing.Color.Black;
            this.udMinutes.Maximum = 59;
            this.udMinutes.MaxLength = 2;
            this.udMinutes.Minimum = 0;
            this.udMinutes.Name = "udMinutes";
            this.udMinutes.NextControl = null;
            this.udMinutes.ReadOnly = false;
            this.udMinutes.RollOver = true;
            this.udMinutes.TabStop = false;
            this.udMinutes.UseBitmap = true;
            this.udMinutes.Value = 0D;
            this.udMinutes.ValueChanged += new System.EventHandler(this.TimeChanged);
            this.udMinutes.TextChanged += new System.EventHandler(this.udHours_TextChanged);
            // 
            // udHours
            // 
            this.udHours.BackColor = System.Drawing.Color.FromArgb(57, 57, 57);
            resources.ApplyResources(this.udHours, "udHours");
            this.udHours.ForeColor = System.Drawing.Color.Black;
            this.udHours.Maximum = 23;
            this.udHours.MaxLength = 2;
            this.udHours.Minimum = 0;
            this.udHours.Name = "udHours";
            this.udHours.NextControl = this.udMinutes;
            this.udHours.ReadOnly = false;
            this.udHours.RollOver = true;
            this.udHours.TabStop = false;
            this.udHours.UseBitmap = true;
            this.udHours.Value = 0D;
            this.udHours.ValueChanged += new System.EventHandler(this.udHours_ValueChanged);
            this.udHours.TextChanged += new System.EventHandler(this.udHours_TextChanged);
            this.udHours.LostFocus += new System.EventHandler(this.udHours_LostFocus);
            // 
            // dtPick
            // 
            resources.ApplyResources(this.dtPick, "dtPick");
            this.dtPick.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtPick.MaxDate = new System.DateTime(2109, 8, 12, 0, 0, 0, 0);
            this.dtPick.MinDate = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
            this.dtPick.Name = "dtPick";
            this.dtPick.GotFocus += new System.EventHandler(this.CloseTimePanel);
            // 
            // tboxTime
            // 
            this.tboxTime.AcceptsTab = true;
            this.tboxTime.BackColor = System.Drawing.Color.FromArgb(248, 248, 248);
            this.tboxTime.CassetteCodeScanProof = false;
            this.tboxTime.DiacriticCharacters = false;
            this.tboxTime.FolderProof = false;
            resources.ApplyResources(this.tboxTime, "tboxTime");
            this.tboxTime.GreekCharacters = false;
            this.tboxTime.LastControl = null;
            this.tboxTime.Name = "tboxTime";
            this.tboxTime.NextControl = null;
            this.tboxTime.Numeric = false;
            this.tboxTime.ReadOnly = true;
            this.tboxTime.RussianCharacters = false;
            this.tboxTime.TabStop = false;
            this.tboxTime.UpperCase = false;
            this.tboxTime.GotFocus += new System.EventHandler(this.tboxTime_GotFocus);
            // 
            // tboxText
            // 
            this.tboxText.AcceptsTab = true;
            this.tboxText.CassetteCodeScanProof = false;
            this.tboxText.DiacriticCharacters = true;
            this.tboxText.FolderProof = false;
            resources.ApplyResources(this.tboxText, "tboxText");
            this.tboxText.GreekCharacters = false;
            this.tboxText.LastControl = null;
            this.tboxText.Name = "tboxText";
            this.tboxText.NextControl = this.btOK;
            this.tboxText.Numeric = false;
            this.tboxText.RussianCharacters = false;
            this.tboxText.UpperCase = false;
            this.tboxText.TextChanged += new System.EventHandler(this.tboxText_TextChanged);
            this.tboxText.GotFocus += new System.EventHandler(this.txtb_GotFocus);
            // 
            // lblTime
            // 
            this.lblTime.BackColor = System.Drawing.Color.FromArgb(248, 248, 248);
            this.lblTime.Blink = 0;
            resources.ApplyResources(this.lblTime, "lblTime");
            this.lblTime.FrameColor = System.Drawing.Color.Black;
            this.lblTime.Framed = false;
            this.lblTime.Name = "lblTime";
            this.lblTime.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.lblTime.Transparent = false;
            // 
            // transparentLabel2
            // 
            this.transparentLabel2.BackColor = System.Drawing.Color.FromArgb(248, 248, 248);
            this.transparentLabel2.Blink = 0;
            resources.ApplyResources(this.transparentLabel2, "transparentLabel2");
            this.transparentLabel2.FrameColor = System.Drawing.Color.Black;
            this.transparentLabel2.Framed = false;
            this.transparentLabel2.Name = "transparentLabel2";
            this.transparentLabel2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.transparentLabel2.Transparent = false;
            // 
            // pnlDate
            // 
            this.pnlDate.BackColor = System.Drawing.Color.FromArgb(248, 248, 248);
            this.pnlDate.Blink = 0;
            resources.ApplyResources(this.pnlDate, "pnlDate");
            this.pnlDate.FrameColor = System.Drawing.Color.Black;
            this.pnlDate.Framed = false;
            this.pnlDate.Name = "pnlDate";
            this.pnlDate.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.pnlDate.Transparent = false;
            // 
            // pnCatheter
            // 
            this.pnCatheter.BackColor = System.Drawing.Color.FromArgb(248, 248, 248);
            this.pnCatheter.Controls.Add(this.sipTextBoxEdit);
            this.pnCatheter.Controls.Add(this.lbCathName);
            resources.ApplyResources(this.pnCatheter, "pnCatheter");
            this.pnCatheter.Name = "pnCatheter";
            // 
            // sipTextBoxEdit
            // 
            this.sipTextBoxEdit.AcceptsTab = true;
            this.sipTextBoxEdit.CassetteCodeScanProof = false;
            this.sipTextBoxEdit.DiacriticCharacters = true;
            this.sipTextBoxEdit.FolderProof = false;
            resources.ApplyResources(this.sipTextBoxEdit, "sipTextBoxEdit");
            this.sipTextBoxEdit.GreekCharacters = false;
            this.sipTextBoxEdit.LastControl = null;
            this.sipTextBoxEdit.Name = "sipTextBoxEdit";
            this.sipTextBoxEdit.NextControl = this.btOK;
            this.sipTextBoxEdit.Numeric = false;
            this.sipTextBoxEdit.RussianCharacters = false;
            this.sipTextBoxEdit.UpperCase = false;
            this.sipTextBoxEdit.TextChanged += new System.EventHandler(this.sipTextBoxEdit_TextChanged);
            this.sipTextBoxEdit.GotFocus += new System.EventHandler(this.txtb_GotFocus);
            // 
            // lbCathName
            // 
            resources.ApplyResources(this.lbCathName, "lbCathName");
            this.lbCathName.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            this.lbCathName.Name = "lbCathName";
            // 
            // pnVialID
            // 
            this.pnVialID.BackColor = System.Drawing.Color.FromArgb(248, 248, 248);
            this.pnVialID.Controls.Add(this.labelVialID);
            this.pnVialID.Controls.Add(this.tbVialID);
            resources.ApplyResources(this.pnVialID, "pnVialID");
            this.pnVialID.Name = "pnVialID";
            // 
            // labelVialID
            // 
            this.labelVialID.BackColor = System.Drawing.Color.FromArgb(248, 248, 248);
            this.labelVialID.Blink = 0;
            resources.ApplyResources(this.labelVialID, "labelVialID");
            this.labelVialID.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            this.labelVialID.FrameColor = System.Drawing.Color.Black;
            this.labelVialID.Framed = false;
            this.labelVialID.Name = "labelVialID";
            this.labelVialID.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.labelVialID.Transparent = false;
            // 
            // tbVialID
            // 
            this.tbVialID.AcceptsTab = true;
            this.tbVialID.CassetteCodeScanProof = false;
            this.tbVialID.DiacriticCharacters = false;
            this.tbVialID.FolderProof = false;
            resources.ApplyResources(this.tbVialID, "tbVialID");
            this.tbVialID.GreekCharacters = false;
            this.tbVialID.LastControl = null;
            this.tbVialID.Name = "tbVialID";
            this.tbVialID.NextControl = this.txtbPatID;
            this.tbVialID.Numeric = false;
            this.tbVialID.RussianCharacters = false;
            this.tbVialID.UpperCase = false;
            this.tbVialID.TextChanged += new System.EventHandler(this.tbVialID_TextChanged);
            this.tbVialID.GotFocus += new System.EventHandler(this.txtb_GotFocus);
            // 
            // pnReagCassCode
            // 
            this.pnReagCassCode.BackColor = System.Drawing.Color.FromArgb(248, 248, 248);
            this.pnReagCassCode.Controls.Add(this.coloredButtonNoCode);
            this.pnReagCassCode.Controls.Add(this.transparentPanelChange);
            this.pnReagCassCode.Controls.Add(this.transparentPanelCassetteCode);
            this.pnReagCassCode.Controls.Add(this.labelEnterReagentCassetteCode);
            this.pnReagCassCode.Controls.Add(this.transparentLabelCodeError);
            resources.ApplyResources(this.pnReagCassCode, "pnReagCassCode");
            this.pnReagCassCode.Name = "pnReagCassCode";
            // 
            // coloredButtonNoCode
            // 
            this.coloredButtonNoCode.BackColor = System.Drawing.Color.FromArgb(153, 204, 153);
            this.coloredButtonNoCode.BackColorControl = null;
            this.coloredButtonNoCode.Blink = 0;
            this.coloredButtonNoCode.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            resources.ApplyResources(this.coloredButtonNoCode, "coloredButtonNoCode");
            this.coloredButtonNoCode.LastControl = null;
            this.coloredButtonNoCode.MultipleLines = false;
            this.coloredButtonNoCode.Name = "coloredButtonNoCode";
            this.coloredButtonNoCode.NextControl = null;
            this.coloredButtonNoCode.NormalImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonNoCode.NormalImage")));
            this.coloredButtonNoCode.PressedImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonNoCode.PressedImage")));
            this.coloredButtonNoCode.RepeatKey = false;
            this.coloredButtonNoCode.Transparent = true;
            this.coloredButtonNoCode.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.coloredButtonNoCode.Click += new System.EventHandler(this.coloredButtonNoCode_Click_1);
            // 
            // transparentPanelChange
            // 
            this.transparentPanelChange.BackColor = System.Drawing.Color.FromArgb(178, 178, 178);
            this.transparentPanelChange.Frame = MILEDEX.WinCEControls.FrameType.Box;
            this.transparentPanelChange.Framed = true;
            resources.ApplyResources(this.transparentPanelChange, "transparentPanelChange");
            this.transparentPanelChange.Name = "transparentPanelChange";
            this.transparentPanelChange.PenColor = System.Drawing.Color.FromArgb(178, 178, 178);
            this.transparentPanelChange.Transparent = false;
            // 
            // transparentPanelCassetteCode
            // 
            this.transparentPanelCassetteCode.BackColor = System.Drawing.Color.FromArgb(221, 221, 221);
            this.transparentPanelCassetteCode.Controls.Add(this.textBoxReagentCassetteCode3);
            this.transparentPanelCassetteCode.Controls.Add(this.transparentPanel4);
            this.transparentPanelCassetteCode.Controls.Add(this.transparentPanel2);
            this.transparentPanelCassetteCode.Controls.Add(this.textBoxReagentCassetteCode2);
            this.transparentPanelCassetteCode.Controls.Add(this.textBoxReagentCassetteCode1);
            resources.ApplyResources(this.transparentPanelCassetteCode, "transparentPanelCassetteCode");
            this.transparentPanelCassetteCode.Frame = MILEDEX.WinCEControls.FrameType.None;
            this.transparentPanelCassetteCode.Framed = false;
            this.transparentPanelCassetteCode.Name = "transparentPanelCassetteCode";
            this.transparentPanelCassetteCode.PenColor = System.Drawing.Color.Black;
            this.transparentPanelCassetteCode.Transparent = false;
            // 
            // textBoxReagentCassetteCode3
            // 
            this.textBoxReagentCassetteCode3.AcceptsTab = true;
            this.textBoxReagentCassetteCode3.BackColor = System.Drawing.Color.FromArgb(248, 248, 248);
            this.textBoxReagentCassetteCode3.CassetteCodeScanProof = true;
            this.textBoxReagentCassetteCode3.DiacriticCharacters = false;
            this.textBoxReagentCassetteCode3.FolderProof = true;
            resources.ApplyResources(this.textBoxReagentCassetteCode3, "textBoxReagentCassetteCode3");
            this.textBoxReagentCassetteCode3.GreekCharacters = false;
            this.textBoxReagentCassetteCode3.LastControl = this.textBoxReagentCassetteCode2;
            this.textBoxReagentCassetteCode3.Name = "textBoxReagentCassetteCode3";
            this.textBoxReagentCassetteCode3.NextControl = this.btOK;
            this.textBoxReagentCassetteCode3.Numeric = false;
            this.textBoxReagentCassetteCode3.RussianCharacters = false;
            this.textBoxReagentCassetteCode3.UpperCase = false;
            this.textBoxReagentCassetteCode3.TextChanged += new System.EventHandler(this.textBoxReagentCassetteCode3_TextChanged);
            this.textBoxReagentCassetteCode3.GotFocus += new System.EventHandler(this.txtb_GotFocus);
            this.textBoxReagentCassetteCode3.LostFocus += new System.EventHandler(this.textBoxReagentCassetteCode3_LostFocus_1);
            // 
            // textBoxReagentCassetteCode2
            // 
            this.textBoxReagentCassetteCode2.AcceptsTab = true;
            this.textBoxReagentCassetteCode2.BackColor = System.Drawing.Color.FromArgb(248, 248, 248);
            this.textBoxReagentCassetteCode2.CassetteCodeScanProof = true;
            this.textBoxReagentCassetteCode2.DiacriticCharacters = false;
            this.textBoxReagentCassetteCode2.FolderProof = true;
            resources.ApplyResources(this.textBoxReagentCassetteCode2, "textBoxReagentCassetteCode2");
            this.textBoxReagentCassetteCode2.GreekCharacters = false;
            this.textBoxReagentCassetteCode2.LastControl = this.textBoxReagentCassetteCode1;
            this.textBoxReagentCassetteCode2.Name = "textBoxReagentCassetteCode2";
            this.textBoxReagentCassetteCode2.NextControl = this.textBoxReagentCassetteCode3;
            this.textBoxReagentCassetteCode2.Numeric = false;
            this.textBoxReagentCassetteCode2.RussianCharacters = false;
            this.textBoxReagentCassetteCode2.UpperCase = false;
            this.textBoxReagentCassetteCode2.TextChanged += new System.EventHandler(this.textBoxReagentCassetteCode2_TextChanged);
            this.textBoxReagentCassetteCode2.GotFocus += new System.EventHandler(this.txtb_GotFocus);
            this.textBoxReagentCassetteCode2.LostFocus += new System.EventHandler(this.textBoxReagentCassetteCode2_LostFocus_1);
            // 
            // textBoxReagentCassetteCode1
            // 
            this.textBoxReagentCassetteCode1.AcceptsTab = true;
            this.textBoxReagentCassetteCode1.BackColor = System.Drawing.Color.FromArgb(248, 248, 248);
            this.textBoxReagentCassetteCode1.CassetteCodeScanProof = true;
            this.textBoxReagentCassetteCode1.DiacriticCharacters = false;
            this.textBoxReagentCassetteCode1.FolderProof = true;
            resources.ApplyResources(this.textBoxReagentCassetteCode1, "textBoxReagentCassetteCode1");
            this.textBoxReagentCassetteCode1.GreekCharacters = false;
            this.textBoxReagentCassetteCode1.LastControl = null;
            this.textBoxReagentCassetteCode1.Name = "textBoxReagentCassetteCode1";
            this.textBoxReagentCassetteCode1.NextControl = this.textBoxReagentCassetteCode2;
            this.textBoxReagentCassetteCode1.Numeric = false;
            this.textBoxReagentCassetteCode1.RussianCharacters = false;
            this.textBoxReagentCassetteCode1.UpperCase = false;
            this.textBoxReagentCassetteCode1.TextChanged += new System.EventHandler(this.textBoxReagentCassetteCode1_TextChanged);
            this.textBoxReagentCassetteCode1.GotFocus += new System.EventHandler(this.txtb_GotFocus);
            this.textBoxReagentCassetteCode1.LostFocus += new System.EventHandler(this.textBoxReagentCassetteCode1_LostFocus_1);
            // 
            // transparentPanel4
            // 
            this.transparentPanel4.BackColor = System.Drawing.Color.FromArgb(178, 178, 178);
            this.transparentPanel4.Frame = MILEDEX.WinCEControls.FrameType.None;
            this.transparentPanel4.Framed = false;
            resources.ApplyResources(this.transparentPanel4, "transparentPanel4");
            this.transparentPanel4.Name = "transparentPanel4";
            this.transparentPanel4.PenColor = System.Drawing.Color.FromArgb(178, 178, 178);
            this.transparentPanel4.Transparent = false;
            // 
            // transparentPanel2
            // 
            this.transparentPanel2.BackColor = System.Drawing.Color.FromArgb(178, 178, 178);
            this.transparentPanel2.Frame = MILEDEX.WinCEControls.FrameType.None;
            this.transparentPanel2.Framed = false;
            resources.ApplyResources(this.transparentPanel2, "transparentPanel2");
            this.transparentPanel2.Name = "transparentPanel2";
            this.transparentPanel2.PenColor = System.Drawing.Color.FromArgb(178, 178, 178);
            this.transparentPanel2.Transparent = false;
            // 
            // labelEnterReagentCassetteCode
            // 
            resources.ApplyResources(this.labelEnterReagentCassetteCode, "labelEnterReagentCassetteCode");
            this.labelEnterReagentCassetteCode.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            this.labelEnterReagentCassetteCode.Name = "labelEnterReagentCassetteCode";
            // 
            // transparentLabelCodeError
            // 
            resources.ApplyResources(this.transparentLabelCodeError, "transparentLabelCodeError");
            this.transparentLabelCodeError.ForeColor = System.Drawing.Color.Red;
            this.transparentLabelCodeError.Name = "transparentLabelCodeError";
            // 
            // pnNetwork
            // 
            resources.ApplyResources(this.pnNetwork, "pnNetwork");
            this.pnNetwork.BackColor = System.Drawing.Color.FromArgb(248, 248, 248);
            this.pnNetwork.Controls.Add(this.lblLocalLogPort);
            this.pnNetwork.Controls.Add(this.lblLocalDataPort);
            this.pnNetwork.Controls.Add(this.tbNetworkStoreSIP);
            this.pnNetwork.Controls.Add(this.cbNetworkStoreSIP);
            this.pnNetwork.Controls.Add(this.panelRemoteDataHost);
            this.pnNetwork.Controls.Add(this.panelRemoteLogHost);
            this.pnNetwork.Controls.Add(this.checkBoxSendLog);
            this.pnNetwork.Controls.Add(this.label5);
            this.pnNetwork.Controls.Add(this.label1);
            this.pnNetwork.Controls.Add(this.checkBoxSendData);
            this.pnNetwork.Name = "pnNetwork";
            // 
            // lblLocalLogPort
            // 
            resources.ApplyResources(this.lblLocalLogPort, "lblLocalLogPort");
            this.lblLocalLogPort.Name = "lblLocalLogPort";
            // 
            // lblLocalDataPort
            // 
            resources.ApplyResources(this.lblLocalDataPort, "lblLocalDataPort");
            this.lblLocalDataPort.Name = "lblLocalDataPort";
            // 
            // tbNetworkStoreSIP
            // 
            this.tbNetworkStoreSIP.AcceptsTab = true;
            this.tbNetworkStoreSIP.CassetteCodeScanProof = false;
            this.tbNetworkStoreSIP.DiacriticCharacters = false;
            this.tbNetworkStoreSIP.FolderProof = false;
            resources.ApplyResources(this.tbNetworkStoreSIP, "tbNetworkStoreSIP");
            this.tbNetworkStoreSIP.GreekCharacters = false;
            this.tbNetworkStoreSIP.LastControl = null;
            this.tbNetworkStoreSIP.Name = "tbNetworkStoreSIP";
            this.tbNetworkStoreSIP.NextControl = null;
            this.tbNetworkStoreSIP.Numeric = false;
            this.tbNetworkStoreSIP.RussianCharacters = false;
            this.tbNetworkStoreSIP.UpperCase = false;
            this.tbNetworkStoreSIP.GotFocus += new System.EventHandler(this.txtb_GotFocus);
            this.tbNetworkStoreSIP.Leave += new System.EventHandler(this.tbNetworkStoreSIP_Leave);
            // 
            // cbNetworkStoreSIP
            // 
            resources.ApplyResources(this.cbNetworkStoreSIP, "cbNetworkStoreSIP");
            this.cbNetworkStoreSIP.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            this.cbNetworkStoreSIP.Name = "cbNetworkStoreSIP";
            this.cbNetworkStoreSIP.PenColor = System.Drawing.Color.FromArgb(57, 57, 57);
            this.cbNetworkStoreSIP.Silent = false;
            this.cbNetworkStoreSIP.CheckStateChanged += new System.EventHandler(this.cbNetworkStoreSIP_CheckStateChanged);
            this.cbNetworkStoreSIP.Click += new System.EventHandler(this.cbNetworkStoreSIP_Click);
            // 
            // panelRemoteDataHost
            // 
            this.panelRemoteDataHost.BackColor = System.Drawing.Color.FromArgb(234, 234, 234);
            this.panelRemoteDataHost.Controls.Add(this.sipTextBoxRemoteDataPort);
            this.panelRemoteDataHost.Controls.Add(this.sipTextBoxRemoteDataHost);
            resources.ApplyResources(this.panelRemoteDataHost, "panelRemoteDataHost");
            this.panelRemoteDataHost.Name = "panelRemoteDataHost";
            // 
            // sipTextBoxRemoteDataPort
            // 
            this.sipTextBoxRemoteDataPort.AcceptsTab = true;
            this.sipTextBoxRemoteDataPort.CassetteCodeScanProof = false;
            this.sipTextBoxRemoteDataPort.DiacriticCharacters = false;
            this.sipTextBoxRemoteDataPort.FolderProof = false;
            resources.ApplyResources(this.sipTextBoxRemoteDataPort, "sipTextBoxRemoteDataPort");
            this.sipTextBoxRemoteDataPort.GreekCharacters = false;
            this.sipTextBoxRemoteDataPort.IntegerOnly = true;
            this.sipTextBoxRemoteDataPort.LastControl = this.sipTextBoxRemoteDataHost;
            this.sipTextBoxRemoteDataPort.Maximum = 65535D;
            this.sipTextBoxRemoteDataPort.Minimum = 1025D;
            this.sipTextBoxRemoteDataPort.Name = "sipTextBoxRemoteDataPort";
            this.sipTextBoxRemoteDataPort.NextControl = this.sipTextBoxRemoteDataHost;
            this.sipTextBoxRemoteDataPort.Numeric = true;
            this.sipTextBoxRemoteDataPort.RollOver = false;
            this.sipTextBoxRemoteDataPort.RussianCharacters = false;
            this.sipTextBoxRemoteDataPort.UpperCase = false;
            this.sipTextBoxRemoteDataPort.Value = 14000D;
            this.sipTextBoxRemoteDataPort.TextChanged += new System.EventHandler(this.sipTextBoxRemoteDataPort_TextChanged);
            this.sipTextBoxRemoteDataPort.GotFocus += new System.EventHandler(this.txtb_GotFocus);
            // 
            // sipTextBoxRemoteDataHost
            // 
            this.sipTextBoxRemoteDataHost.AcceptsTab = true;
            this.sipTextBoxRemoteDataHost.CassetteCodeScanProof = false;
            this.sipTextBoxRemoteDataHost.DiacriticCharacters = false;
            this.sipTextBoxRemoteDataHost.FolderProof = false;
            resources.ApplyResources(this.sipTextBoxRemoteDataHost, "sipTextBoxRemoteDataHost");
            this.sipTextBoxRemoteDataHost.GreekCharacters = false;
            this.sipTextBoxRemoteDataHost.LastControl = null;
            this.sipTextBoxRemoteDataHost.Name = "sipTextBoxRemoteDataHost";
            this.sipTextBoxRemoteDataHost.NextControl = this.sipTextBoxRemoteDataPort;
            this.sipTextBoxRemoteDataHost.Numeric = false;
            this.sipTextBoxRemoteDataHost.RussianCharacters = false;
            this.sipTextBoxRemoteDataHost.UpperCase = false;
            this.sipTextBoxRemoteDataHost.GotFocus += new System.EventHandler(this.txtb_GotFocus);
            this.sipTextBoxRemoteDataHost.Validating += new System.ComponentModel.CancelEventHandler(this.sipTextBoxRemoteDataHost_Validating);
            // 
            // panelRemoteLogHost
            // 
            this.panelRemoteLogHost.BackColor = System.Drawing.Color.FromArgb(234, 234, 234);
            this.panelRemoteLogHost.Controls.Add(this.sipTextBoxRemoteLogPort);
            this.panelRemoteLogHost.Controls.Add(this.sipTextBoxRemoteLogHost);
            resources.ApplyResources(this.panelRemoteLogHost, "panelRemoteLogHost");
            this.panelRemoteLogHost.Name = "panelRemoteLogHost";
            // 
            // sipTextBoxRemoteLogPort
            // 
            this.sipTextBoxRemoteLogPort.AcceptsTab = true;
            this.sipTextBoxRemoteLogPort.CassetteCodeScanProof = false;
            this.sipTextBoxRemoteLogPort.DiacriticCharacters = false;
            this.sipTextBoxRemoteLogPort.FolderProof = false;
            resources.ApplyResources(this.sipTextBoxRemoteLogPort, "sipTextBoxRemoteLogPort");
            this.sipTextBoxRemoteLogPort.GreekCharacters = false;
            this.sipTextBoxRemoteLogPort.IntegerOnly = true;
            this.sipTextBoxRemoteLogPort.LastControl = this.sipTextBoxRemoteLogHost;
            this.sipTextBoxRemoteLogPort.Maximum = 65535D;
            this.sipTextBoxRemoteLogPort.Minimum = 1025D;
            this.sipTextBoxRemoteLogPort.Name = "sipTextBoxRemoteLogPort";
            this.sipTextBoxRemoteLogPort.NextControl = this.sipTextBoxRemoteLogHost;
            this.sipTextBoxRemoteLogPort.Numeric = true;
            this.sipTextBoxRemoteLogPort.RollOver = false;
            this.sipTextBoxRemoteLogPort.RussianCharacters = false;
            this.sipTextBoxRemoteLogPort.UpperCase = false;
            this.sipTextBoxRemoteLogPort.Value = 14000D;
            this.sipTextBoxRemoteLogPort.TextChanged += new System.EventHandler(this.sipTextBoxRemoteLogPort_TextChanged);
            this.sipTextBoxRemoteLogPort.GotFocus += new System.EventHandler(this.txtb_GotFocus);
            // 
            // sipTextBoxRemoteLogHost
            // 
            this.sipTextBoxRemoteLogHost.AcceptsTab = true;
            this.sipTextBoxRemoteLogHost.CassetteCodeScanProof = false;
            this.sipTextBoxRemoteLogHost.DiacriticCharacters = false;
            this.sipTextBoxRemoteLogHost.FolderProof = false;
            resources.ApplyResources(this.sipTextBoxRemoteLogHost, "sipTextBoxRemoteLogHost");
            this.sipTextBoxRemoteLogHost.GreekCharacters = false;
            this.sipTextBoxRemoteLogHost.LastControl = null;
            this.sipTextBoxRemoteLogHost.Name = "sipTextBoxRemoteLogHost";
            this.sipTextBoxRemoteLogHost.NextControl = this.sipTextBoxRemoteLogPort;
            this.sipTextBoxRemoteLogHost.Numeric = false;
            this.sipTextBoxRemoteLogHost.RussianCharacters = false;
            this.sipTextBoxRemoteLogHost.UpperCase = false;
            this.sipTextBoxRemoteLogHost.GotFocus += new System.EventHandler(this.txtb_GotFocus);
            this.sipTextBoxRemoteLogHost.Validating += new System.ComponentModel.CancelEventHandler(this.sipTextBoxRemoteLogHost_Validating);
            // 
            // checkBoxSendLog
            // 
            resources.ApplyResources(this.checkBoxSendLog, "checkBoxSendLog");
            this.checkBoxSendLog.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            this.checkBoxSendLog.Name = "checkBoxSendLog";
            this.checkBoxSendLog.PenColor = System.Drawing.Color.FromArgb(57, 57, 57);
            this.checkBoxSendLog.Silent = false;
            this.checkBoxSendLog.CheckStateChanged += new System.EventHandler(this.checkBoxSendLog_CheckStateChanged_1);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            this.label5.Name = "label5";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            this.label1.Name = "label1";
            // 
            // checkBoxSendData
            // 
            resources.ApplyResources(this.checkBoxSendData, "checkBoxSendData");
            this.checkBoxSendData.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            this.checkBoxSendData.Name = "checkBoxSendData";
            this.checkBoxSendData.PenColor = System.Drawing.Color.FromArgb(57, 57, 57);
            this.checkBoxSendData.Silent = false;
            this.checkBoxSendData.CheckStateChanged += new System.EventHandler(this.checkBoxSendData_CheckStateChanged);
            // 
            // FormSIP
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.FromArgb(221, 221, 221);
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.pnGeneral);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSIP";
            this.Activated += new System.EventHandler(this.FormSIP_Activated);
            this.Load += new System.EventHandler(this.FormSIP_Load);
            this.LocationChanged += new System.EventHandler(this.FormSIP_LocationChanged);
            this.pnGeneral.ResumeLayout(false);
            this.pnScaling.ResumeLayout(false);
            this.pnScaling.PerformLayout();
            this.panelNormalInterval.ResumeLayout(false);
            this.panelNormalInterval.PerformLayout();
            this.pnPatient.ResumeLayout(false);
            this.pnPatient.PerformLayout();
            this.pnControlQuestion.ResumeLayout(false);
            this.pnControlQuestion.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.pnSip1.ResumeLayout(false);
            this.pnEvents.ResumeLayout(false);
            this.pnEvents.PerformLayout();
            this.pnlTime.ResumeLayout(false);
            this.pnlAMPM.ResumeLayout(false);
            this.pnCatheter.ResumeLayout(false);
            this.pnCatheter.PerformLayout();
            this.pnVialID.ResumeLayout(false);
            this.pnVialID.PerformLayout();
            this.pnReagCassCode.ResumeLayout(false);
            this.transparentPanelCassetteCode.ResumeLayout(false);
            this.transparentPanelCassetteCode.PerformLayout();
            this.pnNetwork.ResumeLayout(false);
            this.pnNetwork.PerformLayout();
            this.panelRemoteDataHost.ResumeLayout(false);
            this.panelRemoteDataHost.PerformLayout();
            this.panelRemoteLogHost.ResumeLayout(false);
            this.panelRemoteLogHost.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Same rule as the patient branch of txtb_GotFocus: OK needs a non-empty patient ID.
        /// </summary>
        private void txtbPatID_TextChanged(object sender, EventArgs e)
        {
            btOK.Enabled = (txtbPatID.Text.Length > 0);
        }
        #endregion
    }
}
