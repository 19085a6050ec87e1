/*
 * Shows a tree of a root control's descendants for inspecting a window's layout. On Load it fills
 * a TreeView recursively, with one node per child control labelled with its handle, name, text and
 * tab settings, colored by state and given an icon from the shared ControlsImageList. It then
 * selects the node of the focused control, and SelectNodeByHandle can move that selection later.
 */
namespace PrideMex.Hosting
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.ComponentModel;

    internal class WindowMapForm : Form
    {
        private TreeView treeWindowMap;
        private Control parentControl;
        private Container components = null;

        internal WindowMapForm(Control parentControl)
        {
            InitializeComponent();

            this.parentControl = parentControl;
        }

        protected override void Dispose(bool disposing)
        {
            // Unlinks this form from a ParentControl root so that the parent no longer holds a
            // reference to a disposed form.
            if (parentControl != null && parentControl is ParentControl)
            {
                ((ParentControl)parentControl).WindowMapForm = null;
            }

            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.treeWindowMap = new System.Windows.Forms.TreeView();
            this.SuspendLayout();
            // 
            // treeWindowMap
            // 
            this.treeWindowMap.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeWindowMap.HideSelection = false;
            this.treeWindowMap.ImageIndex = -1;
            this.treeWindowMap.Location = new System.Drawing.Point(0, 0);
            this.treeWindowMap.Name = "treeWindowMap";
            this.treeWindowMap.SelectedImageIndex = -1;
            this.treeWindowMap.Size = new System.Drawing.Size(584, 373);
            this.treeWindowMap.TabIndex = 0;
            // 
            // WindowMapForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(584, 373);
            this.Controls.Add(this.treeWindowMap);
            this.Name = "WindowMapForm";
            this.Text = "WindowMapForm";
            this.Load += new System.EventHandler(this.WindowMapForm_Load);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Maps a control to an icon index by its short type name, so System.Windows.Forms.Button
        /// gives Button, and returns 0 while the image list is not set up.
        /// </summary>
        private int GetImageIndex(Control control)
        {
            if (!ControlsImageList.IsInitialized())
            {
                return 0;
            }

            string controlType = control.GetType().ToString();
            int lastIndex = controlType.LastIndexOf('.');
            controlType = controlType.Substring(lastIndex + 1);

            if (controlType.Length > 3 &&
                controlType.Substring(0, 3) == "Jaltetra")
            {
                controlType = controlType.Substring(3);
            }

            return ControlsImageList.GetImageIndex(controlType);
        }

        /// <summary>
        /// Adds one node per direct child, depth first. Each child's subtree is built into
        /// node.Nodes before the node is attached, and a control with no children adds nothing.
        /// </summary>
        private void PopulateChildren(TreeNodeCollection nodes, Control parent)
        {
            if (parent.HasChildren)
            {
                foreach (Control child in parent.Controls)
                {
                    // Reading Handle creates the window handle if it does not exist yet. The x8
                    // format pads the value, so 0x1A2B shows as 0x00001a2b.
                    int handle = child.Handle.ToInt32();
                    TreeNode node = new TreeNode(String.Format("0x{0:x8} {1}.Text=\"{2}\" TabStop:{3} TabIndex:{4}", handle, child.Name, child.Text, child.TabStop, child.TabIndex));

                    if (child.TabStop)
                    {
                        node.ForeColor = System.Drawing.Color.Green;
                    }
                    
                    // This check runs after the TabStop check so gray wins, and a hidden or
                    // disabled tab stop still shows gray.
                    if (!child.Visible || !child.Enabled)
                    {
                        node.ForeColor = System.Drawing.Color.Gray;
                    }

                    int imageIndex = GetImageIndex(child);

                    if (imageIndex != -1)
                    {
                        node.ImageIndex = imageIndex;
                        node.SelectedImageIndex = imageIndex;
                    }

                    if (child.HasChildren)
                    {
                        this.PopulateChildren(node.Nodes, child);
                    }

                    nodes.Add(node); 
                }
            }
        }

        private void WindowMapForm_Load(object sender, System.EventArgs e)
        {
            // IsInitialized is checked again after Init so the tree only gets an ImageList when
            // set-up left one ready.
            if (!ControlsImageList.IsInitialized())
            {
                ControlsImageList.Init(this.GetType().Assembly);
            }

            treeWindowMap.Nodes.Clear();

            if (ControlsImageList.IsInitialized())
            {
                treeWindowMap.ImageList = ControlsImageList.ImageList;
            }

            this.PopulateChildren(treeWindowMap.Nodes, parentControl);
            treeWindowMap.ExpandAll();

            // Only the first child is examined, and only when it is a ContainerControl with a
            // focused control. That control's handle is formatted as eight lowercase hex digits to
            // match the node labels.
            if (parentControl.Controls.Count > 0 && parentControl.Controls[0] is ContainerControl &&
                ((ContainerControl)parentControl.Controls[0]).ActiveControl != null)
            {
                int handle = ((ContainerControl)parentControl.Controls[0]).ActiveControl.Handle.ToInt32();
                string handleText = handle.ToString("x8");
                SelectNodeByHandle(handleText);
            }
        }

        /// <summary>
        /// Searches pre-order, testing each node before its subtree. The first node whose text
        /// contains the handle digits wins, and null comes back when none does.
        /// </summary>
        private TreeNode FindNodeToSelect(TreeNodeCollection nodes, string handle)
        {
            for (int i = 0; i < nodes.Count; ++i)
            {
                if (nodes[i].Text.IndexOf(handle) != -1)
                {
                    return nodes[i];
                }

                TreeNode result = null;

                if (nodes[i].Nodes != null)
                {
                    result = FindNodeToSelect(nodes[i].Nodes, handle);
                }
                
                if (result != null)
                {
                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// A miss passes null to SelectedNode, which clears the selection. HideSelection is false,
        /// so the highlight stays visible when the tree has no focus.
        /// </summary>
        internal void SelectNodeByHandle(string handle)
        {
            TreeNode node = FindNodeToSelect(treeWindowMap.Nodes, handle);
            treeWindowMap.SelectedNode = node;
        }
    }
}
