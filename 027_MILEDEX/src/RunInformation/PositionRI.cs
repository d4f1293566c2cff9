/*
 * Abstract base for position run information; callers set Position and whether it IsEmpty.
 */
namespace MILEDEX.RunInformation
{
    public abstract class PositionRI : RunInfo
    {
        #region Constructors

        protected PositionRI()
        {
            // Do Nothing
        }
        #endregion

        #region Public fields
        public bool IsEmpty;
        public int Position;
        #endregion
    };
}
