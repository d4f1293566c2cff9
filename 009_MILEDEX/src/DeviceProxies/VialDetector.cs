/*
 * Tracks which vial positions and reagent bottles are present and reports changes as run
 * information and through the OnVialsChanged callback. The base class keeps presence twice: as
 * '0'/'1' strings where index i is position i+1, and as bitmasks where bit i is position i+1. The
 * FORSCUS variants are fed by RS232 events carrying vial, bottle and temperature strings. The
 * RENNODEX variant polls four machine sensor bits on its own thread, and the manual variants take
 * vial presence only from SendManualUpdate. Start and Stop run the subclass hooks once per state
 * change, and the polling-inhibit flags are static, so every detector shares them.
 */
using System;
using MILEDEX.CoreLibrary;
using MILEDEX.DeviceProxies;
using MILEDEX.RunInformation;

namespace MILEDEX.DeviceProxies
{
    internal abstract class VialDetector
    {
        /// <summary>
        /// Receives the total vial mask from before and after a change.
        /// </summary>
        internal OnVialsChangedDelegate OnVialsChanged; //void OnVialsChanged( uint aOld, uint aNew );

        protected ViewFacade theViewFacade = ViewFacade.GetUniqueInstance();

        protected static bool _InhibitPollingReagents = false;
        protected static bool _InhibitPollingVials = false;

        protected virtual void IntensePollingChanged()
        {
        }

        protected bool _IntensePolling = false;
        internal bool IntensePolling
        {
            get { return _IntensePolling; }
            // The hook runs on every assignment, even when the value is unchanged. The RENNODEX
            // loop reads the field to choose a 200 ms or 2000 ms interval.
            set
            {
                _IntensePolling = value;
                IntensePollingChanged();
            }
        }

        protected virtual void InhibitPollingChanged()
        {
        }

        internal bool InhibitPollingReagents
        {
            get { return VialDetector._InhibitPollingReagents; }
        }

        internal bool InhibitPollingVials
        {
            get { return VialDetector._InhibitPollingVials; }
        }

        internal void InhibitPolling(bool inhibitVials, bool inhibitReagents)
        {
            // Acts only when either flag differs. It then mirrors both into the RS232 thread flags
            // before calling the hook, so the hook sees the new values.
            if ((VialDetector._InhibitPollingVials != inhibitVials) || (VialDetector._InhibitPollingReagents != inhibitReagents))
            {
                VialDetector._InhibitPollingVials = inhibitVials;
                TalnoVex.ThreadRS232.inhibitVials = inhibitVials;// Also set inhibition on thread-level (for FORSCUS only):
                VialDetector._InhibitPollingReagents = inhibitReagents;
                TalnoVex.ThreadRS232.inhibitBottles = inhibitReagents;// Also set inhibition on thread-level (for FORSCUS only):

                InhibitPollingChanged();
            }
        }

        /// <summary>
        /// Sixteen positions by default; CheckVials replaces the string with whatever length the
        /// board or sensor loop delivers.
        /// </summary>
        protected string _Vials = "0000000000000000";

        internal int VialCount = 0;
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

        protected string _Bottles = "00000000";
        internal int BottleCount = 0;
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
        internal string FirmwareVersion {
            get
            {
                lock (this._FirmwareVersion)
                {
                    return _FirmwareVersion;
                }
            }
            set
            {
                lock (this._FirmwareVersion)
                {
                    _FirmwareVersion = value;
                }
            }
        }

        /// <summary>
        /// During start only.
        /// </summary>
        /// <param name="bottleNo"></param>
        /// <param name="isPresent"></param>
        internal void SetInitalBottlePresence(int bottleNo, bool isPresent)
        {
            // bottleNo is 1-based and must lie within the string, or Substring throws. Example:
            // bottleNo 3 present turns "00000000" into "00100000" and sets bit 2 (value 4). Absent
            // clears that bit with a mask of all other bits.
            lock (this)
            {
                if (isPresent)
                {
                    _Bottles = _Bottles.Substring(0, bottleNo - 1) + '1' + _Bottles.Substring(bottleNo, _Bottles.Length - bottleNo);
                    _BottlesBinary |= (uint)(1 << (bottleNo - 1));
                }
                else
                {
                    _Bottles = _Bottles.Substring(0, bottleNo - 1) + '0' + _Bottles.Substring(bottleNo, _Bottles.Length - bottleNo);
                    _BottlesBinary &= (uint)((1 << (bottleNo - 1)) ^ 0xFFFFFFFF);
                }
            }
        }
        
