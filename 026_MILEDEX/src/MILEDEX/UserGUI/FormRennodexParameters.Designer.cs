using System;
using System.Windows.Forms;
using MILEDEX.Common.GUI;
using MILEDEX.WinCEControls;

namespace MILEDEX.UserGUI
{
    /// <summary>
    /// The controls that InitializeComponent (FormRennodexParameters.cs) creates, the form's state and its constructor.
    /// </summary>
    public partial class FormRennodexParameters : FormWithTryAction, IForscusForms
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ImageList imageList1;
        private MILEDEX.WinCEControls.ColoredButton coloredButtonReturn;
        private MILEDEX.WinCEControls.TabControlSound tabControl1;
        private System.Windows.Forms.TabPage tabPageScaling;
        private MILEDEX.WinCEControls.TransparentPanel transparentPanel9;
        private System.Windows.Forms.Label lblInstruction;
        private MILEDEX.WinCEControls.TransparentLabel transparentLabel3;
        private MILEDEX.WinCEControls.TransparentPanel transparentPanel2;
        private System.Windows.Forms.Label lblAutomaticDecimalExample;
        private System.Windows.Forms.Panel pnlDecimalPlaces;
        private System.Windows.Forms.Label lblDecimalExample;
        private System.Windows.Forms.Label lblDecimalPlaces;
        private FenmeLia.ComboBoxMH cboxDecimalPlaces;
        private MILEDEX.WinCEControls.CheckBoxSound checkboxAutomaticDecimals;
        private FenmeLia.ComboBoxMH cbTimeScale;
        private FenmeLia.ComboBoxMH comboBoxCatheters;
        private FenmeLia.ComboBoxMH comboBoxAnalytes;
        private MILEDEX.WinCEControls.TransparentPanel panelNormalInterval;
        internal MILEDEX.WinCEControls.SIPNumericBox sipNumericBoxNormalIntervalMax;
        internal MILEDEX.WinCEControls.SIPNumericBox sipNumericBoxNormalIntervalMin;
        internal MILEDEX.WinCEControls.SIPNumericBox sipNumericBoxYMin;
        internal MILEDEX.WinCEControls.SIPNumericBox sipNumericBoxYMax;
        private System.Windows.Forms.Label labelNormalIntervalMin;
        private System.Windows.Forms.Label labelNormalIntervalMax;
        internal MILEDEX.WinCEControls.CheckBoxSound checkBoxUseNormalInterval;
        private System.Windows.Forms.Label labelAnalyte;
        private System.Windows.Forms.Label labelCatheter;
        private MILEDEX.WinCEControls.ColoredButton coloredButtonPrint;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label labelYMin;
        private System.Windows.Forms.Label labelYMax;
        private System.Windows.Forms.Label labelYMinUnit;
        private System.Windows.Forms.Label labelYMaxUnit;
        private System.Windows.Forms.Label labelYAxisScale;
        private System.Windows.Forms.TabPage tabPageUnits;
        private MILEDEX.WinCEControls.TransparentPanel transparentPanel4;
        private FenmeLia.ComboBoxMH comboBoxSoundUnit;
        private MILEDEX.WinCEControls.ListBoxOwnerDrawn listBoxAnalytes;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TabPage tabPageCatheters;
        private MILEDEX.WinCEControls.TransparentPanel transparentPanel5;
        private MILEDEX.WinCEControls.ListBoxOwnerDrawn listBoxCatheterLocations;
        internal MILEDEX.WinCEControls.SIPTextBox sipTextBoxEdit;
        private MILEDEX.WinCEControls.ColoredButton coloredButtonAdd;
        private MILEDEX.WinCEControls.ColoredButton coloredButtonDelete;
        private System.Windows.Forms.TabPage tabPagePrinting;
        private MILEDEX.WinCEControls.TransparentPanel transparentPanel10;
        private FenmeLia.ComboBoxMH comboBoxSoundDailyPrintTimeMinute;
        private FenmeLia.ComboBoxMH comboBoxSoundDailyPrintTimeHour;
        private MILEDEX.WinCEControls.TransparentPanel transparentPanel11;
        private MILEDEX.WinCEControls.CheckBoxSound checkBoxSoundAutomaticPrintOut;
        private MILEDEX.WinCEControls.ColoredButton coloredButtonPrintAll;
        private MILEDEX.WinCEControls.TransparentLabel transparentLabel8;
        private MILEDEX.WinCEControls.TransparentLabel transparentLabel7;
        private MILEDEX.WinCEControls.TransparentLabel transparentLabel2;
        private System.Windows.Forms.RadioButton rbPM;
        private System.Windows.Forms.RadioButton rbAM;
        private MILEDEX.WinCEControls.CheckBoxSound cboxAsCSV;
        private System.Windows.Forms.TabPage tabPageSound;
        private MILEDEX.WinCEControls.TransparentPanel transparentPanel12;
        private MILEDEX.WinCEControls.TransparentPanel transparentPanel15;
        private MILEDEX.WinCEControls.CheckBoxSound cbUseSIP;
        internal System.Windows.Forms.Panel panelBrightness;
        private System.Windows.Forms.HScrollBar hScrollBarBrightness;
        private MILEDEX.WinCEControls.CheckBoxSound checkBoxShowBrightnessIcon;
        private System.Windows.Forms.Label lblBrightness;
        private MILEDEX.WinCEControls.ColoredButton coloredButtonLight;
        private MILEDEX.WinCEControls.ColoredButton coloredButtonDark;
        private System.Windows.Forms.HScrollBar hScrollBarVolume;
        private System.Windows.Forms.Label lblVolume;
        private MILEDEX.WinCEControls.CheckBoxSound cbLockAnalysisPositions;
        private MILEDEX.WinCEControls.TransparentPanel transparentPanel3;
        private MILEDEX.WinCEControls.CheckBoxSound checkBoxSound;
        private MILEDEX.WinCEControls.CheckBoxSound cbOutsideNormalIntervalIndicator;
        private MILEDEX.WinCEControls.CheckBoxSound cbTrendReminder;
        private MILEDEX.WinCEControls.TransparentPanel transparentPanelSoundChoices;
        private MILEDEX.WinCEControls.RadioButtonSound radioButtonSoundMenuPopSound;
        private MILEDEX.WinCEControls.RadioButtonSound radioButtonSoundMenuSelSound;
        private System.Windows.Forms.TabPage tabPageNetwork;
        private MILEDEX.WinCEControls.TransparentPanel transparentPanel16;
        internal MILEDEX.WinCEControls.SIPTextBox tbNetworkStorage;
        internal MILEDEX.WinCEControls.CheckBoxSound cbNetworkStorage;
        internal MILEDEX.WinCEControls.CheckBoxSound checkBoxSendLog;
        internal MILEDEX.WinCEControls.TransparentPanel panelRemoteLogHost;
        private System.Windows.Forms.Label lblLocalLogPort;
        private System.Windows.Forms.Label label6;
        internal MILEDEX.WinCEControls.SIPNumericBox sipTextBoxRemoteLogPort;
        internal MILEDEX.WinCEControls.SIPTextBox sipTextBoxRemoteLogHost;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label labelIP;
        private MILEDEX.WinCEControls.TransparentPanel panelRemoteDataHost;
        private System.Windows.Forms.Label lblLocalDataPort;
        private System.Windows.Forms.Label label5;
        internal MILEDEX.WinCEControls.SIPNumericBox sipTextBoxRemoteDataPort;
        internal MILEDEX.WinCEControls.SIPTextBox sipTextBoxRemoteDataHost;
        private System.Windows.Forms.Label label1;
        private MILEDEX.WinCEControls.RadioButtonSound rbXML;
        private System.Windows.Forms.Label label8;
        private MILEDEX.WinCEControls.RadioButtonSound rbMiledexExt;
        private MILEDEX.WinCEControls.RadioButtonSound rbASTM;
        internal MILEDEX.WinCEControls.CheckBoxSound checkBoxSendData;
        private System.Windows.Forms.TabPage tabPageSDCard;
        private MILEDEX.WinCEControls.TransparentPanel transparentPanel17;
        private MILEDEX.WinCEControls.ColoredButton coloredButtonStoreSettings;
        private MILEDEX.WinCEControls.ColoredButton coloredButtonLoadSettings;
        private System.Windows.Forms.Label labelStoreOnSD;
        private System.Windows.Forms.Panel panelLanguages;
        private System.Windows.Forms.RadioButton radioButtonDE;
        private System.Windows.Forms.RadioButton radioButtonDEAT;
        private System.Windows.Forms.RadioButton radioButtonDELU;
        private System.Windows.Forms.RadioButton radioButtonES;
        private System.Windows.Forms.RadioButton radioButtonFR;
        private System.Windows.Forms.RadioButton radioButtonIT;
        private System.Windows.Forms.RadioButton radioButtonDK;
        private System.Windows.Forms.RadioButton radioButtonNL;
        private System.Windows.Forms.RadioButton radioButtonSV;
        private System.Windows.Forms.RadioButton radioButtonEN;
        private System.Windows.Forms.Panel panelApplications;
        private System.Windows.Forms.ComboBox comboBoxApplications;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label labelLoadFromSD;
        private MILEDEX.WinCEControls.TransparentPanel transparentPanelMountSD;
        private System.Windows.Forms.Label labelEnterSD;
        private System.Windows.Forms.TabPage tabPageVialType;
        private MILEDEX.WinCEControls.TransparentPanel transparentPanel1;
        private MILEDEX.WinCEControls.VialIndicator viMicrovial;
        private MILEDEX.WinCEControls.TransparentLabel transparentLabel6;
        private MILEDEX.WinCEControls.SIPNumUpDown udMultipleSampleInjections;
        private MILEDEX.WinCEControls.TransparentPanel transparentPanel7;
        private MILEDEX.WinCEControls.TransparentPanel transparentPanel13;
        private MILEDEX.WinCEControls.VialIndicator viETH;
        private MILEDEX.WinCEControls.VialIndicator viChromacol;
        private MILEDEX.WinCEControls.TransparentLabel lblETH;
        private MILEDEX.WinCEControls.TransparentLabel lblChromacol;
        private MILEDEX.WinCEControls.TransparentLabel lblMicrovial;
        private MILEDEX.WinCEControls.TransparentLabel transparentLabel4;
        private MILEDEX.WinCEControls.CheckBoxSound cbUseVialID;
        private MILEDEX.WinCEControls.CheckBoxSound cbMultipleSampleInjections;
        private MILEDEX.WinCEControls.TransparentLabel transparentLabel20;
        private MILEDEX.WinCEControls.RadioButtonSound rbAnalysisOrderTime;
        private MILEDEX.WinCEControls.RadioButtonSound rbAnalysisOrderNormal;
        private MILEDEX.WinCEControls.RadioButtonSound rbAnalysisOrderRandom;
        private System.Windows.Forms.TabPage tabPageQA;
        private MILEDEX.WinCEControls.TransparentPanel transparentPanel18;
        private MILEDEX.WinCEControls.SIPNumUpDown udCalibrationinterval;
        private MILEDEX.WinCEControls.TransparentLabel transparentLabel12;
        private MILEDEX.WinCEControls.TransparentLabel transparentLabel10;
        private MILEDEX.WinCEControls.ColoredButton btnRunAutoControlNow;
        private MILEDEX.WinCEControls.CheckBoxSound cbRunAfterCalibration;
        private MILEDEX.WinCEControls.TransparentLabel transparentLabel5;
        private MILEDEX.WinCEControls.CheckBoxSound cbRunAtReagentChange;
        private MILEDEX.WinCEControls.TransparentPanel pnlRunEveryXHour;
        private MILEDEX.WinCEControls.SIPNumUpDown udHours;
        private MILEDEX.WinCEControls.TransparentLabel lblHour;
        private MILEDEX.WinCEControls.TransparentLabel transparentLabel9;
        private FormInitial formInitial;
        private ParameterAnalyte[] parameterAnalyte;
        private ParameterCatheter[,] parameterCatheter;
        internal System.Collections.ArrayList printStrings;
        private string selectedSubDir = "";
        private string ClickFile;
        private string PATIENT_DATA_DEVICE = "";
        private string PATIENT_DATA_DIR = "";
        private bool isReturnDirty, isPrepared, settingAttribute, temporaryCLIAOpened, catheterAddedOrDeleted, MinMaxFieldsChanged;
        private bool RemoteHostChanged, RemoteLogChanged, RemoteProtocolChanged;
        private bool InitialSoundSetting;
        private string remoteClient;
        private int port;
        private MILEDEX.ViewLibrary.Enumerations.ExportProtocolEnum eProt;
        /// <summary>
        /// Holds the last result of StopClose so that a call with a null box can report it without
        /// reading the boxes again.
        /// </summary>
        private bool _stopClose = false;

