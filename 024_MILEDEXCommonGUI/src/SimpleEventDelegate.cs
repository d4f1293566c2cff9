/*
 * Delegate type for methods that take no arguments and return nothing.
 */
namespace MILEDEX.Common.GUI
{
    public delegate void SimpleEventDelegate();
}
