/*
 * Runs automated analyses of microvial samples by keeping a shared list of waiting
 * sample-injection work packages and handing them to the scheduler. AddRack drops invalid vials,
 * then DoAddVial and AddMDSampleInjectionWP build one package per available analyte for each new
 * active vial, and QueueMDSampleInjectionWP adds it, reprioritizes and requests work. The
 * scheduler calls PerformAction, which executes the package, retries or re-queues it, stores
 * results, reports to the view and finally removes it from the waiting list. The list instance is
 * shared with the current AnalysisOrderPrioritizer, which sorts it and rewrites priorities, and
 * SetAnalysisOrder swaps that strategy under lock(this).
 */
using System.Collections.Generic;
using System.Threading;
using System;
using MILEDEX.Common;

using MILEDEX.Chemistry;
using MILEDEX.WorkPackages;
using MILEDEX.Scheduling;
using MILEDEX.RennodexErrors;
using MILEDEX.Exceptions;
using MILEDEX.CoreLibrary;
using MILEDEX.DeviceProxies;
using MILEDEX.CannulaStop;

using MILEDEX.ViewLibrary.DataClasses;

namespace MILEDEX.Scheduling
{
	/// <summary>
	/// Summary description for AnalysisManager.
	/// </summary>
	/// 
	#region Class AnalysisManager
	internal  class AnalysisManager : 
		Manager
	{
		/// <summary>
		/// Combined with an analyte's injection count to give the retry threshold: AttemptNo &gt;=
		/// 2 + AnalysisInjections - 1; for example 3 injections gives up once AttemptNo reaches 4.
		/// </summary>
		private const int MAXIMUM_ALLOWED_NO_OF_FAILS_FOR_ANALYSIS = 2;

		AnalysisOrderPrioritizer theAnalysisOrderPrioritizer;

		#region Singleton
		private static AnalysisManager uniqueInstance;

		/// <summary>
		/// Creates the instance on the first call and returns that same instance afterwards.
		/// </summary>
		internal static AnalysisManager GetUniqueInstance() 
		{
			if (uniqueInstance == null)
			{
				uniqueInstance = new AnalysisManager();
			}
			return uniqueInstance;
		}

		#endregion

		List<MDSample>				_presentVials = new List<MDSample>();
		List<MDSampleInjectionWP>	_waitingWorkPackages = new List<MDSampleInjectionWP>();
		private Machine theMachine = Machine.GetUniqueInstance();

		public double mmrc_level = 0.5;
		public bool MinMaxInIntervalCheck = true;
		
		private AnalysisManager()
		{
			lock (this)
			{
				// The prioritizer holds a reference to _waitingWorkPackages itself, so sorting it
				// reorders the manager's own queue.
				theAnalysisOrderPrioritizer = new AnalysisOrderPrioritizer_Normal(_waitingWorkPackages);
			}			
		}

		#region Order of Analysis

		/// <summary>
		/// Each strategy is built over the same waiting list; any AnalysisOrder subtype not matched
		/// here throws.
		/// </summary>
		internal void SetAnalysisOrder(AnalysisOrder analysisOrder)
		{
			lock (this)
			{
				if (analysisOrder is AnalysisOrder_Normal)
					theAnalysisOrderPrioritizer = new AnalysisOrderPrioritizer_Normal(_waitingWorkPackages);
				else if (analysisOrder is AnalysisOrder_Chronological)
					theAnalysisOrderPrioritizer = new AnalysisOrderPrioritizer_Chronological(_waitingWorkPackages, ((AnalysisOrder_Chronological)analysisOrder).AnalyzeOldestFirst);
				else if (analysisOrder is AnalysisOrder_Randomized)
					theAnalysisOrderPrioritizer = new AnalysisOrderPrioritizer_Random(_waitingWorkPackages);
				else
					throw new System.ApplicationException("Not implemented");
			}
		}

		#endregion

		/// <summary>
		/// Returns false without storing when the package has no values or no recording; a sample
		/// that is not an MDSample throws.
		/// </summary>
		private bool StoreResult(MDSampleInjectionWP sampleWP)  
		{
			if (sampleWP.Values == null)
				return false;

			if (sampleWP.theRecording!=null)
			{
				if (sampleWP.theSample is MDSample)
				{
					theMachine.theDataHandler.AddMDMeasurement(sampleWP.theRecording.IdentityDB, 
						sampleWP.theCalibration,
						sampleWP.theAnalyte.Code, sampleWP.theAnalyte.StorageUnit.Name, 
						sampleWP.theSample.Timestamp, 
						sampleWP.InjectionTime, 
						sampleWP.AttemptNo, 
						((MDSample)sampleWP.theSample).VialID, 
						((MDSample)sampleWP.theSample).VialNr, 
						sampleWP.operatorIdentity,
						sampleWP.MeasuredConcentration, 
						sampleWP.measurementStatus, 
						sampleWP.WaterLevel, 
						sampleWP.Offset, 
						sampleWP.PolynomeFactor_A,
						sampleWP.PolynomeFactor_B, 
						sampleWP.PolynomeFactor_C, 
						sampleWP.PolynomeFactor_D,
						sampleWP.Values, 
						sampleWP.Times);
				}
				else
				{
					throw new System.ApplicationException("What? Code: s78oqwef"); 
				}
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Resets reagent, status and concentration so a retried package never carries the previous
		/// attempt's result.
		/// </summary>
		private void QueueMDSampleInjectionWP(MDSampleInjectionWP wp)
		{
			wp.theSample.AddWaitingAnalysis();
			lock (_waitingWorkPackages)
			{
				_waitingWorkPackages.Add(wp);
			}
			wp.theReagent = null;
			wp.measurementStatus = SeriesBase.SampleStatusCode.NotDone;
			wp.MeasuredConcentration = Double.NaN;

			// Taken under lock(this) because SetAnalysisOrder may replace the prioritizer
			// concurrently.
			lock (this)
			{
				theAnalysisOrderPrioritizer.Prioritize();
			}

			theScheduler.RequestWork(wp, this);

			// Prioritize rewrote the Priority of every waiting package, so the scheduler is told
			// about each one, not only the new one.
			lock (_waitingWorkPackages)
			{
				foreach (WorkPackage waitingWP in _waitingWorkPackages)
				{
					theScheduler.ChangePriority(waitingWP);
				}
			}
		}

		/// <summary>
		/// Sends AnalyzingSampleRI(true) before executing, and the outer finally sends the matching
		/// false on every exit path.
		/// </summary>
		public override void PerformAction(WorkPackage aWorkPackage)
		{
			ViewFacade vf = ViewFacade.GetUniqueInstance();
			MDSampleInjectionWP wp = aWorkPackage as MDSampleInjectionWP;
			try
			{    			
				if (wp!=null)
				{
					int vialNr = (wp.theSample.SampleLocation as AbstractMicrovialLocation).VialNumber;
					string analyte = wp.theAnalyte.Code;
					vf.DispatchRunInformation(new RunInformation.AnalyzingSampleRI(true, vialNr, analyte));

					bool watchAborted = false;

					try 
					{
						try 
						{
							aWorkPackage.Execute();
						} 
						catch (Exception e) 
						{
							// Aborts go to the outer catch, which marks them so no measurement
							// point is dispatched.
							if (e is WorkPackageAbortedException)
								throw;
							if (!(e is WorkPackageAbortedException))
							{
								if (e is AirGapIssueException)
								{
									if (theMachine.ShowAirGapIssues)
									{
										LogMaster.AppendServiceLog(String.Format("{0} Air Gap Issue exc.: {1}", DateTime.Now.ToString("yyMMdd HH:mm"), e.Message));
									}

									// Air-gap failures count toward the retry limit only when
									// ProcessAirGapIssues is set; otherwise the package is
									// re-queued with an unchanged AttemptNo.
									if (theMachine.ProcessAirGapIssues)
									{
										if (aWorkPackage.AttemptNo >= MAXIMUM_ALLOWED_NO_OF_FAILS_FOR_ANALYSIS + (aWorkPackage as MDSampleInjectionWP).theAnalyte.AnalysisInjections - 1)
										{
											if (theMachine.ShowAirGapIssues)
											{
												theMachine.theErrorHandler.AddErrorReport(new AnalyzeFailedError(analyte, vialNr, false), this, 0);
											}
											throw e;
										}
										++aWorkPackage.AttemptNo;
									}
								}
								else
								{
									if (aWorkPackage.AttemptNo >= MAXIMUM_ALLOWED_NO_OF_FAILS_FOR_ANALYSIS + (aWorkPackage as MDSampleInjectionWP).theAnalyte.AnalysisInjections - 1)
									{
										theMachine.theErrorHandler.AddErrorReport(new AnalyzeFailedError(analyte, vialNr, false), this, 0);
										throw e;
									}
									++aWorkPackage.AttemptNo;
								}
							}

							// Reached for every non-abort failure that is still under the limit;
							// the inner finally still dispatches the current status and
							// concentration before this return completes.
							QueueMDSampleInjectionWP(wp);
							return;
						}

						StoreResult(wp);
					} 
					catch (WorkPackageAbortedException)
					{
						watchAborted = true;
						throw;
					}
					finally 
					{
						if (!watchAborted)
						{
							double newResult = wp.MeasuredConcentration;
							SeriesBase.SampleStatusCode newStatus = wp.measurementStatus;
							Analyte analyte2 = wp.theAnalyte;
							System.DateTime timeStamp = wp.theSample.Timestamp;
							int  vialNr2 = wp.theSample.SampleLocation.VialNumber;
							int bottleNr = wp.theSample.SampleLocation.BottleNumber;
							
							Sample s = wp.theSample;
							string VialID = string.Empty;
							if (s is MDSample)
								VialID = ((MDSample)s).VialID;

							RunInformation.MeasurementPointAddedRI mpar;
							// A vial number of int.MaxValue is treated as having no vial, so the
							// bottle number is reported instead, with the last flag set.
							if (vialNr2 < int.MaxValue)
								mpar = new RunInformation.MeasurementPointAddedRI(newResult, newStatus, analyte2.Code, timeStamp, vialNr2 , VialID, false);
							else
								mpar = new RunInformation.MeasurementPointAddedRI(newResult, newStatus, analyte2.Code, timeStamp, bottleNr, VialID, true);
							vf.DispatchRunInformation(mpar);
						}
					}

					// A ReRun status repeats the same injection under the same limit; at the limit
					// an error report is filed and no further attempt is queued.
					if ((aWorkPackage as MDSampleInjectionWP).measurementStatus == SeriesBase.SampleStatusCode.ReRun)
					{
						if (aWorkPackage.AttemptNo >= MAXIMUM_ALLOWED_NO_OF_FAILS_FOR_ANALYSIS + (aWorkPackage as MDSampleInjectionWP).theAnalyte.AnalysisInjections - 1)
						{
							theMachine.theErrorHandler.AddErrorReport(new AnalyzeFailedError(analyte, vialNr, false), this, 0);
							return;
						}

						++aWorkPackage.AttemptNo;
					
						QueueMDSampleInjectionWP(aWorkPackage as MDSampleInjectionWP);
						return;
					}
					else
					{
						(aWorkPackage as MDSampleInjectionWP).AnalysisInjections--;
						// Each successful injection decrements the remaining count; for example 2
						// injections re-queues once with AttemptNo + 1, then stops when the count
						// reaches 0.
						if ((aWorkPackage as MDSampleInjectionWP).AnalysisInjections > 0)
						{
							++aWorkPackage.AttemptNo;

							QueueMDSampleInjectionWP(aWorkPackage as MDSampleInjectionWP);
							return;
						}
					}
				}
				else
				{
					aWorkPackage.Execute();
				}
			} 
			finally 
			{
				// Removal here is what ForceAnalyzeSynchronous polls for to detect completion.
				if (wp != null)
				{
					lock (_waitingWorkPackages)
					{
                    	_waitingWorkPackages.Remove(wp);
					}

				}

				if (aWorkPackage is MDSampleInjectionWP)
				{
					MDSampleInjectionWP w = aWorkPackage as MDSampleInjectionWP;
					AbstractMicrovialLocation loc = w.theSample.SampleLocation as AbstractMicrovialLocation;
					int   vl = loc.VialNumber;
				
					vf.DispatchRunInformation(new RunInformation.AnalyzingSampleRI(false, vl, w.theAnalyte.Code)); 
				}
			}
		}

		/// <summary>
		/// Puts an aborted package back in the waiting list, reprioritizes and requests it from the
		/// scheduler again.
		/// </summary>
		public override void WorkPackageAborted(WorkPackage aWorkPackage)
		{
			if (aWorkPackage is MDSampleInjectionWP)
			{
				lock (_waitingWorkPackages)
				{
					_waitingWorkPackages.Add(aWorkPackage as MDSampleInjectionWP);
				}				
			}

			lock (this)
			{
				theAnalysisOrderPrioritizer.Prioritize();
			}
			
			theScheduler.RequestWork(aWorkPackage, this);
		}

		/// <summary>
		/// Walks the list backwards so RemoveAt does not shift entries not yet visited; each match
		/// is also withdrawn from the scheduler.
		/// </summary>
		private void DoRemoveWPForVial(MDSample aMicrovial)
		{
			lock (_waitingWorkPackages)
			{	
				for (int i = _waitingWorkPackages.Count-1; i >= 0; i--)
				{
					WorkPackage wp = _waitingWorkPackages[i];
					if ((wp is MDSampleInjectionWP) && (((MDSampleInjectionWP)wp).theSample == aMicrovial))
					{
						theScheduler.WithdrawRequest(wp);
						_waitingWorkPackages.RemoveAt(i);
					}
				}
			}
		}

		private void AddMDSampleInjectionWP(MDSample aMicrovial, Analyte anAnalyte, Reagent aReagent)
		{
			VialLocation vialLocation = aMicrovial.SampleLocation as VialLocation;
			// Vials without an active patient admission get no work package.
			if (vialLocation.activePatientAdmission==null)
				return;

			MDSampleInjectionWP mdSampleInjectionWP = new MDSampleInjectionWP(mmrc_level, MinMaxInIntervalCheck);
			mdSampleInjectionWP.theSample = aMicrovial;
			mdSampleInjectionWP.theAnalyte = anAnalyte;
			mdSampleInjectionWP.AnalysisInjections = anAnalyte.AnalysisInjections;
			mdSampleInjectionWP.theLinearityInterval = ReagentType.GetFirstReagentTypeFromAnalyte(anAnalyte).theLinearityInterval;
			
			mdSampleInjectionWP.theRecording = theMachine.theDataHandler.GetRecording(vialLocation.activePatientAdmission, ((VialLocation)aMicrovial.SampleLocation).CatheterLocation, anAnalyte.Code); 

			// The recording is looked up by admission, catheter location and analyte code, and
			// StoreResult writes nothing when it is null.
			if (mdSampleInjectionWP is AutoControlSampleInjectionWP)
			{
				mdSampleInjectionWP.operatorIdentity = "AlleLia";
			}
			else 
			{
				mdSampleInjectionWP.operatorIdentity = aMicrovial.operatorIdentity;
			}
 
			QueueMDSampleInjectionWP(mdSampleInjectionWP);
		}

		private void DoAddVial(MDSample aMicrovial)
		{
			lock (_presentVials) 
			{
				// The Contains check keeps a vial from getting a second set of packages when its
				// rack is added again.
				if (!_presentVials.Contains(aMicrovial)) 
				{
					_presentVials.Add(aMicrovial);

					// Only active locations get packages; one is built for each analyte in
					// Analyte.availableAnalytes.
					if (((AbstractMicrovialLocation)aMicrovial.SampleLocation).Active())
					{
						foreach (Analyte analyte in Analyte.availableAnalytes)
						{
							Reagent aReagent = CalibrationManager.GetUniqueInstance().GetReagent(analyte);
							AddMDSampleInjectionWP(aMicrovial, analyte, aReagent);
						}
					}
				}
			}
		}

		internal void AddRack(Rack aRack) 
		{
			// Invalid vials are removed first, together with their queued packages, before the
			// rack's vials are added.
			lock (_presentVials) 
			{
				for (int i = _presentVials.Count-1; i >= 0; i--)
				{
					MDSample ms = _presentVials[i];
					if (!ms.Valid) 
					{
						_presentVials.RemoveAt(i);
						DoRemoveWPForVial(ms);
					}
				}
			}

			foreach (VialLocation location in aRack.fVialLocations)
			{
				// Control samples and locations without an MDSample are skipped.
				if (!location.ControlSample && (location.theMicrovial!=null) && location.theMicrovial is MDSample) 
				{
					DoAddVial((MDSample) location.theMicrovial);
				}
			}		
		}

		
		/// <summary>
		/// Blocks the caller until the scheduler has run the package, and returns its concentration
		/// with the compensated values and status through the out parameters.
		/// </summary>
		internal double ForceAnalyzeSynchronous(Sample aMicrovial, Reagent aReagent, 
			LinearityInterval aLinearityInterval, out double[] theSamples, out SeriesBase.SampleStatusCode status)
		{
			MDSampleInjectionWP wp = new MDSampleInjectionWP();
			wp.theSample = aMicrovial;
			wp.theAnalyte = aReagent.theReagentType.theAnalyte;
			wp.theReagent = aReagent;
			wp.theLinearityInterval =  aLinearityInterval;
			wp.ShallRunInProductionState = true;
			// Fixed priority 4335; this package is not created through QueueMDSampleInjectionWP,
			// so no Prioritize call is made here.
			wp.Priority = 1000 + 3335;

			lock (_waitingWorkPackages)
			{
				_waitingWorkPackages.Add(wp);
			}
			theScheduler.RequestWork(wp, this);
			
			// Polls once per second; the package leaving the waiting list, done in PerformAction's
			// finally block, signals completion.
			while(true)
			{
				Thread.Sleep(1000);
				lock (_waitingWorkPackages)
				{
					if (!_waitingWorkPackages.Contains(wp))
					{
							theSamples = wp.CompensatedValues;

						break;
					}
				}
			}
			status = wp.measurementStatus;

			double measurementResult = wp.MeasuredConcentration;
			
			return measurementResult;
		}
	}
	#endregion




	/// <summary>
	/// Base for the queue-ordering strategies: SortList reorders the shared list, then priorities
	/// are reassigned from the resulting positions.
	/// </summary>
	internal abstract class AnalysisOrderPrioritizer
	{
		protected List<MILEDEX.WorkPackages.MDSampleInjectionWP> theWorkPackageList;

		internal AnalysisOrderPrioritizer(List<MILEDEX.WorkPackages.MDSampleInjectionWP> workPackageList)
		{
			theWorkPackageList = workPackageList;
		}

		/// <summary>
		/// Gives the list head the highest priority: with 3 packages, index 0 gets 4083, index 1
		/// gets 4082 and index 2 gets 4081.
		/// </summary>
		protected void ApplyPrioritiesBasedOnListOrder()
		{
			for (int i = theWorkPackageList.Count-1; i >= 0; i--)
			{
				theWorkPackageList[i].Priority = 4080 +  theWorkPackageList.Count - i;
			}
		}

		public void Prioritize()
		{
			// Locks the list itself, the same object the manager locks when adding or removing
			// packages.
			lock (theWorkPackageList)
			{
				SortList();
				ApplyPrioritiesBasedOnListOrder();
			}
		}


		protected abstract void SortList();
		
	
		/// <summary>
		/// Orders by descending Priority; when priorities tie and both samples exist, it can fall
		/// back to sample timestamps.
		/// </summary>
		protected class WPComparerPrio : System.Collections.Generic.IComparer<MILEDEX.WorkPackages.MDSampleInjectionWP>
		{
			private bool doCompareSecondlyByTimeStamps = false;
			private bool olderWPsFirst = false;

			internal WPComparerPrio(bool compareSecondlyByTimeStamps, bool analyzeOlderWPsFirst)
			{
				doCompareSecondlyByTimeStamps = compareSecondlyByTimeStamps;
				olderWPsFirst = analyzeOlderWPsFirst;
			}

			public int Compare(MILEDEX.WorkPackages.MDSampleInjectionWP x, MILEDEX.WorkPackages.MDSampleInjectionWP y)
			{
				MILEDEX.WorkPackages.MDSampleInjectionWP wpx = x;
				MILEDEX.WorkPackages.MDSampleInjectionWP wpy = y;
                
				if ((wpx.Priority == wpy.Priority) && this.doCompareSecondlyByTimeStamps && (wpx.theSample != null) && (wpy.theSample != null))
				{
					if (olderWPsFirst)
					{
						// Ascending timestamps put the older sample first; the else branch
						// reverses this so the newer sample comes first.
						return wpx.theSample.Timestamp.CompareTo(wpy.theSample.Timestamp);
					}
					else
					{
						return wpy.theSample.Timestamp.CompareTo(wpx.theSample.Timestamp);
					}
				}
				return wpy.Priority.CompareTo(wpx.Priority);
			}
		}
	}

	internal class AnalysisOrderPrioritizer_Normal : AnalysisOrderPrioritizer
	{
		internal AnalysisOrderPrioritizer_Normal(List<MILEDEX.WorkPackages.MDSampleInjectionWP> workPackageList) : base(workPackageList)
		{
		}

		/// <summary>
		/// Base priority 4207 plus the reagent's CalibrationPriority, or, without a reagent, a
		/// bonus that is larger for analytes earlier in availableAnalytes, minus a per-vial penalty
		/// of (VialNumber - 1) times the reagent type count.
		/// </summary>
		protected override void SortList()
		{
			foreach (MILEDEX.WorkPackages.MDSampleInjectionWP wPackage in theWorkPackageList)
			{
				int packagePrio = 4207;
                	
				Reagent r = CalibrationManager.GetUniqueInstance().GetReagent(wPackage.theAnalyte);
				if (r == null)
				{			
					// Example: 5 analytes and the analyte at index 0 gives 4207 + 5 = 4212; in
					// vial 3 with 4 reagent types it becomes 4212 - 8 = 4204.
					packagePrio += Analyte.availableAnalytes.Count - Analyte.availableAnalytes.IndexOf(wPackage.theAnalyte);
				}
				else
				{
					packagePrio += r.CalibrationPriority;
				}

				if (wPackage.theSample != null && wPackage.theSample.SampleLocation != null && wPackage.theSample.SampleLocation.VialNumber != int.MaxValue)
				{
					packagePrio = packagePrio - (wPackage.theSample.SampleLocation.VialNumber-1) * ReagentType.availableReagentTypes.Count;
				}
                    
				wPackage.Priority = packagePrio;
			}

			// Sorted by descending priority, with ties putting newer samples first;
			// ApplyPrioritiesBasedOnListOrder then replaces these values with position-based ones.
			theWorkPackageList.Sort(new WPComparerPrio(true, false));
		}
	}

	internal class AnalysisOrderPrioritizer_Random : AnalysisOrderPrioritizer
	{
		internal AnalysisOrderPrioritizer_Random(List<MILEDEX.WorkPackages.MDSampleInjectionWP> workPackageList) : base(workPackageList)
		{
		}

		private void SetRandomPrio()
		{
			// A new generator is seeded from the current time on every call.
			Random rand = new Random((int)(DateTime.Now.Ticks / Int32.MaxValue));
			
			foreach (MILEDEX.WorkPackages.MDSampleInjectionWP wPackage in theWorkPackageList)
			{
				wPackage.Priority = rand.Next(Int32.MinValue, Int32.MaxValue);
			}
		}

		protected override void SortList()
		{
			SetRandomPrio();
			// No timestamp tie-break; order depends only on the random priorities.
			theWorkPackageList.Sort(new WPComparerPrio(false, false));
		}
	}

	internal class AnalysisOrderPrioritizer_Chronological : AnalysisOrderPrioritizer_Normal
	{
		private bool _analyzeOldestFirst;

		internal AnalysisOrderPrioritizer_Chronological(List<MILEDEX.WorkPackages.MDSampleInjectionWP> workPackageList,  bool analyzeOldestFirst) : base(workPackageList)
		{
			_analyzeOldestFirst = analyzeOldestFirst;
		}

		/// <summary>
		/// Runs the normal priority assignment first so the following timestamp sort can fall back
		/// on those priorities.
		/// </summary>
		protected override void SortList()
		{
			base.SortList();
			theWorkPackageList.Sort(new WPComparer());
		}

		protected class WPComparer : System.Collections.Generic.IComparer<MILEDEX.WorkPackages.MDSampleInjectionWP>
		{
			/// <summary>
			/// Earlier sample timestamps come first; for equal timestamps, equal priorities are
			/// ordered by the package's own Timestamp, otherwise the higher priority comes first.
			/// </summary>
			public int Compare(MILEDEX.WorkPackages.MDSampleInjectionWP xWP, MILEDEX.WorkPackages.MDSampleInjectionWP yWP)
			{
				if (!xWP.theSample.Timestamp.Equals(yWP.theSample.Timestamp))
				{
					return xWP.theSample.Timestamp.CompareTo(yWP.theSample.Timestamp);
				}
				else
                    if (xWP.Priority == yWP.Priority)
                        return xWP.Timestamp.CompareTo(yWP.Timestamp);
				return yWP.Priority - xWP.Priority;
			}
		}
	}
}
