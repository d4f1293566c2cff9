/*
 * Event arguments that hold no data of their own. Each getter returns the current value of a
 * static string field on ThreadRS232, so two reads of the same instance can give different results
 * if those fields change in between.
 */
using System;

namespace TalnoVex
{
    /// <summary>
    /// This class is defining the EventsArgs for the VialDetectorEvent.
    /// </summary>
    public class VialDetectorEventArgs : EventArgs
    {
        public string Vials 
        {
            get
            {
                lock (this)
                {
                    return ThreadRS232._Vials;
                }
            }
        }
        public string Bootles
        {
            get
            {
                lock (this)
                {
                    return ThreadRS232._Bottles;
                }
            }
        }

        public string Temperature
        {
            get
            {
                lock (this)
                {
                    return ThreadRS232._Temp;
                }
            }
        }
    }
}
