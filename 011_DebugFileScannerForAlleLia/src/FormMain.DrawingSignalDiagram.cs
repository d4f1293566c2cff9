/*
 * Holds one data point that pairs a timestamp as the x value with a numeric y value.
 */
using System;
using System.Windows.Forms;

namespace DebugFileScannerForAlleLia
{
    internal class XYData
    {
        public DateTime XValue;
        public double YValue;

        public XYData(DateTime xValue, double yValue)
        {
            XValue = xValue;
            YValue = yValue;
        }
    }
}
