/*
 * Finds the cell's center volume, in tenths of a microliter, by drawing a water slug past the
 * detector and watching the signal. DoExecute aspirates a 90-unit slug and then air up to the
 * start of the scan window. It then steps in 10-unit aspirations, measuring after each step and
 * tracking stages until the signal drops after the slug. The center volume is derived from the two
 * transitions, and at most two scans run. The value is stored in the database and the cell only if
 * it is in range and, when validation is requested, passes CheckCenterVolume.
 */
using System;
using System.Collections.Generic;
using MILEDEX.CoreLibrary;
using MILEDEX.RunInformation;
using MILEDEX.Commands;
using MILEDEX.DeviceProxies;
using MILEDEX.CannulaStop;

namespace MILEDEX.WorkPackages
{
    internal class FindCenterVolumeWP : InjectionBaseWP
    {
        #region ENUMERATIONS

        /// <summary>
        /// Scan stages in order: water already in the cell, the air bubble, the aspirated slug, and
        /// air after it. A reading above the threshold counts as liquid; one at or below it counts
        /// as air.
        /// </summary>
        private enum Stage
        {
            flushWater,
            airBubble,
            sample,
            airAfterSample
        }

        #endregion

        #region CONSTANTS

        /// <summary>
        /// Volumes in pump units, which the messages divide by 10 to show µL. For example, 800 is
        /// 80.0 µL and 90 is 9.0 µL.
        /// </summary>
        private const int INTERESTING_INTERVAL_START = 800;
        private const int INTERESTING_INTERVAL_END = 1600;
        private const int SAMPLE_AND_REAGENT_VOLUME = 90;

        #endregion

        internal bool ValidateCenterVolume;
        protected CoreLibrary.ViewFacade theViewFacade = CoreLibrary.ViewFacade.GetUniqueInstance();


        internal FindCenterVolumeWP(bool performValidation)
            : base(false)
        {
            this.ValidateCenterVolume = performValidation;
        }

        #region Private methods

        /// <summary>
        /// With 90 / 2 = 45 in integer math, a value counts as reasonable only strictly between 845
        /// and 1645.
        /// </summary>
        private bool IsCenterVolumeResonable(uint centerVolume)
        {
            return (
                centerVolume > INTERESTING_INTERVAL_START + SAMPLE_AND_REAGENT_VOLUME / 2 &&
                    centerVolume < INTERESTING_INTERVAL_END + SAMPLE_AND_REAGENT_VOLUME / 2
                );
        }

        #region WorkPackage Overrides

        /// <summary>
        /// Every move to the safe haven, aborted or not, files a FindCenterVolumeError before the
        /// base handling runs.
        /// </summary>
        protected override void DoGotoSafeHaven(bool aborted, string error)
        {
            theMachine.theErrorHandler.AddErrorReport(new RennodexErrors.FindCenterVolumeError(), this);
            base.DoGotoSafeHaven(aborted, error);
        }

        #endregion

        /// <summary>
        /// Measures once.
        /// </summary>
        private uint MeasureSingle()
        {
            uint[] measurements = null;

            // Returns the single reading from a one-count Measure that follows
            // InitiateMeasurement(10u); Times receives that reading's time.
            theMachine.measurementDevice.theDetector.InitiateMeasurement(10u);

            // Measure

            measurements = new uint[1];
            this.Times = new uint[1];
            theMachine.measurementDevice.theDetector.Measure(1u, out measurements, out this.Times);
            return measurements[0];
        }

