/*
 * Lists patients from the local database next to patient groups found on an external data device
 * (SD card, USB or network store), and moves data between the two. Activate reads the local list
 * on a helper thread, while PatientDataScanner fills the external list through events that are
 * marshalled to the UI thread with Invoke. Storing writes the selected local patient's admissions
 * and events into PATIENT_DATA_DIR. Loading copies a group's files into a temporary folder and
 * imports them on a pool thread, and archiving moves old groups into year folders.
 * PATIENT_DATA_DIR and PATIENT_DATA_DEVICE_IN_FORMDATABASE are static, are set by SetDataDevice,
 * and are read by every store, load, delete and archive path.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;

using System.Text;
using System.Threading;

using System.Drawing;
using System.Data;
using System.Windows.Forms;

using MILEDEX.Common.GUI.Enums;

using MILEDEX.WinCEControls;
using MILEDEX.Common;
using MILEDEX.Common.GUI;
using MILEDEX.Data;
using MILEDEX.ViewLibrary.Interfaces;
using MILEDEX.OSAccess;
using FenmeLia;

namespace MILEDEX.UserGUI
{
  /// <summary>
  /// Dialog owned by formInitial, through which it reaches the view controller, the localized
  /// strings and the sibling patient, graph and status forms.
  /// </summary>
  public class FormDatabase : FormWithTryAction, IForscusForms
	{
    public MILEDEX.WinCEControls.ColoredButton coloredButtonShow;
    public MILEDEX.WinCEControls.ColoredButton coloredButtonDelete;
    public MILEDEX.WinCEControls.ColoredButton coloredButtonStore;
    public MILEDEX.WinCEControls.ColoredButton coloredButtonReturn;
    private MILEDEX.WinCEControls.TransparentLabel transparentLabelPatient;
    /// <summary>
    /// Owning form; every database call, localized string and sibling form is reached through this
    /// reference.
    /// </summary>
    private FormInitial formInitial;
    /// <summary>
    /// Local patients from the last successful Activate, in load order. Handlers use only its
    /// length, as an upper bound for listBoxPatients.SelectedIndex, and read patient data from the
    /// selected list item, because sorting reorders the list but not this array.
    /// </summary>
    private MILEDEX.Data.Patient[] allPatients;
    public MILEDEX.WinCEControls.ColoredButton coloredButtonLoadPatient;
    /// <summary>
    /// Folder for scanning, storing, deleting and archiving: the device root plus Data, or plus
    /// Archive when the SD card archive view is on. It is set only in SetDataDevice and, being
    /// static, is shared by every instance.
    /// </summary>
    private static string PATIENT_DATA_DIR = "";
    /// <summary>
    /// Root of the selected external device, where an empty string means none is selected. It is
    /// compared with formInitial's USB, SD and network store values to choose labels, status media
    /// and error texts.
    /// </summary>
    private static string PATIENT_DATA_DEVICE_IN_FORMDATABASE = "";
    /// <summary>
    /// Created in FormDatabase_Load; its OnScanComplete and OnAdmissionDataFound events feed
    /// listBoxSoundSDPatients.
    /// </summary>
    private PatientDataScanner patientDataScanner;
    public MILEDEX.WinCEControls.ColoredButton coloredButtonDeleteFromSD;
    private System.Windows.Forms.Label labelExternalMedia;
    private MILEDEX.WinCEControls.TransparentPanel panelShowIn;
    private MILEDEX.WinCEControls.TransparentLabel transparentLabel2;
    private MILEDEX.WinCEControls.TransparentPanel panelShowLine;
    private MILEDEX.WinCEControls.ListBoxOwnerDrawn listBoxPatients;
    private MILEDEX.WinCEControls.ListBoxOwnerDrawn listBoxSoundSDPatients;
    private MILEDEX.WinCEControls.TransparentLabel lblExternalMediaCount;
    public MILEDEX.WinCEControls.ColoredButton btnArchive;

    private MILEDEX.WinCEControls.TransparentPanel transparentPanel1;
    private MILEDEX.WinCEControls.TransparentLabel transparentLabel1;
    private System.Windows.Forms.RadioButton rbDate;
    private System.Windows.Forms.RadioButton rbName;
    private System.Windows.Forms.RadioButton rbID;
    private MILEDEX.WinCEControls.TransparentPanel transparentPanel2;
    private MILEDEX.WinCEControls.CheckBoxSound cboxFinalOnly;
    private MILEDEX.WinCEControls.TransparentLabel transparentLabel3;
    private MILEDEX.WinCEControls.RadioButtonSound rbtnAutoMedia;
    private MILEDEX.WinCEControls.RadioButtonSound rbtnSDCard;
    private MILEDEX.WinCEControls.RadioButtonSound rbtnUSB;
    private MILEDEX.WinCEControls.TransparentLabel lblArchiveDate;
    private MILEDEX.WinCEControls.CheckBoxSound cboxViewArchive;
    public MILEDEX.WinCEControls.ColoredButton btnMoveArchive;
    private FenmeLia.ComboBoxMH comboBoxPatientContainersLocal;
    private System.ComponentModel.IContainer components;
    private MILEDEX.WinCEControls.CheckBoxSound cboxAsCSV;
    private ProgressBar progressBarLoadingDB;
    /// <summary>
    /// Archive cut-off: external groups whose EndDateTime lies before it are offered for archiving.
    /// It is computed in the constructor and again at every Activate.
    /// </summary>
    private DateTime theArchiveDate;

    /// <summary>
    /// Info type attached to each read error passed to the status message list.
    /// </summary>
    private const string RUNINFO_INFOTYPE_RM_READ_ERROR = "RM file read error";
    /// <summary>
    /// Error texts from MoveDataToDatabase waiting to be shown. The worker thread fills it and the
    /// UI thread drains it, both while holding a lock on the queue.
    /// </summary>
    private Queue theErrors;

    public FormDatabase(FormInitial f)
		{
      DateTime now = DateTime.Now;
      // Today's date at midnight minus ArchiveLimitMonths whole months; with a limit of 6, a group
      // that ended seven months ago falls before the cut-off.
      this.theArchiveDate = now.Date.AddMonths(-(int)RennodexParameters.ArchiveLimitMonths);
      this.theErrors = new Queue();
      this.InitialLocation = MILEDEX.Common.CommonConstants.DialogLocation;
      InitializeComponent();
			this.formInitial = f;
      // Set after InitializeComponent, because the progress bar only exists from that call on.
      this.progressBarLoadingDB.BackColor = Color.FromArgb(152, 192, 224);
    }

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
    protected override void Dispose(bool disposing)
		{
			// Only the base class dispose runs here.
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDatabase));
      this.coloredButtonShow = new MILEDEX.WinCEControls.ColoredButton();
      this.coloredButtonDelete = new MILEDEX.WinCEControls.ColoredButton();
      this.coloredButtonStore = new MILEDEX.WinCEControls.ColoredButton();
      this.coloredButtonLoadPatient = new MILEDEX.WinCEControls.ColoredButton();
      this.coloredButtonDeleteFromSD = new MILEDEX.WinCEControls.ColoredButton();
      this.coloredButtonReturn = new MILEDEX.WinCEControls.ColoredButton();
      this.transparentLabelPatient = new MILEDEX.WinCEControls.TransparentLabel();
      this.labelExternalMedia = new System.Windows.Forms.Label();
      this.progressBarLoadingDB = new System.Windows.Forms.ProgressBar();
      this.panelShowIn = new MILEDEX.WinCEControls.TransparentPanel();
      this.comboBoxPatientContainersLocal = new FenmeLia.ComboBoxMH(this.components);
      this.transparentLabel2 = new MILEDEX.WinCEControls.TransparentLabel();
      this.panelShowLine = new MILEDEX.WinCEControls.TransparentPanel();
      this.listBoxPatients = new MILEDEX.WinCEControls.ListBoxOwnerDrawn();
      this.listBoxSoundSDPatients = new MILEDEX.WinCEControls.ListBoxOwnerDrawn();
      this.lblExternalMediaCount = new MILEDEX.WinCEControls.TransparentLabel();
      this.btnArchive = new MILEDEX.WinCEControls.ColoredButton();
      this.transparentPanel1 = new MILEDEX.WinCEControls.TransparentPanel();
      this.rbDate = new System.Windows.Forms.RadioButton();
      this.rbName = new System.Windows.Forms.RadioButton();
      this.rbID = new System.Windows.Forms.RadioButton();
      this.transparentLabel1 = new MILEDEX.WinCEControls.TransparentLabel();
      this.transparentPanel2 = new MILEDEX.WinCEControls.TransparentPanel();
      this.transparentLabel3 = new MILEDEX.WinCEControls.TransparentLabel();
      this.cboxFinalOnly = new MILEDEX.WinCEControls.CheckBoxSound();
      this.rbtnAutoMedia = new MILEDEX.WinCEControls.RadioButtonSound();
      this.rbtnSDCard = new MILEDEX.WinCEControls.RadioButtonSound();
      this.rbtnUSB = new MILEDEX.WinCEControls.RadioButtonSound();
      this.lblArchiveDate = new MILEDEX.WinCEControls.TransparentLabel();
      this.cboxViewArchive = new MILEDEX.WinCEControls.CheckBoxSound();
      this.btnMoveArchive = new MILEDEX.WinCEControls.ColoredButton();
      this.cboxAsCSV = new MILEDEX.WinCEControls.CheckBoxSound();
      this.panelShowIn.SuspendLayout();
      this.transparentPanel1.SuspendLayout();
      this.transparentPanel2.SuspendLayout();
      this.SuspendLayout();
      // 
      // coloredButtonShow
      // 
      this.coloredButtonShow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(204)))), ((int)(((byte)(153)))));
      this.coloredButtonShow.BackColorControl = null;
      this.coloredButtonShow.Blink = 0;
      this.coloredButtonShow.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
      resources.ApplyResources(this.coloredButtonShow, "coloredButtonShow");
      this.coloredButtonShow.LastControl = null;
      this.coloredButtonShow.MultipleLines = false;
      this.coloredButtonShow.Name = "coloredButtonShow";
      this.coloredButtonShow.NextControl = this.coloredButtonDelete;
      this.coloredButtonShow.NormalImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonShow.NormalImage")));
      this.coloredButtonShow.PressedImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonShow.PressedImage")));
      this.coloredButtonShow.RepeatKey = false;
      this.coloredButtonShow.Transparent = true;
      this.coloredButtonShow.Type = MILEDEX.WinCEControls.KeyType.Normal;
      this.coloredButtonShow.Click += new System.EventHandler(this.coloredButtonShow_Click);
      // 
      // coloredButtonDelete
      // 
      this.coloredButtonDelete.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(204)))), ((int)(((byte)(153)))));
      this.coloredButtonDelete.BackColorControl = null;
      this.coloredButtonDelete.Blink = 0;
      this.coloredButtonDelete.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
      resources.ApplyResources(this.coloredButtonDelete, "coloredButtonDelete");
      this.coloredButtonDelete.LastControl = null;
      this.coloredButtonDelete.MultipleLines = false;
      this.coloredButtonDelete.Name = "coloredButtonDelete";
      this.coloredButtonDelete.NextControl = this.coloredButtonStore;
      this.coloredButtonDelete.NormalImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonDelete.NormalImage")));
      this.coloredButtonDelete.PressedImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonDelete.PressedImage")));
      this.coloredButtonDelete.RepeatKey = false;
      this.coloredButtonDelete.Transparent = true;
      this.coloredButtonDelete.Type = MILEDEX.WinCEControls.KeyType.Normal;
      this.coloredButtonDelete.Click += new System.EventHandler(this.coloredButtonDelete_Click);
      // 
      // coloredButtonStore
      // 
      this.coloredButtonStore.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(204)))), ((int)(((byte)(153)))));
      this.coloredButtonStore.BackColorControl = null;
      this.coloredButtonStore.Blink = 0;
      this.coloredButtonStore.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
      resources.ApplyResources(this.coloredButtonStore, "coloredButtonStore");
      this.coloredButtonStore.LastControl = null;
      this.coloredButtonStore.MultipleLines = false;
      this.coloredButtonStore.Name = "coloredButtonStore";
      this.coloredButtonStore.NextControl = this.coloredButtonLoadPatient;
      this.coloredButtonStore.NormalImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonStore.NormalImage")));
      this.coloredButtonStore.PressedImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonStore.PressedImage")));
      this.coloredButtonStore.RepeatKey = false;
      this.coloredButtonStore.Transparent = true;
      this.coloredButtonStore.Type = MILEDEX.WinCEControls.KeyType.Normal;
      this.coloredButtonStore.Click += new System.EventHandler(this.coloredButtonStore_Click);
      // 
      // coloredButtonLoadPatient
      // 
      this.coloredButtonLoadPatient.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(204)))), ((int)(((byte)(153)))));
      this.coloredButtonLoadPatient.BackColorControl = null;
      this.coloredButtonLoadPatient.Blink = 0;
      this.coloredButtonLoadPatient.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
      resources.ApplyResources(this.coloredButtonLoadPatient, "coloredButtonLoadPatient");
      this.coloredButtonLoadPatient.LastControl = null;
      this.coloredButtonLoadPatient.MultipleLines = false;
      this.coloredButtonLoadPatient.Name = "coloredButtonLoadPatient";
      this.coloredButtonLoadPatient.NextControl = this.coloredButtonDeleteFromSD;
      this.coloredButtonLoadPatient.NormalImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonLoadPatient.NormalImage")));
      this.coloredButtonLoadPatient.PressedImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonLoadPatient.PressedImage")));
      this.coloredButtonLoadPatient.RepeatKey = false;
      this.coloredButtonLoadPatient.Transparent = true;
      this.coloredButtonLoadPatient.Type = MILEDEX.WinCEControls.KeyType.Normal;
      this.coloredButtonLoadPatient.Click += new System.EventHandler(this.coloredButtonLoadPatient_Click);
      // 
      // coloredButtonDeleteFromSD
      // 
      this.coloredButtonDeleteFromSD.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(204)))), ((int)(((byte)(153)))));
      this.coloredButtonDeleteFromSD.BackColorControl = null;
      this.coloredButtonDeleteFromSD.Blink = 0;
      this.coloredButtonDeleteFromSD.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
      resources.ApplyResources(this.coloredButtonDeleteFromSD, "coloredButtonDeleteFromSD");
      this.coloredButtonDeleteFromSD.LastControl = null;
      this.coloredButtonDeleteFromSD.MultipleLines = false;
      this.coloredButtonDeleteFromSD.Name = "coloredButtonDeleteFromSD";
      this.coloredButtonDeleteFromSD.NextControl = this.coloredButtonReturn;
      this.coloredButtonDeleteFromSD.NormalImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonDeleteFromSD.NormalImage")));
      this.coloredButtonDeleteFromSD.PressedImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonDeleteFromSD.PressedImage")));
      this.coloredButtonDeleteFromSD.RepeatKey = false;
      this.coloredButtonDeleteFromSD.Transparent = true;
      this.coloredButtonDeleteFromSD.Type = MILEDEX.WinCEControls.KeyType.Normal;
      this.coloredButtonDeleteFromSD.Click += new System.EventHandler(this.coloredButtonDeleteFromSD_Click);
      // 
      // coloredButtonReturn
      // 
      this.coloredButtonReturn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(204)))), ((int)(((byte)(153)))));
      this.coloredButtonReturn.BackColorControl = null;
      this.coloredButtonReturn.Blink = 0;
      this.coloredButtonReturn.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
      resources.ApplyResources(this.coloredButtonReturn, "coloredButtonReturn");
      this.coloredButtonReturn.LastControl = null;
      this.coloredButtonReturn.MultipleLines = false;
      this.coloredButtonReturn.Name = "coloredButtonReturn";
      this.coloredButtonReturn.NextControl = this.coloredButtonShow;
      this.coloredButtonReturn.NormalImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonReturn.NormalImage")));
      this.coloredButtonReturn.PressedImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonReturn.PressedImage")));
      this.coloredButtonReturn.RepeatKey = false;
      this.coloredButtonReturn.Transparent = true;
      this.coloredButtonReturn.Type = MILEDEX.WinCEControls.KeyType.Normal;
      this.coloredButtonReturn.Click += new System.EventHandler(this.coloredButtonReturn_Click);
      // 
      // transparentLabelPatient
      // 
      this.transparentLabelPatient.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
      this.transparentLabelPatient.Blink = 0;
      resources.ApplyResources(this.transparentLabelPatient, "transparentLabelPatient");
      this.transparentLabelPatient.FrameColor = System.Drawing.Color.Black;
      this.transparentLabelPatient.Framed = false;
      this.transparentLabelPatient.Name = "transparentLabelPatient";
      this.transparentLabelPatient.TextAlign = System.Drawing.ContentAlignment.TopLeft;
      this.transparentLabelPatient.Transparent = false;
      // 
      // labelExternalMedia
      // 
      resources.ApplyResources(this.labelExternalMedia, "labelExternalMedia");
      this.labelExternalMedia.ForeColor = System.Drawing.SystemColors.ControlText;
      this.labelExternalMedia.Name = "labelExternalMedia";
      // 
      // progressBarLoadingDB
      // 
      resources.ApplyResources(this.progressBarLoadingDB, "progressBarLoadingDB");
      this.progressBarLoadingDB.Name = "progressBarLoadingDB";
      // 
      // panelShowIn
      // 
      this.panelShowIn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(248)))), ((int)(((byte)(248)))), ((int)(((byte)(248)))));
      this.panelShowIn.Controls.Add(this.comboBoxPatientContainersLocal);
      this.panelShowIn.Controls.Add(this.transparentLabel2);
      this.panelShowIn.Frame = MILEDEX.WinCEControls.FrameType.Box;
      this.panelShowIn.Framed = true;
      resources.ApplyResources(this.panelShowIn, "panelShowIn");
      this.panelShowIn.Name = "panelShowIn";
      this.panelShowIn.PenColor = System.Drawing.Color.Black;
      this.panelShowIn.Transparent = false;
      // 
      // comboBoxPatientContainersLocal
      // 
      this.comboBoxPatientContainersLocal.BorderColor = System.Drawing.Color.Black;
      this.comboBoxPatientContainersLocal.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.comboBoxPatientContainersLocal.DownArrow = true;
      this.comboBoxPatientContainersLocal.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      resources.ApplyResources(this.comboBoxPatientContainersLocal, "comboBoxPatientContainersLocal");
      this.comboBoxPatientContainersLocal.FormattingEnabled = true;
      this.comboBoxPatientContainersLocal.Indicator = MILEDEX.WinCEControls.IndicatorEnum.None;
      this.comboBoxPatientContainersLocal.MarkedIndex = -1;
      this.comboBoxPatientContainersLocal.Name = "comboBoxPatientContainersLocal";
      this.comboBoxPatientContainersLocal.Silent = true;
      // 
      // transparentLabel2
      // 
      this.transparentLabel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(248)))), ((int)(((byte)(248)))), ((int)(((byte)(248)))));
      this.transparentLabel2.Blink = 0;
      resources.ApplyResources(this.transparentLabel2, "transparentLabel2");
      this.transparentLabel2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(57)))), ((int)(((byte)(57)))), ((int)(((byte)(57)))));
      this.transparentLabel2.FrameColor = System.Drawing.Color.Black;
      this.transparentLabel2.Framed = false;
      this.transparentLabel2.Name = "transparentLabel2";
      this.transparentLabel2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      this.transparentLabel2.Transparent = false;
      // 
      // panelShowLine
      // 
      this.panelShowLine.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(178)))), ((int)(((byte)(178)))), ((int)(((byte)(178)))));
      this.panelShowLine.Frame = MILEDEX.WinCEControls.FrameType.Box;
      this.panelShowLine.Framed = true;
      resources.ApplyResources(this.panelShowLine, "panelShowLine");
      this.panelShowLine.Name = "panelShowLine";
      this.panelShowLine.PenColor = System.Drawing.Color.FromArgb(((int)(((byte)(178)))), ((int)(((byte)(178)))), ((int)(((byte)(178)))));
      this.panelShowLine.Transparent = false;
      // 
      // listBoxPatients
      // 
      this.listBoxPatients.BackColor = System.Drawing.Color.White;
      this.listBoxPatients.BorderColor = System.Drawing.Color.Black;
      this.listBoxPatients.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      resources.ApplyResources(this.listBoxPatients, "listBoxPatients");
      this.listBoxPatients.ForeColor = System.Drawing.Color.Black;
      this.listBoxPatients.Indicator = MILEDEX.WinCEControls.IndicatorEnum.None;
      this.listBoxPatients.InhibitIndexChangeDelegate = false;
      this.listBoxPatients.LoosingFocus = false;
      this.listBoxPatients.MarkedIndex = -1;
      this.listBoxPatients.MaxShownItems = 7;
      this.listBoxPatients.Name = "listBoxPatients";
      this.listBoxPatients.OriginalWidth = 460;
      this.listBoxPatients.SelectedIndex = -1;
      this.listBoxPatients.Silent = false;
      this.listBoxPatients.SelectedIndexChanged += new System.EventHandler(this.listBoxPatients_SelectedIndexChanged);
      // 
      // listBoxSoundSDPatients
      // 
      this.listBoxSoundSDPatients.BackColor = System.Drawing.Color.White;
      this.listBoxSoundSDPatients.BorderColor = System.Drawing.Color.Black;
      this.listBoxSoundSDPatients.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      resources.ApplyResources(this.listBoxSoundSDPatients, "listBoxSoundSDPatients");
      this.listBoxSoundSDPatients.ForeColor = System.Drawing.Color.Black;
      this.listBoxSoundSDPatients.Indicator = MILEDEX.WinCEControls.IndicatorEnum.None;
      this.listBoxSoundSDPatients.InhibitIndexChangeDelegate = false;
      this.listBoxSoundSDPatients.LoosingFocus = false;
      this.listBoxSoundSDPatients.MarkedIndex = -1;
      this.listBoxSoundSDPatients.MaxShownItems = 7;
      this.listBoxSoundSDPatients.Name = "listBoxSoundSDPatients";
      this.listBoxSoundSDPatients.OriginalWidth = 460;
      this.listBoxSoundSDPatients.SelectedIndex = -1;
      this.listBoxSoundSDPatients.Silent = false;
      this.listBoxSoundSDPatients.SelectedIndexChanged += new System.EventHandler(this.listBoxSoundSDPatients_SelectedIndexChanged);
      // 
      // lblExternalMediaCount
      // 
      this.lblExternalMediaCount.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
      this.lblExternalMediaCount.Blink = 0;
      resources.ApplyResources(this.lblExternalMediaCount, "lblExternalMediaCount");
      this.lblExternalMediaCount.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(57)))), ((int)(((byte)(57)))), ((int)(((byte)(57)))));
      this.lblExternalMediaCount.FrameColor = System.Drawing.Color.Black;
      this.lblExternalMediaCount.Framed = false;
      this.lblExternalMediaCount.Name = "lblExternalMediaCount";
      this.lblExternalMediaCount.TextAlign = System.Drawing.ContentAlignment.TopLeft;
      this.lblExternalMediaCount.Transparent = false;
      // 
      // btnArchive
      // 
      this.btnArchive.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(204)))), ((int)(((byte)(153)))));
      this.btnArchive.BackColorControl = null;
      this.btnArchive.Blink = 0;
      this.btnArchive.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
      resources.ApplyResources(this.btnArchive, "btnArchive");
      this.btnArchive.LastControl = null;
      this.btnArchive.MultipleLines = false;
      this.btnArchive.Name = "btnArchive";
      this.btnArchive.NextControl = this.coloredButtonReturn;
      this.btnArchive.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnArchive.NormalImage")));
      this.btnArchive.PressedImage = ((System.Drawing.Image)(resources.GetObject("btnArchive.PressedImage")));
      this.btnArchive.RepeatKey = false;
      this.btnArchive.Transparent = true;
      this.btnArchive.Type = MILEDEX.WinCEControls.KeyType.Normal;
      this.btnArchive.Click += new System.EventHandler(this.btnArchive_Click);
      // 
      // transparentPanel1
      // 
      this.transparentPanel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(248)))), ((int)(((byte)(248)))), ((int)(((byte)(248)))));
      this.transparentPanel1.Controls.Add(this.rbDate);
      this.transparentPanel1.Controls.Add(this.rbName);
      this.transparentPanel1.Controls.Add(this.rbID);
      this.transparentPanel1.Controls.Add(this.transparentLabel1);
      this.transparentPanel1.Frame = MILEDEX.WinCEControls.FrameType.Box;
      this.transparentPanel1.Framed = true;
      resources.ApplyResources(this.transparentPanel1, "transparentPanel1");
      this.transparentPanel1.Name = "transparentPanel1";
      this.transparentPanel1.PenColor = System.Drawing.Color.Black;
      this.transparentPanel1.Transparent = false;
      // 
      // rbDate
      // 
      resources.ApplyResources(this.rbDate, "rbDate");
      this.rbDate.Name = "rbDate";
      this.rbDate.CheckedChanged += new System.EventHandler(this.rbID_CheckedChanged);
      // 
      // rbName
      // 
      resources.ApplyResources(this.rbName, "rbName");
      this.rbName.Name = "rbName";
      this.rbName.CheckedChanged += new System.EventHandler(this.rbID_CheckedChanged);
      // 
      // rbID
      // 
      this.rbID.Checked = true;
      resources.ApplyResources(this.rbID, "rbID");
      this.rbID.Name = "rbID";
      this.rbID.TabStop = true;
      this.rbID.CheckedChanged += new System.EventHandler(this.rbID_CheckedChanged);
      // 
      // transparentLabel1
      // 
      this.transparentLabel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(248)))), ((int)(((byte)(248)))), ((int)(((byte)(248)))));
      this.transparentLabel1.Blink = 0;
      resources.ApplyResources(this.transparentLabel1, "transparentLabel1");
      this.transparentLabel1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(57)))), ((int)(((byte)(57)))), ((int)(((byte)(57)))));
      this.transparentLabel1.FrameColor = System.Drawing.Color.Black;
      this.transparentLabel1.Framed = false;
      this.transparentLabel1.Name = "transparentLabel1";
      this.transparentLabel1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      this.transparentLabel1.Transparent = false;
      // 
      // transparentPanel2
      // 
      this.transparentPanel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(248)))), ((int)(((byte)(248)))), ((int)(((byte)(248)))));
      this.transparentPanel2.Controls.Add(this.transparentLabel3);
      this.transparentPanel2.Controls.Add(this.cboxFinalOnly);
      this.transparentPanel2.Frame = MILEDEX.WinCEControls.FrameType.Box;
      this.transparentPanel2.Framed = true;
      resources.ApplyResources(this.transparentPanel2, "transparentPanel2");
      this.transparentPanel2.Name = "transparentPanel2";
      this.transparentPanel2.PenColor = System.Drawing.Color.Black;
      this.transparentPanel2.Transparent = false;
      // 
      // transparentLabel3
      // 
      this.transparentLabel3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(248)))), ((int)(((byte)(248)))), ((int)(((byte)(248)))));
      this.transparentLabel3.Blink = 0;
      resources.ApplyResources(this.transparentLabel3, "transparentLabel3");
      this.transparentLabel3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(57)))), ((int)(((byte)(57)))), ((int)(((byte)(57)))));
      this.transparentLabel3.FrameColor = System.Drawing.Color.Black;
      this.transparentLabel3.Framed = false;
      this.transparentLabel3.Name = "transparentLabel3";
      this.transparentLabel3.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      this.transparentLabel3.Transparent = false;
      // 
      // cboxFinalOnly
      // 
      resources.ApplyResources(this.cboxFinalOnly, "cboxFinalOnly");
      this.cboxFinalOnly.ForeColor = System.Drawing.SystemColors.ControlText;
      this.cboxFinalOnly.Name = "cboxFinalOnly";
      this.cboxFinalOnly.PenColor = System.Drawing.SystemColors.ControlText;
      this.cboxFinalOnly.Silent = true;
      this.cboxFinalOnly.CheckStateChanged += new System.EventHandler(this.cboxFinalOnly_CheckStateChanged);
      // 
      // rbtnAutoMedia
      // 
      this.rbtnAutoMedia.Checked = true;
      resources.ApplyResources(this.rbtnAutoMedia, "rbtnAutoMedia");
      this.rbtnAutoMedia.ForeColor = System.Drawing.SystemColors.ControlText;
      this.rbtnAutoMedia.Name = "rbtnAutoMedia";
      this.rbtnAutoMedia.PenColor = System.Drawing.SystemColors.ControlText;
      this.rbtnAutoMedia.Silent = true;
      this.rbtnAutoMedia.TabStop = true;
      this.rbtnAutoMedia.CheckedChanged += new System.EventHandler(this.rbtnSDCard_CheckedChanged);
      // 
      // rbtnSDCard
      // 
      resources.ApplyResources(this.rbtnSDCard, "rbtnSDCard");
      this.rbtnSDCard.ForeColor = System.Drawing.SystemColors.ControlText;
      this.rbtnSDCard.Name = "rbtnSDCard";
      this.rbtnSDCard.PenColor = System.Drawing.SystemColors.ControlText;
      this.rbtnSDCard.Silent = true;
      this.rbtnSDCard.CheckedChanged += new System.EventHandler(this.rbtnSDCard_CheckedChanged);
      // 
      // rbtnUSB
      // 
      resources.ApplyResources(this.rbtnUSB, "rbtnUSB");
      this.rbtnUSB.ForeColor = System.Drawing.SystemColors.ControlText;
      this.rbtnUSB.Name = "rbtnUSB";
      this.rbtnUSB.PenColor = System.Drawing.SystemColors.ControlText;
      this.rbtnUSB.Silent = true;
      this.rbtnUSB.CheckedChanged += new System.EventHandler(this.rbtnSDCard_CheckedChanged);
      // 
      // lblArchiveDate
      // 
      this.lblArchiveDate.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
      this.lblArchiveDate.Blink = 0;
      resources.ApplyResources(this.lblArchiveDate, "lblArchiveDate");
      this.lblArchiveDate.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(57)))), ((int)(((byte)(57)))), ((int)(((byte)(57)))));
      this.lblArchiveDate.FrameColor = System.Drawing.Color.Black;
      this.lblArchiveDate.Framed = false;
      this.lblArchiveDate.Name = "lblArchiveDate";
      this.lblArchiveDate.TextAlign = System.Drawing.ContentAlignment.TopLeft;
      this.lblArchiveDate.Transparent = false;
      // 
      // cboxViewArchive
      // 
      resources.ApplyResources(this.cboxViewArchive, "cboxViewArchive");
      this.cboxViewArchive.ForeColor = System.Drawing.SystemColors.ControlText;
      this.cboxViewArchive.Name = "cboxViewArchive";
      this.cboxViewArchive.PenColor = System.Drawing.SystemColors.ControlText;
      this.cboxViewArchive.Silent = true;
      this.cboxViewArchive.CheckStateChanged += new System.EventHandler(this.rbtnSDCard_CheckedChanged);
      // 
      // btnMoveArchive
      // 
      this.btnMoveArchive.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(204)))), ((int)(((byte)(153)))));
      this.btnMoveArchive.BackColorControl = null;
      this.btnMoveArchive.Blink = 0;
      this.btnMoveArchive.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
      resources.ApplyResources(this.btnMoveArchive, "btnMoveArchive");
      this.btnMoveArchive.LastControl = null;
      this.btnMoveArchive.MultipleLines = false;
      this.btnMoveArchive.Name = "btnMoveArchive";
      this.btnMoveArchive.NextControl = this.coloredButtonReturn;
      this.btnMoveArchive.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnMoveArchive.NormalImage")));
      this.btnMoveArchive.PressedImage = ((System.Drawing.Image)(resources.GetObject("btnMoveArchive.PressedImage")));
      this.btnMoveArchive.RepeatKey = false;
      this.btnMoveArchive.Transparent = true;
      this.btnMoveArchive.Type = MILEDEX.WinCEControls.KeyType.Normal;
      this.btnMoveArchive.Click += new System.EventHandler(this.btnMoveArchive_Click);
      // 
      // cboxAsCSV
      // 
      resources.ApplyResources(this.cboxAsCSV, "cboxAsCSV");
      this.cboxAsCSV.ForeColor = System.Drawing.SystemColors.ControlText;
      this.cboxAsCSV.Name = "cboxAsCSV";
      this.cboxAsCSV.PenColor = System.Drawing.SystemColors.ControlText;
      this.cboxAsCSV.Silent = true;
      // 
      // FormDatabase
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
      resources.ApplyResources(this, "$this");
      this.ControlBox = false;
      this.Controls.Add(this.cboxAsCSV);
      this.Controls.Add(this.transparentPanel2);
      this.Controls.Add(this.btnMoveArchive);
      this.Controls.Add(this.cboxViewArchive);
      this.Controls.Add(this.lblArchiveDate);
      this.Controls.Add(this.rbtnUSB);
      this.Controls.Add(this.rbtnSDCard);
      this.Controls.Add(this.rbtnAutoMedia);
      this.Controls.Add(this.transparentPanel1);
      this.Controls.Add(this.lblExternalMediaCount);
      this.Controls.Add(this.listBoxSoundSDPatients);
      this.Controls.Add(this.listBoxPatients);
      this.Controls.Add(this.coloredButtonShow);
      this.Controls.Add(this.transparentLabelPatient);
      this.Controls.Add(this.panelShowLine);
      this.Controls.Add(this.coloredButtonDeleteFromSD);
      this.Controls.Add(this.progressBarLoadingDB);
      this.Controls.Add(this.labelExternalMedia);
      this.Controls.Add(this.coloredButtonReturn);
      this.Controls.Add(this.coloredButtonStore);
      this.Controls.Add(this.coloredButtonDelete);
      this.Controls.Add(this.coloredButtonLoadPatient);
      this.Controls.Add(this.btnArchive);
      this.Controls.Add(this.panelShowIn);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "FormDatabase";
      this.Load += new System.EventHandler(this.FormDatabase_Load);
      this.Shown += new System.EventHandler(this.FormDatabase_GotFocus);
      this.LocationChanged += new System.EventHandler(this.FormDatabase_LocationChanged);
      this.GotFocus += new System.EventHandler(this.FormDatabase_GotFocus);
      this.panelShowIn.ResumeLayout(false);
      this.transparentPanel1.ResumeLayout(false);
      this.transparentPanel2.ResumeLayout(false);
      this.ResumeLayout(false);

		}
		#endregion

		private void coloredButtonReturn_Click(object sender, System.EventArgs e)
		{
			// Stops any scan started by SetDataDevice or the delete handler before control returns
			// to the actions form and this form hides.
			patientDataScanner.StopScanForAdmissionData();
      formInitial.DoShow((IForscusForms)formInitial.formActions);
			this.Hide();

		}

    public void ActivateForm()
    {
      // A full activation, which also clears the external list selection and hides its load and
      // delete buttons.
      Activate(true);
    }

    /// <summary>
    /// Rebuilds the local patient list and restarts the external scan. The database read runs on a
    /// separate thread while this method sleeps until the helper's Done flag is set, so the list is
    /// filled only after the whole read. clearSDListBox true also clears the external selection and
    /// buttons; the delete handler passes false.
    /// </summary>
    private void Activate(bool clearSDListBox)
    {
      listBoxPatients.BeginUpdate();
      listBoxSoundSDPatients.BeginUpdate();

      // The count label and archive buttons stay reset until a scan finishes;
      // InvokedPatientDataScanner_OnScanCompleteNoException enables the buttons again.
      lblExternalMediaCount.Text = "(0)";
      btnArchive.Enabled = false;
      btnMoveArchive.Enabled = false;

      try
      {   // get the patient list
        listBoxPatients.Items.Clear();
        if (clearSDListBox)
        {
          listBoxSoundSDPatients.Items.Clear();
          SetExternalMediaButtons(false);
        }

        // Clears the external list and asks formInitial for the data device again, so the external
        // list restarts from empty whichever value clearSDListBox has.
        RefreshSDListBox();

        ThreadHelper t = new ThreadHelper();
        t.theIViewController = formInitial.theIViewController;
        Thread theThread = new Thread(new ThreadStart(t.Execute));
        theThread.Start();
        // Polls in one-second steps, so a read that finishes quickly can still cost up to a second
        // before the list appears.
        while (!t.Done)
        { 
          Thread.Sleep(1000);
        }

        // allPatients stays null when GetAllPatients throws, because ThreadHelper swallows
        // exceptions; the list then shows one row with Error in its text fields, and the form's
        // allPatients keeps its earlier value.
        if (t.allPatients == null)
        {
          listBoxPatients.Items.Add(new PatientForListbox("Error", "Error", "Error", "", false, DateTime.Now));
        }
        else
        {
          for (int i = 0; i < t.allPatients.Length; i++)
          {
            Patient patient = t.allPatients[i];
            // allNotes and allEndDateTime are parallel to allPatients, so index i gives the same
            // patient in all three arrays.
            listBoxPatients.Items.Add(new PatientForListbox(patient.PatientID, patient.FirstName, patient.LastName, t.allNotes[i], patient.Final, t.allEndDateTime[i]));
          }
          this.allPatients = t.allPatients;
        }

        // With no selection, Show, Delete, Store and the CSV option are disabled until the user
        // picks a patient.
        listBoxPatients.SelectedIndex = -1;
        SetButtonsEnabled(false);

        this.Invalidate();
        this.Show();

      }
      finally
      {
        listBoxPatients.EndUpdate();

        // Placed in finally so the cut-off and its label are refreshed even when loading throws.
        this.theArchiveDate = DateTime.Now.Date.AddMonths(-(int)RennodexParameters.ArchiveLimitMonths);
        lblArchiveDate.Text = theArchiveDate.ToShortDateString();
      }
    }

    /// <summary>
    /// Background reader used by Activate. The caller sets theIViewController before starting it
    /// and reads the arrays once Done is true.
    /// </summary>
    private class ThreadHelper
    {
      public IViewController theIViewController;
      public MILEDEX.Data.Patient[] allPatients;
      public string[] allNotes;
      public DateTime[] allEndDateTime;
      public MILEDEX.Data.PatientAdmission[] allAdmissions;
      private DateTime nextAdmissionDate;
      public bool Done;

      /// <summary>
      /// For every patient, keeps the note and date of the admission with the latest relevant date:
      /// the end date when closed, the start date when open. Patients with no admissions keep an
      /// empty note and DateTime.MinValue.
      /// </summary>
      public void Execute()
      {
        try
        {
          allPatients = theIViewController.GetAllPatients();
          allNotes = new string[allPatients.Length];
          allEndDateTime = new DateTime[allPatients.Length];
          for (int i = 0; i < allNotes.Length; i++)
          {
            allNotes[i] = "";
          }
          for (int i = 0; i < allPatients.Length; i++)
          {
            allEndDateTime[i] = DateTime.MinValue;
            allAdmissions = theIViewController.GetAllAdmissions(allPatients[i].PatientID);
            for (int j = 0; j < allAdmissions.Length; j++)
            {
              if (allAdmissions[j].Closed)
              {
                nextAdmissionDate = allAdmissions[j].AdmissionEndDate;
              }
              else
              {
                nextAdmissionDate = allAdmissions[j].AdmissionDate;
              }

              // Only a strictly later date replaces the current one. For example, a closed
              // admission ending on day 10 and an open one started on day 12 give day 12 and the
              // open one's note; on a tie the earlier admission in the array is kept.
              if (nextAdmissionDate > allEndDateTime[i])
              {
                allNotes[i] = allAdmissions[j].Note;
                allEndDateTime[i] = nextAdmissionDate;
              }
            }
          }
        }
        catch
        {
      }
        finally
      {
          // Set in finally so Activate's wait loop ends whether or not the read throws.
          Done = true;
      }
      }
    }

    /// <summary>
    /// Switches the four local-patient actions together.
    /// </summary>
    private void SetButtonsEnabled(bool enable)
    {
      coloredButtonDelete.Enabled = enable;
      coloredButtonShow.Enabled = enable;
      coloredButtonStore.Enabled = enable;
      cboxAsCSV.Enabled = enable;
    }

    /// <summary>
    /// A patient counts as active when formInitial finds an admission for its ID.
    /// </summary>
    private bool IsPatientActive(string patientID)
    {
      return (formInitial.GetAdmissionFromPatientID(patientID) != null);
    }

    /// <summary>
    /// Show is disabled when the flag is true and otherwise follows the selection. The position
    /// combo mirrors Show, so a position can be chosen only while showing is possible.
    /// </summary>
    private void CheckShowButton(bool patientIsActive)
    {
      if (patientIsActive)
        this.coloredButtonShow.Enabled = false;
      else
        this.coloredButtonShow.Enabled = listBoxPatients.SelectedIndex >= 0;
      comboBoxPatientContainersLocal.Enabled = coloredButtonShow.Enabled;
    }

    /// <summary>
    /// For an active patient, selects its current position. Otherwise selects the first position
    /// whose text has at most six characters, which this form treats as a free position (the Show
    /// handler rejects longer ones as occupied). If none qualifies, the selection is left
    /// unchanged.
    /// </summary>
    private void SuggestPosition()
    {
      int position = -1;
      if (GetSelectedPatientIsActive(out position))
      {
        this.comboBoxPatientContainersLocal.SelectedIndex = position;
      }
      else
      {
        for (int i = 0; i < this.comboBoxPatientContainersLocal.Items.Count; i++)
        {
          if (this.comboBoxPatientContainersLocal.Items[i].ToString().Length <= 6)
          {
            this.comboBoxPatientContainersLocal.SelectedIndex = i;
            break;
          }
        }
      }
    }

    /// <summary>
    /// Runs only when arriving from another dialog. It copies the first NrOfPatientPositions
    /// position entries from the patient form, restarts the external scan and records this form as
    /// the last dialog, so later focus events skip the work.
    /// </summary>
    private void GotFocusAction()
    {
      if (formInitial.GetLastDialog() != DialogForm.DialogFormDatabase)
      {
        comboBoxPatientContainersLocal.Items.Clear();
        for (int i = 0; i < RennodexParameters.NrOfPatientPositions; i++)
        {
          comboBoxPatientContainersLocal.Items.Add(formInitial.formPatient.comboBoxPatientContainers.Items[i]);
        }
        formInitial.ActivateStatusMessages();

        // Checked again after ActivateStatusMessages has run, before the external list is
        // refreshed.
        if (formInitial.GetLastDialog() != DialogForm.DialogFormDatabase)
        {
          RefreshSDListBox();
          formInitial.SetLastDialog(DialogForm.DialogFormDatabase);
        }

        for (int i = 0; i < this.comboBoxPatientContainersLocal.Items.Count; i++)
        {
          if (this.comboBoxPatientContainersLocal.Items[i].ToString().Length <= 6)
          {
            this.comboBoxPatientContainersLocal.SelectedIndex = i;
            break;
          }
        }

        // If no position is free, the first position is selected so the combo always has a
        // selection.
        if (comboBoxPatientContainersLocal.SelectedIndex < 0)
        {
          comboBoxPatientContainersLocal.SelectedIndex = 0;
        }
      }
    }

    /// <summary>
    /// Refreshes positions and the external list, then calls FormStatusEnable(false) on
    /// formInitial.
    /// </summary>
    public void OnShowForm()
    {
      GotFocusAction();
      formInitial.FormStatusEnable(false);
    }

    /// <summary>
    /// Wired to both Shown and GotFocus, and also called from the option handlers; it forwards to
    /// formInitial's device timer tick so the device state is checked again.
    /// </summary>
    private void FormDatabase_GotFocus(object sender, System.EventArgs e)
    {
      formInitial.timerDevice_Tick(sender, e);
    }

    private void coloredButtonDelete_Click(object sender, System.EventArgs e)
    {
      // The selection must fall within the count of patients from the last load.
      if ((listBoxPatients.SelectedIndex >= 0) && (listBoxPatients.SelectedIndex < this.allPatients.GetLength(0)))
      {

        // The confirmation text receives the selected ID, first name and last name.
        if (FormYesNo.ShowDialog(string.Format(formInitial.LocRM.GetString("stringDBDeletePatient"),
          ((PatientForListbox)listBoxPatients.SelectedItem).PatientID,
          ((PatientForListbox)listBoxPatients.SelectedItem).FirstName,
          ((PatientForListbox)listBoxPatients.SelectedItem).LastName), MessageBoxButtons.YesNo)== DialogResult.Yes)
        {
          try
          {
            formInitial.theIViewController.DeletePatient(((PatientForListbox)listBoxPatients.SelectedItem).PatientID);
          }
          catch
          {
            FormYesNo.ShowDialog(string.Format(formInitial.LocRM.GetString("strDeletePatientError"),
              ((PatientForListbox)listBoxPatients.SelectedItem).PatientID));
          }
          // Reloads even after a failed delete so the list matches the database.
          Activate(false);
        }
      }
    }

    private void coloredButtonShow_Click(object sender, System.EventArgs e)
    {
      // Without a break this loop keeps the last entry of at most six characters, not the first.
      if (comboBoxPatientContainersLocal.SelectedIndex < 0)
      {
        for (int i = 0; i < this.comboBoxPatientContainersLocal.Items.Count; i++)
        {
          if (this.comboBoxPatientContainersLocal.Items[i].ToString().Length <= 6)
          {
            this.comboBoxPatientContainersLocal.SelectedIndex = i;
          }
        }
      }
      if (this.comboBoxPatientContainersLocal.SelectedIndex < 0)
      {
        FormYesNo.ShowDialog(formInitial.LocRM.GetString("strNoPatientPositionFree"));
        return;
      }

      if (listBoxPatients.SelectedIndex >= 0)
      {
        // Entries longer than six characters count as occupied. The message names the position by
        // its 1-based number, so index 2 becomes "P3:".
        if (this.comboBoxPatientContainersLocal.SelectedItem.ToString().Length > 6)
        {
          string position = "P"+ (this.comboBoxPatientContainersLocal.SelectedIndex + 1) + ":";
          FormYesNo.ShowDialog(string.Format(formInitial.LocRM.GetString("strPatientPositionOccupied"), position));
          return;
        }

        if (listBoxPatients.SelectedIndex < this.allPatients.GetLength(0))
        {
          PatientForListbox selectedP = new PatientForListbox(
            ((PatientForListbox)listBoxPatients.SelectedItem).PatientID,
            ((PatientForListbox)listBoxPatients.SelectedItem).FirstName,
            ((PatientForListbox)listBoxPatients.SelectedItem).LastName,
            ((PatientForListbox)listBoxPatients.SelectedItem).Note,
            ((PatientForListbox)listBoxPatients.SelectedItem).Final,
            ((PatientForListbox)listBoxPatients.SelectedItem).EndDateTime);
                    
          // IDs are compared after ToUpper, so "ab12" and "AB12" count as one patient. The slot
          // index i fills the second placeholder of the message.
          for (int i = 0; i < formInitial.formPatient.theRegisteredPatients.Length; i++)
          {
            if ((formInitial.formPatient.theRegisteredPatients[i].PatientID != null)
              && (formInitial.formPatient.theRegisteredPatients[i].PatientID.ToUpper()
              == selectedP.PatientID.ToUpper()))
            {
              FormYesNo.ShowDialog(string.Format(formInitial.LocRM.GetString("strPatientAlreadyActive"), FormPatient.PatientString, i), MessageBoxButtons.OK);
              return;
            }
          }

          if (FormYesNo.ShowDialog(string.Format(formInitial.LocRM.GetString("stringDBShowPatient"),
            selectedP.PatientID,
            selectedP.FirstName,
            selectedP.LastName,
            this.comboBoxPatientContainersLocal.SelectedIndex + 1
            ), MessageBoxButtons.YesNo)== DialogResult.Yes)
          {
            try
            {
              // Order: the patient form fields and the registered record are filled first, then a
              // new admission is begun for the position's vial locations, loaded and updated with
              // the patient data. The graphs are refreshed last, and then the view switches to the
              // graph dialog.
              Cursor.Current = Cursors.WaitCursor;
              formInitial.formPatient.comboBoxPatientContainers.SelectedIndex = this.comboBoxPatientContainersLocal.SelectedIndex;

              formInitial.formPatient.textBoxIDNumber.Text = selectedP.PatientID;
              formInitial.formPatient.textBoxFirstName.Text = selectedP.FirstName;
              formInitial.formPatient.textBoxLastName.Text = selectedP.LastName;
              formInitial.formPatient.textBoxNotes.Text = selectedP.Note;

              MILEDEX.Data.PatientDetailed detailedPatient =
                formInitial.formPatient.theRegisteredPatients[this.comboBoxPatientContainersLocal.SelectedIndex];
              detailedPatient.PatientID = selectedP.PatientID;
              detailedPatient.LastName = selectedP.LastName;
              detailedPatient.FirstName = selectedP.FirstName;
              detailedPatient.Note = selectedP.Note;


              formInitial.formPatient.FixComboBoxPatients();

              formInitial.formGraphs.FixOtherCombos(this.comboBoxPatientContainersLocal.SelectedIndex + 1);
              // Positions are 1-based here, unlike the combo index.
              int[] vialLocations =
                formInitial.formPatient.GetVialLocations(this.comboBoxPatientContainersLocal.SelectedIndex + 1);
              PatientAdmission patientAdmission = formInitial.theIViewController.BeginNewAdmission(vialLocations);

              formInitial.formPatient.theRegisteredPatients[this.comboBoxPatientContainersLocal.SelectedIndex].ThisIsANewPatient = false;
              formInitial.formPatient.NoPatientRegistered = false;

              formInitial.theIViewController.LoadAdmission(patientAdmission.IdentityDB);
              // The note is set on the returned admission and also passed to UpdateAdmission
              // below.
              patientAdmission.Note = selectedP.Note;

              formInitial.formPatient.FixCombos(true);
              formInitial.formRennodexParameters.PrepareFields(true);

              formInitial.theIViewController.UpdateAdmission(patientAdmission,
                new Patient(detailedPatient.PatientID, detailedPatient.FirstName, detailedPatient.LastName),
                detailedPatient.Note);

              formInitial.formPatient.SetCatheterLocations();
              // The graph's patient list is refilled first: in the old list this position is still empty.
              formInitial.formGraphs.SetPatientCombo(formInitial.formPatient.theRegisteredPatients, false);
              formInitial.formGraphs.LastSelectedIndex = -1;
              // prevent rescaling during activation + determination of cboxGraphPatients indices
              formInitial.formGraphs.cboxGraphPatients.SelectedIndex = this.comboBoxPatientContainersLocal.SelectedIndex;  // immediate patient load!!
              formInitial.formGraphs.ResetXProperties();
              formInitial.formGraphs.SetAllGraphs(true, true);    // and allow rescaling

              // Switches to the graph dialog through the status form before this form hides.
              formInitial.formStatus.GotoDialog(DialogForm.DialogFormActions, DialogForm.DialogFormGraphs);
              this.Hide();
            }
            finally
            {
              // Restores the cursor even when a step throws; the exception itself is not caught
              // here.
              Cursor.Current = Cursors.Default;
            }

          }
        }
      }
    }

    private void coloredButtonStore_Click(object sender, System.EventArgs e)
    {
      // With the Res030 usage filter, data is stored at once and the CLIA state is not consulted.
      if (formInitial.theIViewController.GetUsageFilter() == (MILEDEX.ViewLibrary.Enumerations.UsageFilter.Res030))
      {
        this.DoStorePatientDataToExternalMedia();
        return;
      }

      // Yes sends the SaveData event and then stores; No just stores. In any other state nothing
      // is stored, and a message appears only when IsCLIAActive reports false.
      switch (formInitial.CLIAIsActive)
      {
        case CLIAIsActive.Yes:
          CLIA.SendAlleLiaEvent(CLIA.AlleLiaEvents.SaveData);
          this.DoStorePatientDataToExternalMedia();
          break;
        case CLIAIsActive.No:
          this.DoStorePatientDataToExternalMedia();
          break;
        default:
          if (!formInitial.IsCLIAActive())
          {
           FormYesNo.ShowDialog("CLIA not found 6");
          }
          break;
      }


      return;
    }

    /// <summary>
    /// True only when the selected device root exists as a directory.
    /// </summary>
    private bool SelectedDataDeviceExists()
    {
      return Directory.Exists(PATIENT_DATA_DEVICE_IN_FORMDATABASE);
    }

    public void DoStorePatientDataToExternalMedia()
    {
      // The CSV checkbox supplies the flag.
      DoStorePatientDataToExternalMedia(this.cboxAsCSV.Checked);
    }

    /// <summary>
    /// Works in two stages. The first marks the device in the status form and creates
    /// PATIENT_DATA_DIR; on failure it reports, undoes the marking and returns. The second writes
    /// the selected patient's admissions and events into that folder. XML scanning is off from the
    /// first stage until the final finally.
    /// </summary>
    public void DoStorePatientDataToExternalMedia(bool saveToCSV)
    {
      // Returns without a message when the device root does not exist.
      if (!SelectedDataDeviceExists())
      {
        return;
      }

      try
      {
        formInitial.EnableXMLScanning = false;

        // Maps the device root to the status indicator: the network store, USB memory or SD card.
        if (PATIENT_DATA_DEVICE_IN_FORMDATABASE.Equals(RennodexParameters.NetworkStore))
          formInitial.formStatus.SetExternalMedia(ExternalMedia.NetworkStore);
        else if (PATIENT_DATA_DEVICE_IN_FORMDATABASE == formInitial.PATIENT_DATA_DEVICE_USB)
          formInitial.formStatus.SetExternalMedia(ExternalMedia.USBMemory);
        else if (PATIENT_DATA_DEVICE_IN_FORMDATABASE.Equals(formInitial.PATIENT_DATA_DEVICE_SDMEM))
          formInitial.formStatus.SetExternalMedia(ExternalMedia.SDCard);

        // the device was actually tested building PATIENT_DATA_DIR
        Directory.CreateDirectory(PATIENT_DATA_DIR);
      }
      catch (Exception excep)
      {
        if (PATIENT_DATA_DEVICE_IN_FORMDATABASE.Equals(RennodexParameters.NetworkStore))
          FormYesNo.ShowDialog(string.Format(formInitial.LocRM.GetString("strNetworkStoreAccessError"),
          RennodexParameters.NetworkStore, excep.Message));
        else if (PATIENT_DATA_DEVICE_IN_FORMDATABASE == formInitial.PATIENT_DATA_DEVICE_USB)
          FormYesNo.ShowDialog(string.Format(formInitial.LocRM.GetString("strUSBAccessError"),
          excep.Message));
        else
          FormYesNo.ShowDialog(string.Format(formInitial.LocRM.GetString("strSDMEMAccessError"),
          excep.Message));
        // Undoes the status indicator and scanning switch on the early return path.
        formInitial.formStatus.SetExternalMedia();
        formInitial.EnableXMLScanning = true;
        return;
      }

      try
      {
      try
      {
      try
      {
        Cursor.Current = Cursors.WaitCursor;

        // get the patient list
        if ((listBoxPatients.SelectedIndex >= 0) && (listBoxPatients.SelectedIndex < this.allPatients.GetLength(0)))
        {
          // but do not retrieve the identified patient
          string thePatientID = ((PatientForListbox)listBoxPatients.SelectedItem).PatientID;
          string theFirstName = ((PatientForListbox)listBoxPatients.SelectedItem).FirstName;
          string theLastName = ((PatientForListbox)listBoxPatients.SelectedItem).LastName;

            MILEDEX.Data.PatientAdmission[] theAdmissions =
              formInitial.theIViewController.GetAllAdmissions(thePatientID);

            // A null result writes nothing and leaves the external list as it was.
            if (theAdmissions != null)
            {
              ExternalMedia eme = formInitial.formStatus.ExternalMedia;
              // The data structure is hidden only on the SD card or network store, and only when
              // DataStructureHidden is set; USB output is never hidden.
              bool structureHidden = (eme.Equals(ExternalMedia.SDCard)
                || eme.Equals(ExternalMedia.NetworkStore)) && RennodexParameters.DataStructureHidden;
              formInitial.theIViewController.SavePatientAdmissionsToFiles(theAdmissions,
                PATIENT_DATA_DIR, true, structureHidden);

              // attachment of events
              Patient thePatient = new Patient(thePatientID, theFirstName, theLastName);
              // Events are fetched by patient ID and saved into the same folder as the admissions.
              MILEDEX.SeriesBase.EventSeries theEventSeries = formInitial.theIViewController.GetEventSeries(
                new MILEDEX.SeriesBase.PatientIdentifier(thePatient.PatientID));
              formInitial.theIViewController.SavePatientEventsToFile(theEventSeries, 
                PATIENT_DATA_DIR, thePatient, structureHidden);


              // Rescans so the newly written patient shows up in the external list.
              RefreshSDListBox();
            }
        }
      }
      catch (Exception excep)
      {
        // The error text names the device that failed, with the network store as the fallback.
        if (PATIENT_DATA_DEVICE_IN_FORMDATABASE == formInitial.PATIENT_DATA_DEVICE_USB)
          FormYesNo.ShowDialog(string.Format(formInitial.LocRM.GetString("strUSBAccessError"),
            excep.Message));
        else if (PATIENT_DATA_DEVICE_IN_FORMDATABASE.Equals(formInitial.PATIENT_DATA_DEVICE_SDMEM))
          FormYesNo.ShowDialog(string.Format(formInitial.LocRM.GetString("strSDMEMAccessError"),
            excep.Message));
        else
          FormYesNo.ShowDialog(string.Format(formInitial.LocRM.GetString("strNetworkStoreAccessError"),
            RennodexParameters.NetworkStore, excep.Message));
      }

      }
      finally
      {
        // Clearing the selection triggers listBoxPatients_SelectedIndexChanged, which recomputes
        // the buttons.
        listBoxPatients.SelectedIndex = -1;
        Cursor.Current = Cursors.Default; 
      }
      }
      catch (Exception excep)
      {
        // Catches anything thrown by the inner catch or finally blocks.
        FormYesNo.ShowDialog(string.Format("Second error {0} when accessing Removable Media", excep.Message));
      }
      finally
      {
        // Runs on every path past the first stage, restoring XML scanning and the status
        // indicator.
        formInitial.EnableXMLScanning = true;
        formInitial.formStatus.SetExternalMedia();
      }

    }

    /// <summary>
    /// The caller must keep the progress value between 0 and the current Maximum; ProgressBar
    /// rejects values outside that range.
    /// </summary>
    public void RemovableMediaProgress(int progress)
    {
      this.progressBarLoadingDB.Value = progress;
    }

    public void RemovableMediaProgress(int progress, int total)
    {
      // Maximum is rewritten only when it changes. For example, total 250 with progress 100 shows
      // the bar at 40 percent.
      if (this.progressBarLoadingDB.Maximum != total)
      {
        this.progressBarLoadingDB.Maximum = total;
      }
      RemovableMediaProgress(progress);
    }

    /// <summary>
    /// UI-thread completion of MoveDataToDatabase. It hides the progress bar, re-enables the form
    /// and the indicators that coloredButtonLoadPatient_Click disabled, refreshes catheters and
    /// fields, and reloads both lists through ActivateForm.
    /// </summary>
    private void InvokedUpdate(object sender, EventArgs e)
    {
      progressBarLoadingDB.Visible = false;
      this.Enabled = true;
      formInitial.formStatus.EnableReagentAndVialIndicators(true);
      RennodexParameters.UpdateCatheters(formInitial.GetCatheterLocationsSorted());
      formInitial.formRennodexParameters.PrepareFields(true);
      formInitial.formPatient.FixCombos(true);
      ActivateForm();
      Cursor.Current = Cursors.Default;
      
    }

    private void InvokedShowError(object sender, EventArgs e)
    {
      // Drains every queued message in one pass, so one call can show messages from several
      // failures and a later call may find the queue empty.
      lock (theErrors)
      {
        while (theErrors.Count > 0)
        {
          string theMessage = (string)theErrors.Dequeue();
          RunInfoListBox ri = new RunInfoListBox(10, RUNINFO_INFOTYPE_RM_READ_ERROR, false, theMessage);
          formInitial.formStatusMessages.AddToList(ri);
        }
      }
    }

    /// <summary>
    /// Pool-thread import of each XML file in the temporary folder. A file named EVENTS.XML, in any
    /// letter case, goes to the event reader and all other files go to the admission reader. The
    /// lock on this form keeps two imports from overlapping.
    /// </summary>
    private void MoveDataToDatabase(object o)
    {
      lock (this)
      {
        try
        {
          string[] filePaths = Directory.GetFiles("C:\\PELNOVIK\\MCU\\TEMP", "*.xml");
          foreach (string file in filePaths)
          {
            try
            {
              if (Path.GetFileName(file).ToUpper().Equals("EVENTS.XML"))
                formInitial.theIViewController.ReadPatientEventsFromFile(file);
              else
                formInitial.theIViewController.ReadPatientAdmissionsFromFile(file, true);
            }
            catch
            {
              lock (theErrors)
              {
                theErrors.Enqueue(
                  string.Format(formInitial.LocRM.GetString("strErrorLoadingRMFile"), file));
              }
              // Invoke waits until the UI thread has shown the error before the next file is read.
              this.Invoke(new System.EventHandler(InvokedShowError));
            }
            finally
            {
              // at this point the temporary work file will be deleted
              File.Delete(file);
            }
          }
        }
        finally
        {
          // Runs even when listing the folder throws, so the form is always re-enabled.
          this.Invoke(new System.EventHandler(InvokedUpdate));
        }
      }
    }

    /// <summary>
    /// Copies the selected group's admission files, and its Events.xml if present, into the
    /// temporary folder and hands the import to MoveDataToDatabase on the thread pool. The form
    /// stays disabled until InvokedUpdate runs.
    /// </summary>
    private void coloredButtonLoadPatient_Click(object sender, EventArgs e)
    {
      if (listBoxSoundSDPatients.SelectedIndex < 0) return;
      this.Enabled = false;
      formInitial.formStatus.EnableReagentAndVialIndicators(false);

      PatientAdmissionGroup pag = listBoxSoundSDPatients.SelectedItem as PatientAdmissionGroup;
      // Non-final data needs confirmation; any answer other than Yes restores the form and
      // indicators.
      if (!pag.Final)
      {
        if (FormYesNo.ShowDialog(formInitial.LocRM.GetString("strNotFinal"),
          formInitial.LocRM.GetString("strWarning"), MessageBoxButtons.YesNoCancel, LabelType.ExclamationMark) != DialogResult.Yes)
        {
          this.Enabled = true;
          formInitial.formStatus.EnableReagentAndVialIndicators(true);
          return;
        }
      }

      Cursor.Current = Cursors.WaitCursor;
      // build temporary directory for copies
      this.progressBarLoadingDB.Value = 0;
      this.progressBarLoadingDB.Maximum = 100;
      this.progressBarLoadingDB.Visible = true;
      try
      {
        if (!Directory.Exists("C:\\PELNOVIK\\MCU\\TEMP"))
        {
          Directory.CreateDirectory("C:\\PELNOVIK\\MCU\\TEMP");
        }
        // copy the selected data
        string filePath = "";
        string fileCopy = "";
        // Progress example: with four admissions the bar reads 25, 50, 75 and then 100.
        for (int i = 0; i < pag.thePatientAdmissions.Count; i++)
        {
          PatientAdmission admission = pag.thePatientAdmissions[i] as PatientAdmission;
          filePath = Path.Combine(pag.thePatientAdmissionPaths[i] as string,
            string.Format("{0}.xml", admission.UniqueID.ToString()));
          fileCopy = Path.Combine("C:\\PELNOVIK\\MCU\\TEMP",
            string.Format("{0}.xml", admission.UniqueID.ToString()));
          // Overwrite is on, so files left in the temporary folder by an earlier import are
          // replaced.
          File.Copy(filePath, fileCopy, true);
          this.progressBarLoadingDB.Value =
            (this.progressBarLoadingDB.Maximum * (i + 1)) / pag.thePatientAdmissions.Count;
        }

        // members of the same group are points in the same folder -> one test suffices
        if (pag.thePatientAdmissions.Count > 0)
        {
          filePath = Path.Combine(pag.thePatientAdmissionPaths[0] as string, "Events.xml");
          if (File.Exists(filePath))
          {
            fileCopy = Path.Combine("C:\\PELNOVIK\\MCU\\TEMP", "Events.xml");
            File.Copy(filePath, fileCopy, true);
          }
        }

        // start storing the data received from the temporary folder
        this.progressBarLoadingDB.Value = 0;
        // The import runs on a pool thread, so this handler returns with the form still disabled.
        ThreadPool.QueueUserWorkItem(new WaitCallback(MoveDataToDatabase));
      }
      catch (Exception excep)
      {
        Cursor.Current = Cursors.Default;
        // On a copy failure, shows the device-specific error and restores the state set above,
        // since MoveDataToDatabase never runs.
        if (PATIENT_DATA_DEVICE_IN_FORMDATABASE == formInitial.PATIENT_DATA_DEVICE_USB)
          FormYesNo.ShowDialog(string.Format(formInitial.LocRM.GetString("strUSBAccessError"),
            excep.Message));
        else if (PATIENT_DATA_DEVICE_IN_FORMDATABASE == formInitial.PATIENT_DATA_DEVICE_SDMEM)
          FormYesNo.ShowDialog(string.Format(formInitial.LocRM.GetString("strSDMEMAccessError"),
            excep.Message));
        else
          FormYesNo.ShowDialog(string.Format(formInitial.LocRM.GetString("strNetworkStoreAccessError"),
            RennodexParameters.NetworkStore, excep.Message));
        this.Enabled = true;
        formInitial.formStatus.EnableReagentAndVialIndicators(true);
        this.progressBarLoadingDB.Visible = false;
        return;
      }
    }

    /// <summary>
    /// In auto mode, takes the passed device and records it in formInitial. In SD or USB mode,
    /// forces formInitial's SD or USB root whatever is passed. The flags decide whether the list is
    /// rebuilt: auto needs updateChangedMedia, SD needs updateSDCard or updateChangedMedia, and USB
    /// needs updateUSB or updateChangedMedia.
    /// </summary>
    public void SetDataDevice(string patientDataDevice, bool updateUSB, bool updateSDCard, bool updateChangedMedia)
    {
      if (this.rbtnAutoMedia.Checked)
      {
        PATIENT_DATA_DEVICE_IN_FORMDATABASE = patientDataDevice;
        formInitial.LastPatientDataDevice = PATIENT_DATA_DEVICE_IN_FORMDATABASE;
        if (!updateChangedMedia)
        {
          return;
        }
      }
      else if (this.rbtnSDCard.Checked)
      {
        PATIENT_DATA_DEVICE_IN_FORMDATABASE = formInitial.PATIENT_DATA_DEVICE_SDMEM;
        if (!updateSDCard && !updateChangedMedia)
        {
          return;
        }
      }
      else if (this.rbtnUSB.Checked)
      {
        PATIENT_DATA_DEVICE_IN_FORMDATABASE = formInitial.PATIENT_DATA_DEVICE_USB;
        if (!updateUSB && !updateChangedMedia)
        {
          return;
        }
      }

      this.listBoxSoundSDPatients.Items.Clear();

      // The external list and its count are shown only when a device root is set.
      SetExternalMediaVisibility(PATIENT_DATA_DEVICE_IN_FORMDATABASE != "");

      coloredButtonLoadPatient.Visible = PATIENT_DATA_DEVICE_IN_FORMDATABASE != "";
      if (PATIENT_DATA_DEVICE_IN_FORMDATABASE != "")
      {
        if (PATIENT_DATA_DEVICE_IN_FORMDATABASE == formInitial.PATIENT_DATA_DEVICE_USB)
        {
          labelExternalMedia.Text = string.Format("{0} ({1})", formInitial.LocRM.GetString("strExternalMedia"),
            formInitial.LocRM.GetString("strUSB"));
        }
        else if (PATIENT_DATA_DEVICE_IN_FORMDATABASE.Equals(formInitial.PATIENT_DATA_DEVICE_SDMEM))
        {
          // The archive suffix appears only with the archive view in SD card mode.
          if (this.cboxViewArchive.Checked && rbtnSDCard.Checked)
            labelExternalMedia.Text = string.Format("{0} ({1}\\{2})", formInitial.LocRM.GetString("strExternalMedia"),
              formInitial.LocRM.GetString("strSDCard"), formInitial.LocRM.GetString("strArchiveName"));
          else
            labelExternalMedia.Text = string.Format("{0} ({1})", formInitial.LocRM.GetString("strExternalMedia"),
              formInitial.LocRM.GetString("strSDCard"));
        }
        else if (PATIENT_DATA_DEVICE_IN_FORMDATABASE.Equals(RennodexParameters.NetworkStore))
        {
          labelExternalMedia.Text = string.Format("{0} ({1})", formInitial.LocRM.GetString("strExternalMedia"),
            RennodexParameters.NetworkStore.Trim("\\".ToCharArray()));
          // If the network store is offline, the label is disabled and the list and count are
          // hidden.
          labelExternalMedia.Enabled = !formInitial.formStatus.ExternalMedia.Equals(ExternalMedia.NetworkStoreNotOnline);
          SetExternalMediaVisibility(labelExternalMedia.Enabled);
        }

        // Example: for device root D, the SD card with archive view gives D\Archive; every other
        // case gives D\Data.
        if (PATIENT_DATA_DEVICE_IN_FORMDATABASE.Equals(formInitial.PATIENT_DATA_DEVICE_SDMEM) && this.cboxViewArchive.Checked)
          PATIENT_DATA_DIR = Path.Combine(PATIENT_DATA_DEVICE_IN_FORMDATABASE, "Archive");
        else
          PATIENT_DATA_DIR = Path.Combine(PATIENT_DATA_DEVICE_IN_FORMDATABASE, "Data");

        btnArchive.Enabled = false;
        btnMoveArchive.Enabled = false;
        // Paired with EndUpdate in either scan-complete handler.
        listBoxSoundSDPatients.BeginUpdate();
        patientDataScanner.StartScanForAdmissionData(PATIENT_DATA_DIR,
          formInitial.theIViewController);
      }
      else
      {
        labelExternalMedia.Text = string.Format("{0} ({1})", formInitial.LocRM.GetString("strExternalMedia"),
          formInitial.LocRM.GetString("strNotInserted"));
      }

      // Without an external selection, its buttons are hidden. The local buttons are recomputed
      // because Store depends on the device.
      if (this.listBoxSoundSDPatients.SelectedIndex < 0) SetExternalMediaButtons(false);
      SetPatientListBoxButtons();
    }

    private bool GetSelectedPatientIsActive()
    {
      int position = -1;
      return GetSelectedPatientIsActive(out position);
    }

    /// <summary>
    /// position is filled from the patient form only for an active patient and stays -1 otherwise.
    /// </summary>
    private bool GetSelectedPatientIsActive(out int position)
    {
      bool active = false;
      position = -1;
      if (listBoxPatients.SelectedIndex >= 0)
      {
        PatientForListbox pfl = ((PatientForListbox)listBoxPatients.Items[listBoxPatients.SelectedIndex]);
        active = IsPatientActive(pfl.PatientID);
        if (active)
        {
          position = formInitial.formPatient.GetPatientPosition(pfl.PatientID);
        }
      }
      return active;
    }

    /// <summary>
    /// No selection counts as final.
    /// </summary>
    private bool GetSelectedPatientIsFinal()
    {
      bool final = true;
      if (listBoxPatients.SelectedIndex >= 0)
      {
        PatientForListbox pfl = ((PatientForListbox)listBoxPatients.Items[listBoxPatients.SelectedIndex]);
        final = pfl.Final;
      }
      return final;
    }

    public void SetPatientListBoxShowButton()
    {
      bool isActive = GetSelectedPatientIsActive();
      this.CheckShowButton(isActive);
    }

    /// <summary>
    /// Delete needs a final selected patient. Store needs a selection, a visible external list and
    /// an existing device. The Show check is given the non-final state, so a non-final selection
    /// disables Show.
    /// </summary>
    public void SetPatientListBoxButtons()
    {
      bool final = GetSelectedPatientIsFinal();
      if (!final)
      {
        this.coloredButtonDelete.Enabled = false;
      }
      else
      {
        this.coloredButtonDelete.Enabled = listBoxPatients.SelectedIndex >= 0;
      }
      this.coloredButtonStore.Enabled = ((listBoxPatients.SelectedIndex >= 0) && listBoxSoundSDPatients.Visible && SelectedDataDeviceExists());

      CheckShowButton(!final);
    }

    /// <summary>
    /// Updates the buttons first, then suggests a position for the new selection.
    /// </summary>
    private void listBoxPatients_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      SetPatientListBoxButtons();
      SuggestPosition();
    }

    private void InvokedPatientDataScanner_OnScanCompleteException(object sender, EventArgs e)
    {
      listBoxSoundSDPatients.EndUpdate();
      listBoxSoundSDPatients.Items.Clear();
      SetExternalMediaButtons(false);
    }

    private void InvokedPatientDataScanner_OnScanCompleteNoException(object sender, EventArgs e)
    {
      // After RemoveAt, i is decremented so the item that moves into slot i is checked too. For
      // example, [final, open, open, final] keeps both final items.
      if (this.cboxFinalOnly.Checked)
      {
        for (int i = 0; i < this.listBoxSoundSDPatients.Items.Count; i++)
        {
          if (!((listBoxSoundSDPatients.Items[i] as PatientAdmissionGroup).Final))
          {
            listBoxSoundSDPatients.Items.RemoveAt(i);
            i--;
          }
        }
      }
      // Count, sort and EndUpdate follow the filtering. The archive buttons are enabled only now,
      // since CopyArchive works on the complete list.
      this.lblExternalMediaCount.Text = string.Format("({0})", listBoxSoundSDPatients.Items.Count);
      DoSortListBoxItems();
      listBoxSoundSDPatients.EndUpdate();
      btnArchive.Enabled = true;
      btnMoveArchive.Enabled = true;

    }

    /// <summary>
    /// Invoke runs the handler on the form's UI thread, whichever thread raises the event.
    /// </summary>
    private void patientDataScanner_OnScanComplete(bool noException)
    {
      if (noException)
      {
        // Passing this method's flag through Invoke decides which completion handler runs.
        this.Invoke(new System.EventHandler(InvokedPatientDataScanner_OnScanCompleteNoException));
      }
      else
      {
        this.Invoke(new System.EventHandler(InvokedPatientDataScanner_OnScanCompleteException));
      }
    }

    private void SetExternalMediaVisibility(bool visible)
    {
      listBoxSoundSDPatients.Visible = visible;
      lblExternalMediaCount.Visible = visible;
    }

    /// <summary>
    /// Reads the newest group in the scanner's collection while holding a lock on that collection.
    /// The end date comes from the first admission: its end date when final, its start date
    /// otherwise. Exceptions are swallowed, so a bad group is skipped.
    /// </summary>
    private void InvokedPatientDataScanner_OnAdmissionDataFoundNewItem(object sender, EventArgs e)
    {
      lock (this.patientDataScanner.AdmissionDataGroups)
      {
        try
        {
          PatientAdmissionGroup pag = this.patientDataScanner.AdmissionDataGroups[this.patientDataScanner.AdmissionDataGroups.Count - 1]
            as PatientAdmissionGroup;
          AdmissionDataGroup adg = this.patientDataScanner.AdmissionDataGroups[this.patientDataScanner.AdmissionDataGroups.Count - 1] 
            as AdmissionDataGroup;
          if (adg is PatientAdmissionGroup)
          {
            if (pag.Final)
            {
              pag.EndDateTime = (pag.thePatientAdmissions[0] as PatientAdmission).AdmissionEndDate;
            }
            else
            {
              pag.EndDateTime = (pag.thePatientAdmissions[0] as PatientAdmission).AdmissionDate;
            }
            SetExternalMediaVisibility(true);
            // The filter here uses the patient's Final flag rather than the group's.
            if (this.cboxFinalOnly.Checked && pag.thePatient.Final || !this.cboxFinalOnly.Checked)
            {
              listBoxSoundSDPatients.Items.Add(adg as AdmissionDataGroup);
            }
            this.lblExternalMediaCount.Text = string.Format("({0})", listBoxSoundSDPatients.Items.Count);
          }
        }
        catch
        {
        }
      }
    }

    /// <summary>
    /// Merges the newest group into the first list entry for the same patient. The entry's end date
    /// rises to the new group's last admission end date when that is later, and non-final new data
    /// marks the entry non-final. With no matching entry, nothing changes.
    /// </summary>
    private void InvokedPatientDataScanner_OnAdmissionDataFoundNewItemFalse(object sender, EventArgs e)
    {
      lock (this.patientDataScanner.AdmissionDataGroups)
      {
        try
          {
          AdmissionDataGroup adg = this.patientDataScanner.AdmissionDataGroups[this.patientDataScanner.AdmissionDataGroups.Count - 1] 
            as AdmissionDataGroup;
                  if (adg is PatientAdmissionGroup)
                  {
            PatientAdmissionGroup pagOld;
            PatientAdmissionGroup pagNew = adg as PatientAdmissionGroup;
                    foreach (Object o in listBoxSoundSDPatients.Items)
                    {
                if (o is PatientAdmissionGroup)
                {
                  pagOld = o as PatientAdmissionGroup;
                  if (pagOld.thePatient.Equals(pagNew.thePatient))
                    {
                    DateTime endDateTime = (pagNew.thePatientAdmissions[pagNew.thePatientAdmissions.Count - 1] as PatientAdmission)
                      .AdmissionEndDate;
                    if (pagNew.Final)
                    {
                      if (pagOld.EndDateTime < endDateTime)
                      {
                        pagOld.EndDateTime = endDateTime;
                      }
                    }
                    else  // non-final overwrite old entry
                    {
                      if (pagOld.EndDateTime < endDateTime)
                      {
                        pagOld.EndDateTime = endDateTime;
                      }
                      pagOld.Final = false;
                      pagOld.thePatient.Final = false;
                    }
                    return;
                    }
                  }
                }
              }
          }
        catch
        {
      }
    }

    }

    private void patientDataScanner_OnAdmissionDataFound(bool newItem)
    {
      if (newItem)
      {
        // true adds a new entry, false merges into an existing one.
        this.Invoke(new System.EventHandler(InvokedPatientDataScanner_OnAdmissionDataFoundNewItem));
      }
      else
      {
        this.Invoke(new System.EventHandler(InvokedPatientDataScanner_OnAdmissionDataFoundNewItemFalse));
      }
    }

    /// <summary>
    /// Hiding both buttons also clears the external selection.
    /// </summary>
    private void SetExternalMediaButtons(bool show)
    {
      if (!show)
      {
        this.listBoxSoundSDPatients.SelectedIndex = -1;
      }
      SetExternalMediaButtons(show, show);
    }

    private void SetExternalMediaButtons(bool showLoad, bool showDelete)
    {
      this.coloredButtonLoadPatient.Visible = showLoad;
      this.coloredButtonDeleteFromSD.Visible = showDelete;
    }

    private void SetAdmissionsFinal(string fileName, bool final)
    {
      formInitial.theIViewController.SetAdmissionsFinal(fileName, final);
    }

    private void listBoxSoundSDPatients_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      if (this.listBoxSoundSDPatients.SelectedIndex >= 0)
      {
        // Example: the third of ten items shows "3 (10)".
        this.lblExternalMediaCount.Text = string.Format("{0} ({1})", this.listBoxSoundSDPatients.SelectedIndex + 1,
          this.listBoxSoundSDPatients.Items.Count);

        if (this.listBoxSoundSDPatients.Items[this.listBoxSoundSDPatients.SelectedIndex] is PatientAdmissionGroup)
        {
          PatientAdmissionGroup pag = this.listBoxSoundSDPatients.Items[this.listBoxSoundSDPatients.SelectedIndex]
            as PatientAdmissionGroup;
          if (pag.thePatientAdmissions.Count > 0)
          {
            if (pag.Final)
            {
              SetExternalMediaButtons(true, true);
              return;
            }
            else
            {
              // When changes are allowed and the user answers Yes, every admission file of the
              // group is rewritten as final (the argument !pag.Final is true here) and the media
              // are rescanned.
              if (RennodexParameters.AdmissionChangeAllow)
              {
                if (FormYesNo.ShowDialog(formInitial.LocRM.GetString("strNotFinal"),
                  formInitial.LocRM.GetString("strWarning"), MessageBoxButtons.YesNoCancel, LabelType.ExclamationMark) != DialogResult.Yes)
                {
                  SetExternalMediaButtons(false, true);
                  return;
                }
                string sourcePath = pag.thePatientAdmissionPaths[0].ToString();
                foreach (PatientAdmission admission in pag.thePatientAdmissions)
                {
                  // Every admission path is built from the first admission's folder plus its
                  // UniqueID and .xml.
                  SetAdmissionsFinal(Path.Combine(sourcePath, admission.UniqueID.ToString()) + ".xml", !pag.Final);
                }
                RefreshSDListBox();
              }
              else
              {
                SetExternalMediaButtons(false, true);
                return;
              }
            }
          }
        }
        else
        {
          SetExternalMediaButtons(false, true);
        }
      }
      // Reached without a selection, after re-marking, and for non-group or empty groups; clears
      // the selection and hides both buttons.
      SetExternalMediaButtons(false);

    }

    private void FormDatabase_Load(object sender, System.EventArgs e)
    {
      labelExternalMedia.Text = formInitial.LocRM.GetString("strExternalMedia");

      // The scanner must exist before SetDataDevice, the delete handler or the return button use
      // it.
      patientDataScanner = new PatientDataScanner();
      patientDataScanner.OnScanComplete += new PatientDataScanner.ScanCompleteDelegate(patientDataScanner_OnScanComplete);
      patientDataScanner.OnAdmissionDataFound += new PatientDataScanner.AdmissionDataFoundDelegate(patientDataScanner_OnAdmissionDataFound);

      // Asks formInitial for the device once the scanner events are wired.
      formInitial.ForceGetDataDevice();
    }

    /// <summary>
    /// Deletes the selected group's admission files, then tries to remove the patient folder and,
    /// on the network store, its parent. A full rescan rebuilds the list afterwards.
    /// </summary>
    private void coloredButtonDeleteFromSD_Click(object sender, System.EventArgs e)
    {
      if (listBoxSoundSDPatients.SelectedIndex < 0) return;

      PatientAdmissionGroup pag = listBoxSoundSDPatients.SelectedItem as PatientAdmissionGroup;
      if (pag.thePatientAdmissions.Count > 0)
      {
          PatientAdmission theAdmission = pag.thePatientAdmissions[0] as PatientAdmission;
          string question = string.Empty;
          // The confirmation text depends on the device; the network variant also names the store.
          if (PATIENT_DATA_DEVICE_IN_FORMDATABASE == formInitial.PATIENT_DATA_DEVICE_SDMEM)
          {
            question = formInitial.LocRM.GetString("strDeletePatientDataFromExternalmediaSD");
            question = string.Format(question, pag.thePatient.PatientID, pag.thePatient.FirstName, pag.thePatient.LastName);
          }
          else if (PATIENT_DATA_DEVICE_IN_FORMDATABASE.Equals(formInitial.PATIENT_DATA_DEVICE_USB))
          {
            question = formInitial.LocRM.GetString("strDeletePatientDataFromExternalmediaUSB");
            question = string.Format(question, pag.thePatient.PatientID, pag.thePatient.FirstName, pag.thePatient.LastName);
          }
          else
          {
            question = formInitial.LocRM.GetString("strDeletePatientDataFromExternalmediaNetwork");
            question = string.Format(question, pag.thePatient.PatientID, pag.thePatient.FirstName, pag.thePatient.LastName,
              RennodexParameters.NetworkStore);
          }

        if (FormYesNo.ShowDialog(question, MessageBoxButtons.YesNo) == DialogResult.Yes)
        {
          Cursor.Current = Cursors.WaitCursor;

          try
          {
            string fileName;
            // Each admission file is deleted from its own recorded folder.
            for (int i = 0; i < pag.thePatientAdmissions.Count; i++)
            {
              fileName = Path.Combine(pag.thePatientAdmissionPaths[i].ToString(),
                string.Format("{0}.xml", ((PatientAdmission)pag.thePatientAdmissions[i]).UniqueID.ToString()));
              File.Delete(fileName);
            }

            // Collects distinct folders and takes the longest as the patient folder; two entries
            // "X\Data\P1" give one folder.
            ArrayList allPAPaths = new ArrayList();
            foreach (string thePath in pag.thePatientAdmissionPaths)
            {
              if (allPAPaths.IndexOf(thePath) < 0)
                allPAPaths.Add(thePath);
            }
            string longestDir = "";
            for (int i = 0; i < allPAPaths.Count; i++)
            {
              if (allPAPaths[i].ToString().Length > longestDir.Length)
                longestDir = allPAPaths[i].ToString();
            }
            // Skipped when the longest folder equals the data root, so the root itself is never
            // removed.
            if (longestDir != PATIENT_DATA_DIR)
            {
              try
              {
                fileName = Path.Combine(longestDir, "Events.xml");
                if (File.Exists(fileName))
                {
                  File.Delete(fileName);
                }
                // Directory.Delete without recursion throws if other files remain; the empty catch
                // leaves such a folder in place.
                Directory.Delete(longestDir);
              }
              catch
              { }
              
              // Example: "\\srv\share\Data\P1" splits into six parts, and segments 2 to 4 rebuild
              // "\\srv\share\Data", the parent folder, which is removed only if empty and not the
              // data root.
              if (PATIENT_DATA_DEVICE_IN_FORMDATABASE.Equals(RennodexParameters.NetworkStore))
              {
                string[] sa = longestDir.Split("\\".ToCharArray());
                if (sa.Length > 3)
                {
                  longestDir = "";
                  for (int i = 2; i < sa.Length - 1; i++)
                  {
                    longestDir = Path.Combine(longestDir, sa[i]);
                  }
                  longestDir = Path.Combine("\\\\", longestDir);
                  if (longestDir != PATIENT_DATA_DIR)
                  {
                    try
                    {
                      Directory.Delete(longestDir);
                    }
                    catch
                    { }
                  }
                }
              }
            }
          }
          catch (Exception excep)
          {
            if (PATIENT_DATA_DEVICE_IN_FORMDATABASE == formInitial.PATIENT_DATA_DEVICE_USB)
              FormYesNo.ShowDialog(string.Format(formInitial.LocRM.GetString("strUSBAccessError"),
                excep.Message));
            else
              FormYesNo.ShowDialog(string.Format(formInitial.LocRM.GetString("strSDMEMAccessError"),
                excep.Message));
          }
          finally
          {
        // Whatever the outcome, the external list is cleared and rescanned and its buttons hidden.
        this.listBoxSoundSDPatients.Items.Clear();

        this.listBoxSoundSDPatients.BeginUpdate();
        btnArchive.Enabled = false;
        btnMoveArchive.Enabled = false;
        patientDataScanner.StartScanForAdmissionData(PATIENT_DATA_DIR,
          formInitial.theIViewController);
        SetExternalMediaButtons(false);
        Cursor.Current = Cursors.Default; 
      }
      }
      }
    }  

    /// <summary>
    /// Outcome of checking a folder and, optionally, creating it.
    /// </summary>
    private enum CheckFolderResult { FolderExistsAlready, FolderCreated, FolderNotCreated };
    private CheckFolderResult CheckFolder(string theFolder)
    {
      return CheckFolder(theFolder, false);
    }

    /// <summary>
    /// Without doCreate, a missing folder is reported as FolderNotCreated; creation failures give
    /// the same result.
    /// </summary>
    private CheckFolderResult CheckFolder(string theFolder, bool doCreate)
    {
      if (Directory.Exists(theFolder)) return CheckFolderResult.FolderExistsAlready;
      if (!doCreate) return CheckFolderResult.FolderNotCreated;
      try
      {
      Directory.CreateDirectory(theFolder);
        return CheckFolderResult.FolderCreated;
      }
      catch
      {
        return CheckFolderResult.FolderNotCreated;
      }
    }

    /// <summary>
    /// Moves each group's patient folder to Archive\&lt;year&gt;\&lt;folder&gt; on its own device.
    /// It returns the report built so far, which is empty when nothing was moved, and stops at the
    /// first failure or Cancel.
    /// </summary>
    private StringBuilder DoArchive(System.Collections.Generic.List<PatientAdmissionGroup> pags, string archiveFolder)
    {
      StringBuilder sb = new StringBuilder();
      string destPath;
      string sourcePath;
      string[] sa;
      string pfn;
      bool uncSource = false;
      int pos = -1;
      int sti = -1;
      string longName = "";
      DialogResult dr;

      if (pags == null) return sb;

      foreach (PatientAdmissionGroup pag in pags)
      {
        if (pag.thePatientAdmissions.Count > 0)
        {
          uncSource = false;
          sourcePath = pag.thePatientAdmissionPaths[0].ToString();
          // Cuts the path at an XML-FILES segment, so "\Dev\Data\P1\XML-Files" becomes
          // "\Dev\Data\P1".
          pos = sourcePath.ToUpper().IndexOf("\\XML-FILES");
          if (pos > 0)
          {
            sourcePath = sourcePath.Substring(0, pos);
          }
          // Example: "\Dev\Data\P1" gives ["", "Dev", "Data", "P1"]; "\\srv\share\Data\P1" gives
          // two empty leading parts, which marks a UNC source.
          sa = sourcePath.TrimEnd('\\').Split(new char[] { '\\', '/' });
          if (sa.Length >= 3)
          {
            if (sa[0].Equals("") && sa[1].Equals(""))
            {
              uncSource = true;
            }
            // Searches from the end for a Data or Archive segment; setting i to 0 ends the loop at
            // the first hit.
            for (int i = sa.Length - 1; i > 0; i--)
            {
              if (sa[i].ToUpper().Equals("DATA") || sa[i].ToUpper().Equals("ARCHIVE"))
              {
                sti = i;
                i = 0;
              }
            }
            if (sti >= 0)
            {
              if (uncSource)
              {
                // For a UNC source, rebuilds the server path before the Data segment, so
                // "\\srv\share\Data\P1" gives "\\srv\share".
                destPath = "\\\\";
                for (int i = 2; i < sti; i++)
                {
                  destPath = Path.Combine(destPath, sa[i]);
                }
              }
              else
              {
                // Otherwise starts at formInitial's data device and adds segments from index 3 up
                // to the Data segment; ["", "Dev", "Data", "P1"] adds none.
                destPath = formInitial.PATIENT_DATA_DEVICE;
                for (int i = 3; i < sti; i++)
                {
                  destPath = Path.Combine(destPath, sa[i]);
                }
              }
              destPath = Path.Combine(destPath, "Archive");
              // The year folder comes from the group's EndDateTime, so the result is
              // <device>\Archive\<year>.
              destPath = Path.Combine(destPath, pag.EndDateTime.Year.ToString());
              // Used only in messages.
              longName = Path.Combine(archiveFolder, pag.EndDateTime.Year.ToString());
              CheckFolderResult cfr = CheckFolderResult.FolderNotCreated;
              try
              {
                cfr = CheckFolder(destPath, true);
                if (cfr.Equals(CheckFolderResult.FolderNotCreated))
                {
                  sb.Append(string.Format("Folder {0} not accessible", destPath));
                  return sb;
                }

                // The last source segment is the patient folder name, reused at the destination.
                pfn = sa[sa.Length - 1];
                destPath = Path.Combine(destPath, pfn);
                // If the destination's second segment differs from the source's, the
                // copy-then-delete branch is used, because Directory.Move works only within one
                // volume.
                string[] sa2 = destPath.Split(new char[] { '\\' });
                if (!uncSource)
                {
                  if (sa2[0].Equals("") && sa2[1].Equals(""))
                  {
                    uncSource = true;
                  }
                  if (!sa2[1].Equals(sa[1]))
                  {
                    uncSource = true;
                  }
                }
                dr = DialogResult.Yes;
                cfr = CheckFolder(destPath);
                // For an existing destination, Yes overwrites, No skips this group and Cancel
                // stops archiving.
                if (cfr.Equals(CheckFolderResult.FolderExistsAlready))
                {
                  dr = FormYesNo.ShowDialog(string.Format(formInitial.LocRM.GetString("strOverwrite"),
                    pfn), formInitial.LocRM.GetString("strFolderExists"), MessageBoxButtons.YesNoCancel);
                }
                if (dr != DialogResult.Cancel)
                {
                  if (dr == DialogResult.Yes)
                  {
                    try
                    {
                      if (uncSource)
                      {
                        // do not overwrite a non existing UNC directorys implicitly 
                        // because access violation will be reported on UNC server
                        cfr = CheckFolder(destPath, true);
                        if (cfr.Equals(CheckFolderResult.FolderNotCreated))
                        {
                          sb.Append(string.Format("Folder {0} not accessible", destPath));
                          return sb;
                        }
                        OS_Access.CopyDirectory(sourcePath, destPath, true);
                        OS_Access.DeleteDirectory(sourcePath);
                      }
                      else
                      {
                        // Directory.Move fails when the destination exists, so an existing
                        // destination is deleted first.
                        if (CheckFolder(destPath).Equals(CheckFolderResult.FolderExistsAlready))
                        {
                          OS_Access.DeleteDirectory(destPath);
                        }
                        Directory.Move(sourcePath, destPath);
                      }
                      // One report line per archived group.
                      sb.AppendLine(string.Format(formInitial.LocRM.GetString("strArchivedIn"), pfn, longName));
                    }
                    catch (Exception ex)
                    {
                      FormYesNo.ShowDialog(string.Format(
                        "Unable to archive {0} to {1}.\nArchiving interrupted\nExc = {2}", pfn, longName, ex.Message),
                        "I/O Error");
                      return sb;
                    }
                  }
                }
                else
                {
                  return sb; 
                }
          }
          catch (Exception ex)
          {
                FormYesNo.ShowDialog(string.Format("Unable to create {0}.\nArchiving interrupted\nExc = {1}",
                  destPath, ex.Message), "I/O Error");
                return sb;
          }
        }
      }   // if (sa.Length >= 3)
        } // if (pag.thePatientAdmissions.Count > 0)
      }   // foreach ...
      return sb;
    }

    private void btnArchive_Click(object sender, EventArgs e)
    {
      CopyArchive(true);
    }

    /// <summary>
    /// Collects the listed groups that ended before the cut-off and, after confirmation, passes
    /// them to DoArchive. The flag only selects the prompt and the nothing-done texts; both paths
    /// move the data.
    /// </summary>
    private void CopyArchive(bool doArchive)
    {
      System.Collections.Generic.List<PatientAdmissionGroup> theAdmissionsToArchive =
        new System.Collections.Generic.List<PatientAdmissionGroup>();
      foreach (PatientAdmissionGroup pag in this.listBoxSoundSDPatients.Items)
      {
        PatientDetailed pd = pag.thePatient as PatientDetailed;
        // Strictly earlier than the cut-off; a group ending exactly on it stays.
        if (pag.EndDateTime < this.theArchiveDate)
        {
          theAdmissionsToArchive.Add(pag);
        }
      }

      string externalMedia = formInitial.GetDataDeviceString(PATIENT_DATA_DEVICE_IN_FORMDATABASE);
      if (theAdmissionsToArchive.Count > 0)
      {
        string archiveTo = formInitial.GetDataDeviceString(formInitial.PATIENT_DATA_DEVICE);
        DialogResult drAsk = DialogResult.Cancel;
        if (doArchive)
        {
          drAsk = FormYesNo.ShowDialog( string.Format(formInitial.LocRM.GetString("strReallyWantToArchive"), 
          theAdmissionsToArchive.Count, this.theArchiveDate.ToShortDateString()),
          string.Format(formInitial.LocRM.GetString("strArchive"), externalMedia, archiveTo, theAdmissionsToArchive.Count),
            MessageBoxButtons.YesNoCancel, LabelType.ExclamationMark);
        }
        else
        {
          drAsk = FormYesNo.ShowDialog(string.Format(formInitial.LocRM.GetString("strCopyArchivedData"), 
          theAdmissionsToArchive.Count, this.theArchiveDate.ToShortDateString()), string.Format(formInitial.LocRM.GetString("strArchive"), 
          externalMedia, archiveTo, theAdmissionsToArchive.Count), MessageBoxButtons.YesNoCancel, LabelType.ExclamationMark);
        }

        if (drAsk.Equals(DialogResult.Yes))
        {
          // Passed to DoArchive for its report lines, while the destination folders come from each
          // group's own path.
          archiveTo = Path.Combine(archiveTo, "Archive");
          StringBuilder sb = DoArchive(theAdmissionsToArchive, archiveTo);
          // An empty report means nothing was moved, so the nothing-to-archive or nothing-to-move
          // text is shown instead.
          if (sb.Length > 0)
          {
            FormYesNo.ShowDialog(sb.ToString(), string.Format(formInitial.LocRM.GetString("strArchive"), externalMedia, archiveTo, theAdmissionsToArchive.Count));
            RefreshSDListBox();
          }
          else
          {
            if (doArchive)
            {FormYesNo.ShowDialog(string.Format(formInitial.LocRM.GetString("strNoDataToArchive"), 
            this.theArchiveDate.ToShortDateString()), externalMedia);
            }
            else
            {
              FormYesNo.ShowDialog(string.Format(formInitial.LocRM.GetString("strNoDataToMove"), 
              this.theArchiveDate.ToShortDateString()), externalMedia);
            }
          }
        }
      }
      else
      {
        FormYesNo.ShowDialog(string.Format(formInitial.LocRM.GetString("strNoDataToArchive"), 
        this.theArchiveDate.ToShortDateString()), externalMedia);
      }
    
    }


    /// <summary>
    /// Sorts both lists by the checked radio button. lbFormat is static, so it sets the text layout
    /// for every item of that type.
    /// </summary>
    private void DoSortListBoxItems()
    {
        if (this.rbID.Checked)
        {
        PatientAdmissionGroup.lbFormat = ListboxItemFormat.IDNameDate;
        SortItems(listBoxSoundSDPatients, new PatientAdmissionGroup.internalComparerID());
        PatientForListbox.lbFormat = ListboxItemFormat.IDNameDate;
        SortItems(listBoxPatients, new PatientForListbox.internalComparerID());
      }
        else if (this.rbName.Checked)
        {
        PatientAdmissionGroup.lbFormat = ListboxItemFormat.NameIDDate;
        SortItems(listBoxSoundSDPatients, new PatientAdmissionGroup.internalComparerName());
        PatientForListbox.lbFormat = ListboxItemFormat.NameIDDate;
        SortItems(listBoxPatients, new PatientForListbox.internalComparerName());
      }
        else if (this.rbDate.Checked)
        {
        PatientAdmissionGroup.lbFormat = ListboxItemFormat.DateIDName;
        SortItems(listBoxSoundSDPatients, new PatientAdmissionGroup.internalComparerDate());
        PatientForListbox.lbFormat = ListboxItemFormat.DateIDName;
        SortItems(listBoxPatients, new PatientForListbox.internalComparerDate());
      }
      listBoxSoundSDPatients.Invalidate();
      listBoxPatients.Invalidate();
    }

    /// <summary>
    /// Sorts a list box's items with the comparer (WinForms' item collection has no Sort).
    /// </summary>
    private static void SortItems(ListBox listBox, System.Collections.IComparer comparer)
    {
      // Copies the items, sorts the copy and refills the list, because the WinForms item
      // collection has no Sort of its own.
      ArrayList items = new ArrayList(listBox.Items);
      items.Sort(comparer);
      listBox.Items.Clear();
      listBox.Items.AddRange(items.ToArray());
    }

    /// <summary>
    /// Shared by the ID, name and date radio buttons.
    /// </summary>
    private void rbID_CheckedChanged(object sender, System.EventArgs e)
    {
      DoSortListBoxItems();
    }

    /// <summary>
    /// The BeginUpdate here is ended by a scan-complete handler; the device query restarts the
    /// scan.
    /// </summary>
    private void RefreshSDListBox()
    {
      this.listBoxSoundSDPatients.Items.Clear();
      listBoxSoundSDPatients.BeginUpdate();
      formInitial.ForceGetDataDevice();
    }

    /// <summary>
    /// Toggling the final-only option rescans the media and re-checks the device.
    /// </summary>
    private void cboxFinalOnly_CheckStateChanged(object sender, System.EventArgs e)
    {
      RefreshSDListBox();
      FormDatabase_GotFocus(sender, e);
    }

    /// <summary>
    /// Shared by the three media radio buttons and the archive-view checkbox. The archive view is
    /// offered only in SD mode, and Move to archive only when the SD archive view is on and the
    /// main data device is not the SD card.
    /// </summary>
    private void rbtnSDCard_CheckedChanged(object sender, System.EventArgs e)
    {
      cboxViewArchive.Visible = this.rbtnSDCard.Checked;
      this.btnArchive.Visible = !cboxViewArchive.Checked;
      this.btnMoveArchive.Visible = cboxViewArchive.Checked && this.rbtnSDCard.Checked &&
        !formInitial.PATIENT_DATA_DEVICE.Equals(formInitial.PATIENT_DATA_DEVICE_SDMEM);
      this.lblArchiveDate.Visible = btnArchive.Visible;
      FormDatabase_GotFocus(sender, e);
      cboxFinalOnly_CheckStateChanged(sender, e);
    }

    private void rbtnUSB_CheckedChanged(object sender, EventArgs e)
    {
    }

    private void btnMoveArchive_Click(object sender, EventArgs e)
    {
      CopyArchive(false);
    }

    private void FormDatabase_LocationChanged(object sender, EventArgs e)
    {
      // Re-applies the location through SetLocation whenever the form moves.
      this.SetLocation();
    }

  }
}
