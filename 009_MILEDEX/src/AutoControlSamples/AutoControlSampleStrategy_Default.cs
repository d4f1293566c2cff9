/*
 * Auto-control strategy with the same per-pair scheduling bookkeeping as the CLIA strategy, but it
 * judges a result only against the calibrator's response range and keeps no approval. Setting
 * approval does nothing, and reading it always returns true. A pair first seen by ShallRunControl
 * is stamped with the current time and not run. Its first control therefore waits for the
 * interval, or for a reset or run-now when the interval is 10 minutes or less. lastTests is locked
 * around every access.
 */
using System;
using MILEDEX.Data;
using MILEDEX.Chemistry;
using MILEDEX.Common;
using MILEDEX.CoreLibrary;
using System.Collections.Generic;
using MILEDEX.CannulaStop;
using MILEDEX.SeriesBase;
using MILEDEX.ViewLibrary.Enumerations;

namespace MILEDEX.AutoControlSamples
{
	/// <summary>
	/// Summary description for AutoControlSampleStrategy.
	/// </summary>
	internal class AutoControlSampleStrategy_Default : AbstractAutoControlSampleStrategy
	{
        /// <summary>
        /// One entry per control sample and analyte pair; a TimeStamp of DateTime.MinValue means
        /// due now, and remainingRepetitionAttempts allows one repeat.
        /// </summary>
        private class TestTimeContainer
        {
            public AutoControlSample theAutoControlSample;
            public DateTime TimeStamp;
            /// <summary>
            /// Written by the run-now methods and shifted by TimeChanged; nothing in this class
            /// reads it.
            /// </summary>
            public DateTime TimeStampAutoControl;
            public Analyte theAnalyte;
			public int remainingRepetitionAttempts = 1;

            public TestTimeContainer( AutoControlSample anAutoControlSample, Analyte anAnalyte, DateTime aTimeStamp )
            {
                this.theAutoControlSample = anAutoControlSample;
                this.TimeStamp = aTimeStamp;
                this.theAnalyte = anAnalyte;
            }
        }
        /// <summary>
        /// Above 10 minutes controls recur after this interval; at or below, only a cleared stamp
        /// makes them due.
        /// </summary>
        private TimeSpan _testInterval;
        private List<TestTimeContainer> lastTests = new List<TestTimeContainer>();

        internal AutoControlSampleStrategy_Default(TimeSpan testInterval)
        {
            this._testInterval = testInterval;
        }

        internal override void RemoveAutocontrol(AutoControlSample autoCtrlSample)
        {
            lock (this.lastTests)
            {
                // Walks backwards so RemoveAt does not skip entries; drops the sample for every
                // analyte.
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
					// MinValue keeps its due meaning and is not shifted; a negative jump applied
					// to it would throw ArgumentOutOfRangeException.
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
                        // With a 30 minute interval and a stamp of 10:00, the control is due from
                        // 10:30; a MinValue stamp is always due.
                        if (this._testInterval > TimeSpan.FromMinutes(10))
                        {
                            return ((DateTime.Now.Subtract(_testInterval)) >= ttc.TimeStamp);
                        }
                        else
                        {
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

                // A new pair is stamped now and reported as not due.
                this.lastTests.Add(new TestTimeContainer(aCntrlSample, theAnalyte, DateTime.Now));
                return false;
            }
        }
        
        internal override AutoControlResultEnum CheckAutoControlResponse(CalibratorType aCalibratorType, Analyte theAnalyte, uint attemptNo, SampleStatusCode measurementStatus, double measuredConc)
        {
			ReagentType aReagentType = ReagentType.GetFirstReagentTypeFromAnalyte(theAnalyte);
			CalibratorResponseConstraint crc = aCalibratorType.GetCalibratorResponseConstraintFromReagentType(aReagentType, aReagentType.theLinearityInterval);
			// Only three verdicts come from a measured result: TooHigh above Max, TooLow below
			// Min, and otherwise OK, with Min and Max themselves accepted. A failed measurement
			// returns NotMeasuredYet without logging.
			if(measurementStatus != SampleStatusCode.measurement_OK) {
				return AutoControlResultEnum.NotMeasuredYet;
			} else if(measuredConc > crc.Max) {
				LogMaster.AddToLog(4194304ul, "Auto-control for " + theAnalyte.Code + " HIGH - FAILED, " + measuredConc + " not within limits (" + crc.Min + " - " + crc.Max + ")");
				return AutoControlResultEnum.TooHigh;
			} else if(measuredConc < crc.Min) {
				LogMaster.AddToLog(4194304ul, "Auto-control for " + theAnalyte.Code + " LOW - FAILED, " + measuredConc + " not within limits (" + crc.Min + " - " + crc.Max + ")");
				return AutoControlResultEnum.TooLow;
			} else {
				LogMaster.AddToLog(4194304ul, "Auto-control for " + theAnalyte.Code + " was successful, " + measuredConc + " within limits (" + crc.Min + " - " + crc.Max + ")");
				return AutoControlResultEnum.OK;
			}
        }
        
        internal override void AutoControlScheduled(AutoControlSample acs, Analyte theAnalyte)
        {
            // Stamps the pair now, adding it if unseen.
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
        
        internal override void AutoControlReset(AutoControlSample acs, Analyte theAnalyte)
        {
            // Clears the stamp and restores the one repeat; an unknown pair is ignored.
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
			// Clears the first matching entry that still has its repeat and spends it; returns
			// false once spent, until a reset or run-now restores it.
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


        internal override void RunAutoControlsNow(Analyte theAnalyte, string level)
        {
            // Marks every matching entry due and restores its repeat; entries missing from the
            // list are not created.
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

		internal override void RunAutoControlsNow(Analyte theAnalyte)
		{
			// Same as above for all levels of the analyte.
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
        
        internal override void RunAutoControlsNow()
        {
            // Same as above for every entry.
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

        internal override void SetInterval(System.TimeSpan interval)
        {
            // Takes effect on the next ShallRunControl.
            this._testInterval = interval;
        }

		/// <summary>
		/// Approval is not tracked by this strategy.
		/// </summary>
		internal override void SetAutoControlApproval ( Analyte theAnalyte, string level, bool approved )
		{

        }

		/// <summary>
		/// Always true, whatever the analyte or the chosen levels.
		/// </summary>
		internal override bool GetAutoControlsApproval ( Analyte theAnalyte, bool checkLowControls, bool checkNormalControls, bool checkElevatedControls )
		{

            return true;
        }
	}
}
