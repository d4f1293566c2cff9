/*
 * Production step that waits until the operator has replaced the vials needed for the next test.
 * Every request yields a fresh CallbackWP, and each callback polls once. The first callback clears
 * the changed flags of the needed slots. Later callbacks notify the user while the rack holder is
 * not ejected, sleep a second, and return until every needed slot holds a sample flagged as
 * changed. The arrays passed in are kept by reference, so updates made elsewhere are seen here.
 */
using MILEDEX.WorkPackages;
using MILEDEX.DeviceProxies;
using MILEDEX.CannulaStop;
using MILEDEX.RunInformation;

namespace MILEDEX.Production
{
	/// <summary>
	/// Description of ChangeVials.
	/// </summary>
	internal class ChangeVials:ProductionTestPart
	{
		protected const int NO_OF_ITERATIONS = 1;
		
		private int _vialsNeededForUpcommingTest;
		private bool changeVialsStarted = false;
		
		/// <summary>
		/// Checks only the first _vialsNeededForUpcommingTest slots, so zero needed vials counts as
		/// done at once.
		/// </summary>
		private bool AllVialsPresentAndHaveBeenChanged()
		{
			for (int i=0; i<_vialsNeededForUpcommingTest;i++)
			{
				if (_samplesChanged[i] == false || _samples[i] == null)
					return false;
			}
			return true;
		}
	
		private Sample[] _samples;
		private bool[] _samplesChanged;
		private bool changeVialsRISent = false;
		private RackHolder _vialRackHolder;
		
		internal ChangeVials(int currentProductionTest, Sample[] refToSamples, bool[] refToSamplesChanged, RackHolder refToVialRackHolder, int noOfVialsNeededForUpcommingTest):base(currentProductionTest, 1)
		{
			_samples = refToSamples;
			_samplesChanged = refToSamplesChanged;
			_vialRackHolder = refToVialRackHolder;
			_vialsNeededForUpcommingTest = noOfVialsNeededForUpcommingTest;
		}
		
		protected override string DoGetMinorTest()
		{
			return "Change vials";
		}
		

		internal override int BatchSize()
		{
			return NO_OF_ITERATIONS;
		}
		
		
		internal override string GetPartName()
		{
			return "Change vials";
		}
		
		
		protected override WorkPackage[] DoGetWorkpackages()
		{
			return new WorkPackage[]{new CallbackWP()};
		}

		
		protected override void DoPerformAction (WorkPackage aWorkPackage)
		{
			if (aWorkPackage is MILEDEX.WorkPackages.CallbackWP)
			{
				if (changeVialsStarted == false)
				{
					//Prepare vial list
					for (int i=0; i<_vialsNeededForUpcommingTest;i++)
						_samplesChanged[i] = false;
					changeVialsStarted = true;
				}
				
				if (AllVialsPresentAndHaveBeenChanged() == false)
				{
					//If vial rack holder is ejected then we should still wait until the user puts the vials in
					if (_vialRackHolder != null && _vialRackHolder.IsEjected() == false)
					{
						// The second argument is true only on the first dispatch, because the flag
						// is set right after.
						MILEDEX.Production.ProductionTestPart.theViewController.DispatchRunInformation(new ChangeVialsRI(_vialsNeededForUpcommingTest, !changeVialsRISent));
						changeVialsRISent = true;
					}
					// Blocks the calling thread for one second per poll before the next callback.
					System.Threading.Thread.Sleep(1000);
					return;
				}
				_completed = true;
				FirePartCompleted(1, "", true, true, null);
			}
		}
	}
}
