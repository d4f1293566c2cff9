/*
 * Holds one instance per process that, when first created, applies stored device settings to the
 * view controller. GetUniqueInstance builds the instance with the given controller and then runs
 * Initialize, which loads the parameter singleton, reads its XML from the SMC source and maps the
 * vial type, analysis order and air-gap flags onto the controller. Later calls return the same
 * instance and ignore their argument. It also loads a resource table for localized strings on
 * first use and maps a storage path string to the matching XMLSource.
 */
using System;
using System.Resources;
using System.Reflection;
using System.Windows.Forms;
using MILEDEX;
using MILEDEX.ViewLibrary.Interfaces;

namespace MILEDEX.Common.GUI
{
	/// <summary>
	/// Singleton that pushes the stored vial type, analysis order and air-gap handling from
	/// RennodexParameters onto the view controller once, when first created.
	/// </summary>
	public class CommonGui
	{
        #region Local Varables - Start
        /// <summary>
        /// Set once by the private constructor; every setting Initialize pushes goes to this
        /// controller.
        /// </summary>
        IViewController theIViewController;
        private static CommonGui uniqueInstance;
        #endregion Local Varables - End

        #region Common GUI Construction - Start

        private void Initialize()
        {
            // Constructing Analytes fills its static analyte tables, which stay null until some
            // instance exists.
            Analytes analytes = new Analytes();
            // The parameter singleton is obtained with the sorted catheter locations from the form
            // singleton, both bound to the same controller.
            RennodexParameters rennodexParameters = RennodexParameters.GetUniqueInstance
                                               (FormRennodexParameters.GetUniqueInstance(theIViewController).GetCatheterLocationsSorted(), theIViewController);

            // A failed read is swallowed, so the switches below act on whatever RennodexParameters
            // already holds; any unmatched string leaves the controller setting unchanged.
            try
            {
                RennodexParameters.ReadXML(XMLSource.SMC);
            }
            catch
            {
            }

            // Vial detection is switched on only for MicroVial; Chromacol and ETH switch it off.
            switch (RennodexParameters.MicrovialType)
            {
                case "MicroVial":
                    theIViewController.SetVialDetection(true);
                    break;

                case "Chromacol":
                case "ETH":
                    theIViewController.SetVialDetection(false);
                    break;
            }
            // A second switch on the same string maps it to the controller's vial-type enum;
            // matching is exact and case-sensitive.
            switch (RennodexParameters.MicrovialType)
            {
                case "Chromacol":
                    theIViewController.SetVialType(MILEDEX.ViewLibrary.Enumerations.VialTypeEnum.Chromacol);
                    break;
                case "ETH":
                    theIViewController.SetVialType(MILEDEX.ViewLibrary.Enumerations.VialTypeEnum.ETH);
                    break;
                case "MicroVial":
                    theIViewController.SetVialType(MILEDEX.ViewLibrary.Enumerations.VialTypeEnum.Microvial);
                    break;
            }
            // Normal, Time and Random select the normal, chronological or randomized order object
            // respectively.
            switch (RennodexParameters.AnalysisOrder)
            {
                case "Normal":
                    theIViewController.SetAnalysisOrder(new ViewLibrary.DataClasses.AnalysisOrder_Normal());
                    break;
                case "Time":
                    theIViewController.SetAnalysisOrder(new ViewLibrary.DataClasses.AnalysisOrder_Chronological());
                    break;
                case "Random":
                    theIViewController.SetAnalysisOrder(new ViewLibrary.DataClasses.AnalysisOrder_Randomized());
                    break;
            }
            // Both air-gap flags are handed over exactly as read, with no mapping.
            theIViewController.SetProcessAirGapIssues(RennodexParameters.AirGapIssueProcess);
            theIViewController.SetShowAirGapIssues(RennodexParameters.AirGapIssueShowInServiceLog);
        }

        private CommonGui(MILEDEX.ViewLibrary.Interfaces.IViewController anIViewController)
        {
            theIViewController = anIViewController;
        }

        /// <summary>
        /// Only the first call constructs and initializes, so the controller passed first is the
        /// one that receives the settings; later arguments are discarded.
        /// </summary>
        public static CommonGui GetUniqueInstance(MILEDEX.ViewLibrary.Interfaces.IViewController anIViewController)
        {
            if (uniqueInstance == null)
            {
                uniqueInstance = new CommonGui(anIViewController);
                uniqueInstance.Initialize();
            }
            return uniqueInstance;
        }

        /// <summary>
        /// Created on the first GetString call and reused by every later call.
        /// </summary>
        internal System.Resources.ResourceManager LocRM = null;
        /// <summary>
        /// Returns the value stored under the given name in the resource table;
        /// ResourceManager.GetString gives null for a name the table lacks.
        /// </summary>
        internal string GetString(string stringName)
        {
            if (LocRM == null)
            {
                LocRM = new ResourceManager("StatusBar_FORSCUS.RennodexStrings", System.Reflection.Assembly.GetExecutingAssembly());
            }
            if (LocRM != null)
            {
                return LocRM.GetString(stringName);
            }
            if (stringName.StartsWith("str"))
            {
                return stringName.Remove(0, 3);
            }
            return stringName;
        }
        #endregion Common GUI Construction - End

        #region Common GUI Storage - Start

        internal const string PATIENT_DATA_DEVICE_SDMEM = "C:\\PELNOVIK\\SDMEMORY\\";
        internal static string PATIENT_DATA_DEVICE_USB = CommonConstants.USB_STORE + "\\";

        /// <summary>
        /// Matching is exact and case-sensitive: only the USB or SD-memory path constant, each
        /// ending in a backslash, is recognised, so the SD path without its trailing backslash,
        /// null or any other string falls back to SMC.
        /// </summary>
        public static XMLSource GetDataSource(string device)
        {
            if (device == CommonGui.PATIENT_DATA_DEVICE_USB)
            {
                return XMLSource.USB;
            }
            else if (device == CommonGui.PATIENT_DATA_DEVICE_SDMEM)
            {
                return XMLSource.SDCard;
            }
            else
            {
                return XMLSource.SMC;
            }
        }

        #endregion Common GUI Storage - End

    }
}
