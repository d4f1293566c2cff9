/*
 * Declares a lock contract that exposes one readable and writable Locked flag.
 */
using MILEDEX.WorkPackages;

namespace MILEDEX.Scheduling
{
    internal interface ILockMechanism
    {
        bool Locked { get; set; }
    }
}
