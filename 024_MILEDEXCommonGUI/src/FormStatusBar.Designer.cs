using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace MILEDEX.Common.GUI
{
	public partial class FormStatusBar : System.Windows.Forms.Form
	{
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormStatusBar));
            this.pictureBoxUrgentServiceNeeded = new System.Windows.Forms.PictureBox();
            this.pictureBoxServiceNeeded = new System.Windows.Forms.PictureBox();
            this.pictureBoxCurrentOperation = new System.Windows.Forms.PictureBox();
            this.imageListCurrentOperation = new System.Windows.Forms.ImageList(this.components);
            this.pictureBoxDialogIndicator = new System.Windows.Forms.PictureBox();
            this.imageListDialogIndicator = new System.Windows.Forms.ImageList(this.components);
            this.labelTemperature = new System.Windows.Forms.Label();
            this.pictureBoxWashBinMissing = new System.Windows.Forms.PictureBox();
            this.pictureBoxThermometerMediumLow = new System.Windows.Forms.PictureBox();
            this.pictureBoxThermometerHigh = new System.Windows.Forms.PictureBox();
            this.pictureBoxThermometerTooHigh = new System.Windows.Forms.PictureBox();
            this.pictureBoxThermometerMediumHigh = new System.Windows.Forms.PictureBox();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.pictureBoxUsageFilter = new System.Windows.Forms.PictureBox();
            this.imageListUsageFilter = new System.Windows.Forms.ImageList(this.components);
            this.pictureBoxPrinterError = new System.Windows.Forms.PictureBox();
            this.pictureBoxPrinting = new System.Windows.Forms.PictureBox();
            this.labelRevision = new System.Windows.Forms.Label();
            this.imageListExternalMedia = new System.Windows.Forms.ImageList(this.components);
            this.pictureBoxExternalMedia = new System.Windows.Forms.PictureBox();
            this.transparentPanelVials = new MILEDEX.WinCEControls.TransparentPanel();
            this.vialStatus9 = new MILEDEX.WinCEControls.VialStatus();
            this.vialStatus10 = new MILEDEX.WinCEControls.VialStatus();
            this.vialStatus11 = new MILEDEX.WinCEControls.VialStatus();
            this.vialStatus12 = new MILEDEX.WinCEControls.VialStatus();
            this.vialStatus13 = new MILEDEX.WinCEControls.VialStatus();
            this.vialStatus14 = new MILEDEX.WinCEControls.VialStatus();
            this.vialStatus15 = new MILEDEX.WinCEControls.VialStatus();
            this.vialStatus16 = new MILEDEX.WinCEControls.VialStatus();
            this.vialStatus8 = new MILEDEX.WinCEControls.VialStatus();
            this.vialStatus5 = new MILEDEX.WinCEControls.VialStatus();
            this.vialStatus6 = new MILEDEX.WinCEControls.VialStatus();
            this.vialStatus7 = new MILEDEX.WinCEControls.VialStatus();
            this.vialStatus4 = new MILEDEX.WinCEControls.VialStatus();
            this.vialStatus1 = new MILEDEX.WinCEControls.VialStatus();
            this.vialStatus2 = new MILEDEX.WinCEControls.VialStatus();
            this.vialStatus3 = new MILEDEX.WinCEControls.VialStatus();
            this.transparentPanelReagentIndicators = new MILEDEX.WinCEControls.TransparentPanel();
            this.reagentVialStatus1 = new MILEDEX.WinCEControls.ReagentVialStatus();
            this.reagentVialStatus2 = new MILEDEX.WinCEControls.ReagentVialStatus();
            this.reagentVialStatus3 = new MILEDEX.WinCEControls.ReagentVialStatus();
            this.reagentVialStatus4 = new MILEDEX.WinCEControls.ReagentVialStatus();
            this.reagentVialStatus5 = new MILEDEX.WinCEControls.ReagentVialStatus();
            this.reagentVialStatus6 = new MILEDEX.WinCEControls.ReagentVialStatus();
            this.reagentVialStatus7 = new MILEDEX.WinCEControls.ReagentVialStatus();
            this.reagentVialStatus8 = new MILEDEX.WinCEControls.ReagentVialStatus();
            this.transparentLabelDateTime = new MILEDEX.WinCEControls.TransparentLabel();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxUrgentServiceNeeded)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxServiceNeeded)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCurrentOperation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDialogIndicator)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWashBinMissing)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxThermometerMediumLow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxThermometerHigh)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxThermometerTooHigh)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxThermometerMediumHigh)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxUsageFilter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPrinterError)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPrinting)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxExternalMedia)).BeginInit();
            this.transparentPanelVials.SuspendLayout();
            this.transparentPanelReagentIndicators.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBoxUrgentServiceNeeded
            // 
            this.pictureBoxUrgentServiceNeeded.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxUrgentServiceNeeded.Image")));
            this.pictureBoxUrgentServiceNeeded.Location = new System.Drawing.Point(2, 8);
            this.pictureBoxUrgentServiceNeeded.Name = "pictureBoxUrgentServiceNeeded";
            this.pictureBoxUrgentServiceNeeded.Size = new System.Drawing.Size(20, 20);
            this.pictureBoxUrgentServiceNeeded.TabIndex = 13;
            this.pictureBoxUrgentServiceNeeded.TabStop = false;
            this.pictureBoxUrgentServiceNeeded.Visible = false;
            // 
            // pictureBoxServiceNeeded
            // 
            this.pictureBoxServiceNeeded.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxServiceNeeded.Image")));
            this.pictureBoxServiceNeeded.Location = new System.Drawing.Point(2, 8);
            this.pictureBoxServiceNeeded.Name = "pictureBoxServiceNeeded";
            this.pictureBoxServiceNeeded.Size = new System.Drawing.Size(20, 20);
            this.pictureBoxServiceNeeded.TabIndex = 14;
            this.pictureBoxServiceNeeded.TabStop = false;
            this.pictureBoxServiceNeeded.Visible = false;
            // 
            // pictureBoxCurrentOperation
            // 
            this.pictureBoxCurrentOperation.Location = new System.Drawing.Point(59, 8);
            this.pictureBoxCurrentOperation.Name = "pictureBoxCurrentOperation";
            this.pictureBoxCurrentOperation.Size = new System.Drawing.Size(20, 20);
            this.pictureBoxCurrentOperation.TabIndex = 16;
            this.pictureBoxCurrentOperation.TabStop = false;
            // 
            // imageListCurrentOperation
            // 
            this.imageListCurrentOperation.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListCurrentOperation.ImageStream")));
            this.imageListCurrentOperation.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListCurrentOperation.Images.SetKeyName(0, "Idle.bmp");
            this.imageListCurrentOperation.Images.SetKeyName(1, "Washing.bmp");
            this.imageListCurrentOperation.Images.SetKeyName(2, "MovingCannula.bmp");
            this.imageListCurrentOperation.Images.SetKeyName(3, "AD.bmp");
            this.imageListCurrentOperation.Images.SetKeyName(4, "Idle.bmp");
            this.imageListCurrentOperation.Images.SetKeyName(5, "AspirateWash.bmp");
            this.imageListCurrentOperation.Images.SetKeyName(6, "DispenseWash.bmp");
            this.imageListCurrentOperation.Images.SetKeyName(7, "AspiratePipettingPump.bmp");
            this.imageListCurrentOperation.Images.SetKeyName(8, "DispensePipettingPump.bmp");
            this.imageListCurrentOperation.Images.SetKeyName(9, "failure.bmp");
            // 
            // pictureBoxDialogIndicator
            // 
            this.pictureBoxDialogIndicator.Location = new System.Drawing.Point(650, 8);
            this.pictureBoxDialogIndicator.Name = "pictureBoxDialogIndicator";
            this.pictureBoxDialogIndicator.Size = new System.Drawing.Size(56, 20);
            this.pictureBoxDialogIndicator.TabIndex = 4;
            this.pictureBoxDialogIndicator.TabStop = false;
            // 
            // imageListDialogIndicator
            // 
            this.imageListDialogIndicator.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListDialogIndicator.ImageStream")));
            this.imageListDialogIndicator.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListDialogIndicator.Images.SetKeyName(0, "Tab 1 Symbol active.bmp");
            this.imageListDialogIndicator.Images.SetKeyName(1, "Tab 2 active Symbol.bmp");
            this.imageListDialogIndicator.Images.SetKeyName(2, "Tab 3 active symbol.bmp");
            // 
            // labelTemperature
            // 
            this.labelTemperature.Font = new System.Drawing.Font("Arial", 9.75F);
            this.labelTemperature.Location = new System.Drawing.Point(104, 8);
            this.labelTemperature.Name = "labelTemperature";
            this.labelTemperature.Size = new System.Drawing.Size(56, 18);
            this.labelTemperature.TabIndex = 12;
            this.labelTemperature.Text = "°C";
            // 
            // pictureBoxWashBinMissing
            // 
            this.pictureBoxWashBinMissing.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxWashBinMissing.Image")));
            this.pictureBoxWashBinMissing.Location = new System.Drawing.Point(26, 8);
            this.pictureBoxWashBinMissing.Name = "pictureBoxWashBinMissing";
            this.pictureBoxWashBinMissing.Size = new System.Drawing.Size(20, 20);
            this.pictureBoxWashBinMissing.TabIndex = 11;
            this.pictureBoxWashBinMissing.TabStop = false;
            this.pictureBoxWashBinMissing.Visible = false;
            this.pictureBoxWashBinMissing.Click += new System.EventHandler(this.pictureBoxWashBinMissing_Click);
            // 
            // pictureBoxThermometerMediumLow
            // 
            this.pictureBoxThermometerMediumLow.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxThermometerMediumLow.Image")));
            this.pictureBoxThermometerMediumLow.Location = new System.Drawing.Point(80, 8);
            this.pictureBoxThermometerMediumLow.Name = "pictureBoxThermometerMediumLow";
            this.pictureBoxThermometerMediumLow.Size = new System.Drawing.Size(20, 20);
            this.pictureBoxThermometerMediumLow.TabIndex = 10;
            this.pictureBoxThermometerMediumLow.TabStop = false;
            this.pictureBoxThermometerMediumLow.Visible = false;
            // 
            // pictureBoxThermometerHigh
            // 
            this.pictureBoxThermometerHigh.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxThermometerHigh.Image")));
            this.pictureBoxThermometerHigh.Location = new System.Drawing.Point(80, 8);
            this.pictureBoxThermometerHigh.Name = "pictureBoxThermometerHigh";
            this.pictureBoxThermometerHigh.Size = new System.Drawing.Size(20, 20);
            this.pictureBoxThermometerHigh.TabIndex = 9;
            this.pictureBoxThermometerHigh.TabStop = false;
            this.pictureBoxThermometerHigh.Visible = false;
            // 
            // pictureBoxThermometerTooHigh
            // 
            this.pictureBoxThermometerTooHigh.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxThermometerTooHigh.Image")));
            this.pictureBoxThermometerTooHigh.Location = new System.Drawing.Point(80, 8);
            this.pictureBoxThermometerTooHigh.Name = "pictureBoxThermometerTooHigh";
            this.pictureBoxThermometerTooHigh.Size = new System.Drawing.Size(20, 20);
            this.pictureBoxThermometerTooHigh.TabIndex = 8;
            this.pictureBoxThermometerTooHigh.TabStop = false;
            this.pictureBoxThermometerTooHigh.Visible = false;
            // 
            // pictureBoxThermometerMediumHigh
            // 
            this.pictureBoxThermometerMediumHigh.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxThermometerMediumHigh.Image")));
            this.pictureBoxThermometerMediumHigh.Location = new System.Drawing.Point(80, 8);
            this.pictureBoxThermometerMediumHigh.Name = "pictureBoxThermometerMediumHigh";
            this.pictureBoxThermometerMediumHigh.Size = new System.Drawing.Size(20, 20);
            this.pictureBoxThermometerMediumHigh.TabIndex = 7;
            this.pictureBoxThermometerMediumHigh.TabStop = false;
            this.pictureBoxThermometerMediumHigh.Visible = false;
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 500;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // pictureBoxUsageFilter
            // 
            this.pictureBoxUsageFilter.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxUsageFilter.Image")));
            this.pictureBoxUsageFilter.Location = new System.Drawing.Point(738, 8);
            this.pictureBoxUsageFilter.Name = "pictureBoxUsageFilter";
            this.pictureBoxUsageFilter.Size = new System.Drawing.Size(20, 20);
            this.pictureBoxUsageFilter.TabIndex = 6;
            this.pictureBoxUsageFilter.TabStop = false;
            // 
            // imageListUsageFilter
            // 
            this.imageListUsageFilter.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListUsageFilter.ImageStream")));
            this.imageListUsageFilter.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListUsageFilter.Images.SetKeyName(0, "usageFilterWorld.bmp");
            this.imageListUsageFilter.Images.SetKeyName(1, "usageFilterUS.bmp");
            this.imageListUsageFilter.Images.SetKeyName(2, "usageFilterNonUSUrea.bmp");
            // 
            // pictureBoxPrinterError
            // 
            this.pictureBoxPrinterError.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxPrinterError.Image")));
            this.pictureBoxPrinterError.Location = new System.Drawing.Point(710, 8);
            this.pictureBoxPrinterError.Name = "pictureBoxPrinterError";
            this.pictureBoxPrinterError.Size = new System.Drawing.Size(22, 20);
            this.pictureBoxPrinterError.TabIndex = 5;
            this.pictureBoxPrinterError.TabStop = false;
            this.pictureBoxPrinterError.Visible = false;
            // 
            // pictureBoxPrinting
            // 
            this.pictureBoxPrinting.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxPrinting.Image")));
            this.pictureBoxPrinting.Location = new System.Drawing.Point(712, 8);
            this.pictureBoxPrinting.Name = "pictureBoxPrinting";
            this.pictureBoxPrinting.Size = new System.Drawing.Size(22, 20);
            this.pictureBoxPrinting.TabIndex = 15;
            this.pictureBoxPrinting.TabStop = false;
            this.pictureBoxPrinting.Visible = false;
            // 
            // labelRevision
            // 
            this.labelRevision.Font = new System.Drawing.Font("Tahoma", 8F);
            this.labelRevision.Location = new System.Drawing.Point(758, 0);
            this.labelRevision.Name = "labelRevision";
            this.labelRevision.Size = new System.Drawing.Size(38, 32);
            this.labelRevision.TabIndex = 17;
            this.labelRevision.Text = "Flex Rev M";
            this.labelRevision.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // imageListExternalMedia
            // 
            this.imageListExternalMedia.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListExternalMedia.ImageStream")));
            this.imageListExternalMedia.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListExternalMedia.Images.SetKeyName(0, "usageFilterNonUS.bmp");
            this.imageListExternalMedia.Images.SetKeyName(1, "SD-card.bmp");
            this.imageListExternalMedia.Images.SetKeyName(2, "USB-Memory.bmp");
            this.imageListExternalMedia.Images.SetKeyName(3, "SD-card saving.bmp");
            this.imageListExternalMedia.Images.SetKeyName(4, "USB-Memory saving.bmp");
            this.imageListExternalMedia.Images.SetKeyName(5, "NetworkStore.bmp");
            this.imageListExternalMedia.Images.SetKeyName(6, "NetworkStoreSave.bmp");
            this.imageListExternalMedia.Images.SetKeyName(7, "NetworkStoreNotOnline.bmp");
            // 
            // pictureBoxExternalMedia
            // 
            this.pictureBoxExternalMedia.Location = new System.Drawing.Point(510, 8);
            this.pictureBoxExternalMedia.Name = "pictureBoxExternalMedia";
            this.pictureBoxExternalMedia.Size = new System.Drawing.Size(20, 20);
            this.pictureBoxExternalMedia.TabIndex = 3;
            this.pictureBoxExternalMedia.TabStop = false;
            // 
            // transparentPanelVials
            // 
            this.transparentPanelVials.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(192)))), ((int)(((byte)(224)))));
            this.transparentPanelVials.Controls.Add(this.vialStatus9);
            this.transparentPanelVials.Controls.Add(this.vialStatus10);
            this.transparentPanelVials.Controls.Add(this.vialStatus11);
            this.transparentPanelVials.Controls.Add(this.vialStatus12);
            this.transparentPanelVials.Controls.Add(this.vialStatus13);
            this.transparentPanelVials.Controls.Add(this.vialStatus14);
            this.transparentPanelVials.Controls.Add(this.vialStatus15);
            this.transparentPanelVials.Controls.Add(this.vialStatus16);
            this.transparentPanelVials.Controls.Add(this.vialStatus8);
            this.transparentPanelVials.Controls.Add(this.vialStatus5);
            this.transparentPanelVials.Controls.Add(this.vialStatus6);
            this.transparentPanelVials.Controls.Add(this.vialStatus7);
            this.transparentPanelVials.Controls.Add(this.vialStatus4);
            this.transparentPanelVials.Controls.Add(this.vialStatus1);
            this.transparentPanelVials.Controls.Add(this.vialStatus2);
            this.transparentPanelVials.Controls.Add(this.vialStatus3);
            this.transparentPanelVials.Enabled = false;
            this.transparentPanelVials.Frame = MILEDEX.WinCEControls.FrameType.Box;
            this.transparentPanelVials.Framed = true;
            this.transparentPanelVials.Location = new System.Drawing.Point(160, 19);
            this.transparentPanelVials.Name = "transparentPanelVials";
            this.transparentPanelVials.PenColor = System.Drawing.Color.Black;
            this.transparentPanelVials.Size = new System.Drawing.Size(170, 13);
            this.transparentPanelVials.TabIndex = 2;
            this.transparentPanelVials.Transparent = false;
            // 
            // vialStatus9
            // 
            this.vialStatus9.Active = false;
            this.vialStatus9.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(102)))));
            this.vialStatus9.BatchVial = false;
            this.vialStatus9.Blink = false;
            this.vialStatus9.Caption = "";
            this.vialStatus9.Catheter = "";
            this.vialStatus9.Location = new System.Drawing.Point(86, 1);
            this.vialStatus9.Name = "vialStatus9";
            this.vialStatus9.PatientColor = System.Drawing.Color.White;
            this.vialStatus9.Position = 0;
            this.vialStatus9.Silent = false;
            this.vialStatus9.Size = new System.Drawing.Size(10, 10);
            this.vialStatus9.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
            this.vialStatus9.TabIndex = 0;
            this.vialStatus9.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
            this.vialStatus9.VialID = "";
            this.vialStatus9.VialNr = 9;
            // 
            // vialStatus10
            // 
            this.vialStatus10.Active = false;
            this.vialStatus10.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(102)))));
            this.vialStatus10.BatchVial = false;
            this.vialStatus10.Blink = false;
            this.vialStatus10.Caption = "";
            this.vialStatus10.Catheter = "";
            this.vialStatus10.Location = new System.Drawing.Point(96, 1);
            this.vialStatus10.Name = "vialStatus10";
            this.vialStatus10.PatientColor = System.Drawing.Color.White;
            this.vialStatus10.Position = 0;
            this.vialStatus10.Silent = false;
            this.vialStatus10.Size = new System.Drawing.Size(10, 10);
            this.vialStatus10.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
            this.vialStatus10.TabIndex = 1;
            this.vialStatus10.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
            this.vialStatus10.VialID = "";
            this.vialStatus10.VialNr = 10;
            // 
            // vialStatus11
            // 
            this.vialStatus11.Active = false;
            this.vialStatus11.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(102)))));
            this.vialStatus11.BatchVial = false;
            this.vialStatus11.Blink = false;
            this.vialStatus11.Caption = "";
            this.vialStatus11.Catheter = "";
            this.vialStatus11.Location = new System.Drawing.Point(106, 1);
            this.vialStatus11.Name = "vialStatus11";
            this.vialStatus11.PatientColor = System.Drawing.Color.White;
            this.vialStatus11.Position = 0;
            this.vialStatus11.Silent = false;
            this.vialStatus11.Size = new System.Drawing.Size(10, 10);
            this.vialStatus11.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
            this.vialStatus11.TabIndex = 2;
            this.vialStatus11.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
            this.vialStatus11.VialID = "";
            this.vialStatus11.VialNr = 11;
            // 
            // vialStatus12
            // 
            this.vialStatus12.Active = false;
            this.vialStatus12.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(102)))));
            this.vialStatus12.BatchVial = false;
            this.vialStatus12.Blink = false;
            this.vialStatus12.Caption = "";
            this.vialStatus12.Catheter = "";
            this.vialStatus12.Location = new System.Drawing.Point(116, 1);
            this.vialStatus12.Name = "vialStatus12";
            this.vialStatus12.PatientColor = System.Drawing.Color.White;
            this.vialStatus12.Position = 0;
            this.vialStatus12.Silent = false;
            this.vialStatus12.Size = new System.Drawing.Size(10, 10);
            this.vialStatus12.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
            this.vialStatus12.TabIndex = 3;
            this.vialStatus12.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
            this.vialStatus12.VialID = "";
            this.vialStatus12.VialNr = 12;
            // 
            // vialStatus13
            // 
            this.vialStatus13.Active = false;
            this.vialStatus13.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(102)))));
            this.vialStatus13.BatchVial = false;
            this.vialStatus13.Blink = false;
            this.vialStatus13.Caption = "";
            this.vialStatus13.Catheter = "";
            this.vialStatus13.Location = new System.Drawing.Point(128, 1);
            this.vialStatus13.Name = "vialStatus13";
            this.vialStatus13.PatientColor = System.Drawing.Color.White;
            this.vialStatus13.Position = 0;
            this.vialStatus13.Silent = false;
            this.vialStatus13.Size = new System.Drawing.Size(10, 10);
            this.vialStatus13.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
            this.vialStatus13.TabIndex = 4;
            this.vialStatus13.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
            this.vialStatus13.VialID = "";
            this.vialStatus13.VialNr = 13;
            // 
            // vialStatus14
            // 
            this.vialStatus14.Active = false;
            this.vialStatus14.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(102)))));
            this.vialStatus14.BatchVial = false;
            this.vialStatus14.Blink = false;
            this.vialStatus14.Caption = "";
            this.vialStatus14.Catheter = "";
            this.vialStatus14.Location = new System.Drawing.Point(138, 1);
            this.vialStatus14.Name = "vialStatus14";
            this.vialStatus14.PatientColor = System.Drawing.Color.White;
            this.vialStatus14.Position = 0;
            this.vialStatus14.Silent = false;
            this.vialStatus14.Size = new System.Drawing.Size(10, 10);
            this.vialStatus14.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
            this.vialStatus14.TabIndex = 5;
            this.vialStatus14.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
            this.vialStatus14.VialID = "";
            this.vialStatus14.VialNr = 14;
            // 
            // vialStatus15
            // 
            this.vialStatus15.Active = false;
            this.vialStatus15.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(102)))));
            this.vialStatus15.BatchVial = false;
            this.vialStatus15.Blink = false;
            this.vialStatus15.Caption = "";
            this.vialStatus15.Catheter = "";
            this.vialStatus15.Location = new System.Drawing.Point(148, 1);
            this.vialStatus15.Name = "vialStatus15";
            this.vialStatus15.PatientColor = System.Drawing.Color.White;
            this.vialStatus15.Position = 0;
            this.vialStatus15.Silent = false;
            this.vialStatus15.Size = new System.Drawing.Size(10, 10);
            this.vialStatus15.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
            this.vialStatus15.TabIndex = 6;
            this.vialStatus15.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
            this.vialStatus15.VialID = "";
            this.vialStatus15.VialNr = 15;
            // 
            // vialStatus16
            // 
            this.vialStatus16.Active = false;
            this.vialStatus16.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(102)))));
            this.vialStatus16.BatchVial = false;
            this.vialStatus16.Blink = false;
            this.vialStatus16.Caption = "";
            this.vialStatus16.Catheter = "";
            this.vialStatus16.Location = new System.Drawing.Point(158, 1);
            this.vialStatus16.Name = "vialStatus16";
            this.vialStatus16.PatientColor = System.Drawing.Color.White;
            this.vialStatus16.Position = 0;
            this.vialStatus16.Silent = false;
            this.vialStatus16.Size = new System.Drawing.Size(10, 10);
            this.vialStatus16.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
            this.vialStatus16.TabIndex = 7;
            this.vialStatus16.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
            this.vialStatus16.VialID = "";
            this.vialStatus16.VialNr = 16;
            // 
            // vialStatus8
            // 
            this.vialStatus8.Active = false;
            this.vialStatus8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(102)))));
            this.vialStatus8.BatchVial = false;
            this.vialStatus8.Blink = false;
            this.vialStatus8.Caption = "";
            this.vialStatus8.Catheter = "";
            this.vialStatus8.Location = new System.Drawing.Point(74, 1);
            this.vialStatus8.Name = "vialStatus8";
            this.vialStatus8.PatientColor = System.Drawing.Color.White;
            this.vialStatus8.Position = 0;
            this.vialStatus8.Silent = false;
            this.vialStatus8.Size = new System.Drawing.Size(10, 10);
            this.vialStatus8.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
            this.vialStatus8.TabIndex = 8;
            this.vialStatus8.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
            this.vialStatus8.VialID = "";
            this.vialStatus8.VialNr = 8;
            // 
            // vialStatus5
            // 
            this.vialStatus5.Active = false;
            this.vialStatus5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(102)))));
            this.vialStatus5.BatchVial = false;
            this.vialStatus5.Blink = false;
            this.vialStatus5.Caption = "";
            this.vialStatus5.Catheter = "";
            this.vialStatus5.Location = new System.Drawing.Point(44, 1);
            this.vialStatus5.Name = "vialStatus5";
            this.vialStatus5.PatientColor = System.Drawing.Color.White;
            this.vialStatus5.Position = 0;
            this.vialStatus5.Silent = false;
            this.vialStatus5.Size = new System.Drawing.Size(10, 10);
            this.vialStatus5.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
            this.vialStatus5.TabIndex = 9;
            this.vialStatus5.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
            this.vialStatus5.VialID = "";
            this.vialStatus5.VialNr = 5;
            // 
            // vialStatus6
            // 
            this.vialStatus6.Active = false;
            this.vialStatus6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(102)))));
            this.vialStatus6.BatchVial = false;
            this.vialStatus6.Blink = false;
            this.vialStatus6.Caption = "";
            this.vialStatus6.Catheter = "";
            this.vialStatus6.Location = new System.Drawing.Point(54, 1);
            this.vialStatus6.Name = "vialStatus6";
            this.vialStatus6.PatientColor = System.Drawing.Color.White;
            this.vialStatus6.Position = 0;
            this.vialStatus6.Silent = false;
            this.vialStatus6.Size = new System.Drawing.Size(10, 10);
            this.vialStatus6.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
            this.vialStatus6.TabIndex = 10;
            this.vialStatus6.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
            this.vialStatus6.VialID = "";
            this.vialStatus6.VialNr = 6;
            // 
            // vialStatus7
            // 
            this.vialStatus7.Active = false;
            this.vialStatus7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(102)))));
            this.vialStatus7.BatchVial = false;
            this.vialStatus7.Blink = false;
            this.vialStatus7.Caption = "";
            this.vialStatus7.Catheter = "";
            this.vialStatus7.Location = new System.Drawing.Point(64, 1);
            this.vialStatus7.Name = "vialStatus7";
            this.vialStatus7.PatientColor = System.Drawing.Color.White;
            this.vialStatus7.Position = 0;
            this.vialStatus7.Silent = false;
            this.vialStatus7.Size = new System.Drawing.Size(10, 10);
            this.vialStatus7.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
            this.vialStatus7.TabIndex = 11;
            this.vialStatus7.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
            this.vialStatus7.VialID = "";
            this.vialStatus7.VialNr = 7;
            // 
            // vialStatus4
            // 
            this.vialStatus4.Active = false;
            this.vialStatus4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(102)))));
            this.vialStatus4.BatchVial = false;
            this.vialStatus4.Blink = false;
            this.vialStatus4.Caption = "";
            this.vialStatus4.Catheter = "";
            this.vialStatus4.Location = new System.Drawing.Point(32, 1);
            this.vialStatus4.Name = "vialStatus4";
            this.vialStatus4.PatientColor = System.Drawing.Color.White;
            this.vialStatus4.Position = 0;
            this.vialStatus4.Silent = false;
            this.vialStatus4.Size = new System.Drawing.Size(10, 10);
            this.vialStatus4.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
            this.vialStatus4.TabIndex = 12;
            this.vialStatus4.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
            this.vialStatus4.VialID = "";
            this.vialStatus4.VialNr = 4;
            // 
            // vialStatus1
            // 
            this.vialStatus1.Active = false;
            this.vialStatus1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(102)))));
            this.vialStatus1.BatchVial = false;
            this.vialStatus1.Blink = false;
            this.vialStatus1.Caption = "";
            this.vialStatus1.Catheter = "";
            this.vialStatus1.Location = new System.Drawing.Point(2, 1);
            this.vialStatus1.Name = "vialStatus1";
            this.vialStatus1.PatientColor = System.Drawing.Color.White;
            this.vialStatus1.Position = 0;
            this.vialStatus1.Silent = false;
            this.vialStatus1.Size = new System.Drawing.Size(10, 10);
            this.vialStatus1.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
            this.vialStatus1.TabIndex = 13;
            this.vialStatus1.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
            this.vialStatus1.VialID = "";
            this.vialStatus1.VialNr = 1;
            // 
            // vialStatus2
            // 
            this.vialStatus2.Active = false;
            this.vialStatus2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(102)))));
            this.vialStatus2.BatchVial = false;
            this.vialStatus2.Blink = false;
            this.vialStatus2.Caption = "";
            this.vialStatus2.Catheter = "";
            this.vialStatus2.Location = new System.Drawing.Point(12, 1);
            this.vialStatus2.Name = "vialStatus2";
            this.vialStatus2.PatientColor = System.Drawing.Color.White;
            this.vialStatus2.Position = 0;
            this.vialStatus2.Silent = false;
            this.vialStatus2.Size = new System.Drawing.Size(10, 10);
            this.vialStatus2.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
            this.vialStatus2.TabIndex = 14;
            this.vialStatus2.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
            this.vialStatus2.VialID = "";
            this.vialStatus2.VialNr = 2;
            // 
            // vialStatus3
            // 
            this.vialStatus3.Active = false;
            this.vialStatus3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(102)))));
            this.vialStatus3.BatchVial = false;
            this.vialStatus3.Blink = false;
            this.vialStatus3.Caption = "";
            this.vialStatus3.Catheter = "";
            this.vialStatus3.Location = new System.Drawing.Point(22, 1);
            this.vialStatus3.Name = "vialStatus3";
            this.vialStatus3.PatientColor = System.Drawing.Color.White;
            this.vialStatus3.Position = 0;
            this.vialStatus3.Silent = false;
            this.vialStatus3.Size = new System.Drawing.Size(10, 10);
            this.vialStatus3.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
            this.vialStatus3.TabIndex = 15;
            this.vialStatus3.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
            this.vialStatus3.VialID = "";
            this.vialStatus3.VialNr = 3;
            // 
            // transparentPanelReagentIndicators
            // 
            this.transparentPanelReagentIndicators.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(192)))), ((int)(((byte)(224)))));
            this.transparentPanelReagentIndicators.Controls.Add(this.reagentVialStatus1);
            this.transparentPanelReagentIndicators.Controls.Add(this.reagentVialStatus2);
            this.transparentPanelReagentIndicators.Controls.Add(this.reagentVialStatus3);
            this.transparentPanelReagentIndicators.Controls.Add(this.reagentVialStatus4);
            this.transparentPanelReagentIndicators.Controls.Add(this.reagentVialStatus5);
            this.transparentPanelReagentIndicators.Controls.Add(this.reagentVialStatus6);
            this.transparentPanelReagentIndicators.Controls.Add(this.reagentVialStatus7);
            this.transparentPanelReagentIndicators.Controls.Add(this.reagentVialStatus8);
            this.transparentPanelReagentIndicators.Frame = MILEDEX.WinCEControls.FrameType.Box;
            this.transparentPanelReagentIndicators.Framed = true;
            this.transparentPanelReagentIndicators.Location = new System.Drawing.Point(160, 0);
            this.transparentPanelReagentIndicators.Name = "transparentPanelReagentIndicators";
            this.transparentPanelReagentIndicators.PenColor = System.Drawing.Color.Black;
            this.transparentPanelReagentIndicators.Size = new System.Drawing.Size(170, 20);
            this.transparentPanelReagentIndicators.TabIndex = 1;
            this.transparentPanelReagentIndicators.Transparent = false;
            // 
            // reagentVialStatus1
            // 
            this.reagentVialStatus1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(192)))), ((int)(((byte)(224)))));
            this.reagentVialStatus1.Blink = false;
            this.reagentVialStatus1.LinearityInterval = MILEDEX.WinCEControls.LinearityIntervalEnum.NotDisplayed;
            this.reagentVialStatus1.Location = new System.Drawing.Point(1, 1);
            this.reagentVialStatus1.Name = "reagentVialStatus1";
            this.reagentVialStatus1.Position = 1;
            this.reagentVialStatus1.ReagentType = MILEDEX.WinCEControls.EnumReagentType.Unknown;
            this.reagentVialStatus1.Remaining = MILEDEX.WinCEControls.RemainingReagentEnum.Full;
            this.reagentVialStatus1.Silent = true;
            this.reagentVialStatus1.Size = new System.Drawing.Size(18, 18);
            this.reagentVialStatus1.Status = MILEDEX.WinCEControls.ReagentStatus.Inactive;
            this.reagentVialStatus1.TabIndex = 0;
            // 
            // reagentVialStatus2
            // 
            this.reagentVialStatus2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(192)))), ((int)(((byte)(224)))));
            this.reagentVialStatus2.Blink = false;
            this.reagentVialStatus2.LinearityInterval = MILEDEX.WinCEControls.LinearityIntervalEnum.NotDisplayed;
            this.reagentVialStatus2.Location = new System.Drawing.Point(21, 1);
            this.reagentVialStatus2.Name = "reagentVialStatus2";
            this.reagentVialStatus2.Position = 2;
            this.reagentVialStatus2.ReagentType = MILEDEX.WinCEControls.EnumReagentType.Unknown;
            this.reagentVialStatus2.Remaining = MILEDEX.WinCEControls.RemainingReagentEnum.Full;
            this.reagentVialStatus2.Silent = true;
            this.reagentVialStatus2.Size = new System.Drawing.Size(18, 18);
            this.reagentVialStatus2.Status = MILEDEX.WinCEControls.ReagentStatus.Inactive;
            this.reagentVialStatus2.TabIndex = 1;
            // 
            // reagentVialStatus3
            // 
            this.reagentVialStatus3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(192)))), ((int)(((byte)(224)))));
            this.reagentVialStatus3.Blink = false;
            this.reagentVialStatus3.LinearityInterval = MILEDEX.WinCEControls.LinearityIntervalEnum.NotDisplayed;
            this.reagentVialStatus3.Location = new System.Drawing.Point(41, 1);
            this.reagentVialStatus3.Name = "reagentVialStatus3";
            this.reagentVialStatus3.Position = 3;
            this.reagentVialStatus3.ReagentType = MILEDEX.WinCEControls.EnumReagentType.Unknown;
            this.reagentVialStatus3.Remaining = MILEDEX.WinCEControls.RemainingReagentEnum.Full;
            this.reagentVialStatus3.Silent = true;
            this.reagentVialStatus3.Size = new System.Drawing.Size(18, 18);
            this.reagentVialStatus3.Status = MILEDEX.WinCEControls.ReagentStatus.Inactive;
            this.reagentVialStatus3.TabIndex = 2;
            // 
            // reagentVialStatus4
            // 
            this.reagentVialStatus4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(192)))), ((int)(((byte)(224)))));
            this.reagentVialStatus4.Blink = false;
            this.reagentVialStatus4.LinearityInterval = MILEDEX.WinCEControls.LinearityIntervalEnum.NotDisplayed;
            this.reagentVialStatus4.Location = new System.Drawing.Point(61, 1);
            this.reagentVialStatus4.Name = "reagentVialStatus4";
            this.reagentVialStatus4.Position = 4;
            this.reagentVialStatus4.ReagentType = MILEDEX.WinCEControls.EnumReagentType.Unknown;
            this.reagentVialStatus4.Remaining = MILEDEX.WinCEControls.RemainingReagentEnum.Full;
            this.reagentVialStatus4.Silent = true;
            this.reagentVialStatus4.Size = new System.Drawing.Size(18, 18);
            this.reagentVialStatus4.Status = MILEDEX.WinCEControls.ReagentStatus.Inactive;
            this.reagentVialStatus4.TabIndex = 3;
            // 
            // reagentVialStatus5
            // 
            this.reagentVialStatus5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(192)))), ((int)(((byte)(224)))));
            this.reagentVialStatus5.Blink = false;
            this.reagentVialStatus5.LinearityInterval = MILEDEX.WinCEControls.LinearityIntervalEnum.NotDisplayed;
            this.reagentVialStatus5.Location = new System.Drawing.Point(81, 1);
            this.reagentVialStatus5.Name = "reagentVialStatus5";
            this.reagentVialStatus5.Position = 5;
            this.reagentVialStatus5.ReagentType = MILEDEX.WinCEControls.EnumReagentType.Unknown;
            this.reagentVialStatus5.Remaining = MILEDEX.WinCEControls.RemainingReagentEnum.Full;
            this.reagentVialStatus5.Silent = true;
            this.reagentVialStatus5.Size = new System.Drawing.Size(18, 18);
            this.reagentVialStatus5.Status = MILEDEX.WinCEControls.ReagentStatus.Inactive;
            this.reagentVialStatus5.TabIndex = 4;
            // 
            // reagentVialStatus6
            // 
            this.reagentVialStatus6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(192)))), ((int)(((byte)(224)))));
            this.reagentVialStatus6.Blink = false;
            this.reagentVialStatus6.LinearityInterval = MILEDEX.WinCEControls.LinearityIntervalEnum.NotDisplayed;
            this.reagentVialStatus6.Location = new System.Drawing.Point(101, 1);
            this.reagentVialStatus6.Name = "reagentVialStatus6";
            this.reagentVialStatus6.Position = 6;
            this.reagentVialStatus6.ReagentType = MILEDEX.WinCEControls.EnumReagentType.Unknown;
            this.reagentVialStatus6.Remaining = MILEDEX.WinCEControls.RemainingReagentEnum.Full;
            this.reagentVialStatus6.Silent = true;
            this.reagentVialStatus6.Size = new System.Drawing.Size(18, 18);
            this.reagentVialStatus6.Status = MILEDEX.WinCEControls.ReagentStatus.Inactive;
            this.reagentVialStatus6.TabIndex = 5;
            // 
            // reagentVialStatus7
            // 
            this.reagentVialStatus7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(192)))), ((int)(((byte)(224)))));
            this.reagentVialStatus7.Blink = false;
            this.reagentVialStatus7.LinearityInterval = MILEDEX.WinCEControls.LinearityIntervalEnum.NotDisplayed;
            this.reagentVialStatus7.Location = new System.Drawing.Point(129, 1);
            this.reagentVialStatus7.Name = "reagentVialStatus7";
            this.reagentVialStatus7.Position = 7;
            this.reagentVialStatus7.ReagentType = MILEDEX.WinCEControls.EnumReagentType.Unknown;
            this.reagentVialStatus7.Remaining = MILEDEX.WinCEControls.RemainingReagentEnum.Full;
            this.reagentVialStatus7.Silent = true;
            this.reagentVialStatus7.Size = new System.Drawing.Size(18, 18);
            this.reagentVialStatus7.Status = MILEDEX.WinCEControls.ReagentStatus.Inactive;
            this.reagentVialStatus7.TabIndex = 6;
            // 
            // reagentVialStatus8
            // 
            this.reagentVialStatus8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(192)))), ((int)(((byte)(224)))));
            this.reagentVialStatus8.Blink = false;
            this.reagentVialStatus8.LinearityInterval = MILEDEX.WinCEControls.LinearityIntervalEnum.NotDisplayed;
            this.reagentVialStatus8.Location = new System.Drawing.Point(149, 1);
            this.reagentVialStatus8.Name = "reagentVialStatus8";
            this.reagentVialStatus8.Position = 8;
            this.reagentVialStatus8.ReagentType = MILEDEX.WinCEControls.EnumReagentType.Unknown;
            this.reagentVialStatus8.Remaining = MILEDEX.WinCEControls.RemainingReagentEnum.Full;
            this.reagentVialStatus8.Silent = true;
            this.reagentVialStatus8.Size = new System.Drawing.Size(18, 18);
            this.reagentVialStatus8.Status = MILEDEX.WinCEControls.ReagentStatus.Inactive;
            this.reagentVialStatus8.TabIndex = 7;
            // 
            // transparentLabelDateTime
            // 
            this.transparentLabelDateTime.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(192)))), ((int)(((byte)(224)))));
            this.transparentLabelDateTime.Blink = 0;
            this.transparentLabelDateTime.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold);
            this.transparentLabelDateTime.FrameColor = System.Drawing.Color.Black;
            this.transparentLabelDateTime.Framed = true;
            this.transparentLabelDateTime.Location = new System.Drawing.Point(335, 7);
            this.transparentLabelDateTime.Name = "transparentLabelDateTime";
            this.transparentLabelDateTime.Size = new System.Drawing.Size(166, 20);
            this.transparentLabelDateTime.TabIndex = 0;
            this.transparentLabelDateTime.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.transparentLabelDateTime.Transparent = false;
            // 
            // FormStatusBar
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(192)))), ((int)(((byte)(224)))));
            this.ClientSize = new System.Drawing.Size(800, 32);
            this.ControlBox = false;
            this.Controls.Add(this.transparentLabelDateTime);
            this.Controls.Add(this.transparentPanelReagentIndicators);
            this.Controls.Add(this.transparentPanelVials);
            this.Controls.Add(this.pictureBoxExternalMedia);
            this.Controls.Add(this.pictureBoxDialogIndicator);
            this.Controls.Add(this.pictureBoxPrinterError);
            this.Controls.Add(this.pictureBoxUsageFilter);
            this.Controls.Add(this.pictureBoxThermometerMediumHigh);
            this.Controls.Add(this.pictureBoxThermometerTooHigh);
            this.Controls.Add(this.pictureBoxThermometerHigh);
            this.Controls.Add(this.pictureBoxThermometerMediumLow);
            this.Controls.Add(this.pictureBoxWashBinMissing);
            this.Controls.Add(this.labelTemperature);
            this.Controls.Add(this.pictureBoxUrgentServiceNeeded);
            this.Controls.Add(this.pictureBoxServiceNeeded);
            this.Controls.Add(this.pictureBoxPrinting);
            this.Controls.Add(this.pictureBoxCurrentOperation);
            this.Controls.Add(this.labelRevision);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Location = new System.Drawing.Point(0, 568);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormStatusBar";
            this.Text = "FormStatusBar";
            this.Load += new System.EventHandler(this.FormStatus_Load);
            this.LocationChanged += new System.EventHandler(this.FormStatusBar_LocationChanged);
            this.SizeChanged += new System.EventHandler(this.FormStatusBar_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxUrgentServiceNeeded)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxServiceNeeded)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCurrentOperation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDialogIndicator)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWashBinMissing)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxThermometerMediumLow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxThermometerHigh)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxThermometerTooHigh)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxThermometerMediumHigh)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxUsageFilter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPrinterError)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPrinting)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxExternalMedia)).EndInit();
            this.transparentPanelVials.ResumeLayout(false);
            this.transparentPanelReagentIndicators.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
