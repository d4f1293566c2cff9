/*
 * Performs one reagent injection for an analyte: it resolves the reagent and linearity interval,
 * optionally aspirates the sample, then aspirates each reagent composite in turn, starting the
 * measurement thread at the first one, and lets the base FinishUp centre the liquid and collect
 * readings. Locking extends the base set with every composite and its rack and rejects the package
 * when a composite is unprepared, short of volume or in an ejected holder. Air-gap problems found
 * by FinishUp are raised only after the reagents are unlocked and rack status is stored.
 */
using System.Collections.Generic;

using MILEDEX.DeviceProxies;
using MILEDEX.CannulaStop;
using MILEDEX.CoreLibrary;
using MILEDEX.Scheduling;
using MILEDEX.Exceptions;
using TalnoVex;

namespace MILEDEX.WorkPackages
{
	internal class InjectionWP: InjectionBaseWP
	{ 
		protected bool beenToSample = false;
		protected CalibrationManager theCalibrationManager = CalibrationManager.GetUniqueInstance();

		internal bool UseSample = true;
		/// <summary>
		/// When set together with UseSample, no sample is taken; instead the first composite is
		/// aspirated with an extra amount equal to the sample volume.
		/// </summary>
		internal bool UseReagentInsteadOfWashBinForBlank = false;

		internal MILEDEX.Chemistry.Analyte										theAnalyte = null;
		internal Reagent													theReagent = null;
		internal LinearityInterval											theLinearityInterval = null;

		/// <summary>
		/// The base receives true, so air-gap detection always runs for this package.
		/// </summary>
		internal InjectionWP() : base(true) 
		{
		}

		/// <summary>
		/// Analyte, reagent and interval are shared by reference with the copy.
		/// </summary>
		protected override void DoClone(WorkPackage wp)
		{
			base.DoClone (wp);

			if (wp is InjectionWP)
			{
				 (wp as InjectionWP).theAnalyte = theAnalyte;
				 (wp as InjectionWP).theReagent = theReagent;
				 (wp as InjectionWP).theLinearityInterval = theLinearityInterval;
			}
		}

		/// <summary>
		/// Reagent and interval are filled in only when missing; when locking fails, including the
		/// early returns, the finally block resets just the values this call filled in, so the next
		/// attempt resolves them afresh.
		/// </summary>
		protected override bool DoRequestLock(List<LockableResource> items)
		{
			if ((theSample == null) || (!theSample.Valid) ||
				theSample.theRack.theRackHolder.IsEjected())
			{
				return false;
			}

			bool doClearReagent = false;
			bool doClearInterval = false;
			bool requestLockResult = false;
			
			try
			{
				if (theReagent == null)
				{
					theReagent = theCalibrationManager.GetReagent(theAnalyte);
					if (theReagent == null)
					{
						return false;
					}
					else
					{
						doClearReagent = true;
					}
				}

				if (theLinearityInterval == null)
				{
					theLinearityInterval = theReagent.theReagentType.theLinearityInterval;
					doClearInterval = true;
				}

                foreach ( ReagentComposite theComposite in theReagent.theReagentComposite)
				{
					if (!theComposite.HasBeenPrepared())
					{
						return false;
					}

					if (theComposite.theRack.theRackHolder.IsEjected())
					{
						return false;
					}

					// Each composite must hold the volume one injection needs for the chosen
					// interval.
					if (!theComposite.QueryVolume(theComposite.theReagentCompositeType.GetVolumePerInjection(theLinearityInterval)))
					{
						return false;
					}
				}

				if (theReagent != null)
				{
					foreach ( ReagentComposite theComposite in theReagent.theReagentComposite)
					{
						items.Add(theComposite);
						items.Add(theComposite.theRack);
					}
				}

				requestLockResult = base.DoRequestLock(items);
			}
			finally
			{
				if (doClearReagent && (!requestLockResult))
				{
					theReagent = null;
				}

				if (doClearInterval && (!requestLockResult))
				{
					theLinearityInterval = null;
				}
			}

			return requestLockResult;
		}

