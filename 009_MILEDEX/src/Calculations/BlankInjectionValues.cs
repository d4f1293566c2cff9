/*
 * Subtypes InjectionValues without adding members; its constructor only invokes the base
 * constructor.
 */
namespace MILEDEX.Calculations
{
  using MILEDEX.CoreLibrary;
  class BlankInjectionValues : InjectionValues
  {
    public BlankInjectionValues() : base()
    {

    }
  }
}
