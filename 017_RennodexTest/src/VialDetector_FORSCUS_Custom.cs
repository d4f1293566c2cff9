/*
 * Detector variant with sixteen vials and eight bottles, driven by ThreadRS232. DoStart clears the
 * ThreadRS232 inhibit flags, subscribes to its VialDetectorChanged event and queues a thread-pool
 * loop that asks for the version. Each event then hands the vial, bottle and temperature strings
 * to CheckVials, CheckBottles and CheckTemperature, in that order. DoStop sets the three inhibit
 * flags again.
 */
using System;
using System.Text;
using System.Threading;
using TalnoVex;

namespace RennodexTest
{

    internal abstract class VialDetector_FORSCUS_Custom : VialDetector
    {
        protected const int VIAL_COUNT = 16;
        protected const int BOTTLE_COUNT = 8;

        protected void CheckBottles(string s)
        {
            bool somethingChanged = false;
            uint theBinaryBefore = this.BottlesBinary;
            // Works like CheckVials but keeps no separate total mask. Each differing character is
            // sent to Form1.SetBottlePosition, and any error for a character, such as s being
            // longer than _Bottles, is swallowed.
            for (int i = 0; i < s.Length; i++)
            {
                try
                {
                    if (s[i] != _Bottles[i])
                    {
                        somethingChanged = true;
                        lock (VialDetector.theForm)
                        {
                            VialDetector.theForm.Invoke(
                              new Form1.UpdateBottlePositionDelegate(VialDetector.theForm.SetBottlePosition),
                              new object[] { i + 1, s[i] == '0' }
                            );
                        }
                    }
                }
                catch
                {
                }
            }
            if (this.FirstTime)
            {
                FirstTime = false;
            }

            // Rebuilds _BottlesBinary with character i worth 2^i, so "1100" gives 1 + 2 = 3.
            lock (this)
            {
                _Bottles = s;
                _BottlesBinary = 0;
                uint aOrB = 0x00000001;
                lock(this)
                {
                    for (int i = 0; i < _Bottles.Length; i++)
                    {
                        if (_Bottles[i] == '1')
                        {
                            _BottlesBinary += aOrB;
                        }
                        aOrB *= 2;
                    }
                }
            }
            // Reports the mask captured before the loop and the rebuilt mask.
            if (somethingChanged && (OnBottlesChanged != null))
            {
                OnBottlesChanged(theBinaryBefore, this.BottlesBinary);
            }
        }


        protected void CheckTemperature(string s)
        {
            try
            {
                // A non-numeric reading is ignored, and the previous Temperature, 25 at first, is
                // kept.
                int theTemperature = int.Parse(s);
                lock (this)
                {
                    this.Temperature = theTemperature;
                }
            }
            catch
            {
            }
        }

        protected bool FirstTime = true;

        private
        void c_VialDetectorChanged(Object sender, VialDetectorEventArgs e)
        {
            CheckVials(e.Vials);
            CheckBottles(e.Bootles);
            CheckTemperature(e.Temperature);
        }

        protected override void DoStop()
        {
            // Unlike InhibitPolling, this also sets the temperature flag, and it leaves the base
            // class's static inhibit fields as they were.
            ThreadRS232.inhibitBottles = true;
            ThreadRS232.inhibitVials = true;
            ThreadRS232.inhibitTemp = true;

        }


        protected override void DoStart()
        {
            ThreadRS232.inhibitBottles = false;
            ThreadRS232.inhibitVials = false;
            ThreadRS232.inhibitTemp = false;

            // Each DoStart adds a subscription, and DoStop does not remove it.
            ThreadRS232.VialDetectorChanged += new EventHandler<VialDetectorEventArgs>(c_VialDetectorChanged);

            System.Threading.ThreadPool.QueueUserWorkItem(this.QueryVersion); 
               
        }

        protected ASCIIEncoding ascii = new ASCIIEncoding();

        private void SendString(string s)
        {
        }

        private void QueryVersion(Object obj)
        {
            // Passes the command sequence to SendString about every 5.3 seconds until
            // FirmwareVersion is no longer empty.
            while (this.FirmwareVersion.Length == 0)
            {
                this.SendString("\r");
                Thread.Sleep(100);
                this.SendString("R\r");
                Thread.Sleep(100);
                this.SendString("B\r");
                Thread.Sleep(100);
                this.SendString("V\r");
                Thread.Sleep(5000); // in case there is no firmware available
            }
        }

        protected override void DoAskForTemperature()
        {
            this.SendString("T\r");
        }

        protected override void InhibitPollingChanged()
        {
        }

    }
}
