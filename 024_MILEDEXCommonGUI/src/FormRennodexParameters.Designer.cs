using System;
using System.Drawing;
using System.Windows.Forms;
using MILEDEX.WinCEControls;

namespace MILEDEX.Common.GUI
{
	public partial class FormRennodexParameters
	{
		/// <summary>
		/// Places c on parent at (x, y) with size (w, h) and, when given, its text.
		/// </summary>
		private static T Put<T>(T c, Control parent, int x, int y, int w, int h, string text = null) where T : Control
		{
			c.Bounds = new Rectangle(x, y, w, h);
			if (text != null) c.Text = text;
			parent.Controls.Add(c);
			return c;
		}

		/// <summary>
		/// Builds the nine settings tabs: scaling, units, catheters, printing, sound, network, SD
		/// card, quality assurance and vial type.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			mainMenu1 = new MainMenu();
			imageList1 = new ImageList(components);
			SuspendLayout();
			Font = new Font("Arial", 12F);
			BackColor = Color.FromArgb(221, 221, 221);
			ClientSize = new Size(800, 568);
			FormBorderStyle = FormBorderStyle.None;
			StartPosition = FormStartPosition.Manual;
			Location = new Point(0, 0);
			Name = "FormRennodexParameters";
			Text = "Parameters";

			tabControl1 = Put(new TabControlSound(), this, 0, 0, 800, 500);
			tabPageScaling = Put(new TabPage(), tabControl1, 0, 0, 792, 468, "Scaling");
			tabPageUnits = Put(new TabPage(), tabControl1, 0, 0, 792, 468, "Units");
			tabPageCatheters = Put(new TabPage(), tabControl1, 0, 0, 792, 468, "Catheters");
			tabPagePrinting = Put(new TabPage(), tabControl1, 0, 0, 792, 468, "Printing");
			tabPageSound = Put(new TabPage(), tabControl1, 0, 0, 792, 468, "Sound");
			tabPageNetwork = Put(new TabPage(), tabControl1, 0, 0, 792, 468, "Network");
			tabPageSDCard = Put(new TabPage(), tabControl1, 0, 0, 792, 468, "SD card");
			tabPageQA = Put(new TabPage(), tabControl1, 0, 0, 792, 468, "QA");
			tabPageVialType = Put(new TabPage(), tabControl1, 0, 0, 792, 468, "Vial type");
			coloredButtonReturn = Put(new ColoredButton(), this, 664, 508, 128, 52, "Return");
			coloredButtonReturn.BackColor = Color.FromArgb(153, 204, 153);
			coloredButtonReturn.DrawStyle = DrawStyleEnum.OnlyText;
			coloredButtonReturn.Type = KeyType.OK;

