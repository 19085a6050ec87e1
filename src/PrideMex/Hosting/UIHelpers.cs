using System.Windows.Forms;

namespace PrideMex.Hosting
{
    /// <summary>Finds where the tab key moves the focus inside a hosted application.</summary>
    internal static class UIHelpers
    {
        /// <summary>
        /// The first (or, going back, the last) child of the control that can take the focus, or
        /// null when none can.
        /// </summary>
        public static Control FindTabStopChild(Control control, bool forward)
        {
            Control child = control.GetNextControl(null, forward);
            while (child != null && child.Parent == control)
            {
                if (CanTakeFocus(child))
                {
                    return child;
                }
                child = control.GetNextControl(child, forward);
            }
            return null;
        }

        /// <summary>
        /// The field after (or before) the given one on the form, in tab order, or null when it is
        /// the last (or first).
        /// </summary>
        public static Control FindNextTabFieldOnForm(Control form, Control field, bool forward)
        {
            for (Control next = form.GetNextControl(field, forward); next != null; next = form.GetNextControl(next, forward))
            {
                if (CanTakeFocus(next))
                {
                    return next;
                }
            }
            return null;
        }

        private static bool CanTakeFocus(Control control)
        {
            return control.TabStop && control.CanSelect;
        }
    }
}
