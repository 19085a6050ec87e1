/*
 * A user control that shows a crash message: a header, a data-loss warning, and texts explaining
 * Quit and Continue. The constructor builds the designer layout and decides whether a Details
 * button showing the exception text appears. It also hides the Quit/Continue texts when the
 * control is embedded in a panel. The Load handler then fills in every text, substituting the
 * application title into the header. The string properties ignore null assignments, so a label
 * never loses its text that way.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using PrideMex.Util;
using System.Security.Permissions;

namespace PrideMex.Hosting
{
    public class ErrorControl : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblHeader;
        private System.Windows.Forms.Label lblWarning;
        private System.Windows.Forms.PictureBox picBLPLogo;
        private System.Windows.Forms.Label lblQuitDescription;
        private System.Windows.Forms.Label lblContinueDescription;
        private System.Windows.Forms.Button btnDetails;

        private System.ComponentModel.Container components = null;

        public string Title
        {
            get { return Text; }
            set { if ( value != null ) Text = value; }
        }

        public string Header
        {
            get { return lblHeader.Text; }
            set { if ( value != null ) lblHeader.Text = value; }
        }

        public string Warning
        {
            get { return lblWarning.Text; }
            set { if ( value != null ) lblWarning.Text = value; }
        }

        public string QuitDescription
        {
            get { return lblQuitDescription.Text; }
            set { if ( value != null ) lblQuitDescription.Text = value; }
        }

        public string ContinueDescription
        {
            get { return lblContinueDescription.Text; }
            set { if ( value != null ) lblContinueDescription.Text = value; }
        }

        private string _applicationTitle = "";
        private string _exceptionText = "";

        public ErrorControl( string appTitle, bool inPanel, Exception exception )
        {
            InitializeComponent();
            try
            {
                // Details and the exception text are offered only when the configured user's firm
                // id is 9001. An exception while reading the configuration is logged, and the
                // control is still built with Details hidden.
                if (ConfigSettings.Instance.UserTerminal.User.FirmId == 9001)
                {
                    btnDetails.Visible = true;

                    if (exception != null)
                    {
                        // ToString captures the type, message, stack trace and any inner
                        // exceptions for the Details box.
                        _exceptionText = exception.ToString();
                    }
                }
            }
            catch( Exception ex )
            {
                Logger.LogException( ex );
            }

            _applicationTitle = appTitle;
            // Embedded use hides the explanations of Quit and Continue, buttons that this control
            // itself does not contain.
            if ( inPanel )
            {
                lblQuitDescription.Visible = false;
                lblContinueDescription.Visible = false;
            }
        }

        private void ErrorControl_Load( object sender, System.EventArgs e )
        {
            Title = ("Talrotro");
            // The {0} placeholder is formatted just below. For example, a title of Charts yields
            // "Charts has encountered a problem…", while a null or empty title yields "Application
            // has encountered…".
            Header = ("{0} has encountered a problem and needs to close.  We are sorry for the inconvenience.");
            if ( _applicationTitle != null && _applicationTitle.Length > 0 )
            {
                Header = String.Format( Header, _applicationTitle );
            }
            else
            {
                Header = String.Format( Header, "Application" );
            }
            Warning = ("If you were in the middle of something, the information you were working on might be lost.");

            QuitDescription = ("Choosing 'Quit' will close the application.");

            ContinueDescription = ("Choosing 'Continue' will allow the application to run, but further errors may occur.");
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ErrorControl));
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblHeader = new System.Windows.Forms.Label();
            this.picBLPLogo = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lblWarning = new System.Windows.Forms.Label();
            this.lblQuitDescription = new System.Windows.Forms.Label();
            this.lblContinueDescription = new System.Windows.Forms.Label();
            this.btnDetails = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                                                  | AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.lblHeader);
            this.panel1.Controls.Add(this.picBLPLogo);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(496, 112);
            this.panel1.TabIndex = 3;
            // 
            // lblHeader
            // 
            this.lblHeader.AccessibleName = "Hare";
            this.lblHeader.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                                                      | AnchorStyles.Right)));
            this.lblHeader.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblHeader.Location = new System.Drawing.Point(19, 16);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new System.Drawing.Size(400, 88);
            this.lblHeader.TabIndex = 1;
            this.lblHeader.Text = "{0} has encountered a problem and needs to close.  We are sorry for the inconvenie" +
                                 "nce.";
            this.lblHeader.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // picBLPLogo
            // 
            this.picBLPLogo.Anchor = ((AnchorStyles.Top | AnchorStyles.Right));
            this.picBLPLogo.Cursor = System.Windows.Forms.Cursors.Default;
            this.picBLPLogo.Image = ((System.Drawing.Image)(resources.GetObject("picBLPLogo.Image")));
            this.picBLPLogo.Location = new System.Drawing.Point(429, 18);
            this.picBLPLogo.Name = "picBLPLogo";
            this.picBLPLogo.Size = new System.Drawing.Size(56, 46);
            this.picBLPLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picBLPLogo.TabIndex = 0;
            this.picBLPLogo.TabStop = false;
            // 
            // label1
            // 
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label1.Location = new System.Drawing.Point(0, 74);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(499, 1);
            this.label1.TabIndex = 1;
            // 
            // lblWarning
            // 
            this.lblWarning.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                                                       | AnchorStyles.Right)));
            this.lblWarning.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblWarning.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblWarning.Location = new System.Drawing.Point(19, 128);
            this.lblWarning.Name = "lblWarning";
            this.lblWarning.Size = new System.Drawing.Size(458, 40);
            this.lblWarning.TabIndex = 5;
            this.lblWarning.Text = "If you were in the middle of something, the information you were working on might" +
                                   " be lost.";
            this.lblWarning.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblQuitDescription
            // 
            this.lblQuitDescription.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                                                              | AnchorStyles.Right)));
            this.lblQuitDescription.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblQuitDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblQuitDescription.Location = new System.Drawing.Point(19, 168);
            this.lblQuitDescription.Name = "lblQuitDescription";
            this.lblQuitDescription.Size = new System.Drawing.Size(458, 32);
            this.lblQuitDescription.TabIndex = 6;
            this.lblQuitDescription.Text = "Choosing \'Quit\' will close the application. ";
            this.lblQuitDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblContinueDescription
            // 
            this.lblContinueDescription.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                                                                  | AnchorStyles.Right)));
            this.lblContinueDescription.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblContinueDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblContinueDescription.Location = new System.Drawing.Point(19, 200);
            this.lblContinueDescription.Name = "lblContinueDescription";
            this.lblContinueDescription.Size = new System.Drawing.Size(458, 32);
            this.lblContinueDescription.TabIndex = 7;
            this.lblContinueDescription.Text = "Choosing \'Continue\' will allow the application to run, but further errors may occ" +
                                               "ur.";
            this.lblContinueDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnDetails
            // 
            this.btnDetails.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnDetails.Location = new System.Drawing.Point(19, 240);
            this.btnDetails.Name = "btnDetails";
            this.btnDetails.Size = new System.Drawing.Size(75, 24);
            this.btnDetails.TabIndex = 8;
            this.btnDetails.Text = "&Details...";
            this.btnDetails.Visible = false;
            this.btnDetails.Click += new System.EventHandler(this.btnDetails_Click);
            // 
            // ErrorControl
            // 
            this.Controls.Add(this.btnDetails);
            this.Controls.Add(this.lblContinueDescription);
            this.Controls.Add(this.lblQuitDescription);
            this.Controls.Add(this.lblWarning);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Name = "ErrorControl";
            this.Size = new System.Drawing.Size(499, 272);
            this.Load += new System.EventHandler(this.ErrorControl_Load);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
        private void btnDetails_Click(object sender, EventArgs e)
        {
            // Shows the text captured in the constructor, which stays empty when no exception was
            // passed.
            MessageBox.Show(_exceptionText, "Exception Details", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

    }
}
