/*
 * Dialog that walks the operator through putting the instrument into transport mode and ends by
 * shutting the device down. On load it asks the view controller to suspend transport mode and then
 * waits. The owner calls RacksAreOut and RacksAreIn as the instrument reports, and SetPhase
 * switches buttons and labels to match. Done asks the controller to prepare for shipping, Cancel
 * asks it to unshield, and the final phase sends outstanding ASTM results, closes the database and
 * powers off. The form registers itself with FormInitial when it gets focus and unregisters when
 * closing.
 */
using MILEDEX.Common.GUI;
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using MILEDEX.Common;
using MILEDEX.Data;
using MILEDEX.CoreLibrary;
using MILEDEX.ViewLibrary;
using MILEDEX.ViewLibrary.Interfaces;
using MILEDEX.WinCEControls;
using MILEDEX.ViewLibrary.Enumerations;
using StatusBar_FORSCUS;
using MILEDEX.OSAccess;

namespace MILEDEX.UserGUI
{
	public class FormTransportMode : FormWithTryAction, IForscusForms
	{
		private TransparentLabel transparentLabelHeading;
		private ColoredButton coloredButtonDone;
		private ColoredButton coloredButtonCancel;
		private TransparentLabel transparentLabelPleaseWait;
		private TransparentLabel transparentLabelRemove;
		private TransparentLabel transparentLabel3;
		private TransparentLabel transparentLabel2;
		private TransparentLabel transparentLabel4;
		private FormInitial formInitial;
		private PictureBox pictureBox1;
		/// <summary>
		/// Read once in the constructor and passed with every TransportMode request from this form
		/// that takes a rack code.
		/// </summary>
		private string currentRackCode;

		private DialogForm lastDialog;		// Which window should be open when leaving this one

		private enum TransportModePhases
		{
			phaseBefore = 0,			// Ready to go, no alterations made
			phaseRacksAreOut,			// Rennodex says racks are out
			phaseAfterDone,				// Operator has said done
			phaseRacksAreIn,			// Rennodex says that racks are back in
			phaseRennodexIsReady
		}

