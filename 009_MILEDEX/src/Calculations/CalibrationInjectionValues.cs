/*
 * Adds no members to InjectionValues; the parameterless constructor just delegates to the base
 * constructor.
 */
namespace MILEDEX.Calculations
{
  using MILEDEX.CoreLibrary;
  class CalibrationInjectionValues : InjectionValues
  {
    public CalibrationInjectionValues()
      : base()
    {

    }
  }
}
