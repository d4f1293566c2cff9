/*
 * Production-test run information whose inherited Message holds a warning, which is passed in as
 * failReason.
 */
namespace MILEDEX.RunInformation
{
    public class ModuleTestWarningFeedbackRI : ProductionTestRI
    {
        #region Constructors

        public ModuleTestWarningFeedbackRI(string failReason)
        {
            Message = failReason;  
        }
        #endregion
    }
}
