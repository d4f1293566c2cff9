/*
 * Empty abstract base type for calculation results; it declares no members.
 */
namespace MILEDEX.CoreLibrary {
    abstract class CalculationResult {
    }
}
