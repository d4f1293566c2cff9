/// <summary>
/// Holds a fixed table of eight analytes as parallel static arrays, where one index gives the same
/// analyte's name, decimal count, default maximum, default normal interval level and default unit.
/// The instance constructor fills these arrays. GetDefaultUnit turns an analyte name into its index
/// and returns that unit.
/// </summary>
internal class Analytes
{
    public static string[] Name;
    
    public static int[] NrOfDecimals;

    public static int[] DefaultMaxValue;

    public static int[] DefaultNormalIntervalLevel;

    public static string[] DefaultUnit;

    /// <summary>
    /// Sizes every array. A new analyte needs this count raised and all five arrays filled at the
    /// same index.
    /// </summary>
    public const uint NR_OF_PARAMETERS = 8;

    /// <summary>
    /// The arrays stay null until an instance is built, so GetDefaultUnit throws a
    /// NullReferenceException before that. Each new instance replaces the arrays and drops any
    /// values changed at run time.
    /// </summary>
    internal Analytes()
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
        // The micro sign used here is 0xB5.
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

        // The two ratio entries store an empty string as their unit, not null.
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

    /// <summary>
    /// The match is exact and case-sensitive, and the cases must follow the constructor's indices.
    /// For example, "Urea" returns DefaultUnit[5], which is "mM", while "urea", null or any unknown
    /// name falls to the default and returns index 0's unit.
    /// </summary>
    internal static string GetDefaultUnit(string anAnalyte)
    {
        switch (anAnalyte)
        {
            case "Glucose":
                return DefaultUnit[0];
            case "Lactate":
                return DefaultUnit[1];
            case "Pyruvate":
                return DefaultUnit[2];
            case "Glycerol":
                return DefaultUnit[3];
            case "Glutamate":
                return DefaultUnit[4];
            case "Urea":
                return DefaultUnit[5];
            case "LPRatio":
                return DefaultUnit[6];
            case "LGRatio":
                return DefaultUnit[7];
            default:
                return DefaultUnit[0];
        }
    }
}
