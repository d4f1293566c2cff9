/*
 * Runs a borderless status form that shows sixteen sample vial indicators, eight reagent bottle
 * indicators, and icons for chassis and cell temperature, service, printing, storage media, usage
 * filter and brightness. Callers push state in through the Set, Handle and Check methods, which
 * turn run information, calibration data and bottle info into indicator properties. The
 * FormInitial passed to the constructor supplies the view controller and the sibling patient,
 * actions, graphs and parameter dialogs. LastShownDialog keeps a history of shown dialogs and,
 * with GotoDialog and the tab picture's mouse handlers, switches between the patient, actions and
 * graphs dialogs while keeping the tab image in step. A one-second timer and the LocationChanged
 * handler hold the form at a fixed screen position.
 */
using MILEDEX.Common.GUI;
using System;
using System.Drawing;
using System.Windows.Forms;
using MILEDEX.Common;
using MILEDEX.Common.GUI.Enums;
using MILEDEX.OSAccess;
using MILEDEX.RunInformation;
using MILEDEX.ViewLibrary;
using MILEDEX.ViewLibrary.DataClasses;
using MILEDEX.ViewLibrary.Enumerations;
using MILEDEX.WinCEControls;

namespace MILEDEX.UserGUI
{
    public class FormStatus : System.Windows.Forms.Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureBoxUrgentServiceNeeded;
        private System.Windows.Forms.PictureBox pictureBoxServiceNeeded;
        private System.Windows.Forms.PictureBox pictureBoxCurrentOperation;
        public MILEDEX.WinCEControls.TransparentLabel transparentLabelDateTime;
        private MILEDEX.WinCEControls.TransparentPanel transparentPanelVials;
        protected MILEDEX.WinCEControls.VialStatus vialStatus4;
        protected MILEDEX.WinCEControls.VialStatus vialStatus1;
        protected MILEDEX.WinCEControls.VialStatus vialStatus2;
        protected MILEDEX.WinCEControls.VialStatus vialStatus3;
        /// <summary>
        /// Owner passed to the constructor. Many methods reach the view controller, the parameters
        /// and the sibling dialogs through it, so it must be set before any of them run.
        /// </summary>
        private FormInitial formInitial;
        /// <summary>
        /// Time of the last accepted SetCurrentOperation call. CheckLastCurrentOperation compares
        /// it with the current time to expire an operation icon that has been shown for more than
        /// ten seconds.
        /// </summary>
        private DateTime LastCurrentOperationTime;
        private System.Windows.Forms.ImageList imageListCurrentOperation;

