/*
 * Icon choices whose values equal MessageBoxIcon, so CommonMessageBox casts them straight across.
 */
using System.Windows.Forms;

namespace ATV71CommonMessageBox
{
    public enum MsgIco
    {
        Information = MessageBoxIcon.Information,
        Warning = MessageBoxIcon.Warning
    }
}
