/*
 * Production test parts build the work packages for one hardware check, run them, store each
 * measurement in the production database and report progress and failure through static events. A
 * caller gets a part's work packages from GetWorkpackages and hands each one back to
 * PerformAction, which passes it to the subclass and turns any exception into a recorded failure.
 * The optical part measures water and then a stray light sample for VIS or UV, subtracting the
 * detector offset from both. The repeatability part schedules 20 vial injections and judges the
 * spread of their results after every injection and again at the end. The failure, completion and
 * running pass state live in base fields that TestOK combines, while the Calculate instance and
 * the queue number seed are static and shared by all parts.
 */
using System;
using System.Collections.Generic;
using MILEDEX.Common;
using MILEDEX.DeviceProxies;
using MILEDEX.CoreLibrary;
using MILEDEX.Commands;
using MILEDEX.WorkPackages;
using MILEDEX.CannulaStop;
using MILEDEX.RunInformation;
using MILEDEX.RennodexErrors;
using MILEDEX.Exceptions;
using MILEDEX.Calculations;

namespace MILEDEX.Production
{
    /// <summary>
    /// Abstract class representing a number of tests
    /// </summary>
    internal abstract class ProductionTestPart
    {
        #region Privates

        #region Constants
        /// <summary>
        /// Subtracted from the byte priorities of repeatability injections: index 19 gives 255 - 19
        /// - 10 = 226 and index 0 gives 245.
        /// </summary>
        protected const byte PRIORITY_DELTA = 10;
        #endregion
     
        /// <summary>
        /// Set when a part has finished, either at its last measurement or by FireFailed;
        /// Completed() and TestOK read it.
        /// </summary>
        protected bool _completed;

        #endregion


        #region Constants


        /// <summary>
        /// Minor test names, used as the database key of a test case; the repeatability names also
        /// serve as part names carried by the events.
        /// </summary>
        internal const string PRODUCTION_TEST_MINOR_StrayLight_Water = "Water";
        internal const string PRODUCTION_TEST_MINOR_StrayLight_AmidoBlack = "Amidoblack";
        internal const string PRODUCTION_TEST_MINOR_StrayLight_NO2 = "NO2";

        internal const string PRODUCTION_TEST_MINOR_Repeatability_NO205 = "0.5ul from vial";
        internal const string PRODUCTION_TEST_MINOR_Repeatability_NO202 = "0.2ul from vial";

        internal const string PRODUCTION_TEST_MINOR_CarryOver_05_NO2_H2O = "0.5 ul NO2 + H2O";
        internal const string PRODUCTION_TEST_MINOR_CarryOver_H2O_H2O = "H2O + H2O";
        internal const string PRODUCTION_TEST_MINOR_CarryOver_5_NO2_H2O = "5 ul NO2 + H2O";

        internal const string PRODUCTION_TEST_MINOR_Glucose_Calibration = "Calibration";
        internal const string PRODUCTION_TEST_MINOR_Glucose_Sample = "Glucose sample";
        internal const string PRODUCTION_TEST_MINOR_Cell_Test = "Cell test";

        /// <summary>
        /// Used as the post-analysis log text and as the fail reason when the repeatability spread
        /// is too large.
        /// </summary>
        internal const string STD_DEV_TOO_HIGH = "SD high";

        internal const string AIR_GAP_ISSUE = "Air Gap issue";
        #endregion

        #region Fields

        /// <summary>
        /// Each part holds the single DBController instance, and every measurement and verdict is
        /// written through it.
        /// </summary>
        protected DBController theDBController = DBController.GetUniqueInstance();

        protected int _batch;
        /// <summary>
        /// Starts true and is cleared by FireFailed; FirePartCompleted ANDs it into each reported
        /// success, so after one failure every later report says failed.
        /// </summary>
        protected bool _testStillOK = true;
        protected int _iteration;
        /// <summary>
        /// Counts GetWorkpackages calls. It is raised after DoGetWorkpackages returns, so
        /// subclasses see 0 on the first request and return null on every later one.
        /// </summary>
        protected int _noOfWPRequests;

        

        /// <summary>
        /// Reference to the production test session
        /// </summary>
        protected int _currentProductionTest;

