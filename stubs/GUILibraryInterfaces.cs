// Stand-in of the host framework's dialog library (standard dialog box, command bar, property
// model), not the real framework: only the members that the plug-in calls, and a plain host window
// with OK, Cancel and Help under the dialog.
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using GUILibraryInterfaces.Common;
using GUILibraryInterfaces.Common.PropertyModel;

namespace GUILibraryInterfaces.Common.PropertyModel
{
    /// <summary>
    /// How a widget property compares with its attribute
    /// </summary>
    public enum OperationValue
    {
        Equals
    }

    /// <summary>
    /// A widget property bound to an attribute
    /// </summary>
    public class PSProperty
    {
        public string AttributeName;
        public string AttributeType;
        public OperationValue Operation;
    }
}

namespace GUILibraryInterfaces.Common
{
    /// <summary>
    /// The OK, Cancel and Help buttons under a dialog
    /// </summary>
    public class PSCommandBar : FlowLayoutPanel
    {
        public Button buttonOK = new Button { Name = "buttonOK", Text = "OK" };
        public Button buttonCancel = new Button { Name = "buttonCancel", Text = "Cancel" };
        public Button buttonHelp = new Button { Name = "buttonHelp", Text = "Help" };

        public PSCommandBar()
        {
            FlowDirection = FlowDirection.RightToLeft;
            Height = 35;
            Controls.AddRange(new Control[] { buttonHelp, buttonCancel, buttonOK });
        }
    }
}

namespace GUILibraryInterfaces.DialogBox
{
    /// <summary>
    /// A dialog that the host shows in its window, above the command bar
    /// </summary>
    public class PSDialogBoxStandard : UserControl
    {
        private Form hostWindow;
        private bool closing;

        public PSDialogBoxStandard()
        {
            CommandBar = new PSCommandBar();
            CommandBar.buttonOK.Click += delegate { if (ValidateDialog()) CloseDialogBox(); };
            CommandBar.buttonCancel.Click += delegate { CancelDialog(); };
            CommandBar.buttonHelp.Click += delegate { HelpDialog(); };
            PSBackColor = new PSProperty();
            PSVisible = new PSProperty();
            PSWidgetIdentifer = new PSProperty();
        }

        public string Title { get; set; }

        /// <summary>
        /// Slot 0 holds the dialog's answer, the user data follows
        /// </summary>
        public object Result { get; set; }

        public PSCommandBar CommandBar { get; private set; }

        public PSProperty PSBackColor { get; private set; }

        public PSProperty PSVisible { get; private set; }

        public PSProperty PSWidgetIdentifer { get; private set; }

        public virtual void BuildLayout(string context)
        {
        }

        public virtual void DestroyLayout()
        {
        }

        public virtual void SetUserData(params object[] userData)
        {
        }

        public virtual void ChangeUICulture(CultureInfo newCulture)
        {
        }

        protected virtual bool ValidateDialog()
        {
            return true;
        }

        protected virtual void CancelOrCloseDialog()
        {
        }

        protected virtual void HelpDialog()
        {
        }

        /// <summary>
        /// Closes the host window
        /// </summary>
        protected virtual void CloseDialogBox()
        {
            closing = true;
            hostWindow.Close();
        }

        /// <summary>
        /// The host's help: shows the topic
        /// </summary>
        protected void ShowHelp(string topic)
        {
            MessageBox.Show("Help topic: " + topic, "Help");
        }

        /// <summary>
        /// Shows the dialog modally in a host window, on the calling thread
        /// </summary>
        internal void ShowInHostWindow()
        {
            using (hostWindow = new Form())
            {
                hostWindow.Text = Title;
                hostWindow.ClientSize = new Size(Width, Height + CommandBar.Height);
                Dock = DockStyle.Fill;
                CommandBar.Dock = DockStyle.Bottom;
                hostWindow.Controls.Add(this);
                hostWindow.Controls.Add(CommandBar);
                hostWindow.FormClosing += HostWindow_FormClosing;
                hostWindow.ShowDialog();
                hostWindow.Controls.Clear();
            }
        }

        private void CancelDialog()
        {
            CancelOrCloseDialog();
            CloseDialogBox();
        }

        private void HostWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The window's close box cancels the dialog the way the Cancel button does
            if (!closing)
            {
                e.Cancel = true;
                BeginInvoke(new MethodInvoker(CancelDialog));
            }
        }
    }
}
