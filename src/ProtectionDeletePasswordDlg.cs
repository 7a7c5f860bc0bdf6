#region Using Directives

using System;
using System.ComponentModel;
using System.Windows.Forms;

using ATV71Protection.Properties;

#endregion

namespace ATV71Protection
{
    /// <summary>
    /// Dialog box asking for the drive's code to delete its password.
    /// </summary>
    public class ProtectionDeletePasswordDlg : DeferredDialogBox
    {
        #region Constants

        /// <summary>
        /// Values written into slot 0 of the Result array.
        /// </summary>
        public enum ModalResult
        {
            /// <summary>
            /// Dialog was cancel.
            /// </summary>
            mrCancel = 0,

            /// <summary>
            /// Dialog was closed without error.
            /// </summary>
            mrOk = 1,

            /// <summary>
            /// Dialog was closed with error.
            /// </summary>
            mrError = 2,

            /// <summary>
            /// None modal result.
            /// </summary>
            mrNone = 3
        }

        /// <summary>
        /// User data error value for a drive that did not answer
        /// </summary>
        private const int _COMMUNICATION_ERROR = 1;

        #endregion

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        #region WinForm GUI

        private Label lblPassword;
        private TextBox tbPassword;
        private Label lblError;

        #endregion

        #region Private Members

        /// <summary>
        /// Set by tbPassword_KeyDown and read by the KeyPress that follows it.
        /// </summary>
        private bool numberKeyPressed;

        #endregion

        #region Constructor

        /// <summary>
        /// Default Constructor.
        /// </summary>
        public ProtectionDeletePasswordDlg()
        {
            InitializeComponent();

            Dock = DockStyle.Fill;

            Title = ProtectionResources.PROTECTION_TITLE_DELETE_PASSWORD;
            lblError.Text = ProtectionResources.PROTECTION_COMMUNICATION_ERROR;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Set item data: { error, code, ModalParam }.
        /// </summary>
        /// <param name="userData">User datas.</param>
        public override void SetUserData(params object[] userData)
        {
            base.SetUserData(userData);

            lblError.Visible = (int)userData[0] == _COMMUNICATION_ERROR;
            tbPassword.Text = (string)userData[1];
            modalParam = userData[2] as ModalParam;
        }

        #endregion

        #region Methods overridden

        /// <summary>  
        /// Called when the OK button is pressed: { mrOk, code } in Result.
        /// </summary>  
        protected override bool ValidateDialog()
        {
            ((object[])Result)[0] = ModalResult.mrOk;
            ((object[])Result)[1] = tbPassword.Text;
            return true;
        }

        /// <summary>
        /// Create the user control layout.
        /// </summary>
        public override void BuildLayout(string context)
        {
            base.BuildLayout(context);
            CommandBar.buttonOK.Enabled = false;
            tbPassword.Select();
        }

        /// <summary>
        /// Shows help when the help button is pressed.
        /// </summary>
        protected override void HelpDialog()
        {
            ShowHelp(Tag.ToString());
        }

        #endregion

        #region Windows Forms DesignerView

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initialize the layout composite.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ProtectionDeletePasswordDlg));
            this.lblPassword = new System.Windows.Forms.Label();
            this.tbPassword = new System.Windows.Forms.TextBox();
            this.lblError = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblPassword
            // 
            resources.ApplyResources(this.lblPassword, "lblPassword");
            this.lblPassword.Name = "lblPassword";
            // 
            // tbPassword
            // 
            resources.ApplyResources(this.tbPassword, "tbPassword");
            this.tbPassword.MaxLength = 4;
            this.tbPassword.Name = "tbPassword";
            this.tbPassword.UseSystemPasswordChar = true;
            this.tbPassword.TextChanged += new System.EventHandler(this.tbPassword_TextChanged);
            this.tbPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbPassword_KeyDown);
            this.tbPassword.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbPassword_KeyPress);
            // 
            // lblError
            // 
            resources.ApplyResources(this.lblError, "lblError");
            this.lblError.ForeColor = System.Drawing.Color.Red;
            this.lblError.Name = "lblError";
            // 
            // ProtectionDeletePasswordDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblError);
            this.Controls.Add(this.tbPassword);
            this.Controls.Add(this.lblPassword);
            this.Name = "ProtectionDeletePasswordDlg";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Private methods

        private void tbPassword_TextChanged(object sender, EventArgs e)
        {
            // 1 to 4 digits: the box takes at most 4 characters
            CommandBar.buttonOK.Enabled = tbPassword.Text.Length > 0;
        }

        private void tbPassword_KeyDown(object sender, KeyEventArgs eventArguments)
        {
            numberKeyPressed = ProtectionTools._KeyDownIsValid(eventArguments);
        }

        private void tbPassword_KeyPress(object sender, KeyPressEventArgs eventArguments)
        {
            // Marking the event handled keeps the character out of the text box.
            eventArguments.Handled = !(numberKeyPressed && ProtectionTools._KeyPressIsValid(eventArguments));
        }

        #endregion
    }
}