        /// <summary>
        /// Taken from the static seed in the constructor, so parts are numbered in the order they
        /// are built; the events carry it to tell parts apart.
        /// </summary>
        internal int QueueNumber;

        internal static int QueueNumberSeed;

        protected static ViewFacade theViewController = ViewFacade.GetUniqueInstance();

        /// <summary>
        /// One static Calculate serves all parts, so repeatability state that is reset in one
        /// part's first iteration is shared with any other part that uses it.
        /// </summary>
        protected static Calculate theCalculate = new Calculate();
        #endregion

        /// <summary>
        /// The batch is the value written as batch in the database rows; InjectionPart passes 1,
        /// and RepeatabilityInjection overwrites it afterwards.
        /// </summary>
        protected ProductionTestPart(int currentProductionTest, int batch)
        {
            QueueNumber = QueueNumberSeed;
            QueueNumberSeed++;
            _currentProductionTest = currentProductionTest;
            _batch = batch;
        }

        internal abstract int BatchSize();
        /// <summary>
        /// True only when the part has completed and no failure was fired, so a part that is still
        /// running reports false even if nothing has failed yet.
        /// </summary>
        internal bool TestOK { get { return _testStillOK && Completed(); } }
        protected abstract WorkPackage[] DoGetWorkpackages();
        protected abstract void DoPerformAction(WorkPackage aWorkPackage);
        protected abstract string DoGetMinorTest();
        internal abstract string GetPartName();

        internal static event PartCompletedDelegate OnPartCompleted;
        /// <summary>
        /// Raised for each finished measurement; the success passed on is ANDed with the running
        /// pass flag, and BatchSize() gives the expected total.
        /// </summary>
        protected void FirePartCompleted(int currentIteration, string aValue, bool success, bool completed, string comment)
        {
            if (OnPartCompleted != null)
                OnPartCompleted(QueueNumber, GetPartName(), currentIteration, BatchSize(), aValue, _testStillOK & success, completed, comment);
        }

        internal static event FailedDelegate OnFailed;
        protected void FireFailed(string failReason, string comment)
        {
            // The part is marked failed and completed first, so TestOK turns false even when no
            // one listens.
            _testStillOK = false;
            _completed = true;
            if (OnFailed != null)
            {
                // The database row is only updated when OnFailed has a subscriber; the reason is
                // cut to 50 characters, so a 70 character exception message is stored as its first
                // 50.
                theDBController.UpdateProductionTestCase(_currentProductionTest,
                  DoGetMinorTest(),
                  _batch,
                  false,
                  failReason.Substring(0, Math.Min(50, failReason.Length)),
                  comment);
                OnFailed(failReason, comment);
            }
        }

        internal static event RepeatabilityValues OnRepeatabilityValues;
        protected void FireRepeatabilityValues(List<double> values)
        {
            if (OnRepeatabilityValues != null)
                OnRepeatabilityValues(values);
        }

        protected void SendGeneralProductionRI(string messageText)
        {
            GeneralProductionTestRI theRunInformation = new GeneralProductionTestRI();
            theRunInformation.Message = messageText;
            theViewController.DispatchRunInformation(theRunInformation);
        }

        #region Public methods
        /// <summary>
        /// Plain arithmetic mean; an empty array gives 0.0 / 0, which is NaN rather than an
        /// exception.
        /// </summary>
        protected double Mean(double[] values)
        {
            double sum = 0.0;
            foreach (double val in values)
                sum += val;
            return sum / values.Length;
        }

        internal WorkPackage[] GetWorkpackages()
        {
            WorkPackage[] result = DoGetWorkpackages();
            _noOfWPRequests++;
           
            // A null from the subclass, meaning nothing more to schedule, becomes an empty array,
            // so callers can iterate the result without a null check.
            if (result == null)
                return new WorkPackage[0];

            return result;
        }

        /// <summary>
        /// Any exception from the subclass ends the part: FireFailed records the exception message
        /// as reason and marks the part completed.
        /// </summary>
        internal void PerformAction(WorkPackage aWorkPackage)
        {
            try
            {
                DoPerformAction(aWorkPackage);
            }
            catch (Exception e)
            {
                FireFailed(e.Message, "Software exception");
            }
        }

