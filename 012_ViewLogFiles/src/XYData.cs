using System;

namespace ViewLogFiles
{
    /// <summary>
    /// One chart point: a cycle number against a value.
    /// </summary>
    internal class XYData
    {
        public int XValue;
        public double YValue;

        public XYData(int xValue, double yValue)
        {
            XValue = xValue;
            YValue = yValue;
        }
    }

    /// <summary>
    /// One chart point: a timestamp against a value.
    /// </summary>
    internal class XYDataTime
    {
        public DateTime XValue;
        public double YValue;

        public XYDataTime(DateTime xValue, double yValue)
        {
            XValue = xValue;
            YValue = yValue;
        }
    }
}
