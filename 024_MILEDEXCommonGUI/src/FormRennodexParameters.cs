/*
 * Holds the settings form with tabs for scaling, printing, sound, catheters, network, SD card,
 * units, vial type and QA. One instance is shared, made on the first call to GetUniqueInstance
 * with a view controller. The constructor builds the controls, stores the controller, gets the
 * shared CommonGui through it, and subscribes to two static RennodexParameters events: one refills
 * the fields, the other refills the catheter list. StopClose checks two ranges set in numeric
 * boxes, the Y axis scale and the normal interval, and keeps its last answer in _stopClose.
 */
namespace MILEDEX.Common.GUI {
    #region Using directives

    using System.Windows.Forms;

    using MILEDEX.OSAccess;
    using MILEDEX.WinCEControls;
    using MILEDEX.ViewLibrary.Interfaces;

    #endregion Using directives

    public partial class FormRennodexParameters : MILEDEX.WinCEControls.FormWithTryAction {       

        /// <summary>
        /// The controller given to the first GetUniqueInstance call; the constructor also passes it
        /// on to get the shared CommonGui.
        /// </summary>
        private MILEDEX.ViewLibrary.Interfaces.IViewController theIViewController;
        private MILEDEX.WinCEControls.ColoredButton coloredButtonReturn;
        private MILEDEX.WinCEControls.TabControlSound tabControl1;
        private System.Windows.Forms.TabPage tabPageScaling;
        private System.Windows.Forms.TabPage tabPagePrinting;
        private System.Windows.Forms.TabPage tabPageSound;
        private System.Windows.Forms.TabPage tabPageCatheters;
        private System.Windows.Forms.TabPage tabPageNetwork;
        private System.Windows.Forms.TabPage tabPageSDCard;
        private MILEDEX.WinCEControls.CheckBoxSound checkBoxSound;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.Panel panel2;
        private MILEDEX.WinCEControls.TransparentLabel transparentLabel3;
        private MILEDEX.WinCEControls.ColoredButton coloredButtonPrintAll;
        private MILEDEX.WinCEControls.TransparentPanel transparentPanelDailyPrintTime;
        private MILEDEX.WinCEControls.ComboBoxSound comboBoxSoundDailyPrintTimeMinute;
        private MILEDEX.WinCEControls.ComboBoxSound comboBoxSoundDailyPrintTimeHour;
        private MILEDEX.WinCEControls.TransparentLabel transparentLabel2;
        private MILEDEX.WinCEControls.CheckBoxSound checkBoxSoundAutomaticPrintOut;
        private MILEDEX.WinCEControls.SIPTextBox sipTextBoxEdit;
        private MILEDEX.WinCEControls.ColoredButton coloredButtonAdd;
        private MILEDEX.WinCEControls.ColoredButton coloredButtonDelete;
        private MILEDEX.WinCEControls.ColoredButton coloredButtonLoadSettings;
        private System.Windows.Forms.Label labelEnterSD;
        private System.Windows.Forms.Label labelLoadFromSD;
        private System.Windows.Forms.Label labelStoreOnSD;
        private MILEDEX.WinCEControls.ColoredButton coloredButtonStoreSettings;
        private MILEDEX.WinCEControls.CheckBoxSound checkBoxSendLog;
        private MILEDEX.WinCEControls.TransparentPanel panelRemoteLogHost;
        private System.Windows.Forms.Label label6;
        private MILEDEX.WinCEControls.SIPNumericBox sipTextBoxRemoteLogPort;
        private System.Windows.Forms.Label label3;
        private MILEDEX.WinCEControls.SIPTextBox sipTextBoxRemoteLogHost;
        private MILEDEX.WinCEControls.CheckBoxSound checkBoxSendData;
        private MILEDEX.WinCEControls.CheckBoxSound checkBoxSendSerialData;
        private MILEDEX.WinCEControls.TransparentPanel transparentPanel2;
        private System.Windows.Forms.Label labelAnalyte;
        private MILEDEX.WinCEControls.ComboBoxSound comboBoxAnalytes;
        private System.Windows.Forms.Label labelCatheter;
        private MILEDEX.WinCEControls.ComboBoxSound comboBoxCatheters;
        private MILEDEX.WinCEControls.ColoredButton coloredButtonPrint;
        private System.Windows.Forms.Label lblInstruction;
        private MILEDEX.WinCEControls.TransparentPanel panel1;
        private System.Windows.Forms.Label labelYAxisScale;
        private MILEDEX.WinCEControls.CheckBoxSound checkBoxUseNormalInterval;
        private MILEDEX.WinCEControls.TransparentPanel panelNormalInterval;
        private MILEDEX.WinCEControls.SIPNumericBox sipNumericBoxNormalIntervalMax;
        private MILEDEX.WinCEControls.SIPNumericBox sipNumericBoxNormalIntervalMin;
        private System.Windows.Forms.Label labelNormalIntervalMin;
        private System.Windows.Forms.Label labelNormalIntervalMax;
        private MILEDEX.WinCEControls.SIPNumericBox sipNumericBoxYMin;
        private MILEDEX.WinCEControls.SIPNumericBox sipNumericBoxYMax;
        private System.Windows.Forms.Label labelYMin;
        private System.Windows.Forms.Label labelYMax;
        private MILEDEX.WinCEControls.TransparentPanel transparentPanelMountSD;
        private bool isPrepared = false;
        /// <summary>
        /// Catheter settings, indexed by two integers; analyte settings sit in the one-dimensional
        /// array below.
        /// </summary>
        private ParameterCatheter[,] parameterCatheter;
        private ParameterAnalyte[] parameterAnalyte;
        private bool isReturnDirty;
        /// <summary>
        /// Starts false for a freshly built form.
        /// </summary>
        private bool catheterAddedOrDeleted = false;
        private System.Windows.Forms.TabPage tabPageUnits;
        private MILEDEX.WinCEControls.TransparentPanel transparentPanel4;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private MILEDEX.WinCEControls.ComboBoxSound comboBoxSoundUnit;
        private MILEDEX.WinCEControls.ListBoxSound listBoxAnalytes;
        private System.Windows.Forms.Label labelYMaxUnit;
        private System.Windows.Forms.Label labelYMinUnit;
        private MILEDEX.WinCEControls.TransparentLabel transparentLabel1;
        private MILEDEX.WinCEControls.TransparentPanel panelSendData;
        private System.Windows.Forms.Label label5;
        private MILEDEX.WinCEControls.SIPNumericBox sipTextBoxRemoteDataPort;
        private System.Windows.Forms.Label label1;
        private MILEDEX.WinCEControls.SIPTextBox sipTextBoxRemoteDataHost;
        private MILEDEX.WinCEControls.TransparentPanel panelRemoteDataHost;
        private MILEDEX.WinCEControls.RadioButtonSound radioButtonSoundMenuSelSound;
        private MILEDEX.WinCEControls.RadioButtonSound radioButtonSoundMenuPopSound;
        private MILEDEX.WinCEControls.TransparentPanel transparentPanelSoundChoices;
        private bool InitialSoundSetting;
        private MILEDEX.WinCEControls.ListBoxSound listBoxCatheterLocations;
        private System.Windows.Forms.PictureBox pictureBox2;
        private string ClickFile;
        private bool settingAttribute;
        private System.Windows.Forms.RadioButton radioButtonEN;
        private System.Windows.Forms.RadioButton radioButtonSV;
        private System.Windows.Forms.RadioButton radioButtonNL;
        private System.Windows.Forms.RadioButton radioButtonDK;
        private System.Windows.Forms.RadioButton radioButtonIT;
        private System.Windows.Forms.RadioButton radioButtonFR;
        private System.Windows.Forms.RadioButton radioButtonES;
        private System.Windows.Forms.RadioButton radioButtonDELU;
        private System.Windows.Forms.Panel panelLanguages;
        private System.Windows.Forms.RadioButton radioButtonDE;
        private System.Windows.Forms.Panel panelApplications;


        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox comboBoxApplications;
        private System.Windows.Forms.RadioButton radioButtonDEAT;