		/// <summary>
		/// Remembers the dialog shown before this one so DoClose can return to it, and turns off
		/// the reagent and vial indicators until the form closes.
		/// </summary>
		public FormTransportMode(FormInitial f)
		{
			InitialLocation = CommonConstants.DialogLocation;
			InitializeComponent();
			formInitial = f;
			lastDialog = f.GetLastDialog();
			currentRackCode = f.theIViewController.CurrentReagentSetCode();
			formInitial.SetFormAttributes(this, 20 + 497);
			formInitial.formStatus.EnableReagentAndVialIndicators(false);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		/// <summary>
		/// Texts, images, positions and sizes come from the form's resources; the four form events
		/// are wired at the end.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormTransportMode));
			this.transparentLabelHeading = new MILEDEX.WinCEControls.TransparentLabel();
			this.transparentLabelRemove = new MILEDEX.WinCEControls.TransparentLabel();
			this.coloredButtonDone = new MILEDEX.WinCEControls.ColoredButton();
			this.coloredButtonCancel = new MILEDEX.WinCEControls.ColoredButton();
			this.transparentLabelPleaseWait = new MILEDEX.WinCEControls.TransparentLabel();
			this.transparentLabel3 = new MILEDEX.WinCEControls.TransparentLabel();
			this.transparentLabel2 = new MILEDEX.WinCEControls.TransparentLabel();
			this.transparentLabel4 = new MILEDEX.WinCEControls.TransparentLabel();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// transparentLabelHeading
			// 
			this.transparentLabelHeading.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
			this.transparentLabelHeading.Blink = 0;
			resources.ApplyResources(this.transparentLabelHeading, "transparentLabelHeading");
			this.transparentLabelHeading.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(57)))), ((int)(((byte)(57)))), ((int)(((byte)(57)))));
			this.transparentLabelHeading.FrameColor = System.Drawing.Color.Black;
			this.transparentLabelHeading.Framed = false;
			this.transparentLabelHeading.Name = "transparentLabelHeading";
			this.transparentLabelHeading.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.transparentLabelHeading.Transparent = false;
			// 
			// transparentLabelRemove
			// 
			this.transparentLabelRemove.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
			this.transparentLabelRemove.Blink = 0;
			resources.ApplyResources(this.transparentLabelRemove, "transparentLabelRemove");
			this.transparentLabelRemove.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(57)))), ((int)(((byte)(57)))), ((int)(((byte)(57)))));
			this.transparentLabelRemove.FrameColor = System.Drawing.Color.Black;
			this.transparentLabelRemove.Framed = false;
			this.transparentLabelRemove.Name = "transparentLabelRemove";
			this.transparentLabelRemove.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.transparentLabelRemove.Transparent = false;
			// 
			// coloredButtonDone
			// 
			this.coloredButtonDone.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(204)))), ((int)(((byte)(153)))));
			this.coloredButtonDone.BackColorControl = null;
			this.coloredButtonDone.Blink = 0;
			this.coloredButtonDone.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			resources.ApplyResources(this.coloredButtonDone, "coloredButtonDone");
			this.coloredButtonDone.LastControl = null;
			this.coloredButtonDone.MultipleLines = false;
			this.coloredButtonDone.Name = "coloredButtonDone";
			this.coloredButtonDone.NextControl = this.coloredButtonCancel;
			this.coloredButtonDone.NormalImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonDone.NormalImage")));
			this.coloredButtonDone.PressedImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonDone.PressedImage")));
			this.coloredButtonDone.RepeatKey = false;
			this.coloredButtonDone.Transparent = true;
			this.coloredButtonDone.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.coloredButtonDone.Click += new System.EventHandler(this.coloredButtonDone_Click);
			// 
			// coloredButtonCancel
			// 
			this.coloredButtonCancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(204)))), ((int)(((byte)(153)))));
			this.coloredButtonCancel.BackColorControl = null;
			this.coloredButtonCancel.Blink = 0;
			this.coloredButtonCancel.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			resources.ApplyResources(this.coloredButtonCancel, "coloredButtonCancel");
			this.coloredButtonCancel.LastControl = null;
			this.coloredButtonCancel.MultipleLines = false;
			this.coloredButtonCancel.Name = "coloredButtonCancel";
			this.coloredButtonCancel.NextControl = this.coloredButtonDone;
			this.coloredButtonCancel.NormalImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonCancel.NormalImage")));
			this.coloredButtonCancel.PressedImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonCancel.PressedImage")));
			this.coloredButtonCancel.RepeatKey = false;
			this.coloredButtonCancel.Transparent = true;
			this.coloredButtonCancel.Type = MILEDEX.WinCEControls.KeyType.Cancel;
			this.coloredButtonCancel.Click += new System.EventHandler(this.coloredButtonCancel_Click);
			// 
			// transparentLabelPleaseWait
			// 
			this.transparentLabelPleaseWait.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
			this.transparentLabelPleaseWait.Blink = 0;
			resources.ApplyResources(this.transparentLabelPleaseWait, "transparentLabelPleaseWait");
			this.transparentLabelPleaseWait.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(57)))), ((int)(((byte)(57)))), ((int)(((byte)(57)))));
			this.transparentLabelPleaseWait.FrameColor = System.Drawing.Color.Black;
			this.transparentLabelPleaseWait.Framed = false;
			this.transparentLabelPleaseWait.Name = "transparentLabelPleaseWait";
			this.transparentLabelPleaseWait.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.transparentLabelPleaseWait.Transparent = false;
			// 
			// transparentLabel3
			// 
			this.transparentLabel3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
			this.transparentLabel3.Blink = 0;
			resources.ApplyResources(this.transparentLabel3, "transparentLabel3");
			this.transparentLabel3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(57)))), ((int)(((byte)(57)))), ((int)(((byte)(57)))));
			this.transparentLabel3.FrameColor = System.Drawing.Color.Black;
			this.transparentLabel3.Framed = false;
			this.transparentLabel3.Name = "transparentLabel3";
			this.transparentLabel3.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.transparentLabel3.Transparent = false;
			// 
			// transparentLabel2
			// 
			this.transparentLabel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
			this.transparentLabel2.Blink = 0;
			resources.ApplyResources(this.transparentLabel2, "transparentLabel2");
			this.transparentLabel2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(57)))), ((int)(((byte)(57)))), ((int)(((byte)(57)))));
			this.transparentLabel2.FrameColor = System.Drawing.Color.Black;
			this.transparentLabel2.Framed = false;
			this.transparentLabel2.Name = "transparentLabel2";
			this.transparentLabel2.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.transparentLabel2.Transparent = false;
			// 
			// transparentLabel4
			// 
			this.transparentLabel4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
			this.transparentLabel4.Blink = 0;
			resources.ApplyResources(this.transparentLabel4, "transparentLabel4");
			this.transparentLabel4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(57)))), ((int)(((byte)(57)))), ((int)(((byte)(57)))));
			this.transparentLabel4.FrameColor = System.Drawing.Color.Black;
			this.transparentLabel4.Framed = false;
			this.transparentLabel4.Name = "transparentLabel4";
			this.transparentLabel4.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.transparentLabel4.Transparent = false;
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// FormTransportMode
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
			resources.ApplyResources(this, "$this");
			this.ControlBox = false;
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.transparentLabelPleaseWait);
			this.Controls.Add(this.transparentLabelRemove);
			this.Controls.Add(this.transparentLabel4);
			this.Controls.Add(this.coloredButtonCancel);
			this.Controls.Add(this.coloredButtonDone);
			this.Controls.Add(this.transparentLabelHeading);
			this.Controls.Add(this.transparentLabel2);
			this.Controls.Add(this.transparentLabel3);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormTransportMode";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FormTransportMode_Closing);
			this.Load += new System.EventHandler(this.FormTransportMode_Load);
			this.LocationChanged += new System.EventHandler(this.FormTransportMode_LocationChanged);
			this.GotFocus += new System.EventHandler(this.FormTransportMode_GotFocus);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Sets the buttons and labels for a phase. phaseRennodexIsReady also sends final results,
		/// closes the database and powers the device off.
		/// </summary>
		private void SetPhase(TransportModePhases DonePhase)
		{
			int I;
			switch (DonePhase)
			{
				case TransportModePhases.phaseBefore :
					coloredButtonDone.Enabled = false;
					coloredButtonCancel.Enabled = true;
					transparentLabelPleaseWait.Visible = true;
					transparentLabelRemove.Visible = false;
					transparentLabel2.Visible = false;
					transparentLabel3.Visible = false;
					transparentLabel4.Visible = false;
					break;
				case TransportModePhases.phaseRacksAreOut :
					coloredButtonDone.Enabled = true;
					coloredButtonCancel.Enabled = true;
					transparentLabelPleaseWait.Visible = false;
					transparentLabelRemove.Visible = true;
					transparentLabel2.Visible = true;
					transparentLabel3.Visible = true;					
					transparentLabel4.Visible = false;
					break;
				case TransportModePhases.phaseAfterDone :
					coloredButtonDone.Enabled = false;
					coloredButtonCancel.Enabled = false;
					transparentLabelPleaseWait.Visible = true;
					transparentLabelRemove.Visible = false;
					transparentLabel2.Visible = false;
					transparentLabel3.Visible = false;
					transparentLabel4.Visible = false;
					break;
				case TransportModePhases.phaseRacksAreIn :
					break;
				case TransportModePhases.phaseRennodexIsReady:
					if (RennodexParameters.Protocol == ExportProtocolEnum.ASTM)
					{
						// Vial positions 1 to 16; the patient for each comes from the patient form
						// by that vial's position.
						for (I = 1; I <= 16; I++)
						{
							VialStatus VS = formInitial.formStatus.FindVialStatus(I);
							Patient p = new Patient(formInitial.formPatient.GetPatientID(VS.Position));
							string ASTM_Message = SamplesResults.ComposeASTMFinally(p, VS.Catheter, VS.VialDateTime, I);
							// A null message means nothing is sent for that vial.
							if (ASTM_Message != null)
							{
								formInitial.theIViewController.SendEventsToRemote(p, formInitial.GetAdmissionFromPatientID(p.PatientID), ASTM_Message, (int) RemoteEventID.reID_CultureFinished);
							}
						}
					}

					// Work packages are suspended and the database closed before the power-off
					// prompt and shutdown; Done and Cancel are both disabled on the way.
					formInitial.theIViewController.SuspendAllWorkpackages(true);
					coloredButtonDone.Enabled = false;
					transparentLabelPleaseWait.Visible = false;
					transparentLabelRemove.Visible = false;
					transparentLabel2.Visible = false;
					transparentLabel3.Visible = false;
					transparentLabel4.Visible = true;
					formInitial.theIViewController.ForceCloseDatabase();
					LogMaster.AppendServiceLog(string.Format("{0} - AlleLia shut-down", DateTime.Now.ToString("yyMMdd HH:mm")));
					coloredButtonCancel.Enabled = false;
					// Lets the label changes above be painted before the modal dialog blocks.
					System.Windows.Forms.Application.DoEvents();
					FormYesNo.ShowDialog(formInitial.LocRM.GetString("strTurnPowerOff"), MessageBoxButtons.OK, true, true);
					// Reached after the operator acknowledges the dialog.
					OS_Access.Shutdown(1);
					break;
			}
		}

		/// <summary>
		/// Disables both buttons first; if the shipping request throws, the error is shown and the
		/// form goes back to the racks-out phase so Done can be pressed again.
		/// </summary>
		private void coloredButtonDone_Click(object sender, System.EventArgs e)
		{
			SetPhase(TransportModePhases.phaseAfterDone);
			try
			{
				formInitial.theIViewController.TransportMode(TransportModeEnum.TM_SHIPPING, currentRackCode);
			}
			catch (Exception ee)
			{
				FormYesNo.ShowDialog(string.Format("Rennodex prepare for transportation error = {0}", ee.Message));
				SetPhase(TransportModePhases.phaseRacksAreOut);
			}
		}

		/// <summary>
		/// Does not close this form; it flags the cancel on FormInitial, asks for unshielding and
		/// enables the other forms again.
		/// </summary>
		public void DoCancel()
		{
			formInitial.CancellingTransportMode = true;
			formInitial.theIViewController.TransportMode(TransportModeEnum.TM_UNSHIELDING, currentRackCode);
			this.formInitial.formActions.Enabled = true;
			this.formInitial.formGraphs.Enabled = true;
			this.formInitial.formPatient.Enabled = true;
		}

		private void coloredButtonCancel_Click(object sender, System.EventArgs e)
		{
			this.DoCancel();
		}

		/// <summary>
		/// Turns off the status form and registers this instance as the active transport-mode form.
		/// </summary>
		private void FormTransportMode_GotFocus(object sender, System.EventArgs e)
		{
			formInitial.FormStatusEnable(false);
			formInitial.ActivateStatusMessages();
			formInitial.formTransportMode = this;
		}

		/// <summary>
		/// Restores the dialog recorded in the constructor before closing, and re-enables the
		/// status form.
		/// </summary>
		public void DoClose()
		{
			formInitial.SetLastDialog(lastDialog);
			formInitial.DoShow(lastDialog);

			formInitial.FormStatusEnable(true);			// Allow changing back to direct mode
			Close();
		}

		/// <summary>
		/// Undoes the constructor's indicator change and the registration made on focus.
		/// </summary>
		private void FormTransportMode_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			formInitial.formStatus.EnableReagentAndVialIndicators(true);
			formInitial.formTransportMode = null;
		}

		public void RacksAreOut()
		{
			SetPhase(TransportModePhases.phaseRacksAreOut);
		}

		/// <summary>
		/// Goes straight to phaseRennodexIsReady, which ends in shutdown; phaseRacksAreIn itself
		/// changes nothing.
		/// </summary>
		public void RacksAreIn()
		{
			SetPhase(TransportModePhases.phaseRennodexIsReady);
		}

		/// <summary>
		/// Puts the controls back to the waiting state before asking the controller to suspend
		/// transport mode.
		/// </summary>
		public void ReOpen()
		{
			SetPhase(TransportModePhases.phaseBefore);
			formInitial.theIViewController.TransportMode(TransportModeEnum.TM_SUSPEND);
        }

		private void FormTransportMode_Load(object sender, System.EventArgs e)
		{
			ReOpen();
		}

		/// <summary>
		/// Records this dialog as the last one shown, so FormInitial knows to return to it.
		/// </summary>
		public void OnShowForm()
		{
			formInitial.formActions.formInitial.FormStatusEnable(false);
			formInitial.formActions.formInitial.SetLastDialog(DialogForm.DialogFormTransportMode);
		}

		public void ActivateForm()
		{
			Activate();
		}

		private void FormTransportMode_LocationChanged(object sender, System.EventArgs e)
		{
			SetLocation();
		}

	}
}
