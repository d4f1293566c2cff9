/*
 * Displays up to three trend graphs of one patient's measurements on a shared time axis, and
 * builds the same data into printed or saved reports. The patient, analyte and catheter combo
 * boxes drive SetGraph and Fixceg, which fetch series from theIViewController, apply scale and
 * limit settings from RennodexParameters, then call SetXProperties so every graph and
 * timeScrollBar1 share one range. Choices are stored per patient position in
 * FormPatient.LastSettings, and inhibitWriteSettings and NoOnChange mute saves and handlers while
 * code sets values. PrintToArrayList merges each catheter's series into time-aligned rows through
 * FindFirstInTime; DoThePrint pages those rows through pd_PrintPage, and DoTheActualSave writes
 * them to external media.
 */
using Analytes = MILEDEX.Common.GUI.Analytes;
using MILEDEX.Common.GUI;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using MILEDEX.Common;
using MILEDEX.Common.GUI.Enums;
using MILEDEX.Data;
using MILEDEX.OSAccess;
using MILEDEX.SeriesBase;
using MILEDEX.ViewLibrary;
using MILEDEX.ViewLibrary.DataClasses;
using MILEDEX.ViewLibrary.Enumerations;
using MILEDEX.WinCEControls;
using Microsoft.Win32;
using FenmeLia;

namespace MILEDEX.UserGUI
{
	/// <summary>
	/// A borderless dialog tied to the FormInitial passed to its constructor, which it calls back
	/// to show other dialogs, drive status indicators and reach the data controller.
	/// </summary>
	public class FormGraphs : FormWithTryAction, IForscusForms
	{
		private CEGraphics ceGraphics1;
		private CEGraphics ceGraphics2;
		private CEGraphics ceGraphics3;
		public ColoredButton coloredButtonPrintAll;
		public ColoredButton coloredButtonAnalyze;
		private ImageList imageList1;
		public FormInitial formInitial;
		public ColoredButton coloredButtonPatient;
		public ColoredButton coloredButtonActions;
		public FormForscusVials formForscusVials;
		public DateTime startTime;
		public DateTime stopTime;
		public bool isPrinting;
		public bool printingOK;
		public bool inhibitWriteSettings;

		/// <summary>
		/// -1 until a patient row has been accepted. cboxGraphPatients_SelectedIndexChanged uses it
		/// to ignore a reselected row and to jump back from short, empty-looking rows.
		/// </summary>
		public int LastSelectedIndex { get => _LastSelectedIndex; set => _LastSelectedIndex = value; }

		/// <summary>
		/// Starts at one minute and is replaced with the x axis update interval each time
		/// SetXProperties runs.
		/// </summary>
		public TimeSpan scrollInterval = new TimeSpan(0, 1, 0);
        private TransparentLabel valueDisplay1;
        private TransparentLabel valueDisplay2;
        private TransparentLabel valueDisplay3;
        private Timer timer1;
		public ColoredButton btnEvent;
        /// <summary>
        /// One-shot flag: cboxAnalyteChange clears it and returns at once, so exactly one analyte
        /// change event is swallowed for each time it is set.
        /// </summary>
        private bool NoOnChange;
		private int _LastSelectedIndex = -1;
        private ColoredButton btnScrollEnd;
        private ColoredButton btnScrollStart;
        public FormEvents frmEvents;
        private TransparentLabel transparentLabelNotes;
        /// <summary>
        /// Note text for the selected patient. SetPatientCombo and the patient combo handler fill
        /// it, and a non-empty value makes btnNotes visible in ActivateForm.
        /// </summary>
        private string currentNote = "";
        private Color currentNoteBackground = Color.Gray;
        private ColoredButton btnNotes;
        private ColoredButton btn12hInterval;
        private ColoredButton btn24hInterval;
        private ColoredButton btn48hInterval;
		private MyTimeScrollBar timeScrollBar1;
        public FormMDPoints frmMDPoints;
        private PictureBox pictureBox1;
        private Panel pnlHideButtons;
        private IContainer components;
        public ComboBoxMH cboxGraphPatients;
        private ComboBoxMH comboBoxAnalyteGraph1;
        private ComboBoxMH comboBoxCatheterGraph1;
        private ComboBoxMH comboBoxCatheterGraph2;
        private ComboBoxMH comboBoxAnalyteGraph2;
        private ComboBoxMH comboBoxCatheterGraph3;
        private ComboBoxMH comboBoxAnalyteGraph3;
        private RotatedLabel rotatedLabel1;
        private RotatedLabel rotatedLabel2;
        private RotatedLabel rotatedLabel3;
        /// <summary>
        /// Number of leading printStrings lines repeated at the top of every printed page.
        /// DoThePrint overwrites it: 2 for the parameter and log prints, 5 for patient data.
        /// </summary>
        private int headerLines = 5;
        /// <summary>
        /// When false, InvokedPrint prints without first calling AskForPrint.
        /// </summary>
        public bool AskFirst = true;
        private Timer timerTextFlash;
        public FormPrint formPrint;
        private Font printFont;
        private Font headerFont;
        private int pageNumber;
        private bool AsCSV;
        private int currentLine;
        /// <summary>
        /// Lines consumed by pd_PrintPage. It must be assigned before DoThePrint runs, either from
        /// another form's list or from PrintToArrayList.
        /// </summary>
        private System.Collections.ArrayList printStrings;
        /// <summary>
        /// Ten spaces at first. The tab layout of PrintToArrayList replaces it with a single tab
        /// and uses it as the filler for empty cells.
        /// </summary>
        private string emptysub = "".PadLeft(10);
        private CEGraphics ceGraphic;
        /// <summary>
        /// 1-based graph selector shared by the scroll-to-start and scroll-to-end buttons. Each
        /// click acts on this graph and then advances it 1→2→3→1.
        /// </summary>
        private int ceGraphicIndex = 1;

