/*
 * Collects cannula piercing jobs for racks and bottle positions and carries them out in one pass
 * of the singleton cannula. Callers queue jobs through AddPiercingPoint and query them with the
 * IsToPierce methods. Every access to the job list locks it, and DoExecute holds that lock for the
 * whole run, so queries and additions wait until piercing ends. DoRequestLock refuses to start
 * while any job's rack is ejected, not yet mixed or absent. Afterwards, pierced bottles and racks
 * are flagged and saved so later runs see them as pierced.
 */
using System;
using System.Collections.Generic;
using MILEDEX.CannulaStop;
using MILEDEX.Common;
using MILEDEX.CoreLibrary;
using MILEDEX.DeviceProxies;


namespace MILEDEX.WorkPackages
{
	internal class PrePiercingWP : WorkPackage
	{
		#region privates

		/// <summary>
		/// One queued piercing: a normal position and an air-hole position, either of which may be
		/// null, plus an optional rack and bottle position.
		/// </summary>
		private class PiercingJobContainer 
		{
			internal IPosition normalPos;
			internal IPosition airHolePos;
			internal Rack rack;
			internal BottlePosition bottlePos;

			public PiercingJobContainer(IPosition theNormalPos, IPosition theAirHolePos, Rack theRack, BottlePosition bp)
			{
				normalPos = theNormalPos;
				airHolePos = theAirHolePos;
				rack = theRack;
				bottlePos = bp;
			}
		}

		/// <summary>
		/// When true, jobs are executed even for bottle positions that hold no solution.
		/// </summary>
		private bool _forcePierce;

		private List<PiercingJobContainer> _piercingJobs = new List<PiercingJobContainer>();
		#endregion

		#region constructors

		internal PrePiercingWP(bool forcePierce)
		{
			Priority = PRIORITY_BASE_MixPierce;
			_forcePierce = forcePierce;
		}

		#endregion


		#region methods

		/// <summary>
		/// Adds a job with no bottle position and no duplicate check; because its bottle position
		/// is null, DoExecute always visits it.
		/// </summary>
		internal void AddPiercingPoint(IPosition aIPosition, IPosition bIPosition, Rack aRack)
		{
			PiercingJobContainer aContainer = new PiercingJobContainer(aIPosition,bIPosition,aRack,null);
			lock (_piercingJobs)
			{
				_piercingJobs.Add(aContainer);
			}
		}

		/// <summary>
		/// Ignores the call when a job for the same bottle position is already queued, so each
		/// bottle position is queued at most once per work package.
		/// </summary>
		internal void AddPiercingPoint(IPosition aIPosition, IPosition bIPosition, BottlePosition aBottlePos, Rack aRack)
		{
			lock(_piercingJobs)
			{
				foreach(PiercingJobContainer theContainer in _piercingJobs)
					if (theContainer.bottlePos == aBottlePos) return;
				PiercingJobContainer aContainer = new PiercingJobContainer(aIPosition,bIPosition,aRack,aBottlePos);
				_piercingJobs.Add(aContainer);
			}
		}

		internal bool IsToPierceBottlePos(BottlePosition bp)
		{

			lock(_piercingJobs)
			{
				foreach(PiercingJobContainer theContainer in _piercingJobs)
					if (theContainer.bottlePos == bp) return true;

			}

			return false;
		}

		/// <summary>
		/// Matches on resolved XYZ coordinates against either position of each job, so two
		/// different IPosition objects at the same place count as the same point.
		/// </summary>
		internal bool IsToPiercePos(IPosition aIPosition)
		{

			XYZPosition theXYZPosition = aIPosition.GetPosition();

			lock(_piercingJobs)
			{
				foreach(PiercingJobContainer theContainer in _piercingJobs)
				{
					if (theContainer.airHolePos != null && theContainer.airHolePos.GetPosition().Equals(theXYZPosition))
						return true;
					if (theContainer.normalPos != null && theContainer.normalPos.GetPosition().Equals(theXYZPosition))
						return true;
				}
			}
			return false;
		}

