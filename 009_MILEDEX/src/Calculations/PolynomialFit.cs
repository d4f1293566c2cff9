namespace MILEDEX.Calculations
{
  using System;
  using Common;
  using MILEDEX.ViewLibrary;
  using Enumerations = MILEDEX.ViewLibrary.Enumerations;
  using MILEDEX.RunInformation;

  /// <summary>
  /// Purpose of the class is to take X,Y values with polynomial concentration response and transform these into an optimRange object
  /// </summary>
  public class PolynomialFit
  {
    MILEDEX.CoreLibrary.ViewFacade theViewFacade = MILEDEX.CoreLibrary.ViewFacade.GetUniqueInstance();
    /// <summary>
    /// Constructor for PolynomialFit module.
    /// </summary>
    /// <param name="mmrc_level"></param>
    public PolynomialFit(double mmrc_level)
    {
      MMRC_LEVEL_PF = mmrc_level;
      // One slot per OptimumEnum member, indexed by the enum's integer value.
      this.optima = new double[Enum.GetNames(typeof(OptimumEnum)).Length];
      this.theCoefficients = new Coefficients(0.0, 0.0, 0.0, 0.0);
      this.ClearBlanks();
    }

    double MMRC_LEVEL_PF = 0.5;

    private double RES2SUM_LEVEL = 0.8;
    private double RES2SUM_LEVEL_HIGH = 5.0;
    public PolynomialFit(double mmrc_level, double Res2SumLevel)
    {
      // A non-positive mmrc_level keeps the default of 0.5.
      if (mmrc_level > 0)
        MMRC_LEVEL_PF = mmrc_level;
      RES2SUM_LEVEL = Res2SumLevel;
      this.optima = new double[Enum.GetNames(typeof(OptimumEnum)).Length];
      this.theCoefficients = new Coefficients(0.0, 0.0, 0.0, 0.0);
      this.ClearBlanks();
    }
    // Factors by which to factor PolyFit coefficients, to get Optimum Range values in ? and ?
    // The values themselves is only to be used internally in here.
    private const double doubleFactor = 1000;
    private const int intFactor = 1000;

    private const double MMRC_MIN_SLOPE = 0.1;

    public Coefficients theCoefficients;
    private Coefficients Blanks;
    public double[] optima;
    private double _res2Sum;
    private double _res2SumNorm;
    public double[] Residuals;
    public double[] Values;
    public const int notValid = -200;

    public double MaxMinSlopeRatio
    {
      get
      {
        // Guards against division by a near-zero minimum slope by dividing by 1e-10 instead.
        if (Math.Abs(optima[(int)OptimumEnum.SearchMin]) > 0.0000000001)
          return Math.Abs(optima[(int)OptimumEnum.SearchMax] / optima[(int)OptimumEnum.SearchMin]);
        else
          return Math.Abs(optima[(int)OptimumEnum.SearchMax] / 0.0000000001);
      }
    }

    const double RES2SUMNORM_LEVEL = 4.0;

    public double Res2Sum
    {
      get { return _res2Sum; }
      set { _res2Sum = value; }
    }

    public double Res2SumNorm
    {
      get { return _res2SumNorm; }
      set { _res2SumNorm = value; }
    }

    public Enumerations.CalibrationOutcome ErrorSumsOK(double mmrc)
    {
      double dummy = 0;
      return this.ErrorSumsOK(false, false, mmrc, 0, ref dummy, 0, "");
    }

    public Enumerations.CalibrationOutcome ErrorSumsOK(double mmrc, string reagent)
    {
      double dummy = 0;
      return this.ErrorSumsOK(false, false, mmrc, 0, ref dummy, 0, reagent);
    }

    public Enumerations.CalibrationOutcome ErrorSumsOK(bool checkMinMaxSlopeRatio, bool aboveDetectionLimit, double mmrc, double maxSlope, ref double concentration, double detectionLimit, string reagent)
    {
      bool res2Fail = false;
      bool res2FailHigh = false;
      Enumerations.CalibrationOutcome result = Enumerations.CalibrationOutcome.Approved;

      if (detectionLimit > 0)
      {
        // A positive detection limit overrides the aboveDetectionLimit argument with the
        // concentration comparison.
        aboveDetectionLimit = (concentration > detectionLimit);
      }
      bool mmrcFail = false;
      // Only check MmRc for caliblevels above the Detection limit.
      if (checkMinMaxSlopeRatio && aboveDetectionLimit)
      {
        // The ratio check divides by mmrc.
        if (mmrc == 0)
          throw new DivideByZeroException();
        // The ratio is only judged when the maximum slope is above 0.1.
        if (maxSlope > MMRC_MIN_SLOPE)
        {
          if (Math.Abs((this.MaxMinSlopeRatio / mmrc) - 1) > MMRC_LEVEL_PF)
          {
            LogMaster.AddToLog(LogMaster.Filter_Calculation, $"ErrorSumsOK failed due to MaxMinSlopeRatio (Abs({MaxMinSlopeRatio}/{mmrc})-1 = {Math.Abs((this.MaxMinSlopeRatio / mmrc) - 1)} > {MMRC_LEVEL_PF:F1}))");
            LogMaster.AddToLog(LogMaster.Filter_Calculation, $"MaxMinSlopeRatio alternative criterion ({optima[(int)OptimumEnum.SearchMax]}/{optima[(int)OptimumEnum.SearchMin]} = {MaxMinSlopeRatio}))");
            mmrcFail = true;
            result = Enumerations.CalibrationOutcome.MaxMinSlopeRatioFailed;
          }
          else
          {
            LogMaster.AddToLog(LogMaster.Filter_Calculation, $"MaxMinSlopeRatio (Abs({MaxMinSlopeRatio}/{mmrc})-1 = {Math.Abs((MaxMinSlopeRatio / mmrc) - 1)} < {MMRC_LEVEL_PF:F1}) is OK)");
            LogMaster.AddToLog(LogMaster.Filter_Calculation, $"MaxMinSlopeRatio alternative criterion ({optima[(int)OptimumEnum.SearchMax]}/{optima[(int)OptimumEnum.SearchMin]} = {MaxMinSlopeRatio}))");
          }
        }
      }

      if (this.Res2Sum < this.RES2SUM_LEVEL)
      {
        LogMaster.AddToLog(LogMaster.Filter_Calculation, $"Res2Sum {this.Res2Sum.ToString()}<{RES2SUM_LEVEL.ToString()}");
        res2Fail = true;
      }
      else if (this.Res2Sum < this.RES2SUM_LEVEL_HIGH)
      {
        // Warning only
        LogMaster.AddToLog(LogMaster.Filter_Calculation, $"Res2Sum {this.Res2Sum.ToString()}<{RES2SUM_LEVEL_HIGH.ToString()} (HIGH)");
        res2FailHigh = true;
        res2Fail = true;
      }
      else
      {
        result = Enumerations.CalibrationOutcome.Res2SumToHigh;
      }
      // A low normalised sum sets res2Fail and clears the high-warning flag, so the warning event
      // is only sent when the normalised check does not fail.
      if (this.Res2SumNorm < RES2SUMNORM_LEVEL)
      {
        LogMaster.AddToLog(LogMaster.Filter_Calculation, $"Res2SumNorm {this.Res2SumNorm.ToString()}<{RES2SUMNORM_LEVEL}");
        res2Fail = true;
        res2FailHigh = false;
      }
      else
      {
        result = Enumerations.CalibrationOutcome.Res2SumNormToHigh;
      }
      if (res2Fail && res2FailHigh && reagent != "")
      {
        this.theViewFacade.DispatchRunInformation(new Res2SumRI(this.Res2Sum, this.RES2SUM_LEVEL, this.RES2SUM_LEVEL_HIGH, reagent));
      }
      if (!res2Fail && !mmrcFail)
      {
        LogMaster.AddToLog(LogMaster.Filter_Calculation, $"ErrorSums failed as Res2Sum {this.Res2Sum.ToString()}>{this.RES2SUM_LEVEL.ToString()} and Res2SumNorm {this.Res2SumNorm.ToString()}>{RES2SUMNORM_LEVEL}");
      }
      if (mmrcFail)
      {
        return Enumerations.CalibrationOutcome.MaxMinSlopeRatioFailed;
      }
      // Residual sums within their levels approve the fit, a negative concentration clamped to 0
      // unless it is below minus the detection limit (LegacyLevel is read as Approved by every caller).
      if (res2Fail)
      {
        if (concentration < -detectionLimit)
        {
          return Enumerations.CalibrationOutcome.Approved;
        }
        if (concentration < 0)
          concentration = 0;
        return Enumerations.CalibrationOutcome.Approved;
      }
      // Otherwise returns the outcome of the last check that set it, so Res2SumNormToHigh takes
      // precedence over Res2SumToHigh.
      return result;
    }

    [CLSCompliant(false)]
    /// <summary>
    /// Finds A, B, C and D based on Y values and X values stored in the arrayY and arrayX.
    /// </summary>
    /// <param name="arrayY"></param>
    /// <param name="arrayX"></param>
    public void FindABCD(double[] arrayY, uint[] arrayX)
    {
      double eX = 0;
      double eX2 = 0;
      double eX3 = 0;
      double eX4 = 0;
      double eX5 = 0;
      double eX6 = 0;
      double x;
      int anzahl;
      double eY = 0;
      double eXY = 0;
      double eX2Y = 0;
      double eX3Y = 0;

      double covXY;
      double covX2Y;
      double covX3Y;
      double covXX;
      double covXX2;
      double covXX3;
      double covX2X2;
      double covX2X3;
      double covX3X3;
      double detC;
      double detCD;
      double detD;
      double numC;
      double numD;
      double res;

      anzahl = arrayY.Length;

      double[] xARR = new double[anzahl];
      for (int i = 0; i < anzahl; i++)
      {
        // X values are scaled by 1/1000, so the coefficients apply to x/1000; YValue then needs
        // scaleFactor 1000 for raw X.
        xARR[i] = arrayX[i] / 1000.0;
      }

      // Builds power sums up to Σx⁶ and Σx³y in one pass for the cubic normal equations.
      for (int i = 0; i < anzahl; i++)
      {
        x = xARR[i];
        eX += x;
        double eYI = arrayY[i];
        eY += eYI;
        eXY += x * eYI;
        x *= xARR[i];
        double eX2I = x * arrayY[i];
        eX2 += x;
        eX2Y += eX2I;
        x *= xARR[i];
        eX3 += x;
        eX3Y += eX2I * xARR[i];
        x *= xARR[i];
        eX4 += x;
        x *= xARR[i];
        eX5 += x;
        eX6 += x * xARR[i];
      }

      // Sums are centred as (Σa·Σb - n·Σab), which is -n² times the covariance; the sign cancels
      // in the ratios below.
      covXY = eX * eY - anzahl * eXY;
      covX2Y = eX2 * eY - anzahl * eX2Y;
      covX3Y = eX3 * eY - anzahl * eX3Y;
      covXX = eX * eX - anzahl * eX2;
      covXX2 = eX * eX2 - anzahl * eX3;
      covXX3 = eX * eX3 - anzahl * eX4;
      covX2X2 = eX2 * eX2 - anzahl * eX4;
      covX2X3 = eX2 * eX3 - anzahl * eX5;
      covX3X3 = eX3 * eX3 - anzahl * eX6;
      detC = covXX2 * covXX2 - covXX * covX2X2;
      detCD = covXX2 * covXX3 - covXX * covX2X3;
      detD = covXX3 * covXX3 - covXX * covX3X3;
      numC = covXY * covXX2 - covX2Y * covXX;
      numD = covXY * covXX3 - covX3Y * covXX;

      // Solves for D and C by eliminating B, then back-substitutes B and A. Fewer than four
      // distinct X values make these denominators zero.
      theCoefficients.D = (detCD * numC - detC * numD) / (detCD * detCD - detC * detD);
      theCoefficients.C = (numC - detCD * theCoefficients.D) / detC;
      theCoefficients.B = (covXY - covXX2 * theCoefficients.C - covXX3 * theCoefficients.D) / covXX;
      theCoefficients.A = (eY - eX * theCoefficients.B - eX2 * theCoefficients.C - eX3 * theCoefficients.D) / anzahl;

      // Check the validity of the least mean square polynomial
      Res2Sum = 0;
      for (int i = 0; i < anzahl; i++)
      {
        res = (arrayY[i] - YValue(xARR[i]));
        Res2Sum += res * res;
      }
      return;
    }

    /// <summary>
    /// Returns the polynomial derivative YPrim for the x value based on the Coefficients structure.
    /// </summary>
    /// <param name="x">X(arg) value used to calculate the point on YPrim</param>
    /// <returns>YPrim value for the given X(arg) value.</returns>
    public double YPrim(double x)
    {
      // Derivative of A + Bx + Cx² + Dx³ in Horner form.
      return (3 * theCoefficients.D * x + 2 * theCoefficients.C) * x + theCoefficients.B;
    }

    /// <summary>
    /// Returns YPrim value for the given x value based on the parameters of the function found by any of the FindABCD functions.
    /// </summary>
    /// <param name="B"></param>
    /// <param name="C"></param>
    /// <param name="D"></param>
    /// <param name="x"></param>
    /// <returns></returns>
    private static double YPrim(double B, double C, double D, double x)
    {
      return (3 * D * x + 2 * C) * x + B;
    }

    public double YValue(double x)
    {
      return YValue(x, 1);
    }
    /// <summary>
    /// Calculates the Y(x) based on Coefficents theCoefficients found by the a FindABCD function.
    /// </summary>
    /// <param name="x">The Y(x) value to get</param>
    /// <param name="scaleFactor">Performs the calc. by dividing by scaleFactor - typically to compensate for multiplying the values before the PolyFit</param>
    /// <returns> Y(x) based on Coefficients</returns>
    public double YValue(double x, int scaleFactor)
    {
      if (scaleFactor != 1)
        x /= scaleFactor;
      return ((theCoefficients.D * x + theCoefficients.C) * x + theCoefficients.B) * x + theCoefficients.A;
    }

    public void ClearBlanks()
    {
      if (Blanks == null)
        Blanks = new Coefficients(0.0, 0.0, 0.0, 0.0);
      else
        Blanks.Clear();
    }

    /// <summary>
    /// Stores the blank coefficients
    /// </summary>
    /// <param name="coeffs"></param>
    public void SetBlankLevels(Coefficients coeffs)
    {
      // Values are copied, so later changes to coeffs do not affect the stored blanks.
      if (Blanks == null)
      {
        Blanks = new Coefficients(coeffs.A, coeffs.B, coeffs.C, coeffs.D);
      }
      else
        coeffs.CopyTo(Blanks);
      if (LogMaster.FilterIsActive(LogMaster.Filter_Sampleinjection))
      {
        LogMaster.AddToLog(LogMaster.Filter_Calculation, $"Blank coefficients set to A={Blanks.A.ToString()}, B={Blanks.B.ToString()}, C={Blanks.C.ToString()}, D={Blanks.D.ToString()}");
      }
    }

    /// <summary>
    /// Returns the requested optimum of the derivative YPrim of the function given by the parameters calculated from 
    /// any of the FindABCD functions.
    /// </summary>
    /// <param name="B"></param>
    /// <param name="C"></param>
    /// <param name="D"></param>
    /// <param name="optimum">Indicates whether the minimum, maximum or end value is returned.</param>
    /// <returns></returns>
    public static double FindOptimum(double B, double C, double D, OptimumEnum optimum)
    {
      double res = double.MinValue;
      double SPx1 = 0;
      // The static variant searches the fixed X range 0 to 28.
      double SPx2 = 28;
      double[] optima = new double[Enum.GetNames(typeof(OptimumEnum)).Length];

      for (int i = optima.GetLowerBound(0); i <= optima.GetUpperBound(0); i++)
      {
        optima[i] = -1;
      }

      // D == 0 leaves every optimum at -1.
      if (D != 0)
      {
        for (OptimumEnum actOptimum = OptimumEnum.SearchMax; actOptimum <= OptimumEnum.SearchEnd; actOptimum++)
        {
          // -C/(3D) is where the derivative has its extremum; it counts only if inside the range.
          if ((SPx1 <= -C / 3.0 / D) && (SPx2 >= -C / 3.0 / D))
          {
            switch (actOptimum)
            {
              case OptimumEnum.SearchEnd:
                // The end value does not use the extremum; it is always the slope at the upper
                // bound.
                res = 0;
                break;
              default:
                res = YPrim(B, C, D, -C / 3.0 / D);
                break;
            }

          }
          else
          {
            switch (actOptimum)
            {
              case OptimumEnum.SearchMax:
                res = double.MinValue;
                break;
              case OptimumEnum.SearchMin:
                res = double.MaxValue;
                break;
              default:
                res = 0;
                break;
            }
          }
          switch (actOptimum)
          {
            case OptimumEnum.SearchMax:
              if (res < YPrim(B, C, D, SPx1))
                res = YPrim(B, C, D, SPx1);
              if (res < YPrim(B, C, D, SPx2))
                res = YPrim(B, C, D, SPx2);
              optima[(int)actOptimum] = res;
              break;
            case OptimumEnum.SearchMin:
              if (res > YPrim(B, C, D, SPx1))
                res = YPrim(B, C, D, SPx1);
              if (res > YPrim(B, C, D, SPx2))
                res = YPrim(B, C, D, SPx2);
              optima[(int)actOptimum] = res;
              break;
            case OptimumEnum.SearchEnd:
              res = YPrim(B, C, D, SPx2);
              optima[(int)actOptimum] = res;
              break;
          }
        }
      }
      return optima[(int)optimum];
    }

    /// <summary>
    /// Finds the derivative with the maximum value based on the parameters calculated by one of the
    /// FindABCD functions.
    /// </summary>
    /// <param name="xMin"></param>
    /// <param name="xMax"></param>
    /// <param name="optimum"></param>
    /// <returns></returns>
    public double FindOptimum(double xMin, double xMax, OptimumEnum optimum)
    {
      double res = double.MinValue;

      for (int i = optima.GetLowerBound(0); i <= optima.GetUpperBound(0); i++)
      {
        optima[i] = -1;
      }

      // With D == 0 all optima stay -1, and Res2SumNorm is then computed against -1.
      if (theCoefficients.D != 0)
      {
        for (OptimumEnum actOptimum = OptimumEnum.SearchMax; actOptimum <= OptimumEnum.SearchEnd; actOptimum++)
        {
          if ((xMin <= -theCoefficients.C / 3.0 / theCoefficients.D) && (xMax >= -theCoefficients.C / 3.0 / theCoefficients.D))
          {
            switch (actOptimum)
            {
              case OptimumEnum.SearchEnd:
                res = 0;
                break;
              default:
                res = YPrim(-theCoefficients.C / 3.0 / theCoefficients.D);
                break;
            }

          }
          else
          {
            switch (actOptimum)
            {
              case OptimumEnum.SearchMax:
                res = double.MinValue;
                break;
              case OptimumEnum.SearchMin:
                res = double.MaxValue;
                break;
              default:
                res = 0;
                break;
            }
          }
          switch (actOptimum)
          {
            case OptimumEnum.SearchMax:
              if (res < YPrim(xMin))
                res = YPrim(xMin);
              if (res < YPrim(xMax))
                res = YPrim(xMax);
              optima[(int)actOptimum] = res;
              break;
            case OptimumEnum.SearchMin:
              if (res > YPrim(xMin))
                res = YPrim(xMin);
              if (res > YPrim(xMax))
                res = YPrim(xMax);
              optima[(int)actOptimum] = res;
              break;
            case OptimumEnum.SearchEnd:
              res = YPrim(xMax);
              optima[(int)actOptimum] = res;
              break;
          }
        }
      }
      // Res2SumNorm is the residual RMS sum relative to the selected slope, and is 0 when that
      // slope is 0.
      if (optima[(int)optimum] != 0)
        Res2SumNorm = Math.Sqrt(Res2Sum) / optima[(int)optimum];
      else
        Res2SumNorm = 0;
      Res2SumNorm = Math.Abs(Res2SumNorm);
      if (LogMaster.FilterIsActive(LogMaster.Filter_Sampleinjection))
      {
        LogMaster.AddToLog(LogMaster.Filter_Calculation, $"Optimum = {optima[(int)optimum].ToString()}");
      }
      return optima[(int)optimum];
    }

    /// <summary>
    /// Finds the optimum range based on values and values were the values are located at.
    /// Afther finding the A, B, C and D values in AX3 = Y - YValue a blank subtraction is performed to adjust
    /// the polynomial coefficients for blanks.
    /// </summary>
    /// <param name="array">array of Y values</param>
    /// <param name="arrayX">The X values associated with the Y values</param>
    /// <param name="xMin">X(min) index in the three arrays where to start the search for minimum</param>
    /// <param name="xMax">X(max) index in the three arrays where to stop the search for maximum</param>
    /// <param name="optimum">Indicates whether the range is determined by searching the Minimum, Maximum or end.</param>
    /// <returns></returns>
    public double FindOptimum(double[] array, uint[] arrayX, uint xMin, uint xMax, OptimumEnum optimum)
    {
      int i = 0;

      Values = new double[array.GetUpperBound(0) - array.GetLowerBound(0) + 1];
      array.CopyTo(Values, 0);
      Residuals = new double[array.GetUpperBound(0) - array.GetLowerBound(0) + 1];
      // Runs backwards so arrayX[0] is zeroed last; a forward loop would subtract 0 from every
      // later entry. This modifies the caller's array.
      for (i = arrayX.Length - 1; i >= 0; i--)
      {
        arrayX[i] -= arrayX[0];
      }

      // xMin and xMax come in as indices and are turned into X values here; they must be valid
      // indices into arrayX.
      xMin = arrayX[xMin];
      xMax = arrayX[xMax];
      FindABCD(array, arrayX);

      for (i = 0; i < Residuals.Length; i++)
      {
        // Residuals use raw X divided by 1000 to match the scaling in FindABCD.
        Residuals[i] = array[i] - YValue(arrayX[i], intFactor);
      }

      // Perform blank adjustment
      theCoefficients.A = theCoefficients.A - Blanks.A;
      theCoefficients.B = theCoefficients.B - Blanks.B;
      theCoefficients.C = theCoefficients.C - Blanks.C;
      theCoefficients.D = theCoefficients.D - Blanks.D;

      // Divided by 1000 to match the X scale of the coefficients.
      return FindOptimum(xMin / doubleFactor, xMax / doubleFactor, optimum);
    }

    /// <summary>
    /// PolynomialFit void constructor
    /// </summary>
    public PolynomialFit()
    {
      this.optima = new double[Enum.GetNames(typeof(OptimumEnum)).Length];
      this.theCoefficients = new Coefficients(0.0, 0.0, 0.0, 0.0);
      this.ClearBlanks();
    }
  }
}
