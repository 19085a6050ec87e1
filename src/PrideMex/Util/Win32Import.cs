using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace PrideMex.Util
{
    /// <summary>
    /// The user32 and kernel32 calls of the host. Mono has neither library, so each call does what
    /// Mono's WinForms can do there: it reaches the windows of this process, which are WinForms
    /// controls, and nothing beyond them.
    /// </summary>
    public static class Win32Import
    {
        public const uint WM_CLOSE = 0x0010;

        public static readonly HandleRef NullHandleRef = new HandleRef(null, IntPtr.Zero);

        public delegate bool EnumThreadWindowsCallback(IntPtr hWnd, IntPtr lParam);

        /// <summary>
        /// Mono cannot join the input of two threads; the caller activates its form without it.
        /// </summary>
        public static bool AttachThreadInput(uint idAttach, uint idAttachTo, bool attach)
        {
            return false;
        }

        /// <summary>
        /// The managed id of the calling thread stands for the native one Mono does not give.
        /// </summary>
        public static uint GetCurrentThreadId()
        {
            return (uint)Thread.CurrentThread.ManagedThreadId;
        }

        /// <summary>
        /// Enumerates the open forms the calling thread created, the top-level windows Mono's
        /// WinForms knows of.
        /// </summary>
        public static bool EnumThreadWindows(uint threadId, EnumThreadWindowsCallback callback, HandleRef lParam)
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (!form.InvokeRequired && !callback(form.Handle, lParam.Handle))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Enables or disables the window when it is a control of this process. Returns whether it
        /// was disabled before.
        /// </summary>
        public static bool EnableWindow(IntPtr hWnd, bool enable)
        {
            Control control = Control.FromHandle(hWnd);
            if (control == null)
            {
                return false;
            }
            bool wasDisabled = !control.Enabled;
            control.Enabled = enable;
            return wasDisabled;
        }

        /// <summary>
        /// Queues the message to the window's procedure on its thread when the window is a control
        /// of this process; a window of another process is out of reach and gets nothing.
        /// </summary>
        public static bool PostMessage(HandleRef hWnd, uint msg, IntPtr wParam, IntPtr lParam)
        {
            Control control = Control.FromHandle(hWnd.Handle);
            if (control == null || control.IsDisposed)
            {
                return false;
            }
            MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
            control.BeginInvoke((MethodInvoker)delegate
            {
                object[] message = { Message.Create(hWnd.Handle, (int)msg, wParam, lParam) };
                wndProc.Invoke(control, message);
            });
            return true;
        }
    }

    /// <summary>Small helpers of the host's windows.</summary>
    public static class Helpers
    {
        public static string BuildApplicationTitle(string applicationName)
        {
            return string.IsNullOrEmpty(applicationName) ? "Smart Client" : applicationName + " - Smart Client";
        }

        /// <summary>
        /// Closes the splash window the terminal shows while an application starts.
        /// </summary>
        public static void DestroyPopupSplashScreen(IntPtr hWndSplash)
        {
            Win32Import.PostMessage(new HandleRef(null, hWndSplash), Win32Import.WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
        }
    }

    /// <summary>Logs what no caller caught.</summary>
    public static class UnhandledExceptions
    {
        public static void Domain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Logger.WriteLine(ILoggingLevel.Error, "Unhandled exception in {0}{1}: {2}",
                AppDomain.CurrentDomain.FriendlyName, e.IsTerminating ? " (terminating)" : "", e.ExceptionObject);
        }

        public static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            Logger.WriteLine(ILoggingLevel.Error, "Unhandled exception on UI thread {0}: {1}",
                Thread.CurrentThread.Name, e.Exception);
        }
    }
}
