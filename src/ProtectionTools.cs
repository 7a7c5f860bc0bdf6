using System.Windows.Forms;

namespace ATV71Protection
{
    /// <summary>
    /// Class that contains common function for ProtectionDlg and ProtectionDeletePassword
    /// </summary>
    public class ProtectionTools
    {
        /// <summary>
        /// Keep numeric keys and backspace only keydown event validation
        /// </summary>
        /// <param name="eventArguments">keydown event arguments</param>
        public static bool _KeyDownIsValid(KeyEventArgs eventArguments)
        {
            return ((eventArguments.KeyCode >= Keys.D0 && eventArguments.KeyCode <= Keys.D9)
                            || (eventArguments.KeyCode >= Keys.NumPad0 && eventArguments.KeyCode <= Keys.NumPad9)
                            || (eventArguments.KeyCode == Keys.Back));
        }

        /// <summary>
        /// Keep numeric keys and backspace only keypress event validation
        /// </summary>
        /// <param name="eventArguments">keypress event arguments</param>
        public static bool _KeyPressIsValid(KeyPressEventArgs eventArguments)
        {
            return ((eventArguments.KeyChar >= (char)Keys.D0 && eventArguments.KeyChar <= (char)Keys.D9)
                                            || eventArguments.KeyChar == (char)Keys.Back);
        }
    }
}
