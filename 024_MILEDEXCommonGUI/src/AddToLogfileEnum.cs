/*
 * Three logfile policies with fixed values: Always 0, Never 1, RuledByCLIA 2.
 */
namespace MILEDEX.Common.GUI
{
    public enum AddToLogfileEnum { 
        Always = 0, 
        Never = 1, 
        RuledByCLIA = 2 }
}
