/*
 * Reports version information to the view. The hardware version comes from the machine's
 * DoGetVersion and the software version from the calling assembly's name; both are sent together
 * as one VersionInfoRI.
 */
using System.Collections.Generic;
using MILEDEX.Commands;
using MILEDEX.CoreLibrary;
using MILEDEX.RunInformation;
using MILEDEX.DeviceProxies;
using System.Reflection;


namespace MILEDEX.WorkPackages
{
    /// <summary>
    /// Workpackage that gets the software version together with the hardware version.
    /// </summary>
    internal class GetVersionWP : WorkPackage
    {
        #region Execution

        protected override void DoExecute()
        {
            VersionInfoRI versionInfoRunInformation = new VersionInfoRI();
            versionInfoRunInformation.HardwareVersion = Machine.GetUniqueInstance().DoGetVersion();
            // GetCallingAssembly gives the assembly of the method that called DoExecute, so that
            // assembly's version is the one shown.
            AssemblyName assemblyName = Assembly.GetCallingAssembly().GetName();
            versionInfoRunInformation.SoftwareVersion = assemblyName.Version.ToString();
            ViewFacade.GetUniqueInstance().DispatchRunInformation(versionInfoRunInformation);
        }

        /// <summary>
        /// Always reports success, without adding any resources and without calling the base lock
        /// request.
        /// </summary>
        protected override bool DoRequestLock(List<LockableResource> items)
        {
            return true;
        }

        protected override bool CheckDependentOnRack(Rack aRack)
        {
            return base.CheckDependentOnRack(aRack);
        }
        #endregion
    }
}