        private string PATIENT_DATA_DEVICE;
        private string PATIENT_DATA_DIR;

        private System.Windows.Forms.Label labelIP;
        private System.Windows.Forms.TabPage tabPageVialType;
        private System.Windows.Forms.ImageList imageList1;
        private MILEDEX.WinCEControls.VialIndicator viMicrovial;
        private MILEDEX.WinCEControls.TransparentLabel transparentLabel4;
        private MILEDEX.WinCEControls.TransparentPanel transparentPanel1;
        private MILEDEX.WinCEControls.TransparentLabel lblMicrovial;
        private System.Windows.Forms.Label label8;
        private MILEDEX.WinCEControls.TransparentPanel transparentPanel3;
        private MILEDEX.WinCEControls.RadioButtonSound rbXML;
        private MILEDEX.WinCEControls.RadioButtonSound rbASTM;

        private string selectedSubDir = "";
        private System.Windows.Forms.TabPage tabPageQA;
        private MILEDEX.WinCEControls.TransparentPanel transparentPanel5;
        private MILEDEX.WinCEControls.TransparentLabel transparentLabel5;
        private MILEDEX.WinCEControls.TransparentPanel panelRunRegularly;
        private MILEDEX.WinCEControls.TransparentLabel lblHour;
        private MILEDEX.WinCEControls.SIPNumUpDown udHours;
        private MILEDEX.WinCEControls.ColoredButton btnRunAutoControlNow;
        private MILEDEX.WinCEControls.CheckBoxSound cbRunAtReagentChange;
        private MILEDEX.WinCEControls.TransparentPanel panelMultipleSampleInjections;
        private MILEDEX.WinCEControls.CheckBoxSound cbMultipleSampleInjections;
        private MILEDEX.WinCEControls.SIPNumUpDown udMultipleSampleInjections;
        private MILEDEX.WinCEControls.CheckBoxSound cbUseVialID;
        private MILEDEX.WinCEControls.CheckBoxSound cbTrendReminder;
        private MILEDEX.WinCEControls.VialIndicator viETH;
        private MILEDEX.WinCEControls.TransparentLabel lblChromacol;
        private MILEDEX.WinCEControls.VialIndicator viChromacol;
        private MILEDEX.WinCEControls.TransparentLabel lblETH;
        private MILEDEX.WinCEControls.TransparentPanel transparentPanel6;
        private MILEDEX.WinCEControls.TransparentLabel transparentLabel6;
        private MILEDEX.WinCEControls.CheckBoxSound cbLogErrors;
        private MILEDEX.WinCEControls.CheckBoxSound cbLogInfo;
        private MILEDEX.WinCEControls.CheckBoxSound cbOutsideNormalIntervalIndicator;
        private MILEDEX.WinCEControls.TransparentPanel transparentPanel7;
        private MILEDEX.WinCEControls.TransparentPanel transparentPanel8;
        private System.Windows.Forms.Label label9;
        private MILEDEX.WinCEControls.ComboBoxSound cbTimeScale;
        private MILEDEX.WinCEControls.TransparentPanel pnlAnalysisOrder;
        private MILEDEX.WinCEControls.TransparentLabel transparentLabel20;
        private MILEDEX.WinCEControls.RadioButtonSound rbAnalysisOrderTime;
        private MILEDEX.WinCEControls.RadioButtonSound rbAnalysisOrderRandom;
        private MILEDEX.WinCEControls.RadioButtonSound rbAnalysisOrderNormal;
        private MILEDEX.WinCEControls.RadioButtonSound rbMiledexExt;

