/*
 * Hands the mechanics to a user for manual operation and carries out the user's commands one at a
 * time. Setter methods such as SetValve or MoveSyringe are called from other threads and only
 * enqueue a small MechRequest object under a lock on _requests. DoExecute announces the start,
 * then dequeues and performs one request per pass, sleeping 500 ms when the queue is empty, until
 * _abort is set. After the loop it announces the stop and drives the machine to a safe haven,
 * which resets the pumps, rack holders and wash valve.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Threading;
using MILEDEX.CannulaStop;
using MILEDEX.DeviceProxies;
using MILEDEX.RunInformation;
using MILEDEX.Commands;
using MILEDEX.CoreLibrary;
using MILEDEX.Common;

namespace MILEDEX.WorkPackages
{
    class ManualControlWP : WorkPackage
    {
        /// <summary>
        /// Marker base for queued commands; DoExecute picks the action by testing the concrete
        /// type.
        /// </summary>
        abstract class MechRequest
        {
        }

	    class MechRequest_Valve : MechRequest
	    {
		    public bool OpenRinseToCannula;
		    public MechRequest_Valve(bool openRinseToCannula)
		    {
			    OpenRinseToCannula = openRinseToCannula;
		    }
	    }
        class MechRequest_Idle : MechRequest
        {
            public Motors theMotor;
            public MechRequest_Idle(Motors aMotor)
            {
                theMotor = aMotor;
            }
        }
        class MechRequest_Home : MechRequest
        {
            public Motors theMotor;
            public MechRequest_Home(Motors aMotor)
            {
                theMotor = aMotor;
            }
        }
        class MechRequest_Loop : MechRequest
        {
            public Motors theMotor;
            /// <summary>
            /// The default of 5 is always replaced by the constructor argument.
            /// </summary>
            public int LoopCount = 5;
            public MechRequest_Loop(Motors aMotor, int aLoopCount)
            {
                theMotor = aMotor;
                LoopCount = aLoopCount;
            }
        }
		class MechRequest_Syringe : MechRequest
		{
			public bool Pipetting;
			/// <summary>
			/// Positive values aspirate that volume; zero or negative values dispense the absolute
			/// value.
			/// </summary>
			public int AspirateVolume;
			public MechRequest_Syringe(bool pipetting, int aspirateVolume)
			{
				Pipetting = pipetting;
				AspirateVolume = aspirateVolume;
			}
		}
        class MechRequest_SyringeHome : MechRequest
        {
            public bool Pipetting;
            public MechRequest_SyringeHome(bool pipetting)
            {
                Pipetting = pipetting;
            }
        }
		class MechRequest_Reset : MechRequest
		{
			public MechRequest_Reset()
			{
			}
		}




        ViewFacade theViewFacade = ViewFacade.GetUniqueInstance();
        DeviceProxies.Machine theMachine = DeviceProxies.Machine.GetUniqueInstance();
        DeviceProxies.Cannula theCannula = DeviceProxies.Cannula.GetUniqueInstance();


        internal ManualControlWP()
        {
            Priority = System.Int32.MaxValue;
        }

        /// <summary>
        /// Non-generic queue filled by the setter methods on callers' threads and drained by
        /// DoExecute. Every access goes through lock(_requests) because Queue itself is not
        /// synchronized.
        /// </summary>
        Queue _requests = new Queue();

		internal void SetValve(bool openRinseToCannula)
		{
			lock (_requests)
				_requests.Enqueue(new MechRequest_Valve(openRinseToCannula));
		}

        internal void SetMotorIdle(Motors motor)
        {
            lock (_requests)
                _requests.Enqueue(new MechRequest_Idle(motor));
        }

        internal void MoveMotorHome(Motors motor)
        {
            lock (_requests)
                _requests.Enqueue(new MechRequest_Home(motor));
        }

		internal void MoveSyringe(bool pipetting, int aspirateVolume)
		{
			lock (_requests)
				_requests.Enqueue(new MechRequest_Syringe(pipetting, aspirateVolume));
		}

        internal void MoveSyringeHome(bool pipetting)
        {
            lock (_requests)
                _requests.Enqueue(new MechRequest_SyringeHome(pipetting));
        }

        internal void ManualControl_LoopZ(int count)
        {
            lock (_requests)
                _requests.Enqueue(new MechRequest_Loop(Motors.DirectionZMotor, count));
        }
        internal void ManualControl_LoopX(int count)
        {
            lock (_requests)
                _requests.Enqueue(new MechRequest_Loop(Motors.DirectionXMotor, count));
        }

		/// <summary>
		/// Queued like the other requests, so the cannula and both syringe pumps are reset only
		/// when DoExecute reaches this request, after any earlier ones.
		/// </summary>
		internal void Reset()
		{
			lock (_requests)
				_requests.Enqueue(new MechRequest_Reset());
		}

        /// <summary>
        /// Request all the resources needed for manual control
        /// </summary>
        /// <returns></returns>
        protected override bool DoRequestLock(System.Collections.Generic.List<MILEDEX.DeviceProxies.LockableResource> items)
        {
            // Every rack holder, the cannula and the three pumps are requested, so these resources
            // are claimed for the whole manual session.
            items.AddRange(theMachine.theRackHoldersOrdered(true).ToArray());
            items.Add(theCannula);
            items.Add(theMachine.thePipettingPump);
            items.Add(theMachine.theRinsePump);
            items.Add(theMachine.theReturnPump);
            return base.DoRequestLock(items);
        }

        protected override void DoGotoSafeHaven(bool aborted, string error)
        {
			// Without initialized hardware there is nothing to move, so the safe-haven steps and
			// the base handler are all skipped.
			if (!Machine.HasInitializedHW) return;
            theCannula.GoToSafeHaven(aborted, error);
            foreach (RackHolder rh in theMachine.theRackHoldersOrdered(true))
                rh.Reset();
            theMachine.theWashValve.OpenToRinseContainer();
            theMachine.thePipettingPump.Reset();
            theMachine.theRinsePump.Reset();
            // Unlike the other two pumps, the return pump is run rather than reset.
            theMachine.theReturnPump.Pump();
            base.DoGotoSafeHaven(aborted, error);
        }

        /// <summary>
        /// main function. Here is where the fun takes place
        /// </summary>
        protected override void DoExecute()
        {
            theViewFacade.DispatchRunInformation(new ManualControl_StartStopRI(true));

            // start of main loop
            do
            {
                MechRequest request = null;
                // Only the dequeue happens under the lock, so callers can keep enqueueing while a
                // slow mechanical request runs.
                lock (_requests)
                {
                    if (_requests.Count > 0)
                        request = _requests.Dequeue() as MechRequest;
                }

                
                try
                {
                // In a do-while loop, continue jumps to the _abort test, so an empty queue still
                // lets the loop end.
                if (request == null) { Thread.Sleep(500); continue; }
                    if (request is MechRequest_Idle)
                    {
                        Commands.MotorSetIdleCommand motorSetIdleCommand = new MotorSetIdleCommand();
                        motorSetIdleCommand.motor = (request as MechRequest_Idle).theMotor;
                        HardwareCommandResult hardwareCommandResult = HardwareCommandResult.All_OK;
                        MachineController.GetUniqueInstance().RunCommand(motorSetIdleCommand, 1, ref hardwareCommandResult);
                    }
                    else if (request is MechRequest_Home)
                    {
                        // No ManualControlWP feature yet. Ignore.
                    }
					else if (request is MechRequest_Syringe)
					{
						int aspirateVolume = (request as MechRequest_Syringe).AspirateVolume;
						if ((request as MechRequest_Syringe).Pipetting)
						{
							// For example, AspirateVolume 200 aspirates 200 and -200 dispenses
							// 200, both at normal pipetting speed.
							if (aspirateVolume > 0)
								theMachine.thePipettingPump.Aspirate((uint)aspirateVolume, PipettingPump.Speed.sNormal, 0);
							else
								theMachine.thePipettingPump.Dispense((uint)Math.Abs(aspirateVolume), PipettingPump.Speed.sNormal);
						}
						else
						{
							if (aspirateVolume > 0)
								theMachine.theRinsePump.Aspirate((uint)aspirateVolume);
							else
								theMachine.theRinsePump.Dispense((uint)Math.Abs(aspirateVolume));
						}
					}
                    else if (request is MechRequest_SyringeHome)
                    {
                        if ((request as MechRequest_SyringeHome).Pipetting)
                            theMachine.thePipettingPump.Reset();
                        else
                            theMachine.theRinsePump.Reset();
                    }
					else if (request is MechRequest_Valve)
					{
						// true opens the wash valve to the cannula; false opens it to the rinse
						// container, the same state DoGotoSafeHaven leaves it in.
						if ((request as MechRequest_Valve).OpenRinseToCannula)
							theMachine.theWashValve.OpenToCannula();
						else
							theMachine.theWashValve.OpenToRinseContainer();
					}
					else if (request is MechRequest_Reset)
					{
						theMachine.theCannula.Reset();
						theMachine.thePipettingPump.Reset();
						theMachine.theRinsePump.Reset();
                    }
                    else if (request is MechRequest_Loop)
                    {
                        MechRequest_Loop mechRequest_Loop = request as MechRequest_Loop;
                        switch (mechRequest_Loop.theMotor)
                        {
                            case Motors.DirectionXMotor:
                                CannulaStop.XYZPosition bottle1Position = null;
                                // Looks up bottle number 1 in the custom reagent rack and keeps
                                // only its X coordinate; if none is found, each pass only makes
                                // the wash-bin move.
                                foreach (CannulaStop.BottlePosition bp in theMachine.theCustomReagentRack.fCustomBottleLocations)
                                    if (bp.BottleNumber == 1)
                                    {
                                        bottle1Position = new MILEDEX.CannulaStop.XYZPosition();
                                        bottle1Position.XPosition = bp.XPosition;
                                        break;
                                    }
                                CannulaStop.XYZPosition washbinPosition = new CannulaStop.XYZPosition();
                                washbinPosition.XPosition = theCannula.theAboveWashBinLocation.XPosition;
                                // After going to the air position once, the loop alternates
                                // between bottle 1 and the wash bin LoopCount times, so a count of
                                // 5 gives ten moves.
                                theCannula.GotoAirPosition();
                                for (int i = 0; i < mechRequest_Loop.LoopCount; i++)
                                {
                                    if (bottle1Position != null)
                                        theCannula.GotoPosition(bottle1Position);
                                    theCannula.GotoPosition(washbinPosition);
                                }
                                break;
                            case Motors.DirectionZMotor:
                                // Each pass goes to the wash bin position and then the air
                                // position; a count of 0 or less does nothing.
                                for (int i = 0; i < mechRequest_Loop.LoopCount; i++)
                                {
                                    theCannula.GotoWashbinPosition(false);
                                    theCannula.GotoAirPosition();
                                }
                                break;
                        }
                    }
                    // This is sent only after a request completes. An exception skips it and is
                    // swallowed by the empty catch, so one failing request does not end manual
                    // control.
                    theViewFacade.DispatchRunInformation(new ManualControl_RequestPerformed());
                }
                catch { }
            } while (!_abort);
            theViewFacade.DispatchRunInformation(new ManualControl_StartStopRI(false));
            // Called directly here, so a normal stop also parks the machine.
            DoGotoSafeHaven(false, "ManualControlWP Stopped");
        }
    }
}
