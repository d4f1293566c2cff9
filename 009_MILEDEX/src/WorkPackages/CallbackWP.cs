/*
 * Work package whose execution does nothing.
 */
using MILEDEX.Commands;

namespace MILEDEX.WorkPackages
{
    class CallbackWP : WorkPackage
    {
        protected override void DoExecute()
        {
        }

    }
}
