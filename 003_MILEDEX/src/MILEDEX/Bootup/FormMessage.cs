/*
 * Offers a found update and, if accepted, installs it before the form closes. Both buttons end in
 * Close. The label text set in the constructor is replaced while the update runs.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace MILEDEX.Bootup
{
    /// <summary>
    /// The update dialog: asks whether to install the update found on the device. Update runs
    /// PreUpdate (backup), copies the update folder into the program folder and runs PostUpdate
    /// (restore); both ways the form closes and Bootup goes on to start the loader.
    /// </summary>
    public class FormMessage : Form
    {
        private Label label1;
        private Button btnUpdate;
        private Button btnCancel;

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 16F);
            this.label1.Location = new System.Drawing.Point(107, 120);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(574, 160);
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // btnUpdate
            // 
            this.btnUpdate.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F);
            this.btnUpdate.Location = new System.Drawing.Point(200, 333);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(202, 48);
            this.btnUpdate.Text = "Update";
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F);
            this.btnCancel.Location = new System.Drawing.Point(442, 333);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(202, 48);
            this.btnCancel.Text = "Don't update";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // FormMessage
            // 
            this.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.ControlBox = false;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnUpdate);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FormMessage";
            this.Text = "FormMessage";
            this.ResumeLayout(false);
        }

        public FormMessage(string device)
        {
            InitializeComponent();
            label1.Text = string.Format("A software update was found on {0}\r\n\r\nUpdate the software now?", device);
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            // Both buttons are disabled and the label is repainted at once because the copying
            // below runs inside this click handler, so the form would not redraw until it ends.
            btnUpdate.Enabled = btnCancel.Enabled = false;
            label1.Text = "Updating the software, please wait...";
            label1.Refresh();

            if (File.Exists(BootupClass.PRE_UPDATE_EXE))
                BootupClass.RunProgram(BootupClass.PRE_UPDATE_EXE, true);

            Directory.CreateDirectory(BootupClass.RENNODEX_DIRECTORY);
            // Only files at the top level of the update folder are copied, and each one overwrites
            // a file of the same name.
            foreach (string file in Directory.GetFiles(BootupClass.UPDATE_DIRECTORY))
                File.Copy(file, BootupClass.RENNODEX_DIRECTORY + @"\" + Path.GetFileName(file), true);

            if (File.Exists(BootupClass.POST_UPDATE_EXE))
                BootupClass.RunProgram(BootupClass.POST_UPDATE_EXE, true);
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