			// Scaling
			transparentPanel2 = Put(new TransparentPanel(), tabPageScaling, 8, 8, 776, 452);
			labelAnalyte = Put(new Label(), transparentPanel2, 8, 8, 140, 28, "Analyte");
			comboBoxAnalytes = Put(new ComboBoxSound(), transparentPanel2, 150, 8, 260, 28);
			labelCatheter = Put(new Label(), transparentPanel2, 8, 44, 140, 28, "Catheter");
			comboBoxCatheters = Put(new ComboBoxSound(), transparentPanel2, 150, 44, 260, 28);
			panel1 = Put(new TransparentPanel(), transparentPanel2, 8, 84, 402, 112);
			labelYAxisScale = Put(new Label(), panel1, 0, 0, 400, 28, "Y axis scale");
			labelYMin = Put(new Label(), panel1, 0, 36, 140, 28, "Minimum");
			sipNumericBoxYMin = Put(new SIPNumericBox(), panel1, 142, 36, 120, 28);
			labelYMinUnit = Put(new Label(), panel1, 268, 36, 120, 28);
			labelYMax = Put(new Label(), panel1, 0, 72, 140, 28, "Maximum");
			sipNumericBoxYMax = Put(new SIPNumericBox(), panel1, 142, 72, 120, 28);
			labelYMaxUnit = Put(new Label(), panel1, 268, 72, 120, 28);
			checkBoxUseNormalInterval = Put(new CheckBoxSound(), transparentPanel2, 8, 204, 402, 28, "Normal interval");
			panelNormalInterval = Put(new TransparentPanel(), transparentPanel2, 8, 240, 402, 76);
			labelNormalIntervalMin = Put(new Label(), panelNormalInterval, 0, 0, 140, 28, "Minimum");
			sipNumericBoxNormalIntervalMin = Put(new SIPNumericBox(), panelNormalInterval, 142, 0, 120, 28);
			labelNormalIntervalMax = Put(new Label(), panelNormalInterval, 0, 40, 140, 28, "Maximum");
			sipNumericBoxNormalIntervalMax = Put(new SIPNumericBox(), panelNormalInterval, 142, 40, 120, 28);
			transparentPanel8 = Put(new TransparentPanel(), transparentPanel2, 430, 8, 330, 72);
			label9 = Put(new Label(), transparentPanel8, 0, 0, 330, 28, "Time scale");
			cbTimeScale = Put(new ComboBoxSound(), transparentPanel8, 0, 34, 200, 28);
			cbTimeScale.Items.AddRange(new object[] { "2 min", "1 h", "2 h", "6 h", "24 h" });
			cbOutsideNormalIntervalIndicator = Put(new CheckBoxSound(), transparentPanel2, 430, 92, 340, 28, "Mark values outside interval");
			cbTrendReminder = Put(new CheckBoxSound(), transparentPanel2, 430, 128, 340, 28, "Trend reminder");
			lblInstruction = Put(new Label(), transparentPanel2, 430, 168, 340, 120);
			coloredButtonPrint = Put(new ColoredButton(), transparentPanel2, 430, 388, 160, 52, "Print");

			// Units
			transparentPanel4 = Put(new TransparentPanel(), tabPageUnits, 8, 8, 776, 452);
			label2 = Put(new Label(), transparentPanel4, 8, 8, 300, 28, "Analyte");
			listBoxAnalytes = Put(new ListBoxSound(), transparentPanel4, 8, 40, 300, 320);
			label4 = Put(new Label(), transparentPanel4, 330, 8, 200, 28, "Unit");
			comboBoxSoundUnit = Put(new ComboBoxSound(), transparentPanel4, 330, 40, 200, 28);

			// Catheters
			transparentLabel1 = Put(new TransparentLabel(), tabPageCatheters, 8, 8, 400, 28, "Catheter locations");
			listBoxCatheterLocations = Put(new ListBoxSound(), tabPageCatheters, 8, 40, 300, 320);
			sipTextBoxEdit = Put(new SIPTextBox(), tabPageCatheters, 330, 40, 300, 28);
			coloredButtonAdd = Put(new ColoredButton(), tabPageCatheters, 330, 84, 140, 52, "Add");
			coloredButtonDelete = Put(new ColoredButton(), tabPageCatheters, 490, 84, 140, 52, "Delete");

			// Printing
			panel2 = Put(new Panel(), tabPagePrinting, 8, 8, 776, 452);
			checkBoxSoundAutomaticPrintOut = Put(new CheckBoxSound(), panel2, 8, 8, 400, 28, "Daily printout");
			transparentPanelDailyPrintTime = Put(new TransparentPanel(), panel2, 8, 44, 400, 36);
			transparentLabel2 = Put(new TransparentLabel(), transparentPanelDailyPrintTime, 0, 0, 150, 28, "Print time");
			comboBoxSoundDailyPrintTimeHour = Put(new ComboBoxSound(), transparentPanelDailyPrintTime, 160, 0, 80, 28);
			transparentLabel3 = Put(new TransparentLabel(), transparentPanelDailyPrintTime, 244, 0, 16, 28, ":");
			comboBoxSoundDailyPrintTimeMinute = Put(new ComboBoxSound(), transparentPanelDailyPrintTime, 264, 0, 80, 28);
			for (int i = 0; i < 24; i++) comboBoxSoundDailyPrintTimeHour.Items.Add(i.ToString("00"));
			for (int i = 0; i < 60; i += 5) comboBoxSoundDailyPrintTimeMinute.Items.Add(i.ToString("00"));
			coloredButtonPrintAll = Put(new ColoredButton(), panel2, 8, 120, 220, 52, "Print settings");

