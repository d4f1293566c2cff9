using MILEDEX.WinCEControls;
namespace VNCRegistrySettings
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnClose = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.btnExecute = new System.Windows.Forms.Button();
            this.tboxTNumber = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.rbRENNODEX = new System.Windows.Forms.RadioButton();
            this.rbAlleLia = new System.Windows.Forms.RadioButton();
            this.label3 = new System.Windows.Forms.Label();
            this.tbMainBoard = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tbDetector = new System.Windows.Forms.TextBox();
            this.pnlCannulaType = new MILEDEX.WinCEControls.TransparentPanel();
            this.label5 = new System.Windows.Forms.Label();
            this.rbSnapType = new System.Windows.Forms.RadioButton();
            this.rbScrewType = new System.Windows.Forms.RadioButton();
            this.label6 = new System.Windows.Forms.Label();
            this.tbCell = new System.Windows.Forms.TextBox();
            this.cbExternalDatabase = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.pnlExternalDatabase = new MILEDEX.WinCEControls.TransparentPanel();
            this.btnDefaultIPAddress = new System.Windows.Forms.Button();
            this.tbIPAddress = new System.Windows.Forms.TextBox();
            this.transparentPanel1 = new MILEDEX.WinCEControls.TransparentPanel();
            this.cboxAllowAnonymousLogin = new System.Windows.Forms.CheckBox();
            this.btnSaveToRegistry = new System.Windows.Forms.Button();
            this.btnAddDefault = new System.Windows.Forms.Button();
            this.tboxAddUser = new System.Windows.Forms.TextBox();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.cboxViewPassword = new System.Windows.Forms.CheckBox();
            this.transparentLabel2 = new MILEDEX.WinCEControls.TransparentLabel();
            this.btnSetPassword = new System.Windows.Forms.Button();
            this.tboxPassword = new System.Windows.Forms.TextBox();
            this.lboxFTPUsers = new MILEDEX.WinCEControls.ListBoxSound();
            this.transparentLabel1 = new MILEDEX.WinCEControls.TransparentLabel();
            this.timerViewPassword = new System.Windows.Forms.Timer(this.components);
            this.btnHosts = new System.Windows.Forms.Button();
            this.cboxAllowRemote = new MILEDEX.WinCEControls.CheckBoxSound();
            this.btnRestart = new System.Windows.Forms.Button();
            this.pnlCannulaType.SuspendLayout();
            this.pnlExternalDatabase.SuspendLayout();
            this.transparentPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btnClose.Location = new System.Drawing.Point(546, 162);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(107, 79);
            this.btnClose.TabIndex = 0;
            this.btnClose.Text = "Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(800, 41);
            this.label1.TabIndex = 56;
            this.label1.Text = "Working with registry .";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.label1.Visible = false;
            // 
            // btnExecute
            // 
            this.btnExecute.Enabled = false;
            this.btnExecute.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btnExecute.Location = new System.Drawing.Point(592, 33);
            this.btnExecute.Name = "btnExecute";
            this.btnExecute.Size = new System.Drawing.Size(137, 79);
            this.btnExecute.TabIndex = 1;
            this.btnExecute.Text = "Set";
            this.btnExecute.Click += new System.EventHandler(this.btnExecute_Click);
            // 
            // tboxTNumber
            // 
            this.tboxTNumber.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.tboxTNumber.Location = new System.Drawing.Point(374, 41);
            this.tboxTNumber.Name = "tboxTNumber";
            this.tboxTNumber.Size = new System.Drawing.Size(143, 33);
            this.tboxTNumber.TabIndex = 2;
            this.tboxTNumber.Text = "T";
            this.tboxTNumber.Click += new System.EventHandler(this.tbox_Click);
            this.tboxTNumber.TextChanged += new System.EventHandler(this.tboxTNumber_TextChanged);
            this.tboxTNumber.Enter += new System.EventHandler(this.tbox_Enter);
            this.tboxTNumber.GotFocus += new System.EventHandler(this.tboxTNumber_GotFocus);
            this.tboxTNumber.Leave += new System.EventHandler(this.tbox_Leave);
            this.tboxTNumber.LostFocus += new System.EventHandler(this.tboxTNumber_LostFocus);
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.label2.Location = new System.Drawing.Point(32, 43);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(283, 30);
            this.label2.TabIndex = 55;
            this.label2.Text = "Device Name (T-number)";
            // 
            // rbRENNODEX
            // 
            this.rbRENNODEX.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.rbRENNODEX.Location = new System.Drawing.Point(341, 79);
            this.rbRENNODEX.Name = "rbRENNODEX";
            this.rbRENNODEX.Size = new System.Drawing.Size(100, 33);
            this.rbRENNODEX.TabIndex = 4;
            this.rbRENNODEX.Text = "RENNODEX";
            this.rbRENNODEX.CheckedChanged += new System.EventHandler(this.rbRENNODEX_CheckedChanged);
            // 
            // rbAlleLia
            // 
            this.rbAlleLia.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.rbAlleLia.Location = new System.Drawing.Point(178, 79);
            this.rbAlleLia.Name = "rbAlleLia";
            this.rbAlleLia.Size = new System.Drawing.Size(137, 33);
            this.rbAlleLia.TabIndex = 5;
            this.rbAlleLia.Text = "AlleLia";
            this.rbAlleLia.CheckedChanged += new System.EventHandler(this.rbRENNODEX_CheckedChanged);
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.label3.Location = new System.Drawing.Point(32, 119);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(283, 30);
            this.label3.TabIndex = 54;
            this.label3.Text = "Main Board (Px-yyy)";
            // 
            // tbMainBoard
            // 
            this.tbMainBoard.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.tbMainBoard.Location = new System.Drawing.Point(374, 119);
            this.tbMainBoard.Name = "tbMainBoard";
            this.tbMainBoard.Size = new System.Drawing.Size(143, 33);
            this.tbMainBoard.TabIndex = 9;
            this.tbMainBoard.Click += new System.EventHandler(this.tbox_Click);
            this.tbMainBoard.Enter += new System.EventHandler(this.tbox_Enter);
            this.tbMainBoard.GotFocus += new System.EventHandler(this.tboxTNumber_GotFocus);
            this.tbMainBoard.Leave += new System.EventHandler(this.tbox_Leave);
            this.tbMainBoard.LostFocus += new System.EventHandler(this.tboxTNumber_LostFocus);
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.label4.Location = new System.Drawing.Point(32, 162);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(283, 30);
            this.label4.TabIndex = 53;
            this.label4.Text = "Detector (T-number)";
            // 
            // tbDetector
            // 
            this.tbDetector.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.tbDetector.Location = new System.Drawing.Point(374, 162);
            this.tbDetector.Name = "tbDetector";
            this.tbDetector.Size = new System.Drawing.Size(143, 33);
            this.tbDetector.TabIndex = 12;
            this.tbDetector.Click += new System.EventHandler(this.tbox_Click);
            this.tbDetector.Enter += new System.EventHandler(this.tbox_Enter);
            this.tbDetector.GotFocus += new System.EventHandler(this.tboxTNumber_GotFocus);
            this.tbDetector.Leave += new System.EventHandler(this.tbox_Leave);
            this.tbDetector.LostFocus += new System.EventHandler(this.tboxTNumber_LostFocus);
            // 
            // pnlCannulaType
            // 
            this.pnlCannulaType.Controls.Add(this.label5);
            this.pnlCannulaType.Controls.Add(this.rbSnapType);
            this.pnlCannulaType.Controls.Add(this.rbScrewType);
            this.pnlCannulaType.Frame = MILEDEX.WinCEControls.FrameType.Box;
            this.pnlCannulaType.Framed = true;
            this.pnlCannulaType.Location = new System.Drawing.Point(33, 253);
            this.pnlCannulaType.Name = "pnlCannulaType";
            this.pnlCannulaType.PenColor = System.Drawing.Color.Black;
            this.pnlCannulaType.Size = new System.Drawing.Size(311, 82);
            this.pnlCannulaType.TabIndex = 52;
            this.pnlCannulaType.Transparent = false;
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.label5.Location = new System.Drawing.Point(3, 9);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(283, 30);
            this.label5.TabIndex = 0;
            this.label5.Text = "Cannula type";
            // 
            // rbSnapType
            // 
            this.rbSnapType.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.rbSnapType.Location = new System.Drawing.Point(35, 37);
            this.rbSnapType.Name = "rbSnapType";
            this.rbSnapType.Size = new System.Drawing.Size(110, 44);
            this.rbSnapType.TabIndex = 20;
            this.rbSnapType.Text = "Snap";
            this.rbSnapType.CheckedChanged += new System.EventHandler(this.rbRENNODEX_CheckedChanged);
            // 
            // rbScrewType
            // 
            this.rbScrewType.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.rbScrewType.Location = new System.Drawing.Point(174, 37);
            this.rbScrewType.Name = "rbScrewType";
            this.rbScrewType.Size = new System.Drawing.Size(115, 44);
            this.rbScrewType.TabIndex = 19;
            this.rbScrewType.Text = "Screw";
            this.rbScrewType.CheckedChanged += new System.EventHandler(this.rbRENNODEX_CheckedChanged);
            // 
            // label6
            // 
            this.label6.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.label6.Location = new System.Drawing.Point(33, 206);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(336, 30);
            this.label6.TabIndex = 51;
            this.label6.Text = "Measurement Cell (T-number)";
            // 
            // tbCell
            // 
            this.tbCell.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.tbCell.Location = new System.Drawing.Point(375, 206);
            this.tbCell.Name = "tbCell";
            this.tbCell.Size = new System.Drawing.Size(143, 33);
            this.tbCell.TabIndex = 17;
            this.tbCell.Click += new System.EventHandler(this.tbox_Click);
            this.tbCell.Enter += new System.EventHandler(this.tbox_Enter);
            this.tbCell.GotFocus += new System.EventHandler(this.tboxTNumber_GotFocus);
            this.tbCell.Leave += new System.EventHandler(this.tbox_Leave);
            this.tbCell.LostFocus += new System.EventHandler(this.tboxTNumber_LostFocus);
            // 
            // cbExternalDatabase
            // 
            this.cbExternalDatabase.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.cbExternalDatabase.Location = new System.Drawing.Point(36, 341);
            this.cbExternalDatabase.Name = "cbExternalDatabase";
            this.cbExternalDatabase.Size = new System.Drawing.Size(218, 30);
            this.cbExternalDatabase.TabIndex = 23;
            this.cbExternalDatabase.Text = "External Database";
            this.cbExternalDatabase.Click += new System.EventHandler(this.cbExternalDatabase_Click);
            // 
            // label7
            // 
            this.label7.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.label7.Location = new System.Drawing.Point(2, 2);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(284, 29);
            this.label7.TabIndex = 27;
            this.label7.Text = "IP-Address (xxx.xxx.xxx.xxx)";
            // 
            // pnlExternalDatabase
            // 
            this.pnlExternalDatabase.Controls.Add(this.btnDefaultIPAddress);
            this.pnlExternalDatabase.Controls.Add(this.tbIPAddress);
            this.pnlExternalDatabase.Controls.Add(this.label7);
            this.pnlExternalDatabase.Frame = MILEDEX.WinCEControls.FrameType.Box;
            this.pnlExternalDatabase.Framed = true;
            this.pnlExternalDatabase.Location = new System.Drawing.Point(36, 377);
            this.pnlExternalDatabase.Name = "pnlExternalDatabase";
            this.pnlExternalDatabase.PenColor = System.Drawing.Color.Black;
            this.pnlExternalDatabase.Size = new System.Drawing.Size(308, 121);
            this.pnlExternalDatabase.TabIndex = 50;
            this.pnlExternalDatabase.Transparent = false;
            // 
            // btnDefaultIPAddress
            // 
            this.btnDefaultIPAddress.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.btnDefaultIPAddress.Location = new System.Drawing.Point(5, 69);
            this.btnDefaultIPAddress.Name = "btnDefaultIPAddress";
            this.btnDefaultIPAddress.Size = new System.Drawing.Size(213, 49);
            this.btnDefaultIPAddress.TabIndex = 26;
            this.btnDefaultIPAddress.Text = "Default";
            this.btnDefaultIPAddress.Click += new System.EventHandler(this.btnDefaultIPAddress_Click);
            // 
            // tbIPAddress
            // 
            this.tbIPAddress.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.tbIPAddress.Location = new System.Drawing.Point(5, 34);
            this.tbIPAddress.Name = "tbIPAddress";
            this.tbIPAddress.Size = new System.Drawing.Size(264, 30);
            this.tbIPAddress.TabIndex = 3;
            this.tbIPAddress.Click += new System.EventHandler(this.tbox_Click);
            this.tbIPAddress.Enter += new System.EventHandler(this.tbox_Enter);
            this.tbIPAddress.GotFocus += new System.EventHandler(this.tboxTNumber_GotFocus);
            this.tbIPAddress.Leave += new System.EventHandler(this.tbox_Leave);
            this.tbIPAddress.LostFocus += new System.EventHandler(this.tboxTNumber_LostFocus);
            // 
            // transparentPanel1
            // 
            this.transparentPanel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.transparentPanel1.Controls.Add(this.cboxAllowAnonymousLogin);
            this.transparentPanel1.Controls.Add(this.btnSaveToRegistry);
            this.transparentPanel1.Controls.Add(this.btnAddDefault);
            this.transparentPanel1.Controls.Add(this.tboxAddUser);
            this.transparentPanel1.Controls.Add(this.btnDelete);
            this.transparentPanel1.Controls.Add(this.btnAdd);
            this.transparentPanel1.Controls.Add(this.cboxViewPassword);
            this.transparentPanel1.Controls.Add(this.transparentLabel2);
            this.transparentPanel1.Controls.Add(this.btnSetPassword);
            this.transparentPanel1.Controls.Add(this.tboxPassword);
            this.transparentPanel1.Controls.Add(this.lboxFTPUsers);
            this.transparentPanel1.Controls.Add(this.transparentLabel1);
            this.transparentPanel1.Frame = MILEDEX.WinCEControls.FrameType.None;
            this.transparentPanel1.Framed = false;
            this.transparentPanel1.Location = new System.Drawing.Point(350, 253);
            this.transparentPanel1.Name = "transparentPanel1";
            this.transparentPanel1.PenColor = System.Drawing.Color.Black;
            this.transparentPanel1.Size = new System.Drawing.Size(449, 346);
            this.transparentPanel1.TabIndex = 49;
            this.transparentPanel1.Transparent = false;
            this.transparentPanel1.Visible = false;
            // 
            // cboxAllowAnonymousLogin
            // 
            this.cboxAllowAnonymousLogin.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.cboxAllowAnonymousLogin.Location = new System.Drawing.Point(3, 311);
            this.cboxAllowAnonymousLogin.Name = "cboxAllowAnonymousLogin";
            this.cboxAllowAnonymousLogin.Size = new System.Drawing.Size(263, 28);
            this.cboxAllowAnonymousLogin.TabIndex = 11;
            this.cboxAllowAnonymousLogin.Text = "Allow Anonymous Login";
            this.cboxAllowAnonymousLogin.Click += new System.EventHandler(this.cboxAllowAnonymousLogin_Click);
            // 
            // btnSaveToRegistry
            // 
            this.btnSaveToRegistry.Enabled = false;
            this.btnSaveToRegistry.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btnSaveToRegistry.Location = new System.Drawing.Point(270, 281);
            this.btnSaveToRegistry.Name = "btnSaveToRegistry";
            this.btnSaveToRegistry.Size = new System.Drawing.Size(176, 58);
            this.btnSaveToRegistry.TabIndex = 10;
            this.btnSaveToRegistry.Text = "Save to Registry";
            this.btnSaveToRegistry.Click += new System.EventHandler(this.btnSaveToRegistry_Click);
            // 
            // btnAddDefault
            // 
            this.btnAddDefault.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btnAddDefault.Location = new System.Drawing.Point(258, 38);
            this.btnAddDefault.Name = "btnAddDefault";
            this.btnAddDefault.Size = new System.Drawing.Size(139, 35);
            this.btnAddDefault.TabIndex = 9;
            this.btnAddDefault.Text = "Add Default";
            this.btnAddDefault.Click += new System.EventHandler(this.btnAddDefault_Click);
            // 
            // tboxAddUser
            // 
            this.tboxAddUser.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.tboxAddUser.Location = new System.Drawing.Point(258, 124);
            this.tboxAddUser.Name = "tboxAddUser";
            this.tboxAddUser.Size = new System.Drawing.Size(175, 33);
            this.tboxAddUser.TabIndex = 8;
            this.tboxAddUser.Click += new System.EventHandler(this.tbox_Click);
            this.tboxAddUser.TextChanged += new System.EventHandler(this.tboxAddUser_TextChanged);
            this.tboxAddUser.Enter += new System.EventHandler(this.tbox_Enter);
            this.tboxAddUser.GotFocus += new System.EventHandler(this.tboxPassword_GotFocus);
            this.tboxAddUser.Leave += new System.EventHandler(this.tbox_Leave);
            this.tboxAddUser.LostFocus += new System.EventHandler(this.tboxTNumber_LostFocus);
            // 
            // btnDelete
            // 
            this.btnDelete.Enabled = false;
            this.btnDelete.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btnDelete.Location = new System.Drawing.Point(258, 161);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(85, 35);
            this.btnDelete.TabIndex = 7;
            this.btnDelete.Text = "Delete";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Enabled = false;
            this.btnAdd.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btnAdd.Location = new System.Drawing.Point(258, 87);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(85, 35);
            this.btnAdd.TabIndex = 6;
            this.btnAdd.Text = "Add";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // cboxViewPassword
            // 
            this.cboxViewPassword.Enabled = false;
            this.cboxViewPassword.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.cboxViewPassword.Location = new System.Drawing.Point(3, 275);
            this.cboxViewPassword.Name = "cboxViewPassword";
            this.cboxViewPassword.Size = new System.Drawing.Size(181, 30);
            this.cboxViewPassword.TabIndex = 5;
            this.cboxViewPassword.Text = "View password";
            this.cboxViewPassword.Click += new System.EventHandler(this.cboxViewPassword_Click);
            // 
            // transparentLabel2
            // 
            this.transparentLabel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.transparentLabel2.Blink = 0;
            this.transparentLabel2.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.transparentLabel2.FrameColor = System.Drawing.Color.Black;
            this.transparentLabel2.Framed = false;
            this.transparentLabel2.Location = new System.Drawing.Point(17, 202);
            this.transparentLabel2.Name = "transparentLabel2";
            this.transparentLabel2.Size = new System.Drawing.Size(395, 29);
            this.transparentLabel2.TabIndex = 4;
            this.transparentLabel2.Text = "FTP Password";
            this.transparentLabel2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.transparentLabel2.Transparent = false;
            this.transparentLabel2.Click += new System.EventHandler(this.transparentLabel2_Click);
            // 
            // btnSetPassword
            // 
            this.btnSetPassword.Enabled = false;
            this.btnSetPassword.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btnSetPassword.Location = new System.Drawing.Point(330, 237);
            this.btnSetPassword.Name = "btnSetPassword";
            this.btnSetPassword.Size = new System.Drawing.Size(116, 35);
            this.btnSetPassword.TabIndex = 3;
            this.btnSetPassword.Text = "Set";
            this.btnSetPassword.Click += new System.EventHandler(this.btnSetPassword_Click);
            // 
            // tboxPassword
            // 
            this.tboxPassword.Enabled = false;
            this.tboxPassword.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.tboxPassword.Location = new System.Drawing.Point(17, 237);
            this.tboxPassword.MaxLength = 15;
            this.tboxPassword.Name = "tboxPassword";
            this.tboxPassword.PasswordChar = '*';
            this.tboxPassword.Size = new System.Drawing.Size(307, 33);
            this.tboxPassword.TabIndex = 2;
            this.tboxPassword.Click += new System.EventHandler(this.tbox_Click);
            this.tboxPassword.TextChanged += new System.EventHandler(this.tboxPassword_TextChanged);
            this.tboxPassword.Enter += new System.EventHandler(this.tbox_Enter);
            this.tboxPassword.GotFocus += new System.EventHandler(this.tboxPassword_GotFocus);
            this.tboxPassword.Leave += new System.EventHandler(this.tbox_Leave);
            this.tboxPassword.LostFocus += new System.EventHandler(this.tboxPassword_LostFocus);
            this.tboxPassword.Validating += new System.ComponentModel.CancelEventHandler(this.tboxPassword_Validating);
            // 
            // lboxFTPUsers
            // 
            this.lboxFTPUsers.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.lboxFTPUsers.ItemHeight = 25;
            this.lboxFTPUsers.Location = new System.Drawing.Point(17, 38);
            this.lboxFTPUsers.Name = "lboxFTPUsers";
            this.lboxFTPUsers.Silent = true;
            this.lboxFTPUsers.Size = new System.Drawing.Size(232, 154);
            this.lboxFTPUsers.TabIndex = 1;
            this.lboxFTPUsers.SelectedIndexChanged += new System.EventHandler(this.lboxFTPUsers_SelectedIndexChanged);
            this.lboxFTPUsers.GotFocus += new System.EventHandler(this.lboxFTPUsers_GotFocus);
            // 
            // transparentLabel1
            // 
            this.transparentLabel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.transparentLabel1.Blink = 0;
            this.transparentLabel1.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.transparentLabel1.FrameColor = System.Drawing.Color.Black;
            this.transparentLabel1.Framed = false;
            this.transparentLabel1.Location = new System.Drawing.Point(17, 3);
            this.transparentLabel1.Name = "transparentLabel1";
            this.transparentLabel1.Size = new System.Drawing.Size(395, 29);
            this.transparentLabel1.TabIndex = 0;
            this.transparentLabel1.Text = "FTP Users";
            this.transparentLabel1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.transparentLabel1.Transparent = false;
            // 
            // timerViewPassword
            // 
            this.timerViewPassword.Interval = 3000;
            this.timerViewPassword.Tick += new System.EventHandler(this.timerViewPassword_Tick);
            // 
            // btnHosts
            // 
            this.btnHosts.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.btnHosts.Location = new System.Drawing.Point(41, 544);
            this.btnHosts.Name = "btnHosts";
            this.btnHosts.Size = new System.Drawing.Size(213, 49);
            this.btnHosts.TabIndex = 30;
            this.btnHosts.Text = "Edit Hosts file";
            this.btnHosts.Click += new System.EventHandler(this.btnHosts_Click);
            // 
            // cboxAllowRemote
            // 
            this.cboxAllowRemote.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.cboxAllowRemote.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cboxAllowRemote.Location = new System.Drawing.Point(41, 504);
            this.cboxAllowRemote.Name = "cboxAllowRemote";
            this.cboxAllowRemote.PenColor = System.Drawing.SystemColors.ControlText;
            this.cboxAllowRemote.Silent = true;
            this.cboxAllowRemote.Size = new System.Drawing.Size(197, 27);
            this.cboxAllowRemote.TabIndex = 39;
            this.cboxAllowRemote.Text = "Allow remote access";
            // 
            // btnRestart
            // 
            this.btnRestart.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.btnRestart.Location = new System.Drawing.Point(667, 162);
            this.btnRestart.Name = "btnRestart";
            this.btnRestart.Size = new System.Drawing.Size(107, 79);
            this.btnRestart.TabIndex = 48;
            this.btnRestart.Text = "Restart";
            this.btnRestart.Visible = false;
            this.btnRestart.Click += new System.EventHandler(this.btnRestart_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.ControlBox = false;
            this.Controls.Add(this.btnRestart);
            this.Controls.Add(this.cboxAllowRemote);
            this.Controls.Add(this.btnHosts);
            this.Controls.Add(this.transparentPanel1);
            this.Controls.Add(this.pnlExternalDatabase);
            this.Controls.Add(this.cbExternalDatabase);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.tbCell);
            this.Controls.Add(this.pnlCannulaType);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.tbDetector);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tbMainBoard);
            this.Controls.Add(this.rbAlleLia);
            this.Controls.Add(this.rbRENNODEX);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tboxTNumber);
            this.Controls.Add(this.btnExecute);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnClose);
            this.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form1";
            this.Text = "VNC Registry Settings";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.LocationChanged += new System.EventHandler(this.Form1_LocationChanged);
            this.pnlCannulaType.ResumeLayout(false);
            this.pnlExternalDatabase.ResumeLayout(false);
            this.pnlExternalDatabase.PerformLayout();
            this.transparentPanel1.ResumeLayout(false);
            this.transparentPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnExecute;
        private System.Windows.Forms.TextBox tboxTNumber;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RadioButton rbRENNODEX;
        private System.Windows.Forms.RadioButton rbAlleLia;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbMainBoard;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbDetector;
        private TransparentPanel pnlCannulaType;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.RadioButton rbSnapType;
        private System.Windows.Forms.RadioButton rbScrewType;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox tbCell;
        private System.Windows.Forms.CheckBox cbExternalDatabase;
        private System.Windows.Forms.Label label7;
        private TransparentPanel pnlExternalDatabase;
        private System.Windows.Forms.TextBox tbIPAddress;
        private System.Windows.Forms.Button btnDefaultIPAddress;
        private TransparentPanel transparentPanel1;
        private MILEDEX.WinCEControls.TransparentLabel transparentLabel1;
        private MILEDEX.WinCEControls.TransparentLabel transparentLabel2;
        private System.Windows.Forms.Button btnSetPassword;
        private System.Windows.Forms.TextBox tboxPassword;
        private MILEDEX.WinCEControls.ListBoxSound lboxFTPUsers;
        private System.Windows.Forms.CheckBox cboxViewPassword;
        private System.Windows.Forms.Timer timerViewPassword;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.TextBox tboxAddUser;
        private System.Windows.Forms.Button btnAddDefault;
        private System.Windows.Forms.Button btnSaveToRegistry;
        private System.Windows.Forms.CheckBox cboxAllowAnonymousLogin;
        private System.Windows.Forms.Button btnHosts;
        private CheckBoxSound cboxAllowRemote;
        private System.Windows.Forms.Button btnRestart;
    }
}
