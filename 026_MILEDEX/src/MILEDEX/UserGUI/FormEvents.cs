/*
 * Shows one patient's event points in a list and lets the user add, change or delete them, sending
 * each save or delete through the view controller. After a save or delete it refreshes the list,
 * sends the event list to remote and saves it to file. New and Change open an edit panel with the
 * event text, a date picker and a read-only time box; focusing the time box opens a popup with
 * hour and minute pickers and AM/PM radios. Whether FormInitial.theAMstring is empty selects
 * 24-hour or 12-hour handling throughout, and LastChangePoint decides whether OK adds a new event
 * or modifies the chosen one. When CLIA is active and the usage filter is not algorithm, OK and
 * Delete only send an authorization request instead of saving.
 */
using MILEDEX.Common.GUI;
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using MILEDEX.WinCEControls;
using MILEDEX.Common;
using MILEDEX.OSAccess;
using MILEDEX.SeriesBase;
using MILEDEX.Data;
using MILEDEX.Common.GUI.Enums;

namespace MILEDEX.UserGUI
{
	/// <summary>
	/// Summary description for Form_Events.
	/// </summary>
	public class FormEvents : FormWithTryAction, IForscusForms
	{
		private MILEDEX.WinCEControls.ColoredButton btnClose;
		private MILEDEX.WinCEControls.ColoredButton btnDelete;
		private MILEDEX.WinCEControls.TransparentPanel pnlTime;
		private MILEDEX.WinCEControls.TransparentLabel transparentLabel16;
		private MILEDEX.WinCEControls.TransparentLabel lblHour;
		internal MILEDEX.WinCEControls.SIPNumUpDown udMinutes;
		internal MILEDEX.WinCEControls.SIPNumUpDown udHours;
		private MILEDEX.WinCEControls.ColoredButton btnNew;
		private MILEDEX.WinCEControls.TransparentLabel lblTime;
		private MILEDEX.WinCEControls.TransparentPanel transparentPanel5;
		private MILEDEX.WinCEControls.TransparentLabel pnlDate;
		private MILEDEX.WinCEControls.ColoredButton btnChange;
		private MILEDEX.WinCEControls.TransparentPanel pnlChange;
		private MILEDEX.WinCEControls.TransparentLabel transparentLabel2;
		private MILEDEX.WinCEControls.ColoredButton btnOK;
		private MILEDEX.WinCEControls.ColoredButton btnCancel;
		internal MILEDEX.WinCEControls.SIPTextBox tboxText;
		/// <summary>
		/// Point being edited: btnChange sets it to the selected item and btnNew clears it.
		/// DoOkClick adds a new event when it is null and modifies this one otherwise.
		/// </summary>
		private EventPoint LastChangePoint;
		/// <summary>
		/// Identifies whose events are shown; SetPatientID reloads the list only when a different
		/// value arrives, and GetEventItems answers only for this value.
		/// </summary>
		public string patientID;
		/// <summary>
		/// Event series last fetched for patientID; DoOkClick checks that the edited point is still
		/// in it before modifying.
		/// </summary>
		private EventSeries theEvents;
		private TransparentLabel lblHeader;
		internal MILEDEX.WinCEControls.SIPTextBox tboxTime;
		private MILEDEX.WinCEControls.ListBoxOwnerDrawn lbEvents;
		private System.Windows.Forms.Panel pnlAMPM;
		internal System.Windows.Forms.RadioButton rbPM;
		internal System.Windows.Forms.RadioButton rbAM;
		private MILEDEX.WinCEControls.ColoredButton btnTimeOK;
		/// <summary>
		/// Full timestamp computed by SetTime from the date picker, hour, minutes and AM/PM choice,
		/// and used by DoOkClick as the event's new time.
		/// </summary>
		public DateTime newDateTime;
		private System.Windows.Forms.PictureBox pictureBox1;
		internal System.Windows.Forms.DateTimePicker dtPick;
		private FormInitial formInitial;

		/// <summary>
		/// Hour shown before the latest change, or -1 when there is none; udHours_ValueChanged
		/// compares against it to flip AM/PM when the hour passes between 11 and 12.
		/// </summary>
		private double LastHourValue = -1;

		public FormEvents(FormInitial f, string patID, EventPoint ep)
		{
			InitialLocation = MILEDEX.Common.CommonConstants.DialogLocation;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// formInitial must be stored before SetPatientID runs, because that method reads its
			// resources and view controller.
			formInitial = f;
			SetPatientID(patID, ep);
			formInitial.SetFormAttributes(this, 517);
			
			pnlChange.Click += new EventHandler (this.pnlChange_Click);
		}

		public void UseSIP(bool useSIP) {}

		#region Public methods
		/// <summary>
		/// Linear search by Equals; if ep is not in the list, the current selection is left as it
		/// was.
		/// </summary>
		private void SetlbEventsIndex(EventPoint ep)
		{
			for (int i=0;i<lbEvents.Items.Count;i++)
				if (lbEvents.Items[i].Equals(ep)) {
					lbEvents.SelectedIndex = i;
					return;
				}
		}
		
		public void SetPatientID(string patID, EventPoint ep)
		{
			// Only a new patient triggers a reload, so repeated calls for the same patient just
			// reselect ep. patientID starts null, so the first call with a non-null ID always
			// loads.
			if (patientID != patID) {
				patientID = patID;
				lblHeader.Text = string.Format(formInitial.LocRM.GetString("strEventFormHeader"), patID);
				theEvents = formInitial.theIViewController.GetEventSeries(new PatientIdentifier(patientID));
				lbEvents.Items.Clear();
				if (theEvents != null) {
					// Sorted before listing, so the list follows the series' sorted order; a null
					// series leaves the list empty.
					theEvents.Sort();
					foreach (EventPoint e in theEvents.theEventPoints)
						lbEvents.Items.Add(e);
				}
			}
			SetlbEventsIndex(ep);
		}