        #region Attributes

        ///<summary>
        /// Required designer variable.
        ///</summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Last result computed by StopClose; a call with a null box returns this value without
        /// checking the ranges again.
        /// </summary>
        private bool _stopClose = false;
        /// <summary>
        /// Static, so it lives as long as the type and is shared by every caller of
        /// GetUniqueInstance; it is null until the first call creates the form.
        /// </summary>
        private static FormRennodexParameters uniqueInstance;

        /// <summary>
        /// Shared CommonGui instance, fetched once in the constructor with the same view controller
        /// as this form.
        /// </summary>
        private CommonGui theCommonGui;

        /// <summary>
        /// Serial line speed in bits per second, a standard baud rate.
        /// </summary>
        private const int SERIAL_COM_BAUD_RATE = 19200;

        /// <summary>
        /// Returns whether the entered ranges block closing. The Y axis needs min strictly below
        /// max; the normal interval allows min equal to max. With doSetAttributes true, a failing
        /// pair sets the flag only if snb is one of that pair's two boxes; with false, any failing
        /// pair sets it. Example: YMin 10, YMax 10, normal interval 2 to 5, snb the normal-min box:
        /// true gives false (the Y pair fails but snb is not a Y box), false gives true.
        /// </summary>
        private bool StopClose(MILEDEX.WinCEControls.SIPNumericBox snb, bool doSetAttributes) {
            // A null box means "just report the cached answer", so no range is checked and
            // _stopClose keeps whatever the last check stored.
            if (snb == null) {
                return this._stopClose;
            } else {
                // Clears the flag before rechecking, so a range that has since been corrected no
                // longer blocks closing.
                this._stopClose = false;
            }
  
            // Uses >= so equal Y bounds count as invalid; a scale with no height cannot be drawn
            // as a range.
            if (this.sipNumericBoxYMin.Value >= this.sipNumericBoxYMax.Value) {
                // When only a single edited box is being validated, a bad pair counts only if that
                // box belongs to it, so an edit elsewhere is not blocked by an unrelated range.
                if (doSetAttributes) {
                    if (snb == this.sipNumericBoxYMax || snb == this.sipNumericBoxYMin) {
                        this._stopClose = true;
                    }
                }
                else {
                    this._stopClose = true;
                }
            }
            // Uses > rather than >=, so a normal interval with min equal to max (e.g. 4 to 4)
            // passes, unlike the Y axis.
            if (this.sipNumericBoxNormalIntervalMin.Value > this.sipNumericBoxNormalIntervalMax.Value) {
                if (doSetAttributes) {
                    if (snb == this.sipNumericBoxNormalIntervalMax || snb == this.sipNumericBoxNormalIntervalMin) {
                        this._stopClose = true;
                    }    
                }
                else {
                    this._stopClose = true;
                }
            }
            // The stored value is also what a later call with a null box will return.
            return this._stopClose;
        }