        internal bool Completed()
        {
            return _completed;
        }
        #endregion
    }

    /// <summary>
    /// Runs a single optical check for either VIS or UV, so its batch size and iteration count are
    /// both 1.
    /// </summary>
    internal class OpticalTest : ProductionTestPart
    {
        protected const int NO_OF_ITERATIONS = 1;


        bool _vis;
        ProductionTestComposite _composite;
        public OpticalTest(int currentProductionTest, bool useVIS, ProductionTestComposite useComposite)
            : base(currentProductionTest, NO_OF_ITERATIONS)
        {
            _vis = useVIS;
            _composite = useComposite;
        }

        /// <summary>
        /// Values are converted to double before subtraction, so a reading below the offset becomes
        /// negative instead of wrapping: 3 with offset 5 gives -2.0.
        /// </summary>
        double[] AdjustForOffset(uint[] values, uint offset)
        {
            double[] result = new double[values.Length];

            for (int index = 0; index < values.Length; index++)
                result[index] = (double)values[index] - (double)offset;
            return result;
        }

        protected override string DoGetMinorTest()
        {
            return PRODUCTION_TEST_MINOR_StrayLight_Water;
        }


        internal override int BatchSize()
        {
            return NO_OF_ITERATIONS;
        }

        internal override string GetPartName()
        {
            if (_vis)
                return "Optical (VIS)";

            return "Optical (UV)";
        }

        protected override WorkPackage[] DoGetWorkpackages()
        {
            // Only the first request yields the work package; later ones return null, which the
            // base turns into an empty array.
            if (_noOfWPRequests > 0)
                return null;

            return new WorkPackage[] { new OpticalTestWP(_vis ? WavelengthNames.WavelengthVIS : WavelengthNames.WavelengthUV, _composite) };
        }


        protected override void DoPerformAction(WorkPackage aWorkPackage)
        {
            // Other work package types are ignored and leave the part unfinished.
            if (aWorkPackage is OpticalTestWP)
            {
                _iteration++;

                OpticalTestWP theOpticalTestWP = aWorkPackage as OpticalTestWP;

                aWorkPackage.Execute();

                // The detector offset of the run's wavelength, VIS or UV, is subtracted.
                uint offset = _vis ? Machine.GetUniqueInstance().measurementDevice.theDetector.OffsetVIS : Machine.GetUniqueInstance().measurementDevice.theDetector.OffsetUV;

                ADConverter theADConverter = Machine.GetUniqueInstance().theADConverter;

                double[] values = AdjustForOffset(theOpticalTestWP.WaterValues, offset);

                // The water readings are checked first as solvent blank and stored as the Water
                // case, with 1 passed for VIS and 2 for UV.
                bool SolventBlankOK = theCalculate.WaterValuesOK(values, _vis);
                theDBController.AddProductionTestCase(_currentProductionTest, PRODUCTION_TEST_MINOR_StrayLight_Water, NO_OF_ITERATIONS, _vis ? 1 : 2, Mean(values), SolventBlankOK, values);

                theDBController.UpdateProductionTestCasePostAnalysis(_currentProductionTest, PRODUCTION_TEST_MINOR_StrayLight_Water, NO_OF_ITERATIONS, _vis ? 1 : 2, SolventBlankOK, null, null);

                // The adjusted water readings are kept because values is reused for the sample
                // readings, and the comment needs both means.
                double[] waterValues = values;
                values = AdjustForOffset(theOpticalTestWP.Values, offset);

                bool StrayLightOK = theCalculate.StrayLightOK(values, _vis);
                theDBController.AddProductionTestCase(_currentProductionTest, _vis ? PRODUCTION_TEST_MINOR_StrayLight_AmidoBlack : PRODUCTION_TEST_MINOR_StrayLight_NO2, NO_OF_ITERATIONS, 1, Mean(values), StrayLightOK, values);

                // Example: a water mean of 800.0 and a sample mean of 20.0 give "800.0-20.0
                // (2.5%)"; the percent is the sample mean relative to the water mean.
                string comment = string.Format("{0:F1}-{1:F1} ({2:F1}%)", Mean(waterValues), Mean(values), 100.0 * Mean(values) / (Mean(waterValues)));
                theDBController.UpdateProductionTestCasePostAnalysis(_currentProductionTest, _vis ? PRODUCTION_TEST_MINOR_StrayLight_AmidoBlack : PRODUCTION_TEST_MINOR_StrayLight_NO2, NO_OF_ITERATIONS, 1, StrayLightOK,
                  null, comment);

                // Reported before FireFailed, so the event still sees the pass flag from before
                // this failure; success is false here anyway when either check failed.
                FirePartCompleted(_iteration, comment, StrayLightOK & SolventBlankOK, true, comment);
                if (StrayLightOK & SolventBlankOK)
                {
                    if (_vis)
                        LogMaster.AddToLog(LogMaster.Filter_ProductionTest, "StrayLight VIS OK");
                    else
                        LogMaster.AddToLog(LogMaster.Filter_ProductionTest, "StrayLight UV OK");
                }
                else
                {
                    // Both failure texts are joined when both checks fail.
                    String reason = StrayLightOK ? "" : "Stray light failed.";
                    if (!SolventBlankOK)
                        reason += "Solvent blank failed";
                    FireFailed(reason, comment);
                    if (_vis)
                        LogMaster.AddToLog(LogMaster.Filter_ProductionTest, "StrayLight VIS FAILED");
                    else
                        LogMaster.AddToLog(LogMaster.Filter_ProductionTest, "StrayLight UV FAILED");
                }
                // Completed is set whether the checks passed or failed.
                _completed = true;
            }

        }
    }

