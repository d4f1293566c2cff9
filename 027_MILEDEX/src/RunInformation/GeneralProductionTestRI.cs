/*
 * Production-test run information with no fields beyond the inherited Message.
 */
namespace MILEDEX.RunInformation
{
    public class GeneralProductionTestRI : ProductionTestRI
    {
        #region Constructors

        public GeneralProductionTestRI()
        {
            // Do Nothing
        }
        #endregion

    };
}