        private bool CheckCenterVolume(uint centerVolume)
        {
            // Without validation, any center volume passes this step.
            if (!this.ValidateCenterVolume)
            {
                return true;
            }
            int error = 0;

            // First check center volume - 1/10 with air

            Prepare(WavelengthNames.WavelengthVIS, 1);

            // The threshold lies halfway between the water level and the VIS offset. For example,
            // water 3000 and offset 200 give 1600.
            uint thresholdValue = (this.WaterLevel + theMachine.measurementDevice.theDetector.OffsetVIS) / 2;
            // Nine units is one tenth of the 90-unit slug, shown as 0.9 µL.
            uint oneTenthOfSampleAndReagent = 9;

            theViewFacade.DispatchRunInformation(new RunInformation.SimpleFeedbackRI(string.Format("Verifying center volume - 10% ({0:F1} µL) with air", (centerVolume - oneTenthOfSampleAndReagent)/10.0)));

            // First test: air only, up to centerVolume - 9 (1000 gives 991). The reading must not
            // be above the threshold.
            error = (int)theCannula.GotoAirPosition();
            // Each large aspiration uses the rinse pump or the pipetting pump, as
            // UseRinsePumpForCenterVolume decides at that call.
            if(thePipettingPump.UseRinsePumpForCenterVolume())
            {
                error |= (int)theRinsePump.Aspirate(centerVolume - oneTenthOfSampleAndReagent, true, true);
            }
            else
            {
                error |= (int)thePipettingPump.Aspirate(centerVolume - oneTenthOfSampleAndReagent, PipettingPump.Speed.sNormal, 3000);
            }
            if (MeasureSingle() > thresholdValue)
            {
                theViewFacade.DispatchRunInformation(new RunInformation.SimpleFeedbackRI("Verifying center volume with air - FAILED"));
                return false;
            }
            else
            {
                theViewFacade.DispatchRunInformation(new RunInformation.SimpleFeedbackRI("Center volume with air - OK"));
            }
            // After the first and second tests, the air volume drawn is recorded on the cell and
            // the system is washed.
            theMachine.measurementDevice.theCell.CurrentAirVolume = centerVolume - oneTenthOfSampleAndReagent;
            theWashVirtualDevice.WashSystem(false); // Get rid of bubble

            // Then check center volume - 1/10 + sample and reagent

            theViewFacade.DispatchRunInformation(new RunInformation.SimpleFeedbackRI(string.Format("Verifying center volume - 10% ({0:F1} µL) with water", (centerVolume - oneTenthOfSampleAndReagent)/10.0)));
            Prepare(WavelengthNames.WavelengthVIS, 1);

            error = (int)theCannula.GotoWashbinPosition(false);
            // Second test: a 90-unit slug from the wash bin, then air up to centerVolume - 9 - 45
            // (1000 gives 946). The reading must be above the threshold.
            error |= (int)thePipettingPump.Aspirate(SAMPLE_AND_REAGENT_VOLUME, PipettingPump.Speed.sLow, 3000);

            error = (int)theCannula.GotoAirPosition();
            if (thePipettingPump.UseRinsePumpForCenterVolume())
            {
                error |= (int)theRinsePump.Aspirate(centerVolume - oneTenthOfSampleAndReagent - SAMPLE_AND_REAGENT_VOLUME / 2, true, true);
            }
            else
            {
                error |= (int)thePipettingPump.Aspirate(centerVolume - oneTenthOfSampleAndReagent - SAMPLE_AND_REAGENT_VOLUME / 2, PipettingPump.Speed.sNormal, 3000);
            }

            if (MeasureSingle() < thresholdValue)
            {
                theViewFacade.DispatchRunInformation(new RunInformation.SimpleFeedbackRI("Verifying center volume with water sample + reagent - FAILED"));
                return false;
            }
            else
            {
                theViewFacade.DispatchRunInformation(new RunInformation.SimpleFeedbackRI("Verifying center volume with water sample + reagent - OK"));
            }
            theMachine.measurementDevice.theCell.CurrentAirVolume = centerVolume - oneTenthOfSampleAndReagent;
            theWashVirtualDevice.WashSystem(false);

            // Third test: the same as the second but at centerVolume + 9 (1000 gives 1009 - 45 =
            // 964 units of air). It must also read above the threshold.
            theViewFacade.DispatchRunInformation(new RunInformation.SimpleFeedbackRI(string.Format("Verifying center volume + 10% ({0:F1} µL) with water", (centerVolume + oneTenthOfSampleAndReagent)/10.0)));
            Prepare(WavelengthNames.WavelengthVIS, 1);

            error = (int)theCannula.GotoWashbinPosition(false);
            error |= (int)thePipettingPump.Aspirate(SAMPLE_AND_REAGENT_VOLUME, PipettingPump.Speed.sLow, 3000);

            error = (int)theCannula.GotoAirPosition();
            if(thePipettingPump.UseRinsePumpForCenterVolume())
            {
                error |= (int)theRinsePump.Aspirate(centerVolume + oneTenthOfSampleAndReagent - SAMPLE_AND_REAGENT_VOLUME / 2, true, true);
            }
            else
            {
                error |= (int)thePipettingPump.Aspirate(centerVolume + oneTenthOfSampleAndReagent - SAMPLE_AND_REAGENT_VOLUME / 2, PipettingPump.Speed.sNormal, 3000);
            }
            if (MeasureSingle() < thresholdValue)
            {
                theViewFacade.DispatchRunInformation(new RunInformation.SimpleFeedbackRI("Verifying center volume with water sample + reagent - FAILED"));
                return false;
            }
            else
            {
                theViewFacade.DispatchRunInformation(new RunInformation.SimpleFeedbackRI("Verifying center volume with water sample + reagent - OK"));
            }
            
            return true;
        }

