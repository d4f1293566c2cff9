/*
 * Shows service log lines in an owner-drawn list box, with checkboxes that filter water levels and
 * calibrations and can wrap long lines into fixed-width rows. In calibrations-only mode the
 * constructor hides the filter, clear and print controls and adds no entries itself; otherwise it
 * fills the list from the passed entries. Every refresh path ends in the three-argument
 * RefreshListbox, which asks formActions for fresh strings, keeps them in printStrings and refills
 * the list. OK hands control back to another dialog through formActions.formInitial and clears
 * formActions.theLogfileForm before closing.
 */
using ViewServiceLog;
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using MILEDEX.Common;
using MILEDEX.WinCEControls;
using MILEDEX.OSAccess;

namespace MILEDEX.UserGUI
{
	/// <summary>
	/// Dialog showing the service log.
	/// </summary>
	public class FormLogfile : MILEDEX.WinCEControls.FormWithTryAction, IForscusForms
	{
		private MILEDEX.WinCEControls.ColoredButton coloredButtonPrint;	
		private MILEDEX.WinCEControls.ColoredButton coloredButtonOK;
		private MILEDEX.WinCEControls.TransparentLabel transparentLabel1;
		private MILEDEX.WinCEControls.ColoredButton btnClear;
		private MILEDEX.WinCEControls.CheckBoxSound cbIncludeCalibrations;
		private MILEDEX.WinCEControls.CheckBoxSound cbWaterLevels;
		private MILEDEX.WinCEControls.CheckBoxSound cbWordWrap;
		private MILEDEX.WinCEControls.ColoredButton btnUpdate;
		private MILEDEX.WinCEControls.ListBoxOwnerDrawn lbLogfile;
		private System.Windows.Forms.Label label1;

		private FormActions formActions;
		/// <summary>
		/// Set once in the constructor; it picks the hidden controls, the dialog OK returns to, and
		/// is passed on to PopulateServiceLogStrings.
		/// </summary>
		private bool ShowCalibrationsOnly;

		/// <summary>
		/// Holds the unwrapped strings from the last refresh; each refresh replaces the whole list.
		/// </summary>
		internal ArrayList printStrings = new ArrayList();
		/// <summary>
		/// Wrap width in characters: a 130-character line becomes rows of 60, 60 and 10.
		/// </summary>
		internal int RowLength = 60;	

