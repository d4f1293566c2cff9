/*
 * Builds the nine-tab settings form from localized resources and wires up its event handlers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using MILEDEX.WinCEControls;

namespace MILEDEX.UserGUI
{
	public partial class FormRennodexParameters : FormWithTryAction, IForscusForms
	{
        /// <summary>
        /// Layout stays suspended while every control is added and configured, and the form itself
        /// resumes last.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormRennodexParameters));
            imageList1 = new System.Windows.Forms.ImageList(components);
            coloredButtonReturn = new MILEDEX.WinCEControls.ColoredButton();
            tabControl1 = new MILEDEX.WinCEControls.TabControlSound();
            tabPageScaling = new System.Windows.Forms.TabPage();
            transparentPanel9 = new MILEDEX.WinCEControls.TransparentPanel();
            lblInstruction = new System.Windows.Forms.Label();
            transparentLabel3 = new MILEDEX.WinCEControls.TransparentLabel();
            transparentPanel2 = new MILEDEX.WinCEControls.TransparentPanel();
            lblAutomaticDecimalExample = new System.Windows.Forms.Label();
            pnlDecimalPlaces = new System.Windows.Forms.Panel();
            lblDecimalExample = new System.Windows.Forms.Label();
            lblDecimalPlaces = new System.Windows.Forms.Label();
            cboxDecimalPlaces = new FenmeLia.ComboBoxMH(components);
            checkboxAutomaticDecimals = new MILEDEX.WinCEControls.CheckBoxSound();
            cbTimeScale = new FenmeLia.ComboBoxMH(components);
            comboBoxCatheters = new FenmeLia.ComboBoxMH(components);
            comboBoxAnalytes = new FenmeLia.ComboBoxMH(components);
            panelNormalInterval = new MILEDEX.WinCEControls.TransparentPanel();
            sipNumericBoxNormalIntervalMax = new MILEDEX.WinCEControls.SIPNumericBox();
            sipNumericBoxNormalIntervalMin = new MILEDEX.WinCEControls.SIPNumericBox();
            sipNumericBoxYMin = new MILEDEX.WinCEControls.SIPNumericBox();
            sipNumericBoxYMax = new MILEDEX.WinCEControls.SIPNumericBox();
            labelNormalIntervalMin = new System.Windows.Forms.Label();
            labelNormalIntervalMax = new System.Windows.Forms.Label();
            checkBoxUseNormalInterval = new MILEDEX.WinCEControls.CheckBoxSound();
            labelAnalyte = new System.Windows.Forms.Label();
            labelCatheter = new System.Windows.Forms.Label();
            coloredButtonPrint = new MILEDEX.WinCEControls.ColoredButton();
            label9 = new System.Windows.Forms.Label();
            labelYMin = new System.Windows.Forms.Label();
            labelYMax = new System.Windows.Forms.Label();
            labelYMinUnit = new System.Windows.Forms.Label();
            labelYMaxUnit = new System.Windows.Forms.Label();
            labelYAxisScale = new System.Windows.Forms.Label();
            tabPageUnits = new System.Windows.Forms.TabPage();
            transparentPanel4 = new MILEDEX.WinCEControls.TransparentPanel();
            comboBoxSoundUnit = new FenmeLia.ComboBoxMH(components);
            listBoxAnalytes = new MILEDEX.WinCEControls.ListBoxOwnerDrawn();
            label2 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            tabPageCatheters = new System.Windows.Forms.TabPage();
            transparentPanel5 = new MILEDEX.WinCEControls.TransparentPanel();
            listBoxCatheterLocations = new MILEDEX.WinCEControls.ListBoxOwnerDrawn();
            sipTextBoxEdit = new MILEDEX.WinCEControls.SIPTextBox();
            coloredButtonAdd = new MILEDEX.WinCEControls.ColoredButton();
            coloredButtonDelete = new MILEDEX.WinCEControls.ColoredButton();
            tabPagePrinting = new System.Windows.Forms.TabPage();
            transparentPanel10 = new MILEDEX.WinCEControls.TransparentPanel();
            comboBoxSoundDailyPrintTimeMinute = new FenmeLia.ComboBoxMH(components);
            comboBoxSoundDailyPrintTimeHour = new FenmeLia.ComboBoxMH(components);
            transparentPanel11 = new MILEDEX.WinCEControls.TransparentPanel();
            checkBoxSoundAutomaticPrintOut = new MILEDEX.WinCEControls.CheckBoxSound();
            coloredButtonPrintAll = new MILEDEX.WinCEControls.ColoredButton();
            transparentLabel8 = new MILEDEX.WinCEControls.TransparentLabel();
            transparentLabel7 = new MILEDEX.WinCEControls.TransparentLabel();
            transparentLabel2 = new MILEDEX.WinCEControls.TransparentLabel();
            rbPM = new System.Windows.Forms.RadioButton();
            rbAM = new System.Windows.Forms.RadioButton();
            cboxAsCSV = new MILEDEX.WinCEControls.CheckBoxSound();
            tabPageSound = new System.Windows.Forms.TabPage();
            transparentPanel12 = new MILEDEX.WinCEControls.TransparentPanel();
            transparentPanel15 = new MILEDEX.WinCEControls.TransparentPanel();
            cbUseSIP = new MILEDEX.WinCEControls.CheckBoxSound();
            panelBrightness = new System.Windows.Forms.Panel();
            hScrollBarBrightness = new System.Windows.Forms.HScrollBar();
            checkBoxShowBrightnessIcon = new MILEDEX.WinCEControls.CheckBoxSound();
            lblBrightness = new System.Windows.Forms.Label();
            coloredButtonLight = new MILEDEX.WinCEControls.ColoredButton();
            coloredButtonDark = new MILEDEX.WinCEControls.ColoredButton();
            hScrollBarVolume = new System.Windows.Forms.HScrollBar();
            lblVolume = new System.Windows.Forms.Label();
            cbLockAnalysisPositions = new MILEDEX.WinCEControls.CheckBoxSound();
            transparentPanel3 = new MILEDEX.WinCEControls.TransparentPanel();
            checkBoxSound = new MILEDEX.WinCEControls.CheckBoxSound();
            cbOutsideNormalIntervalIndicator = new MILEDEX.WinCEControls.CheckBoxSound();
            cbTrendReminder = new MILEDEX.WinCEControls.CheckBoxSound();
            transparentPanelSoundChoices = new MILEDEX.WinCEControls.TransparentPanel();
            radioButtonSoundMenuPopSound = new MILEDEX.WinCEControls.RadioButtonSound();
            radioButtonSoundMenuSelSound = new MILEDEX.WinCEControls.RadioButtonSound();
            tabPageNetwork = new System.Windows.Forms.TabPage();
            transparentPanel16 = new MILEDEX.WinCEControls.TransparentPanel();
            tbNetworkStorage = new MILEDEX.WinCEControls.SIPTextBox();
            cbNetworkStorage = new MILEDEX.WinCEControls.CheckBoxSound();
            checkBoxSendLog = new MILEDEX.WinCEControls.CheckBoxSound();
            panelRemoteLogHost = new MILEDEX.WinCEControls.TransparentPanel();
            lblLocalLogPort = new System.Windows.Forms.Label();
            label6 = new System.Windows.Forms.Label();
            sipTextBoxRemoteLogPort = new MILEDEX.WinCEControls.SIPNumericBox();
            sipTextBoxRemoteLogHost = new MILEDEX.WinCEControls.SIPTextBox();
            label3 = new System.Windows.Forms.Label();
            labelIP = new System.Windows.Forms.Label();
            panelRemoteDataHost = new MILEDEX.WinCEControls.TransparentPanel();
            lblLocalDataPort = new System.Windows.Forms.Label();
            label5 = new System.Windows.Forms.Label();
            sipTextBoxRemoteDataPort = new MILEDEX.WinCEControls.SIPNumericBox();
            sipTextBoxRemoteDataHost = new MILEDEX.WinCEControls.SIPTextBox();
            label1 = new System.Windows.Forms.Label();
            rbXML = new MILEDEX.WinCEControls.RadioButtonSound();
            label8 = new System.Windows.Forms.Label();
            rbMiledexExt = new MILEDEX.WinCEControls.RadioButtonSound();
            rbASTM = new MILEDEX.WinCEControls.RadioButtonSound();
            checkBoxSendData = new MILEDEX.WinCEControls.CheckBoxSound();
            tabPageSDCard = new System.Windows.Forms.TabPage();
            transparentPanel17 = new MILEDEX.WinCEControls.TransparentPanel();
            coloredButtonStoreSettings = new MILEDEX.WinCEControls.ColoredButton();
            coloredButtonLoadSettings = new MILEDEX.WinCEControls.ColoredButton();
            labelStoreOnSD = new System.Windows.Forms.Label();
            panelLanguages = new System.Windows.Forms.Panel();
            radioButtonDE = new System.Windows.Forms.RadioButton();
            radioButtonDEAT = new System.Windows.Forms.RadioButton();
            radioButtonDELU = new System.Windows.Forms.RadioButton();
            radioButtonES = new System.Windows.Forms.RadioButton();
            radioButtonFR = new System.Windows.Forms.RadioButton();
            radioButtonIT = new System.Windows.Forms.RadioButton();
            radioButtonDK = new System.Windows.Forms.RadioButton();
            radioButtonNL = new System.Windows.Forms.RadioButton();
            radioButtonSV = new System.Windows.Forms.RadioButton();
            radioButtonEN = new System.Windows.Forms.RadioButton();
            panelApplications = new System.Windows.Forms.Panel();
            comboBoxApplications = new System.Windows.Forms.ComboBox();
            label7 = new System.Windows.Forms.Label();
            labelLoadFromSD = new System.Windows.Forms.Label();
            transparentPanelMountSD = new MILEDEX.WinCEControls.TransparentPanel();
            labelEnterSD = new System.Windows.Forms.Label();
            tabPageVialType = new System.Windows.Forms.TabPage();
            transparentPanel1 = new MILEDEX.WinCEControls.TransparentPanel();
            viMicrovial = new MILEDEX.WinCEControls.VialIndicator();
            transparentLabel6 = new MILEDEX.WinCEControls.TransparentLabel();
            udMultipleSampleInjections = new MILEDEX.WinCEControls.SIPNumUpDown();
            transparentPanel7 = new MILEDEX.WinCEControls.TransparentPanel();
            transparentPanel13 = new MILEDEX.WinCEControls.TransparentPanel();
            viETH = new MILEDEX.WinCEControls.VialIndicator();
            viChromacol = new MILEDEX.WinCEControls.VialIndicator();
            lblETH = new MILEDEX.WinCEControls.TransparentLabel();
            lblChromacol = new MILEDEX.WinCEControls.TransparentLabel();
            lblMicrovial = new MILEDEX.WinCEControls.TransparentLabel();
            transparentLabel4 = new MILEDEX.WinCEControls.TransparentLabel();
            cbUseVialID = new MILEDEX.WinCEControls.CheckBoxSound();
            cbMultipleSampleInjections = new MILEDEX.WinCEControls.CheckBoxSound();
            transparentLabel20 = new MILEDEX.WinCEControls.TransparentLabel();
            rbAnalysisOrderTime = new MILEDEX.WinCEControls.RadioButtonSound();
            rbAnalysisOrderNormal = new MILEDEX.WinCEControls.RadioButtonSound();
            rbAnalysisOrderRandom = new MILEDEX.WinCEControls.RadioButtonSound();
            tabPageQA = new System.Windows.Forms.TabPage();
            transparentPanel18 = new MILEDEX.WinCEControls.TransparentPanel();
            udCalibrationinterval = new MILEDEX.WinCEControls.SIPNumUpDown();
            transparentLabel12 = new MILEDEX.WinCEControls.TransparentLabel();
            transparentLabel10 = new MILEDEX.WinCEControls.TransparentLabel();
            btnRunAutoControlNow = new MILEDEX.WinCEControls.ColoredButton();
            cbRunAfterCalibration = new MILEDEX.WinCEControls.CheckBoxSound();
            transparentLabel5 = new MILEDEX.WinCEControls.TransparentLabel();
            cbRunAtReagentChange = new MILEDEX.WinCEControls.CheckBoxSound();
            pnlRunEveryXHour = new MILEDEX.WinCEControls.TransparentPanel();
            udHours = new MILEDEX.WinCEControls.SIPNumUpDown();
            lblHour = new MILEDEX.WinCEControls.TransparentLabel();
            transparentLabel9 = new MILEDEX.WinCEControls.TransparentLabel();
            tabControl1.SuspendLayout();
            tabPageScaling.SuspendLayout();
            transparentPanel9.SuspendLayout();
            transparentPanel2.SuspendLayout();
            pnlDecimalPlaces.SuspendLayout();
            panelNormalInterval.SuspendLayout();
            tabPageUnits.SuspendLayout();
            transparentPanel4.SuspendLayout();
            tabPageCatheters.SuspendLayout();
            transparentPanel5.SuspendLayout();
            tabPagePrinting.SuspendLayout();
            transparentPanel10.SuspendLayout();
            tabPageSound.SuspendLayout();
            transparentPanel15.SuspendLayout();
            panelBrightness.SuspendLayout();
            transparentPanelSoundChoices.SuspendLayout();
            tabPageNetwork.SuspendLayout();
            transparentPanel16.SuspendLayout();
            panelRemoteLogHost.SuspendLayout();
            panelRemoteDataHost.SuspendLayout();
            tabPageSDCard.SuspendLayout();
            transparentPanel17.SuspendLayout();
            panelLanguages.SuspendLayout();
            panelApplications.SuspendLayout();
            transparentPanelMountSD.SuspendLayout();
            tabPageVialType.SuspendLayout();
            transparentPanel1.SuspendLayout();
            tabPageQA.SuspendLayout();
            transparentPanel18.SuspendLayout();
            pnlRunEveryXHour.SuspendLayout();
            SuspendLayout();
            // 
            // imageList1
            // 
            imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            imageList1.TransparentColor = System.Drawing.Color.Transparent;
            imageList1.Images.SetKeyName(0, "NoVial.bmp");
            imageList1.Images.SetKeyName(1, "Vial.bmp");
            imageList1.Images.SetKeyName(2, "AnalyzedVial.bmp");
            imageList1.Images.SetKeyName(3, "VialNotAvailable.bmp");
            imageList1.Images.SetKeyName(4, "PreClinical Vial.bmp");
            imageList1.Images.SetKeyName(5, "PreClinical AnalyzedVial.bmp");
            imageList1.Images.SetKeyName(6, "PreClinical VialNotAvailable.bmp");
            imageList1.Images.SetKeyName(7, "ETH Vial.bmp");
            imageList1.Images.SetKeyName(8, "ETH AnalyzedVial.bmp");
            imageList1.Images.SetKeyName(9, "ETH VialNotAvailable.bmp");
            // 
            // coloredButtonReturn
            // 
            resources.ApplyResources(coloredButtonReturn, "coloredButtonReturn");
            coloredButtonReturn.BackColor = System.Drawing.Color.FromArgb(153, 204, 153);
            coloredButtonReturn.BackColorControl = null;
            coloredButtonReturn.Blink = 0;
            coloredButtonReturn.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            coloredButtonReturn.LastControl = null;
            coloredButtonReturn.MultipleLines = false;
            coloredButtonReturn.Name = "coloredButtonReturn";
            coloredButtonReturn.NextControl = null;
            coloredButtonReturn.NormalImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonReturn.NormalImage")));
            coloredButtonReturn.PressedImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonReturn.PressedImage")));
            coloredButtonReturn.RepeatKey = false;
            coloredButtonReturn.TabStop = false;
            coloredButtonReturn.Transparent = true;
            coloredButtonReturn.Type = MILEDEX.WinCEControls.KeyType.OK;
            coloredButtonReturn.Click += new System.EventHandler(coloredButtonReturn_Click);
            // 
            // tabControl1
            // 
            resources.ApplyResources(tabControl1, "tabControl1");
            tabControl1.Controls.Add(tabPageScaling);
            tabControl1.Controls.Add(tabPageUnits);
            tabControl1.Controls.Add(tabPageCatheters);
            tabControl1.Controls.Add(tabPagePrinting);
            tabControl1.Controls.Add(tabPageSound);
            tabControl1.Controls.Add(tabPageNetwork);
            tabControl1.Controls.Add(tabPageSDCard);
            tabControl1.Controls.Add(tabPageVialType);
            tabControl1.Controls.Add(tabPageQA);
            tabControl1.Name = "tabControl1";
            tabControl1.SelectedIndex = 0;
            tabControl1.SelectedIndexChanged += new System.EventHandler(tabControl1_SelectedIndexChanged);
            // 
            // tabPageScaling
            // 
            resources.ApplyResources(tabPageScaling, "tabPageScaling");
            tabPageScaling.Controls.Add(transparentPanel9);
            tabPageScaling.Controls.Add(transparentPanel2);
            tabPageScaling.Name = "tabPageScaling";
            // 
            // transparentPanel9
            // 
            resources.ApplyResources(transparentPanel9, "transparentPanel9");
            transparentPanel9.BackColor = System.Drawing.Color.FromArgb(248, 248, 248);
            transparentPanel9.Controls.Add(lblInstruction);
            transparentPanel9.Controls.Add(transparentLabel3);
            transparentPanel9.Frame = MILEDEX.WinCEControls.FrameType.Box;
            transparentPanel9.Framed = true;
            transparentPanel9.Name = "transparentPanel9";
            transparentPanel9.PenColor = System.Drawing.Color.FromArgb(178, 178, 178);
            transparentPanel9.Transparent = false;
            // 
            // lblInstruction
            // 
            resources.ApplyResources(lblInstruction, "lblInstruction");
            lblInstruction.Name = "lblInstruction";
            // 
            // transparentLabel3
            // 
            resources.ApplyResources(transparentLabel3, "transparentLabel3");
            transparentLabel3.BackColor = System.Drawing.Color.FromArgb(248, 248, 248);
            transparentLabel3.Blink = 0;
            transparentLabel3.FrameColor = System.Drawing.Color.Black;
            transparentLabel3.Framed = false;
            transparentLabel3.Name = "transparentLabel3";
            transparentLabel3.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            transparentLabel3.Transparent = false;
            // 
            // transparentPanel2
            // 
            resources.ApplyResources(transparentPanel2, "transparentPanel2");
            transparentPanel2.BackColor = System.Drawing.Color.FromArgb(234, 234, 234);
            transparentPanel2.Controls.Add(lblAutomaticDecimalExample);
            transparentPanel2.Controls.Add(pnlDecimalPlaces);
            transparentPanel2.Controls.Add(checkboxAutomaticDecimals);
            transparentPanel2.Controls.Add(cbTimeScale);
            transparentPanel2.Controls.Add(comboBoxCatheters);
            transparentPanel2.Controls.Add(comboBoxAnalytes);
            transparentPanel2.Controls.Add(panelNormalInterval);
            transparentPanel2.Controls.Add(checkBoxUseNormalInterval);
            transparentPanel2.Controls.Add(labelAnalyte);
            transparentPanel2.Controls.Add(labelCatheter);
            transparentPanel2.Controls.Add(coloredButtonPrint);
            transparentPanel2.Controls.Add(label9);
            transparentPanel2.Controls.Add(sipNumericBoxYMin);
            transparentPanel2.Controls.Add(sipNumericBoxYMax);
            transparentPanel2.Controls.Add(labelYMin);
            transparentPanel2.Controls.Add(labelYMax);
            transparentPanel2.Controls.Add(labelYMinUnit);
            transparentPanel2.Controls.Add(labelYMaxUnit);
            transparentPanel2.Controls.Add(labelYAxisScale);
            transparentPanel2.Frame = MILEDEX.WinCEControls.FrameType.Box;
            transparentPanel2.Framed = false;
            transparentPanel2.Name = "transparentPanel2";
            transparentPanel2.PenColor = System.Drawing.Color.Black;
            transparentPanel2.Transparent = false;
            // 
            // lblAutomaticDecimalExample
            // 
            resources.ApplyResources(lblAutomaticDecimalExample, "lblAutomaticDecimalExample");
            lblAutomaticDecimalExample.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            lblAutomaticDecimalExample.Name = "lblAutomaticDecimalExample";
            // 
            // pnlDecimalPlaces
            // 
            resources.ApplyResources(pnlDecimalPlaces, "pnlDecimalPlaces");
            pnlDecimalPlaces.BackColor = System.Drawing.Color.FromArgb(248, 248, 248);
            pnlDecimalPlaces.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            pnlDecimalPlaces.Controls.Add(lblDecimalExample);
            pnlDecimalPlaces.Controls.Add(lblDecimalPlaces);
            pnlDecimalPlaces.Controls.Add(cboxDecimalPlaces);
            pnlDecimalPlaces.Name = "pnlDecimalPlaces";
            // 
            // lblDecimalExample
            // 
            resources.ApplyResources(lblDecimalExample, "lblDecimalExample");
            lblDecimalExample.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            lblDecimalExample.Name = "lblDecimalExample";
            // 
            // lblDecimalPlaces
            // 
            resources.ApplyResources(lblDecimalPlaces, "lblDecimalPlaces");
            lblDecimalPlaces.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            lblDecimalPlaces.Name = "lblDecimalPlaces";
            // 
            // cboxDecimalPlaces
            // 
            resources.ApplyResources(cboxDecimalPlaces, "cboxDecimalPlaces");
            cboxDecimalPlaces.BorderColor = System.Drawing.Color.Black;
            cboxDecimalPlaces.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            cboxDecimalPlaces.DownArrow = true;
            cboxDecimalPlaces.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cboxDecimalPlaces.FormattingEnabled = true;
            cboxDecimalPlaces.Indicator = MILEDEX.WinCEControls.IndicatorEnum.None;
            cboxDecimalPlaces.Items.AddRange(new object[] {
            resources.GetString("cboxDecimalPlaces.Items"),
            resources.GetString("cboxDecimalPlaces.Items1"),
            resources.GetString("cboxDecimalPlaces.Items2"),
            resources.GetString("cboxDecimalPlaces.Items3"),
            resources.GetString("cboxDecimalPlaces.Items4"),
            resources.GetString("cboxDecimalPlaces.Items5"),
            resources.GetString("cboxDecimalPlaces.Items6")});
            cboxDecimalPlaces.MarkedIndex = -1;
            cboxDecimalPlaces.Name = "cboxDecimalPlaces";
            cboxDecimalPlaces.Silent = false;
            cboxDecimalPlaces.SelectedIndexChanged += new System.EventHandler(cboxDecimalPlaces_SelectedIndexChanged);
            // 
            // checkboxAutomaticDecimals
            // 
            resources.ApplyResources(checkboxAutomaticDecimals, "checkboxAutomaticDecimals");
            checkboxAutomaticDecimals.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            checkboxAutomaticDecimals.Name = "checkboxAutomaticDecimals";
            checkboxAutomaticDecimals.PenColor = System.Drawing.Color.FromArgb(57, 57, 57);
            checkboxAutomaticDecimals.Silent = false;
            checkboxAutomaticDecimals.CheckedChanged += new System.EventHandler(this.checkboxAutomaticDecimals_CheckedChanged);
            // 
            // cbTimeScale
            // 
            resources.ApplyResources(cbTimeScale, "cbTimeScale");
            cbTimeScale.BorderColor = System.Drawing.Color.Black;
            cbTimeScale.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            cbTimeScale.DownArrow = true;
            cbTimeScale.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbTimeScale.FormattingEnabled = true;
            cbTimeScale.Indicator = MILEDEX.WinCEControls.IndicatorEnum.None;
            cbTimeScale.MarkedIndex = -1;
            cbTimeScale.Name = "cbTimeScale";
            cbTimeScale.Silent = false;
            cbTimeScale.SelectedIndexChanged += new System.EventHandler(cbTimeScale_SelectedIndexChanged);
            // 
            // comboBoxCatheters
            // 
            resources.ApplyResources(comboBoxCatheters, "comboBoxCatheters");
            comboBoxCatheters.BorderColor = System.Drawing.Color.Black;
            comboBoxCatheters.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            comboBoxCatheters.DownArrow = true;
            comboBoxCatheters.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxCatheters.FormattingEnabled = true;
            comboBoxCatheters.Indicator = MILEDEX.WinCEControls.IndicatorEnum.None;
            comboBoxCatheters.MarkedIndex = -1;
            comboBoxCatheters.Name = "comboBoxCatheters";
            comboBoxCatheters.Silent = false;
            comboBoxCatheters.SelectedIndexChanged += new System.EventHandler(this.PopulateScalingFieldsOnFocus);
            // 
            // comboBoxAnalytes
            // 
            resources.ApplyResources(comboBoxAnalytes, "comboBoxAnalytes");
            comboBoxAnalytes.BorderColor = System.Drawing.Color.Black;
            comboBoxAnalytes.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            comboBoxAnalytes.DownArrow = true;
            comboBoxAnalytes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxAnalytes.FormattingEnabled = true;
            comboBoxAnalytes.Indicator = MILEDEX.WinCEControls.IndicatorEnum.None;
            comboBoxAnalytes.MarkedIndex = -1;
            comboBoxAnalytes.Name = "comboBoxAnalytes";
            comboBoxAnalytes.Silent = false;
            comboBoxAnalytes.SelectedIndexChanged += new System.EventHandler(comboBoxAnalytes_SelectedIndexChanged);
            // 
            // panelNormalInterval
            // 
            resources.ApplyResources(panelNormalInterval, "panelNormalInterval");
            panelNormalInterval.BackColor = System.Drawing.Color.FromArgb(248, 248, 248);
            panelNormalInterval.Controls.Add(sipNumericBoxNormalIntervalMax);
            panelNormalInterval.Controls.Add(sipNumericBoxNormalIntervalMin);
            panelNormalInterval.Controls.Add(labelNormalIntervalMin);
            panelNormalInterval.Controls.Add(labelNormalIntervalMax);
            panelNormalInterval.Frame = MILEDEX.WinCEControls.FrameType.Box;
            panelNormalInterval.Framed = true;
            panelNormalInterval.Name = "panelNormalInterval";
            panelNormalInterval.PenColor = System.Drawing.Color.Black;
            panelNormalInterval.Transparent = false;
            panelNormalInterval.GotFocus += new System.EventHandler(panelNormalInterval_GotFocus);
            // 
            // sipNumericBoxNormalIntervalMax
            // 
            sipNumericBoxNormalIntervalMax.AcceptsTab = true;
            resources.ApplyResources(sipNumericBoxNormalIntervalMax, "sipNumericBoxNormalIntervalMax");
            sipNumericBoxNormalIntervalMax.CassetteCodeScanProof = false;
            sipNumericBoxNormalIntervalMax.DiacriticCharacters = false;
            sipNumericBoxNormalIntervalMax.FolderProof = false;
            sipNumericBoxNormalIntervalMax.GreekCharacters = false;
            sipNumericBoxNormalIntervalMax.IntegerOnly = false;
            sipNumericBoxNormalIntervalMax.LastControl = null;
            sipNumericBoxNormalIntervalMax.Maximum = 100000D;
            sipNumericBoxNormalIntervalMax.Minimum = 0D;
            sipNumericBoxNormalIntervalMax.Name = "sipNumericBoxNormalIntervalMax";
            sipNumericBoxNormalIntervalMax.NextControl = sipNumericBoxNormalIntervalMin;
            sipNumericBoxNormalIntervalMax.Numeric = false;
            sipNumericBoxNormalIntervalMax.RollOver = false;
            sipNumericBoxNormalIntervalMax.RussianCharacters = false;
            sipNumericBoxNormalIntervalMax.UpperCase = false;
            sipNumericBoxNormalIntervalMax.Value = 123D;
            sipNumericBoxNormalIntervalMax.TextChanged += new System.EventHandler(SetDirtyOnEvent);
            sipNumericBoxNormalIntervalMax.GotFocus += new System.EventHandler(sipNumericBoxNormalIntervalMax_GotFocus);
            sipNumericBoxNormalIntervalMax.Leave += new System.EventHandler(sipNumericBoxNormalIntervalMax_Leave);
            sipNumericBoxNormalIntervalMax.LostFocus += new System.EventHandler(sipNumericBoxNormalIntervalMax_LostFocus);
            // 
            // sipNumericBoxNormalIntervalMin
            // 
            sipNumericBoxNormalIntervalMin.AcceptsTab = true;
            resources.ApplyResources(sipNumericBoxNormalIntervalMin, "sipNumericBoxNormalIntervalMin");
            sipNumericBoxNormalIntervalMin.CassetteCodeScanProof = false;
            sipNumericBoxNormalIntervalMin.DiacriticCharacters = false;
            sipNumericBoxNormalIntervalMin.FolderProof = false;
            sipNumericBoxNormalIntervalMin.GreekCharacters = false;
            sipNumericBoxNormalIntervalMin.IntegerOnly = false;
            sipNumericBoxNormalIntervalMin.LastControl = null;
            sipNumericBoxNormalIntervalMin.Maximum = 100000D;
            sipNumericBoxNormalIntervalMin.Minimum = 0D;
            sipNumericBoxNormalIntervalMin.Name = "sipNumericBoxNormalIntervalMin";
            sipNumericBoxNormalIntervalMin.NextControl = sipNumericBoxYMin;
            sipNumericBoxNormalIntervalMin.Numeric = false;
            sipNumericBoxNormalIntervalMin.RollOver = false;
            sipNumericBoxNormalIntervalMin.RussianCharacters = false;
            sipNumericBoxNormalIntervalMin.UpperCase = false;
            sipNumericBoxNormalIntervalMin.Value = 123D;
            sipNumericBoxNormalIntervalMin.TextChanged += new System.EventHandler(SetDirtyOnEvent);
            sipNumericBoxNormalIntervalMin.GotFocus += new System.EventHandler(sipNumericBoxNormalIntervalMin_GotFocus);
            sipNumericBoxNormalIntervalMin.Leave += new System.EventHandler(sipNumericBoxNormalIntervalMin_Leave);
            sipNumericBoxNormalIntervalMin.LostFocus += new System.EventHandler(sipNumericBoxNormalIntervalMin_LostFocus);
            // 
            // sipNumericBoxYMin
            // 
            sipNumericBoxYMin.AcceptsTab = true;
            resources.ApplyResources(sipNumericBoxYMin, "sipNumericBoxYMin");
            sipNumericBoxYMin.CassetteCodeScanProof = false;
            sipNumericBoxYMin.DiacriticCharacters = false;
            sipNumericBoxYMin.FolderProof = false;
            sipNumericBoxYMin.GreekCharacters = false;
            sipNumericBoxYMin.IntegerOnly = false;
            sipNumericBoxYMin.LastControl = null;
            sipNumericBoxYMin.Maximum = 99999D;
            sipNumericBoxYMin.Minimum = 0D;
            sipNumericBoxYMin.Name = "sipNumericBoxYMin";
            sipNumericBoxYMin.NextControl = sipNumericBoxYMax;
            sipNumericBoxYMin.Numeric = false;
            sipNumericBoxYMin.RollOver = false;
            sipNumericBoxYMin.RussianCharacters = false;
            sipNumericBoxYMin.UpperCase = false;
            sipNumericBoxYMin.Value = 123D;
            sipNumericBoxYMin.TextChanged += new System.EventHandler(SetDirtyOnEvent);
            sipNumericBoxYMin.GotFocus += new System.EventHandler(sipNumericBoxYMin_GotFocus);
            sipNumericBoxYMin.LostFocus += new System.EventHandler(sipNumericBoxYMin_LostFocus);
            sipNumericBoxYMin.Validating += new System.ComponentModel.CancelEventHandler(sipNumericBoxYMin_Validating);
            // 
            // sipNumericBoxYMax
            // 
            sipNumericBoxYMax.AcceptsTab = true;
            resources.ApplyResources(sipNumericBoxYMax, "sipNumericBoxYMax");
            sipNumericBoxYMax.CassetteCodeScanProof = false;
            sipNumericBoxYMax.DiacriticCharacters = false;
            sipNumericBoxYMax.FolderProof = false;
            sipNumericBoxYMax.GreekCharacters = false;
            sipNumericBoxYMax.IntegerOnly = false;
            sipNumericBoxYMax.LastControl = null;
            sipNumericBoxYMax.Maximum = 100000D;
            sipNumericBoxYMax.Minimum = 0D;
            sipNumericBoxYMax.Name = "sipNumericBoxYMax";
            sipNumericBoxYMax.NextControl = sipNumericBoxYMin;
            sipNumericBoxYMax.Numeric = false;
            sipNumericBoxYMax.RollOver = false;
            sipNumericBoxYMax.RussianCharacters = false;
            sipNumericBoxYMax.UpperCase = false;
            sipNumericBoxYMax.Value = 123D;
            sipNumericBoxYMax.TextChanged += new System.EventHandler(SetDirtyOnEvent);
            sipNumericBoxYMax.GotFocus += new System.EventHandler(sipNumericBoxYMax_GotFocus);
            sipNumericBoxYMax.LostFocus += new System.EventHandler(sipNumericBoxYMax_LostFocus);
            sipNumericBoxYMax.Validating += new System.ComponentModel.CancelEventHandler(sipNumericBoxYMax_Validating);
            // 
            // labelNormalIntervalMin
            // 
            resources.ApplyResources(labelNormalIntervalMin, "labelNormalIntervalMin");
            labelNormalIntervalMin.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            labelNormalIntervalMin.Name = "labelNormalIntervalMin";
            // 
            // labelNormalIntervalMax
            // 
            resources.ApplyResources(labelNormalIntervalMax, "labelNormalIntervalMax");
            labelNormalIntervalMax.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            labelNormalIntervalMax.Name = "labelNormalIntervalMax";
            // 
            // checkBoxUseNormalInterval
            // 
            resources.ApplyResources(checkBoxUseNormalInterval, "checkBoxUseNormalInterval");
            checkBoxUseNormalInterval.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            checkBoxUseNormalInterval.Name = "checkBoxUseNormalInterval";
            checkBoxUseNormalInterval.PenColor = System.Drawing.Color.FromArgb(57, 57, 57);
            checkBoxUseNormalInterval.Silent = false;
            checkBoxUseNormalInterval.CheckStateChanged += new System.EventHandler(this.checkBoxUseNormalInterval_CheckStateChanged);
            checkBoxUseNormalInterval.TextChanged += new System.EventHandler(SetDirtyOnEvent);
            checkBoxUseNormalInterval.Click += new System.EventHandler(this.checkBoxUseNormalInterval_Click);
            // 
            // labelAnalyte
            // 
            resources.ApplyResources(labelAnalyte, "labelAnalyte");
            labelAnalyte.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            labelAnalyte.Name = "labelAnalyte";
            labelAnalyte.ParentChanged += new System.EventHandler(this.labelAnalyte_ParentChanged);
            // 
            // labelCatheter
            // 
            resources.ApplyResources(labelCatheter, "labelCatheter");
            labelCatheter.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            labelCatheter.Name = "labelCatheter";
            // 
            // coloredButtonPrint
            // 
            resources.ApplyResources(coloredButtonPrint, "coloredButtonPrint");
            coloredButtonPrint.BackColor = System.Drawing.Color.FromArgb(153, 204, 153);
            coloredButtonPrint.BackColorControl = null;
            coloredButtonPrint.Blink = 0;
            coloredButtonPrint.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            coloredButtonPrint.LastControl = null;
            coloredButtonPrint.MultipleLines = true;
            coloredButtonPrint.Name = "coloredButtonPrint";
            coloredButtonPrint.NextControl = coloredButtonReturn;
            coloredButtonPrint.NormalImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonPrint.NormalImage")));
            coloredButtonPrint.PressedImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonPrint.PressedImage")));
            coloredButtonPrint.RepeatKey = false;
            coloredButtonPrint.TabStop = false;
            coloredButtonPrint.Transparent = true;
            coloredButtonPrint.Type = MILEDEX.WinCEControls.KeyType.Normal;
            coloredButtonPrint.Click += new System.EventHandler(coloredButtonPrint_Click);
            // 
            // label9
            // 
            resources.ApplyResources(label9, "label9");
            label9.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            label9.Name = "label9";
            // 
            // labelYMin
            // 
            resources.ApplyResources(labelYMin, "labelYMin");
            labelYMin.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            labelYMin.Name = "labelYMin";
            // 
            // labelYMax
            // 
            resources.ApplyResources(labelYMax, "labelYMax");
            labelYMax.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            labelYMax.Name = "labelYMax";
            // 
            // labelYMinUnit
            // 
            resources.ApplyResources(labelYMinUnit, "labelYMinUnit");
            labelYMinUnit.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            labelYMinUnit.Name = "labelYMinUnit";
            // 
            // labelYMaxUnit
            // 
            resources.ApplyResources(labelYMaxUnit, "labelYMaxUnit");
            labelYMaxUnit.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            labelYMaxUnit.Name = "labelYMaxUnit";
            // 
            // labelYAxisScale
            // 
            resources.ApplyResources(labelYAxisScale, "labelYAxisScale");
            labelYAxisScale.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            labelYAxisScale.Name = "labelYAxisScale";
            // 
            // tabPageUnits
            // 
            resources.ApplyResources(tabPageUnits, "tabPageUnits");
            tabPageUnits.Controls.Add(transparentPanel4);
            tabPageUnits.Name = "tabPageUnits";
            // 
            // transparentPanel4
            // 
            resources.ApplyResources(transparentPanel4, "transparentPanel4");
            transparentPanel4.BackColor = System.Drawing.Color.FromArgb(234, 234, 234);
            transparentPanel4.Controls.Add(comboBoxSoundUnit);
            transparentPanel4.Controls.Add(listBoxAnalytes);
            transparentPanel4.Controls.Add(label2);
            transparentPanel4.Controls.Add(label4);
            transparentPanel4.Frame = MILEDEX.WinCEControls.FrameType.Box;
            transparentPanel4.Framed = false;
            transparentPanel4.Name = "transparentPanel4";
            transparentPanel4.PenColor = System.Drawing.Color.Black;
            transparentPanel4.Transparent = false;
            // 
            // comboBoxSoundUnit
            // 
            resources.ApplyResources(comboBoxSoundUnit, "comboBoxSoundUnit");
            comboBoxSoundUnit.BorderColor = System.Drawing.Color.Black;
            comboBoxSoundUnit.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            comboBoxSoundUnit.DownArrow = true;
            comboBoxSoundUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxSoundUnit.FormattingEnabled = true;
            comboBoxSoundUnit.Indicator = MILEDEX.WinCEControls.IndicatorEnum.None;
            comboBoxSoundUnit.MarkedIndex = -1;
            comboBoxSoundUnit.Name = "comboBoxSoundUnit";
            comboBoxSoundUnit.Silent = false;
            comboBoxSoundUnit.SelectedIndexChanged += new System.EventHandler(comboBoxSoundUnit_SelectedIndexChanged);
            // 
            // listBoxAnalytes
            // 
            resources.ApplyResources(listBoxAnalytes, "listBoxAnalytes");
            listBoxAnalytes.BackColor = System.Drawing.Color.White;
            listBoxAnalytes.BorderColor = System.Drawing.Color.Black;
            listBoxAnalytes.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            listBoxAnalytes.ForeColor = System.Drawing.Color.Black;
            listBoxAnalytes.Indicator = MILEDEX.WinCEControls.IndicatorEnum.None;
            listBoxAnalytes.InhibitIndexChangeDelegate = false;
            listBoxAnalytes.LoosingFocus = false;
            listBoxAnalytes.MarkedIndex = -1;
            listBoxAnalytes.MaxShownItems = 9;
            listBoxAnalytes.Name = "listBoxAnalytes";
            listBoxAnalytes.OriginalWidth = 208;
            listBoxAnalytes.SelectedIndex = -1;
            listBoxAnalytes.Silent = false;
            listBoxAnalytes.SelectedIndexChanged += new System.EventHandler(listBoxAnalytes_SelectedIndexChanged);
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            label2.Name = "label2";
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            label4.Name = "label4";
            // 
            // tabPageCatheters
            // 
            resources.ApplyResources(tabPageCatheters, "tabPageCatheters");
            tabPageCatheters.Controls.Add(transparentPanel5);
            tabPageCatheters.Name = "tabPageCatheters";
            // 
            // transparentPanel5
            // 
            resources.ApplyResources(transparentPanel5, "transparentPanel5");
            transparentPanel5.BackColor = System.Drawing.Color.FromArgb(234, 234, 234);
            transparentPanel5.Controls.Add(listBoxCatheterLocations);
            transparentPanel5.Controls.Add(sipTextBoxEdit);
            transparentPanel5.Controls.Add(coloredButtonDelete);
            transparentPanel5.Controls.Add(coloredButtonAdd);
            transparentPanel5.Frame = MILEDEX.WinCEControls.FrameType.Box;
            transparentPanel5.Framed = false;
            transparentPanel5.Name = "transparentPanel5";
            transparentPanel5.PenColor = System.Drawing.Color.Black;
            transparentPanel5.Transparent = false;
            // 
            // listBoxCatheterLocations
            // 
            resources.ApplyResources(listBoxCatheterLocations, "listBoxCatheterLocations");
            listBoxCatheterLocations.BackColor = System.Drawing.Color.White;
            listBoxCatheterLocations.BorderColor = System.Drawing.Color.Black;
            listBoxCatheterLocations.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            listBoxCatheterLocations.ForeColor = System.Drawing.Color.Black;
            listBoxCatheterLocations.Indicator = MILEDEX.WinCEControls.IndicatorEnum.None;
            listBoxCatheterLocations.InhibitIndexChangeDelegate = false;
            listBoxCatheterLocations.LoosingFocus = false;
            listBoxCatheterLocations.MarkedIndex = -1;
            listBoxCatheterLocations.MaxShownItems = 12;
            listBoxCatheterLocations.Name = "listBoxCatheterLocations";
            listBoxCatheterLocations.OriginalWidth = 432;
            listBoxCatheterLocations.SelectedIndex = -1;
            listBoxCatheterLocations.Silent = false;
            listBoxCatheterLocations.SelectedIndexChanged += new System.EventHandler(listBoxCatheterLocations_SelectedIndexChanged);
            // 
            // sipTextBoxEdit
            // 
            sipTextBoxEdit.AcceptsTab = true;
            resources.ApplyResources(sipTextBoxEdit, "sipTextBoxEdit");
            sipTextBoxEdit.CassetteCodeScanProof = false;
            sipTextBoxEdit.DiacriticCharacters = true;
            sipTextBoxEdit.FolderProof = false;
            sipTextBoxEdit.GreekCharacters = false;
            sipTextBoxEdit.LastControl = null;
            sipTextBoxEdit.Name = "sipTextBoxEdit";
            sipTextBoxEdit.NextControl = coloredButtonAdd;
            sipTextBoxEdit.Numeric = false;
            sipTextBoxEdit.RussianCharacters = false;
            sipTextBoxEdit.UpperCase = false;
            sipTextBoxEdit.TextChanged += new System.EventHandler(sipTextBoxEdit_TextChanged);
            sipTextBoxEdit.GotFocus += new System.EventHandler(sipTextBoxEdit_GotFocus);
            // 
            // coloredButtonAdd
            // 
            resources.ApplyResources(coloredButtonAdd, "coloredButtonAdd");
            coloredButtonAdd.BackColor = System.Drawing.Color.FromArgb(153, 204, 153);
            coloredButtonAdd.BackColorControl = null;
            coloredButtonAdd.Blink = 0;
            coloredButtonAdd.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            coloredButtonAdd.LastControl = null;
            coloredButtonAdd.MultipleLines = false;
            coloredButtonAdd.Name = "coloredButtonAdd";
            coloredButtonAdd.NextControl = coloredButtonDelete;
            coloredButtonAdd.NormalImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonAdd.NormalImage")));
            coloredButtonAdd.PressedImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonAdd.PressedImage")));
            coloredButtonAdd.RepeatKey = false;
            coloredButtonAdd.Transparent = true;
            coloredButtonAdd.Type = MILEDEX.WinCEControls.KeyType.Normal;
            coloredButtonAdd.Click += new System.EventHandler(coloredButtonAdd_Click);
            // 
            // coloredButtonDelete
            // 
            resources.ApplyResources(coloredButtonDelete, "coloredButtonDelete");
            coloredButtonDelete.BackColor = System.Drawing.Color.FromArgb(153, 204, 153);
            coloredButtonDelete.BackColorControl = null;
            coloredButtonDelete.Blink = 0;
            coloredButtonDelete.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            coloredButtonDelete.LastControl = null;
            coloredButtonDelete.MultipleLines = false;
            coloredButtonDelete.Name = "coloredButtonDelete";
            coloredButtonDelete.NextControl = sipTextBoxEdit;
            coloredButtonDelete.NormalImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonDelete.NormalImage")));
            coloredButtonDelete.PressedImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonDelete.PressedImage")));
            coloredButtonDelete.RepeatKey = false;
            coloredButtonDelete.Transparent = true;
            coloredButtonDelete.Type = MILEDEX.WinCEControls.KeyType.Normal;
            coloredButtonDelete.Click += new System.EventHandler(coloredButtonDelete_Click);
            // 
            // tabPagePrinting
            // 
            resources.ApplyResources(tabPagePrinting, "tabPagePrinting");
            tabPagePrinting.Controls.Add(transparentPanel10);
            tabPagePrinting.Name = "tabPagePrinting";
            // 
            // transparentPanel10
            // 
            resources.ApplyResources(transparentPanel10, "transparentPanel10");
            transparentPanel10.BackColor = System.Drawing.Color.FromArgb(234, 234, 234);
            transparentPanel10.Controls.Add(comboBoxSoundDailyPrintTimeMinute);
            transparentPanel10.Controls.Add(comboBoxSoundDailyPrintTimeHour);
            transparentPanel10.Controls.Add(transparentPanel11);
            transparentPanel10.Controls.Add(checkBoxSoundAutomaticPrintOut);
            transparentPanel10.Controls.Add(coloredButtonPrintAll);
            transparentPanel10.Controls.Add(transparentLabel8);
            transparentPanel10.Controls.Add(transparentLabel7);
            transparentPanel10.Controls.Add(transparentLabel2);
            transparentPanel10.Controls.Add(rbPM);
            transparentPanel10.Controls.Add(rbAM);
            transparentPanel10.Controls.Add(cboxAsCSV);
            transparentPanel10.Frame = MILEDEX.WinCEControls.FrameType.Box;
            transparentPanel10.Framed = false;
            transparentPanel10.Name = "transparentPanel10";
            transparentPanel10.PenColor = System.Drawing.Color.Black;
            transparentPanel10.Transparent = false;
            // 
            // comboBoxSoundDailyPrintTimeMinute
            // 
            resources.ApplyResources(comboBoxSoundDailyPrintTimeMinute, "comboBoxSoundDailyPrintTimeMinute");
            comboBoxSoundDailyPrintTimeMinute.BorderColor = System.Drawing.Color.Black;
            comboBoxSoundDailyPrintTimeMinute.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            comboBoxSoundDailyPrintTimeMinute.DownArrow = true;
            comboBoxSoundDailyPrintTimeMinute.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxSoundDailyPrintTimeMinute.FormattingEnabled = true;
            comboBoxSoundDailyPrintTimeMinute.Indicator = MILEDEX.WinCEControls.IndicatorEnum.None;
            comboBoxSoundDailyPrintTimeMinute.MarkedIndex = -1;
            comboBoxSoundDailyPrintTimeMinute.Name = "comboBoxSoundDailyPrintTimeMinute";
            comboBoxSoundDailyPrintTimeMinute.Silent = false;
            comboBoxSoundDailyPrintTimeMinute.SelectedIndexChanged += new System.EventHandler(SetDirtyOnEvent);
            // 
            // comboBoxSoundDailyPrintTimeHour
            // 
            resources.ApplyResources(comboBoxSoundDailyPrintTimeHour, "comboBoxSoundDailyPrintTimeHour");
            comboBoxSoundDailyPrintTimeHour.BorderColor = System.Drawing.Color.Black;
            comboBoxSoundDailyPrintTimeHour.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            comboBoxSoundDailyPrintTimeHour.DownArrow = true;
            comboBoxSoundDailyPrintTimeHour.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxSoundDailyPrintTimeHour.FormattingEnabled = true;
            comboBoxSoundDailyPrintTimeHour.Indicator = MILEDEX.WinCEControls.IndicatorEnum.None;
            comboBoxSoundDailyPrintTimeHour.MarkedIndex = -1;
            comboBoxSoundDailyPrintTimeHour.Name = "comboBoxSoundDailyPrintTimeHour";
            comboBoxSoundDailyPrintTimeHour.Silent = false;
            comboBoxSoundDailyPrintTimeHour.SelectedIndexChanged += new System.EventHandler(SetDirtyOnEvent);
            // 
            // transparentPanel11
            // 
            resources.ApplyResources(transparentPanel11, "transparentPanel11");
            transparentPanel11.Frame = MILEDEX.WinCEControls.FrameType.Box;
            transparentPanel11.Framed = true;
            transparentPanel11.Name = "transparentPanel11";
            transparentPanel11.PenColor = System.Drawing.Color.FromArgb(178, 178, 178);
            transparentPanel11.Transparent = false;
            // 
            // checkBoxSoundAutomaticPrintOut
            // 
            resources.ApplyResources(checkBoxSoundAutomaticPrintOut, "checkBoxSoundAutomaticPrintOut");
            checkBoxSoundAutomaticPrintOut.Checked = true;
            checkBoxSoundAutomaticPrintOut.CheckState = System.Windows.Forms.CheckState.Checked;
            checkBoxSoundAutomaticPrintOut.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            checkBoxSoundAutomaticPrintOut.Name = "checkBoxSoundAutomaticPrintOut";
            checkBoxSoundAutomaticPrintOut.PenColor = System.Drawing.Color.FromArgb(57, 57, 57);
            checkBoxSoundAutomaticPrintOut.Silent = false;
            checkBoxSoundAutomaticPrintOut.CheckStateChanged += new System.EventHandler(this.checkBoxSoundAutomaticPrintOut_CheckStateChanged);
            // 
            // coloredButtonPrintAll
            // 
            resources.ApplyResources(coloredButtonPrintAll, "coloredButtonPrintAll");
            coloredButtonPrintAll.BackColor = System.Drawing.Color.FromArgb(153, 204, 153);
            coloredButtonPrintAll.BackColorControl = null;
            coloredButtonPrintAll.Blink = 0;
            coloredButtonPrintAll.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            coloredButtonPrintAll.LastControl = null;
            coloredButtonPrintAll.MultipleLines = true;
            coloredButtonPrintAll.Name = "coloredButtonPrintAll";
            coloredButtonPrintAll.NextControl = coloredButtonReturn;
            coloredButtonPrintAll.NormalImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonPrintAll.NormalImage")));
            coloredButtonPrintAll.PressedImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonPrintAll.PressedImage")));
            coloredButtonPrintAll.RepeatKey = false;
            coloredButtonPrintAll.Transparent = true;
            coloredButtonPrintAll.Type = MILEDEX.WinCEControls.KeyType.Normal;
            coloredButtonPrintAll.Click += new System.EventHandler(coloredButtonPrintAll_Click);
            // 
            // transparentLabel8
            // 
            resources.ApplyResources(transparentLabel8, "transparentLabel8");
            transparentLabel8.BackColor = System.Drawing.Color.FromArgb(234, 234, 234);
            transparentLabel8.Blink = 0;
            transparentLabel8.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            transparentLabel8.FrameColor = System.Drawing.Color.Black;
            transparentLabel8.Framed = false;
            transparentLabel8.Name = "transparentLabel8";
            transparentLabel8.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            transparentLabel8.Transparent = false;
            // 
            // transparentLabel7
            // 
            resources.ApplyResources(transparentLabel7, "transparentLabel7");
            transparentLabel7.BackColor = System.Drawing.Color.FromArgb(234, 234, 234);
            transparentLabel7.Blink = 0;
            transparentLabel7.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            transparentLabel7.FrameColor = System.Drawing.Color.Black;
            transparentLabel7.Framed = false;
            transparentLabel7.Name = "transparentLabel7";
            transparentLabel7.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            transparentLabel7.Transparent = false;
            // 
            // transparentLabel2
            // 
            resources.ApplyResources(transparentLabel2, "transparentLabel2");
            transparentLabel2.BackColor = System.Drawing.Color.FromArgb(234, 234, 234);
            transparentLabel2.Blink = 0;
            transparentLabel2.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            transparentLabel2.FrameColor = System.Drawing.Color.Black;
            transparentLabel2.Framed = false;
            transparentLabel2.Name = "transparentLabel2";
            transparentLabel2.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            transparentLabel2.Transparent = false;
            // 
            // rbPM
            // 
            resources.ApplyResources(rbPM, "rbPM");
            rbPM.Name = "rbPM";
            // 
            // rbAM
            // 
            resources.ApplyResources(rbAM, "rbAM");
            rbAM.Checked = true;
            rbAM.Name = "rbAM";
            rbAM.TabStop = true;
            // 
            // cboxAsCSV
            // 
            resources.ApplyResources(cboxAsCSV, "cboxAsCSV");
            cboxAsCSV.Checked = true;
            cboxAsCSV.CheckState = System.Windows.Forms.CheckState.Checked;
            cboxAsCSV.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            cboxAsCSV.Name = "cboxAsCSV";
            cboxAsCSV.PenColor = System.Drawing.Color.FromArgb(57, 57, 57);
            cboxAsCSV.Silent = false;
            cboxAsCSV.CheckedChanged += new System.EventHandler(cboxAsCSV_CheckedChanged);
            // 
            // tabPageSound
            // 
            resources.ApplyResources(tabPageSound, "tabPageSound");
            tabPageSound.Controls.Add(transparentPanel12);
            tabPageSound.Controls.Add(transparentPanel15);
            tabPageSound.Name = "tabPageSound";
            // 
            // transparentPanel12
            // 
            resources.ApplyResources(transparentPanel12, "transparentPanel12");
            transparentPanel12.Frame = MILEDEX.WinCEControls.FrameType.Box;
            transparentPanel12.Framed = true;
            transparentPanel12.Name = "transparentPanel12";
            transparentPanel12.PenColor = System.Drawing.Color.FromArgb(178, 178, 178);
            transparentPanel12.Transparent = false;
            // 
            // transparentPanel15
            // 
            resources.ApplyResources(transparentPanel15, "transparentPanel15");
            transparentPanel15.BackColor = System.Drawing.Color.FromArgb(234, 234, 234);
            transparentPanel15.Controls.Add(cbUseSIP);
            transparentPanel15.Controls.Add(panelBrightness);
            transparentPanel15.Controls.Add(hScrollBarVolume);
            transparentPanel15.Controls.Add(lblVolume);
            transparentPanel15.Controls.Add(cbLockAnalysisPositions);
            transparentPanel15.Controls.Add(transparentPanel3);
            transparentPanel15.Controls.Add(checkBoxSound);
            transparentPanel15.Controls.Add(cbOutsideNormalIntervalIndicator);
            transparentPanel15.Controls.Add(cbTrendReminder);
            transparentPanel15.Controls.Add(transparentPanelSoundChoices);
            transparentPanel15.Frame = MILEDEX.WinCEControls.FrameType.Box;
            transparentPanel15.Framed = false;
            transparentPanel15.Name = "transparentPanel15";
            transparentPanel15.PenColor = System.Drawing.Color.Black;
            transparentPanel15.Transparent = false;
            // 
            // cbUseSIP
            // 
            resources.ApplyResources(cbUseSIP, "cbUseSIP");
            cbUseSIP.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            cbUseSIP.Name = "cbUseSIP";
            cbUseSIP.PenColor = System.Drawing.Color.FromArgb(57, 57, 57);
            cbUseSIP.Silent = false;
            cbUseSIP.CheckStateChanged += new System.EventHandler(this.cbUseSIP_CheckStateChanged);
            // 
            // panelBrightness
            // 
            resources.ApplyResources(panelBrightness, "panelBrightness");
            panelBrightness.Controls.Add(hScrollBarBrightness);
            panelBrightness.Controls.Add(checkBoxShowBrightnessIcon);
            panelBrightness.Controls.Add(lblBrightness);
            panelBrightness.Controls.Add(coloredButtonLight);
            panelBrightness.Controls.Add(coloredButtonDark);
            panelBrightness.Name = "panelBrightness";
            // 
            // hScrollBarBrightness
            // 
            resources.ApplyResources(hScrollBarBrightness, "hScrollBarBrightness");
            hScrollBarBrightness.Name = "hScrollBarBrightness";
            hScrollBarBrightness.ValueChanged += new System.EventHandler(hScrollBarBrightness_ValueChanged);
            // 
            // checkBoxShowBrightnessIcon
            // 
            resources.ApplyResources(checkBoxShowBrightnessIcon, "checkBoxShowBrightnessIcon");
            checkBoxShowBrightnessIcon.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            checkBoxShowBrightnessIcon.Name = "checkBoxShowBrightnessIcon";
            checkBoxShowBrightnessIcon.PenColor = System.Drawing.Color.FromArgb(57, 57, 57);
            checkBoxShowBrightnessIcon.Silent = false;
            checkBoxShowBrightnessIcon.CheckStateChanged += new System.EventHandler(checkBoxShowBrightnessIcon_CheckStateChanged);
            // 
            // lblBrightness
            // 
            resources.ApplyResources(lblBrightness, "lblBrightness");
            lblBrightness.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            lblBrightness.Name = "lblBrightness";
            lblBrightness.Click += new System.EventHandler(this.lblBrightness_Click);
            // 
            // coloredButtonLight
            // 
            resources.ApplyResources(coloredButtonLight, "coloredButtonLight");
            coloredButtonLight.BackColor = System.Drawing.Color.FromArgb(153, 204, 153);
            coloredButtonLight.BackColorControl = null;
            coloredButtonLight.Blink = 0;
            coloredButtonLight.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            coloredButtonLight.LastControl = null;
            coloredButtonLight.MultipleLines = false;
            coloredButtonLight.Name = "coloredButtonLight";
            coloredButtonLight.NextControl = coloredButtonDark;
            coloredButtonLight.NormalImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonLight.NormalImage")));
            coloredButtonLight.PressedImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonLight.PressedImage")));
            coloredButtonLight.RepeatKey = false;
            coloredButtonLight.Transparent = true;
            coloredButtonLight.Type = MILEDEX.WinCEControls.KeyType.Normal;
            coloredButtonLight.Click += new System.EventHandler(this.coloredButtonLight_Click);
            // 
            // coloredButtonDark
            // 
            resources.ApplyResources(coloredButtonDark, "coloredButtonDark");
            coloredButtonDark.BackColor = System.Drawing.Color.FromArgb(153, 204, 153);
            coloredButtonDark.BackColorControl = null;
            coloredButtonDark.Blink = 0;
            coloredButtonDark.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            coloredButtonDark.LastControl = null;
            coloredButtonDark.MultipleLines = false;
            coloredButtonDark.Name = "coloredButtonDark";
            coloredButtonDark.NextControl = coloredButtonLight;
            coloredButtonDark.NormalImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonDark.NormalImage")));
            coloredButtonDark.PressedImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonDark.PressedImage")));
            coloredButtonDark.RepeatKey = false;
            coloredButtonDark.Transparent = true;
            coloredButtonDark.Type = MILEDEX.WinCEControls.KeyType.Normal;
            coloredButtonDark.Click += new System.EventHandler(this.coloredButtonDark_Click);
            // 
            // hScrollBarVolume
            // 
            resources.ApplyResources(hScrollBarVolume, "hScrollBarVolume");
            hScrollBarVolume.Name = "hScrollBarVolume";
            // 
            // lblVolume
            // 
            resources.ApplyResources(lblVolume, "lblVolume");
            lblVolume.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            lblVolume.Name = "lblVolume";
            lblVolume.Click += new System.EventHandler(this.lblVolume_Click);
            // 
            // cbLockAnalysisPositions
            // 
            resources.ApplyResources(cbLockAnalysisPositions, "cbLockAnalysisPositions");
            cbLockAnalysisPositions.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            cbLockAnalysisPositions.Name = "cbLockAnalysisPositions";
            cbLockAnalysisPositions.PenColor = System.Drawing.Color.FromArgb(57, 57, 57);
            cbLockAnalysisPositions.Silent = false;
            cbLockAnalysisPositions.CheckStateChanged += new System.EventHandler(this.cbLockAnalysisPositions_CheckStateChanged);
            // 
            // transparentPanel3
            // 
            resources.ApplyResources(transparentPanel3, "transparentPanel3");
            transparentPanel3.Frame = MILEDEX.WinCEControls.FrameType.Box;
            transparentPanel3.Framed = true;
            transparentPanel3.Name = "transparentPanel3";
            transparentPanel3.PenColor = System.Drawing.Color.FromArgb(178, 178, 178);
            transparentPanel3.Transparent = false;
            // 
            // checkBoxSound
            // 
            resources.ApplyResources(checkBoxSound, "checkBoxSound");
            checkBoxSound.Checked = true;
            checkBoxSound.CheckState = System.Windows.Forms.CheckState.Checked;
            checkBoxSound.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            checkBoxSound.Name = "checkBoxSound";
            checkBoxSound.PenColor = System.Drawing.Color.FromArgb(57, 57, 57);
            checkBoxSound.Silent = false;
            checkBoxSound.CheckStateChanged += new System.EventHandler(this.checkBoxSound_CheckStateChanged);
            // 
            // cbOutsideNormalIntervalIndicator
            // 
            resources.ApplyResources(cbOutsideNormalIntervalIndicator, "cbOutsideNormalIntervalIndicator");
            cbOutsideNormalIntervalIndicator.Checked = true;
            cbOutsideNormalIntervalIndicator.CheckState = System.Windows.Forms.CheckState.Checked;
            cbOutsideNormalIntervalIndicator.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            cbOutsideNormalIntervalIndicator.Name = "cbOutsideNormalIntervalIndicator";
            cbOutsideNormalIntervalIndicator.PenColor = System.Drawing.Color.FromArgb(57, 57, 57);
            cbOutsideNormalIntervalIndicator.Silent = false;
            cbOutsideNormalIntervalIndicator.CheckStateChanged += new System.EventHandler(this.cbOutsideNormalIntervalIndicator_CheckStateChanged);
            // 
            // cbTrendReminder
            // 
            resources.ApplyResources(cbTrendReminder, "cbTrendReminder");
            cbTrendReminder.Checked = true;
            cbTrendReminder.CheckState = System.Windows.Forms.CheckState.Checked;
            cbTrendReminder.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            cbTrendReminder.Name = "cbTrendReminder";
            cbTrendReminder.PenColor = System.Drawing.Color.FromArgb(57, 57, 57);
            cbTrendReminder.Silent = false;
            cbTrendReminder.CheckStateChanged += new System.EventHandler(this.cbTrendReminder_CheckStateChanged);
            // 
            // transparentPanelSoundChoices
            // 
            resources.ApplyResources(transparentPanelSoundChoices, "transparentPanelSoundChoices");
            transparentPanelSoundChoices.BackColor = System.Drawing.Color.FromArgb(234, 234, 234);
            transparentPanelSoundChoices.Controls.Add(radioButtonSoundMenuPopSound);
            transparentPanelSoundChoices.Controls.Add(radioButtonSoundMenuSelSound);
            transparentPanelSoundChoices.Frame = MILEDEX.WinCEControls.FrameType.Box;
            transparentPanelSoundChoices.Framed = false;
            transparentPanelSoundChoices.Name = "transparentPanelSoundChoices";
            transparentPanelSoundChoices.PenColor = System.Drawing.Color.Black;
            transparentPanelSoundChoices.Transparent = false;
            // 
            // radioButtonSoundMenuPopSound
            // 
            resources.ApplyResources(radioButtonSoundMenuPopSound, "radioButtonSoundMenuPopSound");
            radioButtonSoundMenuPopSound.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            radioButtonSoundMenuPopSound.Name = "radioButtonSoundMenuPopSound";
            radioButtonSoundMenuPopSound.PenColor = System.Drawing.Color.FromArgb(57, 57, 57);
            radioButtonSoundMenuPopSound.Silent = true;
            radioButtonSoundMenuPopSound.CheckedChanged += new System.EventHandler(radioButtonSoundMenuPopSound_CheckedChanged);
            // 
            // radioButtonSoundMenuSelSound
            // 
            resources.ApplyResources(radioButtonSoundMenuSelSound, "radioButtonSoundMenuSelSound");
            radioButtonSoundMenuSelSound.Checked = true;
            radioButtonSoundMenuSelSound.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            radioButtonSoundMenuSelSound.Name = "radioButtonSoundMenuSelSound";
            radioButtonSoundMenuSelSound.PenColor = System.Drawing.Color.FromArgb(57, 57, 57);
            radioButtonSoundMenuSelSound.Silent = true;
            radioButtonSoundMenuSelSound.TabStop = true;
            radioButtonSoundMenuSelSound.CheckedChanged += new System.EventHandler(radioButtonSoundMenuSelSound_CheckedChanged);
            // 
            // tabPageNetwork
            // 
            resources.ApplyResources(tabPageNetwork, "tabPageNetwork");
            tabPageNetwork.Controls.Add(transparentPanel16);
            tabPageNetwork.Name = "tabPageNetwork";
            // 
            // transparentPanel16
            // 
            resources.ApplyResources(transparentPanel16, "transparentPanel16");
            transparentPanel16.BackColor = System.Drawing.Color.FromArgb(234, 234, 234);
            transparentPanel16.Controls.Add(tbNetworkStorage);
            transparentPanel16.Controls.Add(cbNetworkStorage);
            transparentPanel16.Controls.Add(checkBoxSendLog);
            transparentPanel16.Controls.Add(panelRemoteLogHost);
            transparentPanel16.Controls.Add(labelIP);
            transparentPanel16.Controls.Add(panelRemoteDataHost);
            transparentPanel16.Controls.Add(checkBoxSendData);
            transparentPanel16.Frame = MILEDEX.WinCEControls.FrameType.Box;
            transparentPanel16.Framed = false;
            transparentPanel16.Name = "transparentPanel16";
            transparentPanel16.PenColor = System.Drawing.Color.Black;
            transparentPanel16.Transparent = false;
            // 
            // tbNetworkStorage
            // 
            tbNetworkStorage.AcceptsTab = true;
            resources.ApplyResources(tbNetworkStorage, "tbNetworkStorage");
            tbNetworkStorage.CassetteCodeScanProof = false;
            tbNetworkStorage.DiacriticCharacters = false;
            tbNetworkStorage.FolderProof = false;
            tbNetworkStorage.GreekCharacters = false;
            tbNetworkStorage.LastControl = null;
            tbNetworkStorage.Name = "tbNetworkStorage";
            tbNetworkStorage.NextControl = null;
            tbNetworkStorage.Numeric = false;
            tbNetworkStorage.RussianCharacters = false;
            tbNetworkStorage.UpperCase = false;
            tbNetworkStorage.TextChanged += new System.EventHandler(SetDirtyOnEvent);
            tbNetworkStorage.GotFocus += new System.EventHandler(sipTextBoxRemoteLogPort_GotFocus);
            tbNetworkStorage.LostFocus += new System.EventHandler(sipTextBoxRemoteLogPort_LostFocus);
            // 
            // cbNetworkStorage
            // 
            resources.ApplyResources(cbNetworkStorage, "cbNetworkStorage");
            cbNetworkStorage.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            cbNetworkStorage.Name = "cbNetworkStorage";
            cbNetworkStorage.PenColor = System.Drawing.Color.FromArgb(57, 57, 57);
            cbNetworkStorage.Silent = false;
            cbNetworkStorage.CheckStateChanged += new System.EventHandler(this.cbNetworkStorage_CheckStateChanged);
            cbNetworkStorage.Click += new System.EventHandler(this.cbNetworkStorage_Click);
            // 
            // checkBoxSendLog
            // 
            resources.ApplyResources(checkBoxSendLog, "checkBoxSendLog");
            checkBoxSendLog.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            checkBoxSendLog.Name = "checkBoxSendLog";
            checkBoxSendLog.PenColor = System.Drawing.Color.FromArgb(57, 57, 57);
            checkBoxSendLog.Silent = false;
            checkBoxSendLog.CheckStateChanged += new System.EventHandler(this.checkBoxSendLog_CheckStateChanged);
            // 
            // panelRemoteLogHost
            // 
            resources.ApplyResources(panelRemoteLogHost, "panelRemoteLogHost");
            panelRemoteLogHost.BackColor = System.Drawing.Color.LightGray;
            panelRemoteLogHost.Controls.Add(lblLocalLogPort);
            panelRemoteLogHost.Controls.Add(label6);
            panelRemoteLogHost.Controls.Add(sipTextBoxRemoteLogPort);
            panelRemoteLogHost.Controls.Add(label3);
            panelRemoteLogHost.Controls.Add(sipTextBoxRemoteLogHost);
            panelRemoteLogHost.Frame = MILEDEX.WinCEControls.FrameType.Box;
            panelRemoteLogHost.Framed = false;
            panelRemoteLogHost.Name = "panelRemoteLogHost";
            panelRemoteLogHost.PenColor = System.Drawing.Color.Black;
            panelRemoteLogHost.Transparent = false;
            // 
            // lblLocalLogPort
            // 
            resources.ApplyResources(lblLocalLogPort, "lblLocalLogPort");
            lblLocalLogPort.Name = "lblLocalLogPort";
            // 
            // label6
            // 
            resources.ApplyResources(label6, "label6");
            label6.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            label6.Name = "label6";
            // 
            // sipTextBoxRemoteLogPort
            // 
            sipTextBoxRemoteLogPort.AcceptsTab = true;
            resources.ApplyResources(sipTextBoxRemoteLogPort, "sipTextBoxRemoteLogPort");
            sipTextBoxRemoteLogPort.CassetteCodeScanProof = false;
            sipTextBoxRemoteLogPort.DiacriticCharacters = false;
            sipTextBoxRemoteLogPort.FolderProof = false;
            sipTextBoxRemoteLogPort.GreekCharacters = false;
            sipTextBoxRemoteLogPort.IntegerOnly = true;
            sipTextBoxRemoteLogPort.LastControl = null;
            sipTextBoxRemoteLogPort.Maximum = 65535D;
            sipTextBoxRemoteLogPort.Minimum = 1025D;
            sipTextBoxRemoteLogPort.Name = "sipTextBoxRemoteLogPort";
            sipTextBoxRemoteLogPort.NextControl = sipTextBoxRemoteLogHost;
            sipTextBoxRemoteLogPort.Numeric = true;
            sipTextBoxRemoteLogPort.RollOver = false;
            sipTextBoxRemoteLogPort.RussianCharacters = false;
            sipTextBoxRemoteLogPort.UpperCase = false;
            sipTextBoxRemoteLogPort.Value = 14000D;
            sipTextBoxRemoteLogPort.TextChanged += new System.EventHandler(LogPortChanged);
            sipTextBoxRemoteLogPort.GotFocus += new System.EventHandler(sipTextBoxRemoteLogPort_GotFocus);
            sipTextBoxRemoteLogPort.LostFocus += new System.EventHandler(sipTextBoxRemoteLogPort_LostFocus);
            // 
            // sipTextBoxRemoteLogHost
            // 
            sipTextBoxRemoteLogHost.AcceptsTab = true;
            resources.ApplyResources(sipTextBoxRemoteLogHost, "sipTextBoxRemoteLogHost");
            sipTextBoxRemoteLogHost.CassetteCodeScanProof = false;
            sipTextBoxRemoteLogHost.DiacriticCharacters = false;
            sipTextBoxRemoteLogHost.FolderProof = false;
            sipTextBoxRemoteLogHost.GreekCharacters = false;
            sipTextBoxRemoteLogHost.LastControl = null;
            sipTextBoxRemoteLogHost.Name = "sipTextBoxRemoteLogHost";
            sipTextBoxRemoteLogHost.NextControl = sipTextBoxRemoteLogPort;
            sipTextBoxRemoteLogHost.Numeric = false;
            sipTextBoxRemoteLogHost.RussianCharacters = false;
            sipTextBoxRemoteLogHost.UpperCase = false;
            sipTextBoxRemoteLogHost.TextChanged += new System.EventHandler(SetDirtyOnEvent);
            sipTextBoxRemoteLogHost.GotFocus += new System.EventHandler(sipTextBoxRemoteLogHost_GotFocus);
            sipTextBoxRemoteLogHost.LostFocus += new System.EventHandler(sipTextBoxRemoteLogHost_LostFocus);
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            label3.Name = "label3";
            // 
            // labelIP
            // 
            resources.ApplyResources(labelIP, "labelIP");
            labelIP.Name = "labelIP";
            // 
            // panelRemoteDataHost
            // 
            resources.ApplyResources(panelRemoteDataHost, "panelRemoteDataHost");
            panelRemoteDataHost.BackColor = System.Drawing.Color.LightGray;
            panelRemoteDataHost.Controls.Add(lblLocalDataPort);
            panelRemoteDataHost.Controls.Add(label5);
            panelRemoteDataHost.Controls.Add(sipTextBoxRemoteDataPort);
            panelRemoteDataHost.Controls.Add(label1);
            panelRemoteDataHost.Controls.Add(sipTextBoxRemoteDataHost);
            panelRemoteDataHost.Controls.Add(rbXML);
            panelRemoteDataHost.Controls.Add(label8);
            panelRemoteDataHost.Controls.Add(rbMiledexExt);
            panelRemoteDataHost.Controls.Add(rbASTM);
            panelRemoteDataHost.Frame = MILEDEX.WinCEControls.FrameType.Box;
            panelRemoteDataHost.Framed = false;
            panelRemoteDataHost.Name = "panelRemoteDataHost";
            panelRemoteDataHost.PenColor = System.Drawing.Color.Black;
            panelRemoteDataHost.Transparent = false;
            // 
            // lblLocalDataPort
            // 
            resources.ApplyResources(lblLocalDataPort, "lblLocalDataPort");
            lblLocalDataPort.Name = "lblLocalDataPort";
            // 
            // label5
            // 
            resources.ApplyResources(label5, "label5");
            label5.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            label5.Name = "label5";
            // 
            // sipTextBoxRemoteDataPort
            // 
            sipTextBoxRemoteDataPort.AcceptsTab = true;
            resources.ApplyResources(sipTextBoxRemoteDataPort, "sipTextBoxRemoteDataPort");
            sipTextBoxRemoteDataPort.CassetteCodeScanProof = false;
            sipTextBoxRemoteDataPort.DiacriticCharacters = false;
            sipTextBoxRemoteDataPort.FolderProof = false;
            sipTextBoxRemoteDataPort.GreekCharacters = false;
            sipTextBoxRemoteDataPort.IntegerOnly = true;
            sipTextBoxRemoteDataPort.LastControl = null;
            sipTextBoxRemoteDataPort.Maximum = 65535D;
            sipTextBoxRemoteDataPort.Minimum = 1025D;
            sipTextBoxRemoteDataPort.Name = "sipTextBoxRemoteDataPort";
            sipTextBoxRemoteDataPort.NextControl = sipTextBoxRemoteDataHost;
            sipTextBoxRemoteDataPort.Numeric = true;
            sipTextBoxRemoteDataPort.RollOver = false;
            sipTextBoxRemoteDataPort.RussianCharacters = false;
            sipTextBoxRemoteDataPort.UpperCase = false;
            sipTextBoxRemoteDataPort.Value = 14000D;
            sipTextBoxRemoteDataPort.TextChanged += new System.EventHandler(DataPortChanged);
            sipTextBoxRemoteDataPort.GotFocus += new System.EventHandler(sipTextBoxRemoteDataPort_GotFocus);
            // 
            // sipTextBoxRemoteDataHost
            // 
            sipTextBoxRemoteDataHost.AcceptsTab = true;
            resources.ApplyResources(sipTextBoxRemoteDataHost, "sipTextBoxRemoteDataHost");
            sipTextBoxRemoteDataHost.CassetteCodeScanProof = false;
            sipTextBoxRemoteDataHost.DiacriticCharacters = false;
            sipTextBoxRemoteDataHost.FolderProof = false;
            sipTextBoxRemoteDataHost.GreekCharacters = false;
            sipTextBoxRemoteDataHost.LastControl = null;
            sipTextBoxRemoteDataHost.Name = "sipTextBoxRemoteDataHost";
            sipTextBoxRemoteDataHost.NextControl = sipTextBoxRemoteDataPort;
            sipTextBoxRemoteDataHost.Numeric = false;
            sipTextBoxRemoteDataHost.RussianCharacters = false;
            sipTextBoxRemoteDataHost.UpperCase = false;
            sipTextBoxRemoteDataHost.TextChanged += new System.EventHandler(SetDirtyOnEvent);
            sipTextBoxRemoteDataHost.GotFocus += new System.EventHandler(sipTextBoxRemoteDataHost_GotFocus);
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            label1.Name = "label1";
            // 
            // rbXML
            // 
            resources.ApplyResources(rbXML, "rbXML");
            rbXML.Checked = true;
            rbXML.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            rbXML.Name = "rbXML";
            rbXML.PenColor = System.Drawing.Color.FromArgb(57, 57, 57);
            rbXML.Silent = false;
            rbXML.TabStop = true;
            rbXML.CheckedChanged += new System.EventHandler(SetDirtyOnEvent);
            // 
            // label8
            // 
            resources.ApplyResources(label8, "label8");
            label8.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            label8.Name = "label8";
            // 
            // rbMiledexExt
            // 
            resources.ApplyResources(rbMiledexExt, "rbMiledexExt");
            rbMiledexExt.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            rbMiledexExt.Name = "rbMiledexExt";
            rbMiledexExt.PenColor = System.Drawing.Color.FromArgb(57, 57, 57);
            rbMiledexExt.Silent = false;
            rbMiledexExt.CheckedChanged += new System.EventHandler(SetDirtyOnEvent);
            // 
            // rbASTM
            // 
            resources.ApplyResources(rbASTM, "rbASTM");
            rbASTM.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            rbASTM.Name = "rbASTM";
            rbASTM.PenColor = System.Drawing.Color.FromArgb(57, 57, 57);
            rbASTM.Silent = false;
            rbASTM.CheckedChanged += new System.EventHandler(SetDirtyOnEvent);
            // 
            // checkBoxSendData
            // 
            resources.ApplyResources(checkBoxSendData, "checkBoxSendData");
            checkBoxSendData.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            checkBoxSendData.Name = "checkBoxSendData";
            checkBoxSendData.PenColor = System.Drawing.Color.FromArgb(57, 57, 57);
            checkBoxSendData.Silent = false;
            checkBoxSendData.CheckStateChanged += new System.EventHandler(checkBoxSendData_CheckStateChanged);
            checkBoxSendData.TextChanged += new System.EventHandler(checkBoxSendData_CheckStateChanged);
            // 
            // tabPageSDCard
            // 
            resources.ApplyResources(tabPageSDCard, "tabPageSDCard");
            tabPageSDCard.Controls.Add(transparentPanel17);
            tabPageSDCard.Name = "tabPageSDCard";
            // 
            // transparentPanel17
            // 
            resources.ApplyResources(transparentPanel17, "transparentPanel17");
            transparentPanel17.BackColor = System.Drawing.Color.FromArgb(234, 234, 234);
            transparentPanel17.Controls.Add(coloredButtonStoreSettings);
            transparentPanel17.Controls.Add(labelStoreOnSD);
            transparentPanel17.Controls.Add(panelLanguages);
            transparentPanel17.Controls.Add(panelApplications);
            transparentPanel17.Controls.Add(labelLoadFromSD);
            transparentPanel17.Controls.Add(coloredButtonLoadSettings);
            transparentPanel17.Controls.Add(transparentPanelMountSD);
            transparentPanel17.Frame = MILEDEX.WinCEControls.FrameType.Box;
            transparentPanel17.Framed = false;
            transparentPanel17.Name = "transparentPanel17";
            transparentPanel17.PenColor = System.Drawing.Color.Black;
            transparentPanel17.Transparent = false;
            // 
            // coloredButtonStoreSettings
            // 
            resources.ApplyResources(coloredButtonStoreSettings, "coloredButtonStoreSettings");
            coloredButtonStoreSettings.BackColor = System.Drawing.Color.FromArgb(153, 204, 153);
            coloredButtonStoreSettings.BackColorControl = null;
            coloredButtonStoreSettings.Blink = 0;
            coloredButtonStoreSettings.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            coloredButtonStoreSettings.LastControl = null;
            coloredButtonStoreSettings.MultipleLines = false;
            coloredButtonStoreSettings.Name = "coloredButtonStoreSettings";
            coloredButtonStoreSettings.NextControl = coloredButtonLoadSettings;
            coloredButtonStoreSettings.NormalImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonStoreSettings.NormalImage")));
            coloredButtonStoreSettings.PressedImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonStoreSettings.PressedImage")));
            coloredButtonStoreSettings.RepeatKey = false;
            coloredButtonStoreSettings.Transparent = true;
            coloredButtonStoreSettings.Type = MILEDEX.WinCEControls.KeyType.Normal;
            coloredButtonStoreSettings.Click += new System.EventHandler(coloredButtonStoreSettings_Click);
            // 
            // coloredButtonLoadSettings
            // 
            resources.ApplyResources(coloredButtonLoadSettings, "coloredButtonLoadSettings");
            coloredButtonLoadSettings.BackColor = System.Drawing.Color.FromArgb(153, 204, 153);
            coloredButtonLoadSettings.BackColorControl = null;
            coloredButtonLoadSettings.Blink = 0;
            coloredButtonLoadSettings.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            coloredButtonLoadSettings.LastControl = null;
            coloredButtonLoadSettings.MultipleLines = false;
            coloredButtonLoadSettings.Name = "coloredButtonLoadSettings";
            coloredButtonLoadSettings.NextControl = coloredButtonStoreSettings;
            coloredButtonLoadSettings.NormalImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonLoadSettings.NormalImage")));
            coloredButtonLoadSettings.PressedImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonLoadSettings.PressedImage")));
            coloredButtonLoadSettings.RepeatKey = false;
            coloredButtonLoadSettings.Transparent = true;
            coloredButtonLoadSettings.Type = MILEDEX.WinCEControls.KeyType.Normal;
            coloredButtonLoadSettings.Click += new System.EventHandler(coloredButtonLoadSettings_Click);
            // 
            // labelStoreOnSD
            // 
            resources.ApplyResources(labelStoreOnSD, "labelStoreOnSD");
            labelStoreOnSD.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            labelStoreOnSD.Name = "labelStoreOnSD";
            // 
            // panelLanguages
            // 
            resources.ApplyResources(panelLanguages, "panelLanguages");
            panelLanguages.BackColor = System.Drawing.Color.FromArgb(255, 128, 128);
            panelLanguages.Controls.Add(radioButtonDE);
            panelLanguages.Controls.Add(radioButtonDEAT);
            panelLanguages.Controls.Add(radioButtonDELU);
            panelLanguages.Controls.Add(radioButtonES);
            panelLanguages.Controls.Add(radioButtonFR);
            panelLanguages.Controls.Add(radioButtonIT);
            panelLanguages.Controls.Add(radioButtonDK);
            panelLanguages.Controls.Add(radioButtonNL);
            panelLanguages.Controls.Add(radioButtonSV);
            panelLanguages.Controls.Add(radioButtonEN);
            panelLanguages.Name = "panelLanguages";
            // 
            // radioButtonDE
            // 
            resources.ApplyResources(radioButtonDE, "radioButtonDE");
            radioButtonDE.Name = "radioButtonDE";
            // 
            // radioButtonDEAT
            // 
            resources.ApplyResources(radioButtonDEAT, "radioButtonDEAT");
            radioButtonDEAT.Name = "radioButtonDEAT";
            // 
            // radioButtonDELU
            // 
            resources.ApplyResources(radioButtonDELU, "radioButtonDELU");
            radioButtonDELU.Name = "radioButtonDELU";
            // 
            // radioButtonES
            // 
            resources.ApplyResources(radioButtonES, "radioButtonES");
            radioButtonES.Name = "radioButtonES";
            // 
            // radioButtonFR
            // 
            resources.ApplyResources(radioButtonFR, "radioButtonFR");
            radioButtonFR.Name = "radioButtonFR";
            // 
            // radioButtonIT
            // 
            resources.ApplyResources(radioButtonIT, "radioButtonIT");
            radioButtonIT.Name = "radioButtonIT";
            // 
            // radioButtonDK
            // 
            resources.ApplyResources(radioButtonDK, "radioButtonDK");
            radioButtonDK.Name = "radioButtonDK";
            // 
            // radioButtonNL
            // 
            resources.ApplyResources(radioButtonNL, "radioButtonNL");
            radioButtonNL.Name = "radioButtonNL";
            // 
            // radioButtonSV
            // 
            resources.ApplyResources(radioButtonSV, "radioButtonSV");
            radioButtonSV.Name = "radioButtonSV";
            // 
            // radioButtonEN
            // 
            resources.ApplyResources(radioButtonEN, "radioButtonEN");
            radioButtonEN.Name = "radioButtonEN";
            // 
            // panelApplications
            // 
            resources.ApplyResources(panelApplications, "panelApplications");
            panelApplications.BackColor = System.Drawing.Color.FromArgb(255, 128, 128);
            panelApplications.Controls.Add(comboBoxApplications);
            panelApplications.Controls.Add(label7);
            panelApplications.Name = "panelApplications";
            // 
            // comboBoxApplications
            // 
            resources.ApplyResources(comboBoxApplications, "comboBoxApplications");
            comboBoxApplications.Items.AddRange(new object[] {
            resources.GetString("comboBoxApplications.Items"),
            resources.GetString("comboBoxApplications.Items1"),
            resources.GetString("comboBoxApplications.Items2"),
            resources.GetString("comboBoxApplications.Items3")});
            comboBoxApplications.Name = "comboBoxApplications";
            comboBoxApplications.SelectedIndexChanged += new System.EventHandler(comboBoxApplications_SelectedIndexChanged);
            // 
            // label7
            // 
            resources.ApplyResources(label7, "label7");
            label7.Name = "label7";
            // 
            // labelLoadFromSD
            // 
            resources.ApplyResources(labelLoadFromSD, "labelLoadFromSD");
            labelLoadFromSD.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            labelLoadFromSD.Name = "labelLoadFromSD";
            // 
            // transparentPanelMountSD
            // 
            resources.ApplyResources(transparentPanelMountSD, "transparentPanelMountSD");
            transparentPanelMountSD.BackColor = System.Drawing.Color.FromArgb(234, 234, 234);
            transparentPanelMountSD.Controls.Add(labelEnterSD);
            transparentPanelMountSD.Frame = MILEDEX.WinCEControls.FrameType.Box;
            transparentPanelMountSD.Framed = true;
            transparentPanelMountSD.Name = "transparentPanelMountSD";
            transparentPanelMountSD.PenColor = System.Drawing.Color.Black;
            transparentPanelMountSD.Transparent = false;
            // 
            // labelEnterSD
            // 
            resources.ApplyResources(labelEnterSD, "labelEnterSD");
            labelEnterSD.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            labelEnterSD.Name = "labelEnterSD";
            // 
            // tabPageVialType
            // 
            resources.ApplyResources(tabPageVialType, "tabPageVialType");
            tabPageVialType.Controls.Add(transparentPanel1);
            tabPageVialType.Name = "tabPageVialType";
            // 
            // transparentPanel1
            // 
            resources.ApplyResources(transparentPanel1, "transparentPanel1");
            transparentPanel1.BackColor = System.Drawing.Color.FromArgb(234, 234, 234);
            transparentPanel1.Controls.Add(viMicrovial);
            transparentPanel1.Controls.Add(transparentLabel6);
            transparentPanel1.Controls.Add(udMultipleSampleInjections);
            transparentPanel1.Controls.Add(transparentPanel7);
            transparentPanel1.Controls.Add(transparentPanel13);
            transparentPanel1.Controls.Add(viETH);
            transparentPanel1.Controls.Add(viChromacol);
            transparentPanel1.Controls.Add(lblETH);
            transparentPanel1.Controls.Add(lblChromacol);
            transparentPanel1.Controls.Add(lblMicrovial);
            transparentPanel1.Controls.Add(transparentLabel4);
            transparentPanel1.Controls.Add(cbUseVialID);
            transparentPanel1.Controls.Add(cbMultipleSampleInjections);
            transparentPanel1.Controls.Add(transparentLabel20);
            transparentPanel1.Controls.Add(rbAnalysisOrderTime);
            transparentPanel1.Controls.Add(rbAnalysisOrderNormal);
            transparentPanel1.Controls.Add(rbAnalysisOrderRandom);
            transparentPanel1.Frame = MILEDEX.WinCEControls.FrameType.Box;
            transparentPanel1.Framed = false;
            transparentPanel1.Name = "transparentPanel1";
            transparentPanel1.PenColor = System.Drawing.Color.Black;
            transparentPanel1.Transparent = false;
            // 
            // viMicrovial
            // 
            resources.ApplyResources(viMicrovial, "viMicrovial");
            viMicrovial.BackColor = System.Drawing.Color.LightBlue;
            viMicrovial.BatchVial = false;
            viMicrovial.Dimmed = false;
            viMicrovial.Editable = false;
            viMicrovial.ForeColor = System.Drawing.Color.Black;
            viMicrovial.Framed = true;
            viMicrovial.imageList = imageList1;
            viMicrovial.IsAvailable = false;
            viMicrovial.MicroVialType = MILEDEX.WinCEControls.VialTypeEnum.Microvial;
            viMicrovial.Name = "viMicrovial";
            viMicrovial.PatientColor = System.Drawing.Color.White;
            viMicrovial.PatientPosition = 0;
            viMicrovial.Silent = false;
            viMicrovial.Status = MILEDEX.WinCEControls.VialStatusEnum.Vial;
            viMicrovial.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
            viMicrovial.VialID = "";
            viMicrovial.VialNr = 0;
            viMicrovial.MyClick += new System.EventHandler(viMicrovial_MyClick);
            // 
            // transparentLabel6
            // 
            resources.ApplyResources(transparentLabel6, "transparentLabel6");
            transparentLabel6.BackColor = System.Drawing.Color.FromArgb(234, 234, 234);
            transparentLabel6.Blink = 0;
            transparentLabel6.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            transparentLabel6.FrameColor = System.Drawing.Color.Black;
            transparentLabel6.Framed = false;
            transparentLabel6.Name = "transparentLabel6";
            transparentLabel6.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            transparentLabel6.Transparent = false;
            // 
            // udMultipleSampleInjections
            // 
            resources.ApplyResources(udMultipleSampleInjections, "udMultipleSampleInjections");
            udMultipleSampleInjections.BackColor = System.Drawing.Color.FromArgb(234, 234, 234);
            udMultipleSampleInjections.ForeColor = System.Drawing.Color.DarkOliveGreen;
            udMultipleSampleInjections.Maximum = 50;
            udMultipleSampleInjections.MaxLength = 2;
            udMultipleSampleInjections.Minimum = 1;
            udMultipleSampleInjections.Name = "udMultipleSampleInjections";
            udMultipleSampleInjections.NextControl = coloredButtonReturn;
            udMultipleSampleInjections.ReadOnly = false;
            udMultipleSampleInjections.RollOver = false;
            udMultipleSampleInjections.UseBitmap = true;
            udMultipleSampleInjections.Value = 1D;
            udMultipleSampleInjections.ValueChanged += new System.EventHandler(SetDirtyOnEvent);
            udMultipleSampleInjections.LostFocus += new System.EventHandler(udMultipleSampleInjections_LostFocus);
            // 
            // transparentPanel7
            // 
            resources.ApplyResources(transparentPanel7, "transparentPanel7");
            transparentPanel7.Frame = MILEDEX.WinCEControls.FrameType.Box;
            transparentPanel7.Framed = true;
            transparentPanel7.Name = "transparentPanel7";
            transparentPanel7.PenColor = System.Drawing.Color.FromArgb(178, 178, 178);
            transparentPanel7.Transparent = false;
            // 
            // transparentPanel13
            // 
            resources.ApplyResources(transparentPanel13, "transparentPanel13");
            transparentPanel13.Frame = MILEDEX.WinCEControls.FrameType.Box;
            transparentPanel13.Framed = true;
            transparentPanel13.Name = "transparentPanel13";
            transparentPanel13.PenColor = System.Drawing.Color.FromArgb(178, 178, 178);
            transparentPanel13.Transparent = false;
            // 
            // viETH
            // 
            resources.ApplyResources(viETH, "viETH");
            viETH.BackColor = System.Drawing.Color.LightBlue;
            viETH.BatchVial = false;
            viETH.Dimmed = false;
            viETH.Editable = false;
            viETH.ForeColor = System.Drawing.Color.Black;
            viETH.Framed = true;
            viETH.imageList = imageList1;
            viETH.IsAvailable = false;
            viETH.MicroVialType = MILEDEX.WinCEControls.VialTypeEnum.ETH;
            viETH.Name = "viETH";
            viETH.PatientColor = System.Drawing.Color.White;
            viETH.PatientPosition = 0;
            viETH.Silent = false;
            viETH.Status = MILEDEX.WinCEControls.VialStatusEnum.NotAvailable;
            viETH.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
            viETH.VialID = "";
            viETH.VialNr = 0;
            viETH.MyClick += new System.EventHandler(viETH_MyClick);
            // 
            // viChromacol
            // 
            resources.ApplyResources(viChromacol, "viChromacol");
            viChromacol.BackColor = System.Drawing.Color.LightBlue;
            viChromacol.BatchVial = false;
            viChromacol.Dimmed = false;
            viChromacol.Editable = false;
            viChromacol.ForeColor = System.Drawing.Color.Black;
            viChromacol.Framed = true;
            viChromacol.imageList = imageList1;
            viChromacol.IsAvailable = false;
            viChromacol.MicroVialType = MILEDEX.WinCEControls.VialTypeEnum.Chromacol;
            viChromacol.Name = "viChromacol";
            viChromacol.PatientColor = System.Drawing.Color.White;
            viChromacol.PatientPosition = 0;
            viChromacol.Silent = false;
            viChromacol.Status = MILEDEX.WinCEControls.VialStatusEnum.NotAvailable;
            viChromacol.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
            viChromacol.VialID = "";
            viChromacol.VialNr = 0;
            viChromacol.MyClick += new System.EventHandler(viPreclinical_MyClick);
            // 
            // lblETH
            // 
            resources.ApplyResources(lblETH, "lblETH");
            lblETH.BackColor = System.Drawing.Color.FromArgb(234, 234, 234);
            lblETH.Blink = 0;
            lblETH.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            lblETH.FrameColor = System.Drawing.Color.Black;
            lblETH.Framed = false;
            lblETH.Name = "lblETH";
            lblETH.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            lblETH.Transparent = false;
            // 
            // lblChromacol
            // 
            resources.ApplyResources(lblChromacol, "lblChromacol");
            lblChromacol.BackColor = System.Drawing.Color.FromArgb(234, 234, 234);
            lblChromacol.Blink = 0;
            lblChromacol.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            lblChromacol.FrameColor = System.Drawing.Color.Black;
            lblChromacol.Framed = false;
            lblChromacol.Name = "lblChromacol";
            lblChromacol.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            lblChromacol.Transparent = false;
            // 
            // lblMicrovial
            // 
            resources.ApplyResources(lblMicrovial, "lblMicrovial");
            lblMicrovial.BackColor = System.Drawing.Color.FromArgb(234, 234, 234);
            lblMicrovial.Blink = 0;
            lblMicrovial.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            lblMicrovial.FrameColor = System.Drawing.Color.Black;
            lblMicrovial.Framed = false;
            lblMicrovial.Name = "lblMicrovial";
            lblMicrovial.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            lblMicrovial.Transparent = false;
            // 
            // transparentLabel4
            // 
            resources.ApplyResources(transparentLabel4, "transparentLabel4");
            transparentLabel4.BackColor = System.Drawing.Color.FromArgb(234, 234, 234);
            transparentLabel4.Blink = 0;
            transparentLabel4.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            transparentLabel4.FrameColor = System.Drawing.Color.Black;
            transparentLabel4.Framed = false;
            transparentLabel4.Name = "transparentLabel4";
            transparentLabel4.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            transparentLabel4.Transparent = false;
            // 
            // cbUseVialID
            // 
            resources.ApplyResources(cbUseVialID, "cbUseVialID");
            cbUseVialID.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            cbUseVialID.Name = "cbUseVialID";
            cbUseVialID.PenColor = System.Drawing.Color.FromArgb(57, 57, 57);
            cbUseVialID.Silent = false;
            cbUseVialID.CheckStateChanged += new System.EventHandler(SetDirtyOnEvent);
            // 
            // cbMultipleSampleInjections
            // 
            resources.ApplyResources(cbMultipleSampleInjections, "cbMultipleSampleInjections");
            cbMultipleSampleInjections.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            cbMultipleSampleInjections.Name = "cbMultipleSampleInjections";
            cbMultipleSampleInjections.PenColor = System.Drawing.Color.FromArgb(57, 57, 57);
            cbMultipleSampleInjections.Silent = false;
            cbMultipleSampleInjections.CheckStateChanged += new System.EventHandler(cbMultipleSampleInjections_CheckStateChanged);
            // 
            // transparentLabel20
            // 
            resources.ApplyResources(transparentLabel20, "transparentLabel20");
            transparentLabel20.BackColor = System.Drawing.Color.FromArgb(234, 234, 234);
            transparentLabel20.Blink = 0;
            transparentLabel20.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            transparentLabel20.FrameColor = System.Drawing.Color.Black;
            transparentLabel20.Framed = false;
            transparentLabel20.Name = "transparentLabel20";
            transparentLabel20.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            transparentLabel20.Transparent = false;
            // 
            // rbAnalysisOrderTime
            // 
            resources.ApplyResources(rbAnalysisOrderTime, "rbAnalysisOrderTime");
            rbAnalysisOrderTime.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            rbAnalysisOrderTime.Name = "rbAnalysisOrderTime";
            rbAnalysisOrderTime.PenColor = System.Drawing.Color.FromArgb(57, 57, 57);
            rbAnalysisOrderTime.Silent = false;
            rbAnalysisOrderTime.Click += new System.EventHandler(SetDirtyOnEvent);
            // 
            // rbAnalysisOrderNormal
            // 
            resources.ApplyResources(rbAnalysisOrderNormal, "rbAnalysisOrderNormal");
            rbAnalysisOrderNormal.Checked = true;
            rbAnalysisOrderNormal.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            rbAnalysisOrderNormal.Name = "rbAnalysisOrderNormal";
            rbAnalysisOrderNormal.PenColor = System.Drawing.Color.FromArgb(57, 57, 57);
            rbAnalysisOrderNormal.Silent = false;
            rbAnalysisOrderNormal.TabStop = true;
            rbAnalysisOrderNormal.Click += new System.EventHandler(SetDirtyOnEvent);
            // 
            // rbAnalysisOrderRandom
            // 
            resources.ApplyResources(rbAnalysisOrderRandom, "rbAnalysisOrderRandom");
            rbAnalysisOrderRandom.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            rbAnalysisOrderRandom.Name = "rbAnalysisOrderRandom";
            rbAnalysisOrderRandom.PenColor = System.Drawing.Color.FromArgb(57, 57, 57);
            rbAnalysisOrderRandom.Silent = false;
            rbAnalysisOrderRandom.Click += new System.EventHandler(SetDirtyOnEvent);
            // 
            // tabPageQA
            // 
            resources.ApplyResources(tabPageQA, "tabPageQA");
            tabPageQA.Controls.Add(transparentPanel18);
            tabPageQA.Name = "tabPageQA";
            // 
            // transparentPanel18
            // 
            resources.ApplyResources(transparentPanel18, "transparentPanel18");
            transparentPanel18.BackColor = System.Drawing.Color.FromArgb(234, 234, 234);
            transparentPanel18.Controls.Add(udCalibrationinterval);
            transparentPanel18.Controls.Add(transparentLabel12);
            transparentPanel18.Controls.Add(transparentLabel10);
            transparentPanel18.Controls.Add(btnRunAutoControlNow);
            transparentPanel18.Controls.Add(cbRunAfterCalibration);
            transparentPanel18.Controls.Add(transparentLabel5);
            transparentPanel18.Controls.Add(cbRunAtReagentChange);
            transparentPanel18.Controls.Add(pnlRunEveryXHour);
            transparentPanel18.Frame = MILEDEX.WinCEControls.FrameType.Box;
            transparentPanel18.Framed = false;
            transparentPanel18.Name = "transparentPanel18";
            transparentPanel18.PenColor = System.Drawing.Color.Black;
            transparentPanel18.Transparent = false;
            // 
            // udCalibrationinterval
            // 
            resources.ApplyResources(udCalibrationinterval, "udCalibrationinterval");
            udCalibrationinterval.BackColor = System.Drawing.Color.FromArgb(234, 234, 234);
            udCalibrationinterval.ForeColor = System.Drawing.Color.FromArgb(221, 221, 221);
            udCalibrationinterval.Maximum = 12;
            udCalibrationinterval.MaxLength = 2;
            udCalibrationinterval.Minimum = 1;
            udCalibrationinterval.Name = "udCalibrationinterval";
            udCalibrationinterval.NextControl = coloredButtonReturn;
            udCalibrationinterval.ReadOnly = false;
            udCalibrationinterval.RollOver = false;
            udCalibrationinterval.UseBitmap = true;
            udCalibrationinterval.Value = 6D;
            udCalibrationinterval.ValueChanged += new System.EventHandler(SIPud_ValueChanged);
            // 
            // transparentLabel12
            // 
            resources.ApplyResources(transparentLabel12, "transparentLabel12");
            transparentLabel12.BackColor = System.Drawing.Color.FromArgb(234, 234, 234);
            transparentLabel12.Blink = 0;
            transparentLabel12.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            transparentLabel12.FrameColor = System.Drawing.Color.Black;
            transparentLabel12.Framed = false;
            transparentLabel12.Name = "transparentLabel12";
            transparentLabel12.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            transparentLabel12.Transparent = true;
            // 
            // transparentLabel10
            // 
            resources.ApplyResources(transparentLabel10, "transparentLabel10");
            transparentLabel10.BackColor = System.Drawing.Color.FromArgb(234, 234, 234);
            transparentLabel10.Blink = 0;
            transparentLabel10.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            transparentLabel10.FrameColor = System.Drawing.Color.Black;
            transparentLabel10.Framed = false;
            transparentLabel10.Name = "transparentLabel10";
            transparentLabel10.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            transparentLabel10.Transparent = false;
            // 
            // btnRunAutoControlNow
            // 
            resources.ApplyResources(btnRunAutoControlNow, "btnRunAutoControlNow");
            btnRunAutoControlNow.BackColor = System.Drawing.Color.FromArgb(153, 204, 153);
            btnRunAutoControlNow.BackColorControl = null;
            btnRunAutoControlNow.Blink = 0;
            btnRunAutoControlNow.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            btnRunAutoControlNow.LastControl = null;
            btnRunAutoControlNow.MultipleLines = false;
            btnRunAutoControlNow.Name = "btnRunAutoControlNow";
            btnRunAutoControlNow.NextControl = coloredButtonReturn;
            btnRunAutoControlNow.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnRunAutoControlNow.NormalImage")));
            btnRunAutoControlNow.PressedImage = ((System.Drawing.Image)(resources.GetObject("btnRunAutoControlNow.PressedImage")));
            btnRunAutoControlNow.RepeatKey = false;
            btnRunAutoControlNow.Transparent = true;
            btnRunAutoControlNow.Type = MILEDEX.WinCEControls.KeyType.Normal;
            btnRunAutoControlNow.Click += new System.EventHandler(btnRunAutoControlNow_Click);
            // 
            // cbRunAfterCalibration
            // 
            resources.ApplyResources(cbRunAfterCalibration, "cbRunAfterCalibration");
            cbRunAfterCalibration.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            cbRunAfterCalibration.Name = "cbRunAfterCalibration";
            cbRunAfterCalibration.PenColor = System.Drawing.Color.FromArgb(57, 57, 57);
            cbRunAfterCalibration.Silent = false;
            cbRunAfterCalibration.CheckStateChanged += new System.EventHandler(cbRunAfterCalibration_CheckStateChanged);
            cbRunAfterCalibration.Click += new System.EventHandler(SetDirtyOnEvent);
            // 
            // transparentLabel5
            // 
            resources.ApplyResources(transparentLabel5, "transparentLabel5");
            transparentLabel5.BackColor = System.Drawing.Color.FromArgb(234, 234, 234);
            transparentLabel5.Blink = 0;
            transparentLabel5.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            transparentLabel5.FrameColor = System.Drawing.Color.Black;
            transparentLabel5.Framed = false;
            transparentLabel5.Name = "transparentLabel5";
            transparentLabel5.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            transparentLabel5.Transparent = false;
            // 
            // cbRunAtReagentChange
            // 
            resources.ApplyResources(cbRunAtReagentChange, "cbRunAtReagentChange");
            cbRunAtReagentChange.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            cbRunAtReagentChange.Name = "cbRunAtReagentChange";
            cbRunAtReagentChange.PenColor = System.Drawing.Color.FromArgb(57, 57, 57);
            cbRunAtReagentChange.Silent = false;
            cbRunAtReagentChange.CheckStateChanged += new System.EventHandler(cbRunAtReagentChange_CheckStateChanged);
            cbRunAtReagentChange.Click += new System.EventHandler(SetDirtyOnEvent);
            // 
            // pnlRunEveryXHour
            // 
            resources.ApplyResources(pnlRunEveryXHour, "pnlRunEveryXHour");
            pnlRunEveryXHour.BackColor = System.Drawing.Color.FromArgb(234, 234, 234);
            pnlRunEveryXHour.Controls.Add(udHours);
            pnlRunEveryXHour.Controls.Add(lblHour);
            pnlRunEveryXHour.Controls.Add(transparentLabel9);
            pnlRunEveryXHour.Frame = MILEDEX.WinCEControls.FrameType.Box;
            pnlRunEveryXHour.Framed = false;
            pnlRunEveryXHour.Name = "pnlRunEveryXHour";
            pnlRunEveryXHour.PenColor = System.Drawing.Color.Black;
            pnlRunEveryXHour.Transparent = false;
            // 
            // udHours
            // 
            resources.ApplyResources(udHours, "udHours");
            udHours.BackColor = System.Drawing.Color.FromArgb(234, 234, 234);
            udHours.ForeColor = System.Drawing.Color.FromArgb(221, 221, 221);
            udHours.Maximum = 72;
            udHours.MaxLength = 2;
            udHours.Minimum = 1;
            udHours.Name = "udHours";
            udHours.NextControl = coloredButtonReturn;
            udHours.ReadOnly = false;
            udHours.RollOver = false;
            udHours.UseBitmap = true;
            udHours.Value = 6D;
            udHours.ValueChanged += new System.EventHandler(SIPud_ValueChanged);
            // 
            // lblHour
            // 
            resources.ApplyResources(lblHour, "lblHour");
            lblHour.BackColor = System.Drawing.Color.FromArgb(234, 234, 234);
            lblHour.Blink = 0;
            lblHour.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            lblHour.FrameColor = System.Drawing.Color.Black;
            lblHour.Framed = false;
            lblHour.Name = "lblHour";
            lblHour.TextAlign = System.Drawing.ContentAlignment.TopRight;
            lblHour.Transparent = true;
            // 
            // transparentLabel9
            // 
            resources.ApplyResources(transparentLabel9, "transparentLabel9");
            transparentLabel9.BackColor = System.Drawing.Color.FromArgb(234, 234, 234);
            transparentLabel9.Blink = 0;
            transparentLabel9.ForeColor = System.Drawing.Color.FromArgb(57, 57, 57);
            transparentLabel9.FrameColor = System.Drawing.Color.Black;
            transparentLabel9.Framed = false;
            transparentLabel9.Name = "transparentLabel9";
            transparentLabel9.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            transparentLabel9.Transparent = true;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            BackColor = System.Drawing.Color.FromArgb(221, 221, 221);
            ControlBox = false;
            Controls.Add(tabControl1);
            Controls.Add(coloredButtonReturn);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormRennodexParameters";
            this.Load += new System.EventHandler(FormRennodexParameters_Load);
            this.LocationChanged += new System.EventHandler(FormRennodexParameters_LocationChanged);
            this.GotFocus += new System.EventHandler(FormRennodexParameters_GotFocus);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(FormRennodexParameters_MouseDown);
            tabControl1.ResumeLayout(false);
            tabPageScaling.ResumeLayout(false);
            transparentPanel9.ResumeLayout(false);
            transparentPanel2.ResumeLayout(false);
            transparentPanel2.PerformLayout();
            pnlDecimalPlaces.ResumeLayout(false);
            panelNormalInterval.ResumeLayout(false);
            panelNormalInterval.PerformLayout();
            tabPageUnits.ResumeLayout(false);
            transparentPanel4.ResumeLayout(false);
            tabPageCatheters.ResumeLayout(false);
            transparentPanel5.ResumeLayout(false);
            transparentPanel5.PerformLayout();
            tabPagePrinting.ResumeLayout(false);
            transparentPanel10.ResumeLayout(false);
            tabPageSound.ResumeLayout(false);
            transparentPanel15.ResumeLayout(false);
            panelBrightness.ResumeLayout(false);
            panelBrightness.PerformLayout();
            transparentPanelSoundChoices.ResumeLayout(false);
            tabPageNetwork.ResumeLayout(false);
            transparentPanel16.ResumeLayout(false);
            transparentPanel16.PerformLayout();
            panelRemoteLogHost.ResumeLayout(false);
            panelRemoteLogHost.PerformLayout();
            panelRemoteDataHost.ResumeLayout(false);
            panelRemoteDataHost.PerformLayout();
            tabPageSDCard.ResumeLayout(false);
            transparentPanel17.ResumeLayout(false);
            panelLanguages.ResumeLayout(false);
            panelApplications.ResumeLayout(false);
            transparentPanelMountSD.ResumeLayout(false);
            tabPageVialType.ResumeLayout(false);
            transparentPanel1.ResumeLayout(false);
            tabPageQA.ResumeLayout(false);
            transparentPanel18.ResumeLayout(false);
            pnlRunEveryXHour.ResumeLayout(false);
            ResumeLayout(false);
        }
	}
}
