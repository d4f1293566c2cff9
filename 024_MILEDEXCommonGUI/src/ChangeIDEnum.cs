/*
 * Two ID-change options with fixed values: Ask is 0, RuledByCLIA is 1.
 */
namespace MILEDEX.Common.GUI
{
    public enum ChangeIDEnum { 
        Ask = 0, 
        RuledByCLIA = 1 }
}
