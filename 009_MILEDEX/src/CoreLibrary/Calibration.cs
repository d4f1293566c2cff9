using System;
using System.Collections;

using MILEDEX.CannulaStop;
using MILEDEX.Data;
using MILEDEX.SeriesBase;
using MILEDEX.ViewLibrary;



namespace MILEDEX.CoreLibrary {
    /// <summary>
    /// Base calibration object. The virtual Do* methods are stubs that report failure or zero
    /// coefficients until a subclass overrides them.
    /// </summary>
    public class Calibration : IComparable {
        #region Public and internal Members
        internal bool ShallRunInProduction;
        protected internal Reagent theReagent;
        internal Calibrator theCalibrator;
        /// <summary>
        /// LineraityInterval is "null" for analytes not using multi-linear interval - this is indicated if the property aReagent.LinearityInterval is/returns null - else, it is set!
        /// </summary>
        public LinearityInterval theLinearityInterval;
        public int calibrationOrder = 0;
        /// <summary>
        /// Pump priority off-set relatively to where the pumps ought to be. A calibration injection_ended with a plus-delta_value must be followed by either another calibration injection (performed with a delta-value corresponding to it's own distance), 
        /// or a wash&fill-pump operation. If PriorityDelta isn't 0 (or above), a syringe-pump position is out of position, and suffers a coarse (position operation with 150% speed) set-operation to get back to the correct ('nominal'-) level (the level implied by the known delta-position)
        /// </summary>
        internal byte PriorityDelta = 127;
        /// <summary>
        /// IdentifierInDB is used when inserting a row into the reagent-table just after the blank-reagent is measured - the children blank-stamps later uses the identifier
        /// </summary>
        internal int IdentifierInDB;
        ///<summary> An list of "BlankInjectionResult" - the end-result (stabilized value) is used by subsequent analyte several analysis!.</summary>
        internal ArrayList CalibratorInjectionResults = new ArrayList();
        /// <summary> A list of "BlankInjectionResult" - the end-result (stabilized value) is used by subsequent analyte several analysis!. Not relevant for AS 397 (March 2001)... but it is still here for legacie purpose!</summary>
        internal ArrayList BlankInjectionResults = new ArrayList();
        internal MILEDEX.ViewLibrary.Enumerations.CalibrationOutcome CalibrationStatus;
        /// <summary>
        /// NaN means no factor has been set yet.
        /// </summary>
        public double CalibrationFactor = double.NaN;
        public DateTime timestamp = DateTime.Now;


        ///<summary>First calibration factor post/pre calibration wash-and-fill. Cannot be included in 'CalibrationFactorSecond', since this might alternatively be absorbance or electrode potential</summary>
        public double CalibrationFactorFirst
        {
            // Returns NaN when CalibrationOptimum is null or has no element 0, instead of
            // throwing.
            get
            {
                try
                {
                    return this.CalibrationOptimum[0];
                }
                catch
                {
                  return (double.NaN);
                }
            }
        }
        ///<summary>Second calibration factor post/pre calibration wash-and-fill</summary>
        public double CalibrationFactorSecond
        {
            // Returns NaN when CalibrationOptimum has fewer than two elements.
            get
            {
                try
                {
                    return this.CalibrationOptimum[1];
                }
                catch
                {
                    return (double.NaN);
                }
            }
        }
        public double[] CalibrationOptimum;
        #endregion Members

        #region Constructors
        ///<summary>See property</summary>
        internal Calibration(Reagent aReagent, Calibrator aCalibrator, LinearityInterval aLinearityInterval) {      
            this.theReagent = aReagent;
            this.theCalibrator = aCalibrator;
            this.theLinearityInterval = aLinearityInterval;
        }
        #endregion

