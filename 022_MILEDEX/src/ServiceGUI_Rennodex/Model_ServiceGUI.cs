/*
 * Acts as the model behind the service screens. It holds machine-dependent default motor
 * positions, creates the step, service and test forms on first use and then reuses them, and moves
 * run information and errors from the controller onto the main form's UI thread through locked
 * queues. It also builds reports as lists of lines, where the entries "Points10" and "Points8"
 * switch the font size, and sends those lines to the printer or to a file. Database copies run on
 * a worker thread that calls back once per table, either to upload to a web service or to write to
 * an open stream, and then finish up on the UI thread. AttachViewController must run first,
 * because Initialize loads the hardware that every machine-dependent property reads. GetMainForm
 * must run before any error is reported, because error display invokes on the main form.
 */
using System;
using System.IO;
using System.Security.Cryptography; 
using System.Text; 
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.Threading;
using MILEDEX.ServiceGUI_Rennodex.cmawebservices2;
using MILEDEX.OSAccess;
using MILEDEX.ViewLibrary;
using MILEDEX.ViewLibrary.DataClasses;
using MILEDEX.ViewLibrary.Delegates;
using MILEDEX.ViewLibrary.Interfaces;
using MILEDEX.RunInformation;
using MILEDEX.Common;
using MILEDEX.Common.GUI;
using MILEDEX.Database;
using MILEDEX.SeriesBase;
using MILEDEX.RennodexErrors;
using MILEDEX.ViewLibrary.Enumerations;
using MILEDEX.Printer.XE_50;

namespace MILEDEX.ServiceGUI_Rennodex
{
	#region Model_ServiceGUI
	/// <summary>
	/// Summary description for Model_ServiceGUI.
	/// </summary>
	public partial class Model_ServiceGUI : IView
	{
		/// <summary>
		/// Web service proxy used both to look up the machine identifier and to upload each table;
		/// StartSendDatabaseToServer sets its Timeout to 30000 ms, which is 30 seconds, before
		/// every server copy.
		/// </summary>
		internal cmawebservices2.ProductionService_RennodexNG webService = new cmawebservices2.ProductionService_RennodexNG();
		/// <summary>
		/// Set by GetMainForm and used as the Invoke target for all cross-thread display; while it
		/// is null, DoDispatchInfo skips display, and DoError and EndSendDatabaseToServer cannot
		/// marshal their work.
		/// </summary>
		private frmServiceMain mainForm = null;
		/// <summary>
		/// Created and shown in Initialize; DisplayErrors passes every queued error to it,
		/// whichever other windows exist.
		/// </summary>
		private FormStatusBar theFormStatusBar;

		/// <summary>
		/// Each of these form fields is filled either by FormCreated or on first request, and the
		/// same instance is then reused, so a form's state carries over between visits.
		/// </summary>
		private FormStep1 theFormStep1 = null;
		private FormStep2 theFormStep2 = null;
		private FormStep3 theFormStep3 = null;
		private FormStep4 theFormStep4 = null;
		private FormStep5 theFormStep5 = null;
		private FormModuleTest theFormModuleTest = null;
		private FormService theFormService = null;
		private FormInfo theFormInfo = null;
		private FormDevelopment theFormDevelopment = null;
        private FormManualControl theFormManualControl = null;
        private FormSensorTest theFormSensorTest = null;
        private FormForscusVials formForscusVials = null;
        private FormCassetteCode formReagents = null;
        /// <summary>
        /// Status window for a database copy; the copy callbacks write to it from the worker
        /// thread, and Invoked_EndSendDatabaseToServer closes it and resets it to null, so it must
        /// be assigned again before the next copy starts.
        /// </summary>
        internal FormStatus theFormStatus = null;
        
        /// <summary>
        /// Filled in Initialize from the controller; until then it is null, and any
        /// machine-dependent property below fails when read.
        /// </summary>
        internal Hardware theHardware = null;
        private IViewController theIViewController = null;

		internal string    CurrentlyEnteredRackCode = "";
        internal XZOffsetMode theXZOffsetMode = XZOffsetMode.offsetModeNormal;
        internal enum XZOffsetMode
        {
            offsetModeNormal,
            offsetModeReagent1,
            offsetModeWashBin
        }

		/// <summary>
		/// Name of the target medium used in the save messages of DoSendXMLToSD; when it is null,
		/// string.Format prints it as an empty string.
		/// </summary>
		internal string mediaString = null;

		internal XYZPositionInfo thePositionInfo_Reagent1;
		internal XYZPositionInfo thePositionInfo_Reagent1_Pierce;
		internal XYZPositionInfo thePositionInfo_WashBin;
		internal XYZPositionInfo thePositionInfo_AboveWashBin;

		/// <summary>
		/// The hatch defaults do not depend on the machine version; Initialize starts both
		/// hatch-open proposals from the open value, and stored positions may replace them
		/// afterwards.
		/// </summary>
		internal uint DEFAULT_HATCH_OPEN_POSITION_IN_DB = 940000;
		internal uint DEFAULT_HATCH_CLOSE_POSITION_IN_DB = 1010000;

        /// <summary>
        /// Raw per-machine defaults; only the properties below read them, choosing by
        /// MachineVersion first and by NewXZGear second.
        /// </summary>
        private const uint DEFAULT_REAGENT_LOAD_POSITION_IN_DB_FORSCUS_NEWGEAR = 1140000;
        private const uint DEFAULT_REAGENT_LOAD_POSITION_IN_DB_FORSCUS = 1140000;
        private const uint DEFAULT_REAGENT_LOAD_POSITION_IN_DB_RENNODEX = 1140000;
        private const uint DEFAULT_REAGENT_ANALYSIS_POSITION_IN_DB_FORSCUS_NEWGEAR = 1135496;
        private const uint DEFAULT_REAGENT_ANALYSIS_POSITION_IN_DB_FORSCUS = 1125000;
        private const uint DEFAULT_REAGENT_ANALYSIS_POSITION_IN_DB_RENNODEX = 1125000;
        private const uint DEFAULT_REAGENT_MIX_POSITION_IN_DB_FORSCUS_NEWGEAR = 1039504;
        private const uint DEFAULT_REAGENT_MIX_POSITION_IN_DB_FORSCUS = 1100000;
        private const uint DEFAULT_REAGENT_MIX_POSITION_IN_DB_RENNODEX = 1030000;
        private const uint DEFAULT_VIAL_LOAD_POSITION_IN_DB_FORSCUS_NEWGEAR = 1161792;
        private const uint DEFAULT_VIAL_LOAD_POSITION_IN_DB_FORSCUS = 1130000;
        private const uint DEFAULT_VIAL_LOAD_POSITION_IN_DB_RENNODEX = 1070000;
        private const uint DEFAULT_VIAL_ANALYSIS_POSITION_IN_DB_FORSCUS_NEWGEAR = 1090620;
        private const uint DEFAULT_VIAL_ANALYSIS_POSITION_IN_DB_FORSCUS = 1111100;
        private const uint DEFAULT_VIAL_ANALYSIS_POSITION_IN_DB_RENNODEX = 997976;
        private const uint DEFAULT_VIAL_LOCK_POSITION_IN_DB_RENNODEX = 959476;

