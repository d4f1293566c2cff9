/*
 * Brings up the analyzer core through one shared loader: views, a database handler, a hardware
 * adapter and a calibration factory are handed to their controllers. Build prepares the machine,
 * views and scheduler, and writes fixed settings into the database. Run waits on a start event
 * shared with Start, then initializes the system and enters the scheduler's main loop.
 * RebuildAndStartOver repeats Build on a background thread, stopping a running scheduler once it
 * is idle, and launches a fresh core thread that again waits for Start.
 */
using System;
using System.Threading;
using MILEDEX.ViewLibrary;
using MILEDEX.Database;
using MILEDEX.Scheduling;
using MILEDEX.AdapterLibrary;


namespace MILEDEX.CoreLibrary
{

	/// <summary>
	/// Summary description for CoreLoader.
	/// </summary>
	public class CoreLoader
	{
		private MILEDEX.DeviceProxies.Machine theMachine = DeviceProxies.Machine.GetUniqueInstance();
		private MILEDEX.Scheduling.Scheduler theScheduler;
        /// <summary>
        /// Static and set by DoRebuildAndStartOver or the public setter; while it is null,
        /// DoRebuildAndStartOver has no scheduler to stop before rebuilding.
        /// </summary>
        private static System.Threading.Thread _coreThread;
		/// <summary>
		/// Created unsignaled and auto-reset, so a Set made before Run reaches WaitOne stays
		/// pending, and Start may come before or after Run begins waiting.
		/// </summary>
		private AutoResetEvent startSemaphore = new AutoResetEvent(false);

		private static CoreLoader uniqueInstance;

        public static System.Threading.Thread CoreThread
        {
            get { return _coreThread; }
            set { _coreThread = value; }
        }
		
		private CoreLoader()
		{
		}

		public void AttachView(IView aView)
		{
            ViewFacade.GetUniqueInstance().AttachObserver(aView);
		}

        public void DetachView(IView aView)
        {
            ViewFacade.GetUniqueInstance().DetachObserver(aView);
        }

		public void AttachDBHandler(MILEDEX.Database.IDatabaseAdminCe theDatabaseHandler)
		{
			DBController.GetUniqueInstance().AttachDBHandler(theDatabaseHandler);
		}

		public void AttachAdapter(IHardwareAdapter anAdapter)
		{
			MachineController.GetUniqueInstance().HardwareAdapter = anAdapter;
		}

		public void Start()
		{
			if (startSemaphore != null)
			{
				startSemaphore.Set();
			}
		}

		public void Run()
		{
			startSemaphore.WaitOne();
			// Clearing the event makes any later Start() call a no-op until a rebuild creates a new
			// event, so each event's wait is only used once.
			startSemaphore = null;

			Scheduler aScheduler = Scheduler.GetUniqueInstance();

			GeneralManager.GetUniqueInstance().InitializeSystem();

			ActiveManager.ActiveManagersStarted = true;
			DeviceProxies.VialDetector.VialDetectionStarted = true;

			// MainLoop runs on the calling thread, so Run does not return while the loop runs;
			// both flags are set before the loop begins.
			aScheduler.MainLoop();
		}

