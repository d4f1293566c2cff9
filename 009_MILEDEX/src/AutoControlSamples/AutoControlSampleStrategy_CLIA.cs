/*
 * Schedules auto-controls per control-sample and analyte pair and judges their results, first
 * against the calibrator's response range and then against the CLIA control levels for the
 * sample's level; it also records operator approval per analyte and level. All pair state sits in
 * lastTests, and every method that reads or writes it locks that list. A pair enters the list on
 * its first ShallRunControl call, due at once, or on AutoControlScheduled. Scheduling stamps the
 * current time, while resets and the run-now methods set the stamp to DateTime.MinValue, which
 * ShallRunControl treats as due; RepeatAutoControlsNow grants one extra run per reset.
 */
using System;
using MILEDEX.Data;
using MILEDEX.Chemistry;
using MILEDEX.Common;
using MILEDEX.CoreLibrary;
using MILEDEX.OSAccess;
using System.Collections.Generic;
using MILEDEX.CannulaStop;
using MILEDEX.SeriesBase;
using MILEDEX.ViewLibrary.Enumerations;
using Analyte = MILEDEX.Chemistry.Analyte;

namespace MILEDEX.AutoControlSamples
{
	/// <summary>
	/// Auto-control strategy that checks the results against the CLIA control levels.
	/// </summary>
	internal class AutoControlSampleStrategy_CLIA : AbstractAutoControlSampleStrategy
	{	
		/// <summary>
		/// Inner class to hold an AutoControlSample, an Analyte and the TimeStamp for the cntrl. 
		/// </summary>
        private class TestTimeContainer
        {
            public AutoControlSample theAutoControlSample;
            /// <summary>
            /// Time the control was last scheduled; DateTime.MinValue marks it as due now.
            /// </summary>
            public DateTime TimeStamp;
            /// <summary>
            /// Set by the run-now methods and shifted by TimeChanged; no other code in this class
            /// reads it.
            /// </summary>
            public DateTime TimeStampAutoControl;
            public Analyte theAnalyte;
            /// <summary>
            /// False until SetAutoControlApproval sets it; read by GetAutoControlsApproval.
            /// </summary>
            public bool Approved;
			/// <summary>
			/// One repeat allowed; RepeatAutoControlsNow spends it, while AutoControlReset and the
			/// run-now methods restore it to 1.
			/// </summary>
			public int remainingRepetitionAttempts = 1;

            public TestTimeContainer( AutoControlSample anAutoControlSample,
                   Analyte anAnalyte, DateTime aTimeStamp )
            {
                this.theAutoControlSample = anAutoControlSample;
                this.TimeStamp = aTimeStamp;
                this.theAnalyte = anAnalyte;
            }
        }
        /// <summary>
        /// Above 10 minutes controls recur after this interval; at or below, they run only when
        /// their stamp has been cleared.
        /// </summary>
        private TimeSpan _testInterval;
        /// <summary>
        /// Holds at most one entry per sample and analyte pair, because both adding methods search
        /// first; every access happens under a lock on this list.
        /// </summary>
        private List<TestTimeContainer> lastTests = new List<TestTimeContainer>();

        internal AutoControlSampleStrategy_CLIA(TimeSpan testInterval)
        {
            this._testInterval = testInterval;
        }

        internal override void RemoveAutocontrol(AutoControlSample autoCtrlSample)
        {
            lock (this.lastTests)
            {
                // Walks backwards so RemoveAt does not shift entries not yet visited; the sample's
                // entries are removed for every analyte.
                for (int i = this.lastTests.Count - 1; i >= 0; i--)
                {
                    if (this.lastTests[i].theAutoControlSample.Equals(autoCtrlSample))
                    {
                        this.lastTests.RemoveAt(i);
                    }
                }
            }
        }
		
