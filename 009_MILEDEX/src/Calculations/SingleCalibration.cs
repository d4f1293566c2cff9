/*
 * Collects injection responses in a list and reports their mean and their relative standard
 * deviation in percent. Mean and Deviation each rerun CalcStats over the whole list, so both
 * reflect every response added so far.
 */
namespace MILEDEX.Calculations
{
  using Common;
  using MILEDEX.CoreLibrary;
  using System;

  public class SingleCalibration
  {

    public System.Collections.Generic.List<double> InjectionResponseList;

    public void CalcStats(System.Collections.Generic.List<double> values, ref double mean, ref double dev)
    {
      mean = 0;
      dev = 0;
      if (values.Count > 0)
      {
        for (int i = 0; i < values.Count; i++)
        {
          mean += values[i];
          dev += values[i] * values[i];
        }
      }

      if (values.Count > 1)
      {
        // Sample standard deviation from the raw sums, taken before mean is divided down; values 2
        // and 4 give sqrt((20 - 36/2)/1) ≈ 1.414.
        dev = Math.Sqrt((dev - mean * mean / values.Count) / (values.Count - 1));
        mean /= values.Count;
        // Expressed as percent of the mean: 1.414 / 3 * 100 ≈ 47.1.
        dev = dev / mean * 100.0;
      }
      else
      {
        // One value or none has no spread, so the deviation is 0.
        dev = 0;
        if (values.Count > 0)
          mean /= values.Count;
        else
          mean = 0;
      }
      if (LogMaster.FilterIsActive(LogMaster.Filter_Sampleinjection))
      {
        LogMaster.AddToLog(LogMaster.Filter_Calculation, $"Calculated average = {mean.ToString()}, dev = {dev.ToString()}");
      }
    }

    public double Mean()
    {
      double mean = 0;
      double deviation = 0;
      this.CalcStats(InjectionResponseList, ref mean, ref deviation);
      return mean;
    }
    public double Deviation()
    {
      double mean = 0;
      double deviation = 0;
      this.CalcStats(InjectionResponseList, ref mean, ref deviation);
      return deviation;
    }
    public void AddInjectionResponse(double aInjectionResponse)
    {
      InjectionResponseList.Add(aInjectionResponse);
    }
    public SingleCalibration()
    {
      this.InjectionResponseList = new System.Collections.Generic.List<double>(2);
    }
  }
}
