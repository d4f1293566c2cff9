/*
 * Animates a syringe's fill level on a ProgressBar. The label shows the maximum divided by ten in
 * µL, so the bar counts tenths of a microlitre. Aspirate raises the bar at once. GoToHome and
 * Dispense start a 10 ms timer that lowers the bar and spin in a DoEvents loop until it nears the
 * target, then stop the timer and set the exact value. Assign theProgressBar before any call, and
 * assign theLabel before changing SyringeSize.
 */
using System;
using System.Windows.Forms;

namespace DebugFileScannerForAlleLia
{
    internal class SyringeAnimator
    {
        public ProgressBar theProgressBar;

        /// <summary>
        /// A Windows Forms timer ticks on the UI thread, so the waiting loops below must call
        /// DoEvents for ticks to run at all.
        /// </summary>
        private Timer timerAnimation = new Timer();

        private int _syringeSize = 200;

        private System.Windows.Forms.Label _theLabel;

        public string syringeType;
        public int Speed = 283;

        public int Ramp = 4000;

        public SyringeAnimator()
        {
            timerAnimation.Interval = 10;
            timerAnimation.Tick += TimerAnimation_Tick;
        }

        private void TimerAnimation_Tick(object sender, EventArgs e)
        {
            // Each 10 ms tick lowers the bar by one 250th of its maximum, and by at least one unit,
            // so sizes below 250, such as the default of 200, still move.
            int distance = theProgressBar.Value - Math.Max(1, theProgressBar.Maximum / 250);
            if (distance >= 0)
            {
                theProgressBar.Value = distance;
            }
        }

        public System.Windows.Forms.Label theLabel
        {
            get
            {
                return _theLabel;
            }
            set
            {
                // A null label is ignored, and the label's text at assignment becomes the prefix
                // written by SyringeSize.
                if (value != null)
                {
                    _theLabel = value;
                    syringeType = _theLabel.Text;
                }
            }
        }

        public int SyringeSize
        {
            get
            {
                return _syringeSize;
            }
            set
            {
                // For example, setting 2500 makes the bar maximum 2500 and the label text "<type>
                // 250 µL".
                if (value != _syringeSize)
                {
                    _syringeSize = value;
                    if (theProgressBar != null)
                    {
                        theProgressBar.Maximum = _syringeSize;
                    }
                    if (theLabel != null)
                    {
                        theLabel.Text = $"{syringeType} {_syringeSize / 10} µL";
                    }
                }
            }
        }

        public void GoToHome()
        {
            timerAnimation.Enabled = true;
            // The loop stops within one tick step of zero, since a tick never goes below zero;
            // with the default maximum of 200 the step is 1 and the threshold is 0.
            while (theProgressBar.Value > (theProgressBar.Maximum / 250))
            {
                Application.DoEvents();
            }
            timerAnimation.Enabled = false;
            theProgressBar.Value = 0;
        }

        public void Aspirate(int deciul)
        {
            // Aspirate that would overfill the bar is ignored, not clipped.
            if (theProgressBar.Maximum >= theProgressBar.Value + deciul)
            {
                theProgressBar.Value += deciul;
            }
        }

        public void Dispense(int deciul)
        {
            // For example, at value 150 dispensing 100 gives a target of 50, and the ticks lower
            // the bar until it reaches 50.
            if (theProgressBar.Value >= deciul)
            {
                int distance = theProgressBar.Value - deciul;
                if (distance < 0) distance = 0;

                timerAnimation.Enabled = true;
                while (theProgressBar.Value > (theProgressBar.Maximum / 250) + distance)
                {
                    Application.DoEvents();
                }
                timerAnimation.Enabled = false;
                theProgressBar.Value = distance;
            }
        }
    }
}
