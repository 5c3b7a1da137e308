/*
 * Kind of a message form: info, warning, two error kinds, or question.
 */
namespace Norrizo.Tools.Gui
{
    public enum MessageFormLevel
    {
        Info,
        Warning,

        DsetaError,
        CodeError,

        Question
    }
}
