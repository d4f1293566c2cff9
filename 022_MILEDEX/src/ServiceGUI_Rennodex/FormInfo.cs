/*
 * Shows a borderless service panel that puts machine statistics, this assembly's version, an error
 * text and run information into labels. The constructor stores a view controller and a model and
 * then reports the form to the model. Statistics are read through the controller only on Load.
 * Other code writes the error and run texts through the internal methods, the checkbox sets a
 * static flag on FormTimedMessage, and the form snaps back to (0, 32) whenever it is moved.
 */
using System;
using System.Windows.Forms;

namespace MILEDEX.ServiceGUI_Rennodex
{
	/// <summary>
	/// Service information form: statistics, software version, errors and run information.
	/// </summary>
	public class FormInfo : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panel20;
		private System.Windows.Forms.Label lblStatistics;
		private System.Windows.Forms.Panel panel19;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.Label lblError;
		private System.Windows.Forms.Panel panel11;
		private System.Windows.Forms.CheckBox chkDisableRunInfoDialog;
		private System.Windows.Forms.Label lblSWVersion;
		private System.Windows.Forms.Label lblRunInformation;

		private MILEDEX.ViewLibrary.Interfaces.IViewController theIViewController;
		private Model_ServiceGUI theModel;

		/// <summary>
		/// Five placeholders, filled in this order by UpdateStatistics; {4:F0} prints hours with no
		/// decimals, so 12.6 hours shows as "13h".
		/// </summary>
		private const string STATISTICS_TEXT = 
							"Total Startups:{0}\nAnalysis Cycles:{1}\nRinse Cycles:{2}\nCleaning racks:{3}\nTotal Uptime:{4:F0}h\n";

		// =========================================================================================
		// =========================================================================================
		#region *** private methods ***
		// =========================================================================================
		// =========================================================================================

