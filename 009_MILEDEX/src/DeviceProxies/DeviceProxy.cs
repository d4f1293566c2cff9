/*
 * Base class for hardware proxies: lockable through LockableResource, with a helper that sends a
 * simple status to the shared ViewFacade.
 */
using MILEDEX.Scheduling;
using MILEDEX.RunInformation;
using MILEDEX.CoreLibrary;

namespace MILEDEX.DeviceProxies
{
    abstract internal class DeviceProxy : LockableResource
    {
		protected void SendSimpleStatusRI(SimpleStatusRI.StatusString aStatus) 
		{

			SimpleStatusRI simpleStatusRI = new SimpleStatusRI();
			simpleStatusRI.Status = aStatus;
			this.theViewFacade.DispatchRunInformation(simpleStatusRI);
		}

        protected DeviceProxy()
        {
        }

        protected ViewFacade theViewFacade = ViewFacade.GetUniqueInstance();
    }
}
