/*
 * Runs the instrument's start-up window and then acts as the hub the rest of the user interface
 * works through. The constructor loads string resources, the splash image and the unit identities
 * from the registry. The Load handler calls CreateForms, which builds the shared
 * RennodexParameters, reads the saved settings and pushes them to the view controller; hardware
 * and CLIA settings follow. btnStart_Click runs Start, which restores the patient settings, shows
 * the patient form and hides this window. From then on, timerDevice ticks every 250 ms to refresh
 * the clock and graphs, track the patient data device, and run slower jobs every 4 seconds.
 * WndProc receives CLIA window messages and routes them to AuthorizeRequest and CLIAUpdate, which
 * open forms and update control status.
 */
using VialTypeEnum = MILEDEX.ViewLibrary.Enumerations.VialTypeEnum;
using Analytes = MILEDEX.Common.GUI.Analytes;
using MILEDEX.Common.GUI;
using System;
using System.Threading;
using System.IO;
using System.IO.Ports;
using System.IO.Compression;
using System.Drawing;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Resources;
using System.Globalization; 

using Microsoft.Win32;
using MILEDEX.ViewLibrary;
using MILEDEX.ViewLibrary.Interfaces;
using MILEDEX.ViewLibrary.DataClasses;
using MILEDEX.ViewLibrary.Enumerations;

using MILEDEX.OSAccess;

using MILEDEX.SeriesBase; 

using MILEDEX.WinCEControls;
using MILEDEX.UserGUI;
using MILEDEX.RunInformation;
using MILEDEX.RennodexErrors;

using MILEDEX.Data;
using MILEDEX.Common;
using MILEDEX.Common.GUI.Enums; 

using MILEDEX.Printer.XE_50;


namespace MILEDEX.UserGUI
{
    #region partial class
    public partial class FormInitial: FormWithTryAction, IView
    {
		#region Printer vars
        /// <summary>
        /// One printer command object held statically, so every form prints through the same
        /// instance.
        /// </summary>
        public static PrintCommands Printer = MILEDEX.Common.GUI.Printer.thePrinter;
		#endregion Printer vars
		#region resource vars
		/// <summary>
		/// LocRM supplies the localized UI strings used throughout this class. LocUM holds only
		/// unit names and is read by TranslateUnit.
		/// </summary>
		public System.Resources.ResourceManager LocRM;
        public System.Resources.ResourceManager LocUM;
        #endregion resource vars
        #region GUI declarations
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label labelNG;
        /// <summary>
        /// Public so other code can start it; SetLastDialog restarts it when it is stopped. Its 250
        /// ms interval, set in InitializeComponent, is the basis for the tick arithmetic in
        /// timerDevice_Tick.
        /// </summary>
        public System.Windows.Forms.Timer timerDevice;
        private MILEDEX.WinCEControls.ColoredButton btnStart;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The resource managers are created before InitializeComponent because the rest of the
        /// constructor reads LocRM. The registry identities are read last, and the Load handler
        /// depends on all of these being set.
        /// </summary>
        public FormInitial()
        {
            InitialLocation = CommonConstants.BackGroundLocation;

            LocRM = new ResourceManager("UserGUI_FORSCUS.RennodexStrings",System.Reflection.Assembly.GetExecutingAssembly());
            LocUM = new ResourceManager("UserGUI_FORSCUS.Units",System.Reflection.Assembly.GetExecutingAssembly());

            InitializeComponent();

            // The splash picture comes from an embedded manifest resource. If that resource is
            // absent, the stream is null and the picture box keeps whatever image the designer
            // gave it.
            Stream theRennoDexStart = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("UserGUI_FORSCUS.rennodex_flex__start.jpg");
            if(theRennoDexStart != null)
            {
                Bitmap bm = new Bitmap(theRennoDexStart);
                pictureBox1.Image = bm;
            }

            // The empty entry separates this session from the previous one in the service log, and
            // the next entry stamps the start with a yyMMdd HH:mm time.
            LogMaster.AppendServiceLog("");
            LogMaster.AppendServiceLog(string.Format("{0} - AlleLia start-up", DateTime.Now.ToString("yyMMdd HH:mm")));

            #region More Constructor stuff
            // Replaces the static English default with the localized text, so static users see the
            // translated label once the form has been constructed.
            ControlSampleString = LocRM.GetString("strControlSample");

            // The form is its own message window, and the patient form is the default target of
            // the on-screen keyboard.
            theMsgWindow = this;
            SIPfor = SIPforEnum.Patient;

            // Registry.GetValue returns the given default when the key exists but the value does
            // not, and returns null when the key itself is absent. In that second case ToString
            // throws and the catch block runs.
            try
            {
                MainBoardIdentity = Registry.GetValue("HKEY_CURRENT_USER\\SYSTEM\\Ident","MainBoard","P5-999").ToString();
            }
            catch
            {
                // On a unit with no identity key, the machine name stands in for the main board,
                // and the other three values are written. The reads below then find them instead
                // of falling back to empty strings.
                MainBoardIdentity = System.Environment.MachineName;
                Registry.SetValue("HKEY_CURRENT_USER\\SYSTEM\\Ident","Detector","T000000-01");
                Registry.SetValue("HKEY_CURRENT_USER\\SYSTEM\\Ident","Cell","T000000-01");
                Registry.SetValue("HKEY_CURRENT_USER\\SYSTEM\\Ident","Cannula","Snap");
            }

            // These reads default to "" when only a single value is absent. An empty or
            // unrecognised CannulaType makes GetCannulaRef return the non-screw reference.
            DetectorIdentity = Registry.GetValue("HKEY_CURRENT_USER\\SYSTEM\\Ident","Detector","").ToString();
            MeasurementCellIdentity = Registry.GetValue("HKEY_CURRENT_USER\\SYSTEM\\Ident","Cell","").ToString();
            CannulaType = Registry.GetValue("HKEY_CURRENT_USER\\SYSTEM\\Ident","Cannula","").ToString();
            #endregion More Constructor stuff
        }
        #endregion GUI declarations

        #region Interface implementations
        /// <summary>
        /// The destinations are fixed paths. The source names are only file names that
        /// TryToCopyWrapperFiles appends to PATIENT_DATA_DEVICE with plain concatenation, so the
        /// device root must end in a backslash, as the drive roots set by USBStoreSearch do.
        /// </summary>
        private const string START_WRAPPER_FILENAME_DEST = @"C:\PELNOVIK\MCU\MILEDEXExtStartWrapper.dat";
        private const string STOP_WRAPPER_FILENAME_DEST = @"C:\PELNOVIK\MCU\MILEDEXExtStopWrapper.dat";
        private string START_WRAPPER_FILENAME_SOURCE = "MILEDEXExtStartWrapper.dat";
        private string STOP_WRAPPER_FILENAME_SOURCE = "MILEDEXExtStopWrapper.dat";
        #endregion Interface implementations
        #region DataMembers
        /// <summary>
        /// Maps a device root back to a localized name by exact string comparison against the USB,
        /// SD card and network roots. Anything else yields "Unknown". aDevice must not be null,
        /// because Equals is called on it.
        /// </summary>
        internal string GetDataDeviceString(string aDevice)
        {
            string result = "Unknown";
            if (aDevice.Equals(PATIENT_DATA_DEVICE_SDMEM))
            {
                result = LocRM.GetString("strSDCard");
            }
            else if (aDevice.Equals(PATIENT_DATA_DEVICE_USB))
            {
                result = LocRM.GetString("strUSB");
            }
            else if (aDevice.Equals(RennodexParameters.NetworkStore))
            {
                result = LocRM.GetString("strNetwork");
            }

            return result;
        }

        /// <summary>
        /// A network store that is not in use falls through to C:\PELNOVIK.
        /// </summary>
        internal static string GetStoragePathRoot(XMLSource xmlSource)
        {
            // Unlike GetStoragePath, this returns only the bare root. It creates no folder and
            // adds no serial-number subfolder. The SMC source, and any other value not listed,
            // also ends up at the local fallback root.
            switch (xmlSource)
            {
                case XMLSource.SDCard:
                    return @"C:\PELNOVIK\SDMEMORY\";

                case XMLSource.USB:
                    return CommonConstants.USB_STORE;

                case XMLSource.NetworkStore:
                    if (RennodexParameters.UseNetworkStore)
                    {
                        return RennodexParameters.NetworkStore;
                    }
                    break;
            }

            return @"C:\PELNOVIK";
        }

        /// <summary>
        /// Routes each source to the device overload without the backup folder. The call can
        /// therefore create the per-serial directory as a side effect. Every other source returns
        /// the local root untouched.
        /// </summary>
        internal static string GetStoragePath(XMLSource xmlSource)
        {
            switch (xmlSource)
            {
                case XMLSource.SDCard:
                    return GetStoragePath(PatientDataDeviceEnum.SDCard, false);

                case XMLSource.USB:
                    return GetStoragePath(PatientDataDeviceEnum.USB, false);

                case XMLSource.NetworkStore:
                    return GetStoragePath(PatientDataDeviceEnum.Network, false);

                default:
                    return @"C:\PELNOVIK";
            }
        }

        /// <summary>
        /// Network and USB paths are &lt;root&gt;\AlleLia\&lt;serial number&gt;. The SD card path
        /// is fixed, and includeBackupFolder appends BACKUP\. The folder is created only when the
        /// root exists. An unknown device returns "".
        /// </summary>
        internal static string GetStoragePath(PatientDataDeviceEnum dataDevice, bool includeBackupFolder)
        {
            // Stays "" for a device value that no case handles, which is the empty result the
            // summary describes.
            string result = "";
            switch (dataDevice)
            {
                case PatientDataDeviceEnum.Network:
                    // The serial number comes from the view controller, so theIViewController must
                    // already be attached. With includeBackupFolder, Path.Combine adds "BACKUP\"
                    // with a trailing separator.
                    result = Path.Combine(Path.Combine(RennodexParameters.NetworkStore, "AlleLia"),RennodexParameters.theIViewController.GetSerialNo());
                    if (includeBackupFolder)
                        result = Path.Combine(result, "BACKUP\\");
                    // Checking the root first keeps the code from creating folders on an unmounted
                    // share. A failure here is shown in a dialog and does not propagate. The USB
                    // and SD card cases have no such catch, so their exceptions reach the caller.
                    if (Directory.Exists(RennodexParameters.NetworkStore))
                        if (!Directory.Exists(result))
                            try
                            {
                                Directory.CreateDirectory(result);
                            }
                            catch (Exception e)
                            {
                                FormYesNo.ShowDialog(string.Format("Error when trying to create directory = {0}\nError: {1}", result, e.Message));
                            }
                    break;

                case PatientDataDeviceEnum.USB:
                    result = Path.Combine(Path.Combine(CommonConstants.USB_STORE, "AlleLia"), RennodexParameters.theIViewController.GetSerialNo());
                    if (includeBackupFolder)
                        result = Path.Combine(result, "BACKUP\\");
                    if (Directory.Exists(CommonConstants.USB_STORE))
                        if (!Directory.Exists(result))
                            Directory.CreateDirectory(result);
                    break;

                case PatientDataDeviceEnum.SDCard:
                    // The SD card path does not depend on the serial number. Every unit writes to
                    // the same fixed folder on the card.
                    result = @"C:\PELNOVIK\SDMEMORY\";
                    if (includeBackupFolder)
                        result = Path.Combine(result, "BACKUP\\");
                    if (Directory.Exists(@"C:\PELNOVIK\SDMEMORY\"))
                        if (!Directory.Exists(result))
                            Directory.CreateDirectory(result);
                    break;
            }
            return result;
        }

        /// <summary>  returns true if we should print  </summary>
        internal bool AskForPrint()
        {
            // With confirmation turned off, printing goes ahead without a prompt. With it on, only
            // Yes prints; No and Cancel both return false.
            if (RennodexParameters.PrinterAskBeforePrinting)
            {
                if (FormYesNo.ShowDialog(LocRM.GetString("strReallyPrint"), "", MessageBoxButtons.YesNoCancel, LabelType.QuestionMark) == DialogResult.Yes)
                    return true;
                else
                    return false;
            }
            return true;
        }

        public string GetCannulaRef()
        {
            return GetCannulaRef(CannulaType);
        }

        /// <summary>
        /// Only the exact, case-sensitive string "Screw" selects the first reference. Every other
        /// value, including the "Snap" value the constructor can write, gets the second.
        /// </summary>
        public string GetCannulaRef(string canType)
        {
            if (canType.Equals("Screw"))
                return "REF 8050012";
            return "REF 8001721";
        }

        public bool CannulaTypeIsScrew()
        {
            return CannulaType.Equals("Screw");
        }
        /// <summary>
        /// The handle returned by FindCLIAModule is discarded, so this only triggers the search and
        /// the optional start.
        /// </summary>
        public void FindCLIA(bool tryToStart)
        {
            FindCLIAModule(tryToStart);
        }

        public void FindCLIA()
        {
            FindCLIA(true);
        }

        /// <summary>
        /// This overload only queries the module and always asks it to start if needed. Unlike the
        /// bool overload, it leaves the CLIAIsActive property unchanged.
        /// </summary>
        public bool IsCLIAActive()
        {
            return OSAccess.CLIA.IsCLIAActive(Handle, true);
        }

        public bool IsCLIAActive(bool tryToStart)
        {
            // Records the answer through the CLIAIsActive property, so the static copy and the
            // actions form are updated together.
            bool isCLIAActive = OSAccess.CLIA.IsCLIAActive(Handle, tryToStart);

            if (isCLIAActive)
            {
                CLIAIsActive = CLIAIsActive.Yes;
                return isCLIAActive;
            }

            CLIAIsActive = CLIAIsActive.No;
            return isCLIAActive;
        }

        /// <summary>
        /// When false, GetDataDevice stops probing media and returns LastPatientDataDevice
        /// unchanged.
        /// </summary>
        private bool _enableXMLScanning = true;
        
        public void ViewCLIALog()
        {
            // Marks the status messages as modal before the external log viewer opens over this
            // form.
            formStatusMessages.ModalDialog = true;
            OSAccess.CLIA.OpenCLIALogViewer(Handle);
        }

        public void CloseCLIA()
        {
            OSAccess.CLIA.Kill();
        }
        #endregion DataMembers
        #region DialogForms
        #region Properties
        /// <summary>
        /// Keeps three copies in step: the instance field, the static CLIAIsActiveStatic, and the
        /// actions form flag. Setting it reads formActions, which creates that form if it does not
        /// exist yet.
        /// </summary>
        public CLIAIsActive CLIAIsActive
        {
            get { return _CLIAIsActive; }
            set
            {
                _CLIAIsActive = value;
                CLIAIsActiveStatic = value;
                formActions.CLIAActivated = _CLIAIsActive == CLIAIsActive.Yes;
            }
        }

        private FormBackground _formBackground;
        /// <summary>
        /// Every form property in this region creates its form on first read and caches it. Code
        /// that must not create a form checks the backing field (for example _formStatus) rather
        /// than the property.
        /// </summary>
        public FormBackground formBackground
        {
            get
            {
                if (_formBackground == null)
                {
                    _formBackground = new FormBackground(this);
                    // The background covers the full 800-pixel width and sits under the 41-pixel
                    // status strip and the 786-pixel dialogs.
                    _formBackground.Height = 559;
                    _formBackground.Width = 800;
                }

                return _formBackground;
            }
        }

        private FormActions _formActions;
        public FormActions formActions
        {
            get
            {
                if (_formActions == null)
                {
                    _formActions = new FormActions(this);
                    // Actions, graphs and patient forms use a height of 517; the other dialogs
                    // take the 507 default of the one-argument SetFormAttributes.
                    SetFormAttributes(_formActions,517);
                }

                return _formActions;
            }
        }

        private FormGraphs _formGraphs;
        public FormGraphs formGraphs
        {
            get
            {
                if (_formGraphs == null)
                {
                    _formGraphs = new FormGraphs(this);
                    SetFormAttributes(_formGraphs,517);
                }

                return _formGraphs;
            }
        }

        private FormPatient _formPatient;
        public FormPatient formPatient
        {
            get
            {
                if (_formPatient == null)
                {
                    // The backing field is assigned before GetAliasStrings runs. When
                    // GetAliasStrings reads formPatient, it gets this same instance instead of
                    // re-entering the getter.
                    _formPatient = new FormPatient(this);
                    SetFormAttributes(_formPatient,517);

                    GetAliasStrings();

                    _formPatient.UseSIP(RennodexParameters.UseSIP);
                }

                return _formPatient;
            }
        }

        private FormCassetteCode _formCassetteCode;
        public FormCassetteCode formCassetteCode
        {
            get
            {
                if (_formCassetteCode == null)
                {
                    // The wait cursor covers the construction, and the finally block restores the
                    // default cursor even if the constructor throws.
                    Cursor.Current = Cursors.WaitCursor;
                    try
                    {
                        _formCassetteCode = new FormCassetteCode(this);
                        // The property is safe to read here because _formCassetteCode is already
                        // set, so the getter returns the new instance without building another.
                        SetFormAttributes(formCassetteCode);

                        _formCassetteCode.UseSIP(RennodexParameters.UseSIP);
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                    }
                }
                
                return _formCassetteCode;
            }
        }

        private FormYesNo _formYesNo;
        public FormYesNo formYesNo
        {
            get
            {
                if (_formYesNo == null)
                {
                    // Created without an owner, unlike the other forms, which all receive this
                    // form in their constructors.
                    _formYesNo = new FormYesNo();
                }

                return _formYesNo;
            }
        }

        private FormDatabase _formDatabase;
        public FormDatabase formDatabase
        {
            get
            {
                if (_formDatabase == null)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    try
                    {
                        _formDatabase = new FormDatabase(this);
                        SetFormAttributes(formDatabase);
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                    }
                }

                return _formDatabase;
            }
        }

        private FormPrinterMessages _formPrinterMessages;
        public FormPrinterMessages formPrinterMessages
        {
            get
            {
                if (_formPrinterMessages == null)
                {
                    _formPrinterMessages = new FormPrinterMessages(this);
                }

                return _formPrinterMessages;
            }
        }

        private FormStatusMessages _formStatusMessages;
        public FormStatusMessages formStatusMessages
        {
            get
            {
                if (_formStatusMessages == null)
                {
                    _formStatusMessages = new FormStatusMessages(this);
                }

                return _formStatusMessages;
            }
        }

        private FormControlSamples _formControlSamples;
        public FormControlSamples formControlSamples
        {
            get
            {
                if (_formControlSamples == null)
                {
                    _formControlSamples = new FormControlSamples(this);
                    SetFormAttributes(formControlSamples);
                }

                return _formControlSamples;
            }
        }

        private FormDateTime _formDateTime;
        public FormDateTime formDateTime
        {
            get
            {
                if (_formDateTime == null)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    try
                    {
                        _formDateTime = new FormDateTime(this);
                        SetFormAttributes(formDateTime);
                        _formDateTime.UseSIP(RennodexParameters.UseSIP);
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                    }
                }
                
                return _formDateTime;
            }
        }