    internal abstract class InjectionPart : ProductionTestPart
    {
        protected InjectionPart(int currentProductionTest)
            : base(currentProductionTest, 1)
        {
        }

        protected WorkPackage CreateNO2H2OInjection(bool useNO2, Sample aSample, uint sampleVolume, Sample aReagentReplacement, uint reagentReplacementVolume, byte priority)
        {
            // Shorthand that uses a command delay of 96.
            return CreateNO2H2OInjection(useNO2, aSample, sampleVolume, aReagentReplacement, reagentReplacementVolume, priority, 96);
        }
        /// <summary>
        /// Builds one injection of sample plus a replacement liquid for the reagent, with the given
        /// volumes and priority; useNO2 sets the work package's NO2Repeatability flag.
        /// </summary>
        protected WorkPackage CreateNO2H2OInjection(bool useNO2, Sample aSample, uint sampleVolume, Sample aReagentReplacement, uint reagentReplacementVolume, byte priority, uint delay)
        {
            RepeatabilityInjectionWP theWorkpackage = new RepeatabilityInjectionWP(delay);
            theWorkpackage.NO2Repeatability = useNO2;
            theWorkpackage.theSample = aSample;
            theWorkpackage.SampleVolume = sampleVolume;
            theWorkpackage.theH2O = aReagentReplacement;
            theWorkpackage.H2OVolume = reagentReplacementVolume;
            theWorkpackage.Priority = priority;
            return theWorkpackage;
        }
    }

    /// <summary>
    /// Twenty injections per repeatability run; the default volumes 5 + 145 add up to 150.
    /// </summary>
    internal abstract class RepeatabilityInjection : InjectionPart
    {
        protected const int NO_OF_ITERATIONS = 20;

        protected bool _vis;
        protected ProductionTestComposite _sample;
        protected ProductionTestComposite _reagent;

        protected uint _sampleVolume = 5;       // sample ul volume
        protected uint _reagentVolume = 145;    // reagent ul volume

        protected RepeatabilityInjection(int currentProductionTest, int batch, bool useVIS, ProductionTestComposite useSample, ProductionTestComposite useReagent)
            : base(currentProductionTest)
        {
            // Overwrites the batch of 1 that InjectionPart passed to the base constructor.
            _batch = batch;
            _vis = useVIS;
            _sample = useSample;
            _reagent = useReagent;
        }

        internal override int BatchSize()
        {
            return NO_OF_ITERATIONS;
        }

    }