        #endregion Attributes


        /// <summary>
        /// Lazily creates the single form. Only the first call's controller is used; later calls
        /// return the existing instance and ignore the argument, even if it differs.
        /// </summary>
        public static FormRennodexParameters GetUniqueInstance(IViewController anIViewController) {
            if (uniqueInstance == null) {
                uniqueInstance = new FormRennodexParameters(anIViewController);
            }
            return uniqueInstance;
        }
        
        /// <summary>
        /// Private, so forms are built only through GetUniqueInstance, which keeps one shared
        /// instance.
        /// </summary>
        private FormRennodexParameters(MILEDEX.ViewLibrary.Interfaces.IViewController anIViewController) : base() {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Stored before the next line, which needs the controller to get the CommonGui
            // instance.
            this.theIViewController = anIViewController;

            this.theCommonGui = CommonGui.GetUniqueInstance(this.theIViewController);

            // The settings refill this form after they are read and when a read adds a catheter.
            RennodexParameters.OnParametersRead += delegate { PrepareFields(true); };
            // Both handlers are anonymous delegates on static events that call instance methods,
            // so the events keep this form reachable, and these subscriptions cannot be removed
            // later by reference. A true argument is passed to each refill.
            RennodexParameters.OnCatheterAdded += delegate { FixComboBoxCatheters(true); };

            // Puts initial focus on the return button once every control and subscription is in
            // place.
            this.coloredButtonReturn.Focus();
        }

        public void SetLabel() {
        }

        protected override void Dispose(bool disposing) {
            base.Dispose(disposing);
        }
    }
}
