/*
 * Control-sample variant of MDSampleInjectionWP. It uses the control-sample priority, is kept out
 * of production state, and marks itself as a control sample. Its under-detection counter hooks do
 * nothing.
 */
using MILEDEX.Commands;
using MILEDEX.CoreLibrary;
using MILEDEX.Common;
using MILEDEX.RunInformation;
using MILEDEX.CannulaStop;
using MILEDEX.DeviceProxies;
using MILEDEX.Scheduling;
using MILEDEX.Data;

namespace MILEDEX.WorkPackages
{
    internal class ControlSampleInjectionWP : MDSampleInjectionWP
    {
        /// <summary>
        /// On withdrawal, the sample's waiting analysis is removed, but only if a sample is set.
        /// </summary>
        protected override void DoWithdrawWorkpackage()
        {
            if (theSample != null)
                theSample.RemoveWaitingAnalysis();
        }

        internal ControlSampleInjectionWP()
            : base()
        {
            Priority = PRIORITY_BASE_ControlSamples;
            ShallRunInProductionState = false;
            isControlSample = true;
        }

        protected override bool DoAbort_Pre()
        {
            // An abort first stops the measurement thread and then reports true.
            AbortMeasurementThread();
            return true;
        }

        /// <summary>
        /// Both counter overrides are empty, so control samples never change the under-detection
        /// count.
        /// </summary>
        internal override void ResetUnderDetectionCounter()
        {

        }

        internal override void IncrementUnderDetectionCounter()
        {

        }
    }
}
