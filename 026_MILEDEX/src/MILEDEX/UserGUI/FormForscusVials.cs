/*
 * Manages the screen shown while the vial rack is out. Sixteen VialIndicator controls mirror the
 * per-slot records in formInitial.formStatus, and clicking one selects it so its sample time, vial
 * ID and analyte choices can be edited. Setting VialRackIsOut to true arms a one-second timer. Its
 * first visible tick fills the sample-time list, and a later tick closes the screen once 120 s
 * pass without ResetTimer. SetVial takes slot reports from outside, and DoShow loads one patient's
 * slots. Edits go both to formStatus and to formInitial.theIViewController, and closing commits
 * every slot.
 */
using MILEDEX.Common.GUI;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using FenmeLia;
using MILEDEX.WinCEControls;
using MILEDEX.OSAccess;
using MILEDEX.Common;
using MILEDEX.SeriesBase;
using MILEDEX.Data;

namespace MILEDEX.UserGUI
{
    public class FormForscusVials : System.Windows.Forms.Form
    {
        public ColoredButton coloredButtonClose;
        private System.Windows.Forms.ImageList imageList1;

        private VialIndicator vialIndicator1;
        private VialIndicator vialIndicator2;
        private VialIndicator vialIndicator3;
        private VialIndicator vialIndicator4;
        private FormInitial formInitial;
        private TransparentLabel transparentLabelEjection;
        private System.Windows.Forms.Panel panelVials;
        public ColoredButton coloredButtonCancel;
        private ColoredButton coloredButtonLater;
        private ColoredButton coloredButtonPrevious;
        private VialIndicator vialIndicator8;
        private VialIndicator vialIndicator7;
        private VialIndicator vialIndicator6;
        private VialIndicator vialIndicator5;
        private VialIndicator vialIndicator12;
        private VialIndicator vialIndicator11;
        private VialIndicator vialIndicator10;
        private VialIndicator vialIndicator9;
        private VialIndicator vialIndicator16;
        private VialIndicator vialIndicator15;
        private VialIndicator vialIndicator14;
        private VialIndicator vialIndicator13;
        private TransparentPanel panelTime;
        /// <summary>
        /// Ticks every second once the constructor sets its interval. ResetTimer enables it, and
        /// RequestHatchClose or the inactivity check in vialTimer_Tick disables it.
        /// </summary>
        private Timer vialTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Moment of the last ResetTimer; vialTimer_Tick measures inactivity from here.
        /// </summary>
        private DateTime timerTime = DateTime.Now;
        /// <summary>
        /// With the 1000 ms tick, the screen closes on the first tick that comes more than 120 s
        /// after the last ResetTimer, so roughly 121 s of idleness at most.
        /// </summary>
        private const int CLOSE_AFTER_INACTIVITY_TIME_IN_SECONDS = 120;
        /// <summary>
        /// Step of the generated sample-time list: 24 * (60 / 5) = 288 entries, reaching one day
        /// back from the eject request time.
        /// </summary>
        private const int MINUTE_GRANULARITY = 5;
        /// <summary>
        /// Indicator the operator last selected, or that SetVial last set with setStatus. The time
        /// combo, the vial ID box and the reagent toggles all act on it. DoShow clears it.
        /// </summary>
        private VialIndicator theLastVial = null;
        internal MILEDEX.WinCEControls.SIPTextBox tbVialID;
        private TransparentLabel labelVialID;
        private TransparentLabel transparentLabel17;
        private TransparentLabel transparentLabel19;
        private TransparentPanel transparentPanel1;
        private TransparentLabel transparentLabel20;
        private TransparentPanel pnlSelectedVial;
        private TransparentLabel lblVial1;
        private TransparentLabel lblVial2;
        private TransparentLabel lblVial3;
        private TransparentLabel lblVial4;
        private TransparentLabel lblVial5;
        private TransparentLabel lblVial6;
        private TransparentLabel lblVial7;
        private TransparentLabel lblVial9;
        private TransparentLabel lblVial10;
        private TransparentLabel lblVial11;
        private TransparentLabel lblVial12;
        private TransparentLabel lblVial13;
        private TransparentLabel lblVial14;
        private TransparentLabel lblVial15;
        private TransparentLabel lblVial16;
        private TransparentLabel lblVial8;
        private SIPTextBox labelCatheterName;
        private TransparentPanel pnlReagentIndicators;
        private ReagentVialStatus reagentVialStatus6;
        private ReagentVialStatus reagentVialStatus5;
        private ReagentVialStatus reagentVialStatus3;
        private ReagentVialStatus reagentVialStatus4;
        private ReagentVialStatus reagentVialStatus2;
        private ReagentVialStatus reagentVialStatus1;
        /// <summary>
        /// Patient position the form is showing, set by DoShow; FillSampleTimeCombo uses it to
        /// choose which vials' times to list.
        /// </summary>
        private int thePatientPosition = 0;
        /// <summary>
        /// Index of the last accepted cboxPatients selection, used to snap back a refused
        /// selection; -1 until one is accepted.
        /// </summary>
        private int LastSelectedIndex = -1;
        private TransparentLabel transparentLabel1;
        private Label lblControlLevel;
        private FenmeLia.ComboBoxMH cboxPatients;
        private FenmeLia.ComboBoxMH comboBoxMHTime;
        public bool formIsActive;
        private bool _allowControls;

        public bool AllowControls
        {
            get { return _allowControls; }
            set { _allowControls = value; }
        }

        private bool _allowControlsOnly;

        /// <summary>
        /// Both the Close and the Cancel handlers clear this before the rack-close request.
        /// </summary>
        public bool AllowControlsOnly
        {
            get { return _allowControlsOnly; }
            set { _allowControlsOnly = value; }
        }
        private PictureBox pictureBox1;
        private PictureBox pBoxVialType;
        /// <summary>
        /// One flag per vial, indexed by VialNr - 1; true disables the time combo and its step
        /// buttons while that vial is selected. DoStuffThatNeedsToBeDoneAfterEject sets every flag,
        /// and SetVial clears the flag for a newly inserted vial unless its patient position is
        /// 999.
        /// </summary>
        private bool[] blockVialTimeChange = new bool[FormPatient.NR_OF_VIALS];

        /// <summary>
        /// Needs the owning FormInitial, whose formStatus, theIViewController, LocRM and
        /// formPatient are used throughout; every member below relies on InitializeComponent having
        /// created the controls first.
        /// </summary>
        public FormForscusVials(FormInitial f)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            formInitial = f;

            // One-second tick; the timer stays disabled until ResetTimer enables it.
            vialTimer.Interval = 1000;
            vialTimer.Tick += new EventHandler(vialTimer_Tick);
            _vialRackIsOut = false;

            panelVials.Click += new EventHandler(panelVials_Click);
            panelTime.Click += new System.EventHandler(this.panelTime_Click);
            // The designer already routes this form's Click to panelVials_Click; this adds a
            // second handler, so a click on the form runs both.
            this.Click += new System.EventHandler(this.panelTime_Click);
            
            // InitializeComponent hooks each indicator's MyClick event to these same handlers;
            // here the standard Click event is hooked as well.
            this.vialIndicator1.Click += new System.EventHandler(this.vialIndicator1_Click);
            this.vialIndicator2.Click += new System.EventHandler(this.vialIndicator2_Click);
            this.vialIndicator3.Click += new System.EventHandler(this.vialIndicator3_Click);
            this.vialIndicator4.Click += new System.EventHandler(this.vialIndicator4_Click);
            this.vialIndicator5.Click += new System.EventHandler(this.vialIndicator5_Click);
            this.vialIndicator6.Click += new System.EventHandler(this.vialIndicator6_Click);
            this.vialIndicator7.Click += new System.EventHandler(this.vialIndicator7_Click);
            this.vialIndicator8.Click += new System.EventHandler(this.vialIndicator8_Click);
            this.vialIndicator9.Click += new System.EventHandler(this.vialIndicator9_Click);
            this.vialIndicator10.Click += new System.EventHandler(this.vialIndicator10_Click);
            this.vialIndicator11.Click += new System.EventHandler(this.vialIndicator11_Click);
            this.vialIndicator12.Click += new System.EventHandler(this.vialIndicator12_Click);
            this.vialIndicator13.Click += new System.EventHandler(this.vialIndicator13_Click);
            this.vialIndicator14.Click += new System.EventHandler(this.vialIndicator14_Click);
            this.vialIndicator15.Click += new System.EventHandler(this.vialIndicator15_Click);
            this.vialIndicator16.Click += new System.EventHandler(this.vialIndicator16_Click);
            
            this.comboBoxMHTime.MouseMove += new System.Windows.Forms.MouseEventHandler(this.comboBoxMHTime_MouseMove);

            // Fixed size set after InitializeComponent, so it overrides whatever size the
            // resources applied.
            this.Width = 786;
            this.Height = 517;
        }

        public void UseSIP(bool useSIP)
        {
        }

        private bool _vialRackIsOut;

        /// <summary>
        /// Switches the screen between its two states. True shows the vial panel, the patient combo
        /// and Close. False shows the ejection notice and Cancel, and then leaves the screen
        /// through DoClose.
        /// </summary>
        public bool VialRackIsOut
        {
            get
            {
                return _vialRackIsOut;
            }
            set
            {
                _vialRackIsOut = value;
                // panelVials.Visible must be the same as _vialRackIsOut!
                panelVials.Visible = value;
                transparentLabelEjection.Visible = !value;
                cboxPatients.Visible = value;
                coloredButtonCancel.Visible = !value;
                // After these assignments exactly one of Cancel and Close is visible, and that one
                // receives the focus.
                if (coloredButtonCancel.Visible)
                    coloredButtonCancel.Focus();
                coloredButtonClose.Visible = value;
                if (coloredButtonClose.Visible)
                    coloredButtonClose.Focus();

                // The one-time setup runs on the first timer tick at which the form is visible,
                // not here. ResetTimer both enables the timer and restarts the 120 s inactivity
                // window.
                if (value)
                {
                    needToDoStuff = true;
                    ResetTimer();
                }

                if (_vialRackIsOut == true)
                {
                    this.transparentLabelEjection.Text = formInitial.LocRM.GetString("strMicrovialIn");
                    this.transparentLabelEjection.ForeColor = System.Drawing.Color.Red;
                }
                else
                {
                    // Leaving the rack-out state hides the form and returns to the graphs dialog
                    // before the notice text is reset, so the notice is updated while hidden and
                    // left invisible.
                    DoClose();
                    this.transparentLabelEjection.Text = formInitial.LocRM.GetString("strMicrovialOut");
                    this.transparentLabelEjection.ForeColor = System.Drawing.Color.Black;
                    this.transparentLabelEjection.Visible = false;
                }
            }
        }

        /// <summary>
        /// Toggles between the ejection notice with Cancel and the Close button without touching
        /// the vial panel; BringToFront keeps the notice above panelVials when both are visible.
        /// </summary>
        internal void ShowNotice(bool show)
        {
            transparentLabelEjection.BringToFront();
            transparentLabelEjection.Visible = show;
            coloredButtonCancel.Visible = show;
            coloredButtonClose.Visible = !show;
        }

        /// <summary>
        /// Maps a 1-based vial number to its indicator; any value outside 1..16 gives null, which
        /// SetVial, DoShow and SetVialPatientPosition skip and the setup methods turn into an
        /// exception.
        /// </summary>
        public VialIndicator FindIndicator(int vial)
        {
            switch (vial)
            {
                case 1: return vialIndicator1;
                case 2: return vialIndicator2;
                case 3: return vialIndicator3;
                case 4: return vialIndicator4;
                case 5: return vialIndicator5;
                case 6: return vialIndicator6;
                case 7: return vialIndicator7;
                case 8: return vialIndicator8;
                case 9: return vialIndicator9;
                case 10: return vialIndicator10;
                case 11: return vialIndicator11;
                case 12: return vialIndicator12;
                case 13: return vialIndicator13;
                case 14: return vialIndicator14;
                case 15: return vialIndicator15;
                case 16: return vialIndicator16;
                default: return null;
            }
        }

        public void DoShow()
        {
            // Position 0 is passed, so DoShow refreshes sample times only for slots whose status
            // position is 0 or 999.
            DoShow(0);
        }

        internal void SelectPatient(int patientPosition)
        {
            // patientPosition is 1-based while the combo index is 0-based. Assigning SelectedIndex
            // runs cboxPatients_SelectedIndexChanged, which loads that patient's vials.
            cboxPatients.SelectedIndex = patientPosition - 1;
        }

        /// <summary>
        /// Reloads the screen for another patient: it takes slot states from formStatus and a
        /// catheter name per slot, shows a warning if the cassette code is missing, then calls
        /// DoShow for that position. The patient combo's change handler calls it.
        /// </summary>
        private void PrepareAfterPatientSwitch(int patientPosition)
        {
            // The wait cursor only spans the slot reload; it is restored before the possible
            // dialog below.
            Cursor.Current = Cursors.WaitCursor;

            SetupVialsFromStatus(patientPosition);
            for (int n = 0; n < FormPatient.NR_OF_VIALS; ++n)
                SetCatheter(n + 1, formInitial.formStatus.GetVialCatheterLocation(n + 1));

            Cursor.Current = Cursors.Default;

            // When cassette codes are in use but none has been entered, the operator is warned;
            // the switch still goes on afterwards.
            if (formInitial.formCassetteCode.UseCassetteCode
                && formInitial.formCassetteCode.CassetteCode == "") { FormYesNo.ShowDialog(formInitial.LocRM.GetString("strReagentCassetteIsMissing")); }

            SetHeader(formInitial.formPatient.GetPatientID(), formInitial.formPatient.GetPatientFirstName(), formInitial.formPatient.GetPatientLastName(), formInitial.formPatient.GetCurrentPatientPosition());
            UseSIP(RennodexParameters.UseSIP);
            DoShow(patientPosition);
        }

