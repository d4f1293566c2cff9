namespace MILEDEX.RunInformation
{
    /// <summary>
    /// This class contains Run information strings related to the manual control thread.
    /// </summary>
    public abstract class ManualControlRI : SimpleStatusInformationRI
    {
        #region Constructors

        /// <summary>
        /// Only derived types can be created; the Message field comes from
        /// SimpleStatusInformationRI.
        /// </summary>
        protected ManualControlRI()
        {
           // Do Nothing
        }
        #endregion
    };

    /// <summary>
    /// Carries nothing beyond the inherited Message, which stays empty unless set after
    /// construction.
    /// </summary>
    public class ManualControl_RequestPerformed : ManualControlRI
    {
        public ManualControl_RequestPerformed(): base() {}
    }
}