        #region Methods 
        #region IComparable realization
        /// <summary>
        /// Sorting Calibrations in ordering them according to theDirectionNumber first - then comparing by timestamp
        /// </summary>
        /// <returns>The sorted series according to timestamp</returns>
        public int CompareTo(object obj) {
            // A non-Calibration argument compares as equal, which puts it in an arbitrary place in
            // a sort.
            if (!(obj is Calibration)) {
                return (0);
            }
            // Order comes first and the timestamp breaks ties. For example, order 1 at 10:00 sorts
            // before order 2 at 09:00.
            int getNumberResult = this.calibrationOrder.CompareTo((obj as Calibration).calibrationOrder);
            if (getNumberResult == 0) {
                return (this.timestamp.CompareTo((obj as Calibration).timestamp));
            } else {
                return (getNumberResult);
            }
        }
        #endregion

        #region Virtual Methods - can be overridden to fit individual measurement/assay-types
        /// <summary>
        /// Returns true/false...
        /// </summary>
        /// <returns>returns true if the calibration is approved (float, semibatch, lp)</returns>
        protected virtual bool IsValid() {
            // The base class never approves a calibration.
            return (false);
        }
        /// <summary>
        /// Assuming more points are need according to some physical criteria...
        /// </summary>
        /// <returns>Returns true, as an additional injection has to be performed to fit solutionspecific numerics</returns>
        protected virtual bool DoNeedAnotherBlankInjection() {
            return (false);
        }
        /// <summary>
        /// Assuming more pointa are needed to assay-ion_sensor-solution-combination/or other objects with similar numeric demands...
        /// </summary>
        protected virtual bool DoNeedAnotherCalibrationInjection() {
            return (false);
        }
        /// <summary>
        /// Perform the blank injection before performing any calibrator injection. This can be modified on the basis of species/analyte/ion-sensor-solution 
        /// combination/other objects - but it is permanent for an object type - that is for an object type of a given species!
        /// </summary>
        /// <returns>Returns true, unless the virtual method is overridden.</returns>
        protected virtual bool DoPerformBlankInjectionFirst() {
            // By default the blank injection always comes before any calibrator injection.
            return (true);
        }
        /// <summary>
        /// A blank-injection is performed in the run-cycle starting with a wash-and-fill operation and uses a time-controlled positioning of the syringe-pump at a pre-defined position and ending with another wash-and-fill operation to re-position the syringe-pump.
        /// Default behavior, used by AS 341 and 359, is to do nothing - and ignore the specified blank-values! Override this methods if the values are used to calculate the two calibration factors.
        /// </summary>
        /// <param name="values">See name</param>
        protected virtual void DoAddBlankInjection(double[] values) {
        }
        /// <summary>
        /// A blank-injection is performed in the run-cycle starting with a wash-and-fill operation and uses a time-controlled positioning of the syringe-pump at a pre-defined position and ending with another wash-and-fill operation to re-position the syringe-pump.
        /// Default behavior, used by AS 341 and 359, is to do nothing - and ignore the specified blank-values! Override this methods if the values are used to calculate the two calibration factors.
        /// </summary>
        /// <param name="values">See name</param>
        /// <param name="timeValues">See values</param>
        protected virtual void DoAddBlankInjection(double[] values, UInt32[] timeValues, out bool approved, out double coeffA, out double coeffB, out double coeffC, out double coeffD, out double Res2Sum) {
           // All outputs are set to zero and approved is false, so callers always get defined
           // values from the base class.
           approved = false;
           coeffA = 0;
           coeffB = 0;
           coeffC = 0;
           coeffD = 0;
           Res2Sum = 0;
        }
        /// <summary>
        /// A blank-injection is performed in the run-cycle starting with a wash-and-fill operation and uses a time-controlled positioning of the syringe-pump at a pre-defined position and ending with another wash-and-fill operation to re-position the syringe-pump.
        /// Default behavior, used by AS 341 and 359, is to do nothing - and ignore the specified blank-values! Override this methods if the values are used to calculate the two calibration factors.
        /// </summary>
        protected virtual void DoAddBlankInjectionCalculated(bool approved, double coeffA, double coeffB, double coeffC, double coeffD, double Res2Sum) {
        }
        /// <summary>
        /// A calibrator-injection is performed in the run-cycle as the second or later in sequence (after the blank injection).
        /// Default behavior, used by AS 341 and 359, is to do nothing - and ignore the specified calibrator-values! Override this methods if the values are used to calculate the two calibration factors.
        /// </summary>
        protected virtual void DoAddCalibratorInjection(double[] values) {
        }
        protected virtual void DoAddCalibratorInjection(double[] values, UInt32[] timeValues, out bool approved, out double coeffA, out double coeffB, out double coeffC, out double coeffD, out double Res2Sum) {
           approved = false;
           coeffA = 0;
           coeffB = 0;
           coeffC = 0;
           coeffD = 0;
           Res2Sum = 0;
        }
        /// <summary>
        /// A calibrator-injection is performed in the run-cycle as the second or later in sequence (after the blank injection).
        /// Default behavior, used by AS 341 and 359, is to do nothing - and ignore the specified calibrator-values! Override this methods if the values are used to calculate the two calibration factors.
        /// </summary>
        protected virtual void DoAddCalibratorInjectionCalculated(bool approved, double coeffA, double coeffB, double coeffC, double coeffD, double Res2Sum) {
        }
        /// <summary>
        /// Calculate concentration from values. This implementation, used by AS 341 and 359, is straight-forward some simple "type-conversion" with fixed offset.
        /// For other implementation of the HAL-abstract par-texture-class - then the result will be "processed" (some calculation will take place)...
        /// </summary>
        /// <param name="values">See name</param>
        protected virtual SampleStatusCode DoSampleInjection(double[] values, out double concentration, out double A, out double B, out double C, out double D) {
            // The base class gives concentration 0 and the failed status, so a subclass must
            // override this to report real samples.
            concentration = 0;
           A = 0;
           B = 0;
           C = 0;
           D = 0;
            return SampleStatusCode.measurement_failed;
        }
        /// <summary>
        /// Calculate concentration from values. This implementation, used by AS 341 and 359, is straight-forward some simple "type-conversion" with fixed offset.
        /// For other implementation of the HAL-abstract par-texture-class - then the result will be "processed" (some calculation will take place)...
        /// </summary>
        /// <param name="values">See name</param>
        protected virtual SampleStatusCode DoSampleInjection(double[] values, UInt32[] timeValues, out double concentration, out double A, out double B, out double C, out double D, bool isControlSample, double mmrc_level, bool minMaxCheck) {
            // Same failure default as the overload without time values.
            concentration = 0;
            A = 0;
            B = 0;
            C = 0;
            D = 0;
            return SampleStatusCode.measurement_failed;
        }
        #endregion
        #region "Thread-Safe wrappers"
        /// <summary>
        /// Only accessible from within Core Library...
        /// </summary>
        internal bool PerformBlankInjectionFirst() {
            return DoPerformBlankInjectionFirst();
        }
        /// <summary>
        /// Only accessible from within Core Library...
        /// </summary>
        internal bool Valid() {
            return IsValid();
        }
        /// <summary>
        /// Only accessible from within Core Library...
        /// </summary>
        internal bool NeedAnotherBlankInjection() {
            return DoNeedAnotherBlankInjection();
        }
        /// <summary>
        /// Only accessible from within Core Library...
        /// </summary>
        internal bool NeedAnotherCalibrationInjection() {
            return DoNeedAnotherCalibrationInjection();
        }

