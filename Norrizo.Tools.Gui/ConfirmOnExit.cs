/*
 * Three choices for confirming on exit: Never, Always or OnError.
 */
namespace Norrizo.Tools.Gui
{
    public enum ConfirmOnExit
    {
        Never,
        Always,
        OnError
    }
}