		private void UpdateStatistics()
		{
			// The finally block restores the default cursor even if a GetMachineParameter call
			// inside string.Format throws, though that exception still leaves the method.
			Cursor.Current = Cursors.WaitCursor;

			try 
			{

				TimeSpan uptime;

				try
				{
					// UPTIME_TOTAL is read as a tick count of 100 ns units, so 36,000,000,000
					// becomes 1 hour; any value Convert.ToInt64 rejects lands in the catch and
					// shows as 0h.
					uptime = new TimeSpan(
						Convert.ToInt64 (theIViewController.GetMachineParameter(MILEDEX.ViewLibrary.Enumerations.MachineParameter.UPTIME_TOTAL)));
				}
				catch  
				{
					uptime = new TimeSpan (0);
				}

				lblStatistics.Text = 
					string.Format (STATISTICS_TEXT, 
					theIViewController.GetMachineParameter(MILEDEX.ViewLibrary.Enumerations.MachineParameter.STARTUP_TOTAL),
					theIViewController.GetMachineParameter(MILEDEX.ViewLibrary.Enumerations.MachineParameter.UPTIME_ANALYSIS_CYCLES),
					theIViewController.GetMachineParameter(MILEDEX.ViewLibrary.Enumerations.MachineParameter.UPTIME_RINSE_CYCLES),
					theIViewController.GetMachineParameter(MILEDEX.ViewLibrary.Enumerations.MachineParameter.UPTIME_CLEANING),
					uptime.TotalHours);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		#endregion

		// =========================================================================================
		// =========================================================================================
		#region *** constructor/destructor ***
		// =========================================================================================
		// =========================================================================================

		public FormInfo(
			MILEDEX.ViewLibrary.Interfaces.IViewController aIViewController, 
			Model_ServiceGUI aModel)
		{
			InitializeComponent();

			theIViewController = aIViewController;
			theModel = aModel;

			// Called last, after both fields are set, so the model can call back into this form at
			// once.
			theModel.FormCreated (this);
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.panel20 = new System.Windows.Forms.Panel();
            this.lblStatistics = new System.Windows.Forms.Label();
            this.panel19 = new System.Windows.Forms.Panel();
            this.label20 = new System.Windows.Forms.Label();
            this.lblError = new System.Windows.Forms.Label();
            this.panel11 = new System.Windows.Forms.Panel();
            this.lblRunInformation = new System.Windows.Forms.Label();
            this.chkDisableRunInfoDialog = new System.Windows.Forms.CheckBox();
            this.lblSWVersion = new System.Windows.Forms.Label();
            this.panel20.SuspendLayout();
            this.panel19.SuspendLayout();
            this.panel11.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel20
            // 
            this.panel20.BackColor = System.Drawing.Color.White;
            this.panel20.Controls.Add(this.lblStatistics);
            this.panel20.Location = new System.Drawing.Point(8, 8);
            this.panel20.Name = "panel20";
            this.panel20.Size = new System.Drawing.Size(208, 168);
            this.panel20.TabIndex = 1;
            // 
            // lblStatistics
            // 
            this.lblStatistics.Font = new System.Drawing.Font("Arial", 8F);
            this.lblStatistics.Location = new System.Drawing.Point(0, 0);
            this.lblStatistics.Name = "lblStatistics";
            this.lblStatistics.Size = new System.Drawing.Size(200, 176);
            this.lblStatistics.TabIndex = 0;
            this.lblStatistics.Text = "Statistics...";
            // 
            // panel19
            // 
            this.panel19.BackColor = System.Drawing.Color.White;
            this.panel19.Controls.Add(this.label20);
            this.panel19.Controls.Add(this.lblError);
            this.panel19.Location = new System.Drawing.Point(245, 3);
            this.panel19.Name = "panel19";
            this.panel19.Size = new System.Drawing.Size(536, 224);
            this.panel19.TabIndex = 2;
            // 
            // label20
            // 
            this.label20.Location = new System.Drawing.Point(8, 0);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(100, 20);
            this.label20.TabIndex = 0;
            this.label20.Text = "Error";
            // 
            // lblError
            // 
            this.lblError.ForeColor = System.Drawing.Color.Red;
            this.lblError.Location = new System.Drawing.Point(8, 24);
            this.lblError.Name = "lblError";
            this.lblError.Size = new System.Drawing.Size(528, 200);
            this.lblError.TabIndex = 1;
            this.lblError.Text = "no error";
            // 
            // panel11
            // 
            this.panel11.BackColor = System.Drawing.Color.White;
            this.panel11.Controls.Add(this.lblRunInformation);
            this.panel11.Location = new System.Drawing.Point(5, 243);
            this.panel11.Name = "panel11";
            this.panel11.Size = new System.Drawing.Size(776, 256);
            this.panel11.TabIndex = 3;
            // 
            // lblRunInformation
            // 
            this.lblRunInformation.ForeColor = System.Drawing.Color.Blue;
            this.lblRunInformation.Location = new System.Drawing.Point(8, 8);
            this.lblRunInformation.Name = "lblRunInformation";
            this.lblRunInformation.Size = new System.Drawing.Size(760, 248);
            this.lblRunInformation.TabIndex = 0;
            this.lblRunInformation.Text = "Field for RunInformation";
            // 
            // chkDisableRunInfoDialog
            // 
            this.chkDisableRunInfoDialog.Location = new System.Drawing.Point(16, 208);
            this.chkDisableRunInfoDialog.Name = "chkDisableRunInfoDialog";
            this.chkDisableRunInfoDialog.Size = new System.Drawing.Size(223, 20);
            this.chkDisableRunInfoDialog.TabIndex = 0;
            this.chkDisableRunInfoDialog.Text = "Hide Run Information Windows";
            this.chkDisableRunInfoDialog.CheckStateChanged += new System.EventHandler(this.chkDisableRunInfoDialog_CheckStateChanged);
            // 
            // lblSWVersion
            // 
            this.lblSWVersion.Location = new System.Drawing.Point(18, 187);
            this.lblSWVersion.Name = "lblSWVersion";
            this.lblSWVersion.Size = new System.Drawing.Size(198, 20);
            this.lblSWVersion.TabIndex = 0;
            this.lblSWVersion.Text = "SW Ver. Unknown";
            // 
            // FormInfo
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.DarkGray;
            this.ClientSize = new System.Drawing.Size(800, 536);
            this.ControlBox = false;
            this.Controls.Add(this.lblSWVersion);
            this.Controls.Add(this.chkDisableRunInfoDialog);
            this.Controls.Add(this.panel20);
            this.Controls.Add(this.panel19);
            this.Controls.Add(this.panel11);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormInfo";
            this.Text = "FormInfo";
            this.Load += new System.EventHandler(this.FormInfo_Load);
            this.LocationChanged += new System.EventHandler(this.FormInfo_LocationChanged);
            this.panel20.ResumeLayout(false);
            this.panel19.ResumeLayout(false);
            this.panel11.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		#region *** internal methods ***
		/// <summary>
		/// The signature matches EventHandler so this can be subscribed to an event; it prefixes
		/// the static printer message with the current time.
		/// </summary>
		internal void DisplayPrinterText(
			object sender,
			System.EventArgs e)
		{
			// here: set the text for the information field
			lblRunInformation.Text = 
				string.Format ("{0} {1}", DateTime.Now, Model_ServiceGUI.printerMessage);
		}
		
		#endregion

		internal void ShowRunInfo(string s)
		{
			lblRunInformation.Text = s;
		}

		internal void DisplayError(string errorString)
		{
			lblError.Text = errorString;
		}

		#region *** events handling ***

		private void FormInfo_Load(object sender, System.EventArgs e)
		{
			UpdateStatistics();
			// Get the application version info
			lblSWVersion.Text = 
				string.Format("SW ver = {0}", System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());
		}

		private void chkDisableRunInfoDialog_CheckStateChanged(object sender, System.EventArgs e)
		{
			// Assigned through the type name, so the flag is static and is not held per form.
			FormTimedMessage.HideRunInfoWindows = chkDisableRunInfoDialog.Checked;
		}

		private void FormInfo_LocationChanged(object sender, System.EventArgs e)
		{
			System.Drawing.Point formPos = new System.Drawing.Point (0, 32);
			// Setting Location raises LocationChanged again; this comparison lets that second call
			// end without another move.
			if (this.Location != formPos )
			{
				this.Location = formPos;
			}
		}
		#endregion
	}
}
