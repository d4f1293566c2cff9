/*
 * Production step that injects one sample twenty times and judges the cell's repeatability. The
 * first package request builds twenty injections plus spares for retries, all using the glucose
 * delay as grace period. Each executed injection feeds the shared calculator and is stored with an
 * interim verdict. The twentieth produces the final verdict, and air-gap failures are retried
 * under the same budget as the carry-over test.
 */
using MILEDEX.CoreLibrary;
using MILEDEX.WorkPackages;

namespace MILEDEX.Production
{
	/// <summary>
	/// Description of CellTest.
	/// </summary>
	internal class CellTest:ProductionTestPart
	{
		const int CELL_TEST_BATCH_SIZE = 20;
		const string CELL_TEST_PART_NAME = "Cell test injection";
		
		protected CoreLibrary.ProductionTestComposite _sample;

        internal int actualTries = -1;

        internal const int NR_OF_RETRIES = 5;

        internal CellTest(CoreLibrary.ProductionTestComposite sample, int currentProductionTest, int batch):base (currentProductionTest, batch)
		{
			_sample = sample;
		}
		
		internal override int BatchSize()
		{
			return CELL_TEST_BATCH_SIZE;
		}

		protected override string DoGetMinorTest()
		{
			return PRODUCTION_TEST_MINOR_Cell_Test;
		}

		internal override string GetPartName ()
		{
			return CELL_TEST_PART_NAME;
		}


		protected override WorkPackage[] DoGetWorkpackages()
		{
			if (_noOfWPRequests > 0)
				return null;
			uint gracePeriod = ProductionTestPart.theViewController.GetGlucoseDelay();

			// The five spare packages cover retried air-gap injections, because a failed attempt
			// uses up a package without advancing _iteration.
			WorkPackage[] res = new WorkPackage[CELL_TEST_BATCH_SIZE+NR_OF_RETRIES];
			for (int i=0; i<res.Length; i++)
			{
				CellTestInjectionWP currentWorkPackage = new CellTestInjectionWP(gracePeriod);
				currentWorkPackage.theSample = _sample;
				res[i] = currentWorkPackage;
			}
			return res;
		}
		
		
		protected override void DoPerformAction (WorkPackage aWorkPackage)
		{
			if (aWorkPackage is MILEDEX.WorkPackages.CellTestInjectionWP)
			{
				_iteration++;
				if (_iteration == 1)
                {
                    // Resets on the first injection, and again if that first injection is retried.
                    theCalculate.ResetCellTest();

					if(actualTries < 0)
                    {
                        actualTries = 0;
                    }
                }
				
				CellTestInjectionWP injectionWorkPackage = aWorkPackage as CellTestInjectionWP;

                try
				{
					actualTries++;

					injectionWorkPackage.Execute();
				}
				catch (MILEDEX.Exceptions.AirGapIssueException e)
                {
                    if (ProductionTestPart.theViewController.GetProcessAirGapIssues() == true)
                    {
                        // Gives up on the sixth failed attempt, when five earlier failures make
                        // the difference 5; otherwise steps back so the next package repeats this
                        // iteration.
                        if (actualTries - _iteration >= NR_OF_RETRIES)
                        {
                            //Give up...
                            FireFailed(e.Message, e.Message);
                            FirePartCompleted(actualTries, e.Message, false, true, e.Message);
                        }
                        else
                        {
                            _iteration--;
                        }

                        return;
                    }
				}
				
				
				theCalculate.AddCellRepeatabilityMeasurement(injectionWorkPackage.CompensatedValues);
				
				double cellTestStdDev;
				// Computes an interim verdict after every injection. A false result reaches
				// FireFailed at the end of the method even before the twentieth injection.
				bool ok = !theCalculate.CellRepeatabilityLookingBad(CELL_TEST_BATCH_SIZE, out cellTestStdDev);
				theDBController.AddProductionTestCase(_currentProductionTest, PRODUCTION_TEST_MINOR_Cell_Test, _batch, _iteration, Mean (injectionWorkPackage.CompensatedValues), ok, injectionWorkPackage.CompensatedValues, injectionWorkPackage.WaterLevel, injectionWorkPackage.Offset);
				
				// The final analysis runs only when _iteration equals exactly 20. The conclusion
				// pairs the last injection's mean with the standard deviation from the interim
				// call above.
				if (_iteration == CELL_TEST_BATCH_SIZE)
				{
					ok = theCalculate.CellRepeatabilityOK();
					string failedReason = null;
					if (ok == false)
						failedReason = STD_DEV_TOO_HIGH;
					string conclusion = string.Format ("{0:F3} ({1:F2})", Mean (injectionWorkPackage.CompensatedValues), cellTestStdDev);
					theDBController.UpdateProductionTestCasePostAnalysis(_currentProductionTest, PRODUCTION_TEST_MINOR_Cell_Test, _batch, ok, failedReason, conclusion);
					
					FirePartCompleted(_iteration, string.Format ("{0:F3} ({1:F2})", Mean (injectionWorkPackage.CompensatedValues), cellTestStdDev), ok, true, conclusion);
					_completed = true;
				}
				else
				{
					FirePartCompleted(_iteration, string.Format ("{0:F3} (>={1:F2})", Mean (injectionWorkPackage.CompensatedValues), cellTestStdDev), ok, false, null);				
				}
			
				if (! ok)
					FireFailed(STD_DEV_TOO_HIGH, null);
			}
		}
	}
}
