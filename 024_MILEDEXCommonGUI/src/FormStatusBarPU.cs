/*
 * Runs one status-bar form that shows instrument state as small icons: sixteen vial indicators,
 * eight reagent bottle indicators, thermometer, service, printer, wash bin, external media and
 * current-operation pictures, plus a date and time label. Other code builds the form once and then
 * reaches it through GetUniqueInstance, pushing state in through the Set, Show and Handle methods.
 * Those methods find vial controls by their VialNr and reagent controls by position, type or code.
 * A 500 ms timer refreshes the clock, clears a current-operation icon that has not changed for
 * more than ten seconds, and polls a USB and an SD directory to update the media icon. Several
 * methods ask the IViewController passed to the constructor for the hardware version, usage
 * filter, vial position types and analyzed vials, and size and location changes are snapped back
 * to the values InitializeComponent sets.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using MILEDEX.Common.GUI.Enums;
using MILEDEX.RennodexErrors;
using MILEDEX.RunInformation;
using static MILEDEX.RunInformation.SimpleStatusRI;
using MILEDEX.SeriesBase;
using static MILEDEX.ViewLibrary.CalibrationStatus;
using MILEDEX.ViewLibrary.DataClasses;
using MILEDEX.ViewLibrary.Enumerations;
using MILEDEX.ViewLibrary.Interfaces;
using MILEDEX.WinCEControls;

namespace MILEDEX.Common.GUI
{
    public partial class FormStatusBar : System.Windows.Forms.Form
    {
        /// <summary>
        /// InitializeComponent creates, places and initializes the control fields below. The vial
        /// controls are protected, so derived forms can reach them, but lookups in this class go
        /// through VialNr or reagent position rather than through field names.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureBoxUrgentServiceNeeded;
        private System.Windows.Forms.PictureBox pictureBoxServiceNeeded;
        private System.Windows.Forms.PictureBox pictureBoxCurrentOperation;
        private System.Windows.Forms.ImageList imageListCurrentOperation;
        private System.Windows.Forms.ImageList imageListDialogIndicator;
        private System.Windows.Forms.PictureBox pictureBoxDialogIndicator;
        private System.Windows.Forms.Label labelTemperature;
        private System.Windows.Forms.PictureBox pictureBoxWashBinMissing;
        private System.Windows.Forms.PictureBox pictureBoxThermometerHigh;
        private System.Windows.Forms.PictureBox pictureBoxThermometerTooHigh;
        private System.Windows.Forms.PictureBox pictureBoxThermometerMediumHigh;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.PictureBox pictureBoxUsageFilter;
        private System.Windows.Forms.ImageList imageListUsageFilter;
        private System.Windows.Forms.PictureBox pictureBoxThermometerMediumLow;
        private System.Windows.Forms.PictureBox pictureBoxPrinterError;
        private System.Windows.Forms.PictureBox pictureBoxPrinting;
        private System.Windows.Forms.Label labelRevision;
        private System.Windows.Forms.ImageList imageListExternalMedia;
        /// <summary>
        /// InitializeComponent sets Enabled to false on this panel, so it stays disabled until
        /// Started or EnableVialIndicators turns it on. Its children were added in the order 9..16,
        /// 8, 5, 6, 7, 4, 1, 2, 3, and every foreach over the panel sees them in that order.
        /// </summary>
        private MILEDEX.WinCEControls.TransparentPanel transparentPanelVials;
        protected MILEDEX.WinCEControls.VialStatus vialStatus9;
        protected MILEDEX.WinCEControls.VialStatus vialStatus10;
        protected MILEDEX.WinCEControls.VialStatus vialStatus11;
        protected MILEDEX.WinCEControls.VialStatus vialStatus12;
        protected MILEDEX.WinCEControls.VialStatus vialStatus13;
        protected MILEDEX.WinCEControls.VialStatus vialStatus14;
        protected MILEDEX.WinCEControls.VialStatus vialStatus15;
        protected MILEDEX.WinCEControls.VialStatus vialStatus16;
        protected MILEDEX.WinCEControls.VialStatus vialStatus8;
        protected MILEDEX.WinCEControls.VialStatus vialStatus5;
        protected MILEDEX.WinCEControls.VialStatus vialStatus6;
        protected MILEDEX.WinCEControls.VialStatus vialStatus7;
        protected MILEDEX.WinCEControls.VialStatus vialStatus4;
        protected MILEDEX.WinCEControls.VialStatus vialStatus1;
        protected MILEDEX.WinCEControls.VialStatus vialStatus2;
        protected MILEDEX.WinCEControls.VialStatus vialStatus3;
        private MILEDEX.WinCEControls.TransparentPanel transparentPanelReagentIndicators;
        private MILEDEX.WinCEControls.ReagentVialStatus reagentVialStatus1;
        private MILEDEX.WinCEControls.ReagentVialStatus reagentVialStatus2;
        private MILEDEX.WinCEControls.ReagentVialStatus reagentVialStatus3;
        private MILEDEX.WinCEControls.ReagentVialStatus reagentVialStatus4;
        private MILEDEX.WinCEControls.ReagentVialStatus reagentVialStatus5;
        private MILEDEX.WinCEControls.ReagentVialStatus reagentVialStatus6;
        private MILEDEX.WinCEControls.ReagentVialStatus reagentVialStatus7;
        private MILEDEX.WinCEControls.ReagentVialStatus reagentVialStatus8;
        /// <summary>
        /// Public, so other code can write to it, but timer1_Tick replaces its text with the
        /// current date and time whenever the two differ.
        /// </summary>
        public MILEDEX.WinCEControls.TransparentLabel transparentLabelDateTime;
        private System.Windows.Forms.PictureBox pictureBoxExternalMedia;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Indices into imageListUsageFilter that match the image order InitializeComponent gives
        /// it: world, US, then non-US urea.
        /// </summary>
        private const int USAGE_FILTER_UREA = 2;
        private const int USAGE_FILTER_WORLD = 0;
        private const int USAGE_FILTER_USA = 1;

        /// <summary>
        /// Starts at the enum's default value. SetExternalMedia compares each request against it
        /// and skips all work when the media has not changed.
        /// </summary>
        private MILEDEX.Common.GUI.Enums.ExternalMedia currentExternalMedia;
        /// <summary>
        /// SetCurrentOperation sets this on adMeasuring and clears it on adReady.
        /// CheckLastCurrentOperation uses it to fall back to the measuring icon, rather than a
        /// blank one, while a conversion is still running.
        /// </summary>
        private bool IsADConverting = false;
        /// <summary>
        /// Starts at DateTime.MinValue, so before the first SetCurrentOperation any staleness check
        /// sees more than ten seconds elapsed. FormStatus_Load makes that first call.
        /// </summary>
        private DateTime LastCurrentOperationTime;
        private StatusString LastCurrentOperation;

		/// <summary>
		/// Only the constructor writes this, after InitializeComponent has succeeded, and
		/// GetUniqueInstance reads it. Constructing a second instance throws.
		/// </summary>
		private static FormStatusBar uniqueInstance = null;	// the one and only copy

        private bool _started = false;
        /// <summary>
        /// Indicates that the system has successfully been started which is necessary to enable the vial indicators.
        /// Set the Started property to true when the main screen is entered.
        /// </summary>
        public bool Started
        {
            get { return _started; }
            set
            {
                _started = value;
                // Only true triggers enabling. Setting false records the flag but leaves both
                // panels as they are, and transparentPanelVials_Click reads the flag to decide
                // whether a click disables them.
                if (value)
                {
                    EnableReagentAndVialIndicators(true);
                }
            }

        }

        /// <summary>
        /// Switches the reagent panel as a whole, and the eight child indicators follow the panel's
        /// Enabled state.
        /// </summary>
        public void EnablereagentVialStatus(bool doEnable)
        {
            this.transparentPanelReagentIndicators.Enabled = doEnable;
        }

        public void EnableVialIndicators(bool doEnable)
        {
            this.transparentPanelVials.Enabled = doEnable;
        }

        /// <summary>
        /// Started calls this with true once start-up is done, and transparentPanelVials_Click
        /// calls it with false.
        /// </summary>
        public void EnableReagentAndVialIndicators(bool doEnable)
        {
            EnableVialIndicators(doEnable);
            EnablereagentVialStatus(doEnable);
        }

        public void IndicateWarningsSuppressed(bool doShow)
        {
        }

        public void IndicateErrorsSuppressed(bool doShow)
        {
        }
          

        /// <summary>
        /// Shows or hides all eight reagent indicators regardless of hardware.
        /// ShowReagentIndicators differs in that it always hides positions 7 and 8 on RENNODEX
        /// hardware.
        /// </summary>
        public void ShowreagentVialStatus(bool doShow)
        {
            this.reagentVialStatus1.Visible = doShow;
            this.reagentVialStatus2.Visible = doShow;
            this.reagentVialStatus3.Visible = doShow;
            this.reagentVialStatus4.Visible = doShow;
            this.reagentVialStatus5.Visible = doShow;
            this.reagentVialStatus6.Visible = doShow;
            this.reagentVialStatus7.Visible = doShow;
            this.reagentVialStatus8.Visible = doShow;
        }

        private int _LastShownDialog;//-1 = none visible, 0 = none is open, 1..3 = open
        /// <summary>
        /// Should only be set by the RennodexDialog.
        /// 0 = None (also means that no dialog is open), 1..3 = Visible, -1 = Not visible
        /// </summary>
        public int LastShownDialog
        {
            get { return _LastShownDialog; }
            set
            {
                try
                {
                    // Values 1..3 pick images 0..2 of imageListDialogIndicator, and -1 and 0 clear
                    // the picture. Any other value leaves the picture as it was but is still
                    // stored below.
                    switch (value)
                    {
                        case -1:
                        case 0:
                            pictureBoxDialogIndicator.Image = null;
                            break;
                        case 1:
                            pictureBoxDialogIndicator.Image = imageListDialogIndicator.Images[0];
                            break;
                        case 2:
                            pictureBoxDialogIndicator.Image = imageListDialogIndicator.Images[1];
                            break;
                        case 3:
                            pictureBoxDialogIndicator.Image = imageListDialogIndicator.Images[2];
                            break;
                    }//switch ends
                    // Stored only after the image assignment has succeeded. If indexing the image
                    // list throws, the catch swallows the exception and the property keeps its
                    // previous value.
                    _LastShownDialog = value;
                }
                catch
                {
                    //dialog best effort only.
                }
            }
        }

        /// <summary>
        /// Get the VialStatusEnum enum for a vial. returns empty if someone is looking for 0
        /// </summary>
        /// <param name="vialPosition">Number of the vial</param>
        /// <returns>VialStatusEnum with the state of the vial</returns>
        public VialStatusEnum GetVialStatus(int vialPosition)
        {
            // Any position without a matching control, such as 0 or 17, comes back as null here
            // and maps to Empty. That is the same answer a real empty vial gives.
            VialStatus vs = FindVialStatus(vialPosition);
            if (vs == null)
            {
                return VialStatusEnum.Empty;
            }
            return vs.Status;
        }

        /// <summary>
        /// Linear search over the vial panel's children that compares VialNr, not the field name.
        /// It returns the first match in panel order, or null when no child has that number, and
        /// every vial accessor in this class goes through it.
        /// </summary>
        public VialStatus FindVialStatus(int vialPosition)
        {
            foreach (Control c in transparentPanelVials.Controls)
            {
                if ((c as VialStatus) != null
                    && (c as VialStatus).VialNr == vialPosition)
                {
                    return (c as VialStatus);
                }
            }
            return null;
        }

        /// <summary>
        /// Sets the VialStatusEnum enum for a vial.
        /// </summary>
        /// <param name="vial">Number of the vial</param>
        /// <param name="status">VialStatusEnum with the state of the vial.</param>
        public void SetVialStatus(int vial, VialStatusEnum status)
        {
            // Unknown vial numbers are ignored without any error.
            VialStatus vs = null;
            vs = FindVialStatus(vial);

            if (vs == null)
            {
                return;
            }

            vs.Status = status;
        }

        /// <summary>
        /// Sets the Patient position of a vial.
        /// </summary>
        /// <param name="vial">Number of the vial</param>
        /// <param name="patientPosition">Patient position (1-4)</param>
        public void SetVialPatientPosition(int vial, int patientPosition)
        {
            VialStatus vs = null;
            vs = FindVialStatus(vial);

            if (vs == null)
            {
                return;
            }

            // Position is written before the branches. Whatever the value (0, 999 or any other),
            // the code that follows sets the controller's position type for this vial to patient
            // sample, calling SetVialPositionType only when the current type differs.
            vs.Position = patientPosition;


            if (patientPosition != 0)
            {
                if (patientPosition == 999)
                {
                    if (theIViewController.GetVialPositionType(vs.VialNr) != VialPositionTypeEnum.VialPositionPatientSample)
                    {
                        theIViewController.SetVialPositionType(vs.VialNr, VialPositionTypeEnum.VialPositionPatientSample);
                    }
                    return;
                }
				else
				{
					if (theIViewController.GetVialPositionType(vs.VialNr) != VialPositionTypeEnum.VialPositionPatientSample)
					{
						theIViewController.SetVialPositionType(vs.VialNr, VialPositionTypeEnum.VialPositionPatientSample);
					}
					return;
				}
            }
			else
			{
				if (theIViewController.GetVialPositionType(vs.VialNr) != VialPositionTypeEnum.VialPositionPatientSample)
				{
					theIViewController.SetVialPositionType(vs.VialNr, VialPositionTypeEnum.VialPositionPatientSample);
				}
				return;
			}
        }

        /// <summary>
        /// Gets the PatientColor of a vial.
        /// </summary>
        /// <param name="vial">Number of the vial</param>
        public Color GetVialPatientColor(int vial)
        {
            VialStatus vs = null;
            vs = FindVialStatus(vial);

            if (vs == null)
            {
                // When no vial matches, the result is PatientColors.None rather than null, because
                // Color is a value type.
                return PatientColors.None;
            }

            return vs.PatientColor;
        }

        /// <summary>
        /// Sets the catheter location info of the vial
        /// </summary>
        /// <param name="vial">Number of the vial</param>
        /// <param name="catheterLocation">Catheter location info (Arterial, Venous, Capillary)</param>
        public void SetVialCatheterLocation(int vial, string catheterLocation)
        {
            VialStatus vs = null;
            vs = FindVialStatus(vial);

            if (vs == null)
            {
                return;
            }

            vs.Catheter = catheterLocation;
        }

        /// <summary>
        /// Gets the catheter location info of the vial
        /// </summary>
        /// <param name="vial">Number of the vial</param>
        public string GetVialCatheterLocation(int vial)
        {
            VialStatus vs = null;
            vs = FindVialStatus(vial);

            if (vs == null)
            {
                // Returns null for an unknown vial. An existing vial with no catheter returns its
                // Catheter, which InitializeComponent sets to an empty string.
                return null;
            }

            return vs.Catheter;
        }

        /// <summary>
        /// Sets the state of a vial.
        /// </summary>
        /// <param name="vial">Number of the vial (1..3)</param>
        /// <param name="isEmpty">true if vial is empty</param>
        /// <param name="isAvailable">true if vial is available</param>
        public void SetVial(int vial, bool isEmpty, bool isAvailable)
        {
            VialStatus vs = null;
            vs = FindVialStatus(vial);

            if (vs == null)
            {
                return;
            }

            // isEmpty wins over isAvailable: (true, any) gives Empty, (false, true) gives Vial,
            // and (false, false) gives NotAvailable.
            if (isEmpty)
            {
                vs.Status = VialStatusEnum.Empty;
            }
            else
            {
                if (isAvailable)
                {
                    vs.Status = VialStatusEnum.Vial;
                }
                else
                {
                    vs.Status = VialStatusEnum.NotAvailable;
                }
            }
        }

        /// <summary>
        /// Gets the information for the vial. The vial position comes from ViewController (which is the only place where they
        /// are created)
        /// THIS METHOD IS DEPRECATED DO NOT USE IT
        /// </summary>
        /// <param name="isAnalyzing">true if analysis in progress</param>
        /// <param name="vialPosition">the vial position next to be shown</param>
        /// <returns>VialStatus</returns>
        public VialStatus GetVialInfo(bool isAnalyzing, int vialPosition)
        {
            return FindVialStatus(vialPosition);//might return null
        }

        public void CopyFromStatusVials(int fromVialNr, VialStatus vs)
        {
            // Both copy helpers hand FindVialStatus's result straight to CopyTo, so the vial
            // number must exist in the panel.
            FindVialStatus(fromVialNr).CopyTo(vs);
        }
        public void CopyToStatusVials(VialStatus vs, int toVialNr)
        {
            vs.CopyTo(FindVialStatus(toVialNr));
        }

        /// <summary>
        /// Gets the information for all vials in a array.
        /// </summary>
        /// <param name="analyzePosition">The posision of the analyzed vial</param>
        /// <returns>VialStatus[]</returns>
        public VialStatus[] GetVialsInfo(int analyzePosition)
        {
            return null;
        }

        public bool OKToShowAnotherPatient()
        {
            VialStatusEnum vse;

            // Checks only vials 1, 2 and 3, and returns false if any of them holds a Vial or is
            // Analysing. A vial 4 in either state does not change the answer.
            for (int i = 1; i < 4; i++)
            {
                vse = this.GetVialStatus(i);
                if ((vse == VialStatusEnum.Vial)
                    || (vse == VialStatusEnum.Analysing))
                {
                    return false;
                }
            }
            return true;
        }

        public bool VialIsAvailable(int vialNr)
        {
            // A position with no control reads as Empty and so counts as available. Every status
            // other than Vial and Analysing also returns true, including NotAvailable and
            // Analysed.
            VialStatusEnum vse = this.GetVialStatus(vialNr);
            if ((vse == VialStatusEnum.Vial)
                    || (vse == VialStatusEnum.Analysing))
            {
                return false;
            }

            return true;

        }

        /// <summary>
        /// Sets the information of the vial.
        /// </summary>
        /// <param name="isAnalyzing">true if analysis in progress</param>
        /// <param name="vialPosition">the vial position</param>
        /// <param name="isEmpty">true if vial position is empty</param>
        public void SetVialInfo(bool isAnalyzing, int vialPosition, bool isEmpty)
        {
            VialStatus vial = FindVialStatus(vialPosition);
            if (vial == null)
            {
                return;
            }

            // Precedence is isEmpty first, then isAnalyzing, then the analyzed flag from the
            // controller.
            if (isEmpty)
            {
                vial.Status = VialStatusEnum.Empty;
            }
            else if (isAnalyzing)
            {
                vial.Status = VialStatusEnum.Analysing;
            }
            else
            {
                // The array is indexed from 0 while vial numbers start at 1, so vial 3 reads
                // vialAnalyzed[2].
                bool[] vialAnalyzed = theIViewController.AnalyzedVials(false);

                // If the array is null or shorter than vialPosition, the exception is swallowed
                // and the vial keeps its previous status.
                try
                {
                    if (vialAnalyzed[vialPosition - 1])
                    {
                        vial.Status = VialStatusEnum.Analysed;
                    }
                    else
                    {
                        vial.Status = VialStatusEnum.Vial;
                    }
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// The enum value is used directly as an index into imageListCurrentOperation. A value of 0
        /// clears the picture. A value at or above the image count is ignored entirely, and then neither
        /// the timestamp nor LastCurrentOperation is updated, so CheckLastCurrentOperation still
        /// compares against the previous operation.
        /// </summary>
        public void SetCurrentOperation(StatusString status)
        {
            Int32 index = (Int32)status;
            if (index < imageListCurrentOperation.Images.Count)
            {
                if (index == 0)
                {
                    pictureBoxCurrentOperation.Image = null;
                }
                else
                {
                    pictureBoxCurrentOperation.Image = imageListCurrentOperation.Images[index];
                }

                // Only the two AD states change IsADConverting. Every other status leaves it
                // alone, so an AD measurement stays flagged across later operation icons until
                // adReady arrives.
                switch (status)
                {
                    case StatusString.adMeasuring:
                        IsADConverting = true;
                        break;

                    case StatusString.adReady:
                        IsADConverting = false;
                        break;
                }

                // This timestamp feeds the ten-second test in CheckLastCurrentOperation.
                LastCurrentOperationTime = System.DateTime.Now;
                LastCurrentOperation = status;
            }
        }

        /// <summary>
        /// timer1_Tick calls this every 500 ms. Example: Washing is set at t = 0 s and nothing
        /// follows. The first tick after t = 10 s finds more than ten seconds elapsed and, with
        /// IsADConverting false, sets empty, which clears the picture and stamps a new time. Later
        /// ticks then stop at the empty test. An adMeasuring icon is never timed out, and when
        /// IsADConverting is true a stale icon reverts to adMeasuring instead.
        /// </summary>
        public void CheckLastCurrentOperation()
        {
            if (System.DateTime.Now.Subtract(LastCurrentOperationTime) > System.TimeSpan.FromSeconds(10))
            {
                if (LastCurrentOperation != StatusString.empty
                    && LastCurrentOperation != StatusString.adMeasuring)
                {
                    if (IsADConverting)
                    {
                        SetCurrentOperation(StatusString.adMeasuring);
                    }
                    else
                    {
                        SetCurrentOperation(StatusString.empty);
                    }
                }
            }
        }

        /// <summary>
        /// Set once through the constructor and called directly by several methods for hardware
        /// version, usage filter, vial position types and analyzed vials, so it must be non-null.
        /// </summary>
        private IViewController theIViewController;

		public FormStatusBar(IViewController anIViewController, int maxPatients, int maxVials) 
		{
			// Blocks a second instance. Because uniqueInstance is set only after
			// InitializeComponent, a constructor that fails there leaves no instance registered.
			if (uniqueInstance != null)
			{
				//Should not run!
				throw new ApplicationException("Singleton! (with strange implementation) Use GetUniqueInstance() instead");
			}
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            this.theIViewController = anIViewController;
            this.MaxPatients = maxPatients;
            this.MaxVials = maxVials;
			uniqueInstance = this;
            // These handlers are attached here rather than in InitializeComponent. All eight
            // reagent indicators share one handler, which raises OnActivateCassetteCode.
            this.pictureBoxPrinterError.Click += new EventHandler(pictureBoxPrinterError_Click);

            this.reagentVialStatus1.Click += new System.EventHandler(this.reagentVialStatus_Click);
            this.reagentVialStatus2.Click += new System.EventHandler(this.reagentVialStatus_Click);
            this.reagentVialStatus3.Click += new System.EventHandler(this.reagentVialStatus_Click);
            this.reagentVialStatus4.Click += new System.EventHandler(this.reagentVialStatus_Click);
            this.reagentVialStatus5.Click += new System.EventHandler(this.reagentVialStatus_Click);
            this.reagentVialStatus6.Click += new System.EventHandler(this.reagentVialStatus_Click);
            this.reagentVialStatus7.Click += new System.EventHandler(this.reagentVialStatus_Click);
            this.reagentVialStatus8.Click += new System.EventHandler(this.reagentVialStatus_Click);
        }
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		/// <summary>
		/// Throws until the constructor has run once, and after that returns the same form on every
		/// call.
		/// </summary>
		public static FormStatusBar GetUniqueInstance()
		{
			if (uniqueInstance == null)
			{
				throw new ApplicationException("Must be created first");
			}
			return uniqueInstance;
		}

        /// <summary>
        /// GetReagentVial(string) loops up to MaxVials. Positions above 8 return null there and are
        /// skipped.
        /// </summary>
        internal int MaxPatients;

        internal int MaxVials;

        /// <summary>
        /// Handles the DisplayError event for this component.
        /// </summary>
        /// <param name="theRennodexError"></param>
        public void DisplayError(RennodexError theRennodexError)
        {
            // Only an error that is both an AnalyzeFailedError and an HWCommunicationError shows
            // the failure icon. Every other error is ignored here.
            if (theRennodexError is AnalyzeFailedError)
            {
                if (theRennodexError is HWCommunicationError)
                {
                    this.SetCurrentOperation(StatusString.Failure);
                }
            }
        }

        private void FormStatus_Load(object sender, EventArgs e)
        {
            // Gives LastCurrentOperationTime its first value and clears the operation picture
            // before the timer's staleness checks rely on it.
            SetCurrentOperation(StatusString.empty);
            MyCultureInfo.SetShortTimeFormat();
            SetUsage();
            // The two data-directory paths are filled in only when the form loads. GetDataDevice
            // probes them with Directory.Exists, USB first.
            PATIENT_DATA_DEVICE_USB = CommonConstants.USB_STORE + "\\";
            PATIENT_DATA_DEVICE_SDMEM = "C:\\PELNOVIK\\SDMEMORY\\";

            // Hardware versions not listed here keep the revision text that InitializeComponent
            // set.
            switch (theIViewController.GetHardware().MachineVersion)
            {
                case MachineHardwareEnum.FORSCUS_w_extended_x:
                    labelRevision.Text = "Flex Rev M";
                    break;
                case MachineHardwareEnum.FORSCUS:
                    labelRevision.Text = "Multi Rev L";
                    break;
                case MachineHardwareEnum.RENNODEX:
                    labelRevision.Text = "Std Rev L";
                    break;
            }
        }

        public void SetUsage()
        {
            // NonEuropean shows the world image and NonEuropeanChinese the US image. Any other
            // filter value leaves the picture as it was, which is the image InitializeComponent
            // loaded.
            UsageFilter usageFilter = theIViewController.GetUsageFilter();
            if (usageFilter == UsageFilter.NonEuropean)
            {
                pictureBoxUsageFilter.Image = imageListUsageFilter.Images[USAGE_FILTER_WORLD];
            }
            else if (usageFilter == UsageFilter.NonEuropeanChinese)
            {
                pictureBoxUsageFilter.Image = imageListUsageFilter.Images[USAGE_FILTER_USA];
            }
        }

        /// <summary>
        /// Shows the service indicator, or the urgent one when the service date has passed.
        /// </summary>
        /// <returns>true if urgent service is needed</returns>
        public bool SetServiceStatus(DateTime dt)
        {
            // Both icons sit at the same spot, and exactly one is visible after the call. A due
            // date equal to now still counts as not urgent; only a strictly later current time
            // turns on the urgent icon and returns true.
            if (DateTime.Now > dt)
            {
                pictureBoxServiceNeeded.Visible = false;
                pictureBoxUrgentServiceNeeded.Visible = true;
            }
            else
            {
                pictureBoxServiceNeeded.Visible = true;
                pictureBoxUrgentServiceNeeded.Visible = false;
            }
            return pictureBoxUrgentServiceNeeded.Visible;
        }

        public static RemainingReagentEnum RemainingReagentFromRemainingPartEnum(RemainingPartEnum rp)
        {
            // Unlisted values fall through to Full, the same result as an explicit Full.
            switch (rp)
            {
                case RemainingPartEnum.Empty:
                    return RemainingReagentEnum.Empty;
                case RemainingPartEnum.Full:
                    return RemainingReagentEnum.Full;
                case RemainingPartEnum.HalfFull:
                    return RemainingReagentEnum.Half;
                case RemainingPartEnum.NearlyEmpty:
                    return RemainingReagentEnum.One_Quarter;
                case RemainingPartEnum.NearlyFull:
                    return RemainingReagentEnum.Three_Quarter;
                default:
                    return RemainingReagentEnum.Full;
            }
        }

        private void SetReagentVialType(ReagentVialStatus rvs, EnumReagentType ert)
        {
            // The codes set below let FindReagentIndicator(string) find this indicator by either
            // name. For example, after Glucose both "Glucose" and "GlucoseReagent" match, and
            // types not listed get empty codes.
            rvs.ReagentType = ert;
            switch (ert)
            {
                case EnumReagentType.Glucose:
                    rvs.AnalyteCode = "Glucose";
                    rvs.ReagentCode = "GlucoseReagent";
                    break;
                case EnumReagentType.Lactate:
                    rvs.AnalyteCode = "Lactate";
                    rvs.ReagentCode = "LactateReagent";
                    break;
                case EnumReagentType.Pyruvate:
                    rvs.AnalyteCode = "Pyruvate";
                    rvs.ReagentCode = "PyruvateReagent";
                    break;
                case EnumReagentType.Glycerol:
                    rvs.AnalyteCode = "Glycerol";
                    rvs.ReagentCode = "GlycerolReagent";
                    break;
                case EnumReagentType.Glutamate:
                    rvs.AnalyteCode = "Glutamate";
                    rvs.ReagentCode = "GlutamateReagent";
                    break;
                case EnumReagentType.Urea:
                    rvs.AnalyteCode = "Urea";
                    rvs.ReagentCode = "UreaReagent";
                    break;
                default:
                    rvs.AnalyteCode = "";
                    rvs.ReagentCode = "";
                    break;
            }
        }

        private ReagentVialStatus GetReagentVial(string analyteCode)
        {
            ReagentVialStatus rvs;
            // Walks positions 1..MaxVials and matches the argument against ReagentCode only, not
            // AnalyteCode. So "GlucoseReagent" finds a glucose bottle and "Glucose" does not.
            for (int i = 0; i < MaxVials; i++)
            {
                rvs = GetReagentVial(i + 1);
                if (rvs != null && rvs.ReagentCode == analyteCode)
                {
                    return rvs;
                }
            }
            return null;
        }

        public ReagentVialStatus GetReagentVial(int bottleNr)
        {
            // Positions are 1-based; 0 or anything above 8 returns null. FindReagentIndicator(int)
            // uses the same mapping.
            switch (bottleNr)
            {
                case 1:
                    return reagentVialStatus1;
                case 2:
                    return reagentVialStatus2;
                case 3:
                    return reagentVialStatus3;
                case 4:
                    return reagentVialStatus4;
                case 5:
                    return reagentVialStatus5;
                case 6:
                    return reagentVialStatus6;
                case 7:
                    return reagentVialStatus7;
                case 8:
                    return reagentVialStatus8;
                default:
                    return null;
            }
        }

        public void SetReagentVialType(int position, EnumReagentType ert)
        {
            // Out-of-range positions are ignored.
            ReagentVialStatus rvs = GetReagentVial(position);
            if (rvs != null)
            {
                SetReagentVialType(rvs, ert);
            }
        }

        public void SetIsAnalyzing(ReagentVialStatus ri, bool isAnalyzing)
        {
            if (ri == null)
            {
                return;
            }
            // Blinking marks the indicator while it is being analyzed, and a null indicator is
            // ignored.
            ri.Blink = isAnalyzing;
        }

        public void SetLinearityInterval(ReagentIndicator ri, LinearityIntervalEnum lee)
        {
            ri.LinearityInterval = lee;
        }

        public void SetReagentIndicator(ReagentIndicator ri, CalibrationState calibState)
        {
            // The two-argument overloads set the remaining level to Full.
            SetReagentIndicator(ri, calibState, RemainingPartEnum.Full);
        }

        public void SetReagentIndicator(ReagentIndicator ri, CalibrationState calibState, RemainingPartEnum rp)
        {
            if (ri == null)
            {
                return;
            }

            // Calibration states not listed leave Status unchanged, but Remaining is still updated
            // below.
            switch (calibState)
            {
                case CalibrationState.Calibrating:
                    ri.Status = ReagentStatus.PartlyCalibrated;
                    break;
                case CalibrationState.notValid:
                    ri.Status = ReagentStatus.NotCalibrated;
                    break;
                case CalibrationState.valid:
                    ri.Status = ReagentStatus.FullyCalibrated;
                    break;
                case CalibrationState.failed:
                    ri.Status = ReagentStatus.Blocked;
                    break;
            }
            ri.Remaining = RemainingReagentFromRemainingPartEnum(rp);
        }

        public void SetReagentIndicator(ReagentIndicator ri, ReagentStatus status)
        {
            SetReagentIndicator(ri, status, RemainingPartEnum.Full);
        }

        public void SetReagentIndicator(ReagentIndicator ri, ReagentStatus status, RemainingPartEnum rp)
        {
            if (ri == null)
            {
                return;
            }
            ri.Status = status;
            ri.Remaining = RemainingReagentFromRemainingPartEnum(rp);
        }

        public void ShowReagentIndicators(bool visible)
        {
            this.reagentVialStatus1.Visible = visible;
            this.reagentVialStatus2.Visible = visible;
            this.reagentVialStatus3.Visible = visible;
            this.reagentVialStatus4.Visible = visible;
            this.reagentVialStatus5.Visible = visible;
            this.reagentVialStatus6.Visible = visible;
            // On RENNODEX hardware, positions 7 and 8 stay hidden even when visible is true. On
            // other hardware all eight follow the argument.
            if (theIViewController.GetHardware().MachineVersion == MachineHardwareEnum.RENNODEX)
            {
                this.reagentVialStatus7.Visible = false;
                this.reagentVialStatus8.Visible = false;
            }
            else
            {
                this.reagentVialStatus7.Visible = visible;
                this.reagentVialStatus8.Visible = visible;
            }
        }

        /// <summary>
        /// Overwrites every indicator's status, including Blocked and Inactive ones that
        /// SetReagentVialStatus would leave alone.
        /// </summary>
        private void UnblockAllReagentIndicators(ReagentStatus rs)
        {
            this.reagentVialStatus1.Status = rs;
            this.reagentVialStatus2.Status = rs;
            this.reagentVialStatus3.Status = rs;
            this.reagentVialStatus4.Status = rs;
            this.reagentVialStatus5.Status = rs;
            this.reagentVialStatus6.Status = rs;
            this.reagentVialStatus7.Status = rs;
            this.reagentVialStatus8.Status = rs;
        }

        private void UnblockAllReagentIndicators()
        {
            UnblockAllReagentIndicators(ReagentStatus.FullyCalibrated);
        }

        public ReagentVialStatus FindReagentIndicator(EnumReagentType ert)
        {
            // Returns the first indicator in panel order (positions 1..8) whose type matches, or
            // null. When two positions share a type, only the lower one is found.
            foreach (Control c in transparentPanelReagentIndicators.Controls)
            {
                if ((c as ReagentVialStatus) != null
                    && (c as ReagentVialStatus).ReagentType == ert)
                {
                    return (c as ReagentVialStatus);
                }
            }
            return null;
        }

        public ReagentVialStatus FindReagentIndicator(string reagentOrAnalyte)
        {
            foreach (Control c in transparentPanelReagentIndicators.Controls)
            {
                if ((c as ReagentVialStatus) != null)
                {
                    // The codes come from SetReagentVialType(ReagentVialStatus, ...).
                    // SetReagentsInfo changes only ReagentType, so codes left by an earlier type
                    // stay until SetReagentVialType runs again.
                    if ((c as ReagentVialStatus).ReagentCode == reagentOrAnalyte
                        || (c as ReagentVialStatus).AnalyteCode == reagentOrAnalyte)
                    {
                        return (c as ReagentVialStatus);
                    }
                }
            }
            return null;
        }

        public ReagentVialStatus FindReagentIndicator(int position)
        {
            // Uses the same 1-based mapping as GetReagentVial(int).
            switch (position)
            {
                case 1:
                    return reagentVialStatus1;
                case 2:
                    return reagentVialStatus2;
                case 3:
                    return reagentVialStatus3;
                case 4:
                    return reagentVialStatus4;
                case 5:
                    return reagentVialStatus5;
                case 6:
                    return reagentVialStatus6;
                case 7:
                    return reagentVialStatus7;
                case 8:
                    return reagentVialStatus8;
                default:
                    return null;
            }
        }

        private void SetReagentVialStatus(ReagentVialStatus rvs, ReagentStatus rs)
        {
            if (rvs == null)
            {
                return;
            }
            // Blocked and Inactive are sticky here: any request to change them is dropped.
            // ResetReagentVialStatus moves an indicator to Inactive once, and it then stays there
            // until SetReagentIndicator or UnblockAllReagentIndicators sets the status directly.
            if (rvs.Status == ReagentStatus.Blocked || rvs.Status == ReagentStatus.Inactive)
            {
                return;
            }
            rvs.Status = rs;
        }

        private void ResetReagentVialStatus(ReagentVialStatus rvs)
        {
            SetReagentVialStatus(rvs, ReagentStatus.Inactive);
        }

        public void CheckReagents(bool doCheck)
        {
        }

        /// <summary>
        /// Shows the thermometer matching the temperature state and the chassis temperature.
        /// </summary>
        /// <returns>true if the temperature is too high</returns>
        public bool HandleTemperature(TemperatureRI tempRI)
        {
            bool tooHigh = false;
            // The four thermometer pictures overlap at one position. Each listed state shows at
            // most one of them, TOO_LOW shows none, and a state not listed leaves visibility as it
            // was.
            switch (tempRI.State)
            {
                case TemperatureRI.TemperatureState.TEMPERATURE_STATE_TOO_LOW:
                    pictureBoxThermometerMediumHigh.Visible = false;
                    pictureBoxThermometerHigh.Visible = false;
                    pictureBoxThermometerTooHigh.Visible = false;
                    pictureBoxThermometerMediumLow.Visible = false;
                    break;
                case TemperatureRI.TemperatureState.TEMPERATURE_STATE_LOW:
                    pictureBoxThermometerMediumHigh.Visible = false;
                    pictureBoxThermometerHigh.Visible = false;
                    pictureBoxThermometerTooHigh.Visible = false;
                    pictureBoxThermometerMediumLow.Visible = true;
                    break;
                case TemperatureRI.TemperatureState.TEMPERATURE_STATE_MEDIUM:
                    pictureBoxThermometerMediumHigh.Visible = true;
                    pictureBoxThermometerHigh.Visible = false;
                    pictureBoxThermometerTooHigh.Visible = false;
                    pictureBoxThermometerMediumLow.Visible = false;
                    break;
                case TemperatureRI.TemperatureState.TEMPERATURE_STATE_HIGH:
                    pictureBoxThermometerMediumHigh.Visible = false;
                    pictureBoxThermometerHigh.Visible = true;
                    pictureBoxThermometerTooHigh.Visible = false;
                    pictureBoxThermometerMediumLow.Visible = false;
                    break;
                case TemperatureRI.TemperatureState.TEMPERATURE_STATE_TOO_HIGH:
                    pictureBoxThermometerMediumHigh.Visible = false;
                    pictureBoxThermometerHigh.Visible = false;
                    pictureBoxThermometerTooHigh.Visible = true;
                    pictureBoxThermometerMediumLow.Visible = false;
                    tooHigh = true;
                    break;
            }
            // "F1" keeps one decimal, so 36.54 gives "36.5 °C". The label is updated for every
            // state, including unlisted ones.
            labelTemperature.Text = tempRI.ChassisTemperature.ToString("F1") + " °C";
            return tooHigh;
        }

        /// <summary>
        /// Raised when a reagent indicator is clicked
        /// </summary>
        public event SimpleEventDelegate OnActivateCassetteCode;

        private void reagentVialStatus_Click(object sender, System.EventArgs e)
        {
            // Disables the form and shows the wait cursor while subscribers run. The finally block
            // restores both even if a subscriber throws, and the exception still propagates.
            this.Enabled = false;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                if (OnActivateCassetteCode != null)
                {
                    OnActivateCassetteCode();
                }
            }
            finally
            {
                this.Enabled = true;
                Cursor.Current = Cursors.Default;
            }
        }

        private void pictureBoxWashBinMissing_Click(object sender, System.EventArgs e)
        {
        }

        public void WashWarning(bool showWarning)
        {
            this.pictureBoxWashBinMissing.Visible = showWarning;
        }

        /// <summary>
        /// Makes the PrintErrorIndicator visible or not visible
        /// </summary>
        public void ShowPrinterErrorIndicator(bool doShow)
        {
            // The error and printing icons nearly overlap, so showing the error hides the printing
            // icon first. Hiding the error leaves the printing icon unchanged.
            if (doShow)
            {
                ShowPrintingIndicator(false);
            }
            pictureBoxPrinterError.Visible = doShow;
        }

        public void ShowPrintingIndicator(bool doShow)
        {
            pictureBoxPrinting.Visible = doShow;
        }

        public bool PrinterErrorIndicatorIsVisible()
        {
            return pictureBoxPrinterError.Visible;
        }

        private void timer1_Tick(object sender, System.EventArgs e)
        {
			DateTime now = DateTime.Now;
            // Short date plus the short time pattern from MyCultureInfo, which FormStatus_Load
            // sets up.
            string nowString = now.ToShortDateString() + " " + now.ToString(MyCultureInfo.ShortTimeFormat);
            // Assigning only when the text differs keeps the label from being rewritten on every
            // 500 ms tick within the same minute.
            if (!transparentLabelDateTime.Text.Equals(nowString))
			{
                transparentLabelDateTime.Text = nowString;
			}
            // Each tick also times out a stale operation icon and rescans the data directories,
            // which updates the media icon as a side effect. The returned path is discarded here.
            CheckLastCurrentOperation();
            GetDataDevice();
        }

        private void transparentPanelReagentIndicators_GotFocus(object sender, System.EventArgs e)
        {
        }


        private void pictureBoxPrinterError_Click(object sender, System.EventArgs e)
        {
            // A click on the error icon dismisses it.
            ShowPrinterErrorIndicator(false);
        }

        private bool _enableXMScanning = true;
        /// <summary>
        /// If false, will always return LastPatientDataDevice when execute GetDataDevice,
        /// else is GetDataDevice functioning normally.
        /// </summary>
        public bool EnableXMScanning
        {
            get { return _enableXMScanning; }
            set { _enableXMScanning = value; }
        }

        /// <summary>
        /// GetDataDevice returns this when scanning is off. This class only reads it, so its value
        /// comes from other code.
        /// </summary>
        public string LastPatientDataDevice = "Whatever";

		public string PATIENT_DATA_DEVICE_USB;
        public string PATIENT_DATA_DEVICE_SDMEM;
        public string PATIENT_DATA_DEVICE;

        public string GetDataDevice()
        {
            // With scanning off, neither the directory checks nor the media icon update happen.
            if (!EnableXMScanning)
            {
                return LastPatientDataDevice;
            }
            // USB wins when both directories exist. The result is the path ending in a backslash,
            // or an empty string when neither exists.
            if (Directory.Exists(PATIENT_DATA_DEVICE_USB))
            {
                SetExternalMedia(ExternalMedia.USBMemory);
                return PATIENT_DATA_DEVICE_USB;
            }
            else if (Directory.Exists(PATIENT_DATA_DEVICE_SDMEM))
            {
                SetExternalMedia(ExternalMedia.SDCard);
                return PATIENT_DATA_DEVICE_SDMEM;
            }
            else
            {
                SetExternalMedia(ExternalMedia.None);
                return "";
            }
        }

        /// <summary>
        /// Only pumps pending window messages; it does not change the icon.
        /// </summary>
        public void SetExternalMedia()
        {
            Application.DoEvents();
        }

        public void SetExternalMedia(ExternalMedia em)
        {
            //First check if media have changed
            if (currentExternalMedia == em)
            {
                // Repeated calls with the same media, such as every timer tick while a USB stick
                // stays in, return here without touching the image or pumping messages.
                return;
            }

            // Recorded before the image is set, so a failed image lookup is not retried on the
            // next call with the same value.
            currentExternalMedia = em;

            try
            {
                // Indices follow the image order InitializeComponent gives imageListExternalMedia.
                // Members not listed here are stored but leave the picture unchanged.
                switch (em)
                {
                    case ExternalMedia.None:
                        pictureBoxExternalMedia.Image = imageListExternalMedia.Images[0];
                        break;
                    case ExternalMedia.SDCard:
                        pictureBoxExternalMedia.Image = imageListExternalMedia.Images[1];
                        break;
                    case ExternalMedia.USBMemory:
                        pictureBoxExternalMedia.Image = imageListExternalMedia.Images[2];
                        break;
                    case ExternalMedia.SDCardSave:
                        pictureBoxExternalMedia.Image = imageListExternalMedia.Images[3];
                        break;
                    case ExternalMedia.USBMemorySave:
                        pictureBoxExternalMedia.Image = imageListExternalMedia.Images[4];
                        break;
                }
            }
            catch
            {
                // On failure, a FormYesNo dialog names the media value that could not be shown.
                FormYesNo.ShowDialog(string.Format("Unable to set {0}", em.ToString()));
            }


            // Pumps pending messages so the new icon paints at once. This can run other queued
            // handlers, including timer ticks, before the method returns.
            Application.DoEvents();
        }

        private void transparentPanelVials_Click(object sender, EventArgs e)
        {
            // Only after start-up does a click disable both indicator panels; before that the
            // click does nothing.
            if (this.Started)
            {
                EnableReagentAndVialIndicators(false);
            }
        }

        public void SetReagentsInfo(int position, MILEDEX.ViewLibrary.DataClasses.AbstractBottleInfo abi, bool isEmpty)
        {
            // Stays Unknown for any bottle class or SolutionIDCode not recognized below.
            EnumReagentType ert = EnumReagentType.Unknown;

            // AutoControl bottles map their high, medium and low codes to the Elevated, Normal and
            // Low control types.
            if (abi is BottleInfo_AutoControl)
            {
                switch (abi.SolutionIDCode)
                {
                    case "AutoControlHigh":
                        ert = EnumReagentType.ControlElevated;
                        break;
                    case "AutoControlMedium":
                        ert = EnumReagentType.ControlNormal;
                        break;
                    case "AutoControlLow":
                        ert = EnumReagentType.ControlLow;
                        break;
                }

            }
            else if (abi is BottleInfo_Calibrator)
            {
                ert = EnumReagentType.Calibrator;
            }
            else if (abi is BottleInfo_No_Bottle)
            {
                ert = EnumReagentType.Unknown;
            }
            else if (abi is BottleInfo_ReagentComposite)
            {
                switch (abi.SolutionIDCode)
                {
                    case "GlucoseReagentComposite":
                        ert = EnumReagentType.Glucose;
                        break;
                    case "LactateReagentComposite":
                        ert = EnumReagentType.Lactate;
                        break;
                    case "PyruvateReagentComposite":
                        ert = EnumReagentType.Pyruvate;
                        break;
                    case "GlycerolReagentComposite":
                        ert = EnumReagentType.Glycerol;
                        break;
                    case "GlutamateReagentComposite":
                        ert = EnumReagentType.Glutamate;
                        break;
                    case "UreaReagentComposite":
                        ert = EnumReagentType.Urea;
                        break;
                }
            }
            else if (abi is BottleInfo_ProductionTestComposite)
            {
                switch (abi.SolutionIDCode)
                {
                    case "Amidoblack":
                        ert = EnumReagentType.Production_Amidoblack;
                        break;
                    case "NO2":
                        ert = EnumReagentType.Production_NO2;
                        break;
                    case "H2O":
                        ert = EnumReagentType.Production_H20;
                        break;
                    case "GlucoseReag":
                        ert = EnumReagentType.Production_Glucose;
                        break;
                    case "H2O_limited":
                        ert = EnumReagentType.Production_H2OLimitedVolume;
                        break;
                    case "Calibrator":
                        ert = EnumReagentType.Production_Calib;
                        break;
                    case "Hypoclorite":
                        ert = EnumReagentType.CleaningFluid_Hypoclorite;
                        break;
                    case "NitricAcid":
                        ert = EnumReagentType.CleaningFluid_NitricAcid;
                        break;
                }
            }
            // isEmpty overrides everything. A reagent composite coded "LactateReagentComposite"
            // becomes Lactate, but with isEmpty true it is passed on as Unknown.
            if (isEmpty)
            {
                ert = EnumReagentType.Unknown;
                
            }
            // The private overload sets only ReagentType; AnalyteCode and ReagentCode keep
            // whatever values they already had.
            SetReagentsInfo(position, ert);
         }

        private void SetReagentsInfo(int position, EnumReagentType ert)
        {
            // The position must be 1..8, since GetReagentVial(int) returns null for anything else.
            // Both branches leave ReagentType equal to ert.
            ReagentVialStatus rvs = GetReagentVial(position);

            if (ert == EnumReagentType.Unknown)
            {
                rvs.ReagentType = EnumReagentType.Unknown;
            }
            else
            {
                rvs.ReagentType = ert;
            }
        }

		/// <summary>
		/// Used to get the catheters of a batch
		/// </summary>
		/// <param name="Name"></param>
		/// <returns></returns>
        public string[] GetBatchVialCatheters(string Name)
        {
            // Two passes: the first counts matches to size the array and the second fills it. A
            // vial matches when BatchVial is set and the control's Name equals the argument, and
            // with no match the result is null, not an empty array.
            int areaBoxesBelongingToGivenName = 0;
            VialStatus vs;
			foreach (Control c in this.transparentPanelVials.Controls)
            {
                if ((c as VialStatus) != null)
                {
                    vs = (c as VialStatus);
                    if ((vs.BatchVial) && (Name == vs.Name))
                    {
                        areaBoxesBelongingToGivenName ++;
                    }
                }
            }

            if (areaBoxesBelongingToGivenName == 0)
            {
                return null;
            }

            string[] catheterLocations = new string[areaBoxesBelongingToGivenName];

            int k = 0;
            // Entries follow the panel's child order (9..16, 8, 5, 6, 7, 4, 1, 2, 3), not vial
            // number.
            foreach (Control c in this.transparentPanelVials.Controls)
            {
                if ((c as VialStatus) != null)
                {
                    vs = (c as VialStatus);
                    if ((vs.BatchVial) && (Name == vs.Name))
                    {
                        catheterLocations[k] = vs.Catheter;
                        k++;
                    }
                }
            }

            return catheterLocations;
        }

        private void FormStatusBar_SizeChanged(object sender, EventArgs e)
        {
            // Pins the form to 800×32, which with no border equals the client size
            // InitializeComponent sets. The equality check stops the handler from running
            // endlessly: setting Size raises SizeChanged again, and that second pass finds the
            // sizes equal.
            Size size = new Size(800, 32);
            if (!this.Size.Equals(size))
            {
                this.Size = size;
            }
        }

        private void FormStatusBar_LocationChanged(object sender, EventArgs e)
        {
            // Same pattern for position: any move snaps back to (0, 568), the Location
            // InitializeComponent sets, and the equality check ends the re-raised event.
            Point location = new Point(0, 568);
            if (!this.Location.Equals(location))
            {
                this.Location = location;
            }
        }
    }
}
