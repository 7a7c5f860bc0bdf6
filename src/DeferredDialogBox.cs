#region Using Directives

using System.Linq;
using System.Threading;

using GUILibraryInterfaces.DialogBox;

#endregion

namespace ATV71Protection
{
    /// <summary>
    /// Dialog box whose close waits for its caller, when the caller passes a ModalParam.
    /// </summary>
    public class DeferredDialogBox : PSDialogBoxStandard
    {
        #region Nested types

        /// <summary>
        /// Shared between the dialog and its caller, reused on every round of the caller's loop.
        /// </summary>
        public class ModalParam
        {
            /// <summary>
            /// Slot 0 of the dialog's Result.
            /// </summary>
            public object Result;

            /// <summary>
            /// The slots of the dialog's Result behind slot 0.
            /// </summary>
            public object Param;

            /// <summary>
            /// Set by the dialog once it has its result.
            /// </summary>
            public readonly AutoResetEvent BeforeClosing = new AutoResetEvent(false);

            /// <summary>
            /// Set by the caller to let the dialog close.
            /// </summary>
            public readonly AutoResetEvent CloseDialogBox = new AutoResetEvent(false);

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="result">The result until the dialog gives its own.</param>
            public ModalParam(object result)
            {
                Result = result;
            }
        }

        #endregion

        #region Protected Members

        /// <summary>
        /// The caller's ModalParam, taken from the third user data item; null closes at once.
        /// </summary>
        protected ModalParam modalParam;

        #endregion

        #region Methods overridden

        /// <summary>
        /// Called when Cancel or the close box is pressed.
        /// </summary>
        protected override void CancelOrCloseDialog()
        {
            ((object[])Result)[0] = DialogBoxResult.CancelOrNo;
        }

        /// <summary>
        /// Hands the result to the caller and waits for it before closing.
        /// </summary>
        protected override void CloseDialogBox()
        {
            if (modalParam != null)
            {
                object[] result = (object[])Result;
                modalParam.Result = result[0];
                modalParam.Param = result.Skip(1).ToArray();
                modalParam.BeforeClosing.Set();
                modalParam.CloseDialogBox.WaitOne();
            }
            base.CloseDialogBox();
        }

        #endregion
    }
}
