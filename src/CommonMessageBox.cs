using System.Collections.Generic;
using System.Windows.Forms;
using ArchitectureLayer.Application;

namespace ATV71CommonMessageBox
{
    /// <summary>
    /// Message box common to the drive's functions
    /// </summary>
    public class CommonMessageBox
    {
        /// <summary>
        /// Shows a modal message box, one line per message
        /// </summary>
        /// <param name="configuration">Icon, style, buttons and title</param>
        /// <param name="messages">The lines of the message</param>
        /// <param name="kernel">The host's kernel</param>
        public static DialogResult ShowModal(MsgConf configuration, List<string> messages, IKernel kernel)
        {
            return MessageBox.Show(string.Join("\n", messages), configuration.Title,
                                   (MessageBoxButtons)configuration.Buttons, (MessageBoxIcon)configuration.Icon);
        }
    }
}
