/*
 * Keeps per-patient-position settings in static storage, one LastSettingsItem per position holding
 * patient details, per-catheter entries and graph selections. The static constructor sizes the
 * table from MaxPatients and MaxVials of the status-bar form singleton, so that singleton must be
 * obtainable when LastSettings is first used, and it fills every catheter slot with a dash.
 */
using System;
using System.Xml.Serialization;

namespace MILEDEX.Common.GUI
{
	/// <summary>
	/// Summary description for LastSettings.
	/// </summary>
	public class LastSettingsItem
	{
		public string FirstName;
		public string LastName;
		public string PatientID;
		public string Notes;
		public string[] Catheter;

		public string GraphCatheter1Selection;
		public string GraphCatheter2Selection;
		public string GraphCatheter3Selection;

		public string GraphAnalyte1Selection;
		public string GraphAnalyte2Selection;
		public string GraphAnalyte3Selection;

		public LastSettingsItem() 
		{
			// The Catheter length follows MaxVials at construction time; its entries stay null
			// until something sets them.
			Catheter = new string[FormStatusBar.GetUniqueInstance().MaxVials];
		}
	}

	public abstract class LastSettings
	{
        #region Var - Start
        public static LastSettingsItem[] Position;

        private static string _ReagentCassetteCode = "";

        /// <summary>
        /// Starts ten days before LastSettings was first used, so it already lies in the past.
        /// </summary>
        public static System.DateTime LastPrintoutTime;

        #endregion Var - End

        #region Local Properties - Start
        /// <summary>
        /// Get/Set property containing Reagent Cassette information (including date of back-flush).
        /// </summary>
        public static string ReagentCassetteCode
        {
            get
            {
                return _ReagentCassetteCode;
            }

            set
            {
                // Null is stored as an empty string, so the getter never returns null.
                if (value != null)
                {
                    _ReagentCassetteCode = value;
                }
                else
                {
                    _ReagentCassetteCode = "";
                }
            }
        }
		#endregion Local Properties - End

        #region Constructor - Start

        static LastSettings()
        {
            LastPrintoutTime = System.DateTime.Now;
            LastPrintoutTime = LastPrintoutTime.AddDays(-10);
            int maxpatients = FormStatusBar.GetUniqueInstance().MaxPatients;
            int maxcatheters = FormStatusBar.GetUniqueInstance().MaxVials;
            Position = new LastSettingsItem[maxpatients];

            int i;
            for (i = 0; i < maxpatients; i++)
            {
                int j;
                Position[i] = new LastSettingsItem();
                for (j = 0; j < maxcatheters; j++)
                {
                    Position[i].Catheter[j] = "-";
                }
            }

        }

        #endregion  Constructor - End

    }
}