        private FormRennodexParameters _formRennodexParameters;
        public FormRennodexParameters formRennodexParameters
        {
            get
            {
                if (_formRennodexParameters == null)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    try
                    {
                        // The parameters form is labelled and its fields are filled from the
                        // current RennodexParameters values when it is first built. Its on-screen
                        // keyboard use then follows the stored setting.
                        _formRennodexParameters = new FormRennodexParameters(this);
                        SetFormAttributes(_formRennodexParameters);
                        _formRennodexParameters.SetLabel();
                        _formRennodexParameters.PrepareFields(true);

                        _formRennodexParameters.UseSIP(RennodexParameters.UseSIP);
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                    }
                }

                return _formRennodexParameters;
            }
        }

        private FormStatus _formStatus;
        public FormStatus formStatus
        {
            get
            {
                if (_formStatus == null)
                {
                    // The status strip spans the top 41 pixels. SetFormAttributes places dialogs
                    // at Top 42, just below it.
                    _formStatus = new FormStatus(this);
                    _formStatus.Height = 41;
                    _formStatus.Width = 800;
                }

                return _formStatus;
            }
        }

        private FormSIP _formSIP;
        public FormSIP formSIP
        {
            get
            {
                if (_formSIP == null)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    try
                    {
                        _formSIP = new FormSIP(this);
                        SetFormAttributes(_formSIP);
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                    }
                }

                return _formSIP;
            }
        }

        public void ShowSIP()
        {
            // Reading formSIP builds the keyboard form on first use; CreateForms also forces this.
            formSIP.Show();
        }

        /// <summary>
        /// reagentRack is a struct field, so the three members are copied into it one by one
        /// instead of replacing the field.
        /// </summary>
        public void SetReagentRack(ReagentRack aReagentRack)
        {
            reagentRack.expireDate = aReagentRack.expireDate;
            reagentRack.rackType = aReagentRack.rackType;
            reagentRack.uniqueNo = aReagentRack.uniqueNo;
        }

        private FormChangeNeedle _formChangeNeedle;
        public FormChangeNeedle formChangeNeedle
        {
            get { return _formChangeNeedle; }
            // Clearing the form also clears ChangingSampleNeedle. Assigning a form does not set
            // the flag, so the caller sets it.
            set
            {
                _formChangeNeedle = value;
                if (value == null)
                    ChangingSampleNeedle = false;
            }
        }

        private FormTransportMode _formTransportMode;
        public FormTransportMode formTransportMode
        {
            get { return _formTransportMode; }
            // Unlike formChangeNeedle, assigning any non-null form also raises
            // SettingTransportMode, and clearing it lowers the flag.
            set
            {
                _formTransportMode = value;
                SettingTransportMode = value != null;
            }
        }

        /// <summary>
        /// Every dialog is 786 wide at Left 7, which leaves a 7-pixel margin on each side of the
        /// 800-pixel screen, and starts at Top 42 under the status strip.
        /// </summary>
        public void SetFormAttributes(Form aForm, int aHeight)
        {
            aForm.Height = aHeight;
            aForm.Width = 786;
            aForm.Top = 42;
            aForm.Left = 7;
        }

        public void SetFormAttributes(Form aForm)
        {
            SetFormAttributes(aForm, 507);
        }

        /// <summary>
        /// Builds a resource key from the unit by replacing '/' with '_' and adding the "str"
        /// prefix. For example, "mmol/L" looks up "strmmol_L". If the resource has no such key,
        /// GetString returns null and the original unit is returned unchanged.
        /// </summary>
        public string TranslateUnit(string unit)
        {
            string result = unit;
            result = result.Replace('/', '_');
            result = "str" + result;
            result = LocUM.GetString(result);
            if (result != null)
                return result;
            return unit;
        }

        /// <summary>
        /// ArrayList.Sort uses the default comparer, so locations come out in culture-sensitive
        /// string order. The result is copied into a plain string array for combo boxes and for
        /// RennodexParameters.
        /// </summary>
        public string[] GetCatheterLocationsSorted()
        {
            ArrayList locations = new ArrayList();
            foreach (string location in theIViewController.GetCatheterLocations())
            {
                locations.Add(location);
            }
            locations.Sort();

            string[] result = new string[locations.Count];
            for (int c = 0; c < locations.Count; c++)
            {
                result[c] = locations[c].ToString();
            }
            return result;
        }

        /// <summary>
        /// Each alias first gets its localized default, so a failed XML read still leaves usable
        /// text.
        /// </summary>
        private void GetAliasStrings()
        {
            // Called for its side effect of making sure the singleton exists before the static
            // alias fields are assigned.
            AliasStrings.GetUniqueInstance();
            AliasStrings.PatientDefaultAliasString = LocRM.GetString("strPatient");
            AliasStrings.PatientIDDefaultAliasString = LocRM.GetString("strIDAlias");
            AliasStrings.FirstNameDefaultAliasString = LocRM.GetString("strFirstNameAlias");
            AliasStrings.LastNameDefaultAliasString = LocRM.GetString("strLastNameAlias");
            AliasStrings.NotesDefaultAliasString = LocRM.GetString("strNotes");
            AliasStrings.CatheterDefaultAliasString = LocRM.GetString("stringCatheterAlias");
            AliasStrings.PatientListDefaultAliasString = LocRM.GetString("strPatientList");

            try
            {
                // Try the data device first, then the local copy, else defaults.
                if (!AliasStrings.ReadXML(GetDataSource(PATIENT_DATA_DEVICE)) && !AliasStrings.ReadXML(XMLSource.SMC))
                    AliasStrings.SetToDefaults();

                if (formPatient != null)
                    formPatient.SetLabels(AliasStrings.Use);
            }
            catch
            { }
        }

        public void BringBackgroundToFront()
        {
            formBackground.BringToFront();
        }

        #region HardwareDependencyForDialogForm
        /// <summary>
        /// Runs once, from the Load handler. Sound is muted and this form is disabled while the
        /// other forms are built, and the finally block re-enables both.
        /// </summary>
        private void CreateForms()
        {
            Cursor.Current = Cursors.WaitCursor;
            Sound.Silent = true; // Must be silent during this

            // disable this form.
            Enabled = false;

            // RennodexParameters (024) reaches the forms through its events
            RennodexParameters.OnGraphDisplayChanged += delegate { formGraphs.Invalidate(); };
            // The handlers go through the lazy properties, so a parameters event can create the
            // graphs or parameters form on first use.
            RennodexParameters.OnParametersRead += delegate { formRennodexParameters.PrepareFields(true); };
            RennodexParameters.OnCatheterAdded += delegate { formRennodexParameters.FixComboBoxCatheters(true); };
            RennodexParameters.OnUnitRead += FormRennodexParameters.UpdateGlucoseUnitForCLIA;
            // The key for the calibrator name comes from OS_Access, and only its localized text is
            // kept.
            theCalibrator = LocRM.GetString(OS_Access.GetStrCalibrator());

            // If a step in the try block throws, the finally block still creates
            // RennodexParameters, applies the settings and re-enables the form. The exception then
            // continues to the Load handler.
            try
            {
                // Showing the status strip first means the status forms built by the Analytes
                // construction below have their host on screen.
                formStatus.Show();
                // Intro screen 
                
                formStatus.pnlUserManualIsLocated.Visible = true;
                formStatus.pnlUserManualIsLocated.BringToFront();

                // Use of this instance will indirectly construct the forms which formStatus uses
                new Analytes();

                // This forms should not be created automatically (time slow down).
                if (formRennodexParameters == null)
                    throw new ApplicationException("Code: aj2389");

                // Init variables
                reagentRack.expireDate = DateTime.Now;
                // Starts with no rack and an expiry of now; SetReagentRack overwrites these later.
                reagentRack.rackType = 0;
                reagentRack.uniqueNo = 0;

                // Registers two ratio calculators by name with their numerator and denominator
                // analytes, both using the 60-unit window constants.
                theIViewController.AddRatioCalculator("LPRatio", "Lactate", "Pyruvate", LPRATIO_TIME_WINDOW);
                theIViewController.AddRatioCalculator("LGRatio", "Lactate", "Glucose", LGRATIO_TIME_WINDOW);
            }
            finally
            {
                // RennodexParameters must exist before ReadXML and before any setting below is read.
                RennodexParameters.GetUniqueInstance(GetCatheterLocationsSorted(), theIViewController);

                // Update to reflect content of in SMC Rennodex.xml.
                try
                {
                    // On a first start there is no saved settings file, so the exception is
                    // ignored and the defaults from GetUniqueInstance remain.
                    RennodexParameters.ReadXML(XMLSource.SMC);
                }
                catch // first start, where is no older RennoDex saved.
                { }

                // Now update the RennoDex.xml with values which are not 
                // part of the illuminated menus.
                TcpDataDispatchCentral.NetworkLogConnectionErrors = RennodexParameters.NetworkErrorsLog;
                // Each stored service value is handed to the view controller, whose copies are the
                // ones the instrument core uses.
                theIViewController.SetMMRC_LEVEL(RennodexParameters.MMRC_LEVEL);
                theIViewController.SetMinMaxInIntervalCheck(RennodexParameters.MinMaxInIntervalCheck);
                theIViewController.SetCellTemperatureOffset(RennodexParameters.CellTemperatureOffset);
                theIViewController.SetCellTemperatureTooLow(RennodexParameters.CellTemperatureTooLow);
                theIViewController.SetCellTemperatureTooHigh(RennodexParameters.CellTemperatureTooHigh);
                theIViewController.SetDataStructureHidden(RennodexParameters.DataStructureHidden);
                theIViewController.SetForceFan(RennodexParameters.ForceFan);

                // Only "MicroVial" turns vial detection on. Chromacol and ETH turn it off. Any
                // other string leaves the controller's current setting unchanged.
                switch (RennodexParameters.MicrovialType)
                {
                    case "MicroVial":
                        theIViewController.SetVialDetection(true);
                        break;

                    case "Chromacol":
                        theIViewController.SetVialDetection(false);
                        break;

                    case "ETH":
                        theIViewController.SetVialDetection(false);
                        break;
                }

                // Sets the graph time scale and records the machine version for later hardware
                // checks.
                formGraphs.SetTimeScale(RennodexParameters.TimeScale);
                theHardware = theIViewController.GetHardware().MachineVersion;

                // Set vial type
                switch (RennodexParameters.MicrovialType)
                {
                    case "Chromacol":
                        theIViewController.SetVialType(VialTypeEnum.Chromacol);
                        break;

                    case "ETH":
                        theIViewController.SetVialType(VialTypeEnum.ETH);
                        break;

                    case "MicroVial":
                        theIViewController.SetVialType(VialTypeEnum.Microvial);
                        break;
                }

                // Set analysis order
                switch (RennodexParameters.AnalysisOrder)
                {
                    case "Normal":
                        theIViewController.SetAnalysisOrder(new AnalysisOrder_Normal());
                        break;

                    case "Time":
                        theIViewController.SetAnalysisOrder(new AnalysisOrder_Chronological());
                        break;

                    case "Random":
                        theIViewController.SetAnalysisOrder(new AnalysisOrder_Randomized());
                        break;
                }

                theIViewController.SetSecondCalibrationDelay(RennodexParameters.SecondCalibrationDelay);
                theIViewController.SetRinsingFluidWarning(RennodexParameters.RinsingFluidWarning);

                // The cassette form needs both the cassette setting and the machine version before
                // its indicators are used.
                formCassetteCode.UseCassetteCode = RennodexParameters.UseCassetteCode;
                formCassetteCode.SetupHardware(theIViewController.GetHardware().MachineVersion);

                // A fixed value, not read from settings, so it applies on every start.
                theIViewController.SetLactateCalibratorResponseUpperLimit(1.28);

                // Restores sound to the stored preference; it was muted at the top of this method.
                Sound.Silent = !RennodexParameters.Sound;
                Sound.ClickFile = RennodexParameters.ClickFile;
                Trend.TrendReminder = RennodexParameters.TrendReminder;

                // The form is enabled and the device timer started only after every setting has
                // been pushed.
                Enabled = true; // Enable this form.                
                timerDevice.Start();
                Cursor.Current = Cursors.Default;

                // Force creation of the SIP form
                FormSIP sip = formSIP;
            }
        }
        #endregion HardwareDependencyForDialogForm

        #endregion Properties
        #endregion DialogForms
        #region Helpers

        #region GUI functions
        protected override void Dispose( bool disposing )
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormInitial));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.timerDevice = new System.Windows.Forms.Timer(this.components);
            this.btnStart = new MILEDEX.WinCEControls.ColoredButton();
            this.labelNG = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // timerDevice
            // 
            this.timerDevice.Interval = 250;
            this.timerDevice.Tick += new System.EventHandler(this.timerDevice_Tick);
            // 
            // btnStart
            // 
            this.btnStart.BackColor = System.Drawing.Color.Silver;
            this.btnStart.BackColorControl = null;
            this.btnStart.Blink = 0;
            this.btnStart.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            resources.ApplyResources(this.btnStart, "btnStart");
            this.btnStart.LastControl = null;
            this.btnStart.MultipleLines = false;
            this.btnStart.Name = "btnStart";
            this.btnStart.NextControl = null;
            this.btnStart.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnStart.NormalImage")));
            this.btnStart.PressedImage = ((System.Drawing.Image)(resources.GetObject("btnStart.PressedImage")));
            this.btnStart.RepeatKey = false;
            this.btnStart.Transparent = true;
            this.btnStart.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // labelNG
            // 
            resources.ApplyResources(this.labelNG, "labelNG");
            this.labelNG.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(49)))), ((int)(((byte)(79)))));
            this.labelNG.Name = "labelNG";
            // 
            // FormInitial
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(215)))), ((int)(((byte)(215)))), ((int)(((byte)(215)))));
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.labelNG);
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormInitial";
            this.Load += new System.EventHandler(this.FormInitial_Load);
            this.LocationChanged += new System.EventHandler(this.FormInitial_LocationChanged);
            this.GotFocus += new System.EventHandler(this.FormInitial_GotFocus);
            this.LostFocus += new System.EventHandler(this.FormInitial_LostFocus);
            this.Resize += new System.EventHandler(this.FormInitial_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Returns this form so the view controller can use it as the UI owner.
        /// </summary>
        public Form GetMainForm()
        {
            return this;
        }

        /// <summary>
        /// Must be called before the Load handler runs, because CreateForms and the Load handler
        /// call theIViewController directly.
        /// </summary>
        public void AttachViewController(IViewController aViewController)
        {
            theIViewController = aViewController;
        }

        /// <summary>
        /// A blink value of 500 starts flashing on the graphs actions button and the reagent-open
        /// button; 0 stops it.
        /// </summary>
        public void SetReagentWarning(bool activate)
        {
            int blinkval = 0;
            if (activate)
            {
                blinkval = 500;
            }

            // Reading formGraphs creates the form if needed, so this check passes and the first
            // warning builds the form.
            if (formGraphs != null)
                formGraphs.coloredButtonActions.Blink = blinkval;

            if (formActions != null)
                formActions.coloredButtonReagentOpen.Blink = blinkval;

        }

        /// <summary>
        /// parameterCatheter is indexed [analyte, catheter], and catheter names are read from
        /// analyte row 0. Returns null when the indicator is off, when the catheter or analyte is
        /// not found, or when that pair does not use a normal interval.
        /// </summary>
        private NormalInterval GetNormalInterval(string catheter, string analyte)
        {
            if (!RennodexParameters.OutsideNormalIntervalIndicator)
                return null;

            for (int c = 0; c < RennodexParameters.parameterCatheter.GetLength(1); c++)
                if (RennodexParameters.parameterCatheter[0, c].Name.Equals(catheter))
                {
                    // Scans a fixed eight analyte rows, so parameterAnalyte and the first
                    // dimension of parameterCatheter must hold at least eight entries.
                    for (int a = 0; a < 8; a++)
                        if (RennodexParameters.parameterAnalyte[a].Name.Equals(analyte))
                            if (RennodexParameters.parameterCatheter[a, c].UseNormalInterval)
                            {
                                return new NormalInterval(RennodexParameters.parameterCatheter[a, c].NormalIntervalMin, RennodexParameters.parameterCatheter[a, c].NormalIntervalMax);
                            }
                            else
                            {
                                // This break leaves only the analyte loop. The break after it then
                                // ends the catheter loop, so a matched catheter without an
                                // interval returns null.
                                break;
                            }
                    break;
                }
            return null;
        }

        /// <summary>
        /// Turns a reagent type code into its analyte name. Unknown codes give "", which
        /// GetReagentOrder maps to -1.
        /// </summary>
        private string GetAnalyteCodeFromReagentTypeCode(string reagentType)
        {
            switch (reagentType)
            {
                case "GlucoseReagent": return "Glucose";
                case "LactateReagent": return "Lactate";
                case "PyruvateReagent": return "Pyruvate";
                case "GlycerolReagent": return "Glycerol";
                case "GlutamateReagent": return "Glutamate";
                case "UreaReagent": return "Urea";
            }
            return "";
        }

        /// <summary>
        /// Gives the slot of each analyte in the ACStatus arrays, from 0 (Glucose) to 5 (Urea).
        /// Unknown names give -1, which would be out of range when used as an index.
        /// </summary>
        private int GetReagentOrder(string aName)
        {
            switch (aName)
            {
                case "Glucose" : return 0;
                case "Lactate" : return 1;
                case "Pyruvate": return 2;
                case "Glycerol": return 3;
                case "Glutamate": return 4;
                case "Urea": return 5;
            }
            return -1;
        }

        /// <summary>
        /// Calls the full overload with overWriteUnknown false, so slots still Unknown stay
        /// unchanged.
        /// </summary>
        private void UpdateAutoControls(ReagentVialStatus rvs, ReagentIndicator reagentIndicator, AutoControlStatusEnum acse, string anAnalyte, string level)
        {
            UpdateAutoControls(rvs, reagentIndicator, acse, anAnalyte, level, false);
        }

        /// <summary>
        /// Updates one analyte slot on both the status-strip and cassette indicators, and reports
        /// approval to the controller. Disabled slots are never changed. Unknown slots change only
        /// when overWriteUnknown is true. OK approves; any other status, including Unknown, marks
        /// the slot Bad and withdraws approval.
        /// </summary>
        private void UpdateAutoControls(ReagentVialStatus rvs, ReagentIndicator reagentIndicator, AutoControlStatusEnum acse, string anAnalyte, string level, bool overWriteUnknown)
        {
            if (rvs != null && reagentIndicator != null)
            {
                int i = GetReagentOrder(anAnalyte);
                if (rvs.ACStatus[i] == AutoControlStatusEnum.Disabled)
                    return;

                if (overWriteUnknown || rvs.ACStatus[i] != AutoControlStatusEnum.Unknown)
                {
                    if (acse == AutoControlStatusEnum.OK)
                    {
                        rvs.ACStatus[i] = AutoControlStatusEnum.OK;
                        reagentIndicator.ACStatus[i] = AutoControlStatusEnum.OK;
                        theIViewController.SetAutoControlApproval(anAnalyte, level, true);
                        return;
                    }
                    rvs.ACStatus[i] = AutoControlStatusEnum.Bad;
                    reagentIndicator.ACStatus[i] = AutoControlStatusEnum.Bad;
                    theIViewController.SetAutoControlApproval(anAnalyte, level, false);
                }
            }
        }

        /// <summary>
        /// Writes the same status into one analyte slot for all three control levels. Each
        /// indicator found is updated on its own, so a missing status-strip entry does not block
        /// the cassette entry.
        /// </summary>
        private void SetAutoControlStatus(string anAnalyte, AutoControlStatusEnum status)
        {
            int i = GetReagentOrder(anAnalyte);
            ReagentVialStatus rvs = formStatus.FindReagentIndicator(EnumReagentType.ControlLow);
            ReagentIndicator rIndicator = formCassetteCode.GetReagentIndicator(EnumReagentType.ControlLow);
            if (rvs != null)
                rvs.ACStatus[i] = status;
            if (rIndicator != null)
                rIndicator.ACStatus[i] = status;

            rvs = formStatus.FindReagentIndicator(EnumReagentType.ControlNormal);
            rIndicator = formCassetteCode.GetReagentIndicator(EnumReagentType.ControlNormal);
            if (rvs != null)
                rvs.ACStatus[i] = status;
            if (rIndicator != null)
                rIndicator.ACStatus[i] = status;

            rvs = formStatus.FindReagentIndicator(EnumReagentType.ControlElevated);
            rIndicator = formCassetteCode.GetReagentIndicator(EnumReagentType.ControlElevated);
            if (rvs != null)
                rvs.ACStatus[i] = status;
            if (rIndicator != null)
                rIndicator.ACStatus[i] = status;
        }

        /// <summary>
        /// Suppresses repeats. A run info equal to a stored one is rejected until SuppressTime
        /// minutes have passed. Then the old entry is dropped and the new one is stored and
        /// accepted. With SuppressTime 10 and a stored entry at 08:00, entries at 08:05 and 08:10
        /// return false, and one at 08:11 returns true.
        /// </summary>
        private bool FilterRunInfo(RunInfo aRunInfo)
        {
            for (int c = 0; c < LastRunInfo.Count; c++)
            {
                if (LastRunInfo[c] != null)
                    if (RunInfosAreEqual(aRunInfo, LastRunInfo[c]))
                    {
                        if (aRunInfo.TimeStamp.CompareTo(LastRunInfo[c].TimeStamp.AddMinutes(RennodexParameters.SuppressTime)) > 0)
                        {
                            LastRunInfo.RemoveAt(c);
                            break;
                        }
                        else
                            return false;
                    }
            }
            LastRunInfo.Add(aRunInfo);
            return true;
        }

        /// <summary>
        /// Works like FilterRunInfo, but two errors match when they have the same runtime type,
        /// whatever their content.
        /// </summary>
        private bool FilterRennodexError(RennodexError anRennodexError)
        {
            for (int c = 0; c < LastRennodexError.Count; c++)
            {
                if (LastRennodexError[c] != null)
                    if (anRennodexError.GetType().Equals(LastRennodexError[c].GetType()))
                    {
                        if (anRennodexError.TimeStamp.CompareTo(LastRennodexError[c].TimeStamp.AddMinutes(RennodexParameters.SuppressTime)) > 0)
                        {
                            LastRennodexError.RemoveAt(c);
                            break;
                        }
                        else
                            return false;
                    }
            }
            LastRennodexError.Add(anRennodexError);
            return true;
        }

        /// <summary>
        /// Walks backwards so that RemoveAt does not shift entries that are still to be checked.
        /// This lets the next wash or waste error pass FilterRennodexError straight away.
        /// </summary>
        private void ResetWashWasteErrors()
        {
            lock (LastRennodexError)
            {
                for (int c = LastRennodexError.Count - 1; c >= 0; c--)
                {
                    if (LastRennodexError[c] is WashWasteError)
                    {
                        LastRennodexError.RemoveAt(c);
                    }
                }
            }
        }

        /// <summary>
        /// Removes every stored cell-temperature entry. Returns true if any of them was in a state
        /// other than tsOk, meaning a warning was outstanding.
        /// </summary>
        private bool ResetCellTemperatureWarnings()
        {
            bool result = false;
            lock (LastRunInfo)
            {
                for (int c = LastRunInfo.Count - 1; c >= 0; c--)
                {
                    if (LastRunInfo[c] is CellTemperatureRI)
                    {
                        if (!(((LastRunInfo[c] as CellTemperatureRI).CellState).Equals(CellTemperatureRI.CellTemperatureState.tsOk)))
                        {
                            result = true;
                        }
                        LastRunInfo.RemoveAt(c);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Picks fewer decimals as values grow: 0.5 gives F3 ("0.500"), 5.25 gives F2, 42.3 gives
        /// F1 and 150 gives F0. Negative values fall into the F3 case.
        /// </summary>
        private string GetReasonableFormatForValue(double value)
        {
            if (value < 1)
                return "F3";
            if (value < 10)
                return "F2";
            if (value < 100)
                return "F1";
            return "F0";
        }

        /// <summary>
        /// Delegate shapes for calls marshalled with Invoke or BeginInvoke. UpdateTimeHandler
        /// carries the clock text and time to the date-time form.
        /// </summary>
        private delegate void EnableHandler(bool enable, FormStatus.DialogIndicatorTab dit);
        private delegate void UpdateTimeHandler(string s, DateTime dt);
        #region Properties

        /// <summary>
        /// Checks vial positions 1 through NR_OF_VIALS. Returns true as soon as a batch vial is in
        /// the Analysing state.
        /// </summary>
        public bool AnyBatchGoingOn()
        {
            for (int batchVial = 1; batchVial <= FormPatient.NR_OF_VIALS; batchVial++)
            {
                VialStatus vsBatch = formStatus.FindVialStatus(batchVial);
                if (vsBatch != null)
                    if (vsBatch.BatchVial)
                        if (vsBatch.Status == VialStatusEnum.Analysing)
                            return true;
                        else if (vsBatch.Status == VialStatusEnum.Analysing)
                            return true;
            }
            return false;
        }

        public void FormStatusEnable(bool enable)
        {
            FormStatusEnable(enable, FormStatus.DialogIndicatorTab.ditNone);
        }

        /// <summary>
        /// Uses the backing field so that a call before the status strip exists does nothing,
        /// instead of creating it.
        /// </summary>
        public void FormStatusEnable(bool enable, FormStatus.DialogIndicatorTab dit)
        {
            if (_formStatus != null)
                formStatus.DoEnable(enable, dit);
        }

        #endregion Properties
        #endregion GUI functions
        #region Data members
        private bool enableRecalibrationCausedByCalibratorSwitch;
        /// <summary>
        /// Set to this form in the constructor.
        /// </summary>
        private Form theMsgWindow;
        private CLIAIsActive _CLIAIsActive;
        public CLIAControls CLIAControls;
        public bool AutomaticPrintoutAllowed;
        /// <summary>
        /// Set to the device root combined with "Data" each time the tick detects a device change.
        /// </summary>
        public string PATIENT_DATA_DIR;
        /// <summary>
        /// The current patient data root. It is reassigned every tick from GetDataDevice and
        /// compared with LastPatientDataDevice to detect media changes.
        /// </summary>
        public string PATIENT_DATA_DEVICE;
        /// <summary>
        /// Window lengths given to the ratio calculators in CreateForms.
        /// </summary>
        private const int LPRATIO_TIME_WINDOW = 60;
        private const int GLRATIO_TIME_WINDOW = 60;
        private const int LGRATIO_TIME_WINDOW = 60;
        public MachineHardwareEnum theHardware;
        public Patient[] lastPatient;
        private ReagentRack reagentRack;
        public string PATIENT_DATA_DEVICE_USB;
        public string PATIENT_DATA_DEVICE_SDMEM;
        public static string theAMstring;
        public static string thePMstring;
        public SIPforEnum SIPfor;
        public string MainBoardIdentity;
        public string DetectorIdentity;
        public string MeasurementCellIdentity;
        public string CannulaType;
        public bool BrightnessControlNotWorking;
        public IViewController theIViewController;
        private bool _settingTransportMode;
        private bool _cancellingTransportMode;
        private bool _changingSampleNeedle;
        private bool updateFormDataBaseUSB;
        private bool updateFormDataBaseSDCard;
        private bool updateFormDataBaseChangedMedia;
        /// <summary>
        /// Counts timer ticks. Every 16th tick runs the 4-second jobs, and the count wraps to 0 at
        /// 10000.
        /// </summary>
        private int timerCount;
        private DateTime debugStarted;
        /// <summary>
        /// Each Is/Was pair detects presence changes between ticks. GetDataDevice raises the
        /// database-update flags above on each change.
        /// </summary>
        private bool USBIsPresent;
        private bool USBWasPresent;
        private bool SDCardIsPresent;
        private bool SDCardWasPresent;
        /// <summary>
        /// While true, GetDataDevice returns "" without touching any media.
        /// </summary>
        public bool PreventGetDataDevice;
        /// <summary>
        /// Seconds between network probes when the network is only being watched for reconnection.
        /// </summary>
        private int Timeout_AutomaticallyReconnectToNetwork = 15;

        string LastReagentWarningTimeRI = "";
        /// <summary>
        /// The initial value differs from every root the code assigns, so the first tick always
        /// treats the device as changed. ForceGetDataDevice restores it to force the same effect
        /// again.
        /// </summary>
        public string LastPatientDataDevice = "Whatever";
        public string[] lastNotes = new string[8];
        /// <summary>
        /// LastDateTimeScroll drives the hourly redraw. LastNowIndicationScroll starts at MinValue,
        /// so the first tick qualifies for an interval scroll.
        /// </summary>
        private DateTime LastDateTimeScroll = DateTime.Now;
        private DateTime LastNowIndicationScroll = DateTime.MinValue;
        private bool firstTime = true;
        private int CellTemperatureOKCounter = int.MinValue;
        /// <summary>
        /// The time of the last good network probe, or of form construction. The reconnection
        /// timing in GetDataDevice is measured from it.
        /// </summary>
        private DateTime timeStart = DateTime.Now;
        public string theCalibrator = "";
        /// <summary>
        /// Filled by DispatchInfo and errorQueue by Error, each under its own lock, before the
        /// matching display handler is invoked on the UI thread.
        /// </summary>
        private Queue runInfoQueue = new Queue();
        private List<RunInfo> LastRunInfo = new List<RunInfo>();
        private List<RennodexError> LastRennodexError = new List<RennodexError>();
        private ArrayList errorQueue = new ArrayList();
        DateTime startDateTime = DateTime.Now;
        /// <summary>
        /// The interval between shutdown time stamps; eight hours until ConvertTimeStampToSpan sets
        /// it.
        /// </summary>
        internal TimeSpan spanShutdownTimeStamp = new TimeSpan(8,0,0);

        public static bool doPrint = true;
        public static CLIAIsActive CLIAIsActiveStatic = CLIAIsActive.Unknown;
        public static string ControlSampleString = "Control Sample";
        #endregion Data members
        #region TimerTicks
        #region TimerTickZones
        /// <summary>
        /// Prefixes service log entries with the same yyMMdd HH:mm stamp the constructor uses.
        /// </summary>
        private void AppendServiceLogWithTimeStamp(string s)
        {
            LogMaster.AppendServiceLog(DateTime.Now.ToString("yyMMdd HH:mm") + " " + s);
        }
        #endregion TimerTickZones
        #endregion TimerTicks
        #region Invoke Handlers
        #region public
        #region IDispatch methods
        /// <summary>
        /// Can be called from another thread. The item is queued under a lock, then Invoke runs
        /// DisplayRunInfo on the UI thread and blocks until it returns. If Invoke throws, the error
        /// is only logged when LogInvokeError is set, and the queued item is not removed here.
        /// </summary>
        public void DispatchInfo(RunInfo runInfo)
        {
            lock (runInfoQueue)
            {
                runInfoQueue.Enqueue(runInfo);
            }
            EventHandler DispatchInfo = new EventHandler(DisplayRunInfo);

            try
            {
                Invoke(DispatchInfo);
            }
            catch (Exception e)
            {
                if (RennodexParameters.LogInvokeError)
                    AppendServiceLogWithTimeStamp(string.Format("Invoke Error: {0}", e.Message));
            }
        }

        /// <summary>
        /// Queues the error the same way but without a catch, so an exception from Invoke reaches
        /// the caller.
        /// </summary>
        public void Error(RennodexError anError)
        {
            lock (errorQueue)
            {
                errorQueue.Add(anError);
            }

            Invoke(new System.EventHandler(DisplayError));

        }

        #endregion IDispatch methods
        #endregion public
        #endregion Invoke handlers
        #region Functions
        /// <summary>
        /// The count of reagent vial positions, static and writable.
        /// </summary>
        public static int NR_OF_REAGENT_VIALS = 8;
        #endregion Functions
        #region OperationBoundaries
        #region ClickHandlers
        public bool SettingTransportMode
        {
            get { return _settingTransportMode; }
            set { _settingTransportMode = value; }
        }
        public bool CancellingTransportMode
        {
            get { return _cancellingTransportMode; }
            set { _cancellingTransportMode = value; }
        }
        public bool ChangingSampleNeedle
        {
            get { return _changingSampleNeedle; }
            set { _changingSampleNeedle = value; }
        }

        /// <summary>
        /// Returns the first active admission whose PatientID equals the given one by string value.
        /// Returns null when there is no match or when the controller returns no admissions.
        /// </summary>
        public PatientAdmission GetAdmissionFromPatientID(string patientID)
        {
            PatientAdmission[] admissions = theIViewController.GetActiveAdmissions();

            if (admissions == null)
                return null;

            foreach (PatientAdmission adm in admissions)
            {
                if (adm.PatientID == patientID)
                    return adm;
            }
            return null;
        }

        private void coloredButtonGraphs_Click(object sender, System.EventArgs e)
        {
            // Shows the graphs form through DoShow, so its OnShowForm runs, and then hides this
            // start-up form.
            DoShow(formGraphs);
            Hide();
        }
        #endregion ClickHandlers

        #region enhanced Show
        /// <summary>
        /// The status strip is raised first. The target form is then activated, made visible and
        /// raised above it, and OnShowForm runs last, once the form is on top.
        /// </summary>
        internal void DoShow(IForscusForms aForm)
        {
            // This forms wants to be on top of FormStatus.
            formStatus.BringToFront();

            aForm.ActivateForm();
            if (aForm is Form)
            {
                (aForm as Form).Visible = true;
                (aForm as Form).BringToFront();
            }
            aForm.OnShowForm();
        }

        /// <summary>
        /// Enhanced Show() for clients not garanteed to execute OnShowForm()
        /// </summary>
        public void DoShow(DialogForm aFormNr)
        {
            // A DialogForm value with no case here does nothing. DialogFormInitial uses a plain
            // Show because this form is not an IForscusForms.
            switch (aFormNr)
            {
                case DialogForm.DialogFormActions: DoShow(formActions); break;

                case DialogForm.DialogFormControlSamples: DoShow(formControlSamples); break;

                case DialogForm.DialogFormDatabase: DoShow(formDatabase); break;

                case DialogForm.DialogFormGraphs: DoShow(formGraphs); break;

                case DialogForm.DialogFormRennodexParameters: DoShow(formRennodexParameters); break;

                case DialogForm.DialogFormPatient: DoShow(formPatient); break;

                case DialogForm.DialogFormBatchNew: DoShow(formActions.theNewBatchForm); break;

                case DialogForm.DialogFormInitial: Show(); break;

                // The vials form takes a 1-based position, so the combo index is shifted by one.
                case DialogForm.DialogFormForscusVials: formGraphs.formForscusVials.DoShow(formPatient.comboBoxPatientContainers.SelectedIndex + 1); break;

                case DialogForm.DialogFormCassetteCode: DoShow(formCassetteCode); break;

                case DialogForm.DialogFormDateTime: DoShow(formDateTime); break;

                case DialogForm.DialogFormEvents: DoShow(formGraphs.frmEvents); break;

                case DialogForm.DialogFormMDPoints: DoShow(formGraphs.frmMDPoints); break;

                case DialogForm.DialogFormLogfile: DoShow(formActions.theLogfileForm); break;

                case DialogForm.DialogFormChangeNeedle: DoShow(formActions.theChangeNeedleForm); break;

                // formTransportMode is not created lazily. It holds only what a caller has
                // assigned.
                case DialogForm.DialogFormTransportMode: DoShow(this.formTransportMode); break;

                case DialogForm.DialogFormPrint: DoShow(formGraphs.formPrint); break;
            }
        }

        #endregion enhanced Show

        /// <summary>
        /// Forms without a case get an empty header, which clears the background title.
        /// </summary>
        public void SetBackgroundHeader(ForscusForms aForm)
        {
            string aHeader = "";

            switch (aForm)
            {
                case ForscusForms.FormActions:
                    aHeader = LocRM.GetString("strSettingsAndControls");
                    break;

                case ForscusForms.FormPatient:
                    aHeader = FormPatient.PatientString;
                    break;

                case ForscusForms.FormGraphs:
                    aHeader = LocRM.GetString("strGraphs");
                    break;

                default:
                    aHeader = "";
                    break;
            }

            formBackground.SetHeader(aHeader);
        }


        /// <summary>
        /// Builds the running state from the saved patient settings. Graph settings writes stay
        /// blocked while the combos, positions and graphs are initialised, so that half-initialised
        /// values are not saved.
        /// </summary>
        private void Start() // Only called by btnStart_Click()
        {
            Sound.Silent = true; // Must be silent during this
            try
            {
                GetAliasStrings();

                formGraphs.inhibitWriteSettings = true;

                formPatient.FixCombos(false, true);
                formPatient.SetPatientPositions(); // Settings must be read before this
                formPatient.ReadSettings(false);

                // Rebuilds eight patient slots and notes from LastSettings. Position must
                // therefore hold at least eight entries after ReadSettings.
                lastPatient = new Patient[8];
                for (int c = 0; c < 8; c++)
                {
                    lastPatient[c] = new Patient(FormPatient.LastSettings.Position[c].PatientID, FormPatient.LastSettings.Position[c].FirstName, FormPatient.LastSettings.Position[c].LastName);
                    lastNotes[c] = FormPatient.LastSettings.Position[c].Notes;
                }
                formPatient.FixContinueLastPatientButton(0, false, false);

                formBackground.Show();

                formGraphs.inhibitWriteSettings = true;
                formPatient.FixOtherCombos(); // Settings must be read before this
                // Starts the graphs only after FixOtherCombos, because both read the settings
                // loaded above.
                formGraphs.Start(true); // Settings must be read before this
                formGraphs.inhibitWriteSettings = false;

                DoShow(formPatient);
                formGraphs.inhibitWriteSettings = false;

                formStatus.Started = true;
                formStatus.EnableDialogSelector(true);
                formStatus.ShowShutdownButton(true);

                // The CLIA module receives the lot check, barcode scanner and calculation settings
                // only when it has reported itself active.
                if (CLIAIsActive == CLIAIsActive.Yes)
                {
                    OSAccess.CLIA.SetCheckLotNumber(RennodexParameters.CheckLotNumber);
                    OSAccess.CLIA.UseBarcodeScanner(RennodexParameters.UseBarcodeScanner);
                    OSAccess.CLIA.SetCliaCalc(RennodexParameters.CliaNominalCLCALC, RennodexParameters.CliaLevelsCalc, RennodexParameters.CliaNominalCLManualCalc);
                }

                // Hiding this form leaves the background, status strip and patient form on screen
                // for the rest of the session.
                Hide();
            }
            finally
            {
                // Runs even if a step above throws, so sound is not left muted.
                Sound.Silent = !RennodexParameters.Sound;
                Trend.TrendReminder = RennodexParameters.TrendReminder;
            }
        }
        /// <summary>
        /// Accepts 0 to 8 time stamps per day. 0 sets a zero span, which the timer treats as
        /// disabled. Any other n gives 24 / n whole hours: 1 gives 24 h, 3 gives 8 h, 5 gives 4 h
        /// and 7 gives 3 h. Values of 9 or more return false and leave the span unchanged.
        /// </summary>
        internal bool ConvertTimeStampToSpan(uint aTimeStamp)
        {
            if (aTimeStamp >= 0 && aTimeStamp < 9)
            {
                if (aTimeStamp == 0)
                {
                    spanShutdownTimeStamp = new TimeSpan(0, 0, 0);
                }
                else
                {
                    spanShutdownTimeStamp = new TimeSpan(24 / (int)aTimeStamp, 0, 0);
                }
                return true;
            }
            return false;
        }
        #region timerDevice
        public void timerDevice_Tick(object sender, EventArgs e)
        {
            // The timer stays stopped while the handler runs, because dialogs opened below pump
            // messages and would otherwise let further ticks re-enter. The finally block restarts
            // it.
            timerDevice.Stop();
            try
            {
                timerCount++;
                // The one-time setup waits until the parameters form exists and
                // RennodexParameters.ReadFirstTime is set. Until then, every tick skips it.
                if (firstTime) // if set, theIViewController shall not be set before.
                {
                    if (_formRennodexParameters != null)
                    {
                        if (RennodexParameters.ReadFirstTime)
                        {
                            firstTime = false;

                            // Remote host, auto-control, calibration, air-gap and shutdown
                            // settings reach the controller once, after the stored parameters are
                            // available.
                            SetRemote();
                            SetAutoControl();

                            theIViewController.SetTemporaryCalibrationInterval(RennodexParameters.CalibrationInterval);

                            theIViewController.SetShowAirGapIssues(RennodexParameters.AirGapIssueShowInServiceLog);
                            theIViewController.SetProcessAirGapIssues(RennodexParameters.AirGapIssueProcess);
                            
                            this.ConvertTimeStampToSpan(RennodexParameters.ShutdownTimeStampPer24Hours);

                            OS_Access.DocLogPath = Utility.Logger.Path;
                            // Debug output starts only when the stored setting asks for it.
                            // debugStarted marks the start of the periodic restart interval
                            // checked below.
                            if (RennodexParameters.DebugActivated) // activate only if stored setting is true.
                            {
                                debugStarted = DateTime.Now;
                                OS_Access.ActivateDebug("DEBUG", ref RennodexParameters.DebugRestartIntervalHours);
                            }
                        }
                    }
                }

                // When a printer messages form exists, status messages are shown only while it is
                // hidden, and WantsFocus stays set. Without one, they are shown and the request is
                // cleared.
                if (_formPrinterMessages  != null)
                {
                    if (!formPrinterMessages.Visible)
                    {
                        if (_formStatusMessages  != null && formStatusMessages.WantsFocus)
                        {
                            formStatusMessages.DoShow(true);
                        }
                    }
                }
                else if (_formStatusMessages  != null && formStatusMessages.WantsFocus)
                {
                    formStatusMessages.DoShow(true);
                    formStatusMessages.WantsFocus = false;
                }

                DateTime theTime = DateTime.Now;

                // Graphs redraw once scrollInterval has passed since the last redraw, provided
                // OkToScroll agrees. Otherwise they redraw when the hour changes. A refused scroll
                // does not record the time, so the next tick tries again.
                if (theTime > LastNowIndicationScroll.Add(formGraphs.scrollInterval))
                {
                    if (formGraphs.OkToScroll())
                    {
                        LastNowIndicationScroll = theTime;
                        formGraphs.SetAllGraphs(false, true);
                    }
                }
                else
                {
                    if (theTime.Hour != LastDateTimeScroll.Hour)
                    {
                        LastDateTimeScroll = theTime;
                        formGraphs.SetAllGraphs(false, true);
                    }
                }
                // Update Date And Time field: the date above the time
                string theFormatDateTimeString = theTime.ToShortDateString() + "\n" + theTime.ToString(MyCultureInfo.ShortTimeFormat);

                if (_formDateTime != null)
                {
                    // Posted with BeginInvoke, so the tick does not wait for the date-time form to
                    // repaint.
                    BeginInvoke(new UpdateTimeHandler(formDateTime.UpdateTime), new object[] { theFormatDateTimeString, theTime });
                }

                formStatus.transparentLabelDateTime.Text = theFormatDateTimeString;

                // Update Device Live string
                USBStoreSearch();
                PATIENT_DATA_DEVICE = GetDataDevice();
                // A null result is ignored. A different result updates the data folder, flags the
                // database view for refresh, and tells the parameters form if it is open.
                if (PATIENT_DATA_DEVICE != null)
                    if (PATIENT_DATA_DEVICE != LastPatientDataDevice)
                    {
                        LastPatientDataDevice = PATIENT_DATA_DEVICE;
                        try
                        {
                            PATIENT_DATA_DIR = Path.Combine(PATIENT_DATA_DEVICE, "Data");
                        }
                        catch { }

                        updateFormDataBaseChangedMedia = true;

                        if (_formRennodexParameters != null && formRennodexParameters.Visible)
                            formRennodexParameters.SetDataDevice(PATIENT_DATA_DEVICE);
                    }

                // The flags are cleared only when the database form is visible. Changes made while
                // it is closed are delivered the next time a tick finds it open.
                if (updateFormDataBaseUSB || updateFormDataBaseSDCard || updateFormDataBaseChangedMedia)
                {
                    if (_formDatabase != null && formDatabase.Visible)
                    {
                        formDatabase.SetDataDevice(PATIENT_DATA_DEVICE, updateFormDataBaseUSB, updateFormDataBaseSDCard, updateFormDataBaseChangedMedia);
                        updateFormDataBaseUSB = false;
                        updateFormDataBaseSDCard = false;
                        updateFormDataBaseChangedMedia = false;
                    }
                }

                // (1000 / 250) * 4 = 16 ticks, which is 4 seconds at the 250 ms interval. 10000 is
                // divisible by 16, so the wrap below happens on a 4-second tick and keeps the
                // cadence.
                if (timerCount % (((1000 / 250) * 4)) == 0)
                {
                    #region 4 seconds
                    if (timerCount >= 10000)
                        timerCount = 0;
                    #region However it should not be possible to print before the acquisition of batch is complete

                    // A daily automatic printout runs when today's print time has passed, no
                    // printout has happened yet today, and none is in progress.
                    if (RennodexParameters.AutomaticPrintOut && AutomaticPrintoutAllowed)
                    {
                        if ((DateTime.Today.Add(RennodexParameters.DailyPrintTime) < DateTime.Now) && (DateTime.Today > FormPatient.LastSettings.LastPrintoutTime.Date) && !formGraphs.isPrinting)
                        {
                            // Everything is ok to print!

                            // Calc start and stoptime

                            formGraphs.startTime = FormPatient.LastSettings.LastPrintoutTime.Subtract(new TimeSpan(0, 1, 0));
                            // The range runs from one minute before the last printout to today's
                            // print time. With a print time of 07:00, yesterday's run at 07:00 is
                            // followed by a range from 06:59 yesterday to 07:00 today.
                            formGraphs.stopTime = DateTime.Today.Add(RennodexParameters.DailyPrintTime);

                            bool oldRennodexParameterAskBeforePrinting = RennodexParameters.PrinterAskBeforePrinting;
                            // Confirmation is switched off around the call so AskForPrint does not
                            // prompt, then restored to its earlier value.
                            RennodexParameters.PrinterAskBeforePrinting = false;
                            Invoke(new System.EventHandler(formGraphs.InvokedPrint), new object[] { RennodexParameters.PrintAsCSV, EventArgs.Empty });
                            RennodexParameters.PrinterAskBeforePrinting = oldRennodexParameterAskBeforePrinting;

                            // Write the stop time for the last printout.
                            FormPatient.LastSettings.LastPrintoutTime = formGraphs.stopTime;
                            // Saving the stop time blocks a second printout today and makes it the
                            // start of tomorrow's range.
                            formPatient.WriteSettings(false);
                        }
                    }
                    #endregion  However it should not be possible to print before the acquisition of batch is complete
                    // Decides whether the CLIA log files should be moved, based on the last move
                    // time stored in the patient settings.
                    if (RennodexParameters.MoveCLIAAt != MoveCLIAAtEnum.Never)
                    {
                        DateTime dtTmp = DateTime.Now;
                        bool doTransfer = false;
                        switch (RennodexParameters.MoveCLIAAt)
                        {
                            case MoveCLIAAtEnum.EveryDay:
                                // Moves once on the first check of a new calendar day.
                                if (dtTmp.Date > FormPatient.LastSettings.LastMoveCLIATime.Date)
                                    doTransfer = true;
                                break;
                            case MoveCLIAAtEnum.Sunday:
                                // A weekday setting moves on that weekday unless the last move
                                // also fell on that weekday. The date check below also moves once
                                // more than six days have passed, so a missed weekday is caught up
                                // the following day.
                                if (dtTmp.DayOfWeek.Equals(DayOfWeek.Sunday))
                                {
                                    if (!FormPatient.LastSettings.LastMoveCLIATime.DayOfWeek.Equals(DayOfWeek.Sunday))
                                        doTransfer = true;
                                }
                                if (dtTmp.Date > FormPatient.LastSettings.LastMoveCLIATime.AddDays(6).Date)
                                    doTransfer = true;
                                break;
                            case MoveCLIAAtEnum.Monday:
                                if (dtTmp.DayOfWeek.Equals(DayOfWeek.Monday))
                                {
                                    if (!FormPatient.LastSettings.LastMoveCLIATime.DayOfWeek.Equals(DayOfWeek.Monday))
                                        doTransfer = true;
                                }
                                if (dtTmp.Date > FormPatient.LastSettings.LastMoveCLIATime.AddDays(6).Date)
                                    doTransfer = true;
                                break;
                            case MoveCLIAAtEnum.Tuesday:
                                if (dtTmp.DayOfWeek.Equals(DayOfWeek.Tuesday))
                                {
                                    if (!FormPatient.LastSettings.LastMoveCLIATime.DayOfWeek.Equals(DayOfWeek.Tuesday))
                                        doTransfer = true;
                                }
                                if (dtTmp.Date > FormPatient.LastSettings.LastMoveCLIATime.AddDays(6).Date)
                                    doTransfer = true;
                                break;
                            case MoveCLIAAtEnum.Wednesday:
                                if (dtTmp.DayOfWeek.Equals(DayOfWeek.Wednesday))
                                {
                                    if (!FormPatient.LastSettings.LastMoveCLIATime.DayOfWeek.Equals(DayOfWeek.Wednesday))
                                        doTransfer = true;
                                }
                                if (dtTmp.Date > FormPatient.LastSettings.LastMoveCLIATime.AddDays(6).Date)
                                    doTransfer = true;
                                break;
                            case MoveCLIAAtEnum.Thursday:
                                if (dtTmp.DayOfWeek.Equals(DayOfWeek.Thursday))
                                {
                                    if (!FormPatient.LastSettings.LastMoveCLIATime.DayOfWeek.Equals(DayOfWeek.Thursday))
                                        doTransfer = true;
                                }
                                if (dtTmp.Date > FormPatient.LastSettings.LastMoveCLIATime.AddDays(6).Date)
                                    doTransfer = true;
                                break;
                            case MoveCLIAAtEnum.Friday:
                                if (dtTmp.DayOfWeek.Equals(DayOfWeek.Friday))
                                {
                                    if (!FormPatient.LastSettings.LastMoveCLIATime.DayOfWeek.Equals(DayOfWeek.Friday))
                                        doTransfer = true;
                                }
                                if (dtTmp.Date > FormPatient.LastSettings.LastMoveCLIATime.AddDays(6).Date)
                                    doTransfer = true;
                                break;
                            case MoveCLIAAtEnum.Saturday:
                                if (dtTmp.DayOfWeek.Equals(DayOfWeek.Saturday))
                                {
                                    if (!FormPatient.LastSettings.LastMoveCLIATime.DayOfWeek.Equals(DayOfWeek.Saturday))
                                        doTransfer = true;
                                }
                                if (dtTmp.Date > FormPatient.LastSettings.LastMoveCLIATime.AddDays(6).Date)
                                    doTransfer = true;
                                break;
                            case MoveCLIAAtEnum.EveryMonth:
                                // Counting months as Year * 12 + Month makes a year boundary
                                // compare correctly: month 1 of the next year gives a larger
                                // number than month 12 of the year before.
                                if ((dtTmp.Year * 12 + dtTmp.Month) > (FormPatient.LastSettings.LastMoveCLIATime.Year * 12 + FormPatient.LastSettings.LastMoveCLIATime.Month))
                                    doTransfer = true;
                                break;
                        }
                        if (doTransfer)
                        {
                            this.formActions.formQuestion.MoveCliaLogFiles();
                        }
                    }
                    

                    // Expiry is checked only if the cassette form has been created.
                    if (_formCassetteCode != null)
                    {
                        formCassetteCode.CheckExpireDate();
                    }

                    if (formStatus != null)
                        formStatus.CheckLastCurrentOperation();

                    // Set LCD Brightness value
                    try
                    {
                        // Passes the current brightness by reference. If the controller reports
                        // success, the returned value is mirrored to the status strip and to the
                        // parameters form.
                        int br = formStatus.LCDBrightness;
                        if (theIViewController.GetBrightness(BrightnessControlNotWorking, ref br))
                        {
                            formStatus.LCDBrightness = br;
                            formRennodexParameters.BrightnessChanged(formStatus.LCDBrightness);
                        }
                        else
                        {
                            // The first failure sets BrightnessControlNotWorking, so the question
                            // is asked once. Yes logs and restarts the unit; No hides the
                            // brightness panel.
                            if (!BrightnessControlNotWorking)
                            {
                                BrightnessControlNotWorking = true;
                                if (FormYesNo.ShowDialog(LocRM.GetString("strBrightnessControlNotWorking"), "AlleLia", MessageBoxButtons.YesNo, true, true) == DialogResult.Yes)
                                {
                                    LogMaster.AppendServiceLogNow(LocRM.GetString("strShuttingDownAndRestart"));
                                    OS_Access.Shutdown(true);
                                }
                                else
                                    formRennodexParameters.panelBrightness.Visible = false;
                            }
                        }
                    }
                    catch {}

                    // A zero span disables this. Otherwise, each time the span passes since
                    // startDateTime, the controller records a shutdown time stamp and the interval
                    // starts again.
                    if (spanShutdownTimeStamp > new TimeSpan(0, 0, 0))
                    {
                        if (DateTime.Now.Subtract(startDateTime) > spanShutdownTimeStamp)
                        {
                            startDateTime = DateTime.Now;
                            theIViewController.SetShutdownTimeStampNow();
                        }
                    }

                    // When debugging has run longer than the restart interval, it is stopped and
                    // started again. The DoEvents call and the 50 ms pause lie between the stop
                    // and the restart.
                    if (RennodexParameters.DebugActivated)
                        if (RennodexParameters.DebugRestartIntervalHours > 0)
                            if (DateTime.Now.Subtract(debugStarted).TotalHours > RennodexParameters.DebugRestartIntervalHours)
                            {
                                OS_Access.ActivateDebug("DEBUG STOP", ref RennodexParameters.DebugRestartIntervalHours);
                                Application.DoEvents();
                                System.Threading.Thread.Sleep(50);

                                debugStarted = DateTime.Now;
                                OS_Access.ActivateDebug("DEBUG", ref RennodexParameters.DebugRestartIntervalHours);
                            }

                    // Runs a debug clean when the interval in days has passed. The new clean time
                    // is written to the settings file so the interval carries over a restart.
                    if (DateTime.Now.Subtract(RennodexParameters.LastDebugClean).TotalDays > RennodexParameters.DebugCleanIntervalDays)
                    {
                        OS_Access.DocLogPath = Utility.Logger.Path;
                        RennodexParameters.LastDebugClean = DateTime.Now;
                        OS_Access.ActivateDebug("DEBUG CLEAN", ref RennodexParameters.DebugCleanIntervalDays);
                        RennodexParameters.WriteXML(XMLSource.SMC);
                    }
                    #endregion 4 seconds
                }
            }
            catch (Exception ex)
            {
                // Any exception in the tick is shown in a dialog. The timer is still restarted in
                // the finally block, so a repeating fault shows again on a later tick.
                FormYesNo.ShowDialog(string.Format("timerDevice exception: {0}", ex.ToString()));
            }
            finally
            {
                timerDevice.Start();
            }
        }
        #endregion timerDevice
        public void ForceGetDataDevice()
        {
            // Makes the next tick treat the current data device as new, so the change handling
            // runs again.
            LastPatientDataDevice = "Whatever";
        }

        #region BrandNew into Fixit

        private void FormInitial_GotFocus(object sender, EventArgs e)
        {
            // Uses the backing field so focus events before the status strip exists do not create
            // it.
            if (_formStatus != null)
                formStatus.LastShownDialog = DialogForm.DialogFormInitial;
        }

        private void FormInitial_LostFocus(object sender, EventArgs e)
        {
        }

        private void coloredButtonSetDateTime_Click(object sender, System.EventArgs e)
        {
            formDateTime.Show();
            Hide();
        }

        #endregion BrandNew into Fixit

        #region StatusMessages

        /// <summary>
        /// Does nothing until the status messages form has been created elsewhere.
        /// </summary>
        public void ActivateStatusMessages(bool slowShow)
        {
            if (_formStatusMessages != null)
                formStatusMessages.DoShow(slowShow);
        }
        public void ActivateStatusMessages()
        {
            ActivateStatusMessages(true);
        }
        #endregion StatusMessages
        #region Dialog history 
        /// <summary>
        /// Reading formStatus here creates the status strip if needed. This is also the path that
        /// starts the device timer when it is stopped.
        /// </summary>
        public void SetLastDialog(DialogForm lastShownDialog)
        {
            if (formStatus != null)
            {
                formStatus.LastShownDialog = lastShownDialog;
                if (!timerDevice.Enabled)
                    timerDevice.Start();
            }
        }

        public DialogForm GetLastDialog()
        {
            return formStatus.LastShownDialog;
        }

        public DialogForm GetNextToLastDialog()
        {
            return formStatus.NextToLastShownDialog();
        }
        #endregion Dialog history 
        #endregion OperationBoundaries
        #region Patients device scanning
        /// <summary>
        /// OpenOrCreate creates an empty file when none exists, so the result is "". Any I/O
        /// exception also returns "".
        /// </summary>
        private string ReadFileToEnd(string fileName)
        {
            try
            {
                using (FileStream fileStream = new FileStream(fileName, FileMode.OpenOrCreate))
                {
                    using (StreamReader sr = new StreamReader(fileStream, Encoding.UTF8))
                    {
                        return sr.ReadToEnd();
                    }
                }
            }
            catch
            {
                return "";
            }
        }


        /// <summary>
        /// A copy on the data device root overwrites the local copy first. The local file is then
        /// read, or, if it is absent, created with the given default. An existing but empty local
        /// file yields "".
        /// </summary>
        private string LoadFile(string fileName, string designator)
        {
            // The file may have been updated in USB, i.e copy over if there is new.
            if (File.Exists(PATIENT_DATA_DEVICE + fileName))
                // The file exist in USB
            {
                try
                {
                    File.Copy(PATIENT_DATA_DEVICE + fileName, Path.Combine(@"C:\PELNOVIK", fileName), true);
                }
                catch { }
            }

            if (File.Exists(Path.Combine(@"C:\PELNOVIK", fileName)))
            {
                designator = ReadFileToEnd(Path.Combine(@"C:\PELNOVIK", fileName));
            }
            else
            {
                // Store default variable to file
                try
                {
                    using (StreamWriter sw = new StreamWriter(Path.Combine(@"C:\PELNOVIK", fileName)))
                    {
                        sw.Write(designator);
                    }
                }
                catch { }
            }
            return designator;
        }

        /// <summary>
        /// Starts from the current culture's AM and PM designators and lets AM.dat and PM.dat
        /// override them.
        /// </summary>
        private void LoadAMPMDesignators()
        {
            DateTimeFormatInfo dtfi = DateTimeFormatInfo.CurrentInfo;
            theAMstring = dtfi.AMDesignator;
            thePMstring = dtfi.PMDesignator;

            theAMstring = LoadFile("AM.dat", theAMstring);
            thePMstring = LoadFile("PM.dat", thePMstring);
        }
        /// <summary>
        /// The USB root is stored both in the shared constant and in the field GetDataDevice
        /// checks.
        /// </summary>
        private void USBSet(string driveLetter)
        {
            CommonConstants.USB_STORE = driveLetter;
            PATIENT_DATA_DEVICE_USB = CommonConstants.USB_STORE;
        }
        /// <summary>
        /// Takes the first existing drive of D:, E:, F: and G:. If none exists, USB_STORE keeps its
        /// previous value, and GetDataDevice's own existence check then reports the USB stick as
        /// absent.
        /// </summary>
        private void USBStoreSearch()
        {
            string temp = @"D:\";
            if (Directory.Exists(temp))
            {
                USBSet(temp);
                return;
            }
            temp = @"E:\";
            if (Directory.Exists(temp))
            {
                USBSet(temp);
                return;
            }
            temp = @"F:\";
            if (Directory.Exists(temp))
            {
                USBSet(temp);
                return;
            }
            temp = @"G:\";
            if (Directory.Exists(temp))
            {
                USBSet(temp);
                return;
            }
        }

        /// <summary>
        /// CreateForms must run before anything below, because it creates RennodexParameters and the
        /// forms these steps use.
        /// </summary>
        private void FormInitial_Load(object sender, System.EventArgs e)
        {
            labelNG.Text = "";
            LoadAMPMDesignators();
            MyCultureInfo.SetShortTimeFormat();
            // Creates the status strip and starts the device timer before CreateForms runs. Ticks
            // run on the UI thread and hold back the one-time setup until the parameters are
            // ready.
            SetLastDialog(DialogForm.DialogFormInitial);

            CreateForms();

            // Makes the start-up form and its picture 560 pixels high, covering the area below the
            // screen's top edge.
            pictureBox1.Height = 560;
            Height = 560;

            this.BringToFront();

            // init CassetteLook-TabPage must be taken first, because it needs the serial information
            formCassetteCode.UpdateCassetteInformation();

            // Started only after the cassette information is set up.
            theIViewController.StartCore();

            USBStoreSearch();
            PATIENT_DATA_DEVICE_USB = CommonConstants.USB_STORE;
            // The device roots are set here. Before this, GetDataDevice compares against an unset
            // SD root.
            PATIENT_DATA_DEVICE_SDMEM = @"C:\PELNOVIK\SDMEMORY\";
            // Reagent positions are created with the flag true for every usage filter except
            // University.
            DefaultReagentPositions.GetUniqueInstance(!(theIViewController.GetUsageFilter().Equals(UsageFilter.University)));

            formStatus.SetUsage(RennodexParameters.CLIAEnabled);
            
            // Start AnyDesk if this setting is set
            if (RennodexParameters.StartInRemoteMode) 
                OS_Access.StartAnyDesk();
            // Starts the optional external tools and points the controller at the network store
            // when one is in use.
            if (RennodexParameters.StartFTP)
                OS_Access.StartFTP();

            if (RennodexParameters.UseNetworkStore)
                theIViewController.SetRemovableMediaRoot(RennodexParameters.NetworkStore);


            // Only Normal and PreClinical set a default pyruvate linearity interval. Other values
            // leave the controller's default.
            switch (RennodexParameters.DefaultLinearityIntervalPyruvate)
            {
                case LinearityIntervalEnum.Normal:
                    theIViewController.SetDefaultLinearityInterval("Pyruvate", "Normal");
                    break;
                case LinearityIntervalEnum.PreClinical:
                    theIViewController.SetDefaultLinearityInterval("Pyruvate", "PreClinical");
                    break;
            }

            // The stored limit is written only when it differs from the controller's value.
            if (theIViewController.GetPyruvatePreclinicalLinearityLimit() != RennodexParameters.PyruvatePreclinicalLinearityLimit)
                theIViewController.SetPyruvatePreclinicalLinearityLimit(RennodexParameters.PyruvatePreclinicalLinearityLimit);
            #region CLIARefresh
            // Nominal control levels are refreshed in the CLIA module first, then lots are copied,
            // calibrator types are reloaded from the nominal-levels file, and the three control
            // constraints are recomputed in that order.
            OSAccess.CLIA.UpdateNominalControlLevels();
            SetReagentLots();
            theIViewController.RefreshCalibratorTypes(@"C:\PELNOVIK\MCU\CLIA\NominalControlLevels.ini");
            theIViewController.UpdateLowControlsConstraint();
            theIViewController.UpdateNormalControlsConstraint();
            theIViewController.UpdateElevatedControlsConstraint();
            #endregion CLIARefresh

            // Syringe SIze
            uint ss = theIViewController.GetSyringeSize();
            theIViewController.SetSyringeSize(ss);

            // Syringe speed low
            uint rl = theIViewController.GetSyringeRampLow();
            theIViewController.SetSyringeRampLow(rl);

            uint sl = theIViewController.GetSyringeSpeedLow();
            theIViewController.SetSyringeSpeedLow(sl);

            // Speed parameters of return syringe
            theIViewController.SetWastePumpSpeedHigh(RennodexParameters.ReturnPumpSpeedHigh);

            // Tip Volume
            theIViewController.SetTipVolume(RennodexParameters.TipVolume);

            theIViewController.SetASTMQC(RennodexParameters.ASTMQC);

            theIViewController.SetNoOfPumpsInARow(RennodexParameters.ReturnPumpRunsInARowInternal);
        }

        #region CLIA
        /// <summary>
        /// Copies the CLIA lot for each of the five analytes, the calibrator and the control
        /// samples into the controller under the same names.
        /// </summary>
        public void SetReagentLots()
        {
            theIViewController.SetReagentLot("Glucose", OSAccess.CLIA.GetCLIALot("Glucose"));
            theIViewController.SetReagentLot("Lactate", OSAccess.CLIA.GetCLIALot("Lactate"));
            theIViewController.SetReagentLot("Pyruvate", OSAccess.CLIA.GetCLIALot("Pyruvate"));
            theIViewController.SetReagentLot("Glycerol", OSAccess.CLIA.GetCLIALot("Glycerol"));
            theIViewController.SetReagentLot("Glutamate", OSAccess.CLIA.GetCLIALot("Glutamate"));
            theIViewController.SetReagentLot("CalibratorA", OSAccess.CLIA.GetCLIALot("CalibratorA"));
            theIViewController.SetReagentLot("ControlSamples", OSAccess.CLIA.GetCLIALot("ControlSamples"));
        }

        #endregion CLIA
        #region DEvice Functions

        public bool EnableXMLScanning
        {
            get { return _enableXMLScanning; }
            set { _enableXMLScanning = value; }
        }

        public string GetDataDevice()
        {
            return GetDataDevice(true);
        }

        /// <summary>
        /// Media are chosen in a fixed order. The network store, when watched, wins and its root is
        /// returned even while it is offline; otherwise USB beats the SD card, and "" means no
        /// medium.
        /// </summary>
        public string GetDataDevice(bool tryToUseNetwork)
        {
            String result = "";

            if (PreventGetDataDevice)
            {
                // The empty result differs from the last device, so the tick treats it as a change
                // to an empty root.
                return result;
            }

            if (!EnableXMLScanning)
                return LastPatientDataDevice;

            ExternalMedia deviceType = ExternalMedia.None;

            // USB presence is recorded on every call, even when the network branch later overrides
            // the result, so the database refresh flags stay accurate.
            if (Directory.Exists(PATIENT_DATA_DEVICE_USB))
            {
                USBIsPresent = true;
                deviceType = ExternalMedia.USBMemory;
                result = PATIENT_DATA_DEVICE_USB;
            }
            else
            {
                USBIsPresent = false;
            }
            if (USBIsPresent != USBWasPresent)
            {
                USBWasPresent = USBIsPresent;
                updateFormDataBaseUSB = true;
            }

            if (Directory.Exists(PATIENT_DATA_DEVICE_SDMEM))
            {
                SDCardIsPresent = true;
                // The SD card is used only if no USB stick was found first.
                if (result == "")
                {
                    deviceType = ExternalMedia.SDCard;
                    result = PATIENT_DATA_DEVICE_SDMEM;
                }
            }
            else
            {
                SDCardIsPresent = false;
            }
            if (SDCardIsPresent != SDCardWasPresent)
            {
                SDCardWasPresent = SDCardIsPresent;
                updateFormDataBaseSDCard = true;
            }

            // The network is probed on every call while it is in use. When it is only watched for
            // reconnection, the probe runs when the whole seconds since timeStart are a multiple
            // of 15. Several 250 ms ticks can fall within one such second.
            if ((RennodexParameters.UseNetworkStore || RennodexParameters.AutomaticallyReconnectToNetwork) & tryToUseNetwork)
            {
                // When we are using network drive but it is not available
                bool networkOK = false;

                TimeSpan ts = DateTime.Now.Subtract(timeStart);

                if (((int)ts.TotalSeconds % Timeout_AutomaticallyReconnectToNetwork == 0) || RennodexParameters.UseNetworkStore)
                {
                    try
                    {
                        if (Directory.Exists(RennodexParameters.NetworkStore))
                        {
                            try
                            {
                                // To make sure that server and it's patient database is OK,
                                // we check by reading the contents of directory.
                                Directory.GetFiles(RennodexParameters.NetworkStore);
                                networkOK = true;
                            }
                            catch (Exception ex)
                            {
                                AppendServiceLogWithTimeStamp(string.Format(LocRM.GetString("strNetworkStoreAccessError"), RennodexParameters.NetworkStore, ex.Message));
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        AppendServiceLogWithTimeStamp(string.Format(LocRM.GetString("strNetworkStoreAccessError"), RennodexParameters.NetworkStore, e.Message));
                    }
                }
                if (networkOK)
                {
                    formStatus.SetExternalMedia(ExternalMedia.NetworkStore);

                    // A good probe resets timeStart, which restarts the 15-second grace period. If
                    // the store was off, it is switched on and the user is told it has been
                    // restored.
                    timeStart = DateTime.Now;
                    if (!RennodexParameters.UseNetworkStore)
                    {
                        RennodexParameters.UseNetworkStore = true;
                        AppendServiceLogWithTimeStamp(string.Format(LocRM.GetString("strNetworkRestored"), RennodexParameters.NetworkStore));
                        FormYesNo.ShowDialog(string.Format(LocRM.GetString("strNetworkRestored"), RennodexParameters.NetworkStore.Trim(@"\".ToCharArray())), MessageBoxButtons.OK, true, true);
                    }

                    return RennodexParameters.NetworkStore;
                }

                // Continue if there has been no network provided.
                formStatus.SetExternalMedia(ExternalMedia.NetworkStoreNotOnline);
                // After more than 15 seconds without a good probe, a store that was in use is
                // switched off, with a log entry and a dialog. The network root is still returned
                // this time.
                if (ts.TotalSeconds > 15 * 1)
                {
                    if (RennodexParameters.UseNetworkStore)
                    {
                        RennodexParameters.UseNetworkStore = false;
                        AppendServiceLogWithTimeStamp(string.Format(LocRM.GetString("strNetworkClosed"), RennodexParameters.NetworkStore));
                        FormYesNo.ShowDialog(string.Format(LocRM.GetString("strNetworkClosed"), RennodexParameters.NetworkStore.Trim(@"\".ToCharArray())), MessageBoxButtons.OK, true, true);
                    }
                }
                return RennodexParameters.NetworkStore;
            }


            // PATIENT_DATA_DEVICE still holds the previous tick's result here, so a change clears
            // the indicator before the new media type is shown.
            if (PATIENT_DATA_DEVICE != LastPatientDataDevice)
                formStatus.SetExternalMedia(ExternalMedia.None);
            formStatus.SetExternalMedia(deviceType);

            return result;
        }

        /// <summary>
        /// Maps a root back to its XML source by string value: USB, SD card, then network. Any
        /// other root, including "", reads the local SMC copy.
        /// </summary>
        public XMLSource GetDataSource(string device)
        {
            if (device == PATIENT_DATA_DEVICE_USB)
                return XMLSource.USB;
            if (device == PATIENT_DATA_DEVICE_SDMEM)
                return XMLSource.SDCard;
            if (device.Equals(RennodexParameters.NetworkStore))
                return XMLSource.NetworkStore;
            return XMLSource.SMC;
        }
        /// <summary>
        /// Increments the number at the end of an ID and keeps its width: "AB089" gives "AB090",
        /// and "X99" gives "X100". An ID that does not end in a digit is returned unchanged, and
        /// null or "" gives "".
        /// </summary>
        public string StepupVialID(string vialID, int maxLength)
        {
            if (vialID == null)
                return "";
            if (vialID == "")
                return "";
            string start = vialID;
            char[] aInt = "0123456789".ToCharArray();
            bool foundEndNumber = false;
            // The loop strips trailing digits. For an all-digit ID, start becomes "", where
            // LastIndexOfAny returns -1 and so does Length - 1, so the explicit break is what ends
            // the loop.
            while (start.LastIndexOfAny(aInt) == start.Length - 1)
            {
                // Throw away last string if it is a number
                start = start.Remove(start.Length - 1, 1);
                foundEndNumber = true;
                if (start.Length == 0)
                    break;
            }
            string result;
            if (foundEndNumber)
            {
                // The vialID has ended with a nr.
                // The new result should be {start}+0{oldnr+1}
                vialID = vialID.Remove(0, start.Length);
                try
                {
                    // Define higher order nr. e.g. 001235 is nr 6 in order.
                    int higherOrderNr = vialID.Length;

                    // Nr is 89
                    long longNr = Int64.Parse(vialID);
                    longNr++;
                    // Nr is now 90

                    // Vial is now 90
                    if (longNr.ToString().Length > vialID.Length)
                        higherOrderNr++;
                    vialID = string.Format("0000000000000000000{0}", longNr);
                    // Vial is now 0000000000000000000090 which is 22 characters long
                    // Vial needs to be 8 characters (identical to higher order nr) thus
                    vialID = vialID.Remove(0, vialID.Length - higherOrderNr);
                    // Vial is now 00090 which is 5 characters long
                    
                    // Make sure that the vialID is not extended to long
                    string tmp = start + vialID;
                    // Leading digits are dropped until the ID fits maxLength: "ABCD99" with a
                    // limit of 6 gives "ABCD100" and then "ABCD00". If start alone is longer than
                    // the limit, the digits run out, Remove throws, and the result is "".
                    while (tmp.Length > maxLength)
                    {
                        vialID = vialID.Remove(0, 1);
                        tmp = start + vialID;
                    }
                    result = start + vialID;
                }
                catch
                {
                    result = vialID;
                }
            }
            else
                // Just let it pass
                return vialID;

            return result;
        }
        /// <summary>
        /// Copies the start and stop wrapper files from the data device root over the local copies.
        /// A file absent from the device leaves the local copy in use, and copy errors are ignored.
        /// </summary>
        private void TryToCopyWrapperFiles()
        {
            #region Copy extstart,extstop file from USB

            if (File.Exists(PATIENT_DATA_DEVICE + START_WRAPPER_FILENAME_SOURCE))
            {
                try
                {
                    File.Copy(PATIENT_DATA_DEVICE + START_WRAPPER_FILENAME_SOURCE, START_WRAPPER_FILENAME_DEST, true);
                }
                catch { }
            }

            if (File.Exists(PATIENT_DATA_DEVICE + STOP_WRAPPER_FILENAME_SOURCE))
            {
                try
                {
                    File.Copy(PATIENT_DATA_DEVICE + STOP_WRAPPER_FILENAME_SOURCE, STOP_WRAPPER_FILENAME_DEST, true);
                }
                catch { }
            }

            // If the start,stop files already exist, use those as they are already updated.

            #endregion Copy extstart,extstop file from USB
        }
        #endregion DEvice Functions
        #endregion Patients device scanning
        #endregion Helpers

        #region Setup and SetDefault methods
        /// <summary>
        /// Only the protocol is returned; the host and port are read and discarded.
        /// </summary>
        public ExportProtocolEnum GetRemote()
        {
            string host; int port; ExportProtocolEnum protocol;
            theIViewController.GetRemoteClient(out host, out port, out protocol);
            return protocol;
        }

        public void SetRemote()
        {
            SetRemote(true, true, true);
        }

        /// <summary>
        /// Each flag limits which part is reconfigured. The no-argument overload sets all three,
        /// which is how the first tick applies the stored values.
        /// </summary>
        public void SetRemote(bool remoteHostChanged, bool remoteLogChanged, bool protocolChanged)
        {
            if (remoteLogChanged)
            {
                try
                {
                    // A port that does not parse, or log sending being off, clears the log host by
                    // setting "" and port 0.
                    int aPort = int.Parse(RennodexParameters.RemoteLogPort);
                    if (RennodexParameters.SendLogToHost)
                    {
                        theIViewController.SetRemoteLogHost(RennodexParameters.RemoteLogHost, aPort);
                    }
                    else
                    {
                        theIViewController.SetRemoteLogHost("", 0);
                    }
                }
                catch
                {
                    theIViewController.SetRemoteLogHost("", 0);
                }
            }

            // Non-short-circuit OR, so either change reconfigures the data client.
            if (remoteHostChanged | protocolChanged)
            {
                if (RennodexParameters.SendDataToHost)
                {
                    if (RennodexParameters.Protocol == ExportProtocolEnum.XML)
                    {
                        // The XML protocol needs the wrapper files, so they are refreshed before
                        // the client is set up.
                        TryToCopyWrapperFiles();
                    }
                    try
                    {
                        // A port that does not parse, or a failure to set the client, shows the
                        // details and disables export.
                        theIViewController.SetRemoteClient(RennodexParameters.RemoteDataHost, int.Parse(RennodexParameters.RemoteDataPort), RennodexParameters.Protocol);
                    }
                    catch (Exception ex)
                    {
                        FormYesNo.ShowDialog(string.Format("Issues in SetRemoteClient({0}, {1}, {2} ) : {3}", RennodexParameters.RemoteDataHost, RennodexParameters.RemoteDataPort, RennodexParameters.Protocol, ex.ToString()));
                        theIViewController.SetRemoteClient("", 0, ExportProtocolEnum.None);
                    }
                }
                else
                {
                    theIViewController.SetRemoteClient("", 0, ExportProtocolEnum.None);
                }
            }
        }

        #region SIP
        /// <summary>
        /// Only forms already created are told directly. Forms built later read
        /// RennodexParameters.UseSIP in their property getters.
        /// </summary>
        public void SetUseSIP(bool useSIP)
        {
            // Make all "SIP" capable forms to show SIP or not.
            if (_formCassetteCode != null) 
                formCassetteCode.UseSIP(useSIP);

            if (_formDateTime != null)
                formDateTime.UseSIP(useSIP);

            if (_formPatient != null)
                formPatient.UseSIP(useSIP);

            if (_formRennodexParameters != null)
                formRennodexParameters.UseSIP(useSIP);
        }
        #endregion SIP
        /// <summary>
        /// When controls run after each calibration, the regular interval is set to zero.
        /// Otherwise, the stored regular interval applies.
        /// </summary>
        internal void SetAutoControl()
        {
            theIViewController.RunAutoControlsOnReagentChange(RennodexParameters.AutoControlRunAtReagentChange);
            if (RennodexParameters.AutoControlRunAfterCalibration)
            {
                theIViewController.SetAutoControlInterval(TimeSpan.FromMilliseconds(0));
            }
            else
            {
                theIViewController.SetAutoControlInterval(RennodexParameters.AutoControlRunRegularlyInterval);
            }
        }
        #endregion Setup and SetDefault methods
        private void btnStart_Click(object sender, EventArgs e)
        {
            // Usage is set and pending messages processed before Start, which hides this form.
            formStatus.SetUsage(RennodexParameters.CLIAEnabled);
            System.Windows.Forms.Application.DoEvents();
            Start();

            // With automatic cassette status, the last saved cassette code is restored and the
            // change-cassette button clicked in code. The form closes itself after ejecting while
            // a wait dialog is shown with 25 * 1000 as its last argument.
            if (RennodexParameters.UseCassetteCode && RennodexParameters.AutomaticCassetteStatus)
            {
                formCassetteCode.SetCassetteCode(FormPatient.LastSettings.ReagentCassetteCode);
                formCassetteCode.CloseAutomaticallyAfterEjecting = true;
                formCassetteCode.coloredButtonChangeReagentCassette.DoClick();
                FormYesNo.ShowDialog(LocRM.GetString("strPleaseWait"), LocRM.GetString("strReagentCassetteStatus"), MessageBoxButtons.OK, true, 25 * 1000);
            }

            // The user-manual notice shown during start-up is hidden once start-up has finished.
            formStatus.pnlUserManualIsLocated.Visible = false;
        }

        /// <summary>
        /// Builds a summary of the three control levels, followed by the analytes named by the bits
        /// of analytesCombination: 1 Glucose, 2 Lactate, 4 Pyruvate, 8 Glycerol, 16 Glutamate, 32
        /// Urea.
        /// </summary>
        internal void ControlsFailed(bool lowFailed, bool normalFailed, bool elevatedFailed, int analytesCombination)
        {
            StringBuilder aBuilder = new StringBuilder();
            aBuilder.Append("Low controls ");
            if (lowFailed)
                aBuilder.Append("failed");
            else
                aBuilder.Append("OK");

            aBuilder.Append("\nNormal controls ");
            if (normalFailed)
                aBuilder.Append("failed");
            else
                aBuilder.Append("OK");

            aBuilder.Append("\nElevated controls ");
            if (elevatedFailed)
                aBuilder.Append("failed");
            else
                aBuilder.Append("OK");

            aBuilder.Append("\nBased on ");
            ArrayList analysedAnalytes = new ArrayList();
            if (((analytesCombination & 1) == 1))
                analysedAnalytes.Add(LocRM.GetString("strGlucose"));
            if (((analytesCombination & 2) == 2))
                analysedAnalytes.Add(LocRM.GetString("strLactate"));
            if (((analytesCombination & 4) == 4))
                analysedAnalytes.Add(LocRM.GetString("strPyruvate"));
            if (((analytesCombination & 8) == 8))
                analysedAnalytes.Add(LocRM.GetString("strGlycerol"));
            if (((analytesCombination & 16) == 16))
                analysedAnalytes.Add(LocRM.GetString("strGlutamate"));
            if (((analytesCombination & 32) == 32))
                analysedAnalytes.Add(LocRM.GetString("strUrea"));

            // Joins the names as a list: with 7 (bits 1, 2 and 4), the text is "Glucose, Lactate
            // and Pyruvate". A single name stands alone, and 0 leaves "Based on " with no names.
            for (int c = 0; c < analysedAnalytes.Count; c++)
            {
                if (c == analysedAnalytes.Count - 1)
                {
                    aBuilder.Append(analysedAnalytes[c].ToString());
                }
                else if (c < analysedAnalytes.Count - 2)
                {
                    aBuilder.Append(analysedAnalytes[c].ToString() + ", ");
                }
                else
                {
                    aBuilder.Append(analysedAnalytes[c].ToString() + " and ");
                }
            }

            FormYesNo.ShowDialog(aBuilder.ToString(),"Failing controls");
        }

        /// <summary>
        /// Carries out the action the CLIA login check approved or refused. Categories not listed
        /// are ignored, and some cases act even when isOK is false.
        /// </summary>
        internal void AuthorizeRequest(AuthorizeCathegory ac, bool isOK)
        {
            switch (ac)
            {
                case AuthorizeCathegory.ControlWarningACK:
                    formStatusMessages.ModalDialog = isOK;
                    break;
                case AuthorizeCathegory.ForscusVialsAcceptControl:
                    if (formGraphs.formForscusVials != null)
                        formGraphs.formForscusVials.AllowControlsOnly = isOK;
                    break;
                case AuthorizeCathegory.ForscusVialsAcceptVial:
                    if (formGraphs.formForscusVials != null)
                        formGraphs.formForscusVials.AllowControls = isOK;
                    break;
                // The graphs form is shown either way; analysis starts only when authorized.
                case AuthorizeCathegory.RunNormalSamples:
                    this.formGraphs.Show();
                    if (isOK)
                    {
                        this.DoShow(DialogForm.DialogFormGraphs);
                        this.formGraphs.DoAnalyse();
                    }
                    break;
                case AuthorizeCathegory.RunBatchSamples:
                    this.formActions.Show();
                    if (isOK)
                    {
                        this.formActions.DoBatchAnalysis();
                    }
                    break;

                // When authorized, the CLIA log opens. When refused, the user returns to the
                // actions form with the dialog selector enabled again.
                case OSAccess.AuthorizeCathegory.ViewLog:
                    if (isOK)
                    {
                        OSAccess.CLIA.SendAlleLiaEvent((int)OSAccess.CLIA.ALLELIACLIAEventType.AccessCLIALogAuthorized);
                        this.formActions.DoShowCLIALog();
                        break;
                    }
                    this.formActions.Show();
                    this.formStatus.EnableDialogSelector(true);
                    break;
                case AuthorizeCathegory.ActionsCLIA:
                    if (isOK)
                    {
                        OSAccess.CLIA.SendAlleLiaEvent((int)OSAccess.CLIA.ALLELIACLIAEventType.EnterCompatibilityModeAuthorized);
                        break;
                    }
                    this.formStatus.Show();
                    this.formActions.Show();
                    this.DoShow(this.formCassetteCode);
                    break;
                // The cassette form is shown whether or not the change is authorized; only the
                // cassette change itself waits for approval.
                case AuthorizeCathegory.SwitchReagent:
                    this.formStatus.Show();
                    this.formActions.Show();
                    this.DoShow(this.formCassetteCode);
                    if (isOK)
                    {
                        this.formCassetteCode.DoChangeReagentCassette(true);
                    }
                    break;
                case AuthorizeCathegory.QA:
                    if (isOK)
                    {
                        formRennodexParameters.QATabEnable(true);
                        OSAccess.CLIA.SendAlleLiaEvent((int)OSAccess.CLIA.ALLELIACLIAEventType.AccessQAAuthorized);
                    }
                    else
                    {
                        formRennodexParameters.QATabEnable(false);
                    }
                    break;
                case AuthorizeCathegory.ActionsPrintSetting:

                    if (isOK)
                    {
                        formRennodexParameters.PrintingTabEnable(true);
                        OSAccess.CLIA.SendAlleLiaEvent((int)OSAccess.CLIA.ALLELIACLIAEventType.AccessPrintingAuthorized);
                    }
                    else
                    {
                        formRennodexParameters.PrintingTabEnable(false);
                    }
                    break;
                // The CSV choice comes from the print form's checkbox when that form exists, and
                // from the stored setting otherwise.
                case AuthorizeCathegory.PrintPatientData:
                    if (isOK)
                    {
                        if (formGraphs.formPrint != null)
                            Invoke(new System.EventHandler(formGraphs.InvokedPrint), new Object[] { formGraphs.formPrint.cbAsCSVFile.Checked, EventArgs.Empty });
                        else
                            Invoke(new System.EventHandler(formGraphs.InvokedPrint), new Object[] { RennodexParameters.PrintAsCSV, EventArgs.Empty });

                        OSAccess.CLIA.SendAlleLiaEvent((int)OSAccess.CLIA.ALLELIACLIAEventType.PrintAuthorized);
                    }
                    break;
                case AuthorizeCathegory.ManageDatabase:
                    if (isOK)
                    {
                        OSAccess.CLIA.SendAlleLiaEvent((int)OSAccess.CLIA.ALLELIACLIAEventType.AccessDatabaseAuthorized);
                        this.formActions.DoOpenDatabase();
                    }
                    break;
                case AuthorizeCathegory.ServiceCode:
                    if (isOK)
                    {
                        OSAccess.CLIA.SendAlleLiaEvent((int)OSAccess.CLIA.ALLELIACLIAEventType.AccessExpertModeAuthorized);
                        this.formActions.DoOpenServiceCode(false);
                    }
                    break;
                case AuthorizeCathegory.ActionsPatientDBCopy:
                    if (isOK)
                    {
                        OSAccess.CLIA.SendAlleLiaEvent((int)OSAccess.CLIA.ALLELIACLIAEventType.ImportExportPatientsDataAuthorized);
                        this.formDatabase.DoStorePatientDataToExternalMedia();
                    }
                    break;
                case AuthorizeCathegory.EventLog:
                    if (isOK)
                    {
                        this.formGraphs.frmEvents.DoOkClick();
                    }
                    break;
                case AuthorizeCathegory.GraphsEventOKNext:
                    if (isOK)
                    {
                        this.formGraphs.frmEvents.DoOkClick();
                    }
                    break;
                case AuthorizeCathegory.GraphsEventDelete:
                    if (isOK)
                    {
                        this.formGraphs.frmEvents.DoDelete();
                    }
                    break;
            }
        }

        /// <summary>
        /// wParam carries one bit per analyte and control level: bits 0 to 4 (1 to 16) for low,
        /// bits 8 to 12 (256 to 4096) for normal, and bits 16 to 20 (65536 to 1048576) for
        /// elevated. A set bit means OK, a clear bit Bad. For example, 259 (256 + 2 + 1) passes low
        /// Glucose and Lactate and normal Glucose.
        /// </summary>
        internal void CLIAUpdate(int wParam, int lParam)
        {
            ReagentVialStatus lowRvs = formStatus.FindReagentIndicator(EnumReagentType.ControlLow);
            ReagentIndicator lowRi = formCassetteCode.GetReagentIndicator(EnumReagentType.ControlLow);
            // A level is updated only when both its status-strip and cassette indicators exist.
            // The five-argument call leaves slots that are still Unknown unchanged.
            if (lowRvs != null && lowRi != null)
            {
                if ((wParam & 1).Equals(1))
                    UpdateAutoControls(lowRvs, lowRi, AutoControlStatusEnum.OK, "Glucose", "AutoControlLow");
                else
                    UpdateAutoControls(lowRvs, lowRi, AutoControlStatusEnum.Bad, "Glucose", "AutoControlLow");

                if ((wParam & 2).Equals(2))
                    UpdateAutoControls(lowRvs, lowRi, AutoControlStatusEnum.OK, "Lactate", "AutoControlLow");
                else
                    UpdateAutoControls(lowRvs, lowRi, AutoControlStatusEnum.Bad, "Lactate", "AutoControlLow");

                if ((wParam & 4).Equals(4))
                    UpdateAutoControls(lowRvs, lowRi, AutoControlStatusEnum.OK, "Pyruvate", "AutoControlLow");
                else
                    UpdateAutoControls(lowRvs, lowRi, AutoControlStatusEnum.Bad, "Pyruvate", "AutoControlLow");

                if ((wParam & 8).Equals(8))
                    UpdateAutoControls(lowRvs, lowRi, AutoControlStatusEnum.OK, "Glycerol", "AutoControlLow");
                else
                    UpdateAutoControls(lowRvs, lowRi, AutoControlStatusEnum.Bad, "Glycerol", "AutoControlLow");

                if ((wParam & 16).Equals(16))
                    UpdateAutoControls(lowRvs, lowRi, AutoControlStatusEnum.OK, "Glutamate", "AutoControlLow");
                else
                    UpdateAutoControls(lowRvs, lowRi, AutoControlStatusEnum.Bad, "Glutamate", "AutoControlLow");
            }

            ReagentVialStatus normRvs = formStatus.FindReagentIndicator(EnumReagentType.ControlNormal);
            ReagentIndicator normRi = formCassetteCode.GetReagentIndicator(EnumReagentType.ControlNormal);
            if (normRvs != null && normRi != null)
            {
                if ((wParam & 256).Equals(256))
                    UpdateAutoControls(normRvs, normRi, AutoControlStatusEnum.OK, "Glucose", "AutoControlMedium");
                else
                    UpdateAutoControls(normRvs, normRi, AutoControlStatusEnum.Bad, "Glucose", "AutoControlMedium");

                if ((wParam & 512).Equals(512))
                    UpdateAutoControls(normRvs, normRi, AutoControlStatusEnum.OK, "Lactate", "AutoControlMedium");
                else
                    UpdateAutoControls(normRvs, normRi, AutoControlStatusEnum.Bad, "Lactate", "AutoControlMedium");

                if ((wParam & 1024).Equals(1024))
                    UpdateAutoControls(normRvs, normRi, AutoControlStatusEnum.OK, "Pyruvate", "AutoControlMedium");
                else
                    UpdateAutoControls(normRvs, normRi, AutoControlStatusEnum.Bad, "Pyruvate", "AutoControlMedium");

                if ((wParam & 2048).Equals(2048))
                    UpdateAutoControls(normRvs, normRi, AutoControlStatusEnum.OK, "Glycerol", "AutoControlMedium");
                else
                    UpdateAutoControls(normRvs, normRi, AutoControlStatusEnum.Bad, "Glycerol", "AutoControlMedium");

                if ((wParam & 4096).Equals(4096))
                    UpdateAutoControls(normRvs, normRi, AutoControlStatusEnum.OK, "Glutamate", "AutoControlMedium");
                else
                    UpdateAutoControls(normRvs, normRi, AutoControlStatusEnum.Bad, "Glutamate", "AutoControlMedium");
            }

            ReagentVialStatus higRvs = formStatus.FindReagentIndicator(EnumReagentType.ControlElevated);
            ReagentIndicator higRi = formCassetteCode.GetReagentIndicator(EnumReagentType.ControlElevated);
            if (higRvs != null && higRi != null)
            {
                if ((wParam & 65536).Equals(65536))
                    UpdateAutoControls(higRvs, higRi, AutoControlStatusEnum.OK, "Glucose", "AutoControlHigh");
                else
                    UpdateAutoControls(higRvs, higRi, AutoControlStatusEnum.Bad, "Glucose", "AutoControlHigh");

                if ((wParam & 131072).Equals(131072))
                    UpdateAutoControls(higRvs, higRi, AutoControlStatusEnum.OK, "Lactate", "AutoControlHigh");
                else
                    UpdateAutoControls(higRvs, higRi, AutoControlStatusEnum.Bad, "Lactate", "AutoControlHigh");

                if ((wParam & 262144).Equals(262144))
                    UpdateAutoControls(higRvs, higRi, AutoControlStatusEnum.OK, "Pyruvate", "AutoControlHigh");
                else
                    UpdateAutoControls(higRvs, higRi, AutoControlStatusEnum.Bad, "Pyruvate", "AutoControlHigh");

                if ((wParam & 524288).Equals(524288))
                    UpdateAutoControls(higRvs, higRi, AutoControlStatusEnum.OK, "Glycerol", "AutoControlHigh");
                else
                    UpdateAutoControls(higRvs, higRi, AutoControlStatusEnum.Bad, "Glycerol", "AutoControlHigh");

                if ((wParam & 1048576).Equals(1048576))
                    UpdateAutoControls(higRvs, higRi, AutoControlStatusEnum.OK, "Glutamate", "AutoControlHigh");
                else
                    UpdateAutoControls(higRvs, higRi, AutoControlStatusEnum.Bad, "Glutamate", "AutoControlHigh");
            }
        }

        internal void CLIAReportableRangesUpdate()
        {
            OSAccess.CLIA.UpdateReportableRanges();
        }

        #region Location fixes
        /// <summary>
        /// Both events call SetLocation again, so moving or resizing the form puts it back where
        /// SetLocation places it.
        /// </summary>
        private void FormInitial_Resize(object sender, EventArgs e)
        {
            SetLocation();
        }

        private void FormInitial_LocationChanged(object sender, EventArgs e)
        {
            SetLocation();
        }
        #endregion Location fixes
        #region CLIA Discoveri
        public IntPtr FindCLIAModule(bool tryToStart)
        {
            return OSAccess.CLIA.FindCLIAModule(Handle,tryToStart);
        }
        /// <summary>
        /// Handles the messages the CLIA module sends to this window. Every message, handled or
        /// not, is then passed on to base.WndProc.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            #region Catch "Response from maintenance.exe"
            switch (m.Msg)
            {
                case CLIAMessage.MSG_CLIA_IS_ACTIVE:
                    if (m.WParam.ToInt32() == 1)
                    {
                        CLIAIsActive = CLIAIsActive.Yes;
                    }
                    else
                    {
                        CLIAIsActive = CLIAIsActive.No;
                    }
                    break;
                case CLIAMessage.MSG_USR_LOGIN_AUTHORIZE:
                    // The login reply carries the category in wParam; an lParam of exactly 1 means
                    // approved.
                    AuthorizeCathegory ac = (AuthorizeCathegory)m.WParam.ToInt32();
                    bool isOK;
                    if (m.LParam.ToInt32() == 1)
                        isOK = true;
                    else
                        isOK = false;
                    AuthorizeRequest(ac, isOK);
                    break;
                case 1070:
                    this.CLIAUpdate(m.WParam.ToInt32(), m.LParam.ToInt32());
                    break;

                case 1071:
                    this.CLIAReportableRangesUpdate();
                    break;

                // When the CLIA log viewer closes, the actions form and the dialog selector are
                // enabled again, and the dialog matching the current tab is shown. Other tabs show
                // nothing.
                case CLIAMessage.MSG_SHOW_CLIA_LOG_CLOSING:
                    this.formActions.Enabled = true;
                    this.formStatus.EnableDialogSelector(true);
                    switch (this.formStatus.DialogIndicator)
                    {
                        case FormStatus.DialogIndicatorTab.ditActions:
                            this.DoShow(DialogForm.DialogFormActions);
                            break;
                        case FormStatus.DialogIndicatorTab.ditPatient:
                            this.DoShow(DialogForm.DialogFormPatient);
                            break;
                        case FormStatus.DialogIndicatorTab.ditGraph:
                            this.DoShow(DialogForm.DialogFormGraphs);
                            break;
                    }
                    break;
            }
            #endregion Catch "Response from maintenance.exe"
            base.WndProc (ref m);
        }
        #endregion CLIA Discoveri

        /// <summary>
        /// Static bitmask of inserted reagents, using the weights from GetAnalyteOrder. Adding
        /// Glucose and then Pyruvate gives 5, and removing Glucose leaves 4. An unknown name has
        /// weight 0, so Add and Remove leave the mask unchanged.
        /// </summary>
        public static class ReagentsInserted
        {
            private static byte _reagentsInserted;

            public static byte Inserted
            {
                // The setter stores any byte, but the getter keeps only the low six bits that
                // belong to the six analytes.
                get { return (byte)(_reagentsInserted & 0x3F); }
                set { _reagentsInserted = value; }
            }

            internal static void Remove(string analyte)
            {
                _reagentsInserted &= (byte)~GetAnalyteOrder(analyte);
            }

            internal static void Add(string analyte)
            {
                _reagentsInserted |= (byte)GetAnalyteOrder(analyte);
            }

            internal static int GetAnalyteOrder(string analyte)
            {
                if (analyte.Equals("Glucose"))
                    return 1;
                if (analyte.Equals("Lactate"))
                    return 2;
                if (analyte.Equals("Pyruvate"))
                    return 4;
                if (analyte.Equals("Glycerol"))
                    return 8;
                if (analyte.Equals("Glutamate"))
                    return 16;
                if (analyte.Equals("Urea"))
                    return 32;
                return 0;
            }

            /// <summary>
            /// The inverse of GetAnalyteOrder for single weights only. A combined value such as 3
            /// gives "".
            /// </summary>
            internal static string GetAnalyteName(int weight)
            {
                switch (weight)
                {
                    case 1: return "Glucose";
                    case 2: return "Lactate";
                    case 4: return "Pyruvate";
                    case 8: return "Glycerol";
                    case 16: return "Glutamate";
                    case 32: return "Urea";
                }
                return "";
            }
        }

        /// <summary>
        /// A value type. The reagentRack field is changed member by member, in CreateForms and in
        /// SetReagentRack.
        /// </summary>
        public struct ReagentRack
        {
            public uint rackType;
            public uint uniqueNo;
            public DateTime expireDate;
        }
    }
    #endregion partial class
}
