using System;
using System.Runtime.InteropServices;

namespace MILEDEX.OSAccess
{
    /// <summary>
    /// A low-level keyboard hook that swallows the Windows keys while SupressWinKey is set. Where
    /// the system has no such hook, KeyHook installs nothing.
    /// </summary>
    public class EnableDisableKeys
    {
        private delegate IntPtr HookProc(int code, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")] private static extern IntPtr SetWindowsHookEx(int idHook, HookProc proc, IntPtr hMod, uint threadId);
        [DllImport("user32.dll")] private static extern IntPtr CallNextHookEx(IntPtr hook, int code, IntPtr wParam, IntPtr lParam);
        [DllImport("kernel32.dll")] private static extern IntPtr GetModuleHandle(string name);

        private const int WH_KEYBOARD_LL = 13, VK_LWIN = 0x5B, VK_RWIN = 0x5C;
        private HookProc proc; // kept alive as long as the hook
        private IntPtr hook;

        public bool SupressWinKey { get; set; }

        public void KeyHook()
        {
            proc = Hook;
            try
            {
                hook = SetWindowsHookEx(WH_KEYBOARD_LL, proc, GetModuleHandle(null), 0);
            }
            catch (Exception e) when (OS_Access.Missing(e))
            {
            }
        }

        private IntPtr Hook(int code, IntPtr wParam, IntPtr lParam)
        {
            int vk = Marshal.ReadInt32(lParam);
            if (code >= 0 && SupressWinKey && (vk == VK_LWIN || vk == VK_RWIN))
                return new IntPtr(1);
            return CallNextHookEx(hook, code, wParam, lParam);
        }
    }
}