			// Sound
			checkBoxSound = Put(new CheckBoxSound(), tabPageSound, 8, 8, 300, 28, "Sound");
			transparentPanelSoundChoices = Put(new TransparentPanel(), tabPageSound, 8, 44, 300, 72);
			radioButtonSoundMenuSelSound = Put(new RadioButtonSound(), transparentPanelSoundChoices, 0, 0, 300, 28, "Click");
			radioButtonSoundMenuPopSound = Put(new RadioButtonSound(), transparentPanelSoundChoices, 0, 36, 300, 28, "Pop");
			pictureBox2 = Put(new PictureBox(), tabPageSound, 330, 8, 64, 64);

			// Network
			checkBoxSendData = Put(new CheckBoxSound(), tabPageNetwork, 8, 8, 380, 28, "Send data to host");
			panelRemoteDataHost = Put(new TransparentPanel(), tabPageNetwork, 8, 40, 380, 72);
			label1 = Put(new Label(), panelRemoteDataHost, 0, 0, 80, 28, "Host");
			sipTextBoxRemoteDataHost = Put(new SIPTextBox(), panelRemoteDataHost, 84, 0, 280, 28);
			label5 = Put(new Label(), panelRemoteDataHost, 0, 36, 80, 28, "Port");
			sipTextBoxRemoteDataPort = Put(new SIPNumericBox(), panelRemoteDataHost, 84, 36, 120, 28);
			panelSendData = Put(new TransparentPanel(), tabPageNetwork, 8, 120, 380, 76);
			transparentPanel3 = Put(new TransparentPanel(), panelSendData, 0, 0, 380, 76);
			label8 = Put(new Label(), transparentPanel3, 0, 0, 380, 28, "Protocol");
			rbXML = Put(new RadioButtonSound(), transparentPanel3, 0, 36, 100, 28, "XML");
			rbASTM = Put(new RadioButtonSound(), transparentPanel3, 110, 36, 100, 28, "ASTM");
			rbMiledexExt = Put(new RadioButtonSound(), transparentPanel3, 220, 36, 150, 28, "MILEDEX ext.");
			checkBoxSendSerialData = Put(new CheckBoxSound(), tabPageNetwork, 8, 204, 380, 28, "Send data on serial port");
			checkBoxSendLog = Put(new CheckBoxSound(), tabPageNetwork, 400, 8, 380, 28, "Send log to host");
			panelRemoteLogHost = Put(new TransparentPanel(), tabPageNetwork, 400, 40, 380, 72);
			label3 = Put(new Label(), panelRemoteLogHost, 0, 0, 80, 28, "Host");
			sipTextBoxRemoteLogHost = Put(new SIPTextBox(), panelRemoteLogHost, 84, 0, 280, 28);
			label6 = Put(new Label(), panelRemoteLogHost, 0, 36, 80, 28, "Port");
			sipTextBoxRemoteLogPort = Put(new SIPNumericBox(), panelRemoteLogHost, 84, 36, 120, 28);
			transparentPanel6 = Put(new TransparentPanel(), tabPageNetwork, 400, 120, 380, 112);
			transparentLabel6 = Put(new TransparentLabel(), transparentPanel6, 0, 0, 380, 28, "Logging");
			cbLogErrors = Put(new CheckBoxSound(), transparentPanel6, 0, 36, 380, 28, "Log errors");
			cbLogInfo = Put(new CheckBoxSound(), transparentPanel6, 0, 72, 380, 28, "Log run information");
			labelIP = Put(new Label(), tabPageNetwork, 8, 424, 600, 28);

