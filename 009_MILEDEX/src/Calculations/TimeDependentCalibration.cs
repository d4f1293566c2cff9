/*
 * Calibrates one reagent measurement from time-stamped readings in three stages: a blank
 * injection, two calibrator injections, then samples. Each injection keeps only the readings
 * inside a fixed time window and fits them with PolynomialFit. The calibrator and sample fits use
 * the blank coefficients as blank levels, so a blank must be fitted first. The optimum response of
 * each calibrator fit is checked against reagent and calibrator limits and against earlier
 * calibrations. Two accepted responses form a pair whose mean scales every sample response into a
 * concentration. Shared flags act as a state machine across calls: they record which blank or
 * calibrator injection is still needed, which slot the next response fills, and when repeated
 * failures stop further requests.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MILEDEX.Calculations;
using MILEDEX.CoreLibrary;
using MILEDEX.CannulaStop;
using MILEDEX.ViewLibrary.Enumerations;
using MILEDEX.SeriesBase;
using MILEDEX.Common;
namespace MILEDEX.Calculations
{
    /// <summary>
    /// The validity, request and slope-ratio fields below keep their values across every call on
    /// one instance. They change only in the ways shown in the injection methods, so the order of
    /// blank, calibrator and sample calls decides the outcome.
    /// </summary>
    class TimeDependentCalibration : Calibration
    {
        /// <summary>
        /// Time units per AD step: the window in CalculateNrOfPointsFromTime spans paramNrOfADs
        /// times this many units after the first reading, e.g. 29 * 1000 = 29000.
        /// </summary>
        const int intFactor = 1000;
        /// <summary>
        /// Largest relative gap allowed between a new calibration factor and the mean of recent
        /// earlier factors, checked in NewCalibDeviatesTooMuch; 0.2 means 20 percent either way.
        /// </summary>
        public const double NEW_CALIBRATION_DEVIATION_LIMIT = 0.2;
        /// <summary>
        /// Upper limit for the coefficient of variation of the two calibrator responses of a pair;
        /// CalibrationInjectionDeviatesTooMuch computes that value.
        /// </summary>
        public const double CALIBRATION_INJECTION_DEVIATION_LIMIT = 0.0505;
        /// <summary>
        /// An earlier calibration takes part in the history comparison only if its timestamp plus
        /// this many hours is later than this calibration's timestamp.
        /// </summary>
        public const int CALIBRATION_COMPARE_TIME_FOR_MEAN = 24;		// hours
        /// <summary>
        /// At most this many qualifying earlier factors, taken from the end of the list, are
        /// averaged in NewCalibDeviatesTooMuch.
        /// </summary>
        public const int NO_OF_CALIBRATIONS_FOR_MEDIAN = 5;			// No of calibration used to calculate median
        public const double DEVIATION_LIMIT_FOR_MEDIAN = 0.1;			// maximum deviation from calibration median
        public const double DEVIATION_LIMIT_FOR_ORIGO = double.MaxValue;

        /// <summary>
        /// Set when a blank is approved. It is cleared when a calibrator fails the time-zero offset
        /// check, or when repeated blanks fail with none approved. While it is false,
        /// DoNeedAnotherCalibrationInjection requests no calibrator.
        /// </summary>
        private bool BlankIsValid = false;
        /// <summary>
        /// Once the first calibrator response is accepted this stays true, and every later
        /// calibrator fit, including retries of the first slot, goes into Calib2PolFit.
        /// </summary>
        private bool Calib1IsValid = false;
        /// <summary>
        /// Set only when a second response completes an accepted pair; IsValid reports it, and it
        /// means both slots of CalibrationOptimum hold real responses.
        /// </summary>
        private bool Calib2IsValid = false;

        /// <summary>
        /// Holds the latest blank fit; its coefficients are handed to calibrator and sample fits as
        /// blank levels, and its optima feed the blank slope checks.
        /// </summary>
        private PolynomialFit blankPolFit = new PolynomialFit();
        /// <summary>
        /// Receives calibrator fits until the first response is accepted; Calib2PolFit receives all
        /// later ones.
        /// </summary>
        private PolynomialFit Calib1PolFit = new PolynomialFit();
        private PolynomialFit Calib2PolFit = new PolynomialFit();

        /// <summary>
        /// Request flags behind DoNeedAnotherBlankInjection and DoNeedAnotherCalibrationInjection.
        /// NeedAnotherCalibInj1 also decides the role of the next accepted calibrator response:
        /// when true it fills slot 0, when false it is paired with slot 0.
        /// </summary>
        private bool NeedAnotherBlank = true;
        private bool NeedAnotherCalibInj1 = true;
        private bool NeedAnotherCalibInj2 = true;

        /// <summary>
        /// Max/min slope ratios of the first and second accepted calibrator fits; mmrcCalib is
        /// their mean and is passed to every sample's ErrorSumsOK.
        /// </summary>
        private double mmrc1 = 0.0;
        private double mmrc2 = 0.0;
        private double mmrcCalib = 0.0;

        /// <summary>
        /// Sets both the time window (29 * intFactor) and the x range 0 to 29 searched for optima
        /// and for stationary points in MinMaxInInterval.
        /// </summary>
        private const int NrOfADs = 29;

        /// <summary>
        /// Ceiling for the slope-ratio test between the two calibrator injections of a pair.
        /// </summary>
        private const double MMRC_LEVEL = 0.5;

        /// <summary>
        /// Stated concentration of this reagent's analyte in the calibrator; it scales the response
        /// limits and turns sample responses into concentrations.
        /// </summary>
        private double CalibratorConcentration = 1.0;

        /// <summary>
        /// Receives both calibrator responses, in slot order, once a pair is accepted.
        /// </summary>
        private SingleCalibration CalibrationResults = null;

        /// <summary>
        /// Direction of the optimum search. With SearchMin every calibrator and sample optimum is
        /// negated before it is used.
        /// </summary>
        private OptimumEnum optimum = OptimumEnum.SearchEnd;

        /// <summary>
        /// Chooses the search direction from the reagent type and seeds both calibrator slots. It
        /// also takes the calibrator concentration from the analyte entry whose code matches the
        /// reagent's analyte. If no entry matches, the constructor throws, so an instance always
        /// has a calibrator concentration.
        /// </summary>
        public TimeDependentCalibration(MILEDEX.CoreLibrary.Reagent aReagent, MILEDEX.CannulaStop.Calibrator aCalibrator, MILEDEX.CoreLibrary.LinearityInterval aLinearityInterval) :
            base(aReagent, aCalibrator, aLinearityInterval)
        {
            CalibrationResults = new SingleCalibration();

            // Both slots start as NaN, so the sample concentration formula yields NaN while either
            // response is still missing.
            CalibrationOptimum = new double[2] { Double.NaN, Double.NaN };

            // UseExtremeMax selects SearchMax and anything else selects SearchMin, so the
            // SearchEnd default never survives construction.
            optimum = (aReagent.theReagentType.UseExtremeMax ? OptimumEnum.SearchMax : OptimumEnum.SearchMin);

            if (optimum == OptimumEnum.SearchMax)
            {
                MILEDEX.Common.LogMaster.AddToLog((ulong)Common.LogMaster.Filter_Calibration, "Searching for maximum");
            }
            else if (optimum == OptimumEnum.SearchMin)
            {
                MILEDEX.Common.LogMaster.AddToLog((ulong)Common.LogMaster.Filter_Calibration, "Searching for minimum");
            }

            // The first entry with a matching code wins and returns at once; later duplicates are
            // ignored.
            foreach (MILEDEX.CoreLibrary.AnalyteConcentration theAnalyteConcentration in theCalibrator.theCalibratorType.AnalyteConcentrations)
            {
                if (theAnalyteConcentration.theAnalyte.Code == theReagent.theReagentType.theAnalyte.Code)
                {
                    CalibratorConcentration = theAnalyteConcentration.Concentration;
                    StringBuilder theString = new StringBuilder();
                    theString.Append(string.Format("Calibrator concentration for {1} is {0,6:f3}\n", CalibratorConcentration, theReagent.theReagentType.theAnalyte.Code));
                    MILEDEX.Common.LogMaster.AddToLog((ulong)Common.LogMaster.Filter_Extended, theString.ToString());
                    return;
                }
            }
            // Reached only when no concentration entry matched the analyte code.
            throw (new Exception("Calibrator Concentration not found"));
        }

        /// <summary>
        /// Returns how many leading readings lie within paramNrOfADs * intFactor time units of the
        /// first reading: the index of the first reading beyond that window, or the full length if
        /// none is beyond it. Example: times 0, 1000, ..., 30000 with 29 give a limit of 29000; the
        /// first gap above it is 30000 at index 30, so 30 readings (indices 0 to 29) are used. An
        /// empty array throws on timeValues[0]; otherwise the result is at least 1.
        /// </summary>
        public uint CalculateNrOfPointsFromTime(uint[] timeValues, int paramNrOfADs)
        {
            uint theFirstTimeValue = timeValues[0];

            for (uint n = 1; n < (uint)timeValues.Length; n++)
            {
                // The subtraction is unsigned, so a time earlier than the first one wraps to a
                // very large value and ends the window at that index.
                if ((timeValues[n] - theFirstTimeValue) > (paramNrOfADs * intFactor))
                {
                    return n;
                }
            }
            return (uint)timeValues.Length;
        }

        /// <summary>
        /// Handles a blank whose coefficients were computed elsewhere. It loads them into the blank
        /// fit, searches the fit's optima over 0 to NrOfADs, and applies the same error-sum,
        /// initial absorbance and slope checks as the raw-data overload. Here the absorbance and
        /// slope checks run even when the error-sum check failed, so one of them can replace the
        /// error-sum status.
        /// </summary>
        protected override void DoAddBlankInjectionCalculated(bool approved, double coeffA, double coeffB, double coeffC, double coeffD, double Res2Sum)
        {
            blankPolFit.theCoefficients.A = coeffA;
            blankPolFit.theCoefficients.B = coeffB;
            blankPolFit.theCoefficients.C = coeffC;
            blankPolFit.theCoefficients.D = coeffD;
            string aBlank = "aBlank";
            // A placeholder string stands in for readings. It only advances
            // BlankInjectionResults.Count, which numbers the log line and drives the retry rule at
            // the end.
            BlankInjectionResults.Add(aBlank);

            StringBuilder theString=new StringBuilder();
            blankPolFit.Res2Sum = Res2Sum;
            // Fills blankPolFit.optima: optima[0] is tested against the maximum slope and
            // optima[1] against the minimum slope below.
            blankPolFit.FindOptimum(0.0, (double)NrOfADs, optimum);
            CalibrationStatus = blankPolFit.ErrorSumsOK(0.0);

            MILEDEX.CoreLibrary.ReagentType theReagentType = theReagent.theReagentType;
            // The checks are chained, so only the first failure is recorded: initial absorbance
            // (coefficient A) outside its interval first, then slope above the maximum, then slope
            // below the minimum. A value equal to a bound passes.
            if ((coeffA < theReagentType.GetInitialAbsorbanceBlankMin(theLinearityInterval)) ||
               (coeffA > theReagentType.GetInitialAbsorbanceBlankMax(theLinearityInterval)))
            {
                // A formatting error is caught and replaced by a fixed log line, so the status
                // below is still set.
                try
                {
                    theString.Append(String.Format("{3}: Initial blank absorbance {0,6:f3} is outside approved interval {1,6:f3} - {2,6:f3}\n",
                        coeffA,
                        theReagentType.GetInitialAbsorbanceBlankMin(theLinearityInterval),
                        theReagentType.GetInitialAbsorbanceBlankMax(theLinearityInterval), theReagent.theReagentType.theAnalyte.Code));
                }
                catch
                {
                    MILEDEX.Common.LogMaster.AddToLog((ulong)Common.LogMaster.Filter_Calibration, "Initial blank absorbance problem"); ;
                }

                if (coeffA < theReagentType.GetInitialAbsorbanceBlankMin(theLinearityInterval))
                {
                    CalibrationStatus = CalibrationOutcome.InitialBlankAbsorbanceTooBelow;
                }
                else
                {
                    CalibrationStatus = CalibrationOutcome.InitialBlankAbsorbanceTooAbove;
                }
            }
            else if (blankPolFit.optima[0] > theReagentType.GetBlankSlopeMax(theLinearityInterval))
            {
                try
                {
                    theString.Append(string.Format("{2}: Blank slope {0,6:f3} is above approved level {1,6:f3}. \n", blankPolFit.optima[0], theReagentType.GetBlankSlopeMax(theLinearityInterval), theReagent.theReagentType.theAnalyte.Code));
                }
                catch
                {
                    MILEDEX.Common.LogMaster.AddToLog((ulong)Common.LogMaster.Filter_Calibration, "Blank slope problems");
                }

                CalibrationStatus = CalibrationOutcome.BlankSlopeTooAbove;
            }
            else if (blankPolFit.optima[1] < theReagentType.GetBlankSlopeMin(theLinearityInterval))
            {
                try
                {
                    theString.Append(string.Format("{2}: Blank slope {0,6:f3} is below approved level {1,6:f3}. \n", blankPolFit.optima[1], theReagentType.GetBlankSlopeMin(theLinearityInterval), theReagent.theReagentType.theAnalyte.Code));
                }
                catch
                {
                    MILEDEX.Common.LogMaster.AddToLog((ulong)Common.LogMaster.Filter_Calibration, "Blank slope problems");
                }

                CalibrationStatus = CalibrationOutcome.BlankSlopeTooBelow;
            }
            // An approved blank stops further blank requests and lets
            // DoNeedAnotherCalibrationInjection ask for calibrators.
            if (CalibrationStatus == CalibrationOutcome.Approved)
            {
                NeedAnotherBlank = false;
                BlankIsValid = true;
                approved = true;
                try
                {
                    theString.Append(string.Format("{0} blank injection no {1} approved\n", theReagent.theReagentType.theAnalyte.Code, BlankInjectionResults.Count));
                }
                catch
                {
                    MILEDEX.Common.LogMaster.AddToLog((ulong)Common.LogMaster.Filter_Calibration, "Blank injection approved problem");
                }

            }
            else
            {
                approved = false;
                try
                {
                    theString.Append(string.Format("{0} blank injection no {1} NOT approved\n", theReagent.theReagentType.theAnalyte.Code, BlankInjectionResults.Count));
                }
                catch
                {
                    MILEDEX.Common.LogMaster.AddToLog((ulong)Common.LogMaster.Filter_Calibration, "Blank injection not approved problem");
                }
            }
            MILEDEX.Common.LogMaster.AddToLog((ulong)Common.LogMaster.Filter_Extended, theString.ToString());

            // Retry rule: after a failed blank, another is requested while only one blank has been
            // recorded. Example: blank 1 fails at count 1, so another is requested; blank 2 fails
            // at count 2, so blank requests stop and BlankIsValid turns false. If NeedAnotherBlank
            // was already false, for instance after an approved blank, validity is left as it was.
            if (CalibrationStatus != CalibrationOutcome.Approved)
            {
                if (BlankInjectionResults.Count > 1)
                {
                    if (NeedAnotherBlank)
                    {
                        BlankIsValid = false;
                    }
                    NeedAnotherBlank = false;
                }
            }
        }

        /// <summary>
        /// Handles a blank from raw readings. It trims them to the time window, fits the blank
        /// polynomial, stores the kept readings and hands the coefficients and residual sum back
        /// through the out parameters. The absorbance and slope checks run only when the error-sum
        /// check approved the fit.
        /// </summary>
        protected override void DoAddBlankInjection(double[] values, uint[] timeValues, out bool approved, out double coeffA, out double coeffB, out double coeffC, out double coeffD, out double Res2Sum)
        {
            uint NrOfValuesUsed = NrOfADs;
 
            // The reading list is built only when the extended filter is active, so no string work
            // is done otherwise.
            if (MILEDEX.Common.LogMaster.FilterIsActive((ulong)MILEDEX.Common.LogMaster.Filter_Extended))
            {
                StringBuilder theValuesString = new StringBuilder();
                theValuesString.Append("Blank for " + theReagent.theReagentType.theAnalyte.Code + " (" + values.Length.ToString() + " values):\r\n");
                for (int n = values.GetLowerBound(0); n <= values.GetUpperBound(0); n++)
                {
                    theValuesString.Append(values[n].ToString());
                    theValuesString.Append("\r\n");
                }
                MILEDEX.Common.LogMaster.AddToLog((ulong)Common.LogMaster.Filter_Extended, theValuesString.ToString());
            }
 
            // Check how many values were taken within time limit.
            NrOfValuesUsed = CalculateNrOfPointsFromTime(timeValues, NrOfADs);
            // The readings copied below are the first NrOfValuesUsed entries; values must hold at
            // least that many, or the copy throws.
            MILEDEX.Common.LogMaster.AddToLog((ulong)Common.LogMaster.Filter_Extended, String.Format("Last {0} values used", NrOfValuesUsed.ToString()));

            // Create a new array with the measured values used.
            double[] timeCorrectedValues = new double[NrOfValuesUsed];
            for (int n = 0; n < NrOfValuesUsed; n++)
            {
                timeCorrectedValues[n] = values[n];
            }
            // Pass the array to the FindOptimum function.
            blankPolFit.FindOptimum(timeCorrectedValues, timeValues, 0, NrOfValuesUsed - 1, optimum);

            // The trimmed readings, not the full array, are stored, and storing them advances the
            // count used by the retry rule.
            BlankInjectionValues theBlankInjectionValues = new BlankInjectionValues();
            theBlankInjectionValues.Values = timeCorrectedValues;
            BlankInjectionResults.Add(theBlankInjectionValues);

            StringBuilder theString = new StringBuilder();

            coeffA = blankPolFit.theCoefficients.A;
            coeffB = blankPolFit.theCoefficients.B;
            coeffC = blankPolFit.theCoefficients.C;
            coeffD = blankPolFit.theCoefficients.D;

            Res2Sum = blankPolFit.Res2Sum;
            // Fit quality sets the starting status; the absorbance and slope checks below can only
            // turn an approved status into a failure.
            CalibrationStatus = blankPolFit.ErrorSumsOK(0.0, theReagent.theReagentType.theAnalyte.Code + " Blank");
            if (CalibrationStatus == CalibrationOutcome.Approved)
            {
                MILEDEX.CoreLibrary.ReagentType theReagentType = theReagent.theReagentType;
                // Same chained order as the precomputed path: absorbance first, then the maximum
                // slope via optima[0], then the minimum slope via optima[1].
                if ((coeffA < theReagentType.GetInitialAbsorbanceBlankMin(theLinearityInterval)) ||
                    (coeffA > theReagentType.GetInitialAbsorbanceBlankMax(theLinearityInterval)))
                {
                    theString.Append(String.Format("{3}: Initial blank absorbance {0,6:f3} is outside approved interval {1,6:f3} - {2,6:f3}\n",
                        coeffA,
                        theReagentType.GetInitialAbsorbanceBlankMin(theLinearityInterval),
                        theReagentType.GetInitialAbsorbanceBlankMax(theLinearityInterval), theReagent.theReagentType.theAnalyte.Code));
                    if (coeffA < theReagentType.GetInitialAbsorbanceBlankMin(theLinearityInterval))
                    {
                        CalibrationStatus = CalibrationOutcome.InitialBlankAbsorbanceTooBelow;
                    }
                    else
                    {
                        CalibrationStatus = CalibrationOutcome.InitialBlankAbsorbanceTooAbove;
                    }
                }
                else if (blankPolFit.optima[0] > theReagentType.GetBlankSlopeMax(theLinearityInterval))
                {
                    try
                    {
                        theString.Append(string.Format("{2}: Blank slope {0,6:f3} is above approved level {1,6:f3}. \n", blankPolFit.optima[0], theReagentType.GetBlankSlopeMax(theLinearityInterval), theReagent.theReagentType.theAnalyte.Code));
                    }
                    catch
                    {
                        MILEDEX.Common.LogMaster.AddToLog((ulong)Common.LogMaster.Filter_Calibration, "Blank slope problems");
                    }

                    CalibrationStatus = CalibrationOutcome.BlankSlopeTooAbove;
                }
                else if (blankPolFit.optima[1] < theReagentType.GetBlankSlopeMin(theLinearityInterval))
                {
                    try
                    {
                        theString.Append(string.Format("{2}: Blank slope {0,6:f3} is below approved level {1,6:f3}. \n", blankPolFit.optima[1], theReagentType.GetBlankSlopeMin(theLinearityInterval), theReagent.theReagentType.theAnalyte.Code));
                    }
                    catch
                    {
                        MILEDEX.Common.LogMaster.AddToLog((ulong)Common.LogMaster.Filter_Calibration, "Blank slope problems");
                    }

                    CalibrationStatus = CalibrationOutcome.BlankSlopeTooBelow;
                }
            }
            // The outcome is reported both through the approved out parameter and through
            // CalibrationStatus.
            if (CalibrationStatus == CalibrationOutcome.Approved)
            {
                NeedAnotherBlank = false;
                BlankIsValid = true;
                theString.Append(string.Format("{0} blank injection no {1} approved\n", theReagent.theReagentType.theAnalyte.Code, BlankInjectionResults.Count));

                approved = true;
            }
            else
            {
                theString.Append(string.Format("{0} blank injection no {1} NOT approved\n", theReagent.theReagentType.theAnalyte.Code, BlankInjectionResults.Count));

                approved = false;
            }
            MILEDEX.Common.LogMaster.AddToLog((ulong)Common.LogMaster.Filter_Extended, theString.ToString());

            // Same two-blank retry rule as the precomputed path.
            if (CalibrationStatus != CalibrationOutcome.Approved)
            {
                if (BlankInjectionResults.Count > 1)
                {
                    if (NeedAnotherBlank)
                    {
                        BlankIsValid = false;
                    }
                    NeedAnotherBlank = false;
                }
            }
        }

        /// <summary>
        /// Only the time-stamped overload is supported; this one always throws.
        /// </summary>
        protected override void DoAddBlankInjection(double[] values)
        {
            throw (new ApplicationException("Use other function with timeValues"));
        }

        protected double Median(List<double> theValues)
        {
            theValues.Sort();
            if ((theValues.Count % 2) == 0)
            {
                double Value1 = theValues[theValues.Count / 2];
                double Value2 = theValues[(theValues.Count / 2) - 1];
                return (Value1 + Value2) / 2.0;
            }
            else
            {
                return theValues[theValues.Count / 2];
            }
        }

        /// <summary>
        /// Counts earlier calibrations for the log text: entries from index 1 on that have a
        /// positive calibrationOrder, report IsValid and share this linearity interval. Every entry
        /// read must be a TimeDependentCalibration, or the cast throws. The list is locked while it
        /// is read.
        /// </summary>
        protected int ValidCalibrations()
        {
            int nrOfCalibs = 0;
            lock (this.theReagent.theCalibrations)
            {
                for (int i = 1; i < this.theReagent.theCalibrations.Count; i++)
                {
                    TimeDependentCalibration theCalibration = (TimeDependentCalibration)this.theReagent.theCalibrations[i];
                    if ((theCalibration.calibrationOrder > 0) &&
                        (theCalibration.IsValid()) &&
                        theCalibration.theLinearityInterval.Equals(this.theLinearityInterval))
                    {
                        nrOfCalibs++;
                    }
                }
            }
            return nrOfCalibs;
        }

        /// <summary>
        /// Compares a new factor with the mean of recent earlier factors and returns true when the
        /// relative gap exceeds NEW_CALIBRATION_DEVIATION_LIMIT. oldMean returns that mean, or 0
        /// when nothing qualified. Example: qualifying factors 1.0, 1.1, 0.9, 1.0, 1.0, 1.2 keep
        /// the last five, whose mean is 1.04; a new 1.3 gives 0.26 / 1.04 = 0.25, above 0.2, so the
        /// result is true.
        /// </summary>
        protected bool NewCalibDeviatesTooMuch(double aMean, out double oldMean)
        {
            List<double> MeanList = new List<double>();

            lock (this.theReagent.theCalibrations)
            {
                for (int i = 1; i < this.theReagent.theCalibrations.Count; i++)
                {
                    TimeDependentCalibration theCalibration = (TimeDependentCalibration)this.theReagent.theCalibrations[i];
                    if ((theCalibration.calibrationOrder > 0) &&
                        (theCalibration.Valid()) &&
                        theCalibration.theLinearityInterval.Equals(this.theLinearityInterval))
                    {
                        // Only calibrations less than CALIBRATION_COMPARE_TIME_FOR_MEAN hours
                        // older than this one qualify; any with a later timestamp also pass this
                        // test.
                        if (theCalibration.timestamp.AddHours(CALIBRATION_COMPARE_TIME_FOR_MEAN).CompareTo(this.timestamp) > 0)
                        {
                            MeanList.Add(theCalibration.CalibrationFactor);
                        }
                    }
                }
            }
            oldMean = 0.0;
            if (MeanList.Count > 0)
            {
                // Start index that keeps the last NO_OF_CALIBRATIONS_FOR_MEDIAN entries in list
                // order. It is clamped to 0 when fewer exist: 3 entries give -2, clamped to 0, so
                // all 3 are averaged.
                int NofCalibrationsForMedian = MeanList.Count - NO_OF_CALIBRATIONS_FOR_MEDIAN;
                if (NofCalibrationsForMedian < 0)
                {
                    NofCalibrationsForMedian = 0;
                }

                int NofCalibrationsForMedian2 = 0;
                for (int i = NofCalibrationsForMedian; i < MeanList.Count; i++)
                {
                    oldMean += MeanList[i];
                    NofCalibrationsForMedian2++;
                }

                if (NofCalibrationsForMedian2 > 0)
                {
                    oldMean /= NofCalibrationsForMedian2;

                    // Relative gap in either direction. Because the test below is strict, a gap of
                    // exactly 0.2 still passes.
                    double deviation = Math.Abs((aMean - oldMean) / oldMean);

                    if (deviation > NEW_CALIBRATION_DEVIATION_LIMIT)
                    {
                        MILEDEX.Common.LogMaster.AddToLog((ulong)Common.LogMaster.Filter_Calibration, string.Format("NewCalibDeviatesTooMuch == true - {0} > {1}", deviation, NEW_CALIBRATION_DEVIATION_LIMIT));
                        return true;
                    }
                    else
                    {
                        MILEDEX.Common.LogMaster.AddToLog((ulong)Common.LogMaster.Filter_Calibration, string.Format("NewCalibDeviatesTooMuch == false - {0} < {1}", deviation, NEW_CALIBRATION_DEVIATION_LIMIT));
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            { // we don't have a previous calibration with this measurement type.
              // thus we can't determin if the new is OK.		
                return false;
            }
        }

        // inj1 and inj2 are outputs from optimum
        protected bool CalibrationInjectionDeviatesTooMuch(double inj1, double inj2, ref double dev)
        {
            // The root simplifies to |inj1 - inj2| / sqrt(2), the standard deviation of the two
            // values, and dividing by their mean gives the coefficient of variation. Example: 1.00
            // and 1.08 give 0.0566 / 1.04 = 0.054, above 0.0505, so they deviate too much; 1.00
            // and 1.06 give 0.042 / 1.03 = 0.041 and pass. The value is also written back through
            // dev.
            dev = Math.Sqrt((inj1 * inj1) + (inj2 * inj2) - 0.5 * (inj1 + inj2) * (inj1 + inj2));
            dev = 2.0 * dev / (inj1 + inj2);
            return dev > CALIBRATION_INJECTION_DEVIATION_LIMIT;
        }

        /// <summary>
        /// Root of the linear part A + B*x of the fit, which TimeZeroOffsetOKForCalibration uses as
        /// the time-zero offset; when B is 0 it returns -1000.
        /// </summary>
        protected double FindRoot(PolynomialFit pf)
        {
            if (pf.theCoefficients.B != 0.0)
            {
                return -pf.theCoefficients.A / pf.theCoefficients.B;
            }
            else { return -1000.0; }
        }

        protected double FindRoot(PolynomialFit pf, // define polynominal
                                    double initialGuess)	// define where to start looking
        {
            double guess = initialGuess;
            double prevGuess = Double.MinValue;
            double distToPrevGuess = DEVIATION_LIMIT_FOR_ORIGO;
            int look = 0;

            while (distToPrevGuess > 0.01 && pf.YPrim(guess) != 0.0 && look < 100)
            {
                look++;
                prevGuess = guess;
                guess -= pf.YValue(guess) / pf.YPrim(guess);
                distToPrevGuess = Math.Abs(guess - prevGuess);
            }
            return guess;
        }

        /// <summary>
        /// Adds the reagent's configured offset to the root and fails when the absolute sum exceeds
        /// the configured limit. Example: A = 0.02 and B = 0.01 give a root of -2; an offset of 2.5
        /// makes 0.5, which passes a limit of 1.0. With B = 0 the sum is offset minus 1000, so the
        /// check fails unless the limit is at least its absolute value.
        /// </summary>
        protected CalibrationOutcome TimeZeroOffsetOKForCalibration(PolynomialFit pf)
        {
            double calculatedTimeZeroOffset = FindRoot(pf);

            calculatedTimeZeroOffset += theReagent.theReagentType.GetTimeZeroOffset(this.theLinearityInterval);

            if (theReagent.theReagentType.GetTimeZeroOffsetDeviationLimit(this.theLinearityInterval) < Math.Abs(calculatedTimeZeroOffset))
            {
                return CalibrationOutcome.TimeZeroOffsetFailure; // return error message
            }
            else
            {
                return default(CalibrationOutcome);   // return OK
            }
        }

        protected CalibrationOutcome TimeZeroOffsetOKForSample(PolynomialFit pf)
        {
            return CalibrationOutcome.Approved;
        }

        /// <summary>
        /// Handles a calibrator injection whose coefficients were computed elsewhere. It loads them
        /// into the current calibrator fit and runs the same acceptance chain as the raw-data
        /// overload: error sums, time-zero offset, response limits, then the first-of-pair or
        /// second-of-pair checks.
        /// </summary>
        protected override void DoAddCalibratorInjectionCalculated(bool approved, double coeffA, double coeffB, double coeffC, double coeffD, double Res2Sum)
        {
            double diff = 0.0;
            string aCalib = "aCalib";
            // The placeholder only advances CalibratorInjectionResults.Count for the retry limit
            // at the end.
            CalibratorInjectionResults.Add(aCalib);
            StringBuilder theString = new StringBuilder();

            approved = false;
            // Fits go into Calib1PolFit until a first response is accepted, and into Calib2PolFit
            // after that.
            PolynomialFit pf = (Calib1IsValid ? Calib2PolFit : Calib1PolFit);
            pf.theCoefficients.A = coeffA;
            pf.theCoefficients.B = coeffB;
            pf.theCoefficients.C = coeffC;
            pf.theCoefficients.D = coeffD;

            pf.Res2Sum = Res2Sum;
            // Searches the optimum over 0 to NrOfADs; with SearchMin it is negated so the limits,
            // averages and ratios below work on the flipped value.
            double concentration = pf.FindOptimum(0.0, (double)NrOfADs, optimum);
            if (optimum == OptimumEnum.SearchMin)
            {
                concentration = -concentration;
            }
            CalibrationStatus = pf.ErrorSumsOK(0.0);
            if (CalibrationStatus == CalibrationOutcome.Approved)
            {
                // A time-zero failure is laid on the blank: the blank is invalidated and a new one
                // requested. Until a new blank is approved, DoNeedAnotherCalibrationInjection
                // returns false.
                if (TimeZeroOffsetOKForCalibration(pf) == CalibrationOutcome.TimeZeroOffsetFailure)
                {
                    approved = false;
                    CalibrationStatus = CalibrationOutcome.TimeZeroOffsetFailure;

                    theString.Append(string.Format("{0} calibrator response outside TimeZeroOffset interval\r\n", theReagent.theReagentType.theAnalyte.Code));

                    NeedAnotherBlank = true;
                    BlankIsValid = false;
                }
                else
                {

                    // The acceptance window is the constraint's Min and Max times the calibrator
                    // concentration. Example: Min 0.8, Max 1.2 and concentration 2.0 give 1.6 to
                    // 2.4, so a response of 2.5 is too high.
                    MILEDEX.CoreLibrary.CalibratorResponseConstraint limits = theCalibrator.theCalibratorType.GetCalibratorResponseConstraintFromReagentType(theReagent.theReagentType, theLinearityInterval);

                    if ((concentration < limits.Min * CalibratorConcentration) ||
                        (concentration > limits.Max * CalibratorConcentration))
                    {
                        if (concentration < limits.Min * CalibratorConcentration)
                        {
                            CalibrationStatus = CalibrationOutcome.CalibratorResponseTooLow;
                        }
                        else
                        {
                            CalibrationStatus = CalibrationOutcome.CalibratorResponseTooHigh;
                        }
                        theString.Append(String.Format("{3} Calibrator response {0,6:f3} not within limits {1,6:f3} - {2,6:f3}\r\n",
                                concentration, limits.Min * CalibratorConcentration, limits.Max * CalibratorConcentration, theReagent.theReagentType.Code));

                        approved = false;
                    }
                    else
                    {
                        theString.Append(String.Format("{3} Calibrator response {0,6:f3} is within limits {1,6:f3} - {2,6:f3}\r\n",
                            concentration,
                            limits.Min * CalibratorConcentration,
                            limits.Max * CalibratorConcentration, theReagent.theReagentType.theAnalyte.Code));

                        // When NeedAnotherCalibInj1 is false, a first response is already stored
                        // in CalibrationOptimum[0], so this injection is the second of a pair.
                        if (NeedAnotherCalibInj1 == false)
                        {
                            // The factor is the mean of the two responses and is assigned before
                            // the history check, so it keeps this value even when the checks below
                            // reject the pair.
                            CalibrationFactor = (CalibrationOptimum[0] + concentration) / 2.0;

                            if (NewCalibDeviatesTooMuch(CalibrationFactor, out diff))
                            {
                                theString.Append(string.Format("{2} Calibrator response {0,6:f3}, deviates too much from previous calibrations {1,6:f3}\r\n", (CalibrationOptimum[0] + concentration) / 2.0, diff, theReagent.theReagentType.theAnalyte.Code));
                                theString.Append(string.Format("based on {0} calibrator injections\r\n", ValidCalibrations()));

                                // Setting NeedAnotherCalibInj1 makes the next accepted response
                                // refill slot 0 and start a new pair. Calib1IsValid stays true, so
                                // later fits keep going to Calib2PolFit.
                                NeedAnotherCalibInj1 = true;
                                CalibrationStatus = CalibrationOutcome.CalibrationsDeviateTooMuch;
                            }
                            else
                            {
                                theString.Append(string.Format("{2} Calibrator response {0,6:f3} OK, previous calibration = {1,6:f3}\r\n", (CalibrationOptimum[0] + concentration) / 2.0, diff, theReagent.theReagentType.theAnalyte.Code));
                                theString.Append(string.Format("mmrc2 = {0,6:f3}", mmrc2));
                                theString.Append(string.Format("based on {0} calibrator injections\r\n", ValidCalibrations()));
                                double dev = 0.0;
                                if (CalibrationInjectionDeviatesTooMuch(CalibrationOptimum[0], concentration, ref dev))
                                {
                                    theString.Append(string.Format("{0} calibration injections deviate too much\r\n", theReagent.theReagentType.theAnalyte.Code));
                                    NeedAnotherCalibInj1 = true;
                                    CalibrationStatus = CalibrationOutcome.CalibratorInjectionsDeviateTooMuch;
                                }
                                else
                                {
                                    mmrc2 = pf.MaxMinSlopeRatio;
                                    // Slope-ratio test: the pair is rejected when the larger of
                                    // |mmrc1/mmrc2| and |mmrc2/mmrc1|, minus 1, is above 0.5.
                                    // Example: 1.8 over 1.0 gives 0.8 and is rejected; 0.4 over
                                    // 1.0 gives 1.5 and is rejected too. An mmrc2 of 0 makes the
                                    // ratio infinite or NaN.
                                    if ((Math.Max(Math.Abs(mmrc1 / mmrc2), Math.Abs(mmrc2 / mmrc1)) - 1.0) > MMRC_LEVEL)
                                    {
                                        NeedAnotherCalibInj1 = true;
                                        CalibrationStatus = CalibrationOutcome.CalibratorHasCrookedWell;
                                    }
                                    else
                                    {
                                        // All checks passed. The pair is stored, calibrator
                                        // requests stop and IsValid turns true; mmrcCalib becomes
                                        // the mean slope ratio used for samples.
                                        mmrcCalib = (mmrc1 + mmrc2) / 2.0;
                                        NeedAnotherCalibInj2 = false;
                                        Calib2IsValid = true;
                                        CalibrationOptimum[1] = concentration;
                                        theString.Append(string.Format("Second calibrator injection response for {1} is {0,6:f3}\n", concentration, theReagent.theReagentType.theAnalyte.Code));
                                        theString.Append(string.Format("mmrcCalib = {0,6:f3}\n", mmrcCalib));

                                        CalibrationResults.AddInjectionResponse(CalibrationOptimum[0]);
                                        CalibrationResults.AddInjectionResponse(CalibrationOptimum[1]);

                                        CalibrationStatus = CalibrationOutcome.Approved;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // For the first response of a pair, only the history check applies;
                            // the CV and slope-ratio checks wait for the second response.
                            if (NewCalibDeviatesTooMuch(concentration, out diff))
                            {
                                theString.Append(string.Format("{2} Calibrator response {0,6:f3}, deviates too much from previous calibrations {1,6:f3}\r\n", concentration, diff, theReagent.theReagentType.theAnalyte.Code));
                                theString.Append(string.Format("based on {0} calibrator injections\r\n", ValidCalibrations()));
                                approved = false;
                                CalibrationStatus = CalibrationOutcome.CalibrationsDeviateTooMuch;
                            }
                            else
                            {
                                // The response and slope ratio of this fit are kept for comparison
                                // with the second injection.
                                NeedAnotherCalibInj1 = false;
                                Calib1IsValid = true;
                                mmrc1 = pf.MaxMinSlopeRatio;
                                CalibrationOptimum[0] = concentration;
                                theString.Append(string.Format("First calibrator injection response for {1} is {0,6:f3}\n", concentration, theReagent.theReagentType.theAnalyte.Code));
                                theString.Append(string.Format("mmrc1 = {0,6:f3}\n", mmrc1));
                            }
                        }
                    }
                }
                MILEDEX.Common.LogMaster.AddToLog((ulong)Common.LogMaster.Filter_Extended, theString.ToString());
            }
            else
            {
                theString.Append(string.Format("Calibrator injection for {0} wasn't approved\n", theReagent.theReagentType.theAnalyte.Code));
                MILEDEX.Common.LogMaster.AddToLog((ulong)Common.LogMaster.Filter_Extended, theString.ToString());
            }

            // Retry limit: once more than three injections are recorded without approval, that is
            // on the fourth failure, every request stops. Calib2IsValid is cleared only if no pair
            // had been accepted. Blank requests stop as well, including one raised by a time-zero
            // failure in this same call.
            if (CalibrationStatus != CalibrationOutcome.Approved)
            {
                if (CalibratorInjectionResults.Count > 3)
                {
                    NeedAnotherCalibInj1 = false;
                    if (NeedAnotherCalibInj2)
                    {
                        Calib2IsValid = false;
                    }
                    NeedAnotherCalibInj2 = false;
                    NeedAnotherBlank = false;
                }
            }
        }

        /// <summary>
        /// Only the time-stamped overload is supported; this one always throws.
        /// </summary>
        protected override void DoAddCalibratorInjection(double[] values)
        {
            throw (new ApplicationException("Use function with timeValues"));
        }

        /// <summary>
        /// Handles a calibrator injection from raw readings. It trims them to the time window, fits
        /// them on the blank levels and returns the coefficients. It then runs the acceptance
        /// chain: error sums, time-zero offset, response limits, then either storing a first
        /// response or pairing it with the stored one and checking history, CV and slope ratio.
        /// </summary>
        protected override void DoAddCalibratorInjection(double[] values, uint[] timeValues, out bool approved, out double coeffA, out double coeffB, out double coeffC, out double coeffD, out double Res2Sum)
        {
            double diff = 0.0;
            uint NrOfValuesUsed = NrOfADs;
            if (MILEDEX.Common.LogMaster.FilterIsActive((ulong)MILEDEX.Common.LogMaster.Filter_Extended))
            {
                StringBuilder theValuesString = new StringBuilder();
                theValuesString.Append(string.Format("Calibrator Injection for {0} ({1} values):\r\n", theReagent.theReagentType.theAnalyte.Code, values.GetLength(0).ToString()));
                for (int n = values.GetLowerBound(0); n <= values.GetUpperBound(0); n++)
                {
                    theValuesString.Append(values[n].ToString());
                    theValuesString.Append("\r\n");
                }
                MILEDEX.Common.LogMaster.AddToLog((ulong)Common.LogMaster.Filter_Extended, theValuesString.ToString());
            }

            // Check how many values were taken within time limit.
            NrOfValuesUsed = CalculateNrOfPointsFromTime(timeValues, NrOfADs);
            MILEDEX.Common.LogMaster.AddToLog((ulong)Common.LogMaster.Filter_Extended, String.Format("Last {0} values used", NrOfValuesUsed.ToString()));

            approved = false;
            PolynomialFit pf = (Calib1IsValid ? Calib2PolFit : Calib1PolFit);
            // Uses whatever coefficients the blank fit currently holds, so a blank has to be
            // fitted before this call for its levels to apply.
            pf.SetBlankLevels(blankPolFit.theCoefficients);
            // Create a new array with the measured values used.
            double[] timeCorrectedValues = new double[NrOfValuesUsed];
            for (int n = 0; n < NrOfValuesUsed; n++)
            {
                timeCorrectedValues[n] = values[n];
            }
            // Pass the array to the FindOptimum function.
            double concentration = pf.FindOptimum(timeCorrectedValues, timeValues, 0, NrOfValuesUsed - 1, optimum);
            // Negated for SearchMin so the limits, averages and ratios below work on the flipped
            // value, as in the precomputed path.
            if (optimum == OptimumEnum.SearchMin)
            {
                concentration = -concentration;
            }
            coeffA = pf.theCoefficients.A;
            coeffB = pf.theCoefficients.B;
            coeffC = pf.theCoefficients.C;
            coeffD = pf.theCoefficients.D;

            Res2Sum = pf.Res2Sum;
            MILEDEX.Common.LogMaster.AddToLog((ulong)Common.LogMaster.Filter_Calibration, String.Format("{4} calibration coefficients set to A={0}, B={1}, C={2}, D={3}", coeffA.ToString(), coeffB.ToString(), coeffC.ToString(), coeffD.ToString(), theReagent.theReagentType.theAnalyte.Code));

            CalibrationInjectionValues theCalibrationInjectionValues = new CalibrationInjectionValues();
            theCalibrationInjectionValues.Values = timeCorrectedValues;
            // The kept readings are stored, which advances the count used by the retry limit at
            // the end.
            CalibratorInjectionResults.Add(theCalibrationInjectionValues);
            StringBuilder theString = new StringBuilder();

            CalibrationStatus = pf.ErrorSumsOK(0.0, theReagent.theReagentType.theAnalyte.Code + " Calibrator");
            if (CalibrationStatus == CalibrationOutcome.Approved)
            {
                if (TimeZeroOffsetOKForCalibration(pf) == CalibrationOutcome.TimeZeroOffsetFailure)
                {
                    approved = false;
                    CalibrationStatus = CalibrationOutcome.TimeZeroOffsetFailure;
                    theString.Append(string.Format("{0} calibrator response outside TimeZeroOffset interval\r\n", theReagent.theReagentType.theAnalyte.Code));
                    NeedAnotherBlank = true;
                    BlankIsValid = false;
                }
                else
                {
                    MILEDEX.CoreLibrary.CalibratorResponseConstraint limits = theCalibrator.theCalibratorType.GetCalibratorResponseConstraintFromReagentType(theReagent.theReagentType, theLinearityInterval);

                    if ((concentration < limits.Min * CalibratorConcentration) ||
                        (concentration > limits.Max * CalibratorConcentration))
                    {
                        if (concentration < limits.Min * CalibratorConcentration)
                        {
                            CalibrationStatus = CalibrationOutcome.CalibratorResponseTooLow;
                        }
                        else
                        {
                            CalibrationStatus = CalibrationOutcome.CalibratorResponseTooHigh;
                        }
                        theString.Append(String.Format("{3} Calibrator response {0,6:f3} not within limits {1,6:f3} - {2,6:f3}\n",
                                concentration, limits.Min * CalibratorConcentration, limits.Max * CalibratorConcentration, theReagent.theReagentType.Code));

                        approved = false;
                    }
                    else
                    {
                        theString.Append(String.Format("{3} Calibrator response {0,6:f3} is within limits {1,6:f3} - {2,6:f3}\r\n",
                            concentration,
                            limits.Min * CalibratorConcentration,
                            limits.Max * CalibratorConcentration, theReagent.theReagentType.theAnalyte.Code));

                        // Second response of a pair. approved turns true once the response is
                        // inside the limits; the history, CV and slope-ratio outcomes go only into
                        // CalibrationStatus.
                        if (NeedAnotherCalibInj1 == false)
                        {
                            CalibrationFactor = (CalibrationOptimum[0] + concentration) / 2.0;
                            approved = true;
                            if (NewCalibDeviatesTooMuch(CalibrationFactor, out diff))
                            {
                                theString.Append(string.Format("{2} Calibrator response {0,6:f3}, deviates too much from previous calibrations {1,6:f3}\r\n", (CalibrationOptimum[0] + concentration) / 2.0, diff, theReagent.theReagentType.theAnalyte.Code));
                                theString.Append(string.Format("based on {0} calibrations\r\n", ValidCalibrations()));
                                NeedAnotherCalibInj1 = true;
                                CalibrationStatus = CalibrationOutcome.CalibrationsDeviateTooMuch;
                            }
                            else
                            {
                                theString.Append(string.Format("{2} Calibrator response {0,6:f3} OK, previous calibration = {1,6:f3}\r\n", (CalibrationOptimum[0] + concentration) / 2.0, diff, theReagent.theReagentType.theAnalyte.Code));
                                theString.Append(string.Format("based on {0} calibrations\r\n", ValidCalibrations()));
                                double dev = 0.0;
                                if (CalibrationInjectionDeviatesTooMuch(CalibrationOptimum[0], concentration, ref dev))
                                {
                                    theString.Append(string.Format("{0} calibration injections deviate too much\r\n", theReagent.theReagentType.theAnalyte.Code));
                                    NeedAnotherCalibInj1 = true;
                                    CalibrationStatus = CalibrationOutcome.CalibratorInjectionsDeviateTooMuch;
                                }
                                else
                                {
                                    mmrc2 = pf.MaxMinSlopeRatio;
                                    theString.Append(string.Format("mmrc2 = {0,6:f3}\n", mmrc2));

                                    // Same slope-ratio test as in the precomputed path; mmrc2
                                    // comes from this fit and mmrc1 from the first accepted one.
                                    if ((Math.Max(Math.Abs(mmrc1 / mmrc2), Math.Abs(mmrc2 / mmrc1)) - 1.0) > MMRC_LEVEL)
                                    {
                                        NeedAnotherCalibInj1 = true;
                                        CalibrationStatus = CalibrationOutcome.CalibratorHasCrookedWell;
                                        theString.Append(string.Format("Needs another calibration since (Abs(mmrc1/mmrc2)-1 > MMRC_Level) {0}/{1}-1 = {2} > {3}", mmrc1, mmrc2, (Math.Abs(mmrc1 / mmrc2) - 1.0), MMRC_LEVEL));
                                    }
                                    else
                                    {
                                        mmrcCalib = (mmrc1 + mmrc2) / 2.0;
                                        theString.Append(string.Format("mmrcCalib = {0,6:f3}\n", mmrcCalib));
                                        Calib2IsValid = true;
                                        NeedAnotherCalibInj2 = false;
                                        CalibrationOptimum[1] = concentration;
                                        theString.Append(string.Format("Second calibrator injection response for {1} is {0,6:f3}\n", concentration, theReagent.theReagentType.theAnalyte.Code));

                                        CalibrationResults.AddInjectionResponse(CalibrationOptimum[0]);
                                        CalibrationResults.AddInjectionResponse(CalibrationOptimum[1]);

                                        CalibrationStatus = CalibrationOutcome.Approved;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // First response of a pair: it is checked only against history, then
                            // stored in slot 0 together with its slope ratio.
                            if (NewCalibDeviatesTooMuch(concentration, out diff))
                            {
                                theString.Append(string.Format("{2} Calibrator response {0,6:f3}, deviates too much from previous calibrations {1,6:f3}\r\n", concentration, diff, theReagent.theReagentType.theAnalyte.Code));
                                theString.Append(string.Format("based on {0} calibrations\r\n", ValidCalibrations()));
                                approved = false;
                                CalibrationStatus = CalibrationOutcome.CalibrationsDeviateTooMuch;
                            }
                            else
                            {
                                NeedAnotherCalibInj1 = false;
                                Calib1IsValid = true;
                                mmrc1 = pf.MaxMinSlopeRatio;
                                CalibrationOptimum[0] = concentration;

                                theString.Append(string.Format("First calibrator injection response for {1} is {0,6:f3}\n", concentration, theReagent.theReagentType.theAnalyte.Code));
                                theString.Append(string.Format("mmrc1 = {0,6:f3}\n", mmrc1));
                                approved = true;
                            }
                        }
                    }
                }
                MILEDEX.Common.LogMaster.AddToLog((ulong)Common.LogMaster.Filter_Extended, theString.ToString());
            }
            else
            {
                // A rejected fit logs both residual sums and then every kept reading, the readings
                // under both the extended and the results filters.
                approved = false;
                theString.Append(string.Format("Calibrator injection for {1} gave Res2Sum = {0,6:f3}\n", pf.Res2Sum.ToString(), theReagent.theReagentType.theAnalyte.Code));
                MILEDEX.Common.LogMaster.AddToLog((ulong)Common.LogMaster.Filter_Extended, theString.ToString());
                theString = new StringBuilder();
                theString.Append(string.Format("Calibrator injection for {1} gave Res2SumNorm = {0,6:f3}\n", pf.Res2SumNorm.ToString(), theReagent.theReagentType.theAnalyte.Code));
                MILEDEX.Common.LogMaster.AddToLog((ulong)Common.LogMaster.Filter_Extended, theString.ToString());
                // be verbose
                String theFinalString = "";
                for (int n = timeCorrectedValues.GetLowerBound(0); n <= timeCorrectedValues.GetUpperBound(0); n++)
                {
                    theFinalString = theFinalString + timeCorrectedValues[n] + ",";
                }
                MILEDEX.Common.LogMaster.AddToLog((ulong)LogMaster.Filter_Extended|(ulong)LogMaster.Filter_Results, "Array = "+theFinalString.ToString());

            }

            // Same retry limit as the precomputed path: the fourth failure stops every request.
            if (CalibrationStatus != CalibrationOutcome.Approved)
            {
                if (CalibratorInjectionResults.Count > 3)
                {
                    NeedAnotherCalibInj1 = false;
                    if (NeedAnotherCalibInj2)
                    {
                        Calib2IsValid = false;
                    }
                    NeedAnotherCalibInj2 = false;
                    NeedAnotherBlank = false;
                }
            }
        }

        /// <summary>
        /// Reports NeedAnotherBlank, which blank approvals, the two-blank retry rule, time-zero
        /// failures and the calibrator retry limit all change.
        /// </summary>
        protected override bool DoNeedAnotherBlankInjection()
        {
            return NeedAnotherBlank;
        }

        /// <summary>
        /// The formulas give the stationary points of A + Bx + Cx^2 + Dx^3: middle = -C/(3D) is the
        /// inflection point, and the points are middle plus or minus sqrt(middle^2 - B/(3D)).
        /// Returns true only when two distinct points exist and both lie strictly between 0 and
        /// NrOfADs. Example: D = 1, C = -37.5 and B = 300 give middle 12.5 and sqr 7.5, so points 5
        /// and 20, both inside, and the result is true.
        /// </summary>
        protected bool MinMaxInInterval(PolynomialFit pf)
        {
            // find indflection point
            double middle = 0.0;
            double sqr = 0.0;
            double lmin = 0.0, lmax = 0.0;

            middle = -pf.theCoefficients.C / (3.0 * pf.theCoefficients.D);
            sqr = Math.Sqrt(middle * middle - pf.theCoefficients.B / (3.0 * pf.theCoefficients.D));
            // A negative discriminant gives NaN, which Equals matches. It is treated as 0, meaning
            // no separate stationary points, so the method returns false.
            if (sqr.Equals(Double.NaN))
            {
                sqr = 0.0;
            }
            lmin = middle - sqr;
            lmax = middle + sqr;

            if (sqr != 0)
            {
                MILEDEX.Common.LogMaster.AddToLog((ulong)Common.LogMaster.Filter_Calculation, string.Format("Curve fit: Inflection point = {0}, Local min. = {1}, max. = {2}", middle, lmin, lmax));
            }
            else
            {
                MILEDEX.Common.LogMaster.AddToLog((ulong)Common.LogMaster.Filter_Calculation, string.Format("Curve fit: Terrace point = {0}", middle));
            }

            if (sqr == 0)
            {
                return false;
            }
            // sqr is non-negative, so lmin never exceeds lmax and the lmin < NrOfADs test adds
            // nothing beyond lmax < NrOfADs.
            if (lmin > 0 && lmin < NrOfADs && lmax < NrOfADs)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Only the time-stamped overload is supported; this one always throws.
        /// </summary>
        protected override MILEDEX.SeriesBase.SampleStatusCode DoSampleInjection(double[] values, out double concentration, out double A, out double B, out double C, out double D)
        {
            throw (new ApplicationException("Use function with timeValues"));
        }

        /// <summary>
        /// Turns one sample injection into a concentration and a status. It trims the readings to
        /// the time window, fits them on the blank levels with the caller's slope-ratio level and
        /// scales the optimum by the calibrator pair. It then checks fit quality, detection and
        /// linearity limits, the stationary-point test and, for non-control samples, the reportable
        /// range. The first failing check decides the status, and measurement_OK is returned only
        /// when all pass.
        /// </summary>
        protected override MILEDEX.SeriesBase.SampleStatusCode DoSampleInjection(double[] values, uint[] timeValues, out double concentration, out double A, out double B, out double C, out double D, bool isControlSample, double mmrc_level, bool minMaxCheck)
        {
            A = 0.0;
            B = 0.0;
            C = 0.0;
            D = 0.0;

            // Check how many values were taken within time limit.
            uint NrOfValuesUsed = CalculateNrOfPointsFromTime(timeValues, NrOfADs);

            // The logged count is the trimmed count, but every reading in values is listed.
            if (MILEDEX.Common.LogMaster.FilterIsActive((ulong)MILEDEX.Common.LogMaster.Filter_Calculation))
            {
                StringBuilder theString = new StringBuilder();
                theString.Append(string.Format("Sample for {0} ({1} values):\r\n", theReagent.theReagentType.theAnalyte.Code, NrOfValuesUsed.ToString()));
                for (int n = values.GetLowerBound(0); n <= values.GetUpperBound(0); n++)
                {

                    theString.Append(string.Format("{0}\r\n", values[n]));
                }
                MILEDEX.Common.LogMaster.AddToLog((ulong)MILEDEX.Common.LogMaster.Filter_Calculation, theString.ToString());
            }
            MILEDEX.Common.LogMaster.AddToLog((ulong)Common.LogMaster.Filter_Extended, String.Format("Last {0} values used", NrOfValuesUsed.ToString()));

            // Create a new array with the measured values used.
            double[] timeCorrectedValues = new double[NrOfValuesUsed];
            for (int n = 0; n < NrOfValuesUsed; n++)
            {
                timeCorrectedValues[n] = values[n];
            }
            // A fresh fit per sample, so samples share no fit state with each other or with the
            // calibrator fits.
            PolynomialFit pf = new PolynomialFit(mmrc_level);
            pf.SetBlankLevels(blankPolFit.theCoefficients);
            // Pass the array to the FindOptimum function.
            double Optima = pf.FindOptimum(timeCorrectedValues, timeValues, 0, NrOfValuesUsed - 1, optimum);
            if (optimum == OptimumEnum.SearchMin)
            {
                Optima = -Optima;
            }
            A = pf.theCoefficients.A;
            B = pf.theCoefficients.B;
            C = pf.theCoefficients.C;
            D = pf.theCoefficients.D;
            MILEDEX.Common.LogMaster.AddToLog((ulong)Common.LogMaster.Filter_Calibration, String.Format("{4} injection coefficients set to A={0}, B={1}, C={2}, D={3}", A.ToString(), B.ToString(), C.ToString(), D.ToString(), theReagent.theReagentType.theAnalyte.Code));

            // The concentration is the sample response divided by the mean calibrator response,
            // times the calibrator concentration. Example: response 0.5, calibrator responses 0.98
            // and 1.02 (mean 1.0) and concentration 4.0 give 2.0. While either slot still holds
            // its NaN seed, the result is NaN.
            concentration = (2.0 * Optima) / (CalibrationOptimum[1] + CalibrationOptimum[0]) * CalibratorConcentration;
            // ErrorSumsOK receives whether the value is above the detection limit, the calibrator
            // slope-ratio mean and the raw response. It may rewrite concentration through ref
            // before the limit checks below use it.
            if (pf.ErrorSumsOK(true,
                    concentration > theReagent.theReagentType.GetDetectionLimit(theLinearityInterval), mmrcCalib,
                    Optima, ref concentration,
                    theReagent.theReagentType.GetDetectionLimit(theLinearityInterval), theReagent.theReagentType.theAnalyte.Code + " Sample") == CalibrationOutcome.Approved)
            {
                if (TimeZeroOffsetOKForSample(pf) == CalibrationOutcome.TimeZeroOffsetFailure)
                {
                    CalibrationStatus = CalibrationOutcome.TimeZeroOffsetFailure;
                    MILEDEX.Common.LogMaster.AddToLog((ulong)MILEDEX.Common.LogMaster.Filter_Calculation, String.Format("{0} sample response outside TimeZeroOffset interval\r\n", theReagent.theReagentType.theAnalyte.Code));
                    return SampleStatusCode.ReRun;
                }
                // The stationary-point test is computed here but acted on only after the detection
                // and linearity checks, which can return first.
                bool theCheck = MinMaxInInterval(pf);
                MILEDEX.Common.LogMaster.AddToLog((ulong)Common.LogMaster.Filter_Calculation, String.Format("{0} sample injection response is {1,6:f3}", theReagent.theReagentType.theAnalyte.Code, Optima));
                MILEDEX.Common.LogMaster.AddToLog((ulong)Common.LogMaster.Filter_Calculation, String.Format("Res2Sum = {0,6:f3}", pf.Res2Sum));
                MILEDEX.Common.LogMaster.AddToLog((ulong)Common.LogMaster.Filter_Calculation, String.Format("Res2SumNorm = {0,6:f3}", pf.Res2SumNorm));
                StringBuilder theString = new StringBuilder();
                theString.Append(String.Format("Calibration factor for {1} is {0,6:f3}\n", CalibrationFactor, theReagent.theReagentType.theAnalyte.Code));
                MILEDEX.Common.LogMaster.AddToLog((ulong)Common.LogMaster.Filter_Extended, theString.ToString());
                // Checks run in order: below detection, above linearity, stationary points, then
                // reportable range. A value equal to a limit passes each one.
                if (concentration < theReagent.theReagentType.GetDetectionLimit(theLinearityInterval))
                {
                    if (MILEDEX.Common.LogMaster.FilterIsActive((ulong)Common.LogMaster.Filter_Results))
                    {
                        MILEDEX.Common.LogMaster.AddToLog((ulong)MILEDEX.Common.LogMaster.Filter_Calculation, String.Format("Concentration = {0} is under detection limit {1}", concentration.ToString(), theReagent.theReagentType.GetDetectionLimit(theLinearityInterval).ToString()));
                    }
                    return SampleStatusCode.under_detection_limit;
                }
                else if (concentration > theReagent.theReagentType.GetLinearityLimit(theLinearityInterval))
                {
                    if (MILEDEX.Common.LogMaster.FilterIsActive((ulong)Common.LogMaster.Filter_Results))
                    {
                        MILEDEX.Common.LogMaster.AddToLog((ulong)MILEDEX.Common.LogMaster.Filter_Calculation, String.Format("Concentration = {0} is above linearity interval {1}", concentration.ToString(), theReagent.theReagentType.GetLinearityLimit(theLinearityInterval).ToString()));
                    }
                    return SampleStatusCode.above_linearity_limit;
                }
                else if (theCheck == true)
                {
                    MILEDEX.Common.LogMaster.AddToLog((ulong)MILEDEX.Common.LogMaster.Filter_Calculation, String.Format("{0} sample response polynomial fit has both local min and max values in X interval (0-30)", theReagent.theReagentType.theAnalyte.Code));
                    // Two stationary points inside the window fail the sample only when
                    // minMaxCheck is on; otherwise they are only logged and the checks go on.
                    if (minMaxCheck == true)
                    {
                        CalibrationStatus = CalibrationOutcome.CheckFailure;
                        MILEDEX.Common.LogMaster.AddToLog((ulong)MILEDEX.Common.LogMaster.Filter_Calculation, String.Format("{0} sample injection response is {1,6:f3} but failing as MinMaxCheck is ON\r\n", theReagent.theReagentType.theAnalyte.Code, Optima));
                        return SampleStatusCode.ReRun;
                    }
                }
                // Control samples skip the reportable-range check.
                if (!isControlSample)
                {
                    String AnalyteCode = theReagent.theReagentType.theAnalyte.Code;
                    // Check for reportable ranges
                    MILEDEX.Chemistry.Analyte theAnalyte = MILEDEX.Chemistry.Analyte.GetAnalyteFromCode(AnalyteCode);
                    double correctFactor = 1.0;
                    // The range bounds are divided by the factor Convert returns for the storage
                    // and CLIA units before they are compared. Example: a factor of 10 and a
                    // maximum of 500 give a limit of 50.
                    correctFactor = MILEDEX.Chemistry.Unit.Convert(theAnalyte.StorageUnit, theAnalyte.CLIAUnit, theAnalyte);
                    if (concentration < MILEDEX.OSAccess.CLIA.reportableRanges.GetEvaluatedMin(AnalyteCode) / correctFactor)
                    {
                        if (MILEDEX.Common.LogMaster.FilterIsActive((ulong)Common.LogMaster.Filter_Results))
                        {
                            MILEDEX.Common.LogMaster.AddToLog((ulong)MILEDEX.Common.LogMaster.Filter_Calculation, String.Format("Concentration = {0} is below reportable range {1}", concentration.ToString(), theReagent.theReagentType.theAnalyte.Code).ToString());
                        }
                        return SampleStatusCode.below_reportable_range;
                    }
                    else if (concentration > MILEDEX.OSAccess.CLIA.reportableRanges.GetEvaluatedMax(theReagent.theReagentType.theAnalyte.Code) / correctFactor)
                    {
                        if (MILEDEX.Common.LogMaster.FilterIsActive((ulong)Common.LogMaster.Filter_Results))
                        {
                            MILEDEX.Common.LogMaster.AddToLog((ulong)MILEDEX.Common.LogMaster.Filter_Calculation, String.Format("Concentration = {0} is above reportable range {1}", concentration.ToString(), theReagent.theReagentType.theAnalyte.Code).ToString());
                        }
                        return SampleStatusCode.above_reportable_range;
                    }
                }
                if (MILEDEX.Common.LogMaster.FilterIsActive((ulong)Common.LogMaster.Filter_Results))
                {
                    MILEDEX.Common.LogMaster.AddToLog((ulong)MILEDEX.Common.LogMaster.Filter_Calculation, String.Format("Concentration is within limits (>{0} and <{1})", theReagent.theReagentType.GetDetectionLimit(theLinearityInterval), theReagent.theReagentType.GetLinearityLimit(theLinearityInterval)));
                }
                return SampleStatusCode.measurement_OK;
            }
            else
            {
                // A failed fit reports zero concentration and asks for a rerun.
                concentration = 0.0;
                if (MILEDEX.Common.LogMaster.FilterIsActive((ulong)Common.LogMaster.Filter_Results))
                {
                    MILEDEX.Common.LogMaster.AddToLog((ulong)MILEDEX.Common.LogMaster.Filter_Calculation, "Measurement failed");
                }
                return SampleStatusCode.ReRun;
            }
        }

        /// <summary>
        /// A calibration counts as valid only after a second response completed an accepted pair.
        /// </summary>
        protected override bool IsValid()
        {
            return Calib2IsValid;
        }

        /// <summary>
        /// Blank injections always come first for this calibration.
        /// </summary>
        protected override bool DoPerformBlankInjectionFirst()
        {
            return true;
        }
        /// <summary>
        /// Calibrator requests continue until a pair is accepted or the retry limit clears
        /// NeedAnotherCalibInj2, and they pause whenever the blank is invalid.
        /// </summary>
        protected override bool DoNeedAnotherCalibrationInjection()
        {
            // no need for calibration if we did not need blank
            if (DoPerformBlankInjectionFirst())
            {
                if (!BlankIsValid)
                {
                    return false;
                }
            }
            return NeedAnotherCalibInj2;
        }
    }
}
