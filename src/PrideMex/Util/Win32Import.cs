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
    /// controls, and through the X server the windows of another process (the terminal's).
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
        /// of this process. A window of another process gets it through the X server (see
        /// PostX11Message).
        /// </summary>
        public static bool PostMessage(HandleRef hWnd, uint msg, IntPtr wParam, IntPtr lParam)
        {
            Control control = Control.FromHandle(hWnd.Handle);
            if (control == null || control.IsDisposed)
            {
                return hWnd.Handle != IntPtr.Zero && PostX11Message(hWnd.Handle, msg, wParam, lParam);
            }
            MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
            control.BeginInvoke((MethodInvoker)delegate
            {
                object[] message = { Message.Create(hWnd.Handle, (int)msg, wParam, lParam) };
                wndProc.Invoke(control, message);
            });
            return true;
        }

        /// <summary>
        /// Mono's WinForms cannot adopt a window of another process. On X11 the window handle of a
        /// form is its client window, inside the outer window Mono made for it; moving that outer
        /// window under the given one shows the form inside it, as SetParent does on Windows.
        /// </summary>
        public static bool SetParent(IntPtr hWndChild, IntPtr hWndNewParent)
        {
            lock (X11Lock)
            {
                IntPtr display = X11Display;
                IntPtr root, parent, children;
                int count;
                if (display == IntPtr.Zero || XQueryTree(display, hWndChild, out root, out parent, out children, out count) == 0)
                {
                    return false;
                }
                if (children != IntPtr.Zero)
                {
                    XFree(children);
                }
                XReparentWindow(display, parent, hWndNewParent, 0, 0);
                XFlush(display);
                return true;
            }
        }

        #region X11: Mono's WinForms on Linux

        /// <summary>
        /// Mono's WinForms takes an X11 ClientMessage of this atom as a posted message (window,
        /// message, wParam, lParam) for the window, so a window of another process on the same
        /// display gets it as PostMessage delivers it on Windows.
        /// </summary>
        private const string MonoPostMessageAtom = "_SWF_PostMessageAtom";
        private const int ClientMessage = 33;

        private static readonly object X11Lock = new object();
        private static IntPtr _x11Display;

        [StructLayout(LayoutKind.Sequential, Size = 192)]
        private struct XClientMessageEvent
        {
            public int type;
            public IntPtr serial;
            public bool send_event;
            public IntPtr display;
            public IntPtr window;
            public IntPtr message_type;
            public int format;
            public IntPtr hWnd, msg, wParam, lParam;
        }

        /// <summary>This process's own connection to the display that $DISPLAY names; zero when there is none.</summary>
        private static IntPtr X11Display
        {
            get
            {
                if (_x11Display == IntPtr.Zero && Environment.OSVersion.Platform == PlatformID.Unix)
                {
                    _x11Display = XOpenDisplay(IntPtr.Zero);
                }
                return _x11Display;
            }
        }

        private static bool PostX11Message(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam)
        {
            lock (X11Lock)
            {
                IntPtr display = X11Display;
                if (display == IntPtr.Zero)
                {
                    return false;
                }
                var message = new XClientMessageEvent
                {
                    type = ClientMessage,
                    display = display,
                    window = hWnd,
                    message_type = XInternAtom(display, MonoPostMessageAtom, false),
                    format = 32,
                    hWnd = hWnd,
                    msg = (IntPtr)msg,
                    wParam = wParam,
                    lParam = lParam
                };
                bool sent = XSendEvent(display, hWnd, false, IntPtr.Zero, ref message) != 0;
                XFlush(display);
                return sent;
            }
        }

        [DllImport("libX11")]
        private static extern IntPtr XOpenDisplay(IntPtr displayName);

        [DllImport("libX11")]
        private static extern IntPtr XInternAtom(IntPtr display, string atomName, bool onlyIfExists);

        [DllImport("libX11")]
        private static extern int XSendEvent(IntPtr display, IntPtr window, bool propagate, IntPtr eventMask, ref XClientMessageEvent sendEvent);

        [DllImport("libX11")]
        private static extern int XQueryTree(IntPtr display, IntPtr window, out IntPtr root, out IntPtr parent, out IntPtr children, out int count);

        [DllImport("libX11")]
        private static extern int XReparentWindow(IntPtr display, IntPtr window, IntPtr parent, int x, int y);

        [DllImport("libX11")]
        private static extern int XFree(IntPtr data);

        [DllImport("libX11")]
        private static extern int XFlush(IntPtr display);

        #endregion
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
