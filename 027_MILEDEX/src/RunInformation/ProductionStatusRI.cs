namespace MILEDEX.RunInformation
{
    /// <summary>
    /// This is the information about a production test status. ALso including engineering tests.
    /// </summary>
    public class ProductionStatusRI : ProductionTestRI
    {
        #region Constructors
        /// <summary>
        /// All fields are left at their defaults, so Success starts as ssUnknown.
        /// </summary>
        public ProductionStatusRI()
        {
        }
        #endregion

        #region Public  properties
        public int QueueNumber;
        public string Name;
        public int Iteration;
        public int BatchSize;
        public SuccessState Success;
        /// <summary>
        /// The value is kept as text, so readers must parse it themselves.
        /// </summary>
        public string Value;
        #endregion

        #region Public types
        /// <summary>
        /// ssUnknown is 0, so it is also the default value of an unset field.
        /// </summary>
        public enum SuccessState
        {
            ssUnknown = 0,
            ssFailed = 1,
            ssOK = 2
        }
        #endregion
    };
}