         /// <summary>
         /// The Rennodex branch returns literal values that are equal to the named Rennodex constants.
         /// </summary>
         internal uint DEFAULT_REAGENT_LOAD_POSITION_IN_DB
        {
            get
            {
                // A Rennodex machine takes its value whatever NewXZGear says; any other machine
                // version goes on to the gear check.
                if (theHardware.MachineVersion == MachineHardwareEnum.RENNODEX)
                {
                    return 1140000;
                }
                else
                {
                    if (NewXZGear)
                    {
                        return DEFAULT_REAGENT_LOAD_POSITION_IN_DB_FORSCUS_NEWGEAR;
                    }
                    else
                    {
                        return DEFAULT_REAGENT_LOAD_POSITION_IN_DB_FORSCUS;
                    }
                }
            }
        }
        internal uint DEFAULT_REAGENT_ANALYSIS_POSITION_IN_DB
        {
            get
            {
                // Example: a non-Rennodex machine with NewXZGear true gets 1135496, with NewXZGear
                // false 1125000, and a Rennodex machine gets 1125000.
                if (theHardware.MachineVersion == MachineHardwareEnum.RENNODEX)
                {
                    return 1125000;
                }
                else
                {
                    if (NewXZGear)
                    {
                        return DEFAULT_REAGENT_ANALYSIS_POSITION_IN_DB_FORSCUS_NEWGEAR;
                    }
                    else
                    {
                        return DEFAULT_REAGENT_ANALYSIS_POSITION_IN_DB_FORSCUS;
                    }
                }
            }
        }
        internal uint DEFAULT_REAGENT_MIX_POSITION_IN_DB
        {
            get
            {
                // Example: Rennodex gets 1030000, another machine gets 1039504 with the new gear
                // and 1100000 without it.
                if (theHardware.MachineVersion == MachineHardwareEnum.RENNODEX)
                {
                    return DEFAULT_REAGENT_MIX_POSITION_IN_DB_RENNODEX;
                }
                else
                {
                    if (NewXZGear)
                    {
                        return DEFAULT_REAGENT_MIX_POSITION_IN_DB_FORSCUS_NEWGEAR;
                    }
                    else
                    {
                        return DEFAULT_REAGENT_MIX_POSITION_IN_DB_FORSCUS;
                    }
                }
            }
        }
		
        internal uint DEFAULT_VIAL_LOAD_POSITION_IN_DB
        {
            get
            {
                // Example: Rennodex gets 1070000, another machine gets 1161792 with the new gear
                // and 1130000 without it.
                if (theHardware.MachineVersion == MachineHardwareEnum.RENNODEX)
                {
                    return DEFAULT_VIAL_LOAD_POSITION_IN_DB_RENNODEX;
                }
                else
                {
                    if (NewXZGear)
                    {
                        return DEFAULT_VIAL_LOAD_POSITION_IN_DB_FORSCUS_NEWGEAR;
                    }
                    else
                    {
                        return DEFAULT_VIAL_LOAD_POSITION_IN_DB_FORSCUS;
                    }
                }
            }
        }
        internal uint DEFAULT_VIAL_ANALYSIS_POSITION_IN_DB
        {
            get
            {
                // Example: Rennodex gets 997976, another machine gets 1090620 with the new gear
                // and 1111100 without it.
                if (theHardware.MachineVersion == MachineHardwareEnum.RENNODEX)
                {
                    return DEFAULT_VIAL_ANALYSIS_POSITION_IN_DB_RENNODEX;
                }
                else
                {
                    if (NewXZGear)
                    {
                        return DEFAULT_VIAL_ANALYSIS_POSITION_IN_DB_FORSCUS_NEWGEAR;
                    }
                    else
                    {
                        return DEFAULT_VIAL_ANALYSIS_POSITION_IN_DB_FORSCUS;
                    }
                }
            }
        }
        internal uint DEFAULT_VIAL_LOCK_POSITION_IN_DB
        {
            get
            {
                // Every machine version gets 959476 here, and NewXZGear has no effect.
                if (theHardware.MachineVersion == MachineHardwareEnum.RENNODEX)
                {
                    return DEFAULT_VIAL_LOCK_POSITION_IN_DB_RENNODEX;
                }
                else
                {
                    return DEFAULT_VIAL_LOCK_POSITION_IN_DB_RENNODEX;
                }
            }
        }
		
		/// <summary>
		/// Working copies of the positions, which Initialize fills from the defaults and then
		/// overwrites with stored values; they are int while the defaults are uint, and the largest
		/// default, 1161792, fits easily in an int.
		/// </summary>
		internal int _proposedReagentAnalysisPosition;
		internal int _proposedReagentMixPosition;
		internal int _proposedVialLockPosition;
		internal int _proposedVialAnalysisPosition;
		internal int _proposedVialLoadPosition; 
		internal int _proposedReagentLoadPosition;
		internal int _proposedHatchClosePosition;
		internal int _proposedHatchOpenPosition_Reagent;
		internal int _proposedHatchOpenPosition_Vial;

		/// <summary>
		/// Same value as the 256 that XZGearStep holds while NewXZGear is false.
		/// </summary>
		internal const int CONST_MICROSTEPS = 256;
		private const int XHomePos = 1034944;
		/// <summary>
		/// Equals the gap between a reagent position and its pierce position: Reagent2Pierce minus
		/// Reagent2 is 1424252 - 1421692 = 2560, and the same holds for reagents 3 to 5 and for the
		/// calibrator, while reagent 1 pierces 2560 below its position (1480060 - 1477500).
		/// </summary>
		private const int PiercePositionOffsetX = 2560;
		/// <summary>
		/// Vials 1 to 3 step down by 30720 each: 1118720, 1088000, 1057280.
		/// </summary>
		private const int DEFAULT_POSITION_IN_DB_X_Vial_1 = 1118720;
        private const int DEFAULT_POSITION_IN_DB_X_Vial_1_FORSCUS = 1475840;
		private const int DEFAULT_POSITION_IN_DB_X_Vial_2 = 1088000;
		private const int DEFAULT_POSITION_IN_DB_X_Vial_3 = 1057280;		
		private const int DEFAULT_POSITION_IN_DB_X_Control_1 = 1026050;		
		/// <summary>
		/// Reagents 1 to 5 step down by 58368 each, for example 1480060 - 1421692 = 58368.
		/// </summary>
		internal const int DEFAULT_POSITION_IN_DB_X_Reagent1 = 1480060;		
		private const int DEFAULT_POSITION_IN_DB_X_Reagent2 = 1421692;		
		private const int DEFAULT_POSITION_IN_DB_X_Reagent3 = 1363324;		
		private const int DEFAULT_POSITION_IN_DB_X_Reagent4 = 1304956;		
		private const int DEFAULT_POSITION_IN_DB_X_Reagent5 = 1246588;		
		private const int DEFAULT_POSITION_IN_DB_X_Calibrator1 = 1194600;		
		internal const int DEFAULT_POSITION_IN_DB_X_Reagent1Pierce = 1477500;		
		private const int DEFAULT_POSITION_IN_DB_X_Reagent2Pierce = 1424252;		
		private const int DEFAULT_POSITION_IN_DB_X_Reagent3Pierce = 1365884;		
		private const int DEFAULT_POSITION_IN_DB_X_Reagent4Pierce = 1307516;		
		private const int DEFAULT_POSITION_IN_DB_X_Reagent5Pierce = 1249148;		
		private const int DEFAULT_POSITION_IN_DB_X_Calibrator1Pierce = 1197160;		
		private const uint DEFAULT_POSITION_IN_DB_X_WashBin_RENNODEX = 1147392;
        private const uint DEFAULT_POSITION_IN_DB_X_WashBin_FORSCUS = 1015552;
        /// <summary>
        /// Chosen only by MachineVersion: Rennodex gets 1147392, any other version gets 1015552,
        /// and NewXZGear plays no part.
        /// </summary>
        internal uint DEFAULT_POSITION_IN_DB_X_WashBin
        {
            get
            {
                if (theHardware.MachineVersion == MachineHardwareEnum.RENNODEX)
                {
                    return DEFAULT_POSITION_IN_DB_X_WashBin_RENNODEX;
                }
                else
                {
                    return DEFAULT_POSITION_IN_DB_X_WashBin_FORSCUS;
                }
            }
        }
		internal const string REAGENT1_POSITION_NAME_IN_DB = "Reagent 1";
        internal const string REAGENT1_PIERCE_POSITION_NAME_IN_DB = "Reagent 1Pierce";
        internal const string WASHBIN_POSITION_NAME_IN_DB = "Washbin";
        internal const string ABOVEWASHBIN_POSITION_NAME_IN_DB = "Above washbin";

