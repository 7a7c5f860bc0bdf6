/*
 * Provides the transfer-rights dialog. In it the user chooses whether loading from the device
 * needs a password, and whether storing to the device needs an unlocked device, needs a password,
 * or is never allowed. _ShowModal fills in default rights when none are given, opens the dialog
 * through the functions manager, and returns the rights it gets back marked mrOk, mrCancel or
 * mrError. BuildLayout maps the initial rights onto the radio buttons. ValidateDialog or
 * CancelOrCloseDialog then writes a new rights object into slot 0 of the Result array. Each radio
 * button has a RadioButtonAsCheckBoxManager that lets a click on an already checked button clear
 * it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using GUILibraryInterfaces.DialogBox;
using GUILibraryInterfaces.Common;
using GUILibraryInterfaces.Common.PropertyModel;
using DD.FM;
using DD.FM.Architecture;
using DD.SysDev.Device;
using ATV71Dtm.Drive.DeviceServices.Common.Tools;
using ArchitectureLayer.Application;
using ArchitectureLayer.Architecture;

namespace ATV71Protection 
{ 
    /// <summary> 
    /// ProtectionTransferRights window
    /// </summary> 
	public class ProtectionSetTransferRightsDlg : PSDialogBoxStandard
	{
        /// <summary>
        /// Slots of the Result array: the answer goes to slot 0, and the initial rights and the
        /// password flag are read from slots 1 and 2.
        /// </summary>
        private const int _DialogResultReturnedTransferRightsIndex = 0;
        private const int _DialogResultInitialTransferRightsIndex = 1;
        private const int _DialogResultInitialHasPasswordIndex = 2;
        private const int _DialogDataCount = 2;
        private const int _DialogDataTransferRightsIndex = 0;
        private const int _DialogDataHasPasswordIndex = 1;
        public const string _SetTransferRightsPanelId = "ProtectionSetTransferRightsDlg";

        private System.ComponentModel.IContainer components;
        private RadioButton rbStoreToDeviceUnlocked;
        private RadioButton rbStoreToDevicePassword;
        private RadioButton rbLoadFromDevicePassword;
        private RadioButton rbLoadFromdeviceNoPassword;
        private PictureBox pictureBox3;
        private PictureBox pictureBox1;
        private Label lbAlways;
        private Label lbPassword;
        private PictureBox pictureBox2;
        private Label label1;
        private PictureBox pictureBox4;
        private Label label2;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private PictureBox pictureBox5;
        private Label label3;
        private RadioButton rbStoreDeviceNever;

        /// <summary>
        /// One manager per radio button. Each is bound in the constructor, but it reacts to events
        /// only between BuildLayout and DestroyLayout.
        /// </summary>
        private RadioButtonAsCheckBoxManager StoreToDeviceUnlockedRadioButtonManager = new RadioButtonAsCheckBoxManager();
        private RadioButtonAsCheckBoxManager StoreToDeviceNeverRadioButtonManager = new RadioButtonAsCheckBoxManager();
        private RadioButtonAsCheckBoxManager StoreToDevicePasswordRadioButtonManager = new RadioButtonAsCheckBoxManager();
        private RadioButtonAsCheckBoxManager LoadFromDevicePasswordRadioButtonManager = new RadioButtonAsCheckBoxManager();
        private RadioButtonAsCheckBoxManager LoadFromDeviceNoPasswordRadioButtonManager = new RadioButtonAsCheckBoxManager();

        public ProtectionSetTransferRightsDlg()
        {
            InitializeComponent();
            this.StoreToDeviceUnlockedRadioButtonManager.SetRadioButton(this.rbStoreToDeviceUnlocked);
            this.StoreToDevicePasswordRadioButtonManager.SetRadioButton(this.rbStoreToDevicePassword);
            this.LoadFromDevicePasswordRadioButtonManager.SetRadioButton(this.rbLoadFromDevicePassword);
            this.LoadFromDeviceNoPasswordRadioButtonManager.SetRadioButton(this.rbLoadFromdeviceNoPassword);
            this.StoreToDeviceNeverRadioButtonManager.SetRadioButton(this.rbStoreDeviceNever);
        }

        public static ProtectionTransferRights _ShowModal(IKernel kernel, ProtectionTransferRights transferRights, bool hasPassword)
        {
            

            // With null rights, hasPassword picks the defaults. True asks for a password in both
            // directions and does not require an unlocked device for storing. False asks for no
            // password and requires an unlocked device.
            if (transferRights == null)
            {
                transferRights = new ProtectionTransferRights();
                if (hasPassword)
                {
                    transferRights.downloadNeedPassword = true;
                    transferRights.downloadNeedUnlocked = false;
                    transferRights.uploadNeedPassword = true;
                }
                else
                {
                    transferRights.downloadNeedPassword = false;
                    transferRights.downloadNeedUnlocked = true;
                    transferRights.uploadNeedPassword = false;
                }
            }

            // Preset so that the caller's rights come back marked as a cancel when no functions
            // manager is found, or when the dialog result has no ProtectionTransferRights in slot
            // 0.
            transferRights.modalResult = ModalResult.mrCancel;

            try 
            { 
                FunctionsManagerBrick functionsManagerBrick = FunctionsManagerTools._GetFunctionsManagerBrick(kernel);
                if (functionsManagerBrick != null)
                {
                    object[] result = functionsManagerBrick.DisplayComplexDialogBox(_SetTransferRightsPanelId, new object[]{transferRights, hasPassword });
                    if (result != null &&
                        result.Length > 0 &&
                        result[_DialogResultReturnedTransferRightsIndex] is ProtectionTransferRights)
                    {
                        transferRights = result[_DialogResultReturnedTransferRightsIndex] as ProtectionTransferRights;
                    }
                }
            }
            catch (Exception) 
            { 
                // Covers failures while finding the manager or showing the dialog. The rights
                // returned are the ones passed in or defaulted above, now marked mrError.
                transferRights.modalResult = ModalResult.mrError;
            }

            return transferRights; 
        } 
        /// <summary>
        /// Builds a fresh rights object from the buttons. If several store buttons are checked, the
        /// later test wins, so Never beats Password and Password beats Unlocked. If none is
        /// checked, the download fields keep the values a new ProtectionTransferRights starts with.
        /// </summary>
        protected override bool ValidateDialog()
        {
            ProtectionTransferRights resultTransferRights = new ProtectionTransferRights();

            // Loading rights
            resultTransferRights.uploadNeedPassword = this.rbLoadFromDevicePassword.Checked;
            // This assignment is the one that is kept, so with neither load button checked the
            // rights ask for a password.
            resultTransferRights.uploadNeedPassword = !this.rbLoadFromdeviceNoPassword.Checked;

            // Storing rights
            if (this.rbStoreToDeviceUnlocked.Checked)
            {
                // Unlocked maps to both flags true, Password to the password flag only, and Never
                // to both flags false. BuildLayout reads the same pairs back.
                resultTransferRights.downloadNeedPassword = true;
                resultTransferRights.downloadNeedUnlocked = true;
            }
            if (rbStoreToDevicePassword.Checked)
            {
                resultTransferRights.downloadNeedPassword = true;
                resultTransferRights.downloadNeedUnlocked = false;
            }
            if (rbStoreDeviceNever.Checked)
            {
                resultTransferRights.downloadNeedPassword = false;
                resultTransferRights.downloadNeedUnlocked = false;
            }

            // Final rights
            resultTransferRights.modalResult = ModalResult.mrOk;
            ((object[])Result)[_DialogResultReturnedTransferRightsIndex] = resultTransferRights;
            return true;
        }

        /// <summary>
        /// Discards the initial rights and stores a fresh object marked mrCancel, which _ShowModal
        /// then returns to its caller.
        /// </summary>
        protected override void CancelOrCloseDialog()
        {
            ProtectionTransferRights resultTransferRights = new ProtectionTransferRights();
            resultTransferRights.modalResult = ModalResult.mrCancel;
            ((object[])Result)[_DialogResultReturnedTransferRightsIndex] = resultTransferRights;
        }

        /// <summary>
        /// Calls the base first, then hooks the managers before the buttons are set. As a result,
        /// every button whose Checked value changes below raises CheckedChanged and gets
        /// mustBeChecked set, so its first click keeps it checked instead of toggling it.
        /// </summary>
        public override void BuildLayout(string context)
        {
            base.BuildLayout(context);

            this.StoreToDeviceUnlockedRadioButtonManager.StartManagement();
            this.StoreToDevicePasswordRadioButtonManager.StartManagement();
            this.LoadFromDevicePasswordRadioButtonManager.StartManagement();
            this.LoadFromDeviceNoPasswordRadioButtonManager.StartManagement();
            this.StoreToDeviceNeverRadioButtonManager.StartManagement();

            // Slot 1 must hold a ProtectionTransferRights, because a missing one makes the next
            // line throw.
            ProtectionTransferRights initialTransferRights = ((object[])Result)[_DialogResultInitialTransferRightsIndex] as ProtectionTransferRights;

            // Loading rights
            this.rbLoadFromDevicePassword.Checked = initialTransferRights.uploadNeedPassword;
            this.rbLoadFromdeviceNoPassword.Checked = !initialTransferRights.uploadNeedPassword;

            // Storing rights
            if (!initialTransferRights.downloadNeedUnlocked && !initialTransferRights.downloadNeedPassword)
            {
                this.rbStoreToDeviceUnlocked.Checked = false;
                this.rbStoreToDevicePassword.Checked = false;
                this.rbStoreDeviceNever.Checked = true;
            }
            else if (initialTransferRights.downloadNeedUnlocked && initialTransferRights.downloadNeedPassword)
            {
                this.rbStoreToDeviceUnlocked.Checked = true;
                this.rbStoreToDevicePassword.Checked = false;
                this.rbStoreDeviceNever.Checked = false;
            }
            else
            {
                this.rbStoreToDeviceUnlocked.Checked = false;
                this.rbStoreToDevicePassword.Checked = true;
                this.rbStoreDeviceNever.Checked = false;
            }

            bool hasPassword = (bool)((object[])Result)[_DialogResultInitialHasPasswordIndex];
        }

        public override void DestroyLayout()
        {
            // Removing a new delegate for the same method and instance detaches the handler added
            // in StartManagement, so the buttons stop toggling once the layout is destroyed.
            this.StoreToDeviceUnlockedRadioButtonManager.EndManagement();
            this.StoreToDevicePasswordRadioButtonManager.EndManagement();
            this.LoadFromDevicePasswordRadioButtonManager.EndManagement();
            this.LoadFromDeviceNoPasswordRadioButtonManager.EndManagement();
            this.StoreToDeviceNeverRadioButtonManager.EndManagement();
        }

        protected override void HelpDialog()
        {
            // Tag must be set, since its text is what gets passed to ShowHelp.
            this.ShowHelp(this.Tag.ToString());
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Texts, positions and sizes come from the resource file. The panel's Name is set to
        /// _SetTransferRightsPanelId, the id that _ShowModal asks the functions manager to display.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProtectionSetTransferRightsDlg));
            this.rbStoreToDeviceUnlocked = new System.Windows.Forms.RadioButton();
            this.rbStoreToDevicePassword = new System.Windows.Forms.RadioButton();
            this.rbLoadFromDevicePassword = new System.Windows.Forms.RadioButton();
            this.lbAlways = new System.Windows.Forms.Label();
            this.rbLoadFromdeviceNoPassword = new System.Windows.Forms.RadioButton();
            this.lbPassword = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbStoreDeviceNever = new System.Windows.Forms.RadioButton();
            this.label3 = new System.Windows.Forms.Label();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // rbStoreToDeviceUnlocked
            // 
            resources.ApplyResources(this.rbStoreToDeviceUnlocked, "rbStoreToDeviceUnlocked");
            this.rbStoreToDeviceUnlocked.Name = "rbStoreToDeviceUnlocked";
            this.rbStoreToDeviceUnlocked.TabStop = true;
            this.rbStoreToDeviceUnlocked.UseVisualStyleBackColor = true;
            // 
            // rbStoreToDevicePassword
            // 
            resources.ApplyResources(this.rbStoreToDevicePassword, "rbStoreToDevicePassword");
            this.rbStoreToDevicePassword.Name = "rbStoreToDevicePassword";
            this.rbStoreToDevicePassword.TabStop = true;
            this.rbStoreToDevicePassword.UseVisualStyleBackColor = true;
            // 
            // rbLoadFromDevicePassword
            // 
            resources.ApplyResources(this.rbLoadFromDevicePassword, "rbLoadFromDevicePassword");
            this.rbLoadFromDevicePassword.Name = "rbLoadFromDevicePassword";
            this.rbLoadFromDevicePassword.TabStop = true;
            this.rbLoadFromDevicePassword.UseVisualStyleBackColor = true;
            // 
            // lbAlways
            // 
            resources.ApplyResources(this.lbAlways, "lbAlways");
            this.lbAlways.BackColor = System.Drawing.SystemColors.Control;
            this.lbAlways.Name = "lbAlways";
            // 
            // rbLoadFromdeviceNoPassword
            // 
            resources.ApplyResources(this.rbLoadFromdeviceNoPassword, "rbLoadFromdeviceNoPassword");
            this.rbLoadFromdeviceNoPassword.Name = "rbLoadFromdeviceNoPassword";
            this.rbLoadFromdeviceNoPassword.TabStop = true;
            this.rbLoadFromdeviceNoPassword.UseVisualStyleBackColor = true;
            // 
            // lbPassword
            // 
            resources.ApplyResources(this.lbPassword, "lbPassword");
            this.lbPassword.Name = "lbPassword";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.SystemColors.Control;
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // pictureBox4
            // 
            this.pictureBox4.Image = global::ATV71Protection.Properties.Resources.Trans_LoadFromDevice2;
            resources.ApplyResources(this.pictureBox4, "pictureBox4");
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.TabStop = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::ATV71Protection.Properties.Resources.Trans_LoadFromDevice1;
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = global::ATV71Protection.Properties.Resources.Transfer_StoreToDevice2;
            resources.ApplyResources(this.pictureBox3, "pictureBox3");
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::ATV71Protection.Properties.Resources.Transfer_StoreToDevice;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rbStoreDeviceNever);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.pictureBox5);
            this.groupBox1.Controls.Add(this.rbStoreToDevicePassword);
            this.groupBox1.Controls.Add(this.rbStoreToDeviceUnlocked);
            this.groupBox1.Controls.Add(this.lbPassword);
            this.groupBox1.Controls.Add(this.lbAlways);
            this.groupBox1.Controls.Add(this.pictureBox3);
            this.groupBox1.Controls.Add(this.pictureBox1);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // rbStoreDeviceNever
            // 
            resources.ApplyResources(this.rbStoreDeviceNever, "rbStoreDeviceNever");
            this.rbStoreDeviceNever.Name = "rbStoreDeviceNever";
            this.rbStoreDeviceNever.TabStop = true;
            this.rbStoreDeviceNever.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.BackColor = System.Drawing.SystemColors.Control;
            this.label3.Name = "label3";
            // 
            // pictureBox5
            // 
            this.pictureBox5.Image = global::ATV71Protection.Properties.Resources.Transfer_StoreToDevice_Blocked;
            resources.ApplyResources(this.pictureBox5, "pictureBox5");
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.TabStop = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rbLoadFromDevicePassword);
            this.groupBox2.Controls.Add(this.rbLoadFromdeviceNoPassword);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.pictureBox2);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.pictureBox4);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // ProtectionSetTransferRightsDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = _SetTransferRightsPanelId;
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = default(OperationValue);
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = default(OperationValue);
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = default(OperationValue);
            this.Title = "Transfer rights";
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.groupBox2, 0);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Define the behavior when click is occur on a radio button
        /// pin is here to make a radio button works like a checkbox (only works with 2 groups of radio button)
        /// </summary>
        private class RadioButtonAsCheckBoxManager
        {
            /// <summary>
            /// fill the object fields with its own parameters.
            /// </summary>
            /// <param name="radioButton">radiobutton corresponding to this object</param>
            public void SetRadioButton(RadioButton radioButton)
            {
                // Must be called before StartManagement or EndManagement, both of which use this
                // button.
                this.radioButton = radioButton;
            }

            /// <summary>
            /// Activate keyboard inputs check processing
            /// </summary>
            public void StartManagement()
            {
                this.radioButton.Click += new EventHandler(ClickedEventDelegate);
                this.radioButton.CheckedChanged += new EventHandler(CheckedChangedEventDelegate);

                // Cleared so that a flag left over from an earlier layout does not affect the
                // first click.
                this.mustBeChecked = false;
            }

            /// <summary>
            /// Deactivate keyboard inputs check processing
            /// </summary>
            public void EndManagement()
            {
                this.radioButton.Click -= new EventHandler(ClickedEventDelegate);
                this.radioButton.CheckedChanged -= new EventHandler(CheckedChangedEventDelegate);
            }

            private void ClickedEventDelegate(object sender, EventArgs eventArguments)
            {
                // The goal here is to have 3 radio button that behaves like checkboxes
                // a flag called mustBeChecked defines if the current radiobutton has already 2 radiobuttons checked

                // the CheckedChanged event (CheckedChangedEventDelegate) will change the state of mustBeChecked if 
                // the performed click was a propagated checked event - not explicitly from the user's click

                // this function will define the radiobutton state given the following cases :
                // - if mustBeChecked is true we don't want this radiobutton to be changed and stay checked
                // - else this radiobutton mustn't be checked previously so we apply the inverse processing of its current state (checked/notChecked)

                 this.isInternalCheck = true;
                // With AutoCheck left on, a click on an unchecked button checks it before Click is
                // raised, so CheckedChanged has already set the flag and this branch keeps the
                // button checked. A click on an already checked button raises no CheckedChanged,
                // so the flag is false and the else branch unchecks it.
                if (this.mustBeChecked)
                {
                    // Just checked didn't change
                    if (!this.radioButton.Checked)
                    {
                            this.radioButton.Checked = true;
                    }

                }
                else
                {
                    this.radioButton.Checked = !this.radioButton.Checked;
                }
                // Both flags are cleared after each click, so the next click is judged only by
                // changes that happen after this one.
                this.isInternalCheck = false;
                 this.mustBeChecked = false;
            }

            private void CheckedChangedEventDelegate(object sender, EventArgs e)
            {
                // This event is propagated to the radiobuttons from the other group of radiobuttons
                // this functions defines that mustBeChecked must be true for the current radiobutton because each one
                // can contain only one radiobutton for a group.

                if (!this.isInternalCheck)
                {
                    // Changes made inside ClickedEventDelegate are ignored through
                    // isInternalCheck. Changes from AutoCheck, from another button in the same
                    // group box taking the check, or from code such as BuildLayout set the flag.
                    this.mustBeChecked = true;
                }
            }

            /// <summary>
            /// mustBeChecked records an outside change of Checked since the last click.
            /// isInternalCheck is true only while ClickedEventDelegate sets Checked itself.
            /// </summary>
            private bool mustBeChecked;
            private bool isInternalCheck;
            private RadioButton radioButton;
        }
	}

} 
