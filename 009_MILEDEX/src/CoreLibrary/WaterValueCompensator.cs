/*
 * Converts raw readings into compensated values relative to a water reference, after subtracting a
 * common offset.
 */
using System;
using System.Linq;

namespace MILEDEX.CoreLibrary
{
    class WaterValueCompensator
    {
        /// <param name="offset">Offset from system setting</param>
        public static double Compensate(uint waterLevel, uint offset, uint uncompensated)
        {
            if (waterLevel <= offset || uncompensated <= offset)
                return double.NaN;

            // The guard keeps both unsigned subtractions positive. For example, water 1100, offset
            // 100 and reading 200 give log10(1000/100)·1000 = 1000.
            return Math.Log10((waterLevel - offset) / ((double)uncompensated - offset)) * 1000;
        }

        /// <summary>
        /// Calculates multiple compensations
        /// </summary>
        public static double[] Compensate(uint waterLevel, uint offset, uint[] uncompensated)
        {
            double[] compensated = new double[uncompensated.Length];
            // Results keep the input order, and a reading at or below the offset gives NaN in its
            // slot.
            for (int i = 0; i < uncompensated.Length; i++)
                compensated[i] = Compensate(waterLevel, offset, uncompensated[i]);
            return compensated;
        }
    }
}