        /// <summary>
        /// Assign this through NewXZGear, whose setter keeps it at 960 or 256 to match the gear
        /// flag; writing the field directly can leave the two out of step.
        /// </summary>
        internal int XZGearStep = 256;

        private bool _newXZGear = false;
        /// <summary>
        /// Setting this flag also rewrites XZGearStep, so the gear choice must be made before any
        /// step size is read; the DEFAULT_* and DEGREES_PER_uSTEP getters read the flag on every
        /// call.
        /// </summary>
        internal bool NewXZGear
        {
            get
            {
                return _newXZGear;
            }
            set
            {
                _newXZGear = value;
                if (value)
                {
                    XZGearStep = 960;
                }
                else
                {
                    XZGearStep = 256;
                }
            }
        }
		/// <summary>
		/// 0.000390625 is 1/2560, so 2560 hatch microsteps give 1.0 mm and 256 give 0.1 mm.
		/// </summary>
		internal const double MM_PER_uSTEP_Hatch = 0.000390625;
        private const double DEGREES_PER_uSTEP_RENNODEX = 0.00075;
        private const double DEGREES_PER_uSTEP_FORSCUS = 0.00015;
        /// <summary>
        /// Example: 1,000,000 microsteps give 750 degrees on Rennodex, 48 degrees on another
        /// machine with the new gear, and 150 degrees without it.
        /// </summary>
        internal double DEGREES_PER_uSTEP
        {
            get
            {
                if (theHardware.MachineVersion == MachineHardwareEnum.RENNODEX)
                {
                    return DEGREES_PER_uSTEP_RENNODEX;
                }
                else
                {
                    if (NewXZGear)
                    {
                        return 48.0 / 1000000;
                    }
                    else
                    {
                        return DEGREES_PER_uSTEP_FORSCUS;
                    }
                }
            }
        }

		internal bool UVperformed = false;
		internal bool VISperformed = false;
		
		internal bool  adjustSyringesOnly = false;

		internal const uint RACK_CODE_PRODUCTION = 0;
		internal const uint RACK_CODE_CLEANING = 255; 

		internal const string NAME_OF_PRODUCTION_TEST_Optical = "Optical";
		internal const string NAME_OF_PRODUCTION_TEST_Repeatability_with_vials_05_ul = "Repeatability with vials 0.5 µl";
		internal const string NAME_OF_PRODUCTION_TEST_Repeatability_with_vials_02_ul = "Repeatability with vials 0.2 µl";
		internal const string NAME_OF_PRODUCTION_TEST_Carry_over = "Carry over";
		internal const string NAME_OF_PRODUCTION_TEST_Glucose = "Glucose";

		internal const int SERVICE_GUI = 0;
		internal const int USER_GUI = 1;

		internal delegate void SimpleEventHandler();

		/// <summary>
		/// Raised by EnterServiceCode without a null check, so a handler must be attached before
		/// the first code is entered.
		/// </summary>
		internal event SimpleEventHandler OnUpdateEnabledServiceGroups;

		internal event SimpleEventHandler OnUpdateCurrentOffsets;

		/// <summary>
		/// Unlock flags for the groups that EnterServiceCode reports as A, B, C and D, in index
		/// order 0 to 3.
		/// </summary>
		internal bool[] enabledServiceGroups = new bool[4];
		/// <summary>
		/// Updates the unlock flags from the entered code, raises OnUpdateEnabledServiceGroups, and
		/// returns a summary such as "Unlocked: A B C". A null code fails at ToUpper.
		/// </summary>
		internal string EnterServiceCode(string code)
		{
			// Both sides are upper-cased, so a code matches whatever its case.
			code = code.ToUpper();

			// Group D is cleared on every entry. Groups A to C are only ever turned on, except by
			// the last branch, so an unknown code keeps earlier A to C unlocks and drops only D.
			enabledServiceGroups[3] = false;
			if ( code.Equals("dart".ToUpper()) )
			{
				enabledServiceGroups[0] = true;
				enabledServiceGroups[1] = true;
				enabledServiceGroups[2] = true;
			}
			else if ( code.Equals("main".ToUpper()) )
			{
				enabledServiceGroups[0] = true;
				enabledServiceGroups[1] = true;
                enabledServiceGroups[2] = true;
			}
			else if ( code.Equals("1A2B3".ToUpper()) )
			{
				enabledServiceGroups[2] = true;
			}
            else if (code.Equals("xzgear".ToUpper()))
            {
                enabledServiceGroups[0] = false;
                enabledServiceGroups[1] = false;
                enabledServiceGroups[2] = false;
                enabledServiceGroups[3] = true;
            }

			OnUpdateEnabledServiceGroups();
			// Example: the third accepted code, entered with nothing unlocked before, sets only
			// index 2 and returns "Unlocked: C"; if the first code was entered earlier, the result
			// stays "Unlocked: A B C".
			StringBuilder bld = new StringBuilder();
			bld.Append("Unlocked:");
			if (enabledServiceGroups [0])
			{
				bld.Append(" A");
			}
			if (enabledServiceGroups [1])
			{
				bld.Append(" B");
			}
			if (enabledServiceGroups [2])
			{
				bld.Append(" C");
			}
            if (enabledServiceGroups[3])
            {
                bld.Append(" D");
            }
			return bld.ToString();
		}

		/// <summary>
		/// Builds the cassette-code form at a fixed 800 by 568 size at the top-left corner; the
		/// UseCassetteCode value set here is applied again by OpenReagents through Setup on every
		/// opening.
		/// </summary>
		private void CreateFormCassetteCode()
        {
            formReagents = new MILEDEX.Common.GUI.FormCassetteCode(theIViewController, true);
            formReagents.UseCassetteCode = RennodexParameters.UseCassetteCode;
            formReagents.SetupHardware( theIViewController.GetHardware().MachineVersion);
            formReagents.Height = 568;
            formReagents.Width = 800;
            formReagents.Top = 0;
            formReagents.Left = 0;
        }
		/// <summary>
		/// Registers a form created elsewhere so that later lookups reuse it instead of making a
		/// second one; a form of any type not listed here is ignored.
		/// </summary>
		internal void FormCreated(Form aForm)
		{
			if (aForm is FormStep1)
			{
				theFormStep1 = aForm as FormStep1;
			}
			else if (aForm is FormStep2)
			{
				theFormStep2 = aForm as FormStep2;
			}
			else if (aForm is FormStep3)
			{
				theFormStep3 = aForm as FormStep3;
			}
			else if (aForm is FormStep4)
			{
				theFormStep4 = aForm as FormStep4;
			}
			else if (aForm is FormStep5)
			{
				theFormStep5 = aForm as FormStep5;
			}
			else if (aForm is FormModuleTest)
			{
				theFormModuleTest = aForm as FormModuleTest;
			}
			else if (aForm is FormService)
			{
				theFormService = aForm as FormService;
			}
			else if (aForm is FormInfo)
			{
				theFormInfo = aForm as FormInfo;
			}
			else if (aForm is FormDevelopment)
			{
				theFormDevelopment = aForm as FormDevelopment;
            }
            else if (aForm is FormManualControl)
            {
                theFormManualControl = aForm as FormManualControl;
            }
            else if (aForm is FormSensorTest)
            {
                theFormSensorTest = aForm as FormSensorTest;
            }
                
		}