    /// <summary>
    /// Runs the repeatability test from a set of vials with the small or normal volume named in its
    /// minor test; water is passed as reagent and no sample composite is given.
    /// </summary>
    internal class RepeatabilityInjectionWithVials : RepeatabilityInjection
    {
        const uint VOLUME_SMALL = 2;
        const uint VOLUME_NORMAL = 5;

        bool _smallVolume;
        Sample[] _vials;
        int _vialsUsedCount;

        List<double> values;

        /// <summary>
        /// Allowed air gap retries: the part fails once executions exceed accepted iterations by
        /// this many.
        /// </summary>
        internal const int NR_OF_RETRIES = 5;
        /// <summary>
        /// Stays -1 until the first iteration, then counts executed injections, including failed
        /// ones.
        /// </summary>
        internal int actualTries = -1;

        internal RepeatabilityInjectionWithVials(int currentProductionTest, int batch, bool useVIS, bool smallVolume, ProductionTestComposite useWater, Sample[] useVials, int vialsUsedCount)
            : base(currentProductionTest, batch, useVIS, null, useWater)
        {
            _smallVolume = smallVolume;
            _vials = useVials;
            _vialsUsedCount = vialsUsedCount;
        }

        protected override string DoGetMinorTest()
        {
            if (_smallVolume)
                return PRODUCTION_TEST_MINOR_Repeatability_NO202;
            return PRODUCTION_TEST_MINOR_Repeatability_NO205;
        }

        internal override string GetPartName()
        {
            if (_smallVolume)
                return PRODUCTION_TEST_MINOR_Repeatability_NO202;
            return PRODUCTION_TEST_MINOR_Repeatability_NO205;
        }

        protected override WorkPackage[] DoGetWorkpackages()
        {
            if (_noOfWPRequests > 0)
                return null;

            // The delay comes from the view settings and applies to every injection in this batch.
            uint commandDelay = theViewController.GetGlucoseDelay();

            List<WorkPackage> theResult = new List<WorkPackage>();

            string message;

            // Built from index 19 down to 0, with vials cycled by index modulo the used count:
            // with 3 vials, index 19 takes vial 1 and index 0 takes vial 0. A count of 0 throws
            // DivideByZeroException.
            for (int index = NO_OF_ITERATIONS - 1; index >= 0; index--)
            {
                Sample aGlucoseSample;
                lock (_vials)
                {
                    aGlucoseSample = _vials[index % _vialsUsedCount];
                }
                if (_smallVolume)
                {
                    // The sample and water volumes always add up to 150: 2 + 148 for small and 5 +
                    // 145 for normal.
                    theResult.Add(CreateNO2H2OInjection(false, aGlucoseSample, VOLUME_SMALL, _reagent, _smallVolume ? 150 - VOLUME_SMALL : 150 - VOLUME_NORMAL, (byte)(255 - index - PRIORITY_DELTA), commandDelay));
                }
                else
                {
                    theResult.Add(CreateNO2H2OInjection(false, aGlucoseSample, VOLUME_NORMAL, _reagent, _smallVolume ? 150 - VOLUME_SMALL : 150 - VOLUME_NORMAL, (byte)(255 - index - PRIORITY_DELTA), commandDelay));
                }
            }

            if (_smallVolume)
                message = string.Format("Repeatability with vials scheduled 0.2 ul ({0} parts)", NO_OF_ITERATIONS);
            else
                message = string.Format("Repeatability with vials scheduled 0.5 ul ({0} parts)", NO_OF_ITERATIONS);

            // The schedule is announced both as run information and in the production test log.
            SendGeneralProductionRI(message);
            LogMaster.AddToLog(LogMaster.Filter_ProductionTest, message);

            if (_sample != null && _reagent != null)
            {
                const int iterations = NO_OF_ITERATIONS + 5;
                for (int iteration = iterations; iteration > 0; iteration--)
                {
                    RepeatabilityInjectionWP theWorkpackage = new RepeatabilityInjectionWP(commandDelay);
                    theWorkpackage.theSample = _sample;
                    theWorkpackage.SampleVolume = _sampleVolume;
                    theWorkpackage.theH2O = _reagent;
                    theWorkpackage.H2OVolume = _reagentVolume;
                    theWorkpackage.Priority = 7257;
                    theResult.Add(theWorkpackage);
                }
            }

            return theResult.ToArray();
        }

