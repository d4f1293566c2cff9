/*
 * Locks lockable resources exclusively on behalf of work packages. LockItems locks a whole set or
 * nothing. For each item it records, in the static _requestedLocks list, which work package holds
 * it. The unlock methods use those records to release items for the same package. Every public
 * method locks on the type, so the check-and-set and the list updates are serialised.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using MILEDEX.DeviceProxies;
using MILEDEX.WorkPackages;

namespace MILEDEX.Scheduling
{
	class LockMechanism
	{
        /// <summary>
        /// Pairs a locked resource with the work package that requested it. LockCount lets the same
        /// pair need several unlocks before the resource is released.
        /// </summary>
        private class LockReferenceHolder
        {
            internal WorkPackage lockRequestedBy;
            internal ILockMechanism lockedObject;
            internal uint LockCount = 1;

            internal LockReferenceHolder(WorkPackage theLockRequestedBy, ILockMechanism theLockedObject)
            {
                this.lockRequestedBy = theLockRequestedBy;
                this.lockedObject = theLockedObject;
            }
        }

        private static List<LockReferenceHolder> _requestedLocks = new List<LockReferenceHolder>();

        private static void DoAddLock(ILockMechanism singleItem, WorkPackage requestedBy)
        {
            foreach (LockReferenceHolder lockrefholder in _requestedLocks)
            {
                if (lockrefholder.lockedObject == singleItem && lockrefholder.lockRequestedBy == requestedBy)
                {
                    lockrefholder.LockCount++;
                }
            }

            _requestedLocks.Add(new LockReferenceHolder(requestedBy, singleItem));
        }

		internal static Boolean LockItems(List<LockableResource> itemsToLock, WorkPackage requestedBy)
		{
			lock (typeof(LockMechanism))
			{
				// All-or-nothing: if any item is already locked, false is returned and no item is
				// changed.
				foreach (ILockMechanism singleItem in itemsToLock)
				{
					if (singleItem.Locked)
					{
						return false;
					}
				}

				foreach (ILockMechanism singleItem in itemsToLock)
				{
					singleItem.Locked = true;

					// Items locked with a null requester get no record. The unlock methods match
					// records, so they never release such items.
					if (requestedBy != null)
					{
						DoAddLock(singleItem, requestedBy);
					}
				}

				return true;
			}
		}

		private static void RemoveReferenceAndUnlock(ILockMechanism theItemToUnlock, WorkPackage theLockRequestedBy)
		{
			// Searches backwards and handles only the first matching record; an item with no
			// record for this requester stays locked.
			for (int i = (_requestedLocks.Count - 1); i >= 0; i--)
			{
				LockReferenceHolder lrh = _requestedLocks[i];
                if (lrh.lockRequestedBy == theLockRequestedBy && lrh.lockedObject == theItemToUnlock)
                {
                    // With LockCount 2, the first unlock only lowers it to 1; the second releases
                    // the item and drops the record.
                    if (lrh.LockCount > 1)
                    {
                        lrh.LockCount--;
                        return;
                    }
                    else
                    {
                        DoUnlockItem(theItemToUnlock);
                        _requestedLocks.RemoveAt(i);
                        return;
                    }
                }
			}
		}
        private static void DoUnlockItem(ILockMechanism theItemToUnlock)
        {
            theItemToUnlock.Locked = false; 
        }

		internal static void UnlockItem(ILockMechanism theItemToUnlock, WorkPackage theLockRequestedBy)
		{
			lock (typeof(LockMechanism))
			{
                RemoveReferenceAndUnlock(theItemToUnlock, theLockRequestedBy);
			}
		}

		internal static void UnlockItems(IEnumerable items, WorkPackage theLockRequestedBy)
		{
			lock (typeof(LockMechanism))
			{
				foreach (ILockMechanism theItemToUnlock in items)
				{
                    RemoveReferenceAndUnlock(theItemToUnlock, theLockRequestedBy);
				}
			}
		}

		internal static void UnlockAll(WorkPackage theLockRequestedBy)
		{
			lock (typeof(LockMechanism))
			{
				// Releases every record of the requester whatever its LockCount, going backwards
				// so RemoveAt keeps earlier indices valid.
				for (int i = (_requestedLocks.Count - 1); i >= 0; i--)
				{
                    LockReferenceHolder lrh = _requestedLocks[i];
					if (lrh.lockRequestedBy == theLockRequestedBy)
					{
                        _requestedLocks.RemoveAt(i);
                        DoUnlockItem(lrh.lockedObject);
					}
				}
			}
		}
	}
}