		public void Build()
		{
			theMachine.Build();

			ViewFacade.GetUniqueInstance().Build();
			theScheduler = MILEDEX.Scheduling.Scheduler.GetUniqueInstance();
			// The scheduler is a shared singleton, so each Build attaches a new
			// PrioritizerGenerationOne to the same scheduler.
			SchedulePrioritizer aPrioritizer = new PrioritizerGenerationOne();
			theScheduler.AttachSchedulePrioritizer(aPrioritizer);
			DBController theDB = DBController.GetUniqueInstance();
			// The database is open only for the updates below; the finally block closes it even if
			// one of them throws.
			theDB.OpenDatabase();
			try
			{
				theDB.UpdateReagentType("UreaReagent", false);
				theDB.UpdateInitialBlankMin("GlucoseReagent");
				theDB.UpdateInitialBlankMin("LactateReagent");
				theDB.UpdateInitialBlankMin("PyruvateReagent");
				theDB.UpdateInitialBlankMin("GlycerolReagent");
				theDB.UpdateInitialBlankMin("GlutamateReagent");
				theDB.UpdateInitialBlankMax("LactateReagent", 300);
				// Each of the six reagents gets the same pair of intervals, 6 and 12 hours.
				theDB.UpdateCalibrationInterval("GlucoseReagent", TimeSpan.FromHours(6), TimeSpan.FromHours(12));
				theDB.UpdateCalibrationInterval("LactateReagent", TimeSpan.FromHours(6), TimeSpan.FromHours(12));
				theDB.UpdateCalibrationInterval("PyruvateReagent", TimeSpan.FromHours(6), TimeSpan.FromHours(12));
				theDB.UpdateCalibrationInterval("GlycerolReagent", TimeSpan.FromHours(6), TimeSpan.FromHours(12));
				theDB.UpdateCalibrationInterval("GlutamateReagent", TimeSpan.FromHours(6), TimeSpan.FromHours(12));
				theDB.UpdateCalibrationInterval("UreaReagent", TimeSpan.FromHours(6), TimeSpan.FromHours(12));
				// The six named Z positions, the wash bin and reagent positions 1 through 5 (the
				// loop stops before 6) all receive 205000.
				theDB.UpdateSpecifiedZPosition("Normal", 205000);
				theDB.UpdateSpecifiedZPosition("ReagentLoad", 205000);
				theDB.UpdateSpecifiedZPosition("VialLoad", 205000);
				theDB.UpdateSpecifiedZPosition("ReagentAnalysis", 205000);
				theDB.UpdateSpecifiedZPosition("VialAnalysis", 205000);
				theDB.UpdateSpecifiedZPosition("ReagentMix", 205000);
				theDB.UpdateWashBinZPosition(205000);
				for (int i = 1; i < 6; i++)
				{
					theDB.UpdateReagentZPosition(i, 205000);
				}
				theDB.UpdateInitialAbsorbanceBlankMin("UreaReagent", 100);
				if (theDB.GetDetectionLimit("PyruvateReagent", "PreClinical")==2)	// if the detection limit in the database has not been changed and it's left to the default
					theDB.UpdateDetectionLimit("PyruvateReagent", "PreClinical", 10);
				// restore reagents values if analyzer was terminated without back up
				theDB.RefreshUnits();
				theDB.RefreshAnalytes();
				theDB.RefreshReagentTypes();
				theDB.RefreshCalibratorTypes();

				// Load up the MachineSetup
				theDB.LoadMachineSetup();
			}
			finally
			{
				theDB.CloseDatabase();
			}
		}

		public void AttachCalibrationFactory(ICalibrationFactory theFactory)
		{
			CalibrationManager.GetUniqueInstance().theCalibrationFactory = theFactory;
		}

		/// <summary>
		/// Kills the core thread to allow for core restart.
		/// </summary>
		public void RebuildAndStartOver()
		{
			// The rebuild runs on its own thread, so the caller is not blocked while the scheduler
			// is waited on.
			System.Threading.Thread thr = new Thread(new ThreadStart(DoRebuildAndStartOver));
            thr.Start();
		}

        public void AbortCoreThread()
        {
            Scheduler.GetUniqueInstance().Abort();
        }
        
        private void DoRebuildAndStartOver()
        {
            if (CoreThread != null)
            {
                // Blocks until SchedulerIdle is signalled, so Abort is issued only when the
                // scheduler reports idle.
                Scheduler.GetUniqueInstance().SchedulerIdle.WaitOne();
                Scheduler.GetUniqueInstance().Abort();
            }
            Build();
            // Run set the old event to null, so a new unsignaled one is needed; the new Run thread
            // then waits for the next Start.
            startSemaphore = new AutoResetEvent(false);
            CoreThread = new Thread(new ThreadStart(Run));
            CoreThread.Start();
		}

		

		public static CoreLoader GetUniqueInstance()
		{
			// Created on the first call; every later call returns that same instance.
			if (uniqueInstance == null)
				uniqueInstance = new CoreLoader();
			return uniqueInstance;
		}

	}
}