        protected override void DoPerformAction(WorkPackage aWorkPackage)
        {
            if (aWorkPackage is RepeatabilityInjectionWP)
            {
                _iteration++;

                // The shared calculation is reset whenever iteration 1 starts, also when a retry
                // brings the count back to 1, but actualTries is only started once.
                if (_iteration == 1)
                {
                    theCalculate.ResetRepeatabilityTest();
                    if (actualTries < 0)
                        actualTries = 0;
                }

                RepeatabilityInjectionWP theWorkpackage = aWorkPackage as RepeatabilityInjectionWP;
                double curRepeatability;
                bool repeatableOK;
                string comment;

                try
                {
                    // actualTries counts every execution, failed ones too, while _iteration counts
                    // only accepted ones.
                    actualTries++;
                    theWorkpackage.Execute();
                }
                catch (AirGapIssueException e)
                {
                    // When air gap issues are processed, the injection is not measured. Below 5
                    // retries the iteration number is taken back, so the next work package reuses
                    // it: at iteration 4 with actualTries 4, 4 - 4 = 0 < 5, so _iteration returns
                    // to 3. At 5 retries the part fails and reports completed. Otherwise the
                    // exception is ignored and this work package's values are still used.
                    if (theViewController.GetProcessAirGapIssues())
                    {
                        if (actualTries - _iteration < NR_OF_RETRIES)
                            _iteration--;
                        else
                        {
                            this.FireFailed(e.Message, e.Message);
                            this.FirePartCompleted(actualTries, e.Message, false, true, e.Message);
                        }

                        return;
                    }
                }

                theCalculate.AddRepeatabilityMeasurement(theWorkpackage.CompensatedValues);

                // Interim verdict from the measurements so far; curRepeatability receives the
                // current spread that the comment shows as a percent.
                repeatableOK = !theCalculate.RepeatabilityLookingBad(_smallVolume ? Calculate.repeatabilityTest.smallSample : Calculate.repeatabilityTest.normalSample, NO_OF_ITERATIONS, out curRepeatability);
                theDBController.AddProductionTestCase(_currentProductionTest, _smallVolume ? PRODUCTION_TEST_MINOR_Repeatability_NO202 : PRODUCTION_TEST_MINOR_Repeatability_NO205,
                  _batch, _iteration, Mean(theWorkpackage.CompensatedValues), repeatableOK,
                  theWorkpackage.CompensatedValues,
                  theWorkpackage.WaterLevel, theWorkpackage.Offset);

                comment = string.Format("{0:F1} ({1:F2}%)", Mean(theWorkpackage.CompensatedValues), curRepeatability);

                // All measurements so far are passed on to OnRepeatabilityValues listeners.
                values = theCalculate.GetValues();
                FireRepeatabilityValues(values);

                // Only the 20th accepted iteration gives the final verdict, stores the
                // post-analysis row and completes the part; earlier iterations report progress
                // with a ">=" spread.
                if (_iteration == NO_OF_ITERATIONS)
                {
                    repeatableOK = theCalculate.RepeatabilityOK(_smallVolume ? Calculate.repeatabilityTest.smallSample : Calculate.repeatabilityTest.normalSample);

                    string log = null;
                    if (repeatableOK == false)
                        log = STD_DEV_TOO_HIGH;

                    theDBController.UpdateProductionTestCasePostAnalysis(_currentProductionTest, _smallVolume ? PRODUCTION_TEST_MINOR_Repeatability_NO202 : PRODUCTION_TEST_MINOR_Repeatability_NO205, _batch, repeatableOK, log, comment);
                    FirePartCompleted(_iteration, comment, repeatableOK, true, comment);
                    _completed = true;
                }
                else
                {
                    FirePartCompleted(_iteration, string.Format("{0:F1} (>={1:F2}%)", Mean(theWorkpackage.CompensatedValues), curRepeatability), repeatableOK, false, comment);
                }
                // A bad interim or final verdict fails the part at once, which also marks it
                // completed.
                if (!repeatableOK)
                    FireFailed(STD_DEV_TOO_HIGH, comment);
            }
        }
    }
}
