/*
 * Collects a new protection password, typed twice as digits, and a protection level from a
 * two-item list. Keystrokes in both text boxes pass through a shared KeyDown/KeyPress filter built
 * on ProtectionTools. Each text change trims the box to four characters and calls
 * CheckPasswordValidity, which alone decides whether OK is enabled. When OK is pressed,
 * ValidateDialog writes the outcome into the Result array and sets isPasswordValid. CloseDialogBox
 * reads that flag before letting the base class close. BuildLayout, SetUserData and the Enter
 * handler all leave OK disabled until the fields are filled and rechecked.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using ATV71Protection.Properties;

using GUILibraryInterfaces.Common.PropertyModel;

#endregion

namespace ATV71Protection
{
    /// <summary>  
    /// Dialog box for the password creation.  
    /// </summary>  
    public class ProtectionCreatePasswordDlg : DeferredDialogBox
    {
        #region Constants

        /// <summary>
        /// Values written into slot 0 of the Result array, by ValidateDialog on OK and by
        /// CloseDialogBox when creation is cancelled.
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
        /// Constant for the identifier of ProtectionCreatePasswordDlg
        /// </summary>
        public const string cProtectionCreatePasswordDlg = "ProtectionCreatePasswordId";

        /// <summary>
        /// Constant to define irrelevant value in the password field
        /// </summary>
        public const int _FORBIDDEN_VALUE_0 = 0;

        /// <summary>
        /// Constant to define irrelevant value in the password field
        /// </summary>
        public const int _FORBIDDEN_VALUE_1 = 1;

        /// <summary>
        /// Constant for the identifier used to retrieve the function manager passed as a shared resource.    
        /// </summary>    
        private const string cFunctionManagerBrickPath = "ATV71#FunctionModule#FunctionModule.DD.UserFunctions";

        #endregion
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        #region WinForm GUI

        private Label lblPassword;
        private Label lblProtectionLevel;
        /// <summary>
        /// Masked entry box; shares its key handlers with tbConfirmPassword, so both boxes accept
        /// the same keys.
        /// </summary>
        private TextBox tbPassword;
        private ComboBox cbProtectionLevel;
        private Label lblProtectionCreation;
        private Label lblConfirmCreation;
        private TextBox tbConfirmPassword;
        private Label ProtectionExplanationLabel;
        #endregion

        #region Private Members
        
        // inhibit OK Button when password in creation process is invalid
        private bool isPasswordValid;
        /// <summary>
        /// Set by tbPassword_KeyDown and read by the KeyPress that follows it; it carries the
        /// KeyDown verdict into the KeyPress decision.
        /// </summary>
        private bool numberKeyPressed;

        #endregion

        #region Constructor

        /// <summary>
        /// Default Constructor.
        /// </summary>
        public ProtectionCreatePasswordDlg()
        {
            // Must run first, because the lines below use controls and CommandBar state that need
            // the designer layout in place.
            InitializeComponent();

            Dock = DockStyle.Fill;

            CommandBar.buttonHelp.Click += buttonHelp_Click;

            // Replaces the fixed Title set in InitializeComponent with the localized resource
            // text.
            Title = ProtectionResources.PROTECTION_TITLE_CREATE_PASSWORD;                                       
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Set item data.
        /// </summary>
        /// <remarks>Do not use this method for init.</remarks>
        /// <param name="userData">User datas.</param>
        /// <seealso cref="DeferredDialogBox.CloseDialogBox"/>
        public override void SetUserData(params object[] userData)
        {
            base.SetUserData(userData);

            Cursor = Cursors.Default;

            // If modalParam exists, its value is updated.
            if (userData != null)
            {
                // The ModalParam is taken only from the third argument; shorter arrays or other
                // types leave modalParam unchanged.
                if (userData.Length > 2 && userData[2] is ModalParam)
                {
                    modalParam = (ModalParam)userData[2];
                }
            }

            // Clearing fires TextChanged on both boxes, so CheckPasswordValidity runs again and
            // disables OK for the empty fields.
            tbPassword.Clear();
            tbConfirmPassword.Clear();
        }

        /// <summary>
        /// Change the ui culture of the dialog.
        /// </summary>
        /// <param name="newCulture">The new ui culture.</param>
        override public void ChangeUICulture(CultureInfo newCulture)
        {
            // Only forwards to the base class; nothing in this dialog is re-localized here.
            base.ChangeUICulture(newCulture);
        }

        #endregion

        #region Methods overridden

        /// <summary>  
        /// Called when the OK button is pressed.   
        /// Checks errors and provides error feedback.  
        /// </summary>  
        /// <returns>TRUE if the configurationDlg can be closed; otherwise, FALSE.</returns>  
        protected override bool ValidateDialog()
        {
            // return result and password in a tuple
            ((object[])Result)[0] = ModalResult.mrOk;
            ((object[])Result)[1] = tbPassword.Text;
            ((object[])Result)[2] = (cbProtectionLevel.SelectedIndex + 1).ToString();
            // CloseDialogBox reads this flag afterwards. Setting it here lets the close go ahead
            // for an OK press. Slot 2 holds the level as one-based text, so index 0 becomes "1"
            // and index 1 becomes "2".
            isPasswordValid = true;
            return true;
        }

        /// <summary>
        /// Create the user control layout.
        /// </summary>
        public override void BuildLayout(string context)
        {
            base.BuildLayout(context);
            // Index 0 is selected so that ValidateDialog never computes a level from SelectedIndex
            // -1.
            cbProtectionLevel.SelectedIndex = 0;
            //Disable the OK button while required fields are not validated
            CommandBar.buttonOK.Enabled = false;
            // Set focus and selection in the password field
            tbPassword.Select();
        }

        #endregion

        #region Windows Forms DesignerView

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit dispose, not from the finalizer
            // path.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initialize the layout composite.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ProtectionCreatePasswordDlg));
            lblPassword = new System.Windows.Forms.Label();
            lblProtectionLevel = new System.Windows.Forms.Label();
            this.tbPassword = new System.Windows.Forms.TextBox();
            this.cbProtectionLevel = new System.Windows.Forms.ComboBox();
            this.lblProtectionCreation = new System.Windows.Forms.Label();
            this.lblConfirmCreation = new System.Windows.Forms.Label();
            this.tbConfirmPassword = new System.Windows.Forms.TextBox();
            this.ProtectionExplanationLabel = new System.Windows.Forms.Label();
            SuspendLayout();
            // 
            // lblPassword
            // 
            resources.ApplyResources(this.lblPassword, "lblPassword");
            this.lblPassword.Name = "lblPassword";
            // 
            // lblProtectionLevel
            // 
            resources.ApplyResources(this.lblProtectionLevel, "lblProtectionLevel");
            this.lblProtectionLevel.Name = "lblProtectionLevel";
            // 
            // tbPassword
            // 
            resources.ApplyResources(this.tbPassword, "tbPassword");
            this.tbPassword.Name = "tbPassword";
            this.tbPassword.UseSystemPasswordChar = true;
            this.tbPassword.TextChanged += new System.EventHandler(this.tbPassword_TextChanged);
            this.tbPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbPassword_KeyDown);
            this.tbPassword.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbPassword_KeyPress);
            // 
            // cbProtectionLevel
            // 
            this.cbProtectionLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbProtectionLevel.FormattingEnabled = true;
            this.cbProtectionLevel.Items.AddRange(new object[] {
            resources.GetString("cbProtectionLevel.Items"),
            resources.GetString("cbProtectionLevel.Items1")});
            resources.ApplyResources(this.cbProtectionLevel, "cbProtectionLevel");
            this.cbProtectionLevel.Name = "cbProtectionLevel";
            // 
            // lblProtectionCreation
            // 
            resources.ApplyResources(this.lblProtectionCreation, "lblProtectionCreation");
            this.lblProtectionCreation.Name = "lblProtectionCreation";
            // 
            // lblConfirmCreation
            // 
            resources.ApplyResources(this.lblConfirmCreation, "lblConfirmCreation");
            this.lblConfirmCreation.Name = "lblConfirmCreation";
            // 
            // tbConfirmPassword
            // 
            resources.ApplyResources(this.tbConfirmPassword, "tbConfirmPassword");
            this.tbConfirmPassword.Name = "tbConfirmPassword";
            this.tbConfirmPassword.UseSystemPasswordChar = true;
            this.tbConfirmPassword.TextChanged += new System.EventHandler(this.tbConfirmPassword_TextChanged);
            this.tbConfirmPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbPassword_KeyDown);
            this.tbConfirmPassword.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbPassword_KeyPress);
            // 
            // ProtectionExplanationLabel
            // 
            resources.ApplyResources(this.ProtectionExplanationLabel, "ProtectionExplanationLabel");
            this.ProtectionExplanationLabel.Name = "ProtectionExplanationLabel";
            // 
            // ProtectionCreatePasswordDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ProtectionExplanationLabel);
            this.Controls.Add(this.tbConfirmPassword);
            this.Controls.Add(this.lblConfirmCreation);
            this.Controls.Add(this.lblProtectionCreation);
            this.Controls.Add(this.cbProtectionLevel);
            this.Controls.Add(this.tbPassword);
            this.Controls.Add(this.lblProtectionLevel);
            this.Controls.Add(this.lblPassword);
            this.Name = "ProtectionCreatePasswordDlg";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.Equals;
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.Equals;
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.Equals;
            this.Title = "Protection : Create password";
            this.Enter += new System.EventHandler(this.ProtectionCreatePasswordDlg_Enter);
            this.Controls.SetChildIndex(this.lblPassword, 0);
            this.Controls.SetChildIndex(this.lblProtectionLevel, 0);
            this.Controls.SetChildIndex(this.tbPassword, 0);
            this.Controls.SetChildIndex(this.cbProtectionLevel, 0);
            this.Controls.SetChildIndex(this.lblProtectionCreation, 0);
            this.Controls.SetChildIndex(this.lblConfirmCreation, 0);
            this.Controls.SetChildIndex(this.tbConfirmPassword, 0);
            this.Controls.SetChildIndex(this.ProtectionExplanationLabel, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Virtual methods

        /// <summary>  
        /// Closes the configuration dialog box.  
        /// </summary>  
        protected override void CloseDialogBox()
        {
            // Slot 0 is expected to hold a value that unboxes as DialogBoxResult; Result must be
            // an object array of at least three items.
            DialogBoxResult result = (DialogBoxResult)((object[])Result)[0];

            ATV71ProtectionCreationOption currentOption = new ATV71ProtectionCreationOption();
            // Go on closing the dialog if valid password and user pressed button OK                        
            // Close the dialog if password is valid or
            // if user pressed another button e.g. Cancel, Close, Help
            if (isPasswordValid || result != DialogBoxResult.YesOrOK)
            {
                // Reached when OK came after ValidateDialog set isPasswordValid, or when any other
                // button closed the dialog.
                base.CloseDialogBox();
                return;
            }

            // otherwise cancel password creation
            ((object[])Result)[0] = ModalResult.mrCancel;
        }

        #endregion

        #region Private methods

   
        /// <summary>  
        /// Shows help when the help button is pressed.  
        /// </summary>  
        /// <param name="sender">The help button object</param>  
        /// <param name="e">Event information</param>  
        private void buttonHelp_Click(object sender, EventArgs e)
        {
            // The help topic is the text of this control's Tag.
            ShowHelp(Tag.ToString());
        }

        /// <summary>
        /// Check password validity :
        ///       - identical in both fields
        ///       - includes only number from 0 to 9
        ///       - not included in range [0,1]
        /// </summary>
        protected void CheckPasswordValidity()
        {
            // TryParse sets its output to 0 when parsing fails, so empty or non-numeric text
            // counts as the forbidden value 0. The two boxes are compared as parsed numbers, not
            // as strings. Example: "25" in both gives 25 == 25, length 2, neither 0 nor 1, so OK
            // is enabled. "01" parses to 1 and is refused. An empty confirm box parses to 0 and
            // never matches a valid password.
            ushort pwd = _FORBIDDEN_VALUE_0;
            ushort confirmPwd = _FORBIDDEN_VALUE_0;
            ushort.TryParse(tbPassword.Text, out pwd);
            ushort.TryParse(tbConfirmPassword.Text, out confirmPwd);

            // refuse 0 or 1 value in password
            // only number from 0 to 9
            // 1 to 4 characters
            CommandBar.buttonOK.Enabled = (tbPassword.Text.Length > 0) &&        // At least 1 character
                                          (tbPassword.Text.Length <= 4) &&       // At most 4 characters
                                          (pwd != _FORBIDDEN_VALUE_0) &&         // Refuse 0 as password                                   
                                          (pwd != _FORBIDDEN_VALUE_1) &&         // Refuse 1 as password                                   
                                          (pwd == confirmPwd);                   // Identical in both fields
        }
        #endregion

		private void ProtectionCreatePasswordDlg_Enter(object sender, EventArgs e)
		{
			// OK is disabled each time the dialog gains focus, so a later text change must enable
			// it again.
			CommandBar.buttonOK.Enabled = false;
		}
        
        private void tbPassword_TextChanged(object sender, EventArgs e)
        {
            // The check runs before trimming. Assigning the trimmed Text raises TextChanged again,
            // which repeats the check on the four-character value.
            CheckPasswordValidity();
            if (tbPassword.Text.Length > 4)
            {
                tbPassword.Text = tbPassword.Text.Substring(0,4);
            }
        }
        
		private void tbPassword_KeyDown(object sender, KeyEventArgs eventArguments)
        {
            // Records whether the key is accepted, per ProtectionTools; the character itself is
            // only known in KeyPress.
            numberKeyPressed = ProtectionTools._KeyDownIsValid(eventArguments);
        }
		
        private void tbPassword_KeyPress(object sender, KeyPressEventArgs eventArguments)
        {
            bool keyIsValid = numberKeyPressed;
            if (keyIsValid)
            {
                // The character check runs only when KeyDown already accepted the key.
                keyIsValid = ProtectionTools._KeyPressIsValid(eventArguments);
            }
            
            if (!keyIsValid)
            {
                // Marking the event handled keeps the character out of the text box.
                eventArguments.Handled = true;
            }
        }
        
        private void tbConfirmPassword_TextChanged(object sender, EventArgs e)
        {
            // Mirrors tbPassword_TextChanged. Editing either box re-evaluates the pair, so a
            // change to the confirmation can enable or disable OK.
            CheckPasswordValidity();
             if (tbConfirmPassword.Text.Length > 4)
            {
                tbConfirmPassword.Text = tbConfirmPassword.Text.Substring(0, 4);
            }
        }
    }
}
