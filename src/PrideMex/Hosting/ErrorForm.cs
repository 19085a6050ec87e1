/*
 * A fixed dialog that hosts ErrorControl with a Continue button and an optional Quit button. A
 * static flag lets only one instance display at a time: a form that loads while another is showing
 * closes itself at once. Only the instance that set the flag clears it on close. If a window
 * handle is stored in application state, the dialog stays topmost and disables that window while
 * shown, then re-enables it on close. On Quit it also ends the thread's message loop and posts
 * that window a custom message.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using PrideMex.Util;
using System.Threading;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;

namespace PrideMex.Hosting
{
    public class ErrorForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Custom window message posted to the stored window when the user chooses Quit.
        /// </summary>
        private const uint WM_BLACKBOX_RELOAD_DATA = 0xA710;

        private System.Windows.Forms.Button btnQuit;
        private System.Windows.Forms.Button btnContinue;
        private System.Windows.Forms.Panel panel1;

        private System.ComponentModel.Container components = null;

        private bool             _showQuit              = false;
        private ErrorControl     _errorControl          = null;
        private IntPtr           _hWndBlackBox          = IntPtr.Zero;

        /// <summary>
        /// Shared by all instances; it is true while some ErrorForm is on screen.
        /// </summary>
        private static bool      _fDisplayed            = false;
        /// <summary>
        /// Set only by the instance that actually displayed, so a form that closed itself during
        /// Load never clears another form's flag.
        /// </summary>
        private bool             _ownsDisplayed         = false;

        public ErrorForm( bool showQuit, string applicationTitle, Exception exception )
        {
            InitializeComponent();
            _showQuit = showQuit;
            _errorControl = new ErrorControl( applicationTitle, false, exception );
            if ( applicationTitle != null && applicationTitle.Length > 0 )
            {
                Text = applicationTitle;
            }
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.btnQuit = new System.Windows.Forms.Button();
            this.btnContinue = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // btnQuit
            // 
            this.btnQuit.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnQuit.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnQuit.Location = new System.Drawing.Point(376, 280);
            this.btnQuit.Name = "btnQuit";
            this.btnQuit.Size = new System.Drawing.Size(112, 32);
            this.btnQuit.TabIndex = 9;
            this.btnQuit.Text = "&Quit";
            this.btnQuit.Click += new System.EventHandler(this.btnQuit_Click);
            // 
            // btnContinue
            // 
            this.btnContinue.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnContinue.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnContinue.Location = new System.Drawing.Point(248, 280);
            this.btnContinue.Name = "btnContinue";
            this.btnContinue.Size = new System.Drawing.Size(112, 32);
            this.btnContinue.TabIndex = 8;
            this.btnContinue.Text = "&Continue";
            this.btnContinue.Click += new System.EventHandler(this.btnContinue_Click);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((AnchorStyles)(((((AnchorStyles.Top | AnchorStyles.Bottom)
                                                    | AnchorStyles.Left)
                                                   | AnchorStyles.Right))));
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(500, 272);
            this.panel1.TabIndex = 10;
            // 
            // ErrorForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.ClientSize = new System.Drawing.Size(498, 323);
            this.ControlBox = false;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnQuit);
            this.Controls.Add(this.btnContinue);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ErrorForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "ErrorForm";
            this.Load += new System.EventHandler(this.ErrorForm_Load);
            this.ResumeLayout(false);
        }
        #endregion

        public static IntPtr GetWintrvBlackBoxControlHandle()
        {
            object data = ApplicationState.GetData("wintrvBlackBoxControlHandle");
            // Returns IntPtr.Zero when nothing, or a value that is not an IntPtr, is stored under
            // the key.
            return (data is IntPtr) ? (IntPtr)data : IntPtr.Zero;

        }

        private void btnContinue_Click( object sender, System.EventArgs e )
        {
            _fDisplayed = false;
            DialogResult = DialogResult.OK;
            Close();
        }

        [SecuritySafeCritical]
        private void btnQuit_Click( object sender, System.EventArgs e )
        {
            _fDisplayed = false;
            // Abort tells the caller the user chose Quit, as opposed to OK for Continue.
            DialogResult = DialogResult.Abort;
            Close();

            // ExitThread ends this thread's message loop. The thread-exception handler is then
            // detached, so later exceptions on this thread no longer reach UnhandledExceptions.
            Application.ExitThread();
            Application.ThreadException -= new ThreadExceptionEventHandler(UnhandledExceptions.Application_ThreadException);

            if ( _hWndBlackBox != IntPtr.Zero )
            {
                // PostMessage is unmanaged code, so the permission is asserted for this call.
                new SecurityPermission(SecurityPermissionFlag.UnmanagedCode).Assert();
                Win32Import.PostMessage(new HandleRef(null, _hWndBlackBox), WM_BLACKBOX_RELOAD_DATA, IntPtr.Zero, IntPtr.Zero);
            }
        }

        private void ErrorForm_Load( object sender, EventArgs e )
        {
            // Another error form is already showing, so this one closes without displaying
            // anything.
            if ( _fDisplayed )
            {
                Close();
                return;
            }
            _fDisplayed = true;
            _ownsDisplayed = true;

            _errorControl.Dock = DockStyle.Fill;
            panel1.Controls.Add( _errorControl );

            if ( !_showQuit )
            {
                btnQuit.Visible = false;
            }

            btnContinue.Text = ("Continue");

            btnQuit.Text = ("Quit");

            _hWndBlackBox = GetWintrvBlackBoxControlHandle();
            if ( _hWndBlackBox != IntPtr.Zero )
            {
                // TopMost keeps the dialog above the disabled window, which takes no input until
                // OnClosed re-enables it.
                TopMost = true;
                Win32Import.EnableWindow( _hWndBlackBox, false );
            }
        }

        protected override void OnClosed( EventArgs e )
        {
            if ( _ownsDisplayed )
            {
                _fDisplayed = false;
            }
            if ( _hWndBlackBox != IntPtr.Zero )
            {
                Win32Import.EnableWindow( _hWndBlackBox, true );
            }
            base.OnClosed( e );
        }
    }
}
