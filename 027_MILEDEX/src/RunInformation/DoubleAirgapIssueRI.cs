namespace MILEDEX.RunInformation
{
    /// <summary>
    /// Run information class to provide information about any double airgap issue.
    /// </summary>
    public class DoubleAirgapIssueRI : RunInfo
    {
        /// <summary>
        /// Carries the same data as DoubleAirGapIssueError, for use as a run information message
        /// rather than an error report.
        /// </summary>
        public string AnalyteCode;
        public string Message;
        public DoubleAirgapIssueRI(string anAnalyteCode, string aMessage)
        {
            this.AnalyteCode = anAnalyteCode;
            this.Message = aMessage;
        } // DoubleAirgapIssueRI
    } // DoubleAirgapIssueRI
}