			// SD card
			transparentPanelMountSD = Put(new TransparentPanel(), tabPageSDCard, 8, 8, 776, 36);
			labelEnterSD = Put(new Label(), transparentPanelMountSD, 0, 0, 776, 28, "Insert the SD card");
			labelStoreOnSD = Put(new Label(), tabPageSDCard, 8, 64, 400, 28, "Store settings on SD card");
			coloredButtonStoreSettings = Put(new ColoredButton(), tabPageSDCard, 420, 52, 160, 52, "Store");
			labelLoadFromSD = Put(new Label(), tabPageSDCard, 8, 124, 400, 28, "Load settings from SD card");
			coloredButtonLoadSettings = Put(new ColoredButton(), tabPageSDCard, 420, 112, 160, 52, "Load");
			panelApplications = Put(new Panel(), tabPageSDCard, 8, 176, 580, 36);
			label7 = Put(new Label(), panelApplications, 0, 0, 160, 28, "Application");
			comboBoxApplications = Put(new ComboBox(), panelApplications, 170, 0, 300, 28);
			panelLanguages = Put(new Panel(), tabPageSDCard, 8, 224, 580, 80);
			radioButtonEN = Put(new RadioButton(), panelLanguages, 0, 0, 110, 28, "English");
			radioButtonDE = Put(new RadioButton(), panelLanguages, 115, 0, 110, 28, "Deutsch");
			radioButtonDEAT = Put(new RadioButton(), panelLanguages, 230, 0, 110, 28, "DE (AT)");
			radioButtonDELU = Put(new RadioButton(), panelLanguages, 345, 0, 110, 28, "DE (LU)");
			radioButtonFR = Put(new RadioButton(), panelLanguages, 460, 0, 110, 28, "Français");
			radioButtonIT = Put(new RadioButton(), panelLanguages, 0, 40, 110, 28, "Italiano");
			radioButtonES = Put(new RadioButton(), panelLanguages, 115, 40, 110, 28, "Español");
			radioButtonNL = Put(new RadioButton(), panelLanguages, 230, 40, 110, 28, "Nederlands");
			radioButtonDK = Put(new RadioButton(), panelLanguages, 345, 40, 110, 28, "Dansk");
			radioButtonSV = Put(new RadioButton(), panelLanguages, 460, 40, 110, 28, "Svenska");

			// QA
			transparentPanel5 = Put(new TransparentPanel(), tabPageQA, 8, 8, 776, 124);
			transparentLabel5 = Put(new TransparentLabel(), transparentPanel5, 0, 0, 400, 28, "Automatic controls");
			cbRunAtReagentChange = Put(new CheckBoxSound(), transparentPanel5, 0, 36, 400, 28, "Run at reagent change");
			panelRunRegularly = Put(new TransparentPanel(), transparentPanel5, 0, 72, 400, 40);
			lblHour = Put(new TransparentLabel(), panelRunRegularly, 0, 4, 220, 28, "Run every (hours)");
			udHours = Put(new SIPNumUpDown(), panelRunRegularly, 230, 0, 140, 36);
			udHours.Minimum = 0;
			udHours.Maximum = 24;
			btnRunAutoControlNow = Put(new ColoredButton(), transparentPanel5, 420, 36, 200, 52, "Run now");
			panelMultipleSampleInjections = Put(new TransparentPanel(), tabPageQA, 8, 140, 600, 40);
			cbMultipleSampleInjections = Put(new CheckBoxSound(), panelMultipleSampleInjections, 0, 4, 320, 28, "Multiple sample injections");
			udMultipleSampleInjections = Put(new SIPNumUpDown(), panelMultipleSampleInjections, 330, 0, 140, 36);
			udMultipleSampleInjections.Minimum = 1;
			udMultipleSampleInjections.Maximum = 5;
			cbUseVialID = Put(new CheckBoxSound(), tabPageQA, 8, 188, 400, 28, "Use vial ID");
			pnlAnalysisOrder = Put(new TransparentPanel(), tabPageQA, 8, 224, 600, 112);
			transparentLabel20 = Put(new TransparentLabel(), pnlAnalysisOrder, 0, 0, 400, 28, "Analysis order");
			rbAnalysisOrderNormal = Put(new RadioButtonSound(), pnlAnalysisOrder, 0, 36, 180, 28, "Normal");
			rbAnalysisOrderTime = Put(new RadioButtonSound(), pnlAnalysisOrder, 190, 36, 180, 28, "Time");
			rbAnalysisOrderRandom = Put(new RadioButtonSound(), pnlAnalysisOrder, 380, 36, 180, 28, "Random");
			transparentPanel7 = Put(new TransparentPanel(), tabPageQA, 8, 344, 600, 8);

