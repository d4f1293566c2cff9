/*
 * Abstract base for a vial and bottle detector. Presence is kept as strings of '0' and '1', where
 * character i stands for position i+1, and as bitmasks where bit i stands for the same position.
 * OnVialsChanged and OnBottlesChanged get the mask from before a change and the mask from after
 * it. The polling-inhibit flags are static, so all detectors share them, and they are copied into
 * ThreadRS232. Start, Stop and AskForTemperature check a running flag and then call virtual Do
 * hooks that subclasses override.
 */
using System;
using TalnoVex;

namespace RennodexTest
{
    public delegate void ChangedFanEvent(Object sender, EventArgs e);
    delegate void OnVialsChangedDelegate(uint oldVialPattern, uint newVialPattern);
    delegate void OnBottlesChangedDelegate(uint oldBottlePattern, uint newBottlePattern);

    internal abstract class VialDetector
    {
        internal OnVialsChangedDelegate OnVialsChanged;
        internal OnBottlesChangedDelegate OnBottlesChanged;

        /// <summary>
        /// Static flags shared by all instances; both start as true, so polling counts as inhibited
        /// until InhibitPolling clears them.
        /// </summary>
        protected static bool _InhibitPollingReagents = true;
        protected static bool _InhibitPollingVials = true;

        /// <summary>
        /// Setting IntensePolling always calls IntensePollingChanged, even when the value stays the
        /// same.
        /// </summary>
        protected bool _IntensePolling = false;

        protected virtual void IntensePollingChanged()
        {
        }

        internal bool IntensePolling
        {
            get
            {
                return _IntensePolling;
            }
            set
            {
                _IntensePolling = value;
                IntensePollingChanged();
            }
        }

        internal int Temperature = 25;

        protected virtual void InhibitPollingChanged()
        {
        }

        internal bool InhibitPollingReagents
        {
            get
            {
                return VialDetector._InhibitPollingReagents;
            }
        }

        internal bool InhibitPollingVials
        {
            get
            {
                return VialDetector._InhibitPollingVials;
            }
        }

        /// <summary>
        /// Does nothing when both flags already match. Otherwise it updates the static flags and
        /// ThreadRS232 together and calls the hook once.
        /// </summary>
        internal void InhibitPolling(bool inhibitVials, bool inhibitReagents)
        {
            if ((_InhibitPollingVials != inhibitVials) || (_InhibitPollingReagents != inhibitReagents))
            {
                _InhibitPollingVials = inhibitVials;
                ThreadRS232.inhibitVials = inhibitVials;
                _InhibitPollingReagents = inhibitReagents;
                ThreadRS232.inhibitBottles = inhibitReagents;
                InhibitPollingChanged();
            }
        }

        /// <summary>
        /// Sixteen characters, one per vial position, as last stored by CheckVials.
        /// </summary>
        protected string _Vials = "0000000000000000";

        /// <summary>
        /// _VialsBinary is rebuilt from _Vials on every CheckVials call. _VialsBinary_Total is
        /// changed one position at a time, manual updates included, and it is the value that
        /// VialsBinary and VialPresent report.
        /// </summary>
        protected uint _VialsBinary = 0;
        protected uint _VialsBinary_Total = 0;

        internal string Vials
        {
            get
            {
                lock (this)
                {
                    return _Vials;
                }
            }
        }

        /// <summary>
        /// Eight characters, one per bottle position.
        /// </summary>
        protected string _Bottles = "00000000";

        protected uint _BottlesBinary = 0;

        internal string Bottles
        {
            get
            {
                lock (this)
                {
                    return _Bottles;
                }
            }
        }

        internal string _FirmwareVersion = "";

        internal string FirmwareVersion
        {
            get
            {
                lock (_FirmwareVersion)
                {
                    return _FirmwareVersion;
                }
            }
            set
            {
                lock (_FirmwareVersion)
                {
                    _FirmwareVersion = value;
                }
            }
        }

        internal static bool VialDetectionStarted = false;

        internal static Form1 theForm = null;

        /// <summary>
        /// bottleNo is 1-based and must lie within the string length, or Substring throws. Example:
        /// bottle 3 present on "00000000" gives "00100000" and sets bit 2 (value 4). When absent,
        /// it ANDs with that bit XORed with all ones, which clears only that bit.
        /// </summary>
        internal void SetInitalBottlePresence(int bottleNo, bool isPresent)
        {
            lock (this)
            {
                if (isPresent)
                {
                    _Bottles =
                      _Bottles.Substring(0, bottleNo - 1)
                      + "1" + _Bottles.Substring(bottleNo, _Bottles.Length - bottleNo);
                    _BottlesBinary |= (uint)(1 << bottleNo-1);
                }
                else
                {
                    _Bottles =
                      _Bottles.Substring(0, bottleNo - 1)
                      + "0" + _Bottles.Substring(bottleNo, _Bottles.Length - bottleNo);
                    _BottlesBinary 
						&= (uint)((1 << bottleNo-1) ^ 0xFFFFFFFF);
                }
            }
        }