        /// <summary>
        /// Brings the form up for one patient position. It sets the vial type on every indicator,
        /// fills in sample times for that patient's vials, hides the time panel, shows the form and
        /// makes every indicator read-only. The time panel comes back only when a vial is selected.
        /// </summary>
        public void DoShow(int position)
        {
            formInitial.SetLastDialog(DialogForm.DialogFormForscusVials);
            // This is the patient to which the form is showing! 
            thePatientPosition = position;

            // No vial is selected right after showing, so the combo and vial ID handlers do
            // nothing until one is clicked.
            theLastVial = null;
            VialIndicator vi;
            for (int n = 0; n < FormPatient.NR_OF_VIALS; ++n)
            {
                vi = FindIndicator(n + 1);
                if (vi != null)
                {
                    // Get the vialstatus from the 'real' status array
                    VialStatus vs;
                    vs = formInitial.formStatus.FindVialStatus(n + 1);
                    // Any other MicrovialType string leaves the indicator's previous type
                    // unchanged.
                    switch (RennodexParameters.MicrovialType)
                    {
                        case "MicroVial":
                            vi.MicroVialType = VialTypeEnum.Microvial;
                            break;
                        case "Chromacol":
                            vi.MicroVialType = VialTypeEnum.Chromacol;
                            break;
                        case "ETH":
                            vi.MicroVialType = VialTypeEnum.ETH;
                            break;
                    }
                    // Check if the vial is inserted for the current patient.  If it is a vial is inserted to the machine but not to the patient then it may be used on the next patient.
                    if ((vs.Position == position)
                        || (vs.Position == 999))
                    {
                        // If vial is not analysed we must put the ejection request time
                        if (!(vs.BatchVial))
                        {
                            // An empty slot gets the current eject request time, and the same time
                            // is written back to its status record so both agree; a filled slot
                            // takes its stored time.
                            if (vs.Status == VialStatusEnum.NotAvailable)
                            {
                                vi.VialDateTime = formInitial.theIViewController.GetVialRackEjectRequestTime();
                                vs.VialDateTime = vi.VialDateTime;
                            }
                            else
                            {
                                vi.VialDateTime = vs.VialDateTime;
                            }
                        }
                    }
                }
            }

            // Indices 11 and 12 are the last two images in imageList1, so the count check guards
            // the lookups below; MicroVial shows no picture.
            if (imageList1.Images.Count > 11)
            {
                switch (RennodexParameters.MicrovialType)
                {
                    case "MicroVial":
                        pBoxVialType.Image = null;
                        break;
                    case "Chromacol":
                        pBoxVialType.Image = imageList1.Images[11];
                        break;
                    case "ETH":
                        pBoxVialType.Image = imageList1.Images[12];
                        break;

                }
            }

            formIsActive = true;
            formInitial.FormStatusEnable(false);
            // With a null indicator, FixLabel hides the time panel and selection frame and resets
            // every slot caption colour.
            FixLabel(null, false);
            Show();
            BringToFront(); // as FormInitial.DoShow does: Show alone leaves it behind the background
            // update panel with new states for repaint.
            foreach (Control c in this.panelVials.Controls)
            {
                if (c is VialIndicator)
                {
                    VialIndicator v = (VialIndicator)(c);

                    v.Editable = false;
                }
            }
            // A later FixLabel with a selected vial decides this visibility again, hiding the box
            // for positions 0 and 999.
            tbVialID.Visible = RennodexParameters.UseVialID;
        }

        /// <summary>
        /// Restarts the 120 s inactivity window and makes sure the timer runs. It is called on each
        /// tracked user action and whenever the rack goes out.
        /// </summary>
        public void ResetTimer()
        {
            timerTime = DateTime.Now;
            vialTimer.Enabled = true;
            return;
        }

