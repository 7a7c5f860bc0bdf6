/*
 * Bundles the icon, buttons and title that CommonMessageBox.ShowModal reads into one object whose
 * properties only the constructor sets.
 */
namespace ATV71CommonMessageBox
{
    /// <summary>
    /// Configuration of a common message box
    /// </summary>
    public class MsgConf
    {
        public MsgConf(MsgIco icon, MsgStyle style, MsgBt buttons, string title)
        {
            Icon = icon;
            Buttons = buttons;
            Title = title;
        }

        public MsgIco Icon { get; private set; }

        public MsgBt Buttons { get; private set; }

        public string Title { get; private set; }
    }
}
