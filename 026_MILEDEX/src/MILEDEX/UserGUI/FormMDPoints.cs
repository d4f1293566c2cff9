/*
 * A dialog for hiding or unhiding the points of one graph series. Setup fills the list with copies
 * of the series points, and the radio buttons change the Hidden flag only on the selected copy. On
 * OK, btnOK_Click matches each copy to the series point at the same index and writes it back. Any
 * point it writes back is also passed to FormGraphs.SetHiddenAttributesForPoint. Cancel and OK
 * both hide the form and show the graphs form again through formInitial.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using MILEDEX.WinCEControls;
using MILEDEX.SeriesBase;
using MILEDEX.Common;

namespace MILEDEX.UserGUI
{
	public class FormMDPoints : FormWithTryAction, IForscusForms
	{
		private TransparentPanel transparentPanel1;
		private RadioButtonSound rbUnhidePoint;
		private TransparentLabel lblHeader;
		private ColoredButton btnOK;
		private CheckBoxSound cbSaveInDatabase;
		private ColoredButton btnCancel;
		private CheckBoxSound cbApplyToVials;
		private RadioButtonSound rbHidePoint;
		private WinCEControls.XYSeries theXYSeries;
		private FormGraphs formGraphs;
		private int Curve;
		private WinCEControls.ListBoxOwnerDrawn lbMDPoints;
		private string patientID;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label lblExtra;
		private FormInitial formInitial;

		public FormMDPoints(FormGraphs f, FormInitial fi, Int32 curve, WinCEControls.XYSeries xySeries, 
			string theAnalyte, string theUnit, string patID)
		{
			InitialLocation	= CommonConstants.DialogLocation;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// formGraphs must be assigned before Setup, because Setup reads formGraphs.formInitial
			// for its localized strings.
			formGraphs = f;
			formInitial = fi;
			Setup(curve, xySeries, theAnalyte, theUnit, patID);
			formGraphs.formInitial.SetFormAttributes(this, 517);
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMDPoints));
			this.transparentPanel1 = new TransparentPanel();
			this.rbHidePoint = new RadioButtonSound();
			this.rbUnhidePoint = new RadioButtonSound();
			this.lblHeader = new TransparentLabel();
			this.btnOK = new ColoredButton();
			this.cbApplyToVials = new CheckBoxSound();
			this.cbSaveInDatabase = new CheckBoxSound();
			this.btnCancel = new ColoredButton();
			this.lbMDPoints = new ListBoxOwnerDrawn();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.lblExtra = new System.Windows.Forms.Label();
			this.transparentPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// transparentPanel1
			// 
			this.transparentPanel1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(221)), ((System.Byte)(221)), ((System.Byte)(221)));
			this.transparentPanel1.Controls.Add(this.rbHidePoint);
			this.transparentPanel1.Controls.Add(this.rbUnhidePoint);
			this.transparentPanel1.Frame = MILEDEX.WinCEControls.FrameType.None;
			this.transparentPanel1.Framed = false;
			resources.ApplyResources(this.transparentPanel1, "transparentPanel1");
			this.transparentPanel1.Name = "transparentPanel1";
			this.transparentPanel1.PenColor = System.Drawing.Color.Black;
			this.transparentPanel1.Transparent = false;
			// 
			// rbHidePoint
			// 
			resources.ApplyResources(this.rbHidePoint, "rbHidePoint");
			this.rbHidePoint.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			this.rbHidePoint.Name = "rbHidePoint";
			this.rbHidePoint.PenColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			this.rbHidePoint.Silent = false;
			this.rbHidePoint.Click += new System.EventHandler(this.rbHidePoint_Click);
			// 
			// rbUnhidePoint
			// 
			resources.ApplyResources(this.rbUnhidePoint, "rbUnhidePoint");
			this.rbUnhidePoint.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			this.rbUnhidePoint.Name = "rbUnhidePoint";
			this.rbUnhidePoint.PenColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			this.rbUnhidePoint.Silent = false;
			this.rbUnhidePoint.Click += new System.EventHandler(this.rbUnhidePoint_Click);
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
			this.btnOK.NextControl = null;
			this.btnOK.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnOK.NormalImage")));
			this.btnOK.PressedImage = ((System.Drawing.Image)(resources.GetObject("btnOK.PressedImage")));
			this.btnOK.RepeatKey = false;
			this.btnOK.Transparent = true;
			this.btnOK.Type = MILEDEX.WinCEControls.KeyType.OK;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// cbApplyToVials
			// 
			resources.ApplyResources(this.cbApplyToVials, "cbApplyToVials");
			this.cbApplyToVials.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			this.cbApplyToVials.Name = "cbApplyToVials";
			this.cbApplyToVials.PenColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			this.cbApplyToVials.Silent = false;
			// 
			// cbSaveInDatabase
			// 
			this.cbSaveInDatabase.Checked = true;
			this.cbSaveInDatabase.CheckState = System.Windows.Forms.CheckState.Checked;
			resources.ApplyResources(this.cbSaveInDatabase, "cbSaveInDatabase");
			this.cbSaveInDatabase.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			this.cbSaveInDatabase.Name = "cbSaveInDatabase";
			this.cbSaveInDatabase.PenColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			this.cbSaveInDatabase.Silent = false;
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
			this.btnCancel.NextControl = null;
			this.btnCancel.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.NormalImage")));
			this.btnCancel.PressedImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.PressedImage")));
			this.btnCancel.RepeatKey = false;
			this.btnCancel.Transparent = true;
			this.btnCancel.Type = MILEDEX.WinCEControls.KeyType.Cancel;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// lbMDPoints
			// 
			this.lbMDPoints.BackColor = System.Drawing.Color.White;
			this.lbMDPoints.BorderColor = System.Drawing.Color.Black;
			this.lbMDPoints.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.lbMDPoints, "lbMDPoints");
			this.lbMDPoints.ForeColor = System.Drawing.Color.Black;
			this.lbMDPoints.Indicator = MILEDEX.WinCEControls.IndicatorEnum.None;
			this.lbMDPoints.InhibitIndexChangeDelegate = false;
			this.lbMDPoints.LoosingFocus = false;
			this.lbMDPoints.MarkedIndex = -1;
			this.lbMDPoints.MaxShownItems = 17;
			this.lbMDPoints.Name = "lbMDPoints";
			this.lbMDPoints.OriginalWidth = 470;
			this.lbMDPoints.SelectedIndex = -1;
			this.lbMDPoints.Silent = false;
			this.lbMDPoints.SelectedIndexChanged += new System.EventHandler(this.lbMDPoints_SelectedIndexChanged);
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// lblExtra
			// 
			resources.ApplyResources(this.lblExtra, "lblExtra");
			this.lblExtra.Name = "lblExtra";
			// 
			// FormMDPoints
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(221)), ((System.Byte)(221)), ((System.Byte)(221)));
			resources.ApplyResources(this, "$this");
			this.ControlBox = false;
			this.Controls.Add(this.lblExtra);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.lbMDPoints);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.cbSaveInDatabase);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lblHeader);
			this.Controls.Add(this.transparentPanel1);
			this.Controls.Add(this.cbApplyToVials);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormMDPoints";
			this.LocationChanged += new System.EventHandler(this.FormMDPoints_LocationChanged);
			this.GotFocus += new System.EventHandler(this.FormMDPoints_GotFocus);
			this.transparentPanel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void lbMDPoints_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// SelectedIndex is -1 when nothing is selected, and then the radio buttons keep their
			// current state.
			if	(this.lbMDPoints.SelectedIndex>-1)
			{
				XYPointMD xyPointMD	= this.lbMDPoints.SelectedItem as XYPointMD;
				this.rbHidePoint.Checked			= xyPointMD.Hidden;
				this.rbUnhidePoint.Checked			= !xyPointMD.Hidden;
			}
		}

		/// <summary>
		/// Each series point is copied into a new XYPointMD, so edits stay apart from the series
		/// until OK. List item i stays paired with series point i, and btnOK_Click relies on that.
		/// </summary>
		public void Setup(Int32 curve, WinCEControls.XYSeries xySeries, string theAnalyte, string theUnit, string patID)
		{
			theXYSeries = xySeries;
			Curve = curve;
			theAnalyte = formGraphs.formInitial.LocRM.GetString("str" + theAnalyte);
			patientID = patID;
			lblHeader.Text = String.Format(formGraphs.formInitial.LocRM.GetString("strMDPointsFormHeader"),
				patID, 
				xySeries.theSeries.CatheterLocation, theAnalyte);
			// EndUpdate sits in finally, so the list is not left with drawing suspended if adding
			// an item throws.
			this.lbMDPoints.BeginUpdate();
			try
			{
				// Clear listbox
				lbMDPoints.Items.Clear();
				// then add all points
				foreach(XYPointMD xyp in theXYSeries.theSeries.theXYPoints)
				{
					XYPointMD xyn = new XYPointMD(xyp.Time,
						xyp.Concentration, theUnit,
						xyp.AttemptNo, xyp.SampleStatus, xyp.RecordingIdentityDB, xyp.VialID);
					xyn.Hidden = xyp.Hidden;
					lbMDPoints.Items.Add(xyn);
				}
				// Then try to select curve-point the user look at
				if	(theXYSeries.LastSelectedPoint != null)
				{
					for(Int32 i=0; i< lbMDPoints.Items.Count; i++)
					{
						// The last point selected on the graph is found with Equals against the
						// copies. If there is no match, the list stays unselected.
						if ((theXYSeries.LastSelectedPoint).Equals(lbMDPoints.Items[i]))
						{
							lbMDPoints.SelectedIndex = i;
							break;
						}
					}
				}
			}
			finally
			{
				this.lbMDPoints.EndUpdate();
			}
			// For calculated series the apply-to-vials box and the hide/unhide panel are hidden.
			cbApplyToVials.Visible = !theXYSeries.theSeries.Calculated;
			transparentPanel1.Visible = !theXYSeries.theSeries.Calculated;
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.Hide();
			// Ensures that graphfield button states are restored
			formInitial.DoShow(formInitial.formGraphs);
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// A point is written back when its copy's Hidden differs from the series point, or for
			// every point when apply-to-vials is checked. Example: with three points, only the
			// second toggled and the box unchecked, there is exactly one call.
			for (Int32 i=0; i<lbMDPoints.Items.Count; i++)
			{
				if	((cbApplyToVials.Checked) ||
					(((XYPointMD)lbMDPoints.Items[i]).Hidden!= 
					((XYPointMD)theXYSeries.theSeries.theXYPoints[i]).Hidden))
				{
					((XYPointMD)theXYSeries.theSeries.theXYPoints[i]).Hidden = 
						((XYPointMD)lbMDPoints.Items[i]).Hidden;
					formGraphs.SetHiddenAttributesForPoint(new MILEDEX.SeriesBase.PatientIdentifier(patientID),
						theXYSeries.theSeries.CatheterLocation,
						((XYPointMD)lbMDPoints.Items[i]), 
						cbSaveInDatabase.Checked,
						cbApplyToVials.Checked);
				}
			}
			// Graphs are redrawn once after all points are updated, and the Cancel handler is
			// reused to hide the form.
			formGraphs.SetAllGraphs(false, false);
			this.btnCancel_Click(sender, e);
		}

		private void rbHidePoint_Click(object sender, System.EventArgs e)
		{
			if (lbMDPoints.SelectedIndex>-1)
			{
				Int32 itemIndex						= lbMDPoints.SelectedIndex;
				XYPointMD xyPointMD	= lbMDPoints.SelectedItem as XYPointMD;
				xyPointMD.Hidden					= rbHidePoint.Checked;
				// The same object is removed and reinserted at its own index so the owner-drawn
				// row shows its new hidden state.
				lbMDPoints.Items.RemoveAt(itemIndex);
				lbMDPoints.Items.Insert(itemIndex, xyPointMD);
				lbMDPoints.Invalidate();
			}
		}

		private void rbUnhidePoint_Click(object sender, System.EventArgs e)
		{
			if (lbMDPoints.SelectedIndex>-1)
			{
				Int32 itemIndex						= lbMDPoints.SelectedIndex;
				XYPointMD xyPointMD	= lbMDPoints.SelectedItem as XYPointMD;
				xyPointMD.Hidden					= !rbUnhidePoint.Checked;
				lbMDPoints.Items.RemoveAt(itemIndex);
				lbMDPoints.Items.Insert(itemIndex, xyPointMD);
			}
		}

		private void FormMDPoints_GotFocus(object sender, System.EventArgs e)
		{
			// The status area stays disabled whenever this dialog gets focus.
			formGraphs.formInitial.FormStatusEnable(false);
		}

		public void OnShowForm()
		{
			// Recording this dialog as the last one lets it be shown again later.
			formInitial.FormStatusEnable(false);
			// Ensures form reappears on returning from device de/charging
			formInitial.SetLastDialog(DialogForm.DialogFormMDPoints);
		}

		public void ActivateForm()
		{
			Activate();
		}

		private void FormMDPoints_LocationChanged(object sender, System.EventArgs e)
		{
			// Location changes are handed to the base form's SetLocation.
			base.SetLocation();
		}

	}
}