			// Vial type
			transparentPanel1 = Put(new TransparentPanel(), tabPageVialType, 8, 8, 776, 300);
			transparentLabel4 = Put(new TransparentLabel(), transparentPanel1, 0, 0, 400, 28, "Vial type");
			viMicrovial = Put(new VialIndicator(), transparentPanel1, 20, 48, 48, 120);
			lblMicrovial = Put(new TransparentLabel(), transparentPanel1, 76, 96, 170, 28, "MicroVial");
			viChromacol = Put(new VialIndicator(), transparentPanel1, 270, 48, 48, 120);
			lblChromacol = Put(new TransparentLabel(), transparentPanel1, 326, 96, 170, 28, "Chromacol");
			viETH = Put(new VialIndicator(), transparentPanel1, 520, 48, 48, 120);
			lblETH = Put(new TransparentLabel(), transparentPanel1, 576, 96, 170, 28, "ETH");
			viChromacol.MicroVialType = MILEDEX.WinCEControls.VialTypeEnum.Chromacol;
			viETH.MicroVialType = MILEDEX.WinCEControls.VialTypeEnum.ETH;

			// Shown or enabled by their check boxes, which start unchecked.
			panelNormalInterval.Visible = false;
			panelRemoteLogHost.Visible = false;
			transparentPanelDailyPrintTime.Enabled = false;
			transparentPanelSoundChoices.Enabled = false;
			foreach (ColoredButton b in new ColoredButton[] { coloredButtonPrint, coloredButtonAdd, coloredButtonDelete, coloredButtonPrintAll,
				coloredButtonStoreSettings, coloredButtonLoadSettings, btnRunAutoControlNow })
			{
				b.BackColor = Color.FromArgb(153, 204, 153);
				b.DrawStyle = DrawStyleEnum.OnlyText;
			}

