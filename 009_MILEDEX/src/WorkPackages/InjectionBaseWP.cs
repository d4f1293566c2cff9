/*
 * Provides the shared steps for work packages that inject liquid into the measurement cell while a
 * background thread records detector readings. A subclass's DoExecute calls Prepare to pick the
 * wavelength, wait for the LED, take a water baseline, choose the offset and draw an air gap. It
 * then calls StartMeasurementThread as injection begins, and finally FinishUp, which centres the
 * liquid, frees the sample, waits for the thread, turns its result into an air-gap message or an
 * exception, and compensates the readings. WaterLevel and Offset set by Prepare are copied into
 * the thread container, so Prepare must come first, and FinishUp needs the container
 * StartMeasurementThread created.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Text;
using System.Diagnostics;
using MILEDEX.Common;

using MILEDEX.Commands;
using MILEDEX.Exceptions;
using MILEDEX.DeviceProxies;
using MILEDEX.RunInformation;
using Core_Rennodex.Calculations;
using MILEDEX.CannulaStop;
using MILEDEX.CoreLibrary;
using MILEDEX.Scheduling;

namespace MILEDEX.WorkPackages
{
    internal abstract class InjectionBaseWP : WorkPackage
    {
        protected Machine theMachine;

        protected WashVirtualDevice theWashVirtualDevice;
        protected MeasurementDevice.LightSource theLightSource;
        protected Cannula theCannula;
        protected PipettingPump thePipettingPump;
        protected RinsePump theRinsePump;

        /// <summary>
        /// Created by StartMeasurementThread; FinishUp reads it without a null check, while
        /// AbortMeasurementThread tolerates null when no measurement has started.
        /// </summary>
        protected MeasurementThreadContainer threadContainer = null;
        protected Thread measurementThread = null;

        /// <summary>
        /// Stays at DateTime.MaxValue until FinishUp records the current time at its start.
        /// </summary>
        internal DateTime InjectionTime = DateTime.MaxValue;
        internal Sample theSample = null;

        /// <summary>
        /// Baseline readings from Prepare, filled only when Prepare is asked for at least one
        /// sample; WaterLevel takes the first of them.
        /// </summary>
        internal uint[] WaterValues = null;
        internal uint[] WaterTimes = null;

        /// <summary>
        /// Values and Times receive the container's readings after the settling readings have been
        /// cut off, so they are shorter than what the detector returned.
        /// </summary>
        internal uint[] Values = null;
        internal uint[] Times = null;
        internal double[] CompensatedValues = null;

        internal uint WaterLevel = 0;
        internal uint Offset = 0;
        /// <summary>
        /// When false, DoRequestLock refuses the package while the scheduling manager is in its
        /// production state.
        /// </summary>
        internal bool ShallRunInProductionState = true;
        /// <summary>
        /// Passed to the thread container, where it switches on the air-gap edge search.
        /// </summary>
        internal bool processAirGap = false;

        private const double WAIT_AFTER_LED_IGNITION_SECONDS = 10;

        internal InjectionBaseWP(bool aProcessAirGap)
            : base()
        {
            theMachine = DeviceProxies.Machine.GetUniqueInstance();
            theWashVirtualDevice = theMachine.theWashVirtualDevice;
            theLightSource = theMachine.measurementDevice.theLightSource;
            theCannula = Cannula.GetUniqueInstance();
            thePipettingPump = PipettingPump.GetUniqueInstance();
            theRinsePump = RinsePump.GetUniqueInstance();

            processAirGap = aProcessAirGap;
        }

        /// <summary>
        /// The arrays are cloned so the copy's readings are independent, but the sample is shared
        /// by reference; when the target is an InjectionBaseWP, base.DoClone is not called.
        /// </summary>
        protected override void DoClone(WorkPackage wp)
        {
            if (wp is InjectionBaseWP)
            {
                (wp as InjectionBaseWP).theSample = this.theSample;
                (wp as InjectionBaseWP).WaterValues = this.WaterValues.Clone() as uint[];
                (wp as InjectionBaseWP).WaterTimes = this.WaterTimes.Clone() as uint[];
                (wp as InjectionBaseWP).Values = this.Values.Clone() as uint[];
                (wp as InjectionBaseWP).Times = this.Times.Clone() as uint[];
                (wp as InjectionBaseWP).CompensatedValues = this.CompensatedValues.Clone() as double[];
                (wp as InjectionBaseWP).WaterLevel = this.WaterLevel;
                (wp as InjectionBaseWP).Offset = this.Offset;
                (wp as InjectionBaseWP).processAirGap = this.processAirGap;
            }
            else
            {
                base.DoClone(wp);
            }
        }

        /// <summary>
        /// The abort check comes first so no thread is started for an aborted package. Offset and
        /// WaterLevel are copied into the container at this moment, so later changes to them do not
        /// reach the running measurement.
        /// </summary>
        protected void StartMeasurementThread(uint timeSlot, uint noOfSamples, uint noOfWaitTimeSlots)
        {
            CheckForAbortAndThrowIfSo();
            theMachine.theCellTemperatureManager.Suspend();

            threadContainer = new MeasurementThreadContainer(timeSlot, noOfSamples, noOfWaitTimeSlots, Offset, WaterLevel, processAirGap);

            measurementThread = new Thread(new ThreadStart(threadContainer.StartMeasurementThread));
            measurementThread.Start();
        }

        /// <summary>
        /// Only flags the container and sets its result to amrAborted; FinishUp still waits on
        /// Completed before going on.
        /// </summary>
        protected void AbortMeasurementThread()
        {
            if (threadContainer != null)
            {
                threadContainer.Abort();
            }
        }

        /// <summary>
        /// The measurement is flagged as aborted before the base abort handling runs.
        /// </summary>
        protected override bool DoAbort_Pre()
        {
            AbortMeasurementThread();

            return base.DoAbort_Pre();
        }

        /// <summary>
        /// Returns every hardware result OR-ed together, so a failing step shows in the combined
        /// flags while later steps still run. The LED is polled once a second with an abort check
        /// each round, so an abort ends a long warm-up within about a second.
        /// </summary>
        protected HardwareCommandResult Prepare(WavelengthNames aWavelength, uint noOfSamples)
        {
            theLightSource.ActiveWavelength = aWavelength;

            theMachine.AddUptimeAnalysisCycles();

            while (!theLightSource.LedIsReady())
            {
                CheckForAbortAndThrowIfSo();
                Thread.Sleep(1000);
            }
            

            HardwareCommandResult retVal = HardwareCommandResult.All_OK;
            // be sure to decompensate with the same wavelength as you use in the following injection!
            if (noOfSamples > 0)
            {
				// Water baseline: the detector is started with a slot of 1000 and read noOfSamples
				// times; with noOfSamples zero, WaterValues and WaterLevel keep whatever they held
				// before.
				retVal |= this.theMachine.measurementDevice.theDetector.InitiateMeasurement(1000);

				retVal |= this.theMachine.measurementDevice.theDetector.Measure(noOfSamples,out WaterValues, out WaterTimes);

                WaterLevel = WaterValues[0];
            }

            // Only UV and VIS select an offset; any other wavelength leaves Offset at its previous
            // value.
            switch (aWavelength)
            {
                case WavelengthNames.WavelengthUV:
                    this.Offset = Machine.GetUniqueInstance().measurementDevice.theDetector.OffsetUV;
                    break;
                case WavelengthNames.WavelengthVIS:
                    this.Offset = Machine.GetUniqueInstance().measurementDevice.theDetector.OffsetVIS;
                    break;
            }

            // Each hardware step is preceded by an abort check so an abort stops the sequence
            // before the next motion.
            CheckForAbortAndThrowIfSo();
            retVal |= theCannula.GotoAirPosition();

            CheckForAbortAndThrowIfSo();
            retVal |= thePipettingPump.Aspirate(this.theMachine.measurementDevice.theCell.AirGapVolume, PipettingPump.Speed.sLow, 3000);

            return retVal;
        }

        /// <summary>
        /// Delegates with no delay, so FinishUp waits only for the cannula move.
        /// </summary>
        protected string FinishUp(uint sampleReagentVolume)
        {
            return this.FinishUp( sampleReagentVolume, 0);
        }

        /// <summary>
        /// Returns an empty string when the air-gap check passed, or the air-gap message otherwise;
        /// other measurement failures raise ProcessException instead.
        /// </summary>
        protected string FinishUp(uint sampleReagentVolume, int delayTime)
        {
            List<string> lstLogLines = new List<string>();

            InjectionTime = DateTime.Now;

            System.Diagnostics.Stopwatch stpWatch = new System.Diagnostics.Stopwatch();
            // The stopwatch starts before the cannula move, so the move time counts towards
            // delayTime: with a 500 ms delay and a 300 ms move, about 200 ms more is spent
            // sleeping, and a move longer than the delay adds no wait.
            stpWatch.Start();

            HardwareCommandResult hardwareCommandResult = theCannula.GotoAirPosition();

            while (stpWatch.ElapsedMilliseconds < delayTime)
            {
                Thread.Sleep(10);
            }
            stpWatch.Stop();


			// Aspirates enough to bring the injected liquid to the cell centre: CenterVolume minus
			// half the sample and reagent volume, with integer division. For CenterVolume 200,
			// volume 61 and TipVolume 20, half is 30; the pipetting pump first takes the 20 tip
			// volume at low speed, and the remaining 150 comes from the rinse pump or, in the else
			// branch, the pipetting pump, 170 in all.
			if (thePipettingPump.UseRinsePumpForCenterVolume())
			{
				if (thePipettingPump.TipVolume > 0)
				{
					hardwareCommandResult |= thePipettingPump.Aspirate(thePipettingPump.TipVolume, PipettingPump.Speed.sLow, 0);
					hardwareCommandResult |= theRinsePump.Aspirate(theMachine.measurementDevice.theCell.CenterVolume - sampleReagentVolume / 2 - thePipettingPump.TipVolume, true, true);
				}
				else
				{
					hardwareCommandResult |= theRinsePump.Aspirate(theMachine.measurementDevice.theCell.CenterVolume - sampleReagentVolume / 2, true, true);
				}
			}
			else
			{
				if (thePipettingPump.TipVolume > 0)
				{
					hardwareCommandResult |= thePipettingPump.Aspirate(thePipettingPump.TipVolume, PipettingPump.Speed.sLow, 0);
					hardwareCommandResult |= thePipettingPump.Aspirate(theMachine.measurementDevice.theCell.CenterVolume - sampleReagentVolume / 2 - thePipettingPump.TipVolume, PipettingPump.Speed.sNormal, 3000);
				}
				else
				{
					hardwareCommandResult |= thePipettingPump.Aspirate(theMachine.measurementDevice.theCell.CenterVolume - sampleReagentVolume / 2, PipettingPump.Speed.sNormal, 3000);
				}
			}


            TimeSpan msrtTime = System.DateTime.Now.Subtract(theMachine.measurementDevice.theDetector.ReactionStartTime);

            for (int i = 0; i < lstLogLines.Count; i++)
            {
                Utility.Logger.LogMessage(lstLogLines[i]);
            }
            lstLogLines.Clear();

            // Sample and rack are released while the measurement is still running, so other work
            // can use them during the wait below.
            if (theSample != null)
            {
                LockMechanism.UnlockItem(theSample, this);
                if (theSample.theRack != null)
                {
                    LockMechanism.UnlockItem(theSample.theRack, this);
                }
                this.FlagResourceUnlocked();
            }

            //wait until measurement thread has finished, but throw exception if user want to abort (the above concludes, that he doesn't mind that the sample vial is unlocked and goes to safe haven)
            while (!threadContainer.Completed) // wait for end of delay
            {
                // Polls every 250 ms; the thread sets Completed in its finally block, so this loop
                // also ends after a failed measurement.
                Thread.Sleep(250);
            }

            CheckForAbortAndThrowIfSo();

            string msgAirgapCheckResult = "";

			// Only OK and the two air-gap results let the method continue, the air-gap ones with a
			// message; every other result, including aborted, API error, timing problems and code
			// exceptions, becomes a ProcessException, so no readings are copied or compensated.
			switch (threadContainer.ADMeasuringResult)
			{
				case MeasurementThreadContainer.ADMeasuringResultEnum.amrOK:
				{
					break;
				}
				case MeasurementThreadContainer.ADMeasuringResultEnum.amrIssueWithNoAirGapFound:
				{
					this.theMachine.AddAirGapInfo("No Airgap found issue");
					msgAirgapCheckResult = "No Airgap found issue";
					break;
				}
				case MeasurementThreadContainer.ADMeasuringResultEnum.amrIssueWithDoubleAirGapFound:
				{
					this.theMachine.AddAirGapInfo("Double Airgap found issue");
					msgAirgapCheckResult = "Double Airgap found issue";
					break;
				}
				default:
				{
					throw new MILEDEX.Exceptions.ProcessException(string.Format("A/D read error {0}", threadContainer.ADMeasuringResult.ToString()));
				}
			}

			// Airgap OK is recorded only when no air-gap message was set.
			if (msgAirgapCheckResult == "")
			{
				this.theMachine.AddAirGapInfo("Airgap OK");
			}

			// These arrays hold only the readings kept after the settling cutoff.
			Values = threadContainer.Values;
			Times = threadContainer.times;

			// The A/D converter is unlocked only now, after the thread has finished reading it.
			LockMechanism.UnlockItem(theMachine.theADConverter, this);
            this.FlagResourceUnlocked();   // stop progressbar, otherwise it will automatically abort when clicking


            // Same centring formula as the aspiration above, e.g. 200 - 61 / 2 = 170.
            theMachine.measurementDevice.theCell.CurrentAirVolume = theMachine.measurementDevice.theCell.CenterVolume - sampleReagentVolume / 2;


            // Compensation applies the baseline WaterLevel and the Offset from Prepare to the
            // trimmed Values.
            this.CompensatedValues = WaterValueCompensator.Compensate(WaterLevel, Offset, Values);
            return msgAirgapCheckResult;
        }

        /// <summary>
        /// Returns false before adding anything when the cell is dirty, when production state
        /// forbids this package, when the cell is below temperature, or when the sample is
        /// unprepared or its rack absent. Otherwise it adds sample and rack, if there is a sample,
        /// plus cannula, A/D converter, wash valve and pipetting pump, and lets the base class
        /// decide.
        /// </summary>
        protected override bool DoRequestLock(List<LockableResource> items)
        {
          
            // if cell is dirty we can not use it
            if (theMachine.measurementDevice.theCell.IsDirty)
            {
                return false;
            }

            if (!ShallRunInProductionState && Manager.State == Scheduling.Manager.ManagerStates.managerState_production)
            {
                return false;
            }

              // if cuvette is too cold then we could not use it - it will take too long.
            if (!theMachine.measurementDevice.theCell.TemperatureReached())
            {
                return false;
            }

            if (theSample != null)
            {
                if (!theSample.HasBeenPrepared())
                {
                    return false;
                }
                if (!theSample.theRack.RackIsPhysicallyPresent())
                {
                    return false;
                }

                items.Add(theSample);
                items.Add(theSample.theRack);
            }

            items.Add(theCannula);
            items.Add(theMachine.theADConverter);
            items.Add(theMachine.theWashValve);
            items.Add(thePipettingPump);

            return base.DoRequestLock(items);
        }

        /// <summary>
        /// Marking the cell dirty makes DoRequestLock refuse every later injection until IsDirty is
        /// cleared.
        /// </summary>
        protected override void DoAbort_Post()
        {
            theMachine.measurementDevice.theCell.IsDirty = true;
        }

        protected override void DoGotoSafeHaven(bool aborted, string error)
        {
            theCannula.GoToSafeHaven(aborted, error);
        }

        /// <summary>
        /// A rack counts as a dependency when it holds this package's sample; otherwise the base
        /// class decides.
        /// </summary>
        protected override bool CheckDependentOnRack(Rack aRack)
        {
            if (theSample != null)
            {
                if (theSample.theRack == aRack)
                {
                    return true;
                }
            }

            return base.CheckDependentOnRack(aRack);
        }

        protected override bool CheckDependentOnSample(Sample aSample)
        {
            if (theSample == aSample)
            {
                return true;
            }

            return base.CheckDependentOnSample(aSample);
        }

        // inner class


        protected class MeasurementThreadContainer
        {
            private const double MAX_TIME_DEVIATION_IN_PERCENT = 1; // 1%
            private const double MAX_TIME_DEVIATION_FRACTION = MAX_TIME_DEVIATION_IN_PERCENT * 0.01; // 0.01

            private uint _timeSlot;
            private uint _nrOfReadings;
            /// <summary>
            /// Number of leading readings taken during the settling delay; they are read but cut
            /// off before the results are used.
            /// </summary>
            private uint _noOfWaitTimeSlots;
            private uint _offset;
            private uint _waterLevel;

            /// <summary>
            /// Replaced by the detector's out arrays, then by trimmed copies, or by empty arrays
            /// when no reading passes the cutoff.
            /// </summary>
            internal uint[] Values = null;
            internal uint[] times = null;

            private bool _aborted = false;
            public enum ADMeasuringResultEnum {
                                                amrOK,
                                                amrTelecaAPIError,
                                                amrAllValuesCollectedBeforeEndOfDelay,
                                                amrTooLongTimeBetweenTwoConsecutiveSamples,
                                                amrCodeException,
                                                amrAborted,
                                                amrIssueWithDoubleAirGapFound,
                                                amrIssueWithNoAirGapFound
                                                }
            /// <summary>
            /// Written by the measurement thread and by Abort, and read by FinishUp once Completed
            /// is true; later checks in the thread overwrite earlier ones, so an air-gap result
            /// replaces a timing result.
            /// </summary>
            internal ADMeasuringResultEnum ADMeasuringResult;

            private bool _completed = false;
            private bool _processAirGap = false;

            
            /// <summary>
            /// Used in the gap check: two readings more than one second plus one time slot apart
            /// mark the run as too slow.
            /// </summary>
            private const uint ONE_SECOND_IN_MS = 1000;

            private const uint MEASUREMENTS_PER_AD_SPLIT = 10;

            internal void Abort()
            {
                _aborted = true;
                ADMeasuringResult = ADMeasuringResultEnum.amrAborted;
            }

            /// <summary>
            /// Guarded by a lock on the container because the measurement thread writes it while
            /// FinishUp polls it from another thread.
            /// </summary>
            internal bool Completed
            {
                get
                {
                    lock (this)
                    {
                        return _completed;
                    }
                }
                set
                {
                    lock (this)
                    {
                        _completed = value;
                    }
                }
            }

            internal MeasurementThreadContainer(uint timeSlot, uint nrOfReadings, uint noOfWaitTimeSlots, uint offset, uint waterLevel, bool processAirGap)
            {
                this._timeSlot = timeSlot;
                this._nrOfReadings = nrOfReadings;
                this._noOfWaitTimeSlots = noOfWaitTimeSlots;
                this._offset = offset;
                this._waterLevel = waterLevel;
                this._processAirGap = processAirGap;
            }

            /// <summary>
            /// Runs on its own thread: it reads noOfWaitTimeSlots plus nrOfReadings values, cuts
            /// off those inside the settling delay, checks their spacing and optionally the air
            /// gap, and logs a raw and a compensated table. Temperature control is resumed and
            /// Completed is set whether or not this succeeds.
            /// </summary>
            internal void StartMeasurementThread()
            {
                try
                {
                    Machine.GetUniqueInstance().theCellTemperatureManager.Suspend();
                    // <-- Set GUI --> \\
                    SimpleStatusRI simpleStatusRI = new SimpleStatusRI();
                    simpleStatusRI.Status = SimpleStatusRI.StatusString.adMeasuring;
                    ViewFacade.GetUniqueInstance().DispatchRunInformation(simpleStatusRI);
                    // <-- Set GUI --> \\
                    MeasurementDevice.Detector theDetector = Machine.GetUniqueInstance().measurementDevice.theDetector;


                    theDetector.InitiateMeasurement(_timeSlot);

                    times = new uint[_noOfWaitTimeSlots + _nrOfReadings];
                    Values = new uint[_noOfWaitTimeSlots + _nrOfReadings];
                    // The request covers wait slots plus readings, e.g. 10 + 60 = 70 values.
                    HardwareCommandResult hcr = theDetector.Measure(_noOfWaitTimeSlots + _nrOfReadings, out Values, out times);

                    if (hcr == HardwareCommandResult.recovered_but_OK) // we got from the DLL an abort condition
                    {
                        ADMeasuringResult = ADMeasuringResultEnum.amrTelecaAPIError;
                    }
                    else
                    {
                        ADMeasuringResult = ADMeasuringResultEnum.amrOK;
                    }

                    // <-- Set GUI --> \\
                    simpleStatusRI = new SimpleStatusRI();
                    simpleStatusRI.Status = SimpleStatusRI.StatusString.adReady;
                    ViewFacade.GetUniqueInstance().DispatchRunInformation(simpleStatusRI);
                    // <-- Set GUI --> \\




                    
                    StringBuilder sbThrowAway = new StringBuilder();
                    sbThrowAway.Append(string.Format("Time (ms)\tA/D Counts (@{0})\r\n", DateTime.Now.ToString()));

                    StringBuilder sbPlot = new StringBuilder();
                    sbPlot.Append(string.Format("Time (ms)\tmAbs (@{0})\r\n", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));


                    double[] compValues = new double[Values.Length];

                    // Example: 10 wait slots of 1000 ms with times[0] at 5000 give a cutoff of
                    // 15000, so readings at or after 15000 are kept.
                    uint trustedStartTime = _noOfWaitTimeSlots * _timeSlot + times[0]; // throw away all measurements during 10s delay time and maybe avoid LED jitter because of the cold start
                    bool timeOutFound = false;

                    // The full timeline is kept here because times is replaced by the trimmed
                    // array below, while the air-gap derivative needs times aligned with the
                    // untrimmed compValues.
                    uint[] times2 = new uint[times.Length];
                    for (int i = 0; i < times.Length; i++)
                    {
                        times2[i] = times[i];
                    }

                    // Compensated copy of all readings, including the settling ones; it feeds the
                    // plot log and the air-gap search but not the trimmed result.
                    compValues = WaterValueCompensator.Compensate(this._waterLevel, this._offset, Values);

                    for (int i = 0; i < times.Length; i++)
                    {
                        sbPlot.Append((times[i] - times[0]).ToString() + "\t");
                        sbPlot.Append(compValues[i].ToString() + "\r\n");
                    }

                    // Finds the first reading at or after the cutoff and copies it and every later
                    // one into new arrays; readings before it are only logged. With the example
                    // above and readings every 1000 ms from 5000, index 10 is first, so 60 of 70
                    // are kept.
                    for (int i = 0; i < times.Length; i++)
                    {
                        if (times[i] >= trustedStartTime) //skip LED jitter
                        {
                            sbThrowAway.Append((_noOfWaitTimeSlots * _timeSlot).ToString() + "\tLimit\r\n");//write our a cutoff time for end of airgap start time
                            uint[] times3 = new uint[times.Length - i];
                            uint[] Values3 = new uint[times.Length - i];
                            for (int j = i; j < times.Length; j++)
                            {
                                times3[j - i] = times[j];
                                Values3[j - i] = Values[j];
                                sbThrowAway.Append((times[j] - times[0]).ToString() + "\t");
                                sbThrowAway.Append(Values[j].ToString() + "\r\n");
                            }
                            times = times3;
                            Values = Values3;
                            timeOutFound = true;
                            break;
                        }
                        else
                        {
                            sbThrowAway.Append((times[i] - times[0]).ToString() + "\t");
                            sbThrowAway.Append(Values[i].ToString() + "\r\n");
                        }
                    }


                    // No reading reached the cutoff, so nothing is kept and the run is flagged.
                    if (!timeOutFound)
                    {
                        times = new uint[0];
                        Values = new uint[0];
                        ADMeasuringResult = ADMeasuringResultEnum.amrAllValuesCollectedBeforeEndOfDelay;
                    }

                    // With a 1000 ms slot, any step above 2000 ms between neighbours sets the
                    // timing result; an empty array skips the check.
                    for (int i = 1; i < times.Length; i++)
                    {
                        if (times[i] - times[i - 1] > ONE_SECOND_IN_MS + this._timeSlot)
                        {
                            ADMeasuringResult = ADMeasuringResultEnum.amrTooLongTimeBetweenTwoConsecutiveSamples;
                            break;
                        }
                    }


                    




                    // Scans the derivative for a rising, falling, second rising and second falling
                    // edge in that order, using 50 as the rising and -10 as the falling threshold,
                    // and stops at the second falling edge. A second rising edge gives the double
                    // air-gap result, no first rising edge gives the no air-gap result, and a
                    // single rising edge leaves the result as it was.
                    if (_processAirGap)
                    {

                        double[] dydx = MathFunctions.FirstDerivative(times2, compValues, 1000 / 1);

                        
                        bool rising_edge_found = false;
                        bool falling_edge_found = false;
                        bool rising_edge_found2 = false;

                        for (int i = 0; i < dydx.Length; i++)
                        {
                            //skip unless we find edge                            
                            if (rising_edge_found)
                            {
                                if (falling_edge_found)
                                {
                                    if (rising_edge_found2)
                                    {
                                        if (dydx[i] < -10) // found second falling edge -- we are at end of airgap/probe =  exit the loop to look for LED Jitter if any.
                                        {
                                            break;
                                        }
                                    }
                                    if (dydx[i] > 50) // looking for second rising edge - start tip liquid
                                    {
                                        rising_edge_found2 = true;
                                    }
                                }
                                else
                                {
                                    if (dydx[i] < -10) //looing for first falling edge - end of probe pickup
                                    {
                                        falling_edge_found = true;
                                    }
                                }
                            }
                            else
                            {
                                if (dydx[i] > 50) // looking for first rising edge - air into probe
                                {
                                    rising_edge_found = true;
                                }
                                
                            }
                        }
                        //if we found first rising edge and then another rising edge , set double airisue
                        if (rising_edge_found2)
                        {
                            ADMeasuringResult = ADMeasuringResultEnum.amrIssueWithDoubleAirGapFound;
                        }
                        //if no rising edge is found then raise no airgap issue
                        if (!rising_edge_found)
                        {
                            ADMeasuringResult = ADMeasuringResultEnum.amrIssueWithNoAirGapFound;
                        }
                    }

                    

                    string str;
                    // Thrown-away count is the requested total minus the kept length, e.g. 70 - 60
                    // = 10.
                    str = string.Format("{0} samples thrown away, {1} samples kept:\r\n{2}", _noOfWaitTimeSlots + _nrOfReadings - times.Length, times.Length, sbThrowAway.ToString());

                    Common.LogMaster.AddToLog(65536, str);
                    // Only the two air-gap results change the trailer line of the plot log.
                    if (ADMeasuringResult.Equals(ADMeasuringResultEnum.amrIssueWithDoubleAirGapFound))
                        str = string.Format("{0} samples in total\r\n{1}\r\nDouble AirGap Found Issue", compValues.Length, sbPlot.ToString());
                    else if (ADMeasuringResult.Equals(ADMeasuringResultEnum.amrIssueWithNoAirGapFound))
                        str = string.Format("{0} samples in total\r\n{1}\r\nNo AirGap Found Issue", compValues.Length, sbPlot.ToString());
                    else
                        str = string.Format("{0} samples in total\r\n{1}\r\nAirGap OK", compValues.Length, sbPlot.ToString());

                    Common.LogMaster.AddToLog(65536, str);

                    // Clears the status once logging is done.
                    simpleStatusRI = new SimpleStatusRI();
                    simpleStatusRI.Status = SimpleStatusRI.StatusString.empty;
                    ViewFacade.GetUniqueInstance().DispatchRunInformation(simpleStatusRI);
                }
                catch (WorkPackageAbortedException)
                {
                    // An abort raised inside the thread is reported as amrAborted and the view is
                    // set back to the ready status.
                    ADMeasuringResult = ADMeasuringResultEnum.amrAborted;
                    // <-- Set GUI --> \\
                    SimpleStatusRI simpleStatusRI = new SimpleStatusRI();
                    simpleStatusRI.Status = SimpleStatusRI.StatusString.adReady;
                    ViewFacade.GetUniqueInstance().DispatchRunInformation(simpleStatusRI);
                    // <-- Set GUI --> \\
                }
                catch 
                {
                    // Any other exception becomes amrCodeException, which FinishUp turns into a
                    // ProcessException.
                    ADMeasuringResult = ADMeasuringResultEnum.amrCodeException;
                }
                finally
                {
                    // Runs on every path so temperature control resumes and FinishUp's wait loop
                    // can end.
                    Machine.GetUniqueInstance().theCellTemperatureManager.Resume();
                    Completed = true;
                }
            }
        }
    }
}
