/*
 * Rack run information that signals there is no rack and adds no fields.
 */
namespace MILEDEX.RunInformation
{
    public class NoRackRI : RackRI
    {
        #region Constructors

        public NoRackRI ()
        {
            // Do Nothing
        }
        #endregion
    };
}
