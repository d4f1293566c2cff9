namespace UserGUI
{
    partial class FormBarcodeScan
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormBarcodeScan));
            this.pnlBarcodeScanner = new MILEDEX.WinCEControls.TransparentPanel();
            this.lblBarcodeScanner = new MILEDEX.WinCEControls.TransparentLabel();
            this.tbBarcodeScanner = new MILEDEX.WinCEControls.SIPTextBox();
            this.btnCancel = new MILEDEX.WinCEControls.ColoredButton();
            this.lblScanStrings = new System.Windows.Forms.Label();
            this.btnOK = new MILEDEX.WinCEControls.ColoredButton();
            this.transparentLabel1 = new MILEDEX.WinCEControls.TransparentLabel();
            this.pnlBarcodeScanner.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBarcodeScanner
            // 
            this.pnlBarcodeScanner.BackColor = System.Drawing.Color.LightCyan;
            this.pnlBarcodeScanner.Controls.Add(this.lblBarcodeScanner);
            this.pnlBarcodeScanner.Controls.Add(this.tbBarcodeScanner);
            this.pnlBarcodeScanner.Frame = MILEDEX.WinCEControls.FrameType.None;
            this.pnlBarcodeScanner.Framed = false;
            resources.ApplyResources(this.pnlBarcodeScanner, "pnlBarcodeScanner");
            this.pnlBarcodeScanner.Name = "pnlBarcodeScanner";
            this.pnlBarcodeScanner.PenColor = System.Drawing.Color.Black;
            this.pnlBarcodeScanner.Transparent = false;
            // 
            // lblBarcodeScanner
            // 
            this.lblBarcodeScanner.BackColor = System.Drawing.Color.LightCyan;
            this.lblBarcodeScanner.Blink = 0;
            resources.ApplyResources(this.lblBarcodeScanner, "lblBarcodeScanner");
            this.lblBarcodeScanner.FrameColor = System.Drawing.Color.Black;
            this.lblBarcodeScanner.Framed = false;
            this.lblBarcodeScanner.Name = "lblBarcodeScanner";
            this.lblBarcodeScanner.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblBarcodeScanner.Transparent = false;
            // 
            // tbBarcodeScanner
            // 
            this.tbBarcodeScanner.AcceptsReturn = true;
            this.tbBarcodeScanner.AcceptsTab = true;
            this.tbBarcodeScanner.CassetteCodeScanProof = false;
            this.tbBarcodeScanner.DiacriticCharacters = false;
            this.tbBarcodeScanner.FolderProof = false;
            resources.ApplyResources(this.tbBarcodeScanner, "tbBarcodeScanner");
            this.tbBarcodeScanner.GreekCharacters = false;
            this.tbBarcodeScanner.LastControl = null;
            this.tbBarcodeScanner.Name = "tbBarcodeScanner";
            this.tbBarcodeScanner.NextControl = null;
            this.tbBarcodeScanner.Numeric = false;
            this.tbBarcodeScanner.RussianCharacters = false;
            this.tbBarcodeScanner.UpperCase = false;
            this.tbBarcodeScanner.TextChanged += new System.EventHandler(this.tbBarcodeScanner_TextChanged);
            this.tbBarcodeScanner.DoubleClick += new System.EventHandler(this.tbBarcodeScanner_DoubleClick);
            this.tbBarcodeScanner.GotFocus += new System.EventHandler(this.tbBarcodeScanner_GotFocus);
            // 
            // btnCancel
            // 
            this.btnCancel.BackColorControl = null;
            this.btnCancel.Blink = 0;
            this.btnCancel.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.LastControl = null;
            this.btnCancel.MultipleLines = false;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.NextControl = null;
            this.btnCancel.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.NormalImage")));
            this.btnCancel.PressedImage = null;
            this.btnCancel.RepeatKey = false;
            this.btnCancel.TabStop = false;
            this.btnCancel.Transparent = true;
            this.btnCancel.Type = MILEDEX.WinCEControls.KeyType.Cancel;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblScanStrings
            // 
            resources.ApplyResources(this.lblScanStrings, "lblScanStrings");
            this.lblScanStrings.Name = "lblScanStrings";
            // 
            // btnOK
            // 
            this.btnOK.BackColorControl = null;
            this.btnOK.Blink = 0;
            this.btnOK.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.LastControl = null;
            this.btnOK.MultipleLines = false;
            this.btnOK.Name = "btnOK";
            this.btnOK.NextControl = null;
            this.btnOK.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnOK.NormalImage")));
            this.btnOK.PressedImage = null;
            this.btnOK.RepeatKey = false;
            this.btnOK.TabStop = false;
            this.btnOK.Transparent = true;
            this.btnOK.Type = MILEDEX.WinCEControls.KeyType.OK;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // transparentLabel1
            // 
            this.transparentLabel1.BackColor = System.Drawing.Color.LightCyan;
            this.transparentLabel1.Blink = 0;
            resources.ApplyResources(this.transparentLabel1, "transparentLabel1");
            this.transparentLabel1.FrameColor = System.Drawing.Color.Black;
            this.transparentLabel1.Framed = false;
            this.transparentLabel1.Name = "transparentLabel1";
            this.transparentLabel1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.transparentLabel1.Transparent = false;
            // 
            // FormBarcodeScan
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.LightCyan;
            this.ControlBox = false;
            this.Controls.Add(this.transparentLabel1);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lblScanStrings);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.pnlBarcodeScanner);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormBarcodeScan";
            this.Activated += new System.EventHandler(this.FormBarcodeScan_Activated);
            this.Load += new System.EventHandler(this.FormBarcodeScan_Load);
            this.LocationChanged += new System.EventHandler(this.FormBarcodeScan_LocationChanged);
            this.Enter += new System.EventHandler(this.FormBarcodeScan_Enter);
            this.GotFocus += new System.EventHandler(this.FormBarcodeScan_GotFocus);
            this.pnlBarcodeScanner.ResumeLayout(false);
            this.pnlBarcodeScanner.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private MILEDEX.WinCEControls.TransparentPanel pnlBarcodeScanner;
        private MILEDEX.WinCEControls.TransparentLabel lblBarcodeScanner;
        private MILEDEX.WinCEControls.ColoredButton btnCancel;
        public System.Windows.Forms.Label lblScanStrings;
        private MILEDEX.WinCEControls.ColoredButton btnOK;
        private MILEDEX.WinCEControls.TransparentLabel transparentLabel1;
        public MILEDEX.WinCEControls.SIPTextBox tbBarcodeScanner;
    }
}
