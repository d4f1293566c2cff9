/*
 * Production-test run information whose inherited Message holds the failure reason text.
 */
namespace MILEDEX.RunInformation
{
    public class ModuleTestFailFeedbackRI : ProductionTestRI
    {
        #region Constructors

        public ModuleTestFailFeedbackRI(string failReason)
        {
            Message = failReason;  
        }
        #endregion
    }
}
