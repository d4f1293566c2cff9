using System.Windows.Forms;
using MILEDEX.RennodexErrors;
using MILEDEX.RunInformation;
using MILEDEX.ViewLibrary.Interfaces;

namespace MILEDEX.ViewLibrary
{
    /// <summary>
    /// A user interface the core talks to (CoreLoader.AttachView): the core hands it its
    /// controller, then sends run information and errors to it.
    /// </summary>
    public interface IView
    {
        void AttachViewController(IViewController aViewController);
        void DispatchInfo(RunInfo aRunInfo);
        void Error(RennodexError anError);
        Form GetMainForm();
    }
}

namespace MILEDEX
{
    /// <summary>The GuiCode values of the Machine table (IViewController.SetGUI).</summary>
    public static class GuiIndex
    {
        public const int Service = 0;
    }
}
