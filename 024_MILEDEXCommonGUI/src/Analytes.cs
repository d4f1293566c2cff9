/*
 * Fills five parallel static tables for eight analytes, where one index selects the name, number
 * of decimals, default maximum, default normal-interval level and default unit of the same
 * analyte. The tables are filled only by the constructor, so they stay null until an instance has
 * been created, and each further construction replaces them with freshly filled arrays. Index 0 is
 * Glucose with one decimal and unit mM, while indexes 6 and 7, the two ratios, have an empty unit.
 */
using System.Windows.Forms;
using MILEDEX.SeriesBase;

namespace MILEDEX.Common.GUI
{
	/// <summary>
	/// Zusammenfassung für Analytes.
	/// </summary>
	public class Analytes
	{
	    #region Variable Declaration - Start

        /// <summary>
        /// Static and shared by every caller, so read these only after some Analytes has been
        /// constructed.
        /// </summary>
        public static string[] Name;
        public static int[] NrOfDecimals;
        public static int[] DefaultMaxValue;
        public static int[] DefaultNormalIntervalLevel;
        public static string[] DefaultUnit;
        /// <summary>
        /// Length of every table; valid indexes run from 0 to 7, and the constructor assigns all
        /// eight in each table.
        /// </summary>
        private const uint NR_OF_PARAMETERS = 8;
	    #endregion Variable Declaration - End

        #region Constructor - Start
        public Analytes()
        {
            Name = new string[NR_OF_PARAMETERS];
            NrOfDecimals = new int[NR_OF_PARAMETERS];
            DefaultMaxValue = new int[NR_OF_PARAMETERS];
            DefaultNormalIntervalLevel = new int[NR_OF_PARAMETERS];
            DefaultUnit = new string[NR_OF_PARAMETERS];

            Name[0] = "Glucose";
            NrOfDecimals[0] = 1;
            DefaultMaxValue[0] = 25;
            DefaultNormalIntervalLevel[0] = 5;
            DefaultUnit[0] = "mM";

            Name[1] = "Lactate";
            NrOfDecimals[1] = 1;
            DefaultMaxValue[1] = 20;
            DefaultNormalIntervalLevel[1] = 3;
            DefaultUnit[1] = "mM";

            Name[2] = "Pyruvate";
            NrOfDecimals[2] = 0;
            DefaultMaxValue[2] = 1000;
            DefaultNormalIntervalLevel[2] = 220;
            DefaultUnit[2] = "µM";

            Name[3] = "Glycerol";
            NrOfDecimals[3] = 0;
            DefaultMaxValue[3] = 1000;
            DefaultNormalIntervalLevel[3] = 260;
            DefaultUnit[3] = "µM";

            Name[4] = "Glutamate";
            NrOfDecimals[4] = 0;
            DefaultMaxValue[4] = 250;
            DefaultNormalIntervalLevel[4] = 40;
            DefaultUnit[4] = "µM";

            Name[5] = "Urea";
            NrOfDecimals[5] = 1;
            DefaultMaxValue[5] = 25;
            DefaultNormalIntervalLevel[5] = 5;
            DefaultUnit[5] = "mM";

            // Initialise LPRatio and LGRatio.
            Name[6] = "LPRatio";
            NrOfDecimals[6] = 1;
            DefaultMaxValue[6] = 50;
            DefaultNormalIntervalLevel[6] = 20;
            DefaultUnit[6] = "";

            Name[7] = "LGRatio";
            NrOfDecimals[7] = 1;
            DefaultMaxValue[7] = 50;
            DefaultNormalIntervalLevel[7] = 20;
            DefaultUnit[7] = "";
        }
        #endregion Constructor - End

    }
}
