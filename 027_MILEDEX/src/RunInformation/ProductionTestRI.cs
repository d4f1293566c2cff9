namespace MILEDEX.RunInformation
{
    /// <summary>
    /// This class add for possible extensions
    /// </summary>
    public abstract class ProductionTestRI : SimpleStatusInformationRI
    {
        /// <summary>
        /// Only derived types can be created; every production test message inherits Message.
        /// </summary>
        protected ProductionTestRI() { }
    }
}
