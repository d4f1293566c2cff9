/*
 * Handles rack insertion and ejection on the instrument and queues the piercing and mixing work
 * that racks' bottles need. Rack moves, piercing and mixing are each wrapped in a work package,
 * recorded in activeWPs and handed to the scheduler. The scheduler then calls back into
 * PrepareAction and PerformAction, and PerformAction runs the package and drops it from activeWPs.
 * When a rack goes in, it is registered with the data handler and several managers and its bottle
 * contents are sent to the view; when it comes out, it is released from them and packages that
 * depend on it are dropped. DoCheckStatus re-checks mixing and piercing for every removable rack
 * and for the custom reagent rack.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;



using MILEDEX.WorkPackages;
using MILEDEX.RunInformation;

using MILEDEX.ViewLibrary.DataClasses;
using MILEDEX.DeviceProxies;
using MILEDEX.CannulaStop;

namespace MILEDEX.Scheduling
{
	/// <summary>
	/// The Rack MANAGER.
	/// </summary>	
	internal class RackManager : ActiveManager
	{
		/// <summary>
		/// Set while a rack is being detached or attached, in RemovableRackEjected and in the
		/// insert path of PerformAction; both paths clear it in a finally block so an exception
		/// cannot leave it set.
		/// </summary>
		internal bool RackIsChanging=false;
		private static RackManager uniqueInstance = null;
		private const uint MAX_ATTEMPTS = 5;

		/// <summary>
		/// Creates the instance on the first call and returns that same instance on every later
		/// call.
		/// </summary>
		internal static RackManager GetUniqueInstance()
		{
			if(uniqueInstance == null)
				uniqueInstance = new RackManager();
			return uniqueInstance;
		}

		/// <summary>
		/// These collaborators are fetched once, when the single instance is built.
		/// </summary>
		private MILEDEX.DeviceProxies.Machine theMachine = MILEDEX.DeviceProxies.Machine.GetUniqueInstance();
		private CalibrationManager theCalibrationManager = CalibrationManager.GetUniqueInstance();
		private AnalysisManager theAnalysisManager = AnalysisManager.GetUniqueInstance();
		private QCManager theQCManager = QCManager.GetUniqueInstance();
		private ProductionManager theProductionManager = ProductionManager.GetUniqueInstance();
		private MrMuscle theMrMuscle = MrMuscle.GetUniqueInstance();
		private MILEDEX.CoreLibrary.ViewFacade theViewFacade = MILEDEX.CoreLibrary.ViewFacade.GetUniqueInstance();

		/// <summary>
		/// Racks currently in holders whose racks can be removed. DispatchRackInjectedInformation
		/// adds to it, ejection removes from it, and GetRackCode and DoCheckStatus walk it.
		/// </summary>
		private List<Rack> theRemovableRacks = new List<Rack>();

		/// <summary>
		/// Packages requested from the scheduler and not yet performed. Guarded by a lock on the
		/// list itself, and used to avoid queuing the same mixing or piercing twice.
		/// </summary>
		private List<WorkPackage>
			activeWPs = new List<WorkPackage>();

		private RackManager() {}

		/// <summary>
		/// Sums the vial locations over holders that have a rack; for example, racks with 10 and 24
		/// vials plus an empty holder give 34.
		/// </summary>
		public int NoOfVials
		{
		
			get
			{
				int result = 0;

				lock(theMachine.theRackHolders)
				{
					foreach(RackHolder rh in theMachine.theRackHolders)
						if(rh.theRack != null)
							result += rh.theRack.fVialLocations.Count;
				}

				return result;
			}
		}
		/// <summary>
		/// GetRackCode
		/// </summary>
		internal string GetRackCode()
		{
			// Returns the code of the first ReagentSet among the removable racks, or an empty
			// string when none is present.
			foreach(Rack rack in theRemovableRacks)
			{
				if (rack is ReagentSet)
					return((ReagentSet)rack).RackCode;
			}
			return(""); 
		}

		/// <summary>
		/// Holders are matched by MotorCode, not by reference, so any pending MixReagentsWP for a
		/// holder on the same motor counts.
		/// </summary>
		protected bool MixingIsUnderWay(RackHolder aRackHolder)
		{
			lock(activeWPs)
				foreach(WorkPackage wp in activeWPs)
					if(wp is MixReagentsWP
						&& (wp as MixReagentsWP).theRackHolder.MotorCode == aRackHolder.MotorCode)
						return true;
				
			return false;
		}

		protected void CheckMix(Rack aRack)
		{
			// Mixing is queued only if the rack is unmixed, no mix is pending for its holder, and
			// it holds reagent composite locations or a custom bottle whose solution is a
			// ReagentComposite.
			if(!aRack.HasBeenMixed && !MixingIsUnderWay(aRack.theRackHolder))
			{
				bool needsMixing = aRack.fReagentCompositeLocations.Count > 0;
				if(!needsMixing)
					foreach(BottlePosition bp in aRack.fCustomBottleLocations)
						if(bp.PresentSolution is ReagentComposite)
						{
							needsMixing = true;
							break;
						}
				if(needsMixing)
				{
					MixReagentsWP wp = new MixReagentsWP();

					wp.theRackHolder = aRack.theRackHolder;

					// The package goes into activeWPs before it is requested, so the next
					// MixingIsUnderWay check sees it and does not queue a second mix.
					lock(activeWPs)
						activeWPs.Add(wp);

					theScheduler.RequestWork(wp, this);
				}
			}
		}

		internal void PierceAllBottles()
		{
			// Every bottle position on the machine becomes one piercing point of a single package.
			PrePiercingWP wp = new PrePiercingWP(true);

			// activeWPs is locked before theBottlePositions, the same nesting that CheckPierce and
			// the injection path avoid contradicting.
			lock(activeWPs)
			{
				lock(theMachine.theBottlePositions)
					foreach(BottlePosition bp in theMachine.theBottlePositions)
					{
						// A shallow clone of the bottle position gets the piercing position's
						// steps-after-sensor, so the bottle's own position object keeps its value.
						SensorPosition p = ((SensorPosition)bp.GetPosition().ShallowClone(false));
						p.SetStepsAfterSensor(bp.PiercingPosition.StepsAfterSensor);
						wp.AddPiercingPoint(bp.PiercingPosition,p,bp,null);
					}
				activeWPs.Add(wp);
			}

			theScheduler.RequestWork(wp, this);
		}

		private void CheckPierce(Rack aRack)
		{
			if(!aRack.HasBeenPierced)
			{
				PrePiercingWP wp = new PrePiercingWP(false);

				lock(activeWPs)
				{
					// For a reagent set, the whole rack is skipped if any pending package already
					// pierces it; otherwise a point is added for each filled calibrator and
					// reagent composite location.
					if(aRack is ReagentSet)
					{
						foreach(WorkPackage activeWP in activeWPs)
							if(activeWP is PrePiercingWP && ((PrePiercingWP)activeWP).IsToPierceRack(aRack))
								return;

						foreach(MILEDEX.CannulaStop.CalibratorLocation cl in aRack.fCalibratorLocations)
						{
							if(cl.calibrator != null)
							{
								SensorPosition p = ((SensorPosition)cl.calibrator.GetPosition().ShallowClone(false));
								p.SetStepsAfterSensor(cl.PiercingPosition.StepsAfterSensor);
								wp.AddPiercingPoint(cl.PiercingPosition,p,aRack);
							}
						}
						foreach(MILEDEX.CannulaStop.ReagentCompositeLocation rcl in aRack.fReagentCompositeLocations)
						{
							if(rcl.theReagentComposite != null)
							{
								SensorPosition p = ((SensorPosition)rcl.theReagentComposite.GetPosition().ShallowClone(false));
								p.SetStepsAfterSensor(rcl.PiercingPosition.StepsAfterSensor);
								wp.AddPiercingPoint(rcl.PiercingPosition,p,aRack);
							}
						}
					}
					else
					{
						// For other racks, each custom bottle is checked on its own, so bottles
						// already covered by a pending package are left out while the rest are
						// still queued.
						foreach(BottlePosition bp in aRack.fCustomBottleLocations)
						{
							//Check whether pierce information for this bottle has already been presented
							bool alreadyPresentPierceInfo = false;
							foreach(WorkPackage activeWP in activeWPs)
								if(activeWP is PrePiercingWP 
									&& (activeWP as PrePiercingWP).IsToPierceBottlePos(bp))
								{
									alreadyPresentPierceInfo = true;
									break;
								}

							if(!alreadyPresentPierceInfo)
							{
								// Empty positions and bottles that are already pierced get no
								// point.
								if (bp.PresentSolution != null && !bp.HasBeenPierced)
								{
									SensorPosition p = ((SensorPosition)bp.GetPosition().ShallowClone(false));
									p.SetStepsAfterSensor(bp.PiercingPosition.StepsAfterSensor);
									wp.AddPiercingPoint(bp.PiercingPosition,p, bp,aRack);
								}
							}
						}
					}

					// The package is queued whenever the rack is unpierced and has not returned
					// early above.
					activeWPs.Add(wp);
				}

				theScheduler.RequestWork(wp, this);
			}
		}

		/// <summary>
		/// Handler subscribed for custom bottle positions during injection; a new solution triggers
		/// a piercing check of that solution's rack.
		/// </summary>
		internal void PresentSolutionChanged(BottlePosition bp)
		{
			if(bp.PresentSolution != null && bp.PresentSolution.theRack != null)
				CheckPierce(bp.PresentSolution.theRack);
		}

		/// <summary>
		/// Ejection bookkeeping: it blanks the view for blocked positions, forgets the rack,
		/// releases it from the data handler and managers, drops dependent packages, and reports
		/// the ejection last.
		/// </summary>
		private void DispatchRackEjectedInformation(RackHolder aRackHolder)
		{
			Rack rack = aRackHolder.theRack;
			if(rack == null)
				return;

			RackEjectedRI e = new RackEjectedRI();

			// When a reagent set leaves, every position it blocked is shown to the view as holding
			// no bottle.
			if(rack is ReagentSet)
				lock(theMachine.theBottlePositions)
				{
					for(int i=theMachine.theBottlePositions.Count - 1;i >= 0;i--)
					{
						BottlePosition bp = theMachine.theBottlePositions[i];
						if(bp.BlockedByReagentSet)
						{
							BottlePositionRI bpri = new BottlePositionRI();
							bpri.Position = bp.BottleNumber;
							bpri.Content = new BottleInfo_No_Bottle();
							theViewController.DispatchRunInformation(bpri);
						}
					}
				}


			lock(theRemovableRacks)
				theRemovableRacks.Remove(rack);

			theMachine.theDataHandler.ReleaseRack(rack);
			theCalibrationManager.ReleaseRack(rack);
			theQCManager.ReleaseRack(rack);
			theProductionManager.ReleaseRack(rack);
			theMrMuscle.ReleaseRack(rack);

			// The loop runs backwards so that removing an entry does not skip the next one.
			lock(activeWPs)
				for(int i= activeWPs.Count - 1;i >= 0;i--)
				{
					WorkPackage awp = activeWPs[i];
					if(awp.DependentOnRack(rack))
						activeWPs.Remove(awp);
				}

			// The event is filled from the rack only after the rack has been released everywhere.
			rack.UpdateRackRI(e);
			theViewController.DispatchRunInformation(e);
		}

		internal void DispatchRackInjectedInformation(Rack aRack)
		{
			// Only removable holders are checked for physical presence, and that check is skipped
			// while reagent polling is inhibited. A missing rack reports NoRackRI plus an error
			// and registers nothing.
			if((aRack.theRackHolder.RackCanBeRemoved)) 
			{
				if(!aRack.RackIsPhysicallyPresent() && !theMachine.theVialDetector.InhibitPollingReagents)
				{
					MILEDEX.CoreLibrary.ViewFacade.GetUniqueInstance().DispatchRunInformation(new MILEDEX.RunInformation.NoRackRI());
					theMachine.theErrorHandler.AddErrorReport(new MILEDEX.RennodexErrors.RackInsertCodeButNoRackError(),this);
					return;
				}

				lock(theRemovableRacks)
					theRemovableRacks.Add(aRack);
			}

			// For a reagent set, the positions it blocks are first shown as empty, then each of
			// its locations is shown with PartOfReagentSet set.
			if(aRack is ReagentSet)
			{
				lock(theMachine.theBottlePositions)
					for(int i=theMachine.theBottlePositions.Count - 1;i >= 0;i--)
					{
						BottlePosition bp = theMachine.theBottlePositions[i];
						if(bp.BlockedByReagentSet)
							theViewFacade.UpdateBottlePosition(bp.BottleNumber,new MILEDEX.ViewLibrary.DataClasses.BottleInfo_No_Bottle());
					}

				foreach(MILEDEX.CannulaStop.ReagentCompositeLocation rcl in aRack.fReagentCompositeLocations)
				{
					BottlePositionRI bp = new BottlePositionRI();
					bp.Position = rcl.BottleNumber;
					bp.Content = rcl.theReagentComposite.CreateBottleInfo();
					bp.PartOfReagentSet = true;

					theViewController.DispatchRunInformation(bp);
				}

				foreach(MILEDEX.CannulaStop.AutoControlLocation acl in aRack.fAutoControlLocations)
				{
					BottlePositionRI bp = new BottlePositionRI();
					bp.Position = acl.BottleNumber;
					bp.Content = acl.theAutoControlSample.CreateBottleInfo();
					bp.PartOfReagentSet = true;

					theViewController.DispatchRunInformation(bp);
				}

				foreach(MILEDEX.CannulaStop.CalibratorLocation cl in aRack.fCalibratorLocations)
				{
					BottlePositionRI bp = new BottlePositionRI();
					bp.Position = cl.BottleNumber;
					bp.Content = cl.calibrator.CreateBottleInfo();
					bp.PartOfReagentSet = true;

					theViewController.DispatchRunInformation(bp);
				}

				foreach(MILEDEX.CannulaStop.ServiceCompositeLocation scl in aRack.fServiceCompositeLocations)
				{
					BottlePositionRI bp = new BottlePositionRI();
					bp.Position = scl.BottleNumber;
					bp.Content = scl.theServiceComposite.CreateBottleInfo();
					bp.PartOfReagentSet = true;

					theViewController.DispatchRunInformation(bp);
				}
			}

			foreach(MILEDEX.CannulaStop.BottlePosition bp in aRack.fCustomBottleLocations)
			{
				lock(theMachine.theBottlePositions)
				{
					// The Contains check keeps the event handler from being subscribed again when
					// the same rack is injected again.
					if(!theMachine.theBottlePositions.Contains(bp))
					{
						theMachine.theBottlePositions.Add(bp);
						bp.OnPresentSolutionChanged += new BottlePosition.OnPresentSolutionChangedDelegate(PresentSolutionChanged);
					}

					// A position blocked by a reagent set is left alone in the view while any
					// reagent set is among the removable racks, so the set's display is not
					// overwritten.
					bool blocked = false;
					if(bp.BlockedByReagentSet)
						foreach(Rack rack in this.theRemovableRacks)
							if(rack is ReagentSet)
							{
								blocked = true;
								break;
							}

					if(!blocked)
						if(bp.PresentSolution == null)
							MILEDEX.CoreLibrary.ViewFacade.GetUniqueInstance().UpdateBottlePosition(bp.BottleNumber,new MILEDEX.ViewLibrary.DataClasses.BottleInfo_No_Bottle());
						else
							MILEDEX.CoreLibrary.ViewFacade.GetUniqueInstance().UpdateBottlePosition(bp.BottleNumber,bp.PresentSolution.CreateBottleInfo());
				}
			}
			theMachine.theDataHandler.AddRack(aRack);
			theCalibrationManager.AddRack(aRack);
			theAnalysisManager.AddRack(aRack);
			theQCManager.AddRack(aRack);
			theProductionManager.AddRack(aRack);
			theMrMuscle.AddRack(aRack);

			// A rack that carries a wash bin location replaces the cannula's wash bin and
			// above-wash-bin locations.
			if(aRack.fWashBinLocation != null)
			{
				MILEDEX.DeviceProxies.Cannula.GetUniqueInstance().theWashBinLocation = aRack.fWashBinLocation;
				MILEDEX.DeviceProxies.Cannula.GetUniqueInstance().theAboveWashBinLocation = aRack.fAboveWashBinLocation;
			}

			if(aRack.theRackHolder.RackCanBeRemoved)
			{
				RackInsertedRI e = new RackInsertedRI(true);
				aRack.UpdateRackRI(e);

				theViewController.DispatchRunInformation(e);
			}

			// Forcing status checks lets the new rack's piercing and mixing be queued right away.
			theCalibrationManager.ForceCheckStatus();
			theQCManager.ForceCheckStatus();
			this.ForceCheckStatus();
		}

		internal void RemovableRackEjected(RackHolder aRackHolder)
		{
			RackIsChanging = true;

			try
			{
				DispatchRackEjectedInformation(aRackHolder);

				// The holder is locked so that saving the rack, detaching it and saving the holder
				// happen as one step; the rack is saved before it is detached.
				lock(aRackHolder)
				{
					Rack rack = aRackHolder.theRack;

					if(rack != null)
					{
						rack.SaveStatus();
					}

					aRackHolder.DetachRack(rack);

					aRackHolder.SaveStatus();
				}
			}
			finally
			{
				RackIsChanging = false;
			}
		}

		/// <summary>
		/// Returns null when no holder matches the code, the holder is empty, or its rack is not a
		/// ReagentSet.
		/// </summary>
		internal string CurrentReagentSetCode(uint rackHolderCode)
		{
			foreach(RackHolder rackHolder in theMachine.theRackHolders)
				if(rackHolder.CodeAndShellOrder == rackHolderCode)
				{
					lock(rackHolder)
					{
						if(rackHolder.theRack == null || (! (rackHolder.theRack is ReagentSet)))
							return null;
		
						return ((ReagentSet)rackHolder.theRack).RackCode;
					}
				}

			return null;
		}

		/// <summary>
		/// Returns false with zero codes and DateTime(0) when the holder is missing, empty or not
		/// holding a ReagentSet; the break leaves the loop to reach those defaults.
		/// </summary>
		internal bool CurrentReagentSet(uint rackHolderCode, out DateTime expireDate, out uint typeCode, out uint individualCode)
		{
			foreach(RackHolder rackHolder in theMachine.theRackHolders)
				if(rackHolder.CodeAndShellOrder == rackHolderCode)
				{
					lock(rackHolder)
					{
						if(rackHolder.theRack != null && (rackHolder.theRack is ReagentSet))
						{
							expireDate = ((ReagentSet)rackHolder.theRack).ExpireDate;
							typeCode = ((ReagentSet)rackHolder.theRack).TypeCode;
							individualCode = ((ReagentSet)rackHolder.theRack).IndividualCode;
							return true;
						}
						else
							break;
					}
				}
	
			expireDate = new DateTime(0);
			typeCode = 0;
			individualCode = 0;

			return false;
		}

		internal void StoreRackStatus()
		{
			lock(theRemovableRacks)
				foreach(Rack rack in theRemovableRacks)
				{
					rack.SaveStatus();
				}

			// Remaining volumes are cast to int before they are written for each filled bottle
			// position.
			foreach(BottlePosition bp in theMachine.theBottlePositions)
			{
				if(bp.PresentSolution != null)
					theMachine.theDBController.UpdateBottlePosition_RemainingVolume(bp.BottleNumber,(int)bp.PresentSolution.RemainingVolume);
			}
		}

		/// <summary>
		/// A rack code is attached only when inserting. If no holder matches rackHolderCode,
		/// theRackHolder stays unset. When ejecting, every holder's RackChangeRequestTime is
		/// stamped, not just the target's.
		/// </summary>
		private void DoRackInOut(uint rackHolderCode,bool ejectRack,string rackCode)
		{
			MoveRackWP wp =  new MoveRackWP(ejectRack);
			wp.Eject = ejectRack;

			if(!ejectRack)
				wp.RackString = rackCode;

			foreach(RackHolder rh in theMachine.theRackHolders)
			{
				if(rh.CodeAndShellOrder == rackHolderCode)
					wp.theRackHolder = rh;

				if(ejectRack)
					rh.RackChangeRequestTime = System.DateTime.Now;
			}

			lock(activeWPs)
				activeWPs.Add(wp);

			Scheduler.GetUniqueInstance().RequestWork(wp,this);
		}

		internal void RackIn(uint rackHolderCode, string rackCode)
		{
			DoRackInOut(rackHolderCode,false,rackCode);
		}

		internal void RackOut(uint rackHolderCode)
		{
			DoRackInOut(rackHolderCode,true,null);
		}

		/// <summary>
		/// Withdraws the latest-added pending eject package for the holder and returns true;
		/// pending insert packages are never cancelled here.
		/// </summary>
		internal bool CancelOpenRackHolder(uint rackHolderCode)
		{
			lock (activeWPs)
			{
				for(int i = activeWPs.Count - 1; i >= 0; i--)
				{
					WorkPackage wp = activeWPs[i];
					if(wp is MoveRackWP)
					{
						MoveRackWP mrwp = (MoveRackWP)wp;

						if(mrwp.HandlesRackHolder(rackHolderCode) && mrwp.Eject)
						{
							theScheduler.WithdrawRequest(mrwp);
							activeWPs.Remove(mrwp);
							return true;
						}
					}
				}
			}

			return false;
		}

		protected override void DoCheckStatus()
		{	
			foreach(Rack rack in theRemovableRacks)
			{
				CheckMix(rack);
				CheckPierce(rack);
			}
			
			CheckMix(theMachine.theCustomReagentRack);
			CheckPierce(theMachine.theCustomReagentRack);
		}
	
		public override bool PrepareAction(MILEDEX.WorkPackages.WorkPackage aWorkPackage)
		{
			// Only the three package kinds this class creates are accepted, and only once their
			// lock is obtained.
			return ((aWorkPackage is MoveRackWP || aWorkPackage is PrePiercingWP|| aWorkPackage is MixReagentsWP)
				&& aWorkPackage.RequestLock());
		}

		public override void PerformAction(MILEDEX.WorkPackages.WorkPackage aWorkPackage)
		{
			try
			{
				if(aWorkPackage is MoveRackWP)
				{
					MoveRackWP wp = aWorkPackage as MoveRackWP;
								
					// Ejection bookkeeping runs before the move is executed.
					if(wp.Eject)
					{
						if(wp.theRackHolder.RackCanBeRemoved)
							RemovableRackEjected(wp.theRackHolder);
						else
							DispatchRackEjectedInformation(wp.theRackHolder);
						wp.Execute();
					}
					else
					{
						// For a removable holder the move runs first; a rack is attached only if a
						// code was supplied and a rack is physically present.
						if(wp.theRackHolder.RackCanBeRemoved)
						{
							wp.Execute();

							if(wp.RackString.Length > 0)
							{
								if(wp.theRackHolder.RackIsPhysicallyPresent(null))
								{
									try
									{
										uint typeCode;
										uint individualCode;
										DateTime expireDate;
										MILEDEX.Common.RackCodeConverter.Decode(wp.RackString,out typeCode,out individualCode,out expireDate);
										this.RackIsChanging = true;
										try
										{
											bool useOldRack;
											Rack newRack = MILEDEX.CoreLibrary.DBController.GetUniqueInstance().GetRack(out useOldRack,typeCode,individualCode,expireDate);
											
											// An unknown code reports a failed insertion and
											// attaches nothing.
											if(newRack == null)
											{
												theViewController.DispatchRunInformation(new MILEDEX.RunInformation.RackInsertedRI(false));
											}
											else
											lock(wp.theRackHolder)
											{
												wp.theRackHolder.AttachRack(newRack);
												// If the attached rack is not detected, it is
												// detached and an exception is thrown; the catch
												// below reports NoRackRI, and the finally clears
												// RackIsChanging.
												if(!newRack.RackIsPhysicallyPresent())
												{
													wp.theRackHolder.DetachRack(newRack);
													theMachine.theErrorHandler.AddErrorReport(new MILEDEX.RennodexErrors.RackInsertCodeButNoRackError(),this);
													throw new ApplicationException("Reagent set not present");
												}

												// FirstUsage is stamped only when the database
												// supplied a rack that was not reused (useOldRack
												// false) and that rack is a reagent set.
												if(!useOldRack && newRack is ReagentSet)
													((ReagentSet)newRack).FirstUsage = System.DateTime.Now;

												newRack.SaveStatus();
												wp.theRackHolder.SaveStatus();
											}
									
											// Injection is reported outside the holder lock, after
											// the rack and holder status are saved.
											if(newRack != null)
												DispatchRackInjectedInformation(newRack);
										}
										finally
										{
											this.RackIsChanging = false;
										}
									}
									catch
									{
										theViewFacade.DispatchRunInformation(new MILEDEX.RunInformation.NoRackRI());
									}
								}
								else
								{
									theMachine.theErrorHandler.AddErrorReport(new MILEDEX.RennodexErrors.RackInsertCodeButNoRackError(),this);
									theViewFacade.DispatchRunInformation(new MILEDEX.RunInformation.NoRackRI());
								}
							}
						}
						else
						{
							// For a non-removable holder, the rack already in the holder is
							// reported as injected after the move.
							wp.Execute();
							DispatchRackInjectedInformation(wp.theRackHolder.theRack);
						}
					}

					// The holder state is reported after both ejections and insertions.
					RackHolderRI rackInformation = new RackHolderRI();
					rackInformation.Ejected = wp.Eject;
					rackInformation.Code = wp.theRackHolder.CodeAndShellOrder;
					theViewFacade.DispatchRunInformation(rackInformation);
				}
				else
				{
					// Aborted piercing or mixing is ignored; any other failure forces a status
					// check so the work can be queued again.
					if(aWorkPackage is PrePiercingWP || aWorkPackage is MixReagentsWP)
						try
						{
							aWorkPackage.Execute();
						}
						catch(WorkPackageAbortedException)
						{
							//do nothing
						}
						catch
						{
							ForceCheckStatus();
						}
					else
						aWorkPackage.Execute();
				}
			}
			catch{}

			// Removing the package lets later CheckMix and CheckPierce calls queue new work for
			// the same rack or holder.
			lock(activeWPs)
				activeWPs.Remove(aWorkPackage);
		}

		public override void WorkPackageAborted(MILEDEX.WorkPackages.WorkPackage aWorkPackage)
		{
			// Aborted piercing packages are put back in activeWPs and requested again; other
			// aborted packages are not requeued here.
			if(aWorkPackage is PrePiercingWP)
			{
				lock(activeWPs)
					activeWPs.Add(aWorkPackage);

				theScheduler.RequestWork(aWorkPackage, this);
			}
		}
	}

}
