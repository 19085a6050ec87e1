/*
 * Application message filter that, when the app runs inside a panel, passes key and mouse-click
 * messages on to the top-level host control through IHostMessageFilter. It also takes over Tab
 * navigation, so Tab can leave the hosted form. PreFilterMessage drops every other case early.
 * Each relevant message is then posted to the container, and only WM_KEYDOWN for Tab can be
 * consumed, through FilterKeyDownMsg and ProcessTabKey.
 */
using System.Windows.Forms;
using System.Diagnostics;

namespace PrideMex.Hosting {

    sealed class MessageFilter : IMessageFilter {
        private readonly bool _isRunningInPanel;

        internal MessageFilter(bool isRunningInPanel) {
            _isRunningInPanel = isRunningInPanel;
        }

        private static Control FindTopParent(Control ctrl) {
            while(ctrl.Parent != null) {
                ctrl = ctrl.Parent;
            }

            return ctrl;
        }

        /// <summary>
        /// Conditional("DEBUG") removes calls to this method from builds where DEBUG is not
        /// defined.
        /// </summary>
        [Conditional("DEBUG")]
        private static void CreateAndShowWindowMapForm(Control parentControl) {
            if(parentControl is ParentControl) {
                WindowMapForm mapForm = ((ParentControl)parentControl).WindowMapForm;
                if(mapForm == null) {
                    mapForm = new WindowMapForm(parentControl);
                    ((ParentControl)parentControl).WindowMapForm = mapForm;
                    mapForm.Show();
                }
            }
        }

        [Conditional("DEBUG")]
        private static void SelectNodeOnWindowMapForm(Control parentControl, IWin32Window field) {
            if(parentControl is ParentControl) {
                WindowMapForm mapForm = ((ParentControl)parentControl).WindowMapForm;
                if(mapForm != null) {
                    int hWnd = field.Handle.ToInt32();
                    // Finds the map node by the window handle written as eight lowercase hex
                    // digits.
                    mapForm.SelectNodeByHandle(hWnd.ToString("x8"));
                }
            }
        }

        private static bool ShouldBeHandledByPreFilterMessage(ref Message m) {
            return (m.Msg == (int)WM.KEYDOWN || m.Msg == (int)WM.KEYUP || 
                m.Msg == (int)WM.CHAR || m.Msg == (int)WM.LBUTTONDOWN || 
                m.Msg == (int)WM.RBUTTONUP);
        }

        static bool ControlsHandleNavigation(Control container) {
            ParentControl pc = container as ParentControl;
            if (pc != null) {
                if (pc.LetControlsHandleNavigation)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Moves focus for a Tab press and returns true when the message should be consumed. When
        /// there is no next field outside a panel, focus wraps to the form's first tab stop, but
        /// the method still returns false.
        /// </summary>
        private bool ProcessTabKey(Control parentControl, Control form, Control fld, ref Message m) {
            // FilterKeyDownMsg has already rejected Ctrl and Alt, so anything other than Shift
            // alone means a forward move.
            bool bForward = (Control.ModifierKeys != Keys.Shift);

            if (bForward) {    
                // Moving forward first steps into the field's own tab-stop children, if it has
                // any.
                Control tabStopChild = UIHelpers.FindTabStopChild(fld, true);
                if (tabStopChild != null) {
                    tabStopChild.Focus();
                    return true;
                }
            }

            Control next = UIHelpers.FindNextTabFieldOnForm(form, fld, bForward);
            if (next == null) {
                if (_isRunningInPanel) {
                    ((IHostMessageFilter)parentControl).PostWMTabOutNotify(ref m);
                    return true;
                }
                else {
                    next = UIHelpers.FindTabStopChild(form, bForward);
                    if (next != null)
                        next.Focus();
                }
            }
            else {
                if (!bForward) {
                    // Moving backward descends repeatedly into the last tab-stop child, so focus
                    // lands on the deepest control rather than on a container.
                    for (Control childControl = UIHelpers.FindTabStopChild(next, false); childControl != null; childControl = UIHelpers.FindTabStopChild(childControl, false)) {
                        next = childControl;
                    }
                }
                
                next.Focus();
                return true;
            }

            return false;
        }

        private bool FilterKeyDownMsg(Control container, Control fld, ref Message m) {
            if (m.WParam.ToInt64() != 9) //WM_KEYDOWN and VK_TAB
                return false;

            Keys modifierKeys = Control.ModifierKeys;

            if (ControlsHandleNavigation(container))
                return false;
            if ((modifierKeys != Keys.None) && (modifierKeys != Keys.Shift)) //Ctrl or Alt is being pressed
                return false;
            if (fld.Focused == false) //this field doesn't have focus, irrelevant
                return false;

            // The hosted form is taken to be the container's first child control.
            Control form = container.Controls[0];
            if (form == null)
                return false;

            return ProcessTabKey(container, form, fld, ref m);
        }

        /// <summary>
        /// Each of the five handled messages is posted to the container. Only a Tab WM_KEYDOWN can
        /// come back true, which stops normal dispatch.
        /// </summary>
        bool FilterMessageByType(IHostMessageFilter container, Control fld, ref Message m) {
            bool processed = false;
            switch (m.Msg) {
                case (int)WM.KEYDOWN:
                    container.PostWMKeyDownNotify(ref m);
                    processed = FilterKeyDownMsg(container as Control, fld, ref m);
                    break;
                case (int)WM.KEYUP:
                    container.PostWMKeyUpNotify(ref m);
                    break;
                case (int)WM.CHAR:
                    container.PostWmCharNotify(ref m);
                    break;
                case (int)WM.LBUTTONDOWN:
                    container.PostWmLButtonDownNotify(ref m);
                    break;
                case (int)WM.RBUTTONUP:
                    container.PostWmRButtonUpNotify(ref m);
                    break;
            }
            return processed;
        }

        public bool PreFilterMessage(ref Message m) {
            // WM_MOUSEMOVE and WM_PAINT are very frequent, so they are dropped before any other
            // check.
            if (m.Msg == 0x200 /*WM_MOUSEMOVE*/ || m.Msg == (int)WM.PAINT)
                return false;

            if (_isRunningInPanel == false)
                return false; //performance optimization: no parent to talk to if the application is not running in panel

            if (ShouldBeHandledByPreFilterMessage(ref m) == false)
                return false;

            Control field = Control.FromHandle(m.HWnd);
            if (field == null)
                return false;

            // The notifications go to the outermost ancestor, and only when that ancestor
            // implements IHostMessageFilter.
            Control topWindow = FindTopParent(field);
            IHostMessageFilter container = topWindow as IHostMessageFilter;
            if (container == null)
                return false;

            return FilterMessageByType(container, field, ref m);
        }
    }
}
