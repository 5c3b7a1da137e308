/*
 * Button sets offered to a message form, from Ok to YesNoCancel.
 */
namespace Norrizo.Tools.Gui
{
    public enum MessageFormButtons
    {
        Ok,
        OkCancel,
        YesNo,
        YesCancel,
        YesNoCancel
    }
}
