/*
 * Borderless splash screen shown while Main starts up. It displays the CLR version, the software
 * reference set by Main and a progress line. Event handlers keep it at the common splash location
 * and 600 pixels high.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using MILEDEX.Common;
using OSAccess = MILEDEX.OSAccess;

namespace Rennodex
{
	public class SplashForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblCurrentAction;
		private System.Windows.Forms.Label lblCompactFrameworkVersion;
		public System.Windows.Forms.Label lblSoftwareMILEDEXReference;
		private System.Windows.Forms.Panel panelVersionInfo;
		private System.Windows.Forms.Label label1;
		public System.Windows.Forms.Label lblSizePosition;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Repaints the label at once and raises the form. Main calls this before any message loop
		/// runs, so a normal invalidate would not show.
		/// </summary>
		public void UpdateCurrentAction(string text)
		{
			lblCurrentAction.Text = text;
			lblCurrentAction.Update();
			this.BringToFront();
		}
		public SplashForm()
		{
			InitializeComponent();
			lblCompactFrameworkVersion.Text = "Common Language Runtime: " + Environment.Version.ToString();
 
		  	panelVersionInfo.BringToFront();
		}


		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SplashForm));
			this.lblCurrentAction = new System.Windows.Forms.Label();
			this.lblCompactFrameworkVersion = new System.Windows.Forms.Label();
			this.lblSoftwareMILEDEXReference = new System.Windows.Forms.Label();
			this.panelVersionInfo = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.lblSizePosition = new System.Windows.Forms.Label();
			this.panelVersionInfo.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblCurrentAction
			// 
			resources.ApplyResources(this.lblCurrentAction, "lblCurrentAction");
			this.lblCurrentAction.Name = "lblCurrentAction";
			// 
			// lblCompactFrameworkVersion
			// 
			resources.ApplyResources(this.lblCompactFrameworkVersion, "lblCompactFrameworkVersion");
			this.lblCompactFrameworkVersion.Name = "lblCompactFrameworkVersion";
			// 
			// lblSoftwareMILEDEXReference
			// 
			resources.ApplyResources(this.lblSoftwareMILEDEXReference, "lblSoftwareMILEDEXReference");
			this.lblSoftwareMILEDEXReference.Name = "lblSoftwareMILEDEXReference";
			// 
			// panelVersionInfo
			// 
			this.panelVersionInfo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
			this.panelVersionInfo.Controls.Add(this.lblCurrentAction);
			this.panelVersionInfo.Controls.Add(this.lblCompactFrameworkVersion);
			this.panelVersionInfo.Controls.Add(this.lblSoftwareMILEDEXReference);
			resources.ApplyResources(this.panelVersionInfo, "panelVersionInfo");
			this.panelVersionInfo.Name = "panelVersionInfo";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// lblSizePosition
			// 
			resources.ApplyResources(this.lblSizePosition, "lblSizePosition");
			this.lblSizePosition.Name = "lblSizePosition";
			this.lblSizePosition.Click += new System.EventHandler(this.lblSizePosition_Click);
			this.lblSizePosition.Resize += new System.EventHandler(this.lblSizePosition_Resize);
			// 
			// SplashForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
			resources.ApplyResources(this, "$this");
			this.ControlBox = false;
			this.Controls.Add(this.lblSizePosition);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.panelVersionInfo);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SplashForm";
			this.Shown += new System.EventHandler(this.SplashForm_Shown);
			this.LocationChanged += new System.EventHandler(this.SplashForm_LocationChanged);
			this.Resize += new System.EventHandler(this.SplashForm_Resize);
			this.panelVersionInfo.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// On first show, moves the form to 0,0, writes position and size to the label and hides
		/// the taskbar again.
		/// </summary>
		private void SplashForm_Shown(object sender, System.EventArgs e)
		{
			this.Left = 0;
			this.Top = 0;
			lblSizePosition.Text = string.Format("Position = {0}, {1}, Size = {2}, {3}", this.Left, this.Top, this.Width, this.Height);
			OSAccess.OS_Access.ShowTaskbar(false);
		}

		/// <summary>
		/// Refreshes the position and size text on demand.
		/// </summary>
		private void lblSizePosition_Click(object sender, System.EventArgs e)
		{
			lblSizePosition.Text = string.Format("Position = {0}, {1}, Size = {2}, {3}", this.Left, this.Top, this.Width, this.Height);
		}

		private void lblSizePosition_Resize(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Any move is reverted to CommonConstants.SplashLocation. Setting the same location raises
		/// no further change, so this does not loop.
		/// </summary>
		private void SplashForm_LocationChanged(object sender, System.EventArgs e)
		{
			if ( this.Location != MILEDEX.Common.CommonConstants.SplashLocation )
			{
				this.Location = MILEDEX.Common.CommonConstants.SplashLocation;
			}
		}

		/// <summary>
		/// Any height other than 600 is reset; width is left alone.
		/// </summary>
		private void SplashForm_Resize(object sender, System.EventArgs e)
		{
			if ( this.Height.Equals(600) == false )
			{
				this.Height = 600;
			}
		}
	}
}
