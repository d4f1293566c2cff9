/*
 * Computes the factor that converts a value from one unit to another. The factor is the ratio of
 * the unit slopes, and it is divided or multiplied by the analyte's molar weight when crossing
 * between molar and non-molar units. Units and analytes are found by name or code in static lists,
 * so those lists must be filled before any lookup. The Variable field initializers look up "mM"
 * each time a Variable or Analyte is created.
 */
using System;
using System.Collections.Generic;
namespace MILEDEX.Chemistry
{
    /// <summary>
    /// Unit contains slope and the boolean variable IsMolar
    /// </summary>
    public class Unit
    {
        public double Slope;
        public bool IsMolar;
        public string Name;
        public static List<Unit> availableUnits = new List<Unit>();
        public Unit(string aName)
        {
            Name = aName;
        }

        public static double Convert(Unit fromUnit, Unit toUnit, Analyte anAnalyte)
        {
            if (fromUnit.IsMolar == toUnit.IsMolar)
            {
                // Same molar kind needs no analyte. For example, a from-slope of 1 and a to-slope
                // of 1000 give 1000.
                return toUnit.Slope / fromUnit.Slope;
            }

            if (anAnalyte == null)
            {
                throw new ApplicationException("Error in Unit.Convert(...) anAnalyte must be assigned.");
            }
            else if (toUnit.IsMolar)//to mol also to molar
            {
                // Into a molar unit: with slopes 1 and 1 and a molar weight of 180, the factor is
                // 1/180.
                return toUnit.Slope / fromUnit.Slope / anAnalyte.MolarWeight;
            }
            else //from mol
            {
                return toUnit.Slope / fromUnit.Slope * anAnalyte.MolarWeight;
            }
        }

        public static double ConvertToCLIA(Unit fromUnit, Analyte anAnalyte)
        {
            Unit toUnit = GetUnitFromName(anAnalyte.CLIAUnit.Name);
            return Convert(fromUnit, toUnit, anAnalyte);
        }

        public static double Convert(string fromUnit, string toUnit, string analyteCode)
        {
            // Identical names return 1.0 before any lookup, so they need no registered unit or
            // analyte.
            if (fromUnit == toUnit) 
                return 1.0;
            Analyte anAnalyte = Analyte.GetAnalyteFromCode(analyteCode);
            Unit UnitFrom = Unit.GetUnitFromName(fromUnit);
            Unit UnitTo = Unit.GetUnitFromName(toUnit);
            return Unit.Convert(UnitFrom, UnitTo, anAnalyte);
        }

        public static double Convert(string fromUnit, string toUnit)
        {
            Unit UnitFrom = Unit.GetUnitFromName(fromUnit);
            Unit UnitTo = Unit.GetUnitFromName(toUnit);
            // No analyte is given, so the call succeeds only when both units share the same
            // IsMolar value. Otherwise it throws.
            return Unit.Convert(UnitFrom, UnitTo, null);
        }

        /// <summary>
        /// Checks the available units for a unit with the given name.
        /// </summary>
        /// <param name="name">Name of the unit.</param>
        public static Unit GetUnitFromName(string name)
        {
            foreach (Unit aUnit in availableUnits)
            {
                if (aUnit.Name.Equals(name))
                {
                    return aUnit;
                }

            }
            
            return null;
        }
    }

    /// <summary>
    /// Variable = Analytes AND Empty
    /// </summary>
    public class Variable
    {
        /// <summary>
        /// Presentation unit.
        /// </summary>
        public Unit PresentationUnit = Unit.GetUnitFromName("mM");
        /// <summary>
        /// Storage unit.
        /// </summary>
        public Unit StorageUnit = Unit.GetUnitFromName("mM");
    }
}
