/*
 * Production step that measures a glucose sample repeatedly with one reagent and judges the
 * results as controls. While idle it hands out one CallbackWP per request. Each callback runs one
 * synchronous analysis on the next vial, stores the value, and updates the calculator's running
 * statistics. The last iteration replaces the per-injection verdict with ControlsOK. Iteration and
 * vial counts depend on the hardware version given at construction.
 */
using MILEDEX.CoreLibrary;
using MILEDEX.CannulaStop;
using MILEDEX.Scheduling;
using MILEDEX.WorkPackages;

namespace MILEDEX.Production
{
	/// <summary>
	/// Description of GlucosePart.
	/// </summary>
	internal class GlucosePart:ProductionTestPart
	{
		/// <summary>
		/// RENNODEX_ONE runs 12 injections and every other hardware runs 16.
		/// </summary>
		const int NO_OF_ITERATIONS_RENNODEX = 12;
        const int NO_OF_ITERATIONS_FORSCUS = 16;
        int NO_OF_ITERATIONS
        {
            get
            {
                if (theRENNODEXHardwareVersion == Common.RENNODEXHardwareVersion.hwvOldRENNODEX)
                {
                    return NO_OF_ITERATIONS_RENNODEX;
                }
                return NO_OF_ITERATIONS_FORSCUS;
            }
        }

        const int VIALS_NEEDED_FOR_TEST_FORSCUS_GLUCOSE = 16;
        const int VIALS_NEEDED_FOR_TEST_RENNODEX_GLUCOSE = 4;

        /// <summary>
        /// FORSCUS variants use 16 vials and all other hardware uses 4, so on hardware that is
        /// neither RENNODEX_ONE nor FORSCUS, 16 injections cycle through 4 vials.
        /// </summary>
        protected int VIALS_NEEDED_FOR_TEST
        {
            get
            {
                switch (theRENNODEXHardwareVersion)
                {
                    case MILEDEX.Common.RENNODEXHardwareVersion.hwvFORSCUS:
                    case MILEDEX.Common.RENNODEXHardwareVersion.hwvNewRENNODEX:
                        return VIALS_NEEDED_FOR_TEST_FORSCUS_GLUCOSE;
                    default:
                        return VIALS_NEEDED_FOR_TEST_RENNODEX_GLUCOSE;
                }
            }
        }

		/// <summary>
		/// Stays true during the synchronous analysis, so DoGetWorkpackages returns null and a
		/// further callback is ignored.
		/// </summary>
		bool _running = false;

		CoreLibrary.ProductionTestComposite _reagent;

		MILEDEX.CannulaStop.Sample[] _vials;

        MILEDEX.Common.RENNODEXHardwareVersion theRENNODEXHardwareVersion;

		internal GlucosePart(MILEDEX.Common.RENNODEXHardwareVersion hardware, int currentProductionTest, int batch, MILEDEX.CoreLibrary.ProductionTestComposite useReagent, MILEDEX.CannulaStop.Sample[] useVials):base(currentProductionTest, batch)
		{
			theRENNODEXHardwareVersion = hardware;
			this._reagent = useReagent;
			this._vials = useVials;
		}


		protected override string DoGetMinorTest()
		{
			return PRODUCTION_TEST_MINOR_Glucose_Sample;
		}

		internal override int BatchSize()
		{
			return NO_OF_ITERATIONS;
		}

		internal override string GetPartName ()
		{
			return PRODUCTION_TEST_MINOR_Glucose_Sample;
		}

		protected override WorkPackage[] DoGetWorkpackages()
		{
			if (_running == true)   return null;
			
			return new WorkPackage[]{new CallbackWP()};
		}

		protected override void DoPerformAction (WorkPackage aWorkPackage)
		{
			if (_running == false && aWorkPackage is CallbackWP)
			{
				// Execute and ignore the Callback.
				_running = true;
				_iteration++;
				
				//Local decision, not reflecting the actual number of measurements (argh...)
				bool ok = false;
				double res = -1;
				double avarage = 0;
				double variation = 0;
				string failedReason = "Failed";
				try
				{
				
					MILEDEX.Scheduling.AnalysisManager theAnalysisManager = MILEDEX.Scheduling.AnalysisManager.GetUniqueInstance();
					// The first iteration resets the control statistics and announces the run.
					if (_iteration == 1)
					{
                        ProductionTestPart.theCalculate.ResetControlTest();
						string description = string.Format("Glucose sample injections scheduled ({0} parts)", NO_OF_ITERATIONS);
						SendGeneralProductionRI(description);
						Common.LogMaster.AddToLog(4096, description);
					}				
					double[] values;
					MILEDEX.SeriesBase.SampleStatusCode sampleStatus;
					// The vial index wraps at the vial count, so with 12 iterations and 4 vials
					// iteration 6 uses vial 1, while with 16 and 16 each vial is used once.
					res = theAnalysisManager.ForceAnalyzeSynchronous(_vials[(_iteration-1)%VIALS_NEEDED_FOR_TEST], _reagent.actualReagent, _reagent.actualReagent.theReagentType.theLinearityInterval, out values, out sampleStatus);
					// The per-injection verdict comes only from the sample status.
					ok = sampleStatus == MILEDEX.SeriesBase.SampleStatusCode.measurement_OK;
					theDBController.AddProductionTestCase(_currentProductionTest, PRODUCTION_TEST_MINOR_Glucose_Sample, _batch, _iteration, res, ok, values);
					
					// The running average and variation appear in the progress text of every
					// injection.
					ProductionTestPart.theCalculate.AddControlMeasurement(res, out avarage, out variation);

					if(_iteration == NO_OF_ITERATIONS)
					{
						ok = ProductionTestPart.theCalculate.ControlsOK(out avarage, out variation, out failedReason);
						string conclusion = string.Format ("av:{0:F2} ({1:F2})", avarage, variation);
						theDBController.UpdateProductionTestCasePostAnalysis(_currentProductionTest, PRODUCTION_TEST_MINOR_Glucose_Sample, _batch, ok, failedReason, conclusion);
					}
				}
				finally
				{
					// If the analysis throws, ok stays false, res stays -1 and failedReason stays
					// "Failed", and that is what gets reported. A failed status before the last
					// iteration also fires "Failed", since ControlsOK has not yet replaced the
					// reason.
					_completed = (_iteration == NO_OF_ITERATIONS);
					_running = false;
					string conclusion = string.Format ("av:{0:F2} ({1:F2})", avarage, variation);
					FirePartCompleted(_iteration, string.Format ("{0:F2} av:{1:F2} ({2:F2})", res, avarage, variation), ok, _completed, conclusion);
					if (ok == false)
					{
						FireFailed(failedReason, conclusion);
					}
				}
			}
		}
	}
}
