/*
 * Contract for a buttons control that exposes the chosen MessageFormDialogResult.
 */
namespace Norrizo.Tools.Gui
{
    public interface IMessageFormButtonsControl
    {
        MessageFormDialogResult Result { get; }
    }
}
