/*
 * Lets the user pick what one reagent position holds and writes the choice back to the owning
 * FormCassetteCode. Each list item stores its option index as a string; SelectedType parses it
 * back into the enum. The PreClinical box is shown only while the selected type has a linearity
 * interval. OK sends the position's type and, for analyte reagents only, the interval; Cancel
 * changes nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using MILEDEX.WinCEControls;

namespace MILEDEX.Common.GUI
{
	/// <summary>
	/// Chooses what a reagent position of the cassette holds. options[i] names the
	/// EnumReagentType with value i; OK hands the choice, and the pre-clinical linearity of an
	/// analyte reagent, to FormCassetteCode.
	/// </summary>
	public class FormSelectBottles : System.Windows.Forms.Form
	{
		private FormCassetteCode formCassetteCode;
		private int thePosition;
		private TransparentLabel lblHeader;
		private ListBoxSound listBoxBottles;
		private CheckBoxSound cbPreClinical;
		public ColoredButton btnOk;
		public ColoredButton btnCancel;

		/// <param name="currentBottleType">EnumReagentType value preselected</param>
		/// <param name="allowCustomReagents">False: the type can't be changed, only the linearity</param>
		/// <param name="preClinical">1: the analyte reagent runs with the pre-clinical linearity</param>
		/// <param name="filter">True: the position has a fixed type; only it or no bottle is offered</param>
		public FormSelectBottles(FormCassetteCode aForm, int position, string header, int currentBottleType,
			string[] options, bool allowCustomReagents, int preClinical, bool filter)
		{
			InitializeComponent();
			formCassetteCode = aForm;
			thePosition = position;
			lblHeader.Text = header;
			for (int i = 0; i < options.Length; i++)
			{
				// With filter set, only index 0 and the current type are kept: for 10 options and
				// currentBottleType 4, the list holds items 0 and 4.
				if (!filter || i == 0 || i == currentBottleType)
					listBoxBottles.Items.Add(new AnalyteListItem(i.ToString(), options[i]));
			}
			// The match is on the stored index string, so a current type outside the options
			// selects nothing and SelectedType gives Unknown.
			foreach (AnalyteListItem item in listBoxBottles.Items)
				if (item.StorageName == currentBottleType.ToString())
					listBoxBottles.SelectedItem = item;
			listBoxBottles.Enabled = allowCustomReagents;
			cbPreClinical.Checked = preClinical == 1;
			// Called after the preselection, so the checkbox shows for the type already held.
			SetPreClinicalVisible();
		}

		private EnumReagentType SelectedType
		{
			get
			{
				AnalyteListItem item = listBoxBottles.SelectedItem as AnalyteListItem;
				// Items built here always store i.ToString(), so the parse succeeds; an empty
				// selection yields Unknown.
				return item == null ? EnumReagentType.Unknown : (EnumReagentType)int.Parse(item.StorageName);
			}
		}

		/// <summary>Only the analyte reagents (Glucose to Urea) have a linearity interval.</summary>
		private static bool HasLinearity(EnumReagentType ert)
		{
			// Inclusive range over the enum's numeric order, so any value between Glucose and Urea
			// counts.
			return ert >= EnumReagentType.Glucose && ert <= EnumReagentType.Urea;
		}

		private void SetPreClinicalVisible()
		{
			cbPreClinical.Visible = HasLinearity(SelectedType);
		}

		private void InitializeComponent()
		{
			lblHeader = new TransparentLabel();
			listBoxBottles = new ListBoxSound();
			cbPreClinical = new CheckBoxSound();
			btnOk = new ColoredButton();
			btnCancel = new ColoredButton();
			SuspendLayout();
			lblHeader.BackColor = Color.FromArgb(152, 192, 224);
			lblHeader.Font = new Font("Arial", 15.75F);
			lblHeader.Location = new Point(8, 16);
			lblHeader.Size = new Size(616, 32);
			lblHeader.TextAlign = ContentAlignment.TopCenter;
			lblHeader.Transparent = false;
			listBoxBottles.Font = new Font("Arial", 15.75F);
			listBoxBottles.Location = new Point(32, 64);
			listBoxBottles.Size = new Size(320, 280);
			listBoxBottles.SelectedIndexChanged += new EventHandler(listBoxBottles_SelectedIndexChanged);
			cbPreClinical.Font = new Font("Arial", 15.75F);
			cbPreClinical.Location = new Point(376, 64);
			cbPreClinical.Size = new Size(240, 32);
			cbPreClinical.Text = "PreClinical";
			btnOk.BackColor = Color.FromArgb(153, 204, 153);
			btnOk.DrawStyle = DrawStyleEnum.OnlyText;
			btnOk.Font = new Font("Arial", 15.75F, FontStyle.Bold);
			btnOk.Location = new Point(160, 360);
			btnOk.Size = new Size(104, 48);
			btnOk.Text = "OK";
			btnOk.Type = KeyType.OK;
			btnOk.Click += new EventHandler(btnOk_Click);
			btnCancel.BackColor = Color.FromArgb(153, 204, 153);
			btnCancel.DrawStyle = DrawStyleEnum.OnlyText;
			btnCancel.Font = new Font("Arial", 15.75F, FontStyle.Bold);
			btnCancel.Location = new Point(368, 360);
			btnCancel.Size = new Size(104, 48);
			btnCancel.Text = "Cancel";
			btnCancel.Type = KeyType.Cancel;
			btnCancel.Click += new EventHandler(btnCancel_Click);
			BackColor = Color.FromArgb(221, 221, 221);
			ClientSize = new Size(640, 424);
			Controls.Add(lblHeader);
			Controls.Add(listBoxBottles);
			Controls.Add(cbPreClinical);
			Controls.Add(btnOk);
			Controls.Add(btnCancel);
			FormBorderStyle = FormBorderStyle.None;
			StartPosition = FormStartPosition.CenterScreen;
			ResumeLayout(false);
		}

		private void listBoxBottles_SelectedIndexChanged(object sender, EventArgs e)
		{
			SetPreClinicalVisible();
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			EnumReagentType ert = SelectedType;
			formCassetteCode.SetBottlePositionContent(thePosition, ert, true);
			// For other types the checkbox state is dropped and no interval is sent.
			if (HasLinearity(ert))
				formCassetteCode.SetLinearityInterval(ert, cbPreClinical.Checked ? "PreClinical" : "Normal");
			DialogResult = DialogResult.OK;
			Close();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}
	}
}