		protected override void DoExecute()
		{
			// Resolved again here because a failed lock may have cleared it; a missing reagent or
			// a composite with no SampleLocation raises NoReagentException.
			if (theReagent == null)
			{
				theReagent = theCalibrationManager.GetReagent(theAnalyte);
			}

			if (theReagent == null)
			{
				throw new NoReagentException(
					string.Format("{0} reagent bottle removed", theAnalyte.Code),
					theAnalyte.Code);
			}

			for (int i = 0; i < theReagent.theReagentComposite.Count; i++)
			{
				if (theReagent.theReagentComposite[i].SampleLocation == null)
				{
					throw new NoReagentException(
						string.Format("{0} reagent bottle removed", theAnalyte.Code),
						theAnalyte.Code);
				}
			}

			HardwareCommandResult hardwareCommandResult = HardwareCommandResult.All_OK;
			
			// A single water reading at the reagent's wavelength sets the baseline.
			Prepare(theReagent.theReagentType.usedWavelength, 1);
			CheckForAbortAndThrowIfSo();

			uint SampleVolume = 0;
			uint injectedVolumeExtraFirstRun = 0;
			if (this.UseSample)
			{
				if (this.UseReagentInsteadOfWashBinForBlank)
				{
					injectedVolumeExtraFirstRun = theReagent.theReagentType.GetSampleVolume(theLinearityInterval);
				}
				else
				{
					// When the sample position is a SensorPosition, the cannula first moves to an
					// XYZPosition built from it and only then to the sample itself.
					XYZPosition theSensorPosition = theSample.GetPosition().ShallowClone(false);

					if (theSensorPosition != null && theSensorPosition is SensorPosition)
					{
						XYZPosition theAnalyzerPosition = new XYZPosition(false, theSensorPosition);
						hardwareCommandResult |= theCannula.GotoPosition(theAnalyzerPosition);
						CheckForAbortAndThrowIfSo();
						beenToSample = true;
						hardwareCommandResult |= theCannula.GotoPosition(theSample);
					}
					else
					{
						beenToSample = true;
						hardwareCommandResult |= theCannula.GotoPosition(theSample);
					}

					CheckForAbortAndThrowIfSo();
					
					hardwareCommandResult |= thePipettingPump.Aspirate(
						theReagent.theReagentType.GetSampleVolume(theLinearityInterval),
						PipettingPump.Speed.sLow,
						3000
						);

					theSample.DecreaseRemainingVolume(theReagent.theReagentType.GetSampleVolume(theLinearityInterval));

					SampleVolume = theReagent.theReagentType.GetSampleVolume(theLinearityInterval); // uL
				}
			}
			
			// Example: sample volume 10 and composites of 100 and 50 give SampleVolume 10 + 100 +
			// 50 = 160; with the blank flag the first composite is aspirated as 110 and the total
			// is the same.
			for (int i=0; i < theReagent.theReagentComposite.Count; i++)
			{
				CheckForAbortAndThrowIfSo();

                ReagentComposite theReag = theReagent.theReagentComposite[i];

				hardwareCommandResult |= theCannula.GotoPosition(theReag);

				CheckForAbortAndThrowIfSo();

				// ReactionStartTime and the measurement thread start at the first composite,
				// before its aspiration.
				if (i == 0)
				{
					this.theMachine.measurementDevice.theDetector.ReactionStartTime = System.DateTime.Now;
					this.StartMeasurementThread(theReagent.theReagentType.MeasurementInterval, theReagent.theReagentType.NoOfMeasurements, theReagent.theReagentType.DelayTimeInIntervals);
				}

				hardwareCommandResult |= thePipettingPump.Aspirate(
					injectedVolumeExtraFirstRun + theReag.theReagentCompositeType.GetVolumePerInjection(theLinearityInterval),
					PipettingPump.Speed.sLow,
					3000
					);

				theReag.DecreaseRemainingVolume(injectedVolumeExtraFirstRun + theReag.theReagentCompositeType.GetVolumePerInjection(theLinearityInterval));

				SampleVolume += theReag.theReagentCompositeType.GetVolumePerInjection(theLinearityInterval) + injectedVolumeExtraFirstRun;
				// The extra volume applies only to the first composite.
				injectedVolumeExtraFirstRun = 0;
				
			}

			string sFinishUpResult = this.FinishUp(SampleVolume, BoardConfig.Obj.FINISHUP_DELAY);

			foreach (ReagentComposite theReag in theReagent.theReagentComposite)
			{
				LockMechanism.UnlockItem(theReag, this);
				LockMechanism.UnlockItem(theReag.theRack, this);
			}
			this.FlagResourceUnlocked();

			RackManager.GetUniqueInstance().StoreRackStatus();

			// Thrown after the composites are unlocked and rack status is stored, so an air-gap
			// issue still leaves them released.
			if (sFinishUpResult != "")
			{
				throw new MILEDEX.Exceptions.AirGapIssueException(sFinishUpResult);
			}
		}

		protected override void DoGotoSafeHaven(bool aborted, string error)
		{
			base.DoGotoSafeHaven(aborted, error);

			// After a normal run the cannula visits each composite's rack holder normal position
			// and clears the holder's ejected flag; after an abort only the base step runs.
			if (!aborted)
			{
				foreach (ReagentComposite theReag in this.theReagent.theReagentComposite)
				{
					this.theCannula.GotoPosition(theReag.theRack.theRackHolder.NormalPosition);
					theReag.theRack.theRackHolder.SetIsEjected(false);
				}
			}
		}

		/// <summary>
		/// A rack counts when it carries any of the reagent's composites; otherwise the base check
		/// decides.
		/// </summary>
		protected override bool CheckDependentOnRack(Rack aRack)
		{
			if (theReagent != null)
			{
				foreach (ReagentComposite theComposite in theReagent.theReagentComposite)
				{
					if (theComposite.theRack == aRack)
					{
						return true;
					}
				}
			}

			return base.CheckDependentOnRack(aRack);
		}

		protected override bool CheckDependentOnSample(Sample aSample)
		{
			if (theReagent != null)
			{
				foreach (ReagentComposite theComposite in theReagent.theReagentComposite)
				{
					if (theComposite == aSample)
					{
						return true;
					}
				}
			}

			return base.CheckDependentOnSample(aSample);
		}
	}
}