		internal override void TimeChanged ( TimeSpan newTimeMinusOldTime )
		{		
			lock (this.lastTests)
			{
				foreach (TestTimeContainer ttc in this.lastTests)
				{  
					// MinValue is left alone so the due marker survives the shift; adding a
					// negative jump to it would also throw ArgumentOutOfRangeException.
					if (ttc.TimeStamp != DateTime.MinValue)
					{
						ttc.TimeStamp = ttc.TimeStamp.Add(newTimeMinusOldTime);
					}
  
					if (ttc.TimeStampAutoControl != DateTime.MinValue)
					{
						ttc.TimeStampAutoControl = ttc.TimeStampAutoControl.Add(newTimeMinusOldTime);
					}
				}
			}
		}
        
        internal override bool ShallRunControl(AutoControlSample aCntrlSample, Analyte theAnalyte)
        {
            lock (this.lastTests)
            {
                foreach (TestTimeContainer ttc in this.lastTests)
                {
                    if (ttc.theAutoControlSample.Equals(aCntrlSample) &&
                        ttc.theAnalyte.Equals(theAnalyte))
                    {
                        // Example with a 60 minute interval and TimeStamp 08:00: at 08:59 the
                        // limit 07:59 is earlier than the stamp, so false; from 09:00 it is true.
                        // A MinValue stamp is always due.
                        if (this._testInterval > TimeSpan.FromMinutes(10))
                        {
                            return ((DateTime.Now.Subtract(_testInterval)) >= ttc.TimeStamp);
                        }
                        else
                        {
                            // Short intervals disable periodic runs: only a stamp cleared by
                            // reset, repeat or run-now makes the control due.
                            if (ttc.TimeStamp.Equals(DateTime.MinValue))
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                }

                // An unknown pair is entered as due, so a new control runs at once and stays due
                // until AutoControlScheduled stamps it.
                this.lastTests.Add(new TestTimeContainer(aCntrlSample, theAnalyte, DateTime.MinValue));
                return true;
            }
        }
		/// <summary>
		/// Check that the result is within the calibrator-response limits and within the CLIA control levels.
		/// </summary>
		/// <param name="aCalibratorType"> The autocontrol calibrator</param>
		/// <param name="theAnalyte"></param>
		/// <param name="attemptNo"> the attempt-number</param>
		/// <param name="measurementStatus"> The measurement-status</param>
		/// <param name="measuredConc">The measured concentration</param>
		/// <returns></returns>
        internal override AutoControlResultEnum CheckAutoControlResponse(CalibratorType aCalibratorType, Analyte theAnalyte, uint attemptNo, SampleStatusCode measurementStatus, double measuredConc)
        {
			// The Min and Max limits come from the analyte's first reagent type, for that
			// reagent's linearity interval.
			ReagentType aReagentType = ReagentType.GetFirstReagentTypeFromAnalyte(theAnalyte);
			CalibratorResponseConstraint crc = aCalibratorType.GetCalibratorResponseConstraintFromReagentType(aReagentType, aReagentType.theLinearityInterval);
			// Any status except measurement_OK returns NotMeasuredYet before any limit is checked,
			// and nothing is logged.
			if(measurementStatus != SampleStatusCode.measurement_OK) {
				return AutoControlResultEnum.NotMeasuredYet;
			} else if(measuredConc > crc.Max) {
				LogMaster.AddToLog(4194304ul, "Auto-control for " + theAnalyte.Code + " HIGH - FAILED, " + measuredConc + " not within limits (" + crc.Min + " - " + crc.Max + ")");
				return AutoControlResultEnum.TooHigh;
			} else if(measuredConc < crc.Min) {
				LogMaster.AddToLog(4194304ul, "Auto-control for " + theAnalyte.Code + " LOW - FAILED, " + measuredConc + " not within limits (" + crc.Min + " - " + crc.Max + ")");
				return AutoControlResultEnum.TooLow;
			}
			else
			{
				bool isInAutocontrolLimits = false;
				double glucoseMultiplier = 1.0;

                // Refreshes the CLIA levels and glucose unit before each comparison so the current
                // settings apply.
                CLIA.UpdateControlLevels();

                // 18.02 is the amount of glucose that is in 1mmol
                if (CLIA.GlucoseUnit.Equals(GlucoseUnitEnum.mg_per_dL))
                {
                    if (theAnalyte.Code.Equals("Glucose"))
                    {
                        glucoseMultiplier = 18.02;
                    }
                }
				
				// AutoControlLow uses the Low levels, AutoControlHigh the Elevated ones, and any
				// other code the Normal ones. Analytes other than the five named leave the flag
				// false, which counts as failed.
				switch ( aCalibratorType.Code )
				{
					case "AutoControlLow":
						if ( theAnalyte.Code.Equals ( "Glucose" ) )
						{
							isInAutocontrolLimits = CLIA.controlLevels.Low.GlucoseControlStatusOK ( measuredConc * glucoseMultiplier );
						}
						else if ( theAnalyte.Code.Equals ( "Lactate" ) )
						{
							isInAutocontrolLimits = CLIA.controlLevels.Low.LactateControlStatusOK ( measuredConc );
						}
						else if ( theAnalyte.Code.Equals ( "Pyruvate" ) )
						{
							isInAutocontrolLimits = CLIA.controlLevels.Low.PyruvateControlStatusOK ( measuredConc );
						}
						else if ( theAnalyte.Code.Equals ( "Glycerol" ) )
						{
							isInAutocontrolLimits = CLIA.controlLevels.Low.GlycerolControlStatusOK ( measuredConc );
						}
						else if ( theAnalyte.Code.Equals ( "Glutamate" ) )
						{
							isInAutocontrolLimits = CLIA.controlLevels.Low.GlutamateControlStatusOK ( measuredConc );
						}
						break;
					default:
						if ( theAnalyte.Code.Equals ( "Glucose" ) )
						{
							isInAutocontrolLimits = CLIA.controlLevels.Normal.GlucoseControlStatusOK ( measuredConc * glucoseMultiplier );
						}
						else if ( theAnalyte.Code.Equals ( "Lactate" ) )
						{
							isInAutocontrolLimits = CLIA.controlLevels.Normal.LactateControlStatusOK ( measuredConc );
						}
						else if ( theAnalyte.Code.Equals ( "Pyruvate" ) )
						{
							isInAutocontrolLimits = CLIA.controlLevels.Normal.PyruvateControlStatusOK ( measuredConc );
						}
						else if ( theAnalyte.Code.Equals ( "Glycerol" ) )
						{
							isInAutocontrolLimits = CLIA.controlLevels.Normal.GlycerolControlStatusOK ( measuredConc );
						}
						else if ( theAnalyte.Code.Equals ( "Glutamate" ) )
						{
							isInAutocontrolLimits = CLIA.controlLevels.Normal.GlutamateControlStatusOK ( measuredConc );
						}
						break;
					case "AutoControlHigh":
						if ( theAnalyte.Code.Equals ( "Glucose" ) )
						{
							isInAutocontrolLimits = CLIA.controlLevels.Elevated.GlucoseControlStatusOK ( measuredConc * glucoseMultiplier );
						}
						else if ( theAnalyte.Code.Equals ( "Lactate" ) )
						{
							isInAutocontrolLimits = CLIA.controlLevels.Elevated.LactateControlStatusOK ( measuredConc );
						}
						else if ( theAnalyte.Code.Equals ( "Pyruvate" ) )
						{
							isInAutocontrolLimits = CLIA.controlLevels.Elevated.PyruvateControlStatusOK ( measuredConc );
						}
						else if ( theAnalyte.Code.Equals ( "Glycerol" ) )
						{
							isInAutocontrolLimits = CLIA.controlLevels.Elevated.GlycerolControlStatusOK ( measuredConc );
						}
						else if ( theAnalyte.Code.Equals ( "Glutamate" ) )
						{
							isInAutocontrolLimits = CLIA.controlLevels.Elevated.GlutamateControlStatusOK ( measuredConc );
						}
						break;
				}

                // Both log lines print the calibrator limits, not the CLIA levels that decided the
                // outcome.
                if (isInAutocontrolLimits)
                {
					LogMaster.AddToLog(4194304ul, "Auto-control for " + theAnalyte.Code + " was successful, " + measuredConc + " within limits (" + crc.Min + " - " + crc.Max + ")");
                    return AutoControlResultEnum.OK;
                }

				LogMaster.AddToLog(4194304ul, "Auto-control for " + theAnalyte.Code + " FAILED, " + measuredConc + " not within limits (" + crc.Min + " - " + crc.Max + ")");
				// A result inside the calibrator range but outside the CLIA level returns
				// NotMeasuredYet, the same value as an unsuccessful measurement, rather than
				// TooHigh or TooLow.
				return AutoControlResultEnum.NotMeasuredYet;
			}
        }
        
        /// <summary>
        /// Stamps the pair with the current time, adding it if unseen, so ShallRunControl waits a
        /// full interval before it is due again.
        /// </summary>
        internal override void AutoControlScheduled(AutoControlSample acs, Analyte theAnalyte)
        {
            DateTime schedTime = DateTime.Now;
            lock (this.lastTests)
            {
                foreach (TestTimeContainer ttc in this.lastTests)
                {
                    if (ttc.theAutoControlSample.Equals(acs) &&
                        ttc.theAnalyte.Equals(theAnalyte))
                    {
                        ttc.TimeStamp = schedTime;
                        return;
                    }
                }

                this.lastTests.Add(new TestTimeContainer(acs, theAnalyte, schedTime));
            }
        }
        
        /// <summary>
        /// Clears the stamp and restores the repeat for the pair; an unknown pair is not added.
        /// </summary>
        internal override void AutoControlReset(AutoControlSample acs, Analyte theAnalyte)
        {
            lock (this.lastTests)
            {
                foreach (TestTimeContainer ttc in this.lastTests)
                {
                    if (ttc.theAutoControlSample.Equals(acs) &&
                        ttc.theAnalyte.Equals(theAnalyte))
                    {
                        ttc.TimeStamp = DateTime.MinValue;
						ttc.remainingRepetitionAttempts = 1;
                        return;
                    }
                }
            }
        }
		/// <summary>
		/// Run the auto-controls again, if repetition attempts remain for the given analyte and level
		/// </summary>
		/// <param name="theAnalyte"> The analyte that must be run</param>
		/// <param name="level"> The level that must be run </param>
		internal override bool RepeatAutoControlsNow( Analyte theAnalyte, string level )
		{
			// Only the first matching entry with a repeat left is cleared and decremented; once
			// spent, calls return false until a reset or run-now restores it. level is matched
			// against the calibrator type code.
			lock ( this.lastTests )
			{
				foreach ( TestTimeContainer ttc in this.lastTests )
				{
					if ( ttc.theAnalyte.Equals ( theAnalyte ) &&
						 ttc.theAutoControlSample.theCalibratorType.Code.Equals ( level ) &&
						 ttc.remainingRepetitionAttempts > 0 )
					{
						ttc.TimeStamp = DateTime.MinValue;
						ttc.remainingRepetitionAttempts--;
						return true;
					}
				}
			}
			return false;
		}
        
        /// <summary>
        /// Marks every matching entry due and restores its repeat. Pairs not yet in the list are
        /// untouched, since only ShallRunControl and AutoControlScheduled add entries.
        /// </summary>
        internal override void RunAutoControlsNow(Analyte theAnalyte, string level)
        {
            DateTime controlScheduleTime = DateTime.Now;
            lock (this.lastTests)
            {
                foreach (TestTimeContainer ttc in this.lastTests)
                {
                    if (ttc.theAnalyte.Equals(theAnalyte) &&
						ttc.theAutoControlSample.theCalibratorType.Code.Equals(level))
                    {
                        ttc.TimeStamp = DateTime.MinValue;
                        ttc.TimeStampAutoControl = controlScheduleTime;
						ttc.remainingRepetitionAttempts = 1;
                    }
                }
            }
        }
        
        /// <summary>
        /// Same as above for all levels of one analyte.
        /// </summary>
        internal override void RunAutoControlsNow(Analyte theAnalyte)
        {
            DateTime controlScheduleTime = DateTime.Now;
            lock (this.lastTests)
            {
                foreach (TestTimeContainer ttc in this.lastTests)
                {
                    if (ttc.theAnalyte.Equals(theAnalyte))
                    {
                        ttc.TimeStamp = DateTime.MinValue;
                        ttc.TimeStampAutoControl = controlScheduleTime;
						ttc.remainingRepetitionAttempts = 1;
                    }
                }
            }
        }
        
        /// <summary>
        /// Same as above for every entry in the list.
        /// </summary>
        internal override void RunAutoControlsNow()
        {
            DateTime controlScheduleTime = DateTime.Now;
            lock (this.lastTests)
            {
                foreach (TestTimeContainer ttc in this.lastTests)
                {
                    ttc.TimeStamp = DateTime.MinValue;
                    ttc.TimeStampAutoControl = controlScheduleTime;
					ttc.remainingRepetitionAttempts = 1;
                }
            }
        }

        /// <summary>
        /// Read on the next ShallRunControl; crossing 10 minutes switches between interval mode and
        /// cleared-stamp mode.
        /// </summary>
        internal override void SetInterval(System.TimeSpan interval)
        {
            this._testInterval = interval;
        }

        /// <summary>
        /// Sets the flag on every entry for the analyte and level; with no such entry nothing is
        /// recorded.
        /// </summary>
        internal override void SetAutoControlApproval ( Analyte theAnalyte, string level, bool approved )
        {
            lock ( this.lastTests )
            {
                foreach ( TestTimeContainer ttc in this.lastTests )
                {
                    if ( ttc.theAnalyte.Equals ( theAnalyte ) &&
                        ttc.theAutoControlSample.theCalibratorType.Code.Equals ( level ) )
                    {
                        ttc.Approved = approved;
                    }
                }
            }
        }

        /// <summary>
        /// Returns false at the first included, unapproved entry for the analyte. The counter also
        /// counts skipped levels, so when only an excluded level is present the result is true;
        /// with no entry for the analyte it is false.
        /// </summary>
        internal override bool GetAutoControlsApproval ( Analyte theAnalyte, bool checkLowControls, bool checkNormalControls, bool checkElevatedControls )
        {
            lock ( this.lastTests )
            {
                int i = 0;

                foreach ( TestTimeContainer ttc in this.lastTests )
                {
                    if ( ttc.theAnalyte.Equals ( theAnalyte ) )
                    {
                        i++;

                        if ( checkLowControls == false )
                        {
                            if ( ttc.theAutoControlSample.theCalibratorType.Code.Equals ( "AutoControlLow" ) )
                            {
                                continue;
                            }
                        }

                        if ( checkNormalControls == false )
                        {
                            // The normal level is matched by the code AutoControlMedium here,
                            // while CheckAutoControlResponse sends every code other than Low and
                            // High to the Normal levels.
                            if ( ttc.theAutoControlSample.theCalibratorType.Code.Equals ( "AutoControlMedium" ) )
                            {
                                continue;
                            }
                        }

                        if ( checkElevatedControls == false )
                        {
                            if ( ttc.theAutoControlSample.theCalibratorType.Code.Equals ( "AutoControlHigh" ) )
                            {
                                continue;
                            }
                        }

                        if ( !ttc.Approved )
                        {
                            return false;
                        }
                    }
                }

                return i > 0;
            }
        }
	}
}
