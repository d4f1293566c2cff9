/*
 * Holds the cannula at an adjustment position while offsets are tuned from another thread.
 * DoExecute parks the cannula at the wash-bin, resets the rack holders and moves to AdjustmentPos.
 * It then polls every 100 ms until _aborted is set, replaying any X or sensor change flagged by
 * the Change... methods. The mode given to the constructor decides which of those calls have any
 * effect, and lock(this) hands flags and offsets between the threads.
 */
using System.Collections.Generic;
using MILEDEX.AdapterLibrary;
using MILEDEX.CannulaStop;
using MILEDEX.CoreLibrary;
using MILEDEX.DeviceProxies;
using MILEDEX.Common;
using MILEDEX.Exceptions;
using MILEDEX.ViewLibrary.Enumerations;
using System.Collections.Generic;

namespace MILEDEX.WorkPackages
{
    class XZOffsetAdjustmentWP
        :
        MechanicalCalibrationWP
    {
        private bool _offsetXChanged = false; //Indicates that the XOffset has been changed from the GUI
        private bool _offsetSensorChanged = false; //Indicates that the SensorOffset has been changed from the GUI
        /// <summary>
        /// Z sensor offset that the cannula position last reflects; DoExecute sends only the
        /// difference from it.
        /// </summary>
        private int _lastUpdatedSensorPosition;
        private Cannula theCannula = Cannula.GetUniqueInstance();
        private XZOffsetAdjustMode theMode;

        internal SensorPosition AdjustmentPos = new SensorPosition();

        public XZOffsetAdjustmentWP(XZOffsetAdjustMode mode)
        {
            theMode = mode;
        }

        /// <summary>
        /// Acts only in VialAnalysis mode; the offset is stored at once and the cannula moves on
        /// the next poll of DoExecute.
        /// </summary>
        internal void ChangeOffsetX(int newOffset)
        {
            lock (this)
            {
                if (theMode == XZOffsetAdjustMode.VialAnalysis)
                {
                    XYZPosition.OffsetX = newOffset;
                    _offsetXChanged = true;
                }
            }
        }

        /// <summary>
        /// In GlucoseAnalysis mode this moves the target's X; it raises the same flag as
        /// ChangeOffsetX, so DoExecute re-runs the X adjust move.
        /// </summary>
        internal void ChangeReagent1Pos(uint reagent1_X)
        {
            if (theMode == XZOffsetAdjustMode.GlucoseAnalysis)
            {
                AdjustmentPos.SetXPosition(reagent1_X);
                _offsetXChanged = true;
            }
        }

        internal void ChangeWashbinPos(uint washBin_X)
        {
            if (theMode == XZOffsetAdjustMode.WashBin)
            {
                AdjustmentPos.SetXPosition(washBin_X);
                _offsetXChanged = true;
            }
        }
            

        internal void ChangeOffsetZ(int newOffset)
        {
            lock (this)
            {
                if (theMode == XZOffsetAdjustMode.VialAnalysis)
                {
                    SensorPosition.ZSensorOffset = newOffset;
                    _offsetSensorChanged = true;
                }
            }
        }

        /// <summary>
        /// The cannula goes to its safe haven before the rack holders are reset in ordered
        /// sequence.
        /// </summary>
        protected override void DoGotoSafeHaven(bool aborted, string error)
        {
            theCannula.GoToSafeHaven(aborted, error);

            foreach(RackHolder rh in theMachine.theRackHoldersOrdered(true))
            {
                rh.Reset();
            }

            base.DoGotoSafeHaven(aborted, error);
        }

        /// <summary>
        /// Adds the cannula and every rack holder to the caller's list; a null list throws here,
        /// which RequestLock turns into false.
        /// </summary>
        protected override bool DoRequestLock(List<LockableResource> items)
        {
            items.Add(theCannula);
            items.AddRange(theMachine.theRackHolders.ToArray());

            return (base.DoRequestLock(items));

        }



        protected override void DoExecute()
        {
            theCannula.GotoWashbinPosition(false);
            foreach (RackHolder rh in theMachine.theRackHoldersOrdered(true))
            {
                rh.Reset();
            }

            // The offset is captured together with the first move, so the first delta is measured
            // from the offset in force for that move.
            lock (this)
            {
                theCannula.GotoPosition(AdjustmentPos);
                _lastUpdatedSensorPosition = SensorPosition.ZSensorOffset;
            }
            while (!_aborted)
            {
                lock (this)
                {
                    if (_offsetXChanged)
                    {
                        // A failed X adjust move is ignored, and since the flag is already cleared
                        // it is not retried until the next change.
                        _offsetXChanged = false;
                        try
                        {
                            theCannula.GotoPositionXOffsetAdjust(AdjustmentPos);
                        }
                        catch
                        {
                        }
                    }
                    if (_offsetSensorChanged)
                    {
                        _offsetSensorChanged = false;
                        try
                        {
                            // Moves by the change only, e.g. an offset of 40 last applied and 55
                            // now gives 15. If that fails, a full move to AdjustmentPos is made
                            // instead, and either way the current offset becomes the new base.
                            theCannula.AdjustForNewSensorOffset(SensorPosition.ZSensorOffset - _lastUpdatedSensorPosition);
                        }
                        catch
                        {
                            theCannula.GotoPosition(AdjustmentPos);
                        }
                        _lastUpdatedSensorPosition = SensorPosition.ZSensorOffset;
                    }
                }
                System.Threading.Thread.Sleep(100);
            }
            // Leaves the cannula at the wash-bin once the loop ends.
            theCannula.GotoWashbinPosition(false);
        }
    }
}
