/*
 * Runs the instrument's production, calibration and service routines by turning requests into work
 * packages for the shared scheduler and reacting when the scheduler hands them back through
 * PerformAction. One instance, obtained through GetUniqueInstance, records most packages it
 * requests in _activeWPs, so stop calls, rack release and part failures can withdraw the ones
 * still pending. A production test starts with Reset, which queues a ProductionCallbackWP. When
 * the scheduler performs it, GenerateProductionTestParts builds a queue of test parts from the
 * reagents and vials that AddRack recorded, and CheckQueue feeds the parts' work to the scheduler
 * one part at a time, ending at the first failing part. Mechanical adjustments share the single
 * _runningMechanicalCalibrationWP slot under lock(this): a start request is refused while the slot
 * is taken, and the Move and Set methods steer the package that holds it. Progress and results go
 * to the view controller as run-information objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MILEDEX.Commands;
using MILEDEX.Common;
using MILEDEX.DeviceProxies;
using MILEDEX.WorkPackages;
using MILEDEX.RunInformation;
using MILEDEX.ViewLibrary.Enumerations;
using MILEDEX.CannulaStop;
using MILEDEX.Production;
using MILEDEX.CoreLibrary;


namespace MILEDEX.Scheduling
{

	internal class ProductionManager : Manager
	{

		/// <summary>
		/// Fill volume per vial for the repeatability and carry-over parts. FillVials receives it
		/// together with the extra aspiration on the next line, which is 0 here.
		/// </summary>
		const uint VIAL_FILL_VOLUME = 300u;     // µl
		const uint VIAL_FILL_EXTRA_ASPIRATION = 0u;    // µl (to counteract DVT (Dead volume error))

        /// <summary>
        /// Vial counts AddRack requires before it takes over a rack's vials: 4 on hwvOldRENNODEX
        /// hardware and 16 on any other hardware.
        /// </summary>
        const int VIALS_NEEDED_FOR_TEST_RENNODEX = 4;
        const int VIALS_NEEDED_FOR_TEST_FORSCUS = 16;
        const int MAX_AVAILABLE_VIALS = 16; // For FORCSUS

		/// <summary>
		/// Vial counts handed to the ChangeVials, FillVials and measuring parts of the
		/// repeatability and carry-over blocks.
		/// </summary>
		const int VIALS_NEEDED_FOR_REPEATABILITY = 4;
		const int VIALS_NEEDED_FOR_CARRY_OVER = 4;

        /// <summary>
        /// Glucose vial counts, chosen by hardware in GenerateProductionTestParts. Glucose vials
        /// get 100 µl plus 100 µl extra aspiration, where the other vial blocks get 300 µl plus
        /// none.
        /// </summary>
        const int VIALS_NEEDED_FOR_GLUCOSE_RENNODEX = 4;
        const int VIALS_NEEDED_FOR_GLUCOSE_FORSCUS = 16;
        const uint VIAL_FILL_VOLUME_GLUCOSE = 100u;     // µl
        const uint VIAL_FILL_EXTRA_ASPIRATION_GLUCOSE = 100u;    // µl (to counteract DVT (Dead volume error))

		const byte PRIORITY_DELTA = 10;

		/// <summary>
		/// Singleton, created and wired to events by GetUniqueInstance.
		/// </summary>
		static ProductionManager uniqueInstance; 
		
		Machine theMachine = Machine.GetUniqueInstance();
        /// <summary>
        /// FIFO of ProductionTestPart objects still to run. CheckQueue dequeues from it and
        /// GenerateProductionTestParts replaces it. The lock taken on it also guards
        /// _activeProductionTestPart.
        /// </summary>
        Queue _productionTestParts = new Queue();
		/// <summary>
		/// Part whose work packages are currently with the scheduler, or null between tests.
		/// PerformAction forwards any package type it does not recognise to this part.
		/// </summary>
		ProductionTestPart _activeProductionTestPart;
		/// <summary>
		/// Packages requested through DoRequestWork that have not yet been performed or withdrawn.
		/// Stop and release methods scan it backward to withdraw pending work. Every access locks
		/// the list itself.
		/// </summary>
		List<WorkPackage> _activeWPs = new List<WorkPackage>();

		/// <summary>
		/// Holder and vials of the last rack AddRack accepted. theVials is passed to the test
		/// parts, lastVials keeps the previous vial of each slot, and samplesChanged marks slots
		/// whose vial object changed.
		/// </summary>
		RackHolder theVialRackHolder = null;
		Sample[] theVials = new Sample[16];
		Sample[] lastVials = new Sample[16];
		bool[] samplesChanged = new bool[16];
		
		/// <summary>
		/// Reagent composites recorded by AddRack by type and cleared by ReleaseRack. A test block
		/// is generated only when every composite it uses is non-null.
		/// </summary>
		ProductionTestComposite theAmidoBlack = null;
		ProductionTestComposite theNO2 = null;
		ProductionTestComposite theH2O = null;
		ProductionTestComposite theH2O_LimitedVolume = null;
        ProductionTestComposite theGlucoseReagent = null;
        ProductionTestComposite theCalibrator = null;

		/// <summary>
		/// _ledAmplificationTestActive is the on/off switch for the LED test.
		/// _ledAmplificationTestInQueue keeps at most one LedAmplificationTestWP pending at a time.
		/// </summary>
		bool _ledAmplificationTestActive = false;
		bool _ledAmplificationTestInQueue = false;
		/// <summary>
		/// Mechanical adjustment that currently holds the single slot, guarded by lock(this). Start
		/// methods refuse a new adjustment while it is set, and PerformAction clears it when that
		/// same package finishes.
		/// </summary>
		MechanicalCalibrationWP _runningMechanicalCalibrationWP = null;

        // Sample position for which the X/Z offset will be adjusted
        internal SensorPosition XZOffsetAdjustmentPosition;
        // Sample position for which the X/Z offset (with Reagent 1 in)  will be adjusted
        internal SensorPosition XZOffsetAdjustmentPosition_Glucose;
        // Empty position for X/Z offset (with Reagent 1 in)  will be adjusted
        internal SensorPosition XZOffsetAdjustmentPosition_WashBin;


        /// <summary>
        /// GotoPositionsWP packages bypass _activeWPs and are tracked here until PerformAction
        /// picks them up, so ReleaseRack can withdraw the ones tied to a departing rack.
        /// </summary>
        List<GotoPositionsWP> activeGotoPositionsWorkPackages = new List<GotoPositionsWP>();



		/// <summary>
		/// Starts with no vial slot marked as changed.
		/// </summary>
		ProductionManager()
		{
			for (int i =0; i < samplesChanged.Length; ++i)
			{
				samplesChanged[i] = false;
			}
		}

		/// <summary>
		/// Creates the instance on first call and subscribes it once to the static
		/// ProductionTestPart events, so part progress, failures and repeatability values reach the
		/// handlers below.
		/// </summary>
		internal static ProductionManager GetUniqueInstance()
		{
			if ( uniqueInstance == null )
			{
				uniqueInstance = new ProductionManager();
				ProductionTestPart.OnPartCompleted += uniqueInstance.ProductionTestPart_OnPartCompleted;
				ProductionTestPart.OnFailed += uniqueInstance.ProductionTestPart_OnFailed;
				ProductionTestPart.OnRepeatabilityValues += uniqueInstance.ProductionTestPart_OnRepeatabilityValues;
			}

			return uniqueInstance;
		}

		/// <summary>
		/// Adds the package to the list before requesting it, so the entry exists before the
		/// scheduler can call PerformAction, which removes it again. The withdraw loops find
		/// pending work only through this list.
		/// </summary>
		private void DoRequestWork(WorkPackage wp)
		{
			lock ( _activeWPs )
			{
				_activeWPs.Add(wp);
			}
			theScheduler.RequestWork(wp, this);
		}

		/// <summary>
		/// Queues a marker package. When it is performed, PerformAction drops the whole part queue
		/// and runs CheckQueue, which then finds nothing to start.
		/// </summary>
		private void CreateClearCallback()
		{
			WorkPackage mCallbackWP = new ClearProductionCallbackWP();

			DoRequestWork(mCallbackWP);
		}

		/// <summary>
		/// Queues a plain CallbackWP. Unlike ProductionCallbackWP it carries no test selection, so
		/// its arrival does not rebuild the part queue.
		/// </summary>
		private void CreateCallback()
		{
			WorkPackage mCallbackWP = new CallbackWP();

			DoRequestWork(mCallbackWP);
		}

		/// <summary>
		/// Packs the test selection into a ProductionCallbackWP, so the parts are generated when
		/// the scheduler performs the package, not in the caller.
		/// </summary>
		private void CreateCallback(bool _runOpticalTest, bool _runRepeatabilityWithVials_0_5_ul, bool _runRepeatabilityWithVials_0_2_ul, bool _runCarryOver, bool _runGlucose, bool _runCellRepeatability, bool autoFillVials)
		{
			WorkPackage mCallbackWP = new ProductionCallbackWP(_runOpticalTest, _runRepeatabilityWithVials_0_5_ul, _runRepeatabilityWithVials_0_2_ul, _runCarryOver, _runGlucose, _runCellRepeatability, autoFillVials);

			DoRequestWork(mCallbackWP);
		}

		/// <summary>
		/// Moves the part sequence forward and requests the current part's work. With no active
		/// part, the next one is dequeued. If the active part has completed, passed and more parts
		/// remain, the next replaces it. If it failed, or passed as the last part, a
		/// ProductionTestEndedRI carries its pass state and the queue is emptied, so one failure
		/// discards every later part.
		/// </summary>
		private void CheckQueue()
		{
			ProductionTestEndedRI testEnded = null;

			lock ( _productionTestParts )
			{
				if ( _activeProductionTestPart == null && _productionTestParts.Count > 0 )
				{
					_activeProductionTestPart = _productionTestParts.Dequeue() as ProductionTestPart;
				}
				if ( _activeProductionTestPart != null && _activeProductionTestPart.Completed() )
				{
					if ( _activeProductionTestPart.TestOK && _productionTestParts.Count > 0 )
					{
						_activeProductionTestPart = _productionTestParts.Dequeue() as ProductionTestPart;
					}
					else
					{
						testEnded = new ProductionTestEndedRI();
						testEnded.Passed = _activeProductionTestPart.TestOK;
						_activeProductionTestPart = null;
						_productionTestParts.Clear();
					}
				}
				if ( _activeProductionTestPart != null )
				{
					// Runs for the active part on every call, so whatever GetWorkpackages returns
					// is requested each time CheckQueue is reached.
					foreach ( WorkPackage wp in _activeProductionTestPart.GetWorkpackages() )
					{
						DoRequestWork(wp);
					}
				}
			}
			// Dispatched after the lock is released, so the view handler does not run while the
			// part queue is held.
			if ( testEnded != null )
			{
				theViewController.DispatchRunInformation(testEnded);
			}
		}

		/// <summary>
		/// Walks backward so RemoveAt does not shift entries still to be visited. A package is
		/// withdrawn unless its skip flag is true and it is of that flag's type. With all four
		/// flags true, as Reset and the failure handler pass them, LED amplification, development
		/// macro, vial offset and X/Z offset packages stay queued and everything else is withdrawn.
		/// </summary>
		private void RemoveWorkpackages(bool skipLedAmplification, bool skipDevelopmentMacro, bool skipVialOffsetAdjustment, bool skipXZOffsetAdjustment)
		{
			lock ( _activeWPs )
			{
				for ( int i = _activeWPs.Count - 1; i >= 0; --i )
				{
					WorkPackage wp = _activeWPs[i];

					if ( !skipLedAmplification || !(wp is LedAmplificationTestWP) )
					{
						if ( !skipDevelopmentMacro || !(wp is DevelopmentMacroWP) )
						{
							if ( !skipVialOffsetAdjustment || !(wp is VialOffsetAdjustmentWP) )
							{
								if ( !skipXZOffsetAdjustment || !(wp is XZOffsetAdjustmentWP) )
								{
									Scheduler.GetUniqueInstance().WithdrawRequest(wp);
									_activeWPs.RemoveAt(i);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds the parts of one production test in a fixed order: optical, 0.2 µl repeatability,
		/// 0.5 µl repeatability, carry-over, glucose, then cell repeatability. Each block needs its
		/// flag plus every composite it uses, and a missing composite skips the block silently. A
		/// new test row is added to the database first, and its serial number goes into every part.
		/// </summary>
		private void GenerateProductionTestParts(bool runOpticalTest, bool runRepeatabilityWithVials_0_5_ul, bool runRepeatabilityWithVials_0_2_ul, bool runCarryOver, bool runGlucose, bool runCellRepeatability, bool autoFillVials)
		{
			lock ( _productionTestParts )
			{
				_activeProductionTestPart = null;
				_productionTestParts = new Queue();
				
				int testSerialNo = DBController.GetUniqueInstance().AddProductionTest(theMachine.SerialNo, DateTime.Now);
				// Reset before any part is constructed, so whatever numbering the parts draw from
				// it starts over for this test.
				ProductionTestPart.QueueNumberSeed = 0;

				// Two optical parts: the first uses amido black and true, the second NO2 and
				// false.
				if ( runOpticalTest && theAmidoBlack != null && theNO2 != null )
				{
					_productionTestParts.Enqueue(new OpticalTest(testSerialNo, true, theAmidoBlack));
					_productionTestParts.Enqueue(new OpticalTest(testSerialNo, false, theNO2));
				}
				// Each vial block follows one pattern. ChangeVials gets the shared vial and
				// changed-flag arrays, FillVials is added only when autoFillVials is set, and the
				// measuring parts follow. The 0.2 µl block runs a single injection part numbered
				// 1.
				if ( runRepeatabilityWithVials_0_2_ul && theVialRackHolder != null && theAmidoBlack != null && theH2O != null )
				{
					_productionTestParts.Enqueue(new ChangeVials(testSerialNo, theVials, samplesChanged, theVialRackHolder, VIALS_NEEDED_FOR_REPEATABILITY));
					
					if ( autoFillVials )
						_productionTestParts.Enqueue(new FillVials(testSerialNo, false, theAmidoBlack, null, VIAL_FILL_VOLUME, VIAL_FILL_EXTRA_ASPIRATION, theVials, VIALS_NEEDED_FOR_REPEATABILITY));

					_productionTestParts.Enqueue(new RepeatabilityInjectionWithVials(testSerialNo, 1, true, true, theH2O, theVials, VIALS_NEEDED_FOR_REPEATABILITY));
				}
				// The 0.5 µl block runs two injection parts, numbered 1 and 2, after the same
				// change and fill steps.
				if ( runRepeatabilityWithVials_0_5_ul && theVialRackHolder != null && theAmidoBlack != null && theH2O != null )
				{
					_productionTestParts.Enqueue(new ChangeVials(testSerialNo, theVials, samplesChanged, theVialRackHolder, VIALS_NEEDED_FOR_REPEATABILITY));
					
					if ( autoFillVials )
						_productionTestParts.Enqueue(new FillVials(testSerialNo, false, theAmidoBlack, null, VIAL_FILL_VOLUME, VIAL_FILL_EXTRA_ASPIRATION, theVials, VIALS_NEEDED_FOR_REPEATABILITY));
					
					_productionTestParts.Enqueue(new RepeatabilityInjectionWithVials(testSerialNo, 1, true, false, theH2O, theVials, VIALS_NEEDED_FOR_REPEATABILITY));
					_productionTestParts.Enqueue(new RepeatabilityInjectionWithVials(testSerialNo, 2, true, false, theH2O, theVials, VIALS_NEEDED_FOR_REPEATABILITY));
				}
				// Carry-over also needs the limited-volume water. Its FillVials is passed true and
				// gets both NO2 and water as composites.
				if ( runCarryOver && theVialRackHolder != null && theNO2 != null && theH2O != null && theH2O_LimitedVolume != null )
				{
					_productionTestParts.Enqueue(new ChangeVials(testSerialNo, theVials, samplesChanged, theVialRackHolder, VIALS_NEEDED_FOR_CARRY_OVER));
					
					if ( autoFillVials )
						_productionTestParts.Enqueue(new FillVials(testSerialNo, true, theNO2, theH2O, VIAL_FILL_VOLUME, VIAL_FILL_EXTRA_ASPIRATION, theVials, VIALS_NEEDED_FOR_CARRY_OVER));
						
					_productionTestParts.Enqueue(new CarryOverPart(testSerialNo, theH2O, theH2O_LimitedVolume, theVials));
				}
				if ( runGlucose && theVialRackHolder != null && theCalibrator != null && theGlucoseReagent != null)
				{
                    int vialsNeededForGlucoseTest;
                    // Only the RENNODEX hardware uses 4 vials for glucose. Every other hardware value
                    // uses all 16.
                    if (theMachine.Hardware == RENNODEXHardwareVersion.hwvOldRENNODEX)
                    {
                        vialsNeededForGlucoseTest = VIALS_NEEDED_FOR_GLUCOSE_RENNODEX;
                    }
                    else
                    {
                        vialsNeededForGlucoseTest = VIALS_NEEDED_FOR_GLUCOSE_FORSCUS;
                    }
					
                    // Example: on hwvNewRENNODEX, 16 vials are changed and, with autoFillVials,
                    // filled from the calibrator with 100 µl each plus 100 µl extra aspiration.
                    _productionTestParts.Enqueue(new ChangeVials(testSerialNo, theVials, samplesChanged, theVialRackHolder, vialsNeededForGlucoseTest));
					
					if ( autoFillVials )
                        _productionTestParts.Enqueue(new FillVials(testSerialNo, false, theCalibrator, null, VIAL_FILL_VOLUME_GLUCOSE, VIAL_FILL_EXTRA_ASPIRATION_GLUCOSE, theVials, vialsNeededForGlucoseTest));
						
                    // Two calibration and measurement rounds, numbered 1 and 2, alternate so each
                    // GlucosePart directly follows its own CalibrationPart.
                    _productionTestParts.Enqueue(new CalibrationPart(testSerialNo, 1, theGlucoseReagent, theCalibrator));
                    _productionTestParts.Enqueue(new GlucosePart(theMachine.Hardware, testSerialNo, 1, theGlucoseReagent, theVials));
                    _productionTestParts.Enqueue(new CalibrationPart(testSerialNo, 2, theGlucoseReagent, theCalibrator));
                    _productionTestParts.Enqueue(new GlucosePart(theMachine.Hardware, testSerialNo, 2, theGlucoseReagent, theVials));
				}
                // Cell repeatability needs only water and no vials, so it is generated even
                // without a vial rack holder.
                if (runCellRepeatability && theH2O != null)
                { 
                    _productionTestParts.Enqueue(new CellTest(theH2O, testSerialNo, 1));
                    _productionTestParts.Enqueue(new CellTest(theH2O, testSerialNo, 2));
                }

				// Reports the whole plan to the view while the lock is still held, listing each
				// part's queue number, name and batch size in queue order.
				ProductionTestScheduledRI pTestScheduled = new ProductionTestScheduledRI();
				foreach ( ProductionTestPart ptp in _productionTestParts )
				{
					pTestScheduled.AddTest(ptp.QueueNumber, ptp.GetPartName(), ptp.BatchSize());
				}
				theViewController.DispatchRunInformation(pTestScheduled);
			}
		}

		/// <summary>
		/// Withdraws pending work except the four kept kinds, then queues the callback that
		/// regenerates the parts. The queue itself is rebuilt only when the scheduler performs that
		/// callback.
		/// </summary>
		internal void Reset(bool runOpticalTest, bool runRepeatabilityWithVials_0_5_ul, bool runRepeatabilityWithVials_0_2_ul, bool runCarryOver, bool runGlucose, bool runCellRepeatability, bool autoFillVials)
		{
			RemoveWorkpackages(true, true, true, true);
			CreateCallback(runOpticalTest, runRepeatabilityWithVials_0_5_ul, runRepeatabilityWithVials_0_2_ul, runCarryOver, runGlucose, runCellRepeatability, autoFillVials);
		}

		
		/// <summary>
		/// Scheduler entry point for the packages this manager requested. The package is first
		/// removed from _activeWPs, then dispatched on its type. Checks run from top to bottom, so
		/// a package that matches an earlier branch never reaches a later one. Any type not listed
		/// goes to the active production part, and CheckQueue then moves the sequence on.
		/// </summary>
		public override void PerformAction(WorkPackage aWorkPackage)
		{
			lock ( _activeWPs )
			{
				_activeWPs.Remove(aWorkPackage);
			}

			if (aWorkPackage is ProductionCallbackWP || aWorkPackage is ClearProductionCallbackWP )
			{
				if ( aWorkPackage is ProductionCallbackWP )
					GenerateProductionTestParts((aWorkPackage as ProductionCallbackWP)._runOpticalTest, (aWorkPackage as ProductionCallbackWP)._runRepeatabilityWithVials_0_5_ul, (aWorkPackage as ProductionCallbackWP)._runRepeatabilityWithVials_0_2_ul, (aWorkPackage as ProductionCallbackWP)._runCarryOver, (aWorkPackage as ProductionCallbackWP)._runGlucose, (aWorkPackage as ProductionCallbackWP)._runCellRepeatability, (aWorkPackage as ProductionCallbackWP)._autoFillVials);
				else if ( aWorkPackage is ClearProductionCallbackWP )
				{
					lock ( _productionTestParts )
					{
						_activeProductionTestPart = null;
						_productionTestParts = new Queue();
					}
				}

				// Runs for both callback kinds. After a rebuild it starts the first part; after a
				// clear it finds nothing to do.
				CheckQueue();
			}
			else if ( aWorkPackage is DevelopmentMacroWP )
			{
				// Exceptions from development macros are swallowed and nothing is reported.
				try
				{
					aWorkPackage.Execute();
				}
				catch
				{
				}
			}
			else if ( aWorkPackage is LedAmplificationTestWP )
			{
				try
				{
					aWorkPackage.Execute();
				}
				catch
				{
				}
				finally
				{
					// The in-queue flag is cleared first, otherwise RequestLedAmplification would
					// refuse. While the test stays switched on, each finished package queues the
					// next one for the same wavelength, even after an exception.
					_ledAmplificationTestInQueue = false;
					RequestLedAmplification((aWorkPackage as LedAmplificationTestWP).Wavelength);
				}
			}
			else if ( aWorkPackage is MeasureOffsetWP || aWorkPackage is FindCenterVolumeWP)
			{
				// Not wrapped in try, so an exception from these packages propagates out of
				// PerformAction.
				aWorkPackage.Execute();
			}
			else if ( aWorkPackage is MechanicalCalibrationWP )
			{
				try
				{
					// Exceptions from Execute are not caught here, so the result reports below are
					// skipped on failure, while the finally block still frees the calibration
					// slot.
					aWorkPackage.Execute();

					if ( aWorkPackage is LoadPositionOffsetsAdjustmentWP )
					{
						// A load-position adjustment measures two offsets, hatch and rack, and
						// reports each under its own motor position. AdjustingReagent picks the
						// reagent pair or the vial pair.
						StepperMotorPositionAdjustedRI runInformation_hatch = new StepperMotorPositionAdjustedRI();
						StepperMotorPositionAdjustedRI runInformation_rea = new StepperMotorPositionAdjustedRI();

						if ( (aWorkPackage as LoadPositionOffsetsAdjustmentWP).AdjustingReagent )
						{
							runInformation_hatch.theMotorPosition = StepperMotorPosition.ReagentLoadHatch;
							runInformation_rea.theMotorPosition = StepperMotorPosition.ReagentLoad;
						}
						else
						{
							runInformation_hatch.theMotorPosition = StepperMotorPosition.VialLoadHatch;
							runInformation_rea.theMotorPosition = StepperMotorPosition.VialLoad;
						}

						runInformation_hatch.Offset = (aWorkPackage as LoadPositionOffsetsAdjustmentWP).MeasuredOffset_Hatch;
						runInformation_rea.Offset = (aWorkPackage as LoadPositionOffsetsAdjustmentWP).MeasuredOffset_Rea;
						theViewController.DispatchRunInformation(runInformation_hatch);
						theViewController.DispatchRunInformation(runInformation_rea);
					}
					else if ( aWorkPackage is RackOffsetAdjustmentWP )
					{
						StepperMotorPositionAdjustedRI runInformation = new StepperMotorPositionAdjustedRI();
						// A hatch adjustment maps to ReagentAnalysisHatch whatever its rack
						// position. Other rack adjustments map by the rack position enum, and the
						// analysis position is split into vial or reagent by package type.
						if ( aWorkPackage is HatchOffsetAdjustmentWP )
						{
							runInformation.theMotorPosition = StepperMotorPosition.ReagentAnalysisHatch;
						}
						else
						{
							switch ( (aWorkPackage as RackOffsetAdjustmentWP).theRackPositionEnum)
							{
								case RackPosition_enum.analysis_position: 
									if ( aWorkPackage is VialOffsetAdjustmentWP )
									{
										runInformation.theMotorPosition = StepperMotorPosition.VialAnalysis;
									}
									else
									{
										runInformation.theMotorPosition = StepperMotorPosition.ReagentAnalysis;
									}
									break;
								case RackPosition_enum.mix_position: 
									runInformation.theMotorPosition = StepperMotorPosition.ReagentMix;
									break;
								case RackPosition_enum.lock_position :
									runInformation.theMotorPosition = StepperMotorPosition.VialLock;
									break;
								// Any other rack position leaves theMotorPosition as the new
								// object set it, and the measured offset is still dispatched.
								default: 
									break;
							}
						}

						runInformation.Offset = (aWorkPackage as RackOffsetAdjustmentWP).MeasuredOffset;
						theViewController.DispatchRunInformation(runInformation);
					}
				}
				finally
				{
					lock ( this )
					{
						// Cleared only if the slot still holds this package, so an adjustment
						// started after this one was stopped keeps its slot.
						if ( aWorkPackage == _runningMechanicalCalibrationWP )
						{
							_runningMechanicalCalibrationWP = null;
						}
					}
				}
			}
			else if ( aWorkPackage is ApplyVialOffsetWP || aWorkPackage is ApplyStepperMotorPositionWP )
			{
				aWorkPackage.Execute();
			}
            else if (aWorkPackage is ModuleTestWP)
            {
                // Starts as failed, so an exception reports Passed false with only the error
                // string. On success the message adds the minor-error count, for example "<error
                // string> Detected 2 minor mechanical errors".
                bool passed = false;
                
                ModuleTestEndedRI testEnded = new ModuleTestEndedRI();
                try
                {
                    aWorkPackage.Execute();
                    passed = (aWorkPackage as ModuleTestWP).Success;
                    testEnded.ModuleTest = aWorkPackage.ToString();
                    testEnded.Message = string.Format("{0} Detected {1} minor mechanical errors", (aWorkPackage as ModuleTestWP).ErrorString, (aWorkPackage as ModuleTestWP).MinorErrors);
                    testEnded.Passed = passed;
                }
                catch
                {
                    testEnded.ModuleTest = aWorkPackage.ToString();
                    testEnded.Message = string.Format("{0}", (aWorkPackage as ModuleTestWP).ErrorString);
                    testEnded.Passed = passed;
                }
                theViewController.DispatchRunInformation(testEnded);
            }
            else if (aWorkPackage is GotoPositionsWP)
            {
                try
                {
                    lock (activeGotoPositionsWorkPackages)
                    {
                        // Removed from the tracking list before running, so a later ReleaseRack
                        // does not withdraw a package that is already executing. Exceptions are
                        // swallowed.
                        activeGotoPositionsWorkPackages.Remove((GotoPositionsWP)aWorkPackage);
                    }

                    aWorkPackage.Execute();
                }
                catch 
                {
                }
            }
			else if ( aWorkPackage is TestRackHolderPositionWP || aWorkPackage is ManualControlWP || aWorkPackage is ScanAdConverterWP)
			{
				aWorkPackage.Execute();
			}
			else
			{
				// Any other package belongs to the active production part, and it is dropped if no
				// part is active. CheckQueue then moves to the next part once the active one
				// reports completion.
				lock ( _productionTestParts )
				{
					if ( _activeProductionTestPart != null )
					{
						_activeProductionTestPart.PerformAction(aWorkPackage);
					}
				}
				CheckQueue();
			}
		}

		/// <summary>
		/// On any part failure, pending work except the four kept kinds is withdrawn and a plain
		/// callback is queued. The part queue is not changed here.
		/// </summary>
		private void ProductionTestPart_OnFailed(string failReason, string comment)
		{
			RemoveWorkpackages(true, true, true, true);
			CreateCallback();
		}

		/// <summary>
		/// Maps the two flags to one state. A failure always wins, a success that is also completed
		/// is OK, and a success still in progress is Unknown. Example: success true and completed
		/// false gives ssUnknown.
		/// </summary>
		void ProductionTestPart_OnPartCompleted(int queueNumber, string part, int currentIteration, int batchSize, string aValue, bool success, bool completed, string comment)
		{
			ProductionStatusRI runInformation = new ProductionStatusRI();

			runInformation.QueueNumber = queueNumber;
			runInformation.Name = part;
			runInformation.Iteration = currentIteration;
			runInformation.BatchSize = batchSize;
			runInformation.Value = aValue;

			if ( !success )
			{
				runInformation.Success = ProductionStatusRI.SuccessState.ssFailed;
			}
			else if ( completed )
			{
				runInformation.Success = ProductionStatusRI.SuccessState.ssOK;
			}
			else
			{
				runInformation.Success = ProductionStatusRI.SuccessState.ssUnknown;
			}
			theViewController.DispatchRunInformation(runInformation);
		}

		/// <summary>
		/// Passes the list to the view as received.
		/// </summary>
		void ProductionTestPart_OnRepeatabilityValues(List<double> values)
		{
			RepeatabilityValuesRI runInformation = new RepeatabilityValuesRI();
			runInformation.Values = values;

			theViewController.DispatchRunInformation(runInformation);
		}

		/// <summary>
		/// Queued at a fixed priority of 7384. PerformAction runs it in the branch that executes
		/// without catching exceptions.
		/// </summary>
		internal void PerformSetupTests(bool performValidation)
		{
			FindCenterVolumeWP wp = new FindCenterVolumeWP(performValidation);
			wp.Priority = 7384;
			DoRequestWork(wp);
		}
		
		
		/// <summary>
		/// Records the reagent composites of a newly loaded rack and, when it holds enough vials,
		/// its vials too. A production rack switches the manager into production state. A later
		/// rack with a composite of the same type replaces the earlier reference.
		/// </summary>
		internal void AddRack(Rack aRack)
		{
            if ( aRack.IsProductionRack )
			{
				State = ManagerStates.managerState_production;
			}
			foreach ( ServiceCompositeLocation scl in aRack.fServiceCompositeLocations )
			{
				ProductionTestComposite ptc = scl.theServiceComposite as ProductionTestComposite;
				if ( ptc != null )
				{
					switch ( ptc.theTestComposite )
					{
						case TestComposite.testCompositeAmidoBlack :
							theAmidoBlack = scl.theServiceComposite as ProductionTestComposite;
							break;
                        case TestComposite.testCompositeCalibrator:
                            theCalibrator = scl.theServiceComposite as ProductionTestComposite;
                            break;
                        case TestComposite.testCompositeGlucoseReagent:
                            theGlucoseReagent = scl.theServiceComposite as ProductionTestComposite;
                            break;
                        case TestComposite.testCompositeH2O_LimitedVolume:
                            theH2O_LimitedVolume = scl.theServiceComposite as ProductionTestComposite;
                            break;
						case TestComposite.testCompositeH2O :
							theH2O = scl.theServiceComposite as ProductionTestComposite;
							break;
						case TestComposite.testCompositeNO2 :
							theNO2 = scl.theServiceComposite as ProductionTestComposite;
							break;
					}
				}
			}

			// Vials are only taken over when the rack holds at least as many as the hardware
			// needs: 4 on RENNODEX, 16 otherwise. A smaller rack leaves the previous vials and rack
			// holder in place.
			lock ( theVials )
			{
                int vialsNeededForTest;
                if (theMachine.Hardware == RENNODEXHardwareVersion.hwvOldRENNODEX)
                {
                    vialsNeededForTest = VIALS_NEEDED_FOR_TEST_RENNODEX;
                }
                else
                {
                    vialsNeededForTest = VIALS_NEEDED_FOR_TEST_FORSCUS;
                }

                if (aRack.fVialLocations.Count >= vialsNeededForTest)
				{
					theVialRackHolder = aRack.theRackHolder;

                    // Copies only the first vialsNeededForTest locations and keeps each slot's
                    // previous vial in lastVials. Example: a 20-vial rack on FORSCUS hardware
                    // fills slots 0 to 15 and ignores the rest.
                    for (int i = 0; i < aRack.fVialLocations.Count && i < vialsNeededForTest; ++i)
					{
						VialLocation vl = aRack.fVialLocations[i];
						lastVials[i] = theVials[i];
						theVials[i] = vl.theMicrovial;
					}

                    for (int i = 0; i < vialsNeededForTest; ++i)
					{
						
						// The OR keeps a slot marked once its vial object has changed. This method
						// never clears a flag: a slot that changed on an earlier load and is
						// unchanged now stays true.
						samplesChanged[i] |= theVials[i] != lastVials[i];
					}
				}
			}
		}
		
		/// <summary>
		/// Undoes AddRack for a departing rack. It withdraws goto-position and pending packages
		/// that depend on the rack and clears composite references that came from it. For a
		/// production rack it also returns to normal state and queues the clear callback that drops
		/// the part queue.
		/// </summary>
		internal void ReleaseRack(Rack aRack)
		{
            lock (activeGotoPositionsWorkPackages)
            {
                // Walks backward. Only packages tied to the rack are withdrawn from the scheduler,
                // but every entry is removed from the tracking list.
                for (int wpNumber = activeGotoPositionsWorkPackages.Count - 1; wpNumber >= 0; --wpNumber)
                {
                    GotoPositionsWP wp = activeGotoPositionsWorkPackages[wpNumber];

                    if (wp.DependentOnRack(aRack))
                    {
                        theScheduler.WithdrawRequest(wp);
                    }

                    activeGotoPositionsWorkPackages.RemoveAt(wpNumber);
                }
            }

			if ( aRack.IsProductionRack )
			{
                State = ManagerStates.managerState_normal;
			}

			lock ( _activeWPs )
			{
				for ( int wpNumber = _activeWPs.Count - 1; wpNumber >= 0; --wpNumber )
				{
					WorkPackage wp = _activeWPs[wpNumber];
					
					if ( wp.DependentOnRack(aRack) )
					{
						Scheduler.GetUniqueInstance().WithdrawRequest(wp);
						_activeWPs.RemoveAt(wpNumber);
					}
				}
			}

			foreach ( ServiceCompositeLocation scl in aRack.fServiceCompositeLocations )
			{
				// Compared by reference, so only composites from this rack are cleared. Vials and
				// the vial rack holder are left as they are.
				if ( theAmidoBlack == scl.theServiceComposite )
				{
					theAmidoBlack = null;
				}
				if ( theNO2 == scl.theServiceComposite )
				{
					theNO2 = null;
				}
				if ( theH2O == scl.theServiceComposite )
				{
					theH2O = null;
				}
				if ( theH2O_LimitedVolume == scl.theServiceComposite )
				{
					theH2O_LimitedVolume = null;
				}
                if (theGlucoseReagent == scl.theServiceComposite)
                {
                    theGlucoseReagent = null;
                }
                if (theCalibrator == scl.theServiceComposite)
                {
                    theCalibrator = null;
                }
			}

			if ( aRack.IsProductionRack )
			{
				CreateClearCallback();
			}
		}

		private void RequestLedAmplification(WavelengthNames aWaveLength)
		{
			// Queues a package only while the test is switched on and none is already pending.
			// Priority is 7140.
			if ( _ledAmplificationTestActive == true && _ledAmplificationTestInQueue == false )
			{
				LedAmplificationTestWP wp = new LedAmplificationTestWP();
				wp.Priority = 7140;
				wp.Wavelength = aWaveLength;
				DoRequestWork(wp);
				_ledAmplificationTestInQueue = true;
			}
		}

		/// <summary>
		/// Switching off only clears the flag. A package already queued still runs, and when it
		/// finishes it does not queue another.
		/// </summary>
		internal void LedAmplificationTest(WavelengthNames aWaveLength, bool active)
		{
			_ledAmplificationTestActive = active;
			RequestLedAmplification(aWaveLength);
		}

		/// <summary>
		/// Returns false only when a start is requested while another mechanical adjustment holds
		/// the slot. Stopping always returns true.
		/// </summary>
		internal bool XZOffsetAdjust(bool start, XZOffsetAdjustMode mode)
		{
			if ( start )
			{ // Start XZOffset mechanical adjustment
                lock (this)
                {
                    if (_runningMechanicalCalibrationWP != null)
                    {
                        return false;
                    }
                }

                // Each mode gets ShallowClone(false) of its shared position rather than the shared
                // object itself. Later SetReagent1Pos or SetWashbinPos calls reach the running
                // package only through its Change methods. A mode not listed leaves AdjustmentPos
                // unset.
                XZOffsetAdjustmentWP wp = new XZOffsetAdjustmentWP(mode);
                switch (mode)
                {
                    case XZOffsetAdjustMode.GlucoseAnalysis:
                        wp.AdjustmentPos = XZOffsetAdjustmentPosition_Glucose.ShallowClone(false) as SensorPosition;
                        break;
                    case XZOffsetAdjustMode.VialAnalysis:
                        wp.AdjustmentPos = XZOffsetAdjustmentPosition.ShallowClone(false) as SensorPosition;
                        break;
                    case XZOffsetAdjustMode.WashBin:
                        wp.AdjustmentPos = XZOffsetAdjustmentPosition_WashBin.ShallowClone(false) as SensorPosition;
                        break;
                }
				DoRequestWork(wp);

				// Takes the slot after the request. The busy check above and this assignment are
				// separate lock sections.
				lock ( this )
				{
					_runningMechanicalCalibrationWP = wp;
				}
			}
			else
			{ // Stop XZOffset mechanical adjustment
				// Stopping withdraws every queued X/Z package and aborts the running one only if
				// it is of that type. A running adjustment of any other kind is left alone.
				lock ( _activeWPs )
				{
					for ( int wpNumber = _activeWPs.Count - 1; wpNumber >= 0; --wpNumber )
					{
						WorkPackage wp = _activeWPs[wpNumber];

						if ( wp is XZOffsetAdjustmentWP )
						{
							Scheduler.GetUniqueInstance().WithdrawRequest(wp);
							_activeWPs.RemoveAt(wpNumber);
						}
					}
				}

				lock ( this )
				{
					if ( _runningMechanicalCalibrationWP != null && _runningMechanicalCalibrationWP is XZOffsetAdjustmentWP )
					{
						_runningMechanicalCalibrationWP.Abort();
						_runningMechanicalCalibrationWP = null;
					}
				}
			}

			return true;
		}

        internal bool VialOffsetAdjust(bool start)
        {
            return VialOffsetAdjust(start, true);
        }

        internal bool VialLockPositionAdjust(bool start)
        {
            return VialOffsetAdjust(start, false);
        }
		/// <summary>
		/// analysisPosition chooses the vial analysis adjustment or the vial lock adjustment. A
		/// start is refused, returning false through onlyOne, when a VialOffsetAdjustmentWP is
		/// already pending or any adjustment holds the slot. A goto out of a lock block still
		/// releases the lock.
		/// </summary>
		private bool VialOffsetAdjust(bool start, bool analysisPosition)
		{
			bool isBusy = false;
            if (start)
            {
                // Check if already in queue
                lock (_activeWPs)
                {
                    foreach (WorkPackage activeWp in _activeWPs)
                    {
                        if (activeWp is VialOffsetAdjustmentWP)
                        {
                            isBusy = true;
                            goto onlyOne;
                        }
                    }
                }

                lock (this)
                {
                    if (_runningMechanicalCalibrationWP != null)
                    {
                        isBusy = true;
                        goto onlyOne;
                    }
                }

                RackOffsetAdjustmentWP wp;
                if ( analysisPosition ) 
                {
                    wp = new VialOffsetAdjustmentWP();

                    // Uses the first holder with CodeAndShellOrder 2. If none matches, the package
                    // is queued without a rack position.
                    foreach ( RackHolder x in theMachine.theRackHolders )
                    {
                        if (x.CodeAndShellOrder == 2u)
                        {
                            // In the cannula stop the Rea position and the analysis position share the same X/Z-coordinates
                            wp.theRackPositionEnum = RackPosition_enum.analysis_position;
                            wp.theRackPosition = x.NormalPosition;

                            switch (theMachine.Hardware)
                            {
                                case RENNODEXHardwareVersion.hwvOldRENNODEX:
                                    {
                                        break;
                                    }
                                // On ISCUSmax and AlleLia the target keeps the holder's normal
                                // position but uses the first vial's Rea position. Without a
                                // loaded rack or vial it stays at the normal position.
                                case RENNODEXHardwareVersion.hwvFORSCUS:
                                case RENNODEXHardwareVersion.hwvNewRENNODEX:
                                    {
                                        VialLocation vl = null;

                                        if (x.theRack != null && x.theRack.fVialLocations.Count > 0)
                                            vl = x.theRack.fVialLocations[0];

                                        if (vl != null)
                                        {
                                            // Builds a new position from the holder's normal
                                            // position and replaces only its Rea component with
                                            // that of the first vial.
                                            XYZPosition newMove = new XYZPosition(false, x.NormalPosition);
                                            newMove.ReaPosition = vl.ReaPosition;
                                            wp.theRackPosition = newMove;
                                        }

                                        break;
                                    }
                            }
                            break;
                        }
                    }
                }
                else
                {
                    // The lock adjustment gets only the lock position enum. No rack position is
                    // assigned here.
                    wp = new VialLockOffsetAdjustmentWP();

                    wp.theRackPositionEnum = RackPosition_enum.lock_position;
                }
				DoRequestWork(wp);

				lock ( this )
				{
					_runningMechanicalCalibrationWP = wp;
				}
			}
			else
			{
				// Stopping withdraws pending VialOffsetAdjustmentWP packages and aborts the
				// running one if it is of that type.
				lock ( _activeWPs )
				{
					for ( int wpNumber = _activeWPs.Count - 1; wpNumber >= 0; --wpNumber )
					{
						WorkPackage wp = _activeWPs[wpNumber];

						if ( wp is VialOffsetAdjustmentWP )
						{
							Scheduler.GetUniqueInstance().WithdrawRequest(wp);
							_activeWPs.RemoveAt(wpNumber);
						}
					}
				}

				lock ( this )
				{
					if ( _runningMechanicalCalibrationWP != null && _runningMechanicalCalibrationWP is VialOffsetAdjustmentWP )
					{
						_runningMechanicalCalibrationWP.Abort();
						_runningMechanicalCalibrationWP = null;
					}
				}
			}
			return true;
		onlyOne:
			return !isBusy;
		}

        /// <summary>
        /// Queues a position check of the vial rack at its lock position. PerformAction runs it
        /// with a plain Execute.
        /// </summary>
        internal void TestVialLockPosition()
        {
            TestRackHolderPositionWP wp = new TestRackHolderPositionWP(RackModule.Vial, RackPosition_enum.lock_position);
            DoRequestWork(wp);
        }
		/// <summary>
		/// The early exits return isBusy as it stands: true when a hatch adjustment is already
		/// pending, false when another adjustment holds the slot. In neither case is a new package
		/// queued.
		/// </summary>
		internal bool HatchOffsetAdjust(bool start)
		{
			bool isBusy = false;
			if ( start )
			{
				// Check if already in queue
				lock ( _activeWPs )
				{
					foreach ( WorkPackage activeWp in _activeWPs )
					{
						if ( activeWp is HatchOffsetAdjustmentWP )
						{
							isBusy = true;
							goto onlyOne;
						}
					}
				}
				lock ( this )
				{
					if ( _runningMechanicalCalibrationWP != null )
					{
						isBusy = false;
						goto onlyOne;
					}
				}

				HatchOffsetAdjustmentWP wp = new HatchOffsetAdjustmentWP();
				// Targets the normal position of the first holder with CodeAndShellOrder 1, the
				// same holder the reagent adjustments use.
				foreach ( RackHolder x in theMachine.theRackHolders )
				{
					if ( x.CodeAndShellOrder == 1u )
					{
						wp.theRackPosition = x.NormalPosition;
						break;
					}
				}
				DoRequestWork(wp);

				lock ( this )
				{
					_runningMechanicalCalibrationWP = wp;
				}
			}
			else
			{
				lock ( _activeWPs )
				{
					for ( int wpNumber = _activeWPs.Count - 1; wpNumber >= 0; --wpNumber )
					{
						WorkPackage wp = _activeWPs[wpNumber];

						if ( wp is HatchOffsetAdjustmentWP )
						{
							Scheduler.GetUniqueInstance().WithdrawRequest(wp);
							_activeWPs.RemoveAt(wpNumber);
						}
					}
				}

				lock ( this )
				{
					if ( _runningMechanicalCalibrationWP != null && _runningMechanicalCalibrationWP is HatchOffsetAdjustmentWP )
					{
						_runningMechanicalCalibrationWP.Abort();
						_runningMechanicalCalibrationWP = null;
					}
				}
			}
			return true;
		onlyOne:
			return isBusy;
		}

        internal bool ReagentAnalysisPositionAdjust(bool start)
        {
            return ReagentPositionAdjust(start, true);
        }
        internal bool ReagentMixPositionAdjust(bool start)
        {
            return ReagentPositionAdjust(start, false);
        }
		/// <summary>
		/// Nudges the running rack adjustment by delta_uSteps. The call is ignored when the slot is
		/// empty or holds another kind of adjustment.
		/// </summary>
		internal void MoveHolderPosition(int delta_uSteps)
		{
			lock ( this )
			{
				if ( _runningMechanicalCalibrationWP != null && _runningMechanicalCalibrationWP is RackOffsetAdjustmentWP )
				{
					(_runningMechanicalCalibrationWP as RackOffsetAdjustmentWP).MoveDelta(delta_uSteps);
				}
			}
		}
		/// <summary>
		/// Load-position variant: reagent true calls MoveDeltaReagent and false calls
		/// MoveDeltaHatch on the running LoadPositionOffsetsAdjustmentWP. Any other running kind
		/// ignores the call.
		/// </summary>
		internal void MoveHolderPosition(bool reagent, int delta_uSteps)
		{
			lock ( this )
			{
				if ( _runningMechanicalCalibrationWP != null && _runningMechanicalCalibrationWP is LoadPositionOffsetsAdjustmentWP )
				{
					if ( reagent )
					{
						(_runningMechanicalCalibrationWP as LoadPositionOffsetsAdjustmentWP).MoveDeltaReagent(delta_uSteps);
					}
					else
					{
						(_runningMechanicalCalibrationWP as LoadPositionOffsetsAdjustmentWP).MoveDeltaHatch(delta_uSteps);
					}
				}
			}
		}

	    /// <summary>
	    /// Queues a position check of the reagent rack at its mix position.
	    /// </summary>
	    internal void TestReagentMixPosition()
	    {
            TestRackHolderPositionWP wp = new TestRackHolderPositionWP(RackModule.Reagent, RackPosition_enum.mix_position);
            DoRequestWork(wp);
	    }

		/// <summary>
		/// The analysis adjustment targets the holder's NormalPosition and the mix adjustment its
		/// BackPosition, both on the first holder with CodeAndShellOrder 1. Busy checks and return
		/// values match VialOffsetAdjust.
		/// </summary>
		private bool ReagentPositionAdjust(bool start, bool analysisPosition)
		{
			bool isBusy = false;

			if ( start )
			{
				// Check if already in queue
				lock ( _activeWPs )
				{
					foreach ( WorkPackage activeWp in _activeWPs )
					{
						if ( activeWp is ReagentOffsetAdjustmentWP )
						{
							isBusy = true;
							goto onlyOne;
						}
					}
				}

				lock ( this )
				{
					if ( _runningMechanicalCalibrationWP != null )
					{
						isBusy = true;
						goto onlyOne;
					}
				}

				ReagentOffsetAdjustmentWP wp = new ReagentOffsetAdjustmentWP();
				foreach ( RackHolder x in theMachine.theRackHolders )
				{
					if ( x.CodeAndShellOrder == 1u )
					{
                        if (analysisPosition)
                        {
                            wp.theRackPositionEnum = RackPosition_enum.analysis_position;
                            wp.theRackPosition = x.NormalPosition;
                        }
                        else
                        {
                            wp.theRackPositionEnum = RackPosition_enum.mix_position;
                            wp.theRackPosition = x.BackPosition;
                        }

						break;
					}
				}
				DoRequestWork(wp);

				lock ( this )
				{
					_runningMechanicalCalibrationWP = wp;
				}
			}
			else
			{
				lock ( _activeWPs )
				{
					for ( int wpNumber = _activeWPs.Count - 1; wpNumber >= 0; --wpNumber )
					{
						WorkPackage wp = _activeWPs[wpNumber];

						if ( wp is ReagentOffsetAdjustmentWP )
						{
							Scheduler.GetUniqueInstance().WithdrawRequest(wp);
							_activeWPs.RemoveAt(wpNumber);
						}
					}
				}

				lock ( this )
				{
					if ( _runningMechanicalCalibrationWP != null && _runningMechanicalCalibrationWP is ReagentOffsetAdjustmentWP )
					{
						_runningMechanicalCalibrationWP.Abort();
						_runningMechanicalCalibrationWP = null;
					}
				}
			}
			return true;
		onlyOne:
			return !isBusy;
		}


		/// <summary>
		/// reagent true selects the holder with order 1, false the one with order 2, and its
		/// LoadPosition. The request and the slot assignment happen inside the loop for each
		/// matching holder, so with no match nothing is queued and true is still returned.
		/// </summary>
		internal bool DoorOpenPositionsAdjust(bool reagent, bool start)
		{
			bool isBusy = false;
			if ( start )
			{
				// Check if already in queue
				lock ( _activeWPs )
				{
					foreach ( WorkPackage activeWp in _activeWPs )
					{
						if ( activeWp is LoadPositionOffsetsAdjustmentWP )
						{
							isBusy = true;
							goto onlyOne;
						}
					}
				}

				lock ( this )
				{
					if ( _runningMechanicalCalibrationWP != null )
					{
						isBusy = true;
						goto onlyOne;
					}
				}

				LoadPositionOffsetsAdjustmentWP wp = new LoadPositionOffsetsAdjustmentWP(reagent);
				foreach ( RackHolder x in theMachine.theRackHolders )
				{
					if ( (reagent && x.CodeAndShellOrder == 1u) || (!reagent && x.CodeAndShellOrder == 2u) )
					{
						wp.theRackPosition = x.LoadPosition;
						DoRequestWork(wp);

						lock ( this )
						{
							_runningMechanicalCalibrationWP = wp;
						}
					}
				}
			}
			else
			{
				lock ( _activeWPs )
				{
					for ( int wpNumber = _activeWPs.Count - 1; wpNumber >= 0; --wpNumber )
					{
						WorkPackage wp = _activeWPs[wpNumber];

						if ( wp is LoadPositionOffsetsAdjustmentWP )
						{
							Scheduler.GetUniqueInstance().WithdrawRequest(wp);
							_activeWPs.RemoveAt(wpNumber);
						}
					}
				}

				lock ( this )
				{
					if ( _runningMechanicalCalibrationWP != null && _runningMechanicalCalibrationWP is LoadPositionOffsetsAdjustmentWP )
					{
						_runningMechanicalCalibrationWP.Abort();
						_runningMechanicalCalibrationWP = null;
					}
				}
			}
			return true;
		onlyOne:
			return !isBusy;
		}

		/// <summary>
		/// Passes the new X offset to a running X/Z adjustment and swallows any exception from it.
		/// It then always writes the static XYZPosition.OffsetX, which GetXOffset reads back.
		/// </summary>
		internal void SetXOffset(int newOffset)
		{
			lock ( this )
			{
				try
				{
					if ( _runningMechanicalCalibrationWP is XZOffsetAdjustmentWP )
					{
						(_runningMechanicalCalibrationWP as XZOffsetAdjustmentWP).ChangeOffsetX(newOffset);
					}
				}
				catch
				{
				}
			}

			XYZPosition.OffsetX = newOffset;
		}

        /// <summary>
        /// Updates the shared glucose adjustment position and then the running X/Z package. If
        /// XZOffsetAdjustmentPosition_Glucose is null, the resulting exception is swallowed and
        /// neither is updated.
        /// </summary>
        internal void SetReagent1Pos(uint reagent1_X)
        {
            lock (this)
            {
                try
                {
                    XZOffsetAdjustmentPosition_Glucose.SetXPosition(reagent1_X);

                    if (_runningMechanicalCalibrationWP is XZOffsetAdjustmentWP)
                    {
                        (_runningMechanicalCalibrationWP as XZOffsetAdjustmentWP).ChangeReagent1Pos(reagent1_X);
                    }
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Same pattern for the wash-bin position and its running package.
        /// </summary>
        internal void SetWashbinPos(uint washBin_X)
        {
            lock (this)
            {
                try
                {
                    XZOffsetAdjustmentPosition_WashBin.SetXPosition(washBin_X);

                    if (_runningMechanicalCalibrationWP is XZOffsetAdjustmentWP)
                    {
                        (_runningMechanicalCalibrationWP as XZOffsetAdjustmentWP).ChangeWashbinPos(washBin_X);
                    }
                }
                catch
                {
                }
            }
        }

		internal int GetXOffset()
		{
			return XYZPosition.OffsetX;
		}
		/// <summary>
		/// Same as SetXOffset for Z. The value ends up in the static SensorPosition.ZSensorOffset,
		/// which GetZOffset reads.
		/// </summary>
		internal void SetZOffset(int newOffset)
		{
			lock ( this )
			{
				try
				{
					if ( _runningMechanicalCalibrationWP is XZOffsetAdjustmentWP )
					{
						(_runningMechanicalCalibrationWP as XZOffsetAdjustmentWP).ChangeOffsetZ(newOffset);
					}
				}
				catch
				{
				}
			}

			SensorPosition.ZSensorOffset = newOffset;
		}
		internal int GetZOffset()
		{
			return SensorPosition.ZSensorOffset;
		}

		/// <summary>
		/// Applies the offset through a queued package, so it takes effect only when the scheduler
		/// performs it.
		/// </summary>
		internal void SetVialOffset(int offset)
		{
			ApplyVialOffsetWP applyVialOffsetWP = new ApplyVialOffsetWP();
			applyVialOffsetWP.Offset = offset;

			DoRequestWork(applyVialOffsetWP);
		}


		/// <summary>
		/// Passes both arrays on unchanged. Pairing them is up to ApplyStepperMotorPositionWP.
		/// </summary>
		internal void SetStepperMotorPosition(StepperMotorPosition[] motorPositions, int[] newValues)
		{
			ApplyStepperMotorPositionWP wp = new ApplyStepperMotorPositionWP(motorPositions, newValues);

			DoRequestWork(wp);
		}

		/// <summary>
		/// Needs the glucose adjustment position; without it nothing is queued. Only that
		/// position's X coordinate goes into the new sensor position.
		/// </summary>
		internal void MeasureZTriggerEmptyPos()
		{
			if ( XZOffsetAdjustmentPosition_Glucose != null )
			{
                ZSensorEndValueAdjustmentWP wp = new ZSensorEndValueAdjustmentWP(new SensorPosition(false, XZOffsetAdjustmentPosition_Glucose.XPosition, false, 0u, false, 0u, false, 0u, 0u));
				DoRequestWork(wp);
			}
		}

		/// <summary>
		/// Last started XZR module test, kept so AbortXZRModuleTest can reach it. A new run
		/// replaces the reference without stopping the earlier package.
		/// </summary>
		XZRModuleTestWP xzrWP = null;
		internal void RunXZRModuleTest(uint iterations, bool detailed)
		{
			xzrWP = new XZRModuleTestWP();
			xzrWP.Iterations = iterations;
			xzrWP.detailed = detailed;
			DoRequestWork(xzrWP);
		}
	    /// <summary>
	    /// Withdraws the package if it is still pending, then calls Abort either way, which covers
	    /// a test already running. The reference is cleared even when it was already null.
	    /// </summary>
	    internal void AbortXZRModuleTest()
	    {
	        if (xzrWP != null)
	        {
	            lock (_activeWPs)
	            {
	                if (_activeWPs.Contains(xzrWP))
	                {
	                    theScheduler.WithdrawRequest(xzrWP);
	                    _activeWPs.Remove(xzrWP);
	                }
	            }
	            xzrWP.Abort();
	        }
	        xzrWP = null;
	    }

		/// <summary>
		/// Follows the same start and abort life cycle as the XZR module test.
		/// </summary>
		SyringeModuleTestWP syrWP = null;
		internal void RunSyringeModuleTest(uint iterations)
		{
			syrWP = new SyringeModuleTestWP();
			syrWP.Iterations = iterations;
			DoRequestWork(syrWP);
		}
	    internal void AbortSyringeModuleTest()
	    {
	        if (syrWP != null)
	        {
	            lock (_activeWPs)
	            {
	                if (_activeWPs.Contains(syrWP))
	                {
	                    theScheduler.WithdrawRequest(syrWP);
	                    _activeWPs.Remove(syrWP);
	                }
	            }
	            syrWP.Abort();
	        }
	        syrWP = null;
	    }

        /// <summary>
        /// Collects one checkpoint for each filled vial and two for each custom bottle, its
        /// position and its piercing position, across all loaded racks. Example: one rack with 8
        /// filled vials and 2 bottles gives 12 checkpoints. The package is tracked in
        /// activeGotoPositionsWorkPackages and requested directly, not through DoRequestWork.
        /// </summary>
        public void RunGotoAllPositions(uint rounds)
        {
            GotoPositionsWP wp = new GotoPositionsWP();

            wp.Rounds = rounds;

            foreach (RackHolder holder in theMachine.theRackHolders)
            {
                if (holder.theRack != null)
                {
                    Rack aRack = holder.theRack;
                    foreach (VialLocation vl in aRack.fVialLocations)
                    {
                        if (vl.theMicrovial != null)
                        {
                            wp.AddCheckPoint(vl.theMicrovial, aRack);
                        }
                    }
                    foreach (BottlePosition vl in aRack.fCustomBottleLocations)
                    {
                        wp.AddCheckPoint(vl, aRack);
                        wp.AddCheckPoint(vl.PiercingPosition, aRack);
                    }
                }
            }

            lock (activeGotoPositionsWorkPackages)
            {
                activeGotoPositionsWorkPackages.Add(wp);
            }

            theScheduler.RequestWork(wp, this);
        }

		/// <summary>
		/// Works as a toggle. active true with no scan running starts one. Any other call while a
		/// scan exists, including active true, withdraws it if still pending, aborts it and clears
		/// the reference.
		/// </summary>
		ScanAdConverterWP scanAdWP = null;
		public void ScanAdConverter(bool active, uint timeSlot, int sleepTimeInMs)
		{
			if ( active && scanAdWP == null )
			{
                scanAdWP = new ScanAdConverterWP(MeasurementSource.detector_signal_sensor, timeSlot, sleepTimeInMs);
				DoRequestWork(scanAdWP);
			}
			else if ( scanAdWP != null )
			{
				lock ( _activeWPs )
				{
					if ( _activeWPs.Contains(scanAdWP) )
					{
						theScheduler.WithdrawRequest(scanAdWP);
						_activeWPs.Remove(scanAdWP);
					}
				}
				scanAdWP.Abort();
				scanAdWP = null;
			}
		}


		/// <summary>
		/// Manual control session with the same toggle rule as ScanAdConverter. The ManualControl_
		/// methods below forward to this session and are ignored when none exists.
		/// </summary>
		ManualControlWP manWP = null;
		public void ManualControl(bool active)
		{
			if ( active && manWP == null )
			{
				manWP = new ManualControlWP();
				DoRequestWork(manWP);
			}
			else if ( manWP != null )
			{
				lock ( _activeWPs )
				{
					if ( _activeWPs.Contains(manWP) )
					{
						theScheduler.WithdrawRequest(manWP);
						_activeWPs.Remove(manWP);
					}
				}
				manWP.Abort();
				manWP = null;
			}
		}
		public void ManualControl_Valve(bool openRinseToCannula)
		{
			if ( manWP != null )
			{
				manWP.SetValve(openRinseToCannula);
			}
		}
		public void ManualControl_MotorIdle(Motors motor)
		{
			if ( manWP != null )
			{
				manWP.SetMotorIdle(motor);
			}
		}
		public void ManualControl_MotorHome(Motors motor)
		{
			if ( manWP != null )
			{
				manWP.MoveMotorHome(motor);
			}
		}
		public void ManualControl_Syringe(bool pipetting, int aspirateVolume)
		{
			if ( manWP != null )
			{
				manWP.MoveSyringe(pipetting, aspirateVolume);
			}
		}
		public void ManualControl_SyringeHome(bool pipetting)
		{
			if ( manWP != null )
			{
				manWP.MoveSyringeHome(pipetting);
			}
		}
		public void ManualControl_Reset()
		{
			if ( manWP != null )
			{
				manWP.Reset();
			}
		}

		public void ManualControl_LoopZ(int count)
		{
			if ( manWP != null )
			{
				manWP.ManualControl_LoopZ(count);
			}
		}

		public void ManualControl_LoopX(int count)
		{
			if ( manWP != null )
			{
				manWP.ManualControl_LoopX(count);
			}
		}

		/// <summary>
		/// Queues noOfTestToStart macro packages, each with its loop index and its own copy of
		/// args. Priority is (byte)(255 - i) + 7140, so loop 0 gets 7395, loop 1 gets 7394, and so
		/// on downward.
		/// </summary>
		internal void RunDevelopmentTest(uint noOfTestToStart, string[] args)
		{
			for ( uint i = 0; i < noOfTestToStart; ++i )
			{
				DevelopmentMacroWP wp = new DevelopmentMacroWP();
				wp.Loop = i;
				wp.Priority = (byte)(255 - i) + 7140;
				wp.TotalLoops = noOfTestToStart;	// Just for easy reference in debugging
				wp.Args = args.Clone() as string[];	// Arguments from the UI (if any)
				DoRequestWork(wp);
			}
		}
		/// <summary>
		/// Withdraws only pending macros. A macro that is already executing is not aborted.
		/// </summary>
		internal void StopDevelopmentTest()
		{
			lock ( _activeWPs )
			{
				for ( int wpNumber = _activeWPs.Count - 1; wpNumber >= 0; --wpNumber )
				{
					WorkPackage wp = _activeWPs[wpNumber];

					if ( wp is DevelopmentMacroWP )
					{
						Scheduler.GetUniqueInstance().WithdrawRequest(wp);
						_activeWPs.RemoveAt(wpNumber);
					}
				}
			}
		}

		/// <summary>
		/// Marker type. PerformAction reacts to it by emptying the part queue.
		/// </summary>
		internal class ClearProductionCallbackWP : CallbackWP
		{
			public ClearProductionCallbackWP()
			{
			}
		}

		/// <summary>
		/// Carries the test selection from Reset to PerformAction, which reads these fields to call
		/// GenerateProductionTestParts.
		/// </summary>
		internal class ProductionCallbackWP : CallbackWP
		{
			public bool _runOpticalTest;
			public bool _runRepeatabilityWithVials_0_5_ul;
			public bool _runRepeatabilityWithVials_0_2_ul;
			public bool _runCarryOver;
			public bool _runGlucose;
            public bool _runCellRepeatability;
			public bool _autoFillVials;

            internal ProductionCallbackWP(bool runOpticalTest, bool runRepeatabilityWithVials_0_5_ul, bool runRepeatabilityWithVials_0_2_ul, bool runCarryOver, bool runGlucose, bool runCellRepeatability, bool autoFillVials)
			{
				_runOpticalTest = runOpticalTest;
				_runRepeatabilityWithVials_0_5_ul = runRepeatabilityWithVials_0_5_ul;
				_runRepeatabilityWithVials_0_2_ul = runRepeatabilityWithVials_0_2_ul;
				_runCarryOver = runCarryOver;
				_runGlucose = runGlucose;
                _runCellRepeatability = runCellRepeatability;
				_autoFillVials = autoFillVials;
			}
		}
	}

}
