// Stand-in for Microsoft.WindowsCE.Forms.InputPanel (.NET Compact Framework): the software input panel.
// The desktop has no CE input panel; the state is kept so that callers switching it on and off work.
namespace Microsoft.WindowsCE.Forms
{
    public class InputPanel
    {
        public bool Enabled { get; set; }
    }
}
