/*
 * Production step that runs twelve carry-over injections in four groups of three and judges them
 * together. The first package request schedules all twelve at once, taking vial i/3 and the
 * group's volumes and water sample. Each executed injection feeds its compensated values into the
 * shared calculator and is stored under its group's test name. After the twelfth, one CarryOverOK
 * verdict is written to all four groups. Air-gap failures are retried by stepping the iteration
 * back, within a fixed retry budget.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MILEDEX.WorkPackages;
using MILEDEX.CannulaStop;
using MILEDEX.Scheduling;
using MILEDEX.CoreLibrary;
using MILEDEX.Common;

namespace MILEDEX.Production
{
	internal class CarryOverPart:InjectionPart
	{
		const int NO_OF_ITERATIONS = 12;
		
		Sample _water;
		Sample _limitedWater;
		Sample[] _vials;


		/// <summary>
		/// Stays -1 until the first injection and is set to 0 only then. It counts every execute
		/// attempt, including failed ones, so actualTries minus _iteration measures earlier
		/// failures.
		/// </summary>
		internal int actualTries = -1;
        internal const int NR_OF_RETRIES = 5;
				
		internal CarryOverPart(int currentProductionTest, Sample useWater, Sample useLimitedWater, Sample[] useVials)
			:base(currentProductionTest)
		{
			_water = useWater;
			_limitedWater = useLimitedWater;
			_vials = useVials;
		}

		internal override int BatchSize()
		{
			return NO_OF_ITERATIONS;
		}
		
		/// <summary>
		/// Maps iterations 1–3 to group 0, 4–6 to 1, 7–9 to 2 and 10–12 to 3, and groups 1 and 3
		/// share one name. Iteration 0 also gives group 0, because -1/3 truncates to 0, and
		/// iterations past 12 give an empty name.
		/// </summary>
		protected override string DoGetMinorTest()
		{
			switch ((_iteration-1)/3)
			{
				case 0:
					return PRODUCTION_TEST_MINOR_CarryOver_05_NO2_H2O;
				case 1:
					return PRODUCTION_TEST_MINOR_CarryOver_H2O_H2O; 
				case 2:
					return PRODUCTION_TEST_MINOR_CarryOver_5_NO2_H2O; 
				case 3:
					return PRODUCTION_TEST_MINOR_CarryOver_H2O_H2O;
				default:
					return "";
			}
		}
		
		
		internal override string GetPartName()
		{
			return DoGetMinorTest();
		}


		
		protected override WorkPackage[] DoGetWorkpackages()
		{
			// Only the first request receives packages, and all twelve are scheduled in one go.
			if (_noOfWPRequests > 0)
				return null;
			List<WorkPackage> res = new List<WorkPackage>();
			
			// Priority is (byte)(255-i-10), so 245 down to 234, giving earlier injections the
			// higher value. Groups 0 and 1 are scheduled identically, and only group 3 uses the
			// limited water.
			for (UInt32 i = 0; i < NO_OF_ITERATIONS; i++)
			{
				int divide = (int)(i / 3);
				Sample vial;
				lock (_vials) //protection for vials batch change (the live vial array is copied at callback)
				{
					vial = _vials[divide];
				}

				switch (divide)
				{
					case 0:
						//0.5 - Nitrit - Water - |05| NO2
						res.Add(CreateNO2H2OInjection(true, vial, 5, _water, 145, (byte)(255-i-10)));
						break;
					case 1:
						//...NITRIT - H2O - H2O
						res.Add(CreateNO2H2OInjection(true, vial, 5, _water, 145, (byte)(255-i-10)));
						break;
					case 2:
						//5 - Nitrit - Water - 50
						res.Add(CreateNO2H2OInjection(true, vial, 50, _water, 100, (byte)(255-i-10)));
						break;
					case 3:
						//...5 NIT - H2O - H2O
						res.Add(CreateNO2H2OInjection(true, vial, 50, _limitedWater, 100, (byte)(255-i-10)));
						break;
					default:
						break;
				}
			}
			string mess = string.Format("Carry over test scheduled ({0} parts)", NO_OF_ITERATIONS);
			SendGeneralProductionRI(mess);
			LogMaster.AddToLog(4096, mess);
            
			return res.ToArray();
		}
		
		
		protected override void DoPerformAction (WorkPackage aWorkPackage)
		{
			if (aWorkPackage is MILEDEX.WorkPackages.RepeatabilityInjectionWP)
			{
				_iteration++;
				RepeatabilityInjectionWP workPackage = aWorkPackage as RepeatabilityInjectionWP;
				// Resets the calculator on the first injection. A retried first injection resets
				// it again, because _iteration steps back to 0 and returns to 1.
				if (_iteration == 1)
                {
                    ProductionTestPart.theCalculate.ResetCarryOverTest();
					if(actualTries < 0)
                    {
                        actualTries = 0;
                    }
                }

                try
                {
	                actualTries++;

					workPackage.Execute();
                }
                catch (MILEDEX.Exceptions.AirGapIssueException ex)
                {
                    // With air-gap processing off, the exception is caught and this injection's
                    // values are recorded as if it had run normally. Other exceptions propagate.
                    if (ProductionTestPart.theViewController.GetProcessAirGapIssues() == true)
                    {
                        // Earlier failures equal actualTries minus _iteration. If attempts 1 to 5
                        // fail, the differences are 0 to 4 and each steps back; a sixth failure
                        // gives 5 and the part gives up.
                        if (actualTries - _iteration >= NR_OF_RETRIES)
                        {
                            //Give up...
                            FireFailed(ex.Message, ex.Message);
                            FirePartCompleted(actualTries, ex.Message, false, true, ex.Message);
                        }
                        else
                        {
                            _iteration--;
                        }
                        return;
                    }

				}


				
				ProductionTestPart.theCalculate.AddCarryOverMeasurement(workPackage.CompensatedValues);
				
				string testName = "";
				int nrWithinSubTest = 1;
				// Group 3 is stored as sub-test 2 of the shared H2O_H2O name so it does not
				// collide with group 1. Cases within a group are numbered 1 to 3 by
				// (_iteration-1)%3+1.
				switch ((_iteration-1)/3)
				{
					case 0:
						testName = PRODUCTION_TEST_MINOR_CarryOver_05_NO2_H2O;
						break;

					case 1:
						testName = PRODUCTION_TEST_MINOR_CarryOver_H2O_H2O;
						break;
					
					case 2:
						testName = PRODUCTION_TEST_MINOR_CarryOver_5_NO2_H2O;
						break;

					case 3:
						testName = PRODUCTION_TEST_MINOR_CarryOver_H2O_H2O;
						nrWithinSubTest = 2;
						break;
				}
				theDBController.AddProductionTestCase(_currentProductionTest, testName, nrWithinSubTest, ((_iteration-1)%3)+1, Mean (workPackage.CompensatedValues), true, workPackage.CompensatedValues, workPackage.WaterLevel, workPackage.Offset);
				
				bool ok = true;
				// One verdict covers all four groups. The percentage comes back as a fraction and
				// is shown multiplied by 100, with the mean of the last injection only.
				if (_iteration >= NO_OF_ITERATIONS)
				{
					//The tests are grouped depending on test conditions (three values for each test condition)
					double percentage;
					ok = ProductionTestPart.theCalculate.CarryOverOK(out percentage);
					string failedReason = null;
					if (ok == false)
						failedReason = "Carry over";
					string conclusion = string.Format("{0:F1} ({1:F2}%)", Mean (workPackage.CompensatedValues), 100.0 * percentage);
					theDBController.UpdateProductionTestCasePostAnalysis(_currentProductionTest, PRODUCTION_TEST_MINOR_CarryOver_05_NO2_H2O , 1, ok, failedReason, conclusion);
					theDBController.UpdateProductionTestCasePostAnalysis(_currentProductionTest, PRODUCTION_TEST_MINOR_CarryOver_H2O_H2O , 1, ok, failedReason, conclusion);
					theDBController.UpdateProductionTestCasePostAnalysis(_currentProductionTest, PRODUCTION_TEST_MINOR_CarryOver_5_NO2_H2O , 1, ok, failedReason, conclusion);
					theDBController.UpdateProductionTestCasePostAnalysis(_currentProductionTest, PRODUCTION_TEST_MINOR_CarryOver_H2O_H2O , 2, ok, failedReason, conclusion);
					
					FirePartCompleted(_iteration, conclusion, ok, true, conclusion);
					if (ok == false)
						FireFailed(failedReason, conclusion);
					_completed = true;
					
				}
				else
				{
					FirePartCompleted(_iteration, string.Format("{0:F1} ", Mean (workPackage.CompensatedValues)), ok, false, null);
				}
			}
		}
	}
}
