/*
 * Runs the patient-entry dialog: up to eight patient slots are edited here, catheter names are
 * assigned to instrument vials, and this state is saved to and restored from an XML settings file.
 * Patient fields live in theRegisteredPatients, and each vial's catheter and owning slot live in
 * formInitial.formStatus. The static LastSettings mirrors both for saving: UpdateLastSettings
 * copies into it before WriteSettings serialises it, and ReadSettings plus the constructor replay
 * it back into formStatus. DoChangeDialog is the commit path: it rejects duplicate IDs and then
 * calls RegisterPatient for every slot, which opens or updates admissions through
 * theIViewController. Four catheter combo boxes show a sliding window of four consecutive vials
 * that starts at FirstDisplayedPosition, and the NoIndexChangeUpdate flag keeps programmatic combo
 * changes from re-entering the selection handler.
 */
using MILEDEX.Common.GUI;
namespace MILEDEX.UserGUI
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using MILEDEX.Common;
	using Data;
    using System.Xml;
    using System.IO;
    using WinCEControls;
    using StatusBar_FORSCUS;
    using MILEDEX.ViewLibrary.Enumerations;
    using MILEDEX.WinCEControls;


    /// <summary>
    /// The four patient text boxes are one shared editor for whichever slot
    /// LastSelectedPatientContainer names. When the slot changes, the boxes must first be written
    /// back into the old slot and only then loaded from the new one, or edits land in the wrong
    /// patient. FixPatientSelection does the two steps in that order.
    /// </summary>
    public class FormPatient : FormWithTryAction, IForscusForms
	{
        #region fields

        private System.Windows.Forms.Label labelFirstName;
		private System.Windows.Forms.Label labelLastName;
		private System.Windows.Forms.Label labelIDNumber;
		private System.Windows.Forms.Label labelNote;
        private FormInitial formInitial;
        /// <summary>
        /// Catheter combo that opened the on-screen new-catheter entry. It is remembered so that
        /// AddNewCatheterFromSipForm can select the new name, or restore the old one, after the
        /// asynchronous entry form closes.
        /// </summary>
        private FenmeLia.ComboBoxMH ComboBoxForSIPactions;
        /// <summary>
        /// Catheter name the SIP-edited combo showed before the new-catheter item was picked.
        /// AddNewCatheterFromSipForm reselects it when the entry is cancelled.
        /// </summary>
        private string defaultCatheterForSIPactions;
        /// <summary>
        /// Directory that ReadSettings and WriteSettings combine with LAST_SETTINGS_FILE for the
        /// default location. The SD card variant uses its own fixed directory inline.
        /// </summary>
        private const string STORAGE_DEVICE = @"C:\PELNOVIK";
        private const string LAST_SETTINGS_FILE = "LastSettings.xml";
        /// <summary>
        /// Sizes theRegisteredPatients and LastSettings.Position. Slot indices run 0 to 7, while
        /// patient numbers stored per vial run 1 to 8.
        /// </summary>
        public const int MAX_NR_OF_PATIENTS = 8;
        /// <summary>
        /// Set by every catheter combo change and cleared by SetCatheterLocations, which skips its
        /// push to the controller while this is false. It starts true so the first call always
        /// pushes.
        /// </summary>
        bool combosDirty = true;

        /// <summary>
        /// One-based number of the vial shown in the top catheter combo. The other three combos
        /// show the next three vials.
        /// </summary>
        private int _firstDisplayedPosition = 1;
        private System.Windows.Forms.PictureBox picBatchVial1;
        private System.Windows.Forms.PictureBox picBatchVial2;
        private System.Windows.Forms.PictureBox picBatchVial3;
        private System.Windows.Forms.PictureBox picBatchVial4;
        private TransparentPanel transparentPanel1;
        private TransparentLabel transparentLabel1;
        private TransparentLabel lblPatientList;
        private System.Windows.Forms.PictureBox pictureBox2;
        private TextBoxOwnerDrawn textBoxFirstPosition1;
        private TextBoxOwnerDrawn textBoxFirstPosition2;
        private TextBoxOwnerDrawn textBoxFirstPosition3;
        private MyScrollbar myScrollbar1;
        private TextBoxOwnerDrawn textBoxFirstPosition4;
        private TransparentPanel pnlClearPosition;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.ComponentModel.IContainer components;
        private VScrollBar vScrollBar1;
        public FenmeLia.ComboBoxMH comboBoxPatientContainers;
        private FenmeLia.ComboBoxMH comboBoxCatheter1Position;
        private FenmeLia.ComboBoxMH comboBoxCatheter2Position;
        private FenmeLia.ComboBoxMH comboBoxCatheter3Position;
        private FenmeLia.ComboBoxMH comboBoxCatheter4Position;
        /// <summary>
        /// Out-of-range values are not rejected but snapped to the last full window. With 16 vials,
        /// assigning 0 or 14 both give 13, which shows vials 13 to 16, while 5 is kept and shows
        /// vials 5 to 8.
        /// </summary>
        private int FirstDisplayedPosition
        {
            get { return _firstDisplayedPosition; }
            set
            {
                if ((value < 1) || (value > NR_OF_VIALS - 3))
                {
                    _firstDisplayedPosition = NR_OF_VIALS - 3;
                }
                else
                {
                    _firstDisplayedPosition = value;
                }
            }
        }

        /// <summary>
        /// Re-entry guard for WriteSettings: a write started while another is in progress returns
        /// at once.
        /// </summary>
        private bool isWritingSettings = false;
        /// <summary>
        /// Counter rather than flag so nested ReadSettings calls balance out. WriteSettings shows a
        /// warning when it runs while this is above zero.
        /// </summary>
        private int isReadingSettings = 0;
        /// <summary>
        /// Running totals shown in WriteSettings' error dialog, to tell a failed delete from a
        /// failed write.
        /// </summary>
        private int nrOfDeleteAttemps = 0;
        private int nrOfSuccessfulDeleteAttemps = 0;
        private int nrOfSuccessfulWriteAttempts = 0;

        /// <summary>
        /// Holder pairing a position with a catheter name. The "-" default is the same marker the
        /// combos use for a vial with no catheter.
        /// </summary>
        public class VialLocations
        {
            public int Position = 0;    //1-8
            public string CatheterName = "-";
            public VialLocations()
            { }
        }
        /// <summary>
        /// One saved patient slot. Catheter is indexed by zero-based vial number and is sized from
        /// NR_OF_VIALS at the moment the item is built. The six graph selections default to "-" and
        /// are only read from and written to the file in this code.
        /// </summary>
        public class LastSettingsItem
        {
            public string FirstName;
            public string LastName;
            public string PatientID;
            public string Notes;
            public string[] Catheter;
            public string GraphCatheter1Selection = "-";
            public string GraphCatheter2Selection = "-";
            public string GraphCatheter3Selection = "-";
            public string GraphAnalyte1Selection = "-";
            public string GraphAnalyte2Selection = "-";
            public string GraphAnalyte3Selection = "-";
            /// <summary>
            /// Starts every text field empty, so a freshly built item never holds null. The
            /// catheters start as empty strings here, but LastSettings' static constructor
            /// overwrites them with "-".
            /// </summary>
            public LastSettingsItem()
            {
                FirstName = "";
                LastName = "";
                PatientID = "";
                Notes = "";
                Catheter = new string[FormPatient.NR_OF_VIALS];
                for (int i = 0; i < FormPatient.NR_OF_VIALS; i++)
                {
                    Catheter[i] = "";
                }
            }
        }
        /// <summary>
        /// Process-wide saved state shared by all code that touches FormPatient.LastSettings.
        /// ReadSettings fills it, UpdateLastSettings and WriteSettings refresh it, and the
        /// constructor replays it into formStatus.
        /// </summary>
        public class LastSettings
        {
            public static LastSettingsItem[] Position;
            private static string _ReagentCassetteCode = "";
            /// <summary>
            /// Stores null as an empty string, so readers and WriteSettings never see null here.
            /// </summary>
            public static string ReagentCassetteCode
            {
                get { return _ReagentCassetteCode; }
                set
                {
                    if (value != null)
                    {
                        _ReagentCassetteCode = value;
                    }
                    else
                    {
                        _ReagentCassetteCode = "";
                    }
                }
            }
            public static PatientDataDeviceEnum PatientDataDevice;
            /// <summary>
            /// Starts ten days before the time the class is first touched. ReadSettings uses the
            /// same ten-day step when a saved time lies in the future.
            /// </summary>
            public static DateTime LastPrintoutTime = DateTime.Now.AddDays(-10);
            public static DateTime LastMoveCLIATime = DateTime.Now;
            /// <summary>
            /// Runs on first access to LastSettings and builds one item per patient slot, with
            /// every vial's catheter set to "-". The array sizes use NR_OF_VIALS as it stands at
            /// that moment.
            /// </summary>
            static LastSettings()
            {
                Position = new LastSettingsItem[FormPatient.MAX_NR_OF_PATIENTS];
                for (int i = 0; i < FormPatient.MAX_NR_OF_PATIENTS; i++)
                {
                    Position[i] = new LastSettingsItem();
                    for (int j = 0; j < FormPatient.NR_OF_VIALS; j++)
                    {
                        Position[i].Catheter[j] = "-";
                    }
                }

            }
        };
        /// <summary>
        /// Defaults to 16 and is replaced in the constructor by the hardware's vial count. Every
        /// vial loop and the window bound NR_OF_VIALS - 3 read it, so it must be set before they
        /// run.
        /// </summary>
        public static int NR_OF_VIALS = 16;
        /// <summary>
        /// Label texts filled by SetLabels, from either the alias strings or the localized
        /// resources. NewCatheterString is the combo item whose selection starts new-catheter
        /// entry, so comparisons against it rely on SetLabels having run.
        /// </summary>
        public static String PatientString = "";
        public static String IDString = "";
        public static String FirstNameString = "";
        public static String LastNameString = "";
        public static String NotesString = "";
        public static String CatheterString = "";
        public static String NewCatheterString = "";
        public MILEDEX.WinCEControls.SIPTextBox textBoxNotes;
		public MILEDEX.WinCEControls.SIPTextBox textBoxFirstName;
        public MILEDEX.WinCEControls.SIPTextBox textBoxLastName;
        public MILEDEX.WinCEControls.SIPTextBox textBoxIDNumber;
        public MILEDEX.WinCEControls.ColoredButton coloredButtonNewPatient;
        #endregion

        /// <summary>
        /// Shows the new-patient button and the clear-position panel only when formStatus allows
        /// another patient at the selected one-based slot and aNewPatient is false. Otherwise both
        /// are hidden.
        /// </summary>
        void SetPatientButtons(bool aNewPatient)
        {
            if (formInitial.formStatus.OKToShowAnotherPatient(this.comboBoxPatientContainers.SelectedIndex + 1))
            {
                this.coloredButtonNewPatient.Visible = !aNewPatient;
                this.pnlClearPosition.Visible = !aNewPatient;
                return;
            }

            this.coloredButtonNewPatient.Visible = false;
            this.pnlClearPosition.Visible = false;
        }
        /// <summary>
        /// Set by DoChangeDialog when a commit ends with no patient registered, and cleared at the
        /// start of each commit.
        /// </summary>
        public bool NoPatientRegistered { get; set; }

        /// <summary>
        /// Zero-based slot whose data the text boxes currently show, or -1 before any slot is
        /// chosen. WriteSettings does nothing while it is negative.
        /// </summary>
        public int LastSelectedPatientContainer = -1;

        /// <summary>
        /// The order matters here. LastSettings is filled from the default file first, then
        /// formStatus takes its saved settings, and only then is each saved vial assignment
        /// replayed into formStatus.
        /// </summary>
        public FormPatient(FormInitial f)
		{
            InitialLocation = CommonConstants.DialogLocation;
            InitializeComponent();

            formInitial = f;

            // Every slot gets an object up front, so later code indexes theRegisteredPatients
            // without null checks.
            theRegisteredPatients = new PatientDetailed[MAX_NR_OF_PATIENTS];

            for (int i = 0; i < MAX_NR_OF_PATIENTS; i++)
            {
                theRegisteredPatients[i] = new PatientDetailed();
            }

            ReadSettings(false);

            formInitial.formStatus.SetLastSettingsThings();

            string catheterName = "";
            //Now setup all the stuff

            NR_OF_VIALS = formInitial.theIViewController.GetHardware().NoOfVials;

            // Replays the saved catheter map. For example, Position[2].Catheter[4] = "A" makes
            // vial 5 carry catheter "A" owned by patient 3, while "-" and empty entries leave the
            // vial untouched.
            for (int p = 0; p < MAX_NR_OF_PATIENTS; p++)
            {
                for (int v = 0; v < FormPatient.NR_OF_VIALS; v++)
                {
                    catheterName = LastSettings.Position[p].Catheter[v];
                    if (catheterName != "-" && catheterName != "")
                    {
                        formInitial.formStatus.SetVialCatheterLocation(v + 1, catheterName);
                        // A control-sample catheter is not owned by a slot. Such a vial gets
                        // patient position 999, which GetPositionString shows as " (CS)".
                        if (catheterName == FormInitial.ControlSampleString)
                        {
                            formInitial.formStatus.SetVialPatientPosition(v + 1, 999);
                        }
                        else
                        {
                            formInitial.formStatus.SetVialPatientPosition(v + 1, p + 1);
                        }
                    }
                }
            }
        }

        public void UseSIP(bool useSIP)
        {
        }



        protected override void Dispose(bool disposing)
		{

			base.Dispose( disposing );
		}

        #region Designer
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormPatient));
            this.labelNote = new System.Windows.Forms.Label();
            this.labelIDNumber = new System.Windows.Forms.Label();
            this.labelLastName = new System.Windows.Forms.Label();
            this.labelFirstName = new System.Windows.Forms.Label();
            this.textBoxNotes = new MILEDEX.WinCEControls.SIPTextBox();
            this.coloredButtonNewPatient = new MILEDEX.WinCEControls.ColoredButton();
            this.textBoxIDNumber = new MILEDEX.WinCEControls.SIPTextBox();
            this.textBoxFirstName = new MILEDEX.WinCEControls.SIPTextBox();
            this.textBoxLastName = new MILEDEX.WinCEControls.SIPTextBox();
            this.picBatchVial1 = new System.Windows.Forms.PictureBox();
            this.picBatchVial2 = new System.Windows.Forms.PictureBox();
            this.picBatchVial3 = new System.Windows.Forms.PictureBox();
            this.picBatchVial4 = new System.Windows.Forms.PictureBox();
            this.transparentPanel1 = new MILEDEX.WinCEControls.TransparentPanel();
            this.transparentLabel1 = new MILEDEX.WinCEControls.TransparentLabel();
            this.lblPatientList = new MILEDEX.WinCEControls.TransparentLabel();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.textBoxFirstPosition1 = new MILEDEX.WinCEControls.TextBoxOwnerDrawn();
            this.textBoxFirstPosition2 = new MILEDEX.WinCEControls.TextBoxOwnerDrawn();
            this.textBoxFirstPosition3 = new MILEDEX.WinCEControls.TextBoxOwnerDrawn();
            this.textBoxFirstPosition4 = new MILEDEX.WinCEControls.TextBoxOwnerDrawn();
            this.myScrollbar1 = new MILEDEX.WinCEControls.MyScrollbar();
            this.pnlClearPosition = new MILEDEX.WinCEControls.TransparentPanel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.vScrollBar1 = new System.Windows.Forms.VScrollBar();
            this.comboBoxPatientContainers = new FenmeLia.ComboBoxMH(this.components);
            this.comboBoxCatheter1Position = new FenmeLia.ComboBoxMH(this.components);
            this.comboBoxCatheter2Position = new FenmeLia.ComboBoxMH(this.components);
            this.comboBoxCatheter3Position = new FenmeLia.ComboBoxMH(this.components);
            this.comboBoxCatheter4Position = new FenmeLia.ComboBoxMH(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.picBatchVial1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBatchVial2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBatchVial3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBatchVial4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // labelNote
            // 
            resources.ApplyResources(this.labelNote, "labelNote");
            this.labelNote.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(57)))), ((int)(((byte)(57)))), ((int)(((byte)(57)))));
            this.labelNote.Name = "labelNote";
            // 
            // labelIDNumber
            // 
            resources.ApplyResources(this.labelIDNumber, "labelIDNumber");
            this.labelIDNumber.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(57)))), ((int)(((byte)(57)))), ((int)(((byte)(57)))));
            this.labelIDNumber.Name = "labelIDNumber";
            // 
            // labelLastName
            // 
            resources.ApplyResources(this.labelLastName, "labelLastName");
            this.labelLastName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(57)))), ((int)(((byte)(57)))), ((int)(((byte)(57)))));
            this.labelLastName.Name = "labelLastName";
            // 
            // labelFirstName
            // 
            resources.ApplyResources(this.labelFirstName, "labelFirstName");
            this.labelFirstName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(57)))), ((int)(((byte)(57)))), ((int)(((byte)(57)))));
            this.labelFirstName.Name = "labelFirstName";
            // 
            // textBoxNotes
            // 
            this.textBoxNotes.AcceptsTab = true;
            this.textBoxNotes.CassetteCodeScanProof = false;
            this.textBoxNotes.DiacriticCharacters = true;
            resources.ApplyResources(this.textBoxNotes, "textBoxNotes");
            this.textBoxNotes.FolderProof = false;
            this.textBoxNotes.GreekCharacters = false;
            this.textBoxNotes.LastControl = null;
            this.textBoxNotes.Name = "textBoxNotes";
            this.textBoxNotes.NextControl = this.coloredButtonNewPatient;
            this.textBoxNotes.Numeric = false;
            this.textBoxNotes.RussianCharacters = false;
            this.textBoxNotes.UpperCase = false;
            this.textBoxNotes.GreekCharacterChanged += new MILEDEX.WinCEControls.SIPTextBox.GreekCharacterChangedHandler(this.textBoxIDNumber_GreekCharacterChanged);
            this.textBoxNotes.Click += new System.EventHandler(this.textBoxAny_Click);
            this.textBoxNotes.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            this.textBoxNotes.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxAny_KeyDown);
            this.textBoxNotes.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxAny_KeyPress);
            this.textBoxNotes.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxAny_KeyUp);
            this.textBoxNotes.LostFocus += new System.EventHandler(this.textBoxNotes_LostFocus);
            // 
            // coloredButtonNewPatient
            // 
            this.coloredButtonNewPatient.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
            this.coloredButtonNewPatient.BackColorControl = null;
            this.coloredButtonNewPatient.Blink = 0;
            this.coloredButtonNewPatient.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            resources.ApplyResources(this.coloredButtonNewPatient, "coloredButtonNewPatient");
            this.coloredButtonNewPatient.LastControl = null;
            this.coloredButtonNewPatient.MultipleLines = true;
            this.coloredButtonNewPatient.Name = "coloredButtonNewPatient";
            this.coloredButtonNewPatient.NextControl = this.textBoxIDNumber;
            this.coloredButtonNewPatient.NormalImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonNewPatient.NormalImage")));
            this.coloredButtonNewPatient.PressedImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonNewPatient.PressedImage")));
            this.coloredButtonNewPatient.RepeatKey = false;
            this.coloredButtonNewPatient.TabStop = false;
            this.coloredButtonNewPatient.Transparent = false;
            this.coloredButtonNewPatient.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.coloredButtonNewPatient.Click += new System.EventHandler(this.coloredButtonNewPatient_Click);
            // 
            // textBoxIDNumber
            // 
            this.textBoxIDNumber.AcceptsTab = true;
            this.textBoxIDNumber.CassetteCodeScanProof = false;
            this.textBoxIDNumber.DiacriticCharacters = true;
            this.textBoxIDNumber.FolderProof = true;
            resources.ApplyResources(this.textBoxIDNumber, "textBoxIDNumber");
            this.textBoxIDNumber.GreekCharacters = false;
            this.textBoxIDNumber.LastControl = null;
            this.textBoxIDNumber.Name = "textBoxIDNumber";
            this.textBoxIDNumber.NextControl = this.textBoxFirstName;
            this.textBoxIDNumber.Numeric = false;
            this.textBoxIDNumber.RussianCharacters = false;
            this.textBoxIDNumber.UpperCase = false;
            this.textBoxIDNumber.GreekCharacterChanged += new MILEDEX.WinCEControls.SIPTextBox.GreekCharacterChangedHandler(this.textBoxIDNumber_GreekCharacterChanged);
            this.textBoxIDNumber.RussianCharacterChanged += new MILEDEX.WinCEControls.SIPTextBox.RussianCharacterChangedHandler(this.textBoxIDNumber_RussianCharacterChanged);
            this.textBoxIDNumber.Click += new System.EventHandler(this.textBoxAny_Click);
            this.textBoxIDNumber.TextChanged += new System.EventHandler(this.textBoxIDNumber_TextChanged);
            this.textBoxIDNumber.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxAny_KeyDown);
            this.textBoxIDNumber.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxAny_KeyPress);
            this.textBoxIDNumber.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxAny_KeyUp);
            this.textBoxIDNumber.Leave += new System.EventHandler(this.textBoxIDNumber_Leave);
            this.textBoxIDNumber.LostFocus += new System.EventHandler(this.textBoxIDNumber_LostFocus);
            // 
            // textBoxFirstName
            // 
            this.textBoxFirstName.AcceptsTab = true;
            this.textBoxFirstName.CassetteCodeScanProof = false;
            this.textBoxFirstName.DiacriticCharacters = true;
            resources.ApplyResources(this.textBoxFirstName, "textBoxFirstName");
            this.textBoxFirstName.FolderProof = false;
            this.textBoxFirstName.GreekCharacters = false;
            this.textBoxFirstName.LastControl = null;
            this.textBoxFirstName.Name = "textBoxFirstName";
            this.textBoxFirstName.NextControl = this.textBoxLastName;
            this.textBoxFirstName.Numeric = false;
            this.textBoxFirstName.RussianCharacters = false;
            this.textBoxFirstName.UpperCase = false;
            this.textBoxFirstName.GreekCharacterChanged += new MILEDEX.WinCEControls.SIPTextBox.GreekCharacterChangedHandler(this.textBoxIDNumber_GreekCharacterChanged);
            this.textBoxFirstName.Click += new System.EventHandler(this.textBoxAny_Click);
            this.textBoxFirstName.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            this.textBoxFirstName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxAny_KeyDown);
            this.textBoxFirstName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxAny_KeyPress);
            this.textBoxFirstName.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxAny_KeyUp);
            this.textBoxFirstName.LostFocus += new System.EventHandler(this.textBoxAny_LostFocus);
            // 
            // textBoxLastName
            // 
            this.textBoxLastName.AcceptsTab = true;
            this.textBoxLastName.CassetteCodeScanProof = false;
            this.textBoxLastName.DiacriticCharacters = true;
            resources.ApplyResources(this.textBoxLastName, "textBoxLastName");
            this.textBoxLastName.FolderProof = false;
            this.textBoxLastName.GreekCharacters = false;
            this.textBoxLastName.LastControl = null;
            this.textBoxLastName.Name = "textBoxLastName";
            this.textBoxLastName.NextControl = this.textBoxNotes;
            this.textBoxLastName.Numeric = false;
            this.textBoxLastName.RussianCharacters = false;
            this.textBoxLastName.UpperCase = false;
            this.textBoxLastName.GreekCharacterChanged += new MILEDEX.WinCEControls.SIPTextBox.GreekCharacterChangedHandler(this.textBoxIDNumber_GreekCharacterChanged);
            this.textBoxLastName.Click += new System.EventHandler(this.textBoxAny_Click);
            this.textBoxLastName.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            this.textBoxLastName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxAny_KeyDown);
            this.textBoxLastName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxAny_KeyPress);
            this.textBoxLastName.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxAny_KeyUp);
            this.textBoxLastName.LostFocus += new System.EventHandler(this.textBoxAny_LostFocus);
            // 
            // picBatchVial1
            // 
            resources.ApplyResources(this.picBatchVial1, "picBatchVial1");
            this.picBatchVial1.Name = "picBatchVial1";
            this.picBatchVial1.TabStop = false;
            // 
            // picBatchVial2
            // 
            resources.ApplyResources(this.picBatchVial2, "picBatchVial2");
            this.picBatchVial2.Name = "picBatchVial2";
            this.picBatchVial2.TabStop = false;
            // 
            // picBatchVial3
            // 
            resources.ApplyResources(this.picBatchVial3, "picBatchVial3");
            this.picBatchVial3.Name = "picBatchVial3";
            this.picBatchVial3.TabStop = false;
            // 
            // picBatchVial4
            // 
            resources.ApplyResources(this.picBatchVial4, "picBatchVial4");
            this.picBatchVial4.Name = "picBatchVial4";
            this.picBatchVial4.TabStop = false;
            // 
            // transparentPanel1
            // 
            this.transparentPanel1.Frame = MILEDEX.WinCEControls.FrameType.Box;
            this.transparentPanel1.Framed = true;
            resources.ApplyResources(this.transparentPanel1, "transparentPanel1");
            this.transparentPanel1.Name = "transparentPanel1";
            this.transparentPanel1.PenColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.transparentPanel1.Transparent = false;
            // 
            // transparentLabel1
            // 
            this.transparentLabel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
            this.transparentLabel1.Blink = 0;
            resources.ApplyResources(this.transparentLabel1, "transparentLabel1");
            this.transparentLabel1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(57)))), ((int)(((byte)(57)))), ((int)(((byte)(57)))));
            this.transparentLabel1.FrameColor = System.Drawing.Color.Black;
            this.transparentLabel1.Framed = false;
            this.transparentLabel1.Name = "transparentLabel1";
            this.transparentLabel1.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.transparentLabel1.Transparent = false;
            // 
            // lblPatientList
            // 
            this.lblPatientList.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
            this.lblPatientList.Blink = 0;
            resources.ApplyResources(this.lblPatientList, "lblPatientList");
            this.lblPatientList.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(57)))), ((int)(((byte)(57)))), ((int)(((byte)(57)))));
            this.lblPatientList.FrameColor = System.Drawing.Color.Black;
            this.lblPatientList.Framed = false;
            this.lblPatientList.Name = "lblPatientList";
            this.lblPatientList.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.lblPatientList.Transparent = false;
            // 
            // pictureBox2
            // 
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // textBoxFirstPosition1
            // 
            this.textBoxFirstPosition1.BackColor = System.Drawing.Color.White;
            this.textBoxFirstPosition1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.textBoxFirstPosition1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxFirstPosition1.DownArrow = false;
            resources.ApplyResources(this.textBoxFirstPosition1, "textBoxFirstPosition1");
            this.textBoxFirstPosition1.Indicator = MILEDEX.WinCEControls.IndicatorEnum.Circle;
            this.textBoxFirstPosition1.IndicatorNumber = 1;
            this.textBoxFirstPosition1.Name = "textBoxFirstPosition1";
            this.textBoxFirstPosition1.PatientPosition = 1;
            this.textBoxFirstPosition1.TabStop = false;
            this.textBoxFirstPosition1.TextAlign = MILEDEX.WinCEControls.TextAlignExtended.MiddleCenter;
            // 
            // textBoxFirstPosition2
            // 
            this.textBoxFirstPosition2.BackColor = System.Drawing.Color.White;
            this.textBoxFirstPosition2.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.textBoxFirstPosition2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxFirstPosition2.DownArrow = false;
            resources.ApplyResources(this.textBoxFirstPosition2, "textBoxFirstPosition2");
            this.textBoxFirstPosition2.Indicator = MILEDEX.WinCEControls.IndicatorEnum.Circle;
            this.textBoxFirstPosition2.IndicatorNumber = 2;
            this.textBoxFirstPosition2.Name = "textBoxFirstPosition2";
            this.textBoxFirstPosition2.PatientPosition = 1;
            this.textBoxFirstPosition2.TabStop = false;
            this.textBoxFirstPosition2.TextAlign = MILEDEX.WinCEControls.TextAlignExtended.MiddleCenter;
            // 
            // textBoxFirstPosition3
            // 
            this.textBoxFirstPosition3.BackColor = System.Drawing.Color.White;
            this.textBoxFirstPosition3.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.textBoxFirstPosition3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxFirstPosition3.DownArrow = false;
            resources.ApplyResources(this.textBoxFirstPosition3, "textBoxFirstPosition3");
            this.textBoxFirstPosition3.Indicator = MILEDEX.WinCEControls.IndicatorEnum.Circle;
            this.textBoxFirstPosition3.IndicatorNumber = 3;
            this.textBoxFirstPosition3.Name = "textBoxFirstPosition3";
            this.textBoxFirstPosition3.PatientPosition = 1;
            this.textBoxFirstPosition3.TabStop = false;
            this.textBoxFirstPosition3.TextAlign = MILEDEX.WinCEControls.TextAlignExtended.MiddleCenter;
            // 
            // textBoxFirstPosition4
            // 
            this.textBoxFirstPosition4.BackColor = System.Drawing.Color.White;
            this.textBoxFirstPosition4.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.textBoxFirstPosition4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxFirstPosition4.DownArrow = false;
            resources.ApplyResources(this.textBoxFirstPosition4, "textBoxFirstPosition4");
            this.textBoxFirstPosition4.Indicator = MILEDEX.WinCEControls.IndicatorEnum.Circle;
            this.textBoxFirstPosition4.IndicatorNumber = 4;
            this.textBoxFirstPosition4.Name = "textBoxFirstPosition4";
            this.textBoxFirstPosition4.PatientPosition = 999;
            this.textBoxFirstPosition4.TabStop = false;
            this.textBoxFirstPosition4.TextAlign = MILEDEX.WinCEControls.TextAlignExtended.MiddleCenter;
            // 
            // myScrollbar1
            // 
            this.myScrollbar1.BackColor = System.Drawing.Color.White;
            this.myScrollbar1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.myScrollbar1.Index = 1;
            this.myScrollbar1.LargeChange = 2;
            resources.ApplyResources(this.myScrollbar1, "myScrollbar1");
            this.myScrollbar1.Maximum = 13;
            this.myScrollbar1.Minimum = 1;
            this.myScrollbar1.Name = "myScrollbar1";
            this.myScrollbar1.Silent = false;
            this.myScrollbar1.TabStop = false;
            this.myScrollbar1.Value = 1;
            this.myScrollbar1.IndexChanged += new System.EventHandler(this.myScrollbar1_IndexChanged);
            // 
            // pnlClearPosition
            // 
            this.pnlClearPosition.Frame = MILEDEX.WinCEControls.FrameType.Box;
            this.pnlClearPosition.Framed = true;
            resources.ApplyResources(this.pnlClearPosition, "pnlClearPosition");
            this.pnlClearPosition.Name = "pnlClearPosition";
            this.pnlClearPosition.PenColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.pnlClearPosition.Transparent = false;
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // vScrollBar1
            // 
            resources.ApplyResources(this.vScrollBar1, "vScrollBar1");
            this.vScrollBar1.Maximum = 70;
            this.vScrollBar1.Minimum = 1;
            this.vScrollBar1.Name = "vScrollBar1";
            this.vScrollBar1.SmallChange = 5;
            this.vScrollBar1.Value = 1;
            this.vScrollBar1.ValueChanged += new System.EventHandler(this.vScrollBar1_ValueChanged);
            // 
            // comboBoxPatientContainers
            // 
            this.comboBoxPatientContainers.BorderColor = System.Drawing.Color.Black;
            this.comboBoxPatientContainers.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.comboBoxPatientContainers.DownArrow = true;
            this.comboBoxPatientContainers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxPatientContainers, "comboBoxPatientContainers");
            this.comboBoxPatientContainers.ForeColor = System.Drawing.SystemColors.WindowText;
            this.comboBoxPatientContainers.FormattingEnabled = true;
            this.comboBoxPatientContainers.Indicator = MILEDEX.WinCEControls.IndicatorEnum.Circle;
            this.comboBoxPatientContainers.Items.AddRange(new object[] {
            resources.GetString("comboBoxPatientContainers.Items"),
            resources.GetString("comboBoxPatientContainers.Items1"),
            resources.GetString("comboBoxPatientContainers.Items2"),
            resources.GetString("comboBoxPatientContainers.Items3"),
            resources.GetString("comboBoxPatientContainers.Items4"),
            resources.GetString("comboBoxPatientContainers.Items5"),
            resources.GetString("comboBoxPatientContainers.Items6"),
            resources.GetString("comboBoxPatientContainers.Items7")});
            this.comboBoxPatientContainers.MarkedIndex = -1;
            this.comboBoxPatientContainers.Name = "comboBoxPatientContainers";
            this.comboBoxPatientContainers.Silent = true;
            this.comboBoxPatientContainers.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            this.comboBoxPatientContainers.Click += new System.EventHandler(this.comboBoxPatientContainers_Click);
            // 
            // comboBoxCatheter1Position
            // 
            this.comboBoxCatheter1Position.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.comboBoxCatheter1Position.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.comboBoxCatheter1Position.DownArrow = true;
            this.comboBoxCatheter1Position.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxCatheter1Position, "comboBoxCatheter1Position");
            this.comboBoxCatheter1Position.FormattingEnabled = true;
            this.comboBoxCatheter1Position.Indicator = MILEDEX.WinCEControls.IndicatorEnum.Square;
            this.comboBoxCatheter1Position.MarkedIndex = -1;
            this.comboBoxCatheter1Position.Name = "comboBoxCatheter1Position";
            this.comboBoxCatheter1Position.Silent = true;
            this.comboBoxCatheter1Position.TabStop = false;
            this.comboBoxCatheter1Position.SelectedIndexChanged += new System.EventHandler(this.comboBoxCatheter1Position_SelectedIndexChanged);
            // 
            // comboBoxCatheter2Position
            // 
            this.comboBoxCatheter2Position.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.comboBoxCatheter2Position.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.comboBoxCatheter2Position.DownArrow = true;
            this.comboBoxCatheter2Position.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxCatheter2Position, "comboBoxCatheter2Position");
            this.comboBoxCatheter2Position.FormattingEnabled = true;
            this.comboBoxCatheter2Position.Indicator = MILEDEX.WinCEControls.IndicatorEnum.Square;
            this.comboBoxCatheter2Position.MarkedIndex = -1;
            this.comboBoxCatheter2Position.Name = "comboBoxCatheter2Position";
            this.comboBoxCatheter2Position.Silent = true;
            this.comboBoxCatheter2Position.TabStop = false;
            this.comboBoxCatheter2Position.SelectedIndexChanged += new System.EventHandler(this.comboBoxCatheter2Position_SelectedIndexChanged);
            // 
            // comboBoxCatheter3Position
            // 
            this.comboBoxCatheter3Position.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.comboBoxCatheter3Position.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.comboBoxCatheter3Position.DownArrow = true;
            this.comboBoxCatheter3Position.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxCatheter3Position, "comboBoxCatheter3Position");
            this.comboBoxCatheter3Position.FormattingEnabled = true;
            this.comboBoxCatheter3Position.Indicator = MILEDEX.WinCEControls.IndicatorEnum.Square;
            this.comboBoxCatheter3Position.MarkedIndex = -1;
            this.comboBoxCatheter3Position.Name = "comboBoxCatheter3Position";
            this.comboBoxCatheter3Position.Silent = true;
            this.comboBoxCatheter3Position.TabStop = false;
            this.comboBoxCatheter3Position.SelectedIndexChanged += new System.EventHandler(this.comboBoxCatheter3Position_SelectedIndexChanged);
            // 
            // comboBoxCatheter4Position
            // 
            this.comboBoxCatheter4Position.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.comboBoxCatheter4Position.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.comboBoxCatheter4Position.DownArrow = true;
            this.comboBoxCatheter4Position.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxCatheter4Position, "comboBoxCatheter4Position");
            this.comboBoxCatheter4Position.FormattingEnabled = true;
            this.comboBoxCatheter4Position.Indicator = MILEDEX.WinCEControls.IndicatorEnum.Square;
            this.comboBoxCatheter4Position.MarkedIndex = -1;
            this.comboBoxCatheter4Position.Name = "comboBoxCatheter4Position";
            this.comboBoxCatheter4Position.Silent = true;
            this.comboBoxCatheter4Position.TabStop = false;
            this.comboBoxCatheter4Position.SelectedIndexChanged += new System.EventHandler(this.comboBoxCatheter4Position_SelectedIndexChanged);
            // 
            // FormPatient
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.comboBoxCatheter4Position);
            this.Controls.Add(this.comboBoxCatheter3Position);
            this.Controls.Add(this.comboBoxCatheter2Position);
            this.Controls.Add(this.comboBoxCatheter1Position);
            this.Controls.Add(this.comboBoxPatientContainers);
            this.Controls.Add(this.vScrollBar1);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.myScrollbar1);
            this.Controls.Add(this.textBoxFirstPosition4);
            this.Controls.Add(this.textBoxFirstPosition3);
            this.Controls.Add(this.textBoxFirstPosition2);
            this.Controls.Add(this.textBoxFirstPosition1);
            this.Controls.Add(this.lblPatientList);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.transparentLabel1);
            this.Controls.Add(this.transparentPanel1);
            this.Controls.Add(this.coloredButtonNewPatient);
            this.Controls.Add(this.labelIDNumber);
            this.Controls.Add(this.textBoxLastName);
            this.Controls.Add(this.labelLastName);
            this.Controls.Add(this.labelFirstName);
            this.Controls.Add(this.textBoxNotes);
            this.Controls.Add(this.textBoxIDNumber);
            this.Controls.Add(this.textBoxFirstName);
            this.Controls.Add(this.labelNote);
            this.Controls.Add(this.pnlClearPosition);
            this.Controls.Add(this.picBatchVial1);
            this.Controls.Add(this.picBatchVial2);
            this.Controls.Add(this.picBatchVial4);
            this.Controls.Add(this.picBatchVial3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.InitialLocation = new System.Drawing.Point(7, 42);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormPatient";
            this.Load += new System.EventHandler(this.FormPatient_Load);
            this.LocationChanged += new System.EventHandler(this.FormPatient_LocationChanged);
            this.GotFocus += new System.EventHandler(this.FormPatient_GotFocus);
            this.LostFocus += new System.EventHandler(this.FormPatient_LostFocus);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormPatient_MouseDown);
            ((System.ComponentModel.ISupportInitialize)(this.picBatchVial1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBatchVial2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBatchVial3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBatchVial4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
        #endregion

        public void FixContinueLastPatientButton(int patientIndex, bool forceBlank, bool onlyText)
        {
        }

        /// <summary>
        /// Brings the dialog back on screen and re-enables the status bar with the patient tab
        /// marked.
        /// </summary>
        public void RestoreDialog()
        {
            this.Show();
            this.BringToFront();
            formInitial.FormStatusEnable(true, FormStatus.DialogIndicatorTab.ditPatient);
        }

        /// <summary>
        /// One record per slot, index = patient number - 1. It holds the committed values, while
        /// the text boxes may hold unsaved edits for the selected slot.
        /// </summary>
        public PatientDetailed[] theRegisteredPatients;

        /// <summary>
        /// Commits one slot, where patientNr is 1-based. An admission is reused if it is active for
        /// the slot's ID, and otherwise a new one is started on the slot's vials. Then the patient
        /// and admission records are brought in line with the slot data. The method returns false
        /// for an empty slot, a failed admission or a declined ID change, and true otherwise.
        /// </summary>
        private bool RegisterPatient(int patientNr)
        {
            int i;
            bool ret = false;
            // Empty and null IDs mean the slot is unused, so nothing is registered for it.
            if (theRegisteredPatients[patientNr - 1].PatientID == "")
            {
                return false;
            }
            if (theRegisteredPatients[patientNr - 1].PatientID == null)
            {
                return false;
            }
            // Exact, case-sensitive match of the slot's ID against currently active admissions.
            // The first match is used.
            PatientAdmission[] admissions = formInitial.theIViewController.GetActiveAdmissions();
            PatientAdmission theAdmission = null;
            for (i = 0; i < admissions.Length; i++)
            {
                if (admissions[i].PatientID == theRegisteredPatients[patientNr - 1].PatientID)
                {
                    theAdmission = admissions[i];
                    break;
                }
            }
            // No active admission exists, so a new one is started on exactly the vials that
            // formStatus assigns to this patient number. ret records that it was freshly created,
            // which skips the reassignment block below.
            if (theAdmission == null)
            {
                int[] loci = this.GetVialLocations(patientNr);
                theAdmission = formInitial.theIViewController.BeginNewAdmission(loci);
                Patient realPatient = new Patient(
                    theRegisteredPatients[patientNr - 1].PatientID,
                    theRegisteredPatients[patientNr - 1].FirstName,
                    theRegisteredPatients[patientNr - 1].LastName);
                formInitial.theIViewController.UpdateAdmission(
                    theAdmission,
                    realPatient,
                    theRegisteredPatients[patientNr - 1].Note);
                ret = true;
            }
            // Reached if BeginNewAdmission gave no admission. The slot is reported as an error and
            // left unregistered.
            if (theAdmission == null)
            {
                FormYesNo.ShowDialog(formInitial.LocRM.GetString("strErrorCreatingPatientAdmission"));
                return false;
            }
            Patient p;
            // For the slot being edited, the patient record is built from the text boxes rather
            // than the stored slot, so unsaved edits are included.
            if (patientNr - 1 == this.comboBoxPatientContainers.SelectedIndex)
            {
                p = new Patient(
                    this.textBoxIDNumber.Text,
                    this.textBoxFirstName.Text,
                    this.textBoxLastName.Text);

                // For an admission that already existed, its vial list is rebuilt from formStatus
                // so vial changes made in the combos take effect. The count-then-fill pattern
                // matches GetVialLocations.
                if ((ret == false) && (theAdmission.PatientID != ""))
                {
                    int[] loci;
                    int counter = 0;
                    for (int j = 0; j < NR_OF_VIALS; j++)
                    {
                        if (formInitial.formStatus.GetVialPosition(j + 1) ==
                            patientNr)
                        {
                            counter++;
                        }
                    }
                    loci = new int[counter];
                    counter = 0;
                    for (int j = 0; j < FormPatient.NR_OF_VIALS; j++)
                    {
                        if (formInitial.formStatus.GetVialPosition(j + 1) ==
                            patientNr)
                        {
                            loci[counter] = j + 1;
                            counter++;
                        }
                    }
                    formInitial.theIViewController.ReassignVialLocations(
                        theAdmission, loci);
                    // The admission's ID differs from the edited ID box. For a slot not flagged as
                    // new, the user must confirm the rename before it is applied.
                    if (theAdmission.PatientID !=
                        textBoxIDNumber.Text)
                    {
                        if (!theRegisteredPatients[patientNr - 1].ThisIsANewPatient)
                        {
                            Cursor oldCursor = Cursor.Current;
                            Cursor.Current = Cursors.Default;
                            if (FormYesNo.ShowDialog(String.Format(formInitial.LocRM.GetString("strUpdatePatient"),
                                theAdmission.PatientID, p.PatientID),
                                MessageBoxButtons.YesNo) != DialogResult.Yes)
                            {
                                // Declined rename: the boxes are reset to the stored slot values
                                // and the method returns false, so the slot counts as not
                                // registered in this pass.
                                if (patientNr - 1 == this.comboBoxPatientContainers.SelectedIndex)
                                {
                                    textBoxIDNumber.Text = theRegisteredPatients[patientNr - 1].PatientID;
                                    textBoxFirstName.Text = theRegisteredPatients[patientNr - 1].FirstName;
                                    textBoxLastName.Text = theRegisteredPatients[patientNr - 1].LastName;
                                    textBoxNotes.Text = theRegisteredPatients[patientNr - 1].Note;
                                }
                                Cursor.Current = oldCursor;
                                return false;
                            }
                            else
                            {
                                theRegisteredPatients[patientNr - 1].PatientID = textBoxIDNumber.Text;
                                theRegisteredPatients[patientNr - 1].FirstName = textBoxFirstName.Text;
                                theRegisteredPatients[patientNr - 1].LastName = textBoxLastName.Text;
                                theRegisteredPatients[patientNr - 1].Note = textBoxNotes.Text;
                                Cursor.Current = oldCursor;
                            }
                        }
                    }
                }

            }
            else
            {
                // Slots other than the selected one are committed from their stored values, since
                // the text boxes do not show them.
                p = new Patient(theRegisteredPatients[patientNr - 1].PatientID,
                    theRegisteredPatients[patientNr - 1].FirstName,
                    theRegisteredPatients[patientNr - 1].LastName);
            }

            // Looks up the stored patient record by the admission's ID, using an exact match.
            Patient thePatientForCheck = null;
            Patient[] thePatients = formInitial.theIViewController.GetAllPatients();
            for (i = 0; i < thePatients.Length; i++)
            {
                if (thePatients[i].PatientID == theAdmission.PatientID)
                {
                    thePatientForCheck = thePatients[i];
                    break;
                }
            }
            // No stored patient yet: the admission is given the patient and note, and the graphs
            // restart without the extra option.
            if (thePatientForCheck == null)
            {
                formInitial.theIViewController.UpdateAdmission(theAdmission, p, theRegisteredPatients[patientNr - 1].Note);
                formInitial.formGraphs.Start(false);
            }
            else
            {
                // Writes happen only if the stored record or the admission note differs from the
                // slot in ID, note, first or last name. Unchanged slots cause no database or graph
                // activity.
                if ((thePatientForCheck.PatientID != theRegisteredPatients[patientNr - 1].PatientID) ||
                    (theAdmission.Note != theRegisteredPatients[patientNr - 1].Note) ||
                    (thePatientForCheck.FirstName != theRegisteredPatients[patientNr - 1].FirstName) ||
                    (thePatientForCheck.LastName != theRegisteredPatients[patientNr - 1].LastName))
                {
                    // The patient record is renamed or updated only when both the stored and the
                    // slot ID are non-empty. The admission itself is updated either way.
                    if ((thePatientForCheck.PatientID != "") &&
                        (theRegisteredPatients[patientNr - 1].PatientID != ""))
                    {
                        formInitial.theIViewController.UpdatePatient(theAdmission.PatientID, p);
                    }
                    formInitial.theIViewController.UpdateAdmission(theAdmission, p, theRegisteredPatients[patientNr - 1].Note);
                    formInitial.formGraphs.Start(false);
                }
            }
            // After a successful commit the slot is no longer new, so later ID edits go through
            // the rename confirmation.
            theRegisteredPatients[patientNr - 1].ThisIsANewPatient = false;
            return true;
        }

        /// <summary>
        /// Re-sends vial assignments for every active admission whose ID exactly matches a slot.
        /// For slot number n, it collects every vial whose status Position equals n and passes them
        /// in ascending order. Admissions with no matching slot are left alone.
        /// </summary>
        public void ReassignVialsForActiveAdmissions()
        {
            ArrayList positions = new ArrayList();

            foreach (PatientAdmission admission in formInitial.theIViewController.GetActiveAdmissions())
            {
                for (int index = 1; index <= MAX_NR_OF_PATIENTS; index++)
                {
                    if (null != theRegisteredPatients[index - 1] &&
                        admission.PatientID.Equals(theRegisteredPatients[index - 1].PatientID))
                    {
                        positions.Clear();

                        for (int vial = 1; vial <= NR_OF_VIALS; vial++)
                        {
                            if (formInitial.formStatus.FindVialStatus(vial).Position == index)
                            {
                                positions.Add(vial);
                            }
                        }

                        formInitial.theIViewController.ReassignVialLocations(admission, positions.ToArray(typeof(int)) as int[]);
                    }
                }
            }
        }

        /// <summary>
        /// Pushes each vial's catheter name from formStatus to the controller, as a 1-based uint
        /// vial number. It runs only when a combo changed since the last push.
        /// </summary>
        public void SetCatheterLocations()
        {
            if (!combosDirty)
            {
                return;
            }
            for (int i = 0; i < FormPatient.NR_OF_VIALS; i++)
            {
                formInitial.theIViewController.SetCatheterLocation(
                    (uint)(i + 1),
                    formInitial.formStatus.GetVialCatheterLocation(i + 1));
            }
            combosDirty = false;
        }

        /// <summary>
        /// Returns the 1-based vial numbers owned by patientNr, in ascending order. It counts first
        /// so the array is sized exactly. For example, if vials 2 and 5 hold position 3,
        /// GetVialLocations(3) returns {2, 5}, and a patient with no vials gets an empty array.
        /// </summary>
        public int[] GetVialLocations(int patientNr)
        {
            int counter = 0;

            for (int i = 0; i < FormPatient.NR_OF_VIALS; i++)
            {
                if (formInitial.formStatus.GetVialPosition(i + 1) ==
                    patientNr)
                {
                    counter++;
                }
            }

            int[] loci = new int[counter];
            counter = 0;
            for (int i = 0; i < FormPatient.NR_OF_VIALS; i++)
            {
                if (formInitial.formStatus.GetVialPosition(i + 1) == patientNr)
                {
                    loci[counter++] = i + 1;
                }
            }

            return loci;
        }

        /// <summary>
        /// This function updates the array FormPatient.LastSettings.Position
        /// </summary>
        private void UpdateLastSettings()
        {
            // Patient fields are copied for all eight slots, including empty ones, so a cleared
            // slot also clears its saved entry.
            for (int j = 0; j < MAX_NR_OF_PATIENTS; j++)
            {
                FormPatient.LastSettings.Position[j].PatientID = theRegisteredPatients[j].PatientID;
                FormPatient.LastSettings.Position[j].FirstName = theRegisteredPatients[j].FirstName;
                FormPatient.LastSettings.Position[j].LastName = theRegisteredPatients[j].LastName;

                FormPatient.LastSettings.Position[j].Notes = theRegisteredPatients[j].Note;
            }
            // Each vial is first cleared to "-" in every slot, so a vial moved from one patient to
            // another keeps no stale entry in the old slot.
            for (int i = 0; i < FormPatient.NR_OF_VIALS; i++)
            {
                for (int j = 0; j < MAX_NR_OF_PATIENTS; j++)
                {
                    FormPatient.LastSettings.Position[j].Catheter[i] = "-";
                }

                if (formInitial.formStatus.GetVialPosition(i + 1) > 0)
                {
                    // A control-sample vial is written into every slot's catheter list, because it
                    // has no single owner.
                    if (formInitial.formStatus.GetVialPosition(i + 1) == 999)
                    {
                        for (int j = 0; j < MAX_NR_OF_PATIENTS; j++)
                        {
                            FormPatient.LastSettings.Position[j].Catheter[i] = FormInitial.ControlSampleString;
                        }
                    }
                    else
                    {
                        // Patient positions are 1-based and slot indices 0-based. For example,
                        // vial 7 owned by patient 2 sets Position[1].Catheter[6] to vial 7's
                        // catheter.
                        FormPatient.LastSettings.Position[formInitial.formStatus.GetVialPosition(i + 1) - 1].Catheter[i] =
                            formInitial.formStatus.GetVialCatheterLocation(i + 1);
                    }
                    // Writes the same position and catheter back. This also hands them to the
                    // vials view in formGraphs, so both views agree with formStatus.
                    formInitial.formStatus.SetVialPatientPosition(i + 1, formInitial.formStatus.GetVialPosition(i + 1));
                    formInitial.formGraphs.formForscusVials.SetVialPatientPosition(
                        i + 1,
                        formInitial.formStatus.GetVialPosition(i + 1));

                    formInitial.formStatus.SetVialCatheterLocation(i + 1,
                        formInitial.formStatus.GetVialCatheterLocation(i + 1));
                }
                else
                {
                    // An unowned vial is normalised to "-" and position 0 in formStatus and in the
                    // vials view.
                    formInitial.formStatus.SetVialCatheterLocation(i + 1, "-");
                    formInitial.formStatus.SetVialPatientPosition(i + 1, 0);
                    formInitial.formGraphs.formForscusVials.SetVialPatientPosition(
                        i + 1,
                        0);
                }
            }
        }

        /// <summary>
        /// Result of DoChangeDialog. TwoPatientIDsIdentical stops the commit, and None means the
        /// selected slot could not be registered on the retry.
        /// </summary>
        public enum ChangeDialogStatus { AtLeastOnePatientRegistered, NoPatientRegistered, TwoPatientIDsIdentical, None };
        /// <summary>
        /// Commits the dialog. It checks the pending ID change, saves dirty boxes into their slot,
        /// rejects duplicate IDs, and registers every slot. On success it pushes catheters,
        /// refreshes LastSettings and writes the settings file. The status bar, sound and cursor
        /// are always restored in the finally block.
        /// </summary>
        public ChangeDialogStatus DoChangeDialog()
        {
            this.NoPatientRegistered = false;

            // CheckLastPatientTextChange returns false when an ID edit was reverted or refused.
            // The commit then stops and reports that no patient is registered.
            if (!CheckLastPatientTextChange(0))
            {
                this.NoPatientRegistered = true;
                return ChangeDialogStatus.NoPatientRegistered;
            }

            bool aDirtyPatientTextBox = false;
            // Any difference between the boxes and the stored slot marks them dirty.
            // FixPatientSelection then stores the boxes into that slot before the slots are
            // validated and registered.
            if (LastSelectedPatientContainer >= 0)
            {
                if (this.textBoxIDNumber.Text != theRegisteredPatients[LastSelectedPatientContainer].PatientID)
                {
                    aDirtyPatientTextBox = true;
                }
                if (this.textBoxFirstName.Text != theRegisteredPatients[LastSelectedPatientContainer].FirstName)
                {
                    aDirtyPatientTextBox = true;
                }
                if (this.textBoxLastName.Text != theRegisteredPatients[LastSelectedPatientContainer].LastName)
                {
                    aDirtyPatientTextBox = true;
                }
                if (this.textBoxNotes.Text != theRegisteredPatients[LastSelectedPatientContainer].Note)
                {
                    aDirtyPatientTextBox = true;
                }
            }

            if (aDirtyPatientTextBox)
            {
                this.FixPatientSelection(true);
            }

            // Compares each pair of slots once, for i < j. The match ignores case, so "ab1" and
            // "AB1" count as duplicates, while null or empty IDs never match. The first duplicate
            // found shows a dialog and stops the commit.
            for (int i = 0; i < (MAX_NR_OF_PATIENTS - 1); i++)
            {
                if (this.theRegisteredPatients[i].PatientID != null)
                {
                    for (int j = i + 1; j < MAX_NR_OF_PATIENTS; j++)
                    {
                        if (this.theRegisteredPatients[j].PatientID != null)
                        {
                            if ((this.theRegisteredPatients[i].PatientID.Length > 0) &&
                                (this.theRegisteredPatients[j].PatientID.Length > 0))
                            {
                                if (this.theRegisteredPatients[i].PatientID.ToUpper() == this.theRegisteredPatients[j].PatientID.ToUpper())
                                {
                                    FormYesNo.ShowDialog(formInitial.LocRM.GetString("strRemoveRenameID"),
                                        String.Format(formInitial.LocRM.GetString("strDuplicatePatientID"),
                                        IDString,
                                        this.theRegisteredPatients[i].PatientID));
                                    return ChangeDialogStatus.TwoPatientIDsIdentical;
                                }
                            }
                        }
                    }
                }
            }

            // Disables the status bar, shows the wait cursor and silences sound while registering.
            // The saved sound state is restored in the outer finally.
            formInitial.FormStatusEnable(false);

            Cursor.Current = Cursors.WaitCursor;

            bool sndState = Sound.Silent;
            Sound.Silent = true;

            try
            {
                bool aResult = false;
                bool[] regPat = new bool[RennodexParameters.NrOfPatientPositions];
                int firstPatIndex = -1;
                for (int i = 0; i < regPat.Length; i++)
                {
                    regPat[i] = false;
                }

                string changeText = formInitial.LocRM.GetString("strPleaseWait");
                try
                {
                    // Registers each patient position in turn. Application.DoEvents lets queued UI
                    // messages run between slots, and the first successful slot index is
                    // remembered for selection.
                    for (int aVar = 0; aVar < RennodexParameters.NrOfPatientPositions; aVar++)
                    {
                        Application.DoEvents();
                        this.Focus();
                        if (RegisterPatient(aVar + 1))
                        {
                            regPat[aVar] = true;
                            aResult = true;
                            if (firstPatIndex < 0)
                            {
                                firstPatIndex = aVar;
                            }
                        }
                    }
                }
                finally
                {
                    // Hides any FormYesNo left open by RegisterPatient, even when registration
                    // throws.
                    FormYesNo.DoHide();
                }

                // If no slot is selected and slot 1 did not register, the first registered slot is
                // selected. For example, if only slots 3 and 5 register, slot 3 is selected.
                if ((this.comboBoxPatientContainers.SelectedIndex < 0) &&
                    (!regPat[0]) &&
                    (firstPatIndex >= 0))
                {
                    this.comboBoxPatientContainers.SelectedIndex = firstPatIndex;
                }

                this.FixOtherCombos();

                // Catheters are pushed before UpdateLastSettings so that the settings file records
                // the same assignments the controller now has.
                if (aResult)
                {
                    SetCatheterLocations();
                    UpdateLastSettings();
                    WriteSettings(false);
                    formInitial.AutomaticPrintoutAllowed = true;

                    return ChangeDialogStatus.AtLeastOnePatientRegistered;
                }
                else if (this.textBoxIDNumber.Text != "")
                {
                    // Nothing registered, but the ID box is filled. The box contents are stored
                    // into the selected slot and that slot alone is registered again.
                    LastSelectedPatientContainer = this.comboBoxPatientContainers.SelectedIndex;
                    this.FixPatientSelection(true);
                    if (RegisterPatient(LastSelectedPatientContainer + 1))
                    {
                        return ChangeDialogStatus.AtLeastOnePatientRegistered;
                    }

                    return ChangeDialogStatus.None;
                }
                else
                {
                    // Nothing registered and no ID entered. The cleared state is still saved
                    // before the user is asked to enter an ID.
                    UpdateLastSettings();
                    WriteSettings(false);
                    Cursor.Current = Cursors.Default;

                    FormYesNo.ShowDialog(formInitial.LocRM.GetString("strEnterPatientID"));
                    this.NoPatientRegistered = true;

                    return ChangeDialogStatus.NoPatientRegistered;
                }
            }
            finally
            {
                formInitial.FormStatusEnable(true, FormStatus.DialogIndicatorTab.ditNone);
                Sound.Silent = sndState;
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Ignores numbers outside 1 to NrOfPatientPositions. Setting the index fires the combo's
        /// SelectedIndexChanged handler, which switches the text boxes to that slot.
        /// </summary>
        public void SetActivePatient(int patientNr)
        {
            if ((patientNr > 0) && (patientNr <= RennodexParameters.NrOfPatientPositions))
            {
                this.comboBoxPatientContainers.SelectedIndex = patientNr - 1;
            }
        }

        /// <summary>
        /// Passes the selected slot as a 1-based number (0 when none is selected) to the graphs
        /// form's combos.
        /// </summary>
        public void FixOtherCombos()
        {
            formInitial.formGraphs.FixOtherCombos(this.comboBoxPatientContainers.SelectedIndex + 1);
        }

        /// <summary>
        /// Copies the owning patient position of each of the four visible vials into its position
        /// box.
        /// </summary>
        public void SetPatientPositions()
        {
            for (int i = 1; i <= 4; i++)
            {
                this.GetTextBox(i).PatientPosition = formInitial.formStatus.GetVialPosition(this.FirstDisplayedPosition + i - 1);
            }
        }

        /// <summary>
        /// Maps 1 to 4 onto the four position boxes and returns null for any other number.
        /// </summary>
        private TextBoxOwnerDrawn GetTextBox(int PositionNr)
        {
            switch (PositionNr)
            {
                case 1:
                    { return this.textBoxFirstPosition1; }
                case 2:
                    { return this.textBoxFirstPosition2; }
                case 3:
                    { return this.textBoxFirstPosition3; }
                case 4:
                    {
                        return this.textBoxFirstPosition4;
                    }
            }

            return null;
        }

        // Position: 1-8; cboxNumber: 1-4
        private void FixVialLocations(int fPos, int cboxNumber, int PositionNr, string aCatheterName)
        {
            // Converts the window start and combo number into a vial number. For example, fPos 5
            // and combo 3 give vial 7. "-" frees the vial, the control sample gets 999, and any
            // other name assigns it to the slot.
            int aVialPosition = fPos + cboxNumber - 1;

            formInitial.formStatus.SetVialCatheterLocation(aVialPosition, aCatheterName);
            int setPosition;
            if (aCatheterName == "-")
            {
                setPosition = 0;
            }
            else
            {
                if (aCatheterName == FormInitial.ControlSampleString)
                {
                    setPosition = 999;
                }
                else
                {
                    // PositionNr is a zero-based slot index, so 1 is added to get the stored
                    // 1-based patient position.
                    setPosition = PositionNr + 1;
                }
            }
            formInitial.formStatus.SetVialPatientPosition(aVialPosition, setPosition);
            formInitial.formGraphs.formForscusVials.SetVialPatientPosition(aVialPosition, setPosition);

            formInitial.formStatus.SetVialCatheterLocation(aVialPosition, aCatheterName);
            // The position box for this combo receives the vial number computed above.
            GetTextBox(cboxNumber).PatientPosition = aVialPosition;
        }

        /// <summary>
        /// Adds the name to the controller's catheter list unless an exactly equal name is already
        /// there, which is a case-sensitive check. On add, the sorted list is pushed into
        /// RennodexParameters. It returns whether an add happened.
        /// </summary>
        private bool AddCatheterLocation(String aCatheter)
        {
            foreach (string currentCatheter in formInitial.theIViewController.GetCatheterLocations())
            {
                if (currentCatheter.Equals(aCatheter))
                {
                    return false;
                }
            }

            formInitial.theIViewController.AddCatheterLocation(aCatheter);
            RennodexParameters.UpdateCatheters(formInitial.GetCatheterLocationsSorted());
            return true;
        }

        /// <summary>
        /// Removes the name from all four catheter combos. Combos that do not list it are left
        /// unchanged.
        /// </summary>
        public void DeleteCatheterLocationFromAllCombos(String aCatheter)
        {
            DeleteCatheterLocation(this.comboBoxCatheter1Position, aCatheter);
            DeleteCatheterLocation(this.comboBoxCatheter2Position, aCatheter);
            DeleteCatheterLocation(this.comboBoxCatheter3Position, aCatheter);
            DeleteCatheterLocation(this.comboBoxCatheter4Position, aCatheter);
        }

        /// <summary>
        /// Removes the item only if it is found, so a name that is not listed is a no-op.
        /// </summary>
        private void DeleteCatheterLocation(FenmeLia.ComboBoxMH aCombo, String aCatheter)
        {
            int aIndex = aCombo.Items.IndexOf(aCatheter);
            if (aIndex >= 0)
            {
                aCombo.Items.RemoveAt(aIndex);
            }
        }

        /// <summary>
        /// Adds the name to all four combos without changing any selection.
        /// </summary>
        public void AddCatheterLocationToAllCombos(String aCatheter)
        {
            AddItemAndSelectEventually(this.comboBoxCatheter1Position, aCatheter, false);
            AddItemAndSelectEventually(this.comboBoxCatheter2Position, aCatheter, false);
            AddItemAndSelectEventually(this.comboBoxCatheter3Position, aCatheter, false);
            AddItemAndSelectEventually(this.comboBoxCatheter4Position, aCatheter, false);
        }

        /// <summary>
        /// Adds the item only when it is missing, so repeated calls never duplicate it. When
        /// doSelect is true the item is then selected, which fires SelectedIndexChanged unless
        /// NoIndexChangeUpdate is set. BeginUpdate and EndUpdate wrap the change and are paired in
        /// finally.
        /// </summary>
        private void AddItemAndSelectEventually(FenmeLia.ComboBoxMH aCombo, String aCatheter, bool doSelect)
        {
            aCombo.BeginUpdate();
            try
            {
                if (aCombo.Items.IndexOf(aCatheter) < 0)
                {
                    aCombo.Items.Add(aCatheter);
                }
                if (doSelect)
                {
                    int index = aCombo.Items.IndexOf(aCatheter);
                    if (index >= 0)
                    {
                        aCombo.SelectedIndex = index;
                    }
                }
            }
            finally
            {
                aCombo.EndUpdate();
            }
        }

        /// <summary>
        /// Same add-then-maybe-select logic as the overload above, for the owner-drawn combo type.
        /// </summary>
        private void AddItemAndSelectEventually(MILEDEX.WinCEControls.ComboboxOwnerDrawn aCombo, String aCatheter, bool doSelect)
        {
            aCombo.BeginUpdate();
            try
            {
                if (aCombo.Items.IndexOf(aCatheter) < 0)
                {
                    aCombo.Items.Add(aCatheter);
                }
                if (doSelect)
                {
                    int index = aCombo.Items.IndexOf(aCatheter);
                    if (index >= 0)
                    {
                        aCombo.SelectedIndex = index;
                    }
                }
            }
            finally
            {
                aCombo.EndUpdate();
            }
        }

        /// <summary>
        /// Completion callback for the on-screen entry started in
        /// cbCatheterPosition_SelectedIndexChanged, and needs ComboBoxForSIPactions to be set. On
        /// confirm, the name is added to the controller and to all four combos and selected only in
        /// the combo that started the entry. On cancel, that combo reselects the catheter it showed
        /// before.
        /// </summary>
        public void AddNewCatheterFromSipForm(String aCatheter, bool NoCancel)
        {
            if (NoCancel)
            {
                this.AddCatheterLocation(aCatheter);
                this.AddItemAndSelectEventually(this.comboBoxCatheter1Position, aCatheter, ComboBoxForSIPactions.Equals(this.comboBoxCatheter1Position));
                this.AddItemAndSelectEventually(this.comboBoxCatheter2Position, aCatheter, ComboBoxForSIPactions.Equals(this.comboBoxCatheter2Position));
                this.AddItemAndSelectEventually(this.comboBoxCatheter3Position, aCatheter, ComboBoxForSIPactions.Equals(this.comboBoxCatheter3Position));
                this.AddItemAndSelectEventually(this.comboBoxCatheter4Position, aCatheter, ComboBoxForSIPactions.Equals(this.comboBoxCatheter4Position));
            }
            else
            {
                ComboBoxForSIPactions.SelectedIndex = ComboBoxForSIPactions.Items.IndexOf(this.defaultCatheterForSIPactions);
            }
        }

        /// <summary>
        /// Re-entry guard for the catheter combo handler. It is also set by code that changes combo
        /// selections itself, so those changes are not treated as user edits.
        /// </summary>
        bool NoIndexChangeUpdate = false;
        /// <summary>
        /// Shared handler for the four catheter combos, where comboNr is 1 to 4. Picking the
        /// new-catheter item starts name entry. Any other selection is written to the matching
        /// vial, and the position labels are refreshed in every case.
        /// </summary>
        private void cbCatheterPosition_SelectedIndexChanged(FenmeLia.ComboBoxMH aCombo, int comboNr)
        {
            if (NoIndexChangeUpdate)
            {
                return;
            }

            NoIndexChangeUpdate = true;
            try
            {
                combosDirty = true;

                if (aCombo.SelectedIndex >= 0)
                {
                    // Vial shown by this combo: for example, window start 5 and combo 2 give vial
                    // 6. An empty stored name is normalised to "-" so it can be found in the item
                    // list for a revert.
                    string oldCatheter = formInitial.formStatus.GetVialCatheterLocation(FirstDisplayedPosition - 1 + comboNr);
                    if (oldCatheter.Equals(""))
                    {
                        oldCatheter = "-";
                    }


                    if (aCombo.SelectedItem.Equals(NewCatheterString))
                    {
                        // On-screen entry is not modal: the form is prepared and shown, and this
                        // handler carries on. The result arrives later through
                        // AddNewCatheterFromSipForm, using the combo and old name saved here.
                        if (RennodexParameters.UseSIP)
                        {
                            formInitial.SIPfor = SIPforEnum.CatheterfromPatient;
                            formInitial.formStatus.HideDialogSelector(true);
                            formInitial.FormStatusEnable(false);
                            String aCaption2 = String.Format(formInitial.LocRM.GetString("strEnterANewCatheterName"), CatheterString);
                            formInitial.formSIP.lbCathName.Text = aCaption2;
                            formInitial.formSIP.tboxText.Text = "";
                            formInitial.formSIP.lbFunc.Visible = false;
                            formInitial.formSIP.pnCatheter.BringToFront();
                            formInitial.formSIP.lbFunc.BringToFront();
                            formInitial.formSIP.btOK.BringToFront();
                            formInitial.formSIP.btCancel.BringToFront();
                            ComboBoxForSIPactions = aCombo;
                            defaultCatheterForSIPactions = oldCatheter;
                            formInitial.formSIP.Show();
                            formInitial.formSIP.sipTextBoxEdit.Focus();
                            formInitial.formSIP.sipTextBoxEdit.SelectAll();
                        }
                        else
                        {
                            // Modal entry: on OK the name is added everywhere and selected only in
                            // this combo, while NoIndexChangeUpdate keeps those selections from
                            // re-entering. On cancel the previous name is reselected.
                            using (FormEnterCatheter aForm = new FormEnterCatheter(formInitial.LocRM.GetString("strNewCatheter")))
                            {
                                String aCaption = String.Format(formInitial.LocRM.GetString("strEnterANewCatheterName"), CatheterString);
                                aForm.SetCaption(aCaption);
                                aForm.UseSIP(RennodexParameters.UseSIP);
                                if (aForm.ShowDialog() == DialogResult.OK)
                                {
                                    String aNewCatheter = aForm.editNewCatheter.Text;
                                    AddCatheterLocation(aNewCatheter);
                                    AddItemAndSelectEventually(this.comboBoxCatheter1Position, aNewCatheter, aCombo.Equals(this.comboBoxCatheter1Position));
                                    AddItemAndSelectEventually(this.comboBoxCatheter2Position, aNewCatheter, aCombo.Equals(this.comboBoxCatheter2Position));
                                    AddItemAndSelectEventually(this.comboBoxCatheter3Position, aNewCatheter, aCombo.Equals(this.comboBoxCatheter3Position));
                                    AddItemAndSelectEventually(this.comboBoxCatheter4Position, aNewCatheter, aCombo.Equals(this.comboBoxCatheter4Position));
                                }
                                else
                                {
                                    aCombo.SelectedIndex = aCombo.Items.IndexOf(oldCatheter);
                                }
                            }
                        }
                    }

                    // Records the combo's current item for its vial and slot. Other forms' combos
                    // are then updated.
                    if (aCombo.SelectedItem != null)
                    {
                        FixVialLocations(FirstDisplayedPosition,
                            comboNr,
                            LastSelectedPatientContainer,
                            aCombo.SelectedItem.ToString());
                    }
                    //Now we have set a selected cathater 
                    FixOtherCombos();
                }
            }
            finally
            {
                // The guard is cleared before the refresh, so later user changes are handled
                // again.
                NoIndexChangeUpdate = false;
                this.ShowPositionsAndLabels(this.FirstDisplayedPosition);
            }
        }

        private void comboBoxCatheter1Position_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            cbCatheterPosition_SelectedIndexChanged(this.comboBoxCatheter1Position, 1);
        }

        private void comboBoxCatheter2Position_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            cbCatheterPosition_SelectedIndexChanged(this.comboBoxCatheter2Position, 2);
        }

        private void comboBoxCatheter3Position_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            cbCatheterPosition_SelectedIndexChanged(this.comboBoxCatheter3Position, 3);
        }

        /// <summary>
        /// On load, labels are set and the window starts at vial 1. The position scrollbar is
        /// hidden unless the hardware reports the machine version checked here. The
        /// continue-patient logic then restores the last patients.
        /// </summary>
        private void FormPatient_Load(object sender, System.EventArgs e)
        {
            this.SetLabels(AliasStrings.Use);
            this.ShowPositionsAndLabels(1);
            this.SetCatheterCombos(1);
            if (formInitial.theIViewController.GetHardware().MachineVersion !=
                MachineHardwareEnum.FORSCUS)
            {
                this.myScrollbar1.Visible = false;
            }
            coloredButtonContinuePatient_Click(sender, e);
        }

        /// <summary>
        /// Chooses alias texts or localized resource strings for the static labels, then applies
        /// them to the form's labels.
        /// </summary>
        public void SetLabels(bool useAliases)
        {
            if (useAliases)
            {
                FormPatient.PatientString = AliasStrings.PatientAliasString;
                FormPatient.IDString = AliasStrings.PatientIDAliasString;
                FormPatient.FirstNameString = AliasStrings.FirstNameAliasString;
                FormPatient.LastNameString = AliasStrings.LastNameAliasString;
                FormPatient.NotesString = AliasStrings.NotesAliasString;
                FormPatient.CatheterString = AliasStrings.CatheterAliasString;
                this.lblPatientList.Text = AliasStrings.PatientListString;
            }
            else
            {
                FormPatient.PatientString = formInitial.LocRM.GetString("strPatient");
                FormPatient.IDString = formInitial.LocRM.GetString("strPatientID");
                FormPatient.FirstNameString = formInitial.LocRM.GetString("strFirstName");
                FormPatient.LastNameString = formInitial.LocRM.GetString("strLastName");
                FormPatient.NotesString = formInitial.LocRM.GetString("strNotes");
                FormPatient.CatheterString = formInitial.LocRM.GetString("stringCatheter");
                this.lblPatientList.Text = formInitial.LocRM.GetString("strPatientList");
            }
            // Built after CatheterString is set, because the new-catheter item text includes the
            // catheter label.
            FormPatient.NewCatheterString = String.Format(formInitial.LocRM.GetString("strNewCatheter"),
                FormPatient.CatheterString);
            this.labelIDNumber.Text = FormPatient.IDString;
            this.labelFirstName.Text = FormPatient.FirstNameString;
            this.labelLastName.Text = FormPatient.LastNameString;
            this.labelNote.Text = FormPatient.NotesString;
        }

        /// <summary>
        /// Stores the four boxes into the selected slot. It needs LastSelectedPatientContainer to
        /// be 0 or more, or the index is out of range.
        /// </summary>
        private void FixRegisteredPatientFromTextboxes()
        {
            theRegisteredPatients[LastSelectedPatientContainer].PatientID = this.textBoxIDNumber.Text;
            theRegisteredPatients[LastSelectedPatientContainer].FirstName = this.textBoxFirstName.Text;
            theRegisteredPatients[LastSelectedPatientContainer].LastName = this.textBoxLastName.Text;
            theRegisteredPatients[LastSelectedPatientContainer].Note = this.textBoxNotes.Text;
        }

        /// <summary>
        /// Starts a new patient in the selected slot: the boxes are cleared, the slot is marked
        /// new, and the previous patient's active admission is ended and exported. The cleared
        /// boxes are then stored into the slot.
        /// </summary>
        private void coloredButtonNewPatient_Click(object sender, System.EventArgs e)
        {
            this.textBoxFirstName.Text = "";
            this.textBoxIDNumber.Text = "";
            this.textBoxLastName.Text = "";
            this.textBoxNotes.Text = "";
            myScrollbar1.Focus();
            // First make the current patient inactive and save files on USB etc. and cleanup
            // the current patient.

            theRegisteredPatients[LastSelectedPatientContainer].ThisIsANewPatient = true;
            // Passing true hides the new-patient button and clear panel until the slot is
            // committed.
            this.SetPatientButtons(true);
            // The lookup uses the slot's stored ID, which must happen before
            // FixRegisteredPatientFromTextboxes below blanks that ID.
            PatientAdmission admission =
                    formInitial.GetAdmissionFromPatientID(theRegisteredPatients[LastSelectedPatientContainer].PatientID);
            if (admission != null)
            {
                formInitial.theIViewController.EndPatientAdmission(admission, false);

                PatientAdmission[] allAdmissions = formInitial.theIViewController.GetAllAdmissions(admission.PatientID);
                // Exports all admissions of that patient to USB, then to SD memory, then to the
                // network store if enabled. Each target has its own try, so a failure on one is
                // reported and the others are still attempted.
                try
                {
                    formInitial.theIViewController.SavePatientAdmissionsToFiles(
                        allAdmissions,
                        Path.Combine(CommonConstants.USB_STORE, "Data"),
                        false);
                }
                catch (System.Exception theException)
                {
                    FormYesNo.ShowDialog(String.Format(formInitial.LocRM.GetString("strUSBAccessError"),
                        theException.Message));
                }

                try
                {
                    formInitial.theIViewController.SavePatientAdmissionsToFiles(
                        allAdmissions,
                        Path.Combine(@"C:\PELNOVIK\SDMEMORY\", "Data"),
                        false);
                }
                catch (System.Exception theException)
                {
                    FormYesNo.ShowDialog(String.Format(formInitial.LocRM.GetString("strSDMEMAccessError"),
                        theException.Message));
                }
                if (RennodexParameters.UseNetworkStore)
                {
                    // save to network store
                    try
                    {
                        formInitial.theIViewController.SavePatientAdmissionsToFiles(
                            allAdmissions,
                            Path.Combine(RennodexParameters.NetworkStore, "Data"),
                            false,
                            true);
                    }
                    catch (System.Exception theException)
                    {
                        FormYesNo.ShowDialog(String.Format(formInitial.LocRM.GetString("strNetworkStoreAccessError"),
                            theException.Message));
                    }
                }
            }

            FixContinueLastPatientButton(LastSelectedPatientContainer, true, false);
            // Only now is the slot's stored data replaced by the cleared boxes. The patient list
            // and position labels are then rebuilt to show the empty slot.
            FixRegisteredPatientFromTextboxes();
            FixComboBoxPatients();
            this.ShowPositionsAndLabels(FirstDisplayedPosition);
        }

        /// <summary>
        /// Rebuilds the combos without auto-selection and with the selection handler suppressed.
        /// </summary>
        public void FixCombos()
        {
            FixCombos(false);
        }


        /// <summary>
        /// Rebuilds the combos with the selection handler suppressed. updateAll enables the
        /// auto-select of the first catheter.
        /// </summary>
        public void FixCombos(bool updateAll)
        {
            FixCombos(updateAll, true);
        }

        /// <summary>
        /// Rebuilds one combo as "-", the sorted catheter names, the control sample and the
        /// new-catheter item. Index 0 is "-", so only a selection above 0 is carried over. For
        /// example, "B" stays selected if it is still listed, and any name no longer listed falls
        /// back to "-".
        /// </summary>
        private void FixSingleCombo(FenmeLia.ComboBoxMH aCombo, String[] catheterLocations)
        {
            String aCatheter = "";
            if (aCombo.SelectedIndex > 0)
            {
                aCatheter = aCombo.SelectedItem.ToString();
            }

            aCombo.BeginUpdate();
            try
            {
                aCombo.Items.Clear();
                aCombo.Items.Add("-");
                foreach (String aCat in catheterLocations)
                {
                    aCombo.Items.Add(aCat);
                }
                aCombo.Items.Add(FormInitial.ControlSampleString);
                aCombo.Items.Add(NewCatheterString);

                int Index = aCombo.Items.IndexOf(aCatheter);
                if (Index > -1)
                {
                    aCombo.SelectedIndex = Index;
                }
                else
                {
                    aCombo.SelectedIndex = 0;
                }
            }
            finally
            {
                aCombo.EndUpdate();
            }
        }

        /// <summary>
        /// Rebuilds all four catheter combos from the controller's sorted list and refreshes labels
        /// and selections. It does nothing before the controller exists. NoIndexChangeUpdate is
        /// always cleared at the end, even if this call did not set it.
        /// </summary>
        public void FixCombos(bool updateAll, bool disableSelectedIndexChange)
        {
            if (formInitial.theIViewController == null)
            {
                return;
            }

            if (disableSelectedIndexChange)
            {
                NoIndexChangeUpdate = true;
            }

            bool sndState = MILEDEX.WinCEControls.Sound.Silent;
            try
            {
                this.SetLabels(AliasStrings.Use);

                MILEDEX.WinCEControls.Sound.Silent = true;
                String[] CatheterLocations = formInitial.GetCatheterLocationsSorted();

                FixSingleCombo(this.comboBoxCatheter1Position, CatheterLocations);
                FixSingleCombo(this.comboBoxCatheter2Position, CatheterLocations);
                FixSingleCombo(this.comboBoxCatheter3Position, CatheterLocations);
                FixSingleCombo(this.comboBoxCatheter4Position, CatheterLocations);

                this.ShowPositionsAndLabels(this.FirstDisplayedPosition);

                this.SetCatheterCombos();

                // When all four combos show "-" and at least one real item exists, the top combo
                // selects the first catheter name. The selection handler applies it only if
                // NoIndexChangeUpdate was not set by this call.
                if (updateAll)
                {
                    if ((this.comboBoxCatheter1Position.SelectedIndex == 0) &&
                        (this.comboBoxCatheter2Position.SelectedIndex == 0) &&
                        (this.comboBoxCatheter3Position.SelectedIndex == 0) &&
                        (this.comboBoxCatheter4Position.SelectedIndex == 0) &&
                        (this.comboBoxCatheter1Position.Items.Count > 1))
                    {
                        this.comboBoxCatheter1Position.SelectedIndex = 1;
                    }
                }
            }
            finally
            {
                NoIndexChangeUpdate = false;
                MILEDEX.WinCEControls.Sound.Silent = sndState;
            }
        }

        /// <summary>
        /// Applies the sound and trend-reminder settings, refreshes the patient buttons and combo
        /// states, sets the header, and shows the form.
        /// </summary>
        public void ActivateForm()
        {
            MILEDEX.WinCEControls.Sound.Silent = !RennodexParameters.Sound;
            MILEDEX.WinCEControls.Trend.TrendReminder = RennodexParameters.TrendReminder;

            this.CheckNewPatientButton();
            formInitial.SetBackgroundHeader(ForscusForms.FormPatient);
            this.Show();
        }

        /// <summary>
        /// Each combo is enabled only if its vial is available in formStatus. With position locking
        /// on, all four are then disabled.
        /// </summary>
        public void EnableComboBoxes()
        {
            this.comboBoxCatheter1Position.Enabled = formInitial.formStatus.VialIsAvailable(this.FirstDisplayedPosition);
            this.comboBoxCatheter2Position.Enabled = formInitial.formStatus.VialIsAvailable(this.FirstDisplayedPosition + 1);
            this.comboBoxCatheter3Position.Enabled = formInitial.formStatus.VialIsAvailable(this.FirstDisplayedPosition + 2);
            this.comboBoxCatheter4Position.Enabled = formInitial.formStatus.VialIsAvailable(this.FirstDisplayedPosition + 3);

            if (RennodexParameters.LockAnalysisPositions)
            {
                SetLockAnalysisPositions(true);
            }
        }


        /// <summary>
        /// A slot counts as blank when the ID, first name and last name boxes are all empty. A
        /// blank slot hides the new-patient button, and with no slot selected it may be shown. The
        /// combo states are refreshed afterwards.
        /// </summary>
        public void CheckNewPatientButton()
        {
            if (LastSelectedPatientContainer >= 0)
            {
                bool aInputIsBlank = ((this.textBoxIDNumber.Text == "") &&
                    (this.textBoxFirstName.Text == "") &&
                    (this.textBoxLastName.Text == "") &&
                    (this.textBoxIDNumber.Text == ""));
                this.SetPatientButtons(aInputIsBlank);
            }
            else
            {
                this.SetPatientButtons(false);
            }

            this.EnableComboBoxes();
        }

        /// <summary>
        /// Called when the dialog becomes visible: it starts status messages, marks the patient tab
        /// and records this form as the last dialog.
        /// </summary>
        public void OnShowForm()
        {
            formInitial.ActivateStatusMessages();
            formInitial.FormStatusEnable(true, FormStatus.DialogIndicatorTab.ditPatient);
            formInitial.SetLastDialog(DialogForm.DialogFormPatient);
        }

        /// <summary>
        /// true disables all four catheter combos, and false enables all four, without consulting
        /// VialIsAvailable.
        /// </summary>
        public void SetLockAnalysisPositions(bool doLock)
        {
            comboBoxCatheter1Position.Enabled = !doLock;
            comboBoxCatheter2Position.Enabled = !doLock;
            comboBoxCatheter3Position.Enabled = !doLock;
            comboBoxCatheter4Position.Enabled = !doLock;
        }

        /// <summary>
        /// Applies the current lock setting on focus, so with locking off all four combos become
        /// enabled.
        /// </summary>
        private void FormPatient_GotFocus(object sender, System.EventArgs e)
        {
            SetLockAnalysisPositions(RennodexParameters.LockAnalysisPositions);
            formInitial.SetLastDialog(DialogForm.DialogFormPatient);
        }

        private void textBoxAny_LostFocus(object sender, System.EventArgs e)
        {
            base.OnLostFocus(e);
        }

        /// <summary>
        /// Restores every patient position from formInitial.lastPatient and lastNotes, flagged as
        /// not new. Slot 0 is selected if none was, and its data fills the boxes. The patient list
        /// is rebuilt even when there is nothing to restore.
        /// </summary>
        private void coloredButtonContinuePatient_Click(object sender, System.EventArgs e)
        {
            if (formInitial.lastPatient != null)
            {
                for (int i = 0; i < RennodexParameters.NrOfPatientPositions; i++)
                {
                    this.theRegisteredPatients[i].PatientID = formInitial.lastPatient[i].PatientID;
                    this.theRegisteredPatients[i].FirstName = formInitial.lastPatient[i].FirstName;
                    this.theRegisteredPatients[i].LastName = formInitial.lastPatient[i].LastName;
                    this.theRegisteredPatients[i].Note = formInitial.lastNotes[i];
                    this.theRegisteredPatients[i].ThisIsANewPatient = false;

                }
                if (LastSelectedPatientContainer == -1)
                {
                    LastSelectedPatientContainer = 0;
                }
                this.textBoxFirstName.Text = formInitial.lastPatient[LastSelectedPatientContainer].FirstName;
                this.textBoxLastName.Text = formInitial.lastPatient[LastSelectedPatientContainer].LastName;
                this.textBoxIDNumber.Text = formInitial.lastPatient[LastSelectedPatientContainer].PatientID;
                this.textBoxNotes.Text = formInitial.lastNotes[LastSelectedPatientContainer];

                this.SetPatientButtons(false);
            }
            FixContinueLastPatientButton(LastSelectedPatientContainer, true, false);
            FixComboBoxPatients();
        }

        //------------------------------------

        private void textBox_TextChanged(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// For position 999 it selects the control-sample item. For positions from 1, it selects
        /// the first combo item equal to any catheter saved for that slot, scanning items before
        /// vials. Position 0 or less leaves the combo untouched.
        /// </summary>
        public void SetComboBoxCatheter(
            int aPatientPosition,
            String controlSampleName,
            FenmeLia.ComboBoxMH comboBoxCatheterPosition)
        {
            if (aPatientPosition > 0)
            {
                for (int indexCombo = 0; indexCombo < comboBoxCatheterPosition.Items.Count; indexCombo++)
                {
                    for (int indexVial = 0; indexVial < FormPatient.NR_OF_VIALS; indexVial++)
                    {
                        if (aPatientPosition == 999)
                        {
                            if (comboBoxCatheterPosition.Items[indexCombo].ToString() ==
                                controlSampleName)
                            {
                                comboBoxCatheterPosition.SelectedIndex = indexCombo;
                                // Setting both loop variables past their bounds ends both loops
                                // after the first match, as long as the combo holds fewer than 101
                                // items.
                                indexVial = FormPatient.NR_OF_VIALS;
                                indexCombo = 100;
                            }
                        }
                        else
                        {
                            if (comboBoxCatheterPosition.Items[indexCombo].ToString() ==
                                FormPatient.LastSettings.Position[aPatientPosition - 1].Catheter[indexVial])
                            {
                                comboBoxCatheterPosition.SelectedIndex = indexCombo;
                                indexVial = FormPatient.NR_OF_VIALS;
                                indexCombo = 100;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads LastSettings from the default or the SD card file. Each element is handled
        /// separately, so an unreadable value falls back to a default and parsing continues.
        /// Afterwards the four combos are reselected from the position boxes with the selection
        /// handler suppressed.
        /// </summary>
        public void ReadSettings(bool fromSDCard)
        {
            isReadingSettings++;
            try
            {
                XmlTextReader r = null;
                XmlDocument d = new XmlDocument();
                int position = 1;
                int iCath = 1;
                try
                {
                    string filePath = "";
                    if (fromSDCard)
                    {
                        filePath = Path.Combine(@"C:\PELNOVIK\SDMEMORY\", LAST_SETTINGS_FILE);
                    }
                    else
                    {
                        filePath = Path.Combine(STORAGE_DEVICE, LAST_SETTINGS_FILE);
                    }
                    // XmlResolver is null, so no external DTDs or entities are fetched while
                    // loading.
                    r = new XmlTextReader(File.OpenRead(filePath));
                    r.XmlResolver = null;

                    d.Load(r);

                    XmlNodeList nl = d.DocumentElement.ChildNodes;
                    foreach (XmlNode n in nl)
                    {
                        switch (n.Name)
                        {
                            case "LastSetting":
                                try
                                {
                                    foreach (XmlNode n2 in n.ChildNodes)
                                    {
                                        switch (n2.Name)
                                        {
                                            // Each field applies to the most recently read
                                            // Position, so a Position element must come before the
                                            // other fields of its group. WriteSettings writes it
                                            // first. The file is 1-based, so Position 3 becomes
                                            // index 2, and an unparsable value falls back to index
                                            // 0.
                                            case "Position":
                                                try
                                                {
                                                    position = (int.Parse(n2.FirstChild.Value) - 1);
                                                }
                                                catch
                                                {
                                                    position = 0;
                                                }
                                                break;
                                            // An empty element has no FirstChild, so reading Value
                                            // throws and the catch stores an empty string. The
                                            // same holds for every field below.
                                            case "FirstName":
                                                try
                                                {
                                                    FormPatient.LastSettings.Position[position].FirstName = n2.FirstChild.Value;
                                                }
                                                catch
                                                {
                                                    FormPatient.LastSettings.Position[position].FirstName = "";
                                                }
                                                break;
                                            case "LastName":
                                                try
                                                {
                                                    FormPatient.LastSettings.Position[position].LastName = n2.FirstChild.Value;
                                                }
                                                catch
                                                {
                                                    FormPatient.LastSettings.Position[position].LastName = "";
                                                }
                                                break;
                                            case "PatientID":
                                                try
                                                {
                                                    FormPatient.LastSettings.Position[position].PatientID = n2.FirstChild.Value;
                                                }
                                                catch
                                                {
                                                    FormPatient.LastSettings.Position[position].PatientID = "";
                                                }
                                                break;

                                            case "Notes":
                                                try
                                                {
                                                    FormPatient.LastSettings.Position[position].Notes = n2.FirstChild.Value;
                                                }
                                                catch
                                                {
                                                    FormPatient.LastSettings.Position[position].Notes = "";
                                                }
                                                break;

                                            // Nr, which is 1-based in the file, picks the vial
                                            // index and the following Name fills it. For example,
                                            // Nr 4 then Name "A" sets Catheter[3] = "A" for the
                                            // current position.
                                            case "Catheter":
                                                foreach (XmlNode n3 in n2.ChildNodes)
                                                {
                                                    switch (n3.Name)
                                                    {
                                                        case "Nr":
                                                            try
                                                            {
                                                                iCath = (int.Parse(n3.FirstChild.Value) - 1);
                                                            }
                                                            catch
                                                            {
                                                                iCath = 0;
                                                            }
                                                            break;
                                                        case "Name":
                                                            try
                                                            {
                                                                FormPatient.LastSettings.Position[position].Catheter[iCath] = n3.FirstChild.Value;
                                                            }
                                                            catch
                                                            {
                                                                FormPatient.LastSettings.Position[position].Catheter[iCath] = "";
                                                            }
                                                            break;
                                                    }
                                                }
                                                break;
                                            case "GraphCatheter1Selection":
                                                try
                                                {
                                                    FormPatient.LastSettings.Position[position].GraphCatheter1Selection = n2.FirstChild.Value;
                                                }
                                                catch
                                                {
                                                    FormPatient.LastSettings.Position[position].GraphCatheter1Selection = "";
                                                }
                                                break;
                                            case "GraphCatheter2Selection":
                                                try
                                                {
                                                    FormPatient.LastSettings.Position[position].GraphCatheter2Selection = n2.FirstChild.Value;
                                                }
                                                catch
                                                {
                                                    FormPatient.LastSettings.Position[position].GraphCatheter2Selection = "";
                                                }
                                                break;
                                            case "GraphCatheter3Selection":
                                                try
                                                {
                                                    FormPatient.LastSettings.Position[position].GraphCatheter3Selection = n2.FirstChild.Value;
                                                }
                                                catch
                                                {
                                                    FormPatient.LastSettings.Position[position].GraphCatheter3Selection = "";
                                                }
                                                break;
                                            case "GraphAnalyte1Selection":
                                                try
                                                {
                                                    FormPatient.LastSettings.Position[position].GraphAnalyte1Selection = n2.FirstChild.Value;
                                                }
                                                catch
                                                {
                                                    FormPatient.LastSettings.Position[position].GraphAnalyte1Selection = "";
                                                }
                                                break;
                                            case "GraphAnalyte2Selection":
                                                try
                                                {
                                                    FormPatient.LastSettings.Position[position].GraphAnalyte2Selection = n2.FirstChild.Value;
                                                }
                                                catch
                                                {
                                                    FormPatient.LastSettings.Position[position].GraphAnalyte2Selection = "";
                                                }
                                                break;
                                            case "GraphAnalyte3Selection":
                                                try
                                                {
                                                    FormPatient.LastSettings.Position[position].GraphAnalyte3Selection = n2.FirstChild.Value;
                                                }
                                                catch
                                                {
                                                    FormPatient.LastSettings.Position[position].GraphAnalyte3Selection = "";
                                                }
                                                break;
                                        }
                                    }
                                }
                                catch
                                {
                                }
                                break;
                            case "ReagentCassetteCode":
                                try
                                {
                                    LastSettings.ReagentCassetteCode = n.FirstChild.Value;
                                }
                                catch
                                {
                                    LastSettings.ReagentCassetteCode = "";
                                }
                                break;
                            case "PatientDataDevice":
                                try
                                {
                                    // Unknown names and empty values both fall back to SDCard.
                                    switch (n.FirstChild.Value)
                                    {
                                        case "USB":
                                            FormPatient.LastSettings.PatientDataDevice = PatientDataDeviceEnum.USB;
                                            break;
                                        case "SDCard":
                                            FormPatient.LastSettings.PatientDataDevice = PatientDataDeviceEnum.SDCard;
                                            break;
                                        case "Network":
                                            FormPatient.LastSettings.PatientDataDevice = PatientDataDeviceEnum.Network;
                                            break;
                                        default:
                                            FormPatient.LastSettings.PatientDataDevice = PatientDataDeviceEnum.SDCard;
                                            break;
                                    }
                                }
                                catch
                                {
                                    FormPatient.LastSettings.PatientDataDevice = PatientDataDeviceEnum.SDCard;
                                }
                                break;
                            // A saved printout time in the future is replaced by ten days ago, and
                            // an unreadable one by now.
                            case "LastPrintoutTime":
                                try
                                {
                                    FormPatient.LastSettings.LastPrintoutTime = XmlConvert.ToDateTime(n.FirstChild.Value);
                                    if (FormPatient.LastSettings.LastPrintoutTime.CompareTo(
                                        System.DateTime.Now) > 0)
                                    {
                                        FormPatient.LastSettings.LastPrintoutTime = System.DateTime.Now.Subtract(System.TimeSpan.FromDays(10));
                                    }
                                }
                                catch
                                {
                                    FormPatient.LastSettings.LastPrintoutTime = System.DateTime.Now;
                                }
                                break;
                            // A future or unreadable saved move time becomes now.
                            case "LastMoveCLIATime":
                                try
                                {
                                    FormPatient.LastSettings.LastMoveCLIATime = XmlConvert.ToDateTime(n.FirstChild.Value);
                                    if (FormPatient.LastSettings.LastMoveCLIATime.CompareTo(
                                        System.DateTime.Now) > 0)
                                    {
                                        FormPatient.LastSettings.LastMoveCLIATime = System.DateTime.Now;
                                    }
                                }
                                catch
                                {
                                    FormPatient.LastSettings.LastMoveCLIATime = System.DateTime.Now;
                                }
                                break;
                        }
                    }
                }
                catch
                {
                    // On any failure, such as a missing file, slots are blanked from one before
                    // the last parsed position onward. With no position read, position is still 1,
                    // so all eight slots are cleared. After Position 4 was read (index 3), slots
                    // from index 2 are cleared.
                    for (int i = Math.Max(0, position - 1); i < MAX_NR_OF_PATIENTS; i++)
                    {
                        FormPatient.LastSettings.Position[i].FirstName = "";
                        FormPatient.LastSettings.Position[i].LastName = "";
                        FormPatient.LastSettings.Position[i].PatientID = "";
                        FormPatient.LastSettings.Position[i].Notes = "";
                        for (int j = 0; j < NR_OF_VIALS; j++)
                        {
                            FormPatient.LastSettings.Position[i].Catheter[j] = "";
                            FormPatient.LastSettings.Position[i].Catheter[j] = "";
                            FormPatient.LastSettings.Position[i].Catheter[j] = "";
                        }
                    }
                    FormPatient.LastSettings.PatientDataDevice = PatientDataDeviceEnum.SDCard;
                }
                finally
                {
                    r?.Close();
                }

                // Selections made here reflect the loaded state, so the handler is suppressed and
                // does not treat them as user edits.
                this.NoIndexChangeUpdate = true;
                int iTestcode = 0;

                try
                {
                    string controlSampleName = formInitial.LocRM.GetString("strControlSample");

                    iTestcode = this.textBoxFirstPosition1.PatientPosition;
                    this.SetComboBoxCatheter(iTestcode, controlSampleName, this.comboBoxCatheter1Position);
                    iTestcode = this.textBoxFirstPosition2.PatientPosition;
                    this.SetComboBoxCatheter(iTestcode, controlSampleName, this.comboBoxCatheter2Position);
                    iTestcode = this.textBoxFirstPosition3.PatientPosition;
                    this.SetComboBoxCatheter(iTestcode, controlSampleName, this.comboBoxCatheter3Position);
                    iTestcode = this.textBoxFirstPosition4.PatientPosition;
                    this.SetComboBoxCatheter(iTestcode, controlSampleName, this.comboBoxCatheter4Position);
                }
                finally
                {
                    this.NoIndexChangeUpdate = false;
                }
            }
            finally
            {
                isReadingSettings--;
            }
        }

        /// <summary>
        /// Saves LastSettings to the default or SD card file. Before that, it records the selected
        /// slot's previous saved values as the last patient and copies the boxes into that slot. It
        /// does nothing when no slot is selected or a write is in progress.
        /// </summary>
        public void WriteSettings(bool toSDCard)
        {
            if (LastSelectedPatientContainer < 0)
            {
                return;
            }
            if (isWritingSettings)
            {
                return;
            }
            if (isReadingSettings > 0)
            {
                // The warning is shown, but the write still goes ahead.
                FormYesNo.ShowDialog("Reading while trying to write");
            }
            isWritingSettings = true;
            string filePath = "";
            if (toSDCard)
            {
                filePath = Path.Combine(@"C:\PELNOVIK\SDMEMORY\", LAST_SETTINGS_FILE);
            }
            else
            {
                filePath = Path.Combine(STORAGE_DEVICE, LAST_SETTINGS_FILE);
            }
            int retry = 2;
            // Captured before the boxes overwrite the slot, so lastPatient holds the values that
            // were in LastSettings before this save.
            formInitial.lastPatient[LastSelectedPatientContainer] =
                new Patient(
                FormPatient.LastSettings.Position[LastSelectedPatientContainer].PatientID,
                FormPatient.LastSettings.Position[LastSelectedPatientContainer].FirstName,
                FormPatient.LastSettings.Position[LastSelectedPatientContainer].LastName);

            this.FixContinueLastPatientButton(LastSelectedPatientContainer, false, true);
            try
            {
                FormPatient.LastSettings.Position[LastSelectedPatientContainer].FirstName = this.textBoxFirstName.Text;
                FormPatient.LastSettings.Position[LastSelectedPatientContainer].LastName = this.textBoxLastName.Text;
                FormPatient.LastSettings.Position[LastSelectedPatientContainer].PatientID = this.textBoxIDNumber.Text;
                FormPatient.LastSettings.Position[LastSelectedPatientContainer].Notes = this.textBoxNotes.Text;
                // retry starts at 2, so there are at most two attempts. Each one deletes the old
                // file, waits until it is gone, and writes a fresh one. A successful write sets
                // retry to 0 to leave the loop.
                while (retry > 0)
                {
                    try
                    {
                        retry--;
                        nrOfDeleteAttemps++;
                        File.Delete(filePath);
                        nrOfSuccessfulDeleteAttemps++;
                        // Spins, processing UI messages, until the deleted file is no longer
                        // reported as existing, before a new file is created at the same path.
                        while (File.Exists(filePath))
                        {
                            Application.DoEvents();
                        }
                        // The file is written as UTF-16 with indentation. The writer is closed in
                        // finally even if writing throws.
                        XmlTextWriter w = new XmlTextWriter(filePath, System.Text.Encoding.Unicode);
                        try
                        {
                            w.WriteStartDocument();
                            w.Formatting = Formatting.Indented;
                            w.WriteStartElement("LastSettings");

                            VialStatus aVialStatus = null;
                            for (int i = 0; i < MAX_NR_OF_PATIENTS; i++)
                            {
                                // Only slots with a non-empty ID are written. Missing slots come
                                // back through ReadSettings' defaults or stay as they are in
                                // memory.
                                if (FormPatient.LastSettings.Position[i].PatientID != null && FormPatient.LastSettings.Position[i].PatientID != "")
                                {
                                    w.WriteStartElement("LastSetting");
                                    w.WriteElementString("Position", (i + 1).ToString());
                                    w.WriteElementString("FirstName", FormPatient.LastSettings.Position[i].FirstName);
                                    w.WriteElementString("LastName", FormPatient.LastSettings.Position[i].LastName);
                                    w.WriteElementString("PatientID", FormPatient.LastSettings.Position[i].PatientID);
                                    w.WriteElementString("Notes", FormPatient.LastSettings.Position[i].Notes);


                                    for (int j = 0; j < NR_OF_VIALS; j++)
                                    {
                                        aVialStatus = formInitial.formStatus.FindVialStatus(j + 1);
                                        // Catheter entries are skipped for vials without status,
                                        // batch vials, and "-" values, so the file lists only real
                                        // assignments.
                                        if (aVialStatus != null && !aVialStatus.BatchVial &&
                                            FormPatient.LastSettings.Position[i].Catheter[j] != "-")
                                            {
                                            w.WriteStartElement("Catheter");
                                            w.WriteElementString("Nr", (j + 1).ToString());
                                            w.WriteElementString("Name", FormPatient.LastSettings.Position[i].Catheter[j]);
                                            w.WriteEndElement();
                                        }

                                    }
                                    w.WriteElementString("GraphCatheter1Selection", FormPatient.LastSettings.Position[i].GraphCatheter1Selection);
                                    w.WriteElementString("GraphCatheter2Selection", FormPatient.LastSettings.Position[i].GraphCatheter2Selection);
                                    w.WriteElementString("GraphCatheter3Selection", FormPatient.LastSettings.Position[i].GraphCatheter3Selection);
                                    w.WriteElementString("GraphAnalyte1Selection", FormPatient.LastSettings.Position[i].GraphAnalyte1Selection);
                                    w.WriteElementString("GraphAnalyte2Selection", FormPatient.LastSettings.Position[i].GraphAnalyte2Selection);
                                    w.WriteElementString("GraphAnalyte3Selection", FormPatient.LastSettings.Position[i].GraphAnalyte3Selection);
                                    w.WriteEndElement();
                                }
                            }


                            w.WriteElementString("ReagentCassetteCode", FormPatient.LastSettings.ReagentCassetteCode);
                            w.WriteElementString("PatientDataDevice", FormPatient.LastSettings.PatientDataDevice.ToString());
                            w.WriteElementString("LastPrintoutTime", XmlConvert.ToString(FormPatient.LastSettings.LastPrintoutTime));
                            w.WriteElementString("LastMoveCLIATime", XmlConvert.ToString(FormPatient.LastSettings.LastMoveCLIATime));
                            w.WriteEndElement();

                            w.WriteEndDocument();
                            retry = 0;
                            nrOfSuccessfulWriteAttempts++;
                        }
                        finally
                        {
                            w.Close();
                        }
                    }
                    catch (System.Exception theException)
                    {
                        // Errors are reported only when the last attempt fails, with the path and
                        // the attempt counters. A failed first attempt is silently retried.
                        if (retry == 0)
                        {
                            FormYesNo.ShowDialog(String.Format("Unable to save data in {0}, error {1}\nDelete Attempts = {2}\nSuccessful Delete Attempts = {3}\nSuccessful Write Attempts = {4}",
                                filePath, theException.Message, nrOfDeleteAttemps, nrOfSuccessfulDeleteAttemps, nrOfSuccessfulWriteAttempts));
                        }
                    }
                }
            }
            finally
            {
                isWritingSettings = false;
            }
        }

        /// <summary>
        /// Reports whether the SD card settings file exists, so ReadSettings(true) can be chosen.
        /// </summary>
        public bool SettingsFileExistsOnSDCard()
        {
            string filePath = Path.Combine(@"C:\PELNOVIK\SDMEMORY\", LAST_SETTINGS_FILE);
            return File.Exists(filePath);
        }
        /// <summary>
        /// Treats the SD memory directory's existence as the card being present.
        /// </summary>
        public bool SDCardIsPresent()
        {
            return Directory.Exists(@"C:\PELNOVIK\SDMEMORY\");
        }

        private void FormPatient_LostFocus(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// The name, surname and notes boxes are enabled only while the ID box is non-empty.
        /// </summary>
        private void textBoxIDNumber_TextChanged(object sender, EventArgs e)
        {
            bool Empty = this.textBoxIDNumber.Text != "";
            this.textBoxFirstName.Enabled = Empty;
            this.textBoxLastName.Enabled = Empty;
            this.textBoxNotes.Enabled = Empty;
        }

        /// <summary>
        /// Clicking the form background moves focus to the new-patient button if it is visible,
        /// else to the top catheter combo.
        /// </summary>
        private void FormPatient_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (this.coloredButtonNewPatient.Visible)
            {
                this.coloredButtonNewPatient.Focus();
            }
            else
            {
                this.comboBoxCatheter1Position.Focus();
            }
        }

        /// <summary>
        /// Keeps the Greek input mode the same across all four patient boxes when any one of them
        /// toggles it.
        /// </summary>
        private void textBoxIDNumber_GreekCharacterChanged(bool GreekCharacter)
        {
            this.textBoxFirstName.GreekCharacters = GreekCharacter;
            this.textBoxIDNumber.GreekCharacters = GreekCharacter;
            this.textBoxLastName.GreekCharacters = GreekCharacter;
            this.textBoxNotes.GreekCharacters = GreekCharacter;
        }

        /// <summary>
        /// Returns the first vial owned by pPos. If there is none, it returns the first unowned
        /// vial, and 0 if every vial is owned by someone else. For example, with vials 1 to 3 owned
        /// by patient 1 and vial 4 free, patient 2 gets 4.
        /// </summary>
        private int FindFirstPositionForPatient(int pPos)
        {
            int i = 0;
            while (++i <= FormPatient.NR_OF_VIALS)
            {
                if (formInitial.formStatus.GetVialPosition(i) == pPos)
                {
                    return i;
                }
            }

            i = 0;
            while (++i <= FormPatient.NR_OF_VIALS)
            {
                if (formInitial.formStatus.GetVialPosition(i) == 0)
                {
                    return i;
                }
            }
            return 0;
        }

        /// <summary>
        /// Reloads the four combos for the current window.
        /// </summary>
        public void SetCatheterCombos()
        {
            this.SetCatheterCombos(this.FirstDisplayedPosition);
        }

        /// <summary>
        /// Detaches or re-attaches the four selection handlers. Each call with false adds a
        /// subscription, so calls must stay paired, or the handler runs more than once per change.
        /// </summary>
        private void InhibitComboBoxCatheterOnSelectedIndexChanged(bool doInhibit)
        {
            if (doInhibit)
            {
                this.comboBoxCatheter1Position.SelectedIndexChanged -= new System.EventHandler(this.comboBoxCatheter1Position_SelectedIndexChanged);
                this.comboBoxCatheter2Position.SelectedIndexChanged -= new System.EventHandler(this.comboBoxCatheter2Position_SelectedIndexChanged);
                this.comboBoxCatheter3Position.SelectedIndexChanged -= new System.EventHandler(this.comboBoxCatheter3Position_SelectedIndexChanged);
                this.comboBoxCatheter4Position.SelectedIndexChanged -= new System.EventHandler(this.comboBoxCatheter4Position_SelectedIndexChanged);
            }
            else
            {
                this.comboBoxCatheter1Position.SelectedIndexChanged += new System.EventHandler(this.comboBoxCatheter1Position_SelectedIndexChanged);
                this.comboBoxCatheter2Position.SelectedIndexChanged += new System.EventHandler(this.comboBoxCatheter2Position_SelectedIndexChanged);
                this.comboBoxCatheter3Position.SelectedIndexChanged += new System.EventHandler(this.comboBoxCatheter3Position_SelectedIndexChanged);
                this.comboBoxCatheter4Position.SelectedIndexChanged += new System.EventHandler(this.comboBoxCatheter4Position_SelectedIndexChanged);
            }
        }

        /// <summary>
        /// Snaps the start vial to the last full window when it is out of range, for example 0
        /// becomes 13 with 16 vials. The four combo texts are then set with their handlers
        /// detached, so no vial assignment is rewritten, and the enabled states are refreshed.
        /// </summary>
        public void SetCatheterCombos(int aFirstFreePos)
        {
            if ((aFirstFreePos < 1) ||
                (aFirstFreePos > FormPatient.NR_OF_VIALS - 3))
            {
                aFirstFreePos = FormPatient.NR_OF_VIALS - 3;
            }
            if (aFirstFreePos > 0)
            {
                this.InhibitComboBoxCatheterOnSelectedIndexChanged(true);
                this.comboBoxCatheter1Position.Text = formInitial.formStatus.GetVialCatheterLocation(aFirstFreePos);
                this.comboBoxCatheter2Position.Text = formInitial.formStatus.GetVialCatheterLocation(aFirstFreePos + 1);
                this.comboBoxCatheter3Position.Text = formInitial.formStatus.GetVialCatheterLocation(aFirstFreePos + 2);
                this.comboBoxCatheter4Position.Text = formInitial.formStatus.GetVialCatheterLocation(aFirstFreePos + 3);
                this.InhibitComboBoxCatheterOnSelectedIndexChanged(false);
            }
            this.EnableComboBoxes();

        }

        /// <summary>
        /// Catheter of the patient's first vial. When the patient owns no vial, this is the
        /// catheter of the first free vial. It returns null when FindFirstPositionForPatient gives
        /// 0.
        /// </summary>
        public string GetPatientCatheterLocation(int patientPositionIndex)
        {
            int firstPos = FindFirstPositionForPatient(patientPositionIndex);
            if ((firstPos > 0) &&
                (firstPos <= FormPatient.NR_OF_VIALS))
            {
                return formInitial.formStatus.GetVialCatheterLocation(firstPos);
            }

            return null;
        }

        /// <summary>
        /// Rebuilds the slot list as "P1: ..." to "Pn: ..." and reselects
        /// LastSelectedPatientContainer. The selection handler compares against that same index, so
        /// this reselection triggers no slot switch.
        /// </summary>
        public void FixComboBoxPatients()
        {
            this.comboBoxPatientContainers.BeginUpdate();
            this.comboBoxPatientContainers.Items.Clear();
            for (int index = 0; index < RennodexParameters.NrOfPatientPositions; index++)
            {
                this.comboBoxPatientContainers.Items.Add("P" + (index + 1).ToString() + ": " +
                    this.theRegisteredPatients[index].ToStringDetailed());
            }

            this.comboBoxPatientContainers.SelectedIndex = LastSelectedPatientContainer;
            this.comboBoxPatientContainers.EndUpdate();
        }

        /// <summary>
        /// Switches the text boxes to the combo's selected slot. On the matching hardware the
        /// window first jumps to the new slot's first vial. The old slot is saved, clearing its
        /// other fields when its ID is empty. A slot is selected if none is, then its data is
        /// loaded and recorded as current.
        /// </summary>
        private void FixPatientSelection(bool forceChange)
        {
            if (forceChange)
            {
                if (formInitial.theIViewController.GetHardware().MachineVersion ==
                    MachineHardwareEnum.FORSCUS)
                {
                    this.FirstDisplayedPosition =
                        this.FindFirstPositionForPatient(this.comboBoxPatientContainers.SelectedIndex + 1);
                }

                //Save contents of textboxes in registered patient array.						
                if (LastSelectedPatientContainer >= 0)
                {
                    this.theRegisteredPatients[LastSelectedPatientContainer].PatientID = this.textBoxIDNumber.Text;
                    if (this.textBoxIDNumber.Text == "")
                    {
                        this.textBoxFirstName.Text = "";
                        this.textBoxLastName.Text = "";
                        this.textBoxNotes.Text = "";
                    }
                    this.theRegisteredPatients[LastSelectedPatientContainer].FirstName = this.textBoxFirstName.Text;
                    this.theRegisteredPatients[LastSelectedPatientContainer].LastName = this.textBoxLastName.Text;
                    this.theRegisteredPatients[LastSelectedPatientContainer].Note = this.textBoxNotes.Text;
                }

                //Give textboxes contents of registered patient array of the new tab							
                if (this.comboBoxPatientContainers.SelectedIndex < 0)
                {
                    if (LastSelectedPatientContainer < 0)
                    {
                        LastSelectedPatientContainer = 0;
                    }
                    this.comboBoxPatientContainers.SelectedIndex = LastSelectedPatientContainer;
                }
                this.textBoxIDNumber.Text = this.theRegisteredPatients[this.comboBoxPatientContainers.SelectedIndex].PatientID;
                this.textBoxFirstName.Text = this.theRegisteredPatients[this.comboBoxPatientContainers.SelectedIndex].FirstName;
                this.textBoxLastName.Text = this.theRegisteredPatients[this.comboBoxPatientContainers.SelectedIndex].LastName;
                this.textBoxNotes.Text = this.theRegisteredPatients[this.comboBoxPatientContainers.SelectedIndex].Note;

                FixContinueLastPatientButton(this.comboBoxPatientContainers.SelectedIndex, true, false);

                myScrollbar1.Index = FirstDisplayedPosition;

                LastSelectedPatientContainer = this.comboBoxPatientContainers.SelectedIndex;
            }
            FixComboBoxPatients();
        }

        /// <summary>
        /// Acts only when the selection differs from the slot already loaded, so reselecting the
        /// same slot keeps unsaved edits.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            FenmeLia.ComboBoxMH combo = sender as FenmeLia.ComboBoxMH;
            if (LastSelectedPatientContainer !=
                combo.SelectedIndex)
            {
                FixPatientSelection(true);
                CheckNewPatientButton();
            }
        }

        /// <summary>
        /// Label for one vial: batch vials show the localized batch text, and owned vials show "P"
        /// plus the number plus the ID, for example " P2 AB1". Control-sample vials show " (CS)",
        /// and anything else shows a single space.
        /// </summary>
        private string GetPositionString(int aVialPos)
        {
            int aPosition = formInitial.formStatus.GetVialPosition(aVialPos);
            VialStatus aVialStatus = formInitial.formStatus.FindVialStatus(aVialPos);
            if ((aVialStatus != null) && (aVialStatus.BatchVial))
            {
                return String.Format(" ({0})", formInitial.LocRM.GetString("strBatch"));
            }

            if (aPosition > 0 && aPosition <= RennodexParameters.NrOfPatientPositions)
            {
                return " P" + aPosition.ToString() + " " +
                    this.theRegisteredPatients[aPosition - 1].PatientID;
            }
            else
            {
                if (aPosition == 999)
                {
                    return " (CS)";
                }
                // assume no patient 0

                return " ";
            }
        }

        /// <summary>
        /// Only the upper bound is clamped here, to NR_OF_VIALS - 3. Each visible vial gets its
        /// owner, vial number and label, and batch vials show a picture in place of their combo.
        /// </summary>
        private void ShowPositionsAndLabels(int firstPos)
        {
            if (firstPos > FormPatient.NR_OF_VIALS - 3)
            {
                firstPos = FormPatient.NR_OF_VIALS - 3;
            }

            this.textBoxFirstPosition1.PatientPosition = formInitial.formStatus.GetVialPosition(firstPos);
            this.textBoxFirstPosition2.PatientPosition = formInitial.formStatus.GetVialPosition(firstPos + 1);
            this.textBoxFirstPosition3.PatientPosition = formInitial.formStatus.GetVialPosition(firstPos + 2);
            this.textBoxFirstPosition4.PatientPosition = formInitial.formStatus.GetVialPosition(firstPos + 3);
            this.textBoxFirstPosition1.IndicatorNumber = firstPos;
            this.textBoxFirstPosition2.IndicatorNumber = firstPos + 1;
            this.textBoxFirstPosition3.IndicatorNumber = firstPos + 2;
            this.textBoxFirstPosition4.IndicatorNumber = firstPos + 3;

            this.textBoxFirstPosition1.Text = this.GetPositionString(firstPos);
            this.textBoxFirstPosition2.Text = this.GetPositionString(firstPos + 1);
            this.textBoxFirstPosition3.Text = this.GetPositionString(firstPos + 2);
            this.textBoxFirstPosition4.Text = this.GetPositionString(firstPos + 3);

            this.comboBoxCatheter1Position.Visible = !formInitial.formStatus.FindVialStatus(firstPos).BatchVial;
            this.picBatchVial1.Visible = !this.comboBoxCatheter1Position.Visible;

            this.comboBoxCatheter2Position.Visible = !formInitial.formStatus.FindVialStatus(firstPos + 1).BatchVial;
            this.picBatchVial2.Visible = !this.comboBoxCatheter2Position.Visible;

            this.comboBoxCatheter3Position.Visible = !formInitial.formStatus.FindVialStatus(firstPos + 2).BatchVial;
            this.picBatchVial3.Visible = !this.comboBoxCatheter3Position.Visible;

            this.comboBoxCatheter4Position.Visible = !formInitial.formStatus.FindVialStatus(firstPos + 3).BatchVial;
            this.picBatchVial4.Visible = !this.comboBoxCatheter4Position.Visible;

        }

        /// <summary>
        /// Moves the window up one vial unless it already starts at vial 1.
        /// </summary>
        private void cbUp_Click(object sender, System.EventArgs e)
        {
            if (this.FirstDisplayedPosition > 1)
            {
                this.FirstDisplayedPosition--;
                this.ShowPositionsAndLabels(this.FirstDisplayedPosition);
                this.SetCatheterCombos();
            }
        }

        /// <summary>
        /// Moves the window down one vial unless the last vial is already shown.
        /// </summary>
        private void cbDown_Click(object sender, System.EventArgs e)
        {
            if (this.FirstDisplayedPosition < FormPatient.NR_OF_VIALS - 3)
            {
                this.FirstDisplayedPosition++;
                this.ShowPositionsAndLabels(this.FirstDisplayedPosition);
                this.SetCatheterCombos();
            }
        }

        private void comboBoxCatheter4Position_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            cbCatheterPosition_SelectedIndexChanged(this.comboBoxCatheter4Position, 4);
        }

        /// <summary>
        /// Returns the zero-based slot index whose ID exactly equals patientID (a case-sensitive
        /// match), or -1.
        /// </summary>
        public int GetPatientPosition(string patientID)
        {
            for (int i = 0; i < this.theRegisteredPatients.Length; i++)
            {
                if (this.theRegisteredPatients[i].PatientID == patientID)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Returns the selected slot as a 1-based number, or 0 when none is selected.
        /// </summary>
        public int GetCurrentPatientPosition()
        {
            return this.comboBoxPatientContainers.SelectedIndex + 1;
        }

        /// <summary>
        /// White when no slot is selected, else the color assigned to the 1-based slot number.
        /// </summary>
        public Color GetPatientColor()
        {
            if (this.comboBoxPatientContainers.SelectedIndex < 0)
            {
                return Color.White;
            }

            return WinCEControls.PatientColors.GetPatientColor(this.comboBoxPatientContainers.SelectedIndex + 1);
        }

        /// <summary>
        /// position is 1-based, and values outside 1 to 8 give null.
        /// </summary>
        public string GetPatientID(int position)
        {
            if (position < 1 || position > MAX_NR_OF_PATIENTS)
            {
                return null;
            }
            return this.theRegisteredPatients[position - 1].PatientID;
        }

        public string GetPatientID()
        {
            if (this.comboBoxPatientContainers.SelectedIndex < 0)
            {
                return null;
            }
            return this.theRegisteredPatients[this.comboBoxPatientContainers.SelectedIndex].PatientID;
        }

        public string GetPatientLastName()
        {
            if (this.comboBoxPatientContainers.SelectedIndex < 0)
            {
                return null;
            }
            return this.theRegisteredPatients[this.comboBoxPatientContainers.SelectedIndex].LastName;
        }

        public string GetPatientFirstName()
        {
            if (this.comboBoxPatientContainers.SelectedIndex < 0)
            {
                return null;
            }
            return this.theRegisteredPatients[this.comboBoxPatientContainers.SelectedIndex].FirstName;
        }

        private void comboboxOwnerDrawn1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Scrollbar indices 1 to 13 move the window, and other values are ignored.
        /// </summary>
        private void myScrollbar1_IndexChanged(object sender, EventArgs e)
        {
            int index = myScrollbar1.Index;

            if (index > 0 && index <= 13)
            {
                FirstDisplayedPosition = index;
                this.ShowPositionsAndLabels(this.FirstDisplayedPosition);
                this.SetCatheterCombos();
            }
        }

        private void textBoxAny_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
        }

        /// <summary>
        /// Handles an edited ID box for the selected slot. A rename may be refused, reverted or
        /// confirmed. An ID typed into an empty slot is checked against other slots and filled from
        /// the database. Other edits are simply stored. It returns false when the edit was reverted
        /// or rejected, and otherwise true. The ms argument is not read.
        /// </summary>
        public bool CheckLastPatientTextChange(int ms)
        {
            Cursor oldCursor = Cursor.Current;
            try
            {
                int i = this.comboBoxPatientContainers.SelectedIndex;
                if (i > -1)
                {
                    // Rename case: the slot already has a committed, non-new ID and the box now
                    // shows a different one.
                    if ((this.theRegisteredPatients[i].PatientID != this.textBoxIDNumber.Text) &&
                        (this.theRegisteredPatients[i].PatientID != "") &&
                            !this.theRegisteredPatients[i].ThisIsANewPatient)
                    {
                        Cursor.Current = Cursors.Default;
                        // Renaming to empty, or to an ID the database already knows
                        // (case-insensitive), is refused silently by restoring the stored values.
                        if ((this.textBoxIDNumber.Text == "") ||
                            (this.CheckPatientInDatabase(this.textBoxIDNumber.Text)))
                        {
                            if (i == this.comboBoxPatientContainers.SelectedIndex)
                            {
                                this.textBoxIDNumber.Text = this.theRegisteredPatients[i].PatientID;
                                this.textBoxFirstName.Text = this.theRegisteredPatients[i].FirstName;
                                this.textBoxLastName.Text = this.theRegisteredPatients[i].LastName;
                                this.textBoxNotes.Text = this.theRegisteredPatients[i].Note;
                            }
                            return false;
                        }
                        else
                        {
                            bool aUpdate = true;
                            // When ID changes are ruled by CLIA and CLIA is active, the rename is
                            // refused without asking. Otherwise the user confirms it.
                            if (RennodexParameters.ChangeID.Equals(ChangeIDEnum.RuledByCLIA))
                            {
                                CLIAIsActive aClia = formInitial.CLIAIsActive;
                                if (aClia.Equals(CLIAIsActive.Yes))
                                {
                                    aUpdate = false;
                                }
                            }
                            if (aUpdate)
                            {
                                DialogResult aVar = FormYesNo.ShowDialog(
                                                String.Format(formInitial.LocRM.GetString("strUpdatePatient"),
                                                this.theRegisteredPatients[i].PatientID,
                                                this.textBoxIDNumber.Text),
                                                MessageBoxButtons.YesNo);
                                aUpdate = aVar.Equals(DialogResult.Yes);
                            }

                            if (!aUpdate)
                            {
                                if (i == this.comboBoxPatientContainers.SelectedIndex)
                                {
                                    this.textBoxIDNumber.Text = this.theRegisteredPatients[i].PatientID;
                                    this.textBoxFirstName.Text = this.theRegisteredPatients[i].FirstName;
                                    this.textBoxLastName.Text = this.theRegisteredPatients[i].LastName;
                                    this.textBoxNotes.Text = this.theRegisteredPatients[i].Note;
                                }
                                Cursor.Current = oldCursor;
                                return true;
                            }

                            // Closes every still-open admission of the old ID and rewrites all of
                            // them with the new patient and notes. Only then is the slot updated
                            // and the list and labels refreshed.
                            PatientDetailed renamedPatient = this.theRegisteredPatients[i];
                            Patient newPatient =
                                                    new Patient(this.textBoxIDNumber.Text,
                                                    this.textBoxFirstName.Text,
                                                    this.textBoxLastName.Text);

                            PatientAdmission[] admissions =
                            formInitial.theIViewController.GetAllAdmissions(renamedPatient.PatientID);
                            foreach (PatientAdmission anAdmission in admissions)
                            {
                                if (!anAdmission.Closed)
                                {
                                    formInitial.theIViewController.EndPatientAdmission(
                                        anAdmission, false);
                                }

                                formInitial.theIViewController.UpdateAdmission(anAdmission,
                                    newPatient, this.textBoxNotes.Text, false);
                            }
                            this.theRegisteredPatients[i].PatientID = this.textBoxIDNumber.Text;
                            this.theRegisteredPatients[i].FirstName = this.textBoxFirstName.Text;
                            this.theRegisteredPatients[i].LastName = this.textBoxLastName.Text;
                            this.theRegisteredPatients[i].Note = this.textBoxNotes.Text;
                            this.FixRegisteredPatientFromTextboxes();
                            this.FixComboBoxPatients();
                            this.ShowPositionsAndLabels(FirstDisplayedPosition);
                        }
                    }
                    else if (this.theRegisteredPatients[i].PatientID != this.textBoxIDNumber.Text &&
                             this.theRegisteredPatients[i].PatientID == "")
                    {
                        // An ID typed into an empty slot must not match another slot, ignoring
                        // case. On a match, the boxes are cleared, the user is told, and false is
                        // returned.
                        for (int j = 0; j < MAX_NR_OF_PATIENTS; j++)
                        {
                            if (j != i && this.theRegisteredPatients[j].PatientID.ToUpper().Equals(
                                this.textBoxIDNumber.Text.ToUpper()))
                            {
                                this.textBoxIDNumber.Text = "";
                                this.textBoxFirstName.Text = "";
                                this.textBoxLastName.Text = "";
                                this.textBoxNotes.Text = "";
                                FormYesNo.ShowDialog(String.Format(
                                    formInitial.LocRM.GetString("strAlreadyRegistered"),
                                    this.theRegisteredPatients[j].PatientID));
                                return false;
                            }
                        }

                        // If the ID already exists in the database, ignoring case, the boxes take
                        // the stored spelling and names. The user is told, and the slot is filled
                        // from them.
                        foreach (Patient p in formInitial.theIViewController.GetAllPatients())
                        {
                            if (p.PatientID.ToUpper().Equals(
                                this.textBoxIDNumber.Text.ToUpper()))
                            {
                                this.textBoxIDNumber.Text = p.PatientID;
                                this.textBoxFirstName.Text = p.FirstName;
                                this.textBoxLastName.Text = p.LastName;
                                PatientAdmission[] admissions =
                                    formInitial.theIViewController.GetAllAdmissions(p.PatientID);
                                // Notes come from the admission with the latest end date. If no
                                // admission ends after DateTime.MinValue, the notes stay empty.
                                DateTime dt = DateTime.MinValue;
                                this.textBoxNotes.Text = "";
                                foreach (PatientAdmission anAdmission in admissions)
                                {
                                    if (anAdmission.AdmissionEndDate > dt)
                                    {
                                        dt = anAdmission.AdmissionEndDate;
                                        this.textBoxNotes.Text = anAdmission.Note;
                                    }
                                }
                                FormYesNo.ShowDialog(String.Format(
                                    formInitial.LocRM.GetString("strAlreadyInDatabase"),
                                    p.PatientID));
                                this.FixRegisteredPatientFromTextboxes();
                                this.FixComboBoxPatients();
                                return true;
                            }

                        }

                    }
                    else if ((this.theRegisteredPatients[i].FirstName != this.textBoxFirstName.Text) ||
                             (this.theRegisteredPatients[i].LastName != this.textBoxLastName.Text) ||
                             (this.theRegisteredPatients[i].Note != this.textBoxNotes.Text))
                    {
                        // Same ID, but the names or notes changed: they are stored into the slot
                        // and the list is refreshed.
                        this.FixRegisteredPatientFromTextboxes();
                        this.FixComboBoxPatients();
                    }
                }
                return true;
            }
            finally
            {
                Cursor.Current = oldCursor;
            }
        }

        /// <summary>
        /// Case-insensitive search of all stored patients, so "ab1" finds "AB1".
        /// </summary>
        private bool CheckPatientInDatabase(string newPatientID)
        {
            foreach (Patient p in formInitial.theIViewController.GetAllPatients())
            {
                if (p.PatientID.ToUpper().Equals(newPatientID.ToUpper()))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Clicking the slot list first applies or rejects any pending ID edit in the boxes.
        /// </summary>
        private void comboBoxPatientContainers_Click(object sender, EventArgs e)
        {
            CheckLastPatientTextChange(0);
        }

        bool inSIPFocusProcessing = false;
        /// <summary>
        /// With SIP input enabled, editing moves to formSIP. The four values and labels are copied
        /// over, and the field that was clicked has its text selected. The flag blocks re-entry,
        /// since moving focus here can raise the same events again.
        /// </summary>
        private void SIPFocusProcessing(object sender)
        {
            // Does nothing unless RennodexParameters.UseSIP is set.
            if (!RennodexParameters.UseSIP)
            {
                return;
            }
            if (inSIPFocusProcessing)
            {
                return;
            }
            inSIPFocusProcessing = true;
            formInitial.formStatus.HideDialogSelector(true);
            formInitial.FormStatusEnable(false);
            this.pictureBox1.Enabled = false;
            try
            {
                this.myScrollbar1.Focus();
                formInitial.formSIP.txtbPatID.Text = this.textBoxIDNumber.Text;
                formInitial.formSIP.txtbFirstName.Text = this.textBoxFirstName.Text;
                formInitial.formSIP.txtbLastName.Text = this.textBoxLastName.Text;
                formInitial.formSIP.txtbNotes.Text = this.textBoxNotes.Text;
                formInitial.formSIP.lbPatID.Text = this.labelIDNumber.Text;
                formInitial.formSIP.lbFirstName.Text = this.labelFirstName.Text;
                formInitial.formSIP.lbLastName.Text = this.labelLastName.Text;
                formInitial.formSIP.lbNotes.Text = this.labelNote.Text;
                formInitial.formSIP.lbFunc.Visible = false;
                formInitial.formSIP.pnPatient.BringToFront();
                formInitial.formSIP.btOK.BringToFront();
                formInitial.formSIP.btCancel.BringToFront();
                formInitial.SIPfor = SIPforEnum.Patient;
                // Under CLIA with CLIA active, an existing ID is read-only in the entry form and
                // focus starts at the first name. An empty ID stays editable. The early return
                // still clears the guard in finally.
                if (RennodexParameters.ChangeID.Equals(ChangeIDEnum.RuledByCLIA))
                {
                    if (formInitial.CLIAIsActive.Equals(CLIAIsActive.Yes))
                    {
                        if (this.textBoxIDNumber.Text.Equals(""))
                        {
                            formInitial.formSIP.txtbPatID.Enabled = true;
                        }
                        else
                        {
                            formInitial.formSIP.txtbPatID.Enabled = false;
                            formInitial.formSIP.Show();
                            formInitial.formSIP.txtbFirstName.Focus();
                            return;
                        }
                    }
                    else
                    {
                        formInitial.formSIP.txtbPatID.Enabled = true;
                    }
                }
                else
                {
                    formInitial.formSIP.txtbPatID.Enabled = true;
                }
                formInitial.formSIP.Show();

                // Selects the text of the entry field matching the box that was clicked.
                if (sender == this.textBoxIDNumber)
                {
                    formInitial.formSIP.txtbPatID.SelectAll();
                }
                else if (sender == this.textBoxFirstName)
                {
                    formInitial.formSIP.txtbFirstName.SelectAll();
                }
                else if (sender == this.textBoxLastName)
                {
                    formInitial.formSIP.txtbLastName.SelectAll();
                }
                else if (sender == this.textBoxNotes)
                {
                    formInitial.formSIP.txtbNotes.SelectAll();
                }
            }
            finally
            {
                inSIPFocusProcessing = false;
            }
        }

        private void textBoxIDNumber_GotFocus(object sender, EventArgs e)
        {
            SIPFocusProcessing(sender);
        }

        private void textBoxFirstName_GotFocus(object sender, EventArgs e)
        {
            SIPFocusProcessing(sender);
        }

        private void textBoxLastName_GotFocus(object sender, EventArgs e)
        {
            SIPFocusProcessing(sender);
        }

        private void textBoxNotes_GotFocus(object sender, EventArgs e)
        {
            SIPFocusProcessing(sender);
        }

        /// <summary>
        /// Leaving the notes box applies or rejects pending edits through
        /// CheckLastPatientTextChange.
        /// </summary>
        private void textBoxNotes_LostFocus(object sender, EventArgs e)
        {
            textBoxAny_LostFocus(sender, e);
            CheckLastPatientTextChange(0);
        }

        /// <summary>
        /// Leaving the ID box runs the same edit check, so a changed ID is handled before another
        /// control takes focus.
        /// </summary>
        private void textBoxIDNumber_LostFocus(object sender, EventArgs e)
        {
            textBoxAny_LostFocus(sender, e);
            CheckLastPatientTextChange(0);
        }

        /// <summary>
        /// Keeps the Russian input mode the same across all four patient boxes.
        /// </summary>
        private void textBoxIDNumber_RussianCharacterChanged(bool RussianCharacter)
        {
            this.textBoxFirstName.RussianCharacters = RussianCharacter;
            this.textBoxIDNumber.RussianCharacters = RussianCharacter;
            this.textBoxLastName.RussianCharacters = RussianCharacter;
            this.textBoxNotes.RussianCharacters = RussianCharacter;
        }

        private void textBoxAny_KeyUp(object sender, KeyEventArgs e)
        {
            base.OnKeyUp(e);
        }

        private void textBoxAny_KeyDown(object sender, KeyEventArgs e)
        {
            base.OnKeyDown(e);
        }

        private void FormPatient_Resize(object sender, EventArgs e)
        {
            base.SetLocation();
        }

        private void FormPatient_LocationChanged(object sender, EventArgs e)
        {
            base.SetLocation();
        }

        /// <summary>
        /// Maps the 1 to 70 scroll value to a window start in steps of SmallChange (5), rounding
        /// up. For example, value 1 gives 1, 6 gives 2, 65 gives 13, and 70 gives 14, which is
        /// ignored because only 1 to 13 are used.
        /// </summary>
        private void vScrollBar1_ValueChanged(object sender, EventArgs e)
        {
            int index = (this.vScrollBar1.Value + this.vScrollBar1.SmallChange - 1) / this.vScrollBar1.SmallChange;

            if (index > 0 && index <= 13)
            {
                FirstDisplayedPosition = index;
                this.ShowPositionsAndLabels(this.FirstDisplayedPosition);
                this.SetCatheterCombos();
            }
        }

        private void textBoxIDNumber_Leave(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Clicking any patient box opens on-screen entry when SIP is enabled.
        /// </summary>
        private void textBoxAny_Click(object sender, EventArgs e)
        {
            SIPFocusProcessing(sender);
        }
    }
}
