/*
 * Computes a forward-difference first derivative of Y over X. Each output element is the slope
 * between two neighbouring samples, multiplied by a factor, so the result has one element fewer
 * than X.
 */
namespace Core_Rennodex.Calculations
{
    public static class MathFunctions
    {
        public static double[] FirstDerivative(uint[] X, double[] Y)
        {
            return FirstDerivative(X, Y, 1.0);
        }

        public static double[] FirstDerivative(uint[] X, double[] Y, double factor)
        {
            double[] derivedArray = new double[X.Length - 1];
            for (int i = 0; i < X.Length - 1; i++)
            {
                if (X[i + 1] != X[i])
                {
                    // X[i + 1] - X[i] is taken as double; if X falls, e.g. 5 then 3, it gives
                    // -2 rather than wrapping.
                    derivedArray[i] = ((Y[i + 1] - Y[i]) / ((double)X[i + 1] - X[i])) * factor;
                }
                else
                {
                    // Equal neighbouring X values would divide by zero, so double.MaxValue marks
                    // that slope instead. For example, X = {4, 4} gives {MaxValue}.
                    derivedArray[i] = double.MaxValue;
                }
            }
            return derivedArray;
        }
    }
}
