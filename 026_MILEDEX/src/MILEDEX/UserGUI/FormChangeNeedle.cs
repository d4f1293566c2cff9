/*
 * Runs a dialog that guides a needle (cannula) change through the view controller on formInitial.
 * Open records the current reagent set code and starts ChangeNeedle(true). Outside code calls
 * RacksAreOut to enable Done, and RacksAreIn to close the form. Done and Cancel both pass the
 * stored rackCode back to the controller. SetPhase is the single place that sets button enabling
 * and switches between the instruction panel and the please-wait label. References to this form
 * are stored on formInitial and cleared again by DoClose and the Closing handler.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using MILEDEX.WinCEControls;
using Microsoft.Win32;
using MILEDEX.Common;
namespace MILEDEX.UserGUI
{
    public class FormChangeNeedle : FormWithTryAction, IForscusForms
	{
		private MILEDEX.WinCEControls.TransparentLabel transparentLabelHeading;
		private MILEDEX.WinCEControls.TransparentLabel transparentLabel1;
		private MILEDEX.WinCEControls.TransparentLabel transparentLabel2;
		private MILEDEX.WinCEControls.TransparentLabel transparentLabel3;
		private MILEDEX.WinCEControls.TransparentLabel transparentLabel4;
		private MILEDEX.WinCEControls.ColoredButton coloredButtonOpen;
		private MILEDEX.WinCEControls.ColoredButton coloredButtonDone;
		private MILEDEX.WinCEControls.TransparentLabel transparentLabel5;
		private MILEDEX.WinCEControls.ColoredButton coloredButtonCancel;
		private MILEDEX.WinCEControls.TransparentLabel transparentLabelPleaseWait;
		private System.Windows.Forms.Panel panelTexts;
		private FormInitial formInitial = null;

		/// <summary>
		/// Each phase is a UI state applied by SetPhase, numbered in the order the change normally
		/// passes through them.
		/// </summary>
		private enum Phases : int
		{
			phaseBeforeOpen=0,
			phaseAfterOpen=1,
			phaseRacksAreOut=2,
			phaseAfterDone=3,
			phaseRacksAreIn=4
		};
		private MILEDEX.WinCEControls.TransparentLabel transparentLabelRemoveUpperLid;
		private MILEDEX.WinCEControls.TransparentLabel transparentLabel6;
		private System.Windows.Forms.PictureBox pictureBoxUpperLid;
		private System.Windows.Forms.PictureBox pictureBoxRemoveNeedle;
		private MILEDEX.WinCEControls.TransparentPanel transparentPanel1;
		private MILEDEX.WinCEControls.TransparentPanel transparentPanel2;
		private MILEDEX.WinCEControls.TransparentPanel transparentPanel3;
		private System.Windows.Forms.PictureBox pictureBoxMountNeedle;
		private System.Windows.Forms.PictureBox pictureBoxLarge;
		private MILEDEX.WinCEControls.ColoredButton coloredButtonClose;

		/// <summary>
		/// Each Large value is its small value plus MountNeedle (3), so UpperLidLarge is 1 + 3 = 4,
		/// RemoveNeedleLarge is 5 and MountNeedleLarge is 6. Subtracting 3 from a Large value gives
		/// its small counterpart.
		/// </summary>
		private enum ViewPicture : int
		{
			AllSmall=0, 
			UpperLid=1, 
			RemoveNeedle=2, 
			MountNeedle=3,
			UpperLidLarge=UpperLid + MountNeedle,
			RemoveNeedleLarge=RemoveNeedle + MountNeedle,
			MountNeedleLarge=MountNeedle + MountNeedle
		}
		private MILEDEX.WinCEControls.TransparentLabel labelClick;
		private MILEDEX.WinCEControls.TransparentPanel tpUpperLid;
		private MILEDEX.WinCEControls.TransparentLabel transparentLabel7;
		private MILEDEX.WinCEControls.TransparentLabel transparentLabel8;
		private MILEDEX.WinCEControls.TransparentPanel tpOldCannula;
		private MILEDEX.WinCEControls.TransparentPanel tpNewCannula;
		/// <summary>
		/// Set only by ReOpen(true) and then reused by Done and Cancel, so it is null until Open
		/// has been pressed at least once.
		/// </summary>
		private	string rackCode ;

        /// <summary>
        /// Besides building the controls, the constructor disables the reagent and vial indicators;
        /// the Closing handler turns them back on.
        /// </summary>
        public FormChangeNeedle(FormInitial f)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            InitialLocation = CommonConstants.DialogLocation;
            // Current form to inital form data:
            formInitial = f;
            // Set standard attributes:
            formInitial.SetFormAttributes(this, 507);
            // Disable indicators (no freaed reagents while operating needle):
            formInitial.formStatus.EnableReagentAndVialIndicators(false);
            // Change header and dialog text for screw type cannula:
            if (formInitial.CannulaTypeIsScrew())
            {
                // For a screw-type cannula the remove and mount texts are replaced from the
                // localized resources, and the pictures are then swapped.
                transparentLabel2.Text = formInitial.LocRM.GetString("strRemoveCannulaScrew");
                transparentLabel4.Text = formInitial.LocRM.GetString("strMountCannulaScrew");
                // Load large images for screw-cannula from resource:
                try
                {
                    Assembly myAssembly = Assembly.GetExecutingAssembly();
                    Stream imageStream;
                    // If a resource stream is not found, the designer image stays in place, and
                    // any exception while loading is swallowed so the dialog still opens.
                    imageStream = myAssembly.GetManifestResourceStream("UserGUI.Remove needle Screw.jpg");
                    if (imageStream != null)
                    {
                        Bitmap bm = new Bitmap(imageStream);
                        pictureBoxRemoveNeedle.Image = bm;
                    }
                    imageStream = myAssembly.GetManifestResourceStream("UserGUI.mount needle Screw.jpg");
                    if (imageStream != null)
                    {
                        Bitmap bm = new Bitmap(imageStream);
                        pictureBoxMountNeedle.Image = bm;
                    }
                }
                catch { }
            }
            // Runs for both cannula types, appending the cannula reference in parentheses after
            // the designer or localized text.
            transparentLabel3.Text += " (" + formInitial.GetCannulaRef() + ")";
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormChangeNeedle));
			this.transparentLabelHeading = new MILEDEX.WinCEControls.TransparentLabel();
			this.transparentLabel1 = new MILEDEX.WinCEControls.TransparentLabel();
			this.transparentLabel2 = new MILEDEX.WinCEControls.TransparentLabel();
			this.transparentLabel3 = new MILEDEX.WinCEControls.TransparentLabel();
			this.transparentLabel4 = new MILEDEX.WinCEControls.TransparentLabel();
			this.transparentLabel5 = new MILEDEX.WinCEControls.TransparentLabel();
			this.coloredButtonOpen = new MILEDEX.WinCEControls.ColoredButton();
			this.coloredButtonDone = new MILEDEX.WinCEControls.ColoredButton();
			this.coloredButtonClose = new MILEDEX.WinCEControls.ColoredButton();
			this.coloredButtonCancel = new MILEDEX.WinCEControls.ColoredButton();
			this.transparentLabelPleaseWait = new MILEDEX.WinCEControls.TransparentLabel();
			this.panelTexts = new System.Windows.Forms.Panel();
			this.tpOldCannula = new MILEDEX.WinCEControls.TransparentPanel();
			this.pictureBoxRemoveNeedle = new System.Windows.Forms.PictureBox();
			this.tpNewCannula = new MILEDEX.WinCEControls.TransparentPanel();
			this.pictureBoxMountNeedle = new System.Windows.Forms.PictureBox();
			this.transparentPanel2 = new MILEDEX.WinCEControls.TransparentPanel();
			this.tpUpperLid = new MILEDEX.WinCEControls.TransparentPanel();
			this.pictureBoxUpperLid = new System.Windows.Forms.PictureBox();
			this.transparentPanel3 = new MILEDEX.WinCEControls.TransparentPanel();
			this.transparentPanel1 = new MILEDEX.WinCEControls.TransparentPanel();
			this.transparentLabel8 = new MILEDEX.WinCEControls.TransparentLabel();
			this.labelClick = new MILEDEX.WinCEControls.TransparentLabel();
			this.transparentLabel6 = new MILEDEX.WinCEControls.TransparentLabel();
			this.transparentLabelRemoveUpperLid = new MILEDEX.WinCEControls.TransparentLabel();
			this.pictureBoxLarge = new System.Windows.Forms.PictureBox();
			this.transparentLabel7 = new MILEDEX.WinCEControls.TransparentLabel();
			this.panelTexts.SuspendLayout();
			this.tpOldCannula.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxRemoveNeedle)).BeginInit();
			this.tpNewCannula.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxMountNeedle)).BeginInit();
			this.tpUpperLid.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxUpperLid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxLarge)).BeginInit();
			this.SuspendLayout();
			// 
			// transparentLabelHeading
			// 
			this.transparentLabelHeading.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(221)), ((System.Byte)(221)), ((System.Byte)(221)));
			this.transparentLabelHeading.Blink = 0;
			resources.ApplyResources(this.transparentLabelHeading, "transparentLabelHeading");
			this.transparentLabelHeading.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			this.transparentLabelHeading.FrameColor = System.Drawing.Color.Black;
			this.transparentLabelHeading.Framed = false;
			this.transparentLabelHeading.Name = "transparentLabelHeading";
			this.transparentLabelHeading.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.transparentLabelHeading.Transparent = false;
			this.transparentLabelHeading.Click += new System.EventHandler(this.pictureBoxLarge_Click);
			// 
			// transparentLabel1
			// 
			this.transparentLabel1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(248)), ((System.Byte)(248)), ((System.Byte)(248)));
			this.transparentLabel1.Blink = 0;
			resources.ApplyResources(this.transparentLabel1, "transparentLabel1");
			this.transparentLabel1.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			this.transparentLabel1.FrameColor = System.Drawing.Color.Black;
			this.transparentLabel1.Framed = false;
			this.transparentLabel1.Name = "transparentLabel1";
			this.transparentLabel1.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.transparentLabel1.Transparent = false;
			// 
			// transparentLabel2
			// 
			this.transparentLabel2.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(248)), ((System.Byte)(248)), ((System.Byte)(248)));
			this.transparentLabel2.Blink = 0;
			resources.ApplyResources(this.transparentLabel2, "transparentLabel2");
			this.transparentLabel2.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			this.transparentLabel2.FrameColor = System.Drawing.Color.Black;
			this.transparentLabel2.Framed = false;
			this.transparentLabel2.Name = "transparentLabel2";
			this.transparentLabel2.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.transparentLabel2.Transparent = false;
			// 
			// transparentLabel3
			// 
			this.transparentLabel3.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(248)), ((System.Byte)(248)), ((System.Byte)(248)));
			this.transparentLabel3.Blink = 0;
			resources.ApplyResources(this.transparentLabel3, "transparentLabel3");
			this.transparentLabel3.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			this.transparentLabel3.FrameColor = System.Drawing.Color.Black;
			this.transparentLabel3.Framed = false;
			this.transparentLabel3.Name = "transparentLabel3";
			this.transparentLabel3.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.transparentLabel3.Transparent = false;
			// 
			// transparentLabel4
			// 
			this.transparentLabel4.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(248)), ((System.Byte)(248)), ((System.Byte)(248)));
			this.transparentLabel4.Blink = 0;
			resources.ApplyResources(this.transparentLabel4, "transparentLabel4");
			this.transparentLabel4.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			this.transparentLabel4.FrameColor = System.Drawing.Color.Black;
			this.transparentLabel4.Framed = false;
			this.transparentLabel4.Name = "transparentLabel4";
			this.transparentLabel4.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.transparentLabel4.Transparent = false;
			// 
			// transparentLabel5
			// 
			this.transparentLabel5.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(248)), ((System.Byte)(248)), ((System.Byte)(248)));
			this.transparentLabel5.Blink = 0;
			resources.ApplyResources(this.transparentLabel5, "transparentLabel5");
			this.transparentLabel5.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			this.transparentLabel5.FrameColor = System.Drawing.Color.Black;
			this.transparentLabel5.Framed = false;
			this.transparentLabel5.Name = "transparentLabel5";
			this.transparentLabel5.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.transparentLabel5.Transparent = false;
			// 
			// coloredButtonOpen
			// 
			this.coloredButtonOpen.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(204)), ((System.Byte)(153)));
			this.coloredButtonOpen.BackColorControl = null;
			this.coloredButtonOpen.Blink = 0;
			this.coloredButtonOpen.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			resources.ApplyResources(this.coloredButtonOpen, "coloredButtonOpen");
			this.coloredButtonOpen.LastControl = null;
			this.coloredButtonOpen.MultipleLines = false;
			this.coloredButtonOpen.Name = "coloredButtonOpen";
			this.coloredButtonOpen.NextControl = this.coloredButtonDone;
			this.coloredButtonOpen.NormalImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonOpen.NormalImage")));
			this.coloredButtonOpen.PressedImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonOpen.PressedImage")));
			this.coloredButtonOpen.RepeatKey = false;
			this.coloredButtonOpen.Transparent = true;
			this.coloredButtonOpen.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.coloredButtonOpen.Click += new System.EventHandler(this.coloredButtonOpen_Click);
			// 
			// coloredButtonDone
			// 
			this.coloredButtonDone.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(204)), ((System.Byte)(153)));
			this.coloredButtonDone.BackColorControl = null;
			this.coloredButtonDone.Blink = 0;
			this.coloredButtonDone.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			resources.ApplyResources(this.coloredButtonDone, "coloredButtonDone");
			this.coloredButtonDone.LastControl = null;
			this.coloredButtonDone.MultipleLines = false;
			this.coloredButtonDone.Name = "coloredButtonDone";
			this.coloredButtonDone.NextControl = this.coloredButtonClose;
			this.coloredButtonDone.NormalImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonDone.NormalImage")));
			this.coloredButtonDone.PressedImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonDone.PressedImage")));
			this.coloredButtonDone.RepeatKey = false;
			this.coloredButtonDone.Transparent = true;
			this.coloredButtonDone.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.coloredButtonDone.Click += new System.EventHandler(this.coloredButtonDone_Click);
			// 
			// coloredButtonClose
			// 
			this.coloredButtonClose.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(221)), ((System.Byte)(221)), ((System.Byte)(221)));
			this.coloredButtonClose.BackColorControl = null;
			this.coloredButtonClose.Blink = 0;
			this.coloredButtonClose.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			resources.ApplyResources(this.coloredButtonClose, "coloredButtonClose");
			this.coloredButtonClose.LastControl = null;
			this.coloredButtonClose.MultipleLines = false;
			this.coloredButtonClose.Name = "coloredButtonClose";
			this.coloredButtonClose.NextControl = this.coloredButtonOpen;
			this.coloredButtonClose.NormalImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonClose.NormalImage")));
			this.coloredButtonClose.PressedImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonClose.PressedImage")));
			this.coloredButtonClose.RepeatKey = false;
			this.coloredButtonClose.Transparent = true;
			this.coloredButtonClose.Type = MILEDEX.WinCEControls.KeyType.Normal;
			this.coloredButtonClose.Click += new System.EventHandler(this.coloredButtonCancel_Click);
			// 
			// coloredButtonCancel
			// 
			this.coloredButtonCancel.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(221)), ((System.Byte)(221)), ((System.Byte)(221)));
			this.coloredButtonCancel.BackColorControl = null;
			this.coloredButtonCancel.Blink = 0;
			this.coloredButtonCancel.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
			resources.ApplyResources(this.coloredButtonCancel, "coloredButtonCancel");
			this.coloredButtonCancel.LastControl = null;
			this.coloredButtonCancel.MultipleLines = false;
			this.coloredButtonCancel.Name = "coloredButtonCancel";
			this.coloredButtonCancel.NextControl = null;
			this.coloredButtonCancel.NormalImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonCancel.NormalImage")));
			this.coloredButtonCancel.PressedImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonCancel.PressedImage")));
			this.coloredButtonCancel.RepeatKey = false;
			this.coloredButtonCancel.Transparent = true;
			this.coloredButtonCancel.Type = MILEDEX.WinCEControls.KeyType.Cancel;
			this.coloredButtonCancel.Click += new System.EventHandler(this.coloredButtonCancel_Click);
			// 
			// transparentLabelPleaseWait
			// 
			this.transparentLabelPleaseWait.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(221)), ((System.Byte)(221)), ((System.Byte)(221)));
			this.transparentLabelPleaseWait.Blink = 0;
			resources.ApplyResources(this.transparentLabelPleaseWait, "transparentLabelPleaseWait");
			this.transparentLabelPleaseWait.FrameColor = System.Drawing.Color.Black;
			this.transparentLabelPleaseWait.Framed = false;
			this.transparentLabelPleaseWait.Name = "transparentLabelPleaseWait";
			this.transparentLabelPleaseWait.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.transparentLabelPleaseWait.Transparent = false;
			// 
			// panelTexts
			// 
			this.panelTexts.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(248)), ((System.Byte)(248)), ((System.Byte)(248)));
			this.panelTexts.Controls.Add(this.tpOldCannula);
			this.panelTexts.Controls.Add(this.tpNewCannula);
			this.panelTexts.Controls.Add(this.transparentPanel2);
			this.panelTexts.Controls.Add(this.tpUpperLid);
			this.panelTexts.Controls.Add(this.transparentPanel3);
			this.panelTexts.Controls.Add(this.transparentPanel1);
			this.panelTexts.Controls.Add(this.transparentLabel8);
			this.panelTexts.Controls.Add(this.labelClick);
			this.panelTexts.Controls.Add(this.coloredButtonDone);
			this.panelTexts.Controls.Add(this.transparentLabel5);
			this.panelTexts.Controls.Add(this.coloredButtonOpen);
			this.panelTexts.Controls.Add(this.transparentLabel6);
			this.panelTexts.Controls.Add(this.transparentLabelRemoveUpperLid);
			this.panelTexts.Controls.Add(this.transparentLabel2);
			this.panelTexts.Controls.Add(this.transparentLabel3);
			this.panelTexts.Controls.Add(this.transparentLabel1);
			this.panelTexts.Controls.Add(this.transparentLabel4);
			resources.ApplyResources(this.panelTexts, "panelTexts");
			this.panelTexts.Name = "panelTexts";
			// 
			// tpOldCannula
			// 
			this.tpOldCannula.Controls.Add(this.pictureBoxRemoveNeedle);
			this.tpOldCannula.Frame = MILEDEX.WinCEControls.FrameType.Box;
			this.tpOldCannula.Framed = true;
			resources.ApplyResources(this.tpOldCannula, "tpOldCannula");
			this.tpOldCannula.Name = "tpOldCannula";
			this.tpOldCannula.PenColor = System.Drawing.Color.Black;
			this.tpOldCannula.Transparent = false;
			// 
			// pictureBoxRemoveNeedle
			// 
			resources.ApplyResources(this.pictureBoxRemoveNeedle, "pictureBoxRemoveNeedle");
			this.pictureBoxRemoveNeedle.Name = "pictureBoxRemoveNeedle";
			this.pictureBoxRemoveNeedle.TabStop = false;
			this.pictureBoxRemoveNeedle.Click += new System.EventHandler(this.pictureBoxRemoveNeedle_Click);
			// 
			// tpNewCannula
			// 
			this.tpNewCannula.Controls.Add(this.pictureBoxMountNeedle);
			this.tpNewCannula.Frame = MILEDEX.WinCEControls.FrameType.Box;
			this.tpNewCannula.Framed = true;
			resources.ApplyResources(this.tpNewCannula, "tpNewCannula");
			this.tpNewCannula.Name = "tpNewCannula";
			this.tpNewCannula.PenColor = System.Drawing.Color.Black;
			this.tpNewCannula.Transparent = false;
			// 
			// pictureBoxMountNeedle
			// 
			resources.ApplyResources(this.pictureBoxMountNeedle, "pictureBoxMountNeedle");
			this.pictureBoxMountNeedle.Name = "pictureBoxMountNeedle";
			this.pictureBoxMountNeedle.TabStop = false;
			this.pictureBoxMountNeedle.Click += new System.EventHandler(this.pictureBoxMountNeedle_Click);
			// 
			// transparentPanel2
			// 
			this.transparentPanel2.Frame = MILEDEX.WinCEControls.FrameType.Box;
			this.transparentPanel2.Framed = true;
			resources.ApplyResources(this.transparentPanel2, "transparentPanel2");
			this.transparentPanel2.Name = "transparentPanel2";
			this.transparentPanel2.PenColor = System.Drawing.Color.Gray;
			this.transparentPanel2.Transparent = false;
			// 
			// tpUpperLid
			// 
			this.tpUpperLid.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(248)), ((System.Byte)(248)), ((System.Byte)(248)));
			this.tpUpperLid.Controls.Add(this.pictureBoxUpperLid);
			this.tpUpperLid.Frame = MILEDEX.WinCEControls.FrameType.Box;
			this.tpUpperLid.Framed = true;
			resources.ApplyResources(this.tpUpperLid, "tpUpperLid");
			this.tpUpperLid.Name = "tpUpperLid";
			this.tpUpperLid.PenColor = System.Drawing.Color.Black;
			this.tpUpperLid.Transparent = false;
			// 
			// pictureBoxUpperLid
			// 
			resources.ApplyResources(this.pictureBoxUpperLid, "pictureBoxUpperLid");
			this.pictureBoxUpperLid.Name = "pictureBoxUpperLid";
			this.pictureBoxUpperLid.TabStop = false;
			this.pictureBoxUpperLid.Click += new System.EventHandler(this.pictureBoxUpperLid_Click);
			this.pictureBoxUpperLid.ParentChanged += new System.EventHandler(this.pictureBoxUpperLid_ParentChanged);
			// 
			// transparentPanel3
			// 
			this.transparentPanel3.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(248)), ((System.Byte)(248)), ((System.Byte)(248)));
			this.transparentPanel3.Frame = MILEDEX.WinCEControls.FrameType.Box;
			this.transparentPanel3.Framed = true;
			resources.ApplyResources(this.transparentPanel3, "transparentPanel3");
			this.transparentPanel3.Name = "transparentPanel3";
			this.transparentPanel3.PenColor = System.Drawing.Color.Gray;
			this.transparentPanel3.Transparent = false;
			// 
			// transparentPanel1
			// 
			this.transparentPanel1.Frame = MILEDEX.WinCEControls.FrameType.Box;
			this.transparentPanel1.Framed = true;
			resources.ApplyResources(this.transparentPanel1, "transparentPanel1");
			this.transparentPanel1.Name = "transparentPanel1";
			this.transparentPanel1.PenColor = System.Drawing.Color.Gray;
			this.transparentPanel1.Transparent = false;
			// 
			// transparentLabel8
			// 
			this.transparentLabel8.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(248)), ((System.Byte)(248)), ((System.Byte)(248)));
			this.transparentLabel8.Blink = 0;
			resources.ApplyResources(this.transparentLabel8, "transparentLabel8");
			this.transparentLabel8.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			this.transparentLabel8.FrameColor = System.Drawing.Color.Black;
			this.transparentLabel8.Framed = false;
			this.transparentLabel8.Name = "transparentLabel8";
			this.transparentLabel8.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.transparentLabel8.Transparent = false;
			// 
			// labelClick
			// 
			this.labelClick.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(248)), ((System.Byte)(248)), ((System.Byte)(248)));
			this.labelClick.Blink = 0;
			resources.ApplyResources(this.labelClick, "labelClick");
			this.labelClick.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			this.labelClick.FrameColor = System.Drawing.Color.Black;
			this.labelClick.Framed = false;
			this.labelClick.Name = "labelClick";
			this.labelClick.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.labelClick.Transparent = false;
			// 
			// transparentLabel6
			// 
			this.transparentLabel6.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(248)), ((System.Byte)(248)), ((System.Byte)(248)));
			this.transparentLabel6.Blink = 0;
			resources.ApplyResources(this.transparentLabel6, "transparentLabel6");
			this.transparentLabel6.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			this.transparentLabel6.FrameColor = System.Drawing.Color.Black;
			this.transparentLabel6.Framed = false;
			this.transparentLabel6.Name = "transparentLabel6";
			this.transparentLabel6.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.transparentLabel6.Transparent = false;
			// 
			// transparentLabelRemoveUpperLid
			// 
			this.transparentLabelRemoveUpperLid.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(248)), ((System.Byte)(248)), ((System.Byte)(248)));
			this.transparentLabelRemoveUpperLid.Blink = 0;
			resources.ApplyResources(this.transparentLabelRemoveUpperLid, "transparentLabelRemoveUpperLid");
			this.transparentLabelRemoveUpperLid.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			this.transparentLabelRemoveUpperLid.FrameColor = System.Drawing.Color.Black;
			this.transparentLabelRemoveUpperLid.Framed = false;
			this.transparentLabelRemoveUpperLid.Name = "transparentLabelRemoveUpperLid";
			this.transparentLabelRemoveUpperLid.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.transparentLabelRemoveUpperLid.Transparent = false;
			// 
			// pictureBoxLarge
			// 
			resources.ApplyResources(this.pictureBoxLarge, "pictureBoxLarge");
			this.pictureBoxLarge.Name = "pictureBoxLarge";
			this.pictureBoxLarge.TabStop = false;
			this.pictureBoxLarge.Click += new System.EventHandler(this.pictureBoxLarge_Click);
			// 
			// transparentLabel7
			// 
			this.transparentLabel7.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(221)), ((System.Byte)(221)), ((System.Byte)(221)));
			this.transparentLabel7.Blink = 0;
			resources.ApplyResources(this.transparentLabel7, "transparentLabel7");
			this.transparentLabel7.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(57)), ((System.Byte)(57)), ((System.Byte)(57)));
			this.transparentLabel7.FrameColor = System.Drawing.Color.Black;
			this.transparentLabel7.Framed = false;
			this.transparentLabel7.Name = "transparentLabel7";
			this.transparentLabel7.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.transparentLabel7.Transparent = false;
			// 
			// FormChangeNeedle
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(221)), ((System.Byte)(221)), ((System.Byte)(221)));
			resources.ApplyResources(this, "$this");
			this.ControlBox = false;
			this.Controls.Add(this.transparentLabel7);
			this.Controls.Add(this.transparentLabelPleaseWait);
			this.Controls.Add(this.transparentLabelHeading);
			this.Controls.Add(this.coloredButtonCancel);
			this.Controls.Add(this.panelTexts);
			this.Controls.Add(this.coloredButtonClose);
			this.Controls.Add(this.pictureBoxLarge);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormChangeNeedle";
			this.Activated += new System.EventHandler(this.FormChangeNeedle_Activated);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FormChangeNeedle_Closing);
			this.LocationChanged += new System.EventHandler(this.FormChangeNeedle_LocationChanged);
			this.Click += new System.EventHandler(this.pictureBoxLarge_Click);
			this.panelTexts.ResumeLayout(false);
			this.tpOldCannula.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxRemoveNeedle)).EndInit();
			this.tpNewCannula.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxMountNeedle)).EndInit();
			this.tpUpperLid.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxUpperLid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxLarge)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Open is enabled only in phaseBeforeOpen, which DoCancel uses to tell whether anything
		/// has started. phaseRacksAreIn changes only the wait label because RacksAreIn closes the
		/// form right afterwards.
		/// </summary>
		private void SetPhase(Phases DonePhase)
		{
			switch (DonePhase)
			{	
				case Phases.phaseBeforeOpen:
					coloredButtonDone.Enabled = false;
					coloredButtonOpen.Enabled = true;
					coloredButtonCancel.Enabled = true;
					this.panelTexts.Visible = true;
					transparentLabelPleaseWait.Visible = false;
					break;
				case Phases.phaseAfterOpen:
					coloredButtonDone.Enabled = false;
					coloredButtonOpen.Enabled = false;
					coloredButtonCancel.Enabled = true;
					this.panelTexts.Visible = false;
					transparentLabelPleaseWait.Visible = true;
					break;
				case Phases.phaseRacksAreOut:
					coloredButtonDone.Enabled = true;
					coloredButtonOpen.Enabled = false;
					coloredButtonCancel.Enabled = true;
					this.panelTexts.Visible = true;
					transparentLabelPleaseWait.Visible = false;
					break;
				case Phases.phaseAfterDone:
					coloredButtonDone.Enabled = false;
					coloredButtonOpen.Enabled = false;
					coloredButtonCancel.Enabled = true;
					this.panelTexts.Visible = false;
					transparentLabelPleaseWait.Visible = true;
					break;
				case Phases.phaseRacksAreIn:
					transparentLabelPleaseWait.Visible = false;
					break;
			}
		}

		private void coloredButtonOpen_Click(object sender, System.EventArgs e)
		{
			// Passing true makes ReOpen capture the rack code before the needle change is started.
			ReOpen(true);
		}

		private void coloredButtonDone_Click(object sender, System.EventArgs e)
		{
			// Set Phase:
			SetPhase(Phases.phaseAfterDone);
			// Cancel is disabled while the controller calls run and re-enabled in finally whatever
			// the outcome. Open racks are cancelled before ChangeNeedle(false, rackCode) commits
			// the change with the code captured at Open.
			try
			{
				// Disable cancel to avoid multiple activation of change needle:
				coloredButtonCancel.Enabled = false;
				// Cancel racks alredy opned:
				formInitial.theIViewController.CancelOpenReagentRack();
				formInitial.theIViewController.CancelOpenVialRack();
				// View controller activation:
				formInitial.theIViewController.ChangeNeedle(false, rackCode);
				// Reset history after needle change (reagent selection has to be repeated):
				formInitial.theIViewController.ResetHistory();
                // Add information to air gap report about needle change:
                formInitial.theIViewController.AddAirGapInfo("Cannula replaced");
			}
			catch(Exception ex)
			{
				// After an error the message is shown and the form stays in the waiting state,
				// with Done and Open disabled and only Cancel usable.
				FormYesNo.ShowDialog(string.Format("Change needle error {0}", ex.Message));
				SetPhase(Phases.phaseAfterDone);
			}
			finally
			{
				coloredButtonCancel.Enabled = true;
			}
		}

		/// <summary>
		/// Restores the actions dialog and its status tab and clears the formActions reference
		/// before closing. Closing then clears formInitial.formChangeNeedle.
		/// </summary>
		private void DoClose()
		{
			formInitial.SetLastDialog(DialogForm.DialogFormActions);
			formInitial.DoShow(DialogForm.DialogFormActions);
			formInitial.FormStatusEnable(true, FormStatus.DialogIndicatorTab.ditActions);
			formInitial.formActions.theChangeNeedleForm=null;
			this.Close();
		}
		
		/// <summary>
		/// Cancel button: used twice for stopping and closing form
		/// </summary>
		public void DoCancel()
		{
			// Check if "done" is not active (first press
			// cancel, i.e. no racks open yet)
			if (coloredButtonOpen.Enabled)
			{
				// Open still enabled means nothing was started, so the form closes at once.
				DoClose();
			}
			else // Racks are open
			{
				// Racks are open, so cancellation is requested instead and the form stays up in
				// the waiting state with the stored rack code passed to the controller.
				SetPhase(Phases.phaseAfterDone);
				formInitial.theIViewController.CancelOpenReagentRack();
				formInitial.theIViewController.CancelOpenVialRack();
				formInitial.theIViewController.CancelChangeNeedle(rackCode); 
			}
		}

		private void coloredButtonCancel_Click(object sender, System.EventArgs e)
		{
			DoCancel();
		}

		/// <summary>
		/// Undoes the registration made in Activated and the indicator disabling made in the
		/// constructor.
		/// </summary>
		private void FormChangeNeedle_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			formInitial.formChangeNeedle=null;
			formInitial.formStatus.EnableReagentAndVialIndicators(true);
		}

		/// <summary>
		/// Enables Done so the operator can confirm the mounted needle.
		/// </summary>
		public void RacksAreOut()
		{
			SetPhase(Phases.phaseRacksAreOut);
		}

		/// <summary>
		/// The wait label is hidden before DoClose returns to the actions dialog.
		/// </summary>
		public void RacksAreIn()
		{
			SetPhase(Phases.phaseRacksAreIn);
			DoClose();
		}

		/// <summary>
		/// With setRackCode false the code from an earlier Open is kept. On an exception the
		/// message is shown and the form moves to the waiting state, leaving Open disabled.
		/// </summary>
		public void ReOpen(bool setRackCode)
		{
			SetPhase(Phases.phaseAfterOpen);
			try
			{
				if (setRackCode)
				{
					rackCode =formInitial.theIViewController.CurrentReagentSetCode();
				}
				formInitial.theIViewController.ChangeNeedle(true);
			}
			catch(Exception ex)
			{
				FormYesNo.ShowDialog(string.Format("Change needle error {0}", ex.Message));
				SetPhase(Phases.phaseAfterDone);
			}
		}

		private void pictureBoxUpperLid_Click(object sender, System.EventArgs e)
		{
		}

		private void pictureBoxRemoveNeedle_Click(object sender, System.EventArgs e)
		{
		}

		private void pictureBoxMountNeedle_Click(object sender, System.EventArgs e)
		{
		}

		private void pictureBoxLarge_Click(object sender, System.EventArgs e)
		{
		}

		#region IForscusForms Members

		/// <summary>
		/// Reaches formInitial through formActions; it disables the status bar and records this
		/// dialog as the last one, the counterpart of DoClose recording the actions dialog.
		/// </summary>
		public void OnShowForm()
		{
			formInitial.formActions.formInitial.FormStatusEnable(false);
			formInitial.formActions.formInitial.SetLastDialog(DialogForm.DialogFormChangeNeedle);

		}

		/// <summary>
		/// Only hides the wait label; button enabling is left as SetPhase last set it.
		/// </summary>
		public void ActivateForm()
		{
			this.transparentLabelPleaseWait.Visible = false;
		}

		#endregion

        private void pictureBoxUpperLid_ParentChanged(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Runs on every activation, re-registering this form on formInitial and hiding the click
        /// hint and transparentLabel8.
        /// </summary>
        private void FormChangeNeedle_Activated(object sender, System.EventArgs e)
        {
            formInitial.FormStatusEnable(false);
            formInitial.ActivateStatusMessages();
            formInitial.formChangeNeedle = this;
            this.labelClick.Visible = false;
            this.transparentLabel8.Visible = false;

        }

        private void FormChangeNeedle_LocationChanged(object sender, System.EventArgs e)
        {
            // SetLocation is called on every move of the form.
            SetLocation();
        }

	}
}
