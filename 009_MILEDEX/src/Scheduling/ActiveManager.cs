using System;
using System.Threading;

namespace MILEDEX.Scheduling
{
    /// <summary>
    /// A base class for watchdog classes
    /// </summary>
    abstract class ActiveManager
        :
        Manager
    {
        Timer _timer;
        bool _running = false; //Indicates whether this monitor is currently running a check
        int queueCount = 0;

        internal static bool ActiveManagersStarted = false;


        /// <summary>
        /// The place where the actual checking is performed
        /// </summary>
        protected abstract void DoCheckStatus();

        /// <summary>
        /// The TimedCallback delegate will call this method - This method will provide the method to call
        /// </summary>
        void CheckStatus(object state)
        {
            // The lock is on the concrete type, so every instance of the same manager subclass
            // shares one running flag's lock.
            lock (this.GetType())
            {
                // While a check is running, at most one further caller can queue behind it; any
                // more callers are dropped.
                if (_running && queueCount > 0)
                {
                    return;
                }
                else
                {
                    queueCount += 1;
                }
            }

            try
            {
                while (true)
                {
                    lock (this.GetType())
                    {
                        if (!_running)
                        {
                            _running = true;
                            break;
                        }
                    }
                    Thread.Sleep(100);     //Using a busy loop here because there is not much time between requests...
                }

            }
            finally
            {
                // The running flag is taken over under the same lock that saw it clear, so two
                // waiting callers cannot both take it.
                lock (this.GetType())
                {
                    queueCount -= 1;
                }
            }
            try
            {
                DoCheckStatus();
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so a failed check does not stop the timer
                // callbacks.
                MILEDEX.Common.LogMaster.AddToLog(0x1b91610, string.Format("Check status failed. Error : {0}", ex.Message));
            }
            finally
            {
                // Always cleared, so the next waiting or timed check can run.
                lock (this.GetType())
                {
                    _running = false;
                }
            }
        }

        /// <summary>
        /// A forced check runs on the thread pool and waits in 1 s steps until the active managers
        /// have been started.
        /// </summary>
        void WaitASecThenCheckStatus(object state)
        {
            do
            {
                Thread.Sleep(1000);
            }
            while (!ActiveManagersStarted);
            CheckStatus(state);
        }

        internal void ForceCheckStatus()
        {
            ThreadPool.QueueUserWorkItem(WaitASecThenCheckStatus);
        }

        /// <summary>
        /// Timer callbacks run on pool threads and can overlap; CheckStatus serialises them.
        /// </summary>
        internal void Start(int firstTimeoutMs, int timeoutMs)
        {
            TimerCallback timerDelegate = new TimerCallback(CheckStatus);
            _timer = new Timer(timerDelegate, null, firstTimeoutMs, timeoutMs);

        }
    }
}
