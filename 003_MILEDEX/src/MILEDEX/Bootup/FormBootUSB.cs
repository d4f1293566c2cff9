/*
 * Modal boot dialog that waits for the drive it is given. A timer closes it as soon as that drive
 * exists, or when its progress bar runs down to zero. Start AlleLia closes it at once, and Exit to
 * Windows ends the whole process.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using MILEDEX.Bootup;

namespace MILEDEX.Bootup
{
    public class FormBootUSB : Form
    {
        // Designer requirements
        private Label label1;
        private Label label2;
        System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Timer timer1;
        private Button buttonContinue;
        private IContainer components;
        private Button btnExitToWindows;

        private string theDevice="";

        private int Counter = 1;
        private const int COUNTER_START = 1;
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.buttonContinue = new System.Windows.Forms.Button();
            this.btnExitToWindows = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 24F);
            this.label1.Location = new System.Drawing.Point(193, 73);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(411, 37);
            this.label1.TabIndex = 7;
            this.label1.Text = "USB Device Boot";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Tahoma", 16F);
            this.label2.Location = new System.Drawing.Point(107, 158);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(574, 93);
            this.label2.TabIndex = 6;
            this.label2.Text = "Please re-insert a USB Memory stick, \r\nStart AlleLia or \r\nExit to Windows\r\n";
            this.label2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(26, 254);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(746, 20);
            this.progressBar1.TabIndex = 5;
            this.progressBar1.Value = 100;
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick); 
            // 
            // buttonContinue
            // 
            this.buttonContinue.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F);
            this.buttonContinue.Location = new System.Drawing.Point(200, 333);
            this.buttonContinue.Name = "buttonContinue";
            this.buttonContinue.Size = new System.Drawing.Size(202, 48);
            this.buttonContinue.TabIndex = 4;
            this.buttonContinue.Text = "Start AlleLia";
            this.buttonContinue.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // btnExitToWindows
            // 
            this.btnExitToWindows.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F);
            this.btnExitToWindows.Location = new System.Drawing.Point(442, 333);
            this.btnExitToWindows.Name = "btnExitToWindows";
            this.btnExitToWindows.Size = new System.Drawing.Size(202, 48);
            this.btnExitToWindows.TabIndex = 8;
            this.btnExitToWindows.Text = "Exit to Windows";
            this.btnExitToWindows.Click += new System.EventHandler(this.btnExitToWindows_Click);
            // 
            // FormBootUSB
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.ControlBox = false;
            this.Controls.Add(this.btnExitToWindows);
            this.Controls.Add(this.buttonContinue);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Tahoma", 16F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormBootUSB";
            this.Text = "FormBootUSB";
            this.Activated += new System.EventHandler(this.FormBootUSB_Activated);
            this.Load += new System.EventHandler(this.FormBootUSB_Load); 
            this.ResumeLayout(false);

        }

        public FormBootUSB(string device)
        {
            theDevice = device;
            InitializeComponent();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            timer1.Enabled = false;
            Close();
        }
        private void FormBootUSB_Activated(object sender, EventArgs e)
        {
        }

        private void FormBootUSB_Load(object sender, EventArgs e)
        {
            timer1.Enabled = true;
        }

        /// <summary>
        /// Ticks alternate, since Counter starts at 1. One tick checks the drive; the next lowers
        /// the bar by one and resets Counter. The bar's 100 steps therefore take 200 ticks before
        /// the form closes.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            Counter--;
            if(Counter <0)
            {
                Counter = COUNTER_START;
                progressBar1.Value--;
                if (progressBar1.Value.Equals(0))
                {
                    buttonCancel_Click(sender, e);
                }
            }
            else if (Directory.Exists(theDevice))
            {
                    buttonCancel_Click(sender, e);
            }
 
        }
   
        /// <summary>
        /// Environment.Exit ends the process, so Main's remaining boot steps never run.
        /// </summary>
        private void btnExitToWindows_Click(object sender, EventArgs e)
        {
            Environment.Exit(0);
        }
    }
}
