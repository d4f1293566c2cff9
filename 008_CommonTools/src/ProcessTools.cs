/*
 * Exposes the Win32 SetForegroundWindow function from User32.dll to managed code through P/Invoke.
 */
using System.Runtime.InteropServices;

namespace CommonTools
{
    public static class ProcessTools
    {
        // set window focus
        [DllImport("User32.dll")]
        public static extern int SetForegroundWindow(int hWnd);
    }
}
