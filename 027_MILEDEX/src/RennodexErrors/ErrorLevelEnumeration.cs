namespace MILEDEX.RennodexErrors
{
    /// <summary>
    /// NoError comes first: an error whose class sets no level is recorded but not reported
    /// (ErrorHandler.AddErrorReport).
    /// </summary>
    public enum ErrorLevelEnumeration
    {
        NoError,
        UserInteractionNeeded,
        AnalysisError,
        DBFailure,
        HardwareFailure,
        FatalHardware,
        FatalSoftware
    }

    public delegate void RennodexErrorDelegate(RennodexError anError);
}