        /// <summary>
        /// Only accessible from within Core Library...
        /// </summary>
        internal void AddBlankInjectionCalculated(bool approved, double coeffA, double coeffB, double coeffC, double coeffD, double Res2Sum) {
            DoAddBlankInjectionCalculated(approved, coeffA, coeffB, coeffC, coeffD, Res2Sum);
        }
        /// <summary>
        /// Only accessible from within Core Library...
        /// </summary>
        internal void AddBlankInjection(double[] compensatedValues) {
            // A null array is dropped here, so the virtual methods never see null values.
            if (compensatedValues == null) { // This may happen if an exception is caught... then we have something to shut-down!
                return;
            }
            DoAddBlankInjection(compensatedValues);
        }
        /// <summary>
        /// Only accessible from within Core Library...
        /// </summary>
        /// <param name="timeValues"></param>
        internal void AddBlankInjection(double[] compensatedValues, UInt32[] timeValues, out bool approved, out double coeffA, out double coeffB, out double coeffC, out double coeffD, out double Res2Sum) {
            // On a null input the same zero and unapproved outputs as the base implementation are
            // returned.
            if (compensatedValues == null) { // This may happen if an exception is caught... then we have something to shut-down!
               approved = false;
               coeffA = 0;
               coeffB = 0;
               coeffC = 0;
               coeffD = 0;
               Res2Sum = 0;
               return;
            }
            DoAddBlankInjection(compensatedValues, timeValues, out approved, out coeffA, out coeffB, out coeffC, out coeffD, out Res2Sum);
        }
        /// <summary>
        /// Only accessible from within Core Library...
        /// </summary>
        internal void AddCalibratorInjectionCalculated(bool approved, double coeffA, double coeffB, double coeffC, double coeffD, double Res2Sum) {
            DoAddCalibratorInjectionCalculated(approved, coeffA, coeffB, coeffC, coeffD, Res2Sum);
        }
        /// <summary>
        /// Only accessible from within Core Library...
        /// </summary>
        internal void AddCalibratorInjection(double[] compensatedValues) {
            if (compensatedValues == null) { // This may happen if an exception is caught... then we have something to shut-down!
                return;
            }
            DoAddCalibratorInjection(compensatedValues);
        }
        /// <summary>
        /// Only accessible from within Core Library...
        /// </summary>
        internal void AddCalibratorInjection(double[] compensatedValues, UInt32[] timeValues, out bool approved, out double coeffA, out double coeffB, out double coeffC, out double coeffD, out double Res2Sum) {
            // This mirrors the null handling of the blank injection.
            if (compensatedValues == null) { // This may happen if an exception is caught... then we have something to shut-down!
               approved = false;
               coeffA = 0;
               coeffB = 0;
               coeffC = 0;
               coeffD = 0;
               Res2Sum = 0;
               return;
            }
            DoAddCalibratorInjection(compensatedValues, timeValues, out approved, out coeffA, out coeffB, out coeffC, out coeffD, out Res2Sum);
        }
        /// <summary>
        /// Only accessible from within Core Library...
        /// </summary>
        internal SampleStatusCode SampleInjection(double[] values, out double concentration, out double A, out double B, out double C, out double D) {
            return DoSampleInjection(values, out concentration, out A, out B, out C, out D);
        }
        /// <summary>
        /// Only accessible from within Core Library...
        /// </summary>
        /// <param name="values">Raw or compensated measures - depending on spwcies/anylyte/ion sensor /solution combination/other</param>
        /// <param name="timeValues">Either time like - time of injection - or measurement index like measurement number</param>
        /// <param name="concentration">result (output)</param>
        /// <param name="isControlSample">is a control sample</param>
        /// <param name="mmrc_level">stable mmrc-value</param>
        /// <param name="minMaxCheck">test value</param>
        internal SampleStatusCode SampleInjection(double[] values, UInt32[] timeValues, out double concentration, out double A, out double B, out double C, out double D, bool isControlSample, double mmrc_level, bool minMaxCheck) {
            return (DoSampleInjection(values, timeValues, out concentration, out A, out B, out C, out D, isControlSample, mmrc_level, minMaxCheck));
        }
        #endregion "Thread-Safe wrappers" 
        #endregion
    }
}