		public FormLogfile(FormActions f, ArrayList logEntries, bool showCalibrationsOnly)
		{
			InitialLocation = CommonConstants.DialogLocation;

			InitializeComponent();
			// Must be set before the checkbox change below, because the CheckStateChanged handler
			// refreshes through formActions.
			formActions = f;

			ShowCalibrationsOnly = showCalibrationsOnly;

			// EndUpdate sits in finally so redrawing resumes even if adding entries throws.
			lbLogfile.BeginUpdate();
			try
			{
				if(ShowCalibrationsOnly)
				{
					// If CheckBoxSound raises CheckStateChanged here, the wired handler refreshes
					// the list without water levels, since this change happens after formActions
					// is assigned.
					cbWaterLevels.Checked = false;
					cbWaterLevels.Visible = false;
					cbIncludeCalibrations.Visible = false;
					cbWordWrap.Visible = false;
					btnClear.Visible = false;
					label1.Visible = false;

					coloredButtonPrint.Visible = false;
				}
				else
				{
					// Populate the logfile in the listbox.
					lbLogfile.Items.Clear();
					foreach (object entry in logEntries)
					{
						lbLogfile.Items.Add(entry);
					}    // end foreach
				}
			}
			finally
			{
				lbLogfile.EndUpdate();
			}

			// Called after all visibility changes so the attributes apply to the final control
			// layout.
			formActions.formInitial.SetFormAttributes(this);
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormLogfile));
			this.coloredButtonPrint = new MILEDEX.WinCEControls.ColoredButton();
			this.coloredButtonOK = new MILEDEX.WinCEControls.ColoredButton();
			this.transparentLabel1 = new MILEDEX.WinCEControls.TransparentLabel();
			this.btnClear = new MILEDEX.WinCEControls.ColoredButton();
			this.cbIncludeCalibrations = new MILEDEX.WinCEControls.CheckBoxSound();
			this.cbWaterLevels = new MILEDEX.WinCEControls.CheckBoxSound();
			this.cbWordWrap = new MILEDEX.WinCEControls.CheckBoxSound();
			this.btnUpdate = new MILEDEX.WinCEControls.ColoredButton();
			this.lbLogfile = new MILEDEX.WinCEControls.ListBoxOwnerDrawn();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// coloredButtonPrint
			// 
			this.coloredButtonPrint.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(204)))), ((int)(((byte)(153)))));
			this.coloredButtonPrint.BackColorControl = null;
			this.coloredButtonPrint.Blink = 0;
			this.coloredButtonPrint.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			resources.ApplyResources(this.coloredButtonPrint, "coloredButtonPrint");
			this.coloredButtonPrint.LastControl = null;
			this.coloredButtonPrint.MultipleLines = false;
			this.coloredButtonPrint.Name = "coloredButtonPrint";
			this.coloredButtonPrint.NextControl = null;
			this.coloredButtonPrint.NormalImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonPrint.NormalImage")));
			this.coloredButtonPrint.PressedImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonPrint.PressedImage")));
			this.coloredButtonPrint.RepeatKey = false;
			this.coloredButtonPrint.Transparent = true;
			this.coloredButtonPrint.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.coloredButtonPrint.Click += new System.EventHandler(this.coloredButtonPrint_Click);
			// 
			// coloredButtonOK
			// 
			this.coloredButtonOK.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(204)))), ((int)(((byte)(153)))));
			this.coloredButtonOK.BackColorControl = null;
			this.coloredButtonOK.Blink = 0;
			this.coloredButtonOK.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			resources.ApplyResources(this.coloredButtonOK, "coloredButtonOK");
			this.coloredButtonOK.LastControl = null;
			this.coloredButtonOK.MultipleLines = false;
			this.coloredButtonOK.Name = "coloredButtonOK";
			this.coloredButtonOK.NextControl = this.coloredButtonPrint;
			this.coloredButtonOK.NormalImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonOK.NormalImage")));
			this.coloredButtonOK.PressedImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonOK.PressedImage")));
			this.coloredButtonOK.RepeatKey = false;
			this.coloredButtonOK.Transparent = true;
			this.coloredButtonOK.Type = MILEDEX.WinCEControls.KeyType.OK;
			this.coloredButtonOK.Click += new System.EventHandler(this.coloredButtonOK_Click);
			// 
			// transparentLabel1
			// 
			this.transparentLabel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
			this.transparentLabel1.Blink = 0;
			resources.ApplyResources(this.transparentLabel1, "transparentLabel1");
			this.transparentLabel1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(57)))), ((int)(((byte)(57)))), ((int)(((byte)(57)))));
			this.transparentLabel1.FrameColor = System.Drawing.Color.Black;
			this.transparentLabel1.Framed = false;
			this.transparentLabel1.Name = "transparentLabel1";
			this.transparentLabel1.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.transparentLabel1.Transparent = false;
			// 
			// btnClear
			// 
			this.btnClear.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(204)))), ((int)(((byte)(153)))));
			this.btnClear.BackColorControl = null;
			this.btnClear.Blink = 0;
			this.btnClear.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			resources.ApplyResources(this.btnClear, "btnClear");
			this.btnClear.LastControl = null;
			this.btnClear.MultipleLines = false;
			this.btnClear.Name = "btnClear";
			this.btnClear.NextControl = null;
			this.btnClear.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnClear.NormalImage")));
			this.btnClear.PressedImage = ((System.Drawing.Image)(resources.GetObject("btnClear.PressedImage")));
			this.btnClear.RepeatKey = false;
			this.btnClear.Transparent = true;
			this.btnClear.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
			// 
			// cbIncludeCalibrations
			// 
			this.cbIncludeCalibrations.Checked = true;
			this.cbIncludeCalibrations.CheckState = System.Windows.Forms.CheckState.Checked;
			resources.ApplyResources(this.cbIncludeCalibrations, "cbIncludeCalibrations");
			this.cbIncludeCalibrations.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(57)))), ((int)(((byte)(57)))), ((int)(((byte)(57)))));
			this.cbIncludeCalibrations.Name = "cbIncludeCalibrations";
			this.cbIncludeCalibrations.PenColor = System.Drawing.Color.FromArgb(((int)(((byte)(57)))), ((int)(((byte)(57)))), ((int)(((byte)(57)))));
			this.cbIncludeCalibrations.Silent = false;
			this.cbIncludeCalibrations.CheckStateChanged += new System.EventHandler(this.cbIncludeCalibrations_CheckStateChanged);
			// 
			// cbWaterLevels
			// 
			this.cbWaterLevels.Checked = true;
			this.cbWaterLevels.CheckState = System.Windows.Forms.CheckState.Checked;
			resources.ApplyResources(this.cbWaterLevels, "cbWaterLevels");
			this.cbWaterLevels.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(57)))), ((int)(((byte)(57)))), ((int)(((byte)(57)))));
			this.cbWaterLevels.Name = "cbWaterLevels";
			this.cbWaterLevels.PenColor = System.Drawing.Color.FromArgb(((int)(((byte)(57)))), ((int)(((byte)(57)))), ((int)(((byte)(57)))));
			this.cbWaterLevels.Silent = false;
			this.cbWaterLevels.CheckStateChanged += new System.EventHandler(this.cbIncludeCalibrations_CheckStateChanged);
			// 
			// cbWordWrap
			// 
			resources.ApplyResources(this.cbWordWrap, "cbWordWrap");
			this.cbWordWrap.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(57)))), ((int)(((byte)(57)))), ((int)(((byte)(57)))));
			this.cbWordWrap.Name = "cbWordWrap";
			this.cbWordWrap.PenColor = System.Drawing.Color.FromArgb(((int)(((byte)(57)))), ((int)(((byte)(57)))), ((int)(((byte)(57)))));
			this.cbWordWrap.Silent = false;
			this.cbWordWrap.CheckStateChanged += new System.EventHandler(this.cbWordWrap_CheckStateChanged);
			// 
			// btnUpdate
			// 
			this.btnUpdate.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(204)))), ((int)(((byte)(153)))));
			this.btnUpdate.BackColorControl = null;
			this.btnUpdate.Blink = 0;
			this.btnUpdate.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			resources.ApplyResources(this.btnUpdate, "btnUpdate");
			this.btnUpdate.LastControl = null;
			this.btnUpdate.MultipleLines = false;
			this.btnUpdate.Name = "btnUpdate";
			this.btnUpdate.NextControl = this.coloredButtonPrint;
			this.btnUpdate.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnUpdate.NormalImage")));
			this.btnUpdate.PressedImage = ((System.Drawing.Image)(resources.GetObject("btnUpdate.PressedImage")));
			this.btnUpdate.RepeatKey = false;
			this.btnUpdate.Transparent = true;
			this.btnUpdate.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
			// 
			// lbLogfile
			// 
			this.lbLogfile.BackColor = System.Drawing.Color.White;
			this.lbLogfile.BorderColor = System.Drawing.Color.Black;
			this.lbLogfile.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.lbLogfile, "lbLogfile");
			this.lbLogfile.ForeColor = System.Drawing.Color.Black;
			this.lbLogfile.Indicator = MILEDEX.WinCEControls.IndicatorEnum.None;
			this.lbLogfile.InhibitIndexChangeDelegate = false;
			this.lbLogfile.LoosingFocus = false;
			this.lbLogfile.MarkedIndex = -1;
			this.lbLogfile.MaxShownItems = 22;
			this.lbLogfile.Name = "lbLogfile";
			this.lbLogfile.OriginalWidth = 500;
			this.lbLogfile.SelectedIndex = -1;
			this.lbLogfile.Silent = false;
			this.lbLogfile.SelectedIndexChanged += new System.EventHandler(this.lbLogfile_SelectedIndexChanged_1);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(57)))), ((int)(((byte)(57)))), ((int)(((byte)(57)))));
			this.label1.Name = "label1";
			// 
			// FormLogfile
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
			resources.ApplyResources(this, "$this");
			this.ControlBox = false;
			this.Controls.Add(this.lbLogfile);
			this.Controls.Add(this.btnUpdate);
			this.Controls.Add(this.cbWordWrap);
			this.Controls.Add(this.cbWaterLevels);
			this.Controls.Add(this.cbIncludeCalibrations);
			this.Controls.Add(this.btnClear);
			this.Controls.Add(this.coloredButtonPrint);
			this.Controls.Add(this.coloredButtonOK);
			this.Controls.Add(this.transparentLabel1);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormLogfile";
			this.LocationChanged += new System.EventHandler(this.FormLogfile_LocationChanged);
			this.GotFocus += new System.EventHandler(this.FormLogfile_GotFocus);
			this.ResumeLayout(false);

		}
		#endregion

		private	void coloredButtonOK_Click(object sender, System.EventArgs e)
		{
			// Towards FormActions.
			if(ShowCalibrationsOnly)
			{
				formActions.formInitial.SetLastDialog(DialogForm.DialogFormCassetteCode);
				formActions.formInitial.DoShow(DialogForm.DialogFormCassetteCode);
			}
			else
			{
				formActions.formInitial.SetLastDialog(DialogForm.DialogFormActions);
				formActions.formInitial.DoShow(DialogForm.DialogFormActions);
				formActions.formInitial.FormStatusEnable(true);
			}

			// Drops the back-reference so formActions does not reach a closed form.
			formActions.theLogfileForm = null;
			Close();
		}

		/// <summary>
		/// Uses the passed wrap flag but reads both filters from their checkboxes.
		/// </summary>
		private void RefreshListbox(bool wordWrap)
		{
			RefreshListbox(cbWaterLevels.Checked, cbIncludeCalibrations.Checked, wordWrap);
		}

		/// <summary>
		/// Made public for use by external module.
		/// </summary>
		public void RefreshListbox()
		{
			RefreshListbox(cbWaterLevels.Checked, cbIncludeCalibrations.Checked, cbWordWrap.Checked);  // Prepare the listbox.
		}


		/// <summary>
		/// Inform the operator that the list box needs a refresh.
		/// </summary>
		public void ListBoxNeedsUpdate()
		{
			// A later refresh hides the button again, so it shows only while the list is stale.
			btnUpdate.Visible = true;
			btnUpdate.Blink = 500;
		}

		/// <summary>
		/// Disables the form and shows a wait cursor while working; any exception is swallowed, and
		/// finally always re-enables the form and restores the saved cursor.
		/// </summary>
		private void RefreshListbox(bool includeWaterLevels, bool includeCalibrations, bool wordWrap)
		{
			Cursor saveCursor = Cursor.Current;

			try
			{
				Enabled = false;

				Cursor.Current = Cursors.WaitCursor;

				
				// Prepare the listbox.
				btnUpdate.Visible = false;
				btnUpdate.Blink = 500;
				// Cleared before fetching, so if the fetch throws the list stays empty.
				lbLogfile.Items.Clear();

				// Get the strings.
				printStrings = formActions.PopulateServiceLogStrings(includeWaterLevels, includeCalibrations, true, ShowCalibrationsOnly);

				// Populate the logfile in the listbox.
				foreach (object item in printStrings)
				{
					if(wordWrap)
					{
						try
						{
							string s = item.ToString();
							// Cuts off RowLength characters per pass; a line of exactly 60
							// characters is added whole as the rest.
							while (s.Length > RowLength)
							{
								lbLogfile.Items.Add(s.Substring(0, RowLength));
								s = s.Substring(RowLength, s.Length - RowLength);
							}
							lbLogfile.Items.Add(s);		// rest	
						}
						catch
						{}
					}
					else
						lbLogfile.Items.Add(item);
				}    // end foreach
			}
			catch
			{}
			finally
			{
				Enabled = true;
				Cursor.Current = saveCursor;
			}
		}


		private void btnClear_Click(object sender, System.EventArgs e)
		{
			// Refreshes only when the clear reports success, leaving the shown list unchanged
			// otherwise.
			if (formActions.ClearServiceLog())
				RefreshListbox();
		}

		private void coloredButtonPrint_Click(object sender, System.EventArgs e)
		{
			formActions.DoPrint();
		}

		private void cbIncludeCalibrations_CheckStateChanged(object sender, System.EventArgs e)
		{
			RefreshListbox();
		}

		private void lbLogfile_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int i = lbLogfile.SelectedIndex;
			if (i >= 0)
			{
				string message;
				if(lbLogfile.Items[i] is ServiceLogItem)
				{
					message = (lbLogfile.Items[i] as ServiceLogItem).ToStringShort();
				}
				else
				{
					message = lbLogfile.Items[i].ToString();
				}
				FormYesNo.ShowDialog(message);
			}
		}

		/// <summary>
		/// Made public for use by external module.
		/// </summary>
		public void OnShowForm()
		{
			// Disables the status form and records this dialog as the last one shown; OK later
			// re-enables the status form in the normal mode.
			formActions.formInitial.FormStatusEnable(false);
			formActions.formInitial.SetLastDialog(DialogForm.DialogFormLogfile);
		}

		/// <summary>
		/// Activate the form.
		/// </summary>
		public void ActivateForm()
		{
			Activate();
		}

		private void btnUpdate_Click(object sender, System.EventArgs e)
		{
			RefreshListbox();
		}

		private void FormLogfile_GotFocus(object sender, System.EventArgs e)
		{
			// Runs on each focus gain, so the status form stays disabled while this dialog is in
			// front.
			formActions.formInitial.FormStatusEnable(false);
		}

		private void cbWordWrap_CheckStateChanged(object sender, System.EventArgs e)
		{
			RefreshListbox(cbWordWrap.Checked);
		}

		/// <summary>
		/// Show a long text in a Yes/No dialog.
		/// </summary>
		private void lbLogfile_SelectedIndexChanged_1(object sender, System.EventArgs e)
		{
			if(lbLogfile.SelectedIndex>=0)
			{
				object o = lbLogfile.SelectedItem;
				string s = o.ToString();
				// Items of 10 characters or fewer open no dialog.
				if(s.Length > 10)
				{
					FormYesNo.ShowDialog(s, 10000);
				}
			}
		}

		private void FormLogfile_LocationChanged(object sender, System.EventArgs e)
		{
			SetLocation();
		}
	}
}
