/*
 * Reports a center-volume search result; OK and CenterVolume_deci_uL stay false and 0 until a
 * caller assigns them.
 */
namespace MILEDEX.RunInformation
{
    public class FindCenterVolumeRI : ProductionTestRI
    {
        #region Constructors

        public FindCenterVolumeRI()
        {
            // Do Nothing
        }
        #endregion
        #region Public  properties

        public bool OK;
        public uint CenterVolume_deci_uL;
        #endregion
    }
}