        protected override void DoExecute()
        {
            int error = 0;
            uint downHillTransition = 0u;
            uint upHillTransition = 0u;
            Stage stage;
            // Trials starts at 2 and is decremented at the top of each pass, so at most two scans
            // run.
            uint Trials = 2u;
            uint centerVolume = 0;
            bool verifyCenterVolume;

            // The loop repeats only while the scan did not reach airAfterSample, a trial remains,
            // and the result is out of range. A scan that reaches airAfterSample ends the loop
            // even if its result is out of range.
            do
            {
                Trials -= 1;
                theViewFacade.DispatchRunInformation(new RunInformation.SimpleFeedbackRI(string.Format("Turning on LED and preparing air bubble for Find Center Volume")));
                Prepare(WavelengthNames.WavelengthVIS, 1);

                error = (int)theCannula.GotoWashbinPosition(false);
                // A 90-unit slug from the wash bin, then air up to the window start of 800. The
                // message shows (800 + 90) / 10 = 89.0 µL.
                error |= (int)thePipettingPump.Aspirate(SAMPLE_AND_REAGENT_VOLUME, PipettingPump.Speed.sLow, 3000);

                error = (int)theCannula.GotoAirPosition();

                theViewFacade.DispatchRunInformation(new RunInformation.SimpleFeedbackRI(string.Format("Aspirating to interesting part, {0:F1} µL", (INTERESTING_INTERVAL_START + SAMPLE_AND_REAGENT_VOLUME) / 10.0)));
                if (thePipettingPump.UseRinsePumpForCenterVolume())
                {
                    error |= (int)theRinsePump.Aspirate(INTERESTING_INTERVAL_START, true, true);
                }
                else
                {
                    error |= (int)thePipettingPump.Aspirate(INTERESTING_INTERVAL_START, PipettingPump.Speed.sNormal, 3000);
                }

                stage = Stage.flushWater;
                // Same threshold rule as in CheckCenterVolume.
                uint thresholdValue = (this.WaterLevel + theMachine.measurementDevice.theDetector.OffsetVIS) / 2;

                // (1600 - 800) / 10 = 80 steps of 10 units each, covering the whole window.
                for (uint i = 0; i < (INTERESTING_INTERVAL_END - INTERESTING_INTERVAL_START) / 10; i++)
                {
                    if (thePipettingPump.UseRinsePumpForCenterVolume())
                    {
                        error |= (int)theRinsePump.Aspirate(10, true, false);
                    }
                    else
                    {
                        error |= (int)thePipettingPump.Aspirate(10, PipettingPump.Speed.sNormal, 0);
                    }

                    uint[] measurements = null;

                    theMachine.measurementDevice.theDetector.InitiateMeasurement(10u);

                    // Measure 
                    measurements = new uint[1];
                    this.Times = new uint[1];
                    theMachine.measurementDevice.theDetector.Measure(1u, out measurements, out this.Times);

                    // Above the threshold, flushWater stays as it is. In airBubble it means the
                    // slug has arrived, and downHillTransition records the total aspirated: step
                    // 12 gives 12 * 10 + 800 + 90 = 1010.
                    if (measurements[0] > thresholdValue)
                    {
                        switch (stage)
                        {
                            case Stage.flushWater:
                                break;
                            case Stage.airBubble:
                                stage = Stage.sample;
                                downHillTransition = (i * 10 + INTERESTING_INTERVAL_START + SAMPLE_AND_REAGENT_VOLUME);
                                theViewFacade.DispatchRunInformation(new RunInformation.SimpleFeedbackRI(string.Format("We moved past the bubble at {0:F1} µL. This is where the sample begins", (downHillTransition) / 10.0)));
                                break;
                            case Stage.airAfterSample:
                                throw new Exception("zmuiaenmae3u");
                            default:
                                break;
                        }
                    }
                    else
                    {
                        // At or below the threshold, flushWater moves to airBubble. From sample,
                        // upHillTransition is recorded the same way, and the scan stops at the
                        // check below.
                        switch (stage)
                        {
                            case Stage.flushWater:
                                stage = Stage.airBubble;
                                break;
                            case Stage.sample:
                                stage = Stage.airAfterSample;
                                upHillTransition = (i * 10 + INTERESTING_INTERVAL_START + SAMPLE_AND_REAGENT_VOLUME);
                                theViewFacade.DispatchRunInformation(new RunInformation.SimpleFeedbackRI(string.Format("We moved past the sample at {0:F1} µL. This is where the sample ends.", (upHillTransition) / 10.0)));
                                break;
                            case Stage.airAfterSample:
                                throw new Exception("zmuigtynmae3u");
                        }
                    }
                    if (stage == Stage.airAfterSample)
                    {
                        break;
                    }
                }

                // The recorded air volume is the end transition minus the slug, for example 1100 -
                // 90 = 1010.
                theMachine.measurementDevice.theCell.CurrentAirVolume = (upHillTransition - SAMPLE_AND_REAGENT_VOLUME);

                theWashVirtualDevice.WashSystem(false);

                // For example, down 1010 and up 1100 give (1010 + 1100 - 90) / 2 = 1010, shown as
                // 101.0 µL.
                centerVolume = (uint)((downHillTransition + upHillTransition - SAMPLE_AND_REAGENT_VOLUME) / 2);


                theViewFacade.DispatchRunInformation(new RunInformation.SimpleFeedbackRI(string.Format("Center volume measured to {0:F1} µL.", centerVolume / 10.0)));
            }
            while ((stage != Stage.airAfterSample) && (Trials > 0 && !IsCenterVolumeResonable(centerVolume)));

            // Because && short-circuits, validation runs only when the result is in range. The
            // outcome decides whether the value is stored.
            verifyCenterVolume = IsCenterVolumeResonable(centerVolume) && CheckCenterVolume(centerVolume);

            FindCenterVolumeRI centerVolumeRunInformation = new FindCenterVolumeRI();
            // CenterVolume in [µL*10], i.e deci-microLiters
            centerVolumeRunInformation.CenterVolume_deci_uL = centerVolume;
            // The RI carries the measured value even when OK is false.
            centerVolumeRunInformation.OK = verifyCenterVolume;

            ViewFacade viewFacade = ViewFacade.GetUniqueInstance();
            viewFacade.DispatchRunInformation(centerVolumeRunInformation);

            if(thePipettingPump.UseRinsePumpForCenterVolume())
            {
                // The rinse pump is homed after being used in the scan and the checks.
                theRinsePump.DoGotoHome();
            }

            if (verifyCenterVolume)
            {
                // Only a verified value is written to the database and set on the cell; otherwise
                // the cell keeps its current center volume.
                CoreLibrary.DBController.GetUniqueInstance().UpdateCenterVolume((int)centerVolume);
                theMachine.measurementDevice.theCell.CenterVolume = centerVolume;
            }
        }

        protected override bool DoRequestLock(List<LockableResource> items)
        {
            return base.DoRequestLock(items);
        }

        protected override bool CheckDependentOnRack(Rack aRack)
        {
            return base.CheckDependentOnRack(aRack);
        }
        #endregion
    }
}