        /// <summary>
        /// Maps indexes 1 to 8 to step 2 through step 5, the service form, the module test form,
        /// the info form and the development form. Index 0 and every index outside 1 to 8,
        /// including negative ones, fall to the default branch and return step 1. Each form is
        /// created on first request and cached.
        /// </summary>
        internal Form GetFormFromIndex(int anIndex)
		{
			switch (anIndex)
			{
				default:
					if (theFormStep1 == null)
					{
						theFormStep1 = new FormStep1(theIViewController, this);
					}
					return theFormStep1;
				case 1:
					if (theFormStep2 == null)
					{
						theFormStep2 = new FormStep2(theIViewController, this);
					}
					return theFormStep2;
				case 2:
					if (theFormStep3 == null)
					{
                        theFormStep3 = new FormStep3(theIViewController, this);
					}
					return theFormStep3;
				case 3:
					if (theFormStep4 == null)
					{
						theFormStep4 = new FormStep4(theIViewController, this);
					}
					return theFormStep4;
				case 4:
					if (theFormStep5 == null)
					{
						theFormStep5 = new FormStep5(theIViewController, this);
					}
					return theFormStep5;
				case 5:
					if (theFormService == null)
					{
						theFormService = new FormService(theIViewController, this);
					}
					return theFormService;
				case 6:
					if (theFormModuleTest == null)
					{
						theFormModuleTest = new FormModuleTest(theIViewController, this);
					}
					return theFormModuleTest;
				case 7:
					if (theFormInfo == null)
					{
						theFormInfo = new FormInfo(theIViewController, this);
					}
					return theFormInfo;
				case 8:
					if (theFormDevelopment == null)
					{
						theFormDevelopment = new FormDevelopment(theIViewController, this);
					}
					return theFormDevelopment;
			}
		}
		/// <summary>
		/// Reuses one sensor-test form across runs, resetting it before showing it. Once that form
		/// exists, DisplayErrors no longer shows timed pop-ups.
		/// </summary>
		internal void RunSensorTest()
        {
            if (theFormSensorTest == null)
            {
                theFormSensorTest = new FormSensorTest(theIViewController, this);
            }
            theFormSensorTest.ResetTest();
            theFormSensorTest.Show();
        }

		//
		//Info from the info-class es and events 
		private Queue runInfoQueue = new Queue();
		/// <summary>
		/// Errors wait here, oldest first, until DisplayErrors drains them on the UI thread.
		/// </summary>
		private ArrayList errorQueue = new ArrayList();

		/// <summary>
		/// Queues the run info under lock, logs every kind except temperature reports, and then
		/// runs DisplayRunInfo synchronously on the main form's thread.
		/// </summary>
		private void DoDispatchInfo( RunInfo runInfo)
		{
			lock( runInfoQueue)
			{
				runInfoQueue.Enqueue( runInfo);
			}

			if (!(runInfo is TemperatureRI)) 
			{
				LogMaster.AddToLog(28907024UL, runInfo.GetDebugString());
			}

			if( mainForm != null)
			{
				// Invoke blocks the calling thread until the UI has run DisplayRunInfo; any
				// exception, for example from a form that has already been disposed, is swallowed
				// so the dispatching thread carries on.
				try
				{
					mainForm.Invoke( new EventHandler( DisplayRunInfo));
				}
				catch( Exception )
				{}
			}
		}

		/// <summary>
		/// Passes the text to the info form only if that form exists; otherwise the text is
		/// dropped.
		/// </summary>
		private void ShowRunInfo( string s)
		{
            if (theFormInfo != null)
            {
                theFormInfo.ShowRunInfo(s);
            }
		}

		/// <summary>
		/// Runs on the UI thread through Invoke and drains the whole error queue under its lock.
		/// </summary>
		private void DisplayErrors( System.Object sender, System.EventArgs e)
		{
			lock ( errorQueue ) 
			{
				while( errorQueue.Count > 0)
				{
					RennodexError err = errorQueue[0] as RennodexError;
					errorQueue.RemoveAt( 0);
					string errMsg;
					// With subsequent errors the text reads "Primary error:..." followed by one
					// bracketed entry per subsequent error on a second line; otherwise it is just
					// the error's debug string.
					if( err.SubsequentErrors.Count > 0)
					{
						StringBuilder bld = new StringBuilder(string.Format("Primary error:{0}", err.DebugString()));
						bld.Append("\nSubsequent errors:");
						foreach( RennodexError err1 in err.SubsequentErrors)
						{
							bld.Append(string.Format("({0})", err1.DebugString()));
						}
						errMsg = bld.ToString();
					}
					else
					{
						errMsg = err.DebugString();
					}

                    if (theFormInfo != null)
                    {
                        theFormInfo.DisplayError(string.Format("{0} {1}", DateTime.Now, errMsg));
                    }
                    // The five-second pop-up appears only while no sensor-test form has been
                    // created; the status bar display below happens for every error.
                    if (theFormSensorTest == null)
                    {
                        FormTimedMessage.DisplayInfo(errMsg, 5000);
                    }
					theFormStatusBar.DisplayError(err);
				}
			}
		}


		/// <summary>
		/// Adds the error under lock and releases the lock before calling Invoke, so that
		/// DisplayErrors can take the same lock on the UI thread. Invoke waits for the display to
		/// finish, and mainForm must already be set by GetMainForm.
		/// </summary>
		private void DoError(RennodexError anError)
		{
			lock ( errorQueue ) 
			{
				errorQueue.Add( anError);
			} 
			// invokes DisplayErrors
			this.mainForm.Invoke( new EventHandler( DisplayErrors));
		}


        /// <summary>
        /// One printer instance shared by every Model_ServiceGUI and by the static print helpers.
        /// </summary>
        internal static PrintCommands thePrinter = new PrintCommands(2);
        internal static bool doPrint = true;
        /// <summary>
        /// Text shown on the info form; the status handler empties it whenever a status event
        /// yields no message, and appends each non-empty one.
        /// </summary>
        internal static string printerMessage = "";
        /// <summary>
        /// Starts true, so the first header resets the printer. The status handler sets it again
        /// after communication errors, faults, exceptions and sleep, and PrintHeader clears it
        /// after the reset.
        /// </summary>
        internal static bool resetBeforePrintout = true;

