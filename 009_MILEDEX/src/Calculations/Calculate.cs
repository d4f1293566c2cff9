namespace MILEDEX.Calculations
{
  using System;
  using Common;

  public class Calculate
  {
    /// <summary>
    /// Test mode used for the repeatability test.
    /// </summary>
    public enum repeatabilityTest
    {
      withoutVials = 0,
      smallSample = 1,
      normalSample = 2
    }

    public const double CONTROLS_DEVIATION_LIMIT = 0.0505;
    public const double CONTROLS_REL_DEV_LIMIT = 5.05;
    public const byte NrOfADPoints = 232;

    private double _waterLevelVIS = 1.0;
    private double _waterLevelUV = 1.0;

    public double WaterLevelVIS
    {
      get { return _waterLevelVIS; }
      set { _waterLevelVIS = value; }
    }

    public double WaterLevelUV
    {
      get { return _waterLevelUV; }
      set { _waterLevelUV = value; }
    }

    public bool WaterValuesOK(double[] values, bool VIS)
    {
      int i;
      double waterLevel = 0.0;

      int number;
      // Only the last NrOfADPoints (232) samples are averaged; e.g. a 300-element zero-based array
      // starts at index 68, and a shorter array is averaged whole.
      number = values.GetLength(0) - NrOfADPoints + values.GetLowerBound(0);
      if (number < 0)
        number = 0;

      for (i = number; i <= values.GetUpperBound(0); i++)
      {
        waterLevel += values[i];
      }
      // An empty array gives a divisor of zero, so the stored water level becomes NaN rather than
      // throwing.
      waterLevel /= (int)(values.GetUpperBound(0) - number + 1);

      // The stored level is the denominator for StrayLightOK, so this must run for the same
      // channel before the stray light check.
      if (VIS)
        WaterLevelVIS = waterLevel;
      else
        WaterLevelUV = waterLevel;

      // Always returns true; the method exists to record the reference level, not to judge it.
      return true;
    }

    /// <summary>
    /// Averages the same trailing window as WaterValuesOK and passes when the average is below 1.2%
    /// (VIS) or 12% (UV) of the stored water level.
    /// </summary>
    public bool StrayLightOK(double[] values, bool VIS)
    {
      uint i;
      double strayLight = 0;

      int number = values.GetLength(0) - NrOfADPoints + values.GetLowerBound(0);
      if (number < 0)
        number = 0;
      for (i = (uint)number; i <= values.GetUpperBound(0); i++)
      {
        strayLight += values[i];
      }
      strayLight /= (int)(values.GetUpperBound(0) - number + 1);
      // Until WaterValuesOK has run, the level is 1.0, so the limit is then applied to the raw
      // average.
      if (VIS)
        return (strayLight / WaterLevelVIS) < 0.012;
      else
        return (strayLight / WaterLevelUV) < 0.120;

    }


    public void ResetRepeatabilityTest()
    {
      // Must be called before AddRepeatabilityMeasurement, GetValues or the checks; the list is
      // null until then.
      repeatabilityValues = new System.Collections.Generic.List<double>();
    }

    public System.Collections.Generic.List<double> GetValues()
    {
      // Returns the live list, so caller changes affect later repeatability checks.
      return repeatabilityValues;
    }

    /// <summary>
    /// Adds the raw values from a repeatability sample measurement
    /// </summary>
    /// <param name="values">The raw input values for the Plattform</param>
    public void AddRepeatabilityMeasurement(double[] values)
    {
      int number;
      uint i;
      double average = 0;
      int n = 0;

      // Same trailing window of NrOfADPoints samples as the water level average.
      number = (values.GetLength(0) - NrOfADPoints + values.GetLowerBound(0));
      // Eventually start averaging on a fewer number of ADCvalues than NrOfADPoints.
      if (number < 0)
        number = 0;

      for (i = (uint)number; i <= values.GetUpperBound(0); i++)
      {
        average += values[i];
        n++;
      }

      // With an empty array the average stays 0 and is still added to the list.
      if (n > 0)
      {
        average /= n;
      }
      if (LogMaster.FilterIsActive(LogMaster.Filter_Sampleinjection))
      {
        LogMaster.AddToLog(LogMaster.Filter_Calculation, $"AddRepeatabilityMeasurement item {repeatabilityValues.Count.ToString()}={average.ToString()}");
      }
      repeatabilityValues.Add(average);
    }

    /// <summary>
    /// Indicates if the repeatability values gathered so far are looking bad - ie. might completly fail once all are there.
    /// </summary>
    /// <remarks>
    /// Function will not take exceptinos into account, and calculates the stdevPercent as factor (((n-1)/(N-1))^1/2).sdev/average 
    /// where each of the n samples measured will taken into account to calculate the pesemistic standard deviation that any of the unmeasured
    /// repeatability tests would result in.    
    /// </remarks>
    /// <param name="test">Test type for which the repeatability measurements have been performed (normal or smallsample).</param>
    /// <param name="totalNoOfSamples">The number of test samples that there exists in the sample array</param>
    /// <param name="stdDevPercent">
    /// Takes the already measured samples, estimates the std.dev on the basis of the already measured values and calculates what the std.dev would be if all tests was to produce the same resut - 
    /// which is most likely not the case.
    /// The measured std.dev% of the measured samples is then factored with:
    /// ((already measured samples(n)-1)/(total no of repeatabilityvalues (N)-1))^0.5) to get an estimate of the std.dev in a pesemistic approximation - if all measured samples are the same, but the remaining samples gives rise to a higher std.dev
    /// </param>
    /// <returns>True if repeatability seems to fail</returns>
    public bool RepeatabilityLookingBad(repeatabilityTest test, uint totalNoOfSamples, out double stdDevPercent)
    {
      double average;
      double sd;

      stdDevPercent = 0;

      // With fewer than two planned samples the (N-1) divisor below would be zero or negative, so
      // no early verdict is given.
      if (totalNoOfSamples < 2)
        return false;

      double ackLevel = ACK_LEVEL_05;
      if (test == repeatabilityTest.smallSample)
        ackLevel = CONTROLS_REL_DEV_LIMIT;

      int n = repeatabilityValues.Count;
      // With fewer than two values AverageAndSD leaves sd at 0, so the result is false.
      AverageAndSD(repeatabilityValues, 0, n - 1, out average, out sd);

      // Scales the partial SD to the planned total: 4 of 10 measured with SD% 3 gives sqrt(3/9)*3
      // ≈ 1.73.
      stdDevPercent = ((double)(n - 1) / (double)(totalNoOfSamples - 1));
      if (average > 0)
        stdDevPercent = Math.Sqrt(stdDevPercent) * sd / average * 100;   // stdev% = sqrt(((n-1)/(N-1))).sd/average
      else
        return false;

      // Negativ formulering
      return stdDevPercent > ackLevel;
    }

    public bool RepeatabilityOK(repeatabilityTest test)
    {
      double sum = 0;
      double sumOfSquares = 0;
      double stDev;
      double average;
      // Limit is 2.05% for normal and no-vial tests and 5.05% for small samples.
      double ackLevel = ACK_LEVEL_05;

      if (test == repeatabilityTest.smallSample)
        ackLevel = CONTROLS_REL_DEV_LIMIT;

      for (int i = 0; i < repeatabilityValues.Count; i++)
      {
        sum += repeatabilityValues[i];
        sumOfSquares += repeatabilityValues[i] * repeatabilityValues[i];
      }

      // An empty list gives a NaN average, and NaN < ackLevel is false, so the test fails.
      average = sum / repeatabilityValues.Count;
      if (repeatabilityValues.Count < 2)
      {
        stDev = 0;
      }
      else
      {
        // Sample SD from running sums: sqrt((n*Σx² - (Σx)²) / (n(n-1))).
        stDev = Math.Sqrt((repeatabilityValues.Count * sumOfSquares - sum * sum) / repeatabilityValues.Count / (repeatabilityValues.Count - 1));
      }
      // Converted to a coefficient of variation in percent, compared against ackLevel.
      stDev = stDev / average * 100;

      if (LogMaster.FilterIsActive(LogMaster.Filter_Calculation))
      {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        foreach (double value in repeatabilityValues)
        {
          sb.Append(string.Format("{0}\r\n", value));
        }
        LogMaster.AddToLog(LogMaster.Filter_Calculation, $"RepeatabilityOK based on values:\r\n{sb.ToString()}");
      }
      LogMaster.AddToLog(LogMaster.Filter_Calculation, $"Repeatability: average={average}, stdev%={stDev}, level={ackLevel}");
      return stDev < ackLevel;
    }

    /// <summary>
    /// Resets the Carry over test
    /// </summary>
    public void ResetCarryOverTest()
    {
      // Must be called before AddCarryOverMeasurement or CarryOverOK; the list is null until then.
      carryOverValues = new System.Collections.Generic.List<double>();
    }

    /// <summary>
    /// Adds a new value to the carry over test list based on an array of values.
    /// </summary>
    /// <param name="values"></param>
    public void AddCarryOverMeasurement(double[] values)
    {
      double average = 0;
      uint i;
      int number;
      int n = 0;

      // Same trailing window of NrOfADPoints samples as the other measurement averages.
      number = (values.GetLength(0) - NrOfADPoints + values.GetLowerBound(0));
      // Eventually start averaging on a fewer number of ADCvalues than NrOfADPoints.
      if (number < 0)
        number = 0;

      for (i = (uint)number; i <= values.GetUpperBound(0); i++)
      {
        average += values[i];
        n++;
      }

      if (n > 0)
      {
        average /= n;
      }
      if (LogMaster.FilterIsActive(LogMaster.Filter_Sampleinjection))
      {
        LogMaster.AddToLog(LogMaster.Filter_Calculation, $"Adding Carry over value #{carryOverValues.Count.ToString()} = {average.ToString()}");
      }
      carryOverValues.Add(average);

    }

    /// <summary>
    /// Calculates the result and it's standarddeviation for 3 measurements in an array of values so that the
    /// first measurement is from fromIndex and including toIndex
    /// </summary>
    /// <param name="values">List of values</param>
    /// <param name="fromIndex">The index where to start</param>
    /// <param name="toIndex">The index where to stop (including)</param>
    /// <param name="average">The average of the 3 values integrated from index, including toIndex</param>
    /// <param name="sd">The std. deviation of the 3 values integrated from index, including toIndex</param>
    /// <returns></returns>
    private bool AverageAndSD(System.Collections.Generic.List<double> values, int fromIndex, int toIndex, out double average, out double sd)
    {
      double sum = 0;
      double sumOfSquares = 0;

      sd = 0;
      average = 0;

      int i, n;

      n = 0;
      // Bounds use > Count, so toIndex == Count still reaches values[Count] and throws.
      if (fromIndex > values.Count)
        return false;

      if (toIndex > values.Count)
        return false;

      for (i = fromIndex; i <= toIndex; i++)
      {
        sum += values[i];
        sumOfSquares += values[i] * values[i];
        n++;
      }

      if (n > 0)
        average = sum / n;
      else
        return false;

      // With a single value the average is returned but sd stays 0 and the result is false.
      if (n < 2)
        return false;

      sd = System.Math.Sqrt((n * sumOfSquares - sum * sum) / n / (n - 1));
      return true;
    }

    /// <summary>
    /// Calculates the carry over test performed from the list of values.
    /// </summary>
    /// <param name="carryOver">Calculated carryOver - NaN if not successfull</param>
    /// <returns></returns>
    public bool CarryOverOK(out double carryOver)
    {
      double ascAverage = 0;
      double blankAverage = 0;
      double ascSD;
      double next1BlankAverage = 0;

      // NaN is what callers see whenever the method returns false before the ratio is computed.
      carryOver = double.NaN;

      // CarryOverOK called too early - not all injections are done yet.
      if (carryOverValues.Count < 12)
        return false;

      if (carryOverValues[11] > 6)
        return false;

      // Calculate ascAverage from the 3 runs from 0-2
      AverageAndSD(carryOverValues, 0, 2, out ascAverage, out ascSD);

      // Calculate next1BlankAverage from the 3 runs from 3-5
      AverageAndSD(carryOverValues, 3, 5, out next1BlankAverage, out ascSD);

      // Calculate blankAverage from the 3 runs from 6-8
      AverageAndSD(carryOverValues, 6, 8, out blankAverage, out ascSD);

      // Check whether asc value is high enough and the blanks are high enough.
      if (ascAverage < 50)
        return false;
      if (blankAverage < 500)
        return false;

      // Carry-over fraction of the 10x-scaled high response: e.g. entry 9 = 100.5, blank avg =
      // 100, asc avg = 60 gives 0.5/500 = 0.001, which already fails.
      carryOver = (carryOverValues[9] - next1BlankAverage) / (10 * ascAverage - next1BlankAverage);
      if (carryOver >= 0.001)
      {
        if (LogMaster.FilterIsActive(LogMaster.Filter_Sampleinjection))
        {
          LogMaster.AddToLog(LogMaster.Filter_Calculation, "Carryover 1 blanks before failed");
        }
        return false;
      }
      return true;
    }

    /// <summary>
    /// Resets the controls test
    /// </summary>
    public void ResetControlTest()
    {
      // Must be called before AddControlMeasurement or ControlsOK; the list is null until then.
      controlValues = new System.Collections.Generic.List<double>();
    }

    /// <summary>
    /// Adds the concentration for the latest control sample and returns the average and standard deviation for the collected values.
    /// </summary>
    /// <param name="concentration">Last controls measuement - based on last injection </param>
    /// <param name="average">Returns the average for the ongoing controls test</param>
    /// <param name="stdev">Returns the std.deviation for the ongoing controls measurements</param>
    public void AddControlMeasurement(double concentration, out double average, out double stdev)
    {
      double sum = 0;
      double sumOfSquares = 0;
      int n;

      controlValues.Add(concentration);
      for (n = 0; n < controlValues.Count; n++)
      {
        sum += controlValues[n];
        sumOfSquares += controlValues[n] * controlValues[n];
      }
      average = sum / controlValues.Count;
      // After only the first value the divisor (Count-1) is zero, giving NaN as the SD.
      stdev = Math.Sqrt((controlValues.Count * sumOfSquares - sum * sum) / controlValues.Count / (controlValues.Count - 1));
    }

    /// <summary>
    /// Determine if the controls is OK based on the injections performed.
    /// </summary>
    /// <param name="average">The average for an ongoing test - valid if ControlslOK returns true</param>
    /// <param name="stdev">The stdev for an ongoing test - valid if ControlslOK returns true</param>
    /// <param name="failReason">Out string explaining the colosk result.</param>
    /// <returns>True if the test is OK</returns>
    public bool ControlsOK(out double average, out double stdev, out string failReason)
    {
      average = 0;
      stdev = 0;

      double sum = 0;
      double sumOfSquares = 0;

      int n;

      // Target control concentration; the average must stay within 5.05% of it, i.e. between about
      // 5.27 and 5.83.
      const double controlStart = 5.55;

      if (controlValues.Count == 0)
      {
        failReason = "No control values";
        return false;
      }
      for (n = 0; n < controlValues.Count; n++)
      {
        sum += controlValues[n];
        sumOfSquares += controlValues[n] * controlValues[n];
      }

      average = sum / controlValues.Count;

      // A single control value makes this NaN; NaN compares false, so one value can still pass.
      stdev = Math.Sqrt((controlValues.Count * sumOfSquares - sum * sum) / controlValues.Count / (controlValues.Count - 1));
      if (Math.Abs(average - controlStart) > (controlStart * CONTROLS_DEVIATION_LIMIT))
      {
        if (LogMaster.FilterIsActive(LogMaster.Filter_Sampleinjection))
        {
          LogMaster.AddToLog(LogMaster.Filter_Calculation, $"Nr of control samples = {controlValues.Count}");
          // F0 formatting rounds the printed 0.0505 limit to 0; failReason below prints it in
          // full.
          LogMaster.AddToLog(LogMaster.Filter_Calculation, $"Deviation {Math.Abs((average - controlStart) / controlStart).ToString()} > {CONTROLS_DEVIATION_LIMIT.ToString("F0")}");
          LogMaster.AddToLog(LogMaster.Filter_Calculation, $"Controls failed");
        }
        failReason = $"Deviation {Math.Abs((average - controlStart) / controlStart).ToString()} > {CONTROLS_DEVIATION_LIMIT.ToString()}";
        return false;
      }
      // Relative SD must not exceed 5.05%.
      if ((stdev / average * 100) > CONTROLS_REL_DEV_LIMIT)
      {
        if (LogMaster.FilterIsActive(LogMaster.Filter_Sampleinjection))
        {
          LogMaster.AddToLog(LogMaster.Filter_Calculation, $"Nr of control samples = {controlValues.Count}");
          LogMaster.AddToLog(LogMaster.Filter_Calculation, $"Stdev% {(stdev / average * 100).ToString()} > {CONTROLS_REL_DEV_LIMIT.ToString("F0")}");
          LogMaster.AddToLog(LogMaster.Filter_Calculation, $"Controls failed");
        }
        failReason = $"SD% {(stdev / average * 100).ToString("F4")} > {CONTROLS_REL_DEV_LIMIT.ToString()}";
        return false;
      }
      if (LogMaster.FilterIsActive(LogMaster.Filter_Sampleinjection))
      {
        LogMaster.AddToLog(LogMaster.Filter_Calculation, $"Controls OK");
      }
      failReason = "";
      return true;
    }

    public void ResetCellTest()
    {
      // Must be called before AddCellRepeatabilityMeasurement or the cell checks; the list is null
      // until then.
      cellRepeatabilityValues = new System.Collections.Generic.List<double>();
    }

    public void AddCellRepeatabilityMeasurement(double[] values)
    {
      int number;
      double average = 0;
      uint i;
      int n = 0;

      number = (values.GetLength(0) - NrOfADPoints + values.GetLowerBound(0));
      // Eventually start averaging on a fewer number of ADCvalues than NrOfADPoints.
      if (number < 0)
        number = 0;

      for (i = (uint)number; i <= values.GetUpperBound(0); i++)
      {
        average += values[i];
        n++;
      }

      if (n > 0)
      {
        average /= n;
      }
      if (LogMaster.FilterIsActive(LogMaster.Filter_Sampleinjection))
      {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        // Logs every raw value, not only the averaged window.
        foreach (double value in values)
        {
          sb.Append(string.Format("{0}\r\n", value));
        }
        LogMaster.AddToLog(LogMaster.Filter_Calculation, $"{n.ToString()} values = {sb.ToString()}");
        LogMaster.AddToLog(LogMaster.Filter_Calculation, $"AddCellRepeatabilityMeasurement item {cellRepeatabilityValues.Count.ToString()}={average.ToString()}");
      }
      cellRepeatabilityValues.Add(average);
    }
    private System.Collections.Generic.List<double> cellRepeatabilityValues;

    /// <summary>
    /// Absolute SD limit, unlike the percentage limits of the other repeatability checks.
    /// </summary>
    const double CELL_REPEATABILITY_SD_LIMIT = 0.25;

    /// <summary>
    /// Estimates whether the reproducibility values are looking bad
    /// </summary>
    /// <param name="totalNoOfSamples"></param>
    /// <param name="stdDev"></param>
    /// <returns></returns>
    public bool CellRepeatabilityLookingBad(uint totalNoOfSamples, out double stdDev)
    {
      double average;

      stdDev = 0;

      if (totalNoOfSamples < 2)
        return false;

      int n = cellRepeatabilityValues.Count;
      AverageAndSD(cellRepeatabilityValues, 0, n - 1, out average, out stdDev);

      // Pessimistic estimate of overall standard deviation - assuming the results are the same for the rest of the tests yet to perform.
      stdDev = stdDev * Math.Sqrt((double)(n - 1) / (double)(totalNoOfSamples - 1));

      // Negativ formulering
      return stdDev > CELL_REPEATABILITY_SD_LIMIT;
    }

    /// <summary>
    /// Checks whether the cell reproducibility test was sucessfull. The average for CellRepeatability values is kept in the Calculate class.
    /// </summary>
    /// <returns></returns>
    public bool CellRepeatabilityOK()
    {
      double average;
      double stdev;

      // With fewer than two values the SD stays 0, so the check passes.
      AverageAndSD(cellRepeatabilityValues, 0, cellRepeatabilityValues.Count - 1, out average, out stdev);
      if (LogMaster.FilterIsActive(LogMaster.Filter_Sampleinjection))
      {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        foreach (double value in cellRepeatabilityValues)
        {
          sb.Append(string.Format("{0}\r\n", value));
        }
        LogMaster.AddToLog(LogMaster.Filter_Calculation, $"RepeatabilityOK based on values:\r\n{sb.ToString()}");
      }
      LogMaster.AddToLog(LogMaster.Filter_Calculation, $"Repeatability: average={average}, stdev%={stdev}, level={CELL_REPEATABILITY_SD_LIMIT}");
      return stdev < CELL_REPEATABILITY_SD_LIMIT;
    }

    private const double ACK_LEVEL_05 = 2.05;
    private const double ACK_LEVEL_02 = CONTROLS_REL_DEV_LIMIT;
    private System.Collections.Generic.List<double> repeatabilityValues;
    private System.Collections.Generic.List<double> carryOverValues;
    private System.Collections.Generic.List<double> controlValues;

  }
}