        internal void SendManualUpdate(int position, bool vialPresent)
        {
            // Example: with no vials, position 2 present sets bit 1, so the total goes from 0 to 2
            // and OnVialsChanged receives (0, 2). A repeated identical update fires no callback,
            // but the run information is dispatched either way.
            uint oldValue = this._VialsBinary_Total;
            this.SendGuiMessage(position, !vialPresent);
            if (oldValue != VialsBinary && OnVialsChanged != null)
            {
                OnVialsChanged(oldValue, this._VialsBinary_Total);
            }
        }

        /// <summary>
        /// CheckVials rebuilds _VialsBinary from the string, while SendGuiMessage changes
        /// _VialsBinary_Total bit by bit. VialsBinary and VialPresent read only the total.
        /// </summary>
        protected uint _VialsBinary = 0;
        protected uint _VialsBinary_Total = 0;
        internal uint VialsBinary { get { return this._VialsBinary_Total; } }
        internal bool VialPresent(int positionNumber)
        {
            lock (this)
            {
                // Positions outside 1..VialCount report absent, so with VialCount 0 every query is
                // false.
                if (positionNumber < 1 || positionNumber > VialCount)
                {
                    return false;
                }
                else
                {
                    return ((this._VialsBinary_Total & (1 << (positionNumber - 1))) != 0);
                }
            }
        }

        protected uint _BottlesBinary = 0;
        internal bool BottlePresent(int positionNumber)
        {
            lock (this)
            {
                // Same range rule; the RENNODEX detector has BottleCount 0, so it never reports a
                // bottle.
                if (positionNumber < 1 || positionNumber > BottleCount)
                {
                    return false;
                }
                else
                {
                    return ((this._BottlesBinary & (1 << (positionNumber - 1))) > 0);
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
            // Clears or sets bit vialPosition-1 of the total mask, then dispatches the position's
            // new state.
            if (empty)
            {
                _VialsBinary_Total &= (uint)(~ (1 << (vialPosition - 1)));
            }
            else
            {
                _VialsBinary_Total |= (uint)(1 << (vialPosition - 1));
            }
            MDVialPositionRI aVialPosition = new MDVialPositionRI();
            aVialPosition.Position = vialPosition;
            aVialPosition.IsEmpty = empty;
            this.theViewFacade.DispatchRunInformation(aVialPosition);
        }

        protected virtual void CheckVials(string s)
        {
            bool Changed = false;

            uint oldValue = this.VialsBinary;
            // Compares against the stored string by index, so s must not be longer than _Vials.
            // Each differing character sends one GUI message, with '0' meaning empty.
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != this._Vials[i])
                {
                    Changed = true;
                    SendGuiMessage(i + 1, (s[i] == "0".ToCharArray()[0]));
                }
            }

            lock (this)
            {
                lock (this)
                {
                    _Vials = s;
                    _VialsBinary = 0;
                    // Character i adds 2^i; for example "0110" gives 2 + 4 = 6.
                    uint aMask = 1;
                    for (int i = 0; i < _Vials.Length; i++)
                    {
                        if (_Vials[i] == '1')
                            _VialsBinary += aMask;
                        aMask *= 2;
                    }
                }
            }

            // oldValue was read before the GUI messages, so the callback sees the total mask
            // before and after this batch.
            if (Changed && OnVialsChanged != null)
            {
                OnVialsChanged(oldValue, this._VialsBinary_Total);
            }
        }

        protected virtual void DoStop()
        {
        }

        bool running = false;

        /// <summary>
        /// The running flag turns repeated Stop or Start calls into no-ops until the state flips.
        /// </summary>
        internal void Stop()
        {
            if (running)
            {
                DoStop();
                running = false;
            }
        }

        protected virtual void DoStart()
        {
        }

        internal void Start()
        {
            if (!running)
            {
                DoStart();
                running = true;
            }
        }

        /// <summary>
        /// The RENNODEX poll thread waits in 1 s steps until this is set.
        /// </summary>
        internal static bool VialDetectionStarted = false;

        internal int Temperature;
    }

    internal abstract class VialDetector_FORSCUS_Custom : VialDetector
    {
        protected const int VIAL_COUNT = 16;
        protected const int BOTTLE_COUNT = 8;

        protected bool FirstTime = true;
        protected System.Text.ASCIIEncoding ascii = new System.Text.ASCIIEncoding();