			Load += new EventHandler(FormRennodexParameters_Load);
			GotFocus += new EventHandler(FormRennodexParameters_GotFocus);
			LostFocus += new EventHandler(FormRennodexParameters_LostFocus);
			MouseDown += new MouseEventHandler(FormRennodexParameters_MouseDown);
			coloredButtonReturn.Click += new EventHandler(coloredButtonReturn_Click);
			tabControl1.SelectedIndexChanged += new EventHandler(tabControl1_SelectedIndexChanged);
			comboBoxAnalytes.Enter += new EventHandler(RememberScalingFieldsOnFocus);
			comboBoxAnalytes.SelectedIndexChanged += new EventHandler(comboBoxAnalytes_SelectedIndexChanged);
			comboBoxCatheters.Enter += new EventHandler(RememberScalingFieldsOnFocus);
			comboBoxCatheters.SelectedIndexChanged += new EventHandler(PopulateScalingFieldsOnFocus);
			sipNumericBoxYMin.LostFocus += new EventHandler(sipNumericBoxYMin_LostFocus);
			sipNumericBoxYMin.Validating += new System.ComponentModel.CancelEventHandler(sipNumericBoxYMin_Validating);
			sipNumericBoxYMax.LostFocus += new EventHandler(sipNumericBoxYMax_LostFocus);
			sipNumericBoxYMax.Validating += new System.ComponentModel.CancelEventHandler(sipNumericBoxYMax_Validating);
			sipNumericBoxNormalIntervalMin.LostFocus += new EventHandler(sipNumericBoxNormalIntervalMin_LostFocus);
			sipNumericBoxNormalIntervalMax.LostFocus += new EventHandler(sipNumericBoxNormalIntervalMax_LostFocus);
			checkBoxUseNormalInterval.CheckStateChanged += new EventHandler(checkBoxUseNormalInterval_CheckStateChanged);
			checkBoxUseNormalInterval.Click += new EventHandler(checkBoxUseNormalInterval_Click);
			cbTimeScale.SelectedIndexChanged += new EventHandler(cbTimeScale_SelectedIndexChanged);
			cbOutsideNormalIntervalIndicator.CheckStateChanged += new EventHandler(cbOutsideNormalIntervalIndicator_CheckStateChanged);
			cbTrendReminder.CheckStateChanged += new EventHandler(cbTrendReminder_CheckStateChanged);
			coloredButtonPrint.Click += new EventHandler(coloredButtonPrint_Click);
			listBoxAnalytes.SelectedIndexChanged += new EventHandler(listBoxAnalytes_SelectedIndexChanged);
			comboBoxSoundUnit.SelectedIndexChanged += new EventHandler(comboBoxSoundUnit_SelectedIndexChanged);
			listBoxCatheterLocations.SelectedIndexChanged += new EventHandler(listBoxCatheterLocations_SelectedIndexChanged);
			coloredButtonAdd.Click += new EventHandler(coloredButtonAdd_Click);
			coloredButtonDelete.Click += new EventHandler(coloredButtonDelete_Click);
			checkBoxSoundAutomaticPrintOut.CheckStateChanged += new EventHandler(checkBoxSoundAutomaticPrintOut_CheckStateChanged);
			comboBoxSoundDailyPrintTimeHour.SelectedIndexChanged += new EventHandler(SetDirtyOnEvent);
			comboBoxSoundDailyPrintTimeMinute.SelectedIndexChanged += new EventHandler(SetDirtyOnEvent);
			coloredButtonPrintAll.Click += new EventHandler(coloredButtonPrintAll_Click);
			checkBoxSound.CheckStateChanged += new EventHandler(checkBoxSound_CheckStateChanged);
			radioButtonSoundMenuSelSound.CheckedChanged += new EventHandler(radioButtonSoundMenuSelSound_CheckedChanged);
			radioButtonSoundMenuPopSound.CheckedChanged += new EventHandler(radioButtonSoundMenuPopSound_CheckedChanged);
			checkBoxSendData.CheckStateChanged += new EventHandler(checkBoxSendData_CheckStateChanged);
			checkBoxSendLog.CheckStateChanged += new EventHandler(checkBoxSendLog_CheckStateChanged);
			checkBoxSendSerialData.CheckStateChanged += new EventHandler(SetDirtyOnEvent);
			sipTextBoxRemoteDataHost.TextChanged += new EventHandler(SetDirtyOnEvent);
			sipTextBoxRemoteDataPort.TextChanged += new EventHandler(SetDirtyOnEvent);
			sipTextBoxRemoteLogHost.TextChanged += new EventHandler(SetDirtyOnEvent);
			sipTextBoxRemoteLogPort.TextChanged += new EventHandler(SetDirtyOnEvent);
			rbXML.CheckedChanged += new EventHandler(SetDirtyOnEvent);
			rbASTM.CheckedChanged += new EventHandler(SetDirtyOnEvent);
			rbMiledexExt.CheckedChanged += new EventHandler(SetDirtyOnEvent);
			cbLogErrors.CheckStateChanged += new EventHandler(cbLogErrors_CheckStateChanged);
			cbLogInfo.CheckStateChanged += new EventHandler(cbLogInfo_CheckStateChanged);
			coloredButtonStoreSettings.Click += new EventHandler(coloredButtonStoreSettings_Click);
			coloredButtonLoadSettings.Click += new EventHandler(coloredButtonLoadSettings_Click);
			comboBoxApplications.SelectedIndexChanged += new EventHandler(comboBoxApplications_SelectedIndexChanged);
			cbRunAtReagentChange.CheckStateChanged += new EventHandler(SetDirtyOnEvent);
			udHours.ValueChanged += new EventHandler(SetDirtyOnEvent);
			btnRunAutoControlNow.Click += new EventHandler(btnRunAutoControlNow_Click);
			cbMultipleSampleInjections.CheckStateChanged += new EventHandler(cbMultipleSampleInjections_CheckStateChanged);
			cbUseVialID.CheckStateChanged += new EventHandler(SetDirtyOnEvent);
			rbAnalysisOrderNormal.CheckedChanged += new EventHandler(SetDirtyOnEvent);
			rbAnalysisOrderTime.CheckedChanged += new EventHandler(SetDirtyOnEvent);
			rbAnalysisOrderRandom.CheckedChanged += new EventHandler(SetDirtyOnEvent);
			viMicrovial.MyClick += new EventHandler(viMicrovial_MyClick);
			viChromacol.MyClick += new EventHandler(viPreclinical_MyClick);
			viETH.MyClick += new EventHandler(viETH_MyClick);
			ResumeLayout(false);
		}
	}
}
