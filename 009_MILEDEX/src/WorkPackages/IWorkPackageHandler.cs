/*
 * Declares the work package handler interface with prepare, perform and abort steps, plus result
 * and resource-unlocked callback signatures.
 */
namespace MILEDEX.WorkPackages
{
    internal delegate void WorkPackageHandlerResultCallback(WorkPackage wp);

    internal delegate void ResourceUnlockedEvent();

    internal interface IWorkPackageHandler
    {
        bool PrepareAction(WorkPackage aWorkPackage);

        void PerformAction(WorkPackage aWorkPackage);

        void WorkPackageAborted(WorkPackage aWorkPackage);
    }
}