        internal void SendManualUpdate(int position, bool vialPresent)
        {
            // The mask is captured before the change so the event gets both the old and the new
            // value. The event fires only when the mask really changed, so repeating the same
            // update raises nothing.
            uint vialsBinaryBefore = _VialsBinary_Total;
            this.SendGuiMessage(position, !vialPresent);
            if ((vialsBinaryBefore != VialsBinary) && (OnVialsChanged != null))
            {
                OnVialsChanged(vialsBinaryBefore, _VialsBinary_Total);
            }
        }

        internal uint VialsBinary
        {
            get
            {
                return _VialsBinary_Total;
            }
        }

        internal bool VialPresent(int positionNumber)
        {
            lock (this)
            {
                // Positions outside 1..VialCount report absent instead of throwing.
                if ((0 < positionNumber) && (positionNumber <= this.VialCount))
                {
                    return ((_VialsBinary_Total & (1 << (positionNumber - 1))) != 0);
                }
                else
                {
                    return false;
                }
            }
        }

        internal bool BottlePresent(int positionNumber)
        {
            lock (this)
            {
                if ((0 < positionNumber) && (positionNumber <= this.BottleCount))
                {
                    return ((_BottlesBinary & (1 << (positionNumber - 1))) > 0);
                }
                else
                {
                    return false;
                }
            }
        }

        internal uint BottlesBinary
        {
            get
            {
                lock (this)
                {
                    return _BottlesBinary;
                }
            }
        }

        protected void SendGuiMessage(int vialPosition, bool empty)
        {
            if (empty)
            {
                // Position p maps to bit p-1: empty clears it and present sets it, and other bits
                // stay as they are. Example: position 3 present ORs in 4.
                _VialsBinary_Total &= (uint) ~(1 << (vialPosition - 1));
            }
            else
            {
                _VialsBinary_Total |= (uint)(1 << (vialPosition - 1));
            }
        }

        internal int VialCount;
        internal int BottleCount;

        /// <summary>
        /// Compares each character of s with the stored string, so s must be no longer than _Vials.
        /// </summary>
        protected virtual void CheckVials(string s)
        {
            bool somethingChanged = false;
            uint theBinaryBefore = this.VialsBinary;
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != _Vials[i])
                {
                    somethingChanged = true;
                    // Each position that differs updates the total mask and then uses Invoke to
                    // run Form1.SetVialPosition on the form's thread, holding a lock on the form
                    // during the call.
                    SendGuiMessage(i + 1, s[i] == '0');
                    lock (theForm)
                    {
                        theForm.Invoke(
                          new Form1.UpdateVialPositionDelegate(theForm.SetVialPosition),
                          new object[] { i + 1, s[i] == '0' }
                        );
                    }
                }
            }
            // Rebuilds _VialsBinary with character i worth 2^i, so "1010" gives 1 + 4 = 5.
            lock (this)
            {
                _Vials = s;
                _VialsBinary = 0;
                uint aOrB = 0x00000001;
                for (int i = 0; i < _Vials.Length; i++)
                {
                    if (_Vials[i] == '1')
                    {
                        _VialsBinary += aOrB;
                    }
                    aOrB *= 2;
                }
            }
            // The event reports the total mask captured before the loop and the total mask after
            // it.
            if (somethingChanged && (OnVialsChanged != null))
            {
                OnVialsChanged(theBinaryBefore, _VialsBinary_Total);
            }
        }

        protected virtual void DoAskForTemperature()
        {
        }

        /// <summary>
        /// Ignored unless Start has run and no Stop has followed it.
        /// </summary>
        internal void AskForTemperature()
        {
            if (this.running)
            {
                DoAskForTemperature();
            }
        }

        protected virtual void DoStop()
        {
        }

        internal void Stop()
        {
            if (this.running)
            {
                DoStop();
                this.running = false;
            }
        }

        private bool running = false;

        protected virtual void DoStart()
        {
        }

        /// <summary>
        /// Each hook runs once per change of state; calling Start or Stop again without the
        /// opposite call first does nothing.
        /// </summary>
        internal void Start()
        {
            if (!this.running)
            {
                DoStart();
                this.running = true;
            }
        }
    }
}