        /// <summary>
        /// Bottle changes are dispatched only on FORSCUS hardware. An exception for one position,
        /// such as s being longer than the stored string, is swallowed and the loop moves on. The
        /// stored string and mask are replaced afterwards regardless.
        /// </summary>
        protected void CheckBottles(string s)
        {
            uint oldValue = this.BottlesBinary;

            for (int i = 0; i < s.Length; i++)
            {
                try
                {
                    if (s[i] != this._Bottles[i])
                    {
                        BottlePositionRI aBottlePosition = new BottlePositionRI();
                        aBottlePosition.Position = i + 1;
                        aBottlePosition.IsEmpty = (s[i] == "0".ToCharArray()[0]);
                        aBottlePosition.bottlePositionStatus = BottlePositionStatus.BottlePresenceUpdate;

                        switch ( Machine.GetUniqueInstance().Hardware)
                        {
                            case MILEDEX.Common.RENNODEXHardwareVersion.hwvFORSCUS:
                                this.theViewFacade.DispatchRunInformation(aBottlePosition);
                                break;
                            default:
                                // Ignore
                                break;
                        }
                    }
                }
                catch
                {
                }
            }

            if (FirstTime)
            {
                FirstTime = false;
            }
            lock (this)
            {
                _Bottles = s;
                _BottlesBinary = 0;
                uint aMask = 1;
                lock (this)
                {
                    for (int i = 0; i < _Bottles.Length; i++)
                    {
                        if (_Bottles[i] == '1')
                            _BottlesBinary += aMask;
                        aMask *= 2;
                    }
                }
            }

        }