        private bool IsAnyVialPresent()
        {
            for (int position = 1; position <= FormPatient.NR_OF_VIALS; ++position)
            {
                if (formInitial.formStatus.GetVialStatus(position) != VialStatusEnum.NotAvailable)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Set when the rack goes out and consumed by the first visible tick, so
        /// DoStuffThatNeedsToBeDoneAfterEject runs once per ejection.
        /// </summary>
        private bool needToDoStuff = false;

        public void SetVialIDTextBox(string aVialID)
        {
            tbVialID.Text = aVialID;
        }

        /// <summary>
        /// Selects the combo entry equal to aTime down to the minute. If no entry matches, IndexOf
        /// gives -1 and the selection is cleared. A changed selection fires
        /// comboBoxMHTime_SelectedIndexChanged, which writes the time back to the selected vial.
        /// </summary>
        public void SetSampleTimeCombo(DateTime aTime, bool newVial)
        {
            int index = -1;
            TimeItem find = new TimeItem(aTime);
            index = comboBoxMHTime.Items.IndexOf(find);

            if (index != comboBoxMHTime.SelectedIndex)
                comboBoxMHTime.SelectedIndex = index;
            else if (!newVial && (index != comboBoxMHTime.SelectedIndex))
            {
                comboBoxMHTime.Items.Insert(0, new SpecialTimeItem(aTime));
                comboBoxMHTime.SelectedIndex = 0;
            }
            comboBoxMHTime.Invalidate();
        }

        /// <summary>
        /// Convenience overload that never takes the AnalysingVial shortcuts.
        /// </summary>
        public VialStatusEnum SetVial(int vial, bool isEmpty, bool setStatus)
        {
            return SetVial(vial, isEmpty, setStatus, AnalysingVial.DontCare);
        }

        /// <summary>
        /// Updates one slot from an outside report. It returns NotAvailable and does nothing when
        /// the rack is in, the form is hidden, or vial is outside 1..16. With setStatus, the result
        /// is stored in formStatus and the slot becomes the selection with time, ID and analytes
        /// prepared. Without it, only the indicator changes.
        /// </summary>
        internal VialStatusEnum SetVial(int vial, bool isEmpty, bool setStatus, AnalysingVial analysingVial)
        {
            VialStatusEnum sResult = VialStatusEnum.NotAvailable;

            if (!VialRackIsOut)
                return sResult;
            if (!this.Visible)
                return sResult;
            // A report that arrives while the notice is hidden counts as activity and restarts the
            // inactivity window.
            if (!transparentLabelEjection.Visible && this.Visible) ResetTimer();
            VialIndicator vi = FindIndicator(vial);
            if (vi == null)
                return sResult;
            if (setStatus)
                theLastVial = vi;

            // IsReady and NoVial override everything else and touch only the indicator, not
            // formStatus or the selection panel.
            if (analysingVial == AnalysingVial.IsReady)
            {
                vi.Status = VialStatusEnum.Analysed;
                return vi.Status;
            }        
            if (analysingVial == AnalysingVial.NoVial)
            {
                    vi.Status = VialStatusEnum.Empty;
                    return vi.Status;
            }        

            // A removed vial: its indicator is reset to NotAvailable with the eject request time,
            // and FixLabel with show false hides the time panel.
            if (isEmpty)
            {
                vi.BatchVial = false;
                vi.Status = VialStatusEnum.NotAvailable;
                vi.VialDateTime = formInitial.theIViewController.GetVialRackEjectRequestTime();
                FixLabel(vi, false);
                if (setStatus)
                {
                    formInitial.formStatus.SetVialStatus(vial, VialStatusEnum.NotAvailable);
                    formInitial.formStatus.FindVialStatus(vial).VialDateTime = formInitial.theIViewController.GetVialRackEjectRequestTime();
                    vi.Editable = false;
                }
                // Focus returns to the form, away from any editor such as tbVialID.
                this.Focus();
                return VialStatusEnum.NotAvailable;
            }

            // The controller is told to block the slot whenever the indicator is not available for
            // the current patient.
            formInitial.theIViewController.SetVialPositionBlocked(vi.VialNr, !vi.IsAvailable);
            if (vi.IsAvailable)
            {
                // AnalyzedVials(true) is indexed from 0, hence vial - 1.
                if (formInitial.theIViewController.AnalyzedVials(true)[vial - 1] && !setStatus)
                {
                    vi.Status = VialStatusEnum.Analysed;
                    if (setStatus)
                        formInitial.formStatus.SetVialStatus(vial, VialStatusEnum.Analysed);
                    sResult = VialStatusEnum.Analysed;
                }
                else
                {
                    sResult = VialStatusEnum.Vial;
                    vi.Status = VialStatusEnum.Vial;
                    if (setStatus)
                    {
                        formInitial.formStatus.SetVialStatus(vial, VialStatusEnum.Vial);
                        vi.Editable = true;
                        // A newly inserted vial starts at the eject request time, and the combo is
                        // moved to match.
                        vi.VialDateTime = formInitial.theIViewController.GetVialRackEjectRequestTime();
                        SetSampleTimeCombo(vi.VialDateTime, true);
                        // SetNewVialID may also set tbVialID.Text, whose TextChanged handler
                        // copies the ID to theLastVial, which is already this indicator.
                        vi.VialID = SetNewVialID(vi.VialNr);
                        // Vials at patient position 999 keep the time-change block; the others
                        // become editable.
                        blockVialTimeChange[vial - 1] = (vi.PatientPosition == 999);
                        FixLabel(vi, true);
                        SetVialIDTextBox(vi.VialID);
                        // This may mark the vial Analysed when no reagent indicator ends up Full,
                        // which the check below then reports.
                        SetReagentVialStatus(vi, true);
                        if (vi.Status.Equals(VialStatusEnum.Analysed))
                            sResult = VialStatusEnum.Analysed;
                        // Focus moves to the ID box only if the box is shown and the setting asks
                        // for it.
                        if (tbVialID.Visible
                            && RennodexParameters.FocusOnVialIDWhenVialInserted)
                            tbVialID.Focus();
                    }
                }
            }
            else
            {
                sResult = VialStatusEnum.NotAvailable;
                vi.Status = VialStatusEnum.NotAvailable;
                if (setStatus)
                    formInitial.formStatus.SetVialStatus(vial, VialStatusEnum.NotAvailable);
                // An insert into a slot that is not available for this patient is marked
                // NotAvailable and answered with a prompt sound.
                Sound.PlayQuestion();
            }
            return sResult;
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        private System.ComponentModel.IContainer components;
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormForscusVials));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.panelVials = new System.Windows.Forms.Panel();
            this.cboxPatients = new FenmeLia.ComboBoxMH(this.components);
            this.pBoxVialType = new System.Windows.Forms.PictureBox();
            this.lblVial1 = new MILEDEX.WinCEControls.TransparentLabel();
            this.lblVial2 = new MILEDEX.WinCEControls.TransparentLabel();
            this.lblVial3 = new MILEDEX.WinCEControls.TransparentLabel();
            this.lblVial4 = new MILEDEX.WinCEControls.TransparentLabel();
            this.lblVial5 = new MILEDEX.WinCEControls.TransparentLabel();
            this.lblVial6 = new MILEDEX.WinCEControls.TransparentLabel();
            this.lblVial7 = new MILEDEX.WinCEControls.TransparentLabel();
            this.lblVial8 = new MILEDEX.WinCEControls.TransparentLabel();
            this.lblVial9 = new MILEDEX.WinCEControls.TransparentLabel();
            this.lblVial10 = new MILEDEX.WinCEControls.TransparentLabel();
            this.lblVial11 = new MILEDEX.WinCEControls.TransparentLabel();
            this.lblVial12 = new MILEDEX.WinCEControls.TransparentLabel();
            this.lblVial13 = new MILEDEX.WinCEControls.TransparentLabel();
            this.lblVial14 = new MILEDEX.WinCEControls.TransparentLabel();
            this.lblVial15 = new MILEDEX.WinCEControls.TransparentLabel();
            this.lblVial16 = new MILEDEX.WinCEControls.TransparentLabel();
            this.pnlSelectedVial = new MILEDEX.WinCEControls.TransparentPanel();
            this.vialIndicator16 = new MILEDEX.WinCEControls.VialIndicator();
            this.vialIndicator15 = new MILEDEX.WinCEControls.VialIndicator();
            this.vialIndicator14 = new MILEDEX.WinCEControls.VialIndicator();
            this.vialIndicator13 = new MILEDEX.WinCEControls.VialIndicator();
            this.vialIndicator12 = new MILEDEX.WinCEControls.VialIndicator();
            this.vialIndicator11 = new MILEDEX.WinCEControls.VialIndicator();
            this.vialIndicator10 = new MILEDEX.WinCEControls.VialIndicator();
            this.vialIndicator9 = new MILEDEX.WinCEControls.VialIndicator();
            this.vialIndicator8 = new MILEDEX.WinCEControls.VialIndicator();
            this.vialIndicator7 = new MILEDEX.WinCEControls.VialIndicator();
            this.vialIndicator6 = new MILEDEX.WinCEControls.VialIndicator();
            this.vialIndicator5 = new MILEDEX.WinCEControls.VialIndicator();
            this.vialIndicator4 = new MILEDEX.WinCEControls.VialIndicator();
            this.vialIndicator3 = new MILEDEX.WinCEControls.VialIndicator();
            this.vialIndicator2 = new MILEDEX.WinCEControls.VialIndicator();
            this.vialIndicator1 = new MILEDEX.WinCEControls.VialIndicator();
            this.panelTime = new MILEDEX.WinCEControls.TransparentPanel();
            this.comboBoxMHTime = new FenmeLia.ComboBoxMH(this.components);
            this.lblControlLevel = new System.Windows.Forms.Label();
            this.pnlReagentIndicators = new MILEDEX.WinCEControls.TransparentPanel();
            this.reagentVialStatus6 = new MILEDEX.WinCEControls.ReagentVialStatus();
            this.reagentVialStatus5 = new MILEDEX.WinCEControls.ReagentVialStatus();
            this.reagentVialStatus3 = new MILEDEX.WinCEControls.ReagentVialStatus();
            this.reagentVialStatus4 = new MILEDEX.WinCEControls.ReagentVialStatus();
            this.reagentVialStatus2 = new MILEDEX.WinCEControls.ReagentVialStatus();
            this.reagentVialStatus1 = new MILEDEX.WinCEControls.ReagentVialStatus();
            this.transparentLabel1 = new MILEDEX.WinCEControls.TransparentLabel();
            this.coloredButtonLater = new MILEDEX.WinCEControls.ColoredButton();
            this.coloredButtonPrevious = new MILEDEX.WinCEControls.ColoredButton();
            this.transparentPanel1 = new MILEDEX.WinCEControls.TransparentPanel();
            this.labelCatheterName = new MILEDEX.WinCEControls.SIPTextBox();
            this.transparentLabel20 = new MILEDEX.WinCEControls.TransparentLabel();
            this.transparentLabel19 = new MILEDEX.WinCEControls.TransparentLabel();
            this.labelVialID = new MILEDEX.WinCEControls.TransparentLabel();
            this.tbVialID = new MILEDEX.WinCEControls.SIPTextBox();
            this.transparentLabelEjection = new MILEDEX.WinCEControls.TransparentLabel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.coloredButtonClose = new MILEDEX.WinCEControls.ColoredButton();
            this.transparentLabel17 = new MILEDEX.WinCEControls.TransparentLabel();
            this.coloredButtonCancel = new MILEDEX.WinCEControls.ColoredButton();
            this.panelVials.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pBoxVialType)).BeginInit();
            this.panelTime.SuspendLayout();
            this.pnlReagentIndicators.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "NoVial.bmp");
            this.imageList1.Images.SetKeyName(1, "Vial.bmp");
            this.imageList1.Images.SetKeyName(2, "AnalyzedVial.bmp");
            this.imageList1.Images.SetKeyName(3, "VialNotAvailable.bmp");
            this.imageList1.Images.SetKeyName(4, "PreClinical Vial.bmp");
            this.imageList1.Images.SetKeyName(5, "PreClinical AnalyzedVial.bmp");
            this.imageList1.Images.SetKeyName(6, "PreClinical VialNotAvailable.bmp");
            this.imageList1.Images.SetKeyName(7, "ETH Vial.bmp");
            this.imageList1.Images.SetKeyName(8, "ETH AnalyzedVial.bmp");
            this.imageList1.Images.SetKeyName(9, "ETH VialNotAvailable.bmp");
            this.imageList1.Images.SetKeyName(10, "Vial.bmp");
            this.imageList1.Images.SetKeyName(11, "PreClinical Vial.bmp");
            this.imageList1.Images.SetKeyName(12, "ETH Vial.bmp");
            // 
            // panelVials
            // 
            resources.ApplyResources(this.panelVials, "panelVials");
            this.panelVials.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));

            this.panelVials.Controls.Add(this.cboxPatients);
            this.panelVials.Controls.Add(this.pBoxVialType);
            this.panelVials.Controls.Add(this.lblVial1);
            this.panelVials.Controls.Add(this.lblVial2);
            this.panelVials.Controls.Add(this.lblVial3);
            this.panelVials.Controls.Add(this.lblVial4);
            this.panelVials.Controls.Add(this.lblVial5);
            this.panelVials.Controls.Add(this.lblVial6);
            this.panelVials.Controls.Add(this.lblVial7);
            this.panelVials.Controls.Add(this.lblVial8);
            this.panelVials.Controls.Add(this.lblVial9);
            this.panelVials.Controls.Add(this.lblVial10);
            this.panelVials.Controls.Add(this.lblVial11);
            this.panelVials.Controls.Add(this.lblVial12);
            this.panelVials.Controls.Add(this.lblVial13);
            this.panelVials.Controls.Add(this.lblVial14);
            this.panelVials.Controls.Add(this.lblVial15);
            this.panelVials.Controls.Add(this.lblVial16);
            this.panelVials.Controls.Add(this.pnlSelectedVial);

            this.panelVials.Controls.Add(this.vialIndicator16);
            this.panelVials.Controls.Add(this.vialIndicator15);
            this.panelVials.Controls.Add(this.vialIndicator14);
            this.panelVials.Controls.Add(this.vialIndicator13);
            this.panelVials.Controls.Add(this.vialIndicator12);
            this.panelVials.Controls.Add(this.vialIndicator11);
            this.panelVials.Controls.Add(this.vialIndicator10);
            this.panelVials.Controls.Add(this.vialIndicator9);
            this.panelVials.Controls.Add(this.vialIndicator8);
            this.panelVials.Controls.Add(this.vialIndicator7);
            this.panelVials.Controls.Add(this.vialIndicator6);
            this.panelVials.Controls.Add(this.vialIndicator5);
            this.panelVials.Controls.Add(this.vialIndicator4);
            this.panelVials.Controls.Add(this.vialIndicator3);
            this.panelVials.Controls.Add(this.vialIndicator2);
            this.panelVials.Controls.Add(this.vialIndicator1);

            this.panelVials.Controls.Add(this.panelTime);
            this.panelVials.Name = "panelVials";
            // 
            // cboxPatients
            // 
            resources.ApplyResources(this.cboxPatients, "cboxPatients");
            this.cboxPatients.BorderColor = System.Drawing.Color.Black;
            this.cboxPatients.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.cboxPatients.DownArrow = true;
            this.cboxPatients.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboxPatients.FormattingEnabled = true;
            this.cboxPatients.Indicator = MILEDEX.WinCEControls.IndicatorEnum.None;
            this.cboxPatients.MarkedIndex = -1;
            this.cboxPatients.Name = "cboxPatients";
            this.cboxPatients.Silent = true;
            this.cboxPatients.SelectedIndexChanged += new System.EventHandler(this.cboxPatients_SelectedIndexChanged);
            // 
            // pBoxVialType
            // 
            resources.ApplyResources(this.pBoxVialType, "pBoxVialType");
            this.pBoxVialType.Name = "pBoxVialType";
            this.pBoxVialType.TabStop = false;
            // 
            // lblVial1
            // 
            resources.ApplyResources(this.lblVial1, "lblVial1");
            this.lblVial1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));

            this.lblVial1.Blink = 0;
            this.lblVial1.FrameColor = System.Drawing.Color.Black;
            this.lblVial1.Framed = false;
            this.lblVial1.Name = "lblVial1";
            this.lblVial1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblVial1.Transparent = false;
            // 
            // lblVial2
            // 
            resources.ApplyResources(this.lblVial2, "lblVial2");
            this.lblVial2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));

            this.lblVial2.Blink = 0;
            this.lblVial2.FrameColor = System.Drawing.Color.Black;
            this.lblVial2.Framed = false;
            this.lblVial2.Name = "lblVial2";
            this.lblVial2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblVial2.Transparent = false;
            // 
            // lblVial3
            // 
            resources.ApplyResources(this.lblVial3, "lblVial3");
            this.lblVial3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));

            this.lblVial3.Blink = 0;
            this.lblVial3.FrameColor = System.Drawing.Color.Black;
            this.lblVial3.Framed = false;
            this.lblVial3.Name = "lblVial3";
            this.lblVial3.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblVial3.Transparent = false;
            // 
            // lblVial4
            // 
            resources.ApplyResources(this.lblVial4, "lblVial4");
            this.lblVial4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));

            this.lblVial4.Blink = 0;
            this.lblVial4.FrameColor = System.Drawing.Color.Black;
            this.lblVial4.Framed = false;
            this.lblVial4.Name = "lblVial4";
            this.lblVial4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblVial4.Transparent = false;
            // 
            // lblVial5
            // 
            resources.ApplyResources(this.lblVial5, "lblVial5");
            this.lblVial5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));

            this.lblVial5.Blink = 0;
            this.lblVial5.FrameColor = System.Drawing.Color.Black;
            this.lblVial5.Framed = false;
            this.lblVial5.Name = "lblVial5";
            this.lblVial5.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblVial5.Transparent = false;
            // 
            // lblVial6
            // 
            resources.ApplyResources(this.lblVial6, "lblVial6");
            this.lblVial6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));

            this.lblVial6.Blink = 0;
            this.lblVial6.FrameColor = System.Drawing.Color.Black;
            this.lblVial6.Framed = false;
            this.lblVial6.Name = "lblVial6";
            this.lblVial6.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblVial6.Transparent = false;
            // 
            // lblVial7
            // 
            resources.ApplyResources(this.lblVial7, "lblVial7");
            this.lblVial7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));

            this.lblVial7.Blink = 0;
            this.lblVial7.FrameColor = System.Drawing.Color.Black;
            this.lblVial7.Framed = false;
            this.lblVial7.Name = "lblVial7";
            this.lblVial7.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblVial7.Transparent = false;
            // 
            // lblVial8
            // 
            resources.ApplyResources(this.lblVial8, "lblVial8");
            this.lblVial8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));

            this.lblVial8.Blink = 0;
            this.lblVial8.FrameColor = System.Drawing.Color.Black;
            this.lblVial8.Framed = false;
            this.lblVial8.Name = "lblVial8";
            this.lblVial8.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblVial8.Transparent = false;
            // 
            // lblVial9
            // 
            resources.ApplyResources(this.lblVial9, "lblVial9");
            this.lblVial9.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));

            this.lblVial9.Blink = 0;
            this.lblVial9.FrameColor = System.Drawing.Color.Black;
            this.lblVial9.Framed = false;
            this.lblVial9.Name = "lblVial9";
            this.lblVial9.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblVial9.Transparent = false;
            // 
            // lblVial10
            // 
            resources.ApplyResources(this.lblVial10, "lblVial10");
            this.lblVial10.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));

            this.lblVial10.Blink = 0;
            this.lblVial10.FrameColor = System.Drawing.Color.Black;
            this.lblVial10.Framed = false;
            this.lblVial10.Name = "lblVial10";
            this.lblVial10.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblVial10.Transparent = false;
            // 
            // lblVial11
            // 
            resources.ApplyResources(this.lblVial11, "lblVial11");
            this.lblVial11.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));

            this.lblVial11.Blink = 0;
            this.lblVial11.FrameColor = System.Drawing.Color.Black;
            this.lblVial11.Framed = false;
            this.lblVial11.Name = "lblVial11";
            this.lblVial11.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblVial11.Transparent = false;
            // 
            // lblVial12
            // 
            resources.ApplyResources(this.lblVial12, "lblVial12");
            this.lblVial12.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));

            this.lblVial12.Blink = 0;
            this.lblVial12.FrameColor = System.Drawing.Color.Black;
            this.lblVial12.Framed = false;
            this.lblVial12.Name = "lblVial12";
            this.lblVial12.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblVial12.Transparent = false;
            // 
            // lblVial13
            // 
            resources.ApplyResources(this.lblVial13, "lblVial13");
            this.lblVial13.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));

            this.lblVial13.Blink = 0;
            this.lblVial13.FrameColor = System.Drawing.Color.Black;
            this.lblVial13.Framed = false;
            this.lblVial13.Name = "lblVial13";
            this.lblVial13.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblVial13.Transparent = false;
            // 
            // lblVial14
            // 
            resources.ApplyResources(this.lblVial14, "lblVial14");
            this.lblVial14.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));

            this.lblVial14.Blink = 0;
            this.lblVial14.FrameColor = System.Drawing.Color.Black;
            this.lblVial14.Framed = false;
            this.lblVial14.Name = "lblVial14";
            this.lblVial14.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblVial14.Transparent = false;
            // 
            // lblVial15
            // 
            resources.ApplyResources(this.lblVial15, "lblVial15");
            this.lblVial15.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));

            this.lblVial15.Blink = 0;
            this.lblVial15.FrameColor = System.Drawing.Color.Black;
            this.lblVial15.Framed = false;
            this.lblVial15.Name = "lblVial15";
            this.lblVial15.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblVial15.Transparent = false;
            // 
            // lblVial16
            // 
            resources.ApplyResources(this.lblVial16, "lblVial16");
            this.lblVial16.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));

            this.lblVial16.Blink = 0;
            this.lblVial16.FrameColor = System.Drawing.Color.Black;
            this.lblVial16.Framed = false;
            this.lblVial16.Name = "lblVial16";
            this.lblVial16.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblVial16.Transparent = false;
            // 
            // pnlSelectedVial
            // 
            resources.ApplyResources(this.pnlSelectedVial, "pnlSelectedVial");
            this.pnlSelectedVial.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(248)))), ((int)(((byte)(248)))), ((int)(((byte)(248)))));
            this.pnlSelectedVial.Frame = MILEDEX.WinCEControls.FrameType.Box;
            this.pnlSelectedVial.Framed = true;
            this.pnlSelectedVial.Name = "pnlSelectedVial";
            this.pnlSelectedVial.PenColor = System.Drawing.Color.Black;
            this.pnlSelectedVial.Transparent = false;
            // 
            // vialIndicator16
            // 
            resources.ApplyResources(this.vialIndicator16, "vialIndicator16");
            this.vialIndicator16.BackColor = System.Drawing.Color.LightBlue;
            this.vialIndicator16.BatchVial = false;
            this.vialIndicator16.Dimmed = false;
            this.vialIndicator16.Editable = false;
            this.vialIndicator16.ForeColor = System.Drawing.Color.Black;
            this.vialIndicator16.Framed = true;
            this.vialIndicator16.imageList = this.imageList1;
            this.vialIndicator16.IsAvailable = true;
            this.vialIndicator16.MicroVialType = MILEDEX.WinCEControls.VialTypeEnum.Microvial;
            this.vialIndicator16.Name = "vialIndicator16";
            this.vialIndicator16.PatientColor = System.Drawing.Color.White;
            this.vialIndicator16.PatientPosition = 0;
            this.vialIndicator16.Silent = false;
            this.vialIndicator16.Status = MILEDEX.WinCEControls.VialStatusEnum.NotAvailable;
            this.vialIndicator16.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
            this.vialIndicator16.VialID = "";
            this.vialIndicator16.VialNr = 16;
            this.vialIndicator16.MyClick += new System.EventHandler(this.vialIndicator16_Click);
            // 
            // vialIndicator15
            // 
            resources.ApplyResources(this.vialIndicator15, "vialIndicator15");
            this.vialIndicator15.BackColor = System.Drawing.Color.LightBlue;
            this.vialIndicator15.BatchVial = false;
            this.vialIndicator15.Dimmed = false;
            this.vialIndicator15.Editable = false;
            this.vialIndicator15.ForeColor = System.Drawing.Color.Black;
            this.vialIndicator15.Framed = true;
            this.vialIndicator15.imageList = this.imageList1;
            this.vialIndicator15.IsAvailable = false;
            this.vialIndicator15.MicroVialType = MILEDEX.WinCEControls.VialTypeEnum.Microvial;
            this.vialIndicator15.Name = "vialIndicator15";
            this.vialIndicator15.PatientColor = System.Drawing.Color.White;
            this.vialIndicator15.PatientPosition = 0;
            this.vialIndicator15.Silent = false;
            this.vialIndicator15.Status = MILEDEX.WinCEControls.VialStatusEnum.NotAvailable;
            this.vialIndicator15.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
            this.vialIndicator15.VialID = "";
            this.vialIndicator15.VialNr = 15;
            this.vialIndicator15.MyClick += new System.EventHandler(this.vialIndicator15_Click);
            // 
            // vialIndicator14
            // 
            resources.ApplyResources(this.vialIndicator14, "vialIndicator14");
            this.vialIndicator14.BackColor = System.Drawing.Color.LightBlue;
            this.vialIndicator14.BatchVial = false;
            this.vialIndicator14.Dimmed = false;
            this.vialIndicator14.Editable = false;
            this.vialIndicator14.ForeColor = System.Drawing.Color.Black;
            this.vialIndicator14.Framed = true;
            this.vialIndicator14.imageList = this.imageList1;
            this.vialIndicator14.IsAvailable = false;
            this.vialIndicator14.MicroVialType = MILEDEX.WinCEControls.VialTypeEnum.Microvial;
            this.vialIndicator14.Name = "vialIndicator14";
            this.vialIndicator14.PatientColor = System.Drawing.Color.White;
            this.vialIndicator14.PatientPosition = 0;
            this.vialIndicator14.Silent = false;
            this.vialIndicator14.Status = MILEDEX.WinCEControls.VialStatusEnum.NotAvailable;
            this.vialIndicator14.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
            this.vialIndicator14.VialID = "";
            this.vialIndicator14.VialNr = 14;
            this.vialIndicator14.MyClick += new System.EventHandler(this.vialIndicator14_Click);
            // 
            // vialIndicator13
            // 
            resources.ApplyResources(this.vialIndicator13, "vialIndicator13");
            this.vialIndicator13.BackColor = System.Drawing.Color.LightBlue;
            this.vialIndicator13.BatchVial = false;
            this.vialIndicator13.Dimmed = false;
            this.vialIndicator13.Editable = false;
            this.vialIndicator13.ForeColor = System.Drawing.Color.Black;
            this.vialIndicator13.Framed = true;
            this.vialIndicator13.imageList = this.imageList1;
            this.vialIndicator13.IsAvailable = false;
            this.vialIndicator13.MicroVialType = MILEDEX.WinCEControls.VialTypeEnum.Microvial;
            this.vialIndicator13.Name = "vialIndicator13";
            this.vialIndicator13.PatientColor = System.Drawing.Color.White;
            this.vialIndicator13.PatientPosition = 0;
            this.vialIndicator13.Silent = false;
            this.vialIndicator13.Status = MILEDEX.WinCEControls.VialStatusEnum.NotAvailable;
            this.vialIndicator13.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
            this.vialIndicator13.VialID = "";
            this.vialIndicator13.VialNr = 13;
            this.vialIndicator13.MyClick += new System.EventHandler(this.vialIndicator13_Click);
            // 
            // vialIndicator12
            // 
            resources.ApplyResources(this.vialIndicator12, "vialIndicator12");
            this.vialIndicator12.BackColor = System.Drawing.Color.LightBlue;
            this.vialIndicator12.BatchVial = false;
            this.vialIndicator12.Dimmed = false;
            this.vialIndicator12.Editable = false;
            this.vialIndicator12.ForeColor = System.Drawing.Color.Black;
            this.vialIndicator12.Framed = true;
            this.vialIndicator12.imageList = this.imageList1;
            this.vialIndicator12.IsAvailable = true;
            this.vialIndicator12.MicroVialType = MILEDEX.WinCEControls.VialTypeEnum.Microvial;
            this.vialIndicator12.Name = "vialIndicator12";
            this.vialIndicator12.PatientColor = System.Drawing.Color.White;
            this.vialIndicator12.PatientPosition = 0;
            this.vialIndicator12.Silent = false;
            this.vialIndicator12.Status = MILEDEX.WinCEControls.VialStatusEnum.NotAvailable;
            this.vialIndicator12.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
            this.vialIndicator12.VialID = "";
            this.vialIndicator12.VialNr = 12;
            this.vialIndicator12.MyClick += new System.EventHandler(this.vialIndicator12_Click);
            // 
            // vialIndicator11
            // 
            resources.ApplyResources(this.vialIndicator11, "vialIndicator11");
            this.vialIndicator11.BackColor = System.Drawing.Color.LightBlue;
            this.vialIndicator11.BatchVial = false;
            this.vialIndicator11.Dimmed = false;
            this.vialIndicator11.Editable = false;
            this.vialIndicator11.ForeColor = System.Drawing.Color.Black;
            this.vialIndicator11.Framed = true;
            this.vialIndicator11.imageList = this.imageList1;
            this.vialIndicator11.IsAvailable = false;
            this.vialIndicator11.MicroVialType = MILEDEX.WinCEControls.VialTypeEnum.Microvial;
            this.vialIndicator11.Name = "vialIndicator11";
            this.vialIndicator11.PatientColor = System.Drawing.Color.White;
            this.vialIndicator11.PatientPosition = 0;
            this.vialIndicator11.Silent = false;
            this.vialIndicator11.Status = MILEDEX.WinCEControls.VialStatusEnum.NotAvailable;
            this.vialIndicator11.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
            this.vialIndicator11.VialID = "";
            this.vialIndicator11.VialNr = 11;
            this.vialIndicator11.MyClick += new System.EventHandler(this.vialIndicator11_Click);
            // 
            // vialIndicator10
            // 
            resources.ApplyResources(this.vialIndicator10, "vialIndicator10");
            this.vialIndicator10.BackColor = System.Drawing.Color.LightBlue;
            this.vialIndicator10.BatchVial = false;
            this.vialIndicator10.Dimmed = false;
            this.vialIndicator10.Editable = false;
            this.vialIndicator10.ForeColor = System.Drawing.Color.Black;
            this.vialIndicator10.Framed = true;
            this.vialIndicator10.imageList = this.imageList1;
            this.vialIndicator10.IsAvailable = false;
            this.vialIndicator10.MicroVialType = MILEDEX.WinCEControls.VialTypeEnum.Microvial;
            this.vialIndicator10.Name = "vialIndicator10";
            this.vialIndicator10.PatientColor = System.Drawing.Color.White;
            this.vialIndicator10.PatientPosition = 0;
            this.vialIndicator10.Silent = false;
            this.vialIndicator10.Status = MILEDEX.WinCEControls.VialStatusEnum.NotAvailable;
            this.vialIndicator10.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
            this.vialIndicator10.VialID = "";
            this.vialIndicator10.VialNr = 10;
            this.vialIndicator10.MyClick += new System.EventHandler(this.vialIndicator10_Click);
            // 
            // vialIndicator9
            // 
            resources.ApplyResources(this.vialIndicator9, "vialIndicator9");
            this.vialIndicator9.BackColor = System.Drawing.Color.LightBlue;
            this.vialIndicator9.BatchVial = false;
            this.vialIndicator9.Dimmed = false;
            this.vialIndicator9.Editable = false;
            this.vialIndicator9.ForeColor = System.Drawing.Color.Black;
            this.vialIndicator9.Framed = true;
            this.vialIndicator9.imageList = this.imageList1;
            this.vialIndicator9.IsAvailable = false;
            this.vialIndicator9.MicroVialType = MILEDEX.WinCEControls.VialTypeEnum.Microvial;
            this.vialIndicator9.Name = "vialIndicator9";
            this.vialIndicator9.PatientColor = System.Drawing.Color.White;
            this.vialIndicator9.PatientPosition = 0;
            this.vialIndicator9.Silent = false;
            this.vialIndicator9.Status = MILEDEX.WinCEControls.VialStatusEnum.NotAvailable;
            this.vialIndicator9.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
            this.vialIndicator9.VialID = "";
            this.vialIndicator9.VialNr = 9;
            this.vialIndicator9.MyClick += new System.EventHandler(this.vialIndicator9_Click);
            // 
            // vialIndicator8
            // 
            resources.ApplyResources(this.vialIndicator8, "vialIndicator8");
            this.vialIndicator8.BackColor = System.Drawing.Color.LightBlue;
            this.vialIndicator8.BatchVial = false;
            this.vialIndicator8.Dimmed = false;
            this.vialIndicator8.Editable = false;
            this.vialIndicator8.ForeColor = System.Drawing.Color.Black;
            this.vialIndicator8.Framed = true;
            this.vialIndicator8.imageList = this.imageList1;
            this.vialIndicator8.IsAvailable = true;
            this.vialIndicator8.MicroVialType = MILEDEX.WinCEControls.VialTypeEnum.Microvial;
            this.vialIndicator8.Name = "vialIndicator8";
            this.vialIndicator8.PatientColor = System.Drawing.Color.White;
            this.vialIndicator8.PatientPosition = 0;
            this.vialIndicator8.Silent = false;
            this.vialIndicator8.Status = MILEDEX.WinCEControls.VialStatusEnum.NotAvailable;
            this.vialIndicator8.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
            this.vialIndicator8.VialID = "";
            this.vialIndicator8.VialNr = 8;
            this.vialIndicator8.MyClick += new System.EventHandler(this.vialIndicator8_Click);
            // 
            // vialIndicator7
            // 
            resources.ApplyResources(this.vialIndicator7, "vialIndicator7");
            this.vialIndicator7.BackColor = System.Drawing.Color.LightBlue;
            this.vialIndicator7.BatchVial = false;
            this.vialIndicator7.Dimmed = false;
            this.vialIndicator7.Editable = false;
            this.vialIndicator7.ForeColor = System.Drawing.Color.Black;
            this.vialIndicator7.Framed = true;
            this.vialIndicator7.imageList = this.imageList1;
            this.vialIndicator7.IsAvailable = false;
            this.vialIndicator7.MicroVialType = MILEDEX.WinCEControls.VialTypeEnum.Microvial;
            this.vialIndicator7.Name = "vialIndicator7";
            this.vialIndicator7.PatientColor = System.Drawing.Color.White;
            this.vialIndicator7.PatientPosition = 0;
            this.vialIndicator7.Silent = false;
            this.vialIndicator7.Status = MILEDEX.WinCEControls.VialStatusEnum.NotAvailable;
            this.vialIndicator7.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
            this.vialIndicator7.VialID = "";
            this.vialIndicator7.VialNr = 7;
            this.vialIndicator7.MyClick += new System.EventHandler(this.vialIndicator7_Click);
            // 
            // vialIndicator6
            // 
            resources.ApplyResources(this.vialIndicator6, "vialIndicator6");
            this.vialIndicator6.BackColor = System.Drawing.Color.LightBlue;
            this.vialIndicator6.BatchVial = false;
            this.vialIndicator6.Dimmed = false;
            this.vialIndicator6.Editable = false;
            this.vialIndicator6.ForeColor = System.Drawing.Color.Black;
            this.vialIndicator6.Framed = true;
            this.vialIndicator6.imageList = this.imageList1;
            this.vialIndicator6.IsAvailable = false;
            this.vialIndicator6.MicroVialType = MILEDEX.WinCEControls.VialTypeEnum.Microvial;
            this.vialIndicator6.Name = "vialIndicator6";
            this.vialIndicator6.PatientColor = System.Drawing.Color.White;
            this.vialIndicator6.PatientPosition = 0;
            this.vialIndicator6.Silent = false;
            this.vialIndicator6.Status = MILEDEX.WinCEControls.VialStatusEnum.NotAvailable;
            this.vialIndicator6.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
            this.vialIndicator6.VialID = "";
            this.vialIndicator6.VialNr = 6;
            this.vialIndicator6.MyClick += new System.EventHandler(this.vialIndicator6_Click);
            // 
            // vialIndicator5
            // 
            resources.ApplyResources(this.vialIndicator5, "vialIndicator5");
            this.vialIndicator5.BackColor = System.Drawing.Color.LightBlue;
            this.vialIndicator5.BatchVial = false;
            this.vialIndicator5.Dimmed = false;
            this.vialIndicator5.Editable = false;
            this.vialIndicator5.ForeColor = System.Drawing.Color.Black;
            this.vialIndicator5.Framed = true;
            this.vialIndicator5.imageList = this.imageList1;
            this.vialIndicator5.IsAvailable = false;
            this.vialIndicator5.MicroVialType = MILEDEX.WinCEControls.VialTypeEnum.Microvial;
            this.vialIndicator5.Name = "vialIndicator5";
            this.vialIndicator5.PatientColor = System.Drawing.Color.White;
            this.vialIndicator5.PatientPosition = 0;
            this.vialIndicator5.Silent = false;
            this.vialIndicator5.Status = MILEDEX.WinCEControls.VialStatusEnum.NotAvailable;
            this.vialIndicator5.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
            this.vialIndicator5.VialID = "";
            this.vialIndicator5.VialNr = 5;
            this.vialIndicator5.MyClick += new System.EventHandler(this.vialIndicator5_Click);
            // 
            // vialIndicator4
            // 
            resources.ApplyResources(this.vialIndicator4, "vialIndicator4");
            this.vialIndicator4.BackColor = System.Drawing.Color.LightBlue;
            this.vialIndicator4.BatchVial = false;
            this.vialIndicator4.Dimmed = false;
            this.vialIndicator4.Editable = false;
            this.vialIndicator4.ForeColor = System.Drawing.Color.Black;
            this.vialIndicator4.Framed = true;
            this.vialIndicator4.imageList = this.imageList1;
            this.vialIndicator4.IsAvailable = true;
            this.vialIndicator4.MicroVialType = MILEDEX.WinCEControls.VialTypeEnum.Microvial;
            this.vialIndicator4.Name = "vialIndicator4";
            this.vialIndicator4.PatientColor = System.Drawing.Color.White;
            this.vialIndicator4.PatientPosition = 0;
            this.vialIndicator4.Silent = false;
            this.vialIndicator4.Status = MILEDEX.WinCEControls.VialStatusEnum.NotAvailable;
            this.vialIndicator4.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
            this.vialIndicator4.VialID = "";
            this.vialIndicator4.VialNr = 4;
            this.vialIndicator4.MyClick += new System.EventHandler(this.vialIndicator4_Click);
            // 
            // vialIndicator3
            // 
            resources.ApplyResources(this.vialIndicator3, "vialIndicator3");
            this.vialIndicator3.BackColor = System.Drawing.Color.LightBlue;
            this.vialIndicator3.BatchVial = false;
            this.vialIndicator3.Dimmed = false;
            this.vialIndicator3.Editable = false;
            this.vialIndicator3.ForeColor = System.Drawing.Color.Black;
            this.vialIndicator3.Framed = true;
            this.vialIndicator3.imageList = this.imageList1;
            this.vialIndicator3.IsAvailable = false;
            this.vialIndicator3.MicroVialType = MILEDEX.WinCEControls.VialTypeEnum.Microvial;
            this.vialIndicator3.Name = "vialIndicator3";
            this.vialIndicator3.PatientColor = System.Drawing.Color.White;
            this.vialIndicator3.PatientPosition = 0;
            this.vialIndicator3.Silent = false;
            this.vialIndicator3.Status = MILEDEX.WinCEControls.VialStatusEnum.NotAvailable;
            this.vialIndicator3.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
            this.vialIndicator3.VialID = "";
            this.vialIndicator3.VialNr = 3;
            this.vialIndicator3.MyClick += new System.EventHandler(this.vialIndicator3_Click);
            // 
            // vialIndicator2
            // 
            resources.ApplyResources(this.vialIndicator2, "vialIndicator2");
            this.vialIndicator2.BackColor = System.Drawing.Color.LightBlue;
            this.vialIndicator2.BatchVial = false;
            this.vialIndicator2.Dimmed = false;
            this.vialIndicator2.Editable = false;
            this.vialIndicator2.ForeColor = System.Drawing.Color.Black;
            this.vialIndicator2.Framed = true;
            this.vialIndicator2.imageList = this.imageList1;
            this.vialIndicator2.IsAvailable = false;
            this.vialIndicator2.MicroVialType = MILEDEX.WinCEControls.VialTypeEnum.Microvial;
            this.vialIndicator2.Name = "vialIndicator2";
            this.vialIndicator2.PatientColor = System.Drawing.Color.White;
            this.vialIndicator2.PatientPosition = 0;
            this.vialIndicator2.Silent = false;
            this.vialIndicator2.Status = MILEDEX.WinCEControls.VialStatusEnum.NotAvailable;
            this.vialIndicator2.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
            this.vialIndicator2.VialID = "";
            this.vialIndicator2.VialNr = 2;
            this.vialIndicator2.MyClick += new System.EventHandler(this.vialIndicator2_Click);
            // 
            // vialIndicator1
            // 
            resources.ApplyResources(this.vialIndicator1, "vialIndicator1");
            this.vialIndicator1.BackColor = System.Drawing.Color.LightBlue;
            this.vialIndicator1.BatchVial = false;
            this.vialIndicator1.Dimmed = false;
            this.vialIndicator1.Editable = false;
            this.vialIndicator1.ForeColor = System.Drawing.Color.Black;
            this.vialIndicator1.Framed = true;
            this.vialIndicator1.imageList = this.imageList1;
            this.vialIndicator1.IsAvailable = false;
            this.vialIndicator1.MicroVialType = MILEDEX.WinCEControls.VialTypeEnum.Microvial;
            this.vialIndicator1.Name = "vialIndicator1";
            this.vialIndicator1.PatientColor = System.Drawing.Color.White;
            this.vialIndicator1.PatientPosition = 0;
            this.vialIndicator1.Silent = false;
            this.vialIndicator1.Status = MILEDEX.WinCEControls.VialStatusEnum.NotAvailable;
            this.vialIndicator1.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
            this.vialIndicator1.VialID = "";
            this.vialIndicator1.VialNr = 1;
            this.vialIndicator1.MyClick += new System.EventHandler(this.vialIndicator1_Click);
            // 
            // panelTime
            // 
            resources.ApplyResources(this.panelTime, "panelTime");
            this.panelTime.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(248)))), ((int)(((byte)(248)))), ((int)(((byte)(248)))));

            this.panelTime.Controls.Add(this.comboBoxMHTime);
            this.panelTime.Controls.Add(this.lblControlLevel);
            this.panelTime.Controls.Add(this.pnlReagentIndicators);
            this.panelTime.Controls.Add(this.transparentLabel1);
            this.panelTime.Controls.Add(this.coloredButtonLater);
            this.panelTime.Controls.Add(this.coloredButtonPrevious);
            this.panelTime.Controls.Add(this.transparentPanel1);
            this.panelTime.Controls.Add(this.labelCatheterName);
            this.panelTime.Controls.Add(this.transparentLabel20);
            this.panelTime.Controls.Add(this.transparentLabel19);
            this.panelTime.Controls.Add(this.labelVialID);
            this.panelTime.Controls.Add(this.tbVialID);


            this.panelTime.Frame = MILEDEX.WinCEControls.FrameType.Box;
            this.panelTime.Framed = true;
            this.panelTime.Name = "panelTime";
            this.panelTime.PenColor = System.Drawing.Color.Black;
            this.panelTime.Transparent = false;
            // 
            // comboBoxMHTime
            // 
            resources.ApplyResources(this.comboBoxMHTime, "comboBoxMHTime");
            this.comboBoxMHTime.BorderColor = System.Drawing.Color.Black;
            this.comboBoxMHTime.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.comboBoxMHTime.DownArrow = true;
            this.comboBoxMHTime.FormattingEnabled = true;
            this.comboBoxMHTime.Indicator = MILEDEX.WinCEControls.IndicatorEnum.None;
            this.comboBoxMHTime.MarkedIndex = -1;
            this.comboBoxMHTime.Name = "comboBoxMHTime";
            this.comboBoxMHTime.Silent = true;
            this.comboBoxMHTime.SelectedIndexChanged += new System.EventHandler(this.comboBoxMHTime_SelectedIndexChanged);
            this.comboBoxMHTime.Click += new System.EventHandler(this.comboBoxMHTime_Click);
            // 
            // lblControlLevel
            // 
            resources.ApplyResources(this.lblControlLevel, "lblControlLevel");
            this.lblControlLevel.Name = "lblControlLevel";
            // 
            // pnlReagentIndicators
            // 
            resources.ApplyResources(this.pnlReagentIndicators, "pnlReagentIndicators");
            this.pnlReagentIndicators.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(203)))), ((int)(((byte)(203)))));
            this.pnlReagentIndicators.Controls.Add(this.reagentVialStatus6);
            this.pnlReagentIndicators.Controls.Add(this.reagentVialStatus5);
            this.pnlReagentIndicators.Controls.Add(this.reagentVialStatus3);
            this.pnlReagentIndicators.Controls.Add(this.reagentVialStatus4);
            this.pnlReagentIndicators.Controls.Add(this.reagentVialStatus2);
            this.pnlReagentIndicators.Controls.Add(this.reagentVialStatus1);
            this.pnlReagentIndicators.Frame = MILEDEX.WinCEControls.FrameType.Box;
            this.pnlReagentIndicators.Framed = true;
            this.pnlReagentIndicators.Name = "pnlReagentIndicators";
            this.pnlReagentIndicators.PenColor = System.Drawing.Color.Black;
            this.pnlReagentIndicators.Transparent = false;
            // 
            // reagentVialStatus6
            // 
            resources.ApplyResources(this.reagentVialStatus6, "reagentVialStatus6");
            this.reagentVialStatus6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(203)))), ((int)(((byte)(203)))));
            this.reagentVialStatus6.Blink = false;
            this.reagentVialStatus6.LinearityInterval = MILEDEX.WinCEControls.LinearityIntervalEnum.NotDisplayed;
            this.reagentVialStatus6.Name = "reagentVialStatus6";
            this.reagentVialStatus6.Position = 0;
            this.reagentVialStatus6.ReagentType = MILEDEX.WinCEControls.EnumReagentType.Urea;
            this.reagentVialStatus6.Remaining = MILEDEX.WinCEControls.RemainingReagentEnum.Full;
            this.reagentVialStatus6.Silent = false;
            this.reagentVialStatus6.Status = MILEDEX.WinCEControls.ReagentStatus.Inactive;
            this.reagentVialStatus6.OnClick += new MILEDEX.WinCEControls.OnClickDelegate(this.reagentVialStatus6_OnClick);
            // 
            // reagentVialStatus5
            // 
            resources.ApplyResources(this.reagentVialStatus5, "reagentVialStatus5");
            this.reagentVialStatus5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(203)))), ((int)(((byte)(203)))));
            this.reagentVialStatus5.Blink = false;
            this.reagentVialStatus5.LinearityInterval = MILEDEX.WinCEControls.LinearityIntervalEnum.NotDisplayed;
            this.reagentVialStatus5.Name = "reagentVialStatus5";
            this.reagentVialStatus5.Position = 0;
            this.reagentVialStatus5.ReagentType = MILEDEX.WinCEControls.EnumReagentType.Glutamate;
            this.reagentVialStatus5.Remaining = MILEDEX.WinCEControls.RemainingReagentEnum.Full;
            this.reagentVialStatus5.Silent = false;
            this.reagentVialStatus5.Status = MILEDEX.WinCEControls.ReagentStatus.Inactive;
            this.reagentVialStatus5.OnClick += new MILEDEX.WinCEControls.OnClickDelegate(this.reagentVialStatus5_OnClick);
            // 
            // reagentVialStatus3
            // 
            resources.ApplyResources(this.reagentVialStatus3, "reagentVialStatus3");
            this.reagentVialStatus3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(203)))), ((int)(((byte)(203)))));
            this.reagentVialStatus3.Blink = false;
            this.reagentVialStatus3.LinearityInterval = MILEDEX.WinCEControls.LinearityIntervalEnum.NotDisplayed;
            this.reagentVialStatus3.Name = "reagentVialStatus3";
            this.reagentVialStatus3.Position = 0;
            this.reagentVialStatus3.ReagentType = MILEDEX.WinCEControls.EnumReagentType.Pyruvate;
            this.reagentVialStatus3.Remaining = MILEDEX.WinCEControls.RemainingReagentEnum.Full;
            this.reagentVialStatus3.Silent = false;
            this.reagentVialStatus3.Status = MILEDEX.WinCEControls.ReagentStatus.Inactive;
            this.reagentVialStatus3.OnClick += new MILEDEX.WinCEControls.OnClickDelegate(this.reagentVialStatus3_OnClick);
            // 
            // reagentVialStatus4
            // 
            resources.ApplyResources(this.reagentVialStatus4, "reagentVialStatus4");
            this.reagentVialStatus4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(203)))), ((int)(((byte)(203)))));
            this.reagentVialStatus4.Blink = false;
            this.reagentVialStatus4.LinearityInterval = MILEDEX.WinCEControls.LinearityIntervalEnum.NotDisplayed;
            this.reagentVialStatus4.Name = "reagentVialStatus4";
            this.reagentVialStatus4.Position = 0;
            this.reagentVialStatus4.ReagentType = MILEDEX.WinCEControls.EnumReagentType.Glycerol;
            this.reagentVialStatus4.Remaining = MILEDEX.WinCEControls.RemainingReagentEnum.Full;
            this.reagentVialStatus4.Silent = false;
            this.reagentVialStatus4.Status = MILEDEX.WinCEControls.ReagentStatus.Inactive;
            this.reagentVialStatus4.OnClick += new MILEDEX.WinCEControls.OnClickDelegate(this.reagentVialStatus4_OnClick);
            // 
            // reagentVialStatus2
            // 
            resources.ApplyResources(this.reagentVialStatus2, "reagentVialStatus2");
            this.reagentVialStatus2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(203)))), ((int)(((byte)(203)))));
            this.reagentVialStatus2.Blink = false;
            this.reagentVialStatus2.LinearityInterval = MILEDEX.WinCEControls.LinearityIntervalEnum.NotDisplayed;
            this.reagentVialStatus2.Name = "reagentVialStatus2";
            this.reagentVialStatus2.Position = 0;
            this.reagentVialStatus2.ReagentType = MILEDEX.WinCEControls.EnumReagentType.Lactate;
            this.reagentVialStatus2.Remaining = MILEDEX.WinCEControls.RemainingReagentEnum.Full;
            this.reagentVialStatus2.Silent = false;
            this.reagentVialStatus2.Status = MILEDEX.WinCEControls.ReagentStatus.Inactive;
            this.reagentVialStatus2.OnClick += new MILEDEX.WinCEControls.OnClickDelegate(this.reagentVialStatus2_OnClick);
            // 
            // reagentVialStatus1
            // 
            resources.ApplyResources(this.reagentVialStatus1, "reagentVialStatus1");
            this.reagentVialStatus1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(203)))), ((int)(((byte)(203)))));
            this.reagentVialStatus1.Blink = false;
            this.reagentVialStatus1.LinearityInterval = MILEDEX.WinCEControls.LinearityIntervalEnum.NotDisplayed;
            this.reagentVialStatus1.Name = "reagentVialStatus1";
            this.reagentVialStatus1.Position = 0;
            this.reagentVialStatus1.ReagentType = MILEDEX.WinCEControls.EnumReagentType.Glucose;
            this.reagentVialStatus1.Remaining = MILEDEX.WinCEControls.RemainingReagentEnum.Full;
            this.reagentVialStatus1.Silent = false;
            this.reagentVialStatus1.Status = MILEDEX.WinCEControls.ReagentStatus.Inactive;
            this.reagentVialStatus1.OnClick += new MILEDEX.WinCEControls.OnClickDelegate(this.reagentVialStatus1_OnClick);
            // 
            // transparentLabel1
            // 
            resources.ApplyResources(this.transparentLabel1, "transparentLabel1");
            this.transparentLabel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(248)))), ((int)(((byte)(248)))), ((int)(((byte)(248)))));

            this.transparentLabel1.Blink = 0;
            this.transparentLabel1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(57)))), ((int)(((byte)(57)))), ((int)(((byte)(57)))));
            this.transparentLabel1.FrameColor = System.Drawing.Color.Black;
            this.transparentLabel1.Framed = false;
            this.transparentLabel1.Name = "transparentLabel1";
            this.transparentLabel1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.transparentLabel1.Transparent = false;
            // 
            // coloredButtonLater
            // 
            resources.ApplyResources(this.coloredButtonLater, "coloredButtonLater");
            this.coloredButtonLater.BackColorControl = null;
            this.coloredButtonLater.Blink = 0;
            this.coloredButtonLater.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.coloredButtonLater.ForeColor = System.Drawing.Color.Green;
            this.coloredButtonLater.LastControl = null;
            this.coloredButtonLater.MultipleLines = false;
            this.coloredButtonLater.Name = "coloredButtonLater";
            this.coloredButtonLater.NextControl = null;
            this.coloredButtonLater.NormalImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonLater.NormalImage")));
            this.coloredButtonLater.PressedImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonLater.PressedImage")));
            this.coloredButtonLater.RepeatKey = false;
            this.coloredButtonLater.Transparent = true;
            this.coloredButtonLater.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.coloredButtonLater.Click += new System.EventHandler(this.coloredButtonLater_Click);
            // 
            // coloredButtonPrevious
            // 
            resources.ApplyResources(this.coloredButtonPrevious, "coloredButtonPrevious");
            this.coloredButtonPrevious.BackColorControl = null;
            this.coloredButtonPrevious.Blink = 0;
            this.coloredButtonPrevious.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.coloredButtonPrevious.ForeColor = System.Drawing.Color.Green;
            this.coloredButtonPrevious.LastControl = null;
            this.coloredButtonPrevious.MultipleLines = false;
            this.coloredButtonPrevious.Name = "coloredButtonPrevious";
            this.coloredButtonPrevious.NextControl = null;
            this.coloredButtonPrevious.NormalImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonPrevious.NormalImage")));
            this.coloredButtonPrevious.PressedImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonPrevious.PressedImage")));
            this.coloredButtonPrevious.RepeatKey = false;
            this.coloredButtonPrevious.Transparent = false;
            this.coloredButtonPrevious.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.coloredButtonPrevious.Click += new System.EventHandler(this.coloredButtonPrevious_Click);
            // 
            // transparentPanel1
            // 
            resources.ApplyResources(this.transparentPanel1, "transparentPanel1");
            this.transparentPanel1.Frame = MILEDEX.WinCEControls.FrameType.Box;
            this.transparentPanel1.Framed = true;
            this.transparentPanel1.Name = "transparentPanel1";
            this.transparentPanel1.PenColor = System.Drawing.Color.FromArgb(((int)(((byte)(178)))), ((int)(((byte)(178)))), ((int)(((byte)(178)))));
            this.transparentPanel1.Transparent = false;
            // 
            // labelCatheterName
            // 
            this.labelCatheterName.AcceptsTab = true;
            resources.ApplyResources(this.labelCatheterName, "labelCatheterName");
            this.labelCatheterName.CassetteCodeScanProof = false;
            this.labelCatheterName.DiacriticCharacters = false;
            this.labelCatheterName.FolderProof = false;
            this.labelCatheterName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(57)))), ((int)(((byte)(57)))), ((int)(((byte)(57)))));
            this.labelCatheterName.GreekCharacters = false;
            this.labelCatheterName.LastControl = null;
            this.labelCatheterName.Name = "labelCatheterName";
            this.labelCatheterName.NextControl = null;
            this.labelCatheterName.Numeric = false;
            this.labelCatheterName.ReadOnly = true;
            this.labelCatheterName.RussianCharacters = false;
            this.labelCatheterName.UpperCase = false;
            // 
            // transparentLabel20
            // 
            resources.ApplyResources(this.transparentLabel20, "transparentLabel20");
            this.transparentLabel20.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(248)))), ((int)(((byte)(248)))), ((int)(((byte)(248)))));

            this.transparentLabel20.Blink = 0;
            this.transparentLabel20.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(57)))), ((int)(((byte)(57)))), ((int)(((byte)(57)))));
            this.transparentLabel20.FrameColor = System.Drawing.Color.Black;
            this.transparentLabel20.Framed = false;
            this.transparentLabel20.Name = "transparentLabel20";
            this.transparentLabel20.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.transparentLabel20.Transparent = false;
            // 
            // transparentLabel19
            // 
            resources.ApplyResources(this.transparentLabel19, "transparentLabel19");
            this.transparentLabel19.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(248)))), ((int)(((byte)(248)))), ((int)(((byte)(248)))));

            this.transparentLabel19.Blink = 0;
            this.transparentLabel19.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(57)))), ((int)(((byte)(57)))), ((int)(((byte)(57)))));
            this.transparentLabel19.FrameColor = System.Drawing.Color.Black;
            this.transparentLabel19.Framed = false;
            this.transparentLabel19.Name = "transparentLabel19";
            this.transparentLabel19.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.transparentLabel19.Transparent = false;
            // 
            // labelVialID
            // 
            resources.ApplyResources(this.labelVialID, "labelVialID");
            this.labelVialID.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(248)))), ((int)(((byte)(248)))), ((int)(((byte)(248)))));

            this.labelVialID.Blink = 0;
            this.labelVialID.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(57)))), ((int)(((byte)(57)))), ((int)(((byte)(57)))));
            this.labelVialID.FrameColor = System.Drawing.Color.Black;
            this.labelVialID.Framed = false;
            this.labelVialID.Name = "labelVialID";
            this.labelVialID.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.labelVialID.Transparent = false;
            // 
            // tbVialID
            // 
            this.tbVialID.AcceptsTab = true;
            resources.ApplyResources(this.tbVialID, "tbVialID");
            this.tbVialID.CassetteCodeScanProof = false;
            this.tbVialID.DiacriticCharacters = false;
            this.tbVialID.FolderProof = false;
            this.tbVialID.GreekCharacters = false;
            this.tbVialID.LastControl = null;
            this.tbVialID.Name = "tbVialID";
            this.tbVialID.NextControl = null;
            this.tbVialID.Numeric = false;
            this.tbVialID.RussianCharacters = false;
            this.tbVialID.UpperCase = false;
            this.tbVialID.Click += new System.EventHandler(this.tbVialID_Click);
            this.tbVialID.TextChanged += new System.EventHandler(this.tbVialID_TextChanged);
            this.tbVialID.Leave += new System.EventHandler(this.tbVialID_Leave);
            this.tbVialID.LostFocus += new System.EventHandler(this.tbVialID_LostFocus);
            // 
            // transparentLabelEjection
            // 
            resources.ApplyResources(this.transparentLabelEjection, "transparentLabelEjection");
            this.transparentLabelEjection.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(248)))), ((int)(((byte)(248)))), ((int)(((byte)(248)))));

            this.transparentLabelEjection.Blink = 0;
            this.transparentLabelEjection.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(57)))), ((int)(((byte)(57)))), ((int)(((byte)(57)))));
            this.transparentLabelEjection.FrameColor = System.Drawing.Color.Black;
            this.transparentLabelEjection.Framed = false;
            this.transparentLabelEjection.Name = "transparentLabelEjection";
            this.transparentLabelEjection.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.transparentLabelEjection.Transparent = false;
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // coloredButtonClose
            // 
            resources.ApplyResources(this.coloredButtonClose, "coloredButtonClose");
            this.coloredButtonClose.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
            this.coloredButtonClose.BackColorControl = null;
            this.coloredButtonClose.Blink = 0;
            this.coloredButtonClose.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.coloredButtonClose.LastControl = null;
            this.coloredButtonClose.MultipleLines = false;
            this.coloredButtonClose.Name = "coloredButtonClose";
            this.coloredButtonClose.NextControl = null;
            this.coloredButtonClose.NormalImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonClose.NormalImage")));
            this.coloredButtonClose.PressedImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonClose.PressedImage")));
            this.coloredButtonClose.RepeatKey = false;
            this.coloredButtonClose.Transparent = true;
            this.coloredButtonClose.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.coloredButtonClose.Click += new System.EventHandler(this.coloredButtonClose_Click);
            // 
            // transparentLabel17
            // 
            resources.ApplyResources(this.transparentLabel17, "transparentLabel17");
            this.transparentLabel17.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));

            this.transparentLabel17.Blink = 0;
            this.transparentLabel17.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(57)))), ((int)(((byte)(57)))), ((int)(((byte)(57)))));
            this.transparentLabel17.FrameColor = System.Drawing.Color.Black;
            this.transparentLabel17.Framed = false;
            this.transparentLabel17.Name = "transparentLabel17";
            this.transparentLabel17.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.transparentLabel17.Transparent = false;
            // 
            // coloredButtonCancel
            // 
            resources.ApplyResources(this.coloredButtonCancel, "coloredButtonCancel");
            this.coloredButtonCancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
            this.coloredButtonCancel.BackColorControl = null;
            this.coloredButtonCancel.Blink = 0;
            this.coloredButtonCancel.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.coloredButtonCancel.LastControl = null;
            this.coloredButtonCancel.MultipleLines = false;
            this.coloredButtonCancel.Name = "coloredButtonCancel";
            this.coloredButtonCancel.NextControl = null;
            this.coloredButtonCancel.NormalImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonCancel.NormalImage")));
            this.coloredButtonCancel.PressedImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonCancel.PressedImage")));
            this.coloredButtonCancel.RepeatKey = false;
            this.coloredButtonCancel.Transparent = true;
            this.coloredButtonCancel.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.coloredButtonCancel.Click += new System.EventHandler(this.coloredButtonCancel_Click);
            // 
            // FormForscusVials
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
            this.ControlBox = false;
            this.Controls.Add(this.coloredButtonClose);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.transparentLabelEjection);
            this.Controls.Add(this.transparentLabel17);
            this.Controls.Add(this.coloredButtonCancel);
            this.Controls.Add(this.panelVials);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;

            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormForscusVials";
            this.LocationChanged += new System.EventHandler(this.FormForscusVials_LocationChanged);
            this.Click += new System.EventHandler(this.panelVials_Click);
            this.LostFocus += new System.EventHandler(this.FormForscusVials_LostFocus);
            this.panelVials.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pBoxVialType)).EndInit();
            this.panelTime.ResumeLayout(false);
            this.panelTime.PerformLayout();
            this.pnlReagentIndicators.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Shared exit path for Close, Cancel and the inactivity timeout. It stops the timer,
        /// re-enables the graphs form and cancels any pending rack-open request. With doClose, the
        /// controller is asked to close the rack and this method leaves the form shown; otherwise
        /// the form is left at once through DoClose.
        /// </summary>
        internal void RequestHatchClose(bool doClose)
        {
            vialTimer.Enabled = false;
            formInitial.formGraphs.Enabled = true;
            this.DialogResult = DialogResult.OK;
            this.SIPFocusProcessed = false;

            formInitial.theIViewController.CancelOpenVialRack();
            if (doClose)
                formInitial.theIViewController.CloseVialRack();
            else
                DoClose();
        }

        internal void RequestHatchClose()
        {
            RequestHatchClose(false);
        }
        
        /// <summary>
        /// Hides the form and hands the screen to the graphs dialog. It also re-enables the Close
        /// button that coloredButtonClose_Click disables, so the next ejection starts with that
        /// button usable.
        /// </summary>
        public void DoClose()
        {
            coloredButtonClose.Enabled = true;
            Hide();
            formInitial.theIViewController.CancelOpenVialRack();
            formInitial.SetLastDialog(DialogForm.DialogFormGraphs);
            formInitial.DoShow(DialogForm.DialogFormGraphs);
        }

        /// <summary>
        /// Commits every slot that has a status record: its sample time, its vial ID and the last
        /// authorised operator go to the controller before the rack-close request. The button stays
        /// disabled until DoClose runs. The inactivity timeout reuses this handler.
        /// </summary>
        internal void coloredButtonClose_Click(object sender, System.EventArgs e)
        {
            coloredButtonClose.Enabled = false;

            VialStatus tmpVialStatus;
            for (int vial = 0; vial < FormPatient.NR_OF_VIALS; ++vial)
            {
                tmpVialStatus = formInitial.formStatus.FindVialStatus(vial + 1);
                if (tmpVialStatus != null)
                {
                    formInitial.theIViewController.SetSampleDateTime(vial + 1, tmpVialStatus.VialDateTime);
                    formInitial.theIViewController.SetVialID(vial + 1, tmpVialStatus.VialID);
                    formInitial.theIViewController.SetOperatorIdentity(vial + 1, CLIA.GetLastUser(AuthorizeCathegory.RunNormalSamples));
                }
            }

            AllowControlsOnly = false;
            // The ejection notice stays up while the rack closes.
            transparentLabelEjection.Visible = true;
            RequestHatchClose(true);
        }

        /// <summary>
        /// Leaves without committing slot data and without asking the controller to close the rack.
        /// </summary>
        internal void coloredButtonCancel_Click(object sender, System.EventArgs e)
        {
            AllowControlsOnly = false;
            RequestHatchClose();
        }

        /// <summary>
        /// Status messages resume whenever this form loses focus.
        /// </summary>
        private void FormForscusVials_LostFocus(object sender, System.EventArgs e)
        {
            formInitial.ActivateStatusMessages();
        }

        /// <summary>
        /// Copies the caller's items. The change handler ignores index -1 and checks
        /// LastSelectedIndex against the new item count, so a stale index from an older list is not
        /// used.
        /// </summary>
        public void SetPatientCombo(System.Windows.Forms.ComboBox.ObjectCollection thePatients)
        {
            cboxPatients.Items.Clear();
            foreach (Object o in thePatients)
                cboxPatients.Items.Add(o);
        }

        public void SetHeader(string patientID, string patientFirstName, string patientLastName, int positionNr)
        {
        }

        /// <summary>
        /// Rebuilds every indicator from formStatus for one patient position. A slot belongs to the
        /// patient when its status position matches, or when it is 999 and not a batch vial. Such
        /// slots show as active, with Empty shown as Vial; all others are dimmed, unavailable and
        /// get PatientPosition 0. A missing indicator throws, so NR_OF_VIALS must not exceed 16.
        /// </summary>
        public void SetupVialsFromStatus(int patientPosition)
        {
            VialStatusEnum vialStatus = VialStatusEnum.NotAvailable;
            for (int n = 0; n < FormPatient.NR_OF_VIALS; ++n)
            {
                VialIndicator vi = FindIndicator(n + 1);
                if (vi == null)
                    throw new Exception(string.Format("Can't find indicator {0}", n + 1));

                // Every slot is made read-only first; only SetVial with setStatus makes one
                // editable again.
                vi.Editable = false;
                VialStatus vs = formInitial.formStatus.FindVialStatus(n + 1);
                if (vs != null)
                {
                    vialStatus = vs.Status;
                }
                int posV = formInitial.formStatus.FindVialStatus(n + 1).Position;
                bool patientHasVials;

                if (formInitial.CLIAIsActive == CLIAIsActive.Yes && formInitial.CLIAControls == CLIAControls.Microvials)
                {
                    patientHasVials = (patientPosition == posV) || (posV == 999 && !vs.BatchVial);
                }
                else
                {
                    patientHasVials = (patientPosition == posV) || (posV == 999 && !vs.BatchVial);
                }

                if (patientHasVials)
                {
                    if (vialStatus == VialStatusEnum.Empty)
                        vialStatus = VialStatusEnum.Vial;
                    else if (vialStatus == VialStatusEnum.NotAvailable)
                        vialStatus = VialStatusEnum.NotAvailable;
                    vi.Status = vialStatus;
                    vi.Visible = true;
                    vi.Dimmed = false;
                    vi.IsAvailable = true;
                    vi.PatientPosition = posV;
                }
                else
                {
                    vi.IsAvailable = false;
                    vi.Status = VialStatusEnum.NotAvailable;
                    vi.Visible = true;
                    vi.Dimmed = true;
                    vi.PatientPosition = 0;
                }
                // BatchVial is copied for every slot; vialIndicatorClick ignores clicks on batch
                // vials.
                vi.BatchVial = vs.BatchVial;
            }
        }

        /// <summary>
        /// vialPosition must be in 1..16; otherwise FindIndicator returns null and the Text
        /// assignment throws.
        /// </summary>
        public void SetCatheter(int vialPosition, string catheterName)
        {
            FindIndicator(vialPosition).Text = catheterName;
        }

        /// <summary>
        /// Applies presence and analysis flags from two parallel arrays indexed by vial - 1.
        /// presentVials sets the length, so analyzedVials must be at least as long and neither may
        /// exceed 16. Example: present, available and not analysed gives Vial; absent or
        /// unavailable always gives NotAvailable.
        /// </summary>
        public void SetupVials(bool[] analyzedVials, bool[] presentVials)
        {
            for (int n = 0; n < presentVials.Length; ++n)
            {
                VialIndicator vi = FindIndicator(n + 1);
                if (vi == null)
                    throw new Exception(string.Format("Can't find indicator {0}", n + 1));
                if (presentVials[n])
                {
                    if (vi.IsAvailable)
                    {
                        if (analyzedVials[n])
                            vi.Status = VialStatusEnum.Analysed;
                        else
                            vi.Status = VialStatusEnum.Vial;
                    }
                    else
                        vi.Status = VialStatusEnum.NotAvailable;
                }
                else
                    vi.Status = VialStatusEnum.NotAvailable;
            }
        }

        /// <summary>
        /// Runs every second while enabled. Example: ResetTimer runs at 10:00:00 and nothing
        /// happens after it. The tick at 10:02:01 sees 121 s &gt; 120 s, stops the timer and
        /// behaves as a Close click, which commits all slots.
        /// </summary>
        private void vialTimer_Tick(object sender, System.EventArgs e)
        {
            // The post-ejection setup waits for a tick with the form visible, then runs once.
            if ((needToDoStuff) && (this.Visible))
            {
                needToDoStuff = false;
                DoStuffThatNeedsToBeDoneAfterEject();
            }

            if ((DateTime.Now.Subtract(timerTime)) > (new TimeSpan(0, 0, CLOSE_AFTER_INACTIVITY_TIME_IN_SECONDS)))
            {
                vialTimer.Enabled = false;
                coloredButtonClose_Click(sender, e);
            }
        }

        private void ResetLabelStyle(TransparentLabel aLabel)
        {
            aLabel.ForeColor = System.Drawing.Color.Black;
        }

        /// <summary>
        /// Prepares the screen after ejection. It rebuilds the time list, blocks time editing on
        /// every slot until SetVial clears the block for a newly inserted vial, and sizes the
        /// reagent panel.
        /// </summary>
        private void DoStuffThatNeedsToBeDoneAfterEject()
        {
            FillSampleTimeCombo();
            for (int n = 0; n < blockVialTimeChange.Length; ++n)
                blockVialTimeChange[n] = true;

            formInitial.FormStatusEnable(false);
            formInitial.ActivateStatusMessages();
            formInitial.SetLastDialog(DialogForm.DialogFormForscusVials);

            if (RennodexParameters.CLIAEnabled)
            {
                // With CLIA, the panel ends where reagentVialStatus6 (Urea) begins, so that
                // indicator lies outside the panel's bounds. Otherwise the panel widens to include
                // it plus a right margin equal to reagentVialStatus1's left offset. Example: Right
                // 300 and Left 4 give width 304.
                pnlReagentIndicators.Width = reagentVialStatus6.Left;
                BlockUrea(true);
            }
            else
            {
                pnlReagentIndicators.Width = reagentVialStatus6.Right + reagentVialStatus1.Left;
                BlockUrea(false);
            }
        }

        /// <summary>
        /// Same 1..16 mapping as FindIndicator, for the caption labels; null outside that range.
        /// </summary>
        private TransparentLabel GetVialLabel(int vialNr)
        {
            switch (vialNr)
            {
                case 1: return lblVial1;
                case 2: return lblVial2;
                case 3: return lblVial3;
                case 4: return lblVial4;
                case 5: return lblVial5;
                case 6: return lblVial6;
                case 7: return lblVial7;
                case 8: return lblVial8;
                case 9: return lblVial9;
                case 10: return lblVial10;
                case 11: return lblVial11;
                case 12: return lblVial12;
                case 13: return lblVial13;
                case 14: return lblVial14;
                case 15: return lblVial15;
                case 16: return lblVial16;
                default: return null;
            }
        }

        /// <summary>
        /// Highlights the caption of vialNr with the lighter background used by panelTime and
        /// pnlSelectedVial and resets every other caption to the form background; -1 or show false
        /// resets all of them.
        /// </summary>
        private void SetBCForVialLabels(int vialNr, bool show)
        {
            TransparentLabel aLabel;
            for (int n = 1; n <= FormPatient.NR_OF_VIALS; ++n)
            {
                aLabel = GetVialLabel(n);
                if (aLabel != null)
                {
                    if ((n == vialNr) && show)
                        aLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(248)))), ((int)(((byte)(248)))), ((int)(((byte)(248)))));
                    else
                        aLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
                }
            }
        }

        /// <summary>
        /// Keeps the time panel in step with the selected indicator. A null indicator hides the
        /// panel and clears the highlights. Otherwise show sets visibility, the time controls
        /// follow the slot's block flag, and the selection frame moves under the indicator. Patient
        /// position then chooses between the vial ID and a control-level caption.
        /// </summary>
        private void FixLabel(VialIndicator vialIndicator, bool show)
        {
            if (vialIndicator == null)
            {
                panelTime.Visible = false;
                panelVials.Invalidate();
                pnlSelectedVial.Visible = false;
                SetBCForVialLabels(-1, false);
            }
            else
            {
                panelTime.Visible = show;
                pnlSelectedVial.Visible = show;
                // vialIndicator.VialNr must be in 1..NR_OF_VIALS to index the block array.
                comboBoxMHTime.Enabled = !blockVialTimeChange[vialIndicator.VialNr - 1];
                coloredButtonPrevious.Enabled = !blockVialTimeChange[vialIndicator.VialNr - 1];
                coloredButtonLater.Enabled = !blockVialTimeChange[vialIndicator.VialNr - 1];

                // Only when the frame moves to a different slot is the special first combo entry
                // retargeted: to the slot's own time if its time is blocked, otherwise to the
                // eject request time.
                if (pnlSelectedVial.Left != vialIndicator.Left)
                {
                    pnlSelectedVial.Left = vialIndicator.Left;
                    if
                        (
                        (comboBoxMHTime.Items.Count > 0)
                        && (comboBoxMHTime.Items[0] is SpecialTimeItem)
                        )
                    {
                        if (blockVialTimeChange[vialIndicator.VialNr - 1])
                            (comboBoxMHTime.Items[0] as TimeItem).theDateTime = vialIndicator.VialDateTime;
                        else
                            (comboBoxMHTime.Items[0] as TimeItem).theDateTime = formInitial.theIViewController.GetVialRackEjectRequestTime();
                        comboBoxMHTime.Invalidate();
                    }
                }

                SetBCForVialLabels(vialIndicator.VialNr, show);

                labelCatheterName.Text = vialIndicator.Text;
                lblControlLevel.Visible = false;
                // Slots at positions 0 and 999 never show the vial ID box.
                if ((vialIndicator.PatientPosition == 0) || (vialIndicator.PatientPosition == 999))
                {
                    tbVialID.Visible = false;
                    labelVialID.Visible = false;

                    // Under CLIA microvial controls, slots 14, 15 and 16 at position 999 get a
                    // fixed caption for the low, normal and elevated control levels; any other
                    // slot keeps that caption hidden.
                    if (formInitial.CLIAIsActive == CLIAIsActive.Yes && formInitial.CLIAControls == CLIAControls.Microvials && vialIndicator.PatientPosition == 999)
                    {
                        string resultLabel = "";
                        switch (vialIndicator.VialNr)
                        {
                            case 14:
                                resultLabel = "Low" + " Control";
                                lblControlLevel.Visible = true;
                                break;
                            case 15:
                                resultLabel = "Normal" + " Control";
                                lblControlLevel.Visible = true;
                                break;
                            case 16:
                                resultLabel = "Elevated" + " Control";
                                lblControlLevel.Visible = true;
                                break;
                            default:
                                lblControlLevel.Visible = false;
                                break;
                        }
                        lblControlLevel.Text = resultLabel;
                    }

                }
                else
                {
                    tbVialID.Visible = RennodexParameters.UseVialID;
                    labelVialID.Visible = RennodexParameters.UseVialID;
                    // Assigning Text fires tbVialID_TextChanged, which copies the same ID to
                    // theLastVial and formStatus.
                    tbVialID.Text = vialIndicator.VialID;
                }
                panelVials.Invalidate();
            }
        }

        /// <summary>
        /// Combo entry wrapping a DateTime. It displays the culture's short time pattern and treats
        /// two entries as equal when they match to the minute. So 10:35:12 and 10:35:58 on the same
        /// day are equal, which lets IndexOf find a vial's time in the generated list.
        /// </summary>
        private class TimeItem
        {
            public DateTime theDateTime;
            public TimeItem(DateTime aDateTime)
            {
                theDateTime = aDateTime;
            }
            public override string ToString()
            {
                return theDateTime.ToString("t");
            }
            public override bool Equals(object obj)
            {
                if (obj is TimeItem)
                {
                    DateTime aDateTime = (obj as TimeItem).theDateTime;
                    return
                        (theDateTime.Year == aDateTime.Year)
                        && (theDateTime.Month == aDateTime.Month)
                        && (theDateTime.Day == aDateTime.Day)
                        && (theDateTime.Hour == aDateTime.Hour)
                        && (theDateTime.Minute == aDateTime.Minute)
                        ;
                }
                else
                    return base.Equals(obj);
            }
        }

        /// <summary>
        /// Subtype of TimeItem whose time FixLabel retargets when it sits at index 0 and another
        /// slot is selected. Equality uses the same date, hour and minute test as TimeItem; a
        /// non-TimeItem falls back through TimeItem.Equals to reference equality.
        /// </summary>
        private class SpecialTimeItem : TimeItem
        {
            public SpecialTimeItem(DateTime aDateTime)
                : base(aDateTime)
            {
            }

            public override bool Equals(object obj)
            {
                if (obj is TimeItem)
                {
                    if (theDateTime.Date.Equals((obj as TimeItem).theDateTime.Date))
                        if (theDateTime.TimeOfDay.Hours.Equals((obj as TimeItem).theDateTime.TimeOfDay.Hours))
                            if (theDateTime.TimeOfDay.Minutes.Equals((obj as TimeItem).theDateTime.TimeOfDay.Minutes))
                                return true;
                }
                else
                    return base.Equals(obj);

                return false;
            }
        }

        /// <summary>
        /// Builds the list in three parts. First comes the eject request time, then each distinct
        /// time of the showing patient's (or position 999) vials that are not NotAvailable, then
        /// 288 entries stepping back on 5-minute marks. Example: an eject at 10:37 gives 10:37,
        /// then any vial times, then 10:35, 10:30 and on down to 10:40 the previous day.
        /// </summary>
        private void FillSampleTimeCombo()
        {
            // BeginUpdate, with EndUpdate in finally, stops the combo redrawing for each of
            // roughly 290 additions and restores drawing even if filling throws.
            comboBoxMHTime.BeginUpdate();

            try
            {
                comboBoxMHTime.Items.Clear();
                DateTime aTime = formInitial.theIViewController.GetVialRackEjectRequestTime();
                comboBoxMHTime.Items.Add(new TimeItem(aTime));

                VialIndicator vi;
                for (int i = 0; i < FormPatient.NR_OF_VIALS; i++)
                {
                    vi = FindIndicator(i + 1);
                    if (vi != null)
                    {
                        if ((thePatientPosition == vi.PatientPosition) || (vi.PatientPosition == 999))
                        {
                            if (vi.Status != VialStatusEnum.NotAvailable)
                            {
                                TimeItem ti = new TimeItem(vi.VialDateTime);
                                if (comboBoxMHTime.Items.IndexOf(ti) < 0)
                                    comboBoxMHTime.Items.Add(new TimeItem(vi.VialDateTime));
                            }
                        }
                    }
                }

                // Each pass steps back from the previous entry, so the 5-minute part is in
                // descending time order and is not checked against the vial times above.
                for (int i = 0; i < (24) * (60 / MINUTE_GRANULARITY); i++)
                {
                    aTime = PreviousXMinuteItem(aTime, MINUTE_GRANULARITY);
                    comboBoxMHTime.Items.Add(new TimeItem(aTime));
                }
                // Indicate the state of the sample time combo (The last vial may contain a special combo item!)
                if (theLastVial != null)
                    SetSampleTimeCombo(theLastVial.VialDateTime, true);
            }
            finally
            {
                comboBoxMHTime.EndUpdate();
            }
        }

        /// <summary>
        /// Writes the ID into formStatus only; the controller is updated on focus loss, on Close or
        /// when another slot is selected.
        /// </summary>
        private void SetFormStatusVialID(int vialNr, string vialID)
        {
            VialStatus vialStatus = formInitial.formStatus.FindVialStatus(vialNr);
            if (vialStatus != null)
            {
                vialStatus.VialID = vialID;
            }
        }

        /// <summary>
        /// Proposes the next vial ID when vial IDs are enabled. It takes the latest data point
        /// across six analyte series for the slot's patient and catheter and passes that point's
        /// VialID to formInitial.StepupVialID, limited to the box's MaxLength. It returns empty
        /// when IDs are off, the slot has no status, its position is 0 or beyond the registered
        /// patients, or the chosen point's ID is empty.
        /// </summary>
        private string SetNewVialID(int position)
        {
            if (RennodexParameters.UseVialID)
            {
                VialStatus vialStatus = formInitial.formStatus.FindVialStatus(position);
                if (vialStatus == null)
                    return "";
                // Position is 1-based into theRegisteredPatients, hence the range check before
                // indexing with - 1 below.
                if ((vialStatus.Position == 0) || (vialStatus.Position > formInitial.formPatient.theRegisteredPatients.Length))
                    return "";

                string catheter = vialStatus.Catheter;
                PatientIdentifier thePatient = new PatientIdentifier(formInitial.formPatient.theRegisteredPatients[vialStatus.Position - 1].PatientID);
                DateTime vialDate = DateTime.MinValue;
                Series theSeries = formInitial.theIViewController.GetSeries(thePatient, catheter, "Glucose");

                string vialID = "";
                if (theSeries != null)
                {
                    // Glucose starts the search from DateTime.MinValue, so its last point always
                    // wins this step; each later analyte replaces it only when strictly newer.
                    // Example: Glucose last at 10:00 and Lactate last at 10:05 give Lactate's ID;
                    // equal times keep the earlier analyte's ID.
                    if (theSeries.theXYPoints.Count > 0)
                    {
                        vialDate = ((XYPointMD)theSeries.theXYPoints[theSeries.theXYPoints.Count - 1]).Time;
                        vialID = ((XYPointMD)theSeries.theXYPoints[theSeries.theXYPoints.Count - 1]).VialID;
                    }
                }

                theSeries = formInitial.theIViewController.GetSeries(thePatient, catheter, "Lactate");
                if (theSeries != null)
                {
                    if ((theSeries.theXYPoints.Count > 0) && (vialDate.CompareTo(((XYPointMD)theSeries.theXYPoints[theSeries.theXYPoints.Count - 1]).Time) < 0))
                    {
                        vialDate = ((XYPointMD)theSeries.theXYPoints[theSeries.theXYPoints.Count - 1]).Time;
                        vialID = ((XYPointMD)theSeries.theXYPoints[theSeries.theXYPoints.Count - 1]).VialID;
                    }
                }

                theSeries = formInitial.theIViewController.GetSeries(thePatient, catheter, "Pyruvate");
                if (theSeries != null)
                {
                    if ((theSeries.theXYPoints.Count > 0) && (vialDate.CompareTo(((XYPointMD)theSeries.theXYPoints[theSeries.theXYPoints.Count - 1]).Time) < 0))
                    {
                        vialDate = ((XYPointMD)theSeries.theXYPoints[theSeries.theXYPoints.Count - 1]).Time;
                        vialID = ((XYPointMD)theSeries.theXYPoints[theSeries.theXYPoints.Count - 1]).VialID;
                    }
                }
                theSeries = formInitial.theIViewController.GetSeries(thePatient, catheter, "Glycerol");
                if (theSeries != null)
                {
                    if ((theSeries.theXYPoints.Count > 0) && (vialDate.CompareTo(((XYPointMD)theSeries.theXYPoints[theSeries.theXYPoints.Count - 1]).Time) < 0))
                    {
                        vialDate = ((XYPointMD)theSeries.theXYPoints[theSeries.theXYPoints.Count - 1]).Time;
                        vialID = ((XYPointMD)theSeries.theXYPoints[theSeries.theXYPoints.Count - 1]).VialID;
                    }
                }
                theSeries = formInitial.theIViewController.GetSeries(thePatient, catheter, "Glutamate");
                if (theSeries != null)
                {
                    if ((theSeries.theXYPoints.Count > 0) && (vialDate.CompareTo(((XYPointMD)theSeries.theXYPoints[theSeries.theXYPoints.Count - 1]).Time) < 0))
                    {
                        vialDate = ((XYPointMD)theSeries.theXYPoints[theSeries.theXYPoints.Count - 1]).Time;
                        vialID = ((XYPointMD)theSeries.theXYPoints[theSeries.theXYPoints.Count - 1]).VialID;
                    }
                }
                theSeries = formInitial.theIViewController.GetSeries(thePatient, catheter, "Urea");
                if (theSeries != null)
                {
                    if ((theSeries.theXYPoints.Count > 0) && (vialDate.CompareTo(((XYPointMD)theSeries.theXYPoints[theSeries.theXYPoints.Count - 1]).Time) < 0))
                    {
                        vialDate = ((XYPointMD)theSeries.theXYPoints[theSeries.theXYPoints.Count - 1]).Time;
                        vialID = ((XYPointMD)theSeries.theXYPoints[theSeries.theXYPoints.Count - 1]).VialID;
                    }
                }

                // An empty ID on the latest point means no proposal is made and nothing is stored.
                if (vialID == "")
                    return "";

                // The stepped ID is stored in formStatus and shown in the box; setting the box
                // text also fires the TextChanged handler.
                vialID = formInitial.StepupVialID(vialID, tbVialID.MaxLength);
                SetFormStatusVialID(position, vialID);
                tbVialID.Text = vialID;
                return vialID;
            }
            else
                return "";
        }

        /// <summary>
        /// Sets the reagent toggles for a vial and derives its status from them. On a new vial,
        /// each coded indicator is Full only if its analyte is among the inserted ones, and that
        /// choice is sent to the controller. On an existing vial, the controller's stored choice is
        /// shown instead. Indicators without an analyte code are always shown Empty.
        /// </summary>
        private void SetReagentVialStatus(VialIndicator aVial, bool newVial)
        {
            string[] insertedAnalytes = null;
            // Inserted analytes are read only for a new vial; the array stays null otherwise and
            // is not used on that path.
            if (newVial)
                insertedAnalytes = formInitial.formStatus.GetInsertedAnalytes();

            ReagentVialStatus rvs;

            bool allAnalyse = true;
            foreach (Control c in pnlReagentIndicators.Controls)
            {
                if (c is ReagentVialStatus)
                {
                    rvs = (ReagentVialStatus)c;
                    if (rvs.AnalyteCode != null)
                    {
                        if (newVial)
                        {
                            rvs.Remaining = RemainingReagentEnum.Empty;
                            foreach (string insertedAnalyte in insertedAnalytes)
                            {
                                if (insertedAnalyte.Equals(rvs.AnalyteCode))
                                {
                                    rvs.Remaining = RemainingReagentEnum.Full;
                                    allAnalyse = false;
                                    break;
                                }
                            }
                            formInitial.theIViewController.SetAnalyseForAnalyte(aVial.VialNr, rvs.AnalyteCode, (rvs.Remaining == RemainingReagentEnum.Full));
                        }
                        else
                        {
                            // On the existing-vial path allAnalyse is cleared, so with any coded
                            // indicator an Analysed vial is put back to Vial below.
                            allAnalyse = false;
                            if (formInitial.theIViewController.GetAnalyseForAnalyte(aVial.VialNr, rvs.AnalyteCode))
                                rvs.Remaining = RemainingReagentEnum.Full;
                            else
                                rvs.Remaining = RemainingReagentEnum.Empty;
                        }
                    }
                    else
                        rvs.Remaining = RemainingReagentEnum.Empty;
                }
            }

            // allAnalyse stays true only if no coded indicator was set Full. Example: a new vial
            // whose inserted analytes match none of the panel's codes.
            if (allAnalyse)
            {
                aVial.Status = VialStatusEnum.Analysed;
                formInitial.formStatus.SetVialStatus(aVial.VialNr, VialStatusEnum.Analysed);
            }
            else
            {
                if (aVial.Status.Equals(VialStatusEnum.Analysed))
                {
                    aVial.Status = VialStatusEnum.Vial;
                    formInitial.formStatus.SetVialStatus(aVial.VialNr, VialStatusEnum.Vial);
                }
            }
        }

        /// <summary>
        /// Selects a slot in response to a click; batch vials are ignored. Focus goes to Close
        /// first so no editor keeps it.
        /// </summary>
        private void vialIndicatorClick(int vial, VialIndicator vialIndicator)
        {
            coloredButtonClose.Focus();
            if (vialIndicator.BatchVial == true)
                return;

            // Selecting a different slot first sends the previous slot's ID and operator to the
            // controller, but only while the ID box is visible.
            bool newVial = !Object.ReferenceEquals(theLastVial, vialIndicator);
            if (newVial)
            {
                if ((theLastVial != null) && tbVialID.Visible)
                {
                    formInitial.theIViewController.SetVialID(theLastVial.VialNr, theLastVial.VialID);
                    formInitial.theIViewController.SetOperatorIdentity(theLastVial.VialNr, CLIA.GetLastUser(AuthorizeCathegory.RunNormalSamples));
                }
            }
            theLastVial = vialIndicator;
            FixLabel(vialIndicator, true);

            // An empty slot clicked by the operator is declared present to the controller. It gets
            // a fresh ID, takes all inserted analytes and is set to the eject request time.
            if (vialIndicator.Status == VialStatusEnum.NotAvailable)
            {
                formInitial.theIViewController.SetVialPresence(vialIndicator.VialNr, true);
                vialIndicator.VialID = SetNewVialID(vialIndicator.VialNr);

                SetReagentVialStatus(theLastVial, true);
                SetSampleTimeCombo(formInitial.theIViewController.GetVialRackEjectRequestTime(), true);
            }
            else if (vialIndicator.Status == VialStatusEnum.NotAvailable)
            {
                formInitial.theIViewController.SetVialPresence(vialIndicator.VialNr, false);
            }
            else if ((vialIndicator.Status == VialStatusEnum.Vial) ||
                (vialIndicator.Status == VialStatusEnum.Analysed) ||
                (vialIndicator.Status == VialStatusEnum.Empty))
            {
                // Clicking a different filled slot loads its time, ID and analyte choices into the
                // panel; clicking the slot that is already selected instead tells the controller
                // the vial is absent.
                if (newVial)
                {
                    SetSampleTimeCombo(theLastVial.VialDateTime, false);
                    SetVialIDTextBox(theLastVial.VialID);
                    SetReagentVialStatus(theLastVial, false);
                }
                else
                    formInitial.theIViewController.SetVialPresence(vialIndicator.VialNr, false);
            }
        }

        private void vialIndicator1_Click(object sender, System.EventArgs e)
        {
            vialIndicatorClick(1, vialIndicator1);
        }

        private void vialIndicator2_Click(object sender, System.EventArgs e)
        {
            vialIndicatorClick(2, vialIndicator2);
        }

        private void vialIndicator3_Click(object sender, System.EventArgs e)
        {
            vialIndicatorClick(3, vialIndicator3);
        }

        /// <summary>
        /// Steps a time back to a multiple of the granularity and drops the seconds. On a mark it
        /// subtracts one full step, so 10:35:20 gives 10:30:00. Off a mark it rounds down, so 10:37
        /// gives 10:35. At 00:00 the TimeSpan subtraction crosses to 23:55 the previous day.
        /// </summary>
        private DateTime PreviousXMinuteItem(DateTime aDateTime, int minuteGranularity)
        {
            int minute = aDateTime.Minute;
            if (minute % minuteGranularity == 0)
            {
                aDateTime = aDateTime.Subtract(new TimeSpan(0, MINUTE_GRANULARITY, 0));
                return new DateTime(aDateTime.Year, aDateTime.Month, aDateTime.Day, aDateTime.Hour, aDateTime.Minute, 0);
            }
            else
            {
                int hour = aDateTime.Hour;
                minute = (minute / minuteGranularity) * minuteGranularity;
                return new DateTime(aDateTime.Year, aDateTime.Month, aDateTime.Day, hour, minute, 0);
            }
        }

        /// <summary>
        /// A click on the vial panel counts as activity and re-applies the current combo selection
        /// to the selected vial before focus moves to Close.
        /// </summary>
        private void panelVials_Click(object sender, System.EventArgs e)
        {
            ResetTimer();
            comboBoxMHTime_SelectedIndexChanged(sender, e);
            coloredButtonClose.Focus();
        }

        /// <summary>
        /// Moving SelectedIndex fires the combo's change handler, which stores the new time; both
        /// callers check the bounds first.
        /// </summary>
        private void UpDownNewSampleTime(bool up)
        {
            if (up)
                comboBoxMHTime.SelectedIndex++;
            else
                comboBoxMHTime.SelectedIndex--;
        }

        /// <summary>
        /// Moves one entry toward the top of the list; in the generated 5-minute part, which runs
        /// backwards in time, that is a later time.
        /// </summary>
        private void coloredButtonPrevious_Click(object sender, System.EventArgs e)
        {
            if (comboBoxMHTime.SelectedIndex > 0)
                UpDownNewSampleTime(false);
        }

        /// <summary>
        /// Moves one entry down the list, toward earlier 5-minute marks.
        /// </summary>
        private void coloredButtonLater_Click(object sender, System.EventArgs e)
        {
            if (comboBoxMHTime.SelectedIndex < (comboBoxMHTime.Items.Count - 1))
                UpDownNewSampleTime(true);
        }

        private void comboBoxSoundNewSampleTime_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            ResetTimer();
        }

        /// <summary>
        /// Mouse movement over the time combo counts as activity for the inactivity close.
        /// </summary>
        private void comboBoxMHTime_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            ResetTimer();
        }

        private void vialIndicator4_Click(object sender, System.EventArgs e)
        {
            vialIndicatorClick(4, vialIndicator4);
        }

        private void vialIndicator5_Click(object sender, System.EventArgs e)
        {
            vialIndicatorClick(5, vialIndicator5);
        }

        private void vialIndicator6_Click(object sender, System.EventArgs e)
        {
            vialIndicatorClick(6, vialIndicator6);
        }

        private void vialIndicator7_Click(object sender, System.EventArgs e)
        {
            vialIndicatorClick(7, vialIndicator7);
        }

        private void vialIndicator8_Click(object sender, System.EventArgs e)
        {
            vialIndicatorClick(8, vialIndicator8);
        }

        private void vialIndicator9_Click(object sender, System.EventArgs e)
        {
            vialIndicatorClick(9, vialIndicator9);
        }

        private void vialIndicator10_Click(object sender, System.EventArgs e)
        {
            vialIndicatorClick(10, vialIndicator10);
        }

        private void vialIndicator11_Click(object sender, System.EventArgs e)
        {
            vialIndicatorClick(11, vialIndicator11);
        }

        private void vialIndicator12_Click(object sender, System.EventArgs e)
        {
            vialIndicatorClick(12, vialIndicator12);
        }

        private void vialIndicator13_Click(object sender, System.EventArgs e)
        {
            vialIndicatorClick(13, vialIndicator13);
        }

        private void vialIndicator14_Click(object sender, System.EventArgs e)
        {
            vialIndicatorClick(14, vialIndicator14);
        }

        private void vialIndicator15_Click(object sender, System.EventArgs e)
        {
            vialIndicatorClick(15, vialIndicator15);
        }

        private void vialIndicator16_Click(object sender, System.EventArgs e)
        {
            vialIndicatorClick(16, vialIndicator16);
        }

        private void labelTime_Click(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Keeps the selected vial and formStatus in step with every keystroke; the controller is
        /// updated on focus loss instead.
        /// </summary>
        private void tbVialID_TextChanged(object sender, System.EventArgs e)
        {
            if (theLastVial != null)
            {
                theLastVial.VialID = tbVialID.Text;
                SetFormStatusVialID(theLastVial.VialNr, theLastVial.VialID);
            }
        }

        /// <summary>
        /// Focus loss also sends the ID and the last authorised operator to the controller.
        /// </summary>
        private void tbVialID_LostFocus(object sender, System.EventArgs e)
        {
            if (theLastVial != null)
            {
                theLastVial.VialID = tbVialID.Text;
                SetFormStatusVialID(theLastVial.VialNr, theLastVial.VialID);
                formInitial.theIViewController.SetVialID(theLastVial.VialNr, theLastVial.VialID);
                formInitial.theIViewController.SetOperatorIdentity(theLastVial.VialNr, CLIA.GetLastUser(AuthorizeCathegory.RunNormalSamples));
            }
        }

        /// <summary>
        /// Vial numbers outside 1..16 are ignored.
        /// </summary>
        public void SetVialPatientPosition(int vial, int patientPosition)
        {
            VialIndicator vi = null;

            vi = FindIndicator(vial);
            if (vi == null)
                return;
            vi.PatientPosition = patientPosition;
        }

        private void BlockUrea(bool doBlock)
        {
        }

        /// <summary>
        /// Toggles one analyte between Full and Empty. With a vial selected, it sends the choice to
        /// the controller and derives the vial status again. If every indicator, coded or not, is
        /// Empty, the vial is marked Analysed; otherwise an Analysed vial goes back to Vial. With
        /// no vial selected only the display toggles.
        /// </summary>
        private void ReagentVialStatus_Click(ReagentVialStatus rvs)
        {
            coloredButtonClose.Focus();
            if (rvs.Remaining == RemainingReagentEnum.Full)
                rvs.Remaining = RemainingReagentEnum.Empty;
            else
                rvs.Remaining = RemainingReagentEnum.Full;
            if (theLastVial != null)
            {
                formInitial.theIViewController.SetAnalyseForAnalyte(theLastVial.VialNr, rvs.AnalyteCode, (rvs.Remaining == RemainingReagentEnum.Full));
                bool allAnalyse = true;
                foreach (Control c in pnlReagentIndicators.Controls)
                {
                    if (c is ReagentVialStatus)
                    {
                        rvs = (ReagentVialStatus)c;
                        if (rvs.Remaining != RemainingReagentEnum.Empty)
                            allAnalyse = false;
                    }
                }
                if (allAnalyse)
                {
                    theLastVial.Status = VialStatusEnum.Analysed;
                    formInitial.formStatus.SetVialStatus(theLastVial.VialNr, VialStatusEnum.Analysed);
                }
                else
                {
                    if (theLastVial.Status == VialStatusEnum.Analysed)
                    {
                        theLastVial.Status = VialStatusEnum.Vial;
                        formInitial.formStatus.SetVialStatus(theLastVial.VialNr, VialStatusEnum.Vial);
                    }
                }
            }
        }

        private void reagentVialStatus1_OnClick(EventArgs e)
        {
            ReagentVialStatus_Click(reagentVialStatus1);
        }

        private void reagentVialStatus2_OnClick(EventArgs e)
        {
            ReagentVialStatus_Click(reagentVialStatus2);
        }

        private void reagentVialStatus3_OnClick(EventArgs e)
        {
            ReagentVialStatus_Click(reagentVialStatus3);
        }

        private void reagentVialStatus4_OnClick(EventArgs e)
        {
            ReagentVialStatus_Click(reagentVialStatus4);
        }

        private void reagentVialStatus5_OnClick(EventArgs e)
        {
            ReagentVialStatus_Click(reagentVialStatus5);
        }

        private void reagentVialStatus6_OnClick(EventArgs e)
        {
            ReagentVialStatus_Click(reagentVialStatus6);
        }

        private void cboxPatients_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (cboxPatients.SelectedIndex > -1)
            {
                // An item whose text is six characters or fewer is refused when the previous
                // selection's text was longer. Resetting SelectedIndex fires this handler again,
                // which then accepts the previous item and reloads that patient.
                if ((cboxPatients.SelectedItem.ToString().Length <= 6) && (LastSelectedIndex > -1) && (LastSelectedIndex < cboxPatients.Items.Count) && (cboxPatients.Items[LastSelectedIndex].ToString().Length > 6))
                {
                    if (cboxPatients.SelectedIndex != LastSelectedIndex)
                        cboxPatients.SelectedIndex = LastSelectedIndex;
                }
                else
                {
                    LastSelectedIndex = cboxPatients.SelectedIndex;
                    PrepareAfterPatientSwitch(cboxPatients.SelectedIndex + 1);
                }
            }
        }

        private bool inSIPFocusProcessing = false;
        private bool SIPFocusProcessed = false;

        /// <summary>
        /// Opens the on-screen keyboard form for the vial ID when the SIP setting is on, copying
        /// the caption, the current ID and the function label into it.
        /// </summary>
        private void SIPFocusProcessing(object sender)
        {
            if (!RennodexParameters.UseSIP)
                return;
            // Re-entry during the focus changes below returns at once; the flag is cleared in
            // finally even if a step throws.
            if (inSIPFocusProcessing)
                return;

            inSIPFocusProcessing = true;
            SIPFocusProcessed = true;

            try
            {
                // Focusing Close first takes focus off tbVialID, so its LostFocus handler sends
                // the current ID before the keyboard form takes over.
                coloredButtonClose.Focus();
                formInitial.SIPfor = SIPforEnum.VialID;
                
                formInitial.formSIP.labelVialID.Text = labelVialID.Text;
                formInitial.formSIP.tbVialID.Text = tbVialID.Text;
                formInitial.formSIP.lbFunc.Text = transparentLabel17.Text;
                formInitial.formSIP.lbFunc.Visible = true;

                formInitial.formSIP.pnVialID.BringToFront();
                formInitial.formSIP.lbFunc.BringToFront();
                formInitial.formSIP.btOK.BringToFront();
                formInitial.formSIP.btCancel.BringToFront();

                formInitial.formSIP.Show();
                formInitial.formSIP.tbVialID.Focus();
                formInitial.formSIP.tbVialID.SelectAll();
            }
            finally
            {
                inSIPFocusProcessing = false;
            }
        }

        private void tbVialID_GotFocus(object sender, System.EventArgs e)
        {
        }

        private void panelTime_Click(object sender, System.EventArgs e)
        {
            coloredButtonClose.Focus();
        }

        private void comboBoxSoundNewSampleTime_Click(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Pins the form to CommonConstants.DialogLocation. A move elsewhere is undone, and the
        /// reassignment raises this event again, which then finds the location equal and stops.
        /// </summary>
        private void FormForscusVials_LocationChanged(object sender, System.EventArgs e)
        {
            if (!Location.Equals(CommonConstants.DialogLocation))
                Location = CommonConstants.DialogLocation;
        }

        private void tbVialID_Click(object sender, System.EventArgs e)
        {
            SIPFocusProcessing(sender);
        }

        private void tbVialID_Leave(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Writes the selected time to the selected vial, its status record and the controller. Any
        /// selection change counts as activity; with index -1 or no selected vial only the
        /// inactivity window restarts.
        /// </summary>
        private void comboBoxMHTime_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            ResetTimer();
            if ((comboBoxMHTime.SelectedIndex > -1) && (theLastVial != null))
            {
                theLastVial.VialDateTime = ((TimeItem)comboBoxMHTime.SelectedItem).theDateTime;
                VialStatus theStatus = formInitial.formStatus.FindVialStatus(theLastVial.VialNr);
                if (theStatus != null)
                    theStatus.VialDateTime = theLastVial.VialDateTime;
                formInitial.theIViewController.SetSampleDateTime(theLastVial.VialNr, theLastVial.VialDateTime);
            }
        }

        private void comboBoxMHTime_Click(object sender, System.EventArgs e)
        {
        }
    }
} // namespace
