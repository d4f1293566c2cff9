/*
 * Base for mechanical calibration packages: it sets production-test priority and offers Abort,
 * which only sets the protected _aborted flag for subclasses to poll.
 */
namespace MILEDEX.WorkPackages
{
    abstract class MechanicalCalibrationWP : WorkPackage
    {
        protected const double ENCODER_TO_uSteps = 38.4;

        protected bool _aborted = false;

        protected DeviceProxies.Machine theMachine = DeviceProxies.Machine.GetUniqueInstance();

        internal MechanicalCalibrationWP()
        {
            Priority = PRIORITY_BASE_ProductionTest;
        }

        internal void Abort()
        {
            _aborted = true;
        }
    }
}
