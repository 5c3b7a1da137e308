/*
 * Results a message form can return: standard answers plus five custom ones.
 */
namespace Norrizo.Tools.Gui
{
    public enum MessageFormDialogResult
    {
        Ok,
        Cancel,

        Yes,
        No,

        Custom1,
        Custom2,
        Custom3,
        Custom4,
        Custom5,
    }
}
