using System;

public class NormalInterval
{
    public double Max;
    public double Min;

    public NormalInterval(double aMin, double aMax)
    {
        Max = aMax;
        Min = aMin;
    }

    /// <summary>
    /// Method to match a double value with this range.
    /// </summary>
    /// <param name="aValue">Value to compare.</param>
    /// <returns >Enumeration with range comparison result.</returns>
    public NormalIntervalComparisonEnum CheckValue(Double aValue)
    {
        // Both bounds count as inside. NaN fails both tests and is reported as within the
        // interval.
        if (aValue < Min)
            return NormalIntervalComparisonEnum.PointIsBelowNormalInterval;
        if (aValue > Max)
            return NormalIntervalComparisonEnum.PointIsAboveNormalInterval;
        return NormalIntervalComparisonEnum.PointIsWithinNormalInterval;
    }
}
