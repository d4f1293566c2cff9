/*
 * Position run information that adds nothing to PositionRI's IsEmpty and Position.
 */
namespace MILEDEX.RunInformation
{
    public class MDVialPositionRI : PositionRI
    {
        #region Constructors

        public MDVialPositionRI()
        {
            // Do Nothing
        }
        #endregion
    };
}
