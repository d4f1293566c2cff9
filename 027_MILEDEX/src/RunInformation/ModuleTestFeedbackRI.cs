/*
 * Production-test run information whose inherited Message holds the given feedback text.
 */
namespace MILEDEX.RunInformation
{
    public class ModuleTestFeedbackRI : ProductionTestRI
    {
        #region Constructors

        public ModuleTestFeedbackRI(string feedback)
        {
            Message = feedback;  
        }
        #endregion
    }
}