        /// <summary>
        /// Turns a printer status event into a short message, keeps a rolling text of recent
        /// messages, and asks the info form to show it.
        /// </summary>
        private void thePrinter_StatusEvent(object sender, CommEventArgs e)
        {
            // This value marks an event that no case handled, for example a message type other
            // than Info or Error; it is turned into an empty string below, which clears the text.
            string s = "Not Set";
            switch (e.Message)
            {
                case MessageType.Info:
                case MessageType.Error:
                    switch (e.Condition)
                    {
                        case ConditionType.CommandError:
                            s = "Printer Command Error"+e.ConditionValue.ToString();
                            break;
                        case ConditionType.DoorState:
                            if (e.ConditionValue == "Door closed")
                            {
                                s = "";
                            }
                            else
                            {
                                s = "Please close printer door";
                            }
                            break;
                        case ConditionType.HeadState:
                            if (e.ConditionValue == "Paper OK")
                            {
                                s = "";
                            }
                            else
                            {
                                s = "Please load printer Paper";
                            }
                            break;
                        case ConditionType.CommunicationError:
                            s = "Printer Communication Error";
                            Model_ServiceGUI.resetBeforePrintout = true;
                            break;
                        case ConditionType.OffLineTest:
                            s = "";
                            break;
                        case ConditionType.PrinterFault:
                            switch (e.ConditionValue)
                            {
                                case "Printhead fault": s = "PrinterFaultDetected0"; break;
                                case "Logic board fault": s = "PrinterFaultDetected1"; break;
                                case "Paper source fault": s = "PrinterFaultDetected2"; break;
                            }
                            Model_ServiceGUI.resetBeforePrintout = true;
                            break;
                        case ConditionType.Timeout:
                            s = "";
                            break;
                        case ConditionType.StatusMessage:
                            switch (e.ConditionValue)
                            {
                                case "On-line": s = ""; break;
                                case "Off-line": s = "Printer is off-line"; break;
                                case "Exception":
                                    s = "Printer Exception";
                                    Model_ServiceGUI.resetBeforePrintout = true;
                                    break;
                                case "Sleep":
                                    s = "Printer Sleep";
                                    Model_ServiceGUI.resetBeforePrintout = true;
                                    break;
                            }
                            break;
                        case ConditionType.PeriodicStatus:
                            s = "";
                            break;
                    }
                    break;
            }

            if (s == "Not Set")
            {
                s = "";
            }
            if (s == "")
            {
                printerMessage = "";
            }
            else
            {
                // Each message is appended on its own line; once the text exceeds 100 characters,
                // Remove keeps the first character and the last 99. Example: a length of 130
                // removes 30 characters starting at index 1, leaving 100.
                printerMessage = printerMessage + s + "\n";
                if (printerMessage.Length > 100)
                {
                    printerMessage = printerMessage.Remove(1, printerMessage.Length - 100);
                }
            }
            if (theFormInfo != null)
            {
                // DisplayPrinterText runs on the UI thread. This call needs mainForm to be set
                // whenever the info form exists.
                mainForm.Invoke(new EventHandler(theFormInfo.DisplayPrinterText));
            }
        }



        #region Printout code
        /// <summary>
        /// Starts a report with a reset if one is pending, then a banner, the heading in the normal
        /// font, and the current time and serial number in the small font.
        /// </summary>
        internal static ArrayList PrintHeader(string heading, string serialNo)
        {
            ArrayList pl = new ArrayList();

            if (resetBeforePrintout)
            {
                thePrinter.ResetDTR();
                resetBeforePrintout = false;
            }

            pl.Add("Points8");
            pl.Add("______________________________");
            pl.Add("XXXXXXXXXXXXXXXXXXXXXXXXXXXXXX");
            pl.Add("------------------------------");
            pl.Add("Points10");
            pl.Add(heading);
            pl.Add("Points8");
            pl.Add(DateTime.Now.ToString());
            pl.Add(serialNo);
            pl.Add("------------------------------");
            pl.Add("");
            return pl;
        }

        /// <summary>
        /// Ends a report with a signature block and blank lines; all entries are plain text, so the
        /// font stays as the report last set it.
        /// </summary>
        internal static ArrayList PrintFooter()
        {
            ArrayList pl = new ArrayList();

            pl.Add("------------------------------");
            pl.Add("Approved by (Signature):");
            pl.Add("");
            pl.Add("");
            pl.Add("");
            pl.Add("");
            pl.Add("______________________________");
            pl.Add("XXXXXXXXXXXXXXXXXXXXXXXXXXXXXX");
            pl.Add("______________________________");
            pl.Add("                 End of report");
            pl.Add("");
            pl.Add("");
            pl.Add("");
            pl.Add("");
            pl.Add("");
            pl.Add("");
            pl.Add("");
            pl.Add("");
            pl.Add("");
            pl.Add("");
            return pl;
        }

        private const int CHARACTERS_PER_ROW_8 = 80;

        private const int MAX_NR_OF_PATIENTS = 8;