        /// <summary>
        /// Wires the touch, axis and label-click events of the three graphs, then sets a
        /// provisional view: today as start, a 24-hour interval and an eight-day range. The first
        /// SetXProperties call replaces this view.
        /// </summary>
        public FormGraphs(FormInitial f)
		{
			//
			// Required for Windows Form Designer support
			//
			InitialLocation = CommonConstants.DialogLocation;
            InitializeComponent();

            ceGraphics1.OnTouch += ceGraphics1_OnTouch;
            ceGraphics2.OnTouch += ceGraphics2_OnTouch;
            ceGraphics3.OnTouch += ceGraphics3_OnTouch;
            ceGraphics1.OnTouchYAxis += ceGraphics1_OnTouchYAxis;
            ceGraphics2.OnTouchYAxis += ceGraphics2_OnTouchYAxis;
            ceGraphics3.OnTouchYAxis += ceGraphics3_OnTouchYAxis;
            ceGraphics1.OnTouchXAxis += ceGraphics1_OnTouchXAxis;
            ceGraphics2.OnTouchXAxis += ceGraphics2_OnTouchXAxis;
            ceGraphics3.OnTouchXAxis += ceGraphics3_OnTouchXAxis;
            valueDisplay1.Click += valueDisplay1_Click;
            valueDisplay2.Click += valueDisplay2_Click;
            valueDisplay3.Click += valueDisplay3_Click;
            //
            this.formInitial = f;
			// One vials form is created per graph form and reused by DoAnalyse, OnShowForm and
			// VialRackHolder.
			formForscusVials = new FormForscusVials(f);
            
            DateTime start = DateTime.Today;
			DateTime stop = start.AddDays(1);

			// Each graph gets the same interval and range so that their x axes line up before any
			// data is loaded.
			ceGraphics1.SetXInterval(start, XIntervalEnum.hours24);
			ceGraphics2.SetXInterval(start, XIntervalEnum.hours24);
			ceGraphics3.SetXInterval(start, XIntervalEnum.hours24);
			stop = start.AddDays(8);
			ceGraphics1.SetXRange(start,stop);
			ceGraphics2.SetXRange(start,stop);
			ceGraphics3.SetXRange(start,stop);
            ceGraphics1.ShowDate = true;
            ceGraphics3.ShowTime = true;
            valueDisplay1.AutoSize = true;
            valueDisplay2.AutoSize = true;
            valueDisplay3.AutoSize = true;

            // At this stage the scroll bar counts hours. 8 × 24 − 1 = 191 is the last hour slot of
            // the eight-day range, and one large step is a day. SetXProperties later rescales it
            // to minutes.
            timeScrollBar1.Maximum = 8 * 24 - 1;
            timeScrollBar1.Minimum = 0;
            timeScrollBar1.LargeChange = 24;
            timeScrollBar1.SmallChange = 1;

            timeScrollBar1.Value = 8 * 24 - 1;
			ceGraphics1.Size = ceGraphics1.Size;
			ceGraphics2.Size = ceGraphics1.Size;
			ceGraphics3.Size = ceGraphics1.Size;

            // All three graphs are attached to the single scroll bar, which is what later scroll
            // and TimeScroll calls act on.
            timeScrollBar1.AddGraph(ceGraphics1);
			timeScrollBar1.AddGraph(ceGraphics2);
			timeScrollBar1.AddGraph(ceGraphics3);
			timeScrollBar1.Value = 8 * 24 - 1;
            // Scroll notifications come through ceGraphics1's scroll-bar reference. The handler
            // hides every value label on each scroll.
            ceGraphics1.theTimeScrollBar.OnTimeScroll += theTimeScrollBar_OnTimeScroll;
            // The resize handler keeps the form pinned to its fixed screen location.
            Resize += FormGraphs_Resize;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormGraphs));
			coloredButtonPatient = new MILEDEX.WinCEControls.ColoredButton();
			btnEvent = new MILEDEX.WinCEControls.ColoredButton();
			coloredButtonAnalyze = new MILEDEX.WinCEControls.ColoredButton();
			coloredButtonPrintAll = new MILEDEX.WinCEControls.ColoredButton();
			coloredButtonActions = new MILEDEX.WinCEControls.ColoredButton();
			ceGraphics1 = new MILEDEX.WinCEControls.CEGraphics();
			rotatedLabel1 = new MILEDEX.WinCEControls.RotatedLabel();
			comboBoxCatheterGraph1 = new FenmeLia.ComboBoxMH(components);
			comboBoxAnalyteGraph1 = new FenmeLia.ComboBoxMH(components);
			valueDisplay1 = new MILEDEX.WinCEControls.TransparentLabel();
			transparentLabelNotes = new MILEDEX.WinCEControls.TransparentLabel();
			imageList1 = new System.Windows.Forms.ImageList(components);
			cboxGraphPatients = new FenmeLia.ComboBoxMH(components);
			ceGraphics2 = new MILEDEX.WinCEControls.CEGraphics();
			rotatedLabel2 = new MILEDEX.WinCEControls.RotatedLabel();
			comboBoxCatheterGraph2 = new FenmeLia.ComboBoxMH(components);
			comboBoxAnalyteGraph2 = new FenmeLia.ComboBoxMH(components);
			valueDisplay2 = new MILEDEX.WinCEControls.TransparentLabel();
			ceGraphics3 = new MILEDEX.WinCEControls.CEGraphics();
			rotatedLabel3 = new MILEDEX.WinCEControls.RotatedLabel();
			comboBoxCatheterGraph3 = new FenmeLia.ComboBoxMH(components);
			comboBoxAnalyteGraph3 = new FenmeLia.ComboBoxMH(components);
			valueDisplay3 = new MILEDEX.WinCEControls.TransparentLabel();
			timer1 = new System.Windows.Forms.Timer(components);
			btnScrollEnd = new MILEDEX.WinCEControls.ColoredButton();
			btnScrollStart = new MILEDEX.WinCEControls.ColoredButton();
			btnNotes = new MILEDEX.WinCEControls.ColoredButton();
			btn12hInterval = new MILEDEX.WinCEControls.ColoredButton();
			btn24hInterval = new MILEDEX.WinCEControls.ColoredButton();
			btn48hInterval = new MILEDEX.WinCEControls.ColoredButton();
			timeScrollBar1 = new MILEDEX.WinCEControls.MyTimeScrollBar();
			pictureBox1 = new System.Windows.Forms.PictureBox();
			pnlHideButtons = new System.Windows.Forms.Panel();
			timerTextFlash = new System.Windows.Forms.Timer(components);
			ceGraphics1.SuspendLayout();
			ceGraphics2.SuspendLayout();
			ceGraphics3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(pictureBox1)).BeginInit();
			SuspendLayout();
			//
			// coloredButtonPatient
			//
			coloredButtonPatient.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(204)), ((System.Byte)(153)));
			coloredButtonPatient.BackColorControl = null;
			coloredButtonPatient.Blink = 0;
			coloredButtonPatient.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			resources.ApplyResources(coloredButtonPatient, "coloredButtonPatient");
			coloredButtonPatient.LastControl = null;
			coloredButtonPatient.MultipleLines = false;
			coloredButtonPatient.Name = "coloredButtonPatient";
			coloredButtonPatient.NextControl = btnEvent;
			coloredButtonPatient.NormalImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonPatient.NormalImage")));
			coloredButtonPatient.PressedImage = null;
			coloredButtonPatient.RepeatKey = false;
			coloredButtonPatient.Transparent = false;
			coloredButtonPatient.Type = MILEDEX.WinCEControls.KeyType.Normal;
			coloredButtonPatient.Click += coloredButtonPatient_Click;
			//
			// btnEvent
			//
			btnEvent.BackColorControl = null;
			btnEvent.Blink = 0;
			btnEvent.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			resources.ApplyResources(btnEvent, "btnEvent");
			btnEvent.LastControl = null;
			btnEvent.MultipleLines = false;
			btnEvent.Name = "btnEvent";
			btnEvent.NextControl = coloredButtonAnalyze;
			btnEvent.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnEvent.NormalImage")));
			btnEvent.PressedImage = ((System.Drawing.Image)(resources.GetObject("btnEvent.PressedImage")));
			btnEvent.RepeatKey = false;
			btnEvent.Transparent = true;
			btnEvent.Type = MILEDEX.WinCEControls.KeyType.Normal;
			btnEvent.Click += btnEvent_Click;
			//
			// coloredButtonAnalyze
			//
			coloredButtonAnalyze.BackColorControl = null;
			coloredButtonAnalyze.Blink = 0;
			coloredButtonAnalyze.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			resources.ApplyResources(coloredButtonAnalyze, "coloredButtonAnalyze");
			coloredButtonAnalyze.LastControl = null;
			coloredButtonAnalyze.MultipleLines = false;
			coloredButtonAnalyze.Name = "coloredButtonAnalyze";
			coloredButtonAnalyze.NextControl = coloredButtonPrintAll;
			coloredButtonAnalyze.NormalImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonAnalyze.NormalImage")));
			coloredButtonAnalyze.PressedImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonAnalyze.PressedImage")));
			coloredButtonAnalyze.RepeatKey = false;
			coloredButtonAnalyze.Transparent = true;
			coloredButtonAnalyze.Type = MILEDEX.WinCEControls.KeyType.Normal;
			coloredButtonAnalyze.Click += ForscusAnalyzeClick;
			//
			// coloredButtonPrintAll
			//
			coloredButtonPrintAll.BackColorControl = null;
			coloredButtonPrintAll.Blink = 0;
			coloredButtonPrintAll.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			resources.ApplyResources(coloredButtonPrintAll, "coloredButtonPrintAll");
			coloredButtonPrintAll.LastControl = null;
			coloredButtonPrintAll.MultipleLines = false;
			coloredButtonPrintAll.Name = "coloredButtonPrintAll";
			coloredButtonPrintAll.NextControl = null;
			coloredButtonPrintAll.NormalImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonPrintAll.NormalImage")));
			coloredButtonPrintAll.PressedImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonPrintAll.PressedImage")));
			coloredButtonPrintAll.RepeatKey = false;
			coloredButtonPrintAll.Transparent = true;
			coloredButtonPrintAll.Type = MILEDEX.WinCEControls.KeyType.Normal;
			coloredButtonPrintAll.Click += coloredButtonPrintAll_Click;
			//
			// coloredButtonActions
			//
			coloredButtonActions.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(204)), ((System.Byte)(153)));
			coloredButtonActions.BackColorControl = null;
			coloredButtonActions.Blink = 0;
			coloredButtonActions.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			resources.ApplyResources(coloredButtonActions, "coloredButtonActions");
			coloredButtonActions.LastControl = null;
			coloredButtonActions.MultipleLines = false;
			coloredButtonActions.Name = "coloredButtonActions";
			coloredButtonActions.NextControl = coloredButtonPatient;
			coloredButtonActions.NormalImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonActions.NormalImage")));
			coloredButtonActions.PressedImage = null;
			coloredButtonActions.RepeatKey = false;
			coloredButtonActions.Transparent = false;
			coloredButtonActions.Type = MILEDEX.WinCEControls.KeyType.Normal;
			coloredButtonActions.Click += coloredButtonActions_Click;
			//
			// ceGraphics1
			//
			ceGraphics1.AutoZero = false;
			ceGraphics1.BackColor = System.Drawing.Color.White;
			ceGraphics1.Controls.Add(rotatedLabel1);
			ceGraphics1.Controls.Add(comboBoxCatheterGraph1);
			ceGraphics1.Controls.Add(comboBoxAnalyteGraph1);
			ceGraphics1.Controls.Add(valueDisplay1);
			ceGraphics1.Controls.Add(transparentLabelNotes);
			ceGraphics1.EndDateTime = new System.DateTime(9999, 12, 31, 23, 59, 59, 999);
			ceGraphics1.FadingTrend = 0;
			ceGraphics1.FadingValue = 0;
			ceGraphics1.FutureBorderColor = System.Drawing.Color.Red;
			resources.ApplyResources(ceGraphics1, "ceGraphics1");
			ceGraphics1.Name = "ceGraphics1";
			ceGraphics1.NrOfDecimals = 1;
			ceGraphics1.RedScale = false;
			ceGraphics1.ShowDate = true;
			ceGraphics1.ShowTime = true;
			ceGraphics1.StartDateTime = new System.DateTime(((System.Int64)(0)));
			ceGraphics1.theLabel = ">999.9";
			ceGraphics1.theTimeScrollBar = null;
			ceGraphics1.theXYSeries = null;
			ceGraphics1.TrendImages = imageList1;
			ceGraphics1.Unit = "mg/dL";
			ceGraphics1.XMax = ((float)(100));
			ceGraphics1.XMin = 0f;
			ceGraphics1.XText = null;
			ceGraphics1.YMax = ((float)(100));
			ceGraphics1.YMin = 0f;
			ceGraphics1.YText = null;
			ceGraphics1.GotFocus += ceGraphics1_GotFocus;
			//
			// rotatedLabel1
			//
			rotatedLabel1.Angle = 270;
			resources.ApplyResources(rotatedLabel1, "rotatedLabel1");
			rotatedLabel1.Name = "rotatedLabel1";
			rotatedLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// comboBoxCatheterGraph1
			//
			comboBoxCatheterGraph1.BorderColor = System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(153)), ((System.Byte)(153)));
			comboBoxCatheterGraph1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			comboBoxCatheterGraph1.DownArrow = true;
			comboBoxCatheterGraph1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(comboBoxCatheterGraph1, "comboBoxCatheterGraph1");
			comboBoxCatheterGraph1.FormattingEnabled = true;
			comboBoxCatheterGraph1.Indicator = MILEDEX.WinCEControls.IndicatorEnum.None;
			comboBoxCatheterGraph1.MarkedIndex = -1;
			comboBoxCatheterGraph1.Name = "comboBoxCatheterGraph1";
			comboBoxCatheterGraph1.Silent = true;
			comboBoxCatheterGraph1.SelectedIndexChanged += comboBoxCatheterGraph1_SelectedIndexChanged;
			//
			// comboBoxAnalyteGraph1
			//
			comboBoxAnalyteGraph1.BorderColor = System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(153)), ((System.Byte)(153)));
			comboBoxAnalyteGraph1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			comboBoxAnalyteGraph1.DownArrow = true;
			comboBoxAnalyteGraph1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(comboBoxAnalyteGraph1, "comboBoxAnalyteGraph1");
			comboBoxAnalyteGraph1.FormattingEnabled = true;
			comboBoxAnalyteGraph1.Indicator = MILEDEX.WinCEControls.IndicatorEnum.None;
			comboBoxAnalyteGraph1.MarkedIndex = -1;
			comboBoxAnalyteGraph1.Name = "comboBoxAnalyteGraph1";
			comboBoxAnalyteGraph1.Silent = true;
			comboBoxAnalyteGraph1.SelectedIndexChanged += comboBoxAnalyteGraph1_SelectedIndexChanged;
			//
			// valueDisplay1
			//
			valueDisplay1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(128)));
			valueDisplay1.Blink = 0;
			resources.ApplyResources(valueDisplay1, "valueDisplay1");
			valueDisplay1.FrameColor = System.Drawing.Color.Black;
			valueDisplay1.Framed = true;
			valueDisplay1.Name = "valueDisplay1";
			valueDisplay1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			valueDisplay1.Transparent = false;
			//
			// transparentLabelNotes
			//
			transparentLabelNotes.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(152)), ((System.Byte)(192)), ((System.Byte)(224)));
			transparentLabelNotes.Blink = 0;
			resources.ApplyResources(transparentLabelNotes, "transparentLabelNotes");
			transparentLabelNotes.FrameColor = System.Drawing.Color.Black;
			transparentLabelNotes.Framed = false;
			transparentLabelNotes.Name = "transparentLabelNotes";
			transparentLabelNotes.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			transparentLabelNotes.Transparent = true;
			//
			// imageList1
			//
			imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			imageList1.TransparentColor = System.Drawing.Color.Transparent;
			imageList1.Images.SetKeyName(0, "TrendDown.bmp");
			imageList1.Images.SetKeyName(1, "TrendNone.bmp");
			imageList1.Images.SetKeyName(2, "TrendUp.bmp");
			imageList1.Images.SetKeyName(3, "TrendEmpty.bmp");
			imageList1.Images.SetKeyName(4, "TrendDownFaded.bmp");
			imageList1.Images.SetKeyName(5, "TrendNoneFaded.bmp");
			imageList1.Images.SetKeyName(6, "TrendUpFaded.bmp");
			//
			// cboxGraphPatients
			//
			cboxGraphPatients.BorderColor = System.Drawing.Color.Black;
			cboxGraphPatients.BorderStyle = System.Windows.Forms.BorderStyle.None;
			cboxGraphPatients.DownArrow = true;
			cboxGraphPatients.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(cboxGraphPatients, "cboxGraphPatients");
			cboxGraphPatients.FormattingEnabled = true;
			cboxGraphPatients.Indicator = MILEDEX.WinCEControls.IndicatorEnum.None;
			cboxGraphPatients.MarkedIndex = -1;
			cboxGraphPatients.Name = "cboxGraphPatients";
			cboxGraphPatients.Silent = true;
			cboxGraphPatients.SelectedIndexChanged += cboxGraphPatients_SelectedIndexChanged;
			//
			// ceGraphics2
			//
			ceGraphics2.AutoZero = false;
			ceGraphics2.BackColor = System.Drawing.Color.White;
			ceGraphics2.Controls.Add(rotatedLabel2);
			ceGraphics2.Controls.Add(comboBoxCatheterGraph2);
			ceGraphics2.Controls.Add(comboBoxAnalyteGraph2);
			ceGraphics2.Controls.Add(valueDisplay2);
			ceGraphics2.EndDateTime = new System.DateTime(9999, 12, 31, 23, 59, 59, 999);
			ceGraphics2.FadingTrend = 0;
			ceGraphics2.FadingValue = 0;
			ceGraphics2.FutureBorderColor = System.Drawing.Color.Red;
			resources.ApplyResources(ceGraphics2, "ceGraphics2");
			ceGraphics2.Name = "ceGraphics2";
			ceGraphics2.NrOfDecimals = 1;
			ceGraphics2.RedScale = false;
			ceGraphics2.ShowDate = true;
			ceGraphics2.ShowTime = true;
			ceGraphics2.StartDateTime = new System.DateTime(((System.Int64)(0)));
			ceGraphics2.theLabel = ">999.9";
			ceGraphics2.theTimeScrollBar = null;
			ceGraphics2.theXYSeries = null;
			ceGraphics2.TrendImages = imageList1;
			ceGraphics2.Unit = "uM";
			ceGraphics2.XMax = ((float)(100));
			ceGraphics2.XMin = 0f;
			ceGraphics2.XText = null;
			ceGraphics2.YMax = ((float)(100));
			ceGraphics2.YMin = 0f;
			ceGraphics2.YText = null;
			//
			// rotatedLabel2
			//
			rotatedLabel2.Angle = 270;
			resources.ApplyResources(rotatedLabel2, "rotatedLabel2");
			rotatedLabel2.Name = "rotatedLabel2";
			rotatedLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// comboBoxCatheterGraph2
			//
			comboBoxCatheterGraph2.BorderColor = System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(153)), ((System.Byte)(153)));
			comboBoxCatheterGraph2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			comboBoxCatheterGraph2.DownArrow = true;
			comboBoxCatheterGraph2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(comboBoxCatheterGraph2, "comboBoxCatheterGraph2");
			comboBoxCatheterGraph2.FormattingEnabled = true;
			comboBoxCatheterGraph2.Indicator = MILEDEX.WinCEControls.IndicatorEnum.None;
			comboBoxCatheterGraph2.MarkedIndex = -1;
			comboBoxCatheterGraph2.Name = "comboBoxCatheterGraph2";
			comboBoxCatheterGraph2.Silent = true;
			comboBoxCatheterGraph2.SelectedIndexChanged += comboBoxCatheterGraph2_SelectedIndexChanged;
			//
			// comboBoxAnalyteGraph2
			//
			comboBoxAnalyteGraph2.BorderColor = System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(153)), ((System.Byte)(153)));
			comboBoxAnalyteGraph2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			comboBoxAnalyteGraph2.DownArrow = true;
			comboBoxAnalyteGraph2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(comboBoxAnalyteGraph2, "comboBoxAnalyteGraph2");
			comboBoxAnalyteGraph2.FormattingEnabled = true;
			comboBoxAnalyteGraph2.Indicator = MILEDEX.WinCEControls.IndicatorEnum.None;
			comboBoxAnalyteGraph2.MarkedIndex = -1;
			comboBoxAnalyteGraph2.Name = "comboBoxAnalyteGraph2";
			comboBoxAnalyteGraph2.Silent = true;
			comboBoxAnalyteGraph2.SelectedIndexChanged += comboBoxAnalyteGraph2_SelectedIndexChanged;
			//
			// valueDisplay2
			//
			valueDisplay2.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(128)));
			valueDisplay2.Blink = 0;
			resources.ApplyResources(valueDisplay2, "valueDisplay2");
			valueDisplay2.FrameColor = System.Drawing.Color.Black;
			valueDisplay2.Framed = true;
			valueDisplay2.Name = "valueDisplay2";
			valueDisplay2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			valueDisplay2.Transparent = false;
			//
			// ceGraphics3
			//
			ceGraphics3.AutoZero = false;
			ceGraphics3.BackColor = System.Drawing.Color.White;
			ceGraphics3.Controls.Add(rotatedLabel3);
			ceGraphics3.Controls.Add(comboBoxCatheterGraph3);
			ceGraphics3.Controls.Add(comboBoxAnalyteGraph3);
			ceGraphics3.Controls.Add(valueDisplay3);
			ceGraphics3.EndDateTime = new System.DateTime(9999, 12, 31, 23, 59, 59, 999);
			ceGraphics3.FadingTrend = 0;
			ceGraphics3.FadingValue = 0;
			ceGraphics3.FutureBorderColor = System.Drawing.Color.Red;
			resources.ApplyResources(ceGraphics3, "ceGraphics3");
			ceGraphics3.Name = "ceGraphics3";
			ceGraphics3.NrOfDecimals = 1;
			ceGraphics3.RedScale = false;
			ceGraphics3.ShowDate = true;
			ceGraphics3.ShowTime = true;
			ceGraphics3.StartDateTime = new System.DateTime(((System.Int64)(0)));
			ceGraphics3.theLabel = ">999.9";
			ceGraphics3.theTimeScrollBar = null;
			ceGraphics3.theXYSeries = null;
			ceGraphics3.TrendImages = imageList1;
			ceGraphics3.Unit = "mM";
			ceGraphics3.XMax = ((float)(100));
			ceGraphics3.XMin = 0f;
			ceGraphics3.XText = null;
			ceGraphics3.YMax = ((float)(100));
			ceGraphics3.YMin = 0f;
			ceGraphics3.YText = null;
			ceGraphics3.GotFocus += new System.EventHandler(ceGraphics3_GotFocus);
			//
			// rotatedLabel3
			//
			rotatedLabel3.Angle = 270;
			resources.ApplyResources(rotatedLabel3, "rotatedLabel3");
			rotatedLabel3.Name = "rotatedLabel3";
			rotatedLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// comboBoxCatheterGraph3
			//
			comboBoxCatheterGraph3.BorderColor = System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(153)), ((System.Byte)(153)));
			comboBoxCatheterGraph3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			comboBoxCatheterGraph3.DownArrow = true;
			comboBoxCatheterGraph3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(comboBoxCatheterGraph3, "comboBoxCatheterGraph3");
			comboBoxCatheterGraph3.FormattingEnabled = true;
			comboBoxCatheterGraph3.Indicator = MILEDEX.WinCEControls.IndicatorEnum.None;
			comboBoxCatheterGraph3.MarkedIndex = -1;
			comboBoxCatheterGraph3.Name = "comboBoxCatheterGraph3";
			comboBoxCatheterGraph3.Silent = true;
			comboBoxCatheterGraph3.SelectedIndexChanged += comboBoxCatheterGraph3_SelectedIndexChanged;
			//
			// comboBoxAnalyteGraph3
			//
			comboBoxAnalyteGraph3.BorderColor = System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(153)), ((System.Byte)(153)));
			comboBoxAnalyteGraph3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			comboBoxAnalyteGraph3.DownArrow = true;
			comboBoxAnalyteGraph3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(comboBoxAnalyteGraph3, "comboBoxAnalyteGraph3");
			comboBoxAnalyteGraph3.FormattingEnabled = true;
			comboBoxAnalyteGraph3.Indicator = MILEDEX.WinCEControls.IndicatorEnum.None;
			comboBoxAnalyteGraph3.MarkedIndex = -1;
			comboBoxAnalyteGraph3.Name = "comboBoxAnalyteGraph3";
			comboBoxAnalyteGraph3.Silent = true;
			comboBoxAnalyteGraph3.SelectedIndexChanged += comboBoxAnalyteGraph3_SelectedIndexChanged;
			//
			// valueDisplay3
			//
			valueDisplay3.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(128)));
			valueDisplay3.Blink = 0;
			resources.ApplyResources(valueDisplay3, "valueDisplay3");
			valueDisplay3.FrameColor = System.Drawing.Color.Black;
			valueDisplay3.Framed = true;
			valueDisplay3.Name = "valueDisplay3";
			valueDisplay3.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			valueDisplay3.Transparent = false;
			//
			// timer1
			//
			timer1.Interval = 5000;
			timer1.Tick += timer1_Tick;
			//
			// btnScrollEnd
			//
			btnScrollEnd.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(204)), ((System.Byte)(153)));
			btnScrollEnd.BackColorControl = null;
			btnScrollEnd.Blink = 0;
			btnScrollEnd.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			resources.ApplyResources(btnScrollEnd, "btnScrollEnd");
			btnScrollEnd.LastControl = null;
			btnScrollEnd.MultipleLines = false;
			btnScrollEnd.Name = "btnScrollEnd";
			btnScrollEnd.NextControl = null;
			btnScrollEnd.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnScrollEnd.NormalImage")));
			btnScrollEnd.PressedImage = ((System.Drawing.Image)(resources.GetObject("btnScrollEnd.PressedImage")));
			btnScrollEnd.RepeatKey = false;
			btnScrollEnd.Transparent = false;
			btnScrollEnd.Type = MILEDEX.WinCEControls.KeyType.Normal;
			btnScrollEnd.Click += btnScrollEnd_Click;
			//
			// btnScrollStart
			//
			btnScrollStart.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(204)), ((System.Byte)(153)));
			btnScrollStart.BackColorControl = null;
			btnScrollStart.Blink = 0;
			btnScrollStart.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			resources.ApplyResources(btnScrollStart, "btnScrollStart");
			btnScrollStart.LastControl = null;
			btnScrollStart.MultipleLines = false;
			btnScrollStart.Name = "btnScrollStart";
			btnScrollStart.NextControl = null;
			btnScrollStart.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnScrollStart.NormalImage")));
			btnScrollStart.PressedImage = ((System.Drawing.Image)(resources.GetObject("btnScrollStart.PressedImage")));
			btnScrollStart.RepeatKey = false;
			btnScrollStart.Transparent = false;
			btnScrollStart.Type = MILEDEX.WinCEControls.KeyType.Normal;
			btnScrollStart.Click += btnScrollStart_Click;
			//
			// btnNotes
			//
			btnNotes.BackColorControl = null;
			btnNotes.Blink = 0;
			btnNotes.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			resources.ApplyResources(btnNotes, "btnNotes");
			btnNotes.LastControl = null;
			btnNotes.MultipleLines = false;
			btnNotes.Name = "btnNotes";
			btnNotes.NextControl = null;
			btnNotes.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnNotes.NormalImage")));
			btnNotes.PressedImage = ((System.Drawing.Image)(resources.GetObject("btnNotes.PressedImage")));
			btnNotes.RepeatKey = false;
			btnNotes.Transparent = true;
			btnNotes.Type = MILEDEX.WinCEControls.KeyType.Normal;
			btnNotes.Click += btnNotes_Click;
			//
			// btn12hInterval
			//
			btn12hInterval.BackColorControl = null;
			btn12hInterval.Blink = 0;
			btn12hInterval.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			resources.ApplyResources(btn12hInterval, "btn12hInterval");
			btn12hInterval.LastControl = null;
			btn12hInterval.MultipleLines = false;
			btn12hInterval.Name = "btn12hInterval";
			btn12hInterval.NextControl = null;
			btn12hInterval.NormalImage = ((System.Drawing.Image)(resources.GetObject("btn12hInterval.NormalImage")));
			btn12hInterval.PressedImage = ((System.Drawing.Image)(resources.GetObject("btn12hInterval.PressedImage")));
			btn12hInterval.RepeatKey = false;
			btn12hInterval.Transparent = true;
			btn12hInterval.Type = MILEDEX.WinCEControls.KeyType.Normal;
			btn12hInterval.Click += btn12hInterval_Click;
			//
			// btn24hInterval
			//
			btn24hInterval.BackColorControl = null;
			btn24hInterval.Blink = 0;
			btn24hInterval.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			resources.ApplyResources(btn24hInterval, "btn24hInterval");
			btn24hInterval.LastControl = null;
			btn24hInterval.MultipleLines = false;
			btn24hInterval.Name = "btn24hInterval";
			btn24hInterval.NextControl = null;
			btn24hInterval.NormalImage = ((System.Drawing.Image)(resources.GetObject("btn24hInterval.NormalImage")));
			btn24hInterval.PressedImage = ((System.Drawing.Image)(resources.GetObject("btn24hInterval.PressedImage")));
			btn24hInterval.RepeatKey = false;
			btn24hInterval.Transparent = true;
			btn24hInterval.Type = MILEDEX.WinCEControls.KeyType.Normal;
			btn24hInterval.Click += btn24hInterval_Click;
			//
			// btn48hInterval
			//
			btn48hInterval.BackColorControl = null;
			btn48hInterval.Blink = 0;
			btn48hInterval.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			resources.ApplyResources(btn48hInterval, "btn48hInterval");
			btn48hInterval.LastControl = null;
			btn48hInterval.MultipleLines = false;
			btn48hInterval.Name = "btn48hInterval";
			btn48hInterval.NextControl = null;
			btn48hInterval.NormalImage = ((System.Drawing.Image)(resources.GetObject("btn48hInterval.NormalImage")));
			btn48hInterval.PressedImage = ((System.Drawing.Image)(resources.GetObject("btn48hInterval.PressedImage")));
			btn48hInterval.RepeatKey = false;
			btn48hInterval.Transparent = true;
			btn48hInterval.Type = MILEDEX.WinCEControls.KeyType.Normal;
			btn48hInterval.Click += btn48hInterval_Click;
			//
			// timeScrollBar1
			//
			timeScrollBar1.DelayBeforeAutomaticScroll = 60;
			timeScrollBar1.LabelXEnd = null;
			timeScrollBar1.LabelXNow = null;
			timeScrollBar1.LabelXStart = null;
			timeScrollBar1.LargeChange = 2;
			timeScrollBar1.ListOfCEGraphics = ((System.Collections.ArrayList)(resources.GetObject("timeScrollBar1.ListOfCEGraphics")));
			resources.ApplyResources(timeScrollBar1, "timeScrollBar1");
			timeScrollBar1.Maximum = 100;
			timeScrollBar1.Minimum = 0;
			timeScrollBar1.Name = "timeScrollBar1";
			timeScrollBar1.Silent = false;
			timeScrollBar1.SmallChange = 1;
			timeScrollBar1.Value = 100;
			//
			// pictureBox1
			//
			resources.ApplyResources(pictureBox1, "pictureBox1");
			pictureBox1.Name = "pictureBox1";
			pictureBox1.TabStop = false;
			//
			// pnlHideButtons
			//
			pnlHideButtons.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(221)), ((System.Byte)(221)), ((System.Byte)(221)));
			resources.ApplyResources(pnlHideButtons, "pnlHideButtons");
			pnlHideButtons.Name = "pnlHideButtons";
			//
			// timerTextFlash
			//
			timerTextFlash.Interval = 1000;
			timerTextFlash.Tick += timerTextFlash_Tick;
			//
			// FormGraphs
			//
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(221)), ((System.Byte)(221)), ((System.Byte)(221)));
			resources.ApplyResources(this, "$this");
			ControlBox = false;
			Controls.Add(cboxGraphPatients);
			Controls.Add(timeScrollBar1);
			Controls.Add(btn48hInterval);
			Controls.Add(btn24hInterval);
			Controls.Add(btn12hInterval);
			Controls.Add(btnNotes);
			Controls.Add(btnScrollStart);
			Controls.Add(btnScrollEnd);
			Controls.Add(btnEvent);
			Controls.Add(ceGraphics3);
			Controls.Add(coloredButtonAnalyze);
			Controls.Add(coloredButtonPrintAll);
			Controls.Add(coloredButtonPatient);
			Controls.Add(coloredButtonActions);
			Controls.Add(ceGraphics2);
			Controls.Add(pictureBox1);
			Controls.Add(pnlHideButtons);
			Controls.Add(ceGraphics1);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "FormGraphs";
			Load += FormGraphs_Load;
			LocationChanged += FormGraphs_LocationChanged;
			Click += FormGraphs_Click;
			GotFocus += FormGraphs_GotFocus;
			LostFocus += FormGraphs_LostFocus;
			ceGraphics1.ResumeLayout(false);
			ceGraphics2.ResumeLayout(false);
			ceGraphics3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(pictureBox1)).EndInit();
			ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Only ceGraphics1's x axis interval is changed. SetXProperties reads that same graph's
		/// interval to size the scroll steps. Without an axis the call does nothing.
		/// </summary>
		public void SetTimeScale(XIntervalEnum xie)
		{
			if (ceGraphics1 != null && ceGraphics1.xAxis != null)
				ceGraphics1.xAxis.XInterval = xie;
		}

		/// <summary>
		/// Brings the form back and re-enables its graph tab indicator in the status area.
		/// </summary>
		public void RestoreDialog()
		{
			this.Show();
			this.BringToFront();
			formInitial.FormStatusEnable(true, FormStatus.DialogIndicatorTab.ditGraph);
		}

		private void coloredButtonActions_Click(object sender, System.EventArgs e)
		{
			formInitial.DoShow(formInitial.formActions);
		}

		/// <summary>
		/// The prior mute state is saved and restored, so showing the patient dialog makes no sound
		/// without changing the global setting for later.
		/// </summary>
		private void coloredButtonPatient_Click(object sender, System.EventArgs e)
		{
			bool silent = Sound.Silent;

			Sound.Silent = true;
			formInitial.DoShow(formInitial.formPatient);
			Sound.Silent = silent;
		}

		/// <summary>
		/// Rebuilds all three analyte lists through AddAnalytes, which keeps only the known analyte
		/// codes and then appends the two ratios.
		/// </summary>
		private void AddAllAnalytes()
		{
			this.AddAnalytes(this.comboBoxAnalyteGraph1);
			this.AddAnalytes(this.comboBoxAnalyteGraph2);
			this.AddAnalytes(this.comboBoxAnalyteGraph3);
		}

		/// <summary>
		/// Reloads the graph view for the selected patient position: rebuilds the lists if asked,
		/// restores the saved catheter and analyte selections, then redraws all graphs and scrolls
		/// to the newest data.
		/// </summary>
		public void Start(bool AddAnalytes)
		{
			ceGraphics1.StartDateTime = DateTime.Now.AddDays(1); //Some date in the future, many events will be set to this time, but we want all to be shown, negative will not fit
			// All three graphs get the same future start, so SetXProperties, which lowers the
			// shared start to the other graphs' StartDateTime, is not pulled back by stale values.
			ceGraphics2.StartDateTime = ceGraphics1.StartDateTime;
			ceGraphics3.StartDateTime = ceGraphics1.StartDateTime;
			// Pass true only when the analyte lists must be rebuilt. The patient combo handler
			// passes false and keeps the current lists.
			if (AddAnalytes)
				AddAllAnalytes();
			try
			{
				// The combo index is 0-based while FixOtherCombos expects a 1-based position, so
				// row 0 becomes position 1. An unselected row gives 0, which FixOtherCombos
				// ignores.
				FixOtherCombos(this.cboxGraphPatients.SelectedIndex + 1);
				// Each of the six loops selects the first item whose text equals the saved
				// selection for this patient position. With no match the combo keeps its current
				// selection. A changed index can raise the combo's change handler and redraw that
				// graph.
				for (int i = 0; i < this.comboBoxAnalyteGraph1.Items.Count; i++)
				{
					if (this.comboBoxAnalyteGraph1.Items[i].ToString() == FormPatient.LastSettings.Position[this.cboxGraphPatients.SelectedIndex].GraphAnalyte1Selection)
					{
						this.comboBoxAnalyteGraph1.SelectedIndex = i;
						break;
					}
				}
				for (int i = 0; i < this.comboBoxAnalyteGraph2.Items.Count; i++)
				{
					if (this.comboBoxAnalyteGraph2.Items[i].ToString() == FormPatient.LastSettings.Position[this.cboxGraphPatients.SelectedIndex].GraphAnalyte2Selection)
					{
						this.comboBoxAnalyteGraph2.SelectedIndex = i;
						break;
					}
				}
				for (int i = 0; i < this.comboBoxAnalyteGraph3.Items.Count; i++)
				{
					if (this.comboBoxAnalyteGraph3.Items[i].ToString() == FormPatient.LastSettings.Position[this.cboxGraphPatients.SelectedIndex].GraphAnalyte3Selection)
					{
						this.comboBoxAnalyteGraph3.SelectedIndex = i;
						break;
					}
				}
				for (int i = 0; i < this.comboBoxCatheterGraph1.Items.Count; i++)
				{
					if (this.comboBoxCatheterGraph1.Items[i].ToString() == FormPatient.LastSettings.Position[this.cboxGraphPatients.SelectedIndex].GraphCatheter1Selection)
					{
						this.comboBoxCatheterGraph1.SelectedIndex = i;
						break;
					}
				}
				for (int i = 0; i < this.comboBoxCatheterGraph2.Items.Count; i++)
				{
					if (this.comboBoxCatheterGraph2.Items[i].ToString() == FormPatient.LastSettings.Position[this.cboxGraphPatients.SelectedIndex].GraphCatheter2Selection)
					{
						this.comboBoxCatheterGraph2.SelectedIndex = i;
						break;
					}
				}
				for (int i = 0; i < this.comboBoxCatheterGraph3.Items.Count; i++)
				{
					if (this.comboBoxCatheterGraph3.Items[i].ToString() == FormPatient.LastSettings.Position[this.cboxGraphPatients.SelectedIndex].GraphCatheter3Selection)
					{
						this.comboBoxCatheterGraph3.SelectedIndex = i;
						break;
					}
				}
			}
			catch { }
			// Runs even if a restore threw: all graphs are redrawn, settings are saved once, and
			// the view jumps to the newest end.
			SetAllGraphs(true, true);
		}

		/// <summary>
		/// Graphs 1 to 3 are redrawn without saving each time. One WriteSettings follows, and only
		/// when saving is requested and no caller has set inhibitWriteSettings to batch its own
		/// write.
		/// </summary>
		public void SetAllGraphs(bool saveSettings, bool scrollToLast)
		{
			for (int i = 1; i < 4; i++)
				SetGraphs(i, false, scrollToLast);
			if (!this.inhibitWriteSettings)
			{
				if (saveSettings)
				{
					formInitial.formPatient.WriteSettings(false);
				}
			}
		}

		public void SetGraphs(int GraphNr, bool saveSettings, bool scrollToLast)
		{
			SetGraphs(GraphNr, saveSettings, scrollToLast, false);
		}

		/// <summary>
		/// keepEndValue preserves the current y-axis range, which the y-axis touch handlers rely
		/// on. scrollToLast moves the scroll bar to the newest end.
		/// </summary>
		public void SetGraphs(int graphNr, bool saveSettings, bool scrollToLast, bool keepEndValue)
		{
			// Sound is muted for the redraw and restored in finally, even when SetGraph throws.
			// Exceptions are swallowed, so one failing graph does not abort the caller.
			bool silent = Sound.Silent;
			Sound.Silent = true;
			try
			{
				// A graphNr outside 1–3 redraws nothing but can still save settings.
				switch (graphNr)
				{
					case 1:
						// The graph's value label and its connector line are cleared before the
						// series is replaced, so no label points at a vanished point.
						HideValueDisplayWindows(GraphWindow.Graph1);
						this.SetGraph(this.ceGraphics1, this.comboBoxAnalyteGraph1, this.comboBoxCatheterGraph1, scrollToLast, keepEndValue);
						// The rotated axis caption shows the unit that Fixceg assigned to the
						// graph.
						rotatedLabel1.Text = ceGraphics1.Unit;
						rotatedLabel1.BringToFront();
						break;
					case 2:
						HideValueDisplayWindows(GraphWindow.Graph2);
						this.SetGraph(this.ceGraphics2, this.comboBoxAnalyteGraph2, this.comboBoxCatheterGraph2, scrollToLast, keepEndValue);
						rotatedLabel2.Text = ceGraphics2.Unit;
						rotatedLabel2.BringToFront();
						break;
					case 3:
						HideValueDisplayWindows(GraphWindow.Graph3);
						this.SetGraph(this.ceGraphics3, this.comboBoxAnalyteGraph3, this.comboBoxCatheterGraph3, scrollToLast, keepEndValue);
						rotatedLabel3.Text = ceGraphics3.Unit;
						rotatedLabel3.BringToFront();
						break;
				}
				if (!this.inhibitWriteSettings)
				{
					if (saveSettings)
					{
						formInitial.formPatient.WriteSettings(false);
					}
				}
			}
			catch { }
			finally
			{
				Sound.Silent = silent;
			}
		}

		/// <summary>
		/// Resets the start of all three graphs to midnight today. No range or scroll values are
		/// recalculated here.
		/// </summary>
		public void ResetXProperties()
		{
			ceGraphics1.StartDateTime = System.DateTime.Today;
			ceGraphics2.StartDateTime = System.DateTime.Today;
			ceGraphics3.StartDateTime = System.DateTime.Today;
		}

		/// <summary>
		/// Computes one time window for all three graphs and rescales the scroll bar to minutes.
		/// ceg.theXYSeries must not be null, because its series is read unconditionally.
		/// </summary>
		private void SetXProperties(CEGraphics ceg, bool scrollToLast)
		{
			DateTime start;
			ArrayList list;

			// The window starts on the date of the graph's first point, or today when there is no
			// series or no points.
			if (ceg.theXYSeries.theSeries != null)
				list = ceg.theXYSeries.theSeries.theXYPoints;
			else
				list = null;
			if (list == null)
			{
				start = System.DateTime.Today;
			}
			else if (list.Count > 0)
				start = ((XYPoint)list[0]).Time.Date;
			else
				start = System.DateTime.Today;
			// Shifted to the configured starting hour of the day. For example, a first point on a
			// given day with StartingHour 6 gives a start of 06:00 on that day.
			start = start.AddHours(RennodexParameters.StartingHour);
			// The stop is the top of the next hour: at 14:37 it is today 15:00. The newest data
			// therefore always lies inside the range.
			DateTime stop = System.DateTime.Today.AddHours(System.DateTime.Now.Hour + 1);

			// The start is lowered to the earliest StartDateTime of the other two graphs, so that
			// every graph shares one start and shows its full history.
			if (!ceg.Equals(ceGraphics1))
				if (start > ceGraphics1.StartDateTime)
					start = ceGraphics1.StartDateTime;
			if (!ceg.Equals(ceGraphics2))
				if (start > ceGraphics2.StartDateTime)
					start = ceGraphics2.StartDateTime;
			if (!ceg.Equals(ceGraphics3))
				if (start > ceGraphics3.StartDateTime)
					start = ceGraphics3.StartDateTime;

			// The same start and stop are applied to every graph, not only to ceg, which keeps the
			// axes and the shared scroll bar consistent.
			ceGraphics1.SetXInterval(start);
			ceGraphics2.SetXInterval(start);
			ceGraphics3.SetXInterval(start);

			ceGraphics1.SetXRange(start, stop);
			ceGraphics2.SetXRange(start, stop);
			ceGraphics3.SetXRange(start, stop);

			// Scroll units are minutes. For a start two days before today at 00:00 and a stop at
			// 15:00 today, ts is 63 h, so Maximum = 63 × 60 − 1 = 3779. A 24-hour interval gives
			// LargeChange 1440 and SmallChange 60, that is one hour.
			TimeSpan ts = stop.Subtract(start);
			int hours = ceGraphics1.xAxis.XIntervalToHours();
			timeScrollBar1.LargeChange = hours * 60;
			// The cast truncates fractional hours of ts before the conversion to minutes.
			timeScrollBar1.Maximum = ((int)(ts.TotalDays * 24)) * 60 - 1;
			timeScrollBar1.Minimum = 0;
			timeScrollBar1.SmallChange = timeScrollBar1.LargeChange / 24;
			// Maximum + 1 equals the total minute count, that is the stop time, which puts the
			// view at the newest end. Otherwise the current value is kept and only readjusted to
			// the new limits.
			if (scrollToLast)
				timeScrollBar1.Value = timeScrollBar1.Maximum + 1;
			else
				timeScrollBar1.ValueChangedFixup();
			// The automatic-scroll update interval follows the axis of the graph that triggered
			// the call.
			scrollInterval = ceg.xAxis.GetUpdateInterval();
		}

		/// <summary>
		/// Attaches the patient's event markers to a graph. Events held by an open events form are
		/// preferred over those stored in the controller.
		/// </summary>
		private void AddEventSeries(CEGraphics ceg, string patientID)
		{
			EventSeries events = null;
			if (frmEvents != null)//First the events stored in the frmEvents stored in memory
			{
				System.Collections.ArrayList eventpoints = frmEvents.GetEventItems(patientID);
				if (eventpoints != null)
				{
					events = new EventSeries();
					foreach (EventPoint ep in eventpoints)
						events.theEventPoints.Add(ep);
				}
			}
			// The controller is asked only when there is no events form or it returned null for
			// this patient. An empty list from the form still counts and suppresses the lookup.
			if (events == null)
				events = formInitial.theIViewController.GetEventSeries(new PatientIdentifier(patientID));
			if (events != null)
				ceg.AddEventSeries(events);
		}

		/// <summary>
		/// analyte and catheter index RennodexParameters.parameterCatheter. A negative value (not
		/// found) still draws an empty series, labelled with the localized short form and the first
		/// analyte's unit.
		/// </summary>
		private void Fixceg(CEGraphics ceg,
			string patientID,
			int analyte,
			int catheter,
			string strAnalyteShortForm,
			string analyteName,
			string catheterName,
			bool scrollToLast,
			bool keepEndValue)
		{
			string unit = formInitial.TranslateUnit(RennodexParameters.parameterAnalyte[0].Unit);//just to have some value in case of no catheter defined
			ceg.Unit = unit;
			// Both indices must be found before parameterCatheter[analyte, catheter] is read. With
			// either at -1, only an empty series is drawn.
			if (analyte >= 0 && catheter >= 0)
			{
				// keepEndValue leaves the current y-axis range as it is, so a range the user
				// adjusted survives a redraw.
				if (!keepEndValue)
				{
					ceg.yAxis.EndValue = RennodexParameters.parameterCatheter[analyte, catheter].YScaleMax;
					ceg.yAxis.BeginValue = RennodexParameters.parameterCatheter[analyte, catheter].YScaleMin;
				}

				// With automatic decimals, the count is taken from the axis proposal. That
				// proposal is read after any new y range has been set above.
				if (RennodexParameters.parameterCatheter[analyte, catheter].AutomaticDecimals)
				{
					ceg.NrOfDecimals = ceg.yAxis.DecimalsProposal;
				}
				else
				{
					ceg.NrOfDecimals = RennodexParameters.parameterCatheter[analyte, catheter].Decimals;
				}
				unit = formInitial.TranslateUnit(RennodexParameters.parameterAnalyte[analyte].Unit);
				// The unit is replaced with the translated unit of the selected analyte before the
				// series is added, so the caption matches the data.
				ceg.AddXYSeries(formInitial.theIViewController.GetSeries(new PatientIdentifier(patientID), catheterName, analyteName), strAnalyteShortForm, unit);
			}
			else
				ceg.AddXYSeries(null, formInitial.LocRM.GetString(strAnalyteShortForm), unit);

			// Events are added in both branches, so even an empty graph shows the patient's event
			// markers.
			AddEventSeries(ceg, patientID);

			// Normal-interval limits and the shared time window need a series object. The limits
			// come from the catheter parameters only when both indices are valid.
			if (ceg.theXYSeries != null)
			{
				if (analyte >= 0 && catheter >= 0)
				{
					ceg.theXYSeries.LimitHigh = RennodexParameters.parameterCatheter[analyte, catheter].NormalIntervalMax;
					ceg.theXYSeries.LimitLow = RennodexParameters.parameterCatheter[analyte, catheter].NormalIntervalMin;
					ceg.theXYSeries.UseLimit = RennodexParameters.parameterCatheter[analyte, catheter].UseNormalInterval;
				}
				SetXProperties(ceg, scrollToLast);
			}
			ceg.Invalidate();
		}

		/// <summary>
		/// Maps the analyte combo's localized text to an analyte index and draws that series for
		/// the selected catheter. Each matched analyte returns early.
		/// </summary>
		private void SetGraph(CEGraphics ceg,
										   FenmeLia.ComboBoxMH cbAnalyte,
										   FenmeLia.ComboBoxMH cbCatheter,
			 bool scrollToLast, bool keepEndValue)
		{
			// All six current selections are saved for the selected patient position, not only
			// those of the graph being drawn. The patient row must be selected, because its index
			// addresses LastSettings.Position.
			if (comboBoxAnalyteGraph1.SelectedIndex >= 0)
				FormPatient.LastSettings.Position[this.cboxGraphPatients.SelectedIndex].GraphAnalyte1Selection = comboBoxAnalyteGraph1.SelectedItem.ToString();
			if (comboBoxAnalyteGraph2.SelectedIndex >= 0)
				FormPatient.LastSettings.Position[this.cboxGraphPatients.SelectedIndex].GraphAnalyte2Selection = comboBoxAnalyteGraph2.SelectedItem.ToString();
			if (comboBoxAnalyteGraph3.SelectedIndex >= 0)
				FormPatient.LastSettings.Position[this.cboxGraphPatients.SelectedIndex].GraphAnalyte3Selection = comboBoxAnalyteGraph3.SelectedItem.ToString();
			if (comboBoxCatheterGraph1.SelectedIndex >= 0)
				FormPatient.LastSettings.Position[this.cboxGraphPatients.SelectedIndex].GraphCatheter1Selection = comboBoxCatheterGraph1.SelectedItem.ToString();
			if (comboBoxCatheterGraph2.SelectedIndex >= 0)
				FormPatient.LastSettings.Position[this.cboxGraphPatients.SelectedIndex].GraphCatheter2Selection = comboBoxCatheterGraph2.SelectedItem.ToString();
			if (comboBoxCatheterGraph3.SelectedIndex >= 0)
				FormPatient.LastSettings.Position[this.cboxGraphPatients.SelectedIndex].GraphCatheter3Selection = comboBoxCatheterGraph3.SelectedItem.ToString();

			// The patient ID is read from the patient form's ID text box, not from the patient
			// combo.
			string patientID = formInitial.formPatient.textBoxIDNumber.Text;
			if ((cbAnalyte.SelectedIndex >= 0) && (cbCatheter.SelectedIndex >= 0))
			{
				int analyte = -1;
				int catheter = -1;


				// The comparison is against localized resource strings, so the combo items must
				// come from the same LocRM lookups as AddAnalytes or SetAnalytesInComboBox.
				if (formInitial.LocRM.GetString("strGlucose") == cbAnalyte.SelectedItem.ToString())
				{
					analyte = RennodexParameters.FindAnalyte(Analytes.Name[0]);
					catheter = RennodexParameters.FindCatheter(cbCatheter.SelectedItem.ToString());
					try
					{
						// A failure inside Fixceg is reported in a dialog naming the analyte and
						// catheter, and the method then returns as in the normal case.
						Fixceg(ceg, patientID, analyte, catheter, formInitial.LocRM.GetString("strGLU"), Analytes.Name[0], cbCatheter.SelectedItem.ToString(), scrollToLast, keepEndValue);
					}
					catch (Exception)
					{
						FormYesNo.ShowDialog(string.Format("Error when displaying analyte {0}, catheter {1}", Analytes.Name[0], cbCatheter.SelectedItem.ToString()), CommonConstants.TypeOfTheDevice);
					}
					return;
				}
				else if (formInitial.LocRM.GetString("strLactate") == cbAnalyte.SelectedItem.ToString())
				{
					analyte = RennodexParameters.FindAnalyte(Analytes.Name[1]);
					catheter = RennodexParameters.FindCatheter(cbCatheter.SelectedItem.ToString());
					try
					{
						Fixceg(ceg, patientID, analyte, catheter, formInitial.LocRM.GetString("strLAC"), Analytes.Name[1], cbCatheter.SelectedItem.ToString(), scrollToLast, keepEndValue);
					}
					catch (Exception)
					{
						FormYesNo.ShowDialog(string.Format("Error when displaying analyte {0}, catheter {1}", Analytes.Name[1], cbCatheter.SelectedItem.ToString()), CommonConstants.TypeOfTheDevice);
					}
					return;
				}
				else if (formInitial.LocRM.GetString("strPyruvate") == cbAnalyte.SelectedItem.ToString())
				{
					analyte = RennodexParameters.FindAnalyte(Analytes.Name[2]);
					catheter = RennodexParameters.FindCatheter(cbCatheter.SelectedItem.ToString());
					try
					{
						Fixceg(ceg, patientID, analyte, catheter, formInitial.LocRM.GetString("strPYR"), Analytes.Name[2], cbCatheter.SelectedItem.ToString(), scrollToLast, keepEndValue);
					}
					catch (Exception)
					{
						FormYesNo.ShowDialog(string.Format("Error when displaying analyte {0}, catheter {1}", Analytes.Name[2], cbCatheter.SelectedItem.ToString()), CommonConstants.TypeOfTheDevice);
					}
					return;
				}
				else if (formInitial.LocRM.GetString("strGlycerol") == cbAnalyte.SelectedItem.ToString())
				{
					analyte = RennodexParameters.FindAnalyte(Analytes.Name[3]);
					catheter = RennodexParameters.FindCatheter(cbCatheter.SelectedItem.ToString());
					try
					{
						Fixceg(ceg, patientID, analyte, catheter, formInitial.LocRM.GetString("strGLY"), Analytes.Name[3], cbCatheter.SelectedItem.ToString(), scrollToLast, keepEndValue);
					}
					catch (Exception)
					{
						FormYesNo.ShowDialog(string.Format("Error when displaying analyte {0}, catheter {1}", Analytes.Name[3], cbCatheter.SelectedItem.ToString()), CommonConstants.TypeOfTheDevice);
					}
					return;
				}
				else if (formInitial.LocRM.GetString("strGlutamate") == cbAnalyte.SelectedItem.ToString())
				{
					analyte = RennodexParameters.FindAnalyte(Analytes.Name[4]);
					catheter = RennodexParameters.FindCatheter(cbCatheter.SelectedItem.ToString());
					try
					{
						Fixceg(ceg, patientID, analyte, catheter, formInitial.LocRM.GetString("strGLT"), Analytes.Name[4], cbCatheter.SelectedItem.ToString(), scrollToLast, keepEndValue);
					}
					catch (Exception)
					{
						FormYesNo.ShowDialog(string.Format("Error when displaying analyte {0}, catheter {1}", Analytes.Name[4], cbCatheter.SelectedItem.ToString()), CommonConstants.TypeOfTheDevice);
					}
					return;
				}
				else if (formInitial.LocRM.GetString("strUrea") == cbAnalyte.SelectedItem.ToString())
				{
					analyte = RennodexParameters.FindAnalyte(Analytes.Name[5]);
					catheter = RennodexParameters.FindCatheter(cbCatheter.SelectedItem.ToString());
					try
					{
						Fixceg(ceg, patientID, analyte, catheter, formInitial.LocRM.GetString("strURE"), Analytes.Name[5], cbCatheter.SelectedItem.ToString(), scrollToLast, keepEndValue);
					}
					catch (Exception)
					{
						FormYesNo.ShowDialog(string.Format("Error when displaying analyte {0}, catheter {1}", Analytes.Name[5], cbCatheter.SelectedItem.ToString()), CommonConstants.TypeOfTheDevice);
					}
					return;
				}
				else if (formInitial.LocRM.GetString("strLPRatio") == cbAnalyte.SelectedItem.ToString())
				{
					// The ratio series is computed, not stored, and its scale, decimals and limits
					// come from parameterCatheter row 6. The L/G branch below uses row 7.
					analyte = 6; //base analyte
					Series series = this.GetLPRatio(cbCatheter.SelectedItem.ToString());
					catheter = RennodexParameters.FindCatheter(cbCatheter.SelectedItem.ToString());
					if (catheter >= 0)
					{
						// Unlike Fixceg, a kept y range switches the decimals to the axis
						// proposal, while a fresh range takes the configured decimals.
						if (!keepEndValue)
						{
							ceg.yAxis.EndValue = RennodexParameters.parameterCatheter[analyte, catheter].YScaleMax;
							ceg.yAxis.BeginValue = RennodexParameters.parameterCatheter[analyte, catheter].YScaleMin;
							ceg.NrOfDecimals = RennodexParameters.parameterCatheter[analyte, catheter].Decimals;
						}
						else
							ceg.NrOfDecimals = ceg.yAxis.DecimalsProposal;
					}
					ceg.AddXYSeries(series, "L/P");
					AddEventSeries(ceg, patientID);
					// Without a series object, neither limits nor the time window can be set, so
					// the graph keeps its previous range.
					if (ceg.theXYSeries == null)
						return;
					if (catheter >= 0)
					{
						ceg.theXYSeries.LimitHigh = RennodexParameters.parameterCatheter[analyte, catheter].NormalIntervalMax;
						ceg.theXYSeries.LimitLow = RennodexParameters.parameterCatheter[analyte, catheter].NormalIntervalMin;
						ceg.theXYSeries.UseLimit = RennodexParameters.parameterCatheter[analyte, catheter].UseNormalInterval;
					}
					SetXProperties(ceg, scrollToLast);
					ceg.Invalidate();
					return;
				}
				else if (formInitial.LocRM.GetString("strLGRatio") == cbAnalyte.SelectedItem.ToString())
				{
					analyte = 7; //base analyte
					Series series = this.GetLGRatio(cbCatheter.SelectedItem.ToString());
					catheter = RennodexParameters.FindCatheter(cbCatheter.SelectedItem.ToString());
					if (catheter >= 0)
					{
						if (!keepEndValue)
						{
							ceg.yAxis.EndValue = RennodexParameters.parameterCatheter[analyte, catheter].YScaleMax;
							ceg.yAxis.BeginValue = RennodexParameters.parameterCatheter[analyte, catheter].YScaleMin;
							ceg.NrOfDecimals = RennodexParameters.parameterCatheter[analyte, catheter].Decimals;
						}
						else
							ceg.NrOfDecimals = ceg.yAxis.DecimalsProposal;
					}
					ceg.AddXYSeries(series, "L/G");
					AddEventSeries(ceg, patientID);
					if (ceg.theXYSeries == null)
						return;
					if (catheter >= 0)
					{
						ceg.theXYSeries.LimitHigh = RennodexParameters.parameterCatheter[analyte, catheter].NormalIntervalMax;
						ceg.theXYSeries.LimitLow = RennodexParameters.parameterCatheter[analyte, catheter].NormalIntervalMin;
						ceg.theXYSeries.UseLimit = RennodexParameters.parameterCatheter[analyte, catheter].UseNormalInterval;
					}
					SetXProperties(ceg, scrollToLast);
					ceg.Invalidate();
					return;
				}
			}
			// Reached only when no branch matched: no analyte or catheter is selected, or the text
			// is not a known analyte. The existing series is then drawn with a double line.
			if (ceg.theXYSeries != null)
				ceg.theXYSeries.LineStyle = WinCEControls.XYSeries.LineThickness.Double;
		}

		/// <summary>
		/// The lactate/glucose ratio for the current patient and the given catheter, computed by
		/// the controller from the names Analytes.Name[1] and Analytes.Name[0].
		/// </summary>
		private Series GetLGRatio(string catheter)
		{
			PatientIdentifier pi = new PatientIdentifier(formInitial.formPatient.textBoxIDNumber.Text);
			return formInitial.theIViewController.GetRatio(pi, catheter, "LGRatio", Analytes.Name[1], Analytes.Name[0], 60);
		}

		/// <summary>
		/// The lactate/pyruvate ratio, computed from Analytes.Name[1] and Analytes.Name[2] in the
		/// same way as GetLGRatio.
		/// </summary>
		private Series GetLPRatio(string catheter)
		{
			PatientIdentifier pi = new PatientIdentifier(formInitial.formPatient.textBoxIDNumber.Text);
			return formInitial.theIViewController.GetRatio(pi, catheter, "LPRatio", Analytes.Name[1], Analytes.Name[2], 60);
		}

		/// <summary>
		/// A catheter change redraws only its own graph and saves settings, without jumping to the
		/// newest data.
		/// </summary>
		private void comboBoxCatheterGraph1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SetGraphs(1, true, false);
		}

		/// <summary>
		/// Handles an analyte change for one graph. "-" hides the catheter combo and draws nothing
		/// new. Any other choice is saved for the current patient position and the graph is
		/// redrawn.
		/// </summary>
		private void cboxAnalyteChange(int graphNr,
			MILEDEX.WinCEControls.ComboBoxSound cboxAnalyte,
			MILEDEX.WinCEControls.ComboBoxSound cboxCatheter)
		{
			// A pending NoOnChange set by SetAnalyteCombos consumes this event, so restoring saved
			// text does not redraw or save.
			if (NoOnChange)
			{
				NoOnChange = false;
				return;
			}
			if (cboxAnalyte.SelectedIndex < 0)
				return;
			if ((cboxAnalyte.SelectedItem.ToString() == "-"))
			{
				cboxCatheter.Visible = false;
				return;
			}
			else
				cboxCatheter.Visible = true;
			// The selection is saved only when a patient row is selected. The redraw below happens
			// either way.
			if (cboxGraphPatients.SelectedIndex >= 0)
			{
				switch (graphNr)
				{
					case 1:
						FormPatient.LastSettings.Position[this.cboxGraphPatients.SelectedIndex].GraphAnalyte1Selection = cboxAnalyte.SelectedItem.ToString();
						break;
					case 2:
						FormPatient.LastSettings.Position[this.cboxGraphPatients.SelectedIndex].GraphAnalyte2Selection = cboxAnalyte.SelectedItem.ToString();
						break;
					case 3:
						FormPatient.LastSettings.Position[this.cboxGraphPatients.SelectedIndex].GraphAnalyte3Selection = cboxAnalyte.SelectedItem.ToString();
						break;
				}
			}

			SetGraphs(graphNr, true, false);
		}

		/// <summary>
		/// Same logic as the overload above, for the ComboBoxMH type that the analyte combos on
		/// this form actually use.
		/// </summary>
		private void cboxAnalyteChange(int graphNr, ComboBoxMH cboxAnalyte, ComboBoxMH cboxCatheter)
		{
			if (NoOnChange)
			{
				NoOnChange = false;
				return;
			}
			if (cboxAnalyte.SelectedIndex < 0)
				return;
			if ((cboxAnalyte.SelectedItem.ToString() == "-"))
			{
				cboxCatheter.Visible = false;
				return;
			}
			else
				cboxCatheter.Visible = true;
			if (cboxGraphPatients.SelectedIndex >= 0)
			{
				switch (graphNr)
				{
					case 1:
						FormPatient.LastSettings.Position[this.cboxGraphPatients.SelectedIndex].GraphAnalyte1Selection = cboxAnalyte.SelectedItem.ToString();
						break;
					case 2:
						FormPatient.LastSettings.Position[this.cboxGraphPatients.SelectedIndex].GraphAnalyte2Selection = cboxAnalyte.SelectedItem.ToString();
						break;
					case 3:
						FormPatient.LastSettings.Position[this.cboxGraphPatients.SelectedIndex].GraphAnalyte3Selection = cboxAnalyte.SelectedItem.ToString();
						break;
				}
			}

			SetGraphs(graphNr, true, false);
		}

		private void comboBoxAnalyteGraph1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			cboxAnalyteChange(1, comboBoxAnalyteGraph1, comboBoxCatheterGraph1);
		}

		private void comboBoxAnalyteGraph2_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			cboxAnalyteChange(2, comboBoxAnalyteGraph2, comboBoxCatheterGraph2);
		}

		private void comboBoxAnalyteGraph3_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			cboxAnalyteChange(3, comboBoxAnalyteGraph3, comboBoxCatheterGraph3);
		}

		private void comboBoxCatheterGraph2_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SetGraphs(2, true, false);
		}

		private void comboBoxCatheterGraph3_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SetGraphs(3, true, false);
		}

		/// <summary>
		/// A default position from 1 to 8 keeps the current selection while rebuilding and then
		/// selects that position's row, which is position − 1. Any other value rebuilds and selects
		/// the first row.
		/// </summary>
		public void SetPatientCombo(int defaultPosition, PatientDetailed[] pd)
		{
			if (defaultPosition > 0 && defaultPosition < 9)
			{
				this.SetPatientCombo(pd, false);
				this.cboxGraphPatients.SelectedIndex = defaultPosition - 1;
			}
			else
			{
				this.SetPatientCombo(pd, true);
			}
		}

		public void SetPatientCombo(PatientDetailed[] pd)
		{
			this.SetPatientCombo(pd, true);
		}

		/// <summary>
		/// pd must hold at least NrOfPatientPositions entries, because every position gets a row
		/// labelled "P&lt;n&gt;: " plus its detailed text.
		/// </summary>
		public void SetPatientCombo(PatientDetailed[] pd, bool doChangeIndex)
		{
			// The previous index is captured before Clear, because clearing the items drops the
			// selection.
			int selectedIndex = this.cboxGraphPatients.SelectedIndex;
			this.cboxGraphPatients.BeginUpdate();
			this.cboxGraphPatients.Items.Clear();
			for (int i = 0; i < RennodexParameters.NrOfPatientPositions; i++)
				this.cboxGraphPatients.Items.Add("P" + (i + 1).ToString() + ": " + pd[i].ToStringDetailed());
			this.cboxGraphPatients.EndUpdate();
			// Setting SelectedIndex can raise cboxGraphPatients_SelectedIndexChanged, which may
			// redirect to another row.
			if (doChangeIndex)
				this.cboxGraphPatients.SelectedIndex = 0;
			// When the index was not changed, the old selection is restored by index. If nothing
			// had been selected, this stays at -1.
			if (this.cboxGraphPatients.SelectedIndex < 0)
				this.cboxGraphPatients.SelectedIndex = selectedIndex;
			// The note is taken from pd only for a valid row, otherwise the previous note is kept.
			if ((this.cboxGraphPatients.SelectedIndex > -1) && (this.cboxGraphPatients.SelectedIndex < pd.Length))
				currentNote = pd[this.cboxGraphPatients.SelectedIndex].Note;
		}

		/// <summary>
		/// Fills in defaults for every combo that has no selection, without sound and without
		/// saving settings on each change, then shows the form.
		/// </summary>
		public void ActivateForm()
		{
			this.inhibitWriteSettings = true;
			bool silent = Sound.Silent;
			Sound.Silent = true;
			formInitial.SetBackgroundHeader(ForscusForms.FormGraphs);
			SetFading();
			this.BringToFront();
			try
			{
				if (this.comboBoxAnalyteGraph1.SelectedIndex < 0)
				{
					this.comboBoxAnalyteGraph1.SelectedIndex = 0;
				}
				else
				{
                    comboBoxAnalyteGraph1.SelectedIndex = comboBoxAnalyteGraph1.SelectedIndex;
				}
				// Graph 2 defaults to the third analyte in its list.
				if (this.comboBoxAnalyteGraph2.SelectedIndex < 0)
				{
					this.comboBoxAnalyteGraph2.SelectedIndex = 2;
				}
				if (this.comboBoxAnalyteGraph3.SelectedIndex < 0)
				{
					// Graph 3 defaults to the last item. Both list builders append the L/G ratio
					// last, so that is the default.
					this.comboBoxAnalyteGraph3.SelectedIndex = this.comboBoxAnalyteGraph3.Items.Count - 1;
				}
				// Index 0 is the "-" placeholder that FixOtherCombos puts first in every catheter
				// list.
				if (this.comboBoxCatheterGraph1.SelectedIndex < 0)
				{
					this.comboBoxCatheterGraph1.SelectedIndex = 0;
				}
				if (this.comboBoxCatheterGraph2.SelectedIndex < 0)
				{
					this.comboBoxCatheterGraph2.SelectedIndex = 0;
				}
				if (this.comboBoxCatheterGraph3.SelectedIndex < 0)
				{
					this.comboBoxCatheterGraph3.SelectedIndex = 0;
				}
                // The notes button appears only when the selected patient has a non-empty note.
                btnNotes.Visible = currentNote != "";
				this.Show();
			}
			catch (Exception)
			{ }
			finally
			{
				// Saving and sound are re-enabled even if a default assignment threw. Any
				// exception is otherwise ignored.
				this.inhibitWriteSettings = false;
				Sound.Silent = silent;
			}
		}

		/// <summary>
		/// Marks this form as the active graph dialog in the status area, and re-shows the vials
		/// form if it was already visible.
		/// </summary>
		public void OnShowForm()
		{
			formInitial.ActivateStatusMessages();
			formInitial.FormStatusEnable(true, FormStatus.DialogIndicatorTab.ditGraph);
			formInitial.SetLastDialog(DialogForm.DialogFormGraphs);
			
			if (formForscusVials != null && formForscusVials.Visible == true)
				formForscusVials.DoShow();
		}

		/// <summary>
		/// Gaining focus re-enables the graph tab indicator and uncovers the buttons that
		/// HideButtonsEtc covers.
		/// </summary>
		private void FormGraphs_GotFocus(object sender, System.EventArgs e)
		{
			formInitial.FormStatusEnable(true, FormStatus.DialogIndicatorTab.ditGraph);
            HideButtonsEtc(false);
		}

		private void ceGraphics3_GotFocus(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// True as soon as any series has been flagged by FindFirstInTime.
		/// </summary>
		private bool StartIsFound(bool[] isFirst)
		{

			for (int i = 0; i < isFirst.Length; i++)
				if (isFirst[i])
					return true;
			return false;
		}

		/// <summary>
		/// Finds the next time group across the series. On return isFirst[i] is true for each
		/// series whose point at counter[i] lies within 60 s of the earliest pending point, and
		/// counter[i] points at that point. Points older than startTime − 60 s are skipped. Nothing
		/// is consumed; the caller increments the counters of the flagged series.
		/// </summary>
		private void FindFirstInTime(MILEDEX.SeriesBase.Series[] series,
									ref int[] counter,
									ref bool[] isFirst,
									DateTime startTime)
		{
			// A sentinel ten years ahead, so the first eligible point always becomes the earliest
			// candidate.
			DateTime nextTime = System.DateTime.Now.AddYears(10);
            bool finishedAll;


            for (int i = 0; i < series.Length; i++)
            {
                // All flags are cleared at the start, so flags from the previous row never carry
                // over.
                isFirst[i] = false;

            }

            do
            {
                finishedAll = true;

                // The do-while repeats only while no series is flagged and some series still
                // advanced. Exhausted or empty series leave finishedAll true and end the search
                // with no flags.
                for (int i = 0; i < series.Length; i++)
                {
					if (series[i] != null)
						if (series[i].theXYPoints != null)
							while (series[i].theXYPoints.Count > counter[i] && !isFirst[i])
							{
								finishedAll = false;
								// 6 × 100000 × 1000 = 600,000,000 ticks, that is 60 s at 100 ns
								// per tick, and it still fits in an int. Points up to a minute
								// before startTime still count.
								if (((XYPoint)series[i].theXYPoints[counter[i]]).Time.Ticks > startTime.Ticks - 6 * 100000 * 1000)
                                {
                                    // This point is at least 60 s earlier than the current
                                    // candidate, so it starts a new, earlier group. Flags of
                                    // series checked before it in this pass are cleared.
                                    if (nextTime.Ticks - ((XYPoint)series[i].theXYPoints[counter[i]]).Time.Ticks >= 6 * 100000 * 1000)
                                    {

                                        isFirst[i] = true;
                                        nextTime = ((XYPoint)series[i].theXYPoints[counter[i]]).Time;
                                        for (int j = 0; j < i; j++)
                                            isFirst[j] = false;
                                    }
                                    else if (Math.Abs(((XYPoint)series[i].theXYPoints[counter[i]]).Time.Ticks - nextTime.Ticks) < 6 * 100000 * 1000)
                                    {
                                        // This point is within 60 s of the candidate, so it joins
                                        // the group, and the group time moves to the earlier of
                                        // the two. A point more than 60 s later stays pending for
                                        // a later row.
                                        isFirst[i] = true;
                                        if (nextTime.Ticks > ((XYPoint)series[i].theXYPoints[counter[i]]).Time.Ticks)
                                            nextTime = ((XYPoint)series[i].theXYPoints[counter[i]]).Time;
                                    }
                                    else
                                        break;
                                }
                                else
                                    counter[i]++;
                            }
                }
            }
			while ((StartIsFound(isFirst) == false) && finishedAll == false);

		}

		/// <summary>
		/// The automatic scroll delay is set to 0 while the print dialog is used, and InvokedPrint
		/// restores the configured delay. The report covers exactly the range currently visible on
		/// the shared axis.
		/// </summary>
		public void coloredButtonPrintAll_Click(object sender, System.EventArgs e)
		{
			SetDelayBeforeAutomaticScroll(0);
			PrintToForm(this.timeScrollBar1.xAxis.BeginValue, this.timeScrollBar1.xAxis.EndValue);
		}

		public void PrintToForm(DateTime start, DateTime stop)
		{
			PrintToForm(start, stop, enumPrintSource.psPatientData);
		}

		/// <summary>
		/// Does nothing while isPrinting is set. Otherwise it stores the range, which InvokedPrint
		/// later reuses, builds the report lines and shows the single reused print dialog.
		/// </summary>
		internal void PrintToForm(DateTime start, DateTime stop, enumPrintSource fromPrintingTabInRennodexParameters)
		{
			if (isPrinting == false)
			{
				this.startTime = start;
				this.stopTime = stop;
				string caption = formInitial.LocRM.GetString("strPatientData");
				// The print dialog is created once, with the CSV check box taken from the saved
				// setting. Later calls only hand it fresh lines.
				if (formPrint == null)
				{
					formPrint = new FormPrint(formInitial, PrintToArrayList(this.startTime, this.stopTime), fromPrintingTabInRennodexParameters, caption);
					formPrint.cbAsCSVFile.Checked = RennodexParameters.PrintAsCSV;
				}
				else
					formPrint.UpdatePatientData(PrintToArrayList(this.startTime, this.stopTime), fromPrintingTabInRennodexParameters, caption);
				formInitial.DoShow(formPrint);
			}
		}

		private void DoTheActualSave(System.Collections.ArrayList printStrings, PatientDataDeviceEnum dataDevice)
		{
			DoTheActualSave(printStrings, dataDevice, false, "");
		}

		/// <summary>
		/// Writes each line to fileName under the storage path for the device, replacing any
		/// existing file. With no storage path, nothing is written.
		/// </summary>
		private void DoTheActualSave(System.Collections.ArrayList printStrings, PatientDataDeviceEnum dataDevice, bool asCSV, string fileName)
		{
			string path = FormInitial.GetStoragePath(dataDevice, false);
			if (path != null)
			{
				if (!System.IO.Directory.Exists(path))
					System.IO.Directory.CreateDirectory(path);
				// The file is opened before the try block. If opening throws, the finally block
				// does not run and the media indicator is not reset here.
				System.IO.StreamWriter sw = new System.IO.StreamWriter(System.IO.Path.Combine(path, fileName), false);
				try
				{
					foreach (string s in printStrings)
					{
						sw.WriteLine(s);
					}
				}
				finally
				{
					// The external media indicator is reset and the writer is closed even when a
					// write fails. A failing close is ignored.
					formInitial.formStatus.SetExternalMedia();
					try
					{
						sw.Close();
					}
					catch
					{ }
				}
			}
		}

		private bool DoThePrint(int aHeaderLines)
		{
			return DoThePrint(aHeaderLines, false, "", "");
		}

		private bool DoThePrint(int aHeaderLines, bool asCSV)
		{
			return DoThePrint(aHeaderLines, asCSV, "", "");
		}

		/// <summary>
		/// A new PrinterSettings object carries the system default printer's name.
		/// </summary>
		public string GetDefaultPrinter()
		{
			PrinterSettings settings = new PrinterSettings();
			
			return settings.PrinterName;
		}

		/// <summary>
		/// Returns false in case of error
		/// </summary>
		private bool DoThePrint(int aHeaderLines, bool asCSV, string savePath, string fileName)
		{
			this.AsCSV = asCSV;
			try
			{
				// headerLines, fonts, page number and currentLine are the shared state that
				// pd_PrintPage reads, so they must be reset here before Print is called.
				this.headerLines = aHeaderLines;
				printFont = new Font("Courier", 10);
				headerFont = new Font("Arial", 12);
				pageNumber = 0;
				PrintDocument pd = new PrintDocument();
				pd.PrinterSettings.PrinterName = GetDefaultPrinter();
				// The name is forced to end in .pdf, for example "ServiceLog" becomes
				// "ServiceLog.pdf". A name already ending in ".PDF" in any case is kept.
				string pdfFile = Path.Combine(savePath, fileName);
				if (pdfFile.ToUpper().EndsWith(".PDF") == false)
					pdfFile += ".pdf";
				pd.PrinterSettings.PrintFileName = pdfFile;
				pd.PrinterSettings.PrintToFile = pd.PrinterSettings.PrinterName.Contains("PDF");
				if (pd.PrinterSettings.PrintToFile)
				{
					// The directory is created and any existing file removed only in print-to-file
					// mode, so a real printer never touches the file system.
					if (!Directory.Exists(savePath))
						Directory.CreateDirectory(savePath);
					if (File.Exists(pdfFile))
						File.Delete(pdfFile);
				}
				// Print raises PrintPage once per page until pd_PrintPage stops setting
				// HasMorePages.
				pd.PrintPage += new PrintPageEventHandler(this.pd_PrintPage);
				currentLine = 0;
				pd.Print();
				return true;
			}
			catch (Exception e)
			{
				FormYesNo.ShowDialog(e.Message, CommonConstants.TypeOfTheDevice);
			}
			return false;
		}

		/// <summary>
		/// Draws one page. The first headerLines lines are repeated at the top of every page, with
		/// the page number on the first of them. Body lines continue from currentLine, which
		/// carries over between pages.
		/// </summary>
		private void pd_PrintPage(object sender, PrintPageEventArgs ev)
		{
			float linesPerPage = 0;
			float yPos = 0;
			int count = 0;
			float leftMargin = ev.MarginBounds.Left;
			float topMargin = ev.MarginBounds.Top;
			float rightMargin = ev.MarginBounds.Right;
			string s = null;

			// How many body lines fit on a page. For example, a 900-unit tall margin area and a
			// 15-unit line height give 60 lines.
			linesPerPage = ev.MarginBounds.Height / printFont.GetHeight(ev.Graphics);

			pageNumber++;
			// SetTabStops takes each value as the distance from the previous stop, so stops fall
			// at 100, 168, 236 and so on.
			float[] tabs = { 100, 68, 68, 68, 68, 68, 68, 68, 68 };
			StringFormat stringFormatTabs = new StringFormat();
			stringFormatTabs.SetTabStops(0, tabs);
			for (int i = 0; i < headerLines; i++)
			{
				s = printStrings[i].ToString();
				// Header lines are drawn from a fixed offset of 20 rather than the top margin,
				// above the body that starts at the margin.
				yPos = 20 + (i * headerFont.GetHeight(ev.Graphics));
				ev.Graphics.DrawString(s, headerFont, Brushes.Black, leftMargin, yPos, new StringFormat());
				if (i == 0) //Printing page number on first line
				{
					string pageNr = string.Format("{0} {1}", this.formInitial.LocRM.GetString("strPage"), pageNumber);
					ev.Graphics.DrawString(pageNr, headerFont, Brushes.Black, rightMargin - 100, yPos, new StringFormat());
				}
			}
			// On the first page the body starts right after the header lines. Later pages keep the
			// position where the previous page stopped.
			if (currentLine == 0)
				currentLine = headerLines;
			while (count < linesPerPage && currentLine < printStrings.Count && ((s = printStrings[currentLine].ToString()) != null))
			{
				yPos = topMargin + (count * printFont.GetHeight(ev.Graphics));
				ev.Graphics.DrawString(s, printFont, Brushes.Black, leftMargin, yPos, stringFormatTabs);
				count++;
				currentLine++;
			}
			// More pages are requested only while body lines remain. Past the last line,
			// HasMorePages stays false and printing ends.
			if (currentLine < printStrings.Count)
			{
				if (s != null)
					ev.HasMorePages = true;
				else
					ev.HasMorePages = false;
			}
		}

		/// <summary>
		/// The sender is unboxed as a bool that selects CSV output. The lines come from the
		/// parameters form, printed with two header lines to a fixed file name.
		/// </summary>
		public void InvokedPrintRennodexParameters(object sender, EventArgs e)
		{
			if (formInitial.AskForPrint())
			{
				this.isPrinting = true;
				formInitial.formStatus.ShowPrintingIndicator(true);
				printStrings = formInitial.formRennodexParameters.printStrings;
				// DoEvents lets the printing indicator appear before the blocking print starts.
				Application.DoEvents();

				// isPrinting blocks PrintToForm for the whole print, and printingOK records
				// whether DoThePrint succeeded.
				this.printingOK = DoThePrint(2, (bool)sender, "C:\\PELNOVIK\\SDMEMORY", "RennodexParameters");
				formInitial.formStatus.ShowPrintingIndicator(false);
				this.isPrinting = false;
			}
		}

		/// <summary>
		/// Same flow as the parameters print, using the control samples form's lines and file name.
		/// </summary>
		public void InvokedPrintControlSamples(object sender, EventArgs e)
		{
			if (formInitial.AskForPrint())
			{
				this.isPrinting = true;
				formInitial.formStatus.ShowPrintingIndicator(true);
				printStrings = formInitial.formControlSamples.printStrings;
				Application.DoEvents();
				this.printingOK = DoThePrint(2, (bool)sender, "C:\\PELNOVIK\\SDMEMORY", "ControlSamples");
				formInitial.formStatus.ShowPrintingIndicator(false);
				this.isPrinting = false;
			}
		}

		/// <summary>
		/// Same flow for the status messages. The result of DoThePrint is not stored in printingOK.
		/// </summary>
		public void InvokedPrintStatusMessages(object sender, EventArgs e)
		{
			if (formInitial.AskForPrint())
			{
				this.isPrinting = true;
				formInitial.formStatus.ShowPrintingIndicator(true);
				printStrings = formInitial.formStatusMessages.printStrings;
				Application.DoEvents();

				DoThePrint(2, (bool)sender, "C:\\PELNOVIK\\SDMEMORY", "StatusMessages");
				formInitial.formStatus.ShowPrintingIndicator(false);
				this.isPrinting = false;
			}
		}

		/// <summary>
		/// Same flow for the service log, taken from the actions form's lines.
		/// </summary>
		public void InvokedPrintServiceLog(object sender, EventArgs e)
		{
			if (formInitial.AskForPrint())
			{
				this.isPrinting = true;
				formInitial.formStatus.ShowPrintingIndicator(true);
				printStrings = formInitial.formActions.printStrings;
				Application.DoEvents();
				DoThePrint(2, (bool)sender, "C:\\PELNOVIK\\SDMEMORY", "ServiceLog");
				formInitial.formStatus.ShowPrintingIndicator(false);
				this.isPrinting = false;
			}
		}

		/// <summary>
		/// Saves the patient report for the last requested range to the current external medium,
		/// then prints it unless CSV was chosen. The sender is unboxed as the CSV flag.
		/// </summary>
		public void InvokedPrint(object sender, EventArgs e)
		{
			string ID;
			string fileExtension;
			string tabsAreSaved = "";
			bool asCSV = (bool)sender;
			// The file name is the current date as yyyy-MM-dd, a space and the patient ID,
			// followed by .txt or .csv.
			ID = string.Format("{0} {1}",DateTime.Now.ToString("yyyy-MM-dd"),this.formInitial.formPatient.textBoxIDNumber.Text);
			fileExtension = ".txt";
			if (asCSV)
				fileExtension = ".csv";

			// The lines are rebuilt from the stored range. Their layout follows
			// RennodexParameters.PrintAsCSV, while the file extension follows the sender flag.
			this.printStrings = PrintToArrayList(this.startTime, this.stopTime);
			// Each medium first switches its status indicator to a saving state. A network store
			// is used only when enabled. On any other medium nothing is saved and tabsAreSaved
			// stays empty.
			switch (formInitial.formStatus.ExternalMedia)
			{
				case ExternalMedia.SDCard:
					formInitial.formStatus.SetExternalMedia(ExternalMedia.SDCardSave);
					DoTheActualSave(printStrings, PatientDataDeviceEnum.SDCard, asCSV, ID + fileExtension);
					tabsAreSaved = FormInitial.GetStoragePath(PatientDataDeviceEnum.SDCard, false);
					break;
				case ExternalMedia.USBMemory:
					formInitial.formStatus.SetExternalMedia(ExternalMedia.USBMemorySave);
					DoTheActualSave(printStrings, PatientDataDeviceEnum.USB, asCSV, ID + fileExtension);
					tabsAreSaved = FormInitial.GetStoragePath(PatientDataDeviceEnum.USB, false);
					break;
				case ExternalMedia.NetworkStore:
					if (RennodexParameters.UseNetworkStore)
					{
						formInitial.formStatus.SetExternalMedia(ExternalMedia.MediaNetworkStoreSave);
						DoTheActualSave(printStrings, PatientDataDeviceEnum.Network, asCSV, ID + fileExtension);
						tabsAreSaved = FormInitial.GetStoragePath(PatientDataDeviceEnum.Network, false);
					}
					break;
			}
			formInitial.formStatus.SetExternalMedia();
            if (!asCSV)
            {
                // A printout is made only for the text report, and after confirmation unless
                // AskFirst is false. Five header lines match the five lines the tab layout begins
                // with.
                if (!AskFirst || this.formInitial.AskForPrint())
                {
                    this.isPrinting = true;
                    formInitial.formStatus.ShowPrintingIndicator(true);
                    Application.DoEvents();
                    // The PDF file goes to the folder the report was saved in, or is combined with
                    // an empty folder when nothing was saved.
                    this.printingOK = DoThePrint(5, asCSV, tabsAreSaved, ID + ".pdf");
                    formInitial.formStatus.ShowPrintingIndicator(false);
                    this.isPrinting = false;
                }
            }
			// Restores the automatic scroll delay that coloredButtonPrintAll_Click set to 0.
			SetDelayBeforeAutomaticScroll(RennodexParameters.DelayBeforeAutomaticScroll);			
		}

		/// <summary>
		/// Builds the report lines for the given range. The layout follows
		/// RennodexParameters.PrintAsCSV: either a delimited table per catheter, or a tab-aligned
		/// table with a date line at each change of day. On an exception the message is shown and
		/// the lines built so far are returned.
		/// </summary>
		public ArrayList PrintToArrayList(DateTime startDateTime, DateTime stopDateTime)
		{
			bool asCSV = RennodexParameters.PrintAsCSV;
			ArrayList returnArray = new ArrayList();
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				if (asCSV)
				{
					// The header and the event filter use the startTime and stopTime fields, while
					// the data rows use the parameters. Callers in this class set the fields to
					// the same range first.
					returnArray.Add(string.Format("{0}, {1} {2}", formInitial.LocRM.GetString("stringRennodex"), DateTime.Now.ToShortDateString(), DateTime.Now.ToString(MyCultureInfo.ShortTimeFormat)));
					returnArray.Add(string.Format("{0} : {1} - {2}", formInitial.LocRM.GetString("strPrintInterval"), this.startTime.ToString(), this.stopTime.ToString()));
					returnArray.Add(string.Format("{0}: {1},{2}: {3} {4},{5}: {6}", FormPatient.IDString, formInitial.formPatient.textBoxIDNumber.Text, formInitial.LocRM.GetString("strPatient"), formInitial.formPatient.textBoxFirstName.Text,
						formInitial.formPatient.textBoxLastName.Text, FormPatient.NotesString, formInitial.formPatient.textBoxNotes.Text));
					string pID = formInitial.formPatient.textBoxIDNumber.Text;
					bool eventIsPrinted = false;
					// Cells are separated by the culture's list separator, for example "," under
					// en-US, so spreadsheets in that culture split columns correctly.
					string delimiter = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
					// Only events strictly inside the range are listed, under a single heading, or
					// one "no events" line when there are none.
					foreach (EventPoint ep in formInitial.theIViewController.GetEventSeries(new PatientIdentifier(pID)).theEventPoints)
						if ((this.startTime.CompareTo(ep.Time) < 0) && (this.stopTime.CompareTo(ep.Time) > 0))
						{
							if (!eventIsPrinted)
							{
								returnArray.Add(formInitial.LocRM.GetString("strEvents"));
								eventIsPrinted = true;
							}
							returnArray.Add(ep.Time.ToString() + delimiter + ep.EventText);
						}
					if (!eventIsPrinted)
						returnArray.Add(formInitial.LocRM.GetString("strNoEvents"));
					string[] catheters = formInitial.GetCatheterLocationsSorted();
					// Eight fixed columns: five analytes, L/P, urea and L/G. The arrays are reused
					// for each catheter, and slots are overwritten per catheter.
					Series[] series = new Series[8];
					int[] decimals = new int[8];
					string analyteLine = "";
					for (int cat = 0; cat < catheters.Length; cat++)
					{
						bool catheterHasData = false;
						string catheterLine = FormPatient.CatheterString + ": " + catheters[cat];
						analyteLine = "DateTime" + delimiter;
						PatientIdentifier pi = new PatientIdentifier(formInitial.formPatient.textBoxIDNumber.Text);
						for (int sr = 0; sr < series.Length; sr++)
						{
							switch (sr)
							{
								case 0:
									series[sr] = formInitial.theIViewController.GetSeries(pi, catheters[cat], Analytes.Name[sr]);
									analyteLine += formInitial.LocRM.GetString("strGLU");
									if (series[sr] != null)
										analyteLine += " (" + series[sr].DisplayUnit + ")";
									analyteLine += delimiter;
									if (series[sr] != null && series[sr].theXYPoints.Count > 0)
									{
										// Decimals are looked up by column and by the catheter's
										// position in the sorted list. The ratio and urea columns
										// use parameter rows 6, 5 and 7.
										decimals[sr] = RennodexParameters.parameterCatheter[sr, cat].Decimals;
										catheterHasData = true;
									}
									break;
								case 1:
									series[sr] = formInitial.theIViewController.GetSeries(pi, catheters[cat], Analytes.Name[sr]);
									analyteLine += formInitial.LocRM.GetString("strLAC");
									if (series[sr] != null)
										analyteLine += " (" + series[sr].DisplayUnit + ")";
									analyteLine += delimiter;
									if (series[sr] != null && series[sr].theXYPoints.Count > 0)
									{
										decimals[sr] = RennodexParameters.parameterCatheter[sr, cat].Decimals;
										catheterHasData = true;
									}
									break;
								case 2:
									series[sr] = formInitial.theIViewController.GetSeries(pi, catheters[cat], Analytes.Name[sr]);
									analyteLine += formInitial.LocRM.GetString("strPYR");
									if (series[sr] != null)
										analyteLine += " (" + series[sr].DisplayUnit + ")";
									analyteLine += delimiter;
									if (series[sr] != null && series[sr].theXYPoints.Count > 0)
									{
										decimals[sr] = RennodexParameters.parameterCatheter[sr, cat].Decimals;
										catheterHasData = true;
									}
									break;
								case 3:
									series[sr] = formInitial.theIViewController.GetSeries(pi, catheters[cat], Analytes.Name[sr]);
									analyteLine += formInitial.LocRM.GetString("strGLY");
									if (series[sr] != null)
										analyteLine += " (" + series[sr].DisplayUnit + ")";
									analyteLine += delimiter;
									if (series[sr] != null && series[sr].theXYPoints.Count > 0)
									{
										decimals[sr] = RennodexParameters.parameterCatheter[sr, cat].Decimals;
										catheterHasData = true;
									}
									break;
								case 4:
									series[sr] = formInitial.theIViewController.GetSeries(pi, catheters[cat], Analytes.Name[sr]);
									analyteLine += formInitial.LocRM.GetString("strGLT");
									if (series[sr] != null)
										analyteLine += " (" + series[sr].DisplayUnit + ")";
									analyteLine += delimiter;
									if (series[sr] != null && series[sr].theXYPoints.Count > 0)
									{
										decimals[sr] = RennodexParameters.parameterCatheter[sr, cat].Decimals;
										catheterHasData = true;
									}
									break;
								case 5:
									series[sr] = this.GetLPRatio(catheters[cat]);
									analyteLine += "L/P (-)" + delimiter;
									if (series[sr] != null && series[sr].theXYPoints.Count > 0)
									{
										decimals[sr] = RennodexParameters.parameterCatheter[6, cat].Decimals;
										catheterHasData = true;
									}
									break;
								case 6:
									// Without the ProfCliaAsNF filter, continue skips the urea
									// column, so it has no header cell and series[6] keeps its
									// earlier value, null unless assigned before.
									if (formInitial.theIViewController.GetUsageFilter() != UsageFilter.ProfCliaAsNF)
										continue;
									series[sr] = formInitial.theIViewController.GetSeries(pi, catheters[cat], Analytes.Name[5]);
									analyteLine += formInitial.LocRM.GetString("strURE");
									if (series[sr] != null)
										analyteLine += " (" + series[sr].DisplayUnit + ")";
									analyteLine += delimiter;
									if (series[sr] != null && series[sr].theXYPoints.Count > 0)
									{
										decimals[sr] = RennodexParameters.parameterCatheter[5, cat].Decimals;
										catheterHasData = true;
									}
									break;
								case 7:
									series[sr] = this.GetLGRatio(catheters[cat]);
									analyteLine += "L/G (-)" + delimiter;
									if (series[sr] != null && series[sr].theXYPoints.Count > 0)
									{
										decimals[sr] = RennodexParameters.parameterCatheter[7, cat].Decimals;
										catheterHasData = true;
									}
									break;
							}
						}
						analyteLine += "Vial ID";
						bool printThisCatheter = false;
						// A catheter gets a section only if at least one column has points.
						// Sections whose points all fall outside the range are removed again
						// below.
						if (catheterHasData)
						{
							returnArray.Add(catheterLine);
							returnArray.Add(analyteLine);
							analyteLine = "";
							//It's time to decode the lines for this catheter
							int[] counter = new int[8];
							// Every counter starts at the first point and no series is flagged
							// before the first FindFirstInTime call.
							bool[] isFirst = new bool[8];
							for (int i = 0; i < counter.Length; i++)
							{
								counter[i] = 0;
								isFirst[i] = false;
							}
							bool pointsLeft = true;
							DateTime theDate = System.DateTime.Today.AddYears(-1000);
							int lineCount = 0;
							// Each pass writes one row for one time group. The loop ends after the
							// first group with no point inside the range, including the group-less
							// pass after all points are used.
							while (pointsLeft == true)
							{
								FindFirstInTime(series, ref counter, ref isFirst, startDateTime);
								pointsLeft = false;
								analyteLine = "";
								string vialIDString = "";
								string valueAsString = "";
								for (int sr = 0; sr < series.Length; sr++)
								{
									if (isFirst[sr])
									{
										// The range check allows 60 s of slack at both ends, the
										// same margin FindFirstInTime uses.
										if (((XYPoint)series[sr].theXYPoints[counter[sr]]).Time.Ticks > startDateTime.Ticks - 6 * 100000 * 1000 &&
											((XYPoint)series[sr].theXYPoints[counter[sr]]).Time.Ticks < stopDateTime.Ticks + 6 * 100000 * 1000)
										{
											// The first in-range value of the row sets the
											// timestamp and the vial ID, and pads the cells of the
											// columns before it. Later values in the same row are
											// appended directly.
											if (!pointsLeft)
											{
												if (((XYPoint)series[sr].theXYPoints[counter[sr]]).Time.Date > theDate)
												{
													theDate = ((XYPoint)series[sr].theXYPoints[counter[sr]]).Time.Date;
													lineCount = 0;
												}
												vialIDString = ((XYPointMD)series[sr].theXYPoints[counter[sr]]).VialID;
												analyteLine = (((XYPoint)series[sr].theXYPoints[counter[sr]]).Time.ToString()) + delimiter;
												pointsLeft = true;
												// Padding adds one separator per earlier column,
												// except column 5 when the usage filter is ProfClia.
												for (int fillerCounter = 0; fillerCounter < sr; fillerCounter++)
													if (fillerCounter == 6 || formInitial.theIViewController.GetUsageFilter() != UsageFilter.ProfClia || fillerCounter != 5)
														analyteLine += delimiter;
											}
											printThisCatheter = true;
											valueAsString = ((XYPointMD)series[sr].theXYPoints[counter[sr]]).FormattedValue(decimals[sr], true).ToString();
											analyteLine += valueAsString + delimiter;
										}
										// Every flagged series advances, even when its point was
										// out of range, so the next FindFirstInTime looks past it.
										counter[sr]++;
									}
									else
									{
										// An unflagged column gets an empty cell, except the urea
										// column when it is not shown.
										if (!(sr == 6) || formInitial.theIViewController.GetUsageFilter() == UsageFilter.ProfCliaAsNF)
											analyteLine += delimiter;
									}
								}
								// The vial ID ends the row only when the point has one. The column
								// headed "Vial ID" is otherwise left empty.
								if (vialIDString == "" || vialIDString == null)
									returnArray.Add(analyteLine);
								else
									returnArray.Add(analyteLine + vialIDString);
								lineCount++;
							}
							// With no in-range point, only one pass ran, so exactly three lines
							// were added: the catheter line, the header and one empty row. All
							// three are removed.
							if (!printThisCatheter)
							{
								returnArray.RemoveAt(returnArray.Count - 1); //Cath Line
								returnArray.RemoveAt(returnArray.Count - 1); //Analyte Line
								returnArray.RemoveAt(returnArray.Count - 1); //Catheter Line
							}
						}
					}
				}
				else
				{
					// The tab layout uses tab characters as empty cells and for column padding.
					this.emptysub = "\t";
					returnArray.Add(string.Format("{0}          {1} {2}", formInitial.LocRM.GetString("stringRennodex"), DateTime.Now.ToShortDateString(), DateTime.Now.ToString(MyCultureInfo.ShortTimeFormat)));
					returnArray.Add(string.Format("{0} : {1} - {2}", formInitial.LocRM.GetString("strPrintInterval"), this.startTime.ToString(), this.stopTime.ToString()));
					returnArray.Add(string.Format("{0}: {1} | {2}: {3}, {4} | {5}: {6}", FormPatient.IDString, formInitial.formPatient.textBoxIDNumber.Text, formInitial.LocRM.GetString("strPatient"), formInitial.formPatient.textBoxFirstName.Text,
						formInitial.formPatient.textBoxLastName.Text, FormPatient.NotesString, formInitial.formPatient.textBoxNotes.Text));
					// These five header lines are what DoThePrint(5, …) repeats on every printed
					// page.
					returnArray.Add("________________________________________________________________");
					returnArray.Add("");
					string pID = formInitial.formPatient.textBoxIDNumber.Text;
					bool eventIsPrinted = false;
					foreach (EventPoint ep in formInitial.theIViewController.GetEventSeries(new PatientIdentifier(pID)).theEventPoints)
						if ((this.startTime.CompareTo(ep.Time) < 0) && (this.stopTime.CompareTo(ep.Time) > 0))
						{
							if (!eventIsPrinted)
							{
								returnArray.Add(formInitial.LocRM.GetString("strEvents"));
								eventIsPrinted = true;
							}
							returnArray.Add(ep.Time.ToString() + ": " + ep.EventText);
						}
					if (!eventIsPrinted)
						returnArray.Add(formInitial.LocRM.GetString("strNoEvents"));
					string[] catheters = formInitial.GetCatheterLocationsSorted();
					Series[] series = new Series[8];
					int[] decimals = new int[8];
					returnArray.Add("");
					string analyteLine = "";
					for (int cat = 0; cat < catheters.Length; cat++)
					{
						bool catheterHasData = false;
						analyteLine = "";
						string catheterLine = FormPatient.CatheterString + ": " + catheters[cat];
						analyteLine = "Analyte:\t";
						// The tab layout adds a separate unit row under the analyte names. The
						// ratio columns show "-" as their unit.
						string unitLine = formInitial.LocRM.GetString("strUnit") + ":\t";
						PatientIdentifier pi = new PatientIdentifier(formInitial.formPatient.textBoxIDNumber.Text);
						for (int sr = 0; sr < series.Length; sr++)
						{
							switch (sr)
							{
								case 0:
									series[sr] = formInitial.theIViewController.GetSeries(pi, catheters[cat], Analytes.Name[sr]);
									analyteLine += formInitial.LocRM.GetString("strGLU");
									if (series[sr] != null)
										unitLine += series[sr].DisplayUnit + "\t";
									analyteLine += "\t";
									if (series[sr] != null && series[sr].theXYPoints.Count > 0)
									{
										decimals[sr] = RennodexParameters.parameterCatheter[sr, cat].Decimals;
										catheterHasData = true;
									}
									break;
								case 1:
									series[sr] = formInitial.theIViewController.GetSeries(pi, catheters[cat], Analytes.Name[sr]);
									analyteLine += formInitial.LocRM.GetString("strLAC");
									if (series[sr] != null)
										unitLine += series[sr].DisplayUnit + "\t";
									analyteLine += "\t";
									if (series[sr] != null && series[sr].theXYPoints.Count > 0)
									{
										decimals[sr] = RennodexParameters.parameterCatheter[sr, cat].Decimals;
										catheterHasData = true;
									}
									break;
								case 2:
									series[sr] = formInitial.theIViewController.GetSeries(pi, catheters[cat], Analytes.Name[sr]);
									analyteLine += formInitial.LocRM.GetString("strPYR");
									if (series[sr] != null)
										unitLine += series[sr].DisplayUnit + "\t";
									analyteLine += "\t";
									if (series[sr] != null && series[sr].theXYPoints.Count > 0)
									{
										decimals[sr] = RennodexParameters.parameterCatheter[sr, cat].Decimals;
										catheterHasData = true;
									}
									break;
								case 3:
									series[sr] = formInitial.theIViewController.GetSeries(pi, catheters[cat], Analytes.Name[sr]);
									analyteLine += formInitial.LocRM.GetString("strGLY");
									if (series[sr] != null)
										unitLine += series[sr].DisplayUnit + "\t";
									analyteLine += "\t";
									if (series[sr] != null && series[sr].theXYPoints.Count > 0)
									{
										decimals[sr] = RennodexParameters.parameterCatheter[sr, cat].Decimals;
										catheterHasData = true;
									}
									break;

								case 4:
									series[sr] = formInitial.theIViewController.GetSeries(pi, catheters[cat], Analytes.Name[sr]);
									analyteLine += formInitial.LocRM.GetString("strGLT");
									if (series[sr] != null)
										unitLine += series[sr].DisplayUnit + "\t";
									analyteLine += "\t";
									if (series[sr] != null && series[sr].theXYPoints.Count > 0)
									{
										decimals[sr] = RennodexParameters.parameterCatheter[sr, cat].Decimals;
										catheterHasData = true;
									}
									break;
								case 5:
									series[sr] = this.GetLPRatio(catheters[cat]);
									analyteLine += "L/P\t";
									unitLine += "-\t";
									if (series[sr] != null && series[sr].theXYPoints.Count > 0)
									{
										decimals[sr] = RennodexParameters.parameterCatheter[6, cat].Decimals;
										catheterHasData = true;
									}
									break;
								case 6:
									if (formInitial.theIViewController.GetUsageFilter() != UsageFilter.ProfCliaAsNF)
										continue;
									series[sr] = formInitial.theIViewController.GetSeries(pi, catheters[cat], Analytes.Name[5]);
									analyteLine += formInitial.LocRM.GetString("strURE");
									if (series[sr] != null)
										unitLine += series[sr].DisplayUnit + "\t";
									analyteLine += "\t";
									if (series[sr] != null && series[sr].theXYPoints.Count > 0)
									{
										decimals[sr] = RennodexParameters.parameterCatheter[5, cat].Decimals;
										catheterHasData = true;
									}
									break;
								case 7:
									series[sr] = this.GetLGRatio(catheters[cat]);
									analyteLine += "L/G\t";
									unitLine += "-\t";
									if (series[sr] != null && series[sr].theXYPoints.Count > 0)
									{
										decimals[sr] = RennodexParameters.parameterCatheter[7, cat].Decimals;
										catheterHasData = true;
									}
									break;
							}
						}
						analyteLine += "Vial ID";
						bool printThisCatheter = false;
						if (catheterHasData)
						{
							returnArray.Add(catheterLine);
							returnArray.Add(analyteLine);
							returnArray.Add(unitLine);
							unitLine = "";
							analyteLine = "";
							//It's time to decode the lines for this catheter
							int[] counter = new int[8];
							bool[] isFirst = new bool[8];
							for (int i = 0; i < counter.Length; i++)
							{
								counter[i] = 0;
								isFirst[i] = false;
							}

							bool pointsLeft = true;
							// A date far in the past, so the first row of every catheter section
							// writes a date line.
							DateTime theDate = System.DateTime.Today.AddYears(-1000);
							int lineCount = 0;
							while (pointsLeft == true)
							{
								FindFirstInTime(series, ref counter, ref isFirst, startDateTime);
								pointsLeft = false;
								analyteLine = "";
								unitLine = this.emptysub;
								string vialIDString = "";
								string valueAsString = "";
								for (int sr = 0; sr < series.Length; sr++)
								{
									if (isFirst[sr])
									{
										if (((XYPoint)series[sr].theXYPoints[counter[sr]]).Time.Ticks > startDateTime.Ticks - 6 * 100000 * 1000 &&
											((XYPoint)series[sr].theXYPoints[counter[sr]]).Time.Ticks < stopDateTime.Ticks + 6 * 100000 * 1000)
										{
											if (!pointsLeft)
											{
												// A new calendar day inserts a short date line, and
												// rows then show only the time of day.
												if (((XYPoint)series[sr].theXYPoints[counter[sr]]).Time.Date > theDate)
												{
													theDate = ((XYPoint)series[sr].theXYPoints[counter[sr]]).Time.Date;
													returnArray.Add(theDate.ToShortDateString());
													lineCount = 0;
												}
												vialIDString = ((XYPointMD)series[sr].theXYPoints[counter[sr]]).VialID;
												// The padding here is one tab per earlier column,
												// including the urea column when it is hidden.
												analyteLine = (((XYPoint)series[sr].theXYPoints[counter[sr]]).Time.ToString(MyCultureInfo.ShortTimeFormat)) + emptysub;
												for (int fillerCounter = 0; fillerCounter < sr; fillerCounter++)
													analyteLine += this.emptysub;
												pointsLeft = true;
											}
											printThisCatheter = true;
											valueAsString = ((XYPointMD)series[sr].theXYPoints[counter[sr]]).FormattedValue(decimals[sr], true).ToString();
											analyteLine = analyteLine + valueAsString + "\t";
										}
										counter[sr]++;
									}
									else
									{
										if (!(sr == 6) || formInitial.theIViewController.GetUsageFilter() == UsageFilter.ProfCliaAsNF)
											analyteLine += this.emptysub;
									}
								}
								if (vialIDString == "" || vialIDString == null)
									returnArray.Add(analyteLine);
								else
									returnArray.Add(analyteLine + vialIDString);
								lineCount++;
							}
							// With no in-range point, four lines were added: the catheter line,
							// the analyte row, the unit row and one empty data row. No date line
							// is written in that case, so removing four lines restores the list.
							if (!printThisCatheter)
							{
								returnArray.RemoveAt(returnArray.Count - 1); //Cath Line
								returnArray.RemoveAt(returnArray.Count - 1); //Analyte Line
								returnArray.RemoveAt(returnArray.Count - 1); //Catheter Line
								returnArray.RemoveAt(returnArray.Count - 1); //Blank Line
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				// The error is shown, and the lines built so far are still returned; the finally
				// block resets the cursor either way.
				FormYesNo.ShowDialog(e.Message, CommonConstants.TypeOfTheDevice);
				return returnArray;
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
			return returnArray;
		}

		/// <summary>
		/// Delegates to the scroll bar attached to ceGraphics1.
		/// </summary>
		public bool OkToScroll()
		{
			return ceGraphics1.theTimeScrollBar.OkToScroll();
		}

		/// <summary>
		/// With the ProfCliaAsNF filter the analysis starts directly. Otherwise the CLIA state
		/// decides: Yes sends an authorization request and hides the form, No starts the analysis,
		/// and Unknown checks the state and shows a dialog when it is not active.
		/// </summary>
		public void ForscusAnalyzeClick(object sender, EventArgs e)
		{
			if (formInitial.theIViewController.GetUsageFilter() == UsageFilter.ProfCliaAsNF)
			{
				this.DoAnalyse();
			}
			else
			{
				switch (formInitial.CLIAIsActive)
				{
					case CLIAIsActive.Yes:
						int analyteCombi = formInitial.formStatus.GetAnalyteCombination();
						OSAccess.CLIA.SendAuthorizationRequest(OSAccess.AuthorizeCathegory.RunNormalSamples, analyteCombi);//Even if user can't change mind once reagent is inserted, request authorazation before setting properties
						Hide();
						break;
					case CLIAIsActive.No:
						DoAnalyse();
						break;
					case CLIAIsActive.Unknown:
						if (!formInitial.IsCLIAActive())
						{
							FormYesNo.ShowDialog("CLIA not found 5", CommonConstants.TypeOfTheDevice);
						}
						break;
				}
			}
		}

		/// <summary>
		/// For the listed machine versions, hands the patient rows to the vials form, opens the
		/// vial rack and preselects the current patient as a 1-based position. Other machine
		/// versions do nothing.
		/// </summary>
		public void DoAnalyse()
		{
			formInitial.BringBackgroundToFront();
			var hardware = formInitial.theIViewController.GetHardware();
			formInitial.formStatus.BringToFront();
			var machineVersion = hardware.MachineVersion;
			switch (machineVersion)
			{
				case MILEDEX.ViewLibrary.Enumerations.MachineHardwareEnum.RENNODEX:
				case MILEDEX.ViewLibrary.Enumerations.MachineHardwareEnum.FORSCUS:
				case MILEDEX.ViewLibrary.Enumerations.MachineHardwareEnum.FORSCUS_w_extended_x:
					formForscusVials.SetPatientCombo(this.cboxGraphPatients.Items);
					formForscusVials.ShowNotice(true);
					formInitial.theIViewController.OpenVialRack();
					// This form is disabled while the vials form is in use.
					this.Enabled = false;
                    formForscusVials.SelectPatient(this.cboxGraphPatients.SelectedIndex + 1);
					break;
			}
		}

		/// <summary>
		/// Records whether the vial rack is out. When it is back in, the vials form is marked
		/// inactive and the reagent and vial indicators are enabled again.
		/// </summary>
		public void VialRackHolder(bool ejected)
		{
			formForscusVials.VialRackIsOut = ejected;
            if (!ejected)
            {
                formForscusVials.formIsActive = false;
				formInitial.formStatus.EnableReagentAndVialIndicators(true);
            }
		}

		private void vialStatus4_GotFocus(object sender, EventArgs e)
		{

		}

		private void vialStatus1_GotFocus(object sender, EventArgs e)
		{

		}

		private void vialStatus2_GotFocus(object sender, EventArgs e)
		{

		}

		private void vialStatus3_GotFocus(object sender, EventArgs e)
		{

		}

		private void FormGraphs_Click(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// Only six known analyte codes are listed, in the order the controller returns them, each
		/// localized via "str" + code. The two ratios are always appended last.
		/// </summary>
		private void AddAnalytes(FenmeLia.ComboBoxMH cbAnalyte)
		{
			cbAnalyte.BeginUpdate();
			try
			{
				cbAnalyte.Items.Clear();
				var aanalytes = formInitial.theIViewController.GetAllAnalyteCodes();
				foreach (string s in aanalytes)
				{
					if (s == "Glucose" || s == "Lactate" || s == "Pyruvate" || s == "Urea" || s == "Glycerol" || s == "Glutamate")
						cbAnalyte.Items.Add(formInitial.LocRM.GetString("str" + s));
				}
				// The ratios are appended after the loop, which is why ActivateForm's "last item"
				// default for graph 3 is the L/G ratio.
				cbAnalyte.Items.Add(formInitial.LocRM.GetString("strLPRatio"));
				cbAnalyte.Items.Add(formInitial.LocRM.GetString("strLGRatio"));
			}
			finally
			{
				cbAnalyte.EndUpdate();
			}
		}

		/// <summary>
		/// Copies the configured fading settings for value and trend onto all three graphs.
		/// </summary>
		public void SetFading()
		{
			ceGraphics1.FadingValue = RennodexParameters.FadingValue;
			ceGraphics2.FadingValue = RennodexParameters.FadingValue;
			ceGraphics3.FadingValue = RennodexParameters.FadingValue;
			ceGraphics1.FadingTrend = RennodexParameters.FadingTrend;
			ceGraphics2.FadingTrend = RennodexParameters.FadingTrend;
			ceGraphics3.FadingTrend = RennodexParameters.FadingTrend;
		}

		/// <summary>
		/// Applies the configured automatic scroll delay once the form loads.
		/// </summary>
		private void FormGraphs_Load(object sender, System.EventArgs e)
		{
			SetDelayBeforeAutomaticScroll(RennodexParameters.DelayBeforeAutomaticScroll);
		}

		internal void SetDelayBeforeAutomaticScroll()
		{
			this.timeScrollBar1.DelayBeforeAutomaticScroll = RennodexParameters.DelayBeforeAutomaticScroll;
		}

		internal void SetDelayBeforeAutomaticScroll(int delay)
		{
			this.timeScrollBar1.DelayBeforeAutomaticScroll = delay;
		}

		private void comboBoxAnalyteGraph1_GotFocus(object sender, System.EventArgs e)
		{
			int i = comboBoxAnalyteGraph1.SelectedIndex;
			comboBoxAnalyteGraph1.SelectedIndex = i;
		}

		/// <summary>
		/// Reuses the transport mode form held by FormInitial when it exists; otherwise a new one
		/// is created and shown.
		/// </summary>
		private void coloredButtonShutDown_Click(object sender, System.EventArgs e)
		{
			if (formInitial.formTransportMode == null)
				new FormTransportMode(formInitial).Show();
			else
				formInitial.formTransportMode.Show();
		}

		/// <summary>
		/// Unlike AddAnalytes, every analyte code from the controller is listed, followed by the
		/// two ratios.
		/// </summary>
		private void SetAnalytesInComboBox(FenmeLia.ComboBoxMH aCombo)
		{
			aCombo.BeginUpdate();
			aCombo.Items.Clear();
			var aanalytes = formInitial.theIViewController.GetAllAnalyteCodes();
			foreach (string s in aanalytes)
			{
				aCombo.Items.Add(formInitial.LocRM.GetString("str" + s));
			}
			aCombo.Items.Add(formInitial.LocRM.GetString("strLPRatio"));
			aCombo.Items.Add(formInitial.LocRM.GetString("strLGRatio"));
			aCombo.EndUpdate();
		}

		public void SetAnalytesInComboBoxes()
		{
			this.SetAnalytesInComboBox(comboBoxAnalyteGraph1);
			this.SetAnalytesInComboBox(comboBoxAnalyteGraph2);
			this.SetAnalytesInComboBox(comboBoxAnalyteGraph3);
		}

		private void label1_ParentChanged(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// Shows the touched value in a label beside the point and draws a connector line from the
		/// point to the label. timer1 is restarted so the 5-second timeout hides the label after
		/// the latest touch.
		/// </summary>
		private void ceGraphics1_OnTouch(int xPixel, int yPixel, string s)
		{
			timer1.Enabled = false;
			valueDisplay1.BringToFront();
			valueDisplay1.Top = ceGraphics1.theXYSeries.Height - 1;
			valueDisplay1.Text = s;
			valueDisplay1.Invalidate();
			// The text is set and DoEvents is called before the width test, so the auto-sized
			// label already has the width of its new text.
			Application.DoEvents();
			// The label goes 35 px to the right when it fits. For example, with a 600 px series,
			// an 80 px label and a touch at x = 550, 630 does not fit, so the label goes left at
			// 550 − 35 − 80 = 435.
			if (xPixel + valueDisplay1.Width < ceGraphics1.theXYSeries.Width)
			{
				valueDisplay1.Left = xPixel + 35;
				ceGraphics1.theXYSeries.DrawALine(xPixel, yPixel, valueDisplay1.Left, valueDisplay1.Top, Color.FromArgb(255, 255, 128));
			}
			else
			{
				valueDisplay1.Left = xPixel - 35 - valueDisplay1.Width;
				if (valueDisplay1.Left < 0)
					valueDisplay1.Left = 0;

				valueDisplay1.Visible = true;
				valueDisplay1.BringToFront();
				Application.DoEvents();

				// The left position is computed again after the visible label has been laid out,
				// and clamped to the left edge.
				valueDisplay1.Left = xPixel - 35 - valueDisplay1.Width;
				if (valueDisplay1.Left < 0)
					valueDisplay1.Left = 0;
				// On the left side the line ends at the label's right edge, the corner nearest the
				// touched point. The line colour matches the label background.
				ceGraphics1.theXYSeries.DrawALine(xPixel, yPixel, valueDisplay1.Right - 1, valueDisplay1.Top, Color.FromArgb(255, 255, 128));
			}
			valueDisplay1.Visible = true;
			valueDisplay1.BringToFront();
			timer1.Enabled = true;
		}

		/// <summary>
		/// Same placement logic for graph 2.
		/// </summary>
		private void ceGraphics2_OnTouch(int xPixel, int yPixel, string s)
		{
			timer1.Enabled = false;
			valueDisplay2.BringToFront();
			valueDisplay2.Top = ceGraphics2.theXYSeries.Height - 1;
			valueDisplay2.Text = s;
			valueDisplay2.Invalidate();
			Application.DoEvents();
			if (xPixel + valueDisplay2.Width < ceGraphics2.theXYSeries.Width)
			{
				valueDisplay2.Left = xPixel + 35;
				ceGraphics2.theXYSeries.DrawALine(xPixel, yPixel, valueDisplay2.Left, valueDisplay2.Top, Color.FromArgb(255, 255, 128));
			}
			else
			{
				valueDisplay2.Left = xPixel - 35 - valueDisplay2.Width;
				if (valueDisplay2.Left < 0)
					valueDisplay2.Left = 0;
				valueDisplay2.Visible = true;
				valueDisplay2.BringToFront();
				Application.DoEvents();

				valueDisplay2.Left = xPixel - 35 - valueDisplay2.Width;
				if (valueDisplay2.Left < 0)
					valueDisplay2.Left = 0;
				ceGraphics2.theXYSeries.DrawALine(xPixel, yPixel, valueDisplay2.Right - 1, valueDisplay2.Top, Color.FromArgb(255, 255, 128));
			}
			valueDisplay2.Visible = true;
			valueDisplay2.BringToFront();
			timer1.Enabled = true;
		}

		/// <summary>
		/// Same placement logic for graph 3, without a layout pass before the width test.
		/// </summary>
		private void ceGraphics3_OnTouch(int xPixel, int yPixel, string s)
		{
			timer1.Enabled = false;
			valueDisplay3.BringToFront();
			valueDisplay3.Top = ceGraphics3.theXYSeries.Height - 1;
			valueDisplay3.Text = s;
			valueDisplay3.Invalidate();
			if (xPixel + valueDisplay3.Width < ceGraphics3.theXYSeries.Width)
			{
				valueDisplay3.Left = xPixel + 35;
				ceGraphics3.theXYSeries.DrawALine(xPixel, yPixel, valueDisplay3.Left, valueDisplay3.Top, Color.FromArgb(255, 255, 128));
			}
			else
			{
				valueDisplay3.Left = xPixel - 35 - valueDisplay3.Width;
				if (valueDisplay3.Left < 0)
					valueDisplay3.Left = 0;
				valueDisplay3.Visible = true;
				valueDisplay2.BringToFront();
				Application.DoEvents();

				valueDisplay3.Left = xPixel - 35 - valueDisplay3.Width;
				ceGraphics3.theXYSeries.DrawALine(xPixel, yPixel, valueDisplay3.Right - 1, valueDisplay3.Top, Color.FromArgb(255, 255, 128));
				if (valueDisplay3.Left < 0)
					valueDisplay3.Left = 0;
			}
			valueDisplay3.Visible = true;
			valueDisplay3.BringToFront();
			timer1.Enabled = true;
		}

		/// <summary>
		/// Hides value labels and clears their connector lines for one graph or all of them.
		/// Nothing happens unless all three graphs have a series object.
		/// </summary>
		private void HideValueDisplayWindows(GraphWindow graphWindow)
		{
			if (ceGraphics1.theXYSeries == null) return;
			if (ceGraphics2.theXYSeries == null) return;
			if (ceGraphics3.theXYSeries == null) return;
			switch (graphWindow)
			{
				case GraphWindow.AllGraphs:
					timer1.Enabled = false;
					// A label is also cleared when its graph is hidden, so no line stays drawn on
					// an invisible graph.
					if (valueDisplay1.Visible || !ceGraphics1.Visible)
					{
						valueDisplay1.Visible = false;
						// A zero-length line with an empty colour clears the connector line drawn
						// by the touch handler.
						ceGraphics1.theXYSeries.DrawALine(0, 0, 0, 0, Color.Empty);
					}
					if (valueDisplay2.Visible || !ceGraphics2.Visible)
					{
						valueDisplay2.Visible = false;
						ceGraphics2.theXYSeries.DrawALine(0, 0, 0, 0, Color.Empty);
					}
					if (valueDisplay3.Visible || !ceGraphics3.Visible)
					{
						valueDisplay3.Visible = false;
						ceGraphics3.theXYSeries.DrawALine(0, 0, 0, 0, Color.Empty);
					}
					break;
				case GraphWindow.Graph1:
					if (valueDisplay1.Visible || !ceGraphics1.Visible)
					{
						valueDisplay1.Visible = false;
						ceGraphics1.theXYSeries.DrawALine(0, 0, 0, 0, Color.Empty);
					}
					break;
				case GraphWindow.Graph2:
					if (valueDisplay2.Visible || !ceGraphics2.Visible)
					{
						valueDisplay2.Visible = false;
						ceGraphics2.theXYSeries.DrawALine(0, 0, 0, 0, Color.Empty);
					}
					break;
				case GraphWindow.Graph3:
					if (valueDisplay3.Visible || !ceGraphics3.Visible)
					{
						valueDisplay3.Visible = false;
						ceGraphics3.theXYSeries.DrawALine(0, 0, 0, 0, Color.Empty);
					}
					break;
			}
		}

		/// <summary>
		/// Fires 5 s after the latest touch and hides all value labels.
		/// </summary>
		private void timer1_Tick(object sender, EventArgs e)
		{
			HideValueDisplayWindows(GraphWindow.AllGraphs);
		}

		/// <summary>
		/// A touch on the y axis redraws without saving, keeping the y range and the scroll
		/// position.
		/// </summary>
		private void ceGraphics1_OnTouchYAxis()
		{
			SetGraphs(1, false, false, true);//do not scroll to last
		}

		private void ceGraphics2_OnTouchYAxis()
		{
			SetGraphs(2, false, false, true); //do not scroll to last
		}

		private void ceGraphics3_OnTouchYAxis()
		{
			SetGraphs(3, false, false, true); //do not scroll to last
		}

		private void theTimeScrollBar_OnTimeScroll()
		{
			HideValueDisplayWindows(GraphWindow.AllGraphs); //Hide to prevent bounds outside ceGraphics		
		}

		/// <summary>
		/// Restores the three analyte texts for a 1-based patient position. NoOnChange is set
		/// before each assignment so the change handler swallows exactly that one event.
		/// </summary>
		private void SetAnalyteCombos(int patientPosition)
		{
			if (patientPosition >= 0)
			{
				NoOnChange = true;
				this.comboBoxAnalyteGraph1.Text = FormPatient.LastSettings.Position[patientPosition - 1].GraphAnalyte1Selection;
				NoOnChange = true;
				this.comboBoxAnalyteGraph2.Text = FormPatient.LastSettings.Position[patientPosition - 1].GraphAnalyte2Selection;
				NoOnChange = true;
				this.comboBoxAnalyteGraph3.Text = FormPatient.LastSettings.Position[patientPosition - 1].GraphAnalyte3Selection;
				NoOnChange = false;
			}
		}

		private void SetBackColor(Color aColor)
		{
			this.currentNoteBackground = aColor;
		}

		/// <summary>
		/// Accepts a patient row, or redirects to a usable one, then reloads the graphs for that
		/// position and saves settings once.
		/// </summary>
		private void cboxGraphPatients_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (this.cboxGraphPatients.SelectedIndex < 0)
				return;
			// Reselecting the current row only moves focus.
			if (LastSelectedIndex == this.cboxGraphPatients.SelectedIndex)
			{
				this.coloredButtonAnalyze.Focus();
				return;
			}
			// Rows of 6 characters or fewer count as empty positions, since "P1: " alone is 4. The
			// selection jumps back to the previous row if that one was longer, or else to the
			// first longer row; setting the index re-enters this handler.
			if (this.cboxGraphPatients.SelectedItem.ToString().Length <= 6)
			{
				if (LastSelectedIndex > -1 && this.cboxGraphPatients.Items[LastSelectedIndex].ToString().Length > 6)
				{
					if (cboxGraphPatients.SelectedIndex != LastSelectedIndex)
						cboxGraphPatients.SelectedIndex = LastSelectedIndex;
					this.coloredButtonAnalyze.Focus();
					return;
				}
				for (int i = 0; i < this.cboxGraphPatients.Items.Count; i++)
				{
					if (this.cboxGraphPatients.Items[i].ToString().Length > 6)
					{
						if (cboxGraphPatients.SelectedIndex != i)
							cboxGraphPatients.SelectedIndex = i;
						this.coloredButtonAnalyze.Focus();
						return;
					}
				}
			}
			// From here on the row is accepted. It indexes theRegisteredPatients and picks the
			// colour, and a 1-based position selects the active patient.
			LastSelectedIndex = this.cboxGraphPatients.SelectedIndex;
			currentNote = this.formInitial.formPatient.theRegisteredPatients[LastSelectedIndex].Note;
			SetBackColor(PatientColors.GetPatientColor(this.cboxGraphPatients.SelectedIndex + 1));
            formInitial.formPatient.SetActivePatient(this.cboxGraphPatients.SelectedIndex + 1);
            
			SetAnalyteCombos(this.cboxGraphPatients.SelectedIndex + 1);
			// Start runs with saving inhibited, so the many combo changes it makes do not each
			// write settings. A single write follows.
			this.inhibitWriteSettings = true;
			this.Start(false);
			this.inhibitWriteSettings = false;
			this.formInitial.formPatient.WriteSettings(false);
			ActivateForm();
			this.coloredButtonAnalyze.Focus();
		}

		public void DeleteCatheterLocationFromAllCombos(string aCatheter)
		{
			DeleteCatheterLocation(comboBoxCatheterGraph1, aCatheter);
			DeleteCatheterLocation(comboBoxCatheterGraph2, aCatheter);
			DeleteCatheterLocation(comboBoxCatheterGraph3, aCatheter);
		}

		/// <summary>
		/// Removes only the first matching entry from the combo.
		/// </summary>
		private void DeleteCatheterLocation(FenmeLia.ComboBoxMH aCombo, string aCatheter)
		{
			int test = aCombo.Items.IndexOf(aCatheter);
			if (test >= 0)
				aCombo.Items.RemoveAt(test);
		}

		/// <summary>
		/// Rebuilds the three catheter lists for a 1-based patient position and restores the saved
		/// catheter for each graph. Positions below 1 are ignored.
		/// </summary>
		public void FixOtherCombos(int patientPosition)
		{
			if (patientPosition < 1)
				return;
			this.comboBoxCatheterGraph1.BeginUpdate();
			this.comboBoxCatheterGraph2.BeginUpdate();
			this.comboBoxCatheterGraph3.BeginUpdate();

			this.comboBoxCatheterGraph1.Items.Clear();
			this.comboBoxCatheterGraph2.Items.Clear();
			this.comboBoxCatheterGraph3.Items.Clear();

			// "-" is always item 0, which is why the fallback below chooses index 1 as the first
			// real catheter.
			this.comboBoxCatheterGraph1.Items.Add("-");
			this.comboBoxCatheterGraph2.Items.Add("-");
			this.comboBoxCatheterGraph3.Items.Add("-");

			// Catheters come first from vials assigned to this position, then from the
			// controller's active locations for the patient. Duplicates are skipped by checking
			// list 1, so all three lists stay identical.
			for (int i = 0; i < FormPatient.NR_OF_VIALS; i++)
			{
				var aVialStatus = formInitial.formStatus.FindVialStatus(i + 1);
				if (aVialStatus != null)
				{
					if ((aVialStatus.Position == patientPosition) && (aVialStatus.Catheter != "")
														&& (this.comboBoxCatheterGraph1.Items.IndexOf(aVialStatus.Catheter) < 0))
					{
						this.comboBoxCatheterGraph1.Items.Add(aVialStatus.Catheter);
						this.comboBoxCatheterGraph2.Items.Add(aVialStatus.Catheter);
						this.comboBoxCatheterGraph3.Items.Add(aVialStatus.Catheter);
					}
				}
			}
			foreach (string str in formInitial.theIViewController.GetActiveCatheterLocations(formInitial.formPatient.textBoxIDNumber.Text))
			{
				if (this.comboBoxCatheterGraph1.Items.IndexOf(str) < 0)
				{
					this.comboBoxCatheterGraph1.Items.Add(str);
					this.comboBoxCatheterGraph2.Items.Add(str);
					this.comboBoxCatheterGraph3.Items.Add(str);
				}
			}
			// The selection changes below raise change handlers that would save, so saving is
			// inhibited until one write at the end.
			this.inhibitWriteSettings = true;
			foreach (string str in this.comboBoxCatheterGraph1.Items)
			{
				if (str == FormPatient.LastSettings.Position[patientPosition - 1].GraphCatheter1Selection)
				{
					this.comboBoxCatheterGraph1.SelectedIndex = this.comboBoxCatheterGraph1.Items.IndexOf(str);
				}
			}
			foreach (string str in this.comboBoxCatheterGraph2.Items)
			{
				if (str == FormPatient.LastSettings.Position[patientPosition - 1].GraphCatheter2Selection)
				{
					this.comboBoxCatheterGraph2.SelectedIndex = this.comboBoxCatheterGraph2.Items.IndexOf(str);
				}
			}
			foreach (string str in this.comboBoxCatheterGraph3.Items)
			{
				if (str == FormPatient.LastSettings.Position[patientPosition - 1].GraphCatheter3Selection)
				{
					this.comboBoxCatheterGraph3.SelectedIndex = this.comboBoxCatheterGraph3.Items.IndexOf(str);
				}
			}
			// When nothing, or only "-", is selected and a real catheter exists, the first real
			// catheter is selected.
			if (this.comboBoxCatheterGraph1.SelectedIndex <= 0 && this.comboBoxCatheterGraph1.Items.Count > 1)
				this.comboBoxCatheterGraph1.SelectedIndex = 1;
			if (this.comboBoxCatheterGraph2.SelectedIndex <= 0 && this.comboBoxCatheterGraph2.Items.Count > 1)
				this.comboBoxCatheterGraph2.SelectedIndex = 1;
			if (this.comboBoxCatheterGraph3.SelectedIndex <= 0 && this.comboBoxCatheterGraph3.Items.Count > 1)
				this.comboBoxCatheterGraph3.SelectedIndex = 1;
			this.comboBoxCatheterGraph1.EndUpdate();
			this.comboBoxCatheterGraph2.EndUpdate();
			this.comboBoxCatheterGraph3.EndUpdate();
			this.inhibitWriteSettings = false;
			formInitial.formPatient.WriteSettings(false);
		}

		/// <summary>
		/// Opens the measurement-point dialog for a graph's series. The dialog is created once and
		/// later set up again with the new series, analyte, unit and patient.
		/// </summary>
		private void OpenFormMDPoints(int seriesNr, XYSeries xySeries)
		{
			string analyteCode = xySeries.theSeries.AnalyteCode;
			string analyteUnit = formInitial.TranslateUnit(xySeries.theSeries.DisplayUnit);
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				if (frmMDPoints == null)
				{
					frmMDPoints = new FormMDPoints(this, formInitial, seriesNr, xySeries, analyteCode, analyteUnit, formInitial.formPatient.textBoxIDNumber.Text);
				}
				else
					frmMDPoints.Setup(seriesNr, xySeries, analyteCode, analyteUnit, formInitial.formPatient.textBoxIDNumber.Text);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
			formInitial.formStatus.BringToFront();
			formInitial.DoShow(frmMDPoints);
		}

		/// <summary>
		/// A selected event point opens the event dialog; otherwise a selected measurement series
		/// opens the point dialog for graph 1.
		/// </summary>
		private void valueDisplay1_Click(object sender, System.EventArgs e)
		{
			if (ceGraphics1.theXYSeries.LastSelectedPoint is EventPoint) //even if theSeries is null for events
			{
				OpenEventDlg((EventPoint)ceGraphics1.theXYSeries.LastSelectedPoint);
			}
			else if (ceGraphics1.theXYSeries.theSeries != null)
				OpenFormMDPoints(1, ceGraphics1.theXYSeries);
		}

		private void valueDisplay2_Click(object sender, System.EventArgs e)
		{
			if (ceGraphics2.theXYSeries.LastSelectedPoint is EventPoint) //even if theSeries is null for events
			{
				OpenEventDlg((EventPoint)ceGraphics2.theXYSeries.LastSelectedPoint);
			}
			else if (ceGraphics2.theXYSeries.theSeries != null)
				OpenFormMDPoints(2, ceGraphics2.theXYSeries);
		}

		private void valueDisplay3_Click(object sender, System.EventArgs e)
		{
			if (ceGraphics3.theXYSeries.LastSelectedPoint is EventPoint) //even if theSeries is null for events
			{
				OpenEventDlg((EventPoint)ceGraphics3.theXYSeries.LastSelectedPoint);
			}
			else if (ceGraphics3.theXYSeries.theSeries != null)
				OpenFormMDPoints(3, ceGraphics3.theXYSeries);
		}

		/// <summary>
		/// Writes a point's hidden flag. With EntireVials, every analyte series point with exactly
		/// the same time gets the flag in memory and in the database, and the ratio series get it
		/// in memory only. Otherwise only the given point is written. Nothing happens when SaveInDB
		/// is false.
		/// </summary>
		public void SetHiddenAttributesForPoint(PatientIdentifier patientIdentifier, string catheter, XYPointMD thePoint, bool SaveInDB, bool EntireVials)
		{
			//start by handling the analyte points, the other points are then set to the same point value
			if (SaveInDB)
			{
				if (EntireVials) //if the points should be hidden for the entire vial, and not only for one analyte
				{
					Series series;
					foreach (string analyteName in Analytes.Name)
					{
						series = formInitial.theIViewController.GetSeries(patientIdentifier, catheter, analyteName);
						if (series != null)
						{
							foreach (XYPointMD xypointMD in series.theXYPoints)
							{
								// Points are matched by exact time equality, so a point recorded
								// even slightly apart is not affected.
								if (xypointMD.Time.Equals(thePoint.Time))
								{
									xypointMD.Hidden = thePoint.Hidden;
									formInitial.theIViewController.SetMDMeasurementHidden(xypointMD.RecordingIdentityDB, xypointMD.Time, xypointMD.AttemptNo, xypointMD.Hidden);
								}
							}
						}
					}
					series = formInitial.theIViewController.GetSeries(patientIdentifier, catheter, "LPRatio");
					if (series != null)
					{
						foreach (XYPointMD xypointMD in series.theXYPoints)
						{
							if (xypointMD.Time.Equals(thePoint.Time))
							{
								xypointMD.Hidden = thePoint.Hidden;
							}
						}
					}
					series = formInitial.theIViewController.GetSeries(patientIdentifier, catheter, "LGRatio");
					if (series != null)
					{
						foreach (XYPointMD xypointMD in series.theXYPoints)
						{
							if (xypointMD.Time.Equals(thePoint.Time))
							{
								xypointMD.Hidden = thePoint.Hidden;
							}
						}
					}
				}
				else // this analyte's point alone
					formInitial.theIViewController.SetMDMeasurementHidden(thePoint.RecordingIdentityDB, thePoint.Time, thePoint.AttemptNo, thePoint.Hidden);
			}
		}

		/// <summary>
		/// Opens the event dialog for the current patient. A null event point means a new event, as
		/// btnEvent passes.
		/// </summary>
		private void OpenEventDlg(EventPoint anEventPoint)
		{
			formInitial.BringBackgroundToFront();
			string pID = formInitial.formPatient.textBoxIDNumber.Text;
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				// The events form is created once and reused, which also lets AddEventSeries read
				// its in-memory events later.
				if (frmEvents == null)
				{
					frmEvents = new FormEvents(formInitial, pID, anEventPoint);
				}
				else
					frmEvents.SetPatientID(pID, anEventPoint);
				frmEvents.UseSIP(RennodexParameters.UseSIP);
				formInitial.formStatus.BringToFront();
			}
			finally
			{
				Cursor.Current = Cursors.Default;
				Cursor.Show();
			}
			formInitial.DoShow(frmEvents);
		}

		private void btnEvent_Click(object sender, EventArgs e)
		{
			OpenEventDlg(null);
		}

		/// <summary>
		/// Scrolls the shared time axis to the last point of the graph selected by ceGraphicIndex,
		/// highlights that graph's analyte text in red for one timer tick and advances the index.
		/// </summary>
		private void btnScrollEnd_Click(object sender, EventArgs e)
		{
			switch (ceGraphicIndex)
			{
				case 1:
					ceGraphic = ceGraphics1;
					break;
				case 2:
					ceGraphic = ceGraphics2;
					break;
				case 3:
					ceGraphic = ceGraphics3;
					break;
				default:
					ceGraphic = ceGraphics1;
					break;
			}

			// A graph without points is skipped, but the index still advances, so the next click
			// moves on to the next graph.
			if (ceGraphic.theXYSeries.theSeries != null)
			{
				int pointsCount = ceGraphic.theXYSeries.theSeries.theXYPoints.Count;
				if (pointsCount > 0)
				{
					ceGraphic.SetAnalyteTextColor(Color.Red);
					this.timeScrollBar1.TimeScroll(((XYPoint)ceGraphic.theXYSeries.theSeries.theXYPoints[pointsCount - 1]).Time);
					this.timerTextFlash.Enabled = true;
				}
			}

			// The other two graphs' texts are reset to black, so only one graph is highlighted at
			// a time.
			switch (ceGraphicIndex)
			{
				case 1:
					ceGraphics2.SetAnalyteTextColor(Color.Black);
					ceGraphics3.SetAnalyteTextColor(Color.Black);
					break;
				case 2:
					ceGraphics1.SetAnalyteTextColor(Color.Black);
					ceGraphics3.SetAnalyteTextColor(Color.Black);
					break;
				case 3:
					ceGraphics1.SetAnalyteTextColor(Color.Black);
					ceGraphics2.SetAnalyteTextColor(Color.Black);
					break;
			}
			if (ceGraphicIndex >= 3)
				ceGraphicIndex = 1;
			else
				ceGraphicIndex++;
		}

		/// <summary>
		/// Same cycle as btnScrollEnd_Click, sharing ceGraphicIndex, but it scrolls to the first
		/// point's time plus 23 hours.
		/// </summary>
		private void btnScrollStart_Click(object sender, EventArgs e)
		{
			switch (ceGraphicIndex)
			{
				case 1:
					ceGraphic = ceGraphics1;
					break;
				case 2:
					ceGraphic = ceGraphics2;
					break;
				case 3:
					ceGraphic = ceGraphics3;
					break;
				default:
					ceGraphic = ceGraphics1;
					break;
			}

			if (ceGraphic.theXYSeries.theSeries != null)
			{
				if (ceGraphic.theXYSeries.theSeries.theXYPoints.Count > 0)
				{
					ceGraphic.SetAnalyteTextColor(Color.Red);
					this.timeScrollBar1.TimeScroll(((XYPoint)ceGraphic.theXYSeries.theSeries.theXYPoints[0]).Time.AddHours(23));
					this.timerTextFlash.Enabled = true;
				}
			}
			switch (ceGraphicIndex)
			{
				case 1:
					ceGraphics2.SetAnalyteTextColor(Color.Black);
					ceGraphics3.SetAnalyteTextColor(Color.Black);
					break;
				case 2:
					ceGraphics1.SetAnalyteTextColor(Color.Black);
					ceGraphics3.SetAnalyteTextColor(Color.Black);
					break;
				case 3:
					ceGraphics1.SetAnalyteTextColor(Color.Black);
					ceGraphics2.SetAnalyteTextColor(Color.Black);
					break;
			}
			if (ceGraphicIndex >= 3)
				ceGraphicIndex = 1;
			else
				ceGraphicIndex++;
		}

		/// <summary>
		/// A touch on the x axis recomputes the shared window and scroll bar without jumping to the
		/// newest data.
		/// </summary>
		private void ceGraphics1_OnTouchXAxis()
		{
			SetXProperties(this.ceGraphics1, false);
		}

		private void ceGraphics2_OnTouchXAxis()
		{
			SetXProperties(this.ceGraphics2, false);
		}

		private void ceGraphics3_OnTouchXAxis()
		{
			SetXProperties(this.ceGraphics3, false);
		}

		/// <summary>
		/// Shows the selected patient's note in a plain OK dialog.
		/// </summary>
		private void btnNotes_Click(object sender, EventArgs e)
		{
            FormYesNo.ShowDialog(this.currentNote, "",MessageBoxButtons.OK,LabelType.None);
		}

		/// <summary>
		/// The interval buttons change only ceGraphics1's axis interval, through SetTimeScale.
		/// </summary>
		private void btn12hInterval_Click(object sender, EventArgs e)
		{
			SetTimeScale(XIntervalEnum.hours12);
		}

		private void btn24hInterval_Click(object sender, EventArgs e)
		{
			SetTimeScale(XIntervalEnum.hours24);
		}

		private void btn48hInterval_Click(object sender, EventArgs e)
		{
			SetTimeScale(XIntervalEnum.hours48);
		}

		public void CreateDemoData()
		{
			if (this.cboxGraphPatients.SelectedIndex > -1 && this.formInitial.formPatient.theRegisteredPatients[this.cboxGraphPatients.SelectedIndex].PatientID == "DEMO")
			{
				if (this.formInitial.formPatient.GetPatientCatheterLocation(this.cboxGraphPatients.SelectedIndex) != null)
				{
					for (int i = 0; i < 50; i++)
					{
					}
				}
			}
		}

		/// <summary>
		/// The panel covers the buttons while visible. FormGraphs_GotFocus uncovers them again.
		/// </summary>
		public void HideButtonsEtc(bool doHide)
		{
			pnlHideButtons.Visible = doHide;
		}

		public void HideButtonsEtc()
		{
			HideButtonsEtc(true);
		}

		private void FormGraphs_LostFocus(object sender, System.EventArgs e)
		{		}

		private void ceGraphics1_GotFocus(object sender, System.EventArgs e)
		{				}

        /// <summary>
        /// Whenever a resize finds the form moved horizontally, it is put back at its fixed
        /// location.
        /// </summary>
        private void FormGraphs_Resize(object sender, EventArgs e)
        {
            if (Left != 7)
                Location = new System.Drawing.Point(7, 42);
        }

        private void FormGraphs_LocationChanged(object sender, EventArgs e)
        {
            SetLocation();
        }

        /// <summary>
        /// One second after a scroll button lights a graph red, all analyte texts return to black
        /// and the timer stops itself.
        /// </summary>
        private void timerTextFlash_Tick(object sender, EventArgs e)
        {
            ceGraphics1.SetAnalyteTextColor(Color.Black);
            ceGraphics2.SetAnalyteTextColor(Color.Black);
            ceGraphics3.SetAnalyteTextColor(Color.Black);
            this.timerTextFlash.Enabled = false;
        }
    }
}
