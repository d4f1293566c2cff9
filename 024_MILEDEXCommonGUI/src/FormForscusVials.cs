/*
 * A Windows Forms screen for a rack of up to 16 vials: it draws one VialIndicator per slot and
 * lets the user mark slots, choose a sample time and edit a vial ID for the selected vial. Vial
 * state is kept in two places, the indicators and the VialStatus records of the FormStatusBar
 * singleton, and changes are reported to the IViewController. The constructor hides unused slots.
 * DoShow loads time stamps and shows the form, VialRackIsOut switches between the ejection message
 * and the vial panel, and SetVial and the click handlers change slot status. theLastVial is the
 * selected indicator that FixLabel, the time combo and the ID box act on. A one-second timer calls
 * DoClose after inactivity, and user actions restart it through ResetTimer.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using MILEDEX.WinCEControls;
using MILEDEX.Common;
using MILEDEX.ViewLibrary.Interfaces;

namespace MILEDEX.Common.GUI
{
	
	
	public class FormForscusVials : System.Windows.Forms.Form
	{
		/// <summary>
		/// Receives vial presence, analyte choices and the cancel/close rack calls, and supplies
		/// the eject request time and per-vial analysis flags.
		/// </summary>
		private ViewLibrary.Interfaces.IViewController theIViewController;
		private WinCEControls.ColoredButton coloredButtonClose;
		private System.Windows.Forms.ImageList imageList1;
		private WinCEControls.VialIndicator vialIndicator1;
		private WinCEControls.VialIndicator vialIndicator2;
		private WinCEControls.VialIndicator vialIndicator3;
		private WinCEControls.VialIndicator vialIndicator4;
		private WinCEControls.TransparentLabel transparentLabelHeading;
		private WinCEControls.TransparentLabel transparentLabelEjection;
		private System.Windows.Forms.Panel panelVials;
		private WinCEControls.ColoredButton coloredButtonCancel;
		private WinCEControls.ComboBoxSound comboBoxSoundNewSampleTime;
		/// <summary>
		/// Eject request time read on every GotFocus; SetVial stamps it on vials marked empty.
		/// </summary>
		private System.DateTime sampleTime;
		/// <summary>
		/// Newest entry of the time combo; FillSampleTimeCombo builds the list backwards from it
		/// and AcceptNewSampleTime replaces it with the current selection.
		/// </summary>
		private System.DateTime newSampleTime;
		/// <summary>
		/// Last time passed to SetSampleTimeCombo.
		/// </summary>
		private System.DateTime sampleTimeForCombo;
		private WinCEControls.ColoredButton coloredButtonLater;
		private WinCEControls.ColoredButton coloredButtonPrevious;
		private WinCEControls.VialIndicator vialIndicator8;
		private WinCEControls.VialIndicator vialIndicator7;
		private WinCEControls.VialIndicator vialIndicator6;
		private WinCEControls.VialIndicator vialIndicator5;
		private WinCEControls.VialIndicator vialIndicator12;
		private WinCEControls.VialIndicator vialIndicator11;
		private WinCEControls.VialIndicator vialIndicator10;
		private WinCEControls.VialIndicator vialIndicator9;
		private WinCEControls.VialIndicator vialIndicator16;
		private WinCEControls.VialIndicator vialIndicator15;
		private WinCEControls.VialIndicator vialIndicator14;
		private WinCEControls.VialIndicator vialIndicator13;
		// Used to write vial indicator lines
		int lineStartX;
		/// <summary>
		/// When lineStartY equals lineEndY, panelVials_Paint draws nothing; FixLabel sets them
		/// equal to hide both connector lines.
		/// </summary>
		int lineStartY;
		int bottomLineStartY;
		int lineEndX;
		int lineEndY;
		int bottomLineEndY;
		private WinCEControls.TransparentPanel panelTime;
		private WinCEControls.TransparentPanel panelCatheterName;
		private System.Windows.Forms.Label labelCatheterName;

		/// <summary>
		/// Measured in seconds by vialTimer_Tick, so the form closes after 6000 s (100 minutes)
		/// without a ResetTimer call.
		/// </summary>
		private const int CLOSE_AFTER_INACTIVITY_TIME_IN_SECONDS = 6000;
		
		/// <summary>
		/// Selected indicator; null until a vial is clicked or SetVial runs with setStatus. The
		/// combo and ID-box handlers do nothing while it is null.
		/// </summary>
		VialIndicator theLastVial;
		private WinCEControls.SIPTextBox tbVialID;
		private WinCEControls.ColoredButton btnSelectAnalytes;
		private WinCEControls.TransparentLabel labelVialID;
		private WinCEControls.TransparentLabel lblVial1;
		private WinCEControls.TransparentLabel lblVial2;
		private WinCEControls.TransparentLabel lblVial3;
		private WinCEControls.TransparentLabel lblVial4;
		private WinCEControls.TransparentLabel lblVial5;
		private WinCEControls.TransparentLabel lblVial6;
		private WinCEControls.TransparentLabel lblVial7;
		private WinCEControls.TransparentLabel lblVial8;
		private WinCEControls.TransparentLabel lblVial9;
		private WinCEControls.TransparentLabel lblVial10;
		private WinCEControls.TransparentLabel lblVial11;
		private WinCEControls.TransparentLabel lblVial12;
		private WinCEControls.TransparentLabel lblVial13;
		private WinCEControls.TransparentLabel lblVial14;
		private WinCEControls.TransparentLabel lblVial15;
		private WinCEControls.TransparentLabel lblVial16;
		private System.ComponentModel.IContainer components;
		CommonGui theCommonGui;
		public bool formIsActive;
		
		/// <summary>
		/// Shows the first visCounter controls and hides the rest. visCounter is a value copy, so
		/// the caller's count is unchanged.
		/// </summary>
		void SetVisibleHelper(Control[] controls, int visCounter)
		{
			foreach (Control c in controls)
			{
				// Decrementing before the test makes the k-th control (1-based) visible exactly
				// when k <= visCounter. Example: noOfVials 3 gives 6, so indicators and labels 1
				// to 3 stay visible and 4 to 16 are hidden.
				visCounter--;
				c.Visible = (visCounter >= 0);
			}
		}
		
		public FormForscusVials(IViewController anIViewController, int noOfVials)
		{
			InitializeComponent();
			
			theIViewController = anIViewController;
			// CommonGui supplies the localized strings used by SetHeader and
			// cbSelectAnalytes_Click.
			theCommonGui = CommonGui.GetUniqueInstance(theIViewController);
			
			// The tick only checks elapsed time against timerTime, so this interval sets how
			// precise the timeout is, not how long it is.
			vialTimer.Interval = 1000;
			vialTimer.Tick += new EventHandler(vialTimer_Tick);
			
			// Uses the property, not the field, so the panel, labels and buttons start in the
			// ejection layout. ResetTimer is skipped because the form is not yet visible.
			VialRackIsOut = false;
			
			this.panelVials.Click += new EventHandler(panelVials_Click);
			this.comboBoxSoundNewSampleTime.MouseMove += new System.Windows.Forms.MouseEventHandler(this.comboBoxSoundNewSampleTime_MouseMove);	
			// Paint draws the connector lines whose end points FixLabel computes.
			this.panelVials.Paint += new PaintEventHandler(panelVials_Paint);		
			
			// Disable the correct number of vial icons
			SetVisibleHelper(new Control[] {
			                              	vialIndicator1, lblVial1,
			                              	vialIndicator2, lblVial2,
			                              	vialIndicator3, lblVial3,
			                              	vialIndicator4, lblVial4,
			                              	vialIndicator5, lblVial5,
			                              	vialIndicator6, lblVial6,
			                              	vialIndicator7, lblVial7,
			                              	vialIndicator8, lblVial8,
			                              	vialIndicator9, lblVial9,
			                              	vialIndicator10, lblVial10,
			                              	vialIndicator11, lblVial11,
			                              	vialIndicator12, lblVial12,
			                              	vialIndicator13, lblVial13,
			                              	vialIndicator14, lblVial14,
			                              	vialIndicator15, lblVial15,
			                              	vialIndicator16, lblVial16
			                              }
			                 , noOfVials * 2);
		}
		
		/// <summary>
		/// Field initializers run before the constructor body, so the timer exists when the
		/// constructor sets its interval.
		/// </summary>
		private Timer vialTimer = new Timer();
		/// <summary>
		/// Time of the last user activity; vialTimer_Tick measures inactivity from here.
		/// </summary>
		private DateTime timerTime = DateTime.Now;
		
		private bool _vialRackIsOut;

		/// <summary>
		/// True shows the vial panel, heading and Close button; false shows the ejection label and
		/// Cancel. Both buttons sit at the same spot and run the same close handler. The inactivity
		/// timer restarts only when set true while the form is visible.
		/// </summary>
		public bool VialRackIsOut
		{
			get {
				return _vialRackIsOut;
			}
			set {
				_vialRackIsOut = value;
				this.panelVials.Visible = value;
				this.transparentLabelEjection.Visible = !value;
				this.transparentLabelHeading.Visible = value;
				this.coloredButtonCancel.Visible = !value;
				this.coloredButtonClose.Visible = value;
				if (value && this.Visible)
				{
					ResetTimer();
				}
			}
		}

        /// <summary>
        /// Maps a 1-based slot number to its indicator and returns null outside 1 to 16. SetVial
        /// and SetVialPatientPosition test for null, SetupVials throws, and SetCatheter uses the
        /// result directly, so it needs a number in range.
        /// </summary>
        public VialIndicator FindIndicator(int vial)
		{
			switch (vial)
			{
				case 1:
					return vialIndicator1;
				case 2:
					return vialIndicator2;
				case 3:
					return vialIndicator3;
				case 4:
					return vialIndicator4;
				case 5:
					return vialIndicator5;
				case 6:
					return vialIndicator6;
				case 7:
					return vialIndicator7;
				case 8:
					return vialIndicator8;
				case 9:
					return vialIndicator9;
				case 10:
					return vialIndicator10;
				case 11:
					return vialIndicator11;
				case 12:
					return vialIndicator12;
				case 13:
					return vialIndicator13;
				case 14:
					return vialIndicator14;
				case 15:
					return vialIndicator15;
				case 16:
					return vialIndicator16;
				default:
					return null;
			}
		}
		
		
		/// <summary>
		/// Shows the rack for position 0.
		/// </summary>
		public void DoShow()
		{
			DoShow(0);
		}
		
		/// <summary>
		/// For every slot below MaxVials it sets the vial type from the configured setting. Slots
		/// whose stored Position equals position get a time: empty slots take the eject request
		/// time, which is also written back to their VialStatus, and others keep their stored time.
		/// It then disables the status bar indicators, hides the detail panels and shows the form.
		/// </summary>
		public void DoShow(int position)
		{
			VialIndicator indicator;
			for (int i = 0; i < FormStatusBar.GetUniqueInstance().MaxVials; i++) {
				indicator = FindIndicator(i + 1);
				if (indicator != null)
				{
					VialStatus vStat = FormStatusBar.GetUniqueInstance().FindVialStatus(i + 1);
					// A string matching none of the cases leaves the indicator's current type.
					switch (RennodexParameters.MicrovialType)
					{
						case "MicroVial":
							indicator.MicroVialType = VialTypeEnum.Microvial;
							break;
						case "Chromacol":
							indicator.MicroVialType = VialTypeEnum.Chromacol;
							break;
						case "ETH":
							indicator.MicroVialType = VialTypeEnum.ETH;
							break;
					}
					
					// vStat is used without a null check, so every slot below MaxVials needs a
					// VialStatus.
					if (vStat.Position == position)
					{
						if (vStat.Status == VialStatusEnum.Empty)
						{
							indicator.VialDateTime = theIViewController.GetVialRackEjectRequestTime();
							vStat.VialDateTime = indicator.VialDateTime;
						}
						else
						{
							indicator.VialDateTime = vStat.VialDateTime;
						}
					}
				}
			}
			
			formIsActive = true;
			FormStatusBar.GetUniqueInstance().EnableReagentAndVialIndicators(false);
			
			// With null, FixLabel hides both detail panels and collapses the connector lines
			// before the form appears.
			FixLabel(null, false);
			
			this.Show();
			
			// Make vials non editable after the Show() call due to constructor issue.
			foreach (Control c in panelVials.Controls)
				if (c is VialIndicator)
				{
					VialIndicator vi = (VialIndicator) c;
					vi.Editable = false;
				}
				
			// Sets the default visibility; FixLabel later hides the box for vials whose patient
			// position is outside 1 to 10.
			tbVialID.Visible = RennodexParameters.UseVialID;
			
		}
		
		/// <summary>
		/// Starts a new inactivity window and re-enables the timer after DoClose or the tick
		/// handler stopped it.
		/// </summary>
		public void ResetTimer()
		{
			timerTime = DateTime.Now;
			vialTimer.Enabled = true;
		}
		
		bool IsAnyVialPresent()
		{
			for (int i = 1; i <= FormStatusBar.GetUniqueInstance().MaxVials; i++)
			{
				if (FormStatusBar.GetUniqueInstance().GetVialStatus(i) != VialStatusEnum.Empty) return false;
			}
			return true;
		}
		
		public void SetVialIDTextBox(string aVialID)
		{
			tbVialID.Text = aVialID;
		}
		
		/// <summary>
		/// Linear search using TimeItem.Equals, which needs an exact DateTime match including
		/// seconds; no match leaves the selection as it was. A change of index raises
		/// SelectedIndexChanged, which writes the time back to theLastVial and its VialStatus.
		/// </summary>
		public void SetSampleTimeCombo(DateTime aTime)
		{
			sampleTimeForCombo = aTime;
			TimeItem newTimeItem = new TimeItem(sampleTimeForCombo);
			
			for (int i = 0; i < comboBoxSoundNewSampleTime.Items.Count; i++)
			{
				if (((TimeItem) comboBoxSoundNewSampleTime.Items[i]).Equals(newTimeItem))
				{
					comboBoxSoundNewSampleTime.SelectedIndex = i;
					return;
				}
			}
		}
		
		/// <summary>
		/// Ignored unless the rack is out and the form is visible. With setStatus the change is
		/// also written to FormStatusBar and the vial becomes theLastVial.
		/// </summary>
		public void SetVial(int vial, bool isEmpty, bool setStatus)
		{
			if (!VialRackIsOut) return;
			if (!this.Visible) return;
			
			if (this.Visible && !this.transparentLabelEjection.Visible)
				ResetTimer();
				
			VialIndicator thisVial = FindIndicator(vial);
			if (thisVial == null)
				return;

			if (setStatus)
				theLastVial = FindIndicator(vial);
				
			// An emptied vial is stamped with sampleTime. FixLabel with show false hides the
			// detail panels and collapses the lines.
			if (isEmpty)
			{
				thisVial.Status = VialStatusEnum.Empty;
				thisVial.VialDateTime = this.sampleTime;
				
				FixLabel(thisVial, false); // if it should be hidden, do so
				
				if (setStatus)
				{
					FormStatusBar.GetUniqueInstance().SetVialStatus(vial, VialStatusEnum.Empty);
					FormStatusBar.GetUniqueInstance().FindVialStatus(vial).VialDateTime = this.sampleTime;
					thisVial.Editable = false;
				}
				
				Sound.PlayClick();
			}
			else
			{
				// IsAvailable is cleared by SetupVialsFromStatus for slots of another patient
				// position; such slots become NotAvailable and play the question sound.
				if (thisVial.IsAvailable)
				{
					// AnalyzedVials is indexed by vial-1, so its array must cover this slot.
					// Analysing is shown only for display updates (setStatus false); a
					// status-writing update takes the Vial branch.
					if (theIViewController.AnalyzedVials(true)[vial-1] && !setStatus)
					{
						thisVial.Status = VialStatusEnum.Analysing;
						if (setStatus)
							FormStatusBar.GetUniqueInstance().SetVialStatus(vial, VialStatusEnum.Analysing);
					}
					else
					{
						thisVial.Status = VialStatusEnum.Vial;
						if (setStatus)
						{
							FormStatusBar.GetUniqueInstance().SetVialStatus(vial, VialStatusEnum.Vial);
							thisVial.Editable = true;
							// Order matters: the combo is aligned to the vial's stored time first,
							// then the ID is replaced, and FixLabel copies that ID into tbVialID.
							SetSampleTimeCombo(thisVial.VialDateTime);
							// generate new vial id
							thisVial.VialID = SetNewVialID(thisVial.VialNr);
							// Set the label to show the correct values..
							FixLabel(thisVial, true);
							CheckBlockedAnalytes(vial);
							// Fill textbox to get focus...
							SetVialIDTextBox(thisVial.VialID);
						}
					}
					
					Sound.PlayClick();
				}
				else
				{
					thisVial.Status = VialStatusEnum.NotAvailable;
					if (setStatus)
						FormStatusBar.GetUniqueInstance().SetVialStatus(vial, VialStatusEnum.NotAvailable);
					Sound.PlayQuestion();
				}
			}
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormForscusVials));
			transparentLabelHeading = new MILEDEX.WinCEControls.TransparentLabel();
			coloredButtonClose = new MILEDEX.WinCEControls.ColoredButton();
			labelCatheterName = new System.Windows.Forms.Label();
			imageList1 = new System.Windows.Forms.ImageList(this.components);
			vialIndicator1 = new MILEDEX.WinCEControls.VialIndicator();
			vialIndicator2 = new MILEDEX.WinCEControls.VialIndicator();
			vialIndicator3 = new MILEDEX.WinCEControls.VialIndicator();
			vialIndicator4 = new MILEDEX.WinCEControls.VialIndicator();
			transparentLabelEjection = new MILEDEX.WinCEControls.TransparentLabel();
			panelVials = new System.Windows.Forms.Panel();
			this.lblVial1 = new MILEDEX.WinCEControls.TransparentLabel();
			this.lblVial2 = new MILEDEX.WinCEControls.TransparentLabel();
			this.lblVial3 = new MILEDEX.WinCEControls.TransparentLabel();
			this.lblVial4 = new MILEDEX.WinCEControls.TransparentLabel();
			this.lblVial5 = new MILEDEX.WinCEControls.TransparentLabel();
			this.lblVial6 = new MILEDEX.WinCEControls.TransparentLabel();
			this.lblVial7 = new MILEDEX.WinCEControls.TransparentLabel();
			this.lblVial8 = new MILEDEX.WinCEControls.TransparentLabel();
			this.lblVial9 = new MILEDEX.WinCEControls.TransparentLabel();
			this.lblVial10 = new MILEDEX.WinCEControls.TransparentLabel();
			this.lblVial11 = new MILEDEX.WinCEControls.TransparentLabel();
			this.lblVial12 = new MILEDEX.WinCEControls.TransparentLabel();
			this.lblVial13 = new MILEDEX.WinCEControls.TransparentLabel();
			this.lblVial14 = new MILEDEX.WinCEControls.TransparentLabel();
			this.lblVial15 = new MILEDEX.WinCEControls.TransparentLabel();
			this.lblVial16 = new MILEDEX.WinCEControls.TransparentLabel();
			panelCatheterName = new MILEDEX.WinCEControls.TransparentPanel();
			panelTime = new MILEDEX.WinCEControls.TransparentPanel();
			btnSelectAnalytes = new MILEDEX.WinCEControls.ColoredButton();
			labelVialID = new MILEDEX.WinCEControls.TransparentLabel();
			tbVialID = new MILEDEX.WinCEControls.SIPTextBox();
			coloredButtonLater = new MILEDEX.WinCEControls.ColoredButton();
			comboBoxSoundNewSampleTime = new MILEDEX.WinCEControls.ComboBoxSound();
			coloredButtonPrevious = new MILEDEX.WinCEControls.ColoredButton();
			vialIndicator16 = new MILEDEX.WinCEControls.VialIndicator();
			vialIndicator15 = new MILEDEX.WinCEControls.VialIndicator();
			vialIndicator14 = new MILEDEX.WinCEControls.VialIndicator();
			vialIndicator13 = new MILEDEX.WinCEControls.VialIndicator();
			vialIndicator12 = new MILEDEX.WinCEControls.VialIndicator();
			vialIndicator11 = new MILEDEX.WinCEControls.VialIndicator();
			vialIndicator10 = new MILEDEX.WinCEControls.VialIndicator();
			vialIndicator9 = new MILEDEX.WinCEControls.VialIndicator();
			vialIndicator8 = new MILEDEX.WinCEControls.VialIndicator();
			vialIndicator7 = new MILEDEX.WinCEControls.VialIndicator();
			vialIndicator6 = new MILEDEX.WinCEControls.VialIndicator();
			vialIndicator5 = new MILEDEX.WinCEControls.VialIndicator();
			coloredButtonCancel = new MILEDEX.WinCEControls.ColoredButton();
			this.panelVials.SuspendLayout();
			this.panelCatheterName.SuspendLayout();
			this.panelTime.SuspendLayout();
			SuspendLayout();
			// 
			// transparentLabelHeading
			// 
			this.transparentLabelHeading.BackColor = System.Drawing.Color.FromArgb(((byte)(152)), ((byte)(192)), ((byte)(224)));
			this.transparentLabelHeading.Blink = 0;
			this.transparentLabelHeading.Font = new System.Drawing.Font("Arial", 15.75F);
			this.transparentLabelHeading.FrameColor = System.Drawing.Color.Black;
			this.transparentLabelHeading.Framed = false;
			this.transparentLabelHeading.Location = new System.Drawing.Point(64, 8);
			this.transparentLabelHeading.Name = "transparentLabelHeading";
			this.transparentLabelHeading.Size = new System.Drawing.Size(584, 40);
			this.transparentLabelHeading.TabIndex = 3;
			this.transparentLabelHeading.Text = "Place new vials in holder";
			this.transparentLabelHeading.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.transparentLabelHeading.Transparent = false;
			// 
			// coloredButtonClose
			// 
			this.coloredButtonClose.BackColor = System.Drawing.Color.FromArgb(((byte)(153)), ((byte)(204)), ((byte)(153)));
			this.coloredButtonClose.BackColorControl = null;
			this.coloredButtonClose.Blink = 0;
			this.coloredButtonClose.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.coloredButtonClose.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Bold);
			this.coloredButtonClose.LastControl = null;
			this.coloredButtonClose.Location = new System.Drawing.Point(302, 404);
			this.coloredButtonClose.MultipleLines = false;
			this.coloredButtonClose.Name = "coloredButtonClose";
			this.coloredButtonClose.NextControl = null;
			this.coloredButtonClose.NormalImage = null;
			this.coloredButtonClose.PressedImage = null;
			this.coloredButtonClose.RepeatKey = false;
			this.coloredButtonClose.Size = new System.Drawing.Size(120, 48);
			this.coloredButtonClose.TabIndex = 2;
			this.coloredButtonClose.Text = "Close";
			this.coloredButtonClose.Transparent = false;
			this.coloredButtonClose.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.coloredButtonClose.Click += new System.EventHandler(this.coloredButtonClose_Click);
			// 
			// labelCatheterName
			// 
			this.labelCatheterName.Font = new System.Drawing.Font("Arial", 15.75F);
			this.labelCatheterName.Location = new System.Drawing.Point(1, 1);
			this.labelCatheterName.Name = "labelCatheterName";
			this.labelCatheterName.Size = new System.Drawing.Size(144, 32);
			this.labelCatheterName.TabIndex = 0;
			this.labelCatheterName.Text = "CNS Worse";
			this.labelCatheterName.TextAlign = System.Drawing.ContentAlignment.TopCenter;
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
			// vialIndicator1
			// 
			this.vialIndicator1.BackColor = System.Drawing.Color.LightBlue;
			this.vialIndicator1.BatchVial = false;
			this.vialIndicator1.Dimmed = false;
			this.vialIndicator1.Editable = false;
			this.vialIndicator1.ForeColor = System.Drawing.Color.Black;
			this.vialIndicator1.Framed = true;
			this.vialIndicator1.imageList = this.imageList1;
			this.vialIndicator1.IsAvailable = true;
			this.vialIndicator1.Location = new System.Drawing.Point(24, 56);
			this.vialIndicator1.MicroVialType = MILEDEX.WinCEControls.VialTypeEnum.Microvial;
			this.vialIndicator1.Name = "vialIndicator1";
			this.vialIndicator1.PatientColor = System.Drawing.Color.White;
			this.vialIndicator1.PatientPosition = 0;
			this.vialIndicator1.Silent = true;
			this.vialIndicator1.Size = new System.Drawing.Size(32, 128);
			this.vialIndicator1.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
			this.vialIndicator1.TabIndex = 33;
			this.vialIndicator1.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
			this.vialIndicator1.VialID = "";
			this.vialIndicator1.VialNr = 1;
			this.vialIndicator1.MyClick += new System.EventHandler(this.vialIndicator1_Click);
			// 
			// vialIndicator2
			// 
			this.vialIndicator2.BackColor = System.Drawing.Color.LightBlue;
			this.vialIndicator2.BatchVial = false;
			this.vialIndicator2.Dimmed = false;
			this.vialIndicator2.Editable = false;
			this.vialIndicator2.ForeColor = System.Drawing.Color.Black;
			this.vialIndicator2.Framed = true;
			this.vialIndicator2.imageList = this.imageList1;
			this.vialIndicator2.IsAvailable = true;
			this.vialIndicator2.Location = new System.Drawing.Point(64, 56);
			this.vialIndicator2.MicroVialType = MILEDEX.WinCEControls.VialTypeEnum.Microvial;
			this.vialIndicator2.Name = "vialIndicator2";
			this.vialIndicator2.PatientColor = System.Drawing.Color.White;
			this.vialIndicator2.PatientPosition = 0;
			this.vialIndicator2.Silent = true;
			this.vialIndicator2.Size = new System.Drawing.Size(32, 128);
			this.vialIndicator2.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
			this.vialIndicator2.TabIndex = 32;
			this.vialIndicator2.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
			this.vialIndicator2.VialID = "";
			this.vialIndicator2.VialNr = 2;
			this.vialIndicator2.MyClick += new System.EventHandler(this.vialIndicator2_Click);
			// 
			// vialIndicator3
			// 
			this.vialIndicator3.BackColor = System.Drawing.Color.LightBlue;
			this.vialIndicator3.BatchVial = false;
			this.vialIndicator3.Dimmed = false;
			this.vialIndicator3.Editable = false;
			this.vialIndicator3.ForeColor = System.Drawing.Color.Black;
			this.vialIndicator3.Framed = true;
			this.vialIndicator3.imageList = this.imageList1;
			this.vialIndicator3.IsAvailable = true;
			this.vialIndicator3.Location = new System.Drawing.Point(104, 56);
			this.vialIndicator3.MicroVialType = MILEDEX.WinCEControls.VialTypeEnum.Microvial;
			this.vialIndicator3.Name = "vialIndicator3";
			this.vialIndicator3.PatientColor = System.Drawing.Color.White;
			this.vialIndicator3.PatientPosition = 0;
			this.vialIndicator3.Silent = true;
			this.vialIndicator3.Size = new System.Drawing.Size(32, 128);
			this.vialIndicator3.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
			this.vialIndicator3.TabIndex = 31;
			this.vialIndicator3.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
			this.vialIndicator3.VialID = "";
			this.vialIndicator3.VialNr = 3;
			this.vialIndicator3.MyClick += new System.EventHandler(this.vialIndicator3_Click);
			// 
			// vialIndicator4
			// 
			this.vialIndicator4.BackColor = System.Drawing.Color.LightBlue;
			this.vialIndicator4.BatchVial = false;
			this.vialIndicator4.Dimmed = false;
			this.vialIndicator4.Editable = false;
			this.vialIndicator4.ForeColor = System.Drawing.Color.Black;
			this.vialIndicator4.Framed = true;
			this.vialIndicator4.imageList = this.imageList1;
			this.vialIndicator4.IsAvailable = true;
			this.vialIndicator4.Location = new System.Drawing.Point(144, 56);
			this.vialIndicator4.MicroVialType = MILEDEX.WinCEControls.VialTypeEnum.Microvial;
			this.vialIndicator4.Name = "vialIndicator4";
			this.vialIndicator4.PatientColor = System.Drawing.Color.White;
			this.vialIndicator4.PatientPosition = 0;
			this.vialIndicator4.Silent = true;
			this.vialIndicator4.Size = new System.Drawing.Size(32, 128);
			this.vialIndicator4.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
			this.vialIndicator4.TabIndex = 30;
			this.vialIndicator4.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
			this.vialIndicator4.VialID = "";
			this.vialIndicator4.VialNr = 4;
			this.vialIndicator4.MyClick += new System.EventHandler(this.vialIndicator4_Click);
			// 
			// transparentLabelEjection
			// 
			this.transparentLabelEjection.BackColor = System.Drawing.Color.FromArgb(((byte)(152)), ((byte)(192)), ((byte)(224)));
			this.transparentLabelEjection.Blink = 0;
			this.transparentLabelEjection.Font = new System.Drawing.Font("Arial", 15.75F);
			this.transparentLabelEjection.FrameColor = System.Drawing.Color.Black;
			this.transparentLabelEjection.Framed = false;
			this.transparentLabelEjection.Location = new System.Drawing.Point(212, 48);
			this.transparentLabelEjection.Name = "transparentLabelEjection";
			this.transparentLabelEjection.Size = new System.Drawing.Size(288, 32);
			this.transparentLabelEjection.TabIndex = 1;
			this.transparentLabelEjection.Text = "Vials will soon be ejected";
			this.transparentLabelEjection.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.transparentLabelEjection.Transparent = false;
			// 
			// panelVials
			// 
			this.panelVials.BackColor = System.Drawing.Color.FromArgb(((byte)(152)), ((byte)(192)), ((byte)(224)));
			this.panelVials.Controls.Add(this.lblVial1);
			this.panelVials.Controls.Add(this.lblVial2);
			this.panelVials.Controls.Add(this.lblVial3);
			this.panelVials.Controls.Add(this.lblVial4);
			this.panelVials.Controls.Add(this.lblVial5);
			this.panelVials.Controls.Add(this.lblVial6);
			this.panelVials.Controls.Add(this.lblVial7);
			this.panelVials.Controls.Add(this.lblVial8);
			this.panelVials.Controls.Add(this.lblVial9);
			this.panelVials.Controls.Add(this.lblVial10);
			this.panelVials.Controls.Add(this.lblVial11);
			this.panelVials.Controls.Add(this.lblVial12);
			this.panelVials.Controls.Add(this.lblVial13);
			this.panelVials.Controls.Add(this.lblVial14);
			this.panelVials.Controls.Add(this.lblVial15);
			this.panelVials.Controls.Add(this.lblVial16);
			this.panelVials.Controls.Add(panelCatheterName);
			this.panelVials.Controls.Add(panelTime);
			this.panelVials.Controls.Add(vialIndicator16);
			this.panelVials.Controls.Add(vialIndicator15);
			this.panelVials.Controls.Add(vialIndicator14);
			this.panelVials.Controls.Add(vialIndicator13);
			this.panelVials.Controls.Add(vialIndicator12);
			this.panelVials.Controls.Add(vialIndicator11);
			this.panelVials.Controls.Add(vialIndicator10);
			this.panelVials.Controls.Add(vialIndicator9);
			this.panelVials.Controls.Add(vialIndicator8);
			this.panelVials.Controls.Add(vialIndicator7);
			this.panelVials.Controls.Add(vialIndicator6);
			this.panelVials.Controls.Add(vialIndicator5);
			this.panelVials.Controls.Add(vialIndicator4);
			this.panelVials.Controls.Add(vialIndicator3);
			this.panelVials.Controls.Add(vialIndicator2);
			this.panelVials.Controls.Add(vialIndicator1);
			this.panelVials.Location = new System.Drawing.Point(0, 40);
			this.panelVials.Name = "panelVials";
			this.panelVials.Size = new System.Drawing.Size(736, 336);
			this.panelVials.TabIndex = 4;
			// 
			// lblVial1
			// 
			this.lblVial1.BackColor = System.Drawing.Color.FromArgb(((byte)(152)), ((byte)(192)), ((byte)(224)));
			this.lblVial1.Blink = 0;
			this.lblVial1.FrameColor = System.Drawing.Color.Black;
			this.lblVial1.Framed = false;
			this.lblVial1.Location = new System.Drawing.Point(32, 186);
			this.lblVial1.Name = "lblVial1";
			this.lblVial1.Size = new System.Drawing.Size(16, 16);
			this.lblVial1.TabIndex = 0;
			this.lblVial1.Text = "1";
			this.lblVial1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.lblVial1.Transparent = false;
			// 
			// lblVial2
			// 
			this.lblVial2.BackColor = System.Drawing.Color.FromArgb(((byte)(152)), ((byte)(192)), ((byte)(224)));
			this.lblVial2.Blink = 0;
			this.lblVial2.FrameColor = System.Drawing.Color.Black;
			this.lblVial2.Framed = false;
			this.lblVial2.Location = new System.Drawing.Point(72, 186);
			this.lblVial2.Name = "lblVial2";
			this.lblVial2.Size = new System.Drawing.Size(16, 16);
			this.lblVial2.TabIndex = 1;
			this.lblVial2.Text = "2";
			this.lblVial2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.lblVial2.Transparent = false;
			// 
			// lblVial3
			// 
			this.lblVial3.BackColor = System.Drawing.Color.FromArgb(((byte)(152)), ((byte)(192)), ((byte)(224)));
			this.lblVial3.Blink = 0;
			this.lblVial3.FrameColor = System.Drawing.Color.Black;
			this.lblVial3.Framed = false;
			this.lblVial3.Location = new System.Drawing.Point(112, 186);
			this.lblVial3.Name = "lblVial3";
			this.lblVial3.Size = new System.Drawing.Size(16, 16);
			this.lblVial3.TabIndex = 2;
			this.lblVial3.Text = "3";
			this.lblVial3.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.lblVial3.Transparent = false;
			// 
			// lblVial4
			// 
			this.lblVial4.BackColor = System.Drawing.Color.FromArgb(((byte)(152)), ((byte)(192)), ((byte)(224)));
			this.lblVial4.Blink = 0;
			this.lblVial4.FrameColor = System.Drawing.Color.Black;
			this.lblVial4.Framed = false;
			this.lblVial4.Location = new System.Drawing.Point(152, 186);
			this.lblVial4.Name = "lblVial4";
			this.lblVial4.Size = new System.Drawing.Size(16, 16);
			this.lblVial4.TabIndex = 3;
			this.lblVial4.Text = "4";
			this.lblVial4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.lblVial4.Transparent = false;
			// 
			// lblVial5
			// 
			this.lblVial5.BackColor = System.Drawing.Color.FromArgb(((byte)(152)), ((byte)(192)), ((byte)(224)));
			this.lblVial5.Blink = 0;
			this.lblVial5.FrameColor = System.Drawing.Color.Black;
			this.lblVial5.Framed = false;
			this.lblVial5.Location = new System.Drawing.Point(208, 186);
			this.lblVial5.Name = "lblVial5";
			this.lblVial5.Size = new System.Drawing.Size(16, 16);
			this.lblVial5.TabIndex = 4;
			this.lblVial5.Text = "5";
			this.lblVial5.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.lblVial5.Transparent = false;
			// 
			// lblVial6
			// 
			this.lblVial6.BackColor = System.Drawing.Color.FromArgb(((byte)(152)), ((byte)(192)), ((byte)(224)));
			this.lblVial6.Blink = 0;
			this.lblVial6.FrameColor = System.Drawing.Color.Black;
			this.lblVial6.Framed = false;
			this.lblVial6.Location = new System.Drawing.Point(248, 186);
			this.lblVial6.Name = "lblVial6";
			this.lblVial6.Size = new System.Drawing.Size(16, 16);
			this.lblVial6.TabIndex = 5;
			this.lblVial6.Text = "6";
			this.lblVial6.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.lblVial6.Transparent = false;
			// 
			// lblVial7
			// 
			this.lblVial7.BackColor = System.Drawing.Color.FromArgb(((byte)(152)), ((byte)(192)), ((byte)(224)));
			this.lblVial7.Blink = 0;
			this.lblVial7.FrameColor = System.Drawing.Color.Black;
			this.lblVial7.Framed = false;
			this.lblVial7.Location = new System.Drawing.Point(288, 186);
			this.lblVial7.Name = "lblVial7";
			this.lblVial7.Size = new System.Drawing.Size(16, 16);
			this.lblVial7.TabIndex = 6;
			this.lblVial7.Text = "7";
			this.lblVial7.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.lblVial7.Transparent = false;
			// 
			// lblVial8
			// 
			this.lblVial8.BackColor = System.Drawing.Color.FromArgb(((byte)(152)), ((byte)(192)), ((byte)(224)));
			this.lblVial8.Blink = 0;
			this.lblVial8.FrameColor = System.Drawing.Color.Black;
			this.lblVial8.Framed = false;
			this.lblVial8.Location = new System.Drawing.Point(328, 186);
			this.lblVial8.Name = "lblVial8";
			this.lblVial8.Size = new System.Drawing.Size(16, 16);
			this.lblVial8.TabIndex = 7;
			this.lblVial8.Text = "8";
			this.lblVial8.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.lblVial8.Transparent = false;
			// 
			// lblVial9
			// 
			this.lblVial9.BackColor = System.Drawing.Color.FromArgb(((byte)(152)), ((byte)(192)), ((byte)(224)));
			this.lblVial9.Blink = 0;
			this.lblVial9.FrameColor = System.Drawing.Color.Black;
			this.lblVial9.Framed = false;
			this.lblVial9.Location = new System.Drawing.Point(384, 186);
			this.lblVial9.Name = "lblVial9";
			this.lblVial9.Size = new System.Drawing.Size(16, 16);
			this.lblVial9.TabIndex = 8;
			this.lblVial9.Text = "9";
			this.lblVial9.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.lblVial9.Transparent = false;
			// 
			// lblVial10
			// 
			this.lblVial10.BackColor = System.Drawing.Color.FromArgb(((byte)(152)), ((byte)(192)), ((byte)(224)));
			this.lblVial10.Blink = 0;
			this.lblVial10.FrameColor = System.Drawing.Color.Black;
			this.lblVial10.Framed = false;
			this.lblVial10.Location = new System.Drawing.Point(424, 186);
			this.lblVial10.Name = "lblVial10";
			this.lblVial10.Size = new System.Drawing.Size(16, 16);
			this.lblVial10.TabIndex = 9;
			this.lblVial10.Text = "10";
			this.lblVial10.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.lblVial10.Transparent = false;
			// 
			// lblVial11
			// 
			this.lblVial11.BackColor = System.Drawing.Color.FromArgb(((byte)(152)), ((byte)(192)), ((byte)(224)));
			this.lblVial11.Blink = 0;
			this.lblVial11.FrameColor = System.Drawing.Color.Black;
			this.lblVial11.Framed = false;
			this.lblVial11.Location = new System.Drawing.Point(464, 186);
			this.lblVial11.Name = "lblVial11";
			this.lblVial11.Size = new System.Drawing.Size(16, 16);
			this.lblVial11.TabIndex = 10;
			this.lblVial11.Text = "11";
			this.lblVial11.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.lblVial11.Transparent = false;
			// 
			// lblVial12
			// 
			this.lblVial12.BackColor = System.Drawing.Color.FromArgb(((byte)(152)), ((byte)(192)), ((byte)(224)));
			this.lblVial12.Blink = 0;
			this.lblVial12.FrameColor = System.Drawing.Color.Black;
			this.lblVial12.Framed = false;
			this.lblVial12.Location = new System.Drawing.Point(504, 186);
			this.lblVial12.Name = "lblVial12";
			this.lblVial12.Size = new System.Drawing.Size(16, 16);
			this.lblVial12.TabIndex = 11;
			this.lblVial12.Text = "12";
			this.lblVial12.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.lblVial12.Transparent = false;
			// 
			// lblVial13
			// 
			this.lblVial13.BackColor = System.Drawing.Color.FromArgb(((byte)(152)), ((byte)(192)), ((byte)(224)));
			this.lblVial13.Blink = 0;
			this.lblVial13.FrameColor = System.Drawing.Color.Black;
			this.lblVial13.Framed = false;
			this.lblVial13.Location = new System.Drawing.Point(560, 186);
			this.lblVial13.Name = "lblVial13";
			this.lblVial13.Size = new System.Drawing.Size(16, 16);
			this.lblVial13.TabIndex = 12;
			this.lblVial13.Text = "13";
			this.lblVial13.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.lblVial13.Transparent = false;
			// 
			// lblVial14
			// 
			this.lblVial14.BackColor = System.Drawing.Color.FromArgb(((byte)(152)), ((byte)(192)), ((byte)(224)));
			this.lblVial14.Blink = 0;
			this.lblVial14.FrameColor = System.Drawing.Color.Black;
			this.lblVial14.Framed = false;
			this.lblVial14.Location = new System.Drawing.Point(600, 186);
			this.lblVial14.Name = "lblVial14";
			this.lblVial14.Size = new System.Drawing.Size(16, 16);
			this.lblVial14.TabIndex = 13;
			this.lblVial14.Text = "14";
			this.lblVial14.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.lblVial14.Transparent = false;
			// 
			// lblVial15
			// 
			this.lblVial15.BackColor = System.Drawing.Color.FromArgb(((byte)(152)), ((byte)(192)), ((byte)(224)));
			this.lblVial15.Blink = 0;
			this.lblVial15.FrameColor = System.Drawing.Color.Black;
			this.lblVial15.Framed = false;
			this.lblVial15.Location = new System.Drawing.Point(640, 186);
			this.lblVial15.Name = "lblVial15";
			this.lblVial15.Size = new System.Drawing.Size(16, 16);
			this.lblVial15.TabIndex = 14;
			this.lblVial15.Text = "15";
			this.lblVial15.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.lblVial15.Transparent = false;
			// 
			// lblVial16
			// 
			this.lblVial16.BackColor = System.Drawing.Color.FromArgb(((byte)(152)), ((byte)(192)), ((byte)(224)));
			this.lblVial16.Blink = 0;
			this.lblVial16.FrameColor = System.Drawing.Color.Black;
			this.lblVial16.Framed = false;
			this.lblVial16.Location = new System.Drawing.Point(680, 186);
			this.lblVial16.Name = "lblVial16";
			this.lblVial16.Size = new System.Drawing.Size(16, 16);
			this.lblVial16.TabIndex = 15;
			this.lblVial16.Text = "16";
			this.lblVial16.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.lblVial16.Transparent = false;
			// 
			// panelCatheterName
			// 
			this.panelCatheterName.BackColor = System.Drawing.Color.FromArgb(((byte)(152)), ((byte)(192)), ((byte)(224)));
			this.panelCatheterName.Controls.Add(this.labelCatheterName);
			this.panelCatheterName.Frame = MILEDEX.WinCEControls.FrameType.Box;
			this.panelCatheterName.Framed = true;
			this.panelCatheterName.Location = new System.Drawing.Point(32, 8);
			this.panelCatheterName.Name = "panelCatheterName";
			this.panelCatheterName.PenColor = System.Drawing.Color.Black;
			this.panelCatheterName.Size = new System.Drawing.Size(146, 34);
			this.panelCatheterName.TabIndex = 16;
			this.panelCatheterName.Transparent = false;
			// 
			// panelTime
			// 
			this.panelTime.BackColor = System.Drawing.Color.FromArgb(((byte)(152)), ((byte)(192)), ((byte)(224)));
			this.panelTime.Controls.Add(btnSelectAnalytes);
			this.panelTime.Controls.Add(labelVialID);
			this.panelTime.Controls.Add(tbVialID);
			this.panelTime.Controls.Add(coloredButtonLater);
			this.panelTime.Controls.Add(comboBoxSoundNewSampleTime);
			this.panelTime.Controls.Add(coloredButtonPrevious);
			this.panelTime.Frame = MILEDEX.WinCEControls.FrameType.Box;
			this.panelTime.Framed = true;
			this.panelTime.Location = new System.Drawing.Point(24, 208);
			this.panelTime.Name = "panelTime";
			this.panelTime.PenColor = System.Drawing.Color.Black;
			this.panelTime.Size = new System.Drawing.Size(272, 120);
			this.panelTime.TabIndex = 17;
			this.panelTime.Transparent = false;
			// 
			// btnSelectAnalytes
			// 
			this.btnSelectAnalytes.BackColor = System.Drawing.Color.FromArgb(((byte)(153)), ((byte)(204)), ((byte)(153)));
			this.btnSelectAnalytes.BackColorControl = null;
			this.btnSelectAnalytes.Blink = 0;
			this.btnSelectAnalytes.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.btnSelectAnalytes.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Bold);
			this.btnSelectAnalytes.LastControl = null;
			this.btnSelectAnalytes.Location = new System.Drawing.Point(200, 72);
			this.btnSelectAnalytes.MultipleLines = false;
			this.btnSelectAnalytes.Name = "btnSelectAnalytes";
			this.btnSelectAnalytes.NextControl = null;
			this.btnSelectAnalytes.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnSelectAnalytes.NormalImage")));
			this.btnSelectAnalytes.PressedImage = null;
			this.btnSelectAnalytes.RepeatKey = false;
			this.btnSelectAnalytes.Size = new System.Drawing.Size(64, 40);
			this.btnSelectAnalytes.TabIndex = 0;
			this.btnSelectAnalytes.Transparent = false;
			this.btnSelectAnalytes.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.btnSelectAnalytes.Click += new System.EventHandler(this.cbSelectAnalytes_Click);
			// 
			// labelVialID
			// 
			this.labelVialID.BackColor = System.Drawing.Color.FromArgb(((byte)(152)), ((byte)(192)), ((byte)(224)));
			this.labelVialID.Blink = 0;
			this.labelVialID.Font = new System.Drawing.Font("Arial", 12F);
			this.labelVialID.FrameColor = System.Drawing.Color.Black;
			this.labelVialID.Framed = false;
			this.labelVialID.Location = new System.Drawing.Point(16, 56);
			this.labelVialID.Name = "labelVialID";
			this.labelVialID.Size = new System.Drawing.Size(118, 20);
			this.labelVialID.TabIndex = 1;
			this.labelVialID.Text = "Vial ID";
			this.labelVialID.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.labelVialID.Transparent = false;
			// 
			// tbVialID
			// 
			this.tbVialID.AcceptsTab = true;
			this.tbVialID.DiacriticCharacters = false;
			this.tbVialID.FolderProof = false;
			this.tbVialID.Font = new System.Drawing.Font("Arial", 15.75F);
			this.tbVialID.GreekCharacters = false;
			this.tbVialID.LastControl = null;
			this.tbVialID.Location = new System.Drawing.Point(15, 80);
			this.tbVialID.MaxLength = 10;
			this.tbVialID.Name = "tbVialID";
			this.tbVialID.NextControl = null;
			this.tbVialID.Numeric = false;
			this.tbVialID.RussianCharacters = false;
			this.tbVialID.Size = new System.Drawing.Size(118, 32);
			this.tbVialID.TabIndex = 2;
			this.tbVialID.Text = "1234567890";
			this.tbVialID.UpperCase = false;
			this.tbVialID.TextChanged += new System.EventHandler(this.tbVialID_TextChanged);
			this.tbVialID.LostFocus += new EventHandler(tbVialID_LostFocus);
			// 
			// coloredButtonLater
			// 
			this.coloredButtonLater.BackColorControl = null;
			this.coloredButtonLater.Blink = 0;
			this.coloredButtonLater.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.coloredButtonLater.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Bold);
			this.coloredButtonLater.LastControl = null;
			this.coloredButtonLater.Location = new System.Drawing.Point(224, 8);
			this.coloredButtonLater.MultipleLines = false;
			this.coloredButtonLater.Name = "coloredButtonLater";
			this.coloredButtonLater.NextControl = null;
			this.coloredButtonLater.NormalImage = null;
			this.coloredButtonLater.PressedImage = null;
			this.coloredButtonLater.RepeatKey = false;
			this.coloredButtonLater.Size = new System.Drawing.Size(33, 33);
			this.coloredButtonLater.TabIndex = 3;
			this.coloredButtonLater.Transparent = false;
			this.coloredButtonLater.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.coloredButtonLater.Click += new System.EventHandler(this.coloredButtonLater_Click);
			// 
			// comboBoxSoundNewSampleTime
			// 
			this.comboBoxSoundNewSampleTime.Font = new System.Drawing.Font("Arial", 15.75F);
			this.comboBoxSoundNewSampleTime.Location = new System.Drawing.Point(48, 8);
			this.comboBoxSoundNewSampleTime.Name = "comboBoxSoundNewSampleTime";
			this.comboBoxSoundNewSampleTime.Silent = true;
			this.comboBoxSoundNewSampleTime.Size = new System.Drawing.Size(176, 32);
			this.comboBoxSoundNewSampleTime.TabIndex = 4;
			this.comboBoxSoundNewSampleTime.SelectedIndexChanged += new System.EventHandler(this.comboBoxSoundNewSampleTime_SelectedIndexChanged);
			// 
			// coloredButtonPrevious
			// 
			this.coloredButtonPrevious.BackColorControl = null;
			this.coloredButtonPrevious.Blink = 0;
			this.coloredButtonPrevious.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.coloredButtonPrevious.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Bold);
			this.coloredButtonPrevious.LastControl = null;
			this.coloredButtonPrevious.Location = new System.Drawing.Point(15, 8);
			this.coloredButtonPrevious.MultipleLines = false;
			this.coloredButtonPrevious.Name = "coloredButtonPrevious";
			this.coloredButtonPrevious.NextControl = null;
			this.coloredButtonPrevious.NormalImage = null;
			this.coloredButtonPrevious.PressedImage = null;
			this.coloredButtonPrevious.RepeatKey = false;
			this.coloredButtonPrevious.Size = new System.Drawing.Size(33, 33);
			this.coloredButtonPrevious.TabIndex = 5;
			this.coloredButtonPrevious.Transparent = false;
			this.coloredButtonPrevious.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.coloredButtonPrevious.Click += new System.EventHandler(this.coloredButtonPrevious_Click);
			// 
			// vialIndicator16
			// 
			this.vialIndicator16.BackColor = System.Drawing.Color.LightBlue;
			this.vialIndicator16.BatchVial = false;
			this.vialIndicator16.Dimmed = false;
			this.vialIndicator16.Editable = false;
			this.vialIndicator16.ForeColor = System.Drawing.Color.Black;
			this.vialIndicator16.Framed = true;
			this.vialIndicator16.imageList = this.imageList1;
			this.vialIndicator16.IsAvailable = true;
			this.vialIndicator16.Location = new System.Drawing.Point(672, 56);
			this.vialIndicator16.MicroVialType = MILEDEX.WinCEControls.VialTypeEnum.Microvial;
			this.vialIndicator16.Name = "vialIndicator16";
			this.vialIndicator16.PatientColor = System.Drawing.Color.White;
			this.vialIndicator16.PatientPosition = 0;
			this.vialIndicator16.Silent = true;
			this.vialIndicator16.Size = new System.Drawing.Size(32, 128);
			this.vialIndicator16.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
			this.vialIndicator16.TabIndex = 18;
			this.vialIndicator16.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
			this.vialIndicator16.VialID = "";
			this.vialIndicator16.VialNr = 16;
			this.vialIndicator16.MyClick += new System.EventHandler(this.vialIndicator16_Click);
			// 
			// vialIndicator15
			// 
			this.vialIndicator15.BackColor = System.Drawing.Color.LightBlue;
			this.vialIndicator15.BatchVial = false;
			this.vialIndicator15.Dimmed = false;
			this.vialIndicator15.Editable = false;
			this.vialIndicator15.ForeColor = System.Drawing.Color.Black;
			this.vialIndicator15.Framed = true;
			this.vialIndicator15.imageList = this.imageList1;
			this.vialIndicator15.IsAvailable = true;
			this.vialIndicator15.Location = new System.Drawing.Point(632, 56);
			this.vialIndicator15.MicroVialType = MILEDEX.WinCEControls.VialTypeEnum.Microvial;
			this.vialIndicator15.Name = "vialIndicator15";
			this.vialIndicator15.PatientColor = System.Drawing.Color.White;
			this.vialIndicator15.PatientPosition = 0;
			this.vialIndicator15.Silent = true;
			this.vialIndicator15.Size = new System.Drawing.Size(32, 128);
			this.vialIndicator15.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
			this.vialIndicator15.TabIndex = 19;
			this.vialIndicator15.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
			this.vialIndicator15.VialID = "";
			this.vialIndicator15.VialNr = 15;
			this.vialIndicator15.MyClick += new System.EventHandler(this.vialIndicator15_Click);
			// 
			// vialIndicator14
			// 
			this.vialIndicator14.BackColor = System.Drawing.Color.LightBlue;
			this.vialIndicator14.BatchVial = false;
			this.vialIndicator14.Dimmed = false;
			this.vialIndicator14.Editable = false;
			this.vialIndicator14.ForeColor = System.Drawing.Color.Black;
			this.vialIndicator14.Framed = true;
			this.vialIndicator14.imageList = this.imageList1;
			this.vialIndicator14.IsAvailable = true;
			this.vialIndicator14.Location = new System.Drawing.Point(592, 56);
			this.vialIndicator14.MicroVialType = MILEDEX.WinCEControls.VialTypeEnum.Microvial;
			this.vialIndicator14.Name = "vialIndicator14";
			this.vialIndicator14.PatientColor = System.Drawing.Color.White;
			this.vialIndicator14.PatientPosition = 0;
			this.vialIndicator14.Silent = true;
			this.vialIndicator14.Size = new System.Drawing.Size(32, 128);
			this.vialIndicator14.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
			this.vialIndicator14.TabIndex = 20;
			this.vialIndicator14.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
			this.vialIndicator14.VialID = "";
			this.vialIndicator14.VialNr = 14;
			this.vialIndicator14.MyClick += new System.EventHandler(this.vialIndicator14_Click);
			// 
			// vialIndicator13
			// 
			this.vialIndicator13.BackColor = System.Drawing.Color.LightBlue;
			this.vialIndicator13.BatchVial = false;
			this.vialIndicator13.Dimmed = false;
			this.vialIndicator13.Editable = false;
			this.vialIndicator13.ForeColor = System.Drawing.Color.Black;
			this.vialIndicator13.Framed = true;
			this.vialIndicator13.imageList = this.imageList1;
			this.vialIndicator13.IsAvailable = true;
			this.vialIndicator13.Location = new System.Drawing.Point(552, 56);
			this.vialIndicator13.MicroVialType = MILEDEX.WinCEControls.VialTypeEnum.Microvial;
			this.vialIndicator13.Name = "vialIndicator13";
			this.vialIndicator13.PatientColor = System.Drawing.Color.White;
			this.vialIndicator13.PatientPosition = 0;
			this.vialIndicator13.Silent = true;
			this.vialIndicator13.Size = new System.Drawing.Size(32, 128);
			this.vialIndicator13.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
			this.vialIndicator13.TabIndex = 21;
			this.vialIndicator13.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
			this.vialIndicator13.VialID = "";
			this.vialIndicator13.VialNr = 13;
			this.vialIndicator13.MyClick += new System.EventHandler(this.vialIndicator13_Click);
			// 
			// vialIndicator12
			// 
			this.vialIndicator12.BackColor = System.Drawing.Color.LightBlue;
			this.vialIndicator12.BatchVial = false;
			this.vialIndicator12.Dimmed = false;
			this.vialIndicator12.Editable = false;
			this.vialIndicator12.ForeColor = System.Drawing.Color.Black;
			this.vialIndicator12.Framed = true;
			this.vialIndicator12.imageList = this.imageList1;
			this.vialIndicator12.IsAvailable = true;
			this.vialIndicator12.Location = new System.Drawing.Point(496, 56);
			this.vialIndicator12.MicroVialType = MILEDEX.WinCEControls.VialTypeEnum.Microvial;
			this.vialIndicator12.Name = "vialIndicator12";
			this.vialIndicator12.PatientColor = System.Drawing.Color.White;
			this.vialIndicator12.PatientPosition = 0;
			this.vialIndicator12.Silent = true;
			this.vialIndicator12.Size = new System.Drawing.Size(32, 128);
			this.vialIndicator12.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
			this.vialIndicator12.TabIndex = 22;
			this.vialIndicator12.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
			this.vialIndicator12.VialID = "";
			this.vialIndicator12.VialNr = 12;
			this.vialIndicator12.MyClick += new System.EventHandler(this.vialIndicator12_Click);
			// 
			// vialIndicator11
			// 
			this.vialIndicator11.BackColor = System.Drawing.Color.LightBlue;
			this.vialIndicator11.BatchVial = false;
			this.vialIndicator11.Dimmed = false;
			this.vialIndicator11.Editable = false;
			this.vialIndicator11.ForeColor = System.Drawing.Color.Black;
			this.vialIndicator11.Framed = true;
			this.vialIndicator11.imageList = this.imageList1;
			this.vialIndicator11.IsAvailable = true;
			this.vialIndicator11.Location = new System.Drawing.Point(456, 56);
			this.vialIndicator11.MicroVialType = MILEDEX.WinCEControls.VialTypeEnum.Microvial;
			this.vialIndicator11.Name = "vialIndicator11";
			this.vialIndicator11.PatientColor = System.Drawing.Color.White;
			this.vialIndicator11.PatientPosition = 0;
			this.vialIndicator11.Silent = true;
			this.vialIndicator11.Size = new System.Drawing.Size(32, 128);
			this.vialIndicator11.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
			this.vialIndicator11.TabIndex = 23;
			this.vialIndicator11.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
			this.vialIndicator11.VialID = "";
			this.vialIndicator11.VialNr = 11;
			this.vialIndicator11.MyClick += new System.EventHandler(this.vialIndicator11_Click);
			// 
			// vialIndicator10
			// 
			this.vialIndicator10.BackColor = System.Drawing.Color.LightBlue;
			this.vialIndicator10.BatchVial = false;
			this.vialIndicator10.Dimmed = false;
			this.vialIndicator10.Editable = false;
			this.vialIndicator10.ForeColor = System.Drawing.Color.Black;
			this.vialIndicator10.Framed = true;
			this.vialIndicator10.imageList = this.imageList1;
			this.vialIndicator10.IsAvailable = true;
			this.vialIndicator10.Location = new System.Drawing.Point(416, 56);
			this.vialIndicator10.MicroVialType = MILEDEX.WinCEControls.VialTypeEnum.Microvial;
			this.vialIndicator10.Name = "vialIndicator10";
			this.vialIndicator10.PatientColor = System.Drawing.Color.White;
			this.vialIndicator10.PatientPosition = 0;
			this.vialIndicator10.Silent = true;
			this.vialIndicator10.Size = new System.Drawing.Size(32, 128);
			this.vialIndicator10.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
			this.vialIndicator10.TabIndex = 24;
			this.vialIndicator10.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
			this.vialIndicator10.VialID = "";
			this.vialIndicator10.VialNr = 10;
			this.vialIndicator10.MyClick += new System.EventHandler(this.vialIndicator10_Click);
			// 
			// vialIndicator9
			// 
			this.vialIndicator9.BackColor = System.Drawing.Color.LightBlue;
			this.vialIndicator9.BatchVial = false;
			this.vialIndicator9.Dimmed = false;
			this.vialIndicator9.Editable = false;
			this.vialIndicator9.ForeColor = System.Drawing.Color.Black;
			this.vialIndicator9.Framed = true;
			this.vialIndicator9.imageList = this.imageList1;
			this.vialIndicator9.IsAvailable = true;
			this.vialIndicator9.Location = new System.Drawing.Point(376, 56);
			this.vialIndicator9.MicroVialType = MILEDEX.WinCEControls.VialTypeEnum.Microvial;
			this.vialIndicator9.Name = "vialIndicator9";
			this.vialIndicator9.PatientColor = System.Drawing.Color.White;
			this.vialIndicator9.PatientPosition = 0;
			this.vialIndicator9.Silent = true;
			this.vialIndicator9.Size = new System.Drawing.Size(32, 128);
			this.vialIndicator9.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
			this.vialIndicator9.TabIndex = 25;
			this.vialIndicator9.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
			this.vialIndicator9.VialID = "";
			this.vialIndicator9.VialNr = 9;
			this.vialIndicator9.MyClick += new System.EventHandler(this.vialIndicator9_Click);
			// 
			// vialIndicator8
			// 
			this.vialIndicator8.BackColor = System.Drawing.Color.LightBlue;
			this.vialIndicator8.BatchVial = false;
			this.vialIndicator8.Dimmed = false;
			this.vialIndicator8.Editable = false;
			this.vialIndicator8.ForeColor = System.Drawing.Color.Black;
			this.vialIndicator8.Framed = true;
			this.vialIndicator8.imageList = this.imageList1;
			this.vialIndicator8.IsAvailable = true;
			this.vialIndicator8.Location = new System.Drawing.Point(320, 56);
			this.vialIndicator8.MicroVialType = MILEDEX.WinCEControls.VialTypeEnum.Microvial;
			this.vialIndicator8.Name = "vialIndicator8";
			this.vialIndicator8.PatientColor = System.Drawing.Color.White;
			this.vialIndicator8.PatientPosition = 0;
			this.vialIndicator8.Silent = true;
			this.vialIndicator8.Size = new System.Drawing.Size(32, 128);
			this.vialIndicator8.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
			this.vialIndicator8.TabIndex = 26;
			this.vialIndicator8.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
			this.vialIndicator8.VialID = "";
			this.vialIndicator8.VialNr = 8;
			this.vialIndicator8.MyClick += new System.EventHandler(this.vialIndicator8_Click);
			// 
			// vialIndicator7
			// 
			this.vialIndicator7.BackColor = System.Drawing.Color.LightBlue;
			this.vialIndicator7.BatchVial = false;
			this.vialIndicator7.Dimmed = false;
			this.vialIndicator7.Editable = false;
			this.vialIndicator7.ForeColor = System.Drawing.Color.Black;
			this.vialIndicator7.Framed = true;
			this.vialIndicator7.imageList = this.imageList1;
			this.vialIndicator7.IsAvailable = true;
			this.vialIndicator7.Location = new System.Drawing.Point(280, 56);
			this.vialIndicator7.MicroVialType = MILEDEX.WinCEControls.VialTypeEnum.Microvial;
			this.vialIndicator7.Name = "vialIndicator7";
			this.vialIndicator7.PatientColor = System.Drawing.Color.White;
			this.vialIndicator7.PatientPosition = 0;
			this.vialIndicator7.Silent = true;
			this.vialIndicator7.Size = new System.Drawing.Size(32, 128);
			this.vialIndicator7.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
			this.vialIndicator7.TabIndex = 27;
			this.vialIndicator7.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
			this.vialIndicator7.VialID = "";
			this.vialIndicator7.VialNr = 7;
			this.vialIndicator7.MyClick += new System.EventHandler(this.vialIndicator7_Click);
			// 
			// vialIndicator6
			// 
			this.vialIndicator6.BackColor = System.Drawing.Color.LightBlue;
			this.vialIndicator6.BatchVial = false;
			this.vialIndicator6.Dimmed = false;
			this.vialIndicator6.Editable = false;
			this.vialIndicator6.ForeColor = System.Drawing.Color.Black;
			this.vialIndicator6.Framed = true;
			this.vialIndicator6.imageList = this.imageList1;
			this.vialIndicator6.IsAvailable = true;
			this.vialIndicator6.Location = new System.Drawing.Point(240, 56);
			this.vialIndicator6.MicroVialType = MILEDEX.WinCEControls.VialTypeEnum.Microvial;
			this.vialIndicator6.Name = "vialIndicator6";
			this.vialIndicator6.PatientColor = System.Drawing.Color.White;
			this.vialIndicator6.PatientPosition = 0;
			this.vialIndicator6.Silent = true;
			this.vialIndicator6.Size = new System.Drawing.Size(32, 128);
			this.vialIndicator6.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
			this.vialIndicator6.TabIndex = 28;
			this.vialIndicator6.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
			this.vialIndicator6.VialID = "";
			this.vialIndicator6.VialNr = 6;
			this.vialIndicator6.MyClick += new System.EventHandler(this.vialIndicator6_Click);
			// 
			// vialIndicator5
			// 
			this.vialIndicator5.BackColor = System.Drawing.Color.LightBlue;
			this.vialIndicator5.BatchVial = false;
			this.vialIndicator5.Dimmed = false;
			this.vialIndicator5.Editable = false;
			this.vialIndicator5.ForeColor = System.Drawing.Color.Black;
			this.vialIndicator5.Framed = true;
			this.vialIndicator5.imageList = this.imageList1;
			this.vialIndicator5.IsAvailable = true;
			this.vialIndicator5.Location = new System.Drawing.Point(200, 56);
			this.vialIndicator5.MicroVialType = MILEDEX.WinCEControls.VialTypeEnum.Microvial;
			this.vialIndicator5.Name = "vialIndicator5";
			this.vialIndicator5.PatientColor = System.Drawing.Color.White;
			this.vialIndicator5.PatientPosition = 0;
			this.vialIndicator5.Silent = true;
			this.vialIndicator5.Size = new System.Drawing.Size(32, 128);
			this.vialIndicator5.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
			this.vialIndicator5.TabIndex = 29;
			this.vialIndicator5.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
			this.vialIndicator5.VialID = "";
			this.vialIndicator5.VialNr = 5;
			this.vialIndicator5.MyClick += new System.EventHandler(this.vialIndicator5_Click);
			// 
			// coloredButtonCancel
			// 
			this.coloredButtonCancel.BackColor = System.Drawing.Color.FromArgb(((byte)(153)), ((byte)(204)), ((byte)(153)));
			this.coloredButtonCancel.BackColorControl = null;
			this.coloredButtonCancel.Blink = 0;
			this.coloredButtonCancel.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			this.coloredButtonCancel.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Bold);
			this.coloredButtonCancel.LastControl = null;
			this.coloredButtonCancel.Location = new System.Drawing.Point(302, 404);
			this.coloredButtonCancel.MultipleLines = false;
			this.coloredButtonCancel.Name = "coloredButtonCancel";
			this.coloredButtonCancel.NextControl = null;
			this.coloredButtonCancel.NormalImage = null;
			this.coloredButtonCancel.PressedImage = null;
			this.coloredButtonCancel.RepeatKey = false;
			this.coloredButtonCancel.Size = new System.Drawing.Size(120, 48);
			this.coloredButtonCancel.TabIndex = 0;
			this.coloredButtonCancel.Text = "Cancel";
			this.coloredButtonCancel.Transparent = false;
			this.coloredButtonCancel.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.coloredButtonCancel.Click += new System.EventHandler(this.coloredButtonClose_Click);
			// 
			// FormForscusVials
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((byte)(152)), ((byte)(192)), ((byte)(224)));
			this.ClientSize = new System.Drawing.Size(734, 468);
			this.ControlBox = false;
			this.Controls.Add(coloredButtonCancel);
			this.Controls.Add(transparentLabelEjection);
			this.Controls.Add(coloredButtonClose);
			this.Controls.Add(transparentLabelHeading);
			this.Controls.Add(panelVials);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Location = new System.Drawing.Point(0, 20);
			this.MaximizeBox = false;
			this.Name = "FormForscusVials";
			this.Click += new System.EventHandler(this.panelVials_Click);
			this.GotFocus += new System.EventHandler(this.FormForscusVials_GotFocus);
			this.LostFocus += new System.EventHandler(this.FormForscusVials_LostFocus);
			this.panelVials.ResumeLayout(false);
			this.panelCatheterName.ResumeLayout(false);
			this.panelTime.ResumeLayout(false);
			this.panelTime.PerformLayout();
			ResumeLayout(false);
		}
		#endregion
		
		/// <summary>
		/// The timer stops first so a tick cannot run the close path again. Hide, not Close, keeps
		/// the instance for the next DoShow. The rack controller is told to cancel the open request
		/// and then to close.
		/// </summary>
		public void DoClose()
		{
			vialTimer.Enabled = false;
			this.DialogResult = DialogResult.OK;
			this.Hide();
			theIViewController.CancelOpenVialRack();
			theIViewController.CloseVialRack();

		}
		
		private void coloredButtonClose_Click(object sender, System.EventArgs e)
		{
			DoClose();
		}
		
		private void FormForscusVials_LostFocus(object sender, System.EventArgs e)
		{
		}
		
		/// <summary>
		/// The localized strAnalyzeHeader format gets patient ID, first name and last name as
		/// arguments 0, 1 and 2.
		/// </summary>
		public void SetHeader(
			string patientID, 
			string patientFirstName, 
			string patientLastName)
		{
			transparentLabelHeading.Text = string.Format(theCommonGui.GetString("strAnalyzeHeader"),
			        patientID, patientFirstName, patientLastName);
		}
		
		/// <summary>
		/// Slots whose stored position equals patientPosition, or is 999, stay active, and
		/// NotAvailable shows as Empty. Example: patientPosition 2 and a slot at position 2 with
		/// NotAvailable give an available, undimmed, empty indicator. Other slots are dimmed,
		/// unavailable and empty, which makes later SetVial calls mark them NotAvailable. More than
		/// 16 slots in MaxVials throws.
		/// </summary>
		public void SetupVialsFromStatus(int patientPosition)
		{
			VialStatusEnum status;
			VialIndicator indicator;
			int position;
				
			for (int i = 0; i < FormStatusBar.GetUniqueInstance().MaxVials; i++)
			{
				indicator = FindIndicator(i + 1);
				if (indicator == null)
				{
					throw new Exception(string.Format("Can't find indicator {0}", i + 1));
				}
				else
				{
					indicator.Editable = false;
					
					status = FormStatusBar.GetUniqueInstance().GetVialStatus(i + 1);
					position = FormStatusBar.GetUniqueInstance().GetVialInfo(false, i + 1).Position;
					if (patientPosition == position || position == 999)
					{
						if (status == VialStatusEnum.Vial)
						{
							status = VialStatusEnum.Vial;
						}
						else if (status == VialStatusEnum.NotAvailable)
						{
							status = VialStatusEnum.Empty;
						}
						
						indicator.Status = status;
						indicator.Visible = true;
						indicator.Dimmed = false;
						indicator.IsAvailable = true;
					}
					else
					{
						indicator.IsAvailable = false;
						indicator.Status = VialStatusEnum.Empty;
						indicator.Visible = true;
						indicator.Dimmed = true;
					}
				}
			}
		}
		
		/// <summary>
		/// The text set here is what FixLabel copies into labelCatheterName when the vial is
		/// selected.
		/// </summary>
		public void SetCatheter(int vialPosition, string catheterName)
		{
			FindIndicator(vialPosition).Text = catheterName;
		}

		
		/// <summary>
		/// Both arrays are indexed by slot-1, and analyzedVials must be at least as long as
		/// presentVials. Present slots become Analysing or Vial when available and NotAvailable
		/// otherwise; absent slots become Empty.
		/// </summary>
		public void SetupVials(bool[] analyzedVials, bool[] presentVials)
		{
			for (int i = 0; i < presentVials.Length; i++)
			{
				VialIndicator indicator = FindIndicator(i + 1);
				if (indicator == null)
				{
					throw new Exception(string.Format("Can't find indicator {0}", i + 1));
				}
				else
				{
					if (presentVials[i])
					{
						if (indicator.IsAvailable)
						{
							if (analyzedVials[i])
							{
								indicator.Status = VialStatusEnum.Analysing;
							}
							else
							{
								indicator.Status = VialStatusEnum.Vial;
							}
						}
						else
						{
							indicator.Status = VialStatusEnum.NotAvailable;
						}
					}
					else
					{
						indicator.Status = VialStatusEnum.Empty;
					}
				}
			}
		}

		/// <summary>
		/// Restarts the inactivity window and takes the combo's selected time as the new start of
		/// the list.
		/// </summary>
		private void FormForscusVials_Click(object sender, System.EventArgs e)
		{
			ResetTimer();
			AcceptNewSampleTime();
			if (tbVialID.Visible)
			{
				AcceptNewVialID();
			}
			
		}
		
		private void vialTimer_Tick(object sender, System.EventArgs e)
		{
			// Example: last activity at 10:00:00 closes the form on the first tick after 11:40:00.
			// The timer stops before the close so it cannot fire again.
			if (DateTime.Now.Subtract(timerTime) > TimeSpan.FromSeconds(CLOSE_AFTER_INACTIVITY_TIME_IN_SECONDS))
			{
				vialTimer.Enabled = false;
				AcceptNewSampleTime();
				if (tbVialID.Visible)
				{
					AcceptNewVialID();
				}
				coloredButtonClose_Click(sender, e);
			}
		}

		private void ResetLabelStyle(TransparentLabel aLabel)
		{
			aLabel.ForeColor = System.Drawing.Color.Black;
		}
		
		/// <summary>
		/// Runs on every focus gain: it reloads the eject time and rebuilds the combo from it,
		/// dropping any start time saved by AcceptNewSampleTime.
		/// </summary>
		private void FormForscusVials_GotFocus(object sender, System.EventArgs e)
		{
			sampleTime = theIViewController.GetVialRackEjectRequestTime();
			newSampleTime = sampleTime;
			FillSampleTimeCombo();
		}

		private void FixLabel(VialIndicator vialIndicator, bool show)
		{
			if (vialIndicator == null)
			{
				panelCatheterName.Visible = false;
				panelTime.Visible = false;
				lineStartY = lineEndY;
				panelVials.Invalidate();
				return;
			}
				
			lineStartX = vialIndicator.Left + (vialIndicator.Width / 2);
			lineEndX = lineStartX;
			if (show)
			{
				lineStartY = panelCatheterName.Bottom;
				bottomLineStartY = panelTime.Top;
				lineEndY = vialIndicator.Top;
				bottomLineEndY = vialIndicator.Bottom;
			}
			else
			{
				// Setting start equal to end makes panelVials_Paint skip drawing; Paint tests only
				// the top pair.
				lineStartY = lineEndY;
				bottomLineEndY = bottomLineStartY;
			}
			
			panelCatheterName.Visible = show;
			// The panels are moved between the two visibility changes so they appear beside the
			// new vial.
			PlacePanels(vialIndicator.VialNr, vialIndicator);
			panelTime.Visible = show;
			labelCatheterName.Text = vialIndicator.Text;
			// The ID box appears only for patient positions 1 to 10, and only if vial IDs are
			// enabled.
			if (vialIndicator.PatientPosition == 0 || vialIndicator.PatientPosition > 10)
			{
				tbVialID.Visible = false;
			}
			else
			{
				tbVialID.Visible = RennodexParameters.UseVialID;
				tbVialID.Text = vialIndicator.VialID;
			}
			panelVials.Invalidate();
		}
		
		/// <summary>
		/// Builds 145 entries: newSampleTime, then 144 steps back on a five-minute grid, about 12
		/// hours. Example: 10:07 gives 10:07, 10:05, 10:00 and so on. Index 0 is the latest time
		/// and higher indexes are earlier.
		/// </summary>
		private void FillSampleTimeCombo()
		{
			comboBoxSoundNewSampleTime.Items.Clear();
			
			DateTime tempTime = newSampleTime;
			comboBoxSoundNewSampleTime.Items.Add(new TimeItem(newSampleTime));
			for (int i = 0; i < 144; i++)
			{
				tempTime = PreviousXMinuteItem(tempTime, 5);
				comboBoxSoundNewSampleTime.Items.Add(new TimeItem(tempTime));
			}
			
			// Reselects the selected vial's time if it is in the new list.
			if (theLastVial != null)
			{
				SetSampleTimeCombo(theLastVial.VialDateTime);
			}
		}

		#region TimeItem

		/// <summary>
		/// Combo entry that displays its time with the short time pattern "t" but compares the full
		/// DateTime, seconds included. Equals casts its argument, so it needs a TimeItem.
		/// </summary>
		private class TimeItem
		{
			public DateTime theDateTime;

			public TimeItem(DateTime aDateTime)
			{
				theDateTime = aDateTime;
			}

			public override string ToString()
			{
				return theDateTime.ToString("t");
			}
			
			public override bool Equals(object obj)
			{
				return (((TimeItem) obj).theDateTime.Equals(this.theDateTime));
			}
			
		}
		
		#endregion
		
		/// <summary>
		/// Increments the trailing digits and keeps their width. Example: "AB0099" splits into "AB"
		/// and "0099", 100 is padded to "000000000100", the last four characters give "0100", and
		/// the result is "AB0100". "AB99" gives "AB00" because only two digits are kept.
		/// </summary>
		private string StepupVialID(string vialID)
		{
			if (vialID == "")
			{
				return vialID;
			}
			if (vialID == null)
			{
				return "";
			}
			string prefix = vialID;
			char[] chrs = "0123456789".ToCharArray();
			bool hadSuffix = false;
			while (prefix.Length > 0 && prefix.LastIndexOfAny(chrs) == prefix.Length - 1)
			{
				prefix = prefix.Remove(prefix.Length - 1, 1);
				hadSuffix = true;
			}

			if (hadSuffix)
			{
				vialID = vialID.Remove(0, prefix.Length);
				try
				{
					int originalLength = vialID.Length;
					int suffix = int.Parse(vialID);
					suffix = suffix + 1;
					vialID = string.Format("000000000{0}", suffix);
					vialID = vialID.Remove(0, vialID.Length - originalLength);
					string result = prefix + vialID;
					// This loop is to take care of move of prefix.
					while (result.Length > 10)
					{
						vialID = vialID.Remove(0, 1);
						result = prefix + vialID;
					}
					return result;
				}
				catch
				{
					return vialID;
				}
			}
			else
			{
				return vialID;
			}
		}

		#region Vials
		/// <summary>
		/// Does nothing when FormStatusBar has no record for the slot.
		/// </summary>
		private void SetFormStatusVialID(int vialNr, string vialID)
		{
			VialStatus status = FormStatusBar.GetUniqueInstance().FindVialStatus(vialNr);
			if (status != null)
			{
				status.VialID = vialID;
			}
		}
		
		private string SetNewVialID(int position)
		{
			return "";
		}
		
		/// <summary>
		/// Reports an empty slot as present and other states as absent; it returns false on every
		/// path.
		/// </summary>
		private bool IndicateVialPresence(VialIndicator vialIndicator)
		{
			if (vialIndicator.Status == VialStatusEnum.Empty)
			{
				theIViewController.SetVialPresence(vialIndicator.VialNr, true);
				return false;
			}
			else if (vialIndicator.Status == VialStatusEnum.NotAvailable)
			{
				theIViewController.SetVialPresence(vialIndicator.VialNr, false);
			}
			else if (vialIndicator.Status == VialStatusEnum.Vial
			         || vialIndicator.Status == VialStatusEnum.Analysing 
			         || vialIndicator.Status == VialStatusEnum.Vial)
			{
				theIViewController.SetVialPresence(vialIndicator.VialNr, false);
				return false;
			}
			return false;
		}
		
		/// <summary>
		/// Blinks the analyte button every 500 when the controller reports blocked analytes for the
		/// vial, and stops it otherwise.
		/// </summary>
		private void CheckBlockedAnalytes(int vial)
		{
			if (theIViewController.GetBlockedAnalytesForVialPosition(vial).Length > 0)
			{
				this.btnSelectAnalytes.Blink = 500;
			}
			else
			{
				this.btnSelectAnalytes.Blink = 0;
			}
		}
		#endregion

		/// <summary>
		/// Vials 1 to 11 left-align the panels with the vial, and 12 to 16 right-align them.
		/// Example: vial 16 has Right 704, so the 272-wide time panel starts at 432 instead of
		/// running to 944, past the 736-wide vial panel.
		/// </summary>
		private void PlacePanels(int vial, VialIndicator vialIndicator)
		{
			if (vial >= 1 && vial <= 11)
			{
				panelCatheterName.Left = vialIndicator.Left;
				panelTime.Left = vialIndicator.Left;
			}
			else if (vial >= 12 && vial <= 16)
			{
				panelCatheterName.Left = vialIndicator.Right - panelCatheterName.Width;
				panelTime.Left = vialIndicator.Right - panelTime.Width;
			}
				
		}

		
		/// <summary>
		/// bSetSampleTime is true when a different vial from theLastVial is clicked. An empty slot
		/// is reported as present and its ID cleared, and a NotAvailable slot is reported absent.
		/// For Vial or Analysing, a new selection loads its time, ID and blink state, and a repeat
		/// click on the same vial reports it absent.
		/// </summary>
		private void vialIndicatorClick(int vial, VialIndicator vialIndicator, bool checkEditable)
		{
			bool bSetSampleTime = (theLastVial != vialIndicator);
			theLastVial = vialIndicator;
			FixLabel(vialIndicator, true);
			CheckBlockedAnalytes(vial);
			
			if (vialIndicator.Status == VialStatusEnum.Empty)
			{
				theIViewController.SetVialPresence(vialIndicator.VialNr, true);
				vialIndicator.VialID = SetNewVialID(vialIndicator.VialNr);
			}
			else if (vialIndicator.Status == VialStatusEnum.NotAvailable)
			{
				theIViewController.SetVialPresence(vialIndicator.VialNr, false);
			}
			else if (vialIndicator.Status == VialStatusEnum.Vial || vialIndicator.Status == VialStatusEnum.Analysing || vialIndicator.Status == VialStatusEnum.Vial)
			{
				if (bSetSampleTime)
				{
					SetSampleTimeCombo(theLastVial.VialDateTime);
					SetVialIDTextBox(theLastVial.VialID);
					CheckBlockedAnalytes(theLastVial.VialNr);
				}
				else
				{
					theIViewController.SetVialPresence(vialIndicator.VialNr, false);
				}
			}
		}
		
		private void vialIndicator1_Click(object sender, System.EventArgs e)
		{
			vialIndicatorClick(1, this.vialIndicator1, true);
		}

		private void vialIndicator2_Click(object sender, System.EventArgs e)
		{
			vialIndicatorClick(2, this.vialIndicator2, true);
		}
		
		private void vialIndicator3_Click(object sender, System.EventArgs e)
		{
			vialIndicatorClick(3, this.vialIndicator3, true);
		}
		
		/// <summary>
		/// Off the grid it rounds down and zeroes the seconds: 10:07:30 becomes 10:05:00. On the
		/// grid it subtracts a fixed five minutes and keeps the seconds: 10:05:30 becomes 10:00:30.
		/// </summary>
		private DateTime PreviousXMinuteItem(DateTime aDateTime, int minuteGranularity)
		{
			int minutes = aDateTime.Minute;
			if (minutes % minuteGranularity == 0)
			{
				aDateTime = aDateTime.Subtract(new TimeSpan(0, 5, 0));
			}
			else
			{
				int hours = aDateTime.Hour;
				minutes = (minutes / minuteGranularity) * minuteGranularity;
				aDateTime = new DateTime(aDateTime.Year, aDateTime.Month, aDateTime.Day, hours, minutes, 0);
			}
			return aDateTime;
		}
		
		/// <summary>
		/// Writes the selected time into theLastVial and its FormStatusBar record. Programmatic
		/// index changes from SetSampleTimeCombo and the arrow buttons also come through here.
		/// </summary>
		private void comboBoxSoundNewSampleTime_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ResetTimer();
			if (comboBoxSoundNewSampleTime.SelectedIndex > -1 && theLastVial != null)
			{
				theLastVial.VialDateTime = ((TimeItem) comboBoxSoundNewSampleTime.SelectedItem).theDateTime;
				
				VialStatus sta = FormStatusBar.GetUniqueInstance().FindVialStatus(theLastVial.VialNr);
				
				if (sta != null)
				{
					sta.VialDateTime = theLastVial.VialDateTime;
				}
			}
		}

		/// <summary>
		/// The next FillSampleTimeCombo builds its list from this time, until a GotFocus replaces
		/// it.
		/// </summary>
		private void AcceptNewSampleTime()
		{
			if (comboBoxSoundNewSampleTime.SelectedIndex > -1)
			{
				this.newSampleTime = ((TimeItem) comboBoxSoundNewSampleTime.SelectedItem).theDateTime;
			}
		}

		private void AcceptNewVialID()
		{
			if (this.tbVialID.Visible)
			{
				
			}
		}
		
		/// <summary>
		/// Also wired to the form's Click event. It re-applies the current combo selection to
		/// theLastVial by calling the change handler directly.
		/// </summary>
		private void panelVials_Click(object sender, System.EventArgs e)
		{
			ResetTimer();
			comboBoxSoundNewSampleTime_SelectedIndexChanged(sender, e);
			AcceptNewSampleTime();
			if (tbVialID.Visible)
			{
				AcceptNewVialID();
			}
		}

		/// <summary>
		/// Has no bounds check; coloredButtonPrevious_Click and coloredButtonLater_Click keep the
		/// index in range.
		/// </summary>
		private void UpDownNewSampleTime( bool up)
		{
			if (up) comboBoxSoundNewSampleTime.SelectedIndex = comboBoxSoundNewSampleTime.SelectedIndex + 1;
			else comboBoxSoundNewSampleTime.SelectedIndex = comboBoxSoundNewSampleTime.SelectedIndex - 1;
		}
		
		/// <summary>
		/// Lowering the index moves to a later time in the combo's list.
		/// </summary>
		private void coloredButtonPrevious_Click(object sender, System.EventArgs e)
		{
			if (this.comboBoxSoundNewSampleTime.SelectedIndex > 0)
			{
				UpDownNewSampleTime(false);
			}
		}

		/// <summary>
		/// Raising the index moves to an earlier time in the combo's list.
		/// </summary>
		private void coloredButtonLater_Click(object sender, System.EventArgs e)
		{
			if (this.comboBoxSoundNewSampleTime.SelectedIndex < this.comboBoxSoundNewSampleTime.Items.Count - 1)
			{
				UpDownNewSampleTime(true);
			}
		}
		
		/// <summary>
		/// Moving over the combo counts as activity for the inactivity timeout.
		/// </summary>
		private void comboBoxSoundNewSampleTime_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			ResetTimer();
		}

		private void vialIndicator4_Click(object sender, System.EventArgs e)
		{
			vialIndicatorClick(4, this.vialIndicator4, true);
		}

		private void vialIndicator5_Click(object sender, System.EventArgs e)
		{
			vialIndicatorClick(5, this.vialIndicator5, true);
		}

		private void vialIndicator6_Click(object sender, System.EventArgs e)
		{
			vialIndicatorClick(6, this.vialIndicator6, true);
		}

		private void vialIndicator7_Click(object sender, System.EventArgs e)
		{
			vialIndicatorClick(7, this.vialIndicator7, true);
		}

		private void vialIndicator8_Click(object sender, System.EventArgs e)
		{
			vialIndicatorClick(8, this.vialIndicator8, true);
		}

		private void vialIndicator9_Click(object sender, System.EventArgs e)
		{
			vialIndicatorClick(9, this.vialIndicator9, true);
		}

		private void vialIndicator10_Click(object sender, System.EventArgs e)
		{
			vialIndicatorClick(10, this.vialIndicator10, true);
		}

		private void vialIndicator11_Click(object sender, System.EventArgs e)
		{
			vialIndicatorClick(11, this.vialIndicator11, true);
		}

		private void vialIndicator12_Click(object sender, System.EventArgs e)
		{
			vialIndicatorClick(12, this.vialIndicator12, true);
		}

		private void vialIndicator13_Click(object sender, System.EventArgs e)
		{
			vialIndicatorClick(13, this.vialIndicator13, true);
		}

		private void vialIndicator14_Click(object sender, System.EventArgs e)
		{
			vialIndicatorClick(14, this.vialIndicator14, true);
		}

		private void vialIndicator15_Click(object sender, System.EventArgs e)
		{
			vialIndicatorClick(15, this.vialIndicator15, true);
		}

		private void vialIndicator16_Click(object sender, System.EventArgs e)
		{
			vialIndicatorClick(16, this.vialIndicator16, true);
		}
		
		private void panelVials_Paint(object sender, PaintEventArgs e)
		{
			if (lineStartY == lineEndY)
			{
				return;
			}
			// Both lines use the same x, so they are vertical; the bottom one uses
			// bottomLineStartY and bottomLineEndY.
			e.Graphics.DrawLine(new Pen(Color.Black), lineStartX, lineStartY,  lineEndX, lineEndY);
			e.Graphics.DrawLine(new Pen(Color.Black), lineStartX, bottomLineStartY, lineEndX, bottomLineEndY);
		}

		private void labelTime_Click(object sender, System.EventArgs e)
		{
			
		}

		/// <summary>
		/// Fires for typing and also when the code sets the text in SetVial or FixLabel, so the
		/// selected vial and its FormStatusBar record always get the box's current text.
		/// </summary>
		private void tbVialID_TextChanged(object sender, System.EventArgs e)
		{
			if (theLastVial != null)
			{
				theLastVial.VialID = this.tbVialID.Text;
				SetFormStatusVialID(theLastVial.VialNr, theLastVial.VialID);
			}
			
		}

		private void tbVialID_LostFocus(object sender, EventArgs e)
		{
			if (theLastVial != null)
			{
				theLastVial.VialID = this.tbVialID.Text;
				SetFormStatusVialID(theLastVial.VialNr, theLastVial.VialID);
			}
		}
		/// <summary>
		/// FixLabel reads PatientPosition to decide whether the vial ID box is shown.
		/// </summary>
		public void SetVialPatientPosition(int vial, int patientPosition)
		{
			VialIndicator indicator = null;
			indicator = FindIndicator(vial);
			if (indicator == null) return;
			
			indicator.PatientPosition = patientPosition;
		}

		/// <summary>
		/// Builds a list from the reagent slots, opens FormSelectAnalytes on it by reference, and
		/// on OK writes each choice back to the controller. Blocked is the inverse of
		/// GetAnalyseForAnalyte. It uses theLastVial without a null check, so a vial must be
		/// selected. The blink state is refreshed whether or not the dialog was confirmed.
		/// </summary>
		private void cbSelectAnalytes_Click(object sender, System.EventArgs e)
		{
			ArrayList reagentList = new ArrayList();
			ReagentVialStatus status;
			string analyteText;

			// Reagent slots 1 to 8 are checked; empty slots and those in any other status are left
			// out of the list.
			for (int i = 1; i < 9; i++)
			{
				status = FormStatusBar.GetUniqueInstance().GetReagentVial(i);
				if (status == null) continue;
				if (status.Status == ReagentStatus.FullyCalibrated || status.Status == ReagentStatus.Blocked || status.Status == ReagentStatus.PartlyCalibrated || status.Status == ReagentStatus.NotCalibrated)
				{
					analyteText = theCommonGui.GetString("str" + status.AnalyteCode);
					ReagentsSelected rs = new ReagentsSelected(status.Position, true, status.AnalyteCode, analyteText);
					rs.Blocked = !theIViewController.GetAnalyseForAnalyte(theLastVial.VialNr, rs.AnalyteCode);
					reagentList.Add(rs);
				}
			}
			
			string location = FormStatusBar.GetUniqueInstance().GetVialCatheterLocation(theLastVial.VialNr);
			string name = "";
			
			string header = string.Format(theCommonGui.GetString("strFormSelectAnalytesHeader"), location, name, theLastVial.VialNr);
			FormSelectAnalytes form = new FormSelectAnalytes(this, theLastVial.VialNr, ref reagentList, header, RennodexParameters.CLIAEnabled);
			if (form.ShowDialog() == DialogResult.OK)
			{
				foreach (ReagentsSelected rs in reagentList)
				{
					theIViewController.SetAnalyseForAnalyte(theLastVial.VialNr, rs.AnalyteCode, !rs.Blocked);
				}
			}
			CheckBlockedAnalytes(theLastVial.VialNr);
			
			form.Dispose();
		}
		
	}
}