        /// <summary>
        /// Lists the controller's service log under "Mechanical errors:" and also writes a copy of
        /// it to a backup file.
        /// </summary>
        private ArrayList PrintServiceLog()
        {
            ArrayList pl = new ArrayList();

            pl.Add("");
            pl.Add("");
            pl.Add("------------------------------");
            pl.Add("Mechanical errors:");

            string[] srl = theIViewController.GetServiceLog();
            try
            {
                // The backup is written only if the fixed base directory exists; the file is
                // overwritten each time, and any file error is ignored so the printout still goes
                // ahead.
                if (Directory.Exists(@"C:\PELNOVIK\SDMEMORY\"))
                {
                    if (!Directory.Exists(@"C:\PELNOVIK\SDMEMORY\BACKUP\"))
                    {
                        Directory.CreateDirectory(@"C:\PELNOVIK\SDMEMORY\BACKUP\");
                    }
                    StreamWriter sw = new StreamWriter(@"C:\PELNOVIK\SDMEMORY\BACKUP\Logfile.txt", false);
                    try
                    {
                        foreach (string s in srl)
                        {
                            sw.WriteLine(s);
                        }
                    }
                    finally
                    {
                        sw.Close();
                    }
                }
            }
            catch
            {
            }

            // With an empty log only "<no errors>" is printed, and no column header.
            if (srl.Length == 0)
            {
                pl.Add("<no errors>");
            }
            else
            {
                pl.Add("");
                pl.Add("Date-Time   -> Method => Error");
                foreach (string s in srl)
                {
                    string[] ss = s.Split('\t');
                    // Lines of 80 characters or more, and lines that do not split into exactly
                    // three tab-separated parts, are printed unchanged.
                    if (s.Length >= CHARACTERS_PER_ROW_8)
                    {
                        pl.Add(s);
                    }
                    else
                    {
                        if (ss.Length != 3)
                        {
                            pl.Add(s);
                        }
                        else
                        {
                            // The spare width is split between the two gaps, with the larger half
                            // first. Example: a 40-character line with two tabs gives c = 20 and
                            // cs1 = 20; the 38 text characters plus 40 spaces make 78, because the
                            // two tabs are dropped.
                            int c = (CHARACTERS_PER_ROW_8 - s.Length) / 2;
                            int cs1 = CHARACTERS_PER_ROW_8 - s.Length - c;
                            pl.Add(ss[0] + ss[1].PadLeft(cs1 + ss[1].Length) + ss[2].PadLeft(c + ss[2].Length));
                        }
                    }
                }
                pl.Add("");
            }

            pl.Add("------------------------------");
            pl.Add("");
            pl.Add("");

            return pl;
        }

        /// <summary>
        /// "Points10" and "Points8" entries only switch the font; every other entry is printed as a
        /// line using its ToString text.
        /// </summary>
        internal static void PrintStringsToPrinter(ArrayList printStrings)
        {
            foreach (object anObject in printStrings)
            {
                if (anObject.Equals("Points10"))
                {
                    thePrinter.SelectFont(PrintCommands.FontSize.Normal);
                }
                else if (anObject.Equals("Points8"))
                {
                    thePrinter.SelectFont(PrintCommands.FontSize.Small);
                }
                else
                {
                    thePrinter.PrintLine(anObject.ToString());
                }
            }
        }

        /// <summary>
        /// Writes the lines to a file under a fixed directory, skipping the font markers, and
        /// returns the full path. Any failure returns an empty string. Path.Combine lets a rooted
        /// baseFileName replace the directory.
        /// </summary>
        internal static string PrintStringsToFile(ArrayList printStrings, string baseFileName) 
        {
            baseFileName = Path.Combine(@"C:\PELNOVIK\MCU\", baseFileName);
            try
            {
                StreamWriter sw = File.CreateText(baseFileName);
                try
                {
                    foreach (object anObject in printStrings)
                    {
                        if (!(anObject.Equals("Points10") || anObject.Equals("Points8")))
                            sw.WriteLine(anObject.ToString());
                    }
                }
                finally
                {
                    sw.Close();
                }
                return baseFileName;
            }
            catch
            {
            }
            return "";
        }

        /// <summary>
        /// Builds the production test report: header, one section per test with its cases grouped
        /// by major and minor test, then the service log and the footer. Any exception shows a
        /// timed message and returns the lines built so far.
        /// </summary>
        internal ArrayList PrintProductionTests(bool printLatestOnly)
        {
            ArrayList pl = new ArrayList();
            // With printLatestOnly the counter starts at 0, so after the first test it drops to -1
            // and the loop stops. Without it the loop never breaks on the counter, and every
            // returned test is listed.
            Int32 maxNrOfBatches = 3;
            if (printLatestOnly)
            {
                maxNrOfBatches = 0;
            }
            Int32 lengthOfBatchCol = 6;
            Int32 lengthOfNumberCol = 3;
            Int32 lengthOfResultCol = 7;
            Int32 lengthOfAdditionlInfoCol = 64;
            // The widths 6 + 3 + 7 + 64 add up to 80, matching CHARACTERS_PER_ROW_8. PadLeft never
            // truncates, so a longer fail reason widens its row.
            int[] columnLengths = new int[] { lengthOfBatchCol, lengthOfNumberCol, lengthOfResultCol, lengthOfAdditionlInfoCol };
            try
            {
				string theSerialNo = theIViewController.GetSerialNo();
                foreach (object anObject in PrintHeader("Production Test Report", theSerialNo))
                {
                    pl.Add(anObject);
                }
                pl.Add("Points8");
                foreach (ProductionTestInfo ti in theIViewController.GetProductionTests(theSerialNo))
                {
                    pl.Add("------------------------------");
                    pl.Add(string.Format("Production Test id: {0}", ti.ProductionTestID));
                    pl.Add(string.Format("Start: {0}", ti.Start));
                    // DateTime.MinValue stands for a test with no end time, which gets no End
                    // line.
                    if (ti.End > DateTime.MinValue)
                    {
                        pl.Add(string.Format("End: {0}", ti.End));
                    }

                    ProductionTestCaseInfo[] caseInfos = theIViewController.GetProductionTestCases(ti.ProductionTestID);
                    string lastMajorTest = "";
                    string lastMinorTest = "";
                    string lastComment = "";
                    Int32 lastBatch = 0;
                    foreach (ProductionTestCaseInfo p in caseInfos)
                    {
                        string major = p.MajorTest;
                        string minor = p.MinorTest;
                        string comment = p.Comment;
                        Int32 batch = p.Batch;
                        // A new major test prints a separator and its name in the normal font, and
                        // resets the minor test so that its name and column header follow.
                        if (!lastMajorTest.Equals(major))
                        {
                            lastMajorTest = major;
                            lastMinorTest = "";
                            pl.Add("");
                            pl.Add("----".PadLeft(42));
                            pl.Add("");
                            pl.Add("Points10");
                            pl.Add(string.Format("{0}", lastMajorTest));
                            pl.Add("Points8");
                        }
                        if (!lastMinorTest.Equals(minor))
                        {
                            pl.Add("");
                            pl.Add(string.Format("{0}", minor));
                        }
                        // A comment is printed when its text or its batch differs from the last
                        // printed one. Printing it resets lastMinorTest, so the column header
                        // below is repeated after the comment, even for the same minor test.
                        if (p.Comment.Length > 0)
                        {
                            if (!(lastComment.Equals(comment) && p.Batch.Equals(lastBatch)))
                            {
                                lastComment = comment;
                                lastBatch = batch;
                                lastMinorTest = "";
                                pl.Add(p.Comment);
                            }
                        }
                        if (!lastMinorTest.Equals(minor))
                        {
                            lastMinorTest = minor;
                            pl.Add(string.Format("{0}{1}{2}", "Batch".PadLeft(columnLengths[0]), "No".PadLeft(columnLengths[1]), "Result".PadLeft(columnLengths[2])));
                        }

                        string success;
                        // A failure in either result wins and shows FailReason or "unknown".
                        // Success followed by post-analysis success is "OK"; success followed by
                        // any other post value shows FailReason or "FAIL (post)". Every remaining
                        // case shows FailReason or "FAIL".
                        if (p.Success == ProductionTestCaseInfo.Result.resultFailure || p.PostAnalysisOK == ProductionTestCaseInfo.Result.resultFailure)
                        {
                            success = p.FailReason;
                            if (success.Length == 0)
                            {
                                success = "unknown";
                            }
                        }
                        else if (p.Success == ProductionTestCaseInfo.Result.resultSuccess)
                        {
                            if (p.PostAnalysisOK == ProductionTestCaseInfo.Result.resultSuccess)
                            {
                                success = "OK";
                            }
                            else
                            {
                                success = p.FailReason;
                                if (success.Length == 0)
                                {
                                    success = "FAIL (post)";
                                }
                            }
                        }
                        else
                        {
                            success = p.FailReason;
                            if (success.Length == 0)
                            {
                                success = "FAIL";
                            }
                        }

                        string extraInfo = "";
                        if (p.HasValue)
                        {
                            // "g3" keeps three significant digits, so 12.345 is printed as
                            // "(12.3)".
                            extraInfo = String.Format("({0:g3})", p.Value);
                        }

                        pl.Add(string.Format("{0}{1}{2}{3}", p.Batch.ToString().PadLeft(columnLengths[0])
                                                           , p.Number.ToString().PadLeft(columnLengths[1])
                                                           , success.PadLeft(columnLengths[2])
                                                           , extraInfo.PadLeft(columnLengths[3])));
                    }



                    pl.Add("------------------------------");
                    pl.Add("Test performed by (Signature):");
                    pl.Add("");
                    pl.Add("");
                    pl.Add("");
                    pl.Add("");
                    pl.Add("------------------------------");

                    maxNrOfBatches--;
                    if (printLatestOnly && (maxNrOfBatches < 0))
                    {
                        break;
                    }
                }

                // The service log is printed once after all tests, whatever printLatestOnly is.
                foreach (string aString in PrintServiceLog())
                {
                    pl.Add(aString);
                }

                foreach (object anObject in PrintFooter())
                {
                    pl.Add(anObject);
                }
            }
            catch (Exception err)
            {
                FormTimedMessage.DisplayInfo(string.Format("Print error:{0}", err.Message), 10000);
            }
            return pl;
        }
        #endregion

        /// <summary>
        /// Needs the step 1 form to exist already, whether registered by FormCreated or created by
        /// GetFormFromIndex.
        /// </summary>
        internal void ViewLogFile( int dataIndex)
        {
            this.theFormStep1.LaunchViewLogFiles( dataIndex);
        }
        /// <summary>
        /// Called by the worker thread once per table. A non-empty error text from the transmit is
        /// reported, but the table is still uploaded. A non-empty reply from UploadDBPart is
        /// thrown, so it ends in the same failure message as a network exception.
        /// </summary>
        internal void DoSendXMLToServer(byte[] xmlDoc, string tableName, string error)
        {
            theFormStatus.UpdateInformation(string.Format("Sending data from {0} to the server...", tableName), false);
            try
            {
                if (error != null)
                {
                    if (error.Length > 0)
                    {
                        theFormStatus.UpdateInformation(string.Format("Error : {0}", error), true);
                    }
                }
                string msg = webService.UploadDBPart(xmlDoc);
                if (msg.Length > 0)
                {
                    throw new ApplicationException(msg);
                }
                theFormStatus.UpdateInformation(string.Format("Data from {0} has been sent to the server...", tableName), false);
            }
            catch (Exception err)
            {
                theFormStatus.UpdateInformation(string.Format("Upload from {0} failed...{1}", tableName, err.Message), true);
            }
        }

        /// <summary>
        /// Stops the transmission and closes the output stream under the same lock that
        /// DoSendXMLToSD takes, so a table callback that is already running finishes its write
        /// before the stream is closed; later callbacks find the stream null.
        /// </summary>
        internal void SendDatabaseToServerCancel(Object sender, EventArgs e)
        {
            theIViewController.StopTransmitDatabase();
            lock (this)
            {
                if (swSaveDbToSdCard != null)
                {
                    swSaveDbToSdCard.Close();
                    swSaveDbToSdCard = null;
                }
            }
        }

        /// <summary>
        /// Called from the worker thread with the progress value and the table name being read,
        /// both forwarded to the status window.
        /// </summary>
        internal void DoDBTransmitProgress(uint progress, string tableName)
        {
            theFormStatus.UpdateProgress(progress);
            theFormStatus.UpdateInformation(string.Format("Reading table {0}", tableName), false);
        }


        /// <summary>
        /// Output stream for a copy to the SD medium. While it is null, DoSendXMLToSD writes
        /// nothing and reports each table as not saved. It is closed and reset to null on cancel
        /// and at the end of every copy.
        /// </summary>
        internal StreamWriter swSaveDbToSdCard = null;
        internal void DoSendXMLToSD(byte[] xmlDoc, string tableName, string error)
        {
            theFormStatus.UpdateInformation(string.Format("Saving data from {0} on the {1}...", tableName, mediaString), false);
            try
            {
                // Holding the lock for the whole write keeps cancel and end-of-copy from closing
                // the stream in the middle of a table.
                lock (this)
                {
                    if (error != null)
                    {
                        if (error.Length > 0)
                        {
                            theFormStatus.UpdateInformation(string.Format("Error : {0}", error), true);
                            if (swSaveDbToSdCard != null)
                            {
                                swSaveDbToSdCard.WriteLine(error);
                            }

                        }
                    }
                    if (swSaveDbToSdCard != null)
                    {
                        // The table bytes are decoded as UTF-16 little-endian text and followed by
                        // a blank line, so tables are separated in the file.
                        UnicodeEncoding encoder = new UnicodeEncoding();
                        swSaveDbToSdCard.WriteLine(encoder.GetString(xmlDoc, 0, xmlDoc.Length));
                        swSaveDbToSdCard.WriteLine("");
                        theFormStatus.UpdateInformation(string.Format("Data from {0} has been saved on the {1}...", tableName, mediaString), false);
                    }
                    else
                    {
                        theFormStatus.UpdateInformation(string.Format("Data from {0} has NOT been saved on the {1}...stopping", tableName, mediaString), true);
                    }
                }
            }
            catch (Exception err)
            {
                theFormStatus.UpdateInformation(string.Format("Save failed...{0}", err.Message), true);
            }
        }


		/// <summary>
		/// Carries the controller, callbacks and machine identifier to the worker thread. On
		/// completion it passes itself as sender, so the end handler can read error.
		/// </summary>
		private class ThreadContainer
		{
			public IViewController theIViewController;
			public OnTableXmlDataDelegate OnTableXmlData;
			public OnDbTransmitProgressDelegate OnDbTransmitProgress;
			public EventHandler OnCompleted;
			public string machineIdentifier;
			public bool running = true;
			public Exception error = null;
			public void Run()
			{
				try
				{
					// TransmitDatabase runs on the worker thread and calls OnTableXmlData and
					// OnDbTransmitProgress there, not on the UI thread.
					theIViewController.TransmitDatabase( machineIdentifier, OnTableXmlData, OnDbTransmitProgress);
				}
				catch (Exception err)
				{
					error = err;
				}
				finally
				{
					running = false;

					OnCompleted( this, EventArgs.Empty);
				}
			}
		}

        /// <summary>
        /// Builds the machine identifier locally from the serial number plus the current date and
        /// short time, then runs the transmit on a new thread that writes each table to the SD
        /// stream.
        /// </summary>
        internal void StartSendDatabaseToSD()
        {
            ThreadContainer tc = new ThreadContainer();
            string machineIdentifier = string.Format("{0}({1} {2})", this.theIViewController.GetSerialNo(), DateTime.Now.ToShortDateString(), DateTime.Now.ToString(MyCultureInfo.ShortTimeFormat));
            tc.machineIdentifier = machineIdentifier;
            tc.theIViewController = this.theIViewController;
            tc.OnTableXmlData = new OnTableXmlDataDelegate(this.DoSendXMLToSD);
            tc.OnDbTransmitProgress = new OnDbTransmitProgressDelegate(this.DoDBTransmitProgress);
            tc.OnCompleted = new EventHandler(EndSendDatabaseToServer);
            // A new Thread is a foreground thread by default, so the process keeps running until
            // the transmit ends.
            Thread theThread = new Thread(new ThreadStart(tc.Run));
            theThread.Start();
        }

        /// <summary>
        /// Unlike the SD copy, the machine identifier comes from the web service on the calling
        /// thread, so this call blocks for up to the 30-second timeout before the worker thread
        /// starts.
        /// </summary>
        internal void StartSendDatabaseToServer()
        {
            webService.Timeout = 30000;
            ThreadContainer tc = new ThreadContainer();
            string machineIdentifier = webService.GetMachineIdentifier(this.theIViewController.GetSerialNo());
			tc.machineIdentifier = machineIdentifier;
			tc.theIViewController = this.theIViewController;
			tc.OnTableXmlData = new OnTableXmlDataDelegate( this.DoSendXMLToServer);
			tc.OnDbTransmitProgress = new OnDbTransmitProgressDelegate( this.DoDBTransmitProgress); 
			tc.OnCompleted = new EventHandler( EndSendDatabaseToServer);
			Thread theThread = new Thread(new ThreadStart( tc.Run));
			theThread.Start();
		}

        /// <summary>
        /// Runs on the UI thread: the copy counts as failed if the status window recorded upload
        /// errors or if the worker caught an exception. The status window is closed, and the
        /// finally block resets the field to null even if Close throws.
        /// </summary>
        private void Invoked_EndSendDatabaseToServer(object sender, EventArgs e)
        {
            try
            {
                ThreadContainer tc = sender as ThreadContainer;
                if (theFormStatus.ThereWereUploadErrors() || (tc != null && tc.error != null))
                {
                    // Here the failure message gets a duration of 0, while the success message is
                    // shown for 20 seconds.
                    FormTimedMessage.DisplayInfo("Upload FAILED.", 0, Color.Red);
                }
                else
                {
                    FormTimedMessage.DisplayInfo("Copy database ended.", 20000);
                }
                theFormStatus.Close();
            }
            finally
            {
                theFormStatus = null;
            }
        }
		/// <summary>
		/// Called on the worker thread when the transmit ends. It closes any SD stream under the
		/// lock, then hands the same sender and arguments to the UI thread and waits there.
		/// </summary>
		internal void EndSendDatabaseToServer( Object sender, EventArgs e)
		{
            lock (this)
            {
                if (swSaveDbToSdCard != null)
                {
                    if (swSaveDbToSdCard != null)
                    {
                        swSaveDbToSdCard.Close();
                        swSaveDbToSdCard = null;
                    }
                }
            }
            this.mainForm.Invoke(new EventHandler(this.Invoked_EndSendDatabaseToServer), sender, e);
        }


        /// <summary>
        /// Marks every vial, numbered 1 to NoOfVials, as a patient sample and sets patient position
        /// 999 in both the vial form and the status bar, then opens the rack.
        /// </summary>
        internal void OpenVials()
        {
            lock (this)
            {
                if (formForscusVials == null)
                {
                    formForscusVials = new FormForscusVials(theIViewController, theHardware.NoOfVials);
                }
                for (int vialNo = 1; vialNo <= theHardware.NoOfVials; vialNo++)
                {
                    theIViewController.SetVialPositionType(vialNo, VialPositionTypeEnum.VialPositionPatientSample);
                    formForscusVials.SetVialPatientPosition(vialNo, 999);
                    FormStatusBar.GetUniqueInstance().SetVialPatientPosition(vialNo, 999);
                }
                theIViewController.OpenVialRack();

                // The vial form is filled from status, and the catheter locations are copied only
                // when the form is hidden, so a form already on screen keeps what it shows; the
                // status bar is read with 1-based vial numbers, hence c + 1.
                if (!formForscusVials.Visible)
                {
                    formForscusVials.SetupVialsFromStatus(1);
                    for (int c = 0; c < theHardware.NoOfVials; c++)
                    {
                        formForscusVials.SetCatheter(c + 1, (FormStatusBar.GetUniqueInstance().GetVialCatheterLocation(c + 1)));
                    }
                    formForscusVials.DoShow();
                }
                formForscusVials.BringToFront();
            }
        }
        /// <summary>
        /// Creates the cassette-code form once, applies the current cassette-code setting again on
        /// every opening, and brings the form to the front.
        /// </summary>
        internal void OpenReagents()
        {
            if (formReagents == null)
            {
                CreateFormCassetteCode();
            }
            formReagents.Setup(RennodexParameters.UseCassetteCode);
            formReagents.ActivateForm();
            formReagents.BringToFront();
        }

		/// <summary>
		/// Entry point for run information from the controller; it may be called from any thread,
		/// because DoDispatchInfo locks and marshals.
		/// </summary>
		public void DispatchInfo(RunInfo runInfo)
		{
			
			DoDispatchInfo(runInfo);
		}

        /// <summary>
        /// Loads the hardware first, since every default property below reads MachineVersion. It
        /// then creates the status bar, fills the proposed positions from the defaults and then
        /// from stored values, and subscribes to printer status.
        /// </summary>
        private void Initialize()
        {
            theHardware = theIViewController.GetHardware();

            theFormStatusBar = new FormStatusBar(theIViewController, MAX_NR_OF_PATIENTS, theHardware.NoOfVials);
            theFormStatusBar.Height = 32;
            theFormStatusBar.Width = 800;
            theFormStatusBar.Show();
            OS_Access.SetAsTopmost(theFormStatusBar);

            MILEDEX.Common.GUI.CommonGui commonGUI = CommonGui.GetUniqueInstance(theIViewController);

            _proposedReagentAnalysisPosition = (int)DEFAULT_REAGENT_ANALYSIS_POSITION_IN_DB;
            _proposedReagentMixPosition = (int)DEFAULT_REAGENT_MIX_POSITION_IN_DB;
            _proposedVialLockPosition = (int)DEFAULT_VIAL_LOCK_POSITION_IN_DB; 
            _proposedVialAnalysisPosition = (int)DEFAULT_VIAL_ANALYSIS_POSITION_IN_DB;
            _proposedVialLoadPosition = (int)DEFAULT_VIAL_LOAD_POSITION_IN_DB;
            _proposedReagentLoadPosition = (int)DEFAULT_REAGENT_LOAD_POSITION_IN_DB;
            _proposedHatchClosePosition = (int)DEFAULT_HATCH_CLOSE_POSITION_IN_DB;
            _proposedHatchOpenPosition_Reagent = (int)DEFAULT_HATCH_OPEN_POSITION_IN_DB;
            _proposedHatchOpenPosition_Vial = (int)DEFAULT_HATCH_OPEN_POSITION_IN_DB;


            // Values stored on the device replace the defaults. The vial load position is only
            // taken for Forscus and ForscusNG, so Rennodex keeps its defaults.
            XYZPositionInfo[] positions = theIViewController.GetXYZPositions();
            foreach (XYZPositionInfo xyzPositionInfo in positions)
            {
                // Names other than "ReagentLoad" and "VialLoad" are ignored. A stored
                // "ReagentLoad" entry replaces the reagent defaults on every machine version.
                switch (xyzPositionInfo.Name)
                {
                    case "ReagentLoad":
                        _proposedHatchOpenPosition_Reagent = (int)xyzPositionInfo.HatchPosition;
                        _proposedReagentLoadPosition = (int)xyzPositionInfo.ReaPosition;
                        break;
                    case "VialLoad":
                        switch (theHardware.MachineVersion)
                        {
                            case MachineHardwareEnum.FORSCUS_w_extended_x:
                            case MachineHardwareEnum.FORSCUS:
                                _proposedHatchOpenPosition_Vial = (int)xyzPositionInfo.HatchPosition;
                                _proposedVialLoadPosition = (int)xyzPositionInfo.ReaPosition;
                                break;
                        }
                        break;
                }
            }
            // Each call adds one more handler to the shared static printer, so this method should
            // run only once for each model.
            thePrinter.StatusEvent += new PrintCommands.StatusEventHandler(thePrinter_StatusEvent);
        }


		/// <summary>
		/// Must be called before GetMainForm. Step 4 is created here, so GetFormFromIndex(3)
		/// returns this instance and does not create a new one.
		/// </summary>
		public void AttachViewController(IViewController aViewController)
		{
			theIViewController = aViewController;

			this.Initialize();
			
            theFormStep4 = new FormStep4(theIViewController, this);
		}

	
		/// <summary>
		/// Writes a blank line and a start-up time stamp to the service log, then creates the main
		/// form, attaches the controller and starts the core. Each call replaces mainForm with a
		/// new form.
		/// </summary>
		public Form GetMainForm()
		{
			LogMaster.AppendServiceLog("");
			LogMaster.AppendServiceLog(string.Format("{0} - Service start-up", DateTime.Now.ToString("yyMMdd HH:mm")));

			mainForm = new frmServiceMain( this);
			mainForm.AttachViewController(theIViewController);
			theIViewController.StartCore();
            return mainForm;
		}
		

        /// <summary>
        /// Error sink for the controller; it queues the error and waits until the UI thread has
        /// displayed it.
        /// </summary>
        public void Error( RennodexError anError)
        {
            // Display errors
            DoError( anError);
        }

    }
    #endregion Model_ServiceGUI
}
