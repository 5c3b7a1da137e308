/*
 * Kinds of message a control can carry, from Error through the security levels to None.
 */
namespace Norrizo.Tools.Gui
{
    public enum MessageType
    {
        Error,
        Modified,
        Warning,
        Mandatory,
        ReadOnly,
        LowSecurityLevel,
        MediumSecurityLevel,
        HighSecurityLevel,
        None
    }
}