		public ArrayList GetEventItems (string patID)
		{
			// Returns a copy of the listed items, so callers cannot change the list through it;
			// any other patient ID gives null.
			if (patientID == patID)
				return new ArrayList(lbEvents.Items);
			else
				return null;
		}
		#endregion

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormEvents));
			this.lblHeader = new MILEDEX.WinCEControls.TransparentLabel();
			this.btnClose = new MILEDEX.WinCEControls.ColoredButton();
			this.btnDelete = new MILEDEX.WinCEControls.ColoredButton();
			this.btnNew = new MILEDEX.WinCEControls.ColoredButton();
			this.btnChange = new MILEDEX.WinCEControls.ColoredButton();
			this.btnOK = new MILEDEX.WinCEControls.ColoredButton();
			this.btnCancel = new MILEDEX.WinCEControls.ColoredButton();
			this.tboxText = new MILEDEX.WinCEControls.SIPTextBox();
			this.tboxTime = new MILEDEX.WinCEControls.SIPTextBox();
			this.udHours = new MILEDEX.WinCEControls.SIPNumUpDown();
			this.udMinutes = new MILEDEX.WinCEControls.SIPNumUpDown();
			this.pnlTime = new MILEDEX.WinCEControls.TransparentPanel();
			this.btnTimeOK = new MILEDEX.WinCEControls.ColoredButton();
			this.pnlAMPM = new System.Windows.Forms.Panel();
			this.rbPM = new System.Windows.Forms.RadioButton();
			this.rbAM = new System.Windows.Forms.RadioButton();
			this.transparentLabel16 = new MILEDEX.WinCEControls.TransparentLabel();
			this.lblHour = new MILEDEX.WinCEControls.TransparentLabel();
			this.lblTime = new MILEDEX.WinCEControls.TransparentLabel();
			this.transparentPanel5 = new MILEDEX.WinCEControls.TransparentPanel();
			this.dtPick = new System.Windows.Forms.DateTimePicker();
			this.pnlDate = new MILEDEX.WinCEControls.TransparentLabel();
			this.pnlChange = new MILEDEX.WinCEControls.TransparentPanel();
			this.transparentLabel2 = new MILEDEX.WinCEControls.TransparentLabel();
			this.lbEvents = new MILEDEX.WinCEControls.ListBoxOwnerDrawn();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.pnlTime.SuspendLayout();
			this.pnlAMPM.SuspendLayout();
			this.transparentPanel5.SuspendLayout();
			this.pnlChange.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// lblHeader
			// 
			this.lblHeader.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(221)), ((System.Byte)(221)), ((System.Byte)(221)));
			this.lblHeader.Blink = 0;
			resources.ApplyResources(this.lblHeader, "lblHeader");
			this.lblHeader.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			this.lblHeader.FrameColor = System.Drawing.Color.Black;
			this.lblHeader.Framed = false;
			this.lblHeader.Name = "lblHeader";
			this.lblHeader.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.lblHeader.Transparent = false;
			// 
			// btnClose
			// 
			this.btnClose.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(204)), ((System.Byte)(153)));
			this.btnClose.BackColorControl = null;
			this.btnClose.Blink = 0;
			this.btnClose.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			resources.ApplyResources(this.btnClose, "btnClose");
			this.btnClose.LastControl = null;
			this.btnClose.MultipleLines = false;
			this.btnClose.Name = "btnClose";
			this.btnClose.NextControl = this.btnDelete;
			this.btnClose.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnClose.NormalImage")));
			this.btnClose.PressedImage = ((System.Drawing.Image)(resources.GetObject("btnClose.PressedImage")));
			this.btnClose.RepeatKey = false;
			this.btnClose.TabStop = false;
			this.btnClose.Transparent = true;
			this.btnClose.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			this.btnClose.GotFocus += new System.EventHandler(this.CloseTimePanel);
			// 
			// btnDelete
			// 
			this.btnDelete.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(204)), ((System.Byte)(153)));
			this.btnDelete.BackColorControl = null;
			this.btnDelete.Blink = 0;
			this.btnDelete.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			resources.ApplyResources(this.btnDelete, "btnDelete");
			this.btnDelete.LastControl = null;
			this.btnDelete.MultipleLines = false;
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.NextControl = this.btnNew;
			this.btnDelete.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnDelete.NormalImage")));
			this.btnDelete.PressedImage = ((System.Drawing.Image)(resources.GetObject("btnDelete.PressedImage")));
			this.btnDelete.RepeatKey = false;
			this.btnDelete.TabStop = false;
			this.btnDelete.Transparent = true;
			this.btnDelete.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			this.btnDelete.GotFocus += new System.EventHandler(this.CloseTimePanel);
			// 
			// btnNew
			// 
			this.btnNew.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(204)), ((System.Byte)(153)));
			this.btnNew.BackColorControl = null;
			this.btnNew.Blink = 0;
			this.btnNew.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			resources.ApplyResources(this.btnNew, "btnNew");
			this.btnNew.LastControl = null;
			this.btnNew.MultipleLines = false;
			this.btnNew.Name = "btnNew";
			this.btnNew.NextControl = this.btnChange;
			this.btnNew.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnNew.NormalImage")));
			this.btnNew.PressedImage = ((System.Drawing.Image)(resources.GetObject("btnNew.PressedImage")));
			this.btnNew.RepeatKey = false;
			this.btnNew.TabStop = false;
			this.btnNew.Transparent = true;
			this.btnNew.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
			this.btnNew.GotFocus += new System.EventHandler(this.CloseTimePanel);
			// 
			// btnChange
			// 
			this.btnChange.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(204)), ((System.Byte)(153)));
			this.btnChange.BackColorControl = null;
			this.btnChange.Blink = 0;
			this.btnChange.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			resources.ApplyResources(this.btnChange, "btnChange");
			this.btnChange.LastControl = null;
			this.btnChange.MultipleLines = false;
			this.btnChange.Name = "btnChange";
			this.btnChange.NextControl = this.btnClose;
			this.btnChange.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnChange.NormalImage")));
			this.btnChange.PressedImage = ((System.Drawing.Image)(resources.GetObject("btnChange.PressedImage")));
			this.btnChange.RepeatKey = false;
			this.btnChange.TabStop = false;
			this.btnChange.Transparent = true;
			this.btnChange.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.btnChange.Click += new System.EventHandler(this.btnChange_Click);
			this.btnChange.GotFocus += new System.EventHandler(this.CloseTimePanel);
			// 
			// btnOK
			// 
			this.btnOK.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(204)), ((System.Byte)(153)));
			this.btnOK.BackColorControl = null;
			this.btnOK.Blink = 0;
			this.btnOK.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.LastControl = null;
			this.btnOK.MultipleLines = false;
			this.btnOK.Name = "btnOK";
			this.btnOK.NextControl = this.btnCancel;
			this.btnOK.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnOK.NormalImage")));
			this.btnOK.PressedImage = ((System.Drawing.Image)(resources.GetObject("btnOK.PressedImage")));
			this.btnOK.RepeatKey = false;
			this.btnOK.TabStop = false;
			this.btnOK.Transparent = true;
			this.btnOK.Type = MILEDEX.WinCEControls.KeyType.OK;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			this.btnOK.GotFocus += new System.EventHandler(this.btnOK_GotFocus);
			this.btnOK.LostFocus += new System.EventHandler(this.btnOK_LostFocus);
			// 
			// btnCancel
			// 
			this.btnCancel.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(204)), ((System.Byte)(153)));
			this.btnCancel.BackColorControl = null;
			this.btnCancel.Blink = 0;
			this.btnCancel.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.LastControl = null;
			this.btnCancel.MultipleLines = false;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.NextControl = this.tboxText;
			this.btnCancel.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.NormalImage")));
			this.btnCancel.PressedImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.PressedImage")));
			this.btnCancel.RepeatKey = false;
			this.btnCancel.TabStop = false;
			this.btnCancel.Transparent = true;
			this.btnCancel.Type = MILEDEX.WinCEControls.KeyType.Cancel;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.btnCancel.GotFocus += new System.EventHandler(this.CloseTimePanel);
			// 
			// tboxText
			// 
			this.tboxText.AcceptsTab = true;
			this.tboxText.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(248)), ((System.Byte)(248)), ((System.Byte)(248)));
			this.tboxText.DiacriticCharacters = true;
			this.tboxText.FolderProof = false;
			resources.ApplyResources(this.tboxText, "tboxText");
			this.tboxText.GreekCharacters = false;
			this.tboxText.LastControl = null;
			this.tboxText.Name = "tboxText";
			this.tboxText.NextControl = this.tboxTime;
			this.tboxText.Numeric = false;
			this.tboxText.RussianCharacters = false;
			this.tboxText.UpperCase = false;
			this.tboxText.Enter += new System.EventHandler(this.tboxText_Enter);
			this.tboxText.GotFocus += new System.EventHandler(this.tboxText_GotFocus);
			// 
			// tboxTime
			// 
			this.tboxTime.AcceptsTab = true;
			this.tboxTime.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(248)), ((System.Byte)(248)), ((System.Byte)(248)));
			this.tboxTime.DiacriticCharacters = false;
			this.tboxTime.FolderProof = false;
			resources.ApplyResources(this.tboxTime, "tboxTime");
			this.tboxTime.GreekCharacters = false;
			this.tboxTime.LastControl = null;
			this.tboxTime.Name = "tboxTime";
			this.tboxTime.NextControl = null;
			this.tboxTime.Numeric = false;
			this.tboxTime.ReadOnly = true;
			this.tboxTime.RussianCharacters = false;
			this.tboxTime.TabStop = false;
			this.tboxTime.UpperCase = false;
			this.tboxTime.Enter += new System.EventHandler(this.tboxTime_Enter);
			this.tboxTime.GotFocus += new System.EventHandler(this.tboxTime_GotFocus);
			// 
			// udHours
			// 
			this.udHours.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			resources.ApplyResources(this.udHours, "udHours");
			this.udHours.ForeColor = System.Drawing.Color.Black;
			this.udHours.Maximum = 23;
			this.udHours.MaxLength = 2;
			this.udHours.Minimum = 0;
			this.udHours.Name = "udHours";
			this.udHours.NextControl = this.udMinutes;
			this.udHours.ReadOnly = false;
			this.udHours.RollOver = true;
			this.udHours.TabStop = false;
			this.udHours.UseBitmap = true;
			this.udHours.Value = 0;
			this.udHours.ValueChanged += new System.EventHandler(this.udHours_ValueChanged);
			this.udHours.TextChanged += new System.EventHandler(this.udHours_TextChanged);
			this.udHours.Click += new System.EventHandler(this.udHours_Click);
			// 
			// udMinutes
			// 
			this.udMinutes.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			resources.ApplyResources(this.udMinutes, "udMinutes");
			this.udMinutes.ForeColor = System.Drawing.Color.Black;
			this.udMinutes.Maximum = 59;
			this.udMinutes.MaxLength = 2;
			this.udMinutes.Minimum = 0;
			this.udMinutes.Name = "udMinutes";
			this.udMinutes.NextControl = null;
			this.udMinutes.ReadOnly = false;
			this.udMinutes.RollOver = true;
			this.udMinutes.TabStop = false;
			this.udMinutes.UseBitmap = true;
			this.udMinutes.Value = 0;
			this.udMinutes.ValueChanged += new System.EventHandler(this.TimeChanged);
			this.udMinutes.TextChanged += new System.EventHandler(this.udHours_TextChanged);
            // 
            // pnlTime
            // 
            this.pnlTime.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			this.pnlTime.Controls.Add(this.btnTimeOK);
			this.pnlTime.Controls.Add(this.pnlAMPM);
			this.pnlTime.Controls.Add(this.transparentLabel16);
			this.pnlTime.Controls.Add(this.lblHour);
			this.pnlTime.Controls.Add(this.udMinutes);
			this.pnlTime.Controls.Add(this.udHours);
			this.pnlTime.Frame = MILEDEX.WinCEControls.FrameType.Box;
			this.pnlTime.Framed = true;
			resources.ApplyResources(this.pnlTime, "pnlTime");
			this.pnlTime.Name = "pnlTime";
			this.pnlTime.PenColor = System.Drawing.Color.Black;
			this.pnlTime.Transparent = false;
			this.pnlTime.GotFocus += new System.EventHandler(this.pnlTime_GotFocus);

			// 
			// btnTimeOK
			// 
			this.btnTimeOK.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(204)), ((System.Byte)(153)));
			this.btnTimeOK.BackColorControl = null;
			this.btnTimeOK.Blink = 0;
			this.btnTimeOK.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			resources.ApplyResources(this.btnTimeOK, "btnTimeOK");
			this.btnTimeOK.LastControl = null;
			this.btnTimeOK.MultipleLines = false;
			this.btnTimeOK.Name = "btnTimeOK";
			this.btnTimeOK.NextControl = this.btnCancel;
			this.btnTimeOK.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnTimeOK.NormalImage")));
			this.btnTimeOK.PressedImage = ((System.Drawing.Image)(resources.GetObject("btnTimeOK.PressedImage")));
			this.btnTimeOK.RepeatKey = false;
			this.btnTimeOK.TabStop = false;
			this.btnTimeOK.Transparent = true;
			this.btnTimeOK.Type = MILEDEX.WinCEControls.KeyType.OK;
			this.btnTimeOK.Click += new System.EventHandler(this.btnTimeOK_Click);
			// 
			// pnlAMPM
			// 
			this.pnlAMPM.BackColor = System.Drawing.Color.Gray;
			this.pnlAMPM.Controls.Add(this.rbPM);
			this.pnlAMPM.Controls.Add(this.rbAM);
			resources.ApplyResources(this.pnlAMPM, "pnlAMPM");
			this.pnlAMPM.Name = "pnlAMPM";
			// 
			// rbPM
			// 
			resources.ApplyResources(this.rbPM, "rbPM");
			this.rbPM.Name = "rbPM";
			// 
			// rbAM
			// 
			this.rbAM.Checked = true;
			resources.ApplyResources(this.rbAM, "rbAM");
			this.rbAM.Name = "rbAM";
			this.rbAM.TabStop = true;
			// 
			// transparentLabel16
			// 
			this.transparentLabel16.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			this.transparentLabel16.Blink = 0;
			resources.ApplyResources(this.transparentLabel16, "transparentLabel16");
			this.transparentLabel16.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(221)), ((System.Byte)(221)), ((System.Byte)(221)));
			this.transparentLabel16.FrameColor = System.Drawing.Color.Black;
			this.transparentLabel16.Framed = false;
			this.transparentLabel16.Name = "transparentLabel16";
			this.transparentLabel16.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.transparentLabel16.Transparent = true;
			// 
			// lblHour
			// 
			this.lblHour.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			this.lblHour.Blink = 0;
			resources.ApplyResources(this.lblHour, "lblHour");
			this.lblHour.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(221)), ((System.Byte)(221)), ((System.Byte)(221)));
			this.lblHour.FrameColor = System.Drawing.Color.Black;
			this.lblHour.Framed = false;
			this.lblHour.Name = "lblHour";
			this.lblHour.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.lblHour.Transparent = true;
			// 
			// lblTime
			// 
			this.lblTime.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(248)), ((System.Byte)(248)), ((System.Byte)(248)));
			this.lblTime.Blink = 0;
			resources.ApplyResources(this.lblTime, "lblTime");
			this.lblTime.FrameColor = System.Drawing.Color.Black;
			this.lblTime.Framed = false;
			this.lblTime.Name = "lblTime";
			this.lblTime.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.lblTime.Transparent = false;
			// 
			// transparentPanel5
			// 
			this.transparentPanel5.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(248)), ((System.Byte)(248)), ((System.Byte)(248)));
			this.transparentPanel5.Controls.Add(this.dtPick);
			this.transparentPanel5.Controls.Add(this.pnlDate);
			this.transparentPanel5.Frame = MILEDEX.WinCEControls.FrameType.None;
			this.transparentPanel5.Framed = false;
			resources.ApplyResources(this.transparentPanel5, "transparentPanel5");
			this.transparentPanel5.Name = "transparentPanel5";
			this.transparentPanel5.PenColor = System.Drawing.Color.Black;
			this.transparentPanel5.Transparent = false;
			// 
			// dtPick
			// 
			resources.ApplyResources(this.dtPick, "dtPick");
			this.dtPick.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtPick.MaxDate = new System.DateTime(2109, 8, 12, 0, 0, 0, 0);
			this.dtPick.MinDate = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
			this.dtPick.Name = "dtPick";
            this.dtPick.GotFocus += new EventHandler(this.CloseTimePanel);
			// 
			// pnlDate
			// 
			this.pnlDate.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(248)), ((System.Byte)(248)), ((System.Byte)(248)));
			this.pnlDate.Blink = 0;
			resources.ApplyResources(this.pnlDate, "pnlDate");
			this.pnlDate.FrameColor = System.Drawing.Color.Black;
			this.pnlDate.Framed = false;
			this.pnlDate.Name = "pnlDate";
			this.pnlDate.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.pnlDate.Transparent = false;
			this.pnlDate.Click += new System.EventHandler(this.pnlDate_Click);
			// 
			// pnlChange
			// 
			this.pnlChange.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(248)), ((System.Byte)(248)), ((System.Byte)(248)));
			this.pnlChange.Controls.Add(this.tboxTime);
			this.pnlChange.Controls.Add(this.btnCancel);
			this.pnlChange.Controls.Add(this.btnOK);
			this.pnlChange.Controls.Add(this.tboxText);
			this.pnlChange.Controls.Add(this.transparentLabel2);
			this.pnlChange.Controls.Add(this.transparentPanel5);
			this.pnlChange.Controls.Add(this.lblTime);
			this.pnlChange.Frame = MILEDEX.WinCEControls.FrameType.None;
			this.pnlChange.Framed = false;
			resources.ApplyResources(this.pnlChange, "pnlChange");
			this.pnlChange.Name = "pnlChange";
			this.pnlChange.PenColor = System.Drawing.Color.Black;
			this.pnlChange.Transparent = false;
			// 
			// transparentLabel2
			// 
			this.transparentLabel2.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(248)), ((System.Byte)(248)), ((System.Byte)(248)));
			this.transparentLabel2.Blink = 0;
			resources.ApplyResources(this.transparentLabel2, "transparentLabel2");
			this.transparentLabel2.FrameColor = System.Drawing.Color.Black;
			this.transparentLabel2.Framed = false;
			this.transparentLabel2.Name = "transparentLabel2";
			this.transparentLabel2.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.transparentLabel2.Transparent = false;
			// 
			// lbEvents
			// 
			this.lbEvents.BackColor = System.Drawing.Color.White;
			this.lbEvents.BorderColor = System.Drawing.Color.Black;
			this.lbEvents.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.lbEvents, "lbEvents");
			this.lbEvents.ForeColor = System.Drawing.Color.Black;
			this.lbEvents.Indicator = MILEDEX.WinCEControls.IndicatorEnum.None;
			this.lbEvents.InhibitIndexChangeDelegate = false;
			this.lbEvents.LoosingFocus = false;
			this.lbEvents.MarkedIndex = -1;
			this.lbEvents.MaxShownItems = 11;
			this.lbEvents.Name = "lbEvents";
			this.lbEvents.OriginalWidth = 568;
			this.lbEvents.SelectedIndex = -1;
			this.lbEvents.Silent = false;
			this.lbEvents.TabStop = false;
			this.lbEvents.GotFocus += new System.EventHandler(this.CloseTimePanel);
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// FormEvents
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(221)), ((System.Byte)(221)), ((System.Byte)(221)));
			resources.ApplyResources(this, "$this");
			this.ControlBox = false;
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.pnlTime);
			this.Controls.Add(this.lbEvents);
			this.Controls.Add(this.btnChange);
			this.Controls.Add(this.btnNew);
			this.Controls.Add(this.btnDelete);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.lblHeader);
			this.Controls.Add(this.pnlChange);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.InitialLocation = new System.Drawing.Point(7, 42);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormEvents";
			this.Load += new System.EventHandler(this.FormEvents_Load);
			this.LocationChanged += new System.EventHandler(this.FormEvents_LocationChanged);
			this.pnlTime.ResumeLayout(false);
			this.pnlAMPM.ResumeLayout(false);
			this.transparentPanel5.ResumeLayout(false);
			this.pnlChange.ResumeLayout(false);
			this.pnlChange.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void btnClose_Click(object sender, EventArgs e)
		{
			// Graphs are reset before this dialog hides and the graphs form is shown again.
			formInitial.formGraphs.SetAllGraphs (false, false);
			Hide();
			formInitial.DoShow (formInitial.formGraphs);
		}

		#region TextBox Time
		private void tboxTime_GotFocus(object sender, System.EventArgs e)
		{
			// In 12-hour mode 13–23 become 1–11 PM, 12 stays 12 PM, 0 becomes 12 AM and 1–11 stay
			// AM. Example: 18:30 gives hour 6, PM, minutes 30.
			DateTime tbTime = DateTime.Parse (tboxTime.Text);
			if (FormInitial.theAMstring == "") {
				udHours.Value = tbTime.Hour;
			} else {
				if (tbTime.Hour > 12) {
					udHours.Value = tbTime.Hour - 12;
					rbPM.Checked = true;
				} else { 
					if (tbTime.Hour == 12) {
						udHours.Value = 12;
						rbPM.Checked = true;
					} else {
						if (tbTime.Hour == 0) {
							udHours.Value = 12;
							rbAM.Checked = true;
						} else {
							udHours.Value = tbTime.Hour;
							rbAM.Checked = true;
						}
					}
				}
			}
			udMinutes.Value = tbTime.Minute;
			// The popup is raised so it covers the edit panel, and focus goes to the hour picker.
			pnlTime.Visible = true;
			pnlTime.BringToFront ();
			udHours.Focus ();
		}

		/// <summary>
		/// Wired to the GotFocus of the list, the main buttons, OK, Cancel and the date picker, so
		/// moving focus anywhere else closes the time popup without applying it.
		/// </summary>
		private void CloseTimePanel(object sender, System.EventArgs e) 
		{
			if (pnlTime.Visible) {
				pnlTime.Hide ();
			}
		}

		private void pnlTime_GotFocus(object sender, System.EventArgs e)
		{
		}

		#endregion

		#region Making new or changed point 
		//Making new or change this point.
		private void btnChange_Click(object sender, System.EventArgs e)
		{
			// Does nothing when no event is selected.
			if (lbEvents.SelectedIndex > -1) {
				LastChangePoint = (EventPoint) lbEvents.SelectedItem;
				tboxText.Text = LastChangePoint.EventText;
				int changeHour = LastChangePoint.Time.Hour;
				if (FormInitial.theAMstring == "") {
					udHours.Value = changeHour;
				} else {
					// 0 gives 12 AM, 12 gives 12 PM; the radio button is set after the value.
					udHours.Value = (changeHour % 12 == 0) ? 12 : changeHour % 12;
					if (changeHour >= 12) rbPM.Checked = true;
					else rbAM.Checked = true;
				}
				udMinutes.Value = LastChangePoint.Time.Minute;
				dtPick.Value = LastChangePoint.Time.Date;
			
				// Refreshes the time box text from the pickers just set, before the edit panel
				// opens.
				udHours_TextChanged (this, EventArgs.Empty);
				buttonAction (true);
			}
		}

		public void DoOkClick()
		{
			// newDateTime must be computed first, because both the add and the modify branch read
			// it.
			SetTime();				

			if (LastChangePoint == null) {
				formInitial.theIViewController.AddEvent(new PatientIdentifier(patientID), newDateTime, tboxText.Text);
				if (formInitial.CLIAIsActive == CLIAIsActive.Yes) {
					CLIA.SetLastEvent(string.Format("{0} - {1}",newDateTime,tboxText.Text), TypeOfEvent.New);
					CLIA.SendAlleLiaEvent( UserMessage.EventMsg, TypeOfEvent.New);
				}
			}
			else 
				if (theEvents.theEventPoints.IndexOf(LastChangePoint) >= 0) {
					formInitial.theIViewController.ModifyEvent (new PatientIdentifier(patientID), LastChangePoint.Time, LastChangePoint.EventText, newDateTime, tboxText.Text);
					if (formInitial.CLIAIsActive == CLIAIsActive.Yes) {
						CLIA.SetLastEvent(string.Format("{0} - {1}",newDateTime,tboxText.Text),TypeOfEvent.Change);
						CLIA.SendAlleLiaEvent( UserMessage.EventMsg, TypeOfEvent.Change);
					}
				}
			// The series is read again after the change so the list shows the controller's state.
			// EndUpdate sits in finally so the list does not stay frozen if filling throws.
			theEvents = formInitial.theIViewController.GetEventSeries(new PatientIdentifier(patientID));
			lbEvents.BeginUpdate();
			try {
				lbEvents.Items.Clear();
				foreach (EventPoint e in theEvents.theEventPoints)
					lbEvents.Items.Add(e);
			} finally {
				lbEvents.EndUpdate();
			}
			// Same steps as in DoDelete: build the patient's event list, send it to remote with
			// the admission, then save the current series to file.
			Patient patient = new Patient(patientID,
				formInitial.formPatient.GetPatientFirstName(),formInitial.formPatient.GetPatientLastName());
			string data = formInitial.theIViewController.BuildEventList(patient);
			PatientAdmission pa = formInitial.GetAdmissionFromPatientID(patient.PatientID);
			formInitial.theIViewController.SendEventsToRemote(patient,pa,data,0);
            bool autoAdd = (formInitial.formStatus.ExternalMedia.Equals (ExternalMedia.SDCard) || formInitial.formStatus.ExternalMedia.Equals (ExternalMedia.SDCard));
            formInitial.theIViewController.SavePatientEventsToFile(formInitial.theIViewController.GetEventSeries(new PatientIdentifier(patient.PatientID)), formInitial.PATIENT_DATA_DIR, patient, autoAdd);
            // Leaves edit mode, which enables the list and the main buttons again.
            buttonAction (false);
		}
		
		public void btnOK_Click(object sender, System.EventArgs e)
		{
			// The algorithm usage filter skips CLIA entirely and saves at once.
			if (formInitial.theIViewController.GetUsageFilter() == MILEDEX.ViewLibrary.Enumerations.UsageFilter.algorithm) {
				DoOkClick();
				return;
			}
			switch(formInitial.CLIAIsActive) {
				// With CLIA active, both a new and a changed event only send the same EventLog
				// authorization request; nothing is saved here.
				case CLIAIsActive.Yes:
					if (LastChangePoint == null) {
						CLIA.SendAuthorizationRequest (AuthorizeCathegory.EventLog,formInitial.formStatus.GetAnalyteCombination());
					} else {
						CLIA.SendAuthorizationRequest (AuthorizeCathegory.EventLog,formInitial.formStatus.GetAnalyteCombination());
					}
					break;
				case CLIAIsActive.No:
					DoOkClick();
					break;
				default:
					// Any other CLIA state shows a message only when IsCLIAActive reports false,
					// and nothing is saved.
					if(!formInitial.IsCLIAActive())FormYesNo.ShowDialog("CLIA not found 3");	
					break;
			}
		}
					
		#endregion 

		#region Delete Point
		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			// Nothing to delete without a selection; the user must then confirm the deletion.
			if (lbEvents.SelectedIndex < 0) return;
			if (FormYesNo.ShowDialog(formInitial.LocRM.GetString("strReallyWantToDeleteEvent"), lblHeader.Text, MessageBoxButtons.YesNo) == DialogResult.Yes) {  
				if (formInitial.theIViewController.GetUsageFilter() == MILEDEX.ViewLibrary.Enumerations.UsageFilter.algorithm) {
					DoDelete();
					return;
				}
				switch(formInitial.CLIAIsActive) {
					case CLIAIsActive.Yes:
						// With CLIA active, only a DeleteEvent authorization request is sent here.
						CLIA.SendAuthorizationRequest (AuthorizeCathegory.DeleteEvent,formInitial.formStatus.GetAnalyteCombination());
						break;
					case CLIAIsActive.No:
						DoDelete();
						break;
					default:
						if(!formInitial.IsCLIAActive())FormYesNo.ShowDialog("CLIA not found 4");
						break;
				}
			}
		}

		public void DoDelete()
		{
			// Requires a selected item, since Items[-1] would throw. The description is taken
			// before deletion so it can go to the CLIA log.
			EventPoint thePoint = (EventPoint) lbEvents.Items[lbEvents.SelectedIndex];
			string pointDesc = string.Format("{0} - {1}",thePoint.Time,thePoint.EventText);
			if (formInitial.theIViewController.DeleteEvent (new PatientIdentifier(patientID), thePoint.Time, thePoint.EventText)) {
				if (formInitial.CLIAIsActive == CLIAIsActive.Yes) {
					CLIA.SetLastEvent(pointDesc,TypeOfEvent.Delete);
					CLIA.SendAlleLiaEvent( UserMessage.EventMsg, TypeOfEvent.Delete);
				}
				// The list entry is removed only when the controller reports success; sending to
				// remote and saving to file happen either way.
				lbEvents.Items.RemoveAt (lbEvents.SelectedIndex);
			}
			Patient patient = new Patient(patientID,
				formInitial.formPatient.GetPatientFirstName(),formInitial.formPatient.GetPatientLastName());
			string data = formInitial.theIViewController.BuildEventList(patient);
			PatientAdmission pa = formInitial.GetAdmissionFromPatientID(patient.PatientID);
			formInitial.theIViewController.SendEventsToRemote(patient,pa,data,0);
			bool autoAdd = (formInitial.formStatus.ExternalMedia.Equals (ExternalMedia.SDCard) || formInitial.formStatus.ExternalMedia.Equals (ExternalMedia.SDCard));
			formInitial.theIViewController.SavePatientEventsToFile(formInitial.theIViewController.GetEventSeries(new PatientIdentifier(patient.PatientID)), formInitial.PATIENT_DATA_DIR, patient, autoAdd);
		}
		#endregion 

		#region New Event 
		private void btnNew_Click(object sender, System.EventArgs e)
		{
			// Null marks the edit as a new event for DoOkClick.
			LastChangePoint = null; 
			DateTime tbTime = DateTime.Now;
			// The date is taken before the hour is shifted for 12-hour display.
			dtPick.Value = tbTime.Date;
			if (FormInitial.theAMstring != "") {
				// Maps the clock hour to 12-hour display: 0 shows as 12 AM, 12 as 12 PM, 1–11 as
				// AM, and 13–23 minus 12 as PM. Example: 21:05 gives hour 9, PM. Neither shift
				// leaves the same day.
				switch(tbTime.Hour) { 
					case 0: 
						tbTime = tbTime.AddHours (12);
						rbAM.Checked = true;
						break;
					case 12:
						rbPM.Checked = true;
						break;
					case 1:
					case 2:
					case 3:
					case 4:
					case 5:
					case 6:
					case 7:
					case 8:
					case 9:
					case 10:
					case 11:
						rbAM.Checked = true;
						break;
					default:
						tbTime = tbTime.AddHours (-12);
						rbPM.Checked = true;
						break;
				}
			} 
			// No earlier hour value here, so setting the hour keeps the AM/PM chosen above.
			LastHourValue = -1;
			udHours.Value = tbTime.Hour;
			LastHourValue = udHours.Value;
			udMinutes.Value = tbTime.Minute;
			udHours_TextChanged (this, EventArgs.Empty);
			buttonAction (true);
			// The text is cleared after buttonAction, so the new event starts with an empty
			// description.
			tboxText.Text = "";

			tboxText.Focus ();
		}
		#endregion

		private void udHours_TextChanged(object sender, System.EventArgs e)
		{
			// The fixed date only carries the time to format. In 12-hour mode PM adds 12 to hours
			// under 12 (3 becomes 15:mm) and keeps 12 as 12:mm. AM adds hours under 12 and adds
			// none for 12, giving 00:mm. Minute text changes run this too.
			DateTime DT = new DateTime (2008, 1, 1, 0, (int)udMinutes.Value,0);
			if (FormInitial.theAMstring != "") {
				if (rbPM.Checked) {
					if (udHours.Value < 12) 
						DT = DT.AddHours (12 + udHours.Value);
					else
						DT = DT.AddHours (udHours.Value);
				} else {
					if (udHours.Value < 12) 
						DT = DT.AddHours (udHours.Value);
				}
			} else {
				DT = DT.AddHours (udHours.Value);
			}
			tboxTime.Text = DT.ToString (MyCultureInfo.ShortTimeFormat);
            tboxTime.Invalidate();
		}

		/// <summary>
		/// true enters edit mode: the edit panel is shown, the list and main buttons are disabled,
		/// and the text is selected for typing. false hides the panel and moves focus to Close.
		/// </summary>
		public void buttonAction (bool openUpToChange)
		{
			pnlChange.Visible = openUpToChange;
			lbEvents.Enabled = !openUpToChange;
			btnClose.Enabled = !openUpToChange;
			btnNew.Enabled = !openUpToChange;
			btnChange.Enabled = !openUpToChange;
			btnDelete.Enabled = !openUpToChange;
			if (openUpToChange) {
				tboxText.Focus();
				tboxText.SelectAll();
			} else
				btnClose.Focus();
		}
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			buttonAction (false);
		}

		private void lbEvents_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		}

		private void btnOK_GotFocus(object sender, System.EventArgs e)
		{
			CloseTimePanel(sender, e);
		}

		private void btnOK_LostFocus(object sender, System.EventArgs e)
		{
		}

		private void FormEvents_Load(object sender, System.EventArgs e)
		{
			// An empty AM string means 24-hour mode with hours 0–23 and a narrow popup. Otherwise
			// hours run 1–12 and the popup widens to show the AM/PM radios, labelled with the
			// culture strings.
			if (FormInitial.theAMstring == "") {
				pnlAMPM.Visible = false;
				udHours.Minimum = 0;
				udHours.Maximum = 23;
				pnlTime.Width = 244;
			} else {
				pnlAMPM.Visible = true;
				udHours.Minimum = 1;
				udHours.Maximum = 12;
				pnlTime.Width = 378;
				rbAM.Text = FormInitial.theAMstring;
				rbPM.Text = FormInitial.thePMstring;
			}
		}

		#region Times
		private void udHours_ValueChanged(object sender, System.EventArgs e)
		{
			// With roll-over on, stepping across 11 and 12 in either direction changes the half of
			// the day. 11 PM up to 12 becomes 12 AM, and 12 PM down to 11 becomes 11 AM. Steps
			// between 12 and 1 leave it unchanged.
			if (FormInitial.theAMstring != "")
			switch ((int)LastHourValue) {
				case 11: // 11 changed to 12
					if (udHours.Value == 12) 
						if (rbAM.Checked) rbPM.Checked = true;
						else rbAM.Checked = true;
					break;
				case 12: // 12 changed to 11
					if (udHours.Value == 11) 
						if (rbAM.Checked) rbPM.Checked = true;
						else rbAM.Checked = true;
					break;
			}
			// The baseline is updated before the time text is refreshed, so the next step compares
			// against this hour.
			LastHourValue = udHours.Value;
			TimeChanged (sender, e);
		}

		private void TimeChanged(object sender, System.EventArgs e)
		{
			udHours_TextChanged (sender, e);
		}
		private void SetTime()
		{
			// Hours and minutes are added to the picker's value. Example: PM, 3, 45 gives the date
			// plus 15:45; PM 12 stays 12:xx; AM 12 adds only the minutes, giving 00:xx.
			if (FormInitial.theAMstring == "") {
				newDateTime = dtPick.Value.AddHours (udHours.Value).AddMinutes (udMinutes.Value);
			} else {
				if (rbPM.Checked) {
					if (udHours.Value < 12) {
						newDateTime = dtPick.Value.AddHours (udHours.Value + 12).AddMinutes (udMinutes.Value);
					} else {
						newDateTime = dtPick.Value.AddHours (udHours.Value).AddMinutes (udMinutes.Value);
					}
				} else {
					if (udHours.Value < 12) {
						newDateTime = dtPick.Value.AddHours (udHours.Value).AddMinutes (udMinutes.Value);
					} else {
						newDateTime = dtPick.Value.AddMinutes (udMinutes.Value);
					}
				}
			}
		}
		#endregion 

		#region Form interface
		public void OnShowForm()
		{
			// Disables the status form and records this form as the last dialog shown.
			formInitial.FormStatusEnable(false);
			formInitial.SetLastDialog(DialogForm.DialogFormEvents);
		}
		public void ActivateForm() 
		{
			this.Activate ();
		}
		#endregion

		private void btnTimeOK_Click(object sender, System.EventArgs e)
		{
			// Computes newDateTime from the popup and closes it; the picker handlers already keep
			// the time box text current.
			SetTime ();
			pnlTime.Hide ();
		}

		private void SIPFocusProcessing(object sender)
		{
			// Returns at once unless the soft input panel is in use. Otherwise it copies every
			// label, value and AM/PM state of the edit panel into formInitial.formSIP, marks it as
			// serving events and shows it with the events panel in front.
			if (!RennodexParameters.UseSIP) return;
			formInitial.SIPfor = SIPforEnum.Events;

			formInitial.formSIP.transparentLabel2.Text = transparentLabel2.Text;
			formInitial.formSIP.tboxText.Text = tboxText.Text;
			formInitial.formSIP.sip.BlockInvalidInputChars = false;

			formInitial.formSIP.pnlDate.Text = pnlDate.Text;

			formInitial.formSIP.dtPick.Value = dtPick.Value;
							
			formInitial.formSIP.lblHour.Text = lblHour.Text;
			formInitial.formSIP.udHours.Text = udHours.Text;
			formInitial.formSIP.udHours.Value = udHours.Value;
							
			formInitial.formSIP.btnTimeOK.Text = btnTimeOK.Text;
							
			formInitial.formSIP.transparentLabel16.Text = transparentLabel16.Text;
			formInitial.formSIP.udMinutes.Text = udMinutes.Text;
			formInitial.formSIP.udMinutes.Value = udMinutes.Value;
							
			formInitial.formSIP.pnlAMPM.Visible = pnlAMPM.Visible;
			formInitial.formSIP.rbAM.Checked = rbAM.Checked;
			formInitial.formSIP.rbPM.Checked = rbPM.Checked;
				
			formInitial.formSIP.lblTime.Text = lblTime.Text;
			formInitial.formSIP.tboxTime.Text = tboxTime.Text;
			formInitial.formSIP.tboxTime.Enabled = true;
			
			formInitial.formSIP.lbFunc.Text = formInitial.formGraphs.btnEvent.Text;

			formInitial.formSIP.lbFunc.Visible = true;
			formInitial.formSIP.pnEvents.BringToFront();
			formInitial.formSIP.lbFunc.BringToFront();
			formInitial.formSIP.btOK.BringToFront () ;
			formInitial.formSIP.btCancel.BringToFront () ;
			formInitial.formSIP.Show();
			formInitial.formSIP.BringToFront();
			formInitial.formSIP.tboxText.SelectAll() ;
		}
	
		private void tboxText_GotFocus(object sender, System.EventArgs e)
		{
			// Closes the time popup first, then may hand editing over to formSIP.
			CloseTimePanel (sender, e);
			SIPFocusProcessing(sender);
		}

		private void pnlChange_Click(object sender, System.EventArgs e)
		{
		}
		private void EnableButtons (bool enable)
		{
			btnCancel.Enabled = enable;
			btnOK.Enabled = enable;
		}

		private void dtPick_DropDown(object sender, System.EventArgs e)
		{
			if (RennodexParameters.Sound) Sound.PlayClick();
			EnableButtons (false);
		}

		private void dtPick_CloseUp(object sender, System.EventArgs e)
		{
			if (RennodexParameters.Sound) Sound.PlayClick();
			EnableButtons (true);
		}

		private void udHours_Click(object sender, System.EventArgs e)
		{
		}

		private void pnlDate_Click(object sender, System.EventArgs e)
		{
		}

		private void FormEvents_LocationChanged(object sender, System.EventArgs e)
		{
			SetLocation();
		}

        private void tboxTime_Enter(object sender, EventArgs e)
        {
            // Entering either box runs the same handler as receiving focus.
            tboxTime_GotFocus(sender, e);
        }

        private void tboxText_Enter(object sender, EventArgs e)
        {
            tboxText_GotFocus(sender, e);
        }

	}
}
