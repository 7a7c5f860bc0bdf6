/*
 * Button choices whose values equal MessageBoxButtons, so CommonMessageBox casts them straight
 * across.
 */
using System.Windows.Forms;

namespace ATV71CommonMessageBox
{
    public enum MsgBt
    {
        Ok = MessageBoxButtons.OK
    }
}
