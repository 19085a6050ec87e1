using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using PrideMex.Util;

namespace PrideMex.Hosting
{
    /// <summary>
    /// Holds an application's control inside the window the terminal gives for it (a panel or a
    /// property page), and tells that window of the keys and clicks the application does not
    /// use.
    /// </summary>
    internal class ParentControl : UserControl, IHostMessageFilter
    {
        private IntPtr _hWndParent;
        private Form _frame;

        public Control ContainingControl { get; private set; }

        public Rectangle ChildControlBounds
        {
            get { return ContainingControl == null ? Rectangle.Empty : ContainingControl.Bounds; }
        }

        /// <summary>Set when the parent window asks the application's controls to handle tab keys themselves.</summary>
        public bool LetControlsHandleNavigation { get; set; }

        internal WindowMapForm WindowMapForm { get; set; }

        public void Initialize(IntPtr hWndParent, Control control, object container, bool isRunningInPanel)
        {
            _hWndParent = hWndParent;
            SetContainingControl(control, container);
            Application.AddMessageFilter(new MessageFilter(isRunningInPanel));

            Control parent = Control.FromHandle(hWndParent);
            if (parent != null)
            {
                Dock = DockStyle.Fill;
                parent.Controls.Add(this);
            }
            else
            {
                // Mono's WinForms cannot adopt a window of another process, so the application
                // gets a borderless window of its own, the size of its control, which the X
                // server then shows inside the parent window.
                _frame = new Frame(this) { FormBorderStyle = FormBorderStyle.None, ShowInTaskbar = false, ClientSize = Size };
                Dock = DockStyle.Fill;
                _frame.Controls.Add(this);
                _frame.Show();
                Win32Import.SetParent(_frame.Handle, hWndParent);
            }
        }

        public void SetContainingControl(Control control, object container)
        {
            if (ContainingControl != null)
            {
                Controls.Remove(ContainingControl);
            }
            ContainingControl = control;
            if (control != null)
            {
                Size = control.Size;
                Controls.Add(control);
                control.Show();
            }
        }

        public void PostCloseMsgToParentWnd()
        {
            Post(Win32Import.WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
        }

        public void PostWMKeyDownNotify(ref Message m) { Post((uint)WM.KEYDOWN_NOTIFY, m.WParam, m.LParam); }
        public void PostWMKeyUpNotify(ref Message m) { Post((uint)WM.KEYUP_NOTIFY, m.WParam, m.LParam); }
        public void PostWmCharNotify(ref Message m) { Post((uint)WM.CHAR_NOTIFY, m.WParam, m.LParam); }
        public void PostWmLButtonDownNotify(ref Message m) { Post((uint)WM.LBUTTONDOWN_NOTIFY, m.WParam, m.LParam); }
        public void PostWmRButtonUpNotify(ref Message m) { Post((uint)WM.RBUTTONUP_NOTIFY, m.WParam, m.LParam); }
        public void PostWMTabOutNotify(ref Message m) { Post((uint)WM.TABOUT_NOTIFY, m.WParam, m.LParam); }
        public void PostKeyPreviewNotify(ref Message m) { Post((uint)WM.KEYPREVIEW_NOTIFY, m.WParam, m.LParam); }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == (int)WM.REQUEST_TO_LET_CONTROLS_HANDLE_NAVIGATION)
            {
                LetControlsHandleNavigation = m.WParam != IntPtr.Zero;
                Post((uint)WM.RESPONSE_TO_LET_CONTROLS_HANDLE_NAVIGATION, m.WParam, IntPtr.Zero);
                return;
            }
            base.WndProc(ref m);
        }

        protected override void Dispose(bool disposing)
        {
            Form frame = _frame;
            _frame = null;
            if (disposing && frame != null)
            {
                frame.Dispose();
            }
            base.Dispose(disposing);
        }

        private void Post(uint msg, IntPtr wParam, IntPtr lParam)
        {
            Win32Import.PostMessage(new HandleRef(this, _hWndParent), msg, wParam, lParam);
        }

        /// <summary>
        /// The window of its own that holds the control when the parent is another process's.
        /// The message filter tells the topmost window of the keys and clicks, so this window
        /// passes them on to the control it holds.
        /// </summary>
        private sealed class Frame : Form, IHostMessageFilter
        {
            private readonly ParentControl _owner;

            public Frame(ParentControl owner)
            {
                _owner = owner;
            }

            public void PostCloseMsgToParentWnd() { _owner.PostCloseMsgToParentWnd(); }
            public void PostWMKeyDownNotify(ref Message m) { _owner.PostWMKeyDownNotify(ref m); }
            public void PostWMKeyUpNotify(ref Message m) { _owner.PostWMKeyUpNotify(ref m); }
            public void PostWmCharNotify(ref Message m) { _owner.PostWmCharNotify(ref m); }
            public void PostWmLButtonDownNotify(ref Message m) { _owner.PostWmLButtonDownNotify(ref m); }
            public void PostWmRButtonUpNotify(ref Message m) { _owner.PostWmRButtonUpNotify(ref m); }
            public void PostWMTabOutNotify(ref Message m) { _owner.PostWMTabOutNotify(ref m); }
            public void PostKeyPreviewNotify(ref Message m) { _owner.PostKeyPreviewNotify(ref m); }
        }
    }
}
