/*
 * Lets an operator set up a batch of up to 16 sample vials. For each vial the operator picks a
 * patient, catheter, sample date and time, vial ID and the analytes to measure, and can copy one
 * vial's settings to the free vials after it, spaced by an interval. Load reads the parameters and
 * calls SetupDialog, which refills the combos and calls PopulateVials to copy vial state in from
 * frmInitial.formStatus and take a snapshot. vialStatus_Click drives the editing through the
 * shared fields LastVial, step1Vial and propagateNextClick, while a popup time panel edits either
 * the sample time or the batch interval. OK pushes vials out to formStatus and the view
 * controller, and Cancel restores the snapshot. Both close at once only when the rack is not out;
 * otherwise they set CloseRequested so the VialRackIsOut setter closes the form later.
 */
using MILEDEX.Common.GUI;
using System;
using MILEDEX.WinCEControls;
using MILEDEX.ViewLibrary.Enumerations;
using FenmeLia;
using MILEDEX.Data;

namespace MILEDEX.UserGUI
{
	/// <summary>
	/// FormBatchAnalyses is the user interface for batch processing.
	/// </summary>
	public class FormBatchAnalysesNew : FormWithTryAction, IForscusForms
	{
		/// <summary>
		/// The sixteen vial controls, numbered by VialNr 1 to 16; GetVial and
		/// GetVialStatusComponent map a vial number to the matching field.
		/// </summary>
		private VialStatus vialStatus16;
		private VialStatus vialStatus15;
		private VialStatus vialStatus14;
		private VialStatus vialStatus13;
		private VialStatus vialStatus12;
		private VialStatus vialStatus11;
		private VialStatus vialStatus10;
		private VialStatus vialStatus9;
		private VialStatus vialStatus8;
		private VialStatus vialStatus7;
		private VialStatus vialStatus6;
		private VialStatus vialStatus5;
		private VialStatus vialStatus4;
		private VialStatus vialStatus3;
		private VialStatus vialStatus2;
		private VialStatus vialStatus1;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label4;
		private TransparentLabel lblDate;
		private TransparentLabel lblTime;
		private TransparentLabel lblCatheterDetailed;
		private TransparentLabel lblPatientDetailed;
		private TransparentLabel lblHeader;
		private SIPTextBox tboxTime;
		private TransparentPanel pnlTime;
		private TransparentLabel transparentLabel16;
		private TransparentLabel lblHour;
		private SIPNumUpDown udMinutes;
		private SIPNumUpDown udHours;
		private const char CR = (char)13;
        private const char LF = (char)10;
        internal SIPTextBox txtVialID;
		private ColoredButton coloredButton1;
		/// <summary>
		/// Owning main form; every read and write of vial, patient, reagent and rack state, and
		/// every localized string, goes through it.
		/// </summary>
		private FormInitial frmInitial;
		private System.Windows.Forms.PictureBox picArrow;
        private SIPTextBox tboxInterval;
		private TransparentLabel lblInterval;
		/// <summary>
		/// Backing field of propagateNextClick; only the property should set it, so the arrow and
		/// the combos stay in step with it.
		/// </summary>
		private bool _propagateNextClick;
		/// <summary>
		/// Vial whose settings are being edited and that acts as the source for propagation; the
		/// vial ID, date and time handlers write into it directly.
		/// </summary>
		private VialStatus step1Vial;
		/// <summary>
		/// Which of tboxTime or tboxInterval the time panel was opened for; CloseTimePanel uses it
		/// to decide whether to write a time of day or a new BatchInterval.
		/// </summary>
		private SIPTextBox LastTimeTextBox;
		private System.Windows.Forms.PictureBox propagateArrow;
		/// <summary>
		/// Vial selected by the previous click. UpdateLastVial commits the editor to it, the combo
		/// handlers write patient and catheter into it, and clicking it again toggles its batch
		/// membership.
		/// </summary>
		private VialStatus LastVial;
		private ColoredButton btnTimeOK;
		public ColoredButton btnOK;
		private TransparentPanel pnlReagentIndicators;
		private ReagentVialStatus reagentVialStatus1;
		private ReagentVialStatus reagentVialStatus2;
		private ReagentVialStatus reagentVialStatus3;
		private ReagentVialStatus reagentVialStatus4;
		private ReagentVialStatus reagentVialStatus5;
		private ReagentVialStatus reagentVialStatus6;
		private TransparentLabel lblInstruction;
		public ColoredButton btnVialsOut;
		public ColoredButton btnCheckBatch;
		private System.Windows.Forms.ListBox lbCheckList;
		public ColoredButton btnCloseCheckList;
		private TransparentLabel lblReagents;
        private TransparentLabel transparentLabel3;
        private TransparentLabel transparentLabel4;
        private TransparentLabel transparentLabel5;
        private TransparentLabel transparentLabel6;
		private TransparentPanel transparentPanel3;
		public ColoredButton btnCancel;
		public ColoredButton btnClear;
		private TransparentPanel pnlVials;
		private TransparentPanel pnl5678;
		private TransparentPanel pnl13141516;
		private System.Windows.Forms.Panel pnlAMPM;
		private System.Windows.Forms.RadioButton rbPM;
		private System.Windows.Forms.RadioButton rbAM;
        /// <summary>
        /// True when a non-empty AM string is configured, so the time panel shows the AM/PM choice
        /// for sample times.
        /// </summary>
        private bool ShowAMPMDefault;
		private TransparentLabel lblVialID;
		private FenmeLia.ComboBoxMH comboBoxMHCatheter;
		private FenmeLia.ComboBoxMH comboBoxMHPatientID;
		private TransparentPanel pnlMain;
        /// <summary>
        /// Set when OK or Cancel must wait for the rack to come back in; the VialRackIsOut setter
        /// then closes the form and DoClose resets it.
        /// </summary>
        private bool _closeRequested = false;
        private bool _vialRackIsOut = false;
        /// <summary>
        /// Guard that stops SIPFocusProcessing from running again while it is already showing the
        /// input panel.
        /// </summary>
        private bool inSIPFocusProcessing;
        private bool SIPFocusProcessed;
        private System.Windows.Forms.PictureBox pictureBox1;
        /// <summary>
        /// Minutes between propagated vials; starts at one hour until Load reads the configured
        /// value.
        /// </summary>
        private System.TimeSpan _batchInterval = TimeSpan.FromHours(1);
        /// <summary>
        /// Values under one minute are ignored and the previous interval is kept. The text box
        /// shows the interval as a clock time by adding it to midnight, so 90 minutes shows as
        /// "01:30".
        /// </summary>
        public TimeSpan BatchInterval
        {
            get { return _batchInterval; }
            set
            {
                if (value.TotalMinutes >= 1)
                {
                    _batchInterval = value; 
                    tboxInterval.Text = DateTime.Now.Date.Add(BatchInterval).ToString("HH:mm");
                }
            }
        }

		private TransparentPanel transparentPanel1;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.Label lblNotice;
		private System.Windows.Forms.Label label18;
		/// <summary>
		/// Setting true shows the propagate arrow and clears both combos, so the next vial's
		/// patient and catheter must be chosen fresh. Clearing the catheter combo runs its
		/// SelectedIndexChanged handler, which blanks LastVial.Catheter. Setting false hides the
		/// arrow and drops step1Vial.
		/// </summary>
		private bool propagateNextClick
		{
			get {return _propagateNextClick;}
			set
			{
				if (value)
				{
					_propagateNextClick = true;
					this.propagateArrow.Visible = true;
					this.comboBoxMHPatientID.SelectedIndex = -1;
					this.comboBoxMHPatientID.Text = "";
					this.comboBoxMHCatheter.SelectedIndex = -1;
					this.comboBoxMHCatheter.Text = "";
				}
				else
				{
					_propagateNextClick = false;
					this.propagateArrow.Visible = false;
					this.step1Vial = null;
				}
			}

		}

		/// <summary>
		/// Keep track of the current value in the udHours control.
		/// When it passes the limits of 11 or 12, change the AM/PM setting accordingly.
		/// </summary>
		private double LastHourValue = -1;

		private TransparentPanel transparentPanel4;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.Label label20;
		private TransparentPanel pnlInstructions;
		public ColoredButton btnFocus;
		private System.Windows.Forms.DateTimePicker dtPick;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.PictureBox pBoxVialType;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Vial state as it was when the dialog was filled; btnCancel_Click copies it back to
		/// formStatus, and SetVial updates its Status so a cancel keeps statuses reported in the
		/// meantime.
		/// </summary>
		private VialStatus[] vialSettingsAtEntry = new VialStatus[16];

