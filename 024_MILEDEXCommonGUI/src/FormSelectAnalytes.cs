/*
 * Shows six analyte checkboxes for one vial position, filled from the caller's list of
 * ReagentsSelected entries, and writes the choices back into those entries when OK is pressed. The
 * constructor first disables and unchecks every checkbox on the panel. It then matches each
 * entry's AnalyteCode to a fixed checkbox, enabling the box only if the reagent is used and
 * checking it when the entry is not blocked. OK maps the same codes to the same boxes and sets
 * Blocked on each entry before closing, while Cancel closes without changing the list.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using MILEDEX.WinCEControls;

namespace MILEDEX.Common.GUI
{
	/// <summary>
	/// Summary description for FormSelectAnalytes.
	/// </summary>
	public class FormSelectAnalytes : System.Windows.Forms.Form
	{
		private CheckBoxSound cbAnalyte1;
		private CheckBoxSound cbAnalyte2;
		private CheckBoxSound cbAnalyte3;
		private CheckBoxSound cbAnalyte4;
		private CheckBoxSound cbAnalyte5;
		private CheckBoxSound cbAnalyte6;
		private FormForscusVials formForscusVials;
		
		private int thePosition;



		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="aForm">FORSCUS form</param>
		/// <param name="position">Vial position</param>
		/// <param name="reagentsSelected">List of reagents whose blocked state is shown and modified</param>
		/// <param name="header">Header text</param>
		/// <param name="blockUrea">True if urea should be hidden</param>
		public FormSelectAnalytes( FormForscusVials aForm, int position, ref ArrayList reagentsSelected,
			string header, bool blockUrea )
		{

			InitializeComponent();
			this.Height			= 568;
			this.Top			= 0;

			lblHeader.Text = header;

			formForscusVials			= aForm;
			thePosition					= position;
			theReagentsSelected			= reagentsSelected;

			// Initialize checkboxes
			foreach( Control aControl in pnlAnalytes.Controls )
			{

				// Only the checkboxes are reset, so an analyte with no entry in the list stays
				// disabled and unchecked.
				if( aControl is CheckBoxSound )
				{
					((CheckBoxSound)aControl).Enabled = false;
					((CheckBoxSound)aControl).Checked = false;
				}
			}
			// Check the analytes existing for vial that should be modified
			foreach( ReagentsSelected selRea in reagentsSelected )
			{
				// Codes that match none of these branches are ignored; if two entries share a
				// code, the later one sets the checkbox.
				if( selRea.AnalyteCode == "Glucose" )
				{
					cbAnalyte1.Enabled		= selRea.ReagentIsUsed;
					cbAnalyte1.Checked		= !selRea.Blocked;
					cbAnalyte1.Text			= selRea.AnalyteLocalName;
				}
				else if( selRea.AnalyteCode == "Lactate" )
				{
					cbAnalyte2.Enabled		= selRea.ReagentIsUsed;
					cbAnalyte2.Checked		= !selRea.Blocked;
					cbAnalyte2.Text			= selRea.AnalyteLocalName;
				}
				else if( selRea.AnalyteCode == "Pyruvate" )
				{
					cbAnalyte3.Enabled		= selRea.ReagentIsUsed;
					cbAnalyte3.Checked		= !selRea.Blocked;
					cbAnalyte3.Text			= selRea.AnalyteLocalName;
				}
				else if( selRea.AnalyteCode == "Glycerol" )
				{
					cbAnalyte4.Enabled		= selRea.ReagentIsUsed;
					cbAnalyte4.Checked		= !selRea.Blocked;
					cbAnalyte4.Text			= selRea.AnalyteLocalName;
				}
				else if( selRea.AnalyteCode == "Glutamate" )
				{
					cbAnalyte5.Enabled		= selRea.ReagentIsUsed;
					cbAnalyte5.Checked		= !selRea.Blocked;
					cbAnalyte5.Text			= selRea.AnalyteLocalName;
				}
				else if( selRea.AnalyteCode == "Urea" )
				{
					// When urea is hidden its box is left unchecked, so pressing OK sets the Urea
					// entry's Blocked to true.
					if( blockUrea == true )
					{
						cbAnalyte6.Visible = false;
						cbAnalyte6.Checked = false;
					}
					else
					{
						cbAnalyte6.Visible = true;
						cbAnalyte6.Enabled		= selRea.ReagentIsUsed;
						cbAnalyte6.Checked		= !selRea.Blocked;
						cbAnalyte6.Text			= selRea.AnalyteLocalName;
					}
				}
			}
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
			cbAnalyte1 = new CheckBoxSound();
			lblHeader = new TransparentLabel();
			cbAnalyte2 = new CheckBoxSound();
			cbAnalyte3 = new CheckBoxSound();
			cbAnalyte4 = new CheckBoxSound();
			cbAnalyte5 = new CheckBoxSound();
			cbAnalyte6 = new CheckBoxSound();
			btnOk = new ColoredButton();
			btnCancel = new ColoredButton();
			pnlAnalytes = new TransparentPanel();
			pnlAnalytes.SuspendLayout();
			SuspendLayout();
			// 
			// cbAnalyte1
			// 
			cbAnalyte1.Font = new System.Drawing.Font("Arial", 15.75F);
			cbAnalyte1.Location = new System.Drawing.Point(32, 32);
			cbAnalyte1.Name = "cbAnalyte1";
			cbAnalyte1.PenColor = System.Drawing.SystemColors.ControlText;
			cbAnalyte1.Silent = true;
			cbAnalyte1.Size = new System.Drawing.Size(224, 32);
			cbAnalyte1.TabIndex = 2;
			cbAnalyte1.Text = "Glucose";
			// 
			// lblHeader
			// 
			lblHeader.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(152)), ((System.Byte)(192)), ((System.Byte)(224)));
			lblHeader.Blink = 0;
			lblHeader.Font = new System.Drawing.Font("Arial", 15.75F);
			lblHeader.FrameColor = System.Drawing.Color.Black;
			lblHeader.Framed = false;
			lblHeader.Location = new System.Drawing.Point(8, 16);
			lblHeader.Name = "lblHeader";
			lblHeader.Size = new System.Drawing.Size(616, 32);
			lblHeader.TabIndex = 3;
			lblHeader.Text = "Select analytes for position";
			lblHeader.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			lblHeader.Transparent = false;
			// 
			// cbAnalyte2
			// 
			cbAnalyte2.Font = new System.Drawing.Font("Arial", 15.75F);
			cbAnalyte2.Location = new System.Drawing.Point(32, 80);
			cbAnalyte2.Name = "cbAnalyte2";
			cbAnalyte2.PenColor = System.Drawing.SystemColors.ControlText;
			cbAnalyte2.Silent = true;
			cbAnalyte2.Size = new System.Drawing.Size(224, 32);
			cbAnalyte2.TabIndex = 3;
			cbAnalyte2.Text = "Lactate";
			// 
			// cbAnalyte3
			// 
			cbAnalyte3.Font = new System.Drawing.Font("Arial", 15.75F);
			cbAnalyte3.Location = new System.Drawing.Point(32, 128);
			cbAnalyte3.Name = "cbAnalyte3";
			cbAnalyte3.PenColor = System.Drawing.SystemColors.ControlText;
			cbAnalyte3.Silent = true;
			cbAnalyte3.Size = new System.Drawing.Size(224, 32);
			cbAnalyte3.TabIndex = 4;
			cbAnalyte3.Text = "Pyruvate";
			// 
			// cbAnalyte4
			// 
			cbAnalyte4.Font = new System.Drawing.Font("Arial", 15.75F);
			cbAnalyte4.Location = new System.Drawing.Point(272, 32);
			cbAnalyte4.Name = "cbAnalyte4";
			cbAnalyte4.PenColor = System.Drawing.SystemColors.ControlText;
			cbAnalyte4.Silent = true;
			cbAnalyte4.Size = new System.Drawing.Size(224, 32);
			cbAnalyte4.TabIndex = 0;
			cbAnalyte4.Text = "Glycerol";
			// 
			// cbAnalyte5
			// 
			cbAnalyte5.Font = new System.Drawing.Font("Arial", 15.75F);
			cbAnalyte5.Location = new System.Drawing.Point(272, 80);
			cbAnalyte5.Name = "cbAnalyte5";
			cbAnalyte5.PenColor = System.Drawing.SystemColors.ControlText;
			cbAnalyte5.Silent = true;
			cbAnalyte5.Size = new System.Drawing.Size(224, 32);
			cbAnalyte5.TabIndex = 5;
			cbAnalyte5.Text = "Glutamate";
			// 
			// cbAnalyte6
			// 
			cbAnalyte6.Font = new System.Drawing.Font("Arial", 15.75F);
			cbAnalyte6.Location = new System.Drawing.Point(272, 128);
			cbAnalyte6.Name = "cbAnalyte6";
			cbAnalyte6.PenColor = System.Drawing.SystemColors.ControlText;
			cbAnalyte6.Silent = true;
			cbAnalyte6.Size = new System.Drawing.Size(224, 32);
			cbAnalyte6.TabIndex = 1;
			cbAnalyte6.Text = "Urea";
			// 
			// btnOk
			// 
			btnOk.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(204)), ((System.Byte)(153)));
			btnOk.BackColorControl = null;
			btnOk.Blink = 0;
			btnOk.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			btnOk.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Bold);
			btnOk.LastControl = null;
			btnOk.Location = new System.Drawing.Point(160, 320);
			btnOk.MultipleLines = false;
			btnOk.Name = "btnOk";
			btnOk.NextControl = btnCancel;
			btnOk.NormalImage = null;
			btnOk.PressedImage = null;
			btnOk.RepeatKey = false;
			btnOk.Size = new System.Drawing.Size(104, 48);
			btnOk.TabIndex = 2;
			btnOk.Text = "OK";
			btnOk.Transparent = false;
			btnOk.Type = MILEDEX.WinCEControls.KeyType.OK;
			btnOk.Click += new System.EventHandler(btnOk_Click);
			// 
			// btnCancel
			// 
			btnCancel.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(204)), ((System.Byte)(153)));
			btnCancel.BackColorControl = null;
			btnCancel.Blink = 0;
			btnCancel.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			btnCancel.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Bold);
			btnCancel.LastControl = null;
			btnCancel.Location = new System.Drawing.Point(352, 320);
			btnCancel.MultipleLines = false;
			btnCancel.Name = "btnCancel";
			btnCancel.NextControl = btnOk;
			btnCancel.NormalImage = null;
			btnCancel.PressedImage = null;
			btnCancel.RepeatKey = false;
			btnCancel.Size = new System.Drawing.Size(104, 48);
			btnCancel.TabIndex = 0;
			btnCancel.Text = "Cancel";
			btnCancel.Transparent = false;
			btnCancel.Type = MILEDEX.WinCEControls.KeyType.Normal;
			btnCancel.Click += new System.EventHandler(btnCancel_Click);
			// 
			// pnlAnalytes
			// 
			pnlAnalytes.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(152)), ((System.Byte)(192)), ((System.Byte)(224)));
			pnlAnalytes.Controls.Add(cbAnalyte4);
			pnlAnalytes.Controls.Add(cbAnalyte6);
			pnlAnalytes.Controls.Add(cbAnalyte1);
			pnlAnalytes.Controls.Add(cbAnalyte2);
			pnlAnalytes.Controls.Add(cbAnalyte3);
			pnlAnalytes.Controls.Add(cbAnalyte5);
			pnlAnalytes.Frame = MILEDEX.WinCEControls.FrameType.Box;
			pnlAnalytes.Framed = false;
			pnlAnalytes.Location = new System.Drawing.Point(56, 80);
			pnlAnalytes.Name = "pnlAnalytes";
			pnlAnalytes.PenColor = System.Drawing.Color.Black;
			pnlAnalytes.Size = new System.Drawing.Size(552, 200);
			pnlAnalytes.TabIndex = 1;
			pnlAnalytes.Transparent = false;
			// 
			// FormSelectAnalytes
			// 
			BackColor = System.Drawing.Color.FromArgb(((System.Byte)(152)), ((System.Byte)(192)), ((System.Byte)(224)));
			ClientSize = new System.Drawing.Size(638, 455);
			ControlBox = false;
			Controls.Add(btnCancel);
			Controls.Add(pnlAnalytes);
			Controls.Add(btnOk);
			Controls.Add(lblHeader);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "FormSelectAnalytes";
			Text = "FormSelectAnalytes";
			pnlAnalytes.ResumeLayout(false);
			ResumeLayout(false);

		}
		#endregion

		private TransparentPanel pnlAnalytes;
		public ColoredButton btnOk;
		public ColoredButton btnCancel;
		private TransparentLabel lblHeader;

		/// <summary>
		/// Holds the same list object passed to the constructor, which lets OK update the caller's
		/// entries.
		/// </summary>
		private System.Collections.ArrayList theReagentsSelected;

		private void btnOk_Click(object sender, System.EventArgs e)
		{
			// Send selected analytes to mainform
			foreach (ReagentsSelected selRea in theReagentsSelected)
			{
				// Stays null for unknown codes, which leaves those entries unchanged.
				CheckBoxSound analyte = null;
				switch (selRea.AnalyteCode)
				{
					case "Glucose":
						analyte = cbAnalyte1;
						break;
					case "Lactate":
						analyte = cbAnalyte2;
						break;
					case "Pyruvate":
						analyte = cbAnalyte3;
						break;
					case "Glycerol":
						analyte = cbAnalyte4;
						break;
					case "Glutamate":
						analyte = cbAnalyte5;
						break;
					case "Urea":
						analyte = cbAnalyte6;
						break;
				}
				if( analyte != null )
				{
					// A disabled box keeps the Checked state the constructor gave it, so an unused
					// reagent's Blocked value comes back unchanged.
					selRea.Blocked = analyte.Checked ? false : true;
				}
			}

			DialogResult = DialogResult.OK;
			Close();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Returns without touching any entry, so every Blocked value stays as it was on entry.
			DialogResult = DialogResult.Cancel;
			Close();
		}
	}
}
