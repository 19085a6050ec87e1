/*
 * Disposes every live WinForms control that owns a top-level window of the calling thread. It
 * enumerates the thread's windows and maps each handle back to its Control. Handles with no
 * managed control, or whose control is already disposed, are skipped.
 */
using System.Windows.Forms;

using PrideMex.Util;

namespace PrideMex.Hosting {
    static class ThreadControlsCleanup {
			
        public static void Cleanup() {
            Win32Import.EnumThreadWindows(Win32Import.GetCurrentThreadId(), Callback, Win32Import.NullHandleRef);
        }

        static bool Callback(System.IntPtr hWnd, System.IntPtr lparam) {
            Control ctrl = Control.FromHandle(hWnd);
            if(ctrl != null && !ctrl.IsDisposed) {
                ctrl.Dispose();
            }
            // Returning true keeps the enumeration going over the thread's remaining windows.
            return true;
        }
    };
}
