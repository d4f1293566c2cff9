/*
 * Runs a single-instance window that keeps a small user database with per-user privileges, checks
 * sign-ins for another application and writes that application's activity to a log. The other
 * application talks to it only through window messages handled in WndProc. These carry its window
 * handle, authorization requests, log events and settings, and replies go back through
 * OS_Access.SendMessage to the stored handle. User records live in theUsers and, at the same
 * indexes, in lbUsers, where index 0 is always the administrator entry that opens the settings
 * panel instead of the user panel. LoadUsers runs from the Load handler, every change is written
 * back at once by SaveUsers as fixed 49-byte records, and a one-second timer restarted by user
 * input hides the window after 300 idle seconds.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

using MILEDEX.WinCEControls;
using MILEDEX.OSAccess;
using MILEDEX.Common;

namespace CLIAModule
{
	/// <summary>
	/// The form hides itself the first time it is shown and stays pinned at the top-left corner.
	/// After that it is brought forward or sent back only by messages from the other application.
	/// </summary>
	public class FormCLIA : System.Windows.Forms.Form
	{
		// Window handle to the form to receive messages
		internal IntPtr theApplicationHandle;

		private Label lblListOfUsers;
		private Label lblHeader;
		private Label label3;
		private Label lblUser;

		private TransparentPanel pnlUser;

		private SIPTextBox editName;

		private Label lblPassword;

		private SIPTextBox editPassword;
		private TransparentPanel pnlPrivileges;

		private CheckBoxSound cbRunControlSamples;

		private Label lblPrivileges;
		private ColoredButton btnOK;
		private ColoredButton btnCancel;
		private ListBoxSound lbUsers;

		private CheckBoxSound cbSwitchReagentsAndCalibrator;
		private CheckBoxSound cbRunBatchSamples;
		private CheckBoxSound cbRunNormalSamples;
		private CheckBoxSound cbAccountLocked;
		private CheckBoxSound cbAdministratorAccount;

		private Label lblExpireDate;



		/// <summary>
		/// Passed to AppExecutionManager in Main to decide whether this is the first running
		/// instance.
		/// </summary>
		private const string appName = "AlleLiaCLIAModule";
		private Form theMsgWindow;
		private const int ALREADY_EXISTS = 183; 

		private ColoredButton btnEdit;
		private ColoredButton btnControlLevels;
		private ColoredButton btnViewCLIALog;
		private ColoredButton btnDone;
		private ColoredButton btnAdd;
		private ColoredButton btnDelete;
		/// <summary>
		/// Set by MSG_BARCODE; a nonzero WParam makes it true.
		/// </summary>
		internal bool useBarcodeScanner = false;
		internal FormAuthorize theAuthorizeForm;
		internal FormLogin theLoginForm;

        internal FormControlLevels theFormControlLevels;
        internal FormReportableRanges theFormReportableRanges;
		internal FormRegisterLotAndExpireDate theFormRegisterLotAndExpireDate;
		private TransparentPanel transparentPanel2;
		private CheckBoxSound cbForceMixedCharacters;
		private CheckBoxSound cbAllowEmptyPassword;
		private ColoredButton btnResetToDefaults;
		private TransparentLabel lblMinimumLength;
		private TransparentLabel lblPasswordRestrictions;
		private SIPNumUpDown udMinimumLength;
		private TransparentLabel lblAdministratorSettings;
		private TransparentPanel pnlAdministratorSettings;
		private CheckBoxSound cbEnableCLIAFunctionality;
		private ColoredButton btnAdministratorSettingsCancel;
		private ColoredButton btnAdministratorSettingsOK;
		private TransparentPanel pnlEnableCLIA;
		private ProgressBar progBarDone;
		/// <summary>
		/// Fixed location of the user database, read by LoadUsers and overwritten whole by
		/// SaveUsers.
		/// </summary>
		private const string USERS_FILENAME = @"C:\PELNOVIK\MCU\CLIA\Users.Dat";
		private CheckBoxSound cbHandleEvents;
		/// <summary>
		/// Must stay index-aligned with lbUsers.Items, because the handlers use
		/// lbUsers.SelectedIndex to index it.
		/// </summary>
		ArrayList theUsers = new ArrayList();
		/// <summary>
		/// True from btnAdd_Click until OK succeeds. It makes btnOK_Click append a new user instead
		/// of overwriting the selected one, and makes NameIsOccupied check every name.
		/// </summary>
		private bool lastEditWasAnAddedUser;
		/// <summary>
		/// Lets FormCLIA_GotFocus hide the form only on the first focus or show.
		/// </summary>
		private bool firstTime = true;
		private DateTimePicker dtExpireDate;
		private CheckBoxSound cbHandlePatientData;
		private System.Windows.Forms.Timer theTimer;
		/// <summary>
		/// Idle limit compared by theTimer_Tick against lastActivity; the progress bar counts down
		/// one step per tick alongside it.
		/// </summary>
		private const int WAIT_BEFORE_DONE = 300; //seconds
		DateTime lastActivity = DateTime.Now;

		public LotsAndExpireDates theLotsAndExpireDates;

        /// <summary>
        /// Category of the latest AuthorizeBegin call. theTimer_Tick uses it to choose the argument
        /// passed to theAuthorizeForm.DoCancel on timeout.
        /// </summary>
        private AuthorizeCathegory authorizeCathegory = AuthorizeCathegory.RunNormalSamples;

        private ColoredButton btnReportableRange;
		private CheckBoxSound cbAuthorizeAlways;
		private CheckBoxSound cbHandleQA;
		private ColoredButton btnOSK;
		/// <summary>
		/// Set when the control levels window opens and cleared when MSG_CLIA_HIDE brings the form
		/// forward. btnDone_Click sends an update to the other application only while it is true.
		/// </summary>
		public bool NeedUpdate = false;

		public FormCLIA()
		{
			InitializeComponent();
			theMsgWindow = this;
			pnlUser.Click += new System.EventHandler(this.pnlUser_Click);

			// The timer is created disabled and starts only when RecordActivity runs, so the form
			// never times out before it is first used.
			theTimer = new System.Windows.Forms.Timer();
			theTimer.Tick += new System.EventHandler(theTimer_Tick);
			theTimer.Interval = 1000; // 1 second
			theTimer.Enabled = false;

			// Runs before FormCLIA_Load and its calls to the CLIA update methods.
			CLIA.GetCLIAIni();

		}

		/// <summary>
		/// Set by Authorize when a user with administrator privileges passes an Administrator,
		/// UserAndPassword or ServiceCode check.
		/// </summary>
		internal string AdministratorName { get; set; }



		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}



		/// <summary>
		/// Creates a new registration form on every call and keeps only the newest in
		/// theFormRegisterLotAndExpireDate, which the idle timeout closes. RecordActivity starts
		/// that timeout.
		/// </summary>
		public void OpenFormRegisterLotAndExpireDate()
		{
			theFormRegisterLotAndExpireDate = new FormRegisterLotAndExpireDate(this);
			theFormRegisterLotAndExpireDate.Show();
			RecordActivity();
		}

		/// <summary>
		/// Called from WndProc for MSG_USR_LOGIN_AUTHORIZE. RecordActivity starts the idle timer so
		/// that an unanswered request eventually times out.
		/// </summary>
		public void AuthorizeBegin(AuthorizeCathegory ac, int AnalytesCombination)
		{
			authorizeCathegory = ac; // to be used for timing out
			RecordActivity();
			// UserAndPassword requests only bring up the login form, and the authorize form is
			// left untouched.
			if (ac == AuthorizeCathegory.UserAndPassword)
			{
				if (theLoginForm != null)
				{
					theLoginForm.Activate();
					theLoginForm.WindowState = FormWindowState.Normal;
					theLoginForm.Show();
					theLoginForm.Focus();
					theLoginForm.BringToFront();
				}
				return;
			}
			if (theAuthorizeForm != null)
			{
				theAuthorizeForm.AuthorizeCathegory = ac;
				// Reset first, because only the sample cases below set it back to true when
				// control levels forbid running samples.
				theAuthorizeForm.AuthorizeForRunningControlsOnly = false;
				theAuthorizeForm.Activate();
				theAuthorizeForm.Show();
				theAuthorizeForm.BringToFront();
				theAuthorizeForm.TopMost = true;
				theAuthorizeForm.Focus();
				// For normal and batch runs, CLIA.controlLevels decides whether controls are in
				// order for this analyte combination. If they are not, the form is told controls
				// are not OK and is limited to running controls. RunControls leaves the form as it
				// was, and every other category is marked OK.
				switch (ac)
				{
					case AuthorizeCathegory.RunNormalSamples:
						if (CLIA.controlLevels.OkToRunNormalSamples(AnalytesCombination))
						{
							theAuthorizeForm.SetControlsOK(true);
						}
						else
						{
							theAuthorizeForm.SetControlsOK(false);
							theAuthorizeForm.AnalytesCombination = AnalytesCombination;
							theAuthorizeForm.AuthorizeForRunningControlsOnly = true;
						}
						break;
					case AuthorizeCathegory.RunBatchSamples:
						if (CLIA.controlLevels.OKToRunBatchSamples(AnalytesCombination))
						{
							theAuthorizeForm.SetControlsOK();
						}
						else
						{
							theAuthorizeForm.SetControlsOK(false);
							theAuthorizeForm.AnalytesCombination = AnalytesCombination;
							theAuthorizeForm.AuthorizeForRunningControlsOnly = true;
						}
						break;
					case AuthorizeCathegory.RunControls:
						break;
					default:
						theAuthorizeForm.SetControlsOK();
						break;
				}
				// When the administrator setting says no authorization is needed, the request is
				// answered as authorized at once. The form is hidden and the timer stopped, so the
				// user never has to answer it.
				if (AdministratorData.AuthorizeAlways)
				{
					CLIA.SendAlleLiaAuthorizedAction (authorizeCathegory, true);
					theAuthorizeForm.Hide();
					StopTimer();
					return;
				}
				theAuthorizeForm.Show();
				theAuthorizeForm.BringToFront();
			}
		}

		public void LotsAndExpireDateContinue()
		{

		}

		public void StopTimer()
		{
			theTimer.Enabled = false;
		}

		/// <summary>
		/// Tells the other application the session ended, with UserAndPassword not authorized, and
		/// then hides the form. Both the Done button and the idle timeout end here.
		/// </summary>
		private void Done()
		{
			StopTimer();
			CLIA.SendAlleLiaAuthorizedAction(AuthorizeCathegory.UserAndPassword, false);
			this.Hide();
		}

		private void btnDone_Click(object sender, EventArgs e)
		{
            if (NeedUpdate)
            {
                CLIA.SendAlleLiaUpdate();
            }
			Done();
		}

		/// <summary>
		/// Reads the saved administrator setting, so the reply reflects the last stored state and
		/// not unsaved checkbox changes.
		/// </summary>
		internal void SendCLIAIsActive ()
		{
			SendCLIAIsActive (AdministratorData.EnableCLIAFunctionality);
		}

		/// <summary>
		/// Sends WParam 1 when active and 0 when not; LParam is always 0.
		/// </summary>
		internal void SendCLIAIsActive (bool isActive)
		{
			if (isActive)
			{
				OS_Access.SendMessage(theApplicationHandle.ToInt32(), CLIAMessage.MSG_CLIA_IS_ACTIVE, 1, 0);
			} else
			{
				OS_Access.SendMessage(theApplicationHandle.ToInt32(), CLIAMessage.MSG_CLIA_IS_ACTIVE, 0, 0);
			}
		}

		internal void SendShowCLIALogClosing()
		{
			OS_Access.SendMessage(theApplicationHandle.ToInt32(), CLIAMessage.MSG_SHOW_CLIA_LOG_CLOSING, 0, 0);
		}

		public void ViewCLIALogButtonEnable(Boolean enable)
		{
			btnViewCLIALog.Enabled = enable;
		}

		/// <summary>
		/// The button is disabled before the log window opens. It stays disabled until
		/// ViewCLIALogButtonEnable is called or an edit mode ends and enables it again.
		/// </summary>
		private void btnViewCLIALog_Click(object sender, EventArgs e)
		{
			ViewCLIALogButtonEnable(false);
			FormShowCLIALog x = new FormShowCLIALog(this,"CLIA Log",false, true);
			x.Show();
		}

		/// <summary>
		/// Reached through MSG_SHOW_CLIA_LOG. Unlike the button path, this hides the main form and
		/// passes false as the last constructor argument.
		/// </summary>
		internal void ViewCLIALog()
		{
			FormShowCLIALog x = new FormShowCLIALog(this, "CLIA Log", false, false);
			x.Show();
			this.Hide();
		}


		/// <summary>
		/// Builds the 800 by 600 borderless layout. The user panel and the administrator settings
		/// panel share one position and both start hidden and disabled;
		/// lbUsers_SelectedIndexChanged later chooses which one to show. Most inputs are wired to
		/// the RecordActivity handlers here.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCLIA));
            this.lbUsers = new MILEDEX.WinCEControls.ListBoxSound();
            this.lblListOfUsers = new System.Windows.Forms.Label();
            this.lblHeader = new System.Windows.Forms.Label();
            this.pnlUser = new MILEDEX.WinCEControls.TransparentPanel();
            this.pnlPrivileges = new MILEDEX.WinCEControls.TransparentPanel();
            this.cbHandleQA = new MILEDEX.WinCEControls.CheckBoxSound();
            this.cbHandlePatientData = new MILEDEX.WinCEControls.CheckBoxSound();
            this.cbHandleEvents = new MILEDEX.WinCEControls.CheckBoxSound();
            this.cbSwitchReagentsAndCalibrator = new MILEDEX.WinCEControls.CheckBoxSound();
            this.cbRunBatchSamples = new MILEDEX.WinCEControls.CheckBoxSound();
            this.cbRunNormalSamples = new MILEDEX.WinCEControls.CheckBoxSound();
            this.cbRunControlSamples = new MILEDEX.WinCEControls.CheckBoxSound();
            this.dtExpireDate = new System.Windows.Forms.DateTimePicker();
            this.lblExpireDate = new System.Windows.Forms.Label();
            this.cbAdministratorAccount = new MILEDEX.WinCEControls.CheckBoxSound();
            this.cbAccountLocked = new MILEDEX.WinCEControls.CheckBoxSound();
            this.btnCancel = new MILEDEX.WinCEControls.ColoredButton();
            this.btnOK = new MILEDEX.WinCEControls.ColoredButton();
            this.lblPrivileges = new System.Windows.Forms.Label();
            this.lblPassword = new System.Windows.Forms.Label();
            this.editPassword = new MILEDEX.WinCEControls.SIPTextBox();
            this.lblUser = new System.Windows.Forms.Label();
            this.editName = new MILEDEX.WinCEControls.SIPTextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btnEdit = new MILEDEX.WinCEControls.ColoredButton();
            this.btnControlLevels = new MILEDEX.WinCEControls.ColoredButton();
            this.btnViewCLIALog = new MILEDEX.WinCEControls.ColoredButton();
            this.btnDone = new MILEDEX.WinCEControls.ColoredButton();
            this.btnAdd = new MILEDEX.WinCEControls.ColoredButton();
            this.btnDelete = new MILEDEX.WinCEControls.ColoredButton();
            this.pnlAdministratorSettings = new MILEDEX.WinCEControls.TransparentPanel();
            this.btnAdministratorSettingsCancel = new MILEDEX.WinCEControls.ColoredButton();
            this.btnAdministratorSettingsOK = new MILEDEX.WinCEControls.ColoredButton();
            this.transparentPanel2 = new MILEDEX.WinCEControls.TransparentPanel();
            this.cbAuthorizeAlways = new MILEDEX.WinCEControls.CheckBoxSound();
            this.cbForceMixedCharacters = new MILEDEX.WinCEControls.CheckBoxSound();
            this.cbAllowEmptyPassword = new MILEDEX.WinCEControls.CheckBoxSound();
            this.btnResetToDefaults = new MILEDEX.WinCEControls.ColoredButton();
            this.lblMinimumLength = new MILEDEX.WinCEControls.TransparentLabel();
            this.lblPasswordRestrictions = new MILEDEX.WinCEControls.TransparentLabel();
            this.udMinimumLength = new MILEDEX.WinCEControls.SIPNumUpDown();
            this.lblAdministratorSettings = new MILEDEX.WinCEControls.TransparentLabel();
            this.pnlEnableCLIA = new MILEDEX.WinCEControls.TransparentPanel();
            this.cbEnableCLIAFunctionality = new MILEDEX.WinCEControls.CheckBoxSound();
            this.progBarDone = new System.Windows.Forms.ProgressBar();
            this.btnReportableRange = new MILEDEX.WinCEControls.ColoredButton();
            this.btnOSK = new MILEDEX.WinCEControls.ColoredButton();
            this.pnlUser.SuspendLayout();
            this.pnlPrivileges.SuspendLayout();
            this.pnlAdministratorSettings.SuspendLayout();
            this.transparentPanel2.SuspendLayout();
            this.pnlEnableCLIA.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbUsers
            // 
            this.lbUsers.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular);
            this.lbUsers.ItemHeight = 22;
            this.lbUsers.Location = new System.Drawing.Point(8, 88);
            this.lbUsers.Name = "lbUsers";
            this.lbUsers.Silent = true;
            this.lbUsers.Size = new System.Drawing.Size(232, 378);
            this.lbUsers.TabIndex = 9;
            this.lbUsers.SelectedIndexChanged += new System.EventHandler(this.lbUsers_SelectedIndexChanged);
            // 
            // lblListOfUsers
            // 
            this.lblListOfUsers.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular);
            this.lblListOfUsers.Location = new System.Drawing.Point(16, 56);
            this.lblListOfUsers.Name = "lblListOfUsers";
            this.lblListOfUsers.Size = new System.Drawing.Size(208, 20);
            this.lblListOfUsers.TabIndex = 16;
            this.lblListOfUsers.Text = "List of Users";
            // 
            // lblHeader
            // 
            this.lblHeader.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Regular);
            this.lblHeader.Location = new System.Drawing.Point(0, 0);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new System.Drawing.Size(800, 32);
            this.lblHeader.TabIndex = 15;
            this.lblHeader.Text = "AlleLia CLIA module";
            this.lblHeader.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // pnlUser
            // 
            this.pnlUser.Controls.Add(this.pnlPrivileges);
            this.pnlUser.Controls.Add(this.dtExpireDate);
            this.pnlUser.Controls.Add(this.lblExpireDate);
            this.pnlUser.Controls.Add(this.cbAdministratorAccount);
            this.pnlUser.Controls.Add(this.cbAccountLocked);
            this.pnlUser.Controls.Add(this.btnCancel);
            this.pnlUser.Controls.Add(this.btnOK);
            this.pnlUser.Controls.Add(this.lblPrivileges);
            this.pnlUser.Controls.Add(this.lblPassword);
            this.pnlUser.Controls.Add(this.editPassword);
            this.pnlUser.Controls.Add(this.lblUser);
            this.pnlUser.Controls.Add(this.editName);
            this.pnlUser.Controls.Add(this.label3);
            this.pnlUser.Enabled = false;
            this.pnlUser.Frame = MILEDEX.WinCEControls.FrameType.Box;
            this.pnlUser.Framed = true;
            this.pnlUser.Location = new System.Drawing.Point(248, 88);
            this.pnlUser.Name = "pnlUser";
            this.pnlUser.PenColor = System.Drawing.Color.Black;
            this.pnlUser.Size = new System.Drawing.Size(544, 398);
            this.pnlUser.TabIndex = 0;
            this.pnlUser.Transparent = false;
            this.pnlUser.Visible = false;
            // 
            // pnlPrivileges
            // 
            this.pnlPrivileges.Controls.Add(this.cbHandleQA);
            this.pnlPrivileges.Controls.Add(this.cbHandlePatientData);
            this.pnlPrivileges.Controls.Add(this.cbHandleEvents);
            this.pnlPrivileges.Controls.Add(this.cbSwitchReagentsAndCalibrator);
            this.pnlPrivileges.Controls.Add(this.cbRunBatchSamples);
            this.pnlPrivileges.Controls.Add(this.cbRunNormalSamples);
            this.pnlPrivileges.Controls.Add(this.cbRunControlSamples);
            this.pnlPrivileges.Frame = MILEDEX.WinCEControls.FrameType.Box;
            this.pnlPrivileges.Framed = true;
            this.pnlPrivileges.Location = new System.Drawing.Point(16, 185);
            this.pnlPrivileges.Name = "pnlPrivileges";
            this.pnlPrivileges.PenColor = System.Drawing.Color.Black;
            this.pnlPrivileges.Size = new System.Drawing.Size(523, 203);
            this.pnlPrivileges.TabIndex = 0;
            this.pnlPrivileges.Transparent = false;
            // 
            // cbHandleQA
            // 
            this.cbHandleQA.Font = new System.Drawing.Font("Arial", 14.25F);
            this.cbHandleQA.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cbHandleQA.Location = new System.Drawing.Point(288, 3);
            this.cbHandleQA.Name = "cbHandleQA";
            this.cbHandleQA.PenColor = System.Drawing.SystemColors.ControlText;
            this.cbHandleQA.Silent = true;
            this.cbHandleQA.Size = new System.Drawing.Size(224, 32);
            this.cbHandleQA.TabIndex = 6;
            this.cbHandleQA.Text = "Handle QA";
            // 
            // cbHandlePatientData
            // 
            this.cbHandlePatientData.Font = new System.Drawing.Font("Arial", 14.25F);
            this.cbHandlePatientData.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cbHandlePatientData.Location = new System.Drawing.Point(6, 163);
            this.cbHandlePatientData.Name = "cbHandlePatientData";
            this.cbHandlePatientData.PenColor = System.Drawing.SystemColors.ControlText;
            this.cbHandlePatientData.Silent = true;
            this.cbHandlePatientData.Size = new System.Drawing.Size(224, 32);
            this.cbHandlePatientData.TabIndex = 5;
            this.cbHandlePatientData.Text = "Handle patient data";
            // 
            // cbHandleEvents
            // 
            this.cbHandleEvents.Font = new System.Drawing.Font("Arial", 14.25F);
            this.cbHandleEvents.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cbHandleEvents.Location = new System.Drawing.Point(6, 131);
            this.cbHandleEvents.Name = "cbHandleEvents";
            this.cbHandleEvents.PenColor = System.Drawing.SystemColors.ControlText;
            this.cbHandleEvents.Silent = true;
            this.cbHandleEvents.Size = new System.Drawing.Size(224, 32);
            this.cbHandleEvents.TabIndex = 4;
            this.cbHandleEvents.Text = "Handle events";
            // 
            // cbSwitchReagentsAndCalibrator
            // 
            this.cbSwitchReagentsAndCalibrator.Font = new System.Drawing.Font("Arial", 14.25F);
            this.cbSwitchReagentsAndCalibrator.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cbSwitchReagentsAndCalibrator.Location = new System.Drawing.Point(6, 99);
            this.cbSwitchReagentsAndCalibrator.Name = "cbSwitchReagentsAndCalibrator";
            this.cbSwitchReagentsAndCalibrator.PenColor = System.Drawing.SystemColors.ControlText;
            this.cbSwitchReagentsAndCalibrator.Silent = true;
            this.cbSwitchReagentsAndCalibrator.Size = new System.Drawing.Size(409, 32);
            this.cbSwitchReagentsAndCalibrator.TabIndex = 0;
            this.cbSwitchReagentsAndCalibrator.Text = "Change Reagents && Auto Controls";
            this.cbSwitchReagentsAndCalibrator.Click += new System.EventHandler(this.Click_RecordActivity);
            // 
            // cbRunBatchSamples
            // 
            this.cbRunBatchSamples.Font = new System.Drawing.Font("Arial", 14.25F);
            this.cbRunBatchSamples.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cbRunBatchSamples.Location = new System.Drawing.Point(6, 67);
            this.cbRunBatchSamples.Name = "cbRunBatchSamples";
            this.cbRunBatchSamples.PenColor = System.Drawing.SystemColors.ControlText;
            this.cbRunBatchSamples.Silent = true;
            this.cbRunBatchSamples.Size = new System.Drawing.Size(224, 32);
            this.cbRunBatchSamples.TabIndex = 1;
            this.cbRunBatchSamples.Text = "Run Batch Samples";
            this.cbRunBatchSamples.Click += new System.EventHandler(this.Click_RecordActivity);
            // 
            // cbRunNormalSamples
            // 
            this.cbRunNormalSamples.Font = new System.Drawing.Font("Arial", 14.25F);
            this.cbRunNormalSamples.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cbRunNormalSamples.Location = new System.Drawing.Point(6, 35);
            this.cbRunNormalSamples.Name = "cbRunNormalSamples";
            this.cbRunNormalSamples.PenColor = System.Drawing.SystemColors.ControlText;
            this.cbRunNormalSamples.Silent = true;
            this.cbRunNormalSamples.Size = new System.Drawing.Size(224, 32);
            this.cbRunNormalSamples.TabIndex = 2;
            this.cbRunNormalSamples.Text = "Run Normal Samples";
            this.cbRunNormalSamples.CheckStateChanged += new System.EventHandler(this.cbRunNormalSamples_CheckStateChanged);
            this.cbRunNormalSamples.Click += new System.EventHandler(this.Click_RecordActivity);
            // 
            // cbRunControlSamples
            // 
            this.cbRunControlSamples.Font = new System.Drawing.Font("Arial", 14.25F);
            this.cbRunControlSamples.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cbRunControlSamples.Location = new System.Drawing.Point(6, 3);
            this.cbRunControlSamples.Name = "cbRunControlSamples";
            this.cbRunControlSamples.PenColor = System.Drawing.SystemColors.ControlText;
            this.cbRunControlSamples.Silent = true;
            this.cbRunControlSamples.Size = new System.Drawing.Size(224, 32);
            this.cbRunControlSamples.TabIndex = 3;
            this.cbRunControlSamples.Text = "Run Control Samples";
            this.cbRunControlSamples.CheckStateChanged += new System.EventHandler(this.cbRunControlSamples_CheckStateChanged);
            this.cbRunControlSamples.Click += new System.EventHandler(this.Click_RecordActivity);
            // 
            // dtExpireDate
            // 
            this.dtExpireDate.Font = new System.Drawing.Font("Tahoma", 14F);
            this.dtExpireDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtExpireDate.Location = new System.Drawing.Point(328, 149);
            this.dtExpireDate.MaxDate = new System.DateTime(2109, 8, 12, 0, 0, 0, 0);
            this.dtExpireDate.MinDate = new System.DateTime(2009, 8, 1, 0, 0, 0, 0);
            this.dtExpireDate.Name = "dtExpireDate";
            this.dtExpireDate.Size = new System.Drawing.Size(211, 30);
            this.dtExpireDate.TabIndex = 13;
            this.dtExpireDate.Enter += new System.EventHandler(this.dateTimePickerEnter);
            this.dtExpireDate.GotFocus += new System.EventHandler(this.dtExpireDate_GotFocus);
            this.dtExpireDate.KeyDown += new System.Windows.Forms.KeyEventHandler(this.KeyDown_RecordActivity);
            this.dtExpireDate.Leave += new System.EventHandler(this.dateTimePickerLeave);
            this.dtExpireDate.LostFocus += new System.EventHandler(this.dtExpireDate_LostFocus);
            // 
            // lblExpireDate
            // 
            this.lblExpireDate.Font = new System.Drawing.Font("Arial", 14.25F);
            this.lblExpireDate.Location = new System.Drawing.Point(304, 120);
            this.lblExpireDate.Name = "lblExpireDate";
            this.lblExpireDate.Size = new System.Drawing.Size(190, 32);
            this.lblExpireDate.TabIndex = 14;
            this.lblExpireDate.Text = "Expire Date";
            // 
            // cbAdministratorAccount
            // 
            this.cbAdministratorAccount.Font = new System.Drawing.Font("Arial", 14.25F);
            this.cbAdministratorAccount.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cbAdministratorAccount.Location = new System.Drawing.Point(304, 85);
            this.cbAdministratorAccount.Name = "cbAdministratorAccount";
            this.cbAdministratorAccount.PenColor = System.Drawing.SystemColors.ControlText;
            this.cbAdministratorAccount.Silent = true;
            this.cbAdministratorAccount.Size = new System.Drawing.Size(224, 32);
            this.cbAdministratorAccount.TabIndex = 2;
            this.cbAdministratorAccount.Text = "Administrator account";
            this.cbAdministratorAccount.Click += new System.EventHandler(this.Click_RecordActivity);
            // 
            // cbAccountLocked
            // 
            this.cbAccountLocked.Font = new System.Drawing.Font("Arial", 14.25F);
            this.cbAccountLocked.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cbAccountLocked.Location = new System.Drawing.Point(304, 55);
            this.cbAccountLocked.Name = "cbAccountLocked";
            this.cbAccountLocked.PenColor = System.Drawing.SystemColors.ControlText;
            this.cbAccountLocked.Silent = true;
            this.cbAccountLocked.Size = new System.Drawing.Size(224, 32);
            this.cbAccountLocked.TabIndex = 3;
            this.cbAccountLocked.Text = "Account locked";
            this.cbAccountLocked.Click += new System.EventHandler(this.Click_RecordActivity);
            // 
            // btnCancel
            // 
            this.btnCancel.BackColorControl = null;
            this.btnCancel.Blink = 0;
            this.btnCancel.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnCancel.Font = new System.Drawing.Font("Arial", 14.25F);
            this.btnCancel.LastControl = null;
            this.btnCancel.Location = new System.Drawing.Point(440, 8);
            this.btnCancel.MultipleLines = false;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.NextControl = null;
            this.btnCancel.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.NormalImage")));
            this.btnCancel.PressedImage = null;
            this.btnCancel.RepeatKey = false;
            this.btnCancel.Size = new System.Drawing.Size(99, 33);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Transparent = true;
            this.btnCancel.Type = MILEDEX.WinCEControls.KeyType.Cancel;
            this.btnCancel.Visible = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.btnCancel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MouseDown_RecordActivity);
            // 
            // btnOK
            // 
            this.btnOK.BackColorControl = null;
            this.btnOK.Blink = 0;
            this.btnOK.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnOK.Font = new System.Drawing.Font("Arial", 14.25F);
            this.btnOK.LastControl = null;
            this.btnOK.Location = new System.Drawing.Point(328, 8);
            this.btnOK.MultipleLines = false;
            this.btnOK.Name = "btnOK";
            this.btnOK.NextControl = null;
            this.btnOK.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnOK.NormalImage")));
            this.btnOK.PressedImage = null;
            this.btnOK.RepeatKey = false;
            this.btnOK.Size = new System.Drawing.Size(96, 32);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "OK";
            this.btnOK.Transparent = true;
            this.btnOK.Type = MILEDEX.WinCEControls.KeyType.OK;
            this.btnOK.Visible = false;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            this.btnOK.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MouseDown_RecordActivity);
            // 
            // lblPrivileges
            // 
            this.lblPrivileges.Font = new System.Drawing.Font("Arial", 14.25F);
            this.lblPrivileges.Location = new System.Drawing.Point(8, 151);
            this.lblPrivileges.Name = "lblPrivileges";
            this.lblPrivileges.Size = new System.Drawing.Size(208, 32);
            this.lblPrivileges.TabIndex = 15;
            this.lblPrivileges.Text = "Privileges";
            // 
            // lblPassword
            // 
            this.lblPassword.Font = new System.Drawing.Font("Arial", 14.25F);
            this.lblPassword.Location = new System.Drawing.Point(8, 93);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(208, 24);
            this.lblPassword.TabIndex = 16;
            this.lblPassword.Text = "Password";
            // 
            // editPassword
            // 
            this.editPassword.AcceptsTab = true;
            this.editPassword.CassetteCodeScanProof = false;
            this.editPassword.DiacriticCharacters = false;
            this.editPassword.FolderProof = false;
            this.editPassword.Font = new System.Drawing.Font("Arial", 14.25F);
            this.editPassword.GreekCharacters = false;
            this.editPassword.LastControl = null;
            this.editPassword.Location = new System.Drawing.Point(16, 120);
            this.editPassword.MaxLength = 14;
            this.editPassword.Name = "editPassword";
            this.editPassword.NextControl = this.btnCancel;
            this.editPassword.Numeric = false;
            this.editPassword.PasswordChar = '*';
            this.editPassword.RussianCharacters = false;
            this.editPassword.Size = new System.Drawing.Size(216, 29);
            this.editPassword.TabIndex = 11;
            this.editPassword.Text = "sipTextBox1";
            this.editPassword.UpperCase = false;
            this.editPassword.Enter += new System.EventHandler(this.textBox_Enter);
            this.editPassword.GotFocus += new System.EventHandler(this.editPassword_GotFocus);
            this.editPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.KeyDown_RecordActivity);
            this.editPassword.Leave += new System.EventHandler(this.textBoxLeave);
            this.editPassword.LostFocus += new System.EventHandler(this.editPassword_LostFocus);
            // 
            // lblUser
            // 
            this.lblUser.Font = new System.Drawing.Font("Arial", 14.25F);
            this.lblUser.Location = new System.Drawing.Point(8, 32);
            this.lblUser.Name = "lblUser";
            this.lblUser.Size = new System.Drawing.Size(208, 24);
            this.lblUser.TabIndex = 17;
            this.lblUser.Text = "Name";
            // 
            // editName
            // 
            this.editName.AcceptsTab = true;
            this.editName.CassetteCodeScanProof = false;
            this.editName.DiacriticCharacters = true;
            this.editName.FolderProof = false;
            this.editName.Font = new System.Drawing.Font("Arial", 14.25F);
            this.editName.GreekCharacters = false;
            this.editName.LastControl = null;
            this.editName.Location = new System.Drawing.Point(16, 59);
            this.editName.MaxLength = 10;
            this.editName.Name = "editName";
            this.editName.NextControl = this.editPassword;
            this.editName.Numeric = false;
            this.editName.RussianCharacters = false;
            this.editName.Size = new System.Drawing.Size(216, 29);
            this.editName.TabIndex = 9;
            this.editName.Text = "sipTextBox1";
            this.editName.UpperCase = false;
            this.editName.Enter += new System.EventHandler(this.textBox_Enter);
            this.editName.GotFocus += new System.EventHandler(this.editName_GotFocus);
            this.editName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.KeyDown_RecordActivity);
            this.editName.Leave += new System.EventHandler(this.textBoxLeave);
            this.editName.LostFocus += new System.EventHandler(this.editName_LostFocus);
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Arial", 14.25F);
            this.label3.Location = new System.Drawing.Point(2, 2);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(208, 24);
            this.label3.TabIndex = 18;
            this.label3.Text = "User";
            // 
            // btnEdit
            // 
            this.btnEdit.BackColorControl = null;
            this.btnEdit.Blink = 0;
            this.btnEdit.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnEdit.Enabled = false;
            this.btnEdit.Font = new System.Drawing.Font("Arial", 14.25F);
            this.btnEdit.LastControl = null;
            this.btnEdit.Location = new System.Drawing.Point(8, 492);
            this.btnEdit.MultipleLines = false;
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.NextControl = null;
            this.btnEdit.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnEdit.NormalImage")));
            this.btnEdit.PressedImage = null;
            this.btnEdit.RepeatKey = false;
            this.btnEdit.Size = new System.Drawing.Size(96, 32);
            this.btnEdit.TabIndex = 10;
            this.btnEdit.Text = "Edit";
            this.btnEdit.Transparent = true;
            this.btnEdit.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            this.btnEdit.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MouseDown_RecordActivity);
            // 
            // btnControlLevels
            // 
            this.btnControlLevels.BackColorControl = null;
            this.btnControlLevels.Blink = 0;
            this.btnControlLevels.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnControlLevels.Font = new System.Drawing.Font("Arial", 14.25F);
            this.btnControlLevels.LastControl = null;
            this.btnControlLevels.Location = new System.Drawing.Point(376, 512);
            this.btnControlLevels.MultipleLines = true;
            this.btnControlLevels.Name = "btnControlLevels";
            this.btnControlLevels.NextControl = null;
            this.btnControlLevels.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnControlLevels.NormalImage")));
            this.btnControlLevels.PressedImage = ((System.Drawing.Image)(resources.GetObject("btnControlLevels.PressedImage")));
            this.btnControlLevels.RepeatKey = false;
            this.btnControlLevels.Size = new System.Drawing.Size(112, 79);
            this.btnControlLevels.TabIndex = 7;
            this.btnControlLevels.Text = "Control levels";
            this.btnControlLevels.Transparent = true;
            this.btnControlLevels.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnControlLevels.Click += new System.EventHandler(this.btnControlLevels_Click);
            // 
            // btnViewCLIALog
            // 
            this.btnViewCLIALog.BackColorControl = null;
            this.btnViewCLIALog.Blink = 0;
            this.btnViewCLIALog.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnViewCLIALog.Font = new System.Drawing.Font("Arial", 14.25F);
            this.btnViewCLIALog.LastControl = null;
            this.btnViewCLIALog.Location = new System.Drawing.Point(520, 512);
            this.btnViewCLIALog.MultipleLines = true;
            this.btnViewCLIALog.Name = "btnViewCLIALog";
            this.btnViewCLIALog.NextControl = null;
            this.btnViewCLIALog.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnViewCLIALog.NormalImage")));
            this.btnViewCLIALog.PressedImage = ((System.Drawing.Image)(resources.GetObject("btnViewCLIALog.PressedImage")));
            this.btnViewCLIALog.RepeatKey = false;
            this.btnViewCLIALog.Size = new System.Drawing.Size(112, 79);
            this.btnViewCLIALog.TabIndex = 6;
            this.btnViewCLIALog.Text = "View CLIA log";
            this.btnViewCLIALog.Transparent = true;
            this.btnViewCLIALog.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnViewCLIALog.Click += new System.EventHandler(this.btnViewCLIALog_Click);
            // 
            // btnDone
            // 
            this.btnDone.BackColorControl = null;
            this.btnDone.Blink = 0;
            this.btnDone.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnDone.Font = new System.Drawing.Font("Arial", 14.25F);
            this.btnDone.LastControl = null;
            this.btnDone.Location = new System.Drawing.Point(664, 512);
            this.btnDone.MultipleLines = true;
            this.btnDone.Name = "btnDone";
            this.btnDone.NextControl = null;
            this.btnDone.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnDone.NormalImage")));
            this.btnDone.PressedImage = ((System.Drawing.Image)(resources.GetObject("btnDone.PressedImage")));
            this.btnDone.RepeatKey = false;
            this.btnDone.Size = new System.Drawing.Size(112, 79);
            this.btnDone.TabIndex = 5;
            this.btnDone.Text = "Done";
            this.btnDone.Transparent = true;
            this.btnDone.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnDone.Click += new System.EventHandler(this.btnDone_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.BackColorControl = null;
            this.btnAdd.Blink = 0;
            this.btnAdd.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnAdd.Font = new System.Drawing.Font("Arial", 14.25F);
            this.btnAdd.LastControl = null;
            this.btnAdd.Location = new System.Drawing.Point(8, 524);
            this.btnAdd.MultipleLines = false;
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.NextControl = null;
            this.btnAdd.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnAdd.NormalImage")));
            this.btnAdd.PressedImage = null;
            this.btnAdd.RepeatKey = false;
            this.btnAdd.Size = new System.Drawing.Size(96, 32);
            this.btnAdd.TabIndex = 4;
            this.btnAdd.Text = "Add";
            this.btnAdd.Transparent = true;
            this.btnAdd.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            this.btnAdd.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MouseDown_RecordActivity);
            // 
            // btnDelete
            // 
            this.btnDelete.BackColorControl = null;
            this.btnDelete.Blink = 0;
            this.btnDelete.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnDelete.Font = new System.Drawing.Font("Arial", 14.25F);
            this.btnDelete.LastControl = null;
            this.btnDelete.Location = new System.Drawing.Point(8, 556);
            this.btnDelete.MultipleLines = false;
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.NextControl = null;
            this.btnDelete.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnDelete.NormalImage")));
            this.btnDelete.PressedImage = null;
            this.btnDelete.RepeatKey = false;
            this.btnDelete.Size = new System.Drawing.Size(96, 32);
            this.btnDelete.TabIndex = 3;
            this.btnDelete.Text = "Delete";
            this.btnDelete.Transparent = true;
            this.btnDelete.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            this.btnDelete.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MouseDown_RecordActivity);
            // 
            // pnlAdministratorSettings
            // 
            this.pnlAdministratorSettings.Controls.Add(this.btnAdministratorSettingsCancel);
            this.pnlAdministratorSettings.Controls.Add(this.btnAdministratorSettingsOK);
            this.pnlAdministratorSettings.Controls.Add(this.transparentPanel2);
            this.pnlAdministratorSettings.Controls.Add(this.lblAdministratorSettings);
            this.pnlAdministratorSettings.Controls.Add(this.pnlEnableCLIA);
            this.pnlAdministratorSettings.Enabled = false;
            this.pnlAdministratorSettings.Frame = MILEDEX.WinCEControls.FrameType.Box;
            this.pnlAdministratorSettings.Framed = true;
            this.pnlAdministratorSettings.Location = new System.Drawing.Point(248, 88);
            this.pnlAdministratorSettings.Name = "pnlAdministratorSettings";
            this.pnlAdministratorSettings.PenColor = System.Drawing.Color.Black;
            this.pnlAdministratorSettings.Size = new System.Drawing.Size(544, 376);
            this.pnlAdministratorSettings.TabIndex = 17;
            this.pnlAdministratorSettings.Transparent = false;
            this.pnlAdministratorSettings.Visible = false;
            // 
            // btnAdministratorSettingsCancel
            // 
            this.btnAdministratorSettingsCancel.BackColorControl = null;
            this.btnAdministratorSettingsCancel.Blink = 0;
            this.btnAdministratorSettingsCancel.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnAdministratorSettingsCancel.Font = new System.Drawing.Font("Arial", 14.25F);
            this.btnAdministratorSettingsCancel.LastControl = null;
            this.btnAdministratorSettingsCancel.Location = new System.Drawing.Point(440, 8);
            this.btnAdministratorSettingsCancel.MultipleLines = false;
            this.btnAdministratorSettingsCancel.Name = "btnAdministratorSettingsCancel";
            this.btnAdministratorSettingsCancel.NextControl = null;
            this.btnAdministratorSettingsCancel.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnAdministratorSettingsCancel.NormalImage")));
            this.btnAdministratorSettingsCancel.PressedImage = null;
            this.btnAdministratorSettingsCancel.RepeatKey = false;
            this.btnAdministratorSettingsCancel.Size = new System.Drawing.Size(99, 33);
            this.btnAdministratorSettingsCancel.TabIndex = 0;
            this.btnAdministratorSettingsCancel.Text = "Cancel";
            this.btnAdministratorSettingsCancel.Transparent = true;
            this.btnAdministratorSettingsCancel.Type = MILEDEX.WinCEControls.KeyType.Cancel;
            this.btnAdministratorSettingsCancel.Visible = false;
            this.btnAdministratorSettingsCancel.Click += new System.EventHandler(this.btnAdministratorSettingsCancel_Click);
            this.btnAdministratorSettingsCancel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MouseDown_RecordActivity);
            // 
            // btnAdministratorSettingsOK
            // 
            this.btnAdministratorSettingsOK.BackColorControl = null;
            this.btnAdministratorSettingsOK.Blink = 0;
            this.btnAdministratorSettingsOK.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnAdministratorSettingsOK.Font = new System.Drawing.Font("Arial", 14.25F);
            this.btnAdministratorSettingsOK.LastControl = null;
            this.btnAdministratorSettingsOK.Location = new System.Drawing.Point(328, 8);
            this.btnAdministratorSettingsOK.MultipleLines = false;
            this.btnAdministratorSettingsOK.Name = "btnAdministratorSettingsOK";
            this.btnAdministratorSettingsOK.NextControl = null;
            this.btnAdministratorSettingsOK.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnAdministratorSettingsOK.NormalImage")));
            this.btnAdministratorSettingsOK.PressedImage = null;
            this.btnAdministratorSettingsOK.RepeatKey = false;
            this.btnAdministratorSettingsOK.Size = new System.Drawing.Size(96, 32);
            this.btnAdministratorSettingsOK.TabIndex = 1;
            this.btnAdministratorSettingsOK.Text = "OK";
            this.btnAdministratorSettingsOK.Transparent = true;
            this.btnAdministratorSettingsOK.Type = MILEDEX.WinCEControls.KeyType.OK;
            this.btnAdministratorSettingsOK.Visible = false;
            this.btnAdministratorSettingsOK.Click += new System.EventHandler(this.btnAdministratorSettingsOK_Click);
            this.btnAdministratorSettingsOK.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MouseDown_RecordActivity);
            // 
            // transparentPanel2
            // 
            this.transparentPanel2.BackColor = System.Drawing.Color.DarkGray;
            this.transparentPanel2.Controls.Add(this.cbAuthorizeAlways);
            this.transparentPanel2.Controls.Add(this.cbForceMixedCharacters);
            this.transparentPanel2.Controls.Add(this.cbAllowEmptyPassword);
            this.transparentPanel2.Controls.Add(this.btnResetToDefaults);
            this.transparentPanel2.Controls.Add(this.lblMinimumLength);
            this.transparentPanel2.Controls.Add(this.lblPasswordRestrictions);
            this.transparentPanel2.Controls.Add(this.udMinimumLength);
            this.transparentPanel2.Frame = MILEDEX.WinCEControls.FrameType.Box;
            this.transparentPanel2.Framed = true;
            this.transparentPanel2.Location = new System.Drawing.Point(19, 112);
            this.transparentPanel2.Name = "transparentPanel2";
            this.transparentPanel2.PenColor = System.Drawing.Color.Black;
            this.transparentPanel2.Size = new System.Drawing.Size(517, 240);
            this.transparentPanel2.TabIndex = 2;
            this.transparentPanel2.Transparent = false;
            // 
            // cbAuthorizeAlways
            // 
            this.cbAuthorizeAlways.Font = new System.Drawing.Font("Arial", 14.25F);
            this.cbAuthorizeAlways.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cbAuthorizeAlways.Location = new System.Drawing.Point(8, 204);
            this.cbAuthorizeAlways.Name = "cbAuthorizeAlways";
            this.cbAuthorizeAlways.PenColor = System.Drawing.SystemColors.ControlText;
            this.cbAuthorizeAlways.Silent = true;
            this.cbAuthorizeAlways.Size = new System.Drawing.Size(248, 20);
            this.cbAuthorizeAlways.TabIndex = 6;
            this.cbAuthorizeAlways.Text = "Authorization not needed";
            this.cbAuthorizeAlways.Click += new System.EventHandler(this.Click_RecordActivity);
            // 
            // cbForceMixedCharacters
            // 
            this.cbForceMixedCharacters.Font = new System.Drawing.Font("Arial", 14.25F);
            this.cbForceMixedCharacters.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cbForceMixedCharacters.Location = new System.Drawing.Point(8, 175);
            this.cbForceMixedCharacters.Name = "cbForceMixedCharacters";
            this.cbForceMixedCharacters.PenColor = System.Drawing.SystemColors.ControlText;
            this.cbForceMixedCharacters.Silent = true;
            this.cbForceMixedCharacters.Size = new System.Drawing.Size(248, 20);
            this.cbForceMixedCharacters.TabIndex = 0;
            this.cbForceMixedCharacters.Text = "Force Mixed Characters";
            this.cbForceMixedCharacters.Click += new System.EventHandler(this.Click_RecordActivity);
            // 
            // cbAllowEmptyPassword
            // 
            this.cbAllowEmptyPassword.Font = new System.Drawing.Font("Arial", 14.25F);
            this.cbAllowEmptyPassword.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cbAllowEmptyPassword.Location = new System.Drawing.Point(8, 144);
            this.cbAllowEmptyPassword.Name = "cbAllowEmptyPassword";
            this.cbAllowEmptyPassword.PenColor = System.Drawing.SystemColors.ControlText;
            this.cbAllowEmptyPassword.Silent = true;
            this.cbAllowEmptyPassword.Size = new System.Drawing.Size(240, 20);
            this.cbAllowEmptyPassword.TabIndex = 1;
            this.cbAllowEmptyPassword.Text = "Allow Empty Password";
            this.cbAllowEmptyPassword.CheckStateChanged += new System.EventHandler(this.cbAllowEmptyPassword_CheckStateChanged);
            this.cbAllowEmptyPassword.Click += new System.EventHandler(this.Click_RecordActivity);
            // 
            // btnResetToDefaults
            // 
            this.btnResetToDefaults.BackColorControl = null;
            this.btnResetToDefaults.Blink = 0;
            this.btnResetToDefaults.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnResetToDefaults.Font = new System.Drawing.Font("Arial", 14.25F);
            this.btnResetToDefaults.LastControl = null;
            this.btnResetToDefaults.Location = new System.Drawing.Point(397, 158);
            this.btnResetToDefaults.MultipleLines = true;
            this.btnResetToDefaults.Name = "btnResetToDefaults";
            this.btnResetToDefaults.NextControl = null;
            this.btnResetToDefaults.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnResetToDefaults.NormalImage")));
            this.btnResetToDefaults.PressedImage = ((System.Drawing.Image)(resources.GetObject("btnResetToDefaults.PressedImage")));
            this.btnResetToDefaults.RepeatKey = false;
            this.btnResetToDefaults.Size = new System.Drawing.Size(112, 79);
            this.btnResetToDefaults.TabIndex = 2;
            this.btnResetToDefaults.Text = "Reset To defaults";
            this.btnResetToDefaults.Transparent = true;
            this.btnResetToDefaults.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnResetToDefaults.Click += new System.EventHandler(this.btnResetToDefaults_Click);
            this.btnResetToDefaults.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MouseDown_RecordActivity);
            // 
            // lblMinimumLength
            // 
            this.lblMinimumLength.BackColor = System.Drawing.Color.DarkGray;
            this.lblMinimumLength.Blink = 0;
            this.lblMinimumLength.Font = new System.Drawing.Font("Arial", 14.25F);
            this.lblMinimumLength.FrameColor = System.Drawing.Color.Black;
            this.lblMinimumLength.Framed = false;
            this.lblMinimumLength.Location = new System.Drawing.Point(40, 40);
            this.lblMinimumLength.Name = "lblMinimumLength";
            this.lblMinimumLength.Size = new System.Drawing.Size(192, 30);
            this.lblMinimumLength.TabIndex = 3;
            this.lblMinimumLength.Text = "Minimum Length";
            this.lblMinimumLength.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.lblMinimumLength.Transparent = false;
            // 
            // lblPasswordRestrictions
            // 
            this.lblPasswordRestrictions.BackColor = System.Drawing.Color.DarkGray;
            this.lblPasswordRestrictions.Blink = 0;
            this.lblPasswordRestrictions.Font = new System.Drawing.Font("Arial", 14.25F);
            this.lblPasswordRestrictions.FrameColor = System.Drawing.Color.Black;
            this.lblPasswordRestrictions.Framed = false;
            this.lblPasswordRestrictions.Location = new System.Drawing.Point(24, 8);
            this.lblPasswordRestrictions.Name = "lblPasswordRestrictions";
            this.lblPasswordRestrictions.Size = new System.Drawing.Size(200, 23);
            this.lblPasswordRestrictions.TabIndex = 4;
            this.lblPasswordRestrictions.Text = "Password Restrictions";
            this.lblPasswordRestrictions.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.lblPasswordRestrictions.Transparent = false;
            // 
            // udMinimumLength
            // 
            this.udMinimumLength.BackColor = System.Drawing.Color.DarkGray;
            this.udMinimumLength.Font = new System.Drawing.Font("Arial", 14F);
            this.udMinimumLength.Location = new System.Drawing.Point(64, 73);
            this.udMinimumLength.Maximum = 20;
            this.udMinimumLength.MaxLength = 32767;
            this.udMinimumLength.Minimum = 1;
            this.udMinimumLength.Name = "udMinimumLength";
            this.udMinimumLength.NextControl = null;
            this.udMinimumLength.ReadOnly = false;
            this.udMinimumLength.RollOver = false;
            this.udMinimumLength.Size = new System.Drawing.Size(72, 64);
            this.udMinimumLength.TabIndex = 5;
            this.udMinimumLength.UseBitmap = true;
            this.udMinimumLength.Value = 6;
            this.udMinimumLength.TextChanged += new System.EventHandler(this.udMinimumLength_TextChanged);
            this.udMinimumLength.Click += new System.EventHandler(this.Click_RecordActivity);
            this.udMinimumLength.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MouseDown_RecordActivity);
            // 
            // lblAdministratorSettings
            // 
            this.lblAdministratorSettings.Blink = 0;
            this.lblAdministratorSettings.Font = new System.Drawing.Font("Arial", 14.25F);
            this.lblAdministratorSettings.FrameColor = System.Drawing.Color.Black;
            this.lblAdministratorSettings.Framed = false;
            this.lblAdministratorSettings.Location = new System.Drawing.Point(16, 78);
            this.lblAdministratorSettings.Name = "lblAdministratorSettings";
            this.lblAdministratorSettings.Size = new System.Drawing.Size(288, 28);
            this.lblAdministratorSettings.TabIndex = 3;
            this.lblAdministratorSettings.Text = "Administrator Settings";
            this.lblAdministratorSettings.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.lblAdministratorSettings.Transparent = false;
            // 
            // pnlEnableCLIA
            // 
            this.pnlEnableCLIA.Controls.Add(this.cbEnableCLIAFunctionality);
            this.pnlEnableCLIA.Frame = MILEDEX.WinCEControls.FrameType.Box;
            this.pnlEnableCLIA.Framed = true;
            this.pnlEnableCLIA.Location = new System.Drawing.Point(16, 8);
            this.pnlEnableCLIA.Name = "pnlEnableCLIA";
            this.pnlEnableCLIA.PenColor = System.Drawing.Color.Black;
            this.pnlEnableCLIA.Size = new System.Drawing.Size(296, 56);
            this.pnlEnableCLIA.TabIndex = 4;
            this.pnlEnableCLIA.Transparent = false;
            // 
            // cbEnableCLIAFunctionality
            // 
            this.cbEnableCLIAFunctionality.Font = new System.Drawing.Font("Arial", 14.25F);
            this.cbEnableCLIAFunctionality.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cbEnableCLIAFunctionality.Location = new System.Drawing.Point(24, 8);
            this.cbEnableCLIAFunctionality.Name = "cbEnableCLIAFunctionality";
            this.cbEnableCLIAFunctionality.PenColor = System.Drawing.SystemColors.ControlText;
            this.cbEnableCLIAFunctionality.Silent = true;
            this.cbEnableCLIAFunctionality.Size = new System.Drawing.Size(264, 32);
            this.cbEnableCLIAFunctionality.TabIndex = 0;
            this.cbEnableCLIAFunctionality.Text = "Enable CLIA functionality";
            this.cbEnableCLIAFunctionality.Click += new System.EventHandler(this.Click_RecordActivity);
            // 
            // progBarDone
            // 
            this.progBarDone.Location = new System.Drawing.Point(664, 590);
            this.progBarDone.Name = "progBarDone";
            this.progBarDone.Size = new System.Drawing.Size(112, 8);
            this.progBarDone.TabIndex = 14;
            this.progBarDone.Value = 30;
            // 
            // btnReportableRange
            // 
            this.btnReportableRange.BackColorControl = null;
            this.btnReportableRange.Blink = 0;
            this.btnReportableRange.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnReportableRange.Font = new System.Drawing.Font("Arial", 14.25F);
            this.btnReportableRange.LastControl = null;
            this.btnReportableRange.Location = new System.Drawing.Point(228, 512);
            this.btnReportableRange.MultipleLines = true;
            this.btnReportableRange.Name = "btnReportableRange";
            this.btnReportableRange.NextControl = null;
            this.btnReportableRange.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnReportableRange.NormalImage")));
            this.btnReportableRange.PressedImage = ((System.Drawing.Image)(resources.GetObject("btnReportableRange.PressedImage")));
            this.btnReportableRange.RepeatKey = false;
            this.btnReportableRange.Size = new System.Drawing.Size(112, 79);
            this.btnReportableRange.TabIndex = 13;
            this.btnReportableRange.Text = "Reportable ranges";
            this.btnReportableRange.Transparent = true;
            this.btnReportableRange.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnReportableRange.Click += new System.EventHandler(this.btnReportableRange_Click);
            // 
            // btnOSK
            // 
            this.btnOSK.BackColorControl = null;
            this.btnOSK.Blink = 0;
            this.btnOSK.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            this.btnOSK.Font = new System.Drawing.Font("Arial", 14.25F);
            this.btnOSK.LastControl = null;
            this.btnOSK.Location = new System.Drawing.Point(120, 556);
            this.btnOSK.MultipleLines = false;
            this.btnOSK.Name = "btnOSK";
            this.btnOSK.NextControl = null;
            this.btnOSK.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnOSK.NormalImage")));
            this.btnOSK.PressedImage = null;
            this.btnOSK.RepeatKey = false;
            this.btnOSK.Size = new System.Drawing.Size(96, 32);
            this.btnOSK.TabIndex = 18;
            this.btnOSK.Text = "OSK";
            this.btnOSK.Transparent = true;
            this.btnOSK.Type = MILEDEX.WinCEControls.KeyType.Normal;
            this.btnOSK.Click += new System.EventHandler(this.btnOSK_Click);
            // 
            // FormCLIA
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.ControlBox = false;
            this.Controls.Add(this.btnOSK);
            this.Controls.Add(this.pnlUser);
            this.Controls.Add(this.btnReportableRange);
            this.Controls.Add(this.progBarDone);
            this.Controls.Add(this.lblHeader);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnDone);
            this.Controls.Add(this.btnViewCLIALog);
            this.Controls.Add(this.btnControlLevels);
            this.Controls.Add(this.lblListOfUsers);
            this.Controls.Add(this.lbUsers);
            this.Controls.Add(this.btnEdit);
            this.Controls.Add(this.pnlAdministratorSettings);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormCLIA";
            this.Text = "FormCLIA";
            this.Load += new System.EventHandler(this.FormCLIA_Load);
            this.LocationChanged += new System.EventHandler(this.FormCLIA_LocationChanged);
            this.Click += new System.EventHandler(this.Click_RecordActivity);
            this.GotFocus += new System.EventHandler(this.FormCLIA_GotFocus);
            this.Shown += new System.EventHandler(this.FormCLIA_GotFocus); // Mono raises no GotFocus for a form without a window manager
            this.pnlUser.ResumeLayout(false);
            this.pnlUser.PerformLayout();
            this.pnlPrivileges.ResumeLayout(false);
            this.pnlAdministratorSettings.ResumeLayout(false);
            this.transparentPanel2.ResumeLayout(false);
            this.pnlEnableCLIA.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// Only the first instance runs the form; a later start leaves Main at once. The using
			// block disposes the manager either way.
			using (AppExecutionManager Manager = new AppExecutionManager (appName)) 
			{
				if (Manager.IsFirstInstance)
				{
					Application.Run(new FormCLIA());
				}				
			}
		}




		
		/// <summary>
		/// Reads a length-prefixed string. The byte at index holds the count, capped at length, and
		/// the characters follow one per byte. For bytes 3, 65, 66, 67 at index 0 with length 10,
		/// it reads indexes 1 to 3 and returns "ABC". A count byte of 12 with length 10 reads only
		/// 10 characters.
		/// </summary>
		private string GetString(byte[] theData,int index,int length)
		{
			string s = "";
			if(theData[index]<length){length = theData[index];}
			for(int i = index + 1 ; i<=(length + index) ; i++)
			{
				s += ((char)theData[i]).ToString();
			}
			return s;
		}

		/// <summary>
		/// Any nonzero byte reads as true.
		/// </summary>
		private bool GetBool(byte[] theData,int index)
		{
			return (theData[index]==0?false:true);
		}

		/// <summary>
		/// Reads eight bytes, least significant first, as a count of whole seconds, then multiplies
		/// by 10,000,000 to get DateTime ticks. Bytes 60, 0, 0, 0, 0, 0, 0, 0 give 600,000,000
		/// ticks, one minute after DateTime.MinValue.
		/// </summary>
		private DateTime GetDateTime(byte[] theData,int index)
		{
			ulong temp =   (ulong)theData[index+0]
				+(ulong)theData[index+1]*(ulong)256
				+(ulong)theData[index+2]*(ulong)65536
				+(ulong)theData[index+3]*(ulong)16777216
				+(ulong)theData[index+4]*(ulong)4294967296
				+(ulong)theData[index+5]*(ulong)1099511627776
				+(ulong)theData[index+6]*(ulong)281474976710656
				+(ulong)theData[index+7]*(ulong)72057594037927936;
			return new DateTime((long) temp*10000000);
		}


		/// <summary>
		/// Record layout: a name length byte at 0 followed by up to 10 characters, and a password
		/// length byte at 11 followed by up to 14 characters. Privilege flags sit at 26 to 32, the
		/// expiry seconds in the 8 bytes from 33, the locked flag at 41 and the QA flag at 42. Both
		/// strings pass through Decrypt, and every offset must match SetAUser.
		/// </summary>
		private TUser GetAUser(byte[] theData,int index)
		{
			string s = GetString(theData,index+0,10);
			TUser t = new TUser(Decrypt(s));
			t.Password = Decrypt(GetString(theData,index+11,14));
			t.PatientDataPrivileges    = GetBool(theData,index+26);
			t.AdministratorPrivileges  = GetBool(theData,index+27);
			t.ControlSamplesPrivileges = GetBool(theData,index+28);
			t.NormalSamplesPrivileges  = GetBool(theData,index+29);
			t.BatchSamplesPrivileges   = GetBool(theData,index+30);
			t.EventPrivileges          = GetBool(theData,index+31);
			t.SwitchReagentAndCalibratorPrivileges = GetBool(theData,index+32);
			t.ExpireDate               = GetDateTime(theData,index+33);
			t.AccountLocked            = GetBool(theData,index+41);
			t.QAPrivileges             = GetBool(theData,index+42);
			return t;
		}

		/// <summary>
		/// Reads the whole file and parses one record every 49 bytes into theUsers and lbUsers in
		/// the same order. Any exception, including a missing file, lands in the catch, which
		/// rebuilds the list with one administrator entry holding every privilege and no expiry,
		/// then saves it at once. On either path the first entry is then forced to have patient
		/// data and QA privileges.
		/// </summary>
		private void LoadUsers()
		{
			try
			{
				FileStream f = new FileStream(USERS_FILENAME,FileMode.Open,FileAccess.Read);
				byte[] buffer = new byte[f.Length];
				f.Read(buffer,0,(int)f.Length);
				theUsers.Clear();
				lbUsers.Items.Clear();
				for(int i = 0 ;i < (f.Length - 40) ; i += 49)
				{
					TUser user = GetAUser(buffer,i);
					theUsers.Add(user);
					lbUsers.Items.Add(user.UserName);
				}
				f.Close();
			}catch
			{
				FormYesNo.ShowDialog(String.Format("Unable to read user data, recreating USERS.DAT ({0} records found)",theUsers.Count));
				theUsers.Clear();
				TUser user = new TUser("<ADM>");
				user.Password = "AdminCLIA";
				user.AdministratorPrivileges = true;
				user.ControlSamplesPrivileges = true;
				user.NormalSamplesPrivileges = true;
				user.BatchSamplesPrivileges = true;
				user.EventPrivileges = true;
				user.QAPrivileges = true;
				user.PatientDataPrivileges = true;

				user.SwitchReagentAndCalibratorPrivileges = true;
				user.ExpireDate = DateTime.MaxValue;
				user.AccountLocked = false;
				theUsers.Add(user);
				lbUsers.Items.Add(user.UserName);
				SaveUsers();
			}
			((TUser)theUsers[0]).PatientDataPrivileges = true; // Force true for Administrator
			((TUser)theUsers[0]).QAPrivileges = true; // Force true for Administrator

		}


		/// <summary>
		/// Truncates each character to a byte and doubles its code, so 'A' (65) becomes code 130.
		/// Decrypt halves the codes back, and SetString writes each doubled code as one byte.
		/// </summary>
		private string Encrypt(string astring)
		{
			string s = "";
			for(int i = 0 ; i < astring.Length ; i++)
			{
				s += ((char)((byte)(astring[i])*2)).ToString();
			}
			return s;
		}
		
		private string Decrypt(string astring)
		{
			string s = "";
			for(int i = 0 ; i < astring.Length ; i++)
			{
				s += ((char)((byte)(astring[i])/2)).ToString();
			}
			return s;
		}
		
		
		/// <summary>
		/// Writes the transformed string with its length in the byte at index, followed by one byte
		/// per character. The 10 and 14 character limits of the two slots come from the MaxLength
		/// of editName and editPassword.
		/// </summary>
		private void SetString(byte[] theData,int index,string s)
		{
			s = Encrypt(s);
			theData[index] = (byte)s.Length;
			for(int i = index+1 ; i <= index+s.Length ; i++)
			{
				theData[i] = (byte)(s[i-index-1]);
			}
		}
		
		private void SetBool(byte[] theData,int index,bool setBool)
		{
			if(setBool) {theData[index] = 1;}
			else  {theData[index] = 0;}
		}
		
		/// <summary>
		/// Drops fractions of a second and writes the remaining seconds as eight bytes, least
		/// significant first, for GetDateTime to read. For example, 905,000,000 ticks (90.5
		/// seconds) is stored as 90, 0, 0, 0, 0, 0, 0, 0.
		/// </summary>
		private void SetDateTime(byte[] theData,int index,DateTime aDateTime)
		{
			ulong ulongValue = (ulong)aDateTime.Ticks / 10000000;
			theData[index+0] = (byte)(ulongValue & 0xFF);
			theData[index+1] = (byte)((ulongValue & 0xFF00)/256);
			theData[index+2] = (byte)((ulongValue & 0xFF0000)/65536);
			theData[index+3] = (byte)((ulongValue & 0xFF000000)/16777216);
			theData[index+4] = (byte)((ulongValue & 0xFF00000000)/4294967296);
			theData[index+5] = (byte)((ulongValue & 0xFF0000000000)/1099511627776);
			theData[index+6] = (byte)((ulongValue & 0xFF000000000000)/281474976710656);
			theData[index+7] = (byte)((ulongValue & 0x0F00000000000000)/72057594037927936);
		}
		
		/// <summary>
		/// Writes each field at the offset GetAUser reads it from. Bytes 25 and 43 to 48 of each
		/// 49-byte record are left at zero.
		/// </summary>
		private void SetAUser(byte[] theData,int index,TUser aUser)
		{
			SetString(theData,index+0,aUser.UserName);
			SetString(theData,index+11,aUser.Password);
			SetBool(theData,index+26,aUser.PatientDataPrivileges);
			SetBool(theData,index+27,aUser.AdministratorPrivileges);
			SetBool(theData,index+28,aUser.ControlSamplesPrivileges);
			SetBool(theData,index+29,aUser.NormalSamplesPrivileges);
			SetBool(theData,index+30,aUser.BatchSamplesPrivileges);
			SetBool(theData,index+31,aUser.EventPrivileges);
			SetBool(theData,index+32,aUser.SwitchReagentAndCalibratorPrivileges);
			SetDateTime(theData,index+33,aUser.ExpireDate);
			SetBool(theData,index+41,aUser.AccountLocked);
			SetBool(theData,index+42,aUser.QAPrivileges);
		}

		/// <summary>
		/// Builds the whole file in memory, one 49-byte record per user in list order, and replaces
		/// the file using FileMode.Create. A failure shows a message and leaves the in-memory list
		/// as it was.
		/// </summary>
		private void SaveUsers()
		{
			
			try
			{
				byte[] buffer = new byte[theUsers.Count * 49];
				for(int i = 0 ;i < theUsers.Count ; i++)
				{
					SetAUser(buffer,i*49,theUsers[i] as TUser);
				}
				FileStream f = new FileStream(USERS_FILENAME,FileMode.Create,FileAccess.Write);
				f.Write(buffer,0,buffer.Length);
				f.Close();
			}
			catch
			{
				FormYesNo.ShowDialog("Unable to save user data");
			}
		}


		private void editName_GotFocus(object sender, System.EventArgs e)
		{
		}

		private void editName_LostFocus(object sender, System.EventArgs e)
		{
			// Names are stored in upper case so that NameIsOccupied and Authorize, which compare
			// against upper-cased input, can match them.
			editName.Text = editName.Text.ToUpper();
		}

		private void editPassword_GotFocus(object sender, System.EventArgs e)
		{
		}

		private void editPassword_LostFocus(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Both dialogs are created first, because WndProc reads theAuthorizeForm without a null
		/// check. Users and settings load before the CLIA updates, and the unit returned by
		/// UpdateNominalControlLevels is applied only after the other updates.
		/// </summary>
		private void FormCLIA_Load(object sender, System.EventArgs e)
		{
			theAuthorizeForm = new FormAuthorize (AuthorizeCathegory.UserAndPassword ,this);
			theLoginForm = new FormLogin (this);
			LoadUsers();
			AdministratorData.LoadSettings();
			bool Unit = CLIA.UpdateNominalControlLevels();
			CLIA.UpdateControlLevels();
			CLIA.UpdateReportableRanges();
			CLIA.UpdateLastControl();
			CLIA.UpdateLastSample();
			CLIA.UpdateLastEvent();
			CLIA.SetGlucoseUnit(Unit);
			Sound.Silent = false;
			theLotsAndExpireDates = new LotsAndExpireDates();
			theLotsAndExpireDates.GetLotsAndExpireDates();
		}

		private void GetUser(TUser aUser)
		{
			editName.Text = aUser.UserName;
			editPassword.Text = aUser.Password;
			cbHandlePatientData.Checked = aUser.PatientDataPrivileges;
			cbRunControlSamples.Checked = aUser.ControlSamplesPrivileges;
			cbRunNormalSamples.Checked = aUser.NormalSamplesPrivileges;
			cbRunBatchSamples.Checked = aUser.BatchSamplesPrivileges;
			cbHandleEvents.Checked = aUser.EventPrivileges;
			cbSwitchReagentsAndCalibrator.Checked = aUser.SwitchReagentAndCalibratorPrivileges;
			cbAccountLocked.Checked = aUser.AccountLocked;
			cbAdministratorAccount.Checked = aUser.AdministratorPrivileges;
			cbHandleQA.Checked = aUser.QAPrivileges;

			// DateTimePicker rejects a Value above MaxDate, so later expiries, such as the default
			// administrator's DateTime.MaxValue, are shown as MaxDate instead.
			if(dtExpireDate.MaxDate > aUser.ExpireDate)
			{
				dtExpireDate.Value = aUser.ExpireDate;
			} else
			{
				dtExpireDate.Value = dtExpireDate.MaxDate;
			}
		}

		/// <summary>
		/// Out-of-range indexes, including -1 for no selection, are ignored.
		/// </summary>
		private void GetUser(int index)
		{
			if(index<0){return;}
			if(index>=theUsers.Count){return;}
			GetUser((TUser)theUsers[index]);
		}

		/// <summary>
		/// The expiry takes the picker's full value, including its time of day.
		/// </summary>
		private void SetUser(TUser aUser)
		{
			aUser.UserName = editName.Text;
			aUser.Password = editPassword.Text;
			aUser.PatientDataPrivileges = cbHandlePatientData.Checked;
			aUser.ControlSamplesPrivileges = cbRunControlSamples.Checked;
			aUser.NormalSamplesPrivileges = cbRunNormalSamples.Checked;
			aUser.BatchSamplesPrivileges = cbRunBatchSamples.Checked;
			aUser.EventPrivileges = cbHandleEvents.Checked;
			aUser.SwitchReagentAndCalibratorPrivileges = cbSwitchReagentsAndCalibrator.Checked;
			aUser.AccountLocked = cbAccountLocked.Checked;
			aUser.AdministratorPrivileges = cbAdministratorAccount.Checked;
			aUser.ExpireDate = dtExpireDate.Value;
			aUser.QAPrivileges = cbHandleQA.Checked;
		}
	
		private void SetUser(int index)
		{
			if(index<0){return;}
			if(index>=theUsers.Count){return;}
			SetUser((TUser)theUsers[index]);
		}

		/// <summary>
		/// Index 0 is the administrator entry: selecting it loads the settings into the
		/// administrator panel and shows that panel. Any other index loads that user into the user
		/// panel. Delete appears only above index 0, so the administrator entry cannot be removed,
		/// and with no selection both panels are hidden.
		/// </summary>
		private void lbUsers_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			RecordActivity();
			btnDelete.Visible = (lbUsers.SelectedIndex>0);
			btnEdit.Enabled = true;
			if(lbUsers.SelectedIndex>=0)
			{
				if(lbUsers.SelectedIndex == 0)
				{
					GetAdministratorData();
				} else
				{
					GetUser(lbUsers.SelectedIndex);
				}
				pnlUser.Visible = (lbUsers.SelectedIndex > 0);
				pnlAdministratorSettings.Visible = !pnlUser.Visible;
			}	else 
			{
				pnlUser.Visible = false;
				pnlAdministratorSettings.Visible = false;
			}
		}

		private void SetBackColorAdministratorSettings(System.Drawing.Color aColor)
		{
			pnlAdministratorSettings.BackColor = aColor;
			pnlEnableCLIA.BackColor = aColor;
			cbEnableCLIAFunctionality.BackColor = aColor;
			lblAdministratorSettings.BackColor = aColor;
		}

		/// <summary>
		/// Entering edit mode locks the list and the main buttons until OK or Cancel and colors the
		/// panel yellow. Leaving edit mode restores them and turns the panel silver.
		/// </summary>
		private void SetAdministratorSettingsEdit(bool doEdit)
		{
			btnEdit.Visible =  !doEdit;
			btnAdd.Visible  =  !doEdit;
			btnDelete.Visible = ( (!doEdit) && (lbUsers.SelectedIndex >0) );
			lbUsers.Enabled = !doEdit;
			pnlUser.Visible = false;
			pnlAdministratorSettings.Enabled = doEdit;
			btnAdministratorSettingsOK.Visible = pnlAdministratorSettings.Enabled;
			btnAdministratorSettingsCancel.Visible = pnlAdministratorSettings.Enabled;
			btnReportableRange.Enabled = !doEdit;
			btnControlLevels.Enabled = !doEdit;
			btnViewCLIALog.Enabled = !doEdit;
			btnDone.Enabled = !doEdit;
			if(doEdit)
			{
				SetBackColorAdministratorSettings(System.Drawing.Color.Yellow);
			} else
			{
				SetBackColorAdministratorSettings(System.Drawing.Color.Silver);
			}
		}
		
		private void SetEdit(bool doEdit)
		{
			SetEdit(doEdit,false);
		}
		/// <summary>
		/// newPatient is true only when adding a user; then the name box is enabled and focused, so
		/// existing users cannot be renamed. While editing, the password is shown unmasked, and the
		/// '*' mask returns afterwards.
		/// </summary>
		private void SetEdit(bool doEdit, bool newPatient)
		{
			editName.Enabled = newPatient;
			btnEdit.Enabled =  ( (!doEdit) | newPatient );
			btnEdit.Visible =  !doEdit;
			btnAdd.Visible  =  !doEdit;
			btnDelete.Visible = ( (!doEdit) && (lbUsers.SelectedIndex >0) );
			lbUsers.Enabled = !doEdit;
			pnlUser.Visible = true;
			pnlUser.Enabled = doEdit;
			pnlUser.BringToFront();
			btnOK.Visible = pnlUser.Enabled;
			btnCancel.Visible = pnlUser.Enabled;
			btnReportableRange.Enabled = !doEdit;
			btnControlLevels.Enabled = !doEdit;
			btnViewCLIALog.Enabled = !doEdit;
			btnDone.Enabled = !doEdit;
			if(doEdit)
			{
				pnlUser.BackColor = System.Drawing.Color.Yellow;
				editPassword.PasswordChar = '\0';
			} else
			{
				pnlUser.BackColor = System.Drawing.Color.Silver;
				editPassword.PasswordChar = '*';
			};
			if(newPatient){editName.Focus();}
		}


		/// <summary>
		/// Reloads the selected user's stored values, so unsaved edits are dropped.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			GetUser(lbUsers.SelectedIndex);
			SetEdit(false);
		}


		/// <summary>
		/// Compares the upper-cased name with every list entry. For an edit it skips the selected
		/// index, so keeping the same name is not a clash. For example, editing entry 2 named "BOB"
		/// and typing "bob" matches only index 2 and returns false.
		/// </summary>
		private bool NameIsOccupied(string aName, bool newUser)
		{
			for(int i = 0 ; i < lbUsers.Items.Count ; i++)
			{
				if (newUser)
				{
					if(lbUsers.Items[i].ToString() == aName.ToUpper())
					{
						return true;
					}
				} else
				{
					if(i != lbUsers.SelectedIndex)
					{
						if(lbUsers.Items[i].ToString() == aName.ToUpper())
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Returns true only when s has at least one digit, one ASCII uppercase letter and one
		/// ASCII lowercase letter. "Abc1" passes, "abc1" fails, and other characters are ignored.
		/// </summary>
		private bool ContainsMixedCharacters(string s)
		{
			bool containsNumbers = false;
			bool containsLowerCase = false;
			bool containsUpperCase = false;
			foreach (char c in s)
			{
				switch (c)
				{
					case '0':
					case '1':
					case '2':
					case '3':
					case '4':
					case '5':
					case '6':
					case '7':
					case '8':
					case '9':
						containsNumbers = true;
						break;
					default:
						if (c >= 'A' && c <= 'Z') { containsUpperCase = true; }
						else if (c >= 'a' && c <= 'z') { containsLowerCase = true; }
						break;
				};
			}
			return containsNumbers && containsLowerCase && containsUpperCase;
		}

		/// <summary>
		/// Checks run in order and stop at the first failure, focusing the offending box. All
		/// password rules are skipped when AllowEmptyPassword is set, and mixed characters are
		/// required only when ForceMixedCharacters is also set. For example, with MinimumLength 6
		/// the password "Ab1" passes the mixed check but fails the length check.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			if(editName.Text == "")
			{
				FormYesNo.ShowDialog("Please fill in user name");
				editName.Focus();
				return;
			}
			if(NameIsOccupied(editName.Text , lastEditWasAnAddedUser))
			{
				FormYesNo.ShowDialog("User name must be unique");
				editName.Focus();
				return;
			}
			if (AdministratorData.ForceMixedCharacters && !AdministratorData.AllowEmptyPassword && !ContainsMixedCharacters (editPassword.Text))
			{
				FormYesNo.ShowDialog("Password must contain mixed characters");
				editPassword.Focus();
				return;
			}
			if (AdministratorData.MinimumLength > editPassword.Text.Length && !AdministratorData.AllowEmptyPassword)
			{
				FormYesNo.ShowDialog(String.Format("Password must contain at least {0} characters", AdministratorData.MinimumLength));
				editPassword.Focus();
				return;
			}
			if (!AdministratorData.AllowEmptyPassword && editPassword.Text == "")
			{
				FormYesNo.ShowDialog("Password cannot be empty");
				editPassword.Focus();
				return;
			}			
			// A new user is appended to both lists and selected. An edit overwrites the selected
			// user in place and replaces its list text, which keeps both lists aligned. The whole
			// file is then saved.
			if(lastEditWasAnAddedUser)
			{
				lastEditWasAnAddedUser = false;
				TUser newUser = new TUser("");
				SetUser(newUser);
				theUsers.Add(newUser);
				lbUsers.Items.Add(newUser.UserName);

				//To select the new user
				lbUsers.SelectedIndex = lbUsers.Items.Count - 1;
			} else
			{
				SetUser(lbUsers.SelectedIndex);


				int index = lbUsers.SelectedIndex;

				lbUsers.Items.RemoveAt(index);
				lbUsers.Items.Insert(index,editName.Text);
			}
			SaveUsers();
			SetEdit(false);
		}

		private void SetMiminumLengthEnabled(Boolean doEnable)
		{
			udMinimumLength.Enabled = doEnable;
		}

		private void SetForceMixedCharactersVisibility(Boolean visible)
		{
			cbForceMixedCharacters.Visible = visible;
		}

		/// <summary>
		/// Reloads the settings from storage each time, so Cancel or a new selection discards
		/// unsaved changes. The minimum length is disabled and the mixed-characters box hidden
		/// while empty passwords are allowed.
		/// </summary>
		private void GetAdministratorData()
		{
			AdministratorData.LoadSettings();
			cbEnableCLIAFunctionality.Checked = AdministratorData.EnableCLIAFunctionality;
			udMinimumLength.Value = AdministratorData.MinimumLength;
			cbAllowEmptyPassword.Checked = AdministratorData.AllowEmptyPassword;
			cbForceMixedCharacters.Checked = AdministratorData.ForceMixedCharacters;
			cbAuthorizeAlways.Checked = AdministratorData.AuthorizeAlways;
			SetMiminumLengthEnabled (!cbAllowEmptyPassword.Checked);
			SetForceMixedCharactersVisibility(!cbAllowEmptyPassword.Checked);
		}

		/// <summary>
		/// Index 0 opens the administrator settings for editing; any other entry is edited in
		/// place, with the name box disabled.
		/// </summary>
		private void btnEdit_Click(object sender, System.EventArgs e)
		{
			if(lbUsers.SelectedIndex == 0)
			{
				GetAdministratorData();
				SetAdministratorSettingsEdit(true);
				pnlAdministratorSettings.Visible = true;
			} else
			{
				lastEditWasAnAddedUser = false;
				SetEdit(true);
			}
		}

		/// <summary>
		/// The control levels window is created once and reused. Opening it sets NeedUpdate so that
		/// Done notifies the other application.
		/// </summary>
		private void btnControlLevels_Click(object sender, System.EventArgs e)
		{
            if (theFormControlLevels == null)
            {
                theFormControlLevels = new FormControlLevels(this);
            }
			NeedUpdate = true;
			theFormControlLevels.DoShow(true);
		}

		/// <summary>
		/// A new entry defaults to the normal-samples privilege only and expires one year from now,
		/// while the other flags keep TUser's defaults. Nothing is added to the lists until OK
		/// succeeds.
		/// </summary>
		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			TUser newUser = new TUser("");
			newUser.ExpireDate = DateTime.Now.AddYears (1);
			newUser.AdministratorPrivileges = false;
			newUser.BatchSamplesPrivileges = false;
			newUser.ControlSamplesPrivileges = false;
			newUser.NormalSamplesPrivileges = true;
			newUser.EventPrivileges = false;
			newUser.SwitchReagentAndCalibratorPrivileges = false;
			newUser.AccountLocked = false;

			GetUser(newUser);
			SetEdit(true,true);
            lastEditWasAnAddedUser = true;
		}

		/// <summary>
		/// Only a Yes answer in the three-button dialog removes the entry. The same index is
		/// removed from both lists before saving, and the last entry is selected afterwards.
		/// </summary>
		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			if(lbUsers.SelectedIndex<=0){return;}
			string userName = lbUsers.SelectedItem.ToString();
			DialogResult aResult = FormYesNo.ShowDialog(String.Format("Really want to remove user {0}",userName),"Remove user",MessageBoxButtons.YesNoCancel);
			if(aResult == DialogResult.Yes)
			{
				int index = lbUsers.SelectedIndex;
				theUsers.RemoveAt(index);
				lbUsers.Items.RemoveAt(index) ;
				SaveUsers();
				SetEdit(false);
				SelectLastUser();
			}
		}


		private void pnlUser_Click(object sender, System.EventArgs e)
		{
			btnCancel.Focus();
		}

		/// <summary>
		/// The first user whose name equals the upper-cased userName decides the result, and a
		/// wrong password returns PasswordFault. The lock is checked before expiry, then the
		/// category is mapped to one privilege flag. For example, a QA request with the right
		/// password from a user without QAPrivileges returns Fault, as does an unknown name.
		/// </summary>
		public AuthorizeResult Authorize(AuthorizeCathegory ac, string userName, string password)
		{
			foreach (TUser t in theUsers)
			{
				if (t.UserName.ToString() == userName.ToUpper())
				{
					if (t.Password == password)
					{
						if (t.AccountLocked)
						{
							return AuthorizeResult.Locked;
						}
						if (t.ExpireDate < DateTime.Now)
						{
							return AuthorizeResult.ExpiredPassword;
						}
						switch (ac)
						{
							case AuthorizeCathegory.QA:
								if (t.QAPrivileges)
								{
									return AuthorizeResult.OK;
								}
								break;
							case AuthorizeCathegory.RunControls:
								if (t.ControlSamplesPrivileges)
								{
									return AuthorizeResult.OK;
								}
								break;
							case AuthorizeCathegory.RunNormalSamples:
								if (t.NormalSamplesPrivileges)
								{
									return AuthorizeResult.OK;
								}
								break;
							case AuthorizeCathegory.RunBatchSamples:
								if (t.BatchSamplesPrivileges)
								{
									return AuthorizeResult.OK;
								}
								break;
							case AuthorizeCathegory.SwitchReagent:
							case AuthorizeCathegory.SwitchCalibrator:
								if (t.SwitchReagentAndCalibratorPrivileges)
								{
									return AuthorizeResult.OK;
								}
								break;
							case AuthorizeCathegory.EventLog:
							case AuthorizeCathegory.EventTransfer:
							case AuthorizeCathegory.EventBackup:
								if (t.EventPrivileges)
								{
									return AuthorizeResult.OK;
								}
								break;
							case AuthorizeCathegory.ViewLog:
							case AuthorizeCathegory.ManageDatabase:
							case AuthorizeCathegory.PrintPatientData:
							case AuthorizeCathegory.EndOfRun:
							case AuthorizeCathegory.NurseCode:
							case AuthorizeCathegory.SwitchToNormalOpeMode:
								if (t.PatientDataPrivileges || t.AdministratorPrivileges)
								{
									return AuthorizeResult.OK;
								}
								break;
							case AuthorizeCathegory.Administrator:
							case AuthorizeCathegory.UserAndPassword:
							case AuthorizeCathegory.ServiceCode:
								if (t.AdministratorPrivileges)
								{
									AdministratorName = userName;
									return AuthorizeResult.OK;
								}
								break;
						}
						return AuthorizeResult.Fault;
					}
					return AuthorizeResult.PasswordFault;
				}
			}
			return AuthorizeResult.Fault;
		}

        /// <summary>
        /// Granting control samples also grants normal samples, and the handler below clears
        /// control samples when normal samples is cleared, so control never stands without normal.
        /// </summary>
        private void cbRunControlSamples_CheckStateChanged(object sender, System.EventArgs e)
		{
			if(cbRunControlSamples.Checked)
			{
				cbRunNormalSamples.Checked = true;
			}
		}

		private void cbRunNormalSamples_CheckStateChanged(object sender, System.EventArgs e)
		{
			if(!cbRunNormalSamples.Checked)
			{
				cbRunControlSamples.Checked = false;
			}
		}

		/// <summary>
		/// Selecting an entry also raises lbUsers_SelectedIndexChanged, which loads that entry.
		/// Nothing happens while the administrator settings are showing.
		/// </summary>
		private void SelectLastUser()
		{
			if ( !(pnlAdministratorSettings.Visible) && (lbUsers.Items.Count > 0) )
			{
				lbUsers.SelectedIndex = lbUsers.Items.Count -1; // Select last user
			}
		}

		/// <summary>
		/// Hides the window on the first show or focus, so the program starts invisible and waits
		/// for messages; later focus changes do nothing.
		/// </summary>
		private void FormCLIA_GotFocus(object sender, System.EventArgs e)
		{
			if(firstTime)
			{
				firstTime = false;
				Hide ();
			}
		}

		private void EnableOKAndCancelButtons(Boolean enable)
		{
			btnOK.Enabled = enable;
			btnCancel.Enabled = enable;
		}

		private void dtExpireDate_DropDown(object sender, System.EventArgs e)
		{
			EnableOKAndCancelButtons(false);
		}

		private void dtExpireDate_CloseUp(object sender, System.EventArgs e)
		{
			EnableOKAndCancelButtons(true);
		}

		/// <summary>
		/// Keeps the same rule as GetAdministratorData while the box is toggled.
		/// </summary>
		private void cbAllowEmptyPassword_CheckStateChanged(object sender, System.EventArgs e)
		{
			SetMiminumLengthEnabled(!cbAllowEmptyPassword.Checked);
			SetForceMixedCharactersVisibility(!cbAllowEmptyPassword.Checked);
		}

		/// <summary>
		/// Only sets the controls; nothing is stored until the settings OK button is pressed.
		/// </summary>
		private void btnResetToDefaults_Click(object sender, System.EventArgs e)
		{
			udMinimumLength.Value = 6;
			cbAllowEmptyPassword.Checked = false;
			cbForceMixedCharacters.Checked = true;
			cbEnableCLIAFunctionality.Checked = true;
			cbAuthorizeAlways.Checked = false;
		}

		private void CloseAdministratorSettings()
		{
			SetAdministratorSettingsEdit (false);
		}

		/// <summary>
		/// Copies the controls into AdministratorData, saves, and sends the new enable state before
		/// leaving edit mode.
		/// </summary>
		private void btnAdministratorSettingsOK_Click(object sender, System.EventArgs e)
		{
			AdministratorData.EnableCLIAFunctionality = cbEnableCLIAFunctionality.Checked;
			AdministratorData.MinimumLength = (int)udMinimumLength.Value;
			AdministratorData.AllowEmptyPassword = cbAllowEmptyPassword.Checked;
			AdministratorData.ForceMixedCharacters = cbForceMixedCharacters.Checked;
			AdministratorData.AuthorizeAlways = cbAuthorizeAlways.Checked;
			
			AdministratorData.SaveSettings();
			SendCLIAIsActive();
			CloseAdministratorSettings();
		}

		public void RecordActivity()
		{
			RecordActivity(false);
		}

		/// <summary>
		/// With checkTimer true it only extends a timer that is already running and never starts a
		/// new one. Otherwise it records the time, refills the bar to 302 and enables the timer.
		/// </summary>
		public void RecordActivity(Boolean checkTimer)
		{
			if (checkTimer)
			{
				if (!theTimer.Enabled)
				{
					return;
				}
			}
			lastActivity = DateTime.Now;
			progBarDone.Maximum = 302;
			progBarDone.Value = progBarDone.Maximum;
			theTimer.Enabled = true;
		}

		/// <summary>
		/// Each tick lowers the bar by one, stopping at 0. The first tick more than 300 seconds
		/// after lastActivity cancels open edit panels and closes the child forms. The authorize
		/// form gets DoCancel(false) for login, QA, log, database, end-of-run, nurse code,
		/// administrator and mode-switch requests, and DoCancel(true) for all others. Done then
		/// hides the form.
		/// </summary>
		private void theTimer_Tick(object sender, System.EventArgs e)
		{
			if (progBarDone.Value > 0)
			{
				progBarDone.Value = progBarDone.Value -1;
			}
			if (DateTime.Now > lastActivity.AddSeconds(WAIT_BEFORE_DONE))
			{
				if(pnlAdministratorSettings.Visible)
				{
					btnAdministratorSettingsCancel_Click(sender,e);
				}
				if(pnlUser.Visible)
				{
					btnCancel_Click(sender,e);
				}
				if(theAuthorizeForm != null)
				{
					switch (authorizeCathegory)
					{
						case AuthorizeCathegory.UserAndPassword:
						case AuthorizeCathegory.QA:
						case AuthorizeCathegory.ViewLog:
						case AuthorizeCathegory.ManageDatabase:
						case AuthorizeCathegory.EndOfRun:
						case AuthorizeCathegory.NurseCode:
						case AuthorizeCathegory.Administrator:
						case AuthorizeCathegory.SwitchToNormalOpeMode:
							theAuthorizeForm.DoCancel(false);
							break;
						default:
							theAuthorizeForm.DoCancel(true);
							break;
					}
				}
				if(theFormControlLevels != null)
				{
					theFormControlLevels.DoClose();
				}
				if (theLoginForm != null)
				{
					theLoginForm.DoCancel();
				}
				if (theFormRegisterLotAndExpireDate != null)
				{
					theFormRegisterLotAndExpireDate.DoClose();
				}
				Done();
			}
		}

		private void Click_RecordActivity(object sender, System.EventArgs e)
		{
			RecordActivity();
		}

		/// <summary>
		/// Leaves edit mode and reloads the stored settings, discarding checkbox changes.
		/// </summary>
		private void btnAdministratorSettingsCancel_Click(object sender, System.EventArgs e)
		{
			CloseAdministratorSettings();
			GetAdministratorData();
		}

		private void MouseDown_RecordActivity(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			RecordActivity();
		}

		private void KeyDown_RecordActivity(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			RecordActivity();
		}

		private void udMinimumLength_TextChanged(object sender, System.EventArgs e)
		{
			RecordActivity();
		}

		/// <summary>
		/// Created once and reused on later clicks.
		/// </summary>
		private void btnReportableRange_Click(object sender, System.EventArgs e)
		{
			if (theFormReportableRanges == null)
			{
				theFormReportableRanges = new FormReportableRanges(this);
			}
			theFormReportableRanges.Show(true);
		}

		private void dtExpireDate_GotFocus(object sender, System.EventArgs e)
		{
		}

		private void dtExpireDate_LostFocus(object sender, System.EventArgs e)
		{
		}


		protected override void WndProc(ref Message m)
		{
			bool second;
			switch (m.Msg)
			{
				case CLIAMessage.MSG_CLIA_IS_ACTIVE:
					// The sender passes its handle in LParam, and the reply goes straight back to
					// it.
					theApplicationHandle = new IntPtr(m.LParam.ToInt32());
					SendCLIAIsActive();
					break;
				// For example, WParam 773 gives category 773 % 256 = 5 and analyte combination 773
				// / 256 = 3.
				case CLIAMessage.MSG_USR_LOGIN_AUTHORIZE:
					theApplicationHandle = new IntPtr(m.LParam.ToInt32());
					CLIA.mainHandle = theApplicationHandle;
					// Low byte is the cathegory, the rest is the analytes combination
					AuthorizeBegin ((AuthorizeCathegory)(m.WParam.ToInt32() % 256), m.WParam.ToInt32() / 256);
					break;
				case CLIAMessage.MSG_USR_GENERAL_MSG:
					// WParam selects the event. Log entries use the user name that
					// theAuthorizeForm recorded for the matching kind of request.
					switch (m.WParam.ToInt32())
					{
						case UserMessage.GlucoseUnitChangedMsg:
							Boolean Unit = CLIA.UpdateNominalControlLevels();
							CLIA.UpdateControlLevels();
							CLIA.UpdateReportableRanges();
							CLIA.SetGlucoseUnit(Unit);
							CLIA.AppendToCLIALog("Change of Glucose Unit to " + CLIA.GlucoseUnit.ToString(), "AlleLia");
							break;
						case UserMessage.NormalSampleResultFaultMsg:
							CLIA.UpdateLastSample();
							CLIA.UpdateControlLevels();
							// A nonzero LParam becomes true for the second argument.
							second = Convert.ToBoolean(m.LParam.ToInt32());
							CLIA.WriteSampleToCLIALog(theAuthorizeForm.LastNormalUserName,second);
							break;
						case UserMessage.BatchSampleResultFaultMsg:
							CLIA.UpdateLastSample();
							CLIA.UpdateControlLevels();
							second = Convert.ToBoolean(m.LParam.ToInt32());
							CLIA.WriteSampleToCLIALog(theAuthorizeForm.LastBatchUserName,second);
							
							break;
						case UserMessage.ControlResultFaultMsg:
							CLIA.UpdateLastControl();
							CLIA.UpdateControlLevels();
							if (theAuthorizeForm.LastControlUserName != "")
							{
								CLIA.WriteControlToCLIALog(theAuthorizeForm.LastControlUserName);
							} else
							{
								CLIA.WriteControlToCLIALog("Unknown");
							}
							CLIA.WriteToControlLog(Path.Combine(ConstantsAndDirectives.cliaDirectory,
															ConstantsAndDirectives.CLIAControlLogName));
							break;
						case UserMessage.EventMsg:
							CLIA.UpdateLastEvent();
							// LParam values 1, 2 and 3 select specific event types; any other
							// value is logged as OKReject.
							switch (m.LParam.ToInt32())
							{
								case 1:
									CLIA.WriteEventToCLIALog(theAuthorizeForm.LastEventUserName,TypeOfEvent.EventMSGAndOK);
									break;
								case 2:
									CLIA.WriteEventToCLIALog(theAuthorizeForm.LastEventUserName,TypeOfEvent.EventRepetition);
									break;
								case 3:
									CLIA.WriteEventToCLIALog(theAuthorizeForm.LastEventUserName,TypeOfEvent.EventLowActive);
									break;
								default:
									CLIA.WriteEventToCLIALog(theAuthorizeForm.LastEventUserName,TypeOfEvent.OKReject);
									break;
							}
							break;
						case UserMessage.SwitchedToNormalOperationModeMsg:
							CLIA.WriteSwitchRCToCLIALog(theAuthorizeForm.LastSwitchUserName);
							break;
						case UserMessage.PatientDataPrintMsg:
							CLIA.WritePatientDataPrintToCLIALog(theAuthorizeForm.LastPatientDataPrintUserName);
							break;
                        case UserMessage.PatientDataCopyMsg:
                            CLIA.WritePatientDataCopyToCLIALog(theAuthorizeForm.LastNormalUserName);
                            break;
						case UserMessage.ViewCLIALogMsg:
							CLIA.WriteViewCLIALogToCLIALog(theAuthorizeForm.LastControlUserName);
							break;
						case UserMessage.OpenDatabaseMsg:
							CLIA.WriteOpenDatabaseToCLIALog(theAuthorizeForm.LastControlUserName);
							break;
						case UserMessage.OpenServiceCodeMsg:
							CLIA.WriteOpenServiceCodeToCLIALog(theAuthorizeForm.LastAdministratorUserName);
							break;
						case UserMessage.OpenAdminCLIAMsg:
							CLIA.WriteOpenAdminCLIAToCLIALog(theAuthorizeForm.LastAdministratorUserName);
							break;
						case UserMessage.PatientDataHandlingMsg:
							CLIA.WritePatientDataHandlingSettingsToCLIALog(theAuthorizeForm.LastPatientDataPrintUserName);
							break;
						case UserMessage.QATabOpenMsg:
							CLIA.WriteQATabOpenToCLIALog(theAuthorizeForm.LastQAUserName);
							break;
						case UserMessage.OpenLotsAndExpireDateMsg:
							OpenFormRegisterLotAndExpireDate();
							break;
						// Tells the other application CLIA is inactive before the form closes.
						case UserMessage.CLIAExitMsg:
							SendCLIAIsActive(false);
							Close();
							break;
					}
					break;
				case CLIAMessage.MSG_CLIA_HIDE:
					// WParam 0 brings the form forward and clears NeedUpdate; any other value
					// sends it behind.
					if (m.WParam.ToInt32() == 0)
					{
						NeedUpdate = false;
						BringToFront();
					} else
					{
						SendToBack();
					}
					break;
				case CLIAMessage.MSG_SHOW_CLIA_LOG:
					ViewCLIALog();
					break;
				case CLIAMessage.MSG_BARCODE:
					useBarcodeScanner = Convert.ToBoolean (m.WParam.ToInt32 ());
					break;
				// WParam bit 1 sets CliaNominalCLCalc, bit 2 CliaLimitsCalc and bit 4
				// CliaNominalCLManualCalc. For example, 5 sets the first and third and clears the
				// second.
				case CLIAMessage.MSG_OPTION_CALC:
					FormControlLevels.CliaNominalCLManualCalc = true;
					int options = m.WParam.ToInt32 ();
					FormControlLevels.CliaNominalCLCalc = ((options & 1) > 0);
					FormControlLevels.CliaLimitsCalc    = ((options & 2) > 0);
					FormControlLevels.CliaNominalCLManualCalc = ((options & 4) > 0);
					break;
				case CLIAMessage.MSG_CHECK_LOT_NUMBER:
					CLIA.CheckLotNumber = Convert.ToBoolean(m.WParam.ToInt32());
					break;
				case CLIAMessage.MSG_OPEN_FROM_SERVICE_MODE:
					// The login form is minimized and restored before it is shown, then made
					// topmost and focused.
					WindowState = FormWindowState.Normal;
					theLoginForm.WindowState = FormWindowState.Minimized;
					theLoginForm.WindowState = FormWindowState.Normal;
					theLoginForm.Show();
					theLoginForm.BringToFront();
					theLoginForm.TopMost = true;
					theLoginForm.Focus();
					break;
				default:
					break;

			}
			// Every message, handled or not, still reaches base.WndProc.
			base.WndProc(ref m);
		}

		/// <summary>
		/// Any move puts the form back at 0,0, keeping it pinned to the corner.
		/// </summary>
		private void FormCLIA_LocationChanged(object sender, System.EventArgs e)
		{
			Point aPoint = new Point (0, 0);
			if (Location != aPoint)
			{
				Location = aPoint;
			}
		}

		private void btnOSK_Click(object sender, System.EventArgs e)
		{
			OS_Access.StartOsk ();
		}
		
		/// <summary>
		/// Highlights the text box and calls OS_Access.StartOsk; textBoxLeave restores the color
		/// and calls StopOsk.
		/// </summary>
		private void textBox_Enter(object sender, System.EventArgs e)
		{
			((System.Windows.Forms.TextBox)sender).BackColor = System.Drawing.Color.Orange;
			OS_Access.StartOsk ();
		}
		
		private void textBoxLeave(object sender, System.EventArgs e)
		{
			((System.Windows.Forms.TextBox)sender).BackColor = System.Drawing.SystemColors.Window;
			OS_Access.StopOsk();
		}

		/// <summary>
		/// Does the same for the date picker, with dateTimePickerLeave undoing it.
		/// </summary>
		private void dateTimePickerEnter(object sender, System.EventArgs e)
		{
			((System.Windows.Forms.DateTimePicker)sender).BackColor = System.Drawing.Color.Orange;
			OS_Access.StartOsk ();
		}
		
		private void dateTimePickerLeave(object sender, System.EventArgs e)
		{
			((System.Windows.Forms.DateTimePicker)sender).BackColor = System.Drawing.SystemColors.Window;
			OS_Access.StopOsk();
		}
	}
}
