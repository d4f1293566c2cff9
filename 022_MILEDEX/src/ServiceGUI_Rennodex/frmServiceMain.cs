/*
 * Shows an 800x32 borderless tab bar pinned to the screen's top-left corner and uses it to switch
 * between pages supplied by the model. On load it drops the Development tab, starts two external
 * processes through OS_Access, and pushes the syringe size and tip volume into the view
 * controller. AttachViewController must run before the form loads, because the load handler uses
 * the controller. Each tab change asks the model for that tab's form and places it below the bar.
 */
namespace MILEDEX.ServiceGUI_Rennodex
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using MILEDEX.WinCEControls;
	using MILEDEX.OSAccess;
	using MILEDEX.ViewLibrary;
	using MILEDEX.ViewLibrary.Interfaces;
	using MILEDEX.Common.GUI;

	/// <summary>
	/// Summary description for frmServiceMain.
	/// </summary>
	public class frmServiceMain : System.Windows.Forms.Form
	{
		#region Fields

		// Attributes
		private MILEDEX.WinCEControls.TabControlSound tabControl;
		private System.Windows.Forms.TabPage tabModuleTest;
		private System.Windows.Forms.TabPage tabService;
		private System.Windows.Forms.TabPage tabDevelopment;
		private System.Windows.Forms.TabPage tabProduction1;
		private System.Windows.Forms.TabPage tabInfoPage;
		private System.Windows.Forms.TabPage tabProduction3;
		private System.Windows.Forms.TabPage tabProduction4;
		private System.Windows.Forms.TabPage tabProduction5;
		private System.Windows.Forms.TabPage tabProduction2;

		/// <summary>
		/// Set only by AttachViewController; frmServiceMain_Load calls it without a null check.
		/// </summary>
		MILEDEX.ViewLibrary.Interfaces.IViewController theIViewController = null;
		Model_ServiceGUI theModel;

		#endregion
	
		#region Properties-----------------------------------------------------------------------------
		public Form GetMainForm()
		{
			return this;
		}
		#endregion

		#region Methodes----------------------------------------------------------------------------
		public void AttachViewController(MILEDEX.ViewLibrary.Interfaces.IViewController aViewController)
		{
			theIViewController = aViewController;
			theIViewController.SetGUI(GuiIndex.Service);
		}

		////////////////////////////////////////////////////////////////////////////////////////////
		internal void UpdateStatusText(string newText)
		{
		}
		#endregion

	



		public frmServiceMain(Model_ServiceGUI aModel)
		{
			InitializeComponent();
	
			// set model
			theModel = aModel;
		}

		private void InitializeComponent()
		{
			this.tabControl = new MILEDEX.WinCEControls.TabControlSound();
			this.tabProduction1 = new System.Windows.Forms.TabPage();
			this.tabProduction2 = new System.Windows.Forms.TabPage();
			this.tabProduction3 = new System.Windows.Forms.TabPage();
			this.tabProduction4 = new System.Windows.Forms.TabPage();
			this.tabProduction5 = new System.Windows.Forms.TabPage();
			this.tabService = new System.Windows.Forms.TabPage();
			this.tabModuleTest = new System.Windows.Forms.TabPage();
			this.tabInfoPage = new System.Windows.Forms.TabPage();
			this.tabDevelopment = new System.Windows.Forms.TabPage();
			this.tabControl.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.tabProduction1);
			this.tabControl.Controls.Add(this.tabProduction2);
			this.tabControl.Controls.Add(this.tabProduction3);
			this.tabControl.Controls.Add(this.tabProduction4);
			this.tabControl.Controls.Add(this.tabProduction5);
			this.tabControl.Controls.Add(this.tabService);
			this.tabControl.Controls.Add(this.tabModuleTest);
			this.tabControl.Controls.Add(this.tabInfoPage);
			this.tabControl.Controls.Add(this.tabDevelopment);
			this.tabControl.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.tabControl.Location = new System.Drawing.Point(0, 0);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(800, 40);
			this.tabControl.TabIndex = 0;
			this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
			this.tabControl.SizeChanged += new System.EventHandler(this.tabControl_SizeChanged);
			this.tabControl.Resize += new System.EventHandler(this.tabControl_Resize);
			// 
			// tabProduction1
			// 
			this.tabProduction1.Location = new System.Drawing.Point(4, 28);
			this.tabProduction1.Name = "tabProduction1";
			this.tabProduction1.Size = new System.Drawing.Size(792, 8);
			this.tabProduction1.TabIndex = 0;
			this.tabProduction1.Text = "Step 1";
			// 
			// tabProduction2
			// 
			this.tabProduction2.Location = new System.Drawing.Point(4, 28);
			this.tabProduction2.Name = "tabProduction2";
			this.tabProduction2.Size = new System.Drawing.Size(792, 8);
			this.tabProduction2.TabIndex = 1;
			this.tabProduction2.Text = "Step 2";
			// 
			// tabProduction3
			// 
			this.tabProduction3.Location = new System.Drawing.Point(4, 28);
			this.tabProduction3.Name = "tabProduction3";
			this.tabProduction3.Size = new System.Drawing.Size(792, 8);
			this.tabProduction3.TabIndex = 2;
			this.tabProduction3.Text = "Step 3";
			// 
			// tabProduction4
			// 
			this.tabProduction4.Location = new System.Drawing.Point(4, 28);
			this.tabProduction4.Name = "tabProduction4";
			this.tabProduction4.Size = new System.Drawing.Size(792, 8);
			this.tabProduction4.TabIndex = 3;
			this.tabProduction4.Text = "Step 4";
			// 
			// tabProduction5
			// 
			this.tabProduction5.Location = new System.Drawing.Point(4, 28);
			this.tabProduction5.Name = "tabProduction5";
			this.tabProduction5.Size = new System.Drawing.Size(792, 8);
			this.tabProduction5.TabIndex = 4;
			this.tabProduction5.Text = "Step 5";
			// 
			// tabService
			// 
			this.tabService.Location = new System.Drawing.Point(4, 28);
			this.tabService.Name = "tabService";
			this.tabService.Size = new System.Drawing.Size(792, 8);
			this.tabService.TabIndex = 5;
			this.tabService.Text = "Service";
			// 
			// tabModuleTest
			// 
			this.tabModuleTest.Location = new System.Drawing.Point(4, 28);
			this.tabModuleTest.Name = "tabModuleTest";
			this.tabModuleTest.Size = new System.Drawing.Size(792, 8);
			this.tabModuleTest.TabIndex = 6;
			this.tabModuleTest.Text = "Module Test";
			// 
			// tabInfoPage
			// 
			this.tabInfoPage.Location = new System.Drawing.Point(4, 28);
			this.tabInfoPage.Name = "tabInfoPage";
			this.tabInfoPage.Size = new System.Drawing.Size(792, 8);
			this.tabInfoPage.TabIndex = 7;
			this.tabInfoPage.Text = "Info";
			// 
			// tabDevelopment
			// 
			this.tabDevelopment.Location = new System.Drawing.Point(4, 28);
			this.tabDevelopment.Name = "tabDevelopment";
			this.tabDevelopment.Size = new System.Drawing.Size(792, 8);
			this.tabDevelopment.TabIndex = 8;
			this.tabDevelopment.Text = "Development";
			// 
			// frmServiceMain
			// 
			this.BackColor = System.Drawing.Color.DarkGray;
			this.ClientSize = new System.Drawing.Size(800, 88);
			this.ControlBox = false;
			this.Controls.Add(this.tabControl);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmServiceMain";
			this.Text = "Form1";
			this.Load += new System.EventHandler(this.frmServiceMain_Load);
			this.LocationChanged += new System.EventHandler(this.frmServiceMain_LocationChanged);
			this.tabControl.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		private void frmServiceMain_Load(object sender, System.EventArgs e)
		{
			// set own form height
			this.Height = 32;
			// delete development-tab
			this.tabControl.TabPages.RemoveAt(this.tabControl.TabPages.IndexOf(tabDevelopment));

			// Removing the last tab leaves indices 0 to 7, which are the values passed to the
			// model.
			this.tabControl.SelectedIndex = 0;
			// Start the Anydesk remote access process
			OS_Access.StartAnyDesk();
			OS_Access.StartFTP();

            // Reads the current size and writes the same value back, so the controller applies it
            // again.
            uint current = theIViewController.GetSyringeSize();
            theIViewController.SetSyringeSize(current);

			// initialize the IviewController with the cur syringe size, tip volume
			theIViewController.SetTipVolume(RennodexParameters.TipVolume);


			// Called directly so the form for tab 0 is placed and shown once loading ends.
			this.tabControl_SelectedIndexChanged(sender, e);
		}

		private void tabControl_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The finally block restores the cursor even if the model call or Show throws.
			Cursor.Current = Cursors.WaitCursor;
			try 
			{
				// The page fills the area below the bar, for example Height 32 gives bounds (0,
				// 32, 800, 536).
				Form actForm = this.theModel.GetFormFromIndex(this.tabControl.SelectedIndex);
				// resizing all sheets
				actForm.Bounds = new Rectangle(0, 
					this.Height,
					800,
					568-this.Height);				

				actForm.Show();
				actForm.BringToFront();

			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		// Eventhandler to force parameter form to position 0,0
		private void frmServiceMain_LocationChanged(object sender, System.EventArgs e)
		{

			Point point = new Point ( 0,0 );
			// Setting Location raises this event again, and the check ends that second pass.
			if ( this.Location != point )
				this.Location = point;

		}

		// Eventhandler to force parameter form to size 800 x 32
		private void frmServiceMain_SizeChanged(object sender, System.EventArgs e)
		{
			this.tabControl_Resize(sender, e);
		}

		private void tabControl_Resize(object sender, System.EventArgs e)
		{

			// Both the bar and the form are held at 800x32, and the checks stop repeated resizing.
			System.Drawing.Size tabSize = new Size(800, 32);
			if(this.tabControl.Size != tabSize)
				this.tabControl.Size = tabSize;

			System.Drawing.Size FormSize = new Size(800, 32);
			if ( this.Size != FormSize )
				this.Size = FormSize;
		}

		private void tabControl_SizeChanged(object sender, System.EventArgs e)
		{
			System.Drawing.Size tabSize = new Size(800, 32);
			if(this.tabControl.Size != tabSize)
				this.tabControl.Size = tabSize;
		}
	}
}