		/// <summary>
		/// InitializeComponent must run before the loop, because the loop touches the vial controls
		/// it creates.
		/// </summary>
		public FormBatchAnalysesNew(FormInitial f)
		{
			InitialLocation = MILEDEX.Common.CommonConstants.DialogLocation;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Gives every snapshot slot an object to copy into and starts every vial's date at
			// today.
			for(int i = 0; i < vialSettingsAtEntry.Length; i ++)
			{
				vialSettingsAtEntry[i] = new VialStatus();
				GetVialStatusComponent(i + 1).VialDateTime = DateTime.Today;
			}

			frmInitial = f;
			frmInitial.SetFormAttributes(this);

			// Clicks on the form background, pnlMain or pnlInstructions move focus to btnOK, away
			// from any text box.
			this.udHours.ValueBox.LostFocus += new EventHandler(udHoursMinutes_LostFocus);
			this.udMinutes.ValueBox.LostFocus += new EventHandler(udHoursMinutes_LostFocus);
			Click += new EventHandler(FormBatchAnalysesNew_Click);
			pnlMain.Click += new EventHandler(FormBatchAnalysesNew_Click);
			pnlInstructions.Click += new EventHandler(FormBatchAnalysesNew_Click);
		}

		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormBatchAnalysesNew));
			this.vialStatus16 = new MILEDEX.WinCEControls.VialStatus();
			this.vialStatus15 = new MILEDEX.WinCEControls.VialStatus();
			this.vialStatus14 = new MILEDEX.WinCEControls.VialStatus();
			this.vialStatus13 = new MILEDEX.WinCEControls.VialStatus();
			this.vialStatus12 = new MILEDEX.WinCEControls.VialStatus();
			this.vialStatus11 = new MILEDEX.WinCEControls.VialStatus();
			this.vialStatus10 = new MILEDEX.WinCEControls.VialStatus();
			this.vialStatus9 = new MILEDEX.WinCEControls.VialStatus();
			this.vialStatus8 = new MILEDEX.WinCEControls.VialStatus();
			this.vialStatus7 = new MILEDEX.WinCEControls.VialStatus();
			this.vialStatus6 = new MILEDEX.WinCEControls.VialStatus();
			this.vialStatus5 = new MILEDEX.WinCEControls.VialStatus();
			this.vialStatus4 = new MILEDEX.WinCEControls.VialStatus();
			this.vialStatus3 = new MILEDEX.WinCEControls.VialStatus();
			this.vialStatus2 = new MILEDEX.WinCEControls.VialStatus();
			this.vialStatus1 = new MILEDEX.WinCEControls.VialStatus();
			this.label15 = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.txtVialID = new MILEDEX.WinCEControls.SIPTextBox();
			this.btnFocus = new MILEDEX.WinCEControls.ColoredButton();
			this.btnOK = new MILEDEX.WinCEControls.ColoredButton();
			this.lblVialID = new MILEDEX.WinCEControls.TransparentLabel();
			this.lblDate = new MILEDEX.WinCEControls.TransparentLabel();
			this.tboxTime = new MILEDEX.WinCEControls.SIPTextBox();
			this.lblTime = new MILEDEX.WinCEControls.TransparentLabel();
			this.lblCatheterDetailed = new MILEDEX.WinCEControls.TransparentLabel();
			this.pnlMain = new MILEDEX.WinCEControls.TransparentPanel();
			this.dtPick = new System.Windows.Forms.DateTimePicker();
			this.comboBoxMHCatheter = new FenmeLia.ComboBoxMH(this.components);
			this.comboBoxMHPatientID = new FenmeLia.ComboBoxMH(this.components);
			this.tboxInterval = new MILEDEX.WinCEControls.SIPTextBox();
			this.lblPatientDetailed = new MILEDEX.WinCEControls.TransparentLabel();
			this.lblInterval = new MILEDEX.WinCEControls.TransparentLabel();
			this.lblReagents = new MILEDEX.WinCEControls.TransparentLabel();
			this.pnlReagentIndicators = new MILEDEX.WinCEControls.TransparentPanel();
			this.reagentVialStatus6 = new MILEDEX.WinCEControls.ReagentVialStatus();
			this.reagentVialStatus5 = new MILEDEX.WinCEControls.ReagentVialStatus();
			this.reagentVialStatus3 = new MILEDEX.WinCEControls.ReagentVialStatus();
			this.reagentVialStatus4 = new MILEDEX.WinCEControls.ReagentVialStatus();
			this.reagentVialStatus2 = new MILEDEX.WinCEControls.ReagentVialStatus();
			this.reagentVialStatus1 = new MILEDEX.WinCEControls.ReagentVialStatus();
			this.pnlTime = new MILEDEX.WinCEControls.TransparentPanel();
			this.pnlAMPM = new System.Windows.Forms.Panel();
			this.rbPM = new System.Windows.Forms.RadioButton();
			this.rbAM = new System.Windows.Forms.RadioButton();
			this.coloredButton1 = new MILEDEX.WinCEControls.ColoredButton();
			this.btnTimeOK = new MILEDEX.WinCEControls.ColoredButton();
			this.udHours = new MILEDEX.WinCEControls.SIPNumUpDown();
			this.udMinutes = new MILEDEX.WinCEControls.SIPNumUpDown();
			this.transparentLabel16 = new MILEDEX.WinCEControls.TransparentLabel();
			this.lblHour = new MILEDEX.WinCEControls.TransparentLabel();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.lblHeader = new MILEDEX.WinCEControls.TransparentLabel();
			this.picArrow = new System.Windows.Forms.PictureBox();
			this.propagateArrow = new System.Windows.Forms.PictureBox();
			this.lblInstruction = new MILEDEX.WinCEControls.TransparentLabel();
			this.btnVialsOut = new MILEDEX.WinCEControls.ColoredButton();
			this.btnCheckBatch = new MILEDEX.WinCEControls.ColoredButton();
			this.lbCheckList = new System.Windows.Forms.ListBox();
			this.btnCloseCheckList = new MILEDEX.WinCEControls.ColoredButton();
			this.pnlInstructions = new MILEDEX.WinCEControls.TransparentPanel();
			this.transparentLabel3 = new MILEDEX.WinCEControls.TransparentLabel();
			this.transparentLabel4 = new MILEDEX.WinCEControls.TransparentLabel();
			this.transparentPanel3 = new MILEDEX.WinCEControls.TransparentPanel();
			this.transparentLabel6 = new MILEDEX.WinCEControls.TransparentLabel();
			this.transparentLabel5 = new MILEDEX.WinCEControls.TransparentLabel();
			this.btnCancel = new MILEDEX.WinCEControls.ColoredButton();
			this.btnClear = new MILEDEX.WinCEControls.ColoredButton();
			this.pnlVials = new MILEDEX.WinCEControls.TransparentPanel();
			this.transparentPanel4 = new MILEDEX.WinCEControls.TransparentPanel();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label19 = new System.Windows.Forms.Label();
			this.label20 = new System.Windows.Forms.Label();
			this.transparentPanel1 = new MILEDEX.WinCEControls.TransparentPanel();
			this.label8 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.label16 = new System.Windows.Forms.Label();
			this.label18 = new System.Windows.Forms.Label();
			this.pnl13141516 = new MILEDEX.WinCEControls.TransparentPanel();
			this.pnl5678 = new MILEDEX.WinCEControls.TransparentPanel();
			this.lblNotice = new System.Windows.Forms.Label();
			this.pBoxVialType = new System.Windows.Forms.PictureBox();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.pnlMain.SuspendLayout();
			this.pnlReagentIndicators.SuspendLayout();
			this.pnlTime.SuspendLayout();
			this.pnlAMPM.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picArrow)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.propagateArrow)).BeginInit();
			this.pnlInstructions.SuspendLayout();
			this.pnlVials.SuspendLayout();
			this.transparentPanel4.SuspendLayout();
			this.transparentPanel1.SuspendLayout();
			this.pnl13141516.SuspendLayout();
			this.pnl5678.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pBoxVialType)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// vialStatus16
			// 
			resources.ApplyResources(this.vialStatus16, "vialStatus16");
			this.vialStatus16.Active = false;
			this.vialStatus16.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(150)), ((System.Byte)(150)), ((System.Byte)(150)));
			this.vialStatus16.BatchVial = false;
			this.vialStatus16.Blink = false;
			this.vialStatus16.Caption = "";
			this.vialStatus16.Catheter = "";
			this.vialStatus16.Name = "vialStatus16";
			this.vialStatus16.PatientColor = System.Drawing.Color.Khaki;
			this.vialStatus16.Position = 1;
			this.vialStatus16.Silent = false;
			this.vialStatus16.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
			this.vialStatus16.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
			this.vialStatus16.VialID = "";
			this.vialStatus16.VialNr = 16;
			this.vialStatus16.Click += new System.EventHandler(this.vialStatus_Click);
			// 
			// vialStatus15
			// 
			resources.ApplyResources(this.vialStatus15, "vialStatus15");
			this.vialStatus15.Active = false;
			this.vialStatus15.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(150)), ((System.Byte)(150)), ((System.Byte)(150)));
			this.vialStatus15.BatchVial = false;
			this.vialStatus15.Blink = false;
			this.vialStatus15.Caption = "";
			this.vialStatus15.Catheter = "";
			this.vialStatus15.Name = "vialStatus15";
			this.vialStatus15.PatientColor = System.Drawing.Color.Khaki;
			this.vialStatus15.Position = 1;
			this.vialStatus15.Silent = false;
			this.vialStatus15.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
			this.vialStatus15.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
			this.vialStatus15.VialID = "";
			this.vialStatus15.VialNr = 15;
			this.vialStatus15.Click += new System.EventHandler(this.vialStatus_Click);
			// 
			// vialStatus14
			// 
			resources.ApplyResources(this.vialStatus14, "vialStatus14");
			this.vialStatus14.Active = false;
			this.vialStatus14.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(150)), ((System.Byte)(150)), ((System.Byte)(150)));
			this.vialStatus14.BatchVial = false;
			this.vialStatus14.Blink = false;
			this.vialStatus14.Caption = "";
			this.vialStatus14.Catheter = "";
			this.vialStatus14.Name = "vialStatus14";
			this.vialStatus14.PatientColor = System.Drawing.Color.Khaki;
			this.vialStatus14.Position = 1;
			this.vialStatus14.Silent = false;
			this.vialStatus14.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
			this.vialStatus14.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
			this.vialStatus14.VialID = "";
			this.vialStatus14.VialNr = 14;
			this.vialStatus14.Click += new System.EventHandler(this.vialStatus_Click);
			// 
			// vialStatus13
			// 
			resources.ApplyResources(this.vialStatus13, "vialStatus13");
			this.vialStatus13.Active = false;
			this.vialStatus13.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(150)), ((System.Byte)(150)), ((System.Byte)(150)));
			this.vialStatus13.BatchVial = false;
			this.vialStatus13.Blink = false;
			this.vialStatus13.Caption = "";
			this.vialStatus13.Catheter = "";
			this.vialStatus13.Name = "vialStatus13";
			this.vialStatus13.PatientColor = System.Drawing.Color.Khaki;
			this.vialStatus13.Position = 1;
			this.vialStatus13.Silent = false;
			this.vialStatus13.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
			this.vialStatus13.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
			this.vialStatus13.VialID = "";
			this.vialStatus13.VialNr = 13;
			this.vialStatus13.Click += new System.EventHandler(this.vialStatus_Click);
			// 
			// vialStatus12
			// 
			resources.ApplyResources(this.vialStatus12, "vialStatus12");
			this.vialStatus12.Active = false;
			this.vialStatus12.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(150)), ((System.Byte)(150)), ((System.Byte)(150)));
			this.vialStatus12.BatchVial = false;
			this.vialStatus12.Blink = false;
			this.vialStatus12.Caption = "";
			this.vialStatus12.Catheter = "";
			this.vialStatus12.Name = "vialStatus12";
			this.vialStatus12.PatientColor = System.Drawing.Color.Khaki;
			this.vialStatus12.Position = 1;
			this.vialStatus12.Silent = false;
			this.vialStatus12.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
			this.vialStatus12.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
			this.vialStatus12.VialID = "";
			this.vialStatus12.VialNr = 12;
			this.vialStatus12.Click += new System.EventHandler(this.vialStatus_Click);
			// 
			// vialStatus11
			// 
			resources.ApplyResources(this.vialStatus11, "vialStatus11");
			this.vialStatus11.Active = false;
			this.vialStatus11.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(150)), ((System.Byte)(150)), ((System.Byte)(150)));
			this.vialStatus11.BatchVial = false;
			this.vialStatus11.Blink = false;
			this.vialStatus11.Caption = "";
			this.vialStatus11.Catheter = "";
			this.vialStatus11.Name = "vialStatus11";
			this.vialStatus11.PatientColor = System.Drawing.Color.Khaki;
			this.vialStatus11.Position = 1;
			this.vialStatus11.Silent = false;
			this.vialStatus11.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
			this.vialStatus11.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
			this.vialStatus11.VialID = "";
			this.vialStatus11.VialNr = 11;
			this.vialStatus11.Click += new System.EventHandler(this.vialStatus_Click);
			// 
			// vialStatus10
			// 
			resources.ApplyResources(this.vialStatus10, "vialStatus10");
			this.vialStatus10.Active = false;
			this.vialStatus10.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(150)), ((System.Byte)(150)), ((System.Byte)(150)));
			this.vialStatus10.BatchVial = false;
			this.vialStatus10.Blink = false;
			this.vialStatus10.Caption = "";
			this.vialStatus10.Catheter = "";
			this.vialStatus10.Name = "vialStatus10";
			this.vialStatus10.PatientColor = System.Drawing.Color.Khaki;
			this.vialStatus10.Position = 1;
			this.vialStatus10.Silent = false;
			this.vialStatus10.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
			this.vialStatus10.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
			this.vialStatus10.VialID = "";
			this.vialStatus10.VialNr = 10;
			this.vialStatus10.Click += new System.EventHandler(this.vialStatus_Click);
			// 
			// vialStatus9
			// 
			resources.ApplyResources(this.vialStatus9, "vialStatus9");
			this.vialStatus9.Active = false;
			this.vialStatus9.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(150)), ((System.Byte)(150)), ((System.Byte)(150)));
			this.vialStatus9.BatchVial = false;
			this.vialStatus9.Blink = false;
			this.vialStatus9.Caption = "";
			this.vialStatus9.Catheter = "";
			this.vialStatus9.Name = "vialStatus9";
			this.vialStatus9.PatientColor = System.Drawing.Color.Khaki;
			this.vialStatus9.Position = 1;
			this.vialStatus9.Silent = false;
			this.vialStatus9.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
			this.vialStatus9.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
			this.vialStatus9.VialID = "";
			this.vialStatus9.VialNr = 9;
			this.vialStatus9.Click += new System.EventHandler(this.vialStatus_Click);
			// 
			// vialStatus8
			// 
			resources.ApplyResources(this.vialStatus8, "vialStatus8");
			this.vialStatus8.Active = false;
			this.vialStatus8.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(150)), ((System.Byte)(150)), ((System.Byte)(150)));
			this.vialStatus8.BatchVial = false;
			this.vialStatus8.Blink = false;
			this.vialStatus8.Caption = "";
			this.vialStatus8.Catheter = "";
			this.vialStatus8.Name = "vialStatus8";
			this.vialStatus8.PatientColor = System.Drawing.Color.Khaki;
			this.vialStatus8.Position = 1;
			this.vialStatus8.Silent = false;
			this.vialStatus8.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
			this.vialStatus8.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
			this.vialStatus8.VialID = "";
			this.vialStatus8.VialNr = 8;
			this.vialStatus8.Click += new System.EventHandler(this.vialStatus_Click);
			// 
			// vialStatus7
			// 
			resources.ApplyResources(this.vialStatus7, "vialStatus7");
			this.vialStatus7.Active = false;
			this.vialStatus7.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(150)), ((System.Byte)(150)), ((System.Byte)(150)));
			this.vialStatus7.BatchVial = false;
			this.vialStatus7.Blink = false;
			this.vialStatus7.Caption = "";
			this.vialStatus7.Catheter = "";
			this.vialStatus7.Name = "vialStatus7";
			this.vialStatus7.PatientColor = System.Drawing.Color.Khaki;
			this.vialStatus7.Position = 1;
			this.vialStatus7.Silent = false;
			this.vialStatus7.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
			this.vialStatus7.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
			this.vialStatus7.VialID = "";
			this.vialStatus7.VialNr = 7;
			this.vialStatus7.Click += new System.EventHandler(this.vialStatus_Click);
			// 
			// vialStatus6
			// 
			resources.ApplyResources(this.vialStatus6, "vialStatus6");
			this.vialStatus6.Active = false;
			this.vialStatus6.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(150)), ((System.Byte)(150)), ((System.Byte)(150)));
			this.vialStatus6.BatchVial = false;
			this.vialStatus6.Blink = false;
			this.vialStatus6.Caption = "";
			this.vialStatus6.Catheter = "";
			this.vialStatus6.Name = "vialStatus6";
			this.vialStatus6.PatientColor = System.Drawing.Color.Khaki;
			this.vialStatus6.Position = 1;
			this.vialStatus6.Silent = false;
			this.vialStatus6.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
			this.vialStatus6.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
			this.vialStatus6.VialID = "";
			this.vialStatus6.VialNr = 6;
			this.vialStatus6.Click += new System.EventHandler(this.vialStatus_Click);
			// 
			// vialStatus5
			// 
			resources.ApplyResources(this.vialStatus5, "vialStatus5");
			this.vialStatus5.Active = false;
			this.vialStatus5.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(150)), ((System.Byte)(150)), ((System.Byte)(150)));
			this.vialStatus5.BatchVial = false;
			this.vialStatus5.Blink = false;
			this.vialStatus5.Caption = "";
			this.vialStatus5.Catheter = "";
			this.vialStatus5.Name = "vialStatus5";
			this.vialStatus5.PatientColor = System.Drawing.Color.Khaki;
			this.vialStatus5.Position = 1;
			this.vialStatus5.Silent = false;
			this.vialStatus5.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
			this.vialStatus5.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
			this.vialStatus5.VialID = "";
			this.vialStatus5.VialNr = 5;
			this.vialStatus5.Click += new System.EventHandler(this.vialStatus_Click);
			// 
			// vialStatus4
			// 
			resources.ApplyResources(this.vialStatus4, "vialStatus4");
			this.vialStatus4.Active = false;
			this.vialStatus4.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(150)), ((System.Byte)(150)), ((System.Byte)(150)));
			this.vialStatus4.BatchVial = false;
			this.vialStatus4.Blink = false;
			this.vialStatus4.Caption = "";
			this.vialStatus4.Catheter = "";
			this.vialStatus4.Name = "vialStatus4";
			this.vialStatus4.PatientColor = System.Drawing.Color.Khaki;
			this.vialStatus4.Position = 1;
			this.vialStatus4.Silent = false;
			this.vialStatus4.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
			this.vialStatus4.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
			this.vialStatus4.VialID = "";
			this.vialStatus4.VialNr = 4;
			this.vialStatus4.Click += new System.EventHandler(this.vialStatus_Click);
			// 
			// vialStatus3
			// 
			resources.ApplyResources(this.vialStatus3, "vialStatus3");
			this.vialStatus3.Active = false;
			this.vialStatus3.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(150)), ((System.Byte)(150)), ((System.Byte)(150)));
			this.vialStatus3.BatchVial = false;
			this.vialStatus3.Blink = false;
			this.vialStatus3.Caption = "";
			this.vialStatus3.Catheter = "";
			this.vialStatus3.Name = "vialStatus3";
			this.vialStatus3.PatientColor = System.Drawing.Color.Khaki;
			this.vialStatus3.Position = 1;
			this.vialStatus3.Silent = false;
			this.vialStatus3.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
			this.vialStatus3.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
			this.vialStatus3.VialID = "";
			this.vialStatus3.VialNr = 3;
			this.vialStatus3.Click += new System.EventHandler(this.vialStatus_Click);
			// 
			// vialStatus2
			// 
			resources.ApplyResources(this.vialStatus2, "vialStatus2");
			this.vialStatus2.Active = false;
			this.vialStatus2.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(150)), ((System.Byte)(150)), ((System.Byte)(150)));
			this.vialStatus2.BatchVial = false;
			this.vialStatus2.Blink = false;
			this.vialStatus2.Caption = "";
			this.vialStatus2.Catheter = "";
			this.vialStatus2.Name = "vialStatus2";
			this.vialStatus2.PatientColor = System.Drawing.Color.Khaki;
			this.vialStatus2.Position = 1;
			this.vialStatus2.Silent = false;
			this.vialStatus2.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
			this.vialStatus2.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
			this.vialStatus2.VialID = "";
			this.vialStatus2.VialNr = 2;
			this.vialStatus2.Click += new System.EventHandler(this.vialStatus_Click);
			// 
			// vialStatus1
			// 
			resources.ApplyResources(this.vialStatus1, "vialStatus1");
			this.vialStatus1.Active = false;
			this.vialStatus1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(150)), ((System.Byte)(150)), ((System.Byte)(150)));
			this.vialStatus1.BatchVial = false;
			this.vialStatus1.Blink = false;
			this.vialStatus1.Caption = "";
			this.vialStatus1.Catheter = "";
			this.vialStatus1.Name = "vialStatus1";
			this.vialStatus1.PatientColor = System.Drawing.Color.Khaki;
			this.vialStatus1.Position = 1;
			this.vialStatus1.Silent = false;
			this.vialStatus1.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
			this.vialStatus1.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
			this.vialStatus1.VialID = "";
			this.vialStatus1.VialNr = 1;
			this.vialStatus1.Click += new System.EventHandler(this.vialStatus_Click);
			// 
			// label15
			// 
			resources.ApplyResources(this.label15, "label15");
			this.label15.ForeColor = System.Drawing.Color.White;
			this.label15.Name = "label15";
			// 
			// label14
			// 
			resources.ApplyResources(this.label14, "label14");
			this.label14.ForeColor = System.Drawing.Color.White;
			this.label14.Name = "label14";
			// 
			// label13
			// 
			resources.ApplyResources(this.label13, "label13");
			this.label13.ForeColor = System.Drawing.Color.White;
			this.label13.Name = "label13";
			// 
			// label12
			// 
			resources.ApplyResources(this.label12, "label12");
			this.label12.ForeColor = System.Drawing.Color.White;
			this.label12.Name = "label12";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.ForeColor = System.Drawing.Color.White;
			this.label7.Name = "label7";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.ForeColor = System.Drawing.Color.White;
			this.label6.Name = "label6";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.ForeColor = System.Drawing.Color.White;
			this.label5.Name = "label5";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.ForeColor = System.Drawing.Color.White;
			this.label4.Name = "label4";
			// 
			// txtVialID
			// 
			this.txtVialID.AcceptsTab = true;
			resources.ApplyResources(this.txtVialID, "txtVialID");
			this.txtVialID.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(248)), ((System.Byte)(248)), ((System.Byte)(248)));
			this.txtVialID.CassetteCodeScanProof = false;
			this.txtVialID.DiacriticCharacters = false;
			this.txtVialID.FolderProof = false;
			this.txtVialID.GreekCharacters = false;
			this.txtVialID.LastControl = null;
			this.txtVialID.Name = "txtVialID";
			this.txtVialID.NextControl = this.txtVialID;
			this.txtVialID.Numeric = false;
			this.txtVialID.RussianCharacters = false;
			this.txtVialID.UpperCase = false;
			this.txtVialID.Click += new System.EventHandler(this.txtVialID_Click);
			this.txtVialID.TextChanged += new System.EventHandler(this.txtVialID_TextChanged);
			this.txtVialID.LostFocus += new System.EventHandler(this.TxtVialID_LostFocus);
			// 
			// btnFocus
			// 
			resources.ApplyResources(this.btnFocus, "btnFocus");
			this.btnFocus.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(221)), ((System.Byte)(221)), ((System.Byte)(221)));
			this.btnFocus.BackColorControl = null;
			this.btnFocus.Blink = 0;
			this.btnFocus.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.btnFocus.LastControl = null;
			this.btnFocus.MultipleLines = false;
			this.btnFocus.Name = "btnFocus";
			this.btnFocus.NextControl = null;
			this.btnFocus.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnFocus.NormalImage")));
			this.btnFocus.PressedImage = ((System.Drawing.Image)(resources.GetObject("btnFocus.PressedImage")));
			this.btnFocus.RepeatKey = false;
			this.btnFocus.Transparent = true;
			this.btnFocus.Type = MILEDEX.WinCEControls.KeyType.Cancel;
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(221)), ((System.Byte)(221)), ((System.Byte)(221)));
			this.btnOK.BackColorControl = null;
			this.btnOK.Blink = 0;
			this.btnOK.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.btnOK.LastControl = null;
			this.btnOK.MultipleLines = false;
			this.btnOK.Name = "btnOK";
			this.btnOK.NextControl = null;
			this.btnOK.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnOK.NormalImage")));
			this.btnOK.PressedImage = ((System.Drawing.Image)(resources.GetObject("btnOK.PressedImage")));
			this.btnOK.RepeatKey = false;
			this.btnOK.Transparent = true;
			this.btnOK.Type = MILEDEX.WinCEControls.KeyType.OK;
			this.btnOK.Click += new System.EventHandler(this.BtnOK_Click);
			// 
			// lblVialID
			// 
			resources.ApplyResources(this.lblVialID, "lblVialID");
			this.lblVialID.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(248)), ((System.Byte)(248)), ((System.Byte)(248)));
			this.lblVialID.Blink = 0;
			this.lblVialID.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			this.lblVialID.FrameColor = System.Drawing.Color.Black;
			this.lblVialID.Framed = false;
			this.lblVialID.Name = "lblVialID";
			this.lblVialID.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.lblVialID.Transparent = false;
			// 
			// lblDate
			// 
			resources.ApplyResources(this.lblDate, "lblDate");
			this.lblDate.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(248)), ((System.Byte)(248)), ((System.Byte)(248)));
			this.lblDate.Blink = 0;
			this.lblDate.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			this.lblDate.FrameColor = System.Drawing.Color.Black;
			this.lblDate.Framed = false;
			this.lblDate.Name = "lblDate";
			this.lblDate.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.lblDate.Transparent = false;
			// 
			// tboxTime
			// 
			this.tboxTime.AcceptsTab = true;
			resources.ApplyResources(this.tboxTime, "tboxTime");
			this.tboxTime.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(248)), ((System.Byte)(248)), ((System.Byte)(248)));
			this.tboxTime.CassetteCodeScanProof = false;
			this.tboxTime.DiacriticCharacters = false;
			this.tboxTime.FolderProof = false;
			this.tboxTime.GreekCharacters = false;
			this.tboxTime.LastControl = null;
			this.tboxTime.Name = "tboxTime";
			this.tboxTime.NextControl = this.btnFocus;
			this.tboxTime.Numeric = false;
			this.tboxTime.ReadOnly = true;
			this.tboxTime.RussianCharacters = false;
			this.tboxTime.TabStop = false;
			this.tboxTime.UpperCase = false;
			this.tboxTime.MouseClick += new System.Windows.Forms.MouseEventHandler(this.tboxTime_MouseClick);
			this.tboxTime.GotFocus += new System.EventHandler(this.tboxTime_GotFocus);
			this.tboxTime.TextChanged += new System.EventHandler(this.tboxTime_TextChanged);
			// 
			// lblTime
			// 
			resources.ApplyResources(this.lblTime, "lblTime");
			this.lblTime.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(248)), ((System.Byte)(248)), ((System.Byte)(248)));
			this.lblTime.Blink = 0;
			this.lblTime.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			this.lblTime.FrameColor = System.Drawing.Color.Black;
			this.lblTime.Framed = false;
			this.lblTime.Name = "lblTime";
			this.lblTime.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.lblTime.Transparent = false;
			// 
			// lblCatheterDetailed
			// 
			resources.ApplyResources(this.lblCatheterDetailed, "lblCatheterDetailed");
			this.lblCatheterDetailed.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(248)), ((System.Byte)(248)), ((System.Byte)(248)));
			this.lblCatheterDetailed.Blink = 0;
			this.lblCatheterDetailed.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			this.lblCatheterDetailed.FrameColor = System.Drawing.Color.Black;
			this.lblCatheterDetailed.Framed = false;
			this.lblCatheterDetailed.Name = "lblCatheterDetailed";
			this.lblCatheterDetailed.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.lblCatheterDetailed.Transparent = false;
			// 
			// pnlMain
			// 
			resources.ApplyResources(this.pnlMain, "pnlMain");
			this.pnlMain.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(248)), ((System.Byte)(248)), ((System.Byte)(248)));
			this.pnlMain.Controls.Add(this.tboxTime);
			this.pnlMain.Controls.Add(this.dtPick);
			this.pnlMain.Controls.Add(this.lblTime);
			this.pnlMain.Controls.Add(this.lblDate);
			this.pnlMain.Controls.Add(this.comboBoxMHCatheter);
			this.pnlMain.Controls.Add(this.comboBoxMHPatientID);
			this.pnlMain.Controls.Add(this.tboxInterval);
			this.pnlMain.Controls.Add(this.txtVialID);
			this.pnlMain.Controls.Add(this.lblPatientDetailed);
			this.pnlMain.Controls.Add(this.lblCatheterDetailed);
			this.pnlMain.Controls.Add(this.lblVialID);
			this.pnlMain.Controls.Add(this.lblInterval);
			this.pnlMain.Controls.Add(this.lblReagents);
			this.pnlMain.Controls.Add(this.pnlReagentIndicators);
			this.pnlMain.Frame = MILEDEX.WinCEControls.FrameType.None;
			this.pnlMain.Framed = false;
			this.pnlMain.Name = "pnlMain";
			this.pnlMain.PenColor = System.Drawing.Color.Black;
			this.pnlMain.Transparent = false;
			this.pnlMain.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormBatchAnalysesNew_MouseDown);
			// 
			// dtPick
			// 
			resources.ApplyResources(this.dtPick, "dtPick");
			this.dtPick.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtPick.MaxDate = new System.DateTime(2109, 8, 12, 0, 0, 0, 0);
			this.dtPick.MinDate = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
			this.dtPick.Name = "dtPick";
			this.dtPick.ValueChanged += new System.EventHandler(this.dtPick_ValueChanged);
			// 
			// comboBoxMHCatheter
			// 
			resources.ApplyResources(this.comboBoxMHCatheter, "comboBoxMHCatheter");
			this.comboBoxMHCatheter.BorderColor = System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(153)), ((System.Byte)(153)));
			this.comboBoxMHCatheter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.comboBoxMHCatheter.DownArrow = true;
			this.comboBoxMHCatheter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxMHCatheter.FormattingEnabled = true;
			this.comboBoxMHCatheter.Indicator = MILEDEX.WinCEControls.IndicatorEnum.None;
			this.comboBoxMHCatheter.MarkedIndex = -1;
			this.comboBoxMHCatheter.Name = "comboBoxMHCatheter";
			this.comboBoxMHCatheter.Silent = true;
			this.comboBoxMHCatheter.SelectedIndexChanged += new System.EventHandler(this.comboBoxMHCatheter_SelectedIndexChanged);
			// 
			// comboBoxMHPatientID
			// 
			resources.ApplyResources(this.comboBoxMHPatientID, "comboBoxMHPatientID");
			this.comboBoxMHPatientID.BorderColor = System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(153)), ((System.Byte)(153)));
			this.comboBoxMHPatientID.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.comboBoxMHPatientID.DownArrow = true;
			this.comboBoxMHPatientID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxMHPatientID.FormattingEnabled = true;
			this.comboBoxMHPatientID.Indicator = MILEDEX.WinCEControls.IndicatorEnum.None;
			this.comboBoxMHPatientID.Items.AddRange(new object[] {
										resources.GetString("comboBoxMHPatientID.Items")});
			this.comboBoxMHPatientID.MarkedIndex = -1;
			this.comboBoxMHPatientID.Name = "comboBoxMHPatientID";
			this.comboBoxMHPatientID.Silent = true;
			this.comboBoxMHPatientID.SelectedIndexChanged += new System.EventHandler(this.comboBoxMHPatientID_SelectedIndexChanged);
			// 
			// tboxInterval
			// 
			this.tboxInterval.AcceptsTab = true;
			resources.ApplyResources(this.tboxInterval, "tboxInterval");
			this.tboxInterval.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(248)), ((System.Byte)(248)), ((System.Byte)(248)));
			this.tboxInterval.CassetteCodeScanProof = false;
			this.tboxInterval.DiacriticCharacters = false;
			this.tboxInterval.FolderProof = false;
			this.tboxInterval.GreekCharacters = false;
			this.tboxInterval.LastControl = null;
			this.tboxInterval.Name = "tboxInterval";
			this.tboxInterval.NextControl = this.btnFocus;
			this.tboxInterval.Numeric = false;
			this.tboxInterval.ReadOnly = true;
			this.tboxInterval.RussianCharacters = false;
			this.tboxInterval.TabStop = false;
			this.tboxInterval.UpperCase = false;
			this.tboxInterval.MouseClick += new System.Windows.Forms.MouseEventHandler(this.tboxInterval_MouseClick);
			this.tboxInterval.GotFocus += new System.EventHandler(this.tboxInterval_GotFocus);
			// 
			// lblPatientDetailed
			// 
			resources.ApplyResources(this.lblPatientDetailed, "lblPatientDetailed");
			this.lblPatientDetailed.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(248)), ((System.Byte)(248)), ((System.Byte)(248)));
			this.lblPatientDetailed.Blink = 0;
			this.lblPatientDetailed.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			this.lblPatientDetailed.FrameColor = System.Drawing.Color.Black;
			this.lblPatientDetailed.Framed = false;
			this.lblPatientDetailed.Name = "lblPatientDetailed";
			this.lblPatientDetailed.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.lblPatientDetailed.Transparent = false;
			// 
			// lblInterval
			// 
			resources.ApplyResources(this.lblInterval, "lblInterval");
			this.lblInterval.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(248)), ((System.Byte)(248)), ((System.Byte)(248)));
			this.lblInterval.Blink = 0;
			this.lblInterval.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			this.lblInterval.FrameColor = System.Drawing.Color.Black;
			this.lblInterval.Framed = false;
			this.lblInterval.Name = "lblInterval";
			this.lblInterval.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.lblInterval.Transparent = false;
			// 
			// lblReagents
			// 
			resources.ApplyResources(this.lblReagents, "lblReagents");
			this.lblReagents.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(248)), ((System.Byte)(248)), ((System.Byte)(248)));
			this.lblReagents.Blink = 0;
			this.lblReagents.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			this.lblReagents.FrameColor = System.Drawing.Color.Black;
			this.lblReagents.Framed = false;
			this.lblReagents.Name = "lblReagents";
			this.lblReagents.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.lblReagents.Transparent = false;
			// 
			// pnlReagentIndicators
			// 
			resources.ApplyResources(this.pnlReagentIndicators, "pnlReagentIndicators");
			this.pnlReagentIndicators.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(203)), ((System.Byte)(203)), ((System.Byte)(203)));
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
			this.reagentVialStatus6.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(203)), ((System.Byte)(203)), ((System.Byte)(203)));
			this.reagentVialStatus6.Blink = false;
			this.reagentVialStatus6.LinearityInterval = MILEDEX.WinCEControls.LinearityIntervalEnum.Normal;
			this.reagentVialStatus6.Name = "reagentVialStatus6";
			this.reagentVialStatus6.Position = ((System.Byte)(0));
			this.reagentVialStatus6.ReagentType = MILEDEX.WinCEControls.EnumReagentType.Urea;
			this.reagentVialStatus6.Remaining = MILEDEX.WinCEControls.RemainingReagentEnum.Full;
			this.reagentVialStatus6.Silent = false;
			this.reagentVialStatus6.Status = MILEDEX.WinCEControls.ReagentStatus.FullyCalibrated;
			this.reagentVialStatus6.OnClick += new MILEDEX.WinCEControls.OnClickDelegate(this.reagentVialStatus6_OnClick);
			// 
			// reagentVialStatus5
			// 
			resources.ApplyResources(this.reagentVialStatus5, "reagentVialStatus5");
			this.reagentVialStatus5.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(203)), ((System.Byte)(203)), ((System.Byte)(203)));
			this.reagentVialStatus5.Blink = false;
			this.reagentVialStatus5.LinearityInterval = MILEDEX.WinCEControls.LinearityIntervalEnum.Normal;
			this.reagentVialStatus5.Name = "reagentVialStatus5";
			this.reagentVialStatus5.Position = ((System.Byte)(0));
			this.reagentVialStatus5.ReagentType = MILEDEX.WinCEControls.EnumReagentType.Glutamate;
			this.reagentVialStatus5.Remaining = MILEDEX.WinCEControls.RemainingReagentEnum.Full;
			this.reagentVialStatus5.Silent = false;
			this.reagentVialStatus5.Status = MILEDEX.WinCEControls.ReagentStatus.FullyCalibrated;
			this.reagentVialStatus5.OnClick += new MILEDEX.WinCEControls.OnClickDelegate(this.reagentVialStatus5_OnClick);
			// 
			// reagentVialStatus3
			// 
			resources.ApplyResources(this.reagentVialStatus3, "reagentVialStatus3");
			this.reagentVialStatus3.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(203)), ((System.Byte)(203)), ((System.Byte)(203)));
			this.reagentVialStatus3.Blink = false;
			this.reagentVialStatus3.LinearityInterval = MILEDEX.WinCEControls.LinearityIntervalEnum.Normal;
			this.reagentVialStatus3.Name = "reagentVialStatus3";
			this.reagentVialStatus3.Position = ((System.Byte)(0));
			this.reagentVialStatus3.ReagentType = MILEDEX.WinCEControls.EnumReagentType.Pyruvate;
			this.reagentVialStatus3.Remaining = MILEDEX.WinCEControls.RemainingReagentEnum.Full;
			this.reagentVialStatus3.Silent = false;
			this.reagentVialStatus3.Status = MILEDEX.WinCEControls.ReagentStatus.FullyCalibrated;
			this.reagentVialStatus3.OnClick += new MILEDEX.WinCEControls.OnClickDelegate(this.reagentVialStatus3_OnClick);
			// 
			// reagentVialStatus4
			// 
			resources.ApplyResources(this.reagentVialStatus4, "reagentVialStatus4");
			this.reagentVialStatus4.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(203)), ((System.Byte)(203)), ((System.Byte)(203)));
			this.reagentVialStatus4.Blink = false;
			this.reagentVialStatus4.LinearityInterval = MILEDEX.WinCEControls.LinearityIntervalEnum.Normal;
			this.reagentVialStatus4.Name = "reagentVialStatus4";
			this.reagentVialStatus4.Position = ((System.Byte)(0));
			this.reagentVialStatus4.ReagentType = MILEDEX.WinCEControls.EnumReagentType.Glycerol;
			this.reagentVialStatus4.Remaining = MILEDEX.WinCEControls.RemainingReagentEnum.Full;
			this.reagentVialStatus4.Silent = false;
			this.reagentVialStatus4.Status = MILEDEX.WinCEControls.ReagentStatus.FullyCalibrated;
			this.reagentVialStatus4.OnClick += new MILEDEX.WinCEControls.OnClickDelegate(this.reagentVialStatus4_OnClick);
			// 
			// reagentVialStatus2
			// 
			resources.ApplyResources(this.reagentVialStatus2, "reagentVialStatus2");
			this.reagentVialStatus2.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(203)), ((System.Byte)(203)), ((System.Byte)(203)));
			this.reagentVialStatus2.Blink = false;
			this.reagentVialStatus2.LinearityInterval = MILEDEX.WinCEControls.LinearityIntervalEnum.Normal;
			this.reagentVialStatus2.Name = "reagentVialStatus2";
			this.reagentVialStatus2.Position = ((System.Byte)(0));
			this.reagentVialStatus2.ReagentType = MILEDEX.WinCEControls.EnumReagentType.Lactate;
			this.reagentVialStatus2.Remaining = MILEDEX.WinCEControls.RemainingReagentEnum.Full;
			this.reagentVialStatus2.Silent = false;
			this.reagentVialStatus2.Status = MILEDEX.WinCEControls.ReagentStatus.FullyCalibrated;
			this.reagentVialStatus2.OnClick += new MILEDEX.WinCEControls.OnClickDelegate(this.reagentVialStatus2_OnClick);
			// 
			// reagentVialStatus1
			// 
			resources.ApplyResources(this.reagentVialStatus1, "reagentVialStatus1");
			this.reagentVialStatus1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(203)), ((System.Byte)(203)), ((System.Byte)(203)));
			this.reagentVialStatus1.Blink = false;
			this.reagentVialStatus1.LinearityInterval = MILEDEX.WinCEControls.LinearityIntervalEnum.Normal;
			this.reagentVialStatus1.Name = "reagentVialStatus1";
			this.reagentVialStatus1.Position = ((System.Byte)(0));
			this.reagentVialStatus1.ReagentType = MILEDEX.WinCEControls.EnumReagentType.Glucose;
			this.reagentVialStatus1.Remaining = MILEDEX.WinCEControls.RemainingReagentEnum.Full;
			this.reagentVialStatus1.Silent = false;
			this.reagentVialStatus1.Status = MILEDEX.WinCEControls.ReagentStatus.FullyCalibrated;
			this.reagentVialStatus1.OnClick += new MILEDEX.WinCEControls.OnClickDelegate(this.reagentVialStatus1_OnClick);
			// 
			// pnlTime
			// 
			resources.ApplyResources(this.pnlTime, "pnlTime");
			this.pnlTime.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			this.pnlTime.Controls.Add(this.pnlAMPM);
			this.pnlTime.Controls.Add(this.coloredButton1);
			this.pnlTime.Controls.Add(this.btnTimeOK);
			this.pnlTime.Controls.Add(this.transparentLabel16);
			this.pnlTime.Controls.Add(this.lblHour);
			this.pnlTime.Controls.Add(this.udMinutes);
			this.pnlTime.Controls.Add(this.udHours);
			this.pnlTime.Frame = MILEDEX.WinCEControls.FrameType.Box;
			this.pnlTime.Framed = true;
			this.pnlTime.Name = "pnlTime";
			this.pnlTime.PenColor = System.Drawing.Color.Black;
			this.pnlTime.Transparent = false;
			// 
			// pnlAMPM
			// 
			resources.ApplyResources(this.pnlAMPM, "pnlAMPM");
			this.pnlAMPM.BackColor = System.Drawing.Color.Gray;
			this.pnlAMPM.Controls.Add(this.rbPM);
			this.pnlAMPM.Controls.Add(this.rbAM);
			this.pnlAMPM.Name = "pnlAMPM";
			// 
			// rbPM
			// 
			resources.ApplyResources(this.rbPM, "rbPM");
			this.rbPM.Name = "rbPM";
			// 
			// rbAM
			// 
			resources.ApplyResources(this.rbAM, "rbAM");
			this.rbAM.Checked = true;
			this.rbAM.Name = "rbAM";
			this.rbAM.TabStop = true;
			// 
			// coloredButton1
			// 
			resources.ApplyResources(this.coloredButton1, "coloredButton1");
			this.coloredButton1.BackColorControl = null;
			this.coloredButton1.Blink = 0;
			this.coloredButton1.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.coloredButton1.LastControl = null;
			this.coloredButton1.MultipleLines = false;
			this.coloredButton1.Name = "coloredButton1";
			this.coloredButton1.NextControl = null;
			this.coloredButton1.NormalImage = null;
			this.coloredButton1.PressedImage = null;
			this.coloredButton1.RepeatKey = false;
			this.coloredButton1.Transparent = false;
			this.coloredButton1.Type = MILEDEX.WinCEControls.KeyType.Cancel;
			this.coloredButton1.Click += new System.EventHandler(this.coloredButton1_Click);
			// 
			// btnTimeOK
			// 
			resources.ApplyResources(this.btnTimeOK, "btnTimeOK");
			this.btnTimeOK.BackColorControl = null;
			this.btnTimeOK.Blink = 0;
			this.btnTimeOK.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.btnTimeOK.LastControl = null;
			this.btnTimeOK.MultipleLines = false;
			this.btnTimeOK.Name = "btnTimeOK";
			this.btnTimeOK.NextControl = this.udHours;
			this.btnTimeOK.NormalImage = null;
			this.btnTimeOK.PressedImage = null;
			this.btnTimeOK.RepeatKey = false;
			this.btnTimeOK.Transparent = false;
			this.btnTimeOK.Type = MILEDEX.WinCEControls.KeyType.OK;
			this.btnTimeOK.Click += new System.EventHandler(this.btnTimeOK_Click);
			// 
			// udHours
			// 
			resources.ApplyResources(this.udHours, "udHours");
			this.udHours.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			this.udHours.ForeColor = System.Drawing.Color.Black;
			this.udHours.Maximum = 23;
			this.udHours.MaxLength = 2;
			this.udHours.Minimum = 0;
			this.udHours.Name = "udHours";
			this.udHours.NextControl = this.udMinutes;
			this.udHours.ReadOnly = false;
			this.udHours.RollOver = true;
			this.udHours.UseBitmap = true;
			this.udHours.Value = 0;
			this.udHours.ValueChanged += new System.EventHandler(this.udHours_ValueChanged);
			// 
			// udMinutes
			// 
			resources.ApplyResources(this.udMinutes, "udMinutes");
			this.udMinutes.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			this.udMinutes.ForeColor = System.Drawing.Color.Black;
			this.udMinutes.Maximum = 59;
			this.udMinutes.MaxLength = 2;
			this.udMinutes.Minimum = 0;
			this.udMinutes.Name = "udMinutes";
			this.udMinutes.NextControl = this.btnTimeOK;
			this.udMinutes.ReadOnly = false;
			this.udMinutes.RollOver = true;
			this.udMinutes.UseBitmap = true;
			this.udMinutes.Value = 0;
			// 
			// transparentLabel16
			// 
			resources.ApplyResources(this.transparentLabel16, "transparentLabel16");
			this.transparentLabel16.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			this.transparentLabel16.Blink = 0;
			this.transparentLabel16.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(221)), ((System.Byte)(221)), ((System.Byte)(221)));
			this.transparentLabel16.FrameColor = System.Drawing.Color.Black;
			this.transparentLabel16.Framed = false;
			this.transparentLabel16.Name = "transparentLabel16";
			this.transparentLabel16.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.transparentLabel16.Transparent = true;
			// 
			// lblHour
			// 
			resources.ApplyResources(this.lblHour, "lblHour");
			this.lblHour.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			this.lblHour.Blink = 0;
			this.lblHour.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(221)), ((System.Byte)(221)), ((System.Byte)(221)));
			this.lblHour.FrameColor = System.Drawing.Color.Black;
			this.lblHour.Framed = false;
			this.lblHour.Name = "lblHour";
			this.lblHour.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.lblHour.Transparent = true;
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
			// lblHeader
			// 
			resources.ApplyResources(this.lblHeader, "lblHeader");
			this.lblHeader.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(221)), ((System.Byte)(221)), ((System.Byte)(221)));
			this.lblHeader.Blink = 0;
			this.lblHeader.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			this.lblHeader.FrameColor = System.Drawing.Color.Black;
			this.lblHeader.Framed = false;
			this.lblHeader.Name = "lblHeader";
			this.lblHeader.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.lblHeader.Transparent = false;
			// 
			// picArrow
			// 
			resources.ApplyResources(this.picArrow, "picArrow");
			this.picArrow.Name = "picArrow";
			this.picArrow.TabStop = false;
			// 
			// propagateArrow
			// 
			resources.ApplyResources(this.propagateArrow, "propagateArrow");
			this.propagateArrow.Name = "propagateArrow";
			this.propagateArrow.TabStop = false;
			// 
			// lblInstruction
			// 
			resources.ApplyResources(this.lblInstruction, "lblInstruction");
			this.lblInstruction.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(248)), ((System.Byte)(248)), ((System.Byte)(248)));
			this.lblInstruction.Blink = 0;
			this.lblInstruction.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			this.lblInstruction.FrameColor = System.Drawing.Color.Black;
			this.lblInstruction.Framed = false;
			this.lblInstruction.Name = "lblInstruction";
			this.lblInstruction.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.lblInstruction.Transparent = false;
			this.lblInstruction.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormBatchAnalysesNew_MouseDown);
			// 
			// btnVialsOut
			// 
			resources.ApplyResources(this.btnVialsOut, "btnVialsOut");
			this.btnVialsOut.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(221)), ((System.Byte)(221)), ((System.Byte)(221)));
			this.btnVialsOut.BackColorControl = null;
			this.btnVialsOut.Blink = 0;
			this.btnVialsOut.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.btnVialsOut.LastControl = null;
			this.btnVialsOut.MultipleLines = false;
			this.btnVialsOut.Name = "btnVialsOut";
			this.btnVialsOut.NextControl = null;
			this.btnVialsOut.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnVialsOut.NormalImage")));
			this.btnVialsOut.PressedImage = ((System.Drawing.Image)(resources.GetObject("btnVialsOut.PressedImage")));
			this.btnVialsOut.RepeatKey = false;
			this.btnVialsOut.Transparent = true;
			this.btnVialsOut.Type = MILEDEX.WinCEControls.KeyType.Cancel;
			this.btnVialsOut.Click += new System.EventHandler(this.btnVialsOut_Click);
			// 
			// btnCheckBatch
			// 
			resources.ApplyResources(this.btnCheckBatch, "btnCheckBatch");
			this.btnCheckBatch.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(221)), ((System.Byte)(221)), ((System.Byte)(221)));
			this.btnCheckBatch.BackColorControl = null;
			this.btnCheckBatch.Blink = 0;
			this.btnCheckBatch.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.btnCheckBatch.LastControl = null;
			this.btnCheckBatch.MultipleLines = false;
			this.btnCheckBatch.Name = "btnCheckBatch";
			this.btnCheckBatch.NextControl = null;
			this.btnCheckBatch.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnCheckBatch.NormalImage")));
			this.btnCheckBatch.PressedImage = ((System.Drawing.Image)(resources.GetObject("btnCheckBatch.PressedImage")));
			this.btnCheckBatch.RepeatKey = false;
			this.btnCheckBatch.Transparent = true;
			this.btnCheckBatch.Type = MILEDEX.WinCEControls.KeyType.Cancel;
			this.btnCheckBatch.Click += new System.EventHandler(this.btnCheckBatch_Click);
			// 
			// lbCheckList
			// 
			resources.ApplyResources(this.lbCheckList, "lbCheckList");
			this.lbCheckList.Items.AddRange(new object[] {
								resources.GetString("lbCheckList.Items"),
								resources.GetString("lbCheckList.Items1"),
								resources.GetString("lbCheckList.Items2"),
								resources.GetString("lbCheckList.Items3"),
								resources.GetString("lbCheckList.Items4"),
								resources.GetString("lbCheckList.Items5"),
								resources.GetString("lbCheckList.Items6"),
								resources.GetString("lbCheckList.Items7"),
								resources.GetString("lbCheckList.Items8"),
								resources.GetString("lbCheckList.Items9"),
								resources.GetString("lbCheckList.Items10"),
								resources.GetString("lbCheckList.Items11"),
								resources.GetString("lbCheckList.Items12"),
								resources.GetString("lbCheckList.Items13"),
								resources.GetString("lbCheckList.Items14"),
								resources.GetString("lbCheckList.Items15"),
								resources.GetString("lbCheckList.Items16")});
			this.lbCheckList.Name = "lbCheckList";
			this.lbCheckList.SelectedIndexChanged += new System.EventHandler(this.lbCheckList_SelectedIndexChanged);
			// 
			// btnCloseCheckList
			// 
			resources.ApplyResources(this.btnCloseCheckList, "btnCloseCheckList");
			this.btnCloseCheckList.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(221)), ((System.Byte)(221)), ((System.Byte)(221)));
			this.btnCloseCheckList.BackColorControl = null;
			this.btnCloseCheckList.Blink = 0;
			this.btnCloseCheckList.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.btnCloseCheckList.LastControl = null;
			this.btnCloseCheckList.MultipleLines = false;
			this.btnCloseCheckList.Name = "btnCloseCheckList";
			this.btnCloseCheckList.NextControl = null;
			this.btnCloseCheckList.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnCloseCheckList.NormalImage")));
			this.btnCloseCheckList.PressedImage = ((System.Drawing.Image)(resources.GetObject("btnCloseCheckList.PressedImage")));
			this.btnCloseCheckList.RepeatKey = false;
			this.btnCloseCheckList.Transparent = true;
			this.btnCloseCheckList.Type = MILEDEX.WinCEControls.KeyType.Cancel;
			this.btnCloseCheckList.Click += new System.EventHandler(this.btnCloseCheckList_Click);
			// 
			// pnlInstructions
			// 
			resources.ApplyResources(this.pnlInstructions, "pnlInstructions");
			this.pnlInstructions.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(248)), ((System.Byte)(248)), ((System.Byte)(248)));
			this.pnlInstructions.Controls.Add(this.transparentLabel3);
			this.pnlInstructions.Controls.Add(this.transparentLabel4);
			this.pnlInstructions.Controls.Add(this.transparentPanel3);
			this.pnlInstructions.Controls.Add(this.transparentLabel6);
			this.pnlInstructions.Controls.Add(this.transparentLabel5);
			this.pnlInstructions.Controls.Add(this.lblInstruction);
			this.pnlInstructions.Frame = MILEDEX.WinCEControls.FrameType.Box;
			this.pnlInstructions.Framed = true;
			this.pnlInstructions.Name = "pnlInstructions";
			this.pnlInstructions.PenColor = System.Drawing.Color.FromArgb(((System.Byte)(178)), ((System.Byte)(178)), ((System.Byte)(178)));
			this.pnlInstructions.Transparent = false;
			// 
			// transparentLabel3
			// 
			resources.ApplyResources(this.transparentLabel3, "transparentLabel3");
			this.transparentLabel3.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(248)), ((System.Byte)(248)), ((System.Byte)(248)));
			this.transparentLabel3.Blink = 0;
			this.transparentLabel3.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			this.transparentLabel3.FrameColor = System.Drawing.Color.Black;
			this.transparentLabel3.Framed = false;
			this.transparentLabel3.Name = "transparentLabel3";
			this.transparentLabel3.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.transparentLabel3.Transparent = false;
			this.transparentLabel3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormBatchAnalysesNew_MouseDown);
			// 
			// transparentLabel4
			// 
			resources.ApplyResources(this.transparentLabel4, "transparentLabel4");
			this.transparentLabel4.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(248)), ((System.Byte)(248)), ((System.Byte)(248)));
			this.transparentLabel4.Blink = 0;
			this.transparentLabel4.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			this.transparentLabel4.FrameColor = System.Drawing.Color.Black;
			this.transparentLabel4.Framed = false;
			this.transparentLabel4.Name = "transparentLabel4";
			this.transparentLabel4.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.transparentLabel4.Transparent = false;
			this.transparentLabel4.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormBatchAnalysesNew_MouseDown);
			// 
			// transparentPanel3
			// 
			resources.ApplyResources(this.transparentPanel3, "transparentPanel3");
			this.transparentPanel3.Frame = MILEDEX.WinCEControls.FrameType.Box;
			this.transparentPanel3.Framed = true;
			this.transparentPanel3.Name = "transparentPanel3";
			this.transparentPanel3.PenColor = System.Drawing.Color.FromArgb(((System.Byte)(178)), ((System.Byte)(178)), ((System.Byte)(178)));
			this.transparentPanel3.Transparent = false;
			// 
			// transparentLabel6
			// 
			resources.ApplyResources(this.transparentLabel6, "transparentLabel6");
			this.transparentLabel6.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(248)), ((System.Byte)(248)), ((System.Byte)(248)));
			this.transparentLabel6.Blink = 0;
			this.transparentLabel6.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			this.transparentLabel6.FrameColor = System.Drawing.Color.Black;
			this.transparentLabel6.Framed = false;
			this.transparentLabel6.Name = "transparentLabel6";
			this.transparentLabel6.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.transparentLabel6.Transparent = false;
			this.transparentLabel6.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormBatchAnalysesNew_MouseDown);
			// 
			// transparentLabel5
			// 
			resources.ApplyResources(this.transparentLabel5, "transparentLabel5");
			this.transparentLabel5.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(248)), ((System.Byte)(248)), ((System.Byte)(248)));
			this.transparentLabel5.Blink = 0;
			this.transparentLabel5.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			this.transparentLabel5.FrameColor = System.Drawing.Color.Black;
			this.transparentLabel5.Framed = false;
			this.transparentLabel5.Name = "transparentLabel5";
			this.transparentLabel5.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.transparentLabel5.Transparent = false;
			this.transparentLabel5.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormBatchAnalysesNew_MouseDown);
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(221)), ((System.Byte)(221)), ((System.Byte)(221)));
			this.btnCancel.BackColorControl = null;
			this.btnCancel.Blink = 0;
			this.btnCancel.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.btnCancel.LastControl = null;
			this.btnCancel.MultipleLines = false;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.NextControl = null;
			this.btnCancel.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.NormalImage")));
			this.btnCancel.PressedImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.PressedImage")));
			this.btnCancel.RepeatKey = false;
			this.btnCancel.Transparent = true;
			this.btnCancel.Type = MILEDEX.WinCEControls.KeyType.Cancel;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnClear
			// 
			resources.ApplyResources(this.btnClear, "btnClear");
			this.btnClear.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(221)), ((System.Byte)(221)), ((System.Byte)(221)));
			this.btnClear.BackColorControl = null;
			this.btnClear.Blink = 0;
			this.btnClear.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.btnClear.LastControl = null;
			this.btnClear.MultipleLines = false;
			this.btnClear.Name = "btnClear";
			this.btnClear.NextControl = null;
			this.btnClear.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnClear.NormalImage")));
			this.btnClear.PressedImage = ((System.Drawing.Image)(resources.GetObject("btnClear.PressedImage")));
			this.btnClear.RepeatKey = false;
			this.btnClear.Transparent = true;
			this.btnClear.Type = MILEDEX.WinCEControls.KeyType.Cancel;
			this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
			// 
			// pnlVials
			// 
			resources.ApplyResources(this.pnlVials, "pnlVials");
			this.pnlVials.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(203)), ((System.Byte)(203)), ((System.Byte)(203)));
			this.pnlVials.Controls.Add(this.propagateArrow);
			this.pnlVials.Controls.Add(this.transparentPanel4);
			this.pnlVials.Controls.Add(this.transparentPanel1);
			this.pnlVials.Controls.Add(this.pnl13141516);
			this.pnlVials.Controls.Add(this.picArrow);
			this.pnlVials.Controls.Add(this.vialStatus11);
			this.pnlVials.Controls.Add(this.vialStatus10);
			this.pnlVials.Controls.Add(this.vialStatus6);
			this.pnlVials.Controls.Add(this.vialStatus5);
			this.pnlVials.Controls.Add(this.vialStatus4);
			this.pnlVials.Controls.Add(this.vialStatus3);
			this.pnlVials.Controls.Add(this.vialStatus2);
			this.pnlVials.Controls.Add(this.vialStatus1);
			this.pnlVials.Controls.Add(this.vialStatus9);
			this.pnlVials.Controls.Add(this.vialStatus8);
			this.pnlVials.Controls.Add(this.vialStatus7);
			this.pnlVials.Controls.Add(this.vialStatus16);
			this.pnlVials.Controls.Add(this.vialStatus15);
			this.pnlVials.Controls.Add(this.vialStatus14);
			this.pnlVials.Controls.Add(this.vialStatus13);
			this.pnlVials.Controls.Add(this.vialStatus12);
			this.pnlVials.Controls.Add(this.pnl5678);
			this.pnlVials.Frame = MILEDEX.WinCEControls.FrameType.None;
			this.pnlVials.Framed = false;
			this.pnlVials.Name = "pnlVials";
			this.pnlVials.PenColor = System.Drawing.Color.Black;
			this.pnlVials.Transparent = false;
			this.pnlVials.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormBatchAnalysesNew_MouseDown);
			// 
			// transparentPanel4
			// 
			resources.ApplyResources(this.transparentPanel4, "transparentPanel4");
			this.transparentPanel4.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(150)), ((System.Byte)(150)), ((System.Byte)(150)));
			this.transparentPanel4.Controls.Add(this.label2);
			this.transparentPanel4.Controls.Add(this.label3);
			this.transparentPanel4.Controls.Add(this.label19);
			this.transparentPanel4.Controls.Add(this.label20);
			this.transparentPanel4.Frame = MILEDEX.WinCEControls.FrameType.None;
			this.transparentPanel4.Framed = false;
			this.transparentPanel4.Name = "transparentPanel4";
			this.transparentPanel4.PenColor = System.Drawing.Color.Black;
			this.transparentPanel4.Transparent = false;
			this.transparentPanel4.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormBatchAnalysesNew_MouseDown);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.ForeColor = System.Drawing.Color.White;
			this.label2.Name = "label2";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.ForeColor = System.Drawing.Color.White;
			this.label3.Name = "label3";
			// 
			// label19
			// 
			resources.ApplyResources(this.label19, "label19");
			this.label19.ForeColor = System.Drawing.Color.White;
			this.label19.Name = "label19";
			// 
			// label20
			// 
			resources.ApplyResources(this.label20, "label20");
			this.label20.ForeColor = System.Drawing.Color.White;
			this.label20.Name = "label20";
			// 
			// transparentPanel1
			// 
			resources.ApplyResources(this.transparentPanel1, "transparentPanel1");
			this.transparentPanel1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(150)), ((System.Byte)(150)), ((System.Byte)(150)));
			this.transparentPanel1.Controls.Add(this.label8);
			this.transparentPanel1.Controls.Add(this.label1);
			this.transparentPanel1.Controls.Add(this.label16);
			this.transparentPanel1.Controls.Add(this.label18);
			this.transparentPanel1.Frame = MILEDEX.WinCEControls.FrameType.None;
			this.transparentPanel1.Framed = false;
			this.transparentPanel1.Name = "transparentPanel1";
			this.transparentPanel1.PenColor = System.Drawing.Color.Black;
			this.transparentPanel1.Transparent = false;
			this.transparentPanel1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormBatchAnalysesNew_MouseDown);
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.ForeColor = System.Drawing.Color.White;
			this.label8.Name = "label8";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.ForeColor = System.Drawing.Color.White;
			this.label1.Name = "label1";
			// 
			// label16
			// 
			resources.ApplyResources(this.label16, "label16");
			this.label16.ForeColor = System.Drawing.Color.White;
			this.label16.Name = "label16";
			// 
			// label18
			// 
			resources.ApplyResources(this.label18, "label18");
			this.label18.ForeColor = System.Drawing.Color.White;
			this.label18.Name = "label18";
			// 
			// pnl13141516
			// 
			resources.ApplyResources(this.pnl13141516, "pnl13141516");
			this.pnl13141516.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(178)), ((System.Byte)(178)), ((System.Byte)(178)));
			this.pnl13141516.Controls.Add(this.label15);
			this.pnl13141516.Controls.Add(this.label14);
			this.pnl13141516.Controls.Add(this.label13);
			this.pnl13141516.Controls.Add(this.label12);
			this.pnl13141516.Frame = MILEDEX.WinCEControls.FrameType.None;
			this.pnl13141516.Framed = false;
			this.pnl13141516.Name = "pnl13141516";
			this.pnl13141516.PenColor = System.Drawing.Color.Black;
			this.pnl13141516.Transparent = false;
			this.pnl13141516.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormBatchAnalysesNew_MouseDown);
			// 
			// pnl5678
			// 
			resources.ApplyResources(this.pnl5678, "pnl5678");
			this.pnl5678.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(178)), ((System.Byte)(178)), ((System.Byte)(178)));
			this.pnl5678.Controls.Add(this.label7);
			this.pnl5678.Controls.Add(this.label6);
			this.pnl5678.Controls.Add(this.label5);
			this.pnl5678.Controls.Add(this.label4);
			this.pnl5678.Frame = MILEDEX.WinCEControls.FrameType.None;
			this.pnl5678.Framed = false;
			this.pnl5678.Name = "pnl5678";
			this.pnl5678.PenColor = System.Drawing.Color.Black;
			this.pnl5678.Transparent = false;
			this.pnl5678.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormBatchAnalysesNew_MouseDown);
			// 
			// lblNotice
			// 
			resources.ApplyResources(this.lblNotice, "lblNotice");
			this.lblNotice.BackColor = System.Drawing.Color.White;
			this.lblNotice.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblNotice.ForeColor = System.Drawing.Color.Red;
			this.lblNotice.Name = "lblNotice";
			// 
			// pBoxVialType
			// 
			resources.ApplyResources(this.pBoxVialType, "pBoxVialType");
			this.pBoxVialType.Name = "pBoxVialType";
			this.pBoxVialType.TabStop = false;
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// FormBatchAnalysesNew
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(221)), ((System.Byte)(221)), ((System.Byte)(221)));
			this.ControlBox = false;
			this.Controls.Add(this.pnlTime);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.lblNotice);
			this.Controls.Add(this.pBoxVialType);
			this.Controls.Add(this.pnlMain);
			this.Controls.Add(this.btnClear);
			this.Controls.Add(this.btnFocus);
			this.Controls.Add(this.pnlVials);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.pnlInstructions);
			this.Controls.Add(this.btnCloseCheckList);
			this.Controls.Add(this.btnCheckBatch);
			this.Controls.Add(this.btnVialsOut);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lblHeader);
			this.Controls.Add(this.lbCheckList);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormBatchAnalysesNew";
			this.Load += new System.EventHandler(this.FormBatchAnalysesNew_Load);
			this.LocationChanged += new System.EventHandler(this.FormBatchAnalysesNew_LocationChanged);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormBatchAnalysesNew_MouseDown);
			this.pnlMain.ResumeLayout(false);
			this.pnlMain.PerformLayout();
			this.pnlReagentIndicators.ResumeLayout(false);
			this.pnlTime.ResumeLayout(false);
			this.pnlAMPM.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.picArrow)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.propagateArrow)).EndInit();
			this.pnlInstructions.ResumeLayout(false);
			this.pnlVials.ResumeLayout(false);
			this.transparentPanel4.ResumeLayout(false);
			this.transparentPanel1.ResumeLayout(false);
			this.pnl13141516.ResumeLayout(false);
			this.pnl5678.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pBoxVialType)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion Windows Form Designer generated code

		private void TxtVialID_LostFocus(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// The AM/PM radio panel needs the wider 344-pixel time panel; without it the panel shrinks
		/// to 240 pixels.
		/// </summary>
		private void ShowAMPM(bool doShow)
		{
			if (doShow)
			{
				pnlTime.Width = 344;
			}
			else
			{
				pnlTime.Width = 240;
			}
		}
	
		/// <summary>
		/// The interval is read in minutes. If the setter rejects it for being under one minute,
		/// the next line still shows the interval that stayed in place.
		/// </summary>
		private void FormBatchAnalysesNew_Load(object sender, System.EventArgs e)
		{
			BatchInterval = TimeSpan.FromMinutes(RennodexParameters.BatchInterval);
			tboxInterval.Text = DateTime.Now.Date.Add(BatchInterval).ToString("HH:mm");

			// An empty AM string means a 24-hour clock with hours 0 to 23; otherwise hours run 1
			// to 12 and the radio buttons take the configured AM and PM texts.
			if (FormInitial.theAMstring == "")
			{
				pnlAMPM.Visible = false;
				udHours.Minimum = 0;
				udHours.Maximum = 23;
				ShowAMPMDefault = false;
			}
			else
			{
				pnlAMPM.Visible = true;
				udHours.Minimum = 1;
				udHours.Maximum = 12;
				rbAM.Text = FormInitial.theAMstring;
				rbPM.Text = FormInitial.thePMstring;
				ShowAMPMDefault = true;
			}
			
			ShowAMPM(ShowAMPMDefault);

			// Gives each reagent indicator the analyte and reagent codes that match its designer
			// ReagentType. These codes are the keys later passed to the view controller, and
			// indicators left with a null code are skipped by every loop that reads them.
			foreach (System.Windows.Forms.Control ctrl in pnlReagentIndicators.Controls)
			{
				if (ctrl is ReagentVialStatus)
				{
					ReagentVialStatus theReagentVialStatus = (ReagentVialStatus) ctrl;
					switch (theReagentVialStatus.ReagentType)
					{
						case EnumReagentType.Glucose:
							theReagentVialStatus.AnalyteCode = "Glucose";
							theReagentVialStatus.ReagentCode = "GlucoseReagent";
							break;
						case EnumReagentType.Lactate:
							theReagentVialStatus.AnalyteCode = "Lactate";
							theReagentVialStatus.ReagentCode = "LactateReagent";
							break;
						case EnumReagentType.Pyruvate:
							theReagentVialStatus.AnalyteCode = "Pyruvate";
							theReagentVialStatus.ReagentCode = "PyruvateReagent";
							break;
						case EnumReagentType.Glycerol:
							theReagentVialStatus.AnalyteCode = "Glycerol";
							theReagentVialStatus.ReagentCode = "GlycerolReagent";
							break;
						case EnumReagentType.Glutamate:
							theReagentVialStatus.AnalyteCode = "Glutamate";
							theReagentVialStatus.ReagentCode = "GlutamateReagent";
							break;
						case EnumReagentType.Urea:
							theReagentVialStatus.AnalyteCode = "Urea";
							theReagentVialStatus.ReagentCode = "UreaReagent";
							break;
					}
				}
			}

			// First-time setup also applies default reagents and preselects the first free vial.
			SetupDialog(true);
		}

		/// <summary>
		/// Returns null for any number outside 1 to 16, so callers that pass other numbers must
		/// check the result.
		/// </summary>
		private VialStatus GetVial(int vialNr)
		{
			switch(vialNr)
			{
				case 1:
					return vialStatus1;
				case 2:
					return vialStatus2;
				case 3:
					return vialStatus3;
				case 4:
					return vialStatus4;
				case 5:
					return vialStatus5;
				case 6:
					return vialStatus6;
				case 7:
					return vialStatus7;
				case 8:
					return vialStatus8;
				case 9:
					return vialStatus9;
				case 10:
					return vialStatus10;
				case 11:
					return vialStatus11;
				case 12:
					return vialStatus12;
				case 13:
					return vialStatus13;
				case 14:
					return vialStatus14;
				case 15:
					return vialStatus15;
				case 16:
					return vialStatus16;
				default:
					return null;
			}
		}

		/// <summary>
		/// Public refresh that reloads combos and vials without reapplying reagent defaults or
		/// moving the selection.
		/// </summary>
		public void SetupDialog()
		{
			SetupDialog(false);
		}

		/// <summary>
		/// The selected indices are saved first, because clearing the items drops the selection,
		/// and are put back after the lists are rebuilt.
		/// </summary>
		private void SetupDialog(bool firstTime)
		{
			int selectedCatheter = comboBoxMHCatheter.SelectedIndex;
			int selectedPatient = comboBoxMHPatientID.SelectedIndex;

			UseSIP(RennodexParameters.UseSIP);

			// EndUpdate sits in the finally block so a failing lookup cannot leave the combos with
			// painting suspended.
			comboBoxMHCatheter.BeginUpdate();
			comboBoxMHPatientID.BeginUpdate();

			try
			{
				comboBoxMHCatheter.Items.Clear();
				foreach (string aCatheter in this.frmInitial.theIViewController.GetCatheterLocations())
				{
					comboBoxMHCatheter.Items.Add(aCatheter);
				}
               
				comboBoxMHPatientID.Items.Clear();
				// One entry per patient position, with a blank PatientDetailed placeholder for
				// empty positions, so item index plus one always equals the patient position;
				// comboBoxMHPatientID_SelectedIndexChanged relies on that.
				for (int i = 0; i < RennodexParameters.NrOfPatientPositions; i++)
				{
					string thePatientID = ((Patient) this.frmInitial.formPatient.theRegisteredPatients[i]).PatientID;
					if ((thePatientID != null) && (thePatientID != ""))
					{
						comboBoxMHPatientID.Items.Add(this.frmInitial.formPatient.theRegisteredPatients[i]);
					}
					else
					{
						comboBoxMHPatientID.Items.Add(new PatientDetailed());
					}
				}
			}
			finally
			{
				comboBoxMHCatheter.EndUpdate();
				comboBoxMHPatientID.EndUpdate();
			}

			comboBoxMHCatheter.SelectedIndex = selectedCatheter;
			comboBoxMHPatientID.SelectedIndex = selectedPatient;

			PopulateVials(firstTime);
		}

		/// <summary>
		/// Each vial control is refreshed from formStatus. Vials that are free (Position 0) or
		/// already in the batch are shown and unblocked. Vials tied to a patient position outside
		/// the batch are hidden and blocked in the view controller.
		/// </summary>
		private void PopulateVials(bool firstTime)
		{
			VialStatus aVial;

			for(int i = 1; i <= FormPatient.NR_OF_VIALS ; i++)
			{
				aVial = GetVial(i);

				this.frmInitial.formStatus.CopyFromStatusVials(i, aVial);

				if ((aVial.Position == 0) || (aVial.BatchVial))
				{
					aVial.Visible = true;
					this.frmInitial.theIViewController.SetVialPositionBlocked(i, false);
				}
				else
				{
					aVial.Visible = false;
					this.frmInitial.theIViewController.SetVialPositionBlocked(i, true);
				}
			}

			// A second pass fills the Cancel snapshot from formStatus, so the snapshot holds the
			// state before any edit in this dialog.
			for (int i = 1; i <= FormPatient.NR_OF_VIALS; i ++)
			{
				this.frmInitial.formStatus.CopyFromStatusVials(i, this.vialSettingsAtEntry[i - 1]);
			}
				
			// Only on first setup. With CLIA enabled, Urea is turned off for empty vials and the
			// indicator panel is cut at the left edge of reagentVialStatus6, the Urea indicator,
			// hiding it. Without CLIA the panel width adds the first indicator's left margin as a
			// right margin.
			if (firstTime)
			{
                // Reagents
                if (RennodexParameters.CLIAEnabled)
				{
                    BlockUrea(true);
                    this.pnlReagentIndicators.Width = this.reagentVialStatus6.Left;
				}
				else
				{
					this.pnlReagentIndicators.Width = this.reagentVialStatus6.Right + this.reagentVialStatus1.Left;
                    BlockUrea(false);
				}

				SetDefaultReagentsForAllVials();

				// Selecting the first free vial goes through the normal click path, so the arrow,
				// editor and propagation state are set exactly as for a user click.
				aVial = FindFirstFreeVial();
				if (aVial != null)
				{
					vialStatus_Click(aVial, new EventArgs());
				}
				else
				{
					MILEDEX.Common.FormYesNo.ShowDialog(this.frmInitial.LocRM.GetString("strNoFreeBatchVialPositions"));
				}
			}
		}

		/// <summary>
		/// Searches the status form's reagent vials 1 to NR_OF_REAGENT_VIALS, not this form's
		/// indicators, and returns the first one carrying the code, or null.
		/// </summary>
		private ReagentVialStatus FindReagentVialStatusFromAnalyteCode(string anAnalyteCode)
		{
			for (int i = 1; i <= FormInitial.NR_OF_REAGENT_VIALS ; i++)
			{
				ReagentVialStatus rvs = this.frmInitial .formStatus.GetReagentVial(i);

				if (rvs.AnalyteCode == anAnalyteCode)
				{
					return rvs;
				}
			}

			return null;
		}

		/// <summary>
		/// With DontCare the analyte is measured when its reagent vial is fully, partly or not
		/// calibrated; True and False override that. When no reagent vial carries the code the flag
		/// is set false even if True was asked for.
		/// </summary>
		private void SetAnalyseForAnalyteLocal(int vialNr, string analyteCode, TrueFalseDontCare doSet)
		{
			ReagentVialStatus theVial = FindReagentVialStatusFromAnalyteCode(analyteCode);
			bool setAnalyse	= false;
			
			if (theVial != null)
			{
				setAnalyse = (theVial.Status == ReagentStatus.FullyCalibrated) || (theVial.Status == ReagentStatus.PartlyCalibrated) || (theVial.Status == ReagentStatus.NotCalibrated);
				
				switch (doSet)
				{
					case TrueFalseDontCare.True:
						setAnalyse = true;
						break;
					case TrueFalseDontCare.False:
						setAnalyse = false;
						break;
				}

				frmInitial.theIViewController.SetAnalyseForAnalyte(vialNr, analyteCode, setAnalyse);
			}
			else
			{
				frmInitial.theIViewController.SetAnalyseForAnalyte(vialNr, analyteCode, false);
			}
		}

		/// <summary>
		/// Applies SetDefaultReagents to vials 1 to 16 in turn.
		/// </summary>
		private void SetDefaultReagentsForAllVials()
		{
			for (int i = 1 ; i <= FormPatient.NR_OF_VIALS; i++)
			{
				SetDefaultReagents(i);
			}
		}

		/// <summary>
		/// Acts only on vials whose catheter is "-", the value BtnOK_Click stores for a blank
		/// catheter. Each known analyte is turned on when it is in the present list and off
		/// otherwise; for example, with Glucose and Lactate present, every other analyte is
		/// cleared.
		/// </summary>
		private void SetDefaultReagents(int vialNr)
		{
			VialStatus theTestVial = GetVialStatusComponent(vialNr);

			if ((theTestVial != null) && (theTestVial.Catheter == "-"))
			{
				string[] presentAnalytes = frmInitial.theIViewController.GetPresentAnalytes();
				string[] allAnalyteCodes = frmInitial.theIViewController.GetAllAnalyteCodes();
				bool fndPresentAnalyte = false;

				foreach(string anAnalyteCode in allAnalyteCodes)
				{
					fndPresentAnalyte = false;

					foreach(string aPresentAnalyte in presentAnalytes)
					{
						if (anAnalyteCode.Equals(aPresentAnalyte))
						{
							this.SetAnalyseForAnalyteLocal(vialNr, anAnalyteCode, TrueFalseDontCare.True);
							fndPresentAnalyte = true;
                            // One match is enough, and it decides this analyte.
                            break;
						}
					}

					if (!fndPresentAnalyte)
					{
						this.SetAnalyseForAnalyteLocal(vialNr, anAnalyteCode, TrueFalseDontCare.False);
					}
				}
			}
		}

		/// <summary>
		/// Lowest-numbered vial with Position 0, hidden or not; null when every vial has a patient
		/// position.
		/// </summary>
		private VialStatus FindFirstFreeVial()
		{
			VialStatus aVialStatus;

			for (int i = 0 ; i < FormPatient.NR_OF_VIALS ; i ++)
			{
				aVialStatus = GetVial(i + 1);

				if (aVialStatus.Position == 0)
				{
					return aVialStatus;
				}
			}
			return null;
		}

		/// <summary>
		/// Moves the selection arrow over the vial, and the propagate arrow just to its right, but
		/// only for a free or batch vial. The false return is how vialStatus_Click ignores clicks
		/// on other vials.
		/// </summary>
		private bool SetPicArrow(VialStatus aVial)
		{
			if (aVial != null)
			{
				if ((aVial.Position == 0)  || (aVial.BatchVial))
				{
					this.picArrow.Left = aVial.Left + 4;
					this.propagateArrow.Left = this.picArrow.Left + this.picArrow.Width;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Same test as the one-argument overload; visibility changes only when the vial can be
		/// selected.
		/// </summary>
		private bool SetPicArrow(bool show, VialStatus aVial)
		{
			if (SetPicArrow(aVial))
			{
				this.picArrow.Visible = show;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Used while the vial rack is ejected. An empty batch vial with at least one analyte
		/// selected is reported as present, and every other vial as absent.
		/// </summary>
		private void ClickVial(int vial, VialStatus vialStatus)
		{
			if ((vialStatus.Status == VialStatusEnum.Empty) && (vialStatus.BatchVial))
			{
				if (this.GetAnalyseString(vialStatus) != "")
				{
					frmInitial.theIViewController.SetVialPresence(vialStatus.VialNr, true);
				}
				else
				{
					frmInitial.theIViewController.SetVialPresence(vialStatus.VialNr, false);
				}
			}
			else if ((vialStatus.Status == VialStatusEnum.Ready) || (vialStatus.Status == VialStatusEnum.Vial) || (vialStatus.Status == VialStatusEnum.NotAvailable))
			{
				frmInitial.theIViewController.SetVialPresence(vialStatus.VialNr, false);
			}
			else
			{
				frmInitial.theIViewController.SetVialPresence(vialStatus.VialNr, false);
			}
		}

		/// <summary>
		/// Writes the editor's date, time, vial ID and any selected patient or catheter into the
		/// previously selected vial before another vial is loaded. With no selection in a combo,
		/// the vial keeps its own value. Free vials outside the batch are left untouched.
		/// </summary>
		private void UpdateLastVial(VialStatus theLastVial)
		{
			if (theLastVial == null)
			{
				return;
			}

			if ((theLastVial.Position == 0) && (!theLastVial.BatchVial))
			{
				return;
			}

			VialStatus theVial = GetVial(theLastVial.VialNr);
			theVial.VialDateTime = (this.dtPick.Value.Date);
			theVial.SetTime(this.tboxTime.Text);

			if (this.comboBoxMHPatientID.SelectedIndex >= 0)
			{
				theVial.Name = this.comboBoxMHPatientID.SelectedItem.ToString();
			}
			else
			{
				theVial.Name = theLastVial.Name;
			}
			
			if (this.comboBoxMHCatheter.SelectedIndex >= 0)
			{
				theVial.Catheter = this.comboBoxMHCatheter.SelectedItem.ToString();
			}
			else
			{
				theVial.Catheter = theLastVial.Catheter;
			}
			theVial.VialID	 = this.txtVialID.Text;
		}

		/// <summary>
		/// Main selection logic: it commits the previous vial, then either propagates settings,
		/// toggles batch membership or loads the clicked vial into the editor.
		/// </summary>
		private void vialStatus_Click(object sender, System.EventArgs e)
		{
			// Must run before anything below loads the clicked vial into the editor; otherwise the
			// previous vial's unsaved edits would be overwritten.
			UpdateLastVial(LastVial);

			VialStatus vialStatus = sender as VialStatus;

			// The date is clamped into the picker's range, because assigning an out-of-range Value
			// to dtPick throws; dates at or past the maximum move to ten days before it.
			if (vialStatus.VialDateTime < this.dtPick.MinDate)
            {
                vialStatus.VialDateTime= this.dtPick.MinDate;
            }
            if (vialStatus.VialDateTime >= this.dtPick.MaxDate)
			{
                vialStatus.VialDateTime =  this.dtPick.MaxDate.AddDays(-10);
            }

			// While the rack is ejected a click only reports vial presence and changes no
			// selection.
			if (frmInitial.theIViewController.RackHolderIsEjected(RackModule.Vial))
			{
				ClickVial(vialStatus.VialNr, vialStatus);
				return;
			}

			// A previous source vial with no patient or no catheter is treated as unfinished. If
			// it was a batch vial it loses its position, and it leaves the batch unless it is the
			// vial now clicked, and any pending propagation is cancelled.
			if (step1Vial != null)
			{
				if ((step1Vial.Name == "") || (this.step1Vial.CatheterIsEmpty()))
				{
					if (step1Vial.BatchVial)
					{
						step1Vial.Position = 0;
						if (!step1Vial.Equals(vialStatus))
						{
							step1Vial.BatchVial = false;
						}
					}
					this.propagateNextClick = false;
				}
			}


			// Clicks on vials that are neither free nor in the batch stop here with no change.
			if (!this.SetPicArrow(true, vialStatus))
			{
				return;
			}
			
			SetReagentVialStatus(vialStatus);
			
			// Propagation copies the source vial onto every free vial numbered after it, up to the
			// clicked one. Each copy's time is the previous copy's time plus the interval, and its
			// vial ID is stepped from the previous one. Example: source vial 3 at 08:00, interval
			// 00:30, click on vial 6 gives vials 4, 5 and 6 at 08:30, 09:00 and 09:30. Vials with
			// a patient position are skipped and the chain continues from the last copy; clicking
			// a lower number copies nothing.
			if (this.propagateNextClick)
			{
				if ((this.step1Vial != null) && (this.step1Vial.Name != "") && (!this.step1Vial.CatheterIsEmpty()))
				{
					VialStatus theStep1Vial = step1Vial;
					VialStatus new_step1Vial = step1Vial;
					for (int i = step1Vial.VialNr + 1; i <= vialStatus.VialNr; i++)
					{
						new_step1Vial = GetVial(i);
						if (new_step1Vial != null)
						{
							if  (new_step1Vial.Position == 0)
							{
								new_step1Vial.BatchVial = true;
								try
								{
									// The interval text is "HH:mm", which TimeSpan.Parse reads as
									// hours and minutes; if it cannot be parsed, one hour is used.
									new_step1Vial.VialDateTime = theStep1Vial.VialDateTime.Add(TimeSpan.Parse(this.tboxInterval.Text));
								}
								catch
								{
									new_step1Vial.VialDateTime = theStep1Vial.VialDateTime.AddHours(1);
								}
								
								new_step1Vial.Name = theStep1Vial.Name;
								new_step1Vial.Catheter =theStep1Vial.Catheter;
								new_step1Vial.Position = theStep1Vial.Position;
                                new_step1Vial.VialID	 = (frmInitial.StepupVialID(theStep1Vial.VialID, this.txtVialID.MaxLength));
                                // Analyte choices are copied flag by flag through the view
                                // controller for each indicator that has an analyte code.
                                foreach (System.Windows.Forms.Control ctrl in pnlReagentIndicators.Controls)
                                {
                                    if (ctrl is ReagentVialStatus)
                                    {
                                        ReagentVialStatus rvs = (ReagentVialStatus)ctrl;
                                        if (rvs.AnalyteCode != null)
                                        {
                                            bool analyse = frmInitial.theIViewController.GetAnalyseForAnalyte(theStep1Vial.VialNr, rvs.AnalyteCode);
                                            frmInitial.theIViewController.SetAnalyseForAnalyte(new_step1Vial.VialNr, rvs.AnalyteCode, analyse);
 									    }
 								    }
                                }
                                theStep1Vial = new_step1Vial;
                            }
						}
					}

					// Refreshed again because the clicked vial has just received copied analyte
					// flags.
					SetReagentVialStatus(vialStatus);
					
					// The clicked vial becomes both the new source and LastVial, so a further
					// click can continue the chain from it.
					step1Vial = vialStatus;
					LastVial = vialStatus;
					
					this.tboxTime.Text = vialStatus.VialDateTime.ToString(MILEDEX.SeriesBase.MyCultureInfo.ShortTimeFormat);

					try
					{
						// dtPick_ValueChanged is called explicitly because the event does not fire
						// when the picker already holds that value, and step1Vial's date must
						// still be combined.
						this.dtPick.Value = vialStatus.VialDateTime;
						this.dtPick_ValueChanged(sender, e);
					}
					catch
					{
						MILEDEX.Common.FormYesNo.ShowDialog(String.Format("Unhandled error WFG345, please check vial Date/Time setting {0}", vialStatus.VialDateTime.ToString()));
						this.dtPick.Value = System.DateTime.Now.Date;
						this.dtPick_ValueChanged(sender, e);
					}
					
					// IndexOf returns -1 for a catheter not in the list, which clears the
					// selection.
					comboBoxMHCatheter.SelectedIndex = comboBoxMHCatheter.Items.IndexOf(vialStatus.Catheter);
					this.txtVialID.Text = vialStatus.VialID;

					// Patients are matched by display text, because vial Name holds the ToString
					// of the selected item.
					for (int i = 0; i < this.comboBoxMHPatientID.Items.Count ; i ++)
					{
						if (this.comboBoxMHPatientID.Items[i].ToString() == vialStatus.Name)
						{
							this.comboBoxMHPatientID.SelectedIndex = i;
							break;
						}
					}
				}
				else if (this.step1Vial != null)
				{
					MILEDEX.Common.FormYesNo.ShowDialog(this.frmInitial.LocRM.GetString("strSelectFirst"));
				}
				// Propagation lasts for a single click, whether or not anything was copied.
				this.propagateNextClick = false;
			}
			else 
			{
				// A second click on the same vial toggles batch membership. Joining resets the
				// editor to now and applies default reagents; leaving frees the vial's position.
				// Propagation is armed only when the vial joined.
				if (this.LastVial == vialStatus)
				{
					vialStatus.BatchVial = !vialStatus.BatchVial;
					if (vialStatus.BatchVial)
					{
						step1Vial = vialStatus;

						this.tboxTime.Text = System.DateTime.Now.ToString(MILEDEX.SeriesBase.MyCultureInfo.ShortTimeFormat);
						this.dtPick.Value = System.DateTime.Now.Date;
						this.dtPick_ValueChanged(sender, e);
						this.txtVialID.Text = "";
						comboBoxMHCatheter.SelectedIndex = -1;
						this.comboBoxMHPatientID.SelectedIndex = -1;
						SetDefaultReagents(vialStatus.VialNr);
					}
					else
					{
						step1Vial = null;
						vialStatus.Position = 0;
					}
					this.propagateNextClick = vialStatus.BatchVial;
				}
				else
				{
					// A click on a different vial makes it the source. A batch vial has its stored
					// settings loaded with propagation off. A free vial joins the batch with the
					// editor reset to now and propagation armed, but propagation only runs once a
					// patient and catheter have been chosen, because the check near the top of
					// this method cancels it otherwise.
					step1Vial = vialStatus;
					LastVial = vialStatus;
					
					if (vialStatus.BatchVial)
					{
						this.tboxTime.Text = vialStatus.VialDateTime.ToString(MILEDEX.SeriesBase.MyCultureInfo.ShortTimeFormat);
						try
						{
							this.dtPick.Value = vialStatus.VialDateTime;
							this.dtPick_ValueChanged(sender, e);
						}
						catch
						{
							MILEDEX.Common.FormYesNo.ShowDialog(String.Format("Unhandled error XGH456, please check vial Date/Time setting {0}", vialStatus.VialDateTime.ToString()));
							this.dtPick.Value = System.DateTime.Now.Date;
							this.dtPick_ValueChanged(sender, e);
						}
						
						this.txtVialID.Text = vialStatus.VialID;
						this.comboBoxMHCatheter.SelectedIndex = this.comboBoxMHCatheter.Items.IndexOf(vialStatus.Catheter);

						for (int i = 0; i < this.comboBoxMHPatientID.Items.Count ; i ++)
						{
							if (this.comboBoxMHPatientID.Items[i].ToString() == vialStatus.Name)
							{
								this.comboBoxMHPatientID.SelectedIndex = i;
								break;
							}
						}
						this.propagateNextClick = false;
						step1Vial = vialStatus;
					}
					else
					{
						this.tboxTime.Text = System.DateTime.Now.ToString(MILEDEX.SeriesBase.MyCultureInfo.ShortTimeFormat);
						this.dtPick.Value = System.DateTime.Now.Date;
						this.dtPick_ValueChanged(sender, e);
						this.txtVialID.Text = "";
						this.comboBoxMHCatheter.SelectedIndex = -1;
						this.comboBoxMHPatientID.SelectedIndex = -1;
						
						vialStatus.BatchVial = true;
						this.propagateNextClick = true;
					}
				}
			}
			// Always recorded, so the next click can commit edits to this vial and detect a
			// repeated click.
			this.LastVial = vialStatus;
		}

		public void UseSIP(bool useSIP)
		{
		}

		private void SetReagentVialStatus(VialStatus aVial)
		{
			SetReagentVialStatus(aVial, false);
		}

		/// <summary>
		/// With newVial, an indicator is full only when its analyte is among the inserted analytes.
		/// Otherwise it shows the view controller's analyse flag for this vial. Indicators without
		/// an analyte code are always shown empty.
		/// </summary>
		private void SetReagentVialStatus(VialStatus aVial, bool newVial)
		{
			string[] inserted_analytes = null;
			bool noreagents = true;

			if (newVial)
			{
				inserted_analytes = frmInitial.formStatus.GetInsertedAnalytes();
			}
			
			ReagentVialStatus theReagentVial;

			foreach(System.Windows.Forms.Control ctrl in this.pnlReagentIndicators.Controls)
			{
				if (ctrl is ReagentVialStatus)
				{
					theReagentVial = (ReagentVialStatus) ctrl;
					if (theReagentVial.AnalyteCode != null)
					{
						if (newVial)
						{
							theReagentVial.Remaining = RemainingReagentEnum.Empty;
							foreach (string anInsertedAnalyte in inserted_analytes)
							{
								if (anInsertedAnalyte.Equals(theReagentVial.AnalyteCode))
								{
									theReagentVial.Remaining = RemainingReagentEnum.Full;
									noreagents = false;
									break;
								}
							}
						}
						else
						{
							noreagents = false;
							if (frmInitial.theIViewController.GetAnalyseForAnalyte(aVial.VialNr, theReagentVial.AnalyteCode))
							{
								theReagentVial.Remaining = RemainingReagentEnum.Full;
							}
							else
							{
								theReagentVial.Remaining = RemainingReagentEnum.Empty;
							}
						}
					}
					else
					{
						theReagentVial.Remaining = RemainingReagentEnum.Empty;
					}
				}
			}

			// Only Ready and Vial are swapped, and the change is mirrored to formStatus using the
			// vial's Position; other statuses are left as they are.
			if (noreagents)
			{
				if (aVial.Status.Equals(VialStatusEnum.Ready))
				{
					aVial.Status = VialStatusEnum.Vial;
					frmInitial.formStatus.SetVialStatus(aVial.Position, VialStatusEnum.Vial);
				}
			}
			else
			{
				if (aVial.Status.Equals(VialStatusEnum.Vial))
				{
					aVial.Status = VialStatusEnum.Ready;
					frmInitial.formStatus.SetVialStatus(aVial.Position, VialStatusEnum.Ready);
				}
			}
			
		}

		/// <summary>
		/// Commits the panel and hides it. For the interval box it sets BatchInterval from hours
		/// and minutes. For the time box it builds a time of day: PM adds 12 to hours 1 to 11 and
		/// keeps 12, while AM keeps 1 to 11 and turns 12 into 0. Example: 3:40 PM gives 15:40 and
		/// 12:15 AM gives 00:15.
		/// </summary>
		private void CloseTimePanel(object sender, System.EventArgs e)
		{
			if (this.pnlTime.Visible)
			{
				if (this.LastTimeTextBox != null)
				{
					// Values typed past the up-down limits are clamped before they are used.
					if (this.udHours.Value > this.udHours.Maximum)
					{
						this.udHours.Value = this.udHours.Maximum;
					}
					if (this.udHours.Value < this.udHours.Minimum)
					{
						this.udHours.Value = this.udHours.Minimum;
					}
					if (this.udMinutes.Value > udMinutes.Maximum)
					{
						this.udMinutes.Value = this.udMinutes.Maximum;
					}
					if (this.udMinutes.Value < this.udMinutes.Value)
					{
						this.udMinutes.Value = this.udMinutes.Minimum;
					}
					DateTime timeValue;
					if (this.LastTimeTextBox.Equals(this.tboxInterval))
					{
						// An interval of 0:00 is dropped by the BatchInterval setter, and the box
						// then shows the interval already in place.
						BatchInterval = new TimeSpan((int)udHours.Value, (int)udMinutes.Value, 0);
						this.LastTimeTextBox.Text = DateTime.Now.Date.Add(BatchInterval).ToString("HH:mm");
					}
					else
					{
						DateTime dayTime = System.DateTime.Today;
						
						//First case: simple!
						if (FormInitial.theAMstring == "")
						{
							timeValue = dayTime.AddHours(udHours.Value);
							dayTime = timeValue.AddMinutes(udMinutes.Value);
						}
						else if (this.rbPM.Checked)
						{
							if (udHours.Value < 12)
							{
								timeValue = dayTime. AddHours(udHours.Value + 12);
								dayTime = timeValue.AddMinutes(udMinutes.Value);
							}
							else
							{
								timeValue = dayTime.AddHours(udHours.Value);
								dayTime = timeValue.AddMinutes(udMinutes.Value);
							}
						}
						else
						{
							if (udHours.Value < 12)
							{
								timeValue = dayTime.AddHours(udHours.Value);
								dayTime = timeValue.AddMinutes(udMinutes.Value);
							}
							else
							{
								dayTime = dayTime.AddMinutes(udMinutes.Value);
							}
						}
                    
						// Written back in the culture's short time format, and also pushed into
						// the source vial when the time box was the target.
						this.LastTimeTextBox.Text = dayTime.ToString(MILEDEX.SeriesBase.MyCultureInfo.ShortTimeFormat);
						if ((this.LastTimeTextBox.Equals(this.tboxTime)) && (this.step1Vial != null))
						{
							this.step1Vial.SetTime(this.tboxTime.Text);
						}
					}
				}
				this.pnlTime.Visible = false;
			}
		}

		/// <summary>
		/// Opens or toggles the time panel. Focusing a different time box first commits the open
		/// panel, and refocusing the same box while the panel is open just commits and closes it.
		/// </summary>
		private void AlltboxTime_GotFocus(object sender)
		{
			SIPTextBox SIP = null;

			if (sender is SIPTextBox)
			{
				SIP = (SIPTextBox) sender;
			}
			if ((this.LastTimeTextBox != null) && (this.LastTimeTextBox != SIP))
			{
				CloseTimePanel(this, new EventArgs());
			}

			if (SIP != null)
			{
				// When LastTimeTextBox is equal to the SIP, toggle the PnlTime on/off.
				if (this.pnlTime.Visible)
				{
					CloseTimePanel(this, new EventArgs());
					return;
				}
				
				// The panel sits below the time box and above the interval box. In 12-hour mode it
				// is placed at a fixed left of 400 to fit its wider layout.
				if (SIP.Equals(this.tboxTime))
				{
					pnlTime.Top = (pnlMain.Top + SIP.Top + SIP.Height);
					if (FormInitial.theAMstring == "")
					{
						pnlTime.Left = (pnlMain.Left + SIP.Left - 32);
					}
					else
					{
						pnlTime.Left = (400);
		
					}
				}
				else
				{
					pnlTime.Top = (pnlMain.Top + SIP.Top - this.pnlTime.Height);
					if (FormInitial.theAMstring == "")
					{
						pnlTime.Left = (pnlMain.Left + SIP.Left - 32);
					}
					else
					{
						pnlTime.Left = (400);
					}
				}
				this.LastTimeTextBox = SIP;

				DateTime theDateTime;
				try
				{
					// Unparsable text falls back to 01:00 today.
					theDateTime = System.DateTime.Parse(SIP.Text);
				}
				catch
				{
					theDateTime = System.DateTime.Today.AddHours(1);
				}

                        
				// The full 0 to 23 range is set first; the interval box always uses it, and the
				// hour must fit the range before Value is assigned.
				udHours.Minimum = 0;
				udHours.Maximum = 23;
				/*NOT visible AMPM when the tb box is equal to the input interval tb*/
				if (!LastTimeTextBox.Equals(tboxInterval) && (FormInitial.theAMstring != ""))
				{
					udHours.Minimum = 1;
					udHours.Maximum = 12;
					// "Convert" the time to AM/PM
					if (theDateTime.Hour > 12)
					{
						theDateTime = theDateTime.AddHours(-12);
						this.rbPM.Checked = true;
					}
					else if  (theDateTime.Hour == 12)
					{
						this.rbPM.Checked = true;
					}
					else 
					{
						this.rbAM.Checked = true;
						if (theDateTime.Hour == 0)
						{
							theDateTime = theDateTime.AddHours(12);
						}
					}
				}
				udHours.Value = theDateTime.Hour;
				udMinutes.Value = theDateTime.Minute;

				this.pnlTime.Visible = true;
				this.pnlTime.BringToFront();

				// Focus starts on the hours, whose NextControl chain leads to minutes and then OK.
				this.udHours.Focus();
			}
		}

		/// <summary>
		/// The sample time box uses AM/PM when it is configured.
		/// </summary>
		private void tboxTime_GotFocus(object sender, System.EventArgs e)
		{
			ShowAMPM(this.ShowAMPMDefault);
			AlltboxTime_GotFocus(this.tboxTime);
		}

		/// <summary>
		/// The interval is a duration, so it never shows AM/PM.
		/// </summary>
		private void tboxInterval_GotFocus(object sender, System.EventArgs e)
		{
			ShowAMPM(false);
			AlltboxTime_GotFocus(this.tboxInterval);
        }

        /// <summary>
        /// Keeps the source vial's time in step with the box; the empty catch also covers step1Vial
        /// being null.
        /// </summary>
        private void tboxTime_TextChanged(object sender, System.EventArgs e)
		{
            try
            {
                this.step1Vial.SetTime(this.tboxTime.Text);
            }
            catch
            {

            }
        }

		/// <summary>
		/// Both panel buttons close through CloseTimePanel, so both commit the values shown.
		/// </summary>
		private void btnTimeOK_Click(object sender, System.EventArgs e)
		{
			CloseTimePanel(sender, e);
		}

		private void coloredButton1_Click(object sender, System.EventArgs e)
		{
			CloseTimePanel(sender, e);
		}

		/// <summary>
		/// Only a batch vial takes a patient. A real patient sets the vial's Name and Position,
		/// where Position is the selected index plus one. The blank placeholder clears the
		/// selection and frees the vial. With no batch vial selected, any choice is undone.
		/// Resetting the index here re-enters this handler, which then only repaints.
		/// </summary>
		private void comboBoxMHPatientID_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (this.comboBoxMHPatientID.SelectedIndex > -1)
			{
				if ((this.LastVial != null) && (LastVial.BatchVial))
				{
					if (this.comboBoxMHPatientID.SelectedIndex > -1)
					{
						if (((MILEDEX.Data.PatientDetailed)this.comboBoxMHPatientID.Items[this.comboBoxMHPatientID.SelectedIndex]).PatientID != "")
						{
							this.LastVial.Name = this.comboBoxMHPatientID.Items[this.comboBoxMHPatientID.SelectedIndex].ToString();
							this.LastVial.Position = (this.comboBoxMHPatientID.SelectedIndex + 1);
						}
						else
						{
							this.comboBoxMHPatientID.SelectedIndex = -1;
							this.LastVial.Name = "";
							this.LastVial.Position = 0;
						}
					}
					else
					{
						this.comboBoxMHPatientID.Text	= "";
						this.LastVial.Name = "";
						LastVial.Position = 0;
					}
				}
				else
				{
					this.comboBoxMHPatientID.SelectedIndex = -1;
				}
			}
			else
			{
				this.comboBoxMHPatientID.Invalidate();
				this.comboBoxMHCatheter.Invalidate();
			}
		}

		/// <summary>
		/// Writes the catheter into the last vial whether or not it is in the batch; clearing the
		/// selection blanks it.
		/// </summary>
		private void comboBoxMHCatheter_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (this.LastVial != null)
			{
				if (this.comboBoxMHCatheter.SelectedIndex > -1)
				{
					this.LastVial.Catheter = this.comboBoxMHCatheter.Items[this.comboBoxMHCatheter.SelectedIndex].ToString();
				}
				else
				{
					this.LastVial.Catheter = "";
					this.comboBoxMHCatheter.Text = "";
				}
			}
		}

		/// <summary>
		/// Plays the click sound when enabled and unlocks the fields that dtPick_DropDown locked.
		/// </summary>
		private void dtPick_CloseUp(object sender, System.EventArgs e)
		{
			if(RennodexParameters.Sound)
			{
				MILEDEX.WinCEControls.Sound.PlayClick();
			}
			EnableControls(true);
		}

		/// <summary>
		/// Locks or unlocks the fields that must not change while the date picker is open.
		/// </summary>
		private void EnableControls(bool enable)
		{
			this.btnCancel.Enabled = enable;
			this.tboxInterval.Enabled = enable;
			this.tboxTime.Enabled = enable;
			this.txtVialID.Enabled = enable;
		}

		/// <summary>
		/// Commits any open time panel before the date picker drops down, then locks the other
		/// fields.
		/// </summary>
		private void dtPick_DropDown(object sender, System.EventArgs e)
		{
			if(RennodexParameters.Sound)
			{
				MILEDEX.WinCEControls.Sound.PlayClick();
			}
			CloseTimePanel(sender, e);
			EnableControls(false);
		}

		private void dtPick_LostFocus(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Buttons are disabled first so the save cannot start twice. Every free or batch vial is
		/// written to formStatus and the view controller. A blank catheter is stored as "-", the
		/// value SetDefaultReagents looks for. Other vials that formStatus still marks as batch are
		/// released.
		/// </summary>
		internal void BtnOK_Click(object sender, System.EventArgs e)
		{
			EnableButtons(false);
			SIPFocusProcessed = false;

			VialStatus theVial;

			for(int i = 1; i <= FormPatient.NR_OF_VIALS; i++)
			{
				theVial = this.GetVialStatusComponent(i);

				if ((theVial.Position == 0) || (theVial.BatchVial))
				{
					if (theVial.Catheter.Equals(""))
					{
						theVial.Catheter = "-";
					}

					this.frmInitial.formStatus.CopyToStatusVials(theVial, i);
					
					frmInitial.theIViewController.SetCatheterLocation((uint)theVial.VialNr, theVial.Catheter);
					frmInitial.theIViewController.SetSampleDateTime(theVial.VialNr, theVial.VialDateTime);
					frmInitial.theIViewController.SetVialID(theVial.VialNr, theVial.VialID);
					frmInitial.theIViewController.SetOperatorIdentity(i + 1, MILEDEX.OSAccess.CLIA.GetLastUser(MILEDEX.OSAccess.AuthorizeCathegory.RunBatchSamples ));
					frmInitial.formStatus.SetVialPatientPosition(theVial.VialNr, theVial.Position);
					frmInitial.formStatus.SetVialCatheterLocation(theVial.VialNr, theVial.Catheter);
				}
				else
				{
					VialStatus aVialStatus = frmInitial.formStatus.FindVialStatus(i);
					if (aVialStatus.BatchVial)
					{
						aVialStatus.BatchVial = false;
						aVialStatus.Position = 0;
						aVialStatus.Catheter = "-";
					}
				}
			}

			this.btnVialsOut.Text = this.frmInitial.LocRM.GetString("strVialsOut");
			UserInput(true);
			int thePatientIndex = -1;
			// Selected container index plus one, so no selection gives 0.
			thePatientIndex = this.frmInitial.formPatient.comboBoxPatientContainers.SelectedIndex + 1;
            frmInitial.formPatient.FixCombos(true);
			this.frmInitial.formGraphs.FixOtherCombos(thePatientIndex);

			// With the rack in, the form closes now. Otherwise the rack is closed and
			// CloseRequested defers closing until VialRackIsOut is set false.
			if (!VialRackIsOut)
			{
				this.DoClose();
				
			}
			else
			{
				this.lblNotice.Text = this.frmInitial.LocRM.GetString("strMicrovialIn");
				lblNotice.Visible = true;
				this.CloseRack();
				this.CloseRequested = true;
			}
		}

		/// <summary>
		/// Toggles the clicked indicator and stores the flag for the last vial. It then checks all
		/// indicators and moves that vial between Ready and Vial. The SetAnalyseForAnalyte call
		/// must come before the loop, because the loop reuses rvs.
		/// </summary>
		private void ReagentVialStatus_Click(ReagentVialStatus rvs)
		{
				if (rvs.Remaining == RemainingReagentEnum.Full)
				{
					rvs.Remaining = RemainingReagentEnum.Empty;
				}
				else
				{
					rvs.Remaining = RemainingReagentEnum.Full;
				}

				if (LastVial != null)
				{
					frmInitial.theIViewController.SetAnalyseForAnalyte(LastVial.VialNr, rvs.AnalyteCode, rvs.Remaining == RemainingReagentEnum.Full);

					bool noreagents = true;

					foreach (System.Windows.Forms.Control ctrl in pnlReagentIndicators.Controls)
					{
						if (ctrl is ReagentVialStatus)
						{
							rvs = (ReagentVialStatus)ctrl;

							if (rvs.Remaining != RemainingReagentEnum.Empty)
							{
								noreagents = false;
							}
						}
					}
					if (noreagents)
					{
						if (LastVial.Status.Equals(VialStatusEnum.Ready))
						{
							LastVial.Status = VialStatusEnum.Vial;
							frmInitial.formStatus.SetVialStatus(LastVial.Position, VialStatusEnum.Vial);
						}
					}
					else
					{
						if (LastVial.Status.Equals(VialStatusEnum.Vial))
						{
							LastVial.Status = VialStatusEnum.Ready;
							frmInitial.formStatus.SetVialStatus(LastVial.Position, VialStatusEnum.Ready);
						}
					}
				}
		}

		/// <summary>
		/// The six indicator handlers only forward their own control.
		/// </summary>
		private void reagentVialStatus1_OnClick(System.EventArgs e)
		{
			ReagentVialStatus_Click(reagentVialStatus1);
		}

		private void reagentVialStatus2_OnClick(System.EventArgs e)
		{
			ReagentVialStatus_Click(reagentVialStatus2);
		}

		private void reagentVialStatus3_OnClick(System.EventArgs e)
		{
			ReagentVialStatus_Click(reagentVialStatus3);
		}

		private void reagentVialStatus4_OnClick(System.EventArgs e)
		{
			ReagentVialStatus_Click(reagentVialStatus4);
		}

		private void reagentVialStatus5_OnClick(System.EventArgs e)
		{
			ReagentVialStatus_Click(reagentVialStatus5);
		}

		private void reagentVialStatus6_OnClick(System.EventArgs e)
		{
			ReagentVialStatus_Click(reagentVialStatus6);
		}

		/// <summary>
		/// Same mapping as GetVial; null outside 1 to 16.
		/// </summary>
		private VialStatus GetVialStatusComponent(int VialNr)
		{
			switch(VialNr)
			{
				case 1:
					return vialStatus1;
				case 2:
					return vialStatus2;
				case 3:
					return vialStatus3;
				case 4:
					return vialStatus4;
				case 5:
					return vialStatus5;
				case 6:
					return vialStatus6;
				case 7:
					return vialStatus7;
				case 8:
					return vialStatus8;
				case 9:
					return vialStatus9;
				case 10:
					return vialStatus10;
				case 11:
					return vialStatus11;
				case 12:
					return vialStatus12;
				case 13:
					return vialStatus13;
				case 14:
					return vialStatus14;
				case 15:
					return vialStatus15;
				case 16:
					return vialStatus16;
		
				default:
					return null;
			}
		}

		#region IForscusForms Members

		/// <summary>
		/// Interface entry point; DontCare lets the other arguments decide.
		/// </summary>
		public VialStatusEnum SetVial(int vial, bool isEmpty, bool setStatus)
		{
			return SetVial(vial, isEmpty, setStatus, AnalysingVial.DontCare);
		}

		/// <summary>
		/// IsReady and NoVial set Vial and NotAvailable at once, in the control and in the Cancel
		/// snapshot. isEmpty sets Empty and always reports it to formStatus; a vial that was
		/// already empty or hidden also leaves the batch, or is hidden if it was not in it. A
		/// visible batch vial becomes Vial when analysed and setStatus is false; with setStatus it
		/// becomes Ready if any analyte is selected, and Vial if none is. Otherwise a visible free
		/// vial joins the batch as Ready while the rack is in, or is marked Empty.
		/// </summary>
		internal VialStatusEnum SetVial(int vial, bool isEmpty, bool setStatus, AnalysingVial analysingVial)
		{
			VialStatusEnum theVialStatus = VialStatusEnum.Empty;
			VialStatus aVial = this.GetVialStatusComponent(vial);

			if (aVial != null)
			{
				if (analysingVial == AnalysingVial.IsReady)
				{
					aVial.Status = VialStatusEnum.Vial;
					vialSettingsAtEntry[aVial.VialNr -1].Status = VialStatusEnum.Vial;
					return VialStatusEnum.Vial;
				}
				else if (analysingVial == AnalysingVial.NoVial)
				{
					aVial.Status = VialStatusEnum.NotAvailable;
					vialSettingsAtEntry[aVial.VialNr -1].Status = VialStatusEnum.NotAvailable;
					return VialStatusEnum.NotAvailable;
				}
				
				if (isEmpty)
				{
					if (aVial.Status == VialStatusEnum.Empty || aVial.Visible == false)
					{
						aVial.Status = VialStatusEnum.Empty;
						if (aVial.BatchVial)
						{
							aVial.BatchVial = false;
						}
						else
						{
							aVial.Visible = false;
						}
					}
					else
					{
						aVial.Status = VialStatusEnum.Empty;
					}
					
					theVialStatus = VialStatusEnum.Empty;
					frmInitial.formStatus.SetVialStatus(vial, VialStatusEnum.Empty);
				}
				else if ((aVial.Visible)&& (aVial.BatchVial))
				{
					// AnalyzedVials is indexed from 0, so vial n is at n - 1.
					if (this.frmInitial.theIViewController.AnalyzedVials(true)[vial - 1] && !setStatus)
					{
						theVialStatus	   = VialStatusEnum.Vial;
						aVial.Status = VialStatusEnum.Vial;
						if (setStatus)
						{
							frmInitial.formStatus.SetVialStatus(vial , VialStatusEnum.Vial);
						}
					}
					else if (setStatus)
					{
						if ( this.GetAnalyseString(aVial) != "")
						{
							theVialStatus = VialStatusEnum.Ready;
						}
						else
						{
							theVialStatus = VialStatusEnum.Vial;
						}

						aVial.Status = theVialStatus;
						frmInitial.formStatus.SetVialStatus(vial, theVialStatus);
					}
				}
				else
				{
					
					if ((aVial.Visible) && (aVial.Position == 0) && (!frmInitial.theIViewController.RackHolderIsEjected(RackModule.Vial)))
					{
						aVial.BatchVial   = true;
						theVialStatus			= VialStatusEnum.Ready;
					}
					else
					{
						theVialStatus			= VialStatusEnum.Empty;
					}
					aVial.Status = theVialStatus;
					if (setStatus)
					{
						frmInitial.formStatus.SetVialStatus(vial, theVialStatus);
					}
				}
			}
			return theVialStatus;
		}

		/// <summary>
		/// For each active admission whose patient ID matches a registered patient at positions 1
		/// to 8, it collects the vials with that Position and passes them to the view controller,
		/// even when the list is empty. Example: a match at position 2 with vials 4 and 7 at
		/// Position 2 sends [4, 7].
		/// </summary>
		private void ReassignVialsForActiveAdmissions()
		{
			System.Collections.ArrayList theVialsToBeChanged = new System.Collections.ArrayList();

			foreach (PatientAdmission pa in frmInitial.theIViewController.GetActiveAdmissions())
			{
				for (int i = 1; i <= 8 ; i++)
				{
                    if (this.frmInitial.formPatient.theRegisteredPatients[i - 1] != null &&
						pa.PatientID.Equals(((MILEDEX.Data.Patient)frmInitial.formPatient.theRegisteredPatients[i - 1]).PatientID))
					{
						theVialsToBeChanged.Clear();
						for (int j = 1; j <= FormPatient.NR_OF_VIALS ; j ++)
						{
							if (GetVial(j).Position == i)
							{
								theVialsToBeChanged.Add(j);
							}
						}
						frmInitial.theIViewController.ReassignVialLocations(pa, (int[])theVialsToBeChanged.ToArray(typeof(int)));
					}
				}
			}
		}


		/// <summary>
		/// Locks or unlocks every editing field while the rack is out.
		/// </summary>
		private void UserInput(bool enabled)
		{
			this.txtVialID.Enabled  = enabled;
			this.comboBoxMHCatheter.Enabled = enabled;
			this.comboBoxMHPatientID.Enabled = enabled;
			this.dtPick.Enabled = enabled;
			this.tboxInterval.Enabled = enabled;
			this.tboxTime.Enabled = enabled;
            this.pnlReagentIndicators.Enabled = enabled;
		}

		/// <summary>
		/// Admissions are reassigned first. Then batch vials are unblocked and their details pushed
		/// out, and every other vial is blocked, with free ones reset to patient position 0.
		/// </summary>
		private void FixVialPositions()
		{
			ReassignVialsForActiveAdmissions();

			VialStatus aVial;
			
			for(int i = 1; i <= FormPatient.NR_OF_VIALS ; i++)
			{
				aVial = GetVial(i);
				
				if (aVial.BatchVial)
				{
					frmInitial.theIViewController.SetVialPositionBlocked(i , false);
					frmInitial.theIViewController.SetCatheterLocation((uint)i, aVial.Catheter);
					frmInitial.theIViewController.SetSampleDateTime(i, aVial.VialDateTime);
					frmInitial.theIViewController.SetVialID(i, aVial.VialID);
					frmInitial.theIViewController.SetOperatorIdentity(i + 1, MILEDEX.OSAccess.CLIA.GetLastUser(MILEDEX.OSAccess.AuthorizeCathegory.RunBatchSamples ));
					frmInitial.formStatus.SetVialPatientPosition(i, aVial.Position);
					frmInitial.formStatus.SetVialCatheterLocation(i, aVial.Catheter);
				}
				else
				{
					frmInitial.theIViewController.SetVialPositionBlocked(i, true);
					if (aVial.Position == 0)
					{
						frmInitial.formStatus.SetVialPatientPosition(i, 0);
					}
				}
			}
		}

		/// <summary>
		/// If the rack is already ejected, only the notice text is prepared, kept hidden. Otherwise
		/// positions are committed before the rack opens, and editing is locked until it comes
		/// back.
		/// </summary>
		private void btnVialsOut_Click(object sender, System.EventArgs e)
		{
			EnableButtons(false);
			if (frmInitial.theIViewController.RackHolderIsEjected(RackModule.Vial))
			{
				this.lblNotice.Text = this.frmInitial.LocRM.GetString("strMicrovialIn");
				lblNotice.ForeColor = System.Drawing.Color.Red;
				lblNotice.Visible = false;
			}
			else
			{
				FixVialPositions();
				this.lblNotice.Text = this.frmInitial.LocRM.GetString("strMicrovialOut");
				lblNotice.ForeColor =  System.Drawing.Color.Black;
				lblNotice.Visible = true;
				lblNotice.BringToFront();
				
				frmInitial.theIViewController.OpenVialRack();

				UserInput(false);
				RackStatus(false);
			}
			EnableButtons(true);
		}

		/// <summary>
		/// Rack notifications come in here; the VialRackIsOut setter updates the buttons, and a
		/// returned rack re-enables the status form's indicators.
		/// </summary>
		public void VialRackHolder(bool ejected)
		{
			VialRackIsOut = ejected;
			if (!ejected)
			{
				frmInitial.formStatus.EnableReagentAndVialIndicators(true);
			}
		}

		public bool CloseRequested
		{
			get
			{
				return _closeRequested;
			}
			set
			{
				_closeRequested = value;
			}
		}

		/// <summary>
		/// Rack out shows and focuses OK and hides Cancel and the notice. Rack in shows Cancel and
		/// the notice; if OK or Cancel was waiting, it closes the form now.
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
			
				this.lblNotice.Visible = !value;

				this.btnCancel.Visible = !value;
				if (this.btnCancel.Visible)
				{
					this.btnCancel.Focus();
				}
				
				this.btnOK.Visible = value;
				if (this.btnOK.Visible)
				{
					this.btnOK.Focus();
				}
				
				if (_vialRackIsOut)
				{
					this.lblNotice.Text = this.frmInitial.LocRM.GetString("strMicrovialIn");
					lblNotice.ForeColor =  System.Drawing.Color.Red;
					lblNotice.Visible = false;
				}	
				else
				{
					if (CloseRequested)
					{
						DoClose();
						this.lblNotice.Text = this.frmInitial.LocRM.GetString("strMicrovialOut");
						lblNotice.ForeColor =  System.Drawing.Color.Black;
						lblNotice.Visible = false;
					}
				}
			}
		}

		/// <summary>
		/// Swaps OK and Vials-out visibility; whichever branch runs, OK ends visible.
		/// </summary>
		public void RackStatus(bool rackIsOut)
		{
			if (rackIsOut)
			{
				this.btnOK.Visible = true;
				this.btnVialsOut.Visible = false;
				this.lblNotice.Visible = false;
			}
			else
			{
				this.btnOK.Visible = false;
				this.btnVialsOut.Visible = true;
			}

			this.btnOK.Visible = true;
		}

		/// <summary>
		/// Maps indicator numbers 1 to 6 to their controls; null otherwise.
		/// </summary>
		private ReagentVialStatus GetReagentVialStatus(int reagentNr)
		{
			switch (reagentNr)
			{
				case 1:
					return reagentVialStatus1;
				case 2: 
					return reagentVialStatus2;
				case 3:
					return reagentVialStatus3;
				case 4:
					return reagentVialStatus4;
				case 5:
					return reagentVialStatus5;
				case 6:
					return reagentVialStatus6;
				default:
					return null;
			}
		}
		
		/// <summary>
		/// Comma-separated localized short names of the analytes selected for the vial. The
		/// resource key is "str" plus the first three capital letters, so Glucose gives "strGLU"
		/// and Lactate gives "strLAC". Glutamate uses "strGLT" because it would also produce
		/// "strGLU". An empty result is what callers treat as no analyte selected.
		/// </summary>
		private string GetAnalyseString(VialStatus theVial)
		{
			string analyseString = "";

			ReagentVialStatus rvs;
			bool first = true;

			string analyte = "";
			for (int i = 1 ; i <= 6 ; i++)
			{
				rvs = GetReagentVialStatus (i);
				if (rvs.AnalyteCode != null)
				{
					if (frmInitial.theIViewController.GetAnalyseForAnalyte(theVial.VialNr, rvs.AnalyteCode))
					{
						if (rvs.AnalyteCode.Equals("Glutamate"))
						{
							analyte = "strGLT";
						}
						else
						{
							analyte = "str" + rvs.AnalyteCode.ToUpper().Substring(0, 3);
						}

						if (first)
						{
							analyseString = frmInitial.LocRM.GetString(analyte);
							first = false;
						}
						else
						{
							analyseString += ", " + frmInitial.LocRM.GetString(analyte);
						}
					}
				}
			}

			return analyseString;
		}
	
		/// <summary>
		/// Disables or re-enables all five action buttons together.
		/// </summary>
		private void EnableButtons(bool enable)
		{
			this.btnVialsOut.Enabled = enable;
			this.btnOK.Enabled = enable;
			this.btnCheckBatch.Enabled = enable;
			this.btnCancel.Enabled = enable;
			this.btnClear.Enabled = enable;
		}

		/// <summary>
		/// Lists a header line and one line per batch vial: number, patient, catheter, date, time,
		/// then the vial ID when present, and the analytes. With no batch vial, only a header
		/// marked as empty is shown. Buttons stay disabled until the list closes.
		/// </summary>
		private void btnCheckBatch_Click(object sender, System.EventArgs e)
		{
			EnableButtons(false);
			pnlInstructions.Visible = false;
			bool empty = true;

			string reagentstring = "";

			lbCheckList.Items.Clear();
			lbCheckList.Items.Add(frmInitial.LocRM.GetString("strCheckList"));

			VialStatus theVial;

			for (int i = 1; i <= FormPatient.NR_OF_VIALS; i ++)
			{
				theVial = this.GetVial(i);

				reagentstring = GetAnalyseString(theVial);
			
				if (theVial.BatchVial)
				{
					empty = false;
					if (theVial.VialID != "")
					{
						lbCheckList.Items.Add(String.Format("{0}: {1}, {2}, {3} {4} ({5}, {6})", theVial.VialNr, theVial.Name, theVial.Catheter, theVial.VialDateTime.ToShortDateString(), theVial.VialDateTime.ToString(MILEDEX.SeriesBase.MyCultureInfo.ShortTimeFormat), theVial.VialID, reagentstring));
					
					}
					else
					{
						lbCheckList.Items.Add(String.Format("{0}: {1}, {2}, {3} {4} ({5})", theVial.VialNr, theVial.Name, theVial.Catheter, theVial.VialDateTime.ToShortDateString(), theVial.VialDateTime.ToString(MILEDEX.SeriesBase.MyCultureInfo.ShortTimeFormat), reagentstring));
					}
				}
			}

			if (empty)
			{
				lbCheckList.Items.Clear();
				lbCheckList.Items.Add(String.Format("{0} ({1})", frmInitial.LocRM.GetString("strCheckList"), frmInitial.LocRM.GetString("strListIsEmpty")));
			}

			// Keeps the close button 4 pixels above the list's bottom edge.
			btnCloseCheckList.Top = lbCheckList.Top + lbCheckList.Height - btnCloseCheckList.Height - 4;

			lbCheckList.BringToFront();
			lbCheckList.Show();
			btnCloseCheckList.BringToFront();

			btnCloseCheckList.Show();
		}

		/// <summary>
		/// Picking any line closes the list and re-enables three of the buttons; Cancel and Clear
		/// stay disabled.
		/// </summary>
		private void lbCheckList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (this.lbCheckList.SelectedIndex >= 0)
			{
				this.btnVialsOut.Enabled = true;
				this.btnOK.Enabled = true;
				this.btnCheckBatch.Enabled = true;
				this.btnCloseCheckList.Hide();
				this.lbCheckList.Hide();
			}
		}

		/// <summary>
		/// Lowest-numbered batch vial, or null.
		/// </summary>
		private VialStatus GetFirstBatchVial()
		{
			for (int i = 1; i <= FormPatient.NR_OF_VIALS; i++)
			{
				VialStatus aVialStatus = GetVial(i);

				if(aVialStatus.BatchVial)
				{
					return aVialStatus;
				}
			}

			return null;
		}

		/// <summary>
		/// Scans the panel's controls, whose order is not by number, and keeps the batch vial with
		/// the highest VialNr.
		/// </summary>
		private VialStatus GetLastBatchVial()
		{
			VialStatus result = null;
			foreach (System.Windows.Forms.Control ctrl in this.pnlVials.Controls)
			{
				if (ctrl is VialStatus)
				{
					VialStatus vs = (VialStatus)ctrl;
					if (vs.BatchVial)
					{
						if (result == null)
						{
							result = vs;
						}
						else
						{
							if (vs.VialNr > result.VialNr)
							{
								result = vs;
							}
						}
					}
				}
			}
			return result;
		}

		#region SIP

		/// <summary>
		/// Programmatic text changes also land in step1Vial, so callers set step1Vial before
		/// filling the box.
		/// </summary>
		private void txtVialID_TextChanged(object sender, System.EventArgs e)
		{
			if (step1Vial != null)
			{
				step1Vial.VialID = this.txtVialID.Text;
			}
		}

		/// <summary>
		/// Keeps the source vial's time of day and only replaces its date.
		/// </summary>
		private void dtPick_ValueChanged(object sender, System.EventArgs e)
		{
			if (step1Vial != null)
			{
				step1Vial.VialDateTime = (this.dtPick.Value.Date + step1Vial.VialDateTime.TimeOfDay);
			}
		}
		
		#endregion

		/// <summary>
		/// Restores the buttons and instructions hidden by btnCheckBatch_Click.
		/// </summary>
		private void btnCloseCheckList_Click(object sender, System.EventArgs e)
		{
			EnableButtons(true);
			pnlInstructions.Visible = true;
			btnCloseCheckList.Hide();
			lbCheckList.Hide();
			btnCloseCheckList.Hide();
		}

		/// <summary>
		/// Hands control back to the actions dialog and resets this form for its next use.
		/// </summary>
		private void DoClose()
		{
			frmInitial.SetLastDialog(DialogForm.DialogFormActions);
			frmInitial.DoShow(DialogForm.DialogFormActions);
			frmInitial.FormStatusEnable(true, FormStatus.DialogIndicatorTab.ditActions);
			this.Hide();
			btnVialsOut.Visible = true;
			this.CloseRequested = false;
			EnableButtons(true);
		}

		/// <summary>
		/// An ejected rack is closed. Otherwise a pending reagent-rack opening is cancelled, or
		/// failing that a pending vial-rack opening; in those two cases the actions dialog is
		/// recorded as the one to return to.
		/// </summary>
		private void CloseRack()
		{
			if (frmInitial.theIViewController.RackHolderIsEjected(RackModule.Vial))
			{
				frmInitial.theIViewController.CloseVialRack();
			}
			else if(frmInitial.theIViewController.CancelOpenReagentRack())
			{
				frmInitial.formStatus.LastRackHolderOutDialog = DialogForm.DialogFormActions;
			}
			else
			{
				frmInitial.theIViewController.CancelOpenVialRack();
				frmInitial.formStatus.LastRackHolderOutDialog = DialogForm.DialogFormActions;
			}
		}

		/// <summary>
		/// Restores the entry snapshot for visible vials only, closes the rack, and closes now or
		/// defers exactly as BtnOK_Click does.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			EnableButtons(false);
			VialStatus theVial;

			for (int i = 1; i <= FormPatient.NR_OF_VIALS; i ++)
			{
				theVial = this.GetVial(i);

				if ((theVial != null) && (theVial.Visible))
				{
					this.frmInitial.formStatus.CopyToStatusVials(vialSettingsAtEntry[i - 1], i);
				}
			}

			CloseRack();

			UserInput(true);
			this.btnVialsOut.Text = this.frmInitial.LocRM.GetString("strVialsOut");

			if (!VialRackIsOut)
			{
				DoClose();
				
			}
			else
			{
				this.lblNotice.Text = this.frmInitial.LocRM.GetString("strMicrovialsIn");
				lblNotice.Visible = true;
				this.CloseRequested = true;
			}
			SIPFocusProcessed = false;
		}

		/// <summary>
		/// After confirmation, every batch vial is freed, shown and cleared of patient and
		/// catheter. If any had a non-Empty status, the Vials-out path runs; otherwise positions
		/// are just pushed out.
		/// </summary>
		private void btnClear_Click(object sender, System.EventArgs e)
		{
			if (MILEDEX.Common.FormYesNo.ShowDialog(this.frmInitial.LocRM.GetString("strClearBatch"), System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
			{
				VialStatus theVialStatus;
				VialStatus theLastBatchVial = null;
				bool needClose = false;
				for (int i = 1 ; i <= FormPatient.NR_OF_VIALS ; i ++)
				{
					theVialStatus = GetVialStatusComponent(i);
					if (theVialStatus.BatchVial)
					{
						theVialStatus.Position		= 0;
						theVialStatus.BatchVial		= false;
						theVialStatus.Visible		= true;
						theVialStatus.Catheter		= "";
						theVialStatus.Name			= "";
						if (theVialStatus.Status != VialStatusEnum.Empty && theVialStatus.Status != VialStatusEnum.Empty)
						{
							needClose = true;
						}
						if (theLastBatchVial == null)
						{
							theLastBatchVial = theVialStatus;
						}
					}
				}
				this.comboBoxMHCatheter.SelectedIndex = -1;
				this.comboBoxMHCatheter.Invalidate();
				this.comboBoxMHPatientID.SelectedIndex = -1;
				this.comboBoxMHPatientID.Invalidate();
				this.txtVialID.Text		 = "";
				if (needClose)
				{
					this.btnVialsOut_Click(sender, e);
				}
				else
				{
					this.FixVialPositions();
				}
				
				this.picArrow.Visible = false;
				this.propagateNextClick = false;
				this.ReassignVialsForActiveAdmissions();
			}
		}

		/// <summary>
		/// For empty vials only, turns Urea measurement off when blocking and on when not.
		/// </summary>
		private void BlockUrea(Boolean doBlock)
		{
			VialStatus theVial;

			for(int i = 1; i <= FormPatient.NR_OF_VIALS; i ++)
			{
				theVial = this.GetVial(i);
				if ((theVial != null) && (theVial.Status == VialStatusEnum.Empty))
				{
					this.frmInitial.theIViewController.SetAnalyseForAnalyte(i, "Urea", !doBlock);
				}
			}
		}

		/// <summary>
		/// In 12-hour mode, stepping between 11 and 12 in either direction flips AM/PM like a
		/// clock: 11 AM up gives 12 PM and 12 PM down gives 11 AM. Rolling from 12 to 1 flips
		/// nothing.
		/// </summary>
		private void udHours_ValueChanged(object sender, System.EventArgs e)
		{
			if ( FormInitial.theAMstring != "" )
			{
				switch((int) this.LastHourValue)
				{
					case 11:
						if (udHours.Value == 12)
						{
							if (rbAM.Checked)
							{
								rbPM.Checked = true;
							}
							else
							{
								rbAM.Checked = true;
							}
						}
						break;
					case 12:
						if (udHours.Value == 11)
						{
							if (rbAM.Checked)
							{
								rbPM.Checked = true;
							}
							else
							{
								rbAM.Checked = true;
							}
						}
						break;
				}
			}
			this.LastHourValue = udHours.Value;
		}

		/// <summary>
		/// Shows the picture for the configured vial type: none for MicroVial and a fixed
		/// image-list entry for the other two types; any other value leaves the picture as it was.
		/// </summary>
		public void OnShowForm()
		{
			frmInitial.ActivateStatusMessages(false);
			frmInitial.SetLastDialog(DialogForm.DialogFormBatchNew);
			if(this.imageList1.Images.Count > 11)
			{
				switch(RennodexParameters.MicrovialType)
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

			ShowVialID(RennodexParameters.UseVialID);
			lblNotice.Visible = false;
		}

		/// <summary>
		/// Shows or hides the vial ID field and its label together.
		/// </summary>
		public void ShowVialID(Boolean doShow)
		{
			txtVialID.Visible = doShow;
			lblVialID.Visible = doShow;
			txtVialID.Enabled = doShow;
		}

		/// <summary>
		/// Brings the dialog back on top and keeps the main form's status messages off.
		/// </summary>
		public void RestoreDialog()
		{
			this.Show();
			this.BringToFront();
			frmInitial.ActivateStatusMessages(false);
		}

		/// <summary>
		/// Activating also hides the vial ID field, whatever the parameter says.
		/// </summary>
		public void ActivateForm()
		{
			this.Activate();
			frmInitial.FormStatusEnable(false);
			ShowVialID(false);
		}
		#region SIP Handling
		/// <summary>
		/// A press on the background commits any open time panel and parks focus on the check-batch
		/// button.
		/// </summary>
		private void FormBatchAnalysesNew_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.CloseTimePanel(sender, e);
			this.btnCheckBatch.Focus();
		}

		/// <summary>
		/// Only runs when SIP input is enabled, not already running and not flagged as processed.
		/// For the vial ID box it fills the shared SIP form with the current label and text, stacks
		/// its controls and focuses its input. The finally block clears the guard even if showing
		/// fails.
		/// </summary>
		private void SIPFocusProcessing(object sender)
		{
			if (!RennodexParameters.UseSIP)
			{
				return;
			}

			if (inSIPFocusProcessing)
			{
				return;
			}

			if (SIPFocusProcessed)
			{
                return;
			}

			try
			{
				inSIPFocusProcessing = true;

				frmInitial.formSIP.lbFunc.Text = this.lblHeader.Text;
				frmInitial.formSIP.lbFunc.Visible = true;

				if (sender == txtVialID)
				{
					frmInitial.SIPfor = SIPforEnum.VialIDbatch;
					frmInitial.formSIP.labelVialID.Text	= this.lblVialID.Text;
					frmInitial.formSIP.tbVialID.Text	= txtVialID.Text;
					frmInitial.formSIP.pnVialID.BringToFront();
					frmInitial.formSIP.lbFunc.BringToFront();
					frmInitial.formSIP.btOK.BringToFront();
					frmInitial.formSIP.btCancel.BringToFront();
					frmInitial.formSIP.sipTextBoxServiceCode.SendToBack();
					frmInitial.formSIP.sipTextBoxServiceCode.Enabled = true;
					frmInitial.formSIP.Show();
					if (sender == txtVialID)
					{
						frmInitial.formSIP.tbVialID.Focus();
					}
					frmInitial.formSIP.BringToFront();
				}
			}
			finally
			{
				inSIPFocusProcessing = false;
			}
		}

		/// <summary>
		/// Opens the SIP panel only when the vial ID box really holds focus.
		/// </summary>
		private void txtVialID_GotFocus(object sender, System.EventArgs e)
		{
			if (this.txtVialID.Focused)
			{
				SIPFocusProcessing(sender);
			}
		}

		#endregion

		/// <summary>
		/// Clicks on the form or its main panels move focus to btnOK.
		/// </summary>
		private void FormBatchAnalysesNew_Click(object sender, System.EventArgs e)
		{
			btnOK.Focus();
		}

		/// <summary>
		/// Calls SetLocation each time the form moves.
		/// </summary>
		private void FormBatchAnalysesNew_LocationChanged(object sender, System.EventArgs e)
		{
			this.SetLocation();
		}

		/// <summary>
		/// Clicks on the read-only time boxes use the focus handlers, so clicking a box that
		/// already has focus still toggles the panel.
		/// </summary>
		private void tboxInterval_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			tboxInterval_GotFocus(sender, new System.EventArgs());
		}

		private void tboxTime_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			tboxTime_GotFocus(sender, new System.EventArgs());
		}

		private void txtVialID_Enter(object sender, System.EventArgs e)
		{

		}

		private void cboxCatheter_GotFocus(object sender, System.EventArgs e)
		{
		}

		private void cboxPatient_GotFocus(object sender, System.EventArgs e)
		{
		}

		private void udHoursMinutes_LostFocus(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Clicking the vial ID box opens SIP input even when it already has focus.
		/// </summary>
		private void txtVialID_Click(object sender, System.EventArgs e)
		{
			SIPFocusProcessing(sender);
		}

		#endregion SIP
	}
}
