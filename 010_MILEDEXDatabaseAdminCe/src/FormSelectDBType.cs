/*
 * Shows a borderless dialog with no control box in which the user picks a hardware type; the radio
 * buttons are internal so the caller can read which one is checked. Only the Flex option starts
 * enabled and checked, and OK sets the dialog result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MILEDEX.DatabaseAdminCe
{
	/// <summary>
	/// Lets the user select the hardware the database is created for.
	/// </summary>
	public class FormSelectDBType : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnOK;
		internal System.Windows.Forms.RadioButton rbtnRENNODEXClassic;
		internal System.Windows.Forms.RadioButton rbtnFORSCUS;
		internal System.Windows.Forms.RadioButton rbtnRENNODEXNewGeneration;
		private System.Windows.Forms.Label label1;

		public FormSelectDBType()
		{
		//
		// Required for Windows Form Designer support
		//
			InitializeComponent();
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
			this.btnOK = new System.Windows.Forms.Button();
			this.rbtnRENNODEXClassic = new System.Windows.Forms.RadioButton();
			this.rbtnFORSCUS = new System.Windows.Forms.RadioButton();
			this.rbtnRENNODEXNewGeneration = new System.Windows.Forms.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
			this.btnOK.Location = new System.Drawing.Point(237, 316);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(119, 60);
			this.btnOK.TabIndex = 4;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// rbtnRENNODEXClassic
			// 
			this.rbtnRENNODEXClassic.Enabled = false;
			this.rbtnRENNODEXClassic.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Regular);
			this.rbtnRENNODEXClassic.Location = new System.Drawing.Point(120, 83);
			this.rbtnRENNODEXClassic.Name = "rbtnRENNODEXClassic";
			this.rbtnRENNODEXClassic.Size = new System.Drawing.Size(432, 40);
			this.rbtnRENNODEXClassic.TabIndex = 3;
			this.rbtnRENNODEXClassic.Text = "RENNODEX Classic (REF 8002700/8001700)";
			// 
			// rbtnFORSCUS
			// 
			this.rbtnFORSCUS.Checked = true;
			this.rbtnFORSCUS.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Regular);
			this.rbtnFORSCUS.Location = new System.Drawing.Point(120, 162);
			this.rbtnFORSCUS.Name = "rbtnFORSCUS";
			this.rbtnFORSCUS.Size = new System.Drawing.Size(432, 40);
			this.rbtnFORSCUS.TabIndex = 2;
			this.rbtnFORSCUS.Text = "RENNODEX Flex (REF 8003200)";
			// 
			// rbtnRENNODEXNewGeneration
			// 
			this.rbtnRENNODEXNewGeneration.Enabled = false;
			this.rbtnRENNODEXNewGeneration.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Regular);
			this.rbtnRENNODEXNewGeneration.Location = new System.Drawing.Point(120, 241);
			this.rbtnRENNODEXNewGeneration.Name = "rbtnRENNODEXNewGeneration";
			this.rbtnRENNODEXNewGeneration.Size = new System.Drawing.Size(432, 40);
			this.rbtnRENNODEXNewGeneration.TabIndex = 1;
			this.rbtnRENNODEXNewGeneration.Text = "RENNODEX Multi (REF 8003300)";
			this.rbtnRENNODEXNewGeneration.Visible = false;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(56, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(344, 20);
			this.label1.Text = "Please select the hardware that you are using";
			// 
			// FormSelectDBType
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.BackColor = System.Drawing.Color.Thistle;
			this.ClientSize = new System.Drawing.Size(638, 455);
			this.ControlBox = false;
			this.Controls.Add(this.label1);
			this.Controls.Add(this.rbtnRENNODEXNewGeneration);
			this.Controls.Add(this.rbtnFORSCUS);
			this.Controls.Add(this.rbtnRENNODEXClassic);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormSelectDBType";
			this.Text = "Select DB Type";
			this.ResumeLayout(false);

		}
		#endregion
		

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Disabling OK blocks a second click, and the new label text with Invalidate requests
			// a repaint before the DialogResult assignment ends a ShowDialog call with OK.
			btnOK.Enabled=false;
			label1.Text="Creating database";
			this.DialogResult=DialogResult.OK;
			this.Invalidate();
		}
	}
}