        protected void CheckTemperature(string s)
        {
            try
            {
                // A non-numeric or null string throws inside Parse and leaves the last Temperature
                // in place.
                int temp = Int32.Parse(s);
                lock (this)
                {
                    Temperature = temp;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Raised by the RS232 thread; vials, bottles and temperature from one event are processed
        /// in that order.
        /// </summary>
        private void c_VialDetectorChanged(object sender, TalnoVex.VialDetectorEventArgs e)
        {
            CheckVials(e.Vials);
            CheckBottles(e.Bootles);
            CheckTemperature(e.Temperature);
        }

        /// <summary>
        /// Stopping only raises the three RS232 inhibit flags; the event subscription stays.
        /// </summary>
        protected override void DoStop()
        {
            TalnoVex.ThreadRS232.inhibitBottles = true;
            TalnoVex.ThreadRS232.inhibitVials = true;
            TalnoVex.ThreadRS232.inhibitTemp = true;
        }

        protected override void DoStart()
        {
            // Subscribes to board events and starts the firmware-version query on a thread-pool
            // thread. It then clears the inhibit flags so polling resumes.
            TalnoVex.ThreadRS232.VialDetectorChanged += new EventHandler<TalnoVex.VialDetectorEventArgs>(c_VialDetectorChanged);
            System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(QueryVersion));
            TalnoVex.ThreadRS232.inhibitBottles = false;
            TalnoVex.ThreadRS232.inhibitVials = false;
            TalnoVex.ThreadRS232.inhibitTemp = false;
        }
        private void SendString(string s)
        {
        }
        private void QueryVersion(object obj)
        {
            // Repeats the query sequence, with 100 ms gaps and a 5 s pause per round, until
            // FirmwareVersion holds a non-empty value.
            while (this.FirmwareVersion.Length == 0)
            {
                this.SendString("\r");
                System.Threading.Thread.Sleep(100);
                this.SendString("R\r");
                System.Threading.Thread.Sleep(100);
                this.SendString("B\r");
                System.Threading.Thread.Sleep(100);
                this.SendString("V\r");
                System.Threading.Thread.Sleep(5000);
            }
        }

        protected override void InhibitPollingChanged()
        {
            // Reads the static flags after InhibitPolling has updated them, asking for vials and
            // then bottles only where polling is allowed.
            if (!VialDetector._InhibitPollingVials)
            {
                SendString("V\r");
                System.Threading.Thread.Sleep(10);
            }
            if (!VialDetector._InhibitPollingReagents)
            {
                SendString("B\r");
            }
        }
    }

    internal abstract class VialDetector_RENNODEX_Custom : VialDetector
    {
        protected Machine theMachine = Machine.GetUniqueInstance();
        /// <summary>
        /// Sensor bits 11 to 14 map to vials 1 to 4.
        /// </summary>
        protected const uint POSITION_VIAL1_PATTERN = 1 << 11;
        protected const uint POSITION_VIAL2_PATTERN = 1 << 12;
        protected const uint POSITION_VIAL3_PATTERN = 1 << 13;
        protected const uint POSITION_VIAL4_PATTERN = 1 << 14;

        protected const int CHECK_INTERVAL_INTENSE = 200;
        protected const int CHECK_INTERVAL_LOW = 2000;

        protected bool aborted;
        internal void ReadVialSensors()
        {
            while (!VialDetector.VialDetectionStarted)
            {
                System.Threading.Thread.Sleep(1000);
            }
            while (!aborted)
            {
                lock (this)
                {
                    // Example: sensors with bits 11 and 13 set build "1010", marking vials 1 and 3
                    // present. The lock keeps the read and CheckVials together against the other
                    // locked readers.
                    uint sensors = theMachine.GetSensors();
                    string vials = ((sensors & POSITION_VIAL1_PATTERN) > 0) ? "1" : "0";
                    vials += ((sensors & POSITION_VIAL2_PATTERN) > 0) ? "1" : "0";
                    vials += ((sensors & POSITION_VIAL3_PATTERN) > 0) ? "1" : "0";
                    vials += ((sensors & POSITION_VIAL4_PATTERN) > 0) ? "1" : "0";
                    CheckVials(vials);
                }
                if (this._IntensePolling)
                {
                    System.Threading.Thread.Sleep(CHECK_INTERVAL_INTENSE);
                }
                else
                {
                    System.Threading.Thread.Sleep(CHECK_INTERVAL_LOW);
                }
            }
        }

        protected override void DoStop()
        {
            // The loop sees this only after its current sleep, so stopping can take up to 2 s.
            aborted = true;
        }

        protected override void DoStart()
        {
            aborted = false;
            // Each start creates a new thread; aborted is cleared first so the new loop runs.
            System.Threading.Thread theThread = new System.Threading.Thread(new System.Threading.ThreadStart(this.ReadVialSensors));

            theThread.Start();
        }
    }

    internal class VialDetector_RENNODEX : VialDetector_RENNODEX_Custom
    {
        private VialDetector_RENNODEX()
        {
            // Four sensor-fed positions and no bottles.
            VialCount = 4;
            BottleCount = 0;
        }

        ~VialDetector_RENNODEX()
        {
            // Sets aborted so a poll loop still running on this object ends.
            aborted = true;
        }

        private static VialDetector_RENNODEX uniqueInstance;
        internal static VialDetector_RENNODEX GetUniqueInstance()
        {
            // Created on first call through the private constructor.
            if (uniqueInstance == null) uniqueInstance = new VialDetector_RENNODEX();
            return uniqueInstance;
        }
    }
    internal class VialDetector_FORSCUS : VialDetector_FORSCUS_Custom
    {
        private VialDetector_FORSCUS()
        {
            VialCount = VIAL_COUNT;
            BottleCount = BOTTLE_COUNT;
        }

        private static VialDetector_FORSCUS uniqueInstance;
        internal static VialDetector_FORSCUS GetUniqueInstance()
        {
            if (uniqueInstance == null) uniqueInstance = new VialDetector_FORSCUS();
            return uniqueInstance;
        }
    }

    /// <summary>
    /// Manual vial detection on FORSCUS: the user sets vial presence (SendManualUpdate); bottles and
    /// temperature still come from the board.
    /// </summary>
    internal class VialDetector_Manual_FORSCUS : VialDetector_FORSCUS_Custom
    {
        /// <summary>
        /// Board vial strings are ignored, so _Vials and _VialsBinary keep their defaults. Vial
        /// changes reach OnVialsChanged only through SendManualUpdate.
        /// </summary>
        protected override void CheckVials(string s)
        {
        }

        private static VialDetector_Manual_FORSCUS uniqueInstance;
        internal static VialDetector_Manual_FORSCUS GetUniqueInstance(int vialCount)
        {
            // BottleCount is set once at creation, but VialCount is overwritten on every call, so
            // the latest caller's count applies.
            if (uniqueInstance == null) uniqueInstance = new VialDetector_Manual_FORSCUS() { BottleCount = BOTTLE_COUNT };
            uniqueInstance.VialCount = vialCount;
            return uniqueInstance;
        }
    }

    /// <summary>
    /// Manual vial detection on RENNODEX: no sensors are polled, the user sets vial presence.
    /// </summary>
    internal class VialDetector_Manual_RENNODEX : VialDetector
    {
        private static VialDetector_Manual_RENNODEX uniqueInstance;
        internal static VialDetector_Manual_RENNODEX GetUniqueInstance(int vialCount)
        {
            // With no DoStart or DoStop override, Start and Stop only toggle running. BottleCount
            // stays 0 and VialCount follows the latest call.
            if (uniqueInstance == null) uniqueInstance = new VialDetector_Manual_RENNODEX();
            uniqueInstance.VialCount = vialCount;
            return uniqueInstance;
        }
    }
}
