using System.Drawing;
using System.Windows.Forms;

namespace PrideMex.Util.UI.Controls
{
    /// <summary>
    /// The window that holds an application whose main control is not a form, sized to the
    /// control.
    /// </summary>
    public class TopLevelForm : Form
    {
        public TopLevelForm(Control control)
        {
            SetContainingControl(control);
        }

        public Control ContainingControl { get; private set; }

        public void SetContainingControl(Control control)
        {
            if (ContainingControl != null)
            {
                Controls.Remove(ContainingControl);
            }
            ContainingControl = control;
            if (control != null)
            {
                ClientSize = new Size(control.Width, control.Height);
                control.Dock = DockStyle.Fill;
                Controls.Add(control);
            }
        }
    }
}
