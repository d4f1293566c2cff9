/*
 * Production step that fills vials with sample, or in carry-over mode alternately with sample and
 * water, before a test. The first package request builds one fill package per used vial,
 * aspirating the fill volume plus the extra and dispensing the fill volume. A missing vial raises
 * an exception that asks for user interaction. Each executed package reports progress, and the
 * part is complete once the count reaches the number of used vials.
 */
using System;
using MILEDEX.WorkPackages;
using MILEDEX.CannulaStop;

namespace MILEDEX.Production
{
	/// <summary>
	/// Description of FillVials.
	/// </summary>
	internal class FillVials:ProductionTestPart
	{
		protected const int NO_OF_ITERATIONS = 4;
		
		private bool _carryOver;
		private CoreLibrary.ProductionTestComposite _sample;
		private CoreLibrary.ProductionTestComposite _water;
		private uint _fillVolume;
		private uint _extraAspiratedVolume;
		private Sample[] _vialsToFill;
		private int _vialsUsedCount;
		
		internal FillVials(int currentProductionTest, bool carryOver, CoreLibrary.ProductionTestComposite useSample, CoreLibrary.ProductionTestComposite useWater,
			uint fillVolume, uint extraAspiratedVolume, Sample[] vialsToFill, int vialsUsedCount):base(currentProductionTest, 1)
		{
			_carryOver = carryOver;
			_sample = useSample;
			_water = useWater;
			_fillVolume = fillVolume;
			_extraAspiratedVolume = extraAspiratedVolume;
			_vialsToFill = vialsToFill;
			_vialsUsedCount = vialsUsedCount;
		}
		
		internal override int BatchSize()
		{
			return _vialsUsedCount;
		}
		
		
		protected override string DoGetMinorTest()
		{
			return "Fill vials";
		}
		
		
		internal override string GetPartName()
		{
			if (_carryOver == true)
				return "Fill vials (carry over)";
			return "Fill vials";
		}
		
		
		protected override WorkPackage[] DoGetWorkpackages()
		{
			if(_noOfWPRequests > 0)  return null;
			
			System.Collections.Generic.List<WorkPackage> res = new System.Collections.Generic.List<WorkPackage>();
			// The vial slots are read while holding a lock on the array object.
			lock (_vialsToFill)
			{
				if (_carryOver == true)
				{
					for (int i = 0; i < _vialsUsedCount ; i++)
					{
						// Carry-over mode checks every slot before creating any package. In the
						// other branch the throw can come mid-loop, but the partly built list is
						// discarded in both cases.
						if (_vialsToFill[i] == null)
							throw new MILEDEX.Exceptions.UserInteractionNeededErrorException("Need more vials");
					}

					for (int i = 0; i < _vialsUsedCount; i++)
					{
						FillVialWP wp = new FillVialWP();
						CannulaStop.Sample vial = _vialsToFill[i];
						wp.theVialToFill = vial;
						// Even indexes get the sample and odd indexes get water, so four vials
						// become sample, water, sample, water.
						if (i%2 == 0)
						{
							wp.theSample = _sample;
						}
						else
						{
							wp.theSample = _water;
						}
					
						wp.DispenseVolume = _fillVolume;
						wp.AspirateVolume = _fillVolume+_extraAspiratedVolume;
						// The result is an int, (byte)(245-i) plus 7140, so i=0 gives 7385 and i=3
						// gives 7382.
						wp.Priority = (byte)(245-i)+7140;
						res.Add(wp);
					}
				}
				else
				{
                    int counter = 0;
					for (int i = 0; i < _vialsUsedCount; i++)
					{
						Sample vial = _vialsToFill[i];
						if (vial == null)
							throw new MILEDEX.Exceptions.UserInteractionNeededErrorException("Need more vials");
						
						FillVialWP wp = new FillVialWP();
						wp.theVialToFill = vial;
						wp.theSample = _sample;
					
						wp.DispenseVolume = _fillVolume;
						wp.AspirateVolume = _fillVolume+_extraAspiratedVolume;
                        counter++;
						// The counter is incremented before use, so the first vial here gets 7384,
						// one below the carry-over branch.
						wp.Priority = (byte)(245-counter)+7140;
						res.Add(wp);
					}
				}
			}

			string description = string.Format("Fill vials scheduled ({0} parts)", this._vialsUsedCount);
			SendGeneralProductionRI(description);
			MILEDEX.Common.LogMaster.AddToLog(4096, description);
			
				
			return res.ToArray();
		}
		
		
		protected override void DoPerformAction (WorkPackage aWorkPackage)
		{
			if (aWorkPackage is MILEDEX.WorkPackages.FillVialWP)
			{
				_iteration++;
				try
				{
					aWorkPackage.Execute();
					// The completion flag passed here becomes true once _iteration reaches
					// _vialsUsedCount.
					FirePartCompleted(_iteration, "", true, (_iteration >= _vialsUsedCount), null);
					_completed = (_iteration >= _vialsUsedCount);
				}
				catch(Exception e)
				{
					// Reports the failed fill before rethrowing, so the progress count still
					// advances.
					FirePartCompleted(_iteration, "", false, (_iteration >= _vialsUsedCount), null);
					throw e;
				}
			}
		}
	}
}
