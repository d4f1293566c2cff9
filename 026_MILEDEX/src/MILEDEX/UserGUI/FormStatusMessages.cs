/*
 * Collects status messages and shows them in a list in a fixed-position dialog. AddToList only
 * queues a line and lights the status icon. DoShow or the Update button later moves queued lines
 * into the list box, dropping older entries of the same InfoType. Shows are held back while a
 * modal dialog is counted, after OK until a new line arrives, and for AlarmOffTimeInterval after
 * Alarm Off. OK clears the list and restores the previously active dialog. Print writes the list
 * to each reachable storage device and hands a formatted copy to the print form.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

using MILEDEX.Common;
using MILEDEX.Common.GUI.Enums;
using MILEDEX.Common.GUI;

namespace MILEDEX.UserGUI
{
	/// <summary>
	/// Summary description for FormStatusMessages.
	/// </summary>
	public class FormStatusMessages : System.Windows.Forms.Form
	{
		private WinCEControls.TransparentLabel transparentLabel1;
		private WinCEControls.ColoredButton coloredButtonOK;
		private WinCEControls.CheckBoxSound checkBoxSoundExtendedInformation;
		public bool AlarmOff = false;
		private WinCEControls.ColoredButton coloredButtonAlarmOff;
		private WinCEControls.ColoredButton coloredButtonPrint;
		/// <summary>
		/// Set by OK and cleared whenever a line is added; while true, ShowFormAlarmRestricted does
		/// nothing.
		/// </summary>
		private bool OKPressed = false;
		private FormInitial formInitial;
		/// <summary>
		/// Rebuilt on each Print click and passed to FormPrint as the lines to print.
		/// </summary>
		internal ArrayList printStrings = new ArrayList();

		/// <summary>
		/// MinValue means no mute. Showing resumes once AlarmOffTime plus AlarmOffTimeInterval has
		/// passed; for example, Alarm Off at 10:00:00 with 120 s mutes automatic showing until
		/// 10:02:00.
		/// </summary>
		private System.DateTime AlarmOffTime = System.DateTime.MinValue;
		public TimeSpan AlarmOffTimeInterval = TimeSpan.FromSeconds(120);
		/// <summary>
		/// Set by AddToList, consumed by DoShow and cleared when the form gets focus.
		/// </summary>
		public bool WantsFocus = false;
		/// <summary>
		/// True while an entry's detail dialog is open; automatic showing is skipped meanwhile.
		/// </summary>
		public bool IsDisplayingMessageBox = false;
		/// <summary>
		/// Used by DoShow(true) to throttle repeated shows to one per 3 seconds.
		/// </summary>
		private DateTime lastShowTime = DateTime.MinValue;

		/// <summary>
		/// Counts nested modal dialogs: each true increments and each false decrements, clamped at
		/// zero. Setting true twice and false once leaves ModalDialog true.
		/// </summary>
		private int _ModalDialogCounter = 0;
		public bool ModalDialog
		{
			get
			{
				return _ModalDialogCounter > 0;
			}
			set
			{
				if (value == true)
				{
					_ModalDialogCounter++;
				}
				else
				{
					_ModalDialogCounter--;
					if (_ModalDialogCounter < 0)
					{
						_ModalDialogCounter = 0;
					}
				}
			}
		}

		private MILEDEX.WinCEControls.ColoredButton btnUpdate;
		private WinCEControls.ListBoxOwnerDrawn listBoxStatusMessage;
		private PictureBox pictureBox1;

		/// <summary>
		/// Queue of lines waiting to enter the list box; ReallyAddToList swaps it for an empty list
		/// before processing.
		/// </summary>
		ArrayList theAddedLines = new ArrayList();

		/// <summary>
		/// constructor.
		/// </summary>
		/// <param name="f"></param>
		public FormStatusMessages(FormInitial f)
		{
			InitializeComponent();			
			formInitial = f;
			// Set after InitializeComponent so this size replaces whatever size the resources
			// applied.
			this.Width = 786;
			this.Height = 517;
		}

		/// <summary>
		/// clean up all resources.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		/// <summary>
		/// The NextControl links make OK, Print and Alarm Off a cycle; Update also points to Print.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormStatusMessages));
			transparentLabel1 = new WinCEControls.TransparentLabel();
			coloredButtonOK = new WinCEControls.ColoredButton();
			coloredButtonPrint = new WinCEControls.ColoredButton();
			coloredButtonAlarmOff = new WinCEControls.ColoredButton();
			checkBoxSoundExtendedInformation = new WinCEControls.CheckBoxSound();
			btnUpdate = new WinCEControls.ColoredButton();
			listBoxStatusMessage = new WinCEControls.ListBoxOwnerDrawn();
			pictureBox1 = new PictureBox();
			((System.ComponentModel.ISupportInitialize)(pictureBox1)).BeginInit();
			SuspendLayout();
			// 
			// transparentLabel1
			// 
			transparentLabel1.BackColor = Color.FromArgb(((Int32)(221)), ((Int32)(221)), ((Int32)(221)));
			transparentLabel1.Blink = 0;
			resources.ApplyResources(transparentLabel1, "transparentLabel1");
			transparentLabel1.ForeColor = Color.FromArgb(((Int32)(57)), ((Int32)(57)), ((Int32)(57)));
			transparentLabel1.FrameColor = Color.Black;
			transparentLabel1.Framed = false;
			transparentLabel1.Name = "transparentLabel1";
			transparentLabel1.TextAlign = ContentAlignment.TopLeft;
			transparentLabel1.Transparent = false;
			// 
			// coloredButtonOK
			// 
			coloredButtonOK.BackColor = Color.FromArgb(((Int32)(153)), ((Int32)(204)), ((Int32)(153)));
			coloredButtonOK.BackColorControl = null;
			coloredButtonOK.Blink = 0;
			coloredButtonOK.DrawStyle = (MILEDEX.WinCEControls.DrawStyleEnum)(3);
			resources.ApplyResources(coloredButtonOK, "coloredButtonOK");
			coloredButtonOK.LastControl = null;
			coloredButtonOK.MultipleLines = false;
			coloredButtonOK.Name = "coloredButtonOK";
			coloredButtonOK.NextControl = coloredButtonPrint;
			coloredButtonOK.NormalImage = (Image)(resources.GetObject("coloredButtonOK.NormalImage"));
			coloredButtonOK.PressedImage = (Image)(resources.GetObject("coloredButtonOK.PressedImage"));
			coloredButtonOK.RepeatKey = false;
			coloredButtonOK.Transparent = true;
			coloredButtonOK.Type = (MILEDEX.WinCEControls.KeyType)(4);
			coloredButtonOK.Click += new System.EventHandler(coloredButtonOK_Click);
			// 
			// coloredButtonPrint
			// 
			coloredButtonPrint.BackColor = Color.FromArgb(((Int32)(153)), ((Int32)(204)), ((Int32)(153)));
			coloredButtonPrint.BackColorControl = null;
			coloredButtonPrint.Blink = 0;
			coloredButtonPrint.DrawStyle = (MILEDEX.WinCEControls.DrawStyleEnum)(3);
			resources.ApplyResources(coloredButtonPrint, "coloredButtonPrint");
			coloredButtonPrint.LastControl = null;
			coloredButtonPrint.MultipleLines = false;
			coloredButtonPrint.Name = "coloredButtonPrint";
			coloredButtonPrint.NextControl = coloredButtonAlarmOff;
			coloredButtonPrint.NormalImage = (Image)(resources.GetObject("coloredButtonPrint.NormalImage"));
			coloredButtonPrint.PressedImage = (Image)(resources.GetObject("coloredButtonPrint.PressedImage"));
			coloredButtonPrint.RepeatKey = false;
			coloredButtonPrint.Transparent = true;
			coloredButtonPrint.Type = (MILEDEX.WinCEControls.KeyType)(0);
			coloredButtonPrint.Click += new System.EventHandler(coloredButtonPrint_Click);
			// 
			// coloredButtonAlarmOff
			// 
			coloredButtonAlarmOff.BackColor = Color.FromArgb(((Int32)(153)), ((Int32)(204)), ((Int32)(153)));
			coloredButtonAlarmOff.BackColorControl = null;
			coloredButtonAlarmOff.Blink = 0;
			coloredButtonAlarmOff.DrawStyle = (MILEDEX.WinCEControls.DrawStyleEnum)(3);
			resources.ApplyResources(coloredButtonAlarmOff, "coloredButtonAlarmOff");
			coloredButtonAlarmOff.LastControl = null;
			coloredButtonAlarmOff.MultipleLines = false;
			coloredButtonAlarmOff.Name = "coloredButtonAlarmOff";
			coloredButtonAlarmOff.NextControl = coloredButtonOK;
			coloredButtonAlarmOff.NormalImage = (Image)(resources.GetObject("coloredButtonAlarmOff.NormalImage"));
			coloredButtonAlarmOff.PressedImage = (Image)(resources.GetObject("coloredButtonAlarmOff.PressedImage"));
			coloredButtonAlarmOff.RepeatKey = false;
			coloredButtonAlarmOff.Transparent = true;
			coloredButtonAlarmOff.Type = (MILEDEX.WinCEControls.KeyType)(0);
			coloredButtonAlarmOff.Click += new System.EventHandler(coloredButtonAlarmOff_Click);
			// 
			// checkBoxSoundExtendedInformation
			// 
			resources.ApplyResources(checkBoxSoundExtendedInformation, "checkBoxSoundExtendedInformation");
			checkBoxSoundExtendedInformation.ForeColor = Color.FromArgb(((Int32)(57)), ((Int32)(57)), ((Int32)(57)));
			checkBoxSoundExtendedInformation.Name = "checkBoxSoundExtendedInformation";
			checkBoxSoundExtendedInformation.PenColor = Color.FromArgb(((Int32)(57)), ((Int32)(57)), ((Int32)(57)));
			checkBoxSoundExtendedInformation.Silent = false;
			checkBoxSoundExtendedInformation.CheckStateChanged += new System.EventHandler(checkBoxSoundExtendedInformation_CheckStateChanged);
			// 
			// btnUpdate
			// 
			btnUpdate.BackColor = Color.FromArgb(((Int32)(153)), ((Int32)(204)), ((Int32)(153)));
			btnUpdate.BackColorControl = null;
			btnUpdate.Blink = 0;
			btnUpdate.DrawStyle = (MILEDEX.WinCEControls.DrawStyleEnum)(3);
			resources.ApplyResources(btnUpdate, "btnUpdate");
			btnUpdate.LastControl = null;
			btnUpdate.MultipleLines = false;
			btnUpdate.Name = "btnUpdate";
			btnUpdate.NextControl = coloredButtonPrint;
			btnUpdate.NormalImage = (Image)(resources.GetObject("btnUpdate.NormalImage"));
			btnUpdate.PressedImage = (Image)(resources.GetObject("btnUpdate.PressedImage"));
			btnUpdate.RepeatKey = false;
			btnUpdate.Transparent = true;
			btnUpdate.Type = (MILEDEX.WinCEControls.KeyType)(0);
			btnUpdate.Click += new System.EventHandler(btnUpdate_Click);
			// 
			// listBoxStatusMessage
			// 
			listBoxStatusMessage.BackColor = Color.White;
			listBoxStatusMessage.BorderColor = Color.Black;
			listBoxStatusMessage.BorderStyle = BorderStyle.FixedSingle;
			resources.ApplyResources(listBoxStatusMessage, "listBoxStatusMessage");
			listBoxStatusMessage.ForeColor = Color.Black;
			listBoxStatusMessage.Indicator = (MILEDEX.WinCEControls.IndicatorEnum)(0);
			listBoxStatusMessage.InhibitIndexChangeDelegate = false;
			listBoxStatusMessage.LoosingFocus = false;
			listBoxStatusMessage.MarkedIndex = -1;
			listBoxStatusMessage.MaxShownItems = 19;
			listBoxStatusMessage.Name = "listBoxStatusMessage";
			listBoxStatusMessage.OriginalWidth = 740;
			listBoxStatusMessage.SelectedIndex = -1;
			listBoxStatusMessage.Silent = false;
			// 
			// pictureBox1
			// 
			resources.ApplyResources(pictureBox1, "pictureBox1");
			pictureBox1.Name = "pictureBox1";
			pictureBox1.TabStop = false;
			// 
			// FormStatusMessages
			// 
			AutoScaleMode = AutoScaleMode.Inherit;
			BackColor = Color.FromArgb(((Int32)(221)), ((Int32)(221)), ((Int32)(221)));
			resources.ApplyResources(this, "$this");
			ControlBox = false;
			Controls.Add(pictureBox1);
			Controls.Add(listBoxStatusMessage);
			Controls.Add(btnUpdate);
			Controls.Add(coloredButtonPrint);
			Controls.Add(coloredButtonAlarmOff);
			Controls.Add(checkBoxSoundExtendedInformation);
			Controls.Add(coloredButtonOK);
			Controls.Add(transparentLabel1);
			FormBorderStyle = FormBorderStyle.None;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "FormStatusMessages";
			LocationChanged += FormStatusMessages_LocationChanged;
			GotFocus += FormStatusMessages_GotFocus;
			LostFocus += FormStatusMessages_LostFocus;
			Resize += FormStatusMessages_Resize;
			((System.ComponentModel.ISupportInitialize)(pictureBox1)).EndInit();
			ResumeLayout(false);
		}


		/// <summary>
		/// Each condition must hold in turn: no modal dialog, OK not pressed since the last added
		/// line, mute window over. WantsFocus is set at that point even when forceShow is false.
		/// Actual showing also needs no open detail dialog and a non-empty list.
		/// </summary>
		private void ShowFormAlarmRestricted(bool forceShow)
		{
			if (ModalDialog)
				return;

			if (!OKPressed)
			{
				if (AlarmOffTime.Add(AlarmOffTimeInterval) < System.DateTime.Now)
				{
					WantsFocus = true;
					if (forceShow)
					{
						if (!IsDisplayingMessageBox)
						{
							if (listBoxStatusMessage.Items.Count > 0)
							{
								// The background is raised first so this form ends up above it.
								formInitial.BringBackgroundToFront();
								if (!Visible)
								{
									Show();
									formInitial.SetLastDialog(DialogForm.DialogFormStatusMessages);
								}
								this.BringToFront();
							}
						}
					}
				}
			}
		}

		private void ShowFormAlarmRestricted()
		{
			ShowFormAlarmRestricted(true);
		}

		/// <summary>
		/// Shifts AlarmOffTime by the clock change so a running mute keeps its remaining length.
		/// For a backward change, the guard skips a shift that would go below DateTime.MinValue and
		/// throw. For example, with AlarmOffTime at MinValue and the clock moved back one hour, the
		/// check returns early.
		/// </summary>
		public void TimeChanged(TimeSpan newTimeMinusOldTime)
		{
			if (newTimeMinusOldTime < new TimeSpan(0))
			{
				if (this.AlarmOffTime < DateTime.MinValue.Subtract(newTimeMinusOldTime))
				{
					return;
				}
			}
			this.AlarmOffTime = this.AlarmOffTime.Add(newTimeMinusOldTime);
		}

		/// <summary>
		/// Only queues the line; the list box is untouched until DoShow or Update processes the
		/// queue.
		/// </summary>
		public void AddToList(RunInfoListBox riAdd)
		{
			if (theAddedLines == null)
			{
				theAddedLines = new ArrayList();
			}
			theAddedLines.Add(riAdd);
			WantsFocus = true;
			formInitial.formStatus.ShowStatusMessagesIcon(true);
		}

		/// <summary>
		/// Hides and stops blinking the Update button, then adds every queued line. Only the last
		/// line is passed doShow=true, so a batch can trigger at most one show. Returns true if at
		/// least one line was actually added.
		/// </summary>
		private bool ReallyAddToList()
		{
			if (theAddedLines == null)
			{
				return false;
			}
			else
			{
				btnUpdate.Visible = false;
				btnUpdate.Blink = 0;
				
				if (theAddedLines.Count == 0)
				{
					return false;
				}
				RunInfoListBox aLine;
				bool addedAtLeastOne = false;
				// The queue is detached first, so lines queued during processing wait for the next
				// pass.
				ArrayList pendingLines = theAddedLines;
				theAddedLines = new ArrayList();

				for (int lineIndex = 0; lineIndex < pendingLines.Count; lineIndex++)
				{
					aLine = ((RunInfoListBox)pendingLines[lineIndex]);
					if (ReallyAddToList(aLine, lineIndex == (pendingLines.Count - 1)))
					{
						addedAtLeastOne = true;
					}
				}
				return addedAtLeastOne;
			}
		}
		/// <summary>
		/// Lists above 201 items reject new lines. Earlier entries sharing the new line's InfoType
		/// are removed, with i not advanced because the next item shifts into place. An identical
		/// message in the last entry, or a same-type non-run-info entry second from the end, blocks
		/// the add. Example: [X1, Y, X2] plus X3 with new text removes X1, keeps X2 as last and
		/// gives [Y, X2, X3].
		/// </summary>
		private bool ReallyAddToList(RunInfoListBox riAdd, bool doShow)
		{
			if (listBoxStatusMessage.Items.Count > 201)
			{
				return false;
			}
			int i = 0;
			bool add = true;
			RunInfoListBox other = null;
			OKPressed = false;

			// The new line takes the current extended-information setting of the check box.
			riAdd.ExtendedInformation = checkBoxSoundExtendedInformation.Checked;
			while (i < listBoxStatusMessage.Items.Count)
			{
				other = (RunInfoListBox)(listBoxStatusMessage.Items[i]);
				if (other.InfoType == riAdd.InfoType)
				{
					if ((i == listBoxStatusMessage.Items.Count - 2) && !(other.IsRunInfo))
					{
						add = false;
						break;
					}
					if (i == listBoxStatusMessage.Items.Count - 1)
					{
						if (other.MessageString == riAdd.MessageString)
						{
							add = false;
						}
						break;
					}
					listBoxStatusMessage.Items.RemoveAt(i);
				}
				else
				{
					i++;
				}
			}
			if (add)
			{
				listBoxStatusMessage.Items.Add(riAdd);
				// A run-info line is always listed, but it triggers a show only when its text
				// differs from the last run info recorded.
				if (riAdd.IsRunInfo)
				{
					if (LastRennodexRunInfo != riAdd.MessageString)
					{
						LastRennodexRunInfo = riAdd.MessageString;
						if (doShow)
						{
						    ShowFormAlarmRestricted();
						}
					}
				}
				else
				{
					if (doShow)
					{
					    ShowFormAlarmRestricted();
					}
				}
			}
			else
			{
				if(doShow)
				{
				    ShowFormAlarmRestricted();
				}
			}
			// Past 200 items the full DoShow path runs, which also disables the status form.
			if (listBoxStatusMessage.Items.Count > 200)
			{
				if(doShow)
				{
				    DoShow();
				}
			}
			return add;
		}

		/// <summary>
		/// Text of the most recent run-info line added, used to avoid showing again for repeated
		/// text.
		/// </summary>
		public string LastRennodexRunInfo
		{
			get { return _lastRennodexRunInfo; }
			set { _lastRennodexRunInfo = value; }
		}

		private string _lastRennodexRunInfo = "";

		/// <summary>
		/// Cleared when OK is pressed.
		/// </summary>
		public string LastRennodexError
		{
			get { return _lastRennodexError; }
			set { _lastRennodexError = value; }
		}

		private string _lastRennodexError = "";

		public void SetLastDialog()
		{
			SetLastDialog(false);
		}

		/// <summary>
		/// With fromPublic, opens the dialog that matches the status form's current tab; other tabs
		/// open nothing. Otherwise it restores whatever LastRackHolderOutDialog names. If that is
		/// this form itself, the next-to-last dialog is shown instead, so the form does not reopen
		/// itself.
		/// </summary>
		public void SetLastDialog(bool fromPublic)
		{
			if (fromPublic)
			{
				if (formInitial.formStatus.currentTab == FormStatus.DialogIndicatorTab.ditPatient)
				{
					formInitial.DoShow(DialogForm.DialogFormPatient);
				}
				else if (formInitial.formStatus.currentTab == FormStatus.DialogIndicatorTab.ditActions)
				{
					formInitial.DoShow(DialogForm.DialogFormActions);
				}
				else if (formInitial.formStatus.currentTab == FormStatus.DialogIndicatorTab.ditGraph)
				{
					formInitial.DoShow(DialogForm.DialogFormGraphs);
				}
				return;
			}
			switch (formInitial.formStatus.LastRackHolderOutDialog)
			{
				case DialogForm.DialogFormPatient:
					formInitial.formPatient.RestoreDialog();
					break;
				case DialogForm.DialogFormActions:
					formInitial.formActions.RestoreDialog();
					break;
				case DialogForm.DialogFormGraphs:
					formInitial.formGraphs.RestoreDialog();
					break;
				case DialogForm.DialogFormInitial:
					if (formInitial.formStatus.Started)
					{
						formInitial.DoShow(DialogForm.DialogFormPatient);
					}
					else
					{
						formInitial.BringToFront();
					}
					break;
				case DialogForm.DialogFormControlSamples:
					formInitial.formControlSamples.Activate();
					break;
				case DialogForm.DialogFormForscusVials:
					formInitial.formGraphs.DoAnalyse();
					break;
				case DialogForm.DialogFormEvents:
					formInitial.formGraphs.frmEvents.Activate();
					break;
				case DialogForm.DialogFormBatchNew:
					formInitial.formActions.theNewBatchForm.RestoreDialog();
					break;
				case DialogForm.DialogFormCassetteCode:
					formInitial.formCassetteCode.RestoreDialog();
					break;
				case DialogForm.DialogFormMDPoints:
					formInitial.formGraphs.frmMDPoints.Activate();
					break;
				case DialogForm.DialogFormPrint:
					formInitial.DoShow(DialogForm.DialogFormPrint);
					break;
				case DialogForm.DialogFormStatusMessages:
					formInitial.DoShow(formInitial.GetNextToLastDialog());
					break;
				default:
					formInitial.DoShow(formInitial.GetNextToLastDialog());
					if (formInitial.GetNextToLastDialog() == DialogForm.DialogFormGraphs)
					{
						formInitial.formGraphs.BringToFront();
					}
					break;
			}
		}

		/// <summary>
		/// Each item is removed and reinserted at the same index so the list box redraws it with
		/// the new setting while keeping the order.
		/// </summary>
		private void checkBoxSoundExtendedInformation_CheckStateChanged(
			object sender, 
			System.EventArgs e)
		{
			lock (listBoxStatusMessage)
			{
				RunInfoListBox rilSound;
				for (int i = 0; i < listBoxStatusMessage.Items.Count; i++)
				{
					rilSound = (RunInfoListBox)(listBoxStatusMessage.Items[i]);
					rilSound.ExtendedInformation = checkBoxSoundExtendedInformation.Checked;
					listBoxStatusMessage.Items.RemoveAt(i);
					listBoxStatusMessage.Items.Insert(i, rilSound);
				}
			}
		}

		private void checkBoxSoundAlarmOff_CheckStateChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Hides and clears everything. OKPressed then blocks automatic showing until a new line is
		/// added, and the prior dialog is restored last.
		/// </summary>
		private void coloredButtonOK_Click(object sender, System.EventArgs e)
		{
			OKPressed = true;
			this.DialogResult = DialogResult.OK;
			LastRennodexError = "";
			listBoxStatusMessage.Items.Clear();
			formInitial.formStatus.ShowStatusMessagesIcon(false);
			this.Hide();
			SetLastDialog();
		}

		/// <summary>
		/// Recording the time starts the mute window before doing everything OK does.
		/// </summary>
		private void coloredButtonAlarmOff_Click(object sender, System.EventArgs e)
		{
			AlarmOffTime = DateTime.Now;
			coloredButtonOK_Click(sender, e);
		}

		private void listBoxStatusMessage_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int index = listBoxStatusMessage.SelectedIndex;
			if (index >= 0)
			{
				IsDisplayingMessageBox = true;
				RunInfoListBox ril = (RunInfoListBox)listBoxStatusMessage.Items[index];
				ril.ExtendedInformation = true;
				FormYesNo.ShowDialog(ril.ToString(true));
				IsDisplayingMessageBox = false;
			}
		}

		private void FormStatusMessages_LostFocus(object sender, EventArgs e)
		{

		}
		/// <summary>
		/// A header line with the current time, then each entry with ExtendedInformation forced on
		/// for the item itself.
		/// </summary>
		ArrayList GetStatusMessages()
		{
			ArrayList printStrings = new ArrayList();

			printStrings.Add(string.Format(System.Globalization.CultureInfo.CurrentCulture,
						formInitial.LocRM.GetString("strStatusMessageReport"), DateTime.Now.ToString()) + "\n");
			RunInfoListBox aLine;
			for (int index = 0; index < listBoxStatusMessage.Items.Count; index++)
			{
				aLine = (RunInfoListBox)listBoxStatusMessage.Items[index];
				aLine.ExtendedInformation = true;
				printStrings.Add(aLine.ToString());
			}
			return printStrings;
		}
		/// <summary>
		/// A null storage path skips the device. The file is overwritten, not appended. The finally
		/// block resets the media indicator and closes the writer, ignoring close errors.
		/// </summary>
		void DoTheActualSave(ArrayList statusMessages, PatientDataDeviceEnum dataDevice)
		{
			string storePath = FormInitial.GetStoragePath(dataDevice, true);
			if (storePath != null)
			{
				StreamWriter sw = new StreamWriter(Path.Combine(storePath, "StatusMessages.txt"), false);
				try
				{
					foreach (string aLine in statusMessages)
						sw.WriteLine(aLine);
				}
				finally
				{
					formInitial.formStatus.SetExternalMedia();
					try
					{
						sw.Close();
					}
					catch
					{
					}
				}
			}
		}
		/// <summary>
		/// Saves to the SD card folder, the USB store and, if enabled, the network store. Each
		/// device sits in its own try, so one failing device does not stop the others. The
		/// indicator shows the device being written and is reset afterwards.
		/// </summary>
		private void coloredButtonPrint_Click(object sender, System.EventArgs e)
		{
			ArrayList statusMessages = GetStatusMessages();
			try
			{
				if (Directory.Exists("C:\\PELNOVIK\\SDMEMORY\\"))
				{
					formInitial.formStatus.SetExternalMedia(ExternalMedia.SDCard);
					DoTheActualSave(statusMessages, PatientDataDeviceEnum.SDCard);
				}
			}
			catch{}
			try
			{
				if (Directory.Exists(MILEDEX.Common.CommonConstants.USB_STORE))
				{
					formInitial.formStatus.SetExternalMedia(ExternalMedia.USBMemory);
					DoTheActualSave(statusMessages, PatientDataDeviceEnum.USB);
				}
			}
			catch{}
			finally
			{
				formInitial.formStatus.SetExternalMedia();
			}
			if (RennodexParameters.UseNetworkStore)
			{
				try
				{
					if (Directory.Exists(RennodexParameters.NetworkStore))
					{
						formInitial.formStatus.SetExternalMedia(ExternalMedia.NetworkStore);
						DoTheActualSave(statusMessages, PatientDataDeviceEnum.Network);
					}

				}
				catch{}
			}
			formInitial.formStatus.SetExternalMedia();

			try
			{
				printStrings.Clear();

				string SerialNo = formInitial.theIViewController.GetSerialNo();
				// A missing serial number prints as empty after "S/N=".
				if (SerialNo == null)
					SerialNo = "";

				printStrings.Add(string.Format(System.Globalization.CultureInfo.CurrentCulture,
									formInitial.LocRM.GetString("strStatusMessageReport"), DateTime.Now) + "\n ");


				printStrings.Add(string.Format("{0}  S/N={1}",
												formInitial.LocRM.GetString("stringRennodex"), SerialNo));

				RunInfoListBox aLine;
				for (int index = 0; index < listBoxStatusMessage.Items.Count; index++)
				{
					aLine = (RunInfoListBox)listBoxStatusMessage.Items[index];
					aLine.ExtendedInformation = true;
					printStrings.Add(aLine.ToString(false) + "\n");
				}
				printStrings.Add("\n");
			}
			catch
			{
			}

			if (!(formInitial.formGraphs.isPrinting))
			{
				string doctor = string.Format(System.Globalization.CultureInfo.CurrentCulture,
					formInitial.LocRM.GetString("strStatusMessageReport"), DateTime.Now);

				// The print form is created once and reused through UpdatePatientData. Nothing is
				// shown while the graphs form is already printing.
				if (formInitial.formGraphs.formPrint == null)
					formInitial.formGraphs.formPrint = new FormPrint(formInitial, printStrings, enumPrintSource.psStatusMessages, doctor);
				else
					formInitial.formGraphs.formPrint.UpdatePatientData(printStrings, enumPrintSource.psStatusMessages, doctor);

				formInitial.DoShow((IForscusForms)formInitial.formGraphs.formPrint);
			}
		}
		/// <summary>
		/// Returns at once under a modal dialog. With slowShow, it also returns within 3 s of the
		/// last show: shown at 10:00:01, a call at 10:00:03 returns and one at 10:00:05 proceeds.
		/// Queued lines are processed even while muted. If WantsFocus was already set, the form is
		/// shown and raised regardless of the mute and the flag is cleared. Otherwise, newly added
		/// lines make it request focus asynchronously.
		/// </summary>
		public void DoShow(bool slowShow)
		{
			if (ModalDialog)
			{
				return;
			}
			if (slowShow)
			{
				if (DateTime.Now.Subtract(lastShowTime) < TimeSpan.FromSeconds(3))
				{
					return;
				}
			}

			if (DateTime.Now > AlarmOffTime.Add(AlarmOffTimeInterval))
			{
				if (listBoxStatusMessage.Items.Count > 0)
				{
					if (!this.IsDisplayingMessageBox)
					{
						if (formInitial.formStatus.LastShownDialog == DialogForm.DialogFormGraphs)
						{
							formInitial.BringBackgroundToFront();
						}
						formInitial.formStatus.BringToFront();
						if (!Visible)
						{
							Show();
							formInitial.SetLastDialog(DialogForm.DialogFormStatusMessages);
						}
						lastShowTime = System.DateTime.Now;
					}
				}
			}

			bool wantsFocus = WantsFocus;
			WantsFocus = ReallyAddToList();
			if (wantsFocus)
			{
				WantsFocus = true;
				Show();
				this.BringToFront();
				WantsFocus = false;
			}
			if (WantsFocus)
			{
				try
				{
					this.BeginInvoke(new InvokeDelegate(this.Focus));
				}
				catch (Exception)
				{
					WantsFocus = false;
					MessageBox.Show("Cannot show status form");
				}
			}
		}
		/// <summary>
		/// Unthrottled show that also disables the status form.
		/// </summary>
		public void DoShow()
		{
			DoShow(false);
			formInitial.FormStatusEnable(false);
		}

		/// <summary>
		/// Matches Control.Focus, which takes no arguments and returns bool, for BeginInvoke.
		/// </summary>
		private delegate bool InvokeDelegate();

		private void btnUpdate_Click(object sender, EventArgs e)
		{
			// The last processed line can still trigger ShowFormAlarmRestricted.
			this.ReallyAddToList();
		}

		private void FormStatusMessages_GotFocus(object sender, EventArgs e)
		{
			WantsFocus = false;
		}

		private void FormStatusMessages_Resize(object sender, EventArgs e)
		{

		}

		private void FormStatusMessages_LocationChanged(object sender, EventArgs e)
		{
			// Pins the dialog to DialogLocation. The equality check ends the loop, since
			// reassigning Location raises LocationChanged again.
			if (!(Location.Equals(CommonConstants.DialogLocation)))
			{
				this.Location = CommonConstants.DialogLocation;
			}
		}
	}
}
