/*
 * Holds the state shared by hardware module tests: the view and machine singletons, a minor-error
 * counter, and the Success and CompletedOK results that a subclass's DoExecute sets through the
 * protected fields.
 */
using MILEDEX.DeviceProxies;
using MILEDEX.CoreLibrary;

namespace MILEDEX.WorkPackages
{
    /// <summary>
    /// Base class for module tests
    /// </summary>
    abstract class ModuleTestWP : WorkPackage
    {
        protected ViewFacade theViewFacade = ViewFacade.GetUniqueInstance();
        protected Machine theMachine = Machine.GetUniqueInstance();
        int _minorErrors = 0;
        internal string ErrorString = "";
        protected bool _success;
        /// <summary>
        /// Each get and each set takes lock(this) on its own, so a test thread and a reader never
        /// see a half-written count.
        /// </summary>
        public int MinorErrors
        {
            get
            {
                lock (this)
                {
                    return (_minorErrors);
                }
            }
            set
            {
                lock (this)
                {
                    _minorErrors = value;
                }
            }
        }
        internal bool Success
        {
            get
            {
                return (_success);
            }
        }
        protected bool _completedOK;
        internal bool CompletedOK
        {
            get
            {
                return (_completedOK);
            }
        }
    }
}