		internal bool IsToPierceRack(Rack aRack)
		{
			lock (_piercingJobs)
			{
				foreach (PiercingJobContainer theContainer in _piercingJobs)
				{
					if(theContainer.rack != null)
						if (theContainer.rack.Equals(aRack)) return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Gathers each distinct rack from the jobs. If any rack is ejected, unmixed or not
		/// physically present, the lock is refused; otherwise every rack is locked along with the
		/// cannula.
		/// </summary>
		protected override bool DoRequestLock(List<LockableResource> items)
		{
			items.Add(Cannula.GetUniqueInstance());
			List<Rack> workpackageRacks = new List<Rack>();
			lock (_piercingJobs)
			{
				foreach (PiercingJobContainer theContainer in _piercingJobs)
				{
					if (theContainer.rack != null
						&& !workpackageRacks.Contains(theContainer.rack))
						workpackageRacks.Add(theContainer.rack);						
				}
			}

			foreach(Rack theRack in workpackageRacks)
			{
				if (theRack.theRackHolder.IsEjected()) return false;
				if (!theRack.HasBeenMixed) return false;
				if (!theRack.RackIsPhysicallyPresent()) return false;
				items.Add(theRack);
			}
			
			return base.DoRequestLock(items);
		}

		protected override void DoExecute()
		{
			LogMaster.AddToLog(LogMaster.Filter_General, "Piercing started");

			Cannula theCannula = Cannula.GetUniqueInstance();

			lock (_piercingJobs)
			{
				List<Rack> aList = new List<Rack>();
				foreach (PiercingJobContainer theContainer in _piercingJobs)
				{
					// A job runs when it has no bottle position, when its bottle holds a solution,
					// or when piercing is forced.
					if (theContainer.bottlePos == null || theContainer.bottlePos.PresentSolution != null || _forcePierce)
					{

						CheckForAbortAndThrowIfSo();
						Machine.GetUniqueInstance().measurementDevice.theCell.IsDirty = true; //The insertion of Cell in washbin can be considered as a Wash
						// The normal position is visited before the air hole; either is skipped
						// when null.
						if (theContainer.normalPos != null)
							theCannula.GotoPosition(theContainer.normalPos); 
						CheckForAbortAndThrowIfSo();
						if (theContainer.airHolePos != null)
							theCannula.GotoPosition(theContainer.airHolePos);

						// Racks are only collected here and marked pierced after the loop, so a
						// rack with several jobs is flagged and saved once.
						if (theContainer.rack != null && !theContainer.rack.HasBeenPierced && !aList.Contains(theContainer.rack))
							aList.Add(theContainer.rack);

						// The bottle flag is set in memory and in the database only on its first
						// piercing. With forcePierce, a bottle without solution is visited but not
						// flagged.
						if (theContainer.bottlePos != null && theContainer.bottlePos.PresentSolution != null
							&& theContainer.bottlePos != null && !theContainer.bottlePos.HasBeenPierced)
						{
							theContainer.bottlePos.HasBeenPierced = true;
							DBController.GetUniqueInstance().UpdateBottlePosition_Pierce(theContainer.bottlePos.BottleNumber, true); //Update in DataBase: the Bottle has been pierced
						}

					}
				}

				foreach (Rack aRack in aList) //The rack has been pierced
				{
					aRack.HasBeenPierced = true;
					aRack.SaveStatus();
					
				}
			}
			theCannula.GotoWashbinPosition(false);
			LogMaster.AddToLog(LogMaster.Filter_General, "Piercing ended");
		}
		
		protected override void DoGotoSafeHaven(bool aborted, string error)
		{
			// An error report is filed only when the stop was not an abort; the cannula goes to
			// safe haven in both cases.
			if (!aborted)
				Machine.GetUniqueInstance().theErrorHandler.AddErrorReport(new RennodexErrors.PiercingError(),this);
			Cannula.GetUniqueInstance().GoToSafeHaven(aborted, error);
		}

		protected override bool CheckDependentOnRack(MILEDEX.DeviceProxies.Rack aRack)
		{
			lock (_piercingJobs)
			{
				foreach (PiercingJobContainer theContainer in _piercingJobs)
				{
					// Compares racks by reference, unlike IsToPierceRack, which uses Equals.
					if (theContainer.rack == aRack) return true;
				}
			}
			return base.CheckDependentOnRack(aRack);
		}

		#endregion

	}
}
