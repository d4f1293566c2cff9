/*
 * Checks the waste and wash containers. If either one is not OK and an error object was supplied,
 * it files an error report and enters an error state. On a later check that passes while in that
 * state, it sends a waste FluidResetRI and clears the state.
 */
using MILEDEX.DeviceProxies;

namespace MILEDEX.WorkPackages
{
    internal class CheckStatusWashWasteWP : WorkPackage
    {
        #region Constructors
        
        internal CheckStatusWashWasteWP()
        {

        }

        #endregion

        #region Methods

        protected override void DoExecute()
        {
            DeviceProxies.Machine machine = MILEDEX.DeviceProxies.Machine.GetUniqueInstance();
            RennodexErrors.WashWasteError missingContainerError = null;

            // The non-short-circuit | means both containers are always queried, even when the
            // waste check already failed.
            if (!machine.theWasteContainer.OkToRun(ref missingContainerError) |
                 !machine.theWashContainer.OkToRun(ref missingContainerError))
            {
                if (missingContainerError != null)
                {
                    isInErrorState = true;                
                    machine.theErrorHandler.AddErrorReport(missingContainerError, this);
                }
            }
            else if(isInErrorState)
            {
                CoreLibrary.ViewFacade.GetUniqueInstance().DispatchRunInformation(new MILEDEX.RunInformation.FluidResetRI(RunInformation.FluidRI.Fluid.waste));
                isInErrorState = false;
            }
        }

        #endregion

        /// <summary>
        /// The field is static, so every instance shares the error state and it lasts from one
        /// check to the next.
        /// </summary>
        private static bool isInErrorState = false;
    }
}
