/*
 * Guides a syringe replacement, or with adjustOnly just a syringe adjustment, pausing for the user
 * between stages. DoExecute washes if the cell is dirty, and when replacing, aspirates both
 * syringes as far as they will go. It then blocks on waitGuard until Continue is called: once
 * after the user swaps the syringes and once after adjusting them. Each CurrentState change is
 * sent to the view, and a final wash ends the sequence.
 */
using System.Collections.Generic;
using System.Threading;
using MILEDEX.CoreLibrary;
using MILEDEX.DeviceProxies;
using MILEDEX.RunInformation;


namespace MILEDEX.WorkPackages
{
	class ReplaceSyringeWP : WorkPackage
	{
		#region constructor
		internal ReplaceSyringeWP(bool adjustOnly)
		{
			_adjustOnly = adjustOnly;
		}
		#endregion

		#region redefining

		protected override void DoGotoSafeHaven(bool aborted, string error)
		{
			theCannula.GoToSafeHaven(aborted, error);
			// Completion is dispatched here as well, so even after an abort or error the view
			// receives a final replacement state.
			theViewFacade.DispatchRunInformation(new ReplaceSyringeRI(ReplaceSyringeRI.ReplacementState.wpsReplacementCompleted));
		}

     
		protected override bool DoRequestLock(List<LockableResource> items)
		{
			items.Add(theCannula);
			items.Add(theMachine.thePipettingPump);
			items.Add(theMachine.theRinsePump);
			items.Add(theMachine.theReturnPump);

			return base.DoRequestLock(items);
		}
		#endregion

		#region state machine

		/// <summary>
		/// Can be:
		/// wpsPreparingReplace
		/// wpsReplace
		/// wpsPreparingAdjust
		/// wpsAdjust
		/// wpsEnding
		/// wpsReplacementCompleted
		/// </summary>
		internal enum WorkpackageState
		{
			wpsPreparingReplace,
			wpsReplace,
			wpsPreparingAdjust,
			wpsAdjust,
			wpsEnding,
			wpsReplacementCompleted
		}

		private WorkpackageState _currentState;


		internal WorkpackageState CurrentState 
		{
			get{ return _currentState;}
			set
			{
				_currentState = value;
				// The cast maps by underlying value, so the order of WorkpackageState must match
				// that of ReplaceSyringeRI.ReplacementState.
				theViewFacade.DispatchRunInformation(new ReplaceSyringeRI((ReplaceSyringeRI.ReplacementState)value)); 
			}
		}



		protected Cannula theCannula = Cannula.GetUniqueInstance();
		protected ViewFacade theViewFacade = ViewFacade.GetUniqueInstance();
		protected Machine theMachine = Machine.GetUniqueInstance();
		
		/// <summary>
		/// Auto-reset: each Continue releases one WaitOne, and a Continue that arrives before the
		/// wait stays signalled until the next WaitOne.
		/// </summary>
		private AutoResetEvent waitGuard = new AutoResetEvent(false); 
		private bool _adjustOnly;


		internal void Continue()
		{
			waitGuard.Set(); 
		}

		private const uint ASPIRATE_STEP_PIPETTING = 100;
		private const uint ASPIRATE_STEP_RINSE = 100;
		private const int ASPIRATE_FIRSTMOVE_PIPETTING = 1500;
		private const int ASPIRATE_FIRSTMOVE_RINSE = 3500;
		protected override void DoExecute()
		{
			theViewFacade.DispatchRunInformation(new SimpleFeedbackRI("Starting Syringe Replacement"));
			theCannula.GotoWashbinPosition(false);
			if(theMachine.measurementDevice.theCell.IsActuallyDirty())
				WashVirtualDevice.GetUniqueInstance().WashSystem(false);
			theMachine.theWashValve.OpenToRinseContainer();
			if(!_adjustOnly)
			{
				//this is done AFTER the cannula has been scrubbed by theWashVirtualDevice
				//prepare for syringe replacement (this big move may be slow)
				try
				{
					theViewFacade.DispatchRunInformation(new SimpleFeedbackRI("Aspirating pipetting syringe, first move"));
				    theMachine.thePipettingPump.Aspirate(ASPIRATE_FIRSTMOVE_PIPETTING, PipettingPump.Speed.sNormal, 0);
				}
				catch{}
				try
				{
					theViewFacade.DispatchRunInformation(new SimpleFeedbackRI("Aspirating pipetting syringe, final moces"));
					// Steps of 100 repeat until Aspirate throws; the exception is swallowed, which
					// ends the loop and lets the sequence go on.
					while(true) 
					    theMachine.thePipettingPump.Aspirate(ASPIRATE_STEP_PIPETTING, PipettingPump.Speed.sNormal, 0);
				}
				catch {}
	            
				try
				{
					theViewFacade.DispatchRunInformation(new SimpleFeedbackRI("Aspirating wash syringe, first move"));
					// Same pattern for the rinse pump: one large move of 3500, then steps of 100
					// until it throws.
					theMachine.theRinsePump.Aspirate(ASPIRATE_FIRSTMOVE_RINSE);
				}
				catch{}
				try
				{
					theViewFacade.DispatchRunInformation(new SimpleFeedbackRI("Aspirating wash syringe, final moves"));
					while(true)
						theMachine.theRinsePump.Aspirate(ASPIRATE_STEP_RINSE);
				}
				catch{}


				//let user remove syringes
				CurrentState = WorkpackageState.wpsReplace;
				theViewFacade.DispatchRunInformation(new SimpleFeedbackRI("Please replace syringes"));
				// Blocks until Continue is called for the first time.
				waitGuard.WaitOne();
			}

			//reset syringes, cannula goes to replacement position (the cannula is already in washbin pos)
			theViewFacade.DispatchRunInformation(new SimpleFeedbackRI("Moving to adjustment position"));
			CurrentState = WorkpackageState.wpsPreparingAdjust;
			// Both pumps are reset before the user inserts and adjusts the syringes.
			theMachine.thePipettingPump.Reset();
			theMachine.theRinsePump.Reset();

            
			//let user insert syringes
			CurrentState = WorkpackageState.wpsAdjust;
			theViewFacade.DispatchRunInformation(new SimpleFeedbackRI("Please adjust syringes"));
			// Second pause, reached in both modes.
			waitGuard.WaitOne();
			

			//wash for not polluting vials with wash
			CurrentState = WorkpackageState.wpsEnding;
			WashVirtualDevice.GetUniqueInstance().WashSystem(true);
			CurrentState = WorkpackageState.wpsReplacementCompleted;
		}

		#endregion
	}
}
