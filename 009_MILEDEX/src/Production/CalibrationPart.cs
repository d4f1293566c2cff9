/*
 * Production step that forces a single glucose calibration and records its injection results.
 * While idle it hands out one CallbackWP per request. The callback runs the calibration
 * synchronously, stores one test case per blank and calibrator injection, and then writes the
 * post-analysis verdict. Completion is reported in every case, and a failure is also reported when
 * the calibration is not valid.
 */
using System;
using MILEDEX.CoreLibrary;
using MILEDEX.Scheduling;
using MILEDEX.WorkPackages;
using MILEDEX.Common;

namespace MILEDEX.Production
{
	/// <summary>
	/// Description of CalibrationPart.
	/// </summary>
	internal class CalibrationPart:ProductionTestPart
	{
		private const int NO_OF_ITERATIONS = 1;
		
		
		CoreLibrary.ProductionTestComposite _reagent;
		CoreLibrary.ProductionTestComposite _calibrator;
		
		/// <summary>
		/// Stays true for the length of the synchronous calibration, so DoGetWorkpackages returns
		/// null and a further callback is ignored during that time.
		/// </summary>
		bool _running = false;

		internal CalibrationPart(int currentProductionTest, Int32 batch, ProductionTestComposite useGlucoseReagent, ProductionTestComposite useCalibrator)
			:base (currentProductionTest, batch)
		{
			// Rejects composites whose reagent or calibrator is null. The composites themselves
			// are dereferenced here, so a null argument throws a NullReferenceException.
			if (useGlucoseReagent.actualReagent == null || useCalibrator.actualCalibrator == null)
				throw new ApplicationException ("Must be assigned. Code kan9238nb893");
			_reagent = useGlucoseReagent;
			_calibrator = useCalibrator;
		}
		
		internal override int BatchSize()
		{
			return NO_OF_ITERATIONS;
		}

		protected override string DoGetMinorTest()
		{
			return PRODUCTION_TEST_MINOR_Glucose_Calibration;
		}

		internal override string GetPartName ()
		{
			return PRODUCTION_TEST_MINOR_Glucose_Calibration;
		}


		protected override WorkPackages.WorkPackage[] DoGetWorkpackages()
		{
			if (_running == true)   return null;
			
			return new WorkPackage[]{new CallbackWP()};
		}



		
		protected override void DoPerformAction (WorkPackages.WorkPackage aWorkPackage)
		{
			if (_running == false && aWorkPackage is CallbackWP)
			{
				// Execute and ignore the Callback.
				_iteration++;
				
				//Local decision, not reflecting the actual number of measurements (argh...)
				bool ok = false;
				_running = true;
				CoreLibrary.Calibration createdCalibration = null;
	
				try
				{
					MILEDEX.Scheduling.CalibrationManager theCalibrationManager = MILEDEX.Scheduling.CalibrationManager.GetUniqueInstance();
					
					string description = string.Format("Forcing calibration ({0} parts)", NO_OF_ITERATIONS);
					SendGeneralProductionRI(description);
					MILEDEX.Common.LogMaster.AddToLog(4096, description);
					
					CoreLibrary.Calibration theCalibration;
					theCalibrationManager.ForceCalibrationSynchronous(_calibrator.actualCalibrator, _reagent.actualReagent, out theCalibration);

					createdCalibration = theCalibration;
					ok = theCalibration.Valid();
					// Blank injections are numbered first and calibrator injections continue the
					// same counter, so 2 blanks and 3 calibrator injections become cases 1 to 5.
					// All cases carry the same factor and validity.
					int counter = 1;
					foreach (InjectionValues injVal in theCalibration.BlankInjectionResults)
					{
						theDBController.AddProductionTestCase(_currentProductionTest, PRODUCTION_TEST_MINOR_Glucose_Calibration, _batch, counter, (createdCalibration == null ? 0 : createdCalibration.CalibrationFactor ), ok, injVal.Values);
						counter++;
					}
					foreach (InjectionValues injVal in theCalibration.CalibratorInjectionResults)
					{
						theDBController.AddProductionTestCase(_currentProductionTest, PRODUCTION_TEST_MINOR_Glucose_Calibration, _batch, counter, (createdCalibration == null ? 0 : createdCalibration.CalibrationFactor ), ok, injVal.Values);
						counter++;
					}
					theDBController.UpdateProductionTestCasePostAnalysis(_currentProductionTest, PRODUCTION_TEST_MINOR_Glucose_Calibration, _batch, ok, null, null);
				}
				finally
				{
					// Runs even when the calibration throws, so the part is still marked completed
					// and reported with ok false and empty factor text. The exception then
					// continues to propagate.
					_completed = true;
					_running = false;
					FirePartCompleted(_iteration, (createdCalibration==null ? "" : string.Format ("{0:F2}", createdCalibration .CalibrationFactor)), ok, true, null);
					if (ok == false)
						FireFailed("Calibration failed", null);
				}
			}
		}
	}
}