        public FormRennodexParameters(FormInitial aFormInitial)
        {
            InitializeComponent();
            formInitial = aFormInitial;
            // InitializeComponent leaves these combos empty: the print hours (12 of them with AM/PM,
            // index 0 being 12), the minutes in steps of 5 (PopulateFields selects minutes / 5) and
            // the time scales in the order PopulateFields and SetRennodexParameters use.
            int hours = FormInitial.theAMstring == "" ? 24 : 12;
            for (int h = 0; h < hours; h++)
                comboBoxSoundDailyPrintTimeHour.Items.Add(hours == 12 && h == 0 ? "12" : h.ToString("00"));
            for (int m = 0; m < 60; m += 5)
                comboBoxSoundDailyPrintTimeMinute.Items.Add(m.ToString("00"));
            cbTimeScale.Items.AddRange(new object[] { "2 h", "6 h", "12 h", "24 h", "48 h" });
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Decides whether leaving the dialog must be blocked because a minimum is not below its
        /// maximum (as 024's copy does). With a null box it returns the result of the last check.
        /// With doSetAttributes a bad pair blocks only if the box just edited belongs to it.
        /// </summary>
        private bool StopClose(SIPNumericBox snb, bool doSetAttributes)
        {
            if (snb == null)
                return _stopClose;
            _stopClose = false;
            if (sipNumericBoxYMin.Value >= sipNumericBoxYMax.Value)
                _stopClose |= !doSetAttributes || snb == sipNumericBoxYMax || snb == sipNumericBoxYMin;
            if (sipNumericBoxNormalIntervalMin.Value > sipNumericBoxNormalIntervalMax.Value)
                _stopClose |= !doSetAttributes || snb == sipNumericBoxNormalIntervalMax || snb == sipNumericBoxNormalIntervalMin;
            return _stopClose;
        }

        /// <summary>
        /// The data and the log connection each take the port and the port + 1 (see DataPortChanged):
        /// with both sent, the two pairs must not overlap. Reports it and returns true when they do.
        /// </summary>
        private bool ConflictingPortNumber()
        {
            int dataPort, logPort;
            if (!checkBoxSendData.Checked || !checkBoxSendLog.Checked
                || !int.TryParse(sipTextBoxRemoteDataPort.Text, out dataPort) || !int.TryParse(sipTextBoxRemoteLogPort.Text, out logPort)
                || Math.Abs(dataPort - logPort) > 1)
                return false;
            SetSettingsTab(SettingsTabs.Network);
            MILEDEX.Common.FormYesNo.ShowDialog(string.Format("Port {0} (+1) and port {1} (+1) overlap.", dataPort, logPort));
            return true;
        }

        public void SetLabel()
        {
        }

        public void UseSIP(bool useSIP)
        {
        }
    }
}
