namespace MILEDEX.RunInformation
{
	/// <summary>
	/// Abstract Run Information class that hold information about Analyzing Sample
	/// </summary>
	public class AbstractAnalyzingSampleRI : RunInfo
	{
		/// <summary>
		/// Subclasses set the position: a vial for patient samples, a bottle for auto controls.
		/// </summary>
		public bool IsAnalyzing;
		public string AnalyteCode;
        public AbstractAnalyzingSampleRI() {}
    }
    /// <summary>
    /// Run information class that hold information about Analyzing Sample
    /// </summary>
    public class AnalyzingSampleRI : AbstractAnalyzingSampleRI
    {
        public int VialPosition;
        /// <summary>
        /// Sets the base fields directly, because the base constructor takes no arguments.
        /// </summary>
        public AnalyzingSampleRI(bool isAnalyzing, int vialPosition, string analyteCode)
        {
            IsAnalyzing = isAnalyzing;
            VialPosition = vialPosition;
            AnalyteCode = analyteCode;
        }
    }
    /// <summary>
    /// Run information class that hold information about Analyzing auto control sample
    /// </summary>
    public class AnalyzingAutoControlSampleRI : AbstractAnalyzingSampleRI
    {
        public int BottlePosition;
        public AnalyzingAutoControlSampleRI(bool aIsAnalyzing, int aBottlePosition, string anAnalyteCode)
        {
            IsAnalyzing = aIsAnalyzing;
            BottlePosition = aBottlePosition;
            AnalyteCode = anAnalyteCode;
        }
    }
}