        /// <summary>
        /// InitializeComponent must run first, because the handlers attached below need the
        /// controls it creates. All eight reagent indicators share one click handler, which the
        /// designer also attaches to their panel. The tab picture starts disabled, so it raises no
        /// mouse events until EnableDialogSelector(true) is called.
        /// </summary>
        public FormStatus(FormInitial f)
        {
            InitializeComponent();
            formInitial = f;
            this.pictureBoxPrinterError.Click += new EventHandler(pictureBoxPrinterError_Click);

            this.reagentVialStatus1.Click += new System.EventHandler(this.reagentVialStatus_Click);
            this.reagentVialStatus2.Click += new System.EventHandler(this.reagentVialStatus_Click);
            this.reagentVialStatus3.Click += new System.EventHandler(this.reagentVialStatus_Click);
            this.reagentVialStatus4.Click += new System.EventHandler(this.reagentVialStatus_Click);
            this.reagentVialStatus5.Click += new System.EventHandler(this.reagentVialStatus_Click);
            this.reagentVialStatus6.Click += new System.EventHandler(this.reagentVialStatus_Click);
            this.reagentVialStatus7.Click += new System.EventHandler(this.reagentVialStatus_Click);
            this.reagentVialStatus8.Click += new System.EventHandler(this.reagentVialStatus_Click);
            pBoxDialogIndicator.Enabled = false;
            pBoxDialogIndicator.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pBoxDialogIndicator_MouseUp);
            this.pBoxDialogIndicator.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pBoxDialogIndicator_MouseDown);
        }

        /// <summary>
        /// Hiding stashes the current tab image in lastImage and clears the picture. Showing puts
        /// the stashed image back and forgets it, but only if something was stashed, so a show
        /// without an earlier hide leaves the picture as it is.
        /// </summary>
        public void HideDialogSelector(bool doHide)
        {
            if (doHide)
            {
                lastImage = pBoxDialogIndicator.Image;
                pBoxDialogIndicator.Image = null;
            }
            else
                if (lastImage != null)
            {
                pBoxDialogIndicator.Image = lastImage;
                lastImage = null;
            }
        }

        public void EnableDialogSelector(bool doEnable)
        {
            this.pBoxDialogIndicator.Enabled = doEnable;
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
        /// Tab images for the patient, actions and graphs tabs at indexes 0, 1 and 2. The
        /// LastShownDialog setter and IndicateTab both index this list.
        /// </summary>
        private System.Windows.Forms.ImageList imageListDialogIndicator;
        /// <summary>
        /// Last status accepted by SetCurrentOperation. CheckLastCurrentOperation never expires an
        /// empty or adMeasuring status, so those two stay until something else replaces them.
        /// </summary>
        private MILEDEX.RunInformation.SimpleStatusRI.StatusString LastCurrentOperation;
        /// <summary>
        /// Latched by SetCurrentOperation: adMeasuring sets it and adReady clears it, and other
        /// statuses leave it as it is. When a stale icon expires, it decides whether the
        /// adMeasuring icon comes back or the icon is cleared.
        /// </summary>
        private bool IsADConverting;
        private MILEDEX.WinCEControls.TransparentPanel transparentPanelReagentIndicators;
        private System.Windows.Forms.PictureBox pictureBoxWashBinMissing;
        private System.Windows.Forms.PictureBox pictureBoxThermometerHigh;
        private System.Windows.Forms.PictureBox pictureBoxThermometerTooHigh;
        private System.Windows.Forms.PictureBox pictureBoxThermometerMediumHigh;
        /// <summary>
        /// The designer enables it with a 1000 ms interval, so the position check in timer1_Tick
        /// runs about once a second for the whole life of the form.
        /// </summary>
        public System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.PictureBox pictureBoxUsageFilter;
        private System.Windows.Forms.ImageList imageListUsageFilter;
        private System.Windows.Forms.PictureBox pictureBoxThermometerMediumLow;
        /// <summary>
        /// USAGE_FILTER_WORLD, USAGE_FILTER_USA and USAGE_FILTER_UREA are indexes 0, 1 and 2 into
        /// imageListUsageFilter, in the order of the key names the designer assigns. SetUsage uses
        /// the first two.
        /// </summary>
        private const int USAGE_FILTER_WORLD = 0;
        private const int USAGE_FILTER_USA = 1;
        private System.Windows.Forms.PictureBox pictureBoxPrinterError;
        private System.Windows.Forms.PictureBox pictureBoxPrinting;
        private System.Windows.Forms.ImageList imageListExternalMedia;
        private System.Windows.Forms.PictureBox pictureBoxExternalMedia;
        private const int USAGE_FILTER_UREA = 2;
        /// <summary>
        /// Media kind the icon was last set for. SetExternalMedia(ExternalMedia) returns early when
        /// asked for this same value, and the icon click handler picks its message and choices from
        /// it.
        /// </summary>
        ExternalMedia currentExternalMedia;
        /// <summary>
        /// Maps a 1-based vial number to its indicator control. Any number outside 1 to 16,
        /// including 0 and negatives, gives null. Callers that use the result without a null check,
        /// such as GetVialStatus, OKToShowAnotherPatient and the copy methods, need the number to
        /// be in range.
        /// </summary>
        public MILEDEX.WinCEControls.VialStatus FindVialStatus(int vialPosition)
        {
            switch (vialPosition)
            {
                case 1:
                    return vialStatus1;
                case 2:
                    return vialStatus2;
                case 3:
                    return vialStatus3;
                case 4:
                    return vialStatus4;
                case 5:
                    return vialStatus5;
                case 6:
                    return vialStatus6;
                case 7:
                    return vialStatus7;
                case 8:
                    return vialStatus8;
                case 9:
                    return vialStatus9;
                case 10:
                    return vialStatus10;
                case 11:
                    return vialStatus11;
                case 12:
                    return vialStatus12;
                case 13:
                    return vialStatus13;
                case 14:
                    return vialStatus14;
                case 15:
                    return vialStatus15;
                case 16:
                    return vialStatus16;
                default:
                    return null;
            }
        }
        /// <summary>
        /// Vials 9 to 16 are declared here and vials 1 to 8 further down. FindVialStatus is the one
        /// place that maps numbers to these fields, so a new vial must be added there too.
        /// </summary>
        protected MILEDEX.WinCEControls.VialStatus vialStatus9;
        protected MILEDEX.WinCEControls.VialStatus vialStatus10;
        protected MILEDEX.WinCEControls.VialStatus vialStatus11;
        protected MILEDEX.WinCEControls.VialStatus vialStatus12;
        protected MILEDEX.WinCEControls.VialStatus vialStatus13;
        protected MILEDEX.WinCEControls.VialStatus vialStatus14;
        protected MILEDEX.WinCEControls.VialStatus vialStatus15;
        protected MILEDEX.WinCEControls.VialStatus vialStatus16;

        /// <summary>
        /// Reads and writes the stored media kind and nothing else. Unlike
        /// SetExternalMedia(ExternalMedia) it does not change the icon. Setting it first makes a
        /// later SetExternalMedia call with the same value return early without drawing.
        /// </summary>
        public ExternalMedia ExternalMedia
        {
            get
            {
                return currentExternalMedia;
            }
            set
            {
                currentExternalMedia = value;
            }
        }

        /// <summary>
        /// The eight reagent bottle indicators. The designer gives them Position 1 to 8, and
        /// GetReagentVial(int) and FindReagentIndicator(int) both map those numbers to these
        /// fields.
        /// </summary>
        private MILEDEX.WinCEControls.ReagentVialStatus reagentVialStatus8;
        private MILEDEX.WinCEControls.ReagentVialStatus reagentVialStatus7;
        private MILEDEX.WinCEControls.ReagentVialStatus reagentVialStatus6;
        private MILEDEX.WinCEControls.ReagentVialStatus reagentVialStatus5;
        private MILEDEX.WinCEControls.ReagentVialStatus reagentVialStatus4;
        private MILEDEX.WinCEControls.ReagentVialStatus reagentVialStatus3;
        private MILEDEX.WinCEControls.ReagentVialStatus reagentVialStatus2;
        private MILEDEX.WinCEControls.ReagentVialStatus reagentVialStatus1;
        protected MILEDEX.WinCEControls.VialStatus vialStatus8;
        protected MILEDEX.WinCEControls.VialStatus vialStatus5;
        protected MILEDEX.WinCEControls.VialStatus vialStatus6;
        protected MILEDEX.WinCEControls.VialStatus vialStatus7;

        private System.Windows.Forms.PictureBox pictureBox1;
        private MILEDEX.WinCEControls.ColoredButton coloredButtonShutDown;
        private System.Windows.Forms.PictureBox pBoxDialogIndicator;
        /// <summary>
        /// While this panel is visible, the LastShownDialog getter returns the newest history entry
        /// as it is and does not activate the tab's dialog.
        /// </summary>
        internal System.Windows.Forms.Panel pnlUserManualIsLocated;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Set by GotoDialog to record whether the requested switch went ahead. The tab MouseUp
        /// handler reads it afterwards to decide whether to draw the new tab. It keeps its old
        /// value when no GotoDialog call is made.
        /// </summary>
        private bool doMoveToNextMenu;
        public MILEDEX.WinCEControls.TransparentLabel labelTemperature;
        public MILEDEX.WinCEControls.TransparentLabel labelCellTemperature;
        private System.Windows.Forms.PictureBox pictureBoxCellTemperatureTooHigh;
        private System.Windows.Forms.PictureBox pictureBoxCellTemperatureTooLow;
        private System.Windows.Forms.PictureBox pictureBoxCellTemperatureOK;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox pboxBrightnessLight;
        private System.Windows.Forms.PictureBox pBoxBrightnessDark;
        private System.Windows.Forms.PictureBox pboxShowStatus;
        /// <summary>
        /// Tab image stashed by HideDialogSelector(true), then put back and cleared by
        /// HideDialogSelector(false).
        /// </summary>
        private System.Drawing.Image lastImage;
        private bool _started;
        /// <summary>
        /// Armed by any mouse press on the form's own surface. It is cleared by the next GotFocus,
        /// or by GotoDialog when a switch is made. While it is set, regaining focus brings the
        /// graphs form back to the front if graphs was the last dialog.
        /// </summary>
        private bool pendingFocus;

        /// <summary>
        /// Setting it to true also enables both indicator panels. Setting it to false only stores
        /// the flag and leaves the panels as they are.
        /// </summary>
        public bool Started
        {
            get
            {
                return _started;
            }
            set
            {
                _started = value;
                if (value)
                    EnableReagentAndVialIndicators(true);
            }
        }

        /// <summary>
        /// Enabling or disabling the panel applies to all eight reagent indicators inside it. While
        /// the panel is disabled their clicks are not delivered.
        /// </summary>
        public void EnablereagentVialStatus(bool doEnable)
        {
            this.transparentPanelReagentIndicators.Enabled = doEnable;
        }

        public void EnableVialIndicators(bool doEnable)
        {
            this.transparentPanelVials.Enabled = doEnable;
        }

        public void ShowShutdownButton(bool visible)
        {
            this.coloredButtonShutDown.Visible = visible;
        }

        /// <summary>
        /// Enables or disables the whole form. The tab image is redrawn only when enabling with a
        /// tab other than ditNone. DialogIndicator itself is never changed here, so only currentTab
        /// follows dit.
        /// </summary>
        public void DoEnable(bool enable, DialogIndicatorTab dit)
        {
            this.Enabled = enable;
            if ((dit != DialogIndicatorTab.ditNone) && enable)
                IndicateTab(dit);
        }

        public void EnableReagentAndVialIndicators(bool doEnable)
        {
            EnableVialIndicators(doEnable);
            EnablereagentVialStatus(doEnable);
        }

        /// <summary>
        /// Sets all eight reagent indicators without any hardware check. ShowReagentIndicators, by
        /// contrast, keeps positions 7 and 8 hidden on RENNODEX hardware.
        /// </summary>
        public void ShowreagentVialStatus(bool doShow)
        {
            reagentVialStatus1.Visible = doShow;
            reagentVialStatus2.Visible = doShow;
            reagentVialStatus3.Visible = doShow;
            reagentVialStatus4.Visible = doShow;
            reagentVialStatus5.Visible = doShow;
            reagentVialStatus6.Visible = doShow;
            reagentVialStatus7.Visible = doShow;
            reagentVialStatus8.Visible = doShow;
        }

        /// <summary>
        /// Walks positions 1 to 8 in order and collects the analyte code of each bottle that is not
        /// Empty and has a non-null code. Empty strings are kept, and SetReagentVialType writes an
        /// empty string for calibrators and unlisted types. Example: a full glucose bottle at 1, an
        /// empty lactate bottle at 2 and a full calibrator typed through SetReagentVialType at 3
        /// give {"Glucose", ""}.
        /// </summary>
        public string[] GetInsertedAnalytes()
        {
            System.Collections.Generic.List<string> insertedAnalytes = new System.Collections.Generic.List<string>();
            for (int i = 1; i < 9; i++)
            {
                ReagentVialStatus reagentVS = this.GetReagentVial(i);
                if (reagentVS != null)
                {
                    if ((GetReagentVial(i).Remaining != RemainingReagentEnum.Empty)
                        && (reagentVS.AnalyteCode != null))
                    {
                        insertedAnalytes.Add(GetReagentVial(i).AnalyteCode);
                    }
                }
            }
            return insertedAnalytes.ToArray();
        }

        /// <summary>
        /// Converts a DialogForm value to the nested FormsEnum. DialogFormOverride and
        /// DialogFormStatusMessages also exist in FormsEnum but have no case here, so they fall to
        /// the default, DialogFormInitial, like any other unlisted value.
        /// </summary>
        public FormsEnum GetLastShownDialogEnum(DialogForm df)
        {
            switch (df)
            {
                case DialogForm.DialogFormInitial:
                    return FormsEnum.DialogFormInitial;
                case DialogForm.DialogFormBatchNew:
                    return FormsEnum.DialogFormBatchNew;
                case DialogForm.DialogFormCassetteCode:
                    return FormsEnum.DialogFormCassetteCode;
                case DialogForm.DialogFormForscusVials:
                    return FormsEnum.DialogFormForscusVials;
                case DialogForm.DialogFormPatient:
                    return FormsEnum.DialogFormPatient;
                case DialogForm.DialogFormActions:
                    return FormsEnum.DialogFormActions;
                case DialogForm.DialogFormGraphs:
                    return FormsEnum.DialogFormGraphs;
                default:
                    return FormsEnum.DialogFormInitial;
            }
        }

        public enum FormsEnum
        {
            DialogFormInitial = 0,
            DialogFormOverride = 1,
            DialogFormBatchNew = 2,
            DialogFormCassetteCode = 3,
            DialogFormForscusVials = 4,
            DialogFormPatient = 5,
            DialogFormActions = 6,
            DialogFormGraphs = 7,
            DialogFormStatusMessages = 8
        }



        /// <summary>
        /// Tab recorded as active. It starts at the patient tab and is written by the
        /// LastShownDialog setter and by GotoDialog when a switch happens. The getter and the
        /// MouseUp handler read it to choose which dialog to activate or switch from.
        /// </summary>
        public DialogIndicatorTab DialogIndicator = DialogIndicatorTab.ditPatient;
        /// <summary>
        /// ditNone stands for no tab. DoEnable skips the redraw for it, and IndicateTab records it
        /// without changing the image.
        /// </summary>
        public enum DialogIndicatorTab
        {
            ditNone,
            ditPatient,
            ditActions,
            ditGraph
        }

        /// <summary>
        /// Snapshot of LastShownDialog taken at the start of each reagent indicator click, before
        /// any dialog switch.
        /// </summary>
        public DialogForm LastDialogWhenReagentClick;

        /// <summary>
        /// Updated by the LastShownDialog setter for the dialog kinds it lists. For
        /// DialogFormStatusMessages it takes the history entry just before the newest one, which is
        /// the dialog that was shown before the messages.
        /// </summary>
        public DialogForm LastRackHolderOutDialog = DialogForm.DialogFormActions;

        /// <summary>
        /// The newest entry of the LastShownDialogs history. Reading it can switch dialogs. Writing
        /// it updates the history, the tab picture, DialogIndicator and LastRackHolderOutDialog.
        /// </summary>
        public DialogForm LastShownDialog
        {
            get
            {
                // An empty history returns DialogFormInitial with no side effects.
                if (LastShownDialogs.Count > 0)
                {
                    //Add special case if ditPatient is the active tab but no dialog is shown 
                    if ((DialogForm)LastShownDialogs[LastShownDialogs.Count - 1] == DialogForm.DialogFormInitial
                        && !pnlUserManualIsLocated.Visible)
                    {
                        // When the history ends in DialogFormInitial and the manual panel is
                        // hidden, the getter activates the current tab's dialog, shows the tab
                        // picture and makes that dialog top-most before returning it. Nothing is
                        // added to the history, so every read in this state repeats the
                        // activation. The actions tab passes DialogFormRennodexParameters to
                        // SetTopMostDialog but returns DialogFormActions.
                        switch (DialogIndicator)
                        {
                            case DialogIndicatorTab.ditPatient:
                                formInitial.formPatient.ActivateForm();
                                pBoxDialogIndicator.Visible = true;
                                SetTopMostDialog(DialogForm.DialogFormPatient);
                                return DialogForm.DialogFormPatient;
                            case DialogIndicatorTab.ditActions:
                                formInitial.formActions.ActivateForm();
                                pBoxDialogIndicator.Visible = true;
                                SetTopMostDialog(DialogForm.DialogFormRennodexParameters);
                                return DialogForm.DialogFormActions;
                            case DialogIndicatorTab.ditGraph:
                                formInitial.formGraphs.ActivateForm();
                                pBoxDialogIndicator.Visible = true;
                                SetTopMostDialog(DialogForm.DialogFormGraphs);
                                return DialogForm.DialogFormGraphs;
                        }
                    }
                    return (DialogForm)LastShownDialogs[LastShownDialogs.Count - 1];
                }
                return DialogForm.DialogFormInitial;
            }

            // The history is updated before the switch so that, for DialogFormStatusMessages,
            // NextToLastShownDialog sees the dialog shown before it. Patient, actions and graphs
            // also set the tab image and DialogIndicator. StatusMessages, Override, BatchNew,
            // CassetteCode and ForscusVials keep the current image. Any unlisted kind, such as
            // DialogFormInitial, clears the image. Any exception is swallowed, and the history may
            // already have changed by then.
            set
            {
                try
                {
                    UpdateLastShownDialogs(value);

                    switch (value)
                    {

                        case DialogForm.DialogFormStatusMessages:
                            LastRackHolderOutDialog = NextToLastShownDialog();
                            break;

                        case DialogForm.DialogFormOverride:
                            LastRackHolderOutDialog = DialogForm.DialogFormOverride;
                            break;

                        case DialogForm.DialogFormBatchNew:
                            LastRackHolderOutDialog = DialogForm.DialogFormBatchNew;
                            break;

                        case DialogForm.DialogFormCassetteCode:
                            LastRackHolderOutDialog = DialogForm.DialogFormCassetteCode;
                            break;

                        case DialogForm.DialogFormForscusVials:
                            LastRackHolderOutDialog = DialogForm.DialogFormForscusVials;
                            break;

                        case DialogForm.DialogFormPatient:

                            this.pBoxDialogIndicator.Image = imageListDialogIndicator.Images[0];
                            DialogIndicator = DialogIndicatorTab.ditPatient;
                            LastRackHolderOutDialog = DialogForm.DialogFormPatient;

                            break;

                        case DialogForm.DialogFormActions:
                            this.pBoxDialogIndicator.Image = imageListDialogIndicator.Images[1];
                            DialogIndicator = DialogIndicatorTab.ditActions;
                            LastRackHolderOutDialog = DialogForm.DialogFormActions;

                            break;

                        case DialogForm.DialogFormGraphs:
                            this.pBoxDialogIndicator.Image = imageListDialogIndicator.Images[2];
                            DialogIndicator = DialogIndicatorTab.ditGraph;
                            LastRackHolderOutDialog = DialogForm.DialogFormGraphs;

                            break;

                        default:
                            {
                                this.pBoxDialogIndicator.Image = null;
                                break;
                            }
                    }

                    // Written only when the switch completes without an exception. The getter
                    // reads the history list, not this field.
                    _LastShownDialog = value;
                }
                catch
                {
                }
            }
        }

        DialogForm _LastShownDialog = DialogForm.DialogFormInitial;
        /// <summary>
        /// Private lookup by analyte code over positions 1 to FormInitial.NR_OF_REAGENT_VIALS. It
        /// returns the first indicator whose AnalyteCode equals the argument exactly, or null.
        /// Positions above 8 give null from GetReagentVial(int) and are skipped. CheckReagents
        /// passes a null result on to setters that ignore it.
        /// </summary>
        MILEDEX.WinCEControls.ReagentVialStatus GetReagentVial(string analyteCode)
        {
            for (int i = 0; i < FormInitial.NR_OF_REAGENT_VIALS; i++)
            {
                ReagentVialStatus rs = GetReagentVial(i + 1);
                if (rs != null)
                {
                    if (rs.AnalyteCode == analyteCode)
                        return rs;
                }
            }
            return null;
        }

        /// <summary>
        /// Running maximum and minimum of the bottle temperature since the last log row. They start
        /// at the opposite extremes so that the first reading becomes both, and TemperatureLog sets
        /// them back after every row.
        /// </summary>
        private double theMaxTemperature = double.MinValue;
        private double theMinTemperature = double.MaxValue;
        /// <summary>
        /// Time of the last bottle temperature row. DateTime.MinValue lets the first ten-minute
        /// mark after start-up be logged without waiting.
        /// </summary>
        private System.DateTime theLastTemperatureInLog = DateTime.MinValue;

        /// <summary>
        /// Cell temperature counterparts of the fields above, kept separately by
        /// CellTemperatureLog.
        /// </summary>
        private double theMaxCellTemperature = double.MinValue;
        private double theMinCellTemperature = double.MaxValue;
        private System.DateTime theLastCellTemperatureInLog = DateTime.MinValue;

        /// <summary>
        /// Tab the last MouseUp on the tab area aimed at. A release outside the tab band redraws
        /// this tab, which undoes the highlight drawn on MouseDown.
        /// </summary>
        DialogIndicatorTab nextTab = DialogIndicatorTab.ditPatient;

        /// <summary>
        /// Dialog history, newest last, kept by UpdateLastShownDialogs. DialogForm values are boxed
        /// in the ArrayList and cast back when read.
        /// </summary>
        System.Collections.ArrayList LastShownDialogs = new System.Collections.ArrayList();



        /// <summary>
        /// Returns the entry just before the newest one, or DialogFormInitial when the history has
        /// fewer than two entries.
        /// </summary>
        public DialogForm NextToLastShownDialog()
        {
            if (LastShownDialogs.Count > 1)
                return (DialogForm)LastShownDialogs[LastShownDialogs.Count - 2];
            return DialogForm.DialogFormInitial;
        }

        /// <summary>
        /// Finds the first entry equal to df. From that point it removes entries one at a time with
        /// ArrayList.Remove, which removes the first equal value, until it meets a
        /// DialogFormPatient entry; that entry and everything after it stay. Then df is appended.
        /// Examples: [Patient, Actions, CassetteCode] showing Actions gives [Patient, Actions];
        /// [Actions, Patient, Graphs] showing Actions gives [Patient, Graphs, Actions]; [Patient,
        /// Actions] showing Patient gives [Patient, Actions, Patient].
        /// </summary>
        private void UpdateLastShownDialogs(DialogForm df)
        {

            if (LastShownDialogs.Count == 0)
            {
                LastShownDialogs.Add(df);
                return;
            }

            for (int i = 0; i < LastShownDialogs.Count; i++)
            {
                if (((DialogForm)LastShownDialogs[i]).Equals(df))
                {
                    while (i < LastShownDialogs.Count)
                    {
                        if ((DialogForm)LastShownDialogs[i] != DialogForm.DialogFormPatient)
                            LastShownDialogs.Remove(LastShownDialogs[i]);
                        else
                            break;
                    }
                    break;
                }
            }
            LastShownDialogs.Add(df);
        }

        /// <summary>
        /// Makes one of the patient, parameters and graphs forms top-most and clears the flag on
        /// the other two. Any other value changes nothing. The argument is returned as it was
        /// given.
        /// </summary>
        public DialogForm SetTopMostDialog(DialogForm df)
        {
            switch (df)
            {
                case DialogForm.DialogFormPatient:
                    formInitial.formPatient.TopMost = true;
                    formInitial.formRennodexParameters.TopMost = false;
                    formInitial.formGraphs.TopMost = false;
                    break;
                case DialogForm.DialogFormRennodexParameters:
                    formInitial.formPatient.TopMost = false;
                    formInitial.formRennodexParameters.TopMost = true;
                    formInitial.formGraphs.TopMost = false;
                    break;
                case DialogForm.DialogFormGraphs:
                    formInitial.formPatient.TopMost = false;
                    formInitial.formRennodexParameters.TopMost = false;
                    formInitial.formGraphs.TopMost = true;
                    break;
            }
            return df;
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormStatus));
            this.pictureBoxUrgentServiceNeeded = new System.Windows.Forms.PictureBox();
            this.pictureBoxServiceNeeded = new System.Windows.Forms.PictureBox();
            this.pictureBoxCurrentOperation = new System.Windows.Forms.PictureBox();
            this.imageListCurrentOperation = new System.Windows.Forms.ImageList(this.components);
            this.imageListDialogIndicator = new System.Windows.Forms.ImageList(this.components);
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
            this.imageListExternalMedia = new System.Windows.Forms.ImageList(this.components);
            this.pictureBoxExternalMedia = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pBoxDialogIndicator = new System.Windows.Forms.PictureBox();
            this.pnlUserManualIsLocated = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.pBoxBrightnessDark = new System.Windows.Forms.PictureBox();
            this.pictureBoxCellTemperatureTooHigh = new System.Windows.Forms.PictureBox();
            this.pictureBoxCellTemperatureTooLow = new System.Windows.Forms.PictureBox();
            this.pictureBoxCellTemperatureOK = new System.Windows.Forms.PictureBox();
            this.pboxBrightnessLight = new System.Windows.Forms.PictureBox();
            this.labelCellTemperature = new MILEDEX.WinCEControls.TransparentLabel();
            this.labelTemperature = new MILEDEX.WinCEControls.TransparentLabel();
            this.coloredButtonShutDown = new MILEDEX.WinCEControls.ColoredButton();
            this.transparentLabelDateTime = new MILEDEX.WinCEControls.TransparentLabel();
            this.transparentPanelReagentIndicators = new MILEDEX.WinCEControls.TransparentPanel();
            this.reagentVialStatus1 = new MILEDEX.WinCEControls.ReagentVialStatus();
            this.reagentVialStatus2 = new MILEDEX.WinCEControls.ReagentVialStatus();
            this.reagentVialStatus3 = new MILEDEX.WinCEControls.ReagentVialStatus();
            this.reagentVialStatus4 = new MILEDEX.WinCEControls.ReagentVialStatus();
            this.reagentVialStatus5 = new MILEDEX.WinCEControls.ReagentVialStatus();
            this.reagentVialStatus6 = new MILEDEX.WinCEControls.ReagentVialStatus();
            this.reagentVialStatus7 = new MILEDEX.WinCEControls.ReagentVialStatus();
            this.reagentVialStatus8 = new MILEDEX.WinCEControls.ReagentVialStatus();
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
            this.vialStatus7 = new MILEDEX.WinCEControls.VialStatus();
            this.vialStatus6 = new MILEDEX.WinCEControls.VialStatus();
            this.vialStatus5 = new MILEDEX.WinCEControls.VialStatus();
            this.vialStatus4 = new MILEDEX.WinCEControls.VialStatus();
            this.vialStatus1 = new MILEDEX.WinCEControls.VialStatus();
            this.vialStatus2 = new MILEDEX.WinCEControls.VialStatus();
            this.vialStatus3 = new MILEDEX.WinCEControls.VialStatus();
            this.pboxShowStatus = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxUrgentServiceNeeded)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxServiceNeeded)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCurrentOperation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWashBinMissing)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxThermometerMediumLow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxThermometerHigh)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxThermometerTooHigh)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxThermometerMediumHigh)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxUsageFilter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPrinterError)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPrinting)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxExternalMedia)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pBoxDialogIndicator)).BeginInit();
            this.pnlUserManualIsLocated.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pBoxBrightnessDark)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCellTemperatureTooHigh)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCellTemperatureTooLow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCellTemperatureOK)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pboxBrightnessLight)).BeginInit();
            this.transparentPanelReagentIndicators.SuspendLayout();
            this.transparentPanelVials.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pboxShowStatus)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBoxUrgentServiceNeeded
            // 
            resources.ApplyResources(this.pictureBoxUrgentServiceNeeded, "pictureBoxUrgentServiceNeeded");
            this.pictureBoxUrgentServiceNeeded.Name = "pictureBoxUrgentServiceNeeded";
            this.pictureBoxUrgentServiceNeeded.TabStop = false;
            // 
            // pictureBoxServiceNeeded
            // 
            resources.ApplyResources(this.pictureBoxServiceNeeded, "pictureBoxServiceNeeded");
            this.pictureBoxServiceNeeded.Name = "pictureBoxServiceNeeded";
            this.pictureBoxServiceNeeded.TabStop = false;
            // 
            // pictureBoxCurrentOperation
            // 
            resources.ApplyResources(this.pictureBoxCurrentOperation, "pictureBoxCurrentOperation");
            this.pictureBoxCurrentOperation.Name = "pictureBoxCurrentOperation";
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
            // imageListDialogIndicator
            // 
            this.imageListDialogIndicator.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListDialogIndicator.ImageStream")));
            this.imageListDialogIndicator.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListDialogIndicator.Images.SetKeyName(0, "Tab 1 Symbol active.bmp");
            this.imageListDialogIndicator.Images.SetKeyName(1, "Tab 2 active Symbol.bmp");
            this.imageListDialogIndicator.Images.SetKeyName(2, "Tab 3 active symbol.bmp");
            // 
            // pictureBoxWashBinMissing
            // 
            resources.ApplyResources(this.pictureBoxWashBinMissing, "pictureBoxWashBinMissing");
            this.pictureBoxWashBinMissing.Name = "pictureBoxWashBinMissing";
            this.pictureBoxWashBinMissing.TabStop = false;
            this.pictureBoxWashBinMissing.Click += new System.EventHandler(this.pictureBoxWashBinMissing_Click);
            // 
            // pictureBoxThermometerMediumLow
            // 
            resources.ApplyResources(this.pictureBoxThermometerMediumLow, "pictureBoxThermometerMediumLow");
            this.pictureBoxThermometerMediumLow.Name = "pictureBoxThermometerMediumLow";
            this.pictureBoxThermometerMediumLow.TabStop = false;
            // 
            // pictureBoxThermometerHigh
            // 
            resources.ApplyResources(this.pictureBoxThermometerHigh, "pictureBoxThermometerHigh");
            this.pictureBoxThermometerHigh.Name = "pictureBoxThermometerHigh";
            this.pictureBoxThermometerHigh.TabStop = false;
            // 
            // pictureBoxThermometerTooHigh
            // 
            resources.ApplyResources(this.pictureBoxThermometerTooHigh, "pictureBoxThermometerTooHigh");
            this.pictureBoxThermometerTooHigh.Name = "pictureBoxThermometerTooHigh";
            this.pictureBoxThermometerTooHigh.TabStop = false;
            // 
            // pictureBoxThermometerMediumHigh
            // 
            resources.ApplyResources(this.pictureBoxThermometerMediumHigh, "pictureBoxThermometerMediumHigh");
            this.pictureBoxThermometerMediumHigh.Name = "pictureBoxThermometerMediumHigh";
            this.pictureBoxThermometerMediumHigh.TabStop = false;
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // pictureBoxUsageFilter
            // 
            resources.ApplyResources(this.pictureBoxUsageFilter, "pictureBoxUsageFilter");
            this.pictureBoxUsageFilter.Name = "pictureBoxUsageFilter";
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
            resources.ApplyResources(this.pictureBoxPrinterError, "pictureBoxPrinterError");
            this.pictureBoxPrinterError.Name = "pictureBoxPrinterError";
            this.pictureBoxPrinterError.TabStop = false;
            // 
            // pictureBoxPrinting
            // 
            resources.ApplyResources(this.pictureBoxPrinting, "pictureBoxPrinting");
            this.pictureBoxPrinting.Name = "pictureBoxPrinting";
            this.pictureBoxPrinting.TabStop = false;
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
            resources.ApplyResources(this.pictureBoxExternalMedia, "pictureBoxExternalMedia");
            this.pictureBoxExternalMedia.Name = "pictureBoxExternalMedia";
            this.pictureBoxExternalMedia.TabStop = false;
            this.pictureBoxExternalMedia.Click += new System.EventHandler(this.pictureBoxExternalMedia_Click);
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // pBoxDialogIndicator
            // 
            resources.ApplyResources(this.pBoxDialogIndicator, "pBoxDialogIndicator");
            this.pBoxDialogIndicator.Name = "pBoxDialogIndicator";
            this.pBoxDialogIndicator.TabStop = false;
            // 
            // pnlUserManualIsLocated
            // 
            this.pnlUserManualIsLocated.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(102)))));
            this.pnlUserManualIsLocated.Controls.Add(this.label1);
            resources.ApplyResources(this.pnlUserManualIsLocated, "pnlUserManualIsLocated");
            this.pnlUserManualIsLocated.Name = "pnlUserManualIsLocated";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Name = "label1";
            // 
            // pBoxBrightnessDark
            // 
            resources.ApplyResources(this.pBoxBrightnessDark, "pBoxBrightnessDark");
            this.pBoxBrightnessDark.Name = "pBoxBrightnessDark";
            this.pBoxBrightnessDark.TabStop = false;
            this.pBoxBrightnessDark.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pboxBrightness_MouseDown);
            // 
            // pictureBoxCellTemperatureTooHigh
            // 
            resources.ApplyResources(this.pictureBoxCellTemperatureTooHigh, "pictureBoxCellTemperatureTooHigh");
            this.pictureBoxCellTemperatureTooHigh.Name = "pictureBoxCellTemperatureTooHigh";
            this.pictureBoxCellTemperatureTooHigh.TabStop = false;
            // 
            // pictureBoxCellTemperatureTooLow
            // 
            resources.ApplyResources(this.pictureBoxCellTemperatureTooLow, "pictureBoxCellTemperatureTooLow");
            this.pictureBoxCellTemperatureTooLow.Name = "pictureBoxCellTemperatureTooLow";
            this.pictureBoxCellTemperatureTooLow.TabStop = false;
            // 
            // pictureBoxCellTemperatureOK
            // 
            resources.ApplyResources(this.pictureBoxCellTemperatureOK, "pictureBoxCellTemperatureOK");
            this.pictureBoxCellTemperatureOK.Name = "pictureBoxCellTemperatureOK";
            this.pictureBoxCellTemperatureOK.TabStop = false;
            // 
            // pboxBrightnessLight
            // 
            resources.ApplyResources(this.pboxBrightnessLight, "pboxBrightnessLight");
            this.pboxBrightnessLight.Name = "pboxBrightnessLight";
            this.pboxBrightnessLight.TabStop = false;
            this.pboxBrightnessLight.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pboxBrightness_MouseDown);
            // 
            // labelCellTemperature
            // 
            this.labelCellTemperature.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(102)))));
            this.labelCellTemperature.Blink = 0;
            resources.ApplyResources(this.labelCellTemperature, "labelCellTemperature");
            this.labelCellTemperature.ForeColor = System.Drawing.Color.White;
            this.labelCellTemperature.FrameColor = System.Drawing.Color.Black;
            this.labelCellTemperature.Framed = false;
            this.labelCellTemperature.Name = "labelCellTemperature";
            this.labelCellTemperature.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.labelCellTemperature.Transparent = false;
            // 
            // labelTemperature
            // 
            this.labelTemperature.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(102)))));
            this.labelTemperature.Blink = 0;
            resources.ApplyResources(this.labelTemperature, "labelTemperature");
            this.labelTemperature.ForeColor = System.Drawing.Color.White;
            this.labelTemperature.FrameColor = System.Drawing.Color.Black;
            this.labelTemperature.Framed = false;
            this.labelTemperature.Name = "labelTemperature";
            this.labelTemperature.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.labelTemperature.Transparent = false;
            // 
            // coloredButtonShutDown
            // 
            this.coloredButtonShutDown.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.coloredButtonShutDown.BackColorControl = null;
            this.coloredButtonShutDown.Blink = 0;
            this.coloredButtonShutDown.DrawStyle = MILEDEX.WinCEControls.DrawStyleEnum.Image;
            resources.ApplyResources(this.coloredButtonShutDown, "coloredButtonShutDown");
            this.coloredButtonShutDown.LastControl = null;
            this.coloredButtonShutDown.MultipleLines = false;
            this.coloredButtonShutDown.Name = "coloredButtonShutDown";
            this.coloredButtonShutDown.NextControl = null;
            this.coloredButtonShutDown.NormalImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonShutDown.NormalImage")));
            this.coloredButtonShutDown.PressedImage = ((System.Drawing.Image)(resources.GetObject("coloredButtonShutDown.PressedImage")));
            this.coloredButtonShutDown.RepeatKey = false;
            this.coloredButtonShutDown.Transparent = true;
            this.coloredButtonShutDown.Type = MILEDEX.WinCEControls.KeyType.OK;
            this.coloredButtonShutDown.Click += new System.EventHandler(this.coloredButtonShutDown_Click);
            // 
            // transparentLabelDateTime
            // 
            this.transparentLabelDateTime.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(102)))));
            this.transparentLabelDateTime.Blink = 0;
            resources.ApplyResources(this.transparentLabelDateTime, "transparentLabelDateTime");
            this.transparentLabelDateTime.ForeColor = System.Drawing.Color.White;
            this.transparentLabelDateTime.FrameColor = System.Drawing.Color.Black;
            this.transparentLabelDateTime.Framed = false;
            this.transparentLabelDateTime.Name = "transparentLabelDateTime";
            this.transparentLabelDateTime.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.transparentLabelDateTime.Transparent = false;
            // 
            // transparentPanelReagentIndicators
            // 
            this.transparentPanelReagentIndicators.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(102)))));
            this.transparentPanelReagentIndicators.Controls.Add(this.reagentVialStatus1);
            this.transparentPanelReagentIndicators.Controls.Add(this.reagentVialStatus2);
            this.transparentPanelReagentIndicators.Controls.Add(this.reagentVialStatus3);
            this.transparentPanelReagentIndicators.Controls.Add(this.reagentVialStatus4);
            this.transparentPanelReagentIndicators.Controls.Add(this.reagentVialStatus5);
            this.transparentPanelReagentIndicators.Controls.Add(this.reagentVialStatus6);
            this.transparentPanelReagentIndicators.Controls.Add(this.reagentVialStatus7);
            this.transparentPanelReagentIndicators.Controls.Add(this.reagentVialStatus8);
            this.transparentPanelReagentIndicators.Frame = MILEDEX.WinCEControls.FrameType.None;
            this.transparentPanelReagentIndicators.Framed = false;
            resources.ApplyResources(this.transparentPanelReagentIndicators, "transparentPanelReagentIndicators");
            this.transparentPanelReagentIndicators.Name = "transparentPanelReagentIndicators";
            this.transparentPanelReagentIndicators.PenColor = System.Drawing.Color.Black;
            this.transparentPanelReagentIndicators.Transparent = false;
            this.transparentPanelReagentIndicators.Click += new System.EventHandler(this.reagentVialStatus_Click);
            this.transparentPanelReagentIndicators.GotFocus += new System.EventHandler(this.transparentPanelReagentIndicators_GotFocus);
            // 
            // reagentVialStatus1
            // 
            this.reagentVialStatus1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(102)))));
            this.reagentVialStatus1.Blink = false;
            this.reagentVialStatus1.LinearityInterval = MILEDEX.WinCEControls.LinearityIntervalEnum.NotDisplayed;
            resources.ApplyResources(this.reagentVialStatus1, "reagentVialStatus1");
            this.reagentVialStatus1.Name = "reagentVialStatus1";
            this.reagentVialStatus1.Position = 1;
            this.reagentVialStatus1.ReagentType = MILEDEX.WinCEControls.EnumReagentType.Unknown;
            this.reagentVialStatus1.Remaining = MILEDEX.WinCEControls.RemainingReagentEnum.Full;
            this.reagentVialStatus1.Silent = true;
            this.reagentVialStatus1.Status = MILEDEX.WinCEControls.ReagentStatus.Inactive;
            // 
            // reagentVialStatus2
            // 
            this.reagentVialStatus2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(102)))));
            this.reagentVialStatus2.Blink = false;
            this.reagentVialStatus2.LinearityInterval = MILEDEX.WinCEControls.LinearityIntervalEnum.NotDisplayed;
            resources.ApplyResources(this.reagentVialStatus2, "reagentVialStatus2");
            this.reagentVialStatus2.Name = "reagentVialStatus2";
            this.reagentVialStatus2.Position = 2;
            this.reagentVialStatus2.ReagentType = MILEDEX.WinCEControls.EnumReagentType.Unknown;
            this.reagentVialStatus2.Remaining = MILEDEX.WinCEControls.RemainingReagentEnum.Full;
            this.reagentVialStatus2.Silent = true;
            this.reagentVialStatus2.Status = MILEDEX.WinCEControls.ReagentStatus.Inactive;
            // 
            // reagentVialStatus3
            // 
            this.reagentVialStatus3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(102)))));
            this.reagentVialStatus3.Blink = false;
            this.reagentVialStatus3.LinearityInterval = MILEDEX.WinCEControls.LinearityIntervalEnum.NotDisplayed;
            resources.ApplyResources(this.reagentVialStatus3, "reagentVialStatus3");
            this.reagentVialStatus3.Name = "reagentVialStatus3";
            this.reagentVialStatus3.Position = 3;
            this.reagentVialStatus3.ReagentType = MILEDEX.WinCEControls.EnumReagentType.Unknown;
            this.reagentVialStatus3.Remaining = MILEDEX.WinCEControls.RemainingReagentEnum.Full;
            this.reagentVialStatus3.Silent = true;
            this.reagentVialStatus3.Status = MILEDEX.WinCEControls.ReagentStatus.Inactive;
            // 
            // reagentVialStatus4
            // 
            this.reagentVialStatus4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(102)))));
            this.reagentVialStatus4.Blink = false;
            this.reagentVialStatus4.LinearityInterval = MILEDEX.WinCEControls.LinearityIntervalEnum.NotDisplayed;
            resources.ApplyResources(this.reagentVialStatus4, "reagentVialStatus4");
            this.reagentVialStatus4.Name = "reagentVialStatus4";
            this.reagentVialStatus4.Position = 4;
            this.reagentVialStatus4.ReagentType = MILEDEX.WinCEControls.EnumReagentType.Unknown;
            this.reagentVialStatus4.Remaining = MILEDEX.WinCEControls.RemainingReagentEnum.Full;
            this.reagentVialStatus4.Silent = true;
            this.reagentVialStatus4.Status = MILEDEX.WinCEControls.ReagentStatus.Inactive;
            // 
            // reagentVialStatus5
            // 
            this.reagentVialStatus5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(102)))));
            this.reagentVialStatus5.Blink = false;
            this.reagentVialStatus5.LinearityInterval = MILEDEX.WinCEControls.LinearityIntervalEnum.NotDisplayed;
            resources.ApplyResources(this.reagentVialStatus5, "reagentVialStatus5");
            this.reagentVialStatus5.Name = "reagentVialStatus5";
            this.reagentVialStatus5.Position = 5;
            this.reagentVialStatus5.ReagentType = MILEDEX.WinCEControls.EnumReagentType.Unknown;
            this.reagentVialStatus5.Remaining = MILEDEX.WinCEControls.RemainingReagentEnum.Full;
            this.reagentVialStatus5.Silent = true;
            this.reagentVialStatus5.Status = MILEDEX.WinCEControls.ReagentStatus.Inactive;
            // 
            // reagentVialStatus6
            // 
            this.reagentVialStatus6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(102)))));
            this.reagentVialStatus6.Blink = false;
            this.reagentVialStatus6.LinearityInterval = MILEDEX.WinCEControls.LinearityIntervalEnum.NotDisplayed;
            resources.ApplyResources(this.reagentVialStatus6, "reagentVialStatus6");
            this.reagentVialStatus6.Name = "reagentVialStatus6";
            this.reagentVialStatus6.Position = 6;
            this.reagentVialStatus6.ReagentType = MILEDEX.WinCEControls.EnumReagentType.Unknown;
            this.reagentVialStatus6.Remaining = MILEDEX.WinCEControls.RemainingReagentEnum.Full;
            this.reagentVialStatus6.Silent = true;
            this.reagentVialStatus6.Status = MILEDEX.WinCEControls.ReagentStatus.Inactive;
            // 
            // reagentVialStatus7
            // 
            this.reagentVialStatus7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(102)))));
            this.reagentVialStatus7.Blink = false;
            this.reagentVialStatus7.LinearityInterval = MILEDEX.WinCEControls.LinearityIntervalEnum.NotDisplayed;
            resources.ApplyResources(this.reagentVialStatus7, "reagentVialStatus7");
            this.reagentVialStatus7.Name = "reagentVialStatus7";
            this.reagentVialStatus7.Position = 7;
            this.reagentVialStatus7.ReagentType = MILEDEX.WinCEControls.EnumReagentType.Unknown;
            this.reagentVialStatus7.Remaining = MILEDEX.WinCEControls.RemainingReagentEnum.Full;
            this.reagentVialStatus7.Silent = true;
            this.reagentVialStatus7.Status = MILEDEX.WinCEControls.ReagentStatus.Inactive;
            // 
            // reagentVialStatus8
            // 
            this.reagentVialStatus8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(102)))));
            this.reagentVialStatus8.Blink = false;
            this.reagentVialStatus8.LinearityInterval = MILEDEX.WinCEControls.LinearityIntervalEnum.NotDisplayed;
            resources.ApplyResources(this.reagentVialStatus8, "reagentVialStatus8");
            this.reagentVialStatus8.Name = "reagentVialStatus8";
            this.reagentVialStatus8.Position = 8;
            this.reagentVialStatus8.ReagentType = MILEDEX.WinCEControls.EnumReagentType.Unknown;
            this.reagentVialStatus8.Remaining = MILEDEX.WinCEControls.RemainingReagentEnum.Full;
            this.reagentVialStatus8.Silent = true;
            this.reagentVialStatus8.Status = MILEDEX.WinCEControls.ReagentStatus.Inactive;
            // 
            // transparentPanelVials
            // 
            this.transparentPanelVials.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(102)))));
            this.transparentPanelVials.Controls.Add(this.vialStatus9);
            this.transparentPanelVials.Controls.Add(this.vialStatus10);
            this.transparentPanelVials.Controls.Add(this.vialStatus11);
            this.transparentPanelVials.Controls.Add(this.vialStatus12);
            this.transparentPanelVials.Controls.Add(this.vialStatus13);
            this.transparentPanelVials.Controls.Add(this.vialStatus14);
            this.transparentPanelVials.Controls.Add(this.vialStatus15);
            this.transparentPanelVials.Controls.Add(this.vialStatus16);
            this.transparentPanelVials.Controls.Add(this.vialStatus8);
            this.transparentPanelVials.Controls.Add(this.vialStatus7);
            this.transparentPanelVials.Controls.Add(this.vialStatus6);
            this.transparentPanelVials.Controls.Add(this.vialStatus5);
            this.transparentPanelVials.Controls.Add(this.vialStatus4);
            this.transparentPanelVials.Controls.Add(this.vialStatus1);
            this.transparentPanelVials.Controls.Add(this.vialStatus2);
            this.transparentPanelVials.Controls.Add(this.vialStatus3);
            resources.ApplyResources(this.transparentPanelVials, "transparentPanelVials");
            this.transparentPanelVials.Frame = MILEDEX.WinCEControls.FrameType.None;
            this.transparentPanelVials.Framed = false;
            this.transparentPanelVials.Name = "transparentPanelVials";
            this.transparentPanelVials.PenColor = System.Drawing.Color.Black;
            this.transparentPanelVials.Transparent = false;
            this.transparentPanelVials.Click += new System.EventHandler(this.transparentPanelVials_Click);
            // 
            // vialStatus9
            // 
            this.vialStatus9.Active = false;
            this.vialStatus9.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(102)))));
            this.vialStatus9.BatchVial = false;
            this.vialStatus9.Blink = false;
            this.vialStatus9.Caption = "";
            this.vialStatus9.Catheter = "";
            resources.ApplyResources(this.vialStatus9, "vialStatus9");
            this.vialStatus9.Name = "vialStatus9";
            this.vialStatus9.PatientColor = System.Drawing.Color.White;
            this.vialStatus9.Position = 0;
            this.vialStatus9.Silent = false;
            this.vialStatus9.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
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
            resources.ApplyResources(this.vialStatus10, "vialStatus10");
            this.vialStatus10.Name = "vialStatus10";
            this.vialStatus10.PatientColor = System.Drawing.Color.White;
            this.vialStatus10.Position = 0;
            this.vialStatus10.Silent = false;
            this.vialStatus10.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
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
            resources.ApplyResources(this.vialStatus11, "vialStatus11");
            this.vialStatus11.Name = "vialStatus11";
            this.vialStatus11.PatientColor = System.Drawing.Color.White;
            this.vialStatus11.Position = 0;
            this.vialStatus11.Silent = false;
            this.vialStatus11.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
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
            resources.ApplyResources(this.vialStatus12, "vialStatus12");
            this.vialStatus12.Name = "vialStatus12";
            this.vialStatus12.PatientColor = System.Drawing.Color.White;
            this.vialStatus12.Position = 0;
            this.vialStatus12.Silent = false;
            this.vialStatus12.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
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
            resources.ApplyResources(this.vialStatus13, "vialStatus13");
            this.vialStatus13.Name = "vialStatus13";
            this.vialStatus13.PatientColor = System.Drawing.Color.White;
            this.vialStatus13.Position = 0;
            this.vialStatus13.Silent = false;
            this.vialStatus13.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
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
            resources.ApplyResources(this.vialStatus14, "vialStatus14");
            this.vialStatus14.Name = "vialStatus14";
            this.vialStatus14.PatientColor = System.Drawing.Color.White;
            this.vialStatus14.Position = 0;
            this.vialStatus14.Silent = false;
            this.vialStatus14.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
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
            resources.ApplyResources(this.vialStatus15, "vialStatus15");
            this.vialStatus15.Name = "vialStatus15";
            this.vialStatus15.PatientColor = System.Drawing.Color.White;
            this.vialStatus15.Position = 0;
            this.vialStatus15.Silent = false;
            this.vialStatus15.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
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
            resources.ApplyResources(this.vialStatus16, "vialStatus16");
            this.vialStatus16.Name = "vialStatus16";
            this.vialStatus16.PatientColor = System.Drawing.Color.White;
            this.vialStatus16.Position = 0;
            this.vialStatus16.Silent = false;
            this.vialStatus16.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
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
            resources.ApplyResources(this.vialStatus8, "vialStatus8");
            this.vialStatus8.Name = "vialStatus8";
            this.vialStatus8.PatientColor = System.Drawing.Color.White;
            this.vialStatus8.Position = 0;
            this.vialStatus8.Silent = false;
            this.vialStatus8.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
            this.vialStatus8.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
            this.vialStatus8.VialID = "";
            this.vialStatus8.VialNr = 8;
            // 
            // vialStatus7
            // 
            this.vialStatus7.Active = false;
            this.vialStatus7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(102)))));
            this.vialStatus7.BatchVial = false;
            this.vialStatus7.Blink = false;
            this.vialStatus7.Caption = "";
            this.vialStatus7.Catheter = "";
            resources.ApplyResources(this.vialStatus7, "vialStatus7");
            this.vialStatus7.Name = "vialStatus7";
            this.vialStatus7.PatientColor = System.Drawing.Color.White;
            this.vialStatus7.Position = 0;
            this.vialStatus7.Silent = false;
            this.vialStatus7.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
            this.vialStatus7.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
            this.vialStatus7.VialID = "";
            this.vialStatus7.VialNr = 7;
            // 
            // vialStatus6
            // 
            this.vialStatus6.Active = false;
            this.vialStatus6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(102)))));
            this.vialStatus6.BatchVial = false;
            this.vialStatus6.Blink = false;
            this.vialStatus6.Caption = "";
            this.vialStatus6.Catheter = "";
            resources.ApplyResources(this.vialStatus6, "vialStatus6");
            this.vialStatus6.Name = "vialStatus6";
            this.vialStatus6.PatientColor = System.Drawing.Color.White;
            this.vialStatus6.Position = 0;
            this.vialStatus6.Silent = false;
            this.vialStatus6.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
            this.vialStatus6.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
            this.vialStatus6.VialID = "";
            this.vialStatus6.VialNr = 6;
            // 
            // vialStatus5
            // 
            this.vialStatus5.Active = false;
            this.vialStatus5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(102)))));
            this.vialStatus5.BatchVial = false;
            this.vialStatus5.Blink = false;
            this.vialStatus5.Caption = "";
            this.vialStatus5.Catheter = "";
            resources.ApplyResources(this.vialStatus5, "vialStatus5");
            this.vialStatus5.Name = "vialStatus5";
            this.vialStatus5.PatientColor = System.Drawing.Color.White;
            this.vialStatus5.Position = 0;
            this.vialStatus5.Silent = false;
            this.vialStatus5.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
            this.vialStatus5.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
            this.vialStatus5.VialID = "";
            this.vialStatus5.VialNr = 5;
            // 
            // vialStatus4
            // 
            this.vialStatus4.Active = false;
            this.vialStatus4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(102)))));
            this.vialStatus4.BatchVial = false;
            this.vialStatus4.Blink = false;
            this.vialStatus4.Caption = "";
            this.vialStatus4.Catheter = "";
            resources.ApplyResources(this.vialStatus4, "vialStatus4");
            this.vialStatus4.Name = "vialStatus4";
            this.vialStatus4.PatientColor = System.Drawing.Color.White;
            this.vialStatus4.Position = 0;
            this.vialStatus4.Silent = false;
            this.vialStatus4.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
            this.vialStatus4.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
            this.vialStatus4.VialID = "";
            this.vialStatus4.VialNr = 4;
            this.vialStatus4.Click += new System.EventHandler(this.transparentPanelVials_Click);
            // 
            // vialStatus1
            // 
            this.vialStatus1.Active = false;
            this.vialStatus1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(102)))));
            this.vialStatus1.BatchVial = false;
            this.vialStatus1.Blink = false;
            this.vialStatus1.Caption = "";
            this.vialStatus1.Catheter = "";
            resources.ApplyResources(this.vialStatus1, "vialStatus1");
            this.vialStatus1.Name = "vialStatus1";
            this.vialStatus1.PatientColor = System.Drawing.Color.White;
            this.vialStatus1.Position = 0;
            this.vialStatus1.Silent = false;
            this.vialStatus1.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
            this.vialStatus1.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
            this.vialStatus1.VialID = "";
            this.vialStatus1.VialNr = 1;
            this.vialStatus1.Click += new System.EventHandler(this.transparentPanelVials_Click);
            // 
            // vialStatus2
            // 
            this.vialStatus2.Active = false;
            this.vialStatus2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(102)))));
            this.vialStatus2.BatchVial = false;
            this.vialStatus2.Blink = false;
            this.vialStatus2.Caption = "";
            this.vialStatus2.Catheter = "";
            resources.ApplyResources(this.vialStatus2, "vialStatus2");
            this.vialStatus2.Name = "vialStatus2";
            this.vialStatus2.PatientColor = System.Drawing.Color.White;
            this.vialStatus2.Position = 0;
            this.vialStatus2.Silent = false;
            this.vialStatus2.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
            this.vialStatus2.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
            this.vialStatus2.VialID = "";
            this.vialStatus2.VialNr = 2;
            this.vialStatus2.Click += new System.EventHandler(this.transparentPanelVials_Click);
            // 
            // vialStatus3
            // 
            this.vialStatus3.Active = false;
            this.vialStatus3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(102)))));
            this.vialStatus3.BatchVial = false;
            this.vialStatus3.Blink = false;
            this.vialStatus3.Caption = "";
            this.vialStatus3.Catheter = "";
            resources.ApplyResources(this.vialStatus3, "vialStatus3");
            this.vialStatus3.Name = "vialStatus3";
            this.vialStatus3.PatientColor = System.Drawing.Color.White;
            this.vialStatus3.Position = 0;
            this.vialStatus3.Silent = false;
            this.vialStatus3.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
            this.vialStatus3.VialDateTime = new System.DateTime(2007, 1, 1, 0, 0, 0, 0);
            this.vialStatus3.VialID = "";
            this.vialStatus3.VialNr = 3;
            this.vialStatus3.Click += new System.EventHandler(this.transparentPanelVials_Click);
            // 
            // pboxShowStatus
            // 
            resources.ApplyResources(this.pboxShowStatus, "pboxShowStatus");
            this.pboxShowStatus.Name = "pboxShowStatus";
            this.pboxShowStatus.TabStop = false;
            this.pboxShowStatus.Click += new System.EventHandler(this.pboxShowStatus_Click);
            // 
            // FormStatus
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(102)))));
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.pboxBrightnessLight);
            this.Controls.Add(this.pBoxBrightnessDark);
            this.Controls.Add(this.pictureBoxCellTemperatureOK);
            this.Controls.Add(this.pictureBoxCellTemperatureTooLow);
            this.Controls.Add(this.pictureBoxCellTemperatureTooHigh);
            this.Controls.Add(this.labelCellTemperature);
            this.Controls.Add(this.labelTemperature);
            this.Controls.Add(this.pBoxDialogIndicator);
            this.Controls.Add(this.pictureBoxExternalMedia);
            this.Controls.Add(this.coloredButtonShutDown);
            this.Controls.Add(this.pictureBoxUsageFilter);
            this.Controls.Add(this.pictureBoxWashBinMissing);
            this.Controls.Add(this.pictureBoxUrgentServiceNeeded);
            this.Controls.Add(this.pictureBoxServiceNeeded);
            this.Controls.Add(this.transparentPanelReagentIndicators);
            this.Controls.Add(this.transparentPanelVials);
            this.Controls.Add(this.pictureBoxPrinting);
            this.Controls.Add(this.pictureBoxCurrentOperation);
            this.Controls.Add(this.transparentLabelDateTime);
            this.Controls.Add(this.pictureBoxThermometerMediumHigh);
            this.Controls.Add(this.pictureBoxThermometerTooHigh);
            this.Controls.Add(this.pictureBoxThermometerHigh);
            this.Controls.Add(this.pictureBoxThermometerMediumLow);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.pnlUserManualIsLocated);
            this.Controls.Add(this.pboxShowStatus);
            this.Controls.Add(this.pictureBoxPrinterError);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormStatus";
            this.Load += new System.EventHandler(this.FormStatus_Load);
            this.LocationChanged += new System.EventHandler(this.FormStatus_LocationChanged);
            this.GotFocus += new System.EventHandler(this.FormStatus_GotFocus);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormStatus_MouseDown);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxUrgentServiceNeeded)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxServiceNeeded)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCurrentOperation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWashBinMissing)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxThermometerMediumLow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxThermometerHigh)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxThermometerTooHigh)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxThermometerMediumHigh)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxUsageFilter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPrinterError)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPrinting)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxExternalMedia)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pBoxDialogIndicator)).EndInit();
            this.pnlUserManualIsLocated.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pBoxBrightnessDark)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCellTemperatureTooHigh)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCellTemperatureTooLow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCellTemperatureOK)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pboxBrightnessLight)).EndInit();
            this.transparentPanelReagentIndicators.ResumeLayout(false);
            this.transparentPanelVials.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pboxShowStatus)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #region difference functions

        /// <summary>
        /// Needs a vial number from 1 to 16. For any other number FindVialStatus returns null and
        /// reading Status throws NullReferenceException.
        /// </summary>
        public MILEDEX.WinCEControls.VialStatusEnum GetVialStatus(int vialPosition)
        {
            MILEDEX.WinCEControls.VialStatus status = FindVialStatus(vialPosition);
            return status.Status;
        }

        /// <summary>
        /// Vial numbers outside 1 to 16 are ignored.
        /// </summary>
        public void SetVialStatus(int vial, MILEDEX.WinCEControls.VialStatusEnum status)
        {
            MILEDEX.WinCEControls.VialStatus vs = null;
            vs = FindVialStatus(vial);
            if (vs == null)
                return;
            vs.Status = status;
        }

        /// <summary>
        /// Stores the patient position and keeps the controller's position type for the vial in
        /// line with it: 999 means a control sample, and any other value, 0 included, means a
        /// patient sample. The controller is written only when its current type differs. Example:
        /// vial 3 set to 999 becomes VialPositionControlSample, and setting it to 2 afterwards
        /// turns it back into VialPositionPatientSample.
        /// </summary>
        public void SetVialPatientPosition(int vial, int patientPosition)
        {
            MILEDEX.WinCEControls.VialStatus vs = null;
            vs = FindVialStatus(vial);
            if (vs == null)
                return;
            vs.Position = patientPosition;
            if (patientPosition == 0)
            {
                if (formInitial.theIViewController.GetVialPositionType(vs.VialNr) != VialPositionTypeEnum.VialPositionPatientSample)
                    formInitial.theIViewController.SetVialPositionType(vs.VialNr, VialPositionTypeEnum.VialPositionPatientSample);
            }
            else if (patientPosition == 999)
            {
                if (formInitial.theIViewController.GetVialPositionType(vs.VialNr) != VialPositionTypeEnum.VialPositionControlSample)
                    formInitial.theIViewController.SetVialPositionType(vs.VialNr, VialPositionTypeEnum.VialPositionControlSample);
            }
            else if (formInitial.theIViewController.GetVialPositionType(vs.VialNr) != VialPositionTypeEnum.VialPositionPatientSample)
                formInitial.theIViewController.SetVialPositionType(vs.VialNr, VialPositionTypeEnum.VialPositionPatientSample);
        }

        /// <summary>
        /// Out-of-range vial numbers give PatientColors.None instead of throwing.
        /// </summary>
        public System.Drawing.Color GetVialPatientColor(int vial)
        {
            MILEDEX.WinCEControls.VialStatus status = null;
            status = FindVialStatus(vial);
            if (status == null)
                return MILEDEX.WinCEControls.PatientColors.None;
            return status.PatientColor;
        }

        /// <summary>
        /// Out-of-range vial numbers give 0. SetLastSettingsThings also gives every unassigned vial
        /// position 0, so a 0 result does not tell the two cases apart.
        /// </summary>
        public int GetVialPosition(int vial)
        {
            MILEDEX.WinCEControls.VialStatus status = null;
            status = FindVialStatus(vial);
            if (status == null)
                return 0;
            return status.Position;
        }

        /// <summary>
        /// Out-of-range vial numbers are ignored.
        /// </summary>
        public void SetVialCatheterLocation(int vial, string catheterLocation)
        {
            MILEDEX.WinCEControls.VialStatus status = null;
            status = FindVialStatus(vial);
            if (status == null)
                return;
            status.Catheter = catheterLocation;
        }

        /// <summary>
        /// Returns null for an out-of-range vial number, so a null result can mean a vial number
        /// outside 1 to 16.
        /// </summary>
        public string GetVialCatheterLocation(int vial)
        {
            MILEDEX.WinCEControls.VialStatus status = null;
            status = FindVialStatus(vial);
            if (status == null)
                return null;
            return status.Catheter;
        }
        /// <summary>
        /// Empty takes priority: isEmpty true gives Empty whatever isAvailable is. Otherwise
        /// available gives Ready and not available gives NotAvailable.
        /// </summary>
        public void SetVial(int vial, bool isEmpty, bool isAvailable)
        {
            MILEDEX.WinCEControls.VialStatus vs = null;
            vs = FindVialStatus(vial);
            if (vs == null)
                return;
            if (isEmpty == true)
                vs.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
            else if (isAvailable == true)
                vs.Status = MILEDEX.WinCEControls.VialStatusEnum.Ready;
            else
                vs.Status = MILEDEX.WinCEControls.VialStatusEnum.NotAvailable;
        }

        /// <summary>
        /// Copies this form's vial fromVialNr into vs through VialStatus.CopyTo. fromVialNr must be
        /// 1 to 16, because the lookup result is used without a null check.
        /// </summary>
        public void CopyFromStatusVials(int fromVialNr, MILEDEX.WinCEControls.VialStatus vs)
        {
            MILEDEX.WinCEControls.VialStatus vf;
            vf = FindVialStatus(fromVialNr);
            vf.CopyTo(vs);
        }
        /// <summary>
        /// Reverse of CopyFromStatusVials: vs is copied onto this form's vial toVialNr, which must
        /// be 1 to 16.
        /// </summary>
        public void CopyToStatusVials(MILEDEX.WinCEControls.VialStatus vs, int toVialNr)
        {
            MILEDEX.WinCEControls.VialStatus vt;
            vt = FindVialStatus(toVialNr);
            vs.CopyTo(vt);
        }

        public MILEDEX.WinCEControls.VialStatus[] GetVialsInfo(int analyzePosition)
        {
            return null;
        }

        /// <summary>
        /// Returns false if any vial that is Ready or Analysing is assigned to patientPosition.
        /// Vials in other states, such as Empty or Analysed, do not block. The loop runs to
        /// FormPatient.NR_OF_VIALS and uses each lookup without a null check, so that constant must
        /// not exceed 16.
        /// </summary>
        public bool OKToShowAnotherPatient(int patientPosition)
        {
            MILEDEX.WinCEControls.VialStatus vs;
            for (int i = 1; i <= FormPatient.NR_OF_VIALS; i++)
            {
                vs = FindVialStatus(i);
                if ((vs.Status == MILEDEX.WinCEControls.VialStatusEnum.Ready || vs.Status == MILEDEX.WinCEControls.VialStatusEnum.Analysing))
                {
                    if (vs.Position == patientPosition)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Works in two passes. The first counts non-batch vials with the given patient position so
        /// the array can be sized exactly, and the second fills it with their 1-based numbers in
        /// ascending order. Vial status is not checked. Example: vials 2 and 5 on position 3 give
        /// {2, 5}. No match gives an empty array, not null.
        /// </summary>
        public int[] GetVialPositionsBelongingToAPatientPosition(int patientPosition)
        {
            MILEDEX.WinCEControls.VialStatus vs;
            int[] ret;
            int num = 0;
            for (int i = 1; i <= FormPatient.NR_OF_VIALS; i++)
            {
                vs = FindVialStatus(i);
                if (!vs.BatchVial)
                    if (vs.Position == patientPosition)
                        num++;
            }
            ret = new int[num];
            num = 0;
            for (int i = 1; i <= FormPatient.NR_OF_VIALS; i++)
            {
                vs = FindVialStatus(i);
                if (!vs.BatchVial)
                    if (vs.Position == patientPosition)
                    {
                        ret[num] = i;
                        num++;
                    }
            }
            return ret;
        }

        /// <summary>
        /// Returns true for every status except Ready and Analysing. It inherits the 1 to 16 range
        /// requirement of GetVialStatus.
        /// </summary>
        public bool VialIsAvailable(int vialNr)
        {
            VialStatusEnum currentStatus = this.GetVialStatus(vialNr);
            if (currentStatus == VialStatusEnum.Ready ||
                currentStatus == VialStatusEnum.Analysing)
                return false;
            else
                return true;
        }


        /// <summary>
        /// Picks the status in priority order: empty, then analysing, then the controller's
        /// AnalyzedVials(true) flags, where index vialPosition - 1 chooses between Analysed and
        /// Ready. Out-of-range vials are ignored. If reading the flag throws, for example because
        /// the array is shorter than vialPosition, the exception is swallowed and the vial keeps
        /// its previous status.
        /// </summary>
        public void SetVialInfo(bool isAnalyzing, int vialPosition, bool isEmpty)
        {
            MILEDEX.WinCEControls.VialStatus vs = FindVialStatus(vialPosition);
            if (vs == null)
                return;

            if (isEmpty)
            {
                vs.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
                return;
            }
            if (isAnalyzing == true)
            {
                vs.Status = MILEDEX.WinCEControls.VialStatusEnum.Analysing;
                return;
            }

            bool[] isAnalyzedVial = formInitial.theIViewController.AnalyzedVials(true);
            try
            {
                if (isAnalyzedVial[vialPosition - 1])
                    vs.Status = MILEDEX.WinCEControls.VialStatusEnum.Analysed;
                else
                    vs.Status = MILEDEX.WinCEControls.VialStatusEnum.Ready;
            }
            catch	
            {
            }
        }


        /// <summary>
        /// Uses the status's integer value as the image index. Values at or beyond the image count
        /// are rejected outright, so neither the icon, IsADConverting nor the timestamps change.
        /// Value 0 clears the picture. Example: a status with value 3 shows image 3 of
        /// imageListCurrentOperation. Each accepted call restarts the ten-second window that
        /// CheckLastCurrentOperation measures.
        /// </summary>
        public void SetCurrentOperation(MILEDEX.RunInformation.SimpleStatusRI.StatusString status)
        {
            int currentStatusInt = (int)status;
            if (currentStatusInt >= imageListCurrentOperation.Images.Count)
                return;

            if (currentStatusInt == 0)
                pictureBoxCurrentOperation.Image = null;
            else
                pictureBoxCurrentOperation.Image = imageListCurrentOperation.Images[currentStatusInt];

            switch (status)
            {
                case MILEDEX.RunInformation.SimpleStatusRI.StatusString.adMeasuring:
                    IsADConverting = true;
                    break;
                case MILEDEX.RunInformation.SimpleStatusRI.StatusString.adReady:
                    IsADConverting = false;
                    break;
            }

            LastCurrentOperationTime = System.DateTime.Now;

            LastCurrentOperation = status;
        }

        /// <summary>
        /// Expires an operation icon that has been shown for more than ten seconds. It falls back
        /// to adMeasuring if IsADConverting is still latched, and to empty otherwise. Empty and
        /// adMeasuring are never expired. Because the fallback goes through SetCurrentOperation,
        /// the timestamp restarts and the fallback status is then left alone.
        /// </summary>
        public void CheckLastCurrentOperation()
        {
            if (System.DateTime.Now.Subtract(LastCurrentOperationTime) > TimeSpan.FromSeconds(10))
            {
                if (LastCurrentOperation == SimpleStatusRI.StatusString.empty)
                    return;
                if (LastCurrentOperation == SimpleStatusRI.StatusString.adMeasuring)
                    return;
                if (IsADConverting)
                    SetCurrentOperation(SimpleStatusRI.StatusString.adMeasuring);
                else
                    SetCurrentOperation(SimpleStatusRI.StatusString.empty);
            }
        }


        /// <summary>
        /// Rebuilds vial assignments from FormPatient.LastSettings. First every vial is reset to
        /// patient position 0 with catheter "-". Then, for each of the 8 patient positions and
        /// every vial, a catheter entry that is neither empty nor "-" assigns the vial. The
        /// control-sample string maps to position 999 with an empty catheter. Other text maps to
        /// position i + 1 with that text. If several positions name one vial, the highest index
        /// wins because it is applied last.
        /// </summary>
        public void SetLastSettingsThings()
        {
            // handel catheter and patient positions on Status form
            for (int i = 0; i < FormPatient.NR_OF_VIALS; i++)
            {
                SetVialPatientPosition(i + 1, 0);
                SetVialCatheterLocation(i + 1, "-");
            }

            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < FormPatient.NR_OF_VIALS; j++)
                {
                    if ((FormPatient.LastSettings.Position[i].Catheter[j] != "" &&
                        FormPatient.LastSettings.Position[i].Catheter[j] != "-"))
                    {
                        if (FormPatient.LastSettings.Position[i].Catheter[j] == FormInitial.ControlSampleString)
                        {
                            SetVialPatientPosition(j + 1, 999);
                            SetVialCatheterLocation(j + 1, "");
                        }
                        else
                        {
                            // Example: LastSettings.Position[2].Catheter[4] = "A" gives vial 5
                            // patient position 3 and catheter "A".
                            SetVialPatientPosition(j + 1, i + 1);
                            SetVialCatheterLocation(j + 1, FormPatient.LastSettings.Position[i].Catheter[j]);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Clears the operation icon, applies the usage filter and CLIA state, then restores vial
        /// assignments. formInitial's controller and FormPatient.LastSettings must be ready before
        /// the form loads.
        /// </summary>
        private void FormStatus_Load(object sender, System.EventArgs e)
        {
            SetCurrentOperation(SimpleStatusRI.StatusString.empty);
            this.SetUsage();
            this.SetLastSettingsThings();
        }

        /// <summary>
        /// Same as SetUsage(false), so CLIA control levels and reportable ranges are not reloaded.
        /// </summary>
        public void SetUsage()
        {
            SetUsage(false);
        }

        /// <summary>
        /// The world variant reapplies its filter and icon. The Japanese variant shows the USA icon
        /// and switches all CLIA options off. Other filters leave the icon unchanged. CLIA is then
        /// set again from RennodexParameters.CLIAEnabled. With checkCLIASettings, the control levels
        /// and reportable ranges are reloaded while CLIA is active.
        /// </summary>
        public void SetUsage(bool checkCLIASettings)
        {
            // The filter is read from the controller and, for the two handled variants, written
            // back with the current RennodexParameters.AutoControlRunRegularlyInterval, so that
            // interval is applied again on every call.
            UsageFilter uf = formInitial.theIViewController.GetUsageFilter();
            if (uf == MILEDEX.ViewLibrary.Enumerations.UsageFilter.NonEuropean)
            {
                pictureBoxUsageFilter.Image = imageListUsageFilter.Images[USAGE_FILTER_WORLD];
                formInitial.theIViewController.SetUsageFilter(MILEDEX.ViewLibrary.Enumerations.UsageFilter.NonEuropean, RennodexParameters.AutoControlRunRegularlyInterval);
            }
            else
                if (uf == MILEDEX.ViewLibrary.Enumerations.UsageFilter.NonEuropeanChinese)
            {
                pictureBoxUsageFilter.Image = imageListUsageFilter.Images[USAGE_FILTER_USA];
                //turn off any CLIA mode
                formInitial.theIViewController.SetUsageFilter(MILEDEX.ViewLibrary.Enumerations.UsageFilter.NonEuropeanChinese, false, false, false, false, RennodexParameters.AutoControlRunRegularlyInterval);
            }

            //turn on any CLIA mode again
            formInitial.IsCLIAActive(RennodexParameters.CLIAEnabled);

            // IsCLIAActive(true) is called only when checkCLIASettings is true, because &&
            // short-circuits. Control levels and reportable ranges are reloaded only when that
            // call returns true.
            if (checkCLIASettings && formInitial.IsCLIAActive(true))
            {
                CLIA.UpdateControlLevels();

                bool levelLow = CLIA.controlLevels.Low.ActivateControlsCheck;
                bool levelNormal = CLIA.controlLevels.Normal.ActivateControlsCheck;
                bool levelElevated = CLIA.controlLevels.Elevated.ActivateControlsCheck;

                CLIA.UpdateReportableRanges();
            }
        }

        /// <summary>
        /// Shows exactly one of the two service icons: once the current time is past dt, the urgent
        /// icon replaces the normal one. A time equal to dt still counts as not due. Returns the
        /// urgent icon's Visible value, which is true in the overdue case.
        /// </summary>
        public bool SetServiceStatus(System.DateTime dt)
        {
            if (System.DateTime.Now > dt)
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

        /// <summary>
        /// Any part not listed maps to Full, the indicators' default.
        /// </summary>
        public RemainingReagentEnum RemainingReagentFromRemainingPartEnum(MILEDEX.ViewLibrary.CalibrationStatus.RemainingPartEnum rp)
        {
            // Maps the five calibration fill levels to indicator levels: NearlyFull to three
            // quarters, HalfFull to half and NearlyEmpty to one quarter, with Empty and Full
            // mapped to themselves.
            switch (rp)
            {
                case MILEDEX.ViewLibrary.CalibrationStatus.RemainingPartEnum.Empty:
                    return RemainingReagentEnum.Empty;
                case MILEDEX.ViewLibrary.CalibrationStatus.RemainingPartEnum.Full:
                    return RemainingReagentEnum.Full;
                case MILEDEX.ViewLibrary.CalibrationStatus.RemainingPartEnum.NearlyFull:
                    return RemainingReagentEnum.Three_Quarter;
                case MILEDEX.ViewLibrary.CalibrationStatus.RemainingPartEnum.HalfFull:
                    return RemainingReagentEnum.Half;
                case MILEDEX.ViewLibrary.CalibrationStatus.RemainingPartEnum.NearlyEmpty:
                    return RemainingReagentEnum.One_Quarter;
                default:
                    return RemainingReagentEnum.Full;
            }
        }

        /// <summary>
        /// Sets the type and derives the analyte and reagent codes from it. GetInsertedAnalytes,
        /// GetAnalyteCombination and the string lookups match on these codes. Calibrator and every
        /// type without a case, including the control and production types, get empty codes.
        /// </summary>
        public void SetReagentVialType(MILEDEX.WinCEControls.ReagentVialStatus rvs, MILEDEX.WinCEControls.EnumReagentType ert)
        {
            rvs.ReagentType = ert;
            switch (ert)
            {
                case MILEDEX.WinCEControls.EnumReagentType.Glucose:
                    rvs.AnalyteCode = "Glucose";
                    rvs.ReagentCode = "GlucoseReagent";
                    break;
                case MILEDEX.WinCEControls.EnumReagentType.Lactate:
                    rvs.AnalyteCode = "Lactate";
                    rvs.ReagentCode = "LactateReagent";
                    break;
                case MILEDEX.WinCEControls.EnumReagentType.Pyruvate:
                    rvs.AnalyteCode = "Pyruvate";
                    rvs.ReagentCode = "PyruvateReagent";
                    break;
                case MILEDEX.WinCEControls.EnumReagentType.Glycerol:
                    rvs.AnalyteCode = "Glycerol";
                    rvs.ReagentCode = "GlycerolReagent";
                    break;
                case MILEDEX.WinCEControls.EnumReagentType.Glutamate:
                    rvs.AnalyteCode = "Glutamate";
                    rvs.ReagentCode = "GlutamateReagent";
                    break;
                case MILEDEX.WinCEControls.EnumReagentType.Urea:
                    rvs.AnalyteCode = "Urea";
                    rvs.ReagentCode = "UreaReagent";
                    break;
                case MILEDEX.WinCEControls.EnumReagentType.Calibrator:
                default:
                    rvs.AnalyteCode = "";
                    rvs.ReagentCode = "";
                    break;
            }
        }

        /// <summary>
        /// Adds up a bit value per bottle at positions 1 to 8: Glucose 1, Lactate 2, Pyruvate 4,
        /// Glycerol 8, Glutamate 16. Urea and other codes add nothing. Example: glucose at 1 and
        /// pyruvate at 4 give 5. A repeated analyte is added once per bottle, so two glucose
        /// bottles give 2, the same as one lactate bottle.
        /// </summary>
        public int GetAnalyteCombination()
        {
            MILEDEX.WinCEControls.ReagentVialStatus rs;
            int ret = 0;
            for (int i = 1; i <= 8; i++)
            {
                rs = GetReagentVial(i);
                if (rs.AnalyteCode == "Glucose")
                {
                    ret += 1;
                }
                else
                    if (rs.AnalyteCode == "Lactate")
                    {
                        ret += 2;
                    }
                    else
                        if (rs.AnalyteCode == "Pyruvate")
                        {
                            ret += 4;
                        }
                        else
                            if (rs.AnalyteCode == "Glycerol")
                            {
                                ret += 8;
                            }
                            else
                                if (rs.AnalyteCode == "Glutamate")
                                {
                                    ret += 16;
                                }
            }
            return ret;
        }

        /// <summary>
        /// 1-based. 0 and anything above 8 give null. FindReagentIndicator(int) returns the same
        /// controls.
        /// </summary>
        public MILEDEX.WinCEControls.ReagentVialStatus GetReagentVial(int bottleNr)
        {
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

        /// <summary>
        /// Returns the first position whose ReagentType matches, or null. With Unknown it returns
        /// the first bottle whose type is still Unknown, which is the designer default.
        /// </summary>
        public MILEDEX.WinCEControls.ReagentVialStatus GetReagentVial(MILEDEX.WinCEControls.EnumReagentType ert)
        {
            MILEDEX.WinCEControls.ReagentVialStatus rvs = null;
            for (int i = 1; i <= 8; i++)
            {
                rvs = GetReagentVial(i);
                if (rvs.ReagentType == ert)
                    return rvs;
            }
            return null;
        }

        /// <summary>
        /// Positions outside 1 to 8 are ignored.
        /// </summary>
        public void SetReagentVialType(int position, MILEDEX.WinCEControls.EnumReagentType ert)
        {
            MILEDEX.WinCEControls.ReagentVialStatus atVial = this.GetReagentVial(position);
            if (atVial != null)
                SetReagentVialType(atVial, ert);
        }

        /// <summary>
        /// Makes the indicator blink while isAnalyzing is true. Null is ignored.
        /// </summary>
        public void SetIsAnalyzing(MILEDEX.WinCEControls.ReagentVialStatus ri, bool isAnalyzing)
        {
            if (ri == null)
                return;
            ri.Blink = isAnalyzing;
        }

        /// <summary>
        /// ri must not be null, because it is used without a check.
        /// </summary>
        public void SetLinearityInterval(MILEDEX.WinCEControls.ReagentIndicator ri, MILEDEX.WinCEControls.LinearityIntervalEnum lee)
        {
            ri.LinearityInterval = lee;
        }

        /// <summary>
        /// Sets only Status and leaves Remaining as it was, unlike the overloads that take an
        /// indicator. Positions outside 1 to 8 are ignored.
        /// </summary>
        public void SetReagentIndicator(int Position, MILEDEX.WinCEControls.ReagentStatus rs)
        {
            MILEDEX.WinCEControls.ReagentIndicator ri = FindReagentIndicator(Position);
            if (ri == null)
                return;
            ri.Status = rs;
        }

        /// <summary>
        /// Treats the bottle as full.
        /// </summary>
        public void SetReagentIndicator(MILEDEX.WinCEControls.ReagentIndicator ri, MILEDEX.ViewLibrary.CalibrationStatus.CalibrationState calibState)
        {
            SetReagentIndicator(ri, calibState, ViewLibrary.CalibrationStatus.RemainingPartEnum.Full);
        }

        /// <summary>
        /// Calibration states not in the switch leave Status as it was. Remaining is set in every
        /// case, to Full when no part is given.
        /// </summary>
        public void SetReagentIndicator(MILEDEX.WinCEControls.ReagentIndicator ri, MILEDEX.ViewLibrary.CalibrationStatus.CalibrationState calibState, MILEDEX.ViewLibrary.CalibrationStatus.RemainingPartEnum rp)
        {
            if (ri == null)
                return;
            switch (calibState)
            {
                case ViewLibrary.CalibrationStatus.CalibrationState.notValid:
                    ri.Status = MILEDEX.WinCEControls.ReagentStatus.NotCalibrated;
                    break;
                case ViewLibrary.CalibrationStatus.CalibrationState.failedThusBlocked:
                    ri.Status = MILEDEX.WinCEControls.ReagentStatus.Blocked;
                    break;
                case ViewLibrary.CalibrationStatus.CalibrationState.valid:
                    ri.Status = MILEDEX.WinCEControls.ReagentStatus.FullyCalibrated;
                    break;
                case ViewLibrary.CalibrationStatus.CalibrationState.failed:
                    ri.Status = MILEDEX.WinCEControls.ReagentStatus.NotCalibrated;
                    break;
            }
            // The conversion is reached through formInitial.formStatus rather than this, so that
            // field must already be set when this runs.
            ri.Remaining = formInitial.formStatus.RemainingReagentFromRemainingPartEnum(rp);
            return;
        }


        /// <summary>
        /// Treats the bottle as full.
        /// </summary>
        public void SetReagentIndicator(MILEDEX.WinCEControls.ReagentIndicator ri, MILEDEX.WinCEControls.ReagentStatus status)
        {
            SetReagentIndicator(ri, status, ViewLibrary.CalibrationStatus.RemainingPartEnum.Full);
        }

        /// <summary>
        /// Unlike the calibration overload, any status is written as given, and Remaining is always
        /// reset from rp. Null is ignored.
        /// </summary>
        public void SetReagentIndicator(MILEDEX.WinCEControls.ReagentIndicator ri, MILEDEX.WinCEControls.ReagentStatus status, MILEDEX.ViewLibrary.CalibrationStatus.RemainingPartEnum rp)
        {
            if (ri == null)
                return;
            ri.Status = status;
            ri.Remaining = formInitial.formStatus.RemainingReagentFromRemainingPartEnum(rp);
            return;
        }

        /// <summary>
        /// On hardware reported as RENNODEX, positions 7 and 8 stay hidden even when visible is
        /// true. On other machines all eight follow visible. The hardware is queried from the
        /// controller on every call.
        /// </summary>
        public void ShowReagentIndicators(bool visible)
        {
            reagentVialStatus1.Visible = visible;
            reagentVialStatus2.Visible = visible;
            reagentVialStatus3.Visible = visible;
            reagentVialStatus4.Visible = visible;
            reagentVialStatus5.Visible = visible;
            reagentVialStatus6.Visible = visible;
            if (formInitial.theIViewController.GetHardware().MachineVersion == MachineHardwareEnum.RENNODEX)
            {
                reagentVialStatus7.Visible = false;
                reagentVialStatus8.Visible = false;
            }
            else
            {
                reagentVialStatus7.Visible = visible;
                reagentVialStatus8.Visible = visible;
            }
        }

        /// <summary>
        /// Writes the status straight to all eight indicators without going through
        /// SetReagentVialStatus, so cleaning and production statuses are overwritten as well.
        /// </summary>
        void UnblockAllReagentIndicators(MILEDEX.WinCEControls.ReagentStatus rs)
        {
            reagentVialStatus1.Status = rs;
            reagentVialStatus2.Status = rs;
            reagentVialStatus3.Status = rs;
            reagentVialStatus4.Status = rs;
            reagentVialStatus5.Status = rs;
            reagentVialStatus6.Status = rs;
            reagentVialStatus7.Status = rs;
            reagentVialStatus8.Status = rs;
        }

        /// <summary>
        /// Uses FullyCalibrated as the status.
        /// </summary>
        void UnblockAllReagentIndicators()
        {
            UnblockAllReagentIndicators(MILEDEX.WinCEControls.ReagentStatus.FullyCalibrated);
        }

        /// <summary>
        /// Loops 1 to FormInitial.NR_OF_REAGENT_VIALS and uses each lookup without a null check, so
        /// that constant must not exceed 8. Returns the first match, or null.
        /// </summary>
        public MILEDEX.WinCEControls.ReagentVialStatus FindReagentIndicator(MILEDEX.WinCEControls.EnumReagentType ert)
        {
            MILEDEX.WinCEControls.ReagentVialStatus rvs;
            for (int i = 1; i <= FormInitial.NR_OF_REAGENT_VIALS; i++)
            {
                rvs = FindReagentIndicator(i);
                if (rvs.ReagentType == ert)
                    return rvs;
            }
            return null;
        }

        /// <summary>
        /// Searches only bottles typed as one of the six analyte reagents, so control, calibrator
        /// and production bottles are never returned. A match on either the reagent code, such as
        /// "GlucoseReagent", or the analyte code, such as "Glucose", counts.
        /// </summary>
        public MILEDEX.WinCEControls.ReagentVialStatus FindReagentIndicator(string reagentOrAnalyte)
        {
            MILEDEX.WinCEControls.ReagentVialStatus rvs;
            for (int i = 1; i <= FormInitial.NR_OF_REAGENT_VIALS; i++)
            {
                rvs = FindReagentIndicator(i);
                if (rvs.ReagentType == MILEDEX.WinCEControls.EnumReagentType.Glucose ||
                    rvs.ReagentType == MILEDEX.WinCEControls.EnumReagentType.Lactate ||
                    rvs.ReagentType == MILEDEX.WinCEControls.EnumReagentType.Pyruvate ||
                    rvs.ReagentType == MILEDEX.WinCEControls.EnumReagentType.Glycerol ||
                    rvs.ReagentType == MILEDEX.WinCEControls.EnumReagentType.Glutamate ||
                    rvs.ReagentType == MILEDEX.WinCEControls.EnumReagentType.Urea)
                {
                    if (rvs.ReagentCode == reagentOrAnalyte || rvs.AnalyteCode == reagentOrAnalyte)
                        return rvs;
                }
            }
            return null;
        }

        public MILEDEX.WinCEControls.ReagentVialStatus FindReagentIndicator(int position)
        {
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

        /// <summary>
        /// Bottles marked for cleaning or production keep their status, and null is ignored.
        /// CheckReagents uses this guard only for the zero-injections case; its other updates go
        /// through SetReagentIndicator, which writes Status directly.
        /// </summary>
        private void SetReagentVialStatus(MILEDEX.WinCEControls.ReagentVialStatus rvs, MILEDEX.WinCEControls.ReagentStatus rs)
        {
            if (rvs == null)
                return;
            if (rvs.Status == ReagentStatus.OtherUseCleaning ||
                rvs.Status == ReagentStatus.OtherUseProduction)
                return;
            rvs.Status = rs;
        }

        private void ResetReagentVialStatus(MILEDEX.WinCEControls.ReagentVialStatus rvs)
        {
            SetReagentVialStatus(rvs, MILEDEX.WinCEControls.ReagentStatus.Inactive);
        }

        /// <summary>
        /// Fetches the calibration list from the controller and applies each entry to the bottle
        /// with the same analyte code. Zero remaining injections makes the bottle Inactive.
        /// Otherwise failed and notValid give NotCalibrated, valid gives FullyCalibrated and
        /// failedThusBlocked gives Blocked, with Remaining taken from the entry. The busy flag is
        /// read once, so when it is set nothing is applied. An analyte with no matching bottle
        /// yields null, which the setters ignore.
        /// </summary>
        public void CheckReagents(bool doCheck)
        {
            if (!doCheck)
                return;
            MILEDEX.WinCEControls.ReagentVialStatus rvs;
            bool buzy;
            ViewLibrary.CalibrationStatus[] csList = (ViewLibrary.CalibrationStatus[])formInitial.theIViewController.GetCalibrationStatus(out buzy).ToArray(typeof(ViewLibrary.CalibrationStatus));
            for (int analytCalibIndex = 0; analytCalibIndex < csList.Length; analytCalibIndex++)
            {
                if (buzy)
                    return;
                ViewLibrary.CalibrationStatus cs = csList[analytCalibIndex];
                rvs = GetReagentVial(cs.AnalyteCode);
                if (cs.RemainingInjections == 0)
                {
                    SetReagentVialStatus(rvs, MILEDEX.WinCEControls.ReagentStatus.Inactive);
                    continue;
                }
                switch (cs.Status)
                {
                    case ViewLibrary.CalibrationStatus.CalibrationState.failed:
                        SetReagentIndicator(rvs, MILEDEX.WinCEControls.ReagentStatus.NotCalibrated, cs.RemainingPart);
                        break;
                    case ViewLibrary.CalibrationStatus.CalibrationState.valid:
                        SetReagentIndicator(rvs, MILEDEX.WinCEControls.ReagentStatus.FullyCalibrated, cs.RemainingPart);
                        break;
                    case ViewLibrary.CalibrationStatus.CalibrationState.failedThusBlocked:
                        SetReagentIndicator(rvs, MILEDEX.WinCEControls.ReagentStatus.Blocked, cs.RemainingPart);
                        break;
                    case ViewLibrary.CalibrationStatus.CalibrationState.notValid:
                        SetReagentIndicator(rvs, MILEDEX.WinCEControls.ReagentStatus.NotCalibrated, cs.RemainingPart);
                        break;
                }
            }
        }

        /// <summary>
        /// Tracks the minimum and maximum of every reading and writes at most one row a minute, and
        /// only when the clock minute is a multiple of ten. Example: readings 21.3, 22.0 and 21.8
        /// before 10:20 give a row with current 21.8, min 21.3 and max 22.0. On the full hour a
        /// localized Celsius or Fahrenheit line also goes to the service log. The one-minute guard
        /// stops further calls within the same minute from writing again.
        /// </summary>
        private void TemperatureLog(double theTemperature)
        {
            if (theTemperature > theMaxTemperature)
                theMaxTemperature = theTemperature;

            if (theTemperature < theMinTemperature)
                theMinTemperature = theTemperature;

            System.DateTime DTNow = System.DateTime.Now;

            if (theLastTemperatureInLog.AddMinutes(1) < DTNow)
            {
                if (DTNow.Minute % 10 == 0)
                {
                    LogMaster.AppendTemperatureLog(System.String.Format("{0:yyMMdd HH:mm}\t{1:F1}\t{2:F1}\t{3:F1}", System.DateTime.Now, theTemperature, theMinTemperature, theMaxTemperature),
                        "Date/Time\tBottle Temperature\tMin (Bottle Temperature)\tMax (Bottle Temperature)");
                    if (DTNow.Minute == 0)
                    {
                        if (RennodexParameters.TemperatureInCelsius)
                        {
                            LogMaster.AppendServiceLog(System.String.Format("{0:yyMMdd HH:mm} " + formInitial.LocRM.GetString("strTemperatureC"), System.DateTime.Now, theTemperature));
                        }
                        else
                        {
                            LogMaster.AppendServiceLog(System.String.Format("{0:yyMMdd HH:mm} " + formInitial.LocRM.GetString("strTemperatureF"), System.DateTime.Now, theTemperature));
                        }
                    }
                    // The extremes restart after each row, so the next row covers only readings
                    // taken since this one.
                    theLastTemperatureInLog = System.DateTime.Now;
                    theMinTemperature = double.MaxValue;
                    theMaxTemperature = double.MinValue;
                }
            }
        }

        /// <summary>
        /// Same scheme as TemperatureLog, with its own extremes and timestamp. The ten-minute rows
        /// are always written, but the hourly service line only while
        /// RennodexParameters.ShowCellTemperature is on.
        /// </summary>
        private void CellTemperatureLog(double theTemperature)
        {
            if (theTemperature > theMaxCellTemperature)
                theMaxCellTemperature = theTemperature;
            if (theTemperature < theMinCellTemperature)
                theMinCellTemperature = theTemperature;

            System.DateTime DTNow = System.DateTime.Now;

            if (theLastCellTemperatureInLog.AddMinutes(1) < DTNow)
            {
                if (DTNow.Minute % 10 == 0)
                {
                    LogMaster.AppendCellTemperatureLog(System.String.Format("{0:yyMMdd HH:mm}\t{1:F1}\t{2:F1}\t{3:F1}", System.DateTime.Now, theTemperature, theMinCellTemperature, theMaxCellTemperature),
                        "Date/Time\tCell Temperature\tMin (Cell Temperature)\tMax (Cell Temperature)");
                    if (DTNow.Minute == 0)
                    {
                        if (RennodexParameters.ShowCellTemperature)
                        {
                            if (RennodexParameters.TemperatureInCelsius)
                            {
                                LogMaster.AppendServiceLog(String.Format("{0:yyMMdd HH:mm} " + formInitial.LocRM.GetString("strCellTemperatureC"), System.DateTime.Now, theTemperature));
                            }
                            else
                            {
                                LogMaster.AppendServiceLog(String.Format("{0:yyMMdd HH:mm} " + formInitial.LocRM.GetString("strCellTemperatureF"), System.DateTime.Now, theTemperature));
                            }
                        }
                    }
                    theLastCellTemperatureInLog = System.DateTime.Now;
                    theMinCellTemperature = double.MaxValue;
                    theMaxCellTemperature = double.MinValue;
                }
            }
        }

        /// <summary>
        /// One decimal with the unit symbol. Fahrenheit comes from the TemperatureRI's own
        /// TemperatureInFahrenheit. Example: 21.84 in Celsius mode gives "21.8 °C", with the
        /// decimal separator taken from the current culture.
        /// </summary>
        public string TemperatureFormatString(MILEDEX.RunInformation.TemperatureRI tempRI)
        {
            if (RennodexParameters.TemperatureInCelsius)
            {
                return String.Format("{0} °C", tempRI.ChassisTemperature.ToString("F1"));
            }
            else
            {
                return String.Format("{0} °F", tempRI.TemperatureInFahrenheit.ToString("F1"));
            }
        }

        /// <summary>
        /// Returns the value in the unit the user chose, so the logged minimum and maximum are in
        /// that unit too.
        /// </summary>
        private double Temperature(MILEDEX.RunInformation.TemperatureRI tempRI)
        {
            if (RennodexParameters.TemperatureInCelsius)
            {
                return tempRI.ChassisTemperature;
            }
            else
            {
                return tempRI.TemperatureInFahrenheit;
            }
        }

        /// <summary>
        /// Shows at most one thermometer icon for the state: TOO_LOW shows the MediumLow picture,
        /// MEDIUM shows MediumHigh, HIGH and TOO_HIGH show their own, and LOW shows none. Any other
        /// state leaves the icons as they were. The label and the log are updated for every state.
        /// Returns true only for TOO_HIGH.
        /// </summary>
        public bool HandleTemperature(MILEDEX.RunInformation.TemperatureRI tempRI)
        {
            bool ret = false;
            switch (tempRI.State)
            {
                case TemperatureRI.TemperatureState.TEMPERATURE_STATE_LOW:
                    pictureBoxThermometerMediumHigh.Visible = false;
                    pictureBoxThermometerHigh.Visible = false;
                    pictureBoxThermometerTooHigh.Visible = false;
                    pictureBoxThermometerMediumLow.Visible = false;
                    break;

                case TemperatureRI.TemperatureState.TEMPERATURE_STATE_TOO_LOW:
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
                    ret = true;
                    break;
            }

            labelTemperature.Text = TemperatureFormatString(tempRI);
            TemperatureLog(Temperature(tempRI));
            return ret;
        }


        /// <summary>
        /// Moves the four thermometer pictures and the chassis temperature label to the same top:
        /// 14 while the cell temperature row is hidden, 22 while it is shown.
        /// </summary>
        private void SetThermometerPicsAndLabelTop(int theTop)
        {
            this.pictureBoxThermometerHigh.Top = theTop;
            this.pictureBoxThermometerMediumHigh.Top = theTop;
            this.pictureBoxThermometerMediumLow.Top = theTop;
            this.pictureBoxThermometerTooHigh.Top = theTop;
            this.labelTemperature.Top = theTop;
        }

        private void DoNotShowCellTemperature()
        {
            pictureBoxCellTemperatureOK.Visible = false;
            pictureBoxCellTemperatureTooHigh.Visible = false;
            pictureBoxCellTemperatureTooLow.Visible = false;
            labelCellTemperature.Visible = false;
            SetThermometerPicsAndLabelTop(14);
        }

        /// <summary>
        /// Same formatting as TemperatureFormatString, but from the cell reading.
        /// </summary>
        public string CellTemperatureFormatString(MILEDEX.RunInformation.CellTemperatureRI tempRI)
        {
            if (RennodexParameters.TemperatureInCelsius)
            {
                return String.Format("{0} °C", tempRI.CellTemperature.ToString("F1"));
            }
            else
            {
                return String.Format("{0} °F", tempRI.TemperatureInFahrenheit.ToString("F1"));
            }
        }

        private double CellTemperature(MILEDEX.RunInformation.CellTemperatureRI tempRI)
        {
            if (RennodexParameters.TemperatureInCelsius)
            {
                return tempRI.CellTemperature;
            }
            else
            {
                return tempRI.TemperatureInFahrenheit;
            }
        }

        /// <summary>
        /// With ShowCellTemperature off, or a sensor that is not connected, the cell icons and
        /// label are hidden and the thermometer row moves up. Otherwise exactly one cell icon is
        /// shown, and tsNotWarm shares the OK icon. Unlisted states leave the icons as they were.
        /// The label text and the cell log are updated in every case, even while hidden, and the
        /// state is returned to the caller.
        /// </summary>
        public MILEDEX.RunInformation.CellTemperatureRI.CellTemperatureState HandleCellTemperature(MILEDEX.RunInformation.CellTemperatureRI tempRI)
        {
            if (RennodexParameters.ShowCellTemperature)
            {
                switch (tempRI.CellState)
                {
                    case CellTemperatureRI.CellTemperatureState.tsNotConnected:
                        DoNotShowCellTemperature();
                        break;
                    case CellTemperatureRI.CellTemperatureState.tsTooLow:
                        pictureBoxCellTemperatureOK.Visible = false;
                        pictureBoxCellTemperatureTooHigh.Visible = false;
                        pictureBoxCellTemperatureTooLow.Visible = true;
                        labelCellTemperature.Visible = true;
                        SetThermometerPicsAndLabelTop(22);
                        break;
                    case CellTemperatureRI.CellTemperatureState.tsTooHigh:
                        pictureBoxCellTemperatureOK.Visible = false;
                        pictureBoxCellTemperatureTooHigh.Visible = true;
                        pictureBoxCellTemperatureTooLow.Visible = false;
                        labelCellTemperature.Visible = true;
                        SetThermometerPicsAndLabelTop(22);
                        break;
                    case CellTemperatureRI.CellTemperatureState.tsNotWarm:
                    case CellTemperatureRI.CellTemperatureState.tsOk:
                        pictureBoxCellTemperatureOK.Visible = true;
                        pictureBoxCellTemperatureTooHigh.Visible = false;
                        pictureBoxCellTemperatureTooLow.Visible = false;
                        labelCellTemperature.Visible = true;
                        SetThermometerPicsAndLabelTop(22);
                        break;
                }
            }
            else
            {
                DoNotShowCellTemperature();
            }
            labelCellTemperature.Text = CellTemperatureFormatString(tempRI);
            CellTemperatureLog(CellTemperature(tempRI));
            return tempRI.CellState;
        }

        #endregion

        /// <summary>
        /// Disables the form and shows the wait cursor while it runs; the finally block restores
        /// both even if a step throws. Each read of LastShownDialog can itself activate the tab's
        /// dialog, as its getter describes. From graphs the background is brought forward, and from
        /// patient the patient form changes its dialog. The cassette-code dialog opens only while
        /// the actions form's reagent-open button is enabled.
        /// </summary>
        private void reagentVialStatus_Click(object sender, System.EventArgs e)
        {
            this.Enabled = false;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            try
            {
                LastDialogWhenReagentClick = LastShownDialog;
                if (LastShownDialog == DialogForm.DialogFormGraphs)
                {
                    formInitial.BringBackgroundToFront();
                }
                if (LastShownDialog == DialogForm.DialogFormPatient)
                {// This "if" was added when we had a shutdown soon after an analysis. 
                    // In the meantime, the Graph dialog would appear in addition to the dialog for
                    // Reagent handling.
                    formInitial.formPatient.DoChangeDialog();
                }
                if (formInitial.formActions.coloredButtonReagentOpen.Enabled)
                {
                    formInitial.DoShow(formInitial.formCassetteCode);
                }
            }
            finally
            {
                this.Enabled = true;
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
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
        /// Showing the error hides the printing icon. Hiding the error does not bring the printing
        /// icon back.
        /// </summary>
        public void ShowPrinterErrorIndicator(bool doShow)
        {
            if (doShow)
                ShowPrintingIndicator(false);
            this.pictureBoxPrinterError.Visible = doShow;
        }

        public void ShowPrintingIndicator(bool doShow)
        {
            this.pictureBoxPrinting.Visible = doShow;
        }

        public bool PrinterErrorIndicatorIsVisible()
        {
            return this.pictureBoxPrinterError.Visible;
        }

        /// <summary>
        /// Moves the form back to Left 0, Top 559 whenever its top has changed. Only Top is
        /// compared, so a form moved sideways with Top still at 559 stays where it is.
        /// </summary>
        private void timer1_Tick(object sender, System.EventArgs e)
        {
            timer1.Enabled = false;
            if (this.Top != 559)
            {
                this.Left = 0;
                this.Top = 559;
            }
            timer1.Enabled = true;
        }

        private void panelMemory_Click(object sender, System.EventArgs e)
        {
        }

        private void transparentPanelReagentIndicators_GotFocus(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Clicking the error icon dismisses it.
        /// </summary>
        private void pictureBoxPrinterError_Click(object sender, System.EventArgs e)
        {
            ShowPrinterErrorIndicator(false);
        }

        /// <summary>
        /// Asks the owner to detect the data device, then runs Application.DoEvents, so pending UI
        /// messages, including this form's own handlers, can run before the call returns.
        /// </summary>
        public void SetExternalMedia()
        {
            this.formInitial.GetDataDevice();
            System.Windows.Forms.Application.DoEvents();
        }

        /// <summary>
        /// Returns early when em equals the stored value, so the icon is redrawn only on a change.
        /// The value is stored before drawing, so after a failure the same value will not be drawn
        /// again. Each listed kind maps to a fixed image index from 0 to 7, and an unlisted kind
        /// keeps the old icon. A failure shows a message box naming the kind.
        /// </summary>
        public void SetExternalMedia(ExternalMedia em)
        {
            if (currentExternalMedia == em) return;
            this.currentExternalMedia = em;
            try
            {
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
                    case ExternalMedia.NetworkStore:
                        pictureBoxExternalMedia.Image = imageListExternalMedia.Images[5];
                        break;
                    case ExternalMedia.MediaNetworkStoreSave:
                        pictureBoxExternalMedia.Image = imageListExternalMedia.Images[6];
                        break;
                    case ExternalMedia.NetworkStoreNotOnline:
                        pictureBoxExternalMedia.Image = imageListExternalMedia.Images[7];
                        break;
                }
            }
            catch
            {
                FormYesNo.ShowDialog(String.Format("Unable to set {0}", em.ToString()));
            }
            System.Windows.Forms.Application.DoEvents();
        }

        private void timer2_Tick(object sender, EventArgs e)
        {
        }

        private void transparentPanelVials_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Derives a reagent type from the bottle info class and its SolutionIDCode, checking auto
        /// control, calibrator, no bottle, reagent composite and production test composite in that
        /// order. An unknown class or code leaves Unknown, and isEmpty forces Unknown. Example: a
        /// BottleInfo_ReagentComposite with "LactateReagentComposite" at position 2 makes indicator
        /// 2 Lactate. Only ReagentType is set; unlike SetReagentVialType, the codes are not
        /// changed.
        /// </summary>
        public void SetReagentsInfo(int position, AbstractBottleInfo abi, bool isEmpty)
        {
            MILEDEX.WinCEControls.EnumReagentType ert = MILEDEX.WinCEControls.EnumReagentType.Unknown;
            if (abi is BottleInfo_AutoControl)
            {
                switch (abi.SolutionIDCode)
                {
                    case "AutoControlHigh":
                        ert = MILEDEX.WinCEControls.EnumReagentType.ControlElevated;
                        break;
                    case "AutoControlMedium":
                        ert = MILEDEX.WinCEControls.EnumReagentType.ControlNormal;
                        break;
                    case "AutoControlLow":
                        ert = MILEDEX.WinCEControls.EnumReagentType.ControlLow;
                        break;
                }
            }
            else
                if (abi is BottleInfo_Calibrator)
            {
                ert = MILEDEX.WinCEControls.EnumReagentType.Calibrator;
            }
            else
                    if (abi is BottleInfo_No_Bottle)
            {
                ert = MILEDEX.WinCEControls.EnumReagentType.Unknown;
            }
            else
                        if (abi is BottleInfo_ReagentComposite)
            {
                switch (abi.SolutionIDCode)
                {
                    case "GlucoseReagentComposite":
                        ert = MILEDEX.WinCEControls.EnumReagentType.Glucose;
                        break;
                    case "LactateReagentComposite":
                        ert = MILEDEX.WinCEControls.EnumReagentType.Lactate;
                        break;
                    case "PyruvateReagentComposite":
                        ert = MILEDEX.WinCEControls.EnumReagentType.Pyruvate;
                        break;
                    case "GlycerolReagentComposite":
                        ert = MILEDEX.WinCEControls.EnumReagentType.Glycerol;
                        break;
                    case "GlutamateReagentComposite":
                        ert = MILEDEX.WinCEControls.EnumReagentType.Glutamate;
                        break;
                    case "UreaReagentComposite":
                        ert = MILEDEX.WinCEControls.EnumReagentType.Urea;
                        break;
                }
            }
            else
                            if (abi is BottleInfo_ProductionTestComposite)
            {
                switch (abi.SolutionIDCode)
                {
                    case "Amidoblack":
                        ert = MILEDEX.WinCEControls.EnumReagentType.Production_Amidoblack;
                        break;
                    case "NO2":
                        ert = MILEDEX.WinCEControls.EnumReagentType.Production_NO2;
                        break;
                    case "H2O":
                        ert = MILEDEX.WinCEControls.EnumReagentType.Production_H20;
                        break;
                    case "GlucoseReag":
                        ert = MILEDEX.WinCEControls.EnumReagentType.Production_Glucose;
                        break;
                    case "H2O_limited":
                        ert = MILEDEX.WinCEControls.EnumReagentType.Production_H2OLimitedVolume;
                        break;
                    case "Calibrator":
                        ert = MILEDEX.WinCEControls.EnumReagentType.Production_Calib;
                        break;
                    case "Hypoclorite":
                        ert = MILEDEX.WinCEControls.EnumReagentType.CleaningFluid_Hypoclorite;
                        break;
                    case "NitricAcid":
                        ert = MILEDEX.WinCEControls.EnumReagentType.CleaningFluid_NitricAcid;
                        break;
                }
            }
            if (isEmpty)
                ert = MILEDEX.WinCEControls.EnumReagentType.Unknown;
            SetReagentsInfo(position, ert);
        }

        /// <summary>
        /// position must be 1 to 8. GetReagentVial returns null otherwise, and the assignment then
        /// throws.
        /// </summary>
        private void SetReagentsInfo(int position, MILEDEX.WinCEControls.EnumReagentType ert)
        {
            MILEDEX.WinCEControls.ReagentVialStatus rs = GetReagentVial(position);
            if (ert == MILEDEX.WinCEControls.EnumReagentType.Unknown)
                rs.ReagentType = MILEDEX.WinCEControls.EnumReagentType.Unknown;
            else
                rs.ReagentType = ert;
        }

        /// <summary>
        /// Works in two passes: it counts batch vials whose control Name equals Name, then collects
        /// their catheter strings in vial order. The comparison uses the control's Name property,
        /// which the designer sets to the field name, for example "vialStatus3". No match gives
        /// null rather than an empty array.
        /// </summary>
        public string[] GetBatchVialCatheters(string Name)
        {
            MILEDEX.WinCEControls.VialStatus vs;
            int num = 0;
            for (int i = 1; i <= FormPatient.NR_OF_VIALS; i++)
            {
                vs = FindVialStatus(i);
                if (vs != null)
                    if (vs.BatchVial)
                        if (Name == vs.Name)
                            num++;
            }
            if (num == 0)
                return null;
            string[] ret = new string[num];
            int numr = 0;
            for (int i = 1; i <= FormPatient.NR_OF_VIALS; i++)
            {
                vs = FindVialStatus(i);
                if (vs != null)
                    if (vs.BatchVial)
                        if (Name == vs.Name)
                        {
                            ret[numr] = vs.Catheter;
                            numr++;
                        }
            }
            return ret;
        }

        #region Selector tab
        private void pictureBoxDialogIndicator_ParentChanged(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Switches to aToDialog and then redraws the tab from DialogIndicator, which changes only
        /// when a dialog is actually shown. doMoveToNextMenu starts true. It stays true for a move
        /// to patient, or to actions from a dialog other than patient, even when no case applies
        /// and nothing is shown.
        /// </summary>
        public void GotoDialog(DialogForm aFromDialog, DialogForm aToDialog)
        {

            doMoveToNextMenu = true;
            switch (aToDialog)
            {
                case DialogForm.DialogFormActions:
                    {
                        switch (aFromDialog)
                        {
                            // Leaving the patient dialog first goes through DoChangeDialog. Only
                            // TwoPatientIDsIdentical and NoPatientRegistered block the move to
                            // actions.
                            case DialogForm.DialogFormPatient:
                                //Go from patientdialog to factorydialog
                                switch (formInitial.formPatient.DoChangeDialog())
                                {
                                    case FormPatient.ChangeDialogStatus.TwoPatientIDsIdentical:
                                    case FormPatient.ChangeDialogStatus.NoPatientRegistered:
                                        doMoveToNextMenu = false;
                                        break;
                                    default:
                                        doMoveToNextMenu = true;
                                        break;
                                }
                                // Before actions is shown, the graphs form gets the selected
                                // patient container plus one and the registered patients, and
                                // vials are reassigned for active admissions, so graphs is ready
                                // for a later switch.
                                if (doMoveToNextMenu)
                                {
                                    //Activate one Actionsform
                                    formInitial.formGraphs.SetPatientCombo(formInitial.formPatient.LastSelectedPatientContainer + 1, formInitial.formPatient.theRegisteredPatients);
                                    formInitial.formPatient.ReassignVialsForActiveAdmissions();
                                    formInitial.DoShow(formInitial.formActions);
                                    formInitial.BringBackgroundToFront();
                                    formInitial.formActions.BringToFront();
                                    DialogIndicator = DialogIndicatorTab.ditActions;
                                    pendingFocus = false;
                                }
                                break;
                            case DialogForm.DialogFormGraphs:
                                //Go from graphs dialog to  factorydialog
                                formInitial.DoShow(formInitial.formActions);
                                formInitial.BringBackgroundToFront();
                                formInitial.formActions.BringToFront();
                                DialogIndicator = DialogIndicatorTab.ditActions;
                                pendingFocus = false;
                                break;
                        }
                        break;
                    }
                case DialogForm.DialogFormPatient:
                    {
                        //Go to patientdialog
                        formInitial.DoShow(formInitial.formPatient);
                        formInitial.BringBackgroundToFront();
                        formInitial.formPatient.BringToFront();					
                        DialogIndicator = DialogIndicatorTab.ditPatient;
                        pendingFocus = false;
                        break;
                    }
                case DialogForm.DialogFormGraphs:
                    {
                        //Go to GraphsDialog
                        switch (aFromDialog)
                        {
                            case DialogForm.DialogFormPatient:
                                if (formInitial.formPatient.DoChangeDialog() == FormPatient.ChangeDialogStatus.AtLeastOnePatientRegistered)
                                    doMoveToNextMenu = true;
                                else
                                    doMoveToNextMenu = false;
                                break;
                            // From any dialog other than patient, the move to graphs needs a
                            // registered patient, read from NoPatientRegistered without calling
                            // DoChangeDialog.
                            default:
                                doMoveToNextMenu = !formInitial.formPatient.NoPatientRegistered;
                                break;
                        }
                        if (doMoveToNextMenu)
                        {
                            // Only patient and actions sources actually show the graphs form. From
                            // any other source doMoveToNextMenu can be true with nothing shown.
                            switch (aFromDialog)
                            {
                                case DialogForm.DialogFormPatient:
                                    formInitial.formGraphs.SetPatientCombo(formInitial.formPatient.LastSelectedPatientContainer + 1, formInitial.formPatient.theRegisteredPatients);
                                    formInitial.formPatient.ReassignVialsForActiveAdmissions();
                                    formInitial.DoShow(formInitial.formGraphs);
                                    DialogIndicator = DialogIndicatorTab.ditGraph;
                                    pendingFocus = false;
                                    break;
                                // Coming from actions, the combo is filled from the registered
                                // patients with false as its second argument, instead of from a
                                // selected container.
                                case DialogForm.DialogFormActions:
                                    formInitial.formGraphs.SetPatientCombo(formInitial.formPatient.theRegisteredPatients, false);
                                    formInitial.DoShow(formInitial.formGraphs);
                                    DialogIndicator = DialogIndicatorTab.ditGraph;
                                    pendingFocus = false;
                                    break;
                            }
                        }
                        break;
                    }
            }
            // Runs whether or not the move happened. After a refusal, DialogIndicator still holds
            // the old tab, so the old tab image is drawn back.
            IndicateTab(DialogIndicator);
        }

        /// <summary>
        /// Maps the release point to a tab inside the band y 0 to 30: x below 44 is patient, below
        /// 88 actions, below 135 graphs. The source dialog comes from DialogIndicator, so releasing
        /// on the tab that is already active calls nothing, except for patient, which is always
        /// shown again. A release outside the band redraws nextTab.
        /// </summary>
        private void pBoxDialogIndicator_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if ((e.Y >= 0) && (e.Y < 31) && (e.X >= 0))
            {
                if (e.X < 44)
                {
                    nextTab = DialogIndicatorTab.ditPatient;
                    GotoDialog(DialogForm.DialogFormPatient, DialogForm.DialogFormPatient);
                }
                else if (e.X < 88)
                {
                    nextTab = DialogIndicatorTab.ditActions;
                    switch (DialogIndicator)
                    {
                        case DialogIndicatorTab.ditPatient:
                            GotoDialog(DialogForm.DialogFormPatient, DialogForm.DialogFormActions);
                            break;
                        case DialogIndicatorTab.ditGraph:
                            GotoDialog(DialogForm.DialogFormGraphs, DialogForm.DialogFormActions);
                            break;
                    }
                }
                else if (e.X < 135)
                {
                    nextTab = DialogIndicatorTab.ditGraph;
                    switch (DialogIndicator)
                    {
                        case DialogIndicatorTab.ditPatient:
                            GotoDialog(DialogForm.DialogFormPatient, DialogForm.DialogFormGraphs);
                            break;
                        case DialogIndicatorTab.ditActions:
                            GotoDialog(DialogForm.DialogFormActions, DialogForm.DialogFormGraphs);
                            break;
                    }
                }
                // Draws the chosen tab only when the switch went ahead. After a refusal,
                // GotoDialog has already drawn the recorded tab.
                if (doMoveToNextMenu)
                    IndicateTab(nextTab);
            }
            else
            {
                IndicateTab(nextTab);
            }
        }


        /// <summary>
        /// Draws the image for theTab (0 patient, 1 actions, 2 graphs) and records it in
        /// currentTab. ditNone is recorded but leaves the image unchanged. DialogIndicator is not
        /// touched.
        /// </summary>
        private void IndicateTab(DialogIndicatorTab theTab)
        {
            switch (theTab)
            {
                case DialogIndicatorTab.ditPatient:
                    {
                        pBoxDialogIndicator.Image = imageListDialogIndicator.Images[0];
                        break;
                    }
                case DialogIndicatorTab.ditActions:
                    {
                        pBoxDialogIndicator.Image = imageListDialogIndicator.Images[1];
                        break;
                    }
                case DialogIndicatorTab.ditGraph:
                    {
                        pBoxDialogIndicator.Image = imageListDialogIndicator.Images[2];
                        break;
                    }
            }
            currentTab = theTab;
            return;
        }

        /// <summary>
        /// Tab last drawn by IndicateTab. It differs from DialogIndicator while a press on the tabs
        /// is held and before the release decides the switch.
        /// </summary>
        public DialogIndicatorTab currentTab;

        /// <summary>
        /// Gives immediate feedback on a press: it highlights the pressed tab and plays a click if
        /// sound is on, without switching dialogs; MouseUp makes the switch. Presses at x 134 or
        /// more are ignored.
        /// </summary>
        private void pBoxDialogIndicator_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if ((e.Y >= 0) && (e.Y < 31) && (e.X >= 0))
            {
                DialogIndicatorTab theTab;
                if (e.X < 44)
                {
                    theTab = DialogIndicatorTab.ditPatient;
                }
                else if (e.X < 88)
                {
                    theTab = DialogIndicatorTab.ditActions;
                }
                else if (e.X < 134)
                {
                    theTab = DialogIndicatorTab.ditGraph;
                }
                else
                    return;
                IndicateTab(theTab);
                if (RennodexParameters.Sound)
                {
                    MILEDEX.WinCEControls.Sound.PlayClick();
                }
            }
        }

        #endregion

        /// <summary>
        /// After a Yes, the dialog reported by formInitial.GetLastDialog is disabled. The
        /// transport-mode form is created once, kept on formInitial, and shown. A No records the
        /// shutdown timestamp through the controller instead.
        /// </summary>
        private void coloredButtonShutDown_Click(object sender, System.EventArgs e)
        {
            if (FormYesNo.ShowDialog(formInitial.LocRM.GetString("strReallyShutDown"), "AlleLia", MessageBoxButtons.YesNo, LabelType.QuestionMark) == DialogResult.Yes)
            {
                switch (formInitial.GetLastDialog())
                {
                    case (DialogForm.DialogFormActions):
                        formInitial.formActions.Enabled = false;
                        break;
                    case (DialogForm.DialogFormGraphs):
                        formInitial.formGraphs.Enabled = false;
                        break;
                    case (DialogForm.DialogFormPatient):
                        formInitial.formPatient.Enabled = false;
                        break;
                }
                if (formInitial.formTransportMode == null)
                {
                    formInitial.formTransportMode = new FormTransportMode(formInitial);
                }
                formInitial.DoShow(formInitial.formTransportMode);
            }
            else
                formInitial.theIViewController.SetShutdownTimeStampNow();
        }

        /// <summary>
        /// Acts once per armed press: it clears pendingFocus and, if graphs was the last dialog,
        /// brings the graphs form back to the front.
        /// </summary>
        private void FormStatus_GotFocus(object sender, EventArgs e)
        {
            if (pendingFocus)
            {
                pendingFocus = false;
                if (formInitial.GetLastDialog() == DialogForm.DialogFormGraphs)
                {
                    formInitial.formGraphs.BringToFront();
                }
            }
        }

        /// <summary>
        /// Any press on the form's own surface arms pendingFocus for the next GotFocus.
        /// </summary>
        private void FormStatus_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            pendingFocus = true;
        }

        /// <summary>
        /// Sets formInitial.PreventGetDataDevice for the whole handler, and the finally block
        /// clears it on every exit, early returns included. Share names are shown with leading and
        /// trailing backslashes removed. Offline with a share: Yes switches network storage and
        /// auto-reconnect off. SD card or USB with a share: Yes switches them on. Without a share,
        /// the location is only reported. Other kinds return silently, and errors show a localized
        /// message.
        /// </summary>
        private void pictureBoxExternalMedia_Click(object sender, EventArgs e)
        {
            formInitial.PreventGetDataDevice = true;
            try
            {
                string box = "";
                if (currentExternalMedia.Equals(ExternalMedia.NetworkStore) || currentExternalMedia.Equals(ExternalMedia.MediaNetworkStoreSave))
                {
                    box = RennodexParameters.NetworkStore.Trim(@"\".ToCharArray());
                    box = String.Format("{0} ({1})", formInitial.LocRM.GetString("strNetwork"), box);
                }
                else
                    if (currentExternalMedia.Equals(ExternalMedia.NetworkStoreNotOnline))
                    {
                        box = RennodexParameters.NetworkStore.Trim(@"\".ToCharArray());
                        if (box != "")
                        {
                            box = String.Format("{0} ({1})", formInitial.LocRM.GetString("strNetwork"), box);
                            if (FormYesNo.ShowDialog(String.Format("{0}. {1}", box, formInitial.LocRM.GetString("strDisconnect")), MessageBoxButtons.YesNo, true, true) == System.Windows.Forms.DialogResult.Yes)
                            {
                                RennodexParameters.UseNetworkStore = false;
                                RennodexParameters.AutomaticallyReconnectToNetwork = false;
                            }
                            return;
                        }
                    }
                    else
                        if (currentExternalMedia.Equals(ExternalMedia.SDCard) || currentExternalMedia.Equals(ExternalMedia.SDCardSave))
                        {
                            box = String.Format("{0} ({1})", formInitial.LocRM.GetString("strSDCard"), @"C:\PELNOVIK\SDMEMORY\");
                            if (RennodexParameters.NetworkStore.Trim(@"\".ToCharArray()) != "")
                            {
                                if (FormYesNo.ShowDialog(String.Format("{0}. {1} ({2})", box, formInitial.LocRM.GetString("strConnectToNetworkShare"), RennodexParameters.NetworkStore.Trim(@"\".ToCharArray())), MessageBoxButtons.YesNo, true, true) == System.Windows.Forms.DialogResult.Yes)
                                {
                                    RennodexParameters.UseNetworkStore = true;
                                    RennodexParameters.AutomaticallyReconnectToNetwork = true;
                                }
                                return;
                            }
                        }
                        else
                            if (currentExternalMedia.Equals(ExternalMedia.USBMemory) || currentExternalMedia.Equals(ExternalMedia.USBMemorySave))
                            {
                                box = String.Format("{0} ({1})", formInitial.LocRM.GetString("strUSB"), CommonConstants.USB_STORE);
                                if (RennodexParameters.NetworkStore.Trim(@"\".ToCharArray()) != "")
                                {
                                    if (FormYesNo.ShowDialog(String.Format("{0}. {1} ({2})", box, formInitial.LocRM.GetString("strConnectToNetworkShare"), RennodexParameters.NetworkStore.Trim(@"\".ToCharArray())), MessageBoxButtons.YesNo, true, true) == System.Windows.Forms.DialogResult.Yes)
                                    {
                                        RennodexParameters.UseNetworkStore = true;
                                        RennodexParameters.AutomaticallyReconnectToNetwork = true;
                                    }
                                    return;
                                }
                            }
                            else
                                return;
                FormYesNo.ShowDialog(box, MessageBoxButtons.OK, true, true);
            }
            catch
            {
                FormYesNo.ShowDialog(formInitial.LocRM.GetString("strExternalMediaError"), MessageBoxButtons.OK, true, true);
            }
            finally
            {
                formInitial.PreventGetDataDevice = false;
            }

        }

        /// <summary>
        /// Applies the same fixed position as timer1_Tick as soon as the form moves. The
        /// assignments raise LocationChanged again, and those nested calls stop once Top is 559.
        /// </summary>
        private void FormStatus_LocationChanged(object sender, EventArgs e)
        {
            if (this.Top != 559)
                {
                    this.Left = 0;
                    this.Top = 559;
                }
        }

        /// <summary>
        /// Starts at 0 until first set. ShowBrightnessIcon compares it with 50.
        /// </summary>
        private int _LCDBrightness;

        /// <summary>
        /// Setting a new value refreshes the icon, which is hidden while formInitial reports that
        /// brightness control is not working and otherwise follows
        /// RennodexParameters.ShowBrightnessIcon. It also notifies the parameters form. Setting the
        /// same value does nothing. The hardware is not touched here; pboxBrightness_MouseDown sets
        /// it before assigning this property.
        /// </summary>
        public int LCDBrightness
        {
            get
            {
                return _LCDBrightness;
            }
            set
            {
                if (_LCDBrightness != value)
                {
                    _LCDBrightness = value;
                    if (formInitial.BrightnessControlNotWorking)
                    {
                        ShowBrightnessIcon(false);
                    }
                    else
                    {
                        ShowBrightnessIcon(RennodexParameters.ShowBrightnessIcon);
                    }
                    formInitial.formRennodexParameters.BrightnessChanged(_LCDBrightness);
                }
            }
        }

        /// <summary>
        /// Shows the light icon above 50 and the dark icon at 50 or below, so at most one is
        /// visible. Both are hidden when not requested or when brightness control is not working.
        /// </summary>
        public void ShowBrightnessIcon(bool showBrightnessIcon)
        {
            if (showBrightnessIcon && !formInitial.BrightnessControlNotWorking)
            {
                if (LCDBrightness > 50)
                {
                    this.pboxBrightnessLight.Show();
                    this.pBoxBrightnessDark.Hide();
                }
                else
                {
                    this.pBoxBrightnessDark.Show();
                    this.pboxBrightnessLight.Hide();
                }
            }
            else
            {
                this.pboxBrightnessLight.Hide();
                this.pBoxBrightnessDark.Hide();
            }
        }

        public void ShowStatusMessagesIcon(bool doShow)
        {
            this.pboxShowStatus.Visible = doShow;
        }

        /// <summary>
        /// Shared by both brightness icons. Top band (y ≤ 10) steps up by 20 up to 100. Bottom band
        /// (y ≥ 30) steps down by 20 down to 0. The middle toggles: above 50 drops to 20, otherwise
        /// jumps to 80. Examples: 70 top gives 90, 90 top gives 100, 10 bottom gives 0, 60 middle
        /// gives 20. The hardware is set before the property is assigned.
        /// </summary>
        private void pboxBrightness_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (formInitial.BrightnessControlNotWorking)
                return;
            int brightness = LCDBrightness;

            if (e.Y <= 10)
            {
                if (brightness < 80)
                    brightness += 20;
                else
                    brightness = 100;
            }
            else
                if (e.Y >= 30)
            {
                if (brightness > 20)
                    brightness -= 20;
                else
                    brightness = 0;
            }
            else
                    if (brightness > 50)
                brightness = 20;
            else
                brightness = 80;
            WindowsSettingsBrightnessController.Set(brightness);
            LCDBrightness = brightness;
        }

        /// <summary>
        /// A visible status messages form is hidden and told SetLastDialog(true). A hidden one is
        /// not shown here; it is only flagged through WantsFocus.
        /// </summary>
        private void pboxShowStatus_Click(object sender, EventArgs e)
        {
            if (formInitial.formStatusMessages.Visible)
            {
                formInitial.formStatusMessages.Hide();
                formInitial.formStatusMessages.SetLastDialog(true);
            }
            else
            {
                formInitial.formStatusMessages.WantsFocus = true;
            }
        }
    }
}
