/*
 * Defines the unit of queued work: Execute runs the subclass's DoExecute, and on failure drives
 * the hardware to a safe state through GotoSafeHaven before rethrowing. Resources are claimed
 * beforehand through RequestLock, and Priority holds an int where higher wins, with base bands
 * given by the PRIORITY_BASE constants. Abort only sets a flag, which DoExecute must poll.
 * Subclasses customise behaviour through the virtual Do... hooks. These default to doing nothing,
 * returning false or locking the given list, while DoClone throws unless overridden.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MILEDEX.Common;
using MILEDEX.Exceptions;
using MILEDEX.ViewLibrary.Enumerations;
using MILEDEX.CoreLibrary;
using MILEDEX.AdapterLibrary;
using MILEDEX.DeviceProxies;
using MILEDEX.CannulaStop;
using MILEDEX.Scheduling;
using System.Windows.Forms;

namespace MILEDEX.WorkPackages
{
    /// <summary>
    /// Base class for tasks to be put on a queue for execution
    /// </summary>
    abstract class WorkPackage : ICloneable
    {
        internal uint AttemptNo = 1;                    //Current attempt no.
        internal DateTime Timestamp = DateTime.Now;     //Time of last state change
        /// <summary>
        /// Pause in milliseconds before each safe-haven retry once more than two attempts have been
        /// counted.
        /// </summary>
        protected const int WAIT_BETWEEN_RETRIES_IN_GO_TO_SAFE_HAVEN = 10000; // 10 sec

        /// <summary>
        /// Set by Abort; nothing interrupts DoExecute, so it must poll this, for instance through
        /// CheckForAbortAndThrowIfSo.
        /// </summary>
        protected bool _abort;                           //If true, execution should be aborted in DoExecute

        internal IWorkPackageHandler theIssuer;         //Cannula or RackLoadUnload

        /// <summary>
        /// Callback that should be invoked internally by the WorkPackage when it detects that the resource for which it has been waiting has become available.
        /// </summary>
        internal ResourceUnlockedEvent resourceUnlockedCallback;

        /// <summary>
        /// Has to be a multiple of NUMBER_OF_WORKPACKAGETYPES, so that the increase per attempt is equal cross types
        /// and higher than number of types, so that the increase per attempt difference between types is lower
        /// </summary>
        const int INTERVAL_FACTOR = 1020;

        /// <summary>
        /// Bands are 1020 apart, e.g. Wash is 1 × 1020 = 1020 and Transport is 10 × 1020 = 10200;
        /// these are only base values and nothing here adds to Priority.
        /// </summary>
        internal const int PRIORITY_BASE_Normal = 0 * INTERVAL_FACTOR;
        internal const int PRIORITY_BASE_Wash = 1 * INTERVAL_FACTOR;
        internal const int PRIORITY_BASE_AutoControls = 2 * INTERVAL_FACTOR;
        internal const int PRIORITY_BASE_Calibrations = 3 * INTERVAL_FACTOR;
        internal const int PRIORITY_BASE_MDSamples = 4 * INTERVAL_FACTOR;
        internal const int PRIORITY_BASE_ControlSamples = 5 * INTERVAL_FACTOR;
        internal const int PRIORITY_BASE_MixPierce = 6 * INTERVAL_FACTOR;
        internal const int PRIORITY_BASE_ProductionTest = 7 * INTERVAL_FACTOR;
        internal const int PRIORITY_BASE_MoveRacks = 8 * INTERVAL_FACTOR;
        internal const int PRIORITY_BASE_ChangeCannula = 9 * INTERVAL_FACTOR;
        internal const int PRIORITY_BASE_Transport = 10 * INTERVAL_FACTOR;

        internal int Priority;                    //Higher value means higher priority
        protected bool _hasBeenWithdrawn = false;  //True if this workpackage has been withdrawn

        /// <summary>
        /// Counts every safe-haven attempt over the object's life and is never reset, so the retry
        /// pause also applies from the first failure of a later call.
        /// </summary>
        int _GoToSafeHavenCount = 0;

        protected abstract void DoExecute();

        #region Abort
        /// <summary>
        /// Returning false vetoes the abort: the flag stays clear and DoAbort_Post is not called.
        /// </summary>
        protected virtual bool DoAbort_Pre()
        {
            return true;
        }

        protected virtual void DoAbort_Post()
        {
        }

        protected void CheckForAbortAndThrowIfSo()
        {
            if (_abort)
            {
                throw new WorkPackageAbortedException();
            }
        }

        /// <summary>
        /// The flag is set before DoAbort_Post runs, so the hook already sees the package as
        /// aborting.
        /// </summary>
        internal void Abort()
        {
            if (DoAbort_Pre())
            {
                _abort = true;
                DoAbort_Post();
            }
        }

        internal void ResetAbortFlag()
        {
            _abort = false;
        }
        #endregion

        /// <summary>
        /// Clone calls this last to copy type-specific fields; without an override Clone throws.
        /// </summary>
        protected virtual void DoClone(WorkPackage wp)
        {
            throw new Exception("Not implemented for this workpackage type");
        }

        /// <summary>
        /// Builds the copy through the public parameterless constructor, so a type without one
        /// fails here with a null reference; only issuer, attempt, timestamp and priority are
        /// copied, so abort and withdrawal state start fresh.
        /// </summary>
        public object Clone()
        {
            WorkPackage newobj = this.GetType().GetConstructor(new Type[] { }).Invoke(null) as WorkPackage;

            newobj.theIssuer = theIssuer;
            newobj.AttemptNo = AttemptNo;
            newobj.Timestamp = Timestamp;
            newobj.Priority = Priority;

            DoClone(newobj);

            return newobj;
        }

        protected virtual void DoWithdrawWorkpackage()
        {
        }

        internal bool HasBeenWithdrawn
        {
            get
            {
                lock (this)
                {
                    return (_hasBeenWithdrawn);
                }
            }
            // DoWithdrawWorkpackage runs only on a change from false to true, so setting true
            // twice calls it once and setting back to false calls nothing.
            set
            {
                if (_hasBeenWithdrawn != value)
                {
                    _hasBeenWithdrawn = value;
                    if (_hasBeenWithdrawn)
                    {
                        DoWithdrawWorkpackage();
                    }
                }
            }
        }

        /// <summary>
        /// Defaults to no dependency; overrides report whether the package relies on the given
        /// rack.
        /// </summary>
        protected virtual bool CheckDependentOnRack(Rack aRack)
        {
            return false;
        }

        internal bool DependentOnRack(Rack aRack)
        {
            return (CheckDependentOnRack(aRack));
        }
        protected virtual bool CheckDependentOnSample(MILEDEX.CannulaStop.Sample aSample)
        {
            return false;
        }

        internal bool DependentOnSample(Sample aSample)
        {
            return (CheckDependentOnSample(aSample));
        }

        /// <summary>
        /// A null list means nothing to lock and succeeds; otherwise LockMechanism.LockItems
        /// decides for the whole list with this package as owner.
        /// </summary>
        protected virtual bool DoRequestLock(List<LockableResource> items)
        {
            if (items == null)
            {
                return true;
            }
            else
            {
                return (LockMechanism.LockItems(items, this));
            }
        }

        /// <summary>
        /// Does nothing when no callback has been set.
        /// </summary>
        protected void FlagResourceUnlocked()
        {
            if (resourceUnlockedCallback != null)
            {
                resourceUnlockedCallback();
            }
        }

        /// <summary>
        /// Passes an empty list rather than null so overrides can add their own resources; any
        /// exception, from an override or from locking, becomes false.
        /// </summary>
        internal bool RequestLock()
        {
            try
            {
                return (DoRequestLock(new List<LockableResource>()));
            }
            catch
            {
                return (false);
            }
        }

        internal bool RequestLock(List<LockableResource> items)
        {
            try
            {
                return (DoRequestLock(items));
            }
            catch
            {
                return (false);
            }
        }

        /// <summary>
        /// On abort, goes to the safe haven marked as aborted, pauses 500 ms, tells the issuer,
        /// then rethrows. AirGapIssueException is rethrown without a safe-haven move, and any other
        /// exception triggers a non-aborted safe-haven move first.
        /// </summary>
        internal void Execute()
        {
            try
            {
                DoExecute();
            }
            catch (WorkPackageAbortedException ex)
            {
                GotoSafeHaven(true, ex.ToString());
                System.Threading.Thread.Sleep(500);
                theIssuer.WorkPackageAborted(this);
                throw (ex);
            }
            catch (AirGapIssueException ex)
            {
                throw (ex);
            }
            catch (Exception ex)
            {
                GotoSafeHaven(false, ex.ToString());
                throw (ex);
            }
        }

        protected virtual void DoGotoSafeHaven(bool aborted, string error) { }

        public int GoToSafeHavenCount
        {
            get { return _GoToSafeHavenCount; }
        }

        /// <summary>
        /// Retries DoGotoSafeHaven with no upper limit until it returns without throwing; the first
        /// two counted attempts retry at once, and from the third on each failure waits 10 s before
        /// the next try.
        /// </summary>
        public void GotoSafeHaven(bool aborted, string error)
        {
            while (true)
            {
                try
                {
                    _GoToSafeHavenCount++;

                    DoGotoSafeHaven(aborted, error);
                }
                catch
                {
                    if (GoToSafeHavenCount > 2)
                    {
                        Thread.Sleep(WAIT_BETWEEN_RETRIES_IN_GO_TO_SAFE_HAVEN);
                    }

                    continue;
                }

                break;
            }
        }

        private const int PAUSE_GOTO_SAFE_HAVEN_AND_ASK_USER = 5;
    }
}
