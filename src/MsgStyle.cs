/*
 * A message-box style with the single value Modal, passed to the MsgConf constructor.
 */
namespace ATV71CommonMessageBox
{
    public enum MsgStyle
    {
        Modal
    }
}
