/*
 * Keeps a lock flag behind a Locked property whose get and set go through virtual methods, so
 * subclasses can change how it is stored.
 */
using MILEDEX.Scheduling;

namespace MILEDEX.DeviceProxies
{
    public class LockableResource : ILockMechanism
    {
        protected bool _locked;
        protected virtual bool GetLocked()
        {
            return _locked; 
        }

        protected virtual void SetLocked(bool isLocked)
        {
            this._locked = isLocked;
        }
        public bool Locked
        {
            get
            {
                return GetLocked();
            }
            set
            {
                SetLocked(value);
            }
        }

    }
}
